// Stands in for NGUI's UISlider: keeps its value and sizes the foreground to it.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public Transform foreground;
    public Vector2 fullSize = Vector2.zero;

    [SerializeField] float mValue = 1f;

    public float sliderValue
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            // A change in this stub calls no onValueChange delegate or eventReceiver function,
            // unlike NGUI.
            ForceUpdate();
        }
    }

    public void ForceUpdate()
    {
        if (foreground == null) return;
        UIFilledSprite filled = foreground.GetComponent<UIFilledSprite>();
        if (filled != null)
        {
            filled.fillAmount = mValue;
            return;
        }
        if (fullSize == Vector2.zero) fullSize = new Vector2(foreground.localScale.x, foreground.localScale.y);
        foreground.localScale = new Vector3(fullSize.x * mValue, fullSize.y, 1f);
    }
}
