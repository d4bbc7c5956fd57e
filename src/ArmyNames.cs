/// <summary>
/// Fight army kinds and troop kinds the battle code reads.
/// </summary>
public static class GameData
{
    public enum Fight_Army_Kind
    {
        Player = 1,
        SmartAI = 2,
        Enemy = 3,
        Building = 4,
        Coin = 5,
    }

    public enum Troop_Kind
    {
        Infantry = 1,
        Cavalry = 3,
        Archer = 4,
        AllianceInfantry = 40,
        AllianceSpearman = 41,
        AllianceArcher = 42,
        AllianceCavalry = 43,
        AllianceCrossbowman = 44,
    }
}

/// <summary>
/// Army types (DataInfo.ArmyType) the scene code reads.
/// </summary>
public enum EArmyType
{
    Dragon = 8,
    Stone = 14,
    Food = 15,
    Flag = 31,
    Castle = 11,
    PowerPodium = 33,
    Traps = 20,
}

/// <summary>
/// Army types of the camps and warehouses (GlobalFunction).
/// </summary>
public enum ArmyType
{
    STONE_WAREHOUSE = 14,
    FOOD_WAREHOUSE = 15,
    SMALL_CAMP = 21,
    MIDDLE_CAMP = 22,
    BIG_CAMP = 23,
}

/// <summary>
/// Building types of the camps and the tower (GlobalFunction).
/// </summary>
public enum BuilType
{
    SMALLCAMP = 21,
    MIDCAMP = 22,
    BIGCAMP = 23,
    TOWER = 19,
}

/// <summary>
/// Building types of the camps and storages (UI_Main).
/// </summary>
public enum BuildingType
{
    ARMYSTORAGE_ARMY = 14,
    FOODSTORAGE_ARMY = 15,
    SMALL_ARMY = 21,
    MID_ARMY = 22,
    BIG_ARMY = 23,
}

/// <summary>
/// Building ids of the castle and the steal nests.
/// </summary>
public enum EBuildingType
{
    Castle = 101,
    Stealnest1 = 251,
    Stealnest2 = 252,
    Stealnest3 = 253,
}

/// <summary>
/// NPC ids of the hero dragons.
/// </summary>
public enum EHeroDragon
{
    hero1 = 72,
    hero2 = 73,
    hero3 = 74,
}

/// <summary>
/// Soldier types of the talk render.
/// </summary>
public enum SoldierType
{
    Knight = 1,
    Archer_Melee = 2,
    Archer_Long = 3,
    Dragon_Melee = 4,
    Dragon_Long = 5,
    Siege_Melee = 6,
    Siege_Long = 7,
}

/// <summary>
/// NPC army types.
/// </summary>
public static class NPCDATA
{
    public enum ARMY_TYPE
    {
        Arrayer = 35,
    }
}

/// <summary>
/// The first and last army ids of the equipment screen.
/// </summary>
public enum eArmyID
{
    HG_Captain = 1,
    SA_HellShadow = 40,
}

/// <summary>
/// Data kinds (DataInfo.Kind) of none, general and hero.
/// </summary>
public enum EDataKind
{
    Kind_None = 0,
    Kind_General = 2,
    Kind_Hero = 3,
}

/// <summary>
/// Road piece kinds (SceneManage road fixing).
/// </summary>
public enum RoadFixKind
{
    None = 0,
    Arc_LL_RD = 11,
    Full = 12,
    End_RD = 13,
    Arc_LR_RD = 14,
    BLock_RD = 15,
    End_LR = 16,
    BLock_LR = 17,
    BLock_LL = 18,
    Arc_LR_LU = 19,
    BLock_LU = 20,
    End_LU = 21,
    Line_LL_LR = 22,
    Line_LU_RD = 23,
    Arc_LL_LU = 24,
    End_LL = 25,
}

/// <summary>
/// Edge piece kinds (SceneManage edge fixing).
/// </summary>
public enum EdgeFixKindType
{
    Up = 26,
    Down = 27,
    Right = 28,
    Left = 29,
    Pipeline_Horizontal = 30,
    Pipeline_Vertical = 31,
    Pipeline_Horizontal_Down = 32,
    Pipeline_Vertical_Down = 33,
    Edge_Up = 34,
    Edge_Left = 35,
    Edge_Right = 36,
    Edge_Down = 37,
}

/// <summary>
/// Army ids of the stone and farm buildings.
/// </summary>
public static class ConstMapData
{
    public const int StoneArmyID = 14;
    public const int FarmArmyID = 15;
}

/// <summary>
/// Unit actions (SetAction).
/// </summary>
public enum UnitAction
{
    Idle = 0,
    Run = 2,
}

/// <summary>
/// Unit dimension types.
/// </summary>
public enum UnitDimType
{
    A1 = 1,
}

/// <summary>
/// Unit action types of walking and riding.
/// </summary>
public static class CGDefine
{
    public static class ActionType
    {
        public const int Walk_Go = 2;
        public const int Knight_Go = 3;
    }
}
