/// <summary>
/// General ranks (RoleSave).
/// </summary>
public enum GeneralRank
{
    FIRSTRANK = 1,
    SECRANK = 2,
    THIRDRANK = 3,
    FOURTHRANK = 4,
    MAXRANK = 5,
}

/// <summary>
/// General class levels.
/// </summary>
public enum GENERAL_CLASS_LEVEL
{
    Iron = 1,
    Bronze = 2,
    Silver = 3,
    Golden = 4,
    Hero = 5,
}

/// <summary>
/// Troop class levels.
/// </summary>
public enum TROOP_CLASS_LEVEL
{
    Iron = 1,
    Bronze = 2,
    Silver = 3,
}

/// <summary>
/// General kinds of the combo screen.
/// </summary>
public enum GeneralKind
{
    None = 0,
    Rogue = 1,
    Dictator = 2,
    King = 4,
}

/// <summary>
/// General power grades (UI_GeneralDefend).
/// </summary>
public enum GeneralPower
{
    Power_C = 1,
    Power_B = 2,
    Power_A = 3,
    Power_EX = 4,
    Power_S = 5,
}

/// <summary>
/// General class record roles.
/// </summary>
public static class GeneralClassData
{
    public enum ERecordRole
    {
        LEGION = 6,
    }
}

/// <summary>
/// General classes the reward box shows.
/// </summary>
public enum SOLDIER_GENERAL_CLASS
{
    GENERAL_NORMAL_GOLD = 4,
    GENERAL_SPECIAL_FEMALE = 5,
}

/// <summary>
/// The empty general skill id.
/// </summary>
public static class E_GeneralSkillID
{
    public const int IMP_GENERAL_NULL = 0;
}

/// <summary>
/// Equipment states of a troop.
/// </summary>
public enum eEquipmentStatus
{
    TROOP_NONE = 0,
    TROOP_CURRENT = 1,
    TROOP_OTHER = 2,
}

/// <summary>
/// Equipment attribute index of the attack.
/// </summary>
public enum Equipment_Tag
{
    byAtt = 24,
}
