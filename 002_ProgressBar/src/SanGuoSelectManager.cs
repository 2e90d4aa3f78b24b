/*
 * Drives a unit's command menu and its skill sub-menu: it wires button clicks to handlers and
 * animates each panel open or closed by growing or shrinking a mask's height. Init must run first,
 * since it collapses the command mask and registers click callbacks. OpenSelect lays out the
 * buttons for the unit's type and state, places the panel, then starts a repeating ShowSelect.
 * Click handlers route to the SanGuoManager singleton for move, attack, skill, rest and info. Both
 * menus share the single hight counter, so each open resets it before its repeating step starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SanGuoSelectManager : MonoBehaviour {

    public GameObject[] btns;
    public GameObject Select;
    public Image SelectMask;

    public Text[] skillbtns;

    public GameObject SelectBG;

    public GameObject SkillSelectBG;
    public Image SkillSelectMask;

    /// <summary>
    /// Shared animation height for both masks, kept between 0 and 240 in steps of 10, so a full
    /// open or close takes 24 ticks.
    /// </summary>
    private int hight;

    public void Init()
    {
        SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(160, 0);

        foreach (var btn in btns)
        {
           // The clicked object's name picks the case in OnSelectClick, so button names must match
           // those case labels.
           EventTriggerListener.Get(btn.gameObject).onClick=OnSelectClick;
        }

        foreach (var btn in skillbtns)
        {
            EventTriggerListener.Get(btn.gameObject).onClick = OnSkillClick;
        }
    }

    private void OnSelectClick(GameObject go)
    {
        Debug.Log(go.name);
        switch (go.name)
        {
            case "Move":
                ClearSelect();
                SanGuoManager.instance.LookMovePath(0);
                break;
            case "Atk":
                ClearSelect();
                SanGuoManager.instance.SearchAtkEnemy();
                break;
            case "Skill":
                ClearSelect();
                // A skills value of empty or "0" counts as having no skills; the else branch then
                // shows a tip with the player's name instead of the sub-menu.
                if (SanGuoManager.instance.SelectPlayerinfo.skills!=string.Empty&& SanGuoManager.instance.SelectPlayerinfo.skills != "0")
                {
                    var skilllst =SanGuoManager.instance.SelectPlayerinfo.GetSkillNameList();

                    if (skilllst == null || skilllst.Count == 0)
                    {
                        SanGuoManager.instance.CheckClear();
                        return;
                    }

                    // All skill buttons are hidden first so entries from an earlier unit do not
                    // linger; each skill name then fills the button at the same index.
                    for (var i = 0; i < skillbtns.Length; i++)
                    {
                        skillbtns[i].gameObject.SetActive(false);
                    }
                    if (skilllst != null && skilllst.Count > 0)
                    {
                        for (var i = 0; i < skilllst.Count; i++)
                        {
                            skillbtns[i].text = skilllst[i];
                            skillbtns[i].gameObject.SetActive(true);
                        }
                    }
                    // Background height grows 18 per skill on a base of 24; for example, 3 skills
                    // give 24 + 54 = 78.
                    SkillSelectBG.GetComponent<RectTransform>().sizeDelta = new Vector3(96, 24 + 18 * (skilllst.Count));
                    OpenSkill();
                }
                else
                {
                    SanGuoManager.instance.tipmanager.OpenTip();
                    SanGuoManager.instance.tipmanager.SetSkill(SanGuoManager.instance.SelectPlayerinfo.PlayerName);
                    SanGuoManager.instance.CheckClear();
                }
                break;
            case "Rest":
                // Rest skips ClearSelect and goes straight to the manager's CheckClear before
                // resting the unit.
                SanGuoManager.instance.CheckClear();
                if (SanGuoManager.instance.SelectPlayerinfo!=null)
                {
                    SanGuoManager.instance.SelectPlayerinfo.Rest();
                }
                break;
            case "Info":
                ClearSelect();
                SanGuoManager.instance.gamesetting.UpDataUI(SanGuoManager.instance.SelectPlayerinfo);
                SanGuoManager.instance.gamesetting.OpenPanel();
                break;

        }
    }

    private void OnSkillClick(GameObject go)
    {
        CloseSkill();
        // The skill button's object name is parsed as an integer and passed as the skill index, so
        // these names must be numeric.
        SanGuoManager.instance.SelectPlayerinfo.SelectSkill(int.Parse(go.name));
    }
    private void ClearSelect()
    {
        // Collapses both masks at once with no animation and leaves the menu object active.
        hight = 0;
        SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(240, hight); 
        SkillSelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(240, hight);
    }

    private void ShowSkillSelect()
    {
        // Runs every 0.01 s via InvokeRepeating; CancelInvoke stops every repeating invoke on this
        // component, not just this one.
        hight += 10;
        SkillSelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(240, hight);
        if (hight >= 240)
        {
            hight = 240;
            SkillSelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(240, hight);
            CancelInvoke();
        }
    }

    private void HideSkillSelect()
    {
        hight -= 10;
        SkillSelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(240, hight);
        if (hight <= 0)
        {
            hight = 0;
            SkillSelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(240, hight);
            CancelInvoke();
        }
    }

    private void ShowSelect()
    {
        hight += 10;
        SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(160, hight);
        if (hight >= 240)
        {
            hight = 240;
            SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(160, hight);
            CancelInvoke();
        }
    }
    private void HideSelect()
    {
        hight -= 10;
        SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(160, hight);
        if (hight <= 0)
        {
            hight = 0;
            SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(160, hight);
            CancelInvoke();
            // Only the command menu's close deactivates the whole object; closing the skill menu
            // leaves it active.
            Hide();
        }
    }
    public void OpenSelect(float posy,float offsetposy, SanGuoStruct.PlayerType type, SanGuoStruct.PlayerState state = SanGuoStruct.PlayerState.End)
    {
        Show();
        // Enemy or finished units get a 32-high background, with buttons stacked from y = 80 down
        // in steps of 16; btns[4] would land at 80 - 64 = 16 and is moved to -16 instead.
        if (type == SanGuoStruct.PlayerType.Enemy || state == SanGuoStruct.PlayerState.End)
        {
            var curBGX = 80;

            SelectBG.GetComponent<RectTransform>().sizeDelta = new Vector3(64, 32);

            for (var i = 0; i < btns.Length; i++)
            {
                btns[i].transform.localPosition = new Vector3(btns[i].transform.localPosition.x, curBGX - 16*i,0);
            }
            btns[4].transform.localPosition = new Vector3(btns[4].transform.localPosition.x, -16, 0);
        }
        else
        {
            // Other units get a 96-high background, with buttons at -16, -32, -48 and so on.
            var curBGX = -16; 
            SelectBG.GetComponent<RectTransform>().sizeDelta = new Vector3(64, 96);

            for (var i = 0; i < btns.Length; i++)
            {
                btns[i].transform.localPosition = new Vector3(btns[i].transform.localPosition.x, curBGX - 16 * i, 0);
            }
        }
       
        hight = 0;
        SelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(160, hight); 
        // The panel's y is posy - 260 + offsetposy, clamped to at least -20; for example posy 200
        // with offset 0 gives -60, which becomes -20.
        Select.transform.localPosition = new Vector3(Select.transform.localPosition.x, Mathf.Max(posy - 260+ offsetposy, -20), 0);

        // The mask height was just set to 0, so this always starts the open animation here.
        if (SelectMask.GetComponent<RectTransform>().sizeDelta.y<240)
            InvokeRepeating("ShowSelect", 0, 0.01f);
    }

    public void CloseSelect()
    { 
        // Starts the close only if the menu is at least partly open; HideSelect hides the object
        // once the height reaches 0.
        if (SelectMask.GetComponent<RectTransform>().sizeDelta.y > 0)
            InvokeRepeating("HideSelect", 0, 0.01f);
    }

    public void OpenSkill()
    {
        // Resetting hight here also resets the counter the command menu animation uses.
        hight = 0;
        SkillSelectMask.GetComponent<RectTransform>().sizeDelta = new Vector2(240, hight);
        InvokeRepeating("ShowSkillSelect", 0, 0.01f); 
    }

    public void CloseSkill()
    {
        if (SkillSelectMask.GetComponent<RectTransform>().sizeDelta.y > 0)
            InvokeRepeating("HideSkillSelect", 0, 0.01f);
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
