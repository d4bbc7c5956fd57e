// Stands in for NGUI's UIPanel: keeps alpha and the clip range; its widgets are those beneath it.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] Vector4 mClipRange = Vector4.zero;
    [SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);

    /// <summary>
    /// The game's own addition to its NGUI copy: UIDraggablePanel then leaves the clip softness
    /// out of the range it drags over.
    /// </summary>
    public bool NotOffsetBySoftNess = false;

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }

    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

    /// <summary>
    /// The enabled widgets in this panel's active children that no nearer panel owns.
    /// </summary>
    public BetterList<UIWidget> widgets
    {
        get
        {
            BetterList<UIWidget> list = new BetterList<UIWidget>();
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
                if (w.enabled && NGUITools.FindInParents<UIPanel>(w.gameObject) == this) list.Add(w);
            return list;
        }
    }
}
