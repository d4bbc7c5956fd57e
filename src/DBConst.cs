/// <summary>
/// Gathers the numeric limits, ID ranges and market codes used across the save-data classes;
/// several fixed array sizes in them, such as the troop, item, garrison and skill arrays, are taken
/// from here.
/// </summary>
public class DBConst
{
    public const int MIN_KIND_TROOP = 0;
    public const int MIN_KIND_BUILD = 0;
    public const int MAX_KIND_TROOP = 100;
    public const int MAX_KIND_BUILD = 100;
    /// <summary>
    /// MAX_SAVENUMBER_TROOP (101) sizes the per-troop byte arrays in RDBTroopS_Quant and
    /// RDBTroopS_Lv, and RDBTroopS_Quant also uses it as the XOR value for its masked copy.
    /// </summary>
    public const int MAX_SAVENUMBER_TROOP = 101;
    public const int MAX_LENGTH_ACCOUNT = 20;
    public const int MAX_NUMBER_BUILD = 150;
    public const int MAX_NUMBER_ITEM = 50;
    /// <summary>
    /// Each item save count is one more than its count (50 to 51, 100 to 101); RDBItemS2 indexes
    /// its array as ItemID - 200 + 1, so slot 0 stays unused.
    /// </summary>
    public const int MAX_SAVENUMBER_ITEM = 51;
    public const int MAX_NUMBER_ITEM2 = 100;
    public const int MAX_SAVENUMBER_ITEM2 = 101;
    public const int MAX_NUMBER_BATTLERECORD = 20;
    public const int MAX_NUMBER_MAIL = 5;
    public const int MAX_LENGHT_MAILTEXT = 40;
    public const int MAX_LENGHT_ACCOUNT = 255;
    public const int MAX_LENGHT_GAMENAME = 30;
    public const int MAX_LENGHT_INVITATION_CODE = 10;
    public const int MAX_SOCIAl_SITE_INVITE = 20;
    public const int MAX_INVITED_NUMS = 10;
    public const int MAX_DEVICETOKEN_LENGTH = 255;
    public const int MAX_LENGHT_SKILL = 30;
    public const int MAX_LENGHT_FBNAME = 255;
    public const int MAX_LENGHT_APPID = 50;
    public const int MAX_LENGHT_TOKEN = 255;
    public const int MAX_NUMBER_MISSION_STAR = 4;
    public const int MAX_NUMBER_MISSION = 200;
    /// <summary>
    /// Save sizes paired with a count follow count / 8 + 1, enough bytes for one bit per ID: 200 /
    /// 8 + 1 = 26, and the same rule gives 11 for 80, 201 for 1600, 7 for 50, 73 for 576, 13 for
    /// 100 and 2 for 10.
    /// </summary>
    public const int MAX_SAVENUMBER_MISSION = 26;
    public const int MAX_MISSION_TROOPLV = 10;
    public const int MAX_NUMBER_MISSION_EQUIP_STAR = 3;
    public const int MAX_NUMBER_PVPMAP_POINT = 20;
    public const int MAX_NUMBER_ACHIEVEMENT = 80;
    public const int MAX_SAVENUMBER_ACHIEVEMENT = 11;
    public const int MAX_NUMBER_FLAGS_INFINITY = 1600;
    public const int MAX_SAVENUMBER_FLAGS_INFINITY = 201;
    /// <summary>
    /// Start/End pairs are inclusive ranges: the shop range 20051..20070 spans 20 IDs and the
    /// equipment range 1100..1399 spans 300.
    /// </summary>
    public const int DynFlags_Shop_Start = 20051;
    public const int DynFlags_Shop_End = 20070;
    public const int Flags_Equipment_Start = 1100;
    public const int Flags_Equipment_End = 1399;
    public const int MAX_NUMBER_FLAGS_TEMPORARY = 200;
    /// <summary>
    /// Equals the size of the inclusive range 19980..20000 declared just below, which is 21 IDs.
    /// </summary>
    public const int MAX_NUMBER_EVENT_T_FLAGS = 21;
    public const ushort DynFlags_EventClear_Start = 19980;
    public const ushort DynFlags_EventClear_End = 20000;
    public const int MAX_NUMBER_FLAGS_BEGINER = 50;
    /// <summary>
    /// Matches the 7-byte mark array in RDBBeginer, where the highest accepted ID, 50, lands in
    /// byte 50 / 8 = 6, the last one.
    /// </summary>
    public const int MAX_SAVENUMBER_FLAGS_BEGINER = 7;
    public const int MAX_GUILD_STORYMISSION = 100;
    public const int MAX_GUILD_STORYMISSION_GOLDREWARD_NUM = 10;
    public const int MAX_SAVENUMBER_GUILD_STORYMISSION = 13;
    public const int MAX_SAVENUMBER_GUILD_STORYGOLD_REWARD = 2;
    public const byte MAX_NUMBER_CANLVUP_TROOP = 1;
    public const byte MAX_NUMBER_CREATE_TROOP = 5;
    public const byte MAX_NUMBER_CREATE_TROOPROW = 3;
    public const int MAX_NUMBER_CANLVUP_BUILD = 2;
    public const int MAX_NUMBER_CANLVUP_BUILD_Ube = 3;
    public const int MAX_NUMBER_BUFF_BUILD = 50;
    /// <summary>
    /// Length of RDBBuild.TroopIDS; Deserialize reads back exactly this many bytes.
    /// </summary>
    public const int MAX_NUMBER_BUILDGARRISON = 5;
    public const int MAX_NUMBER_ROAD = 576;
    public const int MAX_SAVENUMBER_ROAD = 73;
    /// <summary>
    /// Same value as the 13-byte mark arrays in RDBTech_Tree, which hold bit indices 0..103.
    /// </summary>
    public const int MAX_NUMBER_TREE_TROOP = 13;
    public const int MAX_NUMBER_TREE_BUILD = 13;
    public const int MIN_NUMBER_TECH_TROOP_LV = 0;
    public const int MAX_NUMBER_TECH_TROOP_LV = 10;
    public const int MIN_NUMBER_PLAYER_LV = 1;
    public const int MAX_NUMBER_PLAYER_LV = 30;
    public const int MIN_NUMBER_PLAYER_PLAYERLV = 1;
    public const int MAX_NUMBER_Alliance = 20;
    public const byte MIN_BLOCK_NUMBER = 0;
    /// <summary>
    /// RBlockPos with Check set clamps coordinates to 0..MAX_BLOCK_NUMBER - 1, that is 0..23.
    /// </summary>
    public const byte MAX_BLOCK_NUMBER = 24;
    public const byte UNIT_ID_NONE = 0;
    public const byte UNIT_ID_DRAGONID = 71;
    /// <summary>
    /// RDBBuild.IsLvMax compares against the literals 101 and 103, the same values as
    /// UNIT_ID_CASTLE and UNIT_ID_DEFANCEHEROSTARTID.
    /// </summary>
    public const byte UNIT_ID_DEFANCEHEROSTARTID = 103;
    public const byte UNIT_ID_CASTLE = 101;
    public const byte UNIT_ID_ROAD = 102;
    public const byte UNIT_ID_SCENE_BOMB_ONE = 118;
    public const byte MAX_GLORYBATTLEID = 5;
    public const byte MAX_RESEARCHID = 6;
    public const int INIT_MAINID = 0;
    public const string PassWord = "not need";
    public const ushort SERVER_VER = 100;
    /// <summary>
    /// Market codes run 0..8 without gaps and MAX_MARKET is one past MARKET_ALL, while MARKET_EARTH
    /// (255) lies outside that range.
    /// </summary>
    public const byte MARKET_DEF = 0;
    public const byte MARKET_TW = 1;
    public const byte MARKET_MA = 2;
    public const byte MARKET_HK = 3;
    public const byte MARKET_CN = 4;
    public const byte MARKET_NO = 5;
    public const byte MARKET_PH = 6;
    public const byte MARKET_KR = 7;
    public const byte MARKET_ALL = 8;
    public const byte MAX_MARKET = 9;
    public const byte MARKET_EARTH = 255;
    public const int MAX_GUILD_SAVESIZE = 5000;
    public const int MAX_GUILD_MEMBER_SAVESIZE = 50;
    public const int MAX_GUILD_NUM = 5000;
    public const int MAX_GUILD_MEMBER_NUM = 50;
    public const int MAX_GUILD_MEMBER_DEF_NUM = 20;
    public const int MAX_GUILD_NAME = 10;
    public const int MAX_GUILD_INTRODUCTION = 60;
    public const int MAX_GUILD_BULLETIN = 300;
    public const int MAX_GUILD_JOINAPPLY = 100;
    /// <summary>
    /// MAX_GUILD_SKILL is the sum of the active and passive limits: 15 + 10 = 25.
    /// </summary>
    public const int MAX_GUILD_SKILL_ACTIVE = 15;
    public const int MAX_GUILD_SKILL_PASSIVE = 10;
    public const int MAX_GUILD_SKILL = 25;
    public const int MAX_GUILD_FLAGS = 4;
    public const int GUILD_FLAGS_ADDMEMBER_NUM = 0;
    public const int MAX_LENGTH_KAKAO_GIFT_SEND = 30;
    public const int MAX_LENGTH_KAKAO_GIFT_GET = 100;
    public const byte MAX_LENGHT_GENERAL_SKILL = 4;
    public const byte MAX_LENGHT_GENERAL_SKILL_ALL = 5;
    public const byte MAX_LENGHT_GENERAL = 100;
    public const byte MAX_LENGHT_GENERAL_PLUS = 10;
    public const byte MAX_GENERAL_CAPACITY = 111;
    public const byte MAX_LENGHT_GENERAL_ATTACK = 4;
    public const byte MAX_LENGHT_GENERAL_LEADER = 5;
    public const byte MAX_LENGTH_HEROCOIN = 10;
}
