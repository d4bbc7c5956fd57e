/// <summary>
/// Tutorial steps (BeginerManage step ids) of the alliance donation, the alliance preview, the
/// research change and the end of a gacha draw, as NetManage.MailBox checks them.
/// </summary>
public static class BeginerHandlingKind
{
    public const int Alliance_Donate = 323;
    public const int Alliance_Preview = 324;
    public const int Change_Research = 325;
    public const int GachaEnd = 326;
}

/// <summary>
/// Tutorial steps the battle code (FightDataManage) checks and does by name.
/// </summary>
public static class BeginnerManager
{
    public static class Status
    {
        public const int BeginerCheck1 = 330;
        public const int BeginerCheck2 = 331;
        public const int BeginerSiegeEx = 332;
        public const int BeginerCheck3 = 333;
    }
}

/// <summary>
/// Tutorial talk steps shown after troop training and research (NetManage).
/// </summary>
public enum BeginnerTalk
{
    EducationUnlock = 304,
    Tech_2 = 305,
    Tech_5_17 = 306,
    Troop001 = 307,
    Troop002 = 308,
}

/// <summary>
/// Tutorial steps finished by the first intro and the friends/alliance panels (NetManage.RcvOrderMailAlliance).
/// </summary>
public static class BeginnerTutorial
{
    public const int FirstShowIntro = 1;
    public const int FirstFBFriendIntro = 309;
    public const int GuildPanelFinish = 311;
}

/// <summary>
/// Tutorial steps of the equipment screen and the unit level-up.
/// </summary>
public enum eGameStep
{
    Equipment = 336,
    UnitLvUp = 337,
}

/// <summary>
/// Tutorial step of the first PvP treasure.
/// </summary>
public static class BeginnerEvent
{
    public const int PVPTreasure = 303;
}

/// <summary>
/// Tutorial step of the defence tutorial (UI_GeneralDefend).
/// </summary>
public static class Beginer
{
    public const int TUTORIAL_DEFENCE = 329;
}

/// <summary>
/// Tutorial steps that unlock the guild and the skill shortcut (UI_GuildStory).
/// </summary>
public enum BeginerOpenLockType
{
    GUILD = 327,
    SKILLSHOTCUT = 328,
}

/// <summary>
/// Tutorial step of solving the food production (NetManage mission check).
/// </summary>
public static class BeginerCondition
{
    public const int eSolveFoodProduce = 322;
}

/// <summary>
/// Tutorial steps (BeginerManage steps) that open the battle and accident entries of UI_BattleSelect.
/// </summary>
public static class ManagementCore
{
    public static class BeginerManage
    {
        public enum BeginnerStep
        {
            openbattle = 99,
            openaccident = 103,
        }
    }
}

/// <summary>
/// Tutorial steps of the field guide (UI_MissionDetail).
/// </summary>
public static class BeginnerGuide_GUIDE_FIELD
{
    public const int ATTACKER_BACK_TO_DEFENSE_FOR_NEW_GUIDE_CODE = 313;
    public const int DELIVER_TRANSPORT_ZONE_AT_FIELD_FOR_GUIDE_CODE = 314;
    public const int FIELD_CLICK_MISSION_0 = 315;
    public const int FIELD_CLICK_MISSION_1 = 316;
    public const int FIELD_CLICK_MISSION_2 = 317;
    public const int FIELD_ON_FIELD_VIEW = 318;
    public const int FIELD_TUTORIAL_CMD = 319;
    public const int SHOW_QUICK_EQUIP_FOR_GUIDE_CODE = 320;
    public const int TEMP_TUTORIAL_ACTION_GIVE_SOLD_AND_WEA = 321;
}

/// <summary>
/// Tutorial steps the beginner battle script runs for its enemy techs (BeginerManage).
/// </summary>
public static class TechID_Ref
{
    public const int EnemyOne_ReadyBoom = 112;
    public const int EnemyOne_CriMerry = 113;
    public const int EnemyOne_CallMoreMerry = 114;
    public const int EnemyOne_TotalBEBOboom1 = 115;
    public const int EnemyTwo_Crialive = 116;
    public const int EnemyTwo_TotalBEBOboom1 = 117;
    public const int EnemyThree_TotalBEBOboom2 = 118;
    public const int EnemyTwo_TotalBEBOboom2 = 119;
}

/// <summary>
/// Beginner mission passes (SaveData.Beginer.Pass) of troop training.
/// </summary>
public enum FixedMission
{
    TroopSLv001 = 31,
}

/// <summary>
/// Beginner mission pass of going to the armory (UI_Equipment).
/// </summary>
public enum eMainTask
{
    goto_armory = 22,
}
