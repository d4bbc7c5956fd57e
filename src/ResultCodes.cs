/// <summary>
/// Result codes of the guild and equipment replies.
/// </summary>
public enum Error
{
    OK = 0,
    CanJoinGuildTarget = 161,
    Over = 162,
}

/// <summary>
/// Result code of a successful PvP reply.
/// </summary>
public enum NetResultCategory
{
    Succese = 0,
}

/// <summary>
/// Result codes of the alliance invitation replies (NetManage.RcvOrderMailAlliance).
/// </summary>
public enum ServerMsg
{
    Cres_UNexistIvitationMessage = 1,
    Cres_AllianceMasterFull = 2,
    Cres_BlockForbidJoinIvitation = 3,
    Cres_AlreadyJoinForbidden = 4,
}

/// <summary>
/// Guild result codes and the guild creation kinds (UI_GuildInfo).
/// </summary>
public enum eGuildResultCode
{
    SucceedCrtCaption = 1,
    SucceedCrtCurrency = 2,
    KickSelf = 1,
}
