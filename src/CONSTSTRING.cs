/// <summary>
/// Holds the client's player-facing text as fields of one class: dialog titles, button labels,
/// error and hint messages, loading tips, menu labels and composite format strings. It also holds
/// two int settings and two small nested types for an item slot and a reward kind. No method runs
/// here; other code reads the fields directly. Values with numbered placeholders such as {0} follow
/// .NET composite formatting: string.Format throws FormatException when the highest index has no
/// matching argument, and {n:00}-style specs pad or round the value. Fields come in three kinds:
/// const values are copied into each call site at compile time; static readonly values and arrays
/// are set once, in textual order, when the type initializes; plain static fields can be reassigned
/// at run time by any code.
/// </summary>
public class CONSTSTRING
{
    /// <summary>
    /// Common
    /// </summary>
    public const string COMMON_OK = "O.K";
    /// <summary>
    /// Several other fields hold this same text under other names, such as
    /// CONNET_MESAGE_AUTORELOGIN_TITLE, TITLE_TYPE_GET_AWARD and UI_MB_UNTITLED. Each is a separate
    /// constant, so changing this one leaves the others as they are.
    /// </summary>
    public const string MESSAGE = "訊息";
    /// <summary>
    /// Confirm-button text. UI_COMMON_OK holds the same characters, but that field is static
    /// readonly while this one is const and is compiled into every caller.
    /// </summary>
    public const string KAKAO_OK = "確認";
    /// <summary>
    /// Cancel-button text, matching UI_COMMON_CANCEL and BUILDMODE_RECYCLE_CANCEL in value but kept
    /// as a separate const.
    /// </summary>
    public const string KAKAO_CANCEL = "取消";

    /// <summary>
    /// Korean text with three embedded line breaks. Three spans are wrapped in bracketed hex tags,
    /// each closed by [-]. Any edit should keep every opening tag paired with its closing [-] so
    /// the markup stays balanced.
    /// </summary>
    public const string KAKAO_GUEST_MESSAGE = "게스트 로그인을 통해 게임 이용 중[FF0000] ‘어플 삭제’[-] 또는 [FF0000]‘모바일[-]\n[FF0000]기기의 변경/개조/초기화’[-]시 게임 플레이 정보 및 구매 등의\n[FF0000]모든 기록이 삭제되어 복구 등의 CS 처리가 어렵습니다.[-]\n그래도 게스트 로그인으로 이용하시겠습니까?";

    /// <summary>
    /// 授權說明
    /// </summary>
    public const string POLICY_TITLE = "授權說明";
    /// <summary>
    /// Plain text with no placeholders, so it can be shown without string.Format. Any braces added
    /// later would make string.Format read them as placeholders.
    /// </summary>
    public const string POLICY_DESCRIPTION = "使用者同意書：感謝您使用本遊戲，請您同意本遊戲將使用您遊戲角色資料進行遊戲內相關功能製作，例如排行榜相關，謝謝您的支持。若您使用facebook登入，也將使用您的好友名單，讓您與好友一起排名。";

    /// <summary>
    /// 連線相關 CONNET_MESAGE
    /// </summary>
    public const string CONNET_MESAGE_CONNETFAIL_TITLE = "連線失敗";
    /// <summary>
    /// Body text for the connection-failure dialog whose title is CONNET_MESAGE_CONNETFAIL_TITLE
    /// just above.
    /// </summary>
    public const string CONNET_MESAGE_CONNETFAIL = "請到網路良好的地方，再試一次!";
    /// <summary>
    /// Has no placeholders, so a retry count or server name would have to be appended to it rather
    /// than formatted into it.
    /// </summary>
    public const string CONNET_MESAGE_CONNETFAIL_TIMES = "伺服器無回應，請稍後再試!";
    /// <summary>
    /// Tells the player to restart the game. CONNET_MESAGE_AUTORELOGIN below reports an automatic
    /// refresh instead.
    /// </summary>
    public const string CONNET_MESAGE_RELOGIN = "網路不良，請重新啟動遊戲!";

    /// <summary>
    /// Same text as MESSAGE, but a distinct const, so the two can be changed independently.
    /// </summary>
    public const string CONNET_MESAGE_AUTORELOGIN_TITLE = "訊息";
    /// <summary>
    /// Body paired with CONNET_MESAGE_AUTORELOGIN_TITLE. It ends with an ASCII period, unlike most
    /// neighbouring messages, which use full-width punctuation.
    /// </summary>
    public const string CONNET_MESAGE_AUTORELOGIN = "網路不良，系統已自動重整.";

    /// <summary>
    /// Title for the login-failure dialog. The messages after it up to
    /// CONNET_MESAGE_LOGINFAIL_ACLOCKED give specific reasons.
    /// </summary>
    public const string CONNET_MESAGE_LOGINFAIL_TITLE = "登入錯誤";
    /// <summary>
    /// Takes one argument, an error code. For example, Format with 7 yields "登入錯誤，錯誤代碼:7". A null
    /// argument formats as an empty string, which leaves the text ending at the colon.
    /// </summary>
    public const string CONNET_MESAGE_LOGINFAIL = "登入錯誤，錯誤代碼:{0}";
    /// <summary>
    /// Fixed text with no code placeholder. The space in the middle is part of the value.
    /// </summary>
    public const string CONNET_MESAGE_SERVERCLOSE = "伺服器 維護中";
    public const string CONNET_MESAGE_LOCKACCOUNT = "帳號鎖定，無法登入";
    /// <summary>
    /// A login-time message that asks for a game update. It has no version placeholder.
    /// </summary>
    public const string CONNET_MESAGE_NEEDAES = "請更新遊戲版本";
    /// <summary>
    /// Region-restriction message with no placeholders.
    /// </summary>
    public const string CONNET_MESAGE_LOGINFAIL_IP_ERROR = "此遊戲服務目前不支援你所在的國家或地區";
    /// <summary>
    /// Plain text. The comma in it is ASCII, not full-width.
    /// </summary>
    public const string CONNET_MESAGE_LOGINFAIL_FILE_ERROR = "請您確認目前版本是否正確,並稍後再嘗試";
    /// <summary>
    /// Needs three arguments: a player name, then minutes, then seconds. The numbers are not
    /// padded, so ("X", 2, 5) gives "…X…請稍後2分5秒". Passing only two arguments makes string.Format
    /// throw FormatException for {2}.
    /// </summary>
    public const string CONNET_MESAGE_LOGINFAIL_BEING_ATTACKED = "你正在被玩家 {0} 觀看或攻擊中, 請稍後{1}分{2}秒";
    /// <summary>
    /// Account-lock message with no placeholders. CONNET_MESAGE_LOCKACCOUNT above is a shorter
    /// variant.
    /// </summary>
    public const string CONNET_MESAGE_LOGINFAIL_ACLOCKED = "因異常行為導致帳號被鎖定，請聯絡服務商";

    /// <summary>
    /// Title for socket or data errors. The body, CONNET_MESAGE_SOCKETFAIL, holds the code.
    /// </summary>
    public const string CONNET_MESAGE_SOCKETFAIL_TITLE = "資料錯誤";
    /// <summary>
    /// Same pattern as SYSTEM_MESAGE_MAPERROR. The colon is followed directly by {0}, so 12 gives
    /// "錯誤代碼:12". SYS_ERRORCODE puts a space after the colon.
    /// </summary>
    public const string CONNET_MESAGE_SOCKETFAIL = "錯誤代碼:{0}";

    /// <summary>
    /// Title for a map-data error. Its body on the next line carries the code.
    /// </summary>
    public const string SYSTEM_MESAGE_MAPERROR_TITLE = "玩家地圖資料錯誤";
    /// <summary>
    /// Identical text to CONNET_MESAGE_SOCKETFAIL but declared separately. Changing one does not
    /// change the other.
    /// </summary>
    public const string SYSTEM_MESAGE_MAPERROR = "錯誤代碼:{0}";
    /// <summary>
    /// Ends with an ASCII period and contains no version number. Any version text would need to be
    /// added by the caller.
    /// </summary>
    public const string SYSTEM_UPDATE_GAME_VERSION = "請下載最新的巨龍守護者遊戲版本.";
    /// <summary>
    /// Title of the quit-confirmation dialog. Its value equals MESSAGE.
    /// </summary>
    public const string SYSTEM_MSSAGE_QUIT_TITLE = "訊息";
    /// <summary>
    /// Question text for the quit dialog, with no placeholders.
    /// </summary>
    public const string SYSTEM_MSSAGE_QUIT_CONTENT = "是否確定離開遊戲?";

    /// <summary>
    /// 載入畫面
    /// </summary>
    public static readonly string[] UI_LOADING_TIP = {
                                                         "提升龍雕像等級，可以讓你有更多新東西來玩",
                                                         "所有的建築，都必須和道路相連",
                                                         "建設哨站提高出兵數量，能讓戰鬥更順利",
                                                         "劍兵可輕鬆擊敗槍兵",
                                                         "槍兵對騎兵有更高的防禦力",
                                                         "拖曳道路延伸出的藍色塊，可連續建設道路",
                                                     };

    /// <summary>
    /// Ten entries, indices 0 to 9. The first six are string.Empty, so looking up indices 0–5
    /// yields no text and only 6–9 hold words. Any index of 10 or more throws
    /// IndexOutOfRangeException. The array reference is readonly, but its elements can still be
    /// assigned.
    /// </summary>
    public static readonly string[] UI_LOADING_BOMBMAN_TIP = {
                                                                string.Empty,
                                                                string.Empty,
                                                                string.Empty,
                                                                string.Empty,
                                                                string.Empty,
                                                                string.Empty,
                                                                "Hello!",
                                                                "Hi!",
                                                                "我是炸彈兵!",
                                                                "不要碰我!",

                                                            };

    /// <summary>
    /// Eleven entries, indices 0 to 10. Index 0 is string.Empty and the rest are short lines. Index
    /// 11 or more throws IndexOutOfRangeException, and elements stay writable although the
    /// reference is readonly.
    /// </summary>
    public static readonly string[] UI_LOADING_BOMBMAN_DIE = {
                                                                string.Empty,
                                                                "No~",
                                                                "No~~~!!",
                                                                "No~~~",
                                                                "Nooooo!!",
                                                                "上帝祝福你!!",
                                                                "R.I.P...",
                                                                "Boom~~!!!",
                                                                "運氣真差",
                                                                "謝啦!",
                                                                "不~我瞎了!!!",

                                                            };

    /// <summary>
    /// Two arguments with spaces around the slash. For example, (3, 10) gives "3 / 10".
    /// UI_BUILDMENU_ROADCOUNT and UI_ACHIEVE_PROGRESS hold the same pattern under other names.
    /// </summary>
    public const string UI_LOADING_PROGRESS = "{0} / {1}";

    /// <summary>
    /// "{0:0}" rounds the number to a whole value, so 42.6 gives "載入中...43%". The percent sign sits
    /// outside the braces, so it is literal text and does not multiply the value by 100.
    /// </summary>
    public const string UI_LOADING_LOADING = "載入中...{0:0}%";
    /// <summary>
    /// Three arguments. For example, (UI_LOADING_PREFIX, UI_LOADING_GAMEDATA, 12.4) gives
    /// "載入中...遊戲資料...12%", because {2:0} rounds to a whole number.
    /// </summary>
    public const string UI_LOADING_FORMATTER_PERCENTAGE = "{0}...{1}...{2:0}%";
    /// <summary>
    /// Same as UI_LOADING_FORMATTER_PERCENTAGE but without the number. Two arguments give
    /// "A...B...", with the trailing dots kept.
    /// </summary>
    public const string UI_LOADING_FORMATTER = "{0}...{1}...";
    /// <summary>
    /// Loading prefix. It can fill the first slot of the two UI_LOADING_FORMATTER patterns above.
    /// </summary>
    public const string UI_LOADING_PREFIX = "載入中";
    /// <summary>
    /// Loading-stage name. It can fill the second slot of UI_LOADING_FORMATTER or
    /// UI_LOADING_FORMATTER_PERCENTAGE.
    /// </summary>
    public const string UI_LOADING_GAMEDATA = "遊戲資料";
    /// <summary>
    /// A second stage name, used the same way as UI_LOADING_GAMEDATA.
    /// </summary>
    public const string UI_LOADING_MISSION = "任務資料";

    /// <summary>
    /// Stage name for the login step. It has no placeholders.
    /// </summary>
    public const string UI_LOADING_LOGIN = "登入";
    // 使用google chrome，會無法顯示遊戲
    public const string UI_LOADING_DOWNLOAD_WRONG_BROWSER_MESSAGE = "很抱歉，目前無法支援Google Chrome，會造成遊戲異常，請使用其它瀏覽器如IE或Firefox";
    /// <summary>
    /// One argument plus a line break. The space after \n is part of the value, so the second line
    /// starts indented by one space. For example, "X" gives "資料 X 下載錯誤", then a new line.
    /// </summary>
    public const string UI_LOADING_DOWNLOAD_ERROR = "資料 {0} 下載錯誤\n 請重新啟動遊戲.";
    /// <summary>
    /// Two-line text. The second line begins with a space because of the character after \n.
    /// </summary>
    public const string UI_LOADING_DOWNLOAD_ERROR_TRYAGAIN = "網路不良.\n 請再試一次.";
    /// <summary>
    /// Title paired with the two download-error bodies above.
    /// </summary>
    public const string UI_LOADING_DOWNLOAD_ERROR_TITLE = "資料下載錯誤";
    /// <summary>
    /// Completion text shown after a download. It has no placeholders.
    /// </summary>
    public const string UI_LOADING_DOWNLOAD_FINISH = "資料下載完成";
    /// <summary>
    /// The four dots here are separated from the text by a space, which is part of the value.
    /// </summary>
    public const string UI_LOADING_DOWNLOAD_START = "請等待資料更新 ....";

    /// <summary>
    /// The leading spaces are part of the value. They shift the prompt right wherever it is shown,
    /// and trimming them changes its position.
    /// </summary>
    public const string UI_BEGINER_INPUT_NAME = "            請在此輸入名字";
    /// <summary>
    /// Button label for finishing the name step.
    /// </summary>
    public const string UI_BEGINER_BUTTON_NAME = "完成";
    /// <summary>
    /// Heading asking the player to pick an image.
    /// </summary>
    public const string UI_BEGINER_HEAD_FIGURE = "請選擇排行榜圖像";
    /// <summary>
    /// The label before a change is made. UI_BEGINER_CHANGE_OK_NAME is the label after it.
    /// </summary>
    public const string UI_BEGINER_CHANGE_NAME = "更換";
    /// <summary>
    /// Label used once the player confirms a name change.
    /// </summary>
    public const string UI_BEGINER_CHANGE_OK_NAME = "確認";
    /// <summary>
    /// The text states a seven-character limit. Nothing in this class enforces that number, so the
    /// text must be edited by hand if the limit changes.
    /// </summary>
    public const string UI_BEGINER_INPUT_CHINESE_NAME_WARNING = "最多輸入七個字";
    /// <summary>
    /// Duplicate-name error, with no placeholder for the name itself.
    /// </summary>
    public const string UI_BEGINER_INPUT_SAME_NAME = "名稱和他人重複";
    /// <summary>
    /// Rejected-name message with no placeholders.
    /// </summary>
    public const string UI_BEGINER_DIRTY_NAME = "禁用的名稱";
    /// <summary>
    /// One argument on a second line after a hex tag. For example, "abc" gives "FB 名稱 :" followed
    /// by a new line and "[D6ED85]abc". The string contains no closing [-].
    /// </summary>
    public const string UI_BEGINER_FBNAME_NAME = "FB 名稱 :\n[D6ED85]{0}";
    /// <summary>
    /// Two lines. The second line begins with a hex tag and a parenthesised note, and the string
    /// contains no closing [-].
    /// </summary>
    public const string UI_BEGINER_SKIP_MESSAGE = "是否進行新手教學？\n[FE4847](如果跳過，將無法獲得新手獎勵!)";
    /// <summary>
    /// Skip-button label for the tutorial prompt above.
    /// </summary>
    public const string UI_BEGINER_SKIP = "跳過";
    /// <summary>
    /// Proceed-button label for the same prompt.
    /// </summary>
    public const string UI_BEGINER_GO = "進行";
    /// <summary>
    /// Completion text. The 『』 brackets are literal characters, not format syntax.
    /// </summary>
    public const string UI_BEGINER_COMPLETE = "恭喜您完成新手教學，贈送一些兵給您使用，前往『任務』領取吧!";
    /// <summary>
    /// Label for random name selection.
    /// </summary>
    public const string UI_BEGINER_RANDOM = "隨機";
    /// <summary>
    /// Label for the rating entry point.
    /// </summary>
    public const string UI_BEGINER_FEED_BACK = "評價";
    /// <summary>
    /// Claim-button text. It equals UI_MAILBOX_FRIEND_GET and several other fields in value.
    /// </summary>
    public const string UI_BEGINER_FEED_BACK_GET = "領取";
    /// <summary>
    /// The spaces between the characters are part of the value, so the label is spread out as
    /// written.
    /// </summary>
    public const string UI_BEGINER_FEED_BACK_FIVESTAR_NOW = "現 在 評 價 獲 得 鑽 石";
    /// <summary>
    /// Decline option paired with UI_BEGINER_FEED_BACK_FIVESTAR_NOW.
    /// </summary>
    public const string UI_BEGINER_FEED_BACK_NOTHANKQ = "晚點再做評價";

    /// <summary>
    /// Shown when there is no target to retry against.
    /// </summary>
    public const string UI_MISSIONDETAIL_RETRY_EMPTY = "沒有對象";
    /// <summary>
    /// Button text when a retry target exists.
    /// </summary>
    public const string UI_MISSIONDETAIL_RETRY = "執行復仇";
    /// <summary>
    /// A bare "{0}" returns the argument's own string form. For example, 12 gives "12", and a null
    /// argument gives an empty string.
    /// </summary>
    public const string UI_MISSIONDETAIL_FORMAT = "{0}";
    /// <summary>
    /// Two numbers with no spaces around the slash. For example, (4, 10) gives "4/10".
    /// </summary>
    public const string UI_MISSIONDETAIL_FORMATTROOP = "{0}/{1}";
    /// <summary>
    /// One of two labels for the map-switch toggle. UI_MISSIONDETAIL_CHANGEMAP_AREA is the other.
    /// </summary>
    public const string UI_MISSIONDETAIL_CHANGEMAP_MISSION = "任務";
    /// <summary>
    /// The second label of that pair.
    /// </summary>
    public const string UI_MISSIONDETAIL_CHANGEMAP_AREA = "戰場";
    /// <summary>
    /// Same text as UI_MISSIONDETAIL_RETRY_NOT_ENOUGH_FOOD and UI_BATTLE_FINDNEXT_NOT_ENOUGH_FOOD,
    /// but each is its own const and can diverge.
    /// </summary>
    public const string UI_MISSIONDETAIL_PVP_NOT_ENOUGH_FOOD = "所需糧食不足";
    /// <summary>
    /// The retry-path copy of the food-shortage text.
    /// </summary>
    public const string UI_MISSIONDETAIL_RETRY_NOT_ENOUGH_FOOD = "所需糧食不足";
    /// <summary>
    /// Warns that starting a battle removes the PvP shield.
    /// </summary>
    public const string UI_MISSIONDETAIL_SHIELD_HINT = "戰鬥開始後，PvP護盾將會消失";
    /// <summary>
    /// Short label with no placeholders.
    /// </summary>
    public const string UI_MISSIONDETAIL_TROOP_COIN = "部隊";
    /// <summary>
    /// Prefix text with no placeholders. Whatever follows it must be concatenated.
    /// </summary>
    public const string UI_MISSIONDETAIL_LIMIT_INFO = "攻佔這裡可領取";
    /// <summary>
    /// Main slogan for the PvP panel. UI_MISSIONDETAIL_VICE_SLOGAN_PVP is its secondary line.
    /// </summary>
    public const string UI_MISSIONDETAIL_SLOGAN_PVP = "發起戰爭";
    /// <summary>
    /// Secondary PvP slogan.
    /// </summary>
    public const string UI_MISSIONDETAIL_VICE_SLOGAN_PVP = "搜尋敵人";
    /// <summary>
    /// Slogan for the retry variant of the panel.
    /// </summary>
    public const string UI_MISSIONDETAIL_SLOGAN_RETRY = "再次挑戰";

    /// <summary>
    /// From here, these are plain static fields rather than const. Any code can assign them at run
    /// time, and later readers see the new text.
    /// </summary>
    public static string UI_Inventory_TITLE = "物品";
    /// <summary>
    /// The first of five tab titles, UI_TAB_TITLE1 to UI_TAB_TITLE5. All are writable static
    /// fields.
    /// </summary>
    public static string UI_TAB_TITLE1 = "道具";
    /// <summary>
    /// Second tab title.
    /// </summary>
    public static string UI_TAB_TITLE2 = "裝備圖鑑";
    /// <summary>
    /// Third tab title.
    /// </summary>
    public static string UI_TAB_TITLE3 = "材料合成";
    /// <summary>
    /// Fourth tab title.
    /// </summary>
    public static string UI_TAB_TITLE4 = "碎片組合";
    /// <summary>
    /// Fifth tab title.
    /// </summary>
    public static string UI_TAB_TITLE5 = "招募菁英";

    /// <summary>
    /// Writable static labels for the inventory equipment buttons. This one, and the four after it,
    /// can be replaced at run time.
    /// </summary>
    public static string UI_INVENTORY_EQI_SOURCE_BTN = "來源";
    /// <summary>
    /// Merge-button label.
    /// </summary>
    public static string UI_INVENTORY_EQI_MERGE_BTN = "合成";
    /// <summary>
    /// Show-all button label.
    /// </summary>
    public static string UI_INVENTORY_EQI_ALL_BTN = "全部";
    /// <summary>
    /// Compose-button label. UI_INVENTORY_EQI_MERGE_BTN uses a different verb for a different
    /// action.
    /// </summary>
    public static string UI_INVENTORY_EQI_COMPOSE_BTN = "組合";
    /// <summary>
    /// Equip-button label. UI_Equipment_Set holds the same text as a const.
    /// </summary>
    public static string UI_INVENTORY_EQI_WEAR_BTN = "裝上";
    /// <summary>
    /// Two lines joined by \n. Each line ends with an ASCII period.
    /// </summary>
    public static string UI_INVENTORY_COMPOSE_DESR = "招募菁英角色可做為一種裝備加入你的部隊.\n每個菁英都只能被招募一次.";

    /// <summary>
    /// static readonly, so it is set once when the type initializes and cannot be reassigned.
    /// </summary>
    public static readonly string UI_INVENTORY_EMPTY = "物品欄是空的.";
    /// <summary>
    /// Two arguments. For example, (2, 5) gives "2/5".
    /// </summary>
    public const string UI_INVENTORY_EQI_ALLEQU = "{0}/{1}";
    /// <summary>
    /// Two arguments inside hex-tagged spans. For example, (500, "X") puts "500 金礦" and "X" inside
    /// their tags. The question follows after " \n", so the line break comes after a trailing
    /// space.
    /// </summary>
    public const string UI_INVENTORY_SUMMON_REMINDER_CONTENT = "你將花費 [FF0000]{0} 金礦[-] 和多種素材來招募 [FF0000]{1}[-]. \n是否確定進行?";
    /// <summary>
    /// Three arguments. {0} and {1} share one tagged span, separated by a space, and {2} has its
    /// own. For example, (3, "A", "B") gives "你將組合 [FF0000]3 A[-] 成為 [FF0000]B[-]".
    /// </summary>
    public const string UI_INVENTORY_DEBRISCOMPOSE_REMINDER_CONTENT = "你將組合 [FF0000]{0} {1}[-] 成為 [FF0000]{2}[-]. \n是否確定進行?";
    /// <summary>
    /// Short failure text with no placeholders.
    /// </summary>
    public const string UI_INVENTORY_HAVEENOUGH_DEBRIS = "碎片不足.";
    /// <summary>
    /// Shown when there is no recruit data.
    /// </summary>
    public const string UI_INVENTORY_HAVE_NO_SUMMON = "沒有招募資料.";
    /// <summary>
    /// Success text for combining.
    /// </summary>
    public const string UI_INVENTORY_COMBINE_SUCCESS = "組合成功";
    /// <summary>
    /// Success text for recruiting.
    /// </summary>
    public const string UI_INVENTORY_SUMMON_SUCCESS = "招募成功";
    /// <summary>
    /// Starts with a hex tag that the string never closes.
    /// </summary>
    public const string UI_INVENTORY_NON_SELT_EQI = "[FFEF7A]請選擇一種裝備開始進行合成.";

