/*
 * Static front end for in-game cash purchases. Every public method goes through a lazily created
 * singleton component, which holds the store components that GLOBALCONST.STORE_PLATFORM selects
 * and forwards each call to the right one. The ..._Init and ..._LoginAndInit methods pack their
 * arguments into a Prime31 JsonObject for the store component's Init. Link...Event attaches result
 * handlers, and Buy... calls and price queries go to the same component. When a component is
 * missing, the call does nothing, returns false or returns an empty dictionary.
 */
using UnityEngine;
using Prime31;
using System;
using System.Collections.Generic;

public class CashFlowManage : MonoBehaviour
{
    #region CashFlowManage
    private static CashFlowManage _Instance;

    /// <summary>
    /// The getter first searches the scene for an existing CashFlowManage. Only when none exists
    /// does it create a GameObject and run Init, so an instance found in the scene is returned
    /// without this getter calling Init.
    /// </summary>
    private static CashFlowManage Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(CashFlowManage)) as CashFlowManage;
               
                if (_Instance == null)
                {
					GameObject go = new GameObject("CashFlowManage");
                    _Instance = go.AddComponent<CashFlowManage>();
                    _Instance.Init();
                    
                }
            }
            return _Instance;
        }
    }

    /// <summary>
    /// NSTORE_ONLY sets _naverCash, TSTORE_ONLY sets _tStoreCash, GOOGLE_ONLY sets _mobileCash, and
    /// ALL_STORE_EXCEPT_KOREAN sets both _mobileCash and _myCardCash. Calling GetComponent first
    /// reuses an attached component instead of adding a duplicate. APPLE_ONLY and FACEBOOK_ONLY
    /// have no case here and only log, so Init assigns neither _mobileCash nor _facebookCash for
    /// them.
    /// </summary>
    void Init()
    {
        switch (GLOBALCONST.STORE_PLATFORM)
        {
            case StoreKind.NSTORE_ONLY:
                _naverCash = gameObject.GetComponent<NaverCashFlow>();
                if (_naverCash == null)
                {
                    _naverCash = gameObject.AddComponent<NaverCashFlow>() as NaverCashFlow;
                }
                break;
            case StoreKind.TSTORE_ONLY:
                _tStoreCash = gameObject.GetComponent<TStoreCashFlow>();
                if (_tStoreCash == null)
                {
                    _tStoreCash = gameObject.AddComponent<TStoreCashFlow>() as TStoreCashFlow;
                }
                break;
            case StoreKind.GOOGLE_ONLY:
                _mobileCash = gameObject.GetComponent<GoogleCashFlow>();
                if (_mobileCash == null)
                {
                    _mobileCash = gameObject.AddComponent<GoogleCashFlow>() as GoogleCashFlow;
                }
                break;
            case StoreKind.ALL_STORE_EXCEPT_KOREAN:
                _mobileCash = gameObject.GetComponent<GoogleCashFlow>();
                if (_mobileCash == null)
                {
                    _mobileCash = gameObject.AddComponent<GoogleCashFlow>() as GoogleCashFlow;
                }
                _myCardCash = gameObject.GetComponent<MyCardCashFlow>();
                if (_myCardCash == null)
                {
                    _myCardCash = gameObject.AddComponent<MyCardCashFlow>() as MyCardCashFlow;
                }
                break;
            default:
                Debug.Log("[CashFlowManage Init] unknown STORE_PLATFORM");
                break;
        }
    }
    /// <summary>
    /// Returns false when the selected store's component is null. APPLE_ONLY and GOOGLE_ONLY share
    /// _mobileCash. OLLEH_ONLY, U_PLUS_STORE_ONLY and OTHER reach the default and return false.
    /// </summary>
    public static bool CanCashPurchase()
    {
        switch (GLOBALCONST.STORE_PLATFORM)
        {
            case StoreKind.NSTORE_ONLY:
                if (Instance._naverCash == null)
                    return false;
                return Instance._naverCash.CanPurchase();
            case StoreKind.TSTORE_ONLY:
                if (Instance._tStoreCash == null)
                    return false;
                return Instance._tStoreCash.CanPurchase();
            case StoreKind.APPLE_ONLY:
            case StoreKind.GOOGLE_ONLY:
                if (Instance._mobileCash == null)
                    return false;
                return Instance._mobileCash.CanPurchase();
            case StoreKind.ALL_STORE_EXCEPT_KOREAN:
                if (Instance._mobileCash == null)
                    return false;
                return Instance._mobileCash.CanPurchase();
            case StoreKind.FACEBOOK_ONLY:
                if (Instance._facebookCash == null)
                    return false;
                return Instance._facebookCash.CanPurchase();
            default:
                Debug.Log("[CashFlowManage CanCashPurchase] unknown STORE_PLATFORM");
                return false;
        }
    }
    /// <summary>
    /// APPLE_ONLY, GOOGLE_ONLY and ALL_STORE_EXCEPT_KOREAN all route to BuyMobileItem. Each Buy
    /// method returns silently when its component is null.
    /// </summary>
    public static void BuyCashItem(string productID)
    {
        switch (GLOBALCONST.STORE_PLATFORM)
        {
            case StoreKind.NSTORE_ONLY:
                BuyNaverItem(productID);
                break;
            case StoreKind.TSTORE_ONLY:
                BuyTStoreItem(productID);
                break;
            case StoreKind.APPLE_ONLY:
                BuyMobileItem(productID);
                break;
            case StoreKind.GOOGLE_ONLY:
                BuyMobileItem(productID);
                break;
            case StoreKind.ALL_STORE_EXCEPT_KOREAN:
                BuyMobileItem(productID);
                break;
            case StoreKind.FACEBOOK_ONLY:
                BuyFacebookItem(productID);
                break;
            default:
                Debug.Log("[CashFlowManage BuyCashItem] unknown STORE_PLATFORM");
                break;
        }
    }

    /// <summary>
    /// Returns the component's live dictionary for a handled store, or a fresh empty one whose
    /// edits affect nothing. Mobile platforms go through MobileProductPrice, which repeats the null
    /// check.
    /// </summary>
    public static Dictionary<string, string> CashProductPrice
    {
        get
        {
            switch (GLOBALCONST.STORE_PLATFORM)
            {
                case StoreKind.NSTORE_ONLY:
                    if (Instance._naverCash == null)
                        return new Dictionary<string, string>();
                    return Instance._naverCash.ProductPrice;
                case StoreKind.TSTORE_ONLY:
                    if (Instance._tStoreCash == null)
                        return new Dictionary<string, string>();
                    return Instance._tStoreCash.ProductPrice;
                case StoreKind.APPLE_ONLY:
                case StoreKind.GOOGLE_ONLY:
                    if (Instance._mobileCash == null)
                        return new Dictionary<string, string>();
                    return MobileProductPrice;
                case StoreKind.ALL_STORE_EXCEPT_KOREAN:
                    if (Instance._mobileCash == null)
                        return new Dictionary<string, string>();
                    return MobileProductPrice;
                case StoreKind.FACEBOOK_ONLY:
                    if (Instance._facebookCash == null)
                        return new Dictionary<string, string>();
                    return Instance._facebookCash.ProductPrice;
                default:
                    Debug.Log("[CashFlowManage CashProductPrice] unknown STORE_PLATFORM");
                    return new Dictionary<string, string>();
            }
        }
    }

    /// <summary>
    /// Attaches the same handler to every store component that is present. _myCardCash uses a
    /// different interface and is not linked.
    /// </summary>
    public static void LinkPrivoZoGameEvent(Action<PrivoZoAPI.PrivoZoPurchase> privozoAPIPurchaseResult)
    {
        if (Instance._mobileCash != null)
        {
            Instance._mobileCash.LinkSendToPrivoZoGameEvent(privozoAPIPurchaseResult);
        }
        if (Instance._naverCash != null)
        {
            Instance._naverCash.LinkSendToPrivoZoGameEvent(privozoAPIPurchaseResult);
        }
        if (Instance._tStoreCash != null)
        {
            Instance._tStoreCash.LinkSendToPrivoZoGameEvent(privozoAPIPurchaseResult);
        }
        if (Instance._facebookCash != null)
        {
            Instance._facebookCash.LinkSendToPrivoZoGameEvent(privozoAPIPurchaseResult);
        }
    }
    #endregion

    #region Mobile
    /// <summary>
    /// Serves APPLE_ONLY, GOOGLE_ONLY and ALL_STORE_EXCEPT_KOREAN routing; Init assigns it only for
    /// the last two.
    /// </summary>
    protected IMobileCashFlow _mobileCash;

    /// <summary>
    /// Sets the identity used by orders built afterward. The values go in as int and bool, and an
    /// AbstractCashFlow Init parses them back from ToString(): db_id 3 becomes "3" and then 3, and
    /// test true becomes "True" and then true.
    /// </summary>
    public static void Mobile_LoginAndInit(List<string> productIDs, string account, int db_id, int gs_id, string gametype, Boolean test, string googlePublickey)
    {
        if (Instance._mobileCash == null)
        {
            return;
        }
        var json = new JsonObject();
        json.Add("productIDs", productIDs);
        json.Add("account", account);
        json.Add("db_id", db_id);
        json.Add("gs_id", gs_id);
        json.Add("gametype", gametype);
        json.Add("test", test);
        json.Add("googlePublickey", googlePublickey);
        Instance._mobileCash.Init(json);
    }

    /// <summary>
    /// Packs only the products and key. An AbstractCashFlow Init therefore keeps the earlier
    /// account and ids and, with no test key, selects the production URL.
    /// </summary>
    public static void Mobile_Init(List<string> productIDs,string googlePublickey)
    {
        if (Instance._mobileCash == null)
        {
            return;
        }

        var json = new JsonObject();
        json.Add("productIDs", productIDs);
        json.Add("googlePublickey", googlePublickey);
        Instance._mobileCash.Init(json);
    }

    public static void BuyMobileItem(string productID)
    {
        if (Instance._mobileCash == null)
        {
            return;
        }

        Instance._mobileCash.BuyProduct(productID);
    }

    /// <summary>
    /// Returns the live dictionary, or a fresh empty one while _mobileCash is null.
    /// </summary>
    public static Dictionary<string, string> MobileProductPrice
    {
        get { 
            if (Instance._mobileCash == null) 
            {
                return new Dictionary<string,string>();
            }
            return Instance._mobileCash.ProductPrice;
        }
    }

    /// <summary>
    /// Does nothing while _mobileCash is null. Any call through Instance first creates the
    /// singleton and runs Init on it when none exists.
    /// </summary>
    public static void LinkMobileEvent(Action<string> webServiceResult, Action<string, object> mobileCashFlowResult)
    {
        if (Instance._mobileCash == null)
        {
            return;
        }
        Instance._mobileCash.LinkEvent(webServiceResult, mobileCashFlowResult);
    }
    #endregion

    #region MyCard
    protected IMyCardCashFlow _myCardCash;

    /// <summary>
    /// MyCard uses its own interface, and these values go straight to its Init without a
    /// JsonObject.
    /// </summary>
    public static void MyCard_LoginAndInit(string billing_mode, string securitykey, int game_id, int gametype, int db_id, string db_name, int gs_id, int accountType, string account, string character_name, Boolean test_server)
    {
        if (Instance._myCardCash == null)
        {
            return;
        }
        Instance._myCardCash.Init(billing_mode, securitykey, game_id, gametype, db_id, db_name, gs_id, accountType, account, character_name, test_server);
    }

    public static void BuyMyCardItem(string NTD, string Product_Desc)
    {
        if (Instance._myCardCash == null)
        {
            return;
        }
        Instance._myCardCash.PurchaseMyCard(NTD, Product_Desc);
    }
    #endregion

    #region TStore
    protected IMobileCashFlow _tStoreCash;

    /// <summary>
    /// Same identity keys as Mobile_LoginAndInit, with appId added; the shown base Init does not
    /// read appId.
    /// </summary>
    public static void TStore_LoginAndInit(List<string> productIDs, string account, int db_id, int gs_id, string gametype, Boolean test, string appId)
    {
        if (Instance._tStoreCash == null)
        {
            return;
        }

        var json = new JsonObject();
        json.Add("productIDs", productIDs);
        json.Add("account", account);
        json.Add("db_id", db_id);
        json.Add("gs_id", gs_id);
        json.Add("gametype", gametype);
        json.Add("test", test);
        json.Add("appId", appId);
        Instance._tStoreCash.Init(json);
    }

    /// <summary>
    /// test is packed as the string "True" or "False"; the base Init's bool.Parse on ToString()
    /// handles it the same as a bool.
    /// </summary>
    public static void TStore_Init(List<string> productIDs, string appId, bool test)
    {
        if (Instance._tStoreCash == null)
        {
            return;
        }

        var json = new JsonObject();
        json.Add("productIDs", productIDs);
        json.Add("appId", appId);
		json.Add("test", test.ToString());
        Instance._tStoreCash.Init(json);
    }

    public static void BuyTStoreItem(string productID)
    {
        if (Instance._tStoreCash == null)
        {
            return;
        }

        Instance._tStoreCash.BuyProduct(GLOBALCONST.T_STORE_PRODUCT_IDS[1]);
    }

    public static void LinkTStoreEvent(Action<string> webServiceResult, Action<string, object> tStoreCashFlowResult)
    {
        if (Instance._tStoreCash == null)
        {
            return;
        }
        Instance._tStoreCash.LinkEvent(webServiceResult, tStoreCashFlowResult);
    }
    #endregion

    #region Naver
    protected IMobileCashFlow _naverCash;

    public static void Naver_Init(List<string> productIDs, string appCode, string iapKey, string nstorePublicKey)
    {
        if (Instance._naverCash == null)
        {
            return;
        }

        var json = new JsonObject();
        json.Add("productIDs", productIDs);
        json.Add("appCode", appCode);
        json.Add("iapKey", iapKey);
        json.Add("nstorePublicKey", nstorePublicKey);
        Instance._naverCash.Init(json);
    }

    /// <summary>
    /// Packs productIDs, the store keys, account, db_id and gs_id, with no gametype or test entry.
    /// An AbstractCashFlow Init therefore keeps the earlier Gametype and takes the non-test URL.
    /// </summary>
    public static void Naver_LoginAndInit(List<string> productIDs, int db_id, int gs_id, string account, string gametype, bool isTest, string appCode, string iapKey, string nstorePublicKey)
    {
        if (Instance._naverCash == null)
        {
            return;
        }
        var json = new JsonObject();
        json.Add("productIDs", productIDs);
        json.Add("appCode", appCode);
        json.Add("iapKey", iapKey);
        json.Add("nstorePublicKey", nstorePublicKey);
        json.Add("account", account);
        json.Add("db_id", db_id);
        json.Add("gs_id", gs_id);
        Instance._naverCash.Init(json);
    }

    public static void BuyNaverItem(string productID)
    {
        if (Instance._naverCash == null)
        {
            return;
        }

        Instance._naverCash.BuyProduct(productID);

    }

    public static void LinkNaverEvent(Action<string> webServiceResult, Action<string, object> naverCashFlowResult)
    {
        if (Instance._naverCash == null)
        {
            return;
        }
        Instance._naverCash.LinkEvent(webServiceResult, naverCashFlowResult);
    }
    #endregion

    #region Facebook
    protected IMobileCashFlow _facebookCash;

    /// <summary>
    /// Packs only productIDs, so an AbstractCashFlow Init keeps the earlier identity and treats the
    /// call as non-test.
    /// </summary>
    public static void Facebook_Init(List<string> productIDs)
    {
        if (Instance._facebookCash == null)
        {
            return;
        }

        var json = new JsonObject();
        json.Add("productIDs", productIDs);
        Instance._facebookCash.Init(json);
    }

    /// <summary>
    /// Same keys as Mobile_LoginAndInit except the public key.
    /// </summary>
    public static void Facebook_LoginAndInit(List<string> productIDs, string account, int db_id, int gs_id, string gametype, Boolean test)
    {
        if (Instance._facebookCash == null)
        {
            return;
        }
        var json = new JsonObject();
        json.Add("productIDs", productIDs);
        json.Add("account", account);
        json.Add("db_id", db_id);
        json.Add("gs_id", gs_id);
        json.Add("gametype", gametype);
        json.Add("test", test);
        Instance._facebookCash.Init(json);
    }

    public static void BuyFacebookItem(string productID)
    {
        if (Instance._facebookCash == null)
        {
            return;
        }
    }

    /// <summary>
    /// Does nothing while _facebookCash is null, which holds whenever Init has not assigned it.
    /// </summary>
    public static void LinkFacebookEvent(Action<string> webServiceResult, Action<string, object> facebookCashFlowResult)
    {
        if (Instance._facebookCash == null)
        {
            return;
        }
        Instance._facebookCash.LinkEvent(webServiceResult, facebookCashFlowResult);
    }
    #endregion
}
