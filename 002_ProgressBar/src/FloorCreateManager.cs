/*
 * Builds a line by row grid of tiles, places two units on it, and turns tile clicks into
 * select-and-move turns. Start makes the array, creates and wires the tiles, then places the
 * units, in that order. Clicking an occupied tile remembers it and marks the free tiles within
 * Manhattan distance as Select. Clicking one of those moves the remembered unit there and marks it
 * End. When every unit is End, all of them return to Wait. The Type code each tile stores through
 * FloorManager.GetType carries the highlight from one click to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static GameStructs;
using UnityEngine;
using static SanGuoStruct;
using UnityEngine.Animations;
using UnityEngine.EventSystems;
using UnityEngine.PlayerLoop;

public class FloorCreateManager : MonoBehaviour
{
    public GameObject FloorPrefab;
    public GameObject PlayerPrefab;
    public Vector2 FloorPosition;


    /// <summary>
    /// line is the first array index and the x coordinate; row is the second index and y.
    /// </summary>
    public int line = 8;
    public int row = 8;

    public Transform Position;

    /// <summary>
    /// Filled by CheckPosition and emptied at the start of each SelectMove.
    /// </summary>
    private List<RoadPos> listpos = new List<RoadPos>();
    private FloorManager[,] floors;
    private PlayerInfo selectplayinfo;
    /// <summary>
    /// These mirror the int codes passed to FloorManager.GetType: None clears a tile, Select lights
    /// Lighting[0] and Abandon lights Lighting[1].
    /// </summary>
    private enum Type
    {
        None,
        Select,
        Abandon
    }

    public bool selectplayer;
    /// <summary>
    /// The tile of the currently selected unit, read when a move is made.
    /// </summary>
    private FloorManager lastmanager;

    private List<PlayerInfo> listplayer=new List<PlayerInfo>();

    public class RoadPos
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// One shared instance that is overwritten with each selected tile's coordinates.
    /// </summary>
    RoadPos lastpos = new RoadPos();

    /// <summary>
    /// distance is the Manhattan radius of the move highlight; range widens SelectRange's outer
    /// ring beyond it.
    /// </summary>
    public int distance = 4;
    public int range = 1;

    private int total;

    // Use this for initialization
    private void Start()
    {
        floors = new FloorManager[line, row];
        Create();
        CreatePlayer();
        Debug.Log(floors.Length);
    }

    // Update is called once per frame
    private void Update()
    {
    }
    /// <summary>
    /// 创建地图上人物
    /// </summary>
    private void CreatePlayer()
    {
        for (int i = 0; i < 2; i++)
        {
            GameObject playerGameObject = Instantiate(PlayerPrefab, Position);
            // Needs line of at least 6 and row of at least 7; on the default 8 by 8 grid the units
            // start at (5,5) and (5,6).
            floors[5, 5 + i].AddPlayerInfo(playerGameObject.GetComponent<PlayerInfo>());
            listplayer.Add(playerGameObject.GetComponent<PlayerInfo>());
        }
    }
    /// <summary>
    /// 检查可用人物
    /// </summary>
    private void CheckPlayer()
    {
        bool flag = true;

        // Returns as soon as any unit has not ended, so states are reset only when every unit is
        // End.
        for (int k = 0; k < listplayer.Count; k++)
        {
            if (listplayer[k].PlayerActionState!=PlayerState.End)
            {
                flag = false;
                return;
            }
        }

        if (flag)
        {
            for (int k = 0; k < listplayer.Count; k++)
            {
                listplayer[k].PlayerActionState = PlayerState.Wait;
            }
        }
    }
    /// <summary>
    /// 创建格子
    /// </summary>
    private void Create()
    {
        for (int i = 0; i < line; i++)
        {
            for (int j = 0; j < row; j++)
            {
                GameObject go = Instantiate(FloorPrefab, Position);
                // Tile (i, j) sits 80 units per step from FloorPosition and is named "i j".
                go.transform.localPosition = new Vector3(FloorPosition.x + i * 80, FloorPosition.y + j * 80, 0);
                go.name = i + " " + j;
                floors[i, j] = go.GetComponent<FloorManager>();
                floors[i, j].Init(i, j);
                int RandomIndex = UnityEngine.Random.Range(0, 8);
                // Every tile's click goes to PlayerClick with that tile's GameObject.
                EventTriggerListener.Get(floors[i, j].gameObject).onClick = PlayerClick;
            }
        }
    }
    /// <summary>
    /// 取得格子信息
    /// </summary>
    /// <param name="lastpos">格子坐标</param>
    /// <param name="type">格子类型</param>
    public void SelectMove(RoadPos lastpos, int type)
    {
        listpos.Clear();
        // From (0,3) the candidates are (1,3), (0,4), (-1,3) and (0,2); (-1,3) is off the grid,
        // and the others are kept only if free.
        CheckPosition(lastpos);
        if (listpos != null && listpos.Count > 0)
        {
            for (int j = 0; j < listpos.Count; j++)
            {
                floors[listpos[j].x, listpos[j].y].GetType(type);
            }
        }
    }

    private void CheckPosition(RoadPos lastpos)
    {
        for (int j = 0; j < 4; j++)
        {
            int x = 0;
            int y = 0;
            switch (j)
            {
                case 0:
                    x = lastpos.x + 1;
                    y = lastpos.y;
                    break;
                case 1:
                    x = lastpos.x;
                    y = lastpos.y + 1;
                    break;
                case 2:
                    x = lastpos.x - 1;
                    y = lastpos.y;
                    break;
                case 3:
                    x = lastpos.x;
                    y = lastpos.y - 1;
                    break;
            }
            // Neighbours outside the grid are skipped rather than indexed.
            if (x < 0 || y < 0 || x >= line || y >= row) continue;

            if (floors[x, y].FloorState)
            {
                RoadPos pos = new RoadPos();
                pos.x = x;
                pos.y = y;
                listpos.Add(pos);
            }
        }
    }

    public void PlayerClick(GameObject go)
    {
        FloorManager manager = go.GetComponent<FloorManager>();
        // A free tile is a move target or a plain click; a tile that is not free is treated as a
        // selection.
        if (manager.FloorState)
        {
            // Only tiles marked Select by the last selection accept the move; any other free tile
            // just clears the highlights.
            if (manager.Type == (int) Type.Select)
            {
                //可以移动
                manager.AddPlayerInfo(lastmanager.playerinfo);
                manager.playerinfo.PlayerActionState = PlayerState.End;
                lastmanager.RemovePlayerInfo();
                CheckPlayer();
            }
            // Clearing resets every tile's Type to 0, so old highlights can't accept a second
            // move.
            Clear();
        }
        else
        {
            Clear();
            // A unit that has ended its move this round cannot be selected again.
            if (manager.playerinfo.PlayerActionState == PlayerState.End) return;
            lastpos.x = manager.PostionX;
            lastpos.y = manager.PostionY;
            // 1 is Type.Select.
            Select(lastpos, 1);
            lastmanager = manager;
            selectplayinfo = go.GetComponent<FloorManager>().playerinfo;
        }
    }

    private void Clear()
    {
        for (int i = 0; i < line; i++)
        {
            for (int j = 0; j < row; j++)
            {
                // Code 0 stores Type 0 and hides both lights.
                floors[i, j].GetType(0);
            }
        }
    }

    private void Select(RoadPos lastpos, int type)
    {
        // Rows j run from +distance down to -distance. Each row starts at x offset m = |j| -
        // distance and spans fu = 2|m| + 1 tiles, which covers the diamond |dx| + |dy| <=
        // distance. With distance 4, j = 4 gives one tile, j = 0 gives nine (dx -4 to 4), 41 in
        // all.
        total = distance * 2 + 1;
        for (int i = 0; i < total; i++)
        {
            int j = distance - i;
            int m = Mathf.Abs(j) - distance;
            int fu = Mathf.Abs(m) * 2 + 1;
            for (int k = 0; k < fu; k++)
            {
                int x = m + k + lastpos.x;
                int y = j + lastpos.y;
                // The unit's own tile is reset rather than lit; it is the clicked tile, so it
                // needs no bounds check.
                if (m + k == 0 && j == 0)
                {
                    floors[x, y].GetType(0);
                }
                else
                {
                    if (x < 0 || y < 0 || x >= line || y >= row) continue;
                    // Reach counts only Manhattan distance, so an occupied tile does not block
                    // free tiles beyond it.
                    if (floors[x, y].FloorState)
                    {
                        floors[x, y].GetType(type);
                    }
                }
            }
        }
    }

    private void AtkRange(RoadPos lastpos, int type)
    {
        int attack = 2;
        total = distance * 2 + 1;
        for (int i = 0; i < total; i++)
        {
            int j = distance - i;
            int m = Mathf.Abs(j) - distance;
            int fu = Mathf.Abs(m) * 2 + 1;
            for (int k = 0; k < fu; k++)
            {
                int x = m + k + lastpos.x;
                int y = j + lastpos.y;
                if (m + k == 0 && j == 0)
                {
                    floors[x, y].GetType(0);
                }
                else
                {
                    // Of the diamond, only tiles with dx + dy = 0 are lit, the diagonal through
                    // the unit; with distance 4 that is (x-4, y+4) through (x+4, y-4).
                    if ((m + k + j) != 0) continue;
                    if (x < 0 || y < 0 || x >= line || y >= row) continue;
                    if (floors[x, y].FloorState)
                    {
                        floors[x, y].GetType(type);
                    }
                }
            }
        }
    }

    private void SelectRange(RoadPos lastpos, int type)
    {
        // The diamond here has radius distance + range, and the check below keeps only its outer
        // ring; with distance 4 and range 1, just the tiles exactly 5 steps away are lit.
        total = (distance + range) * 2 + 1;
        for (int i = 0; i < total; i++)
        {
            int j = (distance + range) - i;
            int m = Mathf.Abs(j) - (distance + range);
            int fu = Mathf.Abs(m) * 2 + 1;
            for (int k = 0; k < fu; k++)
            {
                int x = m + k + lastpos.x;
                int y = j + lastpos.y;
                // Bounds are checked before the distance test, so the ring is clipped at the grid
                // edges.
                if (x < 0 || y < 0 || x >= line || y >= row) continue;
                if ((Mathf.Abs(m + k) + Mathf.Abs(j)) > distance)
                {
                    if (floors[x, y].FloorState)
                    {
                        floors[x, y].GetType(type);
                    }
                }
            }
        }
    }

    public void PlayerSelect(GameObject go)
    {
        // Only logs the clicked object's name.
        Debug.Log("PlayerSelect" + go.name);
    }
}
