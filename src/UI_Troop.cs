/*
 * Declares the troop window as a UIBase subclass that holds references to every widget it drives:
 * the training queue, the upgrade queue, the scrollable unit list, the three unit tabs, the
 * resource counters and the change-troop panel. Three nested view types group the widgets of one
 * training slot, one upgrade slot and one unit cell, and the serialized lists _trainingSlots,
 * _upgradeSlots and _unitCells each hold one view per on-screen entry. Tables of child-object
 * names and layout vectors sit beside these references. Static fields such as CurrentPage, the
 * per-tab mail counts and Already_See_UpgradeNum are shared by every instance and keep their
 * values after the window closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public sealed partial class UI_Troop : UIBase
{
#region SUB_CLASS
	//对于工厂每个单元来说，其表现都是对称的，所以在View处控制UI不复杂
	[PrefabPath(PathType.BundleDownload)]
	public partial class TrainingSlotView
	{
		#region FIELD
		/// <summary>
		/// Obsolete with false marks the field as outdated but still lets code that refers to it
		/// build. SerializeField keeps it serialized by Unity although it is private, so saved data
		/// can replace the -1 default.
		/// </summary>
		[Obsolete("Not Used", false)]
		[SerializeField]
		private int _slotID = -1;
		/// <summary>
		/// Follows the same obsolete-but-serialized pattern as the ID above. It starts from
		/// FactoryQueue.NULL rather than from a null reference.
		/// </summary>
		[Obsolete("Not Used", false)]
		[SerializeField]
		private FactoryQueue _slotData = FactoryQueue.NULL;
		#endregion

		/// <summary>
		/// Widgets of one training slot; each entry in _trainingSlots is one such view. The outer
		/// class declares fields with the same names, and those are a separate set of references,
		/// so setting one set does not change the other.
		/// </summary>
		public UIPanel TrainingUnlockPanel;
		public UISprite TrainingSlotLockSprite;
		public UISprite TrainingSlotLockDLVSprite;
		public UISprite TrainingSlotLockRubySprite;
		public UILabel TrainingSlotLockLabel;
		/// <summary>
		/// The slot button comes with its scale, offset, sound and delegate helpers, the same
		/// five-part group used by every button in this class.
		/// </summary>
		public UIButton TrainingSlot;
		public UIButtonScale TrainingSlotScale;
		public UIButtonOffset TrainingSlotOffset;
		public UIButtonSound TrainingSlotSound;
		public UIButtonDelegate TrainingSlotDelegate;
		public UISprite TrainingSlotIcon;
		public UISprite TrainingSlotIconBG;
		public UILabel TrainingSlotNumber;
		/// <summary>
		/// Slider showing the slot's remaining time, drawn with its own background and foreground
		/// sprites.
		/// </summary>
		public UISlider TrainingSlotTimeleft;
		public UISprite TrainingSlotTimeleftBG;
		public UISprite TrainingSlotTimeleftFG;
	}
	
	[PrefabPath(PathType.BundleDownload)]
	public partial class UpgradeSlotView
	{
		#region Field
		/// <summary>
		/// Like the training slot's data field, this is obsolete but still serialized, and it
		/// starts from FactoryQueue.NULL.
		/// </summary>
		[Obsolete("Not Used", false)]
		[SerializeField]
		private FactoryQueue  _slotData = FactoryQueue.NULL;
		#endregion
		
		#region Upgrade Canceled
		/// <summary>
		/// Panel, fade tween and label under the upgrade-canceled region. The outer class has a
		/// same-named trio, which is a separate set of references.
		/// </summary>
		public UIPanel  Pnl_AD_TalkRender;
		public TweenAlpha  TwnAlpha_AD_TalkRender;
		public UILabel  Lbl_TalkRender;
		#endregion
		
		/// <summary>
		/// The cancel and immediate-upgrade controls each consist of a button with scale, offset,
		/// sound and delegate helpers, followed by a background and a label. The immediate button
		/// also carries a ruby icon and a ruby number label.
		/// </summary>
		public UIButton CancelButton;
		public UIButtonScale CancelButtonScale;
		public UIButtonOffset CancelButtonOffset;
		public UIButtonSound CancelButtonSound;
		public UIButtonDelegate CancelButtonDelegate;
		public UISprite CancelButtonBG;
		public UILabel CancelButtonLabel;
		public UIButton ImmediateUpgradeButton;
		public UIButtonScale ImmediateUpgradeButtonScale;
		public UIButtonOffset ImmediateUpgradeButtonOffset;
		public UIButtonSound ImmediateUpgradeButtonSound;
		public UIButtonDelegate ImmediateUpgradeButtonDelegate;
		public UISprite ImmediateUpgradeButtonBG;
		public UILabel ImmediateUpgradeButtonLabel;
		public UISprite ImmediateUpgradeButtonRubyIcon;
		public UILabel ImmediateUpgradeButtonRubyNumber;
		/// <summary>
		/// Progress slider for the upgrade, with foreground and background sprites and a time-left
		/// label.
		/// </summary>
		public UISlider UpgradeProgress;
		public UISprite UpgradeProgressFG;
		public UISprite UpgradeProgressBG;
		public UILabel UpgradeTimeleft;
		public UISprite UpgradeUnitIcon;
		public UISprite UpgradeUnitIconBG;
		/// <summary>
		/// A second slider with its own background sprite and label, separate from the progress
		/// slider above.
		/// </summary>
		public UISlider ImmediateUpgradeBuff;
		public UISprite Sprite_ImmediateUpgradeBuff_BG;
		public UILabel  Lbl_ImmediateUpgradeBuff;

	}
	
	[PrefabPath(PathType.BundleDownload)]
	public partial class UnitCellView
	{
		/// <summary>
		/// Widgets of one unit-list cell; each entry in _unitCells is one such view.
		/// </summary>
		public UIButton UnitButton;
		public UIButtonScale UnitButtonScale;
		public UIButtonOffset UnitButtonOffset;
		public UIButtonSound UnitButtonSound;
		public UIButtonDelegate UnitButtonDelegate;
		public UISprite UnitButtonBG;
		public UISprite HintUp;
		/// <summary>
		/// Each requirement pairs an icon with a label: dragon icon with level, item icon with
		/// number, and stone icon with number. The stone requirement also has an extra buff label.
		/// </summary>
		public UISprite RequirementDragonIcon;
		public UILabel RequirementDragonLevel;
		public UISprite RequirementItemIcon;
		public UILabel RequirementItemNumber;
		public UISprite RequirementStoneIcon;
		public UILabel RequirementStoneNumber;
		public UILabel RequirementStoneBuff;
		public UISprite UnitCellBG;
		public UISprite UnitIcon;
		public UILabel UniTime;
		public UILabel UnitInfo1_ADD;
		public UILabel UnitInfo1_ADD2;
		public UIButton UnitButton_Icon;
		public UIButtonDelegate UnitButton_IconDelegate;
		public UISlider TrainingBuff;
		public UILabel  Lbl_TrainingBuff;
		/// <summary>
		/// Equipment slots 1 and 2 share a layout of ten widgets each: button, delegate, icon,
		/// background, center background, three star sprites, a plus background and a plus label.
		/// </summary>
		public UIButton UnitButton_Equip1;
		public UIButtonDelegate UnitButton_Equip1Delegate;
		public UISprite UnitEquipIcon1;
		public UISprite UnitEquipIcon1BG;
		public UISprite UnitEquipIcon1BGCenter;
		public UISprite UnitEquipIcon1Star1;
		public UISprite UnitEquipIcon1Star2;
		public UISprite UnitEquipIcon1Star3;
		public UISprite UnitEquipIcon1CenterPlusBG;
		public UILabel UnitEquipIcon1CenterPlus;
		public UIButton UnitButton_Equip2;
		public UIButtonDelegate UnitButton_Equip2Delegate;
		public UISprite UnitEquipIcon2;
		public UISprite UnitEquipIcon2BG;
		public UISprite UnitEquipIcon2BGCenter;
		public UISprite UnitEquipIcon2Star1;
		public UISprite UnitEquipIcon2Star2;
		public UISprite UnitEquipIcon2Star3;
		public UISprite UnitEquipIcon2CenterPlusBG;
		public UILabel UnitEquipIcon2CenterPlus;
	}
#endregion

    // Components
    public UIPanel    TrainingUpgradePanel;
    /// <summary>
    /// Window-level controls for the training/upgrade area. A spring-position component and an
    /// Arrow sprite sit beside the immediate-training button group.
    /// </summary>
    public SpringPosition    TrainingUpgradeSpringPosition;
    public UISprite    Arrow;
    public UIButton    ImmediateTrainingButton;
    public UIButtonScale    ImmediateTrainingButtonScale;
    public UIButtonOffset    ImmediateTrainingButtonOffset;
    public UIButtonSound    ImmediateTrainingButtonSound;
    public UIButtonDelegate    ImmediateTrainingButtonDelegate;
    public UISprite    ImmediateTrainingButtonBG;
    public UILabel    ImmediateTrainingButtonLabel;
    /// <summary>
    /// The immediate-training button shows its price as a ruby icon plus a number label.
    /// </summary>
    public UISprite    ImmediateTrainingButtonRubyIcon;
    public UILabel    ImmediateTrainingButtonRubyNumber;
    /// <summary>
    /// Label for queue capacity, and the grid that arranges the training slots.
    /// </summary>
    public UILabel    QueueCapacity;
    public UIGrid    TrainingSlotsGrid;
	#region Training Grid
	/// <summary>
	/// A single set of training-slot widgets at window level. The per-slot copies live in the
	/// TrainingSlotView entries of _trainingSlots.
	/// </summary>
	public UIButton TrainingSlot;
	public UIButtonScale TrainingSlotScale;
	public UIButtonOffset TrainingSlotOffset;
	public UIButtonSound TrainingSlotSound;
	public UIButtonDelegate TrainingSlotDelegate;
	public UISprite TrainingSlotIcon;
	public UISprite TrainingSlotIconBG;
	public UILabel TrainingSlotNumber;
	public UISlider TrainingSlotTimeleft;
	public UISprite TrainingSlotTimeleftBG;
	public UISprite TrainingSlotTimeleftFG;
	public UIPanel TrainingUnlockPanel;
	public UISprite TrainingSlotLockSprite;
	public UISprite TrainingSlotLockDLVSprite;
	public UISprite TrainingSlotLockRubySprite;
	public UILabel TrainingSlotLockLabel;
	#endregion
    /// <summary>
    /// Upgrade and Train buttons each use the full button helper group plus a background and a
    /// label.
    /// </summary>
    public UIButton    UpgradeButton;
    public UIButtonScale    UpgradeButtonScale;
    public UIButtonOffset    UpgradeButtonOffset;
    public UIButtonSound    UpgradeButtonSound;
    public UIButtonDelegate    UpgradeButtonDelegate;
    public UISprite    UpgradeButtonBG;
    public UILabel    UpgradeButtonLabel;
    public UILabel    TrainingTotalTimeleft;
    /// <summary>
    /// Animation player attached to the total-time-left label beside it.
    /// </summary>
    public UIButtonPlayAnimation    TrainingTotalTimeleft_AniPlayer;
    public UIButton    TrainButton;
    public UIButtonScale    TrainButtonScale;
    public UIButtonOffset    TrainButtonOffset;
    public UIButtonSound    TrainButtonSound;
    public UIButtonDelegate    TrainButtonDelegate;
    public UISprite    TrainButtonBG;
    public UILabel    TrainButtonLabel;
    /// <summary>
    /// Grid that arranges the upgrade slots.
    /// </summary>
    public UIGrid    UpgradeGrid;
    #region Upgrade Grid
	/// <summary>
	/// Window-level counterpart of the UpgradeSlotView fields. It is kept apart from the per-slot
	/// views held in _upgradeSlots.
	/// </summary>
	public UIButton CancelButton;
	public UIButtonScale CancelButtonScale;
	public UIButtonOffset CancelButtonOffset;
	public UIButtonSound CancelButtonSound;
	public UIButtonDelegate CancelButtonDelegate;
	public UISprite CancelButtonBG;
	public UILabel CancelButtonLabel;
	public UIButton ImmediateUpgradeButton;
	public UIButtonScale ImmediateUpgradeButtonScale;
	public UIButtonOffset ImmediateUpgradeButtonOffset;
	public UIButtonSound ImmediateUpgradeButtonSound;
	public UIButtonDelegate ImmediateUpgradeButtonDelegate;
	public UISprite ImmediateUpgradeButtonBG;
	public UILabel ImmediateUpgradeButtonLabel;
	public UISprite ImmediateUpgradeButtonRubyIcon;
	public UILabel ImmediateUpgradeButtonRubyNumber;
	public UISlider UpgradeProgress;
	public UISprite UpgradeProgressBG;
	public UISprite UpgradeProgressFG;
	public UILabel UpgradeTimeleft;
	public UISprite UpgradeUnitIcon;
	public UISprite UpgradeUnitIconBG;
	public UISlider ImmediateUpgradeBuff;
	public UISprite Sprite_ImmediateUpgradeBuff_BG;
	public UILabel Lbl_ImmediateUpgradeBuff;
	#endregion
    /// <summary>
    /// Main panel of the window.
    /// </summary>
    public UIPanel    WindowPanel;
    #region Upgrade Canceled
	/// <summary>
	/// Window-level copy of the upgrade-canceled panel, fade tween and label.
	/// </summary>
	public UIPanel Pnl_AD_TalkRender;
    public TweenAlpha TwnAlpha_AD_TalkRender;
    public UILabel Lbl_TalkRender;
    #endregion
    /// <summary>
    /// The back button group is followed by a background sprite that has its own delegate, so the
    /// background can respond to input separately from the back button.
    /// </summary>
    public UIButton    BackButton;
    public UIButtonScale    BackButtonScale;
    public UIButtonOffset    BackButtonOffset;
    public UIButtonSound    BackButtonSound;
    public UIButtonDelegate    BackButtonDelegate;
    public UISprite    BackButtonBG;
    public UISlicedSprite    SSprite_BG;
    public UIButtonDelegate    SSprite_BG_Delegate;
    /// <summary>
    /// Resource display in which food, ruby and stone each pair an icon with a number label.
    /// </summary>
    public UISprite    FoodIcon;
    public UILabel    FoodNumber;
    public UISprite    RubyIcon;
    public UILabel    RubyNumber;
    public UISprite    StoneIcon;
    public UILabel    StoneNumber;
    public UILabel    Lbl_Title;
    public UILabel    NoAvailableHint;
    public UILabel    Lbl_TroopCamp;
    /// <summary>
    /// Scale and color helpers attached to the troop-camp label, the same pair that Lbl_Number uses
    /// further down.
    /// </summary>
    public UIButtonScale  Lbl_TroopCamp_Scale;
    public UIButtonColor  Lbl_TroopCamp_Color;
    /// <summary>
    /// All three tabs share one layout: the button helper group, a background, a label, and a mail
    /// label with its own background. SSprite_TabBG is declared between tab 1's label and its mail
    /// label.
    /// </summary>
    public UIButton    Tab1_Melee;
    public UIButtonScale    Tab1_MeleeScale;
    public UIButtonOffset    Tab1_MeleeOffset;
    public UIButtonSound    Tab1_MeleeSound;
    public UIButtonDelegate    Tab1_MeleeDelegate;
    public UISprite    Tab1_MeleeBG;
    public UILabel    Tab1_MeleeLabel;
    public UISlicedSprite    SSprite_TabBG;
    public UILabel    Tab1_MeleeMailLabel;
    public UISprite    Tab1_MeleeMailBG;
    public UIButton    Tab2_Range;
    public UIButtonScale    Tab2_RangeScale;
    public UIButtonOffset    Tab2_RangeOffset;
    public UIButtonSound    Tab2_RangeSound;
    public UIButtonDelegate    Tab2_RangeDelegate;
    public UISprite    Tab2_RangeBG;
    public UILabel    Tab2_RangeLabel;
    public UILabel    Tab2_RangeMailLabel;
    public UISprite    Tab2_RangeMailBG;
    public UIButton    Tab3_Support;
    public UIButtonScale    Tab3_SupportScale;
    public UIButtonOffset    Tab3_SupportOffset;
    public UIButtonSound    Tab3_SupportSound;
    public UIButtonDelegate    Tab3_SupportDelegate;
    public UISprite    Tab3_SupportBG;
    public UILabel    Tab3_SupportLabel;
    public UILabel    Tab3_SupportMailLabel;
    public UISprite    Tab3_SupportMailBG;
    /// <summary>
    /// General button with its delegate and a label.
    /// </summary>
    public UIButton    Btn_General;
    public UIButtonDelegate    Btn_GeneralDelegate;
    public UILabel    GeneralLabel;
    /// <summary>
    /// Unit list container. The draggable panel scrolls the list and UnitListGrid lays out the
    /// cells.
    /// </summary>
    public UIPanel    UnitListPanel;
    public UIDraggablePanel   UnitListPanelDraggable;
    public UIGrid    UnitListGrid;
	/// <summary>
	/// Window-level unit-cell widgets. They include more than the UnitCellView type declares here,
	/// such as UnitIconBG, the info labels and the type sprites.
	/// </summary>
	public UIButton UnitButton;
	public UIButtonScale UnitButtonScale;
	public UIButtonOffset UnitButtonOffset;
	public UIButtonSound UnitButtonSound;
	public UIButtonDelegate UnitButtonDelegate;
	public UISprite UnitButtonBG;
	public UISprite HintUp;
	public UISprite RequirementDragonIcon;
	public UILabel RequirementDragonLevel;
	public UISprite RequirementItemIcon;
	public UILabel RequirementItemNumber;
	public UISprite RequirementStoneIcon;
	public UILabel RequirementStoneNumber;
	public UILabel RequirementStoneBuff;
	public UISprite UnitCellBG;
	public UISprite UnitIcon;
	public UISprite UnitIconBG;
	public UILabel UnitInfoText;
	public UILabel UnitInfo1;
	public UILabel UnitInfo2;
	public UILabel UnitInfo3;
	public UILabel UnitInfo4;
	public UILabel UniTime;
	/// <summary>
	/// Number label with the same scale-and-color helper pair used on the troop-camp label.
	/// </summary>
	public UILabel  Lbl_Number;
	public UIButtonScale Lbl_Number_Scale;
	public UIButtonColor  Lbl_Number_Color;
	/// <summary>
	/// Status sprites for a cell: max, lock and number.
	/// </summary>
	public UISprite Sprite_Max;
	public UISprite Sprite_Lock;
	public UISprite Sprite_Number;
	public UISprite Sprite_ArmyType;
	/// <summary>
	/// Four weapon-type sprites, numbered 1 to 4, next to the army-type and leadership sprites.
	/// </summary>
	public UISprite Sprite_WeaponType1;
	public UISprite Sprite_WeaponType2;
	public UISprite Sprite_WeaponType3;
	public UISprite Sprite_WeaponType4;
	public UISprite Sprite_LeaderShip;
	public UILabel UnitInfo1_ADD;
	public UILabel UnitInfo1_ADD2;
	public UIButton UnitButton_Icon;
	public UIButtonDelegate UnitButton_IconDelegate;
	public UISlider TrainingBuff;
	public UISprite Sprite_TrainingBuff_BG;
	public UILabel  Lbl_TrainingBuff;
	public UIButton UnitButton_Equip1;
	public UIButtonDelegate UnitButton_Equip1Delegate;
	public UISprite UnitEquipIcon1;
	public UISprite UnitEquipIcon1BG;
	public UISprite UnitEquipIcon1BGCenter;
	public UISprite UnitEquipIcon1Star1;
	public UISprite UnitEquipIcon1Star2;
	public UISprite UnitEquipIcon1Star3;
	public UISprite UnitEquipIcon1CenterPlusBG;
	public UILabel UnitEquipIcon1CenterPlus;
	public UIButton UnitButton_Equip2;
	public UIButtonDelegate UnitButton_Equip2Delegate;
	public UISprite UnitEquipIcon2;
	public UISprite UnitEquipIcon2BG;
	public UISprite UnitEquipIcon2BGCenter;
	public UISprite UnitEquipIcon2Star1;
	public UISprite UnitEquipIcon2Star2;
	public UISprite UnitEquipIcon2Star3;
	public UISprite UnitEquipIcon2CenterPlusBG;
	public UILabel UnitEquipIcon2CenterPlus;
    /// <summary>
    /// Mail badge shown on the upgrade button, built like the tab mail badges: a background plus a
    /// label.
    /// </summary>
    public UISprite    UpgradeButton_LegendMailBG;
    public UILabel    UpgradeButton_LegendMailLabel;
    public UISprite    WindowPanelBG;
    /// <summary>
    /// Label and sprite pair with the ResChgObj suffix.
    /// </summary>
    public UILabel    Lbl_ResChgObj;
    public UISprite    Sprite_ResChgObj;
    /// <summary>
    /// Button that opens troop change, with a label for the troop number and a background.
    /// </summary>
    public UIButton    ChangeTroopButton;
    public UIButtonDelegate    ChangeTroopButtonDelegate;
    public UILabel    TroopNumberLb;
    public UISprite    ChangeTroopBG;
    /// <summary>
    /// Slider with background and label for immediate training. It matches the buff slider found in
    /// each upgrade slot.
    /// </summary>
    public UISlider  ImmediateTrainingBuff;
    public UISprite  Sprite_ImmediateTrainingBuff_BG;
    public UILabel   Lbl_ImmediateTrainingBuff;
    /// <summary>
    /// Change-troop panel with back and buy delegates, a buy-button background, a diamond cost
    /// label with background, message and title labels, and two decorative sprites.
    /// </summary>
    public UIPanel   ChangeTroopPanel;
    public UIButtonDelegate  ChangeTroopBackButtonDelegate;
    public UIButtonDelegate  ChangeTroopBuyButtonDelegate;
    public UISprite  ChangeTroopBuyButtonBG;
    public UILabel  ChangeTroopDiamonLb;
    public UISprite  ChangeTroopDiamonBG;
    public UILabel  ChangeTroopMassage;
    public UILabel  ChangeTroopTitle;
    public UISprite  ChangeTroopSupSprite_1_1;
    public UISprite  ChangeTroopSupSprite_2_1;
	
    /// <summary>
    /// A const, so it is fixed at build time, unlike the two public sprite-name strings below.
    /// </summary>
    const string NAME_BACK_BG_PICNAME = "BOD_002";
    /// <summary>
    /// Public and not const, so each instance can hold a different sprite name instead of P001 or
    /// P006.
    /// </summary>
    public string ICON2_SPRITE_NANE_P001 = "P001";
    public string ICON2_SPRITE_NANE_P006 = "P006";
    /// <summary>
    /// Item cost of 1, fixed at build time.
    /// </summary>
    const int ITEM_COST = 1;
    /// <summary>
    /// Both are int constants whose values lie in the byte range 0 to 255, so the byte fields of
    /// this class can hold them.
    /// </summary>
    const int VIPTAG = 254;
    const int UNLOCKTAG = 255;



    /// <summary>
    /// Stored as a byte, so its range is 0 to 255. It starts at 0.
    /// </summary>
    private byte _CostNpcID = 0;
    /// <summary>
    /// Stone cost, starting at 10000 and stored as an int.
    /// </summary>
    private int _MoneyCost_Stone = 10000;


    /// <summary>
    /// Both colors are static white, shared by every instance.
    /// </summary>
    private static Color MoneyDefaultLabelColor = Color.white;
    private static Color DefaultLabelColor = Color.white;
	/// <summary>
	/// Static mail counts for the melee, range, support and legend groups. They start at 0 once per
	/// run rather than once per window, so the values carry over between openings.
	/// </summary>
	private static int meleeMailNum = 0;
	private static int rangeMailNum = 0;
	private static int supportMailNum = 0;
	private static int legendMailNum = 0;

	/// <summary>
	/// Static counts for upgrades, one per group, which carry over between openings in the same way
	/// as the mail counts above.
	/// </summary>
	private static int UpgradeNum_meleeMailNum = 0;
	private static int UpgradeNum_rangeMailNum = 0;
	private static int UpgradeNum_supportMailNum = 0;
	private static int UpgradeNum_legendMailNum = 0;

	/// <summary>
	/// Has no initializer, so it starts at 0 until something assigns it.
	/// </summary>
	private static int TabBtnInitDepth;
	/// <summary>
	/// Every channel is 255/255, which equals 1, so this gives opaque white, the same as
	/// Color.white.
	/// </summary>
	private static Color Tab_LabelDefalt_Color =  new Color(((float)255/(float)255),((float)255/(float)255),((float)255/(float)255),1f);
	/// <summary>
	/// Every channel is 135/255, about 0.529, which gives an opaque mid gray.
	/// </summary>
	private static Color Tab_LabelGray_Color   =  new Color(((float)135/(float)255),((float)135/(float)255),((float)135/(float)255),1f);

	
	/// <summary>
	/// The static starting page is TroopPages.Melee, whose value is 1.
	/// </summary>
	private static TroopPages CurrentPage = TroopPages.Melee;
 	/// <summary>
 	/// Has no initializer, so it starts as UnitTypes.None, whose value is 0, until something
 	/// assigns it.
 	/// </summary>
 	public static UnitTypes CurrentUnitList;
	/// <summary>
	/// A per-instance byte, unlike the static page state above.
	/// </summary>
	public byte CurEquipTroopID = 0;
	
	/// <summary>
	/// 101 entries cover indices 0 through 100, and all start false. Because the array is static,
	/// the same array is shared by every instance and lasts for the whole run.
	/// </summary>
	public static bool[] Already_See_UpgradeNum = new bool[101];
	/// <summary>
	/// Static flags, shared by every instance, which start false.
	/// </summary>
	public static bool IsPressUpgrade = false;
	public static bool openToUpgrade = false;
	
	/// <summary>
	/// Static and not readonly, so both positions can be reassigned at run time. Both start at
	/// Vector3.zero.
	/// </summary>
	private static UnityEngine.Vector3 DEFAULT_TRAIN_TO_UPGRADE_POS = UnityEngine.Vector3.zero;
	private static UnityEngine.Vector3 DEFAULT_UPGRADE_TO_TRAIN_POS = UnityEngine.Vector3.zero;
	
	#region TrainingSlot
	/// <summary>
	/// Child-object names. The root names are readonly, while most of the others are plain statics
	/// that can be reassigned at run time.
	/// </summary>
	private static readonly string Name_TrainingRoot			        = "TrainingRoot";
	private static readonly string Name_UpgradeRoot			            = "UpgradeRoot";
	private static readonly string Name_TrainingSlot_Root		    = "TrainingSlot";
	private static string Name_TrainingSlot_UnLockPanel     = "TrainingUnlockPanel";
	private static string Name_TrainingSlot_UnitIcon	    = "TrainingSlotIcon";
	private static string Name_TrainingSlot_IconBG		    = "TrainingSlotIconBG";
	private static string Name_TrainingSlot_Number		    = "TrainingSlotNumber";
	private static string Name_TrainingSlot_Timeleft	    = "TrainingSlotTimeleft";
	private static string Name_TrainingSlot_Timeleft_BG	= "TrainingSlotTimeleftBG";
	private static string Name_TrainingSlot_Timeleft_FG	= "TrainingSlotTimeleftFG";
    private static string Name_TrainingSlot_LockSprite     = "TrainingSlotLockSprite";
    private static string Name_TrainingSlot_LockDLVSprite     = "TrainingSlotLockDLVSprite";
    private static string Name_TrainingSlot_LockRubySprite     = "TrainingSlotLockRubySprite";
	private static string Name_TrainingSlot_LockLabel       = "TrainingSlotLockLabel";

	/// <summary>
	/// Public flag that starts false.
	/// </summary>
	public bool  canBuy=false;

	/// <summary>
	/// Both static bytes start at 28. Being static, any change applies to every instance.
	/// </summary>
	private static byte  _Troop_Unlock_DrogonLV1	=		28;
	private static byte  _Troop_Unlock_DrogonLV2	=		28;
	#endregion
	
	#region UpgradeSlot
	/// <summary>
	/// Names for the children of an upgrade slot. Only the root names are readonly.
	/// </summary>
	private static readonly string Name_UpgradeSlot_Root		        		= "UpgradeSlot";
	 private static string Name_UpgradeSlot_CancelButton		        = "CancelButton";
	 private static string Name_UpgradeSlot_CancelButtonBG		        = "CancelButtonBG";
	 private static string Name_UpgradeSlot_CancelButtonLabel	        = "CancelButtonLabel";
	 private static string Name_UpgradeSlot_ImmediateButton	        = "ImmediateUpgradeButton";
	 private static string Name_UpgradeSlot_ImmediateButtonBG	        = "ImmediateUpgradeButtonBG";
	 private static string Name_UpgradeSlot_ImmediateButtonLabel       = "ImmediateUpgradeButtonLabel";
	 private static string Name_UpgradeSlot_ImmediateButtonRubyIcon	= "ImmediateUpgradeButtonRubyIcon";
	 private static string Name_UpgradeSlot_ImmediateButtonRubyNumber	= "ImmediateUpgradeButtonRubyNumber";
	 private static string Name_UpgradeSlot_Progress			        = "UpgradeProgress";
	 private static string Name_UpgradeSlot_ProgressFG			        = "UpgradeProgressFG";
	 private static string Name_UpgradeSlot_ProgressBG			        = "UpgradeProgressBG";
	 private static string Name_UpgradeSlot_Timeleft			        = "UpgradeTimeleft";
	 private static readonly string Name_UpgradeSlot_UnitIconRoot               = "UpgradeUnitIconRoot";
	 private static string Name_UpgradeSlot_UnitIcon			        = "UpgradeUnitIcon";
	 private static string Name_UpgradeSlot_UnitIconBG			        = "UpgradeUnitIconBG";
	 /// <summary>
	 /// This field and Name_UpgradeSlot_ImmediateBuff both hold "ImmediateUpgradeBuff", so a lookup
	 /// by either finds the same name.
	 /// </summary>
	 private static readonly string Name_UpgradeSlot_ImmediateUpgradeBuffRoot   = "ImmediateUpgradeBuff";
	 private static string Name_UpgradeSlot_ImmediateBuff              = "ImmediateUpgradeBuff";
	 private static string Name_UpgradeSlot_ImmediateBuff_BG           = "Sprite_ImmediateUpgradeBuff_BG";
	 private static string Name_UpgradeSlot_ImmediateBuff_Lbl          = "Lbl_ImmediateUpgradeBuff";
	#endregion

	#region UnitCell
	/// <summary>
	/// Names for the children of a unit cell. Only the root name is readonly.
	/// </summary>
	private static readonly string Name_UnitCell_Root        		    = "UnitCell";
	 private static string Name_UnitCell_UnitButton	     	    = "UnitButton";
	 private static string Name_UnitCell_UnitButtonBG	    	    = "UnitButtonBG";
	 private static string Name_UnitCell_HintUp	                = "HintUp";
	 private static string Name_UnitCell_RequirementDragonIcon	= "RequirementDragonIcon";
	 private static string Name_UnitCell_RequirementDragonLevel	= "RequirementDragonLevel";
	 private static string Name_UnitCell_RequirementItemIcon	    = "RequirementItemIcon";
	 private static string Name_UnitCell_RequirementItemNumber	= "RequirementItemNumber";
	 private static string Name_UnitCell_RequirementStoneIcon	= "RequirementStoneIcon";
	 private static string Name_UnitCell_RequirementStoneNumber	= "RequirementStoneNumber";
	 private static string Name_UnitCell_RequirementStoneBuff  = "RequirementStoneBuff";
	 private static string Name_UnitCell_UnitCellBG		    = "UnitCellBG";
	 private static string Name_UnitCell_UnitButton_Icon	    = "UnitButton_Icon";
	 private static string Name_UnitCell_UnitIcon			    = "UnitIcon";
	 private static string Name_UnitCell_UnitIconBG		    = "UnitIconBG";
	 private static string Name_UnitCell_UnitInfoText          = "UnitInfoText";
	 private static string Name_UnitCell_UnitInfo1		        = "UnitInfo1";
	 private static string Name_UnitCell_UnitInfo2		        = "UnitInfo2";
	 private static string Name_UnitCell_UnitInfo3		        = "UnitInfo3";
	 private static string Name_UnitCell_UnitInfo4		        = "UnitInfo4";
	 private static string Name_UnitCell_UnitInfo1_ADD	        = "UnitInfo1_ADD";
	 private static string Name_UnitCell_UnitInfo1_ADD2	        = "UnitInfo1_ADD2";
	 private static string Name_UnitCell_UnitButton_Equip1	        = "UnitButton_Equip1";
	 private static string Name_UnitCell_UnitButton_Equip2	        = "UnitButton_Equip2";
	 private static string Name_UnitCell_UnitEquipIcon1	        = "UnitEquipIcon1";
	 private static string Name_UnitCell_UnitEquipIcon1BG	        = "UnitEquipIcon1BG";
	 private static string Name_UnitCell_UnitEquipIcon1BGCenter	= "UnitEquipIcon1BGCenter";
	 private static string Name_UnitCell_UnitEquipIcon1Star1	    = "UnitEquipIcon1Star1";
	 private static string Name_UnitCell_UnitEquipIcon1Star2	    = "UnitEquipIcon1Star2";
	 private static string Name_UnitCell_UnitEquipIcon1Star3	    = "UnitEquipIcon1Star3";
	 private static string Name_UnitCell_UnitEquipIcon1CenterPlusBG = "UnitEquipIcon1CenterPlusBG";
	 private static string Name_UnitCell_UnitEquipIcon1CenterPlus	= "UnitEquipIcon1CenterPlus";
	 private static string Name_UnitCell_UnitEquipIcon2	        = "UnitEquipIcon2";
	 private static string Name_UnitCell_UnitEquipIcon2BG	        = "UnitEquipIcon2BG";
	 private static string Name_UnitCell_UnitEquipIcon2BGCenter	= "UnitEquipIcon2BGCenter";
	 private static string Name_UnitCell_UnitEquipIcon2Star1	    = "UnitEquipIcon2Star1";
	 private static string Name_UnitCell_UnitEquipIcon2Star2	    = "UnitEquipIcon2Star2";
	 private static string Name_UnitCell_UnitEquipIcon2Star3	    = "UnitEquipIcon2Star3";
	 private static string Name_UnitCell_UnitEquipIcon2CenterPlusBG = "UnitEquipIcon2CenterPlusBG";
	 private static string Name_UnitCell_UnitEquipIcon2CenterPlus	= "UnitEquipIcon2CenterPlus";
	 private static string Name_UnitCell_Time			        = "UniTime";
	 private static string Name_UnitCell_LblNumber			    = "Lbl_Number";
	 private static string Name_UnitCell_LblNumber_Scale		= "Lbl_Number_Scale";
	 private static string Name_UnitCell_LblNumber_Color		= "Lbl_Number_Color";
	 private static string Name_UnitCell_SpriteMax			    = "Sprite_Max";
	 private static string Name_UnitCell_SpriteLock			    = "Sprite_Lock";
	 private static string Name_UnitCell_SpriteNumber		    = "Sprite_Number";
	 private static string Name_UnitCell_Sprite_ArmyType		= "Sprite_ArmyType";
	 private static string Name_UnitCell_Sprite_WeaponType1	= "Sprite_WeaponType1";
	 private static string Name_UnitCell_Sprite_WeaponType2	= "Sprite_WeaponType2";
	 private static string Name_UnitCell_Sprite_WeaponType3	= "Sprite_WeaponType3";
	 private static string Name_UnitCell_Sprite_WeaponType4	= "Sprite_WeaponType4";
	 private static string Name_UnitCell_Sprite_LeaderShip	    = "Sprite_LeaderShip";
	 private static string Name_UnitCell_LblTroopCamp		    = "LblTroopCamp";
	 private static string Name_UnitCell_Slider_TrainingBuff   = "TrainingBuff";
	 private static string Name_UnitCell_Sprite_TrainingBuff_BG= "Sprite_TrainingBuff_BG";
	 private static string Name_UnitCell_Label_TrainingBuff    = "Lbl_TrainingBuff";
	/// <summary>
	/// Static and not const, so it starts at 56 but can be reassigned.
	/// </summary>
	private static int  DEFAULT_TRAINING_SLOT_LINEWIDTH = 56;

    /// <summary>
    /// Serialized though private, so saved data can set its starting value.
    /// </summary>
    [SerializeField] private bool  _isSliding = false;
	/// <summary>
	/// The index starts at -1, which is outside any zero-based list index. The ID and number are
	/// bytes in the range 0 to 255, starting at 0.
	/// </summary>
	private int  _ClientTempIndex = -1;
	private byte _ClientTempID = 0;
	private byte _ClientTempNumber = 0;
	/// <summary>
	/// Follows the same pattern as the client temp trio: index -1 plus a byte ID and a byte number.
	/// </summary>
	private int  _CancelTempIndex = -1;
	private byte _CancelTempID = 0;
	private byte _CancelTempNumber = 0;
	/// <summary>
	/// Stored as ushort, so each price can range from 0 to 65535.
	/// </summary>
	private ushort _ImmediateTrainMoney = 0;
	private ushort _ImmediateUpgradeMoney = 0;
	private int _OffsetX = 0;
	/// <summary>
	/// Starts at -1, outside any zero-based cell index.
	/// </summary>
	private int FlashCellIdx = -1;
	/// <summary>
	/// Icon and label positions for the cases with and without an item. The no-item gap between
	/// icon and label is 10 - (-48) = 58, while the has-item gap is -48 - (-120) = 72.
	/// </summary>
	private Vector3 NoItem_Icon = new Vector3 ( -48, -1, -1);
	private Vector3 NoItem_Label = new Vector3 ( 10, -1, -1);
	private Vector3 HasItem_Icon = new Vector3 ( -120, -1, -1);
	private Vector3 HasItem_Label = new Vector3 ( -48, -1, -1);
	/// <summary>
	/// Troop_ and Upgrade_ are two alternative unit-cell layouts. The button background is 158 wide
	/// in the first and 302 in the second, the button sits at x 350 versus 283, and the info text
	/// sits at x -130 versus -300.
	/// </summary>
	private Vector3  Troop_UnitButtonBGScale = new Vector3 ( 158, 60, 1);
	private Vector3  Troop_UnitButtonPos = new Vector3 ( 350, -11.3f, 0 );
	private Vector3  Troop_UnitButtonBCCenter = new Vector3 ( -6.98f, -3.2f, -1.5f );
	private Vector3  Troop_TimeLabelPos = new Vector3 ( 340, 34, -1 );
	private Vector3  Troop_UnitInfoTextPos = new Vector3 ( -130, -9.8f, -1 );
	private Vector3  Troop_UnitInfo1Pos = new Vector3 ( -130, -9.8f, -1 );
	private Vector3  Troop_UnitInfo2Pos = new Vector3 ( 40, 4, -1 );
	private Vector3  Troop_UnitInfo3Pos = new Vector3 ( 152, 4, -1 );
	private Vector3  Troop_UnitInfo4Pos = new Vector3 ( 212, 4, -1 );
	private Vector3  Upgrade_UnitButtonBGScale = new Vector3 ( 302, 60, 1);
	private Vector3  Upgrade_UnitButtonPos = new Vector3 ( 283, -11.3f, 0 );
	private Vector3  Upgrade_UnitButtonBCCenter = new Vector3 ( 0, 0, -1.5f );
	private Vector3  Upgrade_TimeLabelPos = new Vector3 ( 285, 34, -1 );
	private Vector3  Upgrade_UnitInfoTextPos = new Vector3 ( -300, -9.8f, -1 );
	private Vector3  Upgrade_UnitInfo1Pos = new Vector3 ( -303, -9.8f, -1 );
	private Vector3  Upgrade_UnitInfo2Pos = new Vector3 ( -123, 4, -1 );
	private Vector3  Upgrade_UnitInfo3Pos = new Vector3 ( 22, 4, -1 );
	private Vector3  Upgrade_UnitInfo4Pos = new Vector3 ( 44, 4, -1 );
	/// <summary>
	/// Food and item positions used when an item is present. The food icon at x -78 is 56 left of
	/// its label at -22, and the item icon at 36 is 37 left of its label at 73.
	/// </summary>
	private Vector3  HasItem_FoodIcon = new Vector3 ( -78, -1, -1);
	private Vector3  HasItem_FoodLabel = new Vector3 ( -22, -1, -1 );
	private Vector3  HasItem_ItemIcon = new Vector3 ( 36,-1, -1 );
	private Vector3  HasItem_ItemLabel = new Vector3 ( 73, -1, -1 );

	/// <summary>
	/// Lock label positions for the DLV, ruby and VIP variants. All sit at z -20, while the lock
	/// sprites below sit at z -10.
	/// </summary>
	private Vector3 Lock_DLV_Label = new Vector3 ( 18, 0, -20 );
	private Vector3 Lock_Ruby_Label = new Vector3 ( -12, 0, -20);
	private Vector3 Lock_VIP_Label = new Vector3 ( -39, -1, -20 );
	
	private Vector3 Lock_VIP_Ruby = new Vector3 ( 19, 12, -10 );
	private Vector3 Lock_Ruby  = new Vector3 ( -29, 0, -10 );
	
	/// <summary>
	/// Byte argument starting at 0.
	/// </summary>
	private byte  _BuyUnlockCellarguments = 0;

	/// <summary>
	/// Three float timers, all starting at 0.
	/// </summary>
	private float  UpdateTime = 0.0f;
	private float  unitCellTimer = 0.0f;
	private float  trainingSlotTimer = 0.0f;
	
	#endregion
	/// <summary>
	/// Serialized lists that start empty rather than null, holding one view per on-screen slot or
	/// cell.
	/// </summary>
	[SerializeField]private List<TrainingSlotView> _trainingSlots = new List<TrainingSlotView>();
	[SerializeField]private List<UpgradeSlotView> _upgradeSlots = new List<UpgradeSlotView>();
	[SerializeField]private List<UnitCellView> _unitCells = new List<UnitCellView>();

	/// <summary>
	/// Root transforms stored alongside the Name_TrainingRoot and Name_UpgradeRoot names. Both are
	/// null until assigned.
	/// </summary>
	private Transform _trainingRoot;
	private Transform _upgradeRoot;

	/// <summary>
	/// References to the first slot and cell objects, null until assigned.
	/// </summary>
	private GameObject _firstTrainingSlot;
	private GameObject _firstUpgradeSlot;
	private GameObject _firstUnitCell;

    /// <summary>
    /// Has no initializer, so it stays null until assigned, unlike ShowUnlockDic, which is created
    /// with each instance.
    /// </summary>
    private Dictionary<int, HeroBuff> dicHeroBuff;

	/// <summary>
	/// Press state: the point where a press landed, whether a unit cell or a training slot is
	/// pressed, and a count of training cancels starting at 0.
	/// </summary>
	private Vector2 pressedPoint;
	private bool  unitCellPressed = false;
	private bool  trainingSlotPressed = false;
	private int   cancelTrainingCount = 0;
	
	/// <summary>
	/// The values skip 4, and Special and Legend follow Support. An int cast to this enum that is
	/// not one of these values still compiles, but it matches no name.
	/// </summary>
	public enum UnitTypes
	{
		None = 0,
		Melee= 1,
		Ranged= 2,
		Support = 3,
		Special = 5,
        Legend = 6,
	}
	
	/// <summary>
	/// Melee, Range and Support use values 1 to 3, the same as the Melee, Ranged and Support
	/// members of UnitTypes. Legend is 7 here but 6 in UnitTypes, so a cast between the two enums
	/// lines up only for the first three members.
	/// </summary>
	public enum TroopPages
	{
		Melee = 1,
		Range = 2,
		Support = 3,
        Legend = 7,
        /// <summary>
        /// Implicit values follow Legend = 7, so TrainingPage is 8 and UpgradePage is 9.
        /// </summary>
        TrainingPage,
        UpgradePage
	}

	/// <summary>
	/// Map from int keys to byte values, created empty with each instance.
	/// </summary>
	private Dictionary<int , byte> ShowUnlockDic = new Dictionary<int, byte>();

	#region For IOS GM tool
    /// <summary>
    /// Static and not readonly map from a string key to an int. It holds one entry with value 2,
    /// and the key is kept exactly as written.
    /// </summary>
    static Dictionary<string, int> xz = new Dictionary<string, int>()
    {
        {"be660313-0000-0000-0000-000000000416", 2},
    };

	#endregion
}
