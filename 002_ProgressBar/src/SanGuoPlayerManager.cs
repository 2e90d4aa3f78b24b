/*
 * Keeps the hero roster in memory, keyed by uuid, and mirrors it to storage. Each successful add,
 * update or clear ends with UpdatePlayerList, which writes the whole roster as JSON under the
 * "playerlist" key through SanGuoManager.instance. PlayerListInit and PlayerListLoad rebuild the
 * dictionary from that JSON without writing back. Updates read an entry, change fields and store
 * it again under the same key. Uuids handed out here start at 100, and reloading renumbers them by
 * position in the saved array.
 */
using UnityEngine;
using System.Collections.Generic;
using VALBEZA;
public class SanGuoPlayerManager : MonoBehaviour 
{

    /// <summary>
    /// Keys come from AddPlayerListInfo, from the incoming UUID in UpdatePlayerListInfo, or from
    /// the 100-based renumbering on load.
    /// </summary>
    Dictionary<int, SanGuoStruct.PlayerInfo> Playerlist = new Dictionary<int, SanGuoStruct.PlayerInfo>();

	public SanGuoPlayerManager()
	{
		
	}
    
	
  public void Init()
	{
		PlayerListInit();
	}


    /// <summary>
    /// Upserts by playerinfo.UUID. An existing entry gets exp, ProfessionID and InfoId replaced and
    /// keeps its equiplist; a missing one is added with that UUID as key and no InfoId duplicate
    /// check. Example: a hero added with UUID 7 comes back after PlayerListInit as 100 plus its
    /// array position.
    /// </summary>
    public void UpdatePlayerListInfo(PlayerInfo playerinfo)
    {

        if (Playerlist.ContainsKey(playerinfo.UUID))
        {
            SanGuoStruct.PlayerInfo temp = Playerlist[playerinfo.UUID];
            temp.exp = playerinfo.PlayerEXP;
            temp.ProfessionID = playerinfo.PlayerProfession;
            temp.InfoId = playerinfo.PlayerId;
            Playerlist[playerinfo.UUID]= temp;
        }
        else
        {
            Debug.Log("add "+playerinfo.UUID);
            var temp = new SanGuoStruct.PlayerInfo();
            temp.exp = playerinfo.PlayerEXP;
            temp.ProfessionID = playerinfo.PlayerProfession;
            temp.InfoId = playerinfo.PlayerId;
            temp.uuid = playerinfo.UUID;
            Playerlist.Add(temp.uuid,temp);
        }
        UpdatePlayerList();
    }
    /// <summary>
    /// Replaces only the equipment list; an unknown uuid is ignored and nothing is saved.
    /// </summary>
    public void UpdatePlayerInfo(SanGuoStruct.PlayerInfo playerinfo)
    {

        if (Playerlist.ContainsKey(playerinfo.uuid))
        {
            SanGuoStruct.PlayerInfo temp = Playerlist[playerinfo.uuid];
            temp.equiplist = playerinfo.equiplist;
            Playerlist[playerinfo.uuid] = temp;
            UpdatePlayerList();
        }
    }
    /// <summary>
    /// Replaces equipment, profession and exp but leaves InfoId; an unknown uuid is ignored without
    /// saving.
    /// </summary>
    public void UpdatePlayerBasicInfo(SanGuoStruct.PlayerInfo playerinfo)
    {
        if (Playerlist.ContainsKey(playerinfo.uuid))
        {
            SanGuoStruct.PlayerInfo temp = Playerlist[playerinfo.uuid];
            temp.equiplist = playerinfo.equiplist;
            temp.ProfessionID = playerinfo.ProfessionID;
            temp.exp = playerinfo.exp;
            Playerlist[playerinfo.uuid] = temp;
            UpdatePlayerList();
        }
    }
    public void AddPlayerListInfo(SanGuoStruct.PlayerInfo playerinfo)
    {
        // A hero whose InfoId is already in the roster is refused, leaving roster and storage
        // untouched.
        foreach (int item in Playerlist.Keys)
        {
            if (Playerlist[item].InfoId == playerinfo.InfoId)
                return;
        }
        // The new uuid is 100 plus the current count, or the next one up that no hero holds.
        playerinfo.uuid = 100+Playerlist.Count;
        while (Playerlist.ContainsKey(playerinfo.uuid)) playerinfo.uuid++;
        Playerlist.Add(playerinfo.uuid, playerinfo);
        UpdatePlayerList();
    }
    public void ClearPlayerList()
    {
        Playerlist.Clear();
        UpdatePlayerList();
    }
    /// <summary>
    /// Copies every entry into a PlayerInfoList array in dictionary enumeration order and
    /// serializes it with JsonUtility; that order becomes the uuid order on the next load.
    /// </summary>
    public void UpdatePlayerList()
    {
        SanGuoStruct.PlayerInfoList saveplayer = new SanGuoStruct.PlayerInfoList();
        saveplayer.list = new SanGuoStruct.PlayerInfo[Playerlist.Count];
        int count = 0;
        foreach (int item in Playerlist.Keys)
		{
			SanGuoStruct.PlayerInfo temp = Playerlist[item];
			saveplayer.list[count] = temp;
			count++;
		}
        string JsonString = JsonUtility.ToJson(saveplayer);
        SanGuoManager.instance.PlayerPrefsSetString("playerlist",JsonString);

    }
	/// <summary>
	/// Discards the in-memory roster and rebuilds it from the stored JSON; a missing or empty value
	/// leaves it empty. Uuids are reassigned as 100, 101, ... in array order, so saved uuids are
	/// not kept.
	/// </summary>
	public void PlayerListInit(){
        Playerlist.Clear();

		if(PlayerPrefs.HasKey("playerlist") && SanGuoManager.instance.PlayerPrefsGetString("playerlist") != string.Empty){
          
			string JsonString = SanGuoManager.instance.PlayerPrefsGetString("playerlist");
			
			SanGuoStruct.PlayerInfoList saveplayer1 = new SanGuoStruct.PlayerInfoList ();
			saveplayer1 = JsonUtility.FromJson<SanGuoStruct.PlayerInfoList>(JsonString);

            int count = 0;
			for (int i = 0; i < saveplayer1.list.Length; i++) {

				SanGuoStruct.PlayerInfo temp = new SanGuoStruct.PlayerInfo();
				temp.exp = saveplayer1.list[i].exp;
				temp.ProfessionID = saveplayer1.list[i].ProfessionID;
				temp.InfoId = saveplayer1.list[i].InfoId;
				temp.exp = saveplayer1.list[i].exp;
                temp.uuid = count +100;
                temp.equiplist = saveplayer1.list[i].equiplist;
                Playerlist.Add(temp.uuid, temp);
                count++;
			}
		}
	}
    /// <summary>
    /// Only checks that Save1 or Save2 exists and that a roster is stored. Both then read the same
    /// "playerlist" key, equipment included. Any other value of loading leaves the roster empty.
    /// </summary>
    public void PlayerListLoad(int loading)
    {
        Playerlist.Clear();

        if (loading == 1)
        {

            if (PlayerPrefs.HasKey("Save1") && SanGuoManager.instance.PlayerPrefsGetString("playerlist") != string.Empty)
            {

                string JsonString = SanGuoManager.instance.PlayerPrefsGetString("playerlist");

                SanGuoStruct.PlayerInfoList saveplayer1 = new SanGuoStruct.PlayerInfoList();
                saveplayer1 = JsonUtility.FromJson<SanGuoStruct.PlayerInfoList>(JsonString);

                int count = 0;
                for (int i = 0; i < saveplayer1.list.Length; i++)
                {

                    SanGuoStruct.PlayerInfo temp = new SanGuoStruct.PlayerInfo();
                    temp.exp = saveplayer1.list[i].exp;
                    temp.ProfessionID = saveplayer1.list[i].ProfessionID;
                    temp.InfoId = saveplayer1.list[i].InfoId;
                    temp.exp = saveplayer1.list[i].exp;
                    temp.uuid = count + 100;
                    temp.equiplist = saveplayer1.list[i].equiplist;
                    Playerlist.Add(temp.uuid,temp);
                    count++;
                }
            }
        }
        else if (loading == 2)
        {
            if (PlayerPrefs.HasKey("Save2") && SanGuoManager.instance.PlayerPrefsGetString("playerlist") != string.Empty)
            {
              
                string JsonString = SanGuoManager.instance.PlayerPrefsGetString("playerlist");
                SanGuoStruct.PlayerInfoList saveplayer1 = new SanGuoStruct.PlayerInfoList();
                saveplayer1 = JsonUtility.FromJson<SanGuoStruct.PlayerInfoList>(JsonString);
               
                int count = 0;
                for (int i = 0; i < saveplayer1.list.Length; i++)
                {

                    SanGuoStruct.PlayerInfo temp = new SanGuoStruct.PlayerInfo();
                    temp.exp = saveplayer1.list[i].exp;
                    temp.ProfessionID = saveplayer1.list[i].ProfessionID;
                    temp.InfoId = saveplayer1.list[i].InfoId;
                    temp.exp = saveplayer1.list[i].exp;
                    temp.uuid = count + 100;
                    temp.equiplist = saveplayer1.list[i].equiplist;
                    Playerlist.Add(temp.uuid, temp);
                    count++;
                }
            }
        }
    }
    /// <summary>
    /// Returns the entries for the given uuids in list order, skipping unknown ones and repeating
    /// duplicates; a null or empty selection returns the whole roster.
    /// </summary>
    public List<SanGuoStruct.PlayerInfo> GetSelectPlayerList(List<int> listselect)
    {
        List<SanGuoStruct.PlayerInfo> templist = new List<SanGuoStruct.PlayerInfo>();
        if (listselect != null&& listselect.Count>0)
        {
            for (int i=0;i<listselect.Count;i++)
            {
                if(Playerlist.ContainsKey(listselect[i]))
                {
                    SanGuoStruct.PlayerInfo temp = Playerlist[listselect[i]];
                    templist.Add(temp);
                }
            }
        }
        else
        {
            templist = GetPlayerList();
        }
            return templist;
    }
	/// <summary>
	/// An unknown uuid yields a new default PlayerInfo rather than an error, so a missing hero can
	/// only be told apart by its field values.
	/// </summary>
	public SanGuoStruct.PlayerInfo GetPlayerInfo(int playeruuid){
		if (Playerlist.ContainsKey (playeruuid)) {
			var temp = Playerlist [playeruuid];
			return temp;
			
		}
	return new SanGuoStruct.PlayerInfo();
	}
	public List<SanGuoStruct.PlayerInfo> GetPlayerList(){
		List<SanGuoStruct.PlayerInfo> templist = new List<SanGuoStruct.PlayerInfo> ();
		foreach(int item in Playerlist.Keys)
		{
			var temp= Playerlist[item];
			templist.Add(temp);
			
		}
		return templist;
	}
	/// <summary>
	/// Keeps heroes for which gamedata.CheckProfessionBasic accepts their ProfessionID against
	/// basicpro.
	/// </summary>
	public List<SanGuoStruct.PlayerInfo> GetPlayerBasicproList(int basicpro){
		List<SanGuoStruct.PlayerInfo> templist = new List<SanGuoStruct.PlayerInfo> ();
		foreach(int item in Playerlist.Keys)
		{
			var temp= Playerlist[item];
			if(SanGuoManager.instance.gamedata.CheckProfessionBasic(temp.ProfessionID,basicpro))
			templist.Add(temp);
			
		}
		return templist;
	}
	public int GetPlayerCount(){
		return Playerlist.Count;
	}
	
	

}
