/*
 * Shows the end-of-game screen with the rank and silver from SC_GameOver and handles its share,
 * quit and again buttons. Sharing runs as a coroutine: it shows CanvasShareObj, captures the
 * screen, hands the image to an Android share chooser and waits for the app to regain focus before
 * hiding the canvas. isProcessing keeps a second press from starting another share while one runs,
 * and OnApplicationFocus feeds the flag the coroutine waits on. Share and ShareText send Android
 * intents directly, for an image and for a rank message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using GameProtocolClient;

public class BoomCardResultMgr : MonoBehaviour {
    public GameObject CanvasShareObj;
    bool isProcessing = false;
    bool isFocus = true; //按下分享时应用处于焦点
    /// <summary>
    /// Message template for ShareText; {0} receives the rank.
    /// </summary>
    string content = "我已经获得了第{0}名!开局五张牌，获胜全靠拆~快加入群100200300，一起战斗吧！";
    string rankcontent = "第{0}名";
    public GameObject[] btns;

    public Text RankTitle;
    public Text SilverText;

    public void Init()
    {
        foreach (var btn in btns)
        {
            EventTriggerListener.Get(btn.gameObject).onClick = OnButtonClick;
        }
    }

    /// <summary>
    /// The rank indexes GameConfig.bignum for the title, so it must be a valid index there. The
    /// first button is hidden unless sharetype is 1.
    /// </summary>
    public void GameOver(SC_GameOver _buff)
    {
        Show();
        RankTitle.text = string.Format(rankcontent, GameConfig.bignum[_buff.rank]);
        SilverText.text = _buff.silver + string.Empty;
        btns[0].SetActive(false);
        if(_buff.sharetype == 1)
        {
            btns[0].SetActive(true);
        }
    }

    /// <summary>
    /// quit and again both hand control to mainCityGamePlayerManager and then close this screen.
    /// </summary>
    void OnButtonClick(GameObject go)
    {
        Debug.Log(go.name);
        switch (go.name)
        {
            case "share_btn":
                ShareBtnPress();
                break;
            case "quit_btn":
                SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.Close();
                Close();
                break;
            case "again_btn":
                SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.AgainGame();
                Close();
                break;
        }
    }

    public void ShareBtnPress()
    {
        if (!isProcessing)
        {
            CanvasShareObj.SetActive(true);
            StartCoroutine(ShareScreenshot());
        }
    }

    IEnumerator ShareScreenshot()
    {
        isProcessing = true;

        // Waiting for the end of the frame lets the capture include the fully rendered frame; the
        // 2 asks for double resolution.
        yield return new WaitForEndOfFrame();
        Application.CaptureScreenshot("screenshot.png",2);

        // Assumes the capture lands under persistentDataPath, which is where a bare file name goes
        // on mobile players.
        string destination = Path.Combine(Application.persistentDataPath, "screenshot.png");

        // The short pause lets the file be written before its path is shared.
        yield return new WaitForSeconds(0.3f);

        // In the editor no intent is sent, and the coroutine goes straight to the focus wait.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "content://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Can you beat my score?");
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share your new score");
            currentActivity.Call("startActivity", chooser);

            // Gives the chooser time to take focus, so the wait below does not pass on the old
            // true value.
            yield return new WaitForSeconds(1);
        }

        // isFocus turns false while the chooser is in front and true on return; only then is the
        // overlay hidden and a new share allowed.
        yield return new WaitUntil(() => isFocus);
        CanvasShareObj.SetActive(false);
        isProcessing = false;
    }

    void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }

    /// <summary>
    /// Captures the screen and immediately sends the file as an image/png ACTION_SEND intent, with
    /// no chooser, overlay or waiting.
    /// </summary>
    public static void Share()
    {
        Application.CaptureScreenshot("screenshot.png",2);
        AndroidJavaClass jc;
        AndroidJavaClass jo;
        AndroidJavaClass jor;
        AndroidJavaClass jen;

        string destination = Path.Combine(Application.persistentDataPath, "screenshot.png");
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = new AndroidJavaClass("android.content.Intent");
        jor = new AndroidJavaClass("android.net.Uri");
        jen = new AndroidJavaClass("android.os.Environment");
        AndroidJavaObject jc1 = jc.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject jc2 = new AndroidJavaObject("java.lang.String", "text/plain");

        AndroidJavaObject jor1 = jor.CallStatic<AndroidJavaObject>("parse", "content://" + destination);

        AndroidJavaObject jo1 = new AndroidJavaObject("android.content.Intent", jo.GetStatic<AndroidJavaObject>("ACTION_SEND"));
        jo1.Call<AndroidJavaObject>("setType", "image/png");
        jo1.Call<AndroidJavaObject>("putExtra", jo.GetStatic<string>("EXTRA_STREAM"), jor1);
        jc1.Call("startActivity", jo1);
    }

    /// <summary>
    /// Formats the rank into content and sends it as plain text through ACTION_SEND, without a
    /// chooser.
    /// </summary>
    public void ShareText(int index)
    {
        AndroidJavaClass jc;
        AndroidJavaClass jo;
        AndroidJavaClass jor;
        AndroidJavaClass jen;

        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = new AndroidJavaClass("android.content.Intent");
        jor = new AndroidJavaClass("android.net.Uri");
        jen = new AndroidJavaClass("android.os.Environment");
        AndroidJavaObject jc1 = jc.GetStatic<AndroidJavaObject>("currentActivity");

        string text = string.Format(content, index + string.Empty);
        AndroidJavaObject jc2 = new AndroidJavaObject("java.lang.String", "text/plain");
        AndroidJavaObject jc3 = new AndroidJavaObject("java.lang.String", text);

        AndroidJavaObject jo1 = new AndroidJavaObject("android.content.Intent", jo.GetStatic<AndroidJavaObject>("ACTION_SEND"));
        jo1.Call<AndroidJavaObject>("setType", jc2);
        jo1.Call<AndroidJavaObject>("putExtra", jo.GetStatic<AndroidJavaObject>("EXTRA_TEXT"), jc3);
        jc1.Call("startActivity", jo1);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
