// Stands in for the Naver IAP (N Store) Unity plug-in (NStoreManager, NIAPProduct, NIAPResult). No store is reached
// and billing answers unpaid: the game asks this store for nothing (no init, no purchase), so no event is ever
// raised; NIAPProduct and NIAPResult read the store's JSON with Newtonsoft.Json.
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class NStoreManager : MonoBehaviour
{
    public static event Action<string> onInitCompletedEvent;
    public static event Action<string> onPaymentCompletedEvent;
    public static event Action<string> onReceivedProductInfosEvent;
    public static event Action<string> onReceivedPaymentSeqEvent;
    public static event Action<string> onReceivedReceiptEvent;
    public static event Action<string> onPaymentCanceledEvent;
    public static event Action<string> onReceivedLicensesEvent;
    public static event Action<string> onGetLocalStoredPurchasesSuccessEvent;
    public static event Action<string> onGetLocalStoredPurchasesErrorEvent;
    public static event Action<string> onErrorEvent;
}

public class NIAPProduct
{
    public string productCode;
    public string sellPrice;

    public NIAPProduct(IDictionary product)
    {
        productCode = product["productCode"].ToString();
        sellPrice = product["sellPrice"].ToString();
    }
}

public class NIAPResult
{
    public class Receipt
    {
        public string productCode;
        public string paymentSeq;
    }

    public class Result
    {
        public Receipt receipt;
    }

    public string orinJsonResult;
    public Result result;

    public NIAPResult(string json)
    {
        orinJsonResult = json;
        JToken token = JObject.Parse(json)["result"];
        result = token == null ? null : token.ToObject<Result>();
    }

    public override string ToString()
    {
        return orinJsonResult;
    }
}
