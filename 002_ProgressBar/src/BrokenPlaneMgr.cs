/*
 * Shows a played card with the first tip and an optional button that sends a fixed card play.
 * ShowSelfCard switches to the second tip and hides the card and the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrokenPlaneMgr : MonoBehaviour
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
        SanGuoManager.cmd.game.PlayCard(10012, 0, -1);
    }
    public void UpdateUI(int cardid, bool show)
    {
        Btn.SetActive(show);

        OutCard.UpdateUI(cardid);
        OutCard.gameObject.SetActive(true);
        // Tips needs at least two entries; index 0 goes with a shown card and index 1 with
        // ShowSelfCard.
        Tips[1].SetActive(false);
        Tips[0].SetActive(true);

    }

    public void ShowSelfCard()
    {
        Tips[0].SetActive(false);
        Tips[1].SetActive(true);
        OutCard.gameObject.SetActive(false);
        Btn.SetActive(false);
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Close()
    {
        // Hiding the button here leaves its next visibility to the show flag of UpdateUI.
        Btn.SetActive(false);
        gameObject.SetActive(false);
    }
}
