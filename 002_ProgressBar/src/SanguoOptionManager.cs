/*
 * Drives an in-battle option menu and an endless-mode upgrade panel. Init wires every button in
 * btns to OnButtonClick, which dispatches on the clicked object's name. Toggles flip shared flags
 * in SanGuoGameSettingInfo and relabel their buttons. Atk, Def and Recover spend from the point
 * balance and call into SanGuoManager.instance. UpdateUI redraws the option panel state and the
 * three setting labels from the stored settings, and it also sets the game speed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;    

public class SanguoOptionManager : ManageBase {
	
	/// <summary>
	/// Index 0 up to 8 is used: entries 5 to 8 are shown or hidden with the endless panel, so the
	/// array needs at least nine buttons.
	/// </summary>
	public GameObject[] 	btns;
	
	public bool 			_open;

	public bool 			_endlessopen;
	
	/// <summary>
	/// Paired open/closed visuals: indices 0 and 1 belong to the option panel, 2 and 3 to the
	/// endless panel.
	/// </summary>
	public GameObject[] 	_opens;

	public GameObject _tip;
	
	public GameObject[] 	_endlessopens;		// 无尽玩法分配点数

	
	public GameObject OptionMovePlane;
	public GameObject HideBtn;

	public int point = 0;

	/// <summary>
	/// Running total of points added since the last PointClear; spending never lowers it.
	/// </summary>
	public int toppoint = 0;

	public Text timebtntext;

	public Text autobtntext;

	public Text fightbtntext;

	public Text pointtext;

	public Text atktext;

	public Text deftext;

	public int atklevel = 0;

	public int deflevel = 0;

	private string[] opentext = new string[] {
		"打开",
		"关闭"
	};

	private string[] mapscletext = new string[] {
		"正常",
		"X2"
	};

	private string[] timescaletext = new string[] {
		"普通",
		"加速"
	};

	private string[] autotext = new string[] {
		"手动",
		"自动"
	};

	private string[] fighttext = new string[] {
		"动画关",
		"动画开"
	};

	/// <summary>
	/// Format strings for the attack and defence level labels; {0} receives the level.
	/// </summary>
	private string[] endlesstext = new string[]{
		"攻击{0}",
		"防御{0}"
	};
	
	public void Init() {
	
		// init data and layout
		foreach (GameObject o in btns) {
			EventTriggerListener.Get(o.gameObject).onClick = OnButtonClick;
		}
		
		UpdateUI ();

		UpdateLevelInfo ();
	}
	
	/// <summary>
	/// Case labels must match the scene object names exactly; an unmatched name only logs.
	/// </summary>
	void OnButtonClick (GameObject go) {

		Debug.Log (go.name);

		switch(go.name) {
		
		case "Auto":
			// 自动战斗
			UndateOptionAuto();
			break;
		
		case "Fight":
			// 战斗动画
			UndateOptionFightAnimation();
			break;
		
		case "Speed":
			// 战斗速度
			UndateOptionTimeScale();
			break;
		
		case "Option":
			// 打开/关闭选项
			_open = !_open;
			UndateOptionPanel();
			break;
		
		case "EndlessOption":
			// 无尽玩法 打开/隐藏菜单
			_endlessopen = !_endlessopen;
			UndateOptionEndLessPanel();
			break;
		case "Atk":
			// Cost rises by 5 every ten levels: at atklevel 12 it is (12/10+1)*5 = 10 points,
			// while levels 0 to 9 cost 5.
			if (point >= ((atklevel/10)+1) * 5)
			{
				point -= ((atklevel/10)+1) * 5;
				atklevel++;
				SanGuoManager.instance.PlayerStrengthenLevelUp(1, 0);
			}
			else
			{
				ShowTip();
			}
				
			// Labels refresh whether or not the purchase went through.
			UpdateLevelInfo();
			break;
		
		case "Def":
			// Same tiered cost as attack, computed from deflevel.
			if (point >= ((deflevel/10)+1) * 5)
			{
				point -= ((deflevel/10)+1) * 5;
				deflevel++;
				SanGuoManager.instance.PlayerStrengthenLevelUp(0, 1);
			}
			else
			{
				ShowTip();
			}
			UpdateLevelInfo();
			break;
		
		case "Recover":
			// Recover has a flat price of 5 points regardless of level.
			if (point >= 5)
			{
				point -= 5;
				SanGuoManager.instance.PlayerRecover();
			}
			else
			{
				ShowTip();
			}
			UpdateLevelInfo();
			break;
		}
	}

	/// <summary>
	/// 当挑战关卡失败
	/// </summary>
	public void PointClear()
	{
		// Resetting both levels means the next upgrade costs 5 again.
		point = 0;
		atklevel = 0;
		deflevel = 0;
		toppoint = 0;
		UpdateLevelInfo();
			
	}

	/// <summary>
	/// 每通过一个阵营时添加用作强化的点数
	/// </summary>
	/// <param name="playerpoint">Playerpoint.</param>
	public void AddPoint(int playerpoint)
	{
		point += playerpoint;
		toppoint += playerpoint;
		UpdateLevelInfo();
	}

	/// <summary>
	/// 更新无尽玩法内威力强化的信息
	/// </summary>
	private void UpdateLevelInfo()
	{
		atktext.text = string.Format(endlesstext[0], atklevel);
		deftext.text = string.Format(endlesstext[1], deflevel);
		// Concatenating string.Empty turns the int into its text.
		pointtext.text = point + string.Empty;
	}

	private void ShowTip()
	{
		_tip.gameObject.SetActive(true);

		// Invoke finds HideTip by name, so renaming that method silently breaks the one-second
		// hide.
		base.Invoke("HideTip", 1.0f);
	}
	
	private void HideTip()
	{
		_tip.gameObject.SetActive(false);

	}

	// change UI layout
	public void UpdateUI () {
		// Both states go off before the chosen one goes on, so only one of the pair is visible.
		_opens [0].SetActive (false);
		_opens [1].SetActive (false);
		_opens[_open?1:0].SetActive(true);
		// 游戏加速
		timebtntext.text = timescaletext[SanGuoGameSettingInfo.speed ? 1 : 0];
		// 自动上阵
		autobtntext.text = autotext [SanGuoGameSettingInfo.auto ? 1 : 0];
		// 强制动画
		fightbtntext.text = fighttext [SanGuoGameSettingInfo.fight ? 1 : 0];
		
		// Speed mode doubles Time.timeScale, which scales every time-based update in the game, not
		// only this panel.
		Time.timeScale = SanGuoGameSettingInfo.speed ? 2 : 1;
	}
	
	// change data for save
	
	private void UndateOptionMapScale()
	{
	}

	private void UndateOptionFightAnimation()
	{
		SanGuoGameSettingInfo.fight = !SanGuoGameSettingInfo.fight;
		
		this.fightbtntext.text = this.fighttext [SanGuoGameSettingInfo.fight ? 1 : 0];
	}

	private void UndateOptionTimeScale()
	{
		SanGuoGameSettingInfo.speed = !SanGuoGameSettingInfo.speed;
		
		this.timebtntext.text = this.timescaletext [SanGuoGameSettingInfo.speed ? 1 : 0];

		if (SanGuoGameSettingInfo.speed) {
			Time.timeScale = 2.0f;
		} else {
			Time.timeScale = 1.0f;		
		}
	}
	
	private void UndateOptionAuto()
	{
		SanGuoGameSettingInfo.auto = !SanGuoGameSettingInfo.auto;

		autobtntext.text = autotext[SanGuoGameSettingInfo.auto?1:0];
		
		// Turning auto on also hides the turn background; turning it off leaves the background as
		// it is.
		if (SanGuoGameSettingInfo.auto) {
			SanGuoManager.instance.HideTurnBG();
		}
	}
	
	private void UndateOptionEndLessPanel()
	{
		
		_opens [2].SetActive (false);
		_opens [3].SetActive (false);
		_opens[_endlessopen?3:2].SetActive(true);
		if (_endlessopen) {
			// Buttons 5 to 8 are visible exactly while the endless panel is open.
			btns[5].SetActive(true);
			btns[6].SetActive(true);
			btns[7].SetActive(true);
			btns[8].SetActive(true);
		}
		else {
			btns[5].SetActive(false);
			btns[6].SetActive(false);
			btns[7].SetActive(false);
			btns[8].SetActive(false);

		}
	}
	
	private void UndateOptionPanel()
	{
		_opens[0].SetActive(false);
		_opens[1].SetActive(false);
		_opens[_open?1:0].SetActive(true);

		// A move still running from the last press stops where it is, so only the new one goes on.
		OptionMovePlane.transform.DOKill();
		// Closing slides the plane to local x 150 over one second and only then shows HideBtn;
		// opening slides back to the origin and hides HideBtn at once.
		if (!_open) {
			Tweener tween =OptionMovePlane.transform.DOLocalMove(new Vector3(150, 0, 0), 1,false);
				
			tween.OnComplete(()=>{
						// DOKill without completion skips this callback, so a quick reopen during
						// the slide keeps HideBtn hidden.
						HideBtn.SetActive(true);
					});
		}
		else{
			OptionMovePlane.transform.DOLocalMove(new Vector3(0, 0, 0), 1,false);
			HideBtn.SetActive(false);
		}
	}
}
