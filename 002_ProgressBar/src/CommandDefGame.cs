/// <summary>
/// Holds the command identifiers for the game channel. COMMAND is the top-level code that
/// CommandMgr.Analytical checks before handing a message to CommandGame. Each string constant is a
/// sub-command name, and its value matches the name of a reply handler in CommandGame; for example,
/// "RtDrawCard" matches RtDrawCard.
/// </summary>
public class CommandDefGame
{
	/// <summary>
	/// Value 3 is the only top-level command that CommandMgr.Analytical forwards. Messages with any
	/// other value are dropped there.
	/// </summary>
	public const int COMMAND = 3;
	public const string SessionOpen = "RtSessionOpen";
	public const string QuickLogin = "RtQuickLogin";
	public const string Login = "RtLogin";
	public const string Playerinfo = "RtPlayerinfo";
	public const string DrawCard = "RtDrawCard";//抽牌
    public const string PlayCard = "RtPlayCard";//出牌
    public const string ChangeHandCard = "RtChangeHandCard";//换牌
    public const string JoinRoom = "RtJoinRoom";//请求加入房间
    public const string QuitGame = "RtQuitGame";//请求退出匹配
    public const string GameStart = "RtGameStart";//公告自己开始游戏
    public const string GameOver = "RtGameOver";//游戏结束
    public const string PlayGiveCard = "RtPlayGiveCard";//交牌
    public const string PlayCardTarget = "RtPlayCardTarget";//选择目标
    public const string PlayAskForCard = "RtPlayAskForCard";//索要牌
    public const string PlayExchangeCard = "RtPlayExchangeCard";//交换牌
    public const string NotifyJoinPlayerInfo = "RtNotifyJoinPlayerInfo";//公告玩家加入
    public const string NotifyRemainCardInfo = "RtNotifyRemainCardInfo";//公告牌堆剩余
    public const string NotifyGameState = "RtNotifyGameState";//公告状态切换
    public const string NotifyGameTurn = "RtNotifyGameTurn";//公告回合变换
    public const string NotifyGameStartInfo = "RtNotifyGameStartInfo";//公告自己开始游戏
    public const string NotifyPlayCard = "RtNotifyPlayCard";//公告出牌
	public const string NotifyPlayRredictCard = "RtNotifyPlayRredictCard";//公告预言牌
	public const string NotifyPlayXrayCard = "RtNotifyPlayXrayCard";//公告透视牌
	public const string NotifyGamePlayerInfo = "RtNotifyGamePlayerInfo";//公告玩家信息
}