    /// <summary>
    /// Computed once at type initialization. KAKAO_MSG_TITLE is a const, so its value is available
    /// even though it is declared further down. The result is "Kakao 초대".
    /// </summary>
    public static readonly string KAKAO_INVITE_MSG_TITLE = string.Format("{0} 초대", KAKAO_MSG_TITLE);
    /// <summary>
    /// Built the same way as KAKAO_INVITE_MSG_TITLE, giving "Kakao 선물".
    /// </summary>
    public static readonly string KAKAO_GIFT_MSG_TITLE = string.Format("{0} 선물", KAKAO_MSG_TITLE);
    /// <summary>
    /// Korean text shared by reference with the two fields after it.
    /// </summary>
    public static readonly string KAKAO_ERROR_MSG_14 = "메시지 수신을 차단한 사용자입니다.";
    /// <summary>
    /// Static readonly initializers run in textual order. This line copies KAKAO_ERROR_MSG_14 only
    /// because that field is declared above it. If the line moved above it, it would read null.
    /// </summary>
    public static readonly string KAKAO_ERROR_MSG_16 = KAKAO_ERROR_MSG_14;
    /// <summary>
    /// Same ordering rule as the line above: it depends on KAKAO_ERROR_MSG_14 being initialized
    /// first.
    /// </summary>
    public static readonly string KAKAO_ERROR_MSG_17 = KAKAO_ERROR_MSG_14;
    /// <summary>
    /// Korean text with no placeholders. The numbers inside it are literal text.
    /// </summary>
    public static readonly string KAKAO_ERROR_MSG_31 = "초대메시지를 보낼 수 없는 사용자입니다. 초대메시지는 같은 수신자에게는 30일에 1번만 보낼 수 있습니다.";
    /// <summary>
    /// Korean quota message with no placeholders.
    /// </summary>
    public static readonly string KAKAO_ERROR_MSG_32 = "초대 메세지 1일 쿼터 초과";
    /// <summary>
    /// Plain text, static readonly. The KAKAO prefix does not change the language of the value.
    /// </summary>
    public static readonly string KAKAO_DELETE_ROLE_MESSAGE_ERROR_1 = "請退出公會後，再刪除角色";
    public static readonly string PUPUAPI_GUESTLOGIN_FAIL = "PrivoZoGame訪客登入失敗";
    /// <summary>
    /// Generic error title. It is static readonly rather than const.
    /// </summary>
    public static readonly string MESSAGE_TYPE_ERROR = "錯誤";
    /// <summary>
    /// One argument. If an exception object is passed, string.Format uses its ToString(), which
    /// includes the type name and message, and the stack trace when one exists.
    /// </summary>
    public static readonly string SYS_EXCEPTION = "例外狀況發生: {0}";
    /// <summary>
    /// Unlike CONNET_MESAGE_SOCKETFAIL, this puts a space after the colon. For example, 12 gives
    /// "錯誤代碼: 12".
    /// </summary>
    public static readonly string SYS_ERRORCODE = "錯誤代碼: {0}";
    /// <summary>
    /// Connection-failure text with no placeholders. It is static readonly.
    /// </summary>
    public static readonly string SYS_NETWORK_SERVERCONNECTIONFAILED = "和伺服器連線失敗!";

