/// <summary>
/// Declares data shapes only: nested structs, enums and two classes, with no methods, fields of its
/// own or shared state, so nothing here runs and no call order applies. Most types are flat records
/// of ints, floats, longs and strings. Several "List" structs wrap arrays of other records, such as
/// PlayerInfo holding PlayerEquipInfo[] and PlayerShopBuyInfoList holding BlackMarketItem[] and
/// ShopBuyInfo[]. The profession subset enums take their values from Profession, so renumbering
/// Profession changes them too. Copying any struct here copies its fields, but array fields still
/// point at the same array.
/// </summary>
public class SanGuoStruct
{
    /// <summary>
    /// 固定的黑市信息
    /// </summary>
    [System.Serializable]
    public class BlackMarketItem
    {
        /// <summary>
        /// 类型
        /// </summary>
        public byte type;
        /// <summary>
        /// 下标
        /// </summary>
        public int index;

        /// <summary>
        /// 道具的id   
        /// </summary>
        public int itemId;
        /// <summary>
        /// 道具的数量
        /// </summary>
        public int itemnum;
        /// <summary>
        /// 需要的道具id
        /// </summary>
        public int needitemId;
        /// <summary>
        /// 需要道具的数量
        /// </summary>
        public int needitemNum;
    }


    /// <summary>
    /// Unlike the rows around it this is a class, so variables hold references: two holders of one
    /// instance see each other's edits, and an unassigned variable or a fresh array slot holds null
    /// rather than a zeroed row. Its secondpoolId has the same name and type as
    /// RollMainInfoTemplateMapping.secondpoolId, so rows of the two types can be matched on that
    /// id.
    /// </summary>
    public class RollSecondInfoTemplateMapping
    {
        /// <summary>
        /// 二级卡池id
        /// </summary>
        public int secondpoolId;
        /// <summary>
        /// 道具的id
        /// </summary>
        public int itemId;

        /// <summary>
        /// 道具数量
        /// </summary>
        public int itemnum;

        /// <summary>
        /// 道具权重
        /// </summary>
        public int itemWeight;
        /// <summary>
        /// 需求道具id
        /// </summary>
        public int needitemId;
        /// <summary>
        /// 需求道具数量
        /// </summary>
        public int needitemNum;
    }

   


    /// <summary>
    /// System.Serializable marks a type for .NET serializers that look for the attribute; the
    /// structs in this file without it carry no such mark. In a default ActivityInfo, id is 0 and
    /// desc, start and end are null. start and end are plain strings, so nothing in this type
    /// checks their format.
    /// </summary>
    [System.Serializable]
    public struct ActivityInfo
    {
        public int id;
        public string desc;
        public string start;
        public string end;
    }

    /// <summary>
    /// Silver and gold each come as a base field and an add field, all separate ints with no
    /// relation built in. A default instance has every amount 0 and title, desc and url null.
    /// </summary>
    [System.Serializable]
    public struct AdInfo
    {
        public int id;
        public string title;
        public string desc;
        public string url;
        public int basesilver;
        public int basegold;
        public int addsilver;
        public int addgold;
    }

    /// <summary>
    /// ProfessionID is a plain int rather than the Profession enum, so any int can be stored,
    /// including 0 and values that no Profession member names.
    /// </summary>
    [System.Serializable]
    public struct AddPlayerInfo
    {
        public int mapid;
        public int idx;
        public int id;
        public int ProfessionID;
        public int exp;
    }

    [System.Serializable]
    public struct AlertInfo
    {
        public int idx;
        public string desc;
    }

    /// <summary>
    /// The six pool ids are numbered fields rather than an array, so a seventh needs a new field
    /// plus changes to every reader. buy defaults to false in a default instance. The type has no
    /// Serializable attribute.
    /// </summary>
    public struct BlackMarketTemplate
    {
        public int id;
        public string startTime;
        public string endTime;
        public int maxFresh;
        public int freshPrice;
        public int freshTime;
        public int mainId1;
        public int mainId2;
        public int mainId3;
        public int mainId4;
        public int mainId5;
        public int mainId6;
        public bool buy;
    }

    /// <summary>
    /// icon is an int here, while CardInfo, ItemInfo and EquipItemInfo store icon as a string, so
    /// copying between these types needs a conversion.
    /// </summary>
    public struct BrokenInfo
    {
        public int id;
        public string name;
        public int icon;
        public string desc;
        public int type;
        public int count;
        public int targetid;
        public int targetcount;
        public int synthesisid;
    }

    /// <summary>
    /// A default CDKlist has cdkid set to null rather than an empty array, so code that reads it
    /// must check for null before taking Length or iterating.
    /// </summary>
    [System.Serializable]
    public struct CDKlist
    {
        public int[] cdkid;
    }

    [System.Serializable]
    public struct CardInfo
    {
        public int id;
        public string name;
        public string icon;
        public string desc;
        public int type;
        public int num;
        public int color;
    }

    /// <summary>
    /// valuemin and valuemax give a range, but nothing in the struct keeps valuemin at or below
    /// valuemax or valuesplit above zero; a row with min 10 and max 5 is stored as it is.
    /// </summary>
    public struct EnchantBaseInfo
    {
        public int id;
        public int quality;
        public int type;
        public int valuemin;
        public int valuemax;
        public int valuesplit;
        public int price;
    }

    /// <summary>
    /// Holds both fixed stats (hp to technique, with float growth rates) and the per-item state
    /// also found in PlayerEquipItemInfo (level, exp, star, enchant slots, skilllevel, equipindex,
    /// equipplayerid). The shared field names let that state be copied field by field between the
    /// two types.
    /// </summary>
    public struct EquipInfo
    {
        public int id;
        public string name;
        public int icon;
        public int type;
        public int star;
        public int part;
        /// <summary>
        /// The six base stats are ints while the matching growth rates below are floats, so an int
        /// stat combined with a rate gives a float that needs an explicit cast to be stored back
        /// into an int field; for example, 100 + 2.5f is 102.5f, which casts to 102.
        /// </summary>
        public int hp;
        public int atk;
        public int intell;
        public int def;
        public int res;
        public int technique;
        public string skillname;
        public string skilldesc;
        public string skilldesc2;
        public string skilldesc3;
        public float hpadd;
        public float atkadd;
        public float intelladd;
        public float defadd;
        public float resadd;
        public float techniqueadd;
        public int level;
        public int levelMax;
        /// <summary>
        /// Three fixed enchant slots, each a type and value pair, matching PlayerEquipItemInfo's
        /// enchanttype1 to enchantvalue3. A slot left at its default reads as type 0 and value 0.
        /// </summary>
        public int enchanttype1;
        public int enchantvalue1;
        public int enchanttype2;
        public int enchantvalue2;
        public int enchanttype3;
        public int enchantvalue3;
        public int exp;
        public int enchantquality;
        public int skilllevel;
        public int equipindex;
        public int equipplayerid;
    }

    /// <summary>
    /// Carries a different stat set from EquipInfo: hp, atk and def plus skillatk and skilldef,
    /// with no intell, res or technique. So code cannot treat the two types alike field by field.
    /// </summary>
    [System.Serializable]
    public struct EquipItemInfo
    {
        public int id;
        public string name;
        public string desc;
        public int type;
        public int quality;
        public string icon;
        public int hp;
        public int atk;
        public int def;
        public int skillatk;
        public int skilldef;
        public int moneytype;
        public int price;
    }

    /// <summary>
    /// Nothing is 0, which is also default(EquipPart), so a zeroed value cast to this enum reads as
    /// Nothing. EquipInfo.part is an int, so using it here needs a cast, and ints outside 0 to 4
    /// cast without error but match no member.
    /// </summary>
    public enum EquipPart
    {
        Nothing = 0,

