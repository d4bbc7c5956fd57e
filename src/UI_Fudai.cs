/*
 * Fills a scrollable window with the items a bundle can give or has just given, one cell per item,
 * two to a row. Awake links the widget fields by object name. Init then copies the template
 * widgets' names into static fields, which the nested __Cell wrapper uses to find the same widgets
 * inside each cell, and registers the grid's existing children as hidden cells. LoadData (run by
 * Open, from the selected store product's drop table) and SetFudaiData (from the static
 * AryItemID/AryItemnum arrays) both do the same work once their input checks pass: hide every
 * cell, reuse or clone one cell per valid item, set its visuals by item species, and finish with
 * ResetPosition to fit the frame to the row count. Close clears the selected product and the
 * static arrays.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 福袋介面影像
/// </summary>
public class UI_Fudai : UIBase
{
    #region UI variable

    /// <summary>
    /// Scale applied after MakePixelPerfect to species 8 icons only; a 100x100 native sprite ends
    /// up 86x86.
    /// </summary>
    private const float ITEMICON_RATE = 0.86f;
    /// <summary>
    /// Scale for the default branch and for species 9, 10, 13, 15 and 16; a 100x100 native sprite
    /// ends up 56x56. It is public, unlike the species 8 rate.
    /// </summary>
    public const float SPECIES9_ITEMICON_RATE = 0.56f;
    /// <summary>
    /// This and the widget fields below are assigned in StartComponentLinks by matching child
    /// object names, so a renamed object in the prefab leaves its field null and Init then throws.
    /// </summary>
    public UIButton Btn_Back;
    public UIButtonScale Btn_Back_Scale;
    public UIButtonOffset Btn_Back_Offset;
    public UIButtonSound Btn_Back_Sound;
    public UIButtonDelegate Btn_Back_Delegate;
    public UISlicedSprite SSprite_BackBtnBG;
    /// <summary>
    /// Its BoxCollider height is resized by ResetPosition so the clickable area tracks the window
    /// height.
    /// </summary>
    public UIDragPanelContents DragBox;
    public UILabel Lbl_Title;
    /// <summary>
    /// Pnl_List and Pnl_List_Draggable both come from the object named "Pnl_List". ResetPosition
    /// sets the panel's clip height, and the draggable is reset after every layout pass.
    /// </summary>
    public UIPanel Pnl_List;
    public UIDraggablePanel Pnl_List_Draggable;
    /// <summary>
    /// Parent of every cell. Init wraps the children it already has, new cells are parented here,
    /// and its cellHeight drives all the size math in ResetPosition.
    /// </summary>
    public UIGrid Grid_List;
    /// <summary>
    /// Taken from the object named "Cell"; its GameObject is the template cloned whenever a cell is
    /// missing for an index.
    /// </summary>
    public UIDragPanelContents CellDragPanelContents;
    /// <summary>
    /// The cell widgets from here down to Lbl_CoinName are used only to read their object names in
    /// Init, and each cell's copies are then looked up by those names.
    /// </summary>
    public UIButton Btn_Cell;
    public UIButtonScale Btn_Cell_Scale;
    public UIButtonOffset Btn_Cell_Offset;
    public UIButtonSound Btn_Cell_Sound;
    public UIButtonDelegate Btn_Cell_Delegate;
    public UIDragPanelContents Btn_Cell_DragPnlContents;
    public UILabel Lbl_ItemName;
    public UILabel Lbl_ItemDesr;
    public UISprite Sprite_CellBtnBG;
    public UISprite Sprite_ItemIcon;
    /// <summary>
    /// Its localScale.y acts as the background height that ResetPosition sets.
    /// </summary>
    public UISprite PanelBase;
    public UISprite SSprite_BBG_Sprite;
    public UIButtonDelegate SSprite_BBG_Delegate;
    public UISprite Sprite_WindowPanelBG;
    public UISprite Sprite_EquipIconBG;
    public UISprite Sprite_EquipIconBG2;
    public UISprite Sprite_EquipIconBGCenter;
    public UISprite Sprite_EquipIcon;
    public UISprite Sprite_EquipItemStar1;
    public UISprite Sprite_EquipItemStar2;
    public UISprite Sprite_EquipItemStar3;
    public UISprite Sprite_G_IconName;
    public UISprite Sprite_G_Flower1;
    public UISprite Sprite_G_Flower2;
    public UISprite Sprite_G_Flower3;
    public UISprite Sprite_G_Flower4;
    public UISprite Sprite_G_IconClass;
    public UISprite Sprite_G_Icon;
    public UISprite Sprite_G_IconSD;
    public UILabel Lbl_G_IconName;
    public UILabel Lbl_G_ItemName;
    public UI_CoinPrefab UI_Coin;
    public UILabel Lbl_CoinName;
    /// <summary>
    /// Names of the template widgets, filled by Init. They are static so the nested __Cell class
    /// can read them without a reference to the window, which means every instance shares them and
    /// the last Init to run sets them.
    /// </summary>
    protected static string Name_ItemIcon;
    protected static string Name_ItemDesr;
    protected static string Name_ItemName;
    protected static string Name_ItemBtn;
    protected static string Name_EquipIcon;
    protected static string Name_EquipIconBG;
    protected static string Name_EquipIconBG2;
    protected static string Name_EquipIconBGCenter;
    protected static string Name_EquipItemStar1;
    protected static string Name_EquipItemStar2;
    protected static string Name_EquipItemStar3;
    protected static string Name_G_SpriteIconName;
    protected static string Name_G_Flower1;
    protected static string Name_G_Flower2;
    protected static string Name_G_Flower3;
    protected static string Name_G_Flower4;
    protected static string Name_G_IconClass;
    protected static string Name_G_Icon;
    protected static string Name_G_IconSD;
    protected static string Name_G_LblIconName;
    protected static string Name_G_ItemName;
    protected static string Name_UICoinPrefabName;
    protected static string Name_ItemCoinName;

    #endregion

    /// <summary>
    /// Walks every MonoBehaviour under this object and assigns each to the field matching its
    /// GameObject name; it has to run before Init, which reads those fields.
    /// </summary>
    void StartComponentLinks()
    {
        // Passing true also returns components on inactive children; the root's own components are
        // included too.
        var comInChildren = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for(int i = 0; i < comInChildren.Length; i++)
        {
            // If two objects share a name, the one later in the array overwrites the field.
            switch(comInChildren[i].gameObject.name)
            {
                case "Btn_Back":
                // An object holding several button components goes through this if/else chain by
                // type, so each component lands in at most one field and any other type is
                // ignored.
                if(comInChildren[i] is UIButton)
                {
                    Btn_Back = comInChildren[i] as UIButton;
                }
                else
                if(comInChildren[i] is UIButtonScale)
                {
                    Btn_Back_Scale = comInChildren[i] as UIButtonScale;
                }
                else
                if(comInChildren[i] is UIButtonOffset)
                {
                    Btn_Back_Offset = comInChildren[i] as UIButtonOffset;
                }
                else
                if(comInChildren[i] is UIButtonSound)
                {
                    Btn_Back_Sound = comInChildren[i] as UIButtonSound;
                }
                else
                if(comInChildren[i] is UIButtonDelegate)
                {
                    Btn_Back_Delegate = comInChildren[i] as UIButtonDelegate;
                }
                break;
                case "SSprite_BackBtnBG":
                // Single-type cases cast every component found on the named object, so they expect
                // that object to carry just that one MonoBehaviour; a component of another type
                // would assign null here.
                SSprite_BackBtnBG = comInChildren[i] as UISlicedSprite;
                break;
                case "DragBox":
                DragBox = comInChildren[i] as UIDragPanelContents;
                break;
                case "Lbl_Title":
                Lbl_Title = comInChildren[i] as UILabel;
                break;
                case "Pnl_List":
                if(comInChildren[i] is UIPanel)
                {
                    Pnl_List = comInChildren[i] as UIPanel;
                }
                else
                if(comInChildren[i] is UIDraggablePanel)
                {
                    Pnl_List_Draggable = comInChildren[i] as UIDraggablePanel;
                }
                break;
                case "Grid_List":
                Grid_List = comInChildren[i] as UIGrid;
                break;
                // Only the UIDragPanelContents on "Cell" is kept; LoadData and SetFudaiData clone
                // its GameObject.
                case "Cell":
                CellDragPanelContents = comInChildren[i] as UIDragPanelContents;
                break;
                case "Btn_Cell":
                if(comInChildren[i] is UIButton)
                {
                    Btn_Cell = comInChildren[i] as UIButton;
                }
                else
                if(comInChildren[i] is UIButtonScale)
                {
                    Btn_Cell_Scale = comInChildren[i] as UIButtonScale;
                }
                else
                if(comInChildren[i] is UIButtonOffset)
                {
                    Btn_Cell_Offset = comInChildren[i] as UIButtonOffset;
                }
                else
                if(comInChildren[i] is UIButtonSound)
                {
                    Btn_Cell_Sound = comInChildren[i] as UIButtonSound;
                }
                else
                if(comInChildren[i] is UIButtonDelegate)
                {
                    Btn_Cell_Delegate = comInChildren[i] as UIButtonDelegate;
                }
                else
                if(comInChildren[i] is UIDragPanelContents)
                {
                    Btn_Cell_DragPnlContents = comInChildren[i] as UIDragPanelContents;
                }
                break;
                case "Lbl_ItemName":
                Lbl_ItemName = comInChildren[i] as UILabel;
                break;
                case "Lbl_ItemDesr":
                Lbl_ItemDesr = comInChildren[i] as UILabel;
                break;
                case "Sprite_CellBtnBG":
                Sprite_CellBtnBG = comInChildren[i] as UISprite;
                break;
                case "Sprite_ItemIcon":
                Sprite_ItemIcon = comInChildren[i] as UISprite;
                break;
                case "PanelBase":
                PanelBase = comInChildren[i] as UISprite;
                break;
                case "SSprite_BBG":
                // UIButtonDelegate is tested before UISprite, so the delegate and the sprite on
                // this background go to separate fields.
                if(comInChildren[i] is UIButtonDelegate)
                {
                    SSprite_BBG_Delegate = comInChildren[i] as UIButtonDelegate;
                }
                else
                if(comInChildren[i] is UISprite)
                {
                    SSprite_BBG_Sprite = comInChildren[i] as UISprite;
                }
                break;
                case "Sprite_WindowPanelBG":
                Sprite_WindowPanelBG = comInChildren[i] as UISprite;
                break;
                case "Sprite_EquipIcon":
                Sprite_EquipIcon = comInChildren[i] as UISprite;
                break;
                case "Sprite_EquipIconBG":
                Sprite_EquipIconBG = comInChildren[i] as UISprite;
                break;
                case "Sprite_EquipIconBG2":
                Sprite_EquipIconBG2 = comInChildren[i] as UISprite;
                break;
                case "Sprite_EquipIconBGCenter":
                Sprite_EquipIconBGCenter = comInChildren[i] as UISprite;
                break;
                case "Sprite_EquipItemStar1":
                Sprite_EquipItemStar1 = comInChildren[i] as UISprite;
                break;
                case "Sprite_EquipItemStar2":
                Sprite_EquipItemStar2 = comInChildren[i] as UISprite;
                break;
                case "Sprite_EquipItemStar3":
                Sprite_EquipItemStar3 = comInChildren[i] as UISprite;
                break;
                case "Sprite_G_IconName":
                Sprite_G_IconName = comInChildren[i] as UISprite;
                break;
                case "Sprite_G_Flower1":
                Sprite_G_Flower1 = comInChildren[i] as UISprite;
                break;
                case "Sprite_G_Flower2":
                Sprite_G_Flower2 = comInChildren[i] as UISprite;
                break;
                case "Sprite_G_Flower3":
                Sprite_G_Flower3 = comInChildren[i] as UISprite;
                break;
                case "Sprite_G_Flower4":
                Sprite_G_Flower4 = comInChildren[i] as UISprite;
                break;
                case "Sprite_G_IconClass":
                Sprite_G_IconClass = comInChildren[i] as UISprite;
                break;
                case "Sprite_G_Icon":
                Sprite_G_Icon = comInChildren[i] as UISprite;
                break;
                case "Sprite_G_IconSD":
                Sprite_G_IconSD = comInChildren[i] as UISprite;
                break;
                case "Lbl_G_IconName":
                Lbl_G_IconName = comInChildren[i] as UILabel;
                break;
                case "Lbl_G_ItemName":
                Lbl_G_ItemName = comInChildren[i] as UILabel;
                break;
                case "UI_Coin":
                UI_Coin = comInChildren[i] as UI_CoinPrefab;
                break;
                case "Lbl_CoinName":
                Lbl_CoinName = comInChildren[i] as UILabel;
                break;
            }
        }
    }

    #region MonoBehaviour Func

    /// <summary>
    /// The order matters: Init reads the fields that StartComponentLinks assigns.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        Init();
    }

    #endregion


    /// <summary>
    /// Shared handler for the back button, the background click and Escape; sender and e are not
    /// used, and closing goes through UIManager with this window's UI_NUM id.
    /// </summary>
    public void OnCloseClick(object sender, object e)
    {
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_FUDAI);
    }

    #region 

    /// <summary>
    /// Runs once from Awake. It captures widget names, wires the close handlers, and registers the
    /// grid's current children as hidden cells.
    /// </summary>
    public void Init()
    {
        try
        {
            #region Name


            // Only the name strings are kept; __Cell later searches each cell for objects with
            // these names.
            Name_ItemIcon = Sprite_ItemIcon.name;
            Name_ItemDesr = Lbl_ItemDesr.name;
            Name_ItemName = Lbl_ItemName.name;
            Name_ItemBtn = Btn_Cell.name;

            Name_EquipIcon = Sprite_EquipIcon.name;
            Name_EquipIconBG = Sprite_EquipIconBG.name;
            Name_EquipIconBG2 = Sprite_EquipIconBG2.name;
            Name_EquipIconBGCenter = Sprite_EquipIconBGCenter.name;
            Name_EquipItemStar1 = Sprite_EquipItemStar1.name;
            Name_EquipItemStar2 = Sprite_EquipItemStar2.name;
            Name_EquipItemStar3 = Sprite_EquipItemStar3.name;

            Name_G_SpriteIconName = Sprite_G_IconName.name;
            Name_G_Flower1 = Sprite_G_Flower1.name;
            Name_G_Flower2 = Sprite_G_Flower2.name;
            Name_G_Flower3 = Sprite_G_Flower3.name;
            Name_G_Flower4 = Sprite_G_Flower4.name;
            Name_G_IconClass = Sprite_G_IconClass.name;
            Name_G_Icon = Sprite_G_Icon.name;
            Name_G_IconSD = Sprite_G_IconSD.name;
            Name_G_LblIconName = Lbl_G_IconName.name;
            Name_G_ItemName = Lbl_G_ItemName.name;

            Name_UICoinPrefabName = UI_Coin.name;
            Name_ItemCoinName = Lbl_CoinName.name;
            #endregion

            // Both the back button and the background sprite close the window.
            Btn_Back_Delegate.OnClick_Event = OnCloseClick;
            SSprite_BBG_Delegate.OnClick_Event = OnCloseClick;

              
            // Each existing child becomes a cell keyed by its child index, starting at 0, and is
            // renamed, e.g. child 2 becomes "Product2".
            Transform tagTf = Grid_List.transform;
            for (int i = 0; i != tagTf.childCount; ++i)
            {
                Transform t = tagTf.GetChild(i);
                __Cell cell = new __Cell(t.gameObject);

                cell.Root.name = ToCellName(i);         //改變名子

                cell.Root.SetActive(false);             //UI就先關閉
                
                DicObj.Add(i, cell);                    //加到隱藏列表(該類別消失)
            }
        }
        catch (Exception ex)
        {
            // Any null widget makes the first access throw, so later steps are skipped (for
            // instance the handlers or the cell registration); the exception is only logged.
            Debug.LogException(ex, this);
        }
    }

    /// <summary>
    /// Cells keyed by integer. Init adds keys 0 up to the grid's child count minus 1, and the fill
    /// methods use key i for their i-th entry counting from 1, adding clones for keys not present.
    /// </summary>
    private Dictionary<int, __Cell> DicObj = new Dictionary<int, __Cell>();

    /// <summary>
    /// Base values for the full layout (ResetPosition index 2, three rows). ResetPosition subtracts
    /// a multiple of the grid's cell height from each of them.
    /// </summary>
    private int BACK_POS_Y = 274;
    private int TITLE_POS_Y = 250;
    private int BRAGBOX_BOXCOLLIDER_POS_Y = 458;
    private int PANELBASE_POS_Y = 455;
    private int WINDOWPANELBG_POS_Y = 527;

    /// <summary>
    /// Opens the window, fills it from the selected store product, and then clears this window's
    /// ResChgObjList entries with true.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {        
        base.Open(AniPlayer);
        LoadData();

        //開啟福袋時，清除福袋介面的ResChgObjList保留物件
        Main.UIManager.ClearResChgObjList((int)UI_NUM.UI_FUDAI, true);
    }

    /// <summary>
    /// On a game restart the base Close runs without the animation player; otherwise the close
    /// animation plays.
    /// </summary>
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        if(Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }

        // Clears the selected product and the static arrays, so a later SetFudaiData returns false
        // until the arrays are assigned again.
        Main.UIManager.UIOnlineStore.CurSelectProduct.ItemID = 0;
        AryItemID = null;
        AryItemnum = null;
        //關閉福袋時，清除福袋介面的ResChgObjList保留物件
        Main.UIManager.ClearResChgObjList((int)UI_NUM.UI_FUDAI, false);
    }

    /// <summary>
    /// Cell object name for an index, e.g. 3 gives "Product3".
    /// </summary>
    private string ToCellName(int index) { return string.Format("Product{0}", index); }

    /// <summary>
    /// Parallel arrays read by SetFudaiData: element k is an item ID and its amount. Other code
    /// writes them, and Close sets them back to null.
    /// </summary>
    public static ushort[] AryItemID = null;
    public static int[] AryItemnum = null;

    #endregion

    /// <summary>
    /// 取得福袋內容 (內購用)
    /// </summary>
    public void LoadData()
    {
        // Shows the back button, title and both backgrounds first, because these frame widgets are
        // made visible even when no drop data is found below.
        GlobalFunction.SetActiveCarefully(Btn_Back_Delegate.gameObject, true);
        GlobalFunction.SetActiveCarefully(Lbl_Title.cachedGameObject, true);
        GlobalFunction.SetActiveCarefully(PanelBase.cachedGameObject, true);
        GlobalFunction.SetActiveCarefully(Sprite_WindowPanelBG.cachedGameObject, true);

        __Cell cell;
        // The drop table is looked up by the store's currently selected product ID.
        RDropItemData rdi_Data = Main.TableManager.GetDropItemData(Main.UIManager.UIOnlineStore.CurSelectProduct.ItemID);    //取得道具掉落資料
        ItemData item;
        int count = 0;

        // An ID of 0 means no drop data was found. The method returns before any cell is hidden or
        // laid out, so the previous cells and title stay as they were.
        if (rdi_Data.ID == 0)
        {
            return;
        }

        // Pack 0 gives one random item and Pack 1 gives all of them; any other value leaves the
        // previous title text.
        switch (rdi_Data.Pack)
        {
            case 0:
                Lbl_Title.text = "隨機獲得一個物品";
                break;
            case 1:
                Lbl_Title.text = "可獲得全部物品";
                break;
        }


        // Every cell is hidden first, so cells left over from a longer earlier list stay hidden
        // unless this pass reuses them.
        foreach (__Cell oldCell in DicObj.Values)
        {
            oldCell.Root.SetActive(false);
        }

        // i counts from 1, so entry i - 1 of DropItemInfo is shown in the cell under key i.
        for (int i = 1; i <= rdi_Data.DropItemInfo.Length; ++i)
        {
            item = Main.TableManager.GetItemData(rdi_Data.DropItemInfo[i - 1].ContentID);


            #region 取得各項資料

            // Items with ID 0 or the name "Unknown" are skipped. Their cell stays hidden and they
            // are not counted toward the row layout.
            if (item.ID == 0 || item.Name == "Unknown")
            {
                if (DicObj.TryGetValue(i, out cell))
                {
                    cell.Root.gameObject.SetActive(false);
                }

                continue;
            }

            // A missing key gets a clone of the template, parented to the grid. Its position and
            // scale are reset because parenting keeps the world transform; Grid_List.Reposition
            // later places it.
            if (DicObj.TryGetValue(i, out cell) == false)
            {
                GameObject obj = (GameObject)UnityEngine.Object.Instantiate(CellDragPanelContents.gameObject);

                obj.name = ToCellName(i);
                obj.transform.parent = Grid_List.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                cell = new __Cell(obj);
                DicObj.Add(i, cell);
            }

            // Amount shown as "x N". The two resource IDs store a percentage times 100, and the
            // other IDs store the count directly.
            int quantity = 0;                   //數量 && 資源
            switch (rdi_Data.DropItemInfo[i - 1].ContentID)
            {
                case 20005:
                    // The stored value is divided by 100 before conversion, e.g. 250 becomes 2.5f,
                    // and ResourcePercentageToQuantity writes the food amount into quantity.
                    GlobalFunction.ResourcePercentageToQuantity(ResourceTypes.Food, rdi_Data.DropItemInfo[i - 1].Value / 100f, out quantity);
                    // These three IDs move the icon to local y 90; the assignment keeps x and z.
                    cell.ItemIcon.cachedTransform.localPosition = new Vector3(cell.ItemIcon.cachedTransform.localPosition.x,                         //調整位置
                                                                                90,
                                                                                cell.ItemIcon.cachedTransform.localPosition.z);
                    break;
                case 20006:
                    GlobalFunction.ResourcePercentageToQuantity(ResourceTypes.Stone, rdi_Data.DropItemInfo[i - 1].Value / 100f, out quantity);
                    cell.ItemIcon.cachedTransform.localPosition = new Vector3(cell.ItemIcon.cachedTransform.localPosition.x,                         //調整位置
                                                                                90,
                                                                                cell.ItemIcon.cachedTransform.localPosition.z);
                    break;
                case 20003:
                    quantity = rdi_Data.DropItemInfo[i - 1].Value;
                    cell.ItemIcon.cachedTransform.localPosition = new Vector3(cell.ItemIcon.cachedTransform.localPosition.x,                         //調整位置
                                                                                90,
                                                                                cell.ItemIcon.cachedTransform.localPosition.z);
                    break;
                default:
                    quantity = rdi_Data.DropItemInfo[i - 1].Value;
                    break;
            }

            //ICON
            cell.ItemIcon.color = Color.white;
            // NGUI colour markup: [fffce1] starts the colour and [-] ends it.
            cell.ItemName.text = string.Format("[fffce1]{0}[-]", item.Name);
            // For a quantity of 5 this shows "x 5" in the yellow markup colour.
            cell.ItemDesr.text = string.Format("[f4e056]x {0}[-]", quantity.ToString());
            cell.GitemItemName.text = string.Empty;
            cell.CoinName.text = string.Empty;

            //UI開啟       FOR SETACTIVE BUG
            GlobalFunction.SetActiveCarefully(cell.ItemName.cachedGameObject, true);
            // Name, amount and button are made active, and the text is cleared in the widgets the
            // species switch may fill.
            GlobalFunction.SetActiveCarefully(cell.ItemDesr.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(cell.GitemItemName.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(cell.ItemBtn.gameObject, true);
            GlobalFunction.SetActiveCarefully(cell.CoinName.cachedGameObject, true);
            // Every species-specific widget is switched off here so a reused cell keeps nothing
            // from the species it showed before; the switch below turns on only what this species
            // needs.
            cell.ItemIcon.gameObject.SetActive(false);
            cell.EitemIcon.gameObject.SetActive(false);
            cell.EitemIconBG.gameObject.SetActive(false);
            cell.EitemIconBG2.gameObject.SetActive(false);
            cell.EitemIconBGCenter.gameObject.SetActive(false);
            cell.EitemStar1.gameObject.SetActive(false);
            cell.EitemStar2.gameObject.SetActive(false);
            cell.EitemStar3.gameObject.SetActive(false);
            // The parents of the equipment icon and the first flower sprite are hidden too, which
            // hides those two groups as a whole.
            GlobalFunction.SetActiveCarefully(cell.EitemIcon.gameObject.transform.parent.gameObject, false);
            GlobalFunction.SetActiveCarefully(cell.GitemFlower1.gameObject.transform.parent.gameObject, false);
            GlobalFunction.SetActiveCarefully(cell.CoinPrefab.gameObject, false);

            #endregion


            #region 初始化與設定

            // Picks which widget group shows the item. Cases 9 to 16 below sit after the default
            // label but are still matched by value.
            switch (item.Species)
            {
                // Species 8 shows the plain icon at its pixel-perfect size times ITEMICON_RATE.
                case 8:
                    cell.ItemIcon.gameObject.SetActive(true);
                    GlobalFunction.SetSprite(cell.ItemIcon, item.IconName);
                    // The rate is applied after MakePixelPerfect sets the sprite's native size, so
                    // reusing a cell does not compound the scaling.
                    cell.ItemIcon.MakePixelPerfect();
                    cell.ItemIcon.cachedTransform.localScale = new Vector3(
                                                                   cell.ItemIcon.cachedTransform.localScale.x * ITEMICON_RATE,
                                                                   cell.ItemIcon.cachedTransform.localScale.y * ITEMICON_RATE,
                                                                   1f);
                    break;
                // Species 12 uses the equipment group with a background centre and three stars;
                // SetEqiStarAndBG sets them from the item ID.
                case 12:
                    GlobalFunction.SetActiveCarefully(cell.EitemIcon.gameObject.transform.parent.gameObject, true);
                    cell.EitemIcon.gameObject.SetActive(true);
                    cell.EitemIconBG.gameObject.SetActive(true);
                    cell.EitemIconBGCenter.gameObject.SetActive(true);
                    cell.EitemStar1.gameObject.SetActive(true);
                    cell.EitemStar2.gameObject.SetActive(true);
                    cell.EitemStar3.gameObject.SetActive(true);

                    GlobalFunction.SetEqiStarAndBG(item.ID, true, cell.EitemStar1, cell.EitemStar2, cell.EitemStar3, cell.EitemIcon, cell.EitemIconBG, null);
                    break;
                // Species 14 shows the equipment icon with two background sprites chosen by
                // SetSprite_and_Value_For_Debris, and no stars.
                case 14:
                    GlobalFunction.SetActiveCarefully(cell.EitemIcon.gameObject.transform.parent.gameObject, true);
                    cell.EitemIcon.gameObject.SetActive(true);              //裝備Icon
                    cell.EitemIconBG.gameObject.SetActive(true);            //ICONBG
                    cell.EitemIconBG2.gameObject.SetActive(true);           //ICON
                    GlobalFunction.SetSprite(cell.EitemIcon, item.IconName);
                    GlobalFunction.SetSprite_and_Value_For_Debris(item, null, null, cell.EitemIconBG, cell.EitemIconBG2, null, null);
                    break;
                // Species 17 uses the group under the first flower's parent. The name moves from
                // ItemName to GitemItemName, and SetGeneralStyle styles the widgets from
                // item.Parm2.
                case 17:
                    GlobalFunction.SetActiveCarefully(cell.GitemFlower1.gameObject.transform.parent.gameObject, true);
                    cell.ItemName.text = string.Empty;       //名稱文字置空
                    cell.GitemItemName.text = string.Format("[fffce1]{0}[-]", item.Name);
                    GlobalFunction.SetGeneralStyle(item.Parm2, cell.GitemFlower1, cell.GitemFlower2, cell.GitemFlower3, cell.GitemFlower4, cell.GitemSpriteIconName,
                                                   cell.GitemIconClass, cell.GitemIcon, cell.GitemIconSD, cell.GitemIconName);
                    break;
                // Species 3 keeps the icon at its pixel-perfect size with no extra scale.
                case 3:
                    cell.ItemIcon.gameObject.SetActive(true);
                    GlobalFunction.SetSprite(cell.ItemIcon, item.IconName);
                    cell.ItemIcon.MakePixelPerfect();
                    break;
                // Species 11 shows the coin prefab with the name in CoinName instead of ItemName.
                case 11:
                    GlobalFunction.SetActiveCarefully(cell.CoinPrefab.gameObject, true);
                    cell.ItemName.text = string.Empty;       //名稱文字置空
                    cell.CoinName.text = string.Format("[fffce1]{0}[-]", item.Name);
                    // Parm3 1 gives the silver style (SetHero level 1, IsCopper false) and 2 gives
                    // copper (level 0, IsCopper true); Parm2 is cast to the hero enum. Any other
                    // value leaves the prefab as it was.
                    switch (item.Parm3)
                    {
                        case 1:           //銀卡
                            cell.CoinPrefab.SetHero((HeroNameList)item.Parm2, 1);
                            cell.CoinPrefab.IsCopper = false;
                            break;
                        case 2:           //銅卡
                            cell.CoinPrefab.SetHero((HeroNameList)item.Parm2, 0);
                            cell.CoinPrefab.IsCopper = true;
                            break;
                    }
                    break;
                // Species 4, 6 and 7 and any unlisted species show the plain icon scaled by
                // SPECIES9_ITEMICON_RATE.
                case 4:         //skill
                case 6:         //Diary
                case 7:         //天賦圖片
                default:        //default
                    cell.ItemIcon.gameObject.SetActive(true);
                    GlobalFunction.SetSprite(cell.ItemIcon, item.IconName);
                    cell.ItemIcon.MakePixelPerfect();
                    cell.ItemIcon.cachedTransform.localScale = new Vector3(
                                                               cell.ItemIcon.cachedTransform.localScale.x * SPECIES9_ITEMICON_RATE,
                                                               cell.ItemIcon.cachedTransform.localScale.y * SPECIES9_ITEMICON_RATE,
                                                               1f);
                    break;

                // Same scaling as the default branch; species 13 also has its icon recoloured by
                // item ID.
                case 9:         //元素核心結晶
                case 10:        //元素粉末
                case 13:        //水晶
                case 15:        //天賦
                case 16:        //天賦碎片
                    cell.ItemIcon.gameObject.SetActive(true);
                    GlobalFunction.SetSprite(cell.ItemIcon, item.IconName);
                    cell.ItemIcon.MakePixelPerfect();
                    cell.ItemIcon.cachedTransform.localScale = new Vector3(
                                                               cell.ItemIcon.cachedTransform.localScale.x * SPECIES9_ITEMICON_RATE,
                                                                cell.ItemIcon.cachedTransform.localScale.y * SPECIES9_ITEMICON_RATE,
                                                                1f);
                    if (item.Species == 13) 
                    {
                        GlobalFunction.ItemIconChgColor(item.ID, cell.ItemIcon, true);
                    }
                    break;

            }

            #endregion

            // Only cells that got this far count toward the rows used by ResetPosition.
            cell.Root.gameObject.SetActive(true);
            ++count;
        }

        #region 整理資訊

        // Gives ResetPosition the row count minus 1, capped at 2. Counts 1 and 2 give 0, 3 and 4
        // give 1, 5 gives 2, and 6 or more give 2 through the else branch. A count of 0 gives -1,
        // which ResetPosition raises to 0.
        int divideTwo = (count / 2);                //用來抓行數(一行2行)
        if (divideTwo <= 2)                         
        {
            if (count % 2 > 0)
            {
                ResetPosition(divideTwo);
            }
            else
            {
                ResetPosition(divideTwo - 1);
            }
        }
        else
        {
            ResetPosition(2);
        }

        #endregion

        // The grid is rearranged after the frame is resized, then the scroll panel goes back to
        // its start position.
        Grid_List.Reposition();
        Pnl_List_Draggable.ResetPosition();
    }

    /// <summary>
    /// 設置福袋內物品
    /// </summary>
    public bool SetFudaiData()
    {
        // Fills the cells from AryItemID/AryItemnum instead of the drop table and returns false
        // when the arrays cannot be used. The loop and layout match LoadData except for how
        // species 17 is drawn.
        __Cell cell;
        int count = 0;
        ItemData item;

        // The title is set before any check, so it changes even when the method returns false.
        Lbl_Title.text = "獲得這些物品";

        // If the store window has not been created yet, it is shown and closed at once so
        // UIOnlineStore exists before its selection is written below.
        if (Main.UIManager.UIOnlineStore == null)
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_ONLINESTORE, true, false);
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_ONLINESTORE);
        }
        // The store selection is cleared on every call, including calls that return false.
        Main.UIManager.UIOnlineStore.CurSelectProduct.ItemID = 0;
        // The checks reject null arrays, an empty ID array, or arrays of different lengths. In
        // each case false is returned before any cell is hidden.
        if (AryItemID == null)
        {
            return false;
        }
        if (AryItemnum == null)
        {
            return false;
        }
        if (AryItemID.Length <= 0)
        {
            return false;
        }
        if (AryItemID.Length != AryItemnum.Length)
        {
            return false;
        }

        // All cells are hidden before the new list is written, as in LoadData.
        foreach (__Cell oldCell in DicObj.Values)
        {
            oldCell.Root.SetActive(false);
        }

        // Entry i - 1 of both arrays goes to the cell under key i.
        for (int i = 1; i <= AryItemID.Length; ++i)     //寫單筆 X N
        {
            item = Main.TableManager.GetItemData(AryItemID[i - 1]);


            #region 取得各項資料

            // Unknown or zero-ID items are skipped and left out of the count.
            if (item.ID == 0 || item.Name == "Unknown")
            {
                if (DicObj.TryGetValue(i, out cell))
                {
                    cell.Root.gameObject.SetActive(false);
                }

                continue;
            }

            if (DicObj.TryGetValue(i, out cell) == false)
            {
                GameObject obj = (GameObject)UnityEngine.Object.Instantiate(CellDragPanelContents.gameObject);

                obj.name = ToCellName(i);
                obj.transform.parent = Grid_List.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                cell = new __Cell(obj);
                DicObj.Add(i, cell);
            }

            int quantity = 0;                   //數量 && 資源
            // The switch is on the raw item ID; for the two resource IDs the amount is a
            // percentage times 100, e.g. 150 becomes 1.5f before conversion.
            switch (AryItemID[i - 1])
            {
                case 20005:
                    GlobalFunction.ResourcePercentageToQuantity(ResourceTypes.Food, AryItemnum[i - 1] / 100f, out quantity);
                    cell.ItemIcon.cachedTransform.localPosition = new Vector3(cell.ItemIcon.cachedTransform.localPosition.x,                         //調整位置
                                                                                90,
                                                                                cell.ItemIcon.cachedTransform.localPosition.z);
                    break;
                case 20006:
                    GlobalFunction.ResourcePercentageToQuantity(ResourceTypes.Stone, AryItemnum[i - 1] / 100f, out quantity);
                    cell.ItemIcon.cachedTransform.localPosition = new Vector3(cell.ItemIcon.cachedTransform.localPosition.x,                         //調整位置
                                                                                90,
                                                                                cell.ItemIcon.cachedTransform.localPosition.z);
                    break;
                case 20003:
                    quantity = AryItemnum[i - 1];
                    cell.ItemIcon.cachedTransform.localPosition = new Vector3(cell.ItemIcon.cachedTransform.localPosition.x,                         //調整位置
                                                                                90,
                                                                                cell.ItemIcon.cachedTransform.localPosition.z);
                    break;
                default:
                    quantity = AryItemnum[i - 1];
                    break;
            }

            //ICON
            cell.ItemIcon.color = Color.white;
            // Same markup and amount text as LoadData, e.g. an amount of 12 shows "x 12".
            cell.ItemName.text = string.Format("[fffce1]{0}[-]", item.Name);
            cell.ItemDesr.text = string.Format("[f4e056]x {0}[-]", quantity.ToString());
            cell.GitemItemName.text = string.Empty;
            cell.CoinName.text = string.Empty;

            //UI開啟       FOR SETACTIVE BUG
            GlobalFunction.SetActiveCarefully(cell.ItemName.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(cell.ItemDesr.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(cell.GitemItemName.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(cell.ItemBtn.gameObject, true);
            GlobalFunction.SetActiveCarefully(cell.CoinName.cachedGameObject, true);
            cell.ItemIcon.gameObject.SetActive(false);
            cell.EitemIcon.gameObject.SetActive(false);
            cell.EitemIconBG.gameObject.SetActive(false);
            cell.EitemIconBG2.gameObject.SetActive(false);
            cell.EitemIconBGCenter.gameObject.SetActive(false);
            cell.EitemStar1.gameObject.SetActive(false);
            cell.EitemStar2.gameObject.SetActive(false);
            cell.EitemStar3.gameObject.SetActive(false);
            // As in LoadData, the equipment and flower groups are hidden through their parents
            // before the species switch.
            GlobalFunction.SetActiveCarefully(cell.EitemIcon.gameObject.transform.parent.gameObject, false);
            GlobalFunction.SetActiveCarefully(cell.GitemFlower1.gameObject.transform.parent.gameObject, false);
            GlobalFunction.SetActiveCarefully(cell.CoinPrefab.gameObject, false);

            #endregion


            #region 初始化與設定

            // Every species here is handled as in LoadData except 17.
            switch (item.Species)
            {
                case 8:
                    cell.ItemIcon.gameObject.SetActive(true);
                    GlobalFunction.SetSprite(cell.ItemIcon, item.IconName);
                    cell.ItemIcon.MakePixelPerfect();
                    cell.ItemIcon.cachedTransform.localScale = new Vector3(
                                                                   cell.ItemIcon.cachedTransform.localScale.x * ITEMICON_RATE,
                                                                   cell.ItemIcon.cachedTransform.localScale.y * ITEMICON_RATE,
                                                                   1f);
                    break;
                case 12:
                    GlobalFunction.SetActiveCarefully(cell.EitemIcon.gameObject.transform.parent.gameObject, true);
                    cell.EitemIcon.gameObject.SetActive(true);
                    cell.EitemIconBG.gameObject.SetActive(true);
                    cell.EitemIconBGCenter.gameObject.SetActive(true);
                    cell.EitemStar1.gameObject.SetActive(true);
                    cell.EitemStar2.gameObject.SetActive(true);
                    cell.EitemStar3.gameObject.SetActive(true);

                    GlobalFunction.SetEqiStarAndBG(item.ID, true, cell.EitemStar1, cell.EitemStar2, cell.EitemStar3, cell.EitemIcon, cell.EitemIconBG, null);
                    break;
                case 14:
                    GlobalFunction.SetActiveCarefully(cell.EitemIcon.gameObject.transform.parent.gameObject, true);
                    cell.EitemIcon.gameObject.SetActive(true);              //裝備Icon
                    cell.EitemIconBG.gameObject.SetActive(true);            //ICONBG
                    cell.EitemIconBG2.gameObject.SetActive(true);           //ICON
                    GlobalFunction.SetSprite(cell.EitemIcon, item.IconName);
                    GlobalFunction.SetSprite_and_Value_For_Debris(item, null, null, cell.EitemIconBG, cell.EitemIconBG2, null, null);
                    break;
                // Species 17 activates the flower sprite's parent but passes only the equipment
                // icon and its background to SetGeneralStyle, with null for the other widgets, and
                // keeps the name in ItemName.
                case 17:
                    GlobalFunction.SetActiveCarefully(cell.GitemFlower1.gameObject.transform.parent.gameObject, true);
                    cell.EitemIcon.gameObject.SetActive(true);
                    cell.EitemIconBG.gameObject.SetActive(true);
                    GlobalFunction.SetGeneralStyle(item.Parm2, null, null, null, null, null, null, cell.EitemIcon, cell.EitemIconBG, null);
                    break;
                case 3:
                    cell.ItemIcon.gameObject.SetActive(true);
                    GlobalFunction.SetSprite(cell.ItemIcon, item.IconName);
                    cell.ItemIcon.MakePixelPerfect();
                    break;
                // Coin items follow the same Parm3 rule: 1 is silver and 2 is copper.
                case 11:
                    GlobalFunction.SetActiveCarefully(cell.CoinPrefab.gameObject, true);
                    cell.ItemName.text = string.Empty;       //名稱文字置空
                    cell.CoinName.text = string.Format("[fffce1]{0}[-]", item.Name);
                    switch (item.Parm3)
                    {
                        case 1:           //銀卡
                            cell.CoinPrefab.SetHero((HeroNameList)item.Parm2, 1);
                            cell.CoinPrefab.IsCopper = false;
                            break;
                        case 2:           //銅卡
                            cell.CoinPrefab.SetHero((HeroNameList)item.Parm2, 0);
                            cell.CoinPrefab.IsCopper = true;
                            break;
                    }
                    break;
                case 4:         //skill
                case 6:         //Diary
                case 7:         //天賦圖片
                default:        //default
                    cell.ItemIcon.gameObject.SetActive(true);
                    GlobalFunction.SetSprite(cell.ItemIcon, item.IconName);
                    cell.ItemIcon.MakePixelPerfect();
                    cell.ItemIcon.cachedTransform.localScale = new Vector3(
                                                               cell.ItemIcon.cachedTransform.localScale.x * SPECIES9_ITEMICON_RATE,
                                                               cell.ItemIcon.cachedTransform.localScale.y * SPECIES9_ITEMICON_RATE,
                                                               1f);
                    break;

                case 9:         //元素核心結晶
                case 10:        //元素粉末
                case 13:        //水晶
                case 15:        //天賦
                case 16:        //天賦碎片
                    cell.ItemIcon.gameObject.SetActive(true);
                    GlobalFunction.SetSprite(cell.ItemIcon, item.IconName);
                    cell.ItemIcon.MakePixelPerfect();
                    cell.ItemIcon.cachedTransform.localScale = new Vector3(
                                                               cell.ItemIcon.cachedTransform.localScale.x * SPECIES9_ITEMICON_RATE,
                                                                cell.ItemIcon.cachedTransform.localScale.y * SPECIES9_ITEMICON_RATE,
                                                                1f);
                    if (item.Species == 13)
                    {
                        GlobalFunction.ItemIconChgColor(item.ID, cell.ItemIcon, true);
                    }
                    break;

            }

            #endregion

            cell.Root.gameObject.SetActive(true);
            ++count;
        }

        #region 整理資訊

        // Same row mapping as LoadData: 4 items give index 1 and 7 items give index 2.
        int divideTwo = (count / 2);                //用來抓行數(一行2行)
        if (divideTwo <= 2)
        {
            if (count % 2 > 0)
            {
                ResetPosition(divideTwo);
            }
            else
            {
                ResetPosition(divideTwo - 1);
            }
        }
        else
        {
            ResetPosition(2);
        }

        #endregion

        Grid_List.Reposition();
        Pnl_List_Draggable.ResetPosition();

        // True means the arrays passed every check and the cells were filled; it does not mean any
        // item was valid.
        return true;
    }


    /// <summary>
    /// 中間數解析器(不須負責奇偶，divideTwo/2)
    /// </summary>
    /// <param name="index">條列物品格數</param>
    ///////BACK_POS_Y = 274
    ///////TITLE_POS_Y = 250
    ///////BRAGBOX_BOXCOLLIDER_POS_Y = 458
    ///////PANELBASE_POS_Y = 455
    ///////WINDOWPANELBG_POS_Y = 527
    public void ResetPosition(int index)
    {
        // index is the row count minus 1 (0 to 2), and a negative value is raised to 0. Each step
        // below 2 takes one grid cell height off the backgrounds, the click box and the clip
        // height, and moves the back button and title down by half a cell.
        if (index < 0)
        {
            index = 0;
        }

        //(2(最大列數) - index) * 行距 * 倍數
        int grid_CellHeight = (int)Grid_List.cellHeight;

        #region 回上一頁按鈕
        // With a cell height of 100 and index 0, y = 274 - 50 * 2 = 174. The half height uses
        // integer division, so a height of 101 also gives 50.
        Btn_Back.gameObject.transform.localPosition = new Vector3(Btn_Back.gameObject.transform.localPosition.x,
                                                                  BACK_POS_Y - grid_CellHeight / 2 * (2 - index),
                                                                  Btn_Back.gameObject.transform.localPosition.z);
        #endregion


        #region 物品名稱 
        // Moves the title by the same half-cell steps as the back button; with height 100 and
        // index 1 it goes to 250 - 50 = 200.
        Lbl_Title.gameObject.transform.localPosition = new Vector3(Lbl_Title.gameObject.transform.localPosition.x,
                                                                   TITLE_POS_Y - grid_CellHeight / 2 * (2 - index),
                                                                   Lbl_Title.gameObject.transform.localPosition.z);
        #endregion


        #region 點擊空白關閉UI按鈕
        // Height of the background click box: with height 100 and index 0 it is 458 - 200 = 258.
        // The cast assumes DragBox carries a BoxCollider.
        BoxCollider boxCollider = DragBox.gameObject.collider as BoxCollider;
        boxCollider.size = new Vector3(boxCollider.size.x,
                                       BRAGBOX_BOXCOLLIDER_POS_Y - grid_CellHeight * (2 - index),
                                       boxCollider.size.z);
        #endregion


        #region 卡片底層背景
        // The base sprite's y scale is its height: 455 - 100 * 1 = 355 for height 100 and index 1.
        PanelBase.gameObject.transform.localScale = new Vector3(PanelBase.gameObject.transform.localScale.x,
                                                                PANELBASE_POS_Y - grid_CellHeight * (2 - index),
                                                                PanelBase.gameObject.transform.localScale.z);
        #endregion


        #region 复合卡片背景样式
        // The outer frame shrinks by the same full-cell steps, starting from 527.
        Sprite_WindowPanelBG.gameObject.transform.localScale = new Vector3(Sprite_WindowPanelBG.gameObject.transform.localScale.x,
                                                                           WINDOWPANELBG_POS_Y - grid_CellHeight * (2 - index),
                                                                           Sprite_WindowPanelBG.gameObject.transform.localScale.z);
        #endregion


        #region 滑動區域
        // In NGUI the clipRange w component is the clip height, kept equal to the PanelBase height
        // so the scroll area matches the base.
        Pnl_List.clipRange = new Vector4(Pnl_List.clipRange.x,
                                         Pnl_List.clipRange.y,
                                         Pnl_List.clipRange.z,
                                         (float)PANELBASE_POS_Y - grid_CellHeight * (2 - index));
        #endregion
    }

    /// <summary>
    /// Escape closes the window unless a text input has focus.
    /// </summary>
    private void Update()
    {
        if (UICamera.inputHasFocus == false)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                KeyUp_Esc();
            }
        }
    }

    /// <summary>
    /// Ignored while the window is not open or while BeginerManager.IsLock is true; otherwise it
    /// closes through the same handler as the back button.
    /// </summary>
    private void KeyUp_Esc()
    {
        if (Opened == false)
        {
            return;
        }
        if (Main.BeginerManager.IsLock == true)
        {
            return;
        }
        OnCloseClick(Btn_Back_Delegate, null);
    }

    /// <summary>
    /// Wraps one cell's root object and finds its child widgets on first access, using the names
    /// Init stored. Init must have run before any getter is used.
    /// </summary>
    protected class __Cell
    {
        /// <summary>
        /// Set once by the constructor; every lookup searches under this object.
        /// </summary>
        private GameObject _root = null;

        private UISprite _itemIcon = null;
        private UILabel _itemDesr = null;
        private UILabel _itemName = null;
        private UIButtonDelegate _itemBtn = null;   //檢視裝備

        private UISprite _equipIcon = null;
        private UISprite _equipIconBG = null;
        private UISprite _equipIconBG2 = null;
        private UISprite _equipIconBGCenter = null;
        private UISprite _equipItemStar1 = null;
        private UISprite _equipItemStar2 = null;
        private UISprite _equipItemStar3 = null;

        private UISprite _generalSprite_G_IconName = null;
        private UISprite _generalSprite_G_Flower1 = null;
        private UISprite _generalSprite_G_Flower2 = null;
        private UISprite _generalSprite_G_Flower3 = null;
        private UISprite _generalSprite_G_Flower4 = null;
        private UISprite _generalSprite_G_IconClass = null;
        private UISprite _generalSprite_G_Icon = null;
        private UISprite _generalSprite_G_IconSD = null;
        private UILabel _generalLbl_G_IconName = null;
        private UILabel _generalLbl_G_ItemName = null;

        private UI_CoinPrefab _coinPrefab = null;
        private UILabel _coinName = null;

        /// <summary>
        /// Only keeps the root. No lookup happens until a property is first read.
        /// </summary>
        public __Cell(GameObject root)
        {
            _root = root;
        }

        public GameObject Root { get { return _root; } }

        #region Item
        /// <summary>
        /// Searches the cell for the widget named Name_ItemIcon and caches it. Unity's null check
        /// also treats a destroyed component as null, so it would be fetched again.
        /// </summary>
        public UISprite ItemIcon
        {
            get
            {
                if (_itemIcon == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _itemIcon, Name_ItemIcon);
                }

                return _itemIcon;
            }

            // Setters exist only for some properties; the others always come from the lookup.
            set { _itemIcon = value; }
        }

        public UILabel ItemName
        {
            get
            {
                if (_itemName == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _itemName, Name_ItemName);
                }

                return _itemName;
            }

            set { _itemName = value; }
        }

        public UILabel ItemDesr
        {
            get
            {
                if (_itemDesr == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _itemDesr, Name_ItemDesr);
                }

                return _itemDesr;
            }

            set { _itemDesr = value; }
        }

        public UIButtonDelegate ItemBtn
        {
            get 
            {
                if(_itemBtn == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _itemBtn, Name_ItemBtn);
                }

                return _itemBtn;
            }

            set { _itemBtn = value; }
        }
        #endregion

        #region Equip

        /// <summary>
        /// Equipment widgets are searched under the cell's "EquipUI" child, so a cell without that
        /// child fails when the property is first read.
        /// </summary>
        public UISprite EitemIconBG
        {
            get
            {
                if (_equipIconBG == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("EquipUI").gameObject, ref _equipIconBG, Name_EquipIconBG);
                }

                return _equipIconBG;
            }


        }

        public UISprite EitemIconBG2
        {
            get
            {
                if (_equipIconBG2 == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("EquipUI").gameObject, ref _equipIconBG2, Name_EquipIconBG2);
                }

                return _equipIconBG2;
            }


        }

        public UISprite EitemIconBGCenter
        {
            get
            {
                if (_equipIconBGCenter == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("EquipUI").gameObject, ref _equipIconBGCenter, Name_EquipIconBGCenter);
                }

                return _equipIconBGCenter;
            }


        }

        public UISprite EitemIcon
        {
            get 
            {
                if(_equipIcon == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("EquipUI").gameObject, ref _equipIcon, Name_EquipIcon);
                }

                return _equipIcon;
            }
        }

        public UISprite EitemStar1
        {
            get
            {
                if (_equipItemStar1 == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("EquipUI").gameObject, ref _equipItemStar1, Name_EquipItemStar1);
                }

                return _equipItemStar1;
            }
        }

        public UISprite EitemStar2
        {
            get
            {
                if (_equipItemStar2 == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("EquipUI").gameObject, ref _equipItemStar2, Name_EquipItemStar2);
                }

                return _equipItemStar2;
            }
        }

        public UISprite EitemStar3
        {
            get
            {
                if (_equipItemStar3 == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("EquipUI").gameObject, ref _equipItemStar3, Name_EquipItemStar3);
                }

                return _equipItemStar3;
            }
        }

        #endregion

        #region General

        /// <summary>
        /// Card widgets are searched under the cell's "GeneralUI" child, using the names taken from
        /// the template's general widgets.
        /// </summary>
        public UISprite GitemSpriteIconName
        {
            get
            {
                if (_generalSprite_G_IconName == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("GeneralUI").gameObject, ref _generalSprite_G_IconName, Name_G_SpriteIconName);
                }

                return _generalSprite_G_IconName;
            }
        }

        public UISprite GitemFlower1
        {
            get
            {
                if (_generalSprite_G_Flower1 == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("GeneralUI").gameObject, ref _generalSprite_G_Flower1, Name_G_Flower1);
                }

                return _generalSprite_G_Flower1;
            }
        }

        public UISprite GitemFlower2
        {
            get
            {
                if (_generalSprite_G_Flower2 == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("GeneralUI").gameObject, ref _generalSprite_G_Flower2, Name_G_Flower2);
                }

                return _generalSprite_G_Flower2;
            }
        }

        public UISprite GitemFlower3
        {
            get
            {
                if (_generalSprite_G_Flower3 == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("GeneralUI").gameObject, ref _generalSprite_G_Flower3, Name_G_Flower3);
                }

                return _generalSprite_G_Flower3;
            }
        }

        public UISprite GitemFlower4
        {
            get
            {
                if (_generalSprite_G_Flower4 == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("GeneralUI").gameObject, ref _generalSprite_G_Flower4, Name_G_Flower4);
                }

                return _generalSprite_G_Flower4;
            }
        }

        public UISprite GitemIconClass
        {
            get
            {
                if (_generalSprite_G_IconClass == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("GeneralUI").gameObject, ref _generalSprite_G_IconClass, Name_G_IconClass);
                }

                return _generalSprite_G_IconClass;
            }
        }

        public UISprite GitemIcon
        {
            get
            {
                if (_generalSprite_G_Icon == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("GeneralUI").gameObject, ref _generalSprite_G_Icon, Name_G_Icon);
                }

                return _generalSprite_G_Icon;
            }
        }

        public UISprite GitemIconSD
        {
            get
            {
                if (_generalSprite_G_IconSD == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("GeneralUI").gameObject, ref _generalSprite_G_IconSD, Name_G_IconSD);
                }

                return _generalSprite_G_IconSD;
            }
        }

        public UILabel GitemIconName
        {
            get
            {
                if (_generalLbl_G_IconName == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("GeneralUI").gameObject, ref _generalLbl_G_IconName, Name_G_LblIconName);
                }

                return _generalLbl_G_IconName;
            }
        }

        public UILabel GitemItemName
        {
            get
            {
                if (_generalLbl_G_ItemName == null)
                {
                    GlobalFunction.FetchComponent(Root.FindChild("GeneralUI").gameObject, ref _generalLbl_G_ItemName, Name_G_ItemName);
                }

                return _generalLbl_G_ItemName;
            }
        }

        #endregion

        #region Coin

        /// <summary>
        /// The coin prefab and its name label are searched from the cell root, like the basic item
        /// widgets.
        /// </summary>
        public UI_CoinPrefab CoinPrefab
        {
            get
            {
                if (_coinPrefab == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _coinPrefab, Name_UICoinPrefabName);
                }

                return _coinPrefab;
            }
        }
        /// <summary>
        /// Looked up by Name_ItemCoinName; the fill methods clear it for every item and then set it
        /// for species 11.
        /// </summary>
        public UILabel CoinName
        {
            get
            {
                if (_coinName == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _coinName, Name_ItemCoinName);
                }

                return _coinName;
            }

            set { _coinName = value; }
        } 


        #endregion
    }
}
