/*
 * Builds and drives the online store window. On Awake it binds every NGUI widget under the prefab
 * to public fields by GameObject name, writes fixed captions, and records the template widget
 * names in static fields. It then fills each gacha content entry from the item table. Clicking an
 * entry opens either the coin detail window or the general detail window, filled through chained
 * lookups in the hero, effect, mail, general and skill tables. The nested abstract __Cell wraps
 * one list row and finds its child widgets lazily by the static names that Init recorded, so Init
 * must run before any cell is built; row clicks go to a handler such as OnClickCell, which tracks
 * the single highlighted row.
 */
using UnityEngine;

/// <summary>
/// 線上商店 - 基礎類，可以按照Tab分類，但需要按照規定的名字去做拆分。
/// 詳情可見 UIPrefabPath.cs >> UI_OnlineStorebase <br />
/// 本類是用於草圖的功能，即，截圖：草圖_商店_004.jpg
/// </summary>
public class UI_OnlineStorebase : UIBase
{
    /// <summary>
    /// 道具按鈕
    /// </summary>
    /// <remarks>概念圖上有四個框框，上面寫著「高級冒險家推薦」的旁邊的按鈕，或是「生命之種（全屬性回復800特）」</remarks>
    [/*RCS*/System.NonSerialized]
    protected static string Name_CellButton, Name_CellButtonBG;
    
    /// <summary>
    /// 道具圖像
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_ItemIcon;

    /// <summary>
    /// 道具名字
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_ItemName;

    /// <summary>
    /// 購買按鈕
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_Purchase, Name_PurchaseBG, Name_PurchaseIcon;

    /// <summary>
    /// 購買所有四個禮物的價錢
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_PurchasePrice, Name_PurchasePrice_DelLine;

    /// <summary>
    /// 道具按鈕上小按鈕<br />
    /// 若是集滿 n枚Icon，需要是按鈕，則使用本名字。
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_ItemState;

    /// <summary>
    /// 道具的數量
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_ItemNumber;
    /// <summary>
    /// 道具的數量的花樣
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_ItemBonusNumber;



    /// <summary>
    /// 冷卻時間
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_ItemShieldColdDown;
    /// <summary>
    /// Name of the cooldown label template, copied from Lbl_ColdDown in Init. Each __Cell searches
    /// for this name under its own progress slider object, not under its root.
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_LblColdDown;
    /// <summary>
    /// NPC圖片
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_SpriteNpcPic;
    /// <summary>
    /// 道具已經沒有了遮罩
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_Pnl_Mark;
    /// <summary>
    /// 剩餘物品的進度條
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_Sld_Progess;

    /// <summary>
    /// 增加物品花樣
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_Lbl_RibonTitle;
    /// <summary>
    /// Name copied from Lbl_Nokorikazu in Init. __Cell.Lbl_NokoriKazu looks under the cell root for
    /// a child with this exact name, so every row must keep the template's child naming.
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_Lbl_Nokorikazu;
    /// <summary>
    /// Name copied from Sprite_Ribon in Init; __Cell.Sprite_Ribon uses it to find the row's own
    /// copy under Root.
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_Sprite_Ribon;
    /// <summary>
    /// Name copied from Sprite_Nokorikazu in Init; __Cell.Sprite_NokoriKazu uses it to find the
    /// row's own copy under Root.
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_Sprite_Nokorikazu;


    /// <summary>
    /// 道具的圖像按鈕
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_ItemIconBtn;

    /// <summary>
    /// 無限大
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static string Name_Sprite_CantBuy;


    /// <summary>
    /// Colour a row background returns to when it loses selection. Init copies it from the template
    /// CellButton's default colour. Because it is static, every store instance shares it, and the
    /// Init that runs last sets it.
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static Color DefaultColor;

    /// <summary>
    /// Colour of the highlighted row's background, taken from the template CellButton's hover
    /// colour in Init and applied by OnClickCell.
    /// </summary>
    [/*RCS*/System.NonSerialized]
    protected static Color SelectedColor;


    /// <summary>
    /// Widget references below are filled by StartComponentLinks during Awake. A field is
    /// overwritten only when a child with the matching GameObject name is scanned; if no such child
    /// exists, any value assigned in the inspector stays.
    /// </summary>
    public UIPanel ListPanel;
    public UIDraggablePanel ListPanelDraggable;
    /// <summary>
    /// Set from the UIDraggablePanel on the object named Gashapon_Contents, which carries the
    /// UIPanel as well.
    /// </summary>
    public UIDraggablePanel Gashapon_ContentsDraggable;
    public UIGrid ListGrid;
    public UILabel Lbl_Title;
    public UISprite SSprite_Title;
    /// <summary>
    /// Holds the gacha entries as direct children. InitGachaItemS walks them from index 1, and this
    /// panel's parent GameObject is stored in Gashapon.
    /// </summary>
    public UIPanel PanelGashapon_Contents;
    /// <summary>
    /// Five tab slots, each with a T and a TM sprite/label pair. InitText writes captions only into
    /// the Lbl_T labels.
    /// </summary>
    public UISprite Sprite_T1;
    public UILabel Lbl_T1;
    public UISprite Sprite_TM1;
    public UILabel Lbl_TM1;
    public UISprite Sprite_T2;
    public UILabel Lbl_T2;
    public UISprite Sprite_TM2;
    public UILabel Lbl_TM2;
    public UISprite Sprite_T3;
    public UILabel Lbl_T3;
    public UISprite Sprite_TM3;
    public UILabel Lbl_TM3;
    public UISprite Sprite_T4;
    public UILabel Lbl_T4;
    public UISprite Sprite_TM4;
    public UILabel Lbl_TM4;
    public UISprite Sprite_T5;
    public UILabel Lbl_T5;
    public UISprite Sprite_TM5;
    public UILabel Lbl_TM5;
    /// <summary>
    /// Each tab GameObject carries several button components under one name. StartComponentLinks
    /// sorts them into these five fields by type.
    /// </summary>
    public UIImageButton Btn_Tab1;
    public UIButtonScale Btn_Tab1_Scale;
    public UIButtonOffset Btn_Tab1_Offset;
    public UIButtonSound Btn_Tab1_Sound;
    public UIButtonDelegate Btn_Tab1_Delegate;
    public UIImageButton Btn_Tab2;
    public UIButtonScale Btn_Tab2_Scale;
    public UIButtonOffset Btn_Tab2_Offset;
    public UIButtonSound Btn_Tab2_Sound;
    public UIButtonDelegate Btn_Tab2_Delegate;
    public UIImageButton Btn_Tab3;
    public UIButtonScale Btn_Tab3_Scale;
    public UIButtonOffset Btn_Tab3_Offset;
    public UIButtonSound Btn_Tab3_Sound;
    public UIButtonDelegate Btn_Tab3_Delegate;
    public UIImageButton Btn_Tab4;
    public UIButtonScale Btn_Tab4_Scale;
    public UIButtonOffset Btn_Tab4_Offset;
    public UIButtonSound Btn_Tab4_Sound;
    public UIButtonDelegate Btn_Tab4_Delegate;
    public UIImageButton Btn_Tab5;
    public UIButtonScale Btn_Tab5_Scale;
    public UIButtonOffset Btn_Tab5_Offset;
    public UIButtonSound Btn_Tab5_Sound;
    public UIButtonDelegate Btn_Tab5_Delegate;

    /// <summary>
    /// Root of the MyCard block; only its GameObject is stored.
    /// </summary>
    public GameObject Obj_MyCard;
    /// <summary>
    /// Clicking this object opens the MyCard store through Btn_MyCardPurchase. The click handler is
    /// attached while StartComponentLinks scans it.
    /// </summary>
    public GameObject Obj_BtnPurchase;
    public UISprite Sprite_PushMap;
    public UISprite Sprite_GiftBox;
    /// <summary>
    /// Parent GameObject of the Gashapon_Contents panel, taken from the panel's transform parent
    /// rather than from a name match.
    /// </summary>
    public GameObject Gashapon;
    /// <summary>
    /// Twelve decorative sprites, six left and six right. Init gives pairs 01 and 02 one sprite
    /// name and pairs 03 to 06 another.
    /// </summary>
    public UISprite Sprite_Carvingl01;
    public UISprite Sprite_Carvingl02;
    public UISprite Sprite_Carvingl03;
    public UISprite Sprite_Carvingl04;
    public UISprite Sprite_Carvingl05;
    public UISprite Sprite_Carvingl06;
    public UISprite Sprite_Carvingr01;
    public UISprite Sprite_Carvingr02;
    public UISprite Sprite_Carvingr03;
    public UISprite Sprite_Carvingr04;
    public UISprite Sprite_Carvingr05;
    public UISprite Sprite_Carvingr06;

    /// <summary>
    /// Bound from the object named HERO; Init sets its sprite and InitText sets the matching
    /// Lbl_HERO caption.
    /// </summary>
    public UISprite Sprite_HERO;
    public UILabel Lbl_GachaTitle_02;
    public UISprite Contents00_ADS;
    public UILabel Contents00_Lbl_Name;
    public UILabel Lbl_HERO;
    /// <summary>
    /// Template row widgets. Init records their GameObject names in the static Name_* fields so
    /// each __Cell can find its own copies by the same names.
    /// </summary>
    public UIDragPanelContents CellDragPanelContents;
    public UIButton CellButton;
    public UIButtonScale CellButtonScale;
    public UIButtonOffset CellButtonOffset;
    public UIButtonSound CellButtonSound;
    public UIButtonDelegate CellButtonDelegate;
    /// <summary>
    /// Template background sprite; only its name is used, as Name_CellButtonBG for the per-row
    /// lookup.
    /// </summary>
    public UISprite CellButtonBG;

    /// <summary>
    /// Template icon button; its name becomes Name_ItemIconBtn, the lookup key for
    /// __Cell.IconButton.
    /// </summary>
    public UIButton Btn_Icon;
    public UIButtonScale Btn_IconScale;
    public UIButtonOffset Btn_IconOffset;
    public UIButtonSound Btn_IconSound;
    public UIButtonDelegate Btn_IconDelegate;

    public UISprite ItemIcon;
    public UILabel ItemName;

    public UILabel Lbl_RibonTitle;
    public UISprite Sprite_Ribon;

