// Stands in for NGUI's TweenAlpha: tweens the alpha of the widget, or else of the panel, here.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float alpha
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) return w.alpha;
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p.alpha : 0f;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) { w.alpha = value; return; }
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) p.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        alpha = Mathf.Lerp(from, to, factor);
    }
}
