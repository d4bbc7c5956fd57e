/*
 * Runs a scrollable staff-credits window. Awake binds child components to the public fields by
 * GameObject name, sets the title and wires both the back button and the backdrop sprite to the
 * close handler. Opening plays a sound, hides the settings, chat and log UIs and the menu list,
 * and hides two credit labels. When the close animation finishes, those UIs are shown again and
 * the current UI id is set back to 27. Escape closes the window through the same handler as the
 * back button.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Staff : UIBase
{
    // ---- UI 名稱 ----  

    public UIButton Btn_Back;
    /// <summary>
    /// Btn_Back carries several components, and StartComponentLinks fills a separate field for
    /// each.
    /// </summary>
    public UIButtonScale Btn_Back_Scale;
    public UIButtonOffset Btn_Back_Offset;
    public UIButtonSound Btn_Back_Sound;
    public UIButtonDelegate Btn_Back_Delegate;

    public UISprite Sprite_Back;

    // Text
    public UILabel Lbl_Title;
    //BG
    public UISlicedSprite SSprite_BBG;
    public UIButtonDelegate SSprite_BBG_Delegate;

    //Window
    public UIPanel Pnl_Staff;
    public UIDraggablePanel Pnl_Staff_Draggable;

    public UILabel Lbl_Staff_CH1;
    public UILabel Lbl_Staff_CH2;
    public UILabel Lbl_Staff_EN1;
    public UILabel Lbl_Staff_EN2;

    //Main BG
    public UITiledSprite SSprite_StaffBG;
    public UIDragPanelContents SSprite_StaffBG_DragPanelContents;
    public UISprite SSprite_BG;
    public UITiledSprite SSprite_Line_B;        // 底
    public UITiledSprite SSprite_Line_L;        // 左
    public UITiledSprite SSprite_Line_R;        // 右
    public UITiledSprite SSprite_Line_T;        // 上         


    #region UI_OUTPUT
    /// <summary>
    /// Name-to-case lookup shared by every instance. It is built on first use and never rebuilt, so
    /// its keys must match the child GameObject names exactly.
    /// </summary>
    private static Dictionary<string, int> componentLinksDic;
    /// <summary>
    /// Walks every MonoBehaviour below this object, inactive ones included, and assigns each one
    /// whose GameObject name is a known key. Several components can sit on one named object, so
    /// cases 0, 3, 4 and 9 test the type and fill the matching field. The else-if chain picks one
    /// field per component and skips a component of an unlisted type.
    /// </summary>
    private void StartComponentLinks()
    {
        MonoBehaviour[] components = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < components.Length; i++)
        {
            string name = components[i].gameObject.name;
            if (name != null)
            {
                if (componentLinksDic == null)
                {
                    componentLinksDic = new Dictionary<string, int>(15)
                    {
                        { "Btn_Back", 0 },
                        { "Sprite_Back", 1 },
                        { "Lbl_Title", 2 },
                        { "SSprite_BBG", 3 },
                        { "Pnl_Staff", 4 },
                        { "Lbl_Staff_CH1", 5 },
                        { "Lbl_Staff_CH2", 6 },
                        { "Lbl_Staff_EN1", 7 },
                        { "Lbl_Staff_EN2", 8 },
                        { "SSprite_StaffBG", 9 },
                        { "SSprite_BG", 10 },
                        { "SSprite_Line_B", 11 },
                        { "SSprite_Line_L", 12 },
                        { "SSprite_Line_R", 13 },
                        { "SSprite_Line_T", 14 }
                    };
                }
                int value;
                if (componentLinksDic.TryGetValue(name, out value))
                {
                    switch (value)
                    {
                        case 0:
                            // Each component on Btn_Back is visited separately, so one pass can
                            // fill all five button fields.
                            if (components[i] is UIButton)
                            {
                                Btn_Back = components[i] as UIButton;
                            }
                            else if (components[i] is UIButtonScale)
                            {
                                Btn_Back_Scale = components[i] as UIButtonScale;
                            }
                            else if (components[i] is UIButtonOffset)
                            {
                                Btn_Back_Offset = components[i] as UIButtonOffset;
                            }
                            else if (components[i] is UIButtonSound)
                            {
                                Btn_Back_Sound = components[i] as UIButtonSound;
                            }
                            else if (components[i] is UIButtonDelegate)
                            {
                                Btn_Back_Delegate = components[i] as UIButtonDelegate;
                            }
                            break;
                        case 1:
                            Sprite_Back = components[i] as UISprite;
                            break;
                        case 2:
                            Lbl_Title = components[i] as UILabel;
                            break;
                        case 3:
                            if (components[i] is UISlicedSprite)
                            {
                                SSprite_BBG = components[i] as UISlicedSprite;
                            }
                            else if (components[i] is UIButtonDelegate)
                            {
                                SSprite_BBG_Delegate = components[i] as UIButtonDelegate;
                            }
                            break;
                        case 4:
                            if (components[i] is UIPanel)
                            {
                                Pnl_Staff = components[i] as UIPanel;
                            }
                            else if (components[i] is UIDraggablePanel)
                            {
                                Pnl_Staff_Draggable = components[i] as UIDraggablePanel;
                            }
                            break;
                        case 5:
                            Lbl_Staff_CH1 = components[i] as UILabel;
                            break;
                        case 6:
                            Lbl_Staff_CH2 = components[i] as UILabel;
                            break;
                        case 7:
                            Lbl_Staff_EN1 = components[i] as UILabel;
                            break;
                        case 8:
                            Lbl_Staff_EN2 = components[i] as UILabel;
                            break;
                        case 9:
                            if (components[i] is UITiledSprite)
                            {
                                SSprite_StaffBG = components[i] as UITiledSprite;
                            }
                            else if (components[i] is UIDragPanelContents)
                            {
                                SSprite_StaffBG_DragPanelContents = components[i] as UIDragPanelContents;
                            }
                            break;
                        case 10:
                            SSprite_BG = components[i] as UISprite;
                            break;
                        case 11:
                            SSprite_Line_B = components[i] as UITiledSprite;
                            break;
                        case 12:
                            SSprite_Line_L = components[i] as UITiledSprite;
                            break;
                        case 13:
                            SSprite_Line_R = components[i] as UITiledSprite;
                            break;
                        case 14:
                            SSprite_Line_T = components[i] as UITiledSprite;
                            break;
                    }
                }
            }
        }
    }
    #endregion

    #region Main

    public void Awake()
    {
        StartComponentLinks();
        Init();
    }

    // Use this for initialization
    private void Init()
    {
        try
        {
            // Any missing link, such as a null Btn_Back_Delegate, throws here. The exception is
            // logged against this object and the window is closed instead of being left
            // half-wired.
            Lbl_Title.text = "製作名單";

            // Both the back button and the backdrop sprite close the window. += adds to any
            // handler already set.
            Btn_Back_Delegate.OnClick_Event += OnCloseClick;
            SSprite_BBG_Delegate.OnClick_Event += OnCloseClick;
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex, this);
            Close();
        }
    }

    //打開視窗
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        // The sound plays before the base open, then other game UIs are hidden.
        // WhenAnimationFinish shows them again after the close animation, so the two lists must
        // stay in step.
        Main.SoundManager.PlaySound((ushort)14);
        base.Open(AniPlayer);

        //隱藏其它UI
        Main.UIManager.CloseGameUI(20);   //設置
        Main.UIManager.CloseGameUI(2);    //聊天室
        Main.UIManager.CloseGameUI(67);   //紀錄檔

        Main.UIManager.UIMenuList.gameObject.SetActive(false); //SkillMenu，以免Stroy被遮住

        //先關閉文字，慢慢開啟
        Lbl_Staff_CH1.cachedGameObject.SetActive(false);
        Lbl_Staff_CH2.cachedGameObject.SetActive(false);
    }

    //關閉視窗
    public void OnCloseClick(object sender, object e)
    {
        // Only a UIButtonDelegate sender closes the window, so KeyUp_Esc passes Btn_Back_Delegate
        // to get past these checks.
        if (sender == null)
            return;

        UIButtonDelegate btn = sender as UIButtonDelegate;
        if (btn == null)
            return;

        // Closing goes through the UI manager by id instead of calling Close directly. The hidden
        // UIs come back later in WhenAnimationFinish.
        Main.UIManager.CloseGameUI(38);
        Main.UIManager.CurOpenUI_ID = 27;
    }


    //動畫結束後
    public override void WhenAnimationFinish(UI_AnimationStatus status)
    {
        // Nothing extra happens on open. On close, the three UIs hidden in Open (20, 67, 2) are
        // shown again, with the UIMailShop and UIChat open checks between them. The menu list is
        // re-enabled and the current UI id goes back to 27.
        base.WhenAnimationFinish(status);
        switch (status)
        {
            case UI_AnimationStatus.Open:
                break;
            case UI_AnimationStatus.Close:
                Main.UIManager.ShowGameUI(20, true, false);
                Main.UIManager.UIMailShop.OpenCheck();
                Main.UIManager.ShowGameUI(67, true, false);
                Main.UIManager.UIChat.OpenCheck();
                Main.UIManager.ShowGameUI(2, true, false);
                Main.UIManager.UIMenuList.gameObject.SetActive(true);
                Main.UIManager.CurOpenUI_ID = 27;
                break;
        }
    }

    #endregion

    #region KeyUp
    void Update()
    {
        // Escape is ignored while a text input has focus, so typing in a field can't close the
        // window.
        if (!UICamera.inputHasFocus && Input.GetKeyUp(KeyCode.Escape))
        {
            KeyUp_Esc();
        }
    }

    void KeyUp_Esc()
    {
        // Does nothing unless the window is open and Main.BeginerManager.IsLock is off.
        if (!Opened)
            return;
        if (Main.BeginerManager.IsLock)
            return;
        // Reuses the click handler instead of Close, so Escape and the back button take the same
        // path.
        OnCloseClick(Btn_Back_Delegate, null);
    }
    #endregion

}
