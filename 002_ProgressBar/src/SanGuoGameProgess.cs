/*
 * Drives the normal-mode stage picker, which adds a set of extra stages and allows the upper
 * difficulties only after earlier progress on a stage. Init loads the per-stage difficulty record
 * from the "hardlist" key before wiring the page, close, extra and difficulty buttons and drawing
 * the first page. Choosing an unlocked cell opens the difficulty panel for that stage. The middle
 * and top buttons check the highest difficulty reached there and show a tip instead of starting
 * when it is too low. GameStart sets up SanGuoManager, may play music, and either shows the
 * stage's story first or starts the game at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SanGuoGameProgess : MonoBehaviour {

    string[] hardtips = { "请先通过菜鸟级", "请先通过熟练级" };



    public Text maptext;

    public GameObject Panel;

    public GameObject[] btns;

    public ProgressPrefab[] selectgame;

    public Vector3 postion;

    public GameObject[] selectbtn;

    public TipManager tipmanager;

    int index = 0;
    /// <summary>
    /// Selects which id range UpdateSelectGame draws.
    /// </summary>
    bool _extra = false;
    SanGuoStruct.GameHard gamehard = new SanGuoStruct.GameHard();
    Dictionary<int, SanGuoStruct.GameHard> HardList = new Dictionary<int, SanGuoStruct.GameHard>();
    public void Init()
    {
        GetDifficulty();
        foreach(var bt in btns)
        {
            EventTriggerListener.Get(bt.gameObject).onClick = this.OnProgessClick;
        }

        foreach (var pb in selectgame)
        {
            EventTriggerListener.Get(pb.gameObject).onClick = this.OnGameClick;
        }
        UpdateSelectGame();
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
        case "btn_extra":
            // Switching to the extra stages returns to the first page.
            index = 0;
            _extra = true;
            UpdateSelectGame();
            break;
        case "hard1":
            GameStart(0);
            break;
        case "hard2":

            // The record is read through the loading manager's sanGuoGameProgess, not through this
            // picker's own HardList. Difficulty 1 needs a hardtype of at least 1, and difficulty 2
            // needs at least 2.
            gamehard = SanGuoManager.instance.loadingManager.sanGuoGameProgess.GetDifficultyType(gameid);

            if(gamehard.hardtype<1)
            {
                tipmanager.Set(hardtips[0]);
                tipmanager.OpenTip();

                // Returning without GameStart leaves the panel open, so another difficulty can
                // still be chosen.
                return;
            }

            GameStart(1);
            break;
        case "hard3":

            gamehard = SanGuoManager.instance.loadingManager.sanGuoGameProgess.GetDifficultyType(gameid);

            if (gamehard.hardtype < 2)
            {
                tipmanager.Set(hardtips[1]);
                tipmanager.OpenTip();

                return;
            }

            GameStart(2);
            break;

    }


    }

    int gameid = 0;
    void GameStart(int hardtype)
    {
        Panel.SetActive(false);
        // This local index shadows the page field and is used only to pick the audio clip.
        int index = Random.Range(0, 1);

        if(SanGuoGameSettingInfo.music)
        {
            SanGuoManager.instance.audio.clip = SanGuoManager.instance.audioClips[index];
            SanGuoManager.instance.audio.Play();
        }


        SanGuoManager.instance.mapid = gameid;
        SanGuoManager.instance.hardtype = hardtype;
        this.gameObject.SetActive(false);
        SanGuoManager.instance.loadingManager.btns[8].SetActive(false);
        SanGuoManager.instance.gameType = SanGuoManager.GameType.Normal;
        // When CheckStoryid is true the story is shown and SaveStoryid records the id; otherwise
        // the game starts with no story.
        if (SanGuoManager.instance.CheckStoryid(gameid))
        {
            SanGuoManager.instance.loadingManager.sanGuoGameStoryInfo.ShowStory(false);

            SanGuoManager.instance.SaveStoryid(gameid);
        }
        else
        {
            SanGuoManager.instance.loadingManager.GameStart(false);
            
        }
    }

    void OnGameClick(GameObject go)
    {
        var info = go.GetComponent<ProgressPrefab>();
        var config = SanGuoManager.instance.gamedata.getMapBaseinfo(info.id);
        if(info.locktype)
        {

            tipmanager.SetLocked(config.name);
            tipmanager.OpenTip();

            return;
        }
        else
        {
        
            Panel.SetActive(true);
            maptext.text = config.name;
            gameid = info.id;
        }
     
    }

    public void UpdateSelectGame()
    {
        if (_extra)
        {
            for (int i = 0; i < selectgame.Length; i++)
            {
                // Extra stages use ids from 100 upward: on page 0, cell 2 shows id 102.
                selectgame[i].UpdateExtraUI(index * 8 + i + 100,false);
            }
            return;
        }
        for (int i = 0; i < selectgame.Length; i++)
        {
            selectgame[i].UpdateUI(index*8+i,false);
        }

    }

    /// <summary>
    /// Redraws the extra range whatever _extra is set to.
    /// </summary>
    public void UpdateExtraSelectGame()
    {
        for (int i = 0; i < selectgame.Length; i++)
        {
            selectgame[i].UpdateExtraUI(index * 8 + i + 100, false);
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
            selectbtn[i].SetActive(true);
        }

        // selectbtn[index + 3] marks the current page next to the first three objects, which stay
        // on.
        selectbtn[index + 3].SetActive(true);
        UpdateSelectGame();
    }


    public void UpdateDifficulty(int gameid,int index)
    {
        if (HardList.ContainsKey(gameid))
        {

            var config = HardList[gameid];
            
            // Only raises the stored difficulty: a record of 2 is kept when 1 is reported. Every
            // call then saves.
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
            HardList.Add(gameid,config);

        }
        SaveDifficulty();

    }

    public void SaveDifficulty()
    {
        var temp = new SanGuoStruct.GameHardList();
        temp.list = new SanGuoStruct.GameHard[HardList.Count];
        int k = 0;

        foreach (var item in HardList.Keys)
        {
            var config = HardList[item];

            temp.list[k] = config;
            k++;
        }
        string json = JsonUtility.ToJson(temp);

        Debug.Log("save "+ json);
        SanGuoManager.instance.PlayerPrefsSetString("hardlist", json);

        // The key is read back right after writing only so that the stored text can be logged.
        json = SanGuoManager.instance.PlayerPrefsGetString("hardlist");
        Debug.Log("GetDifficulty " + json);
    }

    public  void GetDifficulty()
    {
        HardList.Clear();
        var result =   SanGuoManager.instance.PlayerPrefsGetString("hardlist");
        Debug.Log("GetDifficulty " + result);
        // When nothing is stored, stage 1 is seeded at difficulty 0; a stored list that repeats a
        // gameid makes Add throw.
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

        // A stored list with no entries also gets the stage 1 seed, so GetDifficulty never saves
        // an empty record.
        if (HardList==null || HardList.Count==0)
        {

           
            var config = new SanGuoStruct.GameHard();
            config.gameid = 1;
            config.hardtype = 0;
            HardList.Add(config.gameid, config);
            


        }
        SaveDifficulty();
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        // The picker opens on the normal stages; btn_extra switches it to the extra ones.
        _extra = false;
        UpdateSelectGame();
        // GameStart hides this same button, so opening the picker brings it back.
        SanGuoManager.instance.loadingManager.btns[8].SetActive(true);
    }
    

    public SanGuoStruct.GameHard GetDifficultyType(int gameid)
    {
        if (HardList.ContainsKey(gameid))
        {
            return HardList[gameid];
        }
        // A stage with no record returns a freshly constructed GameHard.
        return new SanGuoStruct.GameHard();
    }
}