    public UISprite Sprite_Nokorikazu;
    public UILabel Lbl_Nokorikazu;

    /// <summary>
    /// Template progress slider; its name becomes Name_Sld_Progess. The cooldown labels of each row
    /// are searched under the row's slider object.
    /// </summary>
    public UISlider Sld_Process;
    public UILabel ItemShieldColdDown;
    public UILabel Lbl_ColdDown;

    public UISlicedSprite SSprite_Process_BG;
    public UISlicedSprite SSprite_Process_FG;

    public UISprite Sprite_NpcPic;


    /// <summary>
    /// Template purchase button parts, bound by component type from objects named Purchase,
    /// PurchaseBG, PurchaseIcon and the price labels.
    /// </summary>
    public UIButton Purchase;
    public UIButtonScale PurchaseScale;
    public UIButtonOffset PurchaseOffset;
    public UIButtonSound PurchaseSound;
    public UIButtonDelegate PurchaseDelegate;
    public UISprite PurchaseBG;
    public UISprite PurchaseIcon;
    public UILabel PurchasePrice;
    public UILabel PurchasePrice_DelLine;

    /// <summary>
    /// Template delegate whose GameObject is the parent that rows search for their name, purchase
    /// icon and price labels.
    /// </summary>
    public UIButtonDelegate ItemState;
    public UILabel ItemNumber;
    public UILabel ItemBonusNumber;


    /// <summary>
    /// The back button's delegate is wired to OnCloseClick in Init, together with
    /// SSprite_BBG_Delegate on the dimmed background.
    /// </summary>
    public UIButton BackButton;
    public UIButtonScale BackButtonScale;
    public UIButtonOffset BackButtonOffset;
    public UIButtonSound BackButtonSound;
    public UIButtonDelegate BackButtonDelegate;
    public UISprite BackButtonBG;

    /// <summary>
    /// Arrow panels and background sprites are bound by name. StartComponentLinks does not set the
    /// TweenPosition fields.
    /// </summary>
    public UIPanel LeftArrow;
    public TweenPosition LeftArrowPos;
    public UISprite LeftArrowBG;
    public UIPanel RightArrow;
    public TweenPosition RightArrowPos;
    public UISprite RightArrowBG;
    /// <summary>
    /// Shows the selected row's Description. Init clears it, and OnClickCell replaces it on every
    /// click.
    /// </summary>
    public UILabel Description;

    /// <summary>
    /// Bound from the object named EmptyHint.
    /// </summary>
    public UILabel EmptyHint;
    public UISprite PanelBase;

    public UILabel PurchaseLabel;
    public UILabel Shop_Title_Label;

    /// <summary>
    /// Resource icons and counters. LoadPlayerResources writes the three counters whenever the
    /// window opens or the diamond count changes.
    /// </summary>
    public UISprite FoodIcon;
    public UILabel FoodNumber;
    public UISprite RubyIcon;
    public UILabel RubyNumber;
    public UISprite StoneIcon;
    public UILabel StoneNumber;

    /// <summary>
    /// Dimmed background; a click on it closes the store like the back button.
    /// </summary>
    public UIButtonDelegate SSprite_BBG_Delegate;

    public UILabel Lbl_ResChgObj;
    public UISprite Sprite_ResChgObj;
    public UISprite Sprite_CantBuy; 

    /// <summary>
    /// Bound from objects named Lbl_MyCard and Lbl_BtnPurchase, which differ from these field
    /// names.
    /// </summary>
    public UILabel Lbl_MyCard_Content;
    public UILabel Lbl_MyCard_BtnPurchase;
    public UIPanel Pnl_FiveSlot;
    public UILabel Lbl_FiveSlot;

    public UISprite Sprite_A; 
    /// <summary>
    /// Delegates of the objects named ONE and TEN, bound only when the component is a
    /// UIButtonDelegate.
    /// </summary>
    public UIButtonDelegate GachaOne_Delegate;
    public UIButtonDelegate GachaTen_Delegate;
    public UILabel Lbl_ONE;
    public UILabel Lbl_TEN;
    public UILabel Lbl_ONE_TITLE;
    public UILabel Lbl_TEN_TITLE;
    public UILabel Lbl_GachaTitle;
    public UILabel Lbl_GENERAL;
    public UILabel Lbl_Introduction01;
    public UILabel Lbl_Introduction02;
    public UIButtonDelegate General_Delegate;
    public UILabel Lbl_TIME;

    public UILabel Lbl_One_Red;
    public UISprite Sprite_One_Red;
    //general
    public UILabel GeneralDetail_Lbl_Window_Title;
    /// <summary>
    /// Widgets of the general detail window that RefreshGachaGeneral fills through RefreshIcon,
    /// RefreshInfo and RefreshSkill.
    /// </summary>
    public UILabel Lbl_Skill_Title;
    public UILabel Lbl_Range_Icon;
    public UILabel Lbl_Hit_Icon;
    public UILabel Lbl_HP_Icon;
    public UISprite Sprite_AtkBuild;
    public UISprite Sprite_Class;
    public UISprite SSprite_Icon;
    public UILabel Lbl_Name;
    public UISprite Sprite_Flower_L;
    public UISprite Sprite_Flower_R;
    public UISprite Sprite_Ribbon;
    /// <summary>
    /// Stat labels. InitGachaItemS saves their starting colours, and RefreshInfo restores them when
    /// no bonus applies.
    /// </summary>
    public UILabel Lbl_HP;
    public UILabel Lbl_AtkNPC;
    public UILabel Lbl_AtkBuild;
    public UILabel Lbl_Range;
    public UILabel Lbl_Hit;
    public UISprite Sprite_Skill;
    public UILabel Lbl_Skill;
    /// <summary>
    /// Close controls of the general detail window, wired to OnGacha_Items_General_Close in
    /// InitGachaItemS.
    /// </summary>
    public UIButtonDelegate GeneralDetail_Back_Btn;
    public UIButtonDelegate GeneralDetail_SSprite_BBG;

    /// <summary>
    /// Colours the three stat labels had at Awake. RefreshInfo switches back to them from red when
    /// the matching plus value is zero or less.
    /// </summary>
    private Color DEFAULT_HP_COLOR;
    private Color DEFAULT_ATKNPC_COLOR;
    private Color DEFAULT_ATKBUILD_COLOR;


    //hero
    public UIButtonDelegate Back_Btn_H;
    /// <summary>
    /// Together with Back_Btn_H, closes the hero coin window through OnGacha_ItemCoin_Close.
    /// </summary>
    public UIButtonDelegate SSprite_BBG_H;
    /// <summary>
    /// Parent of the panel named GeneralDetail_WindowsPanel. The click and close handlers show and
    /// hide it as a whole.
    /// </summary>
    public GameObject GeneralDetailObj;
    /// <summary>
    /// Parent of the panel named WindowsPanel_H. It is used for both coin categories.
    /// </summary>
    public GameObject HERODetailObj;
    public UILabel Lbl_Window_Title_H;
    /// <summary>
    /// Captions and detail texts of the hero coin window. RefreshGachaCoin writes the two detail
    /// labels from effect explanations.
    /// </summary>
    public UILabel Lbl_Attacker;
    public UILabel Lbl_A_Detail;
    public UILabel Lbl_Defender;
    public UILabel Lbl_D_Detail;
    public UISprite Sprite_Detail_HERO;

    /// <summary>
    /// Name patterns for an entry's label and icon children. {0} receives a two-digit index, so
    /// entry 3 looks for Contents03_Lbl_Name and entry 12 looks for Contents12_Lbl_Name.
    /// </summary>
    private const string ContentsLbl_Name = "Contents{0}_Lbl_Name";
    private const string ContentsSprite_Name = "Contents{0}_Sprite_Main_Icon";
    /// <summary>
    /// Signature of a row click handler. It receives the clicked cell itself rather than the raw
    /// sender.
    /// </summary>
    protected delegate void CellEventHandler(__Cell whichCell);

    /// <summary>
    /// Category codes read from an entry's UIButtonDelegate.Tag2. The two coin kinds share the hero
    /// detail window, and GeneralItem uses the general detail window.
    /// </summary>
    private const byte SilverCoinItem = 1;
    private const byte CopperCoinItem = 2;
    private const byte GeneralItem = 3;



