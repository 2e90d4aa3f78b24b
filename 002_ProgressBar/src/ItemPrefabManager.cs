/*
 * Drives one shop or inventory slot. UpdateUI fills the icon, frame colour, price, count and
 * currency from SanGuoManager's tables according to the item type. MoneyType picks the currency
 * icon, SellType swaps the icon for a sell label, and the flash methods start and stop a looping
 * DOTween sweep.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ItemPrefabManager : MonoBehaviour
{
    public Image Icon;
    public Image Out;
    public Image WeaponFlash;
    public int itemid;
    public ShopManager.ItemType itemtype;
    public SanGuoStruct.EquipPart equipPart;
    public Image[] moneytype;
    public Text ItemPrice;
    public Text Sell;
    public Text Count;
    public int equipuid;
    public int selectidx;
    public bool issell;
    /// <summary>
    /// 更新UI
    /// </summary>
    /// <param name="_itemid"></param>
    /// <param name="_itemtype"></param>
    /// <param name="priceshow"></param>
    public void UpdateUI(int _itemid, ShopManager.ItemType _itemtype, bool priceshow = false, int count = 0)
    {
        // Each call first resets the slot to an unsold state with the sell and count labels
        // hidden, so values from the previous item do not remain.
        issell = false;
        gameObject.SetActive(true);
        itemid = _itemid;
        itemtype = _itemtype;
        Sell.gameObject.SetActive(false);
        Count.gameObject.SetActive(false);
        // Id 0 is an empty slot: the object stays active but shows no icon, price or frame.
        if (itemid == 0)
        {
            Icon.gameObject.SetActive(false);
            ItemPrice.gameObject.SetActive(false);
            Out.gameObject.SetActive(false);
            CloseWeaponFlash();
            return;
        }
        Icon.gameObject.SetActive(true);
        ItemPrice.gameObject.SetActive(true);
        Out.gameObject.SetActive(true);
        // Killing any running flash before the equip branch may start one keeps repeated calls
        // from stacking tweens.
        CloseWeaponFlash();
        if (itemtype == ShopManager.ItemType.Equip)
        {
            SanGuoStruct.EquipItemInfo info = SanGuoManager.instance.gamedata.getEquipItemInfo(_itemid);
            ItemPrice.text = info.price + "";
            Icon.sprite = SanGuoManager.instance.gameresource.Equip.nameSpriteDir[info.icon];
            // Quality indexes GameConfig.colorlist, which has five entries, so it must lie between
            // 0 and 4.
            Out.color = GameConfig.colorlist[info.quality];
            MoneyType(info.moneytype);
            OpenWeaponFlash();
        }
        else if (itemtype == ShopManager.ItemType.Item)
        {
            // An item with count 0 hides the whole slot rather than showing an empty stack.
            if (count == 0)
            {
                gameObject.SetActive(false);
                return;
            }
            SanGuoStruct.ItemInfo info = SanGuoManager.instance.gamedata.getItemInfo(_itemid);
            ItemPrice.text = info.price + "";
            Icon.sprite = SanGuoManager.instance.gameresource.Equip.nameSpriteDir[info.icon];
            Out.color = GameConfig.colorlist[info.quality];
            Count.text = count + "";
            Count.gameObject.SetActive(true);
            MoneyType(info.moneytype);
        }
        // This runs last, so priceshow decides price visibility for every non-empty item,
        // overriding the SetActive(true) above.
        ItemPrice.gameObject.SetActive(priceshow);
    }
    /// <summary>
    /// 根据类型货币种类
    /// </summary>
    /// <param name="type"></param>
    public void MoneyType(int type)
    {
        // Both icons are hidden first so exactly one shows. Type 1 selects the first and any other
        // value the second, so the array needs at least two entries.
        moneytype[0].gameObject.SetActive(false);
        moneytype[1].gameObject.SetActive(false);
        if (type == 1)
        {
            moneytype[0].gameObject.SetActive(true);
        }
        else
        {
            moneytype[1].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 判断是出售状态
    /// </summary>
    public void SellType()
    {
        if (issell)
        {
            Icon.gameObject.SetActive(false);
            ItemPrice.gameObject.SetActive(false);
            Sell.gameObject.SetActive(true);
        }
        else
        {
            Icon.gameObject.SetActive(true);
            ItemPrice.gameObject.SetActive(true);
            Sell.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);

    }
    /// <summary>
    /// 打开闪光效果
    /// </summary>
    public void OpenWeaponFlash()
    {
        // The sweep restarts at x = −34 and moves to x = 34 over 2 seconds. It repeats without end
        // (−1 loops) until CloseWeaponFlash kills the transform's tweens.
        WeaponFlash.transform.localPosition = new Vector3(-34, 0, 0);
        Tweener t = WeaponFlash.transform.DOLocalMove(new Vector3(34, 0, 0), 2f);
        t.SetLoops(-1, LoopType.Restart);
    }
    /// <summary>
    /// 关闭闪光效果
    /// </summary>
    public void CloseWeaponFlash()
    {
        WeaponFlash.transform.localPosition = new Vector3(-34, 0, 0);
        WeaponFlash.transform.DOKill();
    }
}
