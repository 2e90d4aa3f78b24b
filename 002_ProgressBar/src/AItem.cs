/*
 * Abstract base for inventory entries: subclasses supply kind, name, description, id, count and
 * quality through the abstract members, while the two enums classify an item by kind and by which
 * value it grants.
 */
using UnityEngine;

public abstract class AItem 
{
	public enum ItemValueType
	{
		All,
		Silver,
		Gold,
		HeroEXP,
		Power,
		BrokenEXP,
		Prove,
		Enchant,
		Jewel,
		WeaponBrokenExp = 17,
        LinkExp = 20, //羁绊经验
    }

    public enum ItemType
    {
        Stuff,
        Item,
        Broken,
        Equip,
    }

    protected int id;
	protected string name;
	protected int type;

    public abstract ItemType GetItemType();

    public abstract string GetItemName();
    public abstract string GetItemDesc();
    public abstract int GetItemID();
    public abstract int GetItemCount();
    public abstract void SetItemCount(int count);
    public abstract int GetItemQuality();

    public AItem(int time)
	{

	}
}
