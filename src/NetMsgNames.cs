/// <summary>
/// Main message ids (NetFailResult, RunDelegate) of the equipment and guild messages.
/// </summary>
public enum Protocol
{
    Equipment = 16,
    Guild = 17,
}

/// <summary>
/// Sub message ids of the guild messages (main 17).
/// </summary>
public enum GuildMsg
{
    CreateGuildResult = 1,
    AlterGuildNameResult = 2,
    SearchGuildResult = 3,
    JoinGuildResult = 4,
    LeaveGuildResult = 5,
    ManageGuildResult = 6,
    SendGoldToPresidentResult = 7,
    InviteGuildResult = 8,
    JoinOrKickGuildResult = 9,
    GetGlobalGuildMsgResult = 10,
    GetGuildMsgResult = 11,
    GetGuildInfoResult = 12,
    ReadyToGuildBattleResult = 13,
    GetGuildInfoByGlobalChatResult = 15,
    GetGuildAllSkillInfoResult = 17,
    LevelUpGuildSkillResult = 18,
    GuildActDragonCandyChangeResult = 31,
    GetGuildBossResult = 32,
    GetGuildStoryReplayInfoResult = 33,
}

/// <summary>
/// Sub message ids of the equipment messages (main 16).
/// </summary>
public enum EquipmentMsg
{
    EquipmentOpResult = 2,
    AssignGeneralOpResult = 3,
    AddMoralByCurrencyNoteResult = 4,
}

/// <summary>
/// Main message ids of the mail, social and opening channels.
/// </summary>
public enum CHANNELID
{
    CHANNEL_MAIL = 14,
    CHANNEL_SOCIAL = 15,
    CHANNEL_OPENING = 16,
}

/// <summary>
/// Sub message ids of the mail (14), social (15) and opening (16) channels.
/// </summary>
public static class NetMsg
{
    public enum msg_ch14
    {
        mail_cont = 15,
        mail_plzplzplz = 16,
        mail_result = 18,
        mail_seven = 19,
        mail_surrender = 20,
        msg_fight = 21,
        msg_getmp = 22,
        msg_getfrend = 23,
        mail_makejoin = 24,
    }

    public enum msg_ch15
    {
        InvitationCon_Tg = 1,
        InvitationCon_ID = 2,
        InvitationCon_Tt = 3,
        msg_getmp2 = 4,
        msg_recv = 5,
        msg_send = 6,
    }

    public enum msg_ch16
    {
        msg_open = 1,
    }
}

/// <summary>
/// Main message id of the PvP messages.
/// </summary>
public enum MsgMainType
{
    Pvp = 3,
}

/// <summary>
/// Sub message ids of the PvP messages (main 3).
/// </summary>
public enum ToServer_PVP
{
    PvpFight = 6,
    PvpRetry = 7,
    InterceptReplay = 8,
    PvpFightRevenge = 9,
    Misc_Retrieve = 11,
    Misc_Challenge = 12,
    Misc_ChallengeResult = 13,
    ExploreReward = 14,
}

/// <summary>
/// Sub message ids of the retrieve messages (main 3).
/// </summary>
public enum SubMsgID
{
    Misc_Retrieve = 1,
    Misc_RetrieveAction = 2,
}

/// <summary>
/// Main message id of the guild messages (SetMsgAction).
/// </summary>
public enum ePACKET_ID
{
    UPSERVER_CTRL = 17,
}

/// <summary>
/// Guild message ids (SetMsgAction) of UI_GuildInfo.
/// </summary>
public enum eUPSERVER_CTRL
{
    f17_GUILD_CREATE = 1,
    f17_GUILD_NAME_CHECK = 2,
    f17_GUILD_CHAT = 11,
    Guild = 17,
    f17_GUILD_ALCHEMY = 31,
}