    /// <summary>
    /// Button text for ending a replay. The next two fields are the same button's text for viewing
    /// and for battle.
    /// </summary>
    public const string UI_BATTLETIME_BUTTON_REPLAY = "結束重播";
    /// <summary>
    /// Button text while only viewing.
    /// </summary>
    public const string UI_BATTLETIME_BUTTON_VIEW = "離開";
    /// <summary>
    /// Button text during an active battle.
    /// </summary>
    public const string UI_BATTLETIME_BUTTON_BATTLE = "放棄";
    /// <summary>
    /// Button text for the scoring state.
    /// </summary>
    public const string UI_BATTLETIME_BUTTON_SCORE = "評分";
    /// <summary>
    /// One argument after a full-width colon. For example, 3 gives "指揮值：3".
    /// </summary>
    public const string UI_BATTLETIME_BUTTON_COLDDOWN_FORMAT = "指揮值：{0}";
    /// <summary>
    /// {1:00} pads the seconds to two digits. For example, (1, 5) gives "1:05s" and (0, 59) gives
    /// "0:59s". The minutes in {0} are not padded.
    /// </summary>
    public const string UI_BATTLETIME_BUTTON_TIME_FORMAT = "{0}:{1:00}s";
    /// <summary>
    /// A bare placeholder, so the argument is shown as is.
    /// </summary>
    public const string UI_BATTLETIME_BUTTON_ATTACK_FORMAT = "{0}";
    /// <summary>
    /// Appends a literal H. For example, 12 gives "12H".
    /// </summary>
    public const string UI_BATTLETIME_BUTTON_COMBO_FORMAT = "{0}H";
    /// <summary>
    /// Title of the give-up dialog.
    /// </summary>
    public const string UI_BATTLETIME_BUTTON_MSGBOX_TITLE = "放棄戰鬥";
    /// <summary>
    /// Confirmation question for the give-up dialog.
    /// </summary>
    public const string UI_BATTLETIME_BUTTON_MSGGOX_MSG = "確定放棄戰鬥?";
    /// <summary>
    /// An alternative confirmation question that offers to settle the battle's results.
    /// </summary>
    public const string UI_BATTLETIME_BUTTON_MSGGOX_MSG2 = "是否結束此場戰役，並結算成果？";
    /// <summary>
    /// Food-shortage text for searching the next opponent.
    /// </summary>
    public const string UI_BATTLE_FINDNEXT_NOT_ENOUGH_FOOD = "所需糧食不足";
    /// <summary>
    /// Literal text with no placeholders.
    /// </summary>
    public const string UI_BATTLE_VS = "V.S";
    /// <summary>
    /// Starts with a hex tag and a space, and ends with [-]. Appended after a name, it adds "
    /// (BOSS)" inside the tag.
    /// </summary>
    public const string UI_BATTLE_BOSS = "[ff0000] (BOSS)[-]";
    /// <summary>
    /// Button text for finding the next opponent.
    /// </summary>
    public const string UI_BATTLE_FINDNEXT = "尋找下一個";
    /// <summary>
    /// Shown instead of UI_BATTLE_FINDNEXT when searching is not offered.
    /// </summary>
    public const string UI_BATTLE_CANT_FINDNEXT = "特殊對手";
    /// <summary>
    /// English side label.
    /// </summary>
    public const string UI_DEF_TEXT = "Defender";
    /// <summary>
    /// English side label.
    /// </summary>
    public const string UI_ATK_TEXT = "Attacker";
    /// <summary>
    /// Two-line button label joined by \n.
    /// </summary>
    public const string UI_TOUCH_START = "開始\n戰鬥";
    /// <summary>
    /// Two-line button label joined by \n.
    /// </summary>
    public const string UI_NORMAL_BATTLE = "一般\n戰鬥";
    /// <summary>
    /// Attack label.
    /// </summary>
    public const string UI_ATTACK_TEXT = "進攻";
    /// <summary>
    /// Same text as UI_TROOP_FREE and UI_EXPLORE_MSGBOX_FREE, each a separate constant.
    /// </summary>
    public const string UI_FREE_TEXT = "免費";
    /// <summary>
    /// Scripted line for one side of the beginner replay. The next field is the other side's line.
    /// </summary>
    public const string UI_BATTLEMESSAGE_BEGINER_REPLAY_RED = "投降吧，你們輸定了";
    /// <summary>
    /// The other side's scripted line.
    /// </summary>
    public const string UI_BATTLEMESSAGE_BEGINER_REPLAY_BLUE = "滾出這裡，邪惡的魔龍";
    /// <summary>
    /// Rank letter.
    /// </summary>
    public const string UI_BATTLECOUNT_RANK_SS = "S";
    /// <summary>
    /// Rank letter.
    /// </summary>
    public const string UI_BATTLECOUNT_RANK_S = "S";
    /// <summary>
    /// Rank letter.
    /// </summary>
    public const string UI_BATTLECOUNT_RANK_A = "A";
    /// <summary>
    /// Rank letter.
    /// </summary>
    public const string UI_BATTLECOUNT_RANK_B = "B";
    /// <summary>
    /// Rank letter.
    /// </summary>
    public const string UI_BATTLECOUNT_RANK_C = "C";
    /// <summary>
    /// The result-screen row labels start here; the mixed-case names are kept as declared.
    /// </summary>
    public const string UI_BATTLECOUN_Time_NAME = "戰鬥時間";
    /// <summary>
    /// Result-screen row label.
    /// </summary>
    public const string UI_BATTLECOUN_Send_NAME = "剩餘出兵";
    /// <summary>
    /// Result-screen row label.
    /// </summary>
    public const string UI_BATTLECOUN_Kill_NAME = "破壞分數";
    /// <summary>
    /// Result-screen row label for experience gained.
    /// </summary>
    public const string UI_BATTLECOUN_GENERAL_EXP = "獲得經驗值";
    /// <summary>
    /// Score label.
    /// </summary>
    public const string UI_BATTLECOUN_GUILDSTORY_SCORE = "得分";
    /// <summary>
    /// ASCII confirm label.
    /// </summary>
    public const string UI_BATTLECOUN_GUILDSTORY_OK = "OK";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public const string UI_BATTLECOUNT_RESOURCE_FORMAT = "{0}";
    /// <summary>
    /// The plus sign is literal text, not a sign format. For example, 250 gives "+250", and a
    /// negative value such as -5 gives "+-5".
    /// </summary>
    public const string UI_BATTLECOUNT_RESOURCE_FORMAT_PLUS = "+{0}";
    /// <summary>
    /// For example, ("Potion", 3) gives "Potion x3". There is no space between the x and the count.
    /// </summary>
    public const string UI_BATTLECOUNT_ITEM_FORMAT_PLUS = "{0} x{1}";
    /// <summary>
    /// Morale gain. The plus sign is literal, so 2 gives "將領士氣 +2".
    /// </summary>
    public const string UI_BATTLECOUNT_MORALE_FORMAT = "將領士氣 +{0}";
    /// <summary>
    /// Two counts. For example, (4, 10) gives "4/10".
    /// </summary>
    public const string UI_BATTLECOUNT_FORMAT_TROOP = "{0}/{1}";
    /// <summary>
    /// The hex tag starts after {0} and is never closed, so it applies to " + {1}". For example,
    /// (100, 20) gives "100[FFFF00] + 20".
    /// </summary>
    public const string UI_BATTLECOUNT_RESOURCE_MONEY_FORMAT = "{0}[FFFF00] + {1}";
    /// <summary>
    /// Three arguments in food, gold and medal order. For example, (10, 20, 1) gives "…糧食+10,
    /// 金礦+20, 勳章+1."
    /// </summary>
    public const string UI_BATTLECOUNT_FORMAT_FB_DESCRIPTION = "在PvP中獲得勝利. 糧食+{0}, 金礦+{1}, 勳章+{2}.";
    /// <summary>
    /// Share-button text. The next field is the share-and-claim variant.
    /// </summary>
    public const string UI_BATTLECOUNT_COMMUNITY_POST1 = "分享給好友";
    /// <summary>
    /// Share-and-claim variant of the share button.
    /// </summary>
    public const string UI_BATTLECOUNT_COMMUNITY_POST2 = "分享 & 領取";
    /// <summary>
    /// Same characters as COMMON_OK.
    /// </summary>
    public const string UI_REPLAYCOUNT_BACK = "O.K";
    /// <summary>
    /// Replay-again button text.
    /// </summary>
    public const string UI_REPLAYCOUNT_PLAYAGAIN = "重新播放";
    /// <summary>
    /// Label for replay speed.
    /// </summary>
    public const string UI_REPLAYCOUNT_PLAYASPEED = "播放速度";
    /// <summary>
    /// Title of the troop-recovery panel.
    /// </summary>
    public const string UI_RECOVERTROOP_TITLE = "部隊恢復";
    /// <summary>
    /// For example, 5 gives "X5". The X is uppercase and the number is not padded.
    /// </summary>
    public const string UI_RECOVERTROOP_TROOPS = "X{0}";
    /// <summary>
    /// The leading spaces are part of the value and indent the text.
    /// </summary>
    public const string UI_RECOVERTROOP_GET = "    拯救損傷的我軍";
    /// <summary>
    /// Bare placeholder for a cost.
    /// </summary>
    public const string UI_RECOVERTROOP_MONEY = "{0}";
    /// <summary>
    /// Body text for the no-space dialog titled by TITLE_TYPE_SPACE_SHORTSTAGE.
    /// </summary>
    public const string MESSAGE_TYPE_SPACE_SHORTSTAGE = "空間不足，無法領取";
    /// <summary>
    /// Food-space variant.
    /// </summary>
    public const string MESSAGE_TYPE_SPACE_FOOD = "食物空間不足";
    /// <summary>
    /// Gold-space variant.
    /// </summary>
    public const string MESSAGE_TYPE_SPACE_STONE = "金礦空間不足";
    /// <summary>
    /// Title of the no-space dialog.
    /// </summary>
    public const string TITLE_TYPE_SPACE_SHORTSTAGE = "空間不足";
    /// <summary>
    /// Body of the reward dialog titled by TITLE_TYPE_GET_AWARD.
    /// </summary>
    public const string MESSAGE_TYPE_GET_AWARD = "恭喜你成功領取獎勵";
    /// <summary>
    /// Title of the reward dialog. Its value equals MESSAGE.
    /// </summary>
    public const string TITLE_TYPE_GET_AWARD = "訊息";
    /// <summary>
    /// Back-button text. UI_ENDBUILD_BUTTON_BACK and UI_COMMON_RETURN hold the same characters.
    /// </summary>
    public const string UI_BACK_BTNTEXT = "返回";
    /// <summary>
    /// English fallback text for a missing name.
    /// </summary>
    public const string UI_NAME_UNKNOWN = "Unknown";
    /// <summary>
    /// Same pattern as UI_BATTLECOUNT_ITEM_FORMAT_PLUS, declared separately.
    /// </summary>
    public const string UI_MESSAGEBOX_TREASURE_ITEM_FORMAT = "{0} x{1}";
    /// <summary>
    /// Uppercase English label with no placeholders.
    /// </summary>
    public const string KAKAO_POLICY_TERMGAMES = "TERMS GAMES";
    /// <summary>
    /// Uppercase English label.
    /// </summary>
    public const string KAKAO_POLICY_PERSONAL_INFO = "PERSONAL INFO";
    /// <summary>
    /// Uppercase English label.
    /// </summary>
    public const string KAKAO_AGREE_USE = "AGREE USE";
    /// <summary>
    /// Referenced by KAKAO_INVITE_MSG_TITLE and KAKAO_GIFT_MSG_TITLE above. Because it is const,
    /// its value is fixed at compile time and is ready before those readonly fields initialize.
    /// </summary>
    public const string KAKAO_MSG_TITLE = "Kakao";
    /// <summary>
    /// Two arguments, and the value ends with a trailing space. For example, ("A", "B12") gives
    /// "A's 邀請碼: B12 ".
    /// </summary>
    public const string FB_INVITATIONCODE = "{0}'s 邀請碼: {1} ";
    /// <summary>
    /// Long description with no placeholders. The parentheses are literal.
    /// </summary>
    public const string FB_INFO = "巨龍守護者是最新的TDA (Tower Defense Attack)遊戲類型. 你可以像塔防遊戲一般建造自己的城鎮，但在攻打別人時又是另一種全新的玩法，快來挑戰看看吧!";
    /// <summary>
    /// Share text for an achievement.
    /// </summary>
    public const string TWIT_ACHIEVE_INFO = "我在 巨龍守護者 取得成就!";
    /// <summary>
    /// Share text for a victory.
    /// </summary>
    public const string TWIT_BATTLE_INFO = "我在 巨龍守護者 贏得一場勝利!";
    /// <summary>
    /// General share text.
    /// </summary>
    public const string TWIT_INFO = "我正在玩 巨龍守護者!";
    /// <summary>
    /// Achievement panel title.
    /// </summary>
    public const string UI_ACHIEVE_TITLE = "成就";
    /// <summary>
    /// For example, (3, 10) gives "3 / 10".
    /// </summary>
    public const string UI_ACHIEVE_PROGRESS = "{0} / {1}";
    /// <summary>
    /// Needs four arguments. {2:d6} and {3:d6} pad integers to six digits, so 42 gives "000042". A
    /// non-integer argument for those slots throws FormatException because d is an integer-only
    /// format.
    /// </summary>
    public const string UI_ACHIEVE_INFO = "{0} \n {1:}{2:d6}{3:d6}";
    /// <summary>
    /// Claim label for achievements.
    /// </summary>
    public const string UI_ACHIEVE_GET = "取得";
    /// <summary>
    /// The 『』 brackets around {0} are literal. For example, "X" gives "獲得成就『X』. …".
    /// </summary>
    public const string UI_ACHIEVEMESSAGE_ACHIEVE_INFO = "獲得成就『{0}』. 歡迎進入巨龍守護者的世界.";
    /// <summary>
    /// Congratulation heading.
    /// </summary>
    public const string UI_ACHIEVEMESSAGE_CONGRATULATIONS = "恭喜";
    /// <summary>
    /// Heading text with no placeholders.
    /// </summary>
    public const string UI_ACHIEVEMESSAGE_OFFICIALSITE_TITLE = "巨龍守護者";
    /// <summary>
    /// Full-storage message with no placeholders.
    /// </summary>
    public const string UI_ACHIEVEMESSAGE_FULL = "空間不足無法領取獎勵！";
    /// <summary>
    /// Share label.
    /// </summary>
    public const string UI_ACHIEVEMESSAGE_COMMUNITY_POST1 = "分享給朋友";
    /// <summary>
    /// Share-and-claim label.
    /// </summary>
    public const string UI_ACHIEVEMESSAGE_COMMUNITY_POST2 = "分享並領取";
    /// <summary>
    /// Title shown when a new troop type unlocks.
    /// </summary>
    public const string UI_ACHIEVEMESSAGE_TROOP_EDUCATION_TITLE = "解開新兵種了！";
    /// <summary>
    /// Body for the troop-unlock title above.
    /// </summary>
    public const string UI_ACHIEVEMESSAGE_TROOP_EDUCATION_MESSAGE = "立刻去訓練新的部隊試試吧！";
    /// <summary>
    /// Build-mode exit label. The next three fields are the cancel, confirm and remove labels.
    /// </summary>
    public const string UI_ENDBUILD_BUTTON_END = "關閉編輯";
    /// <summary>
    /// Discard-changes label.
    /// </summary>
    public const string UI_ENDBUILD_BUTTON_CANCEL = "放棄變更";
    /// <summary>
    /// Confirm-build label.
    /// </summary>
    public const string UI_ENDBUILD_BUTTON_BUILD = "確定建設";
    /// <summary>
    /// Remove label.
    /// </summary>
    public const string UI_ENDBUILD_BUTTON_RECYCLE = "移除";
    /// <summary>
    /// States that at most one dragon statue is allowed. This class does not enforce the rule.
    /// </summary>
    public const string UI_ENDBUILD_HAVE_TWO_DRAGON = "不可有2個以上龍雕像";
    /// <summary>
    /// States that at most one main castle is allowed, as text only.
    /// </summary>
    public const string UI_ENDBUILD_HAVE_TWO_CASTAL = "不可有2個以上主堡";
    /// <summary>
    /// Build-validation error.
    /// </summary>
    public const string UI_ENDBUILD_NO_THIS_BUILDING = "無此建築物";
    /// <summary>
    /// Build-validation error.
    /// </summary>
    public const string UI_ENDBUILD_NO_THIS_TROOP_IN_BUILDING = "此建築物中無此部隊";
    /// <summary>
    /// Build-validation error.
    /// </summary>
    public const string UI_ENDBUILD_OVER_TROOP_IN_BUILDING = "超過駐軍數量上限";
    /// <summary>
    /// Build-validation error.
    /// </summary>
    public const string UI_ENDBUILD_BUILDING_Set_Map_ERROR = "地圖設置錯誤";
    /// <summary>
    /// Back label in the build flow.
    /// </summary>
    public const string UI_ENDBUILD_BUTTON_BACK = "返回";
    /// <summary>
    /// Next label in the build flow.
    /// </summary>
    public const string UI_ENDBUILD_BUTTON_NEXT = "下一個";
    /// <summary>
    /// ASCII OK label.
    /// </summary>
    public const string UI_ENDBUILD_BUTTON_OK = "OK";
    /// <summary>
    /// For example, (12, 40) gives "12 / 40".
    /// </summary>
    public const string UI_BUILDMENU_ROADCOUNT = "{0} / {1}";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public const string UI_LVUP_FORMAT_VALUE = "{0}";
    /// <summary>
    /// For example, (10, 15) gives "10~15", with no spaces.
    /// </summary>
    public const string UI_LVUP_FORMAT_RANGE = "{0}~{1}";
    /// <summary>
    /// For example, ("Farm", 3) gives "Farm LV 3".
    /// </summary>
    public const string UI_LVUP_FORMAT_TITLE = "{0} LV {1}";
    /// <summary>
    /// Three arguments across two lines. For example, ("Farm", 3, 4) gives "Farm", then "LV 3 →
    /// [FDCB1E]LV 4". The tag is never closed.
    /// </summary>
    public const string UI_LVUP_FORMAT_TITLELVUP = "{0}\nLV {1} → [FDCB1E]LV {2}";
    /// <summary>
    /// Stat label.
    /// </summary>
    public const string UI_LVUP_MAIN_TARGET = "主要目標";
    /// <summary>
    /// Section label.
    /// </summary>
    public const string UI_LVUP_BUILDING_INFO = "建築資訊";
    /// <summary>
    /// For example, "5m" gives "時間:5m". The colon is ASCII.
    /// </summary>
    public const string UI_LVUP_FORMAT_TIME = "時間:{0}";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public const string UI_LVUP_FORMAT_TIME2 = "{0}";
    /// <summary>
    /// Two lines. For example, ("Wall", 2) gives "暫時強化", then "Wall LV 2".
    /// </summary>
    public const string UI_LVUP_FORMAT_NAMELV = "暫時強化\n{0} LV {1}";
    /// <summary>
    /// For example, (100, 20) gives "100 [FDCB1E]+20".
    /// </summary>
    public const string UI_LVUP_FORMAT_HPPLUS = "{0} [FDCB1E]+{1}";
    /// <summary>
    /// Two lines. For example, (3, 4) gives "升級", then "LV 3 → [FDCB1E]LV 4".
    /// </summary>
    public const string UI_LVUP_FORMAT_NAMELVUP = "升級\nLV {0} → [FDCB1E]LV {1}";
    /// <summary>
    /// For example, (10, 12) gives "10 → [FDCB1E]12".
    /// </summary>
    public const string UI_LVUP_FORMAT_VALUEUP = "{0} → [FDCB1E]{1}";
    /// <summary>
    /// Both plus signs are literal. For example, (1, 2) gives "+1 → [FDCB1E]+2".
    /// </summary>
    public const string UI_LVUP_FORMAT_LEADUP = "+{0} → [FDCB1E]+{1}";
    /// <summary>
    /// This is the only LV-up pattern here that closes its tag with [-] before the suffix. For
    /// example, (60, 80) gives "60 → [FDCB1E]80 [-]/每小時".
    /// </summary>
    public const string UI_LVUP_FORMAT_OUTPUTUP = "{0} → [FDCB1E]{1} [-]/每小時";
    /// <summary>
    /// Same shape as UI_LVUP_FORMAT_LEADUP, declared separately.
    /// </summary>
    public const string UI_LVUP_FORMAT_PVPGOLDRUSH = "+{0} → [FDCB1E]+{1}";
    /// <summary>
    /// Two lines joined by \n. The corner brackets are literal.
    /// </summary>
    public const string UI_LVUP_FLAG_ARMY_INFO = "領軍而行的旗標兵，其倒下的位置，\n便是戰場上的新「出發點」。";
    /// <summary>
    /// Finish-now label.
    /// </summary>
    public const string UI_LVUP_FINISH_UPGRADE_IMMEDIATELY = "立即完成升級";
    /// <summary>
    /// For example, ("X", 2) gives "X LV2", with no space before the number.
    /// </summary>
    public const string UI_LVUP_DSKILL_TITLE = "{0} LV{1}";
    /// <summary>
    /// Skill name with no placeholders.
    /// </summary>
    public const string UI_LVUP_DSKILL_NAME = "燄之龍息";
    /// <summary>
    /// Label for tutorial stages.
    /// </summary>
    public const string UI_LVUP_PRACTICE = "教學關卡";
    /// <summary>
    /// Label for unlocking a stage.
    /// </summary>
    public const string UI_LVUP_UNLOCK_CHECKPOINT = "解鎖關卡";
    /// <summary>
    /// A parenthesised note wrapped in a tag and closed by [-].
    /// </summary>
    public const string UI_LVUP_EDUCATION_NOTE = "[FF0000](通過教學關卡來解鎖新科技)[-]";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public const string UI_BATTLEINFO_FORMAT_VALUE = "{0}";
    /// <summary>
    /// Literal plus sign. For example, 5 gives "+5".
    /// </summary>
    public const string UI_BATTLEINFO_FORMAT_PLUSVALUE = "+{0}";
    /// <summary>
    /// Treasure message.
    /// </summary>
    public const string UI_MESSAGE_BOX_LIMIT_TREASURE = "恭喜你獲得寶箱";
    /// <summary>
    /// Treasure message with ASCII exclamation marks.
    /// </summary>
    public const string UI_MESSAGE_BOX_CHALLENGE_TREASURE = "恭喜! 你獲得寶箱了!";
    /// <summary>
    /// Two lines joined by \n.
    /// </summary>
    public const string PREBATTLE_FULL_FOOD = "你的糧食已滿無法在戰鬥中繼續取得\n請升級";
    /// <summary>
    /// Two lines joined by \n.
    /// </summary>
    public const string PREBATTLE_FULL_STONE = "你的金礦已滿無法在戰鬥中繼續取得\n請升級";
    /// <summary>
    /// One line. This combined case uses a full-width comma instead of a line break.
    /// </summary>
    public const string PREBATTLE_FULL_FOOD_AND_STONE = "你的糧食和金礦已滿無法在戰鬥中繼續取得,請升級主堡";
    /// <summary>
    /// Continue option for the pre-battle warning.
    /// </summary>
    public const string PREBATTLE_CONTINUE = "跳過";
    /// <summary>
    /// Upgrade option for the pre-battle warning.
    /// </summary>
    public const string PREBATTLE_GO_TO_UPGRADE = "升級";
    /// <summary>
    /// An identifier string, not display text. Any change must keep the exact spelling the consumer
    /// expects.
    /// </summary>
    public const string DRAGON_TEXTURE_NAME = "P103";
    /// <summary>
    /// An identifier string like DRAGON_TEXTURE_NAME. The spelling of the field name is kept as
    /// declared.
    /// </summary>
    public const string CASTLE_TEXURE_NANE = "P101";
    /// <summary>
    /// For example, 10 gives "每日PVP超過 10 場後，…". Spaces surround the number.
    /// </summary>
    public const string UI_HINT_PVP_OVERCOUNT = "每日PVP超過 {0} 場後，每場所需消耗的糧食將會逐漸提升";
    /// <summary>
    /// Account-switch title. OPTION_UI_SwitchAccount holds the same characters.
    /// </summary>
    public const string UI_COMMUNITY_ACCOUNT_SWITCH_TITLE = "帳號切換";
    /// <summary>
    /// Shown when no social account is bound.
    /// </summary>
    public const string UI_COMMUNITY_BIND_YET_MESSAGE = "社群帳號未綁定";
    /// <summary>
    /// Dialog title for social-account binding.
    /// </summary>
    public const string UI_COMMUNITY_BIND_TITLE = "社群帳號";
    /// <summary>
    /// Question asking which account to bind.
    /// </summary>
    public const string UI_COMMUNITY_CHOOSE_BIND_MESSAGE = "要綁定哪個帳號?";
    /// <summary>
    /// Facebook binding confirmation.
    /// </summary>
    public const string UI_COMMUNITY_FB_BIND_MESSAGE = "是否確認綁定Facebook帳號?";
    /// <summary>
    /// Twitter binding prompt. Unlike the Facebook one, it has no question mark.
    /// </summary>
    public const string UI_COMMUNITY_TWIT_BIND_MESSAGE = "是否要綁定 Twitter 帳號";
    /// <summary>
    /// Shown when an account is already bound.
    /// </summary>
    public const string UI_COMMUNITY_ALREADY_BIND_MESSAGE = "社群帳號已綁定";
    /// <summary>
    /// Title of the social-login dialog.
    /// </summary>
    public const string UI_COMMUNITY_LOGIN_TITLE = "社群登入";
    /// <summary>
    /// Failure body for that dialog.
    /// </summary>
    public const string UI_COMMUNITY_LOGIN_FAIL_MESSAGE = "登入失敗";
    /// <summary>
    /// Fallback body for unknown errors.
    /// </summary>
    public const string UI_COMMUNITY_LOGIN_UNKNOWN_MESSAGE = "未知錯誤";
    /// <summary>
    /// Stat label shared in value with UI_HINT_CAP_HP.
    /// </summary>
    public const string UI_LVUP_HITPOINTS = "生命值";
    /// <summary>
    /// Stat label shared in value with UI_HINT_CAP_ATK.
    /// </summary>
    public const string UI_LVUP_TROOPATK = "對人攻擊力";
    /// <summary>
    /// Stat label.
    /// </summary>
    public const string UI_LVUP_BUILDATK = "對建築攻擊力";
    /// <summary>
    /// Stat label.
    /// </summary>
    public const string UI_LVUP_RANGE = "距離";
    /// <summary>
    /// Stat label.
    /// </summary>
    public const string UI_LVUP_HIT = "傷害數";
    /// <summary>
    /// Stat label.
    /// </summary>
    public const string UI_LVUP_SPEED = "攻速";
    /// <summary>
    /// Title of the tech panel. The two fields below name its branches.
    /// </summary>
    public const string UI_TECHNOLOGY_TITLE = "科技樹";
    /// <summary>
    /// Building-tree branch name.
    /// </summary>
    public const string UI_TECHNOLOGY_BUILD = "建築科技樹";
    /// <summary>
    /// Troop-tree branch name.
    /// </summary>
    public const string UI_TECHNOLOGY_TROOP = "兵種科技樹";
    /// <summary>
    /// Troop family name. The seven family names run through UI_TECHNOLOGY_BOMBERS.
    /// </summary>
    public const string UI_TECHNOLOGY_SWORDSMEN = "劍兵類";
    /// <summary>
    /// Troop family name.
    /// </summary>
    public const string UI_TECHNOLOGY_SPEARMEN = "槍兵類";
    /// <summary>
    /// Troop family name.
    /// </summary>
    public const string UI_TECHNOLOGY_KNIGHTS = "騎兵類";
    /// <summary>
    /// Troop family name.
    /// </summary>
    public const string UI_TECHNOLOGY_ARCHERS = "弓箭兵類";
    /// <summary>
    /// Troop family name.
    /// </summary>
    public const string UI_TECHNOLOGY_MAGICIANS = "魔法師類";
    /// <summary>
    /// Troop family name.
    /// </summary>
    public const string UI_TECHNOLOGY_SAPPERS = "工作兵類";
    /// <summary>
    /// Troop family name.
    /// </summary>
    public const string UI_TECHNOLOGY_BOMBERS = "炸彈兵類";
    public const string UI_TECHNOLOGY_NOSHOW = "";
    /// <summary>
    /// Confirm title.
    /// </summary>
    public const string UI_MB_CONFIRM_TITLE = "確認";
    /// <summary>
    /// Share confirmation.
    /// </summary>
    public const string UI_MB_FB_CONFIRM_INFO = "確認分享這個訊息給好友?";
    /// <summary>
    /// Awakening title. The field name spelling is kept as declared.
    /// </summary>
    public const string UI_MB_KAKUSEI_TITEL = "覺醒";
    /// <summary>
    /// Two counts after a full-width colon. For example, (3, 5) gives "已分配：3/5".
    /// </summary>
    public const string UI_MB_KAKUSEI_ASSIGNED = "已分配：{0}/{1}";
    /// <summary>
    /// For example, 10 gives "生命值 +10".
    /// </summary>
    public const string UI_MB_KAKUSEI_HP_INFO = "生命值 +{0}";
    /// <summary>
    /// Same shape as UI_MB_KAKUSEI_HP_INFO.
    /// </summary>
    public const string UI_MB_KAKUSEI_UD_INFO = "對人攻擊力 +{0}";
    /// <summary>
    /// Same shape as UI_MB_KAKUSEI_HP_INFO.
    /// </summary>
    public const string UI_MB_KAKUSEI_BD_INFO = "對建築物攻擊力 +{0}";
    /// <summary>
    /// For example, 4 gives "目前配點:4".
    /// </summary>
    public const string UI_MB_KAKUSEI_CURPOINT = "目前配點:{0}";
    /// <summary>
    /// Fixed text with no placeholder, so it always reads as one point.
    /// </summary>
    public const string UI_MB_KAKUSEI_POWER = "1 點數";
    /// <summary>
    /// Reassign-points label.
    /// </summary>
    public const string UI_MB_KAKUSEI_SHUFFLE = "重新配點";
    /// <summary>
    /// Confirm label.
    /// </summary>
    public const string UI_MB_KAKUSEI_OK_BTN = "確定";
    /// <summary>
    /// Starts with a colon and a space. For example, 7 gives ": 7".
    /// </summary>
    public const string UI_MB_KAKUSEI_TOPRIGHT_POWER1 = ": {0}";
    /// <summary>
    /// For example, 7 gives "點數 : 7".
    /// </summary>
    public const string UI_MB_KAKUSEI_TOPRIGHT_POWER2 = "點數 : {0}";
    /// <summary>
    /// Same text as UI_GENERAL_SELL and UI_GENERAL_COMMON_TITLE_SELL, each separate.
    /// </summary>
    public const string UI_MB_GENERALSELL = "販賣將領";
    /// <summary>
    /// Label for strengthening.
    /// </summary>
    public const string UI_MB_GENERALMIXTURE = "強化";
    /// <summary>
    /// Label for expanding the bag.
    /// </summary>
    public const string UI_MB_EXPANDG_BAG = "擴增背包";
    /// <summary>
    /// Bag-full text.
    /// </summary>
    public const string UI_MB_G_BAG_FULL = "將領背包已滿";
    /// <summary>
    /// Starts with a hex tag that is never closed.
    /// </summary>
    public const string UI_MB_ASK_TITLE = "[FF4646]警告";
    /// <summary>
    /// Warns that material generals disappear. UI_GENERAL_COMMON_NOTE_MATERIAL says the same in
    /// shorter form.
    /// </summary>
    public const string UI_MB_ASK_CONTENT = "做為素材的將領將會消失，確定要繼續嗎?";
    /// <summary>
    /// Two lines joined by \n. The space before \n is part of the first line.
    /// </summary>
    public const string UI_MB_GENERAL_SKILL_TITLE = "技能分成針對將領、部隊、系列兵種 \n將領出場後技能加成效果才會出現";
    /// <summary>
    /// The tagged word is closed by [-].
    /// </summary>
    public const string UI_MB_GENERAL_SKILL_GENERAL_TARGET_EXPLAIN = "針對出場的[ffff00]將領[-]提升能力";
    /// <summary>
    /// Two tagged spans, each closed.
    /// </summary>
    public const string UI_MB_GENERAL_SKILL_UNIT_TARGET_EXPLAIN = "針對有此圖示的[ffff00]系列兵種[-]提升能力[B8B8B8](例如：槍兵類兵種)[-]";
    /// <summary>
    /// Spans two lines, and the second line is a tagged parenthesised example.
    /// </summary>
    public const string UI_MB_GENERAL_SKILL_TROOP_TARGET_EXPLAIN = "針對圖像顯示的[ffff00]部隊[-]提升能力\n[B8B8B8](例如：一階魔法師部隊)[-]";
    /// <summary>
    /// Prompt to train more troops.
    /// </summary>
    public const string UI_TROOP_NO_SOLDIER = "請生產訓練更多部隊";
    /// <summary>
    /// Title shown when all training slots are busy.
    /// </summary>
    public const string UI_TROOP_TRAIN_BOOST_TITLE = "所有工作忙碌中";
    /// <summary>
    /// Body paired with that title.
    /// </summary>
    public const string UI_TROOP_TRAIN_BOOST_MESSAGE = "完成進行中的工作";
    /// <summary>
    /// The colon here is full-width, unlike UI_LVUP_FORMAT_TIME's ASCII colon.
    /// </summary>
    public const string UI_TROOP_FORMAT_TIME = "時間：{0}";
    /// <summary>
    /// Two counts.
    /// </summary>
    public const string UI_TROOP_FORMAT_COUNT = "{0}/{1}";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public const string UI_TROOP_FORMAT_VALUE = "{0}";
    /// <summary>
    /// Panel title with a hyphen.
    /// </summary>
    public const string UI_TROOP_TITEL_TRAIN = "部隊-生產訓練";
    /// <summary>
    /// Panel title with a hyphen.
    /// </summary>
    public const string UI_TROOP_TITEL_UPGRADE = "部隊-升級";
    /// <summary>
    /// Title for buying a training slot.
    /// </summary>
    public const string UI_TROOP_TITLE_BUY_TRAIN_SLOT = "購買產兵格";
    /// <summary>
    /// The digit zero stored as a string, not a number.
    /// </summary>
    public const string UI_TROOP_NOIMMEDIATE = "0";
    /// <summary>
    /// Free label.
    /// </summary>
    public const string UI_TROOP_FREE = "免費";
    /// <summary>
    /// Says instant training is free at dragon level 4 and below. That limit is text only and is
    /// not enforced here.
    /// </summary>
    public const string UI_TROOP_FREE_Msg = "龍等級4以下，立即產兵免費";
    /// <summary>
    /// Item-shortage text.
    /// </summary>
    public const string UI_TROOP_ITEM_NOT_ENOUGH = "道具不足";
    /// <summary>
    /// Over-limit message.
    /// </summary>
    public const string UI_TROOP_OVERLIMIT = "超過屯兵量上限，暫停生產";
    /// <summary>
    /// Mailbox title.
    /// </summary>
    public const string UI_MAILBOX_TITLE = "信件";
    /// <summary>
    /// Title for entering an invitation code.
    /// </summary>
    public const string UI_BEGINER_INPUT_INVAIATION_TITLE = "輸入邀請碼";
    /// <summary>
    /// The leading spaces are part of the value and indent the prompt.
    /// </summary>
    public const string UI_BEGINER_INPUT_INVAIATION = "     請在此輸入邀請碼!";
    /// <summary>
    /// Invalid-code message.
    /// </summary>
    public const string UI_BEGINER_INPUT_NO_INVIATION_CODE = "無效的邀請碼";
    /// <summary>
    /// Full-alliance message.
    /// </summary>
    public const string UI_BEGINER_INPUT_FULL_MEMBER = "對方聯盟成員已滿";
    /// <summary>
    /// Join-refusal message.
    /// </summary>
    public const string UI_BEGINER_CANT_CHILD = "你不可加入此人";
    /// <summary>
    /// Submit-with-reward label.
    /// </summary>
    public const string UI_BEGINER_INPUT_INVAIATION_SUMIT1 = "提交並獲得";
    /// <summary>
    /// Plain submit label.
    /// </summary>
    public const string UI_BEGINER_INPUT_INVAIATION_SUMIT2 = "提交";
    /// <summary>
    /// Later label.
    /// </summary>
    public const string UI_BEGINER_INPUT_INVAIATION_LATER = "稍後";
    /// <summary>
    /// The whole word is inside a tag that is closed.
    /// </summary>
    public const string UI_MAILBOX_MONTHLYPASS_NAME = "[052d7a]月卡[-]";
    /// <summary>
    /// Starts with a hex tag that is never closed.
    /// </summary>
    public const string UI_MAILBOX_MONTHLYPASS_CANGET = "[513637]今日獎勵 : 可領取";
    /// <summary>
    /// Nested tags. For example, 12 places "12" in the second tag, and the outer tag is never
    /// closed.
    /// </summary>
    public const string UI_MAILBOX_MONTHLYPASS_DUEDATE = "[513637]※ 活動 : 還剩 [ad0000]{0}[-] 天";
    /// <summary>
    /// For example, "3h" gives "[513637]剩餘 3h [-]".
    /// </summary>
    public const string UI_MAILBOX_MONTHLYPASS_TODAY_DUEDATE = "[513637]剩餘 {0} [-]";
    /// <summary>
    /// For example, 5 gives "[052d7a]x5[-]".
    /// </summary>
    public const string UI_MAILBOX_MONTHLYPASS_ITEM_NUM = "[052d7a]x{0}[-]";
    /// <summary>
    /// Claimed label.
    /// </summary>
    public const string UI_MAILBOX_MONTHLYPASS_DONE = "已領取";
    /// <summary>
    /// Gift message.
    /// </summary>
    public const string UI_MAILBOX_FRIEND_MSG = "給你一個禮物";
    /// <summary>
    /// Claim label.
    /// </summary>
    public const string UI_MAILBOX_FRIEND_GET = "領取";
    /// <summary>
    /// Ends with ": " so a time can be appended by concatenation.
    /// </summary>
    public const string UI_MAILBOX_FRIEND_LEFT_TIME = "剩餘時間 : ";
    /// <summary>
    /// For example, 20 puts "20" inside the full-width parentheses before 個.
    /// </summary>
    public const string UI_MAILBOX_KAKAO_MSG_GIFT_LIMIT = "收禮已達每日上限({0}個)";
    /// <summary>
    /// Error text for an unknown player.
    /// </summary>
    public const string UI_MAILBOX_KAKAO_MSG_GIFT_ERRORID = "此玩家不存在";
    /// <summary>
    /// The word days is English. For example, 3 gives "保存時間 : 3 days".
    /// </summary>
    public const string UI_MAILBOX_SQLMAIL_DISABLETIME1 = "保存時間 : {0} days";
    /// <summary>
    /// The same prefix with no unit, for callers that supply their own time text.
    /// </summary>
    public const string UI_MAILBOX_SQLMAIL_DISABLETIME2 = "保存時間 : {0}";
    /// <summary>
    /// Expired-mail error.
    /// </summary>
    public const string UI_MAILBOX_SQLMAIL_DELETED = "領取失敗, 信件已失效";
    /// <summary>
    /// Options title. The labels from here through OPTION_UI_BIND_DRAGON_TITLE name entries in the
    /// options panel.
    /// </summary>
    public const string OPTION_UI_OPTION_TITLE = "設定";
    /// <summary>
    /// Credits label.
    /// </summary>
    public const string OPTION_UI_CREDITS_TITLE = "製作名單";
    /// <summary>
    /// Site label.
    /// </summary>
    public const string OPTION_UI_OFFICIALSITE_TITLE = "官方網站";
    /// <summary>
    /// Mail label.
    /// </summary>
    public const string OPTION_UI_SERVICEMAIL_TITLE = "服務信箱";
    /// <summary>
    /// Guide label. OPTION_WIKI_TITLE holds the same text.
    /// </summary>
    public const string OPTION_UI_TUTORIAL_TITLE = "守護指引";
    /// <summary>
    /// Music label.
    /// </summary>
    public const string OPTION_UI_BGM_TITLE = "背景音樂";
    /// <summary>
    /// Notification label.
    /// </summary>
    public const string OPTION_UI_NOTIFY_TITLE = "通知提示";
    /// <summary>
    /// Bulletin label.
    /// </summary>
    public const string OPTION_UI_BULLETIN_TITLE = "公告";
    /// <summary>
    /// Gift-code label.
    /// </summary>
    public const string OPTION_UI_COUPON_TITLE = "禮物碼";
    /// <summary>
    /// Report label.
    /// </summary>
    public const string OPTION_UI_REPORT_TITLE = "回報";
    /// <summary>
    /// Binding label.
    /// </summary>
    public const string OPTION_UI_BIND_DRAGON_TITLE = "綁行動龍";
    /// <summary>
    /// On and off pairs for three separate settings follow. All on texts match each other, and so
    /// do all off texts.
    /// </summary>
    public const string OPTION_BGM_ON = "開啟";
    /// <summary>
    /// Off text for the music setting.
    /// </summary>
    public const string OPTION_BGM_OFF = "關閉";
    /// <summary>
    /// On text for notifications.
    /// </summary>
    public const string OPTION_NOTIFY_ON = "開啟";
    /// <summary>
    /// Off text for notifications.
    /// </summary>
    public const string OPTION_NOTIFY_OFF = "關閉";
    /// <summary>
    /// On text for messages.
    /// </summary>
    public const string OPTION_MESSAGE_ON = "開啟";
    /// <summary>
    /// Off text for messages.
    /// </summary>
    public const string OPTION_MESSAGE_OFF = "關閉";
    /// <summary>
    /// Same text as OPTION_UI_TUTORIAL_TITLE.
    /// </summary>
    public const string OPTION_WIKI_TITLE = "守護指引";
    /// <summary>
    /// Subject line for a support message.
    /// </summary>
    public const string OPTION_OFFICIAL_SUBJECT = "使用者問題";
    /// <summary>
    /// Body starter ending in a colon, so the user's text can follow.
    /// </summary>
    public const string OPTION_OFFICIAL_BODY = "我的問題是:";
    /// <summary>
    /// Bind label with the abbreviated service name.
    /// </summary>
    public const string OPTION_UI_BindFB = "FB綁帳號";
    /// <summary>
    /// Switch label.
    /// </summary>
    public const string OPTION_UI_SwitchAccount = "帳號切換";
    /// <summary>
    /// Ends with a space so an ID can be appended by concatenation.
    /// </summary>
    public const string OPTION_UI_GAME_ID = "帳號ID: ";
    /// <summary>
    /// Ends with a space so a code can be appended.
    /// </summary>
    public const string OPTION_UI_GAME_CODE = "Code: ";
    /// <summary>
    /// For example, "123" gives "Kakao ID:123", with no space after the colon.
    /// </summary>
    public const string OPTION_UI_SOCIAL_ID = "Kakao ID:{0}";
    /// <summary>
    /// Logout label.
    /// </summary>
    public const string OPTION_UI_SOCIAL_LOGOUT = "登出";
    /// <summary>
    /// Delete-character label.
    /// </summary>
    public const string OPTION_UI_SOCIAL_DEREGISTER = "刪除角色";
    /// <summary>
    /// Two lines. The second is a parenthesised warning.
    /// </summary>
    public const string OPTION_UI_SOCIAL_DEREGISTER_EXPLATION = "是否確認刪除這個角色?\n(所有資料將會被刪除)";
    /// <summary>
    /// Second confirmation for deletion.
    /// </summary>
    public const string OPTION_UI_SOCIAL_DEREGISTER_CONFIRM = "是否確認刪除資料?";
    /// <summary>
    /// Policy title.
    /// </summary>
    public const string UI_POLICY_TITLE = "使用者條約";
    /// <summary>
    /// Agreement checkbox text.
    /// </summary>
    public const string UI_POLICY_ACCEPTED = "我已經閱讀並同意";
    /// <summary>
    /// Agree button text.
    /// </summary>
    public const string UI_POLICY_AGREE = "同意";
    /// <summary>
    /// Buff purchase title.
    /// </summary>
    public const string UI_STRENGTHEN_BUY_BUFF_TITLE = "產量加倍";
    /// <summary>
    /// Blocking message for buying a second buff.
    /// </summary>
    public const string UI_STRENGTHEN_REBUY_BUFF_MESSAGE = "需等待進行中的功能結束，才能選擇另一個方案";
    /// <summary>
    /// Full-food message.
    /// </summary>
    public const string UI_STRENGTHEN_FOOD_IS_FULL = "糧食已滿";
    /// <summary>
    /// Full-gold message.
    /// </summary>
    public const string UI_STRENGTHEN_STONE_IS_FULL = "金礦已滿";
    /// <summary>
    /// Diamond-shortage message.
    /// </summary>
    public const string UI_STRENGTHEN_NOT_ENOUGH_DIAMONDS = "鑽石不足";
    /// <summary>
    /// Data-error message.
    /// </summary>
    public const string UI_STRENGTHEN_DATA_ERROR = "檔案資料錯誤";
    /// <summary>
    /// No-slot message.
    /// </summary>
    public const string UI_STRENGTHEN_NO_SPACE = "無可用Buff空間";
    /// <summary>
    /// Claim label with two exclamation marks.
    /// </summary>
    public const string UI_STRENGTHEN_GET = "領取!!";
    /// <summary>
    /// Holding-state label.
    /// </summary>
    public const string UI_STRENGTHEN_KEEPING = "暫時儲存...";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public const string UI_STRENGTHEN_STRING = "{0}";
    /// <summary>
    /// The caller supplies the tag's contents as {0}. For example, ("AABBCC", "text") gives
    /// "[AABBCC]text[-]". A {0} that is not a valid tag body becomes literal bracketed text.
    /// </summary>
    public const string UI_STRENGTHEN_STRING_WITH_COLOR = "[{0}]{1}[-]";
    /// <summary>
    /// Lead-in text that ends with an ellipsis.
    /// </summary>
    public const string UI_STRENGTHEN_YOU_CAN_GET = "你可以獲得...";
    /// <summary>
    /// Payment-method title.
    /// </summary>
    public const string UI_PAYMENT_TITLE = "付費方式";
    /// <summary>
    /// Service name shown as a label.
    /// </summary>
    public const string UI_PAYMENT_GOOGLE_PLAY = "Google Play";
    /// <summary>
    /// Service name shown as a label.
    /// </summary>
    public const string UI_PAYMENT_MY_CARD = "My Card";
    /// <summary>
    /// For example, 150 gives "(150Points)", with no space before Points.
    /// </summary>
    public const string UI_PAYMENT_MY_CARD_POINT = "({0}Points)";



    /// <summary>
    /// Ranking panel title.
    /// </summary>
    public const string UI_RANK_TITLE_RANK = "排行榜";

