// Stands in for NGUI's UICamera: the touch state NGUI keeps (the raycast's last hit, the touch's screen
// position) and Notify, through which every touch message goes. The touches themselves come from
// UIStandIn (Tap, Press, DragTo, Release), which sends the messages UICamera would.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Vector2 lastTouchPosition = Vector2.zero;

    public static RaycastHit lastHit;

    public static bool inputHasFocus = false;

    public static GameObject hoveredObject;

    /// <summary>
    /// The game's NGUI copy hands every touch message to the game first (its ContralManage.EventContral);
    /// false keeps the message from the object. The host sets it, as the game's copy calls it.
    /// </summary>
    public static System.Func<GameObject, string, object, bool> notifyFilter;

    public bool allowMultiTouch = true;

    /// <summary>Sends funcName(obj) to go's components, as NGUI's Notify, unless the game's filter keeps it.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null) return;
        // An exception in the game's filter is logged, as Unity logs one thrown in UICamera's update, and the message goes nowhere.
        try { if (notifyFilter != null && !notifyFilter(go, funcName, obj)) return; }
        catch (System.Exception e) { Debug.LogException(e); return; }
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
