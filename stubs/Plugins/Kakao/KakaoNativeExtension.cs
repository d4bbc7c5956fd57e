// Stands in for the Kakao Game SDK Unity plug-in's native extension (KakaoNativeExtension, KakaoLocalUser,
// KakaoFriends, KakaoStringKeys): login signs in the one local user of the shared local account
// (Facebook/LocalUser.json), with its friends. Answers arrive on a later frame, from the extension's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class KakaoNativeExtension : MonoBehaviour
{
    static KakaoNativeExtension instance;
    static bool authorized;
    static Action onTokensChanged;
    readonly Queue<Action> pending = new Queue<Action>();

    public static KakaoNativeExtension Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("KakaoNativeExtension");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<KakaoNativeExtension>();
            }
            return instance;
        }
    }

    public static bool hasValidTokenCache()
    {
        return authorized;
    }

    public static string getAccessToken()
    {
        return authorized ? (string)LocalAccount.Data["access_token"] : string.Empty;
    }

    internal void Post(Action answer)
    {
        pending.Enqueue(answer);
    }

    void Update()
    {
        for (int n = pending.Count; n > 0; n--)
            pending.Dequeue()();
    }

    public void Init(Action onComplete, Action onTokens)
    {
        onTokensChanged = onTokens;
        Post(onComplete);
    }

    public void Authorized(Action<bool> onAuthorized)
    {
        bool state = authorized;
        Post(() => onAuthorized(state));
    }

    public void Login(Action onComplete, Action<string, string> onError)
    {
        authorized = true;
        Post(onComplete);
        if (onTokensChanged != null)
            Post(onTokensChanged);
    }

    public void Logout(Action onComplete, Action<string, string> onError)
    {
        authorized = false;
        Post(onComplete);
        if (onTokensChanged != null)
            Post(onTokensChanged);
    }

    public void Unregister(Action onComplete, Action<string, string> onError)
    {
        if (!authorized)
        {
            Post(() => onError("-1", "not authorized"));
            return;
        }
        authorized = false;
        Post(onComplete);
        if (onTokensChanged != null)
            Post(onTokensChanged);
    }

    public void LocalUser(Action onComplete, Action<string, string> onError)
    {
        if (!authorized)
        {
            Post(() => onError("-1", "not authorized"));
            return;
        }
        KakaoLocalUser user = KakaoLocalUser.Instance;
        user.userId = (string)LocalAccount.Me["id"];
        user.nickName = (string)LocalAccount.Me["name"];
        user.profileImageUrl = string.Empty;
        user.hashedTalkUserId = user.userId;
        user.verified = (bool)LocalAccount.Me["verified"];
        string locale = (string)LocalAccount.Me["locale"];
        user.countryIso = locale.Substring(locale.IndexOf('_') + 1);
        Post(onComplete);
    }

    public void Friends(Action onComplete, Action<string, string> onError)
    {
        if (!authorized)
        {
            Post(() => onError("-1", "not authorized"));
            return;
        }
        KakaoFriends.Instance.friends.Clear();
        KakaoFriends.Instance.appFriends.Clear();
        foreach (Newtonsoft.Json.Linq.JObject person in LocalAccount.Friends)
        {
            KakaoFriends.Friend friend = new KakaoFriends.Friend();
            friend.userid = (string)person["id"];
            friend.nickname = (string)person["name"];
            friend.profileImageUrl = string.Empty;
            if ((bool)person["installed"])
                KakaoFriends.Instance.appFriends.Add(friend);
            else
                KakaoFriends.Instance.friends.Add(friend);
        }
        Post(onComplete);
    }

    public void ShowAlertMessage(string message)
    {
        Debug.Log("[Kakao alert] " + message);
    }
}

public class KakaoLocalUser
{
    static KakaoLocalUser instance;

    public static KakaoLocalUser Instance
    {
        get
        {
            if (instance == null)
                instance = new KakaoLocalUser();
            return instance;
        }
    }

    public string userId;
    public string nickName;
    public string profileImageUrl;
    public string hashedTalkUserId;
    public bool messageBlocked;
    public bool verified;
    public string countryIso;
}

public class KakaoFriends
{
    public class Friend
    {
        public string userid;
        public string nickname;
        public string profileImageUrl;
        public bool messageBlocked;
    }

    static KakaoFriends instance;

    public static KakaoFriends Instance
    {
        get
        {
            if (instance == null)
                instance = new KakaoFriends();
            return instance;
        }
    }

    // Friends who don't play yet (to invite) and friends who play.
    public readonly List<Friend> friends = new List<Friend>();
    public readonly List<Friend> appFriends = new List<Friend>();
}

public static class KakaoStringKeys
{
    public const string version = "1.0";

    public static class Parsers
    {
        public static class Leaderboard
        {
            public const string receiverId = "receiver_id";
            public const string messageSentAt = "message_sent_at";
        }
    }
}
