/*
 * Keeps one shared player record for the running game and exposes its fields as properties, most
 * of which read and write a single RDBRoleSave held in _Save. The first read of Instance creates
 * the object, with an empty save record. Server data then arrives in two ways: WriteMainData
 * copies a whole main-info message into the record directly, while the reward methods assign
 * through the property setters so that their side effects run. Those side effects include
 * resource-change entries for the UI, scene-manager values, build checks and rank flags. ClearSave
 * swaps in a fresh record but leaves the fields kept on the instance itself, such as PlayerID, IP,
 * port and server time. Several helpers scan fixed arrays in the record and return -1 when no slot
 * matches.
 */
using System;
using System.Collections.Generic;

using LanmeLor.Memory;

using System.Diagnostics;

public class PlayerData : IMobileNetInfo, IGameReStart
{
    /// <summary>
    /// Starts as null and is set on the first read of Instance; it is never reset, so restarts
    /// reuse the same object.
    /// </summary>
    private static PlayerData s_Instance;

    /// <summary>
    /// The constructor is private, so Instance is the only way to create the object. It builds an
    /// empty save record so that getters reaching into _Save have something to read before
    /// WriteMainData runs.
    /// </summary>
    private PlayerData()
    {
        _Save = new RDBRoleSave();
    }
    public static PlayerData Instance
    {
        get
        {
            // Creates the object on the first call; every later call returns that same object.
            if (s_Instance == null) s_Instance = new PlayerData();
            return s_Instance;
        }
    }

    /// <summary>
    /// Restart handling for IGameReStart simply calls ClearSave, so only values held in _Save and
    /// the GameStart flag are reset.
    /// </summary>
    public void GameReStart()
    {
        ClearSave();
    }

    public void ClearSave()
    {
        // Replaces the whole record instead of clearing its fields, so every save-backed property
        // reads the new record's defaults afterwards. Fields stored directly on this class, such
        // as PlayerID, ProtoSerial, the server time, ChallengeFail and GuildInfo, keep their
        // values.
        _Save = new RDBRoleSave();
        GameStart = false;
    }

    /// <summary>
    /// Backing record for nearly every persistent property. WriteMainData fills it field by field,
    /// and ClearSave and WriteSaveData replace it as a whole.
    /// </summary>
    private RDBRoleSave _Save;

    private bool _GameStart;
    public bool GameStart
    {
        get { return _GameStart; }
        set { _GameStart = value; }
    }

    public string Account
    {
        get { return _Save.AccInfo.Account; }
        set { _Save.AccInfo.Account = value; }
    }

    private string _PassWord = "123123";
    public string PassWord
    {
        // Read-only. The value comes from Main.SystemFile rather than the save record, so
        // ClearSave does not affect it.
        get
        {
            return Main.SystemFile.Password;
        }
    }

    /// <summary>
    /// Held on the instance rather than in _Save, so it outlives ClearSave.
    /// </summary>
    private int _PlayerID;
    public int PlayerID
    {
        get { return _PlayerID; }
        set { _PlayerID = value; }
    }

    public int PlayerOnlineTime
    {
        // Online time and, below, the battle win count pass straight through to Main.SystemFile.
        // They live outside the role save and ClearSave does not touch them.
        get { return Main.SystemFile.OnlineTime; }
        set { Main.SystemFile.OnlineTime = value; }
    }

    public int BattleWinCount
    {
        get { return Main.SystemFile.BattleWinCount; }
        set { Main.SystemFile.BattleWinCount = value; }
    }

    private string _Token = String.Empty;

    // proto
    private int _ProtoSerial;

    // time
    private double _ServerTime;

    public string Token
    {
        // The token is kept in the save record's account info, so ClearSave resets it along with
        // the account name.
        get { return _Save.AccInfo.Token; }
        set { _Save.AccInfo.Token = value; }
    }

    public int ProtoSerial
    {
        // Stored on the instance rather than in the save record, so ClearSave leaves the serial as
        // it was.
        get { return _ProtoSerial; }
        set { _ProtoSerial = value; }
    }

    /// <summary>
    /// The address and port start with these defaults and keep whatever a setter last gave them.
    /// They are not part of the save record.
    /// </summary>
    private string _ip = "127.0.0.1";
    public string IP
    {
        get { return _ip; }
        set { _ip = value; }
    }

    private int _port = 6060;
    public int PORT
    {
        get { return _port; }
        set { _port = value; }
    }

    public DateTime ServerTime
    {
        get
        {
            // The time is stored as a double made by EngineTools.CSharpToDelphiTime, and this
            // getter converts it back with DelphiToCSharpTime on every read.
            return EngineTools.DelphiToCSharpTime(_ServerTime);
        }
        set
        {
            // TimeDiff must be worked out from the DateTime argument before it is converted. For
            // example, a server time of 10:00:05 set against a GlobalFunction.Send_001_Timestamp
            // of 10:00:00 gives a TimeDiff of 5 seconds.
            _timeDiff = value - GlobalFunction.Send_001_Timestamp;
            _ServerTime = EngineTools.CSharpToDelphiTime(value);
        }
    }

    //記錄每個英雄王挑戰的失敗次數
    public Dictionary<int, ushort> ChallengeFail = new Dictionary<int, ushort>();
    /// <summary>
    /// Key into ChallengeFail that ClearChallengeFail and GetChallengeFailMessage use; 0 means no
    /// challenge is selected, and both methods then leave the dictionary alone.
    /// </summary>
    public int tmpChallengeID = 0;

    public void ClearChallengeFail()
    {
        // When tmpChallengeID is already 0, nothing is removed. Otherwise the stored entry for
        // that challenge is dropped, and the key is reset so a second call does nothing.
        if (tmpChallengeID != 0)
        {
            ChallengeFail.Remove(tmpChallengeID);
            tmpChallengeID = 0;
        }
    }