        Weapon = 1,

        Helmet = 2,

        Armour = 3,

        Jewelry = 4,
    }

    /// <summary>
    /// Three tracks (lead, broken, player) each store a next and a total value per row. The struct
    /// does not derive one from the other, so both must be kept consistent in the data.
    /// </summary>
    public struct ExpBaseInfo
    {
        public int id;
        public int level;
        public int leadnext;
        public int leadtotal;
        public int brokennext;
        public int brokentotal;
        public int playernext;
        public int playertotal;
    }

    /// <summary>
    /// Three int fields only, with no link to the enums in this file; hardtype and rolltype accept
    /// any int.
    /// </summary>
    [System.Serializable]
    public struct GameHard
    {
        public int gameid;
        public int hardtype;
        public int rolltype;
    }

    /// <summary>
    /// Wraps an array of GameHard; a default instance has list null. Unlike GameHard it has no
    /// Serializable attribute.
    /// </summary>
    public struct GameHardList
    {
        public GameHard[] list;
    }

    /// <summary>
    /// herolist is one string rather than an array, so any splitting into individual hero ids
    /// happens outside this type.
    /// </summary>
    [System.Serializable]
    public struct GroupSelectInfo
    {
        public int grouptype;
        public string herolist;
        public string name;
        public string desc;
    }

    [System.Serializable]
    public struct GroupSelectlist
    {
        public int[] groupselect;
    }

    [System.Serializable]
    public struct HelpInfo
    {
        public int id;
        public string desc;
        public string name;
    }

    /// <summary>
    /// The six stat names match those in EquipInfo and PlayerBaseInfo, so a hero's base values can
    /// be added field by field with equipment values.
    /// </summary>
    public struct HeroBaseInfo
    {
        public int hp;
        public int atk;
        public int intell;
        public int def;
        public int res;
        public int technique;
    }

    /// <summary>
    /// Holds the same ProfessionID, Type, InfoId, X, Y, exp, hp and mp fields as PlayerInfo, but
    /// uses Key where PlayerInfo has uuid and Postion, so converting between them must map those
    /// fields by hand.
    /// </summary>
    public struct Info
    {
        public int Key;
        public int ProfessionID;
        public int Type;
        public int InfoId;
        public int X;
        public int Y;
        public int exp;
        public int hp;
        public int mp;
    }

    /// <summary>
    /// 文官1 is set to 1 and 军师1 takes 2 by implicit increment. These match the first two Profession
    /// values, but InfoID is a separate enum type, so converting between the two needs a cast
    /// through int.
    /// </summary>
    public enum InfoID
    {
        文官1 = 1,
        军师1,
    }

    /// <summary>
    /// moneytype and price are separate ints, so a price means nothing without its money type; a
    /// default row has both at 0.
    /// </summary>
    [System.Serializable]
    public struct ItemInfo
    {
        public int id;
        public string name;
        /// <summary>
        /// icon名字
        /// </summary>
        public string icon;
        public string desc;
        /// <summary>
        /// 物品类型
        /// </summary>
        public int type;
        /// <summary>
        /// 物品品质
        /// </summary>
        public int quality;
        /// <summary>
        /// 物品值
        /// </summary>
        public int value;
        /// <summary>
        /// 金钱类型
        /// </summary>
        public int moneytype;
        /// <summary>
        /// 出售价格
        /// </summary>
        public int price;
    }

    /// <summary>
    /// Currency fields and the time fields are long while power and powermax are int. Adding an int
    /// reward from AdInfo or MapBase widens without a cast, but putting a long back into an int
    /// field needs an explicit one.
    /// </summary>
    public struct LeaderInfo
    {
        public int icon;
        public string LeadNmae;
        public long silver;
        public long gold;
        public long jewel;
        public long provetime;
        public int power;
        public int powermax;
        public long powertime;
        public long powerbuytime;
        public string giftinfo;
        public int exp;
        public int level;
        public int powerbuycount;
    }


    /// <summary>
    /// Rows of LotteryMain and LotterySub can be matched on subID. weight is a plain int, so
    /// nothing here stops a weight of zero or below or makes weights sum to any fixed total.
    /// </summary>
    [System.Serializable]
    public struct LotteryMain
    {
        public int mainID;
        public int subID;
        public int weight;
    }

    /// <summary>
    /// itemNum and weight are independent: weight can vary how often a row is chosen without
    /// changing how many items it gives.
    /// </summary>
    [System.Serializable]
    public struct LotterySub
    {
        public int subID;
        public int itemID;
        public int itemNum;
        public int weight;
    }

    /// <summary>
    /// Rewards come in silver and gold pairs for four tiers (easy, normal, hard, extra). playerbuff
    /// and enemylist are single strings, so any parsing into ids happens elsewhere.
    /// </summary>
    [System.Serializable]
    public struct MapBase
    {
        public int mapidx;
        public int mapid;
        public string name;
        public int playercount;
        public string playerbuff;
        public int playertarget;
        public int targetid;
        public string enemylist;
        public int easysilver;
        public int easygold;
        public int normalsilver;
        public int normalgold;
        public int hardsilver;
        public int hardgold;
        public int extrasilver;
        public int extragold;
    }

    /// <summary>
    /// key is stored apart from X and Y, so nothing here keeps it consistent with the coordinates;
    /// code that changes one must update the other.
    /// </summary>
    public struct MapInfo
    {
        public int key;
        public int X;
        public int Y;
        /// <summary>
        /// 地图编号
        /// </summary>
        public int index;
        /// <summary>
        /// 地块类型
        /// </summary>
        public int type;
        /// <summary>
        /// 可走区域
        /// </summary>
        public int road;
    }

    public struct PlayerActivcityInfo
    {
        /// <summary>
        /// rewardtime is a long, matching the other time stamps in this file such as
        /// LeaderInfo.powertime; its unit is not fixed by this struct.
        /// </summary>
        public long rewardtime;
        /// <summary>
        /// 已进行装备奖励次数
        /// </summary>
        public int equiprewardcout;
        /// <summary>
        /// 已进行经验奖励次数
        /// </summary>
        public int exprewardcout;
        /// <summary>
        /// 已进行士兵奖励次数
        /// </summary>
        public int soldierrewardcout;
        /// <summary>
        /// 已进行金币奖励次数
        /// </summary>
        public int goldrewardcout;
        /// <summary>
        /// 金币奖励类型：0-银币，1-黄金，2-宝石
        /// </summary>
        public int goldtype;
    }

    /// <summary>
    /// Combines table stats (hp to technique with float growth), seven profession slots, troop
    /// bonuses and per-instance fields such as uuid, ProfessionID and fightvalue in one flat
    /// record.
    /// </summary>
    [System.Serializable]
    public struct PlayerBaseInfo
    {
        public int id;
        public string name;
        public int iconid;
        /// <summary>
        /// 品质
        /// </summary>
        public int quality;
        public int hp;
        public int atk;
        public int intell;
        public int def;
        public int res;
        public int technique;
        public float hpadd;
        public float atkadd;
        public float intelladd;
        public float defadd;
        public float resadd;
        public float techniqueadd;
        public int star;
        public int level;
        /// <summary>
        /// Seven fixed profession slots instead of an array. An unused slot defaults to 0, and
        /// Profession starts at 1, so 0 never names a profession and can tell an empty slot from a
        /// filled one.
        /// </summary>
        public int professionid1;
        public int professionid2;
        public int professionid3;
        public int professionid4;
        public int professionid5;
        public int professionid6;
        public int professionid7;
        /// <summary>
        /// These troop bonuses are ints, while Soldier and SoldierInfo store their hpadd-style
        /// bonuses as floats, so mixing them brings in float arithmetic and a cast back to int.
        /// </summary>
        public int SoldierHpAdd;
        public int SoldierAtkAdd;
        public int SoldierDefAdd;
        public int SoldierResAdd;
        public int SynthesisItemId;
        public int uuid;
        public int ProfessionID;
        public int fightvalue;
        public int music;
    }

