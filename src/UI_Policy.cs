/*
 * Drives an agreement window that stays open until both checkboxes are ticked and the agree button
 * is pressed. Awake first binds the widget fields by scanning child GameObject names. It then runs
 * Init, which wires the button and checkbox events, greys out the button and sets fixed label
 * texts. Each checkbox change re-reads both boxes to enable or disable the button, and a click
 * closes the window through the UI manager only when both are ticked. ManageAtlas registers the
 * atlases of the window's sprites with the texture manager and ReleaseAtlas hands them back, so a
 * release follows a registration.
 */
using UnityEngine;


public class UI_Policy : UIBase
{
    #region Control
    public UIButtonDelegate Agree_Btn_Delegate;
    public UILabel Agree_Get_Lbl;
    public UISprite Agree_BG;
    public UISlicedSprite SSprite_BBG;
    public UILabel Title_Lbl;
    public UISprite WindowPanelBG;
    public UISprite Title_BG;

    public UIPanel Right_Policy_Panel;
    public UISprite Left_BG;
    public UISprite Left_Frame_BG;
    public UIPanel Left_Panel;
    public UIDragPanelContents Left_Dracont;
    public UILabel Left_Lbl;
    public UICheckbox Left_Chk;
    public UISprite Right_BG;
    public UISprite Right_Frame_BG;
    public UIPanel Right_Panel;
    public UIDragPanelContents Right_Dracont;
    public UILabel Right_Lbl;
    public UICheckbox Right_Chk;
    #endregion
    
    #region NotControl
    /// <summary>
    /// Filled by ManageAtlas and walked again by ReleaseAtlas, so both calls work on the same
    /// sprite set.
    /// </summary>
    UISprite[] AllSprites;
    #endregion
    

    /// <summary>
    /// Binds each field by the name of a child GameObject, including inactive objects because the
    /// true argument is passed. Where one object can carry several components, the is checks keep
    /// only the wanted type, so a different component on an object of the same name is not picked.
    /// </summary>
    void StartComponentLinks()
    {
        MonoBehaviour[] All_MonoBehaviours = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        for (int i = 0; i < All_MonoBehaviours.Length; ++i)
        {
            string name = All_MonoBehaviours[i].gameObject.name;
            switch (name)
            {
                case "Agree_Btn":
                    if (All_MonoBehaviours[i] is UIButtonDelegate)
                    {
                        Agree_Btn_Delegate = All_MonoBehaviours[i] as UIButtonDelegate;
                    }
                    break;
                case "Agree_Get_Lbl": Agree_Get_Lbl = All_MonoBehaviours[i] as UILabel; break;
                case "Agree_BG": Agree_BG = All_MonoBehaviours[i] as UISprite; break;
                case "SSprite_BBG": SSprite_BBG = All_MonoBehaviours[i] as UISlicedSprite; break;
                case "Title_Lbl": Title_Lbl = All_MonoBehaviours[i] as UILabel; break;
                case "WindowPanelBG": WindowPanelBG = All_MonoBehaviours[i] as UISprite; break;
                case "Title_BG": Title_BG = All_MonoBehaviours[i] as UISprite; break;

                case "Right_Policy_Panel": Right_Policy_Panel = All_MonoBehaviours[i] as UIPanel; break;
                case "Left_BG": Left_BG = All_MonoBehaviours[i] as UISprite; break;
                case "Left_Frame_BG": Left_Frame_BG = All_MonoBehaviours[i] as UISprite; break;
                case "Left_Panel": Left_Panel = All_MonoBehaviours[i] as UIPanel; break;
                case "Left_Dracont": Left_Dracont = All_MonoBehaviours[i] as UIDragPanelContents; break;
                case "Left_Lbl": Left_Lbl = All_MonoBehaviours[i] as UILabel; break;
                case "Left_Chk":
                    if (All_MonoBehaviours[i] is UICheckbox)
                    {
                        Left_Chk = All_MonoBehaviours[i] as UICheckbox;
                    }
                    break;
                case "Right_BG": Right_BG = All_MonoBehaviours[i] as UISprite; break;
                case "Right_Frame_BG": Right_Frame_BG = All_MonoBehaviours[i] as UISprite; break;
                case "Right_Panel": Right_Panel = All_MonoBehaviours[i] as UIPanel; break;
                case "Right_Dracont": Right_Dracont = All_MonoBehaviours[i] as UIDragPanelContents; break;
                case "Right_Lbl": Right_Lbl = All_MonoBehaviours[i] as UILabel; break;
                case "Right_Chk":
                    if (All_MonoBehaviours[i] is UICheckbox)
                    {
                        Right_Chk = All_MonoBehaviours[i] as UICheckbox;
                    }
                    break;
            }
        }
    }


