/// <summary>
/// Names for the numbers the battle code reads from the data tables and replays.
/// </summary>
public static class DataScript
{
    /// <summary>
    /// Replay format versions (FightDataManage.ReplayVersion, an int): a replay keeps the rules of
    /// the version it was recorded with. Elsewhere the code tests the same versions as 100, 101.
    /// </summary>
    public static class ReplayVersion
    {
        public const int FIRST_TEST = 100;
        public const int SECOND_TEST = 101;
        public const int THIRD_TEST = 102;
    }

    /// <summary>
    /// DataInfo.Kind. The player's troops are kind 0 (the troop lists and the tech tree take kind
    /// 0 as a trainable troop); the other values are not compared as numbers anywhere in the code
    /// and are chosen apart from the kinds it does compare (0, 1, 2, 9).
    /// </summary>
    public enum Kind : byte
    {
        AtkSoldier = 0,
        DeferSoldier = 3,
        Trap = 4,
        Boss = 5,
    }

    /// <summary>
    /// DataInfo.ArmyType. 8 is the boss (BattleUnit's target search); BossBuild is taken as 11, one
    /// of the army types the tech tree leaves out together with the boss.
    /// </summary>
    public enum ArmyType : byte
    {
        Boss = 8,
        BossBuild = 11,
    }
}
