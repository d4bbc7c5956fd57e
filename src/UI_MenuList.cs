/*
 * Drives a scrolling menu of pooled list slots that, depending on a static style number, shows the
 * main menu, buildable units, recyclable buildings, troops and skills for battle, generals, or a
 * single rank entry. Awake links child components by GameObject name and clones a hidden template
 * into a pool of slots. Each Set...List method grows the pool when needed, hides every slot and
 * refills slots from index 0 through SetItem, which first resets a slot to saved defaults. Clicks
 * arrive through each slot's UIButtonDelegate, whose Tag and Tag2 identify the troop, skill,
 * general or menu entry, and OnClick_Event routes them by style. Update refreshes cooldown fills
 * each frame and runs the slide that DoMove starts: the panel slides out, InitUIStyle rebuilds the
 * list, and the panel slides back in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_MenuList : UIBase {
	
	/// <summary>
	/// Shows "used/max" for generals sent in battle; InitUIStyle, SetGeneralList, BattleListOnClick
	/// and the MoraleByMoney callback rewrite it, and turn it red once the used count reaches the
	/// table limit.
	/// </summary>
	public UILabel Label_Legend;
	/// <summary>
	/// Played by BattleListOnClick when a general slot is clicked while another general send is
	/// still pending.
	/// </summary>
	public UIButtonPlayAnimation Label_Legend_Ani;
	public UIImageButton IBTN_ALL;
	public UIButtonScale IBTN_ALL_Scale;
	public UIButtonOffset IBTN_ALL_Offset;
	public UIButtonSound IBTN_ALL_Sound;
	public UIButtonDelegate IBTN_ALL_Delegate;
	public UISprite Sprite_ALL_BG;
	public UISprite Sprite_ALL;
	
	public UIImageButton IBTN_Magic;
	public UIButtonScale IBTN_Magic_Scale;
	public UIButtonOffset IBTN_Magic_Offset;
	public UIButtonSound IBTN_Magic_Sound;
	public UIButtonDelegate IBTN_Magic_Delegate;
	public UISprite Sprite_Magic_BG;
	public UISprite Sprite_Magic;
	/// <summary>
	/// Static so that the static IncUseSkillNum and ResetUseSkillNum can reach it; whichever
	/// instance ran StartComponentLinks last owns it, and both methods check it for null first.
	/// </summary>
	public static UILabel Label_Magic;
	/// <summary>
	/// Played by BattleListOnMagicClick when a skill click is refused because the per-battle skill
	/// count has reached MAX_SKILL_NUM.
	/// </summary>
	public UIButtonPlayAnimation Label_Magic_Ani;
	
	/// <summary>
	/// InitUIStyle hides it and resets its color; the list builders for battle, building, recycle
	/// and general styles show it again, and InitUIStyle gives it a per-style color.
	/// </summary>
	public UISprite Sprite_background;
	
	/// <summary>
	/// Hidden template GameObject that CreatNewItem clones for every slot; Init takes it from
	/// ListItem_Templet_1 and deactivates it, so the template itself is never shown as a slot.
	/// </summary>
	private GameObject Templet_1;
	/// <summary>
	/// Pool of slot records in grid order. Nothing in this class removes entries: the builders only
	/// append via CreatNewItem and reuse slots from index 0. Because slots are filled from index 0
	/// upward after CloseAllItem, the per-frame update loops stop at the first inactive slot.
	/// </summary>
	private List<ListItem> _Items;
	/// <summary>
	/// Cached by SetBuildingList for the road entry and compared in UpdateBuildList each frame;
	/// RoadID 0 means the current building list has no road slot, and UpdateBuildList then does
	/// nothing.
	/// </summary>
	private int RoadID;
	private int RoadCount;
	private int MaxRoadCount;
	/// <summary>
	/// Panel_Clip position recorded right after SetGeneralList resets the drag; AssignGeneralOnDrag
	/// measures scrolling from this point to decide which general slots stay active.
	/// </summary>
	private UnityEngine.Vector3 generalDefaultPos;
	/// <summary>
	/// These Default values are captured from the first pooled slot in Init, with fallbacks if that
	/// fails; SetItem writes them back into every slot it fills so that gray or general layouts
	/// applied earlier do not carry over.
	/// </summary>
	public UnityEngine.Vector3 DefaultSIconV;
	public UnityEngine.Vector3 DefaultNumBGV;
	public UnityEngine.Vector3 DefaultTextV;
	public UnityEngine.Vector3 DefaultNumV;
	public UnityEngine.Vector3 DefaultTextScale;
	public UnityEngine.Color DefaultFSpriteC;
	public UnityEngine.Color DefaultLblC;
	/// <summary>
	/// False until the first Update, which builds the main list once and sets it; Update does no
	/// per-frame work before then.
	/// </summary>
	private bool mStarted;
	/// <summary>
	/// Set by a task menu click or by UpdateMainNewMail when the award flag of task row 10 is set;
	/// once true, the "!" reminder on the task entry is no longer drawn.
	/// </summary>
	private bool taskIsOpen;
	/// <summary>
	/// Time.time at which the current slide half ends; DoMove and the end of the outward half each
	/// set it to now plus MoveTimeSpeed.
	/// </summary>
	private float MoveEndTime;
	/// <summary>
	/// True during the outward half of a slide; Update clears it when the half ends, after
	/// rebuilding the list.
	/// </summary>
	private bool _isMoveOut;
	/// <summary>
	/// Resting local position, taken in Init right after the panel is placed at DefaultPosX and
	/// DefaultPosY; both slide halves interpolate between it and outPos.
	/// </summary>
	private UnityEngine.Vector3 inPos;
	private UnityEngine.Vector3 outPos = new UnityEngine.Vector3(50f, 0f, 4000f);
	/// <summary>
	/// Local offset given to slot 0's mail-mark panel in the building style, set in RefreshNewMail;
	/// other styles reset that panel to zero.
	/// </summary>
	private readonly UnityEngine.Vector3 FixRoadMail = new UnityEngine.Vector3(0f, -30f, 0f);
	
	/// <summary>
	/// Resting position that Init applies and that Update reapplies every frame in which no slide
	/// is running.
	/// </summary>
	private const float DefaultPosX = -118.7f;
	private const float DefaultPosY = 0;
	public const string ITEMNAME_PREFIX = "ListItem_";
	/// <summary>
	/// Slot GameObject name: the prefix plus the pool index padded to three digits, so index 7
	/// becomes "ListItem_007". The padding keeps name order equal to index order, so "ListItem_010"
	/// sorts after "ListItem_009" when the grid sorts its children by name.
	/// </summary>
	public const string ITEMNAME = ITEMNAME_PREFIX + "{0:000}";
	/// <summary>
	/// Each public prefix below is joined with the unpadded slot index to rename a cloned child,
	/// e.g. "Lbl_ListItem_5"; the private TEMPLET names are the template's child names that
	/// CreatNewItem looks up before renaming.
	/// </summary>
	public const string ITEMNAME_SPRITE = "Sprite_" + ITEMNAME_PREFIX;
	private const string ITEMNAME_TEMPLET_SPRITE = "Sprite_Templet_1";
	public const string ITEMNAME_SPRITE_SMALLICON = "Sprite_SIcon_";
	private const string ITEMNAME_TEMPLET_SMALLSPRITE = "Sprite_SIcon_Templet_1";
	public const string ITEMNAME_TYPEICON = "Sprite_TypeIcon_";
	private const string ITEMNAME_TEMPLTE_TYPEICON = "Sprite_TypeIcon_Templat_1";
	public const string ITEMNAME_FSPRITE = "FSprite_" + ITEMNAME_PREFIX;
	private const string ITEMNAME_TEMPLET_FSPRITE = "FSprite_Templet_1";
	public const string ITEMNAME_LABLE = "Lbl_" + ITEMNAME_PREFIX;
	private const string ITEMNAME_TEMPLET_LABLE = "Lbl_Templet_1";
	public const string ITEMNAME_PNL_NEWMAIL = "Pnl_NewMail_";
	private const string ITEMNAME_TEMPLET_PNL_NEWMAIL = "Pnl_Templet_NewMail_1";
	public const string ITEMNAME_LBL_NEWMAIL = "Lbl_NewMail_";
	private const string ITEMNAME_TEMPLET_LBL_NEWMAIL = "Lbl_Templet_NewMail_1";
	public const string ITEMNAME_SPRITE_NEWMAIL = "Sprite_NewMail_";
	private const string ITEMNAME_TEMPLET_SPRITE_NEWMAIL = "Sprite_Templet_NewMail_1";
	/// <summary>
	/// The buff slider child is renamed with "_" and the index, while its background and label
	/// children keep their template names and are found beneath it.
	/// </summary>
	public const string ITEMNAME_SLIDER_ITEMBUFF = "ItemBuff";
	private const string ITEMNAME_SSPRITE_ITEMBUFF = "SSprite_ItemBuff_BG";
	private const string ITEMNAME_LABEL_ITEMBUFF = "Lbl_ItemBuff";
	public const string ITEMNAME_LABLE_NUM = "Lbel_" + ITEMNAME_PREFIX + "Num_";
	private const string ITEMNAME_TEMPLET_LABLE_NUM = "Lbel_Templet_Num_1";
	public const string ITEMNAME_BGNUM = "SSprite_NumBG_";
	private const string ITEMNAME_TEMPLET_BGNUM = "SSprite_Templet_NumBG_1";
	public const string ITEMNAME_LBG = "SSprite_LBG_";
	private const string ITEMNAME_TEMPLET_LBG = "SSprite_Templet_LBG_1";
	public const string ITEMNAME_SBG = "SSprite_SBG_";
	private const string ITEMNAME_TEMPLET_SBG = "SSprite_Templet_SBG_1";
	
	public const string ITEMNAME_SKILLBG1 = "SSprite_SkBG1_";
	private const string ITEMNAME_TEMPLET_SKILLBG1 = "SSprite_Skill_BG1_1";
	
	public const string ITEMNAME_SKILLBG2 = "SSprite_SkBG2_";
	private const string ITEMNAME_TEMPLET_SKILLBG2 = "SSprite_Skill_BG2_1";
	
	public const string ITEMNAME_SNUMBG = "SSprite_SkNBG_";
	private const string ITEMNAME_TEMPLET_SNUMBG = "SSprite_Skill_NumBG_1";
	
	public const string ITEMNAME_SKILLICON = "SSprite_Sk_ICON_";
	private const string ITEMNAME_TEMPLET_SKILLICON = "Sprite_Skill_ICON_1";
	
	public const string ITEMNAME_SMARK1 = "SSprite_SK_Mark1_";
	private const string ITEMNAME_TEMPLET_SMARK1 = "Sprite_Skill_SIcon1_1";
	
	public const string ITEMNAME_GStatus = "Sprite_General_Status_";
	private const string ITEMNAME_TEMPLET_GStatus = "Sprite_GStatus_1";
	
	public const string ITEMNAME_CROWN = "Sprite_Crown_";
	private const string ITEMNAME_TEMPLET_CROWN = "Sprite_Crown_1";
	
	public const string ITEMNAME_SKILL_NUM = "Lbel_Skill_Num_";
	private const string ITEMNAME_TEMPLET_SKILL_NUM = "Lbel_Skill_Number_1";
	
	public UIPanel Panel_Clip;
	public UIDraggablePanel Panel_Clip_Draggable;
	public UIGrid Grid_List;
	public UICenterOnChild Grid_List_Center;
	
	public UIDragPanelContents ListItem_Templet_1;
	public UIButtonDelegate ListItem_Templet_1_Delegate;
	public UILabel Lbl_Templet_1;
	public UISlicedSprite SSprite_Templet_1;
	public UISprite Sprite_Templet_1;
	public UISprite Sprite_SIcon_Templet_1;
	public UISprite Sprite_TypeIcon_Templat_1;
	public UILabel Lbel_Templet_Num_1;
	public UISprite Sprite_BGSize_Templet_1;
	public UISprite Sprite_SBGSize_Templet_1;
	public UISlicedSprite SSprite_Templet_LBG_1;
	public UISlicedSprite SSprite_Templet_SBG_1;
	public UISlicedSprite SSprite_Templet_NumBG_1;
	public UIPanel Pnl_Templet_NewMail_1;
	public UILabel Lbl_Templet_NewMail_1;
	public UISprite Sprite_Templet_NewMail_1;
	
	public UIImageButton IBTN_Add;
	public UIButtonScale IBTN_Add_Scale;
	public UIButtonOffset IBTN_Add_Offset;
	public UIButtonSound IBTN_Add_Sound;
	public UIButtonDelegate IBTN_Add_Delegate;
	public UISprite Sprite_Add_BG;
	public UISprite Sprite_Add;
	
	public UIImageButton IBTN_Rcycle;
	public UIButtonScale IBTN_Rcycle_Scale;
	public UIButtonOffset IBTN_Rcycle_Offset;
	public UIButtonSound IBTN_Rcycle_Sound;
	public UIButtonDelegate IBTN_Rcycle_Delegate;
	public UISprite Sprite_Recycle_BG;
	public UISprite Sprite_Recycle;
	
	public UIImageButton IBTN_Melee;
	public UIButtonScale IBTN_Melee_Scale;
	public UIButtonOffset IBTN_Melee_Offset;
	public UIButtonSound IBTN_Melee_Sound;
	public UIButtonDelegate IBTN_Melee_Delegate;
	public UISprite Sprite_Melee_BG;
	public UISprite Sprite_Melee;
	
	public UIImageButton IBTN_Range;
	public UIButtonScale IBTN_Range_Scale;
	public UIButtonOffset IBTN_Range_Offset;
	public UIButtonSound IBTN_Range_Sound;
	public UIButtonDelegate IBTN_Range_Delegate;
	public UISprite Sprite_Range_BG;
	public UISprite Sprite_Range;
	
	public UIImageButton IBTN_Support;
	public UIButtonScale IBTN_Support_Scale;
	public UIButtonOffset IBTN_Support_Offset;
	public UIButtonSound IBTN_Support_Sound;
	public UIButtonDelegate IBTN_Support_Delegate;
	public UISprite Sprite_Support_BG;
	public UISprite Sprite_Support;
	
	public UIImageButton IBTN_Legend;
	public UIButtonScale IBTN_Legend_Scale;
	public UIButtonOffset IBTN_Legend_Offset;
	public UIButtonSound IBTN_Legend_Sound;
	public UIButtonDelegate IBTN_Legend_Delegate;
	public UISprite Sprite_Legend_BG;
	public UISprite Sprite_Legend;
	
	//#Const
	private const int UI_TABTAG_BUILD = 0;
	/// <summary>
	/// Tags written onto the tab buttons' delegates in Init; OnTabClick reads them to pick the
	/// style to switch to.
	/// </summary>
	private const int UI_TABTAG_RECYCLE = 1;
	private const int UI_TABTAG_MELEE = 2;
	private const int UI_TABTAG_RANGE = 3;
	private const int UI_TABTAG_SUPPORT = 4;
	private const int UI_TABTAG_LEGEND = 5;
	private const int UI_TABTAG_ALL = 6;
	private const int UI_TABTAG_MAGIC = 7;
	/// <summary>
	/// Tab background depths: SwitchTab and the building and recycle builders put the active tab's
	/// background at 1 and inactive ones at -1.
	/// </summary>
	private const int UI_TAB_DEPTH_ZERO = -1;
	private const int UI_TAB_DEPTH_ONE = 1;
	/// <summary>
	/// Second key on each slot's delegate. Tag alone can repeat across kinds (a troop ID and a
	/// skill index can be equal), so GetItem, SetLable and the skill cooldown resets compare Tag2
	/// as well. CloseAllItem sets it back to TAG2_NONE.
	/// </summary>
	public const int TAG2_NONE = 0;
	public const int TAG2_DRAGONSKILL = 1;
	public const int TAG2_GUILDSKILL = 2;
	public const int TAG2_GENERAL = 3;
	public const int TAG2_HEROCOIN = 4;
	/// <summary>
	/// Grid cell heights that InitUIStyle applies per style before filling; AssignGeneralOnDrag
	/// divides scroll distance by 192, the GRID_LIST_GENERAL height.
	/// </summary>
	private const float GRID_LIST_SMALL = 160f;
	private const float GRID_LIST_MAIN_LARGE = 165f;
	private const float GRID_LIST_VISIT_LARGE = 180f;
	private const float GRID_LIST_GENERAL = 192f;
	/// <summary>
	/// Factor applied to a type icon after MakePixelPerfect, e.g. a 64-unit icon ends up about 28.8
	/// units.
	/// </summary>
	public const float TYPE_ICON_SCALE = 0.45f;
	/// <summary>
	/// Values for NowStyle. 11 is not defined, and the switch in Update uses the same numbers as
	/// literals (1, 2, 7 to 10, 12, 13), so renumbering these requires editing that switch too.
	/// </summary>
	public const int UISTYLE_NONE = 0;
	public const int UISTYLE_BATTLELIST = 1;
	public const int UISTYLE_BUILDING = 2;
	public const int UISTYLE_MAIN = 3;
	public const int UISTYLE_ASSIGNTROOP = 4;
	public const int UISTYLE_RECYCLE = 5;
	public const int UISTYLE_VISIT = 6;
	public const int UISTYLE_MELEE = 7;
	public const int UISTYLE_RANGE = 8;
	public const int UISTYLE_SUPPORT = 9;
	public const int UISTYLE_LEGEND = 10;
	public const int UISTYLE_MAGIC = 12;
	public const int UISTYLE_GENERAL = 13;
	public const bool NEW_BATTLE_LIST = true;
	/// <summary>
	/// Delegate tags of main menu slots, from GetMainMenuListTagByItemName; CheckMainListOpen also
	/// passes the UI_MAINTAG_GUILD value, 11, to Beginer.Pass.
	/// </summary>
	public const int UI_MAINTAG_BUILD = 0;
	public const int UI_MAINTAG_WAR = 1;
	public const int UI_MAINTAG_TROOP = 2;
	public const int UI_MAINTAG_TECHNOLOGY = 3;
	public const int UI_MAINTAG_EXPLORE = 4;
	public const int UI_MAINTAG_TASK = 5;
	public const int UI_MAINTAG_PLAYERINVENTORY = 6;
	public const int UI_MAINTAG_RANK = 7;
	public const int UI_MAINTAG_ACHIEVEMENT = 8;
	public const int UI_MAINTAG_OPTION = 9;
	public const int UI_MAINTAG_HEROCOIN = 10;
	public const int UI_MAINTAG_GUILD = 11;
	public const int UI_MAINTAG_OTHER = 12;
	public const int UI_MAINTAG_GENERAL = 13;
	public const int UI_VISITTAG_RANK = 0;
	public const int MAX_MENULIST_VISIT = 1;
	/// <summary>
	/// Slot index, not a tag: UpdateBuildingNewMail shows the unused-road count only on slot 0 of
	/// the building list.
	/// </summary>
	public const int UI_MAINTAG_BUILD_ROAD = 0;
	/// <summary>
	/// Mail-mark texts: counts above 9 are shown as "9+", and "!" is the task reminder.
	/// </summary>
	public const string UI_MAIL_VERY_MORE = "9+";
	public const string UI_MAIL_REMIND = "!";
	/// <summary>
	/// Seconds for each half of the slide; Update divides the remaining time by it to get the
	/// interpolation factor.
	/// </summary>
	private const float MoveTimeSpeed = 0.3f;

	/// <summary>
	/// Scale of every slot in the main style; OnPlayItemAnomFinished reapplies it after a slot's
	/// button animation ends.
	/// </summary>
	public UnityEngine.Vector3 BTN_MAIN_ITEM_SCALE = new UnityEngine.Vector3(0.9f, 0.9f, 1f);
	/// <summary>
	/// Picture entries use a 160x180 collider and a 142x172 large background; the text-only main
	/// entry uses the 160x90 collider and 142x86 background further down.
	/// </summary>
	public UnityEngine.Vector3 DefaultItemBoxColliderSize = new UnityEngine.Vector3(160f, 180f, 0);
	public UnityEngine.Vector3 DefaultBtnScale = new UnityEngine.Vector3(142f, 172f, 1f);
	/// <summary>
	/// Positions used by SetItem for a locked entry (icon name empty, level above 0): small icon,
	/// number background and number move to these.
	/// </summary>
	public UnityEngine.Vector3 GraySIconV = new UnityEngine.Vector3(-27.52f, -39.3f, 0);
	public UnityEngine.Vector3 GrayNumBGV = new UnityEngine.Vector3(9f, -60f, 0f);
	public UnityEngine.Vector3 GraySNumV = new UnityEngine.Vector3(18.7f, -60.8838f, -5f);
	public UnityEngine.Vector3 OtherItemBoxColliderSize = new UnityEngine.Vector3(160f, 90f, 0);
	public UnityEngine.Vector3 OtherBtnSCALE = new UnityEngine.Vector3(142f, 86f, 1f);
	/// <summary>
	/// The Remind pair is the larger task "!" mark; the Default pair is the normal count mark in
	/// the main list.
	/// </summary>
	public UnityEngine.Vector3 RemindMarkTextScale = new UnityEngine.Vector3(44f, 32f, 1f);
	public UnityEngine.Vector3 RemindMarkTextPOS = new UnityEngine.Vector3(55.5f, 82f, -15f);
	public UnityEngine.Vector3 DefaultMarkTextScale = new UnityEngine.Vector3(20f, 20f, 1f);
	public UnityEngine.Vector3 DefaultMarkTextPOS = new UnityEngine.Vector3(52f, 83f, -15f);

	/// <summary>
	/// Colors SetItem applies to the label, cooldown fill and picture of a locked entry.
	/// </summary>
	public UnityEngine.Color GrayFpriteC = new UnityEngine.Color(159f / 255f, 149f / 255f, 125f / 255f);
	public UnityEngine.Color GrayIconC = new UnityEngine.Color(144f / 255f, 139f / 255f, 122f / 255f);
	public UnityEngine.Color GrayLblC = new UnityEngine.Color(159f / 255f, 149f / 255f, 125f / 255f);
	/// <summary>
	/// Built from 0-255 components and divided by 255, so alpha 180 becomes about 0.71 and alpha
	/// 120 about 0.47.
	/// </summary>
	private UnityEngine.Color Build_BackGround_Color = new UnityEngine.Color(255f,255f,255f,255f)/255f;
	private UnityEngine.Color Battle_BackGround_Color = new UnityEngine.Color(255f,255f,255f,180f)/255f;
	private UnityEngine.Color General_BackGround_Color = new UnityEngine.Color(255f,255f,255f,120f)/255f;
	private UnityEngine.Color Battle_Tab_Off_Color = new UnityEngine.Color(255f,255f,255f,255f)/255f;
	private UnityEngine.Color Battle_Tab_ON_Color = new UnityEngine.Color(139f,241f,255f,255f)/255f;
	
	public UnityEngine.Color RemindMarkTextColor = new UnityEngine.Color(255f / 255f, 248f / 255f, 0f / 255f);
	public UnityEngine.Color RemindMarkBGColor = new UnityEngine.Color(255f / 255f, 248f / 255f, 0f / 255f);
	public UnityEngine.Color DefaultMarkTextColor = new UnityEngine.Color(1f, 1f, 1f);
	public UnityEngine.Color DefaultMarkBGColor = new UnityEngine.Color(1f, 1f, 1f);

	/// <summary>
	/// SetItem indexes NameColor, NameEffectColor and NameBGColor with GeneralClass - 1, so classes
	/// 1 to 5 map to entries 0 to 4; class 3 uses the third entry.
	/// </summary>
	public static readonly UnityEngine.Color[] NameColor = new UnityEngine.Color[]{
		new UnityEngine.Color(179f / 255f, 255f / 255f, 159f / 255f, 1.0f),		//綠
		new UnityEngine.Color(82f / 255f, 242f / 255f, 255f / 255f, 1.0f),		//藍
		new UnityEngine.Color(242f / 255f, 210f / 255f, 75f / 255f, 1.0f),		//金
		new UnityEngine.Color(195f / 255f, 188f / 255f, 255f / 255f, 1.0f),		//紫
		new UnityEngine.Color(139f / 255f, 14f / 255f, 14f / 255f, 1.0f)		//紅
	};
	
	public static readonly UnityEngine.Color[] NameEffectColor = new UnityEngine.Color[]{
		new UnityEngine.Color(14f / 255f, 53f / 255f, 2f / 255f, 1.0f),	//濃綠
		new UnityEngine.Color(0f / 255f, 69f / 255f, 92f / 255f, 1.0f),	//濃藍
		new UnityEngine.Color(53f / 255f, 30f / 255f, 2f / 255f, 1.0f),	//濃金
		new UnityEngine.Color(23f / 255f, 2f / 255f, 53f / 255f, 1.0f),	//濃紫
		new UnityEngine.Color(228f / 255f, 122f / 255f, 122f / 255f, 1.0f)	//濃紅
	};
		
	public static readonly UnityEngine.Color[] NameBGColor = new UnityEngine.Color[] { 
		new UnityEngine.Color(179f / 255f, 255f / 255f, 159f / 255f, 1.0f),		//綠
		new UnityEngine.Color(82f / 255f, 242f / 255f, 255f / 255f, 1.0f),		//藍
		new UnityEngine.Color(242f / 255f, 210f / 255f, 75f / 255f, 1.0f),		//金
		new UnityEngine.Color(176f / 255f, 165f / 255f, 255f / 255f, 1.0f),		//紫
		new UnityEngine.Color(255f / 255f, 137f / 255f, 137f / 255f, 1.0f)		//紅
	};

	public static readonly UnityEngine.Color[] FlowerColor = new UnityEngine.Color[]{
		new UnityEngine.Color(199f / 255f, 1, 0, 1.0f),		//綠
		new UnityEngine.Color(92f / 255f, 1,  242f / 255f, 1.0f),		//藍
		new UnityEngine.Color(1,  247f / 255f,   144f / 255f, 1.0f),		
		new UnityEngine.Color(238f / 255f, 211f / 255f, 1, 1.0f),		//紫色
		new UnityEngine.Color(1,  144f / 255f, 144f / 255f, 1.0f)		//紅
	};

	public static readonly UnityEngine.Color[] InfoBGColor = new UnityEngine.Color[]{
		new UnityEngine.Color(240f/255f,1,185f / 255f, 1),		//綠
		new UnityEngine.Color(212f / 255f, 242f /255f , 232f / 255 , 1.0f),		//藍
		new UnityEngine.Color(1,246f/255f,208f/255f,1.0f),
		new UnityEngine.Color(245f / 255f, 221f /255f , 1 , 1.0f),		
		new UnityEngine.Color(1,246f/255f,208f/255f,1.0f)		//金
	};

	/// <summary>
	/// Static, so every instance and the static methods share one current style. SetUIStyle is its
	/// only writer here and keeps the previous value in OldStyle for SwitchTab.
	/// </summary>
	public static int NowStyle = 0;
	private static int OldStyle = 0;

	/// <summary>
	/// Holds the skill use count XORed with 584936; the initial value therefore reads back as 0
	/// through useSkillNum.
	/// </summary>
	public static int _useSkillNum = 584936;
	/// <summary>
	/// Loaded in Init from table parm 2, field N2. While it is 0, every use count compares as being
	/// at the limit.
	/// </summary>
	public static int MAX_SKILL_NUM = 0;

	public static int Style {
		get { return NowStyle; }
	}

	/// <summary>
	/// Reads and writes through the XOR mask: setting 3 stores 3 ^ 584936 and reading that gives 3
	/// again. Increments read, add one and store masked again.
	/// </summary>
	public static int useSkillNum {
		get { return _useSkillNum ^ 584936; }
		set { _useSkillNum = value ^ 584936; }
	}

	/// <summary>
	/// Fills the public component fields by walking all MonoBehaviours under this object, inactive
	/// ones included, and matching each component's GameObject name. Init reads these fields, so
	/// this must run first.
	/// </summary>
	private void StartComponentLinks () {
		MonoBehaviour[] _Components = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for (int i = 0; i < _Components.Length; ++i) {
			switch (_Components [i].gameObject.name) {
			case "Panel_Clip":
				// Every component is visited separately, so an object holding several component
				// types passes through the if-else chain once per component, and each type lands
				// in its own field. If two objects share a name, the one visited later overwrites
				// the field.
				if(_Components [i] as UIPanel != null) {
					Panel_Clip = _Components [i] as UIPanel;
				} else if(_Components [i] as UIDraggablePanel != null) {
					Panel_Clip_Draggable = _Components [i] as UIDraggablePanel;
				}
				break;
			case "Grid_List":
				if(_Components [i] as UICenterOnChild != null) {
					Grid_List_Center = _Components [i] as UICenterOnChild;
				} else if(_Components [i] as UIGrid != null) {
					Grid_List = _Components [i] as UIGrid;
				}
				break;
			case "ListItem_Templet_1":
				if(_Components [i] as UIDragPanelContents != null) {
					ListItem_Templet_1 = _Components [i] as UIDragPanelContents;
				} else if(_Components [i] as UIButtonDelegate != null) {
					ListItem_Templet_1_Delegate = _Components [i] as UIButtonDelegate;
				}
				break;
			case ITEMNAME_TEMPLET_LABLE:
				Lbl_Templet_1 = _Components [i] as UILabel;
				break;
			case "SSprite_Templet_1":
				SSprite_Templet_1 = _Components [i] as UISlicedSprite;
				break;
			case ITEMNAME_TEMPLET_SPRITE:
				Sprite_Templet_1 = _Components [i] as UISprite;
				break;
			case ITEMNAME_TEMPLET_SMALLSPRITE:
				Sprite_SIcon_Templet_1 = _Components [i] as UISprite;
				break;
			case ITEMNAME_TEMPLTE_TYPEICON:
				Sprite_TypeIcon_Templat_1 = _Components [i] as UISprite;
				break;
			case ITEMNAME_TEMPLET_LABLE_NUM:
				Lbel_Templet_Num_1 = _Components [i] as UILabel;
				break;
			case "Sprite_BGSize_Templet_1":
				Sprite_BGSize_Templet_1 = _Components [i] as UISprite;
				break;
			case "Sprite_SBGSize_Templet_1":
				Sprite_SBGSize_Templet_1 = _Components [i] as UISprite;
				break;
			case ITEMNAME_TEMPLET_LBG:
				SSprite_Templet_LBG_1 = _Components [i] as UISlicedSprite;
				break;
			case ITEMNAME_TEMPLET_SBG:
				SSprite_Templet_SBG_1 = _Components [i] as UISlicedSprite;
				break;
			case ITEMNAME_TEMPLET_BGNUM:
				SSprite_Templet_NumBG_1 = _Components [i] as UISlicedSprite;
				break;
			case ITEMNAME_TEMPLET_PNL_NEWMAIL:
				Pnl_Templet_NewMail_1 = _Components [i] as UIPanel;
				break;
			case ITEMNAME_TEMPLET_LBL_NEWMAIL:
				Lbl_Templet_NewMail_1 = _Components [i] as UILabel;
				break;
			case ITEMNAME_TEMPLET_SPRITE_NEWMAIL:
				Sprite_Templet_NewMail_1 = _Components [i] as UISprite;
				break;
			case "IBTN_Add":
				if(_Components [i] as UIImageButton != null) {
					IBTN_Add = _Components [i] as UIImageButton;
				} else if(_Components [i] as UIButtonScale != null) {
					IBTN_Add_Scale = _Components [i] as UIButtonScale;
				} else if(_Components [i] as UIButtonOffset != null) {
					IBTN_Add_Offset = _Components [i] as UIButtonOffset;
				} else if(_Components [i] as UIButtonSound != null) {
					IBTN_Add_Sound = _Components [i] as UIButtonSound;
				} else if(_Components [i] as UIButtonDelegate != null) {
					IBTN_Add_Delegate = _Components [i] as UIButtonDelegate;
				}
				break;
			case "IBTN_Rcycle":
				if(_Components [i] as UIImageButton != null) {
					IBTN_Rcycle = _Components [i] as UIImageButton;
				} else if(_Components [i] as UIButtonScale != null) {
					IBTN_Rcycle_Scale = _Components [i] as UIButtonScale;
				} else if(_Components [i] as UIButtonOffset != null) {
					IBTN_Rcycle_Offset = _Components [i] as UIButtonOffset;
				} else if(_Components [i] as UIButtonSound != null) {
					IBTN_Rcycle_Sound = _Components [i] as UIButtonSound;
				} else if(_Components [i] as UIButtonDelegate != null) {
					IBTN_Rcycle_Delegate = _Components [i] as UIButtonDelegate;
				}
				break;
			case "Sprite_Add_BG":
				Sprite_Add_BG = _Components [i] as UISprite;
				break;
			case "Sprite_Recycle_BG":
				Sprite_Recycle_BG = _Components [i] as UISprite;
				break;
			case "Sprite_background":
				Sprite_background = _Components [i] as UISprite;
				break;
			case "Sprite_Add":
				Sprite_Add = _Components [i] as UISprite;
				break;
			case "Sprite_Recycle":
				Sprite_Recycle = _Components [i] as UISprite;
				break;
			case "IBTN_Melee":
				if(_Components [i] as UIImageButton != null) {
					IBTN_Melee = _Components [i] as UIImageButton;
				} else if(_Components [i] as UIButtonScale != null) {
					IBTN_Melee_Scale = _Components [i] as UIButtonScale;
				} else if(_Components [i] as UIButtonOffset != null) {
					IBTN_Melee_Offset = _Components [i] as UIButtonOffset;
				} else if(_Components [i] as UIButtonSound != null) {
					IBTN_Melee_Sound = _Components [i] as UIButtonSound;
				} else if(_Components [i] as UIButtonDelegate != null) {
					IBTN_Melee_Delegate = _Components [i] as UIButtonDelegate;
				}
				break;
			case "Sprite_Melee":
				Sprite_Melee = _Components [i] as UISprite;
				break;
			case "Sprite_Melee_BG":
				Sprite_Melee_BG = _Components [i] as UISprite;
				break;
			case "IBTN_Range":
				if(_Components [i] as UIImageButton != null) {
					IBTN_Range = _Components [i] as UIImageButton;
				} else if(_Components [i] as UIButtonScale != null) {
					IBTN_Range_Scale = _Components [i] as UIButtonScale;
				} else if(_Components [i] as UIButtonOffset != null) {
					IBTN_Range_Offset = _Components [i] as UIButtonOffset;
				} else if(_Components [i] as UIButtonSound != null) {
					IBTN_Range_Sound = _Components [i] as UIButtonSound;
				} else if(_Components [i] as UIButtonDelegate != null) {
					IBTN_Range_Delegate = _Components [i] as UIButtonDelegate;
				}
				break;
			case "Sprite_Range":
				Sprite_Range = _Components [i] as UISprite;
				break;
			case "Sprite_Range_BG":
				Sprite_Range_BG = _Components [i] as UISprite;
				break;
			case "IBTN_Support":
				if(_Components [i] as UIImageButton != null) {
					IBTN_Support = _Components [i] as UIImageButton;
				} else if(_Components [i] as UIButtonScale != null) {
					IBTN_Support_Scale = _Components [i] as UIButtonScale;
				} else if(_Components [i] as UIButtonOffset != null) {
					IBTN_Support_Offset = _Components [i] as UIButtonOffset;
				} else if(_Components [i] as UIButtonSound != null) {
					IBTN_Support_Sound = _Components [i] as UIButtonSound;
				} else if(_Components [i] as UIButtonDelegate != null) {
					IBTN_Support_Delegate = _Components [i] as UIButtonDelegate;
				}
				break;
			case "Sprite_Support":
				Sprite_Support = _Components [i] as UISprite;
				break;
			case "Sprite_Support_BG":
				Sprite_Support_BG = _Components [i] as UISprite;
				break;
			case "IBTN_Legend":
				if(_Components [i] as UIImageButton != null) {
					IBTN_Legend = _Components [i] as UIImageButton;
				} else if(_Components [i] as UIButtonScale != null) {
					IBTN_Legend_Scale = _Components [i] as UIButtonScale;
				} else if(_Components [i] as UIButtonOffset != null) {
					IBTN_Legend_Offset = _Components [i] as UIButtonOffset;
				} else if(_Components [i] as UIButtonSound != null) {
					IBTN_Legend_Sound = _Components [i] as UIButtonSound;
				} else if(_Components [i] as UIButtonDelegate != null) {
					IBTN_Legend_Delegate = _Components [i] as UIButtonDelegate;
				}
				break;
			case "Sprite_Legend":
				Sprite_Legend = _Components [i] as UISprite;
				break;
			case "Sprite_Legend_BG":
				Sprite_Legend_BG = _Components [i] as UISprite;
				break;
			case "Label_Legend":
				Label_Legend = _Components [i] as UILabel;
				break;
			case "Label_Legend_Ani":
				if(_Components [i] as UIButtonPlayAnimation != null) {
					Label_Legend_Ani = _Components [i] as UIButtonPlayAnimation;
				}
				break;
			case "IBTN_ALL":
				if(_Components [i] as UIImageButton != null) {
					IBTN_ALL = _Components [i] as UIImageButton;
				} else if(_Components [i] as UIButtonScale != null) {
					IBTN_ALL_Scale = _Components [i] as UIButtonScale;
				} else if(_Components [i] as UIButtonOffset != null) {
					IBTN_ALL_Offset = _Components [i] as UIButtonOffset;
				} else if(_Components [i] as UIButtonSound != null) {
					IBTN_ALL_Sound = _Components [i] as UIButtonSound;
				} else if(_Components [i] as UIButtonDelegate != null) {
					IBTN_ALL_Delegate = _Components [i] as UIButtonDelegate;
				}
				break;
			case "Sprite_ALL":
				Sprite_ALL = _Components [i] as UISprite;
				break;
			case "Sprite_ALL_BG":
				Sprite_ALL_BG = _Components [i] as UISprite;
				break;
			case "IBTN_Magic":
				if(_Components [i] as UIImageButton != null) {
					IBTN_Magic = _Components [i] as UIImageButton;
				} else if(_Components [i] as UIButtonScale != null) {
					IBTN_Magic_Scale = _Components [i] as UIButtonScale;
				} else if(_Components [i] as UIButtonOffset != null) {
					IBTN_Magic_Offset = _Components [i] as UIButtonOffset;
				} else if(_Components [i] as UIButtonSound != null) {
					IBTN_Magic_Sound = _Components [i] as UIButtonSound;
				} else if(_Components [i] as UIButtonDelegate != null) {
					IBTN_Magic_Delegate = _Components [i] as UIButtonDelegate;
				}
				break;
			case "Sprite_Magic":
				Sprite_Magic = _Components [i] as UISprite;
				break;
			case "Sprite_Magic_BG":
				Sprite_Magic_BG = _Components [i] as UISprite;
				break;
			case "Label_Magic":
				Label_Magic = _Components [i] as UILabel;
				break;
			case "Label_Magic_Ani":
				if(_Components [i] as UIButtonPlayAnimation != null) {
					Label_Magic_Ani = _Components [i] as UIButtonPlayAnimation;
				}
				break;
			// Components on objects with other names are skipped.
			default:
				continue;
			}
		}
	}
	
	/// <summary>
	/// Links components before Init, because Init reads the template, grid, draggable panel and tab
	/// button delegates.
	/// </summary>
	public void Awake(){
		StartComponentLinks ();
		Init ();
	}
	
	/// <summary>
	/// Sets up the pool and shared defaults: creates the slot list, places the panel at its resting
	/// position, hides the template, loads the skill limit and creates the first 20 slots before
	/// capturing defaults from slot 0.
	/// </summary>
	public void Init(){
		_Items = new List<ListItem>();
		// inPos is taken after this placement, so the slide's return target is always the default
		// resting position.
		base.transform.localPosition = new UnityEngine.Vector3(DefaultPosX,DefaultPosY,base.transform.localPosition.z);
		inPos = base.transform.localPosition;
		Templet_1 = ListItem_Templet_1.gameObject;
		Templet_1.SetActive(false);
		MAX_SKILL_NUM = Main.TableManager.GetParm(2).N2;
		// Twenty slots are created up front; the builders add more only when their count exceeds
		// the pool.
		CreatNewItem(20);
		Grid_List_Center.enabled = false;
		// Saves slot 0's label, icon and number layout and colors as the defaults SetItem
		// restores. If anything here throws, an error is logged and fixed values are used instead,
		// so SetItem still has defaults.
		try {
			DefaultSIconV = _Items[0].SmallIcon.cachedTransform.localPosition;
			DefaultTextV = _Items[0].Text.cachedTransform.localPosition;
			DefaultNumV =  _Items[0].TextNumber.cachedTransform.localPosition;
			DefaultNumBGV = _Items[0].BGNumber.cachedTransform.localPosition;
			DefaultFSpriteC = _Items[0].ColdDown.color;
			DefaultLblC = _Items[0].Text.color;
			DefaultTextScale = _Items[0].Text.cachedTransform.localScale;
		} catch (Exception ex) {
			Debug.LogError(String.Format("MenuList Init Save DefaultColor Error:{0}",ex));
			DefaultSIconV = new UnityEngine.Vector3(-53f,-35f,0);
			DefaultTextV = new UnityEngine.Vector3(0,69.40463f,0);
			DefaultNumV = new UnityEngine.Vector3(0,-60.8838f,0);
			DefaultNumBGV = new UnityEngine.Vector3(0,-60,0);
			DefaultTextScale = new UnityEngine.Vector3(28f,28f,1f); 
			DefaultFSpriteC = new UnityEngine.Color(253f/255f,113f/255f,113f/255f);
			DefaultLblC = new UnityEngine.Color(243f/255f,200f/255f,96f/255f);
		}
		
		// Each tab button gets its UI_TABTAG number and shares one OnTabClick handler, which reads
		// the tag back from the sender.
		IBTN_Add_Delegate.Tag = UI_TABTAG_BUILD;
		IBTN_Rcycle_Delegate.Tag = UI_TABTAG_RECYCLE;
		IBTN_Add_Delegate.OnClick_Event = OnTabClick;
		IBTN_Rcycle_Delegate.OnClick_Event = OnTabClick;
		
		IBTN_Melee_Delegate.Tag = UI_TABTAG_MELEE;
		IBTN_Range_Delegate.Tag = UI_TABTAG_RANGE;
		IBTN_Support_Delegate.Tag = UI_TABTAG_SUPPORT;
		IBTN_Legend_Delegate.Tag = UI_TABTAG_LEGEND;
		IBTN_ALL_Delegate.Tag = UI_TABTAG_ALL;
		IBTN_Magic_Delegate.Tag = UI_TABTAG_MAGIC;
		
		IBTN_Melee_Delegate.OnClick_Event = OnTabClick;
		IBTN_Range_Delegate.OnClick_Event = OnTabClick;
		IBTN_Support_Delegate.OnClick_Event = OnTabClick;
		IBTN_Legend_Delegate.OnClick_Event = OnTabClick;
		IBTN_ALL_Delegate.OnClick_Event = OnTabClick;
		IBTN_Magic_Delegate.OnClick_Event = OnTabClick;
		
		// Drops any action registered before Init.
		_DoMoveEnd = null;
	}
	
	/// <summary>
	/// Per-frame work, only after the first frame: per-style cooldown refreshes, then the slide. On
	/// the very first frame it only builds the main list.
	/// </summary>
	public void Update(){
		if (mStarted) {
			// Literal cases equal the UISTYLE constants: 7 to 10 and 13 refresh the skill launcher
			// slots, 12 also the magic list, 1 the troop list plus launcher slots, and 2 the road
			// slot of the building list.
			switch(NowStyle){
			case 7:
				UpdateMagicSlotList();
				break;
			case 8:
				UpdateMagicSlotList();
				break;
			case 9:
				UpdateMagicSlotList();
				break;
			case 10:
				UpdateMagicSlotList();
				break;
			case 13:
				UpdateMagicSlotList();
				break;
			case 12:
				UpdateMagicList();
				UpdateMagicSlotList();
				break;
			case 1:
				UpdateBattleList();
				UpdateMagicSlotList();
				break;
			case 2:
				UpdateBuildList();
				break;
			}
			// While a half is running, the factor (MoveEndTime - Time.time) / MoveTimeSpeed falls
			// from 1 to 0.
			if(Time.time < MoveEndTime){
				if(_isMoveOut){
					// Outward half: Lerp(outPos, inPos, t) with t falling from 1 to 0 moves from
					// inPos toward outPos; with 0.15 s left, t is 0.5 and the panel is midway.
					base.transform.localPosition = UnityEngine.Vector3.Lerp(outPos,inPos,(MoveEndTime - Time.time)/MoveTimeSpeed);
				}else{
					// Return half: Lerp(inPos, outPos, t) moves from outPos back to inPos as t
					// falls.
					base.transform.localPosition = UnityEngine.Vector3.Lerp(inPos,outPos,(MoveEndTime - Time.time)/MoveTimeSpeed);
				}
			}else{
				// When the outward half ends, the list is rebuilt for the new style, the return
				// half is timed, mail marks are refreshed for styles 3 and 4, and any registered
				// actions run once and are dropped.
				if(_isMoveOut){
					InitUIStyle();
					MoveEndTime = Time.time + MoveTimeSpeed;
					switch (NowStyle) {
					case 3:
						RefreshNewMail();
						break;
					case 4:
						RefreshNewMail();
						break;
					}
					if(_DoMoveEnd != null){
						_DoMoveEnd();
					}
					_DoMoveEnd = null;
				}else{
					base.transform.localPosition = new UnityEngine.Vector3(DefaultPosX,DefaultPosY,base.transform.localPosition.z);
				}
				// Also cleared when no slide was running, so the next frame only snaps to the
				// resting position.
				_isMoveOut = false;
			}
		} else {
			// First frame: builds the main list whatever NowStyle is, then enables the per-frame
			// work.
			SetMainList();
			mStarted = true;
		}
	}
	
	/// <summary>
	/// Actions run once when the next outward slide ends, after the list is rebuilt; Update clears
	/// it afterward. While it is non-null, UpdateMagicList and UpdateMagicSlotList skip their work.
	/// </summary>
	private event System.Action _DoMoveEnd = null;
	/// <summary>
	/// Several actions can be added; they run together at the end of the next outward slide.
	/// </summary>
	public void RegisterDoMoveEnd(System.Action act){
		_DoMoveEnd += act;
	}
	public void DeRegisterDoMoEnd(System.Action act){
		_DoMoveEnd -= act;
	}
	/// <summary>
	/// Starts an outward slide; the list for the current NowStyle is rebuilt by Update when it
	/// ends, so the style must be set before calling this.
	/// </summary>
	public void DoMove(){
		MoveEndTime = Time.time + MoveTimeSpeed;
		_isMoveOut = true;
	}
	
	/// <summary>
	/// Resets the scroll position once after the first frame setup.
	/// </summary>
	public void Start(){
		Panel_Clip_Draggable.ResetPosition();
	}

	/// <summary>
	/// OldStyle changes only when the style really changes, so setting the same style twice keeps
	/// the older one for SwitchTab to clear.
	/// </summary>
	public static void SetUIStyle(int Style){
		if (Style != NowStyle) {
			OldStyle = NowStyle;
		}
		NowStyle = Style;
	}
	
	/// <summary>
	/// Rebuilds the list for the current style and refreshes mail marks on opening, then enables
	/// dragging on the menu list instance held by UIManager.
	/// </summary>
	public override void Open(){
		base.Open();
		InitUIStyle();
		RefreshNewMail();
		Main.UIManager.UIMenuList.Panel_Clip_Draggable.enabled = true;
	}
	
	public override void Open(UIButtonPlayAnimation AniPlayer){
		base.Open(AniPlayer);
		InitUIStyle();
		RefreshNewMail();
		Main.UIManager.UIMenuList.Panel_Clip_Draggable.enabled = true;
	}
	
	/// <summary>
	/// Closing sets the style to none; SwitchTab then clears the highlight of the last tab and,
	/// with NowStyle none, highlights nothing.
	/// </summary>
	public override void Close(){
		base.Close();
		SetUIStyle(UISTYLE_NONE);
		SwitchTab();
	}
		
	
	/// <summary>
	/// During a game restart the close skips the animation player.
	/// </summary>
	public override void Close(UIButtonPlayAnimation AniPlayer){
		if (Main.GameStatus == EGameStatus.ReStartGame){
			base.Close();
		}else{
			base.Close(AniPlayer);
		}
		SetUIStyle(UISTYLE_NONE);
		SwitchTab();
	}

	/// <summary>
	/// Maps a displayed menu text to its UI_MAINTAG value by comparing it with the two CONSTSTRING
	/// menu arrays in a fixed order; the first match wins and text matching none gives -1.
	/// </summary>
	public int GetMainMenuListTagByItemName(string strItemName){
		int vTag = -1;
		if(strItemName == CONSTSTRING.UI_MAIN_MENUITEM[0]){
			vTag = UI_MAINTAG_BUILD;
		}else if(strItemName == CONSTSTRING.UI_MAIN_MENUITEM[1]){
			vTag = UI_MAINTAG_WAR;
		}else if(strItemName == CONSTSTRING.UI_MAIN_MENUITEM[2]){
			vTag = UI_MAINTAG_TROOP;
		}else if(strItemName == CONSTSTRING.UI_MAIN_MENUITEM[3]){
			vTag = UI_MAINTAG_TASK;
		}else if(strItemName == CONSTSTRING.UI_MAIN_MENUITEM[4]){
			vTag = UI_MAINTAG_OTHER;
		}else if(strItemName == CONSTSTRING.UI_MAIN_OTHER_MENUITEM[0]){
			vTag = UI_MAINTAG_TECHNOLOGY;
		}else if(strItemName == CONSTSTRING.UI_MAIN_OTHER_MENUITEM[1]){
			vTag = UI_MAINTAG_PLAYERINVENTORY;
		}else if(strItemName == CONSTSTRING.UI_MAIN_OTHER_MENUITEM[2]){
			vTag = UI_MAINTAG_EXPLORE;
		}else if(strItemName == CONSTSTRING.UI_MAIN_OTHER_MENUITEM[3]){
			vTag = UI_MAINTAG_HEROCOIN;
		}else if(strItemName == CONSTSTRING.UI_MAIN_OTHER_MENUITEM[4]){
			vTag = UI_MAINTAG_RANK;
		}else if(strItemName == CONSTSTRING.UI_MAIN_OTHER_MENUITEM[5]){
			vTag = UI_MAINTAG_GUILD;
		}else if(strItemName == CONSTSTRING.UI_MAIN_OTHER_MENUITEM[6]){
			vTag = UI_MAINTAG_GENERAL;
		}else if(strItemName == CONSTSTRING.UI_MAIN_OTHER_MENUITEM[7]){
			vTag = UI_MAINTAG_ACHIEVEMENT;
		}else if(strItemName == CONSTSTRING.UI_MAIN_OTHER_MENUITEM[8]){
			vTag = UI_MAINTAG_OPTION;
		}
		return vTag;
	}

	/// <summary>
	/// Returns null for null or empty text and for text with no tag. The general entry uses "P"
	/// plus 39 padded to three digits ("P039"); any other tag uses "Main_" plus the tag, so the
	/// troop entry (tag 2) gets "Main_2".
	/// </summary>
	public string GetMainMenuListPicNameByItemName(string strItemName){
		string PicName = null;
		if(strItemName == null ||
			strItemName == string.Empty ||
			strItemName.Length == 0) {
			return PicName;
		}
		int ItemTag = GetMainMenuListTagByItemName(strItemName);
		if(ItemTag == UI_MAINTAG_GENERAL){
			PicName = string.Format("P{0:000}",39);
		}else if(ItemTag > -1){
			PicName = string.Format("Main_{0}",ItemTag);
		}
		return PicName;
	}
	
	/// <summary>
	/// Appends Number slots to the pool. Each clone is named from the current pool size, parented
	/// to the grid with z set to 0, wired to this class's event handlers, and has its child parts
	/// renamed with the index and cached in a ListItem record.
	/// </summary>
	private void CreatNewItem(int Number){
		for (int i=0; i<Number; i++){
			var item = UnityEngine.Object.Instantiate(Templet_1) as GameObject;
			item.name = string.Format(ITEMNAME,_Items.Count);
			item.transform.parent = Grid_List.gameObject.transform;
			item.transform.localPosition = new UnityEngine.Vector3(item.transform.localPosition.x,item.transform.localPosition.y,0);
			ListItem _item = new ListItem();
			_item.Item = item;
			_item.Delegate = item.GetComponent<UIButtonDelegate>();
			// -1 marks a slot as not yet filled; SetItem gives it a real tag, and
			// AssignGeneralOnDrag never activates a slot with -1.
			_item.Delegate.Tag = -1;
			_item.Delegate.OnClick_Event = OnClick_Event;
			_item.Delegate.OnPress_Event = OnPress_Event;
			_item.Delegate.OnRelease_Event = OnRelease_Event;
			_item.Delegate.OnMouseOut_Event = OnHover;
			_item.Delegate.OnDrag_Event = OnDrag_Event;
			// Only clones whose template carries a play-animation component get the
			// scale-restoring callback.
			UIButtonPlayAnimation vUIButtonPlayAnimation = item.GetComponent<UIButtonPlayAnimation>();
			if(vUIButtonPlayAnimation){
				vUIButtonPlayAnimation.onFinished = OnPlayItemAnomFinished;
			}
			
			// Each FindChild uses the template child name, which still exists on the fresh clone;
			// renaming afterward gives every slot's parts unique names.
			Transform trans = item.transform.FindChild(ITEMNAME_TEMPLET_LABLE);
			trans.gameObject.name = ITEMNAME_LABLE + _Items.Count;
			_item.Text = trans.gameObject.GetComponent<UILabel>();
			
			trans = item.transform.FindChild(ITEMNAME_TEMPLET_FSPRITE);
			trans.gameObject.name = ITEMNAME_FSPRITE + _Items.Count;
			_item.ColdDown = trans.gameObject.GetComponent<UIFilledSprite>();
			
			trans = item.transform.FindChild(ITEMNAME_TEMPLET_SPRITE);
			trans.gameObject.name = ITEMNAME_SPRITE + _Items.Count;
			_item.Sprite = trans.gameObject.GetComponent<UISprite>();
			
			trans = item.transform.FindChild(ITEMNAME_TEMPLET_SMALLSPRITE);
			trans.gameObject.name = ITEMNAME_SPRITE_SMALLICON + _Items.Count;
			_item.SmallIcon = trans.gameObject.GetComponent<UISprite>();

			trans = item.transform.FindChild(ITEMNAME_TEMPLTE_TYPEICON);
			trans.gameObject.name = ITEMNAME_TYPEICON + _Items.Count;
			_item.TypeIcon = trans.gameObject.GetComponent<UISprite>();
			
			trans = item.transform.FindChild(ITEMNAME_TEMPLET_LABLE_NUM);
			trans.gameObject.name = ITEMNAME_LABLE_NUM + _Items.Count;
			_item.TextNumber = trans.gameObject.GetComponent<UILabel>();
			
			trans = item.transform.FindChild(ITEMNAME_TEMPLET_BGNUM);
			trans.gameObject.name = ITEMNAME_BGNUM + _Items.Count;
			_item.BGNumber = trans.gameObject.GetComponent<UISlicedSprite>();
			
			trans = item.transform.FindChild(ITEMNAME_TEMPLET_LBG);
			trans.gameObject.name = ITEMNAME_LBG + _Items.Count;
			_item.BGL = trans.gameObject.GetComponent<UISlicedSprite>();
			
			trans = item.transform.FindChild(ITEMNAME_TEMPLET_SBG);
			trans.gameObject.name = ITEMNAME_SBG + _Items.Count;
			_item.BGS = trans.gameObject.GetComponent<UISlicedSprite>();
			
			trans = item.transform.FindChild(ITEMNAME_TEMPLET_PNL_NEWMAIL);
			trans.gameObject.name = ITEMNAME_PNL_NEWMAIL + _Items.Count;
			_item.PanelMail = trans.gameObject.GetComponent<UIPanel>();
			
			// The mail label and mail sprite live under the mail panel and start hidden;
			// RefreshNewMail and its helpers turn them on.
			var Tran_1 = trans.transform.FindChild(ITEMNAME_TEMPLET_LBL_NEWMAIL);
			Tran_1.gameObject.name = ITEMNAME_LBL_NEWMAIL + _Items.Count;
			_item.TextMail = Tran_1.gameObject.GetComponent<UILabel>();
			Tran_1.gameObject.SetActive(false);
			
			Tran_1 = trans.transform.FindChild(ITEMNAME_TEMPLET_SPRITE_NEWMAIL);
			Tran_1.gameObject.name = ITEMNAME_SPRITE_NEWMAIL + _Items.Count;
			_item.SpriteMail = Tran_1.gameObject.GetComponent<UISprite>();
			Tran_1.gameObject.SetActive(false);
			
			// The discount bar starts hidden; SetItem shows it only when a positive discount is
			// passed.
			var tran_2 = item.transform.FindChild(ITEMNAME_SLIDER_ITEMBUFF);
			tran_2.gameObject.name = ITEMNAME_SLIDER_ITEMBUFF+"_"+_Items.Count;
			_item.ItemBuff = tran_2.gameObject.GetComponent<UISlider>();
			var trans_2_1 = tran_2.FindChild(ITEMNAME_SSPRITE_ITEMBUFF);
			_item.SSprite_ItemBuff_BG  = trans_2_1.gameObject.GetComponent<UISlicedSprite>();
			trans_2_1 = tran_2.FindChild(ITEMNAME_LABEL_ITEMBUFF);
			_item.Lbl_ItemBuff = trans_2_1.gameObject.GetComponent<UILabel>();
			tran_2.gameObject.SetActive(false);

			// These three background parts keep their template names; only the cached GameObjects
			// are used to toggle them.
			var SBGTrans = item.transform.FindChild("Sprite_BGSize_Templet_1");
			_item.obj_BGSize_Templet_1 = SBGTrans.gameObject;
			SBGTrans = item.transform.FindChild("Sprite_SBGSize_Templet_1");
			_item.obj_SBGSize_Templet_1 = SBGTrans.gameObject;
			SBGTrans = item.transform.FindChild("SSprite_Templet_1");
			_item.objS_Templet_1 = SBGTrans.gameObject;
			_item.SSprite_Templet_1 = SBGTrans.gameObject.GetComponent<UISlicedSprite>();

			// Skill, status, crown and skill-number parts start hidden and are shown only by the
			// code paths that need them.
			var SkTrans = item.transform.FindChild(ITEMNAME_TEMPLET_SKILLBG1);
			SkTrans.gameObject.name = ITEMNAME_SKILLBG1 + _Items.Count;
			_item.Skill_BG1 = SkTrans.gameObject.GetComponent<UISlicedSprite>();
			SkTrans.gameObject.SetActive(false);

			SkTrans = item.transform.FindChild(ITEMNAME_TEMPLET_SKILLBG2);
			SkTrans.gameObject.name = ITEMNAME_SKILLBG2 + _Items.Count;
			_item.Skill_BG2 = SkTrans.gameObject.GetComponent<UISlicedSprite>();
			SkTrans.gameObject.SetActive(false);

			SkTrans = item.transform.FindChild(ITEMNAME_TEMPLET_SNUMBG);
			SkTrans.gameObject.name = ITEMNAME_SNUMBG + _Items.Count;
			_item.Skill_NumBG = SkTrans.gameObject.GetComponent<UISlicedSprite>();
			SkTrans.gameObject.SetActive(false);

			SkTrans = item.transform.FindChild(ITEMNAME_TEMPLET_SKILLICON);
			SkTrans.gameObject.name = ITEMNAME_SKILLICON + _Items.Count;
			_item.Skill_ICON = SkTrans.gameObject.GetComponent<UISprite>();
			SkTrans.gameObject.SetActive(false);

			SkTrans = item.transform.FindChild(ITEMNAME_TEMPLET_SMARK1);
			SkTrans.gameObject.name = ITEMNAME_SMARK1 + _Items.Count;
			_item.Skill_Icon1 = SkTrans.gameObject.GetComponent<UISprite>();
			SkTrans.gameObject.SetActive(false);

			SkTrans = item.transform.FindChild(ITEMNAME_TEMPLET_GStatus);
			SkTrans.gameObject.name = ITEMNAME_GStatus + _Items.Count;
			_item.GeneralStatus = SkTrans.gameObject.GetComponent<UISprite>();
			SkTrans.gameObject.SetActive(false);

			SkTrans = item.transform.FindChild(ITEMNAME_TEMPLET_CROWN);
			SkTrans.gameObject.name = ITEMNAME_CROWN + _Items.Count;
			_item.Crown = SkTrans.gameObject.GetComponent<UISprite>();
			SkTrans.gameObject.SetActive(false);

			SkTrans = item.transform.FindChild(ITEMNAME_TEMPLET_SKILL_NUM);
			SkTrans.gameObject.name = ITEMNAME_SKILL_NUM + _Items.Count;
			_item.Skill_Number = SkTrans.gameObject.GetComponent<UILabel>();
			SkTrans.gameObject.SetActive(false);

			_Items.Add(_item);
		}
		// Sorting is switched on for one Reposition so the grid orders children by name, which the
		// zero-padded names make equal to pool order, then switched off.
		Grid_List.sorted = true;
		Grid_List.Reposition();
		Grid_List.sorted = false;
	}
	
	/// <summary>
	/// Empties the visible list: clears each slot's cooldown fill, hides it and resets Tag2 to
	/// none. The skill launcher's slot cooldowns are also cleared. Tags are left in place.
	/// </summary>
	private void CloseAllItem(){
		for (int i=0; i<_Items.Count; i++){
			_Items[i].ColdDown.fillAmount = 0;
			_Items[i].Item.SetActive(false);
			Main.UIManager.UISkillLaunch.SetALLSKillSlotColdDown(0);
			// Clearing Tag2 keeps hidden slots from matching skill lookups in GetItem and the
			// skill cooldown resets.
			_Items[i].Delegate.Tag2 = TAG2_NONE;
		}
	}
	
	/// <summary>
	/// Activates the first Number slots without changing their contents; Number must not exceed the
	/// pool size.
	/// </summary>
	private void OpenItem(int Number){
		for (int i=0; i<Number; i++){
			_Items[i].Item.SetActive(true);
		}
	}
	
	/// <summary>
	/// Fills one slot. Index outside the pool is ignored. The slot is first reset to the defaults
	/// captured in Init, then picture, badges, text, number, colors, tags and discount are applied.
	/// Tag2 chooses the variant: skills and hero coins get a dark frame, generals take colors and a
	/// crown from their class.
	/// </summary>
	private void SetItem(int Index,string PicName,string IconName,string TypeIconName,int Tag,string Text,string Number,int dragonLv,int Discount,int Tag2){
		if (Index >= _Items.Count){
			return;
		}
		if (Index < 0){
			return;
		}
		// Reset block: undoes gray, general or text-only layouts that earlier fills may have left
		// on this reused slot.
		_Items[Index].Text.color = DefaultLblC;
		_Items[Index].ColdDown.color = DefaultFSpriteC;
		_Items[Index].Sprite.color = UnityEngine.Color.white;
		_Items[Index].SmallIcon.cachedTransform.localPosition = DefaultSIconV;
		_Items[Index].Text.cachedTransform.localPosition = DefaultTextV;
		_Items[Index].Text.cachedTransform.localScale = DefaultTextScale;
		_Items[Index].Text.effectStyle = UILabel.Effect.None;
		_Items[Index].TextNumber.cachedTransform.localPosition = DefaultNumV;
		_Items[Index].BGNumber.cachedTransform.localPosition = DefaultNumBGV;
		_Items[Index].obj_BGSize_Templet_1.SetActive(true);
		_Items[Index].obj_SBGSize_Templet_1.SetActive(true);
		_Items[Index].ColdDown.gameObject.SetActive(true);
		_Items[Index].Sprite.gameObject.SetActive(true);
		_Items[Index].objS_Templet_1.SetActive(true);
		_Items[Index].GeneralStatus.cachedGameObject.SetActive(false);
		RDBGeneralSpace vGeneralSpace = null;
		// vData starts with ID 0; only a general slot whose save entry holds a general gets real
		// data, and later steps test ID != 0 before indexing the color arrays.
		GeneralData vData = new GeneralData(); vData.Init();
		if(Tag2 == TAG2_GENERAL){
			vGeneralSpace = Main.SaveData.GetGeneral(Tag);
			if(vGeneralSpace.HasGeneral){
				vData = Main.TableManager.GetGeneralData(vGeneralSpace.GeneralID);
			}
		}
		// Picture entries always use the default collider and background size; the text-only
		// overload may have shrunk them.
		BoxCollider vBoxCollider = _Items[Index].Item.GetComponent<BoxCollider>();
		if(vBoxCollider){
			vBoxCollider.size = DefaultItemBoxColliderSize;
		}
		_Items[Index].BGL.transform.localScale = DefaultBtnScale;
		if (NowStyle == UISTYLE_MAIN) {
			_Items[Index].Item.transform.localScale = BTN_MAIN_ITEM_SCALE;
		} else {
			_Items[Index].Item.transform.localScale = UnityEngine.Vector3.one;
		}
		
		_Items[Index].Item.SetActive(true);
		GlobalFunction.SetSprite(_Items[Index].Sprite,PicName,string.Empty);
		_Items[Index].Sprite.MakePixelPerfect();
		// Skill, coin and general pictures are forced to 90x90 after pixel-perfect sizing; plain
		// entries keep their natural size.
		if(Tag2 != TAG2_NONE){
			_Items[Index].Sprite.cachedTransform.localScale = new Vector3(90f, 90f, 1f);
		}

		// Skills and hero coins use one frame sprite, everything else the other.
		var SBGPicName = string.Empty;
		switch(Tag2){
		case TAG2_DRAGONSKILL:
		case TAG2_GUILDSKILL:
		case TAG2_HEROCOIN:
			SBGPicName = "BOD_002";
			break;
		default:
			SBGPicName = "BOD_013";
			break;
		}
		GlobalFunction.SetSprite(_Items[Index].SSprite_Templet_1,SBGPicName,string.Empty);
		var SBGColor = UnityEngine.Color.white;
		switch(Tag2){
		case TAG2_DRAGONSKILL:
		case TAG2_GUILDSKILL:
		case TAG2_HEROCOIN:
			SBGColor = new UnityEngine.Color(25f/255f,33f/255f,45f/255f,1.0f);	//濃黑
			break;
		case TAG2_GENERAL:
			// Class-indexed background: GeneralClass 2 uses NameBGColor[1]. A general slot without
			// data falls back to white.
			if (vData.ID != 0) {
				SBGColor = NameBGColor[vData.GeneralClass - 1];
			} else {
				SBGColor = UnityEngine.Color.white;
			}
			break;
		default:
			SBGColor = UnityEngine.Color.white;
			break;
		}
		_Items[Index].SSprite_Templet_1.color = SBGColor;
		
		// The targeted-effect icon is hidden here; callers show it again through SetTargetedEffect
		// after filling.
		GlobalFunction.SetActiveCarefully(_Items[Index].Skill_ICON.cachedGameObject,false);

		// General slots with data take the class name color; all other slots keep the label color
		// set by the reset block.
		switch(Tag2){
		case TAG2_GENERAL:
			if(vData.ID != 0){
				SBGColor = NameColor[vData.GeneralClass -1];
			}
			break;
		default:
			SBGColor = _Items[Index].Text.color;
			break;
		}
		_Items[Index].Text.color = SBGColor;
		
		// Outline effect only for general slots with data; every other slot has no label effect.
		SBGColor = UnityEngine.Color.white;
		switch(Tag2){
		case TAG2_GENERAL:
			if(vData.ID != 0){
				_Items[Index].Text.effectStyle = UILabel.Effect.Outline;
				SBGColor = NameEffectColor[vData.GeneralClass -1];
			}
			break;
		default:
			_Items[Index].Text.effectStyle = UILabel.Effect.None;
			SBGColor = UnityEngine.Color.white;
			break;
		}
		_Items[Index].Text.effectColor = SBGColor;
		
		// Badge rules. No icon name and level 0 hides the badge. No icon name with a level above 0
		// makes a locked entry: gray colors, moved badge and number, a fixed badge sprite, and the
		// number text replaced by the level.
		if(IconName == string.Empty && dragonLv == 0){
			_Items[Index].SmallIcon.gameObject.SetActive(false);
		}else if(IconName == string.Empty && dragonLv > 0 ){
			_Items[Index].SmallIcon.gameObject.SetActive(true);
			_Items[Index].Text.color = GrayLblC;
			_Items[Index].ColdDown.color = GrayFpriteC;
			_Items[Index].Sprite.color = GrayIconC;
			
			_Items[Index].SmallIcon.cachedTransform.localPosition = GraySIconV;
			_Items[Index].TextNumber.cachedTransform.localPosition = GraySNumV;
			_Items[Index].BGNumber.cachedTransform.localPosition = GrayNumBGV;
			
			GlobalFunction.SetSprite(_Items[Index].SmallIcon,"ICON_015",string.Empty);
			_Items[Index].SmallIcon.MakePixelPerfect();
			// The passed Number is discarded here, so a locked entry with level 12 shows "12".
			Number = dragonLv.ToString();
		}else{
			_Items[Index].SmallIcon.gameObject.SetActive(true);
			GlobalFunction.SetSprite(_Items[Index].SmallIcon,IconName,string.Empty);
			_Items[Index].SmallIcon.MakePixelPerfect();
			if(Tag2 != TAG2_NONE){
				_Items[Index].SmallIcon.cachedTransform.localScale = new Vector3(46f,46f,1);
			}
			
			if(dragonLv > 0){
				Debug.LogError("Menulist Use DragonLv, But Has Icon(Double Use)");
			}
		}
		
		// Empty type icon name hides it; otherwise it is sized pixel-perfect and then multiplied
		// by TYPE_ICON_SCALE.
		if (TypeIconName == string.Empty){
			_Items[Index].TypeIcon.gameObject.SetActive(false);
		}
		else{
			_Items[Index].TypeIcon.gameObject.SetActive(true);
			GlobalFunction.SetSprite(_Items[Index].TypeIcon,TypeIconName,string.Empty);
			_Items[Index].TypeIcon.MakePixelPerfect();
			_Items[Index].TypeIcon.cachedTransform.localScale =
				_Items[Index].TypeIcon.cachedTransform.localScale * TYPE_ICON_SCALE;
		}
		
		// The mail-mark panel goes back to zero because the text-only overload moves it down by
		// 40.
		GameObject TextObjParent = _Items[Index].SpriteMail.transform.parent.gameObject;
		
		TextObjParent.transform.localPosition = UnityEngine.Vector3.zero;
		// The crown shows only for a general with table data and uses the class-to-sprite lookup;
		// it is hidden for every other slot.
		if (Tag2 == TAG2_GENERAL) {
			_Items[Index].Crown.cachedGameObject.SetActive(true);
			if (vData.ID != 0) {
				GlobalFunction.SetSprite(_Items[Index].Crown, GlobalFunction.GetGeneralClassNameByLevel(vData.GeneralClass), string.Empty);
			} else {
				_Items[Index].Crown.cachedGameObject.SetActive(false);
			}
		} else {
			_Items[Index].Crown.cachedGameObject.SetActive(false);
		}		
		
		// Tag and Tag2 are what clicks, GetItem and the cooldown updates use to recognise this
		// slot afterward.
		_Items[Index].Delegate.Tag = Tag;
		_Items[Index].Delegate.Tag2 = Tag2;
		_Items[Index].Text.text = Text;
		_Items[Index].Text.MakePixelPerfect();
		_Items[Index].TextNumber.text = Number;
		// General names get a narrower fixed label scale, applied after MakePixelPerfect so it is
		// not undone.
		if(Tag2 == TAG2_GENERAL){
			_Items[Index].Text.cachedTransform.localScale = new Vector3(22f, 26f, 1f);
		}
		// An empty label uses the small background, a non-empty one the large background.
		if(Text == string.Empty){
			_Items[Index].BGL.gameObject.SetActive(false);
			_Items[Index].BGS.gameObject.SetActive(true);
		}else{
			_Items[Index].BGL.gameObject.SetActive(true);
			_Items[Index].BGS.gameObject.SetActive(false);
		}
		// The number background shows only when a number text is set.
		if(Number == string.Empty){
			_Items[Index].BGNumber.gameObject.SetActive(false);
		}else{
			_Items[Index].BGNumber.gameObject.SetActive(true);
		}		

		// A positive discount shows the buff bar with "+N%" and a fixed suffix, so 20 reads "+20%"
		// followed by that suffix; zero or negative hides the bar.
		if(Discount > 0){
			string DiscText = string.Format("+{0}%",Discount) + "折扣";
			_Items[Index].Lbl_ItemBuff.text = DiscText;
			_Items[Index].ItemBuff.gameObject.SetActive(true);
		}else{
			_Items[Index].ItemBuff.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Plain-entry shortcut: no icon name, no type icon, Tag2 none. The main list passes its lock
	/// level as dragonLv here, so a locked entry turns gray.
	/// </summary>
	private void SetItem(int Index,string PicName,int Tag,string Text,string Number,int dragonLv,int Discount){
		SetItem(Index,PicName,string.Empty,string.Empty,Tag,Text,Number,dragonLv,Discount,TAG2_NONE);
	}
	
	/// <summary>
	/// Text-only variant used for the last main menu entry: hides the picture, cooldown, badge,
	/// crown and status parts and lays out a large outlined label instead. It does not touch Tag2.
	/// </summary>
	private void SetItem(int Index,string TypeIconName,int Tag,string Text,string Number){
		if (Index >= _Items.Count){
			return;
		}
		if (Index < 0){
			return;
		}
		_Items[Index].Text.color = DefaultLblC;
		_Items[Index].ColdDown.color = DefaultFSpriteC;
		_Items[Index].Sprite.color = UnityEngine.Color.white;
		_Items[Index].SmallIcon.cachedTransform.localPosition = DefaultSIconV;
		_Items[Index].BGNumber.cachedTransform.localPosition = DefaultNumBGV;
		_Items[Index].obj_BGSize_Templet_1.SetActive(false);
		_Items[Index].obj_SBGSize_Templet_1.SetActive(false);
		_Items[Index].ColdDown.gameObject.SetActive(false);
		_Items[Index].Sprite.gameObject.SetActive(false);
		_Items[Index].objS_Templet_1.SetActive(false);
		_Items[Index].SmallIcon.gameObject.SetActive(false);
		GlobalFunction.SetActiveCarefully(_Items[Index].Crown.cachedGameObject,false);
		GlobalFunction.SetActiveCarefully(_Items[Index].GeneralStatus.cachedGameObject,false);
		
		BoxCollider vBoxCollider = _Items[Index].Item.GetComponent<BoxCollider>();
		// In the main style the entry is scaled like the others but gets the shorter 160x90
		// collider and 142x86 background; elsewhere it keeps the default sizes.
		if (NowStyle == UISTYLE_MAIN) {
			_Items[Index].Item.transform.localScale = BTN_MAIN_ITEM_SCALE;
			if(vBoxCollider){
				vBoxCollider.size = OtherItemBoxColliderSize;
			}
			_Items[Index].BGL.transform.localScale = OtherBtnSCALE;
		} else {
			_Items[Index].Item.transform.localScale = UnityEngine.Vector3.one;
			if(vBoxCollider){
				vBoxCollider.size = DefaultItemBoxColliderSize;
			}
			_Items[Index].BGL.transform.localScale = DefaultBtnScale;
		}		
		
		_Items[Index].Item.SetActive(true);
		
		if (TypeIconName == string.Empty){
			_Items[Index].TypeIcon.gameObject.SetActive(false);
		}
		else{
			_Items[Index].TypeIcon.gameObject.SetActive(true);
			// The type icon atlas is looked up from the sprite name; if none is found the atlas is
			// cleared and the icon draws nothing.
			UIAtlas TypeIconAtlas = Main.TextureManager.GetAtlasFromTexture(TypeIconName);
			if(TypeIconAtlas != null){
				_Items[Index].TypeIcon.atlas = TypeIconAtlas;
				_Items[Index].TypeIcon.spriteName = TypeIconName;
				_Items[Index].TypeIcon.MakePixelPerfect();
				_Items[Index].TypeIcon.transform.localScale = _Items[Index].TypeIcon.transform.localScale * TYPE_ICON_SCALE;
			}else{
				_Items[Index].TypeIcon.atlas = null;
			}
		}
		
		GameObject TextObjParent = _Items[Index].SpriteMail.transform.parent.gameObject;
		
		// Moves the mail-mark panel down to y = -40 for this shorter layout; the other SetItem
		// overload puts it back at zero.
		UnityEngine.Vector3 ParentPosition = TextObjParent.transform.localPosition;
		ParentPosition.y = -40;
		TextObjParent.transform.localPosition = ParentPosition;
		
		_Items[Index].Delegate.Tag = Tag;
		_Items[Index].Text.text = Text;
		_Items[Index].TextNumber.text = Number;
		
		// Fixed label layout for the text-only entry: position (8, 30), scale 75, outlined; the
		// number label moves to y = -14.
		UnityEngine.Vector3 vPosition = _Items[Index].Text.cachedTransform.localPosition;
		vPosition.x = 8;
		vPosition.y = 30;
		_Items[Index].Text.cachedTransform.localPosition = vPosition;
		
		UnityEngine.Vector3 vScale = _Items[Index].Text.cachedTransform.localScale;
		vScale = new UnityEngine.Vector3(75f,75f,1f);
		_Items[Index].Text.cachedTransform.localScale = vScale;
		
		_Items[Index].Text.effectStyle = UILabel.Effect.Outline;
		_Items[Index].Text.effectColor = new UnityEngine.Color( 0.17f, 0.07f, 0.07f );

		vPosition = _Items[Index].TextNumber.cachedTransform.localPosition;
		vPosition.y = -14f;
		_Items[Index].TextNumber.cachedTransform.localPosition = vPosition;
		
		if(Text == string.Empty){
			_Items[Index].BGL.gameObject.SetActive(false);
			_Items[Index].BGS.gameObject.SetActive(true);
		}else{
			_Items[Index].BGL.gameObject.SetActive(true);
			_Items[Index].BGS.gameObject.SetActive(false);
		}
		
		if(Number == string.Empty){
			_Items[Index].BGNumber.gameObject.SetActive(false);
		}else{
			_Items[Index].BGNumber.gameObject.SetActive(true);
		}		
	}
	
	/// <summary>
	/// Returns the first pooled slot whose Tag2 and Tag both match, hidden slots included, or null
	/// when none does. Tag2 defaults to none, so plain calls look for troop and menu entries.
	/// </summary>
	public GameObject GetItem(int Tag,int Tag2 = TAG2_NONE){
		for (int i=0; i<_Items.Count; i++){
			if(_Items[i].Delegate.Tag2 != Tag2){
				continue;
			}
			if (_Items[i].Delegate.Tag == Tag){
				return _Items[i].Item;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Sets the cooldown fill on every slot with this Tag, whatever its Tag2; UpdateBuildList uses
	/// it for the road entry.
	/// </summary>
	private void SetColdDown(int Tag,float ColdTime){
		for (int i=0; i<_Items.Count; i++){
			if (_Items[i].Delegate.Tag == Tag){
				_Items[i].ColdDown.fillAmount = ColdTime;
			}
		}
	}
	
	/// <summary>
	/// Writes a troop count into that troop's slot as plain text with an empty label. Ignored while
	/// the fight manager is waiting for data, viewing a city or finishing or counting a battle.
	/// </summary>
	public void SetLable(int TroopID,int number){
		switch (Main.FightDataManager.ManageStatus) {
		case FightDataManage.status.WaitData:
		case FightDataManage.status.ViewCity:
		case FightDataManage.status.BattleFinish:
		case FightDataManage.status.BattleCount:
			break;
		default:
			SetLable(TroopID,string.Empty,number.ToString(),TAG2_NONE);
			break;
		}
	}
	
	/// <summary>
	/// Writes label and number into every slot matching both Tag and Tag2; several matching slots
	/// are all updated.
	/// </summary>
	private void SetLable(int Tag,string Text,string Number,int Tag2){
		for (int i = 0; i < _Items.Count; i++) {
			if(_Items[i].Delegate.Tag2 != Tag2){
				continue;
			}
			if (_Items [i].Delegate.Tag == Tag) {
				_Items [i].Text.text = Text;
				_Items [i].TextNumber.text = Number;
			}
		}		
	}

	/// <summary>
	/// Sets every pooled slot's label empty and number to "0", under the same fight-status
	/// exceptions as SetLable.
	/// </summary>
	public void ClearLable_Numner_text_to_zero()
	{
		switch (Main.FightDataManager.ManageStatus) {
		case FightDataManage.status.WaitData:
		case FightDataManage.status.ViewCity:
		case FightDataManage.status.BattleFinish:
		case FightDataManage.status.BattleCount:
			break;
		default:
			for (int i = 0; i < _Items.Count; i++) {
				_Items [i].Text.text = "";
				_Items [i].TextNumber.text =  "0";
			}
			break;
		}
	}
	
	/// <summary>
	/// Light effects attached to slots: _Light marks a main menu entry, dragonSkill marks a skill
	/// slot made ready to cast.
	/// </summary>
	private RenderLight _Light = null;
	private RenderLight dragonSkill = null;
	/// <summary>
	/// Highlights one main menu entry, only in the main style and only after save flag 237 is set.
	/// Any previous highlight is destroyed first.
	/// </summary>
	public void ResetUILight(){
		if(NowStyle != UISTYLE_MAIN){
			return;
		}
		if(!Main.SaveData.FlagS.GetFlag_Infinity(237)){
			return;
		}

		int TotalCamp = Main.SaveData.TroopS.Max_TroopCamp;
		int TotalQuant = Main.SaveData.TroopS.Quant.TotalQuant;
		RParm Parm18 = Main.TableManager.GetParm(18);
		// Threshold is the camp capacity times parm 18's N1 over 100: capacity 200 with N1 50
		// gives 100.
		float TroopQuantPercent =  TotalCamp*Parm18.N1/100;
		if(_Light != null){
			_Light.Destroy();
			_Light = null;
		}
		GameObject vObj;
		// With more troops than the threshold the tag 1 entry (war) is highlighted, otherwise tag
		// 2 (troop); nothing is shown if that entry has no slot.
		if(TotalQuant > TroopQuantPercent){
			vObj = GetItem(1);
		}else{
			vObj = GetItem(2);
		}
		if(vObj == null){
			return;
		}
		_Light = Main.RenderManager.ShowUILightObject(67,0,vObj,vObj.transform.position,vObj.transform.position);
	}
	
	/// <summary>
	/// Resets shared parts, then builds the list for NowStyle: build and recycle tabs and battle
	/// tabs hidden, background hidden with the build color, slot light destroyed, skill and general
	/// counters rewritten. Each style case sets grid cell height and calls its builder.
	/// </summary>
	public void InitUIStyle(){
		Panel_Clip_Draggable.ResetPosition();
		IBTN_Add.gameObject.SetActive(false);
		IBTN_Rcycle.gameObject.SetActive(false);
		SetBattleTab(false);
		Sprite_background.color = Build_BackGround_Color;
		Sprite_background.gameObject.SetActive(false);
		if(_Light != null){
			_Light.Destroy();
			_Light = null;
		}
		Label_Magic.text = string.Format("{0}/{1}", useSkillNum, MAX_SKILL_NUM);
		Label_Magic.color = (useSkillNum >= MAX_SKILL_NUM) ? Color.red : Color.white;
		Label_Legend.text = string.Format("{0}/{1}", Main.FightDataManager.UseGeneralNum, Main.TableManager.GetParm(71).N1);
		Label_Legend.color = (Main.FightDataManager.UseGeneralNum >= Main.TableManager.GetParm(71).N1) ? Color.red : Color.white;
		// Slot highlights on the skill launcher are cleared unless a dragon skill is in manual
		// mode.
		if(Main.UIManager.UISkillLaunch != null){
			if(Main.FightDataManager.DragonSkillManualStatus == 0){
				Main.UIManager.UISkillLaunch.ClearSkillSlotLight();
			}
		}
		switch (NowStyle) {
		case UISTYLE_BATTLELIST:
		case UISTYLE_MELEE:
		case UISTYLE_RANGE:
		case UISTYLE_SUPPORT:
			Sprite_background.color = Battle_BackGround_Color;
			Grid_List.cellHeight = GRID_LIST_SMALL;
			SetBattleList();
			break;
		case UISTYLE_LEGEND:
			Sprite_background.color = Battle_BackGround_Color;
			Grid_List.cellHeight = GRID_LIST_GENERAL;
			SetGeneralBattleList();
			break;
		case UISTYLE_MAGIC:
			Sprite_background.color = Battle_BackGround_Color;
			Grid_List.cellHeight = GRID_LIST_SMALL;
			SetMagicList();
			break;
		case UISTYLE_BUILDING:
			Grid_List.cellHeight = GRID_LIST_SMALL;
			SetBuildingList();
			break;
		case UISTYLE_MAIN:
			Grid_List.cellHeight = GRID_LIST_MAIN_LARGE;
			SetMainList();
			break;
		case UISTYLE_VISIT:
			Grid_List.cellHeight = GRID_LIST_VISIT_LARGE;
			SetVisitList();
			break;
		case UISTYLE_ASSIGNTROOP:
			Grid_List.cellHeight = GRID_LIST_SMALL;
			SetTechTroopList();
			break;
		case UISTYLE_GENERAL:
			Sprite_background.color = General_BackGround_Color;
			Grid_List.cellHeight = GRID_LIST_GENERAL;
			SetGeneralList();
			RefreshNewMail();	
			break;
		case UISTYLE_RECYCLE:
			Grid_List.cellHeight = GRID_LIST_SMALL;
			// With nothing to recycle the style falls back to building and this method runs again;
			// the building case does not recurse, so this happens at most once.
			if(Main.BuildingManager.RecycleList.Count == 0){
				SetUIStyle(UISTYLE_BUILDING);
				RefreshNewMail();
				InitUIStyle();
			}else{
				SetRecycleList();
			}
			break;
		// Style none and any other value close three other game UIs instead of filling the list.
		default:
			Main.UIManager.CloseGameUI(3);
			Main.UIManager.CloseGameUI(20);
			Main.UIManager.CloseGameUI(67);
			break;
		}
	}
	
	/// <summary>
	/// Shows or hides all six battle filter tabs together.
	/// </summary>
	public void SetBattleTab(bool Type){
		IBTN_Melee.gameObject.SetActive(Type);
		IBTN_Range.gameObject.SetActive(Type);
		IBTN_Support.gameObject.SetActive(Type);
		IBTN_Legend.gameObject.SetActive(Type);
		IBTN_ALL.gameObject.SetActive(Type);
		IBTN_Magic.gameObject.SetActive(Type);
	}
	
	/// <summary>
	/// Only acts while the game is in build status; otherwise the build and recycle tabs are left
	/// as they are.
	/// </summary>
	public void ShowBuildTab(bool isShow){
		if (Main.GameStatus != EGameStatus.Build) {
			return;
		}
		if(isShow){
			IBTN_Add.gameObject.SetActive(true);
			IBTN_Rcycle.gameObject.SetActive(true);
		}else{
			IBTN_Add.gameObject.SetActive(false);
			IBTN_Rcycle.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Tab handler. In battle styles the tab's tag selects a battle style and the list is rebuilt
	/// at once; in building or recycle style it selects one of those and starts a slide, and the
	/// list is rebuilt when the slide-out ends. Clicks in other styles do nothing.
	/// </summary>
	public void OnTabClick(object Sender,object e){
		UIButtonDelegate vDelegate = Sender as UIButtonDelegate;
		switch (NowStyle) {
		case UISTYLE_BATTLELIST:
		case UISTYLE_MELEE:
		case UISTYLE_RANGE:
		case UISTYLE_SUPPORT:
		case UISTYLE_LEGEND:
		case UISTYLE_MAGIC:
			if (Sender == null) {
				return;
			}
			if (vDelegate == null) {
				return;
			}
			switch (vDelegate.Tag) {
			case UI_TABTAG_ALL:
				// Clicking the tab of the current style returns early, so the list is not rebuilt
				// and the tab row is left as it is.
				if(NowStyle == UISTYLE_BATTLELIST){
					return;
				}
				SetUIStyle(UISTYLE_BATTLELIST);
				InitUIStyle();
				break;
			case UI_TABTAG_MELEE:
				if(NowStyle == UISTYLE_MELEE){
					return;
				}
				SetUIStyle(UISTYLE_MELEE);
				InitUIStyle();
				break;
			case UI_TABTAG_RANGE:
				if(NowStyle == UISTYLE_RANGE){
					return;
				}
				SetUIStyle(UISTYLE_RANGE);
				InitUIStyle();
				break;
			case UI_TABTAG_SUPPORT:
				if(NowStyle == UISTYLE_SUPPORT){
					return;
				}
				SetUIStyle(UISTYLE_SUPPORT);
				InitUIStyle();
				break;
			case UI_TABTAG_LEGEND:
				if(NowStyle == UISTYLE_LEGEND){
					return;
				}
				SetUIStyle(UISTYLE_LEGEND);
				InitUIStyle();
				// Switching to the general tab also finishes beginner step 0 and may replay step
				// 126 while that step is still pending.
				if (Main.BeginerManager.BeginerCheck(126)) {
					Main.BeginerManager.BeginerFinish (0);
					if(!Main.BeginerManager.IsShowTalk92){
						Main.BeginerManager.BeginerDo(126,false);
					}
				}
				break;
			case UI_TABTAG_MAGIC:
				if(NowStyle == UISTYLE_MAGIC){
					return;
				}
				SetUIStyle(UISTYLE_MAGIC);
				InitUIStyle();
				break;
			default:
				break;
			}
			// Reached after any switch, including an unknown tag, so the battle tabs end up
			// visible.
			SetBattleTab(true);
			break;
		case UISTYLE_BUILDING:
		case UISTYLE_RECYCLE:
			if(Sender == null){
				return;
			}
			if(vDelegate == null){
				return;
			}
			switch(vDelegate.Tag){
			case UI_TABTAG_BUILD:
				if(NowStyle == UISTYLE_BUILDING){
					return;
				}
				SetUIStyle(UISTYLE_BUILDING);
				RefreshNewMail();
				// The style changes now but the list is rebuilt by Update after the outward slide.
				DoMove();
				break;
			case UI_TABTAG_RECYCLE:
				if(NowStyle == UISTYLE_RECYCLE){
					return;
				}
				// The recycle tab is ignored while nothing can be recycled.
				if(Main.BuildingManager.RecycleList.Count == 0){
					return;
				}
				SetUIStyle(UISTYLE_RECYCLE);
				RefreshNewMail();
				DoMove();
				break;
			default:
				break;
			}
			// Battle tabs are hidden after any building or recycle tab click that did not return
			// early.
			SetBattleTab(false);
			break;
		}
	}
	
	/// <summary>
	/// Restores the 0.9 main-style scale after a slot's button animation ends, so the animation
	/// does not leave the slot at another size.
	/// </summary>
	private void OnPlayItemAnomFinished(ActiveAnimation anim)
    {   
		if (NowStyle == UISTYLE_MAIN) {
			anim.transform.localScale = BTN_MAIN_ITEM_SCALE;
		}
    }
	
	
	/// <summary>
	/// Slot click router by style; styles without a handler ignore the click.
	/// </summary>
	private void OnClick_Event(object Sender,object e){		
		// Outside the magic style, a slot click clears launcher highlights unless a dragon skill
		// is in manual mode.
		if(NowStyle != UISTYLE_MAGIC && Main.UIManager.UISkillLaunch != null){
			if(Main.FightDataManager.DragonSkillManualStatus == 0){
				Main.UIManager.UISkillLaunch.ClearSkillSlotLight();
			}
		}
		switch (NowStyle) {
		case UISTYLE_BATTLELIST:
		case UISTYLE_MELEE:
		case UISTYLE_RANGE:
		case UISTYLE_SUPPORT:
		case UISTYLE_LEGEND:
			BattleListOnClick(Sender,e);
			break;
		case UISTYLE_MAGIC:
			BattleListOnMagicClick(Sender, e);
			break;
		case UISTYLE_MAIN:
			MainOnClick(Sender,e);
			break;
		case UISTYLE_ASSIGNTROOP:
			AssignTroopOnClick(Sender,e);
			break;
		case UISTYLE_GENERAL:
			AssignGeneralOnClick(Sender,e);
			break;
		case UISTYLE_VISIT:
			VisitRankOnClick(Sender,e);
			break;
		default:
			return;
		}
	}
	
	/// <summary>
	/// Marks the list as pressed for other code to read; only the main style reacts further, with a
	/// sound.
	/// </summary>
	private void OnPress_Event(object Sender,object e){
		bPanel_ClipPress = true;
		switch (NowStyle) {
		case UISTYLE_MAIN:
			MainOnPress(Sender,e);
			break;
		default:
			return;
		}
	}
	
	/// <summary>
	/// True between a slot press and its release; other code can read it to tell whether the list
	/// is being touched.
	/// </summary>
	public bool bPanel_ClipPress = false;
	
	private void OnRelease_Event(object Sender,object e){
		bPanel_ClipPress = false;
	}
	
	/// <summary>
	/// Hover-out is wired on every slot but has no effect.
	/// </summary>
	private void OnHover(object Sender,object e){
	}
	
	/// <summary>
	/// Only the general list reacts to dragging, by recomputing which slots are active.
	/// </summary>
	private void OnDrag_Event(object Sender,object e,Vector2 delta){
		switch (NowStyle) {
		case UISTYLE_GENERAL:
			AssignGeneralOnDrag(Sender,e,delta);
			break;
		default:
			return;
		}
	}
	
	/// <summary>
	/// Sort record for SortTroop: troop ID plus a computed score stored in Count.
	/// </summary>
	public struct SortStroop{
		public byte TroopId
		{
			get;
			set;   
		}
		
		public int Count
		{
			get;
			set;   
		}
		
		public void Clear(){
			TroopId = 0;
			Count = 0;
		}
	}
	
	/// <summary>
	/// Orders by Count from high to low: y above x gives 1, so the larger score comes first.
	/// </summary>
	private class TroopComparer:IComparer<SortStroop>{
		public int Compare(SortStroop x,SortStroop y){
			if(y.Count > x.Count)return 1;
			else if(y.Count < x.Count) return -1;
			else return 0;
		}
	}
	
	/// <summary>
	/// Component references for one pooled slot. Because it is a struct, copies made by foreach or
	/// by indexing hold the same component references, so setting ColdDown.fillAmount on a copy
	/// changes the shown slot.
	/// </summary>
	public struct ListItem{
		public GameObject Item;
		public UILabel Text;
		public UILabel TextNumber;
		public UIButtonDelegate Delegate;
		public UISprite Sprite;
		public UISprite SmallIcon;
		public UISprite TypeIcon;
		public UIFilledSprite ColdDown;
		public UIPanel PanelMail;
		public UILabel TextMail;
		public UISprite SpriteMail;
		public UISlider ItemBuff;
		public UISlicedSprite SSprite_ItemBuff_BG;
		public UILabel Lbl_ItemBuff;
		public GameObject obj_BGSize_Templet_1;
		public GameObject obj_SBGSize_Templet_1;
		public GameObject objS_Templet_1;
		public UISlicedSprite SSprite_Templet_1;
		public UISlicedSprite BGNumber;
		public UISlicedSprite BGL;
		public UISlicedSprite BGS;
		public UISprite Skill_ICON;
		public UISprite Skill_Icon1;
		public UISprite GeneralStatus;
		public UISprite Crown;
		public UISlicedSprite Skill_BG1;
		public UISlicedSprite Skill_BG2;
		public UISlicedSprite Skill_NumBG;
		public UILabel Skill_Number;
		public bool isMagicItems;
		
		/// <summary>
		/// Shows the targeted-effect badge at a fixed corner position and size with a fixed sprite,
		/// or hides it.
		/// </summary>
		public void SetTargetedEffect(bool vIsTargetedEffect){
			if(vIsTargetedEffect){
				GlobalFunction.SetActiveCarefully(Skill_ICON.cachedGameObject,true);
				Skill_ICON.cachedTransform.localPosition = new UnityEngine.Vector3(-35f,35f,-2f);
				Skill_ICON.cachedTransform.localScale = new UnityEngine.Vector3(35f,35f,1f);
				GlobalFunction.SetSprite(Skill_ICON,"GS_000",string.Empty);
			}else{
				GlobalFunction.SetActiveCarefully(Skill_ICON.cachedGameObject,false);
			}
		}
	}
	
	/// <summary>
	/// Reorders troop table rows by a computed score and replaces the caller's list through ref. A
	/// queue pass first reorders adjacent same-ArmyType entries; each row then gets a score, the
	/// scores are sorted high to low, and rows are fetched again from the table by ID. Each input
	/// row produces exactly one output row.
	/// </summary>
	private void SortTroop(ref List<DataInfo> dList){
		SortStroop vSortStroop = new SortStroop();
		List<SortStroop> TroopCountSortList = new List<SortStroop>();
		TroopCountSortList.Clear();
		DataInfo vDataInfo = new DataInfo();
		List<DataInfo> ResultTroopList = new List<DataInfo>();
		ResultTroopList.Clear();
		Queue<DataInfo> queue = new Queue<DataInfo>();
		queue.Clear();
		for(int i=0 ; i<dList.Count ; i++){
			queue.Enqueue(dList[i]);
		}
		int lastID = -1;
		
		// Each entry is appended once: at the end of the queue, when the next entry's ArmyType
		// differs, or when the next entry's ID equals the remembered lastID; otherwise it is put
		// back at the end. Three adjacent entries of one ArmyType with IDs 1, 2, 3 come out as 3,
		// 2, 1.
		while(queue.Count != 0){
			DataInfo vInfo = queue.Dequeue();
			if(queue.Count == 0){
				ResultTroopList.Add(vInfo);
				lastID = -1;
				break;
			}else{
				if(vInfo.ArmyType != queue.Peek().ArmyType){
					ResultTroopList.Add(vInfo);
					lastID = -1;
				}else{
					if(queue.Peek().ID == lastID){
						ResultTroopList.Add(vInfo);
						lastID = -1;
					}else{
						queue.Enqueue(vInfo);
						if(lastID == -1){
							lastID = vInfo.ID;
						}
					}
				}
			}
		}
		
		// Score: (9 - ArmyType) times ((Evaluate + 100 - ID) shifted left by 6). ArmyType 2,
		// Evaluate 10, ID 5 gives 7 * (105 * 64) = 47040; lower ArmyType, higher Evaluate and
		// lower ID rank earlier.
		for (byte GCIndex=0; GCIndex<ResultTroopList.Count; GCIndex++){
			vSortStroop.Clear();
			vSortStroop.TroopId = ResultTroopList[GCIndex].ID;
			if(ResultTroopList[GCIndex].Kind != 9){
				vSortStroop.Count = ((9 - ResultTroopList[GCIndex].ArmyType)*((ResultTroopList[GCIndex].Evaluate + (100 - ResultTroopList[GCIndex].ID))<<6));
			}else{
				// Every Kind 9 row gets the same score, (100 - 9) << 5 = 2912.
				vSortStroop.Count = (100 - ResultTroopList[GCIndex].Kind)<<5;
			}
			// Rows with IDs 72, 73 and 74 also get ID << 7 added, e.g. 72 adds 9216.
			if(vSortStroop.TroopId == 72){
				vSortStroop.Count += (ResultTroopList[GCIndex].ID)<<7;
			}
			if(vSortStroop.TroopId == 73){
				vSortStroop.Count += (ResultTroopList[GCIndex].ID)<<7;
			}
			if(vSortStroop.TroopId == 74){
				vSortStroop.Count += (ResultTroopList[GCIndex].ID)<<7;
			}
			
			TroopCountSortList.Add(vSortStroop);
		}
		
		TroopCountSortList.Sort(new TroopComparer());
		vDataInfo.Clear();
		ResultTroopList.Clear();
		// Rows are looked up again by ID, so the result holds table data rather than the objects
		// passed in.
		for (byte GCIndex=0; GCIndex<TroopCountSortList.Count;GCIndex++){
			vDataInfo = Main.TableManager.GetDataInfo((byte)TroopCountSortList[GCIndex].TroopId);
			ResultTroopList.Add(vDataInfo);
		}
		
		// The caller's old list is emptied and its variable is pointed at the new list.
		dList.Clear();
		dList = ResultTroopList;
	}
	
	public void ReSetBattleList() {
		SetBattleList();
	}
	
	/// <summary>
	/// Legend tab: the general list filtered to attacking generals, then the tab highlight and
	/// background.
	/// </summary>
	private void SetGeneralBattleList(){
		SetGeneralList();
		SwitchTab();
		GlobalFunction.SetActiveCarefully(Sprite_background.cachedGameObject,true);
	}

	/// <summary>
	/// Clears launcher highlights unless a dragon skill is manual, and rebuilds only when the magic
	/// list is on screen.
	/// </summary>
	public void ReSetMagicList(){
		if (Main.UIManager.UISkillLaunch != null) {
			if(Main.FightDataManager.DragonSkillManualStatus == 0){
				Main.UIManager.UISkillLaunch.ClearSkillSlotLight();
			}
		}
		if (NowStyle == UISTYLE_MAGIC) {
			SetMagicList();
		}
	}

	/// <summary>
	/// Builds the skill list: slot 0 is the dragon skill, then each active guild skill whose effect
	/// Kind is 3, then each hero coin with level above 0. Every skill's cooldown index and energy
	/// cost are registered with the fight manager, and each filled slot's fill is mirrored to the
	/// skill launcher with kind 1, 2 or 3.
	/// </summary>
	private void SetMagicList()
	{
		Label_Magic.text = string.Format("{0}/{1}", useSkillNum, MAX_SKILL_NUM);
		Label_Magic.color = (useSkillNum >= MAX_SKILL_NUM) ? Color.red : Color.white;

		int NowMagicNum = 0;
		int GuildMagicNum = 0;
		ushort GCIndex = 0;
		// First pass only sizes the pool: guild skills with level above 0 (when in a guild) plus
		// coins 1 to 10 with level above 0.
		for (GCIndex = 0; GCIndex < 15; GCIndex ++) {
			if(GCIndex < 15) {
				if (Main.SaveData.GuildID > 0) {
					RNet_GuildInfo gi = Main.SaveData.GuildInfo;
					if (gi.Base.ActiveSkill[GCIndex].Lv > 0) {
						GuildMagicNum ++;
					}
				}
			}
		}

		RDBHeroCoin CoinBagData;
		for (GCIndex = 0; GCIndex < 10; GCIndex ++) {
			int CoinBagIndex = GCIndex + 1;
			CoinBagData = Main.SaveData.CoinBag.CoinS[CoinBagIndex];
			if (CoinBagData.Lv > 0) {
				GuildMagicNum ++;
			}
		}

		// Plus one for the dragon skill. Guild skills that are later skipped just leave spare
		// hidden slots.
		int MagicTotalNum = 1;
		NowMagicNum = GuildMagicNum + MagicTotalNum;
		if (NowMagicNum > _Items.Count) {
			CreatNewItem(NowMagicNum - _Items.Count);
		}
		
		CloseAllItem();
		NowMagicNum = 0;

		// The cost text is a fixed word while the first-skill-free flag is false, otherwise the
		// parm 67 cost.
		if (Main.FightDataManager._UseFirstSkillFree == false) {
			SetItem(NowMagicNum,"GS_014","ICON_079",string.Empty,GlobalFunction.GetDragonSkillID(),string.Empty,"免費",0,0,TAG2_DRAGONSKILL);
		} else {
			SetItem(NowMagicNum,"GS_014","ICON_079",string.Empty,GlobalFunction.GetDragonSkillID(),string.Empty,Main.TableManager.GetParm(67).N1.ToString(),0,0,TAG2_DRAGONSKILL);
		}
		_Items[NowMagicNum].ColdDown.fillAmount = Main.FightDataManager.Get_DragonSkillfillAmount(GlobalFunction.GetDragonSkillID());
		Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)_Items[NowMagicNum].Delegate.Tag, _Items[NowMagicNum].ColdDown.fillAmount, 1);
		_Items[NowMagicNum].SetTargetedEffect(true);
		NowMagicNum ++;

		ushort ReadSkill = 0;
		GuildSkillData GSD;
		EffectData vEffectData;
		for (GCIndex = 0; GCIndex < 15; GCIndex ++) {
			if(Main.SaveData.GuildID > 0){
				RNet_GuildInfo gi = Main.SaveData.GuildInfo;
				if(gi.Base.ActiveSkill[GCIndex].Lv > 0){
					GSD = Main.TableManager.GetGuildSkillData((ushort)(GCIndex+1));
					if(GSD.GLv <= 0){
						continue;
					}
					// Effect row is the guild skill's base SkillID plus level minus 1: base 500 at
					// level 3 reads 502.
					ReadSkill = (ushort)(GSD.SkillID + Main.SaveData.GuildInfo.Base.ActiveSkill[GCIndex].Lv - 1);
					vEffectData = Main.TableManager.GetEffectData(ReadSkill);
					// Guild skills use cooldown indexes 0 to 14, the loop index.
					Main.FightDataManager.Set_SkillColdDownSkillID(GCIndex,ReadSkill,vEffectData.Energy);
					// Only effects with Kind 3 get a slot; the others are registered for cooldown
					// but not listed.
					if(vEffectData.Kind == 3){
						if (Main.FightDataManager._UseFirstSkillFree == false) {
							SetItem(NowMagicNum,GSD.PicName,"ICON_079",string.Empty,GCIndex,string.Empty,"免費",0,0,TAG2_GUILDSKILL);
						} else {
							SetItem(NowMagicNum,GSD.PicName,"ICON_079",string.Empty,GCIndex,string.Empty,vEffectData.Energy.ToString(),0,0,TAG2_GUILDSKILL);
						}
						_Items[NowMagicNum].ColdDown.fillAmount = Main.FightDataManager.Get_SkillfillAmount(GCIndex);
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)_Items[NowMagicNum].Delegate.Tag, _Items[NowMagicNum].ColdDown.fillAmount, 2);
						NowMagicNum ++;
					}
				}
			}
		}

		int HeroColorIndex = 0;
		int CoinIndex = 0;
		for (GCIndex = 0; GCIndex < 10; GCIndex ++) {
			CoinIndex = GCIndex + 1;
			CoinBagData = Main.SaveData.CoinBag.CoinS[CoinIndex];
			if (CoinBagData.Lv > 0) {
				// Hero coins use cooldown indexes 15 to 24, above the guild range; coin loop index
				// 2 becomes 17.
				HeroColorIndex = GCIndex + 15;
				vEffectData = CoinBagData.GetAtkSkill();
				Main.FightDataManager.Set_SkillColdDownSkillID(HeroColorIndex, vEffectData.ID,vEffectData.Energy);
				if (Main.FightDataManager._UseFirstSkillFree == false) {
					SetItem(NowMagicNum,CoinBagData.GetHeroData().PicName,"ICON_079",string.Empty,HeroColorIndex,string.Empty,"免費",0,0,TAG2_HEROCOIN);
				} else {
					SetItem(NowMagicNum,CoinBagData.GetHeroData().PicName,"ICON_079",string.Empty,HeroColorIndex,string.Empty,vEffectData.Energy.ToString(),0,0,TAG2_HEROCOIN);
				}
				_Items[NowMagicNum].ColdDown.fillAmount = Main.FightDataManager.Get_SkillfillAmount(HeroColorIndex);
				// The launcher numbers coin slots from 1, so index 17 is passed as 17 - 15 + 1 =
				// 3; UpdateMagicSlotList converts 3 back to 17.
				Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)(HeroColorIndex - 15 + 1),  _Items[NowMagicNum].ColdDown.fillAmount, 3);
				_Items[NowMagicNum].SetTargetedEffect(GlobalFunction.IsTargetedEffect(vEffectData.ID));
				_Items[NowMagicNum].Sprite.color = CoinBagData.GetHeroColor();
				NowMagicNum ++;
			}
		}


		// Background and tabs show unless beginner checks 95 and 99 both hold; the battle tabs
		// only during battle status.
		if (!Main.BeginerManager.BeginerCheck(95) || !Main.BeginerManager.BeginerCheck(99)) {
			Sprite_background.gameObject.SetActive(true);
		
			if (Main.FightDataManager.ManageStatus == FightDataManage.status.Battle) {
				SetBattleTab(true);
			}
			SwitchTab();
		}
		Grid_List.sorted = true;
		Grid_List.Reposition();
		Grid_List.sorted = false;
	}

	/// <summary>
	/// Registers the same guild (0 to 14) and hero coin (15 to 24) cooldown indexes and energy
	/// costs as SetMagicList, without touching any slot.
	/// </summary>
	public void MagicListInit()
	{
		ushort ReadSkill = 0;
		ushort GCIndex = 0;
		GuildSkillData GSD;
		EffectData vEffectData;
		RDBHeroCoin CoinBagData;
		for (GCIndex = 0; GCIndex < 15; GCIndex ++) {
			if(Main.SaveData.GuildID > 0){
				RNet_GuildInfo gi = Main.SaveData.GuildInfo;
				if(gi.Base.ActiveSkill[GCIndex].Lv > 0){
					GSD = Main.TableManager.GetGuildSkillData((ushort)(GCIndex+1));
					if(GSD.GLv <= 0){
						continue;
					}
					ReadSkill = (ushort)(GSD.SkillID + Main.SaveData.GuildInfo.Base.ActiveSkill[GCIndex].Lv - 1);
					vEffectData = Main.TableManager.GetEffectData(ReadSkill);
					Main.FightDataManager.Set_SkillColdDownSkillID(GCIndex,ReadSkill,vEffectData.Energy);
				}
			}
		}

		int HeroColorIndex = 0;
		int CoinIndex = 0;
		for (GCIndex = 0; GCIndex < 10; GCIndex ++) {
			CoinIndex = GCIndex + 1;
			CoinBagData = Main.SaveData.CoinBag.CoinS[CoinIndex];
			if (CoinBagData.Lv > 0) {
				HeroColorIndex = GCIndex + 15;
				vEffectData = CoinBagData.GetAtkSkill();
				Main.FightDataManager.Set_SkillColdDownSkillID(HeroColorIndex, vEffectData.ID,vEffectData.Energy);
			}
		}

	}
	
	/// <summary>
	/// Adds one masked use and refreshes the shared counter label, red once the limit is reached.
	/// </summary>
	public static void IncUseSkillNum(){
		useSkillNum ++;
		if (Label_Magic != null) {
			Label_Magic.text = string.Format("{0}/{1}", useSkillNum, MAX_SKILL_NUM);
			Label_Magic.color = (useSkillNum >= MAX_SKILL_NUM) ? Color.red : Color.white;
		}
	}

	/// <summary>
	/// Sets the use count back to 0 and refreshes the counter label.
	/// </summary>
	public static void ResetUseSkillNum() {
		useSkillNum = 0;
		if (Label_Magic != null) {
			Label_Magic.text = string.Format("{0}/{1}", useSkillNum, MAX_SKILL_NUM);
			Label_Magic.color = (useSkillNum >= MAX_SKILL_NUM) ? Color.red : Color.white;
		}
	}

	/// <summary>
	/// Builds the troop list for the current battle tab: troops with a count above 0, filtered by
	/// tab or by beginner stage, filtered again during a teaching mission, then sorted. Beginner
	/// stages may put a hero coin skill and the dragon skill in front.
	/// </summary>
	private void SetBattleList(){
		int NowTroopNumber = 0;
		int TroopNumber = 0;
		for (int i=0; i<Main.SaveData.TroopS.Quant.Length; i++){
			if (Main.SaveData.TroopS.Quant[i] > 0){
				TroopNumber++;
			}
		}
		// Two slots are reserved in the size count, for the hero coin and the dragon skill that
		// the beginner steps may place; the troop loop below places troops right after them.
		int NowMagicNum = 2;
		NowTroopNumber = NowMagicNum + TroopNumber;
		if (NowTroopNumber > _Items.Count){
			CreatNewItem(NowTroopNumber - _Items.Count);
		}
		
		CloseAllItem();
		DataInfo vDataInfo;
		List<DataInfo> dataInfoList = new List<DataInfo>();
		// The current mission ID drives the teaching-mission filter below and whether tabs are
		// shown at the end.
		int MissionIdIndex = Main.FightDataManager.GetMissionID();
		for (byte i=0;i<Main.SaveData.TroopS.Quant.Length;i++){
			if (Main.SaveData.TroopS.Quant[i] > 0){
				vDataInfo = Main.TableManager.GetDataInfo(i);
				// Normal play filters by the selected tab; while beginner checks 95 and 99 both
				// hold, only troops the beginner stage allows are kept.
				if (!Main.BeginerManager.BeginerCheck(95) || !Main.BeginerManager.BeginerCheck(99)){
					if(CheckBattleSelectTab(vDataInfo.Kind,vDataInfo.ArmyType)){
						continue;
					}
				} else {
					if(CheckBattleListNotBeginer(vDataInfo.ID)){
						continue;
					}
				}
				// During a teaching mission each mission may restrict the list to one troop.
				if(GlobalFunction.CheckTechEducationMission(MissionIdIndex) &&
				   CheckBattleListFightEducation(MissionIdIndex,vDataInfo.ID)){
					continue;
				}
				dataInfoList.Add(vDataInfo);
			}
		}
		
		SortTroop(ref dataInfoList);
		int TroopIndex = 0;
		string LeaderShipPicName = string.Empty;
		string ArmyTypePicName = string.Empty;
		// In one beginner stage hero row 3's attack skill is shown first with cooldown index 17,
		// which falls in the hero coin range 15 to 24.
		if (Main.BeginerManager.BeginerCheck(99) && !Main.BeginerManager.BeginerCheck(101) && !Main.BeginerManager.BeginerCheck(102) && Main.BeginerManager.BeginerCheck(103)) {
			int MagicIndex = 17;
			EffectData vEffectData = Main.TableManager.GetEffectData(Main.TableManager.GetHeroData(3).effect_ID1);
			Main.FightDataManager.Set_SkillColdDownSkillID(MagicIndex, vEffectData.ID,vEffectData.Energy);
			LeaderShipPicName = string.Empty;
			if (Main.FightDataManager._UseFirstSkillFree == false) {
				SetItem(TroopIndex,Main.TableManager.GetHeroData(3).PicName,"ICON_079",LeaderShipPicName,MagicIndex,string.Empty,"免費",0,0,TAG2_HEROCOIN);
			} else {
				SetItem(TroopIndex,Main.TableManager.GetHeroData(3).PicName,"ICON_079",LeaderShipPicName,MagicIndex,string.Empty,vEffectData.Energy.ToString(),0,0,TAG2_HEROCOIN);
			}
			
			_Items[TroopIndex].ColdDown.fillAmount = Main.FightDataManager.Get_SkillfillAmount(MagicIndex);
			_Items[TroopIndex].SetTargetedEffect (GlobalFunction.IsTargetedEffect(vEffectData.ID));
			_Items[TroopIndex].Sprite.color =  UI_CoinPrefab.HeroColorRank1;
			TroopIndex++;
		}
		
		// In the next beginner stages the dragon skill slot follows.
		if (Main.BeginerManager.BeginerCheck(99) && !Main.BeginerManager.BeginerCheck(101)) {
			if(Main.BeginerManager.BeginerCheck(102) || Main.BeginerManager.BeginerCheck(103)){
				if (Main.FightDataManager._UseFirstSkillFree == false) {
					SetItem(TroopIndex,"GS_014","ICON_079",LeaderShipPicName,GlobalFunction.GetDragonSkillID(),string.Empty,"免費",0,0,TAG2_DRAGONSKILL);
				} else {
					SetItem(TroopIndex,"GS_014","ICON_079",LeaderShipPicName,GlobalFunction.GetDragonSkillID(),string.Empty,Main.TableManager.GetParm(67).N1.ToString(),0,0,TAG2_DRAGONSKILL);
				}
				_Items[TroopIndex].SetTargetedEffect (true);
				TroopIndex++;
			}
		}
		
		// Troop slots start at TroopIndex, right after any skill slot placed above.
		for(byte i=0 ; i<dataInfoList.Count ; i++){
			if (Main.SaveData.TroopS.Quant[dataInfoList[i].ID] > 0) {
				// Badge from the troop's SendTroopIdle value: 2 to 5 map to four badges, and any
				// other value uses the badge for 5.
				switch(dataInfoList[i].SendTroopIdle){
				case 2:
					LeaderShipPicName = "ICON_038";
					break;
				case 3:
					LeaderShipPicName = "ICON_039";
					break;
				case 4:
					LeaderShipPicName = "ICON_040";
					break;
				case 5:
					LeaderShipPicName = "ICON_041";
					break;
				default:
					LeaderShipPicName = "ICON_041";
					break;
				}
				ArmyTypePicName = GlobalFunction.GetUnit_Army_TYPE_PicName (dataInfoList[i].Kind, dataInfoList[i].ArmyType);
				SetItem(TroopIndex,GlobalFunction.GetUnitPicName(dataInfoList[i].ID),LeaderShipPicName,ArmyTypePicName, dataInfoList[i].ID,string.Empty,(Main.SaveData.TroopS.Quant[dataInfoList[i].ID]).ToString(),0,0,TAG2_NONE);
				TroopIndex++;
			}
		}
		
		// Tabs and background are not shown during a teaching mission.
		if (!GlobalFunction.CheckTechEducationMission(MissionIdIndex)) {
			if (!Main.BeginerManager.BeginerCheck(95) || !Main.BeginerManager.BeginerCheck(99)) {
				Sprite_background.gameObject.SetActive(true);
			
				if (Main.FightDataManager.ManageStatus == FightDataManage.status.Battle) {
					SetBattleTab(true);
				}
				SwitchTab();
			}
		}
		Grid_List.sorted = true;
		Grid_List.Reposition();
		Grid_List.sorted = false;
	}

	/// <summary>
	/// Moves the tab highlight: OldStyle's tab is reset to the inactive sprite, depth -1 and off
	/// color, then NowStyle's tab gets the active sprite, depth 1 and on color. Going from melee to
	/// range turns melee off and range on; styles without a tab are skipped in either step.
	/// </summary>
	private void SwitchTab(){
		switch (OldStyle) {
		case UISTYLE_MELEE:
			IBTN_Melee.normalSprite = "BTN_002_U";
			IBTN_Melee.pressedSprite = "BTN_002_U";
			IBTN_Melee.hoverSprite = "BTN_002_U";
			Sprite_Melee_BG.depth = UI_TAB_DEPTH_ZERO;
			Sprite_Melee.color = Battle_Tab_Off_Color;
			GlobalFunction.SetSprite(Sprite_Melee_BG,"BTN_002_U",string.Empty);
			break;
		case UISTYLE_RANGE:
			IBTN_Range.normalSprite = "BTN_002_U";
			IBTN_Range.pressedSprite = "BTN_002_U";
			IBTN_Range.hoverSprite = "BTN_002_U";
			Sprite_Range_BG.depth = UI_TAB_DEPTH_ZERO;
			Sprite_Range.color = Battle_Tab_Off_Color;
			GlobalFunction.SetSprite(Sprite_Range_BG,"BTN_002_U",string.Empty);
			break;
		case UISTYLE_SUPPORT:
			IBTN_Support.normalSprite = "BTN_002_U";
			IBTN_Support.pressedSprite = "BTN_002_U";
			IBTN_Support.hoverSprite = "BTN_002_U";
			Sprite_Support_BG.depth = UI_TAB_DEPTH_ZERO;
			Sprite_Support.color = Battle_Tab_Off_Color;
			GlobalFunction.SetSprite(Sprite_Support_BG,"BTN_002_U",string.Empty);
			break;
		case UISTYLE_LEGEND:
			IBTN_Legend.normalSprite = "BTN_002_U";
			IBTN_Legend.pressedSprite = "BTN_002_U";
			IBTN_Legend.hoverSprite = "BTN_002_U";
			Sprite_Legend_BG.depth = UI_TAB_DEPTH_ZERO;
			Sprite_Legend.color = Battle_Tab_Off_Color;
			GlobalFunction.SetSprite(Sprite_Legend_BG,"BTN_002_U",string.Empty);
			break;
		case UISTYLE_MAGIC:
			IBTN_Magic.normalSprite = "BTN_002_U";
			IBTN_Magic.pressedSprite = "BTN_002_U";
			IBTN_Magic.hoverSprite = "BTN_002_U";
			Sprite_Magic_BG.depth = UI_TAB_DEPTH_ZERO;
			Sprite_Magic.color = Battle_Tab_Off_Color;
			GlobalFunction.SetSprite(Sprite_Magic_BG,"BTN_002_U",string.Empty);
			break;
		case UISTYLE_BATTLELIST:
			IBTN_ALL.normalSprite = "BTN_002_U";
			IBTN_ALL.pressedSprite = "BTN_002_U";
			IBTN_ALL.hoverSprite = "BTN_002_U";
			Sprite_ALL_BG.depth = UI_TAB_DEPTH_ZERO;
			Sprite_ALL.color = Battle_Tab_Off_Color;
			GlobalFunction.SetSprite(Sprite_ALL_BG,"BTN_002_U",string.Empty);
			break;
		default:
			break;
		}
		switch (NowStyle) {
		case UISTYLE_MELEE:
			IBTN_Melee.normalSprite = "BTN_002_N";
			IBTN_Melee.pressedSprite = "BTN_002_N";
			IBTN_Melee.hoverSprite = "BTN_002_N";
			Sprite_Melee_BG.depth = UI_TAB_DEPTH_ONE;
			Sprite_Melee.color = Battle_Tab_ON_Color;
			GlobalFunction.SetSprite(Sprite_Melee_BG,"BTN_002_N",string.Empty);
			break;
		case UISTYLE_RANGE:
			IBTN_Range.normalSprite = "BTN_002_N";
			IBTN_Range.pressedSprite = "BTN_002_N";
			IBTN_Range.hoverSprite = "BTN_002_N";
			Sprite_Range_BG.depth = UI_TAB_DEPTH_ONE;
			Sprite_Range.color = Battle_Tab_ON_Color;
			GlobalFunction.SetSprite(Sprite_Range_BG,"BTN_002_N",string.Empty);
			break;
		case UISTYLE_SUPPORT:
			IBTN_Support.normalSprite = "BTN_002_N";
			IBTN_Support.pressedSprite = "BTN_002_N";
			IBTN_Support.hoverSprite = "BTN_002_N";
			Sprite_Support_BG.depth = UI_TAB_DEPTH_ONE;
			Sprite_Support.color = Battle_Tab_ON_Color;
			GlobalFunction.SetSprite(Sprite_Support_BG,"BTN_002_N",string.Empty);
			break;
		case UISTYLE_LEGEND:
			IBTN_Legend.normalSprite = "BTN_002_N";
			IBTN_Legend.pressedSprite = "BTN_002_N";
			IBTN_Legend.hoverSprite = "BTN_002_N";
			Sprite_Legend_BG.depth = UI_TAB_DEPTH_ONE;
			Sprite_Legend.color = Battle_Tab_ON_Color;
			GlobalFunction.SetSprite(Sprite_Legend_BG,"BTN_002_N",string.Empty);
			break;
		case UISTYLE_MAGIC:
			IBTN_Magic.normalSprite = "BTN_002_N";
			IBTN_Magic.pressedSprite = "BTN_002_N";
			IBTN_Magic.hoverSprite = "BTN_002_N";
			Sprite_Magic_BG.depth = UI_TAB_DEPTH_ONE;
			Sprite_Magic.color = Battle_Tab_ON_Color;
			GlobalFunction.SetSprite(Sprite_Magic_BG,"BTN_002_N",string.Empty);
			break;
		case UISTYLE_BATTLELIST:
			IBTN_ALL.normalSprite = "BTN_002_N";
			IBTN_ALL.pressedSprite = "BTN_002_N";
			IBTN_ALL.hoverSprite = "BTN_002_N";
			Sprite_ALL_BG.depth = UI_TAB_DEPTH_ONE;
			Sprite_ALL.color = Battle_Tab_ON_Color;
			GlobalFunction.SetSprite(Sprite_ALL_BG,"BTN_002_N",string.Empty);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Returns true when a troop should be left out of the current battle tab: melee keeps Kind 0
	/// with ArmyType 1 to 3, range Kind 0 with 4 or 5, support Kind 0 with 6, 7 or 30, legend only
	/// Kind 9, the magic tab keeps none and the all tab keeps every troop.
	/// </summary>
	private bool CheckBattleSelectTab(byte ArmyKind,byte ArmyType){
		bool IsFillter = false;
		switch (NowStyle) {
		case UISTYLE_MELEE:
			if(ArmyKind != 0){
				IsFillter = true;
			}else if(ArmyType != 1 && ArmyType != 2 && ArmyType != 3){
				IsFillter = true;
			}
			break;
		case UISTYLE_RANGE:
			if(ArmyKind != 0){
				IsFillter = true;
			}else if(ArmyType != 4 && ArmyType != 5){
				IsFillter = true;
			}
			break;
		case UISTYLE_SUPPORT:
			if(ArmyKind != 0){
				IsFillter = true;
			}else if(ArmyType != 6 && ArmyType != 7 && ArmyType != 30){
				IsFillter = true;
			}
			break;
		case UISTYLE_LEGEND:
			if(ArmyKind != 9){
				IsFillter = true;
			}
			break;
		case UISTYLE_MAGIC:
			IsFillter = true;
			break;
		case UISTYLE_BATTLELIST:
			IsFillter = false;
			break;
		default:
			break;
		}
		return IsFillter;
	}
	
	/// <summary>
	/// Returns true to hide a troop during beginner stages. In the first stage only troop 12 shows
	/// until step 75 is done, then troops 12 and 2 until step 78 is done, then none. In the later
	/// stage only troop 27 is hidden; otherwise nothing is hidden.
	/// </summary>
	private bool CheckBattleListNotBeginer(byte TroopID){
		if (Main.BeginerManager.BeginerCheck (101) && Main.BeginerManager.BeginerCheck(99)) {
			if (!Main.BeginerManager.IsBeginStep75Finish){
				if(TroopID == 12) {
					return false;
				}
				return true;
			}else if (!Main.BeginerManager.IsBeginStep78Finish){
				if(TroopID == 12) {
					return false;
				}else if(TroopID == 2){
					return false;
				}
				return true;
			}else{
				return true;
			}
		}else if(Main.BeginerManager.BeginerCheck(103) && Main.BeginerManager.BeginerCheck(99)){
			if(TroopID == 27){
				return true;
			}else{
				return false;
			}
		}else {
			return false;
		}
	}
	
	/// <summary>
	/// Returns true to hide a troop during a teaching mission not yet done: mission 117 shows only
	/// troop 31, mission 119 only troop 36, and the other missions hide nothing.
	/// </summary>
	private bool CheckBattleListFightEducation(int missionId,byte TroopID){
		if(Main.BeginerManager.CheckFightEducationDone(202,missionId)){
			return false;
		}
		switch (missionId) {
		case 112:
			break;
		case 113:
			break;
		case 114:
			break;
		case 115:
			break;
		case 116:
			break;
		case 117:
			if(TroopID != 31){
				return true;
			}
			break;
		case 118:
			break;
		case 119:
			if(TroopID != 36){
				return true;
			}
			break;
		}
		return false;
	}
	
	/// <summary>
	/// Lists buildable units: table rows of Kind 1 or 2 whose tech is opened, except ArmyType 11
	/// and 13. The road entry (ArmyType 12) shows "count / max" and is cached for UpdateBuildList;
	/// every other entry shows its stone cost. The add tab is then highlighted.
	/// </summary>
	private void SetBuildingList(){
		int NowQuantity = 0;
		int Number = 0;
		for (int i=0; i<Main.TableManager.DataTable.Length; i++)
		{
			if (Main.TableManager.DataTable[i].Kind != 1 && Main.TableManager.DataTable[i].Kind != 2){
				continue;
			}
			if(Main.TableManager.DataTable[i].ArmyType == 11 ||
			   Main.TableManager.DataTable[i].ArmyType == 13){
				continue;
			}
			if (!Main.SaveData.IsTechTreeOpend(Main.TableManager.DataTable[i].ID)){
				continue;
			}
			NowQuantity++;
		}
		if (NowQuantity > _Items.Count){
			CreatNewItem(NowQuantity - _Items.Count);
		}
		
		CloseAllItem();
		NowQuantity = 0;
		RoadID = 0;
		RoadCount = 0;
		MaxRoadCount = 0;
		// The fill pass must skip exactly the rows the counting pass skipped, or it can index past
		// the slots created.
		for (int i=0; i<Main.TableManager.DataTable.Length; i++){
			if (Main.TableManager.DataTable[i].Kind != 1 && Main.TableManager.DataTable[i].Kind != 2){
				continue;
			}
			if(Main.TableManager.DataTable[i].ArmyType == 11 ||
			   Main.TableManager.DataTable[i].ArmyType == 13){
				continue;
			}
			if (!Main.SaveData.IsTechTreeOpend(Main.TableManager.DataTable[i].ID)){
				continue;
			}
			if (Main.TableManager.DataTable[i].ArmyType == 12){
				SetItem(NowQuantity,GlobalFunction.GetUnitPicName(Main.TableManager.DataTable[i].ID),Main.TableManager.DataTable[i].ID,string.Empty,string.Format("{0} / {1}",Main.BuildingManager.RoadCount,Main.BuildingManager.MaxRoad),0,0);
				RoadID = Main.TableManager.DataTable[i].ID;
				RoadCount = Main.BuildingManager.RoadCount;
				MaxRoadCount = Main.BuildingManager.MaxRoad;
			}else{
				int Discount = 0;
				Number = Main.TableManager.DataTable[i].Build_NeedStone;
				ushort EventIndex;
				// During event 3 the cost is scaled and rounded up, and the percentage off is
				// shown: cost 150 with factor 0.8 becomes 120 with a 20 discount.
				if(GlobalFunction.CheckHaveEvent(3,out EventIndex)){
					Number = (int)Math.Ceiling(Number*Main.Event_Info[3].Discount[EventIndex]);
					Discount = (int)Math.Round((1-Main.Event_Info[3].Discount[EventIndex])*100);
				}
				SetItem(NowQuantity,GlobalFunction.GetUnitPicName(Main.TableManager.DataTable[i].ID),"ICON_009",string.Empty,Main.TableManager.DataTable[i].ID,string.Empty,Number.ToString(),0,Discount,TAG2_NONE);
			}
			_Items[NowQuantity].ColdDown.fillAmount = 0;
			NowQuantity++;
		}
		IBTN_Add.normalSprite = "BTN_002_N";
		IBTN_Add.pressedSprite = "BTN_002_N";
		IBTN_Add.hoverSprite = "BTN_002_N";
		IBTN_Rcycle.normalSprite = "BTN_002_U";
		IBTN_Rcycle.pressedSprite = "BTN_002_U";
		IBTN_Rcycle.hoverSprite = "BTN_002_U";
		GlobalFunction.SetSprite(Sprite_Add,"P107",string.Empty);
		Sprite_Add.color = UnityEngine.Color.white;
		GlobalFunction.SetSprite(Sprite_Recycle,"ICON_020_U",string.Empty);
		Sprite_Add_BG.depth = UI_TAB_DEPTH_ONE;
		Sprite_Recycle_BG.depth = UI_TAB_DEPTH_ZERO;
		// The build and recycle tabs show only when there is something to recycle, and only in
		// build status.
		if(Main.BuildingManager.RecycleList.Count == 0){
			ShowBuildTab(false);
		}else{
			ShowBuildTab(true);
		}
		Sprite_background.gameObject.SetActive(true);
		Grid_List.sorted = true;
		Grid_List.Reposition();
		Grid_List.sorted = false;
	}
	
	/// <summary>
	/// Rebuilds the main list, then hides it all while beginner check 1 holds.
	/// </summary>
	public void ReSetMainList(){
		SetMainList();
		if (Main.BeginerManager.BeginerCheck(1)) {
			CloseAllItem();
		}
	}
	
	/// <summary>
	/// Lists the main menu from CONSTSTRING.UI_MAIN_MENUITEM, one slot per index, hiding entries
	/// not yet unlocked during beginner play. Entries under their level requirement are drawn
	/// locked, and the last entry uses the text-only layout. It ends by resetting the scroll and
	/// the guidance light.
	/// </summary>
	private void SetMainList(){
		int Number = CONSTSTRING.UI_MAIN_MENUITEM.Length;
		if (Number > _Items.Count){
			CreatNewItem(Number - _Items.Count);
		}
		
		CloseAllItem();
		for (int i=0; i<Number; i++){
			string vPicName = GetMainMenuListPicNameByItemName(CONSTSTRING.UI_MAIN_MENUITEM[i]);
			int Discount = 0;
			int Tag = GetMainMenuListTagByItemName(CONSTSTRING.UI_MAIN_MENUITEM[i]);
			
			if(Main.BeginerManager.BeginerCheck(99)){
				if(!CheckMainListOpen(Tag)){
					continue;
				}	
			}
			
			// The returned value is the required level or 0, passed on as dragonLv: a nonzero
			// level draws the entry gray with the level as its number.
			Discount = CheckDragonLv(i);
			
			if (i == (Number-1)) {
				SetItem(i,string.Empty,Tag,CONSTSTRING.UI_MAIN_MENUITEM[i],string.Empty);
			} else {
				SetItem(i,vPicName,Tag,CONSTSTRING.UI_MAIN_MENUITEM[i],string.Empty,Discount,0);
			}	
			
			// A locked entry also gets a full cooldown fill; an open entry gets none.
			_Items[i].ColdDown.fillAmount = (Discount <= 0) ? 0 : 1;	
			_Items[i].SetTargetedEffect(false);
		}
		Grid_List.Reposition();
		// After the grid has placed the slots, the last entry is moved up by 40.
		int LastIndex = Number-1;
		UnityEngine.Vector3 tmp = _Items[LastIndex].Item.transform.localPosition;
		tmp.y += 40;
		_Items[LastIndex].Item.transform.localPosition = tmp;
		
		Panel_Clip_Draggable.SetDragAmount(0,0,false);
		ResetUILight();
	}
	
	/// <summary>
	/// Visit style lists one entry, the rank board, under tag UI_VISITTAG_RANK.
	/// </summary>
	private void SetVisitList(){
		int Number = 1;
		if (Number > _Items.Count){
			CreatNewItem(Number - _Items.Count);
		}
		
		CloseAllItem();
		
		SetItem(0,string.Format("Main_{0}",7),UI_VISITTAG_RANK,"排行榜",string.Empty,0,0);
		_Items[0].ColdDown.fillAmount = 0;
		Grid_List.sorted = true;
		Grid_List.Reposition();
		Grid_List.sorted = false;
	}
	
	/// <summary>
	/// Whether a main menu entry is shown during beginner play. War needs beginner pass 2, plus
	/// flag 153 or not flag 149 with step 16 pending; build needs level 2; troop needs tech 26;
	/// technology and other need pass 11; the rest wait until step 38 is done.
	/// </summary>
	public bool CheckMainListOpen(int Tag){
		switch (Tag) {
		case UI_MAINTAG_WAR:
			if(Main.SaveData.Beginer.Pass(2)){
				if(Main.SaveData.FlagS.GetFlag_Infinity(153)){
					return true;
				}else{
					if(Main.SaveData.FlagS.GetFlag_Infinity(149) && Main.BeginerManager.BeginerCheck(16)){
						return false;
					}
					return true;
				}
			}
			break;
		case UI_MAINTAG_BUILD:
			if(Main.SaveData.DrogenLv >= 2){
				if(Main.BeginerManager.BeginerCheck(99)){
					if(Main.BeginerManager.BeginerCheck(21)){
						return true;
					}
					if(!Main.BeginerManager.BeginerCheck(22) && Main.BeginerManager.BeginerCheck(97)){
						return false;
					}
					return true;
				}else{
					return true;
				}
			}
			break;
		case UI_MAINTAG_TROOP:
			if(Main.SaveData.Tech_Tree.Opened(26)){
				return true;
			}
			break;
		case UI_MAINTAG_TECHNOLOGY:
			if(Main.SaveData.Beginer.Pass(UI_MAINTAG_GUILD)){
				return true;
			}
			break;
		case UI_MAINTAG_OTHER:
			if(Main.SaveData.Beginer.Pass(UI_MAINTAG_GUILD)){
				return true;
			}
			break;
		case UI_MAINTAG_EXPLORE:
		case UI_MAINTAG_TASK:
		case UI_MAINTAG_PLAYERINVENTORY:
		case UI_MAINTAG_RANK:
		case UI_MAINTAG_ACHIEVEMENT:
		case UI_MAINTAG_OPTION:
		case UI_MAINTAG_HEROCOIN:
		case UI_MAINTAG_GUILD:
		case UI_MAINTAG_GENERAL:
			if(!Main.BeginerManager.BeginerCheck(38)){
				return true;
			}
			break;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the level a menu entry needs while the player's level is below it, else 0; with parm
	/// 216's N3 at 10 and level 7 the explore entry returns 10. Only explore and guild have
	/// requirements.
	/// </summary>
	public int CheckDragonLv(int Tag){
		switch (Tag) {
		case UI_MAINTAG_EXPLORE:
			if (Main.SaveData.DrogenLv < Main.TableManager.GetParm(216).N3 ) {
				RParm ParmData = Main.TableManager.GetParm(216);
				return ParmData.N3;
			}
			else{
				return 0;
			}
		case UI_MAINTAG_GUILD:
			if (Main.SaveData.DrogenLv < Main.TableManager.GetParm(131).N1 ) {
				return Main.TableManager.GetParm(131).N1;
			}
			else{
				return 0;
			}
		default:
			return 0;
		}
	}
	
	/// <summary>
	/// Lists troops for a building to take: IDs 0 to 100 with tech opened, a table row, Kind 0 and
	/// ArmyType not 30. Both passes must use the same filter.
	/// </summary>
	private void SetTechTroopList(){
		int NowQuantity = 0;
		for (int i=0; i<=100; i++) {
			if (!Main.SaveData.IsTechTreeOpend(i)) {
				continue;
			}
			 DataInfo vDataInfo = Main.TableManager.GetDataInfo(GlobalFunction.Int_To_Byte(i));
			if (vDataInfo.ID == 0) {
				continue;
			}
			if (vDataInfo.Kind != 0) {
				continue;
			}
			if(vDataInfo.ArmyType == 30){
				continue;
			}
			NowQuantity++;
		}
		if (NowQuantity > _Items.Count){
			CreatNewItem(NowQuantity - _Items.Count);
		}
		
		CloseAllItem();
		NowQuantity = 0;
		List<DataInfo> dataInfoList = new List<DataInfo>();
		for (int i=0; i<=100; i++) {
			if (!Main.SaveData.IsTechTreeOpend(i)) {
				continue;
			}
			DataInfo vDataInfo = Main.TableManager.GetDataInfo(GlobalFunction.Int_To_Byte(i));
			if (vDataInfo.ID == 0) {
				continue;
			}
			if (vDataInfo.Kind != 0) {
				continue;
			}
			if(vDataInfo.ArmyType == 30){
				continue;
			}
			dataInfoList.Add(vDataInfo);
			NowQuantity++;
		}
		
		// SortTroop returns one row per input row, so NowQuantity still matches the sorted list.
		SortTroop(ref dataInfoList);
		
		for(int i = 0; i < NowQuantity; i++) {
			SetItem(i,GlobalFunction.GetUnitPicName(dataInfoList[i].ID),GlobalFunction.GetUnit_LeaderShip_PicName(dataInfoList[i].SendTroopIdle),GlobalFunction.GetUnit_Army_TYPE_PicName(dataInfoList[i].Kind, dataInfoList[i].ArmyType),dataInfoList[i].ID,string.Empty,string.Empty,0,0,0);
			_Items[i].ColdDown.fillAmount = 0;
		}
		Grid_List.sorted = true;
		Grid_List.Reposition();
		Grid_List.sorted = false;
	}
	
	/// <summary>
	/// Lists generals from the sorted bag. Outside the legend tab the list stays empty unless at
	/// least two generals can fight, and slots show attack or defence status. In the legend tab
	/// only attacking generals are listed, all grayed once any general has been sent.
	/// </summary>
	private void SetGeneralList() {
		Main.SaveData.GeneralBag.Sort(true);
		int NowQuantity = 0;
		for (int i=0; i<Main.SaveData.GeneralBag.SortGeneralS.Count; i++) {
			RDBGeneralSpace vGeneralSpace = Main.SaveData.GeneralBag.SortGeneralS[i];
			if(!vGeneralSpace.HasGeneral){continue;}
			if(NowStyle == UISTYLE_LEGEND && !Main.SaveData.GeneralBag.IsAttacking((ushort)vGeneralSpace.ServerIndex)){continue;}
			NowQuantity++;
		}
		if (NowQuantity > _Items.Count){
			CreatNewItem(NowQuantity - _Items.Count);
		}
		
		CloseAllItem();
		bool BtnActive = true;
		// Outside the legend tab, fewer than two generals able to fight leaves the list empty,
		// because the loop condition fails at once.
		if(NowStyle != UISTYLE_LEGEND && Main.SaveData.GeneralBag.CanFightNum < 2){
			BtnActive = false;
		}
		NowQuantity = 0;
		for (int i=0; i<Main.SaveData.GeneralBag.SortGeneralS.Count && BtnActive != false; i++) {
			RDBGeneralSpace vGeneralSpace = Main.SaveData.GeneralBag.SortGeneralS[i];
			if(!vGeneralSpace.HasGeneral){continue;}
			GeneralData vGeneralData = Main.TableManager.GetGeneralData(vGeneralSpace.GeneralID);
			// Generals without an NPC picture and class 5 generals are skipped, though the
			// counting pass above includes them.
			if(vGeneralData.NpcID == 0){continue;}
			if(vGeneralData.GeneralClass == 5){continue;}
			if(NowStyle == UISTYLE_LEGEND && !Main.SaveData.GeneralBag.IsAttacking((ushort)vGeneralSpace.ServerIndex)){continue;}
			SetItem(NowQuantity,GlobalFunction.GetUnitPicName(vGeneralData.NpcID),string.Empty,string.Empty,vGeneralSpace.ServerIndex,vGeneralData.Name,string.Format("Lv {0}",vGeneralSpace.Lv),0,0,TAG2_GENERAL);

			if(NowStyle == UISTYLE_LEGEND && Main.FightDataManager.UseGeneralNum > 0){
				_Items[NowQuantity].ColdDown.fillAmount = 1;
			}else{
				_Items[NowQuantity].ColdDown.fillAmount = 0;
			}

			// Attacking generals get one status badge, the defending general another, and others
			// none.
			if(NowStyle != UISTYLE_LEGEND){
				if(Main.SaveData.GeneralBag.IsAttacking((ushort)vGeneralSpace.ServerIndex)){
					GlobalFunction.SetActiveCarefully(_Items[NowQuantity].GeneralStatus.cachedGameObject,true);
					GlobalFunction.SetSprite(_Items[NowQuantity].GeneralStatus,"AC016",string.Empty);
					_Items[NowQuantity].GeneralStatus.cachedTransform.localScale = new Vector3(47f,47f,1);
				}else if(vGeneralSpace.ServerIndex == Main.SaveData.GeneralBag.DefGeneral){
					GlobalFunction.SetActiveCarefully(_Items[NowQuantity].GeneralStatus.cachedGameObject,true);
					GlobalFunction.SetSprite(_Items[NowQuantity].GeneralStatus,"AC009",string.Empty);
					_Items[NowQuantity].GeneralStatus.cachedTransform.localScale = new Vector3(45f,45f,1);
				}else{
					GlobalFunction.SetActiveCarefully(_Items[NowQuantity].GeneralStatus.cachedGameObject,false);
				}
			}
			NowQuantity++;
		}
		
		if(NowStyle == UISTYLE_LEGEND){
			Label_Legend.text = string.Format("{0}/{1}", Main.FightDataManager.UseGeneralNum, Main.TableManager.GetParm(71).N1);
			Label_Legend.color = (Main.FightDataManager.UseGeneralNum >= Main.TableManager.GetParm(71).N1) ? Color.red : Color.white;
		}
		Grid_List.sorted = true;
		Grid_List.Reposition();
		Grid_List.sorted = false;
		Panel_Clip_Draggable.SetDragAmount(0,0,false);
		// The scroll reference is taken after the drag reset, then slot visibility is computed
		// once at the top position.
		generalDefaultPos = Panel_Clip.cachedTransform.localPosition;
		AssignGeneralOnDrag(null,null,Vector2.one);
	}
	
	/// <summary>
	/// Lists recyclable buildings with their level text; null entries are skipped and hp-boosted
	/// buildings get an extra badge. The recycle tab is highlighted and both tabs are shown.
	/// </summary>
	private void SetRecycleList(){
		int NowQuantity = Main.BuildingManager.RecycleList.Count;
		if (NowQuantity > _Items.Count){
			CreatNewItem(NowQuantity - _Items.Count);
		}
		
		CloseAllItem();
		NowQuantity = 0;
		for (int i=0; i<Main.BuildingManager.RecycleList.Count; i++){
			if (Main.BuildingManager.RecycleList[i] == null){
				continue;
			}
			BuildEditUnit item = Main.BuildingManager.RecycleList[i];
			if(item.IsHpPlus){
				SetItem(NowQuantity,GlobalFunction.GetUnitPicName(item.TableData.ID),"ICON_014",string.Empty, item.UnitID,string.Empty, string.Format(CONSTSTRING.UI_MENUBUILD_RECYCLEBUILD,item.Data.Lv),0,0,TAG2_NONE);
			}else{					
				SetItem(NowQuantity,GlobalFunction.GetUnitPicName(item.TableData.ID),string.Empty,string.Empty, item.UnitID,string.Empty, string.Format(CONSTSTRING.UI_MENUBUILD_RECYCLEBUILD,item.Data.Lv),0,0,TAG2_NONE);
			}
			_Items[NowQuantity].ColdDown.fillAmount = 0;
			NowQuantity++;
		}
		IBTN_Add.normalSprite = "BTN_002_U";
		IBTN_Add.pressedSprite = "BTN_002_U";
		IBTN_Add.hoverSprite = "BTN_002_U";
		IBTN_Rcycle.normalSprite = "BTN_002_N";
		IBTN_Rcycle.pressedSprite = "BTN_002_N";
		IBTN_Rcycle.hoverSprite = "BTN_002_N";
		GlobalFunction.SetSprite(Sprite_Add,"P107",string.Empty);
		Sprite_Add.color = UnityEngine.Color.gray;
		GlobalFunction.SetSprite(Sprite_Recycle,"ICON_020_N",string.Empty);
		Sprite_Add_BG.depth = UI_TAB_DEPTH_ZERO;
		Sprite_Recycle_BG.depth = UI_TAB_DEPTH_ONE;
		IBTN_Add.gameObject.SetActive(true);
		IBTN_Rcycle.gameObject.SetActive(true);
		Sprite_background.gameObject.SetActive(true);
		Grid_List.sorted = true;
		Grid_List.Reposition();
		Grid_List.sorted = false;
	}
	
	/// <summary>
	/// Destroys the ready-to-cast light if one exists and forgets it.
	/// </summary>
	public void ClearDragonSkillLight(){
		if (dragonSkill != null) {
			dragonSkill.Destroy ();
		}
		dragonSkill = null;
	}

	/// <summary>
	/// Skill click in the magic tab, acted on only during battle and while the use count is below
	/// the limit. Any pending cast is cancelled first. Each kind casts when enough bottles are held
	/// or the first free use is still available; otherwise a shortage animation plays.
	/// </summary>
	private void BattleListOnMagicClick(object Sender, object e) {
		if (Sender == null) {
			return;
		}
		UIButtonDelegate vDelegate = Sender as UIButtonDelegate;
		
		if (vDelegate == null) {
			return;
		}
		if (Main.FightDataManager.ManageStatus != FightDataManage.status.ViewCity && Main.FightDataManager.ManageStatus != FightDataManage.status.Battle) {
			return;
		}	
		if (Main.FightDataManager.ManageStatus == FightDataManage.status.ViewCity) {
			return;
		}
		// At the limit the counter animation plays and nothing is cast.
		if (useSkillNum >= MAX_SKILL_NUM) {
			Label_Magic_Ani.Play (true);
			return;
		}

		Main.FightDataManager.CancelCastSkill ();

		if (vDelegate.Tag2 == TAG2_GUILDSKILL) {
			if(Main.SaveData.MagicBottleNum >= Main.FightDataManager.Get_Guild_Skill_Energyn(vDelegate.Tag) || Main.FightDataManager._UseFirstSkillFree == false){
				Main.FightDataManager.CastBattleListMagic(vDelegate.Tag);
			} else {
				if(Main.UIManager.UIBattleTime != null){
					if(Main.UIManager.UIBattleTime.Lbl_S03_Ani != null){
						Main.UIManager.UIBattleTime.Lbl_S03_Ani.Play(true);
					}
				}

			}
			// The clicked guild slot is drawn full immediately even when the cast did not happen;
			// UpdateMagicList recomputes it next frame.
			foreach (var item in _Items) {
				if(item.Delegate.Tag != vDelegate.Tag){
					continue;
				}

				if (item.Item.activeSelf == false){
					continue;
				}
				item.ColdDown.fillAmount = 1;
				Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)item.Delegate.Tag, 1.0f,TAG2_GUILDSKILL); 
				break;
			}
		} else if (vDelegate.Tag2 == TAG2_DRAGONSKILL) {
			if(Main.SaveData.MagicBottleNum >= Main.TableManager.GetParm(67).N1 || Main.FightDataManager._UseFirstSkillFree == false) {
				Main.FightDataManager.GetReadyCastDragonSkill(vDelegate.Tag);
			} else {
				if(Main.UIManager.UIBattleTime != null){
					if(Main.UIManager.UIBattleTime.Lbl_S03_Ani != null){
						Main.UIManager.UIBattleTime.Lbl_S03_Ani.Play(true);
					}
				}
			}
		} else if (vDelegate.Tag2 == TAG2_HEROCOIN) {
			if(Main.SaveData.MagicBottleNum >= Main.FightDataManager.Get_Guild_Skill_Energyn(vDelegate.Tag) || Main.FightDataManager._UseFirstSkillFree == false) {
				Main.FightDataManager.CastBattleListCoinMagic(vDelegate.Tag);
			} else {
				if(Main.UIManager.UIBattleTime != null){
					if(Main.UIManager.UIBattleTime.Lbl_S03_Ani != null){
						Main.UIManager.UIBattleTime.Lbl_S03_Ani.Play(true);
					}
				}
			}
			for(int i = 0 ; i < _Items.Count ; i++){
				UI_MenuList.ListItem kkobj = _Items[i];
				if(kkobj.Delegate.Tag != vDelegate.Tag){
					continue;
				}
				
				if (kkobj.Item.activeSelf == false){
					continue;
				}
				
				kkobj.ColdDown.fillAmount = 1;
				Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)kkobj.Delegate.Tag, 1.0f,3); 
				break;
			}
		}
	}

	/// <summary>
	/// Lights the slot of the skill being made ready: type 0 looks among dragon skills, 1 among
	/// hero coins, and any other value among guild skills. Nothing happens when no slot matches.
	/// </summary>
	public void GetReadyDragonSkillLight(ushort skill, byte SkillType){
		UnityEngine.GameObject cObj = null;
		if (SkillType == 0) {
			cObj = GetItem(skill, TAG2_DRAGONSKILL);
		} else if (SkillType == 1) {
			cObj = GetItem(skill, TAG2_HEROCOIN);
		} else {
			cObj = GetItem(skill, TAG2_GUILDSKILL);
		}
		if (cObj != null) {
			dragonSkill = Main.RenderManager.ShowUILightObject(67, 0, cObj, cObj.transform.position, cObj.transform.position);
		}
	}

	/// <summary>
	/// Slot click in the battle styles. Troops are sent only in battle status after the first
	/// frame, while their count is above 0, and beginner steps are advanced around the send. Dragon
	/// and coin skills cast like in the magic tab. A general starts a send, or a money prompt when
	/// morale is out.
	/// </summary>
	private void BattleListOnClick(object Sender,object e){		
		if (Sender == null) {
			return;
		}
		UIButtonDelegate vDelegate = Sender as UIButtonDelegate;
		
		if (vDelegate == null) {
			return;
		}
		// A troop with nothing left is ignored before any status checks.
		if(vDelegate.Tag2 == TAG2_NONE){
			if(Main.SaveData.TroopS.Quant[vDelegate.Tag]<=0){
				return;
			}
		}
		if (Main.FightDataManager.ManageStatus != FightDataManage.status.ViewCity && Main.FightDataManager.ManageStatus != FightDataManage.status.Battle) {
			return;
		}	
		if (Main.FightDataManager.ManageStatus == FightDataManage.status.ViewCity) {
			return;
		}
		// Clicks during the battle's first frame are ignored.
		if(Main.FightDataManager.FrameCount == 0){
			return;
		}
		Main.FightDataManager.CancelCastSkill();
		if(vDelegate.Tag2 == TAG2_NONE){
			if (Main.BeginerManager.BeginerCheck(99)) {
				if(vDelegate.Tag == 12 && Main.BeginerManager.BeginerCheck(75)){
					Main.BeginerManager.BeginerFinish(75,false);
				}
				if(vDelegate.Tag == 2 && Main.BeginerManager.BeginerCheck(78)){
					Main.BeginerManager.BeginerFinish(78,false);
				}	
			}

			// After sending, the slot's number is rewritten from the save data, and a troop
			// reduced to 0 is drawn full.
			Main.FightDataManager.SendTroop((byte)vDelegate.Tag);
			SetLable(vDelegate.Tag,String.Empty,Main.SaveData.TroopS.Quant[vDelegate.Tag].ToString(),TAG2_NONE);
			if(Main.SaveData.TroopS.Quant[vDelegate.Tag]<=0){
				foreach (var item in _Items) {
					if(item.Delegate.Tag != vDelegate.Tag){
						continue;
					}

					if (item.Item.activeSelf == false){
						continue;
					}
					item.ColdDown.fillAmount = 1;
					break;
				}
			}
			if (Main.BeginerManager.BeginerCheck(99)) {
				if(Main.BeginerManager.BeginerCheck(101) && Main.BeginerManager.BeginerCheck (75)){
					Main.BeginerManager.BeginerFinish(75);
					Main.BeginerManager.IsBeginStep75Finish = true;
				}
			
				if(Main.BeginerManager.BeginerCheck(102)&& Main.BeginerManager.BeginerCheck (82)){
					Main.BeginerManager.BeginerFinish(82);
					Main.BeginerManager.IsBeginStep82Finish = true;
				}
				
				if (Main.BeginerManager.BeginerCheck (91)) {
					Main.BeginerManager.BeginerFinish (91);
				}
			}
			// Outside replays, the send may trigger beginner hints 39 or 40; with hint 40 done and
			// 5 or 0 troops sent, the battle time UI's S02 handler runs.
			if(Main.FightDataManager.BattleKind != FightDataManage.Kind.Replay){
				if(Main.FightDataManager.ColdDown<=0){
					if (Main.BeginerManager.BeginerCheck (39) && !Main.BeginerManager.IsBeginStep39Finish){
						Main.BeginerManager.BeginerDo(39,false);
					}
				}else{
					if(Main.FightDataManager.SendTroopNumber <= 5)
					{
						if (Main.BeginerManager.BeginerCheck (40) && !Main.BeginerManager.IsBeginStep40Finish){
							Main.BeginerManager.BeginerDo(40,false);
						} else {
							if(Main.FightDataManager.SendTroopNumber == 5 || Main.FightDataManager.SendTroopNumber == 0) {
								Main.UIManager.UIBattleTime.OnS02Click(null,null);
							}
						}
					}
				}	
			}
			
		}else if (vDelegate.Tag2 == TAG2_DRAGONSKILL){
			if(Main.SaveData.MagicBottleNum >= Main.TableManager.GetParm(67).N1 || Main.FightDataManager._UseFirstSkillFree == false){
				Main.FightDataManager.GetReadyCastDragonSkill(vDelegate.Tag);
			} else {
				if(Main.UIManager.UIBattleTime != null){
					if(Main.UIManager.UIBattleTime.Lbl_S03_Ani != null){
						Main.UIManager.UIBattleTime.Lbl_S03_Ani.Play(true);
					}
				}

			}
			if (Main.BeginerManager.BeginerCheck(99)) {
				if(Main.BeginerManager.BeginerCheck (102) && Main.BeginerManager.BeginerCheck(81)){
					Main.BeginerManager.BeginerFinish(81);
					Main.BeginerManager.IsBeginStep81Finish = true;
				}
			
				if(Main.BeginerManager.BeginerCheck (102) && !Main.BeginerManager.BeginerCheck (81) && Main.BeginerManager.BeginerCheck(82)){
					Main.BeginerManager.BeginerDo(82,true);
				}
			}
		}else if (vDelegate.Tag2 == TAG2_GENERAL){
			// _SendGeneralID 0 means no general send is pending; a click while one is pending only
			// plays the counter animation.
			if(Main.FightDataManager._SendGeneralID == 0){
				Main.FightDataManager._SendGeneralID = (ushort)vDelegate.Tag;
				// With morale above 0 the general is sent; a failed send clears the pending ID.
				// Reaching the per-battle general limit draws every slot full.
				if(Main.SaveData.GeneralBag.Morale > 0){
					RDBGeneralSpace vGeneralSpace = Main.SaveData.GetGeneral(Main.FightDataManager._SendGeneralID);
					if (!Main.FightDataManager.SendGeneral(vGeneralSpace)) {
						Main.FightDataManager._SendGeneralID = 0;
					}
					Label_Legend.text = string.Format("{0}/{1}", Main.FightDataManager.UseGeneralNum, Main.TableManager.GetParm(71).N1);
					Label_Legend.color = (Main.FightDataManager.UseGeneralNum >= Main.TableManager.GetParm(71).N1) ? Color.red : Color.white;
					if (Main.FightDataManager.UseGeneralNum >= Main.TableManager.GetParm(71).N1) {
						for (int ii = 0; ii < _Items.Count; ii++) {
							_Items[ii].ColdDown.fillAmount = 1;
						}
					}
				}else if(Main.FightDataManager.IsDontContSeries){
					RDBGeneralSpace vGeneralSpace = Main.SaveData.GetGeneral(Main.FightDataManager._SendGeneralID);
					if (!Main.FightDataManager.SendGeneral(vGeneralSpace)) {
						Main.FightDataManager._SendGeneralID = 0;
					}
					Label_Legend.text = string.Format("{0}/{1}", Main.FightDataManager.UseGeneralNum, Main.TableManager.GetParm(71).N1);
					Label_Legend.color = (Main.FightDataManager.UseGeneralNum >= Main.TableManager.GetParm(71).N1) ? Color.red : Color.white;
					if (Main.FightDataManager.UseGeneralNum >= Main.TableManager.GetParm(71).N1) {
						for (int ii = 0; ii < _Items.Count; ii++) {
							_Items[ii].ColdDown.fillAmount = 1;
						}
					}
				}else{
					// Otherwise a paid morale prompt appears when gold covers the parm 74 cost,
					// running MoraleByMoney on confirm; cancelling, or not having the gold, clears
					// the pending ID.
					int VigourDollars = Main.TableManager.GetParm(74).N4;
					if(Main.SaveData.Gold >= VigourDollars){
						GlobalFunction.MessageBox(UI_MessageBox.BoostKind.AddGeneralMorale, 
						                               CONSTSTRING.UI_HINT_UPGRADECLICK_009, 
						                               "將領士氣不足，無法派出將領，是否要回復一點將領士氣並派出?", 
						                               string.Empty,
						                               VigourDollars.ToString(),
						                               new Action(MoraleByMoney),
						                               new Action(()=>{Main.FightDataManager._SendGeneralID = 0; return;})
						                               );
					}else{
						GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, "鑽石不足以回復將領士氣",
						                               new Action(()=>{Main.FightDataManager._SendGeneralID = 0; return;})
						                               );
					}
				}
				
			}else{
				Label_Legend_Ani.Play(true);
			}
			if(Main.FightDataManager.BattleKind != FightDataManage.Kind.Replay){
				if(Main.FightDataManager.ColdDown<=0){
					if (Main.BeginerManager.BeginerCheck (39) && !Main.BeginerManager.IsBeginStep39Finish){
						Main.BeginerManager.BeginerDo(39,false);
					}
				}else{
					if(Main.FightDataManager.SendTroopNumber <= 5)
					{
						if (Main.BeginerManager.BeginerCheck (40) && !Main.BeginerManager.IsBeginStep40Finish){
							Main.BeginerManager.BeginerDo(40,false);
						} else {
							if(Main.FightDataManager.SendTroopNumber == 5 || Main.FightDataManager.SendTroopNumber == 0) {
								Main.UIManager.UIBattleTime.OnS02Click(null,null);
							}
						}
					}
				}	
			}
		}else if (vDelegate.Tag2 == TAG2_HEROCOIN){
			if(Main.SaveData.MagicBottleNum >= Main.FightDataManager.Get_Guild_Skill_Energyn(vDelegate.Tag) || Main.FightDataManager._UseFirstSkillFree == false) {
				Main.FightDataManager.CastBattleListCoinMagic(vDelegate.Tag);
			} else {
				if(Main.UIManager.UIBattleTime != null){
					if(Main.UIManager.UIBattleTime.Lbl_S03_Ani != null){
						Main.UIManager.UIBattleTime.Lbl_S03_Ani.Play(true);
					}
				}
			}
			for(int i = 0 ; i < _Items.Count ; i++){
				UI_MenuList.ListItem kkobj = _Items[i];
				if(kkobj.Delegate.Tag != vDelegate.Tag){
					continue;
				}
				
				if (kkobj.Item.activeSelf == false){
					continue;
				}
				
				kkobj.ColdDown.fillAmount = 1;
				break;
			}
		}
	}
	
	/// <summary>
	/// Rewrites a skill slot's cost number. Each of the three ID checks may match and each writes
	/// to its own Tag2, with the dragon cost from parm 67 and the guild and coin costs from the
	/// fight manager.
	/// </summary>
	public void SetDragonSkillLabel(int Tag){
		if(GlobalFunction.CheckIsSkill((ushort)Tag)){
			SetLable(Tag,string.Empty,Main.TableManager.GetParm(67).N1.ToString(),TAG2_DRAGONSKILL);
		}
		if(GlobalFunction.CheckIsGuildSkill((ushort)Tag)){
			SetLable(Tag,string.Empty,Main.FightDataManager.Get_Guild_Skill_Energyn(Tag).ToString(),TAG2_GUILDSKILL);
		}
		if(GlobalFunction.CheckIsCoinSkill((ushort)Tag)){
			SetLable(Tag,string.Empty,Main.FightDataManager.Get_Guild_Skill_Energyn(Tag).ToString(),TAG2_HEROCOIN);
		}
	}
	
	/// <summary>
	/// Draws the first visible dragon skill slot with this Tag full; the two methods below do the
	/// same for guild and coin slots.
	/// </summary>
	public void ResetDragonSkillCD(int Tag) {
		foreach (var list in _Items) {
			if(list.Delegate.Tag2 != TAG2_DRAGONSKILL){
				continue;
			}
			if (list.Delegate.Tag != Tag){
				continue;
			}
			if (list.Item.activeSelf == false){
				continue;
			}
			list.ColdDown.fillAmount = 1;
			break;
		}
	}

	public void ResetGuildSkillCD(int Tag) {
		foreach (var list in _Items) {
			if(list.Delegate.Tag2 != TAG2_GUILDSKILL){
				continue;
			}
			if (list.Delegate.Tag != Tag){
				continue;
			}
			
			if (list.Item.activeSelf == false){
				continue;
			}
			list.ColdDown.fillAmount = 1;
			break;
		}
	}

	public void ResetCoinSkillCD(int Tag) {
		foreach (var list in _Items) {
			if(list.Delegate.Tag2 != TAG2_HEROCOIN){
				continue;
			}
			if (list.Delegate.Tag != Tag){
				continue;
			}
			
			if (list.Item.activeSelf == false){
				continue;
			}
			list.ColdDown.fillAmount = 1;
			break;
		}
	}
	
	/// <summary>
	/// Leaves main mode and starts build mode; once tech 6 is open, the road mark in the main menu
	/// counts as seen.
	/// </summary>
	public void EnterBuildMode() {
		Main.MainSceneManager.ClearMainMode();
		Main.BuildingManager.StartBuildMode();
		GoogleAnalytics.instance.LogScreen("Build");
		if(Main.SaveData.IsTechTreeOpend(6)){
			Main.BuildingManager.IsAlready_See_NewMail_Road_In_main = true;
		}
	}
	
	/// <summary>
	/// Opens the troop screen and enables its upgrade button with flag 153, disables it before
	/// beginner pass 8 or below level 3, and enables it otherwise.
	/// </summary>
	public void EnterTroopMode() {
		Main.UIManager.ShowGameUI(18,true);
		if(Main.SaveData.FlagS.GetFlag_Infinity(153)){
			Main.UIManager.UITroop.UpgradeButton.isEnabled = true;
		}else if(!Main.SaveData.Beginer.Pass(8) || Main.SaveData.DrogenLv < 3){
			Main.UIManager.UITroop.UpgradeButton.isEnabled = false;
		}else{
			Main.UIManager.UITroop.UpgradeButton.isEnabled = true;
		}
		
		GoogleAnalytics.instance.LogScreen("Troop");
	}
	
	/// <summary>
	/// Tries to start the war field and returns true when it does. Five or fewer troops in total
	/// show a prompt to train more, and an overflowing general bag opens the general message box;
	/// both return false.
	/// </summary>
	public bool EnterWarMode()  {	
		bool vBool = false;
		if (Main.SaveData.TroopS.Quant.TotalQuant <= 5){
			GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED,"請生產訓練更多部隊",new Action(Main.MainSceneManager.ShowTroop));
			return vBool;
		}else if(Main.SaveData.GeneralBag.IsOverflow){
			Main.UIManager.ShowGameUI(14, true);
			Main.UIManager.UIMessageBox.SetupGeneralBtn();
			return vBool;
		}
		// Each beginner stage resets its own step flags before loading; the first stage opens a
		// fixed mission instead of the field.
		if (Main.BeginerManager.BeginerCheck(99)) {
			if (Main.BeginerManager.BeginerCheck (101)) {
				Main.BeginerManager.BeginerFinish(3);
				Main.BeginerManager.IsBeginStep74Finish = false;
				Main.BeginerManager.IsBeginStep75Finish = false;
				Main.BeginerManager.IsBeginStep76Finish = false;
				Main.BeginerManager.IsBeginStep77Finish = false;
				Main.BeginerManager.IsBeginStep78Finish = false;
				Main.MainSceneManager.ClearMainMode();
				MissionBattleObj vMissionBattleObj = new MissionBattleObj(1,0,0);
				Main.FightDataManager.ViewCity(FightDataManage.Kind.Mission,vMissionBattleObj,FightDataManage.ExitKind.None);
				vBool = true;
			}else if (Main.BeginerManager.BeginerCheck(102)){
				Main.BeginerManager.IsBeginStep80Finish = false;
				Main.BeginerManager.IsBeginStep81Finish = false;
				Main.BeginerManager.IsBeginStep82Finish = false;
				Main.MainSceneManager.ClearMainMode();
				Main.MissionManager.LoadMissionField();
				vBool = true;
			}else if (Main.BeginerManager.BeginerCheck(103)){
				Main.BeginerManager.IsBeginStep84Finish = false;
				Main.BeginerManager.IsBeginStep85Finish = false;
				Main.BeginerManager.IsBeginStep86Finish = false;
				Main.MainSceneManager.ClearMainMode();
				Main.MissionManager.LoadMissionField();
				vBool = true;
			} else {
				if(Main.BeginerManager.BeginerCheck(141)){
					Main.BeginerManager.BeginerFinish(141);
				}
				Main.MainSceneManager.ClearMainMode();
				Main.MissionManager.LoadMissionField();
				vBool = true;
			}
		}else{
			Main.MainSceneManager.ClearMainMode();
			Main.MissionManager.LoadMissionField();
			vBool = true;
		}
		GoogleAnalytics.instance.LogScreen("War");
		return vBool;
	}
	
	/// <summary>
	/// Main menu click: clears resource change markers, then opens the screen for the entry's tag.
	/// During the first beginner stage the war entry only sends a network request.
	/// </summary>
	public void MainOnClick(object Sender,object e){
		if (Sender == null) {
			return;
		}
		UIButtonDelegate vDelegate = Sender as UIButtonDelegate;
		
		if (vDelegate == null) {
			return;
		}
		Main.UIManager.ClearResChgObjList(2, false);
		switch(vDelegate.Tag){
		case UI_MAINTAG_BUILD:
			EnterBuildMode();
			break;
		case UI_MAINTAG_WAR:
			if (Main.BeginerManager.BeginerCheck(99)) {
				if (Main.BeginerManager.BeginerCheck(101)) {
					Main.NetManage.SendMsg_003_022(1);
					return;
				}
			}
			EnterWarMode();
			if(Main.UIManager.UIMerge != null){
				if(Main.UIManager.UIMerge.MergeItem_MissionID != 0){
					Main.UIManager.UIMerge.MergeItem_MissionID = 0;
				}
			}
			break;
		case UI_MAINTAG_TROOP:
			EnterTroopMode();
			break;
		case UI_MAINTAG_TECHNOLOGY:
			Main.UIManager.ShowGameUI(22,true);
			GoogleAnalytics.instance.LogScreen("TECH");
			break;
		case UI_MAINTAG_PLAYERINVENTORY:
			Main.UIManager.ShowGameUI(12,true);
			GoogleAnalytics.instance.LogScreen("Item");
			break;
		case UI_MAINTAG_ACHIEVEMENT:
			Main.UIManager.ShowGameUI(15,true);
			GoogleAnalytics.instance.LogScreen("Achieve");
			break;
		case UI_MAINTAG_RANK:
			Main.UIManager.ShowGameUI(29,true);
			GoogleAnalytics.instance.LogScreen("Rank");
			break;
		case UI_MAINTAG_OPTION:
			Main.UIManager.ShowGameUI(27,true);
			GoogleAnalytics.instance.LogScreen("Option");
			break;
		case UI_MAINTAG_EXPLORE:
			// Locked entries can still be clicked, so the level requirement is checked again here.
			if(Main.SaveData.DrogenLv < Main.TableManager.GetParm(216).N3){
				return;
			}
			Main.UIManager.ShowGameUI(55,true);
			break;
		case UI_MAINTAG_TASK:
			// Opening the task screen clears the task reminder on later mail refreshes.
			this.taskIsOpen = true;
			Main.UIManager.ShowGameUI(56,true);
			break;
		case UI_MAINTAG_HEROCOIN:
			Main.UIManager.ShowGameUI(52,true);
			break;
		case UI_MAINTAG_GUILD:
			if(Main.SaveData.DrogenLv< Main.TableManager.GetParm(131).N1){
				return;
			}
			Main.UIManager.ShowGameUI(57,true);
			break;
		case UI_MAINTAG_OTHER:
			Main.UIManager.ShowGameUI(63,true);
			break;
		default:
			GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED,CONSTSTRING.UI_MAIN_COMINGSOON);
			break;
		}
	}
	
	private void VisitRankOnClick(object Sender,object e){
		if (Sender == null) {
			return;
		}
		UIButtonDelegate vDelegate = Sender as UIButtonDelegate;
		
		if (vDelegate == null) {
			return;
		}
		switch(vDelegate.Tag){
		case UI_VISITTAG_RANK:
			Main.UIManager.ShowGameUI(29,true);
			break;
		default:
			GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED,CONSTSTRING.UI_MAIN_COMINGSOON);
			break;
		}
	}
	
	/// <summary>
	/// Gives the clicked troop to the open hint screen and sends the choice; ignored unless that
	/// screen exists and is open.
	/// </summary>
	private void AssignTroopOnClick(object Sender,object e){
		if (Sender == null) {
			return;
		}
		UIButtonDelegate vDelegate = Sender as UIButtonDelegate;
		
		if (vDelegate == null) {
			return;
		}
		if (Main.UIManager.UIHint == null) {
			return;
		}
		if (Main.UIManager.UIHint.Opened == false) {
			return;
		}
		Main.SoundManager.PlaySound(3);
		Main.UIManager.UIHint.SetTroop(GlobalFunction.Int_To_Byte(vDelegate.Tag));
		
		if(Main.BeginerManager.BeginerCheck(29)){
			Main.BeginerManager.BeginerFinish(29);
		}
		if(Main.BeginerManager.BeginerCheck(35)){
			Main.BeginerManager.BeginerDo(35,false);
		}
		Main.UIManager.UIHint.SendSetTroop();
	}
	
	/// <summary>
	/// Plays a sound and passes the general's server index to the defence refresh.
	/// </summary>
	private void AssignGeneralOnClick(object Sender,object e) {
		if (Sender == null) {
			return;
		}
		UIButtonDelegate vDelegate = Sender as UIButtonDelegate;
		
		if (vDelegate == null) {
			return;
		}
		Main.SoundManager.PlaySound(3);
		GlobalFunction.RefreshGeneralDefend(vDelegate.Tag);
	}
	
	/// <summary>
	/// Keeps only the general slots near the scrolled view active. The scroll distance from the
	/// recorded reference, divided by the 192 cell height, gives the top slot index; slots from
	/// three before it to eight after it stay active when they hold a general.
	/// </summary>
	private void AssignGeneralOnDrag(object Sender,object e,Vector2 delta){
		if (NowStyle == UISTYLE_LEGEND) {
			return;
		}
		// Scrolled 600 units: 600 / 192 is 3, so slots 0 to 11 may be active and slot 12 and later
		// are hidden.
		int DefaultDistance = Mathf.CeilToInt( Panel_Clip.cachedTransform.localPosition.y - generalDefaultPos.y );
		int MagicNum = DefaultDistance / 192;
		for(int i=0;i<_Items.Count;i++){
			if(i < (MagicNum - 3)){
				GlobalFunction.SetActiveCarefully(_Items[i].Item,false);
			}else if(i > (MagicNum + 8)){
				GlobalFunction.SetActiveCarefully(_Items[i].Item,false);
			}else{
				if(_Items[i].Delegate.Tag != -1 && _Items[i].Delegate.Tag2 == TAG2_GENERAL){
					GlobalFunction.SetActiveCarefully(_Items[i].Item,true);
				}else{
					GlobalFunction.SetActiveCarefully(_Items[i].Item,false);
				}
			}
		}
	}
	
	/// <summary>
	/// Main menu press sounds: sound 3 for war, 14 for the rest.
	/// </summary>
	private void MainOnPress(object Sender,object e){
		if (Sender == null) {
			return;
		}
		UIButtonDelegate vDelegate = Sender as UIButtonDelegate;
		
		if (vDelegate == null) {
			return;
		}
		switch (vDelegate.Tag) {
			case UI_MAINTAG_WAR:
				Main.SoundManager.PlaySound(3);
				break;
			default:
				Main.SoundManager.PlaySound(14);
				break;
		}
	}

	/// <summary>
	/// Each frame in the magic tab, sets every visible skill slot's fill and mirrors it to the
	/// launcher. A cooling skill shows its remaining fill; a ready skill shows full at the use
	/// limit or when bottles fall short after the first free use, and empty otherwise.
	/// </summary>
	private void UpdateMagicList() {
		if (NowStyle != UISTYLE_MAGIC) { return; }
		// Skipped while a slide is running or an end-of-slide action is pending, so slots being
		// rebuilt are not read.
		if (_isMoveOut || _DoMoveEnd != null) {return;}


		for (int cObjIndex = 0; cObjIndex < _Items.Count; cObjIndex++) {
			var vUIThings = _Items[cObjIndex];
			// Filled slots are contiguous from index 0, so the first hidden slot ends the scan.
			if (vUIThings.Item.activeSelf == false) {
				break;
			}
			var KurikuriMagic = _Items[cObjIndex];
			if (KurikuriMagic.Delegate.Tag2 == TAG2_GUILDSKILL) {
				if (Main.FightDataManager.Get_SkillColding(vUIThings.Delegate.Tag)) {
					vUIThings.ColdDown.fillAmount = Main.FightDataManager.Get_SkillfillAmount(vUIThings.Delegate.Tag);
					Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)vUIThings.Delegate.Tag, vUIThings.ColdDown.fillAmount, TAG2_GUILDSKILL);
				} else {
					// At the use limit the fill is full and game UI 80 is closed.
					if(useSkillNum >= MAX_SKILL_NUM) {
						vUIThings.ColdDown.fillAmount = 1;
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)vUIThings.Delegate.Tag, 1.0f,TAG2_GUILDSKILL); 
						Main.UIManager.CloseGameUI(80);
					} else if (Main.SaveData.MagicBottleNum < Main.FightDataManager.Get_Guild_Skill_Energyn(vUIThings.Delegate.Tag) && Main.FightDataManager._UseFirstSkillFree == true) {
						vUIThings.ColdDown.fillAmount = 1;
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)vUIThings.Delegate.Tag, 1.0f, TAG2_GUILDSKILL); 
					} else {
						vUIThings.ColdDown.fillAmount = 0;
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)vUIThings.Delegate.Tag, 0.0f,TAG2_GUILDSKILL); 
					}
				}				
			} else if (KurikuriMagic.Delegate.Tag2 == TAG2_DRAGONSKILL) {
				// For the dragon skill the use limit applies only while it is not in manual mode.
				if (Main.FightDataManager.Get_DragonSKillColding(vUIThings.Delegate.Tag)) {
					vUIThings.ColdDown.fillAmount = Main.FightDataManager.Get_DragonSkillfillAmount(vUIThings.Delegate.Tag);
					Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)vUIThings.Delegate.Tag, vUIThings.ColdDown.fillAmount, TAG2_DRAGONSKILL);
				} else {
					if (useSkillNum >= MAX_SKILL_NUM && Main.FightDataManager.DragonSkillManualStatus == 0) {
						vUIThings.ColdDown.fillAmount = 1;
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)vUIThings.Delegate.Tag, 1.0f,TAG2_DRAGONSKILL); 
						Main.UIManager.CloseGameUI(80);
					} else if (Main.SaveData.MagicBottleNum < Main.TableManager.GetParm(67).N1 && Main.FightDataManager._UseFirstSkillFree == true) {
						vUIThings.ColdDown.fillAmount = 1;
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)vUIThings.Delegate.Tag, 1.0f, TAG2_DRAGONSKILL); 
					} else {
						vUIThings.ColdDown.fillAmount = 0;
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)vUIThings.Delegate.Tag, 0.0f,TAG2_DRAGONSKILL); 
					}
				}				
			} else if (KurikuriMagic.Delegate.Tag2 == TAG2_HEROCOIN) {
				if (Main.FightDataManager.Get_SkillColding(vUIThings.Delegate.Tag)) {
					vUIThings.ColdDown.fillAmount = Main.FightDataManager.Get_SkillfillAmount(vUIThings.Delegate.Tag);
					// The cooling hero coin converts its cooldown index back to a launcher slot,
					// e.g. 17 to 3.
					Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)(vUIThings.Delegate.Tag - 15 + 1), vUIThings.ColdDown.fillAmount, 3);
				} else {
					if(useSkillNum >= MAX_SKILL_NUM) {
						vUIThings.ColdDown.fillAmount = 1;
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)vUIThings.Delegate.Tag, 1.0f,3); 
						Main.UIManager.CloseGameUI(80);
					} else if (Main.SaveData.MagicBottleNum < Main.FightDataManager.Get_Guild_Skill_Energyn(vUIThings.Delegate.Tag) && Main.FightDataManager._UseFirstSkillFree == true) {
						vUIThings.ColdDown.fillAmount = 1;
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)vUIThings.Delegate.Tag, 1.0f, 3); 
					} else {
						vUIThings.ColdDown.fillAmount = 0;
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown((ushort)vUIThings.Delegate.Tag, 0.0f,3); 
					}
				}				
			}
		}
	}

	/// <summary>
	/// Same per-frame fill rules as UpdateMagicList, but driven by the launcher's slot data, so the
	/// launcher stays current in any battle style. Kind 2 is a guild skill, 1 the dragon skill, 3 a
	/// hero coin.
	/// </summary>
	private void UpdateMagicSlotList() {
		if (MainSceneManager.SkillLaunchData == null)
			return;
		if (_isMoveOut || _DoMoveEnd != null) {return;}
		
		float cdValue = 0;
		ushort SkillOrGuildOrCoinSkillID = 0;
		byte SkillOrGuildOrCoin = 0;
		for (int GCIndex = 0; GCIndex < MainSceneManager.SkillLaunchData.Length; GCIndex ++) {
			SkillOrGuildOrCoinSkillID = MainSceneManager.SkillLaunchData[GCIndex].ID;
			SkillOrGuildOrCoin = MainSceneManager.SkillLaunchData[GCIndex].Kind;
			if (MainSceneManager.SkillLaunchData[GCIndex].Kind == (byte)2) {
				if (Main.FightDataManager.Get_SkillColding(SkillOrGuildOrCoinSkillID)) {
					cdValue = Main.FightDataManager.Get_SkillfillAmount(SkillOrGuildOrCoinSkillID);
					Main.UIManager.UISkillLaunch.SetSKillSlotColdDown(SkillOrGuildOrCoinSkillID, cdValue, SkillOrGuildOrCoin);
				} else {
					if(useSkillNum >= MAX_SKILL_NUM) {
						cdValue = 1;
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown(SkillOrGuildOrCoinSkillID, cdValue, SkillOrGuildOrCoin);
						Main.UIManager.CloseGameUI(80);
					} else if (Main.SaveData.MagicBottleNum < Main.FightDataManager.Get_Guild_Skill_Energyn(SkillOrGuildOrCoinSkillID) && Main.FightDataManager._UseFirstSkillFree == true) {
						cdValue = 1;
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown(SkillOrGuildOrCoinSkillID, cdValue, SkillOrGuildOrCoin);
					} else {
						cdValue = 0;
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown(SkillOrGuildOrCoinSkillID, cdValue, SkillOrGuildOrCoin);
					}
				}				
			} else {
				if (MainSceneManager.SkillLaunchData[GCIndex].Kind == (byte)1) {
					if (Main.FightDataManager.Get_DragonSKillColding(SkillOrGuildOrCoinSkillID)) {
						cdValue = Main.FightDataManager.Get_DragonSkillfillAmount(SkillOrGuildOrCoinSkillID);
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown(SkillOrGuildOrCoinSkillID, cdValue, SkillOrGuildOrCoin);
					} else {
						if (useSkillNum >= MAX_SKILL_NUM && Main.FightDataManager.DragonSkillManualStatus == 0)  {
							cdValue = 1;
							Main.UIManager.UISkillLaunch.SetSKillSlotColdDown(SkillOrGuildOrCoinSkillID, cdValue, SkillOrGuildOrCoin);
							Main.UIManager.CloseGameUI(80);
						} else if (Main.SaveData.MagicBottleNum < Main.TableManager.GetParm(67).N1 && Main.FightDataManager._UseFirstSkillFree == true) {
							cdValue = 1;
							Main.UIManager.UISkillLaunch.SetSKillSlotColdDown(SkillOrGuildOrCoinSkillID, cdValue, SkillOrGuildOrCoin);
						} else {
							cdValue = 0;
							Main.UIManager.UISkillLaunch.SetSKillSlotColdDown(SkillOrGuildOrCoinSkillID, cdValue, SkillOrGuildOrCoin);
						}
					}
				} else if (MainSceneManager.SkillLaunchData[GCIndex].Kind == (byte)3) {
					// A coin slot number goes back to its cooldown index: slot 3 reads index 3 +
					// 15 - 1 = 17.
					ushort SkillID = (ushort)(SkillOrGuildOrCoinSkillID + 15 - 1);
					if (Main.FightDataManager.Get_SkillColding(SkillID)) {
						cdValue = Main.FightDataManager.Get_SkillfillAmount(SkillID);
						Main.UIManager.UISkillLaunch.SetSKillSlotColdDown(SkillOrGuildOrCoinSkillID, cdValue, SkillOrGuildOrCoin);
					} else {
						if (useSkillNum >= MAX_SKILL_NUM)  {
							cdValue = 1;
							Main.UIManager.UISkillLaunch.SetSKillSlotColdDown(SkillOrGuildOrCoinSkillID, cdValue, SkillOrGuildOrCoin);
							Main.UIManager.CloseGameUI(80);
						} else if (Main.SaveData.MagicBottleNum < Main.FightDataManager.Get_Guild_Skill_Energyn(SkillID) && Main.FightDataManager._UseFirstSkillFree == true) {
							cdValue = 1;
							Main.UIManager.UISkillLaunch.SetSKillSlotColdDown(SkillOrGuildOrCoinSkillID, cdValue, SkillOrGuildOrCoin);
						} else {
							cdValue = 0;
							Main.UIManager.UISkillLaunch.SetSKillSlotColdDown(SkillOrGuildOrCoinSkillID, cdValue, SkillOrGuildOrCoin);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Each frame in the all-troops tab, updates fills: troops with a count are cleared, dragon and
	/// coin skills follow their cooldown. Then troop slots are drawn full while sending cools down
	/// or no troops remain, or show the frames until the next send.
	/// </summary>
	private void UpdateBattleList() {
		int i;
		for (i = 0; i < _Items.Count; i++) {
			UI_MenuList.ListItem vUIThings = _Items[i];
			if (vUIThings.Item.activeSelf == false) {
				break;
			}
			UI_MenuList.ListItem kkobj = _Items[i];
			if (kkobj.Delegate.Tag2 == TAG2_NONE) {
				if (Main.SaveData.TroopS.Quant[_Items[i].Delegate.Tag] > 0) {
					_Items[i].ColdDown.fillAmount = 0;
				}
			} else if (kkobj.Delegate.Tag2 == TAG2_DRAGONSKILL) {
				if (Main.FightDataManager.Get_DragonSKillColding(_Items[i].Delegate.Tag)) {
					_Items[i].ColdDown.fillAmount = Main.FightDataManager.Get_DragonSkillfillAmount(_Items[i].Delegate.Tag);
				} else {
					_Items[i].ColdDown.fillAmount = 0;
				}
			} else if (kkobj.Delegate.Tag2 == TAG2_HEROCOIN) {
				if (Main.FightDataManager.Get_SkillColding(_Items[i].Delegate.Tag)) {
					_Items[i].ColdDown.fillAmount = Main.FightDataManager.Get_SkillfillAmount(_Items[i].Delegate.Tag);
				} else if(useSkillNum >= MAX_SKILL_NUM) {
					_Items[i].ColdDown.fillAmount =1;
					Main.UIManager.CloseGameUI(80);
				} else if (Main.SaveData.MagicBottleNum < Main.FightDataManager.Get_Guild_Skill_Energyn(_Items[i].Delegate.Tag) && Main.FightDataManager._UseFirstSkillFree == true) {
					_Items[i].ColdDown.fillAmount = 1;
				} else {
					_Items[i].ColdDown.fillAmount = 0;
				}
			}
		}

		// A global send cooldown or an empty army covers every troop slot.
		if (Main.FightDataManager.Colding || Main.FightDataManager.NoTroopNumber) {
			for (int j = 0; j < _Items.Count; j++) {
				UI_MenuList.ListItem klkkj = _Items[j];
				if (klkkj.Item.activeSelf == false) {
					break;
				}
				UI_MenuList.ListItem kkobj = _Items[j];
				if (kkobj.Delegate.Tag2 != TAG2_NONE) {
					continue;
				}
				UI_MenuList.ListItem pkobj = _Items[j];
				pkobj.ColdDown.fillAmount = 1.0f; 
			}
		} else if (Main.FightDataManager.NextSendFrame >= 0) {
			for (int i1 = 0; i1 < _Items.Count; i1++) {
				UI_MenuList.ListItem kkobj = _Items[i1];
				if (kkobj.Item.activeSelf == false) {
					break;
				}
				UI_MenuList.ListItem kkobj1 = _Items[i1];
				if (kkobj1.Delegate.Tag2 != TAG2_NONE) {
					continue;
				}
				if (Main.SaveData.TroopS.Quant[_Items[i1].Delegate.Tag] > 0) {
					// Otherwise fill is NextSendFrame / 5, so 2 frames left shows 0.4.
					_Items[i1].ColdDown.fillAmount = Main.FightDataManager.NextSendFrame / 5f;
				}
			}
		}
	}

	/// <summary>
	/// Keeps the road slot current in the building list. When count and maximum are unchanged only
	/// the fill is reapplied; a change rewrites the number, may refresh mail once, and caches the
	/// new values. The slot is drawn full once the count reaches the maximum, e.g. 8 / 8.
	/// </summary>
	private void UpdateBuildList() {
		if (RoadID == 0){return;}
		if (RoadCount == Main.BuildingManager.RoadCount && MaxRoadCount == Main.BuildingManager.MaxRoad) {
			if(RoadCount >= MaxRoadCount) {
				SetColdDown(RoadID,1);
			}else {
				SetColdDown(RoadID,0);
			}
			return;
		}
		SetLable(RoadID,string.Empty,string.Format("{0} / {1}",Main.BuildingManager.RoadCount,Main.BuildingManager.MaxRoad),TAG2_NONE);
		// The first change after tech 6 opens refreshes the mail marks once and marks the road as
		// seen in building.
		if(Main.SaveData.IsTechTreeOpend(6) && !Main.BuildingManager.IsAlready_See_NewMail_Road_In_Building){
			Main.BuildingManager.IsAlready_See_NewMail_Road_In_Building = true;
			RefreshNewMail();
		}
		RoadCount = Main.BuildingManager.RoadCount;
		MaxRoadCount = Main.BuildingManager.MaxRoad;
		if(RoadCount >= MaxRoadCount) {
			SetColdDown(RoadID,1);
		}else {
			SetColdDown(RoadID,0);
		}
	}
	
	/// <summary>
	/// Hides every slot's mail mark, then redraws marks for the main, building or recycle list;
	/// other styles end with no marks. It returns at once if the pool was never created.
	/// </summary>
	public void RefreshNewMail() {
		if(_Items == null){
			return;
		}
		int i;
		for (i = 0; i < _Items.Count; i ++) { 
			GlobalFunction.SetActiveCarefully(_Items[i].TextMail.cachedGameObject, false);
			GlobalFunction.SetActiveCarefully(_Items[i].SpriteMail.cachedGameObject, false);
		}
		_Items[0].TextMail.cachedTransform.parent.gameObject.transform.localPosition = UnityEngine.Vector3.zero;
		switch (NowStyle) {
		case UISTYLE_MAIN:
			UpdateMainNewMail();
			break;
		case UISTYLE_BUILDING:
			// In the building list slot 0's mark panel is moved to FixRoadMail; every other style
			// resets it to zero.
			_Items[0].TextMail.cachedTransform.parent.gameObject.transform.localPosition = FixRoadMail;
			UpdateBuildingNewMail();
			break;
		case UISTYLE_RECYCLE:
			UpdateBuildingNewMail();
			break;
		}
	}
	
	/// <summary>
	/// Draws a count mark on each open main menu entry, using the count for its tag. Counts above 9
	/// show "9+"; the task entry without a count shows the "!" reminder until the task screen has
	/// been opened.
	/// </summary>
	private void UpdateMainNewMail() {
		if (NowStyle != UISTYLE_MAIN) {return;} 
		int number = CONSTSTRING.UI_MAIN_MENUITEM.Length;
		// Gives up with a warning when the pool is smaller than the menu.
		if (number > _Items.Count) {
			UnityEngine.Debug.LogWarning("[Info]Update UI_MenuList NewMail not enough Slots");return;
		}
		int NewMail = 0;
		for (int i = 0; i < number; i ++) {
			int Tag = _Items[i].Delegate.Tag;
			if(Main.BeginerManager.BeginerCheck(99)){
				if(!CheckMainListOpen(Tag)){
					continue;
				}	
			}

			NewMail = 0;
			switch (Tag) {
				// When the road maximum has changed, both road-seen flags are cleared so unused
				// roads are counted again; GetMainNewMailCount and UpdateBuildingNewMail share
				// this rule.
				case UI_MAINTAG_BUILD:
					if(!Main.BuildingManager.EqualPreMaxRoadNumber){
						Main.BuildingManager.EqualPreMaxRoadNumber = true;
						Main.BuildingManager.IsAlready_See_NewMail_Road_In_main = false;
						Main.BuildingManager.IsAlready_See_NewMail_Road_In_Building = false;
					}

					if(Main.SaveData.IsTechTreeOpend(6) && !Main.BuildingManager.IsAlready_See_NewMail_Road_In_main){
						NewMail = Main.BuildingManager.NotUseRoad;
					}
					break;
				case UI_MAINTAG_WAR:
					break;
				case UI_MAINTAG_TROOP:
					NewMail = UI_Troop.TotalMailNum;
					break;
				case UI_MAINTAG_TECHNOLOGY:
					NewMail = GetTechNewMailNum();
					break;
				case UI_MAINTAG_EXPLORE:
					NewMail = GetExploreNewMailNum();
					break;
				case UI_MAINTAG_PLAYERINVENTORY:
					NewMail = UI_PlayerInventory.TotalItemNum;
					break;
				case UI_MAINTAG_RANK:
					NewMail = GetRankRewardNum();
					break;
				case UI_MAINTAG_ACHIEVEMENT:
					NewMail = GetNewAchieveNum();
					break;
				case UI_MAINTAG_OPTION:
					break;
				case UI_MAINTAG_TASK:
					// A set award flag on task row 10 also clears the reminder.
					TaskData TaskRemind =  Main.TableManager.GetTaskData(10);
					RDBFlagTmpType vRD = Main.SaveData.FlagS.GetFlagT_Info(TaskRemind.FlagID);
					if(Main.SaveData.FlagS.GetFlag_Infinity(TaskRemind.AwardFlagID)){
						this.taskIsOpen = true;
					}
					NewMail = GetTaskDataNum();
					break;
				case UI_MAINTAG_GUILD:
					NewMail = GetGuildNum();
					break;
				case UI_MAINTAG_OTHER:
					NewMail = GetMainNewMailCount(UI_MAINTAG_OTHER);
					break;
			}

			// Every mark is reset to the default look and hidden before the count decides whether
			// to show it.
			GlobalFunction.SetSprite(_Items [i].SpriteMail, "ICON_033", string.Empty);
			_Items [i].TextMail.cachedTransform.localScale        = DefaultMarkTextScale;
			_Items [i].TextMail.cachedTransform.localPosition     = DefaultMarkTextPOS;
			_Items [i].TextMail.color            = DefaultMarkBGColor;
			_Items [i].SpriteMail.color            = DefaultMarkTextColor;
			GlobalFunction.SetActiveCarefully(_Items [i].TextMail.cachedGameObject, false);
			GlobalFunction.SetActiveCarefully(_Items [i].SpriteMail.cachedGameObject, false);

			if (NewMail > 0) {
				GlobalFunction.SetSprite(_Items [i].SpriteMail, "ICON_033", string.Empty);
				GlobalFunction.SetActiveCarefully(_Items [i].TextMail.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(_Items [i].SpriteMail.cachedGameObject, true);
				// 12 new items show "9+".
				if (NewMail > 9) {
					_Items [i].TextMail.text = UI_MAIL_VERY_MORE;
				} else {
					_Items [i].TextMail.text = NewMail.ToString();
				}
			} else if (Tag == UI_MAINTAG_TASK) {
				if (this.taskIsOpen == false) {
					GlobalFunction.SetSprite (_Items [i].SpriteMail, "BOD_025", string.Empty);
					GlobalFunction.SetActiveCarefully (_Items [i].TextMail.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully (_Items [i].SpriteMail.cachedGameObject, true);

					_Items [i].TextMail.cachedTransform.localScale = RemindMarkTextScale;
					_Items [i].TextMail.cachedTransform.localPosition = RemindMarkTextPOS;
					_Items [i].TextMail.text = UI_MAIL_REMIND;
					_Items [i].TextMail.color = UnityEngine.Color.red;
					_Items [i].SpriteMail.color = RemindMarkBGColor;
				}
			} else {
				GlobalFunction.SetSprite(_Items [i].SpriteMail, "ICON_033", string.Empty);
				
				_Items [i].TextMail.cachedTransform.localScale        = DefaultMarkTextScale;
				_Items [i].TextMail.cachedTransform.localPosition     = DefaultMarkTextPOS;
				_Items [i].TextMail.color            = DefaultMarkTextColor;
				_Items [i].SpriteMail.color            = DefaultMarkTextColor;
				GlobalFunction.SetActiveCarefully(_Items [i].TextMail.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(_Items [i].SpriteMail.cachedGameObject, false);
			}
		}
	}

	/// <summary>
	/// Count of new items for one main menu tag, by the same rules as UpdateMainNewMail. The other
	/// entry adds the counts of the seven entries grouped under it, with option always 0.
	/// </summary>
	public int GetMainNewMailCount(int iTag){
		int vNum = 0;
		switch (iTag) {
		case UI_MAINTAG_BUILD:
			if(!Main.BuildingManager.EqualPreMaxRoadNumber){
				Main.BuildingManager.EqualPreMaxRoadNumber = true;
				Main.BuildingManager.IsAlready_See_NewMail_Road_In_main = false;
				Main.BuildingManager.IsAlready_See_NewMail_Road_In_Building = false;
			}
			
			if(Main.SaveData.IsTechTreeOpend(6) && !Main.BuildingManager.IsAlready_See_NewMail_Road_In_main){
				vNum = Main.BuildingManager.NotUseRoad;
			}
			break;
		case UI_MAINTAG_WAR:
			break;
		case UI_MAINTAG_TROOP:
			vNum = UI_Troop.TotalMailNum;
			break;
		case UI_MAINTAG_TECHNOLOGY:
			vNum = GetTechNewMailNum();
			break;
		case UI_MAINTAG_EXPLORE:
			vNum = GetExploreNewMailNum();
			break;
		case UI_MAINTAG_PLAYERINVENTORY:
			vNum = UI_PlayerInventory.TotalItemNum;
			break;
		case UI_MAINTAG_RANK:
			vNum = GetRankRewardNum();
			break;
		case UI_MAINTAG_ACHIEVEMENT:
			vNum = GetNewAchieveNum();
			break;
		case UI_MAINTAG_OPTION:
			break;
		case UI_MAINTAG_TASK:
			vNum = GetTaskDataNum();
			break;
		case UI_MAINTAG_GUILD:
			vNum = GetGuildNum();
			break;
		case UI_MAINTAG_OTHER:
			vNum += GetMainNewMailCount(UI_MAINTAG_TECHNOLOGY);
			vNum += GetMainNewMailCount(UI_MAINTAG_PLAYERINVENTORY);
			vNum += GetMainNewMailCount(UI_MAINTAG_EXPLORE);
			vNum += GetMainNewMailCount(UI_MAINTAG_GUILD);
			vNum += GetMainNewMailCount(UI_MAINTAG_RANK);
			vNum += GetMainNewMailCount(UI_MAINTAG_ACHIEVEMENT);
			vNum += GetMainNewMailCount(UI_MAINTAG_OPTION);
			break;
		}
		return vNum;
	}
	
	/// <summary>
	/// Only the building list shows a count, and only on slot 0: the number of unused roads, while
	/// tech 6 is open and the road has not been seen in building.
	/// </summary>
	private void UpdateBuildingNewMail() {
		for (int i = 0; i < _Items.Count; i ++) {
			int NewMail = 0;
			if (NowStyle == UISTYLE_BUILDING) {
				switch (i) {
					case UI_MAINTAG_BUILD_ROAD:
						if(!Main.BuildingManager.EqualPreMaxRoadNumber){
							Main.BuildingManager.EqualPreMaxRoadNumber = true;
							Main.BuildingManager.IsAlready_See_NewMail_Road_In_main = false;
							Main.BuildingManager.IsAlready_See_NewMail_Road_In_Building = false;
						}

						if(Main.SaveData.IsTechTreeOpend(6) && !Main.BuildingManager.IsAlready_See_NewMail_Road_In_Building){
							NewMail = Main.BuildingManager.NotUseRoad;
						}
						break;
					default:
						break;
				}
			}
			if (NewMail > 0) {
				GlobalFunction.SetActiveCarefully(_Items [i].TextMail.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(_Items [i].SpriteMail.cachedGameObject, true);
				_Items [i].TextMail.text = NewMail.ToString();
			}
		}
	}
	
	/// <summary>
	/// Counts researchable table rows of Kind 0, 1, 2 or 9 (except ArmyType 8, 11, 12, 13): not yet
	/// opened, level requirement met, prerequisite opened and stone covered. Rows in a tech
	/// teaching event add one by event status instead.
	/// </summary>
	private int GetTechNewMailNum() {
		int NewMail = 0;
		byte Drogen_Lv = Main.SaveData.DrogenLv;
		
		for (int i = 0; i < Main.TableManager.DataTable.Length; i ++) {
			DataInfo vDataInfo = Main.TableManager.DataTable[i];
			if (vDataInfo.ID == 0) {
				continue;
			}
			if (vDataInfo.Kind != 0 && vDataInfo.Kind != 1 && vDataInfo.Kind != 2 && vDataInfo.Kind != 9) {
				continue;
			}
			if(vDataInfo.ArmyType == 8 ||
				vDataInfo.ArmyType == 11 ||
				vDataInfo.ArmyType == 12 ||
				vDataInfo.ArmyType == 13){
				continue;
			}
			int NeedStone = vDataInfo.Technology_NeedStone;
			ushort EventIndex;
			// During event 11 the stone cost is scaled and rounded up before the check.
			if(GlobalFunction.CheckHaveEvent(11,out EventIndex)){
				NeedStone = (int)Math.Ceiling(NeedStone*Main.Event_Info[11].Discount[EventIndex]);
			}
			if (!Main.SaveData.IsTechTreeOpend(vDataInfo.ID) &&
				Drogen_Lv >= vDataInfo.Technology_NeedFortLevel &&
				Main.SaveData.IsTechTreeOpend(vDataInfo.Technology_NeedNo) &&
				Main.SaveData.Stone >= NeedStone) {
				NewMail++;
			}else if(GlobalFunction.CheckTechEducation(vDataInfo.ID)){
				RDBFlagTmpType vRD = Main.SaveData.FlagS.GetFlagT_Info(GlobalFunction.GetTechEducationFlag(vDataInfo.ID));
				if(!Main.SaveData.IsTechTreeOpend(vDataInfo.ID)){
					switch (vRD.EvntStatus) {
						case 1:
						case 2:
							NewMail ++;
							break;
					}
				}else{
					switch (vRD.EvntStatus) {
						case 0:
						case 1:
						case 2:
							break;
						default:
							continue;
					}
					NewMail ++;
				}
			}
		}
		return NewMail;
	}
	
	/// <summary>
	/// Counts achievement rows whose receive flag is set and subtracts them from the shown
	/// achievement count, never below 0: 7 shown and 4 received give 3.
	/// </summary>
	private int GetNewAchieveNum() {
		int has_achieve_num = 0;
		for (int i = 0; i < Main.TableManager.AchieveTable.Length; i++) {
			for (int j = 0; j < Main.SaveData.FlagS.FlagS_Infinity.Length; j++) {
				if (Main.SaveData.FlagS.GetFlag_Infinity(Main.TableManager.AchieveTable[i].ReceiveFlagID)) {
					has_achieve_num += 1;
					break;
				}
			}
		}
		
		return UnityEngine.Mathf.Max(Main.MainSceneManager.ShowedDataDict.Count - has_achieve_num, 0);
	}
	/// <summary>
	/// One for the explore flag whose status is below 1, one when the free time has passed; both
	/// are dropped while the level requirement is unmet.
	/// </summary>
	private int GetExploreNewMailNum() {
		int NewMail = 0;
		RParm vParm219 = Main.TableManager.GetParm(219);
		RDBFlagTmpType vInfo;
		Main.SaveData.FlagS.GetFlag_Temporary(Main.SaveData.FlagS.FindFlagT_Idx(vParm219.N4), out vInfo);
		if (vInfo.EvntStatus < 1) {
			NewMail += 1;
		}
		if (GlobalFunction.ServerDateTime >= Main.SaveData.Explore_Spec_FreeTime) {
			NewMail += 1;
		}
		if(Main.SaveData.DrogenLv < Main.TableManager.GetParm(216).N3){
			NewMail = 0;
		}
		return NewMail;
	}
	
	/// <summary>
	/// Counts tasks that can be claimed now: valid ID, Kind and flag, reward not taken, inside the
	/// time window, and flag condition met. It first lets the task screen update its online time.
	/// </summary>
	private int GetTaskDataNum(){
		Main.UIManager.UITask.OnlineTimeCase();
		int TaskNumber = Main.TableManager.GetTaskDataCount();
		int TotalIcon = 0;
		ushort TotalOnlineFlag = 0;
		for (int i = 0; i < TaskNumber; i++) {
			TaskData vTask = Main.TableManager.GetTaskData((byte)(i+1));
			
			if (vTask.ID == 0) {
				continue;
			}
			if (vTask.Kind == 0) {
				continue;
			}
			
			if (vTask.FlagID == 0) {
				continue;
			}
			// A Kind 4 task whose flag equals the last counted Kind 4 flag is not counted again.
			if(vTask.Kind == 4 && TotalOnlineFlag > 0 && vTask.FlagID == TotalOnlineFlag){
				continue;
			}
			
			if (Main.SaveData.FlagS.GetFlag_Infinity(vTask.AwardFlagID)) {
				continue;
			}
			if(GlobalFunction.ServerDateTime < vTask.Start_Time.ToDateTime()){
				continue;
			}
			if(GlobalFunction.ServerDateTime > vTask.End_Time.ToDateTime()){
				continue;
			}
			// Flags below 10000 are on/off and must equal FlagIDCount read as true or false;
			// higher flags are event flags whose status must reach FlagIDCount.
			if (vTask.FlagID < 10000) {
				if (Main.SaveData.FlagS.GetFlag_Infinity(vTask.FlagID) != Convert.ToBoolean(vTask.FlagIDCount)) {
					continue;
				}
			} else if (vTask.FlagID >= 10000) {
				RDBFlagTmpType vEvntFlag = Main.SaveData.FlagS.GetFlagT_Info(vTask.FlagID);
				if (vEvntFlag.EvntStatus < vTask.FlagIDCount) {
					continue;
				}
			}
			TotalIcon++;
			if(vTask.Kind == 4)
			{
				TotalOnlineFlag = vTask.FlagID;
			}
		}
		return TotalIcon;
	}
	
	/// <summary>
	/// Adds one for each of flags 81 to 85 set and subtracts one for each of 86 to 90 set, so 81,
	/// 82 and 86 set give 1. One more is added for a points tier above 1 with flag 533 unset and a
	/// rank of 100 or better.
	/// </summary>
	private int GetRankRewardNum(){
		int NewMail = 0;
		if (Main.SaveData.FlagS.GetFlag_Infinity(81)) {
			NewMail++;
		}
		if (Main.SaveData.FlagS.GetFlag_Infinity(82)) {
			NewMail++;
		}
		if (Main.SaveData.FlagS.GetFlag_Infinity(83)) {
			NewMail++;
		}	
		if (Main.SaveData.FlagS.GetFlag_Infinity(84)) {
			NewMail++;
		}	
		if (Main.SaveData.FlagS.GetFlag_Infinity(85)) {
			NewMail++;
		}
		if (Main.SaveData.FlagS.GetFlag_Infinity(86)) {
			NewMail--;
		}
		if (Main.SaveData.FlagS.GetFlag_Infinity(87)) {
			NewMail--;
		}
		if (Main.SaveData.FlagS.GetFlag_Infinity(88)) {
			NewMail--;
		}
		if (Main.SaveData.FlagS.GetFlag_Infinity(89)) {
			NewMail--;
		}
		if (Main.SaveData.FlagS.GetFlag_Infinity(90)) {
			NewMail--;
		}
		
		// Points tier from five parm thresholds: at or below parm 113's N1 is tier 1, then up to
		// tier 6 above parm 117's.
		int PointLevel = 0;
		if (Main.SaveData.Points <= Main.TableManager.GetParm(113).N1) {
			PointLevel = 1;
		} else if (Main.SaveData.Points <= Main.TableManager.GetParm(114).N1){
			PointLevel = 2;
		} else if (Main.SaveData.Points <= Main.TableManager.GetParm(115).N1){
			PointLevel = 3;
		} else if (Main.SaveData.Points <= Main.TableManager.GetParm(116).N1){
			PointLevel = 4;
		} else if (Main.SaveData.Points <= Main.TableManager.GetParm(117).N1){
			PointLevel = 5;
		} else {
			PointLevel = 6;
		}
		
		int temp = 0;
		if(PointLevel > 1 && !Main.SaveData.FlagS.GetFlag_Infinity(533) && Main.MainSceneManager.localPlayerRank <= 100){
			temp = 1;
		}else	if(Main.SaveData.FlagS.GetFlag_Infinity(533)){
			temp = 0;
		}
		NewMail += temp;
			
		return NewMail;
	}
	
	/// <summary>
	/// Pending guild applications plus treasure draws.
	/// </summary>
	private int GetGuildNum(){
		return Main.UIManager.UIGuildInfo.GetApplyCount() + Main.UIManager.UIGuildInfo.GetDrawTreasureTimes();
	}
	
	/// <summary>
	/// Scrolls the main menu toward an entry and returns a position 180 units lower per index. With
	/// 5 entries, index 2 scrolls to 0.4 (2 - 5 &lt; -2), index 3 to the top; index 2 returns (-84,
	/// -360).
	/// </summary>
	public UnityEngine.Vector3 MakeItemCenter (int ItemId) {
		int number = CONSTSTRING.UI_MAIN_MENUITEM.Length;
		float IdPercent = ItemId - number < -2 ? (ItemId / (float)number) : 0;
		
		Main.UIManager.UIMenuList.Panel_Clip_Draggable.SetDragAmount(0, IdPercent, false); 
		Main.UIManager.UIMenuList.Panel_Clip_Draggable.SetDragAmount(0,IdPercent,true);

		return new UnityEngine.Vector3(-84f, -180 * ItemId);
	}
	
	/// <summary>
	/// Paid morale recovery from the prompt. It acts only with morale at 1 or below, reads the cost
	/// from the prompt's button text, and checks gold. It then closes the prompt and sends the
	/// request; when the reply arrives the pending general is sent and the counters refresh.
	/// </summary>
	private void MoraleByMoney(){
		if(Main.SaveData.GeneralBag.Morale > 1){
			return;
		}
		int VigourDollars = Main.TableManager.GetParm(74).N4;
		// The parsed button text replaces the table cost; text that does not parse is logged and
		// nothing is sent.
		bool result = int.TryParse(Main.UIManager.UIMessageBox.Btn_Boost_Num.text,out VigourDollars); 
		if(!result){
			Debug.LogError("Int32.TryParse could not parse to an int.\n");
			return;
		}
		if(Main.SaveData.Gold < VigourDollars){
			GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006);
			return;
		}
		if(Main.UIManager.UIMessageBox != null){
			Main.UIManager.UIMessageBox.Close();
		}
		
		Main.NetManage.MainNO = 16;
		Main.NetManage.SecNo = 4;
		// Runs after the server answers: sends the pending general, clears the ID if that fails,
		// and draws every slot full at the general limit.
		Main.NetManage.ActionAfterRcv = (obj) => {
			RDBGeneralSpace vGeneralSpace = Main.SaveData.GetGeneral(Main.FightDataManager._SendGeneralID);
			if (!Main.FightDataManager.SendGeneral(vGeneralSpace)) {
				Main.FightDataManager._SendGeneralID = 0;
			}
			Label_Legend.text = string.Format("{0}/{1}", Main.FightDataManager.UseGeneralNum, Main.TableManager.GetParm(71).N1);
			Label_Legend.color = (Main.FightDataManager.UseGeneralNum >= Main.TableManager.GetParm(71).N1) ? Color.red : Color.white;
			if (Main.FightDataManager.UseGeneralNum >= Main.TableManager.GetParm(71).N1) {
				for (int i = 0; i < _Items.Count; i++) {
					_Items[i].ColdDown.fillAmount = 1;
				}
			}
			
		};
		Main.NetManage.SendMsg_016_004(UI_MessageBox.BoostKind.AddGeneralMorale,1);
	}

	/// <summary>
	/// Names other screens use for the list styles: Select picks a troop for a building
	/// (UISTYLE_ASSIGNTROOP), GM_TroopSet a general (UISTYLE_GENERAL), Cancel_Select goes back to
	/// the building list and Default to the main list.
	/// </summary>
	public enum StyleSet
	{
		Cancel_Select = UISTYLE_BUILDING,
		Default = UISTYLE_MAIN,
		Select = UISTYLE_ASSIGNTROOP,
		GM_TroopSet = UISTYLE_GENERAL,
	}

	/// <summary>
	/// Style 3, the main list, that a level-up detail screen folds back.
	/// </summary>
	public enum Style_Value
	{
		LvUp = UISTYLE_MAIN,
	}
}