    /// <summary>
    /// Enabling or disabling the button component decides whether clicks reach OnClick. The
    /// background tint gives the visual cue: white when the button is usable, gray when it is not.
    /// </summary>
    void EnableAgreeBtn(bool state)
    {
        if (state)
        {
            Agree_BG.color = Color.white;
            Agree_Btn_Delegate.enabled = true;
        }
        else
        {
            Agree_BG.color = Color.gray;
            Agree_Btn_Delegate.enabled = false; 
        }
    }


    public void Awake()
    {
        // Linking must come before Init, because Init dereferences the bound fields.
        this.StartComponentLinks();
        this.Init();
    }

    void Init()
    {
        // Handlers are added with +=, so Init runs once per instance through Awake; a second call
        // would make each handler fire twice.
        Agree_Btn_Delegate.OnClick_Event += OnClick;
        Left_Chk.onStateChange += OnStateChange;
        Right_Chk.onStateChange += OnStateChange;

        // The button starts disabled because both checkboxes must be ticked before agreeing.
        EnableAgreeBtn(false);
        Title_Lbl.text = "使用者條約";
        Left_Lbl.text = "我已經閱讀並同意";
        Right_Lbl.text = "我已經閱讀並同意";
        Agree_Get_Lbl.text = "同意";
    }

    void OnClick(object Sender, object e)
    {
        if (Sender == null) return;
        UIButtonDelegate ButtonDelegateSender = Sender as UIButtonDelegate;

        if (ButtonDelegateSender == null) return;
                
        // Both boxes are checked again at click time, so closing needs both ticked whatever the
        // button's enabled state.
        if (Left_Chk.isChecked == false) return;
        if (Right_Chk.isChecked == false) return;

        Main.UIManager.CloseGameUI((int)UI_NUM.UI_POLICY);
    }

    /// <summary>
    /// Both checkboxes share this handler, and the passed state is not used; the current state of
    /// both boxes decides. For example, with left ticked and right unticked the button stays
    /// disabled, and ticking right then enables it.
    /// </summary>
    void OnStateChange(bool state)
    {
        if (Left_Chk.isChecked == false)
        {
            EnableAgreeBtn(false);
            return;
        }

        if (Right_Chk.isChecked == false)
        {
            EnableAgreeBtn(false);
            return;
        }

        EnableAgreeBtn(true);
    }


    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
    }

    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        base.Close(AniPlayer);
    }

    public void ManageAtlas()
    {
        // Without a texture manager no atlases are tracked, and AllSprites is left unfilled.
        if ((Main.TextureManager == null)) return;

        // Without the true argument, GetComponentsInChildren returns only sprites on active
        // objects, so sprites on inactive objects are not registered.
        AllSprites = this.gameObject.GetComponentsInChildren<UISprite>();
        foreach (UISprite S in AllSprites)
        {
            Main.TextureManager.AddAtlas(S.atlas);
        }
    }

    /// <summary>
    /// Releases each atlas by name and clears the sprite's atlas reference. It walks the array that
    /// ManageAtlas filled, so it follows that call.
    /// </summary>
    public void ReleaseAtlas()
    {
        if ((Main.TextureManager == null)) return;

        foreach (UISprite S in AllSprites)
        {
            Main.TextureManager.ReleaseAtlas(S.atlas.name);
            S.atlas = null;
        }
    }
}
