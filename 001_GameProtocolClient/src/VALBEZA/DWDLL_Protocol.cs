/*
 * Defines the numeric protocol ids shared by both sides of the connection, plus plain data holders
 * for game, login, player, item, mail and stage records. Protocol's constants are the case labels
 * in MessageHandler.parseMessage. PlayerCardInfo is filled field by field by the player-list
 * decoders there; the other holders only carry data and have no behavior.
 */
using SteamDWDLL;

namespace VALBEZA
{
	/// <summary>
	/// Ids mostly come in pairs, where CS_ request n is answered by SC_ n+1, for example
	/// CS_PLAYCARD 306 and SC_PLAYCARD 307. Exceptions include SESSION_HB, which serves both
	/// directions; CS_PLAYPULLDOWN, CS_NOTIFYITEMLIST and CS_NOTIFYEQUIPLIST, which have no SC
	/// partner; and the SC_NOTIFY game ids 321 to 329, which have no CS partner.
	/// </summary>
	public class Protocol {

		/// <summary>
		/// Stored as a long, unlike the short ids below; parseMessage switches on those ids, not on
		/// this value.
		/// </summary>
		public const long VERSION = 202006181142L;
		/// <summary>
		/// Must equal the literal that SESSION_HB.getProtocol() returns.
		/// </summary>
		public const short SESSION_HB = 235;
		public const short CS_SESSION_OPEN = 225;
		public const short SC_SESSION_OPEN = 226;
		public const short SC_NOTIFY = 256;
		public const short CS_SESSION_CLOSE = 228;
		public const short SC_SESSION_CLOSE = 229;
		/// <summary>
		/// The login-related ids sit in a separate 3073 to 3080 range, which still follows the n,
		/// n+1 pairing.
		/// </summary>
		public const short CS_CHECKPROTOCOL = 3073; // 服务器协议检查
		public const short SC_CHECKPROTOCOL = 3074;
		public const short CS_LOGIN = 3075; // 用户名登录
		public const short SC_LOGIN = 3076;
		public const short CS_REGISTER = 3079; // 用户名注册
		public const short SC_REGISTER = 3080;
		public const short CS_QUICKLOGIN = 3077;
		public const short SC_QUICKLOGIN = 3078;
		public const short CS_BILLBOARD = 257;
		public const short SC_BILLBOARD = 258;
		public const short CS_PLAYERINFO = 259;
		public const short SC_PLAYERINFO = 260;
		public const short SC_NOTIFYCURRENCYCHANGE = 261;
		public const short CS_PLAYERCHANGENAME = 262;
		public const short SC_PLAYERCHANGENAME = 263;
		public const short CS_PLAYERCHANGEICON = 264;
		public const short SC_PLAYERCHANGEICON = 265;
		public const short CS_PLAYERCHAT = 266;
		public const short SC_PLAYERCHAT = 267;
		public const short CS_PLAYERCHATLIST = 268;
		public const short SC_PLAYERCHATLIST = 269;
		public const short SC_PLAYERNOTIFYCHAT = 270;
		public const short CS_APPLYCDK = 271;
		public const short SC_APPLYCDK = 272;
		public const short SC_NEWMAILNOTIFY = 273;
		public const short CS_MAILLIST = 274;
		public const short SC_MAILLIST = 275;
		public const short CS_READMAIL = 276;
		public const short SC_READMAIL = 277;
		public const short CS_GETMAILATTACHMENT = 278;
		public const short SC_GETMAILATTACHMENT = 279;
		public const short CS_DELETEMAIL = 280;
		public const short SC_DELETEMAIL = 281;
		public const short CS_PLAYERSIGNINFO = 282;
		public const short SC_PLAYERSIGNINFO = 283;
		public const short CS_PLAYERSIGN = 284;
		public const short SC_PLAYERSIGN = 285;
		public const short CS_PLAYERITEMLIST = 286;
		public const short SC_PLAYERITEMLIST = 287;
		public const short CS_NOTIFYITEMLIST = 288;
		public const short CS_PLAYERSTAGELIST = 289;
		public const short SC_PLAYERSTAGELIST = 290;
		public const short SC_NOTIFYSTAGELIST = 291;
		public const short CS_PLAYEREQUIPLIST = 292;
		public const short SC_PLAYEREQUIPLIST = 293;
		public const short CS_NOTIFYEQUIPLIST = 294;
		public const short CS_PLAYERUSEITEM = 295;
		public const short SC_PLAYERUSEITEM = 296;
		public const short CS_KICKPLAYER = 297;
		public const short SC_KICKPLAYER = 298;
		public const short SC_PLAYERITEMCHANGE = 299;
		public const short CS_JOINROOM = 300;
		public const short SC_JOINROOM = 301;
		public const short CS_QUITROOM = 302;
		public const short SC_QUITROOM = 303;
		public const short CS_CHANGEHANDCARD = 304;
		public const short SC_CHANGEHANDCARD = 305;
		public const short CS_PLAYCARD = 306;
		public const short SC_PLAYCARD = 307;
		public const short CS_PLAYCARDTARGET = 308;
		public const short SC_PLAYCARDTARGET = 309;
		/// <summary>
		/// Same value as the literal in CS_PlayPullDown.getProtocol(). It takes 310 alone, which
		/// shifts the pairing so that CS_PLAYASKFORCARD starts at 311.
		/// </summary>
		public const short CS_PLAYPULLDOWN = 310;
		public const short CS_PLAYASKFORCARD = 311;
		public const short SC_PLAYASKFORCARD = 312;
		public const short CS_PLAYGIVECARD = 313;
		public const short SC_PLAYGIVECARD = 314;
		public const short CS_PLAYEXCHANGECARD = 315;
		public const short SC_PLAYEXCHANGECARD = 316;
		public const short CS_DRAWCARD = 317;
		public const short SC_DRAWCARD = 318;
		public const short CS_GAMESTART = 319;
		public const short SC_GAMESTART = 320;
		public const short SC_NOTIFYJOINPLAYERINFO = 321;
		public const short SC_NOTIFYGAMESTARTINFO = 322;
		public const short SC_NOTIFYGAMEPLAYERINFO = 323;
		public const short SC_NOTIFYREMAINCARDINFO = 324;
		public const short SC_NOTIFYGAMETURN = 325;
		public const short SC_NOTIFYGAMESTATE = 326;
		public const short SC_NOTIFYPLAYCARD = 327;
		public const short SC_NOTIFYPLAYXRAYCARD = 328;
		public const short SC_NOTIFYPLAYRREDICTCARD = 329;
		/// <summary>
		/// CS_GameOver returns this value as a literal, so the two must change together.
		/// </summary>
		public const short CS_GAMEOVER = 330;
		public const short SC_GAMEOVER = 331;

	}



