using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using LanmeLor.Memory;

public enum DirectFormat : int
{
    Horizontal = 0, // 水平
    Vertical = 1, // 垂直
}

public delegate void DelegateOnOffset(bool isMax);

public enum EGeneralStatus : int
{
    Rest = 0,
    Atk = 1,
    Def = 2
}

public enum ESkillType1 : byte
{
    None = 0,
    Freeze = 1, //凍結單位
    NoAtack = 2, //不能攻擊單位
    Narrow = 3, //縮短單位
    Larger = 4, //擴大單位
    FocusDragon = 5, //只打龍
    Freeze_ALL = 6, //全螢幕被點凍結非BUILD
    Buding_NoAtack = 7, //設定非BUILD單位不能攻擊
    About_B = 8, //攻擊、減少、恢復
    About_D = 9, //減少、恢復、(隨機被點吟唱)，全螢幕BUILD、CHAR、ALL
    About_TL = 10, //透明、濾鏡、置底送回
    About_TLD = 11, //透明、濾鏡、置底送回、狀態克服
    About_T = 12, //透明
    About_TLB = 13, //透明、濾鏡、置底送回、去建築
    Click_Road = 14,//特定舞台-- 可點移動路徑，其他的不能動
    Click_Unit_Say = 15,//特定舞台--可點特定單位對其進行吟唱作用
    Click_Unit = 16,//特定舞台--可點特定單位
    Click_AreaBudin = 19,//特定舞台--可點特定區域重生建築
    Click_AllUnit = 20,
    Click_RoadAndArea = 21,//特定舞台--可點移動路徑+地點重生建築
    Click_Unit_Freeze = 22,//暫時停止單位動畫、路徑
    About_SABER     = 23,
    About_LANCER    = 24,
    About_RIDER     = 25,
    About_ARCHER    = 26,
    About_CASTER    = 27,
    About_GENERAL   = 28,
    About_ATK_BUILDING = 29,
}

public enum ESkillType2 : byte
{
    None = 0,
    Atk_Sub_All_Rate = 1,
    Atk_Sub_All_Value = 2,
    TotalDamage_Atk_Rate = 3,
    TotalDamage_NowHP_Rate = 4,
    TotalDamage_MaxHP_Rate = 5,
    Damage_Value = 6,
    IntoSheep = 7,  //變羊
    Resurrection = 8,  //變羊後復活
    Deadly = 9,  //必殺
    Heal_Rate = 10,  //回復%
    HP_Add_Rate = 11,  //最高體力值上升%
    HP_Add_Value = 12,  //最高體力值上升定數
    Atk_Add_All_Rate = 13,  //攻撃力上升%(對全體)
    Atk_Add_All_Value = 14,  //攻撃力上升定數(對全体)
    Atk_Add_Human_Rate = 15,  //攻撃力上升%(對人類)
    Atk_Add_Human_Value = 16,  //攻撃力上升定數(對人類)
    Atk_Add_Build_Rate = 17,  //攻撃力上升%(對建築物)
    Atk_Add_Build_Value = 18,  //攻撃力上升定數(對建築物)
    Speed_Add_Rate = 19,  //移動速度上升%
    Speed_Add_Value = 20,  //移動速度上升定數
    Call_Arm = 21,  //部隊召喚
    Speed_Sub_Rate = 22,  //移動速度減少%
	Speed_Sub_Value = 23,  //移動速度減少定數
	Chang_Atm_Type = 24,
	Heal_One_Rate = 25,  //單目標回復%(Heal_Rate專屬)
	No_Thoroughfare = 26,  //不能通行
	Atk_Range_Add = 27,  //攻撃距離上升
	Taunt = 28,  //挑釁(先看國王判定 再看起始點判定)
	Rebel_Against = 29,  //相反(控制道路)
}

public enum MessageTypes : byte
{
    Common = 0,
    Warning,
    Error,
}

public enum MsgBox_TreasureTypes : byte
{
    None = 0,

    Explore = 1,

    Gacha = 2
}

public enum ResourceTypes : byte
{
    Ruby,
    Food,
    Stone,
}

public struct PVPMapPoint
{
    public int X;
    public int Y;
}

public struct PVPMapDragonStyleOneData
{
    public byte Soldier_ID;
    public int Soldier_X;
    public int Soldier_Y;
    public byte Soldier_Num;
    public byte Soldier_LV;
    public string Soldier_TextureName;
    public byte Soldier_DIR;
}

public enum HeroNameList
{
    Null,
    Achilles,
    Alexander,
    Alice,
    Arthur,
    Athena,
    Michael,
    Narcissus,
    Odin,
    Poseidon,
    Valkyrja,
}