    /// <summary>
    /// 快速設置連連結。
    /// </summary>
    /// <remarks>
    /// 這個是做置入面板的方法。
    /// </remarks>
    private void StartComponentLinks()
    {
        // Passing true includes components on inactive children, so widgets inside hidden windows
        // such as the detail popups are bound too.
        MonoBehaviour[] components = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        // Visits every MonoBehaviour once. A GameObject with several components passes through the
        // switch once per component.
        for (int i = 0; i < components.Length; i++)
        {
            // Each component is handled in its own try, so an exception from one is logged and the
            // scan goes on to the next.
            try
            {
                MonoBehaviour component = components[i];

                // Matches on the GameObject name. Names that carry several components are split by
                // is-checks, each storing the component type it matched.
                switch (component.name)
                {
                    // ListPanel carries both a UIPanel and a UIDraggablePanel; any other component
                    // type on it is ignored.
                    case "ListPanel":
                        if (component is UIPanel)
                        {
                            ListPanel = component as UIPanel;
                        }
                        else if (component is UIDraggablePanel)
                        {
                            ListPanelDraggable = component as UIDraggablePanel;
                        }
                        break;

                    // Cases with a bare as-cast expect one relevant component under that name. Any
                    // other MonoBehaviour on the same object would write null, and the last
                    // component scanned decides the stored value.
                    case "ListGrid":
                        ListGrid = component as UIGrid;
                        break;

                    // The row template object named Cell supplies the drag contents component.
                    case "Cell":
                        CellDragPanelContents = component as UIDragPanelContents;
                        break;

                    // The template button object holds five component kinds, each routed to its
                    // own field by type. Later __Cell lookups reuse this object's name.
                    case "CellButton":
                        if (component is UIButton)
                        {
                            CellButton = component as UIButton;
                        }
                        else if (component is UIButtonScale)
                        {
                            CellButtonScale = component as UIButtonScale;
                        }
                        else if (component is UIButtonOffset)
                        {
                            CellButtonOffset = component as UIButtonOffset;
                        }
                        else if (component is UIButtonSound)
                        {
                            CellButtonSound = component as UIButtonSound;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            CellButtonDelegate = component as UIButtonDelegate;
                        }
                        break;

                    case "CellButtonBG":
                        CellButtonBG = component as UISprite;
                        break;

                    // The icon button is split by type the same way as CellButton.
                    case "Btn_Icon":
                        if (component is UIButton)
                        {
                            Btn_Icon = component as UIButton;
                        }
                        else if (component is UIButtonScale)
                        {
                            Btn_IconScale = component as UIButtonScale;
                        }
                        else if (component is UIButtonOffset)
                        {
                            Btn_IconOffset = component as UIButtonOffset;
                        }
                        else if (component is UIButtonSound)
                        {
                            Btn_IconSound = component as UIButtonSound;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            Btn_IconDelegate = component as UIButtonDelegate;
                        }
                        break;

                    case "ItemIcon":
                        ItemIcon = component as UISprite;
                        break;

                    case "ItemName":
                        ItemName = component as UILabel;
                        break;

                    case "Lbl_RibonTitle":
                        Lbl_RibonTitle = component as UILabel;
                        break;

                    case "Sprite_Ribon":
                        Sprite_Ribon = component as UISprite;
                        break;

                    case "Sprite_Nokorikazu":
                        Sprite_Nokorikazu = component as UISprite;
                        break;

                    case "Lbl_Nokorikazu":
                        Lbl_Nokorikazu = component as UILabel;
                        break;

                    case "Sprite_NpcPic":
                        Sprite_NpcPic = component as UISprite;
                        break;

                    // The purchase button is split by component type; its name is recorded only
                    // through these fields, not through Init.
                    case "Purchase":
                        if (component is UIButton)
                        {
                            Purchase = component as UIButton;
                        }
                        else if (component is UIButtonScale)
                        {
                            PurchaseScale = component as UIButtonScale;
                        }
                        else if (component is UIButtonOffset)
                        {
                            PurchaseOffset = component as UIButtonOffset;
                        }
                        else if (component is UIButtonSound)
                        {
                            PurchaseSound = component as UIButtonSound;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            PurchaseDelegate = component as UIButtonDelegate;
                        }
                        break;

                    case "PurchaseBG":
                        PurchaseBG = component as UISprite;
                        break;
                    case "PurchaseIcon":
                        PurchaseIcon = component as UISprite;
                        break;

                    case "PurchasePrice":
                        PurchasePrice = component as UILabel;
                        break;

                    case "PurchasePrice_DelLine":
                        PurchasePrice_DelLine = component as UILabel;
                        break;

                    // Of the back button's parts, Init uses only the delegate.
                    case "BackButton":
                        if (component is UIButton)
                        {
                            BackButton = component as UIButton;
                        }
                        else if (component is UIButtonScale)
                        {
                            BackButtonScale = component as UIButtonScale;
                        }
                        else if (component is UIButtonOffset)
                        {
                            BackButtonOffset = component as UIButtonOffset;
                        }
                        else if (component is UIButtonSound)
                        {
                            BackButtonSound = component as UIButtonSound;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            BackButtonDelegate = component as UIButtonDelegate;
                        }
                        break;

                    case "BackButtonBG":
                        BackButtonBG = component as UISprite;
                        break;

                    case "LeftArrow":
                        // Only the UIPanel is taken from the arrow objects; other components on
                        // them are skipped.
                        if (component is UIPanel)
                        {
                            LeftArrow = component as UIPanel;
                        }
                        break;

                    case "LeftArrowBG":
                        if (component is UISprite)
                        {
                            LeftArrowBG = component as UISprite;
                        }
                        break;

                    case "RightArrow":
                        if (component is UIPanel)
                        {
                            RightArrow = component as UIPanel;
                        }
                        break;
                    case "RightArrowBG":
                        if (component is UISprite)
                        {
                            RightArrowBG = component as UISprite;
                        }
                        break;

                    case "Description":
                        Description = component as UILabel;
                        break;

                    case "EmptyHint":
                        EmptyHint = component as UILabel;
                        break;

                    case "PanelBase":
                        PanelBase = component as UISprite;
                        break;

                    case "FoodIcon":
                        FoodIcon = component as UISprite;
                        break;

                    case "FoodNumber":
                        FoodNumber = component as UILabel;
                        break;
                    case "RubyIcon":
                        RubyIcon = component as UISprite;
                        break;
                    case "RubyNumber":
                        RubyNumber = component as UILabel;
                        break;
                    case "StoneIcon":
                        StoneIcon = component as UISprite;
                        break;
                    case "StoneNumber":
                        StoneNumber = component as UILabel;
                        break;
                    // components[i] and component are the same reference, so the indexed form
                    // behaves the same as the other cases.
                    case "Lbl_Title":
                        Lbl_Title = components[i] as UILabel;
                        break;
                    case "SSprite_Title":
                        SSprite_Title = components[i] as UISprite;
                        break;
                    // Only the delegate is kept from the background object; Init points it at
                    // OnCloseClick.
                    case "SSprite_BBG":
                        if (component is UIButtonDelegate)
                        {
                            SSprite_BBG_Delegate = component as UIButtonDelegate;
                        }
                        break;
                    // ItemState is cast to UIButtonDelegate; its name becomes Name_ItemState.
                    case "ItemState":
                        ItemState = component as UIButtonDelegate;
                        break;

                    case "PurchaseLabel":
                        PurchaseLabel = component as UILabel;
                        break;

                    case "Shop_Title_Label":
                        Shop_Title_Label = component as UILabel;
                        break;
                    case "ItemNumber":
                        ItemNumber = component as UILabel;
                        break;
                    case "ItemBonusNumber":
                        ItemBonusNumber = component as UILabel;
                        break;
                    case "Lbl_ResChgObj":
                        Lbl_ResChgObj = components[i] as UILabel;
                        break;

                    case "Sprite_ResChgObj":
                        Sprite_ResChgObj = components[i] as UISprite; 
                        break;
                    case "Sprite_CantBuy":
                        Sprite_CantBuy = components[i] as UISprite;
                        break;

                    case "Sld_Process":
                        Sld_Process = components[i] as UISlider;
                        break;
                    case "ItemShieldColdDown":
                        ItemShieldColdDown = component as UILabel;
                        break;
                    case "Lbl_ColdDown":
                        Lbl_ColdDown = component as UILabel;
                        break;
                    case "SSprite_Process_BG":
                        SSprite_Process_BG = components[i] as UISlicedSprite;
                        break;
                    case "SSprite_Process_FG":
                        SSprite_Process_FG = components[i] as UISlicedSprite;
                        break;

                    case "Sprite_T1":
                        Sprite_T1 = components[i] as UISprite;
                        break;
                    case "Lbl_T1":
                        Lbl_T1 = components[i] as UILabel;
                        break;
                    case "Sprite_TM1":
                        Sprite_TM1 = components[i] as UISprite;
                        break;
                    case "Lbl_TM1":
                        Lbl_TM1 = components[i] as UILabel;
                        break;
                    case "Sprite_T2":
                        Sprite_T2 = components[i] as UISprite;
                        break;
                    case "Lbl_T2":
                        Lbl_T2 = components[i] as UILabel;
                        break;
                    case "Sprite_TM2":
                        Sprite_TM2 = components[i] as UISprite;
                        break;
                    case "Lbl_TM2":
                        Lbl_TM2 = components[i] as UILabel;
                        break;
                    case "Sprite_T3":
                        Sprite_T3 = components[i] as UISprite;
                        break;
                    case "Lbl_T3":
                        Lbl_T3 = components[i] as UILabel;
                        break;
                    case "Sprite_TM3":
                        Sprite_TM3 = components[i] as UISprite;
                        break;
                    case "Lbl_TM3":
                        Lbl_TM3 = components[i] as UILabel;
                        break;
                    case "Sprite_T4":
                        Sprite_T4 = components[i] as UISprite;
                        break;
                    case "Lbl_T4":
                        Lbl_T4 = components[i] as UILabel;
                        break;
                    case "Sprite_TM4":
                        Sprite_TM4 = components[i] as UISprite;
                        break;
                    case "Lbl_TM4":
                        Lbl_TM4 = components[i] as UILabel;
                        break;
                    case "Sprite_T5":
                        Sprite_T5 = components[i] as UISprite;
                        break;
                    case "Lbl_T5":
                        Lbl_T5 = components[i] as UILabel;
                        break;
                    case "Sprite_TM5":
                        Sprite_TM5 = components[i] as UISprite;
                        break;
                    case "Lbl_TM5":
                        Lbl_TM5 = components[i] as UILabel;
                        break;
                    // Each tab name is split into image button, scale, offset, sound and delegate,
                    // in that order of checks.
                    case "Btn_Tab1":
                        if (component is UIImageButton)
                        {
                            Btn_Tab1 = component as UIImageButton;
                        }
                        else if (component is UIButtonScale)
                        {
                            Btn_Tab1_Scale = component as UIButtonScale;
                        }
                        else if (component is UIButtonOffset)
                        {
                            Btn_Tab1_Offset = component as UIButtonOffset;
                        }
                        else if (component is UIButtonSound)
                        {
                            Btn_Tab1_Sound = component as UIButtonSound;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            Btn_Tab1_Delegate = component as UIButtonDelegate;
                        }
                        break;
                    case "Btn_Tab2":
                        if (component is UIImageButton)
                        {
                            Btn_Tab2 = component as UIImageButton;
                        }
                        else if (component is UIButtonScale)
                        {
                            Btn_Tab2_Scale = component as UIButtonScale;
                        }
                        else if (component is UIButtonOffset)
                        {
                            Btn_Tab2_Offset = component as UIButtonOffset;
                        }
                        else if (component is UIButtonSound)
                        {
                            Btn_Tab2_Sound = component as UIButtonSound;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            Btn_Tab2_Delegate = component as UIButtonDelegate;
                        }
                        break;
                    case "Btn_Tab3":
                        if (component is UIImageButton)
                        {
                            Btn_Tab3 = component as UIImageButton;
                        }
                        else if (component is UIButtonScale)
                        {
                            Btn_Tab3_Scale = component as UIButtonScale;
                        }
                        else if (component is UIButtonOffset)
                        {
                            Btn_Tab3_Offset = component as UIButtonOffset;
                        }
                        else if (component is UIButtonSound)
                        {
                            Btn_Tab3_Sound = component as UIButtonSound;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            Btn_Tab3_Delegate = component as UIButtonDelegate;
                        }
                        break;
                    case "Btn_Tab4":
                        if (component is UIImageButton)
                        {
                            Btn_Tab4 = component as UIImageButton;
                        }
                        else if (component is UIButtonScale)
                        {
                            Btn_Tab4_Scale = component as UIButtonScale;
                        }
                        else if (component is UIButtonOffset)
                        {
                            Btn_Tab4_Offset = component as UIButtonOffset;
                        }
                        else if (component is UIButtonSound)
                        {
                            Btn_Tab4_Sound = component as UIButtonSound;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            Btn_Tab4_Delegate = component as UIButtonDelegate;
                        }
                        break;

                    case "Btn_Tab5":
                        if (component is UIImageButton)
                        {
                            Btn_Tab5 = component as UIImageButton;
                        }
                        else if (component is UIButtonScale)
                        {
                            Btn_Tab5_Scale = component as UIButtonScale;
                        }
                        else if (component is UIButtonOffset)
                        {
                            Btn_Tab5_Offset = component as UIButtonOffset;
                        }
                        else if (component is UIButtonSound)
                        {
                            Btn_Tab5_Sound = component as UIButtonSound;
                        }
                        else if (component is UIButtonDelegate)
                        {
                            Btn_Tab5_Delegate = component as UIButtonDelegate;
                        }
                        break;
                    // The handler is assigned with = rather than added, so visiting this object
                    // once per component still leaves one click handler. The two int.MaxValue
                    // arguments are passed to UIEventListener.Get as they stand.
                    case "Obj_BtnPurchase":
                        Obj_BtnPurchase = component.gameObject;
                        UIEventListener.Get(Obj_BtnPurchase, int.MaxValue, int.MaxValue).onClick = Btn_MyCardPurchase;
                        break;
                    case "Obj_MyCard":
                        Obj_MyCard = component.gameObject;
                        break;
                    // The scene object is named Lbl_MyCard while the field is Lbl_MyCard_Content;
                    // renaming either breaks the binding.
                    case "Lbl_MyCard":
                        if (component is UILabel)
                        {
                            Lbl_MyCard_Content = component as UILabel;
                        }
                        break;
                    case "Lbl_BtnPurchase":
                        if (component is UILabel)
                        {
                            Lbl_MyCard_BtnPurchase = component as UILabel;
                        }
                        break;
                    case "Sprite_PushMap":
                        Sprite_PushMap = components[i] as UISprite;
                        break;
                    case "Sprite_GiftBox":
                        Sprite_GiftBox = components[i] as UISprite;
                        break;
                    case "Pnl_FiveSlot":
                        Pnl_FiveSlot = components[i] as UIPanel;
                        break;
                    case "Lbl_FiveSlot":
                        Lbl_FiveSlot = components[i] as UILabel; 
                        break;
                    // One object name yields three fields: the panel, its draggable component, and
                    // the panel's parent as the gacha root.
                    case "Gashapon_Contents":
                        if (components[i] is UIPanel)
                        {
                            PanelGashapon_Contents = components[i] as UIPanel;
                            // The panel's parent GameObject is the gacha section root stored in
                            // Gashapon.
                            Gashapon = PanelGashapon_Contents.cachedTransform.parent.gameObject;
                        }
                        else if (components[i] is UIDraggablePanel)
                        {
                            Gashapon_ContentsDraggable = components[i] as UIDraggablePanel;
                        }
                        break;
                    // Sprite_A is bound only when the component is a UISprite.
                    case "Sprite_A":
                        if (components[i] is UISprite)
                        {
                            Sprite_A = components[i] as UISprite;
                        }
                        break;
                    case "ONE":
                        if (components[i] is UIButtonDelegate)
                        {
                            GachaOne_Delegate = components[i] as UIButtonDelegate;
                        }
                        break;
                    case "TEN":
                        if (components[i] is UIButtonDelegate)
                        {
                            GachaTen_Delegate = components[i] as UIButtonDelegate;
                        }
                        break;

                    case "Lbl_ONE":
                        if (components[i] is UILabel)
                        {
                            Lbl_ONE = components[i] as UILabel;
                        }
                        break;
                    case "Lbl_TEN":
                        if (components[i] is UILabel)
                        {
                            Lbl_TEN = components[i] as UILabel;
                        }
                        break;

                    // Scene names use Carving_l01 style with an underscore, unlike the field
                    // names.
                    case "Carving_l01":
                        if (components[i] is UISprite)
                        {
                            Sprite_Carvingl01 = components[i] as UISprite;
                        }
                        break;
                    case "Carving_l02":
                        if (components[i] is UISprite)
                        {
                            Sprite_Carvingl02 = components[i] as UISprite;
                        }
                        break;
                    case "Carving_l03":
                        if (components[i] is UISprite)
                        {
                            Sprite_Carvingl03 = components[i] as UISprite;
                        }
                        break;
                    case "Carving_l04":
                        if (components[i] is UISprite)
                        {
                            Sprite_Carvingl04 = components[i] as UISprite;
                        }
                        break;
                    case "Carving_l05":
                        if (components[i] is UISprite)
                        {
                            Sprite_Carvingl05 = components[i] as UISprite;
                        }
                        break;
                    case "Carving_l06":
                        if (components[i] is UISprite)
                        {
                            Sprite_Carvingl06 = components[i] as UISprite;
                        }
                        break;
                    case "Carving_r01":
                        if (components[i] is UISprite)
                        {
                            Sprite_Carvingr01 = components[i] as UISprite;
                        }
                        break;
                    case "Carving_r02":
                        if (components[i] is UISprite)
                        {
                            Sprite_Carvingr02 = components[i] as UISprite;
                        }
                        break;
                    case "Carving_r03":
                        if (components[i] is UISprite)
                        {
                            Sprite_Carvingr03 = components[i] as UISprite;
                        }
                        break;
                    case "Carving_r04":
                        if (components[i] is UISprite)
                        {
                            Sprite_Carvingr04 = components[i] as UISprite;
                        }
                        break;
                    case "Carving_r05":
                        if (components[i] is UISprite)
                        {
                            Sprite_Carvingr05 = components[i] as UISprite;
                        }
                        break;
                    case "Carving_r06":
                        if (components[i] is UISprite)
                        {
                            Sprite_Carvingr06 = components[i] as UISprite;
                        }
                        break;
                    // The object is named HERO, while the field is Sprite_HERO.
                    case "HERO":
                        if (components[i] is UISprite)
                        {
                            Sprite_HERO = components[i] as UISprite;
                        }
                        break;
                    case "Lbl_ONE_TITLE":
                        if (components[i] is UILabel)
                        {
                            Lbl_ONE_TITLE = components[i] as UILabel;
                        }
                        break;
                    case "Lbl_TEN_TITLE":
                        if (components[i] is UILabel)
                        {
                            Lbl_TEN_TITLE = components[i] as UILabel;
                        }
                        break;
                    case "Lbl_GachaTitle":
                        Lbl_GachaTitle = components[i] as UILabel;
                        break;
                    case "Lbl_GachaTitle_02":
                        Lbl_GachaTitle_02 = components[i] as UILabel;
                        break;
                    case "Lbl_GENERAL":
                        Lbl_GENERAL = components[i] as UILabel;
                        break;
                    // The object named GENERAL supplies General_Delegate, kept only when it is a
                    // UIButtonDelegate.
                    case "GENERAL":
                        if (components[i] is UIButtonDelegate)
                        {
                            General_Delegate = components[i] as UIButtonDelegate;
                        }
                        break;
                    case "Lbl_Introduction01":
                        Lbl_Introduction01 = components[i] as UILabel;
                        break;
                    case "Lbl_Introduction02":
                        Lbl_Introduction02 = components[i] as UILabel;
                        break;
                    case "Lbl_TIME":
                        Lbl_TIME = components[i] as UILabel;
                        break;
                    case "Lbl_HERO":
                        Lbl_HERO = components[i] as UILabel;
                        break;
                    case "Contents00_Lbl_Name":
                        Contents00_Lbl_Name = components[i] as UILabel;
                        break;
                    case "Contents00_ADS":
                        Contents00_ADS = components[i] as UISprite;
                        break;
                    case "Lbl_One_Red":
                        Lbl_One_Red = components[i] as UILabel;
                        break;
                    case "Sprite_One_Red":
                        Sprite_One_Red = components[i] as UISprite;
                        break;
                    case "GeneralDetail_Lbl_Window_Title":
                        GeneralDetail_Lbl_Window_Title = components[i] as UILabel;
                        break;
                    case "Lbl_Skill_Title":
                        Lbl_Skill_Title = components[i] as UILabel;
                        break;
                    case "Lbl_Range_Icon":
                        Lbl_Range_Icon = components[i] as UILabel;
                        break;
                    case "Lbl_Hit_Icon":
                        Lbl_Hit_Icon = components[i] as UILabel;
                        break;
                    case "Lbl_HP_Icon":
                        Lbl_HP_Icon = components[i] as UILabel;
                        break;
                    case "Sprite_AtkBuild":
                        Sprite_AtkBuild = components[i] as UISprite;
                        break;
                    case "Sprite_Class":
                        Sprite_Class = components[i] as UISprite;
                        break;
                    case "SSprite_Icon":
                        SSprite_Icon = component as UISprite;
                        break;
                    case "Lbl_Name":
                        Lbl_Name = component as UILabel;
                        break;
                    case "Sprite_Flower_L":
                        Sprite_Flower_L = component as UISprite;
                        break;
                    case "Sprite_Flower_R":
                        Sprite_Flower_R = component as UISprite;
                        break;
                    case "Sprite_Ribbon":
                        Sprite_Ribbon = component as UISprite;
                        break;
                    case "Lbl_HP":
                        Lbl_HP = component as UILabel;
                        break;
                    case "Lbl_AtkNPC":
                        Lbl_AtkNPC = component as UILabel;
                        break;
                    case "Lbl_AtkBuild":
                        Lbl_AtkBuild = component as UILabel;
                        break;
                    case "Lbl_Range":
                        Lbl_Range = component as UILabel;
                        break;
                    case "Lbl_Hit":
                        Lbl_Hit = component as UILabel;
                        break;
                    // Only the first skill slot, suffixed _0, is bound; RefreshSkill uses it for
                    // the innate skill.
                    case "Sprite_Skill_0":
                        Sprite_Skill = components[i] as UISprite;
                        break;
                    case "Lbl_Skill_0":
                        Lbl_Skill = component as UILabel;
                        break;
                    case "GeneralDetail_Back_Btn":
                        if (components[i] is UIButtonDelegate)
                        {
                            GeneralDetail_Back_Btn = components[i] as UIButtonDelegate;
                        }
                        break;
                    case "GeneralDetail_SSprite_BBG":
                        if (components[i] is UIButtonDelegate)
                        {
                            GeneralDetail_SSprite_BBG = components[i] as UIButtonDelegate;
                        }
                        break;
                    // For the detail windows the panel's parent is stored, because the handlers
                    // activate the whole window and not just the panel.
                    case "GeneralDetail_WindowsPanel":
                        if (components[i] is UIPanel)
                        {
                            UIPanel panel = components[i] as UIPanel;
                            GeneralDetailObj = panel.cachedTransform.parent.gameObject;
                        }
                        break;
                    // Same parent rule for the hero coin window; the result is what
                    // SetActiveCarefully toggles.
                    case "WindowsPanel_H":
                        if (components[i] is UIPanel)
                        {
                            UIPanel panel = components[i] as UIPanel;
                            HERODetailObj = panel.cachedTransform.parent.gameObject;
                        }
                        break;
                    case "Lbl_Window_Title_H":
                        Lbl_Window_Title_H = component as UILabel;
                        break;
                    case "Lbl_Attacker":
                        Lbl_Attacker = component as UILabel;
                        break;
                    case "Lbl_A_Detail":
                        Lbl_A_Detail = component as UILabel;
                        break;
                    case "Lbl_Defender":
                        Lbl_Defender = component as UILabel;
                        break;
                    case "Lbl_D_Detail":
                        Lbl_D_Detail = component as UILabel;
                        break;
                    case "Back_Btn_H":
                        if (components[i] is UIButtonDelegate)
                        {
                            Back_Btn_H = components[i] as UIButtonDelegate;
                        }
                        break;
                    case "SSprite_BBG_H":
                        if (components[i] is UIButtonDelegate)
                        {
                            SSprite_BBG_H = components[i] as UIButtonDelegate;
                        }
                        break;
                    case "Sprite_Detail_HERO":
                        if (components[i] is UISprite)
                        {
                            Sprite_Detail_HERO = components[i] as UISprite;
                        }
                        break;
                        
                }
            }
            catch (System.Exception ex)
            {
                // Logged with this component as context, after which the loop continues with the
                // next component.
                Debug.LogException(ex, this);
            }
        }
    }

