using UnityEngine;

/// <summary>
/// The Tapjoy screen (UI_NUM.UI_TAPJOY). InitTapjoy connects Main's TapjoyPlugin with the app id
/// and key of the platform (MarketConst), at start, as InMobi is set up.
/// </summary>
public class UI_TapJoy : UIBase
{
    public static void InitTapjoy()
    {
        // Only the mobile platforms have a Tapjoy app; elsewhere nothing is connected.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                TapjoyPlugin.RequestTapjoyConnect(MarketConst.TapJoy_Android_ID, MarketConst.TapJoy_Android_Key);
                break;
            case RuntimePlatform.IPhonePlayer:
                TapjoyPlugin.RequestTapjoyConnect(MarketConst.TapJoy_IOS_ID, MarketConst.TapJoy_IOS_Key);
                break;
        }
    }
}
