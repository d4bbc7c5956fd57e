// Stands in for NGUI's UICamera: the touch state NGUI keeps. The touches themselves come from
// UIStandIn.Tap, which sends the messages UICamera would.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Vector2 lastTouchPosition = Vector2.zero;

    public static RaycastHit lastHit;

    public static bool inputHasFocus = false;

    public static GameObject hoveredObject;

    public bool allowMultiTouch = true;
}