    /// <summary>
    /// Elements of this type sit in PlayerInfo.equiplist and PlayerEquipList.list. Being a struct,
    /// reading an element from those arrays into a local and changing it leaves the array element
    /// unchanged unless it is written back.
    /// </summary>
    [System.Serializable]
    public struct PlayerEquipInfo
    {
        public int uid;
        public int equipidx;
        public int equipid;
        public int num;
    }

    /// <summary>
    /// Per-item equipment state whose level, exp, star, enchant and equipplayerid fields share
    /// their names with EquipInfo, so an EquipInfo can be filled from one of these field by field.
    /// </summary>
    [System.Serializable]
    public struct PlayerEquipItemInfo
    {
        public int equipindex;
        public int itemid;
        public int itemcount;
        public int itemType;
        public int level;
        public int exp;
        public int star;
        public int levelmax;
        public int enchantquality;
        public int enchanttype1;
        public int enchantvalue1;
        public int enchanttype2;
        public int enchantvalue2;
        public int enchanttype3;
        public int enchantvalue3;
        public int skilllevel;
        public int equipplayerid;
    }

    /// <summary>
    /// Pairs an index with an array of PlayerEquipItemInfo; a default instance has list null. It
    /// has no Serializable attribute.
    /// </summary>
    public struct PlayerEquipItemInfoList
    {
        public int euiqpindex;
        public PlayerEquipItemInfo[] list;
    }

    /// <summary>
    /// A default instance has list null and equipidx 0, so readers must check for null before
    /// iterating.
    /// </summary>
    [System.Serializable]
    public struct PlayerEquipList
    {
        public int equipidx;
        public PlayerEquipInfo[] list;
    }

    /// <summary>
    /// Wei is 0 and so is default(PlayerGroup); a zeroed field cast to this enum reads as Wei
    /// rather than as no group.
    /// </summary>
    public enum PlayerGroup
    {
        Wei = 0,
        Shu = 1,
        Wu = 2,
        Luan = 3,
        Ye = 4,
    }
    /// <summary>
    /// 存储已经参加战争的将领信息
    /// </summary>
    [System.Serializable]
    public struct PlayerInfo
    {
        public int uuid;    // 保存唯一值
        public int Postion;
        /// <summary>
        /// 角色职业id
        /// </summary>
        public int ProfessionID;  
        /// <summary>
        /// 将领类型  战士，勇士，弓兵等
        /// </summary>
        public int Type;
        /// <summary>
        /// 将领唯一ID
        /// </summary>
        public int InfoId;
        /// <summary>
        /// X and Y are plain ints with no bounds here; nothing ties them to the size of any MapInfo
        /// grid.
        /// </summary>
        public int X;
        public int Y;
        public int exp;
        public int hp;
        public int mp;
        public int mode;
        public int master;
        /// <summary>
        /// 战争结束后，表示始终在战争中的将领等级
        /// </summary>
        public int level;
        /// <summary>
        /// 攻城战唯一值
        /// </summary>
        public int soldierid;
        /// <summary>
        /// Profession skill data, profession list, equipment and skills are stored here as single
        /// strings, so any parsing into ids happens outside this type.
        /// </summary>
        public string ProfessionSkillful;
        public string ProfessionList;
        /// <summary>
        /// Equiplist (a string) and equiplist (an array of PlayerEquipInfo, below) are two separate
        /// fields because C# names are case-sensitive. Updating one leaves the other as it was.
        /// </summary>
        public string Equiplist;
        public string skilllist;
        /// <summary>
        /// 将领星级
        /// </summary>
        public int star;
        public int fightvalue;
        /// <summary>
        /// Copying a PlayerInfo copies this array reference, not the elements, so both copies share
        /// one array: setting equiplist[0] through one copy shows in the other, while giving one
        /// copy a new array does not.
        /// </summary>
        public PlayerEquipInfo[] equiplist;
    }

    /// <summary>
    /// playerindex sits beside the array; a default instance has list null, not an empty array.
    /// </summary>
    [System.Serializable]
    public struct PlayerInfoList
    {
        public int playerindex;
        public PlayerInfo[] list;
    }

    [System.Serializable]
    public struct PlayerItemInfo
    {
        public int itemid;
        public int itemcount;
    }

    /// <summary>
    /// Wraps PlayerItemInfo[]; unlike its element type it has no Serializable attribute, and a
    /// default instance has list null.
    /// </summary>
    public struct PlayerItemInfoList
    {
        public PlayerItemInfo[] list;
    }

    /// <summary>
    /// No member has the value 0, so default(PlayerLevel) is an unnamed 0. Values start at 1 and
    /// then rise in steps of 5 to 90; a cast such as (PlayerLevel)12 is legal but names no member,
    /// and Enum.IsDefined returns false for it.
    /// </summary>
    public enum PlayerLevel
    {
        等级1 = 1,
        等级5 = 5,
        等级10 = 10,
        等级15 = 15,
        等级20 = 20,
        等级25 = 25,
        等级30 = 30,
        等级35 = 35,
        等级40 = 40,
        等级45 = 45,
        等级50 = 50,
        等级55 = 55,
        等级60 = 60,
        等级65 = 65,
        等级70 = 70,
        等级75 = 75,
        等级80 = 80,
        等级85 = 85,
        等级90 = 90,
    }

    public struct PlayerLotteryMapping
    {
        /// <summary>
        /// 将领 id
        /// </summary>
        public int playerId;
        /// <summary>
        /// 银币转动时间
        /// </summary>
        public long seliverRemainTime;
        /// <summary>
        /// 黄金转动时间
        /// </summary>
        public long goldRemainTime;
        /// <summary>
        /// 技能转动次数
        /// </summary>
        public int skillCount;
        /// <summary>
        /// 金币转动次数
        /// </summary>
        public int goldCount;
        /// <summary>
        /// goldcd and selivercd are ints while the remaining-time and box-finish fields are longs,
        /// so comparing or adding them mixes types and widens to long.
        /// </summary>
        public int goldcd;
        public int selivercd;
        public long goldboxfinishtime;
        public long silverboxfinishtime;
        /// <summary>
        /// goldboxtype and goldboxcount are bytes, holding 0 to 255. Adding in int and casting back
        /// wraps in an unchecked context: (byte)(255 + 1) gives 0.
        /// </summary>
        public byte goldboxtype;
        public byte goldboxcount;
        /// <summary>
        /// 大地图宝箱
        /// </summary>
        public int soulBoxCount;
        public int firstRoll; //是否已经进行一次来免费转动了
    }

    /// <summary>
    /// Stores normal and hard star totals separately, each with its own rewarded count, so awarding
    /// a hard-mode reward does not change the normal-mode fields.
    /// </summary>
    [System.Serializable]
    public struct PlayerMapInfo
    {
        public int mapid;
        public int type;
        public int starcount;
        public int rewardstar;
        public int hardstarcount;
        public int hardrewardstar;
        public int reward;
    }

