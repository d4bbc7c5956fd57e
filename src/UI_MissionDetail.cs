/*
 * Runs the mission-selection screen and the PVP conquest map. At startup it binds NGUI widgets by
 * child name, clones a template mission button for each mission-table row, draws the dotted paths,
 * and places the PVP map forts together with the boss, its soldiers and an optional time-limited
 * chest. Init, called from Awake, builds all of this once. Each Open refreshes stars, troop and
 * resource counters and the food cost shown on the PVP and retry buttons, and Close cleans up the
 * conquest animation. CheckStruggle compares saved struggle progress with the private snapshot
 * _StruggleData and sets _statusNow. FixedUpdate then steps a tick-counted state machine (spawn,
 * move, attack, explode, chest reward, finish) until the snapshot matches the save data. PVP
 * clicks only raise a pending flag, which the next Update turns into a server request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#region UI_MissionDetail

/// <summary>
/// Screen controller derived from UIBase. Many public widget fields are filled by
/// StartComponentLinks from child names, so a child with a matching name replaces any value set in
/// the inspector.
/// </summary>
public class UI_MissionDetail : UIBase
{
    /// <summary>
    /// Selects which map is in view. Mission keeps Root_Mission at the origin and parks Root_PVPMap
    /// 3000 units to the right; Area swaps the two. OnClick_Event_ChangeMap is the only place that
    /// toggles the value and moves the roots.
    /// </summary>
    private enum MapType
    { 
        Mission,
        Area
    }

    /// <summary>
    /// Pending request set by OpenSecondTimeMsg and consumed by the next Update, which sends the
    /// matching request and resets the value to None. None means nothing is pending.
    /// </summary>
    private enum SecTimeMsgKind
    { 
        None,
        PVP,
        PVP_EVENT
    }  

    /// <summary>
    /// States of the FixedUpdate conquest animation. InitAtk and InitDef start a run; ShowEffect,
    /// Move, Atk and Bomb animate it; RotateHalf and RotateFull flip the map after the boss falls;
    /// the chest states show rewards; Finish resolves the run. Only the names are compared, so the
    /// numeric values carry no meaning inside this class.
    /// </summary>
    private enum Status
    {
        None = 0,
        InitAtk = 1,
        InitDef = 2,
        ShowEffect = 3,
        Move = 4,
        Atk = 5,
        Bomb = 6,
        Finish = 7,
        RotateHalf = 11,
        RotateFull = 12,
        ShowChestMap = 13,
        ShowTreasure = 14,
        ShowChestMap_Limit = 15,
        Show_Limit_Treasure = 16
    }

    #region Component

    #region Map Area Struct

    #region TalkBoss
    /// <summary>
    /// Seconds a speech bubble stays fully visible after it is shown. After that, Update lowers its
    /// alpha by Time.deltaTime each frame, so the fade takes about one more second.
    /// </summary>
    private const float TALK_SHOW_TIME = 3f;

    /// <summary>
    /// Scene roots located with GameObject.Find at the end of StartComponentLinks. Switching maps
    /// moves them between x = 0 and x = 3000 instead of toggling their active state.
    /// </summary>
    public Transform Root_Mission;
    public Transform Root_PVPMap;
    /// <summary>
    /// Boss speech bubble. Because TalkBoss is a struct, this starts as default values with a null
    /// Root, and CreateRefreshTalk builds the widgets only while Root is still null.
    /// </summary>
    private TalkBoss _Talk = new TalkBoss();

    /// <summary>
    /// Typewriter component added to the talk label at most once. The `!_TalkEffect` tests rely on
    /// Unity's implicit null check for components.
    /// </summary>
    private TypewriterEffect _TalkEffect;
    #endregion

    #region Atk Shit
    /// <summary>
    /// Horizontal offset of the map-level flag and its label from the home fort (index 0), applied
    /// in CreatePVPMapFort.
    /// </summary>
    private const float FortDiff = 12f;

    /// <summary>
    /// The level flag sits 110 units above the home fort, and the level label sits 7 lower at 103,
    /// so the number overlaps the flag.
    /// </summary>
    private const float LevelDiff = 110f;
    private const float LevelDiffLabel = 7f;

    /// <summary>
    /// Fort0Scale is the square scale given to ordinary forts and to the limited-chest sprite.
    /// LimitFort0Scale enlarges the fort that holds the limited chest to 100, and the fort is
    /// restored to 60 when the chest goes away.
    /// </summary>
    private const float Fort0Scale = 60f;
    private const float LimitFort0Scale = 100f;

    private const float DIFX = 35f;
    private const float DIFY = 35f;
    /// <summary>
    /// When the target is the last fort (the boss), the moving unit stops 70 units left of it and
    /// 100 below it, instead of the ±35 diagonal used for ordinary forts in StruggleShowEffect.
    /// </summary>
    private const float DIFX_DRAGON = -70f;
    private const float DIFY_DRAGON = -100f;
    #endregion

    #region Resource Change Object

    public UILabel Lbl_ResChgObj;
    public UISprite Sprite_ResChgObj;

    #endregion
    #endregion

    #region Fix Troop Coin UI Position
    private const float FixTroop_Coin_X = 12.2f;
    private const float FixTroop_Coin_Y = -22.92f;
    #endregion
    #region EQI Control

    /// <summary>
    /// Equipment detail popup. OnClick_OpenEQInfo fills it and places it next to the clicked drop
    /// preview; OnClick_CloseEQInfo moves it back to (0, 0, -15) and hides it.
    /// </summary>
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
    /// <summary>
    /// Backdrop of the equipment popup. Init routes both its click and its press events to closing
    /// the popup.
    /// </summary>
    public UIButtonDelegate SSprite_EQBG_Delegate;

    #endregion
    #region ForMission Only
    #region Skill Launch Button
    /// <summary>
    /// Skill-shortcut button. Open, CheckStrugglePlayAndClean and StruggleFinish all hide it
    /// together with the troop button while beginner check 312 returns true.
    /// </summary>
    public UIButton Btn_SkillLaunch;
    public UIButtonScale Btn_SkillLaunch_Scale;
    public UIButtonOffset Btn_SkillLaunch_Offset;
    public UIButtonSound Btn_SkillLaunch_Sound;
    public UIButtonDelegate Btn_SkillLaunch_Delegate;
    public UILabel Lbl_SkillLaunch;
    public UISprite SSprite_Btn_SkillLaunch;
    #endregion
    #endregion

    #region Search UI Components
    /// <summary>
    /// Clone name pattern for mission buttons. The {0:000} format pads the list index to three
    /// digits, so the eighth clone, index 7, becomes "MissionObj007".
    /// </summary>
    private const string NAME_MISSIONOBJ = "MissionObj{0:000}";
    /// <summary>
    /// Each *_TEMPLTE name is looked up with FindChild in every fresh clone, which is then renamed
    /// with the matching prefix plus the list index. A lookup only works before the rename, and
    /// each template name must be unique among the button's children.
    /// </summary>
    private const string NAME_NAME_TEMPLTE = "Lbl_name_Templat";
    private const string NAME_NAME = "Lbl_name_";
    private const string NAME_ICON_TEMPLTE = "Sprite_Icon_Templat";
    private const string NAME_ICON = "Sprite_Icon_";
    private const string NAME_ICONB_TEMPLTE = "Sprite_IconB_Templat";
    private const string NAME_ICONB = "Sprite_IconB_";
    private const string NAME_STAR1_TEMPLTE = "Sprite_Star1_Templat";
    private const string NAME_STAR1 = "Sprite_Star1_";
    private const string NAME_STAR2_TEMPLTE = "Sprite_Star2_Templat";
    private const string NAME_STAR2 = "Sprite_Star2_";
    private const string NAME_STAR3_TEMPLTE = "Sprite_Star3_Templat";
    private const string NAME_STAR3 = "Sprite_Star3_";
    private const string NAME_STAR4_TEMPLTE = "Sprite_Star4_Templat";
    private const string NAME_STAR4 = "Sprite_Star4_";

    private const string NAME_DROP_ITEM_TEMPLTE = "DropItem";
    private const string NAME_DROP_ITEM = "DropItem_";
    private const string NAME_EQBG1_TEMPLTE = "Sprite_EQBG1_Templat";
    private const string NAME_EQBG1 = "Sprite_EQBG1_";
    private const string NAME_EQBG2_TEMPLTE = "Sprite_EQBG2_Templat";
    private const string NAME_EQBG2 = "Sprite_EQBG2_";
    private const string NAME_EQ_ICON_TEMPLTE = "Sprite_EQ_Icon_Templat";
    private const string NAME_EQ_ICON = "Sprite_EQ_Icon";
    private const string NAME_EQ_STAR1_TEMPLTE = "Sprite_EQ_Star1_Templat";
    private const string NAME_EQ_STAR1 = "Sprite_EQ_Star1_";
    private const string NAME_EQ_STAR2_TEMPLTE = "Sprite_EQ_Star2_Templat";
    private const string NAME_EQ_STAR2 = "Sprite_EQ_Star2_";
    private const string NAME_EQ_STAR3_TEMPLTE = "Sprite_EQ_Star3_Templat";
    private const string NAME_EQ_STAR3 = "Sprite_EQ_Star3_";
    private const string NAME_EQ_POINT_TEMPLTE = "Sprite_EQ_Point_Templat";
    private const string NAME_EQ_POINT = "Sprite_EQ_Point_";

    /// <summary>
    /// Names for path dots as segment index and dot index, for example "MissionPoint_2_5". The same
    /// pattern names the PVP-map area dots and the debug dots, which come out as
    /// "MissionPoint_Debug_3".
    /// </summary>
    private const string NAME_MISSIONPOINT = "MissionPoint_{0}_{1}";
    private const string NAME_PVPMAPFORT = "PVPMapFort_{0}";
    private const string NAME_PVPMAPFORT_SOLDIER = "PVPMapFort_{0}_Soldier{1}";
    #endregion

    #region Mission Control
    /// <summary>
    /// One GameObject named Btn_PVP carries several components. StartComponentLinks assigns each to
    /// the right field by checking its type, so all five button fields come from the same object.
    /// </summary>
    public UIButton Btn_PVP;
    public UIButtonScale Btn_PVP_Scale;
    public UIButtonOffset Btn_PVP_Offset;
    public UIButtonSound Btn_PVP_Sound;
    public UIButtonDelegate Btn_PVP_Delegate;
    public UILabel Lbl_food_PVP;
    public UISprite S_food_PVP;
    public UISprite S_food_PVP02;
    public UISlicedSprite SSprite_Btn_PVP;
    public UILabel Lbl_Slogan_PVP01;
    public UILabel Lbl_Slogan_PVP02;
    public UILabel Lbl_ViceSlogan_PVP;
    public UISprite S_Slogan_PVP01;
    public UISprite S_Slogan_PVP02;
    /// <summary>
    /// Discount badge on the PVP button. StartComponentLinks hides it as soon as it is found, and
    /// Open shows it only while a PVP discount event is active.
    /// </summary>
    public UISlider PVPBuff;
    public UISprite Sprite_PVPBuff_BG_1;
    public UISprite Sprite_PVPBuff_BG_2;
    public UILabel Lbl_PVPBuff;
    #endregion

    #region Struggle Control
    public UIButton Btn_Retry;
    public UIButtonScale Btn_Retry_Scale;
    public UIButtonOffset Btn_Retry_Offset;
    public UIButtonSound Btn_Retry_Sound;
    public UIButtonDelegate Btn_Retry_Delegate;

    public UILabel Lbl_food_Retry;
    public UILabel Lbl_name_Retry;
    public UISprite S_food_Retry;
    public UISlicedSprite SSprite_Btn_Retry;
    /// <summary>
    /// Grey art shown in place of SSprite_Btn_Retry when Main.SaveData.ReTryID is 0, meaning there
    /// is no revenge target.
    /// </summary>
    public UISlicedSprite SSprite_Btn_Retry_Gray;
    public UILabel Lbl_Slogan_Retry01;
    public UILabel Lbl_Slogan_Retry02;
    public UISprite S_Slogan_Retry01;
    public UISprite S_Slogan_Retry02;
    public UISlider RetryBuff;
    public UISprite Sprite_RetryBuff_BG_1;
    public UISprite Sprite_RetryBuff_BG_2;
    public UILabel Lbl_RetryBuff;
    #endregion

    #region Map Control

    /// <summary>
    /// 副本地圖面板
    /// </summary>
    public UIPanel Pnl_Mission;
    /// <summary>
    ///殖民星地圖面板
    /// </summary>
    public UIPanel Pnl_PVPMap;

    /// <summary>
    /// 副本地圖拖曳控制
    /// </summary>
    public UIDraggablePanel Pnl_Mission_Drag;
    /// <summary>
    ///殖民星地圖拖曳控制
    /// </summary>
    public UIDraggablePanel Pnl_PVPMap_Drag;

    #region Mission
    /// <summary>
    /// Template mission button. Init hides it, and CreateMission clones it once per mission-table
    /// row under the same parent.
    /// </summary>
    public UIButton Btn_Templat;
    public UIButtonScale Btn_Templat_Scale;
    public UIButtonOffset Btn_Templat_Offset;
    public UIButtonSound Btn_Templat_Sound;
    public UIButtonDelegate Btn_Templat_Delegate;

    public UILabel Lbl_name_Templat;
    public UISprite Sprite_Icon_Templat;
    public UISprite Sprite_IconB_Templat;

    /// <summary>
    /// HUD icon that ChangeStar_and_Score switches between star art, on the mission map, and points
    /// art, on the area map.
    /// </summary>
    public UISprite Sprite_Star;
    public UISprite Sprite_Star1_Templat;
    public UISprite Sprite_Star4_Templat;
    public UISprite Sprite_Star3_Templat;
    public UISprite Sprite_Star2_Templat;

    /// <summary>
    /// Tiled background of the mission map. CreateMission sets its y-scale to the highest mission
    /// button y plus 1024, so the scrollable area reaches past the top button.
    /// </summary>
    public UITiledSprite SSprite_Scroll;

    public UIButtonDelegate DropItem_Delegate;
    public UISprite Sprite_EQBG1_Templat;
    public UISprite Sprite_EQBG2_Templat;
    public UISprite Sprite_EQ_Icon_Templat;
    public UISprite Sprite_EQ_Star1_Templat;
    public UISprite Sprite_EQ_Star2_Templat;
    public UISprite Sprite_EQ_Star3_Templat;
    public UISprite Sprite_EQ_Point_Templat;

    /// <summary>
    /// Tiled background of the PVP map. Clicking it toggles the boss speech bubble, and it spins
    /// 180 degrees about the y axis and back when the boss is defeated.
    /// </summary>
    public UITiledSprite SSprite_Scroll_PVPMap;
    public UIDragPanelContents SSprite_Scroll_Content;
    public UIDragPanelContents SSprite_Scroll_PVPMap_Content;
    public UISlicedSprite SSprite_BG;
    #endregion

    #region Bottom Buttons
    public UIButton Btn_Back;
    public UIButtonScale Btn_Back_Scale;
    public UIButtonOffset Btn_Back_Offset;
    public UIButtonSound Btn_Back_Sound;
    public UIButtonDelegate Btn_Back_Delegate;
    public UILabel Lbl_Back;
    public UISlicedSprite SSprite_Btn_Back;

    public UIButton Btn_ChangeMap;
    public UIButtonScale Btn_ChangeMap_Scale;
    public UIButtonOffset Btn_ChangeMap_Offset;
    public UIButtonSound Btn_ChangeMap_Sound;
    public UIButtonDelegate Btn_ChangeMap_Delegate;
    public UILabel Lbl_ChangeMap;
    public UISprite SSprite_Btn_ChangeMap;
    #endregion

    #region HUD
    /// <summary>
    /// Inactive template dot, cloned by CreatMissionPoint, CreatAreaPoint and
    /// CreatDebugMissionPoint.
    /// </summary>
    public UISprite Sprite_Point;
    /// <summary>
    /// Inactive template fort sprite, cloned once per non-empty PVP map point in CreatePVPMapFort.
    /// </summary>
    public UISprite Sprite_Fort;
    public UILabel Lbl_Star;
    public UILabel Lbl_TroopCamp;
    public UISprite Sprite_Level;
    public UILabel Lbl_Level;

    public UILabel Lbl_Open_Food;
    public UISlider PBar_Open_Food;
    public UISlicedSprite SSprite_PBar_Open_Food_BG;
    public UISlicedSprite SSprite_PBar_Open_Food_FG;
    public UISprite Sprite_Open_Food;
    public UILabel Lbl_Open_Stone;
    public UISlider PBar_Open_Stone;
    public UISlicedSprite SSprite_PBar_Open_Stone_BG;
    public UISlicedSprite SSprite_PBar_Open_Stone_FG;
    public UISprite Sprite_Open_Stone;

    /// <summary>
    /// Troop-count button. Init subscribes ShowTroop with +=, so its click opens the troop screen.
    /// </summary>
    public UIButtonDelegate TroopCoin_Button_Delegate;
    public UISprite TroopCoin_Sprite_Fort;
    public UILabel TroopCoin_Label;
    public UISprite TroopCoin_Sprite_00;
    public UISprite TroopCoin_Sprite_01;
    public UISprite TroopCoin_Sprite_02;
    #endregion

    #region PVPMap

    /// <summary>
    /// Unit that walks between forts during a conquest run. StruggleInit creates it; it is
    /// destroyed when the run ends, in the idle state of FixedUpdate, and in
    /// CheckStrugglePlayAndClean.
    /// </summary>
    private RenderContral RCObject;

    /// <summary>
    /// Boss unit placed at PVP map point 19. Each CreatePVPMapFort call destroys and recreates it,
    /// and it is destroyed for good when the boss falls.
    /// </summary>
    private RenderContral RCObjectDragon;

    /// <summary>
    /// Flag sprite next to the boss, created once and reused. It is shown only when the dragon
    /// style's BossColorID is 0.
    /// </summary>
    private UISprite Other_Sprite;

    /// <summary>
    /// Boss_Treasure and Boss_Block are created once on the first boss build. Boss_Block carries a
    /// 200×200 BoxCollider routed to OnClick_Event_PVPScroll, where CheckShowBossFudai recognises
    /// it by reference and opens the store popup instead of the speech bubble.
    /// </summary>
    private UISprite Boss_Treasure;

    private UIButtonDelegate Boss_Block;

    /// <summary>
    /// Rotation tween of the map flip. RotateHalf destroys the first half's tween before starting
    /// the return half, and RotateFull destroys that one.
    /// </summary>
    private TweenRotation TweenR_Scroll_PVPMap;

    private RenderLight DragonLight;

    /// <summary>
    /// Three slots, read by the same index as DragonStyle.DragonStyleData. A slot stays null when
    /// that style entry's Soldier_ID is 0.
    /// </summary>
    private RenderContral[] RCObjectSoldierAry = new RenderContral[3];
    private RenderLight[] SoldierLightAry = new RenderLight[3];

    /// <summary>
    /// Template for the limited-chest marker. LimitTreasureMap instantiates it through
    /// Main.UIManager.UIMissionDetail, so that global must already point at this screen before a
    /// marker is built.
    /// </summary>
    public UIPanel Pnl_TreasureObject;
    public UIButtonDelegate Pnl_TreasureObject_Delegate;

    public UISprite Treasure_Sprite;

    public UILabel Treasure_Label_here;
    public UILabel Treasure_Label_time;
    public UISprite Limit_treasure_BackGround;
    public UISprite Limit_treasure_BGArrow;
    public UISprite Treasure_Star1;
    public UISprite Treasure_Star2;
    public UISprite Treasure_Star3;
    public UISprite Treasure_Circle;
    /// <summary>
    /// Temporary chest sprite for an ordinary chest reward. StruggleTreasureMap creates it, and it
    /// is destroyed after the reward popup, in the idle state, or during cleanup.
    /// </summary>
    private UISprite treasureMap;

    /// <summary>
    /// Marker for the time-limited chest. It is null when no marker is shown, and creation paths
    /// check for null first so only one exists at a time.
    /// </summary>
    private LimitTreasureMap Limit_Treasure = null;

    /// <summary>
    /// Time.time at which FixedUpdate next refreshes the limited-chest countdown. Each refresh
    /// moves it one second ahead, so the label updates about once per second.
    /// </summary>
    private float UpdateTime;

    #region RewardList Part
    /// <summary>
    /// Reward data received for a struggle. It is applied once by RefreshStruggleReward or by the
    /// chest states in FixedUpdate. IsGetStruggleReward true means nothing is waiting to be
    /// applied.
    /// </summary>
    public RNet_StruggleReward StruggleRewardData = default(RNet_StruggleReward);
    public bool IsGetStruggleReward = true;
    #endregion

    /// <summary>
    /// Map currently shown. It is read by ChangeStar_and_Score, RefreshGoGoMissionLight and
    /// StruggleLimitTreasureMap, so a limited chest is drawn only on the area map.
    /// </summary>
    private MapType mapType = MapType.Mission;

    /// <summary>
    /// Current state of the conquest animation. None means idle; CheckStruggle starts a run by
    /// setting InitAtk or InitDef.
    /// </summary>
    private Status _statusNow = Status.None;
    #endregion
    #endregion

    #region Mission Struct

    /// <summary>
    /// References for one mission button. Because this is a struct, list elements are copies, but
    /// the arrays and component references inside are shared, so writes through
    /// MissionList[i].Stars[j] reach the real sprites.
    /// </summary>
    private struct MissionObj
    {
        public UIButtonDelegate Delegate;
        public UILabel Name;
        public UISprite Icon;
        public UISprite IconB;
        public UISprite[] Stars;


        public GameObject Obj;

        public GameObject Obj_DropItem;
        public UIButtonDelegate DropItem_Delegate;

        public UISprite[] EQBG;
        public UISprite EQ_Icon;
        public UISprite[] EQ_Star;
        public UISprite EQ_Point;
    }

    #endregion

    #region EQI Initial Value
    /// <summary>
    /// Drop-preview backdrop scale: 75 for equipment (Species 12) and 80 for evolution stones
    /// (Species 13).
    /// </summary>
    private Vector3 ver3_Equip_BG_Scale = new Vector3(75f, 75f, 1f);
    private Vector3 ver3_Evo_Stone_BG_Scale = new Vector3(80f, 80f, 1f);
    
    /// <summary>
    /// Showbox 1 puts the drop preview 95 units to the left of the mission button and Showbox 2
    /// puts it 95 to the right. The pointer sprite is mirrored to match: x of 36 or -36, rotated 60
    /// or 300 degrees.
    /// </summary>
    private Vector3 ver3_DropItem_Pos_1 = new Vector3(-95f, 48f, -3f);
    private Vector3 ver3_DropItem_Pos_2 = new Vector3(95f, 48f, -3f);

    private Vector3 ver3_EQ_Point_Pos_1 = new Vector3(36f, -25f, 0f);
    private Vector3 ver3_EQ_Point_Pos_2 = new Vector3(-36f, -25f, 0f);

    private Vector3 ver3_EQ_Point_Ang_1 = new Vector3(0f, 0f, 60f);
    private Vector3 ver3_EQ_Point_Ang_2 = new Vector3(0f, 0f, 300f);

    /// <summary>
    /// Popup offset from the mission button, picked in OnClick_OpenEQInfo by Showbox: 1 uses the
    /// left offset, 2 the right one, and any other value uses zero.
    /// </summary>
    private Vector3 ver3_EQ_Info_Left_Diff = new Vector3(0, 70f, 0f);
    private Vector3 ver3_EQ_Info_Right_Diff = new Vector3(195f, 80f, 0f);
    #endregion

    #endregion

    #region Setting UI Value

    /// <summary>
    /// Result of the last battle, set from outside this class. CheckFood_or_Stone_ISFull reads it,
    /// and Clear_Check_Food_and_Stone_Data resets it to Mission, 0 and false.
    /// </summary>
    public FightDataManage.Kind EndBattleKind;
    public int EndBattleMissionID;
    public bool EndBattleIsWin;

    /// <summary>
    /// Retry cooldown kept as a double date value; the RetryColdDown property converts it to and
    /// from DateTime.
    /// </summary>
    private double _RetryColdDown = 0;

    /// <summary>
    /// Lets the over-limit PVP cost hint show only once per instance: Open clears it right after
    /// showing the message.
    /// </summary>
    private bool bHintOverCountRes = true;

    /// <summary>
    /// Effect that marks the next mission to play. RefreshGoGoMissionLight recreates it only when
    /// it is missing or its particle object is gone.
    /// </summary>
    public RenderLight GoGoMissionLight;

    /// <summary>
    /// MissionObj built in Init from the template widgets. CreateMission clones Template.Obj, so
    /// Template must be filled before CreateMission runs.
    /// </summary>
    private MissionObj Template;
    /// <summary>
    /// Element i matches MissionTable row i, and each element's Delegate.Tag holds that row's
    /// mission ID, which the click handlers read back.
    /// </summary>
    private List<MissionObj> MissionList;

    /// <summary>
    /// One sprite per non-empty PVP map point, in point order. The last entry is the boss sprite,
    /// and code treats Count - 1 as the boss index. Stage numbers index this list directly, so they
    /// match map point numbers only when no earlier point was skipped.
    /// </summary>
    private List<UISprite> PVPMapFortList;

    /// <summary>
    /// Pulse tweens, from 0.97 to 1.03 of the original scale, created disabled in Init. Open turns
    /// on the PVP one, and the retry one only when a retry target exists.
    /// </summary>
    private TweenScale pvpBtnScale;
    private TweenScale retryBtnScale;

    #region Color System

    /// <summary>
    /// Original colour of the troop label, captured in Init and restored whenever troops are above
    /// the warning threshold.
    /// </summary>
    private Color DefColor;
    #region Dragon Color
    /// <summary>
    /// Boss tints: DragonColor is used for BossColorID values other than 1 to 3; styles 1 to 3 use
    /// the three colours below it.
    /// </summary>
    private Color DragonColor = new Color(141 / 255f, 0 / 255f, 0 / 255f);
    private Color DragonColorStyle1 = new Color(141 / 255f, 0 / 255f, 0 / 255f);
    private Color DragonColorStyle2 = new Color(141 / 255f, 50 / 255f, 140 / 255f);
    private Color DragonColorStyle3 = new Color(92 / 255f, 92 / 255f, 92 / 255f);
    #endregion
    #region Default Sub Color
    /// <summary>
    /// Widget colours captured by InitDefaultColor before any greying. Enable*Btn multiplies them
    /// by Color.gray to dim a button and writes them back unchanged to enable it. These are static,
    /// so every Init overwrites them for all instances.
    /// </summary>
    static public Color DEFAULT_EFFECT_C_PVP01;
    static public Color DEFAULT_EFFECT_C_FOOD_PVP;
    static public Color DEFAULT_C_SLOGAN_PVP02;
    static public Color DEFAULT_C_VICESLOGAN;
    static public Color DEFAULT_C_SSLOGAN_PVP01;
    static public Color DEFAULT_C_SFOOD_PVP02;
    static public Color DEFAULT_C_NAME_RETRY;
    static public Color DEFAULT_C_SSLOGAN_RETRY02;
    static public Color DEFAULT_C_SSLOGAN_RETRY01;
    static public Color DEFAULT_EFFECT_C_RETRY01;
    #endregion
    #endregion
    #endregion

    #region Use At Atk

    #region Pre-Load Reward
    /// <summary>
    /// Client-side reward copy built by SetStruggleReward. Its kind and TreasureS decide whether a
    /// run ends with an ordinary chest, a limited chest, or no chest.
    /// </summary>
    private RClinet_Reward _StruggleReward;

    /// <summary>
    /// Builds a fresh reward object on each call, copies food, stone, money, treasures and kind
    /// from the server data, and records the player's gold before the reward as OldMoney.
    /// </summary>
    public void SetStruggleReward(RNet_StruggleReward reward)
    {
        _StruggleReward = new RClinet_Reward();
        _StruggleReward.Clear();
        _StruggleReward.Food = reward.Food;
        _StruggleReward.Stone = reward.Stone;
        _StruggleReward.NewMoney = reward.Money;
        _StruggleReward.OldMoney = Main.SaveData.Gold;

        _StruggleReward.CopyTreasure(reward.TreasureS);

        _StruggleReward.kind = reward.Kind;
    }
    #endregion

    #region Struggle Init Var

    /// <summary>
    /// 食糧要加多少
    /// </summary>
    public int canAddFood = 0;
    /// <summary>
    /// 金礦要加多少
    /// </summary>
    public int canAddStone = 0;
    /// <summary>
    /// 戰功要加多少
    /// </summary>
    public int canAddPoints = 0;

    /// <summary>
    /// Local snapshot of the saved struggle progress. The animation advances its stage fields one
    /// fort at a time, and once they match Main.SaveData.Struggle the snapshot is replaced by a new
    /// Clone.
    /// </summary>
    private RDBStruggle _StruggleData;

    /// <summary>
    /// 龍Render顯示的本地位置
    /// </summary>
    private Vector3 dragonLightPos = new Vector3(0f, 78f, -20f);

    /// <summary>
    /// Local offset of the explosion effect over an ordinary fort. Like dragonLightPos, it is
    /// converted to camera-local space before being added to a world position.
    /// </summary>
    private Vector3 fortLightPos = new Vector3(15f, 25f, -20f);

    /// <summary>
    /// Direction index 0 to 3 from GlobalFunction.GetFortDir, used to face the moving unit and to
    /// pick the approach offset.
    /// </summary>
    private byte _dir;
    /// <summary>
    /// Approach offset from the target fort. difVector3 is one twentieth of the path from the start
    /// fort to that offset point, so 20 Move ticks cover the whole path.
    /// </summary>
    private float difX;
    private float difY;
    private Vector3 difVector3;
    /// <summary>
    /// Fort index being approached: NowMapStage + 1 for an attack and OldMapStage - 1 for a
    /// defence.
    /// </summary>
    private int nextStage;
    #endregion

    #region Struggle Shit
    /// <summary>
    /// Unit type chosen by GetPVPMapNpcId for the moving unit; it also picks the hit sound played
    /// in the Atk state.
    /// </summary>
    private byte NPCID;
    /// <summary>
    /// FixedUpdate tick counter, reset to 0 in Open. Every _frame* field holds an absolute tick
    /// compared against this counter.
    /// </summary>
    private int _FrameCount;
    private int _frameToDo;
    private int _frameAtkSound;
    /// <summary>
    /// Ticks at which the idle state plays the boss or map-level sound. They are compared with ==,
    /// so a tick that has already passed never fires, and cleanup sets them to 0.
    /// </summary>
    private int _frameBossSound;
    private int _frameMapLevelSound;
    #endregion

    #region Limit Treasure Shit
    Vector3 TreasureLabelDiff = new Vector3(0f, -68f, -2f);
    /// <summary>
    /// Kind of run in progress (InitAtk or InitDef). It is kept while _statusNow moves through the
    /// later states, and StruggleShowEffect, StruggleFinishMove and StruggleFinish all read it.
    /// </summary>
    private Status _initStatus;
    /// <summary>
    /// Fort index enlarged for the limited chest, remembered so its scale can be restored after
    /// save data has already set ChestMapStage back to 0.
    /// </summary>
    private byte delChestMapStage = 0;
    #endregion
    #endregion



    #region Output Interface


    #region StartComponentLinks

    /// <summary>
    /// Walks every MonoBehaviour under this object, including inactive ones because of the true
    /// argument, and assigns fields by the owning GameObject's name. When several components share
    /// a name, the type tests choose the field; in the single-type cases, `as` leaves null if the
    /// component type differs. A later object with the same name replaces an earlier one.
    /// </summary>
    private void StartComponentLinks()
    {
        MonoBehaviour[] objlist = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        for (int index = 0; index < objlist.Length; ++index)
        {
            // Each case ends with continue, which moves to the next component; names with no case
            // are skipped.
            switch (objlist[index].gameObject.name)
            {
                case "Btn_PVP":
                    {
                        if (objlist[index] is UIButton) Btn_PVP = objlist[index] as UIButton;
                        else if (objlist[index] is UIButtonScale) Btn_PVP_Scale = objlist[index] as UIButtonScale;
                        else if (objlist[index] is UIButtonOffset) Btn_PVP_Offset = objlist[index] as UIButtonOffset;
                        else if (objlist[index] is UIButtonSound) Btn_PVP_Sound = objlist[index] as UIButtonSound;
                        else if (objlist[index] is UIButtonDelegate) Btn_PVP_Delegate = objlist[index] as UIButtonDelegate;
                    }
                    continue;
                case "Lbl_food_PVP":
                    Lbl_food_PVP = objlist[index] as UILabel;
                    continue;
                case "S_food_PVP":
                    S_food_PVP = objlist[index] as UISprite;
                    continue;
                case "S_food_PVP02":
                    S_food_PVP02 = objlist[index] as UISprite;
                    continue;
                case "S_Slogan_PVP01":
                    S_Slogan_PVP01 = objlist[index] as UISprite;
                    continue;
                case "S_Slogan_PVP02":
                    S_Slogan_PVP02 = objlist[index] as UISprite;
                    continue;
                case "Lbl_Slogan_PVP01":
                    Lbl_Slogan_PVP01 = objlist[index] as UILabel;
                    continue;
                case "Lbl_Slogan_PVP02":
                    Lbl_Slogan_PVP02 = objlist[index] as UILabel;
                    continue;
                case "Lbl_ViceSlogan_PVP":
                    Lbl_ViceSlogan_PVP = objlist[index] as UILabel;
                    continue;
                case "SSprite_Btn_PVP":
                    SSprite_Btn_PVP = objlist[index] as UISlicedSprite;
                    continue;
                case "PVPBuff":
                    PVPBuff = objlist[index] as UISlider;
                    // The buff badges are hidden as soon as they are linked so they never appear
                    // before Open decides whether a discount is running.
                    PVPBuff.gameObject.SetActive(false);
                    continue;
                case "Sprite_PVPBuff_BG_1":
                    Sprite_PVPBuff_BG_1 = objlist[index] as UISprite;
                    continue;
                case "Sprite_PVPBuff_BG_2":
                    Sprite_PVPBuff_BG_2 = objlist[index] as UISprite;
                    continue;
                case "Lbl_PVPBuff":
                    Lbl_PVPBuff = objlist[index] as UILabel;
                    continue;
                case "Pnl_TreasureObject":
                    if (objlist[index] is UIPanel) Pnl_TreasureObject = objlist[index] as UIPanel;
                    else if (objlist[index] is UIButtonDelegate) Pnl_TreasureObject_Delegate = objlist[index] as UIButtonDelegate;
                    continue;
                case "Treasure_Sprite":
                    Treasure_Sprite = objlist[index] as UISprite;
                    continue;
                case "Limit_treasure_BackGround":
                    Limit_treasure_BackGround = objlist[index] as UISprite;
                    continue;
                case "Limit_treasure_BGArrow":
                    Limit_treasure_BGArrow = objlist[index] as UISprite;
                    continue;
                case "Treasure_Star1":
                    Treasure_Star1 = objlist[index] as UISprite;
                    continue;
                case "Treasure_Star2":
                    Treasure_Star2 = objlist[index] as UISprite;
                    continue;
                case "Treasure_Star3":
                    Treasure_Star3 = objlist[index] as UISprite;
                    continue;
                case "Treasure_Circle":
                    Treasure_Circle = objlist[index] as UISprite;
                    continue;
                case "Treasure_Label_here":
                    Treasure_Label_here = objlist[index] as UILabel;
                    continue;
                case "Treasure_Label_time":
                    Treasure_Label_time = objlist[index] as UILabel;
                    continue;
                case "Btn_Retry":
                    {
                        if (objlist[index] is UIButton) Btn_Retry = objlist[index] as UIButton;
                        else if (objlist[index] is UIButtonScale) Btn_Retry_Scale = objlist[index] as UIButtonScale;
                        else if (objlist[index] is UIButtonOffset) Btn_Retry_Offset = objlist[index] as UIButtonOffset;
                        else if (objlist[index] is UIButtonSound) Btn_Retry_Sound = objlist[index] as UIButtonSound;
                        else if (objlist[index] is UIButtonDelegate) Btn_Retry_Delegate = objlist[index] as UIButtonDelegate;
                    }
                    continue;
                case "Lbl_food_Retry":
                    Lbl_food_Retry = objlist[index] as UILabel;
                    continue;
                case "Lbl_name_Retry":
                    Lbl_name_Retry = objlist[index] as UILabel;
                    continue;
                case "S_food_Retry":
                    S_food_Retry = objlist[index] as UISprite;
                    continue;
                case "S_Slogan_Retry01":
                    S_Slogan_Retry01 = objlist[index] as UISprite;
                    continue;
                case "S_Slogan_Retry02":
                    S_Slogan_Retry02 = objlist[index] as UISprite;
                    continue;
                case "Lbl_Slogan_Retry01":
                    Lbl_Slogan_Retry01 = objlist[index] as UILabel;
                    continue;
                case "Lbl_Slogan_Retry02":
                    Lbl_Slogan_Retry02 = objlist[index] as UILabel;
                    continue;
                case "SSprite_Btn_Retry":
                    SSprite_Btn_Retry = objlist[index] as UISlicedSprite;
                    continue;
                case "SSprite_Btn_Retry_Gray":
                    SSprite_Btn_Retry_Gray = objlist[index] as UISlicedSprite;
                    continue;
                case "RetryBuff":
                    RetryBuff = objlist[index] as UISlider;
                    RetryBuff.gameObject.SetActive(false);
                    continue;
                case "Sprite_RetryBuff_BG_1":
                    Sprite_RetryBuff_BG_1 = objlist[index] as UISprite;
                    continue;
                case "Sprite_RetryBuff_BG_2":
                    Sprite_RetryBuff_BG_2 = objlist[index] as UISprite;
                    continue;
                case "Lbl_RetryBuff":
                    Lbl_RetryBuff = objlist[index] as UILabel;
                    continue;
                case "Pnl_Mission":
                    if (objlist[index] is UIPanel) Pnl_Mission = objlist[index] as UIPanel;
                    else if (objlist[index] is UIDraggablePanel) Pnl_Mission_Drag = objlist[index] as UIDraggablePanel;
                    continue;
                case "Pnl_PVPMap":
                    if (objlist[index] is UIPanel) Pnl_PVPMap = objlist[index] as UIPanel;
                    else if (objlist[index] is UIDraggablePanel) Pnl_PVPMap_Drag = objlist[index] as UIDraggablePanel;
                    continue;
                case "Btn_Templat":
                    {
                        if (objlist[index] is UIButton) Btn_Templat = objlist[index] as UIButton;
                        else if (objlist[index] is UIButtonScale) Btn_Templat_Scale = objlist[index] as UIButtonScale;
                        else if (objlist[index] is UIButtonOffset) Btn_Templat_Offset = objlist[index] as UIButtonOffset;
                        else if (objlist[index] is UIButtonSound) Btn_Templat_Sound = objlist[index] as UIButtonSound;
                        else if (objlist[index] is UIButtonDelegate) Btn_Templat_Delegate = objlist[index] as UIButtonDelegate;
                    }
                    continue;
                // These cases use the same template constants as CreateMission's FindChild calls,
                // so the template fields and the clone lookups always refer to the same child
                // names.
                case NAME_NAME_TEMPLTE:
                    Lbl_name_Templat = objlist[index] as UILabel;
                    continue;
                case NAME_ICON_TEMPLTE:
                    Sprite_Icon_Templat = objlist[index] as UISprite;
                    continue;
                case NAME_ICONB_TEMPLTE:
                    Sprite_IconB_Templat = objlist[index] as UISprite;
                    continue;
                case "Sprite_Star":
                    Sprite_Star = objlist[index] as UISprite;
                    continue;
                case NAME_STAR1_TEMPLTE:
                    Sprite_Star1_Templat = objlist[index] as UISprite;
                    continue;
                case NAME_STAR4_TEMPLTE:
                    Sprite_Star4_Templat = objlist[index] as UISprite;
                    continue;
                case NAME_STAR3_TEMPLTE:
                    Sprite_Star3_Templat = objlist[index] as UISprite;
                    continue;
                case NAME_STAR2_TEMPLTE:
                    Sprite_Star2_Templat = objlist[index] as UISprite;
                    continue;
                case "SSprite_Scroll":
                    {
                        if (objlist[index] is UITiledSprite) SSprite_Scroll = objlist[index] as UITiledSprite;
                        else if (objlist[index] is UIDragPanelContents) SSprite_Scroll_Content = objlist[index] as UIDragPanelContents;
                    }
                    continue;
                case "SSprite_Scroll_PVPMap":
                    {
                        if (objlist[index] is UITiledSprite) SSprite_Scroll_PVPMap = objlist[index] as UITiledSprite;
                        else if (objlist[index] is UIDragPanelContents) SSprite_Scroll_PVPMap_Content = objlist[index] as UIDragPanelContents;
                    }
                    continue;
                case "SSprite_BG":
                    SSprite_BG = objlist[index] as UISlicedSprite;
                    continue;
                // Only the UIButtonDelegate of the DropItem object is kept; any other components
                // on it fall through without being stored.
                case NAME_DROP_ITEM_TEMPLTE:
                    if (objlist[index] is UIButtonDelegate) DropItem_Delegate = objlist[index] as UIButtonDelegate;
                    continue;
                case NAME_EQBG1_TEMPLTE:
                    Sprite_EQBG1_Templat = objlist[index] as UISprite;
                    continue;
                case NAME_EQBG2_TEMPLTE:
                    Sprite_EQBG2_Templat = objlist[index] as UISprite;
                    continue;
                case NAME_EQ_ICON_TEMPLTE:
                    Sprite_EQ_Icon_Templat = objlist[index] as UISprite;
                    continue;
                case NAME_EQ_STAR1_TEMPLTE:
                    Sprite_EQ_Star1_Templat = objlist[index] as UISprite;
                    continue;
                case NAME_EQ_STAR2_TEMPLTE:
                    Sprite_EQ_Star2_Templat = objlist[index] as UISprite;
                    continue;
                case NAME_EQ_STAR3_TEMPLTE:
                    Sprite_EQ_Star3_Templat = objlist[index] as UISprite;
                    continue;
                case NAME_EQ_POINT_TEMPLTE:
                    Sprite_EQ_Point_Templat = objlist[index] as UISprite;
                    continue;
                case "Btn_Back":
                    {
                        if (objlist[index] is UIButton) Btn_Back = objlist[index] as UIButton;
                        else if (objlist[index] is UIButtonScale) Btn_Back_Scale = objlist[index] as UIButtonScale;
                        else if (objlist[index] is UIButtonOffset) Btn_Back_Offset = objlist[index] as UIButtonOffset;
                        else if (objlist[index] is UIButtonSound) Btn_Back_Sound = objlist[index] as UIButtonSound;
                        else if (objlist[index] is UIButtonDelegate) Btn_Back_Delegate = objlist[index] as UIButtonDelegate;
                    }
                    continue;
                case "Btn_ChangeMap":
                    {
                        if (objlist[index] is UIButton) Btn_ChangeMap = objlist[index] as UIButton;
                        else if (objlist[index] is UIButtonScale) Btn_ChangeMap_Scale = objlist[index] as UIButtonScale;
                        else if (objlist[index] is UIButtonOffset) Btn_ChangeMap_Offset = objlist[index] as UIButtonOffset;
                        else if (objlist[index] is UIButtonSound) Btn_ChangeMap_Sound = objlist[index] as UIButtonSound;
                        else if (objlist[index] is UIButtonDelegate) Btn_ChangeMap_Delegate = objlist[index] as UIButtonDelegate;
                    }
                    continue;
                case "Lbl_Back":
                    Lbl_Back = objlist[index] as UILabel;
                    continue;
                case "SSprite_Btn_Back":
                    SSprite_Btn_Back = objlist[index] as UISlicedSprite;
                    continue;
                case "Lbl_ChangeMap":
                    Lbl_ChangeMap = objlist[index] as UILabel;
                    continue;
                case "SSprite_Btn_ChangeMap":
                    SSprite_Btn_ChangeMap = objlist[index] as UISprite;
                    continue;
                case "Sprite_Point":
                    Sprite_Point = objlist[index] as UISprite;
                    continue;
                case "Sprite_Fort":
                    Sprite_Fort = objlist[index] as UISprite;
                    continue;
                case "Lbl_Star":
                    Lbl_Star = objlist[index] as UILabel;
                    continue;
                case "Lbl_TroopCamp":
                    Lbl_TroopCamp = objlist[index] as UILabel;
                    continue;
                case "Lbl_Level":
                    Lbl_Level = objlist[index] as UILabel;
                    continue;
                case "Sprite_Level":
                    Sprite_Level = objlist[index] as UISprite;
                    continue;
                case "Lbl_Open_Food":
                    Lbl_Open_Food = objlist[index] as UILabel;
                    continue;
                case "PBar_Open_Food":
                    PBar_Open_Food = objlist[index] as UISlider;
                    continue;
                case "SSprite_PBar_Open_Food_BG":
                    SSprite_PBar_Open_Food_BG = objlist[index] as UISlicedSprite;
                    continue;
                case "SSprite_PBar_Open_Food_FG":
                    SSprite_PBar_Open_Food_FG = objlist[index] as UISlicedSprite;
                    continue;
                case "Sprite_Open_Food":
                    Sprite_Open_Food = objlist[index] as UISprite;
                    continue;
                case "Lbl_Open_Stone":
                    Lbl_Open_Stone = objlist[index] as UILabel;
                    continue;
                case "PBar_Open_Stone":
                    PBar_Open_Stone = objlist[index] as UISlider;
                    continue;
                case "SSprite_PBar_Open_Stone_BG":
                    SSprite_PBar_Open_Stone_BG = objlist[index] as UISlicedSprite;
                    continue;
                case "SSprite_PBar_Open_Stone_FG":
                    SSprite_PBar_Open_Stone_FG = objlist[index] as UISlicedSprite;
                    continue;
                case "Sprite_Open_Stone":
                    Sprite_Open_Stone = objlist[index] as UISprite;
                    continue;
                case "Sprite_ResChgObj":
                    Sprite_ResChgObj = objlist[index] as UISprite;
                    continue;
                case "Lbl_ResChgObj":
                    Lbl_ResChgObj = objlist[index] as UILabel;
                    continue;
                case "TroopCoin_Button":
                    if (objlist[index] is UIButtonDelegate) TroopCoin_Button_Delegate = objlist[index] as UIButtonDelegate;
                    continue;
                case "TroopCoin_Sprite_Fort":
                    TroopCoin_Sprite_Fort = objlist[index] as UISprite;
                    continue;
                case "TroopCoin_Sprite_00":
                    TroopCoin_Sprite_00 = objlist[index] as UISprite;
                    continue;
                case "TroopCoin_Sprite_01":
                    TroopCoin_Sprite_01 = objlist[index] as UISprite;
                    continue;
                case "TroopCoin_Sprite_02":
                    TroopCoin_Sprite_02 = objlist[index] as UISprite;
                    continue;
                case "TroopCoin_Label":
                    TroopCoin_Label = objlist[index] as UILabel;
                    continue;
                case "Pnl_EQInfo":
                    Pnl_EQInfo = objlist[index] as UIPanel;
                    continue;
                case "Lbl_SBI_Name":
                    Lbl_SBI_Name = objlist[index] as UILabel;
                    continue;
                case "Lbl_SBI_Desr":
                    Lbl_SBI_Desr = objlist[index] as UILabel;
                    continue;
                case "Lbl_SBI_PlusAT1":
                    Lbl_SBI_PlusAT1 = objlist[index] as UILabel;
                    continue;
                case "Lbl_SBI_PlusAT2":
                    Lbl_SBI_PlusAT2 = objlist[index] as UILabel;
                    continue;
                case "Sprite_SBI_PlusArrow1":
                    Sprite_SBI_PlusArrow1 = objlist[index] as UISprite;
                    continue;
                case "Sprite_SBI_PlusArrow2":
                    Sprite_SBI_PlusArrow2 = objlist[index] as UISprite;
                    continue;
                case "Sprite_SBI_PlusAT1":
                    Sprite_SBI_PlusAT1 = objlist[index] as UISprite;
                    continue;
                case "Sprite_SBI_PlusAT2":
                    Sprite_SBI_PlusAT2 = objlist[index] as UISprite;
                    continue;
                case "Sprite_SBI_PlusAT3":
                    Sprite_SBI_PlusAT3 = objlist[index] as UISprite;
                    continue;
                case "Sprite_SBI_PlusAT4":
                    Sprite_SBI_PlusAT4 = objlist[index] as UISprite;
                    continue;
                case "Sprite_SBI_Icon":
                    Sprite_SBI_Icon = objlist[index] as UISprite;
                    continue;
                case "Sprite_SBI_IconBG":
                    Sprite_SBI_IconBG = objlist[index] as UISprite;
                    continue;
                case "Sprite_SBI_IconBGCenter":
                    Sprite_SBI_IconBGCenter = objlist[index] as UISprite;
                    continue;
                case "Sprite_SBI_Star1":
                    Sprite_SBI_Star1 = objlist[index] as UISprite;
                    continue;
                case "Sprite_SBI_Star2":
                    Sprite_SBI_Star2 = objlist[index] as UISprite;
                    continue;
                case "Sprite_SBI_Star3":
                    Sprite_SBI_Star3 = objlist[index] as UISprite;
                    continue;
                case "Sprite_SBI_BG":
                    Sprite_SBI_BG = objlist[index] as UISprite;
                    continue;
                case "Sprite_SBI_BG2":
                    Sprite_SBI_BG2 = objlist[index] as UISprite;
                    continue;
                case "SSprite_EQBG":
                    if (objlist[index] is UISprite) SSprite_EQBG = objlist[index] as UISprite;
                    else if (objlist[index] is UIButtonDelegate) SSprite_EQBG_Delegate = objlist[index] as UIButtonDelegate;
                    continue;
                case "Btn_SkillLaunch":
                    {
                        if (objlist[index] is UIButton) Btn_SkillLaunch = objlist[index] as UIButton;
                        else if (objlist[index] is UIButtonScale) Btn_SkillLaunch_Scale = objlist[index] as UIButtonScale;
                        else if (objlist[index] is UIButtonOffset) Btn_SkillLaunch_Offset = objlist[index] as UIButtonOffset;
                        else if (objlist[index] is UIButtonSound) Btn_SkillLaunch_Sound = objlist[index] as UIButtonSound;
                        else if (objlist[index] is UIButtonDelegate) Btn_SkillLaunch_Delegate = objlist[index] as UIButtonDelegate;
                    }
                    continue;
                case "Lbl_SkillLaunch":
                    Lbl_SkillLaunch = objlist[index] as UILabel;
                    continue;
                case "SSprite_Btn_SkillLaunch":
                    SSprite_Btn_SkillLaunch = objlist[index] as UISprite;
                    continue;
            }
        }

        // The two roots are found anywhere in the scene, not among this object's children.
        // GameObject.Find returns null when no active object has the name, and reading .transform
        // then throws.
        Root_Mission = GameObject.Find("Root_Mission").transform;
        Root_PVPMap = GameObject.Find("Root_PVPMap").transform;
    }


    #endregion

    /// <summary>
    /// Links must be resolved before Init, because Init dereferences almost every widget field.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();

        Init();
    }

    /// <summary>
    /// 一開始初始化所有GameObject
    /// </summary>
    public void Init()
    {
        // Resets to the mission map in the idle state, so calling Init again starts from a known
        // state.
        mapType = MapType.Mission;
        _statusNow = Status.None;

        // Default colours are captured before anything greys the buttons; otherwise a dimmed
        // colour would be stored as the default.
        InitDefaultColor();

        // Mission map in view and PVP map parked off-screen; OnClick_Event_ChangeMap swaps these
        // same two positions.
        Root_Mission.localPosition = new Vector3(0f, 0f);
        Root_PVPMap.localPosition = new Vector3(3000f, 0f);

        Btn_PVP_Delegate.OnClick_Event = OnClick_Event_PVP;

        Btn_Retry_Delegate.OnClick_Event = OnClick_Event_ReTry;
        Btn_Back_Delegate.OnClick_Event = OnClick_Event_Back;

        // Gets a UIButtonDelegate on the PVP map background so that clicking the map toggles the
        // boss speech bubble.
        UIButtonDelegate.Get(SSprite_Scroll_PVPMap.cachedGameObject).OnClick_Event = OnClick_Event_PVPScroll;

        Btn_ChangeMap_Delegate.OnClick_Event = OnClick_Event_ChangeMap;

        SSprite_EQBG_Delegate.OnClick_Event = OnClick_CloseEQInfo;
        SSprite_EQBG_Delegate.OnPress_Event = OnPress_CloseEQInfo;

        // The troop label's colour at this point becomes the normal colour that
        // RefreshStar_and_Troop restores.
        DefColor = Lbl_TroopCamp.color;

        UIAtlas a = Main.TextureManager.GetAtlasFromTexture("PushMap_a");
        SSprite_BG.atlas = a;
        SSprite_BG.spriteName = "PushMap_a";
        UIAtlas b = Main.TextureManager.GetAtlasFromTexture("PushMap_b");
        SSprite_Scroll.atlas = b;
        SSprite_Scroll.spriteName = "PushMap_b";

        SSprite_Scroll_PVPMap.atlas = b;
        SSprite_Scroll_PVPMap.spriteName = "PushMap_b";

        // Fills Template from the linked template widgets. The array sizes here (4 stars, 2
        // backdrops, 3 equipment stars) match what CreateMission builds for every clone.
        Template = new MissionObj();

        Template.Obj = Btn_Templat_Delegate.gameObject;
        Template.Delegate = Btn_Templat_Delegate;
        Template.Name = Lbl_name_Templat;
        Template.Icon = Sprite_Icon_Templat;
        Template.IconB = Sprite_IconB_Templat;
        Template.Stars = new UISprite[4];
        Template.Stars[0] = Sprite_Star1_Templat;
        Template.Stars[1] = Sprite_Star2_Templat;
        Template.Stars[2] = Sprite_Star3_Templat;
        Template.Stars[3] = Sprite_Star4_Templat;

        // The drop-preview root is taken as the parent of the equipment icon template, not looked
        // up by name.
        Template.Obj_DropItem = Sprite_EQ_Icon_Templat.transform.parent.gameObject;
        Template.DropItem_Delegate = DropItem_Delegate;

        Template.EQBG = new UISprite[2];
        Template.EQBG[0] = Sprite_EQBG1_Templat;
        Template.EQBG[1] = Sprite_EQBG2_Templat;
        Template.EQ_Icon = Sprite_EQ_Icon_Templat;
        Template.EQ_Star = new UISprite[3];
        Template.EQ_Star[0] = Sprite_EQ_Star1_Templat;
        Template.EQ_Star[1] = Sprite_EQ_Star2_Templat;
        Template.EQ_Star[2] = Sprite_EQ_Star3_Templat;
        Template.EQ_Point = Sprite_EQ_Point_Templat;

        // Templates are hidden so that only their clones show; clones are activated one by one
        // later.
        Template.Obj.SetActive(false);
        Sprite_Point.gameObject.SetActive(false);
        Sprite_Fort.cachedGameObject.SetActive(false);
        Pnl_TreasureObject.gameObject.SetActive(false);

        // Default captions. The change-map caption starts with the battlefield text because the
        // mission map is shown first; OnClick_Event_ChangeMap swaps it.
        Lbl_ChangeMap.text = "戰場";
        TroopCoin_Label.text = "部隊";
        Lbl_Slogan_PVP01.text = "發起戰爭";
        Lbl_Slogan_PVP02.text = "發起戰爭";
        Lbl_ViceSlogan_PVP.text = "搜尋敵人";
        Lbl_Slogan_Retry01.text = "再次挑戰";
        Lbl_Slogan_Retry02.text = "再次挑戰";

        Lbl_SkillLaunch.text = "技能快捷設定";

        // Snapshot taken before any fort is drawn. CreatePVPMapFort colours forts from it, and
        // CheckStruggle later compares it with the live save data to decide what to animate.
        _StruggleData = Main.SaveData.Struggle.Clone();
        MissionList = new List<MissionObj>();
        PVPMapFortList = new List<UISprite>();

        SSprite_Btn_PVP.atlas = Main.TextureManager.GetAtlasFromTexture("BTN_006_N");
        SSprite_Btn_PVP.spriteName = "BTN_006_N";

        SSprite_Btn_Retry.atlas = Main.TextureManager.GetAtlasFromTexture("BTN_007_N");
        SSprite_Btn_Retry.spriteName = "BTN_007_N";

        SSprite_Btn_Retry_Gray.atlas = Main.TextureManager.GetAtlasFromTexture("BTN_007_N");
        SSprite_Btn_Retry_Gray.spriteName = "BTN_007_N";

        Sprite_Icon_Templat.atlas = Main.TextureManager.GetAtlasFromTexture("002");
        Sprite_Icon_Templat.spriteName = "002";
        Sprite_IconB_Templat.atlas = Main.TextureManager.GetAtlasFromTexture("004");
        Sprite_IconB_Templat.spriteName = "004";

        UIAtlas atlas;
        atlas = Main.TextureManager.GetAtlasFromTexture("star01b");
        Sprite_Star1_Templat.atlas = atlas;
        Sprite_Star1_Templat.spriteName = "star01b";

        atlas = Main.TextureManager.GetAtlasFromTexture("star02b");
        Sprite_Star2_Templat.atlas = atlas;
        Sprite_Star2_Templat.spriteName = "star02b";

        atlas = Main.TextureManager.GetAtlasFromTexture("star03b");
        Sprite_Star3_Templat.atlas = atlas;
        Sprite_Star3_Templat.spriteName = "star03b";

        atlas = Main.TextureManager.GetAtlasFromTexture("star04b");
        Sprite_Star4_Templat.atlas = atlas;
        Sprite_Star4_Templat.spriteName = "star04b";

        GlobalFunction.SetSprite(Sprite_EQ_Star1_Templat, GLOBALCONST.EQUIPMENT_STAR);
        GlobalFunction.SetSprite(Sprite_EQ_Star2_Templat, GLOBALCONST.EQUIPMENT_STAR);
        GlobalFunction.SetSprite(Sprite_EQ_Star3_Templat, GLOBALCONST.EQUIPMENT_STAR);

        Sprite_Point.atlas = Main.TextureManager.GetAtlasFromTexture("005");
        Sprite_Point.spriteName = "005";
        Sprite_Fort.atlas = Main.TextureManager.GetAtlasFromTexture("PVP01");
        Sprite_Fort.spriteName = "PVP01";

        // PingPong tweens that pulse the buttons between 97% and 103% of their current scale. They
        // are created disabled so nothing pulses before Open.
        pvpBtnScale = GlobalFunction.SetTweenScale(Btn_PVP_Delegate.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseOut, 0.5f, Btn_PVP_Delegate.transform.localScale * 0.97f, Btn_PVP_Delegate.transform.localScale * 1.03f);
        pvpBtnScale.enabled = false;
        retryBtnScale = GlobalFunction.SetTweenScale(Btn_Retry_Delegate.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseOut, 0.5f, Btn_Retry_Delegate.transform.localScale * 0.97f, Btn_Retry_Delegate.transform.localScale * 1.03f);
        retryBtnScale.enabled = false;

        // Starts with the equipment popup hidden at its default position.
        OnClick_CloseEQInfo(SSprite_EQBG_Delegate, null);

        // Order matters: the mission dots and buttons are created first, and CreateMission sets
        // the height of both map backgrounds. CreatePVPMapFort needs PVPMapFortList and
        // _StruggleData, both assigned above.
        CreatMissionPoint();
        CreateMission();
        // true makes this the quiet initial build: no pop-in tweens and no scheduled sounds.
        CreatePVPMapFort(true);

        _RetryColdDown = 0;

        // Added with += to whatever handlers are already on these delegates.
        TroopCoin_Button_Delegate.OnClick_Event += ShowTroop;
        Btn_SkillLaunch_Delegate.OnClick_Event += OnSkillLaunch;

        GlobalFunction.SetSprite(TroopCoin_Sprite_02, "AC003");
        GlobalFunction.SetSprite(TroopCoin_Sprite_Fort, "Main_2");
    }

    #region InitDefaultColor
    /// <summary>
    /// Must run before any EnablePvpBtn or EnableRetryBtn call, because those calls derive both the
    /// grey and the normal colours from the values stored here.
    /// </summary>
    private void InitDefaultColor()
    {
        DEFAULT_EFFECT_C_PVP01 = Lbl_Slogan_PVP01.effectColor;
        DEFAULT_EFFECT_C_FOOD_PVP = Lbl_food_PVP.effectColor;

        DEFAULT_C_SLOGAN_PVP02 = Lbl_Slogan_PVP02.color;
        DEFAULT_C_VICESLOGAN = Lbl_ViceSlogan_PVP.color;
        DEFAULT_C_SSLOGAN_PVP01 = S_Slogan_PVP01.color;
        DEFAULT_C_SFOOD_PVP02 = S_food_PVP02.color;

        DEFAULT_C_NAME_RETRY = Lbl_name_Retry.color;
        DEFAULT_C_SSLOGAN_RETRY02 = S_Slogan_Retry02.color;
        DEFAULT_C_SSLOGAN_RETRY01 = S_Slogan_Retry01.color;
        DEFAULT_EFFECT_C_RETRY01 = Lbl_Slogan_Retry01.effectColor;
    }

    #endregion

    #region CreateMission

    /// <summary>
    /// 呼叫資料庫獲得關卡關卡資訊
    /// </summary>
    private void CreateMission()
    {
        // Builds one button per MissionTable row in table order, fills its name, stars and
        // optional drop preview, and stretches both map backgrounds to fit. Only the list is
        // cleared here; objects already cloned stay in the scene.
        MissionList.Clear();

        // Highest button y seen so far. Starting at 0 means negative positions never lower it.
        // Example: a highest PosY of 3000 makes both background y-scales 4024.
        float max_Y = 0;

        for (int i = 0; i < Main.TableManager.MissionTable.Length; i++)
        {
            MissionObj temp = new MissionObj();
            temp.Stars = new UISprite[4];

            // Clone is placed under the template's parent. Assigning transform.parent keeps the
            // world transform, so local scale is reset to one and the local position comes from
            // the table, at z = -1.
            GameObject go = UnityEngine.Object.Instantiate(Template.Obj) as GameObject;
            go.name = String.Format(NAME_MISSIONOBJ, MissionList.Count);
            go.transform.parent = Template.Obj.transform.parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3((float)Main.TableManager.MissionTable[i].PosX, (float)Main.TableManager.MissionTable[i].PosY, -1f);

            if (go.transform.localPosition.y > max_Y) max_Y = go.transform.localPosition.y;

            temp.Obj = go;
            temp.Delegate = go.GetComponent<UIButtonDelegate>();
            // For each part, find the child by its template name in this clone, rename it with the
            // list index so names stay unique across clones, then store its component.
            Transform t = go.transform.FindChild(NAME_NAME_TEMPLTE);
            t.gameObject.name = NAME_NAME + MissionList.Count;
            temp.Name = t.gameObject.GetComponent<UILabel>();
            t = go.transform.FindChild(NAME_ICON_TEMPLTE);
            t.gameObject.name = NAME_ICON + MissionList.Count;
            temp.Icon = t.gameObject.GetComponent<UISprite>();
            t = go.transform.FindChild(NAME_ICONB_TEMPLTE);
            t.gameObject.name = NAME_ICONB + MissionList.Count;
            temp.IconB = t.gameObject.GetComponent<UISprite>();
            t = go.transform.FindChild(NAME_STAR1_TEMPLTE);
            t.gameObject.name = NAME_STAR1 + MissionList.Count;
            temp.Stars[0] = t.gameObject.GetComponent<UISprite>();
            t = go.transform.FindChild(NAME_STAR2_TEMPLTE);
            t.gameObject.name = NAME_STAR2 + MissionList.Count;
            temp.Stars[1] = t.gameObject.GetComponent<UISprite>();
            t = go.transform.FindChild(NAME_STAR3_TEMPLTE);
            t.gameObject.name = NAME_STAR3 + MissionList.Count;
            temp.Stars[2] = t.gameObject.GetComponent<UISprite>();
            t = go.transform.FindChild(NAME_STAR4_TEMPLTE);
            t.gameObject.name = NAME_STAR4 + MissionList.Count;
            temp.Stars[3] = t.gameObject.GetComponent<UISprite>();

            t = go.transform.FindChild(NAME_DROP_ITEM_TEMPLTE);
            t.gameObject.name = NAME_DROP_ITEM + MissionList.Count;
            temp.Obj_DropItem = t.gameObject;
            temp.DropItem_Delegate = t.gameObject.GetComponent<UIButtonDelegate>();
            temp.EQBG = new UISprite[2];
            // The first backdrop is searched inside the DropItem child, since t was reassigned;
            // the later lookups go back through Obj_DropItem explicitly.
            t = t.FindChild(NAME_EQBG1_TEMPLTE);
            t.gameObject.name = NAME_EQBG1 + MissionList.Count;
            temp.EQBG[0] = t.gameObject.GetComponent<UISprite>();
            t = temp.Obj_DropItem.transform.FindChild(NAME_EQBG2_TEMPLTE);
            t.gameObject.name = NAME_EQBG2 + MissionList.Count;
            temp.EQBG[1] = t.gameObject.GetComponent<UISprite>();
            t = temp.Obj_DropItem.gameObject.transform.FindChild(NAME_EQ_ICON_TEMPLTE);
            t.gameObject.name = NAME_EQ_ICON + MissionList.Count;
            temp.EQ_Icon = t.gameObject.GetComponent<UISprite>();
            temp.EQ_Star = new UISprite[3];
            t = temp.Obj_DropItem.gameObject.transform.FindChild(NAME_EQ_STAR1_TEMPLTE);
            t.gameObject.name = NAME_EQ_STAR1 + MissionList.Count;
            temp.EQ_Star[0] = t.gameObject.GetComponent<UISprite>();
            t = temp.Obj_DropItem.gameObject.transform.FindChild(NAME_EQ_STAR2_TEMPLTE);
            t.gameObject.name = NAME_EQ_STAR2 + MissionList.Count;
            temp.EQ_Star[1] = t.gameObject.GetComponent<UISprite>();
            t = temp.Obj_DropItem.gameObject.transform.FindChild(NAME_EQ_STAR3_TEMPLTE);
            t.gameObject.name = NAME_EQ_STAR3 + MissionList.Count;
            temp.EQ_Star[2] = t.gameObject.GetComponent<UISprite>();
            t = temp.Obj_DropItem.gameObject.transform.FindChild(NAME_EQ_POINT_TEMPLTE);
            t.gameObject.name = NAME_EQ_POINT + MissionList.Count;
            temp.EQ_Point = t.gameObject.GetComponent<UISprite>();
            

            // Clone is shown with the locked icon hidden; FreshFieldPoints later decides which
            // icon and which stars are visible.
            temp.Obj.SetActive(true);
            temp.IconB.gameObject.SetActive(false);
            // The button and its drop preview both carry the mission ID in Tag, which
            // OnClick_Event and OnClick_OpenEQInfo convert back to a byte.
            temp.Delegate.Tag = Main.TableManager.MissionTable[i].ID;
            temp.DropItem_Delegate.Tag = Main.TableManager.MissionTable[i].ID;
            temp.Delegate.OnClick_Event = OnClick_Event;
            temp.DropItem_Delegate.OnClick_Event = OnClick_OpenEQInfo;

            temp.Name.text = Main.TableManager.MissionTable[i].MissionName;

            // All four stars get the empty "b" art and start hidden. FreshFieldPoints replaces the
            // first rank + 1 of them with filled art and shows all four once the mission is
            // unlocked.
            for (int j = 0; j < 4; j++)
            {
                string spriteName = "star01b";
                switch (j)
                {
                    case 0: spriteName = "star01b"; break;
                    case 1: spriteName = "star02b"; break;
                    case 2: spriteName = "star03b"; break;
                    case 3: spriteName = "star04b"; break;
                    default: spriteName = "star01b"; break;
                }

                UIAtlas atlas = Main.TextureManager.GetAtlasFromTexture(spriteName);
                temp.Stars[j].name = "Star_" + j;
                temp.Stars[j].atlas = atlas;
                temp.Stars[j].spriteName = spriteName;
                temp.Stars[j].gameObject.SetActive(false);
            }

            // Mission data is looked up by list position + 1, not by MissionTable[i].ID, so the
            // two agree only when the table rows are ordered with IDs 1, 2, 3 and so on. The byte
            // cast wraps for values above 255.
            int realID = MissionList.Count + 1;
            MissionData md = Main.TableManager.GetMissionData((byte)realID);
            RDropItemData rdid = Main.TableManager.GetDropItemData(md.DropID);
            // No drop list, or Showbox 0, means no preview for this mission.
            if (rdid.DropItemInfo == null || md.Showbox == 0)
            {
                temp.Obj_DropItem.SetActive(false);
            }
            else
            {
                // Only the first entry of the drop list is previewed.
                ItemData id = Main.TableManager.GetItemData(rdid.DropItemInfo[0].ContentID);

                // Item ID 0 or the name "Unknown" marks a missing item, so the preview is hidden.
                if (id.ID == 0 || id.Name == "Unknown")
                {
                    temp.Obj_DropItem.SetActive(false);
                }
                else
                {                  
                    temp.Obj_DropItem.SetActive(true);
                    // Showbox 1 and 2 pick the left or right preview placement; any other non-zero
                    // value keeps the prefab's position.
                    if (md.Showbox == 1)
                    {
                        temp.Obj_DropItem.transform.localPosition = ver3_DropItem_Pos_1;
                        temp.EQ_Point.transform.localPosition = ver3_EQ_Point_Pos_1;
                        temp.EQ_Point.transform.localEulerAngles = ver3_EQ_Point_Ang_1;
                    }
                    else if (md.Showbox == 2)
                    {
                        temp.Obj_DropItem.transform.localPosition = ver3_DropItem_Pos_2;
                        temp.EQ_Point.transform.localPosition = ver3_EQ_Point_Pos_2;
                        temp.EQ_Point.transform.localEulerAngles = ver3_EQ_Point_Ang_2;
                    }
                    // Species 12 uses the equipment layout and Species 13 the evolution-stone
                    // layout. For any other species the preview stays active with the template's
                    // icon state.
                    if (id.Species == 12)
                    {
                        temp.EQ_Icon.gameObject.SetActive(true);
                        temp.EQBG[0].gameObject.SetActive(true);
                        temp.EQBG[1].gameObject.SetActive(true);
                        temp.EQ_Point.gameObject.SetActive(true);

                        GlobalFunction.SetEqiStarAndBG(id.ID, true, temp.EQ_Star[0], temp.EQ_Star[1], temp.EQ_Star[2], temp.EQ_Icon, temp.EQBG[0], null);

                        // Parm1 below 4 takes the first backdrop colour and 4 to 6 the second.
                        // From 7 upwards, the colour set by SetEqiStarAndBG is kept.
                        if (id.Parm1 < 4)
                        {
                            temp.EQBG[0].color = GLOBALCONST.EQI_BG_COLOR[0];
                            temp.EQ_Point.color = GLOBALCONST.EQI_BG_COLOR[0];
                        }
                        else if (id.Parm1 < 7)
                        {
                            temp.EQBG[0].color = GLOBALCONST.EQI_BG_COLOR[1];
                            temp.EQ_Point.color = GLOBALCONST.EQI_BG_COLOR[1];
                        }

                        GlobalFunction.SetSprite(temp.EQ_Star[0], GLOBALCONST.EQUIPMENT_STAR);
                        GlobalFunction.SetSprite(temp.EQ_Star[1], GLOBALCONST.EQUIPMENT_STAR);
                        GlobalFunction.SetSprite(temp.EQ_Star[2], GLOBALCONST.EQUIPMENT_STAR);

                        // Star count comes from Parm1 % 3: remainder 1 shows one star and
                        // remainder 2 shows two; remainder 0 leaves the stars as SetEqiStarAndBG
                        // left them. Example: Parm1 5 gives 5 % 3 = 2, so two white stars.
                        switch (id.Parm1 % 3)
                        {
                            case 1:
                                GlobalFunction.SetActiveCarefully(temp.EQ_Star[0].gameObject, true);
                                GlobalFunction.SetActiveCarefully(temp.EQ_Star[1].gameObject, false);
                                temp.EQ_Star[0].color = Color.white;
                                break;
                            case 2:
                                GlobalFunction.SetActiveCarefully(temp.EQ_Star[0].gameObject, true);
                                GlobalFunction.SetActiveCarefully(temp.EQ_Star[1].gameObject, true);
                                temp.EQ_Star[0].color = Color.white;
                                temp.EQ_Star[1].color = Color.white;
                                break;
                            case 3:
                                GlobalFunction.SetActiveCarefully(temp.EQ_Star[0].gameObject, true);
                                GlobalFunction.SetActiveCarefully(temp.EQ_Star[1].gameObject, true);
                                GlobalFunction.SetActiveCarefully(temp.EQ_Star[2].gameObject, true);
                                temp.EQ_Star[0].color = Color.white;
                                temp.EQ_Star[1].color = Color.white;
                                temp.EQ_Star[2].color = Color.white;
                                break;
                        }
                        GlobalFunction.SetSprite(temp.EQBG[0], GLOBALCONST.EQUIPMENT_BG);
                        temp.EQBG[0].transform.localScale = ver3_Equip_BG_Scale;
                    }
                    else if (id.Species == 13)
                    {
                        temp.EQ_Icon.gameObject.SetActive(true);
                        temp.EQBG[0].gameObject.SetActive(true);
                        temp.EQBG[1].gameObject.SetActive(false);
                        temp.EQ_Point.gameObject.SetActive(true);

                        // Evolution stones show no stars and only the first backdrop, tinted with
                        // the stone colour together with the pointer.
                        GlobalFunction.SetActiveCarefully(temp.EQ_Star[0].gameObject, false);
                        GlobalFunction.SetActiveCarefully(temp.EQ_Star[1].gameObject, false);
                        GlobalFunction.SetActiveCarefully(temp.EQ_Star[2].gameObject, false);

                        GlobalFunction.SetSprite(temp.EQ_Icon, id.IconName);
                        GlobalFunction.SetSprite(temp.EQBG[0], GLOBALCONST.NAME_EVO_STONE_BG_SPRITE_1);
                        temp.EQBG[0].transform.localScale = ver3_Evo_Stone_BG_Scale;
                        GlobalFunction.ItemIconChgColor(id.ID, temp.EQ_Icon, true);
                        temp.EQBG[0].color = GLOBALCONST.Evo_Stone_BG_Color_1;
                        temp.EQ_Point.color = GLOBALCONST.Evo_Stone_BG_Color_1;
                    }
                }
            }

            MissionList.Add(temp);
        }

        // Both backgrounds get the same height, taken from the mission buttons, so the PVP map
        // scrolls over the same range as the mission map.
        SSprite_Scroll.transform.localScale = new Vector3(SSprite_Scroll.transform.localScale.x, max_Y + 1024f, SSprite_Scroll.transform.localScale.z);
        SSprite_Scroll_PVPMap.transform.localScale = new Vector3(SSprite_Scroll_PVPMap.transform.localScale.x, max_Y + 1024f, SSprite_Scroll_PVPMap.transform.localScale.z);
    }
    #endregion

    #region CreatMissionPoint

    /// <summary>
    /// For each path row, places PointDes + 1 dots along a Hermite curve from the start position
    /// and tangent to the end position and tangent, at t = j / PointDes. Example: PointDes 4 gives
    /// t = 0, 0.25, 0.5, 0.75 and 1, which is five dots including both ends.
    /// </summary>
    private void CreatMissionPoint()
    {
        for (int i = 0; i < Main.TableManager.MissionPointTable.Length; i++)
        {
            Vector3 startpos = new Vector3((float)Main.TableManager.MissionPointTable[i].StartPosX, (float)Main.TableManager.MissionPointTable[i].StartPosY);
            Vector3 startvec = new Vector3((float)Main.TableManager.MissionPointTable[i].StartVecX,
                (float)Main.TableManager.MissionPointTable[i].StartVecY);
            Vector3 endpos = new Vector3((float)Main.TableManager.MissionPointTable[i].EndPosX, (float)Main.TableManager.MissionPointTable[i].EndPosY);
            Vector3 endvec = new Vector3((float)Main.TableManager.MissionPointTable[i].EndVecX,
                (float)Main.TableManager.MissionPointTable[i].EndVecY);

            // Rows with PointDes 0 are skipped, so t never divides by zero.
            if (Main.TableManager.MissionPointTable[i].PointDes != 0)
            {
                for (int j = 0; j <= Main.TableManager.MissionPointTable[i].PointDes; j++)
                {
                    GameObject tmp = UnityEngine.Object.Instantiate(Sprite_Point.gameObject) as GameObject;
                    tmp.name = String.Format(NAME_MISSIONPOINT, i, j);
                    tmp.transform.parent = Sprite_Point.gameObject.transform.parent;
                    tmp.transform.localPosition = GlobalFunction.Vector3Hermite(startpos, startvec,
                        endpos, endvec, (float)j / (float)Main.TableManager.MissionPointTable[i].PointDes);
                    UISprite sp = tmp.GetComponent<UISprite>();
                    // Sizes each dot to its sprite's pixel dimensions before it is shown.
                    sp.MakePixelPerfect();
                    tmp.SetActive(true);
                }
            }
        }
    }


    #region CreatAreaPoint
    /// <summary>
    /// Draws pulsing dots along the PVP map from the current stage to the limited-chest stage and
    /// gathers them under AreaPointParent, which is passed by ref and attached to the PVP panel.
    /// Each segment's end tangent points toward the following map point; the final segment uses
    /// Vector3.up.
    /// </summary>
    private void CreatAreaPoint(ref GameObject AreaPointParent)
    {
        AreaPointParent.transform.parent = Pnl_PVPMap.gameObject.transform;
        AreaPointParent.transform.localScale = Vector3.one;

        Vector3 startpos;
        Vector3 startvec;
        Vector3 endpos;
        Vector3 endvec;

        PVPMapData Map = Main.TableManager.GetPVPMapData(_StruggleData.ID);

        // Map ID 0 means there is no map data for the snapshot ID, so no dots are drawn.
        if (Map.ID == 0) return;

        // Segments run from NowMapStage up to ChestMapStage - 1; the loop is empty when the chest
        // stage is not ahead of the current stage.
        for (int j = Main.SaveData.Struggle.NowMapStage; j < Main.SaveData.LimitChest.ChestMapStage; j++)
        {
            startpos = new Vector3(Map.point[j].X, Map.point[j].Y);

            // Stops at the last point so that point j + 1 is never read past the end of the array.
            if (j + 1 == Map.point.Length)
                return;

            startvec = new Vector3(Map.point[j + 1].X - Map.point[j].X,
                Map.point[j + 1].Y - Map.point[j].Y);
            endpos = new Vector3(Map.point[j + 1].X, Map.point[j + 1].Y);
            // When j + 2 is past the end there is no next direction, so the end tangent is
            // Vector3.up.
            if (j + 2 == Map.point.Length)
                endvec = Vector3.up;
            else
                endvec = new Vector3(Map.point[j + 2].X - Map.point[j + 1].X,
                    Map.point[j + 2].Y - Map.point[j + 1].Y);

            float dis = Vector3.Distance(startpos, endpos);

            // Dot count is ceil(distance / 208.9593 × 10). Example: a distance of 300 gives about
            // 14.36, which rounds up to 15, so the loop places 16 dots (i = 0 to 15).
            int PointNum = (int)Math.Ceiling(dis / 208.9593f * 10f);

            for (int i = 0; i <= PointNum; i++)
            {
                GameObject tmp = UnityEngine.Object.Instantiate(Sprite_Point.gameObject) as GameObject;
                tmp.name = String.Format(NAME_MISSIONPOINT, j, i);
                tmp.transform.parent = Pnl_PVPMap.cachedTransform;
                tmp.transform.localPosition = GlobalFunction.Vector3Hermite(startpos, startvec,
                    endpos, endvec, (float)i / (float)PointNum);
                UISprite sp = tmp.GetComponent<UISprite>();
                sp.MakePixelPerfect();
                tmp.SetActive(true);

                // Each dot pulses between 50% and 75% of its pixel-perfect scale, with a
                // one-second delay and double play speed set just below.
                GlobalFunction.SetTweenScale(tmp, UITweener.Style.PingPong, UITweener.Method.EaseInOut, 1.5f, tmp.transform.localScale * 0.5f, tmp.transform.localScale * 0.75f);
                TweenScale ts = tmp.GetComponent<TweenScale>();
                ts.delay = 1f;
                ts.playSpeed = 2f;

                // Moved under AreaPointParent after positioning, with world position kept, so
                // destroying that one parent removes the whole path.
                tmp.transform.parent = AreaPointParent.transform;
            }
        }
    }
    #endregion



    #region Debug DrawMissionPoint
    /// <summary>
    /// Same dot placement as CreatMissionPoint, but for one segment given as arguments. Dots are
    /// named with "Debug" and placed under the same parent as the mission dots.
    /// </summary>
    public void CreatDebugMissionPoint(int StartPosX, int StartPosY, int StartVecX, int StartVecY,
        int EndPosX, int EndPosY, int EndVecX, int EndVecY, byte PointDes)
    {
        if (PointDes == 0)
            return;

        Vector3 startpos = new Vector3(StartPosX, StartPosY);
        Vector3 startvec = new Vector3(StartVecX, StartVecY);
        Vector3 endpos = new Vector3(EndPosX, EndPosY);
        Vector3 endvec = new Vector3(EndVecX, EndVecY);

        for (int i = 0; i <= PointDes; i++)
        {
            GameObject tmp = UnityEngine.Object.Instantiate(Sprite_Point.gameObject) as GameObject;
            tmp.name = String.Format(NAME_MISSIONPOINT, "Debug", i);
            tmp.transform.parent = Sprite_Point.gameObject.transform.parent;
            tmp.transform.localPosition = GlobalFunction.Vector3Hermite(startpos, startvec,
            endpos, endvec, (float)i / (float)PointDes);
            UISprite sp = tmp.GetComponent<UISprite>();
            sp.MakePixelPerfect();
            tmp.SetActive(true);
        }
    }
    #endregion
    #endregion

    #region CreatePVPMapFort
    /// <summary>
    /// 呼叫資料庫獲得點資訊
    /// </summary>
    private void CreatePVPMapFort(bool isInit)
    {
        // Rebuilds every fort sprite from the map whose ID is in the snapshot. Point 0 is the home
        // fort, points 1 to 18 are ordinary forts, and point 19 is the boss with its soldiers,
        // flag, treasure and speech bubble. With isInit false, each piece pops in through a scale
        // tween, and sound ticks are scheduled for the idle state.
        PVPMapData Map = Main.TableManager.GetPVPMapData(_StruggleData.ID);

        if (Map.ID == 0) return;

        // Forts from an earlier build are destroyed first. The last list entry is the boss's
        // render sprite, so it is destroyed here as well.
        if (PVPMapFortList.Count != 0)
        {
            for (int i = 0; i < PVPMapFortList.Count; i++)
            {
                UnityEngine.Object.Destroy(PVPMapFortList[i].gameObject);
            }
            PVPMapFortList.Clear();
        }

        // Exactly 20 map points are read. A point at (0, 0) is treated as empty and gets no list
        // entry.
        for (int i = 0; i < 20; i++)
        {
            // Skipped points shift later list indices down by one relative to point indices.
            if (Map.point[i].X == 0 && Map.point[i].Y == 0) continue;

            GameObject tmp = UnityEngine.Object.Instantiate(Sprite_Fort.gameObject) as GameObject;
            tmp.name = String.Format(NAME_PVPMAPFORT, i);
            tmp.transform.parent = Sprite_Fort.gameObject.transform.parent;
            tmp.transform.localPosition = new Vector3(Map.point[i].X, Map.point[i].Y, -1f);
            UISprite sp = tmp.GetComponent<UISprite>();

            // Home fort: coloured blue and used to place the level flag and label, then hidden. It
            // is still added to the list so that stage 0 has a position.
            if (i == 0)
            {
                sp.color = Main.SceneManager.ColorBlue;
                sp.MakePixelPerfect();


                Sprite_Level.gameObject.transform.localPosition = new Vector3(tmp.transform.localPosition.x + FortDiff, tmp.transform.localPosition.y +
                    LevelDiff, Sprite_Level.gameObject.transform.localPosition.z);

                Lbl_Level.gameObject.transform.localPosition = new Vector3(tmp.transform.localPosition.x + FortDiff, tmp.transform.localPosition.y +
                    LevelDiff - LevelDiffLabel, Lbl_Level.gameObject.transform.localPosition.z);

                // Three-digit level text, so level 7 shows as "007".
                Lbl_Level.text = string.Format("{0:000}", _StruggleData.MapLevel);


                // After the boss falls (isInit false), the flag grows from 1% after a 2-second
                // delay and the label shrinks from 4× after 3 seconds. The level sound is
                // scheduled (int)3 × 20 = 60 ticks ahead.
                if (!isInit)
                {
                    // 龍海賊旗出現的效果
                    TweenScale ts0 = GlobalFunction.SetTweenScale(Sprite_Level.gameObject, UITweener.Style.Once, UITweener.Method.Linear, 1f, Sprite_Level.cachedTransform.localScale * 0.01f, Sprite_Level.cachedTransform.localScale);
                    ts0.delay = 2f;

                    // Scales are zeroed only after the tweens have captured the real sizes as
                    // their end values; reversing the order would tween toward zero.
                    Sprite_Level.cachedTransform.localScale = Vector3.zero;

                    TweenScale ts1 = GlobalFunction.SetTweenScale(Lbl_Level.gameObject, UITweener.Style.Once, UITweener.Method.Linear,
                        1f, Lbl_Level.cachedTransform.localScale * 4f, Lbl_Level.cachedTransform.localScale);
                    ts1.delay = 3f;
                    _frameMapLevelSound = _FrameCount + (int)ts1.delay * 20;

                    GlobalFunction.TweenTargetEvent(Sprite_Level.gameObject, true);
                    GlobalFunction.TweenTargetEvent(Lbl_Level.gameObject, true);

                    Lbl_Level.cachedTransform.localScale = Vector3.zero;


                }

                tmp.SetActive(false);
            }
            else if (i == 19)
            {
                // Boss point: the cloned fort is used only for its position and parent. A fresh
                // boss render object replaces any earlier one, and the clone is destroyed at the
                // end of this branch.
                if (RCObjectDragon != null)
                {
                    RCObjectDragon.Destroy();
                }

                RCObjectDragon = new RenderContral(tmp.transform.parent.gameObject);
                RCObjectDragon.AutoSize = false;
                RCObjectDragon.Init(71, 0);
                RCObjectDragon.SetAction(0, 3);
                RCObjectDragon.LocalPosition = new Vector3(tmp.transform.localPosition.x, tmp.transform.localPosition.y, -2f);
                // The light offset is converted to camera-local space and added to the boss's
                // world position, so the light follows the boss's position on screen.
                Vector3 offsetv3 = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(dragonLightPos);


                if (DragonLight != null)
                    DragonLight.Destroy();

                DragonLight = Main.RenderManager.ShowUILightObject(77, 0, Pnl_PVPMap.gameObject, RCObjectDragon.UIUnit.cachedTransform.position + offsetv3, RCObjectDragon.UIUnit.cachedTransform.position + offsetv3);

                UISprite tmpSP = RCObjectDragon.UIUnit;
                // sp now points at the boss's render sprite, so the list's last entry is the boss
                // rather than the clone that is about to be destroyed.
                sp = tmpSP;

                PVPMapDragonStyle DragonStyle = Main.TableManager.GetPVPMapDragonStyleData(Main.SaveData.DragonStyle);

                // Tint by style: BossColorID 1 to 3 use the three style colours and any other
                // value uses DragonColor.
                switch (DragonStyle.BossColorID)
                {
                    case 1: tmpSP.color = DragonColorStyle1; break;
                    case 2: tmpSP.color = DragonColorStyle2; break;
                    case 3: tmpSP.color = DragonColorStyle3; break;
                    default: tmpSP.color = DragonColor; break;
                }

                // BossColorID 0 hides the boss and its light; the flag sprite below is shown in
                // their place.
                if (DragonStyle.BossColorID == 0)
                {
                    DragonLight.UIUnit.cachedGameObject.SetActive(false);
                    tmpSP.cachedGameObject.SetActive(false);
                }

                tmpSP.name = String.Format(NAME_PVPMAPFORT, i);

                if (!isInit)
                {
                    TweenScale ts0 = GlobalFunction.SetTweenScale(tmpSP.gameObject, UITweener.Style.Once, UITweener.Method.Linear, 0.8f, Vector3.one, tmpSP.transform.localScale);
                    // Delay is i / 10 = 1.9 seconds for point 19. The cast is applied before the
                    // multiply, so (int)1.9 × 20 schedules the boss sound 20 ticks ahead.
                    ts0.delay = i / 10f;
                    _frameBossSound = _FrameCount + (int)ts0.delay * 20;

                    tmpSP.transform.localScale = Vector3.one;
                }

                if (Other_Sprite == null)
                {
                    Other_Sprite = NGUITools.AddSprite(tmp.transform.parent.gameObject, null, string.Empty);
                    Other_Sprite.cachedGameObject.name = "FlagObject";
                }

                Other_Sprite.cachedGameObject.SetActive(false);

                if (DragonStyle.BossColorID == 0)
                {
                    Other_Sprite.cachedGameObject.SetActive(true);

                    GlobalFunction.SetSprite(Other_Sprite, DragonStyle.Other_TextureName);

                    Other_Sprite.MakePixelPerfect();

                    // Mirrors the flag only while its x-scale is positive, so repeated rebuilds
                    // keep it flipped.
                    if (Other_Sprite.cachedTransform.localScale.x > 0f)
                        Other_Sprite.cachedTransform.localScale = new Vector3(-Other_Sprite.cachedTransform.localScale.x,
                            Other_Sprite.cachedTransform.localScale.y, Other_Sprite.cachedTransform.localScale.z);

                    Other_Sprite.cachedTransform.localPosition = tmp.transform.localPosition + new Vector3(DragonStyle.Other_X, DragonStyle.Other_Y, -10f);

                    if (!isInit)
                    {
                        TweenScale other_ts0 = GlobalFunction.SetTweenScale(Other_Sprite.gameObject, UITweener.Style.Once, UITweener.Method.Linear, 0.8f, Vector3.one, Other_Sprite.transform.localScale);
                        other_ts0.delay = i / 10f;
                        _frameBossSound = _FrameCount + (int)other_ts0.delay * 20;

                        Other_Sprite.transform.localScale = Vector3.one;

                        GlobalFunction.TweenTargetEvent(Other_Sprite.cachedGameObject, true);
                    }
                }

                // For each soldier slot: destroy the old unit, skip entries whose Soldier_ID is 0,
                // then create the unit, set its texture, place it relative to the boss point, and
                // add its own light.
                for (int ii = 0; ii < RCObjectSoldierAry.Length; ++ii)
                {
                    if (RCObjectSoldierAry[ii] != null)
                        RCObjectSoldierAry[ii].Destroy();

                    if (DragonStyle.DragonStyleData[ii].Soldier_ID == 0) continue;

                    RCObjectSoldierAry[ii] = new RenderContral(tmp.transform.parent.gameObject);
                    RCObjectSoldierAry[ii].AutoSize = true;
                    // Soldiers stay still until StruggleFinishMove clears DontAnimeupdate when the
                    // boss is attacked.
                    RCObjectSoldierAry[ii].DontAnimeupdate = true;
                    RCObjectSoldierAry[ii].Init(DragonStyle.DragonStyleData[ii].Soldier_ID, 0);
                    RCObjectSoldierAry[ii].SetAction(0, DragonStyle.DragonStyleData[ii].Soldier_DIR);
                    GlobalFunction.SetSprite(RCObjectSoldierAry[ii].UIUnit, DragonStyle.DragonStyleData[ii].Soldier_TextureName);
                    RCObjectSoldierAry[ii].UIUnit.MakePixelPerfect();
                    RCObjectSoldierAry[ii].LocalPosition = tmp.transform.localPosition + new Vector3(DragonStyle.DragonStyleData[ii].Soldier_X,
                        DragonStyle.DragonStyleData[ii].Soldier_Y, -10f);

                    offsetv3 = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(dragonLightPos);


                    if (SoldierLightAry[ii] != null)
                        SoldierLightAry[ii].Destroy();

                    SoldierLightAry[ii] = Main.RenderManager.ShowUILightObject(77, 0, Pnl_PVPMap.gameObject, RCObjectSoldierAry[ii].UIUnit.cachedTransform.position + offsetv3,
                        RCObjectSoldierAry[ii].UIUnit.cachedTransform.position + offsetv3);

                    UISprite tmpSP_Soldier = RCObjectSoldierAry[ii].UIUnit;
                    tmpSP_Soldier.color = Main.SceneManager.ColorRed;
                    tmpSP_Soldier.name = String.Format(NAME_PVPMAPFORT_SOLDIER, i, ii);

                    if (!isInit)
                    {
                        TweenScale ts0 = GlobalFunction.SetTweenScale(tmpSP_Soldier.gameObject, UITweener.Style.Once, UITweener.Method.Linear, 0.8f, Vector3.one, tmpSP_Soldier.transform.localScale);
                        ts0.delay = i / 10f;
                        _frameBossSound = _FrameCount + (int)ts0.delay * 20;

                        tmpSP_Soldier.transform.localScale = Vector3.one;
                    }
                }

                // The treasure sprite and click blocker are created once and then only
                // repositioned on later rebuilds.
                if (Boss_Treasure == null)
                {
                    Boss_Treasure = NGUITools.AddSprite(tmp.transform.parent.gameObject, null, string.Empty);
                    Boss_Treasure.cachedGameObject.name = "BossTreasure";
                    Boss_Block = NGUITools.AddChild<UIButtonDelegate>(tmp.transform.parent.gameObject);
                    Boss_Block.gameObject.name = "BossBlock";
                    BoxCollider bc = Boss_Block.AddComponent<BoxCollider>();
                    bc.size = new Vector3(200, 200, 1);
                    bc.center = new Vector3(0, 0, -1);
                    Boss_Block.OnClick_Event = OnClick_Event_PVPScroll;
                }

                Boss_Treasure.cachedGameObject.SetActive(true);

                GlobalFunction.SetupSprite(Boss_Treasure, 224, GlobalFunction.GetUnitPicName);
                // Negative x-scale mirrors the treasure sprite; it is placed 57 units left of and
                // 42 units above the boss.
                Boss_Treasure.cachedTransform.localScale = new Vector3(-56.8f, 55f, 1f);
                Boss_Treasure.cachedTransform.localPosition = new Vector3(tmpSP.cachedTransform.localPosition.x - 57f,
                    tmpSP.cachedTransform.localPosition.y + 42f, tmpSP.cachedTransform.localPosition.z + 1f);
                Boss_Block.transform.localPosition = new Vector3(tmpSP.cachedTransform.localPosition.x, tmpSP.cachedTransform.localPosition.y + 35f,
                    tmpSP.cachedTransform.localPosition.z);
                if (!isInit)
                {
                    TweenScale Ts0 = GlobalFunction.SetTweenScale(Boss_Treasure.cachedGameObject, UITweener.Style.Once, UITweener.Method.Linear, 0.8f, Vector3.one, Boss_Treasure.cachedTransform.localScale);
                    Ts0.delay = i / 10f;
                    _frameBossSound = _FrameCount + (int)Ts0.delay * 20;

                    Boss_Treasure.transform.localScale = Vector3.one;

                    GlobalFunction.TweenTargetEvent(Boss_Treasure.cachedGameObject, true);
                }

                // The speech bubble is positioned from the clone before the clone is destroyed on
                // the next line.
                CreateRefreshTalk(tmp);

                // The clone was only a placeholder; the boss is shown by its render sprite, which
                // the list now holds.
                UnityEngine.Object.Destroy(tmp);

            }
            else
            {
                // Ordinary forts at or below the snapshot's OldMapStage are blue; forts beyond it
                // are red.
                if (i <= _StruggleData.OldMapStage)
                    sp.color = Main.SceneManager.ColorBlue;
                else
                    sp.color = Main.SceneManager.ColorRed;

                sp.transform.localScale = new Vector3(Fort0Scale, Fort0Scale, sp.transform.localScale.z);

                if (!isInit)
                {
                    TweenScale ts0 = GlobalFunction.SetTweenScale(tmp, UITweener.Style.Once, UITweener.Method.Linear, 0.8f, Vector3.one, sp.transform.localScale);
                    ts0.delay = i / 10f;

                    sp.transform.localScale = Vector3.one;
                }

            }

            // The home fort stays hidden. The boss clone is activated here just before its
            // end-of-frame destruction.
            if (i != 0)
                tmp.SetActive(true);



            PVPMapFortList.Add(sp);
        }

        // Both the map background and the level flag take the map's colour.
        SSprite_Scroll_PVPMap.color = Map.color;
        Sprite_Level.color = Map.color;

        //畫有限時間的寶箱，畫在地圖上
        if (Limit_Treasure == null)
        {
            // Creates the limited-chest marker only when a valid chest exists and the area map is
            // showing.
            StruggleLimitTreasureMap();
        }

    }
    #endregion

    /// <summary>
    /// Each time the screen opens: refresh mission state, HUD and resources, reset the tick
    /// counter, set up the retry button, compute the PVP food cost with its daily escalation and
    /// event discount, rebuild the boss and soldier lights, and apply the tutorial gating for the
    /// buttons.
    /// </summary>
    public override void Open()
    {
        base.Open();
        FreshFieldPoints();
        RefreshStar_and_Troop();
        ChangeStar_and_Score();
        RefreshRes();
        // Tick counter restarts at 0, so any _frame* target set before this point refers to the
        // old count.
        _FrameCount = 0;
        NPCID = 0;

        // The retry button copies the PVP button's scale so both pulse from the same base size.
        Btn_Retry_Delegate.transform.localScale = Btn_PVP_Delegate.transform.localScale;
        pvpBtnScale.enabled = true;
        GlobalFunction.TweenTargetEvent(Btn_PVP_Delegate.gameObject, true);

        // Without a revenge target, the retry button shows grey art and the "no target" text,
        // loses its collider, and does not pulse.
        if (Main.SaveData.ReTryID == 0)
        {
            SSprite_Btn_Retry_Gray.cachedGameObject.SetActive(true);
            SSprite_Btn_Retry.cachedGameObject.SetActive(false);
            Lbl_name_Retry.cachedGameObject.SetActive(true);
            Lbl_food_Retry.cachedGameObject.SetActive(false);
            S_food_Retry.cachedGameObject.SetActive(false);
            Lbl_name_Retry.text = "沒有對象";
            Btn_Retry.collider.enabled = false;
            retryBtnScale.enabled = false;
        }
        else
        {
            SSprite_Btn_Retry_Gray.cachedGameObject.SetActive(false);
            SSprite_Btn_Retry.cachedGameObject.SetActive(true);
            Lbl_name_Retry.cachedGameObject.SetActive(true);
            Lbl_food_Retry.cachedGameObject.SetActive(true);
            S_food_Retry.cachedGameObject.SetActive(true);
            // Shows the target's name, or a default caption when the name is empty.
            Lbl_name_Retry.text = !String.IsNullOrEmpty(Main.SaveData.ReTryPlayerName) ? Main.SaveData.ReTryPlayerName : "執行復仇";
            Btn_Retry.collider.enabled = true;
            retryBtnScale.enabled = true;
            GlobalFunction.TweenTargetEvent(Btn_Retry_Delegate.gameObject, true);
        }

        RDBFlagTmpType rDBFlagTmpType = new RDBFlagTmpType();
        // Temporary flag record 20008. When it exists, its EvntStatus is compared with parameter
        // N1 to decide whether the PVP cost escalates.
        int idx = Main.SaveData.FlagS.FindFlagT_Idx(20008);

        LevelData LvData = Main.TableManager.GetLevelData(Main.SaveData.DrogenLv);
        int currentPVPCost = LvData.pvpfood;
        ushort EventDiscountID;
        if(GlobalFunction.CheckHaveEvent(GLOBALCONST.EventType_Mission_PVP_Discount, out EventDiscountID))
        {
            // Event discount, rounded up. Example: 100 × 0.85 = 85, while 101 × 0.85 = 85.85 shows
            // as 86.
            currentPVPCost = (int)Math.Ceiling(currentPVPCost * Main.Event_Info[GLOBALCONST.EventType_Mission_PVP_Discount].Discount[EventDiscountID]);
        }
        if (Main.SaveData.FlagS.GetFlag_Temporary(idx, out rDBFlagTmpType, false))
        {
            // Escalation applies only once the dragon level reaches parameter N4.
            if (Main.SaveData.DrogenLv >= Main.TableManager.GetParm(WEIRD_NUMBER._30_Each_Day_Repeat_PVP_Battle).N4)
            {
                // Matches over the daily limit, counting this one: EvntStatus - N1 + 1. Example:
                // N1 10 and EvntStatus 10 give 1, which also triggers the one-time hint.
                int overdeaths = rDBFlagTmpType.EvntStatus - (int)Main.TableManager.GetParm(WEIRD_NUMBER._30_Each_Day_Repeat_PVP_Battle).N1 + 1;
                if (overdeaths == 1 && bHintOverCountRes)
                {
                        GlobalFunction.MessageBox(CONSTSTRING.UI_IMMTCREATE_HINT,
                        String.Format("每日PVP超過 {0} 場後，每場所需消耗的糧食將會逐漸提升", Main.TableManager.GetParm(WEIRD_NUMBER._30_Each_Day_Repeat_PVP_Battle).N1));
                        bHintOverCountRes = false;
                }
                    

                if (overdeaths > 0)
                {
                    double pvpfoodtmp = LvData.pvpfood;
                    // Compounds from the undiscounted base: each extra match multiplies by N2 /
                    // 100, and the loop stops at N3. Example: base 100, N2 150 and 2 extra matches
                    // give 150 then 225; with N3 200 the result stops at 200.
                    for (int i = 1; i <= overdeaths; ++i)
                    {
                        pvpfoodtmp *= (Main.TableManager.GetParm(WEIRD_NUMBER._30_Each_Day_Repeat_PVP_Battle).N2 / 100.0);
                        if (pvpfoodtmp >= Main.TableManager.GetParm(WEIRD_NUMBER._30_Each_Day_Repeat_PVP_Battle).N3)
                        {
                            pvpfoodtmp = Main.TableManager.GetParm(WEIRD_NUMBER._30_Each_Day_Repeat_PVP_Battle).N3;
                            break;
                        }
                    }
                    // Truncated to an integer first, then the event discount is applied and
                    // rounded up.
                    int final_pvf_cost = (int)Math.Truncate(pvpfoodtmp);
                    if(GlobalFunction.CheckHaveEvent(GLOBALCONST.EventType_Mission_PVP_Discount, out EventDiscountID))
                    {
                        final_pvf_cost = (int)Math.Ceiling(final_pvf_cost * Main.Event_Info[GLOBALCONST.EventType_Mission_PVP_Discount].Discount[EventDiscountID]);
                    }
                    Lbl_food_PVP.text = final_pvf_cost.ToString();
                }
                else
                    Lbl_food_PVP.text = currentPVPCost.ToString();
            }
            else
                Lbl_food_PVP.text = currentPVPCost.ToString();
        }
        else
        {
            Lbl_food_PVP.text = currentPVPCost.ToString();
        }

        if (Main.SaveData.ReTryID != 0)
        {
            // The retry button shows the discounted base cost without the daily escalation.
            Lbl_food_Retry.text = currentPVPCost.ToString();
        }

        if(GlobalFunction.CheckHaveEvent(GLOBALCONST.EventType_Mission_PVP_Discount, out EventDiscountID))
        {
            // Shows the percentage off. A multiplier of 0.8 displays "20%". It is rounded, so
            // 0.85 shows 15.
            int DiscountNum = (int)Math.Round((1 - Main.Event_Info[GLOBALCONST.EventType_Mission_PVP_Discount].Discount[EventDiscountID]) * 100);
            // Badge text is the discount percentage followed by the "discount" word, for example
            // "15%折扣".
            string Tmpstr = string.Format("{0}%", DiscountNum) + "折扣";
            Lbl_PVPBuff.text = Tmpstr;
            Lbl_RetryBuff.text = Tmpstr;
            PVPBuff.gameObject.SetActive(true);
            RetryBuff.gameObject.SetActive(true);
        }
        else
        {
            PVPBuff.gameObject.SetActive(false);
            RetryBuff.gameObject.SetActive(false);
        }

        // Existing lights are destroyed and recreated at the current world positions of the boss
        // and soldiers, whose render objects are also re-registered.
        Vector3 offsetv3 = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(dragonLightPos);

        if (DragonLight != null)
            DragonLight.Destroy();

        if (RCObjectDragon != null)
        {
            RCObjectDragon.DeRegister();
            RCObjectDragon.Register();
            DragonLight = Main.RenderManager.ShowUILightObject(77, 0, Pnl_PVPMap.gameObject, RCObjectDragon.UIUnit.cachedTransform.position + offsetv3, RCObjectDragon.UIUnit.cachedTransform.position + offsetv3);
        }

        for (int i = 0; i < SoldierLightAry.Length; ++i)
        {
            if (SoldierLightAry[i] != null)
                SoldierLightAry[i].Destroy();
        }

        PVPMapDragonStyle DragonStyle = Main.TableManager.GetPVPMapDragonStyleData(Main.SaveData.DragonStyle);

        for (int ii = 0; ii < RCObjectSoldierAry.Length; ++ii)
        {
            if (RCObjectSoldierAry[ii] != null)
            {
                // Slots whose render sprite has already gone are skipped.
                if (RCObjectSoldierAry[ii].UIUnit == null) continue;
                RCObjectSoldierAry[ii].DeRegister();
                RCObjectSoldierAry[ii].Register();
                SoldierLightAry[ii] = Main.RenderManager.ShowUILightObject(77, 0, Pnl_PVPMap.gameObject, RCObjectSoldierAry[ii].UIUnit.cachedTransform.position + offsetv3,
                RCObjectSoldierAry[ii].UIUnit.cachedTransform.position + offsetv3);
            }
        }

        // Tutorial gating: while a mission-click step is pending, only the map is usable. When the
        // field view step is active, the back button returns. Otherwise every button is enabled.
        if (Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.FIELD_TUTORIAL_CMD)) //教學戰
        {
            if (Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.FIELD_CLICK_MISSION_2))
            {
                Btn_Back_Delegate.gameObject.SetActive(false);
                Btn_ChangeMap_Delegate.gameObject.SetActive(false);
                EnablePvpBtn(false, true);
                EnableRetryBtn(false, true);
            }
            else if (!Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.FIELD_CLICK_MISSION_2) &&
                         Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.FIELD_ON_FIELD_VIEW)) //地圖開啟
            {
                Btn_Back_Delegate.gameObject.SetActive(true);
                Btn_ChangeMap_Delegate.gameObject.SetActive(false);
                EnablePvpBtn(false, true);
                EnableRetryBtn(false, true);
            }
            else //全開
            {
                Btn_Back_Delegate.gameObject.SetActive(true);
                Btn_ChangeMap_Delegate.gameObject.SetActive(true);
                EnablePvpBtn(true);
                EnableRetryBtn(true, false);

            }
        }
        else
        {
            Btn_Back_Delegate.gameObject.SetActive(true);
            Btn_ChangeMap_Delegate.gameObject.SetActive(true);
            EnablePvpBtn(true);
            EnableRetryBtn(true, false);
        }

        // Beginner check 312 hides the troop and skill-shortcut buttons.
        if (Main.BeginerManager.BeginerCheck(312)) //關閉小隊數量，還有技能
        {
            TroopCoin_Button_Delegate.gameObject.SetActive(false);
            Btn_SkillLaunch_Delegate.gameObject.SetActive(false);
        }
        else
        {
            TroopCoin_Button_Delegate.gameObject.SetActive(true);
            Btn_SkillLaunch_Delegate.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Open variant with a panel animation. Its refresh and cost logic match Open(), but it does
    /// not update the discount badges or apply tutorial gating. Instead it shows the change-map
    /// button once infinite flag IF002 is set.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        FreshFieldPoints();
        RefreshStar_and_Troop();
        ChangeStar_and_Score();
        RefreshRes();
        _FrameCount = 0;
        NPCID = 0;

        Btn_Retry_Delegate.gameObject.transform.localScale = Btn_PVP_Delegate.gameObject.transform.localScale;
        pvpBtnScale.enabled = true;
        GlobalFunction.TweenTargetEvent(Btn_PVP_Delegate.gameObject, true);

        if (Main.SaveData.ReTryID == 0)
        {
            SSprite_Btn_Retry_Gray.cachedGameObject.SetActive(true);
            SSprite_Btn_Retry.cachedGameObject.SetActive(false);
            Lbl_name_Retry.cachedGameObject.SetActive(true);
            Lbl_food_Retry.cachedGameObject.SetActive(false);
            S_food_Retry.cachedGameObject.SetActive(false);
            Lbl_name_Retry.text = "沒有對象";
            Btn_Retry.collider.enabled = false;
            retryBtnScale.enabled = false;
        }
        else
        {
            SSprite_Btn_Retry_Gray.cachedGameObject.SetActive(false);
            SSprite_Btn_Retry.cachedGameObject.SetActive(true);
            Lbl_name_Retry.cachedGameObject.SetActive(true);
            Lbl_food_Retry.cachedGameObject.SetActive(true);
            S_food_Retry.cachedGameObject.SetActive(true);
            Lbl_name_Retry.text = !String.IsNullOrEmpty(Main.SaveData.ReTryPlayerName) ? Main.SaveData.ReTryPlayerName : "執行復仇";
            Btn_Retry.collider.enabled = true;
            retryBtnScale.enabled = true;
            GlobalFunction.TweenTargetEvent(Btn_Retry_Delegate.gameObject, true);
        }


        RDBFlagTmpType rDBFlagTmpType = new RDBFlagTmpType();
        int idx = Main.SaveData.FlagS.FindFlagT_Idx(20008);

        LevelData LvData = Main.TableManager.GetLevelData(Main.SaveData.DrogenLv);
        int currentPVPCost = LvData.pvpfood;
        ushort EventDiscountID;
        if (GlobalFunction.CheckHaveEvent(GLOBALCONST.EventType_Mission_PVP_Discount, out EventDiscountID))
        {
            currentPVPCost = (int)Math.Ceiling(currentPVPCost * Main.Event_Info[GLOBALCONST.EventType_Mission_PVP_Discount].Discount[EventDiscountID]);
        }
        if (Main.SaveData.FlagS.GetFlag_Temporary(idx, out rDBFlagTmpType, false))
        {
            if (Main.SaveData.DrogenLv >= Main.TableManager.GetParm(WEIRD_NUMBER._30_Each_Day_Repeat_PVP_Battle).N4)
            {
                int overdeaths = rDBFlagTmpType.EvntStatus - (int)Main.TableManager.GetParm(WEIRD_NUMBER._30_Each_Day_Repeat_PVP_Battle).N1 + 1;
                if (overdeaths == 1 && bHintOverCountRes)
                {
                    GlobalFunction.MessageBox(CONSTSTRING.UI_IMMTCREATE_HINT,
                    String.Format("每日PVP超過 {0} 場後，每場所需消耗的糧食將會逐漸提升", Main.TableManager.GetParm(WEIRD_NUMBER._30_Each_Day_Repeat_PVP_Battle).N1));
                    bHintOverCountRes = false;
                }


                if (overdeaths > 0)
                {
                    double pvpfoodtmp = LvData.pvpfood;
                    for (int i = 1; i <= overdeaths; ++i)
                    {
                        pvpfoodtmp *= (Main.TableManager.GetParm(WEIRD_NUMBER._30_Each_Day_Repeat_PVP_Battle).N2 / 100.0);
                        if (pvpfoodtmp >= Main.TableManager.GetParm(WEIRD_NUMBER._30_Each_Day_Repeat_PVP_Battle).N3)
                        {
                            pvpfoodtmp = Main.TableManager.GetParm(WEIRD_NUMBER._30_Each_Day_Repeat_PVP_Battle).N3;
                            break;
                        }
                    }
                    int final_pvf_cost = (int)Math.Truncate(pvpfoodtmp);
                    if (GlobalFunction.CheckHaveEvent(GLOBALCONST.EventType_Mission_PVP_Discount, out EventDiscountID))
                    {
                        final_pvf_cost = (int)Math.Ceiling(final_pvf_cost * Main.Event_Info[GLOBALCONST.EventType_Mission_PVP_Discount].Discount[EventDiscountID]);
                    }
                    Lbl_food_PVP.text = final_pvf_cost.ToString();
                }
                else
                    Lbl_food_PVP.text = currentPVPCost.ToString();
            }
            else
                Lbl_food_PVP.text = currentPVPCost.ToString();
        }
        else
        {
            Lbl_food_PVP.text = currentPVPCost.ToString();
        }

        if (Main.SaveData.ReTryID != 0)
        {
            Lbl_food_Retry.text = currentPVPCost.ToString();
        }

        // The change-map button is only ever shown here, never hidden.
        if (Main.SaveData.FlagS.GetFlag_Infinity(FLAG.IF002))
        {
            Btn_ChangeMap.gameObject.SetActive(true);
        }

        Vector3 offsetv3 = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(dragonLightPos);

        if (DragonLight != null)
            DragonLight.Destroy();

        if (RCObjectDragon != null)
        {
            RCObjectDragon.DeRegister();
            RCObjectDragon.Register();
            DragonLight = Main.RenderManager.ShowUILightObject(77, 0, Pnl_PVPMap.gameObject, RCObjectDragon.UIUnit.cachedTransform.position + offsetv3, RCObjectDragon.UIUnit.cachedTransform.position + offsetv3);
        }

        for (int i = 0; i < SoldierLightAry.Length; ++i)
        {
            if (SoldierLightAry[i] != null)
                SoldierLightAry[i].Destroy();
        }

        PVPMapDragonStyle DragonStyle = Main.TableManager.GetPVPMapDragonStyleData(Main.SaveData.DragonStyle);

        for (int ii = 0; ii < RCObjectSoldierAry.Length; ++ii)
        {
            if (RCObjectSoldierAry[ii] != null)
            {
                if (RCObjectSoldierAry[ii].UIUnit == null) continue;
                RCObjectSoldierAry[ii].DeRegister();
                RCObjectSoldierAry[ii].Register();
                SoldierLightAry[ii] = Main.RenderManager.ShowUILightObject(77, 0, Pnl_PVPMap.gameObject, RCObjectSoldierAry[ii].UIUnit.cachedTransform.position + offsetv3,
                RCObjectSoldierAry[ii].UIUnit.cachedTransform.position + offsetv3);
            }
        }
    }
    /// <summary>
    /// Cleans up the conquest animation before the base close, then clears the resource-change list
    /// and marks the reward as taken when the game is restarting.
    /// </summary>
    public override void Close()
    {
        CheckStrugglePlayAndClean();

        base.Close();
        // Clears the resource-change object list with arguments 11 and false.
        Main.UIManager.ClearResChgObjList(11, false);

        // During a restart, any pending struggle reward is treated as collected.
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            IsGetStruggleReward = true;
        }

        // Closes the message box only when it shows one of the three resource-full texts raised by
        // CheckFood_or_Stone_ISFull. The comparison is exact, so the texts must stay identical in
        // both places.
        if (Main.UIManager.UIMessageBox != null)
        {
            if (Main.UIManager.UIMessageBox.Lbl_Message3.text.Equals("你的糧食已滿無法在戰鬥中繼續取得\n請升級")
                || Main.UIManager.UIMessageBox.Lbl_Message3.text.Equals("你的金礦已滿無法在戰鬥中繼續取得\n請升級")
                || Main.UIManager.UIMessageBox.Lbl_Message3.text.Equals("你的糧食和金礦已滿無法在戰鬥中繼續取得,請升級主堡"))
            {
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_MESSAGE_BOX);
            }
        }
    }
    /// <summary>
    /// During a restart the panel closes without animation; otherwise the given animation is
    /// played.
    /// </summary>
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        CheckStrugglePlayAndClean();
        if (Main.GameStatus == EGameStatus.ReStartGame)
            base.Close();
        else
            base.Close(AniPlayer);

        Main.UIManager.ClearResChgObjList(11, false);

        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            IsGetStruggleReward = true;
        }
    }

    #region PlayChangeMapLight

    /// <summary>
    /// Most recent highlight effect on the change-map button, destroyed before a new one is made.
    /// </summary>
    private RenderLight mapLight;

    /// <summary>
    /// Offset added to the button's position; zero places the effects exactly on the button.
    /// </summary>
    private static Vector3 mapLightPos = Vector3.zero;

    /// <summary>
    /// Does nothing unless the screen is open and the change-map button is visible in the
    /// hierarchy.
    /// </summary>
    public void PlayChangeMapLight()
    {
        if (!Opened) return;

        if (!Btn_ChangeMap.gameObject.activeInHierarchy) return;

        if (mapLight != null)
            mapLight.Destroy();

        // Two effects are created on the button; mapLight keeps the second, which is the one
        // destroyed on the next call.
        mapLight = Main.RenderManager.ShowUILightObject(79, 1, Btn_ChangeMap.gameObject, Btn_ChangeMap.transform.position + mapLightPos, Btn_ChangeMap.transform.position + mapLightPos);

        mapLight = Main.RenderManager.ShowUILightObject(102, 0, Btn_ChangeMap.gameObject, Btn_ChangeMap.transform.position + mapLightPos, Btn_ChangeMap.transform.position + mapLightPos);
    }
    #endregion

    #region FreshFieldPoints

    /// <summary>
    /// Static, so it persists across screen instances. FreshFieldPoints updates it; it drives the
    /// mission-map scroll position, the next-mission highlight, and the mission used by the PVP
    /// event battle.
    /// </summary>
    private static byte lastWinId = GLOBALCONST.MISSION_FIELD_POINT_MISSION;
    /// <summary>
    /// 更新關卡關注點仍套件(星星、關卡的開啟狀況)
    /// </summary>
    public void FreshFieldPoints()
    {
        #region 未通關開燈
        // Updates each mission button's lock state and stars, lights missions never played, works
        // out lastWinId, scrolls the mission map, and refreshes the next-mission highlight. The
        // light offset is converted to camera-local space once for all buttons.
        Vector3 offvec3 = new Vector3(-1.5f, 70f, -2f);
        offvec3 = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(offvec3);
        #endregion


        for (int i = 0; i < MissionList.Count; i++)
        {

            MissionData currdata = Main.TableManager.GetMissionData(GlobalFunction.Int_To_Byte(MissionList[i].Delegate.Tag));
            if (currdata.ID == 0) continue;

            //對於沒有做任何挑戰的關卡開燈
            if (!Main.SaveData.MissionPassed(GlobalFunction.Int_To_Byte(MissionList[i].Delegate.Tag)))
            {
                // The unplayed-mission light is added only when the mission's Money is above zero.
                if (currdata.Money > 0)
                    Main.RenderManager.ShowUILightObject(66, 0, MissionList[i].Obj, MissionList[i].Obj.transform.position + offvec3, MissionList[i].Obj.transform.position + offvec3);
            }

            // A mission unlocks when its prerequisite is passed with at least PreRank stars;
            // otherwise the locked icon is shown.
            if (Main.SaveData.MissionPassed(currdata.PreID))
            {
                if (Main.SaveData.MissionRank(currdata.PreID) >= currdata.PreRank)
                {
                    int rank, j;
                    string spriteName;
                    UIAtlas atlas;

                    if (Main.SaveData.MissionPassed(GlobalFunction.Int_To_Byte(MissionList[i].Delegate.Tag)))
                    {
                        // Filled stars equal the saved rank + 1, clamped to 0 to 4. Example: rank
                        // 2 fills star01 to star03.
                        rank = Main.SaveData.MissionRank(GlobalFunction.Int_To_Byte(MissionList[i].Delegate.Tag)) + 1;
                        if (rank > 4) rank = 4;
                        if (rank < 0) rank = 0;

                        // If the next mission starts a new map (PreID 0), lastWinId stays on this
                        // one; otherwise it points at the next mission. Later passed missions
                        // overwrite it, so the last passed one in list order wins.
                        if (MissionList[i].Delegate.Tag < 151 && MissionList[i].Delegate.Tag < 55)
                        {
                            if (Main.TableManager.GetMissionData(GlobalFunction.Int_To_Byte(MissionList[i].Delegate.Tag + 1)).PreID == 0) //是新地圖
                            {
                                lastWinId = GlobalFunction.Int_To_Byte(MissionList[i].Delegate.Tag);
                            }
                            else
                            {
                                lastWinId = GlobalFunction.Int_To_Byte(MissionList[i].Delegate.Tag + 1);
                            }
                        }
                        for (j = 0; j < MissionList[i].Stars.Length; j++)
                        {
                            // Stops once j reaches the filled count, so only indices below rank
                            // get filled art.
                            if (j > (rank - 1))
                                break;

                            spriteName = "star01b";
                            switch (j)
                            {
                                case 0: spriteName = "star01"; break;
                                case 1: spriteName = "star02"; break;
                                case 2: spriteName = "star03"; break;
                                case 3: spriteName = "star04"; break;
                                default: spriteName = "star01b"; break;
                            }

                            atlas = Main.TextureManager.GetAtlasFromTexture(spriteName);
                            MissionList[i].Stars[j].atlas = atlas;
                            MissionList[i].Stars[j].spriteName = spriteName;
                        }
                    }

                    // All four stars are shown for an unlocked mission; those not filled keep the
                    // empty art.
                    for (j = 0; j < MissionList[i].Stars.Length; j++)
                    {
                        MissionList[i].Stars[j].gameObject.SetActive(true);
                    }

                    MissionList[i].Icon.gameObject.SetActive(true);
                    MissionList[i].IconB.gameObject.SetActive(false);
                }
                else
                {
                    MissionList[i].Icon.gameObject.SetActive(false);
                    MissionList[i].IconB.gameObject.SetActive(true);
                }

            }
            else
            {
                MissionList[i].Icon.gameObject.SetActive(false);
                MissionList[i].IconB.gameObject.SetActive(true);
            }
        }

        #region 為了將關卡卷軸設定到最新頁，可能有合成後秀出新地圖的情況

        // After a merge that names a mission, the screen switches back to the mission map and
        // scrolls to that mission; otherwise it scrolls to lastWinId.
        if (Main.UIManager.UIMerge != null && Main.UIManager.UIMerge.MergeItem_MissionID != 0)
        {
            if (mapType == MapType.Area)
            {
                OnClick_Event_ChangeMap(null, null);
            }
            Pnl_Mission_Drag.SetDragAmount(1f, CalMissionMapDragAmountY((byte)Main.UIManager.UIMerge.MergeItem_MissionID));
        }
        else
        {
            Pnl_Mission_Drag.SetDragAmount(1f, CalMissionMapDragAmountY(lastWinId));
        }

        #endregion

        RefreshGoGoMissionLight(lastWinId);
    }

    /// <summary>
    /// Only acts on the mission map. IDs 4 and 5 are redirected to 6, and the highlight is added
    /// only if that mission is not yet passed and no live highlight already exists.
    /// </summary>
    private void RefreshGoGoMissionLight(byte lastID)
    {
        switch (mapType)
        {
            case MapType.Mission:
                ushort lastmap = lastID;

                // Missions 4 and 5 send the highlight to mission 6.
                if (lastmap == 4 || lastmap == 5) lastmap = 6;

                if (!Main.SaveData.MissionPassed(lastmap))
                {
                    if (GoGoMissionLight == null || GoGoMissionLight.ParticleObj == null)
                    {
                        // Looks the button up through the global UIMissionDetail reference; a null
                        // result, when no button has that ID, adds no light.
                        GameObject go = Main.UIManager.UIMissionDetail.GetMissionObj(lastmap);
                        if (go != null)
                        {
                            Vector3 offsetv3 = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(0, 0, -10));
                            GoGoMissionLight = Main.RenderManager.ShowUILightObject(125, 0, go, go.transform.position + offsetv3, go.transform.position + offsetv3);
                        }
                    }
                }
                break;
        }

    }

    #endregion
    /// <summary>
    /// 更新HUD的狀態指示物
    /// </summary>
    private void ChangeStar_and_Score()
    {
        // Mission map: star icon at a fixed 36×39 scale with the total star count. Area map:
        // points icon at pixel size with the points total.
        switch (mapType)
        {
            case MapType.Mission:
                GlobalFunction.SetSprite(Sprite_Star, "star00", "UIBASE");
                Sprite_Star.cachedTransform.localScale = new Vector3(36f, 39f, 1);
                int TotalStar = Main.SaveData.Mission.TotalStar;
                Lbl_Star.text = string.Format("{0}", TotalStar);
                break;
            case MapType.Area:
                GlobalFunction.SetSprite(Sprite_Star, "ICON_013", "UIBASE");
                Sprite_Star.MakePixelPerfect();
                int Points = Main.SaveData.Points;
                Lbl_Star.text = string.Format("{0}", Points);
                break;
            default: break;
        }
    }

    /// <summary>
    /// 更新HUD的士兵與關卡傷心指示物
    /// </summary>
    private void RefreshStar_and_Troop()
    {
        // Writes the star total and the troops/capacity text, then colours the troop count against
        // a warning threshold.
        int TotalStar = Main.SaveData.Mission.TotalStar;
        int TroopCampMaxlimit = Main.SaveData.TroopS.Max_TroopCamp;
        int TotalTroop = Main.SaveData.TroopS.Quant.TotalQuant;

        Lbl_Star.text = string.Format("{0}", TotalStar);
        Lbl_TroopCamp.text = string.Format("{0}/{1}", TotalTroop, TroopCampMaxlimit);



        RParm para = Main.TableManager.GetParm(WEIRD_NUMBER._18_War_Hint_pop_up_items_Limit);
        // Threshold is capacity × N1 / 100. Example: capacity 200 and N1 30 give 60. More troops
        // than that keeps the normal colour; 60 or fewer turns the text red and adds a light on
        // the back button.
        float hidecnt = TroopCampMaxlimit * para.N1 / 100;
        if (TotalTroop > hidecnt)
        {
            Lbl_TroopCamp.color = DefColor;
        }
        else
        {
            Lbl_TroopCamp.color = Color.red;
            Main.RenderManager.ShowUILightObject(65, 0, Btn_Back.gameObject, Btn_Back.gameObject.transform.position, Btn_Back.gameObject.transform.position);
        }
    }

    /// <summary>
    /// 重新計算兵數相關的UI
    /// </summary>
    public void RefreshTroop()
    {
        // Updates resources first, then the troop text, then the HUD icon and number for the
        // current map.
        RefreshRes();
        RefreshStar_and_Troop();
        ChangeStar_and_Score();
    }

    public void RefreshRes()
    {
        ShowFood();
        ShowStone();
    }


    #region min
    /// <summary>
    /// Disabling greys the button art and multiplies the captured defaults by Color.gray. Enabling
    /// restores them. The pulse restarts only when isEnable and tween are both true; every other
    /// combination stops the pulse and resets the scale to one.
    /// </summary>
    private void EnablePvpBtn(bool isEnable, bool tween = true)
    {
        Btn_PVP.isEnabled = isEnable;
        SSprite_Btn_PVP.color = (isEnable == false) ? Color.gray : Color.white;

        S_food_PVP.color = (isEnable == false) ? Color.gray : Color.white;
        Lbl_Slogan_PVP01.color = (isEnable == false) ? Color.gray : Color.white;
        Lbl_Slogan_PVP01.effectColor = (isEnable == false) ? DEFAULT_EFFECT_C_PVP01 * Color.gray : DEFAULT_EFFECT_C_PVP01;


        Lbl_food_PVP.color = (isEnable == false) ? Color.gray : Color.white;
        Lbl_food_PVP.effectColor = (isEnable == false) ? Color.black : DEFAULT_EFFECT_C_FOOD_PVP;

        Lbl_Slogan_PVP02.color = (isEnable == false) ? DEFAULT_C_SLOGAN_PVP02 * Color.gray : DEFAULT_C_SLOGAN_PVP02;
        Lbl_ViceSlogan_PVP.color = (isEnable == false) ? DEFAULT_C_VICESLOGAN * Color.gray : DEFAULT_C_VICESLOGAN;
        S_Slogan_PVP01.color = (isEnable == false) ? DEFAULT_C_SSLOGAN_PVP01 * Color.gray : DEFAULT_C_SSLOGAN_PVP01;
        S_food_PVP02.color = (isEnable == false) ? DEFAULT_C_SFOOD_PVP02 * Color.gray : DEFAULT_C_SFOOD_PVP02;

        // Calling with tween false stops the pulse even while enabling the button.
        if (isEnable && tween)
        {
            GlobalFunction.TweenTargetEvent(Btn_PVP.gameObject, true);
        }
        else
        {
            if (pvpBtnScale != null)
                pvpBtnScale.enabled = false;

            Btn_PVP.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Same pattern as EnablePvpBtn for the retry button's name, slogan sprites and slogan label.
    /// </summary>
    private void EnableRetryBtn(bool isEnable, bool tween = true)
    {
        Btn_Retry.isEnabled = isEnable;

        Lbl_name_Retry.color = (isEnable == false) ? Color.gray : DEFAULT_C_NAME_RETRY;
        S_Slogan_Retry02.color = (isEnable == false) ? DEFAULT_C_SSLOGAN_RETRY02 * Color.gray : DEFAULT_C_SSLOGAN_RETRY02;
        S_Slogan_Retry01.color = (isEnable == false) ? DEFAULT_C_SSLOGAN_RETRY01 * Color.gray : DEFAULT_C_SSLOGAN_RETRY01;
        Lbl_Slogan_Retry01.color = (isEnable == false) ? Color.gray : Color.white;
        Lbl_Slogan_Retry01.effectColor = (isEnable == false) ? DEFAULT_EFFECT_C_RETRY01 * Color.gray : DEFAULT_EFFECT_C_RETRY01;

        if (isEnable && tween)
        {
            GlobalFunction.TweenTargetEvent(Btn_Retry.gameObject, true);
        }
        else
        {
            if (retryBtnScale != null)
                retryBtnScale.enabled = false;

            Btn_Retry.transform.localScale = Vector3.one;
        }
    }
    #endregion
    #endregion

    #region Event

    #region Mission

    /// <summary>
    /// Mission click. The guards run in order: skill panel open, too few troops, invalid sender,
    /// unknown mission, missing data, prerequisite not passed or rank too low, and tutorial
    /// restrictions. Missions 1 to 3 without flags IF149 and IF153 send a server request instead of
    /// starting directly.
    /// </summary>
    private void OnClick_Event(System.Object Sender, System.Object e)
    {
        if (Main.UIManager.UIMessageBox != null && Main.UIManager.UIMessageBox.Pnl_SkillSetting != null)
        {
            if (Main.UIManager.UIMessageBox.Pnl_SkillSetting.gameObject.activeInHierarchy)
            {
                return;
            }
        }

        // Five troops or fewer shows a message whose action opens troop production.
        if (Main.SaveData.TroopS.Quant.TotalQuant <= 5)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "請生產訓練更多部隊", Main.MainSceneManager.ShowTroop);
            return;
        }

        if (Sender == null) return;
        UIButtonDelegate b = Sender as UIButtonDelegate;
        if (b == null) return;
        // Tag holds the mission ID set in CreateMission.
        byte MissionID = GlobalFunction.Int_To_Byte(b.Tag);

        if (!Main.MissionManager.MissionIndex.ContainsKey(MissionID))
            return;
        MissionData MD = Main.TableManager.GetMissionData(MissionID);
        if (MD.ID == 0)
            return;
        if (!Main.SaveData.MissionPassed(MD.PreID)) //前置任務沒過
            return;
        if (Main.SaveData.MissionRank(MD.PreID) < MD.PreRank) //前置沒到好的星
            return;

        if (Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.FIELD_TUTORIAL_CMD) && !Main.SaveData.FlagS.GetFlag_Infinity(FLAG.IF237))
        {
            // During the tutorial, missions 1 to 3 respond only once their guide step check
            // passes, and mission 6 is always blocked.
            if (!Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.FIELD_CLICK_MISSION_0) && MissionID == 1) return;
            if (!Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.FIELD_CLICK_MISSION_1) && MissionID == 2) return;
            if (!Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.FIELD_CLICK_MISSION_2) && MissionID == 3) return;
            if (MissionID == 6) return;
        }


        // Stored before either path, because ClickEventAfter reads the mission ID back from the
        // battle-select screen.
        Main.UIManager.UIBattleSelect.MissionID = MissionID;
        if (MissionID <= 3)
        {
            if (!Main.SaveData.FlagS.GetFlag_Infinity(FLAG.IF149) && !Main.SaveData.FlagS.GetFlag_Infinity(FLAG.IF153))
            {
                Main.NetManage.SendMsg_003_022(MissionID);
                return;
            }
        }
        ClickEventAfter(Sender, e);
    }

    /// <summary>
    /// Repeats CreateMission's drop checks for the clicked preview and opens the popup only for
    /// equipment (Species 12).
    /// </summary>
    private void OnClick_OpenEQInfo(System.Object Sender, System.Object e)
    {
        if (Sender == null) return;
        UIButtonDelegate b = Sender as UIButtonDelegate;
        if (b == null) return;

        MissionData md = Main.TableManager.GetMissionData(GlobalFunction.Int_To_Byte(b.Tag));

        RDropItemData rdid = Main.TableManager.GetDropItemData(md.DropID);

        if (rdid.DropItemInfo == null || md.Showbox == 0)
        {
            return;
        }
       
        ItemData id = Main.TableManager.GetItemData(rdid.DropItemInfo[0].ContentID);

        if (id.ID == 0 || id.Name == "Unknown")
        {  
            return;
        }

        // Evolution stones and other species open no popup.
        if (id.Species != 12) return;

        GlobalFunction.SetEqiStarAndBG(id.ID, Sprite_SBI_Star1, Sprite_SBI_Star2, Sprite_SBI_Star3, Sprite_SBI_Icon, Sprite_SBI_IconBG);

        if (id.Species == 12)
        {
            GlobalFunction.SetSprite_and_Value_For_Equipment(id, Lbl_SBI_Name, Sprite_SBI_PlusAT1, Sprite_SBI_PlusArrow1, Sprite_SBI_PlusAT2, Sprite_SBI_PlusAT3, Sprite_SBI_PlusArrow2, Sprite_SBI_PlusAT4, Lbl_SBI_PlusAT1, Lbl_SBI_PlusAT2, Lbl_SBI_Desr);  
        }
        else
        {
            OnClick_CloseEQInfo(SSprite_EQBG_Delegate, null);
        }

        // Placed relative to the mission button, the preview's parent, plus the Showbox offset, at
        // z = -15 so it sits in front.
        Transform goParent = b.transform.parent;

        Vector3 EQInfoDiff = md.Showbox == 1 ? ver3_EQ_Info_Left_Diff : (md.Showbox == 2 ? ver3_EQ_Info_Right_Diff : Vector3.zero);


        Vector3 stpv3;
        stpv3 = new Vector3(goParent.localPosition.x + EQInfoDiff.x, goParent.localPosition.y + EQInfoDiff.y, -15f);
        Pnl_EQInfo.cachedTransform.localPosition = stpv3;

        GlobalFunction.SetActiveCarefully(Pnl_EQInfo.cachedGameObject, true);
    }

    /// <summary>
    /// Also run from Init so the popup always starts hidden at (0, 0, -15).
    /// </summary>
    private void OnClick_CloseEQInfo(System.Object Sender, System.Object e)
    {
        Pnl_EQInfo.cachedTransform.localPosition = new Vector3(0, 0, -15f);

        GlobalFunction.SetActiveCarefully(Pnl_EQInfo.cachedGameObject, false);
    }

    /// <summary>
    /// A press on the backdrop closes the popup only while it is visible.
    /// </summary>
    private void OnPress_CloseEQInfo(System.Object Sender, System.Object e)
    {
        if (Pnl_EQInfo.cachedGameObject.activeInHierarchy)
        {
            OnClick_CloseEQInfo(SSprite_EQBG_Delegate, null);
        }
    }

    /// <summary>
    /// Public entry that starts the mission stored on the battle-select screen, so it can run after
    /// a server reply as well as after a direct click.
    /// </summary>
    public void ClickEventAfter(System.Object Sender, System.Object e)
    {
        StartMissionBattle((byte)Main.UIManager.UIBattleSelect.MissionID, true);
    }

    /// <summary>
    /// Ignored while the skill settings panel is open; otherwise opens the troop screen.
    /// </summary>
    public void ShowTroop(System.Object Sender, System.Object e)
    {
        if (Main.UIManager.UIMessageBox != null && Main.UIManager.UIMessageBox.Pnl_SkillSetting != null)
        {
            if (Main.UIManager.UIMessageBox.Pnl_SkillSetting.gameObject.activeInHierarchy)
            {
                return;
            }
        }
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_TROOP);
    }

    /// <summary>
    /// A null sender is ignored.
    /// </summary>
    private void OnSkillLaunch(System.Object sender, System.Object e)
    {
        if (sender == null) return;

        GlobalFunction.SkillLaunch();
    }

    #endregion

    #region PVP Button
    /// <summary>
    /// Stores the reward amounts, finishes the pending tutorial step, clears the mission field, and
    /// opens the mission view for lastWinId with the given treasure counts.
    /// </summary>
    public void StartPVP_EVENT_BATTLE(int vFood, int vStone, int vPointS, byte GoldTreasureNums, byte TotalTreasureNums)
    {
        canAddFood = vFood;
        canAddStone = vStone;
        canAddPoints = vPointS;


        if (Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.TEMP_TUTORIAL_ACTION_GIVE_SOLD_AND_WEA)) Main.BeginerManager.BeginerFinish(BeginnerGuide_GUIDE_FIELD.TEMP_TUTORIAL_ACTION_GIVE_SOLD_AND_WEA);

        Main.MissionManager.ClearMissionField();
        MissionBattleObj mbo = new MissionBattleObj(lastWinId, GoldTreasureNums, TotalTreasureNums);
        Main.FightDataManager.ViewCity(FightDataManage.Kind.Mission, mbo, FightDataManage.ExitKind.None);
    }
    #endregion

    #region Action About
    /// <summary>
    /// Same flow as StartPVP_EVENT_BATTLE, with zero treasure counts for the chosen mission.
    /// </summary>
    private void StartMissionBattle(byte MissionID, bool ResChk = true)
    {
        if (Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.TEMP_TUTORIAL_ACTION_GIVE_SOLD_AND_WEA)) Main.BeginerManager.BeginerFinish(BeginnerGuide_GUIDE_FIELD.TEMP_TUTORIAL_ACTION_GIVE_SOLD_AND_WEA);

        Main.MissionManager.ClearMissionField();
        MissionBattleObj mbo = new MissionBattleObj(MissionID, 0, 0);
        Main.FightDataManager.ViewCity(FightDataManage.Kind.Mission, mbo, FightDataManage.ExitKind.None);
    }

    /// <summary>
    /// Only acts in Field status. It returns to the main mode, then applies the struggle reward
    /// right away unless a loading screen is open, in which case the reward waits for the loading
    /// event.
    /// </summary>
    public void DoEventBackWork()
    {
        if (Main.GameStatus == EGameStatus.Field)
        {
            Main.MissionManager.ClearMissionField();
            Main.MainSceneManager.MainMode();

            // Applied immediately when no loading screen exists or it is closed.
            if (Main.UIManager.UILoading == null)
            {
                RefreshStruggleReward();
            }
            else if (!Main.UIManager.UILoading.Opened)
            {
                RefreshStruggleReward();
            }
            else
            {
                // If registration is refused and loading has finished, the reward is applied now;
                // if loading has not finished, nothing is applied here.
                if (!Main.UIManager.UILoading.RegisterLoadingEvent(RefreshStruggleReward))
                {
                    if (Main.UIManager.UILoading.IsLoadingFinish)
                        RefreshStruggleReward();
                }
            }

            // Finishes at most one of the two guide steps, checked in this order.
            if (Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.DELIVER_TRANSPORT_ZONE_AT_FIELD_FOR_GUIDE_CODE)) Main.BeginerManager.BeginerFinish(BeginnerGuide_GUIDE_FIELD.DELIVER_TRANSPORT_ZONE_AT_FIELD_FOR_GUIDE_CODE);
            else if (Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.ATTACKER_BACK_TO_DEFENSE_FOR_NEW_GUIDE_CODE)) Main.BeginerManager.BeginerFinish(BeginnerGuide_GUIDE_FIELD.ATTACKER_BACK_TO_DEFENSE_FOR_NEW_GUIDE_CODE);
        }
    }

    #region OnClick Back and PVP
    /// <summary>
    /// 返回到主堡地圖
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    private void OnClick_Event_Back(System.Object Sender, System.Object e)
    {
        // Requires a UIButtonDelegate sender. Closes the message box if the skill panel is
        // showing, runs the back work, then records this screen as the current UI.
        if (Sender == null) return;
        UIButtonDelegate b = Sender as UIButtonDelegate;
        if (b == null) return;

        if (Main.UIManager.UIMessageBox != null && Main.UIManager.UIMessageBox.Pnl_SkillSetting != null)
        {
            if (Main.UIManager.UIMessageBox.Pnl_SkillSetting.gameObject.activeInHierarchy)
            {
                // 同時把訊息視窗也關掉
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_MESSAGE_BOX);
            }
        }

        DoEventBackWork();
        // Set after DoEventBackWork, so it holds this screen's ID whatever that work changed.
        Main.UIManager.CurOpenUI_ID = (int)UI_NUM.UI_MISSION_DETAIL;
    }

    /// <summary>
    /// Applies a pending reward once. When current gold exceeds the reward's Money, a server
    /// request is sent instead of refreshing the main UI.
    /// </summary>
    public void RefreshStruggleReward()
    {
        bool RefreshGold = false;

        if (!IsGetStruggleReward)
        {
            // Compared before the reward is applied, so the gold value checked is the one from
            // before the reward.
            if (Main.SaveData.Gold > StruggleRewardData.Money)
            {
                RefreshGold = true;
            }

            Main.SaveData.GetStruggleReward(StruggleRewardData, true);

            // 255 marks that no bottle count is waiting.
            if (NetManage.TempMagicBottomNum != 255)
            {
                Main.SaveData.MagicBottleNum = NetManage.TempMagicBottomNum;
                NetManage.TempMagicBottomNum = 255;
            }

            StruggleRewardData.Clear();

            IsGetStruggleReward = true;
        }

        if (RefreshGold == true)
            Main.NetManage.SendMsg_001_080();
        else
            Main.UIManager.UIMain.Refresh(true);

    }

    /// <summary>
    /// 叫出PVP戰鬥
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    public void OnClick_Event_PVP(System.Object Sender, System.Object e)
    {
        // Checks the skill panel, troop count and food against the number shown on the PVP button,
        // then flags the request for the next Update.
        if (Main.UIManager.UIMessageBox != null && Main.UIManager.UIMessageBox.Pnl_SkillSetting != null)
        {
            if (Main.UIManager.UIMessageBox.Pnl_SkillSetting.gameObject.activeInHierarchy)
            {
                return;
            }
        }

        if (Main.SaveData.TroopS.Quant.TotalQuant <= 5)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "請生產訓練更多部隊", Main.MainSceneManager.ShowTroop);
            return;
        }

        // The cost is parsed from the label text; Convert.ToInt32 throws if the label is not an
        // integer.
        if (Main.SaveData.Food < Convert.ToInt32(Lbl_food_PVP.text))
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "所需糧食不足", null);
            return;
        }
        // No request is sent here; Update sends it on its next run.
        OpenSecondTimeMsg(SecTimeMsgKind.PVP);
    }

    /// <summary>
    /// Pending request marker read and cleared by Update.
    /// </summary>
    private SecTimeMsgKind SecTimeMark = SecTimeMsgKind.None;

    /// <summary>
    /// Sets the marker only for PVP and PVP_EVENT; None leaves it unchanged.
    /// </summary>
    private void OpenSecondTimeMsg(SecTimeMsgKind aValue)
    {
        switch (aValue)
        {
            case SecTimeMsgKind.PVP:
                this.SecTimeMark = SecTimeMsgKind.PVP;
                break;
            case SecTimeMsgKind.PVP_EVENT:

                this.SecTimeMark = SecTimeMsgKind.PVP_EVENT;
                break;
        }
    }

    #region OnClick Scroll
    /// <summary>
    /// Time until which the speech bubble stays opaque; Update starts fading it once Time.time
    /// passes this value.
    /// </summary>
    private float talkTime = Time.time;
    /// <summary>
    /// Toggles the boss speech bubble. A click on Boss_Block opens the store popup instead. A
    /// visible bubble is hidden at once, and a new random line appears only while no animation is
    /// running.
    /// </summary>
    public void OnClick_Event_PVPScroll(System.Object Sender, System.Object e)
    {
        if (_Talk.Pnl_Root == null) return;
        if (_Talk.Text == null) return;
        // A handled boss click ends the method here.
        if (CheckShowBossFudai(Sender)) return;

        // Any visible alpha, even during the fade, makes a click hide the bubble.
        if (_Talk.Pnl_Root.alpha > 0f)
        {
            _Talk.Pnl_Root.alpha = 0f;
            return;
        }

        // No new talk while a conquest run is animating.
        if (_statusNow != Status.None) return;
        _Talk.Pnl_Root.alpha = 1f;

        _Talk.Text.text = GetRandTalk();

        if (!_TalkEffect)
            _TalkEffect = _Talk.Text.cachedGameObject.AddComponent<TypewriterEffect>();

        talkTime = Time.time + TALK_SHOW_TIME;
    }
    #endregion
    /// <summary>
    /// 叫出Retry戰鬥
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    public void OnClick_Event_ReTry(System.Object Sender, System.Object e)
    {
        // Same guards as the PVP button, then starts a retry against the saved target. ReTryID 0
        // means there is no target.
        if (Main.UIManager.UIMessageBox != null && Main.UIManager.UIMessageBox.Pnl_SkillSetting != null)
        {
            if (Main.UIManager.UIMessageBox.Pnl_SkillSetting.gameObject.activeInHierarchy)
            {
                return;
            }
        }

        if (Main.SaveData.TroopS.Quant.TotalQuant <= 5)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "請生產訓練更多部隊", Main.MainSceneManager.ShowTroop);
            return;
        }

        int TempID = Main.SaveData.ReTryID;
        // Guards against a zero target even though Open already disables the button's collider in
        // that case.
        if (TempID == 0) return;

        StartRetry(TempID);
    }

    /// <summary>
    /// Checks food against the retry label and the retry cooldown, then sends the retry request and
    /// clears the shield time.
    /// </summary>
    private void StartRetry(int ReTryID)
    {
        if (Main.SaveData.Food < Convert.ToInt32(Lbl_food_Retry.text))
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "所需糧食不足", null);
            return;
        }

        // A positive gap between server time and RetryColdDown blocks the retry with the shield
        // message.
        if (GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, RetryColdDown) > 0)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, CONSTSTRING.UI_MAILBOX_TARGET_SHIELD, null);
            return;
        }


        Main.NetManage.SendMsg_003_007(ReTryID);
        // Shield time is cleared as soon as the request is sent.
        Main.SaveData.ShieldTime = DateTime.MinValue;
    }

    /// <summary>
    /// Converts between DateTime and the double kept in _RetryColdDown, using the engine's date
    /// helpers in both directions.
    /// </summary>
    public DateTime RetryColdDown { get { return LanmeLor.Memory.EngineTools.DelphiToCSharpTime(this._RetryColdDown); } set { this._RetryColdDown = LanmeLor.Memory.EngineTools.CSharpToDelphiTime(value); } }
    #endregion
    #endregion

    #region Method



    /// <summary>
    /// Linear search by Tag; returns null when no button has the ID.
    /// </summary>
    public GameObject GetMissionObj(int ID)
    {
        for (int i = 0; i < MissionList.Count; i++)
        {
            if (MissionList[i].Delegate.Tag == ID)
            {
                return MissionList[i].Obj;
            }
        }

        return null;
    }



    /// <summary>
    /// Vertical drag fraction that brings the map's home point into view. It is not clamped.
    /// Example: background height 3000, clip 800, softness 20 gives totalY 2160; with currY 0, home
    /// y 500 and a fort y-scale of 60 (plus 150), |0 - 500 + 150| = 350, so (2160 - 350) / 2160 ≈
    /// 0.84.
    /// </summary>
    private float CalPVPMapDragAmountY(byte ID)
    {
        float totalY;
        // Scrollable height is the background height minus the visible clip height and softness on
        // both edges.
        totalY = SSprite_Scroll_PVPMap.cachedTransform.localScale.y - Pnl_PVPMap.clipRange.w - Pnl_PVPMap.clipSoftness.y * 2f;

        float currY = SSprite_Scroll_PVPMap.cachedTransform.localPosition.y;
        float neutral_Y = Main.TableManager.GetPVPMapData(ID).point[0].Y;
        // Extra 2.5 fort heights so the point does not sit right at the edge.
        float plus_Y = Sprite_Fort.cachedTransform.localScale.y * (2.5f);


        return (float)(totalY - Mathf.Abs(currY - neutral_Y + plus_Y)) / totalY;

    }

    /// <summary>
    /// Drag fraction for a mission button, clamped to 0 to 1. The clip values come from Pnl_PVPMap.
    /// Example: height 4024, clip 800, softness 20 gives 3184; background y 0 plus 50 and PosY 1000
    /// give |50 - 1000| / 3184 ≈ 0.30, so the result is 0.70.
    /// </summary>
    private float CalMissionMapDragAmountY(byte ID)
    {
        float totalY;
        totalY = SSprite_Scroll.cachedTransform.localScale.y - Pnl_PVPMap.clipRange.w - Pnl_PVPMap.clipSoftness.y * 2f;
        float currY = SSprite_Scroll.cachedTransform.localPosition.y + 50f;
        float neutral_Y = Main.TableManager.GetMissionData(ID).PosY;

        // The distance from the background anchor is turned into a fraction of the scrollable
        // height.
        float x = Mathf.Abs(currY - neutral_Y) / totalY;

        return Mathf.Clamp01(1f - x);
    }

    #region OnClick_Event_ChangeMap

    /// <summary>
    /// 更換地圖
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    public void OnClick_Event_ChangeMap(System.Object Sender, System.Object e)
    {
        // A null sender marks a call from code: no click sound and no automatic talk.
        if (Sender != null)
            Main.SoundManager.PlaySound(7);

        // Swaps the roots and caption, sets the drag position for the new map, and updates the
        // HUD. Leaving the area map also cleans up the conquest state.
        if (mapType == MapType.Mission)
        {
            mapType = MapType.Area;
            Lbl_ChangeMap.text = "任務";

            Root_Mission.localPosition = new Vector3(3000f, 0f);
            Root_PVPMap.localPosition = new Vector3(0f, 0f);

            // The drag component is enabled only around SetDragAmount and left disabled
            // afterwards.
            Pnl_PVPMap_Drag.enabled = true;
            Pnl_PVPMap_Drag.SetDragAmount(0f, CalPVPMapDragAmountY(_StruggleData.ID));
            Pnl_PVPMap_Drag.enabled = false;

            // Switching by click after the last bubble has expired shows a fresh line
            // automatically.
            if (Time.time > talkTime && Sender != null)
                OnClick_Event_PVPScroll(SSprite_Scroll_PVPMap, null);
        }
        else if (mapType == MapType.Area)
        {
            mapType = MapType.Mission;
            Lbl_ChangeMap.text = "戰場";

            // Leaving the area map cancels any running animation and syncs the snapshot first.
            CheckStrugglePlayAndClean();

            Root_Mission.localPosition = new Vector3(0f, 0f);
            Root_PVPMap.localPosition = new Vector3(3000f, 0f);

            // Scroll target on return: the merged item's mission if there is one, otherwise
            // lastWinId.
            if (Main.UIManager.UIMerge != null && Main.UIManager.UIMerge.MergeItem_MissionID != 0)
            {
                Pnl_Mission_Drag.SetDragAmount(1f, CalMissionMapDragAmountY((byte)Main.UIManager.UIMerge.MergeItem_MissionID));
            }
            else
            {
                Pnl_Mission_Drag.SetDragAmount(1f, CalMissionMapDragAmountY(lastWinId));
            }

            RefreshGoGoMissionLight(lastWinId);

        }

        ChangeStar_and_Score();
    }

    #endregion

    #region CheckStruggle
    /// <summary>
    /// Decides which animation to play by comparing save data with the snapshot. Forcing mapType to
    /// Mission and then toggling always lands on the area map before the run starts.
    /// </summary>
    public void CheckStruggle()
    {
        // A higher map level means the boss was beaten, so an attack run starts from the
        // snapshot's stage.
        if (Main.SaveData.Struggle.MapLevel > _StruggleData.MapLevel)
        {
            mapType = MapType.Mission;
            OnClick_Event_ChangeMap(null, null);

            _statusNow = Status.InitAtk;
        }
        else if (Main.SaveData.Struggle.MapLevel < _StruggleData.MapLevel)
        {
            Debug.LogWarning("PVP爭奪戰大關卡倒退，可能Server送錯資料");
        }
        else
        {
            // Same map level with a higher current stage means forts were taken, so an attack run
            // plays.
            if (Main.SaveData.Struggle.NowMapStage > _StruggleData.NowMapStage)
            {
                mapType = MapType.Mission;

                // The middle forts, not the first or last, are recoloured from the snapshot before
                // the run.
                if (_StruggleData.OldMapStage != _StruggleData.NowMapStage)
                {
                    for (int i = 1; i < PVPMapFortList.Count - 1; i++)
                    {
                        if (i <= _StruggleData.NowMapStage)
                            PVPMapFortList[i].color = Main.SceneManager.ColorBlue;
                        else
                            PVPMapFortList[i].color = Main.SceneManager.ColorRed;
                    }
                }

                OnClick_Event_ChangeMap(null, null);

                _statusNow = Status.InitAtk;
            }
            else if (Main.SaveData.Struggle.NowMapStage < _StruggleData.NowMapStage)
            {
                Debug.LogWarning("PVP爭奪戰小關卡倒退，在線上時不可能被玩家打，可能Server送錯資料");
            }
            else
            {
                // Current stage below the recorded stage means ground was lost; the defence plays
                // only if the stage file shows it has not been played yet.
                if (Main.SaveData.Struggle.NowMapStage < Main.SaveData.Struggle.OldMapStage)
                {
                    // 使用UI判斷而不是Server是因為怕中途Server宕機或者當機，然後很尷尬的畫面就會一直播動畫且進度條會停住
                    if (CheckStruggleDefCanPlay())
                    {
                        mapType = MapType.Mission;

                        OnClick_Event_ChangeMap(null, null);
                        // The snapshot's OldMapStage is raised by one before the run. StruggleInit
                        // starts the defender there and moves it one fort lower each run.
                        _StruggleData.OldMapStage++;
                        _statusNow = Status.InitDef;
                    }
                }
                else if (Main.SaveData.Struggle.NowMapStage > Main.SaveData.Struggle.OldMapStage)
                {
                    Debug.LogWarning("PVP爭奪戰當前小關 > 紀錄的小關，server沒有即時同步資料");
                }
                else
                {
                    _statusNow = Status.None;
                }
            }
        }
    }
    #endregion

    #region GetNPCID
    /// <summary>
    /// NGUITools.RandomRange includes both ends, so 1 to 4 each pick one of parameters N1 to N4
    /// with equal chance; the default case is never taken.
    /// </summary>
    private byte GetPVPMapNpcId()
    {
        int r = NGUITools.RandomRange(1, 4);

        switch (r)
        {
            case 1: return (byte)Main.TableManager.GetParm(WEIRD_NUMBER._17_Invade_Style_Set).N1;
            case 2: return (byte)Main.TableManager.GetParm(WEIRD_NUMBER._17_Invade_Style_Set).N2;
            case 3: return (byte)Main.TableManager.GetParm(WEIRD_NUMBER._17_Invade_Style_Set).N3;
            case 4: return (byte)Main.TableManager.GetParm(WEIRD_NUMBER._17_Invade_Style_Set).N4;
            default: return (byte)Main.TableManager.GetParm(WEIRD_NUMBER._17_Invade_Style_Set).N1;
        }
    }
    #endregion

    #region Clean When MissionDetail Open & Close
    /// <summary>
    /// Returns false when pvpcheck.dat holds exactly the current NowMapStage and OldMapStage,
    /// meaning that defence was already shown. A missing file or different values return true.
    /// </summary>
    private bool CheckStruggleDefCanPlay()
    {
        byte UTmp, DTmp;
        UTmp = Main.SaveData.Struggle.NowMapStage;
        DTmp = Main.SaveData.Struggle.OldMapStage;

        var ReadBuffer = new LanmeLor.Memory.ByteArrayBuffer();
        string path = GlobalFunction.GetpersistentDataPath();
        string filename = Path.Combine(path, "pvpcheck.dat");

        // The file holds two bytes in the order written by SaveStageFile: NowMapStage, then
        // OldMapStage.
        if (File.Exists(filename))
        {
            ReadBuffer.WriteByteS(File.ReadAllBytes(filename));
            UTmp = ReadBuffer.ReadByte();
            DTmp = ReadBuffer.ReadByte();
            // The read values replace the initial ones and are compared with the live save data.
            if (UTmp == Main.SaveData.Struggle.NowMapStage && DTmp == Main.SaveData.Struggle.OldMapStage)
            {
                return false;
            }
            else return true;
        }
        return true;
    }

    /// <summary>
    /// Records the progress that has now been shown, in the order CheckStruggleDefCanPlay reads it
    /// back.
    /// </summary>
    private void SaveStageFile()
    {
        var SaveBuffer = new LanmeLor.Memory.ByteArrayBuffer();
        SaveBuffer.WriteByte(Main.SaveData.Struggle.NowMapStage);
        SaveBuffer.WriteByte(Main.SaveData.Struggle.OldMapStage);


        string path = GlobalFunction.GetpersistentDataPath();
        string filename = Path.Combine(path, "pvpcheck.dat");
        File.WriteAllBytes(filename, SaveBuffer.ReadAllData());
    }

    /// <summary>
    /// Ends any running animation: removes the moving unit and temporary chest, removes the limited
    /// chest if it is no longer valid, clears reward and end-battle data, and resets the map
    /// rotation. It then syncs the snapshot with save data, rebuilding forts on a level change or
    /// recolouring them on a stage change.
    /// </summary>
    private void CheckStrugglePlayAndClean()
    {
        if (RCObject != null)
            RCObject.Destroy();

        RCObject = null;
        if (treasureMap != null)
        {
            UnityEngine.Object.Destroy(treasureMap.gameObject);
        }
        // The parameterless overload removes the marker only when the chest is no longer valid;
        // the line after it recreates the marker if needed.
        DeleteLimitTreasure();
        if (Limit_Treasure == null)
            StruggleLimitTreasureMap();

        treasureMap = null;
        _StruggleReward.Clear();
        Clear_Check_Food_and_Stone_Data();
        // Undoes any rotation left over from an interrupted map flip.
        if (SSprite_Scroll_PVPMap.cachedTransform.localRotation != Quaternion.Euler(0f, 0f, 0f))
        {
            SSprite_Scroll_PVPMap.cachedTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
        int i;
        // Level change: saves the stage file, takes a new snapshot, shows the level flag and the
        // buttons gated by check 312, scrolls to the new map, and rebuilds the forts quietly.
        if (Main.SaveData.Struggle.MapLevel > _StruggleData.MapLevel)
        {
            // UI重制
            SaveStageFile();

            _StruggleData = Main.SaveData.Struggle.Clone();
            Lbl_Level.cachedGameObject.SetActive(true);
            Sprite_Level.cachedGameObject.SetActive(true);

            if (Main.BeginerManager.BeginerCheck(312)) //關閉小隊數量，還有技能
            {
                TroopCoin_Button_Delegate.gameObject.SetActive(false);
                Btn_SkillLaunch_Delegate.gameObject.SetActive(false);
            }
            else
            {
                TroopCoin_Button_Delegate.gameObject.SetActive(true);
                Btn_SkillLaunch_Delegate.gameObject.SetActive(true);
            }

            Pnl_PVPMap_Drag.enabled = true;
            Pnl_PVPMap_Drag.SetDragAmount(0f, CalPVPMapDragAmountY(_StruggleData.ID));
            Pnl_PVPMap_Drag.enabled = false;

            Pnl_PVPMap.clipRange = new Vector4(10f - 0.001f, Pnl_PVPMap.clipRange.y, Pnl_PVPMap.clipRange.z, Pnl_PVPMap.clipRange.w);

            CreatePVPMapFort(true);
        }
        else if (_StruggleData.NowMapStage != Main.SaveData.Struggle.NowMapStage
            || _StruggleData.OldMapStage != Main.SaveData.Struggle.OldMapStage)
        {
            // UI重制
            SaveStageFile();
            _StruggleData = Main.SaveData.Struggle.Clone();
            // Starts at 1 so the home fort keeps its colour. The last entry gets DragonColor, and
            // the others are blue up to NowMapStage and red beyond.
            for (i = 1; i < PVPMapFortList.Count; i++)
            {
                if (i == 0)
                    PVPMapFortList[i].color = Main.SceneManager.ColorBlue;
                else if (i == PVPMapFortList.Count - 1)
                    PVPMapFortList[i].color = DragonColor;
                else if (i <= _StruggleData.NowMapStage)
                    PVPMapFortList[i].color = Main.SceneManager.ColorBlue;
                else
                    PVPMapFortList[i].color = Main.SceneManager.ColorRed;
            }
        }

        // Scheduled sounds are cancelled and the state returns to idle.
        _frameBossSound = 0;
        _frameMapLevelSound = 0;
        _frameAtkSound = 0;
        _statusNow = Status.None;
    }
    #endregion

    #region Update

    /// <summary>
    /// Fades the speech bubble after talkTime, then sends any pending PVP request and clears the
    /// marker, so each click sends at most one request.
    /// </summary>
    public void Update()
    {
        if (_Talk.Pnl_Root != null)
        {
            // Alpha drops by Time.deltaTime per frame, so a full fade takes about one second.
            if (Time.time > talkTime && _Talk.Pnl_Root.alpha > 0)
            {
                _Talk.Pnl_Root.alpha = Mathf.Clamp01(_Talk.Pnl_Root.alpha - Time.deltaTime);
            }
        }


        // PVP asks the server for a target; PVP_EVENT sends lastWinId. Both finish the quick-equip
        // guide step and clear the shield time.
        switch (SecTimeMark)
        {
            case SecTimeMsgKind.PVP:
                if (Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.SHOW_QUICK_EQUIP_FOR_GUIDE_CODE))
                    Main.BeginerManager.BeginerFinish(BeginnerGuide_GUIDE_FIELD.SHOW_QUICK_EQUIP_FOR_GUIDE_CODE);

                // 取得殖民星ID資料
                Main.NetManage.SendMsg_003_002();
                Main.SaveData.ShieldTime = DateTime.MinValue;
                break;
            case SecTimeMsgKind.PVP_EVENT:
                if (Main.BeginerManager.BeginerCheck(BeginnerGuide_GUIDE_FIELD.SHOW_QUICK_EQUIP_FOR_GUIDE_CODE))
                    Main.BeginerManager.BeginerFinish(BeginnerGuide_GUIDE_FIELD.SHOW_QUICK_EQUIP_FOR_GUIDE_CODE);

                // 取得殖民星ID資料
                Main.NetManage.SendMsg_003_016(lastWinId);
                Main.SaveData.ShieldTime = DateTime.MinValue;
                break;
        }

        // Cleared every frame whether or not anything was sent.
        SecTimeMark = SecTimeMsgKind.None;
    }

    #endregion

    #region Check When Exit MissionDetail
    /// <summary>
    /// Checks whether food or stone is full after a battle and, if so, shows a skip/upgrade
    /// message. Return codes: 1 for missions 1 to 3, 2 for a PVP win without PlayNow, 3 for other
    /// battle kinds, 4 and 10 when an upgrade is already running, 5 for too little ichor, 6, 7 or 8
    /// for the message shown, and 0 when nothing is full.
    /// </summary>
    public byte CheckFood_or_Stone_ISFull(System.Action ContinueDelegate, bool ExitMissionDetail = false, bool PlayNow = false)
    {
        
        // Codes 1 to 3 return before end-battle data is cleared. A PVP loss, or a win with PlayNow
        // true, goes on to the checks.
        if (EndBattleKind == FightDataManage.Kind.Mission)
        {
            if (EndBattleMissionID <= 3) return 1;
        }
        else if (EndBattleKind == FightDataManage.Kind.PVP && EndBattleIsWin)
        {
            if (!PlayNow)
            {
                return 2;
            }
        }
        else if (EndBattleKind != FightDataManage.Kind.PVP && EndBattleKind != FightDataManage.Kind.Mission)
        {
            return 3;
        }


        // From here on, the end-battle data is reset before the checks.
        Clear_Check_Food_and_Stone_Data();

        // Dragon level allowed at the current castle level, and ichor needed for the next dragon
        // level.
        int CanLVUP_DrogenLV = GlobalFunction.GetLvUpDragonLV(101, Main.SaveData.CastleLv);
        int DragonKrystal = GlobalFunction.GetLvUpCrystal(103, Main.SaveData.DrogenLv);
        int DragonUnitID = 0, CastleUnitID = 0;
        bool isfind = false;
        bool iscastlelvup = false;

        // Upgrade action, a no-op until one of the branches below assigns it.
        Action NewThing = (() => { return; });

        string bossnow = "000";


        int idx;
        // Takes the first defender whose data ID is 103; isfind is true when an upgrade record
        // exists for its serial.
        foreach (BattleUnit bu in Main.SceneManager.DefancerList.Values)
        {
            var data = bu.Data;
            if (data.ID == 103)
            {
                DragonUnitID = bu.UnitID;
                idx = -1;
                var buOBJ = Main.SceneManager.GetBattleUnit(DragonUnitID) as BuildEditUnit;
                if (buOBJ != null) idx = Main.SaveData.Find_BuildLvUpInfoS(buOBJ.serial);

                if (idx >= 0)
                {
                    isfind = true;
                }
                break;
            }
        }
        int bool_tmp;
        // Same search for data ID 101, which sets iscastlelvup.
        foreach (BattleUnit bu in Main.SceneManager.DefancerList.Values)
        {
            var data = bu.Data;
            if (data.ID == 101)
            {
                CastleUnitID = bu.UnitID;
                bool_tmp = -1;
                var buOBJ = Main.SceneManager.GetBattleUnit(CastleUnitID) as BuildEditUnit;
                if (buOBJ != null) bool_tmp = Main.SaveData.Find_BuildLvUpInfoS(buOBJ.serial);

                if (bool_tmp >= 0)
                {
                    iscastlelvup = true;
                }
                break;
            }
        }

        // Both upgrades running returns 4 with no message.
        if (iscastlelvup)
        {
            if (isfind)
            {
                return 4;
            }
        }
        // Dragon below its allowed level, or the castle upgrading, leads to the dragon path;
        // otherwise the upgrade action targets the castle unit.
        if (Main.SaveData.DrogenLv < CanLVUP_DrogenLV || iscastlelvup)
        {
            if (isfind)
            {
                return 10;
            }
            else if (Main.SaveData.ItemS.Quant[(byte)CONSTSTRING.GOODS.D_ICHOR] < DragonKrystal)
            {
                return 5;
            }
            else
            {
                bossnow = "P103";
                // Upgrade action: closes the troop screen if it is open, opens level-up details
                // for the dragon unit, and runs the back work when ExitMissionDetail is set.
                NewThing = (() =>
                {
                    if (Main.UIManager.UITroop.gameObject.activeInHierarchy)
                    {
                        Main.UIManager.CloseGameUI((int)UI_NUM.UI_TROOP);
                    }
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_LVUP_DETAIL);
                    Main.UIManager.UILvupDetail.SetBuildLvUp(DragonUnitID);

                    if (ExitMissionDetail)
                    {
                        DoEventBackWork();
                    }
                });
            }

        }
        else
        {
            bossnow = "P101";
            NewThing = (() =>
            {
                if (Main.UIManager.UITroop.gameObject.activeInHierarchy)
                {
                    Main.UIManager.CloseGameUI((int)UI_NUM.UI_TROOP);
                }
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_LVUP_DETAIL);
                Main.UIManager.UILvupDetail.SetBuildLvUp(CastleUnitID);

                if (ExitMissionDetail)
                {
                    DoEventBackWork();
                }
            });
        }

        // Message checks run in order: both full, then food only, then stone only.
        // ContinueDelegate is the skip action and NewThing the upgrade action.
        if (Main.SaveData.Food >= Main.SaveData.MaxFood && Main.SaveData.Stone >= Main.SaveData.MaxStone)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, "你的糧食和金礦已滿無法在戰鬥中繼續取得,請升級主堡", "跳過", "升級", ContinueDelegate, NewThing, bossnow, true);
            return 6;
        }
        else if (Main.SaveData.Food >= Main.SaveData.MaxFood)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, "你的糧食已滿無法在戰鬥中繼續取得\n請升級", "跳過", "升級", ContinueDelegate, NewThing, bossnow, true);
            return 7;
        }
        else if (Main.SaveData.Stone >= Main.SaveData.MaxStone)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, "你的金礦已滿無法在戰鬥中繼續取得\n請升級", "跳過", "升級", ContinueDelegate, NewThing, bossnow, true);
            return 8;
        }

        return 0;
    }

    //如果進入戰役，就把EndBattleKind初始化
    public void Clear_Check_Food_and_Stone_Data()
    {
        // Resets to Mission, mission 0 and not won. CheckFood_or_Stone_ISFull reads these values
        // as the result of the last battle.
        EndBattleKind = FightDataManage.Kind.Mission;
        EndBattleMissionID = 0;
        EndBattleIsWin = false;
    }
    #endregion

    #region Check Show Pop When OnClick Boss

    /// <summary>
    /// Runs only in the idle state and only for Boss_Block. It picks the map item that covers the
    /// current map level, opens the store popup for that item's dragon, and returns true so no talk
    /// is shown.
    /// </summary>
    private bool CheckShowBossFudai(object Sender)
    {
        if (_statusNow != Status.None) return false;

        if (Sender == null) return false;
        if (Sender != (object)Boss_Block) return false;

        // Starts from parameter N3. If the level is below that item's mapFirst, it takes the first
        // index from 1 whose mapLast reaches the level. Example: N3 5, level 12, and mapLast
        // values 10 and 20 for items 1 and 2 give index 2.
        int mapnowindex = Main.TableManager.GetParm(WEIRD_NUMBER._14_BOSS_ID_List).N3;
        if (_StruggleData.MapLevel < Main.TableManager.GetPVPMapItemData(GlobalFunction.Int_To_Byte(mapnowindex)).mapFirst)
        {
            for (int i = 1; i < mapnowindex; i++)
            {
                if (_StruggleData.MapLevel <= Main.TableManager.GetPVPMapItemData(GlobalFunction.Int_To_Byte(i)).mapLast)
                {
                    mapnowindex = i;
                    break;
                }
            }

        }

        PVPMapItemData pvpdata = Main.TableManager.GetPVPMapItemData(GlobalFunction.Int_To_Byte(mapnowindex));

        // Opens and immediately closes the store so that its UI object exists before the product
        // is set.
        if (Main.UIManager.UIOnlineStore == null)
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_ONLINESTORE, true);
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_ONLINESTORE);
        }

        // The popup reads the selected product, so it is set before the popup opens.
        Main.UIManager.UIOnlineStore.CurSelectProduct.ItemID = pvpdata.dragonID;
        Main.UIManager.ShowGameUI(CONST_UINAME.TowerPopup, false);

        return true;
    }
    #endregion
    #endregion
    #endregion

    #region Fixed Frame Per Second Update

    #region Limit Struggle Treasure Map

    #region Init
    /// <summary>
    /// Creates the marker only when a valid chest exists and the area map is showing.
    /// </summary>
    public void StruggleLimitTreasureMap()
    {
        if (StruggleLimitTreasureMapCheck() && mapType == MapType.Area)
        {
            Create_LimitTreasure();
        }
    }

    /// <summary>
    /// 寶箱動畫播完時呼叫初始化
    /// </summary>
    private void Create_LimitTreasure()
    {
        // Builds the marker and its path dots only once. Each call then reparents and relayers it
        // under the PVP panel, sets the countdown and art, places it on the chest's fort, enlarges
        // that fort, and pops the marker in from 1% to 75%.
        if (Limit_Treasure == null)
        {
            Limit_Treasure = new LimitTreasureMap();
            CreatAreaPoint(ref Limit_Treasure.AreaPointParent);
        }

        Limit_Treasure.TreasureObject.transform.parent = Pnl_PVPMap.gameObject.transform;
        Limit_Treasure.changelayer(Pnl_PVPMap.gameObject.layer);

        Limit_Treasure.TreasureObject.transform.localScale = Vector3.one;
        Limit_Treasure.Limit_treasureMap_Time_Label.text = GlobalFunction.DateTimeToTimeGapString2(GlobalFunction.ServerDateTime, Main.SaveData.LimitChest.ChestEndTime);
        Limit_Treasure.Limit_treasureMap_Here_Label.text = "攻佔這裡可領取";

        // Chest type 1 and type 3 each have their own art; every other type uses a third.
        if (Main.SaveData.LimitChest.ChestType == 1)
            GlobalFunction.SetupSprite(Limit_Treasure.Limit_treasureMap, 224, GlobalFunction.GetUnitPicName);
        else if (Main.SaveData.LimitChest.ChestType == 3)
            GlobalFunction.SetupSprite(Limit_Treasure.Limit_treasureMap, 15, GlobalFunction.GetUnitPicName);
        else
            GlobalFunction.SetupSprite(Limit_Treasure.Limit_treasureMap, 223, GlobalFunction.GetUnitPicName);

        Limit_Treasure.Limit_treasureMap.MakePixelPerfect();
        // ChestMapStage indexes PVPMapFortList, so it must be below the list's Count.
        Limit_Treasure.TreasureObject.transform.localPosition = new Vector3(PVPMapFortList[(int)Main.SaveData.LimitChest.ChestMapStage].cachedTransform.localPosition.x,
            PVPMapFortList[(int)Main.SaveData.LimitChest.ChestMapStage].cachedTransform.localPosition.y, -5f);
        Limit_Treasure.Limit_treasureMap.cachedTransform.localScale = new Vector3(Fort0Scale, Fort0Scale, 1f);
        PVPMapFortList[(int)Main.SaveData.LimitChest.ChestMapStage].cachedTransform.localScale = new Vector3(LimitFort0Scale, LimitFort0Scale, PVPMapFortList[(int)Main.SaveData.LimitChest.ChestMapStage].cachedTransform.localScale.z);
        // Remembered so the fort's scale can be restored after save data resets ChestMapStage to
        // 0.
        delChestMapStage = Main.SaveData.LimitChest.ChestMapStage;

        // Tween ends keep z at 1 so only x and y scale.
        Vector3 va1, va2;

        va1 = Limit_Treasure.TreasureObject.transform.localScale * 0.01f;
        va1.z = 1f;

        va2 = Limit_Treasure.TreasureObject.transform.localScale * 0.75f;
        va2.z = 1f;

        GlobalFunction.SetTweenScale(Limit_Treasure.TreasureObject, UITweener.Style.Once, UITweener.Method.EaseOut, 1f, va1, va2);
    }

    /// <summary>
    /// One time-limited chest marker: a copy of the template panel with its labels and sprites
    /// bound by name, plus an empty parent for its path dots.
    /// </summary>
    private class LimitTreasureMap
    {
        public GameObject TreasureObject;
        public GameObject AreaPointParent;

        public UISprite Limit_treasureMap;

        public UILabel Limit_treasureMap_Time_Label;

        public UILabel Limit_treasureMap_Here_Label;

        public UISprite Limit_treasureMap_Time_BackGround;

        public UISprite Limit_treasureMap_Time_BGArrow;

        public bool Already_Scale_To_Delete = false;
        public LimitTreasureMap()
        {

            // Copies the template through the global UIMissionDetail reference, then activates the
            // copy before binding.
            TreasureObject = UnityEngine.Object.Instantiate(Main.UIManager.UIMissionDetail.Pnl_TreasureObject.gameObject) as GameObject;

            AreaPointParent = new GameObject("AreaPointParent");

            TreasureObject.SetActive(true);
            MonoBehaviour[] objlist = TreasureObject.GetComponentsInChildren<MonoBehaviour>(true);

            // Binds children by GameObject name, including inactive ones; names without a case are
            // ignored.
            for (int index = 0; index < objlist.Length; ++index)
            {
                switch (objlist[index].gameObject.name)
                {
                    case "Limit_treasureMap": Limit_treasureMap = objlist[index] as UISprite; continue;
                    case "Limit_treasureMap_Time_Label": Limit_treasureMap_Time_Label = objlist[index] as UILabel; continue;
                    case "Limit_treasureMap_Here_Label": Limit_treasureMap_Here_Label = objlist[index] as UILabel; continue;
                    case "Limit_treasureMap_Time_BackGround": Limit_treasureMap_Time_BackGround = objlist[index] as UISprite; continue;
                    case "Limit_treasureMap_Time_BGArrow": Limit_treasureMap_Time_BGArrow = objlist[index] as UISprite; continue;
                }
            }
        }

        /// <summary>
        /// 換層(要換整個才會顯示在UIPanel上)
        /// </summary>
        public void changelayer(int Layer)
        {
            this.TreasureObject.layer = Layer;
            this.AreaPointParent.layer = Layer;
        }

        /// <summary>
        /// Rewrites the countdown from server time to ChestEndTime; FixedUpdate calls it about once
        /// per second.
        /// </summary>
        public void RefreshTime()
        {
            Limit_treasureMap_Time_Label.text = GlobalFunction.DateTimeToTimeGapString2(GlobalFunction.ServerDateTime, Main.SaveData.LimitChest.ChestEndTime);
        }
    }
    #endregion

    #region Update

    /// <summary>
    /// Creates the moving unit with a random NPC type. An attack starts blue on NowMapStage and
    /// heads for the next fort; a defence starts red on OldMapStage and heads for the one before.
    /// Any other state logs a warning and returns to idle.
    /// </summary>
    private void StruggleInit(Status stat)
    {
        if (stat != Status.InitAtk && stat != Status.InitDef)
        {
            UnityEngine.Debug.LogWarning("Parm stat in StruggleInit() is not Atk and Def");
            _statusNow = Status.None;
            return;
        }
        _initStatus = stat;
        RCObject = new RenderContral(Pnl_PVPMap.gameObject);

        NPCID = GetPVPMapNpcId();
        RCObject.Init(NPCID, (byte)0);

        // The unit sits 10 units in front of the fort in z.
        if (_initStatus == Status.InitAtk)
        {
            RCObject.color = Main.SceneManager.ColorBlue;
            RCObject.LocalPosition = new Vector3(PVPMapFortList[(int)_StruggleData.NowMapStage].cachedTransform.localPosition.x,
                PVPMapFortList[(int)_StruggleData.NowMapStage].cachedTransform.localPosition.y, PVPMapFortList[(int)_StruggleData.NowMapStage].cachedTransform.localPosition.z - 10f);
            nextStage = _StruggleData.NowMapStage + 1;
        }
        else if (_initStatus == Status.InitDef)
        {
            RCObject.color = Main.SceneManager.ColorRed;
            RCObject.LocalPosition = new Vector3(PVPMapFortList[(int)_StruggleData.OldMapStage].cachedTransform.localPosition.x,
                PVPMapFortList[(int)_StruggleData.OldMapStage].cachedTransform.localPosition.y, PVPMapFortList[(int)_StruggleData.NowMapStage].cachedTransform.localPosition.z - 10f);
            nextStage = _StruggleData.OldMapStage - 1;
        }
    }

    /// <summary>
    /// 計算方向向量
    /// </summary>
    /// <param name="initStat"></param>
    private void StruggleShowEffect(Status initStat)
    {
        // Computes the path for the Move state and turns the unit toward it. Any other state logs
        // a warning and returns to idle.
        if (initStat != Status.InitAtk && initStat != Status.InitDef)
        {
            UnityEngine.Debug.LogWarning("Parm initStat in StruggleShowEffect() is not Atk and Def");
            _statusNow = Status.None;
            return;
        }

        // Start fort for the run: NowMapStage for an attack, OldMapStage for a defence.
        int offset = 0;
        if (initStat == Status.InitAtk)
        {
            offset = _StruggleData.NowMapStage;
        }
        else if (initStat == Status.InitDef)
        {
            offset = _StruggleData.OldMapStage;
        }

        // First direction, from the fort centres, used to choose the approach offset.
        _dir = GlobalFunction.GetFortDir(PVPMapFortList[nextStage].cachedTransform.localPosition,
            PVPMapFortList[offset].cachedTransform.localPosition);

        //最後一關是龍
        //0 - 3 採逆時針，0左下
        if (nextStage == (PVPMapFortList.Count - 1))
        {
            // The boss target always uses the fixed boss offset, whatever the direction.
            difX = DIFX_DRAGON;
            difY = DIFY_DRAGON;
        }
        else
        {
            // Each direction maps to a diagonal ±35 offset; an unknown direction uses no offset.
            switch (_dir)
            {
                case 0: difX = -35f; difY = -35f; break;
                case 1: difX = -35f; difY = 35f; break;
                case 2: difX = 35f; difY = -35f; break;
                case 3: difX = 35f; difY = 35f; break;
                default: difX = 0f; difY = 0f; break;
            }
        }

        // One twentieth of the path from the start fort to the offset point. Example: start (0,
        // 0), target (200, 100) and offset (-35, -35) give (165, 65) / 20 = (8.25, 3.25) per tick.
        difVector3 = ((new Vector3(PVPMapFortList[nextStage].cachedTransform.localPosition.x + difX, PVPMapFortList[nextStage].cachedTransform.localPosition.y + difY,
            PVPMapFortList[nextStage].cachedTransform.localPosition.z)) -
            (new Vector3(PVPMapFortList[offset].cachedTransform.localPosition.x,
            PVPMapFortList[offset].cachedTransform.localPosition.y, PVPMapFortList[offset].cachedTransform.localPosition.z))) / 20f;


        // Direction recomputed toward the offset point, so the unit faces where it actually stops.
        Vector3 va = Vector3.zero + new Vector3(difX, difY, 0f);
        _dir = GlobalFunction.GetFortDir(PVPMapFortList[nextStage].cachedTransform.localPosition + va,
            PVPMapFortList[offset].cachedTransform.localPosition);

        // Plays action 2 facing that direction while the unit moves.
        RCObject.SetAction(2, _dir);
    }

    /// <summary>
    /// Plays the explosion on the target fort. Against the boss it hides the boss, soldiers, flag
    /// and treasure and keeps the unit in action 0; against an ordinary fort the unit is removed.
    /// </summary>
    private void StruggleFinishAtk()
    {
        // 噴煙特效
        Vector3 va = Vector3.zero;
        // The boss is the last list entry.
        if (nextStage == PVPMapFortList.Count - 1)
        {
            PVPMapFortList[PVPMapFortList.Count - 1].cachedGameObject.SetActive(false);

            for (int i = 0; i < RCObjectSoldierAry.Length; ++i)
            {
                if (RCObjectSoldierAry[i] == null) continue;
                if (RCObjectSoldierAry[i].UIUnit == null) continue;
                RCObjectSoldierAry[i].UIUnit.cachedGameObject.SetActive(false);
            }

            if (Other_Sprite != null)
                Other_Sprite.cachedGameObject.SetActive(false);

            if (Boss_Treasure != null)
                GlobalFunction.SetActiveCarefully(Boss_Treasure.cachedGameObject, false);

            va = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(dragonLightPos);
            RCObject.SetAction(0);
        }
        else
        {
            // Ordinary forts use their own effect offset.
            va = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(fortLightPos);

            if (RCObject != null)
            {
                RCObject.Destroy();
                RCObject = null;
            }

        }

        // Effect placed at the target fort's world position plus the camera-local offset.
        Main.RenderManager.ShowUILightObject(76, 1, Pnl_PVPMap.gameObject, PVPMapFortList[nextStage].cachedTransform.position + va,
            PVPMapFortList[nextStage].cachedTransform.position + va);

        Main.SoundManager.PlaySound(6);
    }

    /// <summary>
    /// Snaps the unit to the exact end point, so rounding from 20 additions does not build up,
    /// faces the fort, and starts action 1. Against the boss, the boss and soldiers start animating
    /// too.
    /// </summary>
    private void StruggleFinishMove(Status initStat)
    {
        RCObject.LocalPosition = new Vector3(PVPMapFortList[nextStage].cachedTransform.localPosition.x + difX,
            PVPMapFortList[nextStage].cachedTransform.localPosition.y + difY, PVPMapFortList[nextStage].cachedTransform.localPosition.z - 10f);

        byte offset = 0;

        if (initStat == Status.InitAtk)
        {
            offset = _StruggleData.NowMapStage;
        }
        else if (initStat == Status.InitDef)
        {
            offset = _StruggleData.OldMapStage;
        }

        // Facing is computed from the fort centres.
        _dir = GlobalFunction.GetFortDir(PVPMapFortList[nextStage].cachedTransform.localPosition, PVPMapFortList[offset].cachedTransform.localPosition);
        RCObject.SetAction(1, _dir);

        // Soldiers start animating only when the boss is attacked.
        if (nextStage == (PVPMapFortList.Count - 1))
        {
            RCObjectDragon.SetAction(1, 3);

            for (int i = 0; i < RCObjectSoldierAry.Length; ++i)
            {
                if (RCObjectSoldierAry[i] == null) continue;
                RCObjectSoldierAry[i].DontAnimeupdate = false;
                RCObjectSoldierAry[i].SetAction(1, 3);
            }
        }

        // Hit sound scheduled from this tick, so the Atk state plays it on the next tick.
        _frameAtkSound = _FrameCount;
    }

    /// <summary>
    /// Removes the unit, the boss light and the soldier lights, hides every fort and the level
    /// flag, scrolls to the new map's home point, and starts the first half of the flip along with
    /// a two-second fade to the new map colour.
    /// </summary>
    private void StruggleFinishBombDragon()
    {
        RCObject.Destroy();
        RCObject = null;

        if (DragonLight != null)
        {
            DragonLight.Destroy();
            DragonLight = null;
        }

        for (int i = 0; i < SoldierLightAry.Length; ++i)
        {
            if (SoldierLightAry[i] != null)
            {
                SoldierLightAry[i].Destroy();
                SoldierLightAry[i] = null;
            }
        }
        // Every list entry is hidden, including the home fort.
        for (int i = 0; i < PVPMapFortList.Count; i++)
            PVPMapFortList[i].cachedGameObject.SetActive(false);

        Lbl_Level.gameObject.SetActive(false);
        Sprite_Level.gameObject.SetActive(false);

        // The drag component is enabled only around SetDragAmount, as in the other scroll calls.
        Pnl_PVPMap_Drag.enabled = true;
        Pnl_PVPMap_Drag.SetDragAmount(0f, CalPVPMapDragAmountY(Main.SaveData.Struggle.ID));
        Pnl_PVPMap_Drag.enabled = false;

        // First half of the flip: 0 to 180 degrees about y over one second; RotateHalf starts the
        // return half.
        TweenR_Scroll_PVPMap = GlobalFunction.SetTweenRotation(SSprite_Scroll_PVPMap.gameObject, UITweener.Style.Once, UITweener.Method.Linear, 1f, Vector3.zero, new Vector3(0f, 180f, 0f));

        GlobalFunction.SetTweenColor(SSprite_Scroll_PVPMap.gameObject, UITweener.Style.Once, UITweener.Method.Linear, 2.0f, SSprite_Scroll_PVPMap.color,
            Main.TableManager.GetPVPMapData(Main.SaveData.Struggle.ID).color);
    }

    /// <summary>
    /// Resolves one finished run. An attack on an ordinary fort turns it blue and advances the
    /// snapshot; a boss defeat rebuilds the map; a defence turns the fort red and moves the
    /// snapshot back.
    /// </summary>
    private void StruggleFinish(Status initStat)
    {
        if (initStat == Status.InitAtk)
        {
            // Ordinary fort taken.
            if (nextStage != PVPMapFortList.Count - 1)
            {
                PVPMapFortList[nextStage].color = Main.SceneManager.ColorBlue;
                _StruggleData.NowMapStage = (byte)nextStage;
                // Once the snapshot reaches the saved stage, the progress is saved and the run
                // ends with a reward or a resource check. Otherwise InitAtk runs again for the
                // next fort, one fort per run.
                if (_StruggleData.NowMapStage == Main.SaveData.Struggle.NowMapStage)
                {
                    // UI重制
                    SaveStageFile();

                    _StruggleData = Main.SaveData.Struggle.Clone();

                    // With treasures, the chest sequence follows; with an empty array or none, the
                    // screen goes idle and the resource-full check runs.
                    if (_StruggleReward.TreasureS != null)
                    {
                        if (_StruggleReward.TreasureS.Length > 0)
                            ShowTreasureMap();
                        else
                        {
                            _statusNow = Status.None;
                            CheckFood_or_Stone_ISFull(null, true, true);
                        }
                        if (Limit_Treasure == null)
                            StruggleLimitTreasureMap();
                    }
                    else
                    {
                        _statusNow = Status.None;
                        CheckFood_or_Stone_ISFull(null, true, true);
                    }
                }
                else
                {
                    // More forts to take, so another attack run starts on the next tick.
                    _statusNow = Status.InitAtk;
                }
            }
            else
            {
                // 打爆龍
                if (RCObjectDragon != null)
                {
                    RCObjectDragon.Destroy();
                    RCObjectDragon = null;
                }

                for (int i = 0; i < RCObjectSoldierAry.Length; ++i)
                {
                    if (RCObjectSoldierAry[i] != null)
                    {
                        RCObjectSoldierAry[i].Destroy();
                        RCObjectSoldierAry[i] = null;
                    }
                }

                // The boss entry is removed before CreatePVPMapFort clears and rebuilds the list.
                PVPMapFortList.RemoveAt(PVPMapFortList.Count - 1);
                Lbl_Level.cachedGameObject.SetActive(true);
                Sprite_Level.cachedGameObject.SetActive(true);

                if (Main.BeginerManager.BeginerCheck(312)) //關閉小隊數量，還有技能
                {
                    TroopCoin_Button_Delegate.gameObject.SetActive(false);
                    Btn_SkillLaunch_Delegate.gameObject.SetActive(false);
                }
                else
                {
                    TroopCoin_Button_Delegate.gameObject.SetActive(true);
                    Btn_SkillLaunch_Delegate.gameObject.SetActive(true);
                }

                // UI重制
                SaveStageFile();

                _StruggleData = Main.SaveData.Struggle.Clone();
                // false plays the pop-in tweens and schedules the boss and level sounds for the
                // idle state.
                CreatePVPMapFort(false);
                _statusNow = Status.None;
            }
        }
        else if (initStat == Status.InitDef)
        {
            // Lost fort turned red.
            PVPMapFortList[nextStage].color = Main.SceneManager.ColorRed;
            _StruggleData.OldMapStage = (byte)nextStage;
            // Defence runs repeat until OldMapStage is one above NowMapStage. Example: Now 2 and
            // Old 5 take two runs, ending at 4 and then 3.
            if ((_StruggleData.OldMapStage - 1) == _StruggleData.NowMapStage)
            {
                // UI重制
                SaveStageFile();
                _StruggleData = Main.SaveData.Struggle.Clone();
                _statusNow = Status.None;
            }
            else if (_StruggleData.OldMapStage == 1 && _StruggleData.NowMapStage == 0)
            {
                // UI重制
                SaveStageFile();
                _StruggleData = Main.SaveData.Struggle.Clone();
                _statusNow = Status.None;
            }
            else
            {
                _statusNow = Status.InitDef;
            }
        }
    }

    /// <summary>
    /// Adds the ordinary chest sprite on the target fort, using one art for the boss and another
    /// for other forts, and pops it in from 1% of its pixel size.
    /// </summary>
    private void StruggleTreasureMap()
    {
        if (treasureMap != null)
        {
            UnityEngine.Object.Destroy(treasureMap);
        }
        // Added as a child of the PVP panel.
        treasureMap = NGUITools.AddChild<UISprite>(Pnl_PVPMap.gameObject);
        if (nextStage == PVPMapFortList.Count - 1)
            GlobalFunction.SetupSprite(treasureMap, 224, GlobalFunction.GetUnitPicName);
        else
            GlobalFunction.SetupSprite(treasureMap, 223, GlobalFunction.GetUnitPicName);
        treasureMap.MakePixelPerfect();
        // Sits 5 units in front of the fort.
        treasureMap.cachedTransform.localPosition = new Vector3(PVPMapFortList[nextStage].cachedTransform.localPosition.x,
            PVPMapFortList[nextStage].cachedTransform.localPosition.y, -5f);

        GlobalFunction.SetTweenScale(treasureMap.cachedGameObject, UITweener.Style.Once, UITweener.Method.EaseOut, 1f, treasureMap.cachedTransform.localScale * 0.01f,
            treasureMap.cachedTransform.localScale * 1f);
    }
    #endregion

    #endregion

    #region Init Talk

    /// <summary>
    /// Speech bubble parts. Being a struct, the _Talk field is replaced as a whole by
    /// CreateRefreshTalk.
    /// </summary>
    private struct TalkBoss
    {
        public GameObject Root;
        public UIPanel Pnl_Root;
        public UISprite Arrow;

        public UISprite BG;
        public UILabel Text;

        public TalkBoss(GameObject root, UIPanel pnl, UISprite arw, UISprite bg, UILabel text)
        {
            Root = root;
            Pnl_Root = pnl;
            Arrow = arw;

            BG = bg;
            Text = text;
        }

        /// <summary>
        /// Destroys the root and the three widget objects, then clears the references so later null
        /// checks treat the bubble as gone.
        /// </summary>
        public void Destroy()
        {
            UnityEngine.Object.Destroy(Root);
            UnityEngine.Object.Destroy(Arrow.cachedGameObject);
            UnityEngine.Object.Destroy(BG.cachedGameObject);
            UnityEngine.Object.Destroy(Text.cachedGameObject);

            Root = null;
            Pnl_Root = null;
            Arrow = null;

            BG = null;
            Text = null;
        }
    }
    #endregion

    #region ForPvPMap
    /// <summary>
    /// Builds the bubble once under the PVP panel, with its own UIPanel so alpha fades the whole
    /// bubble. Each call moves it to the boss point, 50 units in front, sets full alpha, restyles
    /// it, and shows a new random line.
    /// </summary>
    private void CreateRefreshTalk(GameObject go)
    {
        // The widgets are created only while Root is null.
        if (_Talk.Root == null)
        {
            GameObject Root = new GameObject(String.Format("{0}_Talk", go.name));
            Root.transform.parent = Pnl_PVPMap.transform;
            Root.layer = go.layer;
            Root.transform.localScale = Vector3.one;
            Root.transform.localRotation = Quaternion.identity;
            UIPanel Pnl_Root = Root.AddComponent<UIPanel>();

            UISprite Arrow = GlobalFunction.Add_Sprite(Root);

            UISprite BG = GlobalFunction.Add_Sprite(Root);

            UILabel Text = GlobalFunction.Add_Label(Root, 24);

            _Talk = new TalkBoss(Root, Pnl_Root, BG, Arrow, Text);
        }

        // Placed on the given object's position, 50 units in front in z.
        _Talk.Pnl_Root.cachedTransform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, go.transform.localPosition.z - 50f);
        _Talk.Pnl_Root.alpha = 1f;

        // Sliced background 420×125, pivoted at its top-right corner, offset (63, 3).
        _Talk.BG.type = UISprite.Type.Sliced;
        _Talk.BG.pivot = UIWidget.Pivot.TopRight;
        _Talk.BG.cachedTransform.localScale = new Vector3(420f, 125f, 1f);
        _Talk.BG.cachedTransform.localPosition = new Vector3(63f, 3f, 0f);
        GlobalFunction.SetSprite(_Talk.BG, "BOD_025");

        _Talk.Arrow.type = UISprite.Type.Simple;

        _Talk.Arrow.cachedTransform.localPosition = new Vector3(0f, 14.3f, -1f);
        _Talk.Arrow.cachedTransform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
        GlobalFunction.SetSprite(_Talk.Arrow, "BOD_026");
        _Talk.Arrow.MakePixelPerfect();

        _Talk.Text.pivot = UIWidget.Pivot.Left;
        _Talk.Text.lineWidth = 360 + 20;//視窗380
        _Talk.Text.maxLineCount = 3;
        // Label starts half the map background's width to the left and 55 units down,
        // left-aligned, at most three lines.
        _Talk.Text.cachedTransform.localPosition = new Vector3(SSprite_Scroll_PVPMap.cachedTransform.localScale.x / 2f * -1f, -55f, -5f);

        _Talk.Text.effectStyle = UILabel.Effect.None;
        _Talk.Text.text = GetRandTalk();
        // The typewriter component is added only once.
        if (!_TalkEffect)
            _TalkEffect = _Talk.Text.cachedGameObject.AddComponent<TypewriterEffect>();

        _Talk.Text.color = new Color(50, 50, Fort0Scale, 255) / 255f;

        // Restarts the visible period.
        talkTime = Time.time + TALK_SHOW_TIME;
    }

    /// <summary>
    /// Picks a random line from a block of five mail entries. Up to level 20, each level has its
    /// own block: level 3 uses 3001 + 2 × 5 = 3011 to 3015. Above 20, a random block from 3101–3105
    /// to 3116–3120 is used. RandomRange includes both ends, and TrimEnd removes trailing
    /// whitespace.
    /// </summary>
    private string GetRandTalk()
    {
        string str = string.Empty;

        ushort startIndex = 3001;
        ushort endIndex = 3005;

        int ra = 20;
        // Levels 0 and 1 both use the first block because of Mathf.Max.
        if (Main.SaveData.Struggle.MapLevel <= 20)
        {
            startIndex = 3001;
            endIndex = 3005;
            ra = Mathf.Max(0, Main.SaveData.Struggle.MapLevel - 1); //避免config有問題
        }
        else
        {
            startIndex = 3101;
            endIndex = 3105;
            ra = NGUITools.RandomRange(0, 3);
        }

        // Block offset is five IDs per step.
        startIndex = GlobalFunction.Int_To_Ushort(startIndex + ra * 5);
        endIndex = GlobalFunction.Int_To_Ushort(endIndex + ra * 5);

        // One ID in the block, both ends included.
        str = Main.TableManager.GetMailData(GlobalFunction.Int_To_Ushort(NGUITools.RandomRange(startIndex, endIndex))).message.TrimEnd();

        return str;
    }


    /// <summary>
    /// Valid when the chest has a non-zero stage and type and its end time is not earlier than
    /// server time.
    /// </summary>
    public bool StruggleLimitTreasureMapCheck()
    {
        if (Main.SaveData.LimitChest.ChestMapStage == 0 || Main.SaveData.LimitChest.ChestType == 0) return false;
        if (Main.SaveData.LimitChest.ChestEndTime.CompareTo(GlobalFunction.ServerDateTime) < 0) return false;

        return true;
    }

    /// <summary>
    /// Runs about once per second while a marker exists and is not already shrinking.
    /// </summary>
    private void Check_StruggleLimitTreasureMap()
    {
        if (Limit_Treasure == null) return;
        if (Limit_Treasure.Already_Scale_To_Delete) return;
        // After a limited-chest reward, a stage of 0 means the chest was claimed. The fort's scale
        // is restored and the labels are hidden once, but the marker stays. For any other reward
        // kind, the marker shrinks away once the chest is invalid.
        if (_StruggleReward.kind == CONSTSTRING.Struggle_Reward_Kind.Limit_Chest)
        {
            // delChestMapStage still points at the enlarged fort even though save data now says 0.
            if (Main.SaveData.LimitChest.ChestMapStage == 0)//寶箱被刪除
            {
                PVPMapFortList[(int)delChestMapStage].cachedTransform.localScale = new Vector3(Fort0Scale, Fort0Scale, PVPMapFortList[(int)Main.SaveData.LimitChest.ChestMapStage].cachedTransform.localScale.z);

                if (Limit_Treasure.TreasureObject != null)
                {
                    if (Limit_Treasure.Limit_treasureMap_Time_BackGround.enabled)
                    {
                        Limit_Treasure.Limit_treasureMap_Time_Label.enabled = false;
                        Limit_Treasure.Limit_treasureMap_Here_Label.enabled = false;
                        Limit_Treasure.Limit_treasureMap_Time_BackGround.enabled = false;
                        Limit_Treasure.Limit_treasureMap_Time_BGArrow.enabled = false;
                        delChestMapStage = 0;
                    }
                }
            }


            return;
        }
        else
        {
            // Removes the marker only when the chest is no longer valid.
            Delelte_Limit_Treasure_By_Scale();
        }
    }


    /// <summary>
    /// When the chest is invalid, flags the marker so no further refresh runs, restores its fort's
    /// scale, and shrinks it from 75% to 20% over one second before destroying it.
    /// </summary>
    private void Delelte_Limit_Treasure_By_Scale()
    {
        if (Limit_Treasure == null)
            return;

        if (Main.SaveData.LimitChest.ChestMapStage == 0 || Main.SaveData.LimitChest.ChestType == 0 || Main.SaveData.LimitChest.ChestEndTime.CompareTo(GlobalFunction.ServerDateTime) < 0)
        {
            // Set first, so the once-per-second check stops straight away.
            Limit_Treasure.Already_Scale_To_Delete = true;

            // Uses the remembered stage, since save data may already be 0.
            PVPMapFortList[(int)delChestMapStage].cachedTransform.localScale = new Vector3(Fort0Scale, Fort0Scale, PVPMapFortList[(int)Main.SaveData.LimitChest.ChestMapStage].cachedTransform.localScale.z);

            Vector3 va1, va2;

            va1 = Limit_Treasure.TreasureObject.transform.localScale * 0.75f;
            va1.z = 1f;

            va2 = Limit_Treasure.TreasureObject.transform.localScale * 0.2f;
            va2.z = 1f;
            // Reset and Play(true) restart the tween from 75% even if a scale tween already ran on
            // this object.
            var Scale_Tween = GlobalFunction.SetTweenScale(Limit_Treasure.TreasureObject, UITweener.Style.Once, UITweener.Method.EaseOut, 1f, va1, va2);
            Scale_Tween.Reset();
            Scale_Tween.Play(true);
            // The tween callback destroys the marker when it finishes.
            Scale_Tween.onFinished = DeleteLimitTreasure;

        }
    }

    /// <summary>
    /// Tween callback: destroys the marker and its dots without checking the chest, then clears the
    /// reference.
    /// </summary>
    private void DeleteLimitTreasure(UITweener TweenTarget)
    {
        if (Limit_Treasure == null)
            return;
        if (Limit_Treasure.TreasureObject != null)
            UnityEngine.Object.Destroy(Limit_Treasure.TreasureObject);

        if (Limit_Treasure.AreaPointParent != null)
            UnityEngine.Object.Destroy(Limit_Treasure.AreaPointParent);

        Limit_Treasure = null;
    }
    /// <summary>
    /// Destroys the marker only when the chest is missing, typeless or expired; a valid marker is
    /// kept.
    /// </summary>
    private void DeleteLimitTreasure()
    {
        if (Limit_Treasure == null)
            return;

        // Same validity test as StruggleLimitTreasureMapCheck, negated.
        if (Main.SaveData.LimitChest.ChestMapStage == 0 || Main.SaveData.LimitChest.ChestType == 0 || Main.SaveData.LimitChest.ChestEndTime.CompareTo(GlobalFunction.ServerDateTime) < 0)
        {

            if (Limit_Treasure.TreasureObject != null)
                UnityEngine.Object.Destroy(Limit_Treasure.TreasureObject);

            if (Limit_Treasure.AreaPointParent != null)
                UnityEngine.Object.Destroy(Limit_Treasure.AreaPointParent);

            Limit_Treasure = null;
        }
    }
    #endregion

    #region Use By Update
    /// <summary>
    /// Shows the food amount, in red when it is negative. The bar shows food divided by capacity.
    /// </summary>
    private void ShowFood()
    {
        Lbl_Open_Food.text = string.Format("{0}", Main.SaveData.Food);
        if (Main.SaveData.Food >= 0)
        {
            Lbl_Open_Food.color = Color.white;
        }
        else
        {
            Lbl_Open_Food.color = Color.red;
        }

        // Zero capacity shows a full bar instead of dividing by zero. Otherwise, for example, 750
        // out of 1000 gives 0.75.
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
    /// Same as ShowFood for stone and its capacity.
    /// </summary>
    private void ShowStone()
    {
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
    /// An ordinary chest draws the chest sprite and waits 30 ticks in ShowChestMap. A limited chest
    /// shrinks the marker and waits in ShowChestMap_Limit. Any other kind leaves the state
    /// unchanged.
    /// </summary>
    private void ShowTreasureMap()
    {
        // kind was copied from the server reward by SetStruggleReward.
        switch (_StruggleReward.kind)
        {
            case(CONSTSTRING.Struggle_Reward_Kind.Chest):
                _frameToDo = _FrameCount + 30;

                StruggleTreasureMap();
                _statusNow = Status.ShowChestMap;
                break;
            case CONSTSTRING.Struggle_Reward_Kind.Limit_Chest:
                _frameToDo = _FrameCount + 30;
                Delelte_Limit_Treasure_By_Scale();
                _statusNow = Status.ShowChestMap_Limit;
                break;
            default:

                break;
        }
    }
    #endregion

    #region FixedUpdate
    /// <summary>
    /// Timeline of a conquest run, in ticks: ShowEffect waits 20, Move takes 20 steps, Atk lasts 20
    /// with a hit sound every 10, and Bomb lasts 10. The run then ends in Finish, in a chest state,
    /// or in the boss flip.
    /// </summary>
    void FixedUpdate()
    {
        // Advanced once per FixedUpdate; every _frame* target is measured against it.
        _FrameCount++;

        switch (_statusNow)
        {
            case Status.InitAtk:
            case Status.InitDef:
                // If a valid limited chest appears while no marker exists, the found-treasure
                // screen plays and builds the marker when it finishes.
                if (Limit_Treasure == null && StruggleLimitTreasureMapCheck())
                {
                    UI_FoundTreasure.Instance.CallStart(Main.SaveData.LimitChest.ChestType == 1, Create_LimitTreasure);
                }

                StruggleInit(_statusNow);
                // ShowEffect begins 20 ticks from now.
                _frameToDo = _FrameCount + 20;
                // The unit pops in, bouncing from 30% to full size over half a second.
                GlobalFunction.SetTweenScale(RCObject.UIUnit.gameObject, UITweener.Style.Once, UITweener.Method.BounceIn, 0.5f, RCObject.UIUnit.cachedTransform.localScale * 0.30f, RCObject.UIUnit.cachedTransform.localScale * 1f);
                _statusNow = Status.ShowEffect;
                break;
            case Status.ShowEffect:
                // After the wait, the path is computed and Move begins for the next 20 ticks.
                if (_FrameCount > _frameToDo)
                {
                    _frameToDo = _FrameCount + 20;
                    StruggleShowEffect(_initStatus);
                    _statusNow = Status.Move;
                }
                break;
            case Status.Move:
                // Twenty equal steps carry the unit to the approach point; StruggleFinishMove then
                // snaps it to the exact position.
                if (_FrameCount < _frameToDo)
                {
                    RCObject.LocalPosition += difVector3;
                }
                else
                {
                    // The attack lasts 20 ticks.
                    _frameToDo = _FrameCount + 20;

                    StruggleFinishMove(_initStatus);
                    _statusNow = Status.Atk;
                }
                break;
            case Status.Atk:
                // Hit sound at half volume, repeated every 10 ticks.
                if (_FrameCount > _frameAtkSound)
                {
                    Main.SoundManager.PlaySound(Main.TableManager.GetDataInfo(NPCID).HitSound, 0.5f);
                    _frameAtkSound = _FrameCount + 10;
                }
                // After the attack, the explosion runs and Bomb waits 10 ticks.
                if (_FrameCount > _frameToDo)
                {
                    _frameToDo = _FrameCount + 10;

                    StruggleFinishAtk();
                    _statusNow = Status.Bomb;
                }
                break;
            case Status.Bomb:

                // The device vibrates on every Bomb tick when the boss is the target.
                if (nextStage == (PVPMapFortList.Count - 1))
                {
                    Handheld.Vibrate();
                }
                if (_FrameCount > _frameToDo)
                {
                    // Boss target: treasures go to the chest sequence first; otherwise the flip
                    // starts in 20 ticks. Ordinary forts go straight to Finish.
                    if (nextStage == (PVPMapFortList.Count - 1))
                    {
                        if (_StruggleReward.TreasureS != null)
                        {
                            if (_StruggleReward.TreasureS.Length > 0)
                                ShowTreasureMap();
                            else
                            {
                                _frameToDo = _FrameCount + 20;
                                StruggleFinishBombDragon();
                                _statusNow = Status.RotateHalf;
                                Debug.LogWarning("爭奪戰龍爆炸完，沒寶箱獎勵時，先前沒有清掉寶箱變數TreasureS");
                            }
                            if (Limit_Treasure == null)
                                StruggleLimitTreasureMap();
                        }
                        else
                        {
                            _frameToDo = _FrameCount + 20;
                            StruggleFinishBombDragon();
                            _statusNow = Status.RotateHalf;
                        }
                    }
                    else
                    {
                        // Finish runs StruggleFinish on the next tick.
                        _statusNow = Status.Finish;
                    }
                }

                break;
            case Status.RotateHalf:
                // After 20 ticks the first rotation tween is removed and the return half, 180 back
                // to 0 degrees, starts.
                if (_FrameCount > _frameToDo)
                {
                    _frameToDo = _FrameCount + 20;

                    GameObject.Destroy(TweenR_Scroll_PVPMap);
                    // Return half of the flip, over one second.
                    TweenR_Scroll_PVPMap = GlobalFunction.SetTweenRotation(SSprite_Scroll_PVPMap.gameObject, UITweener.Style.Once, UITweener.Method.Linear, 1f, new Vector3(0f, 180f, 0f), Vector3.zero);
                    _statusNow = Status.RotateFull;
                }
                break;
            case Status.RotateFull:
                // After 20 more ticks the tween is removed and the run resolves.
                if (_FrameCount > _frameToDo)
                {
                    GameObject.Destroy(TweenR_Scroll_PVPMap);
                    _statusNow = Status.Finish;
                }
                break;
            case Status.Finish:
                // StruggleFinish sets the next state: idle, another run, or a chest state.
                StruggleFinish(_initStatus);
                break;
            case Status.ShowChestMap:
                // After the 30-tick wait, the reward popup opens with the treasure list.
                if (_FrameCount > _frameToDo)
                {
                    GlobalFunction.MessageBox(_StruggleReward.TreasureS, true);
                    _statusNow = Status.ShowTreasure;
                }
                break;
            case Status.ShowTreasure:   //寶箱動畫撥完
                if (Main.UIManager.UIMessageBox.IsFinishTreasurePlay)  //寶箱內容物動畫播完後才喚出boss
                {
                    // Applies the reward once the popup's treasure animation has finished, then
                    // refreshes resources and marks the reward as collected.
                    Main.SaveData.GetStruggleReward(StruggleRewardData, true);
                    if (NetManage.TempMagicBottomNum != 255)
                    {
                        Main.SaveData.MagicBottleNum = NetManage.TempMagicBottomNum;
                        NetManage.TempMagicBottomNum = 255;
                    }
                    RefreshRes();
                    StruggleRewardData.Clear();
                    IsGetStruggleReward = true;

                    UnityEngine.Object.Destroy(treasureMap.gameObject);
                    treasureMap = null;

                    // After a boss defeat the flip starts in 20 ticks; otherwise the screen goes
                    // idle and the resource-full check runs.
                    if (nextStage == (PVPMapFortList.Count - 1))
                    {
                        //safe點防止動畫撥完還震動
                        _frameToDo = _FrameCount + 20;
                        StruggleFinishBombDragon();
                        _statusNow = Status.RotateHalf;
                    }
                    else
                    {
                        _statusNow = Status.None;
                        CheckFood_or_Stone_ISFull(null, true, true);
                    }
                }
                break;
            case Status.ShowChestMap_Limit:
                if (_FrameCount > _frameToDo)
                {
                    // Limited-chest version of the reward popup.
                    GlobalFunction.MessageBox(_StruggleReward.TreasureS, true, true);
                    _statusNow = Status.Show_Limit_Treasure;
                }
                break;
            case Status.Show_Limit_Treasure:   //寶箱動畫撥完
                if (Main.UIManager.UIMessageBox.IsFinishTreasurePlay)  //寶箱內容物動畫播完後才喚出boss
                {
                    Main.SaveData.GetStruggleReward(StruggleRewardData, true);
                    if (NetManage.TempMagicBottomNum != 255)
                    {
                        Main.SaveData.MagicBottleNum = NetManage.TempMagicBottomNum;
                        NetManage.TempMagicBottomNum = 255;
                    }
                    RefreshRes();
                    StruggleRewardData.Clear();
                    IsGetStruggleReward = true;

                    // There may be no ordinary chest sprite on this path, so it is checked before
                    // destruction.
                    if (treasureMap != null)
                    {
                        UnityEngine.Object.Destroy(treasureMap.gameObject);
                        treasureMap = null;
                    }

                    if (nextStage == (PVPMapFortList.Count - 1))
                    {
                        //safe點防止動畫撥完還震動
                        _frameToDo = _FrameCount + 20;
                        StruggleFinishBombDragon();
                        _statusNow = Status.RotateHalf;
                    }
                    else
                    {
                        _statusNow = Status.None;
                        CheckFood_or_Stone_ISFull(null, true, true);
                    }
                }
                break;
            // Idle. Plays a scheduled sound on its exact tick and clears any leftover unit, chest
            // sprite and run fields on every idle tick.
            default:
                // The boss sound is checked before the level sound, so if both land on the same
                // tick only the boss sound plays.
                if (_FrameCount == _frameBossSound)
                {
                    Main.SoundManager.PlaySound(15);
                }
                else if (_FrameCount == _frameMapLevelSound)
                {
                    Main.SoundManager.PlaySound(17);
                    CheckFood_or_Stone_ISFull(null, true, true);
                }

                // Removes a unit left over from an interrupted run.
                if (RCObject != null)
                {
                    RCObject.Destroy();
                    RCObject = null;
                }

                if (treasureMap != null)
                {
                    UnityEngine.Object.Destroy(treasureMap.gameObject);
                    treasureMap = null;
                }

                // Run fields go back to their empty values so the next CheckStruggle starts clean.
                NPCID = 0;
                _frameToDo = 0;
                nextStage = 0;
                _initStatus = Status.None;
                break;
        }


        // About once per second, refreshes the marker's countdown and checks whether it should go
        // away; this stops once the shrink has started.
        if (Limit_Treasure != null)
        {
            if (UpdateTime < Time.time)
            {
                if (!Limit_Treasure.Already_Scale_To_Delete)
                {
                    UpdateTime = Time.time + 1;
                    Limit_Treasure.RefreshTime();
                    Check_StruggleLimitTreasureMap();
                }

            }
        }
    }
    #endregion
    #endregion
}
#endregion
