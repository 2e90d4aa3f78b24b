/*
 * Shows one fighter's entry in a selection list. Init hooks every button to OnClick, which
 * dispatches on the clicked button's GameObject name. UpdateUi fills the name, attack and HP texts
 * and picks which buttons and labels are visible from the fighter's open and unlock values.
 */
using static GameStructs;
using static SanGuoStruct;
using UnityEngine;
using UnityEngine.UI;

public class FightSelectItem : MonoBehaviour
{
    public Text FighterName;
    public Text FighterATK;
    public Text FighterHP;
    public Text FighterPrice;
    public Text FighterOpen;
    public Image FightIcon;
    public Button[] buttons;

    public int id;

    public void Init()
    {
        foreach (Button btn in buttons)
        {
            // The foreach variable is fresh on each pass, so every listener passes its own
            // button's GameObject rather than the last one's.
            btn.onClick.AddListener(() => { OnClick(btn.gameObject); });
        }
    }

    public void OnClick(GameObject go)
    {
        // Matching is by scene object name, so a renamed button falls through every case and the
        // click does nothing.
        switch (go.name)
        {
            case "btn_add":
                break;
            case "btn_remove":
                break;
            case "btn_unlock":
                break;
        }
    }

    public void UpdateUi()
    {
        Fighter fighter = new Fighter();
        // The closed label starts hidden so that only the closed branch below turns it back on.
        FighterOpen.gameObject.SetActive(false);
        if (fighter.open == (int) OpenState.Close)
        {
            FighterPrice.text = "-";
            // buttons needs at least three entries: indexes 0 and 1 are always shown or hidden
            // together, and index 2 always appears alone.
            buttons[0].gameObject.SetActive(false);
            buttons[1].gameObject.SetActive(false);
            buttons[2].gameObject.SetActive(false);
            FighterOpen.gameObject.SetActive(true);
        }
        // A closed fighter keeps its buttons hidden; only an open one gets the unlock or the
        // add and remove buttons.
        else if (fighter.unlock == (int) FightType.Unlock)
        {
            // Adding string.Empty turns the number into its text form, as with attack and HP
            // below.
            FighterPrice.text = fighter.unlockmoney + string.Empty;
            buttons[0].gameObject.SetActive(false);
            buttons[1].gameObject.SetActive(false);
            buttons[2].gameObject.SetActive(true);
        }
        else
        {
            // The price text is not set here, so it keeps whatever text it last had.
            buttons[0].gameObject.SetActive(true);
            buttons[1].gameObject.SetActive(true);
            buttons[2].gameObject.SetActive(false);
        }

        FighterName.text = fighter.name;
        FighterATK.text = fighter.atk + string.Empty;
        FighterHP.text = fighter.hp + string.Empty;
    }
}

/// <summary>
/// Values of Fighter.open.
/// </summary>
public enum OpenState
{
    /// <summary>
    /// Open is 0 and Close is 1; UpdateUi casts these to int to compare them with the fighter
    /// field.
    /// </summary>
    Open,
    Close
}

/// <summary>
/// Values of Fighter.unlock.
/// </summary>
public enum FightType
{
    /// <summary>
    /// Lock is 0 and Unlock is 1, compared as ints in the same way.
    /// </summary>
    Lock,
    Unlock
}
