/*
 * Decodes server-to-client game messages from a SteamDWDLL.OutStream, encodes client-to-server
 * requests into an InStream, and routes decoded messages to callbacks. Each SC_ class reads its
 * public fields in its constructor, in a fixed wire order. Each CS_ class writes its fields in
 * write() and reports its id through getProtocol(), and SESSION_HB does both.
 * MessageHandler.parseMessage reads a length and a protocol id from the head of a buffer. It then
 * has the matching SC_ constructor consume the body and passes the result, with the caller's
 * session object, to the abstract callback that a subclass implements.
 */
using VALBEZA;
using SteamDWDLL;
namespace GameProtocolClient
{
	/// <summary>
	/// Reply to a targeted card play, read as four ints in the order result, cardid, idx,
	/// targetidx. Nothing but position tells these fields apart, so the sender must write them in
	/// exactly this order.
	/// </summary>
	public class SC_PlayCardTarget : SteamDWDLL.IReadMessage
	{
		public int result; // out
		public int cardid; // out
		public int idx; // out
		public int targetidx; // out
		/// <summary>
		/// Consumes four ints from the stream's current position, so after construction the stream
		/// sits at whatever follows this message.
		/// </summary>
		public SC_PlayCardTarget(SteamDWDLL.OutStream buffer)
		{
			result = buffer.ReadInt();
			cardid = buffer.ReadInt();
			idx = buffer.ReadInt();
			targetidx = buffer.ReadInt();
		}
	}
	/// <summary>
	/// Request carrying one int. Its id 310 equals Protocol.CS_PLAYPULLDOWN, and Protocol defines
	/// no SC_ reply id paired with it.
	/// </summary>
	public class CS_PlayPullDown : SteamDWDLL.IWriteMessage
	{
		public int boomidx; // in
		public void write(SteamDWDLL.InStream buffer)
		{
			buffer.WriteInt(boomidx);
		}
		/// <summary>
		/// Returned as a literal rather than as Protocol.CS_PLAYPULLDOWN, so a change to that
		/// constant must be repeated here by hand; the same holds for every getProtocol in this
		/// file.
		/// </summary>
		public short getProtocol()
		{
			return 310;
		}
	}
	public class CS_PlayAskForCard : SteamDWDLL.IWriteMessage
	{
		public int targetidx; // in
		public void write(SteamDWDLL.InStream buffer)
		{
			buffer.WriteInt(targetidx);
		}
		public short getProtocol()
		{
			return 311;
		}
	}
	/// <summary>
	/// Holds the same four ints as SC_PlayCardTarget, but reads idx before cardid, so the two
	/// layouts are not interchangeable.
	/// </summary>
	public class SC_PlayAskForCard : SteamDWDLL.IReadMessage
	{
		public int result; // out
		public int idx; // out
		public int cardid; // out
		public int targetidx; // out
		public SC_PlayAskForCard(SteamDWDLL.OutStream buffer)
		{
			result = buffer.ReadInt();
			idx = buffer.ReadInt();
			cardid = buffer.ReadInt();
			targetidx = buffer.ReadInt();
		}
	}
	/// <summary>
	/// Writes cardid then cardidx; SC_PlayGiveCard reads result first and then these two in the
	/// same order.
	/// </summary>
	public class CS_PlayGiveCard : SteamDWDLL.IWriteMessage
	{
		public int cardid; // in
		public int cardidx; // in
		public void write(SteamDWDLL.InStream buffer)
		{
			buffer.WriteInt(cardid);
			buffer.WriteInt(cardidx);
		}
		public short getProtocol()
		{
			return 313;
		}
	}
	public class SC_PlayGiveCard : SteamDWDLL.IReadMessage
	{
		public int result; // out
		public int cardid; // out
		public int cardidx; // out
		public SC_PlayGiveCard(SteamDWDLL.OutStream buffer)
		{
			result = buffer.ReadInt();
			cardid = buffer.ReadInt();
			cardidx = buffer.ReadInt();
		}
	}
	/// <summary>
	/// Sends a single player index; SC_PlayExchangeCard returns it after result.
	/// </summary>
	public class CS_PlayExchangeCard : SteamDWDLL.IWriteMessage
	{
		public int playeridx; // in
		public void write(SteamDWDLL.InStream buffer)
		{
			buffer.WriteInt(playeridx);
		}
		public short getProtocol()
		{
			return 315;
		}
	}
	public class SC_PlayExchangeCard : SteamDWDLL.IReadMessage
	{
		public int result; // out
		public int playeridx; // out
		public SC_PlayExchangeCard(SteamDWDLL.OutStream buffer)
		{
			result = buffer.ReadInt();
			playeridx = buffer.ReadInt();
		}
	}
	/// <summary>
	/// Carries no payload: write() adds nothing, so only the frame for id 317 is sent.
	/// </summary>
	public class CS_DrawCard : SteamDWDLL.IWriteMessage
	{
		public void write(SteamDWDLL.InStream buffer)
		{
		}
		public short getProtocol()
		{
			return 317;
		}
	}
	/// <summary>
	/// Reply to CS_DrawCard: result, then the id of the drawn card.
	/// </summary>
	public class SC_DrawCard : SteamDWDLL.IReadMessage
	{
		public int result; // out
		public int cardid; // out
		public SC_DrawCard(SteamDWDLL.OutStream buffer)
		{
			result = buffer.ReadInt();
			cardid = buffer.ReadInt();
		}
	}
	/// <summary>
	/// Sends roomid then readytime; SC_GameStart returns the same two values after result, and
	/// CS_GameOver uses this identical layout under id 330.
	/// </summary>
	public class CS_GameStart : SteamDWDLL.IWriteMessage
	{
		public int roomid; // in
		public int readytime; // in
		public void write(SteamDWDLL.InStream buffer)
		{
			buffer.WriteInt(roomid);
			buffer.WriteInt(readytime);
		}
		public short getProtocol()
		{
			return 319;
		}
	}
	/// <summary>
	/// Like every SC_ reply in this file, starts with result; the SC_Notify classes start with
	/// roomid instead.
	/// </summary>
	public class SC_GameStart : SteamDWDLL.IReadMessage
	{
		public int result; // out
		public int roomid; // out
		public int readytime; // out
		public SC_GameStart(SteamDWDLL.OutStream buffer)
		{
			result = buffer.ReadInt();
			roomid = buffer.ReadInt();
			readytime = buffer.ReadInt();
		}
	}
	/// <summary>
	/// Lists are length-prefixed: a short count, followed by that many entries, each decoded in
	/// PlayerCardInfo field order.
	/// </summary>
	public class SC_NotifyJoinPlayerInfo : SteamDWDLL.IReadMessage
	{
		public int roomid; // out
		public PlayerCardInfo[] playerCardlist; // out
		public SC_NotifyJoinPlayerInfo(SteamDWDLL.OutStream buffer)
		{
			roomid = buffer.ReadInt();
			// The count is a signed short, so a list holds at most 32767 entries. Zero yields an
			// empty array, and a negative value makes the array allocation throw OverflowException
			// before any entry is read.
			short playerCardlistCount = buffer.ReadShort();
			playerCardlist = new PlayerCardInfo[playerCardlistCount];
			for (short i = 0; i < playerCardlistCount; i++)
			{
				// Each slot is allocated before its fields are set, because a new array holds only
				// nulls. Example: a count of 2 means 14 ReadInt calls and 2 ReadString calls
				// before the loop ends.
				playerCardlist[i] = new PlayerCardInfo();
				playerCardlist[i].playerid = buffer.ReadInt();
				playerCardlist[i].name = buffer.ReadString();
				playerCardlist[i].finish = buffer.ReadInt();
				playerCardlist[i].online = buffer.ReadInt();
				playerCardlist[i].type = buffer.ReadInt();
				playerCardlist[i].icon = buffer.ReadInt();
				playerCardlist[i].cardnum = buffer.ReadInt();
				playerCardlist[i].idx = buffer.ReadInt();
			}
		}
	}
	/// <summary>
	/// Holds two lists back to back: players, then the local hand as bare ints. The second count
	/// can only be located after every player entry has been consumed, so the two loops must stay
	/// in this order.
	/// </summary>
	public class SC_NotifyGameStartInfo : SteamDWDLL.IReadMessage
	{
		public int roomid; // out
		public int time; // out
		public PlayerCardInfo[] playerCardlist; // out
		public int[] selfcard; // out
		public SC_NotifyGameStartInfo(SteamDWDLL.OutStream buffer)
		{
			roomid = buffer.ReadInt();
			time = buffer.ReadInt();
			short playerCardlistCount = buffer.ReadShort();
			playerCardlist = new PlayerCardInfo[playerCardlistCount];
			for (short i = 0; i < playerCardlistCount; i++)
			{
				playerCardlist[i] = new PlayerCardInfo();
				playerCardlist[i].playerid = buffer.ReadInt();
				playerCardlist[i].name = buffer.ReadString();
				playerCardlist[i].finish = buffer.ReadInt();
				playerCardlist[i].online = buffer.ReadInt();
				playerCardlist[i].type = buffer.ReadInt();
				playerCardlist[i].icon = buffer.ReadInt();
				playerCardlist[i].cardnum = buffer.ReadInt();
				playerCardlist[i].idx = buffer.ReadInt();
			}
			// Same short-prefix rule as the player list; for example, a count of 5 reads five card
			// ids into selfcard[0] through selfcard[4].
			short selfcardCount = buffer.ReadShort();
			selfcard = new int[selfcardCount];
			for (short i = 0; i < selfcardCount; i++)
			{
				selfcard[i] = buffer.ReadInt();
			}
		}
	}
	/// <summary>
	/// Carries only the hand part of SC_NotifyGameStartInfo: roomid, then a short-counted int list.
	/// </summary>
	public class SC_NotifyGamePlayerInfo : SteamDWDLL.IReadMessage
	{
		public int roomid; // out
		public int[] selfcard; // out
		public SC_NotifyGamePlayerInfo(SteamDWDLL.OutStream buffer)
		{
			roomid = buffer.ReadInt();
			short selfcardCount = buffer.ReadShort();
			selfcard = new int[selfcardCount];
			for (short i = 0; i < selfcardCount; i++)
			{
				selfcard[i] = buffer.ReadInt();
			}
		}
	}
	/// <summary>
	/// Three ints, no list; the message has a fixed size.
	/// </summary>
	public class SC_NotifyRemainCardInfo : SteamDWDLL.IReadMessage
	{
		public int roomid; // out
		public int cardremain; // out
		public int cardshowid; // out
		public SC_NotifyRemainCardInfo(SteamDWDLL.OutStream buffer)
		{
			roomid = buffer.ReadInt();
			cardremain = buffer.ReadInt();
			cardshowid = buffer.ReadInt();
		}
	}
	/// <summary>
	/// Six ints, read in declared order.
	/// </summary>
	public class SC_NotifyGameTurn : SteamDWDLL.IReadMessage
	{
		public int roomid; // out
		public int trunidx; // out
		public int trunon; // out
		public int truntype; // out
		public int round; // out
		public int time; // out
		public SC_NotifyGameTurn(SteamDWDLL.OutStream buffer)
		{
			roomid = buffer.ReadInt();
			trunidx = buffer.ReadInt();
			trunon = buffer.ReadInt();
			truntype = buffer.ReadInt();
			round = buffer.ReadInt();
			time = buffer.ReadInt();
		}
	}
	public class SC_NotifyGameState : SteamDWDLL.IReadMessage
	{
		public int roomid; // out
		public int state; // out
		public SC_NotifyGameState(SteamDWDLL.OutStream buffer)
		{
			roomid = buffer.ReadInt();
			state = buffer.ReadInt();
		}
	}
	/// <summary>
	/// The player list comes first, then cardid and cardtarget. The two trailing ints can only be
	/// reached after the variable-length list has been fully read.
	/// </summary>
	public class SC_NotifyPlayCard : SteamDWDLL.IReadMessage
	{
		public int roomid; // out
		public PlayerCardInfo[] playerCardlist; // out
		public int cardid; // out
		public int cardtarget; // out
		public SC_NotifyPlayCard(SteamDWDLL.OutStream buffer)
		{
			roomid = buffer.ReadInt();
			short playerCardlistCount = buffer.ReadShort();
			playerCardlist = new PlayerCardInfo[playerCardlistCount];
			for (short i = 0; i < playerCardlistCount; i++)
			{
				playerCardlist[i] = new PlayerCardInfo();
				playerCardlist[i].playerid = buffer.ReadInt();
				playerCardlist[i].name = buffer.ReadString();
				playerCardlist[i].finish = buffer.ReadInt();
				playerCardlist[i].online = buffer.ReadInt();
				playerCardlist[i].type = buffer.ReadInt();
				playerCardlist[i].icon = buffer.ReadInt();
				playerCardlist[i].cardnum = buffer.ReadInt();
				playerCardlist[i].idx = buffer.ReadInt();
			}
			cardid = buffer.ReadInt();
			cardtarget = buffer.ReadInt();
		}
	}
	/// <summary>
	/// A variable-length int list after roomid, using the same short-count rule as selfcard.
	/// </summary>
	public class SC_NotifyPlayXrayCard : SteamDWDLL.IReadMessage
	{
		public int roomid; // out
		public int[] cards; // out
		public SC_NotifyPlayXrayCard(SteamDWDLL.OutStream buffer)
		{
			roomid = buffer.ReadInt();
			short cardsCount = buffer.ReadShort();
			cards = new int[cardsCount];
			for (short i = 0; i < cardsCount; i++)
			{
				cards[i] = buffer.ReadInt();
			}
		}
	}
	public class SC_NotifyPlayRredictCard : SteamDWDLL.IReadMessage
	{
		public int roomid; // out
		public int cardidx; // out
		public SC_NotifyPlayRredictCard(SteamDWDLL.OutStream buffer)
		{
			roomid = buffer.ReadInt();
			cardidx = buffer.ReadInt();
		}
	}
	/// <summary>
	/// Same two-int layout as CS_GameStart; only the id differs.
	/// </summary>
	public class CS_GameOver : SteamDWDLL.IWriteMessage
	{
		public int roomid; // in
		public int readytime; // in
		public void write(SteamDWDLL.InStream buffer)
		{
			buffer.WriteInt(roomid);
			buffer.WriteInt(readytime);
		}
		public short getProtocol()
		{
			return 330;
		}
	}
	/// <summary>
	/// Six ints after nothing but result's own position; silver, rank and sharetype are read last,
	/// so adding a field before them shifts all three.
	/// </summary>
	public class SC_GameOver : SteamDWDLL.IReadMessage
	{
		public int result; // out
		public int roomid; // out
		public int time; // out
		public int silver; // out
		public int rank; // out
		public int sharetype; // out
		public SC_GameOver(SteamDWDLL.OutStream buffer)
		{
			result = buffer.ReadInt();
			roomid = buffer.ReadInt();
			time = buffer.ReadInt();
			silver = buffer.ReadInt();
			rank = buffer.ReadInt();
			sharetype = buffer.ReadInt();
		}
	}
	/// <summary>
	/// Heartbeat that both directions use under id 235, carrying one long timestamp read with
	/// ReadLong and written with WriteLong. Its only constructor takes a stream, so there is no
	/// parameterless way to create one and an instance comes from decoding.
	/// </summary>
	public class SESSION_HB : SteamDWDLL.IWriteMessage, SteamDWDLL.IReadMessage
	{
		public long timestamp;
		public SESSION_HB(SteamDWDLL.OutStream buffer)
		{
			timestamp = buffer.ReadLong();
		}
		public void write(SteamDWDLL.InStream buffer)
		{
			buffer.WriteLong(timestamp);
		}
		public short getProtocol()
		{
			return 235;
		}
	}

