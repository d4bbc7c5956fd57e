/*
 * Drives a merge screen: it shows a base item, up to six material slots, a resource cost and the
 * resulting item, and sends the merge request once the player confirms. Awake first binds every
 * widget field by child GameObject name, then Init wires click handlers, builds the pulsing hint
 * on the sixth slot and wraps the existing debris grid cells. Open picks the starting view from
 * the inventory screen's click type and routes to LoadMergeItem_OpenUI or LoadSourceItem. Those
 * methods, and LoadMergeItem, call SetupBaseItem before SetupMergeMaterial, which reads the base
 * icon's Tag2 to compute bCanMerge. MergeDataIdx, CurSeltDebrisID, bCanMerge and bNeedMergeRes are
 * the shared state that the merge buttons check. A separate debris picker lists owned debris in a
 * draggable grid of __Cell wrappers, and a cell click feeds the choice back through LoadMergeItem.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// A UIBase screen whose widget fields are public but are reassigned from the hierarchy by
/// StartComponentLinks in Awake. A value set in the inspector is replaced whenever a child with the
/// matching name exists.
/// </summary>
public class UI_Merge:UIBase 
{
    #region UI variables
    public UILabel Lbl_Title;
    public UISprite SSprite_Title;
    public UISprite SSprite_BBG;
    /// <summary>
    /// Shares the GameObject name SSprite_BBG with the sprite above, and StartComponentLinks tells
    /// the two apart by type. Init routes its click to closing the whole screen, the same as the
    /// back button.
    /// </summary>
    public UIButtonDelegate SSprite_BBG_Delegate;
    public UIButton BackButton;
    public UIButtonDelegate BackButtonDelegate;
	public UISlicedSprite BackButtonBG;

    public UIPanel Pnl_Window;
    public UILabel Lbl_BI_Name;
    public UILabel Lbl_BI_Desr;
    public UILabel Lbl_BI_PlusAT1;
    public UILabel Lbl_BI_PlusAT2;
    public UISprite Sprite_BI_PlusArrow1;
    public UISprite Sprite_BI_PlusArrow2;
    public UISprite  Sprite_BI_PlusAT1;
    public UISprite  Sprite_BI_PlusAT2;
    public UISprite  Sprite_BI_PlusAT3;
    public UISprite  Sprite_BI_PlusAT4;
    public UISprite Sprite_BI_Icon;
    /// <summary>
    /// Tag holds the base item ID, and Tag2 is 1 when at least one is owned and 0 otherwise, both
    /// set in SetupBaseItem. SetupMergeMaterial reads this Tag2 when it decides bCanMerge.
    /// </summary>
    public UIButtonDelegate Sprite_BI_IconDelegate;
    public UISprite Sprite_BI_IconBG;
    public UISprite Sprite_BI_IconBGCenter;
    public UISprite Sprite_BI_Star1;
    public UISprite Sprite_BI_Star2;
    public UISprite Sprite_BI_Star3;
    public UILabel Lbl_BI_Number;
    public UISprite Sprite_BI_BG;

    public  UILabel Lbl_RI_Name;
    public  UILabel Lbl_RI_Desr;
    public  UILabel Lbl_RI_PlusAT1;
    public  UILabel Lbl_RI_PlusAT2;
    public  UISprite Sprite_RI_PlusArrow1;
    public  UISprite Sprite_RI_PlusArrow2;
    public  UISprite  Sprite_RI_PlusAT1;
    public  UISprite  Sprite_RI_PlusAT2;
    public  UISprite  Sprite_RI_PlusAT3;
    public  UISprite  Sprite_RI_PlusAT4;
    public  UISprite Sprite_RI_Icon;
    /// <summary>
    /// Init sets Tag2 to 2 on this delegate, which is the value OnMaterialItemClick uses to open
    /// the merge view for the result item. SetupMergeMaterial sets Tag to the result item ID.
    /// </summary>
    public  UIButtonDelegate Sprite_RI_IconDelegate;
    public  UISprite Sprite_RI_IconBG;
    public  UISprite Sprite_RI_IconBGCenter;
    public  UISprite Sprite_RI_Star1;
    public  UISprite Sprite_RI_Star2;
    public  UISprite Sprite_RI_Star3;
    public  UILabel Lbl_RI_Number;
    public  UISprite Sprite_RI_BG;


    public UILabel Lbl_MI1_Name;
    public UISprite Sprite_MI1_PlusAT1;
    public UISprite Sprite_MI1_PlusAT2;
    public UISprite Sprite_MI1_Icon;
    /// <summary>
    /// Tag gets the material ID and Tag2 gets 1 or 0 for enough or not enough. Because Tag2 is
    /// never 2 here, a click sends the ID to LoadSourceItem.
    /// </summary>
    public UIButtonDelegate Sprite_MI1_IconDelegate;
    public UISprite Sprite_MI1_IconBG;
    public UISprite Sprite_MI1_IconBGCenter;
    public UISprite Sprite_MI1_Star1;
    public UISprite Sprite_MI1_Star2;
    public UISprite Sprite_MI1_Star3;
    public UILabel Lbl_MI1_Number;

    public UILabel Lbl_MI2_Name;
    public UISprite Sprite_MI2_PlusAT1;
    public UISprite Sprite_MI2_PlusAT2;
    public UISprite Sprite_MI2_Icon;
    public UIButtonDelegate Sprite_MI2_IconDelegate;
    public UISprite Sprite_MI2_IconBG;
    public UISprite Sprite_MI2_IconBGCenter;
    public UISprite Sprite_MI2_Star1;
    public UISprite Sprite_MI2_Star2;
    public UISprite Sprite_MI2_Star3;
    public UILabel Lbl_MI2_Number;

    public UILabel Lbl_MI3_Name;
    public UISprite Sprite_MI3_PlusAT1;
    public UISprite Sprite_MI3_PlusAT2;
    public UISprite Sprite_MI3_Icon;
    public UIButtonDelegate Sprite_MI3_IconDelegate;
    public UISprite Sprite_MI3_IconBG;
    public UISprite Sprite_MI3_IconBGCenter;
    public UISprite Sprite_MI3_Star1;
    public UISprite Sprite_MI3_Star2;
    public UISprite Sprite_MI3_Star3;
    public UILabel Lbl_MI3_Number;

    public UILabel Lbl_MI4_Name;
    public UISprite Sprite_MI4_PlusAT1;
    public UISprite Sprite_MI4_PlusAT2;
    public UISprite Sprite_MI4_Icon;
    public UIButtonDelegate Sprite_MI4_IconDelegate;
    public UISprite Sprite_MI4_IconBG;
    public UISprite Sprite_MI4_IconBGCenter;
    public UISprite Sprite_MI4_Star1;
    public UISprite Sprite_MI4_Star2;
    public UISprite Sprite_MI4_Star3;
    public UILabel Lbl_MI4_Number;


    /// <summary>
    /// The fifth slot has no stars and no click delegate. SetupMergeMaterial gives it a debris
    /// frame when its item ID lies in 200–299, and tints its icon and count itself.
    /// </summary>
    public UILabel Lbl_MI5_Name;
    public UISprite Sprite_MI5_PlusAT1;
    public UISprite Sprite_MI5_PlusAT2;
    public UISprite Sprite_MI5_Icon;
    public UISprite Sprite_MI5_IconBG;
    public UISprite Sprite_MI5_IconBG2;
    public UILabel Lbl_MI5_Number;


    /// <summary>
    /// The sixth slot shows the debris (StuffID6) of the chosen recipe. When no debris is chosen
    /// yet, it shows a pulsing plus made from Lbl_MI6_Plus and Sprite_MI6_IconBG instead.
    /// </summary>
    public UILabel Lbl_MI6_Name;
    public UISprite Sprite_MI6_PlusAT1;
    public UISprite Sprite_MI6_PlusAT2;
    public UISprite Sprite_MI6_Icon;
    public UISprite Sprite_MI6_IconBG;
    public UISprite Sprite_MI6_IconBG2;
    public UILabel Lbl_MI6_Plus;
    public UILabel Lbl_MI6_Number;
    public UISprite Sprite_MI6_Plus;

    public UIButton Btn_DO;
    public UIButtonDelegate Btn_DO_Delegate;

    /// <summary>
    /// Shows the resource cost, or ??? while no recipe is chosen. It turns red when resources fall
    /// short and is restored to the colour saved in Lbl_DoBtnDesrDColor.
    /// </summary>
    public UILabel Lbl_DoBtnDesr;
    public UISprite Sprite_DoBtnBG;
    public UISprite Sprite_DoBtnRes;
    public UISprite Sprite_MergeUiLine1;
    public UISprite Sprite_MergeUiLine2;
    public UILabel Lbl_MergeUiDesr;
    public UISprite Sprite_Material_BG1;
    public UISprite Sprite_Material_BG2;
    public UISprite Sprite_Material_BG3;

    /// <summary>
    /// The debris picker panel, which SwitchPnl_Debris shows and hides together with
    /// Sprite_BlackBG.
    /// </summary>
    public UIPanel Pnl_Debris;
    public UIPanel Pnl_DebrisCell;
    /// <summary>
    /// Shares the name Pnl_DebrisCell with the panel above. Its drag state drives the arrow sprites
    /// through OnDragState, and LoadDebrisItems resets its scroll after refilling the grid.
    /// </summary>
    public UIDraggablePanel Pnl_DebrisCellDraggable;
	public UIPanel RightArrow;
	public UIPanel LeftArrow;
	public UISlicedSprite RightArrowBG;
	public UISlicedSprite LeftArrowBG;

    public UISprite Sprite_PnlDl_BG1;
    public UISprite Sprite_PnlDl_BG2;
    public UISprite Sprite_PnlDl_BG3;
    public UILabel Lbl_PnlDebrisTitle;
    public UIButton Btn_DebrisBack;
    public UIButtonDelegate Btn_DebrisBackDelegate;
    /// <summary>
    /// Parent of all debris cells: the children it has at Init become the first __Cell entries, and
    /// AllocateCell adds its clones here.
    /// </summary>
    public UIGrid Grid_List;

    /// <summary>
    /// Bound from the child named Cell; AllocateCell clones its GameObject as the template for new
    /// debris cells.
    /// </summary>
    public UIDragPanelContents CellDragPanelContents;
    /// <summary>
    /// These are the parts of the template cell. SetupDebrisCellComponentNames reads their object
    /// names so that each __Cell can find its own copies by name.
    /// </summary>
    public UISprite Sprite_DebrisCellIcon;
    public UIButtonDelegate Sprite_DebrisCellIconUI_Delegate;
    public UISprite Sprite_DebrisCellIconBG;
    public UISprite Sprite_DebrisCellIconBG2;
    public UILabel Lbl_DebrisCellNumber;

    /// <summary>
    /// Dim backdrop behind the picker; clicking it closes only the picker, the same as
    /// Btn_DebrisBack.
    /// </summary>
    public UISprite Sprite_BlackBG;
    public UIButtonDelegate Sprite_BlackBG_Delegate;

    public UILabel Lbl_RIN_Title;
    public UIPanel Pnl_ResultItem;
    /// <summary>
    /// Shown instead of Pnl_ResultItem while CurSeltDebrisID is -1.
    /// </summary>
    public UIPanel Pnl_ResultItemNonSelt;

    /// <summary>
    /// MaterialPanelReposition moves material panels 1–6 into packed positions, so a hidden panel
    /// leaves no gap in the layout.
    /// </summary>
    public UIPanel Pnl_MaterialItem1;
    public UIPanel Pnl_MaterialItem2;
    public UIPanel Pnl_MaterialItem3;
    public UIPanel Pnl_MaterialItem4;
    public UIPanel Pnl_MaterialItem5;
    public UIPanel Pnl_MaterialItem6;
    /// <summary>
    /// A click on the sixth panel itself opens the debris picker through OnSeltDebrisClick.
    /// </summary>
    public UIButtonDelegate Pnl_MaterialItem6_Delegate;

    #endregion

    #region class Cell

	/// <summary>
	/// Maps a key to its debris cell. Init uses child indexes 0..n-1 as keys, while LoadDebrisItems
	/// and AllocateCell use the debris item ID. Entries are never removed; cells are only hidden
	/// and reused.
	/// </summary>
	private readonly Dictionary<int,__Cell> _DebrisDic = new Dictionary<int, __Cell>();

    #endregion

    /// <summary>
    /// Child object names inside a debris cell. SetupDebrisCellComponentNames fills them once, and
    /// the lazy getters of every __Cell read them. Because they are static, all instances of this
    /// screen share them.
    /// </summary>
    protected static string Name_CellIcon;
    protected static string Name_CellIconBG;
    protected static string Name_CellIconBG2;
    protected static string Name_CellNumber;

    /// <summary>
    /// Signature of __Cell.DebrisCellClick; the handler receives the ItemData the cell was built
    /// with.
    /// </summary>
    private delegate void DebrisEventHandler(ItemData aData);

    /// <summary>
    /// Local positions for the six material slots in a three-by-two layout. The x values step by
    /// 275 (0, 275, 550) and the two rows sit at y 9 and -168. MaterialPanelReposition maps
    /// position indexes 1–6 to these.
    /// </summary>
    private Vector3 Pnl_MT1Pos = new Vector3( 0f,  9f, 0f);
    private Vector3 Pnl_MT2Pos = new Vector3(275f,  9f, 0f);
    private Vector3 Pnl_MT3Pos = new Vector3(550f,  9f, 0f);
    private Vector3 Pnl_MT4Pos = new Vector3( 0f, -168f, 0f);
    private Vector3 Pnl_MT5Pos = new Vector3( 275f, -168f, 0f);
    private Vector3 Pnl_MT6Pos = new Vector3( 550f, -168f, 0f);

    /// <summary>
    /// Original colour of Lbl_DoBtnDesr, captured in Init before any red tint so that
    /// SetupMergeMaterial can restore it.
    /// </summary>
    private Color Lbl_DoBtnDesrDColor;

    /// <summary>
    /// Ping-pong scale tweens on the sixth slot's background and plus label, together with their
    /// scales from before the tween was added. Disabling a tween leaves the object at whatever
    /// scale it had reached, so callers write the default scales back.
    /// </summary>
    private TweenScale MI6_BG_Scale;
    private Vector3 MI6_BG_DefaultScale;
    private TweenScale MI6_LblPLus_Scale;
    private Vector3 MI6_LblPLus_DefaultScale;

    /// <summary>
    /// Turning the flag on or off enables or disables both tweens at once. The setter dereferences
    /// both tween fields, so it must not run before Init has fetched them.
    /// </summary>
    private bool bIsMI6_PingPong {
        get { return _MI6_PingPong; }
        set 
        { 
            MI6_BG_Scale.enabled = value;
            MI6_LblPLus_Scale.enabled = value;
            _MI6_PingPong = value;
        }
    }

    /// <summary>
    /// True only when the base item is owned and every shown material slot has enough;
    /// SetupMergeMaterial computes it at its end. A resource shortfall does not affect it.
    /// </summary>
    private bool bCanMerge;
    /// <summary>
    /// Holds a count, not a flag: the shortfall of the recipe's Food or Stone cost. It is 0 when
    /// there is enough or while the hint state leaves the recipe open.
    /// </summary>
    private int bNeedMergeRes;
    private bool _MI6_PingPong;

    private int _CurSeltDebrisID;
    /// <summary>
    /// -1 means no debris chosen yet and swaps in the non-selected result panel. Any other value, 0
    /// included, shows Pnl_ResultItem. LoadMergeItem_OpenUI uses 0 for a recipe without debris, and
    /// a positive value is a debris item ID.
    /// </summary>
    public int CurSeltDebrisID {
        get { return _CurSeltDebrisID; }
        set { 
            if(value == -1) {
                Pnl_ResultItemNonSelt.gameObject.SetActive(true);
                Pnl_ResultItem.gameObject.SetActive(false);
            }
            else {
                Pnl_ResultItemNonSelt.gameObject.SetActive(false);
                Pnl_ResultItem.gameObject.SetActive(true);
            }

            _CurSeltDebrisID = value; 
        }
    }

    /// <summary>
    /// ID of the merge recipe that the merge buttons will send. 0 means none is chosen, and both
    /// OnBtnDoClick and Merge_By_Money then refuse.
    /// </summary>
    private ushort MergeDataIdx;

    /// <summary>
    /// The item whose merge recipes are shown. LoadDebrisItems, LoadMergeItem and OnSeltDebrisClick
    /// query GetMergeMaterialByBaseID with it.
    /// </summary>
    public ushort SelectEqiItemID;

    /// <summary>
    /// Set by LoadSourceItem from the item's Parm6; a value of 0 stops the switch away from this
    /// screen.
    /// </summary>
    public int MergeItem_MissionID;

    public MergeGainItem MGI;

    /// <summary>
    /// Binding must come before Init because Init dereferences the bound widgets and delegates
    /// straight away.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        Init();
    }

    /// <summary>
    /// Scans every MonoBehaviour under this object, including inactive ones through the true
    /// argument, and assigns fields by exact GameObject name. Where one object carries two scripts,
    /// such as a sprite and a UIButtonDelegate, type tests route each script to its own field. An
    /// object with a single-field name is expected to carry only that script, because any other
    /// MonoBehaviour on it falls into the same branch and its cast gives null. A field with no
    /// matching child keeps its previous value.
    /// </summary>
    private void StartComponentLinks()
    {
        MonoBehaviour[] components = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        foreach (MonoBehaviour item in components)
        {
            if (item.gameObject.name == "Lbl_Title") Lbl_Title = item as UILabel;
            else if (item.gameObject.name == "SSprite_Title") SSprite_Title = item as UISprite;
            else if (item.gameObject.name == "SSprite_BBG")
            {
                // UISlicedSprite is tested first so that the delegate on the same object goes to
                // the other field.
                if (item is UISlicedSprite)
                    SSprite_BBG = item as UISlicedSprite;
                else if (item is UIButtonDelegate)
                    SSprite_BBG_Delegate = item as UIButtonDelegate;
            }
            else if (item.gameObject.name == "BackButton")
            {
                if (item is UIButton)
                    BackButton = item as UIButton;
                else if (item is UIButtonDelegate)
                    BackButtonDelegate = item as UIButtonDelegate;
            }
            else if (item.gameObject.name == "BackButtonBG") BackButtonBG = item as UISlicedSprite;

            else if (item.gameObject.name == "Pnl_Window") Pnl_Window = item as UIPanel;
            else if (item.gameObject.name == "Lbl_BI_Name") Lbl_BI_Name = item as UILabel;
            else if (item.gameObject.name == "Lbl_BI_Desr") Lbl_BI_Desr = item as UILabel;
            else if (item.gameObject.name == "Lbl_BI_PlusAT1") Lbl_BI_PlusAT1 = item as UILabel;
            else if (item.gameObject.name == "Lbl_BI_PlusAT2") Lbl_BI_PlusAT2 = item as UILabel;
            else if (item.gameObject.name == "Sprite_BI_PlusArrow1") Sprite_BI_PlusArrow1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_BI_PlusArrow2") Sprite_BI_PlusArrow2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_BI_PlusAT1") Sprite_BI_PlusAT1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_BI_PlusAT2") Sprite_BI_PlusAT2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_BI_PlusAT3") Sprite_BI_PlusAT3 = item as UISprite;
            else if (item.gameObject.name == "Sprite_BI_PlusAT4") Sprite_BI_PlusAT4 = item as UISprite;
            else if (item.gameObject.name == "Sprite_BI_Icon")
            {
                if (item is UISprite)
                    Sprite_BI_Icon = item as UISprite;
                else if (item is UIButtonDelegate)
                    Sprite_BI_IconDelegate = item as UIButtonDelegate;
            }
            else if (item.gameObject.name == "Sprite_BI_IconBG") Sprite_BI_IconBG = item as UISprite;
            else if (item.gameObject.name == "Sprite_BI_IconBGCenter") Sprite_BI_IconBGCenter = item as UISprite;
            else if (item.gameObject.name == "Sprite_BI_Star1") Sprite_BI_Star1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_BI_Star2") Sprite_BI_Star2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_BI_Star3") Sprite_BI_Star3 = item as UISprite;
            else if (item.gameObject.name == "Lbl_BI_Number") Lbl_BI_Number = item as UILabel;
            else if (item.gameObject.name == "Sprite_BI_BG") Sprite_BI_BG = item as UISprite;
            else if (item.gameObject.name == "Lbl_RI_Name") Lbl_RI_Name = item as UILabel;
            else if (item.gameObject.name == "Lbl_RI_Desr") Lbl_RI_Desr = item as UILabel;
            else if (item.gameObject.name == "Lbl_RI_PlusAT1") Lbl_RI_PlusAT1 = item as UILabel;
            else if (item.gameObject.name == "Lbl_RI_PlusAT2") Lbl_RI_PlusAT2 = item as UILabel;
            else if (item.gameObject.name == "Sprite_RI_PlusArrow1") Sprite_RI_PlusArrow1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_RI_PlusArrow2") Sprite_RI_PlusArrow2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_RI_PlusAT1") Sprite_RI_PlusAT1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_RI_PlusAT2") Sprite_RI_PlusAT2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_RI_PlusAT3") Sprite_RI_PlusAT3 = item as UISprite;
            else if (item.gameObject.name == "Sprite_RI_PlusAT4") Sprite_RI_PlusAT4 = item as UISprite;
            else if (item.gameObject.name == "Sprite_RI_Icon")
            {
                if (item is UISprite)
                    Sprite_RI_Icon = item as UISprite;
                else if (item is UIButtonDelegate)
                    Sprite_RI_IconDelegate = item as UIButtonDelegate;
            }
            else if (item.gameObject.name == "Sprite_RI_IconBG") Sprite_RI_IconBG = item as UISprite;
            else if (item.gameObject.name == "Sprite_RI_IconBGCenter") Sprite_RI_IconBGCenter = item as UISprite;
            else if (item.gameObject.name == "Sprite_RI_Star1") Sprite_RI_Star1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_RI_Star2") Sprite_RI_Star2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_RI_Star3") Sprite_RI_Star3 = item as UISprite;
            else if (item.gameObject.name == "Lbl_RI_Number") Lbl_RI_Number = item as UILabel;
            else if (item.gameObject.name == "Sprite_RI_BG") Sprite_RI_BG = item as UISprite;
            else if (item.gameObject.name == "Lbl_MI1_Name") Lbl_MI1_Name = item as UILabel;
            else if (item.gameObject.name == "Sprite_MI1_PlusAT1") Sprite_MI1_PlusAT1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI1_PlusAT2") Sprite_MI1_PlusAT2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI1_Icon")
            {
                if (item is UISprite)
                    Sprite_MI1_Icon = item as UISprite;
                else if (item is UIButtonDelegate)
                    Sprite_MI1_IconDelegate = item as UIButtonDelegate;
            }
            else if (item.gameObject.name == "Sprite_MI1_IconBG") Sprite_MI1_IconBG = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI1_IconBGCenter") Sprite_MI1_IconBGCenter = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI1_Star1") Sprite_MI1_Star1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI1_Star2") Sprite_MI1_Star2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI1_Star3") Sprite_MI1_Star3 = item as UISprite;
            else if (item.gameObject.name == "Lbl_MI1_Number") Lbl_MI1_Number = item as UILabel;
            else if (item.gameObject.name == "Lbl_MI2_Name") Lbl_MI2_Name = item as UILabel;
            else if (item.gameObject.name == "Sprite_MI2_PlusAT1") Sprite_MI2_PlusAT1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI2_PlusAT2") Sprite_MI2_PlusAT2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI2_Icon")
            {
                if (item is UISprite)
                    Sprite_MI2_Icon = item as UISprite;
                else if (item is UIButtonDelegate)
                    Sprite_MI2_IconDelegate = item as UIButtonDelegate;
            }
            else if (item.gameObject.name == "Sprite_MI2_IconBG") Sprite_MI2_IconBG = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI2_IconBGCenter") Sprite_MI2_IconBGCenter = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI2_Star1") Sprite_MI2_Star1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI2_Star2") Sprite_MI2_Star2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI2_Star3") Sprite_MI2_Star3 = item as UISprite;
            else if (item.gameObject.name == "Lbl_MI2_Number") Lbl_MI2_Number = item as UILabel;
            else if (item.gameObject.name == "Lbl_MI3_Name") Lbl_MI3_Name = item as UILabel;
            else if (item.gameObject.name == "Sprite_MI3_PlusAT1") Sprite_MI3_PlusAT1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI3_PlusAT2") Sprite_MI3_PlusAT2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI3_Icon")
            {
                if (item is UISprite)
                    Sprite_MI3_Icon = item as UISprite;
                else if (item is UIButtonDelegate)
                    Sprite_MI3_IconDelegate = item as UIButtonDelegate;
            }
            else if (item.gameObject.name == "Sprite_MI3_IconBG") Sprite_MI3_IconBG = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI3_IconBGCenter") Sprite_MI3_IconBGCenter = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI3_Star1") Sprite_MI3_Star1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI3_Star2") Sprite_MI3_Star2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI3_Star3") Sprite_MI3_Star3 = item as UISprite;
            else if (item.gameObject.name == "Lbl_MI3_Number") Lbl_MI3_Number = item as UILabel;
            else if (item.gameObject.name == "Lbl_MI4_Name") Lbl_MI4_Name = item as UILabel;
            else if (item.gameObject.name == "Sprite_MI4_PlusAT1") Sprite_MI4_PlusAT1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI4_PlusAT2") Sprite_MI4_PlusAT2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI4_Icon")
            {
                if (item is UISprite)
                    Sprite_MI4_Icon = item as UISprite;
                else if (item is UIButtonDelegate)
                    Sprite_MI4_IconDelegate = item as UIButtonDelegate;
            }
            else if (item.gameObject.name == "Sprite_MI4_IconBG") Sprite_MI4_IconBG = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI4_IconBGCenter") Sprite_MI4_IconBGCenter = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI4_Star1") Sprite_MI4_Star1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI4_Star2") Sprite_MI4_Star2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI4_Star3") Sprite_MI4_Star3 = item as UISprite;
            else if (item.gameObject.name == "Lbl_MI4_Number") Lbl_MI4_Number = item as UILabel;
            else if (item.gameObject.name == "Lbl_MI5_Name") Lbl_MI5_Name = item as UILabel;
            else if (item.gameObject.name == "Sprite_MI5_PlusAT1") Sprite_MI5_PlusAT1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI5_PlusAT2") Sprite_MI5_PlusAT2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI5_Icon") Sprite_MI5_Icon = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI5_IconBG") Sprite_MI5_IconBG = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI5_IconBG2") Sprite_MI5_IconBG2 = item as UISprite;
            else if (item.gameObject.name == "Lbl_MI5_Number") Lbl_MI5_Number = item as UILabel;
            else if (item.gameObject.name == "Lbl_MI6_Name") Lbl_MI6_Name = item as UILabel;
            else if (item.gameObject.name == "Sprite_MI6_PlusAT1") Sprite_MI6_PlusAT1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI6_PlusAT2") Sprite_MI6_PlusAT2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI6_Icon") Sprite_MI6_Icon = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI6_IconBG") Sprite_MI6_IconBG = item as UISprite;
            else if (item.gameObject.name == "Sprite_MI6_IconBG2") Sprite_MI6_IconBG2 = item as UISprite;
            else if (item.gameObject.name == "Lbl_MI6_Plus") Lbl_MI6_Plus = item as UILabel;
            else if (item.gameObject.name == "Lbl_MI6_Number") Lbl_MI6_Number = item as UILabel;
            else if (item.gameObject.name == "Sprite_MI6_Plus") Sprite_MI6_Plus = item as UISprite;
            else if (item.gameObject.name == "Btn_DO") 
            {
                if (item is UIButton)
                    Btn_DO = item as UIButton;
                else if (item is UIButtonDelegate)
                    Btn_DO_Delegate = item as UIButtonDelegate;
            }
            else if (item.gameObject.name == "Lbl_DoBtnDesr") Lbl_DoBtnDesr = item as UILabel;
            else if (item.gameObject.name == "Sprite_DoBtnBG") Sprite_DoBtnBG = item as UISprite;
            else if (item.gameObject.name == "Sprite_DoBtnRes") Sprite_DoBtnRes = item as UISprite;
            else if (item.gameObject.name == "Sprite_MergeUiLine1") Sprite_MergeUiLine1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_MergeUiLine2") Sprite_MergeUiLine2 = item as UISprite;
            else if (item.gameObject.name == "Lbl_MergeUiDesr") Lbl_MergeUiDesr = item as UILabel;
            else if (item.gameObject.name == "Sprite_Material_BG1") Sprite_Material_BG1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_Material_BG2") Sprite_Material_BG2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_Material_BG3") Sprite_Material_BG3 = item as UISprite;
            else if (item.gameObject.name == "Pnl_Debris") Pnl_Debris = item as UIPanel;
            else if (item.gameObject.name == "Pnl_DebrisCell") 
            {
                // This object carries both the clipping panel and the draggable component, and
                // each gets its own field.
                if(item is UIPanel)
                    Pnl_DebrisCell = item as UIPanel;
                else if(item is UIDraggablePanel)
                    Pnl_DebrisCellDraggable = item as UIDraggablePanel;
            }
            else if (item.gameObject.name == "RightArrowBG") RightArrowBG = item as UISlicedSprite;
            else if (item.gameObject.name == "LeftArrowBG") LeftArrowBG = item as UISlicedSprite;
            else if (item.gameObject.name == "Sprite_PnlDl_BG1") Sprite_PnlDl_BG1 = item as UISprite;
            else if (item.gameObject.name == "Sprite_PnlDl_BG2") Sprite_PnlDl_BG2 = item as UISprite;
            else if (item.gameObject.name == "Sprite_PnlDl_BG3") Sprite_PnlDl_BG3 = item as UISprite;
            else if (item.gameObject.name == "Lbl_PnlDebrisTitle") Lbl_PnlDebrisTitle = item as UILabel;
            else if (item.gameObject.name == "Btn_DebrisBack") 
            {
                if (item is UIButton)
                    Btn_DebrisBack = item as UIButton;
                else if (item is UIButtonDelegate)
                    Btn_DebrisBackDelegate = item as UIButtonDelegate;
            }
            else if (item.gameObject.name == "Grid_List") Grid_List = item as UIGrid;
            else if (item.gameObject.name == "Cell") CellDragPanelContents = item as UIDragPanelContents;
            else if (item.gameObject.name == "Sprite_DebrisCellIcon")
            {
                if (item is UISprite)
                    Sprite_DebrisCellIcon = item as UISprite;
                else if (item is UIButtonDelegate)
                    Sprite_DebrisCellIconUI_Delegate = item as UIButtonDelegate;
            }
            else if (item.gameObject.name == "Sprite_DebrisCellIconBG") Sprite_DebrisCellIconBG = item as UISprite;
            else if (item.gameObject.name == "Sprite_DebrisCellIconBG2") Sprite_DebrisCellIconBG2 = item as UISprite;
            else if (item.gameObject.name == "Lbl_DebrisCellNumber") Lbl_DebrisCellNumber = item as UILabel;
            else if (item.gameObject.name == "Sprite_BlackBG")
            {
                if (item is UISprite)
                    Sprite_BlackBG = item as UISprite;
                else if (item is UIButtonDelegate)
                    Sprite_BlackBG_Delegate = item as UIButtonDelegate;
            }
            else if (item.gameObject.name == "Pnl_ResultItem") Pnl_ResultItem = item as UIPanel;
            else if (item.gameObject.name == "Pnl_ResultItemNonSelt") Pnl_ResultItemNonSelt = item as UIPanel;
            else if (item.gameObject.name == "Pnl_MaterialItem1") Pnl_MaterialItem1 = item as UIPanel;
            else if (item.gameObject.name == "Pnl_MaterialItem2") Pnl_MaterialItem2 = item as UIPanel;
            else if (item.gameObject.name == "Pnl_MaterialItem3") Pnl_MaterialItem3 = item as UIPanel;
            else if (item.gameObject.name == "Pnl_MaterialItem4") Pnl_MaterialItem4 = item as UIPanel;
            else if (item.gameObject.name == "Pnl_MaterialItem5") Pnl_MaterialItem5 = item as UIPanel;
            else if (item.gameObject.name == "Pnl_MaterialItem6") 
            {
                if (item is UIPanel)
                    Pnl_MaterialItem6 = item as UIPanel;
                else if (item is UIButtonDelegate)
                    Pnl_MaterialItem6_Delegate = item as UIButtonDelegate;
            }
            else if (item.gameObject.name == "Lbl_RIN_Title") Lbl_RIN_Title = item as UILabel;
        }
    }

    /// <summary>
    /// The order of steps matters. Cell component names are read first because the __Cell
    /// constructors at the end use them through their lazy getters, and the tweens must exist
    /// before bIsMI6_PingPong is set.
    /// </summary>
    public void Init()
    {
        SetupDebrisCellComponentNames();  

        // The back button and the big background both close the whole screen.
        BackButtonDelegate.OnClick_Event = OnCloseClick;
        SSprite_BBG_Delegate.OnClick_Event = OnCloseClick;
        // The picker's back button and the backdrop close only the picker.
        Btn_DebrisBackDelegate.OnClick_Event = OnPnl_DebrisCloseClick;
        GlobalFunction.SetSprite(Sprite_BlackBG, "ICON_BOD", string.Empty);
        // Dividing by 255 gives white at alpha 147/255, about 0.58, so the backdrop dims the
        // screen without hiding it.
        Sprite_BlackBG.color = new Color(255f, 255f, 255f, 147f) / 255f;
        Sprite_BlackBG_Delegate.OnClick_Event = OnPnl_DebrisCloseClick;

        Btn_DO_Delegate.OnClick_Event = OnBtnDoClick;
        // The sixth panel's own delegate opens the picker; it has no icon delegate of its own.
        Pnl_MaterialItem6_Delegate.OnClick_Event = OnSeltDebrisClick;
        // Changes in drag state toggle the arrow hints in OnDragState.
        Pnl_DebrisCellDraggable.onDragState = OnDragState;
        // BI, the first four material icons and the result icon share one handler, and the Tag2 on
        // each sender picks the action.
        Sprite_BI_IconDelegate.OnClick_Event = OnMaterialItemClick;
        Sprite_MI1_IconDelegate.OnClick_Event = OnMaterialItemClick;
        Sprite_MI2_IconDelegate.OnClick_Event = OnMaterialItemClick;
        Sprite_MI3_IconDelegate.OnClick_Event = OnMaterialItemClick;
        Sprite_MI4_IconDelegate.OnClick_Event = OnMaterialItemClick;
        Sprite_RI_IconDelegate.OnClick_Event = OnMaterialItemClick;
        Sprite_RI_IconDelegate.Tag2 = 2;


        Lbl_DoBtnDesrDColor = Lbl_DoBtnDesr.color;
        Lbl_MergeUiDesr.text = "合成材料";
        Lbl_Title.text = "合成";
        Lbl_RIN_Title.text = "[423A3E]請選擇一種碎片.";
        Lbl_PnlDebrisTitle.text = "選擇碎片";

        // Captured before SetTweenScale so that later resets restore the prefab's own scale, not a
        // value caught mid-pulse.
        MI6_BG_DefaultScale = Sprite_MI6_IconBG.gameObject.transform.localScale;
        MI6_LblPLus_DefaultScale = Lbl_MI6_Plus.gameObject.transform.localScale;
        LeftArrowBG.gameObject.SetActive(false);
        RightArrowBG.gameObject.SetActive(false);
        // Ping-pongs between 0.8 and 1.3 times the current scale; for a scale of 1 that is a swing
        // from 0.8 to 1.3.
        GlobalFunction.SetTweenScale(Sprite_MI6_IconBG.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseOut, 
                                                           0.5f, Sprite_MI6_IconBG.gameObject.transform.localScale * 0.8f, 
                                                           Sprite_MI6_IconBG.gameObject.transform.localScale * 1.3f);
        // The component is fetched after SetTweenScale so that bIsMI6_PingPong can switch it on
        // and off.
        MI6_BG_Scale = Sprite_MI6_IconBG.gameObject.GetComponent<TweenScale>();
        GlobalFunction.SetTweenScale(Lbl_MI6_Plus.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseOut, 
                                                             0.5f, Lbl_MI6_Plus.gameObject.transform.localScale * 0.8f, 
                                                             Lbl_MI6_Plus.gameObject.transform.localScale * 1.3f);
        MI6_LblPLus_Scale = Lbl_MI6_Plus.gameObject.GetComponent<TweenScale>();
        // Stops both tweens at once. They run again when LoadMergeItem_OpenUI finds several
        // recipes, or when the picker closes with no debris chosen.
        bIsMI6_PingPong = false;

        Transform tr = Grid_List.transform;
        // Wraps the cells already under the grid with item ID 0, renames them Debris_000,
        // Debris_001 and so on, and hides them. Because they are keyed by index, LoadDebrisItems
        // reuses one only when a debris ID equals that index; otherwise it clones a new cell.
        for (int i = 0; i != tr.childCount; ++i)
        {
            Transform t = tr.GetChild(i);
            __Cell cell = new __Cell(t.gameObject, 0);
            cell.Root.name = ToCellName(i);
            cell.Root.SetActive(false);
			_DebrisDic.Add(i,cell);
        }

        // The picker and the backdrop start hidden.
        SwitchPnl_Debris(false);
	}

    /// <summary>
    /// Zero-pads to three digits, so index 7 gives Debris_007 and 215 gives Debris_215. The padding
    /// makes name order match numeric order when Grid_List sorts its children.
    /// </summary>
    protected string ToCellName(int index)
    {
        return string.Format("Debris_{0:000}", index);
    }

    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        // Returns before base.Open when the inventory screen is missing, since every branch below
        // reads from it. Click types other than Merge and Source open the screen without loading
        // anything.
        if(Main.UIManager.UIPlayerInventory == null)
            return;

        base.Open(AniPlayer);

        switch(Main.UIManager.UIPlayerInventory.EqiClickType) {
            case UI_PlayerInventory.EqiBtnClickType.Merge:
                // The Merge branch starts on the base item the player last picked in the
                // inventory.
                SelectEqiItemID = Main.UIManager.UIPlayerInventory.LastSelectEqiItemID;
                LoadMergeItem_OpenUI();
                break;
            case UI_PlayerInventory.EqiBtnClickType.Source:
                // A nonzero SelectSummonEqiItemID serves both as the selection and as the item
                // whose source recipe is shown.
                if(Main.UIManager.UIPlayerInventory.SelectSummonEqiItemID != 0) {
                    SelectEqiItemID = Main.UIManager.UIPlayerInventory.SelectSummonEqiItemID;
                    LoadSourceItem(SelectEqiItemID, false);
                }
                else {
                    // Otherwise the recipe that produces the last picked item is looked up, and
                    // its base item becomes the selection. The source view is then built for the
                    // picked item itself.
                    ushort tmpMergeDataID = Main.TableManager.GetMergeMaterialByResultID(Main.UIManager.UIPlayerInventory.LastSelectEqiItemID);
                    SelectEqiItemID = Main.TableManager.GetMergeData(tmpMergeDataID).BaseItemID;
                    LoadSourceItem(Main.UIManager.UIPlayerInventory.LastSelectEqiItemID, false);
                }
                break;
        }
    }

    #region Event Handler

    private void OnCloseClick(object sender, object e)
    {
		// Closes the game UI with ID 60. LoadSourceItem also calls this handler, with null
		// arguments, before switching screens.
		Main.UIManager.CloseGameUI(60);
    }

    /// <summary>
    /// Checks run in order (no recipe, missing materials, short resources), and each ends with a
    /// message box. A resource shortfall opens the boost box showing the shortfall and its money
    /// price, with Merge_By_Money as the accept action. Only when everything is covered does it ask
    /// for confirmation and send the request with 1 as the last argument.
    /// </summary>
    private void OnBtnDoClick(object sender, object e)
    {
        // MergeDataIdx 0 occurs while the hint state leaves the recipe open, so the player is
        // asked to pick a debris first.
        if (MergeDataIdx == 0) {
            GlobalFunction.MessageBox("訊息", "[423A3E]請選擇一種碎片.", null);
            return;
        }

        if(!bCanMerge) {
            GlobalFunction.MessageBox("訊息", "素材不足", null);
            return;
        }

        // Only the resource can be short at this point, since bCanMerge already covers the base
        // item and materials.
        if(bNeedMergeRes != 0) {
			
			GlobalFunction.MessageBox(UI_MessageBox.BoostKind.Merge, CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UPGRADEMODE_ERROR_DIAMONDS, bNeedMergeRes.ToString(), NeedCostMoney(bNeedMergeRes).ToString(), 
			                           new Action(Merge_By_Money), null);
            return;
        }

        MergeData tmpData = Main.TableManager.GetMergeData(MergeDataIdx);
        ItemData tmpIData = Main.TableManager.GetItemData(tmpData.ItemID);
		// The cost shown comes from CalcResCost on StuffID7 and StuffCount7, the same value
		// SetupMergeMaterial wrote into Lbl_DoBtnDesr.
		string tString = string.Format("你將消耗 [FF0000]{0} 金礦[-] 和一些物品來合成 [FF0000]{1}[-]. \n是否確定?", GlobalFunction.CalcResCost(tmpData.StuffID7, tmpData.StuffCount7), tmpIData.Name);
		GlobalFunction.MessageBox("提示", tString, () => {
				Main.NetManage.SendMsg_020_002((byte)0, MergeDataIdx, 1);
            }, null);
    }

    /// <summary>
    /// Opens the debris picker only when at least one recipe of the selected item uses debris the
    /// player owns. Otherwise it shows a message and leaves the hint running.
    /// </summary>
    private void OnSeltDebrisClick(object sender, object e)
    {
        bool tmpFindItemResult = true;
        ItemData tmpItemData = Main.TableManager.GetItemData(SelectEqiItemID);
        // The dictionary values are recipe IDs. Each recipe's StuffID6 is checked for ownership,
        // and the loop stops at the first owned debris.
        Dictionary<ushort,ushort> tmpDic = Main.TableManager.GetMergeMaterialByBaseID(tmpItemData.ID);
        foreach (var item in tmpDic) {
            MergeData tmpData = Main.TableManager.GetMergeData(item.Value);
            if(tmpData.StuffID6 > 0) {
                if(GlobalFunction.GetItemNums(Main.TableManager.GetMergeData(item.Value).StuffID6) > 0) { //if has any debris
                    tmpFindItemResult = false;
                    break;
                }
            }
        }

        
        
        if(tmpFindItemResult) {
            GlobalFunction.MessageBox("訊息", "目前沒有適合的碎片可使用", null);
            return;
        }           

        // The hint stops while the picker is open; OnPnl_DebrisCloseClick turns it back on if the
        // picker closes with no choice.
        bIsMI6_PingPong = false;

        SwitchPnl_Debris(true);
        LoadDebrisItems();
    }
        
    /// <summary>
    /// Converts a resource shortfall into its money price through BuildingManager; OnBtnDoClick
    /// shows the result in the boost box.
    /// </summary>
    private int NeedCostMoney(int _Need)
    {
        return Main.BuildingManager.Translate_MetalToMoney(_Need);
    }
    
    /// <summary>
    /// Accept action of the boost box. It repeats the recipe and material checks, then reads the
    /// price from the box's Btn_Boost_Num label rather than recomputing it. If Gold is below that
    /// price it shows a message; otherwise it closes the box and sends the request with 2 as the
    /// last argument. For example, a label of 35 with Gold 20 stops at the message, while Gold 40
    /// sends the request.
    /// </summary>
    private void Merge_By_Money()
    {
        if(MergeDataIdx == 0) {
            GlobalFunction.MessageBox("訊息", "[423A3E]請選擇一種碎片.", null);
            return;
        }

        if(!bCanMerge) {
            GlobalFunction.MessageBox("訊息", "素材不足", null);
            return;
        }

        int tmpValue = bNeedMergeRes;
        // TryParse replaces tmpValue with the parsed price, or with 0 on failure. A label that is
        // not a whole number logs an error and sends nothing.
        bool result = Int32.TryParse(Main.UIManager.UIMessageBox.Btn_Boost_Num.text, out tmpValue);
        if (!result) {Debug.LogError("Int32.TryParse could not parse to an int.\n"); return; }

        if(Main.SaveData.Gold < tmpValue) {
            GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006, null);
            return;
        }

        if(Main.UIManager.UIMessageBox != null) {
            Main.UIManager.UIMessageBox.Close();
        }

        Main.NetManage.SendMsg_020_002((byte)0, MergeDataIdx, 2);
    }
     

    /// <summary>
    /// Tag carries the clicked item ID and Tag2 picks the action. Tag2 2, set only on the result
    /// icon, makes that item the new selection and reloads the merge view. Any other Tag2 (0 or 1
    /// on BI and the first four material icons) shows the recipe that produces the item and then
    /// selects it.
    /// </summary>
    private void OnMaterialItemClick(object sender, object e)
    {
        if(sender == null) 
            return;
        
        UIButtonDelegate tmpSender = sender as UIButtonDelegate;
        if(tmpSender == null)
            return;

        if(tmpSender.Tag2 == 2) {//going to merge this item
            // An item that is not the base of any recipe leaves the screen unchanged.
            if(Main.TableManager.GetMergeMaterialByBaseID((ushort)tmpSender.Tag).Count <= 0) { 
                return;
            }
            SelectEqiItemID = (ushort)tmpSender.Tag;
            LoadMergeItem_OpenUI();
        }
        else {
            LoadSourceItem((ushort)tmpSender.Tag, true);
            SelectEqiItemID = (ushort)tmpSender.Tag;
        }
    }

    private void OnPnl_DebrisCloseClick(object sender, object e)
    {
        SwitchPnl_Debris(false);
        // Restores the hint only when no debris has been chosen yet, that is, while
        // CurSeltDebrisID is still -1.
        bIsMI6_PingPong = CurSeltDebrisID == -1;
    }

    /// <summary>
    /// The backdrop and picker always toggle together, so the backdrop click that closes the picker
    /// can only happen while the picker is open.
    /// </summary>
    private void SwitchPnl_Debris(bool bVar)
    {
        Pnl_Debris.gameObject.SetActive(bVar);
        Sprite_BlackBG.gameObject.SetActive(bVar);
    }
    #endregion

    #region Load & Allocate

    /// <summary>
    /// Clones the template cell under Grid_List and registers it under the debris ID. Unity keeps
    /// the world transform when parenting, so local position and scale are reset afterwards, and
    /// Reposition later moves the cell into place. Dictionary.Add throws on a duplicate key, so
    /// callers allocate only after TryGetValue misses.
    /// </summary>
    private __Cell AllocateCell(ushort id)
    {
        GameObject obj = GameObject.Instantiate(CellDragPanelContents.gameObject) as GameObject;
        // The name sets the cell's place once the grid sorts its children.
        obj.name = ToCellName((int)id);
        obj.transform.parent = Grid_List.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one; 

        __Cell result = new __Cell(obj, id);
        _DebrisDic.Add((int)id, result);
        return result;
    }
    
	/// <summary>
	/// Rebuilds the picker on each call. All cells are hidden first, then one cell is shown, with
	/// icon and owned count, for each recipe whose debris (StuffID6) is nonzero and owned. Recipes
	/// that share a debris ID reuse the same cell. Finally the grid is sorted, repositioned and
	/// scrolled back to its start.
	/// </summary>
	public void LoadDebrisItems() {
        ItemData tmpISelt = Main.TableManager.GetItemData(SelectEqiItemID);
        Dictionary<ushort, ushort> tmpDic = Main.TableManager.GetMergeMaterialByBaseID(tmpISelt.ID);
        ushort tmpID ;
        ItemData tmpItem;
        
        foreach (__Cell cell in _DebrisDic.Values)
            cell.Root.SetActive(false);
        
        foreach (var item in tmpDic) {
            tmpID = Main.TableManager.GetMergeData(item.Value).StuffID6;
            if(tmpID <= 0) 
                continue;
    
            int tmpInt = GlobalFunction.GetItemNums(tmpID);
            if(tmpInt <= 0)
                continue;

            __Cell tmpCell;
            if(!_DebrisDic.TryGetValue((int)tmpID,out tmpCell))
                tmpCell = AllocateCell(tmpID);

            tmpItem = Main.TableManager.GetItemData(tmpID);
            tmpCell.Root.SetActive(true);
            // Removing before adding keeps exactly one subscription on a reused cell; without it,
            // each opening of the picker would add another call to OnCellDebrisClick.
            tmpCell.DebrisCellClick -= OnCellDebrisClick;
            tmpCell.DebrisCellClick += OnCellDebrisClick;            
            GlobalFunction.SetSprite_and_Value_For_Debris(tmpItem, null, tmpCell.cellIcon, tmpCell.cellIconBG, tmpCell.cellIconBG2, null, null);
            // Shows how many of that debris the player owns, for example 12.
            tmpCell.cellNum.text = tmpInt.ToString();
        }

      
        
        
        // Sorting by name orders the cells by their zero-padded key.
        Grid_List.sorted = true;

        Grid_List.Reposition();          
        Pnl_DebrisCellDraggable.ResetPosition();
    }

    /// <summary>
    /// Moves panel PnlIdx to layout position PosIdx. Callers pass a running counter, so visible
    /// panels pack in order: if only materials 2, 3 and 6 are shown, they land at positions 1, 2
    /// and 3, i.e. (0,9), (275,9) and (550,9). A PosIdx outside 1–6 puts the panel at the origin,
    /// and a PnlIdx outside 1–6 moves nothing.
    /// </summary>
    private void MaterialPanelReposition(int PnlIdx, int PosIdx)
    {
        Vector3 tmpPos = Vector3.zero;

        switch (PosIdx) {
            case 1:  tmpPos = Pnl_MT1Pos; break;
            case 2:  tmpPos = Pnl_MT2Pos; break;
            case 3:  tmpPos = Pnl_MT3Pos; break;
            case 4:  tmpPos = Pnl_MT4Pos; break;
            case 5:  tmpPos = Pnl_MT5Pos; break;
            case 6:  tmpPos = Pnl_MT6Pos; break;
        }

		switch (PnlIdx) {
			case 1:  Pnl_MaterialItem1.transform.localPosition = tmpPos; break;
			case 2:  Pnl_MaterialItem2.transform.localPosition = tmpPos; break;
			case 3:  Pnl_MaterialItem3.transform.localPosition = tmpPos; break;
			case 4:  Pnl_MaterialItem4.transform.localPosition = tmpPos; break;
			case 5:  Pnl_MaterialItem5.transform.localPosition = tmpPos; break;
			case 6:  Pnl_MaterialItem6.transform.localPosition = tmpPos; break;
		}
    }

    /// <summary>
    /// Fills every slot from one recipe and computes the merge gates. Slots 1–5 appear when
    /// GetItemData for their StuffID returns an ID above 0; each takes the next packed position,
    /// shows owned/needed counts and records in ChkMergeReq whether enough is owned. The sixth slot
    /// depends on the hint state, and the resource cost and MergeDataIdx are set only when the hint
    /// is off. The result item is drawn last, and then bCanMerge is computed.
    /// </summary>
    private void SetupMergeMaterial(MergeData vMergeData)
    {
        ItemData tmpItemData;
        int tmpItemNeedCount = 0;
        int tmpMyItemCount = 0;        
        int PanelIdex = 1;
        bool bEnough = false;
        // Reset first so that the hint state, or a resource already covered, never carries an old
        // shortfall into OnBtnDoClick.
        bNeedMergeRes = 0;
        // Entries start true so that a hidden slot never blocks the merge; each shown slot
        // overwrites its own entry.
        bool[] ChkMergeReq = new bool[7];
        for(int i = 0; i < ChkMergeReq.Length; i++) {
            ChkMergeReq[i] = true;
        }
        tmpItemData  = Main.TableManager.GetItemData(vMergeData.StuffID1);
        if(tmpItemData.ID > 0) {
            Pnl_MaterialItem1.gameObject.SetActive(true);
            MaterialPanelReposition(1, PanelIdex ++);
            tmpItemNeedCount = vMergeData.StuffCount1;
            tmpMyItemCount = GlobalFunction.GetItemNums(vMergeData.StuffID1);

            Sprite_MI1_PlusAT1.gameObject.SetActive(false);
            Sprite_MI1_PlusAT2.gameObject.SetActive(false);
            
            Lbl_MI1_Name.text = string.Format("[42393D]{0}", tmpItemData.Name);
            // Owned comes first and needed second: needing 3 while owning 5 reads 5/3.
            Lbl_MI1_Number.text = string.Format("{1}/{0}", tmpItemNeedCount, tmpMyItemCount);
                        
            // SetEqiStarAndBG receives the enough flag along with the star, icon, background and
            // count widgets.
            GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, (tmpItemNeedCount <= tmpMyItemCount), 
                                           Sprite_MI1_Star1, Sprite_MI1_Star2, Sprite_MI1_Star3,
                                           Sprite_MI1_Icon, Sprite_MI1_IconBG, Lbl_MI1_Number);
            bEnough = (tmpItemNeedCount <= tmpMyItemCount);
            Sprite_MI1_IconDelegate.Tag = vMergeData.StuffID1;
            Sprite_MI1_IconDelegate.Tag2 = bEnough ? 1 : 0;

            ChkMergeReq[0] = bEnough;
        }
        else {
            Pnl_MaterialItem1.gameObject.SetActive(false);
        }

        tmpItemData  = Main.TableManager.GetItemData(vMergeData.StuffID2);
        if(tmpItemData.ID > 0) {
            Pnl_MaterialItem2.gameObject.SetActive(true);
            MaterialPanelReposition(2, PanelIdex ++);
            tmpItemNeedCount = vMergeData.StuffCount2;
            tmpMyItemCount = GlobalFunction.GetItemNums(vMergeData.StuffID2);

            Sprite_MI2_PlusAT1.gameObject.SetActive(false);
            Sprite_MI2_PlusAT2.gameObject.SetActive(false);
            
            Lbl_MI2_Name.text = string.Format("[42393D]{0}", tmpItemData.Name);
            Lbl_MI2_Number.text = string.Format("{1}/{0}", tmpItemNeedCount, tmpMyItemCount);
            
            GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, (tmpItemNeedCount <= tmpMyItemCount), 
                                           Sprite_MI2_Star1, Sprite_MI2_Star2, Sprite_MI2_Star3,
                                           Sprite_MI2_Icon, Sprite_MI2_IconBG, Lbl_MI2_Number);
            bEnough = (tmpItemNeedCount <= tmpMyItemCount);
            Sprite_MI2_IconDelegate.Tag = vMergeData.StuffID2;
            Sprite_MI2_IconDelegate.Tag2 = bEnough ? 1 : 0;

            ChkMergeReq[1] = bEnough;
        }
        else {
            Pnl_MaterialItem2.gameObject.SetActive(false);
        }

        tmpItemData  = Main.TableManager.GetItemData(vMergeData.StuffID3);
        if(tmpItemData.ID > 0) {
            Pnl_MaterialItem3.gameObject.SetActive(true);
            MaterialPanelReposition(3, PanelIdex ++);
            tmpItemNeedCount = vMergeData.StuffCount3;
            tmpMyItemCount = GlobalFunction.GetItemNums(vMergeData.StuffID3);

            Sprite_MI3_PlusAT1.gameObject.SetActive(false);
            Sprite_MI3_PlusAT2.gameObject.SetActive(false);
            
            Lbl_MI3_Name.text = string.Format("[42393D]{0}", tmpItemData.Name);
            Lbl_MI3_Number.text = string.Format("{1}/{0}", tmpItemNeedCount, tmpMyItemCount);
            
            GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, (tmpItemNeedCount <= tmpMyItemCount), 
                                           Sprite_MI3_Star1, Sprite_MI3_Star2, Sprite_MI3_Star3,
                                           Sprite_MI3_Icon, Sprite_MI3_IconBG, Lbl_MI3_Number);
            bEnough = (tmpItemNeedCount <= tmpMyItemCount);
            Sprite_MI3_IconDelegate.Tag = vMergeData.StuffID3;
            Sprite_MI3_IconDelegate.Tag2 = bEnough ? 1 : 0;

            ChkMergeReq[2] = bEnough;
        }
        else {
            Pnl_MaterialItem3.gameObject.SetActive(false);
        }

        tmpItemData  = Main.TableManager.GetItemData(vMergeData.StuffID4);
        if(tmpItemData.ID > 0) {
            Pnl_MaterialItem4.gameObject.SetActive(true);
            MaterialPanelReposition(4, PanelIdex ++);
            tmpItemNeedCount = vMergeData.StuffCount4;
            tmpMyItemCount = GlobalFunction.GetItemNums(vMergeData.StuffID4);

            Sprite_MI4_PlusAT1.gameObject.SetActive(false);
            Sprite_MI4_PlusAT2.gameObject.SetActive(false);
            
            Lbl_MI4_Name.text = string.Format("[42393D]{0}", tmpItemData.Name);
            Lbl_MI4_Number.text = string.Format("{1}/{0}", tmpItemNeedCount, tmpMyItemCount);

            GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, (tmpItemNeedCount <= tmpMyItemCount), 
                                           Sprite_MI4_Star1, Sprite_MI4_Star2, Sprite_MI4_Star3,
                                           Sprite_MI4_Icon, Sprite_MI4_IconBG, Lbl_MI4_Number);
            bEnough = (tmpItemNeedCount <= tmpMyItemCount);
            Sprite_MI4_IconDelegate.Tag = vMergeData.StuffID4;
            Sprite_MI4_IconDelegate.Tag2 = bEnough ? 1 : 0;
          
            ChkMergeReq[3] = bEnough;
        }
        else {
            Pnl_MaterialItem4.gameObject.SetActive(false);
        }

        tmpItemData  = Main.TableManager.GetItemData(vMergeData.StuffID5);
        if(tmpItemData.ID > 0) {
            Pnl_MaterialItem5.gameObject.SetActive(true);
            MaterialPanelReposition(5, PanelIdex ++);
            tmpItemNeedCount = vMergeData.StuffCount5;
            tmpMyItemCount = GlobalFunction.GetItemNums(vMergeData.StuffID5);

            Sprite_MI5_PlusAT1.gameObject.SetActive(false);
            Sprite_MI5_PlusAT2.gameObject.SetActive(false);

            // IDs 200–299 are the debris range noted above LoadMergeItem. Such items get the
            // debris frame; for other items both background atlases are cleared.
            if(tmpItemData.ID >= 200 && tmpItemData.ID <= 299) {
                GlobalFunction.SetSprite_and_Value_For_Debris(tmpItemData, Lbl_MI5_Name, Sprite_MI5_Icon, Sprite_MI5_IconBG, Sprite_MI5_IconBG2, Sprite_MI5_PlusAT1, Sprite_MI5_PlusAT2);
            }
            else {
                Sprite_MI5_IconBG.atlas = null;
                Sprite_MI5_IconBG2.atlas = null;
            }

            Lbl_MI5_Name.text = string.Format("[42393D]{0}", tmpItemData.Name);
            Lbl_MI5_Number.text = string.Format("{1}/{0}", tmpItemNeedCount, tmpMyItemCount);
            GlobalFunction.SetSprite(Sprite_MI5_Icon, tmpItemData.IconName, string.Empty);
            GlobalFunction.ItemIconChgColor(vMergeData.StuffID5, Sprite_MI5_Icon, false);
            
            bEnough = (tmpItemNeedCount <= tmpMyItemCount);
            if(!bEnough) {
                Lbl_MI5_Number.color = GLOBALCONST.EQINUMS_NON_ENOUGH_COLOR;
                // Items with Species 13 keep their icon colour, and only the count takes the
                // shortage colour.
                if(tmpItemData.Species != 13) Sprite_MI5_Icon.color = GLOBALCONST.EQI_NON_ENOUGH_COLOR;
            }
            else {
                Lbl_MI5_Number.color = Color.white;
                if(tmpItemData.Species != 13) Sprite_MI5_Icon.color = Color.white;
            }
            ChkMergeReq[4] = bEnough;
        }
        else {
            Pnl_MaterialItem5.gameObject.SetActive(false);
        }

        tmpItemData  = Main.TableManager.GetItemData(vMergeData.StuffID6);
        if(bIsMI6_PingPong) { //if CurSeltDebrisID == -1, Use ping pong animation to hint user should select debris
            // In the hint state the slot is shown empty with the debris background colour. The
            // resource cost, MergeDataIdx and ChkMergeReq[5] are left alone, so the cost label
            // keeps the ??? the caller wrote.
            Pnl_MaterialItem6.gameObject.SetActive(true);
            MaterialPanelReposition(6, PanelIdex ++);
            Sprite_MI6_IconBG2.atlas = null;
            Sprite_MI6_IconBG.color = GLOBALCONST.EQINUMS_DEBRIS_BG_COLOR;
        }
        else {
            // Cost of the StuffID7 resource, computed by CalcResCost from the recipe's count.
            int tmpResNeedCount = GlobalFunction.CalcResCost(vMergeData.StuffID7, vMergeData.StuffCount7);
            Lbl_DoBtnDesr.text = tmpResNeedCount.ToString();
            MergeDataIdx = vMergeData.ID;
            // Recipes with 20001 or 20005 are checked against Food and show ICON_008; those with
            // 20002 or 20006 are checked against Stone and show ICON_009.
            switch(vMergeData.StuffID7) {
                case 20001:
                case 20005: bEnough = tmpResNeedCount <= Main.SaveData.Food;
                    GlobalFunction.SetSprite(Sprite_DoBtnRes, "ICON_008", string.Empty); break;
                case 20002:
                case 20006: bEnough = tmpResNeedCount <= Main.SaveData.Stone;
                    GlobalFunction.SetSprite(Sprite_DoBtnRes, "ICON_009", string.Empty); break;
            }
            if(!bEnough) {
                // The shortfall is taken against the same store the switch checked. A cost of 500
                // with 320 Food gives 180, which OnBtnDoClick then offers to cover with money.
                bNeedMergeRes = tmpResNeedCount - ((vMergeData.StuffID7 == 20001 || vMergeData.StuffID7 == 20005) ? Main.SaveData.Food : Main.SaveData.Stone);
                Lbl_DoBtnDesr.color = Color.red;
            }
            else {
                Lbl_DoBtnDesr.color = Lbl_DoBtnDesrDColor;
            }

            if(tmpItemData.ID > 0) {
                Pnl_MaterialItem6.gameObject.SetActive(true);
                // Snaps the slot back to its default scale because the stopped tween may have left
                // it mid-pulse.
                Sprite_MI6_IconBG.gameObject.transform.localScale = MI6_BG_DefaultScale;
                Lbl_MI6_Plus.gameObject.transform.localScale = MI6_LblPLus_DefaultScale;

                MaterialPanelReposition(6, PanelIdex ++);
                tmpItemNeedCount = vMergeData.StuffCount6;
                tmpMyItemCount = GlobalFunction.GetItemNums(vMergeData.StuffID6);

                Sprite_MI6_PlusAT1.gameObject.SetActive(false);
                Sprite_MI6_PlusAT2.gameObject.SetActive(false);

                if(tmpItemData.ID >= 200 && tmpItemData.ID <= 299) {
                    GlobalFunction.SetSprite_and_Value_For_Debris(tmpItemData, Lbl_MI6_Name, Sprite_MI6_Icon, Sprite_MI6_IconBG, Sprite_MI6_IconBG2, null, null);
                }
                else {
                    Sprite_MI6_IconBG.atlas = null;
                    Sprite_MI6_IconBG2.atlas = null;
                }

                Lbl_MI6_Name.text = string.Format("[42393D]{0}", tmpItemData.Name);
                Lbl_MI6_Number.text = string.Format("{1}/{0}", tmpItemNeedCount, tmpMyItemCount);
                GlobalFunction.SetSprite(Sprite_MI6_Icon, tmpItemData.IconName, string.Empty);
                // Clears the plus sign that the hint state shows.
                Lbl_MI6_Plus.text = string.Empty;
                bEnough = (tmpItemNeedCount <= tmpMyItemCount);
                if(!bEnough) {
                    Lbl_MI6_Number.color = GLOBALCONST.EQINUMS_NON_ENOUGH_COLOR;
                    Sprite_MI6_Icon.color = GLOBALCONST.EQI_NON_ENOUGH_COLOR;
                }
                else {
                    Lbl_MI6_Number.color = Color.white;
                    Sprite_MI6_Icon.color = Color.white;
                }
                ChkMergeReq[5] = bEnough;
            }
            else {
                Pnl_MaterialItem6.gameObject.SetActive(false);
            }
        }

        tmpItemData  = Main.TableManager.GetItemData(vMergeData.ItemID);
        // The enough flag passed to SetEqiStarAndBG for the result is whether at least one is
        // already owned.
        tmpItemNeedCount = 1;
        tmpMyItemCount = GlobalFunction.GetItemNums(vMergeData.ItemID);

        GlobalFunction.SetSprite_and_Value_For_Equipment(tmpItemData, 
                                                         Lbl_RI_Name, 
                                                         Sprite_RI_PlusAT1, 
                                                         Sprite_RI_PlusArrow1, 
                                                         Sprite_RI_PlusAT2, 
                                                         Sprite_RI_PlusAT3, 
                                                         Sprite_RI_PlusArrow2, 
                                                         Sprite_RI_PlusAT4, 
                                                         Lbl_RI_PlusAT1, 
                                                         Lbl_RI_PlusAT2,
                                                         Lbl_RI_Desr);

        Lbl_RI_Name.text = string.Format("[0033CC]{0}", tmpItemData.Name);
        Lbl_RI_Number.text = string.Format("{1}/{0}",1,  tmpMyItemCount);
        GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, (tmpItemNeedCount <= tmpMyItemCount), 
                                       Sprite_RI_Star1, Sprite_RI_Star2, Sprite_RI_Star3,
                                       Sprite_RI_Icon, Sprite_RI_IconBG, Lbl_RI_Number);
        // Lets a click on the result icon (Tag2 2) reopen the view with this item as the base.
        Sprite_RI_IconDelegate.Tag = tmpItemData.ID;

        // Reads the Tag2 written by SetupBaseItem, so the base item must be drawn first. For
        // example, with the base owned, every material enough and Food short, bCanMerge is true
        // and bNeedMergeRes is positive, so OnBtnDoClick goes to the money offer.
        bCanMerge = (Sprite_BI_IconDelegate.Tag2 == 1 &&
                         ChkMergeReq[0] && ChkMergeReq[1] && ChkMergeReq[2] && 
                         ChkMergeReq[3] && ChkMergeReq[4] && ChkMergeReq[5] && ChkMergeReq[6]);
    }

    /// <summary>
    /// Draws the BI widgets for ItemID and sets the icon's Tag to the ID. Tag2 becomes 1 when
    /// GetItemNums reports at least one owned, and 0 otherwise.
    /// </summary>
    private void SetupBaseItem(ushort ItemID)
    {        
        ItemData tmpItemData  = Main.TableManager.GetItemData(ItemID);
        int tmpItemNeedCount = 1;
        int tmpMyItemCount = GlobalFunction.GetItemNums(tmpItemData.ID);

        GlobalFunction.SetSprite_and_Value_For_Equipment(tmpItemData, 
                                                        Lbl_BI_Name, 
                                                        Sprite_BI_PlusAT1, 
                                                        Sprite_BI_PlusArrow1, 
                                                        Sprite_BI_PlusAT2,
                                                        Sprite_BI_PlusAT3,
                                                        Sprite_BI_PlusArrow2,
                                                        Sprite_BI_PlusAT4, 
                                                        Lbl_BI_PlusAT1, 
                                                        Lbl_BI_PlusAT2,
                                                        Lbl_BI_Desr);

        Lbl_BI_Name.text = string.Format("[423A3E]{0}", tmpItemData.Name);
        // Shows owned/1, where the owned count comes from SaveData.Equipment.GetEquipNumsByID
        // rather than GetItemNums.
        Lbl_BI_Number.text = string.Format("{1}/{0}",1,  Main.SaveData.Equipment.GetEquipNumsByID(tmpItemData.ID));
        GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, (tmpItemNeedCount <= tmpMyItemCount), 
                                       Sprite_BI_Star1, Sprite_BI_Star2, Sprite_BI_Star3,
                                       Sprite_BI_Icon, Sprite_BI_IconBG, Lbl_BI_Number);
        Sprite_BI_IconDelegate.Tag = tmpItemData.ID;
        Sprite_BI_IconDelegate.Tag2 = tmpItemNeedCount > tmpMyItemCount ? 0 : 1;
    }
    
    /// <summary>
    /// Opens the merge view for SelectEqiItemID, with three outcomes depending on its recipes. A
    /// recipe without debris (key 0) is chosen outright. A single debris recipe is handed to
    /// LoadMergeItem. Several recipes, or none, leave the choice open: CurSeltDebrisID -1,
    /// MergeDataIdx 0, hint on and the sixth slot cleared, while the first recipe (or an empty
    /// MergeData) still fills the other slots.
    /// </summary>
    private void LoadMergeItem_OpenUI()
    {        
        bIsMI6_PingPong = false;

        ItemData tmpItemData  = Main.TableManager.GetItemData(SelectEqiItemID);
        // An item ID of 0 or below stops before the base item is drawn.
        if(tmpItemData.ID <= 0) 
            return;

        SetupBaseItem(tmpItemData.ID);
                
        Dictionary<ushort, ushort> tmpMergeData = Main.TableManager.GetMergeMaterialByBaseID(tmpItemData.ID);
        MergeData tmpData = new MergeData();
      
        if (tmpMergeData.ContainsKey(0)) { //a zero(0) StuffID6 means without debris in merge progress
            // With a debris-free recipe the choice is settled, so MergeDataIdx is set here and
            // CurSeltDebrisID 0 shows the result panel.
            MergeDataIdx = tmpMergeData[0];
            tmpData = Main.TableManager.GetMergeData(tmpMergeData[0]);
            CurSeltDebrisID = 0;
        }
        else {
           
            // Dictionary enumeration order decides which recipe becomes the default.
            foreach (var item in tmpMergeData) {//find MergeData when have debris, only use first one as default
                tmpData = Main.TableManager.GetMergeData(item.Value);
                break;
            }
            
            if(tmpMergeData.Count == 1) { //if get only one MergeData, not to assign materials again.
                MergeDataIdx = tmpData.ID;
                LoadMergeItem(tmpData.StuffID6);
                return;
            }

            CurSeltDebrisID = -1;
            // Holding MergeDataIdx at 0 makes both merge buttons refuse until a debris is picked.
            MergeDataIdx = 0;
            bIsMI6_PingPong = true;
            Lbl_MI6_Plus.text = "[FF2626]+";
            Lbl_DoBtnDesr.text = "???";
            // Clearing the atlas and sprite name leaves the sixth icon blank until a debris is
            // chosen.
            Sprite_MI6_Icon.atlas = null; 
            Sprite_MI6_Icon.spriteName = string.Empty;
            Lbl_MI6_Name.text = string.Empty;
            Lbl_MI6_Number.text = string.Empty;
            Sprite_MI6_PlusAT1.gameObject.SetActive(false);
            Sprite_MI6_PlusAT2.gameObject.SetActive(false);
        }
                
        SetupMergeMaterial(tmpData);
    }
        
    /// <summary>
    /// Shows the recipe whose result is ItemID. With no such recipe, it can leave for a mission
    /// instead: when bShowSourceMsg is set, the item's Parm6 is nonzero and EnterWarMode returns
    /// true, it closes this screen and UI 12. Otherwise it sets CurSeltDebrisID to the recipe's
    /// debris ID, draws the recipe's base item and clears the sixth slot before SetupMergeMaterial
    /// refills it.
    /// </summary>
    private void LoadSourceItem(ushort ItemID, bool bShowSourceMsg = false)
    {
        bIsMI6_PingPong = false;

        // 0 means no recipe produces this item.
        ushort tmpMergeDataID = Main.TableManager.GetMergeMaterialByResultID(ItemID);
        if(tmpMergeDataID == 0) {
            if(bShowSourceMsg) {
                ItemData _item  = Main.TableManager.GetItemData(ItemID);
                MergeItem_MissionID = _item.Parm6;
                
                if( MergeItem_MissionID==0 )
                    return;
                
                // EnterWarMode returning false keeps this screen open.
                if(!Main.UIManager.UIMenuList.EnterWarMode())
                    return;
				
				OnCloseClick(null, null);
                Main.UIManager.CloseGameUI(12);
            }
            return;
        }
        
        MergeData tmpData = Main.TableManager.GetMergeData(tmpMergeDataID);
        ItemData tmpItemData = Main.TableManager.GetItemData(tmpData.BaseItemID);

        // A recipe without debris gives 0 here, which still shows the result panel.
        CurSeltDebrisID = tmpData.StuffID6;

        SetupBaseItem(tmpItemData.ID);

        // The hint was turned off at the top, so SetupMergeMaterial replaces this ??? with the
        // cost.
        Lbl_DoBtnDesr.text = "???";
        Sprite_MI6_Icon.atlas = null; 
        Sprite_MI6_Icon.spriteName = string.Empty;
        Lbl_MI6_Name.text = string.Empty;
        Lbl_MI6_Number.text = string.Empty;
        Sprite_MI6_PlusAT1.gameObject.SetActive(false);
        Sprite_MI6_PlusAT2.gameObject.SetActive(false);

        SetupMergeMaterial(tmpData);
    }

    //200 ~ 299 is Debris
    public void LoadMergeItem(ushort DebrisID) {
        // The base item is drawn even when DebrisID matches no recipe; in that case the method
        // stops right after, leaving the slots, hint and CurSeltDebrisID as they were.
        ItemData tmpItemData  = Main.TableManager.GetItemData(SelectEqiItemID);
        SetupBaseItem(tmpItemData.ID);

        Dictionary<ushort, ushort> tmpMergeData = Main.TableManager.GetMergeMaterialByBaseID(tmpItemData.ID);
        if (!tmpMergeData.ContainsKey(DebrisID))
            return;
        
        bIsMI6_PingPong = false;
        // Set before SetupMergeMaterial and then used as the lookup key, cast back to ushort.
        CurSeltDebrisID = DebrisID;
        SetupMergeMaterial(Main.TableManager.GetMergeData(tmpMergeData[(ushort)CurSeltDebrisID]));
    }

    /// <summary>
    /// Lowers the locally stored counts by what the recipe in MergeDataIdx consumes: one base item,
    /// plus each StuffCount for every StuffID above 0. The StuffID7 resource is not touched here.
    /// For example, StuffCount1 of 4 with 10 owned leaves 6.
    /// </summary>
    public void DecMergeMaterialItem()
    {
        MergeData tmpData = Main.TableManager.GetMergeData(MergeDataIdx);

        if(tmpData.BaseItemID > 0) {
            GlobalFunction.SetupItemNums(tmpData.BaseItemID, GlobalFunction.GetItemNums(tmpData.BaseItemID) - 1);
        }
        if(tmpData.StuffID1 > 0) {
            GlobalFunction.SetupItemNums(tmpData.StuffID1, GlobalFunction.GetItemNums(tmpData.StuffID1) - tmpData.StuffCount1);
        }
        if(tmpData.StuffID2 > 0) {
            GlobalFunction.SetupItemNums(tmpData.StuffID2, GlobalFunction.GetItemNums(tmpData.StuffID2) - tmpData.StuffCount2);
        }
        if(tmpData.StuffID3 > 0) {
            GlobalFunction.SetupItemNums(tmpData.StuffID3, GlobalFunction.GetItemNums(tmpData.StuffID3) - tmpData.StuffCount3);
        }
        if(tmpData.StuffID4 > 0) {
            GlobalFunction.SetupItemNums(tmpData.StuffID4, GlobalFunction.GetItemNums(tmpData.StuffID4) - tmpData.StuffCount4);
        }
        if(tmpData.StuffID5 > 0) {
            GlobalFunction.SetupItemNums(tmpData.StuffID5, GlobalFunction.GetItemNums(tmpData.StuffID5) - tmpData.StuffCount5);
        }
        if(tmpData.StuffID6 > 0) {
            GlobalFunction.SetupItemNums(tmpData.StuffID6, GlobalFunction.GetItemNums(tmpData.StuffID6) - tmpData.StuffCount6);
        }
    }

    #endregion

    #region UIDragPanel Function
    /// <summary>
    /// The arrow hints follow the scroll state: Normal shows both, Afterward only the right one,
    /// Forward only the left one, and None hides both. Any other state changes nothing.
    /// </summary>
    public void OnDragState(UIDraggablePanel.DragState dragstate) {
        if(dragstate == UIDraggablePanel.DragState.Normal) {
            LeftArrowBG.gameObject.SetActive(true);
            RightArrowBG.gameObject.SetActive(true);
        }
        else if(dragstate == UIDraggablePanel.DragState.Afterward) {
            LeftArrowBG.gameObject.SetActive(false);
            RightArrowBG.gameObject.SetActive(true);
        }
        else if(dragstate == UIDraggablePanel.DragState.Forward) {
            LeftArrowBG.gameObject.SetActive(true);
            RightArrowBG.gameObject.SetActive(false);
        }
        else if(dragstate == UIDraggablePanel.DragState.None) {
            LeftArrowBG.gameObject.SetActive(false);
            RightArrowBG.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the picker and loads the recipe for the clicked debris. The hint is switched off and
    /// the scales reset here as well, because LoadMergeItem returns before doing so when the debris
    /// matches no recipe.
    /// </summary>
    private void OnCellDebrisClick(ItemData tmpItemData)
    {
        SwitchPnl_Debris(false);
        LoadMergeItem(tmpItemData.ID);
        bIsMI6_PingPong = false;
        Sprite_MI6_IconBG.gameObject.transform.localScale = MI6_BG_DefaultScale;
        Lbl_MI6_Plus.gameObject.transform.localScale = MI6_LblPLus_DefaultScale;
    }
    #endregion

    #region class __Cell
    /// <summary>
    /// Wraps one debris cell GameObject. It finds its icon, backgrounds and count label on first
    /// use through the static child names, and turns a click on the icon into DebrisCellClick
    /// carrying the cell's ItemData.
    /// </summary>
    private class __Cell
    {
        private GameObject _root;
        public GameObject Root { get { return _root; } }

        /// <summary>
        /// Looked up once in the constructor; the cells made in Init get the data for ID 0.
        /// </summary>
        private ItemData vItemData;

        private UIButtonDelegate _cellIconDelegate;
        public UIButtonDelegate cellIconDelegate
        {
            get
            {
                // Searches on the icon's own GameObject, so the cellIcon getter runs first.
                if(_cellIconDelegate == null)
                    GlobalFunction.FetchComponent<UIButtonDelegate>(cellIcon.gameObject, ref _cellIconDelegate);
                return _cellIconDelegate;
            }
        }

        private UILabel _cellNum;
        public UILabel cellNum
        {
            get
            {
                // Searches under Root for Name_CellNumber, which SetupDebrisCellComponentNames
                // must already have set.
                if(_cellNum == null)
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _cellNum, Name_CellNumber);
                return _cellNum;
            }
        }

        private UISprite _cellIcon;
        public UISprite cellIcon
        {
            get
            {
                if(_cellIcon == null)
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _cellIcon, Name_CellIcon);
                return _cellIcon;
            }
        }

        private UISprite _cellIconBG;
        public UISprite cellIconBG
        {
            get
            {
                if(_cellIconBG == null)
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _cellIconBG, Name_CellIconBG);
                return _cellIconBG;
            }
        }

        private UISprite _cellIconBG2;
        public UISprite cellIconBG2
        {
            get
            {
                if(_cellIconBG2 == null)
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _cellIconBG2, Name_CellIconBG2);
                return _cellIconBG2;
            }
        }

        private UISprite _cellPlusAT1;

        private UISprite _cellPlusAT2;

        /// <summary>
        /// Hooks the icon click at construction, which resolves cellIconDelegate and, through it,
        /// cellIcon.
        /// </summary>
        public __Cell(GameObject root, ushort id)
        {
            _root = root;
            vItemData = Main.TableManager.GetItemData(id);
            cellIconDelegate.OnClick_Event = OnDebrisClick;
        }
        
        public event DebrisEventHandler DebrisCellClick;
        private void OnDebrisClick(object sender, object e)
        {
            // With no subscribers the click does nothing.
            if(DebrisCellClick != null)DebrisCellClick(vItemData);
        }

        /// <summary>
        /// ID of the item the cell was built with, which is not necessarily the key it is stored
        /// under in _DebrisDic.
        /// </summary>
        public int ItemID { get { return vItemData.ID; } }
    }
    #endregion

    #region Set CellComponent Name
    /// <summary>
    /// Reads the names of the template cell's parts into the static Name_ fields through
    /// UIBase.SetupComponentName. It must run before the first __Cell is built, which is why Init
    /// calls it first.
    /// </summary>
    private void SetupDebrisCellComponentNames()
    {
        UIBase.SetupComponentName(Sprite_DebrisCellIcon, out Name_CellIcon);
        UIBase.SetupComponentName(Sprite_DebrisCellIconBG, out Name_CellIconBG);
        UIBase.SetupComponentName(Sprite_DebrisCellIconBG2, out Name_CellIconBG2);
        UIBase.SetupComponentName(Lbl_DebrisCellNumber, out Name_CellNumber);
    }
    #endregion
}
