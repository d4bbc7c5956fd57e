/*
 * Drives the floating hint panel shown over a selected building or road. It binds its NGUI widgets
 * by child object name, wires the button callbacks, and rebuilds which buttons, timers and troop
 * slots are visible from the selected unit and the current game status. HintBuilding is the main
 * entry point; it records currentUnitID, which the click handlers, SendSetTroop and SetTroop later
 * look up again through the scene manager. Update redraws the upgrade cost, countdown and buff
 * timer at most once a second while LvUpIndex or BuffIndex is non-negative. Troop slot edits stay
 * in the unit's troopInside and the TroopChange flag until SendSetTroop sends them, which happens
 * on close or when another building is hinted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主介面點提示
/// </summary>
public class UI_Hint : UIBase
{
    //常數(因為UICamera配置問題，原點不在正中央)
    private const float DefaultPosX = 0f;
    /// <summary>
    /// Init writes DefaultPosX and this value into localPosition and keeps the current z, so the
    /// panel's depth is never changed there.
    /// </summary>
    private const float DefaultPosY = 0f;

    //BuffTimer的定位(服務用)
    private const float BTimeroffset1 = 201f;
    /// <summary>
    /// These are two x positions for Btn_B, chosen in HintBuilding. BTimeroffset1 applies when the
    /// HP-plus button Btn_R is shown next to it, and BTimeroffset2 when it is not; y and z keep
    /// their current values.
    /// </summary>
    private const float BTimeroffset2 = 74f;

    /// <summary>
    /// 主要控制項
    /// </summary>
    public UIButton Btn_R;
    /// <summary>
    /// Btn_R, this field and the next one sit on the same child object named Btn_R, so
    /// StartComponentLinks tells them apart by component type rather than by name.
    /// </summary>
    public UIButtonSound Btn_R_Sound;
    public UIButtonDelegate Btn_R_Delegate;
    public UISlicedSprite SSprite_Btn_R_BG;

    public UIButton Btn_L;
    public UIButtonSound Btn_L_Sound;
    public UIButtonDelegate Btn_L_Delegate;
    public UISlicedSprite SSprite_Btn_L_BG;
    /// <summary>
    /// Discount badge on the upgrade button. HintBuilding shows it only while a BUILDING_DISCOUNT
    /// event is active.
    /// </summary>
    public UISlider Btn_L_Buff;
    public UISprite Sprite_Btn_L_Buff_BG;
    public UILabel Lbl_Btn_L_Buff;

    /// <summary>
    /// Upgrade progress bar. Its sliderValue is passed seconds divided by total seconds, redrawn by
    /// HintBuilding, Update and ItemClick.
    /// </summary>
    public UISlider PBar_Timer;
    public UISlicedSprite SSprite_PBar_Timer_BG;
    public UISlicedSprite SSprite_PBar_Timer_FG;

    /// <summary>
    /// Badge over the progress bar, shown only while a SHORTEN_TIME event applies to the running
    /// upgrade.
    /// </summary>
    public UISlider Slider_Timer_Buff;
    public UISprite Sprite_Timer_Buff_BG;
    public UISprite Sprite_Timer_Buff_FG;
    public UILabel Lbl_Timer_Buff;

    /// <summary>
    /// Five slot frames, icons and delegates. Init copies them into the TroopAssign array so that
    /// HintBuilding can loop over the slots by index.
    /// </summary>
    public UISprite Sprite_Troop1;
    public UISprite Sprite_TroopIcon1;
    public UIButtonDelegate Sprite_Troop1_Delegate;

    public UISprite Sprite_Troop2;
    public UISprite Sprite_TroopIcon2;
    public UIButtonDelegate Sprite_Troop2_Delegate;

    public UISprite Sprite_Troop3;
    public UISprite Sprite_TroopIcon3;
    public UIButtonDelegate Sprite_Troop3_Delegate;

    public UISprite Sprite_Troop4;
    public UISprite Sprite_TroopIcon4;
    public UIButtonDelegate Sprite_Troop4_Delegate;

    public UISprite Sprite_Troop5;
    public UISprite Sprite_TroopIcon5;
    public UIButtonDelegate Sprite_Troop5_Delegate;

    public UISlicedSprite SSprite_BackGround;
    public UIButtonDelegate Sprite_BG_Delegate;
    public UILabel Lbl_TimeBar;

    /// <summary>
    /// Both fields are reassigned in Init to the parent objects of Sprite_Troop1 and Btn_Info, so
    /// any inspector value is replaced at startup.
    /// </summary>
    public GameObject GOTroopAssign;

    public GameObject Buttons;

    public UIButton Btn_Info;
    public UIButtonSound Btn_Info_Sound;
    public UIButtonDelegate Btn_Info_Delegate;
    public UILabel Lbl_Level;
    public UILabel Lbl_Name;
    public UISlicedSprite SSprite_Btn_Info_BG;

    public UIButton Btn_Finish;
    public UIButtonSound Btn_Finish_Sound;
    public UIButtonDelegate Btn_Finish_Delegate;
    public UILabel Lbl_Money;
    /// <summary>
    /// Discount badge on the finish-now button. It is shown only while a FLASH_BUILDING event is
    /// active and an upgrade is running.
    /// </summary>
    public UISlider Btn_Finish_Buff;
    public UISprite Sprite_Btn_Finish_Buff_BG;
    public UILabel Lbl_Btn_Finish_Buff;

    public UIButton Btn_Cancel;
    public UIButtonSound Btn_Cancel_Sound;
    public UIButtonDelegate Btn_Cancel_Delegate;

    public UIButton Btn_B;
    public UIButtonSound Btn_B_Sound;
    public UIButtonDelegate Btn_B_Delegate;
    /// <summary>
    /// 通用: BuffTimer與資源TimeGot共用
    /// </summary>
    public UILabel Lbl_Timer;
    /// <summary>
    /// Shown instead of the countdown once the buff has ended, and hidden while the buff runs or
    /// when the building has no buff.
    /// </summary>
    public UILabel Lbl_Get;

    public UISlicedSprite SSprite_Timer_BG;
    public UISlicedSprite SSprite_Btn_B_BG;
    /// <summary>
    /// Background whose sprite and position RefreshBuffUI swaps between the running, ended and
    /// no-buff states. Init saves its starting position in BuffOrinPos.
    /// </summary>
    public UISlicedSprite SSprite_Btn_T_BG;

    public UIButton Btn_Item;
    public UIButtonSound Btn_Item_Sound;
    public UIButtonDelegate Btn_Item_Delegate;
    /// <summary>
    /// Shows how many speed-up items are owned, formatted as "x N". SSprite_Btn_I_BG_2 turns gray
    /// when the count is zero.
    /// </summary>
    public UILabel Lbl_Count;
    public UISlicedSprite SSprite_Btn_I_BG_2;
    public UILabel Lbl_DecTime;
    /// <summary>
    /// Animation on the Lbl_DecTime object. StartComponentLinks registers DecTimeShowUpEnd on it,
    /// and BarFlash plays it after an item is used.
    /// </summary>
    public mAnimation Lbl_DecTime_Ani;

    /// <summary>
    /// Opens the skill panel. It is shown only in Main status, for buildings whose hint set
    /// contains Dragon and that have no upgrade running.
    /// </summary>
    public UIButton Btn_DSkill;
    public UIButtonDelegate Btn_DSkillDelegate;
    public UISprite Sprite_DSkillIcon;

    /// <summary>
    /// Shown in Main status for hint sets that contain MaxResource. RefreshGeneralBtn fills its
    /// portrait, class icon and colors.
    /// </summary>
    public UIButton Btn_General;
    public UIButtonDelegate Btn_General_Delegate;
    public UILabel Lbl_ChoseGeneral;
    public UISlicedSprite SSprite_General_BG;
    public UISlicedSprite SSprite_Generel;
    public UISprite Sprite_General_Ribbon;
    public UISlicedSprite SSprite_General_Class;
    public UISlicedSprite SSprite_General_Mark;

    /// <summary>
    /// Inspector position of the general portrait, captured in Init. RefreshGeneralBtn resets the
    /// portrait either to this value or to this value plus DIFF_GENERAL_ICON_LOCALPOS.
    /// </summary>
    private Vector3 DEFAULT_GENERAL_ICON_LOCALPOS;

    //生產時拖曳的偏移值
    private Vector3 DIFF_GENERAL_ICON_LOCALPOS = new Vector3(0f, -10f, 0f);

    /// <summary>
    /// 輔助結構加速運算用
    /// </summary>
    public RTroopAssign[] TroopAssign;

    /// <summary>
    /// Display flags that getHintType returns for each building type. HintBuilding reads
    /// TroopAssign, Dragon and MaxResource from the set, and the whole set is also handed to
    /// UILvupDetail.SetBuildBasicInfo.
    /// </summary>
    public enum HintSet
    {
        HP,
        Atk,
        TroopStorage,
        MaxResource,
        MetalHavast,
        FoodHavast,
        Dragon,
        TroopAssign,
        TroopAssault1,
        TroopAssault2,
        TroopAssault3,
        ActDis,
        PvpGoldRush,
        NumOfAct,
    }

    //入侵設置
    private bool TroopChange;

    /// <summary>
    /// 主要資料
    /// </summary>
    public int currentUnitID;
    /// <summary>
    /// Index into Main.SaveData.Build_LvUpS of the hinted building's running upgrade, or -1 when
    /// there is none. Update and InfoClick branch on it.
    /// </summary>
    private int LvUpIndex = -1;
    /// <summary>
    /// Index into Build_BuffS of the hinted building's buff, or -1. HintBuilding resets both
    /// indices to -1 at the start of every call.
    /// </summary>
    private int BuffIndex = -1;

    #region Component Link

    /// <summary>
    /// 開始連結Component
    /// </summary>
    private void StartComponentLinks()
    {
        // The true argument includes inactive children, so widgets that are hidden in the prefab
        // are still linked. Each component is matched by the name of the object it sits on, not by
        // its own type name.
        MonoBehaviour[] MonoComponents = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        for (int i = 0; i < MonoComponents.Length; ++i)
        {
            string idx = MonoComponents[i].gameObject.name;

            switch (idx)
            {
                // Objects that carry several components are checked with is/else-if chains, so
                // each field receives only the component of its own type. A component of any other
                // type on the same object matches no branch and is skipped.
                case "Btn_R":
                    if (MonoComponents[i] is UIButton)
                        Btn_R = MonoComponents[i] as UIButton;
                    else if (MonoComponents[i] is UIButtonSound)
                        Btn_R_Sound = MonoComponents[i] as UIButtonSound;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Btn_R_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "SSprite_Btn_R_BG":
                    SSprite_Btn_R_BG = MonoComponents[i] as UISlicedSprite;
                    break;
                case "Btn_L":
                    if (MonoComponents[i] is UIButton)
                        Btn_L = MonoComponents[i] as UIButton;
                    else if (MonoComponents[i] is UIButtonSound)
                        Btn_L_Sound = MonoComponents[i] as UIButtonSound;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Btn_L_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "SSprite_Btn_L_BG":
                    SSprite_Btn_L_BG = MonoComponents[i] as UISlicedSprite;
                    break;
                case "Btn_L_Buff":
                    Btn_L_Buff = MonoComponents[i] as UISlider;
                    break;
                case "Sprite_Btn_L_Buff_BG":
                    Sprite_Btn_L_Buff_BG = MonoComponents[i] as UISprite;
                    break;
                case "Lbl_Btn_L_Buff":
                    Lbl_Btn_L_Buff = MonoComponents[i] as UILabel;
                    break;
                case "Sprite_Troop1":
                    if (MonoComponents[i] is UISprite)
                        Sprite_Troop1 = MonoComponents[i] as UISprite;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Sprite_Troop1_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "PBar_Timer":
                    PBar_Timer = MonoComponents[i] as UISlider;
                    break;
                case "SSprite_PBar_Timer_BG":
                    SSprite_PBar_Timer_BG = MonoComponents[i] as UISlicedSprite;
                    break;
                case "SSprite_PBar_Timer_FG":
                    SSprite_PBar_Timer_FG = MonoComponents[i] as UISlicedSprite;
                    break;
                case "Slider_Timer_Buff":
                    Slider_Timer_Buff = MonoComponents[i] as UISlider;
                    break;
                case "Sprite_Timer_Buff_BG":
                    Sprite_Timer_Buff_BG = MonoComponents[i] as UISprite;
                    break;
                case "Sprite_Timer_Buff_FG":
                    Sprite_Timer_Buff_FG = MonoComponents[i] as UISprite;
                    break;
                case "Lbl_Timer_Buff":
                    Lbl_Timer_Buff = MonoComponents[i] as UILabel;
                    break;
                case "Sprite_Troop2":
                    if (MonoComponents[i] is UISprite)
                        Sprite_Troop2 = MonoComponents[i] as UISprite;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Sprite_Troop2_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "Sprite_Troop3":
                    if (MonoComponents[i] is UISprite)
                        Sprite_Troop3 = MonoComponents[i] as UISprite;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Sprite_Troop3_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "Sprite_Troop4":
                    if (MonoComponents[i] is UISprite)
                        Sprite_Troop4 = MonoComponents[i] as UISprite;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Sprite_Troop4_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "Sprite_Troop5":
                    if (MonoComponents[i] is UISprite)
                        Sprite_Troop5 = MonoComponents[i] as UISprite;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Sprite_Troop5_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "SSprite_BackGround":
                    SSprite_BackGround = MonoComponents[i] as UISlicedSprite;
                    break;
                case "Sprite_BG_Delegate":
                    Sprite_BG_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "Sprite_TroopIcon1":
                    Sprite_TroopIcon1 = MonoComponents[i] as UISprite;
                    break;
                case "Sprite_TroopIcon2":
                    Sprite_TroopIcon2 = MonoComponents[i] as UISprite;
                    break;
                case "Sprite_TroopIcon3":
                    Sprite_TroopIcon3 = MonoComponents[i] as UISprite;
                    break;
                case "Sprite_TroopIcon4":
                    Sprite_TroopIcon4 = MonoComponents[i] as UISprite;
                    break;
                case "Sprite_TroopIcon5":
                    Sprite_TroopIcon5 = MonoComponents[i] as UISprite;
                    break;
                case "Lbl_TimeBar":
                    Lbl_TimeBar = MonoComponents[i] as UILabel;
                    break;
                case "Btn_Info":
                    if (MonoComponents[i] is UIButton)
                        Btn_Info = MonoComponents[i] as UIButton;
                    else if (MonoComponents[i] is UIButtonSound)
                        Btn_Info_Sound = MonoComponents[i] as UIButtonSound;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Btn_Info_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "Lbl_Level":
                    Lbl_Level = MonoComponents[i] as UILabel;
                    break;
                case "Lbl_Name":
                    Lbl_Name = MonoComponents[i] as UILabel;
                    break;
                case "SSprite_Btn_Info_BG":
                    SSprite_Btn_Info_BG = MonoComponents[i] as UISlicedSprite;
                    break;
                case "Btn_Finish":
                    if (MonoComponents[i] is UIButton)
                        Btn_Finish = MonoComponents[i] as UIButton;
                    else if (MonoComponents[i] is UIButtonSound)
                        Btn_Finish_Sound = MonoComponents[i] as UIButtonSound;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Btn_Finish_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "Lbl_Money":
                    Lbl_Money = MonoComponents[i] as UILabel;
                    break;
                case "Btn_Finish_Buff":
                    Btn_Finish_Buff = MonoComponents[i] as UISlider;
                    break;
                case "Sprite_Btn_Finish_Buff_BG":
                    Sprite_Btn_Finish_Buff_BG = MonoComponents[i] as UISprite;
                    break;
                case "Lbl_Btn_Finish_Buff":
                    Lbl_Btn_Finish_Buff = MonoComponents[i] as UILabel;
                    break;
                case "Btn_Cancel":
                    if (MonoComponents[i] is UIButton)
                        Btn_Cancel = MonoComponents[i] as UIButton;
                    else if (MonoComponents[i] is UIButtonSound)
                        Btn_Cancel_Sound = MonoComponents[i] as UIButtonSound;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Btn_Cancel_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "Lbl_Timer":
                    Lbl_Timer = MonoComponents[i] as UILabel;
                    break;
                case "Lbl_Get":
                    Lbl_Get = MonoComponents[i] as UILabel;
                    break;
                case "SSprite_Timer_BG":
                    SSprite_Timer_BG = MonoComponents[i] as UISlicedSprite;
                    break;
                case "SSprite_Btn_B_BG":
                    SSprite_Btn_B_BG = MonoComponents[i] as UISlicedSprite;
                    break;
                case "SSprite_Btn_T_BG":
                    SSprite_Btn_T_BG = MonoComponents[i] as UISlicedSprite;
                    break;
                case "Btn_B":
                    if (MonoComponents[i] is UIButton)
                        Btn_B = MonoComponents[i] as UIButton;
                    else if (MonoComponents[i] is UIButtonSound)
                        Btn_B_Sound = MonoComponents[i] as UIButtonSound;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Btn_B_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "Lbl_Count":
                    Lbl_Count = MonoComponents[i] as UILabel;
                    break;
                case "Lbl_DecTime":
                    // These are two independent ifs rather than an else-if. AddEvent hooks
                    // DecTimeShowUpEnd on this panel's object, so the label hides itself when the
                    // animation finishes.
                    if (MonoComponents[i] is mAnimation)
                    {
                        Lbl_DecTime_Ani = MonoComponents[i] as mAnimation;
                        Lbl_DecTime_Ani.AddEvent(this.gameObject, "DecTimeShowUpEnd");
                    }
                    if (MonoComponents[i] is UILabel)
                        Lbl_DecTime = MonoComponents[i] as UILabel;
                    break;
                case "SSprite_Btn_I_BG_2":
                    SSprite_Btn_I_BG_2 = MonoComponents[i] as UISlicedSprite;
                    break;
                case "Btn_Item":
                    if (MonoComponents[i] is UIButton)
                        Btn_Item = MonoComponents[i] as UIButton;
                    else if (MonoComponents[i] is UIButtonSound)
                        Btn_Item_Sound = MonoComponents[i] as UIButtonSound;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Btn_Item_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "Btn_DSkill":
                    if (MonoComponents[i] is UIButton)
                        Btn_DSkill = MonoComponents[i] as UIButton;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Btn_DSkillDelegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "Sprite_DSkillIcon":
                    Sprite_DSkillIcon = MonoComponents[i] as UISprite;
                    break;
                case "Btn_General":
                    if (MonoComponents[i] is UIButton)
                        Btn_General = MonoComponents[i] as UIButton;
                    else if (MonoComponents[i] is UIButtonDelegate)
                        Btn_General_Delegate = MonoComponents[i] as UIButtonDelegate;
                    break;
                case "Lbl_ChoseGeneral":
                    Lbl_ChoseGeneral = MonoComponents[i] as UILabel;
                    break;
                case "SSprite_General_BG":
                    SSprite_General_BG = MonoComponents[i] as UISlicedSprite;
                    break;
                case "SSprite_Generel":
                    SSprite_Generel = MonoComponents[i] as UISlicedSprite;
                    break;
                case "Sprite_General_Ribbon":
                    Sprite_General_Ribbon = MonoComponents[i] as UISprite;
                    break;
                case "SSprite_General_Class":
                    SSprite_General_Class = MonoComponents[i] as UISlicedSprite;
                    break;
                case "SSprite_General_Mark":
                    SSprite_General_Mark = MonoComponents[i] as UISlicedSprite;
                    break;

                // Objects whose names are not listed here are ignored, whatever components they
                // hold.
                default:
                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Linking has to finish before Init, because Init dereferences many of the linked fields and
    /// assigns their click handlers.
    /// </summary>
    public void Awake()
    {
        //取得元件
        StartComponentLinks();
        Init();
    }

    /// <summary>
    /// Initialization
    /// </summary>
    public void Init()
    {
        // Forces unit scale and the default x and y, while the current z depth is kept.
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(DefaultPosX, DefaultPosY, transform.localPosition.z);

        //初始化輔助結構
        TroopAssign = new RTroopAssign[5];
        // RTroopAssign is a struct, so these assignments write straight into the array elements.
        // The array has five slots, matching the five troop widgets.
        TroopAssign[0].Sprite = Sprite_Troop1;
        TroopAssign[1].Sprite = Sprite_Troop2;
        TroopAssign[2].Sprite = Sprite_Troop3;
        TroopAssign[3].Sprite = Sprite_Troop4;
        TroopAssign[4].Sprite = Sprite_Troop5;
        TroopAssign[0].Icon = Sprite_TroopIcon1;
        TroopAssign[1].Icon = Sprite_TroopIcon2;
        TroopAssign[2].Icon = Sprite_TroopIcon3;
        TroopAssign[3].Icon = Sprite_TroopIcon4;
        TroopAssign[4].Icon = Sprite_TroopIcon5;
        for (int i = 0; i < TroopAssign.Length; ++i)
        {
            // Each slot receives the Sprite_BG_Delegate object with Tag 0, so every pass of the
            // loop writes the same handler and tag onto that one delegate. TroopAssign_Click reads
            // Tag as the slot index.
            TroopAssign[i].Delegate = Sprite_BG_Delegate;
            TroopAssign[i].Delegate.OnClick_Event = TroopAssign_Click;
            TroopAssign[i].Delegate.Tag = 0;
        }

        // GOTroopAssign and Buttons are taken from the parents of the first troop sprite and the
        // info button, so hiding either object hides its whole group.
        GOTroopAssign = Sprite_Troop1.transform.parent.gameObject;
        Buttons = Btn_Info.transform.parent.gameObject;

        //Signal:UpgradeClick
        Btn_L_Delegate.OnClick_Event = UpgradeClick;

        //Signal:HPPlusClick
        Btn_R_Delegate.OnClick_Event = HPPlusClick;

        //Signal:BuffClick
        Btn_B_Delegate.OnClick_Event = BuffClick;

        //Signal:InfoClick
        Btn_Info_Delegate.OnClick_Event = InfoClick;

        //UpgradeSpeedClick
        Btn_Finish_Delegate.OnClick_Event = UpgradeSpeedClick;

        Btn_Cancel_Delegate.OnClick_Event = OnUpgradeCancelClick;

        //ItemClick
        Btn_Item_Delegate.OnClick_Event = ItemClick;

        //FireClick
        Btn_DSkillDelegate.OnClick_Event = DSkillClick;

        Btn_General_Delegate.OnClick_Event = OnClick_General;

        // The HP-plus and buff buttons start hidden; HintBuilding decides later whether to show
        // them.
        Btn_R.gameObject.SetActive( false );
        Btn_B.gameObject.SetActive( false );

        // Saved so that RefreshBuffUI can put the buff background back in place when the building
        // has no buff.
        BuffOrinPos = SSprite_Btn_T_BG.cachedTransform.localPosition;
        // The label shows item 9's Parm3 as minutes taken off; for example, a Parm3 of 30 gives
        // "-30m". ItemClick subtracts the same number of minutes from the end time.
        Lbl_DecTime.text = string.Format( "-{0}m", Main.TableManager.GetItemData( 9 ).Parm3 );

        Lbl_Name.text = string.Empty;

        // Captured here, before RefreshGeneralBtn ever moves the portrait, so the position without
        // the offset is preserved.
        DEFAULT_GENERAL_ICON_LOCALPOS = SSprite_Generel.cachedTransform.localPosition;

        GlobalFunction.SetSprite( Sprite_DSkillIcon, "GS_014", string.Empty );
    }

    #region Update Part

    //資源狀態列與Buff狀態列的更新時間
    private float _UpdateTime, _BuffUpdateTime;

    /// <summary>
    /// Upgrade timing in seconds: the total, the part still remaining and the part already passed.
    /// Update and ItemClick keep these so they can redraw the bar.
    /// </summary>
    private int LvUpTotalSecond, LvUpNeedSecond, LvUpPassSecond;

    /// <summary>
    /// Seconds left on the buff, as last computed by RefreshBuffUI.
    /// </summary>
    private int BuffOwnerSecond;
    private Vector3 BuffOrinPos;

    //重繪
    public void Update()
    {
        // The upgrade display refreshes only while an upgrade record is known, and _UpdateTime
        // limits it to once per second of game time. The early return below also skips the buff
        // refresh for that frame.
        if (LvUpIndex >= 0)
        {
            if (_UpdateTime > Time.time) return;
            _UpdateTime = Time.time + 1;
            // Remaining seconds run from server time to the record's end time. Passed seconds are
            // clamped at zero, so a remaining time longer than the total shows an empty bar.
            LvUpNeedSecond = GlobalFunction.DateTimeToTimeGapSecond( GlobalFunction.ServerDateTime, Main.SaveData.Build_LvUpS[ LvUpIndex ].EndTime );
            LvUpPassSecond = Mathf.Max( LvUpTotalSecond - LvUpNeedSecond, 0 );
            int num = GlobalFunction.SecondToMoney( LvUpNeedSecond );
            ushort idx;
            // An active FLASH_BUILDING event scales the gold price and rounds it up. For example,
            // a price of 7 with a factor of 0.5 gives 3.5, which is shown as 4.
            if ( GlobalFunction.CheckHaveEvent( EVENT_TYPE.FLASH_BUILDING, out idx ) )
                num = (int)Math.Ceiling( num * Main.Event_Info[ (int)EVENT_TYPE.FLASH_BUILDING ].Discount[ idx ] );
            Lbl_Money.text = string.Format( "{0}", num );

            // Red marks a price that the player's gold cannot cover. This matches the check
            // UpgradeSpeedClick makes before it spends any gold.
            if ( Main.SaveData.Gold < num )
                Lbl_Money.color = Color.red;
            else
                Lbl_Money.color = Color.white;

            Lbl_TimeBar.text = string.Format( "時間:{0}", GlobalFunction.SecondToTimeString( LvUpNeedSecond ) );
            // For example, a total of 3600 seconds with 900 remaining gives 2700 passed and a bar
            // at 0.75.
            PBar_Timer.sliderValue = (float)LvUpPassSecond / (float)LvUpTotalSecond;
        }

        // The buff timer has its own once-per-second limit, separate from the one for the upgrade
        // display.
        if ( BuffIndex < 0 ) return;
        if ( _BuffUpdateTime > Time.time ) return;
        _BuffUpdateTime = Time.time + 1;
        RefreshBuffUI();
    }

    /// <summary>
    /// 開起動畫
    /// </summary>
    public override void Open()
    {
        // The panel opens with no pending troop change, so SendSetTroop sends nothing until a slot
        // is edited again.
        base.Open();

        TroopChange = false;
    }
    /// <summary>
    /// Behaves like the parameterless Open, but plays the opening through the given animation
    /// player.
    /// </summary>
    public override void Open( UIButtonPlayAnimation AniPlayer )
    {
        base.Open( AniPlayer );

        TroopChange = false;
    }

    /// <summary>
    /// 關閉動畫
    /// </summary>
    public override void Close()
    {
        base.Close();

        // Closing also hides the recycle button on the end-building panel.
        if ( Main.UIManager.UIEndBuilding != null )
        {
            Main.UIManager.UIEndBuilding.CloseRecycleButton();
        }
        //因為訊息不同步，關閉時讓主介面消失了需要做一些補正，這個控制也會影響到
        //HideButton中DoMove_End的呼叫，也就是關閉時Focued移動的顯示時間
        if ( UI_MenuList.Style == (int)UI_MenuList.StyleSet.Select )
        {
            // When the menu list was in Select style, closing sets it to Cancel_Select in Build
            // status and to Default otherwise. If the list is open, DoMove moves it back, and a
            // pending tutorial step is finished.
            if ( Main.GameStatus == EGameStatus.Build )
                UI_MenuList.SetUIStyle( (int)UI_MenuList.StyleSet.Cancel_Select );
            else
                UI_MenuList.SetUIStyle( (int)UI_MenuList.StyleSet.Default );

            //==補歸位動作==
            if ( Main.UIManager.UIMenuList != null && Main.UIManager.UIMenuList.Opened )
            {
                Main.UIManager.UIMenuList.DoMove();
            }

            //新手教學的補正動作
            if ( Main.BeginerManager.BeginerCheck( 29 ) )
                Main.BeginerManager.BeginerFinish( 0 );
        }
        else if ( UI_MenuList.Style == (int)UI_MenuList.StyleSet.GM_TroopSet )
        {
            // The GM_TroopSet style is restored the same way as Select, but it checks a different
            // tutorial step.
            if ( Main.GameStatus == EGameStatus.Build )
                UI_MenuList.SetUIStyle( (int)UI_MenuList.StyleSet.Cancel_Select );
            else
                UI_MenuList.SetUIStyle( (int)UI_MenuList.StyleSet.Default );

            //==補歸位動作==
            if ( Main.UIManager.UIMenuList != null && Main.UIManager.UIMenuList.Opened )
            {
                Main.UIManager.UIMenuList.DoMove();
            }

            if ( Main.UIManager.UIGeneralDefend != null && Main.UIManager.UIGeneralDefend.Opened )
            {
                // In GM_TroopSet style, an open general-defend panel is also backed out, as if its
                // back button had been clicked.
                Main.UIManager.UIGeneralDefend.OnClick_Back( Main.UIManager.UIGeneralDefend.Back_Btn_UIButtonDelegate, null );
            }

            //新手教學的補正動作
            if ( Main.BeginerManager.BeginerCheck( 127 ) )
                Main.BeginerManager.BeginerFinish( 0 );
        }
        // Troop changes made while the panel was open are sent here; both Close overloads end with
        // this call.
        SendSetTroop();
    }
    public override void Close( UIButtonPlayAnimation AniPlayer )
    {
        // During ReStartGame the plain base Close replaces the animated one; the rest of the
        // method matches the parameterless Close.
        if ( Main.GameStatus == EGameStatus.ReStartGame )
            base.Close();
        else
            base.Close( AniPlayer );

        if ( Main.UIManager.UIEndBuilding != null )
        {
            Main.UIManager.UIEndBuilding.CloseRecycleButton();
        }
        //因為訊息不同步，關閉時讓主介面消失了需要做一些補正，這個控制也會影響到
        //HideButton中DoMove_End的呼叫，也就是關閉時Focued移動的顯示時間
        if ( UI_MenuList.Style == (int)UI_MenuList.StyleSet.Select )
        {
            if ( Main.GameStatus == EGameStatus.Build )
                UI_MenuList.SetUIStyle( (int)UI_MenuList.StyleSet.Cancel_Select );
            else
                UI_MenuList.SetUIStyle( (int)UI_MenuList.StyleSet.Default );

            //==補歸位動作==
            if ( Main.UIManager.UIMenuList != null && Main.UIManager.UIMenuList.Opened )
            {
                Main.UIManager.UIMenuList.DoMove();
            }

            //新手教學的補正動作
            if ( Main.BeginerManager.BeginerCheck( 29 ) )
                Main.BeginerManager.BeginerFinish( 0 );
        }
        else if ( UI_MenuList.Style == (int)UI_MenuList.StyleSet.GM_TroopSet )
        {
            if ( Main.GameStatus == EGameStatus.Build )
                UI_MenuList.SetUIStyle( (int)UI_MenuList.StyleSet.Cancel_Select );
            else
                UI_MenuList.SetUIStyle( (int)UI_MenuList.StyleSet.Default );

            //==補歸位動作==
            if ( Main.UIManager.UIMenuList != null && Main.UIManager.UIMenuList.Opened )
            {
                Main.UIManager.UIMenuList.DoMove();
            }

            if ( Main.UIManager.UIGeneralDefend != null && Main.UIManager.UIGeneralDefend.Opened )
            {
                Main.UIManager.UIGeneralDefend.OnClick_Back( Main.UIManager.UIGeneralDefend.Back_Btn_UIButtonDelegate, null );
            }

            //新手教學的補正動作
            if ( Main.BeginerManager.BeginerCheck( 127 ) )
                Main.BeginerManager.BeginerFinish( 0 );
        }
        SendSetTroop();
    }


    /// <summary>
    /// Rebuilds the panel for the same building, after local data such as troops or upgrade records
    /// has changed.
    /// </summary>
    public void ReFlash()
    {
        HintBuilding( currentUnitID );
    }

    /// <summary>
    /// 重新整理部將按鈕
    /// </summary>
    private void RefreshGeneralBtn()
    {
        // With a defending general set, this shows the general's portrait, class icon, ribbon and
        // name colors. Otherwise it shows a placeholder sprite and hides the extra widgets.
        RDBGeneralSpace g = Main.SaveData.GeneralBag.GetDefGeneral();
        if ( g != null && g.HasGeneral )
        {
            GeneralData gd = Main.TableManager.GetGeneralData( g.GeneralID );

            GlobalFunction.SetActiveCarefully( Lbl_ChoseGeneral.cachedGameObject, true );
            GlobalFunction.SetActiveCarefully( Sprite_General_Ribbon.cachedGameObject, true );
            GlobalFunction.SetActiveCarefully( SSprite_General_Class.cachedGameObject, true );
            GlobalFunction.SetActiveCarefully( SSprite_General_Mark.cachedGameObject, true );

            GlobalFunction.SetupSprite( SSprite_Generel, gd.NpcID,
                new GetSpriteNameByID( GlobalFunction.GetUnitPicName ) );

            // Classes 3 and 4 share one icon. Any class value not listed leaves the previous icon
            // in place.
            switch ( gd.GeneralClass )
            {
                case 1:
                    GlobalFunction.SetSprite( SSprite_General_Class, "ICON_027", string.Empty );
                    break;
                case 2:
                    GlobalFunction.SetSprite( SSprite_General_Class, "ICON_026", string.Empty );
                    break;
                case 3:
                case 4:
                    GlobalFunction.SetSprite( SSprite_General_Class, "ICON_025", string.Empty );
                    break;
                case 5:
                    GlobalFunction.SetSprite( SSprite_General_Class, "ICON_008", string.Empty );
                    break;
            }

            // The color tables are indexed by class minus one, so class 1 reads entry 0; this
            // requires a class of at least 1.
            SSprite_General_Mark.color = UI_GeneralDefend.FlowerColor[ gd.GeneralClass - 1 ];
            Sprite_General_Ribbon.color = UI_GeneralDefend.NameBGColor[ gd.GeneralClass - 1 ];
            Lbl_ChoseGeneral.color = UI_GeneralDefend.NameColor[ gd.GeneralClass - 1 ];
            Lbl_ChoseGeneral.effectColor = UI_GeneralDefend.NameEffectColor[ gd.GeneralClass - 1 ];
            Lbl_ChoseGeneral.text = gd.Name;
            SSprite_Generel.cachedTransform.localPosition = DEFAULT_GENERAL_ICON_LOCALPOS;
        }
        else
        {
            GlobalFunction.SetSprite( SSprite_Generel, "AC009", string.Empty );

            GlobalFunction.SetActiveCarefully( Lbl_ChoseGeneral.cachedGameObject, false );
            GlobalFunction.SetActiveCarefully( Sprite_General_Ribbon.cachedGameObject, false );
            GlobalFunction.SetActiveCarefully( SSprite_General_Class.cachedGameObject, false );
            GlobalFunction.SetActiveCarefully( SSprite_General_Mark.cachedGameObject, false );

            // Without a general, the placeholder is shifted by DIFF_GENERAL_ICON_LOCALPOS, which
            // moves it 10 units down.
            SSprite_Generel.cachedTransform.localPosition = DEFAULT_GENERAL_ICON_LOCALPOS + DIFF_GENERAL_ICON_LOCALPOS;
        }
    }

    /// <summary>
    /// Shows a running countdown, an ended state or the no-buff state, based on BuffIndex and the
    /// two end times in the save record.
    /// </summary>
    private void RefreshBuffUI()
    {
        if ( BuffIndex >= 0 )
        {
            bool isEnd = false;
            // The N end time is checked first, and the V end time is used only when N is not
            // positive. When neither is positive, isEnd stays false and the timer shows the last
            // value held in BuffOwnerSecond.
            if ( Main.SaveData.Build_BuffS[ BuffIndex ]._N_Buff_EndTime > 0 )
            {
                //如果已經結束了，把倒數計時器移除
                if ( GlobalFunction.ServerDateTime > Main.SaveData.Build_BuffS[ BuffIndex ].N_Buff_EndTime )
                    isEnd = true;
                //否則執行該做的事
                else BuffOwnerSecond = GlobalFunction.DateTimeToTimeGapSecond( GlobalFunction.ServerDateTime, Main.SaveData.Build_BuffS[ BuffIndex ].N_Buff_EndTime );
            }
            else if ( Main.SaveData.Build_BuffS[ BuffIndex ]._V_Buff_EndTime > 0 )
            {
                //如果已經結束了，把倒數計時器移除
                if ( GlobalFunction.ServerDateTime > Main.SaveData.Build_BuffS[ BuffIndex ].V_Buff_EndTime )
                    isEnd = true;
                //否則執行該做的事
                else BuffOwnerSecond = GlobalFunction.DateTimeToTimeGapSecond( GlobalFunction.ServerDateTime, Main.SaveData.Build_BuffS[ BuffIndex ].V_Buff_EndTime );
            }

            if ( isEnd )
            {
                // For an ended buff, the button art depends on the building's ArmyType, with 15
                // and 14 each getting their own sprite. The guards return before any widget
                // changes when the unit has no serial or its index is out of range.
                BuildEditUnit BE = Main.SceneManager.GetBattleUnit( currentUnitID ) as BuildEditUnit;
                if ( BE.serial == 0 ) return;
                if ( BE.ServerIndex < 0 ) return;
                if ( BE.ServerIndex > Main.SaveData.Map.BuildS.Length ) return;
                DataInfo bd = BE.TableData;
                if ( bd.ArmyType == 15 ) //食物BUFF
                {
                    GlobalFunction.SetSprite( SSprite_Btn_T_BG, "SALE007", string.Empty );
                }
                else if ( BE.TableData.ArmyType == 14 )
                {
                    GlobalFunction.SetSprite( SSprite_Btn_T_BG, "SALE010", string.Empty );
                }

                // Moved to the local origin with a z of -1; the saved BuffOrinPos is restored only
                // by the no-buff branch.
                SSprite_Btn_T_BG.cachedTransform.localPosition = -Vector3.forward;

                Lbl_Timer.text = string.Empty;
                Lbl_Timer.gameObject.SetActive( false );
                SSprite_Timer_BG.gameObject.SetActive( false );
                Lbl_Get.gameObject.SetActive( true );
            }
            else
            {
                // While the buff is running, the remaining seconds are formatted by
                // SecondToTimeString2 and shown over a visible background.
                Lbl_Timer.text = GlobalFunction.SecondToTimeString2( BuffOwnerSecond );
                Lbl_Timer.gameObject.SetActive( true );
                SSprite_Timer_BG.gameObject.SetActive( true );
                Lbl_Get.gameObject.SetActive( false );
            }
        }
        else
        {
            GlobalFunction.SetSprite( SSprite_Btn_T_BG, "BTN_029_1", string.Empty );

            // Without a buff, the default button sprite and its original position come back and
            // all timer widgets are hidden.
            SSprite_Btn_T_BG.cachedTransform.localPosition = BuffOrinPos;

            Lbl_Timer.gameObject.SetActive( false );
            SSprite_Timer_BG.gameObject.SetActive( false );
            Lbl_Get.gameObject.SetActive( false );
        }
    }
    #endregion

    /// <summary>
    /// 戍守隊伍設置
    /// </summary>
    public void SendSetTroop()
    {
        // Runs only when a slot edit has set TroopChange. The flag is cleared first, so a send
        // rejected by the checks below is not retried on the next call.
        if ( TroopChange )
        {
            TroopChange = false;
            // The unit must exist, have a serial, point to a valid BuildS index, and that record's
            // Serial must match. These checks keep troops from being written into another
            // building's record.
            BuildEditUnit BE = Main.SceneManager.GetBattleUnit( currentUnitID ) as BuildEditUnit;
            if ( BE == null ) return;
            if ( BE.serial == 0 ) return;
            if ( BE.ServerIndex < 0 || BE.ServerIndex >= Main.SaveData.Map.BuildS.Length ) return;
            if ( BE.serial != Main.SaveData.Map.BuildS[ BE.ServerIndex ].Serial ) return;

            int i;
            // A filled slot at or beyond the building's TroopNumOfBuild stops the whole send. For
            // example, with 3 allowed slots, a troop in slot 3 aborts it.
            for ( i = 0; i < 5; i++ )
            {
                if ( BE.troopInside[ i ] == 0 ) continue;
                //超過的隊伍數會在動建築時卡到
                if ( i >= BE.TableData.TroopNumOfBuild ) return;
            }

            bool IsTroopDiff = false;

            // Compares each of the five saved troop IDs with the local slots; only slots that
            // differ are touched.
            for ( i = 0; i < 5; i++ )
            {
                if ( Main.SaveData.Map.BuildS[ BE.ServerIndex ].TroopIDS[ i ] != BE.troopInside[ i ] )
                {
                    IsTroopDiff = true;

                    //數量改變若在遊戲中也需要做改變
                    byte chkID = Main.SaveData.Map.BuildS[ BE.ServerIndex ].TroopIDS[ i ];
                    // In Main status the live defenders are updated as well. The first NPC with
                    // the old troop ID and this building's serial is removed, then a defender for
                    // the new troop is added at slot i. Cpy_Build is only read, for its serial and
                    // table ID.
                    if ( Main.GameStatus == EGameStatus.Main )
                    {
                        RDBBuild Cpy_Build = Main.SaveData.Map.BuildS[ BE.ServerIndex ].Clone();
                        //拆掉舊的
                        if ( chkID != 0 )
                        {
                            foreach ( KeyValuePair<int, BattleUnit> pair in Main.SceneManager.DefancerList )
                            {
                                if ( pair.Value is NPCUnit )
                                {
                                    NPCUnit nu = pair.Value as NPCUnit;
                                    if ( nu.Data.ID == chkID &&
                                        nu.BuildSerial == Cpy_Build.Serial )
                                    {
                                        Main.SceneManager.RemoveNPCUnit( nu.UnitID );
                                        break;
                                    }
                                }
                            }
                        }
                        //生成新的
                        if ( BE.troopInside[ i ] != 0 )
                        {
                            DataInfo BuildData = Main.TableManager.GetDataInfo( Cpy_Build.ID );
                            Main.SceneManager.AddNPCUnit_Def(
                                BuildData, Cpy_Build, BE.troopInside[ i ], i );
                        }
                    }
                }
            }

            if ( IsTroopDiff )
            {
                // One message carries all five slots. After sending, the local slots are copied
                // into the saved record, so the next comparison finds no difference, and the
                // building's appearance is refreshed.
                RNet_BuildTroopSet npc = new RNet_BuildTroopSet( BE.troopInside );
                Main.NetManage.SendMsg_005_005( BE.ServerIndex, BE.serial, ref npc, false, 0 );
                BE.troopInside.CopyTo( Main.SaveData.Map.BuildS[ BE.ServerIndex ].TroopIDS, 0 );

                BE.UpdateOutWard();
            }
        }
    }

    /// <summary>
    /// 道路提示
    /// </summary>
    /// <param name="UnitID"></param>
    public void HintRoad( int UnitID )
    {
        // Only terrain units that are TerrainEditUnit are accepted. This panel is not opened; only
        // the end-building panel opens, with a road recycle callback.
        TerrainUnit temp = null;
        if ( !Main.SceneManager.TerrainUnitList.TryGetValue( UnitID, out temp ) )
            return;
        TerrainEditUnit BE = temp as TerrainEditUnit;
        if ( BE == null )
            return;
        currentUnitID = UnitID;
        Main.UIManager.ShowGameUI( (int)UI_NUM.UI_END_BUILDING, true, false );
        Main.UIManager.UIEndBuilding.OpenRecycleButton( RecycleRoadClick );
    }

    /// <summary>
    /// 編輯建築物中提示，尚未成立
    /// </summary>
    /// <param name="UnitID"></param>
    public void HintEditBuilding( int UnitID )
    {
        // Places the button row at y 55 and fills in level 1 and the table name. Here UnitID is
        // used as a table ID byte, not as a scene unit.
        Buttons.transform.localPosition = new Vector3( Buttons.transform.localPosition.x, 55f, Buttons.transform.localPosition.z );
        Lbl_Level.text = string.Format( CONSTSTRING.UI_HINT_LV, 1 );
        Lbl_Name.text = Main.TableManager.GetDataInfo( (byte)UnitID ).ComponentName;
        HashSet<HintSet> HintSets = getHintType( (byte)UnitID );
        // When the detail panel has never been created, showing and then closing it creates the
        // instance, so SetBuildBasicInfo has an object to call.
        if ( Main.UIManager.UILvupDetail == null )
        {
            Main.UIManager.ShowGameUI( (int)UI_NUM.UI_LVUP_DETAIL, false, false );
            Main.UIManager.UILvupDetail.Close();
        }
        Main.UIManager.UILvupDetail.SetBuildBasicInfo( UnitID, HintSets );

        // All action buttons, the troop slots and the progress bar are hidden; only the info group
        // remains visible.
        Btn_L.gameObject.SetActive( false );
        Btn_R.gameObject.SetActive( false );
        Btn_Finish.gameObject.SetActive( false );
        Btn_Cancel.gameObject.SetActive( false );
        Btn_B.gameObject.SetActive( false );
        Btn_Item.gameObject.SetActive( false );
        GOTroopAssign.gameObject.SetActive( false );
        PBar_Timer.gameObject.SetActive( false );
        Btn_DSkill.gameObject.SetActive( false );
        Btn_General.gameObject.SetActive( false );
        if ( Main.UIManager.UIHint != null && !Main.UIManager.UIHint.Opened )
        {
            Main.UIManager.ShowGameUI( (int)UI_NUM.UI_HINT, true, false );
        }
    }

    /// <summary>
    /// 建築物提示
    /// </summary>
    /// <param name="UnitID"></param>
    public void HintBuilding( int UnitID )
    {
        // Both indices are cleared first, so if a lookup below fails, Update stays idle.
        LvUpIndex = -1;
        BuffIndex = -1;

        //移動時換建築小提示要傳送隊伍
        if ( currentUnitID != UnitID )
            SendSetTroop();

        // By this point, pending troops of the previously hinted building have already been sent,
        // because SendSetTroop ran before currentUnitID changes below. Only BuildEditUnit
        // defenders are handled.
        BattleUnit temp = null;
        if ( !Main.SceneManager.DefancerList.TryGetValue( UnitID, out temp ) )
            return;
        BuildEditUnit BE = temp as BuildEditUnit;
        if ( BE == null )
            return;
        // currentUnitID is set only after both lookups succeed, so an unknown ID leaves the
        // previous building as the current one.
        currentUnitID = UnitID;

        //若建築物等級非0
        if ( BE.serial != 0 )
        {
            //拜訪城市狀態
            RDBBuild bu = Main.GameStatus == EGameStatus.VisitCity ? Main.SceneManager.Map.BuildS[ BE.ServerIndex ] : Main.SaveData.Map.BuildS[ BE.ServerIndex ];
            // Buildings with a serial sync their battle data with the stored level and HP plus. In
            // VisitCity the visited map's record is used instead of the player's own.
            BE.UpdateBattleData( bu.LV, bu.HP_Plus );
        }

        Lbl_Level.text = string.Format( CONSTSTRING.UI_HINT_LV, BE.Data.Lv );
        Lbl_Name.text = string.Empty;
        DataInfo ms = BE.TableData;
        HashSet<HintSet> HintSets = getHintType( ms.ID );

        bool iTimer = false;
        bool iTroop = false;

        GlobalFunction.SetActiveCarefully( Btn_DSkill.gameObject, false );
        //等級資訊
        {
            PBar_Timer.gameObject.SetActive( false );
            // Upgrade and buff information is skipped in VisitCity and Build status, so LvUpIndex
            // and BuffIndex stay at -1 there.
            if ( Main.GameStatus != EGameStatus.VisitCity &&
                 Main.GameStatus != EGameStatus.Build )
            {
                LvUpIndex = Main.SaveData.Find_BuildLvUpInfoS( BE.serial );
                if ( LvUpIndex >= 0 )
                {
                    iTimer = true;
                    PBar_Timer.gameObject.SetActive( true );

                    BattleData bd = BE.Data;
                    // The total time is the table minutes for the current level times 60, then
                    // scaled by SHORTEN_TIME. For example, 60 minutes with a factor of 0.7 gives
                    // 3600 and then 2520 seconds, and the badge reads 70%.
                    LvUpTotalSecond = GlobalFunction.GetLvUpMinute( bd.ID, BE.Data.Lv ) * 60;

                    ushort idx;
                    if ( GlobalFunction.CheckHaveEvent( EVENT_TYPE.SHORTEN_TIME, out idx ) )
                    {
                        LvUpTotalSecond = (int)Math.Ceiling( LvUpTotalSecond * Main.Event_Info[ (int)EVENT_TYPE.SHORTEN_TIME ].Discount[ idx ] );
                        int Discout = (int)( 100 * Main.Event_Info[ (int)EVENT_TYPE.SHORTEN_TIME ].Discount[ (int)idx ] );
                        string tDiscout = string.Format( "{0}%", Discout ) + "縮短時間";
                        Lbl_Timer_Buff.text = tDiscout;
                        Slider_Timer_Buff.gameObject.SetActive( true );
                    }
                    else
                        Slider_Timer_Buff.gameObject.SetActive( false );
                    LvUpNeedSecond = GlobalFunction.DateTimeToTimeGapSecond( GlobalFunction.ServerDateTime, Main.SaveData.Build_LvUpS[ LvUpIndex ].EndTime );
                    LvUpPassSecond = Mathf.Max( LvUpTotalSecond - LvUpNeedSecond, 0 );
                    // The price, its color, the time text and the bar use the same formulas as
                    // Update, so the first frame matches the later refreshes.
                    int num = GlobalFunction.SecondToMoney( LvUpNeedSecond );
                    if ( GlobalFunction.CheckHaveEvent( EVENT_TYPE.FLASH_BUILDING, out idx ) )
                        num = (int)Math.Ceiling( num * Main.Event_Info[ (int)EVENT_TYPE.FLASH_BUILDING ].Discount[ idx ] );
                    Lbl_Money.text = string.Format( "{0}", num );

                    Lbl_Money.color = Main.SaveData.Gold >= num ? Color.white : Color.red;

                    Lbl_TimeBar.text = string.Format( "時間:{0}", GlobalFunction.SecondToTimeString( LvUpNeedSecond ) );
                    PBar_Timer.sliderValue = (float)LvUpPassSecond / (float)LvUpTotalSecond;

                    // The count of item 9 owned drives the speed-up button's label and its gray
                    // state at zero. The minus-time label stays hidden until an item is used.
                    int quant = Main.SaveData.ItemS.Quant[ 9 ];
                    Lbl_DecTime_Ani.gameObject.SetActive( false );

                    //加速道具相關
                    Lbl_Count.text = string.Format( "x {0}", quant );
                    SSprite_Btn_I_BG_2.color = quant == 0 ? Color.gray : Color.white;
                }

                // The buff lookup runs even when no upgrade is running; RefreshBuffUI handles the
                // -1 case.
                BuffIndex = Main.SaveData.Find_BuildBuffInfoS( BE.serial );
                RefreshBuffUI();
            }
        }

        // Slots at or beyond TroopNumOfBuild get one frame sprite and the rest get another. A slot
        // shows its icon only when troopInside holds a nonzero ID.
        if ( HintSets.Contains( HintSet.TroopAssign ) )
        {
            iTroop = true;
            GOTroopAssign.SetActive( true );
            // In Build status, the cancel-build button is hidden while troop slots are shown and
            // is shown otherwise.
            if ( Main.GameStatus == EGameStatus.Build &&
                 Main.UIManager.UIEndBuilding != null )
                Main.UIManager.UIEndBuilding.Show_Cancel_Build_Button( false );
            for ( int i = 0; i < TroopAssign.Length; i++ )
            {
                if ( i >= BE.TableData.TroopNumOfBuild )
                {
                    TroopAssign[ i ].Sprite.spriteName = "ICON_045";
                }
                else
                {
                    TroopAssign[ i ].Sprite.spriteName = "ICON_037";
                }
                TroopAssign[ i ].Sprite.MakePixelPerfect();

                if ( BE.troopInside[ i ] != 0 )
                {
                    TroopAssign[ i ].Icon.gameObject.SetActive( true );
                    GlobalFunction.SetupSprite( TroopAssign[ i ].Icon, BE.troopInside[ i ], new GetSpriteNameByID( GlobalFunction.GetUnitPicName ) );
                }
                else
                {
                    TroopAssign[ i ].Icon.gameObject.SetActive( false );
                }
            }

            //Beginner
            if ( Main.BeginerManager.BeginerCheck( 28 ) )
                Main.BeginerManager.BeginerDo( 28, false );
        }
        else
        {
            GOTroopAssign.SetActive( false );
            if ( Main.GameStatus == EGameStatus.Build &&
                 Main.UIManager.UIEndBuilding != null )
                Main.UIManager.UIEndBuilding.Show_Cancel_Build_Button( true );
        }
        // The vertical layout depends on the troop row and the timer: both give y 148, timer only
        // gives 83, troops only gives 111, and neither gives 45. The progress bar sits at 90 with
        // troops and at 25 without.
        Buttons.transform.localPosition = new Vector3( Buttons.transform.localPosition.x, 45f, Buttons.transform.localPosition.z );
        if ( iTroop )
        {
            PBar_Timer.transform.localPosition = new Vector3( PBar_Timer.transform.localPosition.x, 90f, PBar_Timer.transform.localPosition.z );
        }
        else
        {
            PBar_Timer.transform.localPosition = new Vector3( PBar_Timer.transform.localPosition.x, 25f, PBar_Timer.transform.localPosition.z );
        }
        if ( iTimer )
        {
            if ( iTroop )
            {
                Buttons.transform.localPosition = new Vector3( Buttons.transform.localPosition.x, 148f, Buttons.transform.localPosition.z );
            }
            else
            {
                Buttons.transform.localPosition = new Vector3( Buttons.transform.localPosition.x, 83f, Buttons.transform.localPosition.z );
            }
        }
        else
        {
            if ( iTroop )
            {
                Buttons.transform.localPosition = new Vector3( Buttons.transform.localPosition.x, 111f, Buttons.transform.localPosition.z );
            }
            else
            {
                //沒作用
                Buttons.transform.localPosition = new Vector3( Buttons.transform.localPosition.x, 45f, Buttons.transform.localPosition.z );
            }
        }

        // All action buttons are reset to hidden, and the status switch below turns on only those
        // that apply.
        Btn_L.gameObject.SetActive( false );
        Btn_R.gameObject.SetActive( false );
        Btn_Finish.gameObject.SetActive( false );
        Btn_Cancel.gameObject.SetActive( false );
        Btn_B.gameObject.SetActive( false );
        Btn_Item.gameObject.SetActive( false );
        Btn_DSkill.gameObject.SetActive( false );
        Btn_General.gameObject.SetActive( false );

        RefreshGeneralBtn();

        switch ( Main.GameStatus )
        {
            // In Main status with no upgrade running, the panel offers skill, general, upgrade,
            // buff and HP-plus buttons depending on building type. With an upgrade running, it
            // offers finish, cancel and item buttons instead.
            case EGameStatus.Main:
                if ( LvUpIndex < 0 )
                {
                    if ( HintSets.Contains( HintSet.Dragon ) )
                    {
                        Btn_DSkill.gameObject.SetActive( true );
                    }

                    if ( HintSets.Contains( HintSet.MaxResource ) )
                    {
                        Btn_General.gameObject.SetActive( true );
                    }

                    //ReadyToLVUp
                    if ( GlobalFunction.CheckCanLVUp( (byte)BE.Data.ID, BE.Data.Lv ) )
                    {
                        // Tutorial steps are driven here only while step 99 is pending; step 8 or
                        // step 20 then runs, depending on the tutorial state.
                        NpcLevelTableData mu = Main.TableManager.GetNpcLevelTableData( BE.Data.ID, GlobalFunction.Int_To_Byte( BE.Data.Lv + 1 ) );
                        if ( Main.BeginerManager.BeginerCheck( 99 ) )
                        {
                            if ( Main.BeginerManager.BeginerCheck( 8, mu.dragonLv ) )
                            {
                                Main.BeginerManager.BeginerDo( 8, true );
                            }
                            else if ( Main.BeginerManager.IsLock && //鎖定中
                                Main.BeginerManager.NowDoStep == 19 ) //第一次探險時
                            {
                                Main.BeginerManager.BeginerDo( 20, true );
                            }
                        }
                    }
                    {
                        // The upgrade button ends up visible exactly when CheckCanLVUp passes for
                        // the current level.
                        Btn_L.gameObject.SetActive( true );
                        if ( !GlobalFunction.CheckCanLVUp( (byte)BE.Data.ID, BE.Data.Lv ) )
                            Btn_L.gameObject.SetActive( false );

                        ushort idx;
                        if ( GlobalFunction.CheckHaveEvent( EVENT_TYPE.BUILDING_DISCOUNT, out idx ) )
                        {
                            // The badge shows one minus the event factor as a percent; for
                            // example, a factor of 0.8 reads as 20%.
                            int Discout = (int)( ( 1 - Main.Event_Info[ (int)EVENT_TYPE.BUILDING_DISCOUNT ].Discount[ idx ] ) * 100 );
                            string tDiscout = string.Format( "{0}%", Discout ) + "折扣";
                            Lbl_Btn_L_Buff.text = tDiscout;
                            Btn_L_Buff.gameObject.SetActive( true );
                        }
                        else
                            Btn_L_Buff.gameObject.SetActive( false );

                        // The buff button appears only for ArmyType 15 or 14 above level 1, and
                        // reaching it can advance tutorial step 50.
                        Btn_B.gameObject.SetActive( false );
                        //需求:Buff由住所或倉庫提供
                        if ( ms.ArmyType == 15 ||
                             ms.ArmyType == 14 )
                        {
                            if ( BE.Data.Lv > 1 )
                            {
                                Btn_B.gameObject.SetActive( true );
                                //Beginner Finish
                                if ( Main.BeginerManager.BeginerCheck( 50 ) )
                                    Main.BeginerManager.BeginerDo( 50, false );
                            }
                        }

                        // For buildings with flag 0, the HP-plus button needs a serial, a DrogenLv
                        // of at least 5, and HP_Plus below the maximum. The break statements leave
                        // the whole switch, so the final panel-open step still runs.
                        if ( BE.TableData.GetFlags( 0 ) )
                        {
                            if ( BE.serial == 0 ) break;
                            if ( Main.SaveData.DrogenLv < 5 ) break;

                            RDBBuild Cpy_Build = Main.SaveData.Map.BuildS[ BE.ServerIndex ];
                            int MaxHPPlus = GlobalFunction.GetMaxHPPlus( Cpy_Build.ID, Cpy_Build.LV );
                            Vector3 pos = Btn_B.transform.localPosition;
                            // With Btn_R visible, Btn_B moves to x BTimeroffset1; otherwise it
                            // moves to BTimeroffset2.
                            if ( MaxHPPlus > Cpy_Build.HP_Plus )
                            {
                                Btn_R.gameObject.SetActive( true );
                                Btn_B.transform.localPosition = new Vector3( BTimeroffset1, pos.y, pos.z );
                            }
                            else
                            {
                                Btn_B.transform.localPosition = new Vector3( BTimeroffset2, pos.y, pos.z );
                            }
                        }
                    }
                }
                else
                {
                    // With an upgrade running, the finish-now button is shown, with the same
                    // FLASH_BUILDING discount badge formula as the upgrade button.
                    Btn_Finish.gameObject.SetActive( true );

                    ushort idx;
                    if ( GlobalFunction.CheckHaveEvent( EVENT_TYPE.FLASH_BUILDING, out idx ) )
                    {
                        int Discout = (int)( ( 1 - Main.Event_Info[ (int)EVENT_TYPE.FLASH_BUILDING ].Discount[ idx ] ) * 100 );
                        string tDiscout = string.Format( "{0}%", Discout ) + "折扣";
                        Lbl_Btn_Finish_Buff.text = tDiscout;
                        Btn_Finish_Buff.gameObject.SetActive( true );
                    }
                    else
                        Btn_Finish_Buff.gameObject.SetActive( false );

                    // Cancelling an upgrade is offered only when DrogenLv is 2 or more.
                    if ( Main.SaveData.DrogenLv < 2 )
                        Btn_Cancel.gameObject.SetActive( false );
                    else
                        Btn_Cancel.gameObject.SetActive( true );

                    //Star新手教學接收線-升級
                    if ( Main.BeginerManager.BeginerCheck( 99 ) &&
                        Main.BeginerManager.BeginerCheck( 10 ) )
                    {
                        // Tutorial step 10 runs only when steps 99 and 10 are both pending;
                        // UpgradeSpeedClick later finishes it.
                        Main.BeginerManager.BeginerDo( 10, true );
                    }
                    //End
                    Btn_Item.gameObject.SetActive( Main.BeginerManager.IsFinishBeginer() );
                }
                break;
            case EGameStatus.Build:
                // In Build status the panel shows no action buttons; the end-building panel opens
                // with a recycle callback for this building.
                Main.UIManager.ShowGameUI( (int)UI_NUM.UI_END_BUILDING, true, false );
                Main.UIManager.UIEndBuilding.OpenRecycleButton( RecycleClick );
                break;
        }

        // Opens the hint panel itself if it exists but is currently closed.
        if ( Main.UIManager.UIHint != null && !Main.UIManager.UIHint.Opened )
        {
            Main.UIManager.ShowGameUI( (int)UI_NUM.UI_HINT, true, false );
        }

    }

    public void RecycleClick( object Sender, object e )
    {
        // 按下按鈕的Object
        if ( Sender == null )
            return;
        // Only a UIButtonDelegate sender triggers recycling, and it acts on currentUnitID rather
        // than on anything carried by the sender.
        UIButtonDelegate BtnDel = Sender as UIButtonDelegate;
        if ( BtnDel == null )
            return;
        Main.BuildingManager.RecycleBuilding( currentUnitID );
    }

    //回收
    public void RecycleRoadClick( object Sender, object e )
    {
        // 按下按鈕的Object
        if ( Sender == null )
            return;
        // Same sender check as RecycleClick, but it recycles a road through the building manager.
        UIButtonDelegate BtnDel = Sender as UIButtonDelegate;
        if ( BtnDel == null )
            return;
        Main.BuildingManager.RecycleRoad( currentUnitID );
    }

    /// <summary>
    /// 升級按鈕
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    private void UpgradeClick( object Sender, object e )
    {
        // 按下按鈕的Object
        if ( Sender == null )
            return;
        UIButtonDelegate BtnDel = Sender as UIButtonDelegate;
        if ( BtnDel == null )
            return;
        // Opens the level-up panel for the current building and finishes tutorial step 8.
        Main.UIManager.ShowGameUI( (int)UI_NUM.UI_LVUP_DETAIL, true, false );
        Main.UIManager.UILvupDetail.SetBuildLvUp( currentUnitID );
        Main.BeginerManager.BeginerFinish( 8, 0 );
    }
    /// <summary>
    /// 取消升級按鈕
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    private void OnUpgradeCancelClick( object Sender, object e )
    {
        // 按下按鈕的Object
        if ( Sender == null )
            return;
        UIButtonDelegate BtnDel = Sender as UIButtonDelegate;
        if ( BtnDel == null )
            return;
        // The actual cancel runs in UpgradeCancelClick only after the message box is confirmed.
        GlobalFunction.MessageBox( CONSTSTRING.UI_HINT_CANCELUPGRADE_TITLE,
            CONSTSTRING.UI_HINT_CANCELUPGRADE_CONTENT,
            UpgradeCancelClick );
    }
    private void UpgradeCancelClick()
    {
        // Sends the cancel message, clears the local upgrade record by zeroing Serial, Index and
        // _EndTime, stops the building's timer bubble and redraws. Nothing happens when no record
        // matches the serial.
        BuildEditUnit BE = Main.SceneManager.GetBattleUnit( currentUnitID ) as BuildEditUnit;

        if ( BE.serial != 0 )
        {
            int LvId = Main.SaveData.Find_BuildLvUpInfoS( BE.serial );
            if ( LvId < 0 )
                return;

            Main.NetManage.SendMsg_005_003( BE.ServerIndex, BE.serial );

            Main.SaveData.Build_LvUpS[ LvId ].Serial = 0;
            Main.SaveData.Build_LvUpS[ LvId ].Index = 0;
            Main.SaveData.Build_LvUpS[ LvId ]._EndTime = 0;

            BE.TalkObject.TimeActive = false;
            ReFlash();
        }
    }

    /// <summary>
    /// 立即升級
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    private void UpgradeSpeedClick( object Sender, object e )
    {
        // 按下按鈕的Object
        if ( Sender == null )
            return;
        UIButtonDelegate BtnDel = Sender as UIButtonDelegate;
        if ( BtnDel == null )
            return;
        BuildEditUnit BE = Main.SceneManager.GetBattleUnit( currentUnitID ) as BuildEditUnit;

        // 按下按鈕的Object
        if ( BtnDel == null )
            return;
        // Returns without change when the building has no serial, its index is out of range, no
        // upgrade record exists or the stored ID is zero.
        if ( BE.serial == 0 ) return;
        if ( BE.ServerIndex < 0 ) return;
        if ( BE.ServerIndex >= Main.SaveData.Map.BuildS.Length ) return;

        int LvId = Main.SaveData.Find_BuildLvUpInfoS( BE.serial );
        if ( LvId < 0 ) return;

        RDBBuild bu = Main.SaveData.Map.BuildS[ BE.ServerIndex ];
        if ( bu.ID == 0 ) return;

        // An upgrade whose end time is now or already past is left to the normal completion path.
        if ( Main.SaveData.Build_LvUpS[ LvId ].EndTime.CompareTo( GlobalFunction.ServerDateTime ) <= 0 ) return;

        // The price uses the same remaining-seconds and FLASH_BUILDING formula as Update, so it
        // matches the number shown on the button.
        int NeedSecond = GlobalFunction.DateTimeToTimeGapSecond( GlobalFunction.ServerDateTime, Main.SaveData.Build_LvUpS[ LvId ].EndTime );
        int num = GlobalFunction.SecondToMoney( NeedSecond );
        ushort idx;
        if ( GlobalFunction.CheckHaveEvent( EVENT_TYPE.FLASH_BUILDING, out idx ) )
            num = (int)Math.Ceiling( num * Main.Event_Info[ (int)EVENT_TYPE.FLASH_BUILDING ].Discount[ idx ] );
        // Not enough gold shows a message and changes nothing.
        if ( Main.SaveData.Gold < num )
        {
            GlobalFunction.MessageBox(
                CONSTSTRING.UI_HINT_UPGRADECLICK_009,
                CONSTSTRING.UI_HINT_UPGRADECLICK_006 );
            return;
        }

        // The server message goes first. Then gold, level and the upgrade record are updated
        // locally, the scene applies the upgrade, and the resource UI and this panel are
        // refreshed.
        Main.NetManage.SendMsg_005_004( BE.ServerIndex, BE.serial );

        Main.SaveData.Gold -= num;
        bu.LV++;

        //SaveData資訊更改
        Main.SaveData.Build_LvUpS[ LvId ].Serial = 0;
        Main.SaveData.Build_LvUpS[ LvId ].Index = 0;
        Main.SaveData.Build_LvUpS[ LvId ]._EndTime = 0;

        Main.MainSceneManager.UpGradeBuildSuccess( bu.Serial, BE.ServerIndex, true );
        GlobalFunction.ReFreshMainUI_Resource( true );
        GlobalFunction.RefreshMenulistNewMail();
        ReFlash();

        //Beginner
        if ( Main.BeginerManager.BeginerCheck( 10 ) )
        {
            // The tutorial lock is released before the finish call, so the step can complete;
            // step 21 (build mode) follows, as after an upgrade that ends in time (RcvMsg_005_002).
            Main.BeginerManager.IsLock = false;
            Main.BeginerManager.BeginerFinish( 10 );
            Main.BeginerManager.BeginerDo( 21, true );
        }
    }

    /// <summary>
    /// 騎士訓練
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    private void HPPlusClick( object Sender, object e )
    {
        // 按下按鈕的Object
        if ( Sender == null )
            return;
        UIButtonDelegate BtnDel = Sender as UIButtonDelegate;
        if ( BtnDel == null )
            return;
        // Opens the level-up panel in its HP-plus view for the current building.
        Main.UIManager.ShowGameUI( (int)UI_NUM.UI_LVUP_DETAIL, true, false );
        Main.UIManager.UILvupDetail.SetHPPlus( currentUnitID );
    }

    /// <summary>
    /// 強冷
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BuffClick( object sender, object e )
    {
        // Unlike the other handlers, this one has no sender check. It opens the strengthen panel
        // for the current building and finishes tutorial step 50.
        Main.UIManager.ShowGameUI( (int)UI_NUM.UI_STRENGTHEN, true, false );
        Main.UIManager.UIStrengthen.Setup( currentUnitID );
        if ( Main.BeginerManager.BeginerCheck( 50 ) )
        {
            Main.BeginerManager.BeginerFinish( 50 );
        }
    }

    /// <summary>
    /// 設計資料
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    private void InfoClick( object Sender, object e )
    {
        // 按下按鈕的Object
        if ( Sender == null )
            return;
        UIButtonDelegate BtnDel = Sender as UIButtonDelegate;
        if ( BtnDel == null )
            return;
        // Closing before showing makes the detail panel start fresh each time. VisitCity always
        // gets basic info; elsewhere, a running upgrade selects the upgrade view.
        Main.UIManager.CloseGameUI( (int)UI_NUM.UI_LVUP_DETAIL );
        Main.UIManager.ShowGameUI( (int)UI_NUM.UI_LVUP_DETAIL, true, false );

        if ( Main.GameStatus == EGameStatus.VisitCity )
        {
            Main.UIManager.UILvupDetail.SetBuildInfo( currentUnitID );
            return;
        }

        if ( LvUpIndex < 0 )
        {
            Main.UIManager.UILvupDetail.SetBuildInfo( currentUnitID );
        }
        else
        {
            Main.UIManager.UILvupDetail.SetBuildInfoLvUp( currentUnitID );
        }
    }

    private void DSkillClick( object Sender, object e )
    {
        // 按下按鈕的Object
        if ( Sender == null )
            return;
        UIButtonDelegate BtnDel = Sender as UIButtonDelegate;
        if ( BtnDel == null )
            return;
        // Opens the skill panel; no unit data is passed.
        Main.UIManager.ShowGameUI( (int)UI_NUM.UI_DSKILL, true, false );
    }

    private void OnClick_General( object Sender, object e )
    {
        // 按下按鈕的Object
        if ( Sender == null )
            return;
        UIButtonDelegate BtnDel = Sender as UIButtonDelegate;
        if ( BtnDel == null )
            return;
        // A general must exist and must be assigned to defence; otherwise a message says which of
        // the two is missing.
        if ( !Main.SaveData.GeneralBag.HasAnyGeneral )
        {
            GlobalFunction.MessageBox( CONSTSTRING.UI_HINT_GENERAL_TITLE,
                CONSTSTRING.UI_HINT_GENERAL_NO_ONE );
            return;
        }

        if ( !Main.SaveData.GeneralBag.HasDefGeneral )
        {
            GlobalFunction.MessageBox( CONSTSTRING.UI_HINT_GENERAL_TITLE,
                CONSTSTRING.UI_HINT_GENERAL_NO_DEFEND );
            return;
        }

        // The defend panel reads its starting selection from this static before it is shown.
        UI_GeneralDefend.CurDefIndex = Main.SaveData.GeneralBag.DefGeneral;

        Main.UIManager.ShowGameUI( (int)UI_NUM.UI_GENERAL_DEFEND, true, false );
    }

    private void ItemClick( object Sender, object e )
    {
        // 按下按鈕的Object
        if ( Sender == null )
            return;
        UIButtonDelegate BtnDel = Sender as UIButtonDelegate;
        if ( BtnDel == null )
            return;
        // This needs at least one of item 9 and a running upgrade record for the building's
        // serial; otherwise nothing is sent or spent.
        int quant = Main.SaveData.ItemS.Quant[ 9 ];
        if ( quant < 1 ) return;
        BuildEditUnit BE = Main.SceneManager.GetBattleUnit( currentUnitID ) as BuildEditUnit;
        ushort BuildServerIndex = BE.ServerIndex;
        int TargetSerial = BE.serial;
        int LvId = Main.SaveData.Build_LvUpS.GetIdBySerial( TargetSerial );
        if ( LvId == -1 ) return;

        //Net
        Main.NetManage.SendMsg_005_012( BuildServerIndex, TargetSerial );
        //Local
        Main.SaveData.ItemS.Quant[ 9 ]--;
        // Both the save data count and the local copy drop by one after the server message is
        // sent.
        quant--;

        // Parm3 minutes are negated and added, so with a Parm3 of 30 the end time moves 30 minutes
        // earlier.
        int decmin = Main.TableManager.GetItemData( 9 ).Parm3 * -1;

        Main.SaveData.Build_LvUpS[ LvId ].EndTime = Main.SaveData.Build_LvUpS[ LvId ].EndTime.AddMinutes( decmin );

        BattleData bd = BE.Data;

        // The total time is rebuilt with the same formula as in HintBuilding, so the bar stays
        // consistent.
        LvUpTotalSecond = GlobalFunction.GetLvUpMinute( bd.ID, BE.Data.Lv ) * 60;
        ushort idx;
        if ( GlobalFunction.CheckHaveEvent( EVENT_TYPE.SHORTEN_TIME, out idx ) )
            LvUpTotalSecond = (int)Math.Ceiling( LvUpTotalSecond * Main.Event_Info[ (int)EVENT_TYPE.SHORTEN_TIME ].Discount[ idx ] );

        // Reads the remaining time through LvId, the record found for this building's serial.
        LvUpNeedSecond = GlobalFunction.DateTimeToTimeGapSecond( GlobalFunction.ServerDateTime, Main.SaveData.Build_LvUpS[ LvId ].EndTime );
        LvUpPassSecond = Mathf.Max( LvUpTotalSecond - LvUpNeedSecond, 0 );

        Lbl_TimeBar.text = string.Format( "時間:{0}", GlobalFunction.SecondToTimeString( LvUpNeedSecond ) );
        PBar_Timer.sliderValue = (float)LvUpPassSecond / (float)LvUpTotalSecond;

        // Passes the updated record to the scene manager so the building's own timer display
        // follows the shorter time.
        Main.MainSceneManager.updateWaitLvUpUIPublic( Main.SaveData.Build_LvUpS[ LvId ] );
        SSprite_Btn_I_BG_2.color = quant <= 0 ? Color.gray : Color.white;
        Lbl_Count.text = string.Format( "x {0}", quant );
        // Flashes the bar yellow for 0.2 seconds and plays the minus-time label animation.
        StartCoroutine( BarFlash() );

        // Compare returning less than 1 means the end time is now or earlier, so the scene manager
        // is updated at once to complete the upgrade.
        if ( System.DateTime.Compare( Main.SaveData.Build_LvUpS[ LvId ].EndTime,
            GlobalFunction.ServerDateTime ) < 1 )
            Main.MainSceneManager.Update();
    }

    /// <summary>
    /// Shows the label and starts its animation, then turns the bar foreground yellow and back to
    /// white after 0.2 seconds; DecTimeShowUpEnd hides the label again.
    /// </summary>
    IEnumerator BarFlash()
    {
        Lbl_DecTime_Ani.gameObject.SetActive( true );
        Lbl_DecTime_Ani.Play( "DecTimeShowUp" );
        SSprite_PBar_Timer_FG.color = Color.yellow;
        yield return new WaitForSeconds( 0.2f );
        SSprite_PBar_Timer_FG.color = Color.white;
    }

    /// <summary>
    /// Called through the event registered in StartComponentLinks when the animation ends.
    /// </summary>
    public void DecTimeShowUpEnd()
    {
        Lbl_DecTime_Ani.gameObject.SetActive( false );
    }

    /// <summary>
    /// 根據隊伍屬性設置提示內容
    /// </summary>
    /// <param name="NPC_ID"></param>
    /// <returns></returns>
    public static HashSet<HintSet> getHintType( byte NPC_ID )
    {
        // Maps the table's ArmyType to a new set of hint flags on each call. Types that are not
        // listed get only HP.
        DataInfo ad = Main.TableManager.GetDataInfo( NPC_ID );
        switch ( ad.ArmyType )
        {
            case 11: //LV1建築
                return new HashSet<HintSet>{ HintSet.HP, HintSet.MaxResource };
            case 13: //貯存來源
                return new HashSet<HintSet>{ HintSet.Dragon };
            case 14: //金
                return new HashSet<HintSet>{ HintSet.HP, HintSet.MetalHavast, HintSet.TroopStorage };
            case 15: //食物
                return new HashSet<HintSet>{ HintSet.HP, HintSet.FoodHavast, HintSet.TroopStorage };
            case 17: //英雄住所
                return new HashSet<HintSet>{ HintSet.HP };
            case 18: //軍隊
                return new HashSet<HintSet>{ HintSet.HP, HintSet.Atk, HintSet.ActDis, HintSet.NumOfAct };
            case 19: //兵營
                // Table ID 120 is the only type-19 entry that also gets TroopAssign.
                if ( NPC_ID == 120 ) //德魯伊塔 -特殊屬性
                    return new HashSet<HintSet>{ HintSet.HP, HintSet.TroopAssign, HintSet.Atk, HintSet.PvpGoldRush, HintSet.ActDis, HintSet.NumOfAct };
                return new HashSet<HintSet>{ HintSet.HP, HintSet.Atk, HintSet.PvpGoldRush, HintSet.ActDis, HintSet.NumOfAct };
            case 20: //城牆
                return new HashSet<HintSet>{ HintSet.HP, HintSet.Atk, HintSet.ActDis };
            case 21: //炮塔
                return new HashSet<HintSet>{ HintSet.HP, HintSet.TroopAssign, HintSet.TroopAssault1, HintSet.PvpGoldRush };
            case 22: //第二層炮塔
                return new HashSet<HintSet>{ HintSet.HP, HintSet.TroopAssign, HintSet.TroopAssault2, HintSet.PvpGoldRush };
            case 23: //第三層炮塔
                return new HashSet<HintSet>{ HintSet.HP, HintSet.TroopAssign, HintSet.TroopAssault3, HintSet.PvpGoldRush };
            default:
                return new HashSet<HintSet>{ HintSet.HP };
        }
    }

    private void TroopAssign_Click( object Sender, object e )
    {
        // Troop slots cannot be edited while visiting another city, and new buildings without a
        // serial get an error message.
        if ( Main.GameStatus == EGameStatus.VisitCity ) return;
        // 按下按鈕的Object
        if ( Sender == null )
            return;
        UIButtonDelegate BtnDel = Sender as UIButtonDelegate;
        if ( BtnDel == null )
            return;
        BuildEditUnit BE = Main.SceneManager.GetBattleUnit( currentUnitID ) as BuildEditUnit;

        if ( BE == null ) return;

        if ( BE.serial == 0 )
        {
            GlobalFunction.MessageBox(
                CONSTSTRING.BUILDMODE_TITLE,
                CONSTSTRING.BUILDMODE_ERROR_NEWBUILDTROOP );
            return;
        }
        if ( BE.ServerIndex < 0 || BE.ServerIndex >= Main.SaveData.Map.BuildS.Length ) return;

        // Tag is the slot index; it must be 0 to 4 and below TroopNumOfBuild.
        if ( BtnDel.Tag < 0 || BtnDel.Tag >= 5 ) return;

        //隊伍設置跳到最後時，再有骷髏軍隊的狀態下會卡卡的，所以這邊有修正
        if ( BtnDel.Tag >= BE.TableData.TroopNumOfBuild ) return;

        //跳轉到選單增加一項跳到直排長選單清除
        if ( UI_MenuList.Style == (int)UI_MenuList.StyleSet.Select )
        {
            // In Select style, clicking an occupied slot empties all five slots, not just this
            // one, marks the change and redraws. Clicking an empty slot changes nothing here.
            if ( BE.troopInside[ BtnDel.Tag ] != 0 )
            {
                for ( int i = 0; i < BE.troopInside.Length; i++ )
                    BE.troopInside[ i ] = 0;
                TroopChange = true;
                ReFlash();
            }
        }
        else
        {
            // Otherwise the menu list switches to Select style and moves if it is open.
            UI_MenuList.SetUIStyle( (int)UI_MenuList.StyleSet.Select );
            if ( Main.UIManager.UIMenuList != null && Main.UIManager.UIMenuList.Opened )
            {
                Main.UIManager.UIMenuList.DoMove();
            }
        }

        // The callback runs tutorial step 29, if it is pending, after the menu list finishes
        // moving.
        Main.UIManager.UIMenuList.RegisterDoMoveEnd( () =>
        {
            if ( Main.BeginerManager.BeginerCheck( 29 ) )
                Main.BeginerManager.BeginerDo( 29, false );
        } );
    }

    /// <summary>
    /// Rejects a missing unit, a building without a serial, an invalid index, table ID 0, Kind
    /// other than 0 and the Arrayer army type.
    /// </summary>
    public void SetTroop( byte TroopID )
    {
        BuildEditUnit BE = Main.SceneManager.GetBattleUnit( currentUnitID ) as BuildEditUnit;
        if ( BE == null ) return;
        if ( BE.serial == 0 ) return;
        if ( BE.ServerIndex < 0 || BE.ServerIndex >= Main.SaveData.Map.BuildS.Length )
            return;
        DataInfo IR = Main.TableManager.GetDataInfo( TroopID );
        if ( IR.ID == 0 ) return;
        if ( IR.Kind != 0 ) return;
        // Nothing changes when slot 0 already holds this troop.
        if ( BE.troopInside[ 0 ] == TroopID ) return;
        //沒準備好不顯示
        if ( IR.ArmyType == (byte)NPCDATA.ARMY_TYPE.Arrayer ) return;

        // Fills every allowed slot with the same troop. With a TroopNumOfBuild of 3, slots 0 to 2
        // get TroopID and slots 3 and 4 keep their values. SendSetTroop sends the change later.
        for ( int i = 0; i < BE.TableData.TroopNumOfBuild; i++ )
        {
            BE.troopInside[ i ] = TroopID;
        }
        TroopChange = true;
        ReFlash();
    }

    /// <summary>
    /// Groups one troop slot's frame sprite, unit icon and click delegate so slots can be handled
    /// by index.
    /// </summary>
    public struct RTroopAssign
    {
        public UISprite Sprite;
        public UISprite Icon;
        public UIButtonDelegate Delegate;
    }
}
