/*
 * Lets the player pick one of four hero groups and remembers which groups have been confirmed.
 * Init binds every button to OnButtonClick, moves the highlight to the first button, reloads the
 * saved group set from prefs and hides the buttons of saved groups. Clicking a group button
 * updates grouptype, the highlight and the hero cards. The confirm button adds grouptype to the
 * saved set, which is written back as JSON under "groupselectlist" each time it changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupSelectManager : ManagerBase
{

    public GameObject[] btns;
    public GameObject btnselect;

    public PlayerCardManager[] PlayerInfo;
    private List<SanGuoStruct.PlayerBaseInfo> listplayer;
    /// <summary>
    /// Saved group numbers, stored with key and value equal; the dictionary works as a set, so each
    /// group is kept once.
    /// </summary>
    private Dictionary<int, int> groupselectlist = new Dictionary<int, int>();
    /// <summary>
    /// Currently highlighted group, 1 to 4, matching the group_btn_N button names handled in
    /// OnButtonClick.
    /// </summary>
    public int grouptype = 1;

    public void Init()
    {
        grouptype = 1;
        foreach (GameObject go in btns)
        {
            EventTriggerListener.Get(go.gameObject).onClick = OnButtonClick;
        }

        // Assumes btns[0] is the first group button, matching the grouptype of 1 set above.
        OnButtonSelect(btns[0]);
        LoadGroupList();
        UpdateSelectBtn();
    }

    private void UpdateSelectBtn()
    {
        foreach(int group in groupselectlist.Keys)
        {
            // Groups are 1-based while btns is 0-based, so group 3 hides btns[2]; buttons are only
            // deactivated here and never shown again.
            btns[group-1].SetActive(false);
        }
    }

    public void RtGroupSelect()
    {
        Hide();
    }

    void OnButtonSelect(GameObject go)
    {
        // Places the highlight 3 units left of and 2 units below the clicked button's local
        // position.
        btnselect.transform.localPosition = new Vector3(go.transform.localPosition.x - 3, go.transform.localPosition.y - 2);
    }

    public void RefreshPlayerList()
    {
        SanGuoStruct.GroupSelectInfo groupselect = SanGuoManager.instance.gamedata.getGroupSelectInfo(grouptype);
        // herolist is a comma-separated id list; each entry must parse as an int or int.Parse
        // throws, and the i-th id fills PlayerInfo[i], so there must be at least as many cards as
        // ids.
        string[] playerid = groupselect.herolist.Split(',');
        listplayer = new List<SanGuoStruct.PlayerBaseInfo>();
        for(int i = 0;i< playerid.Length;i++)
        {
            SanGuoStruct.PlayerBaseInfo playerbaseinfo = SanGuoManager.instance.gamedata.getPlayerBaseInfo(int.Parse(playerid[i]));
            // Every hero is shown at level 1, with two stars, its first profession and zero fight
            // value.
            playerbaseinfo.level = 1;
            playerbaseinfo.star = 2;
            playerbaseinfo.ProfessionID = playerbaseinfo.professionid1;
            playerbaseinfo.fightvalue = 0;
            PlayerInfo[i].UpdateUI(playerbaseinfo);
        }
    }

    private void OnButtonClick(GameObject go)
    {
        Debug.Log(go.name);
        string btnname = go.name;
        switch (btnname)
        {
            case "confirm_btn":
                Debug.Log("grouptype "+grouptype);
                AddSaveGroup(grouptype);                
                break;
            case "group_btn_1":
                grouptype = 1;
                OnButtonSelect(go);
                RefreshPlayerList();
                break;
            case "group_btn_2":
                grouptype = 2;
                OnButtonSelect(go);
                RefreshPlayerList();
                break;
            case "group_btn_3":
                grouptype = 3;
                OnButtonSelect(go);
                RefreshPlayerList();
                break;
            case "group_btn_4":
                grouptype = 4;
                OnButtonSelect(go);
                RefreshPlayerList();
                break;
        }
    }


    public void AddSaveGroup(int group)
    {
        // A repeated confirm leaves the set unchanged but still refreshes the buttons and rewrites
        // prefs.
        if(!groupselectlist.ContainsKey(group))
        {
            groupselectlist.Add(group, group);
        }
        UpdateSelectBtn();
        SaveGroupList();
    }

    public bool CheckGroup(int group)
    {
        if (!groupselectlist.ContainsKey(group))
        {
            return false;
        }
        return true;
    }
    public void SaveGroupList()
    {
        SanGuoStruct.GroupSelectlist list = new SanGuoStruct.GroupSelectlist();
        list.groupselect = new int[groupselectlist.Count];
        int count = 0;
        // Copies the set into an array in dictionary enumeration order; for saved groups 1 and 3,
        // JsonUtility yields {"groupselect":[1,3]}.
        foreach(int group in groupselectlist.Keys)
        {
            list.groupselect[count] = groupselectlist[group];
            count++;
        }
        string content = JsonUtility.ToJson(list);
        SanGuoManager.instance.PlayerPrefsSetString("groupselectlist", content);
    }

    public void LoadGroupList()
    {
        groupselectlist.Clear();
        string key = SanGuoManager.instance.PlayerPrefsGetString("groupselectlist");
        // An empty prefs string means nothing has been saved yet, so the set stays empty.
        if (key == string.Empty || key == string.Empty)
        {
            
        }
        else
        {
            SanGuoStruct.GroupSelectlist list = new SanGuoStruct.GroupSelectlist();
            list = JsonUtility.FromJson<SanGuoStruct.GroupSelectlist>(key);
            for(int i = 0;i<list.groupselect.Length;i++)
            {
                // Skips duplicate entries in the stored array so the set holds each group once.
                if(!groupselectlist.ContainsKey(list.groupselect[i]))
                {
                    groupselectlist.Add(list.groupselect[i], list.groupselect[i]);
                }
            }
        }
        // Always writes the set back, so after the first load a missing key is stored as an empty
        // array.
        SaveGroupList();
    }
}
