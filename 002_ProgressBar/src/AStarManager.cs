/*
 * Builds a line×row grid of clickable tiles, paired with a NodeItem array of the same shape that
 * holds the search data, and runs two searches over it. F runs A* from originpos to targetpos
 * using 4-way moves and Manhattan distance. It paints the nodes still open with Wall() and then
 * the found path with Road(). Search is a separate range flood from startposx/startposy with a
 * step budget of distance; it fills listopen and draws those tiles plus a one-tile ring around
 * them. Start must run first, because every other method indexes GameFloor and nodelist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AStarManager : MonoBehaviour
{
    /// <summary>
    /// Local position of tile [0,0]; Crate spaces tiles 40 units apart on both axes from here.
    /// </summary>
    public Vector3 startpostion;
    public GameObject prefab;
    public Transform prefabpostion;
    /// <summary>
    /// line is the tile count along x (first index), row along y (second index); both size
    /// GameFloor and nodelist.
    /// </summary>
    public int line;
    public int row;
    /// <summary>
    /// startposx, startposy and distance drive only the range flood; A* uses originpos and
    /// targetpos instead.
    /// </summary>
    public int startposx;
    public int startposy;
    public int distance;
    /// <summary>
    /// Tile objects indexed [x,y], filled by Crate; each tile is read for an APathFloor component,
    /// and Select reads its Image.
    /// </summary>
    public GameObject[,] GameFloor;

    /// <summary>
    /// Search data in the same [x,y] layout as GameFloor.
    /// </summary>
    private NodeItem[,] nodelist;

    /// <summary>
    /// UI images whose rects, measured in 40-unit cells, mark tiles as walls in CheckWall.
    /// </summary>
    public Image[] walllist;

    /// <summary>
    /// Both are truncated to int to index the grid, so they must lie inside it; OnClick replaces
    /// targetpos.
    /// </summary>
    public Vector2 originpos;
    public Vector2 targetpos;

    public float showspeed = 0.1f;

    List<NodeItem> listPos = new List<NodeItem>();

    /// <summary>
    /// Tiles reached by the range flood, in discovery order; ShowFast and ShowSlow draw from it.
    /// </summary>
    List<NodeItem> listopen = new List<NodeItem>();
    /// <summary>
    /// Collects each in-bounds, non-wall neighbour the flood inspects; CheckClear empties it.
    /// </summary>
    List<NodeItem> listclose = new List<NodeItem>();

    /// <summary>
    /// Index of the next listopen entry that ShowSlow draws.
    /// </summary>
    private int showcount;
    private int cout;
    /// <summary>
    /// Per-tile record: movestep serves the flood; gCost, hCost and parent serve A*.
    /// </summary>
    public class NodeItem
    {
        public int x;
        public int y;
        public int movestep;
        public bool iswall;
        /// <summary>
        /// gCost counts steps from the A* start along the parent chain; hCost is the Manhattan
        /// distance to the target.
        /// </summary>
        public int gCost;
        public int hCost;
        public NodeItem parent;
        public NodeItem(int posx, int poxy, int move = 0, bool wall = false)
        {
            this.x = posx;
            this.y = poxy;
            this.movestep = move;
            this.iswall = wall;
        }

        /// <summary>
        /// Example: gCost 3 and hCost 4 give 7; A* expands the lowest value first.
        /// </summary>
        public int fCost
        {
            get { return this.gCost + this.hCost; }
        }
    }

    // Use this for initialization
    void Start()
    {
        // GameFloor must exist before Crate fills it; nodelist is built with the same bounds right
        // after.
        GameFloor = new GameObject[line, row];
        Crate();
        nodelist = new NodeItem[line, row];
        for (int i = 0; i < line; i++)
        {
            for (int j = 0; j < row; j++)
            {
                nodelist[i, j] = new NodeItem(i, j);
            }
        }

        GameFloor[(int)originpos.x, (int)originpos.y].GetComponent<APathFloor>().StartState();
        GameFloor[(int)targetpos.x, (int)targetpos.y].GetComponent<APathFloor>().TargetState();
    }

    /// <summary>
    /// Resets every tile's look, then re-marks only the origin; the target mark is not restored
    /// here.
    /// </summary>
    void Clear()
    {
        for (int i = 0; i < line; i++)
        {
            for (int j = 0; j < row; j++)
            {
                GameFloor[i, j].GetComponent<APathFloor>().SetStart();
            }
        }
        GameFloor[(int)originpos.x, (int)originpos.y].GetComponent<APathFloor>().StartState();

    }

    /// <summary>
    /// Shows each tile's Manhattan distance to the target: tile (1,2) with target (4,0) shows 3+2 =
    /// 5.
    /// </summary>
    void ShowCost()
    {
        for (int i = 0; i < line; i++)
        {
            for (int j = 0; j < row; j++)
            {
                int dis = getDistanceNodes(nodelist[i, j], nodelist[(int)targetpos.x, (int)targetpos.y]);
                GameFloor[i, j].GetComponent<APathFloor>().SetCost(dis);
            }
        }
        GameFloor[(int)originpos.x, (int)originpos.y].GetComponent<APathFloor>().StartState();

    }

    /// <summary>
    /// 计算两个点的最短距离。
    /// </summary>
    int getDistanceNodes(NodeItem a, NodeItem b)
    {
        // Each orthogonal step costs 1, so this equals the shortest step count on an open grid;
        // (1,1) to (4,3) gives 3+2 = 5.
        return Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y);
    }

    /// <summary>
    /// CheckClear must run before CheckWall, because it sets every iswall to false. CancelInvoke
    /// stops any repeating ShowSlow before everything is drawn at once.
    /// </summary>
    void Search()
    {
        CheckClear();
        CheckWall();
        nodelist[startposx, startposy].movestep = distance;
        listclose.Add(nodelist[startposx, startposy]);

        FindPath(startposx, startposy);

        CancelInvoke();
        ShowFast();
    }

    void CheckClear()
    {
        listclose.Clear();
        listopen.Clear();

        for (int i = 0; i < line; i++)
        {
            for (int j = 0; j < row; j++)
            {
                nodelist[i, j].iswall = false;
                APathFloor item = GameFloor[i, j].GetComponent<APathFloor>();
                item.SetMove(0);
                item.SetStart();
            }
        }

    }

    /// <summary>
    /// Converts each wall image's anchored position and size from pixels to 40-unit cells. Example:
    /// position (85,130) and size (80,40) give posx = ceil(2.125)-1 = 2, posy = ceil(3.25)-1 = 3,
    /// linex = 2 and liney = 1+1 = 2, so x 2..3 and y 3..4 are marked. Cells outside the grid are
    /// skipped. This only sets flags.
    /// </summary>
    void CheckWall()
    {
        foreach (var wall in walllist)
        {
            int posx = Mathf.CeilToInt(wall.GetComponent<RectTransform>().anchoredPosition.x / 40) - 1;
            int posy = Mathf.CeilToInt(wall.GetComponent<RectTransform>().anchoredPosition.y / 40) - 1;
            int linex = Mathf.CeilToInt(wall.GetComponent<RectTransform>().sizeDelta.x / 40);
            int liney = Mathf.CeilToInt(wall.GetComponent<RectTransform>().sizeDelta.y / 40) + 1;
            Debug.Log(posx + " posx " + posy + " posy " + linex + " linex " + liney + " liney ");
            for (int i = posx; i < posx + linex; i++)
            {
                for (int j = posy; j < posy + liney; j++)
                {
                    if (i < line && i >= 0 && j < row && j >= 0)
                    {
                        nodelist[i, j].iswall = true;
                        APathFloor item = GameFloor[i, j].GetComponent<APathFloor>();
                        item.Wall();
                    }
                }
            }

        }
    }

    /// <summary>
    /// Draws each reached tile with its remaining steps, then marks the one-tile attack ring around
    /// it.
    /// </summary>
    void ShowFast()
    {
        for (int i = 0; i < listopen.Count; i++)
        {
            APathFloor item = GameFloor[listopen[i].x, listopen[i].y].GetComponent<APathFloor>();
            item.SetMove(listopen[i].movestep);
            item.Setstate();
            item.SetPos(listopen[i].x, listopen[i].y);
            SelectAtk(listopen[i].x, listopen[i].y, 1);
        }
    }

    /// <summary>
    /// Draws one listopen entry per call. The call after the last entry resets showcount and
    /// cancels every Invoke on this component.
    /// </summary>
    void ShowSlow()
    {
        if (showcount < listopen.Count)
        {
            APathFloor item = GameFloor[listopen[showcount].x, listopen[showcount].y].GetComponent<APathFloor>();
            item.SetMove(listopen[showcount].movestep);
            item.Setstate();
            item.SetPos(listopen[showcount].x, listopen[showcount].y);
            showcount++;
        }
        else
        {
            showcount = 0;
            CancelInvoke();
        }
    }

    /// <summary>
    /// Depth-first recursion: a tile is recursed into only when it first enters listopen. That
    /// bounds the work, and the depth can reach the number of reachable tiles. A null result means
    /// the budget ran out there.
    /// </summary>
    void FindPath(int posx, int posy)
    {
        List<NodeItem> list = getNeibourhood(posx, posy);
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            cout++;
            if (!listopen.Contains(list[i]))
            {
                listopen.Add(list[i]);
                FindPath(list[i].x, list[i].y);
            }
        }
    }

    /// <summary>
    /// Visits offsets within Manhattan range, skipping the centre; range 1 gives the four
    /// orthogonal tiles. It marks only tiles outside listopen that are not walls, so the ring lies
    /// just past the movement area.
    /// </summary>
    void SelectAtk(int posx, int posy, int range)
    {
        Debug.Log("base" + posx + "   " + posy);
        for (int i = -range; i <= range; i++)
        {
            for (int j = -range; j <= range; j++)
            {
                if (Mathf.Abs(i) + Mathf.Abs(j) > range || Mathf.Abs(i) + Mathf.Abs(j) == 0)
                {
                    continue;
                }

                int x = posx + i;
                int y = posy + j;

                if (x < line && x >= 0 && y < row && y >= 0)
                {
                    if (!listopen.Contains(nodelist[x, y]) && !nodelist[x, y].iswall)
                    {
                        APathFloor item = GameFloor[x, y].GetComponent<APathFloor>();
                        item.Atk();
                        item.SetPos(x, y);

                        Debug.Log(x + "   " + y);
                    }

                }

            }
        }
    }

    /// <summary>
    /// Greys each in-bounds tile within Manhattan distance of the point, excluding the point itself
    /// and ignoring walls.
    /// </summary>
    void Select(int posx, int posy)
    {
        for (int i = -distance; i <= distance; i++)
        {
            for (int j = -distance; j <= distance; j++)
            {
                if (Mathf.Abs(i) + Mathf.Abs(j) > distance || Mathf.Abs(i) + Mathf.Abs(j) == 0)
                {
                    continue;
                }

                int x = posx + i;
                int y = posy + j;

                if (x < line && x >= 0 && y < row && y >= 0)
                {
                    GameFloor[x, y].GetComponent<Image>().color = Color.grey;
                }

            }
        }
    }

    /// <summary>
    /// The remaining budget is distance minus the Manhattan distance from the start, not the length
    /// of the path walked. Example: distance 3, start (5,5), tile (7,6) gives 3-3 = 0, so the tile
    /// is added to listopen and null is returned.
    /// </summary>
    List<NodeItem> getNeibourhood(int posx, int posy)
    {
        List<NodeItem> result = new List<NodeItem>();

        int movestep = distance - Mathf.Abs(Mathf.Abs(posx - startposx) + Mathf.Abs(posy - startposy));
        Debug.Log("movestep " + movestep);

        if (movestep < 1 && !nodelist[posx, posy].iswall)
        {
            listopen.Add(nodelist[posx, posy]);
            return null;
        }

        for (int i = -1; i <= 1; i++)
        {
            for (int j = -1; j <= 1; j++)
            {
                // Only diagonals are dropped, so offset (0,0) passes and the tile lists itself;
                // FindPath skips it once it is in listopen.
                if (Mathf.Abs(i) + Mathf.Abs(j) > 1)
                {
                    continue;
                }

                int x = posx + i;
                int y = posy + j;

                if (x < line && x >= 0 && y < row && y >= 0)
                {
                    if (nodelist[x, y].iswall)
                    {
                        continue;
                    }
                    nodelist[x, y].movestep = distance - Mathf.Abs(Mathf.Abs(x - startposx) + Mathf.Abs(y - startposy));
                    // A tile one step past the budget gets -1 and is left out.
                    if (nodelist[x, y].movestep >= 0)
                    {
                        result.Add(nodelist[x, y]);
                    }

                    listclose.Add(nodelist[x, y]);
                }

            }
        }
        return result;
    }


    /// <summary>
    /// Tile names take the form "x_y", which OnClick parses back into grid indices.
    /// </summary>
    void Crate()
    {
        for (int i = 0; i < line; i++)
        {
            for (int j = 0; j < row; j++)
            {
                GameObject tem = (GameObject)Instantiate(prefab, prefabpostion);
                tem.transform.localPosition = new Vector3(startpostion.x + i * 40, startpostion.y + j * 40, 0);
                EventTriggerListener.Get(tem).onClick = OnClick;
                tem.name = i + "_" + j;

                GameFloor[i, j] = tem;

            }
        }
    }

    /// <summary>
    /// Relies on the "x_y" names set by Crate; any other name makes int.Parse throw.
    /// </summary>
    void OnClick(GameObject go)
    {

        Debug.Log(go.name);
        Clear();
        string[] str = go.name.Split('_');
        targetpos = new Vector2(int.Parse(str[0]), int.Parse(str[1]));
        GameFloor[int.Parse(str[0]), int.Parse(str[1])].GetComponent<APathFloor>().TargetState();

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            FindingPath();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            Clear();
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            ShowCost();
        }
    }



    int looktime;
    /// <summary>
    /// A*: the open set is scanned linearly for the best node each round, and the closed set is a
    /// HashSet. looktime counts expansions and neighbour checks, and generatePath logs it.
    /// </summary>
    void FindingPath()
    {
        looktime = 0;
        // Marks the tiles under the wall images, so the search steps around them.
        CheckWall();
        NodeItem startNode = nodelist[(int)originpos.x, (int)originpos.y];
        NodeItem endNode = nodelist[(int)targetpos.x, (int)targetpos.y];
        List<NodeItem> openSet = new List<NodeItem>();
        HashSet<NodeItem> closedSet = new HashSet<NodeItem>();
        openSet.Add(startNode);

        while (openSet.Count > 0)
        {
            var curNode = openSet[0];
            for (int i = 0, length = openSet.Count; i < length; i++)
            {
                // Takes the node of lowest fCost; on equal fCost, the one of lower hCost. On equal
                // fCost and hCost, the earlier node in the list stays.
                if (openSet[i].fCost < curNode.fCost || openSet[i].fCost == curNode.fCost && openSet[i].hCost < curNode.hCost)
                {
                    curNode = openSet[i];
                }
            }
            looktime++;
            openSet.Remove(curNode);
            closedSet.Add(curNode);

            // Nodes are compared by reference, and each grid cell has exactly one NodeItem.
            if (curNode == endNode)
            {
                this.generatePath(startNode, endNode, openSet);
                return;
            }

            // This neighbour list includes walls, so they are filtered out here.
            foreach (NodeItem node in this.getNeibourhood(curNode))
            {
                if (node.iswall || closedSet.Contains(node))
                {
                    continue;
                }
                // Neighbours are orthogonally adjacent, so getDistanceNodes adds exactly 1.
                var newCost2Neibour = curNode.gCost + getDistanceNodes(curNode, node);
                looktime++;
                // Runs on first discovery or when a shorter route appears: a node held at gCost 5
                // and reached from a node at gCost 3 gets 4 and a new parent.
                if (newCost2Neibour < node.gCost || !openSet.Contains(node))
                {
                    node.gCost = newCost2Neibour;
                    node.hCost = getDistanceNodes(node, endNode);
                    node.parent = curNode;

                    if (!openSet.Contains(node))
                    {
                        openSet.Add(node);
                    }

                }
            }
        }

        // The open set emptied without reaching the target, so a null end is passed.
        this.generatePath(startNode, null, openSet);
    }

    /// <summary>
    /// 生成路径
    /// </summary>
    /// <param name="startNode"></param>
    /// <param name="endNode"></param>
    void generatePath(NodeItem startNode, NodeItem endNode, List<NodeItem> openSet)
    {
        Debug.Log(looktime + " ");
        List<NodeItem> lines = new List<NodeItem>();
        NodeItem item = endNode;
        if (endNode != null)
        {
            while (item != startNode)
            {
                lines.Add(item);
                item = item.parent;
            }
            lines.Reverse();
        }

        if (endNode == null)
        {
            Debug.Log("无路径可用");
            updatePath(lines, openSet);
        }

        else
        {
            Debug.Log("寻找路径成功");
            updatePath(lines, openSet);
        }
    }

    /// <summary>
    /// 更新路径。
    /// </summary>
    public void updatePath(List<NodeItem> lines, List<NodeItem> openSet)
    {
        for (int i = 0; i < openSet.Count; i++)
        {
            NodeItem node = openSet[i];
            GameFloor[node.x, node.y].GetComponent<APathFloor>().Wall();
        }
        updatePath2(lines);
    }
    /// <summary>
    /// 更新路径。
    /// </summary>
    public void updatePath2(List<NodeItem> openSet)
    {
        for (int i = 0; i < openSet.Count; i++)
        {
            NodeItem node = openSet[i];
            GameFloor[node.x, node.y].GetComponent<APathFloor>().Road();
        }
    }

    /// <summary>
    /// 返回当前坐标点的邻近点。
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    public List<NodeItem> getNeibourhood(NodeItem node)
    {
        // Keeps only offsets where |i|+|j| is exactly 1, which gives the four orthogonal
        // neighbours inside the grid, walls included.
        List<NodeItem> result = new List<NodeItem>();

        for (int i = -1; i <= 1; i++)
        {
            for (int j = -1; j <= 1; j++)
            {
                if (Mathf.Abs(i) + Mathf.Abs(j) != 1)
                {
                    continue;
                }

                int x = node.x + i;
                int y = node.y + j;

                if (x < line && x >= 0 && y < row && y >= 0)
                {
                    result.Add(nodelist[x, y]);
                }

            }
        }
        return result;
    }


}
