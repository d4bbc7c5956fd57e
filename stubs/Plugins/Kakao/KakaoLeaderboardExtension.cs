// Stands in for the Kakao Game SDK Unity plug-in's leaderboard extension (KakaoLeaderboardExtension,
// KakaoGameUserInfo, KakaoGameInfo, KakaoGameFriends, KakaoGameMessages) over the same local user and friends as
// KakaoNativeExtension. Sent game and invite messages are kept in KakaoLeaderboardExtension.sentMessages; no
// message arrives for the local user. Answers arrive on a later frame, through KakaoNativeExtension's Update.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using SimpleJSON;

public class KakaoLeaderboardExtension
{
    public class SentMessage
    {
        public string receiverId;
        public string templateId;
        public string gameMessage;
        public int heart;
        public byte[] data;
        public Dictionary<string, string> executeUrl;
        public bool invite;
    }

    static KakaoLeaderboardExtension instance;
    public static readonly List<SentMessage> sentMessages = new List<SentMessage>();

    public static KakaoLeaderboardExtension Instance
    {
        get
        {
            if (instance == null)
                instance = new KakaoLeaderboardExtension();
            return instance;
        }
    }

    static void Post(Action answer)
    {
        KakaoNativeExtension.Instance.Post(answer);
    }

    // Every call needs a signed-in user; false (and the error answered) when there is none.
    static bool Authorized(Action<string, string> onError)
    {
        if (KakaoNativeExtension.hasValidTokenCache())
            return true;
        Post(() => onError("-1", "not authorized"));
        return false;
    }

    public void loadGameUserInfo(Action onComplete, Action<string, string> onError)
    {
        if (!Authorized(onError))
            return;
        KakaoGameUserInfo info = KakaoGameUserInfo.Instance;
        info.user_id = (string)LocalAccount.Me["id"];
        info.nickname = (string)LocalAccount.Me["name"];
        // Profile image URLs are left empty here and for every friend, so no picture can be loaded
        // for anyone.
        info.profile_image_url = string.Empty;
        info.message_count = KakaoGameMessages.Instance.gameMessages.Count;
        Post(onComplete);
    }

    public void blockMessage(bool block, Action onComplete, Action<string, string> onError)
    {
        if (!Authorized(onError))
            return;
        KakaoGameUserInfo.Instance.message_blocked = block;
        KakaoLocalUser.Instance.messageBlocked = block;
        Post(onComplete);
    }

    public void loadGameFriends(Action onComplete, Action<string, string> onError)
    {
        if (!Authorized(onError))
            return;
        KakaoGameFriends friends = KakaoGameFriends.Instance;
        friends.leaderboardFriends.Clear();
        KakaoGameFriends.LeaderboardFriend self = new KakaoGameFriends.LeaderboardFriend();
        self.userid = (string)LocalAccount.Me["id"];
        self.nickname = (string)LocalAccount.Me["name"];
        self.profileImageUrl = string.Empty;
        self.messageBlocked = KakaoGameUserInfo.Instance.message_blocked;
        friends.leaderboardFriends[self.userid] = self;
        foreach (JObject person in LocalAccount.Friends)
        {
            string id = (string)person["id"];
            if ((bool)person["installed"])
            {
                KakaoGameFriends.LeaderboardFriend friend = new KakaoGameFriends.LeaderboardFriend();
                friend.userid = id;
                friend.nickname = (string)person["name"];
                friend.profileImageUrl = string.Empty;
                friends.leaderboardFriends[id] = friend;
            }
            else if (!friends.kakaotalkFriends.ContainsKey(id))
            {
                // Kept across loads, so the time a message was last sent stays.
                KakaoGameFriends.KakaotalkFriend friend = new KakaoGameFriends.KakaotalkFriend();
                friend.userid = id;
                friend.nickname = (string)person["name"];
                friend.profileImageUrl = string.Empty;
                friend.supportedDevice = true;
                friends.kakaotalkFriends[id] = friend;
            }
        }
        Post(onComplete);
    }

    public void loadGameMessages(Action onComplete, Action<string, string> onError)
    {
        if (!Authorized(onError))
            return;
        Post(onComplete);
    }

    public void acceptGameMessage(string messageId, Action onComplete, Action<string, string> onError)
    {
        if (!Authorized(onError))
            return;
        if (messageId == null || !KakaoGameMessages.Instance.gameMessages.Remove(messageId))
        {
            Post(() => onError("-1", "no such message: " + messageId));
            return;
        }
        Post(onComplete);
    }

    public void acceptAllGameMessages(Action onComplete, Action<string, string> onError)
    {
        if (!Authorized(onError))
            return;
        KakaoGameMessages.Instance.gameMessages.Clear();
        Post(onComplete);
    }

