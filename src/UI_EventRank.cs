using System.Collections.Generic;
using UnityEngine;
using System;
using static MainSceneManager;

/// <summary>
/// Class UI_EventRank.
/// </summary>
public partial class UI_EventRank : UIBase
{ 
	/// <summary>
	/// The name_ unit cell_ root
	/// </summary>
	private const string Name_UnitCell_Root = "UnitCell";
	/// <summary>
	/// The send initkind_ glorious_ battle
	/// </summary>
	public const int SEND_INITKIND_GLORIOUS_BATTLE = 0;
	/// <summary>
	/// The create unit cell length
	/// </summary>
	private const int CREATE_UNIT_CELL_LENGTH = 20;
	/// <summary>
	/// The first page
	/// </summary>
	private const int FIRST_PAGE = 0;
	/// <summary>
	/// The npc id zero
	/// </summary>
	private const byte NPC_ID_ZERO = 0;
	/// <summary>
	/// The npc id one
	/// </summary>
	private const byte NPC_ID_ONE = 1;
	/// <summary>
	/// The food icon
	/// </summary>
	public UISprite FoodIcon;
	/// <summary>
	/// The food number
	/// </summary>
	public UILabel FoodNumber;
	/// <summary>
	/// The ruby icon
	/// </summary>
	public UISprite RubyIcon;
	/// <summary>
	/// The ruby number
	/// </summary>
	public UILabel RubyNumber;
	/// <summary>
	/// The stone icon
	/// </summary>
	public UISprite StoneIcon;
	/// <summary>
	/// The stone number
	/// </summary>
	public UILabel StoneNumber;

	/// <summary>
	/// The tab1_ glorious battle
	/// </summary>
	public UIButton Tab1_GloriousBattle;
	/// <summary>
	/// The tab1_ glorious battle_ scale
	/// </summary>
	public UIButtonScale Tab1_GloriousBattle_Scale;
	/// <summary>
	/// The tab1_ glorious battle_ offset
	/// </summary>
	public UIButtonOffset Tab1_GloriousBattle_Offset;
	/// <summary>
	/// The tab1_ glorious battle_ sound
	/// </summary>
	public UIButtonSound Tab1_GloriousBattle_Sound;
	/// <summary>
	/// The tab1_ glorious battle_ delegate
	/// </summary>
	public UIButtonDelegate Tab1_GloriousBattle_Delegate;
	/// <summary>
	/// The tab1_ glorious battle bg
	/// </summary>
	public UISprite Tab1_GloriousBattleBG;
	/// <summary>
	/// The tab1_ glorious battle label
	/// </summary>
	public UILabel Tab1_GloriousBattleLabel;
	/// <summary>
	/// The tab2_ pre set
	/// </summary>
	public UIButton Tab2_PreSet;
	/// <summary>
	/// The tab2_ pre set_ scale
	/// </summary>
	public UIButtonScale Tab2_PreSet_Scale;
	/// <summary>
	/// The tab2_ pre set_ offset
	/// </summary>
	public UIButtonOffset Tab2_PreSet_Offset;
	/// <summary>
	/// The tab2_ pre set_ sound
	/// </summary>
	public UIButtonSound Tab2_PreSet_Sound;
	/// <summary>
	/// The tab2_ pre set_ delegate
	/// </summary>
	public UIButtonDelegate Tab2_PreSet_Delegate;
	/// <summary>
	/// The tab2_ pre set bg
	/// </summary>
	public UISprite Tab2_PreSetBG;
	/// <summary>
	/// The tab2_ pre set label
	/// </summary>
	public UILabel Tab2_PreSetLabel;
	//UnitListPanel

	/// <summary>
	/// The unit list panel
	/// </summary>
	public UIPanel UnitListPanel;
	/// <summary>
	/// The unit list panel_ draggable panel
	/// </summary>
	public UIDraggablePanel UnitListPanel_DraggablePanel;
	/// <summary>
	/// The unit list grid
	/// </summary>
	public UIGrid UnitListGrid;
	//UnitCell
	/// <summary>
	/// The unitmedal
	/// </summary>
	public UISprite Unitmedal;
	/// <summary>
	/// The unit information1 player name_ LBL
	/// </summary>
	public UILabel UnitInfo1PlayerName_Lbl;
	/// <summary>
	/// The unit cell bg
	/// </summary>
	public UIDragPanelContents UnitCellBG;
	/// <summary>
	/// The unit cell bg_ sprite
	/// </summary>
	public UISprite UnitCellBG_Sprite;
	/// <summary>
	/// The unit information2 lv_ LBL
	/// </summary>
	public UILabel UnitInfo2LV_Lbl;
	/// <summary>
	/// The unit information3 score_ LBL
	/// </summary>
	public UILabel UnitInfo3Score_Lbl;

	/// <summary>
	/// The visit button_ sound
	/// </summary>
	public UIButtonSound VisitButton_Sound;
	/// <summary>
	/// The visit button_ delegate
	/// </summary>
	public UIButtonDelegate VisitButton_Delegate;
	/// <summary>
	/// The visit button oringin_ delegate
	/// </summary>
	public UIButtonDelegate VisitButtonOringin_Delegate;
	/// <summary>
	/// The visit button
	/// </summary>
	public UIButton VisitButton;
	/// <summary>
	/// The visit button_ scale
	/// </summary>
	public UIButtonScale VisitButton_Scale;
	/// <summary>
	/// The visit button_ offset
	/// </summary>
	public UIButtonOffset VisitButton_Offset;
	/// <summary>
	/// The visit button bg
	/// </summary>
	public UISprite VisitButtonBG;
	/// <summary>
	/// The visit button label
	/// </summary>
	public UILabel VisitButtonLabel;
	/// <summary>
	/// The unit top rank slice bar
	/// </summary>
	public UISprite UnitTopRankSliceBar;
	/// <summary>
	/// The unit top rank bg slice
	/// </summary>
	public UISprite UnitTopRankBgSlice;
	/// <summary>
	/// The unit rank_ LBL
	/// </summary>
	public UILabel UnitRank_Lbl;
	/// <summary>
	/// The unit top icon rank
	/// </summary>
	public UISprite UnitTopIconRank;
	/// <summary>
	/// The unit top icon king
	/// </summary>
	public UISprite UnitTopIconKing;
	/// <summary>
	/// The unit icon
	/// </summary>
	public UISprite UnitIcon;
	/// <summary>
	/// The unit icon bg
	/// </summary>
	public UIDragPanelContents UnitIconBG;
	/// <summary>
	/// The unit icon bg_ sprite
	/// </summary>
	public UISprite UnitIconBG_Sprite;
	/// <summary>
	/// The window panel bg
	/// </summary>
	public UISprite WindowPanelBG;

