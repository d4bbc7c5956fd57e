/*
 * Shared base for store payment components: Init reads the player and server identity and picks
 * the payment-server URL for the running platform and store subclass, the Create...Order methods
 * build signed payloads, and CashFlowWebService posts them to that URL. Init must run before any
 * order is built or sent, since those read Account, DB_id, GS_id, Gametype and CASHFLOW_URL as
 * Init left them. Every builder joins the identity fields with the store's receipt data and the
 * game type as text and uses the lowercase MD5 of that string as the hash. CashFlowWebService is a
 * coroutine that reports the server's reply through optional callbacks.
 */
using UnityEngine;
using System;
using Prime31;
using System.Collections.Generic;
using System.Collections;


public abstract class AbstractCashFlow : MonoBehaviour, IMobileCashFlow
{

    #region const
    private const string GOOGLE_CASHFLOW_URL_TEST = "http://googlemoney1.gamepay.example/googleaddpoint.aspx";
    private const string GOOGLE_CASHFLOW_URL = "http://googlemoney.gamepay.example/googleaddpoint.aspx";
    /// <summary>
    /// In every template uid is Account, serverno is DB_id and flow is GS_id; the matching
    /// Create...Order method fills the remaining slots in the order shown.
    /// </summary>
    private const string GOOGLE_ORDER = "uid={0}&serverno={1}&flow={2}&signature={3}&message={4}&hash={5}";

    private const string APPLE_CASHFLOW_URL_TEST = "http://applemoney1.gamepay.example/AppleAddPoint.aspx";
    private const string APPLE_CASHFLOW_URL = "http://applemoney.gamepay.example/AppleAddPoint.aspx";
    private const string APPLE_ORDER = "uid={0}&serverno={1}&flow={2}&hash={3}&code={4}";

    private const string TSTORE_CASHFLOW_URL_TEST = "http://krMoney1.gamepay.example/TStore/TStorePay.aspx";
    private const string TSTORE_CASHFLOW_URL = "http://krMoney.gamepay.example/TStore/TStorePay.aspx";
    private const string TSTORE_ORDER = "uid={0}&serverno={1}&flow={2}&code={3}&hash={4}";

    private const string NAVER_CASHFLOW_URL_TEST = "http://krMoney1.gamepay.example/Naver/NaverPay.aspx";
    private const string NAVER_CASHFLOW_URL = "http://krMoney.gamepay.example/Naver/NaverPay.aspx";
    private const string NAVER_ORDER = "uid={0}&serverno={1}&flow={2}&code={3}&hash={4}";

    private const string FACEBOOK_CASHFLOW_URL_TEST = "http://worldstorebilling2.gamepay.example/Facebook/clientAddPoint.aspx";
    private const string FACEBOOK_CASHFLOW_URL = "http://worldstorebilling.gamepay.example/Facebook/clientAddPoint.aspx";
    private const string FACEBOOK_ORDER = "uid={0}&serverno={1}&flow={2}&gametype={3}&appid={4}&code={5}&hash={6}";

    /// <summary>
    /// Written only by Init, and only when the matching key is present, so a later Init without
    /// that key keeps the earlier value; DB_id and GS_id start at 0.
    /// </summary>
    private string Account;
    private int DB_id = 0;
    private int GS_id = 0;
    private string Gametype;
    #endregion

    #region Event
    public abstract void LinkEvent(Action<string> webServiceResult, Action<string, object> mobileCashFlowResult);
    public abstract void LinkSendToPrivoZoGameEvent(Action<PrivoZoAPI.PrivoZoPurchase> privozoAPIPurchaseResult);
    #endregion

    #region get
    private List<string> _ProductIDs = new List<string>();
    /// <summary>
    /// Returns the live list that Init clears and refills, so callers see later changes.
    /// </summary>
    public List<string> ProductIDs
    {
        get { return _ProductIDs; }
    }

    Dictionary<string, string> _ProductPrice = new Dictionary<string, string>();
    /// <summary>
    /// Live dictionary handed out by reference; this class only exposes it and does not add
    /// entries.
    /// </summary>
    public Dictionary<string, string> ProductPrice
    {
        get { return _ProductPrice; }
    }
    #endregion

    /// <summary>
    /// Target of both CashFlowWebService overloads; it stays empty until Init selects a URL and is
    /// left unchanged on platforms Init does not handle.
    /// </summary>
    private string CASHFLOW_URL = string.Empty;

