/*
 * Drives the client table view of a card game: it turns server notifications (hand lists, turn
 * changes, deck counts, seat lists, game state) into UI updates, and turns card clicks, card
 * drops, button presses and head clicks into calls on SanGuoManager.cmd.game. The local hand lives
 * in playercards, and UpdateSelfCard copies it into the fixed selfcard slots, so every change to
 * the hand is followed by that rebuild. NotifyGameTurn stores the turn type in playcardtype, which
 * the click and drop handlers later read to decide what request to send. Init must run first,
 * because it wires the listeners and names the slots that OnCardClick parses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameProtocolClient;


public class BoomCardGameMgr : MonoBehaviour
{
    /// <summary>
    /// Buttons whose GameObject names (gift, draw_btn, change_btn, play_btn, quit_btn) select the
    /// branch taken in OnButtonClick.
    /// </summary>
    public GameObject[] btns;
    public PlayerCardPrefab[] PlayerHeads; //玩家头像
    public CardPrefab[] selfcard; //玩家手中的牌
    public CardPrefab OutCard; //外面打出的牌
    public CardPrefab RemainCard; //公众牌
    public Text Tip; //描述内容
    public Text Percent; //展示剩余炸弹数
    public Text ChangeTip;
    /// <summary>
    /// Card ids of the local hand in display order; selfcard slot i shows entry i. Init, the server
    /// notification handlers and the Give branch of OnCardClick are the only code here that edits
    /// it.
    /// </summary>
    List<int> playercards = new List<int>(); //玩家手上的牌
    string content = "剩{0}张"; //剩余炸弹的信息展示
    string changecontent = "更换({0})";
    public Slider PercentSlider; //剩余百分比列表

    public GameObject[] DrawBtns;

    public int remainnum = 0; //剩余炸弹数量

    /// <summary>
    /// Sent as the second argument of every PlayCard request; this class never assigns it.
    /// </summary>
    public int boomidx = 0; //炸弹的索引值

    /// <summary>
    /// Starts as Ready and only NotifyGameState changes it; NotifyGameTurn animates the turn head
    /// and dial and opens own-turn actions only while it is Play.
    /// </summary>
    private RoomState roomState; //房间处于的状态

    /// <summary>
    /// Card ids with special handling: a drawn boomid is never added to the hand, a pulldownid card
    /// can be played only during a PullDown turn, and holding pulldownid or brokenid changes what
    /// the boom and broken panels are told.
    /// </summary>
    int boomid = 10001;
    int pulldownid = 10002;
    int brokenid = 10012;

    public GameObject TipPlane; //提示窗口
    public GameObject Change;
    public GameObject Draw;

    float scale = 1.2f; //卡牌选择上去的放大比例
    /// <summary>
    /// A selected card rises from y -360 to -345 by this amount.
    /// </summary>
    int limity = 15; //限制的位置高度
    int normalx = 48; //卡牌常态之下的间距
    /// <summary>
    /// Used by UpdateClickCardPostion, which widens the whole row from 48 to 72 while a card is
    /// selected.
    /// </summary>
    int clicklx = 72; //卡牌点击状态之下的间距
    /// <summary>
    /// Five head anchors; UpdataHeadPos maps each seat's offset from the local seat into this
    /// array, so entry 0 is where the local player's head goes.
    /// </summary>
    Vector3[] headpos = new Vector3[] { new Vector3(-221, -112, 0), new Vector3(-218, 267, 0), new Vector3(-77, 339, 0), new Vector3(61, 339, 0), new Vector3(218, 279, 0) }; //玩家头像左边列表

    [HideInInspector]
    public bool tipshow = false;
    int roomid;
    public int roomidx;
    /// <summary>
    /// Also used directly as an index into PlayerHeads, so seat numbers must match the order of the
    /// heads.
    /// </summary>
    [HideInInspector]
    public int playeridx; //玩家的座位编号
    /// <summary>
    /// Set by a plain numeric cast of the server turn type in NotifyGameTurn; OnHeadClick,
    /// OnCardClick, OnEndDrag and the play button read it.
    /// </summary>
    [HideInInspector]
    public PlayCardType playcardtype; //操作类型

    public enum RoomState { Ready, ChangeHand, Wait, Play, Finish }

    /// <summary>
    /// Member order matters because turn types arrive as numbers: 0 becomes Draw, 1 PullDown and so
    /// on up to 8 Broken.
    /// </summary>
    public enum PlayCardType { Draw, PullDown, AskFor, Give, Thinkback, Throw, Exchange, ChangeHand, Broken}

    public void Init()
    {
        foreach (var btn in btns)
        {
            EventTriggerListener.Get(btn.gameObject).onClick = OnButtonClick;
        }

        foreach (var card in selfcard)
        {
            EventTriggerListener.Get(card.gameObject).onClick = OnCardClick;
            EventTriggerListener.Get(card.gameObject).OnDragClick = OnCardDrag;
            EventTriggerListener.Get(card.gameObject).OnEndDragClick = OnEndDrag;
        }

        foreach (var head in PlayerHeads)
        {
            EventTriggerListener.Get(head.gameObject).onClick = OnHeadClick;  
        }

        // Fills the hand with the eleven ids 10001 to 10011 until a server message replaces the
        // list.
        for (int i = 0; i < 11; i++) //模拟11张卡牌
        {
            playercards.Add(i + 10001);
        }

        for (int i = 0; i < selfcard.Length; i++) //更新显示的卡牌
        {
            // OnCardClick reads the slot number back from this name, so the card_ prefix and the
            // single underscore must stay.
            selfcard[i].gameObject.name = "card_" + i; //用来标注编号
        }

        boomPlaneMgr.Init();
        boomCardTurnMgr.Init();
        xrayPlaneMgr.Init();
        redictPlaneMgr.Init();
        brokenPlaneMgr.Init();
        givePlaneMgr.Init();

        for (int i = 0; i < PlayerHeads.Length; i++)
        {
            PlayerHeads[i].Init();
        }
        // Lays out heads as if seat 1 were the local player until NotifyJoinPlayerInfo supplies
        // the real seat.
        UpdataHeadPos(1);
    }

    /// <summary>
    /// Rotates the table so seat idx sits at headpos[0] and the others follow in seat order. With
    /// five heads and idx 2: head 0 has offset -2 and goes to slot 3, head 1 to slot 4, head 2 to
    /// slot 0, head 3 to slot 1, head 4 to slot 2.
    /// </summary>
    public void UpdataHeadPos(int idx)
    {
        for (int i = 0; i < PlayerHeads.Length; i++)
        {
            PlayerHeads[i].transform.localPosition = headpos[getHeadPos(i - idx)]; //不同玩家头像列表位置各一致
        }
    }

    /// <summary>
    /// Wraps offsets -1 to -4 onto the end of headpos and returns 0 and positive offsets unchanged;
    /// only offsets from -4 to 4 fall inside the five entries, anything else is returned as is.
    /// </summary>
    public int getHeadPos(int idx) //获取玩家在左边列表中的编号，根据玩家索引值
    {
        if (idx == -1)
        {
            return headpos.Length - 1;
        }
        else if (idx == -2)
        {
            return headpos.Length - 2;
        }
        else if (idx == -3)
        {
            return headpos.Length - 3;
        }
        else if (idx == -4)
        {
            return headpos.Length - 4;
        }
        else
        {
            if (idx == 0)
            {
                return 0;
            }
            else
            {
                return idx;
            }
        }
    }

    /// <summary>
    /// Only heads that PlayerHeadShowSelect marked selectable respond. The click clears all marks
    /// and sends the head's _cardidx as target of the pending Throw, Exchange or AskFor action; any
    /// other playcardtype sends nothing.
    /// </summary>
    void OnHeadClick(GameObject go) //点击人头
    {
        PlayerCardPrefab head = go.GetComponent<PlayerCardPrefab>(); //找到组件
        if (head != null && head.select)
        {
            Debug.Log("OnHeadClick " + head._cardidx);
            PlayerHeadShowSelect(false); //全部隐藏选择
            if (playcardtype == PlayCardType.Throw) //投弹
            {
                SanGuoManager.cmd.game.PlayCardTarget(head._cardidx);
            }
            else if (playcardtype == PlayCardType.Exchange) //交换
            {
                SanGuoManager.cmd.game.PlayExchangeCard(head._cardidx);
            }
            else if (playcardtype == PlayCardType.AskFor) //请求
            {
                SanGuoManager.cmd.game.PlayAskForCard(head._cardidx);
            }
        }
    }

    /// <summary>
    /// Slot of the selected card, played by the play button; -1 while none is, as after the hand is
    /// rebuilt. A drag drop plays the dragged card itself.
    /// </summary>
    int index = -1;
    void OnCardClick(GameObject go) //选中卡牌
    {
        // A drag also ends in a click on the same object, so clicks are ignored while _drag is
        // set.
        if (_drag) return;
        Debug.Log("OnCardClick " + go.name);
        CardPrefab card = go.GetComponent<CardPrefab>(); //找到相应的组件
        string[] s = go.name.Split('_');
        // The slot number comes from the name set in Init, for example card_3 gives 3; it is
        // stored before the card is checked.
        index = int.Parse(s[1]);
        if (card != null && card._cardid != 0)
        {
            // During a Give turn a click hands the card over at once: the request is sent, the
            // card leaves the local hand without waiting for a reply, and the mode falls back to
            // Draw so the next click selects instead.
            if (playcardtype == PlayCardType.Give)
            {
                SanGuoManager.cmd.game.PlayGiveCard(card._cardid);
                playercards.Remove(card._cardid);
                UpdateSelfCard();
                playcardtype = PlayCardType.Draw;
                return;
            }

            SanGuoStruct.CardInfo cardInfo = SanGuoManager.instance.gamedata.getCardInfo(card._cardid); //获取卡牌信息
            Tip.text = cardInfo.desc; //提示名称设置

            if (tipshow)
            {
                TipPlane.SetActive(true);
            }

            // A scale above 1 marks the selected card; clicking it again rebuilds the row, which
            // also resets index to -1.
            if (go.transform.localScale.x > 1) //如果已经被放大，则执行缩小
            {
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, -360f, go.transform.localPosition.z);
                UpdateSelfCard(); //更新手牌列表
            }
            else //放大
            {
                // Respreads every slot at the wider spacing and resets all scales, so any
                // previously selected card is lowered before this one is raised.
                UpdateClickCardPostion(0);
                go.transform.localScale = new Vector3(scale, scale, scale);
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, -360 + limity, go.transform.localPosition.z); //限制位置
            }
        }
    }

    bool _drag = false;
    /// <summary>
    /// Moves the card with the pointer, writing the pointer's screen position straight to the world
    /// position, and sets _drag so the click handler ignores this gesture.
    /// </summary>
    void OnCardDrag(GameObject go, PointerEventData data) //拖拽卡牌
    {
        _drag = true;
        go.transform.position = data.position;
    }

    /// <summary>
    /// A drop counts as a play only inside local x 50 to 130 and y -60 to 70. Inside it, a
    /// pulldownid card is sent only during a PullDown turn and any other nonzero card always. The
    /// hand is rebuilt in every case, so the card snaps back to its slot until the server's
    /// PlayCard reply removes it.
    /// </summary>
    void OnEndDrag(GameObject go) //结束拖拽
    {
        Debug.Log(go.transform.localPosition);
        if(go.transform.localPosition.x >= 50 && go.transform.localPosition.x <= 130)
        {
            if(go.transform.localPosition.y >= -60 && go.transform.localPosition.y <= 70)
            {
                CardPrefab card = go.GetComponent<CardPrefab>(); //找到相应的组件
                if (card != null && card._cardid != 0)
                {
                    if(card._cardid == pulldownid && playcardtype == PlayCardType.PullDown)
                    {
                        SanGuoManager.cmd.game.PlayCard(card._cardid, boomidx); //告诉服务器打出手里面的卡牌
                    }else if(card._cardid != pulldownid)
                    {
                        SanGuoManager.cmd.game.PlayCard(card._cardid, boomidx);
                    }
                }
            }
        }
        UpdateSelfCard();
        _drag = false;
    }

    void OnButtonClick(GameObject go) //点击按钮
    {
        Debug.Log(go.name);
        switch (go.name)
        {
            case "gift":
                UpdateSelfCard();
                break;
            case "draw_btn": // 抽牌
                SanGuoManager.cmd.game.DrawCard();
                break;
            case "change_btn": //换牌
                SanGuoManager.cmd.game.ChangeHandCard();
                // Hidden right away; otherwise UpdateChangeTip hides it only when the countdown
                // runs out.
                Change.SetActive(false);
                break;
            case "play_btn": //使用卡牌
                // index is -1 after every rebuild, so the button needs a fresh selection; the same
                // pulldownid rule as a drop applies below.
                if (index < 0) //没有选中的卡牌
                {
                    break;
                }
                if (selfcard[index]._cardid == pulldownid && playcardtype == PlayCardType.PullDown)
                {
                    SanGuoManager.cmd.game.PlayCard(selfcard[index]._cardid, boomidx);
                }else if(selfcard[index]._cardid != pulldownid)
                {
                    SanGuoManager.cmd.game.PlayCard(selfcard[index]._cardid,boomidx);
                }
                break;
            case "quit_btn":
                SanGuoManager.cmd.game.QuitGame();
                break;
        }
    }

    /// <summary>
    /// Hides every slot, then shows one slot per hand entry centred near x 0: the row starts at
    /// (-Count)/2*48 with integer division, so five cards land at -96, -48, 0, 48, 96 and four at
    /// -96, -48, 0, 48. The hand must not hold more cards than selfcard has slots.
    /// </summary>
    public void UpdateSelfCard() //更新玩家手里面的牌
    {
        HideSelfCard(); //隐藏牌
        index = -1; //重排后没有选中的卡牌
        for (int i = 0; i < playercards.Count; i++)
        {
            selfcard[i].gameObject.SetActive(true); //显示牌
            selfcard[i].UpdateUI(playercards[i]);//更新信息
            selfcard[i].gameObject.transform.localScale = Vector3.one;
            selfcard[i].gameObject.transform.localPosition = new Vector3(-playercards.Count / 2 * normalx + (i * normalx), -360, selfcard[i].gameObject.transform.localPosition.z);

        }
    }
    public void HideSelfCard() //隐藏卡牌
    {
        for (int i = 0; i < selfcard.Length; i++)
        {
            selfcard[i].gameObject.SetActive(false);
        }
    }

    public void NotifyRemainCardInfo(SC_NotifyRemainCardInfo _buff) //剩余卡牌数量信息
    {
        remainnum = _buff.cardremain;
        UpdateRemainCard(_buff.cardremain);  //更新卡牌展示
        UpdateOutCard(_buff.cardshowid);  //更新从桌子上面抽取的卡片信息
    }

    /// <summary>
    /// Only a non-empty hand replaces playercards and starts the hand-change countdown; a missing
    /// or empty one leaves all slots hidden.
    /// </summary>
    public void NotifyGameStartInfo(SC_NotifyGameStartInfo _buff) //玩家开始之后，进入该房间的信息
    {
        HideSelfCard();
        if (_buff.selfcard != null && _buff.selfcard.Length > 0)
        {
            playercards.Clear();
            changettime = _buff.time;
            // Runs UpdateChangeTip immediately and then once a second.
            InvokeRepeating("UpdateChangeTip", 0, 1);
            for (int i = 0; i < _buff.selfcard.Length; i++)
            {
                playercards.Add(_buff.selfcard[i]);
            }
            UpdateSelfCard();
            Change.SetActive(true);

        }
    }

    int changettime;

    /// <summary>
    /// Shows the count before decrementing, so a time of 3 shows 3, 2, 1, 0 over four ticks; at -1
    /// it cancels itself and hides Change.
    /// </summary>
    void UpdateChangeTip()
    {
        ChangeTip.text = string.Format(changecontent, changettime + string.Empty);
        changettime--;
        if (changettime < 0)
        {
            CancelInvoke("UpdateChangeTip");
            Change.SetActive(false);
        }
    }

    /// <summary>
    /// Marks every head with _select, then overrides the local player's head with self, so the own
    /// head is a target only when self is true, as in a Throw turn.
    /// </summary>
    public void PlayerHeadShowSelect(bool _select, bool self = false) //更新头像列表的选择显示情况
    {
        for(int i = 0; i < PlayerHeads.Length; i++)
        {
            PlayerHeads[i].ShowSelect(_select);
        }
        PlayerHeads[playeridx].ShowSelect(self); //自己
    }

    public void PlayerHeadHideScale() //更新头像取消放大情况
    {
        for (int i = 0; i < PlayerHeads.Length; i++)
        {
            PlayerHeads[i].HideScale();
        }
    }
    /// <summary>
    /// Fills heads in list order and takes playeridx from the entry whose playerid matches the
    /// local role, then rotates the layout around that seat; an empty list keeps the previous
    /// playeridx.
    /// </summary>
    public void NotifyJoinPlayerInfo(SC_NotifyJoinPlayerInfo _buff)
    {
        if(_buff.playerCardlist != null && _buff.playerCardlist.Length > 0)
        {
            for (int i = 0; i < _buff.playerCardlist.Length; i++) //更新玩家卡牌列表
            {
                PlayerHeads[i].UpdateUI(_buff.playerCardlist[i]);
                //找到自己的索引值
                if(_buff.playerCardlist[i].playerid == SanGuoManager.instance.dataMgr.sgDataRole.playerid)
                {
                    playeridx = _buff.playerCardlist[i].idx;
                }
            }
        }
        UpdataHeadPos(playeridx); //更新头像列表显示
    }
    /// <summary>
    /// Same refresh as NotifyJoinPlayerInfo, with the list length written to the trace log.
    /// </summary>
    public void NotifyPlayCard(SC_NotifyPlayCard _buff) //通知使用卡片
    {
        if(_buff.playerCardlist != null && _buff.playerCardlist.Length > 0)
        {
            SanGuoManager.instance.traceMgr.Log("length " + _buff.playerCardlist.Length);
            for (int i = 0; i < _buff.playerCardlist.Length; i++) //更新玩家卡牌列表
            {
                PlayerHeads[i].UpdateUI(_buff.playerCardlist[i]);
                //找到自己的索引值
                if (_buff.playerCardlist[i].playerid == SanGuoManager.instance.dataMgr.sgDataRole.playerid)
                {
                    playeridx = _buff.playerCardlist[i].idx;
                }
            }
        }
        UpdataHeadPos(playeridx); //更新头像列表显示
    }

    /// <summary>
    /// Clears highlights and panels left from the previous turn, then sets tipshow by whether the
    /// turn belongs to someone else. A type 8 turn opens the broken panel in any room state: others
    /// get the round and whether this hand holds brokenid, the acting player sees their own cards.
    /// The rest runs only on the local player's own turn in the Play state.
    /// </summary>
    public void NotifyGameTurn(SC_NotifyGameTurn _buff)
    {
        PlayerHeadHideScale(); //先隐藏所有头像中的放大状态
        PlayerHeadShowSelect(false); //先隐藏头像中的选中情况
        brokenPlaneMgr.Close();
        givePlaneMgr.Close();
        if (roomState == RoomState.Play)
        {
            // The second argument is true only for PullDown-type turns.
            PlayerHeads[_buff.trunidx].ShowScale(_buff.time, _buff.truntype == 1); //指定头像列表中的头像放大
            boomCardTurnMgr.TurnOnShow(_buff.trunon); //转盘图动画开始
        }
        boomPlaneMgr.Close();
        Draw.SetActive(false);

        if (_buff.trunidx != playeridx)
        {
            tipshow = true ;
        }
        else
        {
            tipshow = false;
        }

        if (_buff.truntype == 8) //闯关
        {
            if (_buff.trunidx != playeridx)
            {
                brokenPlaneMgr.Show();
                brokenPlaneMgr.UpdateUI(_buff.round, CheckBroKenCard());
            }
            else
            {
                brokenPlaneMgr.Show();
                brokenPlaneMgr.ShowSelfCard();
            }
        }
        

        if(roomState == RoomState.Play && _buff.trunidx == playeridx) //游戏状态处于播放状态，且玩家自身轮到操作
        {
            TipPlane.SetActive(false);
            playcardtype = (PlayCardType)_buff.truntype; //操作类型
            if (_buff.truntype == 0) //抽牌阶段
            {
                
                if(_buff.trunidx == playeridx)
                {
                    Draw.SetActive(true);
                }else
                {
                    Draw.SetActive(false);
                }
            }
            else if (_buff.truntype == 1) //防爆阶段
            {
                // The boom panel is told whether the hand holds a pulldownid card.
                boomPlaneMgr.Show(CheckPullDownCard());
            }
            else if (_buff.truntype == 4) //透视
            {
                boomPlaneMgr.OpenPullDown(); //透视问题卡
            }
            else if (_buff.truntype == 3) //赠送
            {
                givePlaneMgr.Show();
            }
            else if (_buff.truntype == 2) //请求
            {
                // AskFor and Exchange offer only other players as targets; Throw below also offers
                // the local player.
                PlayerHeadShowSelect(true);
            }
            else if (_buff.truntype == 6) //交换
            {
                PlayerHeadShowSelect(true);
            }
            else if (_buff.truntype == 5) //投弹
            {
                PlayerHeadShowSelect(true,true);
            }
            else if(_buff.truntype == 8) //闯关
            {
                if (_buff.trunidx != playeridx)
                {
                    brokenPlaneMgr.Show();
                    brokenPlaneMgr.UpdateUI(_buff.round, CheckBroKenCard());
                }
                else
                {
                    brokenPlaneMgr.Show();
                    brokenPlaneMgr.ShowSelfCard();
                }
            }

        }
    }

    public void NotifyPlayRredictCard(SC_NotifyPlayRredictCard _buff) //预知卡，展示出当前的卡牌
    {
        redictPlaneMgr.UpdateUI(_buff.cardidx);
    }

    public void GameOver(SC_GameOver _buff) //游戏结束
    {
        boomCardResultMgr.GameOver(_buff);
    }

    /// <summary>
    /// Clears the hand even when the message carries no cards, so an empty message leaves an empty
    /// row.
    /// </summary>
    public void NotifyGamePlayerInfo(SC_NotifyGamePlayerInfo _buff) //发牌环节
    {
        playercards.Clear();
        if(_buff.selfcard != null && _buff.selfcard.Length > 0)
        {
            for (int i = 0; i < _buff.selfcard.Length; i++)
            {
                playercards.Add(_buff.selfcard[i]);
            }
        }
        UpdateSelfCard(); //更新牌堆内容
    }

    public void NotifyPlayXrayCard(SC_NotifyPlayXrayCard _buff) //透视卡牌，展示出玩家的手牌
    {
        xrayPlaneMgr.UpdateUI(_buff.cards); //更新其他玩家手里面的卡牌信息
    }

    /// <summary>
    /// State 1 opens the hand-change view and 3 starts play; any other value changes nothing.
    /// </summary>
    public void NotifyGameState(SC_NotifyGameState _buff)
    {
        if(_buff.state == 1) //换牌界面
        {
            Change.SetActive(true);
            roomState = RoomState.ChangeHand;
        }else if(_buff.state == 3) //游戏阶段
        {
            Change.SetActive(false);
            roomState = RoomState.Play;
        }
    }

    /// <summary>
    /// Replaces the hand like NotifyGamePlayerInfo; the rebuild also clears the selection.
    /// </summary>
    public void ChangeHandCard(SC_ChangeHandCard _buff) //更换手牌
    {
        playercards.Clear();
        if(_buff.playercards != null && _buff.playercards.Length > 0)
        {
            for(int i = 0; i < _buff.playercards.Length;i++)
            {
                playercards.Add(_buff.playercards[i]);
            }
        }
        UpdateSelfCard();
    }

    public void DrawCard(SC_DrawCard _buff) //抽牌动作
    {
        // A drawn boomid card never enters the hand, and no rebuild happens.
        if(_buff.cardid == boomid)
        {
            return;
        }
        playercards.Add(_buff.cardid);
        UpdateSelfCard();
    }

    //检查卡片里面是否存在问题卡
    public bool CheckPullDownCard()
    {
        if (playercards.Contains(pulldownid))
        {
            return true;
        }
        return false;
    }

    public bool CheckBroKenCard() //检查是否存在闯关成功卡
    {
        if (playercards.Contains(brokenid))
        {
            return true;
        }
        return false;
    }

    public void ShowBoomPlane() //展示炸弹卡牌
    {
        boomPlaneMgr.Show(CheckPullDownCard()); //提示中去除一个问题卡的索引值
    }

    public void PlayCard(SC_PlayCard _buff) //更新手里面的卡牌信息
    {
        // A play the server refused (result not 0) leaves the card in the hand, as the server keeps it.
        if (_buff.result != 0)
        {
            return;
        }
        // List.Remove drops only the first copy of the id, so a duplicate of the same card stays
        // in the hand.
        playercards.Remove(_buff.cardid); //通过卡牌的唯一索引值，来删除元素
        UpdateSelfCard();
    }
    /// <summary>
    /// Lays out every slot, hidden ones included, with 72 spacing around the same start formula as
    /// UpdateSelfCard; five cards start at -144.
    /// </summary>
    public void UpdateClickCardPostion(int index) //更新点击卡牌选中后的位置
    {
        for (int i = 0; i < selfcard.Length; i++)
        {
            selfcard[i].gameObject.transform.localPosition = new Vector3(-playercards.Count / 2 * clicklx + (i * clicklx), -360, selfcard[i].gameObject.transform.localPosition.z);
            selfcard[i].gameObject.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Resets the result screen, turn dial and broken panel left from a previous round.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        Draw.SetActive(false);
        boomCardResultMgr.Close(); //游戏结果终结
        boomCardTurnMgr.Close();
        brokenPlaneMgr.Close();
    }
    public void Close()
    {
        gameObject.SetActive(false);
        Draw.SetActive(false);
        boomCardTurnMgr.Close(); //游戏转盘终结
    }

    /// <summary>
    /// The slider gets 4 divided by the remaining count, and the label shows the slider's value
    /// rounded up as a percentage: 12 cards give about 0.333 and 34%, 20 give 0.2 and 20%.
    /// </summary>
    public void UpdateRemainCard(int count)
    {
        RemainCard.Name.text = string.Format(content, count + string.Empty); //更新剩余卡牌信息
        PercentSlider.value = 4.0f/count;
        int b = Mathf.CeilToInt(PercentSlider.value * 100);
        Percent.text = b + "%";
    }

    public void UpdateOutCard(int cardid)
    {
        OutCard.UpdateUI(cardid); //更新从牌堆里面摸到的卡牌结果
    }

    public bool CheckHandCard() //检查手牌
    {
        return false;
    }

    int boomnum = 4;

    public BoomPlaneMgr boomPlaneMgr;
    public BoomCardTurnMgr boomCardTurnMgr;
    public XrayPlaneMgr xrayPlaneMgr;
    public RredictPlaneMgr redictPlaneMgr;
    public BoomCardResultMgr boomCardResultMgr;
    public BrokenPlaneMgr brokenPlaneMgr;
    public GivePlaneMgr givePlaneMgr;
}