	/// <summary>
	/// The back button
	/// </summary>
	public UIButton BackButton;
	/// <summary>
	/// The back button_ scale
	/// </summary>
	public UIButtonScale BackButton_Scale;
	/// <summary>
	/// The back button_ offset
	/// </summary>
	public UIButtonOffset BackButton_Offset;
	/// <summary>
	/// The back button_ sound
	/// </summary>
	public UIButtonSound BackButton_Sound;
	/// <summary>
	/// The back button_ delegate
	/// </summary>
	public UIButtonDelegate BackButton_Delegate;
	/// <summary>
	/// The back buttonbg_ sprite
	/// </summary>
	public UISlicedSprite BackButtonBG_Sprite;
	/// <summary>
	/// The LBL_ title
	/// </summary>
	public UILabel Lbl_Title;

	/// <summary>
	/// The sprite_title
	/// </summary>
	public UISprite Sprite_title;
	/// <summary>
	/// The sprite_title_ delegate
	/// </summary>
	public UIButtonDelegate Sprite_title_Delegate;

	/// <summary>
	/// The pre button_ delegate
	/// </summary>
	public UIButtonDelegate PreButton_Delegate;
	/// <summary>
	/// The pre button_ label
	/// </summary>
	public UILabel PreButton_Label;
	/// <summary>
	/// The next button_ delegate
	/// </summary>
	public UIButtonDelegate NextButton_Delegate;
	/// <summary>
	/// The next button_ label
	/// </summary>
	public UILabel NextButton_Label;
	/// <summary>
	/// The page label
	/// </summary>
	public UILabel PageLabel;
	/// <summary>
	/// The page label_ bg
	/// </summary>
	public UISlicedSprite PageLabel_BG;

	/// <summary>
	/// The unit cell local_ UI panel
	/// </summary>
	public UIPanel UnitCellLocal_UIPanel;
	/// <summary>
	/// The LBL_ my rank
	/// </summary>
	public UILabel Lbl_MyRank;
	/// <summary>
	/// The LBL_ reset tip
	/// </summary>
	public UILabel Lbl_ResetTip;
	/// <summary>
	/// The unit local bgspecial
	/// </summary>
	public UISprite UnitLocalBGSpecial;
	/// <summary>
	/// The unit local icon
	/// </summary>
	public UISprite UnitLocalIcon;
	/// <summary>
	/// The unit local info1 player name_ LBL
	/// </summary>
	public UILabel UnitLocalInfo1PlayerName_Lbl;
	/// <summary>
	/// The unit local info2 lv_ LBL
	/// </summary>
	public UILabel UnitLocalInfo2LV_Lbl;
	/// <summary>
	/// The unit local info3 score_ LBL
	/// </summary>
	public UILabel UnitLocalInfo3Score_Lbl;
	/// <summary>
	/// The unit local rank_ LBL
	/// </summary>
	public UILabel UnitLocalRank_Lbl;
	/// <summary>
	/// The unit local top icon king
	/// </summary>
	public UISprite UnitLocalTopIconKing;
	/// <summary>
	/// The unit local top icon rank
	/// </summary>
	public UISprite UnitLocalTopIconRank;
	/// <summary>
	/// The unit local top rank bg slice
	/// </summary>
	public UISprite UnitLocalTopRankBgSlice;
	/// <summary>
	/// The unit local top rank slice bar
	/// </summary>
	public UISprite UnitLocalTopRankSliceBar;
	/// <summary>
	/// The unit local dragon lv_ icon
	/// </summary>
	public UISprite UnitLocalDragonLv_Icon;
	/// <summary>
	/// The unit local dragon lv_label
	/// </summary>
	public UILabel UnitLocalDragonLv_label;
	/// <summary>
	/// The unit dragon lv_ icon
	/// </summary>
	public UISprite UnitDragonLv_Icon;
	/// <summary>
	/// The unit dragon lv_label
	/// </summary>
	public UILabel UnitDragonLv_label;
	/// <summary>
	/// The LBL_ resource chg object
	/// </summary>
	public UILabel Lbl_ResChgObj;
	/// <summary>
	/// The sprite_ resource chg object
	/// </summary>
	public UISprite Sprite_ResChgObj;
	/// <summary>
	/// The window panel
	/// </summary>
	public UIPanel WindowPanel;
	/// <summary>
	/// The background sprite
	/// </summary>
	public UISlicedSprite SSprite_BG;
	/// <summary>
	/// The background sprite_ delegate
	/// </summary>
	public UIButtonDelegate SSprite_BG_Delegate;
	/// <summary>
	/// The tab background sprite
	/// </summary>
	public UISlicedSprite SSprite_TabBG;
	/// <summary>
	/// The no available hint
	/// </summary>
	public UILabel NoAvailableHint;
	/// <summary>
	/// The current page
	/// </summary>
	private int nowPage;
	/// <summary>
	/// The component count of one unit cell
	/// </summary>
	private int unitCellOneCount;
	/// <summary>
	/// Whether Start has already run
	/// </summary>
	private bool alreadyInit;
	/// <summary>
	/// The initial tab button depth
	/// </summary>
	private static int tabBtnInitDepth;
	/// <summary>
	/// The total page count
	/// </summary>
	public int pageTotalLenth;
	/// <summary>
	/// The default tab label color
	/// </summary>
	private Color tabLabelDefaltColor;
	/// <summary>
	/// The gray tab label color
	/// </summary>
	private Color tabLabelGrayColor;
	/// <summary>
	/// The next color change time
	/// </summary>
	private float colorChangeTime;
	/// <summary>
	/// The color change factor
	/// </summary>
	private float colorChangeFactor;
	/// <summary>
	/// Whether the highlight is fading in
	/// </summary>
	private bool isGoWhiteLight;
	/// <summary>
	/// The components of all rank cells
	/// </summary>
	private List<MonoBehaviour> UnityRankcomponents = new List<MonoBehaviour>();
	/// <summary>
	/// The unit cell list
	/// </summary>
	private List<GameObject> UnitCellList = new List<GameObject>();
	/// <summary>
	/// The first rank color
	/// </summary>
	private readonly Color FirstRankColor = new Color(0.9372549f, 0.7529412f, 0.4f, 1f);
	/// <summary>
	/// The second rank color
	/// </summary>
	private readonly Color SecondRankColor = new Color(0.6666667f, 0.77254903f, 0.8592233f, 1f);
	/// <summary>
	/// The third rank color
	/// </summary>
	private readonly Color ThirdRankColor = new Color(0.69411767f, 0.3882353f, 0.37254903f, 1f);

