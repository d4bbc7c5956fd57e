// Stands in for NGUI's UIDraggablePanel: moves a clipped panel over its contents (the panel's
// transform one way, its clip range the other), dragged by the touches its UIDragPanelContents
// hand on; at a drag's end it centres a UICenterOnChild's nearest child and reports that child's
// index (the game's onDragIndex). The game's drag-state callback is kept but never fires.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
    /// <summary>The game's own addition: where a drag went past the contents.</summary>
    public enum DragState
    {
        None,
        Normal,
        Forward,
        Afterward,
    }

    public delegate void OnDragState(DragState state);
    public delegate void OnDragIndex(int index);

    public OnDragState onDragState;
    public OnDragIndex onDragIndex;

    /// <summary>
    /// No drag state is kept: nothing drags.
    /// </summary>
    public void ClearOldDragState()
    {
    }

    public void ResetPosition()
    {
        SetDragAmount(0f, 0f, false);
    }

    /// <summary>
    /// 0 puts the contents' left (top) edge at the clip's, 1 the right (bottom) edge. The game's
    /// NGUI copy lets the last argument out.
    /// </summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars = false)
    {
        UIPanel panel = GetComponent<UIPanel>();
        if (panel == null) return;
        Vector3 min, max;
        if (!ContentBounds(out min, out max)) return;
        Vector4 cr = panel.clipRange;
        float hx = cr.z * 0.5f;
        float hy = cr.w * 0.5f;
        float left = min.x + hx;
        float right = max.x - hx;
        float bottom = min.y + hy;
        float top = max.y - hy;
        if (!panel.NotOffsetBySoftNess)
        {
            left -= panel.clipSoftness.x;
            right += panel.clipSoftness.x;
            bottom -= panel.clipSoftness.y;
            top += panel.clipSoftness.y;
        }
        float ox = Mathf.Lerp(left, right, x);
        float oy = Mathf.Lerp(top, bottom, y);
        if (!updateScrollbars)
        {
            Vector3 pos = transform.localPosition;
            pos.x += cr.x - ox;
            pos.y += cr.y - oy;
            transform.localPosition = pos;
        }
        cr.x = ox;
        cr.y = oy;
        panel.clipRange = cr;
    }

    /// <summary>
    /// A touch on the contents comes up: the UICenterOnChild beneath centres the child nearest the
    /// clip's centre, and onDragIndex gets that child's index among its parent's children.
    /// </summary>
    public void Press(bool pressed)
    {
        UICenterOnChild center = pressed ? null : GetComponentInChildren<UICenterOnChild>();
        Transform t = center != null ? center.Recenter() : null;
        if (t == null || onDragIndex == null) return;
        for (int i = 0; i < t.parent.childCount; ++i)
            if (t.parent.GetChild(i) == t) onDragIndex(i);
    }

    /// <summary>
    /// The touch moves by delta on the screen: the contents move with it.
    /// </summary>
    public void Drag(Vector2 delta)
    {
        Vector3 to = transform.position + new Vector3(delta.x, delta.y, 0f);
        MoveRelative((transform.parent != null ? transform.parent.InverseTransformPoint(to) : to) - transform.localPosition);
    }

    /// <summary>
    /// Moves the panel by offset (in its own space), keeping the clip where it is on screen.
    /// </summary>
    internal void MoveRelative(Vector3 offset)
    {
        transform.localPosition += offset;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel == null) return;
        Vector4 cr = panel.clipRange;
        cr.x -= offset.x;
        cr.y -= offset.y;
        panel.clipRange = cr;
    }

    /// <summary>
    /// The box of the active widgets beneath, in the panel's space; a widget's size is its scale.
    /// </summary>
    bool ContentBounds(out Vector3 min, out Vector3 max)
    {
        min = max = Vector3.zero;
        bool any = false;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            if (w.transform == transform) continue;
            Vector3 c = RelativePosition(transform, w.transform);
            Vector3 s = RelativeScale(transform, w.transform);
            Vector3 lo = c - s * 0.5f;
            Vector3 hi = c + s * 0.5f;
            min = any ? Vector3.Min(min, lo) : lo;
            max = any ? Vector3.Max(max, hi) : hi;
            any = true;
        }
        return any && min.x != max.x && min.y != max.y;
    }

    internal static Vector3 RelativePosition(Transform root, Transform t)
    {
        Vector3 p = t.localPosition;
        for (Transform parent = t.parent; parent != null && parent != root; parent = parent.parent)
            p = parent.localPosition + Vector3.Scale(parent.localScale, p);
        return p;
    }

    static Vector3 RelativeScale(Transform root, Transform t)
    {
        Vector3 s = t.localScale;
        for (Transform parent = t.parent; parent != null && parent != root; parent = parent.parent)
            s = Vector3.Scale(parent.localScale, s);
        return s;
    }
}