    /// <summary>
    /// Every key is optional. productIDs must hold a List&lt;string&gt;, because the as-cast gives
    /// null for anything else and AddRange then throws. db_id and gs_id go through int.Parse and
    /// test through bool.Parse on ToString(), so a boxed bool and the text "True" both parse, while
    /// malformed text throws.
    /// </summary>
    public virtual void Init(JsonObject json)
    {
        // Cleared even when productIDs is absent, so an Init without that key leaves the list
        // empty.
        ProductIDs.Clear();
        if (json.ContainsKey("productIDs"))
        {
            ProductIDs.AddRange(json["productIDs"] as List<string>);
        }

        if (json.ContainsKey("account"))
        {
            Account = json["account"].ToString();
        }

        if (json.ContainsKey("db_id"))
        {
            DB_id = int.Parse(json["db_id"].ToString());
        }

        if (json.ContainsKey("gs_id"))
        {
            GS_id = int.Parse(json["gs_id"].ToString());
        }

        if (json.ContainsKey("gametype"))
        {
            Gametype = json["gametype"].ToString();
        }

        // A missing test key means production, because isTest starts false on every call.
        bool isTest = false;
        if (json.ContainsKey("test"))
        {
            isTest = bool.Parse(json["test"].ToString());
        }

        // On Android the exact runtime type picks the store: GetType() == typeof(...) does not
        // match further subclasses. Those fall through to the Init Fail 2 log and keep the
        // previous URL.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (this.GetType() == typeof(GoogleCashFlow))
            {
                if (isTest == true)
                {
                    // The test cash flow is the one the settings file names (the server stand-in's).
                    CASHFLOW_URL = Main.SystemFile.CashFlowTest;
                }
                else
                {
                    CASHFLOW_URL = GOOGLE_CASHFLOW_URL;
                }
            }
            else if (this.GetType() == typeof(TStoreCashFlow))
            {
                if (isTest == true)
                {
                    CASHFLOW_URL = TSTORE_CASHFLOW_URL_TEST;
                }
                else
                {
                    CASHFLOW_URL = TSTORE_CASHFLOW_URL;
                }
            }
            else if (this.GetType() == typeof(NaverCashFlow))
            {
                if (isTest == true)
                {
                    CASHFLOW_URL = NAVER_CASHFLOW_URL_TEST;
                }
                else
                {
                    CASHFLOW_URL = NAVER_CASHFLOW_URL;
                }
            }
            else
            {
                Debug.Log("[CashFlow] Init Fail 2 !!");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iOS the Apple URL is chosen for any subclass, with no type check.
            if (isTest == true)
            {
                CASHFLOW_URL = APPLE_CASHFLOW_URL_TEST;
            }
            else
            {
                CASHFLOW_URL = APPLE_CASHFLOW_URL;
            }
        }
        else
        {
            // Editor and other platforms only log; CASHFLOW_URL stays as it was, which is empty on
            // a first Init.
            Debug.Log("[CashFlow] Init Fail !!");
        }
    }

    public abstract bool CanPurchase();

    public abstract void BuyProduct(string productID);

    /// <summary>
    /// Hash input example: Account "ab", DB_id 3, GS_id 7, receipt "Qw==" and Gametype "g" give
    /// MD5("ab37Qw==g") in lowercase. The ints concatenate as text because Account is a string, and
    /// a null field concatenates as empty. The receipt fills the code slot unchanged.
    /// </summary>
    protected virtual string CreateAppleOrder(string iBase64Encoded)
    {
        return string.Format(APPLE_ORDER, Account, DB_id, GS_id, (Account + DB_id + GS_id + iBase64Encoded + Gametype).ToMD5().ToLower(), iBase64Encoded);
    }

    protected virtual string CreateGoogleOrder(string originalJson, string signature)
    {
        // The signature slot gets every '+' replaced by '_', but the hash is computed over the
        // unreplaced signature. originalJson goes into message as is.
        return string.Format(GOOGLE_ORDER, Account, DB_id, GS_id, (signature).Replace("+", "_"), originalJson, (Account + DB_id + GS_id + signature + Gametype).ToMD5().ToLower());
    }

    protected virtual string CreateTStoreOrder(string json)
    {
        // The store json fills the code slot and also sits between GS_id and Gametype in the hash
        // input; CreateNaverOrder builds the same layout.
        return string.Format(TSTORE_ORDER, Account, DB_id, GS_id, json, (Account + DB_id + GS_id + json + Gametype).ToMD5().ToLower());
    }

    protected virtual string CreateNaverOrder(string json)
    {
        return string.Format(NAVER_ORDER, Account, DB_id, GS_id, json, (Account + DB_id + GS_id + json + Gametype).ToMD5().ToLower());
    }

    /// <summary>
    /// Returns a WWWForm instead of a query string. Its hash input uses a different order: Account,
    /// DB_id, GS_id, Gametype, GameSet.FB_AppId, json, then a fixed suffix string, before the
    /// lowercase MD5.
    /// </summary>
    protected virtual WWWForm CreateFacebookOrder(string json)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", Account);
        form.AddField("serverno", DB_id);
        form.AddField("flow", GS_id);
        form.AddField("gametype", Gametype);
        form.AddField("appid", GameSet.FB_AppId);
        form.AddField("code", json);
        form.AddField("hash", (Account + DB_id + GS_id + Gametype + GameSet.FB_AppId + json + "YOUR_ORDER_HASH_SALT").ToMD5().ToLower());

