/*
 * Defines the wire messages of a client game protocol. Each CS_ class implements IWriteMessage: a
 * caller fills its public fields, then write serialises them into an InStream in a fixed order,
 * and getProtocol reports the message number. Each SC_ class implements IReadMessage and decodes
 * one message from an OutStream entirely inside its constructor. Nothing on the wire names a
 * field, so sender and receiver must agree on the order and width of every value, and one misread
 * field shifts all later ones. Lists travel as a short count followed by that many entries, and
 * optional objects as an sbyte flag where 1 means the object follows.
 */
using SteamDWDLL;
using VALBEZA;

namespace GameProtocolClient
{
    //会话打开请求
	public class CS_SESSION_OPEN : IWriteMessage
	{
		public sbyte openType;
		public string sessionId;
		/// <summary>
		/// Writes openType as one sbyte and then sessionId as a string. SC_SESSION_OPEN reads these
		/// same two values, in the same order, before its key.
		/// </summary>
		public void write(InStream buffer)
		{
			buffer.WriteSByte(this.openType);
			buffer.WriteString(this.sessionId);
		}
		/// <summary>
		/// The session messages use plain constants (225 here, 228 for close), not the grouped form
		/// that builds the number as 12 * 256 + n or 1 * 256 + n, which the rest of the file uses.
		/// </summary>
		public short getProtocol()
		{
			return 225;
		}
	}
    //会话打开请求
    public class SC_SESSION_OPEN : IReadMessage
	{
		public sbyte openType;
		public string sessionId;
		public sbyte[] key;
		/// <summary>
		/// Reads openType and sessionId, then key as a short count followed by that many sbytes.
		/// For example, a count of 3 means three ReadSByte calls after the short. A count of 0
		/// yields an empty array, not null. A negative count makes the array allocation throw
		/// OverflowException before any key byte is read.
		/// </summary>
		public SC_SESSION_OPEN(OutStream buffer)
		{
			this.openType = buffer.ReadSByte();
			this.sessionId = buffer.ReadString();
			short len_key = buffer.ReadShort();
			this.key = new sbyte[len_key];
			for (short i = 0; i < len_key; ++i)
			{
				this.key[i] = buffer.ReadSByte();
			}
		}
	}
	/// <summary>
	/// Decodes a server-sent notice as an int type followed by a string. Like the other SC_
	/// classes, it declares no protocol number of its own.
	/// </summary>
	public class SC_NOTIFY : IReadMessage
	{
		public int type;
		public string message;
		public SC_NOTIFY(OutStream buffer)
		{
			this.type = buffer.ReadInt();
			this.message = buffer.ReadString();
		}
	}
    //会话关闭请求
	public class CS_SESSION_CLOSE : IWriteMessage
	{
		/// <summary>
		/// The body is empty, so this message is identified only by its protocol number. The empty
		/// method is still required because the class implements IWriteMessage.
		/// </summary>
		public void write(InStream buffer)
		{
		}
		public short getProtocol()
		{
			return 228;
		}
	}
    //会话关闭请求
    public class SC_SESSION_CLOSE : IReadMessage
	{
		/// <summary>
		/// The whole body is one sbyte. Reading it with a wider call would consume bytes that
		/// belong to whatever follows in the stream.
		/// </summary>
		public sbyte type;
		public SC_SESSION_CLOSE(OutStream buffer)
		{
			this.type = buffer.ReadSByte();
		}
	}
    //协议检查请求
	public class CS_CheckProtocol : IWriteMessage
	{
		/// <summary>
		/// Written as a 64-bit value with WriteLong. The receiving side must read it with a
		/// matching long read.
		/// </summary>
		public long version;
		public void write(InStream buffer)
		{
			buffer.WriteLong(this.version);
		}
		/// <summary>
		/// Puts the group number in the high byte and the sub-number in the low byte: 12 * 256 + 1
		/// = 3073 = 0x0C01. The login group here uses sub-numbers 1, 3, 5 and 7. The result fits in
		/// a short while the group stays below 128 and the sub-number below 256.
		/// </summary>
		public short getProtocol()
		{
			return 12 * 256 + 1;
		}
	}
    //协议检查请求
    public class SC_CheckProtocol : IReadMessage
	{
		public bool match;
        public long xmlVersion;
		/// <summary>
		/// Reads match and then xmlVersion unconditionally. xmlVersion is therefore present on the
		/// wire whether match is true or false.
		/// </summary>
		public SC_CheckProtocol(OutStream buffer)
		{
			this.match = buffer.ReadBool();
            this.xmlVersion = buffer.ReadLong();
		}
	}
    //登录请求
	public class CS_Login : IWriteMessage
	{
		public string username;
		public string password;
		public long version;
        public string packagename;
        public string deviceid;
		/// <summary>
		/// The field order is username, password, version, packagename, deviceid. CS_QuickLogin
		/// starts with useInfoId and deviceId instead, so the two requests cannot share write code
		/// even though they carry similar data.
		/// </summary>
		public void write(InStream buffer)
		{
			buffer.WriteString(this.username);
			buffer.WriteString(this.password);
			buffer.WriteLong(this.version);
            buffer.WriteString(this.packagename);
            buffer.WriteString(this.deviceid);
		}
		public short getProtocol()
		{
			return 12 * 256 + 3;
		}
	}
    //登录请求
    public class SC_Login : IReadMessage
	{
		public int result;
        public LoginInfo logininfo;
        /// <summary>
        /// Reads result as an int, then an sbyte flag. Only a flag of 1 creates a LoginInfo and
        /// reads its block; any other value leaves logininfo null and ends the message. The block
        /// is resourcepath, host, port, then a reslist of count-prefixed entries. SC_Register and
        /// SC_QuickLogin read the same block, so a layout change must be made in all three
        /// constructors.
        /// </summary>
        public SC_Login(OutStream buffer)
		{
			this.result = buffer.ReadInt();
            sbyte flag_othercross = buffer.ReadSByte();
            if (flag_othercross == 1)
            {
                this.logininfo = new LoginInfo();
                logininfo.resourcepath = buffer.ReadString();
                logininfo.host = buffer.ReadString();
                logininfo.port = buffer.ReadInt();
                // Each resource entry is read as four values: name, loadingtype, configide and
                // ver. For example, a count of 2 means eight reads after this short, and a count
                // of 0 leaves an empty reslist array.
                short len_reslist = buffer.ReadShort();
                this.logininfo.reslist = new GameResourceInfo[len_reslist];
                for (short i = 0; i < len_reslist; ++i)
                {
                    this.logininfo.reslist[i] = new GameResourceInfo();
                    this.logininfo.reslist[i].name = buffer.ReadString();
                    this.logininfo.reslist[i].loadingtype = buffer.ReadInt();
                    this.logininfo.reslist[i].configide = buffer.ReadString();
                    this.logininfo.reslist[i].ver = buffer.ReadInt();
                }
            }
		}
	}
    //注册请求
	public class CS_Register : IWriteMessage
	{
		public string username;
		public string password;
        public int role ;
        public string useInfoId ;
		/// <summary>
		/// role is written as an int between password and useInfoId. The receiver must expect three
		/// values after password, in this exact order.
		/// </summary>
		public void write(InStream buffer)
		{
			buffer.WriteString(this.username);
			buffer.WriteString(this.password);
			buffer.WriteInt(this.role);
			buffer.WriteString(useInfoId);
		}
		public short getProtocol()
		{
			return 12 * 256 + 7;
		}
	}
    //注册请求
	public class SC_Register : IReadMessage
	{
		public sbyte result;
		public LoginInfo info;
		/// <summary>
		/// Here result is read with ReadSByte, while SC_Login and SC_QuickLogin read an int. The
		/// width must match what the sender wrote, or the flag and the whole LoginInfo block after
		/// it are read from the wrong position.
		/// </summary>
		public SC_Register(OutStream buffer)
		{
            result = buffer.ReadSByte ();
            sbyte flag_othercross = buffer.ReadSByte();
            if (flag_othercross == 1)
            {
                info = new LoginInfo();
                info.resourcepath = buffer.ReadString();
                info.host = buffer.ReadString();
                info.port = buffer.ReadInt();
                short len_reslist = buffer.ReadShort();
                this.info.reslist = new GameResourceInfo[len_reslist];
                for (short i = 0; i < len_reslist; ++i)
                {
                    this.info.reslist[i] = new GameResourceInfo();
                    this.info.reslist[i].name = buffer.ReadString();
                    this.info.reslist[i].loadingtype = buffer.ReadInt();
                    this.info.reslist[i].configide = buffer.ReadString();
                    this.info.reslist[i].ver = buffer.ReadInt();
                }
            }
		}
	}
    //一键登录请求
	public class CS_QuickLogin : IWriteMessage
	{
		public string useInfoId;
		public string deviceId;
		public long version;
        public string packagename;
        public int role;
		/// <summary>
		/// The order is useInfoId, deviceId, version, packagename, role. role comes last here,
		/// whereas CS_Register places it before useInfoId.
		/// </summary>
		public void write(InStream buffer)
		{
            buffer.WriteString(this.useInfoId);
            buffer.WriteString(this.deviceId);
            buffer.WriteLong(this.version);
            buffer.WriteString(this.packagename);
            buffer.WriteInt(this.role);
		}
		public short getProtocol()
		{
			return 12 * 256 + 5;
		}
	}
    //一键登录请求
    public class SC_QuickLogin : IReadMessage
	{
		public int result;
		public LoginInfo info;
		/// <summary>
		/// The layout is identical to SC_Login: an int result, then a flag. When the flag is not 1,
		/// info stays null, so any code that reads info.host or info.reslist has to test info
		/// first.
		/// </summary>
		public SC_QuickLogin(OutStream buffer)
		{
            result = buffer.ReadInt ();
            sbyte flag_othercross = buffer.ReadSByte();
            if (flag_othercross == 1)
            {
                info = new LoginInfo();
                info.resourcepath = buffer.ReadString();
                info.host = buffer.ReadString();
                info.port = buffer.ReadInt();
                short len_reslist = buffer.ReadShort();
                this.info.reslist = new GameResourceInfo[len_reslist];
                for (short i = 0; i < len_reslist; ++i)
                {
                    this.info.reslist[i] = new GameResourceInfo();
                    this.info.reslist[i].name = buffer.ReadString();
                    this.info.reslist[i].loadingtype = buffer.ReadInt();
                    this.info.reslist[i].configide = buffer.ReadString();
                    this.info.reslist[i].ver = buffer.ReadInt();
                }
            }
		}
	}
    //请求公告列表
    public class CS_BillBoard : IWriteMessage
    {
        /// <summary>
        /// Sends no fields. The request is just its number, 1 * 256 + 1 = 257.
        /// </summary>
        public void write(InStream buffer)
		{
		}
		public short getProtocol()
		{
			return 1 * 256 + 1;
		}
    }
     //请求公告列表
    public class SC_BillBoard : IReadMessage
    {
        public sbyte result;
        public BillBoard[] BillBoardlist;
        /// <summary>
        /// Reads result and then the count, whatever value result holds, so the list is always
        /// parsed. Each board entry is billid, type, title, content, starttime, endtime and
        /// httpcontent. That makes seven reads per entry, and the two times are read as longs.
        /// </summary>
        public SC_BillBoard(OutStream buffer)
		{
			this.result = buffer.ReadSByte();
            short bilboardlistcount = buffer.ReadShort();
            this.BillBoardlist = new BillBoard[bilboardlistcount];
            for (short i = 0; i < bilboardlistcount; ++i)
            {
                this.BillBoardlist[i] = new BillBoard();
                this.BillBoardlist[i].billid = buffer.ReadInt();
                this.BillBoardlist[i].type = buffer.ReadInt();
                this.BillBoardlist[i].title = buffer.ReadString();
                this.BillBoardlist[i].content = buffer.ReadString();
                this.BillBoardlist[i].starttime = buffer.ReadLong();
                this.BillBoardlist[i].endtime = buffer.ReadLong();
                this.BillBoardlist[i].httpcontent = buffer.ReadString();
            }
		}
    }
    //请求玩家角色基础数据
    public class CS_PlayerInfo : IWriteMessage
    {
        public void write(InStream buffer)
		{
		}
		public short getProtocol()
		{
			return 1 * 256 + 3;
		}
    }
    //请求玩家角色基础数据
    public class SC_PlayerInfo : IReadMessage
    {
        public int result;
        public PlayerInfo playerinfo; 
        /// <summary>
        /// Reads the int result, then a presence flag. A flag of 1 reads six values: name, icon,
        /// accountid, playerid, sliver and gold. Any other flag leaves playerinfo null, and nothing
        /// more is read.
        /// </summary>
        public SC_PlayerInfo(OutStream buffer)
		{
            this.result = buffer.ReadInt();
            sbyte flagplayerinfo = buffer.ReadSByte();
            if (flagplayerinfo == 1)
            {
                this.playerinfo = new PlayerInfo();
                this.playerinfo.name = buffer.ReadString();
                this.playerinfo.icon = buffer.ReadInt();
                this.playerinfo.accountid = buffer.ReadInt();
                this.playerinfo.playerid = buffer.ReadInt();
                this.playerinfo.sliver = buffer.ReadInt();
                this.playerinfo.gold = buffer.ReadInt();
            }
		}
    }
    /// <summary>
    /// Decodes a server-sent currency update with no matching request class. gold and sliver are
    /// read here with ReadLong but with ReadInt in SC_PlayerInfo, so the two messages must not
    /// share parsing code.
    /// </summary>
    public class SC_NotifyCurrencyChange : IReadMessage
    {
        public int type ;
		public long gold;
		public long sliver;
        public SC_NotifyCurrencyChange(OutStream buffer)
        {
            this.type = buffer.ReadInt();
            this.gold = buffer.ReadLong();
            this.sliver = buffer.ReadLong();
        }
    }
    //玩家修改名字
    public class CS_PlayerChangeName : IWriteMessage
    {
        public string nickname; 
        /// <summary>
        /// The body is a single string. The number is 1 * 256 + 6 = 262.
        /// </summary>
        public void write(InStream buffer)
        {
            buffer.WriteString(this.nickname);
        }
        public short getProtocol()
        {
            return 1 * 256 + 6;
        }
    }
    //玩家修改名字
    public class SC_PlayerChangeName : IReadMessage
    {
        public sbyte result;
		public string nickname;
        /// <summary>
        /// Reads result as an sbyte and then nickname, whatever result holds. A reply is therefore
        /// never shorter than both fields.
        /// </summary>
        public SC_PlayerChangeName(OutStream buffer)
		{
            this.result = buffer.ReadSByte ();
			this.nickname = buffer.ReadString();
		}
    }
    //玩家修改头像
    public class CS_PlayerChangeIcon : IWriteMessage
    {
        public int icon;
        /// <summary>
        /// The body is a single int, echoed back in SC_PlayerChangeIcon after its result.
        /// </summary>
        public void write(InStream buffer)
        {
            buffer.WriteInt(this.icon);
        }
        public short getProtocol()
        {
            return 1 * 256 + 8;
        }
    }
    //玩家修改头像
    public class SC_PlayerChangeIcon : IReadMessage
    {
        public sbyte result;
		public int icon;
        public SC_PlayerChangeIcon(OutStream buffer)
		{
            this.result = buffer.ReadSByte ();
			this.icon = buffer.ReadInt();
		}
    }
    //玩家聊天
    public class CS_PlayerChat : IWriteMessage
    {
        public int type;
        public string chat;
        /// <summary>
        /// Writes type before the chat text. The receiver depends on this int coming first.
        /// </summary>
        public void write(InStream buffer)
        {
            buffer.WriteInt(this.type);
            buffer.WriteString(this.chat);
        }
        public short getProtocol()
        {
            return 1 * 256 + 10;
        }
    }
    //玩家聊天
    public class SC_PlayerChat : IReadMessage
    {
        public int result;
		/// <summary>
		/// The reply is only an int result. The chat text is not sent back.
		/// </summary>
		public SC_PlayerChat(OutStream buffer)
		{
			this.result = buffer.ReadInt();
		}
    }
    //玩家请求聊天列表
    public class CS_PlayerChatList : IWriteMessage
    {
        public void write(InStream buffer)
        {
        }
        public short getProtocol()
        {
            return 1 * 256 + 12;
        }
    }
    //玩家请求聊天列表
    public class SC_PlayerChatList : IReadMessage
    {
        public PlayerChatInfo[] chatlist;
		/// <summary>
		/// No result comes first: the message begins directly with the short count. Each entry is
		/// six ints (result, idx, type, icon, playerid, pvppoint) followed by the chatinfo and
		/// nickname strings. For example, a count of 2 reads 12 ints and 4 strings.
		/// </summary>
		public SC_PlayerChatList(OutStream buffer)
		{
            short lenchatlist = buffer.ReadShort();
            this.chatlist = new PlayerChatInfo[lenchatlist];
            for (short i = 0; i < lenchatlist; ++i)
            {
                this.chatlist[i] = new PlayerChatInfo();
                this.chatlist[i].result = buffer.ReadInt();
                this.chatlist[i].idx = buffer.ReadInt();
                this.chatlist[i].type = buffer.ReadInt();
                this.chatlist[i].icon = buffer.ReadInt();
                this.chatlist[i].playerid = buffer.ReadInt();
                this.chatlist[i].pvppoint = buffer.ReadInt();
                this.chatlist[i].chatinfo = buffer.ReadString();
                this.chatlist[i].nickname = buffer.ReadString();
            }
		}
    }
    //玩家聊天消息推送
    public class SC_PlayerNotifyChat : IReadMessage
    {
        public PlayerChatInfo[] chatlist;
        /// <summary>
        /// Decodes a server push whose body is byte-for-byte the same layout as SC_PlayerChatList.
        /// Any change to one entry layout must be mirrored in the other.
        /// </summary>
        public SC_PlayerNotifyChat(OutStream buffer)
        {
            short lenchatlist = buffer.ReadShort();
            this.chatlist = new PlayerChatInfo[lenchatlist];
            for (short i = 0; i < lenchatlist; ++i)
            {
                this.chatlist[i] = new PlayerChatInfo();
                this.chatlist[i].result = buffer.ReadInt();
                this.chatlist[i].idx = buffer.ReadInt();
                this.chatlist[i].type = buffer.ReadInt();
                this.chatlist[i].icon = buffer.ReadInt();
                this.chatlist[i].playerid = buffer.ReadInt();
                this.chatlist[i].pvppoint = buffer.ReadInt();
                this.chatlist[i].chatinfo = buffer.ReadString();
                this.chatlist[i].nickname = buffer.ReadString();
            }
        }
    }
    //玩家申请CDK
    public class CS_ApplyCDK : IWriteMessage
    {
        public string cdk;
        /// <summary>
        /// The body is a single string, written without a length of its own beyond whatever
        /// WriteString adds.
        /// </summary>
        public void write(InStream buffer)
        {
            buffer.WriteString(cdk);
        }
        public short getProtocol()
        {
            return 1 * 256 + 15;
        }
    }
     //玩家申请CDK
    public class SC_ApplyCDK : IReadMessage
    {
        public sbyte result;
        public ItemInfo[] itemList ;
        /// <summary>
        /// Reads result as an sbyte, then a count-prefixed list of id/num pairs. A count of 0
        /// yields an empty itemList, not null.
        /// </summary>
        public SC_ApplyCDK(OutStream buffer)
        {
            this.result = buffer.ReadSByte();
            short len_itemlist = buffer.ReadShort();
            this.itemList = new ItemInfo[len_itemlist];
            for(short i = 0; i<len_itemlist ; ++i)
            {
                this.itemList[i] = new ItemInfo();
                this.itemList[i].id = buffer.ReadInt();
                this.itemList[i].num = buffer.ReadInt();
            }
        }
    }
    //新邮件消息推送
    public class SC_NewMailNotify : IReadMessage
    {
        public MailHead mailHead;
        /// <summary>
        /// No result precedes the flag. A flag other than 1 leaves mailHead null and reads nothing
        /// further. The head layout is mailId, mailType (sbyte), fromUserId, fromUser, title, time
        /// (long) and status (sbyte), then its own item list. SC_MailList and SC_ReadMail read this
        /// same layout.
        /// </summary>
        public SC_NewMailNotify(OutStream buffer)
        {
            sbyte flagmailhead = buffer.ReadSByte();
            if(flagmailhead == 1)
            {
                mailHead = new MailHead();
                mailHead.mailId = buffer.ReadInt();
                mailHead.mailType = buffer.ReadSByte();
                mailHead.fromUserId = buffer.ReadInt();
                mailHead.fromUser = buffer.ReadString();
                mailHead.title = buffer.ReadString();
                mailHead.time = buffer.ReadLong();
                mailHead.status = buffer.ReadSByte();
                short len_itemlist = buffer.ReadShort();
                mailHead.itemList = new ItemInfo[len_itemlist];
                for (short i = 0; i < len_itemlist; ++i)
                {
                    mailHead.itemList[i] = new ItemInfo();
                    mailHead.itemList[i].id = buffer.ReadInt();
                    mailHead.itemList[i].num = buffer.ReadInt();
                }
            }
        }
    }
    //请求邮件列表
    public class CS_MailList : IWriteMessage
    {
        public void write(InStream buffer)
        {
        }
        public short getProtocol()
        {
            return 1 * 256 + 18;
        }
    }
    //请求邮件列表
    public class SC_MailList : IReadMessage
    {
        public int result;
        public MailHead[] list;
        public short newMailNum ;
        /// <summary>
        /// Each mail carries its own item count, so the lists are nested. For example, 2 mails
        /// holding 1 and 3 items consume 8 item ints in total. newMailNum is read only after every
        /// mail, so any change to the per-mail layout shifts this trailing value.
        /// </summary>
        public SC_MailList(OutStream buffer)
        {
            this.result = buffer.ReadInt();
            short lenlist = buffer.ReadShort();
            this.list = new MailHead[lenlist];
            for (short i = 0; i < lenlist; ++i)
            {
                this.list[i] = new MailHead();
                this.list[i].mailId = buffer.ReadInt();
                this.list[i].mailType = buffer.ReadSByte();
                this.list[i].fromUserId = buffer.ReadInt();
                this.list[i].fromUser = buffer.ReadString();
                this.list[i].title = buffer.ReadString();
                this.list[i].time = buffer.ReadLong();
                this.list[i].status = buffer.ReadSByte();

                // This count belongs to mail i alone. A value of 0 gives that mail an empty
                // itemList.
                short len_itemlist = buffer.ReadShort();
                this.list[i].itemList = new ItemInfo[len_itemlist];
                for (short j = 0; j < len_itemlist; ++j)
                {
                    this.list[i].itemList[j] = new ItemInfo();
                    this.list[i].itemList[j].id = buffer.ReadInt();
                    this.list[i].itemList[j].num = buffer.ReadInt();
                }
            }
            // This trailing short is read after the loop. The reader only reaches it once every
            // nested list has been fully consumed.
            newMailNum = buffer.ReadShort();
        }
    }
    //玩家请求阅读邮件
    public class CS_ReadMail : IWriteMessage
    {
        public int  mailId;
        public void write(InStream buffer)
        {
            buffer.WriteInt(this.mailId);
        }
        public short getProtocol()
        {
            return 1 * 256 + 20;
        }
    }
    //玩家请求阅读邮件
    public class SC_ReadMail : IReadMessage
    {
        public sbyte result;
        public MailHead head;
        public string content;
        public ItemInfo[] items;
        /// <summary>
        /// Only the head is optional: content and the items list are read whether or not the flag
        /// is 1. When the flag is not 1, the value right after the flag is content. When a head is
        /// present, its item list and items are read as two separate lists.
        /// </summary>
        public SC_ReadMail(OutStream buffer)
        {
            this.result = buffer.ReadSByte();
            sbyte flag_head = buffer.ReadSByte();
            if (flag_head == 1)
            {
                head = new MailHead();
                head.mailId = buffer.ReadInt();
                head.mailType = buffer.ReadSByte();
                head.fromUserId = buffer.ReadInt();
                head.fromUser = buffer.ReadString();
                head.title = buffer.ReadString();
                head.time = buffer.ReadLong();
                head.status = buffer.ReadSByte();
                short len_itemlist = buffer.ReadShort();
                head.itemList = new ItemInfo[len_itemlist];
                for (short i = 0; i < len_itemlist; ++i)
                {
                    head.itemList[i] = new ItemInfo();
                    head.itemList[i].id = buffer.ReadInt();
                    head.itemList[i].num = buffer.ReadInt();
                }
            }
            content = buffer.ReadString();
            short len_items = buffer.ReadShort();
            this.items = new ItemInfo[len_items];
            for (short i = 0; i < len_items; ++i)
            {
                items[i] = new ItemInfo();
                items[i].id = buffer.ReadInt();
                items[i].num = buffer.ReadInt();
            }
        }
    }
    //玩家获得全部附件
    public class CS_GetMailAttachment : IWriteMessage
    {
        public int[] mailId;
        /// <summary>
        /// A null mailId is written as count 0 with no ids, instead of throwing. For example, {5,
        /// 9} writes the short 2, then the ints 5 and 9. The length is cast to short, so 40000 ids
        /// would become -25536, and the loop would write none.
        /// </summary>
        public void write(InStream buffer)
        {
            short len_maillist = mailId != null ? (short)mailId.Length : (short)0;
            buffer.WriteShort(len_maillist);
            for (short i = 0; i < len_maillist; ++i)
            {
                buffer.WriteInt(this.mailId[i]);
            }
        }
        public short getProtocol()
        {
            return 1 * 256 + 22;
        }
    }
    //玩家获得全部附件
    public class SC_GetMailAttachment : IReadMessage
    {
        public sbyte result;
        public int[] mailId;
        public ItemInfo[] items;
        /// <summary>
        /// Reads two lists back to back: first the mail ids, then the items granted. The second
        /// count is only reached after the first list has been read in full.
        /// </summary>
        public SC_GetMailAttachment(OutStream buffer)
        {
            this.result = buffer.ReadSByte();
            short len_maillist = buffer.ReadShort();
            mailId = new int[len_maillist];
            for(short i = 0; i<len_maillist ; i++)
            {
                mailId[i] = buffer.ReadInt();
            }
            short len_itemlist = buffer.ReadShort();
            items = new ItemInfo[len_itemlist];
            for (short i = 0; i < len_itemlist; ++i)
            {
                items[i] = new ItemInfo();
                items[i].id = buffer.ReadInt();
                items[i].num = buffer.ReadInt();
            }
        }
    }
    //玩家删除邮件
    public class CS_DeleteMail : IWriteMessage
    {
        public int[] mailId; 
        /// <summary>
        /// Uses the same encoding as CS_GetMailAttachment; only the number differs (1 * 256 + 24 =
        /// 280 against 278). A null array again becomes count 0.
        /// </summary>
        public void write(InStream buffer)
        {

            short len_maillist = mailId != null ? (short)mailId.Length : (short)0;
            buffer.WriteShort(len_maillist);
            for (short i = 0; i < len_maillist; ++i)
            {
                buffer.WriteInt(this.mailId[i]);
            }
        }



