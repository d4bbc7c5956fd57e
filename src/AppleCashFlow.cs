/*
 * Apple store component on AbstractCashFlow: Init clears IsInit before running the base Init, and
 * BuyProduct logs and returns while IsInit is false. LinkEvent and LinkSendToPrivoZoGameEvent
 * assign the handlers, replacing any linked earlier.
 */
using System;
using UnityEngine;

public class AppleCashFlow : AbstractCashFlow
{
    protected bool IsInit = false;

    private event Action<string> WebServiceResult;
    private event Action<PrivoZoAPI.PrivoZoPurchase> PrivoZoAPIPurchaseResult;
    private event Action<string,object> MobileCashFlowResult;

    public override void LinkEvent(Action<string> webServiceResult, Action<string, object> mobileCashFlowResult)
    {
        WebServiceResult = webServiceResult;
        MobileCashFlowResult = mobileCashFlowResult;
    }

    public override void LinkSendToPrivoZoGameEvent(Action<PrivoZoAPI.PrivoZoPurchase> privozoAPIPurchaseResult)
    {
        PrivoZoAPIPurchaseResult = privozoAPIPurchaseResult;
    }

    public override void Init(Prime31.JsonObject json)
    {
        IsInit = false;
        base.Init(json);
    }

    public override bool CanPurchase()
    {
        return false;
    }

    public override void BuyProduct(string productID)
    {
        if (!IsInit)
        {
            Debug.Log("[AppleIAP] isInit = false");
            return;
        }
    }
	
	void Start () {
	
	}
}
