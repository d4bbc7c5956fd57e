/*
 * Wraps the Kakao native and leaderboard SDK singletons behind the game's SocialInterface, as one
 * lazily created instance. Login runs as a callback chain: Init, then Authorized, then Login when
 * needed, then LocalUser, whose completion fills SelfInfo, runs one registered login or bind
 * callback, and starts loading game user info and then friend lists. Friend data lands in
 * FriendInAppInfo and FriendInviteInfo, and coroutines started on Main.Instance fill each entry's
 * Avatar, either one at a time or up to five at once. Invite, gift and accept calls store their
 * target in tempKakaoIdAry, tempPlayerID or tmpMsgID, so the matching completion callback can
 * update UIKakao, the gift box, GiftMessage_Dic or the server. Loaded gift messages less than a
 * day old are kept in GiftMessage_Dic and older ones are accepted straight away, while GameReStart
 * drops any pending send or accept state.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 卡卡說的我用的東西
/// </summary>
public class KakaoManage : IGameReStart, SocialInterface
{
    /// <summary>
    /// Get Avatar 多工下載時，希望同時啟動 Max_Coroutine
    /// </summary>
    private const int Max_Coroutine = 5;
    /// <summary>
    /// 此 Class 用來 Debug 時顯示於 Log 內的字串
    /// </summary>
    private const string Title = "[Kakao]";

    /// <summary>
    /// Number of GetPic coroutines now running. GetAllFriendsAvatar adds one as it starts each
    /// GetPic and GetPic takes one off when it ends; the Multiplex loop stops starting new ones
    /// when this reaches Max_Coroutine. The field is shared by every avatar run, so two runs going
    /// at the same time share one cap of five.
    /// </summary>
    private int CoroutineCount;
    private int CoroutineCount_ForInvited;
    /// <summary>
    /// Backing field for Instance, set on first access.
    /// </summary>
    private static KakaoManage s_Instance;
    /// <summary>
    /// Copied from KakaoLocalUser in onLocalUserComplete; Kakao_SetBlockMessage and
    /// onBlockMessageComplete do not change it.
    /// </summary>
    private bool isBlockMessage;
    /// <summary>
    /// Becomes true only in onInitComplete; the Kakao_Run and Kakao_RunBind entry points read it to
    /// choose between calling Init and going on to the later login steps.
    /// </summary>
    private bool isInit;
    /// <summary>
    /// OnLoginGame, OnBindGame and SosicalLoginFinish each hold one pending callback;
    /// onLocalUserComplete runs at most one of them per completion and sets the one it ran back to
    /// null.
    /// </summary>
    public MobileNetBase.OnLoginGameDelegate OnLoginGame;
    public MobileNetBase.OnBindGameDelegate OnBindGame;
    /// <summary>
    /// Kakao IDs of the pending invite or gift, read by the send callbacks to disable the matching
    /// buttons in UIKakao and then set to null. Only one send is held at a time: a second send
    /// replaces these before the first send's callback reads them.
    /// </summary>
    private string[] tempKakaoIdAry;
    /// <summary>
    /// Receiving player ID of the pending gift; 0 means no gift is pending, and
    /// onSendGiftMessageComplete then skips the gift box and server steps.
    /// </summary>
    private int tempPlayerID;
    /// <summary>
    /// Message ID from the latest Kakao_AcceptGameMessage call; onAcceptGameMessageComplete removes
    /// it from GiftMessage_Dic and both accept callbacks for a single message set it back to null.
    /// </summary>
    private string tmpMsgID;
    /// <summary>
    /// 自己的資訊
    /// </summary>
    public TFB_SelfInfo SelfInfo;
    /// <summary>
    /// 好友資訊
    /// </summary>
    private TFB_FriendInfo[] FriendInfo;
    /// <summary>
    /// 未下載的好友資訊
    /// </summary>
    private TFB_FriendInfo[] FriendInviteInfo;
    /// <summary>
    /// 有AP的好友資訊
    /// </summary>
    private TFB_FriendInfo[] FriendInAppInfo;
    private TFB_WhoInvitedUInfo[] WhoInvitedUInfo;
    public KKGiftMessage[] GiftMessageAry;
    /// <summary>
    /// Keyed by the friend ID after ToLong. IDelInAppFriends_NotInRank rebuilds it from
    /// FriendInAppInfo; onLoadGameFriendsComplete replaces FriendInAppInfo without touching it.
    /// </summary>
    private Dictionary<long, TFB_FriendInfo> FriendInAppInfo_Dic = new Dictionary<long, TFB_FriendInfo>();
    /// <summary>
    /// Gift messages from the latest onLoadGameMessagesComplete that are under a day old, keyed by
    /// messageId; a completed single accept removes its entry.
    /// </summary>
    public Dictionary<string, KKGiftMessage> GiftMessage_Dic = new Dictionary<string, KKGiftMessage>();
    /// <summary>
    /// Read through ClientId and used to build Scheme.
    /// </summary>
    static string clientId = "YOUR_KAKAO_CLIENT_ID";
    /// <summary>
    /// Created on the first read of EmptyHeadIcon and then handed out for every avatar that has no
    /// URL.
    /// </summary>
    private Texture2D blackTexture;

    /// <summary>
    /// 下載狀態
    /// </summary>
    private enum DownloadKind {
        /// <summary>
        /// 一圖一圖下載
        /// </summary>
        Queue,
        /// <summary>
        /// 多近程下載
        /// </summary>
        Multiplex,
    }

    /// <summary>
    /// 好友種類
    /// </summary>
    private enum FriendKind {
        /// <summary>
        /// 好友列表
        /// </summary>
        InApp,
        /// <summary>
        /// 非好友
        /// </summary>
        NonApp,
        /// <summary>
        /// 全部
        /// </summary>
        All,
    }
    /// <summary>
    /// 在sosicalLogin以後要作的事情移到這
    /// </summary>
    public event Action SosicalLoginFinish;
    /// <summary>
    /// 固定隨時登入
    /// </summary>
    public static KakaoManage Instance
    {
        get
        {
            if (s_Instance == null)
            {
                // A plain class built with new; it needs no GameObject, which is why its
                // coroutines are started on Main.Instance.
                s_Instance = new KakaoManage();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// KakaoNativeExtension的Instance
    /// </summary>
    private KakaoNativeExtension Kakao
    {
        // Reads the SDK singleton on every access, so this class keeps no reference of its own.
        get { return KakaoNativeExtension.Instance; }
    }

    /// <summary>
    /// KakaoLeaderboardExtension的Instance
    /// </summary>
    private KakaoLeaderboardExtension leaderboard
    {
        get { return KakaoLeaderboardExtension.Instance; }
    }

    /// <summary>
    /// 遊戲內部Kakao的版本
    /// </summary>
    public string Version
    {
        get { return KakaoStringKeys.version; }
    }

    /// <summary>
    /// 應用程式ID
    /// </summary>
    public static string ClientId
    {
        get { return clientId; }
    }

    public static string Scheme
    {
        // Worked example: with clientId "123" this returns "kakao123".
        get { return string.Format("kakao{0}", clientId); }
    }

    /// <summary>
    /// 是否有登入
    /// </summary>
    public bool IsLoggedIn
    {
        // Asks the native token cache on each read, so the answer can change after Login, Logout
        // or Unregister without any field here changing.
        get { return KakaoNativeExtension.hasValidTokenCache(); }
    }

    /// <summary>
    /// 是否有登入記得
    /// </summary>
    public string AccessToken
    {
        get { return KakaoNativeExtension.getAccessToken(); }
    }

    /// <summary>
    /// 自己的UID
    /// </summary>
    public string UserId
    {
        // SelfInfo stays null until onLocalUserComplete runs, so reading UserId or Name before
        // that throws NullReferenceException.
        get { return SelfInfo.ID; }
    }

    /// <summary>
    /// 自己的名稱
    /// </summary>
    public string Name
    {
        get { return SelfInfo.Name; }
    }

    /// <summary>
    /// 是否有阻止訊息
    /// </summary>
    public bool IsBlockMessage
    {
        get { return isBlockMessage; }
    }

    /// <summary>
    /// Drops the pending invite, gift and accept state, so a late send or accept callback after a
    /// restart finds nothing to act on; login state, friend lists and gift messages are kept.
    /// </summary>
    public void GameReStart()
    {
        tempKakaoIdAry = null;
        tempPlayerID = 0;
        tmpMsgID = null;
    }

    /// <summary>
    /// 自己的卡卡說資訊
    /// </summary>
    public TFB_SelfInfo ISelf_Info
    {
        get { return SelfInfo; }
    }

    /// <summary>
    /// 卡卡說的好友
    /// </summary>
    public TFB_FriendInfo[] IFriend_Info
    {
        get { return FriendInfo; }
    }

    /// <summary>
    /// 被服務器宣稱下載的好友
    /// </summary>
    public TFB_FriendInfo[] IFriendInvite_Info
    {
        get { return FriendInviteInfo; }
    }

    /// <summary>
    /// 卡卡說有Ap的好友
    /// </summary>
    public TFB_FriendInfo[] IFriendInApp_Info
    {
        get { return FriendInAppInfo; }
    }

    /// <summary>
    /// 有誰曾經邀請過我
    /// </summary>
    public TFB_WhoInvitedUInfo[] IWhoInvitedU_Info
    {
        get { return WhoInvitedUInfo; }
    }

    /// <summary>
    /// 卡卡說有Ap的好友陣列
    /// </summary>
    public Dictionary<long, TFB_FriendInfo> IFriendInApp_Dic
    {
        get { return FriendInAppInfo_Dic; }
    }

    #region kakaoCallBack

    /// <summary>
    /// 選擇後直接登入
    /// </summary>
    /// <param name="aOnLoginGame">要執行的方法</param>
    public void Kakao_Run(MobileNetBase.OnLoginGameDelegate aOnLoginGame)
    {
        // Stored before the SDK call because the result comes back later through
        // onLocalUserComplete, which invokes and clears it.
        OnLoginGame = aOnLoginGame;
        // Three starting states: if not yet initialized, Init runs and onInitComplete goes on to
        // Authorized; if initialized without a valid token, Authorized decides whether to Login;
        // if already logged in, LocalUser is asked directly. On success each path ends in
        // onLocalUserComplete.
        if (!isInit)
        {
            Kakao.Init(onInitComplete, onTokens);
        }
        else if (!IsLoggedIn)
        {
            Kakao.Authorized(onAuthorized);
        }
        else
        {
            Kakao.LocalUser(onLocalUserComplete, onLocalUserError);
        }
    }

    public void Kakao_Run(Action aDosomething)
    {
        // Plain assignment replaces any handlers already on the event. onLocalUserComplete gives
        // this callback priority over OnLoginGame and OnBindGame.
        SosicalLoginFinish = aDosomething;
        if (!isInit)
        {
            Kakao.Init(onInitComplete, onTokens);
        }
        else if (!IsLoggedIn)
        {
            Kakao.Authorized(onAuthorized);
        }
        else
        {
            Kakao.LocalUser(onLocalUserComplete, onLocalUserError);
        }
    }

    /// <summary>
    /// 選擇後直接登入並綁定
    /// </summary>
    public void Kakao_RunBind()
    {
        // Uses Main.NetManage.SendMsg_001_031 as the bind callback; onLocalUserComplete calls it
        // with eLoginType.LoginType_Kakao, but only when no SosicalLoginFinish or OnLoginGame is
        // pending at that moment.
        Kakao_RunBind(Main.NetManage.SendMsg_001_031);
    }

    /// <summary>
    /// 選擇後直接登入並綁定
    /// </summary>
    /// <param name="aOnBindGame">要執行的方法</param>
    public void Kakao_RunBind(MobileNetBase.OnBindGameDelegate aOnBindGame)
    {
        // Same three-state start as Kakao_Run; only the stored callback differs.
        OnBindGame = aOnBindGame;
        if (!isInit)
        {
            Kakao.Init(onInitComplete, onTokens);
        }
        else if (!IsLoggedIn)
        {
            Kakao.Authorized(onAuthorized);
        }
        else
        {
            Kakao.LocalUser(onLocalUserComplete, onLocalUserError);
        }
    }

    /// <summary>
    /// 登出
    /// </summary>
    public void Kakao_Logout()
    {
        // On success onLogoutComplete clears the stored account info and quits the application; on
        // failure an alert shows the status and message.
        Kakao.Logout(onLogoutComplete, onLogoutError);
    }

    /// <summary>
    /// 解除綁定
    /// </summary>
    public void Kakao_Unregister()
    {
        // Ends the same way as logout on success: account info cleared, then Application.Quit.
        Kakao.Unregister(onUnregisterComplete, onUnregisterError);
    }

    /// <summary>
    /// 是否要阻止別人送訊息給你
    /// </summary>
    /// <param name="blocked">拒絕接收</param>
    public void Kakao_SetBlockMessage(bool blocked)
    {
        // Neither callback writes isBlockMessage; onBlockMessageComplete only reports the state
        // read from KakaoGameUserInfo.
        leaderboard.blockMessage(blocked, onBlockMessageComplete, onBlockMessageError);
    }

    /// <summary>
    /// 送禮物
    /// </summary>
    /// <param name="receiveID"></param>
    public void Kakao_SendGiftMsg(string receiveID, int revPlayerID)
    {
        DebugLog("SendGiftMsg", string.Format("kakaoID:{0},playerID:{1}", receiveID, revPlayerID), LogType.Log);
        // Sent to the SDK as the message's execution parameters under the key tag1.
        var executionParams = new Dictionary<string, string> {
                    {"tag1", "test"}
                };

        //送出去的東西，只能是string
        byte[] aGid = System.Text.Encoding.UTF8.GetBytes((revPlayerID ^ 584936).ToString());
        // The payload built above is revPlayerID XOR 584936, written as decimal text in UTF-8.
        // SetGiftMessage parses that text and XORs it with the same constant, and since (x ^ k) ^
        // k = x the receiver gets revPlayerID back as GameID.
        tempPlayerID = revPlayerID;
        // A one-element array, so onSendGiftMessageComplete can reach receiveID through
        // tempKakaoIdAry[0] to disable that friend's button.
        tempKakaoIdAry = new string[1];
        tempKakaoIdAry[0] = receiveID;
        // Completion goes to onSendGiftMessageComplete and failure to onSendGiftMessageError; both
        // reset tempPlayerID and tempKakaoIdAry.
        leaderboard.sendLinkGameMessage(receiveID, GameSet.KAKAO_TEMPLATE_ID_GIFT, "This is game message.", 1, aGid, null,
                                        executionParams, string.Empty, onSendGiftMessageComplete, onSendGiftMessageError);
    }

    //讀取訊息
    public void Kakao_LoadGameMessage()
    {
        // Results arrive in onLoadGameMessagesComplete, which clears and refills GiftMessage_Dic.
        leaderboard.loadGameMessages(onLoadGameMessagesComplete, onLoadGameMessagesError);
    }

    //問是不是全部領取
    public void Kakao_AcceptGameMessage(bool isAllAccept, string msgID)
    {
        // Stored for both branches, but only the single-message completion uses it to remove an
        // entry from GiftMessage_Dic.
        tmpMsgID = msgID;
        // true accepts every message in one SDK call; false accepts msgID alone.
        if (isAllAccept)
        {
            leaderboard.acceptAllGameMessages(onAcceptAllGameMessagesComplete, onAcceptAllGameMessagesError);
        }
        else
        {
            leaderboard.acceptGameMessage(msgID, onAcceptGameMessageComplete, onAcceptGameMessageError);
        }
    }

    /// <summary>
    /// Builds the alert text from whichever parts are non-null. Example: code "-14" and message "x"
    /// give "Error Code : -14\nError Message : x"; a null code gives text that starts with the
    /// newline, and both null shows an empty alert.
    /// </summary>
    protected void showAlertErrorMessage(string code, string message)
    {
        string msg = string.Empty;

        if (code != null)
        {
            msg += "Error Code : " + code;
        }

        if (message != null)
        {
            msg += "\n";
            msg += "Error Message : " + message;
        }

        Kakao.ShowAlertMessage(msg);
    }

    /// <summary>
    /// 讀取好友列表(可一起問AP好友與被邀請)
    /// </summary>
    public void Kakao_LoadGameFriends()
    {
        // The guard reads the lists through Main.ISocial rather than this instance's fields, and
        // stops as soon as either list is non-null, so later calls do nothing until
        // onLoadGameFriendsComplete or another path sets them back to null.
        if (Main.ISocial.IFriendInApp_Info != null || Main.ISocial.IFriendInvite_Info != null)
            return;
        // On success onLoadGameFriendsComplete rebuilds both FriendInAppInfo and FriendInviteInfo.
        leaderboard.loadGameFriends(onLoadGameFriendsComplete, onLoadGameFriendsError);
    }

    /// <summary>
    /// 卡卡說沒用的，結轉
    /// </summary>
    /// <param name="aLogin"></param>
    public void ILogin(MobileNetBase.OnLoginGameDelegate aLogin)
    {
        Debug.Log("Close Kakao, Why Call Login?");
        // Swaps the active social manager to Main.NonSocialMgr, so later calls through
        // Main.ISocial go there instead of here; the login callback passed in is not stored or
        // run.
        Main.ISocial = Main.NonSocialMgr;
    }
    /// <summary>
    /// 卡卡說沒用的，結轉
    /// </summary>
    /// <param name="aDosomething"></param>
    public void ISocialLogin(Action aDosomething)
    {
        Debug.Log("Close Kakao, Why Call Login?");
        // Same swap as ILogin; aDosomething is not stored or run.
        Main.ISocial = Main.NonSocialMgr;
    }

    /// <summary>
    /// 卡卡說沒用的，結轉
    /// </summary>
    public void IBind()
    {
        Debug.Log("Close Kakao, Why Call Bind?");
        // Same swap as ILogin.
        Main.ISocial = Main.NonSocialMgr;
    }

    /// <summary>
    /// 確認有無登入過了
    /// </summary>
    public bool IIsLogin
    {
        get { return IsLoggedIn; }
    }

    /// <summary>
    /// 登入的種類
    /// </summary>
    public eLoginType ILoginType
    {
        get { return eLoginType.LoginType_Kakao; }
    }

    /// <summary>
    /// 上傳色子
    /// </summary>
    public void IPost(int sourceUI, params object[] parms)
    {
        switch (sourceUI)
        {
            case 32:
                // The casts expect two strings for case 32 and three ints for case 8; any other
                // type in parms throws InvalidCastException. Other sourceUI values pass through
                // the switch without effect.
                PostWithAchMsg((string)parms[0], (string)parms[1]);
                break;
            case 8:
                PostWithBattleCount((int)parms[0], (int)parms[1], (int)parms[2]);
                break;
        }

        // Whatever sourceUI is, the first call sets save flag 535 and sends SendMsg_015_002; later
        // calls find the flag set and skip both steps.
        var mFlagIO = Main.SaveData.FlagS;
        if (!mFlagIO.GetFlag_Infinity(535))
        {
            mFlagIO.SetFlag_Infinity(535, true);
            Main.NetManage.SendMsg_015_002();
        }
    }

    /// <summary>
    /// 卡卡說沒用的，結轉
    /// </summary>
    /// <param name="acheName"></param>
    /// <param name="achDesp"></param>
    void PostWithAchMsg(string acheName, string achDesp)
    {
        DebugLog("PostWithAchMsg", "No Method", LogType.Log);
    }

    /// <summary>
    /// 卡卡說沒用的，結轉
    /// </summary>
    /// <param name="food"></param>
    /// <param name="stone"></param>
    /// <param name="addPoint"></param>
    void PostWithBattleCount(int food, int stone, int addPoint)
    {
        DebugLog("PostWithBattleCount", "No Method", LogType.Log);
    }

    public void IGetInviteFriends()
    {
        // Loads the Kakao friend list; onInviteInfoComlete turns it into FriendInviteInfo and
        // starts the avatar downloads.
        Kakao.Friends(onInviteInfoComlete, onFriendsError);
    }

    public void IInviteFriends(params object[] parms)
    {
        DebugLog("IInviteFriends", "Start", LogType.Log);
        // parms[0] is not read; parms[1] is sent as tag1 and parms[2] is the array of receiver
        // IDs. A null array throws at Clone, and an empty one throws at aReceiverIds[0].
        string aInstallID = parms[1] as string;
        string[] aReceiverIds = parms[2] as string[];
        // The whole array is kept, so on completion every listed ID has its button disabled even
        // though the message goes to the first receiver alone.
        tempKakaoIdAry = aReceiverIds.Clone() as string[];
        var executionParams = new Dictionary<string, string> {
                    {"tag1", aInstallID}
                };

        if (aReceiverIds.Length > 1)
            DebugLog("IInviteFriends", "邀請userid多於1個", LogType.Warning);

        // Results go to onSendMessageComplete or onSendMessageError, which both use
        // tempKakaoIdAry.
        leaderboard.sendInviteLinkGameMessage(aReceiverIds[0], GameSet.KAKAO_TEMPLATE_ID_INVITE, executionParams,
                                    string.Empty, onSendMessageComplete, onSendMessageError);
    }

    /// <summary>
    /// 卡卡說沒用的，結轉
    /// </summary>
    public void IGetFriendPlayGOD()
    {
        DebugLog("IGetFriendPlayGOD", "No implementation", LogType.Warning);
    }

    /// <summary>
    /// 找到卡卡ID等於invID的順位
    /// </summary>
    /// <param name="invID"></param>
    /// <returns></returns>
    public int IGetInviteInfoIndex(string invID)
    {
        // Linear scan comparing string IDs; FriendInviteInfo must be loaded first, since a null
        // array throws here.
        for (int i = 0; i < FriendInviteInfo.Length; i++)
        {
            if (FriendInviteInfo[i].ID.Equals(invID))
                return i;
        }
        // int.MinValue means not found, so callers must test for it before using the result as an
        // index.
        return int.MinValue;
    }

    /// <summary>
    /// 找到玩家ID等於invID的順位
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public int IGetInAppInfoIndex(long ID)
    {
        // Compares numbers after ToLong, whereas IGetInviteInfoIndex compares the ID strings
        // directly.
        for (int i = 0; i < FriendInAppInfo.Length; i++)
        {
            if (FriendInAppInfo[i].ID.ToLong() == ID)
                return i;
        }
        return int.MinValue;
    }

    //砍掉外面那些不正常的朋友
    public void IDelInAppFriends_NotInRank(long[] IDs)
    {
        // mList keeps the same order as FriendInAppInfo, so mList[i] is FriendInAppInfo[i].
        var mList = FriendInAppInfo.ToList ();
        var removeList = new List<TFB_FriendInfo>();
        // removeList gathers the entries that stay: each entry whose ID is in IDs, once per match,
        // so an ID listed twice in IDs adds that entry twice. Example: current IDs {1, 2, 3} with
        // IDs {2, 3, 9} leave {2, 3} followed by the self entry.
        for (int i = 0; i < FriendInAppInfo.Length; i++) { 
            var ID = FriendInAppInfo[i].ID.ToLong();
            for (int j = 0; j < IDs.Length; j++) {
                if (ID == IDs[j]) {
                    removeList.Add(mList[i]);
                }
            }
        }
        //加入自己
        var SelfFriend = new TFB_FriendInfo();
        // Only ID and Name are copied from SelfInfo into the self entry; SelfInfo must be set, or
        // this throws.
        SelfFriend.ID = SelfInfo.ID;
        SelfFriend.Name = SelfInfo.Name;
        removeList.Add(SelfFriend);

        // ToArray copies the list, so clearing removeList on the next line leaves the new array
        // intact.
        FriendInAppInfo = removeList.ToArray ();
        removeList.Clear ();
        // FriendInAppInfo_Dic is rebuilt here, and a duplicate kept above maps to its last entry.
        FriendInAppInfo_Dic.Clear();
        for (int i = 0; i < FriendInAppInfo.Length; i++)
            FriendInAppInfo_Dic[FriendInAppInfo[i].ID.ToLong()] = FriendInAppInfo[i];
    }

    /// <summary>
    /// 用好友ID來下載自己好友頭像
    /// </summary>
    public void IGetInAppFriendsAvatar(Action callBack)
    {
        // Five-at-a-time download of FriendInAppInfo avatars; callBack runs once every download
        // has been started.
        Kakao_GetAllFriendsAvatar(DownloadKind.Multiplex, FriendKind.InApp, callBack);
    }

    /// <summary>
    /// 卡卡說沒用的，結轉
    /// </summary>
    public void IGetAppRequest()
    {
        DebugLog("GetAppRequest", "No Method", LogType.Log);
    }

    /// <summary>
    /// 卡卡說沒用的，結轉
    /// </summary>
    public void IRelease_WhoInviteFriendData()
    {
        DebugLog("Release_WhoInviteFriendData", "No Method", LogType.Log);
    }
    #endregion

    #region kakaoCallBack Method

    /// <summary>
    /// 卡卡說初始化成功
    /// </summary>
    private void onInitComplete()
    {
        DebugLog("onInitComplete", string.Empty, LogType.Log);

        // Set before Authorized so later Kakao_Run calls skip Init.
        isInit = true;
        // Init completion carries the login chain on; onAuthorized then chooses between LocalUser
        // and Login.
        Kakao.Authorized(onAuthorized);
    }

    /// <summary>
    /// 卡卡說接收Token
    /// </summary>
    private void onTokens()
    {
        // Only logs the token state; the login chain goes on from onInitComplete.
        if (KakaoNativeExtension.hasValidTokenCache())
        {
            DebugLog("onTokens", "Already login", LogType.Log);
        }
        else
        {
            DebugLog("onTokens", "Not yet login", LogType.Log);
        }
    }

    /// <summary>
    /// 卡卡說驗證是否已經登入
    /// </summary>
    /// <param name="_authorized"></param>
    private void onAuthorized(bool _authorized)
    {
        // true goes straight to LocalUser; false runs Login, whose success also ends in LocalUser.
        if (_authorized)
        {
            DebugLog("onAuthorized", "Already login", LogType.Log);
            Kakao.ShowAlertMessage("Finished Login Process!");
            Kakao.LocalUser(onLocalUserComplete, onLocalUserError);
        }
        else
        {
            Kakao.Login(onLoginComplete, onLoginError);
            DebugLog("onAuthorized", "Not login yet", LogType.Log);
        }
    }

    /// <summary>
    /// 卡卡說登入完成
    /// </summary>
    private void onLoginComplete()
    {
        DebugLog("onLoginComplete", string.Empty, LogType.Log);

        Kakao.ShowAlertMessage("Login Success!");
        // Login alone does not fill SelfInfo; LocalUser is what reaches onLocalUserComplete.
        Kakao.LocalUser(onLocalUserComplete, onLocalUserError);
    }

    /// <summary>
    /// 卡卡說登入失敗
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    private void onLoginError(string status, string message)
    {
        DebugLog("onLoginError", "status_" + status + ", message_" + message, LogType.Log);
        // Shows the alert and stops; nothing retries the login from here.
        showAlertErrorMessage(status, message);
    }

    /// <summary>
    /// 卡卡說登出成功開始做相關檔案的刪除
    /// </summary>
    private void onLogoutComplete()
    {
        DebugLog("onLogoutComplete", string.Empty, LogType.Log);
        //要從中斷的地方開始，才比較好Debug，故關閉遊戲
        Main.SystemFile.CleanAccountInfo();
        // Nothing after this runs; on the next launch the account info is already cleared.
        Application.Quit();
    }

    /// <summary>
    /// 卡卡說登出失敗
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    private void onLogoutError(string status, string message)
    {
        DebugLog("onLogoutError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    /// <summary>
    /// 登出卡卡說成功
    /// </summary>
    private void onUnregisterComplete()
    {
        DebugLog("onUnregisterComplete", string.Empty, LogType.Log);
        Main.SystemFile.CleanAccountInfo();
        // Same ending as onLogoutComplete: account info cleared, then quit.
        Application.Quit();
    }

    /// <summary>
    /// 卡卡說登出失敗
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    private void onUnregisterError(string status, string message)
    {
        DebugLog("onUnregisterError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    private void onPostStoryComplete()
    {
        DebugLog("onPostStoryComplete", string.Empty, LogType.Log);

        Kakao.ShowAlertMessage("Complete post story!");
    }

    private void onPostStoryError(string status, string message)
    {
        DebugLog("onPostStoryError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    /// <summary>
    /// 與卡卡說好友建立成功要做的事情
    /// </summary>
    private void onInviteInfoComlete()
    {
        // Calls Clear on each old entry and drops the array before building a new one; the loop
        // condition also covers a null array.
        for (int i = 0; FriendInviteInfo != null && i < FriendInviteInfo.Length; i++)
        {
            if (FriendInviteInfo[i] != null)
                FriendInviteInfo[i].Clear();

            FriendInviteInfo[i] = null;
        }
        FriendInviteInfo = null;

        DebugLog("onInviteInfoComlete", "inviteNodeCount=" + KakaoFriends.Instance.friends.Count, LogType.Log);
        // One entry per Kakao friend, in the SDK list order, copying user ID, nickname, avatar URL
        // and message-block state.
        FriendInviteInfo = new TFB_FriendInfo[KakaoFriends.Instance.friends.Count];
        for (int i = 0; i < KakaoFriends.Instance.friends.Count; i++)
        {
            FriendInviteInfo[i] = new TFB_FriendInfo();
            FriendInviteInfo[i].ID = KakaoFriends.Instance.friends[i].userid;
            FriendInviteInfo[i].Name = KakaoFriends.Instance.friends[i].nickname;
            FriendInviteInfo[i].AvatarURL = KakaoFriends.Instance.friends[i].profileImageUrl;
            FriendInviteInfo[i].BlockMsg = KakaoFriends.Instance.friends[i].messageBlocked;
        }

        // Slots are set up before any download starts, so later UpdateContent calls have a slot
        // for each friend.
        if (Main.UIManager.UIKakao != null) Main.UIManager.UIKakao.AllocateInviteSlot();

        // With the panel open, up to five downloads run at once and the panel's UpdateContent is
        // the callback; otherwise the downloads go one after another in the background.
        if (Main.UIManager.UIKakao != null && Main.UIManager.UIKakao.Opened)
            Kakao_GetAllFriendsAvatar(DownloadKind.Multiplex, FriendKind.NonApp, Main.UIManager.UIKakao.UpdateContent);
        else
            Kakao_GetAllFriendsAvatar(DownloadKind.Queue, FriendKind.NonApp);
    }

    /// <summary>
    /// 與卡卡說好友建立失敗後要做的事情
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    private void onFriendsError(string status, string message)
    {
        DebugLog("onFriendsError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    private void onFriendComplete()
    {
        // Same rebuild as onInviteInfoComlete, but from appFriends into FriendInAppInfo, with no
        // slot set-up or avatar download.
        for (int i = 0; FriendInAppInfo != null && i < FriendInAppInfo.Length; i++)
        {
            if (FriendInAppInfo[i] != null)
                FriendInAppInfo[i].Clear();

            FriendInAppInfo[i] = null;
        }
        FriendInAppInfo = null;

        DebugLog("onFriendsComplete", "friendNodeCount=" + KakaoFriends.Instance.appFriends.Count, LogType.Log);
        FriendInAppInfo = new TFB_FriendInfo[KakaoFriends.Instance.appFriends.Count];
        for (int i = 0; i < KakaoFriends.Instance.appFriends.Count; i++)
        {
            FriendInAppInfo[i] = new TFB_FriendInfo();
            FriendInAppInfo[i].ID = KakaoFriends.Instance.appFriends[i].userid;
            FriendInAppInfo[i].Name = KakaoFriends.Instance.appFriends[i].nickname;
            FriendInAppInfo[i].AvatarURL = KakaoFriends.Instance.appFriends[i].profileImageUrl;
            FriendInAppInfo[i].BlockMsg = KakaoFriends.Instance.appFriends[i].messageBlocked;
        }
    }

    /// <summary>
    /// 與卡卡說本機使用者建立成功
    /// </summary>
    private void onLocalUserComplete()
    {
        // A fresh SelfInfo replaces the old one, so its Avatar is unset until DownloadSelfIcon
        // finishes.
        SelfInfo = new TFB_SelfInfo();
        SelfInfo.ID = KakaoLocalUser.Instance.userId;
        // ID64 holds the numeric form of the same user ID.
        SelfInfo.ID64 = SelfInfo.ID.ToLong();
        SelfInfo.Name = KakaoLocalUser.Instance.nickName;
        SelfInfo.AvatarURL = KakaoLocalUser.Instance.profileImageUrl;

        string hashedTalkUserId = KakaoLocalUser.Instance.hashedTalkUserId;
        isBlockMessage = KakaoLocalUser.Instance.messageBlocked;
        SelfInfo.Verified = KakaoLocalUser.Instance.verified.ToString();
        string countryIso = KakaoLocalUser.Instance.countryIso;

        DebugLog("onLocalUserComplete", string.Format("nickName={0}, hashedTalkUserId={1}, userId={2}, profileImageUrl={3}, countryIso={4}, messageBlocked={5}, verified={6}",
                        SelfInfo.Name, hashedTalkUserId, SelfInfo.ID, SelfInfo.AvatarURL, countryIso, isBlockMessage, SelfInfo.Verified), LogType.Log);

        // The alert lists only the non-empty fields, each as a label, the value and a newline, and
        // ends with the block flag as "true" or "false".
        string msg = string.Empty;

        if (SelfInfo.Name != null && SelfInfo.Name.Length > 0)
        {
            msg += "nickName : ";
            msg += SelfInfo.Name;
            msg += "\n";
        }

        if (hashedTalkUserId != null && hashedTalkUserId.Length > 0)
        {
            msg += "hashedTalkUserId :";
            msg += hashedTalkUserId;
            msg += "\n";
        }

        if (SelfInfo.ID != null && SelfInfo.ID.Length > 0)
        {
            msg += "userId :";
            msg += SelfInfo.ID;
            msg += "\n";
        }

        if (SelfInfo.AvatarURL != null && SelfInfo.AvatarURL.Length > 0)
        {
            msg += "profileImageUrl :";
            msg += SelfInfo.AvatarURL;
            msg += "\n";
        }

        if (countryIso != null && countryIso.Length > 0)
        {
            msg += "countryIso :";
            msg += countryIso;
            msg += "\n";
        }

        msg += !isBlockMessage ? "false" : "true";
        Kakao.ShowAlertMessage(msg);

        // Starts the user-info load, whose completion goes on to load game friends; the callback
        // below does not wait for it.
        leaderboard.loadGameUserInfo(onGameUserInfoComplete, onGameUserInfoError);

        // Priority order is SosicalLoginFinish, then OnLoginGame, then OnBindGame; only the first
        // non-null one runs and is cleared, and any other stays set until a later completion.
        if (SosicalLoginFinish != null)
        {
            SosicalLoginFinish();
            SosicalLoginFinish = null;
        }
        else if (OnLoginGame != null)
        {
            OnLoginGame(eLoginType.LoginType_Kakao);
            OnLoginGame = null;
        }
        else if (OnBindGame != null)
        {
            OnBindGame(eLoginType.LoginType_Kakao);
            OnBindGame = null;
        }

        // The icon download starts after the callback has run, so code in that callback sees
        // SelfInfo.Avatar still unset.
        DownloadSelfIcon();
    }

    /// <summary>
    /// 與卡卡說本機使用者建立失敗
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    private void onLocalUserError(string status, string message)
    {
        DebugLog("onLocalUserError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);

        // A failed LocalUser falls back to a fresh Login, whose success asks LocalUser again, so
        // repeated failures repeat this cycle.
        Kakao.Login(onLoginComplete, onLoginError);
    }

    private void onSendMessageComplete()
    {
        DebugLog("onSendMessageComplete", string.Empty, LogType.Log);

        Kakao.ShowAlertMessage("Succeed SendMessage");
        // Without stored IDs the buttons cannot be found, and SendMsg_015_003 is not sent.
        if (tempKakaoIdAry == null)
        {
            DebugLog("onSendMessageComplete", "邀請成功但沒有tempID，無法隱藏按鈕以及送協定", LogType.Error);
            return;
        }

        for (int i = 0; i < tempKakaoIdAry.Length; i++)
        {
            // Each stored ID has its button disabled, including any extra receivers that
            // IInviteFriends warned about.
            Main.UIManager.UIKakao.DisableBtn(tempKakaoIdAry[i]);
        }

        tempKakaoIdAry = null;
        tempPlayerID = 0;
        // The server message goes out after the pending state has been cleared.
        Main.NetManage.SendMsg_015_003();
    }

    private void onSendMessageError(string status, string message)
    {
        DebugLog("onSendMessageError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);

        // Buttons are disabled on failure as well as on success, and the panel is refreshed at the
        // end.
        for (int i = 0; tempKakaoIdAry != null && i < tempKakaoIdAry.Length; i++)
        {
            Main.UIManager.UIKakao.DisableBtn(tempKakaoIdAry[i]);
        }

        tempKakaoIdAry = null;
        tempPlayerID = 0;

        // The listed status codes each pick a set text under the invite title; any other code
        // shows the SDK message under the title "Kakao". The native alert from
        // showAlertErrorMessage has already been shown as well.
        switch (status)
        {
            case "-14":
                GlobalFunction.MessageBox(CONSTSTRING.KAKAO_INVITE_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_14);
                break;
            case "-16":
                GlobalFunction.MessageBox(CONSTSTRING.KAKAO_INVITE_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_16);
                break;
            case "-17":
                GlobalFunction.MessageBox(CONSTSTRING.KAKAO_INVITE_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_17);
                break;
            case "-31":
                GlobalFunction.MessageBox(CONSTSTRING.KAKAO_INVITE_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_31);
                break;
            case "-32":
                GlobalFunction.MessageBox(CONSTSTRING.KAKAO_INVITE_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_32);
                break;
            default:
                GlobalFunction.MessageBox("Kakao", message);
                break;
        }
        Main.UIManager.UIKakao.UpdateContent();
    }

    private void onSendGiftMessageComplete()
    {
        DebugLog("onSendGiftMessageComplete", string.Empty, LogType.Log);

        Kakao.ShowAlertMessage("Succeed SendGiftMessage");
        // Both values are needed: the player ID for the gift box and server message, and the Kakao
        // ID for the button.
        if (tempPlayerID == 0 ||
            tempKakaoIdAry == null)
        {
            DebugLog("onSendGiftMessageComplete", "送禮成功但沒有tempGiftID，無法隱藏按鈕以及送協定", LogType.Error);
            tempPlayerID = 0;
            tempKakaoIdAry = null;
            return;
        }
        // Order: the gift is recorded locally, the friend's button is disabled, then
        // SendMsg_015_006 carries the same player ID to the server.
        Main.SaveData.KKGiftBox.AddGift(tempPlayerID);
        Main.UIManager.UIKakao.DisableBtn(tempKakaoIdAry[0]);
        Main.NetManage.SendMsg_015_006(tempPlayerID);
        tempPlayerID = 0;
        tempKakaoIdAry = null;
    }

    private void onSendGiftMessageError(string status, string message)
    {
        DebugLog("onSendGiftMessageError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);

        // Cleared before the message box, so nothing from the failed gift is left pending.
        tempKakaoIdAry = null;
        tempPlayerID = 0;

        // Same mapping as onSendMessageError but under the gift title; there is no "-32" case
        // here, so that code falls to the default SDK message.
        switch (status)
        {
            case "-14":
                GlobalFunction.MessageBox(CONSTSTRING.KAKAO_GIFT_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_14);
                break;
            case "-16":
                GlobalFunction.MessageBox(CONSTSTRING.KAKAO_GIFT_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_16);
                break;
            case "-17":
                GlobalFunction.MessageBox(CONSTSTRING.KAKAO_GIFT_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_17);
                break;
            case "-31":
                GlobalFunction.MessageBox(CONSTSTRING.KAKAO_GIFT_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_31);
                break;
            default:
                GlobalFunction.MessageBox("Kakao", message);
                break;
        }
    }

    private void onSendImageMessageComplete()
    {
        DebugLog("onSendImageMessageComplete", string.Empty, LogType.Log);

        Kakao.ShowAlertMessage("Succeed SendImageMessage");
    }

    private void onSendImageMessageError(string status, string message)
    {
        DebugLog("onSendImageMessageError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    private void onSendInviteImageMessageComplete()
    {
        DebugLog("onSendInviteImageMessageComplete", string.Empty, LogType.Log);

        Kakao.ShowAlertMessage("Succeed SendInviteImageMessage");
    }

    private void onSendInviteImageMessageError(string status, string message)
    {
        DebugLog("onSendInviteImageMessageError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    /// <summary>
    /// Reads the KakaoGameInfo values, logs them and shows them in an alert; nothing is stored on
    /// this instance.
    /// </summary>
    private void onGameInfoComplete()
    {
        DebugLog("onGameInfoComplete", string.Empty, LogType.Log);

        string maxHeart = KakaoGameInfo.Instance.max_heart.ToString();
        string rechageableHeart = KakaoGameInfo.Instance.rechargeable_heart.ToString();
        string heartRegenInterval = KakaoGameInfo.Instance.heart_regen_interval.ToString();
        string gameMessageInterval = KakaoGameInfo.Instance.game_message_interval.ToString();
        string invitationInterval = KakaoGameInfo.Instance.invitation_interval.ToString();

        string nextScoreResetTime = KakaoGameInfo.Instance.next_score_reset_time.ToString();
        string lastScoreResetTime = KakaoGameInfo.Instance.last_score_reset_time.ToString();

        string lastScoreResetTimeStamp = KakaoGameInfo.Instance.last_score_reset_timestamp.ToString();
        string nextScoreResetTimeStamp = KakaoGameInfo.Instance.next_score_reset_timestamp.ToString();

        string minVersionForiOS = KakaoGameInfo.Instance.min_version_for_ios;
        string currentVersionForiOS = KakaoGameInfo.Instance.current_version_for_ios;
        string minVersionForAndroid = KakaoGameInfo.Instance.min_version_for_android;
        string currentVersionForAndroid = KakaoGameInfo.Instance.current_version_for_android;
        string notice = KakaoGameInfo.Instance.notice;

        DebugLog("onGameInfoComplete", "maxHeart_" + maxHeart + ", rechageableHeart_" + rechageableHeart + ", heartRegenInterval_" + heartRegenInterval +
                        ", gameMessageInterval_" + gameMessageInterval + ", invitationInterval_" + invitationInterval +
                        ", nextScoreResetTime_" + nextScoreResetTime + ", lastScoreResetTime_" + lastScoreResetTime +
                        ", nextScoreResetTimeStamp_" + nextScoreResetTimeStamp + ", lastScoreResetTimeStamp_" + lastScoreResetTimeStamp +
                        ", minVersionForiOS_" + minVersionForiOS + ", currentVersionForiOS_" + currentVersionForiOS +
                        ", minVersionForAndroid_" + minVersionForAndroid + ", currentVersionForAndroid_" + currentVersionForAndroid +
                        ", notice_" + notice, LogType.Log);

        // Same pattern as onLocalUserComplete: one label and value per line, with null or empty
        // values left out.
        string msg = string.Empty;

        if (maxHeart != null && maxHeart.Length > 0)
        {
            msg += "maxHeart : ";
            msg += maxHeart;
            msg += "\n";
        }

        if (heartRegenInterval != null && heartRegenInterval.Length > 0)
        {
            msg += "heartRegenInterval :";
            msg += heartRegenInterval;
            msg += "\n";
        }

        if (rechageableHeart != null && rechageableHeart.Length > 0)
        {
            msg += "rechageableHeart :";
            msg += rechageableHeart;
            msg += "\n";
        }

        if (gameMessageInterval != null && gameMessageInterval.Length > 0)
        {
            msg += "gameMessageInterval :";
            msg += gameMessageInterval;
            msg += "\n";
        }

        if (invitationInterval != null && invitationInterval.Length > 0)
        {
            msg += "invitationInterval :";
            msg += invitationInterval;
            msg += "\n";
        }

        if (nextScoreResetTime != null && nextScoreResetTime.Length > 0)
        {
            msg += "nextScoreResetTime :";
            msg += nextScoreResetTime;
            msg += "\n";
        }

        if (lastScoreResetTime != null && lastScoreResetTime.Length > 0)
        {
            msg += "lastScoreResetTime :";
            msg += lastScoreResetTime;
            msg += "\n";
        }

        if (nextScoreResetTimeStamp != null && nextScoreResetTimeStamp.Length > 0)
        {
            msg += "nextScoreResetTimeStamp :";
            msg += nextScoreResetTimeStamp;
            msg += "\n";
        }

        if (lastScoreResetTimeStamp != null && lastScoreResetTimeStamp.Length > 0)
        {
            msg += "lastScoreResetTimeStamp :";
            msg += lastScoreResetTimeStamp;
            msg += "\n";
        }

        if (minVersionForiOS != null && minVersionForiOS.Length > 0)
        {
            msg += "minVersionForiOS :";
            msg += minVersionForiOS;
            msg += "\n";
        }

        if (currentVersionForiOS != null && currentVersionForiOS.Length > 0)
        {
            msg += "currentVersionForiOS :";
            msg += currentVersionForiOS;
            msg += "\n";
        }

        if (minVersionForAndroid != null && minVersionForAndroid.Length > 0)
        {
            msg += "minVersionForAndroid :";
            msg += minVersionForAndroid;
            msg += "\n";
        }

        if (currentVersionForAndroid != null && currentVersionForAndroid.Length > 0)
        {
            msg += "currentVersionForAndroid :";
            msg += currentVersionForAndroid;
            msg += "\n";
        }

        if (notice != null && notice.Length > 0)
        {
            msg += "notice :";
            msg += notice;
            msg += "\n";
        }

        Kakao.ShowAlertMessage(msg);
    }

    private void onGameInfoError(string status, string message)
    {
        DebugLog("onGameInfoError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    /// <summary>
    /// 利用SDK取得自己的資訊
    /// </summary>
    public void Kakao_Leaderboard_LoadGameUserInfo()
    {
        DebugLog("Kakao_Leaderboard_LoadGameUserInfo", string.Empty, LogType.Log);

        // The result goes to onGameUserInfoComplete, which shows an alert and then calls
        // Kakao_LoadGameFriends.
        leaderboard.loadGameUserInfo(onGameUserInfoComplete, onGameUserInfoError);
    }

    /// <summary>
    /// 確認是否有下載成功，進來的都有下載成功，只是沒東西的部分要判斷是否為空，如果為空表示未設置
    /// </summary>
    private void onGameUserInfoComplete()
    {
        string msg = string.Empty;

        string userId = KakaoGameUserInfo.Instance.user_id;
        string nickname = KakaoGameUserInfo.Instance.nickname;
        string profileImageUrl = KakaoGameUserInfo.Instance.profile_image_url;

        // Turned into "true" or "false", so the message_blocked line is always in the alert.
        string message_blocked = !KakaoGameUserInfo.Instance.message_blocked ? "false" : "true";

        string exp = KakaoGameUserInfo.Instance.exp.ToString();
        string heart = KakaoGameUserInfo.Instance.heart.ToString();
        string heart_regen_starts_at = KakaoGameUserInfo.Instance.heart_regen_starts_at.ToString();
        // Byte arrays are read as UTF-8 text; a null array stays null and its line is left out of
        // the alert.
        string publicData = KakaoGameUserInfo.Instance.publicData != null ? System.Text.Encoding.UTF8.GetString(KakaoGameUserInfo.Instance.publicData) : null;
        string privateData = KakaoGameUserInfo.Instance.privateData != null ? System.Text.Encoding.UTF8.GetString(KakaoGameUserInfo.Instance.privateData) : null;
        string message_count = KakaoGameUserInfo.Instance.message_count.ToString();

        DebugLog("onGameUserInfoComplete", "user_id_" + userId + ", nickname_" + nickname + ", profile_image_url_" + profileImageUrl +
                        ", message_blocked_" + message_blocked + ", exp_" + exp + ", heart_" + heart + ", heart_regen_starts_at_" + heart_regen_starts_at +
                        ", publicData_" + publicData + ", privateData_" + privateData + ", message_count_" + message_count, LogType.Log);
        if (userId != null && userId.Length > 0)
        {
            msg += "user_id : ";
            msg += userId;
            msg += "\n";
        }
        if (nickname != null && nickname.Length > 0)
        {
            msg += "nickname : ";
            msg += nickname;
            msg += "\n";
        }
        if (profileImageUrl != null && profileImageUrl.Length > 0)
        {
            msg += "profile_image_url : ";
            msg += profileImageUrl;
            msg += "\n";
        }
        if (exp != null && exp.Length > 0)
        {
            msg += "exp : ";
            msg += exp;
            msg += "\n";
        }
        if (heart != null && heart.Length > 0)
        {
            msg += "heart : ";
            msg += heart;
            msg += "\n";
        }
        if (message_blocked != null && message_blocked.Length > 0)
        {
            msg += "message_blocked : ";
            msg += message_blocked;
            msg += "\n";
        }
        if (heart_regen_starts_at != null && heart_regen_starts_at.Length > 0)
        {
            msg += "heart_regen_starts_at : ";
            msg += heart_regen_starts_at;
            msg += "\n";
        }
        if (publicData != null && publicData.Length > 0)
        {
            msg += "publicData : ";
            msg += publicData;
            msg += "\n";
        }
        if (privateData != null && privateData.Length > 0)
        {
            msg += "privateData : ";
            msg += privateData;
            msg += "\n";
        }
        if (message_count != null && message_count.Length > 0)
        {
            msg += "message_count : ";
            msg += message_count;
            msg += "\n";
        }

        Kakao.ShowAlertMessage(msg);

        // Ends the login chain by loading game friends; Kakao_LoadGameFriends does nothing when
        // the lists are already present.
        Kakao_LoadGameFriends();
    }

    /// <summary>
    /// 卡卡說如果連線有出狀況
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    private void onGameUserInfoError(string status, string message)
    {
        DebugLog("onGameUserInfoError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    private void onUpdateUserComplete()
    {
        DebugLog("onUpdateUserComplete", string.Empty, LogType.Log);
        // Reloads user info after an update; through onGameUserInfoComplete this also reaches
        // Kakao_LoadGameFriends.
        leaderboard.loadGameUserInfo(onGameUserInfoComplete, onGameUserInfoError);
    }

    private void onUpdateUserError(string status, string message)
    {
        DebugLog("onUpdateUserError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    private void onUseHeartComplete()
    {
        DebugLog("onUseHeartComplete", string.Empty, LogType.Log);
        // Same reload as onUpdateUserComplete, after a heart is used.
        leaderboard.loadGameUserInfo(onGameUserInfoComplete, onGameUserInfoError);
    }

    private void onUseHeartError(string status, string message)
    {
        DebugLog("onUseHeartError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    private void onUpdateResultComplete()
    {
        DebugLog("onUpdateResultComplete", string.Empty, LogType.Log);
        // Same reload after a single result update.
        leaderboard.loadGameUserInfo(onGameUserInfoComplete, onGameUserInfoError);
    }

    private void onUpdateResultError(string status, string message)
    {
        DebugLog("onUpdateResultError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    private void onUpdateMultipleResultComplete()
    {
        DebugLog("onUpdateMultipleResultComplete", string.Empty, LogType.Log);
        // Same reload after a multiple result update.
        leaderboard.loadGameUserInfo(onGameUserInfoComplete, onGameUserInfoError);
    }

    private void onUpdateMultipleResultError(string status, string message)
    {
        DebugLog("onUpdateResultError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    private void onLoadLeaderboardComplete()
    {
        DebugLog("onLoadLeaderboardComplete", string.Empty, LogType.Log);
    }

    private void onLoadLeaderboardError(string status, string message)
    {
        DebugLog("onLoadLeaderboardError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    private void onLoadGameFriendsComplete()
    {
        DebugLog("onLoadGameFriendsComplete", string.Empty, LogType.Log);

        // Old entries in both lists are cleared and both arrays dropped before rebuilding;
        // FriendInAppInfo_Dic is not changed here.
        for (int i = 0; FriendInAppInfo != null && i < FriendInAppInfo.Length; i++)
        {
            if (FriendInAppInfo[i] != null)
                FriendInAppInfo[i].Clear();
            FriendInAppInfo[i] = null;
        }
        FriendInAppInfo = null;

        for (int i = 0; FriendInviteInfo != null && i < FriendInviteInfo.Length; i++)
        {
            if (FriendInviteInfo[i] != null)
                FriendInviteInfo[i].Clear();
            FriendInviteInfo[i] = null;
        }
        FriendInviteInfo = null;

        DebugLog("onLoadGameFriendsComplete", "leaderboardFriendNodeCount=" + KakaoGameFriends.Instance.leaderboardFriends.Count, LogType.Log);

        // One list is reused: filled with leaderboard friends, copied into FriendInAppInfo,
        // cleared, then filled with KakaoTalk friends for FriendInviteInfo.
        System.Collections.Generic.List<TFB_FriendInfo> tempInfo = new System.Collections.Generic.List<TFB_FriendInfo>();
        foreach (KeyValuePair<string, KakaoGameFriends.LeaderboardFriend> pair in KakaoGameFriends.Instance.leaderboardFriends)
        {
            KakaoGameFriends.LeaderboardFriend friendNode = pair.Value;

            // The local user can appear among the friends; comparing with KakaoGameUserInfo's
            // user_id drops that entry from both lists.
            if (friendNode.userid == KakaoGameUserInfo.Instance.user_id)
                continue;

            TFB_FriendInfo tempFriend = new TFB_FriendInfo();

            tempFriend = new TFB_FriendInfo();
            tempFriend.ID = friendNode.userid;
            tempFriend.Name = friendNode.nickname;
            tempFriend.AvatarURL = friendNode.profileImageUrl;
            tempFriend.BlockMsg = friendNode.messageBlocked;
            tempInfo.Add(tempFriend);

        }
        // ToArray copies the list, so the Clear that follows does not empty FriendInAppInfo.
        FriendInAppInfo = tempInfo.ToArray();
        tempInfo.Clear();
        
        DebugLog("onLoadGameFriendsComplete", "friendNodeCount=" + KakaoGameFriends.Instance.kakaotalkFriends.Count, LogType.Log);
        foreach (KeyValuePair<string, KakaoGameFriends.KakaotalkFriend> pair in KakaoGameFriends.Instance.kakaotalkFriends)
        {
            KakaoGameFriends.KakaotalkFriend friendNode = pair.Value;

            if (friendNode.userid == KakaoGameUserInfo.Instance.user_id)
                continue;

            TFB_FriendInfo tempFriend = new TFB_FriendInfo();

            tempFriend = new TFB_FriendInfo();
            tempFriend.ID = friendNode.userid;
            tempFriend.Name = friendNode.nickname;
            tempFriend.AvatarURL = friendNode.profileImageUrl;
            tempFriend.BlockMsg = friendNode.messageBlocked;
            tempInfo.Add(tempFriend);
        }
        // Entry order follows the enumeration of the SDK dictionary.
        FriendInviteInfo = tempInfo.ToArray();

        tempInfo.Clear();
    }

    /// <summary>
    /// 卡卡說送我們好友列表到伺服器的程式
    /// </summary>
    public void SendIdCacheData()
    {
        // The friend list has to be loaded first; without it nothing is sent.
        if (FriendInAppInfo == null)
        {
            DebugLog("SendIdCacheData", "No Load Friend", LogType.Warning);
            return;
        }
        // Sends only while VisitCityPlayerFacebookData is null; otherwise the method ends without
        // doing anything.
        if (Main.MainSceneManager.VisitCityPlayerFacebookData == null)
        {
            ushort IDLength = GlobalFunction.Int_To_Ushort(FriendInAppInfo.Length);
            // A count of 0 sends nothing and instead reports no data for the Facebook rank type.
            if (IDLength != 0)
            {
                long[] ID = new long[IDLength];
                for (int i = 0; i < FriendInAppInfo.Length; i++)
                {
                    // IDs go out in FriendInAppInfo order after ToLong, together with the count
                    // and the value 5.
                    ID[i] = FriendInAppInfo[i].ID.ToLong();
                }

                Main.NetManage.SendMsg_010_005(5, IDLength, ID);
            }
            else
                Main.MainSceneManager.CatchRankDataFromServerNodata(UI_Rank.UnitTypes.Facebook);
        }
    }

    /// <summary>
    /// 卡卡說如果連線有出狀況
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    private void onLoadGameFriendsError(string status, string message)
    {
        DebugLog("onLoadGameFriendsError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    /// <summary>
    /// 卡卡說讀取訊息成功
    /// </summary>
    private void onLoadGameMessagesComplete()
    {
        DebugLog("onLoadGameMessagesComplete", string.Empty, LogType.Log);

        GiftMessage_Dic.Clear();
        foreach (KeyValuePair<string, KakaoGameMessages.GameMessage> pair in KakaoGameMessages.Instance.gameMessages)
        {
            KakaoGameMessages.GameMessage val = pair.Value;

            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
            // sentAt seconds are added to the Unix epoch plus eight hours, the same conversion
            // SetGiftMessage uses.
            DateTime tempTime = dt.AddHours(8).AddSeconds(val.sentAt);
            // A message is kept while its sent time plus one day is still after
            // GlobalFunction.ServerDateTime. Example: a message 2 hours older than server time
            // passes and is kept; one 30 hours older fails the test and is accepted instead.
            if (DateTime.Compare(tempTime.AddDays(1), GlobalFunction.ServerDateTime) > 0)
            {
                // An expired message is never added here; accepting it sets tmpMsgID to its ID,
                // and the later Remove in onAcceptGameMessageComplete finds no such key and does
                // nothing.
                KKGiftMessage tempReward = new KKGiftMessage();
                tempReward.SetGiftMessage(val);

                // Dictionary.Add throws ArgumentException if a messageId comes up twice in one
                // load.
                GiftMessage_Dic.Add(tempReward.messageId, tempReward);
            }
            else
                Kakao_AcceptGameMessage(false, val.messageId);

            DebugLog("LoadGameMessage", string.Format("messageID:{0} senderID:{1} senderName:{2}",
            val.messageId, val.senderId, val.senderNickName), LogType.Log);
        }

        // The mailbox is refreshed once, after the whole loop.
        if (Main.UIManager.UIMailBox != null)
            Main.UIManager.UIMailBox.UpdateContent();
    }

    /// <summary>
    /// 卡卡說讀取訊息失敗
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    private void onLoadGameMessagesError(string status, string message)
    {
        DebugLog("onLoadGameMessagesError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    /// <summary>
    /// 卡卡說收到單一訊息，移除訊息
    /// </summary>
    private void onAcceptGameMessageComplete()
    {
        DebugLog("onAcceptGameMessageComplete", string.Empty, LogType.Log);

        Kakao.ShowAlertMessage("Completed accept message!");
        // Removes only the message named by the latest accept call; a null tmpMsgID skips the
        // removal, and the mailbox is told either way.
        if (tmpMsgID != null)
            GiftMessage_Dic.Remove(tmpMsgID);
        tmpMsgID = null;
        if (Main.UIManager.UIMailBox != null)
            Main.UIManager.UIMailBox.onKKAcceptGameMessageComplete();
    }

    /// <summary>
    /// 卡卡說收到單一訊息，移除訊息失敗
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    private void onAcceptGameMessageError(string status, string message)
    {
        // Cleared on failure, so a later completion cannot remove this ID.
        tmpMsgID = null;
        DebugLog("onAcceptGameMessageError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    /// <summary>
    /// 卡卡說收到全部訊息
    /// </summary>
    private void onAcceptAllGameMessagesComplete()
    {
        // All-accept completion leaves GiftMessage_Dic and tmpMsgID unchanged.
        DebugLog("onAcceptAllGameMessagesComplete", string.Empty, LogType.Log);
    }

    /// <summary>
    /// 卡卡說收到全部訊息失敗
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    private void onAcceptAllGameMessagesError(string status, string message)
    {
        DebugLog("onAcceptAllGameMessagesError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    /// <summary>
    /// 卡卡說別人送我訊息成功且建立是否要訊息給會被阻擋
    /// </summary>
    private void onBlockMessageComplete()
    {
        DebugLog("onBlockMessageComplete", string.Empty, LogType.Log);

        // Shows the block state from KakaoGameUserInfo; isBlockMessage is not updated here.
        Kakao.ShowAlertMessage("onBlockMessageComplete- current state : " + KakaoGameUserInfo.Instance.message_blocked);
    }

    /// <summary>
    /// 卡卡說別人送我訊息失敗或是建立是否要訊息給會被阻擋
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    private void onBlockMessageError(string status, string message)
    {
        DebugLog("onBlockMessageError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    private void onDeleteUserInfoComplete()
    {
        DebugLog("onDeleteUserInfoComplete", string.Empty, LogType.Log);
    }

    private void onDeleteUserInfoError(string status, string message)
    {
        DebugLog("onDeleteUserInfoError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    private void onSendGameMessageComplete()
    {
        DebugLog("onSendGameMessageComplete", string.Empty, LogType.Log);

        Kakao.ShowAlertMessage("Succeed SendGameMessage");
    }

    private void onSendGameMessageError(string status, string message)
    {
        DebugLog("onSendGameMessageError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    private void onSendInviteGameMessageComplete()
    {
        DebugLog("onSendInviteGameMessageComplete", string.Empty, LogType.Log);

        Kakao.ShowAlertMessage("Succeed SendInviteGameMessage");
    }

    private void onSendInviteGameMessageError(string status, string message)
    {
        DebugLog("onSendInviteGameMessageError", "status_" + status + ", message_" + message, LogType.Log);
        showAlertErrorMessage(status, message);
    }

    #endregion

    #region SelfIcon download
    /// <summary>
    /// 下載自身的Icon
    /// </summary>
    private void DownloadSelfIcon()
    {
        // The coroutine runs on Main.Instance because this class is not a MonoBehaviour; without a
        // login it only logs.
        if (IsLoggedIn)
            Main.Instance.StartCoroutine(DownKakaoSelfIcon());
        else
            DebugLog("DownloadSelfIcon", "No Login", LogType.Log);
    }

    /// <summary>
    /// 下載自身的Icon(功能)
    /// </summary>
    /// <returns></returns>
    private IEnumerator DownKakaoSelfIcon()
    {
        DebugLog("DownloadSelfIcon", "Start", LogType.Log);

        if (SelfInfo == null)
        {
            DebugLog("DownloadSelfIcon", "SelfInfo is null", LogType.Warning);
            yield break;
        }

        // A missing URL gets the shared black texture, so the UI has something to draw.
        if (string.IsNullOrEmpty(SelfInfo.AvatarURL))
        {
            DebugLog("DownloadSelfIcon", "SelfInfo AvatarURL is Empty or null", LogType.Warning);
            SelfInfo.Avatar = EmptyHeadIcon;
            yield break;
        }
        WWW url = new WWW(SelfInfo.AvatarURL);
        yield return url;

        SelfInfo.Avatar = url.texture;          //失敗也是NULL;
        url.Dispose();
        DebugLog("DownloadSelfIcon", "Finish", LogType.Log);
    }
    #endregion

    #region FriendAvatar download
    /// <summary>
    /// 以多工方式把全部未下載過的好友icon存起來，用id配對存取
    /// </summary>
    public void Kakao_GetAllInviteFriendsAvatar()
    {
        // Returns at once when the invite list is null or empty.
        if (FriendInviteInfo == null || FriendInviteInfo.Length == 0) return;

        // Same choice as at the end of onInviteInfoComlete: five at a time with a panel refresh
        // when it is open, otherwise one by one.
        if (Main.UIManager.UIKakao != null && Main.UIManager.UIKakao.Opened) {
            Kakao_GetAllFriendsAvatar (DownloadKind.Multiplex, FriendKind.NonApp, Main.UIManager.UIKakao.UpdateContent);
        } else {
            Kakao_GetAllFriendsAvatar (DownloadKind.Queue, FriendKind.NonApp);
        }


    }

    /// <summary>
    /// 把全部好友icon存起來，用id配對存取
    /// </summary>
    /// <param name="kind">全部自己撿還是有畫面就大家一起撿</param>
    /// <param name="friendKind">好友型態</param>
    /// <param name="callBack">call back用來更新畫面</param>
    private void Kakao_GetAllFriendsAvatar(DownloadKind kind = DownloadKind.Multiplex, FriendKind friendKind = FriendKind.All, Action callBack = null)
    {
        // A valid login is needed; otherwise it only logs, under the DownloadSelfIcon label.
        if (IsLoggedIn)
            Main.Instance.StartCoroutine(GetAllFriendsAvatar(kind, friendKind, callBack));
        else
            DebugLog("DownloadSelfIcon", "No Login", LogType.Log);
    }

    /// <summary>
    /// FB顯示空白圖片用的Texture2D
    /// </summary>
    public Texture2D EmptyHeadIcon
    {
        get
        {
            // Created once on first use; every caller gets the same texture object, so changing
            // its pixels changes every slot that shows it.
            if (blackTexture == null)
                CreateBlackTexture();
            return blackTexture;
        }
    }

    /// <summary>
    /// 頁面刷新用的圖片
    /// </summary>
    private void CreateBlackTexture()
    {
        // A 1x1 texture set to black; Apply uploads the pixel.
        blackTexture = new Texture2D(1 ,1);
        blackTexture.SetPixel(0, 0, Color.black);
        blackTexture.Apply();
    }

    /// <summary>
    /// 把全部好友icon存起來，用id配對存取(功能)
    /// </summary>
    /// <param name="kind">全部自己撿還是有畫面就大家一起撿</param>
    /// <param name="friendKind">好友型態</param>
    /// <param name="callBack">call back用來更新畫面</param>
    private IEnumerator GetAllFriendsAvatar(DownloadKind kind, FriendKind friendKind, Action callBack)
    {
        // Only NonApp reads FriendInviteInfo; InApp and All both read FriendInAppInfo. The array
        // is read once, so if a reload replaces the field during the downloads, the textures go
        // into the old array.
        var mFriendInfo = friendKind == FriendKind.NonApp ? FriendInviteInfo : FriendInAppInfo;
        if (mFriendInfo != null)
        {
            switch (kind)
            {
                // Queue mode downloads one avatar at a time, each yield waiting for its WWW to
                // finish; an entry with an empty URL gets EmptyHeadIcon without waiting.
                case DownloadKind.Queue:
                    int i = 0;
                    while (i < mFriendInfo.Length)
                    {
                        if (string.IsNullOrEmpty(mFriendInfo[i].AvatarURL))
                        {
                            DebugLog("GetAllFriendsAvatar", string.Format("{0} 's AvatarURL is null or empty", mFriendInfo[i].Name), LogType.Warning);
                            mFriendInfo[i].Avatar = EmptyHeadIcon;
                        }
                        else
                        {
                            string url = mFriendInfo[i].AvatarURL;
                            WWW www = new WWW(url);
                            yield return www;
                            if (www.texture != null)
                                DebugLog("GetFriendAvatar", i.ToString() + "有個人照", LogType.Log);
                            else
                                DebugLog("GetFriendAvatar", i.ToString() + "無個人照", LogType.Log);

                            mFriendInfo[i].Avatar = www.texture;
                            www.Dispose();
                        }
                        // The per-entry refresh happens only for the invite list while the panel
                        // is open.
                        if (friendKind == FriendKind.NonApp && Main.UIManager.UIKakao != null && Main.UIManager.UIKakao.Opened)
                        {
                            Main.UIManager.UIKakao.UpdateContent();
                        }
                        i++;
                    }
                    break;
                // temp and j move together; each pass starts GetPic calls until the cap is hit,
                // then waits 0.1 s and tries again as finished downloads free slots. Example: with
                // 12 friends and nothing else running, entries 0 to 4 start first, then after each
                // wait as many more as slots have freed, until all 12 have started.
                case DownloadKind.Multiplex:
                    int temp = 0;
                    while (temp < mFriendInfo.Length)
                    {
                        int j = temp;
                        while (j < mFriendInfo.Length)
                        {
                            // Starting stops when CoroutineCount reaches Max_Coroutine. The count
                            // is checked before it is incremented, so up to Max_Coroutine
                            // downloads (5) can run at once. Each GetPic
                            // decrements the count when it ends.
                            if (CoroutineCount >= Max_Coroutine)
                                break;

                            Main.Instance.StartCoroutine(GetPic(j, mFriendInfo));
                            CoroutineCount++;
                            j++;
                            temp++;
                        }
                        yield return new WaitForSeconds(0.1f);
                    }
                    break;
            }
            // In Multiplex mode this is reached once the last GetPic has started, not finished, so
            // callBack can run while downloads are still going; GetPic refreshes the panel as each
            // one ends.
            DebugLog("GetFriendAvatar", "Download Complete", LogType.Log);
            if (callBack != null)
            {
                callBack();
            }
        }
        else
        {
            DebugLog("GetFriendAvatar", "No Friend List", LogType.Log);
        }
        yield return 0;
    }

    /// <summary>
    /// 用ID下載好友頭像
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private IEnumerator GetPic(int index, TFB_FriendInfo[] Kakao_FriendInfo)
    {
        // An empty URL gets the placeholder texture without waiting.
        if (string.IsNullOrEmpty(Kakao_FriendInfo[index].AvatarURL)) {
            DebugLog ("GetPic", string.Format("{0} 's AvatarURL is null or empty", Kakao_FriendInfo [index].Name), LogType.Warning);
            Kakao_FriendInfo [index].Avatar = EmptyHeadIcon;
        } else {
            string url = Kakao_FriendInfo [index].AvatarURL;
            WWW www = new WWW (url);
            DebugLog ("FriendAvatarGetPic", string.Format ("ID:{0}, Name:{1}-頭像下載成功", Kakao_FriendInfo [index].ID, Kakao_FriendInfo [index].Name), LogType.Log);
            // The coroutine resumes once the download ends; the texture is then stored and the WWW
            // disposed.
            yield return www;

            Kakao_FriendInfo [index].Avatar = www.texture;           //失敗也是NULL;
            www.Dispose ();
        }
        // Taken off on both paths, so the Multiplex loop can start another download in this slot.
        CoroutineCount--;
        // Each finished avatar refreshes the panel while it is open.
        if (Main.UIManager.UIKakao != null && Main.UIManager.UIKakao.Opened) {
            Main.UIManager.UIKakao.UpdateContent ();
        }
    }
#endregion



    #region Debug
    /// <summary>
    /// 用此方法來顯示Log，以方便辨認是哪一個Class的Debug
    /// </summary>
    /// <param name="eventString">方法名稱</param>
    /// <param name="message">進入點</param>
    /// <param name="type">LogType</param>
    private void DebugLog(string eventString, string message = "", LogType type = LogType.Log)
    {
        // Each line reads Title, then the event in brackets, then the message; for example
        // ("GetPic", "x") gives "[Kakao][GetPic]x". LogType.Assert and LogType.Exception fall to
        // the default branch and log as plain messages.
        switch (type)
        {
            case LogType.Log:
                Debug.Log(string.Format("{0}[{1}]{2}", Title, eventString, message));
                break;
            case LogType.Warning:
                Debug.LogWarning(string.Format("{0}[{1}]{2}", Title, eventString, message));
                break;
            case LogType.Error:
                Debug.LogError(string.Format("{0}[{1}]{2}", Title, eventString, message));
                break;
            default:
                Debug.Log(string.Format("{0}[{1}]{2}", Title, eventString, message));
                break;
        }
    }
    #endregion

    /// <summary>
    /// A gift message from the Kakao inbox, filled by SetGiftMessage from an SDK GameMessage, with
    /// the sender's player ID decoded into GameID.
    /// </summary>
    public class KKGiftMessage
    {
        /// <summary>
        /// 對於卡卡說來說這是unique
        /// </summary>
        public string messageId { get; private set; }

        /// <summary>
        /// 卡卡說的ID
        /// </summary>
        public string senderId { get; private set; }

        /// <summary>
        /// 送給你卡卡說的朋友的暱稱
        /// </summary>
        public string senderNickName { get; private set; }

        /// <summary>
        /// 送給你卡卡說朋友的頭像URL!!!
        /// </summary>
        public string senderProfileImageUrl { get; private set; }

        /// <summary>
        /// 可能沒用的參考GameID
        /// </summary>
        public int GameID { get; private set; }

        /// <summary>
        /// 寄送時間
        /// </summary>
        public DateTime sentAt { get; private set; }

        /// <summary>
        /// 可能沒用的參考訊息計數
        /// </summary>
        public int messageCount { get; private set; }

        public KKGiftMessage()
        {

        }

        /// <summary>
        /// 清除歸零
        /// </summary>
        public void Clear()
        {
            // Resets messageId, senderNickName, GameID and messageCount; senderId,
            // senderProfileImageUrl and sentAt keep their values.
            messageId = null;
            senderNickName = null;
            GameID = 0;
            messageCount = 0;
        }

        /// <summary>
        /// 設定送禮訊息
        /// </summary>
        /// <param name="Message"></param>
        public void SetGiftMessage(KakaoGameMessages.GameMessage Message)
        {
            messageId = Message.messageId;
            senderId = Message.senderId;
            senderNickName = Message.senderNickName;
            senderProfileImageUrl = Message.senderProfileImageUrl;

            // Reverses the XOR applied in Kakao_SendGiftMsg. Convert.ToInt32 throws
            // FormatException if the payload is not integer text, and a null data array throws in
            // GetString.
            GameID = Convert.ToInt32(System.Text.Encoding.UTF8.GetString(Message.data)) ^ 584936;
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
            // Epoch plus eight hours plus sentAt seconds, matching the expiry check in
            // onLoadGameMessagesComplete.
            sentAt = dt.AddHours(8).AddSeconds(Message.sentAt);
            messageCount = Message.messageCount;
        }

        /// <summary>
        /// 訊息假資料
        /// </summary>
        /// <param name="i"></param>
        public void SetGiftMessageFake(int i)
        {
            // Test data: entry i gets the ID "KK_i", GameID 100000 + i and a sent time i hours
            // before server time; for example, i = 3 gives "KK_3", 100003 and three hours ago.
            messageId = "KK_" + Convert.ToString(i);
            senderNickName = "NickName_" + Convert.ToString(i);
            GameID = 100000 + i;
            sentAt = GlobalFunction.ServerDateTime.AddHours(-i);
            messageCount = i;
        }
    }
}
