// Stands in for NGUI's UICenterOnChild: when enabled and as a drag ends, moves the draggable
// panel so that the child nearest the clip centre sits in it (at once, no spring).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    void OnEnable()
    {
        Recenter();
    }

    /// <summary>Centres the active child nearest the clip centre and returns it (null for none).</summary>
    public Transform Recenter()
    {
        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        UIPanel panel = drag != null ? drag.GetComponent<UIPanel>() : null;
        if (panel == null) return null;
        Vector3 center = new Vector3(panel.clipRange.x, panel.clipRange.y, 0f);
        Vector3 best = Vector3.zero;
        Transform centred = null;
        float min = float.MaxValue;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            Vector3 p = UIDraggablePanel.RelativePosition(drag.transform, t);
            p.z = 0f;
            float d = (p - center).sqrMagnitude;
            if (d < min)
            {
                min = d;
                best = p;
                centred = t;
            }
        }
        if (centred != null) drag.MoveRelative(center - best);
        return centred;
    }
}
