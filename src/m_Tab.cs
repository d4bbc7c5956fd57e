/*
 * Wraps one tab button, switching its sprite and label color between the selected and unselected
 * looks.
 */
using UnityEngine;

public class m_Tab
{
    #region 宣告
    GameObject CachedObject;
    /// <summary>
    /// 背景 Sprite
    /// </summary>
    UISprite mSprite;
    /// <summary>
    /// 背景 Label
    /// </summary>
    UILabel mLbl;
    /// <summary>
    /// 按鈕
    /// </summary>
    UIButton mBtn;
    #endregion

    public m_Tab(GameObject obj)
    {
        CachedObject = obj;
        // Takes the first active UISprite and UILabel found in the object or its children.
        mSprite = obj.GetComponentInChildren<UISprite>();
        mLbl = obj.GetComponentInChildren<UILabel>();
        mBtn = obj.GetComponent<UIButton>();
    }

    /// <summary>
    /// 是否選中
    /// </summary>
    public void Select(bool value)
    {
        string tSpriteName;
        Color tColor;

        if (value)
        {
            tSpriteName = "BTN_003_N";
            tColor = new Color(0.31f, 0.08f, 0.04f);
        }
        else
        {
            tSpriteName = "BTN_003_U";
            tColor = new Color(0.37f, 0.27f, 0.27f);
        }

        mLbl.color = tColor;
        GlobalFunction.SetSprite(mSprite, tSpriteName);
    }

    /// <summary>
    /// Sets only the background sprite's depth; the label's depth is left unchanged.
    /// </summary>
    public int Depth
    {
        set
        {
            mSprite.depth = value;
        }
    }

    /// <summary>
    /// 設定是否顯示
    /// </summary>
    public void SetActive(bool vStatue)
    {
        GlobalFunction.SetActiveCarefully(CachedObject, vStatue);
    }
}
