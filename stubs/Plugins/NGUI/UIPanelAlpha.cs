// Stands in for NGUI's UIPanelAlpha: fades every widget beneath it by one alpha.
using UnityEngine;

public class UIPanelAlpha : MonoBehaviour
{
    public float alpha = 1f;

    UIWidget[] mWidgets;
    float[] mAlpha;
    float mLastAlpha = 1f;

    void Start()
    {
        mWidgets = GetComponentsInChildren<UIWidget>(true);
        mAlpha = new float[mWidgets.Length];
        for (int i = 0; i < mWidgets.Length; ++i) mAlpha[i] = mWidgets[i].alpha;
    }

    void Update()
    {
        alpha = Mathf.Clamp01(alpha);
        if (mWidgets == null || mLastAlpha == alpha) return;
        mLastAlpha = alpha;
        for (int i = 0; i < mWidgets.Length; ++i)
            if (mWidgets[i] != null) mWidgets[i].alpha = mAlpha[i] * alpha;
    }
}
