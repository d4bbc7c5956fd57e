/*
 * Drives the top-left panel that shows the player's resources, experience, troop capacity, dragon
 * level and upgrade-slot use, plus several promotional buttons. Awake first links the public
 * widget fields by scanning child objects by name, then Init wires the click handlers and resets
 * the hover effects; Init depends on those links being set. Refresh reads Main.SaveData and table
 * data into each widget. It is called from Open, NotifyNowDiamond and the hint click. In building
 * mode it recomputes troop attack and camp capacity from the placed buildings and briefly flashes
 * changed values through hover effects, which coroutines started in Update switch off again.
 * FixedUpdate refreshes the shield and daily-gift widgets about once a second, and Update also
 * drives a scrolling announcement that is rebuilt at most every 60 seconds and played up to three
 * times.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 原本:UISYSTEM
//	Prefab:WorldSystem/UIRoot/UI_Main
//		傳入:null
// 需求:
//	UI:於螢幕最左上角顯示玩家目前的資訊 EX:金幣、人口....等
public class UI_Main : UIBase
{
    /// <summary>
    /// Init places the panel at these coordinates and keeps its current z.
    /// </summary>
    private const float DefaultPosX = 0.0f;
    private const float DefaultPosY = 0.0f;  //EX 顯示位置
    public UIGrid Grid_Open;            // 整個UI_Main上部左上方的最外層元件
    public UILabel Lbl_Open_Money;      // 戰鬥金
    public UIButtonPlayAnimation Lbl_Open_Money_AniPlayer;
    public UISlider PBar_Open_Money;     // 戰鬥金上方的進度條
    public UISlicedSprite SSprite_PBar_Open_Money_BG;      // 進度條的背景
    public UISlicedSprite SSprite_PBar_Open_Money_FG;      // 進度條的前景
    public UISprite Sprite_Open_Money;       // 戰鬥金前的金幣圖示
    public UILabel Lbl_Open_Food;       // 糧食
    public UIButtonPlayAnimation Lbl_Open_Food_AniPlayer;
    public UISlider PBar_Open_Food;      // 糧食上方的進度條 
    public UISlicedSprite SSprite_PBar_Open_Food_BG;       // 進度條的背景
    public UISlicedSprite SSprite_PBar_Open_Food_FG;       // 進度條的前景
    public UISprite Sprite_Open_Food;        // 糧食前的金幣圖示
    public UILabel Lbl_Open_Stone;      // 鋼鐵
    public UIButtonPlayAnimation Lbl_Open_Stone_AniPlayer;
    public UISlider PBar_Open_Stone;     // 鋼鐵上方的進度條
    public UISlicedSprite SSprite_PBar_Open_Stone_BG;      // 進度條的背景
    public UISlicedSprite SSprite_PBar_Open_Stone_FG;      // 進度條的前景
    public UISprite Sprite_Open_Stone;       // 鋼鐵前的金幣圖示
    public UILabel Lbl_Open_TroopAtk;    // 戰力
    public UIButtonPlayAnimation Lbl_Open_TroopAtk_AniPlayer;
    public UIButtonScale Lbl_Open_TroopAtk_Scale;
    public UILabel Lbl_MaxTroopAtk;// 已經戰力最大
    public UISprite Sprite_Open_TroopAtk;    // 戰力前的金幣圖示
    public UIButtonScale Sprite_Open_TroopAtk_Scale;
    public UIButton Btn_TroopAtk;
    public UIButtonDelegate Btn_TroopAtk_Delegate;
    public UILabel Lbl_Open_TroopCamp;   // 人口
    public UIButtonPlayAnimation Lbl_Open_TroopCamp_AniPlayer;
    public UIButtonScale Lbl_Open_TroopCamp_Scale;
    public UIButtonColor Lbl_Open_TroopCamp_Color;
    public UISprite Sprite_Open_TroopCamp;   // 人口前的金幣圖示
    public UIButtonScale Sprite_Open_TroopCamp_Scale;
    public UILabel Lbl_Open_Score;      // 積分
    public UISprite Sprite_Open_Score;       // 積分前的金幣圖示
    public UILabel Lbl_Open_Shield;     // 護罩
    public UISprite Sprite_Open_Shield;      // 護盾前的金幣圖示
    public UILabel Lbl_Open_Dragon;     // 龍珠
    public UIButtonScale Lbl_Open_Dragon_Scale;
    public UISprite Sprite_Open_Dragon;      // 龍珠前的金幣圖示
    public UIButtonScale Sprite_Open_Dragon_Scale;

    public UILabel Lbl_Name;          // 對抗賽中的名字
    public UILabel Lbl_Title;     // 對抗賽中的稱號
    public UILabel Lbl_Exp;
    public UISlider PBar_Exp;
    public UISlicedSprite SSprite_PBar_Exp_BG;
    public UISlicedSprite SSprite_PBar_Exp_FG;

    public UISlicedSprite SSprite_BG_Open;     // UI_Main的背景

    public UILabel Lbl_Open_LVUP;
    public UISprite Sprite_Open_LVUP;

    public UISprite Sprite_BuyBuildS;//--- 買建築圖（成就）
    public UIButton Btn_BuyBuildS;
    public UIButtonDelegate Btn_BuyBuildS_Delegate;

    public UILabel Lbl_ResChgObj;//--- 資源兌換文字
    public UISprite Sprite_ResChgObj;//--- 資源兌換圖

    public UILabel lbl_Rolling_Announcement;//--- 跑馬燈公告
    public TweenPosition Tween_lbl_Rolling_Announcement;//--- 跑馬燈公告
    public UISprite Sprite_Rolling_Announcement;//--- 跑馬燈公告

    public UIButtonDelegate Btn_DailyGift_Delegate;//--- 每日贈禮
    public UISprite Sprite_DailyGift;//--- 每日贈禮
    public UILabel Lbl_DailyGift;//--- 每日贈禮
    public TweenScale Btn_DailyGift_TS;
    public UIButtonDelegate Btn_HintUp_Delegate;
    public UISprite Sprite_HintUp_Dragon;
    public UISprite Sprite_HintUp_Castle;
    public UISprite Sprite_HintUp_IconBG;
    public UISprite Sprite_HintUp_BG;
    public UILabel Lbl_HintUp;
    public TweenScale Btn_HintUp_TS;

    //--- 付費世界最後的大禮
    public UIButtonDelegate Btn_PaidPrize_Delegate;//--- 付費大禮
    public UILabel Lbl_PaidPrize;//--- 付費大禮
    public UISprite Sprite_PaidPrize_icon;//--- 付費大禮
    public UISprite Sprite_PaidPrize_BG;//--- 付費大禮

    /// <summary>
    /// Set when a changed troop-attack, troop-camp or dragon value is written; the matching
    /// coroutine started from Update clears the flag together with the hover effect.
    /// </summary>
    bool bFlashTroopAttack = false;
    bool bFlashTroopCamp = false;
    bool bFlashDragon = false;
    float UpdateTime_FlashTroopCamp = 0.0f;
    float UpdateTime_FlashTroopAtk = 0.0f;
    float UpdateTime_FlashDragon = 0.0f;

    /// <summary>
    /// Camp capacity last computed in building mode; IsTroopCampOnHover compares it with the
    /// current troop count to decide whether the colour hover applies.
    /// </summary>
    int CurMax_TroopCamp = 0;
    /// <summary>
    /// Next Time.time at which FixedUpdate may run its once-per-second refresh.
    /// </summary>
    float UpdateTime = 0.0f;
    /// <summary>
    /// Time.time of the last announcement rebuild or replay; Check_Rolling_Announcement waits until
    /// more than 60 seconds have passed since this value.
    /// </summary>
    float Announcement_Tweentime = 0.0f;
    byte NowRunRollingTimes = 0; // 公告跑馬燈在輪幾次
    /// <summary>
    /// Plays per announcement batch: starting a batch sets NowRunRollingTimes to 1, and
    /// Run_Rolling_byTimes replays until the count reaches 3.
    /// </summary>
    const byte RUNROLLINGTIMES = 3;
    /// <summary>
    /// Number of messages in the current batch; zero stops Run_Rolling_byTimes from replaying.
    /// </summary>
    int RollingMesg_Nums = 0;
    /// <summary>
    /// Light effect at the buy-building button; ShowBuyBuildSLight destroys and recreates it on
    /// every refresh.
    /// </summary>
    RenderLight buildLight;
    /// <summary>
    /// Set once the hint button has been clicked, which keeps the hint button hidden until Open
    /// resets it.
    /// </summary>
    bool isEverShowHint = false;
    /// <summary>
    /// NPC id of the building the hint button points at, 103 or 101, or 0 when no hint is shown.
    /// </summary>
    int nowHintId = 0;
    /// <summary>
    /// Light placed on the hinted building; it is reused across clicks while its particle object
    /// still exists.
    /// </summary>
    RenderLight hintLight = null;
    #region 初始化
    /// <summary>
    /// Offset from the buy-building button at which its light starts; it is converted to
    /// camera-local space before use.
    /// </summary>
    private static readonly Vector3 buildLightDiffPos = new Vector3(-100, 0, -5);
    /// <summary>
    /// Static, so every instance shares it; Init overwrites it with the daily-gift label's outline
    /// colour, so that ShowGift can restore it after switching the outline to red.
    /// </summary>
    private static Color DEFAULT_OUTLINE_COLOR;

    /// <summary>
    /// Fills the widget fields by walking every MonoBehaviour under this object and matching on the
    /// GameObject name. Where one GameObject carries several components, type checks route each
    /// component to its own field. For the Btn_PaidPrize object it also builds the button's
    /// particle effects.
    /// </summary>
    private void StartComponentLinks()
    {
        // The true argument includes inactive children, so widgets hidden in the prefab are still
        // linked.
        MonoBehaviour[] components = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < components.Length; i++)
        {
            MonoBehaviour component = components[i];
            string objName = component.gameObject.name;
            if (objName == null)
                continue;
            // Names must match the prefab hierarchy exactly; a renamed object leaves its field
            // unset, and Init or a Show method would then dereference null.
            switch (objName)
            {
                case "Grid_Open":
                    Grid_Open = component as UIGrid;
                    break;
                case "Lbl_Open_Money":
                    Lbl_Open_Money = component as UILabel;
                    break;
                // The animation player fields are read from objects named Empty_O1 to Empty_O5,
                // not from the label objects they belong to.
                case "Empty_O3":
                    Lbl_Open_Money_AniPlayer = component as UIButtonPlayAnimation;
                    break;
                case "PBar_Open_Money":
                    PBar_Open_Money = component as UISlider;
                    break;
                case "SSprite_PBar_Open_Money_BG":
                    SSprite_PBar_Open_Money_BG = component as UISlicedSprite;
                    break;
                case "SSprite_PBar_Open_Money_FG":
                    SSprite_PBar_Open_Money_FG = component as UISlicedSprite;
                    break;
                case "Sprite_Open_Money":
                    Sprite_Open_Money = component as UISprite;
                    break;
                case "Lbl_Open_Food":
                    Lbl_Open_Food = component as UILabel;
                    break;
                case "Empty_O1":
                    Lbl_Open_Food_AniPlayer = component as UIButtonPlayAnimation;
                    break;
                case "PBar_Open_Food":
                    PBar_Open_Food = component as UISlider;
                    break;
                case "SSprite_PBar_Open_Food_BG":
                    SSprite_PBar_Open_Food_BG = component as UISlicedSprite;
                    break;
                case "SSprite_PBar_Open_Food_FG":
                    SSprite_PBar_Open_Food_FG = component as UISlicedSprite;
                    break;
                case "Sprite_Open_Food":
                    Sprite_Open_Food = component as UISprite;
                    break;
                case "Lbl_Open_Stone":
                    Lbl_Open_Stone = component as UILabel;
                    break;
                case "Empty_O2":
                    Lbl_Open_Stone_AniPlayer = component as UIButtonPlayAnimation;
                    break;
                case "PBar_Open_Stone":
                    PBar_Open_Stone = component as UISlider;
                    break;
                case "SSprite_PBar_Open_Stone_BG":
                    SSprite_PBar_Open_Stone_BG = component as UISlicedSprite;
                    break;
                case "SSprite_PBar_Open_Stone_FG":
                    SSprite_PBar_Open_Stone_FG = component as UISlicedSprite;
                    break;
                case "Sprite_Open_Stone":
                    Sprite_Open_Stone = component as UISprite;
                    break;
                case "Lbl_Open_TroopAtk":
                    if (component is UILabel)
                        Lbl_Open_TroopAtk = component as UILabel;
                    else if (component is UIButtonScale)
                        Lbl_Open_TroopAtk_Scale = component as UIButtonScale;
                    break;
                case "Lbl_MaxTroopAtk":
                    if (component is UILabel)
                        Lbl_MaxTroopAtk = component as UILabel;
                    break;
                case "Empty_O4":
                    Lbl_Open_TroopAtk_AniPlayer = component as UIButtonPlayAnimation;
                    break;
                case "Sprite_Open_TroopAtk":
                    if (component is UISprite)
                        Sprite_Open_TroopAtk = component as UISprite;
                    else if (component is UIButtonScale)
                        Sprite_Open_TroopAtk_Scale = component as UIButtonScale;
                    break;
                case "Btn_TroopAtk":
                    if (component is UIButton)
                        Btn_TroopAtk = component as UIButton;
                    else if (component is UIButtonDelegate)
                        Btn_TroopAtk_Delegate = component as UIButtonDelegate;
                    break;
                case "Lbl_Open_TroopCamp":
                    if (component is UILabel)
                        Lbl_Open_TroopCamp = component as UILabel;
                    else if (component is UIButtonScale)
                        Lbl_Open_TroopCamp_Scale = component as UIButtonScale;
                    else if (component is UIButtonColor)
                        Lbl_Open_TroopCamp_Color = component as UIButtonColor;
                    break;
                case "Empty_O5":
                    Lbl_Open_TroopCamp_AniPlayer = component as UIButtonPlayAnimation;
                    break;
                case "Sprite_Open_TroopCamp":
                    if (component is UISprite)
                        Sprite_Open_TroopCamp = component as UISprite;
                    else if (component is UIButtonScale)
                        Sprite_Open_TroopCamp_Scale = component as UIButtonScale;
                    break;
                case "Lbl_Open_Score":
                    Lbl_Open_Score = component as UILabel;
                    break;
                case "Sprite_Open_Score":
                    Sprite_Open_Score = component as UISprite;
                    break;
                case "Lbl_Open_Shield":
                    Lbl_Open_Shield = component as UILabel;
                    break;
                case "Sprite_Open_Shield":
                    Sprite_Open_Shield = component as UISprite;
                    break;
                case "Lbl_Open_Dragon":
                    if (component is UILabel)
                        Lbl_Open_Dragon = component as UILabel;
                    else if (component is UIButtonScale)
                        Lbl_Open_Dragon_Scale = component as UIButtonScale;
                    break;
                case "Sprite_Open_Dragon":
                    if (component is UISprite)
                        Sprite_Open_Dragon = component as UISprite;
                    else if (component is UIButtonScale)
                        Sprite_Open_Dragon_Scale = component as UIButtonScale;
                    break;
                case "Lbl_Name":
                    Lbl_Name = component as UILabel;
                    break;
                case "Lbl_Title":
                    Lbl_Title = component as UILabel;
                    break;
                case "Lbl_Exp":
                    Lbl_Exp = component as UILabel;
                    break;
                case "PBar_Exp":
                    PBar_Exp = component as UISlider;
                    break;
                case "SSprite_PBar_Exp_BG":
                    SSprite_PBar_Exp_BG = component as UISlicedSprite;
                    break;
                case "SSprite_PBar_Exp_FG":
                    SSprite_PBar_Exp_FG = component as UISlicedSprite;
                    break;
                case "SSprite_BG_Open":
                    SSprite_BG_Open = component as UISlicedSprite;
                    break;
                case "Lbl_Open_LVUP":
                    Lbl_Open_LVUP = component as UILabel;
                    break;
                case "Sprite_Open_LVUP":
                    Sprite_Open_LVUP = component as UISprite;
                    break;
                case "Sprite_BuyBuildS":
                    Sprite_BuyBuildS = component as UISprite;
                    break;
                case "Btn_BuyBuildS":
                    if (component is UIButton)
                        Btn_BuyBuildS = component as UIButton;
                    else if (component is UIButtonDelegate)
                        Btn_BuyBuildS_Delegate = component as UIButtonDelegate;
                    break;
                case "Lbl_ResChgObj":
                    Lbl_ResChgObj = component as UILabel;
                    break;
                case "Sprite_ResChgObj":
                    Sprite_ResChgObj = component as UISprite;
                    break;
                case "lbl_Rolling_Announcement":
                    if (component is UILabel)
                        lbl_Rolling_Announcement = component as UILabel;
                    else if (component is TweenPosition)
                        Tween_lbl_Rolling_Announcement = component as TweenPosition;
                    break;
                case "Btn_DailyGift":
                    if (component is UIButtonDelegate)
                        Btn_DailyGift_Delegate = component as UIButtonDelegate;
                    else if (component is TweenScale)
                        Btn_DailyGift_TS = component as TweenScale;
                    break;
                case "Lbl_DailyGift":
                    Lbl_DailyGift = component as UILabel;
                    break;
                case "Sprite_DailyGift":
                    Sprite_DailyGift = component as UISprite;
                    break;
                case "Btn_HintUp":
                    if (component is UIButtonDelegate)
                        Btn_HintUp_Delegate = component as UIButtonDelegate;
                    else if (component is TweenScale)
                        Btn_HintUp_TS = component as TweenScale;
                    break;
                case "Sprite_HintUp_Dragon":
                    Sprite_HintUp_Dragon = component as UISprite;
                    break;
                case "Sprite_HintUp_Castle":
                    Sprite_HintUp_Castle = component as UISprite;
                    break;
                case "Sprite_HintUp_BG":
                    Sprite_HintUp_BG = component as UISprite;
                    break;
                case "Sprite_HintUp_IconBG":
                    Sprite_HintUp_IconBG = component as UISprite;
                    break;
                case "Lbl_HintUp":
                    Lbl_HintUp = component as UILabel;
                    break;
                case "Sprite_Rolling_Announcement":
                    Sprite_Rolling_Announcement = component as UISprite;
                    break;
                case "Btn_PaidPrize":
                    if (component is UIButtonDelegate)
                    {
                        Btn_PaidPrize_Delegate = component as UIButtonDelegate;
                        // Two particles from the particle manager are attached under the
                        // paid-prize button, centred at its origin with unit scale.
                        GameObject temp = Main.ParticleManager.GetParticle("L086");
                        GameObject temp2 = Main.ParticleManager.GetParticle("L087");
                        // The second particle and each of its particle-system children take the
                        // button's layer, so they sit on the same layer as the button.
                        temp2.layer = Btn_PaidPrize_Delegate.gameObject.layer;
                        GameObject[] children = Extension.GetParticalSystemChildren(temp2);
                        for (int j = 0; j < children.Length; j++)
                        {
                            children[j].layer = Btn_PaidPrize_Delegate.gameObject.layer;
                        }
                        temp.transform.parent = Btn_PaidPrize_Delegate.transform;
                        temp2.transform.parent = Btn_PaidPrize_Delegate.transform;
                        temp.transform.localPosition = Vector3.zero;
                        temp2.transform.localPosition = Vector3.zero;
                        temp.transform.localScale = Vector3.one;
                        temp2.transform.localScale = Vector3.one;
                    }
                    break;
                case "Lbl_PaidPrize":
                    Lbl_PaidPrize = component as UILabel;
                    break;
                case "Sprite_PaidPrize_icon":
                    Sprite_PaidPrize_icon = component as UISprite;
                    break;
                case "Sprite_PaidPrize_BG":
                    Sprite_PaidPrize_BG = component as UISprite;
                    break;
            }
        }
    }

    /// <summary>
    /// Init dereferences the linked fields, so StartComponentLinks must run first. The money sprite
    /// then gets a click listener, and the announcement label starts empty, so nothing scrolls
    /// until Check_Rolling_Announcement fills it.
    /// </summary>
    public void Awake()
    {

        StartComponentLinks();
        Init();
        //--- 金錢點擊事件
        UIEventListener.Get(Sprite_Open_Money.gameObject, int.MaxValue, int.MaxValue).onClick = OnClick_Money;

        lbl_Rolling_Announcement.text = string.Empty;
        
        
    }

    /// <summary>
    /// Does nothing until the tutorial is finished, or while the game is in Build status; otherwise
    /// it opens the online store and moves it to the diamond section.
    /// </summary>
    private void OnClick_Money(GameObject obj)
    {
        if (Main.BeginerManager.IsFinishBeginer() == false)
            return;
        if (Main.GameStatus != EGameStatus.Build)
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_ONLINESTORE, true, false);
            Main.UIManager.UIOnlineStore.MoveToDiamondZone_After_Animetion();
        }
    }

    /// <summary>
    /// Applies or removes the hover scale on the camp label and icon. The colour hover applies only
    /// while CurMax_TroopCamp is below the current troop count: capacity 40 with 45 troops colours
    /// the label, while 40 with 30 troops does not.
    /// </summary>
    void IsTroopCampOnHover(bool bOnHover)
    {
        Lbl_Open_TroopCamp_Scale.OnHover(bOnHover);
        Sprite_Open_TroopCamp_Scale.OnHover(bOnHover);

        if (CurMax_TroopCamp >= Main.SaveData.TroopS.Quant.TotalQuant)
            return;

        Lbl_Open_TroopCamp_Color.OnHover(bOnHover);
    }

    /// <summary>
    /// Scale hover on the troop-attack label and icon; IsDragonOnHover below follows the same
    /// on/off pattern for the dragon value.
    /// </summary>
    void IsTroopAtkOnHover(bool bOnHover)
    {
        Lbl_Open_TroopAtk_Scale.OnHover(bOnHover);
        Sprite_Open_TroopAtk_Scale.OnHover(bOnHover);
    }

    void IsDragonOnHover(bool bOnHover)
    {
        Lbl_Open_Dragon_Scale.OnHover(bOnHover);
        Sprite_Open_Dragon_Scale.OnHover(bOnHover);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        //初始龍
        GlobalFunction.SetupSprite(Sprite_HintUp_Dragon, 71, GlobalFunction.GetUnitPicName);
        GlobalFunction.SetupSprite(Sprite_HintUp_Castle, 101, GlobalFunction.GetUnitPicName);
        GlobalFunction.SetupSprite(Sprite_PaidPrize_icon, 18, GlobalFunction.GetUnitPicName);
        //--- 前置作業 ※所有的點擊事件都必須先進行這個步驟!
        Btn_BuyBuildS_Delegate.OnClick_Event += OnClick_BuyBuildS;
        // Handlers are added with +=, so each extra call to this public Init adds another
        // subscription to the same button.
        Btn_TroopAtk_Delegate.OnClick_Event += OnClick_TroopAtk;
        Btn_DailyGift_Delegate.OnClick_Event += OnClick_GetDailyGift;
        Btn_HintUp_Delegate.OnClick_Event += OnClick_HintUp;
        Btn_PaidPrize_Delegate.OnClick_Event += OnClick_PaidPrize;
        // Read here in Awake, before any ShowGift call can set the outline to red.
        DEFAULT_OUTLINE_COLOR = Lbl_DailyGift.effectColor;
        Sprite_Open_TroopAtk.MakePixelPerfect();

        transform.localPosition = new Vector3(DefaultPosX, DefaultPosY, transform.localPosition.z);
        // All hover effects start off, so values flash only after a later change.
        IsTroopCampOnHover(false);
        IsTroopAtkOnHover(false);
        IsDragonOnHover(false);
    }
    #endregion
    #region 定期更新
    /// <summary>
    /// Throttled by UpdateTime to about one refresh per second of Time.time. If it runs at 10.3 s,
    /// it sets the next time to 11.3 s, and calls before that return at once.
    /// </summary>
    public void FixedUpdate()
    {
        if (UpdateTime > Time.time)
        {
            return;//但如果Time沒有到指定的時間就不更新  
        }
        UpdateTime = Time.time + 1.0f;//有更新後的下一輪更新時間
        ShowShield();
        ShowGift();
    }
    #endregion



    //------ OnClick



    void OnClick_BuyBuildS(object sender, object e)
    {
        // Each check returns silently: no product (ID 0), a product outside its sale window, or an
        // unfinished tutorial. Otherwise a confirmation box is shown with BuyBuildS as its
        // callback.
        SaleProductData data = GlobalFunction.GetCanBuildSData();  //取的目前可以購買的item
        if (data.ID == 0)
            return;
        // 確認是否在販賣區間內
        if (GlobalFunction.IsProductBuyable(data.StartTime, data.EndTime) == false)
            return;
        // 確認是否玩完結束
        if (Main.BeginerManager.IsFinishBeginer() == false)
            return;
        // 跳出確認購買M訊息盒
        GlobalFunction.MessageBox(data.ID, CONSTSTRING.UI_MAIN_BUY_BUILDS_TITLE, BuyBuildS);    
    }
    /// <summary>
    /// Its only effect is to complete tutorial step 36 when that step is the current check; other
    /// clicks change nothing here.
    /// </summary>
    void OnClick_TroopAtk(object sender, object e)
    {
        if (sender == null)
            return;
        UIButtonDelegate button = sender as UIButtonDelegate;
        if (button == null)
            return;
        //---Beginer
        if (Main.BeginerManager.BeginerCheck(36))
        {
            Main.BeginerManager.BeginerFinish(36);
            Main.BeginerManager.UIBeginerClickCheck();
        }
    }
    /// <summary>
    /// Uses the same gates as ShowGift. Nothing is sent once the flag's event count reaches
    /// parameter N2, or while server time is still before DailyGiftTime.
    /// </summary>
    void OnClick_GetDailyGift(object sender, object e)
    {
        if (sender == null)
            return;
        UIButtonDelegate button = sender as UIButtonDelegate;
        if (button == null)
            return;
        RDBFlagTmpType DBFlag;
        // GetFlag_Temporary fills DBFlag for the daily-gift flag; its EvntStatus is the count
        // compared with the table limit.
        Main.SaveData.FlagS.GetFlag_Temporary(Main.SaveData.FlagS.FindFlagT_Idx((int)DailygiftFlag.idx), out DBFlag, false);
        if (DBFlag.EvntStatus >= Main.TableManager.GetParm((int)DailygiftFlag.Parm).N2)
            return;
        if (GlobalFunction.ServerDateTime < Main.SaveData.DailyGiftTime)
            return;
        // The claim goes to the server; this method changes no local state.
        Main.NetManage.SendMsg_004_009();
    }

    /// <summary>
    /// Nothing happens without a current hint (nowHintId 0) or when the hinted building is not
    /// found in the scene.
    /// </summary>
    void OnClick_HintUp(object sender, object e)
    {
        if (nowHintId == 0)
            return;
        BuildEditUnit tempBuild = Main.SceneManager.GetBuildEditUnitByNpcID(nowHintId, true);
        if (tempBuild == null)
            return;
        // The camera focuses on the building's block before the upgrade panel opens over it.
        GlobalFunction.FocusOnBlock(tempBuild.MapPosition);
        Main.MainSceneManager.HintBuildingManual(nowHintId);
        Vector3 buildPosition = GlobalFunction.GetBuildViewPosition(tempBuild.MapPosition.X, tempBuild.MapPosition.Y, tempBuild.TableData.BuildSize);
        // A light whose particle object has been destroyed is dropped, so the next check creates a
        // fresh one; a live light is reused rather than stacked.
        if (hintLight != null && hintLight.ParticleObj == null)
        {
            hintLight = null;
        }
        if (hintLight == null)
        {
            hintLight = Main.RenderManager.ShowLightObject(62, 1, buildPosition, buildPosition, 0); //帶一下目標
        }
        // Opens the upgrade detail panel for the hinted building's unit id.
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_LVUP_DETAIL,true,false);
        Main.UIManager.UILvupDetail.SetBuildLvUp(tempBuild.UnitID);
        // Marks the hint as used and refreshes in building mode, so ShowHintUp now hides the
        // button until the panel is opened again.
        isEverShowHint = true;
        Refresh(true);
    }

    void OnClick_PaidPrize(object sender, object e)
    {
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_PaidGift, true, false);
    }
    #region 購買建築事件
    /// <summary>
    /// Re-reads the product instead of reusing the one from the click, and stops with a message if
    /// Gold is below its Ruby price.
    /// </summary>
    void BuyBuildS()
    {
        SaleProductData data = GlobalFunction.GetCanBuildSData();  //取的目前可以購買的item
        if (Main.SaveData.Gold < data.Ruby)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006, null);
            return;
        }
        // UIOnlineStore is written to on the next line; when it is null, the store is shown and
        // closed first.
        if (Main.UIManager.UIOnlineStore == null)
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_ONLINESTORE, true, false);
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_ONLINESTORE);
        }
        Main.UIManager.UIOnlineStore.CurSelectProduct.ID = data.ID;
        // Sends the purchase request for one unit at the product's Ruby price.
        Main.NetManage.SendMsg_012_001(data.ID, 1, data.Ruby);                           // API-12-001
    }

    #endregion

    #region 買建築表演燈光
    /// <summary>
    /// Rebuilds the buy-building light and icon on each call. Any old light is destroyed and the
    /// icon hidden; both come back only after the tutorial is finished and a product with a
    /// non-zero ID is inside its sale window.
    /// </summary>
    void ShowBuyBuildSLight()
    {
        if (buildLight != null)
        {
            buildLight.Destroy();
            buildLight = null;
        }
        Sprite_BuyBuildS.cachedGameObject.SetActive(false);
        if (Main.BeginerManager.IsFinishBeginer() == false)
            return;
        SaleProductData data = GlobalFunction.GetCanBuildSData();  //取的目前可以購買的item
        Vector3 lightDiffPos = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(buildLightDiffPos);
        if (data.ID != 0 && GlobalFunction.IsProductBuyable(data.StartTime, data.EndTime))
        {
            Sprite_BuyBuildS.cachedGameObject.SetActive(true);
            // The light runs from the button position plus the camera-local offset to the button
            // position.
            buildLight = Main.RenderManager.ShowUILightObject(80,0, Btn_BuyBuildS.gameObject,Btn_BuyBuildS.transform.position + lightDiffPos,Btn_BuyBuildS.transform.position);
        }
    }
    #endregion 
    #region  UpdateFlash

    /// <summary>
    /// Ends the camp flash: if the flag is set, it waits for the end of the frame and then 0.15 s,
    /// then removes the hover and clears the flag.
    /// </summary>
    IEnumerator UpdateFlashTroopCamp()
    {
        if (bFlashTroopCamp == false)
            yield break;
        if (bFlashTroopCamp)
            yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.15f);
        IsTroopCampOnHover(false);
        bFlashTroopCamp = false;
    }

    /// <summary>
    /// Same timing as UpdateFlashTroopCamp, for the troop-attack value.
    /// </summary>
    IEnumerator UpdateFlashTroopAtk()
    {
        if (bFlashTroopAttack == false)
            yield break;
        if (bFlashTroopAttack)
            yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.15f);
        IsTroopAtkOnHover(false);
        bFlashTroopAttack = false;
    }
    /// <summary>
    /// Same timing again, for the dragon value.
    /// </summary>
    IEnumerator UpdateFlashDragon()
    {
        if (bFlashDragon == false)
            yield break;
        if (bFlashDragon)
            yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.15f);
        IsDragonOnHover(false);
        bFlashDragon = false;
    }

    /// <summary>
    /// A new coroutine of each kind is started every frame, and each exits at once unless its flag
    /// is set. While a flag stays set, frames keep starting coroutines, and each of them ends by
    /// removing the hover and clearing the flag about 0.15 s later.
    /// </summary>
    public void Update()
    {
        StartCoroutine(UpdateFlashTroopAtk());
        StartCoroutine(UpdateFlashTroopCamp());
        StartCoroutine(UpdateFlashDragon());

        // 判斷有沒有待公告的
        Check_Rolling_Announcement();
        // Check_Rolling_Announcement may start a new batch; Run_Rolling_byTimes replays the
        // current batch once its text has scrolled off.
        Run_Rolling_byTimes();
    }
    #endregion

    /// <summary>
    /// Opening resets isEverShowHint so the hint button may appear again, and refreshes outside
    /// building mode, which shows the saved troop values.
    /// </summary>
    public override void Open()
    {
        base.Open();
        isEverShowHint = false;
        Refresh(false);

    }

    /// <summary>
    /// Same as the parameterless Open, after the base version that takes an animation player.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        isEverShowHint = false;
        Refresh(false);
    }

    /// <summary>
    /// A diamond change refreshes in building mode, so troop attack and camp capacity are
    /// recomputed from the placed buildings.
    /// </summary>
    public override void NotifyNowDiamond()
    {
        base.NotifyNowDiamond();
        Refresh(true);
    }

    /// <summary>
    /// Rewrites every widget from Main.SaveData and table data; IsBuildingMode chooses between
    /// recomputing the troop values and showing the saved ones.
    /// </summary>
    public void Refresh(bool IsBuildingMode = false)
    {
        ShowEXP();
        ShowMoney();
        ShowFood();
        ShowStone();
        ShowTroopValue(IsBuildingMode);
        ShowScore();
        ShowShield();
        ShowDragon();
        ShowLvUp();
        ShowBuyBuildSLight();
        ShowHintUp();
        ShowPaidPrice();
    }

    /// <summary>
    /// Lighter refresh that updates only the three resource values.
    /// </summary>
    public void RefreshResource()
    {
        ShowMoney();
        ShowFood();
        ShowStone();
    }
    /// <summary>
    /// Lighter refresh that updates only the upgrade-slot count and the dragon value.
    /// </summary>
    public void RefreshLvUp()
    {
        ShowLvUp();
        ShowDragon();
    }
    /// <summary>
    /// 顯示經驗
    /// </summary>
    void ShowEXP()
    {
        Lbl_Title.text = string.Format(CONSTSTRING.UI_MAIN_LV, Main.SaveData.Lv);
        Lbl_Exp.text = string.Format(CONSTSTRING.UI_MAIN_EXP, Main.SaveData.Exp);
        // A MaxExp of 0 shows a full bar instead of dividing by zero; otherwise the fill is
        // Exp/MaxExp, so 30 of 120 gives 0.25.
        if (Main.SaveData.MaxExp == 0)
        {
            PBar_Exp.sliderValue = 1;
        }
        else
        {
            PBar_Exp.sliderValue = (float)Main.SaveData.Exp / (float)Main.SaveData.MaxExp;
        }
        Lbl_Name.text = Main.SaveData.PlayerName;
    }
    /// <summary>
    /// 顯示戰鬥金
    /// </summary>
    void ShowMoney()
    {
        Lbl_Open_Money.text = string.Format("{0}", Main.SaveData.Gold);
        // The money bar is always full; only the label reflects Gold.
        PBar_Open_Money.sliderValue = 1.0f;
    }
    /// <summary> 
    /// 顯示糧食
    /// </summary>
    void ShowFood()
    {
        Lbl_Open_Food.text = string.Format("{0}", Main.SaveData.Food);
        // Negative food is shown in red. The bar uses Food/MaxFood, so 500 of 2000 gives 0.25, and
        // it is full when MaxFood is 0.
        if (Main.SaveData.Food >= 0)
        {
            Lbl_Open_Food.color = Color.white;
        }
        else
        {
            Lbl_Open_Food.color = Color.red;
        }
        if (Main.SaveData.MaxFood == 0)
        {
            PBar_Open_Food.sliderValue = 1;
        }
        else
        {
            PBar_Open_Food.sliderValue = (float)Main.SaveData.Food / (float)Main.SaveData.MaxFood;
        }
    }
    /// <summary>
    /// 顯示鋼鐵
    /// </summary>
    void ShowStone()
    {
        // Same colour and bar rules as ShowFood, applied to Stone and MaxStone.
        Lbl_Open_Stone.text = string.Format("{0}", Main.SaveData.Stone);
        if (Main.SaveData.Stone >= 0)
        {
            Lbl_Open_Stone.color = Color.white;
        }
        else
        {
            Lbl_Open_Stone.color = Color.red;
        }
        if (Main.SaveData.MaxStone == 0)
        {
            PBar_Open_Stone.sliderValue = 1;
        }
        else
        {
            PBar_Open_Stone.sliderValue = (float)Main.SaveData.Stone / (float)Main.SaveData.MaxStone;
        }
    }
    /// <summary>
    /// 在建築模式時計算MaxTroopAttack
    /// </summary>
    void Count_MaxTroopAttack()
    {
        // Starts from TROOP parameter N1 and adds each placed camp building's level-table value by
        // its ArmyType (small, mid or big); the sum is capped at TROOP N2. With N1 20, two camps
        // adding 15 and 25, and N2 50, the total of 60 is capped to 50 and the max label is shown.
        int personalAttackMax = Main.TableManager.GetParm((int)Constant.TROOP).N1;
        int totalAttactMax = Main.TableManager.GetParm((int)Constant.TROOP).N2;
        int attract = Main.TableManager.GetParm((int)Constant.CAMP).N1;
        // Only BuildEditUnit entries of DefancerList count; other unit types are skipped.
        foreach (var item in Main.SceneManager.DefancerList)
        {
            if (item.Value is BuildEditUnit)
            {
                BuildEditUnit temp = item.Value as BuildEditUnit;
                int ArmyType = Main.TableManager.GetDataInfo(temp.Data.ID).ArmyType;
                switch (ArmyType)
                {
                    case (int)BuildingType.SMALL_ARMY:
                        personalAttackMax += Main.TableManager.GetLevelData(temp.Data.Lv).smallcamp;
                        break;
                    case (int)BuildingType.MID_ARMY:
                        personalAttackMax += Main.TableManager.GetLevelData(temp.Data.Lv).midcamp;
                        break;
                    case (int)BuildingType.BIG_ARMY:
                        personalAttackMax += Main.TableManager.GetLevelData(temp.Data.Lv).bigcamp;
                        break;
                }
            }
        }
        if (personalAttackMax >= totalAttactMax)
            personalAttackMax = totalAttactMax;
        GlobalFunction.SetActiveCarefully(Lbl_MaxTroopAtk.gameObject, personalAttackMax >= totalAttactMax);
        // The result is saved into TroopS.Max_TroopAttack, which the non-building branch of
        // ShowTroopValue later displays.
        Main.SaveData.TroopS.Max_TroopAttack = personalAttackMax;

        string temp_Txt = string.Format("{0}", personalAttackMax);// 戰力 ※須等差表內容
        // When the text is unchanged nothing flashes. Otherwise the hover is turned on and the
        // flag set, so UpdateFlashTroopAtk turns the hover off shortly after.
        if (Lbl_Open_TroopAtk.text == temp_Txt)
            return;

        IsTroopAtkOnHover(true);
        Lbl_Open_TroopAtk.text = temp_Txt;
        bFlashTroopAttack = true;
    }
    /// <summary>
    /// 在建築模式時計算MaxTroopCamp
    /// </summary>
    void Count_MaxTroopCamp()
    {
        // Capacity starts from CAMP parameter N1 and adds each army-storage or food-storage
        // building's level value; the label shows current troops over that capacity.
        int personalCampMax = Main.TableManager.GetParm((int)Constant.TROOP).N1;
        int totalCampMax = Main.TableManager.GetParm((int)Constant.CAMP).N1;
        foreach (var item in Main.SceneManager.DefancerList)
        {
            if (item.Value is BuildEditUnit)
            {
                BuildEditUnit temp = item.Value as BuildEditUnit;
                int ArmyType = Main.TableManager.GetDataInfo(temp.Data.ID).ArmyType;
                switch (ArmyType)
                {
                    case (int)BuildingType.ARMYSTORAGE_ARMY:
                        totalCampMax += Main.TableManager.GetLevelData(temp.Data.Lv).sarmystore;
                        break;
                    case (int)BuildingType.FOODSTORAGE_ARMY:
                        totalCampMax += Main.TableManager.GetLevelData(temp.Data.Lv).farmystore;
                        break;
                }
            }
        }

        string Temp_Txt =
            string.Format("{0}/{1}", Main.SaveData.TroopS.Quant.TotalQuant, totalCampMax);// 人口 ※須等差表內容
        // CurMax_TroopCamp is updated only when the text changes, and it is set before the hover
        // so the colour check uses the new capacity.
        if (Lbl_Open_TroopCamp.text == Temp_Txt)
            return;
        CurMax_TroopCamp = totalCampMax;
        IsTroopCampOnHover(true);
        Lbl_Open_TroopCamp.text = Temp_Txt;
        bFlashTroopCamp = true;
    }

    /// <summary>
    /// 顯示戰力 ※須等差表內容
    /// </summary>
    void ShowTroopValue(bool IsBuildingMode)
    {
        // Building mode recomputes and saves troop attack; otherwise the saved attack and camp
        // values are shown.
        if (IsBuildingMode == true)
        {
            Count_MaxTroopAttack();
            Count_MaxTroopCamp();
        }
        else
        {
            Lbl_Open_TroopAtk.text = string.Format("{0}", Main.SaveData.TroopS.Max_TroopAttack);
            Lbl_Open_TroopCamp.text = string.Format("{0}/{1}", Main.SaveData.TroopS.Quant.TotalQuant, Main.SaveData.TroopS.Max_TroopCamp);
        }
        // The max label is set again from the saved attack, which Count_MaxTroopAttack has just
        // written when in building mode.
        int totalAttactMax = Main.TableManager.GetParm((int)Constant.TROOP).N2;
        GlobalFunction.SetActiveCarefully(Lbl_MaxTroopAtk.gameObject, Main.SaveData.TroopS.Max_TroopAttack >= totalAttactMax);
    }
    /// <summary>
    /// 顯示積分
    /// </summary>
    void ShowScore()
    {
        Lbl_Open_Score.text = Main.SaveData.Points.ToString();
    }

    /// <summary>
    /// 顯示護罩
    /// </summary>
    void ShowShield()
    {
        // Hides the shield label and icon whenever they are active; this runs every second from
        // FixedUpdate and on each refresh.
        if (Lbl_Open_Shield.cachedGameObject.activeInHierarchy)
        {
            Lbl_Open_Shield.cachedGameObject.SetActive(false);
        }
        if (Sprite_Open_Shield.cachedGameObject.activeInHierarchy)
        {
            Sprite_Open_Shield.cachedGameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 顯示龍珠
    /// </summary>
    void ShowDragon()
    {
        // The dragon value flashes only when its text changes. On a change, an open menu list in
        // LvUp style on the MENU_UPPAGE page is also moved.
        string temp_Txt = string.Format("{0}", Main.SaveData.DrogenLv);
        if (Lbl_Open_Dragon.text == temp_Txt)
            return;
        IsDragonOnHover(true);
        Lbl_Open_Dragon.text = temp_Txt;
        bFlashDragon = true;

        // 自動刷為關閉狀態的 > Style 3
        if (Main.UIManager.UIMenuList != null && Main.UIManager.UIMenuList.Opened 
            && UI_MenuList.Style == (int)UI_MenuList.Style_Value.LvUp 
            && Main.UIManager.CurOpenUI_ID == (int)UIPage.Page.MENU_UPPAGE)
        {
            Main.UIManager.UIMenuList.DoMove();
        }
    }
    /// <summary>
    /// 顯示升級數量
    /// </summary>
    void ShowLvUp()
    {
        // Upgrade slots whose Serial is non-zero count as in use. The total starts from the array
        // length and loses one slot for each of three flags that is not set, so a length of 5 with
        // two flags unset and two busy slots shows 2 of 3.
        int NoEmptySlot = 0;
        int i = 0;
        for (i = 0; i < Main.SaveData.Build_LvUpS.Length; i++)
        {
            if (Main.SaveData.Build_LvUpS[i].Serial != 0)
                NoEmptySlot++;
        }
        int SlotCount = Main.SaveData.Build_LvUpS.Length;
        if (!Main.SaveData.FlagS.GetFlag_Infinity((int)FreeExtendLevelUpSlotFlag.idx))
            SlotCount--;
        if (!Main.SaveData.FlagS.GetFlag_Infinity((int)DailyExtendLevelUpSlotFlag.idx))
            SlotCount--;        
        if (!Main.SaveData.FlagS.GetFlag_Infinity((int)LevelUpOverFlowFlag.idx))
            SlotCount--;
        Lbl_Open_LVUP.text = string.Format(CONSTSTRING.UI_MAIN_LVUP, NoEmptySlot, SlotCount);
    }


    /// <summary>
    /// 每分鐘呼叫一次查看跑馬燈公告，若有需要會開啟跑馬燈
    /// </summary>
    void Check_Rolling_Announcement()
    {


        // Runs at most once per 60 s of Time.time after the last rebuild or replay; because the
        // field starts at 0, the first batch comes only after 60 s of play.
        if (Time.time - Announcement_Tweentime <= 60.0f)
            return;
        Announcement_Tweentime = Time.time;

        int RollingMesg_Num = 0;       // 如果有顯示週期小於60秒情況
        // The label is cleared even when no message qualifies, so an empty batch leaves nothing to
        // scroll.
        lbl_Rolling_Announcement.text = string.Empty;

        for (int i = 0; i < Main.Rolling_Announcement_Info.Num; i++)
        {
            if (Main.Rolling_Announcement_Info.AnnouncementData[i].OS == 3) // IOS 官方自有播放機制 略過
                continue;

            // Entries with CountryID 255 pass for every market; any other value must equal
            // GetMarket().
            if (Main.Rolling_Announcement_Info.AnnouncementData[i].CountryID != 255
                && Main.Rolling_Announcement_Info.AnnouncementData[i].CountryID != GlobalFunction.GetMarket())
                continue;
            // An entry is kept only while the server time lies within its StartTime to EndTime
            // range, with both ends counting as inside.
            if (GlobalFunction.ServerDateTime < Main.Rolling_Announcement_Info.AnnouncementData[i].StartTime)
                continue;
            if (GlobalFunction.ServerDateTime > Main.Rolling_Announcement_Info.AnnouncementData[i].EndTime)
                continue;

            // Nextshowtime holds the Time.time of the last display, and an entry repeats only
            // after Minute*60 seconds. Minute 2, last shown at 100 s, makes the entry eligible
            // from 220 s, on the next 60-second pass.
            if (Time.time - Main.Rolling_Announcement_Info.AnnouncementData[i].Nextshowtime < Main.Rolling_Announcement_Info.AnnouncementData[i].Minute * 60)  //秒數
                continue;

            Main.Rolling_Announcement_Info.AnnouncementData[i].Nextshowtime = Time.time;
            lbl_Rolling_Announcement.text += Main.Rolling_Announcement_Info.AnnouncementData[i].Text;
            // Twenty spaces separate messages; the trailing one is trimmed before playing.
            lbl_Rolling_Announcement.text += "                    ";
            RollingMesg_Num++;

        }
        //限時商品公告
        if (Main.TableManager != null)
        {
            // Each limited-time shop entry that has started adds a begin notice during its first
            // minute. It adds an end notice while server time is after End minus 6 minutes and
            // before End minus 5 minutes, so an End of 12:00 adds it only for a check between
            // 11:54 and 11:55.
            List<TrojanShopData> trojanShopDatas = Main.TableManager.GetTrojanLimitTime();
            for (int i = 0; i < trojanShopDatas.Count; i++)
            {
                if (GlobalFunction.ServerDateTime < trojanShopDatas[i].Start_Time.ToDateTime())
                    continue;
                if (GlobalFunction.ServerDateTime < trojanShopDatas[i].Start_Time.ToDateTime().AddMinutes(1))
                {
                    lbl_Rolling_Announcement.text +=
                        CONSTSTRING.UI_MAIN_ANNOUCEMENT_LIMIT_TROJAN_ITEM_BEGIN;
                    lbl_Rolling_Announcement.text += "                    ";
                    RollingMesg_Num++;
                }
                if (GlobalFunction.ServerDateTime <= trojanShopDatas[i].End_Time.ToDateTime().AddMinutes(-6))
                    continue;
                if (GlobalFunction.ServerDateTime < trojanShopDatas[i].End_Time.ToDateTime().AddMinutes(-5))
                {
                    lbl_Rolling_Announcement.text +=
                        CONSTSTRING.UI_MAIN_ANNOUCEMENT_LIMIT_TROJAN_ITEM_END;
                    lbl_Rolling_Announcement.text += "                    ";
                    RollingMesg_Num++;
                }
            }
        }

        // The count is kept for Run_Rolling_byTimes; with no messages nothing plays.
        RollingMesg_Nums = RollingMesg_Num;
        if (RollingMesg_Num == 0) return;


        // Starting the tween counts as the first of the three plays.
        GlobalFunction.TweenTargetEvent(Tween_lbl_Rolling_Announcement.gameObject, true);
        NowRunRollingTimes = 1;
        lbl_Rolling_Announcement.text = lbl_Rolling_Announcement.text.TrimEnd();


    }




    /// <summary>
    /// 被呼叫就會立刻把目前待公告的訊息秀出來，而且不會進次數計算
    /// </summary>
    public void Show_Rolling_Announcement_Right_Now()
    {
        // Builds a batch at once with the same OS, market and date filters, but without each
        // entry's Minute interval and without the limited-time shop notices.
        int RollingMesg_Num = 0;       // 如果有顯示週期小於60秒情況
        lbl_Rolling_Announcement.text = string.Empty;

        // With no entries, the label is left empty and the method returns before touching the
        // counters.
        if (Main.Rolling_Announcement_Info.Num <= 0)
            return;
        for (int i = 0; i < Main.Rolling_Announcement_Info.Num; i++)
        {
            if (Main.Rolling_Announcement_Info.AnnouncementData[i].OS == 3) // IOS 官方自有播放機制 略過
                continue;

            if (Main.Rolling_Announcement_Info.AnnouncementData[i].CountryID != 255
                && Main.Rolling_Announcement_Info.AnnouncementData[i].CountryID != GlobalFunction.GetMarket())
                continue;
            if (GlobalFunction.ServerDateTime < Main.Rolling_Announcement_Info.AnnouncementData[i].StartTime)
                continue;
            if (GlobalFunction.ServerDateTime > Main.Rolling_Announcement_Info.AnnouncementData[i].EndTime)
                continue;
            // Stamping each shown entry delays its next periodic display by its own interval.
            Main.Rolling_Announcement_Info.AnnouncementData[i].Nextshowtime = Time.time;
            lbl_Rolling_Announcement.text += Main.Rolling_Announcement_Info.AnnouncementData[i].Text;
            lbl_Rolling_Announcement.text += "                    ";
            RollingMesg_Num++;
        }

        RollingMesg_Nums = RollingMesg_Num;
        if (RollingMesg_Num == 0) return;


        GlobalFunction.TweenTargetEvent(Tween_lbl_Rolling_Announcement.gameObject, true);
        NowRunRollingTimes = 1;
        lbl_Rolling_Announcement.text = lbl_Rolling_Announcement.text.TrimEnd();
        // Resetting the timer makes the periodic check wait another 60 s.
        Announcement_Tweentime = Time.time;
    }


    /// <summary>
    /// 確認是否要輪下一次
    /// </summary>
    public void Run_Rolling_byTimes()
    {
        // Replays stop after three plays of a batch, or when the batch is empty.
        if (NowRunRollingTimes >= RUNROLLINGTIMES) return;
        if (RollingMesg_Nums == 0) return;
        // A replay starts only after the label's x has moved left past the sprite's left edge by a
        // full label width. With Sprite_Rolling_Announcement at x 0 and scale 400, the edge is at
        // -200; a label of relative width 1.5 at scale 20 is 30 wide, so the replay starts once x
        // is -230 or less.
        Vector3 temp = lbl_Rolling_Announcement.cachedTransform.localPosition;

        // 文字與螢幕的左端差距小於文字的寬度就重播
        if (temp.x > Sprite_Rolling_Announcement.cachedTransform.localPosition.x - Sprite_Rolling_Announcement.cachedTransform.localScale.x / 2.0f
            - lbl_Rolling_Announcement.relativeSize.x * lbl_Rolling_Announcement.cachedTransform.localScale.x)
            return;
        GlobalFunction.TweenTargetEvent(Tween_lbl_Rolling_Announcement.gameObject, true);
        NowRunRollingTimes++;
        // Each replay also restarts the 60-second wait before the next rebuild.
        Announcement_Tweentime = Time.time;
    }

    /// <summary>
    /// The daily-gift button is hidden once the flag's event count reaches parameter N2, before the
    /// tutorial is finished, or outside Main status.
    /// </summary>
    void ShowGift()
    {
        RDBFlagTmpType DBFlag;
        Main.SaveData.FlagS.GetFlag_Temporary(Main.SaveData.FlagS.FindFlagT_Idx((int)DailygiftFlag.idx), out DBFlag, false);
        if (DBFlag.EvntStatus >= Main.TableManager.GetParm((int)DailygiftFlag.Parm).N2 ||
            Main.BeginerManager.IsFinishBeginer() == false || Main.GameStatus != EGameStatus.Main)
        {
            GlobalFunction.SetActiveCarefully(Btn_DailyGift_Delegate.gameObject, false);
            return;
        }
        GlobalFunction.SetActiveCarefully(Btn_DailyGift_Delegate.gameObject, true);
        // CompareTo is negative when DailyGiftTime is already past. The label then shows the claim
        // text with a red outline and the scale tween runs; otherwise it shows the remaining time
        // with the default outline and the tween stopped.
        int compareInt = Main.SaveData.DailyGiftTime.CompareTo(GlobalFunction.ServerDateTime);
        if (compareInt < 0)
        {
            Lbl_DailyGift.text = CONSTSTRING.UI_MAIN_GET;
            Lbl_DailyGift.effectColor = Color.red;
            if (!Btn_DailyGift_TS.enabled)
                Btn_DailyGift_TS.enabled = true;
        }
        else
        {
            Lbl_DailyGift.text = GlobalFunction.DateTimeToTimeGapString2(GlobalFunction.ServerDateTime, Main.SaveData.DailyGiftTime);
            Lbl_DailyGift.effectColor = DEFAULT_OUTLINE_COLOR;
            if (Btn_DailyGift_TS.enabled)
                Btn_DailyGift_TS.enabled = false;
        }
    }

    /// <summary>
    /// True when the building with this NPC id exists, is not at max level and is not already
    /// upgrading, and the player holds the stone, dragon level and ItemS.Quant[1] count its next
    /// level needs.
    /// </summary>
    bool CheckCanHint(int id)
    {
        BuildEditUnit tempBuild = Main.SceneManager.GetBuildEditUnitByNpcID(id, true);
        if (tempBuild == null)
            return false;
        RDBBuild buildDB = Main.SaveData.Map.BuildS[tempBuild.ServerIndex];
        int needDragon = GlobalFunction.GetLvUpDragonLV(buildDB.ID, buildDB.LV);
        int needStone = GlobalFunction.GetLvUpStone(buildDB.ID, buildDB.LV);
        int needCrystal = GlobalFunction.GetLvUpCrystal(buildDB.ID, buildDB.LV);
        ushort disCount;
        // During a half-price upgrade event, the stone cost is scaled by the event's discount and
        // rounded up: 75 at 0.5 gives 37.5, which becomes 38.
        if (GlobalFunction.CheckHaveEvent((int)(Constant.EventType.HALF_PRICE_UPGRADE), out disCount))
        {
            needStone = (int)(Math.Ceiling(needStone * Main.Event_Info[(int)(Constant.EventType.HALF_PRICE_UPGRADE)].Discount[disCount]));
        }
        if (needStone > Main.SaveData.Stone ||
            needDragon > Main.SaveData.DrogenLv ||
            needCrystal > Main.SaveData.ItemS.Quant[1] ||
            buildDB.IsLvMax ||
            Main.SceneManager.IsInLevelUps(tempBuild.serial))
            return false;
        return true;
    }

    /// <summary>
    /// 檢查消除規則方便玩家升級
    /// </summary>
    void ShowHintUp()
    {
        // The hint button is hidden before the tutorial ends, above dragon level 5, outside Main
        // status, once the hint has been used, or when FindEmty_BuildLvUpInfoS returns -1.
        if (Main.BeginerManager.IsFinishBeginer() == false)
        {
            GlobalFunction.SetActiveCarefully(Btn_HintUp_Delegate.gameObject, false);
            return;
        }
        if (Main.SaveData.DrogenLv > 5)
        {
            GlobalFunction.SetActiveCarefully(Btn_HintUp_Delegate.gameObject, false);
            return;
        }
        if (Main.GameStatus != EGameStatus.Main)
        {
            GlobalFunction.SetActiveCarefully(Btn_HintUp_Delegate.gameObject, false);
            return;
        }
        if (isEverShowHint)
        {
            GlobalFunction.SetActiveCarefully(Btn_HintUp_Delegate.gameObject, false);
            return;
        }
        if (Main.SaveData.FindEmty_BuildLvUpInfoS() == -1)
        {
            GlobalFunction.SetActiveCarefully(Btn_HintUp_Delegate.gameObject, false);
            return;
        }
        // Id 103 is checked first and shows the dragon icon; 101 is tried only if 103 fails, and
        // it shows the castle icon.
        if (CheckCanHint(103))
        {
            GlobalFunction.SetActiveCarefully(Sprite_HintUp_Dragon.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Sprite_HintUp_Castle.cachedGameObject, false);
            Lbl_HintUp.text = CONSTSTRING.UI_MAIN_HINT_DRAGON;
            nowHintId = 103;
        }
        else if (CheckCanHint(101))
        {
            GlobalFunction.SetActiveCarefully(Sprite_HintUp_Dragon.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Sprite_HintUp_Castle.cachedGameObject, true);
            Lbl_HintUp.text = CONSTSTRING.UI_MAIN_HINT_CASTLE;
            nowHintId = 101;
        }
        else
        {
            // With neither building eligible, the hint id is cleared, so a click does nothing.
            GlobalFunction.SetActiveCarefully(Btn_HintUp_Delegate.gameObject, false);
            nowHintId = 0;
            return;
        }
        // Reached only after one of the two hints was chosen.
        GlobalFunction.SetActiveCarefully(Btn_HintUp_Delegate.gameObject, true);
    }

    /// <summary>
    /// The paid-prize button is hidden once ClickPaidPrizeFlag is set, before the tutorial ends, or
    /// outside Main status; otherwise it is shown with its text.
    /// </summary>
    void ShowPaidPrice()
    {
        if (Main.SaveData.FlagS.GetFlag_Infinity((int)ClickPaidPrizeFlag.idx) || Main.BeginerManager.IsFinishBeginer() == false || Main.GameStatus != EGameStatus.Main)
        {
            GlobalFunction.SetActiveCarefully(Btn_PaidPrize_Delegate.gameObject, false);
            return;
        }
        GlobalFunction.SetActiveCarefully(Btn_PaidPrize_Delegate.gameObject, true);
        Lbl_PaidPrize.text = CONSTSTRING.UI_MAIN_PAID;
    }
}
