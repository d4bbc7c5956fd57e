// Stands in for NGUI's UIButton: a button colour that a disabled collider turns off; a tap on a
// disabled button reaches nothing (UIStandIn.Tap).
using UnityEngine;

public class UIButton : UIButtonColor
{
    public Color disabledColor = Color.grey;

    /// <summary>
    /// As NGUI: the collider's enabled state; without a collider, this component's.
    /// </summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = collider;
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = collider;
            if (col != null) col.enabled = value;
            else enabled = value;
            SetColor(value ? mColor : disabledColor);
        }
    }

    public override void OnPress(bool isPressed)
    {
        if (isEnabled) base.OnPress(isPressed);
    }

    public override void OnHover(bool isOver)
    {
        if (isEnabled) base.OnHover(isOver);
    }
}