    /// <summary>
    /// 张角 is set to 1 and each later member takes the previous value plus one, so 士兵 is 2 and 邓茂,
    /// the last, is 94. Inserting, removing or reordering a name shifts every value after it.
    /// </summary>
    public enum PlayerName
    {
        张角 = 1,
        士兵,
        程志远,
        郭武,
        张梁,
        张宝,
        刘备,
        关羽,
        张飞,
        曹操,
        孙坚,
        侯成,
        华雄,
        李儒,
        郭汜,
        吕布,
        郝萌,
        樊稠,
        高顺,
        王凯,
        糜竺,
        赵云,
        夏侯渊,
        曹洪,
        夏侯惇,
        典韦,
        于禁,
        孙乾,
        张辽,
        郭嘉,
        许诸,
        曹仁,
        荀彧,
        孔明,
        徐晃,
        程昱,
        黄盖,
        周瑜,
        鲁肃,
        李典,
        贾诩,
        王修,
        蔡瑁,
        张郃,
        杨修,
        蒋干,
        周仓,
        廖化,
        庞统,
        吕蒙,
        潘璋,
        周泰,
        张昭,
        程普,
        甘宁,
        太史慈,
        诸葛瑾,
        张纮,
        丁奉,
        徐盛,
        凌统,
        伊籍,
        马超,
        马岱,
        黄忠,
        蒋宛,
        魏延,
        冷苞,
        刘璋,
        严颜,
        法正,
        邓芝,
        刘晙,
        雷铜,
        许靖,
        刘巴,
        黄权,
        杨怀,
        高沛,
        杨松,
        李恢,
        张任,
        张苞,
        关平,
        司马懿,
        孙权,
        邓艾,
        力士,
        法力士,
        甘夫人,
        糜夫人,
        黄巾军,
        甄姬,
        邓茂
    }

    /// <summary>
    /// level, levelmax and finish are independent ints; nothing here keeps level at or below
    /// levelmax.
    /// </summary>
    [System.Serializable]
    public struct PlayerProfession
    {
        public int id;
        public int level;
        public int levelmax;
        public int finish;
    }

    /// <summary>
    /// A default instance has list null, so readers need a null check before iterating.
    /// </summary>
    [System.Serializable]
    public struct PlayerProfessionList
    {
        public PlayerProfession[] list;
    }

    public struct PlayerSetInfo
    {
        public int id;
        public string name;
        public int iconid;
    }

    /// <summary>
    /// Holds black-market counters and times together with two arrays of different kinds: one of
    /// class references and one of structs.
    /// </summary>
    public struct PlayerShopBuyInfoList
    {
        /// <summary>
        /// 获得的魂匣次数
        /// </summary>
        public int soulbox;

        /// <summary>
        /// 黑市道具刷新次数 
        /// </summary>
        public int blackrefreshcount;


        /// <summary>
        /// 黑市刷新时间
        /// </summary>
        public long blackrefreshtime;

        /// <summary>
        /// 黑市价格时间（取出东西时重置） 
        /// </summary>
        public long blackpricetime;


        /// <summary>
        /// BlackMarketItem is a class, so new BlackMarketItem[n] gives n null slots that each need
        /// their own instance, whereas new ShopBuyInfo[n] for list below gives n zeroed records
        /// ready to use.
        /// </summary>
        public BlackMarketItem[] blackitem;
        public ShopBuyInfo[] list;
    }

    /// <summary>
    /// signtime is a long like the other time stamps; signtype, signcount and signmonth accept any
    /// int.
    /// </summary>
    public struct PlayerSignInfo
    {
        public long signtime;
        public int signtype;
        public int signcount;
        public int signmonth;
    }

    /* 说明：将领每个兵种训练的基本信息表（表格BASE_TRIN_TYPE） */
    [System.Serializable]
    public struct PlayerSoldierTrainInfo
    {
        public int id;
        public int level;
        /// <summary>
        /// fillover is a plain int, with no range kept here.
        /// </summary>
        public int fillover;
    }

    /// <summary>
    /// A default instance has list null; the type has no Serializable attribute.
    /// </summary>
    public struct PlayerSoldierTrainInfoList
    {
        public PlayerSoldierTrainInfo[] list;
    }


    [System.Serializable]
    public struct PlayerStageInfo
    {
        public int stageid;
        public int open;
        public int star;
        public int hardstar;
        public int maptype;
        public int cleancount;
        public int cleancounthard;
    }

    [System.Serializable]
    public struct PlayerStageInfoList
    {
        /// <summary>
        /// stageime sits beside two arrays, list and maplist, which are separate and can differ in
        /// length; a default instance has both null.
        /// </summary>
        public long stageime;
        public PlayerStageInfo[] list;
        public PlayerMapInfo[] maplist;
    }

    /// <summary>
    /// Wait is 0, so a zeroed field cast to PlayerState reads as Wait.
    /// </summary>
    public enum PlayerState
    {
        Wait = 0,
        End = 1,
        Npc = 2,
        Frozen = 3,
    }


    [System.Serializable]
    public struct PlayerTaskInfo
    {
        public int taskid;
        public int tasktype;
        public int taskvalue;
    }

    [System.Serializable]
    public struct PlayerTaskList
    {
        /// <summary>
        /// time is a long stored once for the whole list rather than per task.
        /// </summary>
        public long time;
        public PlayerTaskInfo[] list;
    }

    /// <summary>
    /// Player is 0, so a default value reads as Player rather than Enemy or Friend.
    /// </summary>
    public enum PlayerType
    {
        Player = 0,
        Enemy = 1,
        Friend = 2,
    }

    /// <summary>
    /// Values run from 1 to 7 in the listed order (枪兵 1 through 步兵 7). The seven member names are
    /// also the names of the seven troop enums at the end of this class.
    /// </summary>
    public enum ProTypeID
    {
        枪兵 = 1,
        骑兵,
        弓兵,
        强盗,
        文官,
        游侠,
        步兵,
    }

    /// <summary>
    /// 职业id
    /// </summary>
    [System.Serializable]
    public enum Profession
    {
        /// <summary>
        /// Values run from 1 to 71 in declaration order, with only 文官1 set explicitly. The subset
        /// enums below copy these values, so inserting a member here renumbers every later
        /// profession and the subset members that point at them.
        /// </summary>
        文官1 = 1,
        军师1,
        军师2,
        神机军师1,
        神机军师2,
        神机军师3,
        谋士1,
        谋士2,
        神算谋士1,
        神算谋士2,
        神算谋士3,
        究极军师1,
        究极军师2,
        究极军师3,
        究极军师4,
        魔兽将军1,
        魔兽将军2,
        魔兽将军3,
        魔兽将军4,
        骠骑大将1,
        骠骑大将2,
        骠骑大将3,
        车骑将军1,
        车骑将军2,
        车骑将军3,
        车骑将军4,
        骑兵1,
        骑兵2,
        魔龙将军1,
        魔龙将军2,
        魔龙将军3,
        魔龙将军4,
        飞马大将1,
        飞马大将2,
        飞马大将3,
        神龙将军1,
        神龙将军2,
        神龙将军3,
        神龙将军4,
        战士1,
        金甲将军1,
        金甲将军2,
        金甲将军3,
        铁铠大将1,
        铁铠大将2,
        铁铠大将3,
        虎威将军1,
        虎威将军2,
        虎威将军3,
        勇士1,
        勇士2,
        神剑将军1,
        神剑将军2,
        神剑将军3,
        巨剑大将1,
        巨剑大将2,
        巨剑大将3,
        巨斧将军1,
        巨斧将军2,
        巨斧将军3,
        巨炮将军1 , 
        巨炮将军2 , 
        巨炮将军3 ,
        弩手1,
        弩手2,
        弩手3,
        弓兵1,
        弓兵2,
        神箭手1,
        神箭手2,
        神箭手3
    }

