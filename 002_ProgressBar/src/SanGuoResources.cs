/*
 * Loads seven sprite collections from Resources by fixed asset name and calls Init on each; Init
 * must run before other code, such as the profession panel, reads a collection's nameSpriteDir.
 */
using UnityEngine;
using VALBEZA;

public class SanGuoResources : MonoBehaviour
{
    public SpriteScriptableObject Floor;
    public SpriteScriptableObject Player;
    public SpriteScriptableObject Head;
    public SpriteScriptableObject Skill;
    public SpriteScriptableObject Idle;
    public SpriteScriptableObject Equip;
    public SpriteScriptableObject Kapai;
    /// <summary>
    /// Resources.Load returns null when no asset of that type and name exists under a Resources
    /// folder.
    /// </summary>
    public void Init()
    {
        Floor = Resources.Load<SpriteScriptableObject>("maptile");
        Floor.Init();
        Player = Resources.Load<SpriteScriptableObject>("Resourcesplayer");
        Player.Init();
        Head = Resources.Load<SpriteScriptableObject>("headhead");
        Head.Init();
        Skill = Resources.Load<SpriteScriptableObject>("skill");
        Skill.Init();
        Idle = Resources.Load<SpriteScriptableObject>("idle");
        Idle.Init();
        Equip = Resources.Load<SpriteScriptableObject>("equip");
        Equip.Init();
        Kapai = Resources.Load<SpriteScriptableObject>("kapai");
        Kapai.Init();
    }
}
