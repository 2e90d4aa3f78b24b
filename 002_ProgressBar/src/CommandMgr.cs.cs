/*
 * Sends client requests and handles server replies for the card game. Each request method builds a
 * CS_ message, fills its fields and hands it to SendCmd from CommandBase. Each Rt method takes the
 * matching SC_ reply and passes it on to a manager reached through SanGuoManager.instance, often
 * only when result is 0. Login is chained: the session-open reply starts QuickLogin, and a
 * successful quick-login reply calls LoginSuccess.
 */
using GameProtocolClient;
using static GameStructs;
using UnityEngine;

public class CommandGame : CommandBase
{
	public CommandGame()
	{

	}

	public override void Init()
	{

	}


    public void SessionOpen()
    {
        CS_SESSION_OPEN mCSBuff = new CS_SESSION_OPEN();
        SendCmd(mCSBuff);
    }
    public void RtSessionOpen(SC_SESSION_OPEN _buff)
	{
        Debug.Log("RtSessionOpen");
        // The session-open reply starts the quick login directly, so nothing else has to call
        // QuickLogin after SessionOpen.
        QuickLogin();
    }

    public void QuickLogin()
    {
        CS_QuickLogin mCSBuff = new CS_QuickLogin();
        // The device id and the quick-login id are both taken from SanGuoManager at the moment of
        // sending.
        mCSBuff.deviceId = SanGuoManager.instance.GetDeviceId();
        mCSBuff.useInfoId = SanGuoManager.instance.GetQuick();
        SendCmd(mCSBuff);
    }
    public void RtQuickLogin(SC_QuickLogin _buff)
	{
        Debug.Log("RtQuickLogin");
        // Only result 0 counts as success. Any other value is only logged, and login does not
        // proceed.
        if (_buff.result == 0)
		{
            SanGuoManager.instance.LoginSuccess();
        }
	}
    public void RtLogin(SC_Login _buff)
    {
        Debug.Log("RtLogin");
    }

    public void Playerinfo()
    {
        CS_PlayerInfo mCSBuff = new CS_PlayerInfo();
        SendCmd(mCSBuff);
    }
    public void RtPlayerinfo(SC_PlayerInfo _buff)
	{
        Debug.Log("RtPlayerinfo");
        if (_buff.result == 0)
		{
            // Copies the account id, icon, player id, gold, silver and name into SGDataRole; every
            // other role field keeps its current value.
            SanGuoManager.instance.dataMgr.sgDataRole.SaveRoleInfo(_buff);
        }
	}

    public void JoinRoom(int _hardtype)
    {
        CS_JoinRoom mCSBuff = new CS_JoinRoom();
        // The difficulty passed in is sent in the message's type field.
        mCSBuff.type = _hardtype;
        SendCmd(mCSBuff);
    }
    public void RtJoinRoom(SC_JoinRoom _buff)
    {
        Debug.Log("RtJoinRoom " + _buff.result);
        if (_buff.result == 0)
        {
            // On success only the waiting UI is refreshed; on failure the result is logged and
            // nothing else changes.
            SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcWaitMgr.UpdateWaitUI();
        }
    }


    public void QuitGame()
    {
        CS_QuitRoom mCSBuff = new CS_QuitRoom();
        SendCmd(mCSBuff);
    }
    public void RtQuitGame(SC_QuitRoom _buff)
    {
        if (_buff.result == 0)
        {
             // The player leaves the waiting room only when the server reports result 0.
             SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.QuitWaitRoom();
        }
    }

    public void DrawCard()
    {
        CS_DrawCard mCSBuff = new CS_DrawCard();
        SendCmd(mCSBuff);
    }
    public void RtDrawCard(SC_DrawCard _buff)
    {
        Debug.Log("RtDrawCard");
        if (_buff.result == 0)
        {
            // The drawn card reaches the game manager only on success.
            SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.DrawCard(_buff);
        }
    }

