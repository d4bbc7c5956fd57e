// Stands in for NGUI's UIDragPanelContents: names the draggable panel that its object drags.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    void Start()
    {
        if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
    }
}
