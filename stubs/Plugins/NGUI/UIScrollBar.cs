// Stands in for NGUI's UIScrollBar: keeps its value.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    [SerializeField] float mScroll = 0f;

    public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }
}