	/// <summary>
	/// Base class for a client's message sink. A subclass must override every on... callback, even
	/// for messages it ignores, because all of them are abstract. Each callback receives the
	/// session object unchanged from parseMessage; this class never inspects it.
	/// </summary>
	public abstract class MessageHandler {
		public abstract void onSessionHB(object session, SESSION_HB message);

		public abstract void onSC_SESSION_OPEN(object session, SC_SESSION_OPEN message);

		public abstract void onSC_NOTIFY(object session, SC_NOTIFY message);

		public abstract void onSC_SESSION_CLOSE(object session, SC_SESSION_CLOSE message);

		public abstract void onSC_CheckProtocol(object session, SC_CheckProtocol message);

		public abstract void onSC_Login(object session, SC_Login message);

		public abstract void onSC_Register(object session, SC_Register message);

		public abstract void onSC_QuickLogin(object session, SC_QuickLogin message);

		public abstract void onSC_BillBoard(object session, SC_BillBoard message);

		public abstract void onSC_PlayerInfo(object session, SC_PlayerInfo message);

		public abstract void onSC_NotifyCurrencyChange(object session, SC_NotifyCurrencyChange message);

		public abstract void onSC_PlayerChangeName(object session, SC_PlayerChangeName message);

		public abstract void onSC_PlayerChangeIcon(object session, SC_PlayerChangeIcon message);