    /// <summary>
    /// Empty-ranking message.
    /// </summary>
    public const string UI_RANK_NOAVAILABLEUNITS = "目前沒有排名";
    /// <summary>
    /// No-friend-data message.
    /// </summary>
    public const string UI_RANK_NOFRIENDS = "沒有好友資料";
    /// <summary>
    /// Loading message.
    /// </summary>
    public const string UI_RANK_LOADINGUNITS = "排名載入中...";
    /// <summary>
    /// For example, 5 gives "排行榜 Lv5".
    /// </summary>
    public const string UI_RANK_TAB_GLOBAL = "排行榜 Lv{0}";
    /// <summary>
    /// Tab label.
    /// </summary>
    public const string UI_RANK_TAB_FACEBOOK = "Facebook";
    /// <summary>
    /// Tab label.
    /// </summary>
    public const string UI_RANK_TAB_TWITTER = "Twitter";
    /// <summary>
    /// Tab label.
    /// </summary>
    public const string UI_RANK_TAB_RANKREWARD = "排行榜活動";
    /// <summary>
    /// Tab label.
    /// </summary>
    public const string UI_RANK_TAB_RULE = "規則";
    /// <summary>
    /// Visit button text.
    /// </summary>
    public const string UI_RANK_LABLEVISITBUTTON = "參觀";
    /// <summary>
    /// Next-page arrows as text.
    /// </summary>
    public const string UI_RANK_NEXTPAGE = ">>";
    /// <summary>
    /// Previous-page arrows as text.
    /// </summary>
    public const string UI_RANK_PREPAGE = "<<";
    /// <summary>
    /// Page text to show before the real page counts are known.
    /// </summary>
    public const string UI_RANK_DEFAULT_PAGE = "1/1";
    /// <summary>
    /// Prefix that ends with a colon, with no placeholder.
    /// </summary>
    public const string LVSTRING = "LV:";
    /// <summary>
    /// For example, (2, 7) gives "2/7".
    /// </summary>
    public const string UI_RANKPAGE = "{0}/{1}";
    /// <summary>
    /// Two lines joined by \n.
    /// </summary>
    public const string UI_RANK_MYRANK = "我的\n排名";


    /// <summary>
    /// First of three tier names. Each tier's name is followed by a line giving its rank range.
    /// </summary>
    public const string UI_RANK_GOLD_DRAGON = "聖潔金龍";
    /// <summary>
    /// The space before 1 is part of the value.
    /// </summary>
    public const string UI_RANK_GOLD_DRAGON_CAN_GET = "排行榜第 1名獎勵";

    /// <summary>
    /// Second tier name.
    /// </summary>
    public const string UI_RANK_SILVER_DRAGON = "皓亮銀龍";
    /// <summary>
    /// Rank range 2~5, written into the text.
    /// </summary>
    public const string UI_RANK_SILVER_DRAGON_CAN_GET = "排行榜第 2~5名獎勵";

    /// <summary>
    /// Third tier name.
    /// </summary>
    public const string UI_RANK_BLACK_DRAGON = "變異黑龍";
    /// <summary>
    /// Rank range 6~10, written into the text.
    /// </summary>
    public const string UI_RANK_BLACK_DRAGON_CAN_GET = "排行榜第 6~10名獎勵";

    /// <summary>
    /// Note starting with ※.
    /// </summary>
    public const string UI_RANK_RANKREWARD_COUNT = "※ 每日計算結果一次";


    /// <summary>
    /// English label with no placeholder.
    /// </summary>
    public const string UI_RANK_PRIZE_FOR = "Prize for";

    /// <summary>
    /// Separator text for composing a range from the rank strings below.
    /// </summary>
    public const string UI_RANK_RANKREWARD_DASH = "-";
    /// <summary>
    /// Rank numbers stored as text for concatenation with UI_RANK_RANKREWARD_DASH. For example, "2"
    /// + "-" + "5" gives "2-5".
    /// </summary>
    public const string UI_RANK_RANKREWARD_RANK_2 = "2";
    /// <summary>
    /// Upper bound of the second tier, as text.
    /// </summary>
    public const string UI_RANK_RANKREWARD_RANK_5 = "5";
    /// <summary>
    /// Lower bound of the third tier, as text.
    /// </summary>
    public const string UI_RANK_RANKREWARD_RANK_6 = "6";
    /// <summary>
    /// Upper bound of the third tier, as text.
    /// </summary>
    public const string UI_RANK_RANKREWARD_RANK_10 = "10";
    /// <summary>
    /// {0} sits inside a closed tag. For example, 5 gives "每日排行榜 Lv[FF0000]5[-] 前100 名可獲得一個禮物."
    /// </summary>
    public const string UI_RANK_DALLYREWARD_INFO = "每日排行榜 Lv[FF0000]{0}[-] 前100 名可獲得一個禮物.";
    /// <summary>
    /// Uppercase cap label.
    /// </summary>
    public const string UI_RANK_LEVEL_MAX = "MAX";



    /// <summary>
    /// Test label.
    /// </summary>
    public const string UI_RANK_FIGHTSELF_TRY = "測試";
    /// <summary>
    /// Avatar prompt.
    /// </summary>
    public const string UI_RANK_CHOOSE_HEAD = "請選擇頭像";
    /// <summary>
    /// English label.
    /// </summary>
    public const string UI_RANK_JOINTEAM = "Team";



    /// <summary>
    /// 光榮之爭
    /// </summary>
    public const string UI_EVENTMENU_TITLE = "活動";
    /// <summary>
    /// Refresh label.
    /// </summary>
    public const string UI_EVENTMENU_REFRESH = "刷新";
    /// <summary>
    /// Single-letter text with no placeholder.
    /// </summary>
    public const string UI_EVENTMENU_RETRY = "X";
    /// <summary>
    /// static readonly digit text that is set once at type initialization and cannot be reassigned.
    /// </summary>
    public static readonly string UI_EVENTMENU_RETRYCOST = "0";
    /// <summary>
    /// Same value as UI_EVENTMENU_RETRYCOST, declared separately.
    /// </summary>
    public static readonly string UI_EVENTMENU_RETRYCOST_EMPTY = "0";

    /// <summary>
    /// Ends with a colon so a value can be appended.
    /// </summary>
    public const string UI_EVENTMENU_CHELLENGE = "挑戰:";
    /// <summary>
    /// Ends with a colon so a value can be appended.
    /// </summary>
    public const string UI_EVENTMENU_AWARD = "獎勵:";
    /// <summary>
    /// Ends with a colon so a value can be appended.
    /// </summary>
    public const string UI_EVENTMENU_SELECT = "選擇挑戰者:";
    /// <summary>
    /// Event intro with an ASCII period.
    /// </summary>
    public const string UI_EVENTMENU_INTRO = "以你的榮耀和名譽來挑戰對手.";
    /// <summary>
    /// Ends with a colon so a value can be appended.
    /// </summary>
    public const string UI_EVENTMENU_SCORE = "分數:";

    /// <summary>
    /// No-event message.
    /// </summary>
    public const string UI_EVENTMENU_NOAVAILABLEEVENT = "目前沒有活動";

    /// <summary>
    /// Event name.
    /// </summary>
    public const string UI_EVENTMENU_GLORIOUSBATTLE_EVENT = "光榮之爭";
    /// <summary>
    /// Event name.
    /// </summary>
    public const string UI_EVENTMENU_PRESET_EVENT = "預設";
    /// <summary>
    /// Event name.
    /// </summary>
    public const string UI_EVENTMENU_GUILDEVENT = "公會活動";
    /// <summary>
    /// Event name.
    /// </summary>
    public const string UI_EVENTMENU_TROJANWAR = "特洛伊戰爭";

    /// <summary>
    /// For example, 3 gives "GO(3)".
    /// </summary>
    public const string UI_EVENTMENU_GO = "GO({0})";

    /// <summary>
    /// Needs eight arguments laid out as two groups of four. Passing seven throws FormatException
    /// because {7} has no value, and no slot is padded.
    /// </summary>
    public const string UI_EVENTMENU_DURINGTIME = "{0}/{1}/{2} {3} ~ {4}/{5}/{6} {7}";

    /// <summary>
    /// Empty-selection warning.
    /// </summary>
    public const string GLORY_EMPTY_SELECT = "請選擇對手！";
    /// <summary>
    /// Bonus label.
    /// </summary>
    public const string GLORY_SELECT = "額外獎勵";
    /// <summary>
    /// Starts with a colon and a space. For example, 2 gives ": 2".
    /// </summary>
    public const string GLORY_SELECT_NUM = ": {0}";


    /// <summary>
    /// Identifier strings for sprites, not display text. The exact spelling must be kept.
    /// </summary>
    public const string GLORY_RING_SPRITE_NAME = "EQ_c02";
    /// <summary>
    /// Sprite identifier.
    /// </summary>
    public const string GLORY_HEAD_DRESS_SPRITE_NAME = "EQ_b07";
    /// <summary>
    /// Sprite identifier.
    /// </summary>
    public const string GLORY_NECKLACE_SPRITE_NAME = "EQ_b02";
    /// <summary>
    /// Sprite identifier.
    /// </summary>
    public const string GLORY_TREASURE_SPRITE_NAME = "P223";

    /// <summary>
    /// English wait text with a fixed number in it.
    /// </summary>
    public const string GLORY_REFRESH_TREASURE_TIME = "Please Wait 1s.";

    /// <summary>
    /// English item label.
    /// </summary>
    public const string GLORY_RING_NAME = "Ring";
    /// <summary>
    /// English item label.
    /// </summary>
    public const string GLORY_HEAD_DRESS_NAME = "Headdress";
    /// <summary>
    /// English item label.
    /// </summary>
    public const string GLORY_NECKLACE_NAME = "Necklace";
    /// <summary>
    /// English item label.
    /// </summary>
    public const string GLORY_TREASURE_NAME = "Treasure";

    /// <summary>
    /// Minute version of the countdown. The next field is the second version.
    /// </summary>
    public const string GLORY_TREASURE_FREETIME_MIN = "下次免費刷新還有{0}分";
    /// <summary>
    /// For example, 30 gives "下次免費刷新還有30秒".
    /// </summary>
    public const string GLORY_TREASURE_FREETIME_SEC = "下次免費刷新還有{0}秒";

    /// <summary>
    /// Caption that ends with a full-width colon.
    /// </summary>
    public const string UI_EVENTMENU_FIGHT_EVENT_CAPTION = "活動說明：";
    /// <summary>
    /// The count sits inside a closed tag. For example, 7 gives "…[C11C00]7[-]個".
    /// </summary>
    public const string UI_EVENTMENU_FIGHT_MEDALCOUNT = "目前勳章數量：[C11C00]{0}[-]個";
    /// <summary>
    /// Caption that ends with a full-width colon.
    /// </summary>
    public const string UI_EVENTMENU_FIGHT_ACTIVETIME = "活動時間：";

    /// <summary>
    /// 光榮之爭排行榜
    /// </summary>  
    public const string UI_EVENTRANK_TITLE_RANK = "排名";

    /// <summary>
    /// Empty-rank message.
    /// </summary>
    public const string UI_EVENTRANK_NOAVAILABLEUNITS = "沒有排名";
    /// <summary>
    /// Tab label.
    /// </summary>
    public const string UI_EVENTRANK_TAB_GLORIOUSBATTLE = "光榮之爭";
    /// <summary>
    /// Tab label.
    /// </summary>
    public const string UI_EVENTRANK_TAB_PRESET = "預設";
    /// <summary>
    /// Visit label.
    /// </summary>
    public const string UI_EVENTRANK_LABLEVISITBUTTON = "拜訪";
    /// <summary>
    /// Arrows.
    /// </summary>
    public const string UI_EVENTRANK_NEXTPAGE = ">>";
    /// <summary>
    /// Arrows.
    /// </summary>
    public const string UI_EVENTRANK_PREPAGE = "<<";
    /// <summary>
    /// Default page text.
    /// </summary>
    public const string UI_EVENTRANK_DEFAULT_PAGE = "1/1";
    /// <summary>
    /// For example, (1, 4) gives "1/4".
    /// </summary>
    public const string UI_EVENTRANK_PAGE = "{0}/{1}";
    /// <summary>
    /// English text on two lines joined by \n.
    /// </summary>
    public const string UI_EVENTRANK_MYRANK = "My\nRank";
    /// <summary>
    /// Reset note.
    /// </summary>
    public const string UI_EVENTRANK_RESETTIP = "本排行榜每月重置";

    /// <summary>
    /// 邀請
    /// </summary>
    public const string UI_INVITE_TITLE = "邀請";
    /// <summary>
    /// Deadline label.
    /// </summary>
    public const string UI_INVITE_DEADLINE = "活動截止";
    /// <summary>
    /// Limited-period label.
    /// </summary>
    public const string UI_INVITE_LIMIT = "期間限領";
    /// <summary>
    /// Hint starting with ※.
    /// </summary>
    public const string UI_INVITE_HINT = "※ 邀請好友一起來玩吧！！";
    /// <summary>
    /// No-invitee message.
    /// </summary>
    public const string UI_INVITE_HINT_NO_FRIEND = "你目前的好友都已安裝本遊戲，因此無邀請名單";
    /// <summary>
    /// For example, "X" gives "X名單載入中...".
    /// </summary>
    public const string UI_INVITE_HINT_LOADING = "{0}名單載入中...";
    /// <summary>
    /// Two tags with no closing [-]. The second tag starts before the second word.
    /// </summary>
    public const string UI_INVITE_BTN_GET = "[445E04]邀請 [FFFFFF]領取";
    /// <summary>
    /// Single tag with no closing [-].
    /// </summary>
    public const string UI_INVITE_BTN_GET_NO_MONEY = "[445E04]邀請";
    /// <summary>
    /// Single tag with no closing [-].
    /// </summary>
    public const string UI_INVITE_BTN_GET_DONE = "[0A2D06]完成";
    /// <summary>
    /// Share title.
    /// </summary>
    public const string UI_INVITE_SHARE_FB_TITLE = "邀請你成為巨龍守護者";
    /// <summary>
    /// One argument inside the nested brackets. For example, "AB12" gives "…填入此邀請碼：AB12。）」".
    /// </summary>
    public const string UI_INVITE_SHARE_FB_MSG = "「快來響應正義之戰吧！（加入巨龍守護者的行列，填入此邀請碼：{0}。）」";

    /// <summary>
    /// 探索
    /// </summary>
    public const string UI_EXPLORE_TITLE = "探索";
    /// <summary>
    /// Title of the find dialog.
    /// </summary>
    public const string UI_EXPLORE_MSGBOX_TITLE = "你發現某些東西";
    /// <summary>
    /// For example, (2, 5) gives "派遣部隊前往此區 (2/5)".
    /// </summary>
    public const string UI_EXPLORE_MSGBOX_DESCRIPTION = "派遣部隊前往此區 ({0}/{1})";
    /// <summary>
    /// Free label.
    /// </summary>
    public const string UI_EXPLORE_MSGBOX_FREE = "免費";
    /// <summary>
    /// Intro text.
    /// </summary>
    public const string UI_EXPLORE_DESCRIPTION = "點擊進行探索，並找尋傳說中的寶藏...";
    /// <summary>
    /// The trailing spaces are part of the value and leave room after the label.
    /// </summary>
    public const string UI_EXPLORE_TODAY = "本日最多可取得:        ";
    /// <summary>
    /// Failure text.
    /// </summary>
    public const string UI_EXPLORE_NOTREASURE = "探索失敗";
    /// <summary>
    /// Food-shortage text.
    /// </summary>
    public const string UI_EXPLORE_NO_ENOUGH_FOOD = "糧食不足";
    /// <summary>
    /// Gold-shortage text.
    /// </summary>
    public const string UI_EXPLORE_NO_ENOUGH_GOLD = "金礦不足，無法進行探索";
    /// <summary>
    /// Diamond-shortage text.
    /// </summary>
    public const string UI_EXPLORE_NO_ENOUGH_DIAMOND = "鑽石不足";
    /// <summary>
    /// Daily-limit text.
    /// </summary>
    public const string UI_EXPLORE_FULL_TIMES = "請明天再來挑戰";
    /// <summary>
    /// ASCII OK inside a closed tag.
    /// </summary>
    public const string UI_EXPLORE_FREE = "[FFFF66]OK[-]";

    /// <summary>
    /// Map label. The field name spelling is kept as declared.
    /// </summary>
    public const string UI_EXPLROE_SPECIAL_MAP = "高級地圖";
    /// <summary>
    /// Map label.
    /// </summary>
    public const string UI_EXPLORE_NORMAL_MAP = "一般地圖";
    /// <summary>
    /// Parenthesised free note.
    /// </summary>
    public const string UI_EXPLORE_FREEHINT = "(免費1次)";

    /// <summary>
    /// Title of the shortage dialog.
    /// </summary>
    public const string UI_EXPLORE_MESSAGEBOX_HINT = "訊息";
    /// <summary>
    /// Three lines. The second starts with a space and the value ends with \n.
    /// </summary>
    public const string UI_EXPLORE_MESSAGEBOX__ERROR_DIAMONDS = "糧食不足\n 是否使用鑽石購買糧食?\n";
    /// <summary>
    /// Same layout as the line above.
    /// </summary>
    public const string UI_EXPLORE_MESSAGEBOX__ERROR_DIAMONDS2 = "金礦不足\n 是否使用鑽石購買金礦?\n";

    /// <summary>
    /// 特殊寶箱
    /// </summary>
    public const string UI_EXPLORE_RARE_TITLE = "稀有";
    /// <summary>
    /// Label for one attempt.
    /// </summary>
    public const string UI_EXPLORE_ONE_TIME = "探索1次";
    /// <summary>
    /// Label for ten attempts in a row.
    /// </summary>
    public const string UI_EXPLORE_TEN_TIMES = "連續10次";
    /// <summary>
    /// 邀請
    /// </summary>
    public const string UI_KAKAO_TITLE = "Kakao";
    /// <summary>
    /// English text.
    /// </summary>
    public const string UI_KAKAO_NO_RANK = "No Rank.";
    /// <summary>
    /// English tab label.
    /// </summary>
    public const string UI_KAKAO_FRIENDS_TAB = "Friends";
    /// <summary>
    /// English tab label.
    /// </summary>
    public const string UI_KAKAO_INVITE_TAB = "Invite";
    /// <summary>
    /// English button label.
    /// </summary>
    public const string UI_KAKAO_GIFT = "Gift";
    /// <summary>
    /// English button label.
    /// </summary>
    public const string UI_KAKAO_VISIT = "Visit";
    /// <summary>
    /// No-invitee text.
    /// </summary>
    public const string UI_KAKAO_NO_INVITATION_FRIENDS = "無好友可邀請";
    /// <summary>
    /// Count label.
    /// </summary>
    public const string UI_KAKAO_INVITATION_TITLE = "邀請人數";

    /// <summary>
    /// Same text as KAKAO_MSG_TITLE, but a separate const.
    /// </summary>
    public const string UI_KAKAO_MSG_TITLE = "Kakao";
    /// <summary>
    /// The square brackets are literal. For example, "X" gives "確認送邀請給[X]?".
    /// </summary>
    public const string UI_KAKAO_MSG_INVITATION = "確認送邀請給[{0}]?";
    /// <summary>
    /// Same bracket shape as the invitation question.
    /// </summary>
    public const string UI_KAKAO_MSG_GIFTCHECK = "確認送禮物給[{0}]?";
    /// <summary>
    /// Note text.
    /// </summary>
    public const string UI_KAKAO_FROM_KAKAO = "通過KakaoTalk發送內容";
    /// <summary>
    /// The number is fixed text, not a placeholder.
    /// </summary>
    public const string UI_KAKAO_MSG_GIFT_LIMIT = "送禮已達上限(30個)";
    /// <summary>
    /// Duplicate-recipient error.
    /// </summary>
    public const string UI_KAKAO_MSG_GIFT_SAMEID = "不能重複送同一個玩家";
    /// <summary>
    /// Non-friend error.
    /// </summary>
    public const string UI_KAKAO_MSG_GIFT_ERRORID = "此玩家非你的好友";

    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public const string UI_KAKAO_BTN_GET = "[440101]邀請";
    /// <summary>
    /// Same value as UI_KAKAO_BTN_GET, declared separately.
    /// </summary>
    public const string UI_KAKAO_BTN_GET_NO_MONEY = "[440101]邀請";
    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public const string UI_KAKAO_BTN_GET_DONE = "[0A2D06]完成";

    /// <summary>
    /// English hint.
    /// </summary>
    public const string UI_KAKAO_MSG_HINT_OPTION = "Setting gift message ON / OFF in Option.";

    /// <summary>
    /// LocalNotification 和 設定
    /// </summary>
    public const string NOTIFY_TITLE = "巨龍守護者";
    /// <summary>
    /// Notification body.
    /// </summary>
    public const string NOTIFY_BUILD_LVUP = "您的建築已經完成升級！";
    /// <summary>
    /// Notification body.
    /// </summary>
    public const string NOTIFY_BUILD_RESOURCEFULL = "您城鎮中的物資，已可採收！";
    /// <summary>
    /// Notification body.
    /// </summary>
    public const string NOTIFY_OFFLINE_TWODAYS = "我們需要您，請來帶領我們！";
    /// <summary>
    /// Notification body.
    /// </summary>
    public const string NOTIFY_TRANING_FINISHED = "部隊生產完成!!";
    /// <summary>
    /// A file name, not display text. It is the one value in this group that names a file.
    /// </summary>
    public const string NOTIFY_SAVE_NAME = "localNotification.dat";
    /// <summary>
    /// For example, ("X", 3) gives "X 已經完成升級至Lv3!!".
    /// </summary>
    public const string NOTIFY_TROOP_UPDATE = "{0} 已經完成升級至Lv{1}!!";
    /// <summary>
    /// Notification body.
    /// </summary>
    public const string NOTIFY_EXPLORATION = "現在可免費使用探索一次. 快來試試看!!";
    /// <summary>
    /// Notification body.
    /// </summary>
    public const string NOTIFY_FREE_SUMMON = "可以免費進行召喚了！快回來召喚屬於你的英雄跟將領吧!";

    /// <summary>
    /// Holds the same text as NOTIFY_RETRIVE_MAIL_DAY3 but is declared separately.
    /// </summary>
    public const string NOTIFY_RETRIVE_MAIL_DAY2 = "恭喜獲得覺醒種子20個，快來信件中領取，讓您的將領覺醒變強吧!";
    /// <summary>
    /// The second copy of that text.
    /// </summary>
    public const string NOTIFY_RETRIVE_MAIL_DAY3 = "恭喜獲得覺醒種子20個，快來信件中領取，讓您的將領覺醒變強吧!";

    /// <summary>
    /// Notification body.
    /// </summary>
    public const string NOTIFY_TROJAN_SHOP_LIMIT_EXCHANGE = "兌換所出現限時商品，只出現一小時，快來選購喔！";
    /// <summary>
    /// Notification body.
    /// </summary>
    public const string NOTIFY_TROJAN_RESET = "王者競技場再過一小時就要結束了，快回來贏取獎勵！";

    /// <summary>
    /// 建築內容
    /// </summary>
    public const string UI_BUILD_NAME_MINE = "礦場";
    /// <summary>
    /// Building name.
    /// </summary>
    public const string UI_BUILD_NAME_FARM = "農場";
    /// <summary>
    /// Level word.
    /// </summary>
    public const string UI_BUILD_NAME_LEVEL = "等級";

