// Stands in for the SK Planet T store IAP Unity plug-in (TStore, TIAPPaymentResponse). No store is reached and
// billing answers unpaid: the game asks this store for no purchase, so nothing is ever owned and a consume
// command finds nothing to consume.
using System.Collections;
using UnityEngine;

public static class TStore
{
    public enum CommandKind
    {
        consumeProduct
    }

    public static void CallCommandRequest(string productId, CommandKind kind, int requestId)
    {
        Debug.Log("[TStore] " + kind + " " + productId + ": no purchase of it is owned");
    }
}

public class TIAPPaymentResponse
{
    public class Result
    {
        public string txid;
        public string receipt;
    }

    public Result result;

    public TIAPPaymentResponse(IDictionary response)
    {
        IDictionary values = response["result"] as IDictionary;
        if (values == null)
            return;
        result = new Result();
        result.txid = values.Contains("txid") ? values["txid"].ToString() : null;
        result.receipt = values.Contains("receipt") ? values["receipt"].ToString() : null;
    }

    public override string ToString()
    {
        return result == null ? "<TIAPPaymentResponse>" : "<TIAPPaymentResponse> txid: " + result.txid;
    }
}
