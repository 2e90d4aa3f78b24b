/*
 * Shows the end-of-stage result and hands out rewards. ShowResultPlane opens either the win view
 * with a closed box or the lose view. Opening the box calls ShowItem, which adds silver and gold
 * by difficulty, draws equipment into the inventory and reuses or creates item icons.
 * MoveAnimation then reveals the icons one by one every half second. ShowAdRewardItem runs the
 * same reward flow from a random ad entry and sets _adshow, which stops Hide from switching back
 * to the main panels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class PlayerGameResultManager : ManagerBase
{
    public enum Wintype
    {
        Win,
        Lose,
    }
    public GameObject ResultWinPlane;
    public GameObject ResultLosePlane;

    public Text SilverCount;
    public Text GoldCount;

    public Text LeaderLevel;
    public Image[] Stars;
    public Text[] StarDesc;
    public Slider LeaderExpSlider;
    public Text HeroExpCount;


    public Image BoxClose;
    public Image BoxOpen;
    public Image BoxLight;

    public GameObject[] btns;
    public GameObject[] ResultStarPlane;
    public GameObject BoxclosePlane;
    public GameObject RewardPlane;

    public GameObject prefab;
    public Transform prefabpostion;
    public Transform Rewardpostion;
    private Vector3 RewardPostion = new Vector3(-150, 100);

    private int _mapid;
    /// <summary>
    /// When true, Hide only hides this panel; ShowItem clears it and ShowAdRewardItem sets it.
    /// </summary>
    public bool _adshow;
    /// <summary>
    /// itemindex counts the icons placed in the current reward pass; animationindex is the next
    /// icon MoveAnimation reveals, up to equipmax.
    /// </summary>
    private int itemindex;
    private int animationindex;
    private int equipmax;
    /// <summary>
    /// listitem is a pool of reward icons kept across passes, reused by position and grown only
    /// when a pass draws more items than it holds.
    /// </summary>
    private List<GameObject> listselect = new List<GameObject>();
    private List<GameObject> listitem = new List<GameObject>();
    public void Init()
    {
        foreach (GameObject t in btns)
        {
            EventTriggerListener.Get(t.gameObject).onClick = OnButtonClick;
        }
    }
    public void OnButtonClick(GameObject go)
    {
        UnityEngine.Debug.Log(go.name);
        // Buttons are matched by GameObject name; Closebox and confirm_btn open the box, bg_btn
        // falls through with no action, and the rest close the panel.
        switch (go.name)
        { 
            case "continue_btn":
                Hide();
                break;
            case "Closebox":
                ShowItem();
                break;
            case "ad_btn":
                Hide();
                break;
            case "confirm_btn":
                ShowItem();
                break;
            case "rewardclose_btn":
                Hide();
                break;
            case "rewardbg_btn":
                Hide();
                break;
            case "bg_btn":
                break;
            case "loseconfirm_btn":
                Hide();
                break;
        }
    }

    /// <summary>
    /// 显示胜利结果
    /// </summary>
    public  void ShowResultPlane(Wintype type,int mapid)
    {
        // Restores normal time, because the invoke-driven reveal and the DOTween moves both run on
        // scaled time.
        Show();
        _mapid = mapid;
        Time.timeScale = 1.0f;
        ResultWinPlane.SetActive(false);
        ResultLosePlane.SetActive(false);
        if (type == Wintype.Win)
        {
            BoxclosePlane.SetActive(true);
            RewardPlane.SetActive(false);
            ResultWinPlane.SetActive(true);
        }
        else if (type == Wintype.Lose)
        {
            ResultLosePlane.SetActive(true);
        }
    }
    public override void Hide()
    {
        base.Hide();
        // Only the normal result flow returns to Panels[0] and the loading progress view; after an
        // ad reward, only this panel hides.
        if (!_adshow)
        {
            SanGuoManager.instance.Panels[0].SetActive(true);
            SanGuoManager.instance.Panels[1].SetActive(false);
            SanGuoManager.instance.loadingManager.sanGuoGameProgess.Show();
        }
    }

    public void UpdateSelectItem()
    {
    }

    public void ShowItem()
    {
        // Clearing the flag makes the next Hide return to the main panels.
        _adshow = false;
        BoxclosePlane.SetActive(false);
        RewardPlane.SetActive(true);
       
        SanGuoStruct.MapBase mapbase = SanGuoManager.instance.gamedata.getMapBaseinfo(_mapid);
        int silver = 0;
        int gold = 0;
        // Each difficulty adds its base amount plus a random bonus, and max + 1 makes the bonus
        // inclusive, e.g. easysilver 100 and extrasilver 20 give 100 to 120. Any other hardtype
        // yields 0 silver and 0 gold, which are still added and shown.
        if (SanGuoManager.instance.hardtype == 0)
        {
            silver += mapbase.easysilver;
            gold += mapbase.easygold;

            silver += UnityEngine.Random.Range(0, mapbase.extrasilver + 1);
            gold += UnityEngine.Random.Range(0, mapbase.extragold + 1);
        }
        else if (SanGuoManager.instance.hardtype == 1)
        {
            silver += mapbase.normalsilver;
            gold += mapbase.normalgold;

            silver += UnityEngine.Random.Range(0, mapbase.extrasilver + 1);
            gold += UnityEngine.Random.Range(0, mapbase.extragold + 1);
        }
        else if (SanGuoManager.instance.hardtype == 2)
        {
            silver += mapbase.hardsilver;
            gold += mapbase.hardgold;

            silver += UnityEngine.Random.Range(0, mapbase.extrasilver + 1);
            gold += UnityEngine.Random.Range(0, mapbase.extragold + 1);

        }
        SanGuoManager.instance.playerMoneyManager.AddSilver(silver);
        SanGuoManager.instance.playerMoneyManager.AddGold(gold);

        SilverCount.text = silver + "";
        GoldCount.text = gold + "";

        
        // The number of equipment draws comes from the main city manager, and each drawn item goes
        // into the inventory before its icon is set up.
        equipmax = SanGuoManager.instance.mainCityManager.LotteryEquipCount(3001);
        itemindex = 0;
        animationindex = 0;
        for (int i = 0; i < listitem.Count; i++)
        {
            listitem[i].SetActive(false);
        }
  
        for (int i = 0; i < equipmax; i++)
        {
            int itemid = SanGuoManager.instance.mainCityManager.LotteryEquip(2001);
            SanGuoManager.instance.mainCityManager.playerEquipManager.AddEquip(itemid);
            // Existing pooled icons are reused by index; extra ones are instantiated under
            // prefabpostion, get the click handler once and record a 1-based selectidx.
            if (listitem != null && listitem.Count > i)
            {
                GameObject go = listitem[i];
                ItemPrefabManager manager = go.GetComponent<ItemPrefabManager>();
                manager.UpdateUI(itemid,ShopManager.ItemType.Equip,false,1);
                
            }
            else
            {
                GameObject go = GameObject.Instantiate(prefab, prefabpostion) as GameObject;
                go.transform.localPosition = new Vector3(itemindex * 100, 0, 0);
                ItemPrefabManager manager = go.GetComponent<ItemPrefabManager>();
                EventTriggerListener.Get(go).onClick = OnClick;
                manager.UpdateUI(itemid,ShopManager.ItemType.Equip,false,1);
                listitem.Add(go);
                manager.selectidx = listitem.Count;
            }
            itemindex++;
        }
        // Every pooled icon, including ones beyond this pass, is hidden, moved to the reward
        // origin and scaled to zero so MoveAnimation can grow it into place; icons past equipmax
        // stay hidden.
        for (int i = 0; i < listitem.Count; i++)
        {
            listitem[i].SetActive(false);
            listitem[i].transform.localPosition = Rewardpostion.transform.localPosition;
            listitem[i].transform.localScale = Vector3.zero;
        }
        // The first call runs at once, then every 0.5 s.
        InvokeRepeating("MoveAnimation", 0, 0.5f);
    }

    void MoveAnimation()
    {
        // With equipmax 3 the icons appear at 0, 0.5 and 1.0 s, and the loop stops on the call at
        // 1.5 s; with 0 it stops on the first call. CancelInvoke stops every pending Invoke on
        // this component.
        if (animationindex >= equipmax)
        {
            CancelInvoke();
            return;
        }
        listitem[animationindex].SetActive(true);
        // Each icon slides to x = index × 100 and grows to full size over 1 s, so with 0.5 s
        // spacing two moves overlap.
        var st = listitem[animationindex].transform.DOLocalMove( new Vector3(animationindex * 100, 0, 0), 1.0f);
        var st2 = listitem[animationindex].transform.DOScale( Vector3.one, 1.0f);

        animationindex++;
    }

    void OnClick(GameObject go)
    {
        ItemPrefabManager manager = go.GetComponent<ItemPrefabManager>();
        // Only items not flagged issell open the equipment detail view.
        if (manager != null && !manager.issell)
        {
            SanGuoManager.instance.alertManager.ShowEquipInfo(manager.itemid);
        }
    }

    public void ShowAdRewardItem()
    {
        // Set first, so a Hide from any button leaves the main panels alone for this reward.
        _adshow = true;
        gameObject.SetActive(true);
        BoxclosePlane.SetActive(false);
        RewardPlane.SetActive(true);

        List<int> adinfo = SanGuoManager.instance.gamedata.getAdInfoIds();
        // The ad id list must not be empty, or indexing it throws.
        int idx = UnityEngine.Random.Range(0, adinfo.Count);
        int adid = adinfo[idx];
        SanGuoStruct.AdInfo info = SanGuoManager.instance.gamedata.getAdInfo(adid);
        int silver = 0;
        int gold = 0;


        silver += info.basesilver;
        gold += info.basegold;

        // The bonus is inclusive as in ShowItem: the base amount plus 0 to addsilver or addgold.
        silver += UnityEngine.Random.Range(0, info.addsilver + 1);
        gold += UnityEngine.Random.Range(0, info.addgold + 1);

        SanGuoManager.instance.playerMoneyManager.AddSilver(silver);
        SanGuoManager.instance.playerMoneyManager.AddGold(gold);

        SilverCount.text = silver + "";
        GoldCount.text = gold + "";


        equipmax = SanGuoManager.instance.mainCityManager.LotteryEquipCount(3001);
        itemindex = 0;
        animationindex = 0;
        for (int i = 0; i < listitem.Count; i++)
        {
            listitem[i].SetActive(false);
        }

        for (int i = 0; i < equipmax; i++)
        {
            // Same draw-and-pool flow as ShowItem, but drawing with a different lottery id.
            int itemid = SanGuoManager.instance.mainCityManager.LotteryEquip(3002);
            SanGuoManager.instance.mainCityManager.playerEquipManager.AddEquip(itemid);
            if (listitem != null && listitem.Count > i)
            {
                GameObject go = listitem[i];
                ItemPrefabManager manager = go.GetComponent<ItemPrefabManager>();
                manager.UpdateUI(itemid,ShopManager.ItemType.Equip,false,1);

            }
            else
            {
                GameObject go = GameObject.Instantiate(prefab, prefabpostion) as GameObject;
                go.transform.localPosition = new Vector3(itemindex * 100, 0, 0);
                ItemPrefabManager manager = go.GetComponent<ItemPrefabManager>();
                EventTriggerListener.Get(go).onClick = OnClick;
                manager.UpdateUI(itemid,ShopManager.ItemType.Equip,false,1);
                listitem.Add(go);
                manager.selectidx = listitem.Count;
            }
            itemindex++;
        }
        for (int i = 0; i < listitem.Count; i++)
        {
            listitem[i].SetActive(false);
            listitem[i].transform.localPosition = Rewardpostion.transform.localPosition;
            listitem[i].transform.localScale = Vector3.zero;
        }
        InvokeRepeating("MoveAnimation", 0, 0.5f);
    }


}
