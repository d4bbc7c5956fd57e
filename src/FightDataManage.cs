/*
 * Holds the battle state of the single FightDataManage instance: skill slots and their cooldowns,
 * dragon skill casting, magic bottle spending, NPC buffs, movable area lists and troop levels. A
 * cast starts in CastBattleListMagic or CastBattleListCoinMagic and goes on to UseDragonSkill or
 * UseDragonSkillWithoutCoin. Those two set DragonSkillStatus and DragonSkillManualStatus, record a
 * replay node outside replays, lock touch input and switch _ManageStatus. Targeted skills are only
 * armed, through _Target_HeroID, _Target_SkillID and _Target_ColdDownIndex, until CancelCastSkill
 * clears them. Several counters are kept only as a value XORed with a constant, with a plain copy
 * in a matching Fake field, and are read and written through private properties that undo the XOR.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
///
///	戰鬥時的核心資料管理
///
/// </summary>
public partial class FightDataManage : IGameReStart
{
    /// <summary>
    /// Weight caps named after replay versions 100, 101 and 102; ShowingBoss also branches on
    /// ReplayVersion 100 and 101.
    /// </summary>
    private const ushort OLD_MAX_WEIGHT_100 = 5;
    private const ushort OLD_MAX_WEIGHT_101 = 10;
    private const ushort MAX_WEIGHT_102 = 30;
    private const ushort MAX_ROUTING = 150;
    /// <summary>
    /// 65535 is the largest ushort value.
    /// </summary>
    private const int MAX_REPLAY_TROOP = 65535;

    private const int TroJan_NumTroopPerPoint = 2;
    /// <summary>
    /// Used as the multiplier in Set_SkillColdDown and as the value written for effect Set2 kind
    /// 20, so changing it changes both.
    /// </summary>
    private const int TroJan_StartBattle = 20;

    private const int TroJan_WaveFrame = 40;
    private const int TroJan_WaveGapSec = 200;

    // Public
    public bool showMailBox;      // 戰鬥結束後是否顯示情報
    public bool showChallenge;    // 戰鬥結束後是否顯示統帥演習
    public bool showExplore;      // 戰鬥結束後是否顯示報名
    public bool showEducation;    // 戰鬥結束後是否顯示教學戰
    public bool showTrojanWar;    // 戰鬥結束後是否顯示九鼎戰
    public bool showRank;         // 戰鬥結束後是否顯示排行榜
    private ushort MAX_WEIGHT;

    public bool Fight_OnDrag;   //是否因為推人而拖地圖
    public int  battleRecordType;

    private static FightDataManage s_Instance = null;

    /// <summary>
    /// Starts at 1000000000, which matches neither 100 nor 101, so ShowingBoss takes its default
    /// branch until this is set.
    /// </summary>
    private int _ReplayVersion = 1000000000;

    private List<int>   DeadingList;
    private List<int>   Rebel_AgainList;
    /// <summary>
    /// Must be true before a targeted skill of hero 7 can be armed in CastBattleListCoinMagic; the
    /// constructor starts it false.
    /// </summary>
    private bool        CanUseRebelAgain;

    public  int         battleRecordIndex = int.MinValue; //(Client端)當前結算畫面播放的是戰鬥哪一個對手
    private RDBTroopS_Lv      _AttackerTroopLv;
    private RDBTroopS_Lv      _DefenceTroopLv;

    private RDBReplay   _Replay;             // 戰鬥回放相關訊息
    private RNetd_Replay _ReplayData;

    private byte        _DefIsboss;
    private byte        _DragonStyle;
    private byte        _BeginerAmbushReplay;
    private byte        _IsShowSoldier;

	private RNet_FightResult _TempFightResult;

    /// <summary>
    /// 管理戰鬥畫面狀態
    /// </summary>
    private status _ManageStatus;
    public PvpKind PvpStatus;
    public ExitKind ExitType;
    private Kind _BattleKind;

    public ushort DragonSkillStatus;
    byte        _DragonSkillManualStatus;   //主動技能
    /// <summary>
    /// Stored as the ID XOR 584936 and read through _NowID; starting at 584936 makes _NowID read 0.
    /// </summary>
    private int __NowID = 584936;
    private int _NowIDFake;

    /// <summary>
    /// Its Count is set to the frame after a cast when a target hero and skill are armed, and it is
    /// zeroed with TroopID by CancelCastSkill.
    /// </summary>
    private RNetd_Replay_Node   MagicNode;

    int     _NowBattleRandomSeed;

    private byte[] _SendTroopS;
    private int         _BreakPointFake;
    /// <summary>
    /// Starts at 584936, so _BreakPoint reads 0.
    /// </summary>
    private int __BreakPoint = 584936;
    private bool        _IsBattleWin;

    private int _SendTroopNumberFake;
    /// <summary>
    /// Initialized to table parameter 1's N1 XOR 584936, so _SendTroopNumber reads N1 before any
    /// set.
    /// </summary>
    private int __SendTroopNumber = Main.TableManager.GetParm(1).N1 ^ 584936;

    private byte[] _SendTotalTroopS;

    private int _AliveTroopNumberFake;
    public  bool       _UseFirstSkillFree;
    /// <summary>
    /// Starts at 584936, so _AliveTroopNumber reads 0.
    /// </summary>
    private int __AliveTroopNumber = 584936;

    private byte _MagicBottleUseNumFake;
    /// <summary>
    /// Held as the use count XOR 101 through Int_To_Byte; _MagicBottleUseNumFake keeps the plain
    /// count that the setter compares against.
    /// </summary>
    private byte __MagicBottleUseNum = GlobalFunction.Int_To_Byte(101);

    public  ushort       _SendGeneralID;

    /// <summary>
    /// Heroes whose skill intro has already played; CastBattleListCoinMagic plays the intro only on
    /// a hero's first non-targeted cast.
    /// </summary>
    private List<byte>      _ShownHeroIDList;

    /// <summary>
    /// Thirty slots, matching the fixed loop bound in Run_SkillColdDown.
    /// </summary>
    private FightDataManage.CanCastMagic[]  _SkillColdDown;
    /// <summary>
    /// Together with _Target_SkillID and _Target_ColdDownIndex, records a targeted skill armed in
    /// CastBattleListCoinMagic; UseDragonSkill and UseDragonSkillWithoutCoin schedule MagicNode
    /// only when both IDs are nonzero.
    /// </summary>
    private byte                            _Target_HeroID;
    private bool                            _ShowingBoss = false;

    private ushort _Target_SkillID;
    /// <summary>
    /// Dirty flag raised whenever CanGoList changes, and by ShowingBoss in replay versions other
    /// than 100 and 101.
    /// </summary>
    private bool _CanGoListChange = false;

    private int     _Target_ColdDownIndex;

    int _ViewCount;
    int _ShowCount;
    int _EndCount;
    int _FrameCount;
    int _RecureFrame;
    /// <summary>
    /// Set to five frames after the current one when a targeted cast is armed.
    /// </summary>
    int _NextSendTroopFrame;

    /// <summary>
    /// Read and written through _ColdDown, which XORs with 584936.
    /// </summary>
    int     __ColdDown;
    public  int     _ColdDownFake;

    bool _Colding = false;

    private RNetd_Replay_Node Target_MagicNode;

    private MagicSkillS _DragonSkillS;
    private int _ComboFrame;
    private int _Combo;
    private int _MaxCombo;
    private List<RComboData> _ComboList = new List<RComboData>();

    private byte _TotalTreasure;

    private Dictionary<int, RBlockPos> _TreasureID = new Dictionary<int, RBlockPos>();
    private List<int> _GoldTreasureIDS = new List<int>();
    private byte _TotalGoldTreasure;
    /// <summary>
    /// Both treasure counters here are held XOR 101 through Int_To_Byte and read through
    /// _GoldTreasure and _TotalGetTreasure.
    /// </summary>
    private byte __GoldTreasure = GlobalFunction.Int_To_Byte(101);
    private byte _GoldTreasureFake;

    private byte __TotalGetTreasure = GlobalFunction.Int_To_Byte(101);
    private byte _TotalGetTreasureFake;

    private int _CriticalChanceBase;
    private float _CriticalChanceCombo;
    private int _CriticalChanceMax;
    private float _CriticalChanceDamage;

    private int _EnemyCriticalChanceBase;
    private float _EnemyCriticalChanceCombo;
    private int _EnemyCriticalChanceMax;
    private float _EnemyCriticalChanceDamage;
    private int _GeneralCriticalChanceBase;
    private float _GeneralCriticalChanceCombo;
    private int _GeneralCriticalChanceMax;
    private float _GeneralCriticalChanceDamage;

    private int _DieArmyNums;
    private int _DieArmyNumsFake;
    public  int TotalDamage;
    public  int PlayTime;
    public  byte BuildingSurvivePercent;
    public int TotalBuildingNum;
    public int NowSurviveBuildingNum;
    public byte IsAttackDragon;

    private int _DieBuildingNums;
    private int _DieBuildingNumsFake;
    public ushort DefDragonSkillID;
	public byte DefDragonCoinID;
    private RClient_CanGetRes canGetResData = new RClient_CanGetRes();

    public RNet_Pvpinfo TmpPvPinfo;
    public RNet_PvpDefMapState[] BattleContinueData;

    /// <summary>
    /// Default 300-entry arrays; the public setters replace the whole array.
    /// </summary>
    private RNet_PvpEqiInfo[] _AtkPvpEqiInfoAy = new RNet_PvpEqiInfo[300];
    private RNet_PvpEqiInfo[] _DefPvpEqiInfoAy = new RNet_PvpEqiInfo[300];
    
    /// <summary>
    /// Per-NPC buffs for each side; the lookups below take the last entry whose NPCID matches.
    /// </summary>
    private List<BuffNPCData> AtkBuff = new List<BuffNPCData>();
    private List<BuffNPCData> DefBuff = new List<BuffNPCData>();

    /// <summary>
    /// 預期移動遷到的區域
    /// </summary>
    public List<RBlockPos>   CanGoList = new List<RBlockPos>();
    /// <summary>
    /// Unlike CanGoList, adding here does not raise CanGoListChange.
    /// </summary>
    public List<RBlockPos>   BattlePointList = new List<RBlockPos>();

    private Dictionary<int, int> _UnitNowHpData;

    private RDBTroopS_Quant BeginerTroopSQuant = new RDBTroopS_Quant();
    private List<RBlockPos> NeedCheckList = new List<RBlockPos>();
    private List<RBlockPos> TempList = new List<RBlockPos>();
    private List<RBlockPos> effectArea = new List<RBlockPos>();

    // 挑戰的管道
    private byte _ChallengeFrom;
    private bool _IsBeginerMissionBattle;
    private object SelectItem;
    public bool HasLoserSavior = false; //結算畫面是否有勝利救星。

    public TrojanwarStatusList TrojanStatus;
    private int Trojan_FrameCount;
    private int Trojan_WaveCount;
    private int Trojan_DirtyLimit_Atk;
    private int Trojan_DirtyLimit_Def;
    private bool Trojan_NeedDirtyWord_HalfPeople = false; //是否需要顯示 連線異常, half people
    private bool Trojan_NeedDirtyWord_NoPeople = false; //是否需要顯示 no people
    public int Trojan_PlaySpeed;
    private RNet_TrojanPvpInfo cachedTrojanAtker;
    private RNet_TrojanPvpInfo cachedTrojanDefer;
    private static Dictionary<string, int> hb;

    /// <summary>
    /// Allocates the replay data, troop level holders, 100-byte troop buffers, 30 skill slots and
    /// the dragon skill set, then runs ClearBattleData; CanUseRebelAgain is set false after that
    /// call.
    /// </summary>
    public FightDataManage()
    {
        DeadingList = new List<int>();
        Rebel_AgainList = new List<int>();
        _ReplayData = new RNetd_Replay();
        _ReplayData.Init();
        _AttackerTroopLv = new RDBTroopS_Lv();
        _DefenceTroopLv = new RDBTroopS_Lv();
        _TempFightResult = new RNet_FightResult();
        _SendTroopS = new byte[100];
        _SendTotalTroopS = new byte[100];
        _SkillColdDown = new FightDataManage.CanCastMagic[30];
        _DragonSkillS = new MagicSkillS(1);
        MagicNode = new RNetd_Replay_Node();
        ClearBattleData();
        CanUseRebelAgain = false;
    }

    /// <summary>
    /// Created on the first read and reused after that; GameReStart resets its state rather than
    /// replacing the object.
    /// </summary>
    public static FightDataManage Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new FightDataManage();
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// Clears battle and temporary data, then returns the kind, PvP state, exit type and screen
    /// status to their starting values, so the next battle begins as a non-PvP mission.
    /// </summary>
    public void GameReStart()
    {
        ClearBattleData();
        ClearTempBattleData();

        _BattleKind = Kind.Mission;
        PvpStatus = FightDataManage.PvpKind.None;
        ExitType = FightDataManage.ExitKind.None;
        _ManageStatus = status.None;
    }

    public RDBReplay Replay { get { return _Replay; } }

    public int ReplayVersion { get { return _ReplayVersion; } }

    public byte DefIsboss { get { return _DefIsboss; } }
    public byte DragonStyle { get { return _DragonStyle; } }

    public byte BeginerAmbushReplay { get { return _BeginerAmbushReplay; } }

    public bool IsReplay()
    {
        return _BattleKind == Kind.Replay;
    }

    public byte DragonSkillManualStatus
    {
        set
        {
            _DragonSkillManualStatus = value;
        }
        get
        {
            return _DragonSkillManualStatus;
        }
    }
    
    /// <summary>
    /// The setter stores the plain value in _NowIDFake and the value XOR 584936 in __NowID; the
    /// getter XORs again, so setting 3 stores 584939 and reads back 3.
    /// </summary>
    private int _NowID
    {
        set
        {
            _NowIDFake = value;
            __NowID = value ^ 584936;
        }
        get
        {
            return __NowID ^ 584936;
        }
    }
    /// <summary>
    /// Returns the ID only for non-PvP Mission or Education battles with an ID from 1 to 151; for
    /// example, ID 152, ID 0 or any PvP battle gives 0.
    /// </summary>
    public int GetMissionID()
    {
        if ((_BattleKind == Kind.Mission || _BattleKind == Kind.Education) && PvpStatus == PvpKind.None && _NowID <= 151 && _NowID > 0)
            return _NowID;
        else
            return 0;
    }
    
    public byte[] SendTotalTroopS
    {
        get
        {
            return _SendTotalTroopS;
        }
    }
    /// <summary>
    /// Same XOR 584936 scheme as _NowID.
    /// </summary>
    private int _BreakPoint
    {
        set
        {
            _BreakPointFake = value;
            __BreakPoint = value ^ 584936;
        }

        get
        {
            return __BreakPoint ^ 584936;
        }
    }
    /// <summary>
    /// Same XOR 584936 scheme as _NowID.
    /// </summary>
    private int _SendTroopNumber
    {
        set
        {
            _SendTroopNumberFake = value;
            __SendTroopNumber = value ^ 584936;
        }
        get
        {
            return __SendTroopNumber ^ 584936;
        }
    }
    public bool IsBattleWin
    {
        get
        {
            return _IsBattleWin;
        }
    }

    /// <summary>
    /// Same XOR 584936 scheme as _NowID.
    /// </summary>
    private int _AliveTroopNumber
    {
        set
        {
            _AliveTroopNumberFake = value;
            __AliveTroopNumber = value ^ 584936;
        }
        get
        {
            return __AliveTroopNumber ^ 584936;
        }
    }

    private byte _MagicBottleUseNum
    {
        set
        {
            // The first write while _UseFirstSkillFree is false only sets that flag and returns,
            // so that cast neither stores a new count nor takes bottles.
            if (_UseFirstSkillFree == false)
            {
                _UseFirstSkillFree = true;
                return;
            }
            else
            {
                // Later writes take from Main.SaveData.MagicBottleNum only the increase over the
                // last stored count: with a stored 3 and a new 5, two bottles are taken. Equal or
                // lower values, such as a reset to 0, are just stored.
                if (value > _MagicBottleUseNumFake)
                {
                    if (Main.SaveData.MagicBottleNum >= (byte)(value - _MagicBottleUseNumFake))
                    {
                        Main.SaveData.MagicBottleNum -= (byte)(value - _MagicBottleUseNumFake);
                    }
                    else
                    {
                        // When the player holds fewer bottles than the increase, the total is set
                        // to 0 and an error is logged, but the new count is still stored.
                        Main.SaveData.MagicBottleNum = 0;
                        Debug.LogError(string.Format("水瓶不足:_MagicBottleUseNumFake={0}, value={1}, MagicBottleNum={2}",
                            _MagicBottleUseNumFake.ToString(), value.ToString(), Main.SaveData.MagicBottleNum.ToString()));
                    }
                }
            }

            _MagicBottleUseNumFake = value;
            __MagicBottleUseNum = GlobalFunction.Int_To_Byte(value ^ 101);
        }
        get
        {
            return GlobalFunction.Int_To_Byte(__MagicBottleUseNum ^ 101);
        }
    }

    /// <summary>
    /// Counts the sent general as 0 or 1, based only on whether _SendGeneralID is nonzero.
    /// </summary>
    public int UseGeneralNum 
    {
        get
        {
            if (_SendGeneralID == 0)
                return 0;
            else
                return 1;
        }
    }
 

    /// <summary>
    /// Same XOR 584936 scheme; _ColdDownFake, the plain copy, is public.
    /// </summary>
    private int _ColdDown
    {
        set
        {
            _ColdDownFake = value;
            __ColdDown = value ^ 584936;
        }
        get
        {
            return __ColdDown ^ 584936;
        }
    }

    /// <summary>
    /// These accessors index _SkillColdDown directly, so index must lie between 0 and 29.
    /// </summary>
    public float Get_SkillfillAmount(int index)
    {
        return _SkillColdDown[index].fillAmount();
    }

    public bool Get_SkillColding(int index)
    {
        return _SkillColdDown[index].Colding;
    }

    public int Get_SkillColdDown(int index)
    {
        return _SkillColdDown[index].ColdDown;
    }

    public int Get_SkillMaxColdDown(int index)
    {
        return _SkillColdDown[index].MaxColdDown;
    }

	/// <summary>
	/// Returns the guild sound of the first slot holding SkillID, or 0 when no slot does.
	/// </summary>
	public ushort Get_Guild_Skill_Sound(ushort SkillID)
	{
        for (int i = 0; i < _SkillColdDown.Length; ++i )
		{
            if (_SkillColdDown[i].ID == SkillID)
            {
                return _SkillColdDown[i].GuildSkillSound;
            }
		}

		return 0;
	}

    /// <summary>
    /// Returns the first slot index holding SkillID; no match also yields 0, the same result as a
    /// match in slot 0.
    /// </summary>
    public int Get_SkillCold_Tag(ushort SkillID)
    {
        for (int i = 0; i < _SkillColdDown.Length; ++i)
        {
            if (_SkillColdDown[i].ID == SkillID)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// The cooldown is Value times TroJan_StartBattle on both the max and the current count, so
    /// Value 3 gives 60; any slot highlight is then cleared.
    /// </summary>
    private void Set_SkillColdDown(int index, int Value)
    {
        _SkillColdDown[index].MaxColdDown = Value * TroJan_StartBattle;
        _SkillColdDown[index].ColdDown = Value * TroJan_StartBattle;

        _SkillColdDown[index].Colding = true;

        if (Main.UIManager.UISkillLaunch != null)
        {
            Main.UIManager.UISkillLaunch.ClearSkillSlotLight();
        }
    }

    /// <summary>
    /// Sets only the ID and energy cost; the slot's cooldown state is left as it is.
    /// </summary>
    public void Set_SkillColdDownSkillID(int index, ushort SkillID,byte Energy)
    {
        _SkillColdDown[index].ID = SkillID;
        _SkillColdDown[index].Energy = Energy;
    }

    public  byte Get_Guild_Skill_Energyn(int index)
    {
        return _SkillColdDown[index].Energy;
    }

    /// <summary>
    /// Casts a list skill without the coin prompt; _Target_HeroID is cleared first, so
    /// UseDragonSkillWithoutCoin does not schedule MagicNode for an earlier target.
    /// </summary>
    public void CastBattleListMagic(int index)
    {
        _Target_HeroID = 0;

        if (_SkillColdDown[index].Colding == true)
        {
            return;
        }
        ushort effectID = _SkillColdDown[index].ID;

        UseDragonSkillWithoutCoin(_SkillColdDown[index].ID);//技能發動
        // Targeted effects skip the cooldown, the use count and the bottle spending here.
        if (GlobalFunction.IsTargetedEffect(effectID) == false)
        {
            UI_MenuList.IncUseSkillNum();
            _SkillColdDown[index].StartColdDown();//技能冷卻
            // The compound add reads the decoded count and writes through the setter, which takes
            // bottles from the save data.
            _MagicBottleUseNum += _SkillColdDown[index].Energy;//扣除水瓶
        }

        Main.UIManager.UIMenuList.ReSetMagicList();
    }

    /// <summary>
    /// Casts a hero, coin or guild skill from a list slot. Targeted effects are only armed: the
    /// target fields are set, matching slot and menu images light up, and the manual status is
    /// chosen, with no cooldown or cost yet. Other effects pay and cool down at once, then cast
    /// through UseDragonSkill after the hero intro on the hero's first use, or through
    /// UseDragonSkillWithoutCoin afterwards.
    /// </summary>
    public void CastBattleListCoinMagic(int index)
    {
        if (_SkillColdDown[index].Colding == true)
        {
            return;
        }
        ushort effectID = _SkillColdDown[index].ID;
        byte HeroID = GlobalFunction.GetHeroIDByEffectID(effectID);

        if (GlobalFunction.IsTargetedEffect(effectID) == true)
        {
            // Hero 7's targeted skill needs CanUseRebelAgain; without it the player is told to
            // send a troop first and nothing is armed.
            if (HeroID == 7 && CanUseRebelAgain == false)
            {
                GlobalFunction.MessageBox("訊息", "請先派出一支部隊");
                return;
            }

            _Target_HeroID = HeroID;
            _Target_SkillID = effectID;
            _Target_ColdDownIndex = index;
            //圖片亮起
            EffectData target_effectData = new EffectData();
            ushort kind = 0;
            ushort skill = 0;
            ushort replaceSkill = 0;
            // Works out which effect each launch slot holds and lights every slot with an Index
            // above 0 that holds this effect.
            for (int i = 0; i < MainSceneManager.SkillLaunchData.Length; i++)
            {
                switch (MainSceneManager.SkillLaunchData[i].Kind)
                {
                    case 1://九鼎
                        kind = (ushort)GlobalFunction.GetDragonSkillID();
                        break;

                    case 2://工會
                        // Guild slots use table row ID+1, and the effect is that row's SkillID
                        // plus its GLv, so SkillID 500 with GLv 2 gives 502.
                        replaceSkill = (ushort)(MainSceneManager.SkillLaunchData[i].ID + 1);

                        var guildSkillData = Main.TableManager.GetGuildSkillData(replaceSkill);
                        skill = guildSkillData.GLv;
                        kind = (ushort)(Main.TableManager.GetGuildSkillData(replaceSkill).SkillID + skill);

                        break;

                    case 3://魔王
                        // Hero slots use effect_ID1 plus level minus one, so a level-3 hero with
                        // effect_ID1 1000 gives 1002.
                        skill = (ushort)(MainSceneManager.SkillLaunchData[i].LV - 1);
                        kind = (ushort)(Main.TableManager.GetHeroData((byte)MainSceneManager.SkillLaunchData[i].ID).effect_ID1 + skill);
                        break;
                }

                if (kind == effectID && MainSceneManager.SkillLaunchData[i].Index > 0)
                {
                    Main.UIManager.UISkillLaunch.GetReadySkillSLotLight(MainSceneManager.SkillLaunchData[i].Index);
                }
            }

            // Menu light style is 0 for a dragon skill, 1 for a coin skill and 2 for a guild
            // skill, tested in that order.
            if (Main.UIManager.UIMenuList != null)
            {
                if (GlobalFunction.CheckIsSkill(effectID) == true)
                {
                    Main.UIManager.UIMenuList.GetReadyDragonSkillLight((ushort)index, 0);   //亮起九鼎技能圖片
                }
                else if (GlobalFunction.CheckIsCoinSkill(effectID) == true)
                {
                    Main.UIManager.UIMenuList.GetReadyDragonSkillLight((ushort)index, 1);
                }
                else if (GlobalFunction.CheckIsGuildSkill(effectID) == true)
                {
                    Main.UIManager.UIMenuList.GetReadyDragonSkillLight((ushort)index, 2);   //亮起工會技能圖片
                }

            }

            EffectData effectData = Main.TableManager.GetEffectData(effectID);
            // Set2 kinds 14, 15, 16, 19, 20 and 21 each become the manual status of the same
            // number; any other kind leaves the current manual status unchanged.
            switch (effectData.Set2)
            {
                case 14:
                    DragonSkillManualStatus = 14;//呆呆技能
                    break;
                case 15:
                    DragonSkillManualStatus = 15;//紅菇菇技能
                    break;
                case 16:
                    DragonSkillManualStatus = 16;//綠菇菇技能
                    break;
                case 19:
                    DragonSkillManualStatus = 19;//火女技能
                    break;
                case 20:
                    DragonSkillManualStatus = TroJan_StartBattle;//烏龍魚技能
                    break;
                case 21:
                    DragonSkillManualStatus = 21;//呆呆白的技能
                    break;
                default://藍技能
                    break;
            }

        }
        else
        {
            _Target_HeroID = 0;
            _Target_SkillID = 0;
            // For non-targeted effects, the cooldown, bottle spending and use count apply before
            // the cast itself.
            _SkillColdDown[index].StartColdDown();//技能冷卻
            _MagicBottleUseNum += _SkillColdDown[index].Energy;//扣除水瓶
            UI_MenuList.IncUseSkillNum();
            if (Main.UIManager.UISkillLaunch != null)
            {
                Main.UIManager.UISkillLaunch.ClearSkillSlotLight();
            }

            //射擊類技能(風神 & 雷神 & 火縮)
            if (Main.BeginerManager.BeginerCheck(99)
                 && !Main.BeginerManager.BeginerCheck(101)
                 && !Main.BeginerManager.BeginerCheck(102)
                 && Main.BeginerManager.BeginerCheck(103))
            {
                //干擾初心者教學導致的神力奔放在莉莉魔王後仍然停留在技能介面點擊技能按鈕後回到戰鬥技能選擇介面
                if (Main.BeginerManager.BeginerCheck(85))
                {
                    Main.BeginerManager.BeginerFinish(85);
                }
                // In the tutorial state tested above, the menu returns to the battle list instead
                // of the magic list.
                Main.UIManager.UIMenuList.ReSetBattleList();
            }
            else
            {
                Main.UIManager.UIMenuList.ReSetMagicList();
            }

            // On a hero's first cast, the hero is remembered, the status switches to HeroTaunt, UI
            // 53 is shown, and the hero intro calls UseDragonSkill when it ends; later casts skip
            // the intro.
            if (_ShownHeroIDList.Contains(HeroID) == false)
            {
                _ShownHeroIDList.Add(HeroID);

                status BattleStatus = _ManageStatus;

                _ManageStatus = status.HeroTaunt;

                Main.UIManager.ShowGameUI(53, true);
                Main.UIManager.UIHeroCoinBattle.PlayHeroCast(HeroID, new Action(() =>
                {
                    UseDragonSkill(effectID);
                }));
            }
            else
            {
                UseDragonSkillWithoutCoin(effectID);
            }
        }
    }
    /// <summary>
    /// Ticks each of the 30 slots once per call; the bound must match the array size made in the
    /// constructor.
    /// </summary>
    void Run_SkillColdDown()
    {
        for (int i = 0; i < 30; i++ )
        {
            _SkillColdDown[i].RunColdDown();
        }
    }

    /// <summary>
    /// An ID that is not in the dragon skill set reports true, as if still cooling.
    /// </summary>
    public bool Get_DragonSKillColding(int ID)
    {
        for (int i = 0; i < _DragonSkillS.Count(); i++ )
        {
            if (_DragonSkillS[i].ID == ID)
            {
                return _DragonSkillS[i].Colding;
            }
        }
        return true;
    }
    /// <summary>
    /// Returns 0 for an ID that is not in the set.
    /// </summary>
    public float Get_DragonSkillfillAmount(int ID)
    {
        for (int i = 0; i < _DragonSkillS.Count(); i++ )
        {
            if (_DragonSkillS[i].ID == ID)
            {
                return _DragonSkillS[i].fillAmount();
            }
        }
        return 0.0f;
    }

    /// <summary>
    /// Unlike the lookups, this does not stop at the first match; it starts the cooldown of every
    /// entry with the ID.
    /// </summary>
    public void Start_DragonSkillColdDwon(int ID)
    {
        for (int i = 0; i < _DragonSkillS.Count(); i++)
        {
            if (_DragonSkillS[i].ID == ID)
            {
                _DragonSkillS[i].StartColdDown();
            }
        }
    }
    /// <summary>
    /// Stops at the first matching entry; if that entry is cooling, only the slot highlight is
    /// cleared.
    /// </summary>
    public void GetReadyCastDragonSkill(int ID)
    {
        for (int i = 0; i < _DragonSkillS.Count(); i++)
        {
            if (_DragonSkillS[i].ID == ID)
            {
                if (_DragonSkillS[i].Colding == false)
                {
                    GetReadyCastDragonSkill(_DragonSkillS[i].ID);
                }
                else if (Main.UIManager.UISkillLaunch != null)
                {
                    Main.UIManager.UISkillLaunch.ClearSkillSlotLight();
                }

                break;
            }
        }
    }

    /// <summary>
    /// Same XOR 101 scheme as _MagicBottleUseNum, without the bottle spending.
    /// </summary>
    private byte _GoldTreasure
    {
        set
        {
            _GoldTreasureFake = value;
            __GoldTreasure = GlobalFunction.Int_To_Byte(value ^ 101);
        }
        get
        {
            return GlobalFunction.Int_To_Byte(__GoldTreasure ^ 101);
        }
    }
    /// <summary>
    /// Same XOR 101 scheme as _GoldTreasure.
    /// </summary>
    private byte _TotalGetTreasure
    {
        set
        {
            _TotalGetTreasureFake = value;
            __TotalGetTreasure = GlobalFunction.Int_To_Byte(value ^ 101);
        }

        get
        {
            return GlobalFunction.Int_To_Byte(__TotalGetTreasure ^ 101);
        }
    }
    /// <summary>
    /// Public counter kept with the XOR 584936 scheme; _DieArmyNumsFake keeps the plain value.
    /// </summary>
    public int DieArmyNums
    {
        set
        {
            _DieArmyNumsFake = value;
            _DieArmyNums = value ^ 584936;
        }

        get
        {
            return _DieArmyNums ^ 584936;
        }
    }
    /// <summary>
    /// Same scheme as DieArmyNums, with _DieBuildingNumsFake as the plain copy.
    /// </summary>
    public int DieBuildingNums
    {
        set
        {
            _DieBuildingNumsFake = value;
            _DieBuildingNums = value ^ 584936;
        }

        get
        {
            return _DieBuildingNums ^ 584936;
        }
    }

    public RClient_CanGetRes CanGetResData
    {
        get
        {
            return canGetResData;
        }
    }

    public RNet_PvpEqiInfo[] AtkPvpEqiInfoAy
    {
        set
        {
            _AtkPvpEqiInfoAy = value;
        }
        get
        {
            return _AtkPvpEqiInfoAy;
        }
    }

    public RNet_PvpEqiInfo[] DefPvpEqiInfoAy
    {
        set
        {
            _DefPvpEqiInfoAy = value;
        }
        get
        {
            return _DefPvpEqiInfoAy;
        }
    }

    /// <summary>
    /// Starts from an Init() default and replaces it with the last entry whose NPCID matches, so
    /// duplicates resolve to the later entry.
    /// </summary>
    public BuffNPCData GetNpcBuff(ushort NpcID, bool Atk = true)
    {
        BuffNPCData Data = new BuffNPCData();
        Data.Init();

        if (Atk == true)
        {
            for (int i = 0; i < AtkBuff.Count; i++)
            {
                if (AtkBuff[i].NPCID == NpcID)
                {
                    Data = AtkBuff[i];
                }
            }
        }
        else
        {
            for (int i = 0; i < DefBuff.Count; i++)
            {
                if (DefBuff[i].NPCID == NpcID)
                {
                    Data = DefBuff[i];
                }
            }
        }

        return Data;
    }

    /// <summary>
    /// Returns the HP buff of the last matching entry on the chosen side, or 0 when none matches.
    /// </summary>
    public ushort GetHPBuff(ushort NpcID, bool Atk = true)
    {
        ushort HP = 0;
        if (Atk == true)
        {
            for (int i = 0; i < AtkBuff.Count; i++)
            {
                if (AtkBuff[i].NPCID == NpcID)
                {
                    HP = AtkBuff[i].HP;
                }
            }
        }
        else
        {
            for (int i = 0; i < DefBuff.Count; i++)
            {
                if (DefBuff[i].NPCID == NpcID)
                {
                    HP = DefBuff[i].HP;
                }
            }
        }

        return HP;
    }
    /// <summary>
    /// Only the attacker list is searched; AtkTroop picks the bonus against troops or the bonus
    /// against buildings.
    /// </summary>
    public ushort GetAtkDamegeBuff(ushort NpcID, bool AtkTroop = true)
    {
        ushort Damege = 0;

        for (int i = 0; i < AtkBuff.Count; i++)
        {
            if (AtkBuff[i].NPCID == NpcID)
            {
                if (AtkTroop == true)
                {
                    Damege = AtkBuff[i].ActOfTroop;
                }
                else
                {
                    Damege = AtkBuff[i].ActOfBuild;
                }
            }
        }

        return Damege;
    }


    /// <summary>
    /// Defender counterpart of GetAtkDamegeBuff, searching only DefBuff.
    /// </summary>
    public ushort GetDefDamegeBuff(ushort NpcID, bool AtkTroop = true)
    {
        ushort Damege = 0;

        for (int i = 0; i < DefBuff.Count; i++)
        {
            if (DefBuff[i].NPCID == NpcID)
            {
                if (AtkTroop == true)
                {
                    Damege = DefBuff[i].ActOfTroop;
                }
                else
                {
                    Damege = DefBuff[i].ActOfBuild;
                }
            }
        }

        return Damege;
    }

    /// <summary>
    /// 剩餘Troop血量
    /// </summary>
    public Dictionary<int, int> UnitNowHpData
    {
        get 
        {
            // Created on first read, and again on the next read after null is assigned.
            if (_UnitNowHpData == null)
            {
                _UnitNowHpData = new Dictionary<int, int>();
            }
            return _UnitNowHpData;
        }
        set
        {
            _UnitNowHpData = value;
        }
    }
    /// <summary>
    /// Adds only new positions and raises CanGoListChange; a duplicate returns false and leaves the
    /// flag alone.
    /// </summary>
    public bool AddCanGoList(RBlockPos BlockPos)
    {
        if (CanGoList.Contains(BlockPos) == false)
        {
            CanGoList.Add(BlockPos);

            CanGoListChange = true;

            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes the position and raises the flag only when it is present.
    /// </summary>
    public bool RemoveCanGoList(RBlockPos BlockPos)
    {
        if (CanGoList.Contains(BlockPos) == true)
        {
            CanGoList.Remove(BlockPos);

            CanGoListChange = true;
            return true;
        }

        return false;
    }

    public bool AddBattlePointList(RBlockPos BlockPos)
    {
        if (BattlePointList.Contains(BlockPos) == false)
        {
            BattlePointList.Add(BlockPos);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns 0 when no levels are loaded or NPCID is past the end; otherwise returns the level
    /// stored at that NPC ID.
    /// </summary>
    public byte GetAttackTroopLv(byte NPCID)
    {
        if (_AttackerTroopLv.IsNull() == true)
        {
            return 0;
        }

        if (NPCID < 0)
        {
            return 0;
        }

        if (NPCID >= _AttackerTroopLv.Length)
        {
            return 0;
        }

        return _AttackerTroopLv[NPCID];
    }

    public byte GetDefenceTroopLv(byte NPCID)
    {
        if (_DefenceTroopLv.IsNull() == true)
        {
            return 0;
        }

        if (NPCID < 0)
        {
            return 0;
        }

        if (NPCID >= _DefenceTroopLv.Length)
        {
            return 0;
        }

        return _DefenceTroopLv[NPCID];
    }

    

    public bool ShowingBoss
    {
        get
        {
            return _ShowingBoss;
        }
        set
        {
            // Setting true takes effect only while the status is Battle; in any other status the
            // value is just stored.
            if (value == true)
            {
                if (_ManageStatus == status.Battle)
                {
                    _ShowCount = 0;

                    _ManageStatus = status.ShowBoss;

                    // The boss BGM plays unless Main.FightDataManager's BeginerAmbushReplay is 1.
                    // When this instance's value is 1, the status goes straight back to Battle
                    // with sound 15 and no boss effect.
                    if (Main.FightDataManager.BeginerAmbushReplay != 1)
                    {
                        Main.SoundManager.PlayBossBGM();
                    }

                    if (BeginerAmbushReplay != 1)
                    {
                        ShowBossEffect();
                    }
                    else
                    {
                        _ManageStatus = status.Battle;
                        Main.SoundManager.PlaySound((ushort)15);
                    }

                    // Replay versions 100 and 101 leave _ShowingBoss and the depth table
                    // untouched; any other version sets the flag, marks CanGoList dirty and calls
                    // updateDepthTable.
                    switch (ReplayVersion)
                    {
                        case 100:
                        case 101:
                            {
                                break;
                            }
                        default:
                            {
                                _CanGoListChange = true;

                                _ShowingBoss = true;

                                updateDepthTable();
                                break;
                            }
                    }
                }
                else
                {
                    _ShowingBoss = value;
                }
            }
            else
            {
                _ShowingBoss = value;
            }
        }
    }
    public bool CanGoListChange
    {
        set
        {
            _CanGoListChange = value;
        }
        get
        {
            return _CanGoListChange;
        }
    }

    public int FrameCount
    {
        get
        {
            return _FrameCount;
        }
    }

    /// <summary>
    /// 施放九鼎技能，需詢問玩家是否使用九鼎幣。
    /// </summary>
    public void UseDragonSkill(ushort Skill)
    {
        // Stops without effect for skill 0, for an ID failing CheckSkillID, or for one whose table
        // row ID differs.
        if (Skill == 0)
        {
            return;
        }

        if (GlobalFunction.CheckSkillID(Skill) == false)
        {
            return;
        }

        EffectData data = Main.TableManager.GetEffectData(Skill);

        if (data.ID != Skill)
        {
            return;
        }

        DragonSkillStatus = Skill;
        // An effect of type 3 with Set2 14, 15, 16, 19, 20 or 21 sets the matching manual status;
        // every other case sets 0.
        if (data.Type == 3)
        {
            switch (data.Set2)
            {
                case 14:
                    DragonSkillManualStatus = 14;
                    break;
                case 15:
                    DragonSkillManualStatus = 15;
                    break;
                case 16:
                    DragonSkillManualStatus = 16;
                    break;
                case 19:
                    DragonSkillManualStatus = 19;
                    break;
                case 20:
                    DragonSkillManualStatus = TroJan_StartBattle;
                    break;
                case 21:
                    DragonSkillManualStatus = 21;
                    break;
                default:
                    DragonSkillManualStatus = 0;
                    break;
            }
        }
        else
        {
            DragonSkillManualStatus = 0;
        }

        if (_BattleKind != Kind.Replay)
        {
            // Outside replays the cast is recorded at the current frame, which is cut to ushort,
            // so frames past 65535 wrap.
            _ReplayData.AddNode((ushort)_FrameCount, DragonSkillStatus);
        }

        _ShowCount = 0;
        Main.SoundManager.PlaySound((ushort)112, 4);

        //施放技能後的演出時間鎖住操作
        Main.ContralManager.IsLockTouch = true;
        // Unlike UseDragonSkillWithoutCoin, this always enters ShowDragonCoin, even for manual
        // skills.
        _ManageStatus = status.ShowDragonCoin;
        UI_BattleMessage.SetUIStyle(UI_BattleMessage.STYLE_DRAGONCOIN_SHOW);
         
        // With an armed target, MagicNode is scheduled for the next frame and troop sending waits
        // five frames; at frame 100 that is frame 101 and frame 105.
        if (_Target_HeroID > 0 && _Target_SkillID > 0)
        {
            MagicNode.Count = (ushort)(_FrameCount + 1);
            _NextSendTroopFrame = _FrameCount + 5;
      
        }
    }

    /// <summary>
    /// 施放技能，不需詢問玩家是否使用九鼎幣
    /// </summary>
    public void UseDragonSkillWithoutCoin(ushort Skill)
    {
        // Same checks as UseDragonSkill.
        if (Skill == 0)
        {
            return;
        }

        if (GlobalFunction.CheckSkillID(Skill) == false)
        {
            return;
        }

        EffectData data = Main.TableManager.GetEffectData(Skill);

        if (data.ID != Skill)
        {
            return;
        }

        DragonSkillStatus = Skill;
        // Reset first, so an effect that is not type 3 ends with manual status 0.
        DragonSkillManualStatus = 0;

        if (data.Type == 3)
        {
            switch (data.Set2)
            {
                case 14:
                    DragonSkillManualStatus = 14;
                    break;
                case 15:
                    DragonSkillManualStatus = 15;
                    break;
                case 16:
                    DragonSkillManualStatus = 16;
                    break;
                case 19:
                    DragonSkillManualStatus = 19;
                    break;
                case 20:
                    DragonSkillManualStatus = TroJan_StartBattle;
                    break;
                case 21:
                    DragonSkillManualStatus = 21;
                    break;
                default:
                    DragonSkillManualStatus = 0;
                    break;
            }
        }

        if (_BattleKind != Kind.Replay)
        {
            _ReplayData.AddNode((ushort)_FrameCount, DragonSkillStatus);
        }

        _ShowCount = 0;

        Main.ContralManager.IsLockTouch = true;

        // Only automatic skills switch to ShowDragonSkill and start the effect; manual kinds leave
        // _ManageStatus unchanged.
        if (DragonSkillManualStatus == 0)
        {
            _ManageStatus = status.ShowDragonSkill;
            StartDragonSkillEffect();
        }

        if (_Target_HeroID > 0 && _Target_SkillID > 0)
        {
            MagicNode.Count = (ushort)(_FrameCount + 1);
            _NextSendTroopFrame = _FrameCount + 5;
        }
    }

    /// <summary>
    /// 準時施放
    /// </summary>
    public void GetReadyCastDragonSkill(ushort Skill)
    {
        // Arms a dragon skill: it lights the dragon skill image and every kind-1 launch slot, and
        // keeps DragonSkillStatus only for manual kinds; other effects are cancelled at once.
        if (Skill == 0)
        {
            return;
        }
    
        if (GlobalFunction.CheckSkillID(Skill) == false)
        {
            return;
        }

        EffectData data = Main.TableManager.GetEffectData(Skill);

        if (data.ID != Skill)
        {
            return;
        }

        DragonSkillStatus = Skill;

        if (Main.UIManager.UIMenuList != null)
        {
            Main.UIManager.UIMenuList.GetReadyDragonSkillLight(Skill, 0);//亮起九鼎技能圖片

            for (int i = 0; i < MainSceneManager.SkillLaunchData.Length; i++)
            {
                if (MainSceneManager.SkillLaunchData[i].Kind == 1)
                {
                    Main.UIManager.UISkillLaunch.GetReadySkillSLotLight(MainSceneManager.SkillLaunchData[i].Index);
                }
            }
        }

        if (data.Type == 3)
        {
            switch (data.Set2)
            {
                case 14:
                    DragonSkillManualStatus = 14;//呆呆技能
                    break;
                case 15:
                    DragonSkillManualStatus = 15;//紅菇菇技能
                    break;
                case 16:
                    DragonSkillManualStatus = 16;//綠菇菇技能
                    break;
                case 19:
                    DragonSkillManualStatus = 19;//火女技能
                    break;
                case 20:
                    DragonSkillManualStatus = TroJan_StartBattle;//烏龍魚技能
                    break;
                case 21:
                    DragonSkillManualStatus = 21;//呆呆白的技能
                    break;
                default:
                    // CancelCastSkill resets DragonSkillStatus to 0 and clears every light turned
                    // on above.
                    CancelCastSkill();
                    break;
            }
        }
        else
        {
            CancelCastSkill();
        }
    }

    /// <summary>
    /// Clears both skill statuses, MagicNode's frame and troop, all three target fields, and the
    /// menu and slot lights.
    /// </summary>
    public void CancelCastSkill()
    {
        DragonSkillStatus = 0;
        DragonSkillManualStatus = 0;

        MagicNode.Count = 0;
        MagicNode.TroopID = 0;

        _Target_HeroID = 0;
        _Target_SkillID = 0;
        _Target_ColdDownIndex = 0;

        if (Main.UIManager.UIMenuList != null)
        {
            Main.UIManager.UIMenuList.ClearDragonSkillLight();
        }

        if (Main.UIManager.UISkillLaunch != null)
        {
            Main.UIManager.UISkillLaunch.ClearSkillSlotLight();
        }
    }
}