    /// <summary>
    /// 职业基础id
    /// </summary>
    [System.Serializable]
    public enum ProfessionBase
    {
        /// <summary>
        /// Members listed out of numeric order: 战士1 = 40, 文官1 = 1, 骑兵1 = 27, 勇士1 = 50, 弓兵1 = 67.
        /// Order of declaration has no effect on an enum's values.
        /// </summary>
        战士1 = Profession.战士1,
        文官1 = Profession.文官1,
        骑兵1 = Profession.骑兵1,
        勇士1 = Profession.勇士1,
        弓兵1 = Profession.弓兵1,
    }

    /// <summary>
    /// 功城
    /// </summary>
    [System.Serializable]
    public enum ProfessionGONG
    {
        /// <summary>
        /// Covers Profession values 61 to 71 with no gaps; 弓兵1 (67) is named both here and in
        /// ProfessionBase.
        /// </summary>
        巨炮将军1 = Profession.巨炮将军1,
        巨炮将军2 = Profession.巨炮将军2,
        巨炮将军3 = Profession.巨炮将军3,
        弩手1 = Profession.弩手1,
        弩手2 = Profession.弩手2,
        弩手3 = Profession.弩手3,
        弓兵1 = Profession.弓兵1,
        弓兵2 = Profession.弓兵2,
        神箭手1 = Profession.神箭手1,
        神箭手2 = Profession.神箭手2,
        神箭手3 = Profession.神箭手3,
    }

    [System.Serializable]
    public struct ProfessionInfo
    {
        public int id;
        public string name;
        public int level;
        public int basicpro;
        public int mp;
        public int hp;
        public int atk;
        public int def;
        public int intell;
        public int res;
        public int technique;
        public int protype;
        public int range;
        public int atkrange;
        public int atktype;
        public int damagetype;
        public int exp;
        public int nextexp;
        public string skill;
        public string zhaungzhi;
        public int canchange;
        public int mapicon;
        public int idleicon;
        public int attackicon;
        public int deficon;
        public string desc;
        public int selecticon;
        public int professionitemid;
        public int soldierid1;
        public int soldierid2;
        public int skillid1;
        public int skillid2;
        /// <summary>
        /// The growth fields here are ints, while PlayerBaseInfo and EquipInfo use floats for
        /// fields of the same names, so copying those values into this type needs a cast that drops
        /// the fraction.
        /// </summary>
        public int hpadd;
        public int atkadd;
        public int defadd;
        public int intelladd;
        public int resadd;
        public int techniqueadd;
    }

    /// <summary>
    /// Four fixed item and count pairs; a pair left at 0 and 0 is how an unused slot looks in a
    /// default instance.
    /// </summary>
    public struct ProfessionItemInfo
    {
        public int index;
        public int id;
        public string name;
        public int quality;
        public int prolevel;
        public int itemid1;
        public int itemcount1;
        public int itemid2;
        public int itemcount2;
        public int itemid3;
        public int itemcount3;
        public int itemid4;
        public int itemcount4;
        public int levellimt;
    }

    /// <summary>
    /// 骑兵
    /// </summary>
    [System.Serializable]
    public enum ProfessionQI
    {
        /// <summary>
        /// Covers Profession values 16 to 39 with no gaps, each set explicitly from Profession.
        /// </summary>
        魔兽将军1 = Profession.魔兽将军1,
        魔兽将军2 = Profession.魔兽将军2,
        魔兽将军3 = Profession.魔兽将军3,
        魔兽将军4 = Profession.魔兽将军4,
        骠骑大将1 = Profession.骠骑大将1,
        骠骑大将2 = Profession.骠骑大将2,
        骠骑大将3 = Profession.骠骑大将3,
        车骑将军1 = Profession.车骑将军1,
        车骑将军2 = Profession.车骑将军2,
        车骑将军3 = Profession.车骑将军3,
        车骑将军4 = Profession.车骑将军4,
        骑兵1 = Profession.骑兵1,
        骑兵2 = Profession.骑兵2,
        魔龙将军1 = Profession.魔龙将军1,
        魔龙将军2 = Profession.魔龙将军2,
        魔龙将军3 = Profession.魔龙将军3,
        魔龙将军4 = Profession.魔龙将军4,
        飞马大将1 = Profession.飞马大将1,
        飞马大将2 = Profession.飞马大将2,
        飞马大将3 = Profession.飞马大将3,
        神龙将军1 = Profession.神龙将军1,
        神龙将军2 = Profession.神龙将军2,
        神龙将军3 = Profession.神龙将军3,
        神龙将军4 = Profession.神龙将军4,
    }

    [System.Serializable]
    public struct ProfessionSkillfulInfo
    {
        public int id;
        public int skillfullevel;
        public int skillfulfinish;
    }

    /// <summary>
    /// A default instance has list null; the type has no Serializable attribute.
    /// </summary>
    public struct ProfessionSkillfulInfoList
    {
        public ProfessionSkillfulInfo[] list;
    }


    /// <summary>
    /// 文官
    /// </summary>
    [System.Serializable]
    public enum ProfessionWen
    {
        /// <summary>
        /// Only 文官1 is tied to Profession; the other members take implicit increments, so they
        /// equal Profession's values 2 to 15 only while both enums list these names in the same
        /// order.
        /// </summary>
        文官1 = Profession.文官1,
        军师1,
        军师2,
        神机军师1,
        神机军师2,
        神机军师3,
        谋士1,
        谋士2,
        神算谋士1,
        神算谋士2,
        神算谋士3,
        究极军师1,
        究极军师2,
        究极军师3,
        究极军师4,
    }

    /// <summary>
    /// 勇士
    /// </summary>
    [System.Serializable]
    public enum ProfessionYongshi
    {
        /// <summary>
        /// Covers Profession values 41 to 60, each set explicitly. 战士1 (40) is not a member here.
        /// </summary>
        金甲将军1 = Profession.金甲将军1,
        金甲将军2 = Profession.金甲将军2,
        金甲将军3 = Profession.金甲将军3,
        铁铠大将1 = Profession.铁铠大将1,
        铁铠大将2 = Profession.铁铠大将2,
        铁铠大将3 = Profession.铁铠大将3,
        虎威将军1 = Profession.虎威将军1,
        虎威将军2 = Profession.虎威将军2,
        虎威将军3 = Profession.虎威将军3,
        勇士1 = Profession.勇士1,
        勇士2 = Profession.勇士2,
        神剑将军1 = Profession.神剑将军1,
        神剑将军2 = Profession.神剑将军2,
        神剑将军3 = Profession.神剑将军3,
        巨剑大将1 = Profession.巨剑大将1,
        巨剑大将2 = Profession.巨剑大将2,
        巨剑大将3 = Profession.巨剑大将3,
        巨斧将军1 = Profession.巨斧将军1,
        巨斧将军2 = Profession.巨斧将军2,
        巨斧将军3 = Profession.巨斧将军3,
    }

    /// <summary>
    /// start and end are strings, with no format checked here.
    /// </summary>
    public struct RecruiteInfo
    {
        public int id;
        public string name;
        public int icon;
        public string desc;
        public int quality;
        public int type;
        public int money;
        public string start;
        public string end;
        public int lotterytype;
        public int recruiteparperid;
    }




    /// <summary>
    /// Ten pool ids plus pricing, first-roll and black-market refresh settings sit in one flat
    /// record; the pool fields are numbered rather than an array, so adding a pool means adding a
    /// field.
    /// </summary>
    public struct RollInfoTemplateMapping
    {
        /// <summary>
        /// key（对应于游戏的id）
        /// </summary>
        public int type;
        /// <summary>
        /// 抽卡 主卡池
        /// </summary>
        public int mainId1;
        /// <summary>
        /// 副本卡池道具
        /// </summary>
        public int mainId2;

        /// <summary>
        /// 历练卡池主道具
        /// </summary>
        public int mainId3;

        /// <summary>
        /// 历练卡池副道具
        /// </summary>
        public int mainId4;

