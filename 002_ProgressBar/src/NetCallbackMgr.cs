/*
 * Gates a single NetCallBack behind a phase value: ParseMessage and CheckParamQueue forward to it
 * only in the GAME phase. Init creates and initialises the handler, enters GAME, and registers
 * CheckParamQueue with NetMgr so that NetMgr.Run drains the queue.
 */
using SteamDWDLL;
using UnityEngine;

public class NetCallbackMgr
{
	NetCallBack game;
    /// <summary>
    /// Defaults to NULL, the first member, so before Init both forwarding methods do nothing and
    /// the still-null game is never touched.
    /// </summary>
    NetCallbackDef.CallbacPhase phase;

    public void Init()
    {
        game = new NetCallBack();
        game.Init();

        phase = NetCallbackDef.CallbacPhase.GAME;
    
        SanGuoManager.instance.netMgr.NetCallbakCheckParamQueueFun = CheckParamQueue;
    }

    void Clear()
    {
        phase = NetCallbackDef.CallbacPhase.NULL;
    }

    #region send message
    public void ConnectSuccess()
    {
    }

    #endregion



    public void ParseMessage(object _session, OutStream _stream)
    {
        if (phase == NetCallbackDef.CallbacPhase.GAME)
            game.parseMessage(_session, _stream);
    }

    public void CheckParamQueue()
    {
        if(phase == NetCallbackDef.CallbacPhase.GAME)
        {
            game.CheckParamQueue();
        }
    }

    public bool IsConnect()
    {
        if (phase != NetCallbackDef.CallbacPhase.NULL)
            return true;
        return false;
    }

    public bool IsConnectLogin()
    {
        if (phase != NetCallbackDef.CallbacPhase.LOGIN)
            return true;
        return false;
    }

    public bool IsConnectGame()
    {
        if (phase != NetCallbackDef.CallbacPhase.GAME)
            return true;
        return false;
    }
}