    public ushort GetChallengeFailMessage()
    {
        // A new candidate value is drawn on every call: 515 plus NGUITools.RandomRange(1, 10). A
        // roll of 3, for example, gives 518.
        ushort temp = (ushort)(515 + NGUITools.RandomRange(1, 10));
        ushort temp1 = 0;
        if (tmpChallengeID != 0)
        {
            // Once a challenge has a stored value, later calls return that same value until
            // ClearChallengeFail removes it. For example, the first call with tmpChallengeID 7
            // stores 518 and returns it, and the next call with 7 returns 518 again.
            if (ChallengeFail.TryGetValue(tmpChallengeID, out temp1))
            {
                if (temp1 == 0)
                {
                    // A stored value of 0 is not written back here, so every call for that
                    // challenge returns a newly drawn value.
                    temp1 = temp;
                }
                return temp1;
            }
            else
            {
                // Only a challenge with no entry yet gets its value stored. With tmpChallengeID at
                // 0, the value drawn above is returned without being stored.
                ChallengeFail.Add(tmpChallengeID, temp);
            }
        }
        return temp;
    }
    /// <summary>紀錄同時出擊時dynmap的國家</summary>
    public void Set_CombatGuildPassive(byte index, byte Value)
    {
        // Writes straight into the save record's CombatGuildPassive. WriteMainData replaces that
        // whole member when a main-info message arrives, which discards values set here.
        _Save.CombatGuildPassive[index] = Value;
    }

    /// <summary>取得同時出擊時dynmap的國家</summary>
    public byte Get_CombatGuildPassive(byte index)
    {
        return _Save.CombatGuildPassive[index];
    }

    /// <summary>
    /// Set only by the ServerTime setter; until then it holds a zero TimeSpan.
    /// </summary>
    private TimeSpan _timeDiff;
    public TimeSpan TimeDiff { get { return _timeDiff; } }

    public int UserID
    {
        get { return _Save.AccInfo.UserID; }
        set { _Save.AccInfo.UserID = value; }
    }

    public string PlayerName
    {
        get { return _Save.AccInfo.GameName; }
        set { _Save.AccInfo.GameName = value; }
    }

    public long CommunityID
    {
        get { return _Save.Community.CommunityID; }
        set { _Save.Community.CommunityID = value; }
    }

    public string CommunityName
    {
        get { return _Save.Community.CommunityName; }
        set { _Save.Community.CommunityName = value; }
    }

    public RInvitedFbIdAy InvitedFbIdAy
    {
        get { return _Save.InvitedFbIdAy; }
        set { _Save.InvitedFbIdAy = value; }
    }

    public DateTime RoleBindTime
    {
        get { return _Save.RoleBindTime; }
        set { _Save.RoleBindTime = value; }
    }
    public DateTime DailyGiftTime
    {
        get { return _Save.DailyGiftTime; }
        set { _Save.DailyGiftTime = value; }
    }
    public DateTime LoginMonthTime
    {
        get { return _Save.LoginMonthTime; }
        set { _Save.LoginMonthTime = value; }
    }

    public String ReTryPlayerName
    {
        get { return _Save.ReTryPlayerName; }
        set { _Save.ReTryPlayerName = value; }
    }

    public ushort Lv
    {
        get { return _Save.Lv; }
        set { _Save.Lv = value; }
    }

    public Int32 Exp
    {
        get { return _Save.Exp; }
        set { _Save.Exp = value; }
    }

    public Int32 MaxExp
    {
        get
        {

            // Reads the experience needed for the next level. For example, at Lv 9 this returns
            // the NeedExp of level 10, and it returns 0 once Lv + 1 is above
            // GLOBALCONST.MAX_NUMBER_PLAYER_PLAYERLV.
            UInt16 Maxlv = GlobalFunction.Int_To_Ushort(this.Lv + 1);

            if (Maxlv > GLOBALCONST.MAX_NUMBER_PLAYER_PLAYERLV)
                return 0;

            return Main.TableManager.GetPlayerLvData(Maxlv).NeedExp;
        }
    }

    //龍穴等級
    public Byte DrogenLv
    {
        get
        {
            // Scans the map's building list for the first entry whose ID is 103 and returns its
            // level. It falls back to 1 when there is no such entry.
            for (Int32 i = 0; i < _Save.Map.BuildS.Length; i++)
            {
                if (_Save.Map.BuildS[i].ID == 103)
                    return _Save.Map.BuildS[i].LV;
            }

            return 1;
        }

        set
        {
            // Only the first matching entry is updated, and the value is also copied to the
            // PlayerPrefs key "DragonLv". When no entry has ID 103, neither the record nor
            // PlayerPrefs changes.
            for (Int32 i = 0; i < _Save.Map.BuildS.Length; i++)
            {
                if (_Save.Map.BuildS[i].ID == 103)
                {
                    _Save.Map.BuildS[i].LV = value;
                    UnityEngine.PlayerPrefs.SetInt("DragonLv", (int)value);
                    break;
                }
            }
        }
    }

    //主堡等級
    public Byte CastleLv
    {
        get
        {
            // Same lookup as above but for building ID 101, with the same fallback to 1. MaxFood
            // and MaxStone are based on this level, so with no such building they use the level-1
            // limits.
            for (Int32 i = 0; i < _Save.Map.BuildS.Length; i++)
            {
                if (_Save.Map.BuildS[i].ID == 101)
                    return _Save.Map.BuildS[i].LV;
            }
            return 1;
        }

        set
        {
            // Updates only the first entry with ID 101 and, unlike the setter above, writes
            // nothing to PlayerPrefs. When no entry matches, the value is dropped.
            for (Int32 i = 0; i < _Save.Map.BuildS.Length; i++)
            {
                if (_Save.Map.BuildS[i].ID == 101)
                {
                    _Save.Map.BuildS[i].LV = value;
                    break;
                }
            }
        }
    }

