/*
 * Pops up a fixed card with a tip naming a one-based position, and closes itself after 5 s or when
 * the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class RredictPlaneMgr : MonoBehaviour
{
    public CardPrefab OutCard;
    public GameObject Btn;
    public Text Tip;
    private string content = "第{0}张是惊喜";
    public void Init()
    {
        EventTriggerListener.Get(Btn).onClick = OnButtonClick;
    }

    void OnButtonClick(GameObject go)
    {
        Close();
    }

    public void UpdateUI(int idx)
    {
        Show();
        // idx is zero-based, so idx 0 shows as 1.
        Tip.text = string.Format(content, (idx + 1) + "");
        OutCard.UpdateUI(10003);
        CancelInvoke("Close"); //新的展示重新计时
        Invoke("Close", 5.0f);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Close()
    {
        CancelInvoke();
        gameObject.SetActive(false);
    }
}