		public abstract void onSC_PlayerChat(object session, SC_PlayerChat message);

		public abstract void onSC_PlayerChatList(object session, SC_PlayerChatList message);

		public abstract void onSC_PlayerNotifyChat(object session, SC_PlayerNotifyChat message);

		public abstract void onSC_ApplyCDK(object session, SC_ApplyCDK message);

		public abstract void onSC_NewMailNotify(object session, SC_NewMailNotify message);

		public abstract void onSC_MailList(object session, SC_MailList message);

		public abstract void onSC_ReadMail(object session, SC_ReadMail message);

		public abstract void onSC_GetMailAttachment(object session, SC_GetMailAttachment message);

		public abstract void onSC_DeleteMail(object session, SC_DeleteMail message);

		public abstract void onSC_PlayerSignInfo(object session, SC_PlayerSignInfo message);

		public abstract void onSC_PlayerSign(object session, SC_PlayerSign message);

		public abstract void onSC_PlayerItemList(object session, SC_PlayerItemList message);

		public abstract void onSC_PlayerStageList(object session, SC_PlayerStageList message);

		public abstract void onSC_NotifyStageList(object session, SC_NotifyStageList message);

		public abstract void onSC_PlayerEquipList(object session, SC_PlayerEquipList message);

		public abstract void onSC_PlayerUseItem(object session, SC_PlayerUseItem message);

