/*
 * Runs the panel for picking where a card goes back into the deck. Show and Close toggle the
 * panel, and OpenPullDown lists one button per remaining position, up to six. A pick, the bottom
 * choice or the random choice sends PlayPullDown with a zero-based position taken from
 * bcGameMgr.remainnum, then closes the panel. Init also starts a looping pulse tween on BoomCard.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;


public class BoomPlaneMgr : MonoBehaviour
{
    public GameObject[] btns;
    public GameObject BoomPlane;
    public GameObject BoomCard;
    public GameObject[] BoomBtn;

    public GameObject PullDownPlane;
    public GameObject RandomBtn;
    public GameObject BottomBtn;
    public GameObject BtnPrefab;
    public GameObject[] PullDownBtns;

    private List<GameObject> listbtn = new List<GameObject>();
    private string boomselectcontent = "第{0}张";
    public void Init()
    {
        foreach (GameObject t in btns)
        {
            EventTriggerListener.Get(t.gameObject).onClick = OnButtonClick;
        }

        foreach (GameObject t in PullDownBtns)
        {
            EventTriggerListener.Get(t.gameObject).onClick = OnPullButtonClick;
        }


        // Pulses toward 2.5× and back every 0.25 s forever; SetUpdate(true) keeps it running when
        // Time.timeScale changes.
        var st = BoomCard.transform.DOScale(Vector3.one * 2.5f, 0.25f);
        st.SetUpdate(true);
        st.SetEase(Ease.Linear);
        st.SetLoops(-1, LoopType.Yoyo);
    }


    void OnPullButtonClick(GameObject go)
    {
        UnityEngine.Debug.Log(go.name);
        // The position comes from the third underscore-separated part of the button name, so a
        // name like a_b_3 gives index 3; a name without an integer there makes int.Parse or the
        // array index throw.
        string[] args = go.name.Split('_');
        int idx = int.Parse(args[2]);
        SanGuoManager.cmd.game.PlayPullDown(idx);
        ClosePullDown();
    }


    void OnButtonClick(GameObject go)
    {
        UnityEngine.Debug.Log(go.name);
        switch (go.name)
        {
            case "pulldown_btn":
                SanGuoManager.cmd.game.PlayCard(10002, 0, -1);
                break;
            case "bottom_btn":
                // remainnum − 1 is the last position, e.g. 5 remaining cards give position 4.
                SanGuoManager.cmd.game.PlayPullDown(SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.remainnum - 1);
                ClosePullDown();
                break;
            case "random_btn":
                // The upper bound is exclusive, so the pick is 0 to remainnum − 1.
                int idx = UnityEngine.Random.Range(0, SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.remainnum);
                SanGuoManager.cmd.game.PlayPullDown(idx);
                ClosePullDown();
                break;

        }
    }
    public void OpenPullDown()
    {
        Show();
        PullDownPlane.SetActive(true);
        for (int i = 0; i < PullDownBtns.Length; i++)
        {
            PullDownBtns[i].SetActive(false);
        }
        // Only the first min(6, remainnum) buttons are shown, e.g. 3 remaining show buttons 0 to
        // 2, so PullDownBtns needs at least that many entries.
        for (int i = 0; i < Mathf.Min(6, SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.remainnum); i++)
        {
            PullDownBtns[i].SetActive(true);
        }
    }
    public void ClosePullDown()
    {
        Close();
    }
    /// <summary>
    /// BoomBtn[0] is visible only when pull is true; OpenPullDown calls this with the default, and
    /// Close makes it visible again.
    /// </summary>
    public void Show(bool pull = false)
    {
        gameObject.SetActive(true);
        BoomPlane.SetActive(true);
        PullDownPlane.SetActive(false);
        BoomBtn[0].SetActive(pull);
    }
    public void Close()
    {
        gameObject.SetActive(false);
        BoomPlane.SetActive(false);
        PullDownPlane.SetActive(false);
        BoomBtn[0].SetActive(true);
    }
}
