/*
 * Relays EventSystem pointer, selection, drag and submit callbacks to public delegate fields, so
 * other code can attach handlers to any GameObject without implementing the interfaces itself.
 * Each callback checks its delegate for null and then passes the GameObject along. Drag also
 * passes the PointerEventData, and submit also passes a bool that flips on every call.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, ISelectHandler, IUpdateSelectedHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, ISubmitHandler
{

	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;
	public VoidDelegate onDown;
	public VoidDelegate onEnter;
	public VoidDelegate onExit;
	public VoidDelegate onUp;
	public VoidDelegate onSelect;
	public VoidDelegate onUpdateSelect;
    public VoidDelegate onBeginDrag;
    public delegate void DragleDelegate(GameObject go, PointerEventData data);
    public DragleDelegate OnDragClick;
    public VoidDelegate OnEndDragClick;
    //Toggle
    public delegate void ToggleDelegate(GameObject go, bool select);
    public ToggleDelegate onValueChanged;
    /// <summary>
    /// Starts false, so the first submit reports true, the second false, and so on.
    /// </summary>
    private bool select;
  

    /// <summary>
    /// Reuses a listener that is already there, so repeated calls on one object never add a second
    /// component. Callers that assign a handler with = replace any handler set earlier.
    /// </summary>
    static public EventTriggerListener Get(GameObject go)
	{
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null) listener = go.AddComponent<EventTriggerListener>();
		return listener;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (onClick != null) onClick(gameObject);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (onDown != null) onDown(gameObject);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
        if (onEnter != null) onEnter(gameObject);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (onExit != null) onExit(gameObject);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (onUp != null) onUp(gameObject);
	}

	public void OnSelect(BaseEventData eventData)
	{
		if (onSelect != null) onSelect(gameObject);
	}

	public void OnUpdateSelected(BaseEventData eventData)
	{
		if (onUpdateSelect != null) onUpdateSelect(gameObject);
	}

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null) onBeginDrag(gameObject);
    }

    public void OnSubmit(BaseEventData eventData)
    {
        // Each submit flips the toggle's state before it is passed on.
        select = !select;
        if (onValueChanged != null)
            onValueChanged(gameObject, select);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (OnEndDragClick != null) OnEndDragClick(gameObject);
    }

    public void OnDrag(PointerEventData data)
    {
        // Only this delegate receives the raw PointerEventData, for callers that need the drag
        // position or delta.
        if (OnDragClick != null) OnDragClick(gameObject, data);
    }
}
