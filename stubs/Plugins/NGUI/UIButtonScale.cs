// Stands in for NGUI's UIButtonScale: scales the target on hover and press (at once, no tween).
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);

    Vector3 mScale;
    bool mStarted = false;

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        if (tweenTarget == null) tweenTarget = transform;
        mScale = tweenTarget.localScale;
    }

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        Start();
        // Releasing restores the start scale even while hovered, whereas NGUI restores the hover
        // scale.
        tweenTarget.localScale = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
    }

    public void OnHover(bool isOver)
    {
        if (!enabled) return;
        Start();
        tweenTarget.localScale = isOver ? Vector3.Scale(mScale, hover) : mScale;
    }
}
