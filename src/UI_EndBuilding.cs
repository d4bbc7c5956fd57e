/*
 * Drives the build-mode toolbar. It has confirm and cancel buttons, a recycle toggle, recycle-all
 * and single-recycle buttons, and a three-page help panel. Awake must run StartComponentLinks
 * before Init, because Init dereferences the control fields that StartComponentLinks fills by
 * child GameObject name. Button clicks go through a single Click handler, which reads each
 * delegate's integer Tag and forwards the action to Main.BuildingManager or opens the help panel.
 * Build_Page_Cursor is the only page state. Open, RefreshPnlHelp, Click_Back, Click_Next and
 * ClosePnlHelp all share it, and each one writes the page's icon, content and button labels
 * together with the cursor.
 */
using UnityEngine;
using System;

public class UI_EndBuilding : UIBase
{
    #region DefaultValue
    /// <summary>
    /// Init moves the panel to local (0, 400) and keeps its current z.
    /// </summary>
    private const float DefaultPosX = 0.0f;
    private const float DefaultPosY = 400.0f;
    #endregion
    #region Var
    /// <summary>
    /// Init stores these values in each button's UIButtonDelegate.Tag, and Click casts the Tag back
    /// to choose the action. Only the five buttons tagged in Init are routed through Click.
    /// </summary>
    private enum TAG_BUTTON_TYPE
    {
        TAG_BUTTON_BUILD = 0,
        TAG_BUTTON_CANCEL = 1,
        TAG_BUTTON_RECYCLE = 2,
        TAG_BUTTON_RECYCLEALL = 3,
        TAG_BUTTON_HELP = 4,
    }
    /// <summary>
    /// These values only choose a branch in RefreshPnlHelp. The numbers 6 and 7 are not otherwise
    /// used in this class.
    /// </summary>
    private enum HELP_TYPE
    {
        BUILD = 6,
        ROAD = 7,
    }
    /// <summary>
    /// Next moves through pages 1, 2 and 3, and pressing it on page 3 closes the panel. Back moves
    /// from 3 to 2 to 1, and pressing it on page 1 closes the panel.
    /// </summary>
    private enum BUILD_PAGE_TYPE
    {
        BUILD_PAGE1 = 0,
        BUILD_PAGE2 = 1,
        BUILD_PAGE3 = 2,
    }
    #endregion

    #region UIControl
    /// <summary>
    /// StartComponentLinks overwrites these fields whenever a child with the matching GameObject
    /// name exists. Inspector assignments survive only for names that no child has.
    /// </summary>
    public UIButton Btn_Build;
    public UIButtonScale Btn_Build_Scale;
    public UIButtonOffset Btn_Build_Offset;
    public UIButtonSound Btn_Build_Sound;
    public UIButtonDelegate Btn_Build_Delegate;
    public UILabel Lbl_Btn_R;
    public UIButton Btn_Cancle;
    public UIButtonScale Btn_Cancle_Scale;
    public UIButtonOffset Btn_Cancle_Offset;
    public UIButtonSound Btn_Cancle_Sound;
    public UIButtonDelegate Btn_Cancle_Delegate;
    public UILabel Lbl_Btn_L;
    public UIButton Btn_Recycle;
    public UIButtonScale Btn_Recycle_Scale;
    public UIButtonOffset Btn_Recycle_Offset;
    public UIButtonSound Btn_Recycle_Sound;
    public UIButtonDelegate Btn_Recycle_Delegate;
    public UILabel Lbl_Btn_Recycle;
    public UISlicedSprite SSprite_Btn_Recycle_BG;
    public UISlicedSprite SSprite_Btn_Recycle_BG_On;
    public UIButton Btn_RecycleAll;
    public UIButtonScale Btn_RecycleAll_Scale;
    public UIButtonOffset Btn_RecycleAll_Offset;
    public UIButtonSound Btn_RecycleAll_Sound;
    public UIButtonDelegate Btn_RecycleAll_Delegate;
    public UIButton Btn_RecycleOne;
    public UIButtonScale Btn_RecycleOne_Scale;
    public UIButtonOffset Btn_RecycleOne_Offset;
    public UIButtonSound Btn_RecycleOne_Sound;
    public UIButtonDelegate Btn_RecycleOne_Delegate;

