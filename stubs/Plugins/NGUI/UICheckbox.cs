// Stands in for NGUI's UICheckbox (NGUI 2): a click toggles it and notifies onStateChange.
// A view can't say "starts checked", so a checkbox starts unchecked.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public OnStateChange onStateChange;

    bool mChecked = false;

    public bool isChecked { get { return mChecked; } set { Set(value); } }

    void OnClick()
    {
        if (enabled) isChecked = !isChecked;
    }

    void Set(bool state)
    {
        if (mChecked == state) return;
        mChecked = state;
        if (onStateChange != null) onStateChange(mChecked);
    }
}
