// Stands in for the Facebook SDK for Unity (FB, FB.Canvas, FB.AppEvents, FBResult, FacebookDelegate, InitDelegate,
// HideUnityDelegate, AppEventParameterName, Facebook.HttpMethod, Facebook.OGActionType). Login signs in the one local user of
// LocalUser.json; FB.API answers the graph paths the game asks from that user and friends; what the game posts
// (photos, feed, app requests) is kept in FB.Posted. Canvas payments answer unpaid (cancelled) unless a test has
// called FB.Canvas.PayNextPaymentForTest(). App events do nothing. Answers arrive on a later frame, as the SDK's do.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook
{
    public enum OGActionType
    {
        Send,
        AskFor,
        Turn
    }

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isUnityShown);

public delegate void FacebookDelegate(FBResult result);

public static class AppEventParameterName
{
    public const string Description = "fb_description";
}

public class FBResult
{
    public FBResult(string text, string error = null, Texture2D texture = null)
    {
        Text = text;
        Error = error;
        Texture = texture;
    }

    public string Text { get; private set; }

    public string Error { get; private set; }

    public Texture2D Texture { get; private set; }
}

public sealed class FB
{
    static bool isInitialized;
    static bool isLoggedIn;
    static string userId = string.Empty;
    static string accessToken = string.Empty;
    static readonly List<string> grantedPermissions = new List<string>();
    static JArray appRequests;
    static int postCount;

    // What the game posted: key "me/photos" (the WWWForm), "me/feed" or "apprequests" (a Dictionary<string, object>).
    public static readonly List<KeyValuePair<string, object>> Posted = new List<KeyValuePair<string, object>>();

    public static bool IsInitialized
    {
        get { return isInitialized; }
    }

    public static bool IsLoggedIn
    {
        get { return isLoggedIn; }
    }

    public static string UserId
    {
        get { return userId; }
    }

    public static string AccessToken
    {
        get { return accessToken; }
    }