    /// <summary>
    /// Wires both detail windows' close controls and binds every gacha content entry: its click
    /// handler, icon and displayed name. It runs last in Awake because it needs the stat labels,
    /// detail controls and gacha panel bound by StartComponentLinks. Nothing here catches
    /// exceptions, so a missing widget stops the method at that point.
    /// </summary>
    public void InitGachaItemS()
    {
        //ARMOR_ITEM
        DEFAULT_HP_COLOR = Lbl_HP.color;
        // With the HP colour above, these are the label colours before any detail is shown;
        // RefreshInfo falls back to them.
        DEFAULT_ATKNPC_COLOR = Lbl_AtkNPC.color;
        DEFAULT_ATKBUILD_COLOR = Lbl_AtkBuild.color;

        UISprite _ItemIcon;
        UILabel _Lbl_Name;
        UIButtonDelegate _UIButtonDelegate;


        // childCount counts direct children only. The array is sized to it, but slot 0 stays empty
        // because the loop starts at 1.
        int childCount = PanelGashapon_Contents.cachedTransform.childCount;
        Transform[] ChildGachaItems = new Transform[childCount];

        //關閉窗戶
        GeneralDetail_Back_Btn.OnClick_Event = OnGacha_Items_General_Close;
        // Both the back button and the dimmed background of the general window close it.
        GeneralDetail_SSprite_BBG.OnClick_Event = OnGacha_Items_General_Close;

        // Both the back button and the background of the hero window close it.
        Back_Btn_H.OnClick_Event = OnGacha_ItemCoin_Close;
        SSprite_BBG_H.OnClick_Event = OnGacha_ItemCoin_Close;

        Transform child;
        // Each child from index 1 on must carry a UIButtonDelegate whose Tag is an item ID and
        // whose Tag2 is a category code.
        for (int i = 1/*從1開始，跳過0號*/; i < childCount; i++)
        {
            ChildGachaItems[i] = PanelGashapon_Contents.cachedTransform.GetChild(i);

            // GetComponent returns null if an entry has no UIButtonDelegate, and the next line
            // then throws and ends the loop.
            _UIButtonDelegate = ChildGachaItems[i].GetComponent<UIButtonDelegate>();
            // The assignment replaces any earlier click handler on the entry, so every entry
            // shares OnGachaItemsClick.
            _UIButtonDelegate.OnClick_Event = OnGachaItemsClick;

            // Indexes 1 to 9 get a leading zero by string concatenation, and from 10 on the number
            // is formatted directly. Names therefore stay two digits up to 99, e.g. 7 becomes 07
            // and 15 stays 15.
            if (i <= 9)
            {
                child = ChildGachaItems[i].FindChild(string.Format(ContentsLbl_Name, "0" + i.ToString()));
            }
            else
            {
                child = ChildGachaItems[i].FindChild(string.Format(ContentsLbl_Name, i));
            }

            // A missing child makes child null, and this GetComponent call then throws.
            _Lbl_Name = child.GetComponent<UILabel>();

            if (i <= 9)
            {
                child = ChildGachaItems[i].FindChild(string.Format(ContentsSprite_Name, "0" + i.ToString()));
            }
            else
            {
                child = ChildGachaItems[i].FindChild(string.Format(ContentsSprite_Name, i));
            }

            _ItemIcon = child.GetComponent<UISprite>();
            // Tag is narrowed to ushort for the item table key. The row supplies the icon name
            // and, for general entries, the displayed name.
            ItemData data = Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(_UIButtonDelegate.Tag));

            GlobalFunction.SetSprite(_ItemIcon, data.IconName);

            // Coin entries show fixed captions instead of the table name. Any Tag2 outside the
            // three codes leaves the label text as it was in the prefab.
            switch (_UIButtonDelegate.Tag2)
            {
                case SilverCoinItem:
                    _Lbl_Name.text = "珍藏銀幣";
                    break;
                    
                case CopperCoinItem:
                    _Lbl_Name.text = "紀念銅幣";
                    break;

                case GeneralItem:
                    _Lbl_Name.text = data.Name;
                    break;
            }
        }
    }
    /// <summary>
    /// Shared click handler for every gacha entry. Tag2 chooses which detail window to activate,
    /// and Tag is passed on as the item ID; the window is activated before its contents are
    /// refreshed. Other Tag2 values do nothing.
    /// </summary>
    public virtual void OnGachaItemsClick(object sender, object e)
    {
        // A null sender is ignored without touching either window.
        if (sender == null) return;

        // sender is expected to be the entry's UIButtonDelegate. Another type makes callButton
        // null, and reading Tag2 then throws.
        UIButtonDelegate callButton = sender as UIButtonDelegate;

        switch (callButton.Tag2)
        {
            case SilverCoinItem:
            case CopperCoinItem:
                GlobalFunction.SetActiveCarefully(HERODetailObj, true);
                RefreshGachaCoin(callButton.Tag);
                break;

            case GeneralItem:
                GlobalFunction.SetActiveCarefully(GeneralDetailObj, true);
                RefreshGachaGeneral(callButton.Tag);
                break;
        }
    }

    /// <summary>
    /// Hides the general detail window. It is wired to both its back button and its background.
    /// </summary>
    public virtual void OnGacha_Items_General_Close(object sender, object e)
    {
        // A null sender leaves the window open.
        if (sender == null) return;

        UIButtonDelegate callButton = sender as UIButtonDelegate;

        GlobalFunction.SetActiveCarefully(GeneralDetailObj, false);
    }

    /// <summary>
    /// Hides the hero coin window, which serves both coin categories.
    /// </summary>
    public virtual void OnGacha_ItemCoin_Close(object sender, object e)
    {

        if (sender == null) return;

        UIButtonDelegate callButton = sender as UIButtonDelegate;

        GlobalFunction.SetActiveCarefully(HERODetailObj, false);
    }

    /// <summary>
    /// Follows a chain of table lookups: the item row, then the hero row named by the item's Parm2,
    /// then the hero's two effect rows, then the mail rows whose message text explains each effect.
    /// Example: an item with Parm2 4 reads hero 4, whose effect_ID1 feeds the attacker detail and
    /// effect_ID2 the defender detail.
    /// </summary>
    public void RefreshGachaCoin(int ItemID)
    {

        ItemData itemData = Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(ItemID));
        // Parm2 is narrowed to a byte with Int_To_Byte to form the hero table key.
        HeroData heroData = Main.TableManager.GetHeroData(GlobalFunction.Int_To_Byte(itemData.Parm2));

        // The first effect goes to the attacker text and the second to the defender text.
        EffectData effectData_A = Main.TableManager.GetEffectData(heroData.effect_ID1);
        EffectData effectData_D = Main.TableManager.GetEffectData(heroData.effect_ID2);

        // Effect explanations are stored as mail table IDs, and the message field of that row is
        // displayed.
        Lbl_A_Detail.text = Main.TableManager.GetMailData(effectData_A.explain).message;
        Lbl_D_Detail.text = Main.TableManager.GetMailData(effectData_D.explain).message;
        // The window title and large picture come from the item row, not from the hero row.
        Lbl_Window_Title_H.text = itemData.Name;
        GlobalFunction.SetSprite(Sprite_Detail_HERO, itemData.IconName);
    }
    /// <summary>
    /// Fills the general detail window from the general row named by the item's Parm2. A row with
    /// ID 0 counts as absent, and the method returns before any label changes. Because the caller
    /// has already activated the window, it then shows its earlier contents.
    /// </summary>
    public void RefreshGachaGeneral(int ItemID)
    {
        ItemData itemData = Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(ItemID));
        // Parm2 of the item row is the general table key, narrowed to ushort.
        ushort ItemParm = GlobalFunction.Int_To_Ushort(itemData.Parm2);
        GeneralData gData = Main.TableManager.GetGeneralData(ItemParm);

        if(gData.ID ==0)
        {
            return;
        }

        // The title repeats the item row lookup made above and shows that row's Name.
        GeneralDetail_Lbl_Window_Title.text = Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(ItemID)).Name;
       
        // A temporary record at level 1 with zero experience, passed to the shared stat
        // calculation in RefreshInfo and to RefreshSkill.
        RDBGeneralSpace general = new RDBGeneralSpace();
        general.ID = GlobalFunction.Int_To_Ushort(ItemID);
        general.Lv = 1;
        general.Exp = 0;

        // Icon, stats and skill are refreshed in turn from the same general row.
        RefreshIcon(gData);
        RefreshInfo(gData, general);
        RefreshSkill(gData, general);
    }
    /// <summary>
    /// Sets the class badge, portrait, name and class-based colours. Class codes 1 to 5 choose the
    /// badge, with 3 and 4 sharing one; any other code keeps the previous badge sprite.
    /// </summary>
    private void RefreshIcon(GeneralData gData)
    {
        switch (gData.GeneralClass)
        {
            case 1:
                GlobalFunction.SetSprite(Sprite_Class, "ICON_027");
                break;
            case 2:
                GlobalFunction.SetSprite(Sprite_Class, "ICON_026");
                break;
            case 3:
            case 4:
                GlobalFunction.SetSprite(Sprite_Class, "ICON_025");
                break;
            case 5:
                GlobalFunction.SetSprite(Sprite_Class, "ICON_008");
                break;
        }
        // The portrait is resolved from the NPC ID through the GetUnitPicName naming function.
        GlobalFunction.SetupSprite(SSprite_Icon, gData.NpcID, GlobalFunction.GetUnitPicName);
        Lbl_Name.text = gData.Name;

        // The colour tables are indexed by GeneralClass - 1, so class 1 reads entry 0 and class 5
        // reads entry 4. The class must be at least 1 and within the length of each
        // UI_GeneralDefend colour array, or indexing throws.
        Sprite_Flower_L.color = UI_GeneralDefend.FlowerColor[gData.GeneralClass - 1];
        Sprite_Flower_R.color = UI_GeneralDefend.FlowerColor[gData.GeneralClass - 1];
        Sprite_Ribbon.color = UI_GeneralDefend.NameBGColor[gData.GeneralClass - 1];
        Lbl_Name.color = UI_GeneralDefend.NameColor[gData.GeneralClass - 1];
        Lbl_Name.effectColor = UI_GeneralDefend.NameEffectColor[gData.GeneralClass - 1];
    }

    /// <summary>
    /// Writes HP, attack against units and attack against buildings from
    /// CalcGeneralThreeAttr_ForUI, and range and attack count from the NPC's DataInfo row.
    /// </summary>
    private void RefreshInfo(GeneralData gData, RDBGeneralSpace general)
    {
        BattleData battle = new BattleData();
        battle.Init();
        // Battle data is filled for the general's NPC ID with the false flag passed as it stands.
        GlobalFunction.GetNPCBattleData(gData.NpcID, false, ref battle);
        RParm param_2 = Main.TableManager.GetParm(83);
        DataInfo dInfo = Main.TableManager.GetDataInfo(gData.NpcID);

        int atkHp = 0, atkPlayer = 0, atkBuild = 0;

        // The three results come back through ref parameters, which start at 0.
        GlobalFunction.CalcGeneralThreeAttr_ForUI(general, ref atkHp, ref atkPlayer, ref atkBuild);

        Lbl_HP.text = atkHp.ToString();
        Lbl_AtkNPC.text = atkPlayer.ToString();
        Lbl_AtkBuild.text = atkBuild.ToString();

        // A positive plus value turns a label red, and zero or less restores the colour cached in
        // InitGachaItemS. Example: HpPlus 3 shows a red HP value, while HpPlus 0 shows the default
        // colour.
        Lbl_HP.color = general.HpPlus <= 0 ? DEFAULT_HP_COLOR : Color.red;
        Lbl_AtkNPC.color = general.HumanPlus <= 0 ? DEFAULT_ATKNPC_COLOR : Color.red;
        Lbl_AtkBuild.color = general.BuildingPlus <= 0 ? DEFAULT_ATKBUILD_COLOR : Color.red;

        // Range shows MaxActDis and the attack count label shows NumOfAct, both as plain integers.
        Lbl_Range.text = dInfo.MaxActDis.ToString();
        Lbl_Hit.text = dInfo.NumOfAct.ToString();
    }

    /// <summary>
    /// Shows the innate skill text and icon when the skill table has a row for InnateSkillID.
    /// Otherwise it hides both and then shows only the label again, with a placeholder, so the icon
    /// stays hidden.
    /// </summary>
    private void RefreshSkill(GeneralData gData, RDBGeneralSpace general)
    {
        bool isGeneralLock = true;

        // The initialised instance is replaced by the table lookup that follows.
        GeneralSkillData skillData_Active = new GeneralSkillData();
        skillData_Active.Init();

        //Active
        skillData_Active = Main.TableManager.GetGeneralSkillData(gData.InnateSkillID);
        // An ID of 0 means the lookup found no skill.
        if (skillData_Active.ID != 0)
        {
            isGeneralLock = false;
            GlobalFunction.SetActiveCarefully(Lbl_Skill.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Sprite_Skill.cachedGameObject, true);
            // Explain is a format string whose {0} receives Parameter_1; e.g. a text containing
            // {0} with parameter 20 shows 20 in that place.
            Lbl_Skill.text = string.Format(skillData_Active.Explain, skillData_Active.Parameter_1);
            GlobalFunction.SetSprite(Sprite_Skill, skillData_Active.IconName);
        }
        else
        {
            GlobalFunction.SetActiveCarefully(Lbl_Skill.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Sprite_Skill.cachedGameObject, false);
        }

        // True only when no innate skill was found. It runs after the hide step above, so the
        // label comes back with placeholder text.
        if (isGeneralLock)
        {
            GlobalFunction.SetActiveCarefully(Lbl_Skill.cachedGameObject, true);
            Lbl_Skill.text = "??????????";
        }
    }
    
    /// <summary>
    /// Opens the MyCard store screen through the UI manager with the two flags passed as they
    /// stand.
    /// </summary>
    private void Btn_MyCardPurchase(GameObject obj)
    {
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_MYCARD_STORE, true, false);
    }

    /// <summary>
    /// The order matters. StartComponentLinks binds the fields; InitText and Init then use them,
    /// and Init records the static names rows need. InitGachaItemS reads the stat label colours and
    /// detail controls. Only StartComponentLinks and Init catch exceptions, so a missing widget in
    /// InitText or InitGachaItemS stops Awake there.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        InitText();
        Init();
        InitGachaItemS();
    }

    /// <summary>
    /// Writes fixed captions into bound labels. Nothing here catches exceptions, so one missing
    /// label stops the remaining captions and the rest of Awake.
    /// </summary>
    void InitText()
    {
        PurchaseLabel.text = "購買";
        Shop_Title_Label.text = "商店";

        // Captions for the five tabs, in the order of the T1 to T5 labels.
        Lbl_T1.text = "熱門";
        Lbl_T2.text = "特殊";
        Lbl_T3.text = "禮盒";
        Lbl_T4.text = "MyCard";
        Lbl_T5.text = "召喚";
        Lbl_ONE_TITLE.text = "一次";
        Lbl_TEN_TITLE.text = "十次";
        // The bracketed hex prefix is an NGUI colour tag applied to the rest of the label text.
        Lbl_GachaTitle.text = "[00336D]有機會取得以下內容";
        // Two captions come from CONSTSTRING constants instead of literals.
        Lbl_GachaTitle_02.text = CONSTSTRING.UI_ONLINESHOP_GACHATITLE_02;
        Lbl_GENERAL.text = CONSTSTRING.UI_TROOP_GENERAL;
        Lbl_Introduction01.text = "集滿三十枚「紀念銅幣」，即可取得「珍藏銀幣」。";
        Lbl_Introduction02.text = "( 不同英雄的珍藏銀幣皆有其專屬技能。)";        
        Lbl_HERO.text = "波賽頓";
        Contents00_Lbl_Name.text = "阿基里斯";
        // Detail
        Lbl_Skill_Title.text = "技能";
        // Captions of the general detail window's stat icons and of the hero window's two skill
        // headings.
        Lbl_Range_Icon.text = "距離";
        Lbl_Hit_Icon.text = "攻擊數";
        Lbl_HP_Icon.text = "HP";
        Lbl_Attacker.text = " 攻擊技";
        Lbl_Defender.text = " 防守技";
    }
    /// <summary>
    /// Resets the position, wires the close handlers, and records template names and colours in the
    /// static fields that __Cell lookups use. Everything runs in one try, so the first null
    /// reference skips all later steps and is logged with LogError. Derived classes that override
    /// it must still set the static names before any cell is created.
    /// </summary>
    protected virtual void Init()
    {
        try
        {
            // Puts the window at its parent's origin.
            transform.localPosition = Vector3.zero;

            // Starts with no row selected, so no description is shown.
            Description.text = string.Empty;
            // Back button and background both close the store through OnCloseClick.
            BackButtonDelegate.OnClick_Event = OnCloseClick;
            SSprite_BBG_Delegate.OnClick_Event = OnCloseClick;

            // NotOffsetBySoftNess is set on the gacha panel as it stands.
            PanelGashapon_Contents.NotOffsetBySoftNess = true;

            // Names of the template widgets. Each __Cell later finds its own child with the same
            // name, so rows must be built as copies of this template.
            Name_CellButton = CellButton.name;
            Name_CellButtonBG = CellButtonBG.name;
            Name_ItemIcon = ItemIcon.name;
            Name_ItemName = ItemName.name;
            Name_ItemState = ItemState.name;
            Name_ItemNumber = ItemNumber.name;
            Name_ItemBonusNumber = ItemBonusNumber.name;

            // Highlight colours come from the template button: its default colour for unselected
            // rows and its hover colour for the selected row.
            DefaultColor = CellButton.defaultColor;
            SelectedColor = CellButton.hover;

            // The cooldown label names are searched under each row's slider, and the slider name
            // under the row root.
            Name_ItemShieldColdDown = ItemShieldColdDown.name;
            Name_LblColdDown = Lbl_ColdDown.name;
            Name_Sld_Progess = Sld_Process.name;
            Name_Lbl_RibonTitle = Lbl_RibonTitle.name;
            Name_Lbl_Nokorikazu = Lbl_Nokorikazu.name;
            Name_Sprite_Ribon = Sprite_Ribon.name;
            Name_Sprite_Nokorikazu = Sprite_Nokorikazu.name;
            Name_ItemIconBtn = Btn_Icon.name;
            Name_SpriteNpcPic = Sprite_NpcPic.name;

            // This name is the lookup key for __Cell.Sprite_CantBuy under each row root.
            Name_Sprite_CantBuy = Sprite_CantBuy.name;



            // Carving pairs 01 and 02 use one sprite and pairs 03 to 06 another; the sprite names
            // are passed as they stand.
            GlobalFunction.SetSprite(Sprite_Carvingl01, "AC005");
            GlobalFunction.SetSprite(Sprite_Carvingr01, "AC005");
            GlobalFunction.SetSprite(Sprite_Carvingl02, "AC005");
            GlobalFunction.SetSprite(Sprite_Carvingr02, "AC005");
            GlobalFunction.SetSprite(Sprite_Carvingl03, "AC010");
            GlobalFunction.SetSprite(Sprite_Carvingr03, "AC010");
            GlobalFunction.SetSprite(Sprite_Carvingl04, "AC010");
            GlobalFunction.SetSprite(Sprite_Carvingr04, "AC010");
            GlobalFunction.SetSprite(Sprite_Carvingl05, "AC010");
            GlobalFunction.SetSprite(Sprite_Carvingr05, "AC010");
            GlobalFunction.SetSprite(Sprite_Carvingl06, "AC010");
            GlobalFunction.SetSprite(Sprite_Carvingr06, "AC010");
            GlobalFunction.SetSprite(Sprite_HERO, "Poseidon");

            // Fixed sprites for the first content slot's advert and the attack-against-buildings
            // stat icon.
            GlobalFunction.SetSprite(Contents00_ADS, "SALE_Ads");
            GlobalFunction.SetSprite(Sprite_AtkBuild, "PR008");
        }
        catch (System.Exception ex)
        {
            // Unlike StartComponentLinks, this logs with LogError, and no later step of Init runs.
            Debug.LogError(ex, this);
        }
    }

    /// <summary>
    /// 只更更新玩家的資源。
    /// </summary>
    public void LoadPlayerResources()
    {
        // Copies the current SaveData totals into the three resource labels as decimal text; Gold
        // goes to RubyNumber.
        RubyNumber.text = Main.SaveData.Gold.ToString();
        FoodNumber.text = Main.SaveData.Food.ToString();
        StoneNumber.text = Main.SaveData.Stone.ToString();
    }

    /// <summary>
    /// Runs the base notification first, then re-reads all three resources, not just the diamond
    /// count.
    /// </summary>
    public override void NotifyNowDiamond()
    {
        base.NotifyNowDiamond();
        LoadPlayerResources();
    }
    /// <summary>
    /// Back Buttn 事件。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public virtual void OnCloseClick(object sender, object e) { Main.UIManager.CloseGameUI((int)UI_NUM.UI_ONLINESTORE); }

    /// <summary>
    /// Refreshes the resource labels after the base open, so the window shows current totals each
    /// time it opens.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        LoadPlayerResources();
    }
    /// <summary>
    /// During ReStartGame the base Close without an animation player is used; otherwise the given
    /// player animates the close.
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

    #region Cell

    /// <summary>
    /// 當按下 Cell 就進行。
    /// </summary>
    /// <remarks>
    /// 這個是 UI_OnlineStorebase 會執行的事件。
    /// </remarks>
    /// <param name="cell"></param>
    protected virtual void OnClickCell(__Cell cell)
    {
        // Only a NullReferenceException is caught. It is logged, and the steps after the failing
        // one are skipped, so the old selection may remain.
        try
        {
            // 不等於空，是有選中，就讓他行背景色：白色
            if (_selectedCell != null)
            {
                // On the first click _selectedCell is null and no row is unhighlighted.
                _selectedCell.cellButtonBG.color = DefaultColor;
            }

            //那，就是後面的，如果有就輸出道具描述Detail的文本，沒有就空字串。
            Description.text = cell.Description ?? string.Empty;

            // The cell is stored before it is highlighted. Clicking the selected row again first
            // restores and then re-applies the highlight, so it stays selected.
            _selectedCell = cell;
            cell.cellButtonBG.color = SelectedColor;
        }
        catch (System.NullReferenceException ex)
        {
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// Index 1 gives Cell1 and 12 gives Cell12, with no zero padding, unlike the Contents names
    /// used for gacha entries.
    /// </summary>
    protected virtual string ToCellName(int index)
    {
        //格式：Cell1，但非01/
        return string.Format("Cell{0}", index);
    }

    /// <summary>
    /// Wraps one list row under Root. Derived classes supply the data; the base finds child widgets
    /// on demand by the static names Init recorded and caches each one once found. A lookup that
    /// returns null is tried again on the next access. Because every lookup relies on those
    /// statics, rows must be created after the store's Init.
    /// </summary>
    protected abstract class __Cell 
    {
        /// <summary>
        /// Root must be set before the click hook below, because cellButtonDelegate resolves
        /// cellButton under Root. The row button's delegate then forwards clicks to OnCellClick,
        /// which raises CellClick with this cell.
        /// </summary>
        public __Cell(GameObject root, CellEventHandler clickProc) 
        {
            _root = root;
            this.CellClick += clickProc;
            // += keeps any handlers already on the row button's delegate and adds this cell's
            // forwarder.
            cellButtonDelegate.OnClick_Event += OnCellClick;
        }

        public event CellEventHandler CellClick;

        /// <summary>
        /// Passes the cell itself, not the sender, to subscribers. With no subscribers nothing
        /// happens.
        /// </summary>
        protected virtual void OnCellClick(object sender, object e)
        {
            if (CellClick != null)
            {
                CellClick(this);
            }
        }

        /// <summary>
        /// GameObject given at construction; most child lookups start from it.
        /// </summary>
        public GameObject Root { get { return _root; } }
        private GameObject _root;

        /// <summary>
        /// Plain data slots for derived rows. Description feeds the store's Description label in
        /// OnClickCell, where null becomes an empty string.
        /// </summary>
        public virtual string Name { get; set; }

        public virtual int Quantity { get; set; }

        public virtual string Description { get; set; }

        //是冷卻時間
        public virtual System.DateTime ShieldColdDownTime { get; set; }

        /// <summary>
        /// Fetched from the icon button's GameObject without a child name. The setter replaces the
        /// cached value, and the getter fetches only while it is null.
        /// </summary>
        public UIButtonDelegate IconDelegate
        {
            get
            {
                if (_iconDelegate == null)
                {
                    GlobalFunction.FetchComponent(IconButton.gameObject, ref _iconDelegate);
                }
                return _iconDelegate;
            }
            set
            {
                _iconDelegate = value;
            }
        }
        private UIButtonDelegate _iconDelegate;



        /// <summary>
        /// Found under Root by Name_ItemIconBtn. itemIcon and IconDelegate look relative to this
        /// button, so this lookup runs first.
        /// </summary>
        public UIButton IconButton
        {
            get
            {
                if (_iconButton == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _iconButton, Name_ItemIconBtn);
                }
                return _iconButton;
            }
        }
        private UIButton _iconButton;


        /// <summary>
        /// Found under Root by Name_Sld_Progess. It is also the parent searched for both cooldown
        /// labels.
        /// </summary>
        public UISlider Sld_Process
        {
            get
            {
                if (_Sld_Process == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _Sld_Process, Name_Sld_Progess);
                }
                return _Sld_Process;
            }
            set
            {
                _Sld_Process = value;
            }
        }
        private UISlider _Sld_Process;

        /// <summary>
        /// Found under Root by Name_Sprite_Nokorikazu; the setter replaces the cached reference
        /// directly.
        /// </summary>
        public UISprite Sprite_NokoriKazu
        {
            get
            {

                if (_Sprite_NokoriKazu == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _Sprite_NokoriKazu, Name_Sprite_Nokorikazu);
                }
                return _Sprite_NokoriKazu;
            }
            set
            {
                _Sprite_NokoriKazu = value;
            }
        }
        private UISprite _Sprite_NokoriKazu;


        /// <summary>
        /// Found under Root by Name_SpriteNpcPic; the setter overrides the cache.
        /// </summary>
        public UISprite Sprite_NpcPic
        {
            get
            {

                if (_SpriteNpcPic == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _SpriteNpcPic, Name_SpriteNpcPic);
                }
                return _SpriteNpcPic;
            }
            set
            {
                _SpriteNpcPic = value;
            }
        }
        private UISprite _SpriteNpcPic;


        /// <summary>
        /// Found under Root by Name_Sprite_Ribon and cached after the first hit.
        /// </summary>
        public UISprite Sprite_Ribon
        {

            get
            {

                if (_Ribon == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _Ribon, Name_Sprite_Ribon);
                }

                return _Ribon;
            }
            set
            {
                _Ribon = value;
            }
        }
        private UISprite _Ribon;




        /// <summary>
        /// Found under Root by Name_Lbl_Nokorikazu and cached after the first hit.
        /// </summary>
        public UILabel Lbl_NokoriKazu
        {
            get
            {

                if (_Lbl_NokoriKazu == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _Lbl_NokoriKazu, Name_Lbl_Nokorikazu);
                }
                return _Lbl_NokoriKazu;
            }
            set
            {
                _Lbl_NokoriKazu = value;
            }
        }
        private UILabel _Lbl_NokoriKazu;


        /// <summary>
        /// Found under Root by Name_Lbl_RibonTitle; the setter overrides the cache.
        /// </summary>
        public UILabel Lbl_RibonTitle
        {
            get
            {

                if (_RibonTitle == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _RibonTitle, Name_Lbl_RibonTitle);
                }
                return _RibonTitle;
            }
            set
            {
                _RibonTitle = value;
            }
        }
        private UILabel _RibonTitle;



        /// <summary>
        /// 集滿n枚Icon，需要是按鈕
        /// </summary>
        public UIButtonDelegate ItemState
        {
            get
            {
                // Found under Root by Name_ItemState. Its GameObject is the parent searched by
                // itemName, purchaseIcon, purchasePrice and purchasePrice_DelLine.
                if (_ItemState == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _ItemState, Name_ItemState);
                }
                return _ItemState;
            }
        }
        private UIButtonDelegate _ItemState;

        /// <summary>
        /// Cell 上的按鈕
        /// </summary>        
        public UIButton cellButton
        {
            // Found under Root by Name_CellButton. The scale, offset, sound, delegate and
            // background accessors all resolve relative to this button.
            get
            {
                if (_cellButton == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _cellButton, Name_CellButton);
                }
                return _cellButton;
            }
        }
        private UIButton _cellButton;

        public UIButtonScale cellButtonScale
        {
            get
            {
                if (_cellButtonScale == null)
                {
                    // Called without a child name on the row button's GameObject, like the offset,
                    // sound and delegate accessors below.
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _cellButtonScale);
                }
                return _cellButtonScale;
            }
        }
        private UIButtonScale _cellButtonScale;

        public UIButtonOffset cellButtonOffset
        {
            get
            {
                if (_cellButtonOffset == null)
                {
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _cellButtonOffset);
                }
                return _cellButtonOffset;
            }
        }
        private UIButtonOffset _cellButtonOffset;

        public UIButtonSound cellButtonSound
        {
            get
            {
                if (_cellButtonSound == null)
                {
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _cellButtonSound);
                }
                return _cellButtonSound;
            }
        }
        private UIButtonSound _cellButtonSound;

        /// <summary>
        /// 按鈕上的動作。
        /// </summary>
        public UIButtonDelegate cellButtonDelegate
        {
            // Read in the constructor to attach the click forwarder, so the row must have a child
            // named as the template button.
            get
            {
                if (_celleButtonDelegate == null)
                {
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _celleButtonDelegate);

                }
                return _celleButtonDelegate;
            }
        }
        private UIButtonDelegate _celleButtonDelegate;

        public UISprite cellButtonBG
        {
            get
            {
                if (_cellButtonBG == null)
                {
                    // Searched under the row button by Name_CellButtonBG; OnClickCell recolours it
                    // to mark selection.
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _cellButtonBG, Name_CellButtonBG);
                }
                return _cellButtonBG;
            }
        }
        private UISprite _cellButtonBG;

        public UISprite itemIcon
        {
            get
            {
                if (_itemIcon == null)
                {
                    // Searched under the icon button, not under Root, by Name_ItemIcon.
                    GlobalFunction.FetchComponent(IconButton.gameObject, ref _itemIcon, Name_ItemIcon);
                }
                return _itemIcon;
            }
        }
        private UISprite _itemIcon;

        public UILabel itemName
        {
            get
            {
                if (_itemName == null)
                {
                    // Searched under ItemState's GameObject by Name_ItemName, so the name label
                    // must sit beneath that object.
                    GlobalFunction.FetchComponent(ItemState.gameObject, ref _itemName, Name_ItemName);
                }
                return _itemName;
            }
        }
        private UILabel _itemName;

        public UIButton purchase
        {
            get
            {
                if (_purchase == null)
                {
                    // Found under Root by Name_Purchase. Its scale, offset, sound, delegate and
                    // background are resolved relative to this button.
                    GlobalFunction.FetchComponent(Root, ref _purchase, Name_Purchase);
                }
                return _purchase;
            }
        }
        private UIButton _purchase;

        public UIButtonScale purchaseScale
        {
            get
            {
                if (_purchaseScale == null)
                {
                    GlobalFunction.FetchComponent(purchase.gameObject, ref _purchaseScale);
                }
                return _purchaseScale;
            }
        }
        private UIButtonScale _purchaseScale;

        public UIButtonOffset purchaseOffset
        {
            get
            {
                if (_purchaseOffset == null)
                {
                    GlobalFunction.FetchComponent(purchase.gameObject, ref _purchaseOffset);
                }
                return _purchaseOffset;
            }
        }
        private UIButtonOffset _purchaseOffset;

        public UIButtonSound purchaseSound
        {
            get
            {
                if (_purchaseSound == null)
                {
                    GlobalFunction.FetchComponent(purchase.gameObject, ref _purchaseSound);
                }
                return _purchaseSound;
            }
        }
        private UIButtonSound _purchaseSound;

        /// <summary>
        /// 購買按鈕的事件
        /// </summary>
        public UIButtonDelegate purchaseDelegate
        {
            get
            {
                if (_purchaseDelegate == null)
                {
                    // Fetched without a child name from the purchase button's GameObject and
                    // cached.
                    GlobalFunction.FetchComponent(purchase.gameObject, ref _purchaseDelegate);
                }
                return _purchaseDelegate;
            }
        }
        private UIButtonDelegate _purchaseDelegate;

        public UISprite purchaseBG
        {
            get
            {
                if (_purchaseBG == null)
                {
                    GlobalFunction.FetchComponent(purchase.gameObject, ref _purchaseBG, Name_PurchaseBG);
                }
                return _purchaseBG;
            }
        }
        private UISprite _purchaseBG;

        public UISprite purchaseIcon
        {
            get
            {
                if (_purchaseIcon == null)
                {
                    // The purchase icon is searched under ItemState, not under the purchase
                    // button.
                    GlobalFunction.FetchComponent(ItemState.gameObject, ref _purchaseIcon, Name_PurchaseIcon);
                }
                return _purchaseIcon;
            }
        }
        private UISprite _purchaseIcon;

        public UILabel purchasePrice
        {
            get
            {
                if (_purchasePrice == null)
                {
                    // Searched under ItemState by Name_PurchasePrice. The setter replaces the
                    // cache, and the getter fetches only while it is null.
                    GlobalFunction.FetchComponent(ItemState.gameObject, ref _purchasePrice, Name_PurchasePrice);
                }
                return _purchasePrice;
            }
            set
            {
                _purchasePrice = value;
            }
        }
        private UILabel _purchasePrice;

        public UILabel purchasePrice_DelLine
        {
            get
            {
                if (_purchasePrice_DelLine == null)
                {
                    GlobalFunction.FetchComponent(ItemState.gameObject, ref _purchasePrice_DelLine, Name_PurchasePrice_DelLine);
                }
                return _purchasePrice_DelLine;
            }
            set
            {
                _purchasePrice_DelLine = value;
            }
        }
        private UILabel _purchasePrice_DelLine;

        public UILabel ItemNumber
        {
            get
            {
                // Found under Root by Name_ItemNumber and cached.
                if (_ItemNumber == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _ItemNumber, Name_ItemNumber);
                }
                return _ItemNumber;
            }
            set
            {
                // The setter writes through the cached field without fetching, so the getter must
                // have run first.
                _ItemNumber.text = value.ToString();
            }
        }
        private UILabel _ItemNumber;

	    /// <summary>
	    /// Both accessors fetch the bonus label on first use, so either may be called first.
	    /// </summary>
	    public string ItemBonusNumberText //增加文字內容的動作
        {
            get
            {
                if (_ItemBonusNumber == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _ItemBonusNumber, Name_ItemBonusNumber);
                }
                return _ItemBonusNumber.text;
            }
            set
            {
                if (_ItemBonusNumber == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _ItemBonusNumber, Name_ItemBonusNumber);
                }

                //如果，文字是0，就不用於集滿則再倍加；例如：（+0）
                if (value.ToString() == "0")
                {
                    // The whole label object is deactivated. A later non-zero value updates the
                    // text but does not reactivate it.
                    _ItemBonusNumber.cachedGameObject.SetActive(false);
                }
                else
                {
                    // Example: a value of 5 displays +5.
                    _ItemBonusNumber.text = "+" + value.ToString();
                }
            }
        }
        private UILabel _ItemBonusNumber;

        /// <summary>
        /// Backing fields of the two cooldown labels, both found under the row's slider object.
        /// </summary>
        private UILabel _ItemShieldColdDown;
        private UILabel _lblColdDown;

        /// <summary>
        /// Searched under the slider's GameObject, so Sld_Process must resolve first.
        /// </summary>
        public UILabel ItemShieldColdDown
        {
            get
            {
                if (_ItemShieldColdDown == null)
                {
                    GlobalFunction.FetchComponent(Sld_Process.gameObject, ref _ItemShieldColdDown, Name_ItemShieldColdDown);
                }
                return _ItemShieldColdDown;
            }
            set
            {
                // Writes through the cached field without fetching, so the getter must have run
                // first.
                _ItemShieldColdDown.text = value.ToString();
            }
        }
        /// <summary>
        /// Searched under the slider's GameObject by Name_LblColdDown.
        /// </summary>
        public UILabel LblColdDown
        {
            get
            {
                if (_lblColdDown == null)
                {
                    GlobalFunction.FetchComponent(Sld_Process.gameObject, ref _lblColdDown, Name_LblColdDown);
                }
                return _lblColdDown;
            }
            set
            {
                // Like the other cooldown setter, it uses the cached field and needs a prior get.
                _lblColdDown.text = value.ToString();
            }
        }
        /// <summary>
        /// 無限大
        /// </summary>
        public UISprite Sprite_CantBuy
        {
            // Found under Root by Name_Sprite_CantBuy and cached after the first hit.
            get
            {
                if (_Sprite_CantBuy == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _Sprite_CantBuy, Name_Sprite_CantBuy);
                }
                return _Sprite_CantBuy;
            }
        }
        private UISprite _Sprite_CantBuy;
    }
    #endregion


    /// <summary>
    /// Row currently highlighted. It is null until the first OnClickCell and replaced on every
    /// click.
    /// </summary>
    private __Cell _selectedCell;

}
