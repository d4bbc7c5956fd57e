// Stands in for NGUI's UIDragPanelContents: names the draggable panel that its object drags and
// hands the touches on its object (press, drag) to that panel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    void Start()
    {
        if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
    }

    void OnPress(bool pressed)
    {
        if (enabled && draggablePanel != null) draggablePanel.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && draggablePanel != null) draggablePanel.Drag(delta);
    }
}
