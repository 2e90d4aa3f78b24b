/*
 * Static UI text tables, read by index: six phrases for how hard an item is to sell, six reward
 * labels ending in "+" for a value to follow, and two ranking result messages.
 */
using UnityEngine;

public class LangueConfig
{
    public static string[] SellTypeString = new string[]
    {
             "非常容易销售出去"
    ,"容易销售出去"
    ,"卖的还不错"
    ,"难以销售出去"
    ,"这个很难销售出去"
    ,"基本上就是摆设"
    };
    public static string[] RewardString = new string[]
    {
            "角色体力+"
            ,"佣兵攻击力+"
            , "雇佣费折扣+"
            , "狂热的几率+"
            , "回复速度+"
            , "雇佣佣兵数+"
    };
    public static string[] RankResult = new string[]
   {
        "谢谢你，我会经常来光顾的。"
        ,"或许你要试试看多准备一些货物！"
   };

}
