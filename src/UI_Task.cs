/*
 * Drives the task window: it finds its NGUI widgets by GameObject name, clones one template task
 * row into a fixed pool under the grid, and for the chosen tab (daily, one-off or limited) builds
 * Sort_List of task-table indices, orders it and fills each pooled row from table data and save
 * flags. Awake links widgets, Start builds the pool, Open hides the rows, and SwitchPage or
 * ReLoadUI later rebuilds and fills them. The row widget fields are shared: each row fill repoints
 * them at that row's own components. Button Tags store a row index, which click handlers resolve
 * through Sort_List.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A UIBase window registered with the UI manager under ID 56, the number it writes to CurOpenUI_ID
/// on Open and passes to CloseGameUI when closing itself.
/// </summary>
public class UI_Task : UIBase
{
    /// <summary>
    /// Tab identifiers. Their int values are stored in the tab buttons' Tag and cast back in
    /// OnSwitchPageClick, and CreateSortList tests the daily tab as (int)type == 0, so the
    /// numbering must stay as it is.
    /// </summary>
    enum TASKTYPE : int
    {
        TASKDAILY = 0,
        TASKONCE = 1,
        TASKLIMIT = 2,
    }
    /// <summary>
    /// Table indices (1-based, as produced by CreateSortList) of the tasks on the current tab, in
    /// display order. Row n of UnitCell_List shows Sort_List[n], and button Tags hold n, so this
    /// list must not change between filling the rows and handling a click. Values are cast to byte
    /// before lookup, so an index above 255 would wrap.
    /// </summary>
    List<int> Sort_List = new List<int>();
    //kind 0 : 無效, 1: 日常任務, 2: 週常任務, 3: 活動任務, 4: 一次性任務, 5: 週末任務, 6 : 開服3 天任務
    private const int PLAYONLINETIMEFLAGID = 10030;
    /// <summary>
    /// Start of consecutive task-ID ranges seven IDs wide (103, 110, 117, 124, 131, 138, 145). Kind
    /// 3 rows use them to pick a progress icon: [103,110) gets ICON_008, [110,117) ICON_009,
    /// [138,145) ICON_013, and any other ID hides the icon.
    /// </summary>
    private const byte FoodConsumeID_Start = 103;
    private const byte StoneConsumeID_Start = 110;
    private const byte PVPPlunderID_Start = 117;
    private const byte TroopOutputID_Start = 124;
    private const byte ExplorerID_Start = 131;
    private const byte PVPPointID_Start = 138;
    private const byte StrengthenBuildingID_Start = 145;
    #region Component Link
    /// <summary>
    /// Widget references filled by StartComponentLinks. The row-level ones (TaskComplete through
    /// TaskPattern, and TaskBar through TaskBarSprite) first point at the template row and are
    /// repointed by ResetUnitcell(int) to whichever row is being filled, so after a refresh they
    /// refer to the last row filled.
    /// </summary>
    public UIPanel TaskListPanel;
    public UIDraggablePanel TaskListPanel_DraggablePanel;
    public UIGrid TaskGrid;

    public UISprite TaskCompleteSprite;
    public UISprite TaskComplete;
    public UILabel TaskCompleteLable;

    public UIPanel TaskData;
    public UIButton OK;
    public UIButtonDelegate OK_Delegate;
    public UISprite OKSprite;
    public UILabel OKLabel;
    public UILabel TaskFoodNumber;
    public UILabel TaskStoneNumber;
    public UISprite TaskFoodIcon;
    public UISprite TaskStoneIcon;
    public UISprite TaskGiftIcon;
    public UIButtonDelegate TaskGiftIcon_Delegate;
    public UILabel TaskGiftNumber;

    public UIButton GO;
    public UIButtonDelegate GO_Delegate;
    public UISprite GOSprite;
    public UILabel GOLabel;
    public UISprite TaskType;
    public UISprite TaskTick;
    public UILabel TypeLable;

    public UILabel TaskTitle;
    public UILabel TaskMassage;
    public UISprite TaskLine;
    public UISprite TaskLineBack;
    public UISprite TaskBase;
    public UISprite TaskPattern;

    public UISlicedSprite SSprite_BG;
    public UIButtonDelegate SSprite_BGDelegate;

    // Window
    public UIPanel WindowPanel;

    public UIButton BackButton;
    public UIButtonDelegate BackButton_Delegate;
    public UISlicedSprite BackSprite;
    public UILabel Lbl_Title;
    public UISprite Sprite_title;

    // Resource
    public UISprite SSprite_FoodIcon;
    public UILabel Lbl_FoodNumber;       // Food Number
    public UISprite SSprite_RubyIcon; // Ruby Symbol
    public UILabel Lbl_RubyNumber;       // Ruby Number
    public UISprite SSprite_StoneIcon; // Stone Symbol
    public UILabel Lbl_StoneNumber;      // Stone Number

    public UILabel Lbl_ResChgObj;       // Food->Ruby Symbol
    public UISprite Sprite_ResChgObj;       // Food->Ruby Symbol

    //Window Base

    public UISprite WindowBase;

    //BattleRecord Page
    public UISlicedSprite SSprite_TabBG;
    public UIButtonScale Tab1_BattleRecord;
    public UIButtonDelegate Tab1_BattleRecordDelegate;
    public UISprite Tab1_BattleRecordSprite;
    public UILabel Tab1_BattleRecordLabel;
    public UILabel Lbl1_Templet;
    public UISprite Sprite1_Templet;
    public UIButtonScale Tab2_BattleRecord;
    public UIButtonDelegate Tab2_BattleRecordDelegate;
    public UISprite Tab2_BattleRecordSprite;
    public UILabel Tab2_BattleRecordLabel;
    public UILabel Lbl2_Templet;
    public UISprite Sprite2_Templet;
    public UIButtonScale Tab3_BattleRecord;
    public UIButtonDelegate Tab3_BattleRecordDelegate;
    public UISprite Tab3_BattleRecordSprite;
    public UILabel Tab3_BattleRecordLabel;
    public UILabel Lbl3_Templet;
    public UISprite Sprite3_Templet;

    public UISlider TaskBar;
    public UISprite TaskBarBG;
    public UISprite TaskBarFG;
    public UILabel TaskBarLable;
    public UISprite TaskBarSprite;
    #endregion

    #region Value Link

    /// <summary>
    /// Pool of cloned task rows built once in CreateUnitcell. Its size is fixed at Init; entries in
    /// Sort_List beyond its count are never shown.
    /// </summary>
    private List<GameObject> UnitCell_List = new List<GameObject>();
    /// <summary>
    /// Prefix for clone names, formatted as prefix_000, prefix_001 and so on. The three-digit
    /// padding keeps name order equal to creation order when the grid is sorted by name.
    /// </summary>
    private string Name_UnitCell_Root = "TAskUnit";
    private string Name_OnceCell_Root = "TaskOnce";
    /// <summary>
    /// Number of MonoBehaviours in one cloned row, used as the stride into UnityCellcomponents:
    /// with 40 per row, row 3's components occupy indices 120 to 159.
    /// </summary>
    private int UnitcellOneCount;

    /// <summary>
    /// Components of every pooled row, concatenated row by row in pool order; ResetUnitcell(int)
    /// reads its row's slice using UnitcellOneCount.
    /// </summary>
    private List<MonoBehaviour> UnityCellcomponents = new List<MonoBehaviour>();
    private readonly Color EVENTColor = new Color(1, 50.0f / 255, 28.0f / 255, 1);
    private readonly Color WEEKColor = new Color(0.0f, 1.0f, 244.0f / 255, 1.0f);
    /// <summary>
    /// Tag colours for the kind label: DAYColor goes with kind 1 rows and WEEKColor with kind 2
    /// rows in ResetUnitcell(int).
    /// </summary>
    private readonly Color DAYColor = new Color(1.0f, 200.0f / 255, 0.0f, 1.0f);

    /// <summary>
    /// Built from 0-255 components divided by 255, so 80 becomes about 0.31; SwitchPage gives the
    /// selected tab label SelectedColor and the others UnselectedColor.
    /// </summary>
    private readonly Color SelectedColor = new Color(80, 20, 10, 255) / 255;  //rgb(80,20,10) 深褐色
    private readonly Color UnselectedColor = new Color(95, 70, 70, 255) / 255; //rgb(95,70,70) 淺褐色

    private readonly Color EVENTLINEColor = new Color(1.0f, 225.0f / 255, 228.0f / 255, 100.0f);
    private readonly Color WEEKLINEColor = new Color(200.0f / 255, 1.0f, 253.0f / 255, 100.0f);
    /// <summary>
    /// Divider colours paired with the tag colours above for kind 1 and kind 2 rows.
    /// </summary>
    private readonly Color DAYLINEColor = new Color(1.0f, 254.0f / 255, 200.0f / 255, 100.0f);

    /// <summary>
    /// Each colour is written in 0-255 units and scaled by 255. Pink and Brown style kinds 3, 5 and
    /// 6; Rose, LightGreen, AlphaLightGreen and Pale style kind 4, the Alpha and Pale ones once its
    /// reward is claimed.
    /// </summary>
    private readonly Color BrownColor = new Color(255f, 231f, 231f, 255f) / 255;
    private readonly Color PinkColor = new Color(255f, 39f, 39f, 100f) / 255;
    private readonly Color PaleColor = new Color(20f, 57f, 0f, 103f) / 255;
    private readonly Color RoseColor = new Color(255f, 101f, 101f, 255f) / 255;
    private readonly Color LightGreen = new Color(165f, 255f, 64f, 190f) / 255;
    private readonly Color AlphaLightGreen = new Color(92f, 176, 16, 190f) / 255;
    /// <summary>
    /// Message position and tick scale captured from the template in Init. Each row fill restores
    /// them first, because kinds 3, 5 and 6 move the message and enlarge the tick, and pooled rows
    /// are reused for other tasks.
    /// </summary>
    private Vector3 OrinMsgPos = Vector3.zero;
    private Vector3 OrinTickScale = Vector3.zero;

    /// <summary>
    /// Tab slots used by CheckPage. When the daily tab is hidden, the one-off tab moves into slot 1
    /// and the limited tab into slot 2.
    /// </summary>
    private Vector3 vecPage1 = new Vector3(-276f, 185.4f, 0);
    private Vector3 vecPage2 = new Vector3(-50f, 185.4f, 0);
    private Vector3 vecPage3 = new Vector3(174f, 185.4f, 0);    

    /// <summary>
    /// Next daily reset at 04:00 server time, recomputed by TaskResetTime and used for the reset
    /// countdown in row text.
    /// </summary>
    DateTime ResetTime;

    /// <summary>
    /// Dragon level compared against DrogenLv in CheckPage to decide whether the daily tab is
    /// shown.
    /// </summary>
    readonly byte DAILYPAGE_OPEN_PAGE_LV;
    /// <summary>
    /// Current tab, set by SwitchPage before ListSort runs; ListSort reads it to put entry 10 on
    /// the daily tab, and ReLoadUI rebuilds this tab.
    /// </summary>
    TASKTYPE eTasktype;
    #endregion

    /// <summary>
    /// 連結實例物件的元件，如果是連結陣列或是Dictionry，使用container
    /// </summary>
    private void StartComponentLinks()
    {
        // Scans every MonoBehaviour below this window, including inactive ones, and stores each in
        // the field whose name matches its GameObject. Where one object carries two components (a
        // button and its delegate, a sprite and a delegate), type tests decide which field gets
        // which. If several objects share a name, the last one scanned wins. Run from Awake,
        // before any clones exist, so the row fields bind to the template row.
        MonoBehaviour[] components;
        components = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        for (Int32 idx = 0; idx < components.Length; ++idx)
        {
            switch (components[idx].gameObject.name)
            {
                case "TaskListPanel":
                    if (components[idx] is UIPanel) TaskListPanel = components[idx] as UIPanel;
                    else if (components[idx] is UIDraggablePanel) TaskListPanel_DraggablePanel = components[idx] as UIDraggablePanel;
                    break;
                case "TaskGrid": TaskGrid = components[idx] as UIGrid; break;

                //Window
                case "SSprite_BG":
                    if (components[idx] is UISlicedSprite) SSprite_BG = components[idx] as UISlicedSprite;
                    else if (components[idx] is UIButtonDelegate) SSprite_BGDelegate = components[idx] as UIButtonDelegate;
                    break;
                case "WindowPanel": WindowPanel = components[idx] as UIPanel; break;
                case "BackButton":
                    if (components[idx] is UIButton) BackButton = components[idx] as UIButton;
                    else if (components[idx] is UIButtonDelegate) BackButton_Delegate = components[idx] as UIButtonDelegate;
                    break;
                case "BackSprite": BackSprite = components[idx] as UISlicedSprite; break;
                case "Lbl_Title": Lbl_Title = components[idx] as UILabel; break;
                case "Sprite_title": Sprite_title = components[idx] as UISprite; break;

                // Window Base
                case "WindowBase": WindowBase = components[idx] as UISprite; break;

                case "SSprite_TabBG": SSprite_TabBG = components[idx] as UISlicedSprite; break;
                // Only the delegate is taken from the tab objects; the UIButtonScale fields for
                // the tabs are not assigned here.
                case "Tab1_BattleRecord":
                    if (components[idx] is UIButtonDelegate) Tab1_BattleRecordDelegate = components[idx] as UIButtonDelegate;
                    break;
                case "Tab1_BattleRecordSprite": Tab1_BattleRecordSprite = components[idx] as UISprite; break;
                case "Tab1_BattleRecordLabel": Tab1_BattleRecordLabel = components[idx] as UILabel; break;
                // 分頁
                case "Tab2_BattleRecord":
                    if (components[idx] is UIButtonDelegate) Tab2_BattleRecordDelegate = components[idx] as UIButtonDelegate;
                    break;
                case "Tab2_BattleRecordSprite": Tab2_BattleRecordSprite = components[idx] as UISprite; break;
                case "Tab2_BattleRecordLabel": Tab2_BattleRecordLabel = components[idx] as UILabel; break;
                case "Lbl2_Templet": Lbl2_Templet = components[idx] as UILabel; break;
                case "Sprite2_Templet": Sprite2_Templet = components[idx] as UISprite; break;
                // 分頁
                case "Tab3_BattleRecord":
                    if (components[idx] is UIButtonDelegate) Tab3_BattleRecordDelegate = components[idx] as UIButtonDelegate;
                    break;
                case "Tab3_BattleRecordSprite": Tab3_BattleRecordSprite = components[idx] as UISprite; break;
                case "Tab3_BattleRecordLabel": Tab3_BattleRecordLabel = components[idx] as UILabel; break;
                case "Lbl3_Templet": Lbl3_Templet = components[idx] as UILabel; break;
                case "Sprite3_Templet": Sprite3_Templet = components[idx] as UISprite; break;

                case "TaskComplete": TaskCompleteSprite = components[idx] as UISprite; break;
                case "TaskCompleteLable": TaskCompleteLable = components[idx] as UILabel; break;

                case "TaskData": TaskData = components[idx] as UIPanel; break;

                case "OK":
                    if (components[idx] is UIButton) OK = components[idx] as UIButton;
                    else if (components[idx] is UIButtonDelegate) OK_Delegate = components[idx] as UIButtonDelegate;
                    break;
                case "TaskFoodNumber": TaskFoodNumber = components[idx] as UILabel; break;
                case "TaskStoneNumber": TaskStoneNumber = components[idx] as UILabel; break;
                case "TaskFoodIcon": TaskFoodIcon = components[idx] as UISprite; break;
                case "TaskStoneIcon": TaskStoneIcon = components[idx] as UISprite; break;
                case "TaskGiftIcon":
                    if (components[idx] is UISprite) TaskGiftIcon = components[idx] as UISprite;
                    else if (components[idx] is UIButtonDelegate) TaskGiftIcon_Delegate = components[idx] as UIButtonDelegate;
                    break;
                case "TaskGiftNumber": TaskGiftNumber = components[idx] as UILabel; break;
                case "GO":
                    if (components[idx] is UIButton) GO = components[idx] as UIButton;
                    else if (components[idx] is UIButtonDelegate) GO_Delegate = components[idx] as UIButtonDelegate;
                    break;
                case "TaskType": TaskType = components[idx] as UISprite; break;
                case "TaskTick": TaskTick = components[idx] as UISprite; break;
                case "TypeLable": TypeLable = components[idx] as UILabel; break;
                case "TaskTitle": TaskTitle = components[idx] as UILabel; break;
                case "TaskMassage": TaskMassage = components[idx] as UILabel; break;
                case "TaskLine": TaskLine = components[idx] as UISprite; break;
                case "TaskLineBack": TaskLineBack = components[idx] as UISprite; break;
                // The type test keeps a non-sprite component on the TaskBase object from
                // overwriting the field with null; CreateUnitcell relies on TaskBase to find the
                // template row.
                case "TaskBase": if (components[idx] is UISprite) TaskBase = components[idx] as UISprite; break;
                case "TaskPattern": TaskPattern = components[idx] as UISprite; break;

                // Window Base
                case "Lbl1_Templet": Lbl1_Templet = components[idx] as UILabel; break;
                case "Sprite1_Templet": Sprite1_Templet = components[idx] as UISprite; break;

                // Resource
                case "SSprite_FoodIcon": SSprite_FoodIcon = components[idx] as UISprite; break;
                case "Lbl_FoodNumber": Lbl_FoodNumber = components[idx] as UILabel; break;       // Food Number
                case "SSprite_RubyIcon": SSprite_RubyIcon = components[idx] as UISprite; break; // Ruby Symbol
                case "Lbl_RubyNumber": Lbl_RubyNumber = components[idx] as UILabel; break;       // Ruby Number
                case "SSprite_StoneIcon": SSprite_StoneIcon = components[idx] as UISprite; break;// Stone Symbol
                case "Lbl_StoneNumber": Lbl_StoneNumber = components[idx] as UILabel; break;    // Stone Number
                case "Lbl_ResChgObj": Lbl_ResChgObj = components[idx] as UILabel; break;       // Food->Ruby Symbol
                case "Sprite_ResChgObj": Sprite_ResChgObj = components[idx] as UISprite; break;  // Food->Ruby Symbol

                case "TaskBar": TaskBar = components[idx] as UISlider; break;
                case "TaskBarBG": TaskBarBG = components[idx] as UISprite; break;
                case "TaskBarFG": TaskBarFG = components[idx] as UISprite; break;
                case "TaskBarLable": TaskBarLable = components[idx] as UILabel; break;
                case "TaskBarSprite": TaskBarSprite = components[idx] as UISprite; break;
            }
        }
    }

    /// <summary>
    /// Linking happens in Awake so every field is set before Start runs Init, which reads them
    /// right away.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
    }

    public void Start()
    {
        Init();
    }

    /// <summary>
    /// 初始化Methond
    /// </summary>
    public void Init()
    {
        // Must run before CreateUnitcell and before any row fill: TaskMassage, TaskTick and
        // TaskBase still point at the template here, so the captured values are the untouched
        // originals and the clone source is the template.
        OrinMsgPos = TaskMassage.cachedTransform.localPosition;
        OrinTickScale = TaskTick.cachedTransform.localScale;

        // Find All Unitcell Loop Upper-Limited Value
        Int32 taskCount = CalculateUnitCount();
        // 依任務數量產生UnitCell，綁定元件，使用元件索引點擊事件
        CreateUnitcell(taskCount);

        // The tab labels read daily, one-off and limited, in the order of the TASKTYPE values
        // given to the tab Tags below.
        Lbl_Title.text = "任務"; // 任務
        Tab1_BattleRecordLabel.text = "每日";
        Tab2_BattleRecordLabel.text = "一次性";
        Tab3_BattleRecordLabel.text = "限時";

        // Close Event Handler
        this.BackButton_Delegate.OnClick_Event = OnCloseClick;
        this.SSprite_BGDelegate.OnPress_Event = OnCloseClick;
        this.TaskGiftIcon_Delegate.OnClick_Event = OnGiftClick;

        Tab1_BattleRecordDelegate.OnClick_Event += OnSwitchPageClick;
        Tab2_BattleRecordDelegate.OnClick_Event += OnSwitchPageClick;
        Tab3_BattleRecordDelegate.OnClick_Event += OnSwitchPageClick;

        // The Tag carries the tab's TASKTYPE value, which OnSwitchPageClick casts back to choose
        // the page.
        Tab1_BattleRecordDelegate.Tag = (int)TASKTYPE.TASKDAILY;
        Tab2_BattleRecordDelegate.Tag = (int)TASKTYPE.TASKONCE;
        Tab3_BattleRecordDelegate.Tag = (int)TASKTYPE.TASKLIMIT;
        // BTN_003_N marks the selected tab and BTN_003_U an unselected one, the same pair
        // SwitchPage uses, so the window starts with the daily tab highlighted.
        GlobalFunction.SetSprite(Tab1_BattleRecordSprite, "BTN_003_N");
        GlobalFunction.SetSprite(Tab2_BattleRecordSprite, "BTN_003_U");
        GlobalFunction.SetSprite(Tab3_BattleRecordSprite, "BTN_003_U");

        // All badges start hidden; GetNewTaskNum sets the real counts once a page is loaded.
        SetTabBadge(Sprite1_Templet, Lbl1_Templet, 0);
        SetTabBadge(Sprite2_Templet, Lbl2_Templet, 0);
        SetTabBadge(Sprite3_Templet, Lbl3_Templet, 0);
        TaskResetTime();
    }

    /// <summary>
    /// Copies the current gold, food and stone from save data into the header labels; Gold is what
    /// the ruby label shows.
    /// </summary>
    public void LoadPlayerResources()
    {
        Lbl_RubyNumber.text = Main.SaveData.Gold.ToString();
        Lbl_FoodNumber.text = Main.SaveData.Food.ToString();
        Lbl_StoneNumber.text = Main.SaveData.Stone.ToString();
    }
    /// <summary>
    /// Sets ResetTime to the next 04:00 in server time. At 15:30 on some day it becomes 04:00 the
    /// next day; at 03:10 it becomes 04:00 the same day. The first assignment is replaced in both
    /// branches.
    /// </summary>
    void TaskResetTime()
    {
        ResetTime = Main.SaveData.ServerTime;
        if (Main.SaveData.ServerTime.Hour >= 4)
        {
            ResetTime = new DateTime(Main.SaveData.ServerTime.Year, Main.SaveData.ServerTime.Month, Main.SaveData.ServerTime.Day, 4, 0, 0);
            ResetTime = ResetTime.AddDays(1);
        }
        else
        {
            ResetTime = new DateTime(Main.SaveData.ServerTime.Year, Main.SaveData.ServerTime.Month, Main.SaveData.ServerTime.Day, 4, 0, 0);
        }
    }
    #region Open & Close Methond

    /// <summary>
    /// Hides the limited tab when no limited task is active, and hides every row so nothing from an
    /// earlier visit shows before the page is refilled. The resource header is refreshed and this
    /// window is recorded as the open UI before the base class plays the opening animation.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        CheckLimitTab();
        CloseUnitcell();
        LoadPlayerResources();
        Main.UIManager.CurOpenUI_ID = 56;
        base.Open(AniPlayer);
    }

    /// <summary>
    /// Rebuilds the current tab, then recounts badges. GetNewTaskNum runs afterwards because, of
    /// the SwitchPage branches, only the daily one recounts.
    /// </summary>
    public void ReLoadUI()
    {
        SwitchPage( eTasktype );
        GetNewTaskNum();
    }


    /// <summary>
    /// After the opening animation, network message 004_008 is sent; the rows stay hidden from Open
    /// until SwitchPage or ReLoadUI fills them. After closing, beginner step 111 is run if it is
    /// pending. UiOpenCheck(56) runs for every status.
    /// </summary>
    public override void WhenAnimationFinish(UIBase.UI_AnimationStatus status)
    {
        base.WhenAnimationFinish(status);
        switch (status)
        {
            case UIBase.UI_AnimationStatus.Open:
                Main.NetManage.SendMsg_004_008();
                break;
            case UIBase.UI_AnimationStatus.Close:
                if (Main.BeginerManager.BeginerCheck(111))
                {
                    Main.UIManager.ResetUIAniamtion();
                    Main.BeginerManager.BeginerDo(111);
                }
                break;
        }

        Main.BeginerManager.UiOpenCheck(56);
    }

    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        // While the game is restarting, the window closes without animation; either way the UI
        // manager is told that UI 2 is the open one.
        if (Main.GameStatus == EGameStatus.ReStartGame) base.Close();
        else base.Close(AniPlayer);

        Main.UIManager.CurOpenUI_ID = 2;
    }

    /// <summary>
    /// 第一次關閉UI的時候用這個. 按第一次比較小力一點
    /// </summary>
    /// 

    public void FirstClose()
    {
        // Closes through the UI manager rather than calling Close directly; OnGOClick uses it
        // after opening a target window.
        Main.UIManager.CloseGameUI(56);
    }

    #endregion

    /// <summary>
    /// Clones the template row (TaskBase's parent) taskCount times under the grid, names them in
    /// order, and collects all their components into the flat list. With taskCount 0 the lookup of
    /// element taskCount - 1 throws, so the pool needs at least one row.
    /// </summary>
    private void CreateUnitcell(Int32 taskCount)
    {
        UnityCellcomponents = new List<MonoBehaviour>();
        for (Int32 i = 0; i < taskCount; i++)
        {
            var obj = GameObject.Instantiate(TaskBase.transform.parent.gameObject) as GameObject;
            obj.transform.parent = TaskGrid.transform;
            obj.transform.localPosition = new Vector3(0, 0, -3);
            obj.transform.localScale = Vector3.one;
            obj.transform.name = string.Format("{0}_{1:000}", Name_UnitCell_Root, i);
            UnitCell_List.Add(obj);
            GlobalFunction.SetActiveCarefully(obj, true);
        }

        // The component count of the last clone is used as the stride for every row. This holds
        // because all clones come from the same template, so each has the same component list in
        // the same order.
        MonoBehaviour[] components = UnitCell_List[taskCount - 1].GetComponentsInChildren<MonoBehaviour>(true);

        UnitcellOneCount = components.Length;
        for (int i = 0; i < UnitCell_List.Count; i++)
        {
            components = UnitCell_List[i].GetComponentsInChildren<MonoBehaviour>(true);
            UnityCellcomponents.AddRange(components);
        }

        // The grid is sorted and repositioned, and the scroll view is reset to its start, before
        // the template is hidden and all clones are hidden again until a tab is filled.
        TaskGrid.sorted = true;
        TaskGrid.repositionNow = true;
        TaskListPanel_DraggablePanel.ResetPosition();

        GlobalFunction.SetActiveCarefully(TaskBase.transform.parent.gameObject, false);
        CloseUnitcell();
    }

    public void CloseUnitcell()
    {
        for (int i = 0; i < UnitCell_List.Count; i++)
        {
            GlobalFunction.SetActiveCarefully(UnitCell_List[i], false);
        }
    }

    /// <summary>
    /// Fills every pooled row from the current Sort_List; rows past its end are hidden.
    /// </summary>
    public void ResetUnitcell()
    {
        for (int i = 0; i < UnitCell_List.Count; i++)
        {
            ResetUnitcell(i);
        }
    }

    /// <summary>
    /// Fills one pooled row. Rows with no Sort_List entry are hidden and left unchanged. Otherwise
    /// the shared widget fields are repointed to this row, the task is looked up, and the row is
    /// hidden if its kind is 0 or the server time is outside its start and end; a hidden row keeps
    /// its Sort_List slot. For a visible row, the method sets the rewards, the button state,
    /// kind-specific styling and the text.
    /// </summary>
    public void ResetUnitcell(int UnitCelllistIndex)
    {
        TaskResetTime();
       
        if (UnitCelllistIndex >= Sort_List.Count)
        {
            if (UnitCell_List[UnitCelllistIndex].gameObject.activeInHierarchy)GlobalFunction.SetActiveCarefully(UnitCell_List[UnitCelllistIndex].gameObject, false);
            return;
        }
        else
        {
            if(!UnitCell_List[UnitCelllistIndex].gameObject.activeInHierarchy)GlobalFunction.SetActiveCarefully(UnitCell_List[UnitCelllistIndex].gameObject, true);
        }

        // Walks this row's slice of UnityCellcomponents: with UnitcellOneCount 40, row 2 reads
        // indices 80 to 119. After the loop, every row field refers to this row's own widget,
        // which the rest of the method relies on.
        for (int i = 0; i < UnitcellOneCount; i++)
        {
            var cop = UnityCellcomponents[i + UnitcellOneCount * UnitCelllistIndex];
            switch (cop.gameObject.name)
            {
                case "TaskComplete": TaskCompleteSprite = cop as UISprite; break;
                case "TaskCompleteLable": TaskCompleteLable = cop as UILabel; break;
                case "TaskData": TaskData = cop as UIPanel; break;
                case "OK":
                    if (cop is UIButton) OK = cop as UIButton;
                    else if (cop is UIButtonDelegate) OK_Delegate = cop as UIButtonDelegate;
                    break;
                case "TaskFoodNumber": TaskFoodNumber = cop as UILabel; break;
                case "TaskStoneNumber": TaskStoneNumber = cop as UILabel; break;
                case "TaskFoodIcon": TaskFoodIcon = cop as UISprite; break;
                case "TaskStoneIcon": TaskStoneIcon = cop as UISprite; break;
                case "TaskGiftIcon":
                    if (cop is UISprite) TaskGiftIcon = cop as UISprite;
                    else if (cop is UIButtonDelegate) TaskGiftIcon_Delegate = cop as UIButtonDelegate;
                    break;
                case "TaskGiftNumber": TaskGiftNumber = cop as UILabel; break;
                case "GO":
                    if (cop is UIButton) GO = cop as UIButton;
                    else if (cop is UIButtonDelegate) GO_Delegate = cop as UIButtonDelegate;
                    break;
                case "TaskType": TaskType = cop as UISprite; break;
                case "TaskTick": TaskTick = cop as UISprite; break;
                case "TypeLable": TypeLable = cop as UILabel; break;
                case "TaskTitle": TaskTitle = cop as UILabel; break;
                case "TaskMassage": TaskMassage = cop as UILabel; break;
                case "TaskLine": TaskLine = cop as UISprite; break;
                case "TaskLineBack": TaskLineBack = cop as UISprite; break;
                case "TaskBase": TaskBase = cop as UISprite; break;
                case "TaskPattern": TaskPattern = cop as UISprite; break;
                case "TaskBar": TaskBar = cop as UISlider; break;
                case "TaskBarBG": TaskBarBG = cop as UISprite; break;
                case "TaskBarFG": TaskBarFG = cop as UISprite; break;
                case "TaskBarLable": TaskBarLable = cop as UILabel; break;
                case "TaskBarSprite": TaskBarSprite = cop as UISprite; break;
            }
        }

        TaskCompleteLable.text = "完成";
        TaskData c = Main.TableManager.GetTaskData((byte)Sort_List[UnitCelllistIndex]);
        // Fetched for every task whatever its FlagID range; EvntStatus serves as the progress
        // count against FlagIDCount throughout the rest of the method.
        RDBFlagTmpType limitedTaskFlag = Main.SaveData.FlagS.GetFlagT_Info(c.FlagID);
        if (c.Kind == 0)
            GlobalFunction.SetActiveCarefully(UnitCell_List[UnitCelllistIndex].gameObject, false);
        else if (GlobalFunction.ServerDateTime < Extension.ToDateTime(c.Start_Time))
            GlobalFunction.SetActiveCarefully(UnitCell_List[UnitCelllistIndex].gameObject, false);
        else if (GlobalFunction.ServerDateTime > Extension.ToDateTime(c.End_Time))
            GlobalFunction.SetActiveCarefully(UnitCell_List[UnitCelllistIndex].gameObject, false);
        else
        {
            GlobalFunction.SetActiveCarefully(UnitCell_List[UnitCelllistIndex].gameObject, true);

            // The Tag is the row index, not the task ID; the click handlers turn it back into a
            // task through Sort_List[Tag].
            OK_Delegate.OnClick_Event = OnOKClick;
            OK_Delegate.Tag = UnitCelllistIndex;
            GO_Delegate.OnClick_Event = OnGOClick;
            GO_Delegate.Tag = UnitCelllistIndex;

            if (c.Item3count > 0)
            {
                GlobalFunction.SetActiveCarefully(TaskGiftIcon_Delegate.gameObject, true);
                GlobalFunction.SetActiveCarefully(TaskGiftNumber.cachedGameObject, true);
                TaskGiftIcon_Delegate.OnClick_Event = OnGiftClick;
                TaskGiftIcon_Delegate.Tag = UnitCelllistIndex;
                TaskGiftNumber.text = c.Item3count.ToString();
                // Item 20024 shows its own item icon with the pulse tween off; any other gift
                // shows SALE015 with the TweenScale on its parent enabled. The tween must be set
                // explicitly either way, because pooled rows keep the state left by earlier tasks.
                if (c.Item3 != 20024)
                {
                    GlobalFunction.SetSprite(TaskGiftIcon, "SALE015");
                    TweenScale ts = TaskGiftIcon.gameObject.transform.parent.GetComponent<TweenScale>();
                    ts.enabled = true;
                }
                else
                {
                    GlobalFunction.SetSprite(TaskGiftIcon, Main.TableManager.GetItemData(20024).IconName);
                    TweenScale ts = TaskGiftIcon.gameObject.transform.parent.GetComponent<TweenScale>();
                    ts.enabled = false;
                }
            }
            else
            {
                GlobalFunction.SetActiveCarefully(TaskGiftIcon_Delegate.gameObject, false);
                GlobalFunction.SetActiveCarefully(TaskGiftNumber.cachedGameObject, false);
            }

            if (c.Item1count > 0)
            {
                GlobalFunction.SetActiveCarefully(TaskFoodNumber.cachedGameObject, true);
                GlobalFunction.SetActiveCarefully(TaskFoodIcon.cachedGameObject, true);
                // Item1count is a percentage of storage capacity: MaxFood 5000 with Item1count 20
                // shows 5000 * 20 / 100 = 1000. The stone reward below is computed the same way
                // from MaxStone.
                TaskFoodNumber.text = (Main.SaveData.MaxFood * c.Item1count / 100).ToString();
            }
            else
            {
                GlobalFunction.SetActiveCarefully(TaskFoodNumber.cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(TaskFoodIcon.cachedGameObject, false);
            }

            if (c.Item2count > 0)
            {
                GlobalFunction.SetActiveCarefully(TaskStoneNumber.cachedGameObject, true);
                GlobalFunction.SetActiveCarefully(TaskStoneIcon.cachedGameObject, true);
                TaskStoneNumber.text = (Main.SaveData.MaxStone * c.Item2count / 100).ToString();
            }
            else
            {
                GlobalFunction.SetActiveCarefully(TaskStoneNumber.cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(TaskStoneIcon.cachedGameObject, false);
            }

            GlobalFunction.SetActiveCarefully(OK_Delegate.gameObject.transform.parent.gameObject, true);// All ElementOb parent is same, so only OK button calling SetActive would do it

            // Button state, checked in order: reward already claimed hides the button group and
            // shows the completed marker; progress at or above FlagIDCount shows OK; a FlagID of
            // 1600 or less whose flag is set also shows OK; otherwise OK is hidden and GO appears
            // only when the task names a window to open (UI_NUMBER > 0).
            if (Main.SaveData.FlagS.GetFlag_Infinity(c.AwardFlagID))
            {
                GlobalFunction.SetActiveCarefully(OK_Delegate.gameObject.transform.parent.gameObject, false);
                GlobalFunction.SetActiveCarefully(TaskCompleteSprite.transform.parent.gameObject, true);
            }
            else if (c.FlagIDCount <= limitedTaskFlag.EvntStatus)
            {
                GlobalFunction.SetActiveCarefully(OK_Delegate.gameObject, true);
                GlobalFunction.SetActiveCarefully(GO_Delegate.gameObject, false);
                GlobalFunction.SetActiveCarefully(TaskCompleteSprite.transform.parent.gameObject, false);
            }
            else if (c.FlagID <= 1600 && Main.SaveData.FlagS.GetFlag_Infinity(c.FlagID))
            {
                GlobalFunction.SetActiveCarefully(OK_Delegate.gameObject, true);
                GlobalFunction.SetActiveCarefully(GO_Delegate.gameObject, false);
                GlobalFunction.SetActiveCarefully(TaskCompleteSprite.transform.parent.gameObject, false);
            }
            else
            {
                GlobalFunction.SetActiveCarefully(OK_Delegate.gameObject, false);
                if (c.UI_NUMBER > 0)
                {
                    GlobalFunction.SetActiveCarefully(GO_Delegate.gameObject, true);
                }
                else
                {
                    GlobalFunction.SetActiveCarefully(GO_Delegate.gameObject, false);
                }
                GlobalFunction.SetActiveCarefully(TaskCompleteSprite.transform.parent.gameObject, false);
            }

            // Defaults for decorations that only some kinds use. Because rows are reused, these
            // must be reset before the kind switch, which turns on what it needs.
            GlobalFunction.SetActiveCarefully(TypeLable.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(TaskType.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(TaskTick.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(TaskBar.gameObject, false);
            GlobalFunction.SetActiveCarefully(TaskBarSprite.cachedGameObject, false);

            GlobalFunction.SetActiveCarefully(TaskPattern.cachedGameObject, false);
            TaskMassage.cachedTransform.localPosition = OrinMsgPos;
            TaskTick.cachedTransform.localScale = OrinTickScale;
            // Styling by kind: 1 and 2 get a day or week tag, 4 a green layout that changes once
            // claimed, and 3, 5 and 6 a progress bar with a tick icon. Any other kind keeps the
            // defaults set above.
            switch (c.Kind)
            {
                case 1:
                    TypeLable.text = "日";
                    TaskType.color = DAYColor;
                    TaskLine.color = DAYLINEColor;
                    TaskLineBack.color = DAYLINEColor;
                    break;

                case 2:
                    TypeLable.text = "週";
                    TaskType.color = WEEKColor; ;
                    TaskLine.color = WEEKLINEColor;
                    TaskLineBack.color = WEEKLINEColor;
                    break;

                case 4:
                    TypeLable.text = "";
                    TaskType.color = RoseColor;
                    TaskLine.color = LightGreen;
                    TaskLineBack.color = LightGreen;
                    TaskTitle.effectColor = new Color(222, 255, 222, 255) / 255;
                    TaskTitle.effectDistance = new Vector2(1, 1);

                    GlobalFunction.SetActiveCarefully(TaskType.cachedGameObject, false);
                    if (Main.SaveData.FlagS.GetFlag_Infinity(c.AwardFlagID))
                    {
                        GlobalFunction.SetActiveCarefully(TypeLable.cachedGameObject, true);
                        TaskPattern.color = PaleColor;
                        GlobalFunction.SetActiveCarefully(TaskPattern.cachedGameObject, true);
                        TaskLine.color = AlphaLightGreen;
                        TaskLineBack.color = AlphaLightGreen;
                    }
                    else
                    {
                        GlobalFunction.SetActiveCarefully(TypeLable.cachedGameObject, false);
                        GlobalFunction.SetActiveCarefully(TaskPattern.cachedGameObject, false);
                        TaskLine.color = LightGreen;
                        TaskLineBack.color = LightGreen;
                    }
                    break;

                case 3:
                    TypeLable.text = "";
                    TaskType.color = Color.white;
                    TaskLine.color = PinkColor;
                    TaskLineBack.color = PinkColor;
                    TaskTitle.effectColor = BrownColor;
                    TaskTitle.effectDistance = new Vector2(1, 1);
                    GlobalFunction.SetSprite(TaskTick, "ICON_036");
                    GlobalFunction.SetActiveCarefully(TaskTick.cachedGameObject, true);

                    GlobalFunction.SetActiveCarefully(TypeLable.cachedGameObject, true);
                    GlobalFunction.SetActiveCarefully(TaskType.cachedGameObject, true);

                    GlobalFunction.SetSprite(TaskBarFG, "GUP_02e");
                    // The fill is progress over target as floats, so 3 of 10 gives 0.3. A
                    // FlagIDCount of 0 gives infinity, or NaN when progress is also 0.
                    TaskBar.sliderValue = (float)limitedTaskFlag.EvntStatus / (float)c.FlagIDCount;
                    // The bar's full size follows the background sprite's scale, so a full bar
                    // covers its background exactly.
                    TaskBar.fullSize = new Vector2(TaskBarBG.cachedTransform.localScale.x, TaskBarBG.cachedTransform.localScale.y);

                    GlobalFunction.SetActiveCarefully(TaskBar.gameObject, true);
                    GlobalFunction.SetActiveCarefully(TaskBarSprite.cachedGameObject, true);
                    // Only the food, stone and PVP-point ranges have an icon; IDs 117 to 137 and
                    // any ID outside 103 to 144 hide it.
                    if (c.ID >= FoodConsumeID_Start && c.ID < StoneConsumeID_Start)
                    {
                        GlobalFunction.SetSprite(TaskBarSprite, "ICON_008");
                    }
                    else if (c.ID >= StoneConsumeID_Start && c.ID < PVPPlunderID_Start)
                    {
                        GlobalFunction.SetSprite(TaskBarSprite, "ICON_009");
                    }
                    else if (c.ID >= PVPPointID_Start && c.ID < StrengthenBuildingID_Start)
                    {
                        GlobalFunction.SetSprite(TaskBarSprite, "ICON_013");
                    }
                    else
                    {
                        GlobalFunction.SetActiveCarefully(TaskBarSprite.cachedGameObject, false);
                    }

                    // The label caps progress at the target: 12 against a target of 10 reads
                    // (10/10).
                    if (limitedTaskFlag.EvntStatus <= c.FlagIDCount)
                    {
                        TaskBarLable.text = string.Format("({0}/{1})", limitedTaskFlag.EvntStatus, c.FlagIDCount);
                    }
                    else
                    {
                        TaskBarLable.text = string.Format("({0}/{1})", c.FlagIDCount, c.FlagIDCount);
                    }



                    // Rows with a progress bar push the message down to make room and enlarge the
                    // tick; the next fill of this row restores both from the captured originals.
                    TaskMassage.cachedTransform.localPosition = new Vector3(OrinMsgPos.x, -6.4f, OrinMsgPos.z);
                    TaskTick.cachedTransform.localScale = new Vector3(38.5f, 45.1f, 1.0f);

                    break;

                // Same layout as kind 3, except the bar icon is always ICON_016 whatever the task
                // ID.
                case 5:
                    TypeLable.text = "";
                    TaskType.color = Color.white;
                    TaskLine.color = PinkColor;
                    TaskLineBack.color = PinkColor;
                    TaskTitle.effectColor = BrownColor;
                    TaskTitle.effectDistance = new Vector2(1, 1);
                    GlobalFunction.SetSprite(TaskTick, "ICON_036");
                    GlobalFunction.SetActiveCarefully(TaskTick.cachedGameObject, true);

                    GlobalFunction.SetActiveCarefully(TypeLable.cachedGameObject, true);
                    GlobalFunction.SetActiveCarefully(TaskType.cachedGameObject, true);

                    GlobalFunction.SetSprite(TaskBarFG, "GUP_02e");
                    TaskBar.sliderValue = (float)limitedTaskFlag.EvntStatus / (float)c.FlagIDCount;
                    TaskBar.fullSize = new Vector2(TaskBarBG.cachedTransform.localScale.x, TaskBarBG.cachedTransform.localScale.y);


                    GlobalFunction.SetActiveCarefully(TaskBar.gameObject, true);
                    GlobalFunction.SetSprite(TaskBarSprite, "ICON_016");
                    GlobalFunction.SetActiveCarefully(TaskBarSprite.cachedGameObject, true);

                    if (limitedTaskFlag.EvntStatus <= c.FlagIDCount)
                    {
                        TaskBarLable.text = string.Format("({0}/{1})", limitedTaskFlag.EvntStatus, c.FlagIDCount);
                    }
                    else
                    {
                        TaskBarLable.text = string.Format("({0}/{1})", c.FlagIDCount, c.FlagIDCount);
                    }



                    TaskMassage.cachedTransform.localPosition = new Vector3(OrinMsgPos.x, -6.4f, OrinMsgPos.z);
                    TaskTick.cachedTransform.localScale = new Vector3(38.5f, 45.1f, 1.0f);

                    break;
                // Same as kind 5 but with the GUP_02d bar foreground instead of GUP_02e.
                case 6:
                    TypeLable.text = "";
                    TaskType.color = Color.white;
                    TaskLine.color = PinkColor;
                    TaskLineBack.color = PinkColor;
                    TaskTitle.effectColor = BrownColor;
                    TaskTitle.effectDistance = new Vector2(1, 1);
                    GlobalFunction.SetSprite(TaskTick, "ICON_036");
                    GlobalFunction.SetActiveCarefully(TaskTick.cachedGameObject, true);

                    GlobalFunction.SetActiveCarefully(TypeLable.cachedGameObject, true);
                    GlobalFunction.SetActiveCarefully(TaskType.cachedGameObject, true);

                    GlobalFunction.SetSprite(TaskBarFG, "GUP_02d");
                    TaskBar.sliderValue = (float)limitedTaskFlag.EvntStatus / (float)c.FlagIDCount;
                    TaskBar.fullSize = new Vector2(TaskBarBG.cachedTransform.localScale.x, TaskBarBG.cachedTransform.localScale.y);

                    GlobalFunction.SetSprite(TaskBarSprite, "ICON_016");
                    GlobalFunction.SetActiveCarefully(TaskBar.gameObject, true);
                    GlobalFunction.SetActiveCarefully(TaskBarSprite.cachedGameObject, true);

                    if (limitedTaskFlag.EvntStatus <= c.FlagIDCount)
                    {
                        TaskBarLable.text = string.Format("({0}/{1})", limitedTaskFlag.EvntStatus, c.FlagIDCount);
                    }
                    else
                    {
                        TaskBarLable.text = string.Format("({0}/{1})", c.FlagIDCount, c.FlagIDCount);
                    }

                    TaskMassage.cachedTransform.localPosition = new Vector3(OrinMsgPos.x, -6.4f, OrinMsgPos.z);
                    TaskTick.cachedTransform.localScale = new Vector3(38.5f, 45.1f, 1.0f);

                    break;
            }

            // Massage
            int evtStatus = 0;
            // Progress for the message is capped at the target in the same way as the bar label.
            if (limitedTaskFlag.EvntStatus > c.FlagIDCount)
            {
                evtStatus = c.FlagIDCount;
            }
            else
            {
                evtStatus = limitedTaskFlag.EvntStatus;
            }

            // ResetTime comes from server time, so the countdown is measured against server time
            // as well.
            TimeSpan resetTimeSpan = new TimeSpan(ResetTime.Ticks - GlobalFunction.ServerDateTime.Ticks);


            // Remaining time before the task's end. Whole days are folded into hours, so 2 days 5
            // hours shows as 53 hours; minutes come from the same span.
            DateTime end_time = Extension.ToDateTime(c.End_Time);
            TimeSpan leftTime = new TimeSpan(end_time.Ticks - GlobalFunction.ServerDateTime.Ticks);
            int hourday = leftTime.Days * 24;

            // Argument slots in the table text: {0} is progress such as 3/10, {1} and {2} are
            // hours and minutes to the 04:00 reset, {3} and {4} are hours and minutes until the
            // task ends. Each template uses whichever slots it needs; referring to a slot past {4}
            // makes string.Format throw.
            TaskMassage.text = string.Format(c.Massage, evtStatus + "/" + c.FlagIDCount, resetTimeSpan.Hours.ToString(), resetTimeSpan.Minutes.ToString(),
                                                                 (leftTime.Hours + hourday).ToString(), leftTime.Minutes);

            // {0} is filled with an empty string; {1} and {2} give the reset countdown, as in the
            // message.
            TaskTitle.text = string.Format(c.Title, string.Empty, resetTimeSpan.Hours.ToString(), resetTimeSpan.Minutes.ToString());


            // Task ID 10 gets its own colours and pattern. Its message is formatted again with
            // only three arguments, so its template must not use {3} or {4}.
            if (c.ID == 10)
            {
                TypeLable.effectStyle = UILabel.Effect.Shadow;
                TypeLable.effectColor = new Color(131f, 64f, 12f, 255f) / 255;
                TaskLine.color = new Color(255f, 193f, 99f, 255f) / 255;
                TaskType.color = new Color(255f, 131f, 51f, 255f) / 255;
                TaskLineBack.color = new Color(255f, 193f, 99f, 255f) / 255;
                TaskMassage.text = string.Format(c.Massage, evtStatus + "/" + c.FlagIDCount, resetTimeSpan.Hours.ToString(), resetTimeSpan.Minutes.ToString());
                GlobalFunction.SetActiveCarefully(TaskPattern.gameObject, true);
            }

        }

        // Runs after each row that has an entry, so a full refresh sorts and repositions the grid
        // once per filled row.
        TaskGrid.sorted = true;
        TaskGrid.Reposition();
        TaskListPanel_DraggablePanel.ResetPosition();
    }

    /// <summary>
    /// Orders Sort_List in place with an adjacent-swap pass repeated Count times. An empty list is
    /// left as is. Entry 10 is taken out first so it does not take part in the sort; afterwards it
    /// is inserted at index 0 on the daily tab, and the other tabs finish without it.
    /// </summary>
    public void ListSort()
    {
        if (Sort_List.Count <= 0)
        {
            return;
        }
        if (Sort_List.Contains(10))
        {
            Sort_List.Remove(10);
        }
        // Sort weight indexed by Kind 0 to 6: kind 2 gets 0, kind 1 gets 1, then kinds 3 to 6 get
        // 2 to 5. A larger weight sorts earlier, and a Kind of 7 or more would index past the
        // array.
        int[] priority = { -1, 1, 0, 2, 3, 4, 5 };  //VIP,三種任務類型
        for (int j = 0; j < Sort_List.Count; j++)
        {
            for (int i = 0; i < Sort_List.Count - 1; i++)
            {
                bool sort = false;
                bool acA = false;
                bool finO = false;
                bool acB = false;
                bool finT = false;
                TaskData nDataA = Main.TableManager.GetTaskData((byte)Sort_List[i]);
                // Completed test: for FlagID below 10000 a boolean flag must equal FlagIDCount
                // taken as a bool, so a count of 0 means done while the flag is unset. For larger
                // IDs, progress EvntStatus must reach FlagIDCount. The same rule is applied to B
                // below and in OnOKClick and GetNewTaskNum.
                if (nDataA.FlagID < 10000)
                    acA = Main.SaveData.FlagS.GetFlag_Infinity(nDataA.FlagID) == Convert.ToBoolean(nDataA.FlagIDCount);
                else if (nDataA.FlagID >= 10000)
                {
                    RDBFlagTmpType limitedTaskFlag = Main.SaveData.FlagS.GetFlagT_Info(nDataA.FlagID);
                    acA = nDataA.FlagIDCount <= limitedTaskFlag.EvntStatus;
                }

                finO = Main.SaveData.FlagS.GetFlag_Infinity(nDataA.AwardFlagID);

                TaskData nDataB = Main.TableManager.GetTaskData((byte)Sort_List[i + 1]);
                if (nDataB.FlagID < 10000)
                    acB = Main.SaveData.FlagS.GetFlag_Infinity(nDataB.FlagID) == Convert.ToBoolean(nDataB.FlagIDCount);
                else if (nDataB.FlagID >= 10000)
                {
                    RDBFlagTmpType limitedTaskFlag = Main.SaveData.FlagS.GetFlagT_Info(nDataB.FlagID);
                    acB = nDataB.FlagIDCount <= limitedTaskFlag.EvntStatus;
                }

                finT = Main.SaveData.FlagS.GetFlag_Infinity(nDataB.AwardFlagID);

                //領了的任務就再segment, 放到最後面
                if (finO && finT != false)
                {
                    // Swap outcome for the pair A, B: both claimed orders by weight, larger first;
                    // only A claimed moves A back; with neither claimed, only B completed moves B
                    // forward; neither completed orders by weight. So claimed tasks sink to the
                    // end and completed unclaimed ones rise. Example: unfinished kind 1 then
                    // finished unclaimed kind 2 swap.
                    if (priority[nDataA.Kind] > priority[nDataB.Kind])
                    {
                        sort = false;
                    }
                    else if (priority[nDataA.Kind] < priority[nDataB.Kind])
                    {
                        sort = true;
                    }
                }
                else if (finO)
                {
                    sort = true;
                }
                else if (acA && acB != false)
                {
                    if (finO && finT != false)
                    {
                        if (priority[nDataA.Kind] > priority[nDataB.Kind])
                        {
                            sort = false;
                        }
                        else if (priority[nDataA.Kind] < priority[nDataB.Kind])
                        {
                            sort = true;
                        }
                    }
                    else if (finO)
                    {
                        sort = true;
                    }
                }
                else if (acA)
                {
                    if (finO) sort = true; 
                    else sort = false;
                }
                else if ( acB )
                {
                    if (finT) sort = false; 
                    else sort = true;
                }                
                else if (priority[nDataA.Kind] > priority[nDataB.Kind])
                {
                    sort = false;
                }
                else if (priority[nDataA.Kind] < priority[nDataB.Kind])
                {
                    sort = true;
                }

                if (sort)
                {
                    var ch = Sort_List[i];
                    Sort_List[i] = Sort_List[i + 1];
                    Sort_List[i + 1] = ch;
                }
            }
        }
        // Entry 10 was removed before sorting, so the daily tab always receives it at index 0
        // here, whether or not it was in the list before.
        if (Sort_List.Contains(10))
        {
            Sort_List.Remove(10);
            Sort_List.Insert(0, 10);
        }
        else if( eTasktype == TASKTYPE.TASKDAILY )
        {
            // VIP town War
            Sort_List.Insert(0, 10);
        }
    }

    // onlinestore
    void OnGiftClick(System.Object sender, System.Object e)
    {
        // Opens the store page for the row's gift item. Item3 values not strictly between 1000 and
        // 10000 do nothing. If the store UI has no instance yet, showing and closing UI 13 is
        // expected to create it, because the next line dereferences it before UI 37 is shown.
        UIButtonDelegate bd = sender as UIButtonDelegate;
        if (bd == null) return;
        TaskData c = Main.TableManager.GetTaskData((byte)Sort_List[bd.Tag]);
        // 沒設定
        if (c.Item3 <= 1000 || c.Item3 >= 10000)
        {
            return;
        }

        if (Main.UIManager.UIOnlineStore == null)
        {
            Main.UIManager.ShowGameUI(13);
            Main.UIManager.CloseGameUI(13);
        }
        Main.UIManager.UIOnlineStore.CurSelectProduct.ItemID = c.Item3;
        Main.UIManager.ShowGameUI(37, false);
    }

    void OnOKClick(System.Object sender, System.Object e)
    {
        // Checks again that the task is completed, using the same rule as ListSort, and returns
        // silently if not. It refuses while a rewarded resource is already at capacity, with a
        // combined message when both food and stone are full. If any reward item is of species 17
        // and the general bag is overflowing, it shows message box UI 14. Otherwise it sends the
        // task ID, not the row index, in message 004_007.
        UIButtonDelegate bd = sender as UIButtonDelegate;
        if (bd == null) return;
        TaskData c = Main.TableManager.GetTaskData((byte)Sort_List[bd.Tag]);
        // 檢查
        if (c.FlagID < 10000)
        {
            if (Main.SaveData.FlagS.GetFlag_Infinity(c.FlagID) != Convert.ToBoolean(c.FlagIDCount))
            {
                return;
            }
        }
        else if (c.FlagID >= 10000)
        {
            RDBFlagTmpType limitedTaskFlag = Main.SaveData.FlagS.GetFlagT_Info(c.FlagID);
            if (limitedTaskFlag.EvntStatus < c.FlagIDCount)
            {
                return;
            }
        }

        //資源法術
        if (Main.SaveData.MaxFood <= Main.SaveData.Food && Main.SaveData.MaxStone <= Main.SaveData.Stone && c.Item1count > 0 && c.Item2count > 0)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, CONSTSTRING.COLLECTRESOURCE_GOLDANDFOOD_IS_FOOL);
            return;
        }
        if (Main.SaveData.MaxFood <= Main.SaveData.Food && c.Item1count > 0)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, CONSTSTRING.COLLECTRESOURCE_FOOD_IS_FOOL);
            return;
        }
        if (Main.SaveData.MaxStone <= Main.SaveData.Stone && c.Item2count > 0)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, CONSTSTRING.COLLECTRESOURCE_GOLD_IS_FOOL);
            return;
        }

        bool NeedEnoughPack = (Main.TableManager.GetItemData(c.Item1).Species == 17 || Main.TableManager.GetItemData(c.Item2).Species == 17 || Main.TableManager.GetItemData(c.Item3).Species == 17) ? true : false;
        if (NeedEnoughPack && Main.SaveData.GeneralBag.IsOverflow)
        {
            Main.UIManager.ShowGameUI(14, true);
            Main.UIManager.UIMessageBox.SetupGeneralBtn();
            return;
        }
        Main.NetManage.SendMsg_004_007(c.ID);
    }

    void OnGOClick(System.Object sender, System.Object e)
    {
        // Does per-task preparation keyed by task ID, then opens the window the task names in
        // UI_NUMBER, then closes this window. Returns in the bag-overflow, too-few-troops and
        // dragon-level checks leave the window open. FirstClose still runs when UI_NUMBER is 0.
        UIButtonDelegate bd = sender as UIButtonDelegate;
        if (bd == null) return;
        TaskData c = Main.TableManager.GetTaskData((byte)Sort_List[bd.Tag]);
        switch (c.ID)
        {
            case 1: // 升級軍隊
                Main.SoundManager.PlaySound(14);
                // The troop upgrade button is enabled when flag 153 is set; otherwise it is
                // disabled until beginner step 8 is passed and the dragon level reaches 3.
                if (Main.SaveData.FlagS.GetFlag_Infinity(153))
                {
                    Main.UIManager.UITroop.UpgradeButton.isEnabled = true;
                }
                else if ((!Main.SaveData.Beginer.Pass(8)) || (Main.SaveData.DrogenLv < 3))
                {
                    Main.UIManager.UITroop.UpgradeButton.isEnabled = false;
                }
                else
                {
                    Main.UIManager.UITroop.UpgradeButton.isEnabled = true;
                }
                GoogleAnalytics.instance.LogScreen("Troop");
                break;
            case 2:
            case 9:
                Main.SoundManager.PlaySound(3);
                // 部隊剩餘判斷
                if (Main.SaveData.GeneralBag.IsOverflow)
                {
                    Main.UIManager.ShowGameUI(14, true);
                    Main.UIManager.UIMessageBox.SetupGeneralBtn();
                    return;
                }
                // With five or fewer troops in total, a prompt is shown whose callback opens the
                // troop screen, and nothing else happens.
                if (Main.SaveData.TroopS.Quant.TotalQuant <= 5)
                {
                    GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "請生產訓練更多部隊", Main.MainSceneManager.ShowTroop);
                    return;
                }
                else
                {
                    //攻城第1次因為沒有畫面，需特例化
                    if (Main.BeginerManager.BeginerCheck(99))
                    {
                        if (Main.BeginerManager.BeginerCheck(3))
                        {
                            Main.BeginerManager.BeginerFinish(3); // 做完進場
                            Main.MainSceneManager.ClearMainMode();
                            //firstLocal 為 （大月神殿）
                            MissionBattleObj bf = new MissionBattleObj(151, 0, 0);
                            Main.FightDataManager.ViewCity(FightDataManage.Kind.Mission, bf, FightDataManage.ExitKind.None);
                        }
                        else
                        {
                            Main.MainSceneManager.ClearMainMode();
                            Main.MissionManager.LoadMissionField();
                        }
                    }
                    else
                    {
                        Main.MainSceneManager.ClearMainMode();
                        Main.MissionManager.LoadMissionField();
                    }
                }
                GoogleAnalytics.instance.LogScreen("War");
                break;
            case 3: // 活動任務 , 改成自動領取
                Main.SoundManager.PlaySound(14);
                break;
            case 4: // 鎮內競技
                Main.SoundManager.PlaySound(14);

                GoogleAnalytics.instance.LogScreen("Rank");
                break;
            case 12: // "購買金幣",
                GoogleAnalytics.instance.LogScreen("Shop");
                break;
        }

        // 開啟相關UI
        if (c.UI_NUMBER > 0)
        {
            // Window 55 needs a dragon level of at least N3 from parameter 216; below that the
            // message names the required level and the task window stays open.
            if (c.UI_NUMBER == 55 && Main.SaveData.DrogenLv < Main.TableManager.GetParm(216).N3)
            {
                GlobalFunction.MessageBox(CONSTSTRING.UI_LVUP_NONE_TITLE, string.Format(CONSTSTRING.UI_LVUP_TECH_NEED_DRAGONLV, Main.TableManager.GetParm(216).N3));
                return;
            }

            //科技面版
            if (c.UI_NUMBER == 22)
            {
                // Before the technology window opens, flags 10052 and 10053 preselect troop 26 or
                // 6 in it; other flags leave its selection unchanged.
                if (c.FlagID == 10052)
                {
                    Main.UIManager.UITechnology.TempTroopID = 26;
                }
                else if (c.FlagID == 10053)
                {
                    Main.UIManager.UITechnology.TempTroopID = 6;
                }
            }
            Main.UIManager.ShowGameUI(c.UI_NUMBER);
        }
        FirstClose();
    }

    void OnCloseClick(System.Object sender, System.Object e)
    {
        Main.UIManager.CloseGameUI(56);
    }

    /// <summary>
    /// Counts completed but unclaimed tasks per tab for the badges: kinds 1 and 2 for daily, 4 for
    /// one-off, and 3, 5 and 6 for limited. The same zero, time-window and completion filters as
    /// elsewhere apply. After a kind 4 task is counted, later entries with the same FlagID are
    /// skipped until another kind 4 task is counted, so a chain adds at most 1 per run.
    /// </summary>
    void GetNewTaskNum()
    {
        var taskCount = Main.TableManager.GetTaskDataCount();
        int num1 = 0;
        int num2 = 0;
        int num3 = 0;
        ushort lastFlagID = 0;
        for (int i = 0; i < taskCount; i++)
        {
            TaskData c = Main.TableManager.GetTaskData((byte)(i + 1));
            if (c.ID == 0)continue;

            if (c.Kind == 0)continue;

            if (c.FlagID == 0) continue;

            if (lastFlagID > 0 && lastFlagID == c.FlagID) continue;

            if (Main.SaveData.FlagS.GetFlag_Infinity(c.AwardFlagID)) continue;

            if (GlobalFunction.ServerDateTime < Extension.ToDateTime(c.Start_Time)) continue;

            if (GlobalFunction.ServerDateTime > Extension.ToDateTime(c.End_Time)) continue;

            if (c.FlagID < 10000)
            {
                //軍城探索任務，當攻打過10次探索戰鬥時完成
                if (c.FlagID == 146 && Main.SaveData.FlagS.GetFlag_Infinity(153))
                {
                    continue;
                }                
                if (Main.SaveData.FlagS.GetFlag_Infinity(c.FlagID) != Convert.ToBoolean(c.FlagIDCount)) continue;

            }
            else if (c.FlagID >= 10000)
            {
                RDBFlagTmpType limitedTaskFlag = Main.SaveData.FlagS.GetFlagT_Info(c.FlagID);
                if (limitedTaskFlag.EvntStatus < c.FlagIDCount)continue;
            }

            switch (c.Kind)
            {
                case 1:  //日任務
                case 2:  //週任務
                    num1++;
                    break;
                case 3://活動任務
                case 5: //週末任務
                case 6: //開服3 天任務
                    num3++;
                    break;
                case 4:  //一次性任務
                    num2++;
                    lastFlagID = c.FlagID;
                    break;                
            }
        }
        SetTabBadge(Sprite1_Templet, Lbl1_Templet, num1);
        SetTabBadge(Sprite2_Templet, Lbl2_Templet, num2);
        SetTabBadge(Sprite3_Templet, Lbl3_Templet, num3);
    }

    /// <summary>
    /// A count of 0 or less hides the badge sprite and blanks its label; otherwise the label shows
    /// the number.
    /// </summary>
    private void SetTabBadge(UISprite sprite, UILabel Lbl, int num)
    {
        if (num <= 0)
        {
            GlobalFunction.SetActiveCarefully(sprite.cachedGameObject, false);
            Lbl.text = "";
        }
        else
        {
            GlobalFunction.SetActiveCarefully(sprite.cachedGameObject, true);
            Lbl.text = num.ToString();
        }
    }

    /// <summary>
    /// Highlights the chosen tab and brings it forward (z -7, the others -3 and -1), then rebuilds
    /// its list. The order matters: CreateSortList fills Sort_List, eTasktype is set before
    /// ListSort because ListSort reads it, and ResetUnitcell fills the rows from the result.
    /// </summary>
    void SwitchPage(TASKTYPE type)
    {
        GlobalFunction.SetSprite(Tab1_BattleRecordSprite, "BTN_003_U");
        GlobalFunction.SetSprite(Tab2_BattleRecordSprite, "BTN_003_U");
        GlobalFunction.SetSprite(Tab3_BattleRecordSprite, "BTN_003_U");

        Tab1_BattleRecordLabel.color = UnselectedColor;
        Tab2_BattleRecordLabel.color = UnselectedColor;
        Tab3_BattleRecordLabel.color = UnselectedColor;

        switch (type)
        {
            case TASKTYPE.TASKDAILY:
                {
                    GlobalFunction.SetSprite(Tab1_BattleRecordSprite, "BTN_003_N");
                    Tab1_BattleRecordLabel.color = SelectedColor;

                    Tab1_BattleRecordDelegate.transform.localPosition = new Vector3(Tab1_BattleRecordDelegate.transform.localPosition.x,
                                                                Tab1_BattleRecordDelegate.transform.localPosition.y,
                                                                -7.0f);
                    Tab2_BattleRecordDelegate.transform.localPosition = new Vector3(Tab2_BattleRecordDelegate.transform.localPosition.x,
                                                                Tab2_BattleRecordDelegate.transform.localPosition.y,
                                                                -3.0f);
                    Tab3_BattleRecordDelegate.transform.localPosition = new Vector3(Tab3_BattleRecordDelegate.transform.localPosition.x,
                                                                Tab3_BattleRecordDelegate.transform.localPosition.y,
                                                                -1.0f);
                    CreateSortList(TASKTYPE.TASKDAILY);
                    eTasktype = TASKTYPE.TASKDAILY;
                    ListSort();
                    ResetUnitcell();
                    GetNewTaskNum();
                    break;
                }
            case TASKTYPE.TASKONCE:
                {
                    GlobalFunction.SetSprite(Tab2_BattleRecordSprite, "BTN_003_N");
                    Tab2_BattleRecordLabel.color = SelectedColor;

                    Tab1_BattleRecordDelegate.transform.localPosition = new Vector3( Tab1_BattleRecordDelegate.transform.localPosition.x,
                                                                Tab1_BattleRecordDelegate.transform.localPosition.y,
                                                                -3.0f);
                    Tab2_BattleRecordDelegate.transform.localPosition = new Vector3(Tab2_BattleRecordDelegate.transform.localPosition.x,
                                                                Tab2_BattleRecordDelegate.transform.localPosition.y,
                                                                -7.0f);
                    Tab3_BattleRecordDelegate.transform.localPosition = new Vector3(Tab3_BattleRecordDelegate.transform.localPosition.x,
                                                                Tab3_BattleRecordDelegate.transform.localPosition.y,
                                                                -1.0f);
                    CreateSortList(TASKTYPE.TASKONCE);
                    eTasktype = TASKTYPE.TASKONCE;
                    ListSort();
                    ResetUnitcell();

                    // Visiting the one-off tab completes beginner step 98 if it is still pending.
                    if(Main.BeginerManager.BeginerCheck(98)) Main.BeginerManager.BeginerFinish(98);
                    break;
                }
            case TASKTYPE.TASKLIMIT:
                {
                    GlobalFunction.SetSprite(Tab3_BattleRecordSprite, "BTN_003_N");
                    Tab3_BattleRecordLabel.color = SelectedColor;

                    Tab1_BattleRecordDelegate.transform.localPosition = new Vector3(Tab1_BattleRecordDelegate.transform.localPosition.x,
                                                                                                                  Tab1_BattleRecordDelegate.transform.localPosition.y,
                                                                                                                  -1.0f);
                    Tab2_BattleRecordDelegate.transform.localPosition = new Vector3(Tab2_BattleRecordDelegate.transform.localPosition.x,
                                                                                                                  Tab2_BattleRecordDelegate.transform.localPosition.y,
                                                                                                                  -3.0f);
                    Tab3_BattleRecordDelegate.transform.localPosition = new Vector3(Tab3_BattleRecordDelegate.transform.localPosition.x,
                                                                                                                Tab3_BattleRecordDelegate.transform.localPosition.y,
                                                                                                                 -7.0f);
                    CreateSortList(TASKTYPE.TASKLIMIT);
                    eTasktype = TASKTYPE.TASKLIMIT;
                    ListSort();
                    ResetUnitcell();
                    break;
                }
        }
    }

    /// <summary>
    /// Turns the clicked tab's Tag back into a TASKTYPE; a sender that is not a UIButtonDelegate is
    /// ignored.
    /// </summary>
    private void OnSwitchPageClick(System.Object Sender, System.Object e)
    {
        if (Sender == null) return;
        UIButtonDelegate bd = Sender as UIButtonDelegate;
        if (bd == null) return;
        int type = bd.Tag;
        SwitchPage((TASKTYPE)type);
    }
    /// <summary>
    /// Rebuilds Sort_List with the table indices for one tab, in table order. OnlineTimeCase runs
    /// first so the online-time progress flag is current before rows read it. Entries with ID, kind
    /// or FlagID 0, entries outside their time window, and flag 146 tasks after flag 153 are
    /// skipped. Daily takes kinds 1 and 2, limited takes kinds 3, 5 and 6.
    /// </summary>
    private void CreateSortList(TASKTYPE type)
    {
        OnlineTimeCase();
        Sort_List.Clear();
        var taskCount = Main.TableManager.GetTaskDataCount();
        ushort PreTaskFlagID = 0;
        ushort CurrentFlagID = 0;
        for (int i = 1; i <= taskCount; i++)
        {
            TaskData c = Main.TableManager.GetTaskData((byte)i);
            if (c.ID == 0) continue;
            if (c.Kind == 0) continue;
            if (c.FlagID == 0) continue;
            if (GlobalFunction.ServerDateTime < Extension.ToDateTime(c.Start_Time)) continue;
            if (GlobalFunction.ServerDateTime > Extension.ToDateTime(c.End_Time)) continue;
            //軍城探索任務，當攻打過10次探索戰鬥時完成
            if (c.FlagID == 146 && Main.SaveData.FlagS.GetFlag_Infinity(153))
            {
                continue;
            }
            if ((int)(type) == 0 && c.Kind < 3)
            {
                Sort_List.Add(i);
            }
            else if (type == TASKTYPE.TASKONCE && c.Kind == 4)
            {
                // Kind 4 entries sharing a FlagID form a chain, kept as its latest claimed step
                // plus its first unclaimed step. With indices 5 and 6 claimed and 7 and 8
                // unclaimed on flag F: 5 is added, 6 replaces 5, 7 is added, 8 is skipped, giving
                // [6, 7]. The i - 1 removal assumes chain steps sit at consecutive indices.
                bool AwardFlag = Main.SaveData.FlagS.GetFlag_Infinity(c.AwardFlagID);
                if (PreTaskFlagID == c.FlagID && !AwardFlag)
                {
                    continue;
                }                
                if (CurrentFlagID == c.FlagID)
                {
                    if (AwardFlag)
                    {
                        if (Sort_List.Contains(i - 1))
                        {
                            Sort_List.Remove(i - 1);
                        }
                    }
                }
                if (!AwardFlag)
                {
                    PreTaskFlagID = c.FlagID;
                }
                else
                {
                    CurrentFlagID = c.FlagID;
                }
                Sort_List.Add(i);
            }
            else if (type == TASKTYPE.TASKLIMIT)
            {
                if (c.Kind == 3 || c.Kind == 5 || c.Kind == 6)
                {
                    Sort_List.Add(i);
                }
            }
        }
    }
    /// <summary>
    /// Counts what CreateSortList would add for a tab without rebuilding the list. Its one-off
    /// branch still removes i - 1 from the live Sort_List as CreateSortList does; CheckLimitTab
    /// only calls it with TASKLIMIT.
    /// </summary>
    private int CalcaulateSort(TASKTYPE type)
    {
        int AppearOwnTab = 0;
        var taskCount = Main.TableManager.GetTaskDataCount();
        ushort PreTaskFlagID = 0;
        ushort CurrentFlagID = 0;
        for (int i = 1; i <= taskCount; i++)
        {
            TaskData c = Main.TableManager.GetTaskData((byte)i);
            if (c.ID == 0) continue;
            if (c.Kind == 0) continue;
            if (c.FlagID == 0) continue;
            if (GlobalFunction.ServerDateTime < Extension.ToDateTime(c.Start_Time)) continue;
            if (GlobalFunction.ServerDateTime > Extension.ToDateTime(c.End_Time)) continue;
            //軍城探索任務，當攻打過10次探索戰鬥時完成
            if (c.FlagID == 146 && Main.SaveData.FlagS.GetFlag_Infinity(153))
            {
                continue;
            }
            if ((int)(type) == 0 && c.Kind < 3)
            {
                AppearOwnTab++;
            }
            else if (type == TASKTYPE.TASKONCE && c.Kind == 4)
            {
                bool AwardFlag = Main.SaveData.FlagS.GetFlag_Infinity(c.AwardFlagID);
                if (PreTaskFlagID == c.FlagID && !AwardFlag)
                {
                    continue;
                }                
                if (CurrentFlagID == c.FlagID)
                {
                    if (AwardFlag)
                    {
                        if (Sort_List.Contains(i - 1))
                        {
                            Sort_List.Remove(i - 1);
                        }
                    }
                }
                if (!AwardFlag)
                {
                    PreTaskFlagID = c.FlagID;
                }
                else
                {
                    CurrentFlagID = c.FlagID;
                }
                AppearOwnTab++;
            }
            else if (type == TASKTYPE.TASKLIMIT)
            {
                if (c.Kind == 3 || c.Kind == 5 || c.Kind == 6)
                {
                    AppearOwnTab++;
                }
            }
        }

        return AppearOwnTab;
    }
    /// <summary>
    /// Pool size: the larger of the number of entries with kind below 4 and twice the number of
    /// distinct FlagIDs among the rest, since a one-off chain shows up to two rows. With 20 entries
    /// of the first kind and 6 distinct flags among the rest, max(20, 12) gives 20 rows.
    /// </summary>
    private int CalculateUnitCount()
    {
        int totalAppearTab = 0;
        var taskCount = Main.TableManager.GetTaskDataCount();
        List<ushort> ConditionCount = new List<ushort>();
        for (int i = 0; i < taskCount; i++)
        {
            TaskData c = Main.TableManager.GetTaskData((byte)(i + 1));
            if (c.Kind < 4)
            {
                totalAppearTab++;
            }
            else
            {
                bool Ignore = true;
                for (int j = 0; j < ConditionCount.Count; j++)
                {
                    if (ConditionCount[j] == c.FlagID)
                    {
                        Ignore = false;
                        break;
                    }
                }
                if (Ignore)
                {
                    ConditionCount.Add(c.FlagID);
                }
            }
        }
        if (totalAppearTab > ConditionCount.Count * 2)
        {
            return totalAppearTab;
        }
        return ConditionCount.Count * 2;
    }

    /// <summary>
    /// Shows the limited tab only when at least one limited task is active now.
    /// </summary>
    private void CheckLimitTab()
    {
        if (CalcaulateSort(TASKTYPE.TASKLIMIT) == 0)
        {
            GlobalFunction.SetActiveCarefully(Tab3_BattleRecordDelegate.gameObject, false);
        }
        else
        {
            GlobalFunction.SetActiveCarefully(Tab3_BattleRecordDelegate.gameObject, true);
        }
    }

    /// <summary>
    /// Chooses the tab layout by dragon level. At or above DAILYPAGE_OPEN_PAGE_LV, all tabs keep
    /// their own slots and daily opens first. Below it, the daily tab is hidden, the one-off and
    /// limited tabs move into slots 1 and 2, and the one-off tab opens.
    /// </summary>
    private void CheckPage()
    {
        if (Main.SaveData.DrogenLv >= DAILYPAGE_OPEN_PAGE_LV)
        {
            GlobalFunction.SetActiveCarefully(Tab1_BattleRecordDelegate.gameObject, true);
            GlobalFunction.SetActiveCarefully(Tab2_BattleRecordDelegate.gameObject, true);
            CheckLimitTab();
            Extension.LocalPostion(Tab1_BattleRecordDelegate.gameObject, vecPage1);
            Extension.LocalPostion(Tab2_BattleRecordDelegate.gameObject, vecPage2);
            Extension.LocalPostion(Tab3_BattleRecordDelegate.gameObject, vecPage3);
            SwitchPage(TASKTYPE.TASKDAILY);
        }
        else
        {
            GlobalFunction.SetActiveCarefully(Tab1_BattleRecordDelegate.gameObject, false);
            GlobalFunction.SetActiveCarefully(Tab2_BattleRecordDelegate.gameObject, true);
            Extension.LocalPostion(Tab2_BattleRecordDelegate.gameObject, vecPage1);
            CheckLimitTab();
            Extension.LocalPostion(Tab3_BattleRecordDelegate.gameObject, vecPage2);
            SwitchPage(TASKTYPE.TASKONCE);
        }
    }

    /// <summary>
    /// Raises the online-time flag to PlayerOnlineTime / 10 when play time has moved more than 10
    /// past status times 10. With status 2 and online time 35 the difference is 15, so the status
    /// becomes 3; at exactly 30 the difference is 10 and nothing changes. From status 6 on, nothing
    /// changes.
    /// </summary>
    public void OnlineTimeCase()
    {
        RDBFlagTmpType onlineTime = Main.SaveData.FlagS.GetFlagT_Info(PLAYONLINETIMEFLAGID);
        if (onlineTime.EvntStatus >= 6)
            return;

        int result = Main.SaveData.PlayerOnlineTime - onlineTime.EvntStatus * 10;
        if (result > 10)
        {
            RDBFlagTmpType OnlineTimeData = new RDBFlagTmpType();
            OnlineTimeData.EvntID = PLAYONLINETIMEFLAGID;
            OnlineTimeData.EvntStatus = Main.SaveData.PlayerOnlineTime / 10;
            Main.SaveData.FlagS.SetFlag_Temporary(OnlineTimeData);
        }
    }
    #region KeyHandle

    /// <summary>
    /// Escape closes the window only when no text input has focus.
    /// </summary>
    private void Update()
    {
        if (!UICamera.inputHasFocus && Input.GetKeyUp(KeyCode.Escape))
        {
            KeyUp_Esc();
        }
    }

    /// <summary>
    /// Ignored unless this window is open, no beginner lock is active, and neither the Fudai window
    /// nor a message box is open; otherwise it acts like the back button.
    /// </summary>
    private void KeyUp_Esc()
    {
        if (!Opened)
            return;
        if (Main.BeginerManager.IsLock)
            return;
        if (Main.UIManager.UIFudai != null && Main.UIManager.UIFudai.Opened)
            return;
        if (Main.UIManager.UIMessageBox != null && Main.UIManager.UIMessageBox.Opened)
            return;
        OnCloseClick(BackButton_Delegate, null);
    }
    #endregion
}
