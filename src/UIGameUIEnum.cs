/// <summary>
/// Screen numbers by the part of the start-up flow that shows them. Main passes them straight to
/// UIManage.ShowGameUI, CloseGameUI and ReleaseUI, and compares them with CurOpenUI_ID, so they are
/// int constants equal to the matching UI_NUM.
/// </summary>
public static class UIGameUIEnum
{
    public const int CreateAccout = (int)UI_NUM.UI_POLICY;
    public const int Login = (int)UI_NUM.UI_LOADING_CIRCLE;
    public const int Loading = (int)UI_NUM.UI_LOADING_CIRCLE;
    public const int GameUIDefault = (int)UI_NUM.UI_MAIN;
    public const int MAIN = (int)UI_NUM.UI_MAIN;
    public const int Fight = (int)UI_NUM.UI_MISSION_DETAIL;
    public const int LocalBulletin = (int)UI_NUM.UI_FTP;
    public const int DownloadBulletin = (int)UI_NUM.UI_FTP;
    public const int SwitchAccount = (int)UI_NUM.UI_FTP;
}
