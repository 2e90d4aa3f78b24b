/*
 * One selectable hero tile. UpdateUI fills in the name and experience and picks the icon by the
 * hero's profession, and a separate selection overlay can be toggled or forced on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelectPrefab : MonoBehaviour
{
    public Text Name;
    public Text Exp;
    public Image PlayerIcon;
    public Image PlayerSelect;
    public int uuid;
    public int pos;

    public void UpdateUI(SanGuoStruct.PlayerInfo playerinfo)
    {
        SanGuoStruct.ProfessionInfo professioninfo = SanGuoManager.instance.gamedata.getprofession(playerinfo.ProfessionID);
        SanGuoStruct.PlayerBaseInfo playerbaseinfo = SanGuoManager.instance.gamedata.getPlayerBaseInfo(playerinfo.InfoId);
        Name.text = playerbaseinfo.name;
        Exp.text = playerinfo.exp+string.Empty;
        // The icon key is "playerselect_icon_" plus the profession's selecticon, looked up in the
        // head sprite dictionary.
        PlayerIcon.sprite = SanGuoManager.instance.gameresource.Head.nameSpriteDir["playerselect_icon_" + professioninfo.selecticon];
    }

    public void Select()
    {
        PlayerSelect.gameObject.SetActive(!PlayerSelect.gameObject.activeSelf);
    }

    public void ShowSelect()
    {
        PlayerSelect.gameObject.SetActive(true);
    }
    public void HideSelect()
    {
        PlayerSelect.gameObject.SetActive(false);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        // Hiding also clears the overlay, so a reused tile reappears unselected.
        HideSelect();
    }
}
