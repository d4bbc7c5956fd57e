/*
 * Sells products through Facebook Canvas payments and passes completed payments to the shared
 * cash-flow web service. Init loads product IDs through the base class and asks the Graph API for
 * each product object. ReadObjectCallBack then fills ProductPrice as those replies arrive.
 * BuyProduct opens the Canvas pay dialog once Init has run. PayResultCallBack accepts only a
 * completed payment that carries a signed request, builds a Facebook order from the raw response
 * text and starts the base web-service coroutine. The coroutine's result code goes to
 * callbackWebServiceResult and then to the handler given to LinkEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Json = MiniJSON.Json;
using Facebook;
using Prime31;
using static PrivoZoAPI;

/// <summary>
/// Utile - 金流程式(創建訂單)
/// </summary>
public class FacebookCashFlow : AbstractCashFlow
{
    #region Event
    /// <summary>
    /// 連線到 web Service 查詢結果事件
    /// string free 不做user不買時間抵銷
    /// </summary>
    event System.Action<string> WebServiceResult;

    /// <summary>
    /// 連線到 nonGameService 要求PuPu幣結果
    /// </summary>
    event System.Action<PrivoZoPurchase> PrivoZoAPIPurchaseResult;

    /// <summary>
    /// Facebook 金流結果事件
    /// </summary>
    event System.Action<string, object> FacebookCashFlowResult;
    #endregion

    #region fields
    /// <summary>
    /// Gates BuyProduct; Init resets it first and sets it again once all Graph API requests have
    /// been queued.
    /// </summary>
    protected bool IsInit = false;
    #endregion

    #region public function
    /// <summary>
    /// 連結相關事件
    /// </summary>
    /// <param name="webServiceResult"></param>
    public override void LinkEvent(System.Action<string> webServiceResult, System.Action<string, object> FacebookCashFlowResult)
    {
        // Only the last handlers linked are kept, because assignment replaces rather than adds.
        this.WebServiceResult = webServiceResult;
        this.FacebookCashFlowResult = FacebookCashFlowResult;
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
        //用Product ID讀productPrice
        if (ProductIDs.Count > 0)
        {
            // Each product ID gets its own request, and the replies may arrive in any order after
            // Init has returned.
            foreach (string item in ProductIDs)
            {
                //Read Object ProductPrice
                FB.API(item, HttpMethod.GET, ReadObjectCallBack);
            }
        }
        Debug.Log("[FacebookIAP] Initialize FacebookIAB");
        // Set before any price reply has arrived, so a purchase can start while ProductPrice is
        // still empty or partly filled.
        IsInit = true;
    }

    private void ReadObjectCallBack(FBResult result)
    {
        // An empty reply text is treated as a failed read, and no price is stored for that
        // product.
        if (result.Text == string.Empty)
        {
            Debug.Log("[FacebookIAP] FB ReadObject:失敗");
            return;
        }

        IDictionary dict = Json.Deserialize(result.Text) as IDictionary;
        if (dict.Contains("data"))
        {
            IDictionary dictData = (IDictionary)dict["data"];
            if (dictData.Contains("price"))
            {
                IList listPrice = (IList)dictData["price"];
                foreach (IDictionary item in listPrice)
                {
                    // The first price entry with both amount and currency wins; later entries and
                    // repeated replies for the same id are skipped by the ContainsKey check.
                    if (item.Contains("amount") && item.Contains("currency") && !ProductPrice.ContainsKey(dict["id"].ToString()))
                    {
                        // The key is the object's id from the reply, and the value joins currency
                        // and amount with no separator; for example currency "USD" with amount
                        // "0.99" gives "USD0.99".
                        ProductPrice.Add(dict["id"].ToString(), item["currency"].ToString() + item["amount"].ToString());
                    }
                }
            }
        }
        Debug.Log("[FacebookIAP]" + result.Text);
    }

    /// <summary>
    /// 是否可購買
    /// </summary>
    public override bool CanPurchase()
    {
        // Reports false no matter what state the class is in.
        return false;
    }

    /// <summary>
    /// 購買
    /// </summary>
    /// <param name="productID"></param>
    public override void BuyProduct(string productID)
    {
        if (!IsInit)
        {
            Debug.Log("[facebookIAP] isInit = false");
            return;
        }
        FacebookDelegate onPayComplete = PayResultCallBack;
        // Buys a quantity of 1 of the product, and PayResultCallBack receives the dialog's result.
        FB.Canvas.Pay(productID, "purchaseitem", 1, null, null, null, null, null, onPayComplete);
    }

    protected virtual void PayResultCallBack(FBResult result)
    {
        Debug.Log("[facebookIAP]PayResultCallBack:" + result.Error);
        Debug.Log("[facebookIAP]PayResultCallBack:" + result.Text);
        IDictionary dict = Json.Deserialize(result.Text) as IDictionary;

        // A reply missing any of payment_id, quantity or status is dropped with no callback or
        // event.
        if (dict.Contains("payment_id") && dict.Contains("quantity") && dict.Contains("status"))
        {
            if (dict["status"].ToString() == "completed" && dict.Contains("signed_request"))
            {
                Debug.Log("[facebookIAP] payment_id:" + dict["payment_id"]);
                Debug.Log("[facebookIAP] quantity:" + dict["quantity"]);
                Debug.Log("[facebookIAP] status:" + dict["status"]);
                Debug.Log("[facebookIAP] signed_request:" + dict["signed_request"]);
                // The whole response text, not just the signed request, is what
                // CreateFacebookOrder receives.
                StartCoroutine(CashFlowWebService(CreateFacebookOrder(result.Text), null, callbackBuySuccess, callbackWebServiceResult));
            }
        }
    }
    #endregion

    #region private function
    protected virtual void callbackBuySuccess()
    {
        Debug.Log("[facebookIAP] callbackBuySuccess");
    }

    /// <summary>
    /// A null result ends here, so the LinkEvent handler is not told about it.
    /// </summary>
    protected virtual void callbackWebServiceResult(string text)
    {
        if (text == null) { return; }
        Debug.Log("[facebookIAP] callbackWebServiceResult:" + text);
        switch (text)
        {
            case "0":
                break;
            case "1":
                //驗證錯誤
                break;
            case "2":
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

        // Every non-null code reaches the handler; the switch above only labels the codes.
        if (this.WebServiceResult != null)
        {
            this.WebServiceResult(text);
        }


    }

    #endregion
}
