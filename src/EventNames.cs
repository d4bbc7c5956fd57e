/// <summary>
/// Event ids (GlobalFunction.CheckHaveEvent, Main.Event_Info) of UI_Hint.
/// </summary>
public static class EVENT_TYPE
{
    public const int SHORTEN_TIME = 5;
    public const int BUILDING_DISCOUNT = 6;
    public const int FLASH_BUILDING = 10;
}

/// <summary>
/// Event id of the immediate upgrade.
/// </summary>
public static class EventCategory
{
    public const int ImmediateUpgrade = 10;
}

/// <summary>
/// Event id of the building cost down.
/// </summary>
public enum EventKind
{
    BuildingCostDown = 6,
}

/// <summary>
/// Event id of the earthquake.
/// </summary>
public static class EVENT
{
    public const int EARTHQUAKE = 11;
}

/// <summary>
/// Event flag id of the personal finance: build mode's coins counted, as SendMsg_005_013 reports them (flag 10027).
/// </summary>
public enum EVENT_ID
{
    PersonalFinance = 10027,
}

/// <summary>
/// Game event ids of UI_BattleSelect.
/// </summary>
public static class Nsc
{
    public enum GameEvent
    {
        EventFoodDiscount = 12,
    }
}
