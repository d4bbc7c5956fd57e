/*
 * Declares the state of the event menu window for a partial class derived from UIBase: constants,
 * NGUI widget references, child-name strings and runtime data, with no methods. Unity serializes
 * the public fields and any field marked [SerializeField], so their values come from the scene or
 * prefab. Private and protected fields without that attribute are not serialized; they start from
 * their initializers or defaults each time the component is created. The widgets form groups: four
 * tab buttons, an event tab, a strip of five parallel fight-reward arrays sized by
 * EVENT_FIGHT_REWARDCOUNT, and several Trojan war panels for team rows, a challenger list, past
 * records and rank awards. Partial declarations compile into one type, so every method of
 * UI_EventMenu reads and writes these same fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class UI_EventMenu : UIBase
{
    #region Constant
    private const int FIRST_PAGE = 0;
    private const float CHALLENGER_ICON_SCALE = 0.8f;
    private const int CHALLENGER_SLOT_LENGTH = 5;
    /// <summary>
    /// This is a public const, so the value 3 is copied into any assembly that reads it at compile
    /// time. Those callers must be rebuilt if the value changes.
    /// </summary>
    public const int GLORY_CHALLENGE_COUNT = 3;
    private const int MIN_NPC_ICON_ID = 1;
    private const int MAX_NPC_ICON_ID = 35;
    private const int AWARD_SLOT_LENGTH = 5;
    private const float SELL_ITEM_SCALE = 0.8f;
    private const float NORMAL_ITEM_SCALE = 0.5f;
    /// <summary>
    /// Sets the size of each fight-reward array below. Fight_MedalNeedCount writes the size
    /// explicitly and lists exactly five values. The compiler rejects a sized array whose
    /// initializer count differs, so raising this to 6 without adding a sixth threshold stops the
    /// build. It is public const, so other assemblies compile its value in.
    /// </summary>
    public const int EVENT_FIGHT_REWARDCOUNT = 5;
    private const string Name_TrojanPastCell_Root = "TrojanPastCell";
    /// <summary>
    /// Declared as double so it compares with the double field trojanTitleCheckTime without a cast.
    /// </summary>
    private const double TROJAN_TITLE_CHECK_TIME = 30d;
    /// <summary>
    /// Declared as float to match the float field checkTime.
    /// </summary>
    private const float CHECKTIME = 1f;
    #endregion

    public UILabel Lbl_Title;
    public UISprite Sprite_title;

    public UISprite WindowPanelBG;
    public UIPanel WindowPanel;

    public UISlicedSprite Event_Menu_SSprite_BG;
    public UIButtonDelegate Event_Menu_SSprite_BG_Delegate;

    public UISprite Sprite_FoodIcon;
    public UILabel Lbl_FoodNumber;

    public UISprite Sprite_RubyIcon;
    public UILabel Lbl_RubyNumber;

    public UISprite Sprite_StoneIcon;
    public UILabel Lbl_StoneNumber;

    public UILabel Lbl_NoAvailableEventHint;

    public UISlicedSprite SSprite_TabBG;

    public UILabel Lbl_ResChgObj;
    public UISprite Sprite_ResChgObj;

    public UIButton Btn_Back;
    public UIButtonScale Btn_Back_Scale;
    public UIButtonOffset Btn_Back_Offset;
    public UIButtonSound Btn_Back_Sound;
    public UIButtonDelegate Btn_Back_Delegate;
    public UISlicedSprite SSprite_Btn_BackBG;

    public UILabel Lbl_SelectHint;

    public UILabel Lbl_SelectHintNum;
    public UISprite Sprite_SelectHint;

    //GloryBattle
    public UIButton Tab1_GloriousBattle;
    public UIButtonScale Tab1_GloriousBattle_Scale;
    public UIButtonOffset Tab1_GloriousBattle_Offset;
    public UIButtonSound Tab1_GloriousBattle_Sound;
    public UIButtonDelegate Tab1_GloriousBattle_Delegate;
    public UISprite Sprite_Tab1_BG;
    public UILabel Lbl_Tab1;

    //Guild
    public UIButton Tab2_Guild;
    public UIButtonScale Tab2_Guild_Scale;
    public UIButtonOffset Tab2_Guild_Offset;
    public UIButtonSound Tab2_Guild_Sound;
    public UIButtonDelegate Tab2_Guild_Delegate;
    public UISprite Sprite_Tab2_BG;
    public UILabel Lbl_Tab2;

    //Fight
    public UIButton Tab3_Fight;
    public UIButtonScale Tab3_Fight_Scale;
    public UIButtonOffset Tab3_Fight_Offset;
    public UIButtonSound Tab3_Fight_Sound;
    public UIButtonDelegate Tab3_Fight_Delegate;
    public UISprite Sprite_Tab3_BG;
    public UILabel Lbl_Tab3;

    //PreSet
    public UIButton Tab4_PreSet;
    public UIButtonScale Tab4_PreSet_Scale;
    public UIButtonOffset Tab4_PreSet_Offset;
    public UIButtonSound Tab4_PreSet_Sound;
    public UIButtonDelegate Tab4_PreSet_Delegate;
    public UISprite Sprite_Tab4_BG;
    public UILabel Lbl_Tab4;

    /// <summary>
    /// Static, so one value is shared by every UI_EventMenu instance and lasts across instances for
    /// the whole run. Unity never serializes statics.
    /// </summary>
    private static int tabBtnInitDepth;

    /// <summary>
    /// Four positions 200 units apart on x (-350, -150, 50, 250) that share y 245 and z -4. Four
    /// tab buttons are declared above. An index of 4 or more throws IndexOutOfRangeException. The
    /// field is private and not serialized, so the Inspector cannot change these values.
    /// </summary>
    private Vector3[] Tabposition = new Vector3[] { new Vector3(-350f, 245f, -4f), new Vector3(-150f, 245f, -4f), new Vector3(50f, 245f, -4f), new Vector3(250f, 245f, -4f) };

    //Event tab
    public UILabel Lbl_Intro;

    public UILabel Lbl_FreeTime;
    public UILabel Lbl_Time;

    public UISprite Sprite_IntroBG;

    public UILabel Lbl_Hint;
    public UISprite Sprite_Hint;

    public UISlicedSprite SSprite_Line;

    public UILabel Lbl_Score;
    public UILabel Lbl_Score_Num;
    public UISprite Sprite_Score;

    public UILabel Lbl_Chellenge;
    public UILabel Lbl_Chellenge_Num;
    public UILabel Lbl_SelectChallenger;

    public UIButton Btn_Rank;
    public UIButtonScale Btn_Rank_Scale;
    public UIButtonOffset Btn_Rank_Offset;
    public UIButtonSound Btn_Rank_Sound;
    public UIButtonDelegate Btn_Rank_Delegate;
    public UISlicedSprite SSprite_Btn_Rank_BG;
    public UILabel Lbl_Btn_Rank;

    public UIButton Btn_Refresh;
    public UIButtonScale Btn_Refresh_Scale;
    public UIButtonOffset Btn_Refresh_Offset;
    public UIButtonSound Btn_Refresh_Sound;
    public UIButtonDelegate Btn_Refresh_Delegate;
    public UISlicedSprite SSprite_Btn_Refresh_BG;
    public UILabel Lbl_Btn_Refresh;

    public UIButton Btn_Retry;
    public UIButtonScale Btn_Retry_Scale;
    public UIButtonOffset Btn_Retry_Offset;
    public UIButtonSound Btn_Retry_Sound;
    public UIButtonDelegate Btn_Retry_Delegate;
    public UISprite Sprite_Btn_RetryBG;
    public UILabel Lbl_Btn_Retry;

    /// <summary>
    /// Ruby icon and count shown on the retry button. They sit apart from the top-bar
    /// Sprite_RubyIcon and Lbl_RubyNumber, so each pair is updated on its own.
    /// </summary>
    public UISprite Sprite_Btn_Retry_RubyIcon;
    public UILabel Lbl_Btn_Retry_RubyNumber;

    public UIPanel Tab_Event_Panel;
    public UIPanel Tab_GloriousBattle;

    //Tab 1 obj
    public UIButton Btn_OK;
    public UIButtonScale Btn_OK_Scale;
    public UIButtonOffset Btn_OK_Offset;
    public UIButtonSound Btn_OK_Sound;
    public UIButtonDelegate Btn_OK_Delegate;
    public UISlicedSprite SSprite_Btn_OK_BG;
    public UILabel Lbl_Btn_OK;

    /// <summary>
    /// Ruby count label for the refresh button, declared in the tab 1 group rather than next to
    /// Btn_Refresh.
    /// </summary>
    public UILabel Lbl_Btn_Refresh_RubyNumber;

    /// <summary>
    /// Private and not serialized, so the Inspector cannot fill it. It stays null until code
    /// assigns it at runtime.
    /// </summary>
    private ChallengerCell Template_Challenger;
    public UIGrid ChallengerSlotsGrid;

    public UIButtonScale ChallengerSlot_Scale;
    public UIButtonOffset ChallengerSlot_Offset;
    public UIButtonDelegate ChallengerSlot_Delegate;

    /// <summary>
    /// Public slot object beside the challenger slot's scale, offset and delegate components. It is
    /// set in the Inspector, not looked up by name.
    /// </summary>
    public GameObject OBJ_ChallengerSlot;

    //Challenger child obj
    public UILabel Lbl_ChallengerLV;
    /// <summary>
    /// The string equals the identifier of the matching field. It is a literal, so renaming the
    /// field does not change it. The same holds for each Name_ string in the groups below.
    /// </summary>
    private static string Name_Lbl_ChallengerLV = "Lbl_ChallengerLV";
    public UISprite Sprite_ChallengerLV_BG;
    public UISprite Sprite_ChallengerIcon;
    private static string Name_Sprite_ChallengerIcon = "Sprite_ChallengerIcon";
    public UISprite Sprite_King;
    private static string Name_Sprite_King = "Sprite_King";
    public UISprite Sprite_Dragon;
    public UISprite Sprite_SlotBG;
    private static string Name_Sprite_SlotBG = "Sprite_SlotBG";
    public UIButtonPlayAnimation ChallengerSlotAnimetion;
    private static string Name_ChallengerSlotAnimetion = "ChallengerSlotAnimetion";

    //GloryBattle
    private RNet_GloryBattleS gloryBattleData;
    /// <summary>
    /// Stays null until a glory treasure record is stored. The glory battle record declared just
    /// above behaves the same way.
    /// </summary>
    private RNet_GloryTreasureS gloryTreasureData;
    /// <summary>
    /// Private int with no initializer, so it starts at 0.
    /// </summary>
    private int _challengeCount;

    #region 動畫設定

    /// <summary>
    /// Not serialized, so it starts as Vector3.zero whenever the component is created. It only
    /// holds a real position after code assigns one.
    /// </summary>
    private Vector3 DEFAULT_SELECTHINT_POS;

    #endregion

    // Tab 2 objects
    private AwardCell Template_Award;
    /// <summary>
    /// Two award panels, one for items and one for generals. They share AwardSlotsGrid and the
    /// award cell template declared above.
    /// </summary>
    public UIPanel Pnl_AwardItem;
    public UIPanel Pnl_AwardGeneral;
    public UIGrid AwardSlotsGrid;

    public UIButton AwardSlot;
    public UIButtonDelegate AwardSlot_Delegate;

    public UILabel Lbl_AwardName;

    public UISprite Sprite_AwardIcon;
    /// <summary>
    /// Two icon names exist, one for the normal icon and one for the small icon, so an award cell
    /// can carry both sprites.
    /// </summary>
    private static string Name_Sprite_AwardIcon = "Sprite_AwardIcon";
    public UISprite Sprite_AwardIconSmall;
    private static string Name_Sprite_AwardIconSmall = "Sprite_AwardIconSmall";
    private static string Name_Lbl_AwardName = "Lbl_AwardName";
    public UISprite Sprite_AwardBG;
    private static string Name_Sprite_AwardBG = "Sprite_AwardBG";

    /// <summary>
    /// Like DEFAULT_SELECTHINT_POS, this is Vector3.zero until assigned, because Unity does not
    /// serialize private fields.
    /// </summary>
    private Vector3 originPos;

    //NPC Icon Control
    private List<MonoBehaviour> UnityRankcomponents = new List<MonoBehaviour>();
    /// <summary>
    /// These collections are created at declaration, so they start as empty lists rather than null.
    /// The rank list declared just above is typed as MonoBehaviour, so components of different
    /// classes can share it.
    /// </summary>
    private List<GameObject> UnitCellList = new List<GameObject>();
    private List<ChallengerCell> ChallengerCellList = new List<ChallengerCell>();

    /// <summary>
    /// Public, so other classes can read, replace or change it directly. Unity also serializes it
    /// when EventChallengerData is a serializable type.
    /// </summary>
    public List<EventChallengerData> ChallengerDataList = new List<EventChallengerData>();

    private List<AwardCell> AwardCellList = new List<AwardCell>();

    /// <summary>
    /// Double with no initializer, so it is 0 until set.
    /// </summary>
    private double RefreshTimeLimit;

    /// <summary>
    /// 220f / 255f is about 0.863 per channel, a light grey. The f suffixes keep the division in
    /// floating point.
    /// </summary>
    readonly Color NOT_CHOOSE_COLOR = new Color(220f / 255f, 220f / 255f, 220f / 255f);
    /// <summary>
    /// Red and green are full and blue is 180 / 255, about 0.706, which gives a pale yellow. The
    /// three-argument Color constructor sets alpha to 1.
    /// </summary>
    readonly Color CHOOSE_COLOR = new Color(1f, 1f, 180f / 255f);

    #region Fight EVent

    /// <summary>
    /// Root panel for the fight event tab. The labels, sprites and five-slot reward arrays below
    /// belong to it.
    /// </summary>
    public UIPanel Tab_Fight;
    public UILabel Fight_activetime;
    public UILabel Fight_Massage;
    public UISprite Fight_sprite;

    public UILabel Fight_MedalCountCaption;

    /// <summary>
    /// Public arrays are serialized, so the length and contents saved in the scene replace this
    /// initializer. The EVENT_FIGHT_REWARDCOUNT size only holds for a freshly added component or
    /// after a reset in the Inspector.
    /// </summary>
    public UISprite[] Fight_Reward = new UISprite[EVENT_FIGHT_REWARDCOUNT];
    public UILabel[] Fight_MedalCountLab = new UILabel[EVENT_FIGHT_REWARDCOUNT];
    public UIButton[] Fight_MedalGet = new UIButton[EVENT_FIGHT_REWARDCOUNT];
    public UIButtonDelegate[] Fight_RewardDelegate = new UIButtonDelegate[EVENT_FIGHT_REWARDCOUNT];
    /// <summary>
    /// Five ascending medal thresholds, one per reward slot. For example, index 2 holds 50 and
    /// index 4 holds 200. The field is public, so values saved in the Inspector override these
    /// numbers at load time.
    /// </summary>
    public int[] Fight_MedalNeedCount = new int[EVENT_FIGHT_REWARDCOUNT] { 10, 30, 50, 100, 200 };
    public UISprite[] Fight_MedalGetSprite = new UISprite[EVENT_FIGHT_REWARDCOUNT];
    public UISprite[] fight_Rewardback = new UISprite[EVENT_FIGHT_REWARDCOUNT];

    /// <summary>
    /// Each of the five reward buttons has its own scale, offset and sound fields, numbered 1 to 5.
    /// Their delegates are collected in the Fight_MedalGet_UIButtonDelegate array. Code that loops
    /// by index can reach the delegates that way, but must name these components one by one.
    /// </summary>
    public UIButtonScale Fight_MedalGet1_UIButtonScale;
    public UIButtonOffset Fight_MedalGet1_UIButtonOffset;
    public UIButtonSound Fight_MedalGet1_UIButtonSound;
    /// <summary>
    /// Holds one delegate per reward button and is sized like the other fight arrays. Serialized
    /// contents replace the initial five null entries.
    /// </summary>
    public UIButtonDelegate[] Fight_MedalGet_UIButtonDelegate = new UIButtonDelegate[EVENT_FIGHT_REWARDCOUNT];

    public UIButtonScale Fight_MedalGet2_UIButtonScale;
    public UIButtonOffset Fight_MedalGet2_UIButtonOffset;
    public UIButtonSound Fight_MedalGet2_UIButtonSound;

    public UIButtonScale Fight_MedalGet3_UIButtonScale;
    public UIButtonOffset Fight_MedalGet3_UIButtonOffset;
    public UIButtonSound Fight_MedalGet3_UIButtonSound;

    public UIButtonScale Fight_MedalGet4_UIButtonScale;
    public UIButtonOffset Fight_MedalGet4_UIButtonOffset;
    public UIButtonSound Fight_MedalGet4_UIButtonSound;

    public UIButtonScale Fight_MedalGet5_UIButtonScale;
    public UIButtonOffset Fight_MedalGet5_UIButtonOffset;
    public UIButtonSound Fight_MedalGet5_UIButtonSound;

    public UISprite Fight_MedalBacksprit;

    public UILabel Fight_Caption;


    /// <summary>
    /// A second label array and a second sprite array for the same five slots. Keep them in step
    /// with Fight_MedalCountLab and Fight_MedalGetSprite so index i refers to the same reward
    /// everywhere.
    /// </summary>
    public UILabel[] Fight_RewardCountLab = new UILabel[EVENT_FIGHT_REWARDCOUNT];
    public UISprite[] fight_Rewardget = new UISprite[EVENT_FIGHT_REWARDCOUNT];

    /// <summary>
    /// Public enum field. Until set, it holds the zero value of EventFightRewardTypes.
    /// </summary>
    public EventFightRewardTypes eFightRewardType;
    public UILabel Fight_CaptionMassage;

    /// <summary>
    /// Public int that defaults to 0. Unity serializes it, so a value saved in the scene can
    /// replace that default.
    /// </summary>
    public int _Fight_SerialID;

    /// <summary>
    /// A byte, so it can only hold 0 to 255.
    /// </summary>
    public byte _FightRewardStatus;

    /// <summary>
    /// Defaults to false and is serialized like the other public fields.
    /// </summary>
    public bool _FightStatus;

    #endregion 


    #region Trojan War
    /// <summary>
    /// Root panel for the Trojan war tab. It holds the player's rank, name, fight force and apple
    /// count, the add-apple button, and the buttons for the team, past and two further views.
    /// </summary>
    public UIPanel Tab_Trojanwar;
    public UISprite Sprite_T_Info_BG;
    public UISprite Sprite_T_line;
    public UISprite Sprite_T_RankCrown;
    public UISprite Sprite_T_Rank;
    public UILabel Label_T_Rank;
    public UISprite Sprite_T_Info_Head;
    public UISprite Sprite_T_Info_Icon;
    public UILabel Label_T_Name;
    public UISprite Sprite_T_FightingForce;
    public UILabel Label_T_FightingForce;
    public UISprite T_Sprite_Apple;
    public UILabel Label_T_Apple;
    public UILabel Label_T_Apple_Time;
    /// <summary>
    /// Add-apple button. It uses sound, delegate and play-animation components instead of the scale
    /// and offset pair used by the tab buttons.
    /// </summary>
    public UIButton Btn_T_AddApple;
    public UIButtonSound Btn_T_AddApple_UIButtonSound;
    public UIButtonDelegate Btn_T_AddApple_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_T_AddApple_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Btn_T_AddApple_BG;
    public UIButton Btn_T_Team;
    public UIButtonSound Btn_T_Team_UIButtonSound;
    public UIButtonDelegate Btn_T_Team_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_T_Team_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Btn_T_Team_BG;
    public UILabel Label_T_Team;
    public UIButton Btn_T_Past;
    public UIButtonSound Btn_T_Past_UIButtonSound;
    public UIButtonDelegate Btn_T_Past_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_T_Past_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Btn_T_Past_BG;
    public UILabel Label_T_Past;
    public UIButton Btn_Trojanwar01;
    public UIButtonSound Btn_Trojanwar01_UIButtonSound;
    public UIButtonDelegate Btn_Trojanwar01_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_Trojanwar01_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Btn_Trojanwar01_BG;
    public UILabel Label_Trojanwar01;
    public UIButton Btn_Trojanwar02;
    public UIButtonSound Btn_Trojanwar02_UIButtonSound;
    public UIButtonDelegate Btn_Trojanwar02_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_Trojanwar02_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Btn__Trojanwar02_BG;
    public UILabel Label_Trojanwar02;

    //Team
    public UIPanel Team;
    /// <summary>
    /// The team view repeats one block of widgets for the front, middle and back rows. Each block
    /// has a background, a fight-force sprite and label, a title, a call label, two flowers, a
    /// general button with level, icon, crown and plus, and a troop button with icon, count and
    /// plus.
    /// </summary>
    public UIButton Btn_Troop;
    public UIButtonSound Btn_Troop_UIButtonSound;
    public UIButtonDelegate Btn_Troop_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_Troop_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Btn_Troop_BG;
    public UILabel Label_Troop;
    public UIButton Btn_General;
    public UIButtonSound Btn_General_UIButtonSound;
    public UIButtonDelegate Btn_General_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_General_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Btn_General_BG;
    public UILabel Label_General;
    public UISprite Sprite_Crown;
    public UIButton Btn_Auto;
    public UIButtonSound Btn_Auto_UIButtonSound;
    public UIButtonDelegate Btn_Auto_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_Auto_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Btn_Auto_BG;
    public UILabel Label_Auto;
    public UISprite Sprite_FrontBG;
    public UISprite Sprite_Front_FightForce;
    public UILabel Label_Front_FightForce;
    public UILabel Label_Front_Title;
    public UISprite Sprite_Front_line;
    public UILabel Label_Front_Call;
    public UISprite Sprite_Front_Flower01;
    public UISprite Sprite_Front_Flower02;
    public UIButton Btn_Front_Troop;
    public UIButtonSound Btn_Front_Troop_UIButtonSound;
    public UIButtonDelegate Btn_Front_Troop_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_Front_Troop_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Front_TroopBG;
    public UISprite Sprite_Front_TroopIcon;
    public UILabel Label_Front_TroopCount;
    public UISprite Sprite_Front_TroopPlus;
    public UIButton Btn_Front_General;
    public UIButtonSound Btn_Front_General_UIButtonSound;
    public UIButtonDelegate Btn_Front_General_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_Front_General_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Front_GeneralBG;
    public UILabel Label_Front_GeneralLV;
    public UISprite Sprite_Front_GeneralIcon;
    public UISprite Sprite_Front_GeneralCrown;
    public UISprite Sprite_Front_GeneralPlus;
    public UISprite Sprite_MiddleBG;
    public UISprite Sprite_Middle_FightForce;
    public UILabel Label_Middle_FightFroce;
    public UILabel Label_Middle_Title;
    public UISprite Sprite_Middle_line;
    public UILabel Label_Middle_Call;
    public UISprite Sprite_Middle_Flower01;
    public UISprite Sprite_Middle_Flower02;
    public UIButton Btn_Middle_General;
    public UIButtonSound Btn_Middle_General_UIButtonSound;
    public UIButtonDelegate Btn_Middle_General_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_Middle_General_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Middle_GeneralBG;
    public UILabel Label_Middle_GeneralLV;
    public UISprite Sprite_Middle_GeneralIcon;
    public UISprite Sprite_Middle_GeneralCrown;
    public UISprite Sprite_Middle_GeneralPlus;
    public UIButton Btn_Middle_Troop;
    public UIButtonSound Btn_Middle_Troop_UIButtonSound;
    public UIButtonDelegate Btn_Middle_Troop_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_Middle_Troop_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Middle_TroopBG;
    public UISprite Sprite_Middle_TroopIcon;
    public UILabel Label_Middle_TroopCount;
    public UISprite Sprite_Middle_TroopPlus;
    public UISprite Sprite_BackBG;
    public UISprite Sprite_Back_FightForce;
    public UILabel Label_Back_FightFroce;
    public UILabel Label_Back_Title;
    public UISprite Sprite_Back_line;
    public UISprite Sprite_Back_Flower01;
    public UISprite Sprite_Back_Flower02;
    public UILabel Label_Back_Call;
    public UIButton Btn_Back_General;
    public UIButtonSound Btn_Back_General_UIButtonSound;
    public UIButtonDelegate Btn_Back_General_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_Back_General_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Back_GeneralBG;
    public UILabel Label_Back_GeneralLV;
    public UISprite Sprite_Back_GeneralIcon;
    public UISprite Sprite_Back_GeneralCrown;
    public UISprite Sprite_Back_GeneralPlus;
    public UIButton Btn_Back_Troop;
    public UIButtonSound Btn_Back_Troop_UIButtonSound;
    public UIButtonDelegate Btn_Back_Troop_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_Back_Troop_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Back_TroopBG;
    public UISprite Sprite_Back_TroopIcon;
    public UILabel Label_Back_TroopCount;
    public UISprite Sprite_Back_TroopPlus;
    public UISprite Sprite_Trojanwar_Flower02;
    public UISprite Sprite_Trojanwar_Flower01;
    public UISprite Sprite_Trojanwar_line;
    public UILabel Label_Trojanwar_Time;

    //Challenger
    public UIPanel T_ChallengerPanel;
    /// <summary>
    /// The challenger list sits in a draggable panel. Each entry's widgets are matched by the
    /// protected Name_ strings further down.
    /// </summary>
    public UIDraggablePanel T_Draggable_ChallengerPanel;
    public UIGrid T_ChallengerGrid;
    public UIDragPanelContents T_Challenger;
    public UISprite Sprite_T_ChallengerBG01;
    public UIDragPanelContents Sprite_T_ChallengerBG01_UIDragPanelContents;
    public UISprite Sprite_T_ChallengerHead;
    public UILabel Label_T_ChallengerRank;
    public UISprite Sprite_T_ChallengerFightForce;
    public UILabel Label_T_ChallengerName;
    public UILabel Label_T_ChallengerFightForce;
    public UISprite Sprite_T_ChallengerBG02;
    public UISprite Sprite_T_ChallengerRank;
    public UISprite Sprite_T_ChallengerCrown;
    public UISprite Sprite_T_ChallengerIcon; 
    public UIButton Btn_T_Fight;
    public UIButtonSound Btn_T_Fight_UIButtonSound;
    public UIButtonDelegate Btn_T_Fight_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_T_Fight_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Btn_T_Fight_BG;
    public UILabel Label_T_Fight;
    public UIButton Btn_T_Money;
    public UIButtonSound Btn_T_Money_UIButtonSound;
    public UIButtonDelegate Btn_T_Money_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_T_Money_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Btn_T_Money_BG;
    public UISprite Sprite_T_OffBG;
    public UISprite Sprite_T_Diamond;
    public UILabel Label_T_Money;
    public UILabel Label_T_Off;

    // Challengr
    protected static String Name_Sprite_T_ChallengerBG01 = "Sprite_T_ChallengerBG01";
    /// <summary>
    /// Protected static, so subclasses see and share these names. String and string name the same
    /// System.String type, so the first declaration differs only in spelling.
    /// </summary>
    protected static string Name_Sprite_T_ChallengerHead = "Sprite_T_ChallengerHead";
    protected static string Name_Label_T_ChallengerRank = "Label_T_ChallengerRank";
    protected static string Name_Sprite_T_ChallengerFightForce = "Sprite_T_ChallengerFightForce";
    protected static string Name_Label_T_ChallengerName = "Label_T_ChallengerName";
    protected static string Name_Label_T_ChallengerFightForce = "Label_T_ChallengerFightForce";
    protected static string Name_Sprite_T_ChallengerBG02 = "Sprite_T_ChallengerBG02";
    protected static string Name_Sprite_T_ChallengerRank = "Sprite_T_ChallengerRank";
    protected static string Name_Sprite_T_ChallengerCrown = "Sprite_T_ChallengerCrown";
    protected static string Name_Sprite_T_ChallengerIcon = "Sprite_T_ChallengerIcon";
    protected static string Name_Btn_T_Fight = "Btn_T_Fight";
    protected static string Name_Btn_T_Fight_UIButtonDelegate = "Btn_T_Fight_UIButtonDelegate";
    protected static string Name_Btn_T_Fight_UIButtonPlayAnimation = "Btn_T_Fight_UIButtonPlayAnimation";
    protected static string Name_SSprite_Btn_T_Fight_BG = "SSprite_Btn_T_Fight_BG";
    protected static string Name_Label_T_Fight = "Label_T_Fight";
    protected static string Name_Btn_T_Money = "Btn_T_Money";
    protected static string Name_Btn_T_Money_UIButtonDelegate = "Btn_T_Money_UIButtonDelegate";
    protected static string Name_Btn_T_Money_UIButtonPlayAnimation = "Btn_T_Money_UIButtonPlayAnimation";
    protected static string Name_SSprite_Btn_T_Money_BG = "SSprite_Btn_T_Money_BG";
    protected static string Name_Sprite_T_OffBG = "Sprite_T_OffBG";
    protected static string Name_Sprite_T_Diamond = "Sprite_T_Diamond";
    protected static string Name_Label_T_Money = "Label_T_Money"; 
    protected static string Name_Label_T_Off = "Label_T_Off";

    //Past
    public UIPanel T_PastPanel;
    /// <summary>
    /// Grid and widgets for one past-record entry. The private Name_ strings below match these
    /// field names.
    /// </summary>
    public UIGrid T_PastGrid;
    public UIDragPanelContents Drag_Past;
    public UILabel Label_PastRecord;
    public UISprite Sprite_PastBG;
    public UISprite Sprite_PastHead;
    public UILabel Label_PastRank;
    public UISprite Sprite_PastFihgtForce;
    public UILabel Label_PastName;
    public UILabel Label_PastFightForce;
    public UISprite Sprite_PastRecord;
    public UISprite Sprite_PastRank;
    public UISprite Sprite_PastCrown;
    public UISprite Sprite_PastPoint;
    public UISprite Sprite_PastCoin;
    public UILabel Label__PastCoin;
    public UISprite Sprite_PastRobe01;
    public UISprite Sprite_PastRobe02;
    public UILabel Label_PastTime;
    public UISprite Sprite_PastIcon;
    /// <summary>
    /// Past-record child names, again equal to the field identifiers. Label__PastCoin keeps its
    /// double underscore in both the field and the string.
    /// </summary>
    private static string Name_Label_PastRank = "Label_PastRank";
    private static string Name_Label_PastName = "Label_PastName";
    private static string Name_Label_PastFightForce = "Label_PastFightForce";
    private static string Name_Sprite_PastRecord = "Sprite_PastRecord";
    private static string Name_Sprite_PastRank = "Sprite_PastRank";
    private static string Name_Sprite_PastCrown = "Sprite_PastCrown";
    private static string Name_Sprite_PastPoint = "Sprite_PastPoint";
    private static string Name_Sprite_PastCoin = "Sprite_PastCoin";
    private static string Name_Label__PastCoin = "Label__PastCoin";
    private static string Name_Sprite_PastRobe01 = "Sprite_PastRobe01";
    private static string Name_Sprite_PastRobe02 = "Sprite_PastRobe02";
    private static string Name_Label_PastTime = "Label_PastTime";
    private static string Name_Sprite_PastIcon = "Sprite_PastIcon";

    //Award
    public UIButton Btn_T_Refresh;
    /// <summary>
    /// Refresh, award and shop buttons for the Trojan war tab. Each has the same four components
    /// plus a background and a label.
    /// </summary>
    public UIButtonSound Btn_T_Refresh_UIButtonSound;
    public UIButtonDelegate Btn_T_Refresh_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_T_Refresh_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Btn_T_Refresh_BG;
    public UILabel Label_T_Refresh;
    public UIButton Btn_T_Award;
    public UIButtonSound Btn_T_Award_UIButtonSound;
    public UIButtonDelegate Btn_T_Award_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_T_Award_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Btn_T_Award_BG;
    public UILabel Label_T_Award;
    public UIButton Btn_T_Shop;
    public UIButtonSound Btn_T_Shop_UIButtonSound;
    public UIButtonDelegate Btn_T_Shop_UIButtonDelegate;
    public UIButtonPlayAnimation Btn_T_Shop_UIButtonPlayAnimation;
    public UISlicedSprite SSprite_Btn_T_Shop_BG;
    public UILabel Label_T_Shop;

    /// <summary>
    /// Public and serialized, defaulting to false like _FightStatus.
    /// </summary>
    public bool _TrojanwarStatus;
    #endregion Trojanwar


    #region Trojanwar2
    /// <summary>
    /// Award panel laid out by rank. First, second and third each have a coin, labels, chat lines,
    /// a crown and decoration panels. Tenth and fiftieth each have only a coin and one label.
    /// </summary>
    public UIPanel Pnl_TrojanwarAward;
    public UISprite Sprite_TrojanwarAward_BG;
    public UISlicedSprite SSprite_BG;
    public UIButtonDelegate SSprite_BG_UIButtonDelegate;
    public UILabel Label_TrojanwarAward_Title;
    public UISprite Sprite_TrojanwarAward_line01;
    public UISprite Sprite_TrojanwarAward_line02;
    public UILabel Label_TrojanwarAward_Explan01;
    /// <summary>
    /// First-place widgets. The second and third blocks follow the same naming pattern, except that
    /// the third has a crown sprite and no crown panel.
    /// </summary>
    public UILabel Label_1st;
    public UISprite Sprite_1st_Coin;
    public UILabel Label_1st_01;
    public UILabel Label_1st_02;
    public UISprite Sprite_1stChat_line01;
    public UISprite Sprite_1stChat_line02;
    public UILabel Label_1stChat_test;
    public UIPanel Award_1stCrown;
    public UISprite Sprite_1stCrown_Crown;
    public UISprite Sprite_1stCrown_Flower;
    public UISprite Sprite_1stCrown_Star01;
    public UISprite Sprite_1stCrown_Star02;
    public UIPanel Award_1st01;
    public UISprite Sprite_1st01_Cloud;
    public UISprite Sprite_1st01_Star01;
    public UISprite Sprite_1st01_Star02;
    public UISprite Sprite_1st01_Star03;
    public UISprite Sprite_1st01_Star04;
    public UIPanel Award_1st02;
    public UISprite Sprite_1st02_Flower;
    public UISprite Sprite_1st02_Star01;
    public UISprite Sprite_1st02_Star02;
    public UISprite Sprite_1st02_Star03;
    public UILabel Label_2nd;
    public UISprite Sprite_2nd_Coin;
    public UILabel Label_2nd_01;
    public UILabel Label_2nd_02;
    public UISprite Sprite_2ndChat_line01;
    public UISprite Sprite_2ndChat_line02;
    public UILabel Label_2ndChat_test;
    public UIPanel Award_2ndCrown;
    public UISprite Sprite_2ndCrown_Crown;
    public UISprite Sprite_2ndCrown_Star01;
    public UISprite Sprite_2ndCrown_Star02;
    public UIPanel Award_2nd01;
    public UISprite Sprite_2nd01_Circle01;
    public UISprite Sprite_2nd01_Circle02;
    public UISprite Sprite_2nd01_Circle03;
    public UIPanel Award_2nd02;
    public UISprite Sprite_2nd02_RStar01;
    public UISprite Sprite_2nd02_RStar02;
    public UISprite Sprite_2nd02_RStar03;
    public UISprite Sprite_2nd02_RStar04;
    public UISprite Sprite_2nd02_LStar01;
    public UISprite Sprite_2nd02_LStar02;
    public UISprite Sprite_2nd02_LStar03;
    public UISprite Sprite_2nd02_LStar04;
    public UISprite Sprite_2nd02_Line01;
    public UISprite Sprite_2nd02_Line02;
    public UILabel Label_3rd;
    public UISprite Sprite_3rd_Coin;
    public UILabel Label_3rd_01;
    public UILabel Label_3rd_02;
    public UISprite Sprite_3rdChat_line01;
    public UISprite Sprite_3rdChat_line02;
    public UILabel Label_3rdChat_test;
    public UISprite Sprite_3rdCrown_Crown;
    public UIPanel Award_3rd01;
    public UISprite Sprite_3rd02_Pluse01;
    public UISprite Sprite_3rd02_Pluse02;
    public UISprite Sprite_3rd02_Pluse03;
    public UISprite Sprite_3rd02_Line01;
    public UISprite Sprite_3rd02_Line02;
    public UIPanel Award_3rd02;
    public UISprite Sprite_3rd01_Star01;
    public UISprite Sprite_3rd01_Star02;
    public UISprite Sprite_3rd01_Star03;
    /// <summary>
    /// Tenth and fiftieth place use only a coin sprite and a label ending in _02, with no chat,
    /// crown or decoration widgets.
    /// </summary>
    public UILabel Label_10th;
    public UISprite Sprite_10th_Coin;
    public UILabel Label_10th_02;
    public UILabel Label_50th;
    public UISprite Sprite_50th_Coin;
    public UILabel Label_50th_02;
    public UILabel Label_TrojanwarAward_Explan02;
    public UISprite Sprite_TrojanwarAward_Icon;
    public UISprite Sprite_TrojanwarAward_point01;
    public UISprite Sprite_TrojanwarAward_point02;
    public UISprite Sprite_TrojanwarAward_point03;

    public UISprite Sprite_TrojanwarAward_Flower02;
    public UISprite Sprite_TrojanwarAward_Flower01;

    #endregion

    #region ETrojanTab

    /// <summary>
    /// [SerializeField] makes Unity serialize this private field, so a value saved in the scene
    /// overrides the Trojan initializer.
    /// </summary>
    [SerializeField]
    private ETrojanTab CurrentTrojanTab = ETrojanTab.Trojan;
    /// <summary>
    /// Also serialized and starting at Trojan. Because it is a separate field from
    /// CurrentTrojanTab, the two can hold different tabs at the same time.
    /// </summary>
    [SerializeField]
    private ETrojanTab TempTrojanTab = ETrojanTab.Trojan;

    /// <summary>
    /// Protected and not serialized, so the Inspector leaves these alone. Each array starts with
    /// three null entries until code fills them, and index 3 throws.
    /// </summary>
    protected GameObject[] TAward_Chat = new GameObject[3];
    protected GameObject[] TAward_Crown = new GameObject[3];
    protected GameObject[] TAward_Deco1 = new GameObject[3];
    protected GameObject[] TAward_Deco2 = new GameObject[3];
    #endregion

    #region ETrojanTitle

    /// <summary>
    /// Not serialized and not initialized, so it starts at the enum's zero value.
    /// </summary>
    private ETrojanTitle CurrentTrojanTitle;

    /// <summary>
    /// 39 / 255f divides an int by a float, so the result is about 0.153. Without the f, integer
    /// division would give 0. The field is static, so all instances share this one color.
    /// </summary>
    static Color Tab_LabelDefalt_Color = new Color(39 / 255f, 39 / 255f, 39 / 255f);
    /// <summary>
    /// 139, 136 and 128 over 255 give about 0.545, 0.533 and 0.502, a warm grey. The f on the
    /// divisor again keeps the division in floating point.
    /// </summary>
    static Color Tab_LabelGray_Color = new Color(139 / 255f, 136 / 255f, 128 / 255f);
    #endregion

    /// <summary>
    /// new byte() yields the default value 0, the same as leaving the field uninitialized.
    /// </summary>
    private byte awardId = new byte();

    /// <summary>
    /// Double with no initializer, so it starts at 0. It is compared with TROJAN_TITLE_CHECK_TIME,
    /// which is also a double.
    /// </summary>
    private double trojanTitleCheckTime;


    /// <summary>
    /// Reference field with no initializer, so it stays null until a match record is stored.
    /// </summary>
    RNet_TrojanMatch Net_TrojanData;
    /// <summary>
    /// Float starting at 0. It is paired with CHECKTIME, which is 1f.
    /// </summary>
    private float checkTime;


    //TFBtnKind是當前按鈕類別
    /// <summary>
    /// Which of the four TrojanFightKind states the fight button is showing.
    /// </summary>
    private TrojanFightKind TFBtnKind;

    //AddApple
    private byte MaxApple;

    //Team
    public bool Send22_4_2;

    //Trojanwar
    mTrojanWar_Cell TrojanWar_Templet;
    /// <summary>
    /// The explicit false equals the default for bool. Both this flag and refreshToTrojan are
    /// public and serialized, so scene data can change them.
    /// </summary>
    public bool openToTrojan = false;
    public bool refreshToTrojan = false;
    /// <summary>
    /// Created empty at declaration, so it can be added to before anything else runs.
    /// </summary>
    List<mTrojanWar_Cell> TrojanWarList = new List<mTrojanWar_Cell>();
    /// <summary>
    /// Unlike the lists above it, this array has no initializer and stays null until assigned.
    /// </summary>
    m_TrojanHistory[] HistoryAy;
}
