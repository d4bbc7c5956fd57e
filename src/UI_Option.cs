/*
 * Drives an in-game settings panel. At Awake it binds its widget fields by scanning child objects
 * by name, then wires click handlers, fills label texts and lays out the visible buttons. Most
 * buttons share one handler, Onclick_Event, which picks an action from the integer Tag stored in
 * each UIButtonDelegate; the account buttons, feedback and the field named TapJoy get their own
 * handlers. Music and notification state live outside this class, in GlobalFunction,
 * Main.SystemFile and EtceteraManage.notifyData, and the on/off labels are rewritten from them.
 * StartComponentLinks must run before Init, because Init dereferences nearly every field it fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Option : UIBase
{
    #region Defines
    /// <summary>
    /// Tag values stored in each UIButtonDelegate by Init and matched in Onclick_Event. They must
    /// stay distinct, because that switch selects the action by this number alone. The value 0 is
    /// also given as a literal to SSprite_OptionUI_BBG_Delegate, so it shares the back action.
    /// </summary>
    const int TAG_BUTTON_BACK = 0;
    const int TAG_BUTTON_BGM = 1;
    const int TAG_BUTTON_NOTIFY = 2;
    const int TAG_BUTTON_MESSAGE = 3;
    const int TAG_BUTTON_SERVICEMAIL = 4;
    const int TAG_BUTTON_TUTORIAL = 5;
    const int TAG_BUTTON_CREDITS = 6;
    const int TAG_BUTTON_COUPON = 7;
    const int TAG_BUTTON_OFFICIALSITE = 8;
    const int TAG_BUTTON_SOCIAL_LOGOUT = 9;
    const int TAG_BUTTON_SOCIAL_DEREGISTER = 10;
    const int TAG_BUTTON_BIND_DRAGON = 11;
    #endregion
    #region UI宣告物件
    /// <summary>
    /// These public fields are overwritten in StartComponentLinks whenever a child object with the
    /// matching name is found. A field whose object is not found keeps whatever the Inspector gave
    /// it.
    /// </summary>
    public UIPanel Pnl_WindowPanel;
    public UIButton Btn_Back;
    public UIButtonScale Btn_Back_Scale;
    public UIButtonOffset Btn_Back_Offset;
    public UIButtonSound Btn_Back_Sound;
    public UIButtonDelegate Btn_Back_Delegate;
    public UISprite Sprite_Back;
    public UIButton Btn_BGM;
    public UIButtonScale Btn_BGM_Scale;
    public UIButtonOffset Btn_BGM_Offset;
    public UIButtonDelegate Btn_BGM_Delegate;
    public UILabel Lbl_BGM;
    public UILabel Lbl_BGM_IO;
    public UISlicedSprite SSprite_BGM_BG;
    public UIButton Btn_Notify;
    public UIButtonScale Btn_Notify_Scale;
    public UIButtonOffset Btn_Notify_Offset;
    public UIButtonDelegate Btn_Notify_Delegate;
    public UILabel Lbl_Notify;
    public UILabel Lbl_Notify_IO;
    public UISlicedSprite SSprite_Notify_BG;
    public UIButton Btn_Message;
    public UIButtonScale Btn_Message_Scale;
    public UIButtonOffset Btn_Message_Offset;
    public UIButtonDelegate Btn_Message_Delegate;
    public UILabel Lbl_Message;
    public UILabel Lbl_Message_IO;
    public UISlicedSprite SSprite_Message_BG;
    public UIButton Btn_Credits;
    public UIButtonScale Btn_Credits_Scale;
    public UIButtonOffset Btn_Credits_Offset;
    public UIButtonSound Btn_Credits_Sound;
    public UIButtonDelegate Btn_Credits_Delegate;
    public UILabel Lbl_Credits;
    public UISlicedSprite SSprite_Credits_BG;
    public UIButton Btn_OfficialSite;
    public UIButtonScale Btn_OfficialSite_Scale;
    public UIButtonOffset Btn_OfficialSite_Offset;
    public UIButtonSound Btn_OfficialSite_Sound;
    public UIButtonDelegate Btn_OfficialSite_Delegate;
    public UILabel Lbl_OfficialSite;
    public UISlicedSprite SSprite_OfficialSite_BG;
    public UIButton Btn_ServiceMail;
    public UIButtonScale Btn_ServiceMail_Scale;
    public UIButtonOffset Btn_ServiceMail_Offset;
    public UIButtonSound Btn_ServiceMail_Sound;
    public UIButtonDelegate Btn_ServiceMail_Delegate;
    public UILabel Lbl_ServiceMail;
    public UISlicedSprite SSprite_ServiceMail_BG;
    public UIButton Btn_Tutorial;
    public UIButtonScale Btn_Tutorial_Scale;
    public UIButtonOffset Btn_Tutorial_Offset;
    public UIButtonSound Btn_Tutorial_Sound;
    public UIButtonDelegate Btn_Tutorial_Delegate;
    public UILabel Lbl_Tutorial;
    public UISlicedSprite SSprite_Tutorial_BG;
    public UIButton Btn_Coupon;
    public UIButtonScale Btn_Coupon_Scale;
    public UIButtonOffset Btn_Coupon_Offset;
    public UIButtonSound Btn_Coupon_Sound;
    public UIButtonDelegate Btn_Coupon_Delegate;
    public UILabel Lbl_Coupon;
    public UISlicedSprite SSprite_Coupon_BG;
    public UIButton Btn_BindDragon;
    public UIButtonScale Btn_BindDragon_Scale;
    public UIButtonOffset Btn_BindDragon_Offset;
    public UIButtonSound Btn_BindDragon_Sound;
    public UIButtonDelegate Btn_BindDragon_Delegate;
    public UILabel Lbl_BindDragon;
    public UISlicedSprite SSprite_BindDragon_BG;
    public UILabel Lbl_OptionTitle;
    public UISprite SSprite_OptionUI_BG;
    public UILabel Lbl_Game_ID;
    public UILabel Lbl_Game_Code;
    public UISprite SSprite_OptionUI_Title_Line;
    public UISprite SSprite_OptionUI_Title_Line2;
    public UISprite SSprite_OptionUI_Title_Line3;
    public UISlicedSprite SSprite_OptionUI_BBG;
    public UIButtonDelegate SSprite_OptionUI_BBG_Delegate;
    public UIButton Btn_BindFB;
    public UILabel Lbl_BindFB;
    public UIButton Btn_SwitchAccount;
    public UILabel Lbl_SwitchAccount;
    /// <summary>
    /// Only the delegate of the feedback button is bound, so Init shows or hides the whole button
    /// through the delegate's gameObject.
    /// </summary>
    public UIButtonDelegate Btn_FeedBack_Delegate;
    public UILabel Lbl_FeedBack;
    /// <summary>
    /// Only the delegate is bound here; Init gives it ClickTapJoy rather than a tag.
    /// </summary>
    public UIButtonDelegate Btn_TapJoy_Delegate;
    public UIButton Btn_Social_Logout;
    public UILabel Lbl_Social_Logout;
    public UISprite SSprite_Social_Logout_BG;
    public UIButtonDelegate Btn_Social_Logout_Delegate;
    public UIButton Btn_Social_Deregister;
    public UILabel Lbl_Social_Deregister;
    public UISprite SSprite_Social_Deregister_BG;
    public UIButtonDelegate Btn_Social_Deregister_Delegate;
    /// <summary>
    /// Hidden through cachedGameObject in ReFlashUI_Size and not otherwise written by this class.
    /// </summary>
    public UILabel Lbl_Social_ID;

    /// <summary>
    /// Binds fields by scanning every MonoBehaviour under this object, inactive ones included, and
    /// switching on the owning GameObject's name. A button object carries several components, so
    /// those cases test the type and send each component to its own field; the first matching type
    /// in the if/else chain wins. If two objects share a name, the one visited last sets the field.
    /// </summary>
    void StartComponentLinks()
    {
        MonoBehaviour[] tmpMB = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        for (int i = 0; i < tmpMB.Length; ++i)
        {
            // Names with no case are skipped. Cases without a type test cast with as, so they
            // assume the object holds only that one component: any other MonoBehaviour on it
            // reaches the same case, its cast yields null, and the field's final value then
            // depends on visit order.
            switch (tmpMB[i].gameObject.name)
            {
                case "Pnl_WindowPanel":
                    Pnl_WindowPanel = tmpMB[i] as UIPanel;
                    break;
                case "Btn_Back":
                    if (tmpMB[i] is UIButton)
                    {
                        Btn_Back = tmpMB[i] as UIButton;
                    }
                    else if (tmpMB[i] is UIButtonScale)
                    {
                        Btn_Back_Scale = tmpMB[i] as UIButtonScale;
                    }
                    else if (tmpMB[i] is UIButtonOffset)
                    {
                        Btn_Back_Offset = tmpMB[i] as UIButtonOffset;
                    }
                    else if (tmpMB[i] is UIButtonSound)
                    {
                        Btn_Back_Sound = tmpMB[i] as UIButtonSound;
                    }
                    else if (tmpMB[i] is UIButtonDelegate)
                    {
                        Btn_Back_Delegate = tmpMB[i] as UIButtonDelegate;
                    }
                    break;
                case "Sprite_Back":
                    Sprite_Back = tmpMB[i] as UISprite;
                    break;
                case "Btn_BGM":
                    if (tmpMB[i] is UIButton)
                    {
                        Btn_BGM = tmpMB[i] as UIButton;
                    }
                    else if (tmpMB[i] is UIButtonScale)
                    {
                        Btn_BGM_Scale = tmpMB[i] as UIButtonScale;
                    }
                    else if (tmpMB[i] is UIButtonOffset)
                    {
                        Btn_BGM_Offset = tmpMB[i] as UIButtonOffset;
                    }
                    else if (tmpMB[i] is UIButtonDelegate)
                    {
                        Btn_BGM_Delegate = tmpMB[i] as UIButtonDelegate;
                    }
                    break;
                case "Lbl_BGM":
                    Lbl_BGM = tmpMB[i] as UILabel;
                    break;
                case "Lbl_BGM_IO":
                    Lbl_BGM_IO = tmpMB[i] as UILabel;
                    break;
                case "SSprite_BGM_BG":
                    SSprite_BGM_BG = tmpMB[i] as UISlicedSprite;
                    break;
                case "Btn_Notify":
                    if (tmpMB[i] is UIButton)
                    {
                        Btn_Notify = tmpMB[i] as UIButton;
                    }
                    else if (tmpMB[i] is UIButtonScale)
                    {
                        Btn_Notify_Scale = tmpMB[i] as UIButtonScale;
                    }
                    else if (tmpMB[i] is UIButtonOffset)
                    {
                        Btn_Notify_Offset = tmpMB[i] as UIButtonOffset;
                    }
                    else if (tmpMB[i] is UIButtonDelegate)
                    {
                        Btn_Notify_Delegate = tmpMB[i] as UIButtonDelegate;
                    }
                    break;
                case "Lbl_Notify":
                    Lbl_Notify = tmpMB[i] as UILabel;
                    break;
                case "Lbl_Notify_IO":
                    Lbl_Notify_IO = tmpMB[i] as UILabel;
                    break;
                case "SSprite_Notify_BG":
                    SSprite_Notify_BG = tmpMB[i] as UISlicedSprite;
                    break;
                case "Btn_Message":
                    if (tmpMB[i] is UIButton)
                    {
                        Btn_Message = tmpMB[i] as UIButton;
                    }
                    else if (tmpMB[i] is UIButtonScale)
                    {
                        Btn_Message_Scale = tmpMB[i] as UIButtonScale;
                    }
                    else if (tmpMB[i] is UIButtonOffset)
                    {
                        Btn_Message_Offset = tmpMB[i] as UIButtonOffset;
                    }
                    else if (tmpMB[i] is UIButtonDelegate)
                    {
                        Btn_Message_Delegate = tmpMB[i] as UIButtonDelegate;
                    }
                    break;
                case "Lbl_Message":
                    Lbl_Message = tmpMB[i] as UILabel;
                    break;
                case "Lbl_Message_IO":
                    Lbl_Message_IO = tmpMB[i] as UILabel;
                    break;
                case "SSprite_Message_BG":
                    SSprite_Message_BG = tmpMB[i] as UISlicedSprite;
                    break;
                case "Btn_Credits":
                    if (tmpMB[i] is UIButton)
                    {
                        Btn_Credits = tmpMB[i] as UIButton;
                    }
                    else if (tmpMB[i] is UIButtonScale)
                    {
                        Btn_Credits_Scale = tmpMB[i] as UIButtonScale;
                    }
                    else if (tmpMB[i] is UIButtonOffset)
                    {
                        Btn_Credits_Offset = tmpMB[i] as UIButtonOffset;
                    }
                    else if (tmpMB[i] is UIButtonSound)
                    {
                        Btn_Credits_Sound = tmpMB[i] as UIButtonSound;
                    }
                    else if (tmpMB[i] is UIButtonDelegate)
                    {
                        Btn_Credits_Delegate = tmpMB[i] as UIButtonDelegate;
                    }
                    break;
                case "Lbl_Credits":
                    Lbl_Credits = tmpMB[i] as UILabel;
                    break;
                case "SSprite_Credits_BG":
                    SSprite_Credits_BG = tmpMB[i] as UISlicedSprite;
                    break;
                case "Btn_OfficialSite":
                    if (tmpMB[i] is UIButton)
                    {
                        Btn_OfficialSite = tmpMB[i] as UIButton;
                    }
                    else if (tmpMB[i] is UIButtonScale)
                    {
                        Btn_OfficialSite_Scale = tmpMB[i] as UIButtonScale;
                    }
                    else if (tmpMB[i] is UIButtonOffset)
                    {
                        Btn_OfficialSite_Offset = tmpMB[i] as UIButtonOffset;
                    }
                    else if (tmpMB[i] is UIButtonSound)
                    {
                        Btn_OfficialSite_Sound = tmpMB[i] as UIButtonSound;
                    }
                    else if (tmpMB[i] is UIButtonDelegate)
                    {
                        Btn_OfficialSite_Delegate = tmpMB[i] as UIButtonDelegate;
                    }
                    break;
                case "Lbl_OfficialSite":
                    Lbl_OfficialSite = tmpMB[i] as UILabel;
                    break;
                case "SSprite_OfficialSite_BG":
                    SSprite_OfficialSite_BG = tmpMB[i] as UISlicedSprite;
                    break;
                case "Btn_ServiceMail":
                    if (tmpMB[i] is UIButton)
                    {
                        Btn_ServiceMail = tmpMB[i] as UIButton;
                    }
                    else if (tmpMB[i] is UIButtonScale)
                    {
                        Btn_ServiceMail_Scale = tmpMB[i] as UIButtonScale;
                    }
                    else if (tmpMB[i] is UIButtonOffset)
                    {
                        Btn_ServiceMail_Offset = tmpMB[i] as UIButtonOffset;
                    }
                    else if (tmpMB[i] is UIButtonSound)
                    {
                        Btn_ServiceMail_Sound = tmpMB[i] as UIButtonSound;
                    }
                    else if (tmpMB[i] is UIButtonDelegate)
                    {
                        Btn_ServiceMail_Delegate = tmpMB[i] as UIButtonDelegate;
                    }
                    break;
                case "Lbl_ServiceMail":
                    Lbl_ServiceMail = tmpMB[i] as UILabel;
                    break;
                case "SSprite_ServiceMail_BG":
                    SSprite_ServiceMail_BG = tmpMB[i] as UISlicedSprite;
                    break;
                case "Btn_Tutorial":
                    if (tmpMB[i] is UIButton)
                    {
                        Btn_Tutorial = tmpMB[i] as UIButton;
                    }
                    else if (tmpMB[i] is UIButtonScale)
                    {
                        Btn_Tutorial_Scale = tmpMB[i] as UIButtonScale;
                    }
                    else if (tmpMB[i] is UIButtonOffset)
                    {
                        Btn_Tutorial_Offset = tmpMB[i] as UIButtonOffset;
                    }
                    else if (tmpMB[i] is UIButtonSound)
                    {
                        Btn_Tutorial_Sound = tmpMB[i] as UIButtonSound;
                    }
                    else if (tmpMB[i] is UIButtonDelegate)
                    {
                        Btn_Tutorial_Delegate = tmpMB[i] as UIButtonDelegate;
                    }
                    break;
                case "Lbl_Tutorial":
                    Lbl_Tutorial = tmpMB[i] as UILabel;
                    break;
                case "SSprite_Tutorial_BG":
                    SSprite_Tutorial_BG = tmpMB[i] as UISlicedSprite;
                    break;
                case "Btn_Coupon":
                    if (tmpMB[i] is UIButton)
                    {
                        Btn_Coupon = tmpMB[i] as UIButton;
                    }
                    else if (tmpMB[i] is UIButtonScale)
                    {
                        Btn_Coupon_Scale = tmpMB[i] as UIButtonScale;
                    }
                    else if (tmpMB[i] is UIButtonOffset)
                    {
                        Btn_Coupon_Offset = tmpMB[i] as UIButtonOffset;
                    }
                    else if (tmpMB[i] is UIButtonSound)
                    {
                        Btn_Coupon_Sound = tmpMB[i] as UIButtonSound;
                    }
                    else if (tmpMB[i] is UIButtonDelegate)
                    {
                        Btn_Coupon_Delegate = tmpMB[i] as UIButtonDelegate;
                    }
                    break;
                case "Lbl_Coupon":
                    Lbl_Coupon = tmpMB[i] as UILabel;
                    break;
                case "SSprite_Coupon_BG":
                    SSprite_Coupon_BG = tmpMB[i] as UISlicedSprite;
                    break;
                case "Btn_BindDragon":
                    if (tmpMB[i] is UIButton)
                    {
                        Btn_BindDragon = tmpMB[i] as UIButton;
                    }
                    else if (tmpMB[i] is UIButtonScale)
                    {
                        Btn_BindDragon_Scale = tmpMB[i] as UIButtonScale;
                    }
                    else if (tmpMB[i] is UIButtonOffset)
                    {
                        Btn_BindDragon_Offset = tmpMB[i] as UIButtonOffset;
                    }
                    else if (tmpMB[i] is UIButtonSound)
                    {
                        Btn_BindDragon_Sound = tmpMB[i] as UIButtonSound;
                    }
                    else if (tmpMB[i] is UIButtonDelegate)
                    {
                        Btn_BindDragon_Delegate = tmpMB[i] as UIButtonDelegate;
                    }
                    break;
                case "Lbl_BindDragon":
                    Lbl_BindDragon = tmpMB[i] as UILabel;
                    break;
                case "SSprite_BindDragon_BG":
                    SSprite_BindDragon_BG = tmpMB[i] as UISlicedSprite;
                    break;
                case "Lbl_OptionTitle":
                    Lbl_OptionTitle = tmpMB[i] as UILabel;
                    break;
                case "SSprite_OptionUI_BG":
                    SSprite_OptionUI_BG = tmpMB[i] as UISprite;
                    break;
                // This object is both a sprite and a click target, so it fills two fields; Init
                // gives the delegate tag 0 so that a tap on it acts as the back button.
                case "SSprite_OptionUI_BBG":
                    if (tmpMB[i] is UISlicedSprite)
                    {
                        SSprite_OptionUI_BBG = tmpMB[i] as UISlicedSprite;
                    }
                    else if (tmpMB[i] is UIButtonDelegate)
                    {
                        SSprite_OptionUI_BBG_Delegate = tmpMB[i] as UIButtonDelegate;
                    }
                    break;
                case "SSprite_OptionUI_Title_Line":
                    SSprite_OptionUI_Title_Line = tmpMB[i] as UISprite;
                    break;
                case "SSprite_OptionUI_Title_Line2":
                    SSprite_OptionUI_Title_Line2 = tmpMB[i] as UISprite;
                    break;
                case "SSprite_OptionUI_Title_Line3":
                    SSprite_OptionUI_Title_Line3 = tmpMB[i] as UISprite;
                    break;
                case "Lbl_Game_ID":
                    Lbl_Game_ID = tmpMB[i] as UILabel;
                    break;
                case "Lbl_Game_Code":
                    Lbl_Game_Code = tmpMB[i] as UILabel;
                    break;
                // From here on every assignment is guarded by a type test, so extra components on
                // these objects leave the field alone.
                case "Btn_BindFB":
                    if (tmpMB[i] is UIButton)
                        Btn_BindFB = tmpMB[i] as UIButton;
                    break;
                case "Lbl_BindFB":
                    if (tmpMB[i] is UILabel)
                        Lbl_BindFB = tmpMB[i] as UILabel;
                    break;
                case "Btn_SwitchAccount":
                    if (tmpMB[i] is UIButton)
                        Btn_SwitchAccount = tmpMB[i] as UIButton;
                    break;
                case "Lbl_SwitchAccount":
                    if (tmpMB[i] is UILabel)
                        Lbl_SwitchAccount = tmpMB[i] as UILabel;
                    break;
                case "Btn_FeedBack":
                    if (tmpMB[i] is UIButtonDelegate)
                        Btn_FeedBack_Delegate = tmpMB[i] as UIButtonDelegate;
                    break;
                case "Lbl_FeedBack":
                    if (tmpMB[i] is UILabel)
                        Lbl_FeedBack = tmpMB[i] as UILabel;
                    break;
                case "Btn_TapJoy":
                    if (tmpMB[i] is UIButtonDelegate)
                        Btn_TapJoy_Delegate = tmpMB[i] as UIButtonDelegate;
                    break;
                case "Btn_Social_Logout":
                    if (tmpMB[i] is UIButton)
                        Btn_Social_Logout = tmpMB[i] as UIButton;
                    else if (tmpMB[i] is UIButtonDelegate)
                        Btn_Social_Logout_Delegate = tmpMB[i] as UIButtonDelegate;
                    break;
                case "Lbl_Social_Logout":
                    if (tmpMB[i] is UILabel)
                        Lbl_Social_Logout = tmpMB[i] as UILabel;
                    break;
                case "SSprite_Social_Logout_BG":
                    if (tmpMB[i] is UISprite)
                        SSprite_Social_Logout_BG = tmpMB[i] as UISprite;
                    break;
                case "Btn_Social_Deregister":
                    if (tmpMB[i] is UIButton)
                        Btn_Social_Deregister = tmpMB[i] as UIButton;
                    else if (tmpMB[i] is UIButtonDelegate)
                        Btn_Social_Deregister_Delegate = tmpMB[i] as UIButtonDelegate;
                    break;
                case "Lbl_Social_Deregister":
                    if (tmpMB[i] is UILabel)
                        Lbl_Social_Deregister = tmpMB[i] as UILabel;
                    break;
                case "SSprite_Social_Deregister_BG":
                    if (tmpMB[i] is UISprite)
                        SSprite_Social_Deregister_BG = tmpMB[i] as UISprite;
                    break;
                case "Lbl_Social_ID":
                    if (tmpMB[i] is UILabel)
                        Lbl_Social_ID = tmpMB[i] as UILabel;
                    break;
            }
        }
    }
    #endregion

    #region 初始化
    /// <summary>
    /// Requires StartComponentLinks to have filled every field used here; a missing widget throws
    /// NullReferenceException at its first dereference and stops the rest of the setup. Delegates
    /// receive Onclick_Event plus a tag, except feedback and TapJoy, which get dedicated handlers.
    /// The bind and switch-account buttons are wired through UIEventListener instead.
    /// </summary>
    public void Init()
    {
        Btn_Back_Delegate.OnClick_Event = Onclick_Event;
        Btn_Back_Delegate.Tag = TAG_BUTTON_BACK;

        Btn_BGM_Delegate.OnClick_Event = Onclick_Event;
        Btn_BGM_Delegate.Tag = TAG_BUTTON_BGM;

        Btn_Notify_Delegate.OnClick_Event = Onclick_Event;
        Btn_Notify_Delegate.Tag = TAG_BUTTON_NOTIFY;

        Btn_Message_Delegate.OnClick_Event = Onclick_Event;
        Btn_Message_Delegate.Tag = TAG_BUTTON_MESSAGE;

        Btn_Credits_Delegate.OnClick_Event = Onclick_Event;
        Btn_Credits_Delegate.Tag = TAG_BUTTON_CREDITS;

        Btn_OfficialSite_Delegate.OnClick_Event = Onclick_Event;
        Btn_OfficialSite_Delegate.Tag = TAG_BUTTON_OFFICIALSITE;

        Btn_ServiceMail_Delegate.OnClick_Event = Onclick_Event;
        Btn_ServiceMail_Delegate.Tag = TAG_BUTTON_SERVICEMAIL;

        Btn_Tutorial_Delegate.OnClick_Event = Onclick_Event;
        Btn_Tutorial_Delegate.Tag = TAG_BUTTON_TUTORIAL;

        Btn_Coupon_Delegate.OnClick_Event = Onclick_Event;
        Btn_Coupon_Delegate.Tag = TAG_BUTTON_COUPON;

        // Tag 0 equals TAG_BUTTON_BACK, so a click on the background runs the same send-and-close
        // path as the back button.
        SSprite_OptionUI_BBG_Delegate.OnClick_Event = Onclick_Event;
        SSprite_OptionUI_BBG_Delegate.Tag = 0;

        Btn_FeedBack_Delegate.OnClick_Event = ClickFeedBack;
        Btn_TapJoy_Delegate.OnClick_Event = ClickTapJoy;

        // Assigning onClick with = replaces any handler already on the listener rather than adding
        // another.
        UIEventListener.Get(Btn_BindFB.gameObject, int.MaxValue, int.MaxValue).onClick = this.OnClick_BindFB;

        // ID and invitation code are written here and again in Open, so a reopened panel shows the
        // current save data.
        SetUIText(Lbl_Game_ID, "帳號ID: " + Main.SaveData.PlayerID);
		SetUIText(Lbl_Game_Code, "Code: " + Main.SaveData.Mail.Alliance.InvitationCode);
        SetUIText(Lbl_BindFB, "FB綁帳號");

        // Wired here, but whether this button shows is decided later in ReFlashUI_Size from
        // Main.SwitchInfo.SwitchAccount.
        UIEventListener.Get(Btn_SwitchAccount.gameObject, int.MaxValue, int.MaxValue).onClick = this.OnClick_SwitchAccount;
        SetUIText(Lbl_SwitchAccount, "帳號切換");

        SetUIText(Lbl_Social_Logout, "登出");
        // Logout and deregister receive tags whose cases in Onclick_Event are empty, and
        // ReFlashUI_Size hides both buttons.
        Btn_Social_Logout_Delegate.OnClick_Event = Onclick_Event;
        Btn_Social_Logout_Delegate.Tag = TAG_BUTTON_SOCIAL_LOGOUT;

        SetUIText(Lbl_Social_Deregister, "刪除角色");
        Btn_Social_Deregister_Delegate.OnClick_Event = Onclick_Event;
        Btn_Social_Deregister_Delegate.Tag = TAG_BUTTON_SOCIAL_DEREGISTER;

        SetUIText(Lbl_BindDragon, "綁行動龍");
        Btn_BindDragon_Delegate.OnClick_Event = Onclick_Event;
        Btn_BindDragon_Delegate.Tag = TAG_BUTTON_BIND_DRAGON;

        SetUIText(Lbl_OptionTitle, "設定");
        SetUIText(Lbl_Credits, "製作名單");
        SetUIText(Lbl_OfficialSite, "官方網站");
        SetUIText(Lbl_ServiceMail, "服務信箱");
        SetUIText(Lbl_Tutorial, "守護指引");
        SetUIText(Lbl_BGM, "背景音樂");
        // Starting text only; SetBGMLbl below replaces it from GlobalFunction.IsAudioOpen.
        SetUIText(Lbl_BGM_IO, "開啟");
        SetUIText(Lbl_Notify, "通知提示");
        SetUIText(Lbl_FeedBack, "評價");
        SetUIText(Lbl_Coupon, "禮物碼");

        // Init never writes Lbl_Notify_IO before SetNotifyLbl runs. If the prefab leaves that
        // label empty, this first call only displays notifyData[0] instead of flipping it.
        InitMessageLbl();
        SetNotifyLbl();
        SetBGMLbl();

        // The feedback button shows only when flag 49 is clear and flag 61 is set. Example: 49
        // false and 61 true gives shown; 49 false and 61 false, or 49 true, gives hidden.
        if (Main.SaveData.FlagS.GetFlag_Infinity(49) || !Main.SaveData.FlagS.GetFlag_Infinity(61))
		{
            Btn_FeedBack_Delegate.gameObject.SetActive(false);
		}
		else
		{
			Btn_FeedBack_Delegate.gameObject.SetActive(true);
		}

        // Runs last so that every visibility choice above is settled before buttons are packed
        // into slots.
        ReFlashUI_Size();
    }

    /// <summary>
    /// Decides which buttons are visible, then packs the visible ones into the positions of the
    /// first five buttons and sizes the background to match. Message, social logout and deregister,
    /// social ID and the social bind button are always hidden here. Switch-account shows only when
    /// Main.SwitchInfo.SwitchAccount is 0, and official-site hides when Research is 1.
    /// </summary>
    void ReFlashUI_Size()
    {
        Lbl_Message.gameObject.SetActive(false);
        Btn_Message.gameObject.SetActive(false);

        Btn_Social_Logout.gameObject.SetActive(false);
        Btn_Social_Deregister.gameObject.SetActive(false);
        Lbl_Social_ID.cachedGameObject.SetActive(false);
        if (Main.SwitchInfo.SwitchAccount == 0)
        {
            Btn_SwitchAccount.gameObject.SetActive(true);
        }
        else
        {
            Btn_SwitchAccount.gameObject.SetActive(false);
        }
        Btn_BindFB.gameObject.SetActive(false);
        // This only hides; with any other value the button keeps its current active state.
        if (Main.SwitchInfo.Research == 1)
        {
            Btn_OfficialSite.gameObject.SetActive(false);
        }

        // List order is the packing order: the first visible button takes slot 0, the next takes
        // slot 1, and so on. Btn_BindFB and Btn_BindDragon have no slot of their own and can only
        // move into a freed one.
        List<UIButton> tmpValue = new List<UIButton>();
        tmpValue.Add(Btn_ServiceMail);
        tmpValue.Add(Btn_Coupon);
        tmpValue.Add(Btn_OfficialSite);
        tmpValue.Add(Btn_Credits);
        tmpValue.Add(Btn_SwitchAccount);
        tmpValue.Add(Btn_BindFB);
        tmpValue.Add(Btn_BindDragon);

        // Vector3 is a struct, so these slot positions are copied before any button moves, and the
        // reassignments in the loop cannot change them.
        Vector3[] Transform_ = {
            Btn_ServiceMail.transform.localPosition,
            Btn_Coupon.transform.localPosition,
            Btn_OfficialSite.transform.localPosition,
            Btn_Credits.transform.localPosition,
            Btn_SwitchAccount.transform.localPosition,
        };
        // index counts placed buttons and ends between 0 and 5. Example: official site and BindFB
        // hidden, the rest active. ServiceMail goes to slot 0, Coupon to slot 1, Credits to slot 2
        // (official site's old spot), SwitchAccount to slot 3 and BindDragon to slot 4, so index
        // is 5.
        int index = 0;
        for (int i = 0; i < tmpValue.Count; i++)
        {
            // activeInHierarchy also counts a button as hidden when one of its ancestors is
            // inactive, not only when its own object is.
            if (tmpValue[i].gameObject.activeInHierarchy)
            {
                tmpValue[i].transform.localPosition = Transform_[index];
                index++;
                // Stops at five because only five slots exist; any further visible button keeps
                // its current position.
                if (index >= Transform_.Length) { break; }
            }
        }

        // The top-left pivot makes the scale changes below stretch the background from a fixed
        // corner.
        SSprite_OptionUI_BG.pivot = UIWidget.Pivot.TopLeft;
        //BG
        if (index < 3)
        {
            // Fewer than three placed buttons: the parent moves to y -70 and the background is
            // scaled to 680 by 400. Example: index 2 lands here.
            SSprite_OptionUI_BG.cachedTransform.parent.localPosition = new Vector3(0, -70, 0);
            SSprite_OptionUI_BG.cachedTransform.localScale = new Vector3(680, 400, 1);
        }
        else if (index >= 3 && index < 5)
        {
            // Three or four placed buttons use the middle size, 680 by 480, with the parent at y
            // -100.
            SSprite_OptionUI_BG.cachedTransform.parent.localPosition = new Vector3(0, -100, 0);
            SSprite_OptionUI_BG.cachedTransform.localScale = new Vector3(680, 480, 1);
        }
        else if (index >= 5 && index < 7)
        {
            // index never exceeds 5, so this branch is reached only with exactly five placed
            // buttons. Together the three branches cover every possible count, so the background
            // always gets one of three sizes.
            SSprite_OptionUI_BG.cachedTransform.parent.localPosition = new Vector3(0, -130, 0);
            SSprite_OptionUI_BG.cachedTransform.localScale = new Vector3(680, 540, 1);
        }
    }
    #endregion

    #region 宣告
    /// <summary>
    /// Unity calls Awake once, when the object first becomes active. Binding must come before Init
    /// because Init reads the bound fields.
    /// </summary>
    public void Awake()
    {
        //绑定UI物件
        StartComponentLinks();
        //设置初始值
        Init();
    }
    #endregion
    #region 開啟與關閉
    /// <summary>
    /// Runs the base opening first, then refreshes the ID and invitation code labels from save
    /// data.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        {
            SetUIText(Lbl_Game_ID, "帳號ID: " + Main.SaveData.PlayerID);
            SetUIText(Lbl_Game_Code, "Code: " + Main.SaveData.Mail.Alliance.InvitationCode);
        }
    }
    /// <summary>
    /// While the game status is ReStartGame, the base Close without the animation player is used;
    /// otherwise closing goes through AniPlayer.
    /// </summary>
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }
    }
    #endregion

    #region onClick
    /// <summary>
    /// Acts on Main.SystemFile.CommunityBind. With no binding it points Main.ISocial at
    /// Main.FbManager and shows a confirm box carrying Main.ISocial.IBind; if already bound it only
    /// reports that. Any other login type does nothing.
    /// </summary>
    public void OnClick_BindFB(GameObject go)
    {
        switch (Main.SystemFile.CommunityBind)
        {
            case eLoginType.LoginType_None:
                {
                    // Set before the box is built, so the IBind passed below is taken from this
                    // manager.
                    Main.ISocial = Main.FbManager;

                    GlobalFunction.MessageBox(
                        "社群帳號",
                        "是否確認綁定Facebook帳號?",
                        Main.ISocial.IBind);
                }
                break;
            case eLoginType.LoginType_FB:
                {
                    GlobalFunction.MessageBox(
                        "社群帳號",
                        "社群帳號已綁定");
                }
                break;
        }
    }

    /// <summary>
    /// Three outcomes, checked in order. With SwitchAccount 0 it opens the switch-login UI.
    /// Otherwise, with no social binding, it shows a message. Otherwise it marks the binding as
    /// Select and starts Main.Instance.SwitchAccount.
    /// </summary>
    public void OnClick_SwitchAccount(GameObject go)
    {
        if (Main.SwitchInfo.SwitchAccount == 0)
        {
            Main.UIManager.ShowGameUI((ushort)UI_NUM.UI_SWITCH_LOGIN, true);
            return;
        }

        if (Main.SystemFile.CommunityBind == eLoginType.LoginType_None)
        {
            GlobalFunction.MessageBox("帳號切換", "社群帳號未綁定");
            return;
        }

        // Assigned before the coroutine starts, so the value is already in place when it begins.
        // The coroutine runs on Main.Instance, so its lifetime follows that object rather than
        // this panel.
        Main.SystemFile.CommunityBind = eLoginType.LoginType_Select;
        Main.Instance.StartCoroutine(Main.Instance.SwitchAccount());
    }

    /// <summary>
    /// Shared click handler for every UIButtonDelegate given a tag in Init, and for KeyUp_Esc.
    /// Senders that are null or not a UIButtonDelegate are ignored.
    /// </summary>
    private void Onclick_Event(object Sender, object e)
    {
        if (Sender == null) { return; }
        UIButtonDelegate tmpBtn = Sender as UIButtonDelegate;
        if (tmpBtn == null) { return; }

        // Tags with an empty case (logout, deregister, message) do nothing. A tag with no case at
        // all shows the coming-soon message box.
        switch (tmpBtn.Tag)
        {
            case TAG_BUTTON_BACK:
                // The message is sent before the panel is closed.
                Main.NetManage.SendMsg_001_081();
                Main.UIManager.CloseGameUI((ushort)UI_NUM.UI_OPTION);
                break;
            case TAG_BUTTON_BGM:
                // Flips the audio through GlobalFunction, copies the new state into
                // Main.SystemFile.Music only when the two differ, then relabels. Example: audio on
                // gives SetBGM(false); Music is set to false if it was true, and the label reads
                // the off text.
                GlobalFunction.SetBGM(!GlobalFunction.IsAudioOpen);
                if (Main.SystemFile.Music != GlobalFunction.IsAudioOpen)
                {
                    Main.SystemFile.Music = GlobalFunction.IsAudioOpen;
                }
                SetBGMLbl();
                break;
            case TAG_BUTTON_NOTIFY:
                // Because Init already gave the label text, this call flips notifyData[0] as well
                // as relabelling.
                SetNotifyLbl();
                break;
            case TAG_BUTTON_CREDITS:
                Main.UIManager.ShowGameUI((ushort)UI_NUM.UI_STAFF, true);
                break;
            case TAG_BUTTON_SERVICEMAIL:
				{
					Main.SoundManager.PlaySound((ushort)14);
					Main.WebviewManage.OpenMail(GameSet.OPTION_OFFICIAL_EMAIL, "使用者問題", "我的問題是:");
				}
                break;
            case TAG_BUTTON_OFFICIALSITE:
                Main.WebviewManage.OpenURLByExternal(GameSet.FB_OFFICIALSITE_LINK);
                break;
            case TAG_BUTTON_TUTORIAL:
                Main.SoundManager.PlaySound((ushort)14);
                Main.WebviewManage.OpenURL(GameSet.OPTION_WIKI_URL);
                break;
            case TAG_BUTTON_COUPON:
                Main.UIManager.ShowGameUI((ushort)UI_NUM.UI_COUPON, true);
                break;
            case TAG_BUTTON_SOCIAL_LOGOUT:
                break;
            case TAG_BUTTON_SOCIAL_DEREGISTER:
                break;
            case TAG_BUTTON_MESSAGE:
                break;
            case TAG_BUTTON_BIND_DRAGON:
                    // The URL is rebuilt on every click, so it carries the current account and
                    // player name.
                    Main.WebviewManage.OpenURL(SetBindDragonUrl());
                break;
            default:
                GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, CONSTSTRING.UI_MAIN_COMINGSOON);
                break;
        }
    }

    /// <summary>
    /// Serves two purposes. With an empty label it only shows the state held in
    /// EtceteraManage.notifyData[0]; with any text it flips that value and relabels. A value of 0
    /// shows the on text and any other value shows the off text. Example: label set and
    /// notifyData[0] = 0 gives 1, with the off text.
    /// </summary>
    private void SetNotifyLbl()
    {
        if (Lbl_Notify_IO.text == string.Empty)
        {
            if (EtceteraManage.notifyData[0] == 0)
            {
                SetUIText(Lbl_Notify_IO, "開啟");
            }
            else
            {
                SetUIText(Lbl_Notify_IO, "關閉");
            }
            return;
        }

        // Any nonzero value counts as off, and the toggle resets it to 0.
        if (EtceteraManage.notifyData[0] == 0)
        {
            EtceteraManage.notifyData[0] = 1;
            SetUIText(Lbl_Notify_IO, "關閉");
        }
        else
        {
            EtceteraManage.notifyData[0] = 0;
            SetUIText(Lbl_Notify_IO, "開啟");
        }
    }
    
    /// <summary>
    /// 控管整體背景音樂音量大小
    /// </summary>
    public void SetBGMLbl()
    {
        // Only the label changes here. Onclick_Event switches the audio before calling this, and
        // Init calls it to show the starting state.
        if (GlobalFunction.IsAudioOpen)
        {
            SetUIText(Lbl_BGM_IO, "開啟");
        }
        else
        {
            SetUIText(Lbl_BGM_IO, "關閉");
        }
    }

    /// <summary>
    /// Builds the bind page URL from the account, the player name, two GLOBALCONST values and
    /// GlobalFunction.DBID. Each value passes through EscapeQueryValue, so a name containing &amp;
    /// or a space becomes %26 or %20 instead of starting a new parameter.
    /// </summary>
    private string SetBindDragonUrl()
    {
        string Account  = Main.SystemFile.Account;     //帳號
        string Name     = Main.SaveData.PlayerName;     //角色名稱
        string id       = GLOBALCONST.DRAGON_CASHFLOW_GAME_ID; //特定代碼 行動龍公會
        string ServerID = GlobalFunction.DBID;          //服務器ID
        string flow     = GLOBALCONST.DRAGON_FLOW;      //行動龍特約辨識
        string UrlPath = string.Empty;

        // Each value is URL-encoded before it is inserted into the query string.
        UrlPath = string.Format("http://203.0.113.10/portal/Html/registermobile.php?Account={0}&Name={1}&GameClassID={2}&ServerID={3}&flow={4}", EscapeQueryValue(Account), EscapeQueryValue(Name), EscapeQueryValue(id), EscapeQueryValue(ServerID), EscapeQueryValue(flow));
        return UrlPath;
    }

    /// <summary>
    /// Turns null into an empty string first, because System.Uri.EscapeDataString throws
    /// ArgumentNullException on null. Example: null gives an empty value, and "A B&amp;C" gives
    /// "A%20B%26C".
    /// </summary>
    private static string EscapeQueryValue(string value)
    {
        return System.Uri.EscapeDataString(value ?? string.Empty);
    }

    public void InitMessageLbl()
    {
    }

    public void SetMessageLbl()
    {
    }

    /// <summary>
    /// Returns true only when Lbl_Message_IO holds exactly the off text; any other text, empty
    /// included, gives false. Nothing in this class writes that label.
    /// </summary>
    public bool GetMessageStatus()
    {
        if (Lbl_Message_IO.text == "關閉")
        {
            return true;//关闭
        }
        return false;
    }

    /// <summary>
    /// Every label write in this class goes through here; a null label throws
    /// NullReferenceException.
    /// </summary>
    public void SetUIText(UILabel label, string text)
    {
        label.text = text;
    }

    /// <summary>
    /// The style is set before the beginner UI is shown, and this panel then closes.
    /// </summary>
    void ClickFeedBack(object Sender, object e)
    {
        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.FeedBack);
        Main.UIManager.ShowGameUI((ushort)UI_NUM.UI_BEIGINER, true);
        Main.UIManager.CloseGameUI((ushort)UI_NUM.UI_OPTION);
    }

    void ClickTapJoy(object Sender, object e)
    {
        Main.UIManager.ShowGameUI((ushort)UI_NUM.UI_TAPJOY, true);
    }
    #endregion

    #region KeyBoard
    /// <summary>
    /// Escape is ignored while an input field has focus, so pressing it while typing does not close
    /// the panel.
    /// </summary>
    void Update()
    {
        if (!UICamera.inputHasFocus)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                KeyUp_Esc();
            }
        }
    }
    /// <summary>
    /// Acts only while the panel is open and the beginner manager is not locked. It then reuses the
    /// back-button path by passing Btn_Back_Delegate as sender, whose tag is TAG_BUTTON_BACK.
    /// </summary>
    void KeyUp_Esc()
    {
        if (Opened == false)
        {
            return;
        }
        if (Main.BeginerManager.IsLock)
            return;
        Onclick_Event(Btn_Back_Delegate, null);
    }
    #endregion
}
