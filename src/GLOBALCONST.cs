using UnityEngine;

/// <summary>
/// Game-wide constants: map grid, build facings, item and effect kinds, UI colours and sprite names,
/// store settings and product ids. Keys, secrets and app ids here are placeholders, not real ones.
/// MAX_NUMBER_PLAYER_PLAYERLV is set by GlobalTable once the player-level table is loaded.
/// </summary>
public class GLOBALCONST
{
    #region Map
    /// <summary>
    /// The battle map is cBlockWidth by cBlockWidth blocks; its road bits fill 24*24/8+1 = 73 bytes.
    /// </summary>
    public const int cBlockWidth = 24;
    /// <summary>
    /// Pixels a block; GetMoveViewPosition puts a block's centre at BLOCKSZIE/2 = 48.
    /// </summary>
    public const int BLOCKSZIE = 96;
    public const byte ROAD_DISABLE = 0;
    public const byte ROAD_CANWALK = 1;
    /// <summary>
    /// Offsets inside a block by block space; other spaces get a random offset of -24..23.
    /// </summary>
    public static readonly Vector3[] MOVEPOSITION = new Vector3[] {
        new Vector3(-24, -24, 0), new Vector3(-24, 24, 0), new Vector3(24, -24, 0), new Vector3(24, 24, 0) };
    public static readonly Vector3 SCENE_ROTATION_INIT = new Vector3(0, 0, 0);
    public const float DragXchangeRate = 1.0f;
    public const float DragYchangeRate = 1.0f;
    /// <summary>
    /// Facing from GetFortDir, as UI_MissionDetail's offsets read it: 0 down-left, 1 up-left,
    /// 2 down-right, 3 up-right.
    /// </summary>
    public const byte ABUILD_FACE_DOWNLEFT = 0;
    public const byte ABUILD_FACE_UPLEFT = 1;
    public const byte ABUILD_FACE_DOWNRIGHT = 2;
    public const byte ABUILD_FACE_UPRIGHT = 3;
    #endregion

    #region Building size and its upgrade light
    public const int SMALLVALUE = 1;
    public const int MEDIUMVALUE = 2;
    public const int LARGEVALUE = 3;
    public const int XLARGEVALUE = 4;
    public const ushort UPGRADE_BUILD_SIZE1 = 130;
    public const ushort UPGRADE_BUILD_SIZE2 = 131;
    public const ushort UPGRADE_BUILD_SIZE3 = 132;
    public const ushort UPGRADE_BUILD_SIZE4 = 133;
    #endregion

    #region Kinds read from the tables
    /// <summary>
    /// DataInfo.ArmyType; the icon is PR00n for ARMY_0n.
    /// </summary>
    public enum ARMY_TYPE : byte
    {
        ARMY_01 = 1,
        ARMY_02 = 2,
        ARMY_03 = 3,
        ARMY_04 = 4,
        ARMY_05 = 5,
        ARMY_06 = 6,
        ARMY_07 = 7,
        ARMY_09 = 9,
    }

    /// <summary>
    /// ItemData.Species of the kinds SetupItemNums and ItemIconChgColor handle.
    /// </summary>
    public enum ECONOMIZE_TYPE : byte
    {
        FOOD = 1,
        STONE = 2,
        GOLD = 3,
        TROOPS_ABILITY = 13,
        ITEMSPACE2 = 14,
        SILVER = 11,
        EQUIPS = 12,
        GENERAL_COMPARABLE = 17,
    }

    /// <summary>
    /// EffectData.Set2.
    /// </summary>
    public enum EFFECT_SET2 : byte
    {
        ALLECATE_TROOPS = 1,
        ARCHER_TARGET = 2,
        RANDOM_TARGET = 3,
        ENEMY_EQUI_LESS = 4,
        ENEMY_EQUI_MORE = 5,
        ENEMY_CHOOSE_EQUI = 6,
        ENEMY_CHOOSE_UNIT = 7,
        OWNGOLD = 8,
        ENEMY_ITEMPACE_FIX = 9,
    }

    /// <summary>
    /// EffectData.Type.
    /// </summary>
    public enum PROPERTY_TYPE : byte
    {
        RESTRAINT = 1,
    }

