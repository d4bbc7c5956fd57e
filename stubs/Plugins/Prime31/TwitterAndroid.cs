// Stands in for Prime31's Twitter plug-in for Android (TwitterAndroid, TwitterManager): the login dialog signs in
// the one local user of the shared local account (Facebook/LocalUser.json); performRequest answers the REST paths
// the game asks from that user and friends; posted statuses are kept in TwitterAndroid.postedStatuses.
// Answers arrive on a later frame, from the manager's Update.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class TwitterAndroid
{
    static bool loggedIn;
    public static readonly List<string> postedStatuses = new List<string>();

    /// <summary>
    /// Both keys are ignored in this stub, whereas the plug-in hands them to its Android side to
    /// sign its requests to Twitter.
    /// </summary>
    public static void init(string consumerKey, string consumerSecret)
    {
    }

    public static bool isLoggedIn()
    {
        return loggedIn;
    }

    public static void showLoginDialog()
    {
        loggedIn = true;
        TwitterManager.loginSucceeded((string)User(LocalAccount.Me)["screen_name"]);
    }

    public static void logout()
    {
        loggedIn = false;
    }

    public static void performRequest(string methodType, string path, Dictionary<string, string> parameters)
    {
        if (!loggedIn)
        {
            TwitterManager.requestDidFail("Not logged in");
            return;
        }
        // The parameters are never read, so a cursor or count changes nothing and each list comes
        // whole in one answer. Twitter's API pages these lists and serves many more paths than the
        // three below.
        switch (methodType.ToLower() + " " + path)
        {
            case "get /1.1/account/verify_credentials.json":
                TwitterManager.requestDidFinish(User(LocalAccount.Me));
                return;
            case "get /1.1/friends/list.json":
                TwitterManager.requestDidFinish(Users(true));
                return;
            case "get /1.1/followers/list.json":
                TwitterManager.requestDidFinish(Users(false));
                return;
        }
        TwitterManager.requestDidFail("Sorry, that page does not exist: " + path);
    }

    public static void postStatusUpdate(string status)
    {
        if (!loggedIn)
        {
            TwitterManager.requestDidFail("Not logged in");
            return;
        }
        postedStatuses.Add(status);
        JObject tweet = new JObject();
        // The id is the number of statuses posted so far in this run (1 for the first), not an id
        // from Twitter.
        tweet["id"] = postedStatuses.Count;
        tweet["text"] = status;
        tweet["user"] = User(LocalAccount.Me);
        TwitterManager.requestDidFinish(tweet);
    }

    static JObject User(JObject person)
    {
        JObject user = new JObject();
        user["id"] = long.Parse((string)person["id"]);
        user["name"] = person["name"];
        user["screen_name"] = ((string)person["name"]).Replace(" ", string.Empty);
        user["profile_image_url"] = string.Empty;
        user["default_profile_image"] = true;
        return user;
    }

    // Friends are the people the user follows (the friends who play); followers are the others.
    static JObject Users(bool installed)
    {
        JArray users = new JArray();
        foreach (JObject friend in LocalAccount.Friends)
            if ((bool)friend["installed"] == installed)
                users.Add(User(friend));
        return new JObject(new JProperty("users", users));
    }
}

public class TwitterManager : MonoBehaviour
{
    public static event Action<string> loginSucceededEvent;
    public static event Action<string> loginFailedEvent;
    public static event Action<object> requestDidFinishEvent;
    public static event Action<string> requestDidFailEvent;

    static TwitterManager instance;
    readonly Queue<Action> pending = new Queue<Action>();

    static void Post(Action answer)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("TwitterManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<TwitterManager>();
        }
        instance.pending.Enqueue(answer);
    }

    void Update()
    {
        for (int n = pending.Count; n > 0; n--)
            pending.Dequeue()();
    }

    internal static void loginSucceeded(string screenName)
    {
        Post(() => { if (loginSucceededEvent != null) loginSucceededEvent(screenName); });
    }

    internal static void requestDidFinish(object result)
    {
        Post(() => { if (requestDidFinishEvent != null) requestDidFinishEvent(result); });
    }

    internal static void requestDidFail(string error)
    {
        Post(() => { if (requestDidFailEvent != null) requestDidFailEvent(error); });
    }
}
