/*
 * Sells products through Google Play in-app billing (Prime31 GoogleIAB) and has each purchase
 * verified by the shared cash-flow web service before the item is consumed. Init passes the public
 * key to GoogleIAB, and Start subscribes to the billing manager's events. The class is marked
 * ready only when billing reports support, which also starts an inventory query that reloads
 * ProductPrice and re-verifies a purchase that is still owned. A purchase, new or found in
 * inventory, is stored in Purchase and sent to the web service. The success path and result code 2
 * consume it, and the code is forwarded to the LinkEvent handler and, as a PrivoZoPurchase, to the
 * linked purchase handler.
 */
using System;
using System.Collections.Generic;
using static PrivoZoAPI;
using Prime31;
using UnityEngine;

/// <summary>
/// Utile - 金流程式(含程式號)
/// </summary>
public class GoogleCashFlow : AbstractCashFlow
{
    #region Event
    /// <summary>
    /// 連線到 nonGameService 查詢結果事件
    /// </summary>
    event System.Action<string> WebServiceResult;

    /// <summary>
    /// 連線到 nonGameService 要求PuPu幣結果
    /// </summary>
    event System.Action<PrivoZoPurchase> PrivoZoAPIPurchaseResult;

    /// <summary>
    /// 行動金流結果事件
    /// </summary>
    event System.Action<string, object> MobileCashFlowResult;

    #endregion
    #region fields
    /// <summary>
    /// Set only by the billing-support events, not by Init, so BuyProduct does nothing until
    /// GoogleIAB has reported that billing is supported.
    /// </summary>
    protected bool IsInit = false;
    public string Publickey;
    /// <summary>
    /// The purchase being verified. callbackBuySuccess and callbackWebServiceResult read whichever
    /// purchase was stored last, so a second verification started before the first returns replaces
    /// it.
    /// </summary>
    protected GooglePurchase Purchase;
    #endregion

    #region public function
    /// <summary>
    /// 連結相關事件
    /// </summary>
    /// <param name="webServiceResult"></param>
    /// <param name="mobileCashFlowResult"></param>
    public override void LinkEvent(System.Action<string> webServiceResult, System.Action<string, object> mobileCashFlowResult)
    {
        this.WebServiceResult = webServiceResult;
        this.MobileCashFlowResult = mobileCashFlowResult;
    }
    /// <summary>
    /// 連結取得PU幣
    /// </summary>
    /// <param name="privozoAPIPurchaseResult"></param>
    public override void LinkSendToPrivoZoGameEvent(System.Action<PrivoZoPurchase> privozoAPIPurchaseResult)
    {
        this.PrivoZoAPIPurchaseResult = privozoAPIPurchaseResult;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init(JsonObject json)
    {
        IsInit = false;
        base.Init(json);

        // The init JSON must contain googlePublickey; an empty value throws before GoogleIAB is
        // initialised.
        Publickey = json["googlePublickey"].ToString();
        if (string.IsNullOrEmpty(Publickey))
        {
            throw new Exception("[googleIAB] Publickey is empty");
        }
        GoogleIAB.init(Publickey);
        Debug.Log("[googleIAB] Initialize GoogleIAB");
    }

    /// <summary>
    /// 是否可購買
    /// </summary>
    public override bool CanPurchase()
    {
        // This checks subscription support, which is also the test BuyProduct uses before it buys.
        return GoogleIAB.areSubscriptionsSupported();
    }

    /// <summary>
    /// 購買
    /// </summary>
    /// <param name="productID"></param>
    public override void BuyProduct(string productID)
    {
        if (!IsInit)
        {
            Debug.Log("[googleIAB] isInit = false");
            return;
        }
        if (GoogleIAB.areSubscriptionsSupported())
        {
            Debug.Log("[googleIAB] BuyProduct:" + productID);
            GoogleIAB.purchaseProduct(productID);
        }
        else
        {
            Debug.Log("[googleIAB] areSubscriptionsSupported = false");
        }
    }
    #endregion

    #region private function
    void Start()
    {
        // These subscriptions are made once in Start and are never removed in the code shown.
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    protected virtual void billingSupportedEvent()
    {
        IsInit = true;
        Debug.Log("[googleIAB] billingSupportedEvent");
        if (ProductIDs.Count > 0)
        {
            // The inventory reply arrives in queryInventorySucceededEvent and refreshes prices and
            // pending purchases.
            GoogleIAB.queryInventory(ProductIDs.ToArray());
        }

        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("billingSupportedEvent", null);
        }
    }
    protected virtual void billingNotSupportedEvent(string error)
    {
        IsInit = false;
        Debug.Log("[googleIAB] billingNotSupportedEvent: " + error);
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("billingNotSupportedEvent", error);
        }
    }

    protected virtual void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log("[googleIAB] queryInventorySucceededEvent");
        Debug.Log("[googleIAB] purchases:" + purchases.toJson());
        Debug.Log("[googleIAB] skus" + skus.toJson());

