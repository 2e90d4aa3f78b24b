/*
 * Main city hub. Init reads four on/off settings from prefs, then initialises the ad, shop,
 * warehouse, equipment, item, CDK and game-player managers. OnButtonClick routes each named button
 * to one of them. The two shop buttons share one ShopManager, switching its item type and help id
 * and swapping the NPC sprite and title by index. OpenAd rotates through three ad kinds per click,
 * and the Lottery methods draw item ids through RollInfoManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MainCityManager : MonoBehaviour
{

    public GameObject[] btns;
    public Sprite[] npcs;
    public GameObject ShopPlane;
    public Image Npc;
    public Text Name;
    /// <summary>
    /// Titles indexed like npcs: entry 0 goes with the equipment shop, entry 1 with the item shop.
    /// </summary>
    private string[] names = { "武器店", "道具店" };
    public ShopManager shopManager;
    public WareHouseManager wareHouseManager;
    public RollInfoManager rollInfoManager;
    public PlayerEquipManager playerEquipManager;
    public PlayerItemManager playerItemManager;
    public CDKManager cDKManager;
    public MainCityGamePlayerManager mainCityGamePlayerManager;
    /// <summary>
    /// Click counter for OpenAd; it is reduced modulo 3 before each use.
    /// </summary>
    public int adclick = 0;
    public ADManager aDManager;
    public static Color[] colorlist = { Color.white, Color.cyan, Color.green, Color.magenta, new Color(1f, 0.64705884f, 0f) };
    public void Init()
    {
        foreach (GameObject go in btns)
        {
            EventTriggerListener.Get(go.gameObject).onClick = OnButtonClick;
        }
        // Each setting is true only when its stored int is exactly 1.
        SanGuoGameSettingInfo.music = SanGuoManager.instance.PlayerPrefsGetInt("music") == 1 ? true : false;
        SanGuoGameSettingInfo.fight = SanGuoManager.instance.PlayerPrefsGetInt("fight") == 1 ? true : false;
        SanGuoGameSettingInfo.auto = SanGuoManager.instance.PlayerPrefsGetInt("auto") == 1 ? true : false;
        SanGuoGameSettingInfo.speed = SanGuoManager.instance.PlayerPrefsGetInt("speed") == 1 ? true : false;

        aDManager.Init();
        shopManager.Init();
        wareHouseManager.Init();
        playerEquipManager.Init();
        playerItemManager.Init();
        cDKManager.Init();
        mainCityGamePlayerManager.Init();
    }

    private void OnButtonClick(GameObject go)
    {
        Debug.Log(go.name);
        string btnname = go.name;
        switch (btnname)
        {
            case "item_btn":
                shopManager.itemType = ShopManager.ItemType.Item;
                shopManager.sethelpid(2);
                shopManager.Open();
                Npc.sprite = npcs[1];
                Npc.SetNativeSize();
                Name.text = names[1];
                break;
            case "equip_btn":
                shopManager.itemType = ShopManager.ItemType.Equip;
                shopManager.sethelpid(1);
                shopManager.Open();
                // Only the equipment branch activates ShopPlane; the exit branch deactivates it
                // again.
                ShopPlane.SetActive(true);
                Npc.sprite = npcs[0];
                Npc.SetNativeSize();
                Name.text = names[0];
                break;
            case "exit_btn":
                this.gameObject.SetActive(false);
                ShopPlane.SetActive(false);
                // Leaving hides the city and its shop plane before handing control to the loading
                // panel.
                SanGuoManager.instance.loadingManager.OpenPanel();
                break;
            case "rank_btn":
                cDKManager.Show();
                break;
            case "play_btn":
                mainCityGamePlayerManager.Show();
                break;
            case "warehouse_btn":
                wareHouseManager.Show();
                break;
            // The hero button opens the same warehouse view as warehouse_btn.
            case "hero_btn":
                wareHouseManager.Show();
                break;
            case "reward_btn":
                OpenAd();
                break;
            case "world_btn":
                string content = "天下大乱，群雄并起。谋士，猛将，统帅纷纷登场，身处乱世，你要做的就是收罗各路人马，并发展壮大自身势力，最终在乱世中打出自己的天下。天下一统版本正在制作中。";
                SanGuoManager.instance.alertManager.ShowContent(content);
                break;
        }
    }
    
    public void OpenAd()
    {
        // Cycles through splash, full and reward. With adclick 4 the modulo gives 1, so the
        // full-screen ad opens and the counter becomes 2.
        adclick = adclick % 3;
        switch(adclick)
        {
            case 0:
                // The ad kind is chosen only by the method name string passed to
                // SanGuoManager.instance.jo.Call.
                SanGuoManager.instance.jo.Call("OpenSplashAD");                
                break;
            case 1:
                SanGuoManager.instance.jo.Call("OpenFullAD");
                break;
            case 2:
                SanGuoManager.instance.jo.Call("OpenRewardAD");
                break;
            default:
                break;
        }
        adclick++;
    }

    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Makes eight draws for mainid, each turning a second-level id from getSecendId into an item
    /// through getItemId; the list holds one item id per draw, in draw order.
    /// </summary>
    public List<int> Lottery(int mainid)
    {
        List<int> itemlist = new List<int>();
        for(int i = 0;i<8;i++)
        {
            int secondid = rollInfoManager.getSecendId(mainid);
            RollInfoManager.Item rollitemid = rollInfoManager.getItemId(secondid);
            itemlist.Add(rollitemid.itemId);
        }
        return itemlist;
    }

    /// <summary>
    /// Makes one draw and returns its item id; the loop body runs once and returns inside it.
    /// </summary>
    public int LotteryEquip(int mainid)
    {
        List<int> itemlist = new List<int>();
        for (int i = 0; i < 1; i++)
        {
            int secondid = rollInfoManager.getSecendId(mainid);
            RollInfoManager.Item rollitemid = rollInfoManager.getItemId(secondid);
            return rollitemid.itemId;
        }
        return 0;
    }

    /// <summary>
    /// Makes its own draw and returns that item's count, rather than the count of a draw made by
    /// LotteryEquip.
    /// </summary>
    public int LotteryEquipCount(int mainid)
    {
        List<int> itemlist = new List<int>();
        for (int i = 0; i < 1; i++)
        {
            int secondid = rollInfoManager.getSecendId(mainid);
            RollInfoManager.Item rollitemid = rollInfoManager.getItemId(secondid);
            return rollitemid.count;
        }
        return 0;
    }
}
