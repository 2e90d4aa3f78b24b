/*
 * Drives the matchmaking wait screen for one difficulty. Show prints the entry cost from the bets
 * table. The join button sends a room request and hides the ready button. UpdateWaitUI opens the
 * waiting panel and starts a per-second counter, which runs until Close cancels it. HardType must
 * be set before Show, because Show indexes bets with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoomCardWaitMgr : MonoBehaviour
{
    public GameObject[] btns;
    public Text price;
    public Text WaitTime;
    public Text WaitTip;                    
               
    /// <summary>
    /// Cost multipliers per HardType, so HardType must stay within 0 to 3; Show multiplies the
    /// entry by 12, e.g. HardType 2 gives 8 × 12 = 96.
    /// </summary>
    private int[] bets = new int[4] { 1, 2, 8, 20 };
    
    private string content = "匹配消耗{0}银币";
    private string waitcontent = "00:{0}";
    private string waittipcontent = "预计消耗{0}秒";
    public int HardType;
    private int invoketime;
    public PlayerCardPrefab[] heads;
    public GameObject readybtn;
    public GameObject WaitPlane;

    public void Init()
    {
        foreach (GameObject t in btns)
        {
            EventTriggerListener.Get(t.gameObject).onClick = OnButtonClick;
        }
    }

    void OnButtonClick(GameObject go)
    {
        UnityEngine.Debug.Log(go.name);
        // Buttons are told apart by GameObject name, so a button whose name matches no case does
        // nothing.
        switch (go.name)
        {
            case "waitback_btn":
                SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.SelectPlane.SetActive(true);
                Close();
                break;
            case "joinroom_btn":
                SanGuoManager.cmd.game.JoinRoom(HardType);
                readybtn.SetActive(false);
                break;
            case "quit_btn":
                SanGuoManager.cmd.game.QuitGame();
                break;

        }
    }

    public void UpdateWaitUI()
    {
        WaitPlane.SetActive(true);
        // The integer overload excludes the upper bound, so the estimate is 12 to 29 seconds.
        int time = Random.Range(12, 30);
        WaitTip.text = string.Format(waittipcontent, time + "");
        invoketime = 0;
        InvokeRepeating("TimeAdd", 0f, 1f);
    }
    /// <summary>
    /// Runs once a second from UpdateWaitUI; d2 pads to two digits, so 5 shows 00:05, while 100 and
    /// up print three digits.
    /// </summary>
    public void TimeAdd()
    {
        string time = invoketime.ToString("d2");
        WaitTime.text = string.Format(waitcontent, time);
        invoketime++;
    }

    public  void Show()
    {
        gameObject.SetActive(true);
        price.text = string.Format(content, bets[HardType] * 12 + "");
        readybtn.SetActive(true);
        WaitPlane.SetActive(false);
    }
    public void Close()
    {
        gameObject.SetActive(false);
        readybtn.SetActive(false);
        // Stops the TimeAdd counter started by UpdateWaitUI.
        CancelInvoke();
    }
}
