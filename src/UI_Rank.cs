/*
 * Drives the ranking window: tabs for a paged global list, a social-friend list, a reward list and
 * a rule view with six rank-level bars, plus a local player row, a daily-reward button and an icon
 * picker. StartComponentLinks binds named children to fields, Init subscribes events once, and
 * Open calls RefreshTab, which picks the visible tabs, refreshes the local row and bars, then
 * calls TabUnitTable so UnitDataSet builds the view for one UnitTypes value. Rows are clones of
 * hidden templates whose components are flattened into lists with a fixed per-cell stride, and
 * shared fields are rebound to one cell before it is edited.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Ui 頁面 - 排行榜。
/// 
/// <para>
/// 動態生成UnitCell
/// 
/// UnitCell介紹:
/// 顯示玩家頭像、等級、⋯
/// 控制生成部份:
/// 利用 UnitcellOneCount 表子物件的個數 ,
/// 透過使用case 對子物件完成指定顯示功能, 完成後開啟到玩家看的到的位置
/// </para>
/// </summary>
public partial class UI_Rank : UIBase
{
	#region "UI_排行榜"

	#region "UI控制碼"
	/// <summary>
	/// Prefix for cloned row names. CreateUnitcell adds "_" and a three-digit index, so row 7
	/// becomes "UnitCell_007". UIGrid with sorted set orders children by name, and the zero padding
	/// keeps that order the same as the numeric order up to index 999. Change-icon cells put
	/// "ChangeIcon" in front of the same prefix.
	/// </summary>
	private const string Name_UnitCell_Root = "UnitCell";
	/// <summary>
	/// Kind argument for SendMsg_010_001. InitOpen sends it when the window opens, and the Global
	/// tab sends it again when it is clicked from another view.
	/// </summary>
	public const int SEND_INIT_KIND_GLOBAL = 0;

	private const int CREATE_UNIT_CELL_LENGTH = 20;
	/// <summary>
	/// Used in RefreshsetUnitlocal: a saved icon ID of NPC_ID_ZERO is replaced with NPC_ID_ONE
	/// before the "P###" sprite name is built, so the local row never asks for sprite "P000".
	/// </summary>
	private const byte NPC_ID_ZERO = 0;
	private const byte NPC_ID_ONE = 1;
	/// <summary>
	/// Concatenated after "ICON_0" in RefreshsetUnitlocal, which gives the sprite name "ICON_056"
	/// used while flag 79 is unset outside the social views.
	/// </summary>
	private const byte NPC_ID_56 = 56;

	//排行榜
	private const string Name_UnitRankLevel_Root = "UnitRankLevel";
    private const int MAX_RANK_LEVEL = 6;
    private const int FIRSTPAGE = 0;
    /// <summary>
    /// State of the daily ranking reward. RefreshRankDallyReward sets notGetYet when flag 533 is
    /// unset and localPlayerRank is at most 100, and cannotGet otherwise. SetDallyReward sets isGet
    /// when it raises flag 533.
    /// </summary>
    public enum DallyRewardStatus: int
    {
        cannotGet = 0,
        notGetYet = 1,
        isGet = 2,
    }
    /// <summary>
    /// Written by RefreshRankDallyReward and SetDallyReward; starts as cannotGet.
    /// </summary>
    private DallyRewardStatus dallyRewardStatus = DallyRewardStatus.cannotGet;

    /// <summary>
    /// Display state of one rank-level reward button, worked out per bar in RefreshRankLevelReward.
    /// invalid and cannotShow hide the icon, cannotOpen shows it grey with the collider off,
    /// canOpen shows it white and pulsing, and isOpened hides the whole button.
    /// </summary>
    public enum RankLevelRewardStatus: int
    {
        invalid = -1,
        cannotShow = 0,
        cannotOpen = 1,
        canOpen = 2,
        isOpened = 3,
    }
    /// <summary>
    /// One field reused for every bar. RefreshRankLevelReward overwrites it at the top of each
    /// pass, so it only holds the state of the bar handled last.
    /// </summary>
    private RankLevelRewardStatus rewardStatus = RankLevelRewardStatus.invalid;

    private Vector3 POS_FB_LOCAL_BG = new Vector3(-171.1465f, 2f, 2f);
    private Vector3 POS_FB_ICON_BG = new Vector3(-192f,4f,2f);
    private Vector3 SCALE_FB_BG = new Vector3(100f, 100f, 1f);

    /// <summary>
    /// Placement and scale that UnitDataSet gives UnitLocalBG_Sprite in the RankReward and Rule
    /// views, together with the "BOD_007" sprite.
    /// </summary>
    private Vector3 POS_GLOBAL_LOCAL_BG = new Vector3(-172.1464f, 3f, 2f);
    private Vector3 POS_GLOBAL_ICON_BG = new Vector3(-188f, 4f, 2f);
    private Vector3 SCALE_GLOBAL_BG = new Vector3(102f, 104f, 1f);

    //--每日排行榜獎勵位置--
    private Vector3 DEFAULT_DAILYREWARD_BTN_POS = new Vector3(420f, 0f, -6f);
    /// <summary>
    /// Offset vector kept beside the daily-reward button position.
    /// </summary>
    private Vector3 KR_DAILYREWARD_BTN_DIFF = new Vector3(70f, 0f, 0f);

    /// <summary>
    /// Background tints for the rank 1, 2 and 3 badges, used both on the local player row and on
    /// the first three reward cells.
    /// </summary>
    private readonly Color FirstRankColor = new Color(0.9372549f, 0.7529412f, 0.4f, 1f);
    private readonly Color SecondRankColor = new Color(0.6666667f, 0.77254903f, 0.8592233f, 1f);
    private readonly Color ThirdRankColor = new Color(0.69411767f, 0.3882353f, 0.37254903f, 1f);
    /// <summary>
    /// Label colours for the rank-level bars. RefreshRankLevelCell gives CUR_LEVEL_RANK_COLOR to
    /// the bar whose number equals curPlayerRankMaxLV and NORMAL_LEVEL_RANK_COLOR to all the
    /// others.
    /// </summary>
    private readonly Color NORMAL_LEVEL_RANK_COLOR = new Color(0.003921569f, 0.29411766f, 0.26666668f);
    private readonly Color CUR_LEVEL_RANK_COLOR = new Color(0.627451f, 0.3137255f, 0.003921569f);

    #region"UI列表"

    /// <summary>
    /// Number of MonoBehaviours in one rank-level bar clone. It is the stride into
    /// UnitRankLevelComponents: bar z owns entries z*stride up to (z+1)*stride-1.
    /// </summary>
    private int UnitRankLevelOneCount = 0;

    /// <summary>
    /// Zero-based page index. GoNextPage and preNextPage keep it between 0 and pageTotalLenth-1.
    /// </summary>
    private int nowpage = 0;

	/// <summary>
	/// Total page count for the paged lists. The Loading, reward and default views reset it to 1
	/// and write "1/1" into PageLabel. NonSerialized keeps Unity from saving or restoring it with
	/// the prefab, so each instance starts from the initializer.
	/// </summary>
	[System.NonSerialized]
	public int pageTotalLenth = 1;
    /// <summary>
    /// Number shown on the Rule tab's mail badge. RefreshTabAndMark recomputes it as claimable
    /// level rewards minus claimed ones, plus one for an untaken daily reward.
    /// </summary>
    [System.NonSerialized]
    public int rankRewardMailCount = 0;

    //頁面上選項分頁按鈕。存放位置。
    private Vector3[] TabPos = new Vector3[3];

    /// <summary>
    /// Selected and unselected tab label colours. Init copies them from the Global and social tab
    /// labels as laid out in the scene, so changing those labels' authored colours changes the
    /// whole tab scheme.
    /// </summary>
    private Color Tab_LabelDefalt_Color;
    private Color Tab_LabelGray_Color;

    // -- 排行榜列表Grid -- 
    private int UnitcellOneCount = 0;
    /// <summary>
    /// Component stride of one reward cell, used to index UnityRankRewardcomponents the same way
    /// UnitRankLevelOneCount indexes the level bars.
    /// </summary>
    private int UnitCellRewardOneCount = 0;
    /// <summary>
    /// Component stride of one change-icon cell, used with UnitChangeIconcomponents.
    /// </summary>
    private int UnitCellChangeIconOneCount = 0;

    /// <summary>
    /// Index of the icon cell that is focused in the picker. OnDragIndex changes it and scales the
    /// matching cell up. OnOpenChangeICon shows that icon's name, and OnOKChangeIcon sends it, cast
    /// to byte, as the chosen icon ID. Init sets it to 0.
    /// </summary>
    private int iFocChangeIconeDragindex;

    // -- 排行榜Cell(Component) -- 
    private List<MonoBehaviour> UnitRankLevelComponents = new List<MonoBehaviour>();

    /// <summary>
    /// Components of every row clone in UnitCell_List, appended in list order. Because all rows are
    /// cloned from one template they share one count, UnitcellOneCount, and row z's components sit
    /// at z*UnitcellOneCount onward.
    /// </summary>
    private List<MonoBehaviour> UnityRankcomponents = new List<MonoBehaviour>();

    // -- 排行榜Cell(GameObject) -- 
    private List<GameObject> UnitRankLevel_List = new List<GameObject>();
    /// <summary>
    /// Row clones made by CreateUnitcell. Invaild_function destroys them and clears this list
    /// together with UnityRankcomponents so the two stay aligned.
    /// </summary>
    private List<GameObject> UnitCell_List = new List<GameObject>();
    /// <summary>
    /// The three reward cells made once by CreateUnitcellReward and refilled by
    /// RefreshsetUnitRankReward.
    /// </summary>
    private List<GameObject> UnitCellReward_List = new List<GameObject>();

    /// <summary>
    /// Flattened components of the reward cells, rebuilt by CreateUnitcellReward after it clones.
    /// </summary>
    private List<MonoBehaviour> UnityRankRewardcomponents = new List<MonoBehaviour>();

    /// <summary>
    /// Picker cells. CreateChangeIconUnitcell only adds cells and none are removed, so the list
    /// grows to the largest count ever requested. Cell 0 is created but is never given an icon.
    /// </summary>
    private List<GameObject> UnitCellChangeIcon_List = new List<GameObject>();
    /// <summary>
    /// Components of the picker cells, appended only for newly added cells so earlier entries keep
    /// their offsets.
    /// </summary>
    private List<MonoBehaviour> UnitChangeIconcomponents = new List<MonoBehaviour>();
    
    #endregion


    #region "UI页面"
    /// <summary>
    /// The public UI fields below are filled by StartComponentLinks from GameObject names, so a
    /// renamed object in the prefab leaves its field unbound.
    /// </summary>
    public UIPanel WindowPanel;
	public UISlicedSprite SSprite_BG;
	public UIButtonDelegate SSprite_BG_Delegate;
	public UISprite FoodIcon;
	public UILabel FoodNumber;
	public UISprite RubyIcon;
	public UILabel RubyNumber;
	public UISprite StoneIcon;
	public UILabel StoneNumber;

	public UISlicedSprite SSprite_TabBG;
	public UIButton Tab1_Global;
	public UIButtonScale Tab1_Global_Scale;
	public UIButtonOffset Tab1_Global_Offset;
	public UIButtonSound Tab1_Global_Sound;
	public UIButtonDelegate Tab1_Global_Delegate;
	public UISprite Tab1_GlobalBG;
	public UILabel Tab1_GlobalLabel;

	public UIButton Tab2_Facebook;
	public UIButtonScale Tab2_Facebook_Scale;
	public UIButtonOffset Tab2_Facebook_Offset;
	public UIButtonSound Tab2_Facebook_Sound;
	public UIButtonDelegate Tab2_Facebook_Delegate;
	public UISprite Tab2_FacebookBG;
	public UILabel Tab2_FacebookLabel;

	public UIButton Tab3_RankReward;
	public UIButtonScale Tab3_RankReward_Scale;
	public UIButtonOffset Tab3_RankReward_Offset;
	public UIButtonSound Tab3_RankReward_Sound;
	public UIButtonDelegate Tab3_RankReward_Delegate;       
	public UISprite Tab3_RankRewardBG;
	public UILabel Tab3_RankRewardLabel;

	public UIButton Tab4_Rule;
	public UIButtonScale Tab4_Rule_Scale;
	public UIButtonOffset Tab4_Rule_Offset;
	public UIButtonSound Tab4_Rule_Sound;
	public UIButtonDelegate Tab4_Rule_Delegate;
	public UISprite Tab4_RuleBG;
	public UILabel Tab4_RuleLabel;
    public UISprite Tab4_RuleMailBG;
    public UILabel Tab4_RuleMailLabel;


	public UIButton BtnRankEvent;
	public UIButtonScale BtnRankEvent_Scale;
	public UIButtonOffset BtnRankEvent_Offset;
	public UIButtonSound BtnRankEvent_Sound;
	public UIButtonDelegate BtnRankEvent_Delegate;
	public UILabel BtnRankEventLabel;
	public UISprite BtnRankEventIcon;
    public UIPanel Pnl_BtnRankEventLvBar;


    // -DailyReward-
    public UIPanel Pnl_DallyRewardInfo;
    public UILabel Lbl_DallyRewardInfo;
    public UISprite Sprite_DallyRewardInfoBG;
    public UIButton Btn_RankDallyReward;
    public UIButtonDelegate Btn_RankDallyReward_Delegate;
    public UILabel Lbl_DallyRewardGet;
    public UISprite Sprite_DallyRewardBG;
    public UISprite Sprite_DallyRewardIcon;

	/// <summary>
	/// 排行榜等級的Grid
	/// </summary>
	public UIGrid RankLevelGrid;
	public UIPanel Pnl_RankLevel;
	public UILabel Lbl_RankLevel;
	public UILabel Lbl_RankLevelNum;
    public UISprite Sprite_RankLevelBar;
    public UISprite Sprite_RankLevelKing;
    public UIButtonDelegate Btn_RankLevelReward_Ori_Delegate;
    public UIButtonDelegate Btn_RankLevelReward_Delegate;
    public UILabel Lbl_LevelRewardGet;
    public UISprite Sprite_LevelRewardIcon;


	public UILabel NoAvailableHint;

	/// <summary>
	/// DragPanel控制的Panel
	/// </summary>
	public UIPanel UnitListPanel;
	

	/// <summary>
	/// DragPanel 本體
	/// </summary>
	public UIDraggablePanel UnitListPanel_DraggablePanel;
	/// <summary>
	/// 生成點 Grid
	/// </summary>
	public UIGrid UnitListGrid;


    #region "控制生成部份:每個cell上的Child"
        //動態生成物件
        public UISprite Unitmedal;
        /// <summary>
        /// These per-row fields first point at children of the row template. Code that fills rows
        /// rebinds them to the components of the current clone before writing, so after a pass they
        /// refer to the last row handled.
        /// </summary>
        public UILabel UnitInfo1PlayerName_Lbl;
        public UIDragPanelContents UnitCellBG;
        public UISprite UnitCellBG_Sprite;
        public UILabel UnitInfo2LV_Lbl;
        public UILabel UnitInfo3Score_Lbl;
        public UIButtonDelegate VisitButton_Delegate;
        /// <summary>
        /// Delegate on the row template. The template is its parent GameObject, which
        /// CreateUnitcell clones and Init and InitOpen keep inactive.
        /// </summary>
        public UIButtonDelegate VisitButtonOringin_Delegate;
        public UIButton VisitButton;
        public UIButtonSound VisitButton_Sound;
        public UIButtonScale VisitButton_Scale;
        public UIButtonOffset VisitButton_Offset;
        public UISprite VisitButtonBG;
        public UILabel VisitButtonLabel;

        public UIButtonDelegate ChallengeButton_Delegate;
        public UIButtonDelegate ChallengeButtonOringin_Delegate;
        public UIButton ChallengeButton;
        public UIButtonSound ChallengeButton_Sound;
        public UIButtonScale ChallengeButton_Scale;
        public UIButtonOffset ChallengeButton_Offset;
        public UISprite ChallengeButtonBG;
        public UILabel ChallengeButtonLabel;

        public UIButtonDelegate Btn_Research_Delegate;
        public UIButtonDelegate Btn_ResearchOringin_Delegate;
        public UIButton Btn_Research;
        public UIButtonSound Btn_Research_Sound;
        public UIButtonScale Btn_Research_Scale;
        public UIButtonOffset Btn_Research_Offset;
        public UISprite Btn_ResearchBG;
        public UILabel Btn_ResearchLabel;

        public UISprite UnitTopRankSliceBar;
        public UISprite UnitTopRankBgSlice;
        public UILabel UnitRank_Lbl;
        public UISprite UnitTopIconRank;
        public UISprite UnitTopIconKing;
        public UISprite UnitIcon;
        public UITexture UnitIconFB;
        public UIButtonDelegate UnitIconFB_Delegate;
        /// <summary>
        /// Delegate on the template's social avatar. Init and InitOpen deactivate this object's
        /// parent along with the other templates.
        /// </summary>
        public UIButtonDelegate UnitIconFBOringin_Delegate;
        public UIPanel Pnl_Social_Info;
        public UISprite Sprite_Social_InfoBG;
        public UIButtonDelegate Sprite_Social_InfoBG_Delegate;
        public UILabel Lbl_Social_Info;
    #endregion


    #region "UI元件設定"
    public UIDragPanelContents UnitIconBG;
	public UISprite UnitIconBG_Sprite;

	
	public UISprite WindowPanelBG;


	public UIButton BackButton;
	public UIButtonScale BackButton_Scale;
	public UIButtonOffset BackButton_Offset;
	public UIButtonSound BackButton_Sound;
	public UIButtonDelegate BackButton_Delegate;
	public UISlicedSprite BackButtonBG_Sprite;


	public UILabel Lbl_Title;
	public UISprite Sprite_title;
	public UIButtonDelegate Sprite_title_Delegate;

	public UIButtonDelegate PreButton_Delegate;  //前一頁
	public UILabel PreButton_Label;

	public UIButtonDelegate NextButton_Delegate; //下一頁
	public UILabel NextButton_Label;

	public UIPanel Pnl_NowPage;
	public UILabel PageLabel;
    public UISlicedSprite PageLabel_BG;


    public UIPanel UnitCellLocal_UIPanel;

    /// <summary>
    /// Delegate on the local player's own row, which UnitDataSet turns on for every view except the
    /// default one.
    /// </summary>
    public UIButtonDelegate UnitCellLocal_UIButtonDelegate;
    /// <summary>
    /// Clicking the local sprite icon opens the icon picker through OnOpenChangeICon.
    /// </summary>
    public UIButtonDelegate UnitLocalIcon_Delegate;
    public UISprite UnitLocalBGSpecial;
    public UISprite UnitLocalIcon;
    public UIPanel UnitLocalIconPanel;
    public UITexture UnitLocalIconFB;
    /// <summary>
    /// Press and release on the local social avatar open and close the name pop-up through
    /// OnFBLocalIconClick and OnFBLocalIconCloseClick.
    /// </summary>
    public UIButtonDelegate UnitLocalIconFB_Delegate;
    public UIPanel Pnl_Social_LocalInfo;
    public UISprite Sprite_Social_LocalInfoBG;
    public UILabel Lbl_Social_LocalInfo;
    public UISprite UnitLocalBG_Sprite;
    public UILabel UnitLocalInfo1PlayerName_Lbl;
    public UILabel UnitLocalInfo2LV_Lbl;
    public UILabel UnitLocalInfo3Score_Lbl;
    public UILabel UnitLocalRank_Lbl;
    public UISprite UnitLocalTopIconKing;
    public UISprite UnitLocalTopIconRank;
    public UISprite UnitLocalTopRankBgSlice;
    public UISprite UnitLocalTopRankSliceBar;
    public UISprite UnitLocalDragonLv_Icon;
    public UILabel UnitLocalDragonLv_label;
    public UISprite UnitDragonLv_Icon;
    public UILabel UnitDragonLv_label;

    public UILabel Lbl_ResChgObj;
    public UISprite Sprite_ResChgObj;
    //-----獎勵
    public UILabel UnitCellReward_ItemName_Lbl;
    public UILabel UnitCellReward_ItemRank_Lbl;
    public UILabel UnitCellReward_ItemState_Lbl;
    public UISprite UnitCellRewardIcon;
    public UISprite UnitCellRewardIconBG;
    public UISprite UnitCellRewardlBG;
    public UILabel UnitCellRewardRank_Lbl;
    public UISprite UnitCellRewardTopIconKing;
    public UISprite UnitCellRewardTopIconRank;
    public UISprite UnitCellRewardTopRankBgSlice;
    public UISprite UnitCellRewardTopRankSliceBar;
    public UILabel RankReward_Count_Lbl;
    public UILabel UnitCellReward_Prize_for_Lbl;
    public UILabel UnitCellReward_DASH_Lbl;
    public UILabel UnitCellRewardRank_Lbl2;
    
    
    
    /// <summary>
    /// Root panel of the icon picker. RefreshTab and OnCloseChangeIcon hide it, OnOpenChangeICon
    /// shows it, and OnOKChangeIcon hides it before checking the price.
    /// </summary>
    public UIPanel UnitLocalChangeIcon_Panel;
    public UIDraggablePanel UnitLocalChangeIcon_UIDraggablePanel;
    public UIButtonDelegate ChangeIconBackButtonDelegate;
    public UIButtonDelegate UnitLocalChangeIconOKDelegate;
    public UIGrid UnitLocalChangeIconListGrid;
    /// <summary>
    /// Starts as the picker cell template, whose parent object is cloned per cell, and is later
    /// rebound to the sprite of whichever cell is being edited.
    /// </summary>
    public UISprite UnitLocalChangeIconCellIconSprite;
    public UIPanel LeftArrow;
    public UISprite LeftArrowBG;
    public UIPanel RightArrow;
    public UISprite RightArrowBG;
    public UILabel UnitLocalChangeIconMassage;
    public UISprite UnitLocalChangeIconOKRuby;
    public UILabel UnitLocalChangeIconOKLabel;
    public UISprite ChangeIconSBG;
    public UIButtonDelegate FightSelfButton_Delegate;
    public UILabel FightSelfButton_Label;
    #endregion
    public UILabel UnitLocalChangeIconTitle;

    #endregion

    /// <summary>
    /// Icon counts for the picker: CHANGEICON_COUNT_FREE while flag 79 is unset and
    /// CHANGEICON_COUNT_SALE otherwise. initChangeIcon adds one because cell 0 is skipped. As
    /// public fields on a MonoBehaviour they are serialized, so a value set in the scene wins over
    /// these initializers.
    /// </summary>
    public int CHANGEICON_COUNT_FREE = 35;
    public int CHANGEICON_COUNT_SALE = 42;
    /// <summary>
    /// Atlas name that RefreshsetChangeIconUnitcellAll asks Main.TextureManager.GetAtlas for.
    /// </summary>
    public string CHANGEICON_ATLAS_NAME = "UIICON";
    /// <summary>
    /// Set after Init finishes in Start. RefreshTab reads it: a missing social list alone triggers
    /// InitOpen only once initialisation has run, while a missing global list triggers it every
    /// time.
    /// </summary>
    private bool alreadyInit = false;
	#region "UI影像顯示"
	/// <summary>
	/// View modes. Global to Rule match the tab delegate Tags 0 to 3 set in Init, which lets
	/// Tab_OnClick compare a tag with (int)CurrentUnitList. Loading stands for the social tab while
	/// its data is missing, and Invalid clears every list.
	/// </summary>
	public enum UnitTypes: int
	{
		Invalid = -1,
		Global = 0,
		Facebook = 1,
        RankReward = 2,
        Rule = 3,
        Loading = 4,
	}
	/// <summary>
	/// Static, so the mode is shared by all instances and kept after the window closes, which lets
	/// a reopened window return to the last view. A static enum starts at its zero value, Global.
	/// </summary>
	private static UnitTypes _CurrentUnitList;
	public static UnitTypes CurrentUnitList
	{
		get
		{
			return _CurrentUnitList;
		}
		private set
		{
			_CurrentUnitList = value;
		}
	}

    private enum RankTop3:int
    {
        One_1st = 1,
        Two_2nd = 2,
        Three_3rd = 3,
    }
    #endregion

	#endregion

	#endregion
	#region "排行榜頭名數值"
    /// <summary>
    /// Points tier from 1 to 6, set by CheckCurPlayerRankLV against parameters 113 to 117.
    /// </summary>
    public int curPlayerRankLV = 1;
    /// <summary>
    /// Highest unlocked level from 1 to 6, set by CheckCurPlayerMaxRankLV from flags 81 to 85.
    /// </summary>
    public int curPlayerRankMaxLV = 1;
	/// <summary>
	/// Lowest curPlayerRankLV at which RefreshTab and UnitDataSet may show the rank event button,
	/// when Main.SwitchInfo.RankReward is 0.
	/// </summary>
	public byte rankTop = 1;
    //頁面上選項分頁按鈕。
    private static int TabBtnInitDepth;
	#endregion

	#region "區域變數"
	private char[] _showName;
	/// <summary>
	/// Display name with a 15-character limit. The setter copies up to 15 characters into a 30-slot
	/// buffer and, for longer names, writes "..." into slots 15 to 17, so a 20-character name reads
	/// as its first 15 plus "...". The getter drops the unused NUL slots. A null value throws on
	/// value.Length.
	/// </summary>
	public string showName{
		get {
			return (new string(_showName)).Replace("\0", string.Empty);
		}

		set {
			_showName = new char[30];
			
			value.CopyTo(0, _showName, 0, (value.Length <= 15) ? value.Length : 15);

			if(value.Length > 15)
			{
				string append = "...";
				append.CopyTo(0, _showName, 15, 3);
			}
		}
	}

	private char[] _showCompleteName;
	/// <summary>
	/// Name kept up to 30 characters with no ellipsis: a 35-character name keeps its first 30. The
	/// getter removes the NUL padding left by shorter names, and a null value throws on
	/// value.Length.
	/// </summary>
	public string showCompleteName{
		get {
			return (new string(_showCompleteName)).Replace("\0", string.Empty);
		}
		
		set {
			_showCompleteName = new char[30];
			
			value.CopyTo(0, _showCompleteName, 0, (value.Length <= 30) ? value.Length : 30);
		}
	}
    
    /// <summary>
    /// Timer and step for the alpha pulse in Update: ColorChangeTime is the next time a step is
    /// due, and ColorChangeFactor is plus or minus 0.1.
    /// </summary>
    private float ColorChangeTime = 0;
    private float ColorChangeFactor = 0;
    /// <summary>
    /// Direction of the pulse: true while alpha rises, false while it falls.
    /// </summary>
    private bool IsGoWhiteLight = false;

    /// <summary>
    /// Player ID used by DoChallenge. VisitCity and Challenge store the clicked row's Tag here
    /// first.
    /// </summary>
    private int VisitTargetID;
	#endregion

    #region function

	#region "UI控制"
    //--按鈕Gameobject存放位置--
    private Vector3 CHANGICON_SCALE_BG = new Vector3(125f, 125f, 1f);
    /// <summary>
    /// Normal scale and position of a picker icon; resetScaleChangeIcon returns a cell to these.
    /// </summary>
    private Vector3 CHANGICON_LOCAL_BG = new Vector3(90f, 90f, 1f);
    private Vector3 CHANGICON_POS_BG = new Vector3(3f, 3.4f, -95f);
    /// <summary>
    /// Position used for the enlarged icon, computed in Init as CHANGICON_POS_BG with y raised by
    /// half the height growth: 3.4 + (125 - 90) * 0.5 = 20.9, giving (3, 20.9, -95).
    /// </summary>
    private Vector3 CHANGICON_SCALE_POS_BG;

    /// <summary>
    /// Binds fields by walking every MonoBehaviour under this object, inactive ones included, and
    /// switching on its GameObject name. When one object carries several components, the type tests
    /// inside a case route each to its own field. If several objects share a name, the one visited
    /// last keeps the field. An exception from one component is logged with this window as context,
    /// and the scan goes on with the next.
    /// </summary>
    private void StartComponentLinks()
	{
		MonoBehaviour[] components = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

		foreach(MonoBehaviour component in components)
		{
			try
			{
				switch(component.name)
				{
					#region "全身畫面"
					case "WindowPanel":
					{
						WindowPanel = component as UIPanel;
						break;
					}
					case "SSprite_BG":
					{
						if(component is UISlicedSprite)
						{
							SSprite_BG = component as UISlicedSprite;
						}
						else
						if(component is UIButtonDelegate)
						{
							SSprite_BG_Delegate = component as UIButtonDelegate;
						}
						break;
					}
					case "FoodIcon":
					{
                        FoodIcon = component as UISprite;
						break;
					}
                    case "FoodNumber":
					{
                        FoodNumber = component as UILabel;
						break;
					}
					case "RubyIcon":
					{
                        RubyIcon = component as UISprite;
						break;
					}
					case "RubyNumber":
					{
                        RubyNumber = component as UILabel;
						break;
					}
					case "StoneIcon":
					{
                        StoneIcon = component as UISprite;
						break;
					}
					case "StoneNumber":
					{
                        StoneNumber = component as UILabel;
						break;
					}
					case "SSprite_TabBG":
					{
                        SSprite_TabBG = component as UISlicedSprite;
						break;
					}
					case "Tab1_Global":
					{
						if(component is UIButton)
						{
							Tab1_Global = component as UIButton;
						}
						else
						if(component is UIButtonScale)
						{
							Tab1_Global_Scale = component as UIButtonScale;
						}
						else
						if(component is UIButtonOffset)
						{
							Tab1_Global_Offset = component as UIButtonOffset;
						}
						else
						if(component is UIButtonSound)
						{
							Tab1_Global_Sound = component as UIButtonSound;
						}
						else
						if(component is UIButtonDelegate)
						{
							Tab1_Global_Delegate = component as UIButtonDelegate;
						}
						break;
					}
					case "Tab1_GlobalBG":
					{
                     Tab1_GlobalBG = component as UISprite;
						break;
					}
					case "Tab1_GlobalLabel":
					{
                        Tab1_GlobalLabel = component as UILabel;
						break;
					}
					case "Tab2_Facebook":
					{
						if(component is UIButton)
						{
							Tab2_Facebook = component as UIButton;
						}
						else
						if(component is UIButtonScale)
						{
							Tab2_Facebook_Scale = component as UIButtonScale;
						}
						else
						if(component is UIButtonOffset)
						{
							Tab2_Facebook_Offset = component as UIButtonOffset;
						}
						else
						if(component is UIButtonSound)
						{
							Tab2_Facebook_Sound = component as UIButtonSound;
						}
						else
						if(component is UIButtonDelegate)
						{
							Tab2_Facebook_Delegate = component as UIButtonDelegate;
						}
						break;
					}
					case "Tab2_FacebookBG":
					{
                        Tab2_FacebookBG = component as UISprite;
						break;
					}
					case "Tab2_FacebookLabel":
					{
                        Tab2_FacebookLabel = component as UILabel;
						break;
					}
					case "NoAvailableHint":
					{
                   NoAvailableHint = component as UILabel;
	                    break;
					}
					#endregion
					#region "50X50"
					case "UnitListPanel":
					{
						if(component is UIPanel)
						{
							UnitListPanel = component as UIPanel;
						}
						else
						if(component is UIDraggablePanel)
						{
							UnitListPanel_DraggablePanel = component as UIDraggablePanel;	                        
						}
						break;
					}
					case "UnitListGrid":
					{
                        UnitListGrid = component as UIGrid;
						break;
					}
                    case "Unitmedal":
					{
                        Unitmedal = component as UISprite;
						break;
					}
                    case "UnitInfo1PlayerName_Lbl":
					{
                        UnitInfo1PlayerName_Lbl = component as UILabel;
						break;
					}
                    case "UnitCellBG":
					{
                        UnitCellBG = component as UIDragPanelContents;
						break;
					}
                    case "UnitInfo2LV_Lbl":
					{
                        UnitInfo2LV_Lbl = component as UILabel;
						break;
					}
                    case "UnitInfo3Score_Lbl":
					{
                        UnitInfo3Score_Lbl = component as UILabel;
						break;
					}
                    // On the row template the UIButtonDelegate goes into
                    // VisitButtonOringin_Delegate, not VisitButton_Delegate, so the template's
                    // handler stays apart from the delegates of the cloned rows.
                    case "VisitButton":
					{
                        if (component is UIButtonDelegate)
                        {
                            VisitButtonOringin_Delegate = component as UIButtonDelegate;
                        }
						else
                        if(component is UIButton)
						{
							VisitButton = component as UIButton;
						}
						else
						if(component is UIButtonSound)
						{
							VisitButton_Sound = component as UIButtonSound;
						}
						else
						if(component is UIButtonScale)
						{
							VisitButton_Scale = component as UIButtonScale;
						}
						else
						if(component is UIButtonOffset)
						{
							VisitButton_Offset = component as UIButtonOffset;
						}
						break;
					}
                    case "VisitButtonBG":
					{
                        VisitButtonBG = component as UISprite;
						break;
					}
                    case "VisitButtonLabel":
					{
                        VisitButtonLabel = component as UILabel;
						break;
					}
                    case "ChallengeButton":
					{
                        if (component is UIButtonDelegate)
                        {
                            ChallengeButtonOringin_Delegate = component as UIButtonDelegate;
                        }
						else
                        if(component is UIButton)
						{
							ChallengeButton = component as UIButton;
						}
						else
						if(component is UIButtonSound)
						{
							ChallengeButton_Sound = component as UIButtonSound;
						}
						else
						if(component is UIButtonScale)
						{
							ChallengeButton_Scale = component as UIButtonScale;
						}
						else
						if(component is UIButtonOffset)
						{
							ChallengeButton_Offset = component as UIButtonOffset;
						}
						break;
					}
                    case "ChallengeButtonBG":
					{
                        ChallengeButtonBG = component as UISprite;
						break;
					}
                    case "ChallengeButtonLabel":
					{
                        ChallengeButtonLabel = component as UILabel;
						break;
					}
                    case "Btn_Research":
					{
                        if (component is UIButtonDelegate)
                        {
                            Btn_ResearchOringin_Delegate = component as UIButtonDelegate;
                        }
                        else
                        if (component is UIButton)
						{
							Btn_Research = component as UIButton;
						}
						else
						if(component is UIButtonSound)
						{
							Btn_Research_Sound = component as UIButtonSound;
						}
						else
						if(component is UIButtonScale)
						{
							Btn_Research_Scale = component as UIButtonScale;
						}
						else
						if(component is UIButtonOffset)
						{
							Btn_Research_Offset = component as UIButtonOffset;
						}
						break;
					}
                    case "Btn_ResearchBG":
					{
                        Btn_ResearchBG = component as UISprite;
						break;
					}
                    case "Btn_ResearchLabel":
					{
                        Btn_ResearchLabel = component as UILabel;
						break;
					}
					#endregion
					#region "260X"
                    case "UnitTopRankSliceBar":
					{
                        UnitTopRankSliceBar = component as UISprite;
						break;
					}
                    case "UnitTopRankBgSlice":
					{
                        UnitTopRankBgSlice = component as UISprite;
						break;
					}
                    case "UnitRank_Lbl":
					{
                        UnitRank_Lbl = component as UILabel;
						break;
					}
                    case "UnitTopIconRank":
					{
                        UnitTopIconRank = component as UISprite;
						break;
					}
                    case "UnitTopIconKing":
					{
                        UnitTopIconKing = component as UISprite;
						break;
					}
                    case "UnitIcon":
					{
                        UnitIcon = component as UISprite;
						break;
					}
                    case "UnitIconFB":
					{
                        if (component is UITexture) {
                            UnitIconFB = component as UITexture;
                        }
                        else if (component is UIButtonDelegate) {
                            UnitIconFBOringin_Delegate = component as UIButtonDelegate;
                        }
						break;
					}
                    case "Pnl_Social_Info":
					{
                        Pnl_Social_Info = component as UIPanel;
						break;
					}
                    case "Sprite_Social_InfoBG":
					{
                        if (component is UISprite)
                        {
                            Sprite_Social_InfoBG = component as UISprite;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            Sprite_Social_InfoBG_Delegate = component as UIButtonDelegate;
                        }
						break;
					}
                    case "Lbl_Social_Info":
					{
                        Lbl_Social_Info = component as UILabel;
						break;
					}
					case "UnitIconBG":
					{
                        UnitIconBG = component as UIDragPanelContents;
						break;
					}
                    case "UnitIconBG_Sprite":
					{
                        UnitIconBG_Sprite = component as UISprite;
						break;
					}
                    case "WindowPanelBG":
					{
                     WindowPanelBG = component as UISprite;
						break;
					}
					#endregion
                    case "BackButton":
					{
						if(component is UIButton)
						{
							BackButton = component as UIButton;
						}
						else
						if(component is UIButtonScale)
						{
							BackButton_Scale = component as UIButtonScale;
						}
						else
						if(component is UIButtonOffset)
						{
							BackButton_Offset = component as UIButtonOffset;
						}
						else
						if(component is UIButtonSound)
						{
							BackButton_Sound = component as UIButtonSound;
						}
						else
						if(component is UIButtonDelegate)
						{
							BackButton_Delegate = component as UIButtonDelegate;
						}
						
						break;
					}
                    case "BackButtonBG":
					{
                        BackButtonBG_Sprite = component as UISlicedSprite;
						break;
					}
					#region "60X!"	
                    case "Lbl_Title":
					{
                        Lbl_Title = component as UILabel;
						break;
					}
					case "Sprite_title":
					{
                        if (component is UISprite)
                        {
                            Sprite_title = component as UISprite;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            Sprite_title_Delegate = component as UIButtonDelegate;
                        }
						break;
					}
					case "NextButton":
					{
                        if (component is UIButtonDelegate)
                        {
                            NextButton_Delegate = component as UIButtonDelegate;
                        }
                        else if (component is UILabel)
                        {
                            NextButton_Label = component as UILabel;
                        }
						break;
					}
					case "PreButton":
					{
                        if (component is UIButtonDelegate)
                        {
                            PreButton_Delegate = component as UIButtonDelegate;
                        }
                        else if (component is UILabel)
                        {
                            PreButton_Label = component as UILabel;
                        }
						break;
					}
					case "Pnl_NowPage":
					{
                        if (component is UIPanel)
                        {
                            Pnl_NowPage = component as UIPanel;
                        }
						break;
					}
					case "PageLabel":
					{
                        if (component is UILabel)
                        {
                            PageLabel = component as UILabel;
                        }
						break;
					}
                    case "PageLabelBG":
					{
                        if (component is UISlicedSprite)
                        {
                            PageLabel_BG = component as UISlicedSprite;
                        }
						break;
					}
					#endregion
					#region "前五排行榜頭像UI"
					case "UnitCellLocal":
					{
                        if (component is UIPanel)
                        {
                            UnitCellLocal_UIPanel = component as UIPanel;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            UnitCellLocal_UIButtonDelegate = component as UIButtonDelegate;
                        }
						break;
					}
                    case "UnitLocalBGSpecial":
					{
                        if (component is UISprite)
                        {
                            UnitLocalBGSpecial = component as UISprite;
                        }
						break;
					}
                    case "UnitLocalIcon":
					{
                        if (component is UISprite)
                        {
                            UnitLocalIcon = component as UISprite;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            UnitLocalIcon_Delegate = component as UIButtonDelegate;
                        }
						break;
					}
                    case "UnitLocalIconPanel":
					{
                        if (component is UIPanel)
                        {
                            UnitLocalIconPanel = component as UIPanel;
                        }
						break;
					}
                    case "UnitLocalIconFB":
					{
                        if (component is UITexture) {
                            UnitLocalIconFB = component as UITexture;
                        }
                        else if (component is UIButtonDelegate) {
                            UnitLocalIconFB_Delegate = component as UIButtonDelegate;
                        }
						break;
					}
                    case "Pnl_Social_LocalInfo":
					{
                        if (component is UIPanel)
                        {
                            Pnl_Social_LocalInfo = component as UIPanel;
                        }
						break;
					}
                    case "Sprite_Social_LocalInfoBG":
					{
                        if (component is UISprite)
                        {
                            Sprite_Social_LocalInfoBG = component as UISprite;
                        }
						break;
					}
                    case "Lbl_Social_LocalInfo":
					{
                        if (component is UILabel)
                        {
                            Lbl_Social_LocalInfo = component as UILabel;
                        }
						break;
					}
                    case "UnitLocalBG_Sprite":
					{
                        if (component is UISprite)
                        {
                            UnitLocalBG_Sprite = component as UISprite;
                        }
						break;
					}
                    case "UnitLocalInfo1PlayerName_Lbl":
					{
                        if (component is UILabel)
                        {
                            UnitLocalInfo1PlayerName_Lbl = component as UILabel;
                        }
						break;
					}
                    case "UnitLocalInfo2LV_Lbl":
					{
                        if (component is UILabel)
                        {
                            UnitLocalInfo2LV_Lbl = component as UILabel;
                        }
						break;
					}
                    case "UnitLocalInfo3Score_Lbl":
					{
                        if (component is UILabel)
                        {
                            UnitLocalInfo3Score_Lbl = component as UILabel;
                        }
						break;
					}
					#endregion
					#region "排行榜45X"
                    case "UnitLocalRank_Lbl":
					{
                        if (component is UILabel)
                        {
                            UnitLocalRank_Lbl = component as UILabel;
                        }
						break;
					}
                    case "UnitLocalTopIconRank":
					{
                        if (component is UISprite)
                        {
                            UnitLocalTopIconRank = component as UISprite;
                        }
						break;
					}
                    case "UnitLocalTopRankBgSlice":
					{
                        if (component is UISprite)
                        {
                            UnitLocalTopRankBgSlice = component as UISprite;
                        }
						break;
					}
                    case "UnitLocalTopIconKing":
					{
                        if (component is UISprite)
                        {
                            UnitLocalTopIconKing = component as UISprite;
                        }
						break;
					}
                    case "UnitLocalTopRankSliceBar":
					{
                        if (component is UISprite)
                        {
                            UnitLocalTopRankSliceBar = component as UISprite;
                        }
						break;
					}
					#endregion
                    #region "左方Dragon Icon"
                    case "UnitLocalDragonLv_Icon":
					{
                        if (component is UISprite)
                        {
                            UnitLocalDragonLv_Icon = component as UISprite;

                        }
						break;
					}
                    case "UnitLocalDragonLv_label":
					{
                        if (component is UILabel)
                        {
                            UnitLocalDragonLv_label = component as UILabel;
                        }
						break;
					}
                    case "UnitDragonLv_Icon":
					{
                        if (component is UISprite)
                        {
                            UnitDragonLv_Icon = component as UISprite;
                        }
						break;
					}
                    case "UnitDragonLv_label":
					{
                        if (component is UILabel)
                        {
                            UnitDragonLv_label = component as UILabel;
                        }
						break;
					}
                    #endregion
                    case "Lbl_ResChgObj":
					{
                        Lbl_ResChgObj = component as UILabel;
						break;
					}
                    case "Sprite_ResChgObj":
					{
                        Sprite_ResChgObj = component as UISprite;
						break;
					}
					#region "獎勵部份UI"
					case "UnitCellReward_ItemName_Lbl":
					{
                        if (component is UILabel)
                        {
                            UnitCellReward_ItemName_Lbl = component as UILabel;
                        }
						break;
					}
					case "UnitCellReward_ItemRank_Lbl":
					{
                        if (component is UILabel)
                        {
                            UnitCellReward_ItemRank_Lbl = component as UILabel;
                        }
						break;
					}
					case "UnitCellReward_ItemState_Lbl":
					{
                        if (component is UILabel)
                        {
                            UnitCellReward_ItemState_Lbl = component as UILabel;
                        }
						break;
					}
                    case "UnitCellRewardIcon":
					{
                        if (component is UISprite)
                        {
                            UnitCellRewardIcon = component as UISprite;
                        }
						break;
					}
					case "UnitCellRewardIconBG":
					{
                        if (component is UISprite)
                        {
                            UnitCellRewardIconBG = component as UISprite;
                        }
						break;
					}
					case "UnitCellRewardlBG":
					{
                        if (component is UISprite)
                        {
                            UnitCellRewardlBG = component as UISprite;
                        }
						break;
					}
					case "UnitCellRewardRank_Lbl":
					{
                        if (component is UILabel)
                        {
                            UnitCellRewardRank_Lbl = component as UILabel;
                        }
						break;
					}
					case "UnitCellRewardTopIconKing":
					{
                        if (component is UISprite)
                        {
                            UnitCellRewardTopIconKing = component as UISprite;
                        }
						break;
					}
					case "UnitCellRewardTopIconRank":
					{
                        if (component is UISprite)
                        {
                            UnitCellRewardTopIconRank = component as UISprite;
                        }
						break;
					}
					case "UnitCellRewardTopRankBgSlice":
					{
                        if (component is UISprite)
                        {
                            UnitCellRewardTopRankBgSlice = component as UISprite;
                        }
						break;
					}
					case "UnitCellRewardTopRankSliceBar":
					{
                        if (component is UISprite)
                        {
                            UnitCellRewardTopRankSliceBar = component as UISprite;
                        }
						break;
					}
					#endregion
					#region "Unit獲取或展示其他訊息使用"

					case "Tab3_RankReward":
					{
						if(component is UIButton)
						{
							Tab3_RankReward = component as UIButton;
						}
						else
						if(component is UIButtonScale)
						{
							Tab3_RankReward_Scale = component as UIButtonScale;
						}
						else
						if(component is UIButtonOffset)
						{
							Tab3_RankReward_Offset = component as UIButtonOffset;
						}
						else
						if(component is UIButtonSound)
						{
							Tab3_RankReward_Sound = component as UIButtonSound;
						}
						else
						if(component is UIButtonDelegate)
						{
							Tab3_RankReward_Delegate = component as UIButtonDelegate;
						}
						break;
					}
					case "Tab3_RankRewardBG":
					{
                        Tab3_RankRewardBG = component as UISprite;
						break;
					}
					case "Tab3_RankRewardLabel":
					{
                        Tab3_RankRewardLabel = component as UILabel;
						break;
					}
					case "Tab4_Rule":
					{
						if(component is UIButton)
						{
							Tab4_Rule = component as UIButton;
						}
						else
						if(component is UIButtonScale)
						{
							Tab4_Rule_Scale = component as UIButtonScale;
						}
						else
						if(component is UIButtonOffset)
						{
							Tab4_Rule_Offset = component as UIButtonOffset;
						}
						else
						if(component is UIButtonSound)
						{
							Tab4_Rule_Sound = component as UIButtonSound;
						}
						else
						if(component is UIButtonDelegate)
						{
							Tab4_Rule_Delegate = component as UIButtonDelegate;
						}
						break;
					}
					case "Tab4_RuleBG":
					{
                        Tab4_RuleBG = component as UISprite;
						break;
					}
					case "Tab4_RuleLabel":
					{
                        Tab4_RuleLabel = component as UILabel;
						break;
					}
                    case "Tab4_RuleMailBG":
                    {
                        Tab4_RuleMailBG = component as UISprite;
                        break;
                    }
                    case "Tab4_RuleMailLabel":
                    {
                        Tab4_RuleMailLabel = component as UILabel;
                        break;

                    }
                    case "BtnRankEvent":
					{
						if(component is UIButton)
						{
							BtnRankEvent = component as UIButton;
						}
						else
						if(component is UIButtonScale)
						{
							BtnRankEvent_Scale = component as UIButtonScale;
						}
						else
						if(component is UIButtonOffset)
						{
							BtnRankEvent_Offset = component as UIButtonOffset;
						}
						else
						if(component is UIButtonSound)
						{
							BtnRankEvent_Sound = component as UIButtonSound;
						}
						else
						if(component is UIButtonDelegate)
						{
							BtnRankEvent_Delegate = component as UIButtonDelegate;
						}
						break;
					}
                    case "Pnl_BtnRankEventLvBar":
					{
                        if (component is UIPanel)
                        {
                            Pnl_BtnRankEventLvBar = component as UIPanel;
                        }
						break;
					}
					case "BtnRankEventIcon":
					{
                        if (component is UISprite)
                        {
                            BtnRankEventIcon = component as UISprite;
                        }
						break;
					}
					case "BtnRankEventLabel":
					{
                        BtnRankEventLabel = component as UILabel;
						break;
					}

                    case "RankReward_Count_Lbl":{
                        if (component is UILabel)
                        {
                            RankReward_Count_Lbl = component as UILabel;
                        }
						break;
					}
					#endregion

                    #region "獎勵部分相關連線UI"
                    case "UnitCellReward_Prize_for_Lbl":
					{
                        if (component is UILabel)
                        {
                            UnitCellReward_Prize_for_Lbl = component as UILabel;
                        }
						break;
					}
                    case "UnitCellReward_DASH_Lbl":
					{
                        if (component is UILabel)
                        {
                            UnitCellReward_DASH_Lbl = component as UILabel;
                        }
						break;
					}
                    case "UnitCellRewardRank_Lbl2":
					{
                        if (component is UILabel)
                        {
                            UnitCellRewardRank_Lbl2 = component as UILabel;
                        }
						break;
					}
                    #endregion

                    case "UnitLocalChangeIcon":
                    {
                        if (component is UIPanel)
                        {
                            UnitLocalChangeIcon_Panel = component as UIPanel;
                        }
                        break;
                    }
                    case "UnitLocalChangeIconListPanel":
                    {
                        if (component is UIDraggablePanel)
                        {
                            UnitLocalChangeIcon_UIDraggablePanel = component as UIDraggablePanel;
                        }
                        break;
                    }
                    case "ChangeIconBackButton":
                    {
                        if (component is UIButtonDelegate)
                        {
                            ChangeIconBackButtonDelegate = component as UIButtonDelegate;
                        }
                        break;
                    }

                    case "UnitLocalChangeIconOK":
                    {
                        if (component is UIButtonDelegate)
                        {
                            UnitLocalChangeIconOKDelegate = component as UIButtonDelegate;
                        }
                        break;
                    }
                    case "UnitLocalChangeIconListGrid":
                    {
                        if (component is UIGrid)
                        {
                            UnitLocalChangeIconListGrid = component as UIGrid;
                        }
                        break;
                    }
                    case "UnitLocalChangeIconCellIcon":
                    {
                        if (component is UISprite)
                        {
                            UnitLocalChangeIconCellIconSprite = component as UISprite;
                        }
                        break;
                    }
                    case "LeftArrow":
                    {
                        if (component is UIPanel)
                        {
                            LeftArrow = component as UIPanel;
                        }
                        break;
                    }
                    case "LeftArrowBG":
                    {
                        if (component is UISprite)
                        {
                            LeftArrowBG = component as UISprite;
                        }
                        break;
                    }
                    case "RightArrow":
                    {
                        if (component is UIPanel)
                        {
                            RightArrow = component as UIPanel;
                        }
                        break;
                    }
                    case "RightArrowBG":
                    {
                        if (component is UISprite)
                        {
                            RightArrowBG = component as UISprite;
                        }
                        break;
                    }
                    case "UnitLocalChangeIconMassage":
                    {
                        if (component is UILabel)
                        {
                            UnitLocalChangeIconMassage = component as UILabel;
                        }
                        break;
                    }
                    case "UnitLocalChangeIconOKRuby":
                    {
                        if (component is UISprite)
                        {
                            UnitLocalChangeIconOKRuby = component as UISprite;
                        }
                        break;
                    }
                    case "UnitLocalChangeIconOKLabel":
                    {
                        if (component is UILabel)
                        {
                            UnitLocalChangeIconOKLabel = component as UILabel;
                        }
                        break;
                    }
                    case "UnitLocalChangeIconTitle":
                    {
                        if (component is UILabel)
                        {
                            UnitLocalChangeIconTitle = component as UILabel;
                        }
                        break;
                    }
                    
                    case "ChangeIconSBG":
                    {
                        if (component is UISprite)
                        {
                            ChangeIconSBG = component as UISprite;
                        }
                        break;
                    }

                    //-DailyReward-
                    case "Pnl_DallyRewardInfo":
                    {
                        if (component is UIPanel)
                        {
                            Pnl_DallyRewardInfo = component as UIPanel;
                        }
                        break;
                    }
                    case "Lbl_DallyRewardInfo":
                    {
                        if (component is UILabel)
                        {
                            Lbl_DallyRewardInfo = component as UILabel;
                        }
                        break;
                    }
                    case "Sprite_DallyRewardInfoBG":
                    {
                        if (component is UISprite)
                        {
                            Sprite_DallyRewardInfoBG = component as UISprite;
                        }
                        break;
                    }
                    case "Btn_RankDallyReward":
                    {
                        if (component is UIButton)
                        {
                            Btn_RankDallyReward = component as UIButton;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            Btn_RankDallyReward_Delegate = component as UIButtonDelegate;
                        }
                        break;
                    }
                    case "Lbl_DallyRewardGet":
                    {
                        if (component is UILabel)
                        {
                            Lbl_DallyRewardGet = component as UILabel;
                        }
                        break;
                    }
                    case "Sprite_DallyRewardBG":
                    {
                        if (component is UISprite)
                        {
                            Sprite_DallyRewardBG = component as UISprite;
                        }
                        break;
                    }
                    case "Sprite_DallyRewardIcon":
                    {
                        if (component is UISprite)
                        {
                            Sprite_DallyRewardIcon = component as UISprite;
                        }
                        break;
                    }
                    //-RankLevel-
                    case "RankLevelGrid":
                    {
                        if (component is UIGrid)
                        {
                            RankLevelGrid = component as UIGrid;
                        }
                        break;
                    }
                    case "Pnl_RankLevel":
                    {
                        if (component is UIPanel)
                        {
                            Pnl_RankLevel = component as UIPanel;
                        }
                        break;
                    }
                    case "Lbl_RankLevel":
                    {
                        if (component is UILabel)
                        {
                            Lbl_RankLevel = component as UILabel;
                        }
                        break;
                    }
                    case "Lbl_RankLevelNum":
                    {
                        if (component is UILabel)
                        {
                            Lbl_RankLevelNum = component as UILabel;
                        }
                        break;
                    }
                    case "Sprite_RankLevelBar":
                    {
                        if (component is UISprite)
                        {
                            Sprite_RankLevelBar = component as UISprite;
                        }
                        break;
                    }
                    case "Sprite_RankLevelKing":
                    {
                        if (component is UISprite)
                        {
                            Sprite_RankLevelKing = component as UISprite;
                        }
                        break;
                    }
                    // Only the template bar's delegate is bound here. CreateRankLevel and its
                    // refresh passes later rebind Btn_RankLevelReward_Delegate to the delegate of
                    // each cloned bar.
                    case "Btn_RankLevelReward":
                    {
                        if (component is UIButtonDelegate)
                        {
                            Btn_RankLevelReward_Ori_Delegate = component as UIButtonDelegate;
                        }
                        break;
                    }
                    case "Lbl_LevelRewardGet":
                    {
                        if (component is UILabel)
                        {
                            Lbl_LevelRewardGet = component as UILabel;
                        }
                        break;
                    }
                    case "Sprite_LevelRewardIcon":
                    {
                        if (component is UISprite)
                        {
                            Sprite_LevelRewardIcon = component as UISprite;
                        }
                        break;
                    }
                    case "FightSelfButton":
                    {
                        if (component is UIButtonDelegate)
                        {
                            FightSelfButton_Delegate = component as UIButtonDelegate;
                        }
                        break;
                    }
                    case "FightSelfButton_Label":
                    {
                        if (component is UILabel)
                        {
                            FightSelfButton_Label = component as UILabel;
                        }
                        break;
                    }
                    default:
					{
						break;
					}
				}
			}
			catch(Exception ex)
			{
				Debug.LogException(ex, this);
			}
		}
	}
	#endregion
	/// <summary>
	/// StartComponentLinks has to run first, because InitText and the position reads below go
	/// through fields it fills. Awake also records positions that later layout code returns to.
	/// </summary>
	public void Awake()
	{
		StartComponentLinks();
        InitText();

        // Overwrites the field initializer with the button's authored position;
        // RefreshRankDallyReward puts the button back there on each refresh.
        DEFAULT_DAILYREWARD_BTN_POS = Btn_RankDallyReward.transform.localPosition;
        #region "Retrive Return Value"
        // Layout slots used by RePositionTabPos: slot 0 from the social tab, slot 1 from the
        // Global tab, and slot 2 from the reward and rule tabs.
        TabPos[0] = Tab2_Facebook_Delegate.transform.localPosition;
        TabPos[1] = Tab1_Global.transform.localPosition;
        TabPos[2] = Tab3_RankReward_Delegate.transform.localPosition;
        // Slot 2 ends up holding the Rule tab's position, and RePositionTabPos places both the
        // reward tab and the rule tab there.
        TabPos[2] = Tab4_Rule_Delegate.transform.localPosition;

        #endregion

    }
	// Use this for initialization
	void Start()
	{
		// Init subscribes events with +=. Start runs once per object, so each handler is added a
		// single time.
		Init();
        alreadyInit = true;
	}
    #region "Light Fucntion"
    /// <summary>
    /// Pulses the alpha of UnitLocalBGSpecial by 0.1 every 0.05 seconds, about ten steps from 0 to
    /// 1. The step's sign is chosen before the bound test, so the tick that finds alpha at a bound
    /// still moves once more and the turn shows on the next tick. If the sprite is missing, the
    /// method returns without moving the timer and checks again next frame.
    /// </summary>
    void Update()
    {

        if(Time.time > ColorChangeTime)
        {
            if(UnitLocalBGSpecial == null)
                return;

            ColorChangeTime = Time.time + 0.05F;

            if(IsGoWhiteLight)
            {
                ColorChangeFactor = 0.1F;
                if(UnitLocalBGSpecial.color.a >= 1)
                {
                    IsGoWhiteLight = false;
                }
            }
            else
            {
                ColorChangeFactor = -0.1F;
                if(UnitLocalBGSpecial.color.a <= 0)
                {
                    IsGoWhiteLight = true;
                }

            }
            UnitLocalBGSpecial.color = new Color(
                UnitLocalBGSpecial.color.r,
                UnitLocalBGSpecial.color.g, 
                UnitLocalBGSpecial.color.b, 
                UnitLocalBGSpecial.color.a + ColorChangeFactor);

        }
    }
    #endregion

	/// <summary>
	/// One-time setup: caches the tab label colours and base depth, tags the tabs, hooks every
	/// button and drag callback, hides templates and side panels, and works out the enlarged picker
	/// position. If any step throws, the exception is logged and the window closes, so a missing
	/// binding stops the window instead of leaving it half wired.
	/// </summary>
	private void Init()
	{
		Tab_LabelDefalt_Color = Tab1_GlobalLabel.color;
		Tab_LabelGray_Color = Tab2_FacebookLabel.color;

		
		//調整window位置
		transform.localPosition = Vector3.zero; 
		transform.localRotation = Quaternion.identity;
		
		#region "Tab"
		try
		{
			#region "Tabs_init"
			// Base depth for tab backgrounds. Tabs are drawn relative to it: the selected one at
			// +1, the others a few steps below.
			TabBtnInitDepth = SSprite_TabBG.depth;
			#endregion
			
			// These tags equal the UnitTypes values, and Tab_OnClick switches on them.
			Tab1_Global_Delegate.Tag = 0; //0 Global
			Tab2_Facebook_Delegate.Tag = 1; //1 Facebook
			Tab3_RankReward_Delegate.Tag = 2; //2 RankReward
			Tab4_Rule_Delegate.Tag = 3; //3 Rule
			#region "Button_init"
			BackButton_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(OnCloseClick);
            // Pressing the full-screen backdrop closes the window the same way the back button
            // does.
            SSprite_BG_Delegate.OnPress_Event += new UIButtonDelegate.eventHandler(OnCloseClick);

            NextButton_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(GoNextPage);
			PreButton_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(preNextPage);
			
			Tab1_Global_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(Tab_OnClick);
			Tab2_Facebook_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(Tab_OnClick);
			Tab3_RankReward_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(Tab_OnClick);
			Tab4_Rule_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(Tab_OnClick);

            BtnRankEvent_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(RankEvent_OnClick);

            GlobalFunction.SetSprite(BtnRankEventIcon, "P072", string.Empty);
            GlobalFunction.SetSprite(ChangeIconSBG, "P036", string.Empty);
            //-每日獎勵-
            GlobalFunction.SetupSprite(Sprite_LevelRewardIcon, 0xe0, GlobalFunction.GetUnitPicName);
            GlobalFunction.SetupSprite(Sprite_DallyRewardIcon, 0xdf, GlobalFunction.GetUnitPicName);
            #endregion
            #region "Button _ifno"
            // Hides the row, challenge, research and avatar templates. Unity clones of an inactive
            // object are inactive too, which is why the Create methods call SetActive(true) on
            // each clone.
            VisitButtonOringin_Delegate.transform.parent.gameObject.SetActive(false);
			ChallengeButtonOringin_Delegate.transform.parent.gameObject.SetActive(false);
			Btn_ResearchOringin_Delegate.transform.parent.gameObject.SetActive(false);
            UnitIconFBOringin_Delegate.transform.parent.gameObject.SetActive(false);
            #endregion



            UnitCellRewardIcon.cachedGameObject.transform.parent.gameObject.SetActive(false);

            // The level-bar template stays hidden; only its clones under RankLevelGrid are shown.
            Pnl_RankLevel.gameObject.SetActive(false);

            UnitCellLocal_UIPanel.gameObject.SetActive(false);
            UnitCellRewardIcon.cachedGameObject.transform.parent.gameObject.SetActive(false);

            BtnRankEvent.gameObject.SetActive(false);
            Pnl_DallyRewardInfo.gameObject.SetActive(false);
            Pnl_Social_Info.gameObject.SetActive(false);
            Pnl_Social_LocalInfo.gameObject.SetActive(false);


            // Clicking the local icon opens the picker; OnOpenChangeICon itself decides whether
            // the current view allows it.
            UnitLocalIcon_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(OnOpenChangeICon);

            ChangeIconBackButtonDelegate.OnClick_Event += new UIButtonDelegate.eventHandler(OnCloseChangeIcon);
            UnitLocalChangeIconOKDelegate.OnClick_Event += new UIButtonDelegate.eventHandler(OnOKChangeIcon);

            // Drag callbacks: state changes toggle the left and right arrows, and index changes
            // move the focused icon.
            UnitLocalChangeIcon_UIDraggablePanel.onDragState += new UIDraggablePanel.OnDragState(OnDragState);
            UnitLocalChangeIcon_UIDraggablePanel.onDragIndex += new UIDraggablePanel.OnDragIndex(OnDragIndex);

            //-每日獎勵-
            Btn_RankDallyReward_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(OnDallyRewardClick);

            iFocChangeIconeDragindex = 0;

            CHANGICON_SCALE_POS_BG = new Vector3(CHANGICON_POS_BG.x, CHANGICON_POS_BG.y + (CHANGICON_SCALE_BG.y - CHANGICON_LOCAL_BG.y) * 0.5f , CHANGICON_POS_BG.z);

            // Test battle button; BattleSelf checks the troop count first.
            FightSelfButton_Delegate.OnClick_Event += BattleSelf;


            // Press shows the local social name pop-up and release hides it, using the Tag and
            // Tag2 handshake in OnFBLocalIconClick.
            UnitLocalIconFB_Delegate.OnPress_Event += OnFBLocalIconClick;
            UnitLocalIconFB_Delegate.OnRelease_Event += OnFBLocalIconCloseClick;
        }
		catch(Exception ex)
		{
			Debug.LogException(ex, this);
			
			Close();
		}
		#endregion
	}

	/// <summary>
	/// Puts the window back to a fresh state with the Global tab drawn as selected and the
	/// templates hidden, then asks the server for the global ranking. It also asks the social layer
	/// for friend data unless the login type is LoginType_Kakao. Failures are logged and close the
	/// window.
	/// </summary>
	private void InitOpen()
	{
		try
		{
			//調整window位置
			transform.localPosition = Vector3.zero; 
			transform.localRotation = Quaternion.identity;
			
			#region "Tab"
			
			#region "Tabs_Open"

			//重設Tab背景顏色與層級
            GlobalFunction.SetSprite(Tab1_GlobalBG, "BTN_003_U", string.Empty);
            GlobalFunction.SetSprite(Tab2_FacebookBG, "BTN_003_U", string.Empty);
            GlobalFunction.SetSprite(Tab3_RankRewardBG, "BTN_003_U", string.Empty);
            GlobalFunction.SetSprite(Tab4_RuleBG, "BTN_003_U", string.Empty);
            // Unselected tab depths relative to the base: with a base of 10, Global gets 9, social
            // 8, reward and rule 7. Global is then raised to 11 and the mail badge to 12 so the
            // badge draws above the selected tab.
            Tab1_GlobalBG.depth = TabBtnInitDepth - 1;
            Tab2_FacebookBG.depth = TabBtnInitDepth - 2;
            Tab3_RankRewardBG.depth = TabBtnInitDepth - 3;
            Tab4_RuleBG.depth = TabBtnInitDepth - 3;

			//強制將預設值設定為global
			//--GlobalTab--
            GlobalFunction.SetSprite(Tab1_GlobalBG, "BTN_003_N", string.Empty);
			Tab1_GlobalBG.depth = TabBtnInitDepth + 1;
            Tab4_RuleMailBG.depth = TabBtnInitDepth + 2;
			#endregion

			#endregion

			
			VisitButtonOringin_Delegate.transform.parent.gameObject.SetActive(false);
			ChallengeButtonOringin_Delegate.transform.parent.gameObject.SetActive(false);
            Btn_ResearchOringin_Delegate.transform.parent.gameObject.SetActive(false);
            UnitIconFBOringin_Delegate.transform.parent.gameObject.SetActive(false);

            UnitCellRewardIcon.cachedGameObject.transform.parent.gameObject.SetActive(false);

            BtnRankEvent.gameObject.SetActive(false);
            Pnl_DallyRewardInfo.gameObject.SetActive(false);
            UnitCellLocal_UIPanel.gameObject.SetActive(false);

			#region "Call NetWork"
			// Kind 0 request for the global ranking list.
			Main.NetManage.SendMsg_010_001(SEND_INIT_KIND_GLOBAL);
			#endregion

            if (Main.ISocial.ILoginType != eLoginType.LoginType_Kakao)
			    Main.ISocial.IGetFriendPlayGOD();

		}
		catch(Exception ex)
		{
			Debug.LogException(ex, this);
			
			Close();
		}
	}


	
	/// <summary>
	/// Moves one page forward and clamps to the last page, then redraws the current view. With 3
	/// pages and nowpage 2, the increment gives 3 and the clamp brings it back to 2.
	/// </summary>
	public void GoNextPage(object sender, object e)
	{
        nowpage = nowpage + 1;
        if(nowpage >= pageTotalLenth)
		{
			nowpage = pageTotalLenth - 1;
		}
		TabUnitTable(CurrentUnitList);
	}

	/// <summary>
	/// Moves one page back and stops at 0, then redraws the current view.
	/// </summary>
	public void preNextPage(object sender, object e)
	{
        nowpage = nowpage - 1;
		if(nowpage <= 0)
		{
			nowpage = 0;
		}
		TabUnitTable(CurrentUnitList);
	}

	/// <summary>
	/// Clones the row template Datalength times under UnitListGrid, then rebuilds
	/// UnityRankcomponents from every row in UnitCell_List, rows from earlier calls included. The
	/// component count of the last row becomes the stride for all of them. UnitCell_List must hold
	/// at least one row after the loop, because Last() throws on an empty list.
	/// </summary>
	private void CreateUnitcell(int Datalength)
	{
		GameObject tmp;
		for(int i = 0; i < Datalength; i++)
		{
			// The template is the parent object of the template's visit button, so one clone
			// copies a whole row.
			tmp = UnityEngine.Object.Instantiate(VisitButtonOringin_Delegate.transform.parent.gameObject) as GameObject;
			tmp.transform.parent = UnitListGrid.transform;
			// z of -3 sets the clone slightly in front along the depth axis; UIGrid.Reposition
			// then sets x and y.
			tmp.transform.localPosition = new Vector3(0, 0, -3);
			tmp.transform.localScale = Vector3.one;
			tmp.name = Name_UnitCell_Root + "_" + i.ToString("000");
			UnitCell_List.Add(tmp);
			tmp.SetActive(true);
		}

        MonoBehaviour[] Allcomponents = UnitCell_List.Last().GetComponentsInChildren<MonoBehaviour>(true);
        // Stride used by row-filling code to find row z's components in UnityRankcomponents.
        UnitcellOneCount = Allcomponents.Length;
        UnityRankcomponents = new List<MonoBehaviour>();

        for (int j = 0; j < UnitCell_List.Count; j++)
        {
            Allcomponents = UnitCell_List[j].GetComponentsInChildren<MonoBehaviour>(true);
            UnityRankcomponents.AddRange(Allcomponents);
        }

		//排序
		UnitListGrid.sorted = true;
		// Sorts the rows by name into grid positions, then snaps the scroll view back to its start
		// so the first row is visible.
		UnitListGrid.Reposition();
		UnitListPanel_DraggablePanel.ResetPosition(); //重設位置

	}


	// 獎勵列表
	private void CreateUnitcellReward(int Datalength)
	{
		GameObject tmp;
		for(int i = 0; i < Datalength; i++)
		{
            tmp = UnityEngine.Object.Instantiate(UnitCellRewardIcon.cachedGameObject.transform.parent.gameObject) as GameObject;
			tmp.transform.parent = UnitListGrid.transform;
			tmp.transform.localPosition = new Vector3(0, 0, -3);
			tmp.transform.localScale = Vector3.one;
			tmp.name = Name_UnitCell_Root + "_" + i.ToString("000");
			UnitCellReward_List.Add(tmp);
			tmp.SetActive(true);
		}
        MonoBehaviour[] Allcomponents = UnitCellReward_List.Last().GetComponentsInChildren<MonoBehaviour>(true);
        UnitCellRewardOneCount = Allcomponents.Length;
        UnityRankRewardcomponents = new List<MonoBehaviour>();

        for (int j = 0; j < UnitCellReward_List.Count; j++)
        {
            Allcomponents = UnitCellReward_List[j].GetComponentsInChildren<MonoBehaviour>(true);
            UnityRankRewardcomponents.AddRange(Allcomponents);
        }
                
        //排序
        UnitListGrid.sorted = true;
		UnitListGrid.Reposition();
		UnitListPanel_DraggablePanel.ResetPosition(); //重設位置
		
	}


    /// <summary>
    /// Works out and draws the reward state of each level bar. For bar z it first rebinds the
    /// shared bar fields to that bar's slice of UnitRankLevelComponents, then reads the bar's Tag
    /// (level 1 to 6, set by RefreshRankLevelCell). So RefreshRankLevelCell or CreateRankLevel must
    /// have run before this, as RefreshRankLevel arranges.
    /// </summary>
    private void RefreshRankLevelReward(RDBFlagS flags) {
        for (int z = 0; z < UnitRankLevel_List.Count; z++)
        {
            for (int i = 0; i < UnitRankLevelOneCount; i++)
            {
                MonoBehaviour component = UnitRankLevelComponents[i + UnitRankLevelOneCount * z];

                switch (component.name)
                {
                    case "Pnl_RankLevel":
                        {
                            Pnl_RankLevel = component as UIPanel;
                            break;
                        }
                    case "Lbl_RankLevel":
                        {
                            Lbl_RankLevel = component as UILabel;
                            break;
                        }
                    case "Lbl_RankLevelNum":
                        {
                            Lbl_RankLevelNum = component as UILabel;
                            break;
                        }
                    case "Sprite_RankLevelBar":
                        {
                            Sprite_RankLevelBar = component as UISprite;
                            break;
                        }
                    case "Sprite_RankLevelKing":
                        {
                            Sprite_RankLevelKing = component as UISprite;
                            break;
                        }

                    case "Lbl_LevelRewardGet":
                        {
                            Lbl_LevelRewardGet = component as UILabel;
                            break;
                        }
                    case "Btn_RankLevelReward":
                        {
                            if (component is UIButtonDelegate)
                            {
                                Btn_RankLevelReward_Delegate = component as UIButtonDelegate;
                            }
                            break;
                        }
                    case "Sprite_LevelRewardIcon":
                        {
                            Sprite_LevelRewardIcon = component as UISprite;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

            // Default from curPlayerRankMaxLV: the next level up cannot be opened yet, levels
            // above that are hidden, and levels at or below it are openable. With max level 3, tag
            // 4 gives cannotOpen, tag 5 cannotShow and tag 3 canOpen.
            if (curPlayerRankMaxLV == Btn_RankLevelReward_Delegate.Tag - 1) {
                rewardStatus = RankLevelRewardStatus.cannotOpen;
            }
            else if (curPlayerRankMaxLV < Btn_RankLevelReward_Delegate.Tag) {
                rewardStatus = RankLevelRewardStatus.cannotShow;
            }
            else {
                rewardStatus = RankLevelRewardStatus.canOpen;
            }

            // Flags override that default. For tag t from 2 to 6, flag 79+t marks the reward
            // claimable and flag 84+t marks it opened; the opened test comes second, so it wins
            // when both are set. Tag2 receives the deciding flag number, which
            // OnRankLevelRewardClick reads. Tag 1 never shows a reward.
            switch (Btn_RankLevelReward_Delegate.Tag) {
                case 1:
                    {
                        rewardStatus = RankLevelRewardStatus.cannotShow;
                        break;
                    }
                case 2: {
                        if (flags.GetFlag_Infinity(81)) {
                            rewardStatus = RankLevelRewardStatus.canOpen;
                            Btn_RankLevelReward_Delegate.Tag2 = 81;
                        }
                        if (flags.GetFlag_Infinity(86)) {
                            rewardStatus = RankLevelRewardStatus.isOpened;
                            Btn_RankLevelReward_Delegate.Tag2 = 86;
                        }
                        break;
                    }
                case 3: {
                        if (flags.GetFlag_Infinity(82)) {
                            rewardStatus = RankLevelRewardStatus.canOpen;
                            Btn_RankLevelReward_Delegate.Tag2 = 82;
                        }
                        if (flags.GetFlag_Infinity(87)) {
                            rewardStatus = RankLevelRewardStatus.isOpened;
                            Btn_RankLevelReward_Delegate.Tag2 = 87;
                        }
                        break;
                    }
                case 4: {
                        if (flags.GetFlag_Infinity(83)) {
                            rewardStatus = RankLevelRewardStatus.canOpen;
                            Btn_RankLevelReward_Delegate.Tag2 = 83;
                        }
                        if (flags.GetFlag_Infinity(88)) {
                            rewardStatus = RankLevelRewardStatus.isOpened;
                            Btn_RankLevelReward_Delegate.Tag2 = 88;
                        }
                        break;
                    }
                case 5: {
                        if (flags.GetFlag_Infinity(84)) {
                            rewardStatus = RankLevelRewardStatus.canOpen;
                            Btn_RankLevelReward_Delegate.Tag2 = 84;
                        }
                        if (flags.GetFlag_Infinity(89)) {
                            rewardStatus = RankLevelRewardStatus.isOpened;
                            Btn_RankLevelReward_Delegate.Tag2 = 89;
                        }
                        break;
                    }
                case 6: {
                        if (flags.GetFlag_Infinity(85)) {
                            rewardStatus = RankLevelRewardStatus.canOpen;
                            Btn_RankLevelReward_Delegate.Tag2 = 85;
                        }
                        if (flags.GetFlag_Infinity(90)) {
                            rewardStatus = RankLevelRewardStatus.isOpened;
                            Btn_RankLevelReward_Delegate.Tag2 = 90;
                        }
                        break;
                    }
                default: {
                        break;
                    }
            }

            // Draws the state: hidden icon for invalid and cannotShow, grey icon with the collider
            // off for cannotOpen, white pulsing icon with the collider on and the "get" label
            // shown for canOpen, and the whole button hidden for isOpened.
            switch (rewardStatus) {
                case RankLevelRewardStatus.invalid:
                    {
                        Sprite_LevelRewardIcon.gameObject.SetActive(false);
                        break;
                    }
                case RankLevelRewardStatus.cannotShow:
                    {
                        Sprite_LevelRewardIcon.gameObject.SetActive(false);
                        break;
                    }
                case RankLevelRewardStatus.cannotOpen:
                    {
                        Sprite_LevelRewardIcon.color = Color.gray;
                        Sprite_LevelRewardIcon.gameObject.SetActive(true);

                        Btn_RankLevelReward_Delegate.collider.enabled = false;

                        Lbl_LevelRewardGet.cachedGameObject.SetActive(false);
                        break;
                    }
                case RankLevelRewardStatus.canOpen:
                    {
                        Sprite_LevelRewardIcon.color = Color.white;
                        Sprite_LevelRewardIcon.gameObject.SetActive(true);

                        Btn_RankLevelReward_Delegate.collider.enabled = true;

                        Lbl_LevelRewardGet.cachedGameObject.SetActive(true);

                        // Ping-pong scale tween between 1.1 and 0.9 that makes a claimable reward
                        // pulse.
                        GlobalFunction.SetTweenScale(Btn_RankLevelReward_Delegate.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseIn, 0.8f, new Vector3(1.1f, 1.1f), new Vector3(0.9f, 0.9f));
                        break;
                    }
                case RankLevelRewardStatus.isOpened:
                    {
                        Sprite_LevelRewardIcon.gameObject.SetActive(false);

                        Btn_RankLevelReward_Delegate.gameObject.SetActive(false);

                        Lbl_LevelRewardGet.cachedGameObject.SetActive(false);

                        // A one-shot tween from 1 to 1, so a button that was pulsing stops at
                        // normal size.
                        GlobalFunction.SetTweenScale(Btn_RankLevelReward_Delegate.gameObject, UITweener.Style.Once, UITweener.Method.EaseIn, 1f, new Vector3(1.0f, 1.0f), new Vector3(1.0f, 1.0f));
                        break;
                    }
                default: {
                        Sprite_LevelRewardIcon.gameObject.SetActive(false);
                        break;
                    }
            }

            // The badge and resource labels are refreshed after each bar as well.
            RefreshTabAndMark(flags);
            UpdateResources();

        }

    }

    /// <summary>
    /// Sets the Rule tab badge. flagMark counts the set claimable flags 81 to 85 and subtracts the
    /// set opened flags 86 to 90: with 81, 82 and 86 set it is 2 - 1 = 1. One more is added when
    /// the tier is above 1, flag 533 is unset and the player ranks in the top 100. A total of zero
    /// or less hides the badge.
    /// </summary>
    public void RefreshTabAndMark(RDBFlagS flags)
    {
        int flagMark = 0;
        int marks = 0;
        //可領取的等級獎勵 +
        //已領取的等級獎勵 -
        if (flags.GetFlag_Infinity(81))
        {
            flagMark++;
        }

        if (flags.GetFlag_Infinity(82))
        {
            flagMark++;
        }

        if (flags.GetFlag_Infinity(83))
        {
            flagMark++;
        }

        if (flags.GetFlag_Infinity(84))
        {
            flagMark++;
        }

        if (flags.GetFlag_Infinity(85))
        {
            flagMark++;
        }

        if (flags.GetFlag_Infinity(86))
        {
            flagMark--;
        }

        if (flags.GetFlag_Infinity(87))
        {
            flagMark--;
        }

        if (flags.GetFlag_Infinity(88))
        {
            flagMark--;
        }

        if (flags.GetFlag_Infinity(89))
        {
            flagMark--;
        }

        if (flags.GetFlag_Infinity(90))
        {
            flagMark--;
        }

        // Both checks run before the daily test, which reads curPlayerRankLV; they also rewrite
        // the daily info text and the Global tab label.
        CheckCurPlayerRankLV();
        CheckCurPlayerMaxRankLV();
        // 每日排行榜獎勵
        if ((curPlayerRankLV > 1) && (!Main.SaveData.FlagS.GetFlag_Infinity(533)) && (Main.MainSceneManager.localPlayerRank <= 100))
        {
            marks = 1;
        }
        else if (Main.SaveData.FlagS.GetFlag_Infinity(533))
        {
            marks = 0;
        }
        rankRewardMailCount = marks + flagMark;
        if (rankRewardMailCount <= 0)
        {
            Tab4_RuleMailBG.cachedGameObject.SetActive(false);
            Tab4_RuleMailLabel.cachedGameObject.SetActive(false);
        }
        else
        {
            Tab4_RuleMailBG.cachedGameObject.SetActive(true);
            Tab4_RuleMailLabel.text = rankRewardMailCount.ToString();
            Tab4_RuleMailLabel.cachedGameObject.SetActive(true);
        }



    }

    /// <summary>
    /// Marks the daily reward as taken: when flag 533 is unset in the given flags, the saved flag
    /// is raised and the state set to isGet. The button is hidden either way, and the badge and
    /// resource labels are recomputed.
    /// </summary>
    public void SetDallyReward(RDBFlagS flags)
    {
        if (flags.GetFlag_Infinity(533) == false)
        {
            Main.SaveData.FlagS.SetFlag_Infinity(533, true);
            dallyRewardStatus = DallyRewardStatus.isGet;

        }

        Btn_RankDallyReward.gameObject.SetActive(false);

        RefreshTabAndMark(flags);
        UpdateResources();
    }

    public void CheckCurPlayerRankLV()
    {
        // Tier by points with inclusive upper bounds from parameters 113 to 117; above the last
        // bound the tier is 6. For example, with bounds 1000 and 5000 for parameters 113 and 114,
        // 3000 points falls into tier 2. The value is written to the instance held by
        // Main.UIManager.UIRank, while the label below reads this instance's field; they agree
        // when this window is that instance.
        if (Main.SaveData.Points <= Main.TableManager.GetParm(113).N1) { //1等級
            Main.UIManager.UIRank.curPlayerRankLV = 1;
        }
        else if (Main.SaveData.Points <= Main.TableManager.GetParm(114).N1) { //2等級
            Main.UIManager.UIRank.curPlayerRankLV = 2;
        }
        else if (Main.SaveData.Points <= Main.TableManager.GetParm(115).N1) { //3等級
            Main.UIManager.UIRank.curPlayerRankLV = 3;
        }
        else if (Main.SaveData.Points <= Main.TableManager.GetParm(116).N1) { //4等級
            Main.UIManager.UIRank.curPlayerRankLV = 4;
        }
        else if (Main.SaveData.Points <= Main.TableManager.GetParm(117).N1) { //5等級
            Main.UIManager.UIRank.curPlayerRankLV = 5;
        }
        else { //6等級
            Main.UIManager.UIRank.curPlayerRankLV = 6;
        }

        //--
        Lbl_DallyRewardInfo.text = string.Format("每日排行榜 Lv[FF0000]{0}[-] 前100 名可獲得一個禮物.", curPlayerRankLV);

    }

    /// <summary>
    /// Highest unlocked level from flags 81 to 85. Later tests overwrite earlier ones, so the
    /// highest set flag decides: with 81 and 83 set and 82 unset the result is 4. Like
    /// CheckCurPlayerRankLV, it writes through Main.UIManager.UIRank.
    /// </summary>
    public void CheckCurPlayerMaxRankLV()
    {
        Main.UIManager.UIRank.curPlayerRankMaxLV = 1;
        if (Main.SaveData.FlagS.GetFlag_Infinity(81))
        {
            Main.UIManager.UIRank.curPlayerRankMaxLV = 2;
        }
        if (Main.SaveData.FlagS.GetFlag_Infinity(82))
        {
            Main.UIManager.UIRank.curPlayerRankMaxLV = 3;
        }
        if (Main.SaveData.FlagS.GetFlag_Infinity(83))
        {
            Main.UIManager.UIRank.curPlayerRankMaxLV = 4;
        }
        if (Main.SaveData.FlagS.GetFlag_Infinity(84))
        {
            Main.UIManager.UIRank.curPlayerRankMaxLV = 5;
        }
        if (Main.SaveData.FlagS.GetFlag_Infinity(85))
        {
            Main.UIManager.UIRank.curPlayerRankMaxLV = 6;
        }

        //--
        Tab1_GlobalLabel.text = string.Format("排行榜 Lv{0}", curPlayerRankMaxLV);
    }








    /// <summary>
    /// Builds the six level bars once. It clones the bar template six times, named
    /// "UnitRankLevel_1" to "UnitRankLevel_6", flattens their components, and reads parameters 113
    /// to 118 as each bar's point value. Each bar is then rebound, given its click handler, label,
    /// number, height and button position. It is only called while UnitRankLevel_List is empty,
    /// which keeps the list at six entries to match rankLevelValue.
    /// </summary>
    private void CreateRankLevel()
    {
        GameObject tmp;
        for (int i = 0; i < 6; i++)
        {
            tmp = UnityEngine.Object.Instantiate(Sprite_RankLevelBar.cachedGameObject.transform.parent.gameObject) as GameObject;
            tmp.transform.parent = RankLevelGrid.transform;
            tmp.transform.localPosition = new Vector3(0, 0, -3);
            tmp.transform.localScale = Vector3.one;
            tmp.name = Name_UnitRankLevel_Root + "_" + (i + 1).ToString("0");
            UnitRankLevel_List.Add(tmp);
            tmp.SetActive(true);
        }

        //--
        MonoBehaviour[] Allcomponents = UnitRankLevel_List.Last().GetComponentsInChildren<MonoBehaviour>(true);
        UnitRankLevelOneCount = Allcomponents.Length;
        UnitRankLevelComponents = new List<MonoBehaviour>();

        //fetch rankLV reward
        RParm[] rankLevelValue = new RParm[6];

        for (int j = 0; j < UnitRankLevel_List.Count; j++)
        {
            Allcomponents = UnitRankLevel_List[j].GetComponentsInChildren<MonoBehaviour>(true);
            UnitRankLevelComponents.AddRange(Allcomponents);

            // Parameter ID 112 + j + 1, so bar 0 reads 113 and bar 5 reads 118.
            rankLevelValue[j] = Main.TableManager.GetParm(GlobalFunction.Int_To_Byte(112 + j + 1));

        }

        //--
        for (int z = 0; z < UnitRankLevel_List.Count; z++)
        {
            for (int i = 0; i < UnitRankLevelOneCount; i++)
            {
                MonoBehaviour component = UnitRankLevelComponents[i + UnitRankLevelOneCount * z];


                switch (component.name)
                {
                    case "Pnl_RankLevel":
                        {
                            Pnl_RankLevel = component as UIPanel;
                            break;
                        }
                    case "Lbl_RankLevel":
                        {
                            Lbl_RankLevel = component as UILabel;
                            break;
                        }
                    case "Lbl_RankLevelNum":
                        {
                            Lbl_RankLevelNum = component as UILabel;
                            break;
                        }
                    case "Sprite_RankLevelBar":
                        {
                            Sprite_RankLevelBar = component as UISprite;
                            break;
                        }
                    case "Sprite_RankLevelKing":
                        {
                            Sprite_RankLevelKing = component as UISprite;
                            break;
                        }

                    case "Lbl_LevelRewardGet":
                        {
                            Lbl_LevelRewardGet = component as UILabel;
                            break;
                        }
                    case "Btn_RankLevelReward":
                        {
                            if (component is UIButtonDelegate)
                            {
                                Btn_RankLevelReward_Delegate = component as UIButtonDelegate;
                            }
                            break;
                        }
                    case "Sprite_LevelRewardIcon":
                        {
                            Sprite_LevelRewardIcon = component as UISprite;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            // The handler is added once per bar here; later refreshes only rebind fields and do
            // not subscribe again.
            Btn_RankLevelReward_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(OnRankLevelRewardClick);

            Lbl_RankLevel.text = "Level" + (z + 1);

            if (z < 1)
            {
                // "#,0" groups thousands (12500 becomes "12,500"), negatives go in parentheses,
                // and zero prints "-".
                Lbl_RankLevelNum.text = string.Format("{0:#,0;(#,0);-}", rankLevelValue[z].N1);
                Sprite_RankLevelKing.cachedGameObject.SetActive(false);
            }
            else if (z >= 1 && z < 5)
            {
                Lbl_RankLevelNum.text = string.Format("{0:#,0;(#,0);-}", rankLevelValue[z].N1);
                Sprite_RankLevelKing.cachedGameObject.SetActive(false);
            }
            else
            {
                // A string is not IFormattable, so string.Format ignores the numeric format and
                // the top bar shows "MAX".
                Lbl_RankLevelNum.text = string.Format("{0:#,0;(#,0);-}", "MAX");
                Sprite_RankLevelKing.cachedGameObject.SetActive(true);
            }
            // Bar height grows by 30 per level: 100 for level 1 up to 250 for level 6.
            Sprite_RankLevelBar.cachedTransform.localScale = new Vector3(120, 100 + z * 30, -5);

            // Sets the reward button's y to the bar's height (its y scale) and keeps its x and z;
            // the number label is then placed 50 units below the button.
            Btn_RankLevelReward_Delegate.gameObject.transform.localPosition = 
                new Vector3(Btn_RankLevelReward_Delegate.gameObject.transform.localPosition.x,
                Sprite_RankLevelBar.gameObject.transform.localScale.y, 
                Btn_RankLevelReward_Delegate.gameObject.transform.localPosition.z);

            Lbl_RankLevelNum.cachedTransform.localPosition
                = new Vector3(Btn_RankLevelReward_Delegate.gameObject.transform.localPosition.x, //x
                Btn_RankLevelReward_Delegate.gameObject.transform.localPosition.y - 50,//y
                Btn_RankLevelReward_Delegate.gameObject.transform.localPosition.z); //z

            RefreshRankLevelCell();
        }
    }

    /// <summary>
    /// Restyles every bar and decides its reward button. The bar matching curPlayerRankMaxLV gets
    /// the "GUP_02c" sprite and the highlight colour. Tag is set to z+1 here, and
    /// RefreshRankLevelReward depends on it. The grid is shown only in the Rule and RankReward
    /// views.
    /// </summary>
    private void RefreshRankLevelCell()
    {
        for (int z = 0; z < UnitRankLevel_List.Count; z++)
        {
            for (int i = 0; i < UnitRankLevelOneCount; i++)
            {
                MonoBehaviour component = UnitRankLevelComponents[i + UnitRankLevelOneCount * z];
                switch (component.name)
                {
                    case "Pnl_RankLevel":
                        {
                            Pnl_RankLevel = component as UIPanel;
                            break;
                        }
                    case "Lbl_RankLevel":
                        {
                            Lbl_RankLevel = component as UILabel;
                            break;
                        }
                    case "Lbl_RankLevelNum":
                        {
                            Lbl_RankLevelNum = component as UILabel;
                            break;
                        }
                    case "Sprite_RankLevelBar":
                        {
                            Sprite_RankLevelBar = component as UISprite;
                            break;
                        }
                    case "Sprite_RankLevelKing":
                        {
                            Sprite_RankLevelKing = component as UISprite;
                            break;
                        }

                    case "Lbl_LevelRewardGet":
                        {
                            Lbl_LevelRewardGet = component as UILabel;
                            break;
                        }
                    case "Btn_RankLevelReward":
                        {
                            if (component is UIButtonDelegate)
                            {
                                Btn_RankLevelReward_Delegate = component as UIButtonDelegate;
                            }
                            break;
                        }
                    case "Sprite_LevelRewardIcon":
                        {
                            Sprite_LevelRewardIcon = component as UISprite;
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
                
            }
            //--
            if (curPlayerRankMaxLV == z + 1)
            {
            	GlobalFunction.SetSprite(Sprite_RankLevelBar, "GUP_02c", "UIBASE");
                Lbl_RankLevel.color = CUR_LEVEL_RANK_COLOR;

            }
            else
            {
            	GlobalFunction.SetSprite(Sprite_RankLevelBar, "GUP_02a", "UIBASE");
                Lbl_RankLevel.color = NORMAL_LEVEL_RANK_COLOR;
            }

            // Level 1 has no button. Other levels show one when curPlayerRankMaxLV > z-1, so with
            // max level 2 the buttons for levels 2 and 3 appear and levels 4 to 6 are hidden; the
            // two middle branches differ only in the cap at 6.
            if (z == 0)
            {
                Btn_RankLevelReward_Delegate.gameObject.SetActive(false);
            }
            else if (curPlayerRankMaxLV > z - 1 && curPlayerRankMaxLV < 6)
            {
                Btn_RankLevelReward_Delegate.gameObject.SetActive(true);
            }
            else if (curPlayerRankMaxLV > z - 1 && curPlayerRankMaxLV == 6)
            {
                Btn_RankLevelReward_Delegate.gameObject.SetActive(true);
            }
            else
            {
                Btn_RankLevelReward_Delegate.gameObject.SetActive(false);
            }
            Btn_RankLevelReward_Delegate.Tag = z + 1;
            
            //--
            UnitRankLevel_List[z].gameObject.SetActive(true);
        }

        //排序
        RankLevelGrid.sorted = true;
        RankLevelGrid.Reposition();

        //show or hide
        if (CurrentUnitList == UnitTypes.Rule || CurrentUnitList == UnitTypes.RankReward)
            RankLevelGrid.gameObject.SetActive(true);
        else RankLevelGrid.gameObject.SetActive(false);
    }



    /// <summary>
    /// Sets fixed label texts. Each label is tested for null, so a missing child only skips its
    /// text. Awake calls this right after binding.
    /// </summary>
    private void InitText()
    {
        if (Lbl_Title != null)
        {
            Lbl_Title.text = "排行榜";
        }
        if (NoAvailableHint != null)
        {
            NoAvailableHint.text = "目前沒有排名";
            
        }
        if (Tab1_GlobalLabel != null)
        {
            Tab1_GlobalLabel.text = string.Format("排行榜 Lv{0}", curPlayerRankMaxLV);
        }
        if (Tab2_FacebookLabel != null)
        {
            Tab2_FacebookLabel.text = "Facebook";
        }
        if (Tab3_RankRewardLabel != null)
        {
            Tab3_RankRewardLabel.text = "排行榜活動";
        }
        if (Tab4_RuleLabel != null)
        {
            Tab4_RuleLabel.text = "規則";
            
        }
        if (VisitButtonLabel != null)
        {
            VisitButtonLabel.text = "參觀";
        }
        if (ChallengeButtonLabel != null)
        {
            ChallengeButtonLabel.text = CONSTSTRING.UI_MAILBOX_CHALLENGE;
        }
        if (PreButton_Label != null)
        {
            PreButton_Label.text = "<<";
        }
        if (NextButton_Label != null)
        {
            NextButton_Label.text = ">>";
        }
        if (PageLabel != null)
        {
            PageLabel.text = "1/1";
        }
        if (RankReward_Count_Lbl != null)
        {
            RankReward_Count_Lbl.text = "※ 每日計算結果一次";
        }
        if (UnitCellReward_Prize_for_Lbl != null)
        {
            UnitCellReward_Prize_for_Lbl.text = "Prize for";
        }
        if (UnitCellReward_DASH_Lbl != null)
        {
            UnitCellReward_DASH_Lbl.text = "-";
        }
        if (FightSelfButton_Label != null)
        {
            FightSelfButton_Label.text = "測試";
        }
        if (UnitLocalChangeIconTitle != null)
        {
            UnitLocalChangeIconTitle.text = "請選擇頭像";
        }
        if (Btn_ResearchLabel != null)
        {
            Btn_ResearchLabel.text = "Team";
        }
    }

	/// <summary>
	/// True while the network manager is busy. OnCloseClick ignores clicks then, so the window
	/// cannot close while a request is in flight.
	/// </summary>
	public bool IsLocked{
		get {
			return Main.NetManage.IsBusy;
		}
	}
    //-每日獎勵-
    private void OnDallyRewardClick(object sender, object e) {
        // Only sends the claim request while flag 533 is unset. The flag itself is raised later,
        // in SetDallyReward.
        if (sender == null) {
            return;
        }
        UIButtonDelegate Temp = sender as UIButtonDelegate;
        if (Main.SaveData.FlagS.GetFlag_Infinity(533) == false)
        {
            Main.NetManage.SendMsg_010_003();
        }
    }
    private void OnRankLevelRewardClick(object sender, object e) {
        // Ignores buttons whose Tag2 is 0 (no claimable flag recorded) or one of the opened flags
        // 86 to 90. Otherwise it raises the claimable flag locally if it is still unset, then
        // sends the level number from Tag as a byte.
        if (sender == null) {
            return;
        }
        UIButtonDelegate Temp = sender as UIButtonDelegate;
        #region "行為觸發FLAG"
        if (Temp.Tag2 == 0 || Temp.Tag2 == 86 || Temp.Tag2 == 87 || Temp.Tag2 == 88 || Temp.Tag2 == 89 || Temp.Tag2 == 90) {
            return;
        }
        if (Main.SaveData.FlagS.GetFlag_Infinity(Temp.Tag2) == false)
        {
            Main.SaveData.FlagS.SetFlag_Infinity(Temp.Tag2, true);
        }
        #endregion
        Main.NetManage.SendMsg_010_004(GlobalFunction.Int_To_Byte(Temp.Tag));
    }
	// Button event
	private void OnCloseClick(object sender, object e)
	{
		if(IsLocked) //Button Busy Lock
		{
			return;
		}
        // Closes UI 29 and clears its resource-change object list.
        Main.UIManager.CloseGameUI(29);
        Main.UIManager.ClearResChgObjList(29, false);
    }

	/// <summary>
	/// Sends a visit request for the row's player, whose ID is in Tag, and stores that ID for a
	/// later DoChallenge.
	/// </summary>
	private void VisitCity(object sender, object e)
	{
		if(sender == null)
		{
			return;
		}
		UIButtonDelegate Temp = sender as UIButtonDelegate;

        Main.NetManage.SendMsg_011_001(Temp.Tag);

        VisitTargetID = Temp.Tag;
	}




	/// <summary>
	/// Starts a challenge against VisitTargetID. When UIChallenge does not exist yet, UI 51 is
	/// shown and closed at once so that the instance exists, then its origin, attack type and
	/// target are set and sent.
	/// </summary>
	public void DoChallenge()
	{
        if (Main.UIManager.UIChallenge == null)
        {
            Main.UIManager.ShowGameUI(51, true, false);
            Main.UIManager.CloseGameUI(51);
        }
        Main.UIManager.UIChallenge.from = 1;
        Main.UIManager.UIChallenge.type = (byte)ATTACKTYPE_ENUM.PLAYER;
        Main.UIManager.UIChallenge.targetID = VisitTargetID;
        Main.NetManage.SendMsg_003_012(Main.UIManager.UIChallenge.from,Main.UIManager.UIChallenge.type,Main.UIManager.UIChallenge.targetID);
	}

    /// <summary>
    /// Opening a row's social pop-up copies the player ID from Tag2 into Tag; closing it sets Tag
    /// back to 0. Both redraw the social list so the pop-up state can be read from Tag.
    /// </summary>
    public void OnFBIconClick(object sender, object e) {
        if (sender == null) {
            return;
        }
        UIButtonDelegate Temp = sender as UIButtonDelegate;
        if (Temp == null) {
            return;
        }
        Temp.Tag = Temp.Tag2;
        RefreshsetUnitcellAll(ref Main.MainSceneManager.VisitCityPlayerFacebookData);
    }
    public void OnFBIconCloseClick(object sender, object e) {
        if (sender == null) {
            return;
        }
        UIButtonDelegate Temp = sender as UIButtonDelegate;
        if (Temp == null) {
            return;
        }
        Temp.Tag= 0;
        RefreshsetUnitcellAll(ref Main.MainSceneManager.VisitCityPlayerFacebookData);
    }
    /// <summary>
    /// Same Tag and Tag2 handshake for the local player's avatar. RefreshsetUnitlocal sets Tag2 to
    /// the player's own ID and shows the name pop-up while Tag equals it.
    /// </summary>
    public void OnFBLocalIconClick(object sender, object e) {
        if (sender == null) {
            return;
        }
        UIButtonDelegate Temp = sender as UIButtonDelegate;
        if (Temp == null) {
            return;
        }

        Temp.Tag = Temp.Tag2;
        RefreshsetUnitlocal();
    }
    public void OnFBLocalIconCloseClick(object sender, object e) {
        if (sender == null) {
            return;
        }
        UIButtonDelegate Temp = sender as UIButtonDelegate;
        if (Temp == null) {
            return;
        }
        Temp.Tag = 0;
        RefreshsetUnitlocal();
    }
	/// <summary>
	/// Reads the target player ID from the row's Tag, then challenges through DoChallenge.
	/// </summary>
	private void Challenge(object sender, object e)
	{
		if(sender == null)
		{
			return;
		}
		UIButtonDelegate Temp = sender as UIButtonDelegate;
        VisitTargetID = Temp.Tag;
        DoChallenge();
	}
    /// <summary>
    /// Asks for confirmation before joining a research group whose ID is the row's Tag as a string.
    /// On confirm it sets Rcv014002_OpenMsgBox and then sends the join request.
    /// </summary>
    private void JoinResearch(object sender, object e)
    {
        if (sender == null)
        {
            return;
        }
        UIButtonDelegate Temp = sender as UIButtonDelegate;
        string joinResearchID = Temp.Tag.ToString();
        
        string Tmpstr = CONSTSTRING.UI_MAILBOX_RESEARCH_JOIN_INFO_NO_DIAMONDS;
        bool IsClick = false;
        //頭目徵召
        GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_ALLIANCE_LEVY, Tmpstr, delegate()
        {
            Main.NetManage.Rcv014002_OpenMsgBox = true;
            DoJoinResearch(joinResearchID);
        }, null, IsClick
            );


    }
    public void DoJoinResearch(string id)
	{
		Main.NetManage.SendMsg_014_024(id);
	}

	/// <summary>
	/// The ruby label shows Main.SaveData.Gold, which is also the amount OnOKChangeIcon checks
	/// against the icon price.
	/// </summary>
	private void UpdateResources()
	{
		RubyNumber.text = Main.SaveData.Gold.ToString();
		FoodNumber.text = Main.SaveData.Food.ToString();
		StoneNumber.text = Main.SaveData.Stone.ToString();
	}

    /// <summary>
    /// Open the pane.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        Main.BeginerManager.CleanBeginnerLight();
        RefreshTab();
    }
    /// <summary>
    /// Runs on each open. It picks the visible tabs, lays them out, recomputes the badge, rank bars
    /// and resources, then gets list data: InitOpen when there is no global list (or no social list
    /// after init), otherwise the cached lists are synced, sorted and redrawn. It finishes by
    /// hiding the picker and redrawing the current view.
    /// </summary>
    public void RefreshTab() {
        Tab1_Global.gameObject.SetActive(true);
        if (Main.ISocial.ILoginType == eLoginType.LoginType_Twitter)
        {
            Tab2_FacebookLabel.text = "Twitter";
        }
        else if (Main.ISocial.ILoginType == eLoginType.LoginType_FB)
        {
            Tab2_FacebookLabel.text = "Facebook";
        }
        // The social tab is shown only while FB.IsLoggedIn is true; RePositionTabPos then closes
        // the gap it leaves.
        if (FB.IsLoggedIn == false)
        {
            Tab2_Facebook.gameObject.SetActive(false);
        }
        else
        {
            Tab2_Facebook.gameObject.SetActive(true);
        }

        // Each branch hides the reward tab. Below rankTop, or with the RankReward switch at 1, a
        // window still on the RankReward view loses its event button and falls back to Global;
        // otherwise the event button is shown as the way into that view.
        if (curPlayerRankLV < rankTop)
        {
            Tab3_RankReward_Delegate.gameObject.SetActive(false);
            if (CurrentUnitList == UnitTypes.RankReward) {
                BtnRankEvent.gameObject.SetActive(false);
                Tab_OnClick(Tab1_Global_Delegate, null);
            }
        }
        else if (Main.SwitchInfo.RankReward == 1)
        {
            Tab3_RankReward_Delegate.gameObject.SetActive(false);
            if (CurrentUnitList == UnitTypes.RankReward) {
                BtnRankEvent.gameObject.SetActive(false);
                Tab_OnClick(Tab1_Global_Delegate, null);
            }
        }
        else
        {
            BtnRankEvent.gameObject.SetActive(true);
            Tab3_RankReward_Delegate.gameObject.SetActive(false);
        }
        Tab4_Rule.gameObject.SetActive(true);


        RePositionTabPos();

        RefreshTabAndMark(Main.SaveData.FlagS);
        RefreshRankLevel(Main.SaveData.FlagS);
        UpdateResources();

        // The social list is sorted with the local points so localFBPlayerRank holds the player's
        // place among friends.
        if ((Main.MainSceneManager.VisitCityPlayerData == null) ||
            ((Main.MainSceneManager.VisitCityPlayerFacebookData == null) && alreadyInit))
        {
            InitOpen();
        }
        else if(Main.MainSceneManager.VisitCityPlayerData != null)
        {
            MainSceneManager.RankUseFunction.Inst.SyncRankData(ref Main.MainSceneManager.VisitCityPlayerData,
            ref Main.MainSceneManager.VisitCityPlayerFacebookData);

            MainSceneManager.RankUseFunction.Inst.SortRankData(ref Main.MainSceneManager.VisitCityPlayerData);
            if (CurrentUnitList == UnitTypes.Global) {
                RefreshsetUnitcellAll(ref Main.MainSceneManager.VisitCityPlayerData); //refresh
            }
            if (CurrentUnitList == UnitTypes.Rule || CurrentUnitList == UnitTypes.RankReward) {
                RefreshsetUnitlocal();
            }
        }
        if (Main.MainSceneManager.VisitCityPlayerFacebookData != null)
        {
            MainSceneManager.RankUseFunction.Inst.SortRankData(ref Main.MainSceneManager.VisitCityPlayerFacebookData, Main.SaveData.Points, ref Main.MainSceneManager.localFBPlayerRank);

            if (CurrentUnitList == UnitTypes.Facebook) {
                RefreshsetUnitcellAll(ref Main.MainSceneManager.VisitCityPlayerFacebookData); //refresh
            }
        }
        if (CurrentUnitList == UnitTypes.Invalid || CurrentUnitList == UnitTypes.Facebook) {
            BtnRankEvent.gameObject.SetActive(false);
        }
        Main.UIManager.ClearResChgObjList(29, true);
        UnitLocalChangeIcon_Panel.gameObject.SetActive(false);
        TabUnitTable(CurrentUnitList); //refresh
    }

    /// <summary>
    /// Close the pane.
    /// </summary>
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        // During a game restart the base close runs without the animation.
        if(Main.GameStatus == EGameStatus.ReStartGame)
			base.Close();
		else
        	base.Close(AniPlayer);
    }
    public override void WhenAnimationFinish(UIBase.UI_AnimationStatus status)
    {
        
        base.WhenAnimationFinish(status);
        // With flag 79 unset, beginner step 46 runs once the opening animation ends on the Global,
        // Rule or RankReward view.
        if (Main.SaveData.FlagS.GetFlag_Infinity(79) == false) { //not beginner
            if (CurrentUnitList == UnitTypes.Global || CurrentUnitList == UnitTypes.Rule || CurrentUnitList == UnitTypes.RankReward) {
                Main.BeginerManager.BeginerDo(46, false);
            }
        }
    }

    /// <summary>
    /// Places the tabs in the slots saved in Awake, then shifts left past hidden ones. If the
    /// social tab is hidden, Global moves to slot 0 and the reward and rule tabs to slot 1. It uses
    /// activeInHierarchy, so it should run while the window itself is active, or every tab reads as
    /// hidden.
    /// </summary>
    private void RePositionTabPos() {
        Tab2_Facebook.transform.localPosition = TabPos[0];
        Tab1_Global.transform.localPosition = TabPos[1];
        Tab3_RankReward.transform.localPosition = TabPos[2];
        Tab4_Rule.transform.localPosition = TabPos[2];

        if (Tab2_Facebook.gameObject.activeInHierarchy == false) {
            Tab1_Global.transform.localPosition = TabPos[0];
            Tab3_RankReward.transform.localPosition = TabPos[1];
            Tab4_Rule.transform.localPosition = TabPos[1];
        }
        if (Tab1_Global.gameObject.activeInHierarchy == false) {
            Tab3_RankReward.transform.localPosition = TabPos[0];
            Tab4_Rule.transform.localPosition = TabPos[0];
        }

    }

    /// <summary>
    /// Handles a tab click by its Tag. All four backgrounds are reset to "BTN_003_U" and depths 1
    /// to 4 below the base, then the chosen tab gets "BTN_003_N", depth +1 and the selected label
    /// colour. Clicking the current Global, social or Rule tab returns after restyling. Clicking
    /// RankReward again switches to Rule. Unknown tags clear the lists through Invaild_function.
    /// </summary>
    private void Tab_OnClick(object Sender, object e)
    {
        if(Sender == null)
            return;
        UIButtonDelegate Temp = Sender as UIButtonDelegate;
        if(Temp == null)
            return;
        {
        //重設Tab背景顏色與層級
        GlobalFunction.SetSprite(Tab1_GlobalBG, "BTN_003_U", string.Empty);
        GlobalFunction.SetSprite(Tab2_FacebookBG, "BTN_003_U", string.Empty);
        GlobalFunction.SetSprite(Tab3_RankRewardBG, "BTN_003_U", string.Empty);
        GlobalFunction.SetSprite(Tab4_RuleBG, "BTN_003_U", string.Empty);
        // The mail badge goes 10 above the base so it draws over whichever tab is raised.
        Tab4_RuleMailBG.depth = TabBtnInitDepth + 10;
        
        Tab1_GlobalBG.depth = TabBtnInitDepth - 1;
        Tab2_FacebookBG.depth = TabBtnInitDepth - 2;
        Tab3_RankRewardBG.depth = TabBtnInitDepth - 3;
        Tab4_RuleBG.depth = TabBtnInitDepth - 4;
        
        switch(Temp.Tag)
        {
            #region "強制將預設值設定為global"
            //--GlobalTab--
            case 0:  // Clicked Global
                {
                    GlobalFunction.SetSprite(Tab1_GlobalBG, "BTN_003_N", string.Empty);

                    Tab1_GlobalLabel.color = Tab_LabelDefalt_Color;
                    Tab2_FacebookLabel.color = Tab_LabelGray_Color;
                    Tab3_RankRewardLabel.color = Tab_LabelGray_Color;
                    Tab4_RuleLabel.color = Tab_LabelGray_Color;
					
                    Tab1_GlobalBG.depth = TabBtnInitDepth + 1;
					
                    if (Main.SaveData.FlagS.GetFlag_Infinity(79) == false) { //not beginner
                        Main.BeginerManager.BeginerDo(46, false);
                    }

                    if((int)CurrentUnitList == 0)
                    {
                        return;
                    }
                    UnitCellLocal_UIPanel.gameObject.SetActive(false);
                    // Going to Global requests fresh ranking data before the view switches.
                    Main.NetManage.SendMsg_010_001(SEND_INIT_KIND_GLOBAL);
                    CurrentUnitList = UnitTypes.Global;
                    TabUnitTable(UnitTypes.Global);
                    break;
                }
            case 1:  // Clicked Facebook
                {
                    GlobalFunction.SetSprite(Tab2_FacebookBG, "BTN_003_N", string.Empty);

                    Tab1_GlobalLabel.color = Tab_LabelGray_Color;
                    Tab2_FacebookLabel.color = Tab_LabelDefalt_Color;
                    Tab3_RankRewardLabel.color = Tab_LabelGray_Color;
                    Tab4_RuleLabel.color = Tab_LabelGray_Color;
					
                    Tab2_FacebookBG.depth = TabBtnInitDepth + 1;
					
                    if (Main.SaveData.FlagS.GetFlag_Infinity(79) == false) { //not beginner
                        Main.BeginerManager.BeginerFinish(0);
                    }

                    if((int)CurrentUnitList == 1 )
                    {
                        return;
                    }
                    UnitCellLocal_UIPanel.gameObject.SetActive(false);
                    // Without social data the Loading view is shown in place of the social list.
                    if (Main.MainSceneManager.VisitCityPlayerFacebookData == null)
                    {
                        TabUnitTable(UnitTypes.Loading);
                    }
                    else
                    {
                        TabUnitTable(UnitTypes.Facebook);
                    }
                    break;
                }
            #endregion
            case 2:  // RankReward
                {
                    GlobalFunction.SetSprite(Tab3_RankRewardBG, "BTN_003_N", string.Empty);

                    Tab1_GlobalLabel.color = Tab_LabelGray_Color;
                    Tab2_FacebookLabel.color = Tab_LabelGray_Color;
                    Tab3_RankRewardLabel.color = Tab_LabelDefalt_Color;
                    Tab4_RuleLabel.color = Tab_LabelGray_Color;

                    Tab3_RankRewardBG.depth = TabBtnInitDepth + 1;

                    if (Main.SaveData.FlagS.GetFlag_Infinity(79) == false) { //not beginner
                        Main.BeginerManager.BeginerDo(46, false);
                    }

                    if ((int)CurrentUnitList == 2) {
                        TabUnitTable(UnitTypes.Rule);
                        return;
                    }
                    UnitCellLocal_UIPanel.gameObject.SetActive(false);
                    TabUnitTable(UnitTypes.RankReward);
                    break;
                }
            case 3:  // Rule
                {
                    GlobalFunction.SetSprite(Tab4_RuleBG, "BTN_003_N", string.Empty);

                    Tab1_GlobalLabel.color = Tab_LabelGray_Color;
                    Tab2_FacebookLabel.color = Tab_LabelGray_Color;
                    Tab3_RankRewardLabel.color = Tab_LabelGray_Color;
                    Tab4_RuleLabel.color = Tab_LabelDefalt_Color;

                    Tab4_RuleBG.depth = TabBtnInitDepth + 1;

                    if (Main.SaveData.FlagS.GetFlag_Infinity(79) == false)
                    { //not beginner
                        Main.BeginerManager.BeginerDo(46, false);
                    }

                    if ((int)CurrentUnitList == 3) {
                        return;
                    }

                    UnitCellLocal_UIPanel.gameObject.SetActive(false);

                    TabUnitTable(UnitTypes.Rule);
                    break;
                }
            default:
                {
                    Invaild_function();
                    break;

                }
        }
        }

    }

    /// <summary>
    /// Toggles between the Rule and RankReward views. The button's Tag is set to 2.
    /// </summary>
    private void RankEvent_OnClick(object Sender, object e)
    {
        if (Sender == null)
            return;
        UIButtonDelegate Temp = Sender as UIButtonDelegate;
        if (Temp == null)
            return;
        //toggle
        Temp.Tag = 2;
        if (CurrentUnitList == UnitTypes.Rule)
        {
            TabUnitTable(UnitTypes.RankReward);
        }
        else
        {
            TabUnitTable(UnitTypes.Rule);

        }
    }

    /// <summary>
    /// Invaild
    /// </summary>
    public void Invaild_function() {
        // Destroys all row clones and empties both UnitCell_List and UnityRankcomponents, so the
        // flattened offsets cannot point at destroyed rows, then shows the Invalid view. Reward
        // cells and level bars are left as they are.
        if (UnitCell_List == null) {
            UnitCell_List = new List<GameObject>();
            UnityRankcomponents = new List<MonoBehaviour>();
            TabUnitTable(UnitTypes.Invalid);
        }
        else {
            if (UnitCell_List.Count == 0) {
                TabUnitTable(UnitTypes.Invalid);
            }
            else {
                for (int i = 0; i < UnitCell_List.Count; i++) {
                    Destroy(UnitCell_List[i]);
                }
                UnitCell_List.Clear();
                UnityRankcomponents.Clear();
                TabUnitTable(UnitTypes.Invalid);
            }
        }


    }

    /// <summary>
    /// Stores the mode before building, because UnitDataSet and the refresh helpers read
    /// CurrentUnitList to decide what to draw.
    /// </summary>
    public void TabUnitTable(UnitTypes RankType) {
        CurrentUnitList = RankType;
        UnitDataSet(RankType);
    }
    /// <summary>
    /// Builds the view for RankType. It starts with the "no ranking" hint, the local row and the
    /// count label shown, then each case hides the other cell sets and toggles paging, event button
    /// and daily panel. Every case but default then checks localPlayerRank and the first global
    /// entry's rankNumber and clears the lists when either is 0 or less. That check indexes
    /// VisitCityPlayerData[0], so it needs a non-empty global list.
    /// </summary>
    private void UnitDataSet(UnitTypes RankType) {
        NoAvailableHint.cachedGameObject.SetActive(true);
        NoAvailableHint.text = "目前沒有排名";

        UnitCellLocal_UIPanel.gameObject.SetActive(true);
        RankReward_Count_Lbl.cachedGameObject.SetActive(true);
        switch (RankType) {
            case UnitTypes.Global:
                {
                    HideUnitcell(UnitCellReward_List);
                    HideUnitcell(UnitRankLevel_List);
                    NextButton_Delegate.gameObject.SetActive(true);
                    PreButton_Delegate.gameObject.SetActive(true);
                    Pnl_NowPage.gameObject.SetActive(true);
                    RefreshsetUnitcellAll(ref Main.MainSceneManager.VisitCityPlayerData);
                    Pnl_DallyRewardInfo.gameObject.SetActive(false);
                    UnitListGrid.Reposition();
                    UnitListPanel_DraggablePanel.ResetPosition();
                    break;
                }
            case UnitTypes.Facebook:
                {
                    HideUnitcell(UnitCellReward_List);
                    HideUnitcell(UnitRankLevel_List);
                    NextButton_Delegate.gameObject.SetActive(true);
                    PreButton_Delegate.gameObject.SetActive(true);
                    Pnl_NowPage.gameObject.SetActive(true);
                    RefreshsetUnitcellAll(ref Main.MainSceneManager.VisitCityPlayerFacebookData);
                    Pnl_DallyRewardInfo.gameObject.SetActive(false);
                    // With no friends in the app or no social list, the local player counts as
                    // rank 1 among friends.
                    if (Main.ISocial.IFriendInApp_Info == null || Main.ISocial.IFriendInApp_Info.Length == 0) {
                        Main.MainSceneManager.localFBPlayerRank = 1;
                    }
                    else if (Main.MainSceneManager.VisitCityPlayerFacebookData == null || Main.MainSceneManager.VisitCityPlayerFacebookData.Length == 0) {
                        Main.MainSceneManager.localFBPlayerRank = 1;
                    }
                    RefreshsetUnitlocal();
                    UnitListGrid.Reposition();
                    UnitListPanel_DraggablePanel.ResetPosition();
                    break;
                }
            case UnitTypes.RankReward:
                {
                    HideUnitcell(UnitCell_List);
                    HideUnitcell(UnitRankLevel_List);
                    NextButton_Delegate.gameObject.SetActive(false);
                    PreButton_Delegate.gameObject.SetActive(false);
                    Pnl_NowPage.gameObject.SetActive(false);

                    GlobalFunction.SetSprite(UnitLocalBG_Sprite, "BOD_007", "UIBASE");
                    UnitLocalBG_Sprite.cachedTransform.localPosition = POS_GLOBAL_LOCAL_BG;
                    UnitLocalBG_Sprite.cachedTransform.localScale = SCALE_GLOBAL_BG;

                    // The event button label names the other view (the rule text here, the event
                    // text in the Rule view), since RankEvent_OnClick switches between the two.
                    if (curPlayerRankLV >= rankTop && Main.SwitchInfo.RankReward == 0) {
                        BtnRankEvent.gameObject.SetActive(true);
                        Pnl_BtnRankEventLvBar.gameObject.SetActive(true);
                    }
                    Pnl_DallyRewardInfo.gameObject.SetActive(false);
                    BtnRankEventLabel.text = "規則";
                    BtnRankEventIcon.gameObject.SetActive(false);
                    RankReward_Count_Lbl.cachedGameObject.SetActive(true);
                    RefreshsetUnitRankReward();
                    UnitListGrid.Reposition();
                    UnitListPanel_DraggablePanel.ResetPosition();
                    break;
                }
            case UnitTypes.Rule:
                {
                    HideUnitcell(UnitCell_List);
                    HideUnitcell(UnitCellReward_List);
                    NoAvailableHint.cachedGameObject.SetActive(false);
                    RankReward_Count_Lbl.cachedGameObject.SetActive(false);
                    Pnl_BtnRankEventLvBar.gameObject.SetActive(false);
                    BtnRankEventLabel.text = "排行榜活動";
                    BtnRankEventIcon.gameObject.SetActive(true);
                    
                    GlobalFunction.SetSprite(UnitLocalBG_Sprite, "BOD_007", "UIBASE");
                    UnitLocalBG_Sprite.cachedTransform.localPosition = POS_GLOBAL_LOCAL_BG;
                    UnitLocalBG_Sprite.cachedTransform.localScale = SCALE_GLOBAL_BG;

                    if (curPlayerRankLV >= rankTop && Main.SwitchInfo.RankReward == 0) {
                        BtnRankEvent.gameObject.SetActive(true);
                    }
                    NextButton_Delegate.gameObject.SetActive(false);
                    PreButton_Delegate.gameObject.SetActive(false);
                    Pnl_NowPage.gameObject.SetActive(false);
                    Pnl_DallyRewardInfo.gameObject.SetActive(true);
                    
                    // The Rule view draws the level bars and daily reward through RefreshRankLevel
                    // instead of a row list.
                    RefreshRankLevel(Main.SaveData.FlagS);
                    UnitListGrid.Reposition();
                    UnitListPanel_DraggablePanel.ResetPosition();
                    break;
                }
            case UnitTypes.Loading:
                {
                    #region"切換或刷新狀態"

                    if (Main.SaveData.FlagS.GetFlag_Infinity(79) == false) { //not beginner
                        Main.BeginerManager.BeginerFinish(0);
                    }
                    #endregion
                    // The hint tells apart "no friend data" from still loading: it shows loading
                    // only when both the friend list and the social ranking are non-empty.
                    if (Main.ISocial.IFriendInApp_Info == null || Main.ISocial.IFriendInApp_Info.Length == 0) {
                        NoAvailableHint.text = "沒有好友資料";
                    }
                    else if (Main.MainSceneManager.VisitCityPlayerFacebookData == null || Main.MainSceneManager.VisitCityPlayerFacebookData.Length == 0) {
                        NoAvailableHint.text = "沒有好友資料";
                    }
                    else {
                        NoAvailableHint.text = "排名載入中...";
                    }
                    RefreshsetUnitlocal();
                    #region "關閉Cell"
                    //關閉物件
                    HideUnitcell(UnitCellReward_List);
                    HideUnitcell(UnitCell_List);
                    HideUnitcell(UnitRankLevel_List);
                    #endregion

                    //reset page
                    pageTotalLenth = 1;
                    PageLabel.text = string.Format("{0}/{1}",
                        pageTotalLenth,
                        pageTotalLenth);
					
                    RankReward_Count_Lbl.cachedGameObject.SetActive(false);
                    BtnRankEvent.gameObject.SetActive(false);
                    Pnl_DallyRewardInfo.gameObject.SetActive(false);
                    NextButton_Delegate.gameObject.SetActive(false);
                    PreButton_Delegate.gameObject.SetActive(false);
                    Pnl_NowPage.gameObject.SetActive(false);
                    break;
                }
            // Invalid and any other value hide every cell set and the local row, reset paging to
            // 1/1 and return before the rank check.
            default:
                {
                    #region"將所有物件關閉"
                    //關閉物件
                    HideUnitcell(UnitCellReward_List);
                    HideUnitcell(UnitCell_List);
                    HideUnitcell(UnitRankLevel_List);
                    #endregion

                    //reset page
                    pageTotalLenth = 1;
                    PageLabel.text = string.Format("{0}/{1}",
                        pageTotalLenth,
                        pageTotalLenth);

                    UnitCellLocal_UIPanel.gameObject.SetActive(false);
					
                    RankReward_Count_Lbl.cachedGameObject.SetActive(false);
                    BtnRankEvent.gameObject.SetActive(false);
                    Pnl_DallyRewardInfo.gameObject.SetActive(false);
                    NextButton_Delegate.gameObject.SetActive(true);
                    PreButton_Delegate.gameObject.SetActive(true);
                    Pnl_NowPage.gameObject.SetActive(true);
                    return;
                }

        }
        if (Main.MainSceneManager.localPlayerRank <= 0 || Main.MainSceneManager.VisitCityPlayerData[0].rankNumber <= 0)
        {
            Debug.Log("localPlayerRankNumber is Null or VisitCityPlayerData_Ranknumber error");
            Invaild_function();
        }
            
    }

    /// <summary>
    /// Deactivates every object in the list; an empty list does nothing.
    /// </summary>
    private void HideUnitcell(List<GameObject> UnitCell) {
        if(UnitCell.Count != 0)
            for (int i = 0; i < UnitCell.Count; i++) {
                UnitCell[i].gameObject.SetActive(false);
            }
    }

    /// <summary>
    /// Redraws the social list when friend icons arrive, but only while that view is showing.
    /// </summary>
    public void GetFriendPlayGODIcon_Callback() {
        if (CurrentUnitList == UnitTypes.Facebook) { //refresh
            RefreshsetUnitcellAll(ref Main.MainSceneManager.VisitCityPlayerFacebookData);
        }
    }

    /// <summary>
    /// Fills the local player's row for the current view: icon, avatar, name, rank source, level,
    /// points and rank badge. Social and Loading views take the rank from localFBPlayerRank and the
    /// social name, other views from Global_localPlayerRank and the save name. Ranks 1 to 3 get
    /// medal sprites and tints, and other ranks a number.
    /// </summary>
    private void RefreshsetUnitlocal() {
        changeFont(UnitLocalRank_Lbl, -6);

        // While flag 79 is unset outside the social view the icon is fixed and the background
        // hidden; otherwise the saved icon ID forms "P###", so ID 7 gives "P007".
        if (Main.SaveData.FlagS.GetFlag_Infinity(79) == false && CurrentUnitList != UnitTypes.Facebook)
        {
            ChangeIcon(UnitLocalIcon, "ICON_0" + (byte)NPC_ID_56); //初始化角色
            Extension.SetActiveRecursively(UnitLocalBG_Sprite, false);
        }
        else {
            Extension.SetActiveRecursively(UnitLocalBG_Sprite, true);
            //玩家尚未選擇外觀
            if (Main.SaveData.Local_Npc_ICON_ID == NPC_ID_ZERO) {
                Main.SaveData.Local_Npc_ICON_ID = NPC_ID_ONE;
            }
            ChangeIcon(UnitLocalIcon, string.Format("P{0:000}", Main.SaveData.Local_Npc_ICON_ID));
        }
        // The avatar material is made on first use and only while logged in.
        if (UnitLocalIconFB.material == null)
        {
            if(Main.ISocial.IIsLogin)
				UnitLocalIconFB.material = new Material(Shader.Find("Unlit/Transparent Colored"));
        }
        if (Main.ISocial.IFriendInApp_Dic != null)
        {
            if (Main.ISocial.IFriendInApp_Dic.ContainsKey(Main.ISocial.ISelf_Info.ID64) && Main.ISocial.IIsLogin == true)
            {
                UnitLocalIconFB.mainTexture = Main.ISocial.ISelf_Info.Avatar;
                UnitLocalIconFB.cachedGameObject.SetActive(true);
            }
        }
        
        if (CurrentUnitList == UnitTypes.Facebook || CurrentUnitList == UnitTypes.Loading)
        {
            if (UnitLocalIconFB.mainTexture == null) {
                UnitLocalIcon.cachedGameObject.SetActive(true);
                UnitLocalIconFB.cachedGameObject.SetActive(false);
            }
            else {
                UnitLocalIcon.cachedGameObject.SetActive(false);
                UnitLocalIconFB.cachedGameObject.SetActive(true);
            }

            showCompleteName = Main.ISocial.ISelf_Info.Name;
            UnitLocalInfo1PlayerName_Lbl.text = showCompleteName;
            Main.MainSceneManager.localPlayerRank = Main.MainSceneManager.localFBPlayerRank;

            // Tag2 carries the player ID so a press can copy it into Tag; the name pop-up shows
            // while Tag equals the player ID.
            UnitLocalIconFB_Delegate.Tag2 = Main.SaveData.PlayerID;
            if (UnitLocalIconFB_Delegate.Tag == Main.SaveData.PlayerID) {
                Lbl_Social_LocalInfo.text = Main.ISocial.ISelf_Info.Name;
                Pnl_Social_LocalInfo.gameObject.SetActive(true);
            }
            else {
                Pnl_Social_LocalInfo.gameObject.SetActive(false);
            }
        }
        else
        if (CurrentUnitList == UnitTypes.Loading)
        {
            if (UnitLocalIconFB.mainTexture == null) {
                UnitLocalIcon.cachedGameObject.SetActive(true);
                UnitLocalIconFB.cachedGameObject.SetActive(false);
            }
            else {
                UnitLocalIcon.cachedGameObject.SetActive(false);
                UnitLocalIconFB.cachedGameObject.SetActive(true);
            }
            showCompleteName = Main.ISocial.ISelf_Info.Name;
            UnitLocalInfo1PlayerName_Lbl.text = showCompleteName;
            Main.MainSceneManager.localPlayerRank = 1;

            if (UnitLocalIconFB_Delegate.Tag == Main.SaveData.PlayerID) {
                Lbl_Social_LocalInfo.text = Main.ISocial.ISelf_Info.Name;
                Pnl_Social_LocalInfo.gameObject.SetActive(true);
            }
            else {
                Pnl_Social_LocalInfo.gameObject.SetActive(false);
            }
        }
        else
        {
            UnitLocalIcon.cachedGameObject.SetActive(true);
            UnitLocalIconFB.cachedGameObject.SetActive(false);

            UnitLocalInfo1PlayerName_Lbl.text = Main.SaveData.PlayerName;
            Main.MainSceneManager.localPlayerRank = Main.MainSceneManager.Global_localPlayerRank;

        }
		
		
        UnitLocalInfo2LV_Lbl.text = "LV:"+Main.SaveData.Lv.ToString();
        UnitLocalInfo3Score_Lbl.text = Main.SaveData.Points.ToString();

        UnitLocalDragonLv_label.text = Main.SaveData.DrogenLv.ToString();
        UnitLocalTopIconKing.cachedGameObject.SetActive(true);
        UnitLocalTopIconRank.cachedGameObject.SetActive(true);
        UnitLocalTopRankBgSlice.cachedGameObject.SetActive(true);
        UnitLocalTopRankSliceBar.cachedGameObject.SetActive(true);



        
        switch (Main.MainSceneManager.localPlayerRank)
        {
            case 1:
                ChangeIcon(UnitLocalTopIconKing, "ICON_025"); //chest
                ChangeIcon(UnitLocalTopIconRank, "WORD_1st"); //first

                ChangeIcon(UnitLocalTopRankBgSlice, "BOD_006");
                UnitLocalTopRankBgSlice.color = FirstRankColor; //GD
                ChangeIcon(UnitLocalTopRankSliceBar, "BOD_015");

                UnitLocalRank_Lbl.cachedGameObject.SetActive(false);

                break;
            case 2:
                ChangeIcon(UnitLocalTopIconKing, "ICON_026"); //chest
                ChangeIcon(UnitLocalTopIconRank, "WORD_2nd"); //second

                ChangeIcon(UnitLocalTopRankBgSlice, "BOD_006");
                UnitLocalTopRankBgSlice.color = SecondRankColor; //Silver
                ChangeIcon(UnitLocalTopRankSliceBar, "BOD_015");

                UnitLocalRank_Lbl.cachedGameObject.SetActive(false);
                break;
            case 3:
                ChangeIcon(UnitLocalTopIconKing, "ICON_027"); //chest
                ChangeIcon(UnitLocalTopIconRank, "WORD_3rd"); //third

                ChangeIcon(UnitLocalTopRankBgSlice, "BOD_006");
                UnitLocalTopRankBgSlice.color = ThirdRankColor; //Copper
                ChangeIcon(UnitLocalTopRankSliceBar, "BOD_015");

                UnitLocalRank_Lbl.cachedGameObject.SetActive(false);
                break;
            default:
                UnitLocalTopIconKing.cachedGameObject.SetActive(false); //chest
                UnitLocalTopIconRank.cachedGameObject.SetActive(false); //first
				
                UnitLocalTopRankBgSlice.cachedGameObject.SetActive(false);
                UnitLocalTopRankSliceBar.cachedGameObject.SetActive(false);

                UnitLocalRank_Lbl.cachedGameObject.SetActive(true);
                UnitLocalRank_Lbl.text = Main.MainSceneManager.localPlayerRank.ToString();
                // From 1000 up the rank label shrinks to fit its box; below that it keeps a fixed
                // scale of 50.
                if (Main.MainSceneManager.localPlayerRank >= 1000) {
                    UnitLocalRank_Lbl.shrinkToFit = false;
                    UnitLocalRank_Lbl.shrinkToFit = true;
                }
                else {
                    UnitLocalRank_Lbl.shrinkToFit = false;
                    UnitLocalRank_Lbl.cachedTransform.localScale = Vector3.one * 50;
                }
                
                break;
        }

        // Medal offsets from the slice bar: the chest icon at +55, +40 and the rank word at +85,
        // -20, keeping the chest icon's z. They are set after the switch so each rank case uses
        // the same layout.
        UnitLocalTopIconKing.cachedTransform.localPosition = new Vector3(
        UnitLocalTopRankSliceBar.cachedTransform.localPosition.x + 55,
        UnitLocalTopRankSliceBar.cachedTransform.localPosition.y + 40,
        UnitLocalTopIconKing.cachedTransform.localPosition.z); //not change

        UnitLocalTopIconRank.cachedTransform.localPosition = new Vector3(
        UnitLocalTopRankSliceBar.cachedTransform.localPosition.x + 85,
        UnitLocalTopRankSliceBar.cachedTransform.localPosition.y + -20,
        UnitLocalTopIconKing.cachedTransform.localPosition.z);

        
    }

    /// <summary>
    /// Shows the daily reward button while flag 533 is unset and localPlayerRank is 100 or less,
    /// and hides it otherwise. The button goes back to its saved position and pulses when enabled.
    /// The info panel shows only in the Rule and RankReward views.
    /// </summary>
    public void RefreshRankDallyReward(RDBFlagS flags) {
        if (Main.SaveData.FlagS.GetFlag_Infinity(533) == false && Main.MainSceneManager.localPlayerRank <= 100)
        {
            Btn_RankDallyReward.gameObject.SetActive(true);
            dallyRewardStatus = DallyRewardStatus.notGetYet;
        }
        else
        {
            //about rank number hide
            Btn_RankDallyReward.gameObject.SetActive(false);
            dallyRewardStatus = DallyRewardStatus.cannotGet;
        }
        Btn_RankDallyReward.transform.localPosition = DEFAULT_DAILYREWARD_BTN_POS;
        if (Btn_RankDallyReward.isEnabled)
        {
            GlobalFunction.SetTweenScale(Btn_RankDallyReward.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseIn, 0.8f, new Vector3(1.1f, 1.1f), new Vector3(0.9f, 0.9f));
        }

        if (CurrentUnitList != UnitTypes.Rule && CurrentUnitList != UnitTypes.RankReward)
        {
            Pnl_DallyRewardInfo.gameObject.SetActive(false);
        }
        else {
            Pnl_DallyRewardInfo.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The order matters: RefreshsetUnitlocal sets localPlayerRank, which the daily check reads,
    /// and bar creation or refresh sets the Tags that RefreshRankLevelReward then reads.
    /// </summary>
    public void RefreshRankLevel(RDBFlagS flags) {
        RefreshsetUnitlocal();
        RefreshRankDallyReward(flags);
        if (UnitRankLevel_List.Count == 0){
            CreateRankLevel();
        }
        else {
            RefreshRankLevelCell();
        }
        RefreshRankLevelReward(flags);
    }

    /// <summary>
    /// Fills the three fixed reward tiers: rank 1, ranks 2 to 5 and ranks 6 to 10. Descriptions
    /// come from mail entries 502 to 504 and icons from P072 to P074. The cells are created on
    /// first use, paging is set to 1/1, and each cell's fields are rebound from its component slice
    /// before it is filled.
    /// </summary>
    private void RefreshsetUnitRankReward()
    {

        RefreshsetUnitlocal();


        #region"create足夠的物件 並assign數值"

        if (UnitCellReward_List.Count == 0)
        {
            CreateUnitcellReward(3);
        }
        #endregion

        #region "頁吗"
        pageTotalLenth = 1;
        PageLabel.text = string.Format("{0}/{1}",
            pageTotalLenth,
            pageTotalLenth);
        #endregion

        

        #region "Update Cell"
        for (int z = 0; z < UnitCellReward_List.Count; z++)
        {                       
            for (int i = 0; i < UnitCellRewardOneCount; i++)
            {             
                MonoBehaviour component = UnityRankRewardcomponents[i + UnitCellRewardOneCount * z];
				
                switch (component.name)
                {
                    #region "獎勵部份UI"
                    case "UnitCellReward_ItemName_Lbl":
                        {
                            if (component is UILabel)
                            {
                                UnitCellReward_ItemName_Lbl = component as UILabel;
                               
                            }
                            break;
                        }
                    case "UnitCellReward_ItemRank_Lbl":
                        {
                            if (component is UILabel)
                            {
                                UnitCellReward_ItemRank_Lbl = component as UILabel;
                               
                            }
                            break;
                        }
                    case "UnitCellReward_ItemState_Lbl":
                        {
                            if (component is UILabel)
                            {
                                UnitCellReward_ItemState_Lbl = component as UILabel;
                               
                            }
                            break;
                        }
                    case "UnitCellRewardIcon":
                        {
                            if (component is UISprite)
                            {
                                UnitCellRewardIcon = component as UISprite;
                            }

                            break;
                        }
                    case "UnitCellRewardIconBG":
                        {
                            if (component is UISprite)
                            {
                                UnitCellRewardIconBG = component as UISprite;
                               
                            }

                            break;
                        }
                    case "UnitCellRewardlBG":
                        {
                            if (component is UISprite)
                            {
                                UnitCellRewardlBG = component as UISprite;
                               
                            }

                            break;
                        }
                    case "UnitCellRewardRank_Lbl2":
                        {
                            if (component is UILabel)
                            {
                                UnitCellRewardRank_Lbl2 = component as UILabel;
                               
                            }

                            break;
                        }
                    case "UnitCellReward_DASH_Lbl":
                        {
                            if (component is UILabel)
                            {
                                UnitCellReward_DASH_Lbl = component as UILabel;
                               
                            }

                            break;
                        }
                    case "UnitCellRewardRank_Lbl":
                        {
                            if (component is UILabel)
                            {
                                UnitCellRewardRank_Lbl = component as UILabel;
                               
                            }
                            break;

                        }
                    case "UnitCellRewardTopIconKing":
                        {
                            if (component is UISprite)
                            {
                                UnitCellRewardTopIconKing = component as UISprite;
                               
                            }

                            break;
                        }
                    case "UnitCellRewardTopIconRank":
                        {
                            if (component is UISprite)
                            {
                                UnitCellRewardTopIconRank = component as UISprite;
                             
                            }

                            break;
                        }
                    case "UnitCellRewardTopRankBgSlice":
                        {
                            if (component is UISprite)
                            {
                                UnitCellRewardTopRankBgSlice = component as UISprite;
                              
                            }

                            break;
                        }
                    case "UnitCellRewardTopRankSliceBar":
                        {
                            if (component is UISprite)
                            {
                                UnitCellRewardTopRankSliceBar = component as UISprite;
                             
                            }

                            break;
                        }
                    default:
                        {
                            break;
                        }
                    #endregion
                }
            }

            UnitCellReward_List [z].gameObject.SetActive(true);

            // changeFont sets scale 50; the tier cases below may scale the range labels to 35
            // afterwards.
            changeFont(UnitCellRewardRank_Lbl, -6);
            changeFont(UnitCellRewardRank_Lbl2, -6);

            UnitCellRewardTopIconKing.cachedGameObject.SetActive(true);
            UnitCellRewardTopIconRank.cachedGameObject.SetActive(true);
            UnitCellRewardTopRankBgSlice.cachedGameObject.SetActive(true);
            UnitCellRewardTopRankSliceBar.cachedGameObject.SetActive(true);
            UnitCellReward_DASH_Lbl.cachedGameObject.SetActive(true);
            UnitCellRewardRank_Lbl.cachedGameObject.SetActive(true);
            UnitCellRewardRank_Lbl2.cachedGameObject.SetActive(true);

            switch (z) {
            case 0:
                {
                    // Places the count note 10 units above the first cell's chest icon, keeping
                    // its x and z.
                    RankReward_Count_Lbl.cachedTransform.localPosition =new Vector3(RankReward_Count_Lbl.cachedTransform.localPosition.x,UnitCellRewardTopIconKing.cachedTransform.localPosition.y + 10,RankReward_Count_Lbl.cachedTransform.localPosition.z);
                    UnitCellReward_ItemName_Lbl.text = "聖潔金龍";
                    UnitCellReward_ItemRank_Lbl.text = "排行榜第 1名獎勵";
                    // The table text holds literal backslash-n pairs, which are turned into real
                    // line breaks here.
                    UnitCellReward_ItemState_Lbl.text = Main.TableManager.GetMailData(502).message.Replace("\\n", "\n");
                    ChangeIcon(UnitCellRewardIcon, string.Format("P{0:000}", 72));

                    #region "CHANGE ICON/BAR"
                    ChangeIcon(UnitCellRewardTopIconKing, "ICON_025"); //chest
                    ChangeIcon(UnitCellRewardTopIconRank, "WORD_1st"); //first

                    ChangeIcon(UnitCellRewardTopRankBgSlice, "BOD_006");
                    UnitCellRewardTopRankBgSlice.color = FirstRankColor; //GD
                    ChangeIcon(UnitCellRewardTopRankSliceBar, "BOD_015");
                    #endregion

                    UnitCellRewardRank_Lbl.cachedGameObject.SetActive(false);
                    UnitCellRewardRank_Lbl2.cachedGameObject.SetActive(false);
                    UnitCellRewardTopIconKing.cachedGameObject.SetActive(false);
                    UnitCellReward_DASH_Lbl.cachedGameObject.SetActive(false);
                    // The first tier shows only the stretched "1st" word; the numeric range
                    // labels, the dash and the chest icon are hidden.
                    UnitCellRewardTopIconRank.cachedTransform.localScale = new Vector3(118.5f, 80f, UnitCellRewardTopIconRank.cachedTransform.localScale.z);
                    
                    break;
                }
            case 1:
                {
                    UnitCellReward_ItemName_Lbl.text = "皓亮銀龍";
                    UnitCellReward_ItemRank_Lbl.text = "排行榜第 2~5名獎勵";
                    UnitCellReward_ItemState_Lbl.text = Main.TableManager.GetMailData(503).message.Replace("\\n", "\n");
                    ChangeIcon(UnitCellRewardIcon, string.Format("P{0:000}", 73));
                    ChangeIcon(UnitCellRewardTopIconKing, "ICON_026"); //chest
                    ChangeIcon(UnitCellRewardTopIconRank, "WORD_2nd"); //2nd
                    ChangeIcon(UnitCellRewardTopRankBgSlice, "BOD_006");
                    UnitCellRewardTopRankBgSlice.color = SecondRankColor; //Silver
                    ChangeIcon(UnitCellRewardTopRankSliceBar, "BOD_015");

                    UnitCellRewardTopIconKing.cachedGameObject.SetActive(false);
                    UnitCellRewardTopIconRank.cachedGameObject.SetActive(false);

                    UnitCellRewardRank_Lbl.text = "2";
                    UnitCellRewardRank_Lbl2.text = "5";

                    // Tiers 2 and 3 hide the medal icons and show the range ends, for example "2"
                    // and "5", at scale 35.
                    UnitCellRewardRank_Lbl.cachedTransform.localScale =
                        UnitCellRewardRank_Lbl2.cachedTransform.localScale = Vector3.one * 35;
                    break;
                }
            case 2:
                {
                    UnitCellReward_ItemName_Lbl.text = "變異黑龍";
                    UnitCellReward_ItemRank_Lbl.text = "排行榜第 6~10名獎勵";
                    UnitCellReward_ItemState_Lbl.text = Main.TableManager.GetMailData(504).message.Replace("\\n", "\n");
                    ChangeIcon(UnitCellRewardIcon, string.Format("P{0:000}", 74)); 
                    ChangeIcon(UnitCellRewardTopIconKing, "ICON_027"); //chest
                    ChangeIcon(UnitCellRewardTopIconRank, "WORD_3rd"); //3rd
                    ChangeIcon(UnitCellRewardTopRankBgSlice, "BOD_006");
                    UnitCellRewardTopRankBgSlice.color = ThirdRankColor; //Copper
                    ChangeIcon(UnitCellRewardTopRankSliceBar, "BOD_015");

                    UnitCellRewardTopIconKing.cachedGameObject.SetActive(false);
                    UnitCellRewardTopIconRank.cachedGameObject.SetActive(false);

                    UnitCellRewardRank_Lbl.text = "6";
                    UnitCellRewardRank_Lbl2.text = "10";

                    UnitCellRewardRank_Lbl.cachedTransform.localScale =
                    UnitCellRewardRank_Lbl2.cachedTransform.localScale = Vector3.one * 35;
                    break;
                }
            }

            NoAvailableHint.cachedGameObject.SetActive(false);
        }
        #endregion
    }

	/// <summary>
	/// Swaps a sprite by name: looks up the atlas that holds that name, sets the sprite, resizes it
	/// to its native size, then puts back the world position taken before, so only the size
	/// changes.
	/// </summary>
	private void ChangeIcon(UISprite catchSprite, string name)
	{
		var oriPosition = catchSprite.transform.position;

        catchSprite.atlas = Main.TextureManager.GetAtlasFromTexture(name);
		catchSprite.spriteName = name;
		catchSprite.MakePixelPerfect();

		catchSprite.cachedTransform.position = oriPosition;
	}

    /// <summary>
    /// Sets the label font by style number and resets its scale to 50; callers may rescale
    /// afterwards.
    /// </summary>
    private void changeFont(UILabel catchLabel, int fontStyleNumber) {
        catchLabel.font = Main.UIManager.GetFont(fontStyleNumber);
        catchLabel.cachedTransform.localScale = Vector3.one * 50;
    }
    public void BattleSelf(object sender, object e) {
        // With a total troop count of 5 or fewer it shows a message whose callback opens the troop
        // screen; otherwise the test battle starts.
        if (Main.SaveData.TroopS.Quant.TotalQuant <= 5) {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "請生產訓練更多部隊", Main.MainSceneManager.ShowTroop, 0);
        }
        else {
            GlobalFunction.BattleBySelf();
        }
        
    }

    /// <summary>
    /// Select change Icon
    /// </summary>
    public void OnOpenChangeICon(object sender, object e) {
        // The picker opens only in the Global, RankReward and Rule views. It builds the cells,
        // shows the panel with the name of the focused icon, and ends beginner step 46 while flag
        // 79 is unset.
        if((int)CurrentUnitList != 0 && CurrentUnitList != UnitTypes.RankReward && CurrentUnitList != UnitTypes.Rule) {
            return; //don't open
        }

        initChangeIcon();
        UnitLocalChangeIcon_Panel.gameObject.SetActive(true);

        DataInfo tmpInfo = Main.TableManager.GetDataInfo((byte)iFocChangeIconeDragindex);
        UnitLocalChangeIconMassage.text = tmpInfo.ComponentName;
        if (!Main.SaveData.FlagS.GetFlag_Infinity(79))
        {
            Main.BeginerManager.BeginerFinish(46);
        }
    }
    /// <summary>
    /// Cancel.
    /// </summary>
    public void OnCloseChangeIcon(object sender, object e) {
        UnitLocalChangeIcon_Panel.gameObject.SetActive(false);
    }
    /// <summary>
    /// OK Change.
    /// </summary>
    public void OnOKChangeIcon(object sender, object e) {
        
        UnitLocalChangeIcon_Panel.gameObject.SetActive(false);
        // A request is sent only when the chosen icon differs from the current one, or while flag
        // 79 is unset. The price comes from the sale product with ID 31.
        if (Main.SaveData.Local_Npc_ICON_ID != (byte)iFocChangeIconeDragindex || (Main.SaveData.FlagS.GetFlag_Infinity(79) == false)) {
            int needRuby = 0;
            // Scans the whole sale table; the last product with ID 31 sets the price, and without
            // a match the price stays 0, so the gold check passes.
            foreach (KeyValuePair<byte, SaleProductData> tmpPrdData in Main.TableManager.SaleProductDataTable) {
                SaleProductData tmpSale_Data = tmpPrdData.Value;
                if (tmpSale_Data.ID == 31) {
                    needRuby = tmpPrdData.Value.Ruby;
                }
            }
            if (Main.SaveData.Gold < needRuby) {
                GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_COMMON_TITLE, CONSTSTRING.UI_HINT_UPGRADECLICK_006);
            }
            else {
                // Sends the focused cell index as the new icon ID.
                Main.NetManage.SendMsg_004_005((byte)iFocChangeIconeDragindex);
            }
        }

    }
    /// <summary>
    /// Create a col of change icon.
    /// </summary>
    public void initChangeIcon() {
        // While flag 79 is unset the picker offers CHANGEICON_COUNT_FREE icons with a plain OK
        // label; otherwise CHANGEICON_COUNT_SALE icons with the ruby price of product 31. One is
        // added to each count because cell 0 holds no icon.
        if (Main.SaveData.FlagS.GetFlag_Infinity(79) == false) { // not Beginner
            RefreshsetChangeIconUnitcellAll(CHANGEICON_COUNT_FREE + 1);
            UnitLocalChangeIconOKRuby.gameObject.SetActive(false);
            UnitLocalChangeIconOKLabel.text = CONSTSTRING.UI_COMMON_OK;
        }
        else { // Normal
            RefreshsetChangeIconUnitcellAll(CHANGEICON_COUNT_SALE + 1);
            UnitLocalChangeIconOKRuby.gameObject.SetActive(true);
            SaleProductData tmpSale_Data = Main.TableManager.GetSaleProductData((byte)31);
            UnitLocalChangeIconOKLabel.text = tmpSale_Data.Ruby.ToString();
        }
    }
    /// <summary>
    /// create a Change Icon Unitcell by change
    /// </summary>
    private void CreateChangeIconUnitcell(int Datalength) {
        // Adds cells only from the current count up to Datalength and numbers them from that
        // count, so existing cells keep their names and offsets. Only the new cells' components
        // are appended, which keeps one stride valid for the whole list.
        int formerCellCount = UnitCellChangeIcon_List.Count;
        GameObject tmp;
        for (int i = formerCellCount; i < Datalength; i++) {
            tmp = UnityEngine.Object.Instantiate(UnitLocalChangeIconCellIconSprite.cachedGameObject.transform.parent.gameObject) as GameObject;
            tmp.transform.parent = UnitLocalChangeIconListGrid.transform;
            tmp.transform.localPosition = new Vector3(0, 0, -3);
            tmp.transform.localScale = Vector3.one;
            tmp.name = "ChangeIcon" + Name_UnitCell_Root + "_" + i.ToString("000");
            UnitCellChangeIcon_List.Add(tmp);
            tmp.SetActive(true);
        }


        MonoBehaviour[] Allcomponents = UnitCellChangeIcon_List.Last().GetComponentsInChildren<MonoBehaviour>(true);
        UnitCellChangeIconOneCount = Allcomponents.Length;
        

        for (int j = formerCellCount; j < UnitCellChangeIcon_List.Count; j++) {
            Allcomponents = UnitCellChangeIcon_List[j].GetComponentsInChildren<MonoBehaviour>(true);
            UnitChangeIconcomponents.AddRange(Allcomponents);
        }


        //排序
        UnitLocalChangeIconListGrid.sorted = true;
        // Reposition runs with hideInactive off so inactive cells keep their slots, then the flag
        // is restored.
        UnitLocalChangeIconListGrid.hideInactive = false;
        UnitLocalChangeIconListGrid.Reposition();
        UnitLocalChangeIconListGrid.hideInactive = true;
        UnitLocalChangeIcon_UIDraggablePanel.ResetPosition(); //重設位置

    }
    /// <summary>
    /// refresh all change icon unitcells
    /// </summary>
    public void RefreshsetChangeIconUnitcellAll(int iCount) {
        // Grows the cell list to iCount if needed and gives cells 1 onward the sprites "P001",
        // "P002" and so on (cell 5 shows "P005"). The loop runs over every existing cell, so after
        // a larger count has been built once, all those cells stay filled.
        if (UnitCellChangeIcon_List.Count < iCount) {
            CreateChangeIconUnitcell(iCount);
        }

        for (int j = 1; j < UnitCellChangeIcon_List.Count; j++) {
            for (int i = 0; i < UnitCellChangeIconOneCount; i++) {
                MonoBehaviour component = UnitChangeIconcomponents[i + UnitCellChangeIconOneCount * j];

                if (component is UISprite) {
                    UnitLocalChangeIconCellIconSprite = component as UISprite;
                    break;
                }
            }
            string tmpfilepath = string.Format("P{0:000}", j);
            UnitLocalChangeIconCellIconSprite.atlas = Main.TextureManager.GetAtlas(CHANGEICON_ATLAS_NAME);
            UnitLocalChangeIconCellIconSprite.spriteName = tmpfilepath;
            UnitCellChangeIcon_List[j].gameObject.SetActive(true);
        }
        UnitLocalChangeIconListGrid.Reposition();
        UnitLocalChangeIcon_UIDraggablePanel.ResetPosition(); //重設位置
    }
    /// <summary>
    /// when drag state changes
    /// </summary>
    public void OnDragState(UIDraggablePanel.DragState dragstate) {
        // Normal shows both arrows, Afterward only the right, Forward only the left, and any other
        // state hides both.
        if (dragstate == UIDraggablePanel.DragState.Normal) {
            LeftArrowBG.gameObject.SetActive(true);
            RightArrowBG.gameObject.SetActive(true);
        }
        else if (dragstate == UIDraggablePanel.DragState.Afterward) {
            LeftArrowBG.gameObject.SetActive(false);
            RightArrowBG.gameObject.SetActive(true);
        }
        else if (dragstate == UIDraggablePanel.DragState.Forward) {
            LeftArrowBG.gameObject.SetActive(true);
            RightArrowBG.gameObject.SetActive(false);
        }
        else {
            LeftArrowBG.gameObject.SetActive(false);
            RightArrowBG.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// when change index.
    /// </summary>
    public void OnDragIndex(int index) {
        //ignore invalid or unchanged index.
        if (index <= 0 || index >= UnitCellChangeIcon_List.Count || iFocChangeIconeDragindex == index){
            return;
        }

        // Shows the new icon's name, enlarges the new cell, shrinks the old one, and only then
        // stores the new index, because the reset needs the old value.
        DataInfo tmpInfo = Main.TableManager.GetDataInfo((byte)index);
        UnitLocalChangeIconMassage.text = tmpInfo.ComponentName;
        //change changing Icon scale
        ChangeScaleChangeIcon(index);
        //restore from changing Icon scale
        resetScaleChangeIcon(iFocChangeIconeDragindex);

        iFocChangeIconeDragindex = index;
    }

    /// <summary>
    /// Finds the first UISprite in the cell's component slice and gives it the enlarged scale and
    /// raised position. An index at or past the cell count is ignored.
    /// </summary>
    public void ChangeScaleChangeIcon(int index) {
        if (UnitCellChangeIcon_List.Count <= index) {
            return;
        }
        for (int i = 0; i < UnitCellChangeIconOneCount; i++) {
            MonoBehaviour component = UnitChangeIconcomponents[i + UnitCellChangeIconOneCount * index];

            if (component is UISprite) {
                UnitLocalChangeIconCellIconSprite = component as UISprite;
                break;
            }
        }

        UnitLocalChangeIconCellIconSprite.gameObject.transform.localScale = CHANGICON_SCALE_BG;
        UnitLocalChangeIconCellIconSprite.gameObject.transform.localPosition = CHANGICON_SCALE_POS_BG;
    }

    /// <summary>
    /// set not changing Icon can change to normal state
    /// </summary>
    public void resetScaleChangeIcon(int index) {
        // Gives the first UISprite of the cell back its normal scale and position; an index at or
        // past the cell count is ignored.
        if (UnitCellChangeIcon_List.Count <= index) {
            return;
        }
        for (int i = 0; i < UnitCellChangeIconOneCount; i++) {
            MonoBehaviour component = UnitChangeIconcomponents[i + UnitCellChangeIconOneCount * index];

            if (component is UISprite) {
                UnitLocalChangeIconCellIconSprite = component as UISprite;
                break;
            }
        }
        UnitLocalChangeIconCellIconSprite.gameObject.transform.localScale = CHANGICON_LOCAL_BG;
        UnitLocalChangeIconCellIconSprite.gameObject.transform.localPosition = CHANGICON_POS_BG;
    }
    /// <summary>
    /// change Icon using later
    /// </summary>
    public void resetChangeIcon() {
        // Redraws the local row, the current view and the resource labels so a new icon appears
        // everywhere it is used.
        RefreshsetUnitlocal();
        TabUnitTable(CurrentUnitList);
        UpdateResources();
    }

    #endregion
}