	public class GameInfo{
		public int gameid;
		public int type;
		public string content;
	}



	/// <summary>
	/// Wraps a GameResourceInfo array; LoginInfo carries the same element type directly in its own
	/// reslist.
	/// </summary>
	public class GameResourceInfoList{
		public GameResourceInfo[] reslist;
	}



	public class GameResourceInfo{
		public string name;
		public int loadingtype;
		public string configide;
		public int ver;
	}


	/// <summary>
	/// Groups the host and port with the resource path and resource list in one record.
	/// </summary>
	public class LoginInfo{
		public string resourcepath;
		public string host;
		public int port;
		public GameResourceInfo[] reslist;
	}



	public class BillBoard{
		public int billid;
		public int type;
		public string title;
		public string content;
		public long starttime;
		public long endtime;
		public string httpcontent;
	}



	public class PlayerInfo{
		public string name;
		public int icon;
		public int accountid;
		public int playerid;
		public int sliver;
		public int gold;
	}



	public class ListId{
		public int[] list;
	}



	public class ItemInfoList{
		public ItemInfo[] itemlist;
	}



	public class ItemInfo{
		public int id;
		public int num;
	}



	public class EquipInfoList{
		public EquipInfo[] equiplist;
	}



	public class EquipInfo{
		public int idx;
		public int id;
	}



	public class PlayerChatInfo{
		public int result;
		public int idx;
		public int type;
		public int icon;
		public int playerid;
		public int pvppoint;
		public string chatinfo;
		public string nickname;
	}



	/// <summary>
	/// mailType and status are sbyte, one signed byte each, unlike the int fields elsewhere;
	/// itemList reuses ItemInfo id and num pairs.
	/// </summary>
	public class MailHead{
		public int mailId;
		public sbyte mailType;
		public int fromUserId;
		public string fromUser;
		public string title;
		public long time;
		public sbyte status; //0 未读1 已读
		public ItemInfo[] itemList;
	}



	public class StageInfoList{
		public StageInfo[] stagelist;
	}



	public class StageInfo{
		public int id;
		public int hardtype;
	}



	/// <summary>
	/// Field order here matches the read order in each of the three player-list decoders: playerid,
	/// name, finish, online, type, icon, cardnum, idx. Adding a field means adding a read at the
	/// same position in each of them.
	/// </summary>
	public class PlayerCardInfo{
		public int playerid;
		public string name;
		public int finish;
		public int online;
		public int type;
		public int icon;
		public int cardnum;
		public int idx;
	}
}
