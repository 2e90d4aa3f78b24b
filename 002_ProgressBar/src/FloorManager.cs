/*
 * Holds one grid tile's state: its coordinates, the unit standing on it, the highlight code and
 * the path-cost values. FloorState decides whether the grid treats the tile as free. AddPlayerInfo
 * puts a unit under the tile and gives the unit the tile's coordinates. GetType stores a highlight
 * code and switches the two Lighting objects to match.
 */
using DG.Tweening;
using static SanGuoStruct;
using UnityEngine;
using UnityEngine.UI;

public class FloorManager : MonoBehaviour
{

    public int gCost;
    public int hCost;
    /// <summary>
    /// Computed on every read; with gCost 3 and hCost 5 it returns 8.
    /// </summary>
    public int fCost
    {
        get { return gCost + hCost; }
    }

    public Image Floor;
    public Text StateText;

    /// <summary>
    /// Start point for the LightingShow sweep in Move, which runs from x -50 to 50.
    /// </summary>
    Vector3 pos = new Vector3(-50f, 0, 0);
    public GameObject[] Lighting;
    public GameObject[] LightingShow;
    public FloorManager parent;

    public PlayerInfo playerinfo;

    private Tweener selecttween;
    private Tweener abandontween;
    private int postionx;

    public void Init(int x, int y)
    {
        PostionX = x;
        PostionY = y;
    }

    public void AddPlayerInfo(PlayerInfo player)
    {
        playerinfo = player;
        // Parenting under the tile and zeroing localPosition centres the unit on it; sibling index
        // 3 fixes its place among the tile's children, which decides UI draw order.
        playerinfo.transform.SetParent(this.transform);
        playerinfo.transform.localPosition = Vector3.zero;
        playerinfo.transform.SetSiblingIndex(3);
        player.PostionX = PostionX;
        player.PostionY = PostionY;
    }

    public void FCost()
    {
        // Shows only gCost, not the summed fCost.
        StateText.text = gCost + string.Empty;
    }

    public void RemovePlayerInfo()
    {
        // Clears only the reference; the unit stays parented here until another tile's
        // AddPlayerInfo moves it.
        playerinfo = null;
    }


    public void GetType(int type)
    {
        // Type is stored for every code, including 3, 4 and any other value, which change no
        // lights.
        Type = type;
        switch (type)
        {
            case 0:
                Lighting[0].SetActive(false);
                Lighting[1].SetActive(false);
                break;
            case 1:
                Lighting[0].SetActive(true);
                Lighting[1].SetActive(false);
                break;
            case 2:
                // && binds tighter than ||, so this reads as an enemy on the tile or an empty
                // tile; when a non-enemy unit is on the tile, the lights stay as they were.
                if (playerinfo != null && (playerinfo.PlayerMoveType == PlayerType.Enemy) || playerinfo == null)
                {
                    Lighting[0].SetActive(false);
                    Lighting[1].SetActive(true);
                }
                break;
            case 3:
                break;
            case 4:
                break;
            default:
                break;
        }
    }

    public int PostionX
    {
        get { return postionx; }
        set { postionx = value; }
    }

    private int postiony;

    public int PostionY
    {
        get { return postiony; }
        set { postiony = value; }
    }

    private int _type;

    public int Type
    {
        get { return _type; }
        set { _type = value; }
    }

    private int _movestpe;

    public int MoveStep
    {
        get { return _movestpe; }
        set { _movestpe = value; }
    }

    private bool _floorstate = true;

    public bool FloorState
    {
        get
        {
            // A tile with a unit on it is never free, whatever _floorstate holds; an empty tile
            // returns _floorstate, true by default.
            if (playerinfo != null)
            {
                if (playerinfo != null)
                    return false;
                if (Type == 1 || Type == 2)
                    return false;
            }
            return _floorstate;
        }
        set { _floorstate = value; }
    }


    private bool _iswall;

    public bool Wall
    {
        get { return _iswall; }
        set { _iswall = value; }
    }

    private bool _isroad;

    public bool Road
    {
        get { return _isroad; }
        set { _isroad = value; }
    }

    private void Move()
    {
        LightingShow[0].transform.localPosition = pos;
        LightingShow[1].transform.localPosition = pos;
        // SetLoops(-1) repeats both sweeps without end until Stop kills them.
        selecttween = LightingShow[0].GetComponent<RectTransform>().DOLocalMoveX(50, 2f).SetLoops(-1);
        abandontween = LightingShow[1].GetComponent<RectTransform>().DOLocalMoveX(50, 2f).SetLoops(-1);
    }

    private void Stop()
    {
        selecttween.Kill();
        abandontween.Kill();
    }
}
