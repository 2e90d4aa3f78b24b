/*
 * Virtual joystick and action buttons for the player. Start hooks click handlers onto every object
 * in btns and adds drag and end-drag entries to the knob's EventTrigger. Dragging moves the knob,
 * clamps it to _Radius around the background and sends the direction to the player's PlayerMove.
 * Releasing recentres the knob and calls PlayerMoveEnd. Button clicks are dispatched by GameObject
 * name to fire, change weapon or use a skill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class RockManager : MonoBehaviour
{
    public Image Rock_btn;
    public Image Rock_btn_bg;
    public GameObject[] btns;

    /// <summary>
    /// Maximum distance of the knob from the background's centre, in local units.
    /// </summary>
    public float _Radius;
    // Use this for initialization
    void Start ()
    {
        foreach(GameObject go in btns)
        {
            EventTriggerListener.Get(go.gameObject).onClick = OnButtonClick;
        }
        AddTriggersListener(Rock_btn.gameObject, EventTriggerType.Drag, OnDragButton);
        AddTriggersListener(Rock_btn.gameObject, EventTriggerType.EndDrag, OnEndDragButton);
    }
    public void OnDragBeginButton(GameObject go)
    {
        Debug.Log(go.name);
    }
    public void OnDragButton(BaseEventData data)
    {
        Debug.Log(  Input.mousePosition +":"+ Rock_btn.transform.parent.localPosition + ":" + Rock_btn.transform.localPosition);

        Vector3 point = Camera.main.GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition);
        Debug.Log(point);
        // Uses the mouse's screen pixel coordinates directly as the knob's world position.
        Rock_btn.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        float fLenght = Vector3.Distance(this.Rock_btn_bg.transform.localPosition, Rock_btn.transform.localPosition);
        Vector3 vt = Rock_btn.transform.localPosition - this.Rock_btn_bg.transform.localPosition;
        vt.Normalize();
        // The dot product with +X gives the cosine of the direction. The cross product's z equals
        // -vt.y and picks the upper or lower half. For example, vt (0,1) gives 90, and vt (0,-1)
        // gives 360 - 90 = 270.
        float fAngle = Vector3.Dot(vt, new Vector3(1f, 0, 0));

        if (Vector3.Cross(vt, new Vector3(1f, 0, 0)).z < 0)
        {
            fAngle = Mathf.Acos(fAngle) / 3.1415926f * 180;
        }
        else
        {
            fAngle = 360 - Mathf.Acos(fAngle) / 3.1415926f * 180;
        }
        if (fLenght > _Radius)
        {
            // Example: with _Radius 100, a knob dragged 150 along +X from the background is put
            // back at 100 along +X.
            Rock_btn.transform.localPosition = Rock_btn_bg.transform.localPosition + vt * _Radius;
            fLenght = _Radius;
        }
        // The normalized direction is sent, so movement speed does not grow with drag distance. A
        // knob exactly on the centre normalizes to zero and stops motion.
        SanGuoManager.instance.knightManager.playerManager.PlayerMove(vt);
    }
    public void OnEndDragButton(BaseEventData data)
    {
        Rock_btn.transform.localPosition = Vector3.zero;
        SanGuoManager.instance.knightManager.playerManager.PlayerMoveEnd();
    }
    private void OnButtonClick(GameObject go)
    {
        Debug.Log(go.name);
        // Names must match exactly. Option and EndlessOption are accepted but do nothing, and any
        // other name is only logged.
        switch(go.name)
        {
            case "atk_btn":
                SanGuoManager.instance.knightManager.playerManager.CreateBullet();
                break;
            case "change_btn":
                SanGuoManager.instance.knightManager.playerManager.ChangeWeapon();
                break;
            case "skill_btn":
                SanGuoManager.instance.knightManager.playerManager.UseSkill();
                break;
            case "Option":
                break;
            case "EndlessOption":
                break;
        }
    }
    // Update is called once per frame
    void Update ()
    {
		
	}
    void MyFunction03(BaseEventData data)
    {
        Debug.Log("click event3");
    }
    void AddTriggersListener(GameObject obj, EventTriggerType eventID, UnityAction<BaseEventData> action)
    {
        // Reuses the object's EventTrigger or adds one. Every call appends a new entry, so
        // registering the same event twice invokes the action twice.
        EventTrigger trigger = obj.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = obj.AddComponent<EventTrigger>();
        }
        // An empty trigger list is replaced with a fresh one before the new entry is added.
        if (trigger.triggers.Count == 0)
        {
            trigger.triggers = new List<EventTrigger.Entry>();
        }
        //创建事件监听  
        UnityAction<BaseEventData> callback = new UnityAction<BaseEventData>(action.Invoke);
        //创建event type entry  
        EventTrigger.Entry entry = new EventTrigger.Entry();
        //设置entry事件类型  
        entry.eventID = eventID;
        //添加事件监听  
        entry.callback.AddListener(callback);
        //添加触发器事件类型  
        trigger.triggers.Add(entry);

    }

}