    /// <summary>
    /// Panel title.
    /// </summary>
    public const string UI_RETRIEVE_TITLE = "本日驚喜";
    /// <summary>
    /// Subtitle.
    /// </summary>
    public const string UI_RETRIEVE_SUBTITLE = "您英勇的守軍部隊，搶回部份被掠奪的物資";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_CHALLENGE_TITLE = "挑戰";
    /// <summary>
    /// Two lines joined by \n.
    /// </summary>
    public const string UI_CHALLENGE_INFO = "您的選擇將影響勝利後額外所獲得的獎勵。\n此外，對手的強弱也會影響獎勵的品質。";
    /// <summary>
    /// Option title.
    /// </summary>
    public const string UI_CHALLENGE_CAREFUL_TITLE = "謹慎進攻";
    /// <summary>
    /// Option title.
    /// </summary>
    public const string UI_CHALLENGE_BRAVE_TITLE = "大膽進攻";
    /// <summary>
    /// Lead-in text with an ellipsis.
    /// </summary>
    public const string UI_CHALLENGE_IF_WIN = "如果你獲勝...";
    /// <summary>
    /// Item-shortage error.
    /// </summary>
    public const string UI_CHALLENGE_ITEM_ERROR = "旗幟道具不夠";
    /// <summary>
    /// Same text as UI_CHALLENGE_TITLE.
    /// </summary>
    public const string UI_CHALLENGE_ERROR = "挑戰";
    /// <summary>
    /// For example, 100 gives "Mycard點 : 100".
    /// </summary>
    public const string UI_MyCardStore_Money_Count = "Mycard點 : {0}";
    /// <summary>
    /// For example, 100 gives "鑽石數量 : 100".
    /// </summary>
    public const string UI_MyCardStore_Diamond_Count = "鑽石數量 : {0}";
    /// <summary>
    /// Store prompt.
    /// </summary>
    public const string UI_MyCardStore_Title = "請選擇購買商品";
    /// <summary>
    /// Sale label. UI_SP_PRIZE holds the same text.
    /// </summary>
    public const string UI_MyCardStore_SpecialOffer = "特價";
    /// <summary>
    /// For example, 60 gives "鑽石 60 個".
    /// </summary>
    public const string UI_MyCardStore_ItemName = "鑽石 {0} 個";
    /// <summary>
    /// Coin label.
    /// </summary>
    public const string UI_HeroCoin = "英雄硬幣";
    /// <summary>
    /// Coming-soon label.
    /// </summary>
    public const string UI_HeroCoin_ComingSoon = "即將開放";
    /// <summary>
    /// Disabled-state title.
    /// </summary>
    public const string UI_HeroCoin_Tutorial_Disable_Title = "不可使用";
    /// <summary>
    /// Body for the disabled state.
    /// </summary>
    public const string UI_HeroCoin_Tutorial_Disable_Content = "處於沉睡狀態的龍紋硬幣。";
    /// <summary>
    /// Enabled-state title.
    /// </summary>
    public const string UI_HeroCoin_Tutorial_Enable_Title = "可使用";
    /// <summary>
    /// Two lines joined by \n.
    /// </summary>
    public const string UI_HeroCoin_Tutorial_Enable_Content = "已進駐英靈的龍紋硬幣。\n蒐集越多，則越強大。";
    /// <summary>
    /// View title.
    /// </summary>
    public const string UI_HeroCoin_Tutorial_Equip_Title = "觀看英雄";
    /// <summary>
    /// View body.
    /// </summary>
    public const string UI_HeroCoin_Tutorial_Equip_Content = "撥動至鏡內即可觀看英雄，了解其詳細功用與狀態。";
    /// <summary>
    /// Max-level label.
    /// </summary>
    public const string UI_HeroCoin_LvMax = "已滿等";
    /// <summary>
    /// Auto-fill label.
    /// </summary>
    public const string UI_HeroCoin_AutoFill = "自動添加";
    /// <summary>
    /// Experience label.
    /// </summary>
    public const string UI_HeroCoin_Intensify = "經驗提昇";
    /// <summary>
    /// Skill label.
    /// </summary>
    public const string UI_HeroCoin_SkillInfo = "技能介紹";
    /// <summary>
    /// Material label.
    /// </summary>
    public const string UI_HeroCoin_SelectSource = "選擇素材";
    /// <summary>
    /// Equipped label.
    /// </summary>
    public const string UI_HeroCoin_UsedCoin = "裝備中";
    /// <summary>
    /// The count of thirty is written into the text; it is not a placeholder.
    /// </summary>
    public const string UI_HeroCoin_CollectCoin_Intro = "集滿三十枚「紀念銅幣」，即可取得「珍藏銀幣」。";
    /// <summary>
    /// Parenthesised note with spaces inside the parentheses.
    /// </summary>
    public const string UI_HeroCoin_CollectCoin_Intro2 = "( 不同英雄的珍藏銀幣皆有其專屬技能。)";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_HeroCoin_AllSource = "所有素材";
    /// <summary>
    /// Tag with no closing [-]. For example, 120 gives "下一個等級 [00999D]120".
    /// </summary>
    public const string UI_HeroCoin_GetExp = "下一個等級 [00999D]{0}";
    /// <summary>
    /// Ready message.
    /// </summary>
    public const string UI_HeroCoin_GetExpEnough = "英雄可以升級了！";
    /// <summary>
    /// Question.
    /// </summary>
    public const string UI_HeroCoin_EquipHero = "確定改派遣此英雄來鎮守城鎮?";
    /// <summary>
    /// Button label.
    /// </summary>
    public const string UI_HeroCoin_Equip = "鎮守城鎮";
    /// <summary>
    /// The leading space is part of the value. For example, "X" + this gives "X 攻擊技".
    /// </summary>
    public const string UI_HeroCoin_Attacker = " 攻擊技";
    /// <summary>
    /// Same leading space as UI_HeroCoin_Attacker.
    /// </summary>
    public const string UI_HeroCoin_Defender = " 防守技";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_HeroCoin_TutorialTopic = "教學說明";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_HeroCoin_BuffCaption = "附加效果";
    /// <summary>
    /// For example, 4 gives "效果永久持續，目前收集數量：4".
    /// </summary>
    public const string UI_HeroCoin_BuffNum = "效果永久持續，目前收集數量：{0}";
    /// <summary>
    /// Error title.
    /// </summary>
    public const string UI_HeroCoin_Error = "錯誤";
    /// <summary>
    /// Prompt.
    /// </summary>
    public const string UI_HeroCoin_Cant_Rebel_Against = "請先派出一支部隊";
    /// <summary>
    /// For example, "X" gives "恭喜你取得了 「X」".
    /// </summary>
    public const string UI_HeroCoinBattle_HeroGet = "恭喜你取得了 「{0}」";
    /// <summary>
    /// For example, "X" gives "X 成長中".
    /// </summary>
    public const string UI_HeroCoinBattle_HeroIntensify = "{0} 成長中";
    /// <summary>
    /// Task panel title.
    /// </summary>
    public const string UI_Task_Title = "任務";
    /// <summary>
    /// One-character tag for event tasks.
    /// </summary>
    public const string UI_Task_Kind_EVENT = "特";
    /// <summary>
    /// One-character tag for weekly tasks.
    /// </summary>
    public const string UI_Task_Kind_WEEK = "週";
    /// <summary>
    /// One-character tag for daily tasks.
    /// </summary>
    public const string UI_Task_Kind_DAY = "日";
    /// <summary>
    /// Page label.
    /// </summary>
    public const string UI_TASK_Page_Daily = "每日";
    /// <summary>
    /// Page label.
    /// </summary>
    public const string UI_TASK_Page_Once = "一次性";
    /// <summary>
    /// Page label.
    /// </summary>
    public const string UI_TASK_Page_Limited = "限時";
    /// <summary>
    /// Done label.
    /// </summary>
    public const string UI_TASK_MAS_COMPLETE = "完成";
    /// <summary>
    /// Found-chest message.
    /// </summary>
    public const string UI_FOUNDTREASURE_CONTENT = "發現一個限時寶箱!";

    /// <summary>
    /// 選單
    /// </summary>
    public static string UI_MAIN_LV = "{0}";
    /// <summary>
    /// The leading space is part of the value. For example, 50 gives " Exp:50".
    /// </summary>
    public static string UI_MAIN_EXP = " Exp:{0}";
    /// <summary>
    /// No-shield text.
    /// </summary>
    public static string UI_MAIN_NOSHIELD = "目前無護盾";
    /// <summary>
    /// For example, (30, 100) gives "30/100".
    /// </summary>
    public static string UI_MAIN_LVUP = "{0}/{1}";
    /// <summary>
    /// Claim label.
    /// </summary>
    public static string UI_MAIN_GET = "領取";
    /// <summary>
    /// Gift title.
    /// </summary>
    public static string UI_MAIN_MSG_GIFT_TITLE = "每日線上禮";
    /// <summary>
    /// Limit text.
    /// </summary>
    public static string UI_MAIN_MSG_GIFT_LIMIT = "超過領獎次數";
    /// <summary>
    /// Not-yet text.
    /// </summary>
    public static string UI_MAIN_MSG_GIFT_TIME = "時間未到";
    /// <summary>
    /// Hint text.
    /// </summary>
    public static string UI_MAIN_HINT_DRAGON = "巨龍可以成長了！";
    /// <summary>
    /// Hint text.
    /// </summary>
    public static string UI_MAIN_HINT_CASTLE = "升級主堡可以提昇倉庫容量！";
    /// <summary>
    /// Label.
    /// </summary>
    public static string UI_MAIN_PAID = "送羅賓";

    /// <summary>
    /// Purchase title. The messages from here through
    /// CASH_FLOW_PURCHASE_PRODUCT_MESSAGE_PARAMETER_ERROR are possible purchase results.
    /// </summary>
    public const string CASH_FLOW_PURCHASE_PRODUCT_TITLE = "購買";
    /// <summary>
    /// Result message.
    /// </summary>
    public const string CASH_FLOW_PURCHASE_PRODUCT_MESSAGE_DATA_FAIL = "購買資料有誤";
    /// <summary>
    /// Result message.
    /// </summary>
    public const string CASH_FLOW_PURCHASE_PRODUCT_MESSAGE_ORDERS_ALREADY_EXIST = "訂單已存在";

    /// <summary>
    /// Result message.
    /// </summary>
    public const string CASH_FLOW_PURCHASE_PRODUCT_MESSAGE_NOT_SUPPORT = "您的裝置不支援金流服務";
    /// <summary>
    /// Result message.
    /// </summary>
    public const string CASH_FLOW_PURCHASE_PRODUCT_MESSAGE_PRODUCT_NOT_CURRENT = "商品資料錯誤";
    /// <summary>
    /// Result message.
    /// </summary>
    public const string CASH_FLOW_PURCHASE_PRODUCT_MESSAGE_SERVER_MAINTENANCE = "金流伺服器維護中";
    /// <summary>
    /// Result message.
    /// </summary>
    public const string CASH_FLOW_PURCHASE_PRODUCT_MESSAGE_STORED_VALUE_FAILURE = "儲值失敗";

    /// <summary>
    /// For example, 5 gives "購買失敗(錯誤代碼:5)".
    /// </summary>
    public const string CASH_FLOW_PURCHASE_PRODUCT_MESSAGE_PURCHASE_FAIL = "購買失敗(錯誤代碼:{0})";
    /// <summary>
    /// Result message.
    /// </summary>
    public const string CASH_FLOW_PURCHASE_PRODUCT_MESSAGE_PURCHASE_CANCELLED = "交易取消";
    /// <summary>
    /// Result message.
    /// </summary>
    public const string CASH_FLOW_PURCHASE_PRODUCT_MESSAGE_PURCHASE_RETRY = "請重新嘗試購買";
    /// <summary>
    /// In-progress text with an ellipsis.
    /// </summary>
    public const string CASH_FLOW_PURCHASE_PRODUCT_MESSAGE_PURCHASING = "購買中...";

    /// <summary>
    /// Result message.
    /// </summary>
    public const string CASH_FLOW_PURCHASE_PRODUCT_MESSAGE_PARAMETER_ERROR = "參數錯誤";

    /// <summary>
    /// A writable static array of five labels, indices 0 to 4. Both the reference and each element
    /// can be reassigned at run time. Index 5 or more throws IndexOutOfRangeException.
    /// </summary>
    public static string[] UI_MAIN_MENUITEM = { "建設", "戰鬥", "部隊", "任務", "..." };
    /// <summary>
    /// A writable static array of nine labels, indices 0 to 8. Index 9 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string[] UI_MAIN_OTHER_MENUITEM = { "科技", "物品", "探索", "硬幣", "排行榜", "公會", "將領", "成就", "設定" };


    /// <summary>
    /// Fixed zero-duration text with no placeholder.
    /// </summary>
    public static string SYSTEM_NOTIMEGAP = "0秒";
    /// <summary>
    /// For example, 9 gives "9秒".
    /// </summary>
    public static string SYSTEM_TIMEGAP_S = "{0}秒";
    /// <summary>
    /// Minute-only form.
    /// </summary>
    public static string SYSTEM_TIMEGAP_M = "{0}分";
    /// <summary>
    /// Hour-only form.
    /// </summary>
    public static string SYSTEM_TIMEGAP_H = "{0}時";
    /// <summary>
    /// Seconds are padded to two digits and minutes are not. For example, (3, 7) gives "3分 07秒".
    /// </summary>
    public static string SYSTEM_TIMEGAP_MS = "{0}分 {1:00}秒";
    /// <summary>
    /// For example, (2, 5) gives "2時 05分".
    /// </summary>
    public static string SYSTEM_TIMEGAP_HM = "{0}時 {1:00}分";
    /// <summary>
    /// For example, (1, 2, 3) gives "1時 02分 03秒".
    /// </summary>
    public static string SYSTEM_TIMEGAP_HMS = "{0}時 {1:00}分 {2:00}秒";

    /// <summary>
    /// For example, (2, 4) gives "2天 04時".
    /// </summary>
    public static string SYSTEM_TIMEGAP_DH = "{0}天 {1:00}時";
    /// <summary>
    /// Needs four arguments. Hours are not padded, but minutes and seconds are. For example, (1, 3,
    /// 4, 5) gives "1天 3時 04分 05秒".
    /// </summary>
    public static string SYSTEM_TIMEGAP_DHMS = "{0}天 {1}時 {2:00}分 {3:00}秒";

    /// <summary>
    /// Minutes are padded too. For example, (3, 7) gives "03分 07秒".
    /// </summary>
    public static string SYSTEM_TIMEGAP_MS_WITHSPACE = "{0:00}分 {1:00}秒";
    /// <summary>
    /// Same value as SYSTEM_TIMEGAP_HMS, declared separately.
    /// </summary>
    public static string SYSTEM_TIMEGAP_HMS_WITHSPACE = "{0}時 {1:00}分 {2:00}秒";
    /// <summary>
    /// Takes three arguments and has no seconds slot. For example, (2, 4, 7) gives "2天 4時 07分".
    /// </summary>
    public static string SYSTEM_TIMEGAP_DHMS_WITHSPACE = "{0}天 {1}時 {2:00}分";
    /// <summary>
    /// The leading space is part of the value, so appending it to "3分" gives "3分 以前".
    /// </summary>
    public static string SYSTEM_TIMEGAP_AGO = " 以前";
    /// <summary>
    /// For example, (1, 5, 9) gives "1:05:09".
    /// </summary>
    public static string SYSTEM_TIMEGAP_DHMS_WITHSPACE2 = "{0}:{1:00}:{2:00}";
    /// <summary>
    /// For example, (3, 7) gives "03:07".
    /// </summary>
    public static string SYSTEM_TIMEGAP_DHMS_WITHSPACE3 = "{0:00}:{1:00}";
    /// <summary>
    /// Coming-soon text.
    /// </summary>
    public static string UI_MAIN_COMINGSOON = "功能即將開放";
    /// <summary>
    /// Title.
    /// </summary>
    public static string UI_MAIN_BUY_BUILDS_TITLE = "建築升級工人";
    /// <summary>
    /// Announcement text.
    /// </summary>
    public static string UI_MAIN_ANNOUCEMENT_LIMIT_TROJAN_ITEM_BEGIN = "天梯商店出現了限時商品！只出現一小時喔！把握機會趁現在大採購吧！";
    /// <summary>
    /// Announcement text.
    /// </summary>
    public static string UI_MAIN_ANNOUCEMENT_LIMIT_TROJAN_ITEM_END = "最後五分鐘！限時商品再五分鐘就要下架了！快去對換呀～";
    /// <summary>
    /// 建築模式選單
    /// </summary>
    public static string BUILDMODE_TITLE = "編輯模式";
    /// <summary>
    /// Ends with an ASCII period.
    /// </summary>
    public static string BUILDMODE_ERROR_NOSTART = "所有道路都必須連結至起點.";
    /// <summary>
    /// Road-limit error.
    /// </summary>
    public static string BUILDMODE_ERROR_ROADCOUNT = "道路數量超過上限.";
    /// <summary>
    /// Unconnected-road error.
    /// </summary>
    public static string BUILDMODE_ERROR_ROADCONNECT = "還有部分道路沒有連結至起點";
    /// <summary>
    /// Unconnected-building error.
    /// </summary>
    public static string BUILDMODE_ERROR_BUILD = "還有部分建築沒有和道路連結，請將紅色建築和道路作連結";

    /// <summary>
    /// Missing-dragon error.
    /// </summary>
    public static string BUILDMODE_ERROR_NODRAGON = "請將龍放置在城鎮中";
    /// <summary>
    /// Missing-castle error.
    /// </summary>
    public static string BUILDMODE_ERROR_NOCASTLE = "請將主堡放置在城鎮中";
    /// <summary>
    /// Unknown-object error.
    /// </summary>
    public static string BUILDMODE_ERROR_NOIDENTIFY = "未知的物件.";
    /// <summary>
    /// Two lines joined by \n.
    /// </summary>
    public static string BUILDMODE_ERROR_NEWBUILDTROOP = "在建築模式中\n新建築不可設置駐軍.";
    /// <summary>
    /// Confirm question.
    /// </summary>
    public static string BUILDMODE_RECYCLEALL_COMFIRM = "確定回收所有建築及道路?";

    /// <summary>
    /// Refusal text.
    /// </summary>
    public static string BUILDMODE_REFUSE_RECYCLE_START_ROAD = "禁止回收起始道路!";
    /// <summary>
    /// Refusal text.
    /// </summary>
    public static string BUILDMODE_REFUSE_MOVE_START_ROAD = "禁止移動起始道路!";
    /// <summary>
    /// Refusal text.
    /// </summary>
    public static string BUILDMODE_REFUSE_BARRIER_SET_START_ROAD = "障礙物禁止設在起始點前!";
    /// <summary>
    /// Refusal text.
    /// </summary>
    public static string BUILDMODE_REFUSE_DRAGON_SET_START_ROAD = "巨龍禁止設在起始魔法陣周遭的紅色範圍!";

    /// <summary>
    /// Confirm question.
    /// </summary>
    public static string BUILDMODE_CANCEL_COMFIRM = "確認放棄你目前所有變更，並離開此編輯模式嗎?";

    /// <summary>
    /// Data error.
    /// </summary>
    public static string BUILDMODE_ERROR_COST = "編輯數據異常";
    /// <summary>
    /// Gold shortage.
    /// </summary>
    public static string BUILDMODE_ERROR_NOTENOUGHRES = "建築需求金礦不足";
    /// <summary>
    /// Prompt.
    /// </summary>
    public static string BUILDMODE_ERROR_DIAMONDS = "花費鑽石完成當前建設";
    /// <summary>
    /// Prompt.
    /// </summary>
    public static string UPGRADEMODE_ERROR_DIAMONDS = "金礦不足，是否使用鑽石購買金礦?";
    /// <summary>
    /// Prompt.
    /// </summary>
    public static string UNLOCKTECH_ERROR_DIAMONDS = "金礦不足，是否使用鑽石立即解開科技?";
    /// <summary>
    /// Three lines. The second starts with a space and the value ends with \n.
    /// </summary>
    public static string RESOURCE_ERROR_DIAMONDS = "資源不足.\n 是否使用鑽石購買資源?\n";
    /// <summary>
    /// Hint.
    /// </summary>
    public static string BUILDMODE_ERROR_ROADCONNECT_TALK = "道路須連至起始魔法陣";
    /// <summary>
    /// Hint.
    /// </summary>
    public static string BUILDMODE_ERROR_BUILDCONNECT_TALK = "請連結未使用的路.";

    /// <summary>
    /// For example, 4 gives "LV 4".
    /// </summary>
    public static string UI_MENUBUILD_RECYCLEBUILD = "LV {0}";

    /// <summary>
    /// Writable static confirm label.
    /// </summary>
    public static string BUILDMODE_RECYCLE_OK = "確認";
    /// <summary>
    /// Writable static cancel label.
    /// </summary>
    public static string BUILDMODE_RECYCLE_CANCEL = "取消";

    /// <summary>
    /// 建築模式下方選單
    /// </summary>
    public static string BUILMODE_DRAG_TITLE = "拖曳模式";
    /// <summary>
    /// Mode title.
    /// </summary>
    public static string BUILDMODE_DELETE_TITLE = "刪除模式";


    /// <summary>
    /// 升級頁面-詳細資訊
    /// </summary>
    public static readonly string UI_LVUP_FORMAT_SCHEDULEUP = "{0} x {1} → [FDCB1E]{2} x {3}";

    /// <summary>
    /// Title.
    /// </summary>
    public static string UI_LVUP_NONE_TITLE = "訊息";
    /// <summary>
    /// Error text.
    /// </summary>
    public static string UI_LVUP_NONE_ERROR = "介面資訊異常";
    /// <summary>
    /// Title.
    /// </summary>
    public static string UI_LVUP_TECH_TITLE = "科技研發";
    /// <summary>
    /// Error text.
    /// </summary>
    public static string UI_LVUP_TECH_ERROR_LOCK = "此科技目前未解鎖";
    /// <summary>
    /// Error text.
    /// </summary>
    public static string UI_LVUP_TECH_ERROR_DRAGONLV = "龍等級不足";
    /// <summary>
    /// For example, 5 gives "必須為龍等級 5.".
    /// </summary>
    public static string UI_LVUP_TECH_NEED_DRAGONLV = "必須為龍等級 {0}.";
    /// <summary>
    /// Gold shortage.
    /// </summary>
    public static string UI_LVUP_TECH_ERROR_STONE = "金礦不足";

    /// <summary>
    /// Warning text.
    /// </summary>
    public static readonly string PREBATTLE_RESFULLMSG = "你的金礦或糧食倉庫已滿，戰鬥中將無法再獲得金礦或糧食";

    //強化出征面面版詳細介紹
    public static readonly string UI_HINT_COMMON_TITLE = "訊息";

    /// <summary>
    /// For example, 3 gives "LV 3".
    /// </summary>
    public static readonly string UI_HINT_LV = "LV {0}";
    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_CAP_HP = "生命值";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public static readonly string UI_HINT_HP = "{0}";
    /// <summary>
    /// For example, (100, 20) gives "100 + 20".
    /// </summary>
    public static readonly string UI_HINT_HP_PLUS = "{0} + {1}";

    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_CAP_ATK = "對人攻擊力";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public static readonly string UI_HINT_ATK = "{0}";

    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_MAX_FOOD = "倉庫糧食上限";

    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_CAP_FOOD = "糧食生產";
    /// <summary>
    /// For example, 60 gives "60/每小時".
    /// </summary>
    public static readonly string UI_HINT_FOOD = "{0}/每小時";
    /// <summary>
    /// The same rate with the number in a closed tag.
    /// </summary>
    public static readonly string UI_HINT_FOOD_COLOR = "[FDCB1E]{0}[-]/每小時";

    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_CAP_FOODCAP = "暫時存放量";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public static readonly string UI_HINT_FOODCAP = "{0}";
    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public static readonly string UI_HINT_FOODCAP_COLOR = "[FDCB1E]{0}";

    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_MAX_METAL = "倉庫金礦上限";

    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_CAP_METAL = "金礦生產";
    /// <summary>
    /// Same shape as UI_HINT_FOOD.
    /// </summary>
    public static readonly string UI_HINT_METAL = "{0}/每小時";
    /// <summary>
    /// Same shape as UI_HINT_FOOD_COLOR.
    /// </summary>
    public static readonly string UI_HINT_METAL_COLOR = "[FDCB1E]{0}[-]/每小時";

    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_CAP_METALCAP = "暫時存放量";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public static readonly string UI_HINT_METALCAP = "{0}";
    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public static readonly string UI_HINT_METALCAP_COLOR = "[FDCB1E]{0}";

    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_CAP_STATIONTROOP = "屯兵量上限";
    /// <summary>
    /// Literal plus sign.
    /// </summary>
    public static readonly string UI_HINT_STATIONTROOP = "+{0}";
    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_CAP_LEAD = "出兵量上限";
    /// <summary>
    /// Literal plus sign.
    /// </summary>
    public static readonly string UI_HINT_LEAD = "+{0}";
    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_CAP_TROOPSCHEDULE = "部隊訓練排程";
    /// <summary>
    /// For example, (2, 5) gives "2 x 5".
    /// </summary>
    public static readonly string UI_HINT_TROOPSCHEDULE = "{0} x {1}";

    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_CAP_ACTDIS = "攻擊距離";
    /// <summary>
    /// For example, (1, 3) gives "1 - 3".
    /// </summary>
    public static readonly string UI_HINT_MAX_ACTDIS = "{0} - {1}";
    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_CAP_ACTNUM = "傷害數";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public static readonly string UI_HINT_MAX_ACTNUM = "{0}";
    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_CAP_ROAD = "道路數量上限";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public static readonly string UI_HINT_ROAD = "{0}";

    /// <summary>
    /// Caption.
    /// </summary>
    public static readonly string UI_HINT_CAP_PVPGOLDRUSH = "PvP金礦掠奪量";
    /// <summary>
    /// Literal plus sign.
    /// </summary>
    public static readonly string UI_HINT_PVPGOLDRUSH = "+{0}";

    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_HINT_BTN_UPGRADE = "升級";
    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_HINT_BTN_HPPLUS = "暫時強化";
    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_HINT_BTN_REMOVE = "移除";
    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_HINT_BTN_UPGRADECANCEL = "取消";
    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_HINT_BTN_UPGRADENOW = "立即完成";