        public short getProtocol()
        {
            return 1 * 256 + 24;
        }
    }
    //玩家删除邮件
    public class SC_DeleteMail : IReadMessage
    {
        public sbyte result;
        public int[] mailId;
        /// <summary>
        /// Reads result, then a count-prefixed list of mail ids. A count of 0 leaves an empty
        /// array.
        /// </summary>
        public SC_DeleteMail(OutStream buffer)
        {
            this.result = buffer.ReadSByte ();
            short len_maillist = buffer.ReadShort();
            mailId = new int[len_maillist];
            for (short i = 0; i < len_maillist; i++)
            {
                mailId[i] = buffer.ReadInt();
            }
        }
    }
    //玩家签到信息
    public class CS_PlayerSignInfo : IWriteMessage
    {
        public void write(InStream buffer)
        {
        }
        public short getProtocol()
        {
            return 1 * 256 + 26;
        }
    }
     //玩家签到信息
    public class SC_PlayerSignInfo : IReadMessage
    {
        public int result;
        public int type;
        public int day;
        /// <summary>
        /// The body is three ints read in the fixed order result, type, day.
        /// </summary>
        public SC_PlayerSignInfo(OutStream buffer)
        {
            this.result = buffer.ReadInt();
            this.type = buffer.ReadInt();
            this.day = buffer.ReadInt();
        }
    }
    //玩家签到
    public class CS_PlayerSign : IWriteMessage
    {
        public void write(InStream buffer)
        {
        }
        public short getProtocol()
        {
            return 1 * 256 + 28;
        }
    }
    //玩家签到
    public class SC_PlayerSign : IReadMessage
    {
        public int result;
        /// <summary>
        /// The body is only the int result.
        /// </summary>
        public SC_PlayerSign(OutStream buffer)
        {
            result = buffer.ReadInt ();
        }
    }
    //玩家道具列表
    public class CS_PlayerItemList : IWriteMessage
    {
        public void write(InStream buffer)
        {
        }
        public short getProtocol()
        {
            return 1 * 256 + 30;
        }
    }
    //玩家道具列表
    public class SC_PlayerItemList : IReadMessage
    {
        public int result;
        public ItemInfo[] itemList;
        /// <summary>
        /// Reads an int result, then a count-prefixed list of id/num pairs. This is the same pair
        /// layout used in the mail and CDK messages.
        /// </summary>
        public SC_PlayerItemList(OutStream buffer)
        {
             result = buffer.ReadInt ();
             short len_itemlist = buffer.ReadShort();
             itemList = new ItemInfo[len_itemlist];
             for(short i = 0; i<len_itemlist ; ++i)
             {
                 itemList [i] = new ItemInfo ();
                 itemList [i].id = buffer.ReadInt ();
                 itemList [i].num  = buffer.ReadInt ();
             }
        }
    }
    //玩家道具变化通知
    public class CS_NotifyItemList : IWriteMessage
    {
        public ItemInfo[] itemList;
        /// <summary>
        /// This message is sent by the client: each item is written as id then num, after a short
        /// count. A null list is sent as count 0. A null element inside a non-null array throws
        /// when its id is read.
        /// </summary>
        public void write(InStream buffer)
        {
            short len_itemlist  = itemList  != null ? (short)itemList .Length : (short)0;
            buffer.WriteShort(len_itemlist);
            for (short i = 0; i < len_itemlist; ++i)
            {
                buffer.WriteInt(this.itemList[i].id);
                buffer.WriteInt(this.itemList[i].num);
            }
        }
        public short getProtocol()
        {
            return 1 * 256 + 32;
        }
    }
    //玩家关卡列表
    public class CS_PlayerStageList : IWriteMessage
    {
        public void write(InStream buffer)
        {
        }
        public short getProtocol()
        {
            return 1 * 256 + 33;
        }
    }
    //玩家关卡列表
    public class SC_PlayerStageList : IReadMessage
    {
        public int result;
        public StageInfo[] stagelist;
        /// <summary>
        /// Reads result, then a count-prefixed list in which each stage is an id followed by
        /// hardtype.
        /// </summary>
        public SC_PlayerStageList(OutStream buffer)
        {
            this.result = buffer.ReadInt();
            short len_stagelist = buffer.ReadShort();
            this.stagelist = new StageInfo[len_stagelist];
            for (short i = 0; i < len_stagelist; ++i)
            {
                this.stagelist[i] = new StageInfo();
                this.stagelist[i].id = buffer.ReadInt();
                this.stagelist[i].hardtype = buffer.ReadInt();
            }
        }
    }
    //玩家关卡变化你通知
    public class SC_NotifyStageList : IReadMessage
    {
        public int result;
        public StageInfo[] stagelist;
        /// <summary>
        /// Decodes a push with the same body as SC_PlayerStageList, including the leading int
        /// result.
        /// </summary>
        public SC_NotifyStageList(OutStream buffer)
        {
            this.result = buffer.ReadInt();
            short len_stagelist = buffer.ReadShort();
            this.stagelist = new StageInfo[len_stagelist];
            for (short i = 0; i < len_stagelist; ++i)
            {
                this.stagelist[i] = new StageInfo();
                this.stagelist[i].id = buffer.ReadInt();
                this.stagelist[i].hardtype = buffer.ReadInt();
            }
        }
    }
    //请求装备列表
    public class CS_PlayerEquipList : IWriteMessage
    {
        public void write(InStream buffer)
        {
        }
        public short getProtocol()
        {
            return 1 * 256 + 36;
        }
    }
    //请求装备列表
    public class SC_PlayerEquipList : IReadMessage
    {
        public int result;
        public EquipInfo[] equipList;
        /// <summary>
        /// Reads result, then a count-prefixed list in which each equipment entry gives idx before
        /// id. ItemInfo pairs use the opposite order, id first.
        /// </summary>
        public SC_PlayerEquipList(OutStream buffer)
        {
            this.result = buffer.ReadInt();
            short len_equiplist = buffer.ReadShort();
            this.equipList = new EquipInfo[len_equiplist];
            for (short i = 0; i < len_equiplist; ++i)
            {
                this.equipList[i] = new EquipInfo();
                this.equipList[i].idx = buffer.ReadInt();
                this.equipList[i].id = buffer.ReadInt();
            }
        }
    }
    //装备变动通知
    public class CS_NotifyEquipList : IWriteMessage
    {
        public EquipInfo[] addequipList;
        public EquipInfo[] removeequipList;
        /// <summary>
        /// Writes two independent lists, added entries first and removed entries second, each with
        /// its own count. Each list treats null as empty on its own. For example, one added entry
        /// with a null remove list writes 1, idx, id, 0.
        /// </summary>
        public void write(InStream buffer)
        {
            short len_equiplist = addequipList != null ? (short)addequipList.Length : (short)0;
            buffer.WriteShort(len_equiplist);
            for (short i = 0; i < len_equiplist; ++i)
            {
                buffer.WriteInt(this.addequipList[i].idx);
                buffer.WriteInt(this.addequipList[i].id);
            }

            short len_removeequiplist = removeequipList != null ? (short)removeequipList.Length : (short)0;
            buffer.WriteShort(len_removeequiplist);
            for (short i = 0; i < len_removeequiplist; ++i)
            {
                buffer.WriteInt(this.removeequipList[i].idx);
                buffer.WriteInt(this.removeequipList[i].id);
            }
        }
        public short getProtocol()
        {
            return 1 * 256 + 38;
        }
    }
    //玩家请求使用物品
    public class CS_PlayerUseItem : IWriteMessage
    {
        public int itemid; 
		public int itemcount;
		public int changeitemid;
        /// <summary>
        /// Writes three ints in the order itemid, itemcount, changeitemid. SC_PlayerUseItem reads
        /// them back in the same order after its result.
        /// </summary>
        public void write(InStream buffer)
        {
            buffer.WriteInt(this.itemid);
            buffer.WriteInt(this.itemcount);
            buffer.WriteInt(this.changeitemid);
        }
        public short getProtocol()
        {
            return 1 * 256 + 39;
        }
    }
    //玩家请求使用物品
    public class SC_PlayerUseItem : IReadMessage
    {
        public int result;
        public int itemid;
        public int itemcount;
        public int changeitemid;
        /// <summary>
        /// The int result comes first, then the three values the request sent, in the same order.
        /// </summary>
        public SC_PlayerUseItem(OutStream buffer)
        {
            this.result = buffer.ReadInt();
            this.itemid = buffer.ReadInt();
            this.itemcount = buffer.ReadInt();
            this.changeitemid = buffer.ReadInt();
        }
    }
    //踢人
    public class CS_KickPlayer : IWriteMessage
    {
        public int playerid;
        public int type;
        /// <summary>
        /// Writes playerid before type. Both are ints, so a swapped order would go unnoticed by the
        /// reader.
        /// </summary>
        public void write(InStream buffer)
        {
            buffer.WriteInt(this.playerid);
            buffer.WriteInt(this.type);
        }
        public short getProtocol()
        {
            return 1 * 256 + 41;
        }
    }
    //踢人
    public class SC_KickPlayer : IReadMessage
    {
        public int result;
        public SC_KickPlayer(OutStream buffer)
        {
            this.result = buffer.ReadInt();
        }
    }
    //玩家道具改变
    public class SC_PlayerItemChange : IReadMessage
    {
        public int type;
        public ItemInfo[] itemList; 
		public int show;
        /// <summary>
        /// Reads type, then the item list, then a trailing show int. show is only reachable once
        /// every pair in the list has been read.
        /// </summary>
        public SC_PlayerItemChange(OutStream buffer)
        {
            this.type = buffer.ReadInt();
            short len_itemlist = buffer.ReadShort();
            this.itemList = new ItemInfo[len_itemlist];
            for (short i = 0; i < len_itemlist; ++i)
            {
                this.itemList[i] = new ItemInfo();
                this.itemList[i].id = buffer.ReadInt();
                this.itemList[i].num = buffer.ReadInt();
            }
            this.show = buffer.ReadInt();
        }
    }
    //加入房间请求
    public class CS_JoinRoom : IWriteMessage
    {
        public int type;
        /// <summary>
        /// The body is a single int type. SC_JoinRoom answers with a roomid, and CS_QuitRoom writes
        /// a roomid.
        /// </summary>
        public void write(InStream buffer)
        {
            buffer.WriteInt(this.type);
        }
        public short getProtocol()
        {
            return 1 * 256 + 44;
        }
    }
    //加入房间请求
    public class SC_JoinRoom : IReadMessage
    {
        public int result;
        public int roomid;
        public int type;
        /// <summary>
        /// Reads result, roomid and type. SC_QuitRoom uses the same three-int layout.
        /// </summary>
        public SC_JoinRoom(OutStream buffer)
        {
            this.result = buffer.ReadInt();
            this.roomid = buffer.ReadInt();
            this.type = buffer.ReadInt();
		}
    }
    //离开房间请求
    public class CS_QuitRoom : IWriteMessage
    {
        public int roomid;
        public void write(InStream buffer)
        {
            buffer.WriteInt(this.roomid);
        }
        public short getProtocol()
        {
            return 1 * 256 + 46;
        }
    }
    //离开房间请求
    public class SC_QuitRoom : IReadMessage
    {
        public int result; 
		public int roomid;
		public int type;
		public SC_QuitRoom(OutStream buffer)
		{
			this.result = buffer.ReadInt();
			this.roomid = buffer.ReadInt();
			this.type = buffer.ReadInt();
		}
    }
    //玩家更换卡牌
    public class CS_ChangeHandCard : IWriteMessage
    {
        public int idx; 
        /// <summary>
        /// The body is a single int idx.
        /// </summary>
        public void write(InStream buffer)
        {
			buffer.WriteInt(this.idx);
        }
        public short getProtocol()
        {
            return 1 * 256 + 48;
        }
    }
    //玩家更换卡牌
    public class SC_ChangeHandCard : IReadMessage
    {
        public int result;
		public int idx;
		public int[] playercards;
		/// <summary>
		/// Reads result and idx, then a count-prefixed list of card ids as plain ints. A count of 0
		/// gives an empty playercards array.
		/// </summary>
		public SC_ChangeHandCard(OutStream buffer)
		{
			this.result = buffer.ReadInt();
			this.idx = buffer.ReadInt();
			short leng_playercards = buffer.ReadShort();
            this.playercards = new int[leng_playercards];
			for (short i = 0; i < leng_playercards; ++i) 
			{
				this.playercards[i] = buffer.ReadInt();
			}
		}
    }
    //玩家选择出牌
    public class CS_PlayCard : IWriteMessage
    {
        public int idx; 
        public int cardid;
        /// <summary>
        /// Writes idx before cardid, while SC_PlayCard reads cardid before idx. Each side has to
        /// keep its own order.
        /// </summary>
        public void write(InStream buffer)
        {
			buffer.WriteInt(this.idx);
			buffer.WriteInt(this.cardid);
        }
        public short getProtocol()
        {
            return 1 * 256 + 50;
        }
    }
    //玩家选择出牌
    public class SC_PlayCard : IReadMessage
    {
        public int result;
        public int cardid;
        public int idx;
        /// <summary>
        /// The order is result, cardid, idx, which differs from the request's idx-first order.
        /// </summary>
        public SC_PlayCard(OutStream buffer)
        {
            this.result = buffer.ReadInt();
            this.cardid = buffer.ReadInt();
            this.idx = buffer.ReadInt();
        }
    }
    //玩家出牌选择目标
    public class CS_PlayCardTarget : IWriteMessage
    {
        public int targetidx ;
        /// <summary>
        /// The body is a single int. Its number, 1 * 256 + 52 = 308, is the highest in this group,
        /// and the file has no SC_ class with a matching name.
        /// </summary>
        public void write(InStream buffer)
        {
            buffer.WriteInt(this.targetidx);
        }
        public short getProtocol()
        {
            return 1 * 256 + 52;
        }
    }
}