        // Each field, and the hash recomputed the same way, is written to the log.
        Debug.Log(string.Format("[FacebookCashFlow]uid={0}", Account));
        Debug.Log(string.Format("[FacebookCashFlow]serverno={0}", DB_id));
        Debug.Log(string.Format("[FacebookCashFlow]flow={0}", GS_id));
        Debug.Log(string.Format("[FacebookCashFlow]gametype={0}", Gametype));
        Debug.Log(string.Format("[FacebookCashFlow]appid={0}", GameSet.FB_AppId));
        Debug.Log(string.Format("[FacebookCashFlow]code={0}", json));
        Debug.Log(string.Format("[FacebookCashFlow]hash={0}", (Account + DB_id + GS_id + Gametype + GameSet.FB_AppId + json + "YOUR_ORDER_HASH_SALT").ToMD5().ToLower()));

        return form;
    }

    /// <summary>
    /// Coroutine: start it with StartCoroutine; it resumes once the request completes. Without
    /// iHash the form goes through WWW's form constructor. With iHash the body is the bytes of
    /// form.ToString() and iHash supplies the request headers.
    /// </summary>
    public IEnumerator CashFlowWebService(WWWForm form, Hashtable iHash = null, Action iPosterSuccess = null, Action<string> iPosterFinish = null)
    {
        Debug.Log("[CashFlow] CashFlowWebService:" + CASHFLOW_URL);
        Debug.Log("[CashFlow] CashFlowWebService:" + form.ToString());
        WWW www = null;
        if (iHash == null)
        {
            //Method is ?POST
            www = new WWW(CASHFLOW_URL, form);
        }
        else
        {
            www = new WWW(CASHFLOW_URL, form.ToString().ToByteArray(), iHash);
        }

        yield return www;

        // A transport error is only logged, and neither callback runs.
        if (www.error != null && www.error != string.Empty)
        {
            if (www.error == "couldn't connect to host")
            {
                Debug.Log("[CashFlow] CashFlowWebService error1 =" + www.error);
            }
            else
            {
                Debug.Log("[CashFlow] CashFlowWebService error2" + www.error);
            }
        }
        else if (www.text == null || www.text == string.Empty || www.text.Substring(0, 1) == "<")
        {
            // Empty text, or text whose first character is '<', also skips both callbacks. The
            // empty checks run first, so Substring(0, 1) is never reached on an empty string.
            Debug.Log("[CashFlow] response is empty");
        }
        else
        {
            //Result
            Debug.Log("[CashFlow] text = " + www.text);
            // Any other text is taken as the result code. For "0" (CashFlow.Success)
            // iPosterSuccess runs and then iPosterFinish("0"). Any other code, such as "1", only
            // reaches iPosterFinish.
            string result = www.text;
            switch (result)
            {
                case CashFlow.Success:
                    if (iPosterSuccess != null)
                    {
                        Debug.Log("[CashFlow] run iPosterSuccess");
                        iPosterSuccess();
                    }
                    break;
            }

            if (iPosterFinish != null)
            {
                iPosterFinish(result);
            }
        }
        // Disposed on every path, including the error and empty-reply paths.
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Same flow and reply handling as the form overload, except that strParm, such as a
    /// Create...Order query string, is posted as raw bytes, with iHash as headers when given.
    /// </summary>
    public IEnumerator CashFlowWebService(string strParm, Hashtable iHash = null, Action iPosterSuccess = null, Action<string> iPosterFinish = null)
    {
        Debug.Log("[CashFlow] CashFlowWebService:" + CASHFLOW_URL);
        Debug.Log("[CashFlow] CashFlowWebService:" + strParm);
        WWW www = null;
        if (iHash == null)
        {
            //Method is ?POST
            www = new WWW(CASHFLOW_URL, strParm.ToByteArray());
        }
        else
        {
            www = new WWW(CASHFLOW_URL, strParm.ToByteArray(), iHash);
        }

        yield return www;

        if (www.error != null && www.error != string.Empty)
        {
            if (www.error == "couldn't connect to host")
            {
                Debug.Log("[CashFlow] CashFlowWebService error1 =" + www.error);
            }
            else
            {
                Debug.Log("[CashFlow] CashFlowWebService error2" + www.error);
            }
        }
        else if (www.text == null || www.text == string.Empty || www.text.Substring(0, 1) == "<")
        {
            Debug.Log("[CashFlow] response is empty");
        }
        else
        {
            //Result
            Debug.Log("[CashFlow] text = " + www.text);
            string result = www.text;
            switch (result)
            {
                case CashFlow.Success:
                    if (iPosterSuccess != null)
                    {
                        Debug.Log("[CashFlow] run iPosterSuccess");
                        iPosterSuccess();
                    }
                    break;
            }

            if (iPosterFinish != null)
            {
                iPosterFinish(result);
            }
        }
        www.Dispose();
        www = null;
    }
}