        /// <summary>
        /// 黑市卡池
        /// </summary>
        public int mainId5;

        /// <summary>
        /// 黑市主卡池
        /// </summary>
        public int mainId6;

        /// <summary>
        /// 魂魄卡池主道具
        /// </summary>
        public int mainId7;

        /// <summary>
        /// 魂魄卡池副道具
        /// </summary>
        public int mainId8;


        /// <summary>
        /// 魂魄卡池替换道具
        /// </summary>
        public int mainId9;

        /// <summary>
        /// 人物魂魄重置卡池
        /// </summary>
        public int mainId10;
        /// <summary>
        /// 单抽价格
        /// </summary>
        public int rollPrice;

        /// <summary>
        /// 十连抽价格
        /// </summary>
        public int rollPriceTen;

        /// <summary>
        /// 首抽卡id
        /// </summary>
        public int fristItemId;

        /// <summary>
        /// 首抽卡数量
        /// </summary>
        public int fristItemCount;

        /// <summary>
        /// 抽卡券id
        /// </summary>
        public int rollPaperId;

        /// <summary>
        /// 黑市刷新类型
        /// </summary>
        public int refreshType;

        /// <summary>
        /// 黑市刷新次数
        /// </summary>
        public int refreshCount;

        /// <summary>
        /// 黑市刷新时间
        /// </summary>
        public int refreshTime;

        /// <summary>
        /// 获得魂匣固定道具
        /// </summary>
        public int missiontype;

        /// <summary>
        /// 获得魂匣固定数量
        /// </summary>
        public int missioncount;

        /// <summary>
        /// 购买黑市固定道具
        /// </summary>
        public int totalType;

        /// <summary>
        /// 购买黑市固定数量
        /// </summary>
        public int totalCount;

        /// <summary>
        /// 卡池替换道具
        /// </summary>
        public int replaceId;
    }

    /// <summary>
    /// A struct, whereas RollSecondInfoTemplateMapping is a class, so these rows are copied by
    /// value and those are shared by reference. secondWeight is a plain int with no range kept.
    /// </summary>
    public struct RollMainInfoTemplateMapping
    {
        /// <summary>
        /// 主卡池池子id
        /// </summary>
        public int mainpoolId;
        /// <summary>
        /// 二级卡池id
        /// </summary>
        public int secondpoolId;

        /// <summary>
        /// 二级卡池权重
        /// </summary>
        public int secondWeight;
    }


    [System.Serializable]
    public struct ShopBuyInfo
    {
        public int id;
        /// <summary>
        /// buytime is a long and buycount an int; a default record reads as id 0, time 0 and count
        /// 0.
        /// </summary>
        public long buytime;
        public int buycount;
    }

    /// <summary>
    /// limittype, limitmonth and limitweek are independent ints, and four fixed item and count
    /// pairs describe the contents.
    /// </summary>
    public struct ShopInfo
    {
        public int id;
        public string name;
        public int type;
        public int icon;
        public string desc;
        public int limittype;
        public int money;
        public int price;
        public int limitmonth;
        public int limitweek;
        public int itemid1;
        public int itemcount1;
        public int itemid2;
        public int itemcount2;
        public int itemid3;
        public int itemcount3;
        public int itemid4;
        public int itemcount4;
        public int buygiftcount;
    }

    /// <summary>
    /// ifDouble is an int rather than a bool, so values other than 0 and 1 can be stored.
    /// </summary>
    public struct SignInfo
    {
        public int month;
        public int day;
        public int itemid;
        public int itemnum;
        public int ifDouble;
    }

    /// <summary>
    /// dismin and dismax are independent ints, so a row with a minimum above its maximum is kept as
    /// it is. damagevalue and magicvalue are floats, while the other numeric fields are ints.
    /// </summary>
    [System.Serializable]
    public struct Skill
    {
        /// <summary>
        /// 技能id
        /// </summary>
        public int id;
        /// <summary>
        /// 名字
        /// </summary>
        public string name;
        /// <summary>
        /// 最小射程
        /// </summary>
        public int dismin;
        /// <summary>
        /// 最大射程
        /// </summary>
        public int dismax;
        /// <summary>
        /// 作用范围（1-1）
        /// </summary>
        public int place;
        /// <summary>
        /// 伤害（1-1）
        /// </summary>
        public int damage;
        /// <summary>
        /// 未知，暂时用不到
        /// </summary>
        public string iconname;
        /// <summary>
        /// 动画次数
        /// </summary>
        public int count;
        /// <summary>
        /// 动画循环次数
        /// </summary>
        public int loopcount;
        /// <summary>
        /// x轴偏移量
        /// </summary>
        public int offsetx;
        /// <summary>
        /// y轴偏移量
        /// </summary>
        public int offsety;
        /// <summary>
        /// 技能音效
        /// </summary>
        public int music;
        /// <summary>
        /// 描述
        /// </summary>
        public string desc;
        /// <summary>
        /// 伤害类（1-物理、2-魔法）
        /// </summary>
        public int damagetype;
        /// <summary>
        /// 是否需要有治疗技能
        /// </summary>
        public int cure;
        /// <summary>
        /// 实际伤害系数
        /// </summary>
        public float damagevalue;
        /// <summary>
        /// 魔法值消耗
        /// </summary>
        public float magicvalue;
        /// <summary>
        /// 冷却时间（暂时用不到）
        /// </summary>
        public int cd;
        /// <summary>
        /// 附带的buffid
        /// </summary>
        public int buffid;
        /// <summary>
        /// Buff持续回合数（暂时用不到）
        /// </summary>
        public int continuetime;
    }

    /// <summary>
    /// Only three members, 64 to 66, all set explicitly; any other skill id cast to SkillName names
    /// no member.
    /// </summary>
    public enum SkillName
    {
        死亡 = 64,
        休息 = 65,
        攻击 = 66,
    }

    /// <summary>
    /// Overlaps SoldierInfo but differs from it: this type has movetange where SoldierInfo has
    /// disrange, and has no restrain, restrained or type fields, so converting between them cannot
    /// be done field by field for every field.
    /// </summary>
    public struct Soldier
    {
        public int id;
        /// <summary>
        /// 兵种名称
        /// </summary>
        public string name;
        /// <summary>
        /// 兵种类型（归属于职业类型，取值就是职业id）
        /// </summary>
        public int protype;
        /// <summary>
        /// 攻击方式（1-近攻、2-远攻、3-功城)
        /// </summary>
        public int atktype;
        /// <summary>
        /// 伤害类型（1-物理、2-魔法）
        /// </summary>
        public int damagetype;
        /// <summary>
        /// 攻击范围
        /// </summary>
        public int atkrange;
        /// <summary>
        /// 移动范围
        /// </summary>
        public int movetange;
        /// <summary>
        /// 初始生命
        /// </summary>
        public int hp;
        /// <summary>
        /// 初始攻击
        /// </summary>
        public int atk;
        /// <summary>
        /// 初始防御
        /// </summary>
        public int def;
        /// <summary>
        /// 初始仙术
        /// </summary>
        public int res;
        /// <summary>
        /// 兵等级限制
        /// </summary>
        public int levellimit;
        /// <summary>
        /// 生命加成（不同级兵进阶时）
        /// </summary>
        public float hpadd;
        /// <summary>
        /// 攻击加成
        /// </summary>
        public float atkadd;
        /// <summary>
        /// 防御加成
        /// </summary>
        public float defadd;
        /// <summary>
        /// 仙术加成
        /// </summary>
        public float resadd;
        /// <summary>
        /// 头像icon
        /// </summary>
        public int icon;
        /// <summary>
        /// 简介描述
        /// </summary>
        public string desc;
    }

