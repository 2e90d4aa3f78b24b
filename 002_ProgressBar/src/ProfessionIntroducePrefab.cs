/*
 * Shows one profession node. UpdateUI loads the profession record for the id, sets its name and
 * the idle icon keyed "idle_<idleicon>_1", and hides both connector lines. The manager sets index
 * and proid before it calls UpdateUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfessionIntroducePrefab : MonoBehaviour
{
    public GameObject LineUp;
    public GameObject LineDown;
    public Text name;
    public Image IdleIcon;

    public string NextPro;
    public int index;
    public int proid;
    public Image imagebg;

    public void UpdateUI(int profressid)
    {
        var restul = SanGuoManager.instance.gamedata.getprofession(profressid);
        name.text = restul.name;
        IdleIcon.sprite = SanGuoManager.instance.gameresource.Idle.nameSpriteDir["idle_" + restul.idleicon + "_" + 1 + ""];
        HideDown();
        HideUp();
    }
    public void ShowUp()
    {
        LineUp.SetActive(true);
    }

    public void ShowDown()
    {
        LineDown.SetActive(true);
    }
    public void HideUp()
    {
        LineUp.SetActive(false);
    }

    public void HideDown()
    {
        LineDown.SetActive(false);
    }
}
