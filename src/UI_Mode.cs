/*
 * Drives the build-mode banner, recoloring and retitling it for drag or delete editing and closing
 * it again for normal mode. Awake links the child widgets by GameObject name. ShowEditingModeUI
 * then does nothing unless the game is in Build status. It swaps between this banner and the main
 * UI, and takes its body text from mail-table entries.
 */
using UnityEngine;

public class UI_Mode : UIBase
{
    public UIPanel Pnl_Mode;
    public UILabel lbl_Mode_title;
    public UILabel lbl_Mode_Artical;
    public UISprite Sprite_Mode_Title;
    public UISprite Sprite_Mode_BG;
    public UISprite Sprite_Mode_Flaggirl;

    public enum EditingMode
    {
        Normal,
        Drag,
        Delete,
    }

    public enum EditingStatus
    {
        Normal,
        BuildHint,
        RoadHint,
    }

    #region Parameters

    #region ColorCode

    /// <summary>
    /// The drag set uses blue-leaning RGB values and the delete set red-leaning ones. Each set
    /// covers title background, panel background, title outline and body text.
    /// </summary>
    private static Color DragMode_Title_BG_Color = new Color(0.0f, 0.333333343f, 0.470588237f, 0.784313738f);
    private static Color DragMode_BG_Color = new Color(0.0f, 0.956862748f, 1.0f, 1.0f);
    private static Color DragMode_Title_TXT_Color = new Color(0.07843138f, 0.298039227f, 1.0f, 1.0f);
    private static Color DragMode_TXT_Color = new Color(0f, 0.0509803928f, 0.388235301f, 1.0f);
    private static Color DeleteMode_Title_BG_Color = new Color(0.470588237f, 0f, 0f, 0.784313738f);
    private static Color DeleteMode_BG_Color = new Color(1f, 0.5137255f, 0.403921574f, 1f);
    private static Color DeleteMode_Title_TXT_Color = new Color(1f, 0f, 0.1254902f, 1f);
    private static Color DeleteMode_TXT_Color = new Color(0.5882353f, 0f, 0f, 1f);

    #endregion ColorCode


    #endregion Parameters


    /// <summary>
    /// Scans every MonoBehaviour below this object, inactive ones included, and assigns a field
    /// when the owning GameObject's name matches. The `as` cast gives null when the component on
    /// that object is not of the field's type.
    /// </summary>
    void Initialization()
    {
        MonoBehaviour[] monoBehaviours = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < monoBehaviours.Length; ++i)
        {
            switch (monoBehaviours[i].gameObject.name)
            {
                case "Pnl_Mode":
                {
                    this.Pnl_Mode = monoBehaviours[i] as UIPanel;
                    break;
                }
                case "lbl_Mode_title":
                {
                    this.lbl_Mode_title = monoBehaviours[i] as UILabel;
                    break;
                }
                case "lbl_Mode_Artical":
                {
                    this.lbl_Mode_Artical = monoBehaviours[i] as UILabel;
                    break;
                }
                case "Sprite_Mode_Title":
                {
                    this.Sprite_Mode_Title = monoBehaviours[i] as UISprite;
                    break;
                }
                case "Sprite_Mode_BG":
                {
                    this.Sprite_Mode_BG = monoBehaviours[i] as UISprite;
                    break;
                }
                case "Sprite_Mode_Flaggirl":
                {
                    this.Sprite_Mode_Flaggirl = monoBehaviours[i] as UISprite;
                    break;
                }
            }
        }
    }

    void Awake()
    {
        this.Initialization();
    }

    public void ShowEditingModeUI(EditingMode mode = EditingMode.Normal, bool isRoadHint = false, bool isBuildHint = false)
    {
        // Outside Build status the call returns at once, so neither UI is shown or hidden.
        if (Main.GameStatus != EGameStatus.Build)
        {
            return;
        }
        // Panel 68 is shown before the switch. Normal mode therefore shows it and then closes it
        // again in the same call.
        Main.UIManager.ShowGameUI(68, true, false);

        this.transform.localPosition = Vector3.zero;

        switch (mode)
        {
            case EditingMode.Normal:
                {
                    // The main UI is reopened only when it is not already active in the hierarchy,
                    // which avoids a second Open on a visible panel.
                    if (!Main.UIManager.UIMain.gameObject.activeInHierarchy)
                    {
                        Main.UIManager.UIMain.Open();
                    }
                    Main.UIManager.CloseGameUI(68);
                    break;
                }
            case EditingMode.Drag:
                {
                    Main.UIManager.UIMain.Close();
                    GlobalFunction.SetSprite(this.Sprite_Mode_Flaggirl, "P036", string.Empty);
                    this.Sprite_Mode_Title.color = DragMode_Title_BG_Color;
                    this.Sprite_Mode_BG.color = DragMode_BG_Color;
                    this.lbl_Mode_title.effectColor = DragMode_Title_TXT_Color;
                    this.lbl_Mode_Artical.color = DragMode_TXT_Color;
                    this.lbl_Mode_title.text = CONSTSTRING.BUILMODE_DRAG_TITLE;

                    // Road hint wins when both flags are set and uses entry 556. A build hint and
                    // the no-hint case both use entry 555.
                    if (isRoadHint)
                    {
                        this.lbl_Mode_Artical.text = Main.TableManager.GetMailData(556).message;
                    }
                    else if (isBuildHint)
                    {
                        this.lbl_Mode_Artical.text = Main.TableManager.GetMailData(555).message;
                    }
                    else
                    {
                        this.lbl_Mode_Artical.text = Main.TableManager.GetMailData(555).message;
                    }
                }
                break;
            case EditingMode.Delete:
                {
                    Main.UIManager.UIMain.Close();
                    GlobalFunction.SetSprite(this.Sprite_Mode_Flaggirl, "P035", string.Empty);
                    this.Sprite_Mode_Title.color = DeleteMode_Title_BG_Color;
                    this.Sprite_Mode_BG.color = DeleteMode_BG_Color;
                    this.lbl_Mode_title.effectColor = DeleteMode_Title_TXT_Color;
                    this.lbl_Mode_Artical.color = DeleteMode_TXT_Color;
                    this.lbl_Mode_title.text = CONSTSTRING.BUILDMODE_DELETE_TITLE;
                    // Delete mode always uses entry 557, whatever the hint flags say.
                    this.lbl_Mode_Artical.text = Main.TableManager.GetMailData(557).message;
                }
                break;
            // Reached only for a cast value outside the three named modes. It clears the body text
            // but leaves the colors and title as they were.
            default:
                {
                    this.lbl_Mode_Artical.text = string.Empty;
                }
                break;
        }
    }

    public override void Close()
    {
        base.Close();
    }
}
