/// <summary>
/// Screen numbers (UIManager.ShowGameUI / CloseGameUI) the battle code closes.
/// </summary>
public static class UIID
{
    public const int UI_SkillLaunch = 94;
    public const int UI_DragonPowerGet = 95;
    public const int UI_ReplayMenu = 95;
    public const int UI_Footer = 96;
    public const int UI_BattleCount = 97;
    public const int UI_Bag = 99;
    public const int UI_ReplayCount = 100;
    public const int UI_ReplayShareButton = 100;
}

/// <summary>
/// Screen numbers the battle code closes (FightDataManage).
/// </summary>
public static class UIType
{
    public const int BattleBuff = 101;
    public const int BattleQuick = (int)UI_NUM.UI_SKILL_LAUNCH;
    public const int BattleUI1 = 25;
    public const int GameScene = 104;
    public const int MenuL2 = (int)UI_NUM.UI_CHALLENGE;
    public const int MessageBoxGetItem = 106;
    public const int PlayerPvPInfo = 106;
}

/// <summary>
/// Screen numbers MissionManage closes.
/// </summary>
public static class UIFactory
{
    public static class UIID
    {
        public const int Top = 92;
        public const int GuildTop = 93;
    }
}

/// <summary>
/// Screen numbers of the cage choice, the mail box, the marquee (no screen in this version) and the equipment list.
/// </summary>
public static class UI_ENUM
{
    public const int CageChoice = 81;
    public const int MailBox = (int)UI_NUM.UI_MAILBOX;
    public const int Marquee = 82;
    public const int EquipmentList = (int)UI_NUM.UI_EQUIPMENT;
}

/// <summary>
/// Screen numbers of the friend info and the message box (Shell_Member).
/// </summary>
public static class GAMEUI
{
    public const int MessageBox = 14;
    public const int FRDPublicInfo = 83;
}

/// <summary>
/// Screen numbers of the award general info and the instance team (UI_EventMenu).
/// </summary>
public static class RUIType
{
    public const int UIAwardGeneralInfoUsing = 84;
    public const int UIInstance_Team = 85;
}

/// <summary>
/// Screen number of the card click (UI_Retrieve).
/// </summary>
public static class EScreenPage
{
    public const int ClickCard = 107;
}

/// <summary>
/// Screen number of the card detail.
/// </summary>
public static class Enum_UI
{
    public const int CardDetail = 89;
}

/// <summary>
/// Screen number of the tower popup.
/// </summary>
public static class CONST_UINAME
{
    public const int TowerPopup = 90;
}

/// <summary>
/// Screen number of the new-mail tip.
/// </summary>
public static class GameUIManager
{
    public static class GameUIType
    {
        public const int NewMailTipS = 91;
    }
}

/// <summary>
/// Screen number of the upper menu page (UI_Main).
/// </summary>
public static class UIPage
{
    public enum Page
    {
        MENU_UPPAGE = 88,
    }
}

/// <summary>
/// Message box action of the alliance member invitation.
/// </summary>
public static class SMessageActionType
{
    public const int AllianceMember_Invite = 24;
}
