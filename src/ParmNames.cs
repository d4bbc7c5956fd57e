/// <summary>
/// Parameter rows (TableManager.GetParm) RoleSave reads.
/// </summary>
public enum DefaultParmID
{
    PID_BUILD_PERSONS = 31,
    PID_BUILD_MONEY = 32,
    PID_MAX_HP = 33,
    PID_BUILD_THICK_GOLD = 34,
    PID_BUILD_BIG_DARKSTONE = 43,
    PID_BUILD_DARKSTONE = 44,
    PID_BUILD_LORD = 45,
}

/// <summary>
/// Parameter rows of the alliance values UI_MailBox reads.
/// </summary>
public enum eParameter
{
    Alliace_4Star = 15,
    Alliace_Age = 16,
    Alliance_FirstReward = 19,
    Alliance_WarehouseChange = 20,
    Alliance_MemberCount = 27,
    Alliance_ResearchPointDeduction = 28,
    DEMO_Dragon_Class_Service = 29,
}

/// <summary>
/// Parameter rows of the resource retrieve rates (UI_Retrieve).
/// </summary>
public enum EParm
{
    BackResurce_S = 11,
    BackResurce_C = 12,
    BackResurceTimes_G = 13,
}

/// <summary>
/// Parameter row of the milestone complete part.
/// </summary>
public enum ParmIndex
{
    MILESTONE_COMPLETE_PART = 7,
}

/// <summary>
/// Parameter rows UI_BattleSelect reads.
/// </summary>
public static class ParameterDataBase
{
    public enum ParmId
    {
        ParmId_PVERepeatStoneRate = 4,
    }
}

/// <summary>
/// Parameter rows UI_MissionDetail reads (named after their numbers).
/// </summary>
public static class WEIRD_NUMBER
{
    public const int _14_BOSS_ID_List = 14;
    public const int _17_Invade_Style_Set = 17;
    public const int _18_War_Hint_pop_up_items_Limit = 18;
    public const int _30_Each_Day_Repeat_PVP_Battle = 30;
}
