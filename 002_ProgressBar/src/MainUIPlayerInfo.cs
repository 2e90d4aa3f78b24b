/*
 * Player info panel on the main screen. It shows the name, account id, silver and gold, and hosts
 * the settings, head picker, CDK entry and rename sub-panels. Init and Show refresh the header
 * from SanGuoManager and prefs, and OnButtonClick routes buttons by GameObject name. Setting flags
 * live in static SanGuoGameSettingInfo fields and are written to prefs as 0 or 1 on each change.
 * GetQuick supplies a per-device account id, creating and storing one on first use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MainUIPlayerInfo : ManagerBase
{
    public GameObject[] btns;
    public Image PlayerIcon;
    public Text PlayerName;
    public Text PlayerLv;
    public Text PlayerExpValue;
    public Text PlayerPowerValue;
    public Slider PlayerExpSlider;
    public Slider PlayerPowerSlider;
    public Text PlayerSliver;
    public Text PlayerGold;
    public GameObject PlayerIconPlane;
    public GameObject PlayerPowerPlane;
    public GameObject SettingPlane;
    public GameObject CDKPlane;
    public GameObject ChangeNamePlane;
    public RectTransform SelectConent;
    public EnchantPrefabInfo PowerItem;
    public Text PlayerPowerDesc;
    public Text PlayerPowerItemCount;
    public Text PlayerBuyPowerPrice;
    public InputField CDKInpu;
    public InputField NameInput;
    public Text MusciText;
    public Text FightText;
    public Text AutoText;
    public Text PlayerIDText;
    private int poweritemid;
    private int _playericon;
    private List<int> listplayer = new List<int>();
    private List<GameObject> listselect = new List<GameObject>();
    private List<AItem> listchoice = new List<AItem>();
    /// <summary>
    /// Prefs key holding the account id created by GetQuick.
    /// </summary>
    private string ACCOUNT_QUICK = "ACCOUNT_QUICK";
    private int poweraddmax = 5;
    private int[] powerprice = { 40, 60, 100, 150, 200 };
    /// <summary>
    /// Labels indexed by a flag: index 0 when the flag is off, index 1 when it is on.
    /// </summary>
    private string[] confirmtext = { "关", "开" };
    private string path = string.Empty;

    public void Init()
    {
        foreach (GameObject go in btns)
        {
            EventTriggerListener.Get(go.gameObject).onClick = OnButtonClick;
        }
        UpdateUI();
        UpdateSetting();
    }
    public void UpdateSetting()
    {
        // Reloads four flags from prefs, each true only for a stored 1; timescale is loaded but
        // has no label on this panel.
        SanGuoGameSettingInfo.music = SanGuoManager.instance.PlayerPrefsGetInt("music") == 1 ? true : false;
        SanGuoGameSettingInfo.fight = SanGuoManager.instance.PlayerPrefsGetInt("fight") == 1 ? true : false;
        SanGuoGameSettingInfo.auto = SanGuoManager.instance.PlayerPrefsGetInt("auto") == 1 ? true : false;
        SanGuoGameSettingInfo.timescale = SanGuoManager.instance.PlayerPrefsGetInt("timescale") == 1 ? true : false;
        MusciText.text = confirmtext[SanGuoGameSettingInfo.music ? 1 : 0];
        FightText.text = confirmtext[SanGuoGameSettingInfo.fight ? 1 : 0];
        AutoText.text = confirmtext[SanGuoGameSettingInfo.auto ? 1 : 0];
    }

    public override void Show()
    {
        base.Show();
        // Refreshes the header after base.Show has activated the panel.
        UpdateUI();
    }

    void OnPlayerIconClick(GameObject go)
    {        
        EnchantPrefabInfo enchantprefab = go.GetComponent<EnchantPrefabInfo>();
    }

    private void OnButtonClick(GameObject go)
    {

        string btnname = go.name;
        switch (btnname)
        {
            case "loginout_btn":                
                Application.Quit();
                break;
            case "Icon_btn":
                // The picker offers the heads of the heroes in the roster.
                listplayer.Clear();
                // Different roster entries may share an InfoId, so only the first one of each is
                // added to the picker.
                foreach (SanGuoStruct.PlayerInfo info in SanGuoManager.instance.playermanager.GetPlayerList())
                {
                    if (!listplayer.Contains(info.InfoId))
                    {
                        listplayer.Add(info.InfoId);
                    }
                }
                UpdateSkillItem(listplayer);
                PlayerIconPlane.SetActive(true);
                break;
            case "powerAdd_btn":
                break;
            case "powerbg_btn":
                PlayerPowerPlane.SetActive(false);
                break;

            case "playericonbg_btn":
                PlayerIconPlane.SetActive(false);
                break;
            case "poweritem_btn":
                break;
            case "powerbuy_btn":
                break;
            case "silverAdd_btn":
                Hide();
                break;

            case "goldAdd_btn":
                Hide();
                break;
            case "info_btn":
                SettingPlane.SetActive(true);
                CDKPlane.SetActive(false);
                // Reloads the flags and writes them straight back, so prefs hold an explicit 0 or
                // 1 for each flag once the settings panel has opened.
                UpdateSetting();
                MusciText.text = confirmtext[SanGuoGameSettingInfo.music ? 1 : 0];
                SanGuoManager.instance.PlayerPrefsSetInt("music", SanGuoGameSettingInfo.music ? 1 : 0);
                FightText.text = confirmtext[SanGuoGameSettingInfo.fight ? 1 : 0];
                SanGuoManager.instance.PlayerPrefsSetInt("fight", SanGuoGameSettingInfo.fight ? 1 : 0);
                AutoText.text = confirmtext[SanGuoGameSettingInfo.auto ? 1 : 0];
                SanGuoManager.instance.PlayerPrefsSetInt("auto", SanGuoGameSettingInfo.auto ? 1 : 0);
                break;
            case "music_btn":
                SanGuoGameSettingInfo.music = !SanGuoGameSettingInfo.music;
                MusciText.text = confirmtext[SanGuoGameSettingInfo.music ? 1 : 0];
                SanGuoManager.instance.PlayerPrefsSetInt("music", SanGuoGameSettingInfo.music ? 1 : 0);
                // Music is the only toggle given an immediate effect, applied through UpdateMusic
                // after the pref is saved.
                SanGuoManager.instance.UpdateMusic();                
                break;
            case "fight_btn":
                SanGuoGameSettingInfo.fight = !SanGuoGameSettingInfo.fight;
                FightText.text = confirmtext[SanGuoGameSettingInfo.fight ? 1 : 0];
                SanGuoManager.instance.PlayerPrefsSetInt("fight", SanGuoGameSettingInfo.fight ? 1 : 0);
                break;
            case "auto_btn":
                SanGuoGameSettingInfo.auto = !SanGuoGameSettingInfo.auto;
                AutoText.text = confirmtext[SanGuoGameSettingInfo.auto ? 1 : 0];
                SanGuoManager.instance.PlayerPrefsSetInt("auto", SanGuoGameSettingInfo.auto ? 1 : 0);
                break;
            case "applykey_btn":
                CDKPlane.SetActive(true);
                break;
            case "settingclose_btn":
                SettingPlane.SetActive(false);
                break;
            case "icon_confirm_btn":
                PlayerIconPlane.SetActive(false);
                break;
            case "icon_cancel_btn":
                PlayerIconPlane.SetActive(false);
                break;
            case "cdkconfirm_btn":
                Debug.Log(CDKInpu.text);
                // The code is copied into CDKManager's input field because its GetCDK coroutine
                // sends the request. That coroutine is started on this component, so deactivating
                // this panel's GameObject stops it.
                SanGuoManager.instance.mainCityManager.cDKManager.Input.text = CDKInpu.text;
                StartCoroutine(SanGuoManager.instance.mainCityManager.cDKManager.GetCDK());
                break;
            case "cdkcancel_btn":
                CDKPlane.SetActive(false);
                break;
            case "changename_btn":
                ChangeNamePlane.SetActive(true);
                break;
            case "changeconfirm_btn":
                PlayerName.text = NameInput.text;
                // The label is updated first, and the same text is then saved through
                // SetQuickName.
                SanGuoManager.instance.SetQuickName(PlayerName.text);
                ChangeNamePlane.SetActive(false);
                break;
            case "changecancel_btn":
                ChangeNamePlane.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Posts the account id from GetQuick and the typed code as form fields, then waits for the
    /// reply. On error it logs the response; otherwise it hands the body to AnsysJson.
    /// </summary>
    IEnumerator GetCDK()
    {
        Debug.Log("CheckLogin");
        string url = "http://" + SanGuoManager.instance.dataNet.loginIP + ":20090/send_mail/houtai/qwdqwdqwdqwd";
        WWWForm form = new WWWForm();
        form.AddField("playerid", GetQuick());
        form.AddField("cdk", CDKInpu.text);
        WWW getData = new WWW(url, form);
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log(getData.ToString());
        }
        else
        {
            Debug.Log(getData.text);
            AnsysJson(getData.text);
        }
    }


    /// <summary>
    /// Parses the reply with LitJson. The "result" field must hold integer text or int.Parse
    /// throws, and "list" is parsed again as a separate JSON document.
    /// </summary>
    void AnsysJson(string content)
    {
        List<RollInfoManager.Item> _items = new List<RollInfoManager.Item>();
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(content);
        int result = int.Parse(jd["result"].ToString());
        Debug.Log(jd["result"]);
        Debug.Log(jd["list"]);
        LitJson.JsonData list = LitJson.JsonMapper.ToObject(jd["list"].ToString());
    }
    public void UpdateUI()
    {
        PlayerName.text = SanGuoManager.instance.GetQuickName();
        // GetQuick creates and stores an account id on the first refresh if none exists yet.
        PlayerIDText.text = GetQuick();
        PlayerSliver.text = SanGuoManager.instance.playerMoneyManager.Silver + string.Empty;
        PlayerGold.text = SanGuoManager.instance.playerMoneyManager.Gold + string.Empty;
    }

    public void UpdateSkillItem(List<int> listid)
    {
        // Content height stays at least 800 and grows by 130 for each row beyond five rows of
        // four: 30 ids give 30/4 = 7, so 800 + 2*130 = 1060, while 12 ids give 800.
        SelectConent.sizeDelta = new Vector2(520, Mathf.Max(800, 800 + (listid.Count / 4 - 5) * 130));
        // Tiles already created are reused, and only ids beyond that count instantiate new
        // prefabs.
        int count = listselect.Count;
        for (int i = 0, j = listid.Count; i < j; i++)
        {
            if (i < count)
            {
                listselect[i].SetActive(true);
                listselect[i].GetComponent<EnchantPrefabInfo>().UpdateHeadUI(listid[i]);
            }
            else
            {
                GameObject go = Instantiate(Resources.Load<GameObject>("Prefab/Enchant/enchantprefab"), SelectConent) as GameObject;
                // Lays out four tiles per row, 125 apart horizontally and 130 apart vertically;
                // index 5 lands at x 195, y -210.
                int x = 70 + i % 4 * 125;
                int y = -80 - (i / 4) * 130;
                go.transform.localPosition = new Vector3(x, y);
                // The lambda captures this iteration's go, so each tile passes itself to
                // OnPlayerIconClick.
                go.GetComponent<Button>().onClick.AddListener(delegate () {
                    OnPlayerIconClick(go.gameObject);
                });
                go.GetComponent<EnchantPrefabInfo>().UpdateHeadUI(listid[i]);
                listselect.Add(go);
            }
        }
        // Surplus tiles left from an earlier, longer list are hidden rather than destroyed.
        for (int i = listid.Count; i < count; i++)
        {
            listselect[i].SetActive(false);
        }
    }

    public string GetQuick()
    {
        if (PlayerPrefs.HasKey(ACCOUNT_QUICK))
        {
            return PlayerPrefs.GetString(ACCOUNT_QUICK);
        }
        else
        {
            // A new id is "SG", then the local time as HHmmss, then an eight-digit random number;
            // at 14:03:07 with 12345678 the id is SG14030712345678.
            string key = "SG" + System.DateTime.Now.ToString("HHmmss") + Random.Range(10000000, 99999999);
            PlayerPrefs.SetString(ACCOUNT_QUICK, key);
            // Returns the value read back from PlayerPrefs rather than the local string.
            return PlayerPrefs.GetString(ACCOUNT_QUICK);
        }
    }

    /// <summary>
    /// Serializable shapes for a reply that carries a result code, a player id and item/count
    /// pairs.
    /// </summary>
    [System.Serializable]
    public class ItemList
    {
        public int result;
        public int playerid;
        public Item[] list;
    }

    [System.Serializable]
    public class Item
    {
        public int itemid;
        public int count;
    }
}
