/// <summary>
/// Parameter-table rows and event ids that the main screen reads by name.
/// </summary>
public static class Constant
{
    /// <summary>
    /// Parameter row of the attack capacity: N1 the base, N2 the cap (the row RDBTroopS and
    /// FightDataManage read as 1).
    /// </summary>
    public const int TROOP = 1;

    /// <summary>
    /// Parameter row of the troop camp: N1 the base capacity. Not read by number anywhere else;
    /// taken as 3, a row no other caller uses.
    /// </summary>
    public const int CAMP = 3;

    /// <summary>
    /// Event ids (GlobalFunction.CheckHaveEvent, Main.Event_Info).
    /// </summary>
    public enum EventType
    {
        /// <summary>The building upgrade's stone discount, event 6 in UI_LvupDetail.</summary>
        HALF_PRICE_UPGRADE = 6,
    }
}
