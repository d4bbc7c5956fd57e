// Stands in for the InMobi Android plug-in (InMobiAndroid, InMobiAndroidManager): an analytics/ad SDK that does nothing.
using System.Collections.Generic;
using UnityEngine;

public static class InMobiAndroid
{
    public static void init(string appId, Dictionary<string, string> parameters)
    {
    }

    public static void startSessionManually(Dictionary<string, string> parameters)
    {
    }

    public static void endSessionManually(Dictionary<string, string> parameters)
    {
    }
}

public class InMobiAndroidManager : MonoBehaviour
{
}
