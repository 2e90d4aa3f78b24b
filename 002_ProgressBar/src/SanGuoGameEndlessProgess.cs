/*
 * Drives the endless-mode stage picker, made of pages of stage cells, a difficulty panel for the
 * chosen stage, and a record of the highest difficulty reached on each stage. The page buttons
 * keep index between 0 and 2 and redraw the cells. Clicking an unlocked cell opens the panel and
 * stores its id in gameid. A difficulty button then hands mapid, hardtype and the EndLess game
 * type to SanGuoManager and starts through the loading manager. Clicking a locked cell only shows
 * a tip naming the map.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SanGuoGameEndlessProgess : ManageBase {

    

    public Text maptext;

    public GameObject Panel;

    public GameObject[] btns;

    public ProgressPrefab[] selectgame;

    public Vector3 postion;

    public GameObject[] selectbtn;

    public TipManager tipmanager;

    /// <summary>
    /// Current page, kept between 0 and 2 by the page buttons.
    /// </summary>
    int index = 0;
    /// <summary>
    /// Highest difficulty reached, keyed by stage id.
    /// </summary>
    Dictionary<int, SanGuoStruct.GameHard> HardList = new Dictionary<int, SanGuoStruct.GameHard>();
    public void Init()
    {
        UpdateSelectGame();
        foreach (var bt in btns)
        {
            EventTriggerListener.Get(bt.gameObject).onClick = this.OnProgessClick;
        }

        foreach (var pb in selectgame)
        {
            EventTriggerListener.Get(pb.gameObject).onClick = this.OnGameClick;
        }
    }

    void OnProgessClick(GameObject go)
    {
        Debug.Log(go.name);
    switch (go.name)
    {
        case "btn_pre":
            index--;
            index = Mathf.Max(0, index);

            UpdateSelectProcess();

            break;
        case "btn_next":
            index++;
            index = Mathf.Min(2, index);
            UpdateSelectProcess();
            break;
        case "btn_close":
            Panel.SetActive(false);
            break;

        // Each difficulty button starts its level directly; this picker checks no earlier
        // progress.
        case "hard1":
            GameStart(0);
            break;
        case "hard2":
            GameStart(1);
            break;
        case "hard3":
            GameStart(2);
            break;

    }


    }

    int gameid = 0;
    void GameStart(int hardtype)
    {
        Panel.SetActive(false);
        // gameid holds the stage last opened in OnGameClick, and stays 0 if none was opened.
        SanGuoManager.instance.mapid = gameid;
        SanGuoManager.instance.hardtype = hardtype;
        this.gameObject.SetActive(false);
        SanGuoManager.instance.loadingManager.btns[8].SetActive(false);
        SanGuoManager.instance.gameType = SanGuoManager.GameType.EndLess;
        SanGuoManager.instance.loadingManager.GameStart(false);
       
        
    }

    void OnGameClick(GameObject go)
    {
        var info = go.GetComponent<ProgressPrefab>();
        var config = SanGuoManager.instance.gamedata.getMapBaseinfo(info.id);
        if (info.locktype)
        {

            tipmanager.SetLocked(config.name);
            tipmanager.OpenTip();

            return;
        }
        else
        {
        
            Panel.SetActive(true);
            maptext.text = config.name;
            // Stored for the difficulty buttons, which read it in GameStart.
            gameid = info.id;
        }
     
    }

    public void UpdateSelectGame()
    {
        
        for (int i = 0; i < selectgame.Length; i++)
        {
            // Each page shows consecutive ids, index*8+i; on page 1 the fourth cell (i = 3) gets
            // id 11.
            selectgame[i].UpdateUI(index*8+i,false);
        }

    }


    public void UpdateSelectProcess()
    {
        foreach (var bt in selectbtn)
        {
            bt.SetActive(false);
        }

        for (int i = 0; i < 3; i++)
        {
            // The first three selector objects stay on and selectbtn[index + 3] marks the current
            // page, so the array needs at least six entries.
            selectbtn[i].SetActive(true);
        }

        selectbtn[index + 3].SetActive(true);
        UpdateSelectGame();
    }


    public void UpdateDifficulty(int gameid, int index)
    {
        if(gameid>19&&gameid<0)
        {
            return;
        }

        if (HardList.ContainsKey(gameid))
        {

            var config = HardList[gameid];

            // Only raises the record: a stage stored at 2 stays at 2 when this is called with 1.
            if (config.hardtype < index)
            {
                config.hardtype = index;
            }

            HardList[gameid] = config;

        }
        else
        {

            var config = new SanGuoStruct.GameHard();
            config.gameid = gameid;
            config.hardtype = index;
            HardList.Add(gameid, config);

        }
        SaveDifficulty();

    }

    public void SaveDifficulty()
    {
        var temp = new SanGuoStruct.GameHardList();
        // JsonUtility cannot serialize a Dictionary, so the entries are copied into the
        // GameHardList array.
        temp.list = new SanGuoStruct.GameHard[HardList.Count];
        int k = 0;

        foreach (var item in HardList.Keys)
        {
            var config = HardList[item];

            temp.list[k] = config;
            k++;
        }
        string json = JsonUtility.ToJson(temp);
    }

    public  void GetDifficulty()
    {
        HardList.Clear();
        var result =   SanGuoManager.instance.PlayerPrefsGetString("hardlist");
        // With nothing stored, stage 1 is seeded at difficulty 0.
        if (result == string.Empty || result == "")
        {
            var config = new SanGuoStruct.GameHard();
            config.gameid = 1;
            config.hardtype = 0;
            HardList.Add(config.gameid, config);
        }
        else
        {
            var hardlist = new SanGuoStruct.GameHardList();
            hardlist = JsonUtility.FromJson<SanGuoStruct.GameHardList>(result);
            foreach (var hard in hardlist.list)
            {
                HardList.Add(hard.gameid, hard);
            }
        }

        SaveDifficulty();
    }

    public SanGuoStruct.GameHard GetDifficultyType(int gameid)
    {
        if (HardList.ContainsKey(gameid))
        {
            return HardList[gameid];
        }
        // A stage with no record comes back as a freshly constructed GameHard.
        return new SanGuoStruct.GameHard();
    }
}