    /// <summary>
    /// Debris colour index, ItemData.Parm2 - 1, into EQI_DEBRIS_BG_COLOR.
    /// </summary>
    public enum DEBRIS_ICON_BG_COLOR_INDEX : byte
    {
        WHITE = 0,
        GREEN = 1,
        BLUE = 2,
        PURPLE = 3,
        ORANGE = 4,
    }

    /// <summary>
    /// The random and general kinds GeneralBag.AddGeneral takes; PlayerData passes (0, 1) for a
    /// drawn general.
    /// </summary>
    public enum RANDOM_TYPE : byte
    {
        NONE = 0,
    }

    public enum GENERAL_TYPE : byte
    {
        HERO = 1,
    }
    #endregion

    #region Values
    public static int MAX_NUMBER_PLAYER_PLAYERLV = 100;
    public const byte MISSION_FIELD_POINT_MISSION = 1;
    public const ushort EventType_Mission_PVP_Discount = 12;
    /// <summary>
    /// Mail ids the flag girl reads out at Trojan waves 1, 2 and 3.
    /// </summary>
    public static readonly ushort[] TrojanWar_Wave_Proclaim = new ushort[] { 1, 2, 3 };
    /// <summary>
    /// Tables whose MD5 the login packet carries.
    /// </summary>
    public static readonly string[] CHECKDATA = new string[] {
        "datainfo", "item", "effect", "general", "generalskill", "skills", "mission", "lvinfo", "tech" };
    /// <summary>
    /// Chat channel titles: channel 8, channel 1, any other.
    /// </summary>
    public static readonly string[] ChatChannelTextAy = new string[] { "世界", "公會", "其他" };
    #endregion

    #region Sprites and sounds
    public const string EQUIPMENT_BG = "EQI_BG";
    public const string EQUIPMENT_BG_CENTER = "EQI_BG_CENTER";
    public const string EQUIPMENT_CELL_BG = "EQI_CELL_BG";
    public const string EQUIPMENT_DEBRIS_BG = "EQI_DEBRIS_BG";
    public const string EQUIPMENT_REDLBL_BG = "EQI_REDLBL_BG";
    public const string EQUIPMENT_STAR = "EQI_STAR";
    public const string NAME_EVO_STONE_BG_SPRITE_1 = "EVO_STONE_BG_1";
    public const string NAME_EVO_STONE_BG_SPRITE_2 = "EVO_STONE_BG_2";
    public const string TROOP_LOCK1 = "TROOP_LOCK1";
    public const string TROOP_LOCK2 = "TROOP_LOCK2";
    public const float EQI_CENTER_DERIS = 1.2f;
    public const string SOUND_FTP_BGM = "FTP_BGM";
    public static readonly string[] SOUND_FTP_BOMBSOUND = new string[] { "FTP_BOMB1", "FTP_BOMB2", "FTP_BOMB3" };
    #endregion

