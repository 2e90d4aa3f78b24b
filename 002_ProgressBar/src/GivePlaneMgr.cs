/*
 * Panel that fills its card slot with one fixed card id when shown; Close also hides the button,
 * whose click handler does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GivePlaneMgr : MonoBehaviour
{
    public CardPrefab OutCard;
    public GameObject Btn;
    public GameObject[] Tips;

    public void Init()
    {
        EventTriggerListener.Get(Btn).onClick = OnButtonClick;
    }

    void OnButtonClick(GameObject go)
    {
    }
    public void UpdateUI()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
        OutCard.UpdateUI(10010);
    }
    public void Close()
    {
        Btn.SetActive(false);
        gameObject.SetActive(false);
    }
}