    public UIButton Btn_Help;
    public UIButtonDelegate Btn_Help_Delegate;
    public UIPanel Pnl_Help;
    public UISprite Sprite_PnlHelp_Icon;
    public UISprite Sprite_PnlHelp_FlagGirl;

    public UILabel Lbl_PnlHelp_Content;
    public UISprite Sprite_BBG;
    public UIButtonDelegate Sprite_BBG_Delegate;
    public UILabel Lbl_Help_QMark;

    //button Back;
    public UIButton Btn_Pnl_Back;
    public UIButtonScale Btn_Pnl_Back_Scale;
    public UIButtonOffset Btn_Pnl_Back_Offset;
    public UIButtonSound Btn_Pnl_Back_Sound;
    public UIButtonDelegate Btn_Pnl_Back_Delegate;
    public UILabel Lbl_Btn_Pnl_Back;

    //button Next;
    public UIButton Btn_Pnl_Next;
    public UIButtonScale Btn_Pnl_Next_Scale;
    public UIButtonOffset Btn_Pnl_Next_Offset;
    public UIButtonSound Btn_Pnl_Next_Sound;
    public UIButtonDelegate Btn_Pnl_Next_Delegate;
    public UILabel Lbl_Btn_Pnl_Next;
    #endregion

    #region Parameter
    /// <summary>
    /// Only the first recycle-all asks for confirmation. The flag is cleared before the message box
    /// appears, so later presses skip the dialog whatever the answer was.
    /// </summary>
    public bool IsFirstRecycleAll = true;
    /// <summary>
    /// Recomputed on every RefreshPnlHelp, so its previous value never carries over.
    /// </summary>
    private HELP_TYPE CurHelpType = HELP_TYPE.BUILD;
    public bool bBuildingLegal = true;
    /// <summary>
    /// When false, the help button opens the single road page instead of the paged build help.
    /// </summary>
    public bool bRoadLegal = true;
    /// <summary>
    /// Holds its default, BUILD_PAGE1, until Open or RefreshPnlHelp sets it.
    /// </summary>
    private BUILD_PAGE_TYPE Build_Page_Cursor;
    #endregion

