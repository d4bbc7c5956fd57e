// Stands in for NGUI's UIPopupList: a click picks the next of its items (there is no list to
// open); selectIndex is the game's own addition, the index of the picked item.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public int selectIndex = 0;

    void OnClick()
    {
        if (enabled && items.Count > 0) selectIndex = (selectIndex + 1) % items.Count;
    }
}
