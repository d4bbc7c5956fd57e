/*
 * Wraps one left-hand option entry, binding its background and red badge sprites and labels by
 * child name. Selection is tracked through the static LastItem, so selecting one entry turns the
 * previously selected one back to the unchosen color. The red badge shows a count and hides itself
 * when the count is zero or less.
 */
using UnityEngine;

public class m_LeftOption
{
    /// <summary>
    /// 紀錄上一個被選到的，要把它關起來
    /// </summary>
    public static m_LeftOption LastItem;

    #region 宣告
    /// <summary>
    /// Transform
    /// </summary>
    public Transform transform;
    /// <summary>
    /// GameObject 
    /// </summary>
    public GameObject gameObject;

    /// <summary>
    /// 背景 Sprite
    /// </summary>
    public UISprite uiSprite;
    /// <summary>
    /// 背景 Label
    /// </summary>
    UILabel uiLabel;

    /// <summary>
    /// 紅紅背景 Sprite
    /// </summary>
    public UISprite RedSprite;
    /// <summary>
    /// 紅紅背景 Label
    /// </summary>
    UILabel RedLabel;
    #endregion

    public m_LeftOption(GameObject cast)
    {
        gameObject = cast;
        transform = cast.transform;

        // Passing true includes inactive children, so the badge can be bound while it is hidden.
        UISprite[] tSprites = cast.GetComponentsInChildren<UISprite>(true);
        UILabel[] tLabels = cast.GetComponentsInChildren<UILabel>(true);
        
        for (int i = 0; i < tSprites.Length; i++)
        {
            switch (tSprites[i].name)
            {
                case "Sprite_O_Bg":
                    uiSprite = tSprites[i];
                    break;
                case "Sprite_O_RedBG":
                    RedSprite = tSprites[i];
                    break;
                default:
                    break;
            }
        }

        for (int j = 0; j < tLabels.Length; j++)
        {
            switch (tLabels[j].name)
            {
                case "Lbl_O":
                    uiLabel = tLabels[j];
                    break;
                case "Lbl_O_RedLabel":
                    RedLabel = tLabels[j];
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 是否選中
    /// </summary>
    public void Select(bool value)
    {
        if (value)
        {
            // Selecting the current item again first resets it, then recolors it as chosen.
            if (LastItem != null)
                LastItem.Select(false);
            uiSprite.color = UI_GuildInfo.chooseColor;
            LastItem = this;
        }
        else
        {
            uiSprite.color = UI_GuildInfo.notChooseColor;
        }
    }

    /// <summary>
    /// 設定是否顯示
    /// </summary>
    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }
    /// <summary>
    /// 設定文字
    /// </summary>
    public string text
    {
        set
        {
            uiLabel.text = value;
        }
        get
        {
            return uiLabel.text;
        }
    }

    /// <summary>
    /// 紅紅設定
    /// </summary>
    public int RedNum
    {
        set
        {
            // A value of 5 shows "5" and 12 shows "9+"; zero or a negative value clears the text
            // and hides the badge.
            if (value > 0)
            {
                GlobalFunction.SetActiveCarefully(RedSprite.cachedGameObject, true);

                // 大於 9 時顯示 +
                if (value > 9)
                    RedLabel.text = "9+";
                else
                    RedLabel.text = value.ToString();
            }
            else
            {
                RedLabel.text = string.Empty;
                GlobalFunction.SetActiveCarefully(RedSprite.cachedGameObject, false);
            }
        }
    }
}
