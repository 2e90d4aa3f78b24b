/*
 * Shows a message panel that unrolls and then rolls itself away. OpenTip restarts the show loop,
 * which grows the mask height by 3 every 0.02s up to 60. It then waits one second and shrinks the
 * mask by 3 per tick to 0, hiding the panel and clearing the text. The Set methods append lines to
 * the current text, while SetAddMoney replaces it.
 */
using UnityEngine.UI;
using UnityEngine;

public class TipManager : MonoBehaviour {
    public Image TipMask;
    public Text tip;
    private int hight;
    private string[] tips = new string[]{"保护我的敌人", "痛击我的队友", "周围无可攻击对象"};
    private string exit = "{0}逃走了!";
    private string skill = "{0}暂无技能可使用!";
    private string unlock = "关卡{0}未解锁!";
    private string[] money = new string[]{"获得银币{0}", "获得金币{0}"};
	
	public void OpenTip() {
		CancelInvoke();
		TipMask.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 0);
		this.gameObject.SetActive(true);
		// Growing from 0 to 60 takes 20 ticks, about 0.4s.
		InvokeRepeating("SelectShow", 0, 0.02f);
	}
	
	public void CloseTip() {
		InvokeRepeating("SelectHide", 0, 0.02f);
	}
	
	void SelectShow() {
		
		this.hight += 3;
		
		TipMask.GetComponent<RectTransform>().sizeDelta = new Vector2(180, this.hight);
		
		if(this.hight >= 60) {
			
			this.hight = 60;
			
			TipMask.GetComponent<RectTransform>().sizeDelta = new Vector2(180, this.hight);
			
			CancelInvoke("SelectShow");
			
			Invoke("CloseTip",1.0f);
		}
		
	}
	
	void SelectHide() {
		
		this.hight -= 3;
		
		TipMask.GetComponent<RectTransform>().sizeDelta = new Vector2(180, this.hight);
		
		if(this.hight <= 0) {
			
			this.hight = 0;
			
			TipMask.GetComponent<RectTransform>().sizeDelta = new Vector2(180, this.hight);
			
			CancelInvoke("SelectHide");
			
			gameObject.SetActive(false);
			
			tip.text = string.Empty;
		}
		
	}
	
	public void SetType(int type) {
		tip.text += "\n" + this.tips[type];
	}
	
	public void SetExit(string name) {
		tip.text += "\n" + string.Format(this.exit , name);
	}
	
	public void SetSkill(string name) {
		tip.text += "\n" + string.Format(this.skill , name);
	}
	
	public void SetLocked(string name) {
		tip.text += "\n" + string.Format(this.unlock , name);
	}
	
	public void SetAddMoney(int silver, int gold) {
		
		string tips = string.Empty;
		
		// Zero silver still leaves an empty first line, so the gold line keeps its place.
		tips += silver != 0 ? string.Format(money[0], silver + string.Empty) + "\n" : "\n";
		
		tips += gold != 0 ? string.Format(money[1], gold + string.Empty) + "\n" : string.Empty;
		
		tip.text = tips;
	}
	
	public void Set(string name) {
		tip.text += "\n" + name;
	}
}