public enum eLoginType : byte
{
    LoginType_None = 0,
    LoginType_FB = 1,
    LoginType_Twitter = 2,
    LoginType_Select = 3,
    LoginType_Kakao = 5,
    LoginType_RoleID = 6,
}

public delegate void delegateEvent(object obj);

public enum EGameStatus : int
{
    None = 0,
    Init = 1,
    Download = 2,
    DownloadError = 3,
    DownloadFinish = 4,
    Load = 5,
    Login = 6,
    Battle = 7,
    Build = 8,
    Main = 9,
    Field = 10,
    VisitCity = 11,
    ReStartGame = 12,
    SwitchAccount = 13,
	LightEffect = 14,
	PrivoZoLogin = 15,
	WaitForReStartGame = 16,
}

public struct mMsg_Data
{
    public int SerialId;
    public string Speaker;
    public string Content;
    public DateTime PublishTime;
    public bool IsBoss;
    public bool IsSystem;
}

public struct TalkMailData
{
    public string Icon;
    public ushort MailID;
}

public enum ESortType : int
{
    Bag = 0,

    Sell = 1,

    Toughen = 2,

    Skill = 3,

    Upgrade = 4,

    Trojan = 5
}

public enum HeroCoinPageName : int
{
    Tutorial = 0,//說明
    HeroSkill = 1,//英雄主要
    CollectCoin = 2,//收徵英雄池
    Backpack = 3,//英雄副本包
    Intensify = 4,//強化頁面
    ViewBuff = 5,//當前Buff視窗
}

public enum GuildProcessName : int
{
    Announcement = 0,
    Apply = 1,
    CreateGuild = 2,
    Member = 3,
    Message = 4,
    SelectGuild = 5,
    Skills = 6,
    Intro = 7,
    Activity = 9,
    Rank = 10,
    None = 8,
}

public enum EExtLanguage : byte
{
    ASCII = 0,
    UTF8 = 1
}

public interface IProgress
{
    ProgressData Progress { get; }
    void CleanupProgressData();
    void CountProgress();
}

public enum ESkillKind : byte
{
    None = 0,
    Equip = 1,
    MagicTroop = 2,
    AtkSkill = 3,
    DefStart = 4,
    DefDragonSkill = 5,
    AtkStart = 6,
}

public delegate string GetSpriteNameByID(byte id);
public delegate void DataChecker<Tkey, TValue>(IDictionary<Tkey, TValue> dictionary, streamCutter stream, Type numType) where Tkey : struct where TValue : IDataDeserializer;

public interface IDataDeserializer
{
    void Deserialize(streamCutter stream);
}

public interface ObjectInterface
{
    void Destroy();
}

public interface RenderInterface
{
    int Depth { get; set; }
    float ViewPosition { get; }

    void Update();
    void Register();
    void DeRegister();
}

public interface UIInterface
{
    void Open();
    void Close();
    void Focus();
}

public  interface IPreloadUI
{
    void ManageAtlas();
    void ReleaseAtlas();
}

public struct RNetd_Replay_Node
{
    public ushort Count;
    public ushort TroopID;
}

public struct MissionTroopLv
{
    public byte TroopID;
    public byte TroopLv;
}

public interface IGameReStart
{
    void GameReStart();
}

//部屬技能
public struct LearnSkillBuff
{
    public ushort SkillID;//被動技能
    public bool IsNewSkill;//是否為新學技能
}
public enum TapjoyViewType
{
    OFFERWALL,
    FULL_SCREEN_AD,
    VIDEO_AD
}

public enum TapjoyDisplayAdSize
{
    [Description("320x50")]
    SIZE_320X50,
    [Description("640x100")]
    SIZE_640X100,
    [Description("768x90")]
    SIZE_768X90
}

