/*
 * Shows a paged roster of players, six per page, and lets the user pick up to countlimit of them
 * by uuid. SetPlayerList must run before paging or UpdateUI, because it supplies listplayer and
 * resets the page and selection. It also starts a repeating pointer animation. Clicking a slot
 * moves the pointer there and toggles its uuid in listselect. next_btn cycles pages; close_btn,
 * once something is chosen, asks SanGuoManager to load the map and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using static SanGuoStruct;

public class SelectPlayerManager : MonoBehaviour {
	
	public Text PlayerCount;
	
	public Text PlayerPges;
	
	public Image PlayerPoint;

	public GameObject[] Btns; 
	
	public PlayerSelectPrefab[] Prefabs;
	
	public Transform Position;
	
	/// <summary>
	/// Zero-based page number.
	/// </summary>
	public int index;

	public int countlimit;
	
	public int pageslimit;
	
	public bool restart;

	public delegate void SelectPostion();
	public SelectPostion selectfinish;
	
	private List<SanGuoStruct.PlayerInfo> listplayer;

	public List<int> listselect = new List<int> ();

	private int count = 0 ;
	
	/// <summary>
	/// Local position of the pointer over slot 0; other slots are offset from it.
	/// </summary>
	private Vector3 start = new Vector3(-72, 64, 0);
	
	public void Init() {
	
		foreach (GameObject o in Btns) {
			EventTriggerListener.Get(o.gameObject).onClick = onClick;
		}
		
		foreach (PlayerSelectPrefab o in Prefabs) {
			EventTriggerListener.Get(o.gameObject).onClick = onSelectClick;
		}

		string table = string.Empty;
		
		foreach (GameObject o in Btns) {
			string cs = "case \"{0}\":\t\n\n\t\t\tbreak;\n";
			table += string.Format(cs, o.name);

			EventTriggerListener.Get(o.gameObject).onClick = onClick;
		}
	}

	public List<int> SelectList()
	{
		return listselect;
	}

	void onClick (GameObject go) {

		Debug.Log (go.name);

		switch(go.name) {

		case "next_btn":
			index ++;
			
			// The last page index is (Count-1)/6; with 13 players that is 2, so next on page 2
			// wraps to page 0.
			if(index > (listplayer.Count - 1) / 6) 
			{
				index = 0;
			}

			UpdateUI();

			break;
		case "close_btn":
		
			// Closing is refused while nothing is selected.
			if(listselect == null || listselect.Count == 0) {
				return;
			}

			SanGuoManager.instance.LoadingMap(restart);
		
			Hide();
		
			break;
			
		}
	}
	
	private void ShowPoint()
	{
		// count cycles 0 to 3, so the sprites heart3_1 to heart3_4 show in turn, one every 0.4s.
		count = count % 4;
		PlayerPoint.sprite = SanGuoManager.instance.gameresource.Skill.nameSpriteDir ["heart3_" + (count + 1)];
		count++;
	}
	
	public void SetPlayerList(int count, List<SanGuoStruct.PlayerInfo> list) {
		

		// The repeat of an earlier call is cancelled first, so one 0.4s repeat drives the animation.
		this.CancelInvoke ("ShowPoint");
		this.InvokeRepeating ("ShowPoint", 0, 0.4f);
		
		index = 0;
		
		listselect.Clear();
		
		listplayer = list;
		
		countlimit = count;
		
		PlayerCount.text = countlimit + string.Empty;
		
		// 13 players give (12/6)+1 = 3 pages.
		PlayerPges.text = string.Format("共{0}页", ((this.listplayer.Count - 1) / 6 + 1) + string.Empty);

		UpdateUI ();
	}
	
	public void UpdateUI () {
	
		int pagecount = 0;
		
		// The pointer returns to slot 0 each time a page is drawn.
		SelectIconPost (0);
	
		// Exclusive end index, clipped to the list length: page 2 of 13 players covers index 12
		// only.
		pagecount = (index + 1) * 6;

		if (pagecount > listplayer.Count) {
			pagecount = listplayer.Count;
		}
	
		// Hiding all slots first leaves unused slots empty on a short last page.
		HidePlayerInfo ();
		
		for (int i = index * 6; i < pagecount; ++i) {
			int pos = i % 6;
			Prefabs [pos].Show ();
			Prefabs [pos].uuid = listplayer [i].uuid;
			Prefabs [pos].pos = pos;
			// Selection marks survive page changes because they are rebuilt from listselect by
			// uuid.
			if (listselect.Contains(Prefabs [pos].uuid))
			{
				Prefabs [pos].ShowSelect();
			}
			
			Prefabs [pos].UpdateUI (listplayer [i]);
		}
	}
	
	private void onSelectClick(GameObject go) {

		PlayerSelectPrefab select = go.GetComponent<PlayerSelectPrefab> ();

		SelectIconPost (select.pos);

		if (this.listselect.Contains (select.uuid)) {
			this.listselect.Remove(select.uuid);
		} else {
			
			// At the limit a new pick is ignored and Select is not called, though the pointer has
			// already moved; deselecting always works.
			if(this.listselect.Count >= this.countlimit) {
				return;
			}
			else {
				this.listselect.Add(select.uuid);
			}
		}

		select.Select ();
	}
	
	private void SelectIconPost(int index) {
		
		// Slots sit in two columns: slot 3 lands at start.x+80, start.y-48.
		var row = index % 2;
		var col = index / 2; 

		PlayerPoint.transform.localPosition = new Vector3 (start.x + 80 * row, start.y - 48 * col, 0);
	}
	
	public void HidePlayerInfo() {
		foreach (PlayerSelectPrefab o in Prefabs) {
			o.Hide ();
		}
	}
	
	public void Show()
	{
		gameObject.SetActive (true);
	}
	
	public void Hide()
	{
		gameObject.SetActive (false);
	}
}