    /// <summary>
    /// Title.
    /// </summary>
    public static readonly string UI_HINT_GENERAL_TITLE = "訊息";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_HINT_GENERAL_NO_ONE = "目前沒有將領";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_HINT_GENERAL_NO_DEFEND = "需要先設定駐守將領";

    /// <summary>
    /// Title of the upgrade-click dialog. The numbered fields after it are its messages.
    /// </summary>
    public static readonly string UI_HINT_UPGRADECLICK_TITLE = "升級";
    /// <summary>
    /// Message 001.
    /// </summary>
    public static readonly string UI_HINT_UPGRADECLICK_001 = "建築物正在升級中";
    /// <summary>
    /// Message 002.
    /// </summary>
    public static readonly string UI_HINT_UPGRADECLICK_002 = "建築物升級排程已經額滿";
    /// <summary>
    /// Message 003.
    /// </summary>
    public static readonly string UI_HINT_UPGRADECLICK_003 = "金礦不足";
    /// <summary>
    /// Message 004.
    /// </summary>
    public static readonly string UI_HINT_UPGRADECLICK_004 = "龍等級不足";
    /// <summary>
    /// Message 005.
    /// </summary>
    public static readonly string UI_HINT_UPGRADECLICK_005 = "水晶不足";
    /// <summary>
    /// Message 006.
    /// </summary>
    public static readonly string UI_HINT_UPGRADECLICK_006 = "鑽石不足";
    /// <summary>
    /// Message 009. Its value matches MESSAGE.
    /// </summary>
    public static readonly string UI_HINT_UPGRADECLICK_009 = "訊息";
    public static readonly string UI_HINT_UPGRADECLICK_010 = string.Empty;
    /// <summary>
    /// Message 011.
    /// </summary>
    public static readonly string UI_HINT_UPGRADECLICK_011 = "建築等級已達上限";




    /// <summary>
    /// Title.
    /// </summary>
    public static readonly string UI_HINT_CANCELUPGRADE_TITLE = "取消升級";
    /// <summary>
    /// Two lines joined by \n.
    /// </summary>
    public static readonly string UI_HINT_CANCELUPGRADE_CONTENT = "確定要取消升級嗎？\n升級費用不會被退還。";

    /// <summary>
    /// Title.
    /// </summary>
    public static readonly string UI_HINT_HPPLUS_TITLE = "暫時強化";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_HINT_HPPLUS_FULL = "目前無法暫時強化";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_HINT_HPPLUSCLICK_001 = "暫時強化資料錯誤";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_HINT_HPPLUSCLICK_002 = "金礦不足";

    /// <summary>
    /// 新手教學
    /// </summary>
    public static readonly string UI_BEGINER_PVP_LOSE_MESSAGE_1 = "   我們被\n";
    /// <summary>
    /// The three leading spaces are part of the value, like those of the first and fourth
    /// fragments.
    /// </summary>
    public static readonly string UI_BEGINER_PVP_LOSE_MESSAGE_2 = "   [ff0000]";
    /// <summary>
    /// A fragment that holds only a line break.
    /// </summary>
    public static readonly string UI_BEGINER_PVP_LOSE_MESSAGE_3 = "\n";
    /// <summary>
    /// The final fragment with leading spaces.
    /// </summary>
    public static readonly string UI_BEGINER_PVP_LOSE_MESSAGE_4 = "   侵略了！請為我們復仇吧！";
    /// <summary>
    /// 對話框
    /// </summary>
    public static readonly string UI_MB_UNTITLED = "訊息";

    /// <summary>
    /// Refresh text.
    /// </summary>
    public static readonly string UI_MB_SYSTEM_REFRESH = "系統自動重新整理";

    /// <summary>
    /// static readonly, so it is set once at type initialization. KAKAO_OK and BUILDMODE_RECYCLE_OK
    /// hold the same characters as separate fields.
    /// </summary>
    public static readonly string UI_COMMON_OK = "確認";
    /// <summary>
    /// Cancel label.
    /// </summary>
    public static readonly string UI_COMMON_CANCEL = "取消";
    /// <summary>
    /// Return label.
    /// </summary>
    public static readonly string UI_COMMON_RETURN = "返回";
    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_TROOP_IMMEDIATE = "立即完成";
    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN = "訓練";
    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_TROOP_UPGRADE = "升級";


    /// <summary>
    /// Category label.
    /// </summary>
    public static readonly string UI_TROOP_MELEE = "近戰類";
    /// <summary>
    /// Category label.
    /// </summary>
    public static readonly string UI_TROOP_RANGE = "遠攻類";
    /// <summary>
    /// Category label.
    /// </summary>
    public static readonly string UI_TROOP_SUPPORT = "支援類";
    /// <summary>
    /// Category label.
    /// </summary>
    public static readonly string UI_TROOP_GENERAL = "將領";
    /// <summary>
    /// Status label.
    /// </summary>
    public static readonly string UI_TROOP_TRAINING = "訓練";
    /// <summary>
    /// Status label.
    /// </summary>
    public static readonly string UI_TROOP_UPGRADING = "升級";




    /// <summary>
    /// The trailing spaces are part of the value. For example, "X" gives "[ffd58c]X[-]   ".
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO1_ADD = "[ffd58c]{0}[-]   ";
    /// <summary>
    /// The level is inside a closed tag. For example, 3 gives "等級：[00569D]3[-]".
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO1_ADD2 = "等級：[00569D]{0}[-]";

    /// <summary>
    /// Three lines of labels. The three variants after it tag one line each.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO1 = "生命值\n對人攻擊力\n對建築攻擊力";
    /// <summary>
    /// The first line is tagged and then switched to a second tag.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO1_HITPOINT = "[27690D]生命值 \n[3e3428]對人攻擊力\n對建築攻擊力";
    /// <summary>
    /// The middle line is tagged.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO1_UNITDAMAGE = "[3e3428]生命值\n[27690D]對人攻擊力\n[3e3428]對建築攻擊力";
    /// <summary>
    /// The last line is tagged.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO1_BUILDINGDAMAGE = "[3e3428]生命值\n對人攻擊力\n[27690D]對建築攻擊力";
    /// <summary>
    /// Starts with \n, then three tagged values. For example, (100, 20, 30) gives three lines
    /// "：[00569D]100[-]" and so on.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO2 = "\n：[00569D]{0}[-]\n：[00569D]{1}[-]\n：[00569D]{2}[-]";
    /// <summary>
    /// The first value uses the other tag.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO2_HITPOINT = "\n：[27690D]{0}[-]\n：[00569D]{1}[-]\n：[00569D]{2}[-]";
    /// <summary>
    /// The second value uses the other tag.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO2_UNITDAMAGE = "\n：[00569D]{0}[-]\n：[27690D]{1}[-]\n：[00569D]{2}[-]";
    /// <summary>
    /// The third value uses the other tag.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO2_BUILDINGDAMAGE = "\n：[00569D]{0}[-]\n：[00569D]{1}[-]\n：[27690D]{2}[-]";

    /// <summary>
    /// Starts with \n, then three labels.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO3 = "\n攻速\n距離\n傷害數";
    /// <summary>
    /// The last label is tagged and never closed.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO3_HIT = "\n攻速\n距離\n[27690D]傷害數";
    /// <summary>
    /// Three values, each on its own line.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO4 = "\n：[00569D]{0}[-]\n：[00569D]{1}[-]\n：[00569D]{2}[-]";
    /// <summary>
    /// The third value uses the other tag.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_INFO4_HIT = "\n：[00569D]{0}[-]\n：[00569D]{1}[-]\n：[27690D]{2}[-]";


    /// <summary>
    /// Trailing spaces are kept, as in UI_TROOP_TRAIN_INFO1_ADD.
    /// </summary>
    public static readonly string UI_TROOP_UPGRADE_INFO1_ADD = "[ffd58c]{0}[-]   ";
    /// <summary>
    /// For example, (3, 4) gives "等級：3 → [00569D]4[-]".
    /// </summary>
    public static readonly string UI_TROOP_UPGRADE_INFO1_ADD2 = "等級：{0} → [00569D]{1}[-]";

    /// <summary>
    /// Same value as UI_TROOP_TRAIN_INFO1.
    /// </summary>
    public static readonly string UI_TROOP_UPGRADE_INFO1 = "生命值\n對人攻擊力\n對建築攻擊力";
    /// <summary>
    /// Variant with the first line tagged.
    /// </summary>
    public static readonly string UI_TROOP_UPGRADE_INFO1_HITPOINT = "[27690D]生命值 \n[3e3428]對人攻擊力\n對建築攻擊力";
    /// <summary>
    /// Variant with the middle line tagged.
    /// </summary>
    public static readonly string UI_TROOP_UPGRADE_INFO1_UNITDAMAGE = "[3e3428]生命值\n[27690D]對人攻擊力\n[3e3428]對建築攻擊力";
    /// <summary>
    /// Variant with the last line tagged.
    /// </summary>
    public static readonly string UI_TROOP_UPGRADE_INFO1_BUILDINGDAMAGE = "[3e3428]生命值\n對人攻擊力\n[27690D]對建築攻擊力";
    /// <summary>
    /// Needs six arguments in old and new pairs. For example, (100, 120, 20, 25, 30, 36) gives
    /// three lines such as "：100 → [00569D]120[-]".
    /// </summary>
    public static readonly string UI_TROOP_UPGRADE_INFO2 = "\n：{0} → [00569D]{1}[-]\n：{2} → [00569D]{3}[-]\n：{4} → [00569D]{5}[-]";
    /// <summary>
    /// Same six slots. The first old value is tagged.
    /// </summary>
    public static readonly string UI_TROOP_UPGRADE_INFO2_HITPOINT = "\n[3e3428]：[27690D]{0}[3e3428] → [00569D]{1}[-]\n[3e3428]：{2} → [00569D]{3}[-]\n[3e3428]：{4} → [00569D]{5}[-]";
    /// <summary>
    /// Same six slots. The second old value is tagged.
    /// </summary>
    public static readonly string UI_TROOP_UPGRADE_INFO2_UNITDAMAGE = "\n[3e3428]：{0} → [00569D]{1}[-]\n[3e3428]：[27690D]{2}[3e3428] → [00569D]{3}[-]\n[3e3428]：{4} → [00569D]{5}[-]";
    /// <summary>
    /// Same six slots. The third old value is tagged.
    /// </summary>
    public static readonly string UI_TROOP_UPGRADE_INFO2_BUILDINGDAMAGE = "\n[3e3428]：{0} → [00569D]{1}[-]\n[3e3428]：{2} → [00569D]{3}[-]\n[3e3428]：[27690D]{4}[3e3428] → [00569D]{5}[-]";

    /// <summary>
    /// For example, 4 gives "龍 LV4".
    /// </summary>
    public static readonly string UI_TROOP_DRAGONREQUIREMENT = "龍 LV{0}";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_TROOP_REQUIRE = "需要更多資源";
    /// <summary>
    /// Two lines joined by \n.
    /// </summary>
    public static readonly string UI_TROOP_REQUIREGOLD = "需要更多鑽石.\n請問你想購買鑽石嗎?";

    /// <summary>
    /// Title.
    /// </summary>
    public static readonly string UI_TROOP_CANCELUPGRADE_TITLE = "升級取消";
    /// <summary>
    /// Two lines joined by \n.
    /// </summary>
    public static readonly string UI_TROOP_CANCELUPGRADE_CONTENT = "請問你是否真的想取消升級?\n此操作無法回復";

    /// <summary>
    /// Title.
    /// </summary>
    public static readonly string UI_TROOP_IMMEDIATE_TITLE = "確認立即完成";
    /// <summary>
    /// The escaped \" marks become literal quote characters, so OK shows in quotes.
    /// </summary>
    public static readonly string UI_TROOP_IMMEDIATE_TRAIN_CONTENT = "點擊 \"OK\" 立刻完成所有的部隊生產";
    /// <summary>
    /// Same escaped quotes.
    /// </summary>
    public static readonly string UI_TROOP_IMMEDIATE_UPGRADE_CONTENT = "點擊 \"OK\" 立刻完成部隊升級";

    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_TROOP_NOAVAILABLEUNITS = "沒有可使用的部隊.";
    /// <summary>
    /// Fixed text.
    /// </summary>
    public static readonly string UI_TROOP_ZZZ = "Zzzzzzzzzzzzz~~~";
    /// <summary>
    /// For example, (3, 8) gives "3/8".
    /// </summary>
    public static readonly string UI_TROOP_NUMBEROFFORMAT = "{0}/{1}";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_IMMTCREATETROOP = "部隊生產排程已滿";
    /// <summary>
    /// Title.
    /// </summary>
    public static readonly string UI_IMMTCREATE_HINT = "提示";

    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_CHANGTROOP_MASSAGE = "同時間訓練部隊";
    /// <summary>
    /// Title.
    /// </summary>
    public static readonly string UI_CHANGTROOP_TITLE = "第二產兵排程";

    /// <summary>
    /// A single symbol character.
    /// </summary>
    public static readonly string UI_TROOP_EQUIPMENT_DAMAGE_COLOR = "▲";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_TROOP_TRAIN_SLOT_FIVE = "儲值送";

    /// <summary>
    /// Tab label for attack records.
    /// </summary>
    public static readonly string UI_MAILBOX_TAB_ATTACK = "攻擊記錄";
    /// <summary>
    /// Tab label for defence records.
    /// </summary>
    public static readonly string UI_MAILBOX_TAB_DEFEND = "防守記錄";
    /// <summary>
    /// Tab label.
    /// </summary>
    public static readonly string UI_MAILBOX_MESSAGE = "訊息";
    /// <summary>
    /// Tab label.
    /// </summary>
    public static readonly string UI_MAILBOX_GIFT = "禮物";
    /// <summary>
    /// Tab label.
    /// </summary>
    public static readonly string UI_MAILBOX_FACEBOOK = "Facebook";
    /// <summary>
    /// Tab label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE = "研發";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_CHOOSE = "選擇";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_REPLAY = "重播";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_REVENGE = "復仇";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_NOREPLAY = "無回播記錄";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_NOREVENGE = "無復仇對象";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_CHALLENGE = "挑戰";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_GIFT_GET = "領取";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_CUP = "獎杯";
    /// <summary>
    /// Same text as UI_MAILBOX_EARN.
    /// </summary>
    public static readonly string UI_MAILBOX_WIN = "勝利";
    /// <summary>
    /// Same text as UI_MAILBOX_LOST.
    /// </summary>
    public static readonly string UI_MAILBOX_LOSE = "失敗";
    /// <summary>
    /// Duplicate text, declared separately.
    /// </summary>
    public static readonly string UI_MAILBOX_EARN = "勝利";
    /// <summary>
    /// Duplicate text, declared separately.
    /// </summary>
    public static readonly string UI_MAILBOX_LOST = "失敗";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_MESSAGE_CONFIRM = "確認";
    /// <summary>
    /// The runs of spaces are fixed in the value. For example, ("A", 3, "B") gives "A  LV 3
    /// B".
    /// </summary>
    public static readonly string UI_MAILBOX_BATTLERECORD_FORMAT_1 = "{0}  LV {1}      {2}";
    /// <summary>
    /// Needs four arguments. For example, (5, 100, 50, "S") gives "PointS 5  金礦 100 糧食 50 評價 S".
    /// </summary>
    public static readonly string UI_MAILBOX_BATTLERECORD_FORMAT_2 = "PointS {0}  金礦 {1} 糧食 {2} 評價 {3}";
    /// <summary>
    /// Result text.
    /// </summary>
    public static readonly string UI_MAILBOX_BATTLERECORD_ATTACKWIN = "你的進攻獲勝";
    /// <summary>
    /// Result text.
    /// </summary>
    public static readonly string UI_MAILBOX_BATTLERECORD_ATTACKLOST = "你的進攻失敗";
    /// <summary>
    /// Result text.
    /// </summary>
    public static readonly string UI_MAILBOX_BATTLERECORD_DEFENSEWIN = "你的防守獲勝";
    /// <summary>
    /// Result text.
    /// </summary>
    public static readonly string UI_MAILBOX_BATTLERECORD_DEFENSELOST = "你的防守失敗";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_BATTLERECORD_ATTACK = "進攻";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_BATTLERECORD_DEFENSE = "防守";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public static readonly string UI_MAILBOX_BATTLERECORD_LEVEL = "{0}";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_BATTLERECORD_NO_REPLAY_DATA = "很抱歉，這筆回播影片因逾時，所以已被刪除";
    /// <summary>
    /// For example, 3 gives "Day 3".
    /// </summary>
    public static readonly string UI_MAILBOX_DAY_FORMAT = "Day {0}";
    /// <summary>
    /// Literal percent sign. For example, 40 gives "40%", with no scaling by 100.
    /// </summary>
    public static readonly string UI_MAILBOX_PERCENTAGE = "{0}%";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_EMPTYHINT = "目前沒有信件訊息";
    /// <summary>
    /// Same text as the next two fields, but each is a separate static readonly field.
    /// </summary>
    public static readonly string UI_MAILBOX_TARGET_SHIELD = "你的目標正在線上，無法攻擊在線的對手";
    /// <summary>
    /// The second copy of that text.
    /// </summary>
    public static readonly string UI_MAILBOX_TARGET_SHIELD_NO_COLDTIME = "你的目標正在線上，無法攻擊在線的對手";
    /// <summary>
    /// The third copy of that text.
    /// </summary>
    public static readonly string UI_MAILBOX_TARGET_ONLINE = "你的目標正在線上，無法攻擊在線的對手";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string COLLECTRESOURCE_FOOD_IS_FOOL = "你的倉庫糧食已滿，請升級主堡提高倉庫上限";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string COLLECTRESOURCE_GOLD_IS_FOOL = "你的倉庫金礦已滿，請升級主堡提高倉庫上限";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string COLLECTRESOURCE_GOLDANDFOOD_IS_FOOL = "你的金礦和糧食倉庫已滿，請升級主堡提高倉庫上限";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_INVIATION_SUCCESS = "成功加入研發團";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_INVIATION_FAIL = "參加研發失敗";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_INPUT_INVIATION_CODE = "邀請碼";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_INVIATION_ALLREADY = "已經加過夥伴";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_BUTTONLABEL = "加入研發夥伴";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_BUTTONLABEL_DISABLE = "研發夥伴已滿";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_ENTER_GIFT_CODE = "輸入邀請碼";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_MY_FRIEND = "我的朋友:";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_MY_INVIATION_CODE = "邀請碼";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_MEMBERS = "研發夥伴";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_SUB_MEMBERS = "研發員";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_EDIT = "編輯";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_DONE = "確認";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_GET = "領取";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_RECEIVE = "獲得";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_DELETE = "退出";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_LEAVE = "退出團隊";
    /// <summary>
    /// Rule text. This class does not enforce it.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_DELETE_DENY = "不可移除最後一個研發夥伴";
    /// <summary>
    /// Warning text.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_DELETE_INFO = "放逐後，無法再次讓放逐夥伴加入研發團隊，已經研發的經驗也無法取回，是否繼續？";
    /// <summary>
    /// Single-letter label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_DELETEING = "X";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_LEVY = "研發";
    /// <summary>
    /// The value ends with a trailing space.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_NO_MEMBER = "研發點數取決於盟友在PVP的勝場狀況。當越多夥伴加入你的研發團隊，研發的速度就可以加快！ ";
    /// <summary>
    /// For example, 2 gives "LV 2".
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_LEVEL = "LV {0}";
    /// <summary>
    /// For example, 75 gives "研發進度 75%".
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_GET_HINT = "研發進度 {0}%";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_LEVY_POINT = "研發點數";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_NO_RESEARCH = "請選擇研發項目";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_NOTHINGTOGET = "無法取得研發進度";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_GIVE_UP = "放棄研發";
    /// <summary>
    /// Question.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_GIVE_UP_INFO = "若放棄研發，需要重新選擇研發項目，是否繼續？";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_NO_GOAL = "沒有研發目標";
    /// <summary>
    /// Title.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_SUCCESS_TITLE = "研發成功";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_SUCCESS_INFO = "研發成功，獲得研發物品！";
    /// <summary>
    /// Title.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_FAIL_TITLE = "研發失敗";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_FAIL_INFO = "研發失敗，太遺憾了！再另外選擇新的項目來研發吧！";
    /// <summary>
    /// Title.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_UNDERSHOOT_TITLE = "警告";
    /// <summary>
    /// The 80% figure is literal text.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_UNDERSHOOT_INFO = "研發進度未到達80%";
    /// <summary>
    /// Title.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_TITLE = "請選擇一個研發項目";
    /// <summary>
    /// For example, 2 gives "刷新: 2".
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_REFRESH = "刷新: {0}";
    /// <summary>
    /// Title.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_REFRESH_TITLE = "重試";
    /// <summary>
    /// For example, 50 gives "花費 50 鑽石刷新所有的研發項目".
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_REFRESH_INFO = "花費 {0} 鑽石刷新所有的研發項目";
    /// <summary>
    /// Title.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_RESULT_TITLE = "研發成果";
    /// <summary>
    /// The 100% figure is literal text.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_RESULT_INFO = "研發進度未到達100%，可能導致研發失敗。是否進行領取研發成果？";
    /// <summary>
    /// For example, 30 gives "研發點數： 30".
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_GOAL_POINT = "研發點數： {0}";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_GOAL = "研發目標";
    /// <summary>
    /// Ends with a colon so a time can be appended.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_REFRESH_TIME = "刷新時間:";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_JOIN_INFO_GET_DIAMONDS = "加入別人的研發團隊可獲得鑽石";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_JOIN_INFO_NO_DIAMONDS = "確認是否加入這個研發團隊";
    /// <summary>
    /// For example, 5 gives "今日限量:5".
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_LIMIT_ITEM_NUM = "今日限量:{0}";
    /// <summary>
    /// The tagged span is closed with [-] after a trailing space. For example, 12 gives "每小時生產
    /// [AA0000]12 [-]研發點數."
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_NOT_HELP_POINT = "每小時生產 [AA0000]{0} [-]研發點數.";
    /// <summary>
    /// For example, 12 gives "[AA1111]12 [-]點數/小時".
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_HELP_POINT = "[AA1111]{0} [-]點數/小時";
    /// <summary>
    /// For example, 24 gives "研發助手( 24小時 )".
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_NOT_HELP_NAME = "研發助手( {0}小時 )";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_HELP_NAME = "研發助手";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_RESEARCH_TIME_OUT = "超過期限";
    /// <summary>
    /// For example, 5 gives "5 日".
    /// </summary>
    public static readonly string UI_MAILBOX_LOGIN_DAYS_FORMAT = "{0} 日";
    /// <summary>
    /// The /30 is fixed text inside a closed tag. For example, 12 gives "12 [FF8A00]/30日[-]".
    /// </summary>
    public static readonly string UI_MAILBOX_LOGIN_AddDAY_FORMAT = "{0} [FF8A00]/30日[-]";
    /// <summary>
    /// For example, 3 gives "3日 後重新計算".
    /// </summary>
    public static readonly string UI_MAILBOX_LOGIN_15DAY_LEFT_TO_COMPLITE = "{0}日 後重新計算";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_LOGIN_LAST_DAY_IS_TODAY = "今日截止";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ARMP_POINTS = "研發點數";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_MAILBOX_ARMP_RECEIVE = "獲得";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_Alliance_RESFULLMSG = "你的糧食或金礦已滿，無法從聯盟倉庫進行領取";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_MAILBOX_ALLIANCE_STORAGE_HAS_FULL = "研發點數已滿，暫時無法領取";

    /// <summary>
    /// Three entries, indices 0 to 2. The readonly modifier fixes only the array reference, so its
    /// elements can still be replaced. Index 3 throws IndexOutOfRangeException.
    /// </summary>
    public static readonly string[] OPTION_BindFB = {
                                                "成功",
                                                "這個Facebook帳號已經綁定在別的角色上. 一旦你使用這個帳號登入，目前的遊戲角色會消失並換成另一個Facebook榜定的角色. 是否確認轉換登入帳號",
                                                "不使用Fb登入",
                                            };


    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_ONLINESTORE_TITLE = "訊息";
    /// <summary>
    /// Const buy label. UI_ONLINESTORE_PURCHASE holds the same text as a static readonly field.
    /// </summary>
    public const string UI_ONLINESTORE_BUY = "購買";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_ONLINESTORE_SHOP = "商店";
    /// <summary>
    /// Same text as UI_ONLINESTORE_BUY, declared as static readonly.
    /// </summary>
    public static readonly string UI_ONLINESTORE_PURCHASE = "購買";

    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_ONLINESTORE_EMPTYHINT = "目前沒有商品";
    /// <summary>
    /// Two lines joined by \n.
    /// </summary>
    public static readonly string UI_ONLINESTORE_IAPDISABLED = "對不起，您目前無法進行付費\n請確認您是否可使用IAP功能";