    /// <summary>
    /// addatk and cutatk are ints, so any fractional bonus has to be stored in scaled form.
    /// </summary>
    public struct SoldierImpede
    {
        /// <summary>
        /// 兵克制
        /// </summary>
        public int id;
        public string name;
        /// <summary>
        /// 兵克制类型
        /// </summary>
        public int type;
        /// <summary>
        /// 攻击目标
        /// </summary>
        public int fightid;
        /// <summary>
        /// 防御目标
        /// </summary>
        public int defid;
        /// <summary>
        /// 增加攻击加成
        /// </summary>
        public int addatk;
        /// <summary>
        /// 减少攻击加成
        /// </summary>
        public int cutatk;
    }

    public struct SoldierInfo
    {
        public int id;
        /// <summary>
        /// 名字
        /// </summary>
        public string name;
        public int protype;
        public int atktype;
        /// <summary>
        /// 攻击力类型
        /// </summary>
        public int damagetype;
        /// <summary>
        /// 攻击范围
        /// </summary>
        public int atkrange;
        /// <summary>
        /// disrange takes the place held by movetange in Soldier.
        /// </summary>
        public int disrange;
        /// <summary>
        /// 初始生命
        /// </summary>
        public int hp;
        /// <summary>
        /// 初始攻击
        /// </summary>
        public int atk;
        /// <summary>
        /// 初始防御
        /// </summary>
        public int def;
        /// <summary>
        /// 初始仙术
        /// </summary>
        public int res;
        /// <summary>
        /// 兵等级限制
        /// </summary>
        public int levellimit;
        /// <summary>
        /// 士兵生命加成
        /// </summary>
        public float hpadd;
        /// <summary>
        /// 士兵攻击加成
        /// </summary>
        public float atkadd;
        /// <summary>
        /// 士兵防御加成
        /// </summary>
        public float defadd;
        /// <summary>
        /// 士兵仙术加成
        /// </summary>
        public float resadd;
        public int icon;
        public string desc;
        /// <summary>
        /// 克制的兵种
        /// </summary>
        public int restrain;
        /// <summary>
        /// 被克制的兵种
        /// </summary>
        public int restrained;
        /// <summary>
        /// 兵种类型
        /// </summary>
        public int type;
    }

    /// <summary>
    /// Holds flat stat bonuses (hp, atk, def, res) and percent bonuses as separate ints, and two
    /// unlock-and-level pairs (unocked with level, unocked2 with level2).
    /// </summary>
    public struct SoldierTrainBaseInfo
    {
        public int id;
        public string name;
        public string desc;
        public int icon;
        public int levelmit;
        public int type;
        public int unocked;
        public int level;
        public int unocked2;
        public int level2;
        public int hp;
        public int atk;
        public int def;
        public int res;
        public int hppercent;
        public int atkpercent;
        public int defpercent;
        public int respercent;
        public int baseitemid;
        public int buffid;
        public int traintype;
        public string buffdesc;
        public int price;
    }

    public struct SoldierTrainInfo
    {
        public int id;
        public string name;
        public int hpadd;
        public int atkadd;
        public int defadd;
        public int resadd;
        /// <summary>
        /// The percent fields are ints, so they hold whole values such as 5 but not 2.5.
        /// </summary>
        public int hpaddpercent;
        public int atkaddpercent;
        public int defaddpercent;
        public int resaddpercent;
    }

    public struct SoldierTrainLevelUPInfo
    {
        public int id;
        public string name;
        public string desc;
        public int icon;
        public int levelmit;
        /// <summary>
        /// Three fixed item and count pairs; an unused pair is 0 and 0 in a default instance.
        /// </summary>
        public int itemid1;
        public int itemcount1;
        public int itemid2;
        public int itemcount2;
        public int itemid3;
        public int itemcount3;
    }

    public struct SoldierTrainLevelUPItemInfo
    {
        public int id;
        /// <summary>
        /// traintype is a plain int alongside level and quality; nothing here ties it to
        /// SoldierTrainBaseInfo.traintype.
        /// </summary>
        public int traintype;
        public string name;
        public string desc;
        public int icon;
        public int level;
        public int quality;
        public int itemid1;
        public int itemcount1;
        public int itemid2;
        public int itemcount2;
        public int itemid3;
        public int itemcount3;
    }

    public struct SoldierTrainShowInfo
    {
        public int id;
        public int index;
        public int hard;
        /// <summary>
        /// Four line strings and five showline strings are separate fields, so the two groups need
        /// not match in count.
        /// </summary>
        public string line1;
        public string line2;
        public string line3;
        public string line4;
        public string showline1;
        public string showline2;
        public string showline3;
        public string showline4;
        public string showline5;
    }


    /// <summary>
    /// 兵
    /// </summary>
    public enum 弓兵
    {
        /// <summary>
        /// Across the seven troop enums from here to the end of the class, the ids 40001 to 40084
        /// each appear exactly once, all set explicitly. Order of declaration has no effect on the
        /// values.
        /// </summary>
        青州兵3级 = 40021,
        泰山兵2级 = 40022,
        旋风游骑兵3级 = 40023,
        突袭弩骑兵3级 = 40024,
        投石车3级 = 40025,
        元戎弩3级 = 40026,
        禁卫射手3级 = 40027,
        骑射兵3级 = 40028,
        精锐弩骑兵2级 = 40029,
        霹雳车2级 = 40030,
        弩骑兵1级 = 40031,
        弩车2级 = 40032,
        弩手3级 = 40033,
        长弓手2级 = 40034,
        弓箭手1级 = 40035,
    }

    public enum 强盗
    {
        /// <summary>
        /// The ids here are not contiguous (40036 to 40038, then 40050 to 40069 with gaps), because
        /// the rest of the range belongs to other troop enums.
        /// </summary>
        青州盗贼3级 = 40036,
        益州盗贼2级 = 40037,
        强盗1级 = 40038,
        大强盗3级 = 40050,
        流寇3级 = 40051,
        盗贼3级 = 40052,
        流民2级 = 40053,
        黄巾军3级 = 40056,
        黄巾力士2级 = 40060,
        重装盗贼3级 = 40062,
        武装盗贼3级 = 40066,
        武装强盗2级 = 40069,
    }

    public enum 文官
    {
        /// <summary>
        /// Holds 40002, 40003 and 40063 to 40068 except 40066, which 强盗 uses.
        /// </summary>
        大司马3级 = 40002,
        荆州牧2级 = 40003,
        益州牧3级 = 40063,
        都督3级 = 40064,
        中郎将2级 = 40065,
        左将军2级 = 40067,
        右将军1级 = 40068,
    }

    public enum 枪兵
    {
        /// <summary>
        /// Holds the contiguous block 40039 to 40049.
        /// </summary>
        夜叉行3级 = 40039,
        枪兵百夫长3级 = 40040,
        近卫枪兵3级 = 40041,
        青巾兵3级 = 40042,
        重戟百夫长3级 = 40043,
        禁军枪兵3级 = 40044,
        重装枪兵3级 = 40045,
        禁卫军2级 = 40046,
        长戟兵2级 = 40047,
        精锐枪兵2级 = 40048,
        枪兵1级 = 40049,
    }

    public enum 步兵
    {
        解烦兵3级 = 40072,
        狂战士3级 = 40073,
        匈奴3级 = 40074,
        羌兵3级 = 40075,
        益州勇士3级 = 40076,
        近卫步兵3级 = 40077,
        重装步兵3级 = 40078,
        暗卫队3级 = 40079,
        西凉步兵2级 = 40080,
        陷阵营2级 = 40081,
        精锐步兵2级 = 40082,
        /// <summary>
        /// 斗士2级 here is 40083, while 游侠 has a member of the same name equal to 40018, so parsing
        /// that name gives a different number depending on which enum type is used.
        /// </summary>
        斗士2级 = 40083,
        步兵1级 = 40084,
    }