        // Clearing the prices first means ProductPrice holds only the SKUs in the latest reply.
        ProductPrice.Clear();
        // add all the skus. they will be copied over any existing skus they already had.
        if (skus.Count > 0)
        {
            foreach (GoogleSkuInfo item in skus)
            {
                ProductPrice.Add(item.productId, item.price);
            }
        }

        // Only the first owned purchase is verified, because the loop returns after one pass. The
        // inventory event is then not reported, and the remaining purchases wait for a later
        // inventory query.
        if (purchases.Count > 0)
        {
			foreach (GooglePurchase item in purchases)
            {
                VerificationPurchase(item);
				Debug.Log("[googleIAB] ReVerificationPurchase:" + item.productId);
                return;
            }
		}

        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("queryInventorySucceededEvent", skus);
        }
    }
    protected virtual void queryInventoryFailedEvent(string error)
    {
        Debug.Log("[googleIAB] queryInventoryFailedEvent: " + error);
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("queryInventoryFailedEvent", error);
        }
    }

    protected virtual void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("[googleIAB] purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("purchaseCompleteAwaitingVerificationEvent", purchaseData);
        }
    }

    protected virtual void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("[googleIAB] purchaseSucceededEvent: " + purchase);
        // Verification starts before the event is reported, so handlers see the purchase while the
        // web service call is still running.
        VerificationPurchase(purchase);

        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("purchaseSucceededEvent", purchase);
        }


    }
    protected virtual void purchaseFailedEvent(string error)
    {
        Debug.Log("[googleIAB] purchaseFailedEvent: " + error);

        // Re-querying inventory after a failure picks up any purchase that was actually completed
        // and sends it for verification.
        GoogleIAB.queryInventory(ProductIDs.ToArray());

        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("purchaseFailedEvent", error);
        }
    }

    protected virtual void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("[googleIAB] consumePurchaseSucceededEvent: " + purchase);
        // The inventory query after a consume refreshes prices and picks up any other purchase
        // still waiting.
        GoogleIAB.queryInventory(ProductIDs.ToArray());
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("consumePurchaseSucceededEvent", purchase);
        }
    }
    protected virtual void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("[googleIAB] consumePurchaseFailedEvent: " + error);
        GoogleIAB.queryInventory(ProductIDs.ToArray());
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("consumePurchaseFailedEvent", error);
        }
    }

    /// <summary>
    /// The purchase's original JSON and signature are sent so that the web service can check them;
    /// the result arrives later in the two callbacks below.
    /// </summary>
    protected virtual void VerificationPurchase(GooglePurchase ipurchase)
    {
        Purchase = ipurchase;
        Debug.Log("[googleIAB] productId:" + Purchase.productId);
        Debug.Log("[googleIAB] OriginalJson:" + Purchase.originalJson);
        Debug.Log("[googleIAB] Signature:" + Purchase.signature);
        StartCoroutine(CashFlowWebService(CreateGoogleOrder(Purchase.originalJson, Purchase.signature), null, callbackBuySuccess, callbackWebServiceResult));
    }

    protected virtual void callbackBuySuccess()
    {
        Debug.Log("[googleIAB] callbackBuySuccess");
        // Consuming on success lets the same product be bought again and, once consumed, stops the
        // next inventory query from verifying it again.
        GoogleIAB.consumeProduct(Purchase.productId);
    }

    protected virtual void callbackWebServiceResult(string text)
    {
        if (text == null) { return; }
        Debug.Log("[googleIAB] callbackWebServiceResult:" + text);
        switch (text)
        {
            case "0":
                break;
            case "1":
                //驗證錯誤
                break;
            case "2":
                // Code 2 also consumes the product, as the success path does.
                GoogleIAB.consumeProduct(Purchase.productId);
                break;
            case "3":
                //重複要求驗證
                break;
            case "4":
                //該單號已存在
                break;
            case "8":
                //伺服器錯誤
                break;
            case "9":
                //做流水號檢查(GooglePlay)
                break;
        }


        if (this.WebServiceResult != null)
        {
            this.WebServiceResult(text);
        }

        if (this.PrivoZoAPIPurchaseResult != null)
        {
            // The currency is guessed from the stored price text: a price containing a dot is sent
            // as USD, and any other price as KRW. For example "$0.99" gives USD and "₩1,200" gives
            // KRW. ProductPrice must already hold Purchase.productId, or the lookup throws.
            Rate _rate = Rate.KRW;
            if (ProductPrice[Purchase.productId].Contains("."))
            {
                _rate = Rate.USD;
            }
            State _state = State.Fail;
            // Only code "0" counts as success; every other code is reported as Fail, and the raw
            // code is passed along as well.
            if (text == "0")
            {
                _state = State.Success;
            }
            this.PrivoZoAPIPurchaseResult(new PrivoZoAPI.PrivoZoPurchase(ProductPrice[Purchase.productId], _rate, ProductPrice[Purchase.productId], Purchase.orderId, _state, text));
        }
    }


    #endregion
}