    /// <summary>
    /// Result text.
    /// </summary>
    public static readonly string UI_ONLINESTORE_PURCHASING_SUCCESSFUL = "購買成功";
    /// <summary>
    /// Result text.
    /// </summary>
    public static readonly string UI_ONLINESTORE_PURCHASING_FAILED = "購買失敗";
    /// <summary>
    /// Result text.
    /// </summary>
    public static readonly string UI_ONLINESTORE_PURCHASING_CANCELLED = "取消購買";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_ONLINESTORE_PURCHASEERROR_TITLE = "購買失敗";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_ONLINESTORE_PURCHASEERROR_STATE = "扣款失敗，請再試一次";


    /// <summary>
    /// Ends with a colon so a time can be appended.
    /// </summary>
    public const string UI_ONLINESTORE_COLD_DOWN = "冷卻中:";

    /// <summary>
    /// The remaining time sits inside a closed tag. For example, "2d" gives "…[f99002](剩餘時間
    /// 2d)[-]".
    /// </summary>
    public static readonly string UI_ONLINESTORE_FIVESLOT = "儲值免費獲得一格產兵排程[f99002](剩餘時間 {0})[-]";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_ONLINESTORE_DIAMONDS = "鑽石";

    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_ONLINESTORE_BROWSER_NOT_SUPPORT = "此瀏覽器不支援鑽石購買功能，建議使用IE 或 Google Chrome";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_ONLINESTORE_LOADING = "讀取中";
    /// <summary>
    /// A three-letter currency code, held as text.
    /// </summary>
    public const string CURRENCY_COMMON = "USD";
    /// <summary>
    /// Message.
    /// </summary>
    public const string BUYING_SUCCESS = "購買成功";

    /// <summary>
    /// The first of six ribbon labels, UI_RIBON_KIND_1 to UI_RIBON_KIND_6.
    /// </summary>
    public const string UI_RIBON_KIND_1 = "新品";
    /// <summary>
    /// Ribbon label.
    /// </summary>
    public const string UI_RIBON_KIND_2 = "限時";
    /// <summary>
    /// Ribbon label.
    /// </summary>
    public const string UI_RIBON_KIND_3 = "優惠";
    /// <summary>
    /// Ribbon label.
    /// </summary>
    public const string UI_RIBON_KIND_4 = "限量";
    /// <summary>
    /// Ribbon label.
    /// </summary>
    public const string UI_RIBON_KIND_5 = "贈品";
    /// <summary>
    /// Ribbon label.
    /// </summary>
    public const string UI_RIBON_KIND_6 = "首儲加倍";
    /// <summary>
    /// Original-price label.
    /// </summary>
    public const string UI_ORI_PRIZE = "原價";
    /// <summary>
    /// Sale-price label.
    /// </summary>
    public const string UI_SP_PRIZE = "特價";

    /// <summary>
    /// For example, 3 gives "本日限量:3".
    /// </summary>
    public const string UI_ONLINE_DAILYLIMIT = "本日限量:{0}";
    /// <summary>
    /// For example, 3 gives "限量:3".
    /// </summary>
    public const string UI_ONLINE_LIMIT = "限量:{0}";
    /// <summary>
    /// For example, "X" gives "[fffce1]X[-]".
    /// </summary>
    public const string UI_FUDAI_ITEMNAME = "[fffce1]{0}[-]";
    /// <summary>
    /// For example, 5 gives "[f4e056]x 5[-]".
    /// </summary>
    public const string UI_FUDAI_ITEMDESR = "[f4e056]x {0}[-]";

    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_FUDAI_TITLE1 = "隨機獲得一個物品";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_FUDAI_TITLE2 = "可獲得全部物品";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_FUDAI_TITLE3 = "獲得這些物品";


    /// <summary>
    /// For example, "X" gives "X空間不足，請清出空間後重新登入遊戲".
    /// </summary>
    public const string UI_ONLINESTORE_PATCHMSG = "{0}空間不足，請清出空間後重新登入遊戲";


    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_ONLINESTORE_DEFAULT_DESR = "點擊圖示觀看說明。";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_ONLINESTORE_COUPON_DESR = "輸入禮物碼來領取物品";


    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_OSTORE_FEEDBACK_DESR1 = "恭喜您獲得了";
    /// <summary>
    /// For example, ("A", 2) gives "A x 2".
    /// </summary>
    public const string UI_OSTORE_FEEDBACK_DESR2 = "{0} x {1}";


    /// <summary>
    /// The first of five store tab labels, UI_ONLINESTORE_TAB1 to UI_ONLINESTORE_TAB5.
    /// </summary>
    public const string UI_ONLINESTORE_TAB1 = "熱門";
    /// <summary>
    /// Tab label.
    /// </summary>
    public const string UI_ONLINESTORE_TAB2 = "特殊";
    /// <summary>
    /// Tab label.
    /// </summary>
    public const string UI_ONLINESTORE_TAB3 = "禮盒";
    /// <summary>
    /// Tab label.
    /// </summary>
    public const string UI_ONLINESTORE_TAB4 = "MyCard";
    /// <summary>
    /// Tab label.
    /// </summary>
    public const string UI_ONLINESTORE_TAB5 = "召喚";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_ONLINESTORE_CD = "冷卻時間";

    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_ONLINESTORE_OVER_CAPACITY = "超過倉庫容量";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_ONLINESTORE_STORAGE_FULL = "倉庫已滿";


    /// <summary>
    /// Three numbered paragraphs separated by \n\n, so each is followed by a blank line. The value
    /// ends with a space.
    /// </summary>
    public const string UI_ONLINESTORE_MYCARD_CONTENT = "1.MyCard例行維護時間為每週一上午8時至9時30分，維護時間儲值功能將無法使用。\n\n2.MyCard卡片儲值：請點選「MyCard儲值/小額付費」→點選任易金額後，將轉換畫面→此時再選擇「MyCard卡片儲值」→輸入卡片密碼後完成交易。\n\n3.小額付費：請點選「MyCard儲值/小額付費」→點選任易金額後，將轉換畫面，此時再選擇付費方式進行交易。 ";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_ONLINESTORE_MYCARD_PURCHASE = "MyCard儲值/小額付費";

    public const string UI_COUPON_INPUT = "";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_COUPON_GET = "領取";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_COUPON_CANCEL = "取消";
    /// <summary>
    /// Same text as COUPON_ERROR, declared separately.
    /// </summary>
    public const string COUPON_PASSWORD_ERROR = "無效的號碼";

    /// <summary>
    /// A single currency symbol held as text.
    /// </summary>
    public const string UI_ONLINESTORE_PRICE_SYMBOL = "₩";

    /// <summary>
    /// Message.
    /// </summary>
    public const string COUPON_ERROR = "無效的號碼";
    /// <summary>
    /// Message.
    /// </summary>
    public const string COUPON_HAVE_BEEN_USED = "此號碼已經被使用";
    /// <summary>
    /// English message.
    /// </summary>
    public const string COUPON_FAILURE = "Invalid Numbers";


    /// <summary>
    /// 福袋
    /// </summary>
    public  const string COUPON_ONE = "一次";
    /// <summary>
    /// Label.
    /// </summary>
    public  const string COUPON_TEN = "十次";
    /// <summary>
    /// Label.
    /// </summary>
    public  const string COUPON_SILVER_COIN = "珍藏銀幣";
    /// <summary>
    /// Label.
    /// </summary>
    public  const string COUPON_COPPER_COIN = "紀念銅幣";
    /// <summary>
    /// Label.
    /// </summary>
    public  const string COUPON_LEGEND_GENERAL = "傳說將領";
    /// <summary>
    /// Label.
    /// </summary>
    public  const string COUPON_HIGH_GENERAL = "特級將領";
    /// <summary>
    /// Label.
    /// </summary>
    public  const string COUPON_NORMAL_GENERAL = "精銳將領";
    /// <summary>
    /// Label.
    /// </summary>
    public  const string COUPON_LOW_GENERAL = "英勇將領";
    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public  const string COUPON_TITLE = "[00336D]有機會取得以下內容";
    public  const string COUPON_TITLE_2 = "";
    /// <summary>
    /// For example, "5m" gives "5m 後免費".
    /// </summary>
    public  const string COUPON_FREE_TIME = "{0} 後免費";

    /// <summary>
    /// 召喚
    /// </summary>
    public  const string COUPON_ALICE = "波賽頓";
    /// <summary>
    /// Label.
    /// </summary>
    public  const string COUPON_ACHILLES = "阿基里斯";

    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_ONLINESTORE_FB_TITLE = "權益提醒";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_ONLINESTORE_FB_DESCP = "為了確保您的權益，請在購買此商品前，先進行 facebook帳號綁定，以方便您在不同裝置上都可用facebook帳號登入相同的角色，享有此商品的功能。";


    /// <summary>
    /// 將領
    /// </summary>
    public const string UI_GENERALDEFEND_DEFEND = "駐守";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERALDEFEND_REST = "休息";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERALDEFEND_TITLE = "駐守將領";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERALDEFEND_SKILL_TITLE = "技能";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERALDEFEND_HP_ICON = "HP";
    /// <summary>
    /// For example, 5 gives "(+5)".
    /// </summary>
    public const string UI_GENERALDEFEND_PLUS_FORMAT = "(+{0})";
    /// <summary>
    /// For example, 3 gives "Lv 3".
    /// </summary>
    public const string UI_GENERALDEFEND_LV_FORMAT = "Lv {0}";
    /// <summary>
    /// A run of question marks with no placeholders.
    /// </summary>
    public const string UI_GENERALDEFEND_NONE_SKILL = "??????????";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_GENERALDEFEND_MSG_TITLE = "替換將領";
    /// <summary>
    /// Question.
    /// </summary>
    public const string UI_GENERALDEFEND_MSG_DESP = "該將領為出戰狀態，是否要更換為駐守將領?";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERALDEFEND_RANGE = "距離";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERALDEFEND_HIT = "攻擊數";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_TITLE = "將領";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_TAB_TITLE_INFO = "資訊";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_TAB_TITLE_UPGRADE = "進化";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_TAB_TITLE_TOUGHEN = "強化";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_ENERGY = "將領士氣";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_AWOKEN = "覺醒";
    /// <summary>
    /// Question.
    /// </summary>
    public const string UI_GENERAL_ADDMORALE = "是否要回滿將領士氣?";
    /// <summary>
    /// Question.
    /// </summary>
    public const string UI_GENERAL_ADDMORALEONETIMES = "將領士氣不足，無法派出將領，是否要回復一點將領士氣並派出?";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_GENERAL_ADDMORALEFAIL = "鑽石不足以回復將領士氣";
    /// <summary>
    /// The size sits inside a closed tag. For example, 60 gives "是否擴張將領背包至[f00000]60[-]格？".
    /// </summary>
    public const string UI_GENERAL_ADDBAG = "是否擴張將領背包至[f00000]{0}[-]格？";
    /// <summary>
    /// No space. For example, 3 gives "Lv3". The next field adds a space.
    /// </summary>
    public const string UI_GENERAL_LV_FORMAT = "Lv{0}";
    /// <summary>
    /// With a space. For example, 3 gives "Lv 3".
    /// </summary>
    public const string UI_GENERAL_LV_FORMAT2 = "Lv {0}";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_MAX_LV = "Max";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_HP = "HP";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_RANGE = "距離";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_HIT = "攻擊數";
    /// <summary>
    /// For example, 9 gives ":9".
    /// </summary>
    public const string UI_GENERAL_ATTRIBUTE_FORMAT = ":{0}";
    /// <summary>
    /// For example, 5 gives "Lv5 ???".
    /// </summary>
    public const string UI_GENERAL_SKILL_UNKNOW1 = "Lv{0} ???";
    /// <summary>
    /// For example, ("X", 2) gives "X Lv2".
    /// </summary>
    public const string UI_GENERAL_ATK_INFO = "{0} Lv{1}";
    /// <summary>
    /// A run of full-width dashes.
    /// </summary>
    public const string UI_GENERAL_SKILL_UNKNOW2 = "－－－－－－－";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_RANDOM_GENERAL = "隨機進化成一種";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_MATERIAL = "素材";
    /// <summary>
    /// For example, 10 gives "注意:Lv.10開啟的技能會保留，…".
    /// </summary>
    public const string UI_GENERAL_SKILL_NOTES = "注意:Lv.{0}開啟的技能會保留，Lv1天生的技能會變化";
    /// <summary>
    /// Note.
    /// </summary>
    public const string UI_GENERAL_UPGRADE_NOTES = "注意：進化無法獲得技能";
    /// <summary>
    /// Same text as UI_GENERAL_COMMON_NOTE_TOUGHT.
    /// </summary>
    public const string UI_GENERAL_TOUGHEN_NOTES = "注意：強化無法獲得技能";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_SELL = "販賣將領";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_GARRISON = "駐守將領";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_FIGHT = "出戰將領";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_GENERAL_NO_ATK_NONE = "沒有出戰將領";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_GENERAL_NO_DEF_SKILL_NONE = "沒有技能";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_BTN_GARRISON = "駐守";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_BTN_FIGHT = "出戰";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_BTN_REST = "休息";
    /// <summary>
    /// For example, 50 gives "最大 Lv.50".
    /// </summary>
    public const string UI_GENERAL_MIXTURE_BASE_MAXLV = "最大 Lv.{0}";
    /// <summary>
    /// For example, 120 gives "下一個等級 120".
    /// </summary>
    public const string UI_GENERAL_MIXTURE_BASE_NEXT_EXP = "下一個等級 {0}";
    public const string UI_GENERAL_REPLACE = "人數已滿！請選擇要取代的將領！!";//要更換將領用
    /// <summary>
    /// Question.
    /// </summary>
    public const string UI_GENERAL_UPGRADE_NOT_ENOUGH_GOLD = "金礦不足，是否使用鑽石完成進化";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_GENERAL_UPGRADE_NOT_ENOUGH_DIAMOND = "鑽石不足";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_GENERAL_LOT_EXP = "為經驗值將領.";
    /// <summary>
    /// For example, 4 gives "Lv.4".
    /// </summary>
    public const string UI_GENERAL_FORMAT_LV = "Lv.{0}";
    /// <summary>
    /// For example, 10 gives "等級達10級時才會開啟".
    /// </summary>
    public const string UI_GENERAL_LV_NO_SKILL = "等級達{0}級時才會開啟";
    /// <summary>
    /// For example, 2 gives "[FF0000](+2)[-]".
    /// </summary>
    public const string UI_GENERAL_AWOKEN_NUM_FORMAT = "[FF0000](+{0})[-]";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_AUTOMATIC = "自動放置";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_SHOP = "商店";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_GENERAL_SELECT_GENERAL_PLZ = "請選擇將領";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_SKILLLAUNCH_ONLAUNCH = "技能快捷設定";


    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GENERAL_EXP_TITLE = "經驗值";
    /// <summary>
    /// Same text as UI_GENERAL_GARRISON.
    /// </summary>
    public const string UI_GENERAL_NO_DEF_GENERAL = "駐守將領";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_GENERAL_MIXTURE_LVMAX = "此將領等級已滿等無法進行強化";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_GENERAL_UPGRADE_NONEFUNCTION = "此將領無法進化";
    /// <summary>
    /// Question.
    /// </summary>
    public const string UI_GENERAL_CONTINUE = "含有黃冠的將領，是否要繼續?";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_GENERAL_UPGRADE_MATERAIL_MESSAGE = "此將領為出戰或駐守狀態，無法進行進化";
    /// <summary>
    /// For example, 30 gives "將領需達30級才能進化".
    /// </summary>
    public const string UI_GENERAL_UPGRADE_REQUIRE = "將領需達{0}級才能進化";
    /// <summary>
    /// Tagged and closed.
    /// </summary>
    public const string UI_GENERAL_SKILL_TARGET_GENERAL = "[E58722](對將領)[-]";
    /// <summary>
    /// Tagged and closed.
    /// </summary>
    public const string UI_GENERAL_SKILL_TARGET_TROOP = "[E58722](對部隊)[-]";
    /// <summary>
    /// Same text as UI_GENERAL_COMMON_SELL_GOLD_IS_FULL.
    /// </summary>
    public const string UI_GENERAL_SELL_GOLD_IS_FULL = "你的金礦已滿，無法販售將領";
    public const string UI_GENERAL_SKILL_LOCK = "[E58722](未解鎖)[-]";//未解鎖

    public const string UI_GENERAL_COMMON_TITLE_SELL = "販賣將領";//售出
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_GENERAL_COMMON_TITLE_SKILL = "技能轉移";
    public const string UI_GENERAL_COMMON_TITLE_MATERIAL = "素材";//素材
    /// <summary>
    /// Same text as UI_GENERAL_TOUGHEN_NOTES.
    /// </summary>
    public const string UI_GENERAL_COMMON_NOTE_TOUGHT = "注意：強化無法獲得技能";
    /// <summary>
    /// Same text as UI_GENERAL_UPGRADE_NOTES.
    /// </summary>
    public const string UI_GENERAL_COMMON_NOTE_EVOLUTION = "注意：進化無法獲得技能";
    /// <summary>
    /// Note.
    /// </summary>
    public const string UI_GENERAL_COMMON_NOTE_MATERIAL = "注意：作為素材的將領將會消失";
    public const string UI_GENERAL_COMMON_NO_SKILL = "沒有技能";//無技能
    /// <summary>
    /// For example, (2, 5) gives "確認(2/5)".
    /// </summary>
    public const string UI_GENERAL_COMMON_OK_BTN = "確認({0}/{1})";//確認按鈕
    public const string UI_GENERAL_COMMON_NOT_RETAIN_SKILL = "不保留的技能";//不保留的技能
    /// <summary>
    /// For example, "X" gives "X的技能".
    /// </summary>
    public const string UI_GENERAL_COMMON_SKILL = "{0}的技能";//skill
    public const string UI_GENERAL_COMMON_NEW = "新增";//new
    public const string UI_GENERAL_COMMON_SELL_GOLD_IS_FULL = "你的金礦已滿，無法販售將領";//金礦滿
    public const string UI_GENERAL_COMMON_SELL_CONFIRM = "你確定要販售特級將領嗎?";//販賣提醒
    public const string UI_GENERAL_COMMON_SELL_GOLD_COMING_FULL = "販賣獲得的金礦會超出主堡的金礦最大存量，確定要販賣嗎?";//販賣訊息
    public const string UI_GENERAL_COMMON_SELL_GOLD_COMING_FULL_OVER = "超過";//超出
    /// <summary>
    /// For example, 200 gives "經驗值:200".
    /// </summary>
    public const string UI_GENERAL_COMMON_TRANSSKILL_EXP = "經驗值:{0}";
    /// <summary>
    /// For example, 4 gives "技能數量超過4格".
    /// </summary>
    public const string UI_GENERAL_COMMON_TRANSSKILL_OVERSKILL = "技能數量超過{0}格";//超出技能欄位
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_GENERAL_COMMON_NO_ITEM = "沒有符合條件的將領";
    /// <summary>
    /// For example, 2 gives "(+2)". This is the untagged form of UI_GENERAL_AWOKEN_NUM_FORMAT.
    /// </summary>
    public const string UI_GENERAL_COMMON_AWOKEN_NUM_FORMAT = "(+{0})";
    /// <summary>
    /// Tagged and closed.
    /// </summary>
    public const string UI_GENERAL_COMMON_SKILL_TARGET_GENERAL = "[FF0000](對將領)[-]";
    /// <summary>
    /// Tagged and closed.
    /// </summary>
    public const string UI_GENERAL_COMMON_SKILL_TARGET_TROOP = "[FF0000](對部隊)[-]";

    /// <summary>
    /// 公會
    /// </summary>
    public static string[] UI_Guild_LeftSide_NoGuild = { "創建公會","搜尋公會" };
    /// <summary>
    /// Four labels, indices 0 to 3. The member count inside the second label is fixed text. The
    /// array is writable static, so both the reference and its elements can change.
    /// </summary>
    public static string[] UI_Guild_LeftSide_Boss = { "公會訊息", "公會成員（50）","入會請求","公會簡介" };
    /// <summary>
    /// Three labels, indices 0 to 2.
    /// </summary>
    public static string[] UI_Guild_LeftSide_Rank = { "積分", "公會等級", "人數" };
    /// <summary>
    /// Two labels that match the first two of UI_Guild_LeftSide_Boss in value.
    /// </summary>
    public static string[] UI_Guild_LeftSide_Member = { "公會訊息", "公會成員（50）"};
    /// <summary>
    /// One label, so index 0 is the only valid index.
    /// </summary>
    public static string[] UI_Guild_LeftSide_Skill = { "主動技能"};
    /// <summary>
    /// Two labels, indices 0 and 1.
    /// </summary>
    public static string[] UI_Guild_LeftSide_Activity = { "鍊金龍魂", "史詩之戰"};
    /// <summary>
    /// For example, "X" gives "是否要剔除 X?".
    /// </summary>
    public const string UI_Guild_Member_CheckRemove = "是否要剔除 {0}?";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_Guild_CreateGuild_CheckName = "名稱檢查";

    //Text
    public const string UI_Guild_Guild = "公會";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Guild_CreateGuild = "建立公會";
    /// <summary>
    /// The leading full-width asterisk is part of the value.
    /// </summary>
    public const string UI_Guild_CreateGuild_EnterName = "＊輸入公會名";
    /// <summary>
    /// The leading full-width asterisk is part of the value.
    /// </summary>
    public const string UI_Guild_CreateGuild_EnterIntro = "＊輸入公會簡介";
    /// <summary>
    /// Ends with a colon.
    /// </summary>
    public const string UI_Guild_CreateGuild_Condition = "創立公會條件 :";

    /// <summary>
    /// For example, 10 gives "≧10".
    /// </summary>
    public const string UI_Guild_CG_Need_Lv = "≧{0}";
    /// <summary>
    /// For example, 500 gives "x500".
    /// </summary>
    public const string UI_Guild_CG_Need_Res = "x{0}";

    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_Guild_CreateGuild_Lv = "等級不足";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_Guild_CreateGuild_Food = "糧食不足";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_Guild_CreateGuild_Stone = "金礦不足";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_Guild_CreateGuild_Gold = "鑽石不足";


    /// <summary>
    /// Same text as UI_Guild_SelectGuildError_103, declared separately.
    /// </summary>
    public const string UI_Guild_CreateGuildError_104 = "此名稱已經被使用";
    /// <summary>
    /// The five-character limit is literal text, not enforced here.
    /// </summary>
    public const string UI_Guild_CreateGuildError_Name = "名稱不能超過5個字";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_Guild_CreateGuildError_5 = "你已經加入一個公會";

    /// <summary>
    /// Same text as UI_Guild_CreateGuildError_104.
    /// </summary>
    public const string UI_Guild_SelectGuildError_103 = "此名稱已經被使用";

    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_Guild_CreateGuildError_151 = "對方有公會.";

    /// <summary>
    /// Prompt.
    /// </summary>
    public const string UI_Guild_SearchGuild_Input = "輸入公會名";
    /// <summary>
    /// For example, 20 gives "20 成員".
    /// </summary>
    public const string UI_Guild_SearchGuild_People = "{0} 成員";

    /// <summary>
    /// Question.
    /// </summary>
    public const string UI_Guild_DemiseCheck = "確認要將權力的寶座交給他人?";

    /// <summary>
    /// Question.
    /// </summary>
    public const string UI_Guild_QuitCheck = "解散公會，您所屬的龍魂將化為零，並且無法使用公會技能，確認要解散公會?";

    /// <summary>
    /// Ends with a space so an ID can be appended.
    /// </summary>
    public const string INVITATIONCODE = "ID : ";

    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_Guild_Title_Board = "留言板";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_Guild_Title_Skill = "技能";
    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public const string UI_Guild_Title_Activity = "[c80000]活動";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_Guild_Title_Rank = "排行榜";
    /// <summary>
    /// An int constant, not a string. As a const, its value is compiled into each reading call
    /// site.
    /// </summary>
    public const int UI_Guild_Msg_CD = 30;
    /// <summary>
    /// Another int const. Changing it requires recompiling any code that reads it.
    /// </summary>
    public const int UI_Guild_Member_Offline = 60;
    //Text

    public const string UI_Guild_GuildFull = "此公會已滿";

    /// <summary>
    /// Same text as UI_Guild_GuildFull.
    /// </summary>
    public const string UI_Guild_JoinFull = "此公會已滿";