    public enum 游侠
    {
        /// <summary>
        /// Holds 40001, 40013 to 40020 and several ids between 40054 and 40061.
        /// </summary>
        武士3级 = 40001,
        西凉刀客3级 = 40013,
        丹阳青巾3级 = 40014,
        毒齿材官3级 = 40015,
        大游侠3级 = 40016,
        游侠儿2级 = 40017,
        斗士2级 = 40018,
        摔跤手1级 = 40019,
        空空儿3级 = 40020,
        长安游侠3级 = 40054,
        影卫3级 = 40055,
        暗卫3级 = 40057,
        侠客2级 = 40058,
        禁卫2级 = 40059,
        游侠1级 = 40061,
    }

    public enum 骑兵
    {
        /// <summary>
        /// Holds 40004 to 40012 plus 40070 and 40071.
        /// </summary>
        禁卫骑士3级 = 40004,
        皇家骑兵3级 = 40005,
        近卫骑兵3级 = 40006,
        虎贲义从3级 = 40007,
        骠刀骑3级 = 40008,
        折冲彪骑3级 = 40009,
        重装骑兵3级 = 40010,
        西凉铁骑2级 = 40011,
        精锐骑兵2级 = 40012,
        骨兽2级 = 40070,
        骑兵1级 = 40071,
    }

    /// <summary>
    /// start and end are strings. The item pools are int ids, while MainItem and SecItem are
    /// strings, so the two forms must be kept consistent by hand.
    /// </summary>
    public struct SoulBoxInfoTemplateMapping
    {
        public int id;

        /// <summary>
        /// 开始时间
        /// </summary>
        public string start;

        /// <summary>
        /// 结束时间
        /// </summary>
        public string end;

        /// <summary>
        /// 初始物品
        /// </summary>
        public int mainId1;

        /// <summary>
        /// 副物品
        /// </summary>
        public int mainId2;
        public int mainId3;
        public int mainId4;
        public int mainId5;
        public int mainId6;

        /// <summary>
        /// 再次掉落物品
        /// </summary>
        public int mainId7;
        public int replaceId;

        /// <summary>
        /// 盲盒重置数组
        /// </summary>
        public int resetId;

        /// <summary>
        /// 重置需要花费的钻石
        /// </summary>
        public int price;
        public string MainItem;
        public string SecItem;
    }

    /// <summary>
    /// Four fixed item, weight and count triples plus randomcount. Weights are plain ints with no
    /// range or total kept here.
    /// </summary>
    public struct StageInfoMapRewardinfoMapping
    {
        public int poolID;
        public string name;
        public int randomcount;
        public int type;
        public int itemid1;
        public int itemidweight1;
        public int itemidnum1;
        public int itemid2;
        public int itemidweight2;
        public int itemidnum2;
        public int itemid3;
        public int itemidweight3;
        public int itemidnum3;
        public int itemid4;
        public int itemidweight4;
        public int itemidnum4;
    }

    /// <summary>
    /// Seven normal and seven hard star fields are numbered rather than arrays, so changing the
    /// star count means adding or removing fields.
    /// </summary>
    public struct StageInfoMapinfoMapping
    {
        public int ID;
        public int index;
        public string name;
        public int level;
        public int resID;
        public int musicid;
        public int star1;
        public int star2;
        public int star3;
        public int star4;
        public int star5;
        public int star6;
        public int star7;
        public int hardstar1;
        public int hardstar2;
        public int hardstar3;
        public int hardstar4;
        public int hardstar5;
        public int hardstar6;
        public int hardstar7;
    }

    public struct StageInfoTemplateMapping
    {
        public int ID;
        public string name;
        public int chapterID;
        public int type;
        public string winDes;
        public string storyDes;
        public string tipDes;
        public int fightCount;
        public int power;
        public int losePower;
        public int hardpower;
        public int mapid;
        public int normalenemy;
        public int hardenemy;
        /// <summary>
        /// pre and next are plain ints; nothing here checks that they name existing rows or that
        /// following them never loops.
        /// </summary>
        public int pre;
        public int next;
        public int playermax;
        public int normallevel;
        public int hardlevel;
        public int prizeID;
        public int silver;
        public int exp;
        /// <summary>
        /// Id为5时热河用的经验值
        /// </summary>
        public int heroexp;
        public int pos;
        public int bossID;
        public int x;
        /// <summary>
        /// x, xx, xxx and xxxx are four separate int fields with no relation kept between them.
        /// </summary>
        public int xx;
        public int xxx;
        public int xxxx;
        public string bg1;
        public string bg2;
        public int music;
        public int playerModel;
        public int playerModelID;
        public int normalpoolID;
        public int hardpoolID;
    }

    [System.Serializable]
    public struct StoryBaseInfo
    {
        public int mapid;
        public int mapidx;
        /// <summary>
        /// ending and talker are plain ints, and info is a string with no format checked here.
        /// </summary>
        public int ending;
        public int talker;
        public string info;
    }

    public struct StrengthenInfo
    {
        public int atk;
        public int def;
        public int move;
        public int recover;
        public int hp;
    }

    public struct StuffInfo
    {
        public int id;
        public string name;
        public int icon;
        public string desc;
        public int quality;
        public int type;
        public int count;
    }

    /// <summary>
    /// sourceId, count and chance sit beside break and star fields; chance is an int, so it holds
    /// whole values only.
    /// </summary>
    public struct SynthesisMapping
    {
        public int itemId;
        public string name;
        public int sourceId;
        public int count;
        public int chance;
        public int breakId;
        public int breakCount;
        public int type;
        public int target;
        public int star2;
        public int star3;
        public int star4;
        public int star5;
        public int star6;
    }

    public struct TaskInfo
    {
        public int taskid;
        public string name;
        public int iconid;
        public string desc;
        public int type;
        public int typevalue;
        public int levellimit;
        public int needvalue;
        public int rewarditemid1;
        public int rewarditemnum1;
        public int rewarditemid2;
        public int rewarditemnum2;
        public int rewarditemid3;
        public int rewarditemnum3;
        public int rewarditemid4;
        public int rewarditemnum4;
        /// <summary>
        /// timestart and timeend are ints, while most other time fields in this file are longs, so
        /// comparing them mixes widths.
        /// </summary>
        public int timestart;
        public int timeend;
    }

    [System.Serializable]
    public struct VersionInfo
    {
        /// <summary>
        /// version is a plain int; comparing two VersionInfo values is plain integer comparison.
        /// </summary>
        public int version;
        public string desc;
    }

    public struct WeaponBrokenInfo
    {
        public int id;
        public int part;
        public int star;
        public int itemid;
    }

    /// <summary>
    /// Four fixed item and count pairs plus replaceitemid with its own num; an unused pair is 0 and
    /// 0 by default.
    /// </summary>
    public struct WeaponBrokenItemInfo
    {
        public int id;
        public int replaceitemid;
        public int num;
        public int itemid1;
        public int num1;
        public int itemid2;
        public int num2;
        public int itemid3;
        public int num3;
        public int itemid4;
        public int num4;
        public int price;
    }

    public struct ZoneBaseInfo
    {
        public int id;
        public string name;
        public int iconid;
        public string desc;
        public int type;
        public int zonetype;
        public int level;
        public int power;
        public int levellimit;
        /// <summary>
        /// pool and rewardpool are separate ints alongside mapid and levellimit; nothing here ties
        /// them to any roll or reward table row.
        /// </summary>
        public int pool;
        public int rewardpool;
        public int mapid;
    }

}
