/*
 * Runs an in-game settings menu. Each button click is routed by its GameObject name through
 * OnButtonClick, which sets flags or a mode number and then opens or closes panels. Opening and
 * closing are animated by repeating invokes that grow or shrink a mask's height in steps; all of
 * them share the single hight field, so only one should run at a time. Closing ends in SelectHide,
 * which performs rest or quit according to the flags set earlier. Two save slots read and write
 * map ids through SanGuoManager's PlayerPrefs helpers, and the confirm dialog stores the music and
 * fight choices in the static SanGuoGameSettingInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using static SanGuoStruct;

public class SanGuoGameSetting : MonoBehaviour
{

    /// <summary>
    /// Each button is wired in Start and handled by its GameObject name, so these names must match
    /// the cases in OnButtonClick.
    /// </summary>
    public GameObject[] btns;
    /// <summary>
    /// Index 0 is the main menu and index 1 is the slot panel; the code always sets them opposite
    /// to each other.
    /// </summary>
    public GameObject[] Panels;

    public Image PlayerIcon;
    public Image PlayerIdle;
    public Text PlayerName;
    public Text PlayerProfessName;
    public Text PlayerHP;
    public Text PlayerDEF;
    public Text PlayerATK;
    public Text PlayerEXP;
    public Text PlayerSilver;
    public Text PlayerGold;

    /// <summary>
    /// Says which setting the confirm dialog edits: 1 is fight and 2 is music. It also indexes
    /// confirmtext and canceltext, so it must stay within 0..2. Its starting value 0 makes
    /// ChangetSetting write quit.
    /// </summary>
    private int opentype = 0;

    public GameObject Select;
    public GameObject SelectMask;
    public Image ConfirmSelect;
    public Image ConfirmMask;

    /// <summary>
    /// These label pairs are indexed by opentype; RefreshConfirmText copies entry i of each array
    /// into ConfirmSelectText[0] and [1].
    /// </summary>
    private string[] confirmtext = { "确认", "打开", "播放" };
    private string[] canceltext = { "取消", "关闭", "关闭" };
    public Text[] ConfirmSelectText;
    /// <summary>
    /// Marker positions: UpdateSelect uses index 0 when the edited setting is on and index 1 when
    /// it is off.
    /// </summary>
    private Vector3[] ConfirmSelectPos = { new Vector3(20f, -50f, 0), new Vector3(20f, -110f, 0) };

    /// <summary>
    /// Each format's {0} is filled with the map id stored for that slot.
    /// </summary>
    private string[] introduce = { "进度一 第{0}关", "进度二 第{0}关" };
    public Text[] SaveText;

    /// <summary>
    /// In this class only rest and quit are read, by SelectHide when the close animation finishes;
    /// OpenPanel clears all six.
    /// </summary>
    public bool rest = false;
    public bool quit = false;
    public bool music = false;
    public bool fight = false;
    public bool load = false;
    public bool save = false;

    /// <summary>
    /// These are the slot map ids read from PlayerPrefs; a stored 0 is shown and loaded as map 1.
    /// </summary>
    private int map1 = 0;
    private int map2 = 0;

    public Image Saveidle;
    public Sprite[] Saveidles;
    /// <summary>
    /// Sprite-set number taken from the profession; together with count it builds the idle frame
    /// key idle_{idle}_{count}.
    /// </summary>
    private int idle = 1;

    private int count = 1;

    // Frame of the load and save slot animations; the idle animation keeps count.
    private int savecount = 1;

    /// <summary>
    /// 0 means none, 1 load and 2 save; it decides what a click on Save1 or Save2 does.
    /// </summary>
    private int savetype = 0;

    /// <summary>
    /// Mask height shared by all four show/hide animations. The select mask runs from 0 to 1140 in
    /// steps of 50, and the confirm mask from 0 to 192 in steps of 10.
    /// </summary>
    private int hight = 0;

    /// <summary>
    /// Buff tip formats; {0} receives the remaining seconds divided by 60.
    /// </summary>
    private string[] itemtips = { "经验x2剩余{0}分钟\n", "金币概率x2剩余{0}分钟" };

    public Text ItemUseTipText;

    // Use this for initialization
    void Start()
    {
        string str = string.Empty;
        foreach (GameObject btn in btns)
        {
            str += string.Format(name, btn.name);
            EventTriggerListener.Get(btn.gameObject).onClick = OnButtonClick;
        }
        Debug.Log(str);

        UpdataeLoadingUI();
        Debug.Log(ConfirmSelect.transform.localPosition);
    }

    /// <summary>
    /// Re-run every time the slot panel opens, so the labels show saves made since Start.
    /// </summary>
    private void UpdataeLoadingUI()
    {
        map1 = SanGuoManager.instance.PlayerPrefsGetInt("Save1");
        if (map1 == 0) map1 = 1;
        map2 = SanGuoManager.instance.PlayerPrefsGetInt("Save2");
        if (map2 == 0) map2 = 1;

        SaveText[0].text = string.Format(introduce[0], map1 + "");
        SaveText[1].text = string.Format(introduce[1], map2 + "");
    }

    /// <summary>
    /// A name that matches no case falls through and does nothing.
    /// </summary>
    private void OnButtonClick(GameObject go)
    {
        Debug.Log(go.name);
        switch (go.name)
        {
            case "Rest":
                rest = true;
                // rest must be set before ClosePanel because SelectHide reads it only after the
                // mask has shrunk from 1140, which takes 23 ticks of 0.02 s.
                ClosePanel();
                break;
            case "Quit":
                ClosePanel();
                // Quit hides the manager's panel 1 and opens the loading screen at once, while
                // this menu is still animating closed.
                SanGuoManager.instance.Panels[1].SetActive(false);
                SanGuoManager.instance.loadingManager.OpenPanel();
                break;
            case "Fight":
                // Fight and Music share the confirm dialog. opentype picks the label pair and also
                // tells ChangetSetting which setting a later Confirm or Cancel changes.
                opentype = 1;
                RefreshConfirmText(opentype);
                OpenConfirmPanel();
                break;
            case "Loading":
                savetype = 1;
                // The slot animation starts from frame 1.
                savecount = 1;
                Panels[0].SetActive(false);
                Panels[1].SetActive(true);
                UpdataeLoadingUI();
                // The repeat stops when CloseLoad cancels it, or when a slot click's close path
                // reaches the no-argument CancelInvoke in SelectHide.
                InvokeRepeating("ShowLoadIdle", 0f, 0.5f);
                break;
            case "Save":
                savetype = 2;
                savecount = 1;
                Panels[0].SetActive(false);
                Panels[1].SetActive(true);
                UpdataeLoadingUI();
                InvokeRepeating("ShowSaveIdle", 0f, 0.5f);
                break;
            case "Music":
                opentype = 2;
                RefreshConfirmText(opentype);
                OpenConfirmPanel();
                break;
            case "Close":
                ClosePanel();
                break;
            case "Confirm":
                // Confirm writes true and Cancel writes false. The order relative to ClosePanel
                // does not matter, because ChangetSetting acts at once while the close is
                // deferred.
                ChangetSetting(true);
                ClosePanel();
                break;
            case "Cancel":
                ClosePanel();
                ChangetSetting(false);
                break;
            case "Save1":
                // With savetype 1 the slot's map becomes mapid before that slot number is loaded.
                // With savetype 2 the current mapid is stored under the slot's key. With savetype
                // 0 the click only closes the menu.
                if (savetype == 1)
                {
                    SanGuoManager.instance.mapid = map1;
                    SanGuoManager.instance.playermanager.PlayerListLoad(1);
                    SanGuoManager.instance.CheckPlayerCount(false);
                }
                else if (savetype == 2)
                {
                    SanGuoManager.instance.PlayerPrefsSetInt("Save1", SanGuoManager.instance.mapid);
                }
                ClosePanel();
                break;
            case "Save2":
                if (savetype == 1)
                {
                    SanGuoManager.instance.mapid = map2;
                    SanGuoManager.instance.playermanager.PlayerListLoad(2);
                    SanGuoManager.instance.CheckPlayerCount(false);
                }
                else if (savetype == 2)
                {
                    SanGuoManager.instance.PlayerPrefsSetInt("Save2", SanGuoManager.instance.mapid);
                }
                ClosePanel();
                break;
            case "CloseLoad":
                Panels[0].SetActive(true);
                Panels[1].SetActive(false);
                // Both invokes are cancelled because either one may be running, depending on
                // whether Loading or Save opened the panel.
                CancelInvoke("ShowSaveIdle");
                CancelInvoke("ShowLoadIdle");
                break;
        }
    }

    private void RefreshConfirmText(int index)
    {
        ConfirmSelectText[0].text = confirmtext[index];
        ConfirmSelectText[1].text = canceltext[index];
    }

    /// <summary>
    /// Only opentype 2 also calls UpdateMusic. Every call writes all four settings to PlayerPrefs
    /// as 1 or 0, whichever one changed.
    /// </summary>
    private void ChangetSetting(bool setting)
    {
        if (opentype == 0)
        {
            quit = setting;
        }
        else if (opentype == 2)
        {
            SanGuoGameSettingInfo.music = setting;
            SanGuoManager.instance.UpdateMusic();
        }
        else if (opentype == 1)
        {
            SanGuoGameSettingInfo.fight = setting;
        }
        SanGuoManager.instance.PlayerPrefsSetInt("music", SanGuoGameSettingInfo.music ? 1 : 0);
        SanGuoManager.instance.PlayerPrefsSetInt("fight", SanGuoGameSettingInfo.fight ? 1 : 0);
        SanGuoManager.instance.PlayerPrefsSetInt("auto", SanGuoGameSettingInfo.auto ? 1 : 0);
        SanGuoManager.instance.PlayerPrefsSetInt("speed", SanGuoGameSettingInfo.speed ? 1 : 0);
    }

    /// <summary>
    /// With opentype 0 the marker always goes to ConfirmSelectPos[0]. For example, when music is
    /// false the marker moves to (20, -110).
    /// </summary>
    private void UpdateSelect()
    {
        if (opentype == 0)
        {
            ConfirmSelect.transform.localPosition = ConfirmSelectPos[0];
        }
        else if (opentype == 2)
        {
            ConfirmSelect.transform.localPosition = ConfirmSelectPos[SanGuoGameSettingInfo.music ? 0 : 1];
        }
        else if (opentype == 1)
        {
            ConfirmSelect.transform.localPosition = ConfirmSelectPos[SanGuoGameSettingInfo.fight ? 0 : 1];
        }
    }

    /// <summary>
    /// hight is reset to 0 here because SelectShow adds to it from its current value.
    /// </summary>
    public void OpenPanel()
    {
        Show();
        savetype = 0;
        hight = 0;
        rest = false;
        quit = false;
        music = false;
        fight = false;
        load = false;
        save = false;

        Panels[1].SetActive(false);
        Panels[0].SetActive(true);

        PlayerSilver.text = SanGuoManager.instance.playerMoneyManager.Silver + "";
        PlayerGold.text = SanGuoManager.instance.playerMoneyManager.Gold + "";

        string str = string.Empty;
        // A buff is listed only while its end stamp is in the future; for example, 600 s left
        // shows 10.
        if (SanGuoManager.instance.playerMoneyManager.EXPTime > Util.GetTimeStampSecond())
        {
            str += string.Format(itemtips[0], (SanGuoManager.instance.playerMoneyManager.EXPTime - Util.GetTimeStampSecond()) / 60 + "");
        }

        if (SanGuoManager.instance.playerMoneyManager.MoneyTime > Util.GetTimeStampSecond())
        {
            str += string.Format(itemtips[1], (SanGuoManager.instance.playerMoneyManager.MoneyTime - Util.GetTimeStampSecond()) / 60 + "");
        }
        ItemUseTipText.text = str;

        // The mask grows 50 per 0.02 s tick, so it reaches full height in 23 ticks.
        InvokeRepeating("SelectShow", 0f, 0.02f);
    }

    public void ClosePanel()
    {
        // The hide animation counts down from full height, whatever height the open animation had
        // reached.
        hight = 1140;
        InvokeRepeating("SelectHide", 0f, 0.02f);
    }

    public void OpenConfirmPanel()
    {
        // Starting from 0, the confirm mask grows to 192 in 20 ticks; this overwrites the select
        // mask's value in the shared field.
        hight = 0;

        UpdateSelect();

        InvokeRepeating("ConfirmShow", 0f, 0.02f);
    }

    public void CloseConfirmPanel()
    {
        hight = 192;
        InvokeRepeating("ConfirmHide", 0f, 0.02f);
    }

    public void SelectShow()
    {
        hight += 50;
        SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(640, hight);
        // After 23 steps hight is 1150, which is clamped to 1140 before the repeat stops.
        if (hight >= 1140)
        {
            hight = 1140;
            SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 1140);
            CancelInvoke("SelectShow");
        }
    }

    public void SelectHide()
    {
        hight -= 50;
        SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(640, hight);
        // The last step goes from 40 to -10 and is clamped to 0. Both masks are zeroed, so the
        // confirm dialog also starts collapsed the next time.
        if (hight <= 0)
        {
            hight = 0;
            SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(640, hight);
            ConfirmMask.GetComponent<RectTransform>().sizeDelta = new Vector2(200, hight);
            // With no argument, CancelInvoke stops every pending invoke on this component,
            // including ShowIdle and any slot animation.
            CancelInvoke();
            // rest is checked before quit; in every branch the panel is deactivated.
            if (rest)
            {
                SanGuoManager.instance.PlayerRest();
                Hide();
            }
            else if (quit)
            {
                SanGuoManager.instance.PlayerQuit();
                Hide();
            }
            else
            {
                Hide();
            }
        }
    }

    public void ConfirmHide()
    {
        // Going down from 192 in steps of 10 takes 20 ticks; the last goes from 2 to -8 before it
        // is clamped.
        hight -= 10;
        ConfirmMask.GetComponent<RectTransform>().sizeDelta = new Vector2(200, hight);
        if (hight <= 0)
        {
            hight = 0;
            ConfirmMask.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 0);
            CancelInvoke();
        }
    }

    public void ConfirmShow()
    {
        hight += 10;
        ConfirmMask.GetComponent<RectTransform>().sizeDelta = new Vector2(200, hight);
        // Twenty ticks reach 200, which is clamped to 192.
        if (hight >= 192)
        {
            hight = 192;
            ConfirmMask.GetComponent<RectTransform>().sizeDelta = new Vector2(200, hight);
            CancelInvoke("ConfirmShow");
        }
    }

    /// <summary>
    /// Fills the stat texts from playerinfo and its profession, then restarts the idle animation at
    /// frame 1, one frame per second.
    /// </summary>
    public void UpDataUI(PlayerInfo playerinfo)
    {
        ProfessionInfo professioninfo = SanGuoManager.instance.gamedata.getprofession(playerinfo.PlayerProfession);
        PlayerName.text = playerinfo.PlayerName + string.Empty;
        PlayerHP.text = playerinfo.PlayerHP + "/" + playerinfo.PlayerHPMax;
        PlayerEXP.text = playerinfo.PlayerEXP + "/" + playerinfo.PlayerNextEXP;
        PlayerIcon.sprite = SanGuoManager.instance.gameresource.Head.nameSpriteDir["head_" + playerinfo.PlayerIconId];
        PlayerATK.text = playerinfo.PlayerATK + string.Empty;
        PlayerDEF.text = playerinfo.PlayerDEF + string.Empty;
        PlayerProfessName.text = professioninfo.name;
        idle = professioninfo.idleicon;
        count = 1;
        InvokeRepeating("ShowIdle", 0f, 1f);
    }

    private void ShowIdle()
    {

        // Frames are looked up by name. When the next number has no sprite, the animation wraps to
        // frame 1; with frames 1..4 it plays 1, 2, 3, 4, 1.
        string icon = "idle_" + idle + "_" + count + string.Empty;
        if (!SanGuoManager.instance.gameresource.Idle.nameSpriteDir.ContainsKey(icon))
        {
            count = 1;
            icon = "idle_" + idle + "_" + count + string.Empty;
        }
        PlayerIdle.sprite = SanGuoManager.instance.gameresource.Idle.nameSpriteDir[icon];
        count++;
    }

    private void ShowLoadIdle()
    {

        // Uses the same wrap-around scheme every 0.5 s. SetNativeSize resizes the image to each
        // frame's sprite.
        string icon = "loading_idle_" + savecount + string.Empty;
        if (!SanGuoManager.instance.gameresource.Idle.nameSpriteDir.ContainsKey(icon))
        {
            savecount = 1;
            icon = "loading_idle_" + savecount + string.Empty;
        }
        Saveidle.sprite = SanGuoManager.instance.gameresource.Idle.nameSpriteDir[icon];
        Saveidle.SetNativeSize();
        savecount++;
    }

    private void ShowSaveIdle()
    {

        // Same as ShowLoadIdle but with save_ frames; both share savecount.
        string icon = "save_" + savecount + string.Empty;
        if (!SanGuoManager.instance.gameresource.Idle.nameSpriteDir.ContainsKey(icon))
        {
            savecount = 1;
            icon = "save_" + savecount + string.Empty;
        }
        Saveidle.sprite = SanGuoManager.instance.gameresource.Idle.nameSpriteDir[icon];
        Saveidle.SetNativeSize();
        savecount++;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

/// <summary>
/// Settings kept in static fields, so they are shared by every component and stay set while the
/// menu is hidden. ChangetSetting changes music and fight and writes them to PlayerPrefs together
/// with auto and speed.
/// </summary>
public class SanGuoGameSettingInfo
{

    public static bool auto = false;
    public static bool speed = false;
    public static bool music = true;
    public static bool fight = true;

    public static bool timescale = false;
}
