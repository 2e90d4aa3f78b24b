/*
 * Reveals up to OutCards.Length card ids for 5 s. Each UpdateUI hides all slots, fills the first
 * cards.Length of them and restarts the close timer; the button closes the panel early.
 */
using UnityEngine;
using UnityEngine.UI;

public class XrayPlaneMgr : MonoBehaviour
{
    public CardPrefab[] OutCards;
    public GameObject Btn;

    public void Init()
    {
        EventTriggerListener.Get(Btn).onClick = OnButtonClick;
    }

    void OnButtonClick(GameObject go)
    {
        Close();
    }
    public void UpdateUI(int[] cards)
    {
        Show();
        HideCard();
        // cards must not be longer than OutCards.
        for(int i = 0; i < cards.Length;i++)
        {
            OutCards[i].gameObject.SetActive(true);
            // An id of 0 leaves the slot active but empty, following CardPrefab.UpdateUI.
            OutCards[i].UpdateUI(cards[i]);
        }
        CancelInvoke("Close"); //新的展示重新计时
        Invoke("Close", 5.0f);
    }
    public void HideCard()
    {
        for (int i = 0; i < OutCards.Length; i++)
        {
            OutCards[i].gameObject.SetActive(false);
        }
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Close()
    {
        // Also drops the pending auto-close when the button closes the panel early.
        CancelInvoke();
        gameObject.SetActive(false);
    }

}
