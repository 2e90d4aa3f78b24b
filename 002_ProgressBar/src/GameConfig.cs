/*
 * Static lookup tables read without an instance. colorlist is indexed by item quality 0 to 4 in
 * ItemPrefabManager, bignum maps index 0 to 8 to the Chinese numerals one to nine, and the ints
 * are reward count limits.
 */
using UnityEngine;

public class GameConfig : MonoBehaviour {

    public static Color[] colorlist = new Color[] { Color.white, Color.cyan, Color.green, Color.magenta, new Color(255 / 255.0f, 165 / 255.0f, 0) };
    public static Color[] cardcolor = new Color[] { Color.white,Color.red, Color.magenta, Color.green,Color.cyan};
    public static Color[] remaincolor = new Color[] { Color.white, Color.green, Color.yellow, Color.green, Color.red };
    public static int equiprewardcoutmax = 1;
    public static int exprewardcoutmax = 2;
    public static int soldierrewardcoutmax = 2;
    public static int goldrewardcoutmax = 3;
    public static string[] bignum = new string[] { "一", "二", "三","四","五", "六", "七", "八", "九"};


}
