/*
 * Wraps the Android Twitter plugin in a lazily created singleton that logs a player in or binds an
 * account, reads the stored OAuth token pair, fetches the user's profile, friends and followers
 * through the REST API, posts tweets and downloads avatars. Login and bind share one path: Login
 * attaches the chosen success and failure handlers to the plugin's login events. The success
 * handler reads the tokens and requests verify_credentials. The profile handler then fills
 * Self_Info, sets logined and fires the stored game callback once. REST replies all arrive on the
 * plugin's shared requestDidFinishEvent, and avatar downloads run as coroutines on Main.Instance,
 * throttled by CoroutineCount.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Prime31;

/// <summary>
/// GameReStart is empty, so a game restart keeps the login flag, tokens, profile and cached friend
/// lists held by the singleton.
/// </summary>
public class TwitterMgr : IGameReStart, SocialInterface
{
    //Android Plugin
    // https://github.com/prime31/UnityPlugins/tree/master/TwitterAndroidPlayMakerPlugin/Assets
    // http://prime31.github.io/TwitterManager-Android/
    private string API_key = GameSet.Twitter_Consumer_key;
    /// <summary>
    /// The consumer key and secret are only handed to TwitterAndroid.init by Init.
    /// </summary>
    private string API_secret = GameSet.Twitter_Consumer_secret;
    /// <summary>
    /// After a successful login this holds the stored access token followed by a comma and the
    /// integer form of GLOBALCONST.MONEY_NO, and AccessToken returns that combined text.
    /// </summary>
    private string _oauthToken = string.Empty;         // Android Plugin/TwitterManager.cs/_oauthToken
    private string _oauthTokenSecret = string.Empty;   // Android Plugin/TwitterManager.cs/_oauthTempTokenSecret
    /// <summary>
    /// Set only when the profile reply reports a non-default image; otherwise it keeps its earlier
    /// value.
    /// </summary>
    private string _profile_image_url = string.Empty;

    //GOD
    private const int Max_Coroutine = 5;
    /// <summary>
    /// Count of GetPic coroutines in flight. GetAllFriendsAvatar adds one per download it starts
    /// and GetPic subtracts one when its download ends, and the count is shared across every avatar
    /// run.
    /// </summary>
    private int CoroutineCount = 0;
    private int CoroutineCount_ForInvited = 0;
    private long _UserId;
    private string _Name = string.Empty;
    /// <summary>
    /// Becomes true only after a profile request returns a non-null result, and is cleared by
    /// CheckFristUseTwitter; while true, the Run methods fire their callback at once instead of
    /// showing the login dialog.
    /// </summary>
    private bool logined;
    private static TwitterMgr s_Instance;

    /// <summary>
    /// Stored by Twitter_Run, then fired and cleared by the login profile handler, so each stored
    /// callback runs at most once; a new Twitter_Run call replaces an unfired one.
    /// </summary>
    public MobileNetBase.OnLoginGameDelegate OnLoginGame;
    public MobileNetBase.OnBindGameDelegate OnBindGame;

    public string AccessToken { get { return _oauthToken; } }
    public string AccessTokenSecret { get { return _oauthTokenSecret; } }
    public long UserId { get { return _UserId; } }
    public string Name { get { return _Name; } }
    /// <summary>
    /// Created on first access; the private constructor leaves this property as the only way to get
    /// an instance.
    /// </summary>
    public static TwitterMgr Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = new TwitterMgr();
            return s_Instance;
        }
    }
    private TwitterMgr()
    {
    }

    public void GameReStart()
    {
    }

    /// <summary>
    /// When the saved community binding is still LoginType_Select but the plugin reports a session,
    /// the session is dropped so the next login or bind shows the dialog again.
    /// </summary>
    public void CheckFristUseTwitter()
    {
        if (Main.SystemFile.CommunityBind == eLoginType.LoginType_Select && isLoggedIn())
        {
            Debug.Log("TwitterMgr logout");
            TwitterAndroid.logout();
            logined = false;
        }
    }

    //第一次用推特登入
    public void Twitter_Run(MobileNetBase.OnLoginGameDelegate aOnLoginGame)
    {
        // If logined is already true the callback fires immediately and is cleared; otherwise it
        // waits for Login_callback_GetSelfInfo.
        OnLoginGame = aOnLoginGame;
        Debug.Log("TwitterMgr Twitter_Run");
        if (logined == true)
        {
            if (OnLoginGame != null)
            {
                OnLoginGame(eLoginType.LoginType_Twitter);
                OnLoginGame = null;
            }
        }
        else
        {
            Login(Login_Callback, LoginFail_Callback);
        }
    }

    //第一次用推特登入
    public void Twitter_Run(System.Action aDosomething)
    {
        // Both overloads send success to Login_Callback, so the profile handler fires whichever of
        // SosicalLoginFinish and OnLoginGame is set, in that order.
        SosicalLoginFinish = aDosomething;
        Debug.Log("TwitterMgr Twitter_Run");
        if (logined == true)
        {
            if (SosicalLoginFinish != null)
            {
                SosicalLoginFinish();
                SosicalLoginFinish = null;
            }
        }
        else
        {
            Login(Login_Callback, LoginFail_Callback);
        }
    }

    //綁定推特
    public void Twitter_RunBind()
    {
        // Runs the logout check first, so with a LoginType_Select binding the bind always goes
        // through the dialog and a fresh profile fetch.
        CheckFristUseTwitter();
        Twitter_RunBind(Main.NetManage.SendMsg_001_031);
    }

    //綁定推特
    public void Twitter_RunBind(MobileNetBase.OnBindGameDelegate aOnBindGame)
    {
        // Same pattern as Twitter_Run, but success goes through Bind_Callback and fires OnBindGame
        // instead.
        OnBindGame = aOnBindGame;
        if (logined == true)
        {
            if (OnBindGame != null)
            {
                OnBindGame(eLoginType.LoginType_Twitter);
                OnBindGame = null;
            }
        }
        else
        {
            Login(Bind_Callback, BindFail_Callback);
        }
    }

    //子類別Init
    private void Init(Action<object> onInitComplete, Action<string> onInitFail = null)
    {
        // The handlers attached here stay on the shared request events until something removes
        // them.
        TwitterManager.requestDidFinishEvent += onInitComplete;
        TwitterManager.requestDidFailEvent += onInitFail;
        TwitterAndroid.init(API_key, API_secret);
    }

    //子類別Login
    private void Login(Action<string> onloginSucceeded, Action<string> onloginFailed)
    {
        Debug.Log("TwitterMgr login");
        // Handlers left by an earlier Login call are removed before the new ones are added, so
        // each login fires its handlers once.
        TwitterManager.loginSucceededEvent -= Login_Callback;
        TwitterManager.loginSucceededEvent -= Bind_Callback;
        TwitterManager.loginFailedEvent -= LoginFail_Callback;
        TwitterManager.loginFailedEvent -= BindFail_Callback;
        TwitterManager.loginSucceededEvent += onloginSucceeded;
        TwitterManager.loginFailedEvent += onloginFailed;
        // The dialog result comes back through loginSucceededEvent or loginFailedEvent, whichever
        // handlers the lines above attached.
        TwitterAndroid.showLoginDialog();
    }

    public bool isLoggedIn()
    {
        // Asks the plugin each time; the logined field can differ from this.
        return TwitterAndroid.isLoggedIn();
    }

    private void OnInitFail_Callback(string result)
    {
        Debug.Log("TwitterMgr InitFail? " + result);
        // Detaches the Init handlers by name, so a reply handled here is consumed only once.
        TwitterManager.requestDidFinishEvent -= OnInitComplete_Callback;
        TwitterManager.requestDidFailEvent -= OnInitFail_Callback;
    }

    private void OnInitComplete_Callback(object result)
    {
        Debug.Log("TwitterMgr Init 完成....");
        TwitterManager.requestDidFinishEvent -= OnInitComplete_Callback;
        TwitterManager.requestDidFailEvent -= OnInitFail_Callback;
    }

    private string GetTwitterToken(string key)
    {
        string sPath = string.Empty;

        //Android 4.4
        sPath = "data/data/{0}/shared_prefs/Twitter_Preferences.xml";
        // Builds the path of the plugin's shared-preferences XML file inside the app's private
        // data directory.
        sPath = string.Format(sPath, "com.lorletix.GuardianOfDragon");

        XmlDocument xml = new XmlDocument();
        // With no resolver, loading the file fetches no external DTDs or entities.
        xml.XmlResolver = null;
        xml.Load(sPath);
        Debug.Log("InnerXml:" + xml.InnerXml);
        // Scans the children of the root map element and returns the text of the first whose name
        // attribute equals key; for example key auth_key with <string name='auth_key'>xyz</string>
        // returns xyz. It returns an empty string when none matches.
        XmlNodeList nodeList = xml.SelectSingleNode("map").ChildNodes; //select <map>標籤節點
        foreach (XmlElement element in nodeList)
        {
            //<string name='Name'>
            if (element.GetAttribute("name") == key)
                return element.InnerText;
        }
        return string.Empty;
    }

    private void GetAccessTokenAndAccessTokenSecret()
    {
        _oauthToken = GetTwitterToken("auth_key");
        _oauthTokenSecret = GetTwitterToken("auth_secret_key");
        // Appends the integer value of MONEY_NO after a comma; with token abc and a value of 3 the
        // result is abc,3.
        _oauthToken = string.Format("{0},{1}", _oauthToken, Convert.ToInt32(GLOBALCONST.MONEY_NO).ToString());
    }

    private void GetAccessTokenAndAccessTokenSecret2()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
        // Reads the same preferences through the Android API in private mode; getString returns
        // null for a missing key, and string.Format then turns a null token into just the comma
        // and number.
        AndroidJavaObject shared = activity.Call<AndroidJavaObject>("getSharedPreferences", "Twitter_Preferences", 0);
        _oauthToken = shared.Call<string>("getString", "auth_key", null);
        _oauthTokenSecret = shared.Call<string>("getString", "auth_secret_key", null);
        _oauthToken = string.Format("{0},{1}", _oauthToken, Convert.ToInt32(GLOBALCONST.MONEY_NO).ToString());
    }

    private void Login_Callback(string result)
    {
        Debug.Log("TwitterMgr Successfully logged in to Twitter: " + result);
        // The token pair is read before the profile request, so AccessToken is already set when
        // OnLoginGame runs.
        GetAccessTokenAndAccessTokenSecret();

        cmd_GetSelfInfo(Login_callback_GetSelfInfo);
    }

    private void LoginFail_Callback(string result)
    {
        Debug.Log("Twitter login failed: " + result);
        // Hides both loading indicators if they exist, resets the saved binding to
        // LoginType_Select and restarts account selection through Main's SwitchAccount coroutine.
        if (Main.UIManager.UILoadingCircle != null)
            GlobalFunction.SetActiveCarefully(Main.UIManager.UILoadingCircle.gameObject, false);
        if (Main.UIManager.UILoading != null)
            GlobalFunction.SetActiveCarefully(Main.UIManager.UILoading.gameObject, false);

        Main.SystemFile.CommunityBind = eLoginType.LoginType_Select;
        Main.Instance.StartCoroutine(Main.Instance.SwitchAccount());
    }

    private void Bind_Callback(string result)
    {
        Debug.Log("TwitterMgr Successfully logged in to Twitter: " + result);
        GetAccessTokenAndAccessTokenSecret();

        cmd_GetSelfInfo(Bind_callback_GetSelfInfo);
    }

    private void BindFail_Callback(string result)
    {
        Debug.Log("Twitter Bind failed: " + result);
        if (Main.UIManager.UILoadingCircle != null)
            GlobalFunction.SetActiveCarefully(Main.UIManager.UILoadingCircle.gameObject, false);
        if (Main.UIManager.UILoading != null)
            GlobalFunction.SetActiveCarefully(Main.UIManager.UILoading.gameObject, false);

        // Bind failure resets the binding and reopens account selection exactly as a login failure
        // does.
        Main.SystemFile.CommunityBind = eLoginType.LoginType_Select;
        Main.Instance.StartCoroutine(Main.Instance.SwitchAccount());
    }

    private void cmd_GetSelfInfo(Action<object> callback)
    {
        // Both delegates are declared before assignment so each lambda can detach the other;
        // whichever fires first removes both, so one reply is consumed.
        Action<object> onFinish = null;
        Action<string> onFail = null;
        onFinish = r =>
        {
            TwitterManager.requestDidFinishEvent -= onFinish;
            TwitterManager.requestDidFailEvent -= onFail;
            // The caller's callback runs only after both handlers are detached, so a request it
            // starts gets its own reply.
            callback(r);
        };
        onFail = e =>
        {
            TwitterManager.requestDidFinishEvent -= onFinish;
            // On failure the callback is never called, so logined stays false and the stored game
            // callbacks remain unfired.
            TwitterManager.requestDidFailEvent -= onFail;
        };
        TwitterManager.requestDidFinishEvent += onFinish;
        TwitterManager.requestDidFailEvent += onFail;
        // verify_credentials returns the signed-in user's own profile.
        TwitterAndroid.performRequest("get", "/1.1/account/verify_credentials.json", null);
    }

    private void Login_callback_GetSelfInfo(object result)
    {
        // A null result skips every update and callback but still reaches the detach below.
        if (result != null)
        {
            logined = true;
            Debug.Log("TwitterMgr Login_callback_GetSelfInfo");
            // Decodes the reply into json_SlefInfo; Self_Info is replaced with a fresh object on
            // every successful fetch.
            json_SlefInfo json = Json.decodeObject<json_SlefInfo>(result, null);
            Self_Info = new TFB_SelfInfo();
            _UserId = json.id;
            _Name = json.name;
            // With a default image AvatarURL stays unset, and DownTwitSelfIcon then stops without
            // downloading.
            if (!json.default_profile_image)
            {
                _profile_image_url = json.profile_image_url;
                Self_Info.AvatarURL = _profile_image_url;
            }

            Self_Info.ID64 = UserId;
            // The string ID is the decimal form of the numeric user ID, the same form the friend
            // lists use.
            Self_Info.ID = Self_Info.ID64.ToString();
            Self_Info.Name = Name;

            if (SosicalLoginFinish != null)
            {
                SosicalLoginFinish.Invoke();
                SosicalLoginFinish = null;
            }

            if (OnLoginGame != null)
            {
                OnLoginGame(eLoginType.LoginType_Twitter);
                OnLoginGame = null;
            }

            // The icon download starts only after the game callbacks have run, so they see
            // Self_Info without an Avatar texture.
            DownloadSelfIcon();
        }
        TwitterManager.requestDidFinishEvent -= Login_callback_GetSelfInfo;
    }

    //下載自己頭像
    private void DownloadSelfIcon()
    {
        // Checks the plugin session again, since the coroutine needs it only at start.
        if (isLoggedIn())
        {
            Main.Instance.StartCoroutine(DownTwitSelfIcon());
        }
        else
        {
            Debug.Log("Twiiter未登入");
        }
    }

    //下載自己頭像
    private IEnumerator DownTwitSelfIcon()
    {
        Debug.Log("Twitter Self Icon Start Download ");

        if (Self_Info == null)
        {
            Debug.Log("Twitter Self is null, can't down icon");
            yield break;
        }

        if (String.IsNullOrEmpty(Self_Info.AvatarURL))
        {
            Debug.Log("Twitter Self AvatarURL is null or Empty, can't down icon");
            yield break;
        }

        // Waits for the request, then stores its texture and disposes the request.
        WWW url = new WWW(Self_Info.AvatarURL);
        yield return url;
        Self_Info.Avatar = url.texture;
        url.Dispose();
        Debug.Log("Twitter Self Icon Download Finish");
    }

    private void Bind_callback_GetSelfInfo(object result)
    {
        if (result != null)
        {
            // Same profile handling as login, but it fires only OnBindGame and starts no icon
            // download.
            logined = true;
            Debug.Log("TwitterMgr Bind_callback_GetSelfInfo");
            json_SlefInfo json = Json.decodeObject<json_SlefInfo>(result, null);
            Self_Info = new TFB_SelfInfo();
            _UserId = json.id;
            _Name = json.name;
            if (!json.default_profile_image)
            {
                _profile_image_url = json.profile_image_url;
                Self_Info.AvatarURL = _profile_image_url;
            }

            Self_Info.ID64 = UserId;
            Self_Info.ID = Self_Info.ID64.ToString();
            Self_Info.Name = Name;

            if (OnBindGame != null)
            {
                OnBindGame(eLoginType.LoginType_Twitter);
                OnBindGame = null;
            }
        }
        TwitterManager.requestDidFinishEvent -= Bind_callback_GetSelfInfo;
    }

    /// <summary>
    /// Field names mirror the keys of the user objects in the API replies, which Json.decodeObject
    /// fills.
    /// </summary>
    private class json_SlefInfo
    {
        public long id;                     //TFB_FriendInfo.ID
        public string name;
        public string screen_name;
        public string profile_image_url;    //TFB_FriendInfo.AvatarURL
        public bool default_profile_image;  //個人圖片是預設值
    }

    private class json_FriendList
    {
        /// <summary>
        /// Holds the users array that both friends/list and followers/list return.
        /// </summary>
        public List<json_SlefInfo> users;
    }

    //推特上的好友(就是你追蹤的人)
    private void Cmd_GetFriends(Action<object> callback)
    {
        if (!isLoggedIn())
        {
            Debug.Log("尚未登入Twitter");
            return;
        }
        // The callback stays attached until it detaches itself, so it sees the next reply on the
        // shared event.
        TwitterManager.requestDidFinishEvent += callback;
        TwitterAndroid.performRequest("get", "/1.1/friends/list.json", null);
    }

    private void GetFriends_CallBack(object result)
    {
        if (result != null)
        {
            Debug.Log("TwitterMgr GetFriends_CallBack");
            json_FriendList json = Json.decodeObject<json_FriendList>(result, null);
            // Friend_Info is rebuilt from scratch with one entry per returned user, keeping the
            // reply order.
            Friend_Info = new TFB_FriendInfo[json.users.Count];
            for (int i = 0; i < json.users.Count; i++)
            {
                Friend_Info[i] = new TFB_FriendInfo();
                Friend_Info[i].ID = json.users[i].id.ToString();
                Friend_Info[i].Name = json.users[i].name;
                Friend_Info[i].AvatarURL = json.users[i].profile_image_url;
            }

            // Friend IDs are sent to the server only when VisitCityPlayerFacebookData is null;
            // with zero friends the rank UI is told there is no data instead.
            if (Main.MainSceneManager.VisitCityPlayerFacebookData == null)
            {
                UInt16 num = GlobalFunction.Int_To_Ushort(Friend_Info.Length);
                if (num != 0)
                {
                    // Converts each string ID back to a number for the message; friends 12 and 34
                    // give a count of 2 and the array {12, 34}.
                    long[] FB_List = new long[num];
                    for (int i = 0; i < Friend_Info.Length; i++)
                    {
                        FB_List[i] = Extension.ToLong(Friend_Info[i].ID);
                    }
                    Main.NetManage.SendMsg_010_005(2, num, FB_List);
                }
                else
                {
                    Main.MainSceneManager.CatchRankDataFromServerNodata(UI_Rank.UnitTypes.Facebook);
                }
            }
        }
        TwitterManager.requestDidFinishEvent -= GetFriends_CallBack;
    }

    //要邀請的好友，就是追隨者
    private void Cmd_GetFollowers(Action<object> callback)
    {
        if (!isLoggedIn())
        {
            Debug.Log("尚未登入Twitter");
            return;
        }
        TwitterManager.requestDidFinishEvent += callback;
        TwitterAndroid.performRequest("get", "/1.1/followers/list.json", null);
    }

    private void GetFollowers_CallBack(object result)
    {
        if (result != null)
        {
            Debug.Log("TwitterMgr GetFollowers_CallBack");
            json_FriendList json = Json.decodeObject<json_FriendList>(result, null);

            // Caps the invite list at 20 entries; a reply of 7 users gives 7 slots.
            if (json.users.Count < 20)
            {
                Follower_Info = new TFB_FriendInfo[json.users.Count];
            }
            else
            {
                Follower_Info = new TFB_FriendInfo[20];
            }


            for (int i = 0; i < Follower_Info.Length; i++)
            {
                // Picks a random remaining user and removes it, so entries never repeat; with 30
                // users, 20 distinct ones are chosen in random order.
                int RandM = UnityEngine.Random.Range(0, json.users.Count);
                Debug.Log(string.Format("FollowersList: {0} : {1}", json.users[RandM].name, json.users[RandM].id));
                Follower_Info[i] = new TFB_FriendInfo();
                Follower_Info[i].ID = json.users[RandM].id.ToString();
                Follower_Info[i].Name = json.users[RandM].name;
                Follower_Info[i].ScreenName = json.users[RandM].screen_name;
                Follower_Info[i].AvatarURL = json.users[RandM].profile_image_url;
                json.users.RemoveAt(RandM);
            }

            // Slots are allocated only when UIInvite exists.
            if (Main.UIManager.UIInvite != null)
                Main.UIManager.UIInvite.AllocateInviteSlot();
            // With the invite window open, avatars download in parallel and refresh it when
            // started; otherwise they download one at a time.
            if (Main.UIManager.UIInvite != null && Main.UIManager.UIInvite.Opened)
            {
                Twit_GetAllFriendsAvatar(DownloadKind.Multiplex, FriendKind.NonApp, Main.UIManager.UIInvite.RefreshInvite);
            }
            else
            {
                Twit_GetAllFriendsAvatar(DownloadKind.Queue, FriendKind.NonApp);
            }
        }
        TwitterManager.requestDidFinishEvent -= GetFollowers_CallBack;
    }

    private void Twit_Post(string msg)
    {
        if (!isLoggedIn())
        {
            Debug.Log("尚未登入Twitter，不能Tweet");
            return;
        }

        // Success and failure handlers are attached as a pair, and either one detaches both.
        TwitterManager.requestDidFinishEvent += Twit_Post_Success_CallBack;
        TwitterManager.requestDidFailEvent += Twit_Post_Fail_CallBack;
        TwitterAndroid.postStatusUpdate(msg);
    }

    private void Twit_Post_Success_CallBack(object results)
    {
        Debug.Log(string.Format("Twitter Post Success!"));
        TwitterManager.requestDidFinishEvent -= Twit_Post_Success_CallBack;
        TwitterManager.requestDidFailEvent -= Twit_Post_Fail_CallBack;
    }

    private void Twit_Post_Fail_CallBack(string error)
    {
        Debug.Log(string.Format("Twitter Post Error:{0}", error));
        TwitterManager.requestDidFinishEvent -= Twit_Post_Success_CallBack;
        TwitterManager.requestDidFailEvent -= Twit_Post_Fail_CallBack;
    }

    /// <summary>
    /// Raised once by the login profile handler and then cleared; Twitter_Run overwrites it with
    /// its argument.
    /// </summary>
    public event System.Action SosicalLoginFinish;
    private TFB_SelfInfo Self_Info;
    private TFB_FriendInfo[] Friend_Info;
    private TFB_FriendInfo[] Follower_Info;
    /// <summary>
    /// Filled only by IDelInAppFriends_NotInRank, keyed by numeric Twitter ID; it is never cleared
    /// here, so entries from earlier calls remain.
    /// </summary>
    private Dictionary<long, TFB_FriendInfo> Friend_Info_Dic = new Dictionary<long, TFB_FriendInfo>();

    /// <summary>
    /// 是否已登入類社群網站
    /// </summary>
    public bool IIsLogin { get { return isLoggedIn(); } }

    /// <summary>
    /// 取得社群網站登入類型
    /// </summary>
    public eLoginType ILoginType { get { return eLoginType.LoginType_Twitter; } }

    /// <summary>
    /// 取得使用者資訊
    /// </summary>
    public TFB_SelfInfo ISelf_Info { get { return Self_Info; } }

    /// <summary>
    /// 取得社群網站在巨龍中的好友
    /// </summary>
    public TFB_FriendInfo[] IFriend_Info { get { return null; } }

    /// <summary>
    /// 取得可邀請我玩巨龍的好友資訊
    /// </summary>
    public TFB_FriendInfo[] IFriendInvite_Info { get { return Follower_Info; } }

    /// <summary>
    /// 取得社群網站在巨龍中的好友
    /// </summary>
    public TFB_FriendInfo[] IFriendInApp_Info { get { return Friend_Info; } }

    /// <summary>
    /// 取得非社群網站好友,但是有邀請我玩巨龍的玩家
    /// </summary>
    public TFB_WhoInvitedUInfo[] IWhoInvitedU_Info { get { return null; } }

    /// <summary>
    /// 取得社群網站遊戲內好友
    /// </summary>
    public Dictionary<long, TFB_FriendInfo> IFriendInApp_Dic { get { return Friend_Info_Dic; } }

    /// <summary>
    /// 進入遊戲流程
    /// </summary>
    /// <param name="aLogin">點了進入遊戲之後要做的事</param>
    public void ILogin(MobileNetBase.OnLoginGameDelegate aLogin)
    {
        // These entry points do not log in; they switch Main.ISocial to the non-social manager.
        Debug.Log("Close Twitter, Why Call Login?");
        Main.ISocial = Main.NonSocialMgr;
    }

    public void ISocialLogin(Action aDosomething)
    {
        Debug.Log("Close Twitter, Why Call Login?");
        Main.ISocial = Main.NonSocialMgr;
    }

    public void IBind()
    {
        Debug.Log("Close Twitter, Why Call Bind?");
        Main.ISocial = Main.NonSocialMgr;
    }

    public void IPost(int sourceUI, params object[] parms)
    {
        // Source 32 and source 8 get their own message texts and every other value gets the
        // generic one; each is prefixed with the official site link and a newline.
        switch (sourceUI)
        {
        case 32:
            Twit_Post(string.Format("{0}\n{1}", GameSet.TWITTER_OFFICIALSITE_LINK, "我在 巨龍守護者 取得成就!"));
            break;
        case 8:
            Twit_Post(string.Format("{0}\n{1}", GameSet.TWITTER_OFFICIALSITE_LINK, "我在 巨龍守護者 贏得一場勝利!"));
            break;
        default:
            Twit_Post(string.Format("{0}\n{1}", GameSet.TWITTER_OFFICIALSITE_LINK, "我正在玩 巨龍守護者!"));
            break;
        }

        // Infinity flag 535 makes the server message go out on the first post only; later posts
        // skip it.
        if (Main.SaveData.FlagS.GetFlag_Infinity(535) == false)
        {
            Main.SaveData.FlagS.SetFlag_Infinity(535, true);
            Main.NetManage.SendMsg_015_002();
        }
    }

    //邀請遊戲外的好友
    public void IGetInviteFriends()
    {
        // Followers are requested only with a live session; the reply goes to
        // GetFollowers_CallBack.
        if (isLoggedIn())
        {
            Cmd_GetFollowers(GetFollowers_CallBack);
        }
        else
        {
            Debug.Log("尚未登入Twitter");
        }
    }

    //邀請遊戲外的好友
    public void IInviteFriends(params object[] parms)
    {
        // parms[1] must be the message text and parms[2] a string array of follower IDs; parms[0]
        // is not read.
        string msg = string.Format("{0}\n{1} ", GameSet.TWITTER_OFFICIALSITE_LINK, (String)parms[1]);
        string[] InvitedList = (string[])parms[2];
        for (int i = 0; i < InvitedList.Length; i++)
        {
            // IDs not found in Follower_Info are left out of the mentions; for example a follower
            // with screen name abc adds @abc and a trailing space.
            int Id = IGetInviteInfoIndex(InvitedList[i]);
            if (Id != Int32.MinValue)
                msg += string.Format("@{0} ", Follower_Info[Id].ScreenName);
        }
        Twit_Post(msg);

        for (int i = 0; i < InvitedList.Length; i++)
        {
            // UIInvite is used without a null check, so the invite window must exist when this
            // runs.
            Main.UIManager.UIInvite.DisableBtn(InvitedList[i]);
        }

        long[] uidList = new long[InvitedList.Length];
        for (int i = 0; i < InvitedList.Length; i++)
        {
            uidList[i] = Extension.ToLong(InvitedList[i]);
        }

        // The server message is sent only when at least one ID was selected.
        if (uidList.Length > 0)
        {
            Main.NetManage.SendMsg_015_001(uidList);
        }
        Main.UIManager.UIInvite.RefreshInvite();
    }

    public void IGetFriendPlayGOD()
    {
        Cmd_GetFriends(GetFriends_CallBack);
    }

    /// <summary>
    /// 取得互粉好友資訊索引值
    /// </summary>
    public int IGetInviteInfoIndex(string invID)
    {
        // Linear search by string ID; Int32.MinValue marks not found, and Follower_Info must
        // already be filled.
        for (int i = 0; i < Follower_Info.Length; i++)
        {
            if (invID.Equals(Follower_Info[i].ID))
            {
                return i;
            }
        }
        return Int32.MinValue;
    }

    /// <summary>
    /// 取得互粉好友資訊索引值
    /// </summary>
    /// <param name="ID"></param>
    public int IGetInAppInfoIndex(long ID)
    {
        // Compares numerically, so IDs are matched after conversion with Extension.ToLong.
        for (int i = 0; i < Friend_Info.Length; i++)
        {
            if (Extension.ToLong(Friend_Info[i].ID) == ID)
            {
                return i;
            }
        }
        return Int32.MinValue;
    }

    /// <summary>
    /// 刪除通訊錄的好友, 因為限制用戶目前等級在正負30等內, 導致取回來的好友有時無法連到排行榜上
    /// </summary>
    public void IDelInAppFriends_NotInRank(long[] IDs)
    {
        // Keeps only friends whose IDs appear in IDs, in Friend_Info order; a duplicated ID in IDs
        // adds that friend twice.
        List<TFB_FriendInfo> ListInAppFriends_Temp_1 = Friend_Info.ToList();
        List<TFB_FriendInfo> ListInAppFriends_Temp_2 = new List<TFB_FriendInfo>();
        for (int i = 0; i < Friend_Info.Length; i++)
        {
            long Twitter_ID = Extension.ToLong(Friend_Info[i].ID);
            for (int j = 0; j < IDs.Length; j++)
            {
                if (Twitter_ID == IDs[j])
                {
                    ListInAppFriends_Temp_2.Add(ListInAppFriends_Temp_1[i]);
                }

            }
        }

        // The player's own entry is always appended last, so Friend_Info = {1, 2, 3} with IDs =
        // {2} becomes {friend 2, self}; Self_Info must already exist.
        TFB_FriendInfo self_info = new TFB_FriendInfo();
        self_info.ID = Self_Info.ID;
        self_info.Name = Self_Info.Name;
        ListInAppFriends_Temp_2.Add(self_info);

        Friend_Info = ListInAppFriends_Temp_2.ToArray();
        ListInAppFriends_Temp_2.Clear();

        for (int i = 0; i < Friend_Info.Length; i++)
        {
            // Assignment by key overwrites earlier entries instead of throwing on a repeated ID.
            Friend_Info_Dic[Extension.ToLong(Friend_Info[i].ID)] = Friend_Info[i];
        }
    }

    /// <summary>
    /// 取得遊戲內好友的頭像
    /// </summary>
    public void IGetInAppFriendsAvatar(System.Action callBack)
    {
        // InApp selects Friend_Info, and the callback runs once every download has been started.
        Twit_GetAllFriendsAvatar(DownloadKind.Multiplex, FriendKind.InApp, callBack);
    }

    public void IGetAppRequest()
    {
        Debug.Log("TwitterMgr No implement GetAppRequest Method");
    }

    public void IRelease_WhoInviteFriendData()
    {
        Debug.Log("TwitterMgr No implement Release Who Invite Method");
    }

    /// <summary>
    /// Selects between sequential downloads and the throttled parallel mode in GetAllFriendsAvatar.
    /// </summary>
    private enum DownloadKind
    {
        Queue   //逐一下載
        , Multiplex //多重下載
    }

    /// <summary>
    /// GetAllFriendsAvatar uses Follower_Info for NonApp and Friend_Info for both InApp and All.
    /// </summary>
    private enum FriendKind
    {
        InApp    //下載通訊錄裡是此款遊戲玩家的頭像 (Twitter所謂的friends是你追隨的好友)
        , NonApp //下載通訊錄裡非此款遊戲玩家的頭像 (Twitter所謂的followers是支持你的人)
        , All    //下載通訊錄裡的所有玩家的頭像
    }

    /// <summary>
    /// 取得社群網站所有好友的頭像
    /// </summary>
    private void Twit_GetAllFriendsAvatar(DownloadKind kind = DownloadKind.Multiplex, FriendKind friendKind = FriendKind.All, System.Action callBack = null)
    {
        // Without a live plugin session no coroutine starts and the callback never runs.
        if (isLoggedIn())
            Main.Instance.StartCoroutine(GetAllFriendsAvatar(kind, friendKind, callBack));
        else
            Debug.Log("尚未登入Twitter");
    }

    /// <summary>
    /// 下載頭像
    /// </summary>
    /// <param name="kind">下載模式</param>
    /// <param name="callBack">下載</param>
    /// <returns></returns>
    private IEnumerator GetAllFriendsAvatar(DownloadKind kind, FriendKind friendKind, System.Action callBack)
    {
        // The array reference is taken once, and the coroutines write avatars into that array.
        TFB_FriendInfo[] Twit_FriendInfo = (friendKind == FriendKind.NonApp) ? Follower_Info : Friend_Info;
        if (Twit_FriendInfo != null)
        {
            switch (kind)
            {
            case DownloadKind.Queue:
                // Each download finishes before the next starts; for followers the open invite
                // window refreshes after every avatar.
                for (int i = 0; i < Twit_FriendInfo.Length; i++)
                {
                    string url = Twit_FriendInfo[i].AvatarURL;
                    WWW www = new WWW(url);
                    yield return www;
                    Debug.Log((www.texture == null) ? i + "無個人照" : i + "有個人照");
                    Twit_FriendInfo[i].Avatar = www.texture;
                    www.Dispose();
                    if (friendKind == FriendKind.NonApp && Main.UIManager.UIInvite != null && Main.UIManager.UIInvite.Opened)
                    {
                        Main.UIManager.UIInvite.RefreshInvite();
                    }
                }
                break;
            case DownloadKind.Multiplex:
                int temp = 0;
                // Each pass starts downloads from temp onward until CoroutineCount reaches
                // Max_Coroutine, then waits 0.1 s for GetPic to finish some; with Max_Coroutine =
                // 5, five downloads run at once. The callback fires once every download has
                // started, not when all have finished.
                while (temp < Twit_FriendInfo.Length)
                {
                    for (int i = temp; i < Twit_FriendInfo.Length; i++)
                    {
                        if (CoroutineCount >= Max_Coroutine)
                        {
                            break;
                        }
                        Main.Instance.StartCoroutine(GetPic(i, Twit_FriendInfo));
                        CoroutineCount += 1;
                        temp++;
                    }
                    yield return new WaitForSeconds(0.1f);
                }
                break;
            }
            Debug.Log("Twit好友頭像-下載完成");

            if (callBack != null)
                callBack();
        }
        else
        {
            Debug.Log("尚未取得Twit好友List");
        }
        yield return 0;
    }

    private IEnumerator GetPic(int index, TFB_FriendInfo[] Twit_FriendInfo)
    {
        // The index must be valid in the array passed in, which GetAllFriendsAvatar guarantees by
        // looping below its length.
        string url = Twit_FriendInfo[index].AvatarURL;
        WWW www = new WWW(url);
        Debug.Log("ID:" + Twit_FriendInfo[index].ID + ", Name:" + Twit_FriendInfo[index].Name + "-頭像下載成功");
        yield return www;
        Twit_FriendInfo[index].Avatar = www.texture;
        www.Dispose();
        // Frees a slot for the Multiplex loop, which checks the count every 0.1 seconds.
        CoroutineCount -= 1;

        // Reference equality with Follower_Info limits refreshes to invite avatars; if the
        // follower list was replaced meanwhile, no refresh happens.
        if (Twit_FriendInfo == Follower_Info && Main.UIManager.UIInvite != null && Main.UIManager.UIInvite.Opened)
        {
            Main.UIManager.UIInvite.RefreshInvite();
        }
    }

}
