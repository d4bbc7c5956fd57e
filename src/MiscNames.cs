/// <summary>
/// Off and on.
/// </summary>
public enum EDEF
{
    Off = 0,
    On = 1,
}

/// <summary>
/// Buttons of the alliance apply message.
/// </summary>
public enum eMsg_OM_Item
{
    Agree = 1,
    Deny = 2,
}

/// <summary>
/// Message kind of the mail shop.
/// </summary>
public enum eMsgKind
{
    Def = 0,
}

/// <summary>
/// Mail states.
/// </summary>
public enum eMAILSTAT
{
    UNREAD = 0,
}

/// <summary>
/// Dragon talk index of a subdued dragon.
/// </summary>
public enum EADBTalkIdx
{
    subdued = 1,
}