public interface ITapjoyEvent
{
    /// <summary>
    /// 送出事件 成功
    /// </summary>
    /// <param name="tapjoyEvent">事件</param>
    /// <param name="contentIsAvailable">內容是否可用</param>
    void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);

    /// <summary>
    /// 送出事件 失敗
    /// </summary>
    /// <param name="tapjoyEvent">事件</param>
    /// <param name="error">錯誤訊息</param>
    void SendEventFailed(TapjoyEvent tapjoyEvent, string error);

    /// <summary>
    /// (TapjoyEvent.RequestContent) => 內容可展示
    /// </summary>
    /// <param name="tapjoyEvent">事件</param>
    /// <param name="status">狀態</param>
    void ContentIsReady(TapjoyEvent tapjoyEvent, int status);

    /// <summary>
    /// (TapjoyEvent.RequestContentDidAppear) => 內容開啟
    /// </summary>
    /// <param name="tapjoyEvent">事件</param>
    void ContentDidAppear(TapjoyEvent tapjoyEvent);

    /// <summary>
    /// (TapjoyEvent.RequestContentDidDisappear) => 內容關閉
    /// </summary>
    /// <param name="tapjoyEvent">事件</param>
    void ContentDidDisappear(TapjoyEvent tapjoyEvent);

    /// <summary>
    /// 展示請求與取得獎勵（QueryPoint）
    /// </summary>
    /// <param name="tapjoyEvent">事件</param>
    /// <param name="tapjoyEventRequest">請求</param>
    void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest tapjoyEventRequest);
}

// 訊息
public interface IMobileNetInfo
{
    string Account { get; }
    string PassWord { get; }
    int PlayerID { get; set; }
    string Token { get; set; }

    int ProtoSerial { get; set; }

    string IP { get; set; }

    int PORT { get; set; }

    /// <summary>
    /// 伺服器時間
    /// </summary>
    DateTime ServerTime { get; set; }
}

// 我的卡
public interface IMyCardCashFlow
{
    void Init(
        string billingmode,
        string securitykey,
        int game_id,
        int gametype,
        int db_id,
        string db_name,
        int gs_id,
        int accountType,
        string account,
        string character_name,
        bool test_server
    );
    void PurchaseMyCard(string NTD, string Product_Desc);
}

// 手機遊戲
public interface IMobileCashFlow
{
    List<string> ProductIDs { get; }
    Dictionary<string, string> ProductPrice { get; }

    void Init(Prime31.JsonObject json);

    bool CanPurchase();

    void BuyProduct(string productID);

    void LinkEvent(
        Action<string> webServiceResult,
        Action<string, object> mobileCashFlowResult
    );

    void LinkSendToPrivoZoGameEvent(Action<PrivoZoAPI.PrivoZoPurchase> privozoAPIPurchaseResult);
}

public interface SocialInterface
{
    bool IIsLogin { get; }
    eLoginType ILoginType { get; }

    TFB_SelfInfo ISelf_Info { get; }
    TFB_FriendInfo[] IFriend_Info { get; }
    TFB_FriendInfo[] IFriendInvite_Info { get; }
    TFB_FriendInfo[] IFriendInApp_Info { get; }
    TFB_WhoInvitedUInfo[] IWhoInvitedU_Info { get; }
    Dictionary<long, TFB_FriendInfo> IFriendInApp_Dic { get; }

    void ILogin(MobileNetBase.OnLoginGameDelegate aLogin);

    void ISocialLogin(Action aDoSomething);

    void IBind();

    void IPost(int sourceUI, params object[] parms);

    void IGetInviteFriends();

    void IInviteFriends(params object[] parms);

    int IGetInviteInfoIndex(string invID);

    /// <summary>
    /// 有玩過這個遊戲的好友
    /// </summary>
    void IGetFriendPlayGOD();

    int IGetInAppInfoIndex(long ID);

    void IDelInAppFriends_NotInRank(long[] IDs);

    void IGetInAppFriendsAvatar(Action callBack);

    void IGetAppRequest();

    void IRelease_WhoInviteFriendData();
}

public enum KakaoAction : int
{
    Unknown = 0,
    Init = 1,
    Authorized = 2,
    Login = 3,
    LocalUser = 4,
    Friends = 5,
    ShowMessageBlockDialog = 6,
    SendLinkMessage = 7,
    PostToKakaoStory = 8,
    Logout = 9,
    Unregister = 10,
    Token = 11,
    ShowAlertMessage = 12,
    InvitationEvent = 13,
    InvitationStates = 14,
    InvitationHost = 15,
    LoadGameInfo = 16,
    LoadGameUserInfo = 17,
    UpdateUser = 18,
    UseHeart = 19,
    UpdateResult = 20,
    UpdateMultipleResults = 21,
    LoadLeaderboard = 22,
    BlockMessage = 23,
    SendLinkGameMessage = 24,
    SendInviteLinkGameMessage = 25,
    LoadGameFriends = 26,
    LoadGameMessages = 27,
    AcceptGameMessage = 28,
    AcceptAllGameMessages = 29,
    DeleteUser = 30
}

#if UNITY_ANDROID
namespace NativeDialogModes
{
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE = 0,
        FAST_APP_SWITCH_SHARE_DIALOG = 1,
    }
}
#endif
