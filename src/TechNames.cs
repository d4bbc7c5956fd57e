/// <summary>
/// Tech tree ids of tab 3 (GlobalFunction).
/// </summary>
public static class TECH_TREE_TAB_03
{
    public const int _03_01 = 1;
    public const int _03_06 = 6;
    public const int _03_11 = 11;
    public const int _03_16 = 16;
    public const int _03_21 = 21;
    public const int _03_26 = 26;
    public const int _03_31 = 31;
    public const int _03_36 = 36;
}

/// <summary>
/// Tech education ids (GlobalFunction).
/// </summary>
public static class MISSIONTEST
{
    public const int TECH_EDU_1 = 112;
    public const int TECH_EDU_2 = 113;
    public const int TECH_EDU_3 = 114;
    public const int TECH_EDU_4 = 115;
    public const int TECH_EDU_5 = 116;
    public const int TECH_EDU_6 = 117;
    public const int TECH_EDU_7 = 118;
    public const int TECH_EDU_8 = 119;
}

/// <summary>
/// NPC tech ids.
/// </summary>
public enum NPC_TECH_ID
{
    TECH_ID_1 = 1,
    TECH_ID_2 = 2,
    TECH_ID_3 = 3,
}

/// <summary>
/// Main screen animations (Play_UIMain_Animation).
/// </summary>
public enum EMainUIUpdate_Method
{
    Gold = 3,
    TroopAtk = 4,
    TroopCamp = 5,
}