		public abstract void onSC_KickPlayer(object session, SC_KickPlayer message);

		public abstract void onSC_PlayerItemChange(object session, SC_PlayerItemChange message);

		public abstract void onSC_JoinRoom(object session, SC_JoinRoom message);

		public abstract void onSC_QuitRoom(object session, SC_QuitRoom message);

		public abstract void onSC_ChangeHandCard(object session, SC_ChangeHandCard message);

		public abstract void onSC_PlayCard(object session, SC_PlayCard message);

		public abstract void onSC_PlayCardTarget(object session, SC_PlayCardTarget message);

		public abstract void onSC_PlayAskForCard(object session, SC_PlayAskForCard message);

		public abstract void onSC_PlayGiveCard(object session, SC_PlayGiveCard message);

		public abstract void onSC_PlayExchangeCard(object session, SC_PlayExchangeCard message);

		public abstract void onSC_DrawCard(object session, SC_DrawCard message);

		public abstract void onSC_GameStart(object session, SC_GameStart message);

		public abstract void onSC_NotifyJoinPlayerInfo(object session, SC_NotifyJoinPlayerInfo message);

		public abstract void onSC_NotifyGameStartInfo(object session, SC_NotifyGameStartInfo message);

		public abstract void onSC_NotifyGamePlayerInfo(object session, SC_NotifyGamePlayerInfo message);

