/*
 * Holds one map tile's floor and item images; KnightManager sets Floor's sprite.
 */
using UnityEngine;
using UnityEngine.UI;
public class KnightFloorManager : MonoBehaviour {
    public Image Floor;
    public Image Item;
    public void UpdateUI(int floorod,int itemid)
    {
    }
}
