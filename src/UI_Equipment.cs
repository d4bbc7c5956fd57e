/*
 * Drives the equipment screen, where the player picks a troop and equips or removes items for it.
 * Awake binds widgets by child object name, and Init records the template cell's component names
 * into static fields. Open builds the troop list and then calls LoadItems, which clones, reuses or
 * hides one cell per item and pads the list with placeholder cells. A cell's button raises
 * __Cell.EquipBtnClick, which OnEquipBtnClick handles by writing the item's owner to save data and
 * recording the change in ChgEqitDic. _Equipments holds the cells, keyed by item ID or by
 * NONITEMCELLID plus an offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Equipment : UIBase
{
    /// <summary>
    /// Button layout for an item owned by the current troop. SwitchEquipStatus applies it in the
    /// TROOP_CURRENT case, where the label reads "卸下".
    /// </summary>
    Vector3 cellBtnPos_TakeOff = new Vector3(-90f, 20f, 0);
    Vector3 cellBtnScale_TakeOff = new Vector3(135, 85, 0);
    string cellBtnSprite_TakeOff = "BTN_009_N";

    /// <summary>
    /// Button layout for an item with no owner (TROOP_NONE, label "裝上"). Its position and scale
    /// match the take-off layout, but the sprite differs.
    /// </summary>
    Vector3 cellBtnPos_Set = new Vector3(-90f, 20f, 0);
    Vector3 cellBtnScale_Set = new Vector3(135, 85, 0);
    string cellBtnSprite_Set = "BTN_001_N";

    /// <summary>
    /// Button layout for an item owned by another troop (TROOP_OTHER, label "更換"). The button is
    /// lower and wider to leave room for the owner's troop icon.
    /// </summary>
    Vector3 cellBtnPos_Change = new Vector3(-90f, 5f, 0);
    Vector3 cellBtnScale_Change = new Vector3(150, 50, 0);
    string cellBtnSprite_Change = "BTN_008_N";

    /// <summary>
    /// Position and scale of the corner check mark when the current troop owns the item.
    /// </summary>
    Vector3 EquipCheckPos_TakeOff = new Vector3(-32f, 102f, 0);
    Vector3 EquipCheckScale_TakeOff = new Vector3(70, 70, 0);

    /// <summary>
    /// Check mark layout for an item owned by another troop. The color is written on a 0–255 scale
    /// and divided by 255f when applied. For example, 131/255 gives about 0.51 for green and blue.
    /// </summary>
    Vector3 EquipCheckPos_Change = new Vector3(-120f, 64f, 0);
    Vector3 EquipCheckScale_Change = new Vector3(60, 60, 0);
    Color EquipCheckColor_Change = new Color(255f, 131f, 131f, 255f);

    /// <summary>
    /// Refresh_Total_Equipment_Value places Lbl_DmgPlus here: at SingleAttrDmgPos when one bonus
    /// slot is filled, and at DoubleAttrDmgPos when two to four are filled.
    /// </summary>
    Vector3 SingleAttrDmgPos = new Vector3(48.5f, 240, 0);
    Vector3 DoubleAttrDmgPos = new Vector3(243.5f, 280, 0);

    #region UI Property
    /// <summary>
    /// Each serialized widget below is assigned again in StartComponentLinks from the child whose
    /// GameObject name matches the field name.
    /// </summary>
    [SerializeField]
    public UILabel Lbl_HpPlus;

    [SerializeField]
    public UILabel Lbl_PlusArmorType1;

    [SerializeField]
    public UILabel Lbl_DmgPlus;

    [SerializeField]
    public UILabel Lbl_PlusArmorType2;

    [SerializeField]
    public UILabel Lbl_PlusArmorType3;

    [SerializeField]
    public UILabel Lbl_PlusArmorType4;

    [SerializeField]
    public UILabel Lbl_VS;

    /// <summary>
    /// One object named "Pnl_List" carries both the panel and the draggable panel.
    /// StartComponentLinks splits them by type into this field and the next.
    /// </summary>
    [SerializeField]
    public UIPanel Pnl_List;

    [SerializeField]
    public UIDraggablePanel Pnl_ListDraggable;

    [SerializeField]
    public UIGrid Grid_List;

    /// <summary>
    /// Template for a real item cell. AllocateCell clones it, and Init reads its local scale so the
    /// clones can keep it.
    /// </summary>
    [SerializeField]
    public UIDragPanelContents CellDragPanelContents ;

    /// <summary>
    /// Template for a placeholder cell, cloned for IDs at or above NONITEMCELLID.
    /// </summary>
    [SerializeField]
    public UIDragPanelContents Cell_NoItemDragPanelContents;

    /// <summary>
    /// The Btn_Cell group of fields below are widgets inside the template cell. Their object names
    /// are copied into the static Name_ fields, which each clone's __Cell uses to find its own
    /// copies.
    /// </summary>
    [SerializeField]
    public UIButton Btn_Cell;

    [SerializeField]
    public UIButtonDelegate Btn_CellDelegate;

    [SerializeField]
    public UILabel Lbl_CellBtnName;

    //格子按鈕底圖Sprite
    [SerializeField]
    public UISprite Sprite_CellBtnBG;

    //Cell 裝置名稱(文字)
    [SerializeField]
    public UILabel Lbl_ItemName;

    //Cell 裝置加成（文字）
    [SerializeField]
    public UILabel Lbl_ItemDesr;

    //Cell 裝置數量（文字）
    [SerializeField]
    public UILabel Lbl_Number;


    [SerializeField]
    public UILabel Lbl_PlusAT1;

    [SerializeField]
    public UILabel Lbl_PlusAT2;

    [SerializeField]
    public UISprite Sprite_CellPlusAT1;

    [SerializeField]
    public UISprite Sprite_CellPlusAT2;

    [SerializeField]
    public UISprite Sprite_CellPlusAT3;

    [SerializeField]
    public UISprite Sprite_CellPlusAT4;

    [SerializeField]
    public UISprite Sprite_EquipTroop;

    [SerializeField]
    public UISprite Sprite_EquipCheck;

    [SerializeField]
    public UISprite Sprite_ItemStar1;

    [SerializeField]
    public UISprite Sprite_ItemStar2;

    [SerializeField]
    public UISprite Sprite_ItemStar3;

    //Cell 裝置圖片(Sprite)
    [SerializeField]
    public UISprite Sprite_Icon;

    //Cell 裝置底圖(Sprite)
    [SerializeField]
    public UISprite Sprite_IconBG;

    [SerializeField]
    public UISprite Sprite_PlusAT1;

    [SerializeField]
    public UISprite Sprite_PlusAT2;

    [SerializeField]
    public UISprite Sprite_PlusArmorType1;

    [SerializeField]
    public UISprite Sprite_PlusArmorType2;

    [SerializeField]
    public UISprite Sprite_PlusArmorType3;

    [SerializeField]
    public UISprite Sprite_PlusArmorType4;

    [SerializeField]
    public UISprite Sprite_PlusATArrow1;

    [SerializeField]
    public UISprite Sprite_PlusATArrow2;

    [SerializeField]
    public UISprite Sprite_PlusATArrow3;

    [SerializeField]
    public UISprite Sprite_PlusATArrow4;


    [SerializeField]
    public UIButton BackButton;

    [SerializeField]
    public UIButtonDelegate BackButtonDelegate;

    [SerializeField]
    public UISlicedSprite BackButtonBG;

    [SerializeField]
    public UILabel Lbl_Title;

    [SerializeField]
    public UISprite Sprite_title;

    [SerializeField]
    public UISprite Sprite_CellBG;

    [SerializeField]
    public UILabel Lbl_Nude;

    [SerializeField]
    public UILabel Lbl_CellNoItemProvoke;

    [SerializeField]
    public UISprite Sprite_CellNoItemIconExplore;

    [SerializeField]
    public UISprite Sprite_CellNoItemIconFight;

    /// <summary>
    /// Delegate on the background sprite. Init wires its click to close the screen.
    /// </summary>
    [SerializeField]
    public UIButtonDelegate Sprite_BBG_Delegate;

    /// <summary>
    /// The arrow panels. Open shows or hides the arrows' background objects, which carry both the
    /// sprite and the click delegate.
    /// </summary>
    [SerializeField]
    public UIPanel RightArrow;

    [SerializeField]
    public UISlicedSprite RightArrowBG;

    [SerializeField]
    public UIButtonDelegate RightArrowDelegate;

    [SerializeField]
    public UIPanel LeftArrow;

    [SerializeField]
    public UISlicedSprite LeftArrowBG;

    [SerializeField]
    public UIButtonDelegate LeftArrowDelegate;

    /// <summary>
    /// Troop icon panel and its list. StartComponentLinks assigns the panel only when the component
    /// is a UIPanel.
    /// </summary>
    [SerializeField]
    public UIPanel Pnl_TroopIcon;

    [SerializeField]
    public UIGrid Grid_TIList;

    [SerializeField]
    public UIDragPanelContents TI_CellDragPanelContents;

    [SerializeField]
    public UISprite Sprite_TroopIcon;

    [SerializeField]
    public UISprite Sprite_ArmorType;

    #endregion

    #region Component Names
    /// <summary>
    /// Child object names inside a cell, filled by SetupBtnCellComponentNames during Init. They are
    /// static, so every instance and every __Cell shares them. Any __Cell widget getter returns a
    /// lookup by these names, so they must be set before a cell reads its widgets.
    /// </summary>
    protected static string Name_CellButton;
    protected static string Name_CellButtonBG;
    protected static string Name_CellButtonName;
    protected static string Name_CellButtonSideCheck;
    protected static string Name_CellButtonEquipTroop;
    protected static string Name_CellBG;
    protected static string Name_ItemIcon;
    protected static string Name_ItemIconBG;
    protected static string Name_ItemName;
    protected static string Name_ItemNumber;
    protected static string Name_PlusAttrDesr;
    protected static string Name_PlusArmorIcon1;
    protected static string Name_PlusArmorIcon2;
    protected static string Name_PlusArmorIcon3;
    protected static string Name_PlusArmorIcon4;
    protected static string Name_PlusArmorArrow1;
    protected static string Name_PlusArmorArrow2;
    protected static string Name_ItemStar1;
    protected static string Name_ItemStar2;
    protected static string Name_ItemStar3;
    protected static string Name_PlusAT1;
    protected static string Name_PlusAT2;
    #endregion

    #region Fields
    /// <summary>
    /// IDs at or above this value mark placeholder cells. LoadItems uses keys 1001 through 1006,
    /// and SortCell and ToCellName treat them apart from real items.
    /// </summary>
    private const ushort NONITEMCELLID = 1001;

    /// <summary>
    /// Cells are keyed by item ID for real items, or by NONITEMCELLID + n for placeholders. Cells
    /// are only added and hidden here, never removed, so each key is allocated once and reused.
    /// </summary>
    private readonly Dictionary<int, __Cell> _Equipments = new Dictionary<int, __Cell>();
    /// <summary>
    /// Number of placeholder cells the last LoadItems made visible (0, 1, or 6 minus the item
    /// count).
    /// </summary>
    private int CurNoItemCellNums;

    /// <summary>
    /// The template cell's local scale, reapplied to each clone after it is placed under the grid.
    /// </summary>
    private Vector3 CellScale;

    /// <summary>
    /// The grid's original cell height. LoadItems restores it on each call, or sets it 5 lower when
    /// one filler is added to an odd count of six or more.
    /// </summary>
    private float GridCellHeight;

    /// <summary>
    /// Index into TroopIconList of the troop shown. The arrows move it with wrap-around.
    /// </summary>
    private int CurSeltTroopIconListIdx;

    /// <summary>
    /// The troop whose equipment is shown and targeted by equip clicks. __Cell reads it through
    /// Main.UIManager.UIEquipment when its button is pressed.
    /// </summary>
    public byte  CurEquipTroopID;
    #endregion

    #region Outer Input
    /// <summary>
    /// Maps item ID to the troop it was last assigned to on this screen, with 0 meaning removed.
    /// Repeated changes overwrite the entry, so only the latest value per item remains. Nothing in
    /// this class clears it.
    /// </summary>
    public readonly Dictionary<UInt16, byte> ChgEqitDic =
        new Dictionary<ushort, byte>();
    #endregion


    /// <summary>
    /// Troop IDs the arrows cycle through, rebuilt by LoadTroopIcon on every Open.
    /// </summary>
    List<byte> TroopIconList = new List<byte>();




    #region boostrap
    /// <summary>
    /// Walks every MonoBehaviour under this object, inactive ones included because of the true
    /// argument, and assigns a field by the GameObject's name. Names not listed are ignored. Where
    /// one object carries two wanted components, a type check sends each to its own field.
    /// </summary>
    void StartComponentLinks()
    {
        MonoBehaviour[] objs = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        foreach (MonoBehaviour obj in objs)
        {
            switch (obj.gameObject.name)
            {
                case "Lbl_HpPlus": Lbl_HpPlus = obj as UILabel; break;
                case "Lbl_PlusArmorType1": Lbl_PlusArmorType1 = obj as UILabel; break;
                case "Lbl_DmgPlus": Lbl_DmgPlus = obj as UILabel; break;
                case "Lbl_PlusArmorType2": Lbl_PlusArmorType2 = obj as UILabel; break;
                case "Lbl_PlusArmorType3": Lbl_PlusArmorType3 = obj as UILabel; break;
                case "Lbl_PlusArmorType4": Lbl_PlusArmorType4 = obj as UILabel; break;
                case "Lbl_VS": Lbl_VS = obj as UILabel; break;
                case "Pnl_List":
                    if (obj is UIPanel)
                        Pnl_List = obj as UIPanel;
                    else if (obj is UIDraggablePanel)
                        Pnl_ListDraggable = obj as UIDraggablePanel;
                    break;
                 case "Grid_List": Grid_List = obj as UIGrid; break;
                 case "Cell": CellDragPanelContents = obj as UIDragPanelContents; break;
                 case "Cell_NoItem": Cell_NoItemDragPanelContents =  obj as UIDragPanelContents; break;

                case "Btn_Cell":
                    if (obj is UIButton)
                        Btn_Cell = obj as UIButton;
                    else if (obj is UIButtonDelegate)
                        Btn_CellDelegate = obj as UIButtonDelegate;
                    break;
                case "Lbl_CellBtnName": Lbl_CellBtnName = obj as UILabel; break;
                case "Sprite_CellBtnBG": Sprite_CellBtnBG = obj as UISprite; break;
                case "Lbl_ItemName":  Lbl_ItemName = obj as UILabel; break;
                case "Lbl_ItemDesr": Lbl_ItemDesr = obj as UILabel; break;
                case "Lbl_Number": Lbl_Number = obj as UILabel; break;
                case "Lbl_PlusAT1": Lbl_PlusAT1 = obj as UILabel; break;
                case "Lbl_PlusAT2":  Lbl_PlusAT2 = obj as UILabel; break;
                case "Sprite_CellPlusAT1": Sprite_CellPlusAT1 = obj as UISprite; break;
                case "Sprite_CellPlusAT2": Sprite_CellPlusAT2 = obj as UISprite; break;
                case "Sprite_CellPlusAT3": Sprite_CellPlusAT3 = obj as UISprite; break;
                case "Sprite_CellPlusAT4": Sprite_CellPlusAT4 = obj as UISprite; break;
                case "Sprite_EquipTroop":  Sprite_EquipTroop = obj as UISprite; break;
                case "Sprite_EquipCheck":  Sprite_EquipCheck = obj as UISprite; break;
                case "Sprite_ItemStar1": Sprite_ItemStar1 = obj as UISprite; break;
                case "Sprite_ItemStar2": Sprite_ItemStar2 = obj as UISprite; break;
                case "Sprite_ItemStar3": Sprite_ItemStar3 = obj as UISprite; break;
                case "Sprite_Icon": Sprite_Icon = obj as UISprite; break;
                case "Sprite_IconBG": Sprite_IconBG = obj as UISprite; break;
                case "Sprite_PlusAT1": Sprite_PlusAT1 = obj as UISprite; break;
                case "Sprite_PlusAT2": Sprite_PlusAT2 = obj as UISprite; break;
                case "Sprite_PlusArmorType1": Sprite_PlusArmorType1 = obj as UISprite; break;
                case "Sprite_PlusArmorType2":  Sprite_PlusArmorType2 = obj as UISprite; break;
                case "Sprite_PlusArmorType3": Sprite_PlusArmorType3 = obj as UISprite; break;
                case "Sprite_PlusArmorType4": Sprite_PlusArmorType4 = obj as UISprite; break;
                
                case "Sprite_PlusATArrow1":  Sprite_PlusATArrow1 = obj as UISprite; break;
                case "Sprite_PlusATArrow2": Sprite_PlusATArrow2 = obj as UISprite; break;
                case "Sprite_PlusATArrow3": Sprite_PlusATArrow3 = obj as UISprite; break;
                case "Sprite_PlusATArrow4": Sprite_PlusATArrow4 = obj as UISprite; break;
                // "BackButton" holds both the UIButton and its click delegate.
                case "BackButton": if (obj is UIButton)
                    BackButton = obj as UIButton;
                else if (obj is UIButtonDelegate)
                    BackButtonDelegate = obj as UIButtonDelegate;
                    break;
                case "BackButtonBG": BackButtonBG = obj as UISlicedSprite; break;
                case "Lbl_Title": Lbl_Title = obj as UILabel; break;
                case "Sprite_title": Sprite_title = obj as UISprite; break;
                case "Sprite_CellBG": Sprite_CellBG = obj as UISprite; break;
                case "Lbl_Nude": Lbl_Nude = obj as UILabel; break;
                case "Lbl_CellNoItemProvoke": Lbl_CellNoItemProvoke = obj as UILabel; break;
                case "Sprite_CellNoItemIconExplore": Sprite_CellNoItemIconExplore = obj as UISprite; break;
                case "Sprite_CellNoItemIconFight": Sprite_CellNoItemIconFight = obj as UISprite; break;
                
                case "Sprite_BBG": Sprite_BBG_Delegate = obj as UIButtonDelegate; break;
                // Each arrow background object holds both the sliced sprite, which Open toggles,
                // and the delegate, which Init wires.
                case "RightArrowBG":  if (obj is UISlicedSprite)
                    RightArrowBG = obj as UISlicedSprite;
                else if (obj is UIButtonDelegate)
                    RightArrowDelegate = obj as UIButtonDelegate; break;
                case "LeftArrowBG": if (obj is UISlicedSprite)
                    LeftArrowBG = obj as UISlicedSprite;
                else if (obj is UIButtonDelegate)
                    LeftArrowDelegate = obj as UIButtonDelegate; break;
                case "Pnl_TroopIcon": if (obj is UIPanel)
                    Pnl_TroopIcon = obj as UIPanel; break;
                case "Grid_TIList": Grid_TIList = obj as UIGrid; break;
                case "TI_Cell":  TI_CellDragPanelContents = obj as UIDragPanelContents;; break;
                case "Sprite_TroopIcon": Sprite_TroopIcon = obj as UISprite; break;
                case "Sprite_ArmorType": Sprite_ArmorType = obj as UISprite; break;
                
                    
                
            }
        }
    }
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// Widgets must be linked before Init, because Init dereferences them straight away.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        Init();
    }
    #endregion

    #region UIFramework
    /// <summary>
    /// Component names must be recorded first: the __Cell built below for the first grid child
    /// reads its button delegate by those names. The template scale and grid cell height are
    /// captured here, before LoadItems changes the cell height.
    /// </summary>
    public void Init()
    {
        SetupBtnCellComponentNames();

        BackButtonDelegate.OnClick_Event = OnCloseClick;
        //設定進到這個UI時第一格裝備格的樣子

        Lbl_Title.text = "裝備";
        Lbl_Nude.text = "按下『裝上』按鈕來使用裝備.";
        Lbl_CellNoItemProvoke.text = "請搜集更多裝備!";

        GlobalFunction.SetSprite(Sprite_CellNoItemIconExplore, "Main_4", string.Empty);
        GlobalFunction.SetSprite(Sprite_CellNoItemIconFight, "Main_1", string.Empty);

        CellScale = CellDragPanelContents.gameObject.transform.localScale;
        GridCellHeight = Grid_List.cellHeight;
        Sprite_BBG_Delegate.OnClick_Event = OnCloseClick;

        LeftArrowDelegate.OnClick_Event = OnTroopArrowClick;
        // Tags 0 and 1 match TroopArrowType.Left and Right, which OnTroopArrowClick tests.
        LeftArrowDelegate.Tag = 0;
        RightArrowDelegate.OnClick_Event = OnTroopArrowClick;
        RightArrowDelegate.Tag = 1;


        // Both arrows start hidden. Open shows them only when more than one troop can be chosen.
        LeftArrowBG.gameObject.SetActive(false);
        RightArrowBG.gameObject.SetActive(false);


        // The grid's children from the scene are renamed and deactivated. The first child is
        // wrapped as a real cell with ID 0, and the rest as placeholders. None of them go into
        // _Equipments, so LoadItems works only with clones made by AllocateCell.
        Transform List = Grid_List.transform;

        for(int i = 0 ; i < List.childCount ; i++ )
        {
            Transform Cell = List.GetChild(i);
            __Cell tmp_Cell = null;
            if (i == 0)
            {
                tmp_Cell = new __Cell(Cell.gameObject, 0);
                tmp_Cell.Root.name = "O_Cell";

            }
            else
            {
                tmp_Cell = new __Cell(Cell.gameObject, NONITEMCELLID);
                tmp_Cell.Root.name = "O_Cell_No";
            }
            tmp_Cell.Root.SetActive(false);
           

        }
    }

    /// <summary>
    /// Closes this screen through the UI manager using its UI_NUM value. The back button, the
    /// background and the Escape key all lead here.
    /// </summary>
    private void OnCloseClick(object sender, System.Object e)
    {
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_EQUIPMENT);
    }

    /// <summary>
    /// After the base close, the troop screen, if present, refreshes its equipment display and
    /// re-enables the background delegate that Open disabled.
    /// </summary>
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        base.Close(AniPlayer);
        if (Main.UIManager.UITroop != null)
        {
            Main.UIManager.UITroop.UpdateUnitCellEquip();
            Main.UIManager.UITroop.SSprite_BG_DelegateActive = true;
        }
    }

    /// <summary>
    /// Moves through TroopIconList with wrap-around, then redraws. For example, with three troops,
    /// Right from index 2 goes to 0, and Left from index 0 goes to 2.
    /// </summary>
    private void OnTroopArrowClick(object Sender ,object e)
    {
        if (Sender == null) return;
        UIButtonDelegate UI_Sender = Sender as UIButtonDelegate;
        if (UI_Sender == null) return;

        if(UI_Sender.Tag == (int)TroopArrowType.Right)
        {
                CurSeltTroopIconListIdx = (CurSeltTroopIconListIdx + 1) % TroopIconList.Count ;
                CurEquipTroopID = TroopIconList[CurSeltTroopIconListIdx];
          
        }
        else if (UI_Sender.Tag == (int)TroopArrowType.Left)
        {
                CurSeltTroopIconListIdx--;
                if ( CurSeltTroopIconListIdx < 0)
                {
                    CurSeltTroopIconListIdx = TroopIconList.Count- 1;

                }
                CurEquipTroopID = TroopIconList[CurSeltTroopIconListIdx];
        
        }
        // Reloading after the troop change refreshes the totals, the visible cells and each
        // button's state for the new troop.
        LoadItems();


    }

    /// <summary>
    /// Takes the troop picked on the troop screen, rebuilds the troop list, then finds that troop's
    /// index. With the list {3, 7, 12} and troop 7, the index becomes 1. If the troop is missing or
    /// is the only one, the index stays 0 and CurEquipTroopID keeps the troop screen's value.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);

        //檢查從哪一個單位進來的 => 先把該單位的cell load到第一個
        CurEquipTroopID = Main.UIManager.UITroop.CurEquipTroopID;

        //載圖
        LoadTroopIcon();

        //記錄出現的idx
        CurSeltTroopIconListIdx = 0;

        if(TroopIconList.Count > 1)
        {
            for(int i = 0  ; i < TroopIconList.Count ; i++)
            {
                if(TroopIconList[i] == CurEquipTroopID)
                {

                    //記錄目前出現的idx
                    CurSeltTroopIconListIdx = i;
                        break;
                    }
            }
        }

        // The troop screen's background delegate stays off while this screen is open, and Close
        // turns it back on.
        LoadItems();
        if (Main.UIManager.UITroop != null)
        {
            Main.UIManager.UITroop.SSprite_BG_DelegateActive = false;
        }

        // The arrows are shown only when there is more than one troop to switch to.
        LeftArrowBG.gameObject.SetActive(TroopIconList.Count > 1);
        RightArrowBG.gameObject.SetActive(TroopIconList.Count > 1);
    }


    /// <summary>
    /// When the open animation ends, the beginner manager is told that this UI opened. When the
    /// close animation ends, if the equipment tutorial step is still pending, that step and
    /// UnitLvUp are marked finished and message 009_003 is sent. A cell click runs the same
    /// sequence behind the same check.
    /// </summary>
    public override void WhenAnimationFinish(UI_AnimationStatus status)
    {
        base.WhenAnimationFinish(status);
        switch (status)
        {
            case UI_AnimationStatus.Open:
                Main.BeginerManager.UiOpenCheck((int)UI_NUM.UI_EQUIPMENT);
                break;
            case UI_AnimationStatus.Close:
                if (Main.BeginerManager.BeginerCheck((int)eGameStep.Equipment))
                {
                    Main.BeginerManager.BeginerFinish((int)eGameStep.UnitLvUp);
                    Main.BeginerManager.BeginerFinish((int)eGameStep.Equipment);
                    Main.NetManage.SendMsg_009_003();
                }
                break;
        }
    }

    #endregion
    /// <summary>
    /// Copies the object name of each template widget into its static field. Note the pairings: the
    /// cell armor icons come from Sprite_CellPlusAT1–4, the arrow names from Sprite_PlusAT1/2, and
    /// the value labels from Lbl_PlusAT1/2.
    /// </summary>
    private void SetupBtnCellComponentNames()
    {
        SetupComponentName(Btn_Cell, out Name_CellButton);
        SetupComponentName(Sprite_CellBtnBG, out Name_CellButtonBG);
        SetupComponentName(Lbl_CellBtnName, out Name_CellButtonName);
        SetupComponentName(Sprite_EquipCheck, out Name_CellButtonSideCheck);
        SetupComponentName(Sprite_EquipTroop, out Name_CellButtonEquipTroop);
        SetupComponentName(Sprite_CellBG, out Name_CellBG);
        SetupComponentName(Sprite_Icon, out Name_ItemIcon);
        SetupComponentName(Sprite_IconBG, out Name_ItemIconBG);
        SetupComponentName(Lbl_ItemName, out Name_ItemName);
        SetupComponentName(Lbl_Number, out Name_ItemNumber);
        SetupComponentName(Lbl_ItemDesr, out Name_PlusAttrDesr);
        SetupComponentName(Sprite_CellPlusAT1, out Name_PlusArmorIcon1);
        SetupComponentName(Sprite_CellPlusAT2, out Name_PlusArmorIcon2);
        SetupComponentName(Sprite_CellPlusAT3, out Name_PlusArmorIcon3);
        SetupComponentName(Sprite_CellPlusAT4, out Name_PlusArmorIcon4);
        SetupComponentName(Sprite_PlusAT1, out Name_PlusArmorArrow1);
        SetupComponentName(Sprite_PlusAT2, out Name_PlusArmorArrow2);
        SetupComponentName(Sprite_ItemStar1, out Name_ItemStar1);
        SetupComponentName(Sprite_ItemStar2, out Name_ItemStar2);
        SetupComponentName(Sprite_ItemStar3, out Name_ItemStar3);
        SetupComponentName(Lbl_PlusAT1, out Name_PlusAT1);
        SetupComponentName(Lbl_PlusAT2, out Name_PlusAT2);
        
    }

    /// <summary>
    /// Builds a cell's object name. For example, 1003 becomes "NoItem_2" and 705 becomes
    /// "Equipment_705".
    /// </summary>
    protected string ToCellName(int index)
    {
        if (index >= NONITEMCELLID )
            return string.Format("NoItem_{0}", index - NONITEMCELLID);
        else
            return string.Format("Equipment_{0}", index);
       
    }

    //cell 的建立
    private void AllocateCell<T>(UInt16 id, ref T obj)
        where T : class
    {
        // Clones only when T is __Cell, and any other T leaves obj untouched. The template is
        // chosen by ID, and the clone goes under the grid at zero with the template's scale.
        // Dictionary.Add throws on a duplicate key, so callers check TryGetValue first.
        GameObject go = null;

        if (typeof(T) == typeof(__Cell))
        {
            if (id >= NONITEMCELLID)
            {
                go = Instantiate(Cell_NoItemDragPanelContents.gameObject) as GameObject;
            }
            else
            {
                go = Instantiate(CellDragPanelContents.gameObject) as GameObject;
            }
            go.name =  ToCellName(id);
            go.transform.parent = Grid_List.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = CellScale;
            __Cell add_Cell = new __Cell(go, id);

            _Equipments.Add(id, add_Cell);
            obj = add_Cell as T;
        }
    }


    /// <summary>
    /// Collects only cells active in the hierarchy, so LoadItems must finish showing and hiding
    /// cells before calling this. A cell with a larger Parm1 is swapped ahead of one with a smaller
    /// value; for example, [A(1), B(3)] becomes [B, A]. A placeholder found before position i is
    /// swapped into position i, which pushes placeholders toward the end.
    /// </summary>
    private void SortCell()
    {
        __Cell[] sort_Cell = new __Cell[_Equipments.Count];
        int num = 0;
        foreach (__Cell cell in _Equipments.Values)
        {
            if (!cell.Root.gameObject.activeInHierarchy)
            {
                continue;
            }
            sort_Cell[num++] = cell;
        }
        for (int i = 0; i < num; i++)
        {
            for (int j = 0; j < num; j++)
            {
                if (sort_Cell[j].ItemID >=  NONITEMCELLID)
                {
                    if (j >= i)
                        continue;
                    __Cell cell = sort_Cell[j];
                    sort_Cell[j] = sort_Cell[i];
                    sort_Cell[i] = cell;
                }
                else
                {


                    ItemData currentItem = Main.TableManager.GetItemData((ushort)sort_Cell[j].ItemID);
                    ItemData nextItem = Main.TableManager.GetItemData((ushort)sort_Cell[i].ItemID);

                    if (currentItem.ID >= NONITEMCELLID
                        || nextItem.ID >= NONITEMCELLID)
                    {
                       
                            continue;
                        
                    }

                    if (currentItem.Parm1 < nextItem.Parm1)
                    {
                        __Cell cell = sort_Cell[j];
                        sort_Cell[j] = sort_Cell[i];
                        sort_Cell[i] = cell;
                    }
                }
            }
        }
        // Each sorted cell's object name gets its order index as a prefix, such as "0 :
        // Equipment_705", before Grid_List.Reposition runs.
        for (int k = 0; k < num; k++)
        {
            sort_Cell[k].Root.transform.name = string.Format("{0} : {1}",k, ToCellName( sort_Cell[k].ItemID));
            sort_Cell[k].Root.transform.parent = Grid_List.transform;
            _Equipments[sort_Cell[k].ItemID] = sort_Cell[k];
        }

    }

    /// <summary>
    /// 更新部隊卡左上角的裝備加成數值
    /// </summary>
    public void Refresh_Total_Equipment_Value()
    {

        //把生命值先藏起來，因為還沒有這樣的裝備

        Lbl_HpPlus.gameObject.SetActive(false);








        //部隊ICON



        DataInfo dataInfo = Main.TableManager.GetDataInfo(CurEquipTroopID);
        // Shows the current troop's picture and army-type icon at the top of the troop card.
        GlobalFunction.SetupSprite(Sprite_TroopIcon, dataInfo.ID, GlobalFunction.GetUnitPicName);


        

        GlobalFunction.SetArmyTypeIcon(CurEquipTroopID, Sprite_ArmorType);


        float[] attrs;

        // attrs holds the troop's summed bonus for each Equipment_Tag index. The troop counts as
        // having no bonuses when attrs is null or every entry is 0.
        Main.SaveData.Equipment.GetEquip_Value_By_TroopId(CurEquipTroopID, out attrs); 

        bool  nude_flag = true;
        int index;
        //判斷部隊是否是光頭


        if (attrs != null)
        {
            for (index = 0; index < attrs.Length; index++)
            {
                if (attrs[index] != 0)
                {
                    nude_flag = false;
                    break;
                }
            }
        }



        //如果是光頭部隊
        if(nude_flag)
        {
            //vs文字消失
            Lbl_VS.gameObject.SetActive(false);
            
            //"按下装上按键来使用装备。"showup!
            Lbl_Nude.gameObject.SetActive(true);

        }
        //如果不是光頭部隊
        else
        {
            //vs文字出現
            Lbl_VS.gameObject.SetActive(true);
            
            //"按下装上按键来使用装备。"showdown!
            Lbl_Nude.gameObject.SetActive(false);
       
        }

       






        // Counts positive bonuses whose index is below Equipment_Tag.byAtt, filling display slots
        // 1 to 4 in order. Any count past four falls through the switch and is not shown.
        // Lbl_DmgPlus moves to the single position only while one slot is filled.
        int plusAttrCount = 0;

        //這裡要檢查每個部隊有哪幾種額外能力，並呈現他們。
        for (index = 0; index < attrs.Length; index++)
            {
      

        //判斷遍析到的裝備Tag有沒有被裝備在這個部隊上面

        //這個地方檢查過卻還會執行是因為
        //所有部隊的Cell將被巡訪，故會發現很多小於1的例外
        if (attrs[index] <= 0)
                {
                    // A zero or negative value means the troop has no bonus of that kind.
                    continue;
                }

                //還要檢查tag有沒有超出界線

                if (index >= (int)Equipment_Tag.byAtt)
                {
                    // The attack bonus at byAtt and anything after it are not shown in the slots.
                    // The attack bonus is shown below through Lbl_DmgPlus.
                    continue;
                }




                 plusAttrCount++;

 
                switch (plusAttrCount)
                {
                    case 1:
                        Sprite_PlusATArrow1.gameObject.SetActive(true);
                        Sprite_PlusArmorType1.gameObject.SetActive(true);
                        GlobalFunction.Set_WeaponIcon_Sprite(index, Sprite_PlusArmorType1);
                     
                        Lbl_PlusArmorType1.text = string.Format(" + {0}", attrs[index]);
                        Lbl_DmgPlus.gameObject.transform.localPosition = SingleAttrDmgPos;
                        break;
                    case 2:
                        Sprite_PlusATArrow2.gameObject.SetActive(true);
                        Sprite_PlusArmorType2.gameObject.SetActive(true);
                        GlobalFunction.Set_WeaponIcon_Sprite(index, Sprite_PlusArmorType2);
                        Lbl_PlusArmorType2.text = string.Format(" + {0}", attrs[index]);
                        Lbl_DmgPlus.gameObject.transform.localPosition = DoubleAttrDmgPos;
                        break;
                    case 3:
                        Sprite_PlusATArrow3.gameObject.SetActive(true);
                        Sprite_PlusArmorType3.gameObject.SetActive(true);
                        GlobalFunction.Set_WeaponIcon_Sprite(index, Sprite_PlusArmorType3);
                        Lbl_PlusArmorType3.text = string.Format(" + {0}", attrs[index]);
                        Lbl_DmgPlus.gameObject.transform.localPosition = DoubleAttrDmgPos;
                        break;
                    case 4:
                        Sprite_PlusATArrow4.gameObject.SetActive(true);
                        Sprite_PlusArmorType4.gameObject.SetActive(true);
                        GlobalFunction.Set_WeaponIcon_Sprite(index, Sprite_PlusArmorType4);
                        Lbl_PlusArmorType4.text = string.Format(" + {0}", attrs[index]);
                        Lbl_DmgPlus.gameObject.transform.localPosition = DoubleAttrDmgPos;

                        break;
                }






            }

        // Clears the slots left unused this pass, counting on from the filled count. With one
        // bonus, slots 2, 3 and 4 are hidden and their text emptied.
        if (plusAttrCount < 4)
        {


            for (int fillIndex = plusAttrCount; fillIndex < 4; fillIndex++)
            {


                plusAttrCount++;

                switch (plusAttrCount)
                {
                    case 1:
                        Sprite_PlusATArrow1.gameObject.SetActive(false);
                        Sprite_PlusArmorType1.gameObject.SetActive(false);
                        Lbl_PlusArmorType1.text = string.Empty;
                        break;
                    case 2:
                        Sprite_PlusATArrow2.gameObject.SetActive(false);
                        Sprite_PlusArmorType2.gameObject.SetActive(false);
                        Lbl_PlusArmorType2.text = string.Empty;
                        break;
                    case 3:
                        Sprite_PlusATArrow3.gameObject.SetActive(false);
                        Sprite_PlusArmorType3.gameObject.SetActive(false);
                        Lbl_PlusArmorType3.text = string.Empty;
                        break;
                    case 4:
                        Sprite_PlusATArrow4.gameObject.SetActive(false);
                        Sprite_PlusArmorType4.gameObject.SetActive(false);
                        Lbl_PlusArmorType4.text = string.Empty;

                        break;
                }



            }
        }


         //判斷有沒有攻擊能力加成，如果沒有，就不顯示，有的話，就顯示
                if (attrs[(int)Equipment_Tag.byAtt] <= 0)
                {
                    // The damage label shows only when the byAtt entry is positive.
                    Lbl_DmgPlus.gameObject.SetActive(false);
                }
                else
                {
                    Lbl_DmgPlus.gameObject.SetActive(true);
                    // A value whose tenths digit is 0 prints as a whole number. For example, 5.0
                    // gives 50 % 10 = 0 and shows "傷害 + 5%", while 2.5 gives 25 % 10 = 5 and shows
                    // "傷害 + 2.5%".
                    if ((attrs[(int)Equipment_Tag.byAtt] * 10f % 10f) == 0f)
                {
                    Lbl_DmgPlus.text = string.Format("傷害 + {0}%", (int)attrs[(int)Equipment_Tag.byAtt]);
                }
                else
                {
                    Lbl_DmgPlus.text = string.Format("傷害 + {0:0.0}%", attrs[(int)Equipment_Tag.byAtt]);
                }
                    }









    }



    /// <summary>
    /// 判斷兵科
    /// </summary>
    byte  GetTroopKind(byte TroopID)
    {
        // The kind is the troop's ArmyType from the data table, except that troop IDs 36 and above
        // are always kind 9. The kind indexes NewEquipNums and AvailEquipNums, and is compared
        // with an item's Parm2.
        byte kind = Main.TableManager.GetDataInfo(TroopID).ArmyType;
        if(TroopID >= 36)
        {
            kind = 9;

        }

        return kind;
    }

    /// <summary>
    /// 道具出場
    /// 目的：進入這個UI的時候
    /// 需求：所有符合這個UI出現特徵的裝備都要出現
    /// 已得包含已裝備跟未裝備
    /// 兩種要遍歷的方向:會取數量大於0的各裝備的partity是否是為所指定的部隊，如果沒有就扔到最後面
    /// </summary>
    public void LoadItems()
    {
        // availCnt counts the real item cells shown on this pass, which decides the placeholder
        // padding below.
        UInt16 itemID;
        int availCnt = 0;
        CurNoItemCellNums = 0;
        // Totals are redrawn first, so they match the troop whose items are being listed.
        Refresh_Total_Equipment_Value();
        __Cell tmpCell;
        byte curSeltKind = (byte)GetTroopKind(CurEquipTroopID);

        // Sets the new-equipment count for the current troop's kind to 0.
        Main.SaveData.Equipment.NewEquipNums[curSeltKind] = 0;
        // ItemAy index i maps to item ID i + 701, so index 4 is item 705. Items never gained, or
        // whose Parm2 kind differs from the troop's, have their existing cell hidden instead of
        // shown.
        for (int i = 0; i < Main.SaveData.Equipment.ItemAy.Length; i++)//巡訪裝備
        {
            
            ItemData tmpitemData = Main.TableManager.GetItemData((UInt16)(i + 701));
            itemID = tmpitemData.ID;


            //不是所建種族的裝備就不會出現
            if(!Main.SaveData.Equipment.IsEverGain(itemID))
            {

                if (_Equipments.TryGetValue(itemID, out tmpCell))
                {
                    tmpCell.Root.SetActive(false);
                }
                continue;
            }
            else if (tmpitemData.Parm2 != curSeltKind)
            {

                if (_Equipments.TryGetValue(itemID, out tmpCell))
                {
                    tmpCell.Root.SetActive(false);
                }



                continue;
            }
            //cell已經產生了嗎
            if (!_Equipments.TryGetValue(itemID, out tmpCell))
            {
                // A cell is cloned the first time an item qualifies, and reused on later loads.
                AllocateCell(itemID, ref tmpCell);
            }
            tmpCell.Root.SetActive(true);
            // Removing the handler before adding it keeps exactly one subscription, however many
            // times LoadItems runs for the same cell.
            tmpCell.EquipBtnClick -= OnEquipBtnClick;
            tmpCell.EquipBtnClick += OnEquipBtnClick;
            tmpCell.itemName.text = tmpitemData.Name;
            GlobalFunction.SetSprite(tmpCell.cellBG, GLOBALCONST.EQUIPMENT_CELL_BG, string.Empty);
            GlobalFunction.SetEqiStarAndBG(itemID, true, tmpCell.itemStar1, tmpCell.itemStar2,
                                             tmpCell.itemStar3, tmpCell.itemIcon, tmpCell.itemIconBG, null);
            GlobalFunction.SetSprite_and_Value_For_Equipment(tmpitemData, tmpCell.itemName,
                tmpCell.plusArmorIcon1, tmpCell.plusArmorArrow1, tmpCell.plusArmorIcon2, tmpCell.plusArmorIcon3,
                tmpCell.plusArmorArrow2, tmpCell.plusArmorIcon4, tmpCell.plusAT1, tmpCell.plusAT2, tmpCell.plusAttrDesr);
            // The count label stays hidden, even though SwitchEquipStatus writes its text for
            // items owned by another troop.
            tmpCell.itemNumber.gameObject.SetActive(false);
            // UiAttrCheck reads which bonus widgets are active, so it runs after the widgets are
            // filled and after the cell is activated, since activeInHierarchy is false under an
            // inactive root. SwitchEquipStatus then sets the button to match the item's owner.
            UiAttrCheck(tmpCell);
            SwitchEquipStatus(itemID);


            availCnt++;


          
            
        }
        // With fewer than six items, placeholders pad the list to six. For example, four items
        // show placeholders 1001 and 1002, and zero items show 1001 through 1006.
        Grid_List.cellHeight = GridCellHeight;
        if ((availCnt) < 6)
        {
            for (UInt16 i = 0; i < 6 - availCnt; i++)
            {
                
                if (_Equipments.TryGetValue((UInt16)(NONITEMCELLID + i), out tmpCell))
                {
                     tmpCell.Root.SetActive(true);
                }
                else
                {
                    //因為nums 是從0開始算，左後一個idx為5 所以第七個就是6
                    AllocateCell((UInt16)(NONITEMCELLID + i), ref tmpCell);
                    tmpCell.Root.gameObject.SetActive(true);

                }
          
            }

            //紀錄出現的NoItme有幾個
            CurNoItemCellNums = 6 - availCnt;

            //按鈕曾型拉回來
            Grid_List.cellHeight = GridCellHeight;
        }
        else if (availCnt % 2 == 1)
        {

            // Six or more items in an odd count get one placeholder (1001) to even out the rows,
            // and the grid cell height is reduced by 5. For example, seven items get one filler,
            // and eight get none.
            if (_Equipments.TryGetValue(NONITEMCELLID, out tmpCell))
            {
                 tmpCell.Root.SetActive(true);
            }
            else
            {
                AllocateCell(NONITEMCELLID, ref tmpCell);
            }
            tmpCell.Root.gameObject.SetActive(true);

            //紀錄出現的NoItme有幾個
            CurNoItemCellNums = 1;

            Grid_List.cellHeight = GridCellHeight - 5f;
        }


        
        //把不需要顯示的格子藏起來
        for (int i =  NONITEMCELLID + CurNoItemCellNums; i < NONITEMCELLID + 6;i++)
        {
            if (_Equipments.TryGetValue((UInt16)i, out tmpCell))
            {
                tmpCell.Root.SetActive(false);
            }
        }
       




        // Sorting comes after all visibility changes because SortCell skips inactive cells. The
        // grid then repositions its children and the scroll panel returns to its start.
        SortCell();
        Grid_List.Reposition();
        Pnl_ListDraggable.ResetPosition();
    }







    /// <summary>
    /// 建立可切換的部隊清單
    /// </summary>
    private void LoadTroopIcon()
    {

        //出現條件對應的idx都要為大於0
         Main.SaveData.Equipment.RefreshAvailEqiNums(true);
        // The equipment counts are refreshed first, because the loop reads AvailEquipNums for each
        // troop's kind.
        byte RaceKind;

        //清空狀態
        TroopIconList.Clear();
        //不顯示野蠻人部隊
        for(byte i = (byte)eArmyID.HG_Captain ; i <= (byte)eArmyID.SA_HellShadow; i ++)
        {
            // A troop is listed only if its kind has available equipment, and either its tech is
            // opened or it has a positive quantity.
            RaceKind = GetTroopKind(i);


            //如果最佳種族數量是0
            if(Main.SaveData.Equipment.AvailEquipNums[RaceKind] == 0)
            {
                continue;
            }
            else if ((Main.SaveData.Tech_Tree.Opened(i) == false)
                && (Main.SaveData.TroopS.Quant[i] <= 0))
            {
                continue;

            }


                TroopIconList.Add(i);






            }

        

        
       
    

    }

    /// <summary>
    /// 當效果數目有不同，要改變位置。一共有四種情形
    /// 左邊的永遠都對齊
    /// 1.基礎1
    /// 2.裝備1
    /// 3.裝備2
    /// 4.裝備1及裝備2
    /// 5.都沒有
    ///  如果有負面加成，按照左邊的結構即可，位置不一樣
    ///  按照左排序：TmpCell. plusArmorIcon1，plusArmorIcon2，plusAttrDesr ，plusArmorIcon3
    /// </summary>
    private void UiAttrCheck(__Cell tmpCell)
    {
        //基本值就是1
        int plusAttrNum = 1;


        //判斷正面能力是否為1
        if(tmpCell.plusArmorIcon3.gameObject.activeInHierarchy == true)
        {
            // plusAttrNum is 1, plus one if plusArmorIcon3 is active, plus one if plusAttrDesr is
            // active, so it ranges from 1 to 3. Each case keeps the widgets' x and z and sets a
            // fixed y.
            plusAttrNum ++;
        }

        //判斷負面狀態能力有沒有（要讓兩套負面狀態取得相同的位置）
        if (tmpCell.plusAttrDesr.gameObject.activeInHierarchy == true)
        {
            plusAttrNum++;
        }

        switch(plusAttrNum)
        {
            // With only the first row, the row sits at y 43, with the arrow at 42 and the value at
            // 56.
            case 1:
                //都能正常出現
                //第一排的起訂跟display都不會改變
                tmpCell.plusArmorIcon1.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorIcon1.gameObject.transform.localPosition.x,
                   43, tmpCell.plusArmorIcon1.gameObject.transform.localPosition.z);
                tmpCell.plusArmorIcon2.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorIcon2.gameObject.transform.localPosition.x,
                  43, tmpCell.plusArmorIcon2.gameObject.transform.localPosition.z);
                tmpCell.plusArmorArrow1.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorArrow1.gameObject.transform.localPosition.x,
                42, tmpCell.plusArmorArrow1.gameObject.transform.localPosition.z);
                tmpCell.plusAT1.gameObject.transform.localPosition = new Vector3(tmpCell.plusAT1.gameObject.transform.localPosition.x,
                56, tmpCell.plusAT1.gameObject.transform.localPosition.z);
                break;
            // With two rows, the first row moves up to y 57. The description, or the second icon
            // row, goes to y 21 or 20.
            case 2:
                //都能正常出現
                //第一排的起訂跟display都不會改變
                tmpCell.plusArmorIcon1.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorIcon1.gameObject.transform.localPosition.x,
                    57, tmpCell.plusArmorIcon1.gameObject.transform.localPosition.z);
                tmpCell.plusArmorIcon2.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorIcon2.gameObject.transform.localPosition.x,
                  57, tmpCell.plusArmorIcon2.gameObject.transform.localPosition.z);
                tmpCell.plusArmorArrow1.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorArrow1.gameObject.transform.localPosition.x,
                56, tmpCell.plusArmorArrow1.gameObject.transform.localPosition.z);
                tmpCell.plusAT1.gameObject.transform.localPosition = new Vector3(tmpCell.plusAT1.gameObject.transform.localPosition.x,
                70, tmpCell.plusAT1.gameObject.transform.localPosition.z);

                if(tmpCell.plusAttrDesr.gameObject.activeInHierarchy == true)
                {
                     tmpCell.plusAttrDesr.gameObject.transform.localPosition = new Vector3(tmpCell.plusAttrDesr.gameObject.transform.localPosition.x,
                        21, tmpCell.plusAttrDesr.gameObject.transform.localPosition.z);
                }
                if(tmpCell.plusArmorIcon3.gameObject.activeInHierarchy == true)
                {
                    tmpCell.plusArmorIcon3.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorIcon3.gameObject.transform.localPosition.x,
                  21, tmpCell.plusArmorIcon3.gameObject.transform.localPosition.z);
                      tmpCell.plusArmorIcon4.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorIcon4.gameObject.transform.localPosition.x,
                  21, tmpCell.plusArmorIcon4.gameObject.transform.localPosition.z);
                    tmpCell.plusArmorArrow2.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorArrow2.gameObject.transform.localPosition.x,
                      20, tmpCell.plusArmorArrow2.gameObject.transform.localPosition.z);
                     tmpCell.plusAT2.gameObject.transform.localPosition = new Vector3(tmpCell.plusAT2.gameObject.transform.localPosition.x,
                       20, tmpCell.plusAT2.gameObject.transform.localPosition.z);
                }
                break;
            // With all three, the first row moves to y 70, the second icon row to 37, and the
            // description to 9. For example, a cell with both plusArmorIcon3 and plusAttrDesr
            // active takes this layout.
            case 3:
                //都能正常出現
                //第一排的起訂跟display都不會改變
                tmpCell.plusArmorIcon1.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorIcon1.gameObject.transform.localPosition.x,
                    70, tmpCell.plusArmorIcon1.gameObject.transform.localPosition.z);
                tmpCell.plusArmorIcon2.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorIcon2.gameObject.transform.localPosition.x,
                  70, tmpCell.plusArmorIcon2.gameObject.transform.localPosition.z);
                tmpCell.plusArmorArrow1.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorArrow1.gameObject.transform.localPosition.x,
                69, tmpCell.plusArmorArrow1.gameObject.transform.localPosition.z);
                tmpCell.plusAT1.gameObject.transform.localPosition = new Vector3(tmpCell.plusAT1.gameObject.transform.localPosition.x,
                83 , tmpCell.plusAT1.gameObject.transform.localPosition.z);

                if (tmpCell.plusAttrDesr.gameObject.activeInHierarchy == true)
                {
                    tmpCell.plusAttrDesr.gameObject.transform.localPosition = new Vector3(tmpCell.plusAttrDesr.gameObject.transform.localPosition.x,
                     9, tmpCell.plusAttrDesr.gameObject.transform.localPosition.z);
                }
                if (tmpCell.plusArmorIcon3.gameObject.activeInHierarchy == true)
                {
                    tmpCell.plusArmorIcon3.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorIcon3.gameObject.transform.localPosition.x,
                  37, tmpCell.plusArmorIcon3.gameObject.transform.localPosition.z);
                    tmpCell.plusArmorIcon4.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorIcon4.gameObject.transform.localPosition.x,
                  37, tmpCell.plusArmorIcon4.gameObject.transform.localPosition.z);
                    tmpCell.plusArmorArrow2.gameObject.transform.localPosition = new Vector3(tmpCell.plusArmorArrow2.gameObject.transform.localPosition.x,
                      36 , tmpCell.plusArmorArrow2.gameObject.transform.localPosition.z);
                    tmpCell.plusAT2.gameObject.transform.localPosition = new Vector3(tmpCell.plusAT2.gameObject.transform.localPosition.x,
                       36 , tmpCell.plusAT2.gameObject.transform.localPosition.z);
                }
                break;


        }

    }

    /// <summary>
    /// The item's save slot is aData.ID - 701. Equipping to a troop that already holds two items is
    /// refused, unless the troop already owns this item. Pressing the button for the owning troop
    /// removes the item, setting the owner to 0. Any other press moves the item to this troop, away
    /// from any other owner.
    /// </summary>
    private void OnEquipBtnClick(ItemData aData, byte vCurUIEquip)
    {
        //試著裝備的裝備
        //目前已經穿戴的人
        //目前正想穿戴的人

        //穿戴條件將會是
        //如果(正想要穿戴的人跟已經穿戴的人不同) 及 (正想要穿戴的人已經有兩個人穿戴) 
        if (vCurUIEquip != Main.SaveData.Equipment.ItemAy[aData.ID - 701].WhoEquip
            && Main.SaveData.Equipment.GetTroopEquipNums(vCurUIEquip) >= 2)
        {
            GlobalFunction.MessageBox("訊息",
                "你已經裝備2個物品,請移除其中一個.");
            return;
        }


        //指派裝備出去
        byte tmpTroopID = vCurUIEquip;
        //如果此道具已經被指派過了
        if (vCurUIEquip == Main.SaveData.Equipment.ItemAy[aData.ID - 701].WhoEquip)
        {

            //就卸除掉

            tmpTroopID = 0;
        }

       


        // Only this item's cell is refreshed below. Another cell keeps its old button state until
        // LoadItems runs again.
        Main.SaveData.Equipment.ItemAy[aData.ID - 701].WhoEquip = tmpTroopID;


        //刷新裝備加成數值
        Refresh_Total_Equipment_Value();

        
        SwitchEquipStatus(aData.ID);
        //之後透過列表的連結，再送到伺服器
        if (!ChgEqitDic.ContainsKey(aData.ID))
        {
            // The latest owner is recorded so the change can be sent to the server later, as the
            // comment above says. For example, removing item 705 records ChgEqitDic[705] = 0.
            ChgEqitDic.Add(aData.ID, tmpTroopID);
        }
        else
        {
            ChgEqitDic[aData.ID] = tmpTroopID;
        }
    }


    //或有可能是因為牽動伺服器端進行交換(ex:看亂數盒換出裝備的時候)
    public void changeEquipMent(byte TroopID, UInt16 EquipID)
    {
        // Sets the owner directly, without the two-item limit that OnEquipBtnClick applies. It
        // then refreshes the totals and the cell, and records the change the same way.
        ItemData tmpitemData = Main.TableManager.GetItemData(EquipID);
        Main.SaveData.Equipment.ItemAy[tmpitemData.ID - 701].WhoEquip = TroopID;
        Refresh_Total_Equipment_Value();
        SwitchEquipStatus(tmpitemData.ID);
        //如果這個裝備之前沒有動過
        if (!ChgEqitDic.ContainsKey(tmpitemData.ID))
        {
            ChgEqitDic.Add(tmpitemData.ID, TroopID);
        }
        else
        {
            ChgEqitDic[tmpitemData.ID] = TroopID;
        }

    }

    /// <summary>
    /// Picks the button state from the item's owner. Owner 0 gives TROOP_NONE, and the current
    /// troop gives TROOP_CURRENT. A troop whose tech is not opened and whose quantity is 0 also
    /// gives TROOP_NONE, and any other troop gives TROOP_OTHER. Items with no cell are skipped.
    /// </summary>
    private void SwitchEquipStatus(UInt16 ItemID)
    {
        __Cell tmpCell;
        //執行直到找到這個裝備的cell
        if (_Equipments.TryGetValue((int)ItemID, out tmpCell))
        {
            //cell要切換的狀態模式

            ItemData tmpitemData = Main.TableManager.GetItemData(ItemID);
           
            int indextroop = Main.SaveData.Equipment.ItemAy[ItemID - 701].WhoEquip;


            byte Change_eEquipmentStatus;



        

            if (indextroop == 0)
            {
                Change_eEquipmentStatus = (byte)eEquipmentStatus.TROOP_NONE;
            }
            else if (indextroop == CurEquipTroopID)
            {
                Change_eEquipmentStatus = (byte)eEquipmentStatus.TROOP_CURRENT;
            }
            else if (!Main.SaveData.Tech_Tree.Opened(indextroop) 
                && Main.SaveData.TroopS.Quant[indextroop] == 0)
            {
                Change_eEquipmentStatus = (byte)eEquipmentStatus.TROOP_NONE;
            
            }
            else
            {
                Change_eEquipmentStatus = (byte)eEquipmentStatus.TROOP_OTHER;
            }





                DataInfo dataInfo;
            switch (Change_eEquipmentStatus)
            {
             

             

                // Unowned item: the corner check and the owner icon are hidden, and the button
                // reads "裝上".
                case (byte)eEquipmentStatus.TROOP_NONE:
                    //換狀態後隱藏
                    tmpCell.cellBtnEquipTroop.gameObject.SetActive(false);
                    tmpCell.cellBtnSideCheck.gameObject.SetActive(false);

                    tmpCell.cellButton.transform.localPosition = cellBtnPos_Set;
                    tmpCell.cellBtnDesr.text = "裝上";
                    tmpCell.cellButtonBG.transform.localScale = cellBtnScale_Set;
                    GlobalFunction.SetSprite(tmpCell.cellButtonBG, cellBtnSprite_Set, string.Empty);
                    break;
                // Owned by the shown troop: the white check is shown at its take-off position, and
                // the button reads "卸下".
                case (byte)eEquipmentStatus.TROOP_CURRENT:
                    //換狀態後
                    tmpCell.cellBtnEquipTroop.gameObject.SetActive(false);
                    tmpCell.cellBtnSideCheck.gameObject.SetActive(true);
                    tmpCell.cellBtnSideCheck.transform.localPosition = EquipCheckPos_TakeOff;
                    tmpCell.cellBtnSideCheck.transform.localScale = EquipCheckScale_TakeOff;
                    tmpCell.cellBtnSideCheck.color = Color.white;

                    tmpCell.cellButton.transform.localPosition = cellBtnPos_TakeOff;
                    tmpCell.cellBtnDesr.text = "卸下";
                    tmpCell.cellButtonBG.transform.localScale = cellBtnScale_TakeOff;
                    GlobalFunction.SetSprite(tmpCell.cellButtonBG, cellBtnSprite_TakeOff, string.Empty);
                    break;


                // Owned by another troop: the count text is quantity minus 1, and that troop's
                // picture is shown. The tinted check moves to the corner, and the button reads
                // "更換".
                case (byte)eEquipmentStatus.TROOP_OTHER:
                    
                    //數量
                    tmpCell.itemNumber.text = (Main.SaveData.Equipment.ItemAy[ItemID - 701].Quant - 1).ToString();
                     //按鈕"更換"
                    tmpCell.cellBtnEquipTroop.gameObject.SetActive(true);



                    //換狀態後
                //換部隊的icon
                    dataInfo = Main.TableManager.GetDataInfo(Main.SaveData.Equipment.ItemAy[ItemID - 701].WhoEquip);
                    GlobalFunction.SetupSprite(tmpCell.cellBtnEquipTroop, dataInfo.ID, GlobalFunction.GetUnitPicName);
                    tmpCell.cellBtnSideCheck.gameObject.SetActive(true);
                    tmpCell.cellBtnSideCheck.transform.localPosition = EquipCheckPos_Change;//角落小選單
                    tmpCell.cellBtnSideCheck.transform.localScale = EquipCheckScale_Change;//角落小選單
                    tmpCell.cellBtnSideCheck.color = EquipCheckColor_Change/255f;
                    


                    tmpCell.cellButton.transform.localPosition = cellBtnPos_Change;//字
                    tmpCell.cellBtnDesr.text = "更換";
                    GlobalFunction.SetSprite(tmpCell.cellButtonBG, cellBtnSprite_Change, string.Empty);
                    tmpCell.cellButtonBG.transform.localScale = cellBtnScale_Change;
                    break;


            }
        }
    }

    /// <summary>
    /// Wraps one cell GameObject and its item ID. Each widget is looked up under Root on first use,
    /// by the shared static names, and then cached. The button's background, label and delegate are
    /// searched under the button's own object instead of Root.
    /// </summary>
    private class __Cell
    {

        //root
        public GameObject Root
        {
            get { return _root; }
        }



        public event EquipEventHandler EquipBtnClick;
        private GameObject _root;
        private ItemData vItemData;
        private UIButton _cellButton;
        private UIButtonDelegate _celleButtonDelegate;
        private UISprite _cellButtonBG;
        private UILabel _cellBtnDesr;
        private UISprite _cellBtnSideCheck;
        private UISprite _cellBtnEquipTroop;
        private UISprite _itemIcon;
        private UISprite _itemIconBG;
        private UILabel _itemName;
        private UILabel _itemNumber;
        private UILabel _plusAttrDesr;
        private UILabel _plusAT1;
        private UILabel _plusAT2;
        private UISprite _plusArmorIcon1;
        private UISprite _plusArmorIcon2;
        private UISprite _plusArmorIcon3;
        private UISprite _plusArmorIcon4;
        private UISprite _plusArmorArrow1;
        private UISprite _plusArmorArrow2;
        private UISprite _itemStar1;
        private UISprite _itemStar2;
        private UISprite _itemStar3;
        private UISprite _cellBG;
        private UInt16 vItemID;


        /// <summary>
        /// Only real items, with IDs below NONITEMCELLID, get a click handler. Reading
        /// cellButtonDelegate here needs the static names already set.
        /// </summary>
        public __Cell(GameObject root, UInt16 id)
        {
            _root = root;
            vItemData = Main.TableManager.GetItemData(id);
            vItemID = id;
            if (id < NONITEMCELLID) 
            {
                cellButtonDelegate.OnClick_Event = OnEquipBtnClick;

            }
      
        }


        /// <summary>
        /// Completes the equipment tutorial step if it is pending, and marks the goto_armory task
        /// passed. It then raises EquipBtnClick with this cell's item data and the screen's current
        /// troop ID.
        /// </summary>
        private void OnEquipBtnClick(System.Object sender, System.Object e)
        {
            if (Main.BeginerManager.BeginerCheck((int)eGameStep.Equipment))
            {
                Main.BeginerManager.BeginerFinish((int)eGameStep.UnitLvUp);
                Main.BeginerManager.BeginerFinish((int)eGameStep.Equipment);
                Main.NetManage.SendMsg_009_003();
            }
            if (!Main.SaveData.Beginer.Pass((int)eMainTask.goto_armory))
            {
                Main.SaveData.Beginer.SetPass((int)eMainTask.goto_armory);
            }
            if (EquipBtnClick != null)
            {
                //這個按鈕觸發之後，會改變這個cell的裝飾裝備
                //這個id對應的
                EquipBtnClick(vItemData, Main.UIManager.UIEquipment.CurEquipTroopID);
            }
        }


        /// <summary>
        /// The item ID for a real cell, or NONITEMCELLID + n for a placeholder. SortCell and
        /// ToCellName use it to tell the two apart.
        /// </summary>
        public int ItemID
        {
            get { return vItemID; }
        }

        public UISprite itemStar1
        {
            get
            {
                // Every getter below follows the same pattern: fetch the widget once by its name
                // under Root, then return the cached reference.
                if (_itemStar1 == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _itemStar1, Name_ItemStar1);
                }
                return _itemStar1;
            }
        }

        public UISprite itemStar2
        {
            get
            {
                if (_itemStar2 == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _itemStar2, Name_ItemStar2);
                }
                return _itemStar2;
            }
        }

        public UISprite itemStar3
        {
            get
            {
                if (_itemStar3 == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _itemStar3, Name_ItemStar3);
                }
                return _itemStar3;
            }
        }

        public UISprite cellBG
        {
            get
            {
                if (_cellBG == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _cellBG, Name_CellBG);
                }
                return _cellBG;
            }
        }

        public UIButton cellButton
        {
            get
            {
                if (_cellButton == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _cellButton, Name_CellButton);
                }
                return _cellButton;
            }
        }

        public UIButtonDelegate cellButtonDelegate
        {
            get
            {
                if (_celleButtonDelegate == null)
                {
                    // The delegate is fetched from the button's object without a name.
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _celleButtonDelegate);
                }
                return _celleButtonDelegate;
            }
        }


        public UISprite cellButtonBG
        {
            get
            {
                if (_cellButtonBG == null)
                {
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _cellButtonBG, Name_CellButtonBG);
                }
                return _cellButtonBG;
            }
        }

        public UILabel cellBtnDesr
        {
            get
            {
                if (_cellBtnDesr == null)
                {
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _cellBtnDesr, Name_CellButtonName);
                }
                return _cellBtnDesr;
            }
        }

        public UISprite cellBtnSideCheck
        {
            get
            {
                if (_cellBtnSideCheck == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _cellBtnSideCheck, Name_CellButtonSideCheck);
                }
                return _cellBtnSideCheck;
            }
        }

        public UISprite cellBtnEquipTroop
        {
            get
            {
                if (_cellBtnEquipTroop == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _cellBtnEquipTroop, Name_CellButtonEquipTroop);
                }
                return _cellBtnEquipTroop;
            }
        }

        public UISprite itemIcon
        {
            get
            {
                if (_itemIcon == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _itemIcon, Name_ItemIcon);
                }
                return _itemIcon;
            }
        }

        public UISprite itemIconBG
        {
            get
            {
                if (_itemIconBG == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _itemIconBG, Name_ItemIconBG);
                }
                return _itemIconBG;
            }
        }

        public UILabel itemName
        {
            get
            {
                if (_itemName == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _itemName, Name_ItemName);
                }
                return _itemName;
            }
        }

        public UILabel itemNumber
        {
            get
            {
                if (_itemNumber == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _itemNumber, Name_ItemNumber);
                }
                return _itemNumber;
            }
        }

        public UILabel plusAttrDesr
        {
            get
            {
                if (_plusAttrDesr == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _plusAttrDesr, Name_PlusAttrDesr);
                }
                return _plusAttrDesr;
            }
        }
       



        public UISprite plusArmorIcon1
        {
            get
            {

                if (_plusArmorIcon1 == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _plusArmorIcon1, Name_PlusArmorIcon1);
                }
                return _plusArmorIcon1;
            }

        }

         public UISprite plusArmorIcon2
        {
            get {
                if (_plusArmorIcon2 == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _plusArmorIcon2, Name_PlusArmorIcon2);
                }
                return _plusArmorIcon2;
            }
            
        }



        public UISprite plusArmorIcon3
        {
            get
                {
            if (_plusArmorIcon3 == null)
            {
                GlobalFunction.FetchComponent<UISprite>(Root, ref _plusArmorIcon3, Name_PlusArmorIcon3);
            }
            return _plusArmorIcon3;
            }
        }




         public UISprite plusArmorIcon4
        {
            get {
                if (_plusArmorIcon4 == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _plusArmorIcon4, Name_PlusArmorIcon4);
                }
                return _plusArmorIcon4;
            }
            
        }


        public UISprite plusArmorArrow1
        {
            get {


                if (_plusArmorArrow1 == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _plusArmorArrow1, Name_PlusArmorArrow1);
                }
                return _plusArmorArrow1;
            }

            
        }



        public UISprite plusArmorArrow2
        {
            get {
                if (_plusArmorArrow2 == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _plusArmorArrow2, Name_PlusArmorArrow2);
                }
                return _plusArmorArrow2;
            }
            
        }
        public UILabel plusAT1
        {
            get
            {
                if (_plusAT1 == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _plusAT1, Name_PlusAT1);
                }
                return _plusAT1;
            }
        }
        public UILabel plusAT2
        {
            get
            {
                if (_plusAT2 == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _plusAT2, Name_PlusAT2);
                }
                return _plusAT2;
            }
        }



             
        

    }

    /// <summary>
    /// Signature of the cell click event: the clicked item's data and the troop it should be
    /// equipped to.
    /// </summary>
    private delegate void EquipEventHandler(ItemData aData, byte vWhoEquip);

    /// <summary>
    /// Values match the Tag numbers Init gives the left and right arrow delegates.
    /// </summary>
    private enum TroopArrowType
    {
        Left = 0,
        Right = 1,
    }

    /// <summary>
    /// Escape closes the screen only when no input field has focus.
    /// </summary>
    void Update()
    {
        if (!UICamera.inputHasFocus && Input.GetKeyUp(KeyCode.Escape))
        {
            KeyUp_Esc();
        }
    }


    /// <summary>
    /// Ignored while the screen is not open or the beginner manager is locked. Otherwise it takes
    /// the same close path as the back button.
    /// </summary>
    private void KeyUp_Esc()
    {
        if (!Opened) return;
        if (Main.BeginerManager.IsLock == true)
            return;
       
        OnCloseClick(BackButtonDelegate, null);
    }

  
}