		public abstract void onSC_NotifyRemainCardInfo(object session, SC_NotifyRemainCardInfo message);

		public abstract void onSC_NotifyGameTurn(object session, SC_NotifyGameTurn message);

		public abstract void onSC_NotifyGameState(object session, SC_NotifyGameState message);

		public abstract void onSC_NotifyPlayCard(object session, SC_NotifyPlayCard message);

		public abstract void onSC_NotifyPlayXrayCard(object session, SC_NotifyPlayXrayCard message);

		public abstract void onSC_NotifyPlayRredictCard(object session, SC_NotifyPlayRredictCard message);

		public abstract void onSC_GameOver(object session, SC_GameOver message);


		/// <summary>
		/// Expects the buffer to be positioned at the start of a frame: an int length, a short
		/// protocol id, then the body. It reads the header, switches on the id, constructs the SC_
		/// object (which reads the body) and calls the callback synchronously, so the callback
		/// finishes before parseMessage returns.
		/// </summary>
		public void parseMessage(object session, SteamDWDLL.OutStream buffer)
		{
			// The length must still be read even though its value is discarded; without this call,
			// the id would be read from the length's position.
			int length = buffer.ReadInt(); // not used
			short ProtocolId = buffer.ReadShort();
			// Case labels need compile-time constants, so the Protocol members must stay const,
			// and two SC ids with equal values would not compile. An id with no case, such as any
			// CS_ id, matches nothing: no callback fires and the body is left unread in the
			// buffer.
			switch (ProtocolId) {
				// SESSION_HB is the one id here shared by both directions, so an incoming
				// heartbeat is decoded with the same class that sends one.
				case Protocol.SESSION_HB: {
					onSessionHB(session, new SESSION_HB(buffer));
					break;
				}
				case Protocol.SC_SESSION_OPEN: {
					onSC_SESSION_OPEN(session, new SC_SESSION_OPEN(buffer));
					break;
				}
				case Protocol.SC_NOTIFY: {
					onSC_NOTIFY(session, new SC_NOTIFY(buffer));
					break;
				}
				case Protocol.SC_SESSION_CLOSE: {
					onSC_SESSION_CLOSE(session, new SC_SESSION_CLOSE(buffer));
					break;
				}
				case Protocol.SC_CHECKPROTOCOL: {
					onSC_CheckProtocol(session, new SC_CheckProtocol(buffer));
					break;
				}
				case Protocol.SC_LOGIN: {
					onSC_Login(session, new SC_Login(buffer));
					break;
				}
				case Protocol.SC_REGISTER: {
					onSC_Register(session, new SC_Register(buffer));
					break;
				}
				case Protocol.SC_QUICKLOGIN: {
					onSC_QuickLogin(session, new SC_QuickLogin(buffer));
					break;
				}
				case Protocol.SC_BILLBOARD: {
					onSC_BillBoard(session, new SC_BillBoard(buffer));
					break;
				}
				case Protocol.SC_PLAYERINFO: {
					onSC_PlayerInfo(session, new SC_PlayerInfo(buffer));
					break;
				}
				case Protocol.SC_NOTIFYCURRENCYCHANGE: {
					onSC_NotifyCurrencyChange(session, new SC_NotifyCurrencyChange(buffer));
					break;
				}
				case Protocol.SC_PLAYERCHANGENAME: {
					onSC_PlayerChangeName(session, new SC_PlayerChangeName(buffer));
					break;
				}
				case Protocol.SC_PLAYERCHANGEICON: {
					onSC_PlayerChangeIcon(session, new SC_PlayerChangeIcon(buffer));
					break;
				}
				case Protocol.SC_PLAYERCHAT: {
					onSC_PlayerChat(session, new SC_PlayerChat(buffer));
					break;
				}
				case Protocol.SC_PLAYERCHATLIST: {
					onSC_PlayerChatList(session, new SC_PlayerChatList(buffer));
					break;
				}
				case Protocol.SC_PLAYERNOTIFYCHAT: {
					onSC_PlayerNotifyChat(session, new SC_PlayerNotifyChat(buffer));
					break;
				}
				case Protocol.SC_APPLYCDK: {
					onSC_ApplyCDK(session, new SC_ApplyCDK(buffer));
					break;
				}
				case Protocol.SC_NEWMAILNOTIFY: {
					onSC_NewMailNotify(session, new SC_NewMailNotify(buffer));
					break;
				}
				case Protocol.SC_MAILLIST: {
					onSC_MailList(session, new SC_MailList(buffer));
					break;
				}
				case Protocol.SC_READMAIL: {
					onSC_ReadMail(session, new SC_ReadMail(buffer));
					break;
				}
				case Protocol.SC_GETMAILATTACHMENT: {
					onSC_GetMailAttachment(session, new SC_GetMailAttachment(buffer));
					break;
				}
				case Protocol.SC_DELETEMAIL: {
					onSC_DeleteMail(session, new SC_DeleteMail(buffer));
					break;
				}
				case Protocol.SC_PLAYERSIGNINFO: {
					onSC_PlayerSignInfo(session, new SC_PlayerSignInfo(buffer));
					break;
				}
				case Protocol.SC_PLAYERSIGN: {
					onSC_PlayerSign(session, new SC_PlayerSign(buffer));
					break;
				}
				case Protocol.SC_PLAYERITEMLIST: {
					onSC_PlayerItemList(session, new SC_PlayerItemList(buffer));
					break;
				}
				case Protocol.SC_PLAYERSTAGELIST: {
					onSC_PlayerStageList(session, new SC_PlayerStageList(buffer));
					break;
				}
				case Protocol.SC_NOTIFYSTAGELIST: {
					onSC_NotifyStageList(session, new SC_NotifyStageList(buffer));
					break;
				}
				case Protocol.SC_PLAYEREQUIPLIST: {
					onSC_PlayerEquipList(session, new SC_PlayerEquipList(buffer));
					break;
				}
				case Protocol.SC_PLAYERUSEITEM: {
					onSC_PlayerUseItem(session, new SC_PlayerUseItem(buffer));
					break;
				}
				case Protocol.SC_KICKPLAYER: {
					onSC_KickPlayer(session, new SC_KickPlayer(buffer));
					break;
				}
				case Protocol.SC_PLAYERITEMCHANGE: {
					onSC_PlayerItemChange(session, new SC_PlayerItemChange(buffer));
					break;
				}
				case Protocol.SC_JOINROOM: {
					onSC_JoinRoom(session, new SC_JoinRoom(buffer));
					break;
				}
				case Protocol.SC_QUITROOM: {
					onSC_QuitRoom(session, new SC_QuitRoom(buffer));
					break;
				}
				case Protocol.SC_CHANGEHANDCARD: {
					onSC_ChangeHandCard(session, new SC_ChangeHandCard(buffer));
					break;
				}
				case Protocol.SC_PLAYCARD: {
					onSC_PlayCard(session, new SC_PlayCard(buffer));
					break;
				}
				// From here on, messages are decoded by the classes above; changing a field order
				// there changes what these callbacks receive.
				case Protocol.SC_PLAYCARDTARGET: {
					onSC_PlayCardTarget(session, new SC_PlayCardTarget(buffer));
					break;
				}
				case Protocol.SC_PLAYASKFORCARD: {
					onSC_PlayAskForCard(session, new SC_PlayAskForCard(buffer));
					break;
				}
				case Protocol.SC_PLAYGIVECARD: {
					onSC_PlayGiveCard(session, new SC_PlayGiveCard(buffer));
					break;
				}
				case Protocol.SC_PLAYEXCHANGECARD: {
					onSC_PlayExchangeCard(session, new SC_PlayExchangeCard(buffer));
					break;
				}
				case Protocol.SC_DRAWCARD: {
					onSC_DrawCard(session, new SC_DrawCard(buffer));
					break;
				}
				case Protocol.SC_GAMESTART: {
					onSC_GameStart(session, new SC_GameStart(buffer));
					break;
				}
				// Notification ids from here to SC_NOTIFYPLAYRREDICTCARD have no CS_ counterpart
				// in Protocol, but they are dispatched exactly like replies.
				case Protocol.SC_NOTIFYJOINPLAYERINFO: {
					onSC_NotifyJoinPlayerInfo(session, new SC_NotifyJoinPlayerInfo(buffer));
					break;
				}
				case Protocol.SC_NOTIFYGAMESTARTINFO: {
					onSC_NotifyGameStartInfo(session, new SC_NotifyGameStartInfo(buffer));
					break;
				}
				case Protocol.SC_NOTIFYGAMEPLAYERINFO: {
					onSC_NotifyGamePlayerInfo(session, new SC_NotifyGamePlayerInfo(buffer));
					break;
				}
				case Protocol.SC_NOTIFYREMAINCARDINFO: {
					onSC_NotifyRemainCardInfo(session, new SC_NotifyRemainCardInfo(buffer));
					break;
				}
				case Protocol.SC_NOTIFYGAMETURN: {
					onSC_NotifyGameTurn(session, new SC_NotifyGameTurn(buffer));
					break;
				}
				case Protocol.SC_NOTIFYGAMESTATE: {
					onSC_NotifyGameState(session, new SC_NotifyGameState(buffer));
					break;
				}
				case Protocol.SC_NOTIFYPLAYCARD: {
					onSC_NotifyPlayCard(session, new SC_NotifyPlayCard(buffer));
					break;
				}
				case Protocol.SC_NOTIFYPLAYXRAYCARD: {
					onSC_NotifyPlayXrayCard(session, new SC_NotifyPlayXrayCard(buffer));
					break;
				}
				case Protocol.SC_NOTIFYPLAYRREDICTCARD: {
					onSC_NotifyPlayRredictCard(session, new SC_NotifyPlayRredictCard(buffer));
					break;
				}
				case Protocol.SC_GAMEOVER: {
					onSC_GameOver(session, new SC_GameOver(buffer));
					break;
				}
			}
		}
	}
}