    #region Colours
    /// <summary>
    /// Equipment frame colour by star count (0..6).
    /// </summary>
    public static readonly Color[] EQI_BG_COLOR = new Color[] {
        new Color(1f, 1f, 1f), new Color(0.4f, 0.9f, 0.4f), new Color(0.3f, 0.6f, 1f), new Color(0.7f, 0.4f, 1f),
        new Color(1f, 0.6f, 0.2f), new Color(1f, 0.3f, 0.3f), new Color(1f, 0.85f, 0.2f) };
    public static readonly Color[] EQI_NON_ENOUGH_BG_COLOR = new Color[] {
        new Color(0.5f, 0.5f, 0.5f), new Color(0.2f, 0.45f, 0.2f), new Color(0.15f, 0.3f, 0.5f), new Color(0.35f, 0.2f, 0.5f),
        new Color(0.5f, 0.3f, 0.1f) };
    public static readonly Color[] EQI_DEBRIS_BG_COLOR = new Color[] {
        new Color(1f, 1f, 1f), new Color(0.4f, 0.9f, 0.4f), new Color(0.3f, 0.6f, 1f), new Color(0.7f, 0.4f, 1f),
        new Color(1f, 0.6f, 0.2f) };
    public static readonly Color[] NON_EQI_BG_COLOR = new Color[] {
        new Color(1f, 1f, 1f), new Color(0.4f, 0.9f, 0.4f), new Color(0.3f, 0.6f, 1f), new Color(0.7f, 0.4f, 1f),
        new Color(1f, 0.6f, 0.2f), new Color(0f, 0f, 0f), new Color(0.5f, 0.5f, 0.5f) };
    public static readonly Color[] NON_EQI_QMARK_COLOR = new Color[] {
        new Color(1f, 1f, 1f), new Color(0.4f, 0.9f, 0.4f), new Color(0.3f, 0.6f, 1f), new Color(0.7f, 0.4f, 1f),
        new Color(1f, 0.6f, 0.2f), new Color(1f, 0.3f, 0.3f), new Color(0.5f, 0.5f, 0.5f) };
    public static readonly Color EQI_NON_ENOUGH_COLOR = new Color(0.5f, 0.5f, 0.5f);
    public static readonly Color EQINUMS_NON_ENOUGH_COLOR = new Color(1f, 0f, 0f);
    public static readonly Color EQINUMS_DEBRIS_BG_COLOR = new Color(0f, 0f, 0f, 0.5f);
    public static readonly Color Evo_Stone_BG_Color_1 = new Color(0.6f, 0.9f, 1f);
    public static readonly Color Evo_Stone_BG_Color_2 = new Color(0.6f, 0.9f, 1f);
    public static readonly Color GrayCellColor = new Color(0.5f, 0.5f, 0.5f);
    public static readonly Color GENERAL_GARY_BACKGROUND_COLOR = new Color(0.5f, 0.5f, 0.5f);
    public static readonly Color MAX_GENERAL_LV_COLOR = new Color(1f, 0.85f, 0.2f);
    /// <summary>
    /// General colours by class: GENERAL_BG_COLOR by GeneralClass + 1, the others by GeneralClass - 1.
    /// </summary>
    public static readonly Color[] GENERAL_BG_COLOR = new Color[] {
        new Color(1f, 1f, 1f), new Color(0.6f, 0.6f, 0.6f), new Color(0.8f, 0.5f, 0.3f), new Color(0.8f, 0.8f, 0.85f),
        new Color(1f, 0.85f, 0.2f), new Color(1f, 0.3f, 0.3f), new Color(0.7f, 0.4f, 1f) };
    public static readonly Color[] FlowerColor = new Color[] {
        new Color(0.6f, 0.6f, 0.6f), new Color(0.8f, 0.5f, 0.3f), new Color(0.8f, 0.8f, 0.85f), new Color(1f, 0.85f, 0.2f),
        new Color(1f, 0.3f, 0.3f) };
    public static readonly Color[] NameBGColor = new Color[] {
        new Color(0.6f, 0.6f, 0.6f), new Color(0.8f, 0.5f, 0.3f), new Color(0.8f, 0.8f, 0.85f), new Color(1f, 0.85f, 0.2f),
        new Color(1f, 0.3f, 0.3f) };
    public static readonly Color[] NameColor = new Color[] {
        new Color(1f, 1f, 1f), new Color(1f, 0.9f, 0.8f), new Color(1f, 1f, 1f), new Color(1f, 0.95f, 0.7f),
        new Color(1f, 0.9f, 0.9f) };
    public static readonly Color[] NameEffectColor = new Color[] {
        new Color(0.2f, 0.2f, 0.2f), new Color(0.4f, 0.2f, 0.1f), new Color(0.3f, 0.3f, 0.35f), new Color(0.45f, 0.3f, 0f),
        new Color(0.45f, 0f, 0f) };
    public static readonly Color NORMAL_LV_INFO_COLOR = new Color(1f, 1f, 1f);
    public static readonly Color NORMAL_LV_INFO_OUTLINE_COLOR = new Color(0f, 0f, 0f);
    public static readonly Color NORMAL_NUM_INFO_COLOR = new Color(1f, 1f, 1f);
    public static readonly Color NORMAL_NUM_INFO_OUTLINE_COLOR = new Color(0f, 0f, 0f);
    public static readonly Color SPECIAL_LV_INFO_COLOR = new Color(0.4f, 1f, 0.4f);
    public static readonly Color SPECIAL_LV_INFO_OUTLINE_COLOR = new Color(0f, 0.3f, 0f);
    public static readonly Color SPECIAL_NUM_INFO_COLOR = new Color(0.4f, 1f, 0.4f);
    public static readonly Color SPECIAL_NUM_INFO_OUTLINE_COLOR = new Color(0f, 0.3f, 0f);
    #endregion

