/*
 * Wraps the Facebook Unity SDK in a lazily created singleton that logs the player in or binds the
 * account, loads the player's profile and several friend lists, and downloads their avatars. Most
 * requests share one shape: a public method checks FB.IsLoggedIn and issues an SDK call, and a
 * private callback parses the JSON with MiniJSON into TFB_ arrays held in fields. Login and bind
 * both end in GetSelfInfo_Callback, which fires at most one pending handler among ha, OnLoginGame
 * and OnBindGame and then clears it. Avatar downloads run as coroutines on Main.Instance, and
 * batched ones are throttled by shared slot counters. Results reach the rest of the game through
 * Main.UIManager refreshes and Main.NetManage messages, and the I-prefixed members at the end
 * expose them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

/// <summary>
/// Implements IGameReStart and SocialInterface; the I-prefixed members in the last region are that
/// surface and mostly forward to the FB_ methods.
/// </summary>
public class FbManage : IGameReStart, SocialInterface
{
    /// <summary>
    /// Chooses which cached array GetAllFriendsAvatar reads: All gives FB_FriendInfo, InApp gives
    /// FB_FriendInAppInfo, NonApp gives FB_FriendInviteInfo.
    /// </summary>
    private enum FriendKind { InApp, NonApp, All }

    const int Max_Coroutine = 5;     //同時間最多能下載幾個FB好友大頭貼
    /// <summary>
    /// Friend-avatar download slots in use: the Multiplex loop in GetAllFriendsAvatar raises it and
    /// the TFB_FriendInfo overload of GetPic lowers it. Every batch shares it, so two batches
    /// running together share the same five slots. Queue mode never touches it.
    /// </summary>
    int CoroutineCount;
    /// <summary>
    /// A separate slot counter for invited-by avatars, so those downloads never wait on
    /// friend-avatar slots; only GetWhoInvitedUAvatar and the TFB_WhoInvitedUInfo overload of
    /// GetPic change it.
    /// </summary>
    int CoroutineCount_ForInvited;
    /// <summary>
    /// Handles of the outer avatar coroutines from FB_GetAllFriendsAvatar, kept so FB_Logout can
    /// stop them; it grows by one per call until a logout clears it.
    /// </summary>
    List<Coroutine> m_FriendsAvatarCoroutines = new List<Coroutine>();

    #region Instance
    private static FbManage s_Instance;

    private FbManage()
    {
    }

    /// <summary>
    /// Creates the single instance on first access; the private constructor leaves this getter as
    /// the only way to obtain one.
    /// </summary>
    public static FbManage Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new FbManage();
            }
            return s_Instance;
        }
    }

    public void GameReStart()
    {
    }
    #endregion

    #region Member Var

    public TFB_SelfInfo FB_SelfInfo;
    /// <summary>
    /// Every friend from /me/friends, rebuilt whole on each GetAllFriendsInfo_Callback, so avatars
    /// from an earlier list are dropped.
    /// </summary>
    TFB_FriendInfo[] FB_FriendInfo;
    /// <summary>
    /// Up to 20 invitable friends chosen at random, replaced on each successful fetch.
    /// </summary>
    TFB_FriendInfo[] FB_FriendInviteInfo;
    /// <summary>
    /// In-app friends, filled with picture URLs by GetFriendPlayGOD_Callback and later narrowed by
    /// FB_Del_FriendInApp_NotInRank.
    /// </summary>
    TFB_FriendInfo[] FB_FriendInAppInfo;
    /// <summary>
    /// Up to 10 senders of app requests; stays null until a fetch finds at least one, and is set
    /// back to null by IRelease_WhoInviteFriendData.
    /// </summary>
    TFB_WhoInvitedUInfo[] FB_WhoInvitedUInfo;

    /// <summary>
    /// One-shot handler set by FB_Run and invoked then nulled once the profile is available.
    /// </summary>
    public MobileNetBase.OnLoginGameDelegate OnLoginGame = null;
    public MobileNetBase.OnBindGameDelegate OnBindGame = null;

    /// <summary>
    /// Copy of the ID list given to the last FB_InviteFriend, read by InviteFriend_Callback to
    /// disable those buttons; null when the invite had no explicit list.
    /// </summary>
    string[] tempInviteString;

    /// <summary>
    /// Keyed by numeric Facebook ID; only FB_Del_FriendInApp_NotInRank writes it and nothing clears
    /// it, so entries from earlier calls remain.
    /// </summary>
    Dictionary<long, TFB_FriendInfo> FB_FriendInAppInfo_Dic = new Dictionary<long, TFB_FriendInfo>();

    #region Interface

    public TFB_SelfInfo ISelf_Info { get { return FB_SelfInfo; } }
    public TFB_FriendInfo[] IFriend_Info { get { return FB_FriendInfo; } }
    public TFB_FriendInfo[] IFriendInvite_Info { get { return FB_FriendInviteInfo; } }
    public TFB_FriendInfo[] IFriendInApp_Info { get { return FB_FriendInAppInfo; } }
    public TFB_WhoInvitedUInfo[] IWhoInvitedU_Info { get { return FB_WhoInvitedUInfo; } }
    public Dictionary<long, TFB_FriendInfo> IFriendInApp_Dic { get { return FB_FriendInAppInfo_Dic; } }

    #endregion

    #endregion

    #region FB API
    public delegate void InitDelegate();

    /// <summary>
    /// Initialises the SDK; the completion callback only activates app tracking and does not log
    /// in.
    /// </summary>
    public static void FB_Init()
    {
        FB.Init(OnInitComplete_ActivateApp, OnHideUnity_Callback);
    }

    public static void FB_SetCanvasLayout()
    {
    }

    /// <summary>
    /// When already logged in with a cached profile the handler runs at once and is cleared;
    /// otherwise it waits in OnLoginGame until GetSelfInfo_Callback runs it. Login asks for the
    /// email and user_friends permissions.
    /// </summary>
    public void FB_Run(MobileNetBase.OnLoginGameDelegate aOnLoginGame)
    {
        OnLoginGame = aOnLoginGame;
        if (FB.IsLoggedIn)
        {
            if (FB_SelfInfo == null)
            {
                FB_GetSelfInfo();
            }
            else
            {
                if (OnLoginGame != null)
                {
                    OnLoginGame(eLoginType.LoginType_FB);
                    OnLoginGame = null;
                }
            }

        }
        else
        {
            Debug.Log("[FbManage]準備登入FB....");
            FB.Login("email,user_friends", Login_Callback);
        }
    }

    /// <summary>
    /// Pending handler of the Action-based flow; GetSelfInfo_Callback gives it priority over
    /// OnLoginGame and OnBindGame.
    /// </summary>
    System.Action ha;
    /// <summary>
    /// Adds to and removes from ha, but a later FB_Run(Action) replaces whatever was added, and ha
    /// is nulled after firing, so a subscription lasts for one login.
    /// </summary>
    public event System.Action SosicalLoginFinish
    {
        add { ha += value; }
        remove { ha -= value; }
    }
    /// <summary>
    /// Unlike the delegate overload, this one fetches /me again even when a profile is cached, so
    /// the handler only runs from the callback.
    /// </summary>
    public void FB_Run(System.Action aDosomething)
    {
        ha = aDosomething;
        if (FB.IsLoggedIn)
        {
            FB_GetSelfInfo();
        }
        else
        {
            Debug.Log("[FbManage]準備登入FB....");
            FB.Login("email,user_friends", Login_Callback);
        }
    }

    public void FB_RunBind()
    {
        // The default bind handler is Main.NetManage.SendMsg_001_031.
        FB_RunBind(new MobileNetBase.OnBindGameDelegate(Main.NetManage.SendMsg_001_031));
    }

    /// <summary>
    /// OnBindGame fires only if neither ha nor OnLoginGame is pending when the profile arrives,
    /// since GetSelfInfo_Callback checks those first.
    /// </summary>
    public void FB_RunBind(MobileNetBase.OnBindGameDelegate aOnBindGame)
    {
        OnBindGame = aOnBindGame;
        if (FB.IsLoggedIn)
        {
            FB_GetSelfInfo();
        }
        else
        {
            FB.Login("email,user_friends", LoginBindFB_Callback);
        }
    }

    /// <summary>
    /// Same branching as FB_RunBind but without setting OnBindGame, so it relies on a handler
    /// stored earlier.
    /// </summary>
    void OnInitCompleteBindFB_Callback()
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("[FbManage]FB已登入: 準備綁定FB....");
            FB_GetSelfInfo();
        }
        else
        {
            Debug.Log("[FbManage]FB未登入: 先準備登入FB....");
            FB.Login("email,user_friends", LoginBindFB_Callback);
        }
    }

    /// <summary>
    /// Three outcomes: an SDK error shows a message box; no error but still logged out is treated
    /// as a cancel and also shows a box; success logs a registration event tagged as a bind and
    /// fetches the profile.
    /// </summary>
    void LoginBindFB_Callback(FBResult result)
    {
        Debug.Log("[FbManage]FB.Login 完成: 準備綁定FB....");
        if (result.Error != null)
        {
            Debug.Log("[FbManage]Login Error!!   登入錯誤:\n" + result.Error);
            GlobalFunction.MessageBox("社群登入", "未知錯誤", null);
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("[FbManage]User cancel LoginFB!!  使用者取消登入FB");
            GlobalFunction.MessageBox("社群登入", "登入失敗", null);
        }
        else
        {
            Debug.Log("[FbManage]FB登入成功!");
            Debug.Log("[FbManage]FB.AccessToken 已取得");
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["fb_registration_method"] = "Facebook Bind";

            // The SDK's completed-registration event; the method parameter is what tells bind
            // apart from login.
            FB.AppEvents.LogEvent("fb_mobile_complete_registration", null, parameters);
            FB_GetSelfInfo();

        }
    }

    /// <summary>
    /// Rebuilds the friend list, which then restarts avatar downloads for all friends.
    /// </summary>
    public void FB_RefreshFriends()
    {
        FB_GetAllFriendsInfo();
    }

    /// <summary>
    /// Three independent requests whose callbacks nothing here orders; an avatar arriving before
    /// FB_SelfInfo exists is dropped, but GetSelfInfo_Callback asks for it again.
    /// </summary>
    public void Load_AllInfo()
    {
        FB_GetSelfAvatar();
        FB_GetSelfInfo();
        FB_GetAllFriendsInfo();
    }

    static void OnInitComplete_ActivateApp()
    {
        Debug.Log("[FbManage]FB.Init 完成: 準備啟用FB廣告追蹤....");
        FB.ActivateApp();
    }

    /// <summary>
    /// When already logged in, the profile is fetched only if some handler is pending; otherwise
    /// nothing more happens.
    /// </summary>
    void OnInitComplete_Callback()
    {
        FB.ActivateApp();
        Debug.Log("[FbManage]FB.Init 完成: 準備登入FB....");
        if (FB.IsLoggedIn)
        {
            if (OnLoginGame != null || ha != null)
            {
                FB_GetSelfInfo();
            }
        }
        else
        {
            FB.Login("email,user_friends", Login_Callback);
        }
    }

    /// <summary>
    /// Unlike LoginBindFB_Callback, a cancel here shows no message box; a success is tagged as a
    /// login.
    /// </summary>
    void Login_Callback(FBResult result)
    {
        
        if (result.Error != null)
        {
            Debug.Log("[FbManage]登入錯誤:\n" + result.Error);
            GlobalFunction.MessageBox("社群登入", "未知錯誤", null);
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("[FbManage]使用者取消登入FB");
        }
        else
        {
            Debug.Log("[FbManage]FB登入成功!");
            Debug.Log("[FbManage]FB.AccessToken 已取得");

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["fb_registration_method"] = "Facebook Login";

            FB.AppEvents.LogEvent("fb_mobile_complete_registration", null, parameters);

            FB_GetSelfInfo();

        }
    }


    static void OnHideUnity_Callback(bool isGameShown)
    {
        Debug.Log("[FbManage]遊戲顯示中? " + isGameShown);
    }

    /// <summary>
    /// Queries the app object by FB.AppId; the result is only logged.
    /// </summary>
    void FB_GetAppInfo()
    {
        if (FB.IsLoggedIn)
        {
            FB.API("/" + FB.AppId, HttpMethod.GET, GetAppInfo_Callback);
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    void GetAppInfo_Callback(FBResult response)
    {
        if (response.Text == null)
        {
            Debug.Log("[FbManage]取得App資訊:失敗");
            return;
        }

        // Every key read below must be present, since indexing a missing key of a Dictionary
        // throws KeyNotFoundException.
        var dict = (Dictionary<string, object>)Json.Deserialize(response.Text);
        Debug.Log( string.Format( "[FbManage]AppInfo:AppID = {0}, Name = {1}, Category = {2}, Subcategory = {3}, Link = {4}, Namespace = {5}, Icon_url = {6}, Logl_url = {7}, Daily_active_users = {8}, Weekly_active_users = {9}, Monthly_active_users = {10}, Daily_active_users_rank = {11}, Monthly_active_users_rank = {12}",
                                  dict["id"], dict["name"], dict["category"], dict["subcategory"], dict["link"], dict["namespace"],
                                  dict["icon_url"], dict["logo_url"], dict["daily_active_users"], dict["weekly_active_users"],
                                  dict["monthly_active_users"], dict["daily_active_users_rank"], dict["monthly_active_users_rank"]));
    }

    void FB_GetSelfAvatar()
    {
        if (FB.IsLoggedIn)
        {
            FB.API("/" + FB.UserId + "/picture", HttpMethod.GET, GetSelfAvatar_Callback);
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    /// <summary>
    /// The texture is kept only when a profile object exists; a Unity object converts to true in
    /// the if when it is a live object.
    /// </summary>
    void GetSelfAvatar_Callback(FBResult response)
    {
        if (response.Texture)
            Debug.Log("[FbManage]GetSelfAvatar:有個人照");
        else
            Debug.Log("[FbManage]GetSelfAvatar:無個人照");
        if (FB_SelfInfo == null) return;
        FB_SelfInfo.Avatar = response.Texture;
    }

    public void FB_GetSelfInfo()
    {
        if (FB.IsLoggedIn)
        {
            FB.API("/me", HttpMethod.GET, GetSelfInfo_Callback);
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    /// <summary>
    /// Returns null for a missing key, so the log line below works for any subset of fields;
    /// string.Format prints a null argument as empty text.
    /// </summary>
    private static object DictValue(Dictionary<string, object> d, string key)
    {
        object v;
        return d.TryGetValue(key, out v) ? v : null;
    }

    void GetSelfInfo_Callback(FBResult response)
    {
        // Only an exactly empty string counts as failure here.
        if (response.Text == string.Empty)
        {
            Debug.Log("[FbManage]取得個人資訊:失敗");
            return;
        }

        Debug.Log("[FbManage]" + response.Text);

        var dict = (Dictionary<string, object>)Json.Deserialize(response.Text);
        //在Console中輸出個人檔案
        Debug.Log(string.Format("[FbManage]SelfInfo: {0} : {1} : {2} : {3} : {4} : {5} : {6} : {7} : {8} : {9} : {10} : {11}",
                                    DictValue(dict, "id"), DictValue(dict, "name"), DictValue(dict, "first_name"), DictValue(dict, "last_name"), DictValue(dict, "link"), 
                                    DictValue(dict, "birthday"), DictValue(dict, "gender"), DictValue(dict, "email"), DictValue(dict, "timezone"), DictValue(dict, "locale"), 
                                    DictValue(dict, "verified"), DictValue(dict, "updated_time")));

        // A fresh object each time, so fields missing from this response stay at their defaults
        // instead of keeping old values, and any earlier avatar is lost.
        FB_SelfInfo = new TFB_SelfInfo();
        if (dict.ContainsKey("id")) { FB_SelfInfo.ID = dict["id"].ToString(); FB_SelfInfo.ID64 = FB_SelfInfo.ID.ToLong(); }
        if (dict.ContainsKey("name")) { FB_SelfInfo.Name = dict["name"].ToString(); }
        if (dict.ContainsKey("first_name")) { FB_SelfInfo.FirstName = dict["first_name"].ToString(); }
        if (dict.ContainsKey("last_name")) { FB_SelfInfo.LastName = dict["last_name"].ToString(); }
        if (dict.ContainsKey("link")) { FB_SelfInfo.Link = dict["link"].ToString(); }
        if (dict.ContainsKey("birthday")) { FB_SelfInfo.Birthday = dict["birthday"].ToString(); }
        if (dict.ContainsKey("gender")) { FB_SelfInfo.Gender = dict["gender"].ToString(); }
        if (dict.ContainsKey("email")) { FB_SelfInfo.Email = dict["email"].ToString(); }
        if (dict.ContainsKey("timezone")) { FB_SelfInfo.Timezone = dict["timezone"].ToString(); }
        if (dict.ContainsKey("locale")) { FB_SelfInfo.Locale = dict["locale"].ToString(); }
        if (dict.ContainsKey("verified")) { FB_SelfInfo.Verified = dict["verified"].ToString(); }
        if (dict.ContainsKey("updated_time")) { FB_SelfInfo.UpdatedTime = dict["updated_time"].ToString(); }

        // Asked for only after FB_SelfInfo exists, so GetSelfAvatar_Callback's null check passes
        // and the new object gets the picture.
        FB_GetSelfAvatar();


        // At most one handler fires per response, ha first, then OnLoginGame, then OnBindGame, and
        // each is cleared so a later refresh does not run it again. With both ha and OnBindGame
        // pending, only ha runs and OnBindGame waits for the next profile response.
        if (ha != null)
        {
            ha();
            ha = null;
        }
        else
        {
            if (OnLoginGame != null)
            {
                OnLoginGame(eLoginType.LoginType_FB);
                OnLoginGame = null;
            }
            else if (OnBindGame != null)
            {
                OnBindGame(eLoginType.LoginType_FB);
                OnBindGame = null;
            }
        }
    }
        
    //========================================================================================
    void FB_GetAllFriendsInfo()
    {
        if (FB.IsLoggedIn)
        {
            //依授權範圍, 取得所有朋友資訊
            FB.API("/me/friends", HttpMethod.GET, GetAllFriendsInfo_Callback);
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    void GetAllFriendsInfo_Callback(FBResult response)
    {
        if (response.Text == string.Empty)
        {
            Debug.Log("[FbManage]取得所有朋友資訊:失敗");
            return;
        }
        Debug.Log("[FbManage]" + response.Text);

        // Expects a top-level data list whose entries each carry id and name.
        var dict = (Dictionary<string, object>)Json.Deserialize(response.Text);
        var friendsList = (List<object>)dict["data"];

        int i = 0;
        FB_FriendInfo = new TFB_FriendInfo[friendsList.Count];
        foreach (Dictionary<string, object> friendsDict in friendsList)
        {
            Debug.Log(String.Format("[FbManage]FriendsList: {0} : {1}", friendsDict["name"], friendsDict["id"]));
            FB_FriendInfo[i] = new TFB_FriendInfo();
            FB_FriendInfo[i].ID = friendsDict["id"].ToString();
            FB_FriendInfo[i].Name = friendsDict["name"].ToString();
            i++;
        }

        // Uses the defaults, Multiplex over FriendKind.All.
        FB_GetAllFriendsAvatar();
    }

    //========================================================================================
    private enum DownloadKind { Queue, Multiplex  }

    void FB_GetAllFriendsAvatar(DownloadKind kind = DownloadKind.Multiplex, FriendKind friendKind = FriendKind.All, System.Action callBack = null)
    {
        if (FB.IsLoggedIn)
        {
            // Only the outer coroutine handle is tracked; the GetPic downloads it spawns are
            // started separately.
            m_FriendsAvatarCoroutines.Add(Main.Instance.StartCoroutine(GetAllFriendsAvatar(kind, friendKind, callBack)));
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    IEnumerator GetAllFriendsAvatar(DownloadKind kind, FriendKind friendKind, System.Action callBack)
    {
        // This local shadows the field, so the rest of the coroutine works on the array chosen now
        // even if the field is replaced later.
        TFB_FriendInfo[] FB_FriendInfo = (friendKind == FriendKind.All) ? this.FB_FriendInfo :
                                         ((friendKind == FriendKind.InApp) ? FB_FriendInAppInfo : FB_FriendInviteInfo);
        if (FB_FriendInfo != null)
        {
            switch (kind)
            {
                case DownloadKind.Queue:
                    for (int i = 0; i < FB_FriendInfo.Length; i++)
                    {
                        string url = "https://graph.facebook.com/" + FB_FriendInfo[i].ID + "/picture";
                        url += "?access_token=" + FB.AccessToken;
                        // AvatarURL wins when set (the in-app and invitable lists fill it from the
                        // picture field); otherwise the Graph picture endpoint with the current
                        // access token is used.
                        url = !string.IsNullOrEmpty(FB_FriendInfo[i].AvatarURL) ? FB_FriendInfo[i].AvatarURL : url;

                        WWW www = new WWW(url);
                        yield return www;

                        if (www.texture)
                            Debug.Log(i + "[FbManage]有個人照");
                        else
                            Debug.Log(i + "[FbManage]無個人照");
                        FB_FriendInfo[i].Avatar = www.texture;
                        www.Dispose();

                        // Refreshes the open invite screen after each avatar, so pictures appear
                        // one at a time.
                        if (friendKind == FriendKind.NonApp)
                            if (Main.UIManager.UIInvite != null)
                                if (Main.UIManager.UIInvite.Opened)
                                    Main.UIManager.UIInvite.RefreshInvite();
                    }
                    break;
                case DownloadKind.Multiplex:
                    // Starts downloads in batches. The inner loop launches one GetPic per friend
                    // while CoroutineCount is below Max_Coroutine, so up to 5 downloads can be
                    // running at once. It then waits 0.1 s and resumes from index
                    // k. GetPic decrements the count when its download ends, which frees a slot.
                    for (int k = 0; k < FB_FriendInfo.Length; )
                    {
                        // With 12 friends and no slots taken, the first pass starts indices 0 to 4
                        // and leaves k at 5; if two downloads end during the wait, the next pass
                        // starts 5 and 6, and so on until k reaches 12.
                        for (int i = k; i < FB_FriendInfo.Length; i++)
                        {
                            if (CoroutineCount >= Max_Coroutine) break;
                            Main.Instance.StartCoroutine(GetPic(i, FB_FriendInfo));
                            CoroutineCount++;
                            k++;
                        }

                        yield return new WaitForSeconds(0.1f);
                    }
                    break;
            }
        
            Debug.Log("[FbManage]FB好友頭像-下載完成");
            // In Multiplex mode this runs once every download has been started, which can be
            // before the last ones finish.
            if (callBack != null) callBack();
        }
        else
        {
            Debug.Log("[FbManage]尚未取得FB好友List");
        }

        yield return 0;
    }

    /// <summary>
    /// The Queue case does nothing, yet still logs completion and runs callBack.
    /// </summary>
    IEnumerator GetWhoInvitedUAvatar(DownloadKind kind, System.Action callBack = null)
    {
        if (FB_WhoInvitedUInfo != null)
        {
            switch (kind)
            {
                case DownloadKind.Queue:
                    break;
                case DownloadKind.Multiplex:
                    for (int k = 0; k < FB_WhoInvitedUInfo.Length; )
                    {
                        for (int i = k; i < FB_WhoInvitedUInfo.Length; i++)
                        {
                            if (CoroutineCount_ForInvited >= Max_Coroutine) break;
                            Main.Instance.StartCoroutine(GetPic(i, FB_WhoInvitedUInfo));
                            CoroutineCount_ForInvited++;
                            k++;
                        }

                        yield return new WaitForSeconds(0.1f);
                    }
                    break;
            }
            Debug.Log("[FbManage]曾經邀請過的FB好友頭像-下載完成");
            if (callBack != null) callBack();
        }
        else
        {
            Debug.Log("[FbManage]尚未取得曾經邀請過的FB好友List");
        }
        yield return 0;
    }

    /// <summary>
    /// Frees an invited-avatar slot when done and, if the beginner screen is open, refreshes its
    /// invited-person display after each picture.
    /// </summary>
    IEnumerator GetPic(int index, TFB_WhoInvitedUInfo[] aArray)
    {
        string url = "https://graph.facebook.com/" + aArray[index].FbData.ID + "/picture";
        url += "?access_token=" + FB.AccessToken;

        #region 無法建檔會有此問題
        url = !string.IsNullOrEmpty(aArray[index].FbData.AvatarURL) ? aArray[index].FbData.AvatarURL : url;
        #endregion

        WWW www = new WWW(url);
        yield return www;

        if (www.texture)
            Debug.Log("[FbManage]ID:" + aArray[index].FbData.ID + ", Name:" + aArray[index].FbData.Name + "-頭像下載成功");
        
        aArray[index].FbData.Avatar = www.texture;
        www.Dispose();

        CoroutineCount_ForInvited--;

        if (Main.UIManager.UIBeginer != null)
        {
            if (Main.UIManager.UIBeginer.Opened)
            {
                Main.UIManager.UIBeginer.UpdateWhoInvitedPerson();
            }
        }
    }

    /// <summary>
    /// Frees a friend-avatar slot once the request ends, whether or not a texture came back.
    /// </summary>
    IEnumerator GetPic(int index, TFB_FriendInfo[] FB_FriendInfo)
    {
        string url = "https://graph.facebook.com/" + FB_FriendInfo[index].ID + "/picture";
        url += "?access_token=" + FB.AccessToken;

        #region 無法建檔會有此問題
        url = !string.IsNullOrEmpty(FB_FriendInfo[index].AvatarURL) ? FB_FriendInfo[index].AvatarURL : url;
        #endregion

        WWW www = new WWW(url);
        Debug.Log("[FbManage]ID:" + FB_FriendInfo[index].ID + ", Name:" + FB_FriendInfo[index].Name + "-頭像下載成功");

        yield return www;
        FB_FriendInfo[index].Avatar = www.texture;
        www.Dispose();

        CoroutineCount--;

        // A reference comparison: the invite screen refreshes only when this array is still the
        // current invite list, so a download from a list replaced meanwhile refreshes nothing.
        if (FB_FriendInfo == FB_FriendInviteInfo)
            if (Main.UIManager.UIInvite != null)
                if (Main.UIManager.UIInvite.Opened)
                    Main.UIManager.UIInvite.RefreshInvite();
    }

    //========================================================================================
    public void FB_Logout()
    {
        // Stopping the outer coroutines halts further GetPic launches, but Unity's StopCoroutine
        // does not stop GetPic downloads already started on their own, and those still lower
        // CoroutineCount when they end.
        if (FB.IsLoggedIn)
        {
            foreach (Coroutine c in m_FriendsAvatarCoroutines)
                if (c != null) Main.Instance.StopCoroutine(c);
            m_FriendsAvatarCoroutines.Clear();
            FB.Logout();
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    public void FB_ShareAchievement(string message)
    {
        if (FB.IsLoggedIn)
        {
            Main.Instance.StartCoroutine(ShareAchievement(message));
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    IEnumerator ShareAchievement(string message)
    {
        if (FB.IsLoggedIn)
        {
            // ReadPixels reads the frame buffer, so it must wait until rendering of this frame has
            // finished.
            yield return new WaitForEndOfFrame();

            int width = Screen.width;
            int height = Screen.height;
            // Full-screen RGB24 without mipmaps; it is destroyed right after encoding because only
            // the PNG bytes are needed.
            Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            // Read screen contents into the texture
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();
            byte[] screenshot = tex.EncodeToPNG();
            UnityEngine.Object.Destroy(tex);

            var wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", screenshot, "GoD.png");
            wwwForm.AddField("message", message);

            // Posts a multipart form carrying the image field and the message text.
            FB.API("me/photos", HttpMethod.POST, ShareAchievement_Callback, wwwForm);
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    void ShareAchievement_Callback(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("[FbManage]成就發佈:失敗" + result.Error);
        }
        else
        {
            Debug.Log("[FbManage]成就發佈:成功\n");
        }
    }

    //全域:Invite_API ==========================================
    public void FB_InviteFriend(string title, string message, string[] idList = null)
    {
        if (FB.IsLoggedIn)
        {
            // Returns silently when no invite object ID is configured, so no dialog appears.
            if (string.IsNullOrEmpty(GameSet.FB_INVITE_OBJECTID)) return;

            // Cloned so later changes to the caller's array cannot alter what the callback
            // disables.
            tempInviteString = idList != null ? (string[])idList.Clone() : null;

            //Payload僅存在上線下線才會吃到，所以就算app正在執行而接收到Accept Request的URL，也要把參數自己吃下來。
            FB.AppRequest(message, Facebook.OGActionType.Send, GameSet.FB_INVITE_OBJECTID, idList, Main.SaveData.PlayerID.ToString(), title, InviteFriend_Callback);
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    /// <summary>
    /// Stops without action on empty text, an SDK error, or a cancelled or error key in the JSON;
    /// only a completed send reaches the server call.
    /// </summary>
    void InviteFriend_Callback(FBResult response)
    {
        Debug.Log("[FbManage]" + response.Text);
        if (string.IsNullOrEmpty(response.Text))
        {
            return;
        }

        if (!string.IsNullOrEmpty(response.Error))
        {
            Debug.Log(response.Error);
            return;
        }

        var dict = Json.Deserialize(response.Text) as Dictionary<string, object>;
        if (dict.ContainsKey("cancelled"))
        {
            return;
        }
        if (dict.ContainsKey("error"))
        {
            return;
        }

        // The to list holds the recipients' IDs, each turned into a long.
        var fromRequestList = dict["to"] as List<object>;
        List<long> whoIDList = new List<long>();
        for (int i = 0; i < fromRequestList.Count; ++i)
        {
            whoIDList.Add(fromRequestList[i].ToString().ToLong());
        }


        // Returns before contacting the server when the invite screen does not exist.
        if (Main.UIManager.UIInvite == null) return;
        
        if (tempInviteString != null) for (int i = 0; i < tempInviteString.Length; i++) Main.UIManager.UIInvite.DisableBtn(tempInviteString[i]);  //有些ID可能已經被使用(好友已被別人邀請過), 所以要禁用
        long[] idArray = whoIDList.ToArray();

        // The server message goes out only when at least one recipient came back.
        if (idArray.Length > 0) Main.NetManage.SendMsg_015_001(idArray);

        Main.UIManager.UIInvite.RefreshInvite();
    }

    //全域:EDM_API ==========================================
    public void FB_Feed(string link, string Name, string Description, string picUrl, string info)
    {
        // Forwards to FB.Feed by named arguments, with Name used as the link title and Description
        // as its text.
        if (FB.IsLoggedIn)
        {
            string name = Name;                        
            string description = Description;
            string picture = picUrl;

            FB.Feed(link: link,
                    linkName: name,
                    linkDescription: description,
                    picture: picture,
                    callback: Feed_Callback
                    );
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    void Feed_Callback(FBResult response)
    {
        Debug.Log("[FbManage]" + response.Text);

        if (!string.IsNullOrEmpty(response.Error))
        {
            Debug.LogError("[FbManage][FB_Feed Callback] Feed Error");
        }
        else
        {
            // A cancelled key marks a closed dialog; any other non-error reply is taken as a
            // posted share.
            var dict = Json.Deserialize( response.Text ) as Dictionary<string, object>;
            if( dict.ContainsKey("cancelled") == true )
            {
                Debug.LogWarning("[FbManage][FB_Feed Callback] User Cancelled");
            }
            else
            {
                //Share Success
                if (Main.SaveData.FlagS.GetFlag_Infinity((int)FlagVal.INGAME_FIRSTSHAREPOST) == true) { }
                else 
                {
                    // The flag is set before the send, so only the first successful share ever
                    // sends SendMsg_015_002.
                    Main.SaveData.FlagS.SetFlag_Infinity((int)FlagVal.INGAME_FIRSTSHAREPOST, true);
                    Main.NetManage.SendMsg_015_002();
                }
            }
        }
    }

    #region 取得AccessToken, 以供Code轉FB CS API之逾時破解

    public string FB_GetAccessToken()
    {
        // Returns the SDK's current token string as it stands.
        return FB.AccessToken;
    }

    #endregion

    #region Permission API

    public void FB_GetPermissions()
    {
        if (FB.IsLoggedIn)
        {
            // The permission list is only logged.
            FB.API("me/permissions", HttpMethod.GET, GetPermissions_Callback);
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    void GetPermissions_Callback(FBResult response)
    {
        if (response.Text == string.Empty)
        {
            Debug.Log("[FbManage]取得存取權資訊:失敗");
            return;
        }
        Debug.Log("[FbManage]" + response.Text);
    }

    public void FB_UnAuthPermissions()
    {
        if (FB.IsLoggedIn)
        {
            FB.API("me/permissions", HttpMethod.DELETE, UnAuthPermissions_Callback);
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    void UnAuthPermissions_Callback(FBResult response)
    {
        // Success only when the reply text is exactly true; it then calls FB.Logout directly,
        // bypassing FB_Logout's coroutine cleanup.
        if (response.Text != "true")
        {
            Debug.Log("[FbManage]移除存取權:失敗");
            return;
        }
        Debug.Log("[FbManage]UnAuthPermissions:成功");
        FB.Logout();
    }
    #endregion

    #region 取得在此遊戲的好友以進行排序用

    public int FriendsPlayGODNum
    {
        get
        {
            // Gives 0 before the in-app list has been fetched.
            if (FB_FriendInAppInfo == null) return 0;
            return FB_FriendInAppInfo.Length;
        }
    }

    public void FB_GetFriendPlayGOD()
    {
        if (FB.IsLoggedIn)
        {
            // Requests id, name and picture per friend on the v2.0 path; the picture field
            // supplies AvatarURL below.
            FB.API("v2.0/me/friends?fields=id,name,picture", HttpMethod.GET, GetFriendPlayGOD_Callback);
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    void GetFriendPlayGOD_Callback(FBResult response)
    {
        // Any failure tells the main scene there is no Facebook rank data, so the rank view is not
        // left waiting.
        if (response.Text == string.Empty)
        {
            Debug.Log("[FbManage]取得已安裝遊戲的好友:失敗");
            Main.MainSceneManager.CatchRankDataFromServerNodata(UI_Rank.UnitTypes.Facebook);
            return;
        }

        var dict = (Dictionary<string, object>)Json.Deserialize(response.Text);
        var friendsList = (List<object>)dict["data"];

        int i = 0;       
        FB_FriendInAppInfo = new TFB_FriendInfo[friendsList.Count];
        foreach (Dictionary<string, object> friendsDict in friendsList)
        {
            Debug.Log(String.Format("[FbManage]FriendsList: {0} : {1}", friendsDict["name"], friendsDict["id"]));
            FB_FriendInAppInfo[i] = new TFB_FriendInfo();
            FB_FriendInAppInfo[i].ID = friendsDict["id"].ToString();
            FB_FriendInAppInfo[i].Name = friendsDict["name"].ToString();

            // The URL sits two levels down, under picture then data; each entry must have all
            // three keys.
            Dictionary<string, object> pictureDict = friendsDict["picture"] as Dictionary<string, object>;
            Dictionary<string, object> dataDict = pictureDict["data"] as Dictionary<string, object>;
            FB_FriendInAppInfo[i].AvatarURL = dataDict["url"].ToString();

            i++;
        }

        // The server rank request goes out only when no visited city's Facebook data is set;
        // otherwise the list is just cached.
        if (Main.MainSceneManager.VisitCityPlayerFacebookData == null)
        {
            // The count passes through GlobalFunction.Int_To_Ushort, and the ID array is sized by
            // that value.
            ushort len = GlobalFunction.Int_To_Ushort(FriendsPlayGODNum);
            if (len > 0)
            {
                long[] IDS = new long[len];
                for (int j = 0; j < FB_FriendInAppInfo.Length; j++)
                {
                    IDS[j] = FB_FriendInAppInfo[j].ID.ToLong();
                }
                Main.NetManage.SendMsg_010_005(1, len, IDS);
            }
            else
            {
                Main.MainSceneManager.CatchRankDataFromServerNodata(UI_Rank.UnitTypes
                    .Facebook);
            }
        }
    }

    /// <summary>
    /// Keeps in-app friends whose ID is in fbIDS, in their original order, and appends the player.
    /// With in-app IDs 11, 22, 33 and fbIDS 33, 11, the result is 11, 33, then the player. Both
    /// FB_FriendInAppInfo and FB_SelfInfo must be non-null.
    /// </summary>
    public void FB_Del_FriendInApp_NotInRank(long[] fbIDS)
    {
        var list = FB_FriendInAppInfo.ToList();
        var newList = new List<TFB_FriendInfo>();

        int i;
        long fbID;
        int j;
        for (i = 0; i < FB_FriendInAppInfo.Length; i++)
        {
            fbID = FB_FriendInAppInfo[i].ID.ToLong();
            for (j = 0; j < fbIDS.Length; j++)
            {
                if (fbID == fbIDS[j])
                {
                    newList.Add(list[i]);
                }
            }
        }

        // The player's entry carries only ID and Name, with no avatar or URL.
        TFB_FriendInfo tmp = new TFB_FriendInfo();
        tmp.ID = FB_SelfInfo.ID;
        tmp.Name = FB_SelfInfo.Name;
        newList.Add(tmp);


        FB_FriendInAppInfo = newList.ToArray();
        newList.Clear();

        // The dictionary is never cleared here; an ID already present, including the player's own,
        // is overwritten with the latest entry.
        for (i = 0; i < FB_FriendInAppInfo.Length; i++)
        {
            FB_FriendInAppInfo_Dic[FB_FriendInAppInfo[i].ID.ToLong()] = FB_FriendInAppInfo[i];
        }
    }

    #endregion

    #region 取得可以邀請的好友

    public void FB_GetInvitableFriends()
    {
        if (FB.IsLoggedIn)
        {
            FB.API("v2.0/me/invitable_friends", HttpMethod.GET, GetInvitableFriends_Callback);
        }
        else
        {
            Debug.Log("[FbManage]尚未登入FB");
        }
    }

    void GetInvitableFriends_Callback(FBResult response)
    {
        // Any failure closes the invite screen instead of leaving it empty.
        if (string.IsNullOrEmpty(response.Text) || !string.IsNullOrEmpty(response.Error))
        {
            Debug.Log("[FbManage]取得邀請好友:失敗");
            Main.UIManager.CloseGameUI((byte)UI_NUM.UI_INVITE);
            return;
        }

        var dict = (Dictionary<string, object>)Json.Deserialize(response.Text);
        var friendsList = (List<object>)dict["data"];


        // At most 20 friends are kept; fewer than 20 keeps all of them.
        if (friendsList.Count < 20)
            FB_FriendInviteInfo = new TFB_FriendInfo[friendsList.Count];
        else
            FB_FriendInviteInfo = new TFB_FriendInfo[20];

        int i;
        for (i = 0; i < FB_FriendInviteInfo.Length; i++)
        {
            // Sampling without repeats: each picked entry is removed, so with 35 friends the range
            // bound shrinks from 35 down to 16 over the 20 picks.
            int index = UnityEngine.Random.Range(0, friendsList.Count);
            Dictionary<string, object> friendsDict = friendsList[index] as Dictionary<string, object>;
            Debug.Log(String.Format("[FbManage]FriendsList: {0} : {1}", friendsDict["name"], friendsDict["id"]));
            FB_FriendInviteInfo[i] = new TFB_FriendInfo();
            FB_FriendInviteInfo[i].ID = friendsDict["id"].ToString();
            FB_FriendInviteInfo[i].Name = friendsDict["name"].ToString();
            Dictionary<string, object> pictureDict = friendsDict["picture"] as Dictionary<string, object>;
            Dictionary<string, object> dataDict = pictureDict["data"] as Dictionary<string, object>;
            FB_FriendInviteInfo[i].AvatarURL = dataDict["url"].ToString();
            friendsList.Remove(friendsDict);
        }

        // Without an invite screen the list is cached but no avatars are downloaded.
        if (Main.UIManager.UIInvite != null)
        {
            Main.UIManager.UIInvite.AllocateInviteSlot();
            if (Main.UIManager.UIInvite.Opened)
            {
                // An open screen gets parallel downloads with a final refresh; a closed one gets
                // one-by-one downloads.
                FB_GetAllFriendsAvatar(DownloadKind.Multiplex, FriendKind.NonApp,
                    Main.UIManager.UIInvite.RefreshInvite);
            }
            else
            {
                FB_GetAllFriendsAvatar(DownloadKind.Queue, FriendKind.NonApp);
            }
        }
    }

    #endregion

    #region 取得好友頭像

    public void DownloadFBIcon(long FBID, UITexture ut, Vector3 vec)
    {
        Main.Instance.StartCoroutine(DownloadFBIconCoroutine(FBID, ut, vec));
    }

    /// <summary>
    /// Uses the small picture URL without an access token and leaves ut untouched when no texture
    /// comes back.
    /// </summary>
    IEnumerator DownloadFBIconCoroutine(long FBID, UITexture ut, Vector3 vec)
    {
        WWW www = new WWW("https://graph.facebook.com/" + FBID.ToString() + "/picture?type=small");
        yield return www;
        Texture2D mTex = www.texture;
        if (mTex != null)
        {
            Material mMat;
            // A new Material every call, either copied from the widget's current one or made from
            // the Unlit/Transparent Colored shader, so textures never share a material.
            if (ut.material == null)
                mMat = new Material(Shader.Find("Unlit/Transparent Colored"));
            else
                mMat = new Material(ut.material);

            ut.material = mMat;
            mMat.mainTexture = mTex;
            ut.cachedTransform.localScale = vec;
        }
        www.Dispose();
    }
    #endregion

    /// <summary>
    /// Linear search by numeric ID; gives int.MinValue when absent, so callers must check before
    /// indexing. FB_FriendInAppInfo must be non-null.
    /// </summary>
    int GetInAppInfoIndex(long fbID)
    {
        for (int i = 0; i < FB_FriendInAppInfo.Length; i++)
        {
            if (FB_FriendInAppInfo[i].ID.ToLong() == fbID) return i;
        }
        return int.MinValue;
    }

    /// <summary>
    /// Same as GetInAppInfoIndex but compares the string IDs with ordinal Equals.
    /// </summary>
    int GetInviteInfoIndex(string invID)
    {
        for (int i = 0; i < FB_FriendInviteInfo.Length; i++)
        {
            if (FB_FriendInviteInfo[i].ID.Equals(invID)) return i;
        }
        return int.MinValue;
    }

    #region FB邀請--取得曾經邀請的好友

    public void FB_GetRequest()
    {
        // Unlike the other requests, this one does not check FB.IsLoggedIn first.
        FB.API( "/" + FB.UserId + "/apprequests", HttpMethod.GET, GetRequest_Callback );
    }

    void GetRequest_Callback(FBResult response)
    {
        if (string.IsNullOrEmpty(response.Text) || !string.IsNullOrEmpty(response.Error))
        {
            Debug.Log("[FbManage]取得邀請訊息:失敗");
            return;
        }

        var dict = (Dictionary<string, object>)Json.Deserialize(response.Text);
        var friendsList = (List<object>)dict["data"];


        // Keeps at most 10; zero requests returns early and leaves any previous FB_WhoInvitedUInfo
        // in place.
        if (friendsList.Count < 10)
        {
            if (friendsList.Count > 0)
                FB_WhoInvitedUInfo = new TFB_WhoInvitedUInfo[friendsList.Count];
            else
                return;     //無人和你聯絡
        }
        else
            FB_WhoInvitedUInfo = new TFB_WhoInvitedUInfo[10];

        int i;
        for (i = 0; i < FB_WhoInvitedUInfo.Length; i++)
        {
            // Random picks without repeats, as in GetInvitableFriends_Callback; each entry needs
            // from.id, from.name and data.
            int index = UnityEngine.Random.Range(0, friendsList.Count);
            Dictionary<string, object> friendsDict = friendsList[index] as Dictionary<string, object>;
            FB_WhoInvitedUInfo[i] = new TFB_WhoInvitedUInfo();
            FB_WhoInvitedUInfo[i].FbData.ID = (friendsDict["from"] as Dictionary<string, object>)["id"].ToString();
            FB_WhoInvitedUInfo[i].FbData.Name = (friendsDict["from"] as Dictionary<string, object>)["name"].ToString();
            FB_WhoInvitedUInfo[i].InvitationCode = friendsDict["data"].ToString();
            // AvatarURL is always set here, so GetPic uses it over its own fallback for these
            // entries.
            FB_WhoInvitedUInfo[i].FbData.AvatarURL = "https://graph.facebook.com/" + FB_WhoInvitedUInfo[i].FbData.ID + "/picture?access_token=" + FB.AccessToken;
            
            //刪除已取得資料
            friendsList.Remove(friendsDict);
        }

        if (Main.UIManager.UIBeginer != null)
        {
            // The beginner screen is shown before avatars arrive; GetPic refreshes it as each
            // picture lands.
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
            Main.UIManager.UIBeginer.NextWhoInvitedPerson();
        }

        // Started directly on Main.Instance and not added to m_FriendsAvatarCoroutines, so
        // FB_Logout does not stop it.
        Main.Instance.StartCoroutine(GetWhoInvitedUAvatar(DownloadKind.Multiplex));

    }

    #endregion 

    #region FB邀請--刪除接受邀請的request

    public void FB_DelRequest(string requestID)
    {
        // Deletes one request by its ID; the callback counts only an exact true reply as success.
        FB.API("/" + requestID, HttpMethod.DELETE, DelRequest_Callback);
    }

    void DelRequest_Callback(FBResult response)
    {
        if (response.Text != "true")
        {
            Debug.Log("[FbManage]移除邀請:失敗");
            return;
        }
        Debug.Log("[FbManage]移除邀請:成功");
    }
    #endregion




    #endregion

    #region Interface
    public void ILogin(MobileNetBase.OnLoginGameDelegate aLogin)
    {
        // Delegate-based login; see FB_Run for when the handler fires.
        FB_Run(aLogin);
    }

    public void ISocialLogin(System.Action aDosomething)
    {
        // Action-based login, which always fetches the profile again before running the handler.
        Main.NetManage.AddDebugLogPublic("進行 Facebook 登入");
        FB_Run(aDosomething);
    }

    public void IBind()
    {
        FB_RunBind();
    }

    public bool IIsLogin { get { return FB.IsLoggedIn; } }

    public eLoginType ILoginType { get { return eLoginType.LoginType_FB; } }

    /// <summary>
    /// Dispatches by source screen; the casts unbox, so parms must hold exactly two strings or
    /// three ints, and any other sourceUI is ignored.
    /// </summary>
    public void IPost(int sourceUI, params object[] parms)
    {
        switch (sourceUI)
        {
            case (int)UI_NUM.UI_ACHIEVEMENT_MESSAGE:
                PostWithAchMsg((string)parms[0], (string)parms[1]);
                break;
            case (int)UI_NUM.UI_BATTLE_COUNT:
                PostWithBattleCount((int)parms[0], (int)parms[1], (int)parms[2]);
                break;
        }
    }

    /// <summary>
    /// Needs FB_SelfInfo loaded for the caption; achDesp is appended to the message with no
    /// separator.
    /// </summary>
    void PostWithAchMsg( string acheName, string achDesp )
    {
        string msg, msgSource;

        string caption = string.Format("{0}'s 邀請碼: {1} ", FB_SelfInfo.Name, Main.SaveData.PlayerID);
        msg = string.Format("獲得成就『{0}』. 歡迎進入巨龍守護者的世界.", acheName);
        msgSource = msg + achDesp;

        FB_Feed(GameSet.FB_OFFICIALSITE_LINK, caption, msgSource, GameSet.FB_PICURL, "巨龍守護者是最新的TDA (Tower Defense Attack)遊戲類型. 你可以像塔防遊戲一般建造自己的城鎮，但在攻打別人時又是另一種全新的玩法，快來挑戰看看吧!");
    }

    void PostWithBattleCount( int food, int stone, int addPoint )
    {
        // Caption built like PostWithAchMsg, so FB_SelfInfo must be loaded here too.
        string caption = string.Format("{0}'s 邀請碼: {1} ", FB_SelfInfo.Name, Main.SaveData.PlayerID);
        string msgSource = string.Format("在PvP中獲得勝利. 糧食+{0}, 金礦+{1}, 勳章+{2}.", food, stone, addPoint);


        FB_Feed(GameSet.FB_OFFICIALSITE_LINK, caption, msgSource, GameSet.FB_PICURL, "巨龍守護者是最新的TDA (Tower Defense Attack)遊戲類型. 你可以像塔防遊戲一般建造自己的城鎮，但在攻打別人時又是另一種全新的玩法，快來挑戰看看吧!");
    }

    public void IGetInviteFriends()
    {
        FB_GetInvitableFriends();
    }

    public void IInviteFriends(params object[] parms)
    {
        // Expects title, message and an ID array in that order; a null third element invites
        // without a preset list.
        FB_InviteFriend((string)parms[0], (string)parms[1], (string[])parms[2]);
    }

    public void IGetFriendPlayGOD()
    {
        FB_GetFriendPlayGOD();
    }

    public int IGetInviteInfoIndex(string invID)
    {
        return GetInviteInfoIndex(invID);
    }

    public int IGetInAppInfoIndex(long ID)
    {
        return GetInAppInfoIndex(ID);
    }

    public void IDelInAppFriends_NotInRank(long[] IDs)
    {
        FB_Del_FriendInApp_NotInRank(IDs);
    }

    public void IGetInAppFriendsAvatar(System.Action callBack)
    {        
        // Always parallel downloads over the in-app list, with callBack once all are started.
        FB_GetAllFriendsAvatar(DownloadKind.Multiplex, FriendKind.InApp, callBack);
    }
    
    public void IGetAppRequest()
    {
        FB_GetRequest();
    }

    public void IRelease_WhoInviteFriendData()
    {
        // Does nothing when the list is null; otherwise clears each entry before dropping the
        // array.
        if (FB_WhoInvitedUInfo == null) return;
        for (int i = 0; i < FB_WhoInvitedUInfo.Length; i++)
        {
            FB_WhoInvitedUInfo[i].Clear();
        }
        FB_WhoInvitedUInfo = null;
    }
    #endregion
}
