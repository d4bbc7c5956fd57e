// Stands in for the Tapjoy Unity plug-in (TapjoyPlugin, TapjoyEvent, TapjoyEventRequest): an ad SDK that does nothing.
using UnityEngine;

public class TapjoyPlugin : MonoBehaviour
{
    public static void RequestTapjoyConnect(string appID, string secretKey)
    {
    }
}

public class TapjoyEvent
{
}

public class TapjoyEventRequest
{
}
