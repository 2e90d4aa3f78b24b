/*
 * Turns server messages into queued commands and later hands them to the game command handler.
 * Each filled onSC_* override wraps its message in an ArrayList and passes it to
 * MethodViewResponse. That method prefixes command 3 and a sub-command name and enqueues the list
 * on a synchronized queue. CheckParamQueue, driven through NetCallbackMgr, drains what was queued
 * when it is called, strips the two header entries and calls SanGuoManager.cmd.Analytical with the
 * rest. Init must run before any handler or CheckParamQueue, since both use _paramQueue.
 */
using System;
using System.Collections;
using GameProtocolClient;
using SteamDWDLL;

/// <summary>
/// The onSC_* methods override MessageHandler callbacks; NetCallbackMgr.ParseMessage feeds frames
/// to this object through the inherited parseMessage.
/// </summary>
public class NetCallBack : MessageHandler {

    /// <summary>
    /// Holds one ArrayList per received message in the form [command id, sub-command, message]; it
    /// stays null until Init runs.
    /// </summary>
    public Queue _paramQueue;

    public void Init()
    {
        // The Synchronized wrapper serialises each single Enqueue, Dequeue and Clear call, so the
        // producing handlers and CheckParamQueue do not interleave inside one queue operation.
        _paramQueue = Queue.Synchronized(new Queue());
    }

    public void Clear()
    {
        // Drops every queued message without dispatching it; calling this before Init throws,
        // because the queue does not exist yet.
        _paramQueue.Clear();
    }
    /// <summary>
    /// Mutates the caller's list in place: for onSC_Login the list [message] becomes [3, "RtLogin",
    /// message] before it is queued. CheckParamQueue relies on this layout, reading the int at
    /// index 0 and the string at index 1.
    /// </summary>
    void MethodViewResponse(int _cmd, string _subCmd, ArrayList list)
    {
        list.Insert(0, _cmd);
        list.Insert(1, _subCmd);
        _paramQueue.Enqueue(list);
    }

    public void CheckParamQueue()
    {
        // Locking the wrapper makes two CheckParamQueue calls run one after the other, so one
        // snapshot is never dispatched twice.
        lock (_paramQueue)
        {
            if (_paramQueue.Count > 0)
            {
                // Works on a snapshot. Items enqueued while the loop runs are not in arr and stay
                // queued for the next call, because the loop dequeues exactly arr.Length entries
                // from the front.
                Array arr = _paramQueue.ToArray();
                foreach (ArrayList tempArray in arr)
                {
                    // Copies the entry so the header removal below leaves the queued list
                    // untouched.
                    ArrayList _params = new ArrayList(tempArray);
                    // An entry whose first slot is null is skipped but still dequeued below.
                    if (_params[0] != null)
                    {
                        int _scmd = (int)_params[0];
                        _params.RemoveAt(0);
                        string _subCmd = (string)_params[0];
                        _params.RemoveAt(0);
                        // Everything after the two header entries becomes the argument array; a
                        // list holding only the header yields null, not an empty array.
                        object[] paramArray = _params.Count > 0 ? _params.ToArray() : null;

                        // If no command handler exists yet, the message is lost, since it is
                        // dequeued either way.
                        if (SanGuoManager.cmd != null)
                            SanGuoManager.cmd.Analytical(_scmd, _subCmd, paramArray);
                    }
                    // Removes the front item, which is the one just handled, keeping queue and
                    // snapshot in step. An exception from Analytical ends the loop before this
                    // line, so that entry stays at the front and is dispatched again on the next
                    // call.
                    _paramQueue.Dequeue();
                }
            }
        }

    }//CheckParamQueue end

    #region

    /// <summary>
    /// Overrides with empty bodies receive the message and drop it; nothing is queued for these
    /// types, so the command side never sees them.
    /// </summary>
    public override void onSC_CheckProtocol(object session, SC_CheckProtocol message)
    {
    }

    public override void onSC_ApplyCDK(object session, SC_ApplyCDK message)
    {
    }

    public override void onSC_BillBoard(object session, SC_BillBoard message)
    {
    }

    public override void onSC_DeleteMail(object session, SC_DeleteMail message)
    {
    }

    public override void onSC_GetMailAttachment(object session, SC_GetMailAttachment message)
    {
    }

