/*
 * Walks one shop customer along waypoints and animates it frame by frame. A repeating Move call
 * picks the sprite from the walking direction and a frame counter. Each DOTween move, timed by
 * GetState, calls GotoStart when it completes, and GotoStart picks the next waypoint and starts
 * the next move, so the route chains itself after Start. From Look the customer may instead walk
 * to a random table, buy item 1 and leave a second later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayerMove : MonoBehaviour
{
    public MoveStatus movestatus;
    public PostionStatus playerstatus;
    int move =0;
    public float moveTime;
    public float moveSpeed;
    public int playername = 10;
    Image mysprite;
    private int count = 1;
    public float spritespeed = 0.2f;
    public enum MoveStatus
    {
        Stand,
        up,
        down,
        left,
        right,
    }
    /// <summary>
    /// Values are the indices into PlayerMovePositions: Start1 0, Start2 1, In 2, Out2 3, Look 4,
    /// Out1 5, Look2 6. GotoStart enters Look2 only through PlayerMoveStep2, which walks to a table
    /// position instead of an array entry.
    /// </summary>
    public enum PostionStatus
    {
        Start1,
        Start2,
        In,
        Out2,
        Look,
        Out1,
        Look2,
    }
    SpriteScriptableObject sso;

    public Ease iamgeeasy;
    public int[] path = { 0, 2, 4, 5, 3, 1 };
    /// <summary>
    /// mysprite and sso must be set before the first Move tick, and PlayerMoveStep measures from
    /// mysprite's position, so it comes last.
    /// </summary>
    void Start()
    {
       
        mysprite = GetComponent<Image>();
        sso = Resources.Load<SpriteScriptableObject>("ResourcesSpriteshop");
        sso.Init();
        InvokeRepeating("Move", 0, spritespeed);
        PlayerMoveStep();
    }
    void CreatImage(Sprite sprite)
    {
        GameObject gameObject = new GameObject(sprite.name);
        gameObject.layer = LayerMask.NameToLayer("UI");
        gameObject.transform.parent = this.transform;
        gameObject.transform.localScale = Vector3.one;
        Image img = gameObject.AddComponent<Image>();
        img.sprite = sprite;
        img.SetNativeSize();
    }
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// count mod 4 gives 1, 2, 3, 0 for counts 1 to 4, and 3 is turned into 1, so the frame offset
    /// cycles 1, 2, 1, 0. For playername 10 walking down (move 9) at count 2, the sprite is
    /// Npc_10_11.
    /// </summary>
    void Move()
    {
        RefreshMoveState();
        int tmp = count % 4;
        if (tmp < 3)
        {
            tmp = tmp % 3;
        }
        else if(tmp == 3)
        {
            tmp = 1;
        }
        else if (tmp == 4)
        {
            tmp = 0;
        }
        Sprite im = loadSprite("Npc_" + playername.ToString() +"_"+ (move + tmp).ToString());
        mysprite.sprite = im;
        count++;
        

    }
        
    Sprite loadSprite(string  spriteName)
    {
       

        Sprite im = sso.nameSpriteDir[spriteName];
        return im;
    }

    /// <summary>
    /// Step counter shared by PlayerMoveStep, which stops once it passes 30, and PlayerMoveStep2,
    /// which stops once it passes 100.
    /// </summary>
    int type = 0;
    public Vector3[] PlayerMovePositions;

    void PlayerMoveTest()
    {
        Debug.Log("type " + type);
        type++;
        if (type< 12)
        {
            PlayerMoveStep();
        }
    }


   /// <summary>
   /// CancelInvoke before InvokeRepeating keeps a single Move timer and shows a frame at once.
   /// SetUpdate(true) makes the tween ignore Time.timeScale. Its completion calls GotoStart, which
   /// calls back here, so each step schedules the next.
   /// </summary>
   public void PlayerMoveStep()
    {
        type++;
        // Past the cap no tween is made, so the chain of moves stops while frames keep cycling.
        if(type > 30)
        {
            Debug.Log("Player Stand");
            return;
        }
        CancelInvoke("Move");
        InvokeRepeating("Move", 0, spritespeed);
        movestatus = GetState(PlayerMovePositions[(int)playerstatus]);
        mysprite.transform.DOLocalMove(PlayerMovePositions[(int)playerstatus], moveTime, false).SetUpdate(true).SetLoops(0).SetEase(iamgeeasy).onComplete = () =>
        {
            GotoStart();

        };
        
    }

    /// <summary>
    /// InvokeRepeating reads spritespeed only when it is started, so this restart applies a changed
    /// frame rate.
    /// </summary>
    public void UpdatePlayerImage()
    {
        CancelInvoke("Move");
        InvokeRepeating("Move", 0, spritespeed);
    }
    /// <summary>
    /// The tween keeps the sprite's current local y and moves only x and z toward the table.
    /// </summary>
    public void PlayerMoveStep2(Vector3 position, int tableid)
    {
        type++;
        if (type > 100)
        {
            Debug.Log("Player Stand");
            return;
        }
        CancelInvoke("Move");
        InvokeRepeating("Move", 0, spritespeed);
        movestatus = GetState(position);
        mysprite.transform.DOLocalMove(new Vector3(position.x, ((RectTransform)mysprite.transform).localPosition.y, position.z), moveTime, false).SetUpdate(true).SetLoops(0).SetEase(iamgeeasy).onComplete = () =>
        {
            // Shows the frames from 9 up while standing at the table; Move takes them from movestatus.
            movestatus = MoveStatus.down;
            CancelInvoke("Move");
            InvokeRepeating("Move", 0, spritespeed);
            BuyItem(tableid);
            // playerstatus is already Look2 here, so after the one-second pause GotoStart sends
            // the customer to Out1.
            Invoke("GotoStart",1);
        };

    }

    /// <summary>
    /// The table id is not used; every purchase is for item 1 and adds its price to money when
    /// count is above zero.
    /// </summary>
    public void BuyItem(int id)
    {
        int itemid = 1;
        if (!GameManager.instance.gamedata.listitem.ContainsKey(itemid))
        {
            return;
        }
        GameStructs.Item item = GameManager.instance.gamedata.listitem[itemid];
        if (item.count > 0)
        {
            // The price comes from daytask's item list, not from the gamedata entry read above.
            GameManager.instance.gamedata.playerMoney += GameManager.instance.daytask.listitem[itemid].price;
            GameManager.instance.gamedata.UpdatePlayerInfo();
            GameManager.instance.gamedata.AddItem(itemid, 0, 1, true);
            GameManager.instance.daytask.AddItemCount(itemid);
        }
    }

    /// <summary>
    /// Each direction owns three consecutive frames starting at move: up 0, right 3, left 6, down
    /// 9. Stand reuses the right frames.
    /// </summary>
    public void RefreshMoveState()
    {
        switch (movestatus)
        {
            case MoveStatus.up:
                move = 0;
                break;
            case MoveStatus.right:
                move = 3;
                break;
            case MoveStatus.left:
                move = 6;
                break;
            case MoveStatus.down:
                move = 9;
                break;
            case MoveStatus.Stand:
                move = 3;
                break;
        }
    }


    /// <summary>
    /// Offsets to the target are rounded to ints after adding 0.5. If x is within ±3 the move is
    /// vertical: y above 0 is up, and anything else is down. Otherwise x picks right or left. Only
    /// that axis sets moveTime: an offset of (249.8, 40) gives x 250, so right, and with moveSpeed
    /// 100 a time of 2.5.
    /// </summary>
    public MoveStatus GetState(Vector3 postion)
    {
        int x = (int)Mathf.Round(postion.x - ((RectTransform)mysprite.transform).localPosition.x + .5f);
        int y = (int)Mathf.Round(postion.y - ((RectTransform)mysprite.transform).localPosition.y +.5f);
        if (x <= 3 && x >= -3)
        {
            if (y > 0)
            {
                moveTime = Mathf.Abs(y/moveSpeed);
                move = 0;
                return MoveStatus.up;
            }
            else
            {
                moveTime = Mathf.Abs(y / moveSpeed);
                move = 9;
                return MoveStatus.down;
            }
        }
        else if (x > 3)
        {
            moveTime = Mathf.Abs(x /moveSpeed);
            move = 3;
            return MoveStatus.right;

        }
        else if (x < -3)
        {
            moveTime = Mathf.Abs(x / moveSpeed);
            move = 6;
            return MoveStatus.left;

        }
        else
        {
            move = 9;
            return MoveStatus.Stand;
        }
    }
    public Vector3[] positons;

    /// <summary>
    /// For 0, pp / 8 + 1 gives the tens digit 1 to 8 and pp % 8 the units 0 to 7, so looks run 10
    /// to 17 and so on up to 80 to 87. pp 21 gives 35.
    /// </summary>
    public void ChangePlayer(int playerid = 0)
    {
        if(playerid == 0)
        {

            System.Random rd = new System.Random();
            int pp = rd.Next(64);
            playername = (pp / 8 + 1) * 10 + pp % 8;
        }
        else
        {
           playername = playerid;
        }
        
    }
    /// <summary>
    /// Start1 and Start2 take a new look, then on a coin flip either enter or switch to the other
    /// start. In goes to Look, and Look goes to a table or Out1. Look2 goes to Out1, Out1 to Out2,
    /// and Out2 returns to a random start.
    /// </summary>
    public void GotoStart()
    {
        switch (playerstatus)
        {
            case PostionStatus.Start1:
                ChangePlayer();
                if (GoOn())
                {
                    playerstatus = PostionStatus.In;
                }
                else
                {
                    playerstatus = PostionStatus.Start2;
                }
                PlayerMoveStep();
                break;
            case PostionStatus.Start2:
                ChangePlayer();
                if (GoOn())
                {
                    playerstatus = PostionStatus.In;
                }
                else
                {
                    playerstatus = PostionStatus.Start1;
                }
                PlayerMoveStep();
                break;
            case PostionStatus.In:
                playerstatus = PostionStatus.Look;
                PlayerMoveStep();
                break;
            case PostionStatus.Look:
                if (GoOn())
                {
                    playerstatus = PostionStatus.Look2;
                    // Next(5) yields 0 to 4, so tables needs at least five entries. The index
                    // doubles as the table id.
                    int tableindex = new System.Random().Next(5);
                    PlayerMoveStep2(GameManager.instance.tableManager.tables[tableindex].localPosition, tableindex);
                }
                else
                {
                    playerstatus = PostionStatus.Out1;
                    PlayerMoveStep();
                }
                break;
            case PostionStatus.Look2:
                playerstatus = PostionStatus.Out1;
                PlayerMoveStep();
                break;
            case PostionStatus.Out1:
                playerstatus = PostionStatus.Out2;
                PlayerMoveStep();
                break;
            case PostionStatus.Out2:
                if (GoOn())
                {
                    playerstatus = PostionStatus.Start2;
                }
                else
                {
                    playerstatus = PostionStatus.Start1;
                }
                PlayerMoveStep();
                break;
        }
    }

    bool GoOn()
    {
        // The engine's generator, so the clock-seeded System.Random made in the same tick by
        // ChangePlayer or for the table pick does not repeat this draw.
        return Random.Range(0, 2) > 0;
    }

    public enum StatusEffect
    {
        None,
        Poison,
        Slow,
        Mute
    }
}