    public void PlayCard(int _cardid,int _boomidx,int targetidx=-1)
    {
        CS_PlayCard mCSBuff = new CS_PlayCard();
        // _cardid goes in the cardid field and _boomidx in the idx field.
        mCSBuff.cardid = _cardid;
        mCSBuff.idx = _boomidx;
        SendCmd(mCSBuff);
    }
    //引爆牌
    public void PlayPullDown(int _boomidx)
    {
        CS_PlayPullDown mCSBuff = new CS_PlayPullDown();
        // Sends the index chosen for the detonation.
        mCSBuff.boomidx =_boomidx;
        SendCmd(mCSBuff);
    }
    //选择牌玩家目标
    public void PlayCardTarget(int targetidx)
    {
        CS_PlayCardTarget mCSBuff = new CS_PlayCardTarget();
        mCSBuff.targetidx = targetidx;
        SendCmd(mCSBuff);
    }
    //索要牌
    public void PlayAskForCard(int targetidx)
    {
        CS_PlayAskForCard mCSBuff = new CS_PlayAskForCard();
        mCSBuff.targetidx = targetidx;
        SendCmd(mCSBuff);
    }
    //选择交给对方的牌类型
    public void PlayGiveCard(int _cardid)
    {
        CS_PlayGiveCard mCSBuff = new CS_PlayGiveCard();
        mCSBuff.cardid = _cardid;
        SendCmd(mCSBuff);
    }
    //交换牌
    public void PlayExchangeCard(int targetidx)
    {
        CS_PlayExchangeCard mCSBuff = new CS_PlayExchangeCard();
        // The chosen player index is sent in the playeridx field.
        mCSBuff.playeridx = targetidx;
        SendCmd(mCSBuff);
    }
    /// <summary>
    /// The exchange, ask, target and give replies below are only logged and do not change any
    /// state.
    /// </summary>
    public void RtPlayExchangeCard(SC_PlayExchangeCard _buff)
    {
        Debug.Log("RtPlayExchangeCard");
    }
    public void RtPlayAskForCard(SC_PlayAskForCard _buff)
    {
        Debug.Log("RtPlayAskForCard");
    }
    public void RtPlayCardTarget(SC_PlayCardTarget _buff)
    {
        Debug.Log("RtPlayCardTarget");
    }
    public void RtPlayGiveCard(SC_PlayGiveCard _buff)
    {
        Debug.Log("RtPlayGiveCard");
    }
    public void RtPlayCard(SC_PlayCard _buff)
    {
        Debug.Log("RtPlayCard");
        // Unlike RtDrawCard, this reply is forwarded without checking result.
        SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.PlayCard(_buff);
    }
   

    public void ChangeHandCard()
    {
        CS_ChangeHandCard mCSBuff = new CS_ChangeHandCard();
        SendCmd(mCSBuff);
    }
    public void RtChangeHandCard(SC_ChangeHandCard _buff)
    {
        Debug.Log("RtChangeHandCard");
        // The reply is forwarded without checking result.
        SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.ChangeHandCard(_buff);
    }

    public void RtNotifyGameState(SC_NotifyGameState _buff)
    {
        Debug.Log("RtNotifyGameState");
        SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.NotifyGameState(_buff);
    }
    public void RtNotifyGameTurn(SC_NotifyGameTurn _buff)
    {
        // truntype is cast to BoomCardGameMgr.PlayCardType only so the log shows its name; the raw
        // value is what gets forwarded.
        Debug.Log("RtNotifyGameTurn " + (BoomCardGameMgr.PlayCardType)_buff.truntype + " "+ _buff.trunidx+ " "+ _buff.time);
        SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.NotifyGameTurn(_buff);
    }
    public void RtNotifyGameStartInfo(SC_NotifyGameStartInfo _buff)
    {
        Debug.Log("RtNotifyGameStartInfo");
        SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.NotifyGameStartInfo(_buff);
    }
    public void RtNotifyPlayCard(SC_NotifyPlayCard _buff)
    {
        Debug.Log("RtNotifyPlayCard");
        SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.NotifyPlayCard(_buff);
    }
    public void RtGameStart(SC_GameStart _buff)
    {
        Debug.Log("RtGameStart");
        // The start of a game goes to mainCityGamePlayerManager itself, whereas the other game
        // notices go to its bcGameMgr.
        SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.GameStart();
    }
    public void RtGameOver(SC_GameOver _buff)
    {
        Debug.Log("RtGameOver");
        SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.GameOver(_buff);
    }
    public void RtNotifyJoinPlayerInfo(SC_NotifyJoinPlayerInfo _buff)
    {
        Debug.Log("RtNotifyJoinPlayerInfo");
        SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.NotifyJoinPlayerInfo(_buff);
    }
    public void RtNotifyRemainCardInfo(SC_NotifyRemainCardInfo _buff)
    {
        Debug.Log("RtNotifyRemainCardInfo");
        SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.NotifyRemainCardInfo(_buff);
    }
    public void RtNotifyPlayXrayCard(SC_NotifyPlayXrayCard _buff)
    {
        Debug.Log("RtNotifyPlayXrayCard");
        SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.NotifyPlayXrayCard(_buff);
    }
    public void RtNotifyPlayRredictCard(SC_NotifyPlayRredictCard _buff)
    {
        Debug.Log("RtNotifyPlayRredictCard");
        SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.NotifyPlayRredictCard(_buff);
    }
    public void RtNotifyGamePlayerInfo(SC_NotifyGamePlayerInfo _buff)
    {
        Debug.Log("RtNotifyJoinPlayerInfo");
        SanGuoManager.instance.mainCityManager.mainCityGamePlayerManager.bcGameMgr.NotifyGamePlayerInfo(_buff);
    }
}
