/*
 * Builds the tile grid. CreateMap loads map 1 from SanGuoManager and instantiates one prefab per
 * entry. Each tile is placed on a 40-unit grid, given its floor sprite, and made a solid wall or a
 * trigger road by that sprite's name.
 */
using UnityEngine;
using System.Collections.Generic;
public class KnightManager : MonoBehaviour
{
    #region 字段
    public KnightFloorManager[,] Nodelist;
    public GameObject Prefab;
    public Transform Position;
    public RectTransform Content;
    public Vector3 MapStartPos;
    public KnightPlayerManager playerManager;
    #endregion
    #region 私有方法
    Dictionary<int, SanGuoStruct.MapInfo> listmap = new Dictionary<int, SanGuoStruct.MapInfo>();
    #endregion
    #region 公有方法
    public void Init()
    {
        CreateMap(false);
    }
    #endregion
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 创建地图
    /// </summary>
    /// <param name="restart"></param>
    public void CreateMap(bool restart)
    {
        listmap.Clear();
        listmap= SanGuoManager.instance.gamedata.LoadMap(1);
        foreach (int a in listmap.Keys)
        {
            GameObject obj = Instantiate(Prefab, Position);
            SanGuoStruct.MapInfo info = listmap[a];
            // Cells sit 40 units apart from MapStartPos: X = 2, Y = 3 lands at MapStartPos + (80,
            // 120).
            obj.transform.localPosition = new Vector3(MapStartPos.x + info.X * 40, MapStartPos.y + info.Y * 40, 0);
            obj.GetComponent<KnightFloorManager>().Floor.sprite = SanGuoManager.instance.gameresource.Floor.list[info.index];
            // A sprite whose name lacks "road" becomes a solid collider named key_wall, which
            // BulletManager's "wall" check matches. Roads become triggers.
            if (!obj.GetComponent<KnightFloorManager>().Floor.sprite.name.Contains("road"))
            {
                obj.GetComponent<BoxCollider2D>().isTrigger = false;
                obj.name = info.key + "_wall";
            }
            else
            {
                obj.GetComponent<BoxCollider2D>().isTrigger = true;
                obj.name = info.key + "_road";
            }
        }
    }
}
