/// <summary>
/// Infinity flags (FlagS.GetFlag_Infinity) of the first diamond and the first alliance war.
/// </summary>
public enum FlagID
{
    FirstGetDiamond = 201,
    FirstJoinAllianceWar = 202,
}

/// <summary>
/// Infinity flags kept for a new player's bought tech and troop training courses.
/// </summary>
public enum NewUserStorageFlagId
{
    BuyTechCourse1 = 66,
    BuyTechCourse2 = 67,
    BuyTechCourse3 = 68,
    BuyTroopTrainCourse4ID = 69,
    BuyTroopTrainCourse5ID = 70,
    BuyTroopTrainCourse6ID = 71,
    BuyTroopTrainCourse7ID = 72,
    BuyTroopTrainCourse8ID = 73,
    BuyTroopTrainCourse9ID = 74,
    BuyTroopTrainCourse10ID = 75,
}

/// <summary>
/// Infinity flags UI_MissionDetail reads by number.
/// </summary>
public static class FLAG
{
    public const int IF002 = 2;
    public const int IF149 = 149;
    public const int IF153 = 153;
    public const int IF237 = 237;
}

/// <summary>
/// Infinity flags of the completed Horus, arms and stone tasks (PlayerData).
/// </summary>
public enum FLAGSINFINITY
{
    HorusComplete = 66,
    ArmsComplete = 67,
    StoneComplete = 68,
}

/// <summary>
/// Infinity flag of the first in-game share post (FbManage).
/// </summary>
public enum FlagVal
{
    INGAME_FIRSTSHAREPOST = 535,
}

/// <summary>
/// Infinity flag of the second mail unlock (UI_MailBox).
/// </summary>
public enum USER_FLAG
{
    UNLOCK2_MP = 91,
}

/// <summary>
/// Infinity flags of the subdued dragon and the used research (NetManage.MailBox).
/// </summary>
public enum InfinityFlag_Typed
{
    past_UsedResearch = 403,
    past_SubdueADB = 404,
}

/// <summary>
/// Infinity flag of the free extra level-up slot (UI_Main).
/// </summary>
public enum FreeExtendLevelUpSlotFlag
{
    idx = 66,
}

/// <summary>
/// Infinity flag of the daily extra level-up slot (UI_Main).
/// </summary>
public enum DailyExtendLevelUpSlotFlag
{
    idx = 67,
}

/// <summary>
/// Infinity flag of the level-up overflow (UI_Main).
/// </summary>
public enum LevelUpOverFlowFlag
{
    idx = 68,
}

/// <summary>
/// Infinity flag of the clicked paid prize (UI_Main).
/// </summary>
public enum ClickPaidPrizeFlag
{
    idx = 410,
}

/// <summary>
/// The daily gift: its temporary flag (idx) and its parameter row (Parm).
/// </summary>
public enum DailygiftFlag
{
    Parm = 251,
    idx = 20033,
}

/// <summary>
/// Temporary flag ids of the troop techs owned (GlobalFunction).
/// </summary>
public enum SYSTEM_FLAG_CODE
{
    HAVE_TROOP_TECH_01 = 20034,
    HAVE_TROOP_TECH_02 = 20035,
    HAVE_TROOP_TECH_03 = 20036,
    HAVE_TROOP_TECH_04 = 20037,
    HAVE_TROOP_TECH_05 = 20038,
    HAVE_TROOP_TECH_06 = 20039,
    HAVE_TROOP_TECH_07 = 20040,
    HAVE_TROOP_TECH_08 = 20041,
}

/// <summary>
/// Temporary flag of getting the first equipment.
/// </summary>
public static class OtherStaticFlagTemporary
{
    public const int ST_Getting_1st_Equip = 20032;
}

/// <summary>
/// Temporary flag of the dragon service (UI_MailBox).
/// </summary>
public enum eFlagChar
{
    DragonService = 20031,
}

/// <summary>
/// Temporary flag of accepting game messages (UI_MailBox).
/// </summary>
public enum PopUpLevel
{
    KK_ACCEPT_GAME_MESSAGE = 20043,
}