    /// <summary>
    /// Every filled handler follows this pattern with command id 3 and its own sub-command, here
    /// RtJoinRoom, so Analytical receives (3, "RtJoinRoom", [message]).
    /// </summary>
    public override void onSC_JoinRoom(object session, SC_JoinRoom message)
    {
        int _scmd = 3;
        string _subCmd = "RtJoinRoom";
        ArrayList list = new ArrayList();
        list.Add(message);


        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSC_KickPlayer(object session, SC_KickPlayer message)
    {
    }

    /// <summary>
    /// Login and quick login results are queued under separate names, RtLogin and RtQuickLogin, so
    /// the command side can tell them apart.
    /// </summary>
    public override void onSC_Login(object session, SC_Login message)
    {
        int _scmd = 3;
        string _subCmd = "RtLogin";
        ArrayList list = new ArrayList();

        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSC_MailList(object session, SC_MailList message)
    {
    }

    public override void onSC_NewMailNotify(object session, SC_NewMailNotify message)
    {
    }

    public override void onSC_NOTIFY(object session, SC_NOTIFY message)
    {
    }

    public override void onSC_PlayerChangeIcon(object session, SC_PlayerChangeIcon message)
    {
    }

    public override void onSC_PlayerChangeName(object session, SC_PlayerChangeName message)
    {
    }

    public override void onSC_PlayerChat(object session, SC_PlayerChat message)
    {
    }

    public override void onSC_PlayerChatList(object session, SC_PlayerChatList message)
    {
    }

    /// <summary>
    /// The sub-command RtPlayerinfo, with a lowercase i, is the exact key Analytical receives, so
    /// anything matching on it must use that case.
    /// </summary>
    public override void onSC_PlayerInfo(object session, SC_PlayerInfo message)
    {
        int _scmd = 3;
        string _subCmd = "RtPlayerinfo";
        ArrayList list = new ArrayList();

        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSC_PlayerItemChange(object session, SC_PlayerItemChange message)
    {
    }

    public override void onSC_PlayerItemList(object session, SC_PlayerItemList message)
    {
    }

    public override void onSC_PlayerNotifyChat(object session, SC_PlayerNotifyChat message)
    {
    }

    public override void onSC_PlayerSign(object session, SC_PlayerSign message)
    {
    }

    public override void onSC_PlayerSignInfo(object session, SC_PlayerSignInfo message)
    {
    }

    public override void onSC_PlayerUseItem(object session, SC_PlayerUseItem message)
    {
    }

    public override void onSC_QuickLogin(object session, SC_QuickLogin message)
    {
        int _scmd = 3;
        string _subCmd = "RtQuickLogin";
        ArrayList list = new ArrayList();
        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSC_ReadMail(object session, SC_ReadMail message)
    {
    }

    public override void onSC_Register(object session, SC_Register message)
    {
    }

    public override void onSC_SESSION_CLOSE(object session, SC_SESSION_CLOSE message)
    {
    }

    /// <summary>
    /// Session open is queued like any game message, so its effect waits until the next
    /// CheckParamQueue call rather than running as soon as it arrives.
    /// </summary>
    public override void onSC_SESSION_OPEN(object session, SC_SESSION_OPEN message)
    {
        int _scmd = 3;
        string _subCmd = "RtSessionOpen";
        ArrayList list = new ArrayList();

        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSessionHB(object session, SESSION_HB message)
    {
    }

    public override void onSC_PlayerStageList(object session, SC_PlayerStageList message)
    {
        int _scmd = 3;
        string _subCmd = "RtPlayerStageList";
        ArrayList list = new ArrayList();

        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSC_NotifyCurrencyChange(object session, SC_NotifyCurrencyChange message)
    {
    }

    public override void onSC_NotifyStageList(object session, SC_NotifyStageList message)
    {
    }

    public override void onSC_PlayerEquipList(object session, SC_PlayerEquipList message)
    {
    }

    /// <summary>
    /// The game-flow notifications from here on all share command 3 and differ only in the
    /// sub-command, so routing on the receiving side rests entirely on the string.
    /// </summary>
    public override void onSC_NotifyGameTurn(object session, SC_NotifyGameTurn message)
    {
        int _scmd = 3;
        string _subCmd = "RtNotifyGameTurn";
        ArrayList list = new ArrayList();
        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSC_NotifyPlayCard(object session, SC_NotifyPlayCard message)
    {
        int _scmd = 3;
        string _subCmd = "RtNotifyPlayCard";
        ArrayList list = new ArrayList();
        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    /// <summary>
    /// Handlers using _list and those using list behave the same; only the local name differs.
    /// </summary>
    public override void onSC_NotifyRemainCardInfo(object session, SC_NotifyRemainCardInfo message)
    {
        int _scmd = 3;
        string _subCmd = "RtNotifyRemainCardInfo";
        ArrayList _list = new ArrayList();
        _list.Add(message);
        MethodViewResponse(_scmd, _subCmd, _list);
    }

    public override void onSC_NotifyJoinPlayerInfo(object session, SC_NotifyJoinPlayerInfo message)
    {
        int _scmd = 3;
        string _subCmd = "RtNotifyJoinPlayerInfo";
        ArrayList _list = new ArrayList();
        _list.Add(message);
        MethodViewResponse(_scmd, _subCmd, _list);
    }

    public override void onSC_NotifyGameStartInfo(object session, SC_NotifyGameStartInfo message)
    {
        int _scmd = 3;
        string _subCmd = "RtNotifyGameStartInfo";
        ArrayList list = new ArrayList();
        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSC_NotifyGameState(object session, SC_NotifyGameState message)
    {
        int _scmd = 3;
        string _subCmd = "RtNotifyGameState";
        ArrayList list = new ArrayList();
        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSC_PlayAskForCard(object session, SC_PlayAskForCard message)
    {
        int _scmd = 3;
        string _subCmd = "RtPlayAskForCard";
        ArrayList _list = new ArrayList();
        _list.Add(message);
        MethodViewResponse(_scmd, _subCmd, _list);
    }

    public override void onSC_PlayCardTarget(object session, SC_PlayCardTarget message)
    {
        int _scmd = 3;
        string _subCmd = "RtPlayCardTarget";
        ArrayList _list = new ArrayList();
        _list.Add(message);
        MethodViewResponse(_scmd, _subCmd, _list);
    }

    public override void onSC_PlayGiveCard(object session, SC_PlayGiveCard message)
    {
        int _scmd = 3;
        string _subCmd = "RtPlayGiveCard";
        ArrayList list = new ArrayList();
        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSC_PlayCard(object session, SC_PlayCard message)
    {
        int _scmd = 3;
        string _subCmd = "RtPlayCard";
        ArrayList list = new ArrayList();
        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    /// <summary>
    /// Room quit is queued under RtQuitGame rather than a name built from the message type, so the
    /// command side must match that string.
    /// </summary>
    public override void onSC_QuitRoom(object session, SC_QuitRoom message)
    {
        int _scmd = 3;
        string _subCmd = "RtQuitGame";
        ArrayList list = new ArrayList();
        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSC_DrawCard(object session, SC_DrawCard message)
    {
        int _scmd = 3;
        string _subCmd = "RtDrawCard";
        ArrayList _list = new ArrayList();
        _list.Add(message);
        MethodViewResponse(_scmd, _subCmd, _list);
    }

    public override void onSC_GameOver(object session, SC_GameOver message)
    {
        int _scmd = 3;
        string _subCmd = "RtGameOver";
        ArrayList list = new ArrayList();
        list.Add(message);
        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSC_GameStart(object session, SC_GameStart message)
    {
        int _scmd = 3;
        string _subCmd = "RtGameStart";
        ArrayList list = new ArrayList();
        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSC_ChangeHandCard(object session, SC_ChangeHandCard message)
    {
        int _scmd = 3;
        string _subCmd = "RtChangeHandCard";
        ArrayList list = new ArrayList();
        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    /// <summary>
    /// The sub-command reproduces the message type's spelling, RtNotifyPlayRredictCard, exactly;
    /// that string is the match key.
    /// </summary>
    public override void onSC_NotifyPlayRredictCard(object session, SC_NotifyPlayRredictCard message)
    {
        int _scmd = 3;
        string _subCmd = "RtNotifyPlayRredictCard";
        ArrayList list = new ArrayList();
        list.Add(message);

        MethodViewResponse(_scmd, _subCmd, list);
    }

    public override void onSC_NotifyPlayXrayCard(object session, SC_NotifyPlayXrayCard message)
    {
        int _scmd = 3;
        string _subCmd = "RtNotifyPlayXrayCard";
        ArrayList _list = new ArrayList();
        _list.Add(message);
        MethodViewResponse(_scmd, _subCmd, _list);
    }

    public override void onSC_NotifyGamePlayerInfo(object session, SC_NotifyGamePlayerInfo message)
    {
        int _scmd = 3;
        string _subCmd = "RtNotifyGamePlayerInfo";
        ArrayList _list = new ArrayList();
        _list.Add(message);
        MethodViewResponse(_scmd, _subCmd, _list);
    }

    public override void onSC_PlayExchangeCard(object session, SC_PlayExchangeCard message)
    {
        int _scmd = 3;
        string _subCmd = "RtPlayExchangeCard";
        ArrayList _list = new ArrayList();
        _list.Add(message);
        MethodViewResponse(_scmd, _subCmd, _list);
    }
    #endregion
}
