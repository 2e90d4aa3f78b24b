/// <summary>
/// Message ids for the client and server; the S-&gt;C id is the C-&gt;S id plus one for most pairs.
/// </summary>
public class Protocol
{
    /// <summary>
    /// /release版本号，协议用于客户端做资源控制
    /// 根据版本号自动获取更新或者是自动下载app
    /// </summary>
    public static long VERSION = 2017007181426L;

    /// 以下为会话消息协议
    public static short SESSION_HB = 235;   //session心跳
    public static short CS_SESSION_HB = 230;    //开启会话 C->S  session心跳(session超时维持)
    public static short SC_SESSION_HB = 231;    //开启会话 S->C  session心跳(session超时维持)
    public static short CS_SESSION_OPEN = 225; //开启会话   C->S
    public static short SC_SESSION_OPEN = 226;  //开启对话   S->C
    public static short SC_NOTIFY = 256; //system notify message from server, request
    public static short CS_SESSION_CLOSE = 228; //关闭会话 C->S
    public static short SC_SESSION_CLOSE = 229; //关闭会话 S->C

    public static short CS_JOINGAME = 257; //join game  C->S
    public static short SC_JOINGAME = 258; //join game  S->C

    public static short CS_CHECKPROTOCOL = 3073; //客户端检测最新协议是否在服务器更新 C->S
    public static short SC_CHECKPROTOCOL = 3074; //客户端获取最新协议信息 S->C

    public static short CS_LOGIN = 3075; //正常登录 C->S
    public static short SC_LOGIN = 3076; //正常登录返回 S->C

    public static short CS_QUICKLOGIN = 3077;//快捷登录 C->S
    public static short SC_QUICKLOGIN = 3078;//快捷登录返回 S->C

    public static short CS_SELECTGAME = 259; //select game  C->S
    public static short SC_SELECTGAME = 260; //select game response   S->C   
}
