/*
 * Stands in for the game's message handler in the protocol tests, so that a test can see which
 * callbacks parseMessage reached and with what data. Every override here appends one entry to
 * Calls, keyed by its own method name, and does nothing more. Tests build a fresh handler, call
 * parseMessage once on a frame, then check the number of entries, the key, and the fields of the
 * message cast back from Value.
 */
using System.Collections.Generic;
using GameProtocolClient;

namespace Game.Tests
{
    /// <summary>Records each callback that parseMessage reaches, by name, with its message.</summary>
    public class RecordingHandler : MessageHandler
    {
        /// <summary>
        /// Holds one entry per callback in the order reached, and is never cleared, so each test
        /// uses a new handler to count from zero.
        /// </summary>
        public List<KeyValuePair<string, object>> Calls = new List<KeyValuePair<string, object>>();
        /// <summary>
        /// Stores the message object it was given, so a test can cast Value back to that callback's
        /// concrete type.
        /// </summary>
        void Got(string name, object message) { Calls.Add(new KeyValuePair<string, object>(name, message)); }

        /// <summary>
        /// No override uses session (the tests pass null) or calls base, so recording is the only
        /// effect a callback has during a test.
        /// </summary>
        public override void onSessionHB(object session, SESSION_HB message) { Got("onSessionHB", message); }
        public override void onSC_SESSION_OPEN(object session, SC_SESSION_OPEN message) { Got("onSC_SESSION_OPEN", message); }
        public override void onSC_NOTIFY(object session, SC_NOTIFY message) { Got("onSC_NOTIFY", message); }
        public override void onSC_SESSION_CLOSE(object session, SC_SESSION_CLOSE message) { Got("onSC_SESSION_CLOSE", message); }
        public override void onSC_CheckProtocol(object session, SC_CheckProtocol message) { Got("onSC_CheckProtocol", message); }
        public override void onSC_Login(object session, SC_Login message) { Got("onSC_Login", message); }
        public override void onSC_Register(object session, SC_Register message) { Got("onSC_Register", message); }
        /// <summary>
        /// ParseMessageDecodesLoginInfoBlockAndReachesCallback expects exactly one entry with this
        /// key and reads host, port and reslist from its message.
        /// </summary>
        public override void onSC_QuickLogin(object session, SC_QuickLogin message) { Got("onSC_QuickLogin", message); }
        public override void onSC_BillBoard(object session, SC_BillBoard message) { Got("onSC_BillBoard", message); }
        public override void onSC_PlayerInfo(object session, SC_PlayerInfo message) { Got("onSC_PlayerInfo", message); }
        public override void onSC_NotifyCurrencyChange(object session, SC_NotifyCurrencyChange message) { Got("onSC_NotifyCurrencyChange", message); }
        public override void onSC_PlayerChangeName(object session, SC_PlayerChangeName message) { Got("onSC_PlayerChangeName", message); }
        public override void onSC_PlayerChangeIcon(object session, SC_PlayerChangeIcon message) { Got("onSC_PlayerChangeIcon", message); }
        public override void onSC_PlayerChat(object session, SC_PlayerChat message) { Got("onSC_PlayerChat", message); }
        public override void onSC_PlayerChatList(object session, SC_PlayerChatList message) { Got("onSC_PlayerChatList", message); }
        public override void onSC_PlayerNotifyChat(object session, SC_PlayerNotifyChat message) { Got("onSC_PlayerNotifyChat", message); }
        public override void onSC_ApplyCDK(object session, SC_ApplyCDK message) { Got("onSC_ApplyCDK", message); }
        public override void onSC_NewMailNotify(object session, SC_NewMailNotify message) { Got("onSC_NewMailNotify", message); }
        public override void onSC_MailList(object session, SC_MailList message) { Got("onSC_MailList", message); }
        public override void onSC_ReadMail(object session, SC_ReadMail message) { Got("onSC_ReadMail", message); }
        public override void onSC_GetMailAttachment(object session, SC_GetMailAttachment message) { Got("onSC_GetMailAttachment", message); }
        public override void onSC_DeleteMail(object session, SC_DeleteMail message) { Got("onSC_DeleteMail", message); }
        public override void onSC_PlayerSignInfo(object session, SC_PlayerSignInfo message) { Got("onSC_PlayerSignInfo", message); }
        public override void onSC_PlayerSign(object session, SC_PlayerSign message) { Got("onSC_PlayerSign", message); }
        public override void onSC_PlayerItemList(object session, SC_PlayerItemList message) { Got("onSC_PlayerItemList", message); }
        public override void onSC_PlayerStageList(object session, SC_PlayerStageList message) { Got("onSC_PlayerStageList", message); }
        public override void onSC_NotifyStageList(object session, SC_NotifyStageList message) { Got("onSC_NotifyStageList", message); }
        public override void onSC_PlayerEquipList(object session, SC_PlayerEquipList message) { Got("onSC_PlayerEquipList", message); }
        public override void onSC_PlayerUseItem(object session, SC_PlayerUseItem message) { Got("onSC_PlayerUseItem", message); }
        /// <summary>
        /// Like the rest, this just records; any effect the real handler would have on the
        /// connection does not happen here.
        /// </summary>
        public override void onSC_KickPlayer(object session, SC_KickPlayer message) { Got("onSC_KickPlayer", message); }
        public override void onSC_PlayerItemChange(object session, SC_PlayerItemChange message) { Got("onSC_PlayerItemChange", message); }
        public override void onSC_JoinRoom(object session, SC_JoinRoom message) { Got("onSC_JoinRoom", message); }
        public override void onSC_QuitRoom(object session, SC_QuitRoom message) { Got("onSC_QuitRoom", message); }
        public override void onSC_ChangeHandCard(object session, SC_ChangeHandCard message) { Got("onSC_ChangeHandCard", message); }
        public override void onSC_PlayCard(object session, SC_PlayCard message) { Got("onSC_PlayCard", message); }
        public override void onSC_PlayCardTarget(object session, SC_PlayCardTarget message) { Got("onSC_PlayCardTarget", message); }
        public override void onSC_PlayAskForCard(object session, SC_PlayAskForCard message) { Got("onSC_PlayAskForCard", message); }
        public override void onSC_PlayGiveCard(object session, SC_PlayGiveCard message) { Got("onSC_PlayGiveCard", message); }
        public override void onSC_PlayExchangeCard(object session, SC_PlayExchangeCard message) { Got("onSC_PlayExchangeCard", message); }
        public override void onSC_DrawCard(object session, SC_DrawCard message) { Got("onSC_DrawCard", message); }
        public override void onSC_GameStart(object session, SC_GameStart message) { Got("onSC_GameStart", message); }
        public override void onSC_NotifyJoinPlayerInfo(object session, SC_NotifyJoinPlayerInfo message) { Got("onSC_NotifyJoinPlayerInfo", message); }
        /// <summary>
        /// ParseMessageDecodesPlayerAndCardArrays reads playerCardlist and selfcard from the
        /// message recorded here.
        /// </summary>
        public override void onSC_NotifyGameStartInfo(object session, SC_NotifyGameStartInfo message) { Got("onSC_NotifyGameStartInfo", message); }
        public override void onSC_NotifyGamePlayerInfo(object session, SC_NotifyGamePlayerInfo message) { Got("onSC_NotifyGamePlayerInfo", message); }
        public override void onSC_NotifyRemainCardInfo(object session, SC_NotifyRemainCardInfo message) { Got("onSC_NotifyRemainCardInfo", message); }
        public override void onSC_NotifyGameTurn(object session, SC_NotifyGameTurn message) { Got("onSC_NotifyGameTurn", message); }
        public override void onSC_NotifyGameState(object session, SC_NotifyGameState message) { Got("onSC_NotifyGameState", message); }
        public override void onSC_NotifyPlayCard(object session, SC_NotifyPlayCard message) { Got("onSC_NotifyPlayCard", message); }
        public override void onSC_NotifyPlayXrayCard(object session, SC_NotifyPlayXrayCard message) { Got("onSC_NotifyPlayXrayCard", message); }
        public override void onSC_NotifyPlayRredictCard(object session, SC_NotifyPlayRredictCard message) { Got("onSC_NotifyPlayRredictCard", message); }
        /// <summary>
        /// The key strings must match the method names exactly, because the tests compare
        /// Calls[i].Key with literal names such as "onSC_QuickLogin".
        /// </summary>
        public override void onSC_GameOver(object session, SC_GameOver message) { Got("onSC_GameOver", message); }
    }
}
