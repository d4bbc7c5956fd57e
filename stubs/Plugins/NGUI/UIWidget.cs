// Stands in for NGUI's UIWidget: keeps colour, alpha, depth and pivot; nothing is drawn.
using UnityEngine;

public abstract class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] Color mColor = Color.white;
    [SerializeField] Pivot mPivot = Pivot.Center;
    [SerializeField] int mDepth = 0;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    /// <summary>
    /// There are no pixels to match in the stand-in.
    /// </summary>
    public virtual void MakePixelPerfect() { }
}