    #region Store
    /// <summary>
    /// Which store this build sells through (a StoreKind value); PrivoZoAPI.Market uses the same
    /// numbers.
    /// </summary>
    public const byte STORE_PLATFORM = StoreKind.GOOGLE_ONLY;
    public const bool CASHFLOW_INTERNAL_TESTING = true;
    public const bool isTestServer = true;
    public const bool SHOW_MYCARD = false;
    /// <summary>
    /// Prefix GetRealProductID puts before a sale table's product id.
    /// </summary>
    public const string PRODUCT_FORWARD_ID = "placeholder.product.";
    /// <summary>
    /// Product ids by price index 0..5 (50, 200, 500, 1000, 5000, 10000).
    /// </summary>
    public static readonly string[] GOOGLE_PRODUCT_IDS = new string[] { "GOOGLE_PLACEHOLDER_0", "GOOGLE_PLACEHOLDER_1", "GOOGLE_PLACEHOLDER_2", "GOOGLE_PLACEHOLDER_3", "GOOGLE_PLACEHOLDER_4", "GOOGLE_PLACEHOLDER_5" };
    public static readonly string[] APPLE_PRODUCT_IDS = new string[] { "APPLE_PLACEHOLDER_0", "APPLE_PLACEHOLDER_1", "APPLE_PLACEHOLDER_2", "APPLE_PLACEHOLDER_3", "APPLE_PLACEHOLDER_4", "APPLE_PLACEHOLDER_5" };
    public static readonly string[] T_STORE_PRODUCT_IDS = new string[] { "T_PLACEHOLDER_0", "T_PLACEHOLDER_1", "T_PLACEHOLDER_2", "T_PLACEHOLDER_3", "T_PLACEHOLDER_4", "T_PLACEHOLDER_5" };
    public static readonly string[] N_STORE_PRODUCT_IDS = new string[] { "N_PLACEHOLDER_0", "N_PLACEHOLDER_1", "N_PLACEHOLDER_2", "N_PLACEHOLDER_3", "N_PLACEHOLDER_4", "N_PLACEHOLDER_5" };
    public static readonly string[] FB_STORE_PRODUCT_IDS = new string[] { "FB_PLACEHOLDER_0", "FB_PLACEHOLDER_1", "FB_PLACEHOLDER_2", "FB_PLACEHOLDER_3", "FB_PLACEHOLDER_4", "FB_PLACEHOLDER_5" };
    /// <summary>
    /// MyCard points by sale product id.
    /// </summary>
    public static readonly int[] MyCardPoint = new int[] { 0, 50, 150, 350, 750, 1500, 3000 };
    public const string GOOGLE_PUBLIC_KEY = "PLACEHOLDER_GOOGLE_PUBLIC_KEY";
    public const string T_STORE_APPID = "PLACEHOLDER_T_STORE_APPID";
    public const string N_STORE_APPCODE = "PLACEHOLDER_N_STORE_APPCODE";
    public const string N_STORE_IAPKEY = "PLACEHOLDER_N_STORE_IAPKEY";
    public const string N_STORE_PUBLIC_KEY = "PLACEHOLDER_N_STORE_PUBLIC_KEY";
    public const string CASHFLOW_GAME_ID = "PLACEHOLDER_GAME_ID";
    public const string CASHFLOW_GAME_ID_KR = "PLACEHOLDER_GAME_ID_KR";
    public const string DRAGON_CASHFLOW_GAME_ID = "PLACEHOLDER_DRAGON_GAME_ID";
    public const string DRAGON_FLOW = "PLACEHOLDER_DRAGON_FLOW";
    public const string BILLING_MODE = "PLACEHOLDER_BILLING_MODE";
    public const string MYCARD_SECURITYKEY = "PLACEHOLDER_MYCARD_SECURITYKEY";
    public const string MYCARD_GAME_ID = "0";
    public const string MONEY_NO = "0";
    /// <summary>
    /// Terms page; UI_FTP formats the button tag (1 or 2) into it.
    /// </summary>
    public const string PUPUAPI_URL = "http://127.0.0.1/policy/{0}";
    #endregion
}