    public Int32 Points
    {
        get { return _Save.PointS; }
        set
        {
            // The points are stored before the checks, and the flags are only looked at while
            // Main.UIManager.UIRank exists. Setting points while it is null skips them entirely.
            _Save.PointS = value;
            if (Main.UIManager.UIRank != null)
            {
                // Bands run from a lower bound that is excluded to an upper bound that is
                // included, read from the N1 of params 113 to 117, and at most one of flags 81 to
                // 85 is set. For example, with N1 values of 100 and 200 for params 113 and 114,
                // both 150 and 200 set flag 81, while 201 falls into the next band. Points at or
                // below the first bound set nothing, and flags are never cleared here.
                if (_Save.PointS > Main.TableManager.GetParm(113).N1
                    && _Save.PointS <= Main.TableManager.GetParm(114).N1)
                {
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(81))
                        Main.SaveData.FlagS.SetFlag_Infinity(81, true);
                }
                else if (_Save.PointS > Main.TableManager.GetParm(114).N1
                    && _Save.PointS <= Main.TableManager.GetParm(115).N1)
                {
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(82))
                        Main.SaveData.FlagS.SetFlag_Infinity(82, true);
                }
                else if (_Save.PointS > Main.TableManager.GetParm(115).N1
                    && _Save.PointS <= Main.TableManager.GetParm(116).N1)
                {
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(83))
                        Main.SaveData.FlagS.SetFlag_Infinity(83, true);
                }
                else if (_Save.PointS > Main.TableManager.GetParm(116).N1
                    && _Save.PointS <= Main.TableManager.GetParm(117).N1)
                {
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(84))
                        Main.SaveData.FlagS.SetFlag_Infinity(84, true);
                }
                else if (_Save.PointS > Main.TableManager.GetParm(117).N1)
                {
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(85))
                        Main.SaveData.FlagS.SetFlag_Infinity(85, true);
                }
            }
        }
    }

    public Int32 Gold
    {
        get { return _Save.Gold; }
        set
        {
            // The change passed to AddResChgObj uses the old gold, so this call must come before
            // the assignment. Going from 500 to 650 reports 150, and a drop reports a negative
            // amount.
            Main.UIManager.AddResChgObj("ICON_016", (value - _Save.Gold), 0, false);
            _Save.Gold = value;
        }
    }

    public Byte Local_Npc_ICON_ID
    {
        get { return _Save.Local_Npc_ICON_ID; }
        set { _Save.Local_Npc_ICON_ID = value; }
    }

    public RDBShieldInfo ShieldInfo
    {
        get { return _Save.ShieldInfo; }
        set { _Save.ShieldInfo = value; }
    }

    public DateTime ShieldTime
    {
        get { return _Save.ShieldTime; }
        set { _Save.ShieldTime = value; }
    }

    public Int32 Food
    {
        get { return _Save.Food; }
        set
        {
            // Reports the change against the old food value first, then stores the new value and
            // copies it to Main.MainSceneManager.FakeFood.
            Main.UIManager.AddResChgObj("ICON_008", (value - _Save.Food), 0, false);
            _Save.Food = value;
            Main.MainSceneManager.FakeFood = value;
        }
    }

    public Int32 MaxFood
    {
        get { return Main.TableManager.GetLevelData(this.CastleLv).foodmax; }
    }

    public Int32 Stone
    {
        get { return _Save.Stone; }
        set
        {
            // Reports the change from the old stone value, stores the new value, copies it to
            // FakeStone, and then runs SceneManage.Instance.UpdatableBuildCheck after the new
            // amount is in place.
            Main.UIManager.AddResChgObj("ICON_009", (value - _Save.Stone), 0, false);
            _Save.Stone = value;
            Main.MainSceneManager.FakeStone = value;
            SceneManage.Instance.UpdatableBuildCheck();
        }
    }

    public Int32 MaxStone
    {
        get { return Main.TableManager.GetLevelData(this.CastleLv).stonemax; }
    }

    public RDBTroopS TroopS
    {
        get { return _Save.TroopS; }
        set { _Save.TroopS = value; }
    }

    public RDBItemS ItemS
    {
        get { return _Save.ItemS; }
        set { _Save.ItemS = value; }
    }

    public RDBItemS2 ItemS2
    {
        get { return _Save.ItemS2; }
        set { _Save.ItemS2 = value; }
    }

    public RDBTech_Tree Tech_Tree
    {
        get { return _Save.Tech_Tree; }
        set { _Save.Tech_Tree = value; }
    }

    public RDBBeginer Beginer
    {
        get { return _Save.Beginer; }
        set { _Save.Beginer = value; }
    }

    public RDBMap Map
    {
        get { return _Save.Map; }
        // Replacing the map also runs the scene's build check. Build_LvUpS and Build_BuffS read
        // from the map, so they change with it.
        set { _Save.Map = value; SceneManage.Instance.UpdatableBuildCheck(); }
    }

    public RDBMission Mission
    {
        get { return _Save.Mission; }
        set { _Save.Mission = value; }
    }

    public RDBBuild_LvUpS Build_LvUpS
    {
        get { return _Save.Map.LvUpInfoS; }
        set { _Save.Map.LvUpInfoS = value; }
    }
    public RDBBuild_BuffS Build_BuffS
    {
        get { return _Save.Map.BuffInfoS; }
        set { _Save.Map.BuffInfoS = value; }
    }

    public DateTime TokenTime { get { return _Save.TokenTime; } }

    public DateTime MonthlyPass_PayDate
    {
        get { return _Save.MonthlyPass_PayDate; }
        set { _Save.MonthlyPass_PayDate = value; }
    }

    public DateTime MonthlyPass_DueDate
    {
        get { return _Save.MonthlyPass_DueDate; }
        set { _Save.MonthlyPass_DueDate = value; }
    }


    public UInt16 CCN
    {
        get { return _Save.CCN; }
        set { _Save.CCN = value; }
    }

    public DateTime FiveSlotTime
    {
        get { return _Save.FiveSlotTime; }
        set { _Save.FiveSlotTime = value; }
    }

    public int ARMP
    {
        get { return _Save.ARMP; }
        set { _Save.ARMP = value; }
    }

    //魔力寶瓶數量
    public Byte MagicBottleNum
    {
        // Shares storage with item quantity slot 14, so a write here is the same as changing
        // ItemS.Quant[14], and the reverse is also true.
        get { return _Save.ItemS.Quant[14]; }
        set { _Save.ItemS.Quant[14] = value; }
    }


    public bool MissionPassed(Int32 ID)
    {
        return _Save.Mission.Pass(ID);
    }

    public Byte MissionRank(Int32 ID)
    {
        return _Save.Mission.Rank(ID);
    }

    public void SetMissionPassed(Int32 ID)
    {
        _Save.Mission.SetPass(ID);
    }

    public void SetMissionRank(Int32 ID, Byte Rank)
    {
        if (Rank == 3)
        {
            Rank = 3;
        }

        _Save.Mission.SetStar(ID, Rank);
    }

    public bool IsTechTreeOpend(Int32 ID)
    {
        return _Save.Tech_Tree.Opened(ID);
    }

    public void SetTechTreeOpen(Int32 ID)
    {
        _Save.Tech_Tree.SetOpen(ID, true);
    }

    public Int32 FindEmty_BuildLvUpInfoS()
    {
        // The search limit shrinks by one for each of the HorusComplete, ArmsComplete and
        // StoneComplete flags that is not set. With 5 slots and two of those flags unset, only
        // slots 0 to 2 are searched.
        int _MAX = _Save.Map.LvUpInfoS.Length;

        if (!Main.SaveData.FlagS.GetFlag_Infinity((int)FLAGSINFINITY.HorusComplete))
            _MAX--;

        if (!Main.SaveData.FlagS.GetFlag_Infinity((int)FLAGSINFINITY.ArmsComplete))
            _MAX--;

        if (!Main.SaveData.FlagS.GetFlag_Infinity((int)FLAGSINFINITY.StoneComplete))
            _MAX--;

        for (int i = 0; i < _MAX; i++)
        {
            // A Serial of 0 marks a free slot. The first free index is returned, or -1 when every
            // searched slot is in use.
            if (_Save.Map.LvUpInfoS[i].Serial == 0)
                return i;
        }

        return -1;
    }

    public Int32 FindEmty_BuildBuffInfoS()
    {
        // Unlike the upgrade-slot search, every buff slot is searched, with no flag-based limit.
        for (int i = 0; i < _Save.Map.BuffInfoS.Length; i++)
        {
            if (_Save.Map.BuffInfoS[i].Serial == 0)
                return i;
        }

        return -1;
    }

    public Int32 Find_BuildLvUpInfoS(Int32 Serial)
    {
        // Zero and negative serials are rejected at once, because 0 marks free slots and would
        // otherwise match the first empty one.
        if (Serial <= 0)
            return -1;

        for (int i = 0; i < _Save.Map.LvUpInfoS.Length; i++)
        {
            if (_Save.Map.LvUpInfoS[i].Serial == Serial)
                return i;
        }

        return -1;
    }

    public Int32 Find_BuildBuffInfoS(Int32 Serial)
    {
        // Same rule as Find_BuildLvUpInfoS: a Serial of 0 or less returns -1 before the scan.
        if (Serial <= 0)
            return -1;

        for (int i = 0; i < _Save.Map.BuffInfoS.Length; i++)
        {
            if (_Save.Map.BuffInfoS[i].Serial == Serial)
                return i;
        }

        return -1;
    }

    public Int32 Get_ShortestTimeBuild()
    {
        Int32 Index = -1;
        Int32 RemainSec = 0;
        // The starting minimum is a large sentinel, and only slots whose remaining time is below
        // it can be chosen. If no slot has a positive _EndTime, Index stays -1.
        Int32 MinSec = 9999999;

        for (int i = 0; i < _Save.Map.LvUpInfoS.Length; i++)
        {
            if (_Save.Map.LvUpInfoS[i]._EndTime > 0.0)
            { //有東西在建造
                // The remaining time is measured from GlobalFunction.ServerDateTime to the slot's
                // EndTime. With 120 seconds left in slot 0 and 45 in slot 2, slot 2 is returned.
                // The strict comparison means a tie keeps the lower index.
                RemainSec = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, _Save.Map.LvUpInfoS[i].EndTime);

                if (RemainSec < MinSec)
                {
                    MinSec = RemainSec;
                    Index = i;
                }
            }

        }

        return Index;
    }

    public RDBAchievement Achievement
    {
        get { return _Save.Achievement; }
        set { _Save.Achievement = value; }
    }

    public RDBMail Mail
    {
        get { return _Save.Mail; }
        set { _Save.Mail = value; }
    }

    public Int32 ReTryID
    {
        get { return _Save.ReTryID; }
        set { _Save.ReTryID = value; }
    }

    public RDBFlagS FlagS
    {
        get { return _Save.FlagS; }
        set { _Save.FlagS = value; }
    }

    public RDB_Event_T_FlagS Event_T_FlagS
    {
        get { return _Save.Event_T_FlagS; }
        set { _Save.Event_T_FlagS = value; }
    }

    public RDBOptionS Options
    {
        get { return _Save.OptionS; }
        set { _Save.OptionS = value; }
    }

    public RDBOnlineReward OnlineReward
    {
        get { return _Save.OnlineReward; }
        set { _Save.OnlineReward = value; }
    }

    public RDBStruggle Struggle
    {
        get { return _Save.Struggle; }
        set { _Save.Struggle = value; }
    }

    public RDBLimitChest LimitChest
    {
        get { return _Save.LimitChest; }
        set { _Save.LimitChest = value; }
    }

    public RDBGloryBattleID GloryBattleID
    {
        get { return _Save.GloryBattleID; }
        set { _Save.GloryBattleID = value; }
    }

    public RDBResearchID ResearchID
    {
        get { return _Save.ResearchID; }
        set { _Save.ResearchID = value; }
    }

    public UInt32 GloryScore
    {
        get { return _Save.GloryScore; }
        set { _Save.GloryScore = value; }
    }

    public Int16 FakeBattleMailCount
    {
        get { return _Save.FakeBattleMailCount; }
        set { _Save.FakeBattleMailCount = value; }
    }

    public rEquipmentInfo Equipment
    {
        get { return _Save.Equipment; }
        set { _Save.Equipment = value; }
    }

    public void WriteAccountData(RNet_Account data)
    {
        // Copies the community ID, the game name and the community name from the account message,
        // and leaves the rest of the account info as it was.
        _Save.Community.CommunityID = data.FBID;
        _Save.AccInfo.GameName = (String)data.GameName;
        _Save.Community.CommunityName = data.FBName;
    }

    public void WriteMainData(ref RNet_MainInfo data)
    {
        // Writes the main-info message directly into the save record, so none of the property
        // setter side effects run: no resource-change entries, no FakeFood or FakeStone update, no
        // build check and no rank flags. Members not assigned here, such as AccInfo, Community and
        // FightBadge, keep their previous values.
        _Save.Lv = (UInt16)data.Lv;
        _Save.Exp = data.Exp;
        _Save.PointS = data.PointS;
        _Save.Gold = data.Gold;
        _Save.ShieldTime = data.ShieldTime;
        _Save.Food = data.Food;
        _Save.Stone = data.Stone;
        // The collections on these lines and down to OnlineReward are taken through their own
        // Clone methods, while the members after them are assigned straight from the message.
        _Save.TroopS = data.TroopS.Clone();
        _Save.ItemS = data.ItemS.Clone();
        _Save.Tech_Tree = data.Tech_Tree.Clone();
        _Save.Map = data.Map.Clone();
        _Save.Mission = data.Mission.Clone();
        _Save.Achievement = data.Achievement.Clone();
        _Save.Beginer = data.Beginer.Clone();
        _Save.Mail = data.Mail.Clone();
        _Save.ReTryID = data.ReTryID;
        _Save.FlagS = (RDBFlagS)data.FlagS.Clone();
        // The options go through the Options property, whose setter only stores into
        // _Save.OptionS, so this has the same effect as the direct assignments around it.
        Options = (RDBOptionS)data.OptionS.Clone();
        _Save.OnlineReward = (RDBOnlineReward)data.OnlineReward.Clone();
        _Save.Local_Npc_ICON_ID = data.Local_Npc_ICON_ID;
        _Save.ShieldInfo = data.ShieldInfo;
        _Save.ReTryPlayerName = data.ReTryPlayerName;

        _Save.Struggle = data.Struggle;

        _Save.GloryBattleID = data.GloryBattleID;
        _Save.GloryScore = (UInt32)data.GloryScore;

        //Token認證時間
        _Save.TokenTime = data.TokenTime;

        _Save.RoleBindTime = data.RoleBindTime;
        _Save.InvitedFbIdAy = data.InvitedFbIdAy;
        _Save.LimitChest = data.LimitChest;
        _Save.MonthlyPass_PayDate = data.MonthlyPass_PayDate;
        _Save.MonthlyPass_DueDate = data.MonthlyPass_DueDate;

        _Save.GuildID = data.GuildID;
        _Save.JoinGuildID = data.JoinGuildID;

        _Save.Equipment = data.Equipment;

        _Save.Explore_Lucky = data.Explore_Lucky;
        _Save.Explore_Spec_FreeTime = data.Explore_Spec_FreeTime;

        _Save.ResearchID = data.ResearchID;

        _Save.ItemS2 = data.ItemS2;

        _Save.SkillS = data.SkillS;

        _Save.KKGiftBox = data.KKGiftBox;

        _Save.DragonStyle = data.DragonStyle;

        _Save.DailyGiftTime = data.DailyGiftTime;
        _Save.LoginMonthTime = data.LoginMonthTime;
        _Save.Event_T_FlagS = data.Event_T_FlagS;

        _Save.CCN = data.CCN;

        _Save.DragonSoul = data.DragonSoul;

        _Save.FiveSlotTime = data.FiveSlotTime;
        _Save.ARMP = data.ARMP;
        _Save.CombatGuildPassive = data.CombatGuildPassive;

        _Save.DragonSkillLv = data.DragonSkillLv;

        _Save.LastAtkRP = data.LastAtkRP;

        _Save.GeneralBag = data.GeneralBag;
        _Save.CoinBag = data.CoinBag;

        _Save.GloriousFreeTime = data.GloriousFreeTime;
        _Save.FreeDrawTime = data.FreeDrawTime;

        _Save.RoleCreateTime = data.RoleCreateTime;

        // trojan
        _Save.Trojan = data.Trojan;
    }

    public void GetBattleReward(RNet_Reward Reward)
    {
        // Item counts are applied first through GlobalFunction.SetupItemNums. Points and resources
        // are then assigned, not added, through their properties, so rank flags are checked and
        // resource changes are reported against the old values.
        GlobalFunction.SetupItemNums(Reward.ItemID, Reward.ItemNum);
        Points = Reward.AddPoint;
        Food = Reward.Food;
        Stone = Reward.Stone;
        Gold = Reward.Money;
        Lv = Reward.LV;
        Exp = Reward.Exp;
    }

    public void GetResearchItem(RDBResearchID ResearchItem)
    {
        // The item being granted is read from the static UI_MailBox.GetResearchItemId rather than
        // from the entries. A value of 0 means there is nothing to grant, and the method returns
        // without changes.
        if (UI_MailBox.GetResearchItemId == 0)
        {
            return;
        }

        for (int i = 0; i < ResearchItem.ID.Length; i++)
        {
            // Only entries whose ID is 0 are granted, and each one uses the same mailbox item ID
            // and its own Num. The item table's Species value decides where the amount goes.
            if (ResearchItem.ID[i] == 0)
            {
                byte Species = Main.TableManager.GetItemData(UI_MailBox.GetResearchItemId).Species;

                switch (Species)
                {
                    case 1://糧食
                        Food += ResearchItem.Num[i];
                        break;

                    case 2://鐵礦
                        Stone += ResearchItem.Num[i];
                        break;

                    case (Byte)enumItemCategory.ITEM:
                        // Item quantities are bytes and are capped at 255. For example, 200 + 20
                        // stores 220, while 250 + 10 stores 255.
                        if (ItemS.Quant[UI_MailBox.GetResearchItemId] + ResearchItem.Num[i].Ushort_To_Byte() < 255)
                        {
                            ItemS.Quant[UI_MailBox.GetResearchItemId] += ResearchItem.Num[i].Ushort_To_Byte();
                        }
                        else
                        {
                            ItemS.Quant[UI_MailBox.GetResearchItemId] = 255;
                        }
                        break;

                    case (Byte)enumItemCategory.TROOP:
                        // Troop item IDs above 500 are reduced by 500 before the troop quantity is
                        // added, so 503 becomes 3. This changes the static mailbox field itself.
                        if (UI_MailBox.GetResearchItemId > 500)
                        {
                            UI_MailBox.GetResearchItemId -= 500;
                        }

                        TroopS.AddTroopQuant(UI_MailBox.GetResearchItemId, ResearchItem.Num[i].Ushort_To_Byte());
                        break;

                    case (Byte)enumItemCategory.EQUIPMENT:
                        Equipment.AddEquipment((UInt16)UI_MailBox.GetResearchItemId, ((UInt16)ResearchItem.Num[i]).Ushort_To_Byte());
                        break;

                    default:
                        GlobalFunction.AddCommItem(UI_MailBox.GetResearchItemId, ((UInt16)ResearchItem.Num[i]).Ushort_To_Byte(), false);
                        break;
                }
            }
        }

        // The mailbox item ID is cleared at the end, so calling the method again grants nothing
        // until a new ID is set.
        UI_MailBox.GetResearchItemId = 0;
    }

    public void GetBattleRewardByTreasure(RNet_Reward Reward, bool isGlory)
    {
        // The glory score is assigned only for glory rewards. Points are not touched here, unlike
        // GetBattleReward. Resources, level and experience are assigned through their setters.
        if (isGlory == true)
        {
            GloryScore = Reward.AddPoint.Int_To_Uint();
        }
        Food = Reward.Food;
        Stone = Reward.Stone;
        Gold = Reward.Money;
        Lv = Reward.LV;
        Exp = Reward.Exp;

        for (int i = 0; i < Reward.TreasureS.Length; i++)
        {
            // Each treasure's Species comes from the item table, and species with no case below
            // are skipped without any effect.
            ItemData data = Main.TableManager.GetItemData(Reward.TreasureS[i].ID);
            switch (data.Species)
            {
                case (byte)enumItemCategory.ITEM://道具
                case (byte)enumItemCategory.CHRISTMAS_TOOLS:

                    // Ordinary items and the second listed category share one byte quantity table,
                    // which is capped at 255 in the same way as in GetResearchItem.
                    if (ItemS.Quant[Reward.TreasureS[i].ID] + Reward.TreasureS[i].Num.Int_To_Byte() < 255)
                    {
                        ItemS.Quant[Reward.TreasureS[i].ID] += Reward.TreasureS[i].Num.Int_To_Byte();
                    }
                    else
                    {
                        ItemS.Quant[Reward.TreasureS[i].ID] = 255;
                    }

                    break;

                case (byte)enumItemCategory.TROOP://兵營
                    // The troop slot is taken from the item's Parm1 in the table, not from the
                    // treasure ID, and the amount is added with no cap.
                    this.TroopS.Quant[Main.TableManager.GetItemData(Reward.TreasureS[i].ID).Parm1] += Reward.TreasureS[i].Num.Int_To_Byte();
                    break;

                case (byte)enumItemCategory.EQUIPMENT:
                    this.Equipment.AddEquipment(Reward.TreasureS[i].ID, (Reward.TreasureS[i].Num).Int_To_Byte());
                    break;

                case (byte)enumItemCategory.ITEM2://道具二 傳奇守衛的相關素材
                    ItemS2.AddItem(Reward.TreasureS[i].ID, (Reward.TreasureS[i].Num).Int_To_Byte());
                    break;

                case (byte)enumItemCategory.GENERAL_ITEM://抽卡券
                    // Each general-item treasure adds exactly one entry with the fixed arguments
                    // shown, whatever its Num is.
                    GeneralBag.AddGeneral(Reward.TreasureS[i].ID, 0, 1, 0);
                    break;

                case (byte)enumItemCategory.COMMODITY://商品
                    GlobalFunction.AddCommItem(Reward.TreasureS[i].ID, Reward.TreasureS[i].Num, false);
                    break;
            }
        }
    }

    public void GetSimpleReward(RNet_SimpleReward Reward)
    {
        // Applies item counts, then assigns food, stone and gold through their setters, with no
        // level, experience or point changes.
        GlobalFunction.SetupItemNums(Reward.ItemID, Reward.ItemNum);
        Food = Reward.Food;
        Stone = Reward.Stone;
        Gold = Reward.Gold;
    }

    public void GetTasksReward(RNet_StruggleReward Reward)
    {
        for (int i = 0; i < Reward.TreasureS.Length; i++)
        {
            // Dispatches on the treasure's Kind field rather than on the item table's species, and
            // kinds not listed are ignored. Resources are not handled here.
            switch (Reward.TreasureS[i].Kind)
            {
                case 1://道具
                    if (ItemS.Quant[Reward.TreasureS[i].ID] + Reward.TreasureS[i].Num.Int_To_Byte() < 255)
                    {
                        ItemS.Quant[Reward.TreasureS[i].ID] += Reward.TreasureS[i].Num.Int_To_Byte();
                    }
                    else
                    {
                        ItemS.Quant[Reward.TreasureS[i].ID] = 255;
                    }
                    break;

                case 6://兵營
                    // Troop IDs above 500 are reduced by 500 inside the reward object itself, so
                    // the caller's reward data is changed. For example, 506 becomes 6 before it
                    // indexes TroopS.Quant.
                    if (Reward.TreasureS[i].ID > 500)
                    {
                        Reward.TreasureS[i].ID = (UInt16)(Reward.TreasureS[i].ID - 500);
                    }

                    this.TroopS.Quant[Reward.TreasureS[i].ID] += Reward.TreasureS[i].Num.Int_To_Byte();
                    break;

                case 17://抽卡券
                    GeneralBag.AddGeneral(Reward.TreasureS[i].ID, 0, 1, 0);
                    break;

                case 11://商品
                    GlobalFunction.AddCommItem(Reward.TreasureS[i].ID, Reward.TreasureS[i].Num, false);
                    break;
            }
        }
    }

    public void GetStruggleReward(RNet_StruggleReward Reward, bool isGetResNow = true)
    {
        for (int i = 0; i < Reward.TreasureS.Length; i++)
        {
            switch (Reward.TreasureS[i].Kind)
            {
                case 1://道具
                    // Kind 1 is looked up in the item table and split by species. Species with no
                    // case fall into the capped ItemS quantity table at the default case.
                    ItemData itemdata = Main.TableManager.GetItemData(Reward.TreasureS[i].ID);

                    switch (itemdata.Species)
                    {
                        case (byte)enumItemCategory.EQUIPMENT:
                            this.Equipment.AddEquipment(Reward.TreasureS[i].ID, (Reward.TreasureS[i].Num).Int_To_Byte());
                            break;
                        case (byte)enumItemCategory.ITEM2:
                            ItemS2.AddItem(Reward.TreasureS[i].ID, (Reward.TreasureS[i].Num).Int_To_Byte());
                            break;
                        case (byte)enumItemCategory.TROOP:
                            // The troop ID is always reduced by 500 here, unlike GetTasksReward,
                            // which subtracts only when the ID is above 500.
                            TroopS.AddTroopQuant(Reward.TreasureS[i].ID - 500, (Reward.TreasureS[i].Num).Int_To_Byte());
                            break;
                        case (byte)enumItemCategory.GENERAL_ITEM://抽卡券
                            GeneralBag.AddGeneral(Reward.TreasureS[i].ID, 0, 1, 0);
                            break;
                        case (byte)enumItemCategory.COMMODITY://傭兵令
                            GlobalFunction.AddCommItem(Reward.TreasureS[i].ID, Reward.TreasureS[i].Num, false);
                            
                            break;

                        default:
                            if (ItemS.Quant[Reward.TreasureS[i].ID] + Reward.TreasureS[i].Num.Int_To_Byte() < 255)
                            {
                                ItemS.Quant[Reward.TreasureS[i].ID] += Reward.TreasureS[i].Num.Int_To_Byte();
                            }
                            else
                            {
                                ItemS.Quant[Reward.TreasureS[i].ID] = 255;
                            }
                            break;
                    }
                    break;

                case 5://經驗

                    // Kind 5 adds its Num to experience through the Exp setter. Other kinds are
                    // ignored.
                    this.Exp += Reward.TreasureS[i].Num;

                    break;
            }
        }

        // With isGetResNow false, food, stone and gold are left alone, so the caller can apply
        // them later.
        if (isGetResNow)
        {
            Food = Reward.Food;
            Stone = Reward.Stone;
            
            // Gold is assigned only when Main.SaveData.Gold is below Reward.Money, so this path
            // can raise gold but never lower it.
            if (Main.SaveData.Gold < Reward.Money)
            {
                this.Gold = Reward.Money;
            }
        }

        if (Main.NetManage.isPayRecoverTroops)
        {
            // The troop-recovery cost is taken once and the flag is then cleared, so a later
            // reward does not charge it again.
            Gold -= Main.UIManager.UIRecoverTroop.RecoverTroopNeedGold();
            Main.NetManage.isPayRecoverTroops = false;
        }
    }

    public void GetGeneralReward(RNet_GeneralReward gReward)
    {
        // A reward with no general list changes nothing.
        if (gReward.GeneralS == null)
        {
            return;
        }

        for (int i = 0; i < gReward.GeneralS.Length; i++)
        {
            RNet_GeneralExp target = gReward.GeneralS[i];
            // Only indices 1 to 110 are applied, and other indices are skipped without error.
            // GetGeneral uses the same range.
            if (target.index > 0 && target.index < 111)
            {
                Main.SaveData.GeneralBag.GeneralS[target.index].Lv = target.Lv;
                Main.SaveData.GeneralBag.GeneralS[target.index].Exp = target.Exp;
                Main.SaveData.GeneralBag.GeneralS[target.index].SkillS = target.CloneSkills();
            }
        }
    }

    /// <summary>
    /// 是否聯盟倉庫已滿
    /// </summary>
    /// <returns>true: 聯盟倉庫已滿, false: 聯盟倉庫未滿</returns>
    public bool isFullAllianceWarehouse()
    {
        int ParmN1, ParmN2;

        RParm mPrm = Main.TableManager.GetParm(106);
        ParmN1 = mPrm.N1;
        // The limit is MaxFood * N1 / N2 from param 106, computed with integers, multiplying
        // before dividing. With MaxFood 10000, N1 80 and N2 100 the limit is 8000, and the
        // warehouse counts as full when WFood or WStone reaches it. An N2 of 0 throws
        // DivideByZeroException.
        ParmN2 = Main.TableManager.GetParm(106).N2;

        //已超過
        if (this.Mail.Alliance.WFood >= (this.MaxFood * ParmN1 / ParmN2) ||
            this.Mail.Alliance.WStone >= (this.MaxFood * ParmN1 / ParmN2))
        {
            return true;
        }
        return false;
    }

    public RDBSkillS Skills
    {
        get { return _Save.SkillS; }
        set { _Save.SkillS = value; }
    }

    public Int32 GuildID
    {
        get { return _Save.GuildID; }
        set
        {
            _Save.GuildID = value;
            // Guild IDs below 1000 keep any existing application list, or create a new one with
            // five empty slots. An ID of 1000 or more sets the list to null, so the application
            // helpers below must only run while GuildID is below 1000.
            if (value < 1000)
            {

                if (JoinGuildID == null)
                    JoinGuildID = new Int32[5];
            }
            else
            {
                JoinGuildID = null;
            }
        }
    }

    public Int32[] JoinGuildID
    {
        get { return _Save.JoinGuildID; }
        set { _Save.JoinGuildID = value; }
    }



    public bool HasAppliedForGuild(Int32 id)
    {
        // Linear search of the application slots. An id of 0 matches any empty slot.
        for (int i = 0; i < _Save.JoinGuildID.Length; i++)
        {
            if (_Save.JoinGuildID[i] == id)
                return true;
        }
        return false;
    }

    public bool ReplaceAppliedID(Int32 oldId, Int32 newId)
    {
        // Adding an ID that is already listed returns true without writing, which prevents
        // duplicate applications.
        if (oldId == 0 && HasAppliedForGuild(newId) == true)
        {
            return true;
        }

        // Replaces the first slot holding oldId. With oldId 0 this fills the first empty slot; for
        // example [12,0,0,0,0] with newId 34 becomes [12,34,0,0,0]. It returns false when no slot
        // matches, such as when adding to a full list.
        for (int i= 0; i < _Save.JoinGuildID.Length; i++)
        {
            if (_Save.JoinGuildID[i] == oldId)
            {
                _Save.JoinGuildID[i] = newId;
                return true;
            }
        }
        return false;
    }

    public Boolean IsJoinApplyMax
    {
        get
        {
            // Checks the first five slots. The list is full only when none of them is 0.
            for (int i = 0; i < 5; i++)
            {
                if (JoinGuildID[i] == 0)
                    return false;
            }
            return true;
        }
    }



    public Byte Explore_Lucky
    {
        get { return _Save.Explore_Lucky; }
        // Values above 100 are clamped, so setting 130 stores 100.
        set { _Save.Explore_Lucky = value <= 100 ? value : (Byte)100; }
    }

    public DateTime Explore_Spec_FreeTime
    {
        get { return _Save.Explore_Spec_FreeTime; }
        set { _Save.Explore_Spec_FreeTime = value; }
    }

    public RDBKKGiftBox KKGiftBox
    {
        get { return _Save.KKGiftBox; }
        set { _Save.KKGiftBox = value; }
    }

    public UInt16 DragonSoul
    {
        get { return _Save.DragonSoul; }
        set { _Save.DragonSoul = value; }
    }

    public Byte DragonStyle
    {
        get { return _Save.DragonStyle; }
        set { _Save.DragonStyle = value; }
    }

    public Byte DSkillLv
    {
        get { return _Save.DragonSkillLv; }
        set { _Save.DragonSkillLv = value; }
    }

    public Int32 FightBadge
    {
        get { return _Save.FightBadge; }
        set { _Save.FightBadge = value; }
    }

    /// <summary>
    /// Held on the instance rather than in the save record, so neither WriteMainData nor ClearSave
    /// changes it.
    /// </summary>
    private RNet_GMKillerInfo _FightInfo;
    public RNet_GMKillerInfo FightInfo
    {
        get { return _FightInfo; }
        set { _FightInfo = value; }
    }

    #region Guild

    private RNet_GuildInfo _GuildInfo;
    public RNet_GuildInfo GuildInfo
    {
        get
        {
            return _GuildInfo;
        }
        set
        {
            _GuildInfo = value;
            // Keeps GuildID in step with the info: Base.ID when Base exists, otherwise 0. This
            // goes through the GuildID setter, so the application list is created or cleared at
            // the same time.
            if (_GuildInfo.Base != null)
            {

                this.GuildID = _GuildInfo.Base.ID;
            }
            else
            {
                this.GuildID = 0;
            }
        }
    }

    #endregion Guild

    public RDBLastAtkRP LastRP;

    private RDBGeneralBag _GeneralBag;

    public RDBGeneralBag GeneralBag
    {
        get { return _Save.GeneralBag; }
        set { _Save.GeneralBag = value; }
    }

    public RDBHeroCoinBag CoinBag
    {
        get { return _Save.CoinBag; }
        set { _Save.CoinBag = value; }
    }

    public DateTime GloriousFreeTime
    {
        get { return _Save.GloriousFreeTime; }
        set { _Save.GloriousFreeTime = value; }
    }

    public DateTime FreeDrawTime
    {
        get { return _Save.FreeDrawTime; }
        set { _Save.FreeDrawTime = value; }
    }

    public DateTime RoleCreateTime
    {
        // Read-only here. It changes only when WriteMainData copies it or WriteSaveData replaces
        // the record.
        get { return _Save.RoleCreateTime; }
    }

    public RDBGeneralSpace GetGeneral(Int32 vIdx)
    {
        // Indices outside 1 to 110 return a new RDBGeneralSpace(0) instead of reading the bag, so
        // callers get an empty slot rather than an exception.
        if (vIdx <= 0 || vIdx >= 111)
        {
            return new RDBGeneralSpace(0);
        }
        return _Save.GeneralBag.GeneralS[vIdx];
    }

    #region 國戰用的陣型檢查

    private RTrojan_BattleHistory _cachedHistory ;

    /// <summary>國戰自動佈陣用的資訊</summary>
    public RTrojan_BattleHistory cachedHistory
    {
        get
        {
            return this._cachedHistory;
        }
        set
        {
            _cachedHistory = value;
        }
    }

    /// <summary>取得能力最強的前中後陣型。用來自動佈陣出戰的。</summary>
    public RDBTrojanBattleArray GetBestTrojanBattleArray()
    {
        RDBTrojanBattleArray back = new RDBTrojanBattleArray();
        RDBGeneralBag mGeneralBag = this.GeneralBag;
        // Sorts the player's own general bag with the Trojan sort type, so this also changes the
        // bag's sorted order for any other code that reads SortGeneralS.
        mGeneralBag.Sort(ESortType.Trojan);
        // The top three sorted generals fill the front, middle and back. A slot is left unset when
        // its general is missing or belongs to the LEGION class.
        if (mGeneralBag.SortGeneralS[0].HasGeneral && mGeneralBag.SortGeneralS[0].ClassLevel != (int)GeneralClassData.ERecordRole.LEGION)
        {
            back.Front.GeneralSId = (ushort)mGeneralBag.SortGeneralS[0].ServerIndex;
        }
        if (mGeneralBag.SortGeneralS[1].HasGeneral && mGeneralBag.SortGeneralS[1].ClassLevel != (int)GeneralClassData.ERecordRole.LEGION)
        {
            back.Middle.GeneralSId = (ushort)mGeneralBag.SortGeneralS[1].ServerIndex;
        }
        if (mGeneralBag.SortGeneralS[2].HasGeneral && mGeneralBag.SortGeneralS[2].ClassLevel != (int)GeneralClassData.ERecordRole.LEGION)
        {
            back.Back.GeneralSId = (ushort)mGeneralBag.SortGeneralS[2].ServerIndex;
        }

        List<TroopData> troopsInFront = Main.TableManager.SortTroopData(UI_EventShop.ETeamPos.Front);
        List<TroopData> troopsInMiddle = Main.TableManager.SortTroopData(UI_EventShop.ETeamPos.Middle);
        List<TroopData> troopsInBehind = Main.TableManager.SortTroopData(UI_EventShop.ETeamPos.Back);

        // The loop only takes the first front troop when the list is not empty. An empty list
        // leaves the front troop at its default.
        for (int i = 0; i < troopsInFront.Count; i++)
        {
            back.Front.TroopId = troopsInFront[i].ID;
            break;
        }
        // Middle and back skip any troop already placed, so the three IDs differ when the lists
        // allow it. For example, front [7,3], middle [7,5] and back [7,5,9] give 7, 5 and 9.
        for (int j = 0; j < troopsInMiddle.Count; j++)
        {
            if (troopsInMiddle[j].ID == back.Front.TroopId)
            {
                continue;
            }
            back.Middle.TroopId = troopsInMiddle[j].ID;
            break;
        }
        for (int k = 0; k < troopsInBehind.Count; k++)
        {
            if (troopsInBehind[k].ID == back.Front.TroopId)
            {
                continue;
            }
            if (troopsInBehind[k].ID == back.Middle.TroopId)
            {
                continue;
            }
            back.Back.TroopId = troopsInBehind[k].ID;
            break;
        }
        return back;
    }

    #endregion 國戰用的陣型檢查


    /// <summary>
    /// 測試用，送出存檔
    /// </summary>
    [Conditional("DEVELOPMENT")]
    internal void SendSaveData()
    {
        // Because of the Conditional attribute, calls to this method and to WriteSaveData take
        // effect only in builds where DEVELOPMENT is defined. This one passes the whole save
        // record by ref to SendMsg_255_001.
        Main.NetManage.SendMsg_255_001(ref this._Save);
    }
    /// <summary>
    /// 測試用，寫入存檔
    /// </summary>
    /// <param name="save"></param>
    [Conditional("DEVELOPMENT")]
    internal void WriteSaveData(RDBRoleSave save)
    {
        // Swaps in the given record as a whole, without the clones WriteMainData makes or any
        // setter side effects.
        this._Save = save;
    }

    public RDBTrojan Trojan
    {
        get
        {
            // The Trojan data lives in the save record and is filled only by WriteMainData or by
            // this setter.
            return this._Save.Trojan;
        }
        set
        {
            this._Save.Trojan = value; 
        }
    }
}
