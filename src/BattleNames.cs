/// <summary>
/// Fight versions of a battle (SceneManage).
/// </summary>
public enum FightVersion
{
    Old = 100,
    Beginner = 101,
    Normal = 102,
    StealNestTroop = 103,
}

/// <summary>
/// Fight reward kind of a treasure.
/// </summary>
public enum FightResultKind
{
    Treasure = 1,
}

/// <summary>
/// Battle record type of a defence.
/// </summary>
public enum BattleRecordType
{
    defense = 2,
}

/// <summary>
/// Battle record type of a defender.
/// </summary>
public enum JsonAtkDef
{
    defender = 2,
}

/// <summary>
/// Challenge type of a player.
/// </summary>
public enum ATTACKTYPE_ENUM
{
    PLAYER = 0,
}

/// <summary>
/// Where a challenge comes from.
/// </summary>
public enum Challenge_FromKind
{
    Attack = 0,
    Rank = 1,
}

/// <summary>
/// Challenge fail kinds.
/// </summary>
public enum Challenge_FailKind
{
    None = 0,
}

/// <summary>
/// PvP kill protection kinds.
/// </summary>
public enum PVP_KillProtection
{
    ShieldMember = 1,
    OnlineMember = 2,
}

/// <summary>
/// Replay version of a replay.
/// </summary>
public static class NGUICommon
{
    public const int REPLAY_VERSION_V100 = 100;
}

/// <summary>
/// Achievement kind of the arena PK.
/// </summary>
public enum AchievementKind
{
    ArenaPK = 12,
}
