/*
 * Plain data records for players, fighters, items, titles, tasks and maps. They are mutable
 * structs, so a value read from a dictionary is a copy, and edits must be stored back, as
 * GameDataManager does.
 */
using UnityEngine;
using System;
/// <summary>
/// 存数据的结构体
/// </summary>
[Serializable]
public class GameStructs
{
    public struct Player
    {
        public int id;
        public int playerid;
        public string name;
        public int fighttype;
        public int like;
        public int level;
        public string genius;
        public int hp;
        public int atk;
    }

    public struct Fighter
    {
        public int id;
        public int playerid;
        public string name;
        public int pay;
        public int unlockmoney;
        public int unlock;
        public int open;
        public int hp;
        public int atk;
    }

    /// <summary>
    /// Only id, count, sellcount, reward and isnew come from the save file; GameDataManager leaves
    /// the remaining fields at their defaults.
    /// </summary>
    public struct Item
    {
        public int id;
        public int iconid;
        public int price;
        public string name;
        public int map;
        public int frame;
        public int selltype;
        public string genius;
        public string desc;
        public int count;
        public int sellcount;
        public int reward;
        /// <summary>
        /// 0 when marked new, 1 otherwise, as UpdateItemInfo stores it.
        /// </summary>
        public int isnew;
    }


    [Serializable]
    public struct Title
    {
        public int id;
        public int playerid;
        public string desc;
        public string title;
        public int rewardmoney;
        public int rewardjudge;
        public int condition;
        public int itemid;

    }

    [SerializeField]
    public struct PlayerInfos
    {
        public Title[] Titles;
        public Task[] Tasks;

    }
    //每日任务
    [Serializable]
    public struct Task
    {
        public int id;
        public int playerid;
        public string desc;
        public string title;
        public int rewardmoney;
        public int rewardjudge;
        public int condition;
        public int itemid;
        /// <summary>
        /// Both flags hold 0 for a true argument to UpdateTaskInfo and 1 for false.
        /// </summary>
        public int isnew;
        public int finish;
    }
    //地图
    public struct Map
    {
        public int id;
        public int iconid;
        public string name;
        public int hp;
        /// <summary>
        /// Saved and reloaded through the map element's hprecord attribute.
        /// </summary>
        public int hprecord;
        public int atk;
        public int power;
        public string genius;
    }
}
