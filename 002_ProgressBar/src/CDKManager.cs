/*
 * Redeems gift codes. The cdk_btn button starts the GetCDK coroutine, which posts the device id
 * and the typed code to the login server and hands the reply to AnsysItemJson. That method rejects
 * nonzero results and key ids already in playercdklist, records the new key, then grants each
 * listed item or equipment through the main city managers. Redeemed key ids are stored as JSON
 * under "cdklist" through SanGuoManager's PlayerPrefs wrappers; Init loads them and every AddCDK
 * saves them again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class CDKManager : MonoBehaviour {
	public GameObject[] btns;
	public InputField Input;
	public string keylist;
	/// <summary>
	/// Used as a set: each redeemed key id maps to itself.
	/// </summary>
	Dictionary<int,int> playercdklist = new Dictionary<int, int>();
	public void Init()
	{
		foreach (GameObject go in btns)
		{
			EventTriggerListener.Get(go.gameObject).onClick = OnButtonClick;
		}
		LoadCDKList ();
	}
	private void OnButtonClick(GameObject go)
	{
		switch(go.name)
		{
		case "close_btn":
			Close ();
			break;
		case "cdk_btn":
			StartCoroutine(GetCDK());
			break;
		}
	}
	public void Show()
	{
		this.gameObject.SetActive (true);
	}
	public void Close()
	{
		this.gameObject.SetActive (false);
	}
	public IEnumerator GetCDK()
	{
		UnityEngine.Debug.Log ("GetCDK");
		string url = "http://" + SanGuoManager.instance.dataNet.loginIP + ":26090/send_mail/houtai/qwdqwdqwdqwd";
		WWWForm form = new WWWForm ();
		form.AddField ("deviceid", SanGuoManager.instance.GetDeviceId());
		form.AddField ("cdk", Input.text);
		WWW getData;
		getData = new WWW (url, form);
		// The coroutine waits here until the request finishes; on a network error it logs,
		// disposes and stops without parsing.
		yield return getData;
		if (getData.error != null) {
			UnityEngine.Debug.Log (getData.ToString ());
			getData.Dispose ();
			yield break;
		}
		UnityEngine.Debug.Log (getData.text);
		AnsysItemJson (getData.text);
		getData.Dispose ();

	}
	private void AnsysItemJson(string content)
	{
		List<RankListManager.RankItem> itemlist = new List<RankListManager.RankItem> ();
		JsonData jsondata = JsonMapper.ToObject (content);
		// Every field is read with int.Parse, so a missing or non-numeric value throws; a nonzero
		// result is shown as an alert index and nothing is granted.
		int result = int.Parse (jsondata ["result"].ToString ());
		if(result!=0)
		{
			SanGuoManager.instance.alertManager.ShowAlertContent(result);
			return;
		}
		int keyid = int.Parse (jsondata ["keyid"].ToString ());
		// A key id that was already redeemed shows alert 9 and grants nothing.
		if(CheckCDK(keyid))
		{
			SanGuoManager.instance.alertManager.ShowAlertContent(9);
			return;
		}
		// Result is 0 at this point, so alert 0 is shown; the key is recorded and saved before any
		// item is granted.
		SanGuoManager.instance.alertManager.ShowAlertContent(result);
		AddCDK (keyid);
		JsonData jsonlist = JsonMapper.ToObject(jsondata["list"].ToString());
		foreach(JsonData jd in jsonlist)
		{
			Debug.Log(jd["itemid"]+" "+jd["count"]);
			SanGuoStruct.PlayerItemInfo iteminfo =new SanGuoStruct.PlayerItemInfo();
			iteminfo.itemid = int.Parse(jd["itemid"].ToString());
			iteminfo.itemcount = int.Parse(jd["count"].ToString());
			// Ids found in neither the item table nor the equipment table are skipped; equipment
			// is added once, whatever its count.
			if(SanGuoManager.instance.gamedata.CheckItemInfo(iteminfo.itemid))
			{
				SanGuoManager.instance.mainCityManager.playerItemManager.AddItem(iteminfo.itemid,iteminfo.itemcount);
			}
			else if(SanGuoManager.instance.gamedata.CheckEquipItemInfo(iteminfo.itemid))
			{
				SanGuoManager.instance.mainCityManager.playerEquipManager.AddEquip(iteminfo.itemid);
			}
		}
	}
	public bool CheckCDK(int keyid)
	{
		if(playercdklist.ContainsKey(keyid))
		{
			return true;
		}
		return false;
	}
	public void AddCDK(int keyid)
	{
		if(!playercdklist.ContainsKey(keyid))
		{
			playercdklist.Add (keyid,keyid);
		}
		SaveCDKList ();
	}
	public void SaveCDKList()
	{
		SanGuoStruct.CDKlist cdklist =new SanGuoStruct.CDKlist ();
		// Keys are copied into the array in the dictionary's enumeration order.
		cdklist.cdkid = new int[playercdklist.Count];
		int num = 0;
		foreach (int a in playercdklist.Keys) {
			cdklist.cdkid[num++] = a;
		}
		string cdkjson = JsonUtility.ToJson (cdklist);
		SanGuoManager.instance.PlayerPrefsSetString("cdklist",cdkjson);
	}
	public void LoadCDKList()
	{
		playercdklist.Clear ();
		string cdkjson = SanGuoManager.instance.PlayerPrefsGetString ("cdklist");
		// An empty or "null" string means nothing was saved; duplicate ids in stored data are
		// skipped, and the list is written back even when empty.
		if(cdkjson!=string.Empty&&cdkjson!="null")
		{
			SanGuoStruct.CDKlist cdklist =new SanGuoStruct.CDKlist ();
			cdklist = JsonUtility.FromJson<SanGuoStruct.CDKlist>(cdkjson);
			for(int a=0;a<cdklist.cdkid.Length;a++)
			{
				if(this.playercdklist.ContainsKey(cdklist.cdkid[a]))
				{
					continue;
				}
				this.playercdklist.Add(cdklist.cdkid[a],cdklist.cdkid[a]);
			}
		}
		SaveCDKList ();
	}
}
