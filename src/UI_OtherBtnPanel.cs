using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The panel of further buttons (UI_NUM.UI_OTHER_BTN_PANEL) that the main menu's "other" entry
/// opens. Its buttons are the objects under it that carry a UIButtonDelegate, in the order of the
/// view, tagged like the main menu's entries (UI_MenuList.UI_MAINTAG_*: the tutorial's explore
/// step looks for Tag 4, UI_MAINTAG_EXPLORE). The tutorial finds them by that order (GetItem) or
/// by Tag (GetObjByTag) to point at them. A tap on one is the main menu's tap on that entry.
/// </summary>
public class UI_OtherBtnPanel : UIBase
{
    private List<UIButtonDelegate> _Items = new List<UIButtonDelegate>();

    public void Awake()
    {
        _Items.AddRange(gameObject.GetComponentsInChildren<UIButtonDelegate>(true));
        for (int i = 0; i < _Items.Count; i++)
            _Items[i].OnClick_Event = Main.UIManager.UIMenuList.MainOnClick;
        // The main menu has no general entry (MainOnClick's default: coming soon); this panel's
        // general button, which tutorial step 112 points at, opens the general screen as the
        // camp's does (UI_Troop.OnGeneralClick).
        GetObjByTag(UI_MenuList.UI_MAINTAG_GENERAL).GetComponent<UIButtonDelegate>().OnClick_Event = (sender, e) => Main.UIManager.ShowGameUI((int)UI_NUM.UI_GENERAL, true, false);
    }

    /// <summary>
    /// The button at index in the view's order; null when there is none.
    /// </summary>
    public GameObject GetItem(int index)
    {
        if (index < 0 || index >= _Items.Count)
            return null;
        return _Items[index].gameObject;
    }

    /// <summary>
    /// The first button whose delegate has this Tag; null when there is none.
    /// </summary>
    public GameObject GetObjByTag(int tag)
    {
        for (int i = 0; i < _Items.Count; i++)
        {
            if (_Items[i].Tag == tag)
                return _Items[i].gameObject;
        }
        return null;
    }
}
