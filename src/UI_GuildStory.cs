/*
 * Builds and runs a guild story map screen. It finds scene components by GameObject name and
 * clones hidden templates into mission buttons, connecting dots, story blocks with gold chests,
 * and replay rows. When opened, it refreshes all of them from Main.SaveData. Clicks on missions,
 * chests, replay rows and the reset and reward boxes check the saved limits and then send network
 * messages through Main.NetManage, while public methods such as UpdateReplayList and DrawTreasure
 * take results back in. Awake must run StartComponentLinks before Init, Init prepares the
 * templates before cloning, and CreateMission must run before CreateStory. The reward draw is a
 * chain of rotation-tween callbacks over six cards that share the NowDraw fields and FackInfoList,
 * and the Drawing flag blocks other draws until the chosen card finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_GuildStory : UIBase
{
    #region AUTO_GEN

    #region Name
    /// <summary>
    /// Each *_Templet name is the child name looked up on a fresh clone with FindChild. The
    /// matching name without the suffix, plus a running index, is what that child is renamed to, so
    /// the children of every clone end up with distinct names such as Slider_3.
    /// </summary>
    private const string NAME_ICON_TEMPLTE = "Sprite_Icon_Templet";
    private const string NAME_ICON = "Sprite_Icon_";

    private const string NAME_SLIDER_TEMPLET = "Slider_Templet";
    private const string NAME_SLIDER = "Slider_";

    private const string NAME_SLIDER_BG_TEMPLET = "Sprite_SliderBG_Templet";
    private const string NAME_SLIDER_BG = "Slider_BG_";

    private const string NAME_SLIDER_FG_TEMPLET = "Sprite_SliderFG_Templet";
    private const string NAME_SLIDER_FG = "Slider_FG_";

    private const string NAME_SPRITE_NORMALTREASURE_TEMPLET = "Sprite_Icon_Normal_Treasure_Templet";
    private const string NAME_SPRITE_NORMALTREASURE = "Sprite_Icon_Normal_Treasure_";

    private const string NAME_LBL_BTN_MISSION_NAME_TEMPLET = "Lbl_Btn_Mission_Name_Templet";
    private const string NAME_LBL_BTN_MISSION = "Lbl_Btn_Mission_Name_";

    /// <summary>
    /// Formats with {0:000} pad the running index to three digits, so clone number 7 is named
    /// MissionObj007 and clone 12 StoryObj012.
    /// </summary>
    private const string NAME_MISSIONOBJ = "MissionObj{0:000}";
    /// <summary>
    /// Dot names carry the route index and the dot index along that route, so the sixth dot of
    /// route 2 becomes ConnectPoint_2_5.
    /// </summary>
    private const string NAME_CONNECTPOINT = "ConnectPoint_{0}_{1}";
    private const string NAME_NORMALTREASUREOBJ = "NormalTreasureObj{0:000}";
    private const string NAME_STORYOBJ = "StoryObj{0:000}";
    private const string NAME_CHAPTER_LINE = "Sprite_Chapter{0:000}";
    private const string NAME_CHAPTER = "Lbl_Chapter{0:000}";
    private const string NAME_CHAPTER_STATE = "Lbl_Chapter_State{0:000}";

    private const string NAME_STORY_BG_TEMPLET = "Sprite_StoryBG_Templet";
    private const string NAME_STORY_BG = "Sprite_StoryBG_";
    private const string NAME_STORY_ARW_TEMPLET = "Sprite_StoryArw_Templet";
    private const string NAME_STORY_ARW = "Sprite_StoryArw_";
    private const string NAME_STORY_TBG_TEMPLET = "Sprite_StoryTitleBG_Templet";
    private const string NAME_STORY_TBG = "Sprite_StoryTitleBG_";
    private const string NAME_STORY_TEMPLET = "Lbl_Story";
    private const string NAME_STORY = "Lbl_Story_";
    private const string NAME_STORY_DESCP_TEMPLET = "Lbl_Story_Desp_Templet";
    private const string NAME_STORY_DESCP = "Lbl_Story_Desp_";
    private const string NAME_REPLAYOBJ = "ReplayObj{0:000}";
    private const string NAME_TEAM_TEMPLET_LBL_NAME = "Lbl_Name_Templet";
    private const string NAME_TEAM_LBL_NAME = "Lbl_Name_";
    private const string NAME_TEAM_TEMPLET_LBL_MISSION = "Lbl_Mission_Templet";
    private const string NAME_TEAM_LBL_MISSION = "Lbl_Mission_";
    private const string NAME_TEAM_TEMPLET_LBL_POINT = "Lbl_Point_Templet";
    private const string NAME_TEAM_LBL_POINT = "LblPoint_";
    private const string NAME_TEAM_TEMPLET_LBL_SPRITE_ARROW = "Sprite_Arrow_Templet";
    private const string NAME_TEAM_LBL_SPRITE_ARROW = "Sprite_Arrow_";
    /// <summary>
    /// Mission label format filled with the map number and the mission number within that map; for
    /// example, 2 and 11 give "2-11". The same decode feeds it in four places in this class.
    /// </summary>
    public const string FORMAT_MISSION_NAME = "{0}-{1}";
    /// <summary>
    /// Prefixes the story point gain in a replay row with a plus sign, so 40 is shown as "+40".
    /// </summary>
    private const string FORMAT_STORY_NAME = "+{0}";

    /// <summary>
    /// Names given to each per-chapter gold chest clone and to its sprite and label children,
    /// indexed by the story position at the time of cloning.
    /// </summary>
    private const string NAME_CHAPTER_GOLDT_DELEGATE = "Lbl_GoldT_Delegate_Chapter{0:000}";
    private const string NAME_CHAPTER_GOLDT_SPRITE = "Lbl_GoldT_Sprite_Chapter{0:000}";
    private const string NAME_CHAPTER_GOLDT_LBL = "Lbl_GoldT_Lbl_Chapter{0:000}";
    #endregion

    #region UI Variable
    // 底板
    public UIPanel Pnl_BG;
    public UISprite Sprite_BBG;
    // 時間 
    public UIPanel Pnl_FG;
    //Sprite 時間 
    public UISprite Sprite_Time_BG;
    //Sprite 已累積Point 
    public UISprite Sprite_Point_BG;
    //Label 關卡剩餘時間倒數 
    public UILabel Lbl_Time;
    //Label 已累積Point
    public UILabel Lbl_Pt;
    //Label 已累積Point數值 
    public UILabel Lbl_Pt_Num;
    // Sprite 底色 
    public UISprite Sprite_TeamUp_BG;
    // Sprite 排序底色 
    public UISprite Sprite_SortReplayType_BG;
    // Sprite 戰役底色 
    public UISprite Sprite_SelectWarID_BG;
    // Label 本日戰歷 
    public UILabel Lbl_TeamUp;
    // 開戰名單 
    public UIPanel Pnl_TeamUp;
    // Pnl 開戰名單 可拖曳 
    public UIDraggablePanel Pnl_TeamUp_Draggable;
    /// <summary>
    /// Grid that lays out the cloned replay rows; CreateReplaylist repositions it after every
    /// rebuild.
    /// </summary>
    public UIGrid Grid_TeamUp;
    // Btn_Templet 
    public UIButtonDelegate Team_Templet;
    // Btn_Templet 
    public UILabel Lbl_Name_Templet;
    // Btn_Templet 
    public UILabel Lbl_Mission_Templet;
    // Btn_Templet 
    public UILabel Lbl_Point_Templet;
    // Btn_Templet 
    public UISprite Sprite_Arrow_Templet;
    // Btn_Templet 
    public UISprite Sprite_TeamLine_Templet;
    // 故事列表
    public UIPanel Pnl_Story;
    // 戰報 可拖曳 
    public UIDraggablePanel Pnl_Story_UIDraggablePanel;
    // 故事列表 捲軸 
    public UITiledSprite Sprite_Scroll;
    // Sprite 定位連接點 
    public UISprite Sprite_ConnectPoint;
    // 通關故事 按鈕 
    public UIButtonDelegate Btn_Templat_Delegate;
    // Sprite 圖 
    public UISprite Sprite_Icon_Templet;
    // LightBar 可戰鬥強度 
    public UISlider Slider_Templet;
    // 可戰鬥強度 背景 
    public UISprite Sprite_SliderBG_Templet;
    // 可戰鬥強度 前景 
    public UISprite Sprite_SliderFG_Templet;
    // Sprite 故事框 
    public UISprite Sprite_StoryBG_Templet;
    public UISprite Sprite_StoryArw_Templet;
    // Sprite  標題BG
    public UISprite Sprite_StoryTitleBG_Templet;
    // 故事 標題 
    public UILabel Lbl_Story;
    // 故事內容 
    public UILabel Lbl_Story_Desp_Templet;
    // Sprite 故事節點連接線 
    public UISprite Sprite_ChapterLine;
    // 故事節點 
    public UILabel Lbl_Chapter;
    // 故事節點 解鎖條件 
    public UILabel Lbl_Chapter_State;

    /// <summary>
    /// Back button; Init routes its click to OnClose_Event.
    /// </summary>
    public UIButtonDelegate BK_Delegate;

    /// <summary>
    /// Caption of the sort mode; SortByType rewrites it whenever the mode is applied.
    /// </summary>
    public UILabel Lbl_SortReplayType;

    /// <summary>
    /// Caption of the war group selector.
    /// </summary>
    public UILabel Lbl_WarID;
    //回播 Label PlayerName 
    public UILabel Lbl_BoxPlayerName;
    //回播 Label StoryPoint 
    public UILabel Lbl_BoxStoryPoint;
    //回播 MissionName
    public UILabel Lbl_BoxMissionName;
    // Label 耗時 
    public UILabel Lbl_BoxUsingTime;
    // Label 耗時數值 
    public UILabel Lbl_BoxUsingTimeValue;
    // Label 擊殺部隊 
    public UILabel Lbl_BoxKillTroop;
    // Label 擊殺部隊數值 
    public UILabel Lbl_BoxKillTroopValue;
    // Label 發現建築 
    public UILabel Lbl_BoxDestoyBuilding;
    // Label 發現建築數值 
    public UILabel Lbl_BoxDestoyBuildingValue;
    // Label 公會貢獻 
    public UILabel Lbl_Contribution;
    // Label 靈魂幣 
    public UILabel Lbl_Soul;
    // Label 觀看回播 
    public UILabel Lbl_Replay;
    // Btn_Replay 
    public UIButtonDelegate Btn_Replay_Delegate;
    // Label 觀看回播 
    public UILabel Lbl_Btn_Replay_Close;
    // Btn_Replay 
    public UIButtonDelegate Btn_Replay_Close_Delegate;

    /// <summary>
    /// Scale tween on the challenge reward button. FreshChallengeTreasure enables it only while
    /// draws remain.
    /// </summary>
    public TweenScale Tween_ChallengeTreasure_Btn;

    /// <summary>
    /// Sliced sprites whose sprite names are fixed once by InitSprite.
    /// </summary>
    public UISlicedSprite SSprite_ReplayBox_Leaf1;
    public UISlicedSprite SSprite_ReplayBox_Leaf2;
    public UISlicedSprite SSprite_ChallengeTreasure0;
    public UISlicedSprite SSprite_ChallengeTreasure1;
    public UISlicedSprite SSprite_ChallengeTreasure2;
    public UISlicedSprite SSprite_ChallengeTreasure3;
    public UISlicedSprite SSprite_TreasureBox_Leaf1;
    public UISlicedSprite SSprite_TreasureBox_Leaf2;
    // Label Number 
    public UILabel ChallengeTreasure_RedLabel;
    // Sprite Red_BG 
    public UISprite ChallengeTreasure_RedBG;
    // Sprite Treasure1 
    public UISprite Sprite_TreasureBox_Treasure1;
    // Sprite Treasure2 
    public UISprite Sprite_TreasureBox_Treasure2;
    // Sprite Treasure3 
    public UISprite Sprite_TreasureBox_Treasure3;
    // Sprite Treasure4 
    public UISprite Sprite_TreasureBox_Treasure4;
    // Sprite Treasure5 
    public UISprite Sprite_TreasureBox_Treasure5;
    // Sprite Treasure6 
    public UISprite Sprite_TreasureBox_Treasure6;
    //// Btn_OK 
    public UIButtonDelegate Delegate_TreasureBox_Treasure1;
    //// Btn_OK 
    public UIButtonDelegate Delegate_TreasureBox_Treasure2;
    //// Btn_OK 
    public UIButtonDelegate Delegate_TreasureBox_Treasure3;
    //// Btn_OK 
    public UIButtonDelegate Delegate_TreasureBox_Treasure4;
    //// Btn_OK 
    public UIButtonDelegate Delegate_TreasureBox_Treasure5;
    //// Btn_OK 
    public UIButtonDelegate Delegate_TreasureBox_Treasure6;
    // TreaureBox_Twen1 
    public TweenRotation Twen_TreasureBox_Treasure1;
    // TreaureBox_Twen2 
    public TweenRotation Twen_TreasureBox_Treasure2;
    // TreaureBox_Twen3 
    public TweenRotation Twen_TreasureBox_Treasure3;
    // TreaureBox_Twen4 
    public TweenRotation Twen_TreasureBox_Treasure4;
    // TreaureBox_Twen5 
    public TweenRotation Twen_TreasureBox_Treasure5;
    // TreaureBox_Twen6 
    public TweenRotation Twen_TreasureBox_Treasure6;
    // Lbl_TreasureNum_01 
    public UILabel Lbl_TreasureNum_01;
    // Lbl_TreasureNum_02 
    public UILabel Lbl_TreasureNum_02;
    // Lbl_TreasureNum_03 
    public UILabel Lbl_TreasureNum_03;
    // Lbl_TreasureNum_04 
    public UILabel Lbl_TreasureNum_04;
    // Lbl_TreasureNum_05 
    public UILabel Lbl_TreasureNum_05;
    // Lbl_TreasureNum_06 
    public UILabel Lbl_TreasureNum_06;
    // Lbl_GET01 
    public UILabel Lbl_GET01;
    // Lbl_GET02 
    public UILabel Lbl_GET02;
    // Lbl_GET03 
    public UILabel Lbl_GET03;
    // Lbl_GET04 
    public UILabel Lbl_GET04;
    // Lbl_GET05 
    public UILabel Lbl_GET05;
    // Lbl_GET06 
    public UILabel Lbl_GET06;
    // TreasureBox_Treasure1_BG 
    public UISprite Sprite_TreasureBox_Treasure1_BG;
    // TreasureBox_Treasure2_BG 
    public UISprite Sprite_TreasureBox_Treasure2_BG;
    // TreasureBox_Treasure3_BG 
    public UISprite Sprite_TreasureBox_Treasure3_BG;
    // TreasureBox_Treasure4_BG 
    public UISprite Sprite_TreasureBox_Treasure4_BG;
    // TreasureBox_Treasure5_BG 
    public UISprite Sprite_TreasureBox_Treasure5_BG;
    // TreasureBox_Treasure6_BG 
    public UISprite Sprite_TreasureBox_Treasure6_BG;
    // Sprite 黑幕 
    public UIButtonDelegate Sprite_ReplayBox_BG3_delegate;
    // 寶箱BG 
    public UIPanel Panel_ReplayBoxBG;
    // 上一部排序 按鈕 
    public UIButtonDelegate SortReplayType_Pre_Delegate;
    // 下一部排序 按鈕 
    public UIButtonDelegate SortReplayType_Next_Delegate;
    // 上一部戰爭 按鈕 
    public UIButtonDelegate SelectWarID_Pre_Delegate;
    // 下一部戰爭 按鈕 
    public UIButtonDelegate SelectWarID_Next_Delegate;

    /// <summary>
    /// Mission name label inside the mission button template; every mission clone carries its own
    /// copy, which CreateMission renames and refonts.
    /// </summary>
    public UILabel Lbl_Btn_Mission_Name;

    /// <summary>
    /// Label of the gold chest template. CreateStory clears each cloned label, and
    /// SparkleGoldTreasure later fills it with a percentage.
    /// </summary>
    public UILabel Lbl_GoldT;

    public UISprite Sprite_GoldT;

    /// <summary>
    /// Gold chest button template. InitTemplate hides it, and CreateStory and AddFinalGoldTreasure
    /// clone it.
    /// </summary>
    public UIButtonDelegate Btn_GoldT_Delegate;

    /// <summary>
    /// Normal chest template that CreateMission clones once per mission.
    /// </summary>
    public UIButtonDelegate Btn_Normal_Treasure_Delegate;

    public UISprite Sprite_Icon_Normal_Treasure;

    //標題那一行
    public UILabel Lbl_ChallengeTimes;
    //標題那一行(重置字樣)
    public UILabel Lbl_ChallengeTimesBox_State;
    //重置按紐
    public UILabel Lbl_ChallengeTimesBox_Btn_Times;
    //重置BG
    public UIButtonDelegate SSprite_ChallengeTimesBox_BG3_Delegate;
    //挑戰次數Box的重置 
    public UIButtonDelegate ChallengeTimesBox_Btn_Delegate;
    //UI 面板上 的挑戰次數 
    public UIButtonDelegate Sprite_ChallengeTimes_Delegate;
    //挑戰次數Box
    public UIPanel Panel_ChallengeTimesBox;
    //挑戰獎勵 字樣
    public UILabel Lbl_ChallengeTreasure;
    //挑戰獎勵 按鈕 
    public UIButtonDelegate ChallengeTreasure_Delegate;

    //達成XX(PT) 
    public UILabel Lbl_GetCardTitle;
    //達成XX(PT) 
    public UILabel Lbl_GetCard_Point;
    //可抽選一品項
    public UILabel Lbl_GetCardState;
    //可抽選一品項 可抽次數
    public UILabel Lbl_GetCardTimes;
    //挑戰獎勵BG
    public UIButtonDelegate SSprite_TreasureBox_BG3_Delegate;
    // Label 翻了好開心ㄛ～ 
    public UILabel Lbl_TreasureBox_OK;
    // 翻了好開心ㄛ～ OK 按鈕 
    public UIButtonDelegate TreasureBox_Btn_OK_Delegate;
    // 挑戰獎勵的BG 
    public UIPanel Panel_TreasureBoxBG;

    //挑戰次數Box標題文字
    public UILabel Lbl_ChallengeTimes_State;

    /// <summary>
    /// Troop shortcut button and its decorations; Init binds the click to ShowTroop.
    /// </summary>
    public UIButtonDelegate TroopCoin_Button_Delegate;
    public UISprite TroopCoin_Sprite_Fort;
    public UILabel TroopCoin_Label;
    public UISprite TroopCoin_Sprite_00;
    public UISprite TroopCoin_Sprite_01;
    public UISprite TroopCoin_Sprite_02;

    /// <summary>
    /// Components found on the Btn_SkillLaunch object; StartComponentLinks sorts them into these
    /// fields by type.
    /// </summary>
    public UIButton Btn_SkillLaunch;
    public UIButtonScale Btn_SkillLaunch_Scale;
    public UIButtonOffset Btn_SkillLaunch_Offset;
    public UIButtonSound Btn_SkillLaunch_Sound;
    public UIButtonDelegate Btn_SkillLaunch_Delegate;

    public UILabel Lbl_SkillLaunch;
    public UISprite SSprite_Btn_SkillLaunch;
    #endregion
    /// <summary>
    /// True while a challenge reward flip runs. DrawTreasure sets it, and FinishForthTurnRownd or
    /// FreshChallengeTreasure clears it. While it is set, both a new draw and closing the reward
    /// box are refused.
    /// </summary>
    private bool Drawing;

    /// <summary>
    /// Header tint for the replay list when the shown war group is today's war.
    /// </summary>
    private readonly Color ThisWarColor = new Color(194f / 255f, 49f / 255f, 49f / 255f);

    /// <summary>
    /// Header tint for any earlier war group.
    /// </summary>
    private readonly Color PreWarColor = new Color(49f / 255f, 170f / 255f, 194f / 255f);

    /// <summary>
    /// Outline and text colours for replay rows whose record has IsLastHit equal to 1.
    /// </summary>
    private readonly Color LastHitColor_PlayerName_OutLine = new Color(193f / 255f, 136f / 255f, 84f / 255f);

    private readonly Color LastHitColor_MissionName_OutLine = new Color(206f / 255f, 157f / 255f, 53f / 255f);

    private readonly Color LastHitColor_GoldColor = new Color(249f / 255f, 250f / 255f, 106f / 255f);

    /// <summary>
    /// Outline and text colours for every other replay row.
    /// </summary>
    private readonly Color NormalColor_PlayerName_OutLine = new Color(9f / 255f, 51f / 255f, 62f / 255f);

    private readonly Color NormalColor_MissionName_OutLine = new Color(7f / 255f, 42f / 255f, 51f / 255f);

    private readonly Color NormalColor = new Color(51f / 255f, 191f / 255f, 202f / 255f);

    /// <summary>
    /// Handles to one cloned mission button and its children. Copies of this struct read from
    /// MissionList hold the same Unity object references, so setting text or active state through a
    /// copy still changes the scene.
    /// </summary>
    private struct MissionObj
    {
        public GameObject Obj;
        public UIButtonDelegate Delegate;
        public UISprite Icon;
        public UISlider Slider;
        public UISprite Slider_BG;
        public UISprite Slider_FG;
        public UILabel Lbl_MissionName;
        public UIButtonDelegate NormalTreasure_Delegate;
        public UISprite NormalTreasureSprite;
    }

    /// <summary>
    /// Template handles filled by InitTemplate from the scene objects. CreateMission clones
    /// Template.Obj and Template.NormalTreasure_Delegate, and CreateStory borrows the template's z
    /// and icon depth.
    /// </summary>
    private MissionObj Template;

    /// <summary>
    /// Icon scales chosen by FreshFieldPoints: 111 by 90 for a locked mission and 120 by 120 for an
    /// unlocked one.
    /// </summary>
    private readonly Vector3 Lockcastle_Scale = new Vector3(111f, 90f, 1f);
    private readonly Vector3 UNLockcastle_Scale = new Vector3(120f, 120f, 1f);
    /// <summary>
    /// Fixed scale given to each story foreground icon after MakePixelPerfect in CreateStory.
    /// </summary>
    private readonly Vector3 HeroPic_Scale = new Vector3(250f, 250f, 1f);
    /// <summary>
    /// Scale of each mission name label after CreateMission swaps its font.
    /// </summary>
    private readonly Vector3 MissionName_Scale = new Vector3(15f, 15f, 1f);

    /// <summary>
    /// One entry per GuildMapTable row, in table order; the Delegate.Tag of each entry is that
    /// row's ID.
    /// </summary>
    private List<MissionObj> MissionList;

    /// <summary>
    /// Handles to one story block: the cloned text panel, its background and foreground icons, the
    /// chapter divider and requirement label, and the gold chest button with its light and tween.
    /// </summary>
    private struct StoryObj
    {
        public GameObject Obj;
        public UISprite BG;
        public UISprite Arrow;
        public UISprite TitleBG;
        public UILabel Title;
        public UILabel Descp;
        public UISprite IconBG;
        public UISprite Icon;
        public UISprite PointLine;
        public UILabel Point;
        public UILabel Gold_Treasure_Lable;
        public UISprite Gold_Treasure_Sprite;
        public UIButtonDelegate Gold_Treasire_Delegate;

        /// <summary>
        /// The light and the pulse tween start out null. SparkleGoldTreasure creates them on first
        /// use and reuses them after that.
        /// </summary>
        public RenderLight goldTL;
        public TweenScale goldTTS;

        /// <summary>
        /// Writes the percentage label, then turns the chest light and pulse on or off. This struct
        /// method may assign goldTL and goldTTS, so callers store the returned copy back into the
        /// list. Without that, the new references would be lost with the copy, and the next call
        /// would create another light.
        /// </summary>
        public StoryObj SparkleGoldTreasure(bool ShowLight, int percent)
        {
            // The label is written even when effects are being hidden; for example, 36 becomes
            // "36%".
            Gold_Treasure_Lable.text = string.Format("{0}%", percent);
            if (ShowLight)
            {
                // The first call creates the light at the chest's own position; later calls only
                // reactivate the object already made.
                if (goldTL == null)
                {
                    goldTL = Main.RenderManager.ShowUILightObjectNot_In_List(96, 0, Gold_Treasire_Delegate.gameObject, Gold_Treasire_Delegate.transform.position, Gold_Treasire_Delegate.transform.position, 0);
                }
                else
                {
                    GlobalFunction.SetActiveCarefully(goldTL.UIUnit.cachedGameObject, true);
                }
                if (goldTTS == null)
                {
                    // Pulses between 97% and 103% of the chest's current scale, ping-pong, every
                    // half second.
                    goldTTS = GlobalFunction.SetTweenScale(Gold_Treasire_Delegate.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseOut, 0.5f, Gold_Treasire_Delegate.transform.localScale * 0.97f, Gold_Treasire_Delegate.transform.localScale * 1.03f);
                }
                // Enables and registers the tween only when it is stopped, so repeated refreshes
                // do not restart a pulse already running.
                if (!goldTTS.enabled)
                {
                    goldTTS.enabled = true;
                    GlobalFunction.TweenTargetEvent(Gold_Treasire_Delegate.gameObject, true);
                }
            }
            else
            {
                // Hiding keeps both objects for reuse. If they were never created, nothing happens
                // here.
                if (goldTL != null)
                {
                    GlobalFunction.SetActiveCarefully(goldTL.UIUnit.cachedGameObject, false);
                }
                if (goldTTS != null)
                {
                    goldTTS.enabled = false;
                }
            }
            // Returns the modified copy for the caller to store.
            return this;
        }
    }
    // 推巨圖 故事列表
    private StoryObj StoryTemplate;

    /// <summary>
    /// One entry per GuildMapStoryTable row, plus one last entry added by AddFinalGoldTreasure that
    /// carries only a gold chest.
    /// </summary>
    private List<StoryObj> StoryList;

    /// <summary>
    /// Replay record last opened in the detail box by OnOpen_ReplayBox.
    /// </summary>
    public RNet_GuildStoryReplaySerial NowSelect_ReplaySerialData;

    /// <summary>
    /// Handles to one cloned replay row: the row object, its click delegate, two name labels, the
    /// story point label and the arrow sprite.
    /// </summary>
    private struct ReplayObj
    {
        public GameObject Obj;
        public UIButtonDelegate Delegate;
        public UILabel Player_Name;
        public UILabel Mission_Name;
        public UILabel StoryPoint;
        public UISprite Sprite_Arrow;
    }
    //戰歷回播使用的物件
    private ReplayObj ReplayTemplate;

    //戰歷回播使用的物件
    private List<ReplayObj> ReplayObjList;

    //戰歷資料
    private List<RNet_GuildStoryReplaySerial>[] _ReplaySerialList;

    //戰歷資料
    private List<RNet_GuildStoryReplaySerial>[] ReplaySerialList
    {
        // Never returns null. A missing array becomes an empty one, and every null slot is filled
        // with a new empty list on each read. partReplayList relies on this, because it assigns an
        // array of null slots and then reads those slots through this getter.
        get
        {
            if (_ReplaySerialList == null)
            {
                _ReplaySerialList = new List<RNet_GuildStoryReplaySerial>[0];
            }
            for (int i = 0; i < _ReplaySerialList.Length; i++)
            {
                if (_ReplaySerialList[i] == null)
                {
                    _ReplaySerialList[i] = new List<RNet_GuildStoryReplaySerial>();
                }
            }
            return _ReplaySerialList;
        }
        // Stores the array as given, null slots included; the getter fills them on the next read.
        set { _ReplaySerialList = value; }
    }

    /// <summary>
    /// Sort modes cycled by the sort buttons. None and Max only mark the ends for wrap-around; the
    /// handlers never leave either as the current mode.
    /// </summary>
    public enum ReplaySortType : byte
    {
        None,
        SortByMissionID,
        SortByDate,
        Max,
    }

    //挑戰獎勵翻牌
    private struct Challenge_Treasure_Obj
    {
        /// <summary>
        /// Rotating object of one of the six flip cards; Icon and BG form its face, and ItemNum and
        /// ItemGet are its labels.
        /// </summary>
        public GameObject Obj;
        public UIButtonDelegate Delegate;
        public UISprite Icon;
        public UISprite BG;
        public UILabel ItemNum;
        public TweenRotation Rotation;
        public UILabel ItemGet;
    }

    /// <summary>
    /// The six cards in slot order 1 to 6. DrawTreasure's DrawTreasureID is 1-based, so slot n is
    /// list index n - 1.
    /// </summary>
    private List<Challenge_Treasure_Obj> Challenge_Treasure_Obj_List;

    /// <summary>
    /// Random fake items shown on the non-chosen cards. FinishFackFirstTurnRownd appends them in
    /// card order and FinishFackSecondTurnRownd reads them back in the same order;
    /// FreshChallengeTreasure clears the list before each draw.
    /// </summary>
    private List<RDropItemInfo> FackInfoList;

    /// <summary>
    /// Links scene components first, because Init dereferences those fields straight away.
    /// </summary>
    void Awake()
    {
        StartComponentLinks();
        Init();
    }

    /// <summary>
    /// Index into ReplaySerialList of the war group on show, not a WarID value. Pre_WarID and
    /// Next_WarID wrap it around the group count.
    /// </summary>
    private int NowReplayWarID;

    private ReplaySortType NowReplaySortType;

    /// <summary>
    /// Reward flags from the local player's guild member record. FreshGoldTreasure and
    /// FreshNormalTreasure refresh them, and the chest click handlers read them.
    /// </summary>
    private RDBGuildStory_Reward GuildStory_RewardData;

    /// <summary>
    /// Challenges used today, copied from the local member by FreshLimitChallengeTime and compared
    /// with parameter 85 field N2.
    /// </summary>
    private int NowChallengeTimes;

    /// <summary>
    /// Resets used, copied alongside NowChallengeTimes and compared with parameter 85 field N4.
    /// </summary>
    private byte NowResetTimes;

    #region --------- Component
    /// <summary>
    /// Scans every MonoBehaviour under this object and stores each one in the field that matches
    /// its GameObject name and type.
    /// </summary>
    void StartComponentLinks()
    {
        // Inactive children are included, because the templates and pop-up boxes start hidden.
        Component[] lst = GetComponentsInChildren<MonoBehaviour>(true);
        for (int iterator = 0; iterator < lst.Length; iterator++)
        {
            // Matching is by GameObject name, so every MonoBehaviour on a named object passes
            // through the same case. Cases that test the cast before assigning keep the right
            // component when that object carries others too.
            switch (lst[iterator].gameObject.name)
            {
                case "Pnl_BG":
                    this.Pnl_BG = lst[iterator] as UIPanel; continue;
                case "Sprite_BBG":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_BBG = lst[iterator] as UISprite;
                    }
                    continue;
                case "Pnl_FG":
                    this.Pnl_FG = lst[iterator] as UIPanel; continue;
                case "Sprite_Time_BG":
                    this.Sprite_Time_BG = lst[iterator] as UISprite; continue;
                case "Sprite_Point_BG":
                    this.Sprite_Point_BG = lst[iterator] as UISprite; continue;
                case "Lbl_Time":
                    this.Lbl_Time = lst[iterator] as UILabel; continue;
                case "Lbl_Pt":
                    this.Lbl_Pt = lst[iterator] as UILabel; continue;
                case "Lbl_Pt_Num":
                    this.Lbl_Pt_Num = lst[iterator] as UILabel; continue;
                case "Sprite_TeamUp_BG":
                    this.Sprite_TeamUp_BG = lst[iterator] as UISprite; continue;
                case "Lbl_TeamUp":
                    this.Lbl_TeamUp = lst[iterator] as UILabel; continue;
                // This object carries both a UIPanel and a UIDraggablePanel; each test fills its
                // own field, and other components leave both untouched.
                case "Pnl_TeamUp":
                    if (lst[iterator] as UIPanel != null)
                    {
                        this.Pnl_TeamUp = lst[iterator] as UIPanel;
                    }

                    if (lst[iterator] as UIDraggablePanel != null)
                    {
                        this.Pnl_TeamUp_Draggable = lst[iterator] as UIDraggablePanel;
                    }
                    continue;
                case "Grid_TeamUp":
                    this.Grid_TeamUp = lst[iterator] as UIGrid; continue;
                case "Team_Templet":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Team_Templet = lst[iterator] as UIButtonDelegate;
                    }
                    continue;
                case NAME_TEAM_TEMPLET_LBL_NAME:
                    this.Lbl_Name_Templet = lst[iterator] as UILabel; continue;
                case NAME_TEAM_TEMPLET_LBL_MISSION:
                    this.Lbl_Mission_Templet = lst[iterator] as UILabel; continue;
                case NAME_TEAM_TEMPLET_LBL_POINT:
                    this.Lbl_Point_Templet = lst[iterator] as UILabel; continue;
                case NAME_TEAM_TEMPLET_LBL_SPRITE_ARROW:
                    this.Sprite_Arrow_Templet = lst[iterator] as UISprite; continue;
                case "Sprite_TeamLine_Templet":
                    this.Sprite_TeamLine_Templet = lst[iterator] as UISprite; continue;
                case "Pnl_Story":
                    if (lst[iterator] as UIPanel != null)
                    {
                        this.Pnl_Story = lst[iterator] as UIPanel;
                    }

                    if (lst[iterator] as UIDraggablePanel != null)
                    {
                        this.Pnl_Story_UIDraggablePanel = lst[iterator] as UIDraggablePanel;
                    }
                    continue;
                case "Sprite_Scroll":
                    if (lst[iterator] as UITiledSprite != null)
                    {
                        this.Sprite_Scroll = lst[iterator] as UITiledSprite;
                    }
                    continue;
                case "Sprite_ConnectPoint":
                    this.Sprite_ConnectPoint = lst[iterator] as UISprite; continue;
                case "Btn_Templat":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Btn_Templat_Delegate = lst[iterator] as UIButtonDelegate;
                    }
                    continue;
                case NAME_ICON_TEMPLTE:
                    this.Sprite_Icon_Templet = lst[iterator] as UISprite; continue;
                case NAME_SLIDER_TEMPLET:
                    this.Slider_Templet = lst[iterator] as UISlider; continue;
                case NAME_SLIDER_BG_TEMPLET:
                    this.Sprite_SliderBG_Templet = lst[iterator] as UISprite; continue;
                case NAME_SLIDER_FG_TEMPLET:
                    this.Sprite_SliderFG_Templet = lst[iterator] as UISprite; continue;
                case NAME_STORY_BG_TEMPLET:
                    this.Sprite_StoryBG_Templet = lst[iterator] as UISprite; continue;
                case NAME_STORY_ARW_TEMPLET:
                    this.Sprite_StoryArw_Templet = lst[iterator] as UISprite; continue;
                case NAME_STORY_TBG_TEMPLET:
                    this.Sprite_StoryTitleBG_Templet = lst[iterator] as UISprite; continue;
                case NAME_STORY_TEMPLET:
                    this.Lbl_Story = lst[iterator] as UILabel; continue;
                case NAME_STORY_DESCP_TEMPLET:
                    this.Lbl_Story_Desp_Templet = lst[iterator] as UILabel; continue;
                case "Sprite_ChapterLine":
                    this.Sprite_ChapterLine = lst[iterator] as UISprite; continue;
                case "Lbl_Chapter":
                    this.Lbl_Chapter = lst[iterator] as UILabel; continue;
                case "Lbl_Chapter_State":
                    this.Lbl_Chapter_State = lst[iterator] as UILabel; continue;
                case "Sprite_BK":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.BK_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "Lbl_SortReplayType":
                    this.Lbl_SortReplayType = lst[iterator] as UILabel; continue;
                case "Lbl_WarID":
                    this.Lbl_WarID = lst[iterator] as UILabel; continue;
                case "Lbl_BoxPlayerName":
                    this.Lbl_BoxPlayerName = lst[iterator] as UILabel; continue;
                case "Lbl_BoxStoryPoint":
                    this.Lbl_BoxStoryPoint = lst[iterator] as UILabel; continue;
                case "Lbl_BoxMissionName":
                    this.Lbl_BoxMissionName = lst[iterator] as UILabel; continue;
                case "Lbl_BoxUsingTime":
                    this.Lbl_BoxUsingTime = lst[iterator] as UILabel; continue;
                case "Lbl_BoxUsingTimeValue":
                    this.Lbl_BoxUsingTimeValue = lst[iterator] as UILabel; continue;
                case "Lbl_BoxKillTroop":
                    this.Lbl_BoxKillTroop = lst[iterator] as UILabel; continue;
                case "Lbl_BoxKillTroopValue":
                    this.Lbl_BoxKillTroopValue = lst[iterator] as UILabel; continue;
                case "Lbl_BoxDestoyBuilding":
                    this.Lbl_BoxDestoyBuilding = lst[iterator] as UILabel; continue;
                case "Lbl_BoxDestoyBuildingValue":
                    this.Lbl_BoxDestoyBuildingValue = lst[iterator] as UILabel; continue;
                case "Lbl_Contribution":
                    this.Lbl_Contribution = lst[iterator] as UILabel; continue;
                case "Lbl_Soul":
                    this.Lbl_Soul = lst[iterator] as UILabel; continue;
                case "Lbl_Replay":
                    this.Lbl_Replay = lst[iterator] as UILabel; continue;
                case "Btn_Replay":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Btn_Replay_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "SSprite_ReplayBox_Leaf1":
                    if (lst[iterator] as UISlicedSprite != null)
                    {
                        this.SSprite_ReplayBox_Leaf1 = lst[iterator] as UISlicedSprite;
                    }

                    continue;
                case "SSprite_ReplayBox_Leaf2":
                    if (lst[iterator] as UISlicedSprite != null)
                    {
                        this.SSprite_ReplayBox_Leaf2 = lst[iterator] as UISlicedSprite;
                    }

                    continue;
                case "SSprite_ChallengeTreasure0":
                    if (lst[iterator] as UISlicedSprite != null)
                    {
                        this.SSprite_ChallengeTreasure0 = lst[iterator] as UISlicedSprite;
                    }

                    continue;
                case "SSprite_ChallengeTreasure1":
                    if (lst[iterator] as UISlicedSprite != null)
                    {
                        this.SSprite_ChallengeTreasure1 = lst[iterator] as UISlicedSprite;
                    }

                    continue;
                case "SSprite_ChallengeTreasure2":
                    if (lst[iterator] as UISlicedSprite != null)
                    {
                        this.SSprite_ChallengeTreasure2 = lst[iterator] as UISlicedSprite;
                    }

                    continue;
                case "SSprite_ChallengeTreasure3":
                    if (lst[iterator] as UISlicedSprite != null)
                    {
                        this.SSprite_ChallengeTreasure3 = lst[iterator] as UISlicedSprite;
                    }

                    continue;
                case "SSprite_TreasureBox_Leaf1":
                    if (lst[iterator] as UISlicedSprite != null)
                    {
                        this.SSprite_TreasureBox_Leaf1 = lst[iterator] as UISlicedSprite;
                    }

                    continue;
                case "SSprite_TreasureBox_Leaf2":
                    if (lst[iterator] as UISlicedSprite != null)
                    {
                        this.SSprite_TreasureBox_Leaf2 = lst[iterator] as UISlicedSprite;
                    }

                    continue;
                case "ChallengeTreasure_RedLabel":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.ChallengeTreasure_RedLabel = lst[iterator] as UILabel;
                    }

                    continue;
                case "ChallengeTreasure_RedBG":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.ChallengeTreasure_RedBG = lst[iterator] as UISprite;
                    }

                    continue;
                // Each card object carries both a sprite and a button delegate; the else-if routes
                // each one to its field.
                case "TreasureBox_Treasure1":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_TreasureBox_Treasure1 = lst[iterator] as UISprite;
                    }
                    else if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Delegate_TreasureBox_Treasure1 = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "TreasureBox_Treasure2":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_TreasureBox_Treasure2 = lst[iterator] as UISprite;
                    }
                    else if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Delegate_TreasureBox_Treasure2 = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "TreasureBox_Treasure3":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_TreasureBox_Treasure3 = lst[iterator] as UISprite;
                    }
                    else if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Delegate_TreasureBox_Treasure3 = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "TreasureBox_Treasure4":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_TreasureBox_Treasure4 = lst[iterator] as UISprite;
                    }
                    else if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Delegate_TreasureBox_Treasure4 = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "TreasureBox_Treasure5":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_TreasureBox_Treasure5 = lst[iterator] as UISprite;
                    }
                    else if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Delegate_TreasureBox_Treasure5 = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "TreasureBox_Treasure6":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_TreasureBox_Treasure6 = lst[iterator] as UISprite;
                    }
                    else if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Delegate_TreasureBox_Treasure6 = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "Lbl_TreasureNum_01":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_TreasureNum_01 = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_TreasureNum_02":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_TreasureNum_02 = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_TreasureNum_03":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_TreasureNum_03 = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_TreasureNum_04":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_TreasureNum_04 = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_TreasureNum_05":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_TreasureNum_05 = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_TreasureNum_06":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_TreasureNum_06 = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_GET01":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_GET01 = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_GET02":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_GET02 = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_GET03":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_GET03 = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_GET04":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_GET04 = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_GET05":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_GET05 = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_GET06":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_GET06 = lst[iterator] as UILabel;
                    }

                    continue;
                case "TreasureBox_Treasure1_BG":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_TreasureBox_Treasure1_BG = lst[iterator] as UISprite;
                    }

                    continue;
                case "TreasureBox_Treasure2_BG":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_TreasureBox_Treasure2_BG = lst[iterator] as UISprite;
                    }

                    continue;
                case "TreasureBox_Treasure3_BG":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_TreasureBox_Treasure3_BG = lst[iterator] as UISprite;
                    }

                    continue;
                case "TreasureBox_Treasure4_BG":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_TreasureBox_Treasure4_BG = lst[iterator] as UISprite;
                    }

                    continue;
                case "TreasureBox_Treasure5_BG":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_TreasureBox_Treasure5_BG = lst[iterator] as UISprite;
                    }

                    continue;
                case "TreasureBox_Treasure6_BG":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_TreasureBox_Treasure6_BG = lst[iterator] as UISprite;
                    }

                    continue;
                case "TreaureBox_Twen1":
                    if (lst[iterator] as TweenRotation != null)
                    {
                        this.Twen_TreasureBox_Treasure1 = lst[iterator] as TweenRotation;
                    }

                    continue;
                case "TreaureBox_Twen2":
                    if (lst[iterator] as TweenRotation != null)
                    {
                        this.Twen_TreasureBox_Treasure2 = lst[iterator] as TweenRotation;
                    }

                    continue;
                case "TreaureBox_Twen3":
                    if (lst[iterator] as TweenRotation != null)
                    {
                        this.Twen_TreasureBox_Treasure3 = lst[iterator] as TweenRotation;
                    }

                    continue;
                case "TreaureBox_Twen4":
                    if (lst[iterator] as TweenRotation != null)
                    {
                        this.Twen_TreasureBox_Treasure4 = lst[iterator] as TweenRotation;
                    }

                    continue;
                case "TreaureBox_Twen5":
                    if (lst[iterator] as TweenRotation != null)
                    {
                        this.Twen_TreasureBox_Treasure5 = lst[iterator] as TweenRotation;
                    }

                    continue;
                case "TreaureBox_Twen6":
                    if (lst[iterator] as TweenRotation != null)
                    {
                        this.Twen_TreasureBox_Treasure6 = lst[iterator] as TweenRotation;
                    }

                    continue;
                case "Sprite_ReplayBox_BG3":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Sprite_ReplayBox_BG3_delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "ReplayBoxBG":
                    if (lst[iterator] as UIPanel != null)
                    {
                        this.Panel_ReplayBoxBG = lst[iterator] as UIPanel;
                    }

                    continue;
                case "Sprite_SortReplayType_Pre":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.SortReplayType_Pre_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "Sprite_SortReplayType_Next":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.SortReplayType_Next_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "Sprite_SelectWarID_Pre":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.SelectWarID_Pre_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "Sprite_SelectWarID_Next":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.SelectWarID_Next_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "Sprite_SortReplayType_BG":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_SortReplayType_BG = lst[iterator] as UISprite;
                    }

                    continue;
                case "Sprite_SelectWarID_BG":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_SelectWarID_BG = lst[iterator] as UISprite;
                    }

                    continue;
                case NAME_LBL_BTN_MISSION_NAME_TEMPLET:
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_Btn_Mission_Name = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_Btn_Replay_Close":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_Btn_Replay_Close = lst[iterator] as UILabel;
                    }

                    continue;
                case "Btn_Replay_Close":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Btn_Replay_Close_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "Lbl_GoldT":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_GoldT = lst[iterator] as UILabel;
                    }

                    continue;
                case "Sprite_GoldT":
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_GoldT = lst[iterator] as UISprite;
                    }

                    continue;
                case "Btn_GoldT":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Btn_GoldT_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "Btn_Normal_Treasure_Templat":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Btn_Normal_Treasure_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case NAME_SPRITE_NORMALTREASURE_TEMPLET:
                    if (lst[iterator] as UISprite != null)
                    {
                        this.Sprite_Icon_Normal_Treasure = lst[iterator] as UISprite;
                    }

                    continue;
                case "Lbl_ChallengeTimes":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_ChallengeTimes = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_ChallengeTimesBox_State":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_ChallengeTimesBox_State = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_ChallengeTimesBox_Btn_Times":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_ChallengeTimesBox_Btn_Times = lst[iterator] as UILabel;
                    }

                    continue;
                case "SSprite_ChallengeTimesBox_BG3":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.SSprite_ChallengeTimesBox_BG3_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "ChallengeTimesBox_Btn":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.ChallengeTimesBox_Btn_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "Sprite_ChallengeTimes":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Sprite_ChallengeTimes_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "ChallengeTimesBox":
                    if (lst[iterator] as UIPanel != null)
                    {
                        this.Panel_ChallengeTimesBox = lst[iterator] as UIPanel;
                    }

                    continue;
                case "Lbl_ChallengeTreasure":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_ChallengeTreasure = lst[iterator] as UILabel;
                    }

                    continue;
                // One object supplies both the click delegate and the scale tween of the reward
                // button.
                case "ChallengeTreasure":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.ChallengeTreasure_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    if (lst[iterator] as TweenScale != null)
                    {
                        this.Tween_ChallengeTreasure_Btn = lst[iterator] as TweenScale;
                    }

                    continue;
                case "Lbl_GetCardTitle":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_GetCardTitle = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_GetCard_Point":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_GetCard_Point = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_GetCardState":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_GetCardState = lst[iterator] as UILabel;
                    }

                    continue;
                case "Lbl_GetCardTimes":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_GetCardTimes = lst[iterator] as UILabel;
                    }

                    continue;
                case "SSprite_TreasureBox_BG3":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.SSprite_TreasureBox_BG3_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "Lbl_TreasureBox_OK":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_TreasureBox_OK = lst[iterator] as UILabel;
                    }

                    continue;
                case "TreasureBox_Btn_OK":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.TreasureBox_Btn_OK_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "TreasureBoxBG":
                    if (lst[iterator] as UIPanel != null)
                    {
                        this.Panel_TreasureBoxBG = lst[iterator] as UIPanel;
                    }

                    continue;
                case "Lbl_ChallengeTimes_State":
                    if (lst[iterator] as UILabel != null)
                    {
                        this.Lbl_ChallengeTimes_State = lst[iterator] as UILabel;
                    }

                    continue;
                case "TroopCoin_Button":
                    if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.TroopCoin_Button_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "TroopCoin_Sprite_Fort":
                    this.TroopCoin_Sprite_Fort = lst[iterator] as UISprite; continue;
                case "TroopCoin_Sprite_00":
                    this.TroopCoin_Sprite_00 = lst[iterator] as UISprite; continue;
                case "TroopCoin_Sprite_01":
                    this.TroopCoin_Sprite_01 = lst[iterator] as UISprite; continue;
                case "TroopCoin_Sprite_02":
                    this.TroopCoin_Sprite_02 = lst[iterator] as UISprite; continue;
                case "TroopCoin_Label":
                    this.TroopCoin_Label = lst[iterator] as UILabel; continue;
                // The skill launch object carries several button components; the chain routes each
                // one by type.
                case "Btn_SkillLaunch":
                    if (lst[iterator] as UIButton != null)
                    {
                        this.Btn_SkillLaunch = lst[iterator] as UIButton;
                    }
                    else if (lst[iterator] as UIButtonScale != null)
                    {
                        this.Btn_SkillLaunch_Scale = lst[iterator] as UIButtonScale;
                    }
                    else if (lst[iterator] as UIButtonOffset != null)
                    {
                        this.Btn_SkillLaunch_Offset = lst[iterator] as UIButtonOffset;
                    }
                    else if (lst[iterator] as UIButtonSound != null)
                    {
                        this.Btn_SkillLaunch_Sound = lst[iterator] as UIButtonSound;
                    }
                    else if (lst[iterator] as UIButtonDelegate != null)
                    {
                        this.Btn_SkillLaunch_Delegate = lst[iterator] as UIButtonDelegate;
                    }

                    continue;
                case "Lbl_SkillLaunch":
                    this.Lbl_SkillLaunch = lst[iterator] as UILabel; continue;
                case "SSprite_Btn_SkillLaunch":
                    this.SSprite_Btn_SkillLaunch = lst[iterator] as UISprite; continue;
            }
        }
    }
    #endregion
    #region --------- Init
    /// <summary>
    /// Prepares sprites and templates, binds button handlers, writes fixed captions, then builds
    /// the map, story and card objects once per instance.
    /// </summary>
    void Init()
    {
        // Sprites and templates must be ready before the Create calls below clone them.
        InitSprite();
        InitTemplate();

        // Hides the dot template so that only clones made by CreateConnectPoint show.
        Sprite_ConnectPoint.cachedGameObject.SetActive(false);

        // Handlers added with += join any handler already on the delegate, while those assigned
        // with = replace it.
        BK_Delegate.OnClick_Event += OnClose_Event;

        Sprite_ReplayBox_BG3_delegate.OnClick_Event += OnClose_ReplayBox;
        Btn_Replay_Delegate.OnClick_Event += OnClick_ReplayEvent;
        SortReplayType_Pre_Delegate.OnClick_Event += Pre_ReplayDataType;
        SortReplayType_Next_Delegate.OnClick_Event += Next_ReplayDataType;
        SelectWarID_Pre_Delegate.OnClick_Event += Pre_WarID;
        SelectWarID_Next_Delegate.OnClick_Event += Next_WarID;
        Btn_Replay_Close_Delegate.OnClick_Event = OnClose_ReplayBox;
        SSprite_ChallengeTimesBox_BG3_Delegate.OnClick_Event = OnClick_Close_AddChallegeTimesBox;
        ChallengeTimesBox_Btn_Delegate.OnClick_Event = OnClick_AddChallegeTimes;

        Sprite_ChallengeTimes_Delegate.OnClick_Event = OnClick_Open_AddChallegeTimesBox;

        ChallengeTreasure_Delegate.OnClick_Event = OnClick_Open_TreasureBox;
        SSprite_TreasureBox_BG3_Delegate.OnClick_Event = OnClick_Close_TreasureBox;
        TreasureBox_Btn_OK_Delegate.OnClick_Event = OnClick_Close_TreasureBox;
        TroopCoin_Button_Delegate.OnClick_Event = ShowTroop;

        // Fixed Chinese captions for labels that no refresh method rewrites, except Lbl_TeamUp and
        // Lbl_SortReplayType, which CreateReplaylist and SortByType change later.
        Lbl_Chapter_State.text = "（解鎖條件）";
        Lbl_TeamUp.text = "本 日 戰 役 ";
        Lbl_WarID.text = "過往戰役";
        Lbl_SortReplayType.text = "依關卡排序";
        Lbl_BoxUsingTime.text = "耗費時間";
        Lbl_BoxKillTroop.text = "部隊擊殺";
        Lbl_BoxDestoyBuilding.text = "摧毀建築";
        Lbl_ChallengeTreasure.text = "挑戰獎勵";
        // Starts at group 0 and mission sort; UpdateReplayList later moves to the newest group.
        NowReplayWarID = 0;
        NowReplaySortType = ReplaySortType.SortByMissionID;

        Lbl_Replay.text = "觀看回播";
        Lbl_Btn_Replay_Close.text = "關閉";

        Lbl_ChallengeTimesBox_State.text = "是否需要重置「挑戰次數」？";
        // The reset button shows parameter 85 field N3, the same value OnClick_AddChallegeTimes
        // compares with Main.SaveData.Gold.
        Lbl_ChallengeTimesBox_Btn_Times.text = Main.TableManager.GetParm(85).N3.ToString();
        Lbl_GetCardTitle.text = "達成";
        // Point threshold label taken from parameter 84 field N1.
        Lbl_GetCard_Point.text = Main.TableManager.GetParm(84).N1.ToString();
        Lbl_GetCardState.text = "可抽選一品項：";
        Lbl_TreasureBox_OK.text = "OK";


        Lbl_ChallengeTimes_State.text = "本日剩餘挑戰次數";
        Lbl_Pt.text = "全體故事點數 :";

        TroopCoin_Label.text = "部隊";
        Lbl_SkillLaunch.text = "技能快捷設定";

        Btn_SkillLaunch_Delegate.OnClick_Event += OnSkillLaunch;

        // CreateMission must run before CreateStory, because AddFinalGoldTreasure places its chest
        // at the height of the last entry in MissionList.
        CreateConnectPoint();
        CreateMission();
        CreateStory();
        // Binds the six scene cards that FreshChallengeTreasure and the draw callbacks index.
        Catch_ChallengeTreasureObj();

        Drawing = false;
    }

    /// <summary>
    /// Ignores calls with no sender, then hands off to the shared skill shortcut routine.
    /// </summary>
    void OnSkillLaunch(object sender, object e)
    {
        if (sender == null) return;

        GlobalFunction.SkillLaunch();
    }

    /// <summary>
    /// Each time the UI opens, refreshes points, limits, field bars, chests and cards from saved
    /// guild data, then sends message 017_032.
    /// </summary>
    public override void Open()
    {
        base.Open();
        // Total story points of the guild, shown as plain text.
        Lbl_Pt_Num.text = Main.SaveData.GuildInfo.Base.GuildStroyData.stroypoint.ToString();
        FreshLimitChallengeTime();
        FreshFieldPoints();
        FreshGoldTreasure();
        FreshNormalTreasure();
        FreshChallengeTreasure();
        // The skill shortcut button is hidden when the beginner check for SKILLSHOTCUT returns
        // true and shown otherwise.
        if (Main.BeginerManager.BeginerCheck((ushort)BeginerOpenLockType.SKILLSHOTCUT))
        {
            Btn_SkillLaunch_Delegate.gameObject.SetActive(false);
        }
        else
        {
            Btn_SkillLaunch_Delegate.gameObject.SetActive(true);
        }
        Main.NetManage.SendMsg_017_032();
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Wraps the scene template objects in the three template structs and hides them, so they act
    /// only as sources for cloning.
    /// </summary>
    private void InitTemplate()
    {
        Template = new MissionObj();
        Template.Obj = Btn_Templat_Delegate.gameObject;
        Template.Delegate = Btn_Templat_Delegate;
        Template.Icon = Sprite_Icon_Templet;
        Template.Slider = Slider_Templet;
        Template.Slider_BG = Sprite_SliderBG_Templet;
        Template.Slider_FG = Sprite_SliderFG_Templet;
        Template.Lbl_MissionName = Lbl_Btn_Mission_Name;
        Template.NormalTreasure_Delegate = Btn_Normal_Treasure_Delegate;
        Template.NormalTreasureSprite = Sprite_Icon_Normal_Treasure;

        // Templates stay hidden; every clone is activated explicitly after instantiation.
        Template.Obj.SetActive(false);
        Template.NormalTreasure_Delegate.gameObject.SetActive(false);


        StoryTemplate = new StoryObj();
        // The story template root is the parent of its background sprite, so the whole text block
        // is cloned together.
        StoryTemplate.Obj = Sprite_StoryBG_Templet.cachedTransform.parent.gameObject;
        StoryTemplate.BG = Sprite_StoryBG_Templet;
        StoryTemplate.Arrow = Sprite_StoryArw_Templet;
        StoryTemplate.TitleBG = Sprite_StoryTitleBG_Templet;
        StoryTemplate.Title = Lbl_Story;
        StoryTemplate.Descp = Lbl_Story_Desp_Templet;
        StoryTemplate.Point = Lbl_Chapter;
        StoryTemplate.PointLine = Sprite_ChapterLine;
        StoryTemplate.Gold_Treasire_Delegate = Btn_GoldT_Delegate;
        StoryTemplate.Gold_Treasure_Lable = Lbl_GoldT;
        StoryTemplate.Gold_Treasure_Sprite = Sprite_GoldT;


        StoryTemplate.Obj.SetActive(false);
        // The chapter divider, requirement label and state label are hidden templates. CreateStory
        // clones them only for chapters with a point requirement.
        StoryTemplate.Point.gameObject.SetActive(false);
        StoryTemplate.PointLine.gameObject.SetActive(false);
        Lbl_Chapter_State.gameObject.SetActive(false);

        ReplayTemplate = new ReplayObj();
        ReplayTemplate.Obj = Team_Templet.gameObject;
        ReplayTemplate.Player_Name = Lbl_Name_Templet;
        ReplayTemplate.Mission_Name = Lbl_Mission_Templet;
        ReplayTemplate.StoryPoint = Lbl_Point_Templet;
        ReplayTemplate.Sprite_Arrow = Sprite_Arrow_Templet;
        ReplayTemplate.Obj.SetActive(false);

        // The gold chest template is hidden too; only its clones appear.
        Btn_GoldT_Delegate.gameObject.SetActive(false);
    }

    /// <summary>
    /// Splits a flat replay list into one list per war group, keeping input order within each
    /// group.
    /// </summary>
    void partReplayList(List<RNet_GuildStoryReplaySerial> vReplaySerialList)
    {
        // Empty input returns at once and leaves the previous grouping untouched.
        if (vReplaySerialList.Count <= 0)
        {
            return;
        }

        // Counts groups as one plus the number of WarID changes between neighbours, so the input
        // must already be grouped by WarID. For example, WarIDs 5,5,6,6,6,7 give three groups,
        // while 5,6,5 would give three as well.
        int WarIDCount = 1;

        for (int i = 0; i < vReplaySerialList.Count; i++)
        {
            if (i - 1 >= 0)
            {
                if (vReplaySerialList[i - 1].WarID != vReplaySerialList[i].WarID)
                {
                    WarIDCount++;
                }
            }
        }

        // The new array has null slots. The getter fills them with empty lists when the loop below
        // reads them.
        ReplaySerialList = new List<RNet_GuildStoryReplaySerial>[WarIDCount];

        for (int j = 0; j < ReplaySerialList.Length; j++)
        {
            ReplaySerialList[j].Clear();
        }

        // The second pass advances the group index at each WarID change, so 5,5,6,6,6,7 yields
        // groups of 2, 3 and 1 records.
        WarIDCount = 0;
        for (int k = 0; k < vReplaySerialList.Count; k++)
        {
            if (k - 1 >= 0)
            {
                if (vReplaySerialList[k - 1].WarID != vReplaySerialList[k].WarID)
                {
                    WarIDCount++;
                }
            }
            ReplaySerialList[WarIDCount].Add(vReplaySerialList[k]);
        }
    }

    /// <summary>
    /// Sorts every group in place by the chosen mode and updates the sort caption. A call with zero
    /// groups changes neither.
    /// </summary>
    void SortByType(ReplaySortType vReplaySortType)
    {
        if (ReplaySerialList.Length <= 0)
        {
            return;
        }
        switch (vReplaySortType)
        {
            case ReplaySortType.SortByMissionID:
                {
                    Lbl_SortReplayType.text = "依關卡排序";
                    //排序
                    for (int i = 0; i < ReplaySerialList.Length; i++)
                    {
                        // For each j, walks back from j - 1 and swaps any out-of-order
                        // neighbouring pair, which leaves positions 0 to j sorted. After the last
                        // j, the group is in ascending MissionID order. For example, 3,1,2 becomes
                        // 1,3,2 at j = 1 and 1,2,3 at j = 2.
                        for (int j = 0; j < ReplaySerialList[i].Count; j++)
                        {
                            for (int k = j - 1; k >= 0; k--)
                            {
                                if (ReplaySerialList[i][k + 1].MissionID < ReplaySerialList[i][k].MissionID)
                                {
                                    RNet_GuildStoryReplaySerial temp = this.ReplaySerialList[i][k + 1];
                                    this.ReplaySerialList[i][k + 1] = this.ReplaySerialList[i][k];
                                    this.ReplaySerialList[i][k] = temp;
                                }
                            }
                        }
                    }
                }
                break;
            case ReplaySortType.SortByDate:
                {
                    Lbl_SortReplayType.text = "依時間排序";
                    //排序
                    for (int i = 0; i < ReplaySerialList.Length; i++)
                    {
                        for (int j = 0; j < ReplaySerialList[i].Count; j++)
                        {
                            for (int k = j - 1; k >= 0; k--)
                            {
                                // Swaps when the later record has the larger CreateTime, so date
                                // order puts the newest record first.
                                if (ReplaySerialList[i][k + 1].CreateTime > ReplaySerialList[i][k].CreateTime)
                                {
                                    RNet_GuildStoryReplaySerial temp = this.ReplaySerialList[i][k + 1];
                                    this.ReplaySerialList[i][k + 1] = this.ReplaySerialList[i][k];
                                    this.ReplaySerialList[i][k] = temp;
                                }
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 新創建戰歷資料
    /// </summary>
    /// <param name="vReplaySerialList"></param>
    public void UpdateReplayList(List<RNet_GuildStoryReplaySerial> vReplaySerialList)
    {
        //設定WarID資料
        partReplayList(vReplaySerialList);
        // Regroups the records, then selects the last group, sorts, and rebuilds the rows. With no
        // records at all, the index becomes -1, and CreateReplaylist returns early.
        NowReplayWarID = ReplaySerialList.Length - 1;
        //排序資料
        SortByType(NowReplaySortType);
        //呼叫新建UI
        CreateReplaylist(NowReplayWarID);


    }

    /// <summary>
    /// Destroys the previous replay rows and clones one row per record of the chosen group,
    /// colouring last-hit records, then lays out the grid and tints the header for today or an
    /// earlier day.
    /// </summary>
    void CreateReplaylist(int vWarID)
    {
        if (ReplaySerialList.Length <= 0)
        {
            return;
        }
        if (ReplayObjList == null)
        {
            ReplayObjList = new List<ReplayObj>();
        }
        else
        {
            for (int i = 0; i < ReplayObjList.Count; i++)
            {
                if (ReplayObjList[i].Obj != null)
                {
                    // DestroyImmediate removes old rows at once, so the grid reposition below sees
                    // only the new rows.
                    UnityEngine.Object.DestroyImmediate(ReplayObjList[i].Obj);
                }
            }
        }
        ReplayObjList.Clear();

        for (int i = 0; i < ReplaySerialList[vWarID].Count; i++)
        {
            ReplayObj tReplayObj = new ReplayObj();
            GameObject tGameObject;
            tGameObject = UnityEngine.Object.Instantiate(ReplayTemplate.Obj) as GameObject;
            // The list was just cleared, so its count equals i and row names run ReplayObj000,
            // ReplayObj001 and so on.
            tGameObject.name = String.Format(NAME_REPLAYOBJ, ReplayObjList.Count);
            tGameObject.transform.parent = ReplayTemplate.Obj.transform.parent;
            tGameObject.transform.localScale = Vector3.one;

            tReplayObj.Obj = tGameObject;
            tReplayObj.Delegate = tGameObject.GetComponent<UIButtonDelegate>();
            // Tag is the row's position in the sorted group. OnOpen_ReplayBox and
            // OnClick_ReplayEvent index ReplaySerialList[NowReplayWarID] with it, so rows must be
            // rebuilt whenever the sort or the group changes.
            tReplayObj.Delegate.Tag = i;

            Transform tTransform = null;

            tTransform = tGameObject.transform.FindChild(NAME_TEAM_TEMPLET_LBL_NAME);
            tTransform.gameObject.name = NAME_TEAM_LBL_NAME + ReplayObjList.Count;
            tReplayObj.Player_Name = tTransform.gameObject.GetComponent<UILabel>();
            tReplayObj.Player_Name.text = ReplaySerialList[vWarID][i].GameName;

            tTransform = tGameObject.transform.FindChild(NAME_TEAM_TEMPLET_LBL_MISSION);
            tTransform.gameObject.name = NAME_TEAM_LBL_MISSION + ReplayObjList.Count;
            tReplayObj.Mission_Name = tTransform.gameObject.GetComponent<UILabel>();
            // Decodes the mission ID into map and mission with 11 missions per map. For example,
            // 12 gives 2-1 and 22 gives 2-11, because a remainder of 0 means the eleventh mission
            // of the previous map. ID 0 gives 1-11, since map 1 is never decreased.
            int MapID = ((ReplaySerialList[vWarID][i].MissionID) / 11) + 1;
            int MissionID = (ReplaySerialList[vWarID][i].MissionID) % 11;
            if (MissionID == 0)
            {
                if (MapID > 1)
                {
                    MapID--;
                }
                MissionID = 11;
            }
            tReplayObj.Mission_Name.text = String.Format(FORMAT_MISSION_NAME, MapID, MissionID);
            tTransform = tGameObject.transform.FindChild(NAME_TEAM_TEMPLET_LBL_POINT);
            tTransform.gameObject.name = NAME_TEAM_LBL_POINT + ReplayObjList.Count;
            tReplayObj.StoryPoint = tTransform.gameObject.GetComponent<UILabel>();
            tReplayObj.StoryPoint.text = String.Format(FORMAT_STORY_NAME, ReplaySerialList[vWarID][i].aAddStoryPoint);

            tTransform = tGameObject.transform.FindChild(NAME_TEAM_TEMPLET_LBL_SPRITE_ARROW);
            tTransform.gameObject.name = NAME_TEAM_LBL_SPRITE_ARROW + ReplayObjList.Count;
            tReplayObj.Sprite_Arrow = tTransform.gameObject.GetComponent<UISprite>();
            // Last-hit rows get the gold colours and the "003" arrow sprite at native size; other
            // rows get the normal colours and "ICON_048".
            if (ReplaySerialList[vWarID][i].IsLastHit == 1)
            {
                tReplayObj.Player_Name.effectColor = LastHitColor_PlayerName_OutLine;
                tReplayObj.Player_Name.color = LastHitColor_GoldColor;
                tReplayObj.Mission_Name.effectColor = LastHitColor_MissionName_OutLine;
                tReplayObj.Mission_Name.color = LastHitColor_GoldColor;
                GlobalFunction.SetSprite(tReplayObj.Sprite_Arrow, "003");
                tReplayObj.Sprite_Arrow.MakePixelPerfect();
            }
            else
            {
                tReplayObj.Player_Name.effectColor = NormalColor_PlayerName_OutLine;
                tReplayObj.Player_Name.color = NormalColor;
                tReplayObj.Mission_Name.effectColor = NormalColor_MissionName_OutLine;
                tReplayObj.Mission_Name.color = NormalColor;
                GlobalFunction.SetSprite(tReplayObj.Sprite_Arrow, "ICON_048");
            }

            tReplayObj.Obj.SetActive(true);
            tReplayObj.Delegate.OnClick_Event = OnOpen_ReplayBox;
            ReplayObjList.Add(tReplayObj);
        }
        // RegisterLoadingEvent defers the call until loading ends. When it declines, the call runs
        // now only if loading has already finished.
        if (!Main.UIManager.UILoading.RegisterLoadingEvent(Grid_TeamUp.Reposition))
        {
            if (Main.UIManager.UILoading.IsLoadingFinish)
            {
                Grid_TeamUp.Reposition();
            }
        }
        if (!Main.UIManager.UILoading.RegisterLoadingEvent(Pnl_TeamUp_Draggable.ResetPosition))
        {
            if (Main.UIManager.UILoading.IsLoadingFinish)
            {
                Pnl_TeamUp_Draggable.ResetPosition();
            }
        }

        //預設本日戰歷
        if (ReplaySerialList[vWarID][0].WarID == ReplaySerialList[vWarID][0].TodayWarID)
        {
            // The header colour is decided by the group's first record, comparing its WarID with
            // TodayWarID.
            Sprite_TeamUp_BG.color = ThisWarColor;
            Sprite_SortReplayType_BG.color = ThisWarColor;
            Sprite_SelectWarID_BG.color = ThisWarColor;
            Lbl_TeamUp.text = "本 日 戰 役 ";
        }
        else
        {
            Sprite_TeamUp_BG.color = PreWarColor;
            Sprite_SortReplayType_BG.color = PreWarColor;
            Sprite_SelectWarID_BG.color = PreWarColor;
            // Earlier groups show their WarID as a day number in the header, for example "第3日".
            Lbl_TeamUp.text = string.Format("第{0}日 ", ReplaySerialList[vWarID][0].WarID);
        }
    }
    #endregion

    #region 按鈕事件
    /// <summary>
    /// Mission click: closes the story UI, checks troops, unlock, story points and challenge limits
    /// in that order, then sends the battle request.
    /// </summary>
    void OnClick_Event(object Sender, object e)
    {
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_ALLIANCESTORY);
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }

        // Five or fewer troops shows a message whose callback opens the troop screen.
        if (Main.SaveData.TroopS.Quant.TotalQuant <= 5)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "請生產訓練更多部隊",
                Main.MainSceneManager.ShowTroop);
            return;
        }

        // Missions with Tag 1 or below skip both the previous-clear check and the story point
        // check.
        if (tDelegate.Tag > 1)
        {
            // A mission whose predecessor is not cleared is ignored without any message.
            if (!Main.SaveData.GuildInfo.Base.GuildStroyData.GetMissionIsClear(tDelegate.Tag - 1))
            {
                return;
            }
            // Same 11-per-map decode as the replay rows; for example, Tag 23 gives map 3.
            int MapID = (tDelegate.Tag / 11) + 1;
            int MissionID = (tDelegate.Tag) % 11;
            if (MissionID == 0)
            {
                if (MapID > 1)
                {
                    MapID--;
                }
                MissionID = 11;
            }
            // GuildMapStoryTable is indexed by MapID - 1, so Tag 23 on map 3 compares the guild's
            // points with row 2's RqPt.
            if (Main.SaveData.GuildInfo.Base.GuildStroyData.stroypoint < Main.TableManager.GuildMapStoryTable[MapID - 1].RqPt)
            {
                GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "故事點數不足");
                return;
            }
        }
        // With all resets used and all challenges used, only a message appears. With challenges
        // used but resets left, the next check opens the reset box instead.
        if (NowResetTimes >= Main.TableManager.GetParm(85).N4)
        {
            if (NowChallengeTimes >= Main.TableManager.GetParm(85).N2)
            {
                GlobalFunction.MessageBox("訊息", "重置次數已達限制");
                return;
            }
        }
        if (NowChallengeTimes >= Main.TableManager.GetParm(85).N2)
        {
            GlobalFunction.SetActiveCarefully(Panel_ChallengeTimesBox.cachedGameObject, true);
            return;
        }

        // Sends the mission ID from Tag and the field ID from Tag2.
        Main.NetManage.SendMsg_003_025(tDelegate.Tag, tDelegate.Tag2);
    }

    /// <summary>
    /// Fills the detail box from the clicked row's record in the current group and remembers that
    /// record in NowSelect_ReplaySerialData.
    /// </summary>
    void OnOpen_ReplayBox(object Sender, object e)
    {
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }
        // Copies the row position onto the replay button, so OnClick_ReplayEvent plays this same
        // record.
        Btn_Replay_Delegate.Tag = tDelegate.Tag;
        int tID = tDelegate.Tag;
        Lbl_BoxStoryPoint.text = ReplaySerialList[NowReplayWarID][tID].aAddStoryPoint.ToString();
        int MapID = (ReplaySerialList[NowReplayWarID][tID].MissionID / 11) + 1;
        int MissionID = (ReplaySerialList[NowReplayWarID][tID].MissionID) % 11;
        if (MissionID == 0)
        {
            if (MapID > 1)
            {
                MapID--;
            }
            MissionID = 11;
        }
        Lbl_BoxMissionName.text = String.Format(FORMAT_MISSION_NAME, MapID, MissionID);
        // Battle time is stored in frames and formatted by FrameToTimeString.
        Lbl_BoxUsingTimeValue.text = GlobalFunction.FrameToTimeString(ReplaySerialList[NowReplayWarID][tID].BattleUsingTime);
        Lbl_BoxKillTroopValue.text = ReplaySerialList[NowReplayWarID][tID].KillTroop.ToString();
        Lbl_BoxDestoyBuildingValue.text = ReplaySerialList[NowReplayWarID][tID].KillBuilding.ToString();
        Lbl_Contribution.text = ReplaySerialList[NowReplayWarID][tID].aAddContribution.ToString();
        Lbl_Soul.text = ReplaySerialList[NowReplayWarID][tID].aAddSoulPoint.ToString();

        Lbl_BoxPlayerName.text = ReplaySerialList[NowReplayWarID][tID].GameName;

        // Shows the box by activating the parent of its background panel; OnClose_ReplayBox hides
        // the same object.
        GlobalFunction.SetActiveCarefully(Panel_ReplayBoxBG.cachedTransform.parent.gameObject, true);
        NowSelect_ReplaySerialData = ReplaySerialList[NowReplayWarID][tID];
    }

    void OnClose_ReplayBox(object Sender, object e)
    {
        GlobalFunction.SetActiveCarefully(Panel_ReplayBoxBG.cachedTransform.parent.gameObject, false);
    }

    /// <summary>
    /// Closes the story UI and requests the replay whose row position was copied onto the button.
    /// </summary>
    void OnClick_ReplayEvent(object Sender, object e)
    {
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_ALLIANCESTORY);
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }

        // A tag beyond the current group's size is dropped without a request.
        if (tDelegate.Tag >= ReplaySerialList[NowReplayWarID].Count)
        {
            return;
        }
        Main.NetManage.SendMsg_017_033(ReplaySerialList[NowReplayWarID][tDelegate.Tag].ReplaySerial);
    }
    #endregion

    /// <summary>
    /// Closes the story UI and, for a button sender, runs DoEventBackWork.
    /// </summary>
    void OnClose_Event(object Sender, object e)
    {
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_ALLIANCESTORY);
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }
        DoEventBackWork();
    }

    /// <summary>
    /// Steps the sort mode back with wrap-around, then re-sorts and rebuilds the rows. From
    /// SortByMissionID the byte drops to 0 (None) and wraps to SortByDate; from SortByDate it drops
    /// to SortByMissionID.
    /// </summary>
    void Pre_ReplayDataType(object Sender, object e)
    {
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }
        NowReplaySortType = (ReplaySortType)(byte)((byte)NowReplaySortType - 1);
        if ((byte)NowReplaySortType == 0)
        {
            NowReplaySortType = ReplaySortType.SortByDate;
        }
        SortByType(NowReplaySortType);
        CreateReplaylist(NowReplayWarID);
    }

    void Next_ReplayDataType(object Sender, object e)
    {
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }
        // Stepping past SortByDate reaches Max, which wraps to SortByMissionID.
        NowReplaySortType = (ReplaySortType)(byte)((byte)NowReplaySortType + 1);
        if (NowReplaySortType == ReplaySortType.Max)
        {
            NowReplaySortType = ReplaySortType.SortByMissionID;
        }
        SortByType(NowReplaySortType);
        CreateReplaylist(NowReplayWarID);
    }

    /// <summary>
    /// Moves to the previous war group with wrap-around; with 3 groups, index 0 goes to 2.
    /// </summary>
    void Pre_WarID(object Sender, object e)
    {
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }
        NowReplayWarID--;
        if (NowReplayWarID < 0)
        {
            NowReplayWarID = ReplaySerialList.Length - 1;
        }
        CreateReplaylist(NowReplayWarID);
    }

    /// <summary>
    /// Moves to the next war group; with 3 groups, index 2 wraps to 0.
    /// </summary>
    void Next_WarID(object Sender, object e)
    {
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }
        NowReplayWarID++;
        if (NowReplayWarID >= ReplaySerialList.Length)
        {
            NowReplayWarID = 0;
        }
        CreateReplaylist(NowReplayWarID);
    }

    /// <summary>
    /// Gold chest click: closes the story UI, checks the reward flag and the bag, then sends the
    /// claim.
    /// </summary>
    void OnClick_Gold_Treasure(object Sender, object e)
    {
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_ALLIANCESTORY);
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }
        // Continues only when the member's reward data reports a gold reward for this chapter tag.
        if (!GuildStory_RewardData.GetGoldReward(tDelegate.Tag))
        {
            return;
        }
        // With a full bag, the story UI is shown again together with UI 14 and its general button
        // setup, and no claim is sent.
        if (Main.SaveData.GeneralBag.IsOverflow)
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_ALLIANCESTORY, true);
            Main.UIManager.ShowGameUI(14, true);
            Main.UIManager.UIMessageBox.SetupGeneralBtn();
            return;
        }
        // The first argument is 1 here, 2 for normal chests and 3 for card draws; the tag is
        // narrowed to a byte.
        Main.NetManage.SendMsg_017_035(1, GlobalFunction.Int_To_Byte(tDelegate.Tag));
    }

    /// <summary>
    /// Normal chest click: same flow as the gold chest but with the mission's normal reward flag
    /// and a first argument of 2.
    /// </summary>
    void OnClick_Normal_Treasure(object Sender, object e)
    {
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_ALLIANCESTORY);
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }
        if (!GuildStory_RewardData.GetNormalReward(tDelegate.Tag))
        {
            return;
        }
        if (Main.SaveData.GeneralBag.IsOverflow)
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_ALLIANCESTORY, true);
            Main.UIManager.ShowGameUI(14, true);
            Main.UIManager.UIMessageBox.SetupGeneralBtn();
            return;
        }
        Main.NetManage.SendMsg_017_035(2, GlobalFunction.Int_To_Byte(tDelegate.Tag));
    }

    /// <summary>
    /// Builds one story block per GuildMapStoryTable row: two icon sprites on the story panel, a
    /// cloned text block, and, for chapters with a point requirement, a divider, requirement labels
    /// and a gold chest. A final chest is appended at the end.
    /// </summary>
    void CreateStory()
    {
        if (StoryList == null)
        {
            StoryList = new List<StoryObj>();
        }
        StoryList.Clear();

        for (int i = 0; i < Main.TableManager.GuildMapStoryTable.Length; i++)
        {
            StoryObj TStory = new StoryObj();

            // Both icon sprites are added straight to the story panel rather than inside the
            // cloned text block.
            UISprite IconBG = GlobalFunction.Add_Sprite(Pnl_Story.cachedGameObject);
            UISprite Icon = GlobalFunction.Add_Sprite(Pnl_Story.cachedGameObject);

            TStory.IconBG = IconBG;
            TStory.Icon = Icon;

            GameObject tGameObject = UnityEngine.Object.Instantiate(StoryTemplate.Obj) as GameObject;
            tGameObject.name = String.Format(NAME_STORYOBJ, StoryList.Count);
            tGameObject.transform.parent = StoryTemplate.Obj.transform.parent;
            tGameObject.transform.localScale = Vector3.one;
            // The text block is offset from the chapter's start position by -177 on x and +300 on
            // y.
            tGameObject.transform.localPosition = new Vector3(
                Main.TableManager.GuildMapStoryTable[i].StartPosX - 177f, Main.TableManager.GuildMapStoryTable[i].StartPosY + 300,
                StoryTemplate.Obj.transform.localPosition.z);
            TStory.Obj = tGameObject;

            Transform tTransform = null;

            tTransform = tGameObject.transform.FindChild(NAME_STORY_BG_TEMPLET);
            tTransform.gameObject.name = NAME_STORY_BG + StoryList.Count;
            TStory.BG = tTransform.gameObject.GetComponent<UISprite>();

            tTransform = tGameObject.transform.FindChild(NAME_STORY_ARW_TEMPLET);
            tTransform.gameObject.name = NAME_STORY_ARW + StoryList.Count;
            TStory.Arrow = tTransform.gameObject.GetComponent<UISprite>();

            tTransform = tGameObject.transform.FindChild(NAME_STORY_TBG_TEMPLET);
            tTransform.gameObject.name = NAME_STORY_TBG + StoryList.Count;
            TStory.TitleBG = tTransform.gameObject.GetComponent<UISprite>();

            tTransform = tGameObject.transform.FindChild(NAME_STORY_TEMPLET);
            tTransform.gameObject.name = NAME_STORY + StoryList.Count;
            TStory.Title = tTransform.gameObject.GetComponent<UILabel>();


            tTransform = tGameObject.transform.FindChild(NAME_STORY_DESCP_TEMPLET);
            tTransform.gameObject.name = NAME_STORY_DESCP + StoryList.Count;
            TStory.Descp = tTransform.gameObject.GetComponent<UILabel>();

            TStory.Obj.SetActive(true);

            // Both icons sit one unit below the mission template's z.
            float IconBGPosZ = Template.Obj.transform.localPosition.z - 1f;
            float IconPosZ = Template.Obj.transform.localPosition.z - 1f;
            // 背景與前景圖不在同一圖集時，前景再往前一層
            if (Main.TextureManager.GetAtlasFromTexture(Main.TableManager.GuildMapStoryTable[i].BgIcon).name != Main.TextureManager.GetAtlasFromTexture(Main.TableManager.GuildMapStoryTable[i].FgIcon).name)
            {
                IconPosZ--;
            }

            IconBG.type = UISprite.Type.Simple;
            GlobalFunction.SetSprite(IconBG, Main.TableManager.GuildMapStoryTable[i].BgIcon);
            IconBG.cachedTransform.localPosition = new Vector3(Main.TableManager.GuildMapStoryTable[i].StartPosX, Main.TableManager.GuildMapStoryTable[i].StartPosY,
                IconBGPosZ);

            IconBG.depth = Template.Icon.depth;
            IconBG.MakePixelPerfect();
            // MakePixelPerfect first sets native size, then the background is enlarged 1.44 times,
            // so 100 by 80 becomes 144 by 115.2. It starts hidden.
            IconBG.cachedTransform.localScale = new Vector3(IconBG.cachedTransform.localScale.x * 1.44f, IconBG.cachedTransform.localScale.y * 1.44f, 1);
            GlobalFunction.SetActiveCarefully(IconBG.cachedGameObject, false);

            Icon.type = UISprite.Type.Simple;
            GlobalFunction.SetSprite(Icon, Main.TableManager.GuildMapStoryTable[i].FgIcon);
            Icon.cachedTransform.localPosition = new Vector3(Main.TableManager.GuildMapStoryTable[i].StartPosX, Main.TableManager.GuildMapStoryTable[i].StartPosY,
                IconPosZ);
            // The foreground draws one depth above the background and keeps the fixed hero scale.
            Icon.depth = Template.Icon.depth + 1;
            Icon.MakePixelPerfect();
            Icon.cachedTransform.localScale = HeroPic_Scale;

            // Chapters with a point requirement of 0 get no divider, requirement labels or gold
            // chest, and their StoryObj keeps those fields unset.
            if (Main.TableManager.GuildMapStoryTable[i].RqPt != 0)
            {
                #region LineSprite

                tGameObject = UnityEngine.Object.Instantiate(Sprite_ChapterLine.cachedGameObject) as GameObject;
                tGameObject.name = String.Format(NAME_CHAPTER_LINE, StoryList.Count);
                tGameObject.transform.parent = Sprite_ChapterLine.cachedTransform.parent;
                // The divider and the requirement label sit 150 below the chapter's start y.
                tGameObject.transform.localPosition = new Vector3(0, Main.TableManager.GuildMapStoryTable[i].StartPosY - 150,
                    Sprite_ChapterLine.cachedTransform.localPosition.z);
                tGameObject.transform.localScale = Sprite_ChapterLine.cachedTransform.localScale;
                TStory.PointLine = tGameObject.GetComponent<UISprite>();
                tGameObject.SetActive(true);
                #endregion

                #region Lb_Chapter

                tGameObject = UnityEngine.Object.Instantiate(Lbl_Chapter.cachedGameObject) as GameObject;
                tGameObject.name = String.Format(NAME_CHAPTER, StoryList.Count);
                tGameObject.transform.parent = Lbl_Chapter.cachedTransform.parent;
                tGameObject.transform.localPosition = new Vector3(0, Main.TableManager.GuildMapStoryTable[i].StartPosY - 150,
                    Lbl_Chapter.cachedTransform.localPosition.z);
                tGameObject.transform.localScale = Lbl_Chapter.cachedTransform.localScale;
                TStory.Point = tGameObject.GetComponent<UILabel>();
                tGameObject.SetActive(true);

                TStory.Point.text = Main.TableManager.GuildMapStoryTable[i].RqPt.ToString();

                #endregion

                #region Lb_Chapter_State

                tGameObject = UnityEngine.Object.Instantiate(Lbl_Chapter_State.cachedGameObject) as GameObject;
                tGameObject.name = String.Format(NAME_CHAPTER_STATE, StoryList.Count);
                tGameObject.transform.parent = Lbl_Chapter_State.cachedTransform.parent;
                // The state label sits a further 30.8 below the requirement label.
                tGameObject.transform.localPosition = new Vector3(0, Main.TableManager.GuildMapStoryTable[i].StartPosY - 150 - 30.8f,
                    Lbl_Chapter_State.cachedTransform.localPosition.z);
                tGameObject.transform.localScale = Lbl_Chapter_State.cachedTransform.localScale;
                tGameObject.SetActive(true);
                #endregion


                #region CreateGoldTreasureButton
                tGameObject = UnityEngine.Object.Instantiate(Btn_GoldT_Delegate.gameObject) as GameObject;

                tGameObject.name = String.Format(NAME_CHAPTER_GOLDT_DELEGATE, StoryList.Count);
                tGameObject.transform.parent = Btn_GoldT_Delegate.gameObject.transform.parent;
                // The chest keeps the template's x and z and adds the template's y to the
                // chapter's base height.
                tGameObject.transform.localPosition = new Vector3(Btn_GoldT_Delegate.gameObject.transform.localPosition.x, Main.TableManager.GuildMapStoryTable[i].StartPosY - 150 + Btn_GoldT_Delegate.gameObject.transform.localPosition.y,
                    Btn_GoldT_Delegate.gameObject.transform.localPosition.z);
                tGameObject.transform.localScale = Btn_GoldT_Delegate.gameObject.transform.localScale;
                TStory.Gold_Treasire_Delegate = tGameObject.GetComponent<UIButtonDelegate>();
                TStory.Gold_Treasire_Delegate.OnClick_Event = OnClick_Gold_Treasure;
                // Tag is the table ID minus one; it is passed to GetGoldReward and to the claim
                // request.
                TStory.Gold_Treasire_Delegate.Tag = Main.TableManager.GuildMapStoryTable[i].ID - 1;
                tGameObject.SetActive(true);

                // Children are found under the template children's names, which the clone keeps,
                // then renamed per chapter.
                tTransform = tGameObject.transform.FindChild(Sprite_GoldT.name);
                tTransform.gameObject.name = String.Format(NAME_CHAPTER_GOLDT_SPRITE, StoryList.Count);
                TStory.Gold_Treasure_Sprite = tTransform.GetComponent<UISprite>();

                GlobalFunction.SetSprite(TStory.Gold_Treasure_Sprite, "P225");
                tTransform = tGameObject.transform.FindChild(Lbl_GoldT.name);
                tTransform.gameObject.name = String.Format(NAME_CHAPTER_GOLDT_LBL, StoryList.Count);
                TStory.Gold_Treasure_Lable = tTransform.GetComponent<UILabel>();
                TStory.Gold_Treasure_Lable.text = String.Empty;
                #endregion
            }
            TStory.Title.text = Main.TableManager.GuildMapStoryTable[i].MissionInfo;
            // MailID 0 falls back to a fixed placeholder text; otherwise the description is that
            // mail's message.
            if (Main.TableManager.GuildMapStoryTable[i].MailID == 0)
            {
                TStory.Descp.text = "Story Description is Empty.";
            }
            else
            {
                TStory.Descp.text = Main.TableManager.GetMailData(Main.TableManager.GuildMapStoryTable[i].MailID).message;
            }

            TStory.Title.color = Main.TableManager.GuildMapStoryTable[i].TitleColor;
            TStory.TitleBG.color = Main.TableManager.GuildMapStoryTable[i].BgColor;
            StoryList.Add(TStory);

        }
        // The final chest can only be placed once the story loop has run and MissionList is
        // filled.
        AddFinalGoldTreasure();
    }

    /// <summary>
    /// Adds one more gold chest with no story block, level with the last mission button, and stores
    /// it as the last StoryList entry.
    /// </summary>
    private void AddFinalGoldTreasure()
    {
        StoryObj TStory = new StoryObj();
        #region CreateGoldTreasureButton
        GameObject tGameObject = UnityEngine.Object.Instantiate(Btn_GoldT_Delegate.gameObject) as GameObject;
        Transform tTransform = null;
        tGameObject.name = String.Format(NAME_CHAPTER_GOLDT_DELEGATE, StoryList.Count);
        tGameObject.transform.parent = Btn_GoldT_Delegate.gameObject.transform.parent;
        // Takes the y of the last mission button, so MissionList must hold at least one entry.
        tGameObject.transform.localPosition = new Vector3(Btn_GoldT_Delegate.gameObject.transform.localPosition.x, MissionList[MissionList.Count - 1].Obj.transform.localPosition.y,
            Btn_GoldT_Delegate.gameObject.transform.localPosition.z);
        tGameObject.transform.localScale = Btn_GoldT_Delegate.gameObject.transform.localScale;
        TStory.Gold_Treasire_Delegate = tGameObject.GetComponent<UIButtonDelegate>();
        TStory.Gold_Treasire_Delegate.OnClick_Event = OnClick_Gold_Treasure;
        // Tag is the story table length, so with N chapters this chest checks and claims reward N.
        TStory.Gold_Treasire_Delegate.Tag = Main.TableManager.GuildMapStoryTable.Length;
        tGameObject.SetActive(true);

        tTransform = tGameObject.transform.FindChild(Sprite_GoldT.name);
        tTransform.gameObject.name = String.Format(NAME_CHAPTER_GOLDT_SPRITE, StoryList.Count);
        TStory.Gold_Treasure_Sprite = tTransform.GetComponent<UISprite>();

        GlobalFunction.SetSprite(TStory.Gold_Treasure_Sprite, "P225");
        tTransform = tGameObject.transform.FindChild(Lbl_GoldT.name);
        tTransform.gameObject.name = String.Format(NAME_CHAPTER_GOLDT_LBL, StoryList.Count);
        TStory.Gold_Treasure_Lable = tTransform.GetComponent<UILabel>();
        TStory.Gold_Treasure_Lable.text = String.Empty;
        StoryList.Add(TStory);
        #endregion
    }

    /// <summary>
    /// Only when the game is in the field state: clears the story field and returns to main mode.
    /// Then, unless the GUILD beginner check returns true, it shows the alliance UI and arranges
    /// for its activity page to open.
    /// </summary>
    public void DoEventBackWork()
    {
        if (Main.GameStatus == EGameStatus.Field)
        {
            Main.MissionManager.ClearGuildStoryField();
            Main.MainSceneManager.MainMode();
            if (Main.BeginerManager.BeginerCheck((ushort)BeginerOpenLockType.GUILD, false))
            {
                return;
            }
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_ALLIANCE, true);
            GlobalFunction.SetMsgAction(17, 12);
            // Runs on the network manager's next receive, after SetMsgAction(17, 12). It switches
            // the guild UI to its Activity process with activity 1 and shows it again.
            Main.NetManage.ActionAfterRcv = delegate (object obj)
            {
                Main.UIManager.UIGuildInfo.CurrentProcess = GuildProcessName.Activity;
                Main.UIManager.UIGuildInfo._NowActivityID = 1;
                Main.UIManager.UIGuildInfo.UpdateLeftSprite(1);
                Main.UIManager.UIGuildInfo.InitPnl_Activity(2);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_ALLIANCE, true);
            };
        }
    }

    /// <summary>
    /// Sets fixed atlases and sprite names on the scroll, dot template, icon template, box leaves,
    /// reward card backgrounds and troop button.
    /// </summary>
    void InitSprite()
    {
        UIAtlas tAtlas = null;
        tAtlas = Main.TextureManager.GetAtlasFromTexture("PushMap_b");
        Sprite_Scroll.atlas = tAtlas;
        Sprite_Scroll.spriteName = "PushMap_b";
        Sprite_ConnectPoint.atlas = Main.TextureManager.GetAtlasFromTexture("005");
        Sprite_ConnectPoint.spriteName = "005";
        Sprite_Icon_Templet.atlas = Main.TextureManager.GetAtlasFromTexture("002");
        Sprite_Icon_Templet.spriteName = "002";
        GlobalFunction.SetSprite(SSprite_ReplayBox_Leaf1, string.Format("Main_{0}", 8));
        GlobalFunction.SetSprite(SSprite_ReplayBox_Leaf2, string.Format("Main_{0}", 8));
        GlobalFunction.SetSprite(SSprite_ChallengeTreasure0, "P224");
        GlobalFunction.SetSprite(SSprite_ChallengeTreasure1, "I001");
        GlobalFunction.SetSprite(SSprite_ChallengeTreasure2, "I001");
        GlobalFunction.SetSprite(SSprite_ChallengeTreasure3, "I001");
        GlobalFunction.SetSprite(SSprite_TreasureBox_Leaf1, string.Format("Main_{0}", 8));
        GlobalFunction.SetSprite(SSprite_TreasureBox_Leaf2, string.Format("Main_{0}", 8));
        GlobalFunction.SetSprite(Sprite_TreasureBox_Treasure1_BG, "COIN_01");
        GlobalFunction.SetSprite(Sprite_TreasureBox_Treasure2_BG, "COIN_01");
        GlobalFunction.SetSprite(Sprite_TreasureBox_Treasure3_BG, "COIN_01");
        GlobalFunction.SetSprite(Sprite_TreasureBox_Treasure4_BG, "COIN_01");
        GlobalFunction.SetSprite(Sprite_TreasureBox_Treasure5_BG, "COIN_01");
        GlobalFunction.SetSprite(Sprite_TreasureBox_Treasure6_BG, "COIN_01");
        GlobalFunction.SetSprite(TroopCoin_Sprite_02, "AC003");
        GlobalFunction.SetSprite(TroopCoin_Sprite_Fort, "Main_2");
    }

    /// <summary>
    /// Draws dotted routes between map points from GuildPointTable, one dot clone per sample along
    /// each route.
    /// </summary>
    void CreateConnectPoint()
    {
        for (int i = 0; i < Main.TableManager.GuildPointTable.Length; i++)
        {
            Vector3 StartPoint = new Vector3(Main.TableManager.GuildPointTable[i].StartPosX, Main.TableManager.GuildPointTable[i].StartPosY);
            Vector3 StartVec = new Vector3(Main.TableManager.GuildPointTable[i].StartVecX, Main.TableManager.GuildPointTable[i].StartVecY);
            Vector3 EndPoint = new Vector3(Main.TableManager.GuildPointTable[i].EndPosX, Main.TableManager.GuildPointTable[i].EndPosY);
            Vector3 EndVec = new Vector3(Main.TableManager.GuildPointTable[i].EndVecX, Main.TableManager.GuildPointTable[i].EndVecY);

            // Routes with PointDes 0 draw nothing, which also keeps the division below from using
            // zero.
            if (Main.TableManager.GuildPointTable[i].PointDes != 0)
            {
                // k runs from 0 to PointDes inclusive, giving PointDes + 1 dots. With PointDes 4,
                // the curve parameters are 0, 0.25, 0.5, 0.75 and 1, so both ends get a dot.
                for (int k = 0; k <= Main.TableManager.GuildPointTable[i].PointDes; k++)
                {
                    GameObject tObj = UnityEngine.Object.Instantiate(Sprite_ConnectPoint.cachedGameObject) as GameObject;
                    tObj.name = string.Format(NAME_CONNECTPOINT, i, k);
                    tObj.transform.parent = Sprite_ConnectPoint.cachedTransform.parent;
                    // Vector3Hermite places the dot on the curve given by the start and end points
                    // and their tangent vectors.
                    tObj.transform.localPosition = GlobalFunction.Vector3Hermite(StartPoint, StartVec, EndPoint, EndVec, k / (float)(Main.TableManager.GuildPointTable[i].PointDes));
                    UISprite unit = tObj.GetComponent<UISprite>();
                    unit.MakePixelPerfect();

                    tObj.SetActive(true);
                }
            }

        }
    }

    /// <summary>
    /// Clones one mission button and one normal chest per GuildMapTable row at the table's
    /// position, then stretches the scroll background to cover the highest mission.
    /// </summary>
    void CreateMission()
    {
        if (MissionList == null)
        {
            MissionList = new List<MissionObj>();
        }

        MissionList.Clear();

        float MaxHeights = 0;
        for (int i = 0; i < Main.TableManager.GuildMapTable.Length; i++)
        {
            MissionObj TMission = new MissionObj();
            GameObject tGameObject = UnityEngine.Object.Instantiate(Template.Obj) as GameObject;
            tGameObject.name = String.Format(NAME_MISSIONOBJ, MissionList.Count);
            tGameObject.transform.parent = Template.Obj.transform.parent;
            tGameObject.transform.localScale = Vector3.one;
            tGameObject.transform.localPosition = new Vector3(
                Main.TableManager.GuildMapTable[i].PosX, Main.TableManager.GuildMapTable[i].PosY,
                Template.Obj.transform.localPosition.z);
            // Keeps the largest y seen, which sizes the scroll background at the end; a table with
            // only negative y values leaves it at 0.
            if (tGameObject.transform.localPosition.y > MaxHeights)
            {
                MaxHeights = tGameObject.transform.localPosition.y;
            }
            TMission.Obj = tGameObject;
            TMission.Delegate = tGameObject.GetComponent<UIButtonDelegate>();

            Transform tTransform = null;

            tTransform = tGameObject.transform.FindChild(NAME_ICON_TEMPLTE);
            tTransform.gameObject.name = NAME_ICON + MissionList.Count;
            TMission.Icon = tTransform.gameObject.GetComponent<UISprite>();

            tTransform = tGameObject.transform.FindChild(NAME_SLIDER_TEMPLET);
            tTransform.gameObject.name = NAME_SLIDER + MissionList.Count;
            TMission.Slider = tTransform.gameObject.GetComponent<UISlider>();

            Transform tTransformSlider_BG;
            tTransformSlider_BG = tTransform.FindChild(NAME_SLIDER_BG_TEMPLET);
            tTransformSlider_BG.gameObject.name = NAME_SLIDER_BG + MissionList.Count;
            TMission.Slider_BG = tTransformSlider_BG.gameObject.GetComponent<UISprite>();

            Transform tTransformSlider_FG;
            tTransformSlider_FG = tTransform.FindChild(NAME_SLIDER_FG_TEMPLET);
            tTransformSlider_FG.gameObject.name = NAME_SLIDER_FG + MissionList.Count;
            TMission.Slider_FG = tTransformSlider_FG.gameObject.GetComponent<UISprite>();

            Transform tMissionName;
            tMissionName = tGameObject.FindChild(NAME_LBL_BTN_MISSION_NAME_TEMPLET);
            tMissionName.gameObject.name = NAME_LBL_BTN_MISSION + MissionList.Count;
            TMission.Lbl_MissionName = tMissionName.gameObject.GetComponent<UILabel>();
            // Swaps the mission name font for the one returned by GetFont(-4).
            TMission.Lbl_MissionName.font = Main.UIManager.GetFont(-4);
            tMissionName.localScale = MissionName_Scale;


            TMission.Obj.SetActive(true);
            // Tag carries the mission ID used by OnClick_Event, FreshFieldPoints and
            // FreshNormalTreasure; Tag2 carries the field ID sent with the battle request.
            TMission.Delegate.Tag = Main.TableManager.GuildMapTable[i].ID;
            TMission.Delegate.Tag2 = Main.TableManager.GuildMapTable[i].FieldID;
            TMission.Delegate.OnClick_Event = OnClick_Event;

            // Each mission also gets a normal chest clone at its exact x and y.
            // FreshNormalTreasure shows either the button or the chest, never both.
            tGameObject = UnityEngine.Object.Instantiate(Template.NormalTreasure_Delegate.gameObject) as GameObject;
            tGameObject.name = String.Format(NAME_NORMALTREASUREOBJ, MissionList.Count);
            tGameObject.transform.parent = Template.Obj.transform.parent;
            tGameObject.transform.localScale = Vector3.one;
            tGameObject.transform.localPosition = new Vector3(
                TMission.Obj.transform.localPosition.x, TMission.Obj.transform.localPosition.y,
                Template.NormalTreasure_Delegate.gameObject.transform.localPosition.z);
            TMission.NormalTreasure_Delegate = tGameObject.GetComponent<UIButtonDelegate>();
            // The chest tag equals the mission ID, so GetNormalReward and the claim both work per
            // mission.
            TMission.NormalTreasure_Delegate.Tag = Main.TableManager.GuildMapTable[i].ID;
            TMission.NormalTreasure_Delegate.OnClick_Event = OnClick_Normal_Treasure;

            Transform NormalTreasureSprite;
            NormalTreasureSprite = tGameObject.transform.FindChild(NAME_SPRITE_NORMALTREASURE_TEMPLET);
            NormalTreasureSprite.gameObject.name = NAME_SPRITE_NORMALTREASURE + MissionList.Count;
            TMission.NormalTreasureSprite = NormalTreasureSprite.GetComponent<UISprite>();
            GlobalFunction.SetSprite(TMission.NormalTreasureSprite, "P223");
            MissionList.Add(TMission);
        }
        // Stretches the scroll background to the highest mission plus 1024, so a top mission at y
        // 3000 gives a height of 4024.
        Sprite_Scroll.cachedTransform.localScale = new Vector3(Sprite_Scroll.transform.localScale.x, MaxHeights + 1024, Sprite_Scroll.transform.localScale.z);
    }

    /// <summary>
    /// Wraps the six fixed scene cards into Challenge_Treasure_Obj entries and binds their clicks;
    /// it also creates FackInfoList if needed.
    /// </summary>
    void Catch_ChallengeTreasureObj()
    {
        if (Challenge_Treasure_Obj_List == null)
        {
            Challenge_Treasure_Obj_List = new List<Challenge_Treasure_Obj>();
        }

        if (FackInfoList == null)
        {
            FackInfoList = new List<RDropItemInfo>();
        }

        // Clearing first means a repeated call does not duplicate the cards.
        Challenge_Treasure_Obj_List.Clear();
        Challenge_Treasure_Obj TO1 = new Challenge_Treasure_Obj();
        TO1.Obj = Twen_TreasureBox_Treasure1.gameObject;
        TO1.Icon = Sprite_TreasureBox_Treasure1;
        TO1.Rotation = Twen_TreasureBox_Treasure1;
        TO1.Delegate = Delegate_TreasureBox_Treasure1;
        TO1.BG = Sprite_TreasureBox_Treasure1_BG;
        TO1.ItemNum = Lbl_TreasureNum_01;
        TO1.ItemGet = Lbl_GET01;
        TO1.ItemGet.text = "已取得";
        Challenge_Treasure_Obj_List.Add(TO1);

        Challenge_Treasure_Obj TO2 = new Challenge_Treasure_Obj();
        TO2.Obj = Twen_TreasureBox_Treasure2.gameObject;
        TO2.Icon = Sprite_TreasureBox_Treasure2;
        TO2.Rotation = Twen_TreasureBox_Treasure2;
        TO2.Delegate = Delegate_TreasureBox_Treasure2;
        TO2.BG = Sprite_TreasureBox_Treasure2_BG;
        TO2.ItemNum = Lbl_TreasureNum_02;
        TO2.ItemGet = Lbl_GET02;
        TO2.ItemGet.text = "已取得";
        Challenge_Treasure_Obj_List.Add(TO2);

        Challenge_Treasure_Obj TO3 = new Challenge_Treasure_Obj();
        TO3.Obj = Twen_TreasureBox_Treasure3.gameObject;
        TO3.Icon = Sprite_TreasureBox_Treasure3;
        TO3.Rotation = Twen_TreasureBox_Treasure3;
        TO3.Delegate = Delegate_TreasureBox_Treasure3;
        TO3.BG = Sprite_TreasureBox_Treasure3_BG;
        TO3.ItemNum = Lbl_TreasureNum_03;
        TO3.ItemGet = Lbl_GET03;
        TO3.ItemGet.text = "已取得";
        Challenge_Treasure_Obj_List.Add(TO3);

        Challenge_Treasure_Obj TO4 = new Challenge_Treasure_Obj();
        TO4.Obj = Twen_TreasureBox_Treasure4.gameObject;
        TO4.Icon = Sprite_TreasureBox_Treasure4;
        TO4.Rotation = Twen_TreasureBox_Treasure4;
        TO4.Delegate = Delegate_TreasureBox_Treasure4;
        TO4.BG = Sprite_TreasureBox_Treasure4_BG;
        TO4.ItemNum = Lbl_TreasureNum_04;
        TO4.ItemGet = Lbl_GET04;
        TO4.ItemGet.text = "已取得";
        Challenge_Treasure_Obj_List.Add(TO4);

        Challenge_Treasure_Obj TO5 = new Challenge_Treasure_Obj();
        TO5.Obj = Twen_TreasureBox_Treasure5.gameObject;
        TO5.Icon = Sprite_TreasureBox_Treasure5;
        TO5.Rotation = Twen_TreasureBox_Treasure5;
        TO5.Delegate = Delegate_TreasureBox_Treasure5;
        TO5.BG = Sprite_TreasureBox_Treasure5_BG;
        TO5.ItemNum = Lbl_TreasureNum_05;
        TO5.ItemGet = Lbl_GET05;
        TO5.ItemGet.text = "已取得";
        Challenge_Treasure_Obj_List.Add(TO5);

        Challenge_Treasure_Obj TO6 = new Challenge_Treasure_Obj();
        TO6.Obj = Twen_TreasureBox_Treasure6.gameObject;
        TO6.Icon = Sprite_TreasureBox_Treasure6;
        TO6.Rotation = Twen_TreasureBox_Treasure6;
        TO6.Delegate = Delegate_TreasureBox_Treasure6;
        TO6.BG = Sprite_TreasureBox_Treasure6_BG;
        TO6.ItemNum = Lbl_TreasureNum_06;
        TO6.ItemGet = Lbl_GET06;
        TO6.ItemGet.text = "已取得";
        Challenge_Treasure_Obj_List.Add(TO6);
        // All six cards share one handler; the card's Tag is what identifies the picked slot in
        // the request.
        for (int i = 0; i < Challenge_Treasure_Obj_List.Count; i++)
        {
            Challenge_Treasure_Obj_List[i].Delegate.OnClick_Event = OnClick_DrawTreasure;
        }
    }

    /// <summary>
    /// Copies the local player's challenge and reset counts, then shows the remaining challenges
    /// or, once used up, the icon that opens the reset box.
    /// </summary>
    public void FreshLimitChallengeTime()
    {
        for (int i = 0; i < Main.SaveData.GuildInfo.Base.Member.Length; i++)
        {
            if (Main.SaveData.GuildInfo.Base.Member[i].ID == Main.SaveData.PlayerID)
            {
                NowChallengeTimes = Main.SaveData.GuildInfo.Base.Member[i].StoryChallengeLimit;
                NowResetTimes = Main.SaveData.GuildInfo.Base.Member[i].ResetTimes;
                break;
            }
        }
        // Remaining challenges are the limit minus those used; a limit of 5 with 3 used shows 2.
        Lbl_ChallengeTimes.text = (Main.TableManager.GetParm(85).N2 - NowChallengeTimes).ToString();
        // At or past the limit, the number is swapped for a clickable icon that opens the reset
        // box.
        if (NowChallengeTimes >= Main.TableManager.GetParm(85).N2)
        {
            GlobalFunction.SetActiveCarefully(Lbl_ChallengeTimes.gameObject, false);
            GlobalFunction.SetActiveCarefully(Sprite_ChallengeTimes_Delegate.gameObject, true);
        }
        else
        {
            GlobalFunction.SetActiveCarefully(Lbl_ChallengeTimes.gameObject, true);
            GlobalFunction.SetActiveCarefully(Sprite_ChallengeTimes_Delegate.gameObject, false);
        }

        // Always closes the reset box, so a refresh after a reset leaves it shut.
        GlobalFunction.SetActiveCarefully(Panel_ChallengeTimesBox.cachedGameObject, false);

    }


    /// <summary>
    /// 重置挑戰次數
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    void OnClick_Close_AddChallegeTimesBox(object Sender, object e)
    {
        // Closes the reset box; only button senders are honoured.
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }
        GlobalFunction.SetActiveCarefully(Panel_ChallengeTimesBox.cachedGameObject, false);
    }

    /// <summary>
    /// Applies the same limit rule as OnClick_Event: a message when resets and challenges are both
    /// used up, otherwise the reset box opens.
    /// </summary>
    void OnClick_Open_AddChallegeTimesBox(object Sender, object e)
    {
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }
        if (NowResetTimes >= Main.TableManager.GetParm(85).N4)
        {
            if (NowChallengeTimes >= Main.TableManager.GetParm(85).N2)
            {
                GlobalFunction.MessageBox("訊息", "重置次數已達限制");
                return;
            }
        }
        GlobalFunction.SetActiveCarefully(Panel_ChallengeTimesBox.cachedGameObject, true);
        return;
    }

    /// <summary>
    /// Checks Gold against parameter 85 field N3 before sending message 017_034. The box is not
    /// closed here; FreshLimitChallengeTime closes it on its next run.
    /// </summary>
    void OnClick_AddChallegeTimes(object Sender, object e)
    {
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }
        if (Main.SaveData.Gold < Main.TableManager.GetParm(85).N3)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, "鑽石不足");
            return;
        }
        Main.NetManage.SendMsg_017_034();
    }

    /// <summary>
    /// Resets cards and draw counters through FreshChallengeTreasure, then shows the reward box.
    /// </summary>
    void OnClick_Open_TreasureBox(object Sender, object e)
    {
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }
        FreshChallengeTreasure();

        GlobalFunction.SetActiveCarefully(Panel_TreasureBoxBG.cachedTransform.parent.gameObject, true);
    }

    /// <summary>
    /// Refuses to close while a flip is running or when the sender is not a button.
    /// </summary>
    void OnClick_Close_TreasureBox(object Sender, object e)
    {
        if (Drawing)
        {
            return;
        }
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }

        GlobalFunction.SetActiveCarefully(Panel_TreasureBoxBG.cachedTransform.parent.gameObject, false);
    }

    /// <summary>
    /// Starts a draw request for the clicked slot, unless a flip is running or no draws are left.
    /// </summary>
    void OnClick_DrawTreasure(object Sender, object e)
    {
        if (Drawing)
        {
            return;
        }
        UIButtonDelegate tDelegate = Sender as UIButtonDelegate;
        if (tDelegate == null)
        {
            return;
        }
        // NowDrawTreasureTimes comes from the most recent FreshChallengeTreasure.
        if (NowDrawTreasureTimes <= 0)
        {
            GlobalFunction.MessageBox("訊息", "抽獎次數不足");
            return;
        }
        // The first argument is 3 for a card draw, and the slot tag is narrowed to a byte.
        Main.NetManage.SendMsg_017_035(3, GlobalFunction.Int_To_Byte(tDelegate.Tag));
    }

    /// <summary>
    /// 顯示出來
    /// </summary>
    public void DrawTreasure(int DrawTreasureID, int ItemID, int ItemNum, byte Kind)
    {
        // Resets every card first. That call also clears Drawing and FackInfoList, so Drawing must
        // be set true after it, not before.
        FreshChallengeTreasure();
        Drawing = true;
        // The result is kept in fields, because each tween callback receives only the tweener.
        NowDrawTreasureID = DrawTreasureID;

        NowDrawItemID = ItemID;
        NowDrawItemNum = ItemNum;
        NowDrawTreasureKind = Kind;
        // DrawTreasureID is 1-based, so slot 1 is list index 0.
        int ChoserTreasureID = DrawTreasureID - 1;
        #region StarTurn

        // The chosen card turns from 0 to 90 degrees on y in half a second; FinishFirstTurnRownd
        // swaps its face at that point.
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.from = First_Half_From;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.to = First_Half_to;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.onFinished = FinishFirstTurnRownd;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.duration = 0.5f;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.delay = 0f;
        // Resets depth on every card: number and background at z -1, the obtained label at 0, the
        // chosen icon at -2 and the other icons at -100.
        for (int i = 0; i < Challenge_Treasure_Obj_List.Count; i++)
        {
            Vector3 tPos;
            tPos = Challenge_Treasure_Obj_List[i].ItemNum.cachedTransform.localPosition;
            Challenge_Treasure_Obj_List[i].ItemNum.cachedTransform.localPosition = new Vector3(tPos.x, tPos.y, -1f);

            tPos = Challenge_Treasure_Obj_List[i].BG.cachedTransform.localPosition;
            Challenge_Treasure_Obj_List[i].BG.cachedTransform.localPosition = new Vector3(tPos.x, tPos.y, -1f);

            GameObject tObj = Challenge_Treasure_Obj_List[NowDrawTreasureID - 1].ItemGet.cachedTransform.parent.gameObject;
            tPos = tObj.transform.localPosition;
            tObj.transform.localPosition = new Vector3(tPos.x, tPos.y, 0f);

            if (i == ChoserTreasureID)
            {
                tPos = Challenge_Treasure_Obj_List[i].Icon.cachedTransform.localPosition;
                Challenge_Treasure_Obj_List[i].Icon.cachedTransform.localPosition = new Vector3(tPos.x, tPos.y, -2f);
            }
            else
            {
                tPos = Challenge_Treasure_Obj_List[i].Icon.cachedTransform.localPosition;
                Challenge_Treasure_Obj_List[i].Icon.cachedTransform.localPosition = new Vector3(tPos.x, tPos.y, -100f);
            }
        }
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.enabled = true;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.Reset();
        // All other cards share identical timing, so one of them carrying the callback is enough
        // to advance every fake card.
        bool FaceFirstToFinish = false;
        for (int i = 0; i < Challenge_Treasure_Obj_List.Count; i++)
        {
            if (i == ChoserTreasureID)
            {
                continue;
            }
            if (!FaceFirstToFinish)
            {
                Challenge_Treasure_Obj_List[i].Rotation.onFinished = FinishFackFirstTurnRownd;
                FaceFirstToFinish = true;
            }
            Challenge_Treasure_Obj_List[i].Rotation.from = First_Half_From;
            Challenge_Treasure_Obj_List[i].Rotation.to = First_Half_to;
            Challenge_Treasure_Obj_List[i].Rotation.duration = 0.5f;
            // Fake cards wait one second, so they start turning after the chosen card.
            Challenge_Treasure_Obj_List[i].Rotation.delay = 1f;
            Challenge_Treasure_Obj_List[i].Rotation.enabled = true;
            Challenge_Treasure_Obj_List[i].Rotation.Reset();
        }
        #endregion StarTurn
    }

    #region --------- Rotation 第1回合-- Real_Treasure
    /// <summary>
    /// At 90 degrees, shows the drawn item on the chosen card and turns it back to face the view.
    /// </summary>
    public void FinishFirstTurnRownd(UITweener vTweener)
    {
        int ChoserTreasureID = NowDrawTreasureID - 1;
        // Uses the item icon by default. Kinds 2, 3, 4 and 101 replace it with fixed sprites,
        // while kind 5 and any other kind keep the item icon.
        GlobalFunction.SetSprite(Challenge_Treasure_Obj_List[ChoserTreasureID].Icon, Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(NowDrawItemID)).IconName);
        switch (NowDrawTreasureKind)
        {
            case 2:
                GlobalFunction.SetSprite(Challenge_Treasure_Obj_List[ChoserTreasureID].Icon, "SALE006");
                break;
            case 3:
                GlobalFunction.SetSprite(Challenge_Treasure_Obj_List[ChoserTreasureID].Icon, "SALE009");
                break;
            case 4:
                GlobalFunction.SetSprite(Challenge_Treasure_Obj_List[ChoserTreasureID].Icon, "SALE003");
                break;
            case 5:
                break;
            case 101:
                GlobalFunction.SetSprite(Challenge_Treasure_Obj_List[ChoserTreasureID].Icon, "COIN_02");
                break;
        }
        GlobalFunction.SetActiveCarefully(Challenge_Treasure_Obj_List[ChoserTreasureID].BG.cachedGameObject, true);
        // Turns back from 90 to 0 degrees to reveal the new face, then FinishSecondTurnRownd runs.
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.from = First_Half_to;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.to = First_Half_From;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.onFinished = FinishSecondTurnRownd;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.enabled = true;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.Reset();
    }
    #endregion

    #region --------- Rotation 第2回合-- Real_Treasure
    /// <summary>
    /// Shows the drawn quantity and the obtained label, then schedules the chosen card to turn away
    /// again after a pause.
    /// </summary>
    public void FinishSecondTurnRownd(UITweener vTweener)
    {
        #region Set_TreasureNumText&Coin
        Vector3 tpos;
        // Shows the quantity, so 3 becomes "X3". It moves the number, background and obtained
        // label to z -300, -95 and -350.
        Challenge_Treasure_Obj_List[NowDrawTreasureID - 1].ItemNum.text = string.Format("X{0}", NowDrawItemNum);
        tpos = Challenge_Treasure_Obj_List[NowDrawTreasureID - 1].ItemNum.cachedTransform.localPosition;
        Challenge_Treasure_Obj_List[NowDrawTreasureID - 1].ItemNum.cachedTransform.localPosition = new Vector3(tpos.x, tpos.y, -300f);
        tpos = Challenge_Treasure_Obj_List[NowDrawTreasureID - 1].BG.cachedTransform.localPosition;
        Challenge_Treasure_Obj_List[NowDrawTreasureID - 1].BG.cachedTransform.localPosition = new Vector3(tpos.x, tpos.y, -95f);
        GameObject tGameObj = Challenge_Treasure_Obj_List[NowDrawTreasureID - 1].ItemGet.cachedTransform.parent.gameObject;
        tpos = tGameObj.transform.localPosition;
        tGameObj.transform.localPosition = new Vector3(tpos.x, tpos.y, -350f);
        GlobalFunction.SetActiveCarefully(tGameObj, true);
        #endregion

        int ChoserTreasureID = NowDrawTreasureID - 1;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.from = First_Half_From;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.to = First_Half_to;
        // Holds the result for 3.5 seconds, then turns away at three times normal speed.
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.delay = 3.5f;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.onFinished = FinishThirdTurnRownd;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.enabled = true;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.playSpeed = 3f;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.Reset();
        // Swaps the icon depths set in DrawTreasure, giving the chosen icon -100 and the others
        // -2.
        for (int i = 0; i < Challenge_Treasure_Obj_List.Count; i++)
        {
            if (i == ChoserTreasureID)
            {
                tpos = Challenge_Treasure_Obj_List[i].Icon.cachedTransform.localPosition;
                Challenge_Treasure_Obj_List[i].Icon.cachedTransform.localPosition = new Vector3(tpos.x, tpos.y, -100f);
            }
            else
            {
                tpos = Challenge_Treasure_Obj_List[i].Icon.cachedTransform.localPosition;
                Challenge_Treasure_Obj_List[i].Icon.cachedTransform.localPosition = new Vector3(tpos.x, tpos.y, -2f);
            }
        }
    }
    #endregion

    #region --------- Rotation 第3回合-- Real_Treasure
    /// <summary>
    /// At 90 degrees, resets the chosen card to the same P223 sprite that FreshChallengeTreasure
    /// puts on every card, hides its labels and turns it back.
    /// </summary>
    public void FinishThirdTurnRownd(UITweener vTweener)
    {
        int ChoserTreasureID = NowDrawTreasureID - 1;
        GlobalFunction.SetSprite(Challenge_Treasure_Obj_List[ChoserTreasureID].Icon, "P223");
        Challenge_Treasure_Obj_List[ChoserTreasureID].ItemNum.text = string.Empty;
        GlobalFunction.SetActiveCarefully(Challenge_Treasure_Obj_List[ChoserTreasureID].ItemGet.cachedTransform.parent.gameObject, false);
        GlobalFunction.SetActiveCarefully(Challenge_Treasure_Obj_List[ChoserTreasureID].BG.cachedGameObject, false);
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.from = First_Half_to;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.to = First_Half_From;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.delay = 0f;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.enabled = true;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.onFinished = FinishForthTurnRownd;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.playSpeed = 3f;
        Challenge_Treasure_Obj_List[ChoserTreasureID].Rotation.Reset();

    }
    #endregion

    #region --------- Rotation 第4回合-- Real_Treasure

    /// <summary>
    /// Last step of the chosen card's chain; only now can another draw start or the box close.
    /// </summary>
    public void FinishForthTurnRownd(UITweener vTweener)
    {
        Drawing = false;
    }
    #endregion

    #region --------- Rotation 第1回合-- Fack _Treasure
    /// <summary>
    /// 隨機建立假的物件
    /// </summary>
    /// <returns></returns>
    private RDropItemInfo DrawFakeTreasure()
    {
        //重新計算隨機可能性
        int MapID = 0;
        // Finds the first uncleared mission from 1 to 100. If all are cleared, MapID stays 0,
        // which maps to map 1 below.
        for (int i = 1; i <= 100; i++)
        {
            if (!Main.SaveData.GuildInfo.Base.GuildStroyData.GetMissionIsClear(i))
            {
                MapID = i;
                break;
            }
        }
        // Same 11-per-map decode: 23 gives map 3, and 22 gives map 2 because its remainder is 0.
        byte NowMapID = GlobalFunction.Int_To_Byte((MapID / 11) + 1);
        byte NowMissionID = GlobalFunction.Int_To_Byte((MapID) % 11);
        if (NowMissionID == 0 && (NowMapID > 1))
        {
            NowMapID = GlobalFunction.Int_To_Byte(NowMapID - 1);
        }

        // The drop table ID is parameter 84 field N2 plus 24 for each map after the first, so map
        // 3 adds 48.
        RDropItemData tData = Main.TableManager.GetDropItemData(GlobalFunction.Int_To_Ushort(Main.TableManager.GetParm(84).N2 + ((NowMapID - 1) * 24)));
        int iTotalRate = 0;
        int iRandomRate = 0;

        // A table without entries yields a default item.
        if (tData.DropItemInfo == null)
        {
            return default(RDropItemInfo);
        }
        // Weighted pick: sums the rates of entries with a non-zero ContentID, draws a random value
        // between 0 and that total, then returns the first entry whose running total reaches it.
        // With rates 30 and 70 the total is 100; a draw of 25 picks the first entry and a draw of
        // 50 the second.
        for (int i = 0; i < tData.DropItemInfo.Length; i++)
        {
            if (tData.DropItemInfo[i].ContentID == 0)
            {
                continue;
            }
            iTotalRate += tData.DropItemInfo[i].Rate;
        }

        iRandomRate = NGUITools.RandomRange(0, iTotalRate);
        iTotalRate = 0;

        for (int i = 0; i < tData.DropItemInfo.Length; i++)
        {
            if (tData.DropItemInfo[i].ContentID == 0)
            {
                continue;
            }
            iTotalRate += tData.DropItemInfo[i].Rate;

            if (iRandomRate <= iTotalRate)
            {
                return tData.DropItemInfo[i];
            }
        }
        return default(RDropItemInfo);
    }

    /// <summary>
    /// At 90 degrees, gives each non-chosen card a random fake item and turns it back at once. The
    /// first such card carries the callback for the next round.
    /// </summary>
    public void FinishFackFirstTurnRownd(UITweener vTweener)
    {
        int ChoserTreasureID = NowDrawTreasureID - 1;
        bool FaceSecondTurnRownd = false;
        for (int i = 0; i < Challenge_Treasure_Obj_List.Count; i++)
        {
            if (i == ChoserTreasureID)
            {
                continue;
            }

            if (!FaceSecondTurnRownd)
            {
                FaceSecondTurnRownd = true;
                Challenge_Treasure_Obj_List[i].Rotation.onFinished = FinishFackSecondTurnRownd;
            }

            // Each fake card gets its own draw, appended in card order so the next round can read
            // the items back by position.
            RDropItemInfo tRDropItemInfo = DrawFakeTreasure();
            FackInfoList.Add(tRDropItemInfo);

            GlobalFunction.SetSprite(Challenge_Treasure_Obj_List[i].Icon, Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(tRDropItemInfo.ContentID)).IconName);
            // Delay is 0 here, so the fake cards turn back immediately.
            Challenge_Treasure_Obj_List[i].Rotation.delay = 0f;
            GlobalFunction.SetActiveCarefully(Challenge_Treasure_Obj_List[i].BG.cachedGameObject, true);
            Challenge_Treasure_Obj_List[i].Rotation.from = First_Half_to;
            Challenge_Treasure_Obj_List[i].Rotation.to = First_Half_From;
            Challenge_Treasure_Obj_List[i].Rotation.enabled = true;
            Challenge_Treasure_Obj_List[i].Rotation.Reset();
        }
    }
    #endregion

    #region --------- Rotation 第2回合-- Fack
    /// <summary>
    /// Writes the fake quantities, hides the obtained labels and schedules the fake cards to turn
    /// away again. It also restores the chosen card's number, background and label depths.
    /// </summary>
    public void FinishFackSecondTurnRownd(UITweener vTweener)
    {
        int ChoserTreasureID = NowDrawTreasureID - 1;
        // Position in FackInfoList. It advances once per non-chosen card, matching the order used
        // in the previous round.
        int FackArrayTreasureID = 0;
        bool FaceThirdTurnRownd = false;
        for (int i = 0; i < Challenge_Treasure_Obj_List.Count; i++)
        {
            if (i == ChoserTreasureID)
            {
                continue;
            }
            if (!FaceThirdTurnRownd)
            {
                FaceThirdTurnRownd = true;
                Challenge_Treasure_Obj_List[i].Rotation.onFinished = FinishFackThirdTurnRownd;
            }
            Challenge_Treasure_Obj_List[i].Rotation.delay = 2f;
            // A castle level of 0 is treated as level 1 for the level table lookup.
            byte FakePlaterLevle = Main.SaveData.CastleLv;
            if (FakePlaterLevle == 0)
            {
                FakePlaterLevle = 1;
            }
            LevelData FaLevelData = Main.TableManager.GetLevelData(FakePlaterLevle);
            ItemData tItemData = Main.TableManager.GetItemData(FackInfoList[FackArrayTreasureID].ContentID);
            switch (tItemData.Species)
            {
                //物品 1:食物2:石頭 3:遺跡 4:寶物
                case 1:

                    if (tItemData.Parm1 == 1)
                    {
                        Challenge_Treasure_Obj_List[i].ItemNum.text = string.Format("X{0}", FackInfoList[FackArrayTreasureID].Value);
                    }
                    else
                    {
                        // When Parm1 is not 1, the value passes through EnsureRange with bounds 1
                        // and 500 and is read as a percentage of foodmax, truncated. For example,
                        // 50 with a foodmax of 2000 gives X1000.
                        int ValueNum = FackInfoList[FackArrayTreasureID].Value;
                        ValueNum = GlobalFunction.EnsureRange(ValueNum, 1, 500);
                        int CalculationResault = (int)System.Math.Truncate(ValueNum * 0.01 * FaLevelData.foodmax);
                        Challenge_Treasure_Obj_List[i].ItemNum.text = string.Format("X{0}", CalculationResault);
                    }
                    break;
                case 2:

                    if (tItemData.Parm1 == 1)
                    {
                        Challenge_Treasure_Obj_List[i].ItemNum.text = string.Format("X{0}", FackInfoList[FackArrayTreasureID].Value);
                    }
                    else
                    {
                        int ValueNum = FackInfoList[FackArrayTreasureID].Value;
                        ValueNum = GlobalFunction.EnsureRange(ValueNum, 1, 500);
                        // Same percentage rule against stonemax for species 2.
                        int CalculationResault = (int)System.Math.Truncate(ValueNum * 0.01 * FaLevelData.stonemax);
                        Challenge_Treasure_Obj_List[i].ItemNum.text = string.Format("X{0}", CalculationResault);
                    }
                    break;
                default:
                    Challenge_Treasure_Obj_List[i].ItemNum.text = string.Format("X{0}", FackInfoList[FackArrayTreasureID].Value);
                    break;
            }
            GlobalFunction.SetActiveCarefully(Challenge_Treasure_Obj_List[i].ItemGet.cachedTransform.parent.gameObject, false);

            FackArrayTreasureID++;
            Challenge_Treasure_Obj_List[i].Rotation.from = First_Half_From;
            Challenge_Treasure_Obj_List[i].Rotation.to = First_Half_to;
            // Waits 2.5 seconds, then turns away at three times normal speed.
            Challenge_Treasure_Obj_List[i].Rotation.delay = 2.5f;
            Challenge_Treasure_Obj_List[i].Rotation.enabled = true;
            Challenge_Treasure_Obj_List[i].Rotation.playSpeed = 3f;
            Challenge_Treasure_Obj_List[i].Rotation.Reset();
        }
        // Puts the chosen card's number, background and obtained label back at z -1, -1 and 0, and
        // sets every icon to -2.
        Vector3 tPos;
        tPos = Challenge_Treasure_Obj_List[NowDrawTreasureID - 1].ItemNum.cachedTransform.localPosition;
        Challenge_Treasure_Obj_List[NowDrawTreasureID - 1].ItemNum.cachedTransform.localPosition = new Vector3(tPos.x, tPos.y, -1f);

        tPos = Challenge_Treasure_Obj_List[NowDrawTreasureID - 1].BG.cachedTransform.localPosition;
        Challenge_Treasure_Obj_List[NowDrawTreasureID - 1].BG.cachedTransform.localPosition = new Vector3(tPos.x, tPos.y, -1f);

        GameObject tObj = Challenge_Treasure_Obj_List[NowDrawTreasureID - 1].ItemGet.cachedTransform.parent.gameObject;
        tPos = tObj.transform.localPosition;
        tObj.transform.localPosition = new Vector3(tPos.x, tPos.y, 0f);
        for (int i = 0; i < Challenge_Treasure_Obj_List.Count; i++)
        {
            tPos = Challenge_Treasure_Obj_List[i].Icon.cachedTransform.localPosition;
            Challenge_Treasure_Obj_List[i].Icon.cachedTransform.localPosition = new Vector3(tPos.x, tPos.y, -2f);
        }
    }
    #endregion

    #region --------- Rotation 第3回合-- Fack
    /// <summary>
    /// At 90 degrees, resets each fake card to the P223 sprite with empty text and hidden
    /// background, and turns it back.
    /// </summary>
    public void FinishFackThirdTurnRownd(UITweener vTweener)
    {
        int ChoserTreasureID = NowDrawTreasureID - 1;
        for (int i = 0; i < Challenge_Treasure_Obj_List.Count; i++)
        {
            if (i == ChoserTreasureID)
            {
                continue;
            }
            GlobalFunction.SetSprite(Challenge_Treasure_Obj_List[i].Icon, "P223");
            Challenge_Treasure_Obj_List[i].ItemNum.text = string.Empty;
            GlobalFunction.SetActiveCarefully(Challenge_Treasure_Obj_List[ChoserTreasureID].ItemGet.cachedTransform.parent.gameObject, false);
            GlobalFunction.SetActiveCarefully(Challenge_Treasure_Obj_List[i].BG.cachedGameObject, false);
            Challenge_Treasure_Obj_List[i].Rotation.from = First_Half_to;
            Challenge_Treasure_Obj_List[i].Rotation.to = First_Half_From;
            Challenge_Treasure_Obj_List[i].Rotation.delay = 0f;
            Challenge_Treasure_Obj_List[i].Rotation.enabled = true;
            // Clearing the callback makes this last turn back the end of the fake sequence.
            Challenge_Treasure_Obj_List[i].Rotation.onFinished = null;
            Challenge_Treasure_Obj_List[i].Rotation.playSpeed = 3f;
            Challenge_Treasure_Obj_List[i].Rotation.Reset();
        }
    }
    #endregion

    /// <summary>
    /// Updates each mission's survival bar, its locked or unlocked icon and its map-mission label
    /// from saved story data.
    /// </summary>
    public void FreshFieldPoints()
    {
        for (int i = 0; i < MissionList.Count; i++)
        {
            // Only tags 1 to 100 are handled, since the survival array is indexed by Tag - 1.
            if (MissionList[i].Delegate.Tag <= 0 || MissionList[i].Delegate.Tag > 100)
            {
                continue;
            }
            byte tByte = Main.SaveData.GuildInfo.Base.GuildStroyData.BuildingSurvivePercent[MissionList[i].Delegate.Tag - 1];
            // A survival value of 0 hides the bar; otherwise it is shown as a fraction, so 45
            // gives 0.45.
            if (tByte <= 0)
            {
                GlobalFunction.SetActiveCarefully(MissionList[i].Slider.gameObject, false);
            }
            else
            {
                GlobalFunction.SetActiveCarefully(MissionList[i].Slider.gameObject, true);
                MissionList[i].Slider.sliderValue = tByte / 100f;
            }
            // Tag 1 keeps its template icon. Later missions show the unlocked castle when the
            // previous mission is cleared and the locked one otherwise.
            if (MissionList[i].Delegate.Tag > 1)
            {
                if (Main.SaveData.GuildInfo.Base.GuildStroyData.GetMissionIsClear(MissionList[i].Delegate.Tag - 1))
                {
                    GlobalFunction.SetSprite(MissionList[i].Icon, "002");
                    MissionList[i].Icon.cachedTransform.localScale = UNLockcastle_Scale;
                }
                else
                {
                    GlobalFunction.SetSprite(MissionList[i].Icon, "004");
                    MissionList[i].Icon.cachedTransform.localScale = Lockcastle_Scale;
                }
            }

            // Same decode as elsewhere: Tag 11 shows "1-11" and Tag 12 shows "2-1".
            int MapID = (MissionList[i].Delegate.Tag / 11) + 1;
            int MissionID = (MissionList[i].Delegate.Tag) % 11;
            if (MissionID == 0)
            {
                if (MapID > 1)
                {
                    MapID--;
                }
                MissionID = 11;
            }

            MissionList[i].Lbl_MissionName.text = String.Format(FORMAT_MISSION_NAME, MapID, MissionID);
        }
    }

    /// <summary>
    /// Sets each gold chest from map progress: a lit chest at 100% when its map is cleared and the
    /// reward is available, a hidden chest when it is not available, and a progress percentage for
    /// an uncleared map.
    /// </summary>
    public void FreshGoldTreasure()
    {
        RDBGuildStory tGuildData = Main.SaveData.GuildInfo.Base.GuildStroyData;
        #region 找出剛打完的是第幾站關卡
        // Starts from an empty record, which stays in use if the local player is not among the
        // members.
        GuildStory_RewardData = new RDBGuildStory_Reward();
        for (int j = 0; j < Main.SaveData.GuildInfo.Base.Member.Length; j++)
        {
            if (Main.SaveData.GuildInfo.Base.Member[j].ID == Main.SaveData.PlayerID)
            {
                GuildStory_RewardData = Main.SaveData.GuildInfo.Base.Member[j].StoryRewardData;
                break;
            }
        }

        // Checks the last mission of each map (11, 22, and so on up to 99) and sets one flag per
        // cleared map from index 0 upward. The flags therefore count cleared maps rather than mark
        // which ones are cleared.
        bool[] cleared = new bool[10];
        byte tCleanID = 0;
        for (int i = 11; i < 100; i += 11)
        {
            if (tGuildData.GetMissionIsClear(i))
            {
                cleared[tCleanID] = true;
                tCleanID++;
            }
        }
        #endregion

        #region 依序設定(目前打完哪一站地圖所給出的地圖章節
        // Handles StoryList entries 1 through Count - 1, each from flag i = index - 1; entry 0 is
        // not touched here.
        for (int i = 0; i < StoryList.Count - 1; i++)
        {
            if (cleared[i])
            {
                int tCount = i + 1;
                // For a flagged map, an available gold reward lights the chest at 100%; otherwise
                // the chest is dimmed and hidden.
                if (GuildStory_RewardData.GetGoldReward(tCount))
                {

                    StoryList[tCount] = StoryList[tCount].SparkleGoldTreasure(true, 100);
                }
                else
                {
                    StoryList[tCount] = StoryList[tCount].SparkleGoldTreasure(false, 0);
                    GlobalFunction.SetActiveCarefully(StoryList[tCount].Gold_Treasire_Delegate.gameObject, false);
                }
            }
            else
            {
                int tChoserNum = i + 1;
                int tAddNum = tChoserNum * 11;
                StoryList[tChoserNum] = StoryList[tChoserNum].SparkleGoldTreasure(false, 0);
                // For an unflagged map n, scans its missions 11n - 10 to 11n and shows the share
                // before the first uncleared one. For map 2 with missions 12 to 15 cleared, j is
                // 16, and (16 - 11 - 1) × 100 / 11 gives 36%. A fully cleared scan leaves 0%.
                for (int j = tAddNum - 10; j <= tAddNum; j++)
                {
                    if (!tGuildData.GetMissionIsClear(j))
                    {
                        int tMissionNum = 11 * (tChoserNum - 1);
                        StoryList[tChoserNum] = StoryList[tChoserNum].SparkleGoldTreasure(false, ((j - tMissionNum) - 1) * 100 / (tAddNum - tMissionNum));
                        break;
                    }
                }
            }
        }
        #endregion 依序設定
    }

    /// <summary>
    /// Shows either the mission button or its normal chest, depending on whether the normal reward
    /// for that mission is available.
    /// </summary>
    public void FreshNormalTreasure()
    {
        RDBGuildStory tGuildData = Main.SaveData.GuildInfo.Base.GuildStroyData;
        #region 找出剛打完的是第幾站關卡
        GuildStory_RewardData = new RDBGuildStory_Reward();
        for (int j = 0; j < Main.SaveData.GuildInfo.Base.Member.Length; j++)
        {
            if (Main.SaveData.GuildInfo.Base.Member[j].ID == Main.SaveData.PlayerID)
            {
                GuildStory_RewardData = Main.SaveData.GuildInfo.Base.Member[j].StoryRewardData;
                break;
            }
        }
        #endregion

        for (int i = 0; i < MissionList.Count; i++)
        {
            if (MissionList[i].Delegate.Tag <= 0 || MissionList[i].Delegate.Tag > 100)
            {
                continue;
            }
            // The chest's tag equals the mission ID, so the reward is checked per mission.
            if (GuildStory_RewardData.GetNormalReward(MissionList[i].NormalTreasure_Delegate.Tag))
            {
                GlobalFunction.SetActiveCarefully(MissionList[i].Obj, false);
                GlobalFunction.SetActiveCarefully(MissionList[i].NormalTreasure_Delegate.gameObject, true);
            }
            else
            {
                GlobalFunction.SetActiveCarefully(MissionList[i].Obj, true);
                GlobalFunction.SetActiveCarefully(MissionList[i].NormalTreasure_Delegate.gameObject, false);
            }
        }
    }

    /// <summary>
    /// Returns the draw state and all six cards to rest and updates the draw count and badge from
    /// the local member record.
    /// </summary>
    public void FreshChallengeTreasure()
    {
        // Also clears the Drawing flag, so a call during a running flip re-enables clicks.
        Drawing = false;
        RDBGuildMember tData = new RDBGuildMember();
        for (int i = 0; i < Main.SaveData.GuildInfo.Base.Member.Length; i++)
        {
            if (Main.SaveData.GuildInfo.Base.Member[i].ID == Main.SaveData.PlayerID)
            {
                tData = Main.SaveData.GuildInfo.Base.Member[i];
                break;
            }
        }
        // ID 0 means the local player was not found; the cards and counters are then left as they
        // were.
        if (tData.ID == 0)
        {
            return;
        }
        Lbl_GetCardTimes.text = string.Format("可抽 {0} 次", tData.DrawTreasureTimes);

        NowDrawTreasureID = 0;
        NowDrawItemID = 0;
        NowDrawItemNum = 0;
        NowDrawTreasureKind = 0;
        NowDrawTreasureTimes = tData.DrawTreasureTimes;
        FackInfoList.Clear();

        // The badge shows the draws left, capped at "9+" for 10 or more, and the button pulses
        // only while draws remain.
        if (NowDrawTreasureTimes > 0)
        {
            GlobalFunction.SetActiveCarefully(ChallengeTreasure_RedBG.cachedGameObject, true);
            Tween_ChallengeTreasure_Btn.enabled = true;
            if (NowDrawTreasureTimes > 9)
            {
                ChallengeTreasure_RedLabel.text = "9+";
            }
            else
            {
                ChallengeTreasure_RedLabel.text = NowDrawTreasureTimes.ToString();
            }

        }
        else
        {
            ChallengeTreasure_RedLabel.text = string.Empty;
            GlobalFunction.SetActiveCarefully(ChallengeTreasure_RedBG.cachedGameObject, false);
            Tween_ChallengeTreasure_Btn.enabled = false;
        }

        // Each card goes back to the P223 sprite with hidden labels; from and to are both 0
        // degrees, with normal speed, no delay and no callback.
        for (int i = 0; i < Challenge_Treasure_Obj_List.Count; i++)
        {
            GlobalFunction.SetSprite(Challenge_Treasure_Obj_List[i].Icon, "P223");
            GlobalFunction.SetActiveCarefully(Challenge_Treasure_Obj_List[i].BG.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Challenge_Treasure_Obj_List[i].ItemGet.cachedTransform.parent.gameObject, false);

            Challenge_Treasure_Obj_List[i].Rotation.onFinished = null;
            Challenge_Treasure_Obj_List[i].ItemNum.text = string.Empty;
            Challenge_Treasure_Obj_List[i].Rotation.from = First_Half_From;
            Challenge_Treasure_Obj_List[i].Rotation.to = First_Half_From;
            Challenge_Treasure_Obj_List[i].Rotation.delay = 0f;
            Challenge_Treasure_Obj_List[i].Rotation.playSpeed = 1f;
            GlobalFunction.TweenTargetEvent(Challenge_Treasure_Obj_List[i].Obj, true);
        }


    }

    /// <summary>
    /// Slot of the current draw, 1-based; callbacks subtract one to index the card list.
    /// </summary>
    private int NowDrawTreasureID;

    /// <summary>
    /// Item ID and quantity of the current draw, shown by FinishFirstTurnRownd and
    /// FinishSecondTurnRownd.
    /// </summary>
    private int NowDrawItemID;

    private int NowDrawItemNum;

    /// <summary>
    /// Draws left, compared in OnClick_DrawTreasure before a request is sent.
    /// </summary>
    private int NowDrawTreasureTimes;

    /// <summary>
    /// Kind of the current draw; FinishFirstTurnRownd picks a fixed sprite for kinds 2, 3, 4 and
    /// 101.
    /// </summary>
    private byte NowDrawTreasureKind;

    /// <summary>
    /// Next Time.time at which RefreshTime may update the countdown.
    /// </summary>
    private float CountTime = 0;

    /// <summary>
    /// A turn from 0 to 90 degrees around y puts a card edge-on; swapping from and to turns it
    /// back.
    /// </summary>
    private readonly Vector3 First_Half_From = new Vector3(0, 0, 0);

    private readonly Vector3 First_Half_to = new Vector3(0, 90, 0);

    /// <summary>
    /// Updates the countdown label to the next 04:00 server time.
    /// </summary>
    public void RefreshTime()
    {
        if (Time.time < CountTime)
        {
            return;
        }
        // Throttles the update to once per second, although FixedUpdate calls this on every fixed
        // step.
        CountTime = Time.time + 1f;
        Lbl_Time.text = GlobalFunction.DateTimeToTimeGapString5(GlobalFunction.ServerDateTime, GetCrossTime());
    }

    // 取得跨日時間
    public DateTime GetCrossTime()
    {
        // Returns today's 04:00 server time, or tomorrow's once that moment has passed. At 03:30
        // it returns today 04:00; at 04:00 or 05:00 it returns tomorrow 04:00.
        DateTime nexttime = GlobalFunction.ServerDateTime.Date;
        nexttime = nexttime.AddHours(4);
        if (GlobalFunction.ServerDateTime >= nexttime)
        {
            nexttime = nexttime.AddDays(1);
        }

        return nexttime;
    }

    /// <summary>
    /// Drives the countdown on every fixed step; RefreshTime itself limits updates to one per
    /// second.
    /// </summary>
    void FixedUpdate()
    {
        RefreshTime();
    }

    /// <summary>
    /// Closes the story UI and opens the troop UI.
    /// </summary>
    public void ShowTroop(object Sender, object e)
    {
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_ALLIANCESTORY);
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_TROOP, true);
    }
    #endregion
}
