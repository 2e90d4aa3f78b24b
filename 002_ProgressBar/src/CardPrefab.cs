/*
 * Renders one card slot from a card id, looking up its name, icon sprite and title colour in the
 * shared game data.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardPrefab : MonoBehaviour
{
    public Text Name;
    public Image Icon;
    public int _cardid;
    public Image TitleBg;
    public void UpdateUI(int cardid)
    {
        _cardid = cardid;
        Name.text = string.Empty;
        Icon.gameObject.SetActive(false);

        // Id 0 means an empty slot: blank name, no icon or title background, and no data lookup.
        if (_cardid != 0)
        {
            Icon.gameObject.SetActive(true);
            TitleBg.gameObject.SetActive(true);
        }
        else
        {
            TitleBg.gameObject.SetActive(false);
            return;
        }
        SanGuoStruct.CardInfo info = SanGuoManager.instance.gamedata.getCardInfo(cardid);
        // Icon and colour are keyed by the card info's icon and color fields.
        Icon.sprite = SanGuoManager.instance.gameresource.Kapai.nameSpriteDir[info.icon];
        Name.text = info.name;
        TitleBg.color = GameConfig.cardcolor[info.color];
    }
}
