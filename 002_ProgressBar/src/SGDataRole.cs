/*
 * Holds the logged-in player's role data. SaveRoleInfo copies the account id, icon, player id,
 * gold, silver and name from the server's SC_PlayerInfo reply. Other fields keep their defaults
 * unless they are set elsewhere.
 */
using GameProtocolClient;
using UnityEngine;

public class SGDataRole
{
    //用户ID
    public int accountid = 0;
    //玩家VIP等级
    public int viplevel = 0;
    //体力计数器
    public int powercount = 0;
    //体力上限
    public int powermax = 0;
    //体力
    public int power = 0;
    //玩家头像
    public int icon = 0;
    //经验
    public int exp = 0;
    //玩家ID
    public int playerid = 0;

    //玩家昵称
    public string nickname;
    //银币
    public long silver = 0;
    //元宝
    public long gold = 0;
    //钻石
    public long jewel = 0;
    //玩家等级
    public int level = 0;
    public int grouptype = 0;
    //vip到期时间
    public int viptime = 0;


    public void Init()
    {

    }

	public void Clear()
	{
        
    }

    public void SaveRoleInfo(SC_PlayerInfo _data)
    {
        accountid = _data.playerinfo.accountid;
        icon = _data.playerinfo.icon;
        playerid = _data.playerinfo.playerid;
        gold = _data.playerinfo.gold;
        // silver is read from the reply field named sliver.
        silver = _data.playerinfo.sliver;
        nickname = _data.playerinfo.name;
    }
}