    //Text
    public const string UI_Guild_GuildTitle = "公會訊息";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_Guild_NoGuild = "查無此公會";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Guild_JoinGuild = "入會請求";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Guild_AddGuild_Apply = "申請";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Guild_AddGuild_Cancel = "取消";
    /// <summary>
    /// Question.
    /// </summary>
    public const string UI_Guild_AddGuild_ConfirmCancel = "拒絕放棄此申請？";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_Guild_AddGuild_ApplyFull = "申請太多啦!";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Guild_IntroTitle = "招生簡介";
    /// <summary>
    /// For example, 12 gives "成員 (12)".
    /// </summary>
    public const string UI_Guild_MemberCount = "成員 ({0})";
    /// <summary>
    /// For example, 3 gives "請求 (3)".
    /// </summary>
    public const string UI_Guild_JoinCount = "請求 ({0})";
    /// <summary>
    /// For example, 30 gives "請等候30秒再留言".
    /// </summary>
    public const string UI_Guild_MsgCooldown = "請等候{0}秒再留言";
    /// <summary>
    /// Question.
    /// </summary>
    public const string UI_Guild_CheckLeave = "退出公會，您所屬的龍魂將化為零，並且無法使用公會技能，是否確認退出公會？";
    /// <summary>
    /// Question.
    /// </summary>
    public const string UI_Guild_CheckNorAccess = "確認剔除這個會員??";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Guild_Member_Challenge = "切搓";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Guild_Member_Leave = "離開";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Guild_Member_Demise = "退位";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Guild_Member_Quit = "退出";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Guild_Member_Remove = "刪除";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Guild_Member_Complete = "完成";
    /// <summary>
    /// For example, 40 gives ": 40".
    /// </summary>
    public const string UI_Guild_Member_Offer = ": {0}";
    /// <summary>
    /// Three unpadded numbers. For example, (2, 5, 7) gives "離線 : 2d 5h 7m".
    /// </summary>
    public const string UI_Guild_Member_OffLine = "離線 : {0}d {1}h {2}m";



    /// <summary>
    /// The same placeholder text appears under four names, each separate.
    /// </summary>
    public const string UI_Guild_Input_Ann_Intro = "輸入文字";

    //Text
    public const string UI_Guild_Input_C_Intro = "輸入文字";
    /// <summary>
    /// The same text as UI_Guild_Input_C_Intro.
    /// </summary>
    public const string UI_Guild_Input_C_Name = "輸入文字";

    /// <summary>
    /// The same text again.
    /// </summary>
    public const string UI_Guild_Input_Msg = "輸入文字";

    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_Guild_Skill_Error = "公會技能升級失敗";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_Guild_Skill_Error_NoSoul = "龍魂不足";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_Guild_Act_Error = "公會活動訊息";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_Guild_Act_Error_NoStone = "金礦不足";

    /// <summary>
    /// Two lines. The time goes on the second line.
    /// </summary>
    public const string UI_Guild_FORMAT_TIME = "升級剩餘時間:\n{0}";
    /// <summary>
    /// Parenthesised note.
    /// </summary>
    public const string UI_Guild_ActNotOpen = "(活動尚未開啟)";
    /// <summary>
    /// Default bulletin text.
    /// </summary>
    public const string UI_Guild_Ann_BulletinDefault = "歡迎加入本公會";

    /// <summary>
    /// For example, 3 gives "公會等級需求 : [ffff59]3[-]".
    /// </summary>
    public const string UI_GSkill_Level_Requirement = "公會等級需求 : [ffff59]{0}[-]";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GSkill_Info = "技能資訊:";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_GSkill_General_Invalid = "此技能對將領無效";
    /// <summary>
    /// The percent sign is full-width and literal. For example, 50 gives "此技能對將領效果-50％".
    /// </summary>
    public const string UI_GSkill_General_Effect = "此技能對將領效果-{0}％";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GActivity_Instruction = "活動說明";
    /// <summary>
    /// For example, "A" gives "活動條件-A".
    /// </summary>
    public const string UI_GActivity_Title = "活動條件-{0}";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GActivity_Start = "開始";

    /// <summary>
    /// Has a leading space. For example, 5 gives " ≧ 5".
    /// </summary>
    public const string UI_GActivity_Lv = " ≧ {0}";
    /// <summary>
    /// Same value as UI_GActivity_Lv, declared separately.
    /// </summary>
    public const string UI_GActivity_Contribution = " ≧ {0}";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GActivity_AlchemySingle = "投入金礦：";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GActivity_AlchemyFull = "一次投滿金礦";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_GActivity_NotQualified = "公會等級或者玩家龍等級不足";

    /// <summary>
    /// For example, 2 gives "等級：2".
    /// </summary>
    public const string UI_GSkill_Level = "等級：{0}";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GSkill_Upgrade = "注入";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_SoulAlchemy = "龍魂鍊金";
    /// <summary>
    /// For example, 800 gives "是否一次補滿金，共需 800 金礦".
    /// </summary>
    public const string UI_SoulAlchemy_Fill = "是否一次補滿金，共需 {0} 金礦";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_SoulAlchemy_Click = "按我";
    /// <summary>
    /// For example, 5 gives "[FF0000]5[-]".
    /// </summary>
    public const string UI_SoulAlchemy_GetAllShareAward = "[FF0000]{0}[-]";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_SoulAlchemy_AlchemyGift = "恭喜獲得鍊金龍魂";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_SoulAlchemy_AlchemySharedGift = "恭喜獲得其他會員分享的龍魂";
    /// <summary>
    /// Same text as UPGRADEMODE_ERROR_DIAMONDS.
    /// </summary>
    public const string UI_SoulAlchemy_AlchemyIC = "金礦不足，是否使用鑽石購買金礦?";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_GuildSystem_Name = "系統訊息";
    /// <summary>
    /// Two names. For example, ("A", "B") gives "前會長 - A 將位置讓給了 B".
    /// </summary>
    public const string UI_GuildSystem_Demise = "前會長 - {0} 將位置讓給了 {1}";

    //裝備
    public const string UI_Equipment_Title = "裝備";
    /// <summary>
    /// Message.
    /// </summary>
    public const string HAVE_NO_EQUIPMENT = "沒有適合此部隊的裝備";
    /// <summary>
    /// The limit of two is literal text.
    /// </summary>
    public const string UI_EQUIPMENT_TWO_EQI_MSG = "你已經裝備2個物品,請移除其中一個.";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Equipment_TakeOff = "卸下";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Equipment_Set = "裝上";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Equipment_Change = "更換";

    /// <summary>
    /// The percent sign sits outside the braces, so it is literal and does not scale the value. For
    /// example, 15 gives "傷害 + 15%".
    /// </summary>
    public const string UI_Equipment_PlusDmg = "傷害 + {0}%";
    /// <summary>
    /// {0:0.0} rounds to one decimal place. For example, 12.34 gives "傷害 + 12.3%".
    /// </summary>
    public const string UI_Equipment_PlusDmg2 = "傷害 + {0:0.0}%";
    /// <summary>
    /// For example, 8 gives "血量 + 8%".
    /// </summary>
    public const string UI_Equipment_PlusHp = "血量 + {0}%";
    /// <summary>
    /// Has a leading space. For example, 4 gives " + 4".
    /// </summary>
    public const string UI_Equipment_PlusArmor = " + {0}";

    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_EQUIPMENT_NONEQUIP_TITLE_MSG = "按下『裝上』按鈕來使用裝備.";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_EQUIPMENT_NONEQUIP_MSG = "請搜集更多裝備!";

    /// <summary>
    ///  合成
    /// </summary>
    public const string UI_MERGE_TITLE = "合成";
    //合成
    public const string UI_MERGE_HAVE_NO_DEBRIS = "目前沒有適合的碎片可使用";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_MERGE_REMINDER_TITLE = "提示";
    /// <summary>
    /// For example, (300, "X") gives "你將消耗 [FF0000]300 金礦[-] 和一些物品來合成 [FF0000]X[-]. ", then a new
    /// line and the question.
    /// </summary>
    public const string UI_MERGE_REMINDER_CONTENT = "你將消耗 [FF0000]{0} 金礦[-] 和一些物品來合成 [FF0000]{1}[-]. \n是否確定?";

    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public const string UI_MERGE_NON_SELT_DEBRIS = "[423A3E]請選擇一種碎片.";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_MERGE_NOT_ENOUGH_MATERIAL = "素材不足";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_MERGE_CHOOSE_FRAGMENT = "選擇碎片";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_MERGE_SUCCESS = "合成成功";
    /// <summary>
    /// A tag followed by a plus sign, with no closing [-].
    /// </summary>
    public const string UI_MERGE_DEBRIS_PLUS = "[FF2626]+";
    /// <summary>
    /// The second argument is printed first. For example, Format(this, 5, 2) gives "2/5".
    /// </summary>
    public const string UI_MERGE_ITEM_NUMS = "{1}/{0}";
    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public const string UI_MERGE_BI_NAME = "[423A3E]{0}";
    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public const string UI_MERGE_BI_PLUSAT = "[423A3E]{0}";
    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public const string UI_MERGE_BI_DESR = "[423A3E]{0}";
    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public const string UI_MERGE_MI_NAME = "[42393D]{0}";

    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public const string UI_MERGE_RI_NAME = "[0033CC]{0}";
    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public const string UI_MERGE_RI_PLUSAT = "[0033CC]{0}";
    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public const string UI_MERGE_RI_DESR = "[0033CC]{0}";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_MERGE_SUMMOM_FALSE = "物品不足";
    /// <summary>
    /// Same text as UI_INVENTORY_HAVEENOUGH_DEBRIS, minus the period.
    /// </summary>
    public const string UI_MERGE_REMINDER_FALSE = "碎片不足";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_MERGE_SUMMOM_SELECT_FALSE = "請選擇一個目標";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_MERGE_MATERIALDESR = "合成材料";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public const string UI_MERGE_SOURCEFROM = "{0}";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_BACKHOME_RANK = "排行榜";

    /// <summary>
    /// 關卡內容
    /// </summary>
    public const string UI_CHAPTER_STATE = "（解鎖條件）";
    /// <summary>
    /// Spaced characters with a trailing space.
    /// </summary>
    public const string UI_TeamUp = "本 日 戰 役 ";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_TeamUpElse = "過往戰役";
    /// <summary>
    /// Trailing space. For example, 3 gives "第3日 ".
    /// </summary>
    public const string UI_TEAMUP_PRE = "第{0}日 ";

    /// <summary>
    /// Sort label.
    /// </summary>
    public const string UI_SORTREPLAYTYPE1 = "依關卡排序";
    /// <summary>
    /// Sort label.
    /// </summary>
    public const string UI_SORTREPLAYTYPE2 = "依時間排序";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_BOXUSINGTIME = "耗費時間";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_BOXKILLTROOP = "部隊擊殺";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_BOXDESTOYBUILDING = "摧毀建築";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_SEE_REPLAY = "觀看回播";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_CLOSE_REPLAY = "關閉";

    /// <summary>
    /// Question.
    /// </summary>
    public const string UI_ADD_GUILD_STORY_CHALLENGE_TIMES = "是否需要重置「挑戰次數」？";
    /// <summary>
    /// For example, "X" gives "X 正在在挑戰，請等待".
    /// </summary>
    public const string UI_IS_ALREAYDY_PLAYING = "{0} 正在在挑戰，請等待";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_CHALLENGE_TREASURE = "挑戰獎勵";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_CHALLENGE_GET = "達成";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_CHALLENGE_TREASURE_STATE = "可抽選一品項：";

    /// <summary>
    /// For example, 2 gives "可抽 2 次".
    /// </summary>
    public const string UI_CHALLENGE_TREASURE_GETCARDTIMES = "可抽 {0} 次";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_CHALLENGE_TREASURE_OK = "OK";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_CHALLENGE_TREASURE_ERROR_DRAW = "抽獎次數不足";
    /// <summary>
    /// For example, 3 gives "X3".
    /// </summary>
    public const string UI_CHALLENGE_TREASURE_X = "X{0}";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_CHALLENGE_TIMES = "本日剩餘挑戰次數";

    /// <summary>
    /// Ends with a colon.
    /// </summary>
    public const string UI_CHALLENGE_STORY_POINT = "全體故事點數 :";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_CHALLENGE_ALREADY_GET = "已取得";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_CHALLENGE_LIMIT = "重置次數已達限制";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_CHALLENGE_STORYLIMIT = "故事點數不足";

    /// <summary>
    /// 戰鬥結束多功能提示
    /// </summary>
    public const string UI_BATTLEFINISHHINT_DONTWORRY = "不要擔心";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_BATTLEFINISHHINT_TITLE = "增強能力的提示";
    /// <summary>
    /// Hint title.
    /// </summary>
    public const string UI_BATTLEFINISHHINT_BUILDBARRACKS_TITLE = "建設哨站";
    /// <summary>
    /// Hint body.
    /// </summary>
    public const string UI_BATTLEFINISHHINT_BUILDBARRACKS_CONTENT = "能增加戰鬥中可以派兵的數量";
    /// <summary>
    /// Hint title.
    /// </summary>
    public const string UI_BATTLEFINISHHINT_UPGRADETROOPS_TITLE = "升級部隊";
    /// <summary>
    /// Hint body.
    /// </summary>
    public const string UI_BATTLEFINISHHINT_UPGRADETROOPS_CONTENT = "可以使部隊更強壯";


    /// <summary>
    /// 折扣
    /// </summary>
    public const string UI_Discount_String = "折扣";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Discount_ShortenTime = "縮短時間";
    /// <summary>
    /// For example, 20 gives "(20%off)", where the percent sign is literal.
    /// </summary>
    public const string UI_Discount_Off_String = "({0}%off)";
    /// <summary>
    /// For example, 10 gives "+10%".
    /// </summary>
    public const string UI_Discount_UpRate = "+{0}%";
    /// <summary>
    /// For example, 10 gives "10%".
    /// </summary>
    public const string UI_Discount_Rate = "{0}%";

    /// <summary>
    /// 聊天室
    /// </summary>
    //聊天室 - 訊息提示
    public const string UI_Chat_CDStr = "        請等待 {0}秒";
    /// <summary>
    /// For example, "X" gives "X 不足".
    /// </summary>
    public const string UI_Chat_NoItem = "{0} 不足";
    /// <summary>
    /// Tab label.
    /// </summary>
    public const string UI_Chat_Tab01 = "世界";
    /// <summary>
    /// Tab label.
    /// </summary>
    public const string UI_Chat_Tab02 = "公會";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Chat_ViewCity = "參觀城市";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Chat_ViewGuild = "參觀公會";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Chat_GuildApply = "申請加入";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_Chat_UseColorBoard = "使用有色底版";
    /// <summary>
    /// English label.
    /// </summary>
    public const string UI_Chat_EnChannelOnly = "English Only";
    /// <summary>
    /// Title.
    /// </summary>
    public const string UI_Chat_ChannelChgTitle = "選擇頻道";

    /// <summary>
    /// Same text as UI_MAILBOX_ALLIANCE_BUTTONLABEL.
    /// </summary>
    public const string UI_Chat_Partner = "加入研發夥伴";

    /// <summary>
    /// 升級提示彈板
    /// </summary>
    public const string UI_HELPER_TITLE = "龍等級達到 {0}";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_HELPER_TITLE_DESCRIPTION = "恭喜！開啟了下列項目，記得去科技樹解鎖喔！";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_HELPER_TECH = "科技";
    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_HELPER_TECH_DESCRIPTION = "解鎖";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_HELPER_UP = "升級";
    /// <summary>
    /// Two counts, each in a closed tag. For example, (3, 2) gives "建築 [f00000]3[-]種 和 部隊
    /// [f00000]2[-]種，可以升級了!".
    /// </summary>
    public const string UI_HELPER_UP_DESCRIPTION = "建築 [f00000]{0}[-]種 和 部隊 [f00000]{1}[-]種，可以升級了!";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_HELPER_BUILD = "建築";
    /// <summary>
    /// For example, 5 gives "增加 [f00000]5[-] 格可使用的道路!".
    /// </summary>
    public const string UI_HELPER_BUILD_DESCRIPTION = "增加 [f00000]{0}[-] 格可使用的道路!";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_HELPER_SYSTEM = "功能";

    /// <summary>
    /// Label.
    /// </summary>
    public const string UI_HELPER_TASK = "任務";

    /// <summary>
    /// 相剋圖
    /// </summary>
    public const string UI_Btn_Allelopathy = "相剋圖";
    /// <summary>
    /// Same text as UI_Btn_Allelopathy.
    /// </summary>
    public const string UI_BIG_Label_title = "相剋圖";
    /// <summary>
    /// Ends with a trailing space.
    /// </summary>
    public const string BIG_Label_word = "戰鬥時要注意相剋問題，只要好好利用兵種相剋就可以輕鬆的打贏敵人喔！ ";
    /// <summary>
    /// Shop
    /// </summary>
    public const string UI_BattleMutual_ShopTitle = "購買暫時提升出兵值";
    /// <summary>
    /// Message.
    /// </summary>
    public const string UI_BattleMutual_NoMoney = "鑽石不夠";

    /// <summary>
    /// Label.
    /// </summary>
    public const string TrojanWar_SpeedUp = "加速";

    /// <summary>
    /// The 8 is literal text.
    /// </summary>
    public const string UI_EVENTMENU_RANK_OVER8HR = "最後8小時";
    /// <summary>
    /// Bare placeholder.
    /// </summary>
    public const string UI_EVENTMENU_RANK_TIME = "{0}";

    /// <summary>
    /// Writable static, so it can be reassigned at run time.
    /// </summary>
    public static string UI_GACHA_GOLD_ERROR = "鑽石不足";
    /// <summary>
    /// Writable static message.
    /// </summary>
    public static string UI_GACHA_FEATHER_ERROR = "沒有足夠的召喚羽毛";
    /// <summary>
    /// Writable static message.
    /// </summary>
    public static string UI_GACHA_BAG_SPACE_ERROR = "沒有足夠的將領背包";
    /// <summary>
    /// English result text.
    /// </summary>
    public const string TrojanWar_Result_Fail = "Lose";

    /// <summary>
    /// Ten entries, so n wins maps to index n − 1. For example, 3 wins uses index 2. Index 10 or
    /// more throws IndexOutOfRangeException, and the writable static array can be reassigned or
    /// edited.
    /// </summary>
    public static string[] TrojanWar_Count_WinTimes = {
                                                "一連勝",
                                                "二連勝",
                                                "三連勝",
                                                "四連勝",
                                                "五連勝",
                                                "六連勝",
                                                "七連勝",
                                                "八連勝",
                                                "九連勝",
                                                "十連勝",
                                            };

    /// <summary>
    /// 儲值送禮
    /// </summary>
    public static readonly string UI_PAID_GIFT_TITLE = "儲值送禮";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_PAID_GIFT_DESCP = "現在儲值就送將領和道具！";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_PAID_BTN = "儲值";





    /// <summary>
    /// 兌換所
    /// </summary>
    public static readonly string UI_EVENTSHOP_SHOP = "兌換所";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_EVENTSHOP_TEAM = "隊伍";
    /// <summary>
    /// For example, "10m" gives "出現限時商品！[f00000](餘10m)[-]".
    /// </summary>
    public static readonly string UI_EVENTSHOP_LIMIT_FORMAT = "出現限時商品！[f00000](餘{0})[-]";

    /// <summary>
    /// Three hints, indices 0 to 2. The elements stay writable because readonly covers only the
    /// reference.
    /// </summary>
    public static readonly string[] UI_EVENTSHOP_HINT = {
                                                "每次有不一樣的商品！",
                                                "有時會有限時商品！要常來逛逛喔～",
                                                "商品只能透過古代硬幣兌換喔！古代硬幣可以透過天梯戰獲得！",
                                            };

    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_EVENTSHOP_NO_ENOUGH_COIN = "古代硬幣數量不夠，無法進行兌換";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_EVENTSHOP_ENOUGH_COIN = "兌換成功";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_EVENTSHOP_GET = "兌換";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_EVENTSHOP_GET_LIMIT = "兌換完畢";

    /// <summary>
    /// Row label. It matches UI_EVENTMENU_TEAM_FRONT_ROW_TITLE in value.
    /// </summary>
    public static readonly string UI_EVENTSHOP_FRONT_ROW = "前排";
    /// <summary>
    /// Row label.
    /// </summary>
    public static readonly string UI_EVENTSHOP_MIDDLE_ROW = "中排";
    /// <summary>
    /// Row label.
    /// </summary>
    public static readonly string UI_EVENTSHOP_BACK_ROW = "後排";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_EVENTSHOP_NO_CHOOSE = "不選擇";
    /// <summary>
    /// Two spaces before LV. For example, ("X", 3) gives "X  LV：[00569D]3[-]".
    /// </summary>
    public static readonly string UI_EVENTSHOP_SOLDIER_NAME_FORMAT = "{0}  LV：[00569D]{1}[-]";

    /// <summary>
    /// 王者競技場
    /// </summary>
    public static readonly string UI_EVENTMENU_NEXT_RESET_TIME_FORMAT = "離結算成績還剩[ff0000]{0}[-]";

    /// <summary>
    /// Note.
    /// </summary>
    public static readonly string UI_EVENTMENU_TROJAN_TEAM_NOTE = "陣型是很重要的!要謹慎安排!";

    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_EVENTMENU_BTN_TEAM = "隊伍";
    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_EVENTMENU_BTN_PAST = "戰績";
    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_EVENTMENU_BTN_WAR = "競技場";
    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_EVENTMENU_BTN_REFRESH = "刷新";
    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_EVENTMENU_BTN_AWARD = "本周獎勵";
    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_EVENTMENU_BTN_AUTO = "自動安排";
    /// <summary>
    /// Button label.
    /// </summary>
    public static readonly string UI_EVENTMENU_BTN_FIGHT = "出戰";

    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_EVENTMENU_TAWARD_EXPLAIN1 = "每次結算排名時，都會發配獎勵喔～而前三名會有額外獎勵且每次的額外獎勵都不同！";
    /// <summary>
    /// Message.
    /// </summary>
    public static readonly string UI_EVENTMENU_TAWARD_EXPLAIN2 = "其餘名次也會給予少量的獎勵喔～";
    /// <summary>
    /// Ends with a colon.
    /// </summary>
    public static readonly string UI_EVENTMENU_TAWARD_1ST = "第一名:";
    /// <summary>
    /// Ends with a colon.
    /// </summary>
    public static readonly string UI_EVENTMENU_TAWARD_2ND = "第二名:";
    /// <summary>
    /// Ends with a colon.
    /// </summary>
    public static readonly string UI_EVENTMENU_TAWARD_3RD = "第三名:";

    /// <summary>
    /// Ends with a full-width colon.
    /// </summary>
    public static readonly string UI_EVENTMENU_TAWARD_10TH = "前10名：";
    /// <summary>
    /// Ends with a full-width colon.
    /// </summary>
    public static readonly string UI_EVENTMENU_TAWARD_50TH = "前50名：";
    /// <summary>
    /// Label.
    /// </summary>
    public static readonly string UI_EVENTMENU_TAWARD_TEST = "測試";

    /// <summary>
    /// For example, "A" gives "A小隊".
    /// </summary>
    public static readonly string UI_EVENTMENU_TEAM_CALL = "{0}小隊";
    /// <summary>
    /// Row title.
    /// </summary>
    public static readonly string UI_EVENTMENU_TEAM_FRONT_ROW_TITLE = "前排";
    /// <summary>
    /// Row title.
    /// </summary>
    public static readonly string UI_EVENTMENU_TEAM_MIDDLE_ROW_TITLE = "中排";
    /// <summary>
    /// Row title.
    /// </summary>
    public static readonly string UI_EVENTMENU_TEAM_BACK_ROW_TITLE = "後排";

    /// <summary>
    /// Tab title.
    /// </summary>
    public static readonly string UI_EVENTMENU_TROJAN_TAB_TITLE1 = "王者競技場";
    /// <summary>
    /// For example, "2h" gives "剩餘 2h".
    /// </summary>
    public static readonly string UI_EVENTMENU_TROJAN_TAB_TITLE2 = "剩餘 {0}";
    /// <summary>
    /// Question.
    /// </summary>
    public static readonly string UI_EVENTMENU_TROJAN_ADD_APPLE = "是否回滿金蘋果";
    /// <summary>
    /// Question.
    /// </summary>
    public static readonly string UI_EVENTMENU_TROJAN_CLEAR_WAIT = "是否消除等待時間";

    /// <summary>
    /// Same text as MESSAGE. The field name spelling is kept as declared.
    /// </summary>
    public const string SYSTEM_MESSEAGE = "訊息";
    /// <summary>
    /// Tag with no closing [-].
    /// </summary>
    public const string UI_ONLINESHOP_GACHATITLE_02 = "[00336D]召喚內容";

    /// <summary>
    /// Item slots of ItemS.Quant; slot 1 holds the crystals a dragon upgrade costs.
    /// </summary>
    public enum GOODS
    {
        /// <summary>
        /// The explicit value makes (int)GOODS.D_ICHOR equal 1. Without it, the first member of an
        /// enum would default to 0.
        /// </summary>
        D_ICHOR = 1
    }

    /// <summary>
    /// Kind of a struggle (plunder) reward: 1 a chest on the map, 2 the timed chest.
    /// </summary>
    public static class Struggle_Reward_Kind
    {
        /// <summary>
        /// A byte const, so comparing it with a byte field needs no cast. Its value is compiled
        /// into each reader.
        /// </summary>
        public const byte Chest = 1;
        /// <summary>
        /// Same type and compile-time inlining as Chest.
        /// </summary>
        public const byte Limit_Chest = 2;
    }
}
