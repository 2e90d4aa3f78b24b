/*
 * Fills one player's entry in the UI. First every equipment slot is reset to the quality colour of
 * equip id 0. Then uuid, the head icon (the sprite named "head_" plus iconid) and the name are set
 * from base info, and each slot is coloured by its equipment's quality.
 */
using UnityEngine;
using UnityEngine.UI;
using static SanGuoStruct;
using static GameStructs;

public class PlayerEquipPrefabManager : MonoBehaviour
{
    public Image Icon;
    public Text Name;
    public Image[] EquipsType;

    public int uuid;
 

    public void UpdateUI(SanGuoStruct.PlayerInfo playerinfo)
    {
        for(int num=0;num<EquipsType.Length;num++)
        {
            UpdateEquipUI(num, 0);
        }
        
        uuid = playerinfo.uuid;
        PlayerBaseInfo baseinfo = SanGuoManager.instance.gamedata.getPlayerBaseInfo(playerinfo.InfoId);
        Icon.sprite = SanGuoManager.instance.gameresource.Head.nameSpriteDir["head_" + baseinfo.iconid];
        Name.text = baseinfo.name;
        if (playerinfo.equiplist!=null)
        {
            // Slot i shows equiplist[i], so equiplist must not be longer than EquipsType.
            for (int num = 0; num < playerinfo.equiplist.Length; num++)
            {
                UpdateEquipUI(num, playerinfo.equiplist[num].equipid);
            }
        }
    }
    private void UpdateEquipUI(int idx, int equipid)
    {
        EquipItemInfo playerequipinfo = SanGuoManager.instance.gamedata.getEquipItemInfo(equipid);
        // The quality from game data indexes GameConfig.colorlist.
        EquipsType[idx].color = GameConfig.colorlist[playerequipinfo.quality];
    }
}
