/*
 * Drives the hero-coin screen. It shows a vertical carousel of four coin prefabs over the ten
 * entries of Main.SaveData.CoinBag.CoinS, plus mutually exclusive pages (tutorial, collect,
 * backpack, hero skill, level-up, buff overlay) chosen through the NowPage setter. Awake links
 * components, fills the slot arrays and binds handlers; Open resets CoinIndex and requests coin
 * data, and EndOpen centres the defended coin. Dragging moves Pnl_Dragable, the offset checks wrap
 * it and step CoinIndex, and UpdateInfo rebuilds the page through ShowHero when the centre hero
 * changes. The level-up page puts twenty material slots (0-9 silver, 10-19 copper) into five
 * selection slots, sums their exp and sends them via SendMsg_019_003.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public partial class UI_HeroCoin : UIBase
{
    /// <summary>
    /// 可放置硬幣數量
    /// </summary>
    private const int CoinCount = 10;

    #region 硬幣用物件

    #region 英雄硬幣教學

    /// <summary>
    /// Root of the tutorial page; NowPage shows it for HeroCoinPageName.Tutorial and
    /// Panel_Tutorial_Init shows it at start-up.
    /// </summary>
    public UIPanel Panel_Tutorial;

    //UI背景      

    public UISprite Sprite_Backgrpund_2a;
    public UISprite Sprite_Backgrpund_3a;
    public UISprite Sprite_Disable_Coin;
    public UILabel Lbl_Disable_Info;
    public UILabel Lbl_Disable_Title;

    public UISprite Sprite_Background_2b;
    public UISprite Sprite_VB_Icon;
    public UISprite Sprite_Background_3b;
    public UILabel Lbl_Enable_Info;
    public UILabel Lbl_Enable_Title;
    /// <summary>
    /// Sample coin on the tutorial page; Panel_Tutorial_Init gives it a fixed hero and level,
    /// independent of save data.
    /// </summary>
    public UI_CoinPrefab UI_Enable_Coin;

    public UISprite ART_Background;
    public UISprite Sprite_Star0;
    public UISprite Sprite_Star1;
    public UISprite Sprite_Star2;
    public UISprite Sprite_Star3;
    public UISprite Sprite_Star4;
    public UISprite Sprite_Star5;
    public UISprite Sprite_Name0;
    public UISprite Sprite_Name1;
    public UISprite Sprite_Photo;

    public UISprite Sprite_Background_2c;
    public UISprite Sprite_Background_3c;
    public UIPanel Obj_Magnifier;
    public UISprite Sprite_Magnifier1;
    public UILabel Lbl_Equip_Info;
    public UILabel Lbl_Equip_Title;
    public UILabel Lbl_EH;
    public UISprite Sprite_Magnifier2;
    /// <summary>
    /// Second tutorial sample coin, also set to a fixed hero and level in Panel_Tutorial_Init.
    /// </summary>
    public UI_CoinPrefab UI_Equip_Coin;

    #endregion

    #region 確定界面

    /// <summary>
    /// Shared frame of the hero skill and level-up pages; NowPage turns it on for both HeroSkill
    /// and Intensify.
    /// </summary>
    public UIPanel Pnl_HeroInfo;

    /// <summary>
    /// The page switch hides this panel on every change except to ViewBuff, and Panel_Tutorial_Init
    /// hides it at start-up.
    /// </summary>
    public UIPanel Pnl_Confirm;
    public UIButton Btn_Confirm_Back;
    public UISlicedSprite Sprite_Confirm_Back;
    public UIButton Btn_Confirm_Confirm;
    public UISprite Sprite_Confirm_Background;
    public UISprite Sprite_Confirm_Energy;
    public UILabel Lbl_Confirm_EnergyCost;
    public UILabel Sprite_ConfirmToChange;
    public UISprite Sprite_Fog;
    public UISprite Sprite_Arrow;
    public UISprite Sprite_Line0;
    public UISprite Sprite_Line1;
    public UISprite Sprite_PanelBase;
    public UISprite Sprite_WindowPanelBG;
    public UISprite Sprite_Circle;
    public UILabel Lbl_CoinNewName;
    public UILabel Lbl_CoinOldName;
    public UI_CoinPrefab UI_Confirm_CoinNew;
    public UI_CoinPrefab UI_Confirm_CoinOld;

    #endregion

    #region 技能詳細界面

    public UIPanel Pnl_SkillDetail;

    public UISprite Sprite_Background;
    public UISprite Sprite_Cloud;

    public UISprite Sprite_Type_Attack;
    public UISprite Sprite_Energy_Icon;

    /// <summary>
    /// The attack and defend intro and effect labels, plus the cost label, are filled by
    /// ShowHeroSkill from the effect and mail tables.
    /// </summary>
    public UILabel Lbl_Skill_Attack_Intro;
    public UILabel Lbl_Skill_Attack_d;
    public UILabel Lbl_Skill_Defend_d;
    public UILabel Lbl_Skill_CostValue;
    /// <summary>
    /// 技能攻擊
    /// </summary>
    public UILabel Lbl_Skill_Attack;

    public UISprite Sprite_Type_Defend;

    public UILabel Lbl_Skill_Defend_Intro;
    /// <summary>
    /// 技能防守
    /// </summary>
    public UILabel Lbl_Skill_Defend;

    #endregion

    #region 英雄升級界面

    /// <summary>
    /// ShowHeroSkill sets this from heroCoin.IntensifyProcess below level 6 and to 1 at level 6,
    /// and Lbl_Exp_Percent shows the same value formatted as a whole percentage.
    /// </summary>
    public UISlider Slider_Exp;
    public UISprite Sprite_Exp_Max;
    public UISprite Sprite_Exp_Value;
    public UILabel Lbl_Exp_Percent;

    /// <summary>
    /// The six rank stars are copied into RankStars in Awake, in index order, so SetRankStar can
    /// fill the first Lv of them.
    /// </summary>
    public UISprite Sprite_RankStar0;
    public UISprite Sprite_RankStar1;
    public UISprite Sprite_RankStar2;
    public UISprite Sprite_RankStar3;
    public UISprite Sprite_RankStar4;
    public UISprite Sprite_RankStar5;

    public UILabel Lbl_Hero_Intro;
    public UISprite Sprite_Hero_Photo;
    /// <summary>
    /// 英雄名字
    /// </summary>
    public UILabel Lbl_Hero_Name;
    /// <summary>
    /// 英雄技能
    /// </summary>
    public UILabel Lbl_Hero_Skill;
    public UISprite Sprite_Hero_Skill;
    /// <summary>
    /// Star-up label and sprites are shown only by SetHeroStarUp; ShowHero and ShowHeroSkill hide
    /// them again and bring back Lbl_Hero_Intro.
    /// </summary>
    public UILabel Lbl_Hero_StarUp;
    public UISprite Sprite_Hero_StarUp;
    public UISprite Sprite_Hero_StarUp02;

    public UISprite Sprite_GlowCircle;
    public UISprite Sprite_GlowLine;

    /// <summary>
    /// Visible only when the centred hero is the defended coin (DefCoinIdx), as set in
    /// ShowHeroSkill.
    /// </summary>
    public UIPanel Pnl_Ribbon;
    public UISprite Sprite_Ribbon;
    public UILabel Lbl_Ribbon;

    public UIPanel Pnl_Intensify;
    /// <summary>
    /// Enabled by ShowHeroSkill only when some coin entry holds materials and the level is below 6;
    /// every non-ViewBuff page change disables it first.
    /// </summary>
    public TweenScale Obj_FunctionSwitch;
    public UIGrid Grid_SelectSource;
    public UI_CoinPrefab Coin_SelectSource;
    public UISprite Sprite_SelectSource_Bg;
    public UILabel Lbl_SelectSource;
    public UISprite Sprite_SelectSource;
    /// <summary>
    /// Shows the exp still missing for the next level; ShowHeroIntensify sets it from LeftExp and
    /// Intensify_UpdateIntensifyExp recomputes it after each selection change.
    /// </summary>
    public UILabel Lbl_Intensify_Percent;
    public UILabel Lbl_Intensify;
    public UISprite Sprite_Intensify_Bg;

    public UILabel Lbl_AddSource;
    public UISprite Sprite_AddSource_Bg;

    public UIPanel Pnl_GridSource;
    /// <summary>
    /// Repositioned after ShowHeroIntensify toggles material visibility, so hidden materials leave
    /// no gaps.
    /// </summary>
    public UIGrid Grid_Source;
    public UIGrid Grid_Buff;
    /// <summary>
    /// Template for the twenty material slots; ShowHeroIntensify wraps it as slot 0 and clones it
    /// nineteen times.
    /// </summary>
    public UI_CoinPrefab Coin_Source_0;
    /// <summary>
    /// SourceCoin looks for a child label with this exact name to use as the count label of each
    /// material slot.
    /// </summary>
    public UILabel Lbl_20;
    public UISprite Sprite_20;
    public UILabel Lbl_Plus;

    public UISprite Sprite_Intensify_Flower_0;
    public UISprite Sprite_Intensify_Flower_1;

    public UILabel Lbl_Intensify_Caption;

    /// <summary>
    /// Shown on the level-up page and hidden on the hero skill page, so it and Btn_GoIntensify swap
    /// roles.
    /// </summary>
    public UIButtonScale Btn_GoSkill;
    public UIButtonScale Btn_Intensify;

    public UIButtonScale Btn_ViewBuff;
    public UIButtonScale Btn_Buff_Back;
    public UIButtonScale Btn_AddSource;

    public UILabel Lbl_GS;
    public UISprite Sprite_GS_Bg;
    public UISprite Sprite_GS_Icon;

    /// <summary>
    /// SetBtnIntensify disables this button at max level; ClickEvent_GoIntensify also checks
    /// _IsLvMax before opening the level-up page.
    /// </summary>
    public UIButtonScale Btn_GoIntensify;

    public UILabel Lbl_GI;
    public UISprite Sprite_GI_Bg;
    public UISprite Sprite_GI_Star_1;
    public UISprite Sprite_GI_Star_0;

    #endregion

    #region 英雄硬幣取得

    /// <summary>
    /// Shown for the CollectCoin page, used when the centred hero has level 0.
    /// </summary>
    public UIPanel Pnl_CollectCoin;

    /// <summary>
    /// 底圖
    /// </summary>
    public UISprite Sprite_Collect_B;
    /// <summary>
    /// 碎片1
    /// </summary>
    public UISprite Sprite_Collect_S01;
    /// <summary>
    /// 碎片2
    /// </summary>
    public UISprite Sprite_Collect_S02;

    /// <summary>
    /// 說明文字
    /// </summary>
    public UILabel Lbl_CC_Backpacke;

    public UIGrid Grid_CollectCoin;
    /// <summary>
    /// Template for the thirty copper-coin slots built lazily in ShowCollectCoin.
    /// </summary>
    public UI_CoinPrefab Coin_CC_0;

    #endregion

    #region 背包
    /// <summary>
    /// Shown for the Backpack page, which ClickEvent_BackpackSwitch toggles against ShowHero.
    /// </summary>
    public UIPanel Pnl_Backpack;

    /// <summary>
    /// 底圖
    /// </summary>
    public UISprite Sprite_Backpacke_B;
    /// <summary>
    /// 書本圖
    /// </summary>
    public UISprite Sprite_Backpack;
    /// <summary>
    /// 鑰匙
    /// </summary>
    public UISprite Sprite_Backpacke_S01;
    /// <summary>
    /// 古書
    /// </summary>
    public UISprite Sprite_Backpacke_S02;

    public UISprite Sprite_Back;

    //界面标题 <-  背包/集满
    public UILabel Lbl_Backpacke;

    //界面大标题
    public UILabel Lbl_Buff_Caption;
    //界面小标题
    public UILabel Lbl_Buff_Intro;

    public UIPanel Pnl_Grid_BackPack;
    public UIGrid Grid_BackPack;
    /// <summary>
    /// Template for the twenty backpack slots; ShowBackpack renames it BackPackCoin_0 and clones it
    /// nineteen times.
    /// </summary>
    public UI_CoinPrefab UI_Select_Coin_00;

    #endregion

    #region 英雄硬幣

    /// <summary>
    /// NowPage hides this icon only while the Backpack page is open.
    /// </summary>
    public UISprite Sprite_HCS_Bg;
    public UISprite Sprite_HCS_Icon;

    #endregion

    #region 选择界面

    /// <summary>
    /// Its onDrag drives the carousel through Act_UI_Select.
    /// </summary>
    public UIPanel UI_Select;

    public UISprite Sprite_Cloth;
    /// <summary>
    /// 選擇硬幣
    /// </summary>
    public UI_CoinPrefab UI_Select_Coin_2;
    /// <summary>
    /// 選擇硬幣
    /// </summary>
    public UI_CoinPrefab UI_Select_Coin_1;
    /// <summary>
    /// 選擇硬幣
    /// </summary>
    public UI_CoinPrefab UI_Select_Coin_3;
    /// <summary>
    /// 選擇硬幣
    /// </summary>
    public UI_CoinPrefab UI_Select_Coin_0;

    #endregion

    #region 基本界面

    /// <summary>
    /// Both this button and Sprite_Background_0 close the whole UI through
    /// Main.UIManager.CloseGameUI.
    /// </summary>
    public UIButton Btn_Basic_Back;
    public UISlicedSprite Sprite_Basic_Back;

    public UISprite Sprite_Background_1;
    public UISprite Sprite_Food;
    public UILabel Lbl_Food;
    public UISprite Sprite_Energy;
    public UILabel Lbl_Energy;
    public UISprite Sprite_Stone;
    public UILabel Lbl_Stone;

    public UIPanel Title;
    public UILabel Lbl_Basic_Title;
    public UISprite Sprite_title;

    /// <summary>
    /// Toggles between the backpack page and the hero page via ClickEvent_BackpackSwitch.
    /// </summary>
    public UIButtonScale Btn_HeroCoinSwitch;

    public UISprite Sprite_Background_0;

    #endregion

    #region 英雄介紹

    public UIPanel Pnl_HeroMain;
    /// <summary>
    /// The parent of this label is the prototype row that ShowViewBuff clones into ten buff items.
    /// </summary>
    public UILabel Lbl_Buff;
    /// <summary>
    /// The only panel the ViewBuff page turns on; it overlays the current page instead of replacing
    /// it.
    /// </summary>
    public UIPanel Pnl_Buff;

    public UILabel Lbl_Tutorial_Title;

    //切换装备英雄
    public UIButtonScale Btn_EquipHero;
    /// <summary>
    /// Shown together with Pnl_Ribbon when the centred coin is the defended one.
    /// </summary>
    public UISprite Sprite_EH_Icon;

    #endregion

    #region 素材列表項目

    /// <summary>
    /// The five selection slots; ShowHeroIntensify wraps each in a SelectSourceCoin on first use.
    /// </summary>
    public UIButtonScale Obj_SelectSource_0;
    public UIButtonScale Obj_SelectSource_1;
    public UIButtonScale Obj_SelectSource_2;
    public UIButtonScale Obj_SelectSource_3;
    public UIButtonScale Obj_SelectSource_4;

    #endregion

    #endregion

    /// <summary>
    /// Cached max-level state for SetBtnIntensify's early return, and the guard in
    /// ClickEvent_GoIntensify.
    /// </summary>
    private bool _IsLvMax = false;

    #region 硬幣數據

    /// <summary>
    /// Slot i shows entry BorderTest(CoinIndex + i); slot 2 is the centre coin returned by
    /// CurrentCoin.
    /// </summary>
    private UI_CoinPrefab[] AllCoinS = new UI_CoinPrefab[4];

    /// <summary>
    /// 硬幣轉盤起始索引
    /// </summary>
    private int _CoinIndex;

    /// <summary>
    /// 滑動力量衰減量
    /// </summary>
    private float DecayRate = 0.3f;

    /// <summary>
    /// 最後選取的硬幣英雄ID
    /// </summary>
    private byte _LastSelectCoinIdx;

    /// <summary>
    /// 教學指示計時
    /// </summary>
    private int _FingerTimer;

    /// <summary>
    /// The setter wraps the value into 1..10 and redraws all four slots from save data. For
    /// example, with CoinIndex 9 the slots read entries 9, 10, 1 and 2, so the centre slot shows
    /// hero 1. It does not touch the page; UpdateInfo does that.
    /// </summary>
    public int CoinIndex
    {
        get { return _CoinIndex; }
        set
        {
            // Values one lap outside the range are wrapped first so CoinS is indexed with 1..10.
            _CoinIndex = BorderTest(value);

            //4個硬幣
            for (int i = 0; i < 4; i++)
            {
                //計算旋轉到第幾個
                int k = BorderTest(_CoinIndex + i);

                //【硬幣】是否可見
                if (Main.SaveData.CoinBag.CoinS[k].IsVisible)
                {
                    //設定【硬幣】英雄和等級
                    AllCoinS[i].SetHero((HeroNameList)k, Main.SaveData.CoinBag.CoinS[k].Lv);
                }
                else
                {
                    //設定空白【硬幣】
                    AllCoinS[i].SetHero(HeroNameList.Null, 0);
                }
            }
        }
    }

    /// <summary>
    /// Wraps by a single lap into 1..CoinCount: 0 gives 10, -1 gives 9, 11 gives 1. A value below
    /// -9 or above 20 is shifted only once and stays outside the range (for example -10 gives 0).
    /// </summary>
    private int BorderTest(int value)
    {
        if (value < 1)
        {
            return CoinCount + value;
        }
        else if (value > CoinCount)
        {
            return value - CoinCount;
        }
        else
        {
            return value;
        }
    }

    /// <summary>
    /// Slot 2 of the four carousel slots is treated as the selected coin; its HeroId drives every
    /// page, material exp and network request.
    /// </summary>
    private UI_CoinPrefab CurrentCoin
    {
        get { return AllCoinS[2]; }
    }

    #endregion

    #region UI功能實作

    /// <summary>
    /// 目前顯示頁面
    /// </summary>
    private HeroCoinPageName _NowPage;
    /// <summary>
    /// Every assignment first removes the tutorial finger. An unchanged value returns right after
    /// that, and ViewBuff only adds Pnl_Buff on top of the current page. Any other page hides all
    /// page panels, then enables the panels of the chosen page.
    /// </summary>
    private HeroCoinPageName NowPage
    {
        get { return _NowPage; }
        set
        {
            // Runs before the equality check, so reassigning Tutorial removes the finger without
            // resetting _FingerTimer; FixedUpdate shows it again only when the timer equals 60, so
            // it stays hidden after that.
            PlayTutorialFinger(false);
            if (_NowPage == value)
            {
                return;
            }
            _NowPage = value;

            // ViewBuff keeps the current page visible; the next non-ViewBuff page hides Pnl_Buff
            // along with the others.
            if (value == HeroCoinPageName.ViewBuff)
            {
                GlobalFunction.SetActiveCarefully(Pnl_Buff.cachedGameObject, true);
                return;
            }
            else
            {
                // Every panel is cleared before the switch so only the chosen page's panels remain
                // active.
                GlobalFunction.SetActiveCarefully(Panel_Tutorial.cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Pnl_Confirm.cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Pnl_CollectCoin.cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Pnl_Backpack.cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Pnl_HeroInfo.cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Pnl_Intensify.cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Pnl_HeroMain.cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Pnl_Buff.cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Sprite_HCS_Icon.cachedGameObject, value != HeroCoinPageName.Backpack);
                GlobalFunction.SetActiveCarefully(Btn_EquipHero.gameObject, false);
                // Left disabled for every page here; ShowHeroSkill enables it again after setting
                // the page when materials exist.
                Obj_FunctionSwitch.enabled = false;
            }

            switch (value)
            {
                case HeroCoinPageName.Tutorial:
                    GlobalFunction.SetActiveCarefully(Panel_Tutorial.cachedGameObject, true);
                    // Restarts the count so FixedUpdate shows the finger 60 fixed steps after the
                    // tutorial page opens.
                    _FingerTimer = 0; //計時器初始化
                    break;
                case HeroCoinPageName.Backpack:
                    GlobalFunction.SetActiveCarefully(Pnl_Backpack.cachedGameObject, true);
                    break;
                case HeroCoinPageName.CollectCoin:
                    GlobalFunction.SetActiveCarefully(Pnl_CollectCoin.cachedGameObject, true);
                    break;
                case HeroCoinPageName.HeroSkill:
                    GlobalFunction.SetActiveCarefully(Pnl_HeroInfo.cachedGameObject, true);
                    GlobalFunction.SetActiveCarefully(Pnl_HeroMain.cachedGameObject, true);
                    GlobalFunction.SetActiveCarefully(Btn_GoIntensify.gameObject, true);
                    GlobalFunction.SetActiveCarefully(Btn_GoSkill.gameObject, false);
                    break;
                case HeroCoinPageName.Intensify:
                    GlobalFunction.SetActiveCarefully(Pnl_HeroInfo.cachedGameObject, true);
                    GlobalFunction.SetActiveCarefully(Pnl_Intensify.cachedGameObject, true);
                    GlobalFunction.SetActiveCarefully(Btn_GoIntensify.gameObject, false);
                    GlobalFunction.SetActiveCarefully(Btn_GoSkill.gameObject, true);
                    break;
            }
        }
    }

    #endregion

    /// <summary>
    /// 收集硬幣縮放尺寸
    /// </summary>
    Vector3 CollectCoinSize = new Vector3(0.7f, 0.7f, 0.7f);

    /// <summary>
    /// 基本界面啟動
    /// </summary>
    public void Awake()
    {
        //--元件連結初始化
        StartComponentLinks();

        //將硬幣預置物放入陣列
        AllCoinS[0] = UI_Select_Coin_0;
        AllCoinS[1] = UI_Select_Coin_1;
        AllCoinS[2] = UI_Select_Coin_2;
        AllCoinS[3] = UI_Select_Coin_3;
        // Transforms of the same four slots, read by CoinResize to scale each coin by its screen
        // height.
        SelectCoins[0] = UI_Select_Coin_0.transform;
        SelectCoins[1] = UI_Select_Coin_1.transform;
        SelectCoins[2] = UI_Select_Coin_2.transform;
        SelectCoins[3] = UI_Select_Coin_3.transform;
        //RankStars
        RankStars[0] = Sprite_RankStar0;
        RankStars[1] = Sprite_RankStar1;
        RankStars[2] = Sprite_RankStar2;
        RankStars[3] = Sprite_RankStar3;
        RankStars[4] = Sprite_RankStar4;
        RankStars[5] = Sprite_RankStar5;

        //教學畫面初始化
        Panel_Tutorial_Init();

        #region 事件連結

        //【硬幣選擇區】-移動硬幣
        UIEventListener.Get(UI_Select.gameObject).onDrag = Act_UI_Select;
        //【基本界面】-返回按鈕-關閉界面
        UIEventListener.Get(Btn_Basic_Back.gameObject).onClick =
            (UnityEngine.GameObject sender) =>
            {
                // Closing goes through the UI manager with this UI's id rather than deactivating
                // the object here.
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_HEROCOIN);
            };
        //【基本界面】-背景-關閉界面
        UIEventListener.Get(Sprite_Background_0.gameObject).onClick =
            (UnityEngine.GameObject sender) =>
            {
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_HEROCOIN);
            };

        //【下畫面】：英雄技能按鈕
        UIEventListener.Get(Btn_GoSkill.gameObject).onClick =
            (UnityEngine.GameObject sender) =>
            {
                // Returns from the level-up page to whatever page ShowHero picks for the centred
                // coin.
                ShowHero();
            };
        //【下畫面】：觀看效果按鈕
        UIEventListener.Get(Btn_ViewBuff.gameObject).onClick =
            (UnityEngine.GameObject sender) =>
            {
                // Opens the buff overlay on top of the current page.
                ShowViewBuff();
            };
        //【下畫面】：觀看效果按鈕-回到下畫面
        UIEventListener.Get(Btn_Buff_Back.gameObject).onClick =
            (UnityEngine.GameObject sender) =>
            {
                // ShowHero assigns a non-ViewBuff page, which hides Pnl_Buff again.
                ShowHero();
            };

        //【英雄硬幣介面-經驗提昇】-自動添加按鈕 onClick
        UIEventListener.Get(Btn_AddSource.gameObject).onClick = ClickEvent_AddSource;
        //【英雄硬幣介面-經驗提昇】-提昇按鈕 onClick
        UIEventListener.Get(Btn_Intensify.gameObject).onClick = ClickEvent_Intensify;

        //【主畫面上方】-開啟硬幣背包選擇界面
        UIEventListener.Get(Btn_HeroCoinSwitch.gameObject).onClick = ClickEvent_BackpackSwitch;

        //【下畫面經驗提昇】：【經驗提昇】按鈕
        UIEventListener.Get(Btn_GoIntensify.gameObject).onClick = ClickEvent_GoIntensify;

        //選擇鎮守硬幣按鈕
        UIEventListener.Get(Btn_EquipHero.gameObject).onClick =
            (UnityEngine.GameObject sender) =>
            {
                // Nothing happens when the centred coin already guards the town.
                if (Main.SaveData.CoinBag.DefCoinIdx == CurrentCoin.HeroId)
                {
                    return;
                }
                // After confirmation only the request is sent; DefCoinIdx is not changed here.
                GlobalFunction.MessageBox("英雄硬幣",
                        "確定改派遣此英雄來鎮守城鎮?",
                        () =>
                        {
                            Main.NetManage.SendMsg_019_004(CurrentCoin.HeroId);
                        },
                        () => { });
            };
        #endregion
        // Fixed captions for labels that no other method rewrites, except Lbl_Intensify_Percent
        // and Lbl_GI, which are set again later.
        Lbl_Intensify.text = "經驗提昇";
        Lbl_AddSource.text = "自動添加";
        Lbl_GS.text = "技能介紹";
        Lbl_Intensify_Caption.text = "選擇素材";
        Lbl_Basic_Title.text = "英雄硬幣";
        Lbl_Ribbon.text = "裝備中";
        Lbl_CC_Backpacke.text = "集滿三十枚「紀念銅幣」，即可取得「珍藏銀幣」。";
        Lbl_Backpacke.text = "所有素材";
        Lbl_EH.text = "鎮守城鎮";
        Lbl_Skill_Attack.text = " 攻擊技";
        Lbl_Skill_Defend.text = " 防守技";
        Lbl_Tutorial_Title.text = "教學說明";
        Lbl_Buff_Caption.text = "附加效果";

        // Starts the level-up button in its non-max look with _IsLvMax false, matching the state
        // SetBtnIntensify expects for its early return.
        Lbl_Intensify_Percent.text = string.Format("下一個等級 [00999D]{0}", 0);
        _IsLvMax = false;
        Lbl_GI.text = "經驗提昇";
        GlobalFunction.SetSprite(Sprite_GI_Bg, "BTN_001_N");
        GlobalFunction.SetSprite(Sprite_GI_Star_1, "star00");

        //--設定背包圖示
        GlobalFunction.SetSprite(Sprite_HCS_Icon, "Main_6");
        // The same sprite is used for the backpack switch icon and the backpack page picture.
        GlobalFunction.SetSprite(Sprite_Backpack, "Main_6");

        //--設定觀看效果圖示
       GlobalFunction.SetSprite(Sprite_VB_Icon, "AC003");
        // Adds a light effect at each button's own position, attached to that button.
        Main.RenderManager.ShowUILightObject(116, 0, Btn_HeroCoinSwitch.gameObject, Btn_HeroCoinSwitch.transform.position, Btn_HeroCoinSwitch.transform.position);
        Main.RenderManager.ShowUILightObject(116, 0, Btn_ViewBuff.gameObject, Btn_ViewBuff.transform.position, Btn_ViewBuff.transform.position);
    }
    /// <summary>
    /// Each frame rescales the coins by position, then applies the release inertia of ForceDecay2.
    /// </summary>
    private void Update()
    {
        CoinResize();
        ForceDecay2();
    }

    /// <summary>
    /// 教學頁停留一段時間後開啟教學指示
    /// </summary>
    private void FixedUpdate()
    {
        // The finger timer only advances while the tutorial page is showing.
        if (NowPage != HeroCoinPageName.Tutorial)
        {
            return;
        }
        // Fires once, at exactly 60 fixed steps; later steps only keep counting.
        if (_FingerTimer == 60)
        {
            PlayTutorialFinger(true);
        }
        _FingerTimer++;
    }

    /// <summary>
    /// 開啟界面
    /// </summary>
    public override void Open()
    {
        // Resources, carousel and page are refreshed from local save data before the coin data
        // request is sent.
        base.Open();
        ResourcesUpdate();
        // 0 wraps to 10, so the slots read entries 10, 1, 2 and 3 and hero 2 is centred until
        // EndOpen recentres.
        CoinIndex = 0;
        UpdateInfo();
        //--取得英雄硬幣資料
        Main.NetManage.SendMsg_019_001();
    }
    /// <summary>
    /// 開啟界面(播放動畫)
    /// </summary>
    /// <param name="AniPlayer"></param>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        // Unlike Open(), this overload does not call UpdateInfo, so the page is refreshed only
        // when EndOpen or a later step calls it.
        base.Open(AniPlayer);
        ResourcesUpdate();
        CoinIndex = 0;
        Main.NetManage.SendMsg_019_001();
    }
    /// <summary>
    /// 開啟完成-選取進駐城鎮硬幣
    /// </summary>
    public void EndOpen()
    {
        //--若沒有進駐硬幣，預設第一個硬幣進駐
        if (Main.SaveData.CoinBag.DefCoinIdx == 0)
        {
            // Picks the first hero 1..10 with a level of at least 1, marks it as defended locally
            // and on the server, and stops; if none qualifies nothing changes.
            for (byte i = 1; i <= 10; ++i)
            {
                if (Main.SaveData.CoinBag.CoinS[i].Lv >= 1)
                {
                    Main.SaveData.CoinBag.DefCoinIdx = i;
                    Main.NetManage.SendMsg_019_004(i);
                    // Subtracting 2 puts hero i in the centre slot: for i = 1 the index -1 wraps
                    // to 9 and the slots read 9, 10, 1 and 2.
                    CoinIndex = i - 2;
                    UpdateInfo();
                    break;
                }
            }
        }
        else
        {
            //進駐英雄硬幣的選取顯示
            CoinIndex = Main.SaveData.CoinBag.DefCoinIdx - 2;
            UpdateInfo();
        }
    }
    /// <summary>
    /// 關閉界面
    /// </summary>
    /// <param name="AniPlayer"></param>
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        // Only forwards to the base close.
        base.Close(AniPlayer);
    }

    #region 硬幣轉動功能實作

    /// <summary>
    /// 刷新硬幣轉盤
    /// </summary>
    public void UpdateDraggableRow()
    {
        // Reassigning the same value reruns the setter so the slots pick up changed save data.
        CoinIndex = CoinIndex;
        // Rebuilds the page only if the centre hero differs from the last one shown.
        UpdateInfo();
    }

    //滑動檢查開始
    private bool isTouched = false;
    /// <summary>
    /// Vertical drag speed, clamped to ±50 on drag; ForceDecay2 reduces it and moves the row with
    /// it after release.
    /// </summary>
    public float forceY = 0;
    /// <summary>
    /// Each drag event moves the row by force.y * fixedDeltaTime * 0.1, wraps it, stores the
    /// clamped speed and sets isTouched so the next decay pass skips one frame.
    /// </summary>
    private void Act_UI_Select(GameObject cast, Vector2 force)
    {
        isTouched = true;
        //Move
        Pnl_Dragable.Translate(Vector2.up * force.y * Time.fixedDeltaTime * 0.1f);
        //移動檢查
        OffsetCheck();
        forceY = Mathf.Clamp(force.y, -50f, 50f);

    }

    /// <summary>
    /// 力量轉弱
    /// </summary>
    private void ForceDecay()
    {
        // The frame right after a drag event keeps the speed unchanged.
        if (isTouched)
        {
            isTouched = false;
            return;
        }
        //Decay
        if (forceY != 0)
        {
            // Linear decay toward zero by DecayRate per call: forceY 1.0 becomes 0.7, forceY -0.2
            // becomes 0.
            float r = Mathf.Abs(forceY) - DecayRate;
            if (r <= 0)
            {
                forceY = 0;
            }
            else
            {
                forceY = r * Mathf.Sign(forceY);
            }
        }
        //Move
        Pnl_Dragable.Translate(Vector2.up * forceY * Time.fixedDeltaTime * 0.1f);
        //移動檢查
        OffsetCheck();
    }

    /// <summary>
    /// 檢查硬幣Y方向位置，超出範圍則轉到下一個硬幣
    /// </summary>
    private void OffsetCheck()
    {
        // Keeps the row within -150..90; crossing either end jumps to the other end without
        // carrying the overshoot and steps CoinIndex by one, with a sound.
        float r = Pnl_Dragable.localPosition.y;
        if (r > 90)
        {
            Pnl_Dragable.localPosition = new Vector3(0,-150, Pnl_Dragable.localPosition.z);
            CoinIndex += 1;
            Main.SoundManager.PlaySound(14);
        }
        if (r < -150)
        {
            Pnl_Dragable.localPosition = new Vector3(0, 90, Pnl_Dragable.localPosition.z);
            CoinIndex -= 1;
            Main.SoundManager.PlaySound(14);
        }
    }
    /// <summary>
    /// Runs each frame after release. It snaps the row to the centre once the speed is under 10,
    /// and otherwise moves the row with the current speed, removing 10 speed each time it crosses
    /// the centre.
    /// </summary>
    private void ForceDecay2()
    {
        // While any touch or the left mouse button is held, the drag events own the movement.
        if (Input.touchCount != 0 || Input.GetMouseButton(0))
        {
            return;
        }

        // Skips the first frame after a drag event, matching the isTouched rule in Act_UI_Select.
        if (isTouched)
        {
            isTouched = false;
            return;
        }
        // Slow rows snap to the centre and refresh the page; the zero check stops the refresh and
        // sound from repeating on every idle frame.
        if (Mathf.Abs(forceY) < 10)
        {
            if (Pnl_Dragable.localPosition == Vector3.zero)
            {
                return;
            }
            forceY = 0;
            Pnl_Dragable.localPosition = Vector3.zero;
            UpdateInfo();
            Main.SoundManager.PlaySound(14);
        }
        else if (forceY != 0)
        {
            //Decay
            if (!reset)
            {
                // Only once per wrap cycle (guarded by reset): when the row passes the centre in
                // its direction of motion, the speed drops by 10. With forceY 25 moving up,
                // crossing y > 0 gives 15.
                float r = Mathf.Sign(forceY);
                if (r > 0)
                {
                    Vector3 rPos = Pnl_Dragable.localPosition;
                    if (rPos.y > 0)
                    {
                        forceY -= 10;
                        reset = true;
                    }
                }
                else
                {
                    if (Pnl_Dragable.localPosition.y < 0)
                    {
                        forceY += 10;
                        reset = true;
                    }
                }
                //測試回歸位置，停止硬幣移動
                if (r != Mathf.Sign(forceY) || forceY == 0)
                {
                    // A speed cut to exactly 0 or past zero stops the row at the centre; from 10
                    // the cut gives 0.
                    forceY = 0;
                    Pnl_Dragable.localPosition = Vector3.zero;
                }
            }
        }
        //Move
        Pnl_Dragable.Translate(Vector2.up * forceY * Time.fixedDeltaTime * 0.1f);
        //移動檢查
        OffsetCheck2();
    }

    /// <summary>
    /// Set when ForceDecay2 has cut the speed for the current coin and cleared by OffsetCheck2 on
    /// wrap, so each coin passed allows one more cut.
    /// </summary>
    private bool reset = false;

    /// <summary>
    /// Wraps the row within -150..80 and carries the overshoot: y = 85 becomes -145 and y = -155
    /// becomes 75. Coins are rescaled before CoinIndex changes so the jump shows no scale pop.
    /// </summary>
    private void OffsetCheck2()
    {
        float r = Pnl_Dragable.localPosition.y;
        if (r > 80)
        {
            Pnl_Dragable.localPosition =
                new Vector3(0, -150 + (r - 80), Pnl_Dragable.localPosition.z);
            CoinResize();
            CoinIndex += 1;
            // Clearing reset allows ForceDecay2 one speed cut on the next coin.
            reset = false;
        }
        if (r < -150)
        {
            Pnl_Dragable.localPosition =
                    new Vector3(0, 80 + (r + 150), Pnl_Dragable.localPosition.z);
            CoinResize();
            CoinIndex -= 1;
            reset = false;
        }
    }
    #endregion

    #region 硬幣滾動大小功能實作

    /// <summary>
    /// 窗口可移動地區
    /// </summary>
    private Transform Pnl_Dragable;

    /// <summary>
    /// 4個硬幣預制物物件位置
    /// </summary>
    private Transform[] SelectCoins = new Transform[4];

    /// <summary>
    /// 依硬幣位置重設硬幣大小，越接近中央越大
    /// </summary>
    private void CoinResize()
    {
        // Scales by distance p from the world y -0.0703125: beyond 0.6 the scale is 1, inside it
        // grows linearly to 1.5, so p = 0.3 gives 1.25.
        for (int i = 0; i < 4; i++)
        {
            //取得硬幣位置
            float r = SelectCoins[i].position.y;
            //與中央的距離
            float p = Mathf.Abs(r + 0.0703125f);
            if (p > 0.6f)
            {
                SelectCoins[i].localScale = Vector3.one;
            }
            else
            {
                SelectCoins[i].localScale = Vector3.one * (1.5f - 0.5f * (p / 0.6f));
            }
        }
    }
    #endregion

    /// <summary>
    /// 更新資源顯示
    /// </summary>
    private void ResourcesUpdate()
    {
        // Copies the three resource counts from save data into their labels.
        Lbl_Stone.text = Main.SaveData.Stone.ToString();
        Lbl_Food.text = Main.SaveData.Food.ToString();
        Lbl_Energy.text = Main.SaveData.MagicBottleNum.ToString();
    }

    #region 功能實作

    #region 【上畫面】：英雄硬幣功能實作

    #region 收集硬幣功能實作

    /// <summary>
    /// 目前可取得硬幣 物件陣列
    /// </summary>
    private UI_CoinPrefab[] CollectCoinS;
    #endregion

    #region 背包功能實作

    /// <summary>
    /// 背包硬幣 物件陣列
    /// </summary>
    private UI_CoinPrefab[] BackPackCoinS;
    #endregion

    #region 英雄硬幣升級功能實作

    /// <summary>
    /// 素材硬幣物件陣列
    /// </summary>
    private SourceCoin[] IntensifySourceCoinS;

    /// <summary>
    /// 下畫面：素材選擇物件陣列
    /// </summary>
    private SelectSourceCoin[] IntensifySelectCoinS;
    #endregion

    #region 英雄硬幣功能附加效果實作-【觀看效果】

    /// <summary>
    /// 附加效果項目陣列
    /// </summary>
    private BuffItem[] AllBuffS;

    /// <summary>
    /// 硬幣附加效果
    /// </summary>
    public class BuffItem
    {
        /// <summary>
        /// Takes the first UILabel and the first UISprite found under the row object.
        /// </summary>
        public BuffItem(GameObject vObj)
        {
            _lbl = vObj.GetComponentInChildren<UILabel>();
            _sprite = vObj.GetComponentInChildren<UISprite>();
        }
        private UILabel _lbl;
        private UISprite _sprite;
        /// <summary>
        /// Color for owned buffs; unowned ones turn grey through hasBuff.
        /// </summary>
        private static Color Color_HasBuff = new Color(1.0f, 1.0f, 0.67f);
        public string text
        {
            get { return _lbl.text; }
            set { _lbl.text = value; }
        }

        /// <summary>
        /// Writes go through GlobalFunction.SetSprite, while reads return the sprite's current
        /// name.
        /// </summary>
        public string spriteName
        {
            get { return _sprite.spriteName; }
            set { GlobalFunction.SetSprite(_sprite, value); }
        }

        /// <summary>
        /// Write-only: it only recolours the label.
        /// </summary>
        public bool hasBuff
        {
            set
            {
                _lbl.color = value ? Color_HasBuff : Color.grey;
            }
        }
    }
    #endregion

    /// <summary>
    /// 教學指向按鈕物件
    /// </summary>
    private RenderLight _TutorialFinger;

    /// <summary>
    /// 【教學界面】初始化
    /// </summary>
    private void Panel_Tutorial_Init()
    {
        //英雄硬幣
        Lbl_Disable_Title.text = "不可使用";
        // Fixed tutorial texts, set once from Awake.
        Lbl_Disable_Info.text = "處於沉睡狀態的龍紋硬幣。";
        Lbl_Enable_Title.text = "可使用";
        Lbl_Enable_Info.text = "已進駐英靈的龍紋硬幣。\n蒐集越多，則越強大。";
        Lbl_Equip_Title.text = "觀看英雄";
        Lbl_Equip_Info.text = "撥動至鏡內即可觀看英雄，了解其詳細功用與狀態。";

        //--設定教學用硬幣
        UI_Enable_Coin.SetHero(HeroNameList.Alexander, 2);
        // Fixed heroes and levels for the tutorial samples, independent of save data.
        UI_Equip_Coin.SetHero(HeroNameList.Narcissus, 5);

        // Sets start-up visibility directly rather than through NowPage, so _NowPage is left
        // unchanged.
        GlobalFunction.SetActiveCarefully(Panel_Tutorial.cachedGameObject, true);
        GlobalFunction.SetActiveCarefully(Pnl_Confirm.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Pnl_CollectCoin.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Pnl_Backpack.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Pnl_HeroInfo.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Pnl_Intensify.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Pnl_HeroMain.cachedGameObject, false);
    }


    /// <summary>
    /// Filled in Awake from Sprite_RankStar0..5; index order decides which stars count as filled.
    /// </summary>
    UISprite[] RankStars = new UISprite[6];

    /// <summary>
    /// 星星進度設定
    /// </summary>
    /// <param name="value"></param>
    private void SetRankStar(int value)
    {
        // Stars with index below value get one sprite and the rest another; value 3 marks indices
        // 0-2.
        for (int i = 0; i < RankStars.Length; i++)
        {
            if (i >= value)
            {
                GlobalFunction.SetSprite(RankStars[i], "star03b");
            }
            else
            {
                GlobalFunction.SetSprite(RankStars[i], "star03");
            }
        }
    }

    /// <summary>
    /// 選取硬幣變更時刷新界面
    /// </summary>
    public void UpdateInfo()
    {
      
        // Skips the rebuild when the centre hero is the same as last time.
        if (_LastSelectCoinIdx == CurrentCoin.HeroId)
        {
            return;
        }

        //記錄目前選取的英雄
        _LastSelectCoinIdx = CurrentCoin.HeroId;

        // A recorded id of 0 makes ShowHero show the tutorial page.
        ShowHero();
    }

    /// <summary>
    /// Swaps the hero intro for star-up text. At levels other than 6 the text comes from the hero's
    /// mail_ID3 entry, at level 6 from mail_ID4.
    /// </summary>
    public void SetHeroStarUp()
    {
        GlobalFunction.SetActiveCarefully(Lbl_Hero_StarUp.cachedGameObject, true);
        GlobalFunction.SetActiveCarefully(Sprite_Hero_StarUp.cachedGameObject, true);
        GlobalFunction.SetActiveCarefully(Sprite_Hero_StarUp02.cachedGameObject, true);
        GlobalFunction.SetActiveCarefully(Lbl_Hero_Intro.cachedGameObject, false);
        if (Main.SaveData.CoinBag.CoinS[CurrentCoin.HeroId].Lv != 6)
        {
            Lbl_Hero_StarUp.text = Main.TableManager.GetMailData(Main.SaveData.CoinBag.CoinS[CurrentCoin.HeroId].GetHeroData().mail_ID3).message.Trim();
        }
        else
        {
            Lbl_Hero_StarUp.text = Main.TableManager.GetMailData(Main.SaveData.CoinBag.CoinS[CurrentCoin.HeroId].GetHeroData().mail_ID4).message.Trim();
        }
    }

    /// <summary>
    /// Resets the star-up view, then picks the page: tutorial when no hero was recorded, skill page
    /// for an owned coin, otherwise the collect page.
    /// </summary>
    public void ShowHero()
    {
        //--顯示英雄介紹，隱藏升星資訊
        GlobalFunction.SetActiveCarefully(Lbl_Hero_Intro.cachedGameObject, true);
        GlobalFunction.SetActiveCarefully(Lbl_Hero_StarUp.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Sprite_Hero_StarUp.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Sprite_Hero_StarUp02.cachedGameObject, false);

        //若未選取英雄硬幣，顯示教學界面
        if (_LastSelectCoinIdx == 0)
        {
            // Tutorial is chosen from _LastSelectCoinIdx, not from save data.
            ShowTutorial();
            return;
        }
        //--已取得的硬幣顯示技能，否則顯示收集進度
        RDBHeroCoin rHero = Main.SaveData.CoinBag.CoinS[CurrentCoin.HeroId];
        // A level above 0 means the coin is owned; at level 0 the copper collection progress is
        // shown.
        if (rHero.Lv > 0)
        {
            ShowHeroSkill(rHero);
        }
        else
        {
            ShowCollectCoin(rHero);
        }
    }


    /// <summary>
    /// Only sets the page; NowPage does the panel switching.
    /// </summary>
    public void ShowTutorial()
    {
        NowPage = HeroCoinPageName.Tutorial;
    }

    /// <summary>
    /// 【收集界面】顯示已收集的銅幣
    /// </summary>
    /// <param name="heroCoin"></param>
    public void ShowCollectCoin(RDBHeroCoin heroCoin)
    {
        // Shows the first CopperCoin of thirty copper slots for the selected hero, and asks the
        // server to act once the coins are enough.
        NowPage = HeroCoinPageName.CollectCoin;

        // The thirty slots are built once: slot 0 is the template and slots 1-29 are clones scaled
        // to CollectCoinSize, then reused on later calls.
        if (CollectCoinS == null)
        {
            CollectCoinS = new UI_CoinPrefab[30];
            CollectCoinS[0] = Coin_CC_0;
            for (byte i = 1; i < 30; ++i)
            {
                CollectCoinS[i] = GlobalFunction.CopySelf(Coin_CC_0.CachedObject, "Coin_CC_" + i)
                    .GetComponent<UI_CoinPrefab>();

                CollectCoinS[i].transform.localScale = CollectCoinSize;
            }
        }

        // With CopperCoin 12, slots 0-11 are active and 12-29 hidden; every slot is set to the
        // hero as a copper coin.
        for (byte i = 0; i < 30; ++i)
        {
            CollectCoinS[i].SetHero((HeroNameList)_LastSelectCoinIdx, 0);
            CollectCoinS[i].IsCopper = true;
            GlobalFunction.SetActiveCarefully(CollectCoinS[i].CachedObject, i < heroCoin.CopperCoin);
        }
        // Repositions after the visibility changes so active coins pack together.
        Grid_CollectCoin.Reposition();

        // Reaching 30 copper coins, or holding any silver coin, sends SendMsg_019_002 for this
        // hero.
        if (heroCoin.CopperCoin >= 30 || heroCoin.SilverCoin >= 1)
        {
            Main.NetManage.SendMsg_019_002(_LastSelectCoinIdx);
        }
    }

    /// <summary>
    /// 【英雄技能界面】顯示英雄資料、技能及經驗
    /// </summary>
    /// <param name="heroCoin"></param>
    public void ShowHeroSkill(RDBHeroCoin heroCoin)
    {
        // Fills the skill page for the centred hero: name, picture tint by level, intro,
        // attack/defend/passive skills, defend state, level-up switch, exp bar and stars.
        NowPage = HeroCoinPageName.HeroSkill;

        byte id = CurrentCoin.HeroId;
        HeroData Hero = Main.TableManager.GetHeroData(id);
        Lbl_Hero_Name.text = Hero.HeroName; //--顯示英雄名字
        GlobalFunction.SetSprite(Sprite_Hero_Photo, Hero.PicName);
        //--依等級套用英雄圖片顏色
        switch (heroCoin.Lv)
        {
            // Levels 1 to 6 each have their own tint; any other level keeps the current colour.
            case 1:
                Sprite_Hero_Photo.color = UI_CoinPrefab.HeroColorRank1;
                break;
            case 2:
                Sprite_Hero_Photo.color = UI_CoinPrefab.HeroColorRank2;
                break;
            case 3:
                Sprite_Hero_Photo.color = UI_CoinPrefab.HeroColorRank3;
                break;
            case 4:
                Sprite_Hero_Photo.color = UI_CoinPrefab.HeroColorRank4;
                break;
            case 5:
                Sprite_Hero_Photo.color = UI_CoinPrefab.HeroColorRank5;
                break;
            case 6:
                Sprite_Hero_Photo.color = UI_CoinPrefab.HeroColorRank6;
                break;
            default:
                break;
        }

        Lbl_Hero_Intro.text = Main.TableManager.GetMailData(Hero.mail_ID1).message;

        EffectData skill = Main.TableManager.GetEffectData(heroCoin.GetAtkSkillID());
        Lbl_Skill_Attack_Intro.text = Main.TableManager.GetMailData(skill.explain).message.Trim();
        // A CoinEffect of 0 shows the no-effect text instead of the percentage.
        Lbl_Skill_Attack_d.text = skill.CoinEffect != 0
                ? string.Format("此技能對將領效果-{0}％", skill.CoinEffect)
                : "此技能對將領無效";

        // The cost label shows the attack skill's Energy; the defend skill has no cost label here.
        Lbl_Skill_CostValue.text = string.Format("-{0}", skill.Energy);

        // The same variable is reused for the defend skill.
        skill = Main.TableManager.GetEffectData(heroCoin.GetDefSkillID());
        Lbl_Skill_Defend_Intro.text = Main.TableManager.GetMailData(skill.explain).message.Trim();
        Lbl_Skill_Defend_d.text = skill.CoinEffect != 0
            ? string.Format("此技能對將領效果-{0}％", skill.CoinEffect)
            : "此技能對將領無效";

        //--顯示硬幣被動技能
        EffectData data = Main.TableManager.GetEffectData(heroCoin.GetPassiveID());
        MailData mail = Main.TableManager.GetMailData(data.explain);
        // The passive message is formatted with the passive id, then passed through
        // GlobalFunction.FormatString.
        Lbl_Hero_Skill.text = GlobalFunction.FormatString(string.Format(mail.message, heroCoin.GetPassiveID()));

        GlobalFunction.SetSprite(Sprite_Hero_Skill, GetIconByEffectSet2(data.Set2));

        GlobalFunction.SetActiveCarefully(Lbl_Hero_Intro.gameObject, true);
        GlobalFunction.SetActiveCarefully(Lbl_Hero_StarUp.gameObject, false);
        GlobalFunction.SetActiveCarefully(Sprite_Hero_StarUp.gameObject, false);
        GlobalFunction.SetActiveCarefully(Sprite_Hero_StarUp02.gameObject, false);

        // True when the centred coin is already the defended one; it shows the ribbon and icon,
        // while the equip button itself always stays visible.
        bool canEquip = Main.SaveData.CoinBag.DefCoinIdx == CurrentCoin.HeroId;
        GlobalFunction.SetActiveCarefully(Btn_EquipHero.gameObject, true);
        GlobalFunction.SetActiveCarefully(Sprite_EH_Icon.cachedGameObject, canEquip);
        GlobalFunction.SetActiveCarefully(Pnl_Ribbon.cachedGameObject, canEquip);

        // Level 6 is treated as max for the button state, the function switch and the exp bar.
        var canLevelUp = Main.SaveData.CoinBag.CoinS[CurrentCoin.HeroId].Lv < 6;

        //--[英雄經驗提昇按鈕&顯示滿等字樣]
        SetBtnIntensify(!canLevelUp);
        //--控制可否點擊功能選項鈕--
        var HaveSource = false;
        // Hero ids 1..10 of CoinS are checked here. This check
        // controls whether the level-up switch is turned on.
        for (byte i = 1; i <= CoinCount; i++)
        {
            // Any copper or silver coin on any hero 1..10 counts as an available material.
            if (Main.SaveData.CoinBag.CoinS[i].CopperCoin > 0 ||
                Main.SaveData.CoinBag.CoinS[i].SilverCoin > 0)
            {
                HaveSource = true;
                break;
            }
        }
        // The switch needs both materials and room to level.
        Obj_FunctionSwitch.enabled = HaveSource && canLevelUp;

        if (heroCoin.Lv < 6)
        {
            //--顯示該英雄硬幣級別之經驗值比例條
            Slider_Exp.sliderValue = heroCoin.IntensifyProcess;

        }
        else
        {

            // At level 6 the bar is shown full.
            Slider_Exp.sliderValue = 1;
        }

        //--呈現經驗條上的進度%數
        Lbl_Exp_Percent.text = Slider_Exp.sliderValue.ToString("P0");
        // Lights as many rank stars as the coin level.
        SetRankStar(heroCoin.Lv);

    }

    /// <summary>
    /// Lists owned coins as materials: slots 0-9 show silver coins of heroes 1-10, slots 10-19
    /// copper coins of heroes 1-10, each with its count.
    /// </summary>
    public void ShowBackpack()
    {
        NowPage = HeroCoinPageName.Backpack;
        // Built once from the template; later calls reuse the same twenty slots.
        if (BackPackCoinS == null)
        {
            BackPackCoinS = new UI_CoinPrefab[20];
            BackPackCoinS[0] = UI_Select_Coin_00;
            // Renamed so the template and its clones share the BackPackCoin_ prefix.
            UI_Select_Coin_00.gameObject.name = "BackPackCoin_0";
            for (int i = 1; i < 20; i++)
            {

                BackPackCoinS[i] = GlobalFunction.CopySelf(UI_Select_Coin_00.gameObject, "BackPackCoin_" + i)
                    .GetComponent<UI_CoinPrefab>();
            }
        }

        // Slot i maps to a hero through GetHeroCoinBySpaceIdx: slot 3 is hero 4 silver, slot 12 is
        // hero 3 copper.
        for (byte i = 0; i < 20; i++)
        {
            if (i < CoinCount)
            {
                RDBHeroCoin hero = GetHeroCoinBySpaceIdx(i);
                if (hero.SilverCoin > 0)
                {
                    GlobalFunction.SetActiveCarefully(BackPackCoinS[i].CachedObject, true);
                    BackPackCoinS[i].SetHero((HeroNameList)hero.ID, 0);
                    BackPackCoinS[i].IsCopper = false;
                    BackPackCoinS[i].GetComponentInChildren<UILabel>().text = hero.SilverCoin.ToString();
                }
                else
                {
                    GlobalFunction.SetActiveCarefully(BackPackCoinS[i].CachedObject, false);
                }
            }
            else
            {
                RDBHeroCoin hero = GetHeroCoinBySpaceIdx(i);
                if (hero.CopperCoin > 0)
                {
                    GlobalFunction.SetActiveCarefully(BackPackCoinS[i].CachedObject, true);
                    BackPackCoinS[i].SetHero((HeroNameList)hero.ID, 0);
                    BackPackCoinS[i].IsCopper = true;
                    BackPackCoinS[i].GetComponentInChildren<UILabel>().text = hero.CopperCoin.ToString();
                }
                else
                {
                    GlobalFunction.SetActiveCarefully(BackPackCoinS[i].CachedObject, false);
                }
            }
        }
        // Repositions so hidden slots leave no gaps.
        Grid_BackPack.Reposition();
    }

    /// <summary>
    /// 【經驗提昇界面】顯示素材及選擇格
    /// </summary>
    public void ShowHeroIntensify()
    {

        // Shows the level-up page with current material counts and exp, and empties the five
        // selection slots.
        NowPage = HeroCoinPageName.Intensify;
        // First call only: twenty material slots are wrapped or cloned, each given its space index
        // and hero, with copper marked from index 10; then the five selection slots are wrapped
        // and emptied.
        if (IntensifySourceCoinS == null)
        {
            IntensifySourceCoinS = new SourceCoin[20];
            IntensifySourceCoinS[0] = new SourceCoin(Coin_Source_0);
            for (byte i = 1; i < 20; ++i)
            {
                IntensifySourceCoinS[i] = new SourceCoin(GlobalFunction.CopySelf(Coin_Source_0.CachedObject, "Coin_Source_" + i)
                    .GetComponent<UI_CoinPrefab>());
            }
            for (byte i = 0; i < 20; ++i)
            {
                RDBHeroCoin srcCoin = GetHeroCoinBySpaceIdx(i);
                IntensifySourceCoinS[i].Index = i;
                IntensifySourceCoinS[i].SetHero(srcCoin.ID);
                if (i >= CoinCount)
                {
                    //--銅幣
                    IntensifySourceCoinS[i].IsCopper = true;
                }
            }

            IntensifySelectCoinS = new SelectSourceCoin[5];
            IntensifySelectCoinS[0] = new SelectSourceCoin(Obj_SelectSource_0.gameObject);
            IntensifySelectCoinS[1] = new SelectSourceCoin(Obj_SelectSource_1.gameObject);
            IntensifySelectCoinS[2] = new SelectSourceCoin(Obj_SelectSource_2.gameObject);
            IntensifySelectCoinS[3] = new SelectSourceCoin(Obj_SelectSource_3.gameObject);
            IntensifySelectCoinS[4] = new SelectSourceCoin(Obj_SelectSource_4.gameObject);
            for (byte i = 0; i < 5; ++i)
            {
                IntensifySelectCoinS[i].SetHero(null);
            }
        }
        // Every call refreshes visibility, count and exp per slot; exp depends on the centred hero
        // through GetSourceExp.
        for (byte i = 0; i < 20; ++i)
        {
            //--依持有數量顯示銀幣和銅幣素材
            RDBHeroCoin hero = GetHeroCoinBySpaceIdx(i);
            if (i < CoinCount)
            {
                if (hero.SilverCoin > 0)
                {

                    IntensifySourceCoinS[i].IsShow = true;
                    IntensifySourceCoinS[i].SetValue(hero.SilverCoin, GetSourceExp(i));
                }
                else
                {
                    IntensifySourceCoinS[i].IsShow = false;
                }
            }
            else
            {
                if (hero.CopperCoin > 0)
                {
                    IntensifySourceCoinS[i].IsShow = true;
                    IntensifySourceCoinS[i].SetValue(hero.CopperCoin, GetSourceExp(i));
                }
                else
                {
                    IntensifySourceCoinS[i].IsShow = false;
                }
            }
        }

        // Clears the selection slots directly with SetHero(null), so no Intensify_Diselect or
        // sound runs here.
        for (byte i = 0; i < 5; ++i)
        {
            //--清空選擇格
            IntensifySelectCoinS[i].SetHero(null);
        }
        Grid_Source.Reposition();
        // Starts the remaining exp label from the hero's LeftExp before any material is chosen.
        Lbl_Intensify_Percent.text = string.Format("下一個等級 [00999D]{0}", Main.SaveData.CoinBag.CoinS[CurrentCoin.HeroId].LeftExp);

    }

    #region 硬幣附加效果-設定及呈現
    /// <summary>
    /// Overlays the buff list: one row per hero 1..10, showing the passive of its level,
    /// highlighted when owned, with a count of owned heroes.
    /// </summary>
    public void ShowViewBuff()
    {
        NowPage = HeroCoinPageName.ViewBuff;
        // The ten rows are built once from the parent of Lbl_Buff, cloned nine times.
        if (AllBuffS == null)
        {
            AllBuffS = new BuffItem[CoinCount];
            GameObject proto = Lbl_Buff.transform.parent.gameObject;
            AllBuffS[0] = new BuffItem(proto);
            for (int i = 1; i < CoinCount; ++i)
            {
                AllBuffS[i] = new BuffItem(GlobalFunction.CopySelf(proto, string.Format("Item_Buff_{0}", i)));
            }
        }

        //--計算已收集數量
        int value = 0;
        for (byte i = 0; i < CoinCount; i++)
        {
            RDBHeroCoin hero = GetHeroCoinBySpaceIdx(i);
            bool hasBuff = hero.Lv >= 1;
            // Owned heroes use passive offset Lv - 1 (level 3 gives Passive + 2); unowned ones use
            // the base passive.
            int lv = !hasBuff ? 0 : hero.Lv - 1;
            EffectData effect = Main.TableManager.GetEffectData((ushort)(Main.TableManager.GetHeroData(hero.ID).Passive + lv));
            // Same sprite naming as GetIconByEffectSet2.
            string sprName = string.Format("PR00{0}", (effect.Set2 - 22));
            AllBuffS[i].spriteName = sprName;
            string message = string.Format(Main.TableManager.GetMailData(effect.explain).message, effect.ID);
            AllBuffS[i].text = GlobalFunction.FormatString(message);
            AllBuffS[i].hasBuff = hasBuff;
            if (hasBuff)
            {
                // Counts owned heroes for the intro text.
                value++;
            }
        }

        Lbl_Buff_Intro.text = string.Format("效果永久持續，目前收集數量：{0}", value);
        Grid_Buff.Reposition();
    }
    #endregion

    /// <summary>
    /// 【經驗提昇】頁切換按鈕
    /// </summary>
    /// <param name="vSender"></param>
    private void ClickEvent_GoIntensify(GameObject vSender)
    {
        // At max level the level-up page is not opened.
        if (_IsLvMax)
        {
            return;
        }
        ShowHeroIntensify();
    }

    /// <summary>
    /// 【自動添加】按鈕-自動填入素材
    /// </summary>
    /// <param name="vSnder"></param>
    public void ClickEvent_AddSource(GameObject vSnder)
    {
        // Empties every selection slot, then fills them with the centred hero's copper then silver
        // coins, then with other heroes' coins in id order, and stops when the five slots are
        // full.
        int i;

        //--取消之前選取的素材
        for (i = 0; i < 5; i++)
        {
            //--選擇格有硬幣則退回
            if (IntensifySelectCoinS[i].HasCoin)
            {
                // ReturnCoin also refreshes each source count and plays a sound per slot.
                IntensifySelectCoinS[i].ReturnCoin();
            }
        }

        //--先處理自己
        RDBHeroCoin heroCoin = Main.SaveData.CoinBag.CoinS[CurrentCoin.HeroId];

        //--先放入自己的素材，若還有空格再放其他英雄的
        if (AddSource(heroCoin))
        {
            //--依序尋找其他英雄，空格用完則跳出迴圈
            for (int j = 1; j < CoinCount + 1; j++)
            {
                // The centred hero was added first, so it is skipped here.
                if (j == CurrentCoin.HeroId)
                {
                    continue;
                }
                heroCoin = Main.SaveData.CoinBag.CoinS[j];
                // AddSource returns false once the slots run out, which ends the search.
                if (!AddSource(heroCoin))
                {
                    break;
                }
            }
        }

        // Redraws each material's remaining count after the bulk fill.
        for (byte i2 = 0; i2 < 20; ++i2)
        {
            IntensifySourceCoinS[i2].UpdateNum(IntensifySourceCoinS[i2].CurrentNum);
        }

    }

    /// <summary>
    /// 【上畫面背包選擇功能】切換背包與英雄畫面
    /// </summary>
    /// <param name="vSender"></param>
    public void ClickEvent_BackpackSwitch(GameObject vSender)
    {
        // Toggles: from the backpack back to the hero page, from any other page to the backpack.
        if (NowPage == HeroCoinPageName.Backpack)
        {
            ShowHero();
        }
        else
        {
            ShowBackpack();
        }
    }

    /// <summary>
    /// 【硬幣升級】按鈕
    /// </summary>
    /// <param name="vSender"></param>
    public void ClickEvent_Intensify(GameObject vSender)
    {
        // Collects the coin prefabs of filled selection slots and sends them with the centred hero
        // id; nothing local changes here.
        List<UI_CoinPrefab> intensifyCoins = new List<UI_CoinPrefab>();
        for (int i = 0; i < 5; ++i)
        {
            // Index 255 marks an empty selection slot.
            if (IntensifySelectCoinS[i].Index == 255)
            {
                continue;
            }
            intensifyCoins.Add(IntensifySelectCoinS[i].GetCoinPrefab());
        }
        Main.NetManage.SendMsg_019_003(CurrentCoin.HeroId, intensifyCoins.ToArray());
    }

    /// <summary>
    /// 是否開啟硬幣教學指示
    /// </summary>
    /// <param name="vPlay"></param>
    private void PlayTutorialFinger(bool vPlay)
    {
        // True creates the finger effect once, at a fixed camera-space position; false destroys it
        // and runs a garbage collection.
        if (vPlay)
        {
            if (_TutorialFinger == null)
            {
                Vector3 vec = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(320, -250
                    , -360));
                _TutorialFinger = Main.RenderManager.ShowLightMoveLengthObject(64, 1, 2, 1, vec, null, GlobalFunction.RenderLightTop);
                // All particle systems of the effect are moved to layer 12.
                foreach (var p in _TutorialFinger.UIUnit.GetComponentsInChildren<ParticleSystem>())
                {
                    p.gameObject.layer = 12;
                }
            }
        }
        else
        {
            if (_TutorialFinger != null)
            {
                _TutorialFinger.Destroy();
                _TutorialFinger = null;
                GC.Collect();
            }
        }
    }

    //--經驗提昇按鈕滿等狀態切換
    private void SetBtnIntensify(bool vIsMax)
    {
        // No change when the state matches the cached _IsLvMax.
        if (vIsMax == _IsLvMax)
            return;

        if (vIsMax)
        {
            Lbl_GI.text = "已滿等";
            GlobalFunction.SetSprite(Sprite_GI_Bg, "BTN_032");
            GlobalFunction.SetSprite(Sprite_GI_Star_1, "star00_u");
        }
        else
        {
            Lbl_GI.text = "經驗提昇";
            GlobalFunction.SetSprite(Sprite_GI_Bg, "BTN_001_N");
            GlobalFunction.SetSprite(Sprite_GI_Star_1, "star00");
        }
        // Max level disables the button; the label and sprites switch between the max and normal
        // look.
        Btn_GoIntensify.enabled = !vIsMax;
        _IsLvMax = vIsMax;
    }

    /// <summary>
    /// 【經驗值提昇】依選擇的素材更新剩餘經驗
    /// </summary>
    private void Intensify_UpdateIntensifyExp()
    {
        // Sums the exp of the five slots (empty ones hold 0) and shows either the exp still
        // missing or the ready-to-level text.
        ushort exp = 0;
        for (byte i = 0; i < 5; i++)
        {
            exp += IntensifySelectCoinS[i].Exp;
        }
        // With LeftExp 100 and slots worth 40, 40 and 30, value is -10, so the ready text is
        // shown.
        int value = (Main.SaveData.CoinBag.CoinS[CurrentCoin.HeroId].LeftExp - exp);
        if (value > 0)
        {
            Lbl_Intensify_Percent.text = string.Format("下一個等級 [00999D]{0}", value);
        }
        else
        {
            Lbl_Intensify_Percent.text = "英雄可以升級了！";
        }
    }

    /// <summary>
    /// 將該英雄的所有銅幣及銀幣放入選擇格，空格不足時回傳false
    /// </summary>
    /// <param name="vHeroCoin"></param>
    /// <returns></returns>
    private bool AddSource(RDBHeroCoin vHeroCoin)
    {

        // Places one slot per copper coin (space ID + 9), then one per silver coin (space ID - 1):
        // hero 4 uses spaces 13 and 3. It returns false as soon as no slot is free.
        for (int i = 0; i < vHeroCoin.CopperCoin; ++i)
        {
            if (Intensify_GetSpace((byte)(vHeroCoin.ID + CoinCount - 1)) == 255)
            {
                return false;
            }

        }
        for (int i = 0; i < vHeroCoin.SilverCoin; ++i)
        {
            if (Intensify_GetSpace((byte)(vHeroCoin.ID - 1)) == 255)
            {
                return false;
            }
        }
        return true;

    }

    /// <summary>
    /// 將素材放入空的選擇格，回傳格子索引(255 = 無空格)
    /// </summary>
    /// <param name="vIdx"></param>
    /// <returns></returns>
    public byte Intensify_GetSpace(byte vIdx)
    {
        //依序尋找【升級用硬幣空格】
        for (byte i = 0; i < 5; i++)
        {
            //發現空格 
            if (!IntensifySelectCoinS[i].HasCoin)
            {
                // Fills the first empty slot with material vIdx, then sets its exp from the space
                // index and refreshes the remaining exp label.
                IntensifySelectCoinS[i].SetHero(IntensifySourceCoinS[vIdx]);
                IntensifySelectCoinS[i].SetAddExp(GetSourceExp(IntensifySelectCoinS[i].Index));
                Intensify_UpdateIntensifyExp();
                return i;
            }
        }
        // 255 means all five slots are full.
        return 255;
    }

    public byte Intensify_GetNum(byte vIdx)
    {
        // Counts selection slots holding space index vIdx.
        byte value = 0;
        for (int i = 0; i < 5; i++)
        {
            if (IntensifySelectCoinS[i].Index == vIdx)
            {
                value++;
            }
        }
        return value;
    }

    /// <summary>
    /// 取消選擇素材後更新素材數量及經驗
    /// </summary>
    /// <param name="vIdx"></param>
    public void Intensify_Diselect(byte vIdx)
    {
        // The slot is already cleared when this runs, so CurrentNum counts one fewer placed coin.
        IntensifySourceCoinS[vIdx].UpdateNum(IntensifySourceCoinS[vIdx].CurrentNum);
        Intensify_UpdateIntensifyExp();
    }

    private byte SpaceIdxToHeroID(byte vIdx)
    {
        // Copper spaces 10-19 map to heroes 1-10 by subtracting 9; silver spaces 0-9 by adding 1.
        if (SpaceIdxIsCopper(vIdx))
        {
            return (byte)(vIdx - (CoinCount - 1));
        }
        else
        {
            return (byte)(vIdx + 1);
        }
    }

    /// <summary>
    /// Spaces from CoinCount (10) upward are copper.
    /// </summary>
    private bool SpaceIdxIsCopper(byte vIdx)
    {
        return vIdx >= CoinCount;
    }

    private string GetIconByEffectSet2(byte vType)
    {
        // Builds the sprite name from Set2 minus 22.
        return string.Format("PR00{0}", vType - 22);
    }


    #region 硬幣素材格
    private RDBHeroCoin GetHeroCoinBySpaceIdx(byte vIdx)
    {
        // Indices above 20 get a new empty record; others are read from save data through
        // SpaceIdxToHeroID.
        if (vIdx > 20)
        {
            return new RDBHeroCoin();
        }
        return Main.SaveData.CoinBag.CoinS[SpaceIdxToHeroID(vIdx)];
    }

    /// <summary>
    /// 取得素材可提供的經驗值
    /// </summary>
    /// <param name="vIdx"></param>
    /// <returns></returns>
    private ushort GetSourceExp(byte vIdx)
    {
        // Exp comes from table parameter 247. For the centred hero, copper gives N2 and silver N1;
        // for other heroes, copper N4 and silver N3.
        byte heroId = SpaceIdxToHeroID(vIdx);
        RParm parm = Main.TableManager.GetParm(247);
        ushort exp = 0;
        //--素材與目前英雄相同時經驗值不同
        if (heroId == CurrentCoin.HeroId)
        {
            if (SpaceIdxIsCopper(vIdx))
            {
                exp = (ushort)parm.N2;
            }
            else
            {
                exp = (ushort)parm.N1;
            }
        }
        else
        {
            if (SpaceIdxIsCopper(vIdx))
            {
                exp = (ushort)parm.N4;
            }
            else
            {
                exp = (ushort)parm.N3;
            }
        }
        return exp;
    }
    /// <summary>
    /// 硬幣素材格子
    /// </summary>
    public class SourceCoin
    {
        #region Constructor
        /// <summary>
        /// 硬幣素材格子constructor
        /// </summary>
        /// <param name="vCoin"></param>
        public SourceCoin(UI_CoinPrefab vCoin)
        {
            // Searches all child labels, inactive ones included: the one named Lbl_20 becomes the
            // count label, and any other becomes the exp label, the last one found winning.
            UILabel[] lbl = vCoin.CachedObject.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < lbl.Length; ++i)
            {
                if (lbl[i].name == "Lbl_20")
                {
                    Lbl_Num = lbl[i];
                }
                else
                {
                    Lbl_Exp = lbl[i];
                }
            }

            _prefab = vCoin;

            // Clicking a material slot tries to place one more coin into a selection slot.
            UIEventListener.Get(vCoin.CachedObject).onClick = Click_Coin;
        }
        #endregion

        /// <summary>
        /// Space index 0-19 of this material, set by ShowHeroIntensify.
        /// </summary>
        public byte Index;
        private UI_CoinPrefab _prefab;
        /// <summary>
        /// Owned count from SetValue; the upper limit for placing this material.
        /// </summary>
        private byte _numMax = 0;
        private ushort _exp = 0;
        private UILabel Lbl_Num;
        private UILabel Lbl_Exp;

        #region 主要功能實作及屬性開放
        public byte HeroID
        {
            get { return _prefab.HeroId; }
        }

        public bool IsCopper
        {
            get { return _prefab.IsCopper; }
            set { _prefab.IsCopper = value; }
        }

        public void SetHero(byte vheroID)
        {
            _prefab.SetHero((HeroNameList)vheroID, 0);
        }

        /// <summary>
        /// Visibility is read and written on the coin object itself.
        /// </summary>
        public bool IsShow
        {
            get { return _prefab.CachedObject.activeSelf; }
            set { _prefab.CachedObject.SetActive(value); }
        }

        /// <summary>
        /// Resets the owned count and shows it in full, with the exp prefixed by '+'.
        /// </summary>
        public void SetValue(byte vNum, ushort vExp)
        {
            Lbl_Exp.text = "+" + vExp;
            Lbl_Num.text = vNum.ToString();
            _numMax = vNum;
            _exp = vExp;
        }


        #endregion

        #region 點選素材放入選擇格，素材數量減1
        /// <summary>
        /// Refuses when all owned coins are placed; owning 2 with 2 placed gives 3 &gt; 2.
        /// </summary>
        private void Click_Coin(GameObject vSender)
        {
            //--已放入選擇格的數量
            byte value = Main.UIManager.UIHeroCoin.Intensify_GetNum(Index);
            if (value + 1 > _numMax)
            {
                return;
            }
            // On success the label shows what is left: owning 3 with 1 placed shows 1.
            if (Main.UIManager.UIHeroCoin.Intensify_GetSpace(Index) != 255)
            {
                UpdateNum(_numMax - (value + 1));
            }
        }

        public void UpdateNum(int value)
        {
            Lbl_Num.text = value.ToString();
        }

        public byte NumMax
        {
            get { return _numMax; }
        }

        /// <summary>
        /// Owned count minus coins of this index in selection slots.
        /// </summary>
        public int CurrentNum
        {
            get
            {
                byte value = Main.UIManager.UIHeroCoin.Intensify_GetNum(Index);
                return _numMax - value;
            }
        }
        #endregion
    }

    /// <summary>
    /// 硬幣素材選擇格
    /// </summary>
    public class SelectSourceCoin
    {
        /// <summary>
        /// byte.MaxValue (255) marks an empty slot, the same value ClickEvent_Intensify and
        /// Intensify_GetSpace use.
        /// </summary>
        public byte Index = byte.MaxValue;
        public ushort Exp = 0;

        #region Constructor
        /// <summary>
        /// 硬幣素材選擇格constructor
        /// </summary>
        /// <param name="vObj"></param>
        public SelectSourceCoin(GameObject vObj)
        {
            // Finds the coin, label and sprite among the slot's children by exact object name,
            // inactive ones included; clicking the slot returns its coin.
            MonoBehaviour[] objs = vObj.GetComponentsInChildren<MonoBehaviour>(true);
            for (int i = 0; i < objs.Length; ++i)
            {
                switch (objs[i].gameObject.name)
                {
                    case "Coin_SelectSource":
                        if (objs[i] is UI_CoinPrefab)
                        {
                            _Coin = objs[i] as UI_CoinPrefab;
                        }
                        break;
                    case "Lbl_SelectSource":
                        if (objs[i] is UILabel)
                        {
                            Lbl_SelectSource = objs[i] as UILabel;
                        }
                        break;
                    case "Sprite_SelectSource":
                        if (objs[i] is UISprite)
                        {
                            Sprite_SelectSource = objs[i] as UISprite;
                        }
                        break;
                    default:
                        break;
                }
            }

            UIEventListener.Get(vObj).onClick =
                 (GameObject sender) =>
                 {
                     ReturnCoin();
                 };
        }
        #endregion

        private UI_CoinPrefab _Coin;
        private UILabel Lbl_SelectSource;
        private UISprite Sprite_SelectSource;

        /// <summary>
        /// 設定硬幣選取值
        /// </summary>
        /// <param name="vCoin"></param>
        public void SetHero(SourceCoin vCoin)
        {
            // Null empties the slot: index 255, exp 0, the placeholder sprite shown, label and
            // coin hidden.
            if (vCoin == null)
            {
                Index = byte.MaxValue;
                Exp = 0;
                GlobalFunction.SetActiveCarefully(Sprite_SelectSource.cachedGameObject, true);
                GlobalFunction.SetActiveCarefully(Lbl_SelectSource.cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(_Coin.CachedObject, false);
            }
            else
            {
                // Copies the material's index, hero and copper flag; the exp is set separately
                // through SetAddExp.
                Index = vCoin.Index;
                _Coin.SetHero((HeroNameList)vCoin.HeroID, 0);
                _Coin.IsCopper = vCoin.IsCopper;
                GlobalFunction.SetActiveCarefully(_Coin.CachedObject, true);
                GlobalFunction.SetActiveCarefully(Lbl_SelectSource.cachedGameObject, true);
                GlobalFunction.SetActiveCarefully(Sprite_SelectSource.cachedGameObject, false);
            }

        }

        /// <summary>
        /// 是否已有選擇硬幣
        /// </summary>
        public bool HasCoin
        {
            get { return Index != byte.MaxValue; }
        }

        /// <summary>
        /// 選擇硬幣退回
        /// </summary>
        public void ReturnCoin()
        {
            if (Index == byte.MaxValue)
            {
                return;
            }
            // The index is saved before SetHero(null) clears it, so Intensify_Diselect refreshes
            // the right material.
            byte value = Index;
            SetHero(null);
            Main.UIManager.UIHeroCoin.Intensify_Diselect(value);
            Main.SoundManager.PlaySound(5);
        }



        /// <summary>
        /// Shows the exp with a '+' and stores it for Intensify_UpdateIntensifyExp.
        /// </summary>
        public void SetAddExp(ushort vExp)
        {
            Lbl_SelectSource.text = string.Format("+{0}", vExp);
            Exp = vExp;
        }

        /// <summary>
        /// Falls back to a newly constructed prefab when no coin component was found.
        /// </summary>
        public UI_CoinPrefab GetCoinPrefab()
        {
            if (_Coin == null)
            {
                return new UI_CoinPrefab();
            }
            return _Coin;
        }
    }
    #endregion

    #endregion


    #endregion
   
}
