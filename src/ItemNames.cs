/// <summary>
/// Item kinds (species) PlayerData sorts by.
/// </summary>
public static class enumItemCategory
{
    public const int TROOP = 8;
    public const int ITEM = 9;
    public const int EQUIPMENT = 12;
    public const int CHRISTMAS_TOOLS = 13;
    public const int ITEM2 = 14;
    public const int GENERAL_ITEM = 17;
    public const int COMMODITY = 18;
}

/// <summary>
/// Item species the reward box and the battle select read.
/// </summary>
public enum ITEM_SPECIES
{
    ITEM_COIN = 11,
    ITEM_EQUIP = 12,
    ITEM_SPECIES_EQUIPMENT = 12,
    ITEM_MATERIAL = 13,
    ITEM_SPECIES_EVO_STONE = 13,
    ITEM_DEBRIS = 14,
    ITEM_GENERAL = 17,
    ITEM_GUILD_MATERIAL = 21,
    ITEM_GUILD_MATERIAL_LIGHTNING = 22,
}

/// <summary>
/// Item species of equipment and debris (UI_Explore).
/// </summary>
public static class ItemSpecies
{
    public const int Equipment = 12;
    public const int Debris = 14;
}

/// <summary>
/// Item and resource kinds of the store (GlobalFunction).
/// </summary>
public enum ItemType
{
    Food = 1,
    Stone = 2,
    Gold = 3,
    Soilder = 8,
    Coin = 11,
    Equip = 12,
    Item2 = 14,
    General = 17,
}

/// <summary>
/// Item numbers GlobalFunction switches on.
/// </summary>
public static class ITEM
{
    public const int ITEM1 = 20001;
    public const int ITEM2 = 20002;
    public const int ITEM3 = 20003;
    public const int ITEM5 = 20005;
    public const int ITEM6 = 20006;
}

/// <summary>
/// Special effects of items (UI_MailBox).
/// </summary>
public enum ITEM_SPECIAL_EFFECT
{
    ADD_FOOD = 1,
    ADD_STONE = 2,
    ADD_GOLD = 3,
    DROP_ITEM = 9,
    OPEN_CONVERSATION_TEXT = 17,
    ADD_GOLD_STONE = 23,
    GIFT = 24,
    IS_POWER_UP = 25,
    IS_REDUCE_BUILD_TIME = 26,
    REDUCE_SOLDIER_SPEND_TIME = 27,
    PROP_SCORE = 28,
    PROP_CORACLE = 29,
    PROP_CDOT_MEMBER = 30,
}

/// <summary>
/// Item id of the half-hour build time reduction.
/// </summary>
public enum Items
{
    ReduceBuildTimeHalfHour = 9,
}

/// <summary>
/// Item id of the free draw.
/// </summary>
public enum eObject_Item
{
    FreeDraw = 16,
}

/// <summary>
/// The empty item id.
/// </summary>
public static class E_ItemID
{
    public const int IMPTYPEID_NULL = 0;
}

/// <summary>
/// Item of the crystals (ItemS.Quant).
/// </summary>
public enum ItemExKind
{
    crystal = 1,
}

/// <summary>
/// Item species of the X65 metal (UI_Inventory).
/// </summary>
public static class FWItemManager
{
    public enum FWItemType
    {
        ItemType_X65Metal = 31,
    }
}

/// <summary>
/// Treasure kinds of the resources (UI_MailBox).
/// </summary>
public enum eKIND_TYPE
{
    FOOD = 2,
    MINERAL = 3,
    GOLD = 4,
    GSTONE = 7,
}

/// <summary>
/// Coin types of the general and soldier coins.
/// </summary>
public enum COIN_TYPE
{
    COINTYPE_GENERAL = 1,
    COINTYPE_SOILD = 2,
}

/// <summary>
/// Coin type of the copper coin.
/// </summary>
public enum CoinType
{
    Copper = 2,
}

/// <summary>
/// Reward treasure kinds the reward box shows.
/// </summary>
public enum RNET_REWARD_TREASURE_KIND
{
    RNET_REWARD_TREASURE_KIND_ITEM = 1,
    RNET_REWARD_TREASURE_KIND_GOLD = 4,
    RNET_REWARD_TREASURE_KIND_FREE_EXP = 5,
    RNET_REWARD_TREASURE_KIND_GP = 2,
    RNET_REWARD_TREASURE_KIND_HONOR = 3,
    RNET_REWARD_TREASURE_KIND_GENERAL_DISPLAY = 10,
}

/// <summary>
/// Chest kinds the reward box shows.
/// </summary>
public enum RCOST_CHEST_TYPES
{
    RCCT_HERO_BLUE_CHEST = 1,
    RCCT_HERO_PURPLE_CHEST = 2,
    RCCT_ITEM_SPECIAL_CHEST = 3,
    RCCT_ITEM_EXPONENTIAL_CHEST = 4,
}

/// <summary>
/// Award kinds of mails (UI_MailBox).
/// </summary>
public enum EAWARD
{
    FOOD = 2001,
    GACHA_FOOD = 2002,
    STONE = 2003,
    GACHA_STONE = 2004,
    GOLD = 2005,
    GSTONE = 2006,
    LAND = 2007,
    SKILL = 2008,
    HERO = 2009,
    DISMANTLE = 2010,
}

/// <summary>
/// Store product kinds of IAP and normal products.
/// </summary>
public enum PayType
{
    IAP = 1,
    NormalProduct = 17,
}

/// <summary>
/// Price types of the mail shop.
/// </summary>
public static class eHigh_Priority_Type
{
    public const int PriceType_IAP = 1;
    public const int PriceType_Ruby = 8;
}

/// <summary>
/// Table values: resource adding types, open types and product ids (UI_MailBox).
/// </summary>
public static class TABLE
{
    public enum ADD_RESOURCES_TYPE
    {
        FIXED = 1,
        PERCENT = 2,
    }

    public enum OPEN_TYPE
    {
        SELECT_UNLOCK_AWARD = 2,
    }

    public enum PRODUCTIDS
    {
        ITEMOPEN = 3,
    }
}