    public void sendLinkGameMessage(string receiverId, string templateId, string gameMessage, int heart, byte[] data, string imagePath, Dictionary<string, string> executeUrl, string metaInfo, Action onComplete, Action<string, string> onError)
    {
        if (!Authorized(onError))
            return;
        if (!KakaoGameFriends.Instance.leaderboardFriends.ContainsKey(receiverId))
        {
            Post(() => onError("-1", "not a friend who plays: " + receiverId));
            return;
        }
        SentMessage message = new SentMessage();
        message.receiverId = receiverId;
        message.templateId = templateId;
        message.gameMessage = gameMessage;
        message.heart = heart;
        message.data = data;
        message.executeUrl = executeUrl;
        sentMessages.Add(message);
        Post(onComplete);
    }

    public void sendInviteLinkGameMessage(string receiverId, string templateId, Dictionary<string, string> executeUrl, string metaInfo, Action onComplete, Action<string, string> onError)
    {
        if (!Authorized(onError))
            return;
        if (!KakaoGameFriends.Instance.kakaotalkFriends.ContainsKey(receiverId))
        {
            Post(() => onError("-1", "not a friend to invite: " + receiverId));
            return;
        }
        SentMessage message = new SentMessage();
        message.receiverId = receiverId;
        message.templateId = templateId;
        message.executeUrl = executeUrl;
        message.invite = true;
        sentMessages.Add(message);
        Post(onComplete);
    }
}

public class KakaoGameUserInfo
{
    static KakaoGameUserInfo instance;

    public static KakaoGameUserInfo Instance
    {
        get
        {
            if (instance == null)
                instance = new KakaoGameUserInfo();
            return instance;
        }
    }

    public string user_id;
    public string nickname;
    public string profile_image_url;
    public bool message_blocked;
    public int exp;
    public int heart;
    public long heart_regen_starts_at;
    public byte[] publicData;
    public byte[] privateData;
    public int message_count;
}

// Nothing loads the game's settings in the stand-in: the values stay unset.
public class KakaoGameInfo
{
    static KakaoGameInfo instance;

    public static KakaoGameInfo Instance
    {
        get
        {
            if (instance == null)
                instance = new KakaoGameInfo();
            return instance;
        }
    }

    public int max_heart;
    public int rechargeable_heart;
    public int heart_regen_interval;
    public int game_message_interval;
    public int invitation_interval;
    public long next_score_reset_time;
    public long last_score_reset_time;
    public long last_score_reset_timestamp;
    public long next_score_reset_timestamp;
    public string min_version_for_ios;
    public string current_version_for_ios;
    public string min_version_for_android;
    public string current_version_for_android;
    public string notice;
}

public class KakaoGameFriends
{
    public class LeaderboardFriend
    {
        public string userid;
        public string nickname;
        public string profileImageUrl;
        public bool messageBlocked;
    }

    public class KakaotalkFriend
    {
        public string userid;
        public string nickname;
        public string profileImageUrl;
        public bool messageBlocked;
        public bool supportedDevice;
        public long lastMessageSentAt;
    }

    static KakaoGameFriends instance;

    public static KakaoGameFriends Instance
    {
        get
        {
            if (instance == null)
                instance = new KakaoGameFriends();
            return instance;
        }
    }

    // Friends who play (with the local user), and friends to invite; by user id.
    public readonly Dictionary<string, LeaderboardFriend> leaderboardFriends = new Dictionary<string, LeaderboardFriend>();
    public readonly Dictionary<string, KakaotalkFriend> kakaotalkFriends = new Dictionary<string, KakaotalkFriend>();

    public LeaderboardFriend getLeaderboardFriend(string userid)
    {
        LeaderboardFriend friend;
        leaderboardFriends.TryGetValue(userid, out friend);
        return friend;
    }

    // Takes { receiver_id, message_sent_at } and keeps the time on that friend.
    public void updateGameFriendsWithJSON(JSONNode json)
    {
        KakaotalkFriend friend;
        if (!kakaotalkFriends.TryGetValue(json[KakaoStringKeys.Parsers.Leaderboard.receiverId], out friend))
            return;
        friend.lastMessageSentAt = (long)double.Parse(json[KakaoStringKeys.Parsers.Leaderboard.messageSentAt]);
    }
}

public class KakaoGameMessages
{
    public class GameMessage
    {
        public string messageId;
        public string senderId;
        public string senderNickName;
        public string senderProfileImageUrl;
        public byte[] data;
        public long sentAt;
        public int messageCount;
    }

    static KakaoGameMessages instance;

    public static KakaoGameMessages Instance
    {
        get
        {
            if (instance == null)
                instance = new KakaoGameMessages();
            return instance;
        }
    }

    public readonly Dictionary<string, GameMessage> gameMessages = new Dictionary<string, GameMessage>();
}
