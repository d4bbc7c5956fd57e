/*
 * Builds and runs a scrollable technology-tree screen. On Awake it links child widgets by
 * GameObject name, then clones a node template for each eligible data-table row and a line sprite,
 * plus an optional arrow, for each point-table row, tagging every node button with its data ID.
 * Each Open recolours the nodes from save data as opened, available, locked or hidden, then picks
 * an affordable unlock with the lowest fort-level requirement and scrolls the tree to its area.
 * Two anchor buttons jump between the troop area at the left edge and the building area further
 * right, and only the button for the other page is shown. Clicking a node opens the level-up
 * detail screen for its ID, isLock blocks those clicks until the open animation ends, and Update
 * keeps the level panel scrolled with the tree and refreshes the resource labels every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Technology : UIBase
{
	/// <summary>
	/// The template names must match the child GameObject names exactly, because
	/// StartComponentLinks switches on them and CreatTechnology finds children of each clone by
	/// them. The {0} formats rename the clones, such as Technology_3 for the fourth node added.
	/// </summary>
	private const string NAME_TECHNOLOGYOBJECT = "Technology_{0}", 
						 NAME_TECHNOLOGYPOINT = "TechPoint_{0}",
						 NAME_TECHNOLOGYARROW = "Arrow_{0}",
	
						 NAME_ICON_TEMPLTE = "Sprite_Icon_Templat",
						 NAME_ICON = "Sprite_Icon_{0}",
						 NAME_ICONB_TEMPLTE = "Sprite_IconB_Templat",
						 NAME_ICONB = "Sprite_IconB_{0}",
						 NAME_ICONC_TEMPLTE = "Sprite_IconC_Templat",
						 NAME_ICONC = "Sprite_IconC_{0}",
		
						 NAME_NEWMAIL_TEMPLTE = "Sprite_Templet_NewMail",
						 NAME_NEWMAIL = "Sprite_NewMail_{0}",
		
					     NAME_LV_TEMPLTE = "Lbl_LV_Templat",
						 NAME_LV = "Lbl_LV_{0}",
						
						 NAME_FIGHTUNIT_TEMPLTE = "Lbl_FightUnit_Templat",
						 NAME_FIGHTUNIT = "Lbl_FightUnit_{0}";
	
	/// <summary>
	/// Stored in the anchor buttons' Tag so OnClick_Event_Anchor can tell which page was asked for.
	/// </summary>
	private const int TAG_ANCHOR_BUILD = 0,
					  TAG_ANCHOR_TROOP = 1;
	
	/// <summary>
	/// OFFSET_BG and OFFSET_BGX pad the tree background beyond the farthest node. UI_TECH_X is
	/// added to the building X when working out the build-page scroll fraction. The FLAG values
	/// scale node frames and icons by data flag.
	/// </summary>
	private const float OFFSET_BG = 400,
						OFFSET_BGX = 600,
						UI_TECH_X = 926,
						FLAG2_SCALE_ICONB = 1.1f,
						FLAG3_SCALE_ICON = 0.9f,
						FLAG3_SCALE_ICONB = 0.9f,
						FLAG4_SCALE = 0.6f,
						L_LV_LABEL_SCALE_Y = 0.006f,
						S_LV_LABEL_SCALE_Y = -0.001f;
	
	public UILabel Lbl_Title;
	public UIButton Btn_Back;
	public UIButtonScale Btn_Back_Scale;
	public UIButtonOffset Btn_Back_Offset;
	public UIButtonSound Btn_Back_Sound;
	public UIButtonDelegate Btn_Back_Delegate;
	public UISprite Sprite_Back;
	public UILabel Lbl_Food;
	public UILabel Lbl_Stone;
	public UILabel Lbl_Money;
	public UIPanel Pnl_TopObj;
	public UIButton Btn_BuildAnchor;
	public UIButtonScale Btn_BuildAnchor_Scale;
	public UIButtonOffset Btn_BuildAnchor_Offset;
	public UIButtonSound Btn_BuildAnchor_Sound;
	public UIButtonDelegate Btn_BuildAnchor_Delegate;
	public UISprite Sprite_BuildAnchor;
	public UISprite Sprite_TroopAnchor_Now;
	public UILabel Lbl_BuildAnchor;
	public UIButton Btn_TroopAnchor;
	public UIButtonScale Btn_TroopAnchor_Scale;
	public UIButtonOffset Btn_TroopAnchor_Offset;
	public UIButtonSound Btn_TroopAnchor_Sound;
	public UIButtonDelegate Btn_TroopAnchor_Delegate;
	public UISprite Sprite_BuildAnchor_Now;
	public UISprite Sprite_TroopAnchor;
	public UILabel Lbl_TroopAnchor;
	public UITiledSprite SSprite_Line_R;
	public UITiledSprite SSprite_Line_T;
	public UISprite Sprite_Money;
	public UISprite Sprite_Stone;
	public UISprite Sprite_Food;
	public UISprite SSprite_Title;
	public UIPanel Pnl_LV;
	public UIDraggablePanel Pnl_LV_Draggable;
	public UIPanel Pnl_Tree;
	public UIDraggablePanel Pnl_Tree_Draggable;
	public UIButton Btn_Templat;
	public UIButtonScale Btn_Templat_Scale;
	public UIButtonOffset Btn_Templat_Offset;
	public UIButtonSound Btn_Templat_Sound;
	public UIButtonDelegate Btn_Templat_Delegate;
	public UISprite Sprite_Icon_Templat;
	public UISprite Sprite_IconB_Templat;
	public UISprite Sprite_IconC_Templat;
	public UISprite Sprite_Templet_NewMail;
	public UILabel Lbl_LV_Templat;
	public UILabel Lbl_FightUnit_Templat;
	public UISprite Sprite_LinePoint;
	public UISprite Sprite_Arrow;
	public UITiledSprite SSprite_TreeBG;
	public UIDragPanelContents SSprite_TreeBG_DragContent;
	public UISprite SSprite_BG;
	public UIButtonDelegate SSprite_BBG_Delegate;
	public UILabel Lbl_ResChgObj;
	public UISprite Sprite_ResChgObj;
	
	/// <summary>
	/// Holds the hidden template node's widgets. Every node in TechnologyList is an Instantiate
	/// copy of Template.Obj.
	/// </summary>
	private TechnologyObj             Template;
	/// <summary>
	/// One entry per node, in data-table order. Each entry's Delegate.Tag holds the data ID that
	/// the other methods use to look rows up again.
	/// </summary>
	private List<TechnologyObj>       TechnologyList;
	/// <summary>
	/// Filled once in CreatTechnologyLine. A point row with an arrow adds two entries with the same
	/// ID.
	/// </summary>
	private List<TechnologyLine>      LineList;
	
	/// <summary>
	/// Created by ShowFocusLightObject, which destroys any previous instance before making a new
	/// one, so at most one of each exists.
	/// </summary>
	private RenderLight               PageLightBuild,
									  PageLightTroop;
	
	/// <summary>
	/// Holds the largest Technology_X among building nodes (kinds 1 and 2), starting from 0.
	/// OnClick_Event_Anchor uses it to find where the building page starts.
	/// </summary>
	private float MinBuildTechX = 0;
	
	/// <summary>
	/// Level label positions, picked in RefreshTechTree by node size (flag 1, flag 2 or neither)
	/// and by whether the node is opened, greyed or unlockable.
	/// </summary>
	private Vector3  Lv_Pos_Small = new Vector3(11, 8, -3),
					 Lv_Pos_Small_Gray = new Vector3(13, 12, -3),
					 Lv_Pos_Small_Unlock = new Vector3(11, 8, -3),
					 Lv_Pos_big = new Vector3(11, -5, -3),
					 Lv_Pos_big_Gray = new Vector3(13, 1, -3),
					 Lv_Pos_big_Unlock = new Vector3(11, -5, -3),
					 Lv_Pos_Normal = new Vector3(10, 0, -3),
					 Lv_Pos_Normal_Gray = new Vector3(10, 6, -3),
					 Lv_Pos_Normal_Unlock = new Vector3(10, 0, -3);
	
	/// <summary>
	/// Multiplied into the node scale tweens in RefreshTechTree. At one, the opened tween stays at
	/// 1 and the available pulse runs from 0.9 to 1.05.
	/// </summary>
	private Vector2   OBJ_Scale = Vector2.one;
	
	
	
	/// <summary>
	/// The data ID chosen by CheckMove on the latest Open, or 0 when nothing qualified.
	/// </summary>
	private byte      _moveID = 0;
	
	/// <summary>
	/// Set in Open and cleared in WhenAnimationFinish, so node clicks during the open animation are
	/// ignored.
	/// </summary>
	private bool isLock = false;
	
	/// <summary>
	/// Init converts this in place to camera-local space. Init must therefore run only once, or the
	/// offset would be converted twice.
	/// </summary>
	private Vector3 Page_Light_Offset = new Vector3(-48, -6, -1);

	/// <summary>
	/// Write-only from outside. A non-zero value makes the next OPEN_FINISH show a screen for that
	/// troop, after which it goes back to 0.
	/// </summary>
	private byte      _TempTroopID = 0;
	/// <summary>
	/// Chooses which screen the pending troop ID shows: the achievement message when true, the
	/// level-up detail when false.
	/// </summary>
	private bool      _TempShowAchiveMessage = false;
	
	/// <summary>
	/// Last seen tree panel position, so Update syncs the level panel only on frames when the tree
	/// has moved.
	/// </summary>
	private Vector3 Pnl_Tree_Position = Vector3.zero;
	/// <summary>
	/// GreyIconColor dims locked icons, DefaultIconColor resets them each refresh, and
	/// TweenIconColor is the dark end of the available-node colour pulse.
	/// </summary>
	private static Color GreyIconColor = new Color(0.5f, 0.5f, 0.5f, 1f), DefaultIconColor = new Color(1f, 1f, 1f, 1f), TweenIconColor = new Color(0.6f, 0.6f, 0.6f, 1f);
	
	private void StartComponentLinks()
	{
	    // Passing true includes inactive children, so the hidden templates are found too.
	    MonoBehaviour[] components = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
	
	    for (int i = 0; i < components.Length; i++)
	    {
	        // Matching is by GameObject name. An object carrying several components (buttons,
	        // panels) sends each component to its own field by type test. Objects with a single
	        // case must carry only the one matching MonoBehaviour, because any other found after
	        // it would overwrite the field with null through the as cast.
	        switch (components[i].gameObject.name)
	        {
	            case "Lbl_Title":
	                Lbl_Title = components[i] as UILabel;
	                break;
	            case "Btn_Back":
	                if (components[i] is UIButton)
	                    Btn_Back = components[i] as UIButton;
	                else if (components[i] is UIButtonScale)
	                    Btn_Back_Scale = components[i] as UIButtonScale;
	                else if (components[i] is UIButtonOffset)
	                    Btn_Back_Offset = components[i] as UIButtonOffset;
	                else if (components[i] is UIButtonSound)
	                    Btn_Back_Sound = components[i] as UIButtonSound;
	                else if (components[i] is UIButtonDelegate)
	                    Btn_Back_Delegate = components[i] as UIButtonDelegate;
	                break;
	            case "Sprite_Back":
	                Sprite_Back = components[i] as UISprite;
	                break;
	            case "Lbl_Food":
	                Lbl_Food = components[i] as UILabel;
	                break;
	            case "Lbl_Stone":
	                Lbl_Stone = components[i] as UILabel;
	                break;
	            case "Lbl_Money":
	                Lbl_Money = components[i] as UILabel;
	                break;
	            case "Pnl_TopObj":
	                Pnl_TopObj = components[i] as UIPanel;
	                break;
	            case "Btn_BuildAnchor":
	                if (components[i] is UIButton)
	                    Btn_BuildAnchor = components[i] as UIButton;
	                else if (components[i] is UIButtonScale)
	                    Btn_BuildAnchor_Scale = components[i] as UIButtonScale;
	                else if (components[i] is UIButtonOffset)
	                    Btn_BuildAnchor_Offset = components[i] as UIButtonOffset;
	                else if (components[i] is UIButtonSound)
	                    Btn_BuildAnchor_Sound = components[i] as UIButtonSound;
	                else if (components[i] is UIButtonDelegate)
	                    Btn_BuildAnchor_Delegate = components[i] as UIButtonDelegate;
	                break;
	            case "Lbl_BuildAnchor":
	                Lbl_BuildAnchor = components[i] as UILabel;
	                break;
	            case "Sprite_BuildAnchor":
	                Sprite_BuildAnchor = components[i] as UISprite;
	                break;
	            case "Sprite_TroopAnchor_Now":
	                Sprite_TroopAnchor_Now = components[i] as UISprite;
	                break;
	            case "Btn_TroopAnchor":
	                if (components[i] is UIButton)
	                    Btn_TroopAnchor = components[i] as UIButton;
	                else if (components[i] is UIButtonScale)
	                    Btn_TroopAnchor_Scale = components[i] as UIButtonScale;
	                else if (components[i] is UIButtonOffset)
	                    Btn_TroopAnchor_Offset = components[i] as UIButtonOffset;
	                else if (components[i] is UIButtonSound)
	                    Btn_TroopAnchor_Sound = components[i] as UIButtonSound;
	                else if (components[i] is UIButtonDelegate)
	                    Btn_TroopAnchor_Delegate = components[i] as UIButtonDelegate;
	                break;
	            case "Lbl_TroopAnchor":
	                Lbl_TroopAnchor = components[i] as UILabel;
	                break;
	            case "Sprite_BuildAnchor_Now":
	                Sprite_BuildAnchor_Now = components[i] as UISprite;
	                break;
	            case "Sprite_TroopAnchor":
	                Sprite_TroopAnchor = components[i] as UISprite;
	                break;
	            case "SSprite_Line_R":
	                SSprite_Line_R = components[i] as UITiledSprite;
	                break;
	            case "SSprite_Line_T":
	                SSprite_Line_T = components[i] as UITiledSprite;
	                break;
	            case "Sprite_Money":
	                Sprite_Money = components[i] as UISprite;
	                break;
	            case "Sprite_Stone":
	                Sprite_Stone = components[i] as UISprite;
	                break;
	            case "Sprite_Food":
	                Sprite_Food = components[i] as UISprite;
	                break;
	            case "SSprite_Title":
	                SSprite_Title = components[i] as UISprite;
	                break;
	            case "Pnl_LV":
	                if (components[i] is UIPanel)
	                    Pnl_LV = components[i] as UIPanel;
	                else if (components[i] is UIDraggablePanel)
	                    Pnl_LV_Draggable = components[i] as UIDraggablePanel;
	                break;
	            case "Pnl_Tree":
	                if (components[i] is UIPanel)
	                    Pnl_Tree = components[i] as UIPanel;
	                else if (components[i] is UIDraggablePanel)
	                    Pnl_Tree_Draggable = components[i] as UIDraggablePanel;
	                break;
	            case "Btn_Templat":
	                if (components[i] is UIButton)
	                    Btn_Templat = components[i] as UIButton;
	                else if (components[i] is UIButtonScale)
	                    Btn_Templat_Scale = components[i] as UIButtonScale;
	                else if (components[i] is UIButtonOffset)
	                    Btn_Templat_Offset = components[i] as UIButtonOffset;
	                else if (components[i] is UIButtonSound)
	                    Btn_Templat_Sound = components[i] as UIButtonSound;
	                else if (components[i] is UIButtonDelegate)
	                    Btn_Templat_Delegate = components[i] as UIButtonDelegate;
	                break;
	            case NAME_ICON_TEMPLTE:
	                Sprite_Icon_Templat = components[i] as UISprite;
	                break;
	            case NAME_ICONB_TEMPLTE:
	                Sprite_IconB_Templat = components[i] as UISprite;
	                break;
	            case NAME_ICONC_TEMPLTE:
	                Sprite_IconC_Templat = components[i] as UISprite;
	                break;
	            case NAME_NEWMAIL_TEMPLTE:
	                Sprite_Templet_NewMail = components[i] as UISprite;
	                break;
	            case NAME_LV_TEMPLTE:
	                Lbl_LV_Templat = components[i] as UILabel;
	                break;
	            case NAME_FIGHTUNIT_TEMPLTE:
	                Lbl_FightUnit_Templat = components[i] as UILabel;
	                break;
	            case "Sprite_LinePoint":
	                Sprite_LinePoint = components[i] as UISprite;
	                break;
	            case "Sprite_Arrow":
	                Sprite_Arrow = components[i] as UISprite;
	                break;
	            case "SSprite_TreeBG":
	                if (components[i] is UITiledSprite)
	                    SSprite_TreeBG = components[i] as UITiledSprite;
	                else if (components[i] is UIDragPanelContents)
	                	SSprite_TreeBG_DragContent = components[i] as UIDragPanelContents;
	                break;
	            case "SSprite_BG":
	                SSprite_BG = components[i] as UISprite;
	                break;
	            // Only the UIButtonDelegate is kept from this object. Init hooks its press to the
	            // back action, so pressing the backdrop closes the screen.
	            case "SSprite_BBG":
	                if (components[i] is UIButtonDelegate)
	                    SSprite_BBG_Delegate = components[i] as UIButtonDelegate;
	                break;
	            case "Lbl_ResChgObj":
	                Lbl_ResChgObj = components[i] as UILabel;
	                break;
	            case "Sprite_ResChgObj":
	                Sprite_ResChgObj = components[i] as UISprite;
	                break;
	        }
	    }
	}
	
	/// <summary>
	/// StartComponentLinks must run first, because Init dereferences the linked fields right away.
	/// </summary>
	public void Awake()
	{
	    StartComponentLinks();
	    this.Init();
	}
	
	/// <summary>
	/// Set before the screen opens and read once in WhenAnimationFinish.
	/// </summary>
	public byte TempTroopID
	{
		set{ _TempTroopID = value; }
	}
	public bool TempShowAchiveMessage
	{
		get{ return _TempShowAchiveMessage; }
		set{ _TempShowAchiveMessage = value; }
	}
	public void Init()
	{
		Lbl_Title.text      = "科技樹";
		Lbl_BuildAnchor.text = "建築科技樹";
		Lbl_TroopAnchor.text = "兵種科技樹";
		
		// Records the template's widgets so CreatTechnology can clone Template.Obj and parent each
		// clone beside it.
		this.Template = new TechnologyObj();
		Template.Obj       = Btn_Templat_Delegate.gameObject;
		Template.Delegate      = Btn_Templat_Delegate;
		Template.Scale      = Btn_Templat_Scale;
		Template.Icon       = Sprite_Icon_Templat;
		Template.IconB      = Sprite_IconB_Templat;
		Template.IconC      = Sprite_IconC_Templat;
		Template.NewMail    = Sprite_Templet_NewMail;
		Template.Lv         = Lbl_LV_Templat;
		Template.FightUnit  = Lbl_FightUnit_Templat;
		
		// The templates are hidden so only the clones are shown. Each clone is switched on after
		// it is set up.
		Template.Obj.SetActive(false);
		Sprite_LinePoint.gameObject.SetActive(false);
		Sprite_Arrow.gameObject.SetActive(false);
		
		TechnologyList = new List<TechnologyObj>();
		LineList  = new List<TechnologyLine>();
		
		Btn_Back_Delegate.OnClick_Event  = OnClick_Event_Back;
		// Both anchors share one handler and are told apart by Tag.
		Btn_BuildAnchor_Delegate.OnClick_Event = OnClick_Event_Anchor;
		Btn_BuildAnchor_Delegate.Tag = TAG_ANCHOR_BUILD;
		Btn_TroopAnchor_Delegate.OnClick_Event  = OnClick_Event_Anchor;
		Btn_TroopAnchor_Delegate.Tag = TAG_ANCHOR_TROOP;
		SSprite_BBG_Delegate.OnPress_Event  = OnClick_Event_Back;
		
		// The screen starts with the tree at its troop area, so only the build anchor, which jumps
		// away from it, is visible.
		Btn_TroopAnchor.gameObject.SetActive(false);
		Btn_BuildAnchor.gameObject.SetActive(true);
		this._moveID         = 0;
		
		Page_Light_Offset  = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(Page_Light_Offset);
		
		// Lines are created before nodes. Both read static tables, so they are built once per
		// Awake, not per Open.
		CreatTechnologyLine();
		CreatTechnology();
	}
	
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		// Stops the main scene from dragging under this screen until Close releases it.
		Main.MainSceneManager.LockDrag = true;
		isLock = true;
		base.Open(AniPlayer);
		
		Main.BeginerManager.CleanBeginnerLight();
		
		this.UpdateRes();
		// Nodes must be refreshed before CheckMove so the highlight states match the save data it
		// reads.
		RefreshTechTree();
		
		Main.UIManager.ClearResChgObjList((byte)UI_NUM.UI_TECHNOLOGY, true);
		
		// A result of 0 leaves the tree where it was. Otherwise MoveByID switches page and scrolls
		// to the chosen node's area.
		_moveID = CheckMove();
		if ( _moveID != 0 )
		{
			MoveByID(_moveID);
		}
	}
	public override void  Close(UIButtonPlayAnimation AniPlayer){
		// While the game is restarting, the screen closes with the no-argument Close instead of
		// through the animation player.
		if(Main.GameStatus == EGameStatus.ReStartGame)
		{
			base.Close();
		}else{ 
			base.Close(AniPlayer);
		}
		Main.MainSceneManager.LockDrag = false;
	}
	
	public override void  WhenAnimationFinish(UIBase.UI_AnimationStatus status){
		base.WhenAnimationFinish(status);
		isLock = false;
		// If the loading screen does not take the callback and loading has already finished, the
		// beginner check runs at once. Otherwise it is left to the loading event.
		if(!Main.UIManager.UILoading.RegisterLoadingEvent(BeginerOpenCheck) && Main.UIManager.UILoading.IsLoadingFinish)
			BeginerOpenCheck();
		switch(status)
		{
			case UIBase.UI_AnimationStatus.OPEN_FINISH:
				// Runs only once per open request, because both temp fields are reset below
				// whichever screen is shown.
				if(_TempTroopID != 0)
				{
					if(_TempShowAchiveMessage)
					{
						// The troop ID is handed over through a static before the message screen
						// loads its education text.
						UI_AchievementMessage.Education_TroopId = _TempTroopID;
						if(!Main.UIManager.UILoading.RegisterLoadingEvent(ShowAchievementMessage) && Main.UIManager.UILoading.IsLoadingFinish)
							ShowAchievementMessage();
					}
					else
					{
						Main.UIManager.ShowGameUI((int)UI_NUM.UI_LVUP_DETAIL, false, false);
						Main.UIManager.UILvupDetail.SetTechnology(_TempTroopID);
					}
					_TempShowAchiveMessage = false;
					_TempTroopID = 0;
				}
				break;
		}
	}
	
	void ShowAchievementMessage()
	{
		Main.UIManager.ShowGameUI((int)UI_NUM.UI_ACHIEVEMENT_MESSAGE, true, false);
		Main.UIManager.UIAchievementMessage.LoadTroopEducationMessage();
	}
	
	private void BeginerOpenCheck()
	{
		Main.BeginerManager.UiOpenCheck((byte)UI_NUM.UI_TECHNOLOGY);
	}
	
	/// <summary>
	/// Both lights are placed at the troop anchor's position plus the converted offset. Any earlier
	/// lights are destroyed first so repeated calls do not stack them.
	/// </summary>
	private void ShowFocusLightObject()
	{
		if(PageLightBuild != null)
			PageLightBuild.Destroy();
		PageLightBuild = Main.RenderManager.ShowUILightObject(71, 0, Btn_BuildAnchor.gameObject, Btn_TroopAnchor.gameObject.transform.position + Page_Light_Offset, Btn_TroopAnchor.gameObject.transform.position + Page_Light_Offset);
		
		if(PageLightTroop != null)
			PageLightTroop.Destroy();
		PageLightTroop = Main.RenderManager.ShowUILightObject(71, 0, Btn_TroopAnchor.gameObject, Btn_TroopAnchor.gameObject.transform.position + Page_Light_Offset, Btn_TroopAnchor.gameObject.transform.position + Page_Light_Offset);
	}
	
	/// <summary>
	/// Drag amounts are 0..1 fractions of the scrollable area. They are chosen per data kind and
	/// army type. A troop type not listed keeps 0,0, the top-left of the troop page, and a building
	/// type not listed keeps the position set by the build page switch.
	/// </summary>
	private void MoveByID(byte ID)
	{
		DataInfo info = Main.TableManager.GetDataInfo(ID);
		
		float x = 0f, y = 0f;
		if(info.Kind == 0 || info.Kind == 9)
		{
			// Switching page passes a non-null e, so no click sound plays. Each case below then
			// overrides the page's own scroll.
			ChangeToTroopPage();
			if(info.Kind == 0)
			{
				switch(info.ArmyType)
				{
				case 1:
					x = 0.2f;
					y = 0f;
					break;
				case 2:
					x = 0.2f;
					y = 0.28f;
					break;
				case 3:
					x = 0f;
					y = 0.35f;
					break;
				case 4:
					x = 0.2f;
					y = 0.5f;
					break;
				case 5:
					x = 0.2f;
					y = 0.8f;
					break;
				case 6:
					x = 0f;
					y = 0f;
					break;
				case 7:
					x = 0f;
					y = 0.65f;
					break;
				}
			}
			else
			{
				// A kind 9 row with army type 30 keeps 0,0, the top-left of the troop page. Any
				// other kind 9 row goes to the bottom-left.
				if(info.ArmyType != 30)
				{
					x = 0f;
					y = 1f;
				}
			}
		}
		else if(info.Kind == 1 || info.Kind == 2)
		{
			ChangeToBuildPage();
			switch(info.ArmyType)
			{
			case 14:
			case 15:
			case 17:
			case 21:
			case 22:
			case 23:	//倉庫
				x = 1f;
				y = 0f;
				break;
			case 18:
			case 19:
				x = 1f;
				y = 0.2f;
				break;
			case 20:
				x = 1f;
				y = 0.3f;
				break;
			default:
				return;
			}
		}
		// Clamp01 keeps the fraction in range. With false as the last argument the call is passed
		// straight to SetDragAmount, as in the anchor switch.
		Pnl_Tree_Draggable.SetDragAmount(Mathf.Clamp01(x), Mathf.Clamp01(y), false);
	}

	public void Update()
	{
		// The level panel is a separate clipped panel. Copying the tree's X position and clip X
		// keeps the level labels scrolling sideways with the tree, while the level panel keeps its
		// own Y.
		if(Pnl_Tree_Position != Pnl_Tree.transform.localPosition)
		{
			Pnl_Tree_Position = Pnl_Tree.transform.localPosition;
			Pnl_LV.transform.localPosition = new Vector3(Pnl_Tree.transform.localPosition.x, Pnl_LV.transform.localPosition.y, Pnl_LV.transform.localPosition.z);
			Pnl_LV.clipRange = new Vector4(Pnl_Tree.clipRange.x, Pnl_LV.clipRange.y, Pnl_LV.clipRange.z, Pnl_LV.clipRange.w);
		}
		// Resource labels are rewritten every frame, so spending elsewhere shows up without an
		// explicit refresh call.
		UpdateRes();
	}
	
	public void UpdateRes()
	{
		// The this == null test uses Unity's overloaded equality, which treats a destroyed object
		// as null. Closed screens skip the work.
		if(this == null || !this.Opened) return;
		Lbl_Food.text       = Main.SaveData.Food.ToString();
		Lbl_Stone.text      = Main.SaveData.Stone.ToString();
		Lbl_Money.text      = Main.SaveData.Gold.ToString();
	}
	
	private void CreatTechnologyLine()
	{
		for(int i = 0; i < Main.TableManager.TechnologyPointTable.Length; i++)
		{
			// Each point-table row gives one line sprite. Its position and Z rotation come from
			// the row, while X scale comes from the row and Y and Z come from the template.
			Vector3 LinePos = new Vector3((float)Main.TableManager.TechnologyPointTable[i].PosX, (float)Main.TableManager.TechnologyPointTable[i].PosY);
			Vector3 LineRot = new Vector3(0f, 0f, (float)Main.TableManager.TechnologyPointTable[i].RotZ);
			Vector3 LineScl = new Vector3(Main.TableManager.TechnologyPointTable[i].ScaleX,Sprite_LinePoint.transform.localScale.y, Sprite_LinePoint.transform.localScale.z);
			
			GameObject  Temp;
			Temp = (GameObject)GameObject.Instantiate(Sprite_LinePoint.gameObject);
			Temp.name = string.Format(NAME_TECHNOLOGYPOINT, Main.TableManager.TechnologyPointTable[i].TechID);
			Temp.transform.parent  = Sprite_LinePoint.gameObject.transform.parent;
			Temp.transform.localPosition = LinePos;
			Temp.transform.localEulerAngles = LineRot;
			Temp.transform.localScale = LineScl;
			
			UISprite Sprite = Temp.GetComponent<UISprite>();
			Sprite.MakePixelPerfect();
			// Depth 0 puts the lines below widgets with higher depth.
			Sprite.depth = 0;
			Temp.SetActive(true);
			
			TechnologyLine Line = new TechnologyLine();
			Line.Sprite = Sprite;
			Line.ID = Main.TableManager.TechnologyPointTable[i].TechID;
			LineList.Add(Line);
			
			// An arrow is placed at the same position as its line but keeps the template's
			// rotation and scale. It is stored under the same TechID.
			if(Main.TableManager.TechnologyPointTable[i].HasArrow != 0)
			{
				Temp = (GameObject)GameObject.Instantiate(Sprite_Arrow.gameObject);
				Temp.name = string.Format(NAME_TECHNOLOGYARROW, Main.TableManager.TechnologyPointTable[i].TechID);
				Temp.transform.parent  = Sprite_Arrow.gameObject.transform.parent;
				Temp.transform.localPosition = LinePos;
				
				Sprite = Temp.GetComponent<UISprite>();
				Sprite.MakePixelPerfect();
				Temp.SetActive(true);
				
				Line = new TechnologyLine();
				Line.Sprite = Sprite;
				Line.ID = Main.TableManager.TechnologyPointTable[i].TechID;
				LineList.Add(Line);
			}
		}
	}
	
	private void CreatTechnology()
	{
		// Clearing the list does not destroy GameObjects already cloned, so this is only expected
		// to run once, from Init.
		TechnologyList.Clear();
		
		float MinX = 0f;
		float MinY = 0f;
		byte drogen = (byte)Main.SaveData.DrogenLv;
		for(int i = 0; i < Main.TableManager.DataTable.Length; i++)
		{
			// Only kinds 0, 1 and 2 become nodes. Kind 0 rows go on the troop page and kinds 1 and
			// 2 on the building page.
			if(Main.TableManager.DataTable[i].Kind != 0 && 
			   Main.TableManager.DataTable[i].Kind != 1 && 
			   Main.TableManager.DataTable[i].Kind != 2)
			{
				continue;
			}
			if(Main.TableManager.DataTable[i].Kind == 9)
			{
				continue;
			}
			if( Main.TableManager.DataTable[i].ArmyType == 8 
				|| Main.TableManager.DataTable[i].ArmyType == 11
				|| Main.TableManager.DataTable[i].ArmyType == 12
				|| Main.TableManager.DataTable[i].ArmyType == 13
				) continue; //圍欄、箭塔、寨牆、轅門不加入科技樹
			
			TechnologyObj Temp_TechObj = new TechnologyObj();
			GameObject TempGobj = (GameObject)GameObject.Instantiate(Template.Obj);
			// Names use the list count before the add, so nodes are numbered 0, 1, 2 and so on in
			// the order they are accepted, not by table index.
			TempGobj.name = string.Format(NAME_TECHNOLOGYOBJECT, TechnologyList.Count);
			TempGobj.transform.parent = Template.Obj.transform.parent;
			TempGobj.transform.localScale = Vector3.one;
			// Z of -2 places nodes in front of the lines, which keep the template's Z.
			TempGobj.transform.localPosition = new Vector3(Main.TableManager.DataTable[i].Technology_X, Main.TableManager.DataTable[i].Technology_Y, -2);
			
			if(Main.TableManager.DataTable[i].Kind == 1 || Main.TableManager.DataTable[i].Kind == 2)
			{
				if(Main.TableManager.DataTable[i].Technology_X > MinBuildTechX)
					MinBuildTechX = Main.TableManager.DataTable[i].Technology_X;
			}
			// MinY tracks the most negative Y and MinX the largest X, both starting from 0. They
			// size the background below.
			if(Main.TableManager.DataTable[i].Technology_Y < MinY)
				MinY = Main.TableManager.DataTable[i].Technology_Y;
			if(Main.TableManager.DataTable[i].Technology_X > MinX)
				MinX = Main.TableManager.DataTable[i].Technology_X;
			
			Temp_TechObj.Obj            = TempGobj;
            Temp_TechObj.Delegate       = TempGobj.GetComponent<UIButtonDelegate>();
            Temp_TechObj.Scale          = TempGobj.GetComponent<UIButtonScale>();
            // Each clone's children still carry the template names, so they are found by those
            // names and then renamed with the node index.
            Transform ch                = TempGobj.transform.FindChild(NAME_ICON_TEMPLTE);
            ch.gameObject.name          = string.Format(NAME_ICON, TechnologyList.Count);
            Temp_TechObj.Icon           = ch.gameObject.GetComponent<UISprite>();
            Transform chB               = TempGobj.transform.FindChild(NAME_ICONB_TEMPLTE);
            chB.gameObject.name         = string.Format(NAME_ICONB, TechnologyList.Count);
            Temp_TechObj.IconB          = chB.gameObject.GetComponent<UISprite>();
            Transform chC               = TempGobj.transform.FindChild(NAME_ICONC_TEMPLTE);
            chC.gameObject.name         = string.Format(NAME_ICONC, TechnologyList.Count);
            Temp_TechObj.IconC          = chC.gameObject.GetComponent<UISprite>();
			Transform chN               = TempGobj.transform.FindChild(NAME_NEWMAIL_TEMPLTE);
            chN.gameObject.name         = string.Format(NAME_NEWMAIL, TechnologyList.Count);
            Temp_TechObj.NewMail        = chN.gameObject.GetComponent<UISprite>();
            Transform Lbl_ch            = TempGobj.transform.FindChild(NAME_LV_TEMPLTE);
            Lbl_ch.gameObject.name      = string.Format(NAME_LV, TechnologyList.Count);
            Temp_TechObj.Lv             = Lbl_ch.gameObject.GetComponent<UILabel>();
			Transform Lbl_Fch            = TempGobj.transform.FindChild(NAME_FIGHTUNIT_TEMPLTE);
            Lbl_Fch.gameObject.name      = string.Format(NAME_FIGHTUNIT, TechnologyList.Count);
            Temp_TechObj.FightUnit       = Lbl_Fch.gameObject.GetComponent<UILabel>();
			
			// The level label shows the fort level the node needs.
			Temp_TechObj.Lv.text = string.Format("{0}", Main.TableManager.DataTable[i].Technology_NeedFortLevel);
			
			// Seven specific IDs get a category caption. Every other node keeps the template
			// label's text.
			switch(Main.TableManager.DataTable[i].ID)
			{
			case 2:  Temp_TechObj.FightUnit.text = string.Format("劍兵類", Main.TableManager.DataTable[i].ID);  break;
			case 7:  Temp_TechObj.FightUnit.text = string.Format("槍兵類", Main.TableManager.DataTable[i].ID);  break;
			case 12:  Temp_TechObj.FightUnit.text = string.Format("騎兵類", Main.TableManager.DataTable[i].ID);  break;
			case 17:  Temp_TechObj.FightUnit.text = string.Format("弓箭兵類", Main.TableManager.DataTable[i].ID);  break;
			case 22:  Temp_TechObj.FightUnit.text = string.Format("魔法師類", Main.TableManager.DataTable[i].ID);  break;
			case 27:  Temp_TechObj.FightUnit.text = string.Format("工作兵類", Main.TableManager.DataTable[i].ID);  break;
			case 32:  Temp_TechObj.FightUnit.text = string.Format("炸彈兵類", Main.TableManager.DataTable[i].ID);  break;
			}
			
			GlobalFunction.SetupSprite(Temp_TechObj.Icon, Main.TableManager.DataTable[i].ID, GlobalFunction.GetUnitPicName);
			Temp_TechObj.Icon.MakePixelPerfect();
			
			GlobalFunction.SetSprite(Temp_TechObj.IconB, "ICON_031", string.Empty);
			Temp_TechObj.IconB.MakePixelPerfect();
			
			// Flag 3 shows a type badge in IconC at 0.6 of its native size. Without the flag,
			// IconC is hidden, but its Z is still used to place Icon below.
			if(Main.TableManager.DataTable[i].GetFlags(3))
			{
				string ArmyTypePicName = GlobalFunction.GetUnit_Army_TYPE_PicName(Main.TableManager.DataTable[i].Kind, Main.TableManager.DataTable[i].ArmyType); 
				GlobalFunction.SetSprite(Temp_TechObj.IconC, ArmyTypePicName, string.Empty);
				Temp_TechObj.IconC.MakePixelPerfect();
				Temp_TechObj.IconC.transform.localScale = Temp_TechObj.IconC.transform.localScale * FLAG4_SCALE;
			}
			else
				Temp_TechObj.IconC.gameObject.SetActive(false);
			
			Temp_TechObj.IconB.pivot = UIWidget.Pivot.Center;
			Temp_TechObj.Icon.pivot = UIWidget.Pivot.Center;
			Temp_TechObj.IconB.MakePixelPerfect();
			Temp_TechObj.Icon.MakePixelPerfect();
			// The icon is centred on its frame by copying the frame's X and Y and taking IconC's
			// Z.
			Temp_TechObj.Icon.transform.position = new Vector3(Temp_TechObj.IconB.transform.position.x, Temp_TechObj.IconB.transform.position.y, Temp_TechObj.IconC.transform.position.z);
			if(Main.TableManager.DataTable[i].GetFlags(1))
			{//是大的，換大的科技框
				Temp_TechObj.IconB.transform.localScale = Temp_TechObj.IconB.transform.localScale * FLAG2_SCALE_ICONB;
				Temp_TechObj.Icon.transform.position = new Vector3(Temp_TechObj.IconB.transform.position.x, Temp_TechObj.IconB.transform.position.y, Temp_TechObj.IconC.transform.position.z);
			}
			else if(Main.TableManager.DataTable[i].GetFlags(2))
			{//是特殊兵種，換小的科技框
				Temp_TechObj.IconB.transform.localScale = Temp_TechObj.IconB.transform.localScale * FLAG3_SCALE_ICONB;
				Temp_TechObj.Icon.transform.localScale = Temp_TechObj.Icon.transform.localScale * FLAG3_SCALE_ICON;
			}
			
			GlobalFunction.SetSprite(Temp_TechObj.NewMail, GLOBALCONST.EQUIPMENT_REDLBL_BG, string.Empty);
			
			Temp_TechObj.Obj.SetActive(true);
			// The tag ties the button back to its table row. GetTechGObj, RefreshTechTree,
			// CheckMove and OnClick_Event all find the row through it.
			Temp_TechObj.Delegate.Tag = Main.TableManager.DataTable[i].ID;
			Temp_TechObj.Delegate.OnClick_Event = OnClick_Event;
			
			TechnologyList.Add(Temp_TechObj);
		}
		
		// For example, a largest X of 1800 and a lowest Y of -900 give a background of 2400 by
		// 1300. The scroll range and the anchor fraction both depend on this.
		SSprite_TreeBG.transform.localScale = new Vector3(Mathf.Abs(MinX) + OFFSET_BGX, Mathf.Abs(MinY) + OFFSET_BG, SSprite_TreeBG.transform.localScale.z);
	}
	
	/// <summary>
	/// Linear search by data ID. It returns the first matching node's GameObject, or null when no
	/// node has that ID.
	/// </summary>
	public GameObject GetTechGObj(int ID)
	{
		for(int i = 0; i < TechnologyList.Count; i++)
		{
			TechnologyObj obj = TechnologyList[i];
			// Delegate is a reference stored in the struct copy, so reading Tag through obj sees
			// the live component.
			if(obj.Delegate.Tag == ID)
			{
				return TechnologyList[i].Obj;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Recomputes every node's look from save data. Each pass first resets the icon colour, shows
	/// the icon and hides the badge, so nothing from an earlier refresh carries over.
	/// </summary>
	public void RefreshTechTree()
	{
		byte drogen = Main.SaveData.DrogenLv;
		for(int a = 0; a < TechnologyList.Count; a++)
		{
			// Tags hold byte-range data IDs. A lookup that returns ID 0 is treated as no row, and
			// the node is left as it is.
			DataInfo info = Main.TableManager.GetDataInfo(GlobalFunction.Int_To_Byte(TechnologyList[a].Delegate.Tag));
			if(info.ID == 0)continue;
			RDBFlagTmpType RDFT;
			TechnologyList[a].Icon.color = DefaultIconColor;
			TechnologyList[a].Icon.gameObject.SetActive(true);
			GlobalFunction.SetActiveCarefully(TechnologyList[a].NewMail.cachedGameObject, false);
			// Opened nodes get the ICON_A frame and tweens whose start and end are equal, which
			// holds them steady at full colour and scale. Their badge shows while the education
			// flag's status is 0, 1 or 2.
			if(Main.SaveData.IsTechTreeOpend(info.ID) == true)
			{
				// Scale is a component reference, so setting it through the list works. Assigning
				// a whole field of the struct through the indexer would not compile.
				TechnologyList[a].Scale.enabled = true;
				GlobalFunction.SetSprite(TechnologyList[a].IconB, "ICON_A", string.Empty);
				GlobalFunction.SetTweenColor(TechnologyList[a].IconB.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseIn, 0f, DefaultIconColor, DefaultIconColor);
				GlobalFunction.SetTweenScale(TechnologyList[a].Obj.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseIn, 1f, new Vector3(OBJ_Scale.x * 1f, OBJ_Scale.y * 1f, 1f), new Vector3(OBJ_Scale.x * 1f, OBJ_Scale.y * 1f, 1f));
				if(GlobalFunction.CheckTechEducation(info.ID))
				{
					RDFT = Main.SaveData.FlagS.GetFlagT_Info(GlobalFunction.GetTechEducationFlag(info.ID));
					switch(RDFT.EvntStatus)
					{
					case 0:
					case 1:
					case 2:
						GlobalFunction.SetActiveCarefully(TechnologyList[a].NewMail.cachedGameObject, true);
						break;
					}
				}
			}
			else
			{
				TechnologyList[a].Scale.enabled = false;
				// For example, at fort level 5 a node with Techshow 3 and NeedFortLevel 6 is not
				// hidden but fails the next test, so it gets ICON_031 and a grey icon. At level 2
				// the icon would be hidden.
				if(drogen < info.Techshow)
				{
					GlobalFunction.SetSprite(TechnologyList[a].IconB, "ICON_031", string.Empty);
					TechnologyList[a].Icon.gameObject.SetActive(false);
				}
				else if((drogen < info.Technology_NeedFortLevel) ||
				   (Main.SaveData.IsTechTreeOpend(info.Technology_NeedNo)==false) )
				{//等級未達成 或 前置科技未達成
					GlobalFunction.SetSprite(TechnologyList[a].IconB, "ICON_031", string.Empty);
					TechnologyList[a].Icon.color = GreyIconColor;
				}
				else
				{
					// Available nodes pulse between 0.9 and 1.05 scale and between TweenIconColor
					// and full colour. Their badge shows only at status 1.
					GlobalFunction.SetSprite(TechnologyList[a].IconB, "ICON_032", string.Empty);
					GlobalFunction.SetTweenScale(TechnologyList[a].Obj.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseIn, 0.8f, new Vector3(OBJ_Scale.x * 0.9f, OBJ_Scale.y * 0.9f, 1f), new Vector3(OBJ_Scale.x * 1.05f, OBJ_Scale.y * 1.05f, 1f));
					GlobalFunction.SetTweenColor(TechnologyList[a].IconB.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseIn, 0f, TweenIconColor, DefaultIconColor);
					if(GlobalFunction.CheckNeedTechEducation(info.ID))
					{
						RDFT = Main.SaveData.FlagS.GetFlagT_Info(GlobalFunction.GetTechEducationFlag(info.ID));
						switch(RDFT.EvntStatus)
						{
						case 1:	
							GlobalFunction.SetActiveCarefully(TechnologyList[a].NewMail.cachedGameObject, true);
							break;
						}
					}
				}
			}
			// The frames are set back to native size here, so the flag multipliers below apply
			// once per refresh instead of stacking across refreshes.
			TechnologyList[a].IconB.MakePixelPerfect();
			TechnologyList[a].Icon.MakePixelPerfect();
			if(info.GetFlags(1))
			{//是大的，換大的科技框
				TechnologyList[a].IconB.transform.localScale = TechnologyList[a].IconB.transform.localScale * FLAG2_SCALE_ICONB;
				if(Main.SaveData.IsTechTreeOpend(info.ID) == true)
					TechnologyList[a].Lv.transform.localPosition = Lv_Pos_big;
				else
				{
					if(drogen < info.Techshow)
						TechnologyList[a].Lv.transform.localPosition = Lv_Pos_big_Gray;
					else if((drogen < info.Technology_NeedFortLevel) ||
				   	    (Main.SaveData.IsTechTreeOpend(info.Technology_NeedNo)==false) )
					{//等級未達成 或 前置科技未達成
						TechnologyList[a].Lv.transform.localPosition = Lv_Pos_big_Gray;
					}
					else
					{
						TechnologyList[a].Lv.transform.localPosition = Lv_Pos_big_Unlock;
					}
				}
			}
			else if(info.GetFlags(2))
			{//是特殊兵種，換小的科技框
				TechnologyList[a].IconB.transform.localScale = TechnologyList[a].IconB.transform.localScale * FLAG3_SCALE_ICONB;
				TechnologyList[a].Icon.transform.localScale = TechnologyList[a].Icon.transform.localScale * FLAG3_SCALE_ICON;
				if(Main.SaveData.IsTechTreeOpend(info.ID) == true)
					TechnologyList[a].Lv.transform.localPosition = Lv_Pos_Small;
				else
				{
					if(drogen < info.Techshow)
						TechnologyList[a].Lv.transform.localPosition = Lv_Pos_Small_Gray;
					else if((drogen < info.Technology_NeedFortLevel) ||
				   	    (Main.SaveData.IsTechTreeOpend(info.Technology_NeedNo) == false) )
					{//等級未達成 或 前置科技未達成
						TechnologyList[a].Lv.transform.localPosition = Lv_Pos_Small_Gray;
					}
					else
					{
						TechnologyList[a].Lv.transform.localPosition = Lv_Pos_Small_Unlock;
					}
				}
			}
			else
			{
				if(Main.SaveData.IsTechTreeOpend(info.ID) == true)
					TechnologyList[a].Lv.transform.localPosition = Lv_Pos_Normal;
				else
				{
					if(drogen < info.Techshow)
						TechnologyList[a].Lv.transform.localPosition = Lv_Pos_Normal_Gray;
					else if((drogen < info.Technology_NeedFortLevel) ||
				   	    (Main.SaveData.IsTechTreeOpend(info.Technology_NeedNo) == false) )
					{//等級未達成 或 前置科技未達成
						TechnologyList[a].Lv.transform.localPosition = Lv_Pos_Normal_Gray;
					}
					else
					{
						TechnologyList[a].Lv.transform.localPosition = Lv_Pos_Normal_Unlock;
					}
				}
			}
			// OBJ_Scale is the base node scale set in CreatTechnology, and the tweens use it on the
			// next refresh.
			OBJ_Scale = Vector2.one;
		}
	}
	
	/// <summary>
	/// Scans from the last node to the first. It keeps the node that is not yet opened, meets the
	/// fort level, has its prerequisite opened and whose stone cost the save can pay, with the
	/// lowest NeedFortLevel. Because the test is &lt;=, a tie goes to the node earlier in the list.
	/// </summary>
	private byte CheckMove()
	{
		byte ID = 0;
		byte drogen = Main.SaveData.DrogenLv;
		for(int a = TechnologyList.Count-1; a >= 0; a--)
		{
			DataInfo info = Main.TableManager.GetDataInfo(GlobalFunction.Int_To_Byte(TechnologyList[a].Delegate.Tag));
			if(info.ID == 0)continue;
			int NeedStone = info.Technology_NeedStone;
			ushort value;
			// During the earthquake event the stone cost is discounted and rounded up. For
			// example, 150 at 0.33 gives 49.5, which becomes 50.
			if(GlobalFunction.CheckHaveEvent(EVENT.EARTHQUAKE, out value))
			{
				NeedStone = (int)System.Math.Ceiling(NeedStone * Main.Event_Info[EVENT.EARTHQUAKE].Discount[value]);
			}
			if( (Main.SaveData.IsTechTreeOpend(info.ID) == false) && 
				(drogen >= info.Technology_NeedFortLevel) && 
				(Main.SaveData.IsTechTreeOpend(info.Technology_NeedNo) == true) && 
				(Main.SaveData.Stone >= NeedStone) )
			{
				if(ID == 0)ID = info.ID;
				else if(info.Technology_NeedFortLevel <= Main.TableManager.GetDataInfo(ID).Technology_NeedFortLevel )
					ID = info.ID;
			}
		}
		// While beginner step 47 is active, no auto-scroll target is returned.
		if(Main.BeginerManager.BeginerCheck(47))
		{//主城照明完畢
			ID = 0;//第一次戰鬥，所有動作都要關閉
		}
		return ID;
	}

	private void OnClick_Event_Back(object Sender, object e) //返回
	{
		Main.UIManager.CloseGameUI((byte)UI_NUM.UI_TECHNOLOGY);
		
		// Leaving the screen ends any of these beginner steps still pending. Step 14 is only run
		// when step 99 is also pending.
		if(Main.BeginerManager.BeginerCheck(37))Main.BeginerManager.BeginerFinish(37);
		if(Main.BeginerManager.BeginerCheck(43))Main.BeginerManager.BeginerFinish(43);
		if(Main.BeginerManager.BeginerCheck(47))Main.BeginerManager.BeginerFinish(47);
		if(Main.BeginerManager.BeginerCheck(99))
			if(Main.BeginerManager.BeginerCheck(14))
				Main.BeginerManager.BeginerDo(14);
		
		Main.UIManager.ClearResChgObjList((byte)UI_NUM.UI_TECHNOLOGY, false);
		
		GlobalFunction.RefreshMenulistNewMail();
	}
	
	/// <summary>
	/// Both page switches pass a non-null e, so they skip the click sound and the beginner step
	/// that a real tap triggers.
	/// </summary>
	public void ChangeToTroopPage()
	{
		OnClick_Event_Anchor(Btn_TroopAnchor_Delegate, false);
	}
	
	public void ChangeToBuildPage()
	{
		OnClick_Event_Anchor(Btn_BuildAnchor_Delegate, false);
	}

	private void OnClick_Event_Anchor(object Sender, object e) //Touch錨點按鈕
	{
		if(Sender == null) return;
		UIButtonDelegate TempBtnSender = Sender as UIButtonDelegate;
		if(TempBtnSender == null) return;
		// A null e marks a real tap. Calls from ChangeToTroopPage or ChangeToBuildPage pass false
		// and stay silent.
		if(e == null)
		{
			Main.SoundManager.PlaySound((ushort)SOUND.CLICK_POSITIVE);
			
			if(Main.BeginerManager.BeginerCheck(47))Main.BeginerManager.BeginerFinish(47); 
		}
		// Gives the building page's start as a fraction of the background width. For example, a
		// building X of 500 with a background of 2000 gives (500 + 926) / 2000 = 0.713.
		float Position = (Mathf.Abs(MinBuildTechX) + UI_TECH_X) / SSprite_TreeBG.transform.localScale.x;
		if(TempBtnSender.Tag == TAG_ANCHOR_BUILD)
		{
			Pnl_Tree_Draggable.SetDragAmount(Position, 0, false);
			// The tapped anchor hides and the other one appears, so the visible button always
			// leads to the page not currently shown.
			Btn_BuildAnchor.gameObject.SetActive(false);
			Btn_TroopAnchor.gameObject.SetActive(true);
		}
		else
		{
			Pnl_Tree_Draggable.SetDragAmount(0, 0, false);
			Btn_TroopAnchor.gameObject.SetActive(false);
			Btn_BuildAnchor.gameObject.SetActive(true);
		}
	}

	private void OnClick_Event(object Sender, object e) //讀功能選項
	{
		// Blocks node clicks until the open animation has finished.
		if(isLock)
			return;
		if(Sender == null) return;
		UIButtonDelegate Temp = Sender as UIButtonDelegate;
		if(Temp == null) 
		{
			return;
		}
		DataInfo info = Main.TableManager.GetDataInfo(GlobalFunction.Int_To_Byte(Temp.Tag));
		if(info.ID == 0) return;
		// Nodes still hidden by Techshow only show a lock message box and do not open the detail
		// screen.
		if(Main.SaveData.DrogenLv < info.Techshow)
		{
			GlobalFunction.MessageBox(CONSTSTRING.UI_LVUP_TECH_TITLE, CONSTSTRING.UI_LVUP_TECH_ERROR_LOCK, null, (ushort)0);
			return;
		}
		// Only one of the two beginner steps is finished per click, and 12 is checked first.
		if(Main.BeginerManager.BeginerCheck(12))
		{	//開啟新兵種科技樹時
			Main.BeginerManager.BeginerFinish(12);
		}
		else if(Main.BeginerManager.BeginerCheck(43))
		{
			Main.BeginerManager.BeginerFinish(43);
		}
		
		if(Main.UIManager.UIBeginer != null && Main.UIManager.UIBeginer.Opened)
		{
			if(!Main.BeginerManager.BeginerCheck(12))Main.BeginerManager.BeginerFinish(0);
			if(!Main.BeginerManager.BeginerCheck(43))Main.BeginerManager.BeginerFinish(0);
		}
		Main.UIManager.ShowGameUI((int)UI_NUM.UI_LVUP_DETAIL, false, false);
		// The tag is the data ID, which the detail screen uses to show that node's technology.
		Main.UIManager.UILvupDetail.SetTechnology(Temp.Tag);
	}
	
	/// <summary>
	/// A value type holding references to one node's widgets. Copies share the same components, so
	/// changing a widget through any copy affects the node on screen.
	/// </summary>
	private struct TechnologyObj
	{
		public GameObject Obj;
		public UIButtonDelegate Delegate;
		public UIButtonScale    Scale;
		public UISprite  Icon;
		public UISprite  IconB;
		public UISprite  IconC;
		public UISprite  NewMail;
		public UILabel   Lv;
		public UILabel   FightUnit;
	}

	
	/// <summary>
	/// One line or arrow sprite with the TechID of the point-table row it came from.
	/// </summary>
	private struct TechnologyLine
	{
		public UISprite Sprite;
		public byte ID;
	}
}
