// Stands in for the DcGCM push plug-in (DcGCM, DcGCMManager): no push service is reached and nothing arrives;
// registration gives an empty registration id (through onGetRegIdEvent, on a later frame).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DcGCM
{
    public static string SID = "YOUR_GCM_SENDER_ID";

    public static void Init(string senderId)
    {
    }

    public static string RegistrationId()
    {
        DcGCMManager.getRegId(string.Empty);
        return string.Empty;
    }
}

public class DcGCMManager : MonoBehaviour
{
    public static event Action<string> onGetRegIdEvent;
    public static event Action<string> onUnRegIdEvent;
    public static event Action<string> onErrorEvent;
    public static event Action<string> onRecoverableErrorEvent;

    static DcGCMManager instance;
    readonly Queue<Action> pending = new Queue<Action>();

    void Update()
    {
        for (int n = pending.Count; n > 0; n--)
            pending.Dequeue()();
    }

    internal static void getRegId(string registrationId)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("DcGCMManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<DcGCMManager>();
        }
        instance.pending.Enqueue(() => { if (onGetRegIdEvent != null) onGetRegIdEvent(registrationId); });
    }
}
