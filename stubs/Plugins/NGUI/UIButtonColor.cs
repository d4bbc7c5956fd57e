// Stands in for NGUI's UIButtonColor: colours the target widget on hover and press (at once, no fade).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
    public Color pressed = Color.grey;

    protected Color mColor = Color.white;
    bool mStarted = false;

    public Color defaultColor { get { Start(); return mColor; } set { Start(); mColor = value; } }

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        UIWidget widget = tweenTarget.GetComponent<UIWidget>();
        if (widget != null) mColor = widget.color;
    }

    protected void SetColor(Color c)
    {
        Start();
        UIWidget widget = tweenTarget.GetComponent<UIWidget>();
        if (widget != null) widget.color = c;
    }

    public virtual void OnPress(bool isPressed)
    {
        // Releasing in this stub returns to the default colour even while the pointer still
        // hovers, whereas NGUI returns to the hover colour then.
        if (enabled) SetColor(isPressed ? pressed : mColor);
    }

    public virtual void OnHover(bool isOver)
    {
        if (enabled) SetColor(isOver ? hover : mColor);
    }
}