    #region UI Setting
    /// <summary>
    /// One GameObject usually carries several components, for example a UIButton, a UIButtonScale
    /// and a UIButtonDelegate. Each component comes through as its own entry with the same name,
    /// and the type tests choose which field it fills. If two children share a name, the one
    /// visited later wins.
    /// </summary>
    private void StartComponentLinks()
    {
        // The true argument includes inactive children, so objects that are hidden in the
        // hierarchy still get linked.
        MonoBehaviour[] umgs = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        foreach (var umg in umgs)
        {
            switch (umg.gameObject.name)
            {
                case "Btn_Build":
                    // Each component matches at most one branch of the chain. Components of other
                    // types on the same object are ignored.
                    if (umg is UIButton)
                        Btn_Build = umg as UIButton;
                    else if (umg is UIButtonScale)
                        Btn_Build_Scale = umg as UIButtonScale;
                    else if (umg is UIButtonOffset)
                        Btn_Build_Offset = umg as UIButtonOffset;
                    else if (umg is UIButtonSound)
                        Btn_Build_Sound = umg as UIButtonSound;
                    else if (umg is UIButtonDelegate)
                        Btn_Build_Delegate = umg as UIButtonDelegate;
                    break;
                case "Lbl_Btn_R":
                    // Label cases cast without a type test. Any component on that object whose
                    // type is not UILabel assigns null.
                    Lbl_Btn_R = umg as UILabel;
                    break;
                case "Btn_Cancle":
                    if (umg is UIButton)
                        Btn_Cancle = umg as UIButton;
                    else if (umg is UIButtonScale)
                        Btn_Cancle_Scale = umg as UIButtonScale;
                    else if (umg is UIButtonOffset)
                        Btn_Cancle_Offset = umg as UIButtonOffset;
                    else if (umg is UIButtonSound)
                        Btn_Cancle_Sound = umg as UIButtonSound;
                    else if (umg is UIButtonDelegate)
                        Btn_Cancle_Delegate = umg as UIButtonDelegate;
                    break;
                case "Lbl_Btn_L":
                    Lbl_Btn_L = umg as UILabel;
                    break;
                case "Btn_Recycle":
                    if (umg is UIButton)
                        Btn_Recycle = umg as UIButton;
                    else if (umg is UIButtonScale)
                        Btn_Recycle_Scale = umg as UIButtonScale;
                    else if (umg is UIButtonOffset)
                        Btn_Recycle_Offset = umg as UIButtonOffset;
                    else if (umg is UIButtonSound)
                        Btn_Recycle_Sound = umg as UIButtonSound;
                    else if (umg is UIButtonDelegate)
                        Btn_Recycle_Delegate = umg as UIButtonDelegate;
                    break;
                case "Lbl_Btn_Recycle":
                    Lbl_Btn_Recycle = umg as UILabel;
                    break;
                case "Btn_RecycleAll":
                    if (umg is UIButton)
                        Btn_RecycleAll = umg as UIButton;
                    else if (umg is UIButtonScale)
                        Btn_RecycleAll_Scale = umg as UIButtonScale;
                    else if (umg is UIButtonOffset)
                        Btn_RecycleAll_Offset = umg as UIButtonOffset;
                    else if (umg is UIButtonSound)
                        Btn_RecycleAll_Sound = umg as UIButtonSound;
                    else if (umg is UIButtonDelegate)
                        Btn_RecycleAll_Delegate = umg as UIButtonDelegate;
                    break;
                case "SSprite_Btn_Recycle_BG":
                    SSprite_Btn_Recycle_BG = umg as UISlicedSprite;
                    break;
                case "SSprite_Btn_Recycle_BG_On":
                    SSprite_Btn_Recycle_BG_On = umg as UISlicedSprite;
                    break;
                case "Btn_RecycleOne":
                    if (umg is UIButton)
                        Btn_RecycleOne = umg as UIButton;
                    else if (umg is UIButtonScale)
                        Btn_RecycleOne_Scale = umg as UIButtonScale;
                    else if (umg is UIButtonOffset)
                        Btn_RecycleOne_Offset = umg as UIButtonOffset;
                    else if (umg is UIButtonSound)
                        Btn_RecycleOne_Sound = umg as UIButtonSound;
                    else if (umg is UIButtonDelegate)
                        Btn_RecycleOne_Delegate = umg as UIButtonDelegate;
                    break;
                case "Btn_Help":
                    if (umg is UIButton)
                        Btn_Help = umg as UIButton;
                    else if (umg is UIButtonDelegate)
                        Btn_Help_Delegate = umg as UIButtonDelegate;
                    break;
                case "Pnl_Help":
                    Pnl_Help = umg as UIPanel;
                    break;
                case "Sprite_PnlHelp_Icon":
                    Sprite_PnlHelp_Icon = umg as UISprite;
                    break;
                case "Sprite_PnlHelp_FlagGirl":
                    Sprite_PnlHelp_FlagGirl = umg as UISprite;
                    break;
                case "Lbl_PnlHelp_Content":
                    Lbl_PnlHelp_Content = umg as UILabel;
                    break;
                case "Sprite_BBG":
                    if (umg is UISprite)
                        Sprite_BBG = umg as UISprite;
                    else if (umg is UIButtonDelegate)
                        Sprite_BBG_Delegate = umg as UIButtonDelegate;
                    break;
                case "Btn_Pnl_Back":
                    if (umg is UIButton)
                        Btn_Pnl_Back = umg as UIButton;
                    else if (umg is UIButtonScale)
                        Btn_Pnl_Back_Scale = umg as UIButtonScale;
                    else if (umg is UIButtonOffset)
                        Btn_Pnl_Back_Offset = umg as UIButtonOffset;
                    else if (umg is UIButtonSound)
                        Btn_Pnl_Back_Sound = umg as UIButtonSound;
                    else if (umg is UIButtonDelegate)
                        Btn_Pnl_Back_Delegate = umg as UIButtonDelegate;
                    break;
                case "Lbl_Btn_Pnl_Back":
                    Lbl_Btn_Pnl_Back = umg as UILabel;
                    break;
                case "Btn_Pnl_Next":
                    if (umg is UIButton)
                        Btn_Pnl_Next = umg as UIButton;
                    else if (umg is UIButtonScale)
                        Btn_Pnl_Next_Scale = umg as UIButtonScale;
                    else if (umg is UIButtonOffset)
                        Btn_Pnl_Next_Offset = umg as UIButtonOffset;
                    else if (umg is UIButtonSound)
                        Btn_Pnl_Next_Sound = umg as UIButtonSound;
                    else if (umg is UIButtonDelegate)
                        Btn_Pnl_Next_Delegate = umg as UIButtonDelegate;
                    break;
                case "Lbl_Btn_Pnl_Next":
                    Lbl_Btn_Pnl_Next = umg as UILabel;
                    break;
                case "Lbl_Help_QMark":
                    Lbl_Help_QMark = umg as UILabel;
                    break;
            };
        }
    }
    /// <summary>
    /// Requires every control field to be linked already. A missing child makes the first access
    /// throw a NullReferenceException.
    /// </summary>
    public void Init()
    {
        //放到中間面
        this.transform.localPosition = new Vector3(UI_EndBuilding.DefaultPosX, UI_EndBuilding.DefaultPosY, this.transform.localPosition.z);

        //lbl
        Lbl_Btn_R.text = "確定建設";
        Lbl_Btn_L.text = "放棄變更";
        Lbl_Btn_Pnl_Back.text = "放棄變更";
        Lbl_Btn_Pnl_Next.text = "下一個";
        // The recycle button starts with an empty caption.
        Lbl_Btn_Recycle.text = "";

        //tag
        Btn_Build_Delegate.Tag = (int)TAG_BUTTON_TYPE.TAG_BUTTON_BUILD;
        Btn_Cancle_Delegate.Tag = (int)TAG_BUTTON_TYPE.TAG_BUTTON_CANCEL;
        Btn_Recycle_Delegate.Tag = (int)TAG_BUTTON_TYPE.TAG_BUTTON_RECYCLE;
        Btn_RecycleAll_Delegate.Tag = (int)TAG_BUTTON_TYPE.TAG_BUTTON_RECYCLEALL;
        Btn_Help_Delegate.Tag = (int)TAG_BUTTON_TYPE.TAG_BUTTON_HELP;

        //click event
        Btn_Build_Delegate.OnClick_Event = Click;
        Btn_Cancle_Delegate.OnClick_Event = Click;
        Btn_Recycle_Delegate.OnClick_Event = Click;
        Btn_RecycleAll_Delegate.OnClick_Event = Click;
        Btn_Help_Delegate.OnClick_Event = Click;
        // The background sprite, Back and Next have their own handlers. They don't go through the
        // Tag switch, so they carry no tag.
        Sprite_BBG_Delegate.OnClick_Event = ClosePnlHelp;
        Btn_Pnl_Back_Delegate.OnClick_Event = Click_Back;
        Btn_Pnl_Next_Delegate.OnClick_Event = Click_Next;

        //動畫與錯誤資訊
        CloseRecycleButton();
        // Sets up a ping-pong scale between 0.8 and 1.3 times the help button's scale as read now.
        // For example, a scale of 1 pulses between 0.8 and 1.3.
        GlobalFunction.SetTweenScale(Btn_Help.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseOut, 0.4f, Btn_Help.gameObject.transform.localScale * 0.8f, Btn_Help.gameObject.transform.localScale * 1.3f);
        //初始圖片
        GlobalFunction.SetSprite(this.Sprite_PnlHelp_FlagGirl, "P036");
        // Both the help button and the help panel start hidden, and the panel only reappears
        // through the help button's click.
        GlobalFunction.SetActiveCarefully(Btn_Help.gameObject, false);
        GlobalFunction.SetActiveCarefully(Pnl_Help.gameObject, false);
    }
    /// <summary>
    /// StartComponentLinks must run before Init, because Init reads the fields it fills.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        Init();
    }
    /// <summary>
    /// Each plain Open puts the help panel back on page one, whatever page it was left on.
    /// </summary>
    public override void Open()
    {
        base.Open();
        RefreshRecycle();
        // Screen.width and Mathf.Abs return ints, so the division by 200 truncates before 3.0f is
        // added. At width 1280, 280/200 gives 1, so x = 1280/4 = 320. At width 1000 the offset is
        // 0, so x ≈ 333.3. At width 800, x = 800/4 = 200.
        Pnl_Help.transform.localPosition = new Vector3(Screen.width / (3.0f + Mathf.Abs(Screen.width - 1000)/200), 0.0f, 0.0f);
        Lbl_Help_QMark.transform.localPosition = new Vector3(3.0f, 1.0f, -2.0f);

        // Page one content is rewritten here so that the labels, icon and text match the reset
        // cursor.
        Build_Page_Cursor = BUILD_PAGE_TYPE.BUILD_PAGE1;
        Lbl_Btn_Pnl_Back.text = "放棄變更";
        Lbl_Btn_Pnl_Next.text = "下一個";
        GlobalFunction.SetSprite(this.Sprite_PnlHelp_Icon, "BP03");
        Lbl_PnlHelp_Content.text = Main.TableManager.GetMailData(527).message;
    }

    /// <summary>
    /// Unlike the plain Open, this overload keeps the current help page and the question-mark
    /// position. It only refreshes the recycle buttons and moves the help panel.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        RefreshRecycle();
        Pnl_Help.transform.localPosition = new Vector3(Screen.width / (3.0f + Mathf.Abs(Screen.width - 1000) / 200), 0.0f, 0.0f);
    }

    /// <summary>
    /// There are three layouts. During the tutorial case (step 41 unfinished and BeginerCheck(99)
    /// true), all recycle controls are hidden. In recycle mode, the toggle, recycle-all and the
    /// "on" background are shown. Otherwise only the toggle and the normal background are shown.
    /// Btn_RecycleOne is left as it is.
    /// </summary>
    public void RefreshRecycle()
    {
        if (!Main.BeginerManager.CheckStepFinish(41) && Main.BeginerManager.BeginerCheck(99))
        {
            Btn_Recycle.gameObject.SetActive(false);
            Btn_RecycleAll.gameObject.SetActive(false);
            SSprite_Btn_Recycle_BG_On.gameObject.SetActive(false);
            SSprite_Btn_Recycle_BG.gameObject.SetActive(false);
        }
        else
        {
            if (Main.BuildingManager.IsRecycle)
            {
                Btn_Recycle.gameObject.SetActive(true);
                Btn_RecycleAll.gameObject.SetActive(true);
                SSprite_Btn_Recycle_BG_On.gameObject.SetActive(true);
                SSprite_Btn_Recycle_BG.gameObject.SetActive(false);
            }
            else
            {
                Btn_Recycle.gameObject.SetActive(true);
                Btn_RecycleAll.gameObject.SetActive(false);
                SSprite_Btn_Recycle_BG_On.gameObject.SetActive(false);
                SSprite_Btn_Recycle_BG.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows or hides both buttons through their delegates' GameObjects, which StartComponentLinks
    /// took from the same named objects as the buttons.
    /// </summary>
    public void Show_Cancel_Build_Button(bool Open)
    {
        if (Open)
        {
            Btn_Build_Delegate.gameObject.SetActive(true);
            Btn_Cancle_Delegate.gameObject.SetActive(true);
        }
        else
        {
            Btn_Build_Delegate.gameObject.SetActive(false);
            Btn_Cancle_Delegate.gameObject.SetActive(false);
        }
    }
    #endregion

    #region CallBack
    /// <summary>
    /// Bound to the background sprite's click. If the user had moved past page one, it restores
    /// page one's cursor, labels, icon and text before hiding, so the panel reopens there.
    /// </summary>
    private void ClosePnlHelp(System.Object Sender, System.Object e)
    {
        if (Build_Page_Cursor != BUILD_PAGE_TYPE.BUILD_PAGE1)
        {
            Build_Page_Cursor = BUILD_PAGE_TYPE.BUILD_PAGE1;
            Lbl_Btn_Pnl_Back.text = "放棄變更";
            Lbl_Btn_Pnl_Next.text = "下一個";
            GlobalFunction.SetSprite(this.Sprite_PnlHelp_Icon, "BP03");
            Lbl_PnlHelp_Content.text = Main.TableManager.GetMailData(527).message;
        }
        Pnl_Help.gameObject.SetActive(false);
    }
    /// <summary>
    /// Any sender that is null or not a UIButtonDelegate is ignored, because the action comes from
    /// the delegate's Tag.
    /// </summary>
    private void Click(System.Object Sender, System.Object e)
    {
        if (Sender == null) return;
        UIButtonDelegate Sender_Delegate = Sender as UIButtonDelegate;
        if (Sender_Delegate == null) return;
        switch ((UI_EndBuilding.TAG_BUTTON_TYPE)Sender_Delegate.Tag)
        {
            case TAG_BUTTON_TYPE.TAG_BUTTON_BUILD:
                // A non-empty recycle list sends the player to the build confirmation UI.
                // Otherwise the result is sent right away with the argument 1.
                if (Main.BuildingManager.RecycleList.Count != 0)
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_Build_OK_Message, true, false);
                else
                    Main.BuildingManager.SendBuildResult(1);
                // Runs after either branch, so the hand highlight is destroyed even while the
                // confirmation UI is still pending. Clearing the reference stops a second press
                // from destroying it again.
                if (Main.BuildingManager.HandRenderLight != null)
                {
                    Main.BuildingManager.HandRenderLight.Destroy();
                    Main.BuildingManager.HandRenderLight = null;
                }
                break;
            case TAG_BUTTON_TYPE.TAG_BUTTON_CANCEL:
                // The player is asked to confirm only when the map has changed, and the dialog's
                // callback closes build mode. With no changes, build mode closes at once.
                if (Main.BuildingManager.MapIsChanged())
                {
                    GlobalFunction.MessageBox(CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_CANCEL_COMFIRM, Main.BuildingManager.CloseBuildingMode, null);
                }
                else
                {
                    Main.BuildingManager.CloseBuildingMode();
                }
                if (Main.BuildingManager.HandRenderLight != null)
                {
                    Main.BuildingManager.HandRenderLight.Destroy();
                    Main.BuildingManager.HandRenderLight = null;
                }
                break;
            // Flips BuildingManager's recycle mode to the opposite of IsRecycle. This handler does
            // not refresh the button layout itself.
            case TAG_BUTTON_TYPE.TAG_BUTTON_RECYCLE://設定開啟刪除
                if (Main.BuildingManager.IsRecycle)
                {
                    Main.BuildingManager.SwichRecycelMode(false);
                }
                else
                {
                    Main.BuildingManager.SwichRecycelMode(true);
                }
                break;
            // The first press routes RecycleAll through a confirmation dialog, and later presses
            // call it directly.
            case TAG_BUTTON_TYPE.TAG_BUTTON_RECYCLEALL:
                if (IsFirstRecycleAll)
                {
                    IsFirstRecycleAll = false;
                    GlobalFunction.MessageBox(CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_RECYCLEALL_COMFIRM, Main.BuildingManager.RecycleAll, null);
                }
                else
                {
                    Main.BuildingManager.RecycleAll();
                }
                break;
            case TAG_BUTTON_TYPE.TAG_BUTTON_HELP:
                // The help panel's first page is chosen from bRoadLegal at the moment of the
                // click.
                RefreshPnlHelp();    
                break;
        }
    }
    /// <summary>
    /// On page one, Back closes the panel without changing the cursor, which is already on page
    /// one.
    /// </summary>
    private void Click_Back(System.Object Sender, System.Object e)
    {
        switch (Build_Page_Cursor)
        {
            // On page one, Back just hides the panel.
            case BUILD_PAGE_TYPE.BUILD_PAGE1:
                Pnl_Help.gameObject.SetActive(false);
                break;
            case BUILD_PAGE_TYPE.BUILD_PAGE2:
                Build_Page_Cursor = BUILD_PAGE_TYPE.BUILD_PAGE1;
                Lbl_Btn_Pnl_Back.text = "放棄變更";
                Lbl_Btn_Pnl_Next.text = "下一個";
                GlobalFunction.SetSprite(this.Sprite_PnlHelp_Icon, "BP03");
                Lbl_PnlHelp_Content.text = Main.TableManager.GetMailData(527).message;
                break;
            case BUILD_PAGE_TYPE.BUILD_PAGE3:
                Build_Page_Cursor = BUILD_PAGE_TYPE.BUILD_PAGE2;
                Lbl_Btn_Pnl_Next.text = "返回";
                Lbl_Btn_Pnl_Next.text = "下一個";
                GlobalFunction.SetSprite(this.Sprite_PnlHelp_Icon, "BP04");
                Lbl_PnlHelp_Content.text = Main.TableManager.GetMailData(528).message;
                break;
        }
    }
    /// <summary>
    /// Each step sets the cursor and that page's labels, icon and table message together, so the
    /// panel never shows a mix of two pages.
    /// </summary>
    private void Click_Next(System.Object Sender, System.Object e)
    {
        switch (Build_Page_Cursor)
        {
            case BUILD_PAGE_TYPE.BUILD_PAGE1:
                Build_Page_Cursor = BUILD_PAGE_TYPE.BUILD_PAGE2;
                Lbl_Btn_Pnl_Back.text = "返回";
                Lbl_Btn_Pnl_Next.text = "下一個";
                GlobalFunction.SetSprite(this.Sprite_PnlHelp_Icon, "BP04");
                Lbl_PnlHelp_Content.text = Main.TableManager.GetMailData(528).message;
                break;
            case BUILD_PAGE_TYPE.BUILD_PAGE2:
                Build_Page_Cursor = BUILD_PAGE_TYPE.BUILD_PAGE3;
                Lbl_Btn_Pnl_Back.text = "返回";
                // On the last page, Next is labelled OK, and the next press closes the panel.
                Lbl_Btn_Pnl_Next.text = "OK";
                GlobalFunction.SetSprite(this.Sprite_PnlHelp_Icon, "BP05");
                Lbl_PnlHelp_Content.text = Main.TableManager.GetMailData(529).message;
                break;
            // Closes without resetting the cursor. Open, RefreshPnlHelp and ClosePnlHelp set it
            // again before the panel is next shown.
            case BUILD_PAGE_TYPE.BUILD_PAGE3:
                Pnl_Help.gameObject.SetActive(false);
                break;
        }
    }
    #endregion

    #region FunctionUpdate
    /// <summary>
    /// Opens the panel and picks its content. Build help starts at page one with Back visible. Road
    /// help shows a single page with the cursor set to page three, so Next (labelled OK) closes it
    /// in one press, and Back is hidden.
    /// </summary>
    private void RefreshPnlHelp()
    {
        Pnl_Help.gameObject.SetActive(true);
        CurHelpType = HELP_TYPE.BUILD;
        // The road check runs after the building reset, so road help wins when both are invalid.
        // CurHelpType is reset to BUILD on each open, so road help only shows while the road
        // flag is invalid.
        if (!bRoadLegal) CurHelpType = HELP_TYPE.ROAD;
        // HELP_TYPE has two values, and each has its own case.
        switch (CurHelpType)
        {
            case HELP_TYPE.BUILD://第一面板
                Build_Page_Cursor = BUILD_PAGE_TYPE.BUILD_PAGE1;
                // Re-enables Back, because the road branch may have hidden it on an earlier
                // opening.
                Btn_Pnl_Back_Delegate.gameObject.SetActive(true);
                Lbl_Btn_Pnl_Back.text = "放棄變更";
                Lbl_Btn_Pnl_Next.text = "下一個";
                GlobalFunction.SetSprite(this.Sprite_PnlHelp_Icon, "BP03");
                Lbl_PnlHelp_Content.text = Main.TableManager.GetMailData(527).message;
                break;
            case HELP_TYPE.ROAD:
                // Putting the cursor on page three makes Click_Next's page-three case close the
                // panel.
                Build_Page_Cursor = BUILD_PAGE_TYPE.BUILD_PAGE3;
                Btn_Pnl_Back_Delegate.gameObject.SetActive(false);
                Lbl_Btn_Pnl_Next.text = "OK";
                GlobalFunction.SetSprite(this.Sprite_PnlHelp_Icon, "BP02");
                Lbl_PnlHelp_Content.text = Main.TableManager.GetMailData(509).message;   
                break;
        }
    }
    /// <summary>
    /// The caller supplies the click handler for the single-recycle button, and it replaces any
    /// handler set earlier. RefreshRecycle runs first because it would turn the toggle back on, and
    /// the next two lines then hide the toggle and recycle-all. The backgrounds stay as
    /// RefreshRecycle left them.
    /// </summary>
    public void OpenRecycleButton(UIButtonDelegate.eventHandler ClickEvent)
    {
        RefreshRecycle();
        Btn_RecycleOne_Delegate.OnClick_Event = ClickEvent;
        Btn_RecycleOne.gameObject.SetActive(true);
        Btn_RecycleAll.gameObject.SetActive(false);
        Btn_Recycle.gameObject.SetActive(false);
    }
    /// <summary>
    /// Hides the single-recycle button. Only in Build status, and only when UIMode exists, the
    /// editing UI returns to Normal. RefreshRecycle runs last so that the toggle buttons come back
    /// in the layout for the current state.
    /// </summary>
    public void CloseRecycleButton()
    {
        Btn_RecycleOne.gameObject.SetActive(false);
        if (Main.GameStatus == EGameStatus.Build && Main.UIManager.UIMode != null)
        {
            Main.UIManager.UIMode.ShowEditingModeUI(UI_Mode.EditingMode.Normal, false, false);
        }
        RefreshRecycle();
    }
    #endregion
}