	/// <summary>
	/// Gets the current unit types.
	/// </summary>
	/// <value>The current unit types.</value>
	public static UI_EventRank.EventUnitTypes CurrentUnitTypes { get; private set; }

	/// <summary>
	/// Starts the component links.
	/// </summary>
	private void StartComponentLinks()
    {
		// Includes inactive children, so hidden objects such as the row template and the local
		// player's cell are linked too.
		MonoBehaviour[] componentArray = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for (int index = 0; index < componentArray.Length; ++index)
		{
			// Each component is handled in its own try, so an exception on one entry is logged and
			// the loop goes on to the next component.
			try
			{
				MonoBehaviour component = componentArray[index];
				if (component.name != null)
				{
					// Several components can share one GameObject name. The type checks in a case
					// send each component to the field of its type, so one name may fill several
					// fields.
					switch(component.name)
					{
						case "WindowPanel":WindowPanel = (component as UIPanel); break;
						case "SSprite_BG":if (component is UISlicedSprite) { SSprite_BG = (component as UISlicedSprite); } else if (component is UIButtonDelegate) { SSprite_BG_Delegate = (component as UIButtonDelegate); } break;
						case "FoodIcon": FoodIcon = (component as UISprite); break;
						case "FoodNumber": FoodNumber = (component as UILabel); break;
						case "RubyIcon": RubyIcon = (component as UISprite); break;
						case "RubyNumber": RubyNumber = (component as UILabel); break;
						case "StoneIcon": StoneIcon = (component as UISprite); break;
						case "StoneNumber": StoneNumber = (component as UILabel); break;
						case "SSprite_TabBG": SSprite_TabBG = (component as UISlicedSprite); break;
						case "Tab1_GloriousBattle":if (component is UIButton) { Tab1_GloriousBattle = (component as UIButton); } else if (component is UIButtonScale) { Tab1_GloriousBattle_Scale = (component as UIButtonScale); } else if (component is UIButtonOffset) { Tab1_GloriousBattle_Offset = (component as UIButtonOffset); } else if (component is UIButtonSound) { Tab1_GloriousBattle_Sound = (component as UIButtonSound); } else if (component is UIButtonDelegate) { Tab1_GloriousBattle_Delegate = (component as UIButtonDelegate); } break;
						case "Tab1_GloriousBattleBG": Tab1_GloriousBattleBG = (component as UISprite); break;
						case "Tab1_GloriousBattleLabel": Tab1_GloriousBattleLabel = (component as UILabel); break;
						case "Tab2_PreSet":if (component is UIButton) { Tab2_PreSet = (component as UIButton); } else if (component is UIButtonScale) { Tab2_PreSet_Scale = (component as UIButtonScale); } else if (component is UIButtonOffset) { Tab2_PreSet_Offset = (component as UIButtonOffset); } else if (component is UIButtonSound) { Tab2_PreSet_Sound = (component as UIButtonSound); } else if (component is UIButtonDelegate) { Tab2_PreSet_Delegate = (component as UIButtonDelegate); } break;
						case "Tab2_PreSetBG": Tab2_PreSetBG = (component as UISprite); break;
						case "Tab2_PreSetLabel": Tab2_PreSetLabel = (component as UILabel); break;
						case "NoAvailableHint": NoAvailableHint = (component as UILabel); break;
						case "UnitListPanel":if (component is UIPanel) { UnitListPanel = (component as UIPanel); } else if (component is UIDraggablePanel) { UnitListPanel_DraggablePanel = (component as UIDraggablePanel); } break;
						case "UnitListGrid": UnitListGrid = (component as UIGrid); break;
						case "Unitmedal": Unitmedal = (component as UISprite); break;
						case "UnitInfo1PlayerName_Lbl": UnitInfo1PlayerName_Lbl = (component as UILabel); break;
						case "UnitCellBG": UnitCellBG = (component as UIDragPanelContents); break;
						case "UnitInfo2LV_Lbl": UnitInfo2LV_Lbl = (component as UILabel); break;
						case "UnitInfo3Score_Lbl": UnitInfo3Score_Lbl = (component as UILabel); break;
						// The delegate found here goes to VisitButtonOringin_Delegate. Its parent
						// object is the row template that CreateUnitcell clones and that Init and
						// InitOpen hide.
						case "VisitButton":if (component is UIButtonSound) { VisitButton_Sound = (component as UIButtonSound); } else if (component is UIButtonDelegate) { VisitButtonOringin_Delegate = (component as UIButtonDelegate); } else if (component is UIButton) {VisitButton = (component as UIButton);} else if (component is UIButtonScale) {VisitButton_Scale = (component as UIButtonScale);} else if (component is UIButtonOffset) {VisitButton_Offset = (component as UIButtonOffset);}  break;
						case "VisitButtonBG": VisitButtonBG = (component as UISprite); break;
						case "VisitButtonLabel": VisitButtonLabel = (component as UILabel); break;
						case "UnitTopRankSliceBar": UnitTopRankSliceBar = (component as UISprite); break;
						case "UnitTopRankBgSlice": UnitTopRankBgSlice = (component as UISprite); break;
						case "UnitRank_Lbl": UnitRank_Lbl = (component as UILabel); break;
						case "UnitTopIconRank": UnitTopIconRank = (component as UISprite); break;
						case "UnitTopIconKing": UnitTopIconKing = (component as UISprite); break;
						case "UnitIcon": UnitIcon = (component as UISprite); break;
						case "UnitIconBG": UnitIconBG = (component as UIDragPanelContents); break;
						case "WindowPanelBG": WindowPanelBG = (component as UISprite); break;
						case "BackButton":if (component is UIButton) { BackButton = (component as UIButton); } else if (component is UIButtonScale) { BackButton_Scale = (component as UIButtonScale); } else if (component is UIButtonOffset) { BackButton_Offset = (component as UIButtonOffset); } else if (component is UIButtonSound) { BackButton_Sound = (component as UIButtonSound); } else if (component is UIButtonDelegate) { BackButton_Delegate = (component as UIButtonDelegate); } break;
						case "BackButtonBG": BackButtonBG_Sprite = (component as UISlicedSprite); break;
						case "Lbl_Title": Lbl_Title = (component as UILabel); break;

						case "Sprite_title":if (component is UISprite) { Sprite_title = (component as UISprite); } else if (component is UIButtonDelegate) { Sprite_title_Delegate = (component as UIButtonDelegate); } break;

						case "NextButton":if (component is UIButtonDelegate) { NextButton_Delegate = (component as UIButtonDelegate); } else if (component is UILabel) { NextButton_Label = (component as UILabel); } break;
						case "PreButton":if (component is UIButtonDelegate) { PreButton_Delegate = (component as UIButtonDelegate); } else if (component is UILabel) { PreButton_Label = (component as UILabel); } break;
						case "PageLabel":if (component is UILabel) { PageLabel = (component as UILabel); } break;
						case "PageLabelBG":if (component is UISlicedSprite) { PageLabel_BG = (component as UISlicedSprite); } break;
						case "UnitCellLocal":if (component is UIPanel) { UnitCellLocal_UIPanel = (component as UIPanel); } break;
						case "UnitLocalBGSpecial":if (component is UISprite) { UnitLocalBGSpecial = (component as UISprite); } break;
						case "UnitLocalIcon":if (component is UISprite) { UnitLocalIcon = (component as UISprite); } break;
						case "UnitLocalInfo1PlayerName_Lbl":if (component is UILabel) { UnitLocalInfo1PlayerName_Lbl = (component as UILabel); } break;
						case "UnitLocalInfo2LV_Lbl":if (component is UILabel) { UnitLocalInfo2LV_Lbl = (component as UILabel); } break;
						case "UnitLocalInfo3Score_Lbl":if (component is UILabel) { UnitLocalInfo3Score_Lbl = (component as UILabel); } break;
						case "UnitLocalRank_Lbl":if (component is UILabel) { UnitLocalRank_Lbl = (component as UILabel); } break;
						case "UnitLocalTopIconRank":if (component is UISprite) { UnitLocalTopIconRank = (component as UISprite); } break;
						case "UnitLocalTopRankBgSlice":if (component is UISprite) { UnitLocalTopRankBgSlice = (component as UISprite); } break;
						case "UnitLocalTopIconKing":if (component is UISprite) { UnitLocalTopIconKing = (component as UISprite); } break;
						case "UnitLocalTopRankSliceBar":if (component is UISprite) { UnitLocalTopRankSliceBar = (component as UISprite); } break;
						case "UnitLocalDragonLv_Icon":if (component is UISprite) { UnitLocalDragonLv_Icon = (component as UISprite); } break;
						case "UnitLocalDragonLv_label":if (component is UILabel) { UnitLocalDragonLv_label = (component as UILabel); } break;
						case "UnitDragonLv_Icon":if (component is UISprite) { UnitDragonLv_Icon = (component as UISprite); } break;
						case "UnitDragonLv_label":if (component is UILabel) { UnitDragonLv_label = (component as UILabel); } break;
						case "Lbl_ResChgObj": this.Lbl_ResChgObj = componentArray[index] as UILabel; break;
						case "Sprite_ResChgObj": this.Sprite_ResChgObj = componentArray[index] as UISprite; break;
						case "Lbl_MyRank": this.Lbl_MyRank = componentArray[index] as UILabel; break;
						case "Lbl_ResetTip": this.Lbl_ResetTip = componentArray[index] as UILabel; break;
					}
				}
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this);
			}
		}
	}

	/// <summary>
	/// Awakes this instance.
	/// </summary>
	public void Awake()
	{
        // Links must be made before InitText, because InitText writes to the linked labels.
        // Lbl_ResetTip is written without a null check, so it must be found here.
        StartComponentLinks();
        this.InitText();
    }

    /// <summary>
    /// Starts this instance.
    /// </summary>
    void Start()
    {
        // Init runs once, from Start. Setting alreadyInit afterwards lets Open tell a first
        // opening, which Init handles, from a later reopening, which InitOpen handles.
        this.Init();
        this.alreadyInit = true;
    }

    /// <summary>
    /// Updates this instance.
    /// </summary>
    void Update()
    {
        if (Time.time > colorChangeTime)
        {
            // This returns before colorChangeTime is advanced, so the check repeats every frame
            // until the sprite is linked.
            if (UnitLocalBGSpecial == null)
            {
                return;
            }

            // Alpha moves by 0.1 every 0.05 s, so a sweep from 0 to 1 takes about 10 ticks, or 0.5
            // s.
            colorChangeTime = Time.time + 0.05f;

            // The direction flips on the tick where the bound is reached, and that tick still
            // applies the old step. From alpha 1.0 going up, this tick ends at 1.1, and the next
            // ticks go down.
            if (isGoWhiteLight)
            {
                this.colorChangeFactor = 0.1f;
                if (UnitLocalBGSpecial.color.a >= 1.0f)
                {
                    isGoWhiteLight = false;
                }
            }
            else
            {
                this.colorChangeFactor = -0.1f;
                if (UnitLocalBGSpecial.color.a <= 0.0f)
                {
                    isGoWhiteLight = true;
                }
            }

            UnitLocalBGSpecial.color = new Color(UnitLocalBGSpecial.color.r, UnitLocalBGSpecial.color.g, UnitLocalBGSpecial.color.b, UnitLocalBGSpecial.color.a + colorChangeFactor);
        }
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    void Init()
    {
        // The selected and unselected label colors are read from the two tab labels as they come
        // from the scene, before any tab click recolors them.
        this.tabLabelDefaltColor = this.Tab1_GloriousBattleLabel.color;
        this.tabLabelGrayColor = this.Tab2_PreSetLabel.color;

        this.transform.localPosition = Vector3.zero;
        this.transform.localRotation = Quaternion.identity;

        try
        {
            // The tab depths are set relative to this base. The selected tab goes to base + 1 and
            // the others go to base - 1 or base - 2, so the selected tab draws above the tab
            // background.
            tabBtnInitDepth = SSprite_TabBG.depth;

            // These tags are the values TabOnClick switches on: 0 is
            // SEND_INITKIND_GLORIOUS_BATTLE, and 1 is the second case.
            Tab1_GloriousBattle_Delegate.Tag = 0;
            Tab2_PreSet_Delegate.Tag = 1;

            // Handlers are subscribed only here. Init runs once per instance, so reopening through
            // InitOpen does not add duplicate handlers.
            BackButton_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnCloseClick);
            // This uses OnPress rather than OnClick, so pressing the background requests a close.
            SSprite_BG_Delegate.OnPress_Event += new UIButtonDelegate.eventHandler(this.OnCloseClick);

            NextButton_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.GoNextPage);
            PreButton_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.PreNextPage);

            Tab1_GloriousBattle_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.TabOnClick);
            Tab2_PreSet_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.TabOnClick);

            // The template row stays hidden. Only its clones, which CreateUnitcell activates, are
            // shown.
            this.VisitButtonOringin_Delegate.transform.parent.gameObject.SetActive(false);

            this.UnitCellLocal_UIPanel.cachedGameObject.SetActive(false);

            this.Tab2_PreSet.gameObject.SetActive(false);

            // This requests the ranking data. Any missing link above throws before this point and
            // closes the window instead.
            Main.NetManage.SendMsg_030_004();
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogException(ex, this);
            this.Close();
            return;
        }        
    }

    /// <summary>
    /// Inits the open.
    /// </summary>
    void InitOpen()
    {
        try
        {
            this.transform.localPosition = Vector3.zero;
            this.transform.localRotation = Quaternion.identity;

            // Both tabs are first set to the unselected sprite and lower depths, then Tab1 is
            // raised, so a reopened window always starts with the first tab shown as selected.
            // Label colors are not reset here.
            GlobalFunction.SetSprite(Tab1_GloriousBattleBG, "BTN_003_U", string.Empty);
            GlobalFunction.SetSprite(Tab2_PreSetBG, "BTN_003_U", string.Empty);

            Tab1_GloriousBattleBG.depth = tabBtnInitDepth - 1;
            Tab2_PreSetBG.depth = tabBtnInitDepth - 2;

            GlobalFunction.SetSprite(Tab1_GloriousBattleBG, "BTN_003_N", string.Empty);
            Tab1_GloriousBattleBG.depth = tabBtnInitDepth + 1;

            this.VisitButtonOringin_Delegate.transform.parent.gameObject.SetActive(false);

            this.UnitCellLocal_UIPanel.cachedGameObject.SetActive(false);

            this.Tab2_PreSet.gameObject.SetActive(false);

            Main.NetManage.SendMsg_030_004();
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogException(ex, this);
            this.Close();
            return;
        }
    }

    /// <summary>
    /// Gos the next page.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The Event.</param>
    public void GoNextPage(object sender, object e)
    {
        // This clamps to the last page. With 3 pages, pressing next on page index 2 stays on 2.
        ++this.nowPage;

        if (this.nowPage >= this.pageTotalLenth)
        {
            this.nowPage = this.pageTotalLenth - 1;
        }

        this.TabUnitTable(CurrentUnitTypes);
    }

    /// <summary>
    /// Pres the next page.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The Event.</param>
    public void PreNextPage(object sender, object e)
    {
        // This clamps at the first page, index 0.
        --this.nowPage;

        if (this.nowPage <= 0)
        {
            this.nowPage = 0;
        }

        this.TabUnitTable(CurrentUnitTypes);
    }

    /// <summary>
    /// Creates the unitcell.
    /// </summary>
    /// <param name="dataLength">Length of the data.</param>
    private void CreateUnitcell(int dataLength)
    {
        int index;
        GameObject unitCell;

        // Each clone is parented to the grid and named UnitCell_000, UnitCell_001 and so on. The
        // three-digit padding keeps the sorted grid's name order equal to the index order up to
        // 1000 rows.
        for (index = 0; index < dataLength; ++index)
        {
            unitCell = UnityEngine.Object.Instantiate(this.VisitButtonOringin_Delegate.transform.parent.gameObject) as UnityEngine.GameObject;

            unitCell.transform.parent = this.UnitListGrid.transform;
            // Only z is fixed here. Reposition below sets the grid layout.
            unitCell.transform.localPosition = new Vector3(0f, 0f, -3f);
            unitCell.transform.localScale = Vector3.one;
            unitCell.name = string.Format("{0}_{1:000}", UI_EventRank.Name_UnitCell_Root, index);

            UnitCellList.Add(unitCell);

            unitCell.SetActive(true);
        }

        // This expects at least one row in UnitCellList. Every clone comes from the same template,
        // so one row's component count holds for all rows. With 12 components per row, row 3's
        // components start at index 36 of UnityRankcomponents.
        MonoBehaviour[] monoBehaviour = UnitCellList[UnitCellList.Count - 1].GetComponentsInChildren<MonoBehaviour>(true);
        this.unitCellOneCount = monoBehaviour.Length;

        // The flat list is rebuilt from every row, including rows created by earlier calls, so the
        // per-row offsets stay aligned.
        this.UnityRankcomponents = new List<MonoBehaviour>();

        for (int monoBehaviourIndex = 0; monoBehaviourIndex < UnitCellList.Count; ++monoBehaviourIndex)
        {
            monoBehaviour = UnitCellList[monoBehaviourIndex].GetComponentsInChildren<MonoBehaviour>(true);

            this.UnityRankcomponents.AddRange(monoBehaviour);
        }

        // Sorting before Reposition lays rows out by name. ResetPosition then scrolls the list
        // back to its start.
        this.UnitListGrid.sorted = true;
        this.UnitListGrid.Reposition();
        this.UnitListPanel_DraggablePanel.ResetPosition();        
    }

    /// <summary>
    /// Inits the text.
    /// </summary>
    private void InitText()
    {
        if (this.Lbl_Title != null)
        {
            this.Lbl_Title.text = "排名";
        }

        if (this.NoAvailableHint != null)
        {
            this.NoAvailableHint.text = "沒有排名";
        }        

        if (this.Tab1_GloriousBattleLabel != null)
        {
            this.Tab1_GloriousBattleLabel.text = "光榮之爭";
        }

        if (this.Tab2_PreSetLabel != null)
        {
            this.Tab2_PreSetLabel.text = "預設";
        }

        if (this.VisitButtonLabel != null)
        {
            this.VisitButtonLabel.text = "拜訪";
        }

        if (this.PreButton_Label != null)
        {
            this.PreButton_Label.text = "<<";
        }

        if (this.NextButton_Label != null)
        {
            this.NextButton_Label.text = ">>";
        }

        if (this.PageLabel != null)
        {
            this.PageLabel.text = "1/1";
        }

        if (this.Lbl_MyRank != null)
        {
            this.Lbl_MyRank.text = "My\nRank";
        }

        // Unlike the labels above, this one is written without a null check.
        this.Lbl_ResetTip.text = "本排行榜每月重置";
    }

    /// <summary>
    /// Gets a value indicating whether this instance is locked.
    /// </summary>
    /// <value><c>true</c> if this instance is locked; otherwise, <c>false</c>.</value>
    public bool IsLocked { get { return Main.NetManage.IsBusy; } }

    /// <summary>
    /// Called when [close click].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The Event.</param>
    private void OnCloseClick(object sender, object e)
    {
        if (this.IsLocked)
            return;
        this.Close();

        // The window closes before the list is cleared with false. Open calls the same method with
        // true.
        Main.UIManager.ClearResChgObjList(42, false);
    }

    /// <summary>
    /// Visits the city.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The Event.</param>
    private void VisitCity(object sender, object e)
    {
        if (sender == null)
        {
            return;
        }

        UIButtonDelegate clickBtn = sender as UIButtonDelegate;

        // The visit source is set before the request is sent. The button's Tag is passed as the
        // request argument.
        Main.MainSceneManager.visitByUI = MainSceneManager.EnumVisitByUI.Glory;

        Main.NetManage.SendMsg_011_001(clickBtn.Tag);
    }

    /// <summary>
    /// Updates the resources.
    /// </summary>
    private void UpdateResources()
    {
        this.RubyNumber.text = Main.SaveData.Gold.ToString();
        this.FoodNumber.text = Main.SaveData.Food.ToString();
        this.StoneNumber.text = Main.SaveData.Stone.ToString();
    }

    /// <summary>
    /// Opens this instance.
    /// </summary>
    public override void Open()
    {
        base.Open();

        Main.SoundManager.PlaySound((ushort)14);

        this.UpdateResources();

        // Open has three paths. With no data and Start already done, InitOpen resets the tabs and
        // requests again. With no data on the first opening, nothing happens here and Start's Init
        // sends the request. With data, the list is re-sorted against the player's current score.
        if (Main.MainSceneManager.VisitCityPlayerGloriousBattleData == null && this.alreadyInit)
        {
            this.InitOpen();
        }
        else if (Main.MainSceneManager.VisitCityPlayerGloriousBattleData != null)
        {
            // The data and Glory_localPlayerRank are passed by ref, so this call may replace both.
            // The rows are refreshed only while the first tab is current.
            RankUseFunction.Inst.SortRankData(ref Main.MainSceneManager.VisitCityPlayerGloriousBattleData, (int)Main.SaveData.GloryScore, ref Main.MainSceneManager.Glory_localPlayerRank);

            if (CurrentUnitTypes == EventUnitTypes.GloriousBattle)
            {
                RefreshSetUnitCellAll(Main.MainSceneManager.VisitCityPlayerGloriousBattleData);
            }
        }

        Main.UIManager.ClearResChgObjList(42, true);
    }

    /// <summary>
    /// This overload repeats the body of Open() with the animation player passed to the base class.
    /// Changes to one overload need to be made in the other as well.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);

        Main.SoundManager.PlaySound((ushort)14);

        this.UpdateResources();

        if (Main.MainSceneManager.VisitCityPlayerGloriousBattleData == null && this.alreadyInit)
        {
            this.InitOpen();
        }
        else if (Main.MainSceneManager.VisitCityPlayerGloriousBattleData != null)
        {
            RankUseFunction.Inst.SortRankData(ref Main.MainSceneManager.VisitCityPlayerGloriousBattleData, (int)Main.SaveData.GloryScore, ref Main.MainSceneManager.Glory_localPlayerRank);

            if (CurrentUnitTypes == EventUnitTypes.GloriousBattle)
            {
                RefreshSetUnitCellAll(Main.MainSceneManager.VisitCityPlayerGloriousBattleData);
            }
        }

        Main.UIManager.ClearResChgObjList(42, true);
    }

    /// <summary>
    /// Tabs the on click.
    /// </summary>
    /// <param name="Sender">The sender.</param>
    /// <param name="e">The Event.</param>
    private void TabOnClick(object Sender, object e)
    {
        if (Sender == null)
        {
            return;
        }

        UIButtonDelegate tab = Sender as UIButtonDelegate;

        if (tab == null)
        {
            return;
        }

        // Both tabs are reset to the unselected look before the clicked one is raised. Clicking
        // the tab that is already current still resets the visuals, then returns early.
        GlobalFunction.SetSprite(Tab1_GloriousBattleBG, "BTN_003_U", string.Empty);
        GlobalFunction.SetSprite(Tab2_PreSetBG, "BTN_003_U", string.Empty);

        Tab1_GloriousBattleBG.depth = tabBtnInitDepth - 1;
        Tab2_PreSetBG.depth = tabBtnInitDepth - 2;

        switch (tab.Tag)
        {
            case SEND_INITKIND_GLORIOUS_BATTLE:

                GlobalFunction.SetSprite(Tab1_GloriousBattleBG, "BTN_003_N", string.Empty);
                Tab1_GloriousBattleLabel.color = tabLabelDefaltColor;
                Tab2_PreSetLabel.color = tabLabelGrayColor;


                Tab1_GloriousBattleBG.depth = tabBtnInitDepth + 1;

                if (CurrentUnitTypes == EventUnitTypes.GloriousBattle)
                {
                    return;
                }
                else if (Main.MainSceneManager.VisitCityPlayerGloriousBattleData == null)
                {
                    Main.NetManage.SendMsg_030_004();
                }
                else
                {
                    this.TabUnitTable(EventUnitTypes.GloriousBattle);
                }
                break;
            
            // NPC-No Use Function
            case 1:
            
                GlobalFunction.SetSprite(Tab2_PreSetBG, "BTN_003_N", string.Empty);
                Tab1_GloriousBattleLabel.color = tabLabelGrayColor;
                Tab2_PreSetLabel.color = tabLabelDefaltColor;

                Tab2_PreSetBG.depth = tabBtnInitDepth + 1;

                if (CurrentUnitTypes == EventUnitTypes.PreSet)
                {
                    return;
                }

                this.Invaild_function();
                break;

            default:
                this.Invaild_function();
                break;
        }
    }

    /// <summary>
    /// Invaild function.
    /// </summary>
    public void Invaild_function()
    {        
        // All three branches end in the Invalid table. They differ only in how much existing state
        // there is to clear first.
        if (UnitCellList == null)
        {
            this.UnitCellList = new List<GameObject>();
            this.UnityRankcomponents = new List<MonoBehaviour>();

            this.TabUnitTable(EventUnitTypes.Invalid);
        }
        else if (this.UnitCellList.Count == 0)
        {
            this.TabUnitTable(EventUnitTypes.Invalid);
        }
        else
        {
            for (int index = 0; index < this.UnitCellList.Count; ++index)
            {
                // Unity destroys objects at the end of the frame, but the lists are cleared now,
                // so no later code reaches these rows through them.
                UnityEngine.Object.Destroy(this.UnitCellList[index]);
            }

            this.UnitCellList.Clear();
            this.UnityRankcomponents.Clear();

            this.TabUnitTable(EventUnitTypes.Invalid);
        }       
    }

    /// <summary>
    /// Tabs the unit table.
    /// </summary>
    /// <param name="rankType">The rank type.</param>
    public void TabUnitTable(EventUnitTypes rankType)
    {
        // The type is stored before the data is set, so page handlers that reuse CurrentUnitTypes
        // redraw the same tab.
        CurrentUnitTypes = rankType;
        UnitDataSet(rankType);
    }

    /// <summary>
    /// Units the data set.
    /// </summary>
    /// <param name="rankType">The rank type.</param>
    public void UnitDataSet(EventUnitTypes rankType)
    {
        // The hint and the local player's cell are shown first. The Invalid path hides the cell
        // again.
        this.NoAvailableHint.cachedGameObject.SetActive(true);
        this.UnitCellLocal_UIPanel.cachedGameObject.SetActive(true);

        switch (rankType)
        {
            case EventUnitTypes.GloriousBattle:
                RefreshSetUnitCellAll(Main.MainSceneManager.VisitCityPlayerGloriousBattleData);

                this.UnitListGrid.Reposition();
                this.UnitListPanel_DraggablePanel.ResetPosition();
                break;
            case EventUnitTypes.PreSet:
                break;
            default:
                // The Invalid table always shows page 1/1.
                this.pageTotalLenth = 1;
                this.PageLabel.text = string.Format("{0}/{1}", this.pageTotalLenth, this.pageTotalLenth);
                this.UnitCellLocal_UIPanel.cachedGameObject.SetActive(false);

                // This return skips the rank check below. That is why Invaild_function, which ends
                // in TabUnitTable(Invalid), does not call itself again.
                return;
        }

        // The check reads localPlayerRank. A rank of 0 or below clears the table.
        if (Main.MainSceneManager.localPlayerRank <= 0)
        {
            Debug.Log("localPlayerRankNumber is Null");
            this.Invaild_function();
        }
    }

    /// <summary>
    /// Refreshsets the unitlocal.
    /// </summary>
    private void RefreshsetUnitlocal()
    {
        this.changeFont(this.UnitLocalRank_Lbl, -6);

        // An icon id of 0 is replaced with 1 and written back to the save data. The icon name pads
        // the id to three digits, so id 1 becomes "P001".
        if (Main.SaveData.Local_Npc_ICON_ID == NPC_ID_ZERO)
        {
            Main.SaveData.Local_Npc_ICON_ID = NPC_ID_ONE;
        }
        this.ChangeIcon(this.UnitLocalIcon, string.Format("P{0:000}", Main.SaveData.Local_Npc_ICON_ID));
        this.UnitLocalInfo1PlayerName_Lbl.text = Main.SaveData.PlayerName;
        this.UnitLocalInfo2LV_Lbl.text = "LV:" + Main.SaveData.Lv.ToString();
        this.UnitLocalInfo3Score_Lbl.text = Main.SaveData.GloryScore.ToString();
        this.UnitLocalDragonLv_label.text = Main.SaveData.DrogenLv.ToString();

        this.UnitLocalTopIconKing.cachedGameObject.SetActive(true);
        this.UnitLocalTopIconRank.cachedGameObject.SetActive(true);

        // The background slice and the bar are turned on here, and the default case turns them
        // off. The top-three cases change their sprite and color.
        this.UnitLocalTopRankBgSlice.cachedGameObject.SetActive(true);
        this.UnitLocalTopRankSliceBar.cachedGameObject.SetActive(true);

        // RankTop3 starts at 1, so ranks 1 to 3 get a medal and the text rank is hidden. Every
        // other value, including 0 or below, shows the number.
        switch (Main.MainSceneManager.localPlayerRank)
        {
            case (int)RankTop3.One_1st:
                this.ChangeIcon(this.UnitLocalTopIconKing, "ICON_025");
                this.ChangeIcon(this.UnitLocalTopIconRank, "WORD_1st");
                this.ChangeIcon(this.UnitLocalTopRankBgSlice, "BOD_006");
                this.UnitLocalTopRankBgSlice.color = this.FirstRankColor;
                this.ChangeIcon(this.UnitLocalTopRankSliceBar, "BOD_015");
                this.UnitLocalRank_Lbl.cachedGameObject.SetActive(false);
                break;
            case (int)RankTop3.Two_2nd:
                this.ChangeIcon(this.UnitLocalTopIconKing, "ICON_026");
                this.ChangeIcon(this.UnitLocalTopIconRank, "WORD_2nd");
                this.ChangeIcon(this.UnitLocalTopRankBgSlice, "BOD_006");
                this.UnitLocalTopRankBgSlice.color = this.SecondRankColor;
                this.ChangeIcon(this.UnitLocalTopRankSliceBar, "BOD_015");
                this.UnitLocalRank_Lbl.cachedGameObject.SetActive(false);
                break;
            case (int)RankTop3.Three_3rd:
                this.ChangeIcon(this.UnitLocalTopIconKing, "ICON_027");
                this.ChangeIcon(this.UnitLocalTopIconRank, "WORD_3rd");
                this.ChangeIcon(this.UnitLocalTopRankBgSlice, "BOD_006");
                this.UnitLocalTopRankBgSlice.color = this.ThirdRankColor;
                this.ChangeIcon(this.UnitLocalTopRankSliceBar, "BOD_015");
                this.UnitLocalRank_Lbl.cachedGameObject.SetActive(false);
                break;
            default:
                this.UnitLocalTopIconKing.cachedGameObject.SetActive(false);
                this.UnitLocalTopIconRank.cachedGameObject.SetActive(false);

                this.UnitLocalTopRankBgSlice.cachedGameObject.SetActive(false);
                this.UnitLocalTopRankSliceBar.cachedGameObject.SetActive(false);

                this.UnitLocalRank_Lbl.cachedGameObject.SetActive(true);
                this.UnitLocalRank_Lbl.text = Main.MainSceneManager.localPlayerRank.ToString();

                // Ranks of 4 or more digits, 1000 and up, shrink to fit the label. Smaller ranks
                // keep their full size.
                if (Main.MainSceneManager.localPlayerRank >= 1000)
                {
                    this.UnitLocalRank_Lbl.shrinkToFit = true;
                }
                else
                {
                    this.UnitLocalRank_Lbl.shrinkToFit = false;
                }
                break;
        }
        // Both icons are placed relative to the bar, at +55/+40 and +85/-20. Both take their z
        // from the king icon.
        this.UnitLocalTopIconKing.cachedTransform.localPosition = new Vector3(this.UnitLocalTopRankSliceBar.cachedTransform.localPosition.x + 55f, this.UnitLocalTopRankSliceBar.cachedTransform.localPosition.y + 40f, this.UnitLocalTopIconKing.cachedTransform.localPosition.z);
        this.UnitLocalTopIconRank.cachedTransform.localPosition = new Vector3(this.UnitLocalTopRankSliceBar.cachedTransform.localPosition.x + 85f, this.UnitLocalTopRankSliceBar.cachedTransform.localPosition.y + -20f, this.UnitLocalTopIconKing.cachedTransform.localPosition.z);
    }

    /// <summary>
    /// Changes the icon.
    /// </summary>
    /// <param name="catchSprite">The catch sprite.</param>
    /// <param name="name">The name.</param>
    private void ChangeIcon(UISprite catchSprite, string name)
    {
        // MakePixelPerfect resizes the sprite, so the world position is saved and restored to keep
        // it in place.
        Vector3 rememberPosition = catchSprite.cachedTransform.position;
        // The atlas is looked up from the sprite name, so a sprite from any atlas can be set.
        catchSprite.atlas = Main.TextureManager.GetAtlasFromTexture(name);
        catchSprite.spriteName = name;
        catchSprite.MakePixelPerfect();
        catchSprite.cachedTransform.position = rememberPosition;
    }
    /// <summary>
    /// Changes the font.
    /// </summary>
    /// <param name="catchLabel">The catch label.</param>
    /// <param name="fontStyleNumber">The font style number.</param>
    private void changeFont(UILabel catchLabel, int fontStyleNumber)
    {
        catchLabel.font = Main.UIManager.GetFont(fontStyleNumber);
        // The scale is reset to 50 on every axis whenever the font changes.
        catchLabel.cachedTransform.localScale = Vector3.one * 50f;
    }
    /// <summary>
    /// Enum EventUnitTypes
    /// </summary>
    public enum EventUnitTypes
    {
        /// <summary>
        /// The invalid
        /// </summary>
        Invalid = -1,
        /// <summary>
        /// These values match the tab Tags 0 and 1. Invalid, -1, matches no tab.
        /// </summary>
        GloriousBattle = 0,
        PreSet = 1,
    }

    /// <summary>
    /// Enum RankTop3
    /// </summary>
    private enum RankTop3
    {
        //1ST
        One_1st = 1,
        //2ND
        Two_2nd,
        //3RD
        Three_3rd
    }
}
