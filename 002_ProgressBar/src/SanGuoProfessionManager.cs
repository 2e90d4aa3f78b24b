/*
 * Drives the profession-choice panel. SetPos fills up to three choice buttons from a
 * semicolon-separated id list, opens the panel and keeps the callback. Clicking a choice shows its
 * description, and the button named confirm_btn passes the chosen id to the callback and closes
 * the panel. Opening and closing animate SelectMask's height in 50-unit steps every 0.02 seconds,
 * and the typewriter text starts once the panel is fully open.
 */
using UnityEngine;
using UnityEngine.UI;
using VALBEZA;
public class SanGuoProfessionManager : MonoBehaviour 
{
	
	public Image SelectBG;
	public Image SelectMask;
	public Image[] ProSelect;
	public Text Text;
	public Text DescText;
	public Text NameText;
   
    /// <summary>
    /// Selected profession id; 0 means nothing chosen, which makes confirm do nothing.
    /// </summary>
    private int _proid;
    /// <summary>
    /// Current mask height, from 0 when closed to 1400 when fully open.
    /// </summary>
    int hight;

	private string word = "我的经验值\n已达到转职目标。\n应该选择什么兵种?" ;
	
	public delegate void Select(int _proid);
	Select selectpro;
	
	void Start () {
		// Clicks on every ProSelect image go to OnSelectClick, which tells them apart by
		// GameObject name.
		foreach (Image item in ProSelect) {
			EventTriggerListener.Get(item.gameObject).onClick = OnSelectClick;
		}
	}
	public void OpenPanel(){
        _proid = 0;
        DescText.text = string.Empty;
		// Example: opening from 0 takes 1400 / 50 = 28 ticks at 0.02 s, about 0.56 s.
		InvokeRepeating("SelectShow",0,0.02f);
	}
	public void ClosePanel( ){
		InvokeRepeating("SelectHide",0,0.02f);
	}
	
	
	public void SelectShow(){
        
        hight += 50;
		SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(640,hight);
		if(hight>=1400){
			hight = 1400;
			 
            SelectMask.GetComponent<RectTransform>().sizeDelta =  new Vector2(640,hight);
			CancelInvoke("SelectShow");
			Text.GetComponent<TypeWriter>().ReloadText();
			Text.GetComponent<TypeWriter>().mText.text = word;
			Text.GetComponent<TypeWriter>().OnStart();
		}
		
		
		
	}
	public void SelectHide(){
        hight -= 50;
		SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(640,hight);
		if(hight <= 0){
            hight = 0;
			SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(640,hight);
			// CancelInvoke with no name stops every Invoke on this component, including a
			// SelectShow still running.
			CancelInvoke();


		}
		
	}
    void OnSelectClick(GameObject go)
    {
        Debug.Log(go.name);
        switch (go.name)
        {
            case "confirm_btn":
                if (_proid != 0)
                {
                    selectpro(_proid);
                    ClosePanel();
                }
                break;
            default:
                // Any other name is parsed as a profession id, so choice buttons must be named by
                // id, which SetPos does.
                _proid = int.Parse(go.name);
                SanGuoStruct.ProfessionInfo temp = SanGuoManager.instance.gamedata.getprofession(_proid);
                DescText.text = temp.desc;
                break;

        }
    }
	/// <summary>
	/// Example: "12;15" gives two ids, background pro_select_2 and two active buttons. "12" has no
	/// semicolon, so the single-button branch parses prosinfo directly and returns early.
	/// </summary>
	public void SetPos(string prosinfo,Select proselect, string playername)
	{
		OpenPanel();
		int totalcount = 1;
		string[] temp = new string[1];
		if(prosinfo.Contains(";"))
		{
			temp = prosinfo.Split(';');
			totalcount = temp.Length;
		}
		
		NameText.text = playername;
		
		selectpro = proselect;
        SelectBG.sprite =SanGuoManager.instance.gameresource. Idle.nameSpriteDir["pro_select_"+totalcount];
        for (int i = 0; i < ProSelect.Length; i++)
        {
            ProSelect[i].gameObject.SetActive(false);
        }
        // Index 3 is made visible for every count.
        ProSelect[3].gameObject.SetActive(true);
        if (totalcount == 1)
        {
            ProSelect[0].gameObject.SetActive(true);
            ProSelect[0].transform.localPosition = new Vector3(10, -510, 00);
            ProSelect[0].gameObject.name = int.Parse(prosinfo) + string.Empty;
            SanGuoStruct.ProfessionInfo temp1 = SanGuoManager.instance.gamedata.getprofession(int.Parse(prosinfo));
            string selectpro = "idle_" + temp1.idleicon + "_" + 1 + string.Empty;
            ProSelect[0].sprite = SanGuoManager.instance.gameresource.Idle.nameSpriteDir[selectpro];
            return;
        }
        else if (totalcount == 2)
        {
            ProSelect[0].gameObject.SetActive(true);
            ProSelect[0].transform.localPosition = new Vector3(-100, -510, 00);
            ProSelect[1].transform.localPosition = new Vector3(120, -510, 00);
            ProSelect[1].gameObject.SetActive(true);
        }
        else if (totalcount == 3)
        {
            // Activates every ProSelect entry, not only the first three.
            for (int i = 0; i < ProSelect.Length; i++)
            {
                ProSelect[i].gameObject.SetActive(true);
            }
            ProSelect[0].transform.localPosition = new Vector3(-200, -510, 00);
            ProSelect[1].transform.localPosition = new Vector3(0, -510, 00);
            ProSelect[2].transform.localPosition = new Vector3(210, -510, 00);
        }
        for (int i = 0; i < temp.Length; i++)
        {
            SanGuoStruct.ProfessionInfo temp1 = SanGuoManager.instance.gamedata.getprofession(int.Parse(temp[i]));
            string selectpro = "idle_" + temp1.idleicon + "_" + 1 + string.Empty;
            ProSelect[i].sprite = SanGuoManager.instance.gameresource.Idle.nameSpriteDir[selectpro];
            ProSelect[i].gameObject.name = temp1.id + string.Empty;
        }
	}
	
}
