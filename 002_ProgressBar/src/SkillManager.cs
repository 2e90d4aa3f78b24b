/*
 * Plays a skill's frame animation and sound over the map. UseSkill looks up the skill and may ask
 * SanGuoManager to apply its damage. It picks a clip and starts a repeating Invoke every
 * skillspeed seconds: SkillMaskShow for area skills with a narrow icon, otherwise SkillShow. Each
 * tick loads the sprite named iconname_frame from the Skill sprite dictionary. After loopcount
 * passes of count frames, the visuals are hidden, all Invokes on this component are cancelled and
 * finishdelege is called, so it must be assigned first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillManager : MonoBehaviour {
	
	public Text skillname;
	
	public Image skillMaskicon;
	
	public Image SkillMask;
	
	public Image SkillBG;
	
	public Image skillicon;

	public Sprite[] SkillMasks;

	public delegate void Finish();
	
	public Finish finishdelege;
	
	public AudioSource audio;
	
	public AudioClip[] audioClips;
	
	public int loopcount;
	
	private int showloopcount;
	
	public Vector3 Postion;

	public int selectskillid = 1;
	
	public float skillspeed = 0.1f;

	public int posx = 1;
	
	public int posy = 1;
	
	public int audioidx = 1;

	public int count = 1;
	
	public string name = string.Empty;

	private int showcount = 1;
	
	
	// Use this for initialization
	void Start () {
		init();
	}
	
	public void init() {
		
	
	}

	public void SkillShow() {
		
		// End of a pass: the frame resets to 1 and the pass counter rises; with count 3 and
		// loopcount 2, frames 1,2,3,1,2,3 show and the seventh tick finishes.
		if(showcount > this.count && this.showloopcount < this.loopcount)
		{
			showcount = 1;
			
			this.showloopcount ++;
			
			if(this.showloopcount == this.loopcount)
			{
				this.showloopcount = 0;
				showcount = 1;

				this.CancelInvoke();
				skillicon.gameObject.SetActive(false);
				this.SkillBG.gameObject.SetActive(false);
				
				finishdelege();
				
				return;
			}
			
		}
		
		// With loopcount 0 the first test never passes, so this branch ends the animation after a
		// single pass.
		if(showcount > this.count && this.showloopcount == this.loopcount)
		{
			this.showloopcount = 0;
			showcount = 1;

			this.CancelInvoke();
			skillicon.gameObject.SetActive(false);
			this.SkillBG.gameObject.SetActive(false);
			
			finishdelege();
			
			return;
		}
		
		skillicon.sprite = SkillLoadSprite (name + "_" + showcount); 

		showcount++;
	}
	
	public void SkillMaskShow() {
			
		// Same pass logic as SkillShow, driving the masked icon instead.
		if(showcount > this.count && this.showloopcount < this.loopcount)
		{
			showcount = 1;
			
			this.showloopcount ++;

			if(this.showloopcount == this.loopcount)
			{
				this.showloopcount = 0;
				showcount = 1;

				this.CancelInvoke();
				
				this.SkillMask.gameObject.SetActive(false);
				
				this.SkillBG.gameObject.SetActive(false);
				
				finishdelege();

				return;
			}
			
		}
		
		if(showcount > this.count && this.showloopcount == this.loopcount)
		{
			this.showloopcount = 0;
			showcount = 1;

			this.CancelInvoke();

			this.SkillMask.gameObject.SetActive(false);

			this.SkillBG.gameObject.SetActive(false);

			finishdelege();

			return;
		}
		
		skillMaskicon.sprite = SkillLoadSprite (name + "_" + showcount); 
		
		showcount++;
		
	}

	public Sprite SkillLoadSprite(string spriteName) {
		
		Sprite s;
		
		// The dictionary indexer throws KeyNotFoundException for a missing name, so every frame 1
		// to count must exist.
		s = SanGuoManager.instance.gameresource.Skill.nameSpriteDir[spriteName];
		
		return s;
	}
	
	public void UseSkill(int x,int y,int skillid , PlayerInfo player) {
		
		SanGuoStruct.Skill skillinfo = SanGuoManager.instance.gamedata.getskill (skillid);
		
		// A lookup that returns another id ends the call before any state or visuals change.
		if(skillinfo.id != skillid) {
			return;
		}
		
		selectskillid = skillid;
		
		loopcount = skillinfo.loopcount;
		
		count = skillinfo.count;
		
		name = skillinfo.iconname;
		
		skillname.text = skillinfo.name;

		// Damage is applied only for ids below 64 with a player given; other ids only play the
		// effect.
		if(skillid < 64 && player != null) {
			SanGuoManager.instance.SearchSkillDamage(x,y,skillinfo.place,skillinfo.damage,player);
		}

		this.SkillBG.gameObject.SetActive(true);
		
		showcount = 1;
		
		// The loop counter starts again too, or one left by an interrupted skill can pass loopcount.
		showloopcount = 0;
		
		skillicon.sprite = SkillLoadSprite (name + "_" + showcount); 
		
		skillicon.SetNativeSize ();

		
		// Stops any loop still running from a previous skill before a new one starts.
		CancelInvoke ();

		// Follows the map content's vertical scroll: content at y -1000 gives offset 140, and 0.4
		// of it shifts the effect up 56 units.
		float offset = SanGuoManager.instance.Content.transform.localPosition.y + 1140; 
		
		if (skillid == 64) {

			SanGuoStruct.PlayerBaseInfo playerbaseinfo = SanGuoManager.instance.gamedata.getPlayerBaseInfo(player.AtkPlayerId);
			
			// For id 64 the clip index is the skill's music plus the attacking player's music
			// value.
			int index = skillinfo.music + playerbaseinfo.music;			
			
			if(SanGuoGameSettingInfo.music) {
			
				this.audio.clip = audioClips[index];
				
				audio.Play();
			}

		}
		else {
			if(SanGuoGameSettingInfo.music) {
				this.audio.clip = audioClips[skillinfo.music];
				
				audio.Play();
			}
		}
		
		
		// Area placements use the mask only when the icon's native width is below 30; places 4, 5,
		// 8 and 9 each pick a mask sprite, and others keep the current one.
		if(skillinfo.place > 1) {
			
			if(skillicon.GetComponent<RectTransform>().sizeDelta.x < 30) {
				
				SkillMask.gameObject.SetActive(true);
				if(skillinfo.place == 4) {
					SkillMask.sprite = SkillMasks[0];
				}
				else if(skillinfo.place == 5) {
					SkillMask.sprite = SkillMasks[1];
				}
				else if(skillinfo.place == 8) {
					SkillMask.sprite = SkillMasks[2];
				}
				else if(skillinfo.place == 9) {
					SkillMask.sprite = SkillMasks[3];
				}
				
				// Map cells are 16 units, so cell (2,3) lands at Postion + (32, 48) plus the
				// scroll shift.
				SkillMask.transform.localPosition = new Vector3 (Postion.x + x * 16, Postion.y + (offset * 0.4f) + y * 16, 0); 
				
				skillMaskicon.transform.localPosition = Vector3.zero;
				
				skillMaskicon.gameObject.SetActive(true);
				
				// The masked icon sits at the skill's offsetx/offsety inside the mask.
				skillMaskicon.transform.localPosition = new Vector3 (skillMaskicon.transform.localPosition.x + (skillinfo.offsetx), skillMaskicon.transform.localPosition.y + skillinfo.offsety, 0); 
				
				InvokeRepeating ("SkillMaskShow", 0, skillspeed);
				
				return;
			}
		
		}
		
		this.skillicon.transform.localPosition = Vector3.zero; 
		
		skillicon.transform.localPosition = new Vector3 (Postion.x + x * 16, Postion.y + y * 16, 0);
		
		skillicon.gameObject.SetActive(true);
		
		// The scroll shift and the skill offsets are added after the cell position is set.
		skillicon.transform.localPosition = new Vector3 (skillicon.transform.localPosition.x + skillinfo.offsetx, skillicon.transform.localPosition.y + offset * 0.4f + skillinfo.offsety, 0); 
		
		InvokeRepeating ("SkillShow", 0, skillspeed);
		
	}
}
