/*
 * Hub of the card-game screens. Init wires its buttons and initialises the result, wait and game
 * managers. Button names route to opening or closing the difficulty selector, leaving, or entering
 * the wait screen. GameStart swaps the wait screen for the game screen. Show and AgainGame both
 * close all three sub-screens and differ only in whether the selector stays open.
 */
using UnityEngine;
using UnityEngine.UI;
using VALBEZA;

public class MainCityGamePlayerManager : MonoBehaviour
{
    public GameObject[] btns;
    public GameObject SelectPlane;

    public BoomCardResultMgr bcResultMgr;
    public BoomCardWaitMgr bcWaitMgr;
    public BoomCardGameMgr bcGameMgr;
   
    public void Init()
    {
        foreach (GameObject t in btns)
        {
            EventTriggerListener.Get(t.gameObject).onClick = OnButtonClick;
        }
        bcResultMgr.Init();
        bcWaitMgr.Init();
        bcGameMgr.Init();
    }
    void OnButtonClick(GameObject go)
    {
        UnityEngine.Debug.Log(go.name);
        switch (go.name)
        {
            case "selectback_btn":
                SelectPlane.SetActive(false);
                break;
            case "btn_room1":
                SelectPlane.SetActive(true);
                break;
            case "back_btn":
                Close();
                break;
                
            // Buttons btn_hard1 to btn_hard4 map to zero-based difficulties 0 to 3, matching the
            // four entries of the wait screen's cost table.
            case "btn_hard1":
                WaitJoinRoom(0);
                break;
            case "btn_hard2":
                WaitJoinRoom(1);
                break;
            case "btn_hard3":
                WaitJoinRoom(2);
                break;
            case "btn_hard4":
                WaitJoinRoom(3);
                break;
        }
    }

    public void GameStart()
    {
        bcWaitMgr.Close();
        bcGameMgr.Show();
    }
    
    public void WaitJoinRoom(int hardtype)
    {
        SelectPlane.SetActive(false);
        // HardType is set before Show, because Show reads it to print the cost.
        bcWaitMgr.HardType = hardtype;
        bcWaitMgr.Show();
    }
    public void QuitWaitRoom()
    {
        SelectPlane.SetActive(true);
        bcWaitMgr.Close();
    }
    public void Show()
    {
        this.gameObject.SetActive(true);
        bcResultMgr.Close();
        bcWaitMgr.Close();
        bcGameMgr.Close();
        SelectPlane.SetActive(false);
    }
    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    public void AgainGame()
    {
        this.gameObject.SetActive(true);
        bcResultMgr.Close();
        bcWaitMgr.Close();
        bcGameMgr.Close();
        // Unlike Show, this reopens the difficulty selector so another round can start at once.
        SelectPlane.SetActive(true);
    }
}
