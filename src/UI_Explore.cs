using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_Explore : UIBase
{
    #region UI And Values 
    /// <summary>
    /// Fields whose GameObject name appears in StartComponentLinks are reassigned in Awake, so for
    /// those an inspector value survives only when no child has that name; Empty_EQInfo and
    /// Empty_SBI_Icon are set in Init from parent objects instead.
    /// </summary>
    public UIPanel Pnl_Window;              // UI_Main
    public UIPanel Pnl_MsgBox;              // 訊息視窗
    public UISprite SSprite_M_BG;           // 視窗背景(九宮格圖片可邊)
    public UIButton Btn_M_Back;             // 關閉
    public UIButtonScale Btn_M_Back_Scale;
    public UIButtonDelegate Btn_M_Back_Delegate;
    public UISprite Btn_M_Back_BG;          // 關閉按鈕底圖
    public UISprite SSprite_M_Line;         // 標題底線
    public UISprite Sprite_M_Icon;          // 顯示資訊的icon
    public UILabel Lbl_M_Description;       // 文字描述
    public UILabel Lbl_M_Title;             // 標題
    public UIButton Btn_Explore;            // 探索
    public UIButtonScale Btn_Explore_Scale;
    public UIButtonDelegate Btn_Explore_Delegate;
    public UISprite Btn_Explore_BG;         // 探索按鈕底圖
    public UISprite Btn_Explore_Icon;       // 花費類型icon
    public UILabel Btn_Explore_Num;         // 花費類型數量
    public UISlider ExploreBuff;            // 探索折扣
    public UISprite Sprite_ExploreBuff_BG;  // 探索折扣背景
    public UILabel Lbl_ExploreBuff;         // 探索折扣文字
    public UILabel Lbl_Explore_Times;       // 探索次數
    public UIButton Btn_Explore2;           // 探索2
    public UIButtonScale Btn_Explore2_Scale;
    public UIButtonDelegate Btn_Explore2_Delegate;
    public UISprite Btn_Explore2_BG;        // 探索2按鈕底圖
    public UISprite Btn_Explore2_Icon;      // 花費類型icon2
    public UILabel Btn_Explore2_Num;        // 花費類型數量2
    public UISlider ExploreBuff2;           // 探索折扣
    public UISprite Sprite_Explore2Buff_BG; // 探索折扣背景
    public UILabel Lbl_Explore2Buff;        // 探索折扣文字
    public UILabel Lbl_Explore2_Times;      // 探索次數2
    public UISprite TSprite_Line_B;         // 下界線
    public UIPanel Pnl_Map;                 // 地图
    public UIGrid Grid_Map;                 // 地图
    public UIButtonDelegate Delegate_Prefab;// 地图方塊
    public UISprite SSprite_PanelB2;
    public UISprite SSprite_PanelB3;
    public UIPanel Pnl_Reward;
    public UILabel Lbl_RewardToday;
    public UILabel Lbl_RewardNum;
    public UISprite SSprite_RewardIcon;
    public UISprite TSprite_Line_L;
    public UISprite TSprite_Line_R;
    public UILabel Lbl_Description;
    public UISprite SSprite_BBG;
    public UIButtonDelegate SSprite_BBG_Delegate;
    public UISprite SSprite_PanelB1;
    public UIButton Btn_Back;
    public UIButtonScale Btn_Back_Scale;
    public UIButtonOffset Btn_Back_Offset;
    public UIButtonSound Btn_Back_Sound;
    public UIButtonDelegate Btn_Back_Delegate;
    public UISlicedSprite SSprite_BackB;
    public UISprite SSprite_FoodIcon;
    public UILabel Lbl_FoodNumber;
    public UISprite SSprite_RubyIcon;
    public UILabel Lbl_RubyNumber;
    public UISprite SSprite_StoneIcon;
    public UILabel Lbl_StoneNumber;
    public UISprite TSprite_Line_T;
    public UIPanel ResChgObj;
    public UIPanelAlpha Prototype_ResChg;
    public UILabel Lbl_ResChgObj;
    public UISprite Sprite_ResChgObj;
    public UILabel Lbl_Title;
    public UISprite SSprite_Title;
    public UIButtonDelegate Btn_ChangeMap_Delegate;
    public UISprite Sprite_ChaneMap;
    public UISprite SSprite_Free;
    public UILabel Lbl_Free;
    public UILabel Lbl_MapName;
    public UIButtonDelegate Btn_GoldT_Delegate;
    public UISprite Sprite_GoldT;
    public UISprite Sprite_GoldTBG;
    public UILabel Lbl_GoldT;
    public UIButtonDelegate Empty_MapTitle;
    public UISprite SSprite_MapTitle;
    public UILabel Lbl_MapTitle;
    public UILabel Lbl_FreeHint;
    public UIPanel Pnl_Rare;
    public UISprite Sprite_RareBG;
    public UISprite Sprite_RareTitle;
    public UILabel Lbl_RareTitle;
    public UIPanel Pnl_EQInfo;
    public UILabel Lbl_SBI_Name;
    public UILabel Lbl_SBI_Desr;
    public UILabel Lbl_SBI_PlusAT1;
    public UILabel Lbl_SBI_PlusAT2;
    public UISprite Sprite_SBI_PlusArrow1;
    public UISprite Sprite_SBI_PlusArrow2;
    public UISprite Sprite_SBI_PlusAT1;
    public UISprite Sprite_SBI_PlusAT2;
    public UISprite Sprite_SBI_PlusAT3;
    public UISprite Sprite_SBI_PlusAT4;
    public UISprite Sprite_SBI_Icon;
    public UISprite Sprite_SBI_IconBG;
    public UISprite Sprite_SBI_IconBGCenter;
    public UISprite Sprite_SBI_Star1;
    public UISprite Sprite_SBI_Star2;
    public UISprite Sprite_SBI_Star3;
    public UISprite Sprite_SBI_BG;
    public UISprite Sprite_SBI_BG2;
    public UISprite SSprite_EQBG;
    public UIButtonDelegate SSprite_EQBG_Delegate;
    public GameObject Empty_EQInfo;
    public GameObject Empty_SBI_Icon;
    public UILabel Lbl_SBI_EQInfo;
    /// <summary>
    /// Three slots each, filled from the A1, A2 and A3 children into indexes 0 to 2 and walked by
    /// index in RefreshRare.
    /// </summary>
    public UISprite[] Sprite_A_EQBG=
        new UISprite[3];
    public UISprite[] Sprite_A_EQBGC=
        new UISprite[3];
    public UISprite[] Sprite_A_EQBGC_F=
        new UISprite[3];
    public UISprite[] Sprite_A_Star01=
        new UISprite[3];// Star1
    public UISprite[] Sprite_A_Star02=
        new UISprite[3];// Star2
    public UISprite[] Sprite_A_Star03=
        new UISprite[3];// Star3
    public UISprite[] Sprite_A_Icon=
        new UISprite[3];// Icon
    /// <summary>
    /// Rare slot buttons; Init stores an item ID from table row 243 in each Tag, and
    /// OnClick_ShowEQInfo looks that ID up.
    /// </summary>
    public UIButtonDelegate[] RareAward=
        new UIButtonDelegate[3];
    /// <summary>
    /// Public, but MoveMap sets it back to MAP_MOVE_SPEED before every use, so a value assigned
    /// elsewhere has no effect on the scroll.
    /// </summary>
    public float curMapSpeed = MAP_MOVE_SPEED;    
    /// <summary>
    /// Also the divisor in MoveRCObject, which splits the troop walk into 10 equal steps to match
    /// the ten Move steps that FixedUpdate runs.
    /// </summary>
    private const float MAP_MOVE_SPEED = 10; // 推動地圖
    /// <summary>
    /// MAX_COLUMN * MAX_ROW = 24 blocks are cloned in AllocateHitBlocks. GetPos assumes six blocks
    /// per row through a literal 6, so the two values must change together.
    /// </summary>
    private const int MAX_COLUMN = 6;
    private const int MAX_ROW = 4;
    /// <summary>
    /// Sizes RCObjectAry and bounds the NPC roll in GetRandRPamNPC_Index to 1..4. It must not
    /// exceed the three offsets in SHOWPOS, which ShowRCObject indexes once per unit.
    /// </summary>
    private const int MAX_NPC_NUM = 3;
    /// <summary>
    /// Duration in seconds of each half of the map flip; the waits in RotateHalf and RotateFull are
    /// counted separately as 12 FixedUpdate steps each.
    /// </summary>
    private const float CHANGE_MAP_TIME = 0.6f; // 換地圖
    /// <summary>
    /// Tint faded onto both map panels when switching to the Super map and faded back to white when
    /// returning.
    /// </summary>
    private Color SUPERMAP_COLOR = 
        new Color(204f / 255, 242f / 255, 246f / 255, 1);
    #endregion
    #region Var
    /// <summary>
    /// 一般訊息視窗位置
    /// </summary>
    private Vector3 DEFAULT_MSGBOX_LOCALPOS;
    /// <summary>
    /// 一般訊息視窗與探索按鈕位置差異
    /// </summary>
    private Vector3 DIFF_MSGBOX_LOCALPOS = new Vector3(0, 84, 0);
    /// <summary>
    /// 一般探索按鈕位置
    /// </summary>
    private Vector3 DEFAULT_BTN_EXPLORE_LOCALPOS;
    /// <summary>
    /// 一般地圖探索按鈕位置與高級地圖探索按鈕位置差異
    /// </summary>
    private Vector3 DIFF_BTN_EXPLORE_LOCALPOS = new Vector3(0, -165, 0);
    /// <summary>
    /// 一般高級探索按鈕位置
    /// </summary>
    private Vector3 DEFAULT_BTN_EXPLORE2_LOCALPOS;
    /// <summary>
    /// 同夥特有訊息視窗大小
    /// </summary>
    private Vector3 DEFAULT_MSGBOX_BG_SCALE;
    /// <summary>
    /// 同夥特有訊息視窗大小差異
    /// </summary>
    private Vector3 DIFF_MSGBOX_BG_SCALE = new Vector3(0, 240.4f, 0);
    /// <summary>
    /// 同夥沒有探索折扣訊息視窗大小差異
    /// </summary>
    private Vector3 DIFF_MSGBOX_BG_SCALE_GOLD = new Vector3(0, 75.4f, 0);
    /// <summary>
    /// 訊息敘述
    /// </summary>
    private Vector3 DEFAULT_LBL_DSCPTION_SCALE;
    /// <summary>
    /// 同夥特有訊息敘述
    /// </summary>
    private Vector3 DIFF_LBL_DSCPTION_SCALE = new Vector3(-3, -3, 0);
    // 名稱位置
    private Vector3 DEFAULT_SBI_NAME_LOCALPOS;
    /// <summary>
    /// Added to the name label's default position for non-equipment items in OnClick_ShowEQInfo,
    /// moving it 60 units left while the icon block is hidden.
    /// </summary>
    private Vector3 DIFF_SBI_NAME_LOCALPOS = new Vector3(-60, 0, 0);
    /// <summary>
    /// 次數
    /// </summary>
    private Vector3 DIFF_LBL_TIMES_LOCALPOS = new Vector3(-210.74f, 0, 0);
    
    /// <summary>
    /// Set at the end of Init; FixedUpdate returns at once until then, so the state machine never
    /// runs before the bindings and tweens exist.
    /// </summary>
    private bool isInitFinish = false;              // 初始化
    /// <summary>
    /// Marker kind of the clicked block as mapped in OnClick_Block: 1 or 2 for treasure, 118 for a
    /// bomb, 222 to 225 for an NPC table row. FinishAnim resets it to 0, except on the NPC path.
    /// </summary>
    private byte hitKind = 0;                       // 點擊型態
    /// <summary>
    /// Block chosen in OnClick_Block. GetPos and ShowTreasureMap read its position, so it has to
    /// stay set through the whole round; OnClick_MsgBoxClose and OnClick_GoldT clear it.
    /// </summary>
    private UIButtonDelegate _hitDelegate;          // 點擊物件
    /// <summary>
    /// Shortfall (need minus owned) recorded just before the purchase prompt; NeedCostMoney turns
    /// it into a gold price.
    /// </summary>
    public int _MoneyCost_Food = 0;                 // 需花費的食材
    public int _MoneyCost_Stone = 0;                // 需花費的石頭

    /// <summary>
    /// Costs derived in RefreshReward as a percentage of MaxFood and MaxStone; OnClick_Explore
    /// compares them with the stock and deducts them.
    /// </summary>
    private int _needFood = 0;                      // 需要的食材
    private int _needStone = 0;                     // 需要的石頭
    /// <summary>
    /// Filled by SetReward; the Atk step and ShowTreasureMap read it, and FinishAnim writes it into
    /// SaveData and then clears it. Close also reads its Food and Stone.
    /// </summary>
    private RClinet_Reward _Reward;                 // 探索資料

    /// <summary>
    /// Starts as Normal in Init and changes only in OnClick_ChangeMap.
    /// </summary>
    private MapType mapT;                           // 地圖種類
    /// <summary>
    /// Chooses the description text and the message box layout; OnClick_Block sets it before
    /// RefreshReward rebuilds the box.
    /// </summary>
    private MsgType msgT;                           // 訊息種類
    /// <summary>
    /// Besides driving FixedUpdate, it gates MoveMap, OnClick_Block, OnClick_ChangeMap and
    /// OnClick_GoldT, which act only in WaitHit.
    /// </summary>
    private Status _status;                         // 狀態
    /// <summary>
    /// Step counter and the step at which the current wait ends; both are zeroed on every step
    /// spent in None, so waits restart from zero after the message box or a close.
    /// </summary>
    private int _frameCountNow;
    private int _frameCountToDo;
    /// <summary>
    /// Step after which the Atk state may play its next hit sound.
    /// </summary>
    private int _frameAtkSound;

    /// <summary>
    /// Replaced in Init by the food label's editor colour; both cost labels return to it whenever
    /// the player can afford the cost.
    /// </summary>
    private static Color STATIC_DEFAULT_FOOD_COLOR = Color.white;
    /// <summary>
    /// Cumulative upper bounds for a 1..100 roll in RefreshChest. Init overwrites them from row
    /// 221: N1 25, N3 40 and N4 35 give 25, 65 and 100, so 1-25 is treasure, 26-65 NPC and 66-100
    /// bomb. Being static, they are shared by every instance.
    /// </summary>
    private static int sTreasureRate = 25;
    private static int sNPCRate = 65;
    private static int sBombRate = 100;
    #endregion

    #region Exec
    /// <summary>
    /// The 24 cloned blocks in creation order; each list index equals that block's Tag2, and Tag
    /// holds the kind of marker placed on it, with 0 meaning none.
    /// </summary>
    private List<UIButtonDelegate> blocksDelegList; // 地圖碰撞塊
    /// <summary>
    /// Marker records created by RefreshChest and reused by index across refreshes; null after a
    /// destroying refresh.
    /// </summary>
    private List<ChestStruct> chestList;            // 地圖目的
    /// <summary>
    /// Sprite that pops over the hit block when treasure arrives; replaced by the next one and
    /// destroyed in FinishAnim.
    /// </summary>
    private UISprite treasureMap;                   // 尋寶地圖
    /// <summary>
    /// Light effect on the lucky button, created once when luck reaches 100 and destroyed when it
    /// drops below.
    /// </summary>
    private RenderLight goldTL;                     // 礦石光
    /// <summary>
    /// Breathing tweens built disabled in Init; RefreshTimeLucky enables them when a free map
    /// change or full luck becomes available.
    /// </summary>
    private TweenScale changeMapTS;                 // 換地圖按鈕呼吸
    private TweenScale goldTTS;                     // 礦石按鈕呼吸
    /// <summary>
    /// Flip and tint tweens of the two map panels, started by OnClick_ChangeMap and by the
    /// RotateHalf state.
    /// </summary>
    private TweenRotation map2TR;                   // 地圖旋轉
    private TweenColor map2TC;                      // 地圖顏色
    private TweenRotation map3TR;                   // 地圖旋轉
    private TweenColor map3TC;                      // 地圖顏色
    /// <summary>
    /// When true, FixedUpdate cycles the first marker through RandomList every RandomChangeFrame
    /// steps while a '?' label floats over it.
    /// </summary>
    private bool IsRandomItem; // 顯示碎片與裝備圖片輪替
    /// <summary>
    /// Next RandomList entry to show; wraps to 0 after the last one.
    /// </summary>
    private int RandomIndex;
    private string[] RandomList = {"P223","P118","P224"};
    /// <summary>
    /// RefreshChest rolls UnityEngine.Random.Range(0, 11), whose upper end is excluded, so rolls 0
    /// and 1 out of 0..10 give a 2 in 11 chance on the Normal map.
    /// </summary>
    private int RandomProbability = 2;
    /// <summary>
    /// Steps between image changes: with 4, the picture changes when the step count is 4, 8, 12 and
    /// so on.
    /// </summary>
    private int RandomChangeFrame = 4;
    /// <summary>
    /// Position of the '?' in the marker's local space; SetQMark applies it before moving the label
    /// out of the marker.
    /// </summary>
    private Vector3 RandomMarkPos = new Vector3(0, 0, -10);
    /// <summary>
    /// Awake rebuilds both curves, replacing inspector values. ScaleNormal rises from 0 to 1 at the
    /// midpoint and falls back to 0, so a marker grows and shrinks once per tween.
    /// </summary>
    public AnimationCurve ScaleNormal; // 碎片與裝備地圖，問號設定
    /// <summary>
    /// ScaleQMark reaches 1 at 0.2, holds until 0.8 and returns to 0, so the marker carrying the
    /// '?' stays at full size longer.
    /// </summary>
    public AnimationCurve ScaleQMark;
    /// <summary>
    /// Marker tween whose curve was switched to ScaleQMark; RefreshChest puts ScaleNormal back on
    /// it before choosing again.
    /// </summary>
    private TweenScale LastRandomItem;
    private TweenScale QMarkTween;
    private Transform _QMark;
    /// <summary>
    /// Reading creates, on first use, an outlined '?' label using Lbl_Description's font, with a
    /// scale tween from 0 to 70, and activates it on every read. Assigning null hides it: the
    /// setter reads the property, which may create the label first. Any other value is ignored.
    /// </summary>
    private Transform QMark //取得
    {
        get
        {
            if (_QMark == null)
            {
                _QMark = new GameObject().transform;
                UILabel lbl = _QMark.AddComponent<UILabel>();
                lbl.text = "?";
                lbl.font = Lbl_Description.font;
                lbl.effectStyle = UILabel.Effect.Outline;
                QMarkTween = _QMark.AddComponent<TweenScale>();
                QMarkTween.animationCurve = ScaleQMark;
                QMarkTween.from = Vector3.zero;
                QMarkTween.to = Vector3.one*70;
            }
            _QMark.gameObject.SetActive(true);
            return _QMark;
        }
        set
        {
            if (value == null)
            {
                QMark.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Parents the mark to the target only to place it at RandomMarkPos in the target's space, then
    /// moves it to the target's parent. Unity keeps the world position on reparenting, so the mark
    /// stays in front of the marker but is not scaled by the marker's tween.
    /// </summary>
    private void SetQMark(GameObject tar)
    {
        QMark.parent = tar.transform;
        QMark.localPosition = RandomMarkPos;
        QMark.parent = tar.transform.parent;
    }
    /// <summary>
    /// Slope between two keys, (value_index - value_to) / (time_index - time_to). For ScaleQMark's
    /// keys (0, 0) and (0.2, 1) it gives (0 - 1) / (0 - 0.2) = 5. Keys with equal times divide by
    /// zero and give infinity or NaN rather than an exception.
    /// </summary>
    private static float CalculateLinearTangent(AnimationCurve curve, int index, int toIndex) { 
        var key = curve[index]; 
        return (key.value - curve[toIndex].value) / (curve[index].time - curve[toIndex].time); 
    }
    #endregion

    #region 設定
    /// <summary>
    /// Binding has to come before Init, which dereferences the bound fields. The curves are built
    /// after Init because they are first needed when FixedUpdate places markers, and Init places
    /// none.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        Init();
        ScaleNormal = AnimationCurve.EaseInOut(0,0,1,0);
        ScaleNormal.AddKey(.5f,1);
        ScaleQMark = AnimationCurve.Linear(0,0,1,0);
        ScaleQMark.AddKey(.2f,1);
        ScaleQMark.AddKey(.8f,1);
        ScaleQMark.AddKey(.5f,1);
    }
    
    /// <summary>
    /// Block indices (Tag2) that never receive a marker on the Super map; RefreshChest redraws its
    /// pick until the pick falls outside this list.
    /// </summary>
    private static int[] RARE_IGNORE_I = { 18,19 };
    /// <summary>
    /// Walks every MonoBehaviour under this object, inactive ones included, and assigns fields by
    /// GameObject name. Where one object carries several components (the buttons), a type test
    /// picks the field. The plain cases cast with as, so a later component of another type on the
    /// same object would overwrite the field with null.
    /// </summary>
    private void StartComponentLinks()
    {
        MonoBehaviour[] baseUIs = 
            this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < baseUIs.Length; i++)
        {
            switch (baseUIs[i].gameObject.name)
            {                
                case "Pnl_Window":
                    Pnl_Window = baseUIs[i] as UIPanel; continue;
                case "Pnl_MsgBox":
                    Pnl_MsgBox = baseUIs[i] as UIPanel; continue;
                case "SSprite_M_BG":
                    SSprite_M_BG = baseUIs[i] as UISprite; continue;
                case "Btn_M_Back":
                    if (baseUIs[i] is UIButton)
                    {
                        Btn_M_Back = baseUIs[i] as UIButton;
                    }
                    else if (baseUIs[i] is UIButtonScale)
                    {
                        Btn_M_Back_Scale = baseUIs[i] as UIButtonScale;
                    }
                    else if (baseUIs[i] is UIButtonDelegate)
                    {
                        Btn_M_Back_Delegate = baseUIs[i] as UIButtonDelegate;
                    }
                    continue;
                case "Btn_M_Back_BG":
                    Btn_M_Back_BG = baseUIs[i] as UISprite; continue;
                case "SSprite_M_Line":
                    SSprite_M_Line = baseUIs[i] as UISprite; continue;
                case "Sprite_M_Icon":
                    Sprite_M_Icon = baseUIs[i] as UISprite; continue;
                case "Lbl_M_Description":
                    Lbl_M_Description = baseUIs[i] as UILabel; continue;
                case "Lbl_M_Title":
                    Lbl_M_Title = baseUIs[i] as UILabel; continue;                
                case "Btn_Explore":
                    if (baseUIs[i] is UIButton)
                    {
                        Btn_Explore = baseUIs[i] as UIButton;
                    }
                    else if (baseUIs[i] is UIButtonScale)
                    {
                        Btn_Explore_Scale = baseUIs[i] as UIButtonScale;
                    }
                    else if (baseUIs[i] is UIButtonDelegate)
                    {
                        Btn_Explore_Delegate = baseUIs[i] as UIButtonDelegate;
                    }
                    continue;
                case "Btn_Explore_BG":
                    Btn_Explore_BG = baseUIs[i] as UISprite; continue;
                case "Btn_Explore_Icon":
                    Btn_Explore_Icon = baseUIs[i] as UISprite; continue;
                case "Btn_Explore_Num":
                    Btn_Explore_Num = baseUIs[i] as UILabel; continue;
                case "ExploreBuff":
                    ExploreBuff = baseUIs[i] as UISlider; continue;
                case "Sprite_ExploreBuff_BG":
                    Sprite_ExploreBuff_BG = baseUIs[i] as UISprite; continue;
                case "Lbl_ExploreBuff":
                    Lbl_ExploreBuff = baseUIs[i] as UILabel; continue;
                case "Lbl_Explore_Times":
                    Lbl_Explore_Times = baseUIs[i] as UILabel; continue;
                case "Btn_Explore2":
                    if (baseUIs[i] is UIButton)
                    {
                        Btn_Explore2 = baseUIs[i] as UIButton;
                    }
                    else if (baseUIs[i] is UIButtonScale)
                    {
                        Btn_Explore2_Scale = baseUIs[i] as UIButtonScale;
                    }
                    else if (baseUIs[i] is UIButtonDelegate)
                    {
                        Btn_Explore2_Delegate = baseUIs[i] as UIButtonDelegate;
                    }
                    continue;
                case "Btn_Explore2_BG":
                    Btn_Explore2_BG = baseUIs[i] as UISprite; continue;
                case "Btn_Explore2_Icon":
                    Btn_Explore2_Icon = baseUIs[i] as UISprite; continue;
                case "Btn_Explore2_Num":
                    Btn_Explore2_Num = baseUIs[i] as UILabel; continue;
                case "ExploreBuff2":
                    ExploreBuff2 = baseUIs[i] as UISlider; continue;
                case "Sprite_Explore2Buff_BG":
                    Sprite_Explore2Buff_BG = baseUIs[i] as UISprite; continue;
                case "Lbl_Explore2Buff":
                    Lbl_Explore2Buff = baseUIs[i] as UILabel; continue;
                case "Lbl_Explore2_Times":
                    Lbl_Explore2_Times = baseUIs[i] as UILabel; continue;

                case "Pnl_Map":
                    Pnl_Map = baseUIs[i] as UIPanel; continue;
                case "Grid_Map":
                    Grid_Map = baseUIs[i] as UIGrid; continue;
                case "Delegate_Prefab":
                    Delegate_Prefab = baseUIs[i] as UIButtonDelegate;continue;
                case "SSprite_PanelB3":
                    SSprite_PanelB3 = baseUIs[i] as UISprite; continue;
                case "SSprite_PanelB2":
                    SSprite_PanelB2 = baseUIs[i] as UISprite; continue;

                case "Pnl_Reward":
                    Pnl_Reward = baseUIs[i] as UIPanel; continue;
                case "Lbl_RewardToday":
                    Lbl_RewardToday = baseUIs[i] as UILabel; continue;
                case "Lbl_RewardNum":
                    Lbl_RewardNum = baseUIs[i] as UILabel; continue;
                case "SSprite_RewardIcon":
                    SSprite_RewardIcon = baseUIs[i] as UISprite; continue;
                case "TSprite_Line_T":
                    TSprite_Line_T = baseUIs[i] as UISprite; continue;
                case "TSprite_Line_B":
                    TSprite_Line_B = baseUIs[i] as UISprite; continue;
                case "TSprite_Line_L":
                    TSprite_Line_L = baseUIs[i] as UISprite; continue;
                case "TSprite_Line_R":
                    TSprite_Line_R = baseUIs[i] as UISprite; continue;
                case "Lbl_Description":
                    Lbl_Description = baseUIs[i] as UILabel; continue;

                case "SSprite_BBG":
                    if (baseUIs[i] is UISprite)
                    {
                        SSprite_BBG = baseUIs[i] as UISprite;
                    }
                    else if (baseUIs[i] is UIButtonDelegate)
                    {
                        SSprite_BBG_Delegate =
                            baseUIs[i] as UIButtonDelegate;
                    }
                    continue;
                case "SSprite_PanelB1":
                    SSprite_PanelB1 = baseUIs[i] as UISprite; continue;
                case "Btn_Back":
                    if (baseUIs[i] is UIButton)
                    {
                        Btn_Back = baseUIs[i] as UIButton;
                    }
                    else if (baseUIs[i] is UIButtonScale)
                    {
                        Btn_Back_Scale = baseUIs[i] as UIButtonScale;
                    }
                    else if (baseUIs[i] is UIButtonSound)
                    {
                        Btn_Back_Sound = baseUIs[i] as UIButtonSound;
                    }
                    else if (baseUIs[i] is UIButtonDelegate)
                    {
                        Btn_Back_Delegate = baseUIs[i] as UIButtonDelegate;
                    }
                    continue;
                case "SSprite_BackB":
                    SSprite_BackB = baseUIs[i] as UISlicedSprite; continue;
                case "SSprite_FoodIcon":
                    SSprite_FoodIcon = baseUIs[i] as UISprite; continue;
                case "Lbl_FoodNumber":
                    Lbl_FoodNumber = baseUIs[i] as UILabel; continue;
                case "SSprite_RubyIcon":
                    SSprite_RubyIcon = baseUIs[i] as UISprite; continue;
                case "Lbl_RubyNumber":
                    Lbl_RubyNumber = baseUIs[i] as UILabel; continue;
                case "SSprite_StoneIcon":
                    SSprite_StoneIcon = baseUIs[i] as UISprite; continue;
                case "Lbl_StoneNumber":
                    Lbl_StoneNumber = baseUIs[i] as UILabel; continue;
                case "Lbl_Title":
                    Lbl_Title = baseUIs[i] as UILabel; continue;
                case "SSprite_Title":
                    SSprite_Title = baseUIs[i] as UISprite; continue;
                case "ResChgObj":
                    this.ResChgObj = baseUIs[i] as UIPanel; continue;
                case "Prototype_ResChg":
                    Prototype_ResChg = baseUIs[i] as UIPanelAlpha; continue;
                case "Lbl_ResChgObj":
                    Lbl_ResChgObj = baseUIs[i] as UILabel; continue;
                case "Sprite_ResChgObj":
                    Sprite_ResChgObj = baseUIs[i] as UISprite; continue;

                case "Btn_ChangeMap":
                    if (baseUIs[i] is UIButtonDelegate)
                    {
                        Btn_ChangeMap_Delegate = 
                            baseUIs[i] as UIButtonDelegate;
                    }
                    continue;
                case "Sprite_ChaneMap":
                    Sprite_ChaneMap = baseUIs[i] as UISprite; continue;
                case "SSprite_Free":
                    SSprite_Free = baseUIs[i] as UISprite; continue;
                case "Lbl_Free":
                    Lbl_Free = baseUIs[i] as UILabel; continue;
                case "Lbl_MapName":
                    Lbl_MapName = baseUIs[i] as UILabel; continue;

                case "Btn_GoldT":
                    if (baseUIs[i] is UIButtonDelegate)
                    {
                        Btn_GoldT_Delegate = baseUIs[i] as UIButtonDelegate;
                    }
                    continue;
                case "Sprite_GoldT":
                    Sprite_GoldT = baseUIs[i] as UISprite; continue;
                case "Sprite_GoldTBG":
                    Sprite_GoldTBG = baseUIs[i] as UISprite; continue;
                case "Lbl_GoldT":
                    Lbl_GoldT = baseUIs[i] as UILabel; continue;

                case "Empty_MapTitle":
                    Empty_MapTitle = baseUIs[i] as UIButtonDelegate; continue;
                case "SSprite_MapTitle":
                    SSprite_MapTitle = baseUIs[i] as UISprite; continue;
                case "Lbl_MapTitle":
                    Lbl_MapTitle = baseUIs[i] as UILabel; continue;
                case "Lbl_FreeHint":
                    Lbl_FreeHint = baseUIs[i] as UILabel; continue;
                case "Pnl_Rare":
                    Pnl_Rare = baseUIs[i] as UIPanel; continue;
                case "Sprite_RareBG":
                    Sprite_RareBG = baseUIs[i] as UISprite; continue;
                case "Sprite_RareTitle":
                    Sprite_RareTitle = baseUIs[i] as UISprite; continue;
                case "Lbl_RareTitle":
                    Lbl_RareTitle = baseUIs[i] as UILabel; continue;
                // The A1, A2 and A3 children fill indexes 0, 1 and 2 of each rare array, the order
                // RefreshRare walks them in.
                case "Sprite_A1_EQBG":
                    Sprite_A_EQBG[0] = baseUIs[i] as UISprite; continue;
                case "Sprite_A2_EQBG":
                    Sprite_A_EQBG[1] = baseUIs[i] as UISprite; continue;
                case "Sprite_A3_EQBG":
                    Sprite_A_EQBG[2] = baseUIs[i] as UISprite; continue;


                case "Sprite_A1_EQBGC":
                    Sprite_A_EQBGC[0] = baseUIs[i] as UISprite; continue;
                case "Sprite_A2_EQBGC":
                    Sprite_A_EQBGC[1] = baseUIs[i] as UISprite; continue;
                case "Sprite_A3_EQBGC":
                    Sprite_A_EQBGC[2] = baseUIs[i] as UISprite; continue;

                case "Sprite_A1_EQBGC_F":
                    Sprite_A_EQBGC_F[0] = baseUIs[i] as UISprite; continue;
                case "Sprite_A2_EQBGC_F":
                    Sprite_A_EQBGC_F[1] = baseUIs[i] as UISprite; continue;
                case "Sprite_A3_EQBGC_F":
                    Sprite_A_EQBGC_F[2] = baseUIs[i] as UISprite; continue;

                case "Sprite_A1_Star01":
                    Sprite_A_Star01[0] = baseUIs[i] as UISprite; continue;
                case "Sprite_A2_Star01":
                    Sprite_A_Star01[1] = baseUIs[i] as UISprite; continue;
                case "Sprite_A3_Star01":
                    Sprite_A_Star01[2] = baseUIs[i] as UISprite; continue;
                case "Sprite_A1_Star02":
                    Sprite_A_Star02[0] = baseUIs[i] as UISprite; continue;
                case "Sprite_A2_Star02":
                    Sprite_A_Star02[1] = baseUIs[i] as UISprite; continue;
                case "Sprite_A3_Star02":
                    Sprite_A_Star02[2] = baseUIs[i] as UISprite; continue;
                case "Sprite_A1_Star03":
                    Sprite_A_Star03[0] = baseUIs[i] as UISprite; continue;
                case "Sprite_A2_Star03":
                    Sprite_A_Star03[1] = baseUIs[i] as UISprite; continue;
                case "Sprite_A3_Star03":
                    Sprite_A_Star03[2] = baseUIs[i] as UISprite; continue;
                case "Sprite_A1_Icon":
                    Sprite_A_Icon[0] = baseUIs[i] as UISprite; continue;
                case "Sprite_A2_Icon":
                    Sprite_A_Icon[1] = baseUIs[i] as UISprite; continue;
                case "Sprite_A3_Icon":
                    Sprite_A_Icon[2] = baseUIs[i] as UISprite; continue;
                case "RareAward01":
                    if (baseUIs[i] is UIButtonDelegate)
                    {
                        RareAward[0] = baseUIs[i] as UIButtonDelegate;
                    }
                    continue;
                case "RareAward02":
                    if (baseUIs[i] is UIButtonDelegate)
                    {
                        RareAward[1] = baseUIs[i] as UIButtonDelegate;
                    }
                    continue;
                case "RareAward03":
                    if (baseUIs[i] is UIButtonDelegate)
                    {
                        RareAward[2] = baseUIs[i] as UIButtonDelegate;
                    }
                    continue;

                case "Pnl_EQInfo":
                    Pnl_EQInfo = baseUIs[i] as UIPanel; continue;
                case "Lbl_SBI_Name":
                    Lbl_SBI_Name = baseUIs[i] as UILabel; continue;
                case "Lbl_SBI_Desr":
                    Lbl_SBI_Desr = baseUIs[i] as UILabel; continue;
                case "Lbl_SBI_PlusAT1":
                    Lbl_SBI_PlusAT1 = baseUIs[i] as UILabel; continue;
                case "Lbl_SBI_PlusAT2":
                    Lbl_SBI_PlusAT2 = baseUIs[i] as UILabel; continue;
                case "Sprite_SBI_PlusArrow1":
                    Sprite_SBI_PlusArrow1 = baseUIs[i] as UISprite; continue;
                case "Sprite_SBI_PlusArrow2":
                    Sprite_SBI_PlusArrow2 = baseUIs[i] as UISprite; continue;
                case "Sprite_SBI_PlusAT1":
                    Sprite_SBI_PlusAT1 = baseUIs[i] as UISprite; continue;
                case "Sprite_SBI_PlusAT2":
                    Sprite_SBI_PlusAT2 = baseUIs[i] as UISprite; continue;
                case "Sprite_SBI_PlusAT3":
                    Sprite_SBI_PlusAT3 = baseUIs[i] as UISprite; continue;
                case "Sprite_SBI_PlusAT4":
                    Sprite_SBI_PlusAT4 = baseUIs[i] as UISprite; continue;
                case "Sprite_SBI_Icon":
                    Sprite_SBI_Icon = baseUIs[i] as UISprite; continue;
                case "Sprite_SBI_IconBG":
                    Sprite_SBI_IconBG = baseUIs[i] as UISprite; continue;
                case "Sprite_SBI_IconBGCenter":
                    Sprite_SBI_IconBGCenter = baseUIs[i] as UISprite; continue;
                case "Sprite_SBI_Star1":
                    Sprite_SBI_Star1 = baseUIs[i] as UISprite; continue; 
                case "Sprite_SBI_Star2":
                    Sprite_SBI_Star2 = baseUIs[i] as UISprite; continue; 
                case "Sprite_SBI_Star3":
                    Sprite_SBI_Star3 = baseUIs[i] as UISprite; continue;
                case "Sprite_SBI_BG":
                    Sprite_SBI_BG = baseUIs[i] as UISprite; continue;
                case "Sprite_SBI_BG2":
                    Sprite_SBI_BG2 = baseUIs[i] as UISprite; continue;
                case "SSprite_EQBG":
                    if (baseUIs[i] is UISprite)
                    {
                        SSprite_EQBG = baseUIs[i] as UISprite;
                    }
                    else if (baseUIs[i] is UIButtonDelegate)
                    {
                        SSprite_EQBG_Delegate = baseUIs[i] as UIButtonDelegate;
                    }
                    continue;
                case "Lbl_SBI_EQInfo":
                    Lbl_SBI_EQInfo = baseUIs[i] as UILabel; continue;                
            }
        }            
    }
    /// <summary>
    /// Total block count, 6 * 4 = 24.
    /// </summary>
    private static int MAX_COLLIDER_NUM
    {
        get { return MAX_COLUMN * MAX_ROW; }
    }
    public byte HitKind
    {
        get { return hitKind; }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // Row 221 supplies the band widths, N1 for treasure, N3 for NPC and N4 for bomb; each
        // threshold adds its band to the one before it.
        int treasureRate = (int)Main.TableManager.GetParm(221).N1;
        sTreasureRate = treasureRate;
        sNPCRate = sTreasureRate + (int)Main.TableManager.GetParm(221).N3;
        sBombRate = sNPCRate + (int)Main.TableManager.GetParm(221).N4;
        // Starts with the treasure wording, so InitText's description uses the short format
        // without the mail lines.
        msgT = MsgType.Treasure;

        #region Text
        InitText();
        InitBlockVector();
        // 抓取訊息預設座標
        InitMsgBoxParm();
        // Captured before any refresh can turn the label red, so it holds the editor colour.
        STATIC_DEFAULT_FOOD_COLOR = Btn_Explore_Num.color;
        // 設定地圖顯示
        // 設定深度
        GlobalFunction.SetSprite(SSprite_PanelB3, "PushMap_b");
        GlobalFunction.SetSprite(SSprite_PanelB2, "PushMap_b");
        SSprite_PanelB3.depth = 3;
        SSprite_PanelB2.depth = 2;        
        // Icon
        GlobalFunction.SetSprite(Sprite_M_Icon, "P036");
        GlobalFunction.SetupSprite( Sprite_GoldT, 
            225, GlobalFunction.GetUnitPicName );
        // 同伴信息顯示元件
        Empty_EQInfo = Lbl_SBI_Desr.cachedTransform.parent.gameObject;
        Empty_SBI_Icon = Sprite_SBI_Icon.cachedTransform.parent.gameObject;
        #endregion

        #region Uicomp
        // Button tags are the cost kind, 0 for the first button and 1 for the second;
        // OnClick_Explore reads it to choose the check, the deduction and the request.
        Btn_Explore_Delegate.Tag = 0;  // Hit食物
        Btn_Explore2_Delegate.Tag = 1;  // Hit 石頭
        // Each rare slot keeps an item ID from row 243 in its Tag, which OnClick_ShowEQInfo looks
        // up when that slot is clicked.
        RareAward[0].Tag = (int)Main.TableManager.GetParm(243).N1; 
        RareAward[1].Tag = (int)Main.TableManager.GetParm(243).N2;
        RareAward[2].Tag = (int)Main.TableManager.GetParm(243).N3;
        // 添加離開事件
        Btn_Back_Delegate.OnClick_Event += OnClick_Back;// 關閉探索視窗
        SSprite_BBG_Delegate.OnClick_Event += OnClick_Back;
        Btn_M_Back_Delegate.OnClick_Event += OnClick_MsgBoxClose;// 關閉訊息視窗
        Btn_Explore_Delegate.OnClick_Event += OnClick_Explore;
        Btn_Explore2_Delegate.OnClick_Event += OnClick_Explore;
        Btn_ChangeMap_Delegate.OnClick_Event += OnClick_ChangeMap;
        Btn_GoldT_Delegate.OnClick_Event += OnClick_GoldT;
        for (int i = 0; i < RareAward.Length; i++)
        {
            RareAward[i].OnClick_Event += OnClick_ShowEQInfo;
        }
        // Assigned with = rather than +=, so these replace any handlers already on the background
        // delegate.
        SSprite_EQBG_Delegate.OnClick_Event = OnClick_CloseEQInfo;
        SSprite_EQBG_Delegate.OnPress_Event = OnPress_CloseEQInfo;        
        mapT = MapType.Normal;
        // 隱藏無關物件        
        Pnl_MsgBox.cachedGameObject.SetActive(false);        
        Lbl_FreeHint.cachedGameObject.SetActive(false);        
        ExploreBuff2.gameObject.SetActive(false);                    
        Pnl_EQInfo.cachedGameObject.SetActive(false);
        SSprite_EQBG_Delegate.gameObject.SetActive(false);        

        // Ping-pong between 97% and 103% of the button's current scale over 0.5 s, built disabled
        // so that RefreshTimeLucky decides when it runs.
        goldTTS = GlobalFunction.SetTweenScale(
            Btn_GoldT_Delegate.gameObject, UITweener.Style.PingPong,
            UITweener.Method.EaseOut, 0.5f,
            Btn_GoldT_Delegate.transform.localScale * 0.97f,
            Btn_GoldT_Delegate.transform.localScale * 1.03f );
        goldTTS.enabled = false;
        
        changeMapTS = GlobalFunction.SetTweenScale(
            Btn_ChangeMap_Delegate.gameObject, UITweener.Style.PingPong,
            UITweener.Method.EaseOut, 0.5f,
            Btn_ChangeMap_Delegate.transform.localScale * 0.97f,
            Btn_ChangeMap_Delegate.transform.localScale * 1.03f );
        changeMapTS.enabled = false;

        // Flip tweens start from zero rotation; OnClick_ChangeMap and the RotateHalf state set
        // their ends before enabling them.
        map2TR = GlobalFunction.SetTweenRotation(SSprite_PanelB2.cachedGameObject,
            UITweener.Style.Once, UITweener.Method.Linear,
            CHANGE_MAP_TIME, Vector3.zero, Vector3.zero);
        map2TR.enabled = false;
        map3TR = GlobalFunction.SetTweenRotation(SSprite_PanelB3.cachedGameObject,
            UITweener.Style.Once, UITweener.Method.Linear,
            CHANGE_MAP_TIME, Vector3.zero, Vector3.zero);
        map3TR.enabled = false;
        map2TC = GlobalFunction.SetTweenColor(SSprite_PanelB2.cachedGameObject,
            UITweener.Style.Once, UITweener.Method.Linear, 1.2f,
            Color.white, Color.white);
        // Colour tweens go in group 1, the group OnClick_ChangeMap selects on
        // GlobalFunction.MainTween before its first pair of TweenTargetEvent calls; the rotation
        // tweens keep the default group.
        map2TC.tweenGroup = 1;
        map2TC.enabled = false;
        map3TC = GlobalFunction.SetTweenColor(SSprite_PanelB3.cachedGameObject,
            UITweener.Style.Once, UITweener.Method.Linear, 1.2f,
            Color.white, Color.white);
        map3TC.tweenGroup = 1;
        map3TC.enabled = false;
        #endregion
        
        // Blocks are created after the handlers are wired; the refreshes below rely on the layout
        // defaults captured by InitMsgBoxParm.
        AllocateHitBlocks();
        RefreshRes();
        RefreshReward();
        RefreshTimeLucky();
    
        isInitFinish = true;
    }
    /// <summary>
    /// Entering WaitHit lets MoveMap scroll. Because the step counters were zeroed while the state
    /// was None, the next FixedUpdate step places the first markers.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        Main.UIManager.ClearResChgObjList(55, true);
        _status = Status.WaitHit;
        RefreshReward();
        RefreshRes();
        RefreshRare();
        // When the tutorial is at step 62, step 61's click is marked finished before step 62 runs.
        if (Main.BeginerManager.BeginerCheck(62))
        {
            Main.BeginerManager.UIBeginerClickFinish(61);
            Main.BeginerManager.BeginerDo(62, true);
        }
    }
    /// <summary>
    /// A restart closes without the animation player. Setting None makes FixedUpdate zero its
    /// counters, troop units are destroyed, and a reward still holding food or stone is applied
    /// through FinishAnim before the window goes.
    /// </summary>
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        Btn_Back.isEnabled = true;
        // Restores the tween group that OnClick_ChangeMap switches temporarily, in case a flip was
        // interrupted.
        GlobalFunction.MainTween.tweenGroup = 0;
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }
        _status = Status.None;
        DestroyRCObject();
        if (_Reward.Food > 0 || _Reward.Stone > 0)
        {
            FinishAnim(false);
        }
        Main.UIManager.ClearResChgObjList(55, false);
    }
    /// <summary>
    /// Fixed captions. Each label is null-checked, so a missing child leaves its caption unset
    /// instead of throwing.
    /// </summary>
    private void InitText()
    {
        if (Lbl_Title != null)
        {
            Lbl_Title.text = "探索";
        }

        if (Lbl_Description != null)
        {
            Lbl_Description.text = "點擊進行探索，並找尋傳說中的寶藏...";
        }

        if (Lbl_RewardToday != null)
        {
            Lbl_RewardToday.text = "本日最多可取得:        ";
        }

        if (Lbl_M_Title != null)
        {
            Lbl_M_Title.text = "你發現某些東西";
        }

        if (Lbl_M_Description != null)
        {
            // Initial text counts 0 of row 215 N2; RefreshReward replaces it with the real count.
            Lbl_M_Description.text =
                GetMsgDscption(0, (int)Main.TableManager.GetParm(215).N2);
        }

        if (Lbl_MapTitle != null)
        {
            Lbl_MapTitle.text = "一般地圖";
        }

        if (Lbl_FreeHint != null)
        {
            Lbl_FreeHint.text = "(免費1次)";
        }
        if (Lbl_MapName != null)
        {
            Lbl_MapName.text = "高級地圖";
        }
        if (Lbl_RareTitle != null)
        {
            Lbl_RareTitle.text = "稀有";
        }
        if (Lbl_Explore_Times != null)
        {
            Lbl_Explore_Times.text = "探索1次";
        }
        if (Lbl_Explore2_Times != null)
        {
            Lbl_Explore2_Times.text = "連續10次";
        }
    }
    /// <summary>
    /// Records the untouched layout once. RefreshMsgBoxUI and OnClick_ShowEQInfo always set
    /// positions as default plus offset, so these values must be taken before either runs, or the
    /// offsets would pile up.
    /// </summary>
    private void InitMsgBoxParm()
    {
        if (Pnl_MsgBox != null)
        {
            DEFAULT_MSGBOX_LOCALPOS = Pnl_MsgBox.cachedTransform.localPosition;
        }
        if (Btn_Explore != null)
        {
            DEFAULT_BTN_EXPLORE_LOCALPOS = Btn_Explore.transform.localPosition;
        }
        if (Btn_Explore2 != null)
        {
            DEFAULT_BTN_EXPLORE2_LOCALPOS = Btn_Explore2.transform.localPosition;
        }
        if (SSprite_M_BG != null)
        {
            DEFAULT_MSGBOX_BG_SCALE = SSprite_M_BG.cachedTransform.localScale;
        }
        if (Lbl_M_Description != null)
        {
            DEFAULT_LBL_DSCPTION_SCALE = Lbl_M_Description.cachedTransform.localScale;
        }
        if (Lbl_SBI_Name != null)
        {
            DEFAULT_SBI_NAME_LOCALPOS = Lbl_SBI_Name.cachedTransform.localPosition;
        }
    }      
    /// <summary>
    /// 設定所有地圖方塊大小
    /// </summary>
    private void InitBlockVector()
    {
        // The prefab's BoxCollider size goes into the static BlockScale, which bounds
        // GetLightRandPos; the prefab must carry a BoxCollider.
        BoxCollider col = Delegate_Prefab.gameObject.collider as BoxCollider;
        BlockScale = col.size;
    }
    /// <summary>
    /// 配置所有方塊
    /// </summary>
    private void AllocateHitBlocks()
    {
        // Clones the prefab 24 times under Grid_Map as Blocks_000 to Blocks_023. Each clone starts
        // with Tag 2 and with Tag2 equal to its index; Tag keeps that 2 until the first
        // RefreshChest, whose ClearTag sets every Tag to 0.
        blocksDelegList = new List<UIButtonDelegate>();
        for (int i = 0; i < MAX_COLUMN * MAX_ROW; i++)
        {
            GameObject newCollider =
                UnityEngine.Object.Instantiate(Delegate_Prefab.gameObject) as GameObject;
            newCollider.name = string.Format("Blocks_{0:000}", i);
            Transform trans = newCollider.transform;
            trans.parent = Grid_Map.transform;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            UIButtonDelegate hit = newCollider.GetComponent<UIButtonDelegate>();
            if (hit != null)
            {
                hit.Tag = 2;                
                hit.Tag2 = i;
                hit.OnClick_Event = OnClick_Block;
                blocksDelegList.Add(hit);
            }
        }
        // The template is hidden after cloning so it does not appear on the map as a 25th block;
        // Reposition then lays out the clones.
        Delegate_Prefab.gameObject.SetActive(false);
        Grid_Map.Reposition();
    }
    #endregion

    #region RefreshUI
    /// <summary>
    /// The treasure text shows only the count. The other type appends two mail texts, rows 530 and
    /// 531, with trailing whitespace trimmed. For example, (2, 5) gives the dispatch sentence
    /// ending in "(2/5)".
    /// </summary>
    private string GetMsgDscption(int curStatus, int maxStatus)
    {
        string message;
        if( msgT == MsgType.Treasure )
        {
            message = string.Format("派遣部隊前往此區 ({0}/{1})", curStatus, maxStatus);
        }
        else
        {
            MailData mail = Main.TableManager.GetMailData(530);
            string enemytype = mail.message.TrimEnd();
            mail = Main.TableManager.GetMailData(531);
            string enemy = mail.message.TrimEnd();

            message = string.Format("派遣部隊前往此區 ({0}/{1})\n{2}\n\n{3}",
                curStatus, maxStatus, enemytype, enemy);
        }
        return message;
    }
    /// <summary>
    /// 更新訊息視窗
    /// </summary>
    private void RefreshMsgBoxUI(int nowTimes, int maxTimes)
    {
        // Lays the box out as default plus offset. The NPC layout raises the box by 84, makes the
        // background 240.4 taller, lowers both buttons by 165 and shrinks the text by 3. The
        // treasure layout makes the background 75.4 taller, except on the Super map once the free
        // time has arrived.
        if( msgT == MsgType.Treasure )
        {
            Pnl_MsgBox.cachedTransform.localPosition = DEFAULT_MSGBOX_LOCALPOS;
            SSprite_M_BG.cachedTransform.localScale =
               mapT != MapType.Super
               || !(GlobalFunction.ServerDateTime >=
                       Main.SaveData.Explore_Spec_FreeTime)
               ? DEFAULT_MSGBOX_BG_SCALE + DIFF_MSGBOX_BG_SCALE_GOLD
               : DEFAULT_MSGBOX_BG_SCALE;
            Btn_Explore.transform.localPosition = DEFAULT_BTN_EXPLORE_LOCALPOS;
            Btn_Explore2.transform.localPosition =
                DEFAULT_BTN_EXPLORE2_LOCALPOS;
            Lbl_M_Description.cachedTransform.localScale =
               DEFAULT_LBL_DSCPTION_SCALE;
        }
        else
        {
            Pnl_MsgBox.cachedTransform.localPosition = DEFAULT_MSGBOX_LOCALPOS + DIFF_MSGBOX_LOCALPOS;
            SSprite_M_BG.cachedTransform.localScale = DEFAULT_MSGBOX_BG_SCALE + DIFF_MSGBOX_BG_SCALE;
            Btn_Explore.transform.localPosition = DEFAULT_BTN_EXPLORE_LOCALPOS + DIFF_BTN_EXPLORE_LOCALPOS;
            Btn_Explore2.transform.localPosition = DEFAULT_BTN_EXPLORE2_LOCALPOS + DIFF_BTN_EXPLORE_LOCALPOS;
            Lbl_M_Description.cachedTransform.localScale = DEFAULT_LBL_DSCPTION_SCALE + DIFF_LBL_DSCPTION_SCALE;
        }
        // Count labels sit 210.74 units left of their buttons, so they follow whatever button
        // offset was applied above.
        Lbl_Explore_Times.cachedTransform.localPosition = Btn_Explore.transform.localPosition + DIFF_LBL_TIMES_LOCALPOS;
        Lbl_Explore2_Times.cachedTransform.localPosition = Btn_Explore2.transform.localPosition + DIFF_LBL_TIMES_LOCALPOS;

        // On the Normal map the second button is shown and enabled here; RefreshReward may hide it
        // again in the later phases.
        if (mapT == MapType.Normal)
        {
            GlobalFunction.SetActiveCarefully(Btn_Explore2.gameObject, true);
            GlobalFunction.SetActiveCarefully(Lbl_Explore_Times.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Lbl_Explore2_Times.cachedGameObject, false);
            Btn_Explore2.isEnabled = true;
            Btn_Explore2_Icon.color = Color.white;
            Btn_Explore2_BG.color = Color.white;
        }
        else
        {
            // On the Super map the second button and both count labels are shown only while the
            // free time is still ahead.
            GlobalFunction.SetActiveCarefully(Btn_Explore2.gameObject, (GlobalFunction.ServerDateTime < Main.SaveData.Explore_Spec_FreeTime));
            GlobalFunction.SetActiveCarefully(Lbl_Explore_Times.cachedGameObject, (GlobalFunction.ServerDateTime < Main.SaveData.Explore_Spec_FreeTime));
            GlobalFunction.SetActiveCarefully(Lbl_Explore2_Times.cachedGameObject, (GlobalFunction.ServerDateTime < Main.SaveData.Explore_Spec_FreeTime));
            // The second button is usable only if one more batch of row 245 N1 runs fits under
            // maxTimes: with 3 done, N1 10 and max 20, 13 <= 20 enables it, while 12 done gives 22
            // and greys it out.
            if (nowTimes + (int)Main.TableManager.GetParm(245).N1 <= maxTimes)
            {
                Btn_Explore2_Icon.color = Color.white;
                Btn_Explore2_BG.color = Color.white;
                Btn_Explore2.isEnabled = true;
            }
            else
            {
                Btn_Explore2_Icon.color = Color.gray;
                Btn_Explore2_BG.color = Color.gray;
                Btn_Explore2.isEnabled = false;
            }
        }
    }
    /// <summary>
    /// The Normal map hides the rare panel. Otherwise each of the three item IDs in row 243 fills
    /// one slot: equipment uses the normal frame at 0.647 of its pixel-perfect size, debris the
    /// alternate frame at 0.686, and any other species hides the slot.
    /// </summary>
    public void RefreshRare()
    {
        if (mapT == MapType.Normal)
        {
            GlobalFunction.SetActiveCarefully(Pnl_Rare.cachedGameObject, false);
            return;
        }
        RParm row = Main.TableManager.GetParm(243);
        bool found = false;
        for (int i = 0; i < 3; i++)
        {
            ItemData iData = Main.TableManager.GetItemData( GlobalFunction.Int_To_Ushort(row[i + 1]) );
            switch (iData.Species)
            {    
            case ItemSpecies.Equipment:
                found = true;
                Sprite_A_EQBGC[i].cachedGameObject.SetActive(true);
                Sprite_A_EQBGC_F[i].cachedGameObject.SetActive(false);
                Sprite_A_EQBG[i].type=UISprite.Type.Simple;
                Sprite_A_EQBG[i].MakePixelPerfect();
                Sprite_A_EQBG[i].cachedTransform.localScale = new Vector3( Sprite_A_EQBG[i].cachedTransform.localScale.x * 0.647f, Sprite_A_EQBG[i].cachedTransform.localScale.y * 0.647f, 1f);
                GlobalFunction.SetEqiStarAndBG(iData.ID, Sprite_A_Star01[i], Sprite_A_Star02[i], Sprite_A_Star03[i], Sprite_A_Icon[i], Sprite_A_EQBG[i]);
                break;
            case ItemSpecies.Debris:
                found = true;
                Sprite_A_EQBGC[i].cachedGameObject.SetActive(false);
                Sprite_A_EQBGC_F[i].cachedGameObject.SetActive(true);
                Sprite_A_EQBG[i].type=UISprite.Type.Simple;
                Sprite_A_EQBG[i].MakePixelPerfect();
                Sprite_A_EQBG[i].cachedTransform.localScale = new Vector3( Sprite_A_EQBG[i].cachedTransform.localScale.x * 0.686f, Sprite_A_EQBG[i].cachedTransform.localScale.y * 0.686f, 1f);
                GlobalFunction.SetSprite_and_Value_For_Debris(iData, null, Sprite_A_Icon[i], Sprite_A_EQBG[i], Sprite_A_EQBGC_F[i],null,null);
                break;
            default:
                // Hides the whole slot through the icon's parent object.
                Sprite_A_Icon[i].cachedTransform.parent.gameObject.SetActive(false);
                break;
            }
        }
        // The panel shows only if at least one slot held equipment or debris.
        GlobalFunction.SetActiveCarefully(Pnl_Rare.cachedGameObject, found);
    }
    /// <summary>
    /// 更新金礦
    /// </summary>
    public void RefreshRes()
    {
        // The ruby label shows SaveData.Gold, the currency deducted for paid explores.
        Lbl_RubyNumber.text = Main.SaveData.Gold.ToString();
        Lbl_FoodNumber.text = Main.SaveData.Food.ToString();
        Lbl_StoneNumber.text = Main.SaveData.Stone.ToString();
    }
    public void RefreshReward()
    {
        
        // Daily reward line: the temporary flag whose index is in row 216 N4 holds the count,
        // shown against row 217 N2 beside the icon of item row 217 N1.
        RParm row = Main.TableManager.GetParm(216);
        RDBFlagTmpType outFlagT;
        Main.SaveData.FlagS.GetFlag_Temporary
                     ( Main.SaveData.FlagS.FindFlagT_Idx
                       ( (int)row.N4 ),
                       out outFlagT);
        row = Main.TableManager.GetParm(217);
        ItemData iData =
            Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(row.N1));
        GlobalFunction.SetSprite(SSprite_RewardIcon, iData.IconName);
        Lbl_RewardNum.text = string.Format("{0}/{1}",
            (int)outFlagT.EvntStatus, (int)row.N2);

        // Normal reads row 219, with its flag index in N4; Super reads row 231, with its flag
        // index in N3. The flag's EvntStatus is the counter that OnClick_Block compares with the
        // daily limit.
        RParm row2 = mapT == MapType.Normal
            ? Main.TableManager.GetParm(219)
            : Main.TableManager.GetParm(231);

        RDBFlagTmpType outFlagT2;
        if (mapT == MapType.Normal)
        {
            Main.SaveData.FlagS.GetFlag_Temporary
                    (Main.SaveData.FlagS.FindFlagT_Idx((int)row2.N4),
                        out outFlagT2);
        }
        else
        {
            Main.SaveData.FlagS.GetFlag_Temporary
                    (Main.SaveData.FlagS.FindFlagT_Idx((int)row2.N3),
                        out outFlagT2);
        }
        // Normal counts in two phases split by row 215. Below N1 the text shows the count out of
        // N1; from N1 up to N2 it counts only the second phase, so N1 5, N2 8 and a count of 6
        // show 1/3; at N2 or more it shows 0/0.
        if( mapT == MapType.Normal )
        {
            if( outFlagT2.EvntStatus < Main.TableManager.GetParm(215).N1)
            {
                Lbl_M_Description.text =
                    GetMsgDscption((int)outFlagT2.EvntStatus,
                    (int)Main.TableManager.GetParm(215).N1);
            }
            else if( outFlagT2.EvntStatus >= Main.TableManager.GetParm(215).N1 &&
                     outFlagT2.EvntStatus < Main.TableManager.GetParm(215).N2 )
            {
                Lbl_M_Description.text =
                    GetMsgDscption((int)outFlagT2.EvntStatus - (int)Main.TableManager.GetParm(215).N1,
                    (int)Main.TableManager.GetParm(215).N2 - (int)Main.TableManager.GetParm(215).N1);
            }
            else
            {
                Lbl_M_Description.text = GetMsgDscption(0,0);
            }
        }
        else
        {
            Lbl_M_Description.text =
                GetMsgDscption((int)outFlagT2.EvntStatus,
                    (int)Main.TableManager.GetParm(231).N2);
        }
        // Has to run before the cost section below, which hides Btn_Explore2 in the later Normal
        // phases after RefreshMsgBoxUI has shown it.
        RefreshMsgBoxUI((int)outFlagT2.EvntStatus, (int)row2.N2);

        GlobalFunction.SetSprite(Btn_Explore_Icon, "ICON_008");
        Btn_Explore_Icon.MakePixelPerfect();
        GlobalFunction.SetSprite(Btn_Explore2_Icon, "ICON_009");
        Btn_Explore2_Icon.MakePixelPerfect();
        // Cost percent is the row's N1 plus N2 per explore done, capped at N3. With N1 10, N2 5
        // and three explores it is 25, so MaxFood 1000 costs 250 food; the int cast truncates
        // toward zero.
        int explorePct =
            (int)row2.N1 + (int)(row2.N2 * outFlagT2.EvntStatus);
        if( explorePct > (int)row2.N3 )
        {
            explorePct = (int)row2.N3;
        }
        _needFood = (int)(Main.SaveData.MaxFood * (explorePct / 100.0f));
        _needStone = (int)(Main.SaveData.MaxStone * (explorePct / 100.0f));

        // Event 2 scales only the food cost and rounds up: 250 * 0.8 gives 200, and 251 * 0.8 =
        // 200.8 gives 201.
        ushort discountProgramID;
        bool discountUsed = GlobalFunction.CheckHaveEvent(2, out discountProgramID);
        if (discountUsed)
        {
            _needFood = (int)(System.Math.Ceiling(_needFood * Main.Event_Info[2].Discount[discountProgramID]));
        }
        // A cost of zero or less reads as free. A label turns red when the matching stock is below
        // its cost.
        Btn_Explore_Num.text = _needFood <= 0 ? "免費" : _needFood.ToString();
        Btn_Explore2_Num.text = _needStone <= 0 ? "免費" : _needStone.ToString();
        Btn_Explore_Num.color = _needFood <= Main.SaveData.Food ?
            STATIC_DEFAULT_FOOD_COLOR : Color.red;

        Btn_Explore2_Num.color = _needStone <= Main.SaveData.Stone ?
            STATIC_DEFAULT_FOOD_COLOR : Color.red;

        // In the second Normal phase the first button costs the gold price of sale product 33 and
        // the second button is hidden. From N2 on the icon is blanked, the label asks the player
        // to come back tomorrow, and the second button is hidden.
        if (mapT == MapType.Normal)
        {
            if (outFlagT2.EvntStatus >= Main.TableManager.GetParm(215).N1 &&
                outFlagT2.EvntStatus < Main.TableManager.GetParm(215).N2)
            {
                GlobalFunction.SetSprite(Btn_Explore_Icon, "ICON_016");
                Btn_Explore_Icon.MakePixelPerfect();
                int costGold = (int)Main.TableManager
                    .GetSaleProductData( 33 ).Ruby;
                Btn_Explore_Num.text = costGold.ToString();
                Btn_Explore_Num.color = Main.SaveData.Gold >= costGold ?
                                        STATIC_DEFAULT_FOOD_COLOR : Color.red;
                GlobalFunction.SetActiveCarefully(Btn_Explore2.gameObject, false);                
            }
            else if( outFlagT2.EvntStatus >= Main.TableManager.GetParm(215).N2)
            {
                Btn_Explore_Icon.spriteName = string.Empty;
                Btn_Explore_Icon.atlas = null;
                Btn_Explore_Num.text = "請明天再來挑戰";
                Btn_Explore_Num.color = STATIC_DEFAULT_FOOD_COLOR;
                GlobalFunction.SetActiveCarefully(Btn_Explore2.gameObject, false);
            }
            // The badge shows the discount as a whole percent: a factor of 0.8 gives
            // Math.Round(20.0) = 20 and the text "20%折扣".
            if (discountUsed)
            {
                int discountPP = (int)Math.Round((1.0 -
                    Main.Event_Info[2].Discount[discountProgramID]) * 100.0);
                string discountResult = string.Format("{0}%", discountPP) +
                    "折扣";
                Lbl_ExploreBuff.text = discountResult;
                ExploreBuff.gameObject.SetActive(true);
            }
            else
            {
                ExploreBuff.gameObject.SetActive(false);
            }
        }
        else
        {
            // The Super map prices both buttons in gold while the free time is ahead: sale product
            // 37 for the first and row 245 N2 for the second. Once the free time has arrived, the
            // first button reads free.
            GlobalFunction.SetSprite(Btn_Explore_Icon, "ICON_016");
            Btn_Explore_Icon.MakePixelPerfect();
            GlobalFunction.SetSprite(Btn_Explore2_Icon, "ICON_016");
            Btn_Explore2_Icon.MakePixelPerfect();
            if (GlobalFunction.ServerDateTime <
                Main.SaveData.Explore_Spec_FreeTime)
            {
                Btn_Explore_Num.text =
                    Main.TableManager.GetSaleProductData(37)
                        .Ruby.ToString();
                Btn_Explore_Num.color = Main.SaveData.Gold >= Main.TableManager.GetSaleProductData(37).Ruby  ?
                                        STATIC_DEFAULT_FOOD_COLOR : Color.red;
                Btn_Explore2_Num.text =
                    ((int)Main.TableManager.GetParm(245).N2).ToString();
                Btn_Explore2_Num.color = Main.SaveData.Gold >= Main.TableManager.GetParm(245).N2 ? 
                    STATIC_DEFAULT_FOOD_COLOR : Color.red;
            }
            else
            {
                Btn_Explore_Num.text = "免費";
                Btn_Explore_Num.color = STATIC_DEFAULT_FOOD_COLOR;
            }
            ExploreBuff.gameObject.SetActive(false);
        }
            
    }
    /// <summary>
    /// Runs every frame from Update, so each effect is guarded to start once: the light is created
    /// only while goldTL is null, and a breathing tween is triggered only when it is found
    /// disabled.
    /// </summary>
    public void RefreshTimeLucky()
    {
        // Luck is shown as a percentage; only a value of exactly 100 turns the light and breathing
        // on.
        Lbl_GoldT.text = Main.SaveData.Explore_Lucky + "%";
        if( Main.SaveData.Explore_Lucky == 100 )
        {
            if( goldTL == null )
            {
                goldTL = Main.RenderManager.ShowUILightObjectNot_In_List(96, 0,
                    Btn_GoldT_Delegate.gameObject,
                    Btn_GoldT_Delegate.transform.position,
                    Btn_GoldT_Delegate.transform.position);
            }
            if( goldTTS.enabled == false )
            {
                goldTTS.enabled = true;
                GlobalFunction.TweenTargetEvent(Btn_GoldT_Delegate.gameObject, true);
            }
        }
        else
        {
            if( goldTL != null )
            {
                goldTL.Destroy();
            }
            goldTL = null;
            goldTTS.enabled = false;
        }

        // Before the free time the label counts down and the change-map button stops breathing.
        // Afterwards it shows a yellow OK and breathes, and the free hint appears only while the
        // Super map is active.
        if( GlobalFunction.ServerDateTime < Main.SaveData.Explore_Spec_FreeTime )
        {
            Lbl_Free.text =
                GlobalFunction.DateTimeToTimeGapString2(GlobalFunction.ServerDateTime,
                Main.SaveData.Explore_Spec_FreeTime);
            changeMapTS.enabled = false;
            GlobalFunction.SetActiveCarefully(Lbl_FreeHint.cachedGameObject, false);
        }
        else
        {
            Lbl_Free.text = "[FFFF66]OK[-]";
            if( changeMapTS.enabled == false )
            {
                changeMapTS.enabled = true;
                GlobalFunction.TweenTargetEvent(Btn_ChangeMap_Delegate.gameObject, true);
            }
            GlobalFunction.SetActiveCarefully(Lbl_FreeHint.cachedGameObject, (mapT == MapType.Super));
        }
    }
    /// <summary>
    /// With isDestory, markers are removed: tags cleared, sprites destroyed and the list dropped; a
    /// missing or empty list returns before anything is cleared. Otherwise markers are placed
    /// again: the count is rolled, sprites are reused by index, and each marker gets a free block,
    /// a kind and a pop tween.
    /// </summary>
    private void RefreshChest(bool isDestory)
    {
        if( isDestory )
        {
            if( chestList == null || chestList.Count == 0 )
            {
                return;
            }
            ClearTag();
            for (int i = 0; i < chestList.Count; i++)
            {
                Destroy(chestList[i].sprite.cachedGameObject );
            }
            chestList.Clear();
            chestList = null;
        }
        else
        {
            ClearTag();
            if (chestList == null)
            {
                chestList = new List<ChestStruct>();
            }
            // NGUITools.RandomRange includes both ends, so with N1 4 from one to four markers
            // appear; loop passes past that count are skipped.
            int MAX_ChestNum = NGUITools.RandomRange(1, (int)Main.TableManager.GetParm(216).N1);
            // Working copy of the blocks; each chosen block is removed from it, so no two markers
            // share a block.
            List<UIButtonDelegate> cloneDelegList
                = new List<UIButtonDelegate>(blocksDelegList);
            for (int i = 0;  i < Main.TableManager.GetParm(216).N1; i++)
            {
                ChestStruct chest = new ChestStruct();
                if (i >= MAX_ChestNum)
                {
                    continue;
                }
                //隨機放置寶箱
                int hitIndex = 0;
                bool hitFound = true;
                do 
                {                    
                    // The integer Random.Range excludes its upper end, so the pick is always a
                    // valid index into the shrinking copy. On the Super map the pick is drawn
                    // again while it lands on an index in RARE_IGNORE_I.
                    hitIndex = UnityEngine.Random.Range(0, cloneDelegList.Count);
                    hitFound = true;
                    if( mapT == MapType.Super )
                    {
                        for (int j = 0; j < RARE_IGNORE_I.Length; j++)
                        {
                            if( cloneDelegList[hitIndex].Tag2 == RARE_IGNORE_I[j] )
                            {
                                hitFound = false;
                            }
                        }
                    }
                } while( !hitFound );
                

                // A sprite left at this index by an earlier refresh is reused. Only new sprites
                // get a tween built; reused ones have theirs replayed.
                bool prepareEnable = chestList.Count > i ? false : true;
                if( prepareEnable )
                {
                    chest.sprite = GlobalFunction.Add_Sprite( Grid_Map.gameObject );
                    chest.sprite.type = UISprite.Type.Simple;
                    chestList.Add(chest);
                }
                else
                {
                    chest = chestList[i];
                }
                // A z of -2 puts the marker in front of its block.
                chest.sprite.cachedTransform.localPosition = 
                    cloneDelegList[hitIndex].transform.localPosition +
                    new Vector3(0, 0, -2);
                //隨機種類(尋寶、NPC、炸彈)
                int chestKind = mapT == MapType.Normal ? NGUITools.RandomRange(1, 100) : sTreasureRate;
                // The Normal roll is 1..100 with both ends included. Super uses sTreasureRate
                // itself, which lands in the treasure band whenever it is positive. Super treasure
                // tags its block 1 and Normal treasure tags it 2; a roll above sBombRate matches
                // no band, so the block keeps Tag 0 from ClearTag and OnClick_Block ignores it.
                if( chestKind > 0 && chestKind <= sTreasureRate ) 
                {
                    if( mapT == MapType.Normal )
                    {
                        GlobalFunction.SetupSprite(chest.sprite,
                            223,
                            GlobalFunction.GetUnitPicName, true);
                        cloneDelegList[hitIndex].Tag = 2;
                    }
                    else
                    {
                        GlobalFunction.SetupSprite(chest.sprite,
                            224,
                            GlobalFunction.GetUnitPicName, true);

                        cloneDelegList[hitIndex].Tag = 1;
                    }
                }
                // NPC
                else if( chestKind > sTreasureRate && chestKind <= sNPCRate )
                {   
                    // The NPC's block tag is its own table row, 222 to 225; that row's N1 gives
                    // the picture here, and its N2 gives the mission in ExploreBattle.
                    byte npcIndex = GetRandRPamNPC_Index();
                    RParm npc = Main.TableManager.GetParm(npcIndex);
                    int unitID = (int) npc.N1;
                    string iconNameNPC = GlobalFunction.GetUnitPicName( GlobalFunction.Int_To_Byte(unitID) );
                    GlobalFunction.SetSprite(chest.sprite, iconNameNPC);
                    cloneDelegList[hitIndex].Tag = npcIndex;
                }
                else if( chestKind > sNPCRate && chestKind <= sBombRate )
                {
                    GlobalFunction.SetupSprite( chest.sprite,
                        118,
                        GlobalFunction.GetUnitPicName);
                    cloneDelegList[hitIndex].Tag = 118; // 炸彈
                }
                if( prepareEnable )
                {
                    // Pop tween from 1% to 70% of the sprite's scale over row 216 N2 seconds,
                    // shaped by ScaleNormal so the marker grows and shrinks back.
                    chest.tweenScale =
                    GlobalFunction.SetTweenScale( chest.sprite.cachedGameObject,
                        UITweener.Style.Once,
                        UITweener.Method.Linear,
                        Main.TableManager.GetParm(216).N2,
                        chest.sprite.cachedTransform.localScale * 0.01f,
                        chest.sprite.cachedTransform.localScale * 0.7f );
                    chest.tweenScale.animationCurve = ScaleNormal;
                }
                else
                {
                    GlobalFunction.TweenTargetEvent( chest.sprite.cachedGameObject,
                        true);
                }
                cloneDelegList.RemoveAt(hitIndex);
                // Gives the previous '?' marker its normal curve back before the flag is decided
                // again.
                if (LastRandomItem != null)
                {
                    LastRandomItem.animationCurve = ScaleNormal;
                    LastRandomItem = null;
                }
                // Decided on every loop pass, so the last placed marker's roll sets the flag; the
                // '?' and the image cycling are always on chestList[0].
                IsRandomItem = mapT == MapType.Normal && UnityEngine.Random.Range(0, 11) < RandomProbability;
                if (IsRandomItem)
                {
                    SetQMark(chestList[0].sprite.cachedGameObject );
                    LastRandomItem = chestList[0].tweenScale;
                    LastRandomItem.animationCurve = ScaleQMark;
                    QMarkTween.Reset();
                    QMarkTween.Play(true);
                }
                else
                {
                    QMark = null;
                }
            }
        }
    }
    /// <summary>
    /// Random offset within half the block collider's size in x and y, converted with
    /// WorldLocalPostion_To_CameraLocalPostion; BlockScale must already be set by InitBlockVector.
    /// </summary>
    private Vector3 GetLightRandPos()
    {
        Vector3 randV = Vector3.zero;
        randV.x = UnityEngine.Random.Range(-BlockScale.x / 2, BlockScale.x / 2);
        randV.y = UnityEngine.Random.Range(-BlockScale.y / 2, BlockScale.y / 2);
        randV = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(randV);

        return randV;
    }
    /// <summary>
    /// Picks one of the NPC rows 222-225 from a roll in 1..MAX_NPC_NUM + 1 (max included). Any value outside the
    /// cases falls back to 222.
    /// </summary>
    private byte GetRandRPamNPC_Index()
    {
        int radNum = NGUITools.RandomRange(1, MAX_NPC_NUM + 1);
        switch(radNum)
        {
        case 1:
            return 222;
        case 2:
            return 223;
        case 3:
            return 224;
        case 4:
            return 225;
        default:
            return 222;
        }
    }
    /// <summary>
    /// 清除tag
    /// </summary>
    private void ClearTag()
    {
        // Tag 0 marks a block as empty; OnClick_Block returns without acting on it.
        for (int i = 0; i < blocksDelegList.Count; i++)
        {
            blocksDelegList[i].Tag = 0;
        }
    }
    #endregion
    #region Event
    #region RCV    
    /// <summary>
    /// Static, so every instance shares one flag. WaitHit clears it on every step, so a reply
    /// flagged while the state machine waits for a click is discarded.
    /// </summary>
    private static bool rcvResult = false;          // 封包回傳
    public static void RcvData()
    {
        rcvResult = true;
    }

    /// <summary>
    /// 設定取得獎勵
    /// </summary>
    /// <param name="reward"></param>
    public void SetReward(RNet_StruggleReward reward)
    {
        // Copies the packet into a fresh _Reward and records the current Gold as OldMoney, so
        // FinishAnim can tell whether gold changed. Kinds other than 1, 2 and 118 are stored as 2
        // (an NPC reply of 223 becomes 2), and that kind is stamped on every treasure entry. Kinds
        // outside the seven known values are also logged as data errors.
        _Reward = new RClinet_Reward();
        _Reward.Clear();
        _Reward.Food = (int) reward.Food;
        _Reward.Stone = (int)reward.Stone;
        _Reward.NewMoney = (int) reward.Money;
        _Reward.OldMoney = Main.SaveData.Gold;
        _Reward.CopyTreasure( reward.TreasureS );
        _Reward.kind = (reward.Kind == 1||
                        reward.Kind == 2||
                        reward.Kind == 118)
                        ? reward.Kind : (byte)2;

        if (_Reward.TreasureS != null && _Reward.TreasureS.Length > 0)
        {
            for (int i = 0;i < _Reward.TreasureS.Length;i++ )
            {
                _Reward.TreasureS[i].ChestKind = _Reward.kind;
            }
        }
        if (!(reward.Kind == 1||
              reward.Kind == 2||
              reward.Kind == 118||
              reward.Kind == 222||
              reward.Kind == 223||
              reward.Kind == 224||
              reward.Kind == 225))
        {
            Debug.LogError("Explore ChestKind Data Error");
        }
    }
    #endregion
    #region RCObject
    /// <summary>
    /// One slot per troop unit shown during the walk; DestroyRCObject empties the slots but keeps
    /// the array.
    /// </summary>
    private RenderContral[] RCObjectAry = new RenderContral[MAX_NPC_NUM];
    /// <summary>
    /// Offsets of the three units around the start point: above, left and right.
    /// </summary>
    private static Vector3[] SHOWPOS =
        // 三邊排列
        new Vector3[] {new Vector3(0, 20, 0),
                             new Vector3(-20, 0, 0),
                             new Vector3(20, 0, 0)};
    /// <summary>
    /// Removes the previous units, then spawns MAX_NPC_NUM units of the soldier type in row 217 N4
    /// at pos plus their SHOWPOS offset, tinted blue and bounced from 30% to full scale over 0.5 s.
    /// </summary>
    private void ShowRCObject(Vector3 pos)
    {        
        if (RCObjectAry == null)
        {
            RCObjectAry = new RenderContral[MAX_NPC_NUM];
        }
        else
        {
            DestroyRCObject();
        }
        for (int i = 0; i < RCObjectAry.Length; i++)
        {
            RCObjectAry[i] = new RenderContral
                ( Grid_Map.gameObject );
            byte QuestSoldierID
                = GlobalFunction.Int_To_Byte(Main.TableManager.GetParm(217).N4);
            RCObjectAry[i].Init( QuestSoldierID, 0 );
            RCObjectAry[i].UIUnit.cachedGameObject.name = string.Format("NPC_{0}", i);
            RCObjectAry[i].color = Main.SceneManager.ColorBlue;
            RCObjectAry[i].LocalPosition = pos + SHOWPOS[i];
            GlobalFunction.SetTweenScale(
                RCObjectAry[i].UIUnit.gameObject,
                        UITweener.Style.Once,
                        UITweener.Method.BounceIn,
                        0.5f,
                        RCObjectAry[i].UIUnit.cachedTransform.localScale * 0.3f,
                        RCObjectAry[i].UIUnit.cachedTransform.localScale * 1.0f);
        }
    }
    /// <summary>
    /// Destroys the units that exist and nulls every slot, so later calls, as from Close or
    /// ShowRCObject, find only empty slots.
    /// </summary>
    private void DestroyRCObject()
    {
        for (int i = 0; i < RCObjectAry.Length; i++)
        {
            if (RCObjectAry[i] != null)
            {
                RCObjectAry[i].Destroy();
            }
            RCObjectAry[i] = null;
        }
    }
    /// <summary>
    /// 移動NPC
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="finishPos"></param>
    /// <param name="isSetDir">是否為Set 方向</param>
    private void MoveRCObject(Vector3 startPos, Vector3 finishPos, bool isSetDir = false)
    {
        // One tenth of the path per call; the Move state calls this ten times, so the units end at
        // finishPos plus their SHOWPOS offsets.
        Vector3 v = (finishPos - startPos) / MAP_MOVE_SPEED;
        for (int i = 0; i < RCObjectAry.Length; i++)
        {
            if (isSetDir)
            {
                // The setDir pass only switches the units to the run animation facing from start
                // to finish; it does not move them.
                byte setDir = GlobalFunction.GetFortDir(finishPos, startPos);
                RCObjectAry[i].SetAction((byte)UnitAction.Run, setDir,
                                          (byte)UnitDimType.A1);
            }
            else
            {
                RCObjectAry[i].LocalPosition += v;
            }
        }
    }
    private void GetPos(ref Vector3 startPos, ref Vector3 finishPos)
    {
        // The start is the block before the hit one, or the block after it when the hit index is a
        // multiple of 6: index 7 starts from block 6, index 12 from block 13. The finish is 5
        // units below the hit block's centre, and both points get z -2.
        Vector3 offset = new Vector3(0, 0, -2);
        // 找出方塊在地圖上位置
        // 因為按鈕中心點在中間偏下，座標位置置要改到中上
        startPos = _hitDelegate.Tag2 % 6 != 0 ?
            blocksDelegList[_hitDelegate.Tag2 - 1].transform.localPosition
            : blocksDelegList[_hitDelegate.Tag2 + 1].transform.localPosition;
        startPos += offset;
        finishPos = _hitDelegate.transform.localPosition +
            new Vector3(0, -5, 0);
        finishPos += offset;
    }
    /// <summary>
    /// 顯示探索物件
    /// </summary>
    private void FinishWaitData()
    {
        // Units spawn at the start point and stay there until the ShowEffect wait sends them off.
        Vector3 startPos = Vector3.zero;
        Vector3 finishPos = Vector3.zero;
        GetPos(ref startPos, ref finishPos);
        ShowRCObject(startPos);
    }
    /// <summary>
    /// 移動完成
    /// </summary>
    private void FinishMove()
    {
        // After the walk the units switch to idle, still facing from start to finish, before the
        // Atk state plays hit sounds.
        Vector3 startPos = Vector3.zero;
        Vector3 finishPos = Vector3.zero;
        GetPos(ref startPos, ref finishPos);
        for (int i = 0; i < RCObjectAry.Length; i++)
        {
            byte setDir = GlobalFunction.GetFortDir(finishPos, startPos);
            RCObjectAry[i].SetAction( (byte)UnitAction.Idle, setDir,
                (byte)UnitDimType.A1);
        }
    }
    #endregion
    #region FinishTreasureMap
    /// <summary>
    /// 顯示尋寶地圖
    /// </summary>
    private void ShowTreasureMap()
    {
        // Replaces any earlier map sprite. Reward kind 1 uses picture 224 and any other kind 223,
        // the same pictures RefreshChest uses for Super and Normal treasure; an exception while
        // setting it up is logged and falls back to 223.
        if (treasureMap != null)
        {
            Destroy(treasureMap.cachedGameObject);
        }
        treasureMap = NGUITools.
            AddChild<UISprite>(Grid_Map.gameObject);
        try
        {
            if( _Reward.kind == 1 )
            {
                GlobalFunction.SetupSprite(treasureMap, 224,
                    GlobalFunction.GetUnitPicName);
            }
            else
            {
                GlobalFunction.SetupSprite(treasureMap, 223,
                    GlobalFunction.GetUnitPicName);
            }
            
        }
        catch(Exception ex)
        {
            Debug.LogError( string.Format("[Error] {0}", ex) );
            GlobalFunction.SetupSprite(treasureMap, 223,
                GlobalFunction.GetUnitPicName);
        }
        treasureMap.MakePixelPerfect();
        // A z of -5 keeps it in front of the blocks and of the markers and units at -2.
        treasureMap.cachedTransform.localPosition =
            _hitDelegate.transform.localPosition +
            new Vector3(0, 0, -5);
        GlobalFunction.SetTweenScale(treasureMap.cachedGameObject,
                        UITweener.Style.Once,
                        UITweener.Method.EaseOut,
                        0.2f,
                        treasureMap.cachedTransform.localScale * 0.01f,
                        treasureMap.cachedTransform.localScale * 1.0f);

    }
    /// <summary>
    /// 結束所有動作
    /// </summary>
    private void FinishAnim(bool isNPC = false)
    {
        // hitKind is kept on the NPC path because ExploreBattle reads it right after FinishAnim
        // returns.
        if( !isNPC )
        {
            hitKind = 0;
        }
        Btn_Back.isEnabled = true;
        if (treasureMap != null)
        {
            Destroy(treasureMap.cachedGameObject);
        }
        treasureMap = null;
        // SaveData.Food and Stone end up equal to the reward's values whichever branch runs. Gold
        // takes NewMoney only when NewMoney differs from the gold recorded in SetReward.
        Main.SaveData.Food = _Reward.Food ==
                             Main.SaveData.Food
            ? Main.SaveData.Food
            : _Reward.Food;
        Main.SaveData.Stone = _Reward.Stone ==
                              Main.SaveData.Stone
            ? Main.SaveData.Stone
            : _Reward.Stone;
        Main.SaveData.Gold = _Reward.OldMoney ==
                             _Reward.NewMoney
            ? Main.SaveData.Gold
            : _Reward.NewMoney;
        GlobalFunction.ReFreshMainUI(false);
        _Reward.Clear();
    }
    #endregion
    #region MoveMap
    /// <summary>
    /// 移動地圖
    /// </summary>
    public void MoveMap()
    {
        // Scrolls only while waiting for a click, so the map stands still during rounds and flips.
        if (_status != Status.WaitHit)
        {
            return;
        }
        // 如果要離開，這個指令需要可以中斷
        curMapSpeed = MAP_MOVE_SPEED;
        // Both panels move down by Time.deltaTime * 10 each frame, which makes the speed
        // independent of frame rate.
        SSprite_PanelB3.transform.localPosition = new Vector3(
            SSprite_PanelB3.transform.localPosition.x,
            SSprite_PanelB3.transform.localPosition.y - 
            Time.deltaTime * curMapSpeed,
            SSprite_PanelB3.transform.localPosition.z);
        SSprite_PanelB2.transform.localPosition = new Vector3(
            SSprite_PanelB2.transform.localPosition.x,
            SSprite_PanelB2.transform.localPosition.y -
            Time.deltaTime * curMapSpeed,
            SSprite_PanelB2.transform.localPosition.z);
        // Once B3 passes below 0 it jumps to 588 and B2 to 0, each less this frame's step, so the
        // two backgrounds loop with B3 588 units above B2. For example, B3 at 0.05 with a step of
        // 0.1 reaches -0.05 and both snap.
        if( SSprite_PanelB3.transform.localPosition.y < 0 )
        {
            SSprite_PanelB3.transform.localPosition = new Vector3(
                SSprite_PanelB3.transform.localPosition.x,
                588 - Time.deltaTime * curMapSpeed,
                SSprite_PanelB3.transform.localPosition.z);
            SSprite_PanelB2.transform.localPosition = new Vector3(
                SSprite_PanelB2.transform.localPosition.x,
                0 - Time.deltaTime * curMapSpeed,
                SSprite_PanelB2.transform.localPosition.z);
        }
    }
    #endregion
    #region ExploreBattle
    private void ExploreBattle()
    {
        // hitKind doubles as the table row, and its N2 is the mission index. If the mission is
        // unknown or has ID 0, the method returns with the window still open and no battle
        // started.
        byte enemyIndex =
            GlobalFunction.Int_To_Byte((int)Main.TableManager.GetParm(hitKind).N2);

        Debug.Log( string.Format("explore hitKind:{0}", hitKind));
        if (!Main.MissionManager.MissionIndex.ContainsKey(enemyIndex))
        {
            return;
        }
        MissionData mission = Main.TableManager.GetMissionData(enemyIndex);
        if (mission.ID == 0)
        {
            return;
        }
        // Closing first sets the state to None; the game state and city data are then cleared
        // before the fight view opens.
        OnClick_Back(null, null);
        Main.GameStatus = EGameStatus.None;
        Main.MainSceneManager.ClearMainMode();
        Main.SceneManager.ClearCityData();
        Main.FightDataManager.ViewCity(FightDataManage.Kind.Explore, (object)enemyIndex);
    }
    #endregion
    #region Click
    private void OnClick_Back(object sender, object e)
    {
        // Btn_Back is disabled from a committed explore until FinishAnim, so both the back button
        // and the background click are ignored during a round.
        if (!Btn_Back.isEnabled)
        {
            return;
        }
        _status = Status.None;
        Pnl_MsgBox.cachedGameObject.SetActive(false);
        GlobalFunction.RefreshMenulistNewMail();
        Main.UIManager.CloseGameUI(55);
    }
    /// <summary>
    /// 關閉訊息視窗
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>    
    private void OnClick_MsgBoxClose(object sender, object e)
    {
        // Cancels the pending choice. OnClick_Block has already removed the markers, and the state
        // has been None since, so the counters are zero and returning to WaitHit places new
        // markers on the next step.
        _hitDelegate = null;
        Pnl_MsgBox.cachedGameObject.SetActive(false);
        _status = Status.WaitHit;
    }
    private void OnClick_Block(object sender, object e)
    {
        // Only in WaitHit; a click that gets through sets None further down, so a second block
        // cannot start another round.
        if (_status != Status.WaitHit)
        {
            return;
        }
        // While the tutorial is unfinished, the map is usable only at step 65; once tutorial 49 is
        // passed the check no longer applies.
        if (!Main.SaveData.Beginer.Pass(49)
            && Main.BeginerManager.NowDoStep != 65)
        {
            return;
        }
        // The daily limit is row 215 N2 on Normal, the end of the second phase, and row 231 N2 on
        // Super.
        RParm row = mapT == MapType.Normal
            ? Main.TableManager.GetParm(219)
            : Main.TableManager.GetParm(231);

        RDBFlagTmpType outFlagT;
        int dailyTimes;
        if (mapT == MapType.Normal)
        {
            Main.SaveData.FlagS.GetFlag_Temporary
                    ( Main.SaveData.FlagS.FindFlagT_Idx((int)row.N4),
                        out outFlagT);
            RParm nextRow = Main.TableManager.GetParm(215);
            dailyTimes = (int) nextRow.N2;
        }
        else
        {
            Main.SaveData.FlagS.GetFlag_Temporary
                    (Main.SaveData.FlagS.FindFlagT_Idx((int)row.N3),
                        out outFlagT);
            dailyTimes = (int)Main.TableManager.GetParm(231).N2;
        }

        // At or past the limit the click only shows the come-back-tomorrow message.
        if (outFlagT.EvntStatus >= dailyTimes)
        {
            GlobalFunction.MessageBox("訊息", "請明天再來挑戰");
            return;
        }
        if( mapT == MapType.Normal )
        {
            // A full bag opens window 14 with its general buttons instead of exploring.
            if (Main.SaveData.GeneralBag.IsOverflow)
            {
                Main.UIManager.ShowGameUI(14, true);
                Main.UIManager.UIMessageBox.SetupGeneralBtn();
                return;
            }
            RParm newRow = Main.TableManager.GetParm(215);
            // Row 215 N3 selects which stock is checked, 20005 for food and 20006 for stone. Only
            // an empty stock blocks the click: with MaxFood 1000 and N4 20 the threshold is 200,
            // yet 50 food passes because the second test needs 0 or less. A shortfall is offered
            // for purchase later in OnClick_Explore.
            if (newRow.N3 == 20005)
            {
                int getFood = (int) (Main.SaveData.MaxFood*(newRow.N4/100f));
                if ((Main.SaveData.Food < getFood) && Main.SaveData.Food <= 0)
                {
                    GlobalFunction.MessageBox("訊息", "糧食不足");
                    return;
                }
            }
            else if (newRow.N3 == 20006)
            {
                int getStone = (int)(Main.SaveData.MaxStone*(newRow.N4/100f));
                if ((Main.SaveData.Stone < getStone) &&
                    Main.SaveData.Stone <= 0)
                {
                    GlobalFunction.MessageBox("訊息", "金礦不足，無法進行探索");
                    return;
                }
            }
        }
        // The checks above run even without a sender; only a real block delegate goes further.
        if( sender == null )
        {
            return;
        }
        _hitDelegate = sender as UIButtonDelegate;
        if( _hitDelegate == null )
        {
            return;
        }
        // Tutorial step 65 advances only when a tag-1 block, the Super treasure marker, is chosen.
        if( Main.BeginerManager.BeginerCheck(65))
        {
            if( _hitDelegate.Tag == 1 )
            {

                Main.BeginerManager.UIBeginerClickFinish(65);
                Main.BeginerManager.BeginerDo(66, true);
            }
        }
        #region 取得寶箱種類
        // Only known marker tags pass. Tag 0 or any other value ends the click here, with the
        // state still WaitHit.
        if (_hitDelegate.Tag == 1)
        {
            hitKind = 1;    
        }
        else if (_hitDelegate.Tag == 2)
        {
            hitKind = 2;    
        }
        else if (_hitDelegate.Tag == 118)
        {
            hitKind = 118;
        }
        else if (_hitDelegate.Tag == 222)
        {
            hitKind = 222;
        }
        else if (_hitDelegate.Tag == 223)
        {
            hitKind = 223;
        }
        else if (_hitDelegate.Tag == 224)
        {
            hitKind = 224;
        }
        else if (_hitDelegate.Tag == 225)
        {
            hitKind = 225;
        }
        else
        {
            return;
        }
        if (hitKind == 222 || hitKind == 223 || hitKind == 224 || hitKind == 225)
        {
            msgT = MsgType.Enemy;
        }
        else
        {
            msgT = MsgType.Treasure;
        }
        #endregion        
        // None stops the scroll, marker placement and further clicks. msgT is set before
        // RefreshReward, so the box text and layout match the chosen marker.
        _status = Status.None;
        RefreshChest(true);
        RefreshReward();
        // A bomb skips the message box: a light effect plays on the block and the request is sent
        // at once with cost kind 1.
        if (hitKind != 118) // 118為炸彈
        {
            Pnl_MsgBox.cachedGameObject.SetActive(true);
        }
        else
        {
            Vector3 pos3 = GlobalFunction.
                WorldLocalPostion_To_CameraLocalPostion
                ( new Vector3(0, 0, -10) );
            Main.RenderManager.ShowUILightObjectNot_In_List(76, 1, Grid_Map.gameObject,
                _hitDelegate.transform.position + pos3,
                _hitDelegate.transform.position + pos3);
            _status = Status.WaitData;
            Main.NetManage.SendMsg_003_014(hitKind,1);
        }
    }
    private void OnClick_Explore(object sender, object e)
    {
        if (sender == null)
        {
            return;
        }
        UIButtonDelegate hit = sender as UIButtonDelegate;
        if (hit == null)
        {
            return;
        }
        bool lackFood = false;
        bool lackStone = false;
        // Either button lands here; its tag, 0 or 1, is the cost kind.
        byte Kind = GlobalFunction.Int_To_Byte(hit.Tag);
        RParm row = mapT == MapType.Normal
            ? Main.TableManager.GetParm(219)
            : Main.TableManager.GetParm(231);

        RDBFlagTmpType outFlagT;
        if (mapT == MapType.Normal)
        {
            Main.SaveData.FlagS.GetFlag_Temporary
                    (Main.SaveData.FlagS.FindFlagT_Idx((int)row.N4),
                        out outFlagT);  
        }
        else
        {
            Main.SaveData.FlagS.GetFlag_Temporary
                    (Main.SaveData.FlagS.FindFlagT_Idx((int)row.N3),
                        out outFlagT);   
        }

        #region 花費處理
        // In Normal phase one a shortfall is only flagged here. From N1 on, the click needs enough
        // gold for sale product 33.
        if (mapT == MapType.Normal)
        {
            if( outFlagT.EvntStatus <
                Main.TableManager.GetParm(215).N1)
            {
                if (_needFood > Main.SaveData.Food && Kind == 0)
                {
                    lackFood = true;
                }
                if (_needStone > Main.SaveData.Stone && Kind == 1)
                {
                    lackStone = true;
                }
            }
            else if( outFlagT.EvntStatus >=
                Main.TableManager.GetParm(215).N1 )
            {
                if (Main.SaveData.Gold <
                    Main.TableManager.GetSaleProductData(33).Ruby)
                {
                    GlobalFunction.MessageBox("訊息", "鑽石不足");
                    return;
                }
            }
        }
        else
        {
            // Every Super explore finishes tutorial step 66 and locks the tutorial manager before
            // the gold checks, so this happens even when a check then refuses.
            Main.BeginerManager.BeginerFinish(66);
            Main.BeginerManager.IsLock = true;
            if (Kind == 0 && GlobalFunction.ServerDateTime <
                Main.SaveData.Explore_Spec_FreeTime )
            {
                if (Main.SaveData.Gold <
                        Main.TableManager.GetSaleProductData(37).Ruby)
                {
                    GlobalFunction.MessageBox("訊息", "鑽石不足");
                    return;
                }
            }
            if (Kind == 1 && GlobalFunction.ServerDateTime <
                Main.SaveData.Explore_Spec_FreeTime )
            {
                if (Main.SaveData.Gold < Main.TableManager.GetParm(245).N2)
                {
                    GlobalFunction.MessageBox("訊息", "鑽石不足");
                    return;
                }
            }
        }
        #endregion
        #region 對象處理

        // An NPC marker needs more than 5 troops; otherwise a message offers the troop screen and
        // nothing is spent.
        if (hitKind == 222 || hitKind == 223 || hitKind == 224 || hitKind == 225)
        {
            if (Main.SaveData.TroopS.Quant.TotalQuant <= 5)
            {
                // 提示部隊數量不足
                GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED,
                "請生產訓練更多部隊", Main.MainSceneManager.ShowTroop);
                return;
            }
        }
        else
        {
            // For other markers, the permanent flag in row 218 N4 is set the first time a tag-1
            // marker is explored.
            bool flagResult =
            !Main.SaveData.FlagS.GetFlag_Infinity(
                (ushort)Main.TableManager.GetParm(218).N4);
            if (flagResult)
            {
                if (hitKind == 1)
                {
                    Main.SaveData.FlagS.SetFlag_Infinity(
                        (ushort) Main.TableManager.GetParm(218).N4, true);
                }
            }
        }

        #endregion


        // A Normal shortfall stops here and offers to buy the missing amount: need 250 with 100
        // owned records 150, priced by NeedCostMoney; confirming calls ExploreByMoney_Food.
        if (mapT == MapType.Normal)
        {
            if (lackFood && Kind == 0) // 糧食金額判定
            {
                _MoneyCost_Food = _needFood - Main.SaveData.Food;
                GlobalFunction.MessageBox(UI_MessageBox.BoostKind.ExploreFood,
                                      "訊息",
                                      "糧食不足\n 是否使用鑽石購買糧食?\n",
                                      _MoneyCost_Food.ToString(),
                                      NeedCostMoney(Kind).ToString(),
                                      ExploreByMoney_Food, null);
                return;
            }
        }

        if (mapT == MapType.Normal)
        {
            if (lackStone && Kind == 1) // 金礦金額判定
            {
                _MoneyCost_Stone = _needStone - Main.SaveData.Stone;
                GlobalFunction.MessageBox(UI_MessageBox.BoostKind.ExploreStone,
                                      "訊息",
                                      "金礦不足\n 是否使用鑽石購買金礦?\n",
                                      _MoneyCost_Stone.ToString(),
                                      NeedCostMoney(Kind).ToString(),
                                      ExploreByMoney_Stone, null);
                return;
            }
        }
        // From here the round is committed: back is locked until FinishAnim, and the box closes
        // before anything is spent.
        Btn_Back.isEnabled = false;
        Pnl_MsgBox.cachedGameObject.SetActive(false);
        // Normal phase one spends the chosen stock, phase two spends the gold price of product 33,
        // and at N2 or more nothing is deducted. Super spends gold for the first button only
        // before the free time, and for the second button every time.
        if (mapT == MapType.Normal)
        {
            if (outFlagT.EvntStatus < Main.TableManager.GetParm(215).N1)
            {
                if (Kind == 0)
                {
                    Main.SaveData.Food -= _needFood;
                }
                else if (Kind == 1)
                {
                    Main.SaveData.Stone -= _needStone;
                }
            }
            else if (outFlagT.EvntStatus <
                       Main.TableManager.GetParm(215).N2) // 吃炸彈
            {
                Main.SaveData.Gold -= Main.TableManager.GetSaleProductData(33).Ruby;
            }
        }
        else
        {
            if (Kind == 0 && GlobalFunction.ServerDateTime <
                Main.SaveData.Explore_Spec_FreeTime)
            {
                Main.SaveData.Gold -= Main.TableManager.GetSaleProductData(37).Ruby;
            }
            if (Kind == 1)
            {
                Main.SaveData.Gold -= Main.TableManager.GetParm(245).N2;
            }
        }
            

        RefreshRes();
        // Normal sends hitKind with the cost kind; Super sends only a run count, 1 or row 245 N1.
        if (mapT == MapType.Normal)
        {
            Main.NetManage.SendMsg_003_014(hitKind, Kind);
        }
        else if( Kind == 0 )
        {
            Main.NetManage.SendMsg_003_019(1);
        }
        else if (Kind == 1)
        {
            Main.NetManage.SendMsg_003_019(GlobalFunction.Int_To_Byte((int)Main.TableManager.GetParm(245).N1));
        }
        
        // WaitData holds until RcvData sets the flag.
        _status = Status.WaitData;
    }
    /// <summary>
    /// 查詢探索所需金額以及Gold是否足夠，為預設用
    /// </summary>
    public int NeedCostMoney(byte costType)
    {
        // Prices the shortfall recorded for the given kind: 0 uses _MoneyCost_Food and any other
        // value uses _MoneyCost_Stone.
        return Translate_MetalToMoney((costType == 0)
                                          ? _MoneyCost_Food : _MoneyCost_Stone,
                                      costType);
    }
    public void ExploreByMoney_Stone()
    {
        Explore_By_Money(1);
    }
    public void ExploreByMoney_Food()
    {
        Explore_By_Money(0);
    }
    /// <summary>
    /// 用鑽石快速探索
    /// </summary>
    /// <param name="costType"></param>
    public void Explore_By_Money(byte costType)
    {
        // The price is parsed from the message box's boost label; text that is not an integer logs
        // an error and the purchase stops.
        int moneyNeed;
        bool isDigit =
            Int32.TryParse(Main.UIManager.UIMessageBox.Btn_Boost_Num.text, out moneyNeed);
        if (!isDigit)
        {
            Debug.LogError("Int32.TryParse could not parse to an int.\n");
            return;
        }
        if (Main.SaveData.Gold < moneyNeed)
        {
            // 錢錢不夠
            GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009,
                                      CONSTSTRING.UI_HINT_UPGRADECLICK_006);
            return;
        }
        if (Main.UIManager.UIMessageBox != null)
        {
            Main.UIManager.UIMessageBox.Close();
        }
        Btn_Back.isEnabled = false;
        Pnl_MsgBox.cachedGameObject.SetActive(false);
        // On Normal the shortfall is bought, so the stock is spent down to 0 along with the gold:
        // needing 250 with 100 owned leaves 0 food and costs the quoted gold.
        if (mapT == MapType.Normal)
        {
            if (costType == 0)
            {
                Main.SaveData.Food = 0;
            }
            else if (costType == 1)
            {
                Main.SaveData.Stone = 0;
            }
            Main.SaveData.Gold -= moneyNeed;
        }
        else
        {
            return;
        }
        RefreshRes();
        if (mapT == MapType.Normal)
        {
            Main.NetManage.SendMsg_003_014(hitKind, costType);
        }
        else
        {
            return;
        }
        _status = Status.WaitData;
    }
    /// <summary>
    /// 資源換算鑽石
    /// </summary>
    /// <param name="metalNum">有資源數量</param>
    /// <param name="costType">資源種類</param>
    /// <returns></returns>
    private int Translate_MetalToMoney(int metalNum, byte costType)
    {
        // Prices a shortfall as a percentage of the castle level's cap, rounded up, times the
        // full-refill price, integer-divided by 100, with a floor of 1. maxMetal must be positive
        // for the percentage to be meaningful.
        int returnV;
        SaleResourceData metalData = Main.TableManager.CurrentSaleResourceData;
        LevelData cData =
            Main.TableManager.GetLevelData(Main.SaveData.CastleLv);
        int maxMetal = (costType == 0) ? cData.foodmax : cData.stonemax;
        // Example: 150 missing from a cap of 1000 is 15%, and a full price of 400 gives 400 * 15 /
        // 100 = 60. With 3 missing, 0.3% rounds up to 1 and costs 4.
        float metalPct = ((float)metalNum / (float)maxMetal) * 100;
        int metalFullPrice = (costType == 0)
                                 ? metalData.FoodFull
                                 : metalData.MetalFull;
        returnV = Math.Max(
                      metalFullPrice * Mathf.CeilToInt((float)metalPct) / 100, 1);
        return returnV;
    }
    /// <summary>
    /// 切換地圖
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnClick_ChangeMap(object sender, object e)
    {
        // Only in WaitHit. The flip then runs through RotateHalf and RotateFull, which stop the
        // scroll, marker placement and block clicks until it ends.
        if (_status != Status.WaitHit)
        {
            return;
        }
        if (Main.BeginerManager.BeginerCheck(64))
        {
            // 階段64 取消道具包視窗並等待
            Main.UIManager.CloseGameUI(26);
            Main.BeginerManager.BeginerDo(65, true);
        }
        RefreshChest(true);
        Empty_MapTitle.gameObject.SetActive(false);
        // Colours fade from the current map's tint to the other map's over 1.2 s: going from
        // Normal to Super fades white to SUPERMAP_COLOR.
        map2TC.from = mapT != MapType.Normal ? 
            SUPERMAP_COLOR : Color.white;
        map2TC.to = mapT != MapType.Normal ?
            Color.white : SUPERMAP_COLOR;
        map2TC.enabled = true;
        map3TC.from = mapT != MapType.Normal ?
            SUPERMAP_COLOR : Color.white;
        map3TC.to = mapT != MapType.Normal ?
            Color.white : SUPERMAP_COLOR;
        map3TC.enabled = true;
        if (mapT == MapType.Normal)
        {
            mapT = MapType.Super;
        }
        else if (mapT == MapType.Super)
        {
            mapT = MapType.Normal;
        }
        // Labels swap so the title names the new map and the button names the other one. Leaving
        // Super refreshes the rare panel at once, which hides it; entering Super leaves filling it
        // to RotateFull.
        if( mapT == MapType.Super )
        {
            GlobalFunction.SetSprite(Sprite_ChaneMap, "ICON_070");
            Lbl_MapTitle.text = "高級地圖";
            Lbl_MapName.text = "一般地圖";
        }
        else
        {
            GlobalFunction.SetSprite(Sprite_ChaneMap, "ICON_069");
            Lbl_MapTitle.text = "一般地圖";
            Lbl_MapName.text = "高級地圖";
            RefreshRare();
        }
        // The first half turns both panels from 0 to 180 degrees about y over CHANGE_MAP_TIME;
        // RotateHalf later turns them back.
        map2TR.from = Vector3.zero;
        map2TR.to = new Vector3(0, 180, 0);
        map2TR.enabled = true;
        map3TR.from = Vector3.zero;
        map3TR.to = new Vector3(0, 180, 0);
        map3TR.enabled = true;
        
        // Group 1 triggers the colour tweens and group 0 the rotation tweens; the group is left at
        // 0 afterwards and reset again in Close.
        GlobalFunction.MainTween.tweenGroup = 1;
        GlobalFunction.TweenTargetEvent(SSprite_PanelB2.cachedGameObject, true);
        GlobalFunction.TweenTargetEvent(SSprite_PanelB3.cachedGameObject, true);
        GlobalFunction.MainTween.tweenGroup = 0;
        GlobalFunction.TweenTargetEvent(SSprite_PanelB2.cachedGameObject, true);
        GlobalFunction.TweenTargetEvent(SSprite_PanelB3.cachedGameObject, true);
        // 12 FixedUpdate steps pass before the return half starts.
        _frameCountToDo = _frameCountNow + 12; //fps
        _status = Status.RotateHalf;
    }
    private void OnClick_GoldT(object sender, object e)
    {
        // Usable only at full luck and while waiting for a click; it sends request 003_018 without
        // changing the state.
        if( Main.SaveData.Explore_Lucky < 100)
        {
            return;
        }
        if( _status != Status.WaitHit )
        {
            return;
        }
        _hitDelegate = null;
        Pnl_MsgBox.cachedGameObject.SetActive(false);
        Main.NetManage.SendMsg_003_018();
    }
    private void OnClick_ShowEQInfo(object sender, object e)
    {
        if(sender == null)
        {
            return;
        }
        UIButtonDelegate hit = sender as UIButtonDelegate;
        if (hit == null)
        {
            return;
        }
        // The background catcher is shown along with the panel, so a click or press on it closes
        // both.
        Pnl_EQInfo.cachedGameObject.SetActive(true);
        SSprite_EQBG_Delegate.gameObject.SetActive(true);

        ItemData iData =
            Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(hit.Tag));
        // Equipment shows the icon and stats blocks. Anything else shows the plain text label and
        // moves the name 60 units left.
        GlobalFunction.SetActiveCarefully(Empty_SBI_Icon,
            iData.Species == ItemSpecies.Equipment);
        GlobalFunction.SetActiveCarefully(Empty_EQInfo,
            iData.Species == ItemSpecies.Equipment);
        GlobalFunction.SetActiveCarefully(Lbl_SBI_EQInfo.cachedGameObject,
            iData.Species != ItemSpecies.Equipment);
        Lbl_SBI_Name.cachedTransform.localPosition =
            iData.Species != ItemSpecies.Equipment
            ? DEFAULT_SBI_NAME_LOCALPOS + DIFF_SBI_NAME_LOCALPOS
            : DEFAULT_SBI_NAME_LOCALPOS;
        // 決定顯示方式
        GlobalFunction.SetEqiStarAndBG(iData.ID,
                                       Sprite_SBI_Star1, Sprite_SBI_Star2,
                                       Sprite_SBI_Star3, Sprite_SBI_Icon,
                                       Sprite_SBI_IconBG);
        if (iData.Species == ItemSpecies.Equipment)
        {
            GlobalFunction.SetSprite_and_Value_For_Equipment(iData, Lbl_SBI_Name,
                                                             Sprite_SBI_PlusAT1,
                                                             Sprite_SBI_PlusArrow1,
                                                             Sprite_SBI_PlusAT2,
                                                             Sprite_SBI_PlusAT3,
                                                             Sprite_SBI_PlusArrow2,
                                                             Sprite_SBI_PlusAT4,
                                                             Lbl_SBI_PlusAT1,
                                                             Lbl_SBI_PlusAT2,
                                                             Lbl_SBI_Desr);
        }
        else if (iData.Species == ItemSpecies.Debris)
        {
            GlobalFunction.SetSprite_and_Value_For_Debris(iData, Lbl_SBI_Name, 
                                                          null, null,
                                                          null,
                                                          null, null);
        }
        // Debris also gets its description, trimmed of trailing spaces, in the text label.
        if (iData.Species == ItemSpecies.Debris)
        {
            Lbl_SBI_EQInfo.text = GlobalFunction.TirmTrailingSpace(iData.Description);
        }
    }
    private void OnClick_CloseEQInfo(object sender, object e)
    {
        SSprite_EQBG_Delegate.gameObject.SetActive(false);
        Pnl_EQInfo.cachedGameObject.SetActive(false);
    }
    /// <summary>
    /// A press on the background closes the panel too, not only a click.
    /// </summary>
    private void OnPress_CloseEQInfo(object Sender, object e)
    {
        OnClick_CloseEQInfo(SSprite_EQBG_Delegate, null);
    }
    #endregion
    #endregion
    #region Process
    /// <summary>
    /// 狀態Update
    /// </summary>
    private void Update()
    {
        // Per-frame work only. The round logic lives in FixedUpdate and counts physics steps, so
        // its waits depend on the fixed time step, not on the frame rate.
        MoveMap();              // 地圖往下移動
        RefreshTimeLucky();     // 幸運值UI
    }
    private void FixedUpdate()
    {
        if (!isInitFinish)
        {
            return;
        }
        // 狀態運作
        _frameCountNow++;
        // _frameCountNow grows by one per step before this switch, and every wait below compares
        // against it.
        switch (_status)
        {
            case Status.WaitHit:
                {
                    rcvResult = false;
                    // Every RandomChangeFrame steps the first marker shows the next RandomList
                    // picture. If that throws, for example because chestList is null after a
                    // destroying refresh, break leaves the switch and this step's respawn check is
                    // skipped as well.
                    if (IsRandomItem.Equals(true) && _frameCountNow %RandomChangeFrame == 0)
                    {
                        try
                        {
                            string picname = RandomList[RandomIndex];
                            GlobalFunction.SetSprite(chestList[0].sprite, picname);
                            RandomIndex++;
                            if (RandomIndex == RandomList.Length) RandomIndex = 0;
                        }
                        catch
                        {
                            break;
                        }
                    }
                    // Markers are replaced every row 216 N2 * 20 steps. The cast truncates N2
                    // before the multiplication, so an N2 of 1.5 gives 20 steps.
                    if (_frameCountNow > _frameCountToDo)
                    {
                        RefreshChest(false);
                        _frameCountToDo = _frameCountNow + 
                                          ((int) Main.TableManager.GetParm(216).N2*20);
                    }
                }
                break;
            case Status.WaitData:
                {
                    if (rcvResult)
                    {
                        // A bomb or NPC result needs no walking animation. The NPC case ends in
                        // None when ExploreBattle closes the window, otherwise in WaitHit.
                        if (hitKind == 118) // 炸彈直接扣錢
                        {
                            FinishAnim();
                            RefreshReward();
                            RefreshRes();
                            _status = Status.WaitHit;
                        }else if( hitKind == 222 || hitKind == 223 
                            || hitKind == 224 || hitKind == 225 ){
                            // FinishAnim(true) keeps hitKind so that ExploreBattle can use it as
                            // its table row.
                            FinishAnim(true);
                            _status = Status.WaitHit;
                            ExploreBattle();
                            RefreshReward();
                            RefreshRes();
                        }
                        else
                        {
                            // The units stand for 12 steps before they start walking.
                            _frameCountToDo = _frameCountNow + 12; // FPS
                            FinishWaitData();
                            _status = Status.ShowEffect;
                        }

                    }
                }
                break;
            case Status.ShowEffect:
                {
                    if (_frameCountNow > _frameCountToDo)
                    {
                        // Sets the run animation now; the units move from the next step for ten
                        // steps.
                        Vector3 startPos = Vector3.zero;
                        Vector3 finishPos = Vector3.zero;
                        GetPos(ref startPos, ref finishPos);
                        MoveRCObject(startPos, finishPos, true);
                        _frameCountToDo = _frameCountNow + 10; // FPS
                        _status = Status.Move;
                    }
                }
                break;
            case Status.Move:
                {
                    if (_frameCountNow <= _frameCountToDo)
                    {
                        Vector3 startPos = Vector3.zero;
                        Vector3 finishPos = Vector3.zero;
                        GetPos(ref startPos, ref finishPos);
                        MoveRCObject(startPos, finishPos, false);
                    }
                    else
                    {
                        // Entering at step F allows a sound after F and the next one only after F
                        // + 10, while Atk ends once the count passes F + 10; the sound test fails
                        // on that last step, so one hit sound plays per attack.
                        _frameCountToDo = _frameCountNow + 10;
                        _frameAtkSound = _frameCountNow;
                        FinishMove();
                        _status = Status.Atk;
                    }
                }
                break;
            case Status.Atk:
                {
                    if (_frameCountNow > _frameAtkSound)
                    {
                        byte index = GlobalFunction.Int_To_Byte(Main.TableManager.GetParm(217).N4);
                        Main.SoundManager.PlaySound(Main.TableManager.GetDataInfo(index).HitSound,0.5f);
                        _frameAtkSound = _frameCountNow + 10;
                    }
                    if (_frameCountNow > _frameCountToDo)
                    {
                        DestroyRCObject();
                        // Treasure entries lead to the map sprite, shown for 30 steps before the
                        // reward box opens. No entries count as a failed explore, and the round
                        // ends at once.
                        if (_Reward.TreasureS != null && _Reward.TreasureS.Length > 0)
                        {
                            _frameCountToDo = _frameCountNow + 30;   // 展示地圖在三秒後
                            ShowTreasureMap();
                            _status = Status.ShowChestMap;
                        }
                        else
                        {
                            GlobalFunction.MessageBox("訊息", "探索失敗");
                            FinishAnim();
                            RefreshReward();
                            RefreshRes();
                            _status = Status.WaitHit;
                        }
                    }
                }
                break;
            case Status.ShowChestMap:
                {
                    if (_frameCountNow > _frameCountToDo)
                    {
                        GlobalFunction.MessageBox(_Reward.TreasureS,true, null,
                            MsgBox_TreasureTypes.Explore);
                        _status = Status.ShowTreasure;
                    }
                }
                break;
            case Status.ShowTreasure:
                {
                    // 訊息視窗描述wait
                    if (Main.UIManager.UIMessageBox.IsFinishTreasurePlay)
                    {
                        FinishAnim();
                        RefreshReward();
                        RefreshRes();
                        _status = Status.WaitHit;
                    }
                }
                break;
            case Status.RotateHalf:
                {
                    // Second half: the panels turn from 180 back to 0, and RotateFull then waits
                    // another 12 steps.
                    if (_frameCountNow > _frameCountToDo)
                    {
                        map2TR.from = new Vector3(0, 180, 0);
                        map2TR.to = Vector3.zero;
                        map2TR.enabled = true;
                        map3TR.from = new Vector3(0, 180, 0);
                        map3TR.to = Vector3.zero;
                        map3TR.enabled = true;
                        GlobalFunction.TweenTargetEvent(SSprite_PanelB2.cachedGameObject, true);
                        GlobalFunction.TweenTargetEvent(SSprite_PanelB3.cachedGameObject, true);
                        _frameCountToDo = _frameCountNow + 12; //fps
                        _status = Status.RotateFull;
                    }
                }
                break;
            case Status.RotateFull:
                {
                    if (_frameCountNow > _frameCountToDo)
                    {
                        // The map title comes back and, on Super, the rare panel is filled now
                        // that the flip is done.
                        if (!Empty_MapTitle.gameObject.activeInHierarchy)
                        {
                            Empty_MapTitle.gameObject.SetActive(true);
                        }
                        RefreshRare();
                        _status = Status.WaitHit;
                    }
                }
                break;
            case Status.None:
                {
                    // None keeps all counters at zero, so any later state starts its waits from a
                    // fresh count.
                    _frameCountNow = 0;
                    _frameCountToDo = 0;
                    _frameAtkSound = 0;
                    _status = Status.None;
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// Round order is WaitHit, WaitData, ShowEffect, Move, Atk, ShowChestMap, ShowTreasure and back
    /// to WaitHit. Bomb and NPC rounds return from WaitData, and failed ones from Atk. The map flip
    /// runs RotateHalf then RotateFull.
    /// </summary>
    private enum Status
    {
        None,                                       // 待命
        WaitHit,
        WaitData,
        ShowEffect,
        Move,
        Atk,
        ShowChestMap,
        ShowTreasure,
        RotateHalf,
        RotateFull
    }
    private enum MapType
    {
        Normal,                     // 一般地圖
        Super,                      // 高級地圖
    }
    private enum MsgType
    {
        Treasure,                               // 寶箱
        Enemy,                                  // 敵人
    }
    /// <summary>
    /// Static, so every instance shares the size set by the most recent InitBlockVector.
    /// </summary>
    private static Vector3 BlockScale = Vector3.zero; // 方塊的世界座標
    #region Class
    /// <summary>
    /// 寶箱結構
    /// </summary>
    private class ChestStruct
    {
        /// <summary>
        /// A marker record: its sprite and pop tween, both reused by RefreshChest across refreshes.
        /// </summary>
        public UISprite sprite;                 // 物件
        public TweenScale tweenScale;
        public bool isTween;                    // 是否有tween
        public ChestStruct()
        {
            sprite = null;
            tweenScale = null;
            isTween = false;
        }
        /// <summary>
        /// Clears isTween; the tweener argument is not read.
        /// </summary>
        public void FinishTween(UITweener TweenTarget)
        {
            isTween = false;
        }
    }
    #endregion
}