    public static string AppId
    {
        get { return (string)LocalAccount.Data["app"]["id"]; }
    }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        // IsInitialized turns true at once, with no app id or network check, so it is already true
        // before onInitComplete runs on a later frame.
        isInitialized = true;
        FacebookGameObject.Post(() => { if (onInitComplete != null) onInitComplete(); });
    }

    public static void ActivateApp()
    {
    }

    /// <summary>
    /// No login dialog opens and nothing can be declined: public_profile and every permission named
    /// in the comma-separated scope are granted, each once. For example, scope "email,
    /// user_friends" gives granted_scopes "public_profile,email,user_friends".
    /// </summary>
    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        isLoggedIn = true;
        userId = (string)LocalAccount.Me["id"];
        accessToken = (string)LocalAccount.Data["access_token"];
        grantedPermissions.Clear();
        grantedPermissions.Add("public_profile");
        foreach (string permission in scope.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            if (!grantedPermissions.Contains(permission.Trim()))
                grantedPermissions.Add(permission.Trim());
        JObject text = new JObject();
        text["is_logged_in"] = true;
        text["user_id"] = userId;
        text["access_token"] = accessToken;
        text["granted_scopes"] = string.Join(",", grantedPermissions);
        Answer(callback, new FBResult(text.ToString(Formatting.None)));
    }

    public static void Logout()
    {
        isLoggedIn = false;
        userId = string.Empty;
        accessToken = string.Empty;
        grantedPermissions.Clear();
    }

    /// <summary>
    /// No HTTP request is made: Graph answers from LocalAccount, and the callback gets that result
    /// on a later frame.
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback = null, WWWForm formData = null)
    {
        Answer(callback, Graph(query, method, formData));
    }

    public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data = "", string title = "", FacebookDelegate callback = null)
    {
        // No dialog to pick friends in: without a list of receivers the request is cancelled.
        if (to == null || to.Length == 0)
        {
            Answer(callback, new FBResult("{\"cancelled\":true}"));
            return;
        }
        Dictionary<string, object> request = new Dictionary<string, object>();
        request["message"] = message;
        request["action_type"] = actionType.ToString();
        request["object_id"] = objectId;
        request["to"] = to;
        request["data"] = data;
        request["title"] = title;
        Posted.Add(new KeyValuePair<string, object>("apprequests", request));
        JObject text = new JObject();
        text["request"] = NewPostId();
        // The answer's "to" keeps only the ids found among LocalAccount's friends, while Posted
        // records the whole list as given.
        text["to"] = new JArray(to.Where(id => FindFriend(id) != null).ToArray());
        Answer(callback, new FBResult(text.ToString(Formatting.None)));
    }

    /// <summary>
    /// No share dialog opens. When logged in, the post is only recorded in Posted and answered with
    /// an id of the form USERID_30000000000000N.
    /// </summary>
    public static void Feed(string link = "", string linkName = "", string linkDescription = "", string picture = "", FacebookDelegate callback = null)
    {
        if (!isLoggedIn)
        {
            Answer(callback, new FBResult(string.Empty, "An active access token must be used to query information about the current user."));
            return;
        }
        Dictionary<string, object> post = new Dictionary<string, object>();
        post["link"] = link;
        post["name"] = linkName;
        post["description"] = linkDescription;
        post["picture"] = picture;
        Posted.Add(new KeyValuePair<string, object>("me/feed", post));
        Answer(callback, new FBResult("{\"post_id\":\"" + userId + "_" + NewPostId() + "\"}"));
    }

    public sealed class Canvas
    {
        static bool payNextPayment;
        static int paymentCount;

        // For tests only: the next Pay answers paid.
        public static void PayNextPaymentForTest()
        {
            payNextPayment = true;
        }

        public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate callback = null)
        {
            JObject text = new JObject();
            if (!payNextPayment)
            {
                text["error_code"] = 1383010;
                text["error_message"] = "User canceled the order.";
            }
            else
            {
                payNextPayment = false;
                paymentCount++;
                text["payment_id"] = paymentCount;
                text["quantity"] = quantity;
                text["status"] = "completed";
                // This is a fixed text, not a signed request whose signature could be checked.
                text["signed_request"] = "TEST_SIGNED_REQUEST";
            }
            Answer(callback, new FBResult(text.ToString(Formatting.None)));
        }
    }

    public sealed class AppEvents
    {
        public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
        }

        public static void LogPurchase(float logPurchase, string currency = "USD", Dictionary<string, object> parameters = null)
        {
        }
    }

    static void Answer(FacebookDelegate callback, FBResult result)
    {
        FacebookGameObject.Post(() => { if (callback != null) callback(result); });
    }

    /// <summary>
    /// Photos, feed posts and app requests all share one counter that starts at 1, so the third
    /// such call in a run gives 300000000000003.
    /// </summary>
    static string NewPostId()
    {
        postCount++;
        return "30000000000000" + postCount;
    }

    static JObject FindFriend(string id)
    {
        return (JObject)LocalAccount.Friends.FirstOrDefault(f => (string)f["id"] == id);
    }

    static JArray FriendList(bool installed, bool withPicture)
    {
        JArray list = new JArray();
        foreach (JObject friend in LocalAccount.Friends)
        {
            if ((bool)friend["installed"] != installed)
                continue;
            JObject entry = new JObject();
            entry["id"] = friend["id"];
            entry["name"] = friend["name"];
            if (withPicture)
                entry["picture"] = new JObject(new JProperty("data", new JObject(new JProperty("url", string.Empty), new JProperty("is_silhouette", true))));
            list.Add(entry);
        }
        return list;
    }

    static FBResult Data(JToken data)
    {
        return new FBResult(new JObject(new JProperty("data", data)).ToString(Formatting.None));
    }

    // The Graph API over the local account: "[vX.Y/]path[?fields=...]".
    static FBResult Graph(string query, HttpMethod method, WWWForm formData)
    {
        if (!isLoggedIn)
            return new FBResult(string.Empty, "An active access token must be used to query information about the current user.");
        string[] queryParts = query.Split('?');
        string fields = queryParts.Length > 1 ? queryParts[1] : string.Empty;
        List<string> path = queryParts[0].Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        // A leading version segment such as v2.5 is dropped, and the user's own id stands for me,
        // so "v2.5/ID/friends" is matched as me/friends.
        if (path.Count > 0 && path[0].StartsWith("v") && path[0].Contains("."))
            path.RemoveAt(0);
        if (path.Count > 0 && path[0] == userId)
            path[0] = "me";
        string node = string.Join("/", path);

        switch (method.ToString() + " " + node)
        {
            case "GET me":
                return new FBResult(LocalAccount.Me.ToString(Formatting.None));
            case "GET me/picture":
                // This is a blank 50 by 50 texture, not the user's picture.
                return new FBResult(string.Empty, null, new Texture2D(50, 50));
            case "GET me/friends":
                return Data(FriendList(true, fields.Contains("picture")));
            case "GET me/invitable_friends":
                return Data(FriendList(false, true));
            case "GET me/apprequests":
                return Data(AppRequests());
            case "GET me/permissions":
                return Data(new JArray(grantedPermissions.Select(p => new JObject(new JProperty("permission", p), new JProperty("status", "granted")))));
            case "DELETE me/permissions":
                grantedPermissions.Clear();
                return new FBResult("true");
            case "POST me/photos":
                Posted.Add(new KeyValuePair<string, object>("me/photos", formData));
                string photoId = NewPostId();
                return new FBResult("{\"id\":\"" + photoId + "\",\"post_id\":\"" + userId + "_" + photoId + "\"}");
        }
        if (method == HttpMethod.GET && node == AppId)
            return new FBResult(LocalAccount.Data["app"].ToString(Formatting.None));
        if (method == HttpMethod.DELETE && path.Count == 1)
        {
            JToken request = AppRequests().FirstOrDefault(r => (string)r["id"] == node);
            if (request != null)
            {
                request.Remove();
                return new FBResult("true");
            }
        }
        return new FBResult(string.Empty, "(#803) Some of the aliases you requested do not exist: " + node);
    }

    static JArray AppRequests()
    {
        // The requests are copied on first use, so a DELETE changes only this copy for the rest of
        // the run and leaves LocalAccount.Data as it was.
        if (appRequests == null)
            appRequests = (JArray)LocalAccount.Data["apprequests"].DeepClone();
        return appRequests;
    }
}

// The SDK's game object: answers are handed to the game from its Update, one frame after the call.
internal class FacebookGameObject : MonoBehaviour
{
    static FacebookGameObject instance;
    readonly Queue<Action> pending = new Queue<Action>();

    internal static void Post(Action answer)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("UnityFacebookSDKPlugin");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<FacebookGameObject>();
        }
        instance.pending.Enqueue(answer);
    }

    void Update()
    {
        for (int n = pending.Count; n > 0; n--)
            pending.Dequeue()();
    }
}
