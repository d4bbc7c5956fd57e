/*
 * Defines a player role's saved data and several nested records that are stored as bytes. Every
 * type implements IByteArraySerialize, and its Serialize and Deserialize write and read the same
 * fields in the same fixed order through a ByteArrayBuffer, so the two methods of a type must
 * always change together. RDBRoleSave drives the whole record and calls into the nested records'
 * own methods in sequence, including RDBLastAtkRP and RDBHeroCoinBag defined here. Many times are
 * kept as Delphi-style doubles and turned into DateTime by properties through EngineTools.
 * RDBGeneralSpace and RDBHeroCoin also compute values from their stored fields and from rows
 * looked up through Main.TableManager.
 */
using System;
using System.Collections.Generic;
using LanmeLor.Memory;

/// <summary>
/// Holds a role's full saved state. Serialize and Deserialize walk the fields in one sequence that
/// differs from declaration order in places: the retry name comes after OnlineReward, and CCN comes
/// before DragonSoul. A new field must go into both methods at the same position. Fields left out
/// of both methods, such as FakeBattleMailCount, GloryScore, TmpGloryFightIdx, Market, TokenTime,
/// TmpCreateGuild and FightBadge, are not carried by the byte stream and keep whatever value they
/// had when Deserialize runs.
/// </summary>
public class RDBRoleSave :IByteArraySerialize
{
    public RDBAccInfo      AccInfo;
    public ushort          Lv;
    public int             Exp;
    public int             PointS;
    public int             Gold;
    public byte            Local_Npc_ICON_ID;
    /// <summary>
    /// Each private Double time field holds a Delphi-format date and is exposed as a DateTime by a
    /// matching property. Serialize writes the raw double, so the stream keeps the Delphi format.
    /// </summary>
    private Double          _ShieldTime;
    public RDBShieldInfo   ShieldInfo;
    public int             Food;
    public int             Stone;
    public RDBTroopS       TroopS;
    public RDBItemS        ItemS;
    public RDBTech_Tree    Tech_Tree;
    public RDBMap          Map;
    public RDBMission      Mission;

    public RDBAchievement  Achievement;
    public RDBBeginer      Beginer;
    public RDBMail         Mail;
    public short           FakeBattleMailCount;
    public int             ReTryID;
    /// <summary>
    /// Fixed buffer of 30 chars, zero-filled where unused. It is written with WriteCharS and read
    /// back as exactly 30 chars, and ReTryPlayerName converts it to and from a string.
    /// </summary>
    private char[]    _ReTryPlayerName;
    public RDBFlagS        FlagS;
    /// <summary>
    /// Not created by the constructor and not serialized, so it is null until code assigns it.
    /// </summary>
    public RDB_Event_T_FlagS Event_T_FlagS;
    public RDBOptionS      OptionS;
    public byte            FightState;
    private Double          _PvpTime;
    public int             PvpUID;
    public int             UbeInt;
    public int             Count_Max_Build;
    public int             Count_Max_Build_LvUp;
    public int             Count_Defence_Success;
    public int             Count_Defence_Fail;
    public int             Count_PVP_Break_Build;
    public int             Count_PVP_Break_Troop;
    public int             CheatCount;

    public int             LastBuildSerial;
    private int             _ProtoSerial;
    public RDBOnlineReward OnlineReward;
    public RDBStruggle     Struggle;
    /// <summary>
    /// Created by the constructor but not written by Serialize or read by Deserialize.
    /// </summary>
    public RDBGloryBattleID GloryBattleID;
    public UInt32          GloryScore;
    public byte            TmpGloryFightIdx;
    public byte            Market;
    /// <summary>
    /// Has a DateTime property like the other time fields, but unlike them it is neither written
    /// nor read by the serialization methods.
    /// </summary>
    private Double          _TokenTime;
    private Double          _RoleBindTime;

    public RInvitedFbIdAy  InvitedFbIdAy;

    public RDBLimitChest   LimitChest;

    public byte            PvpKind;
    public RDBCommunity    Community;
    public ushort          SerVer;
    public Int32           SerOpenCount;
    public byte            RetrieveKind;
    public RNotifyAy       NotifyAy;
    public Int32           Challenge_Deff;
    public byte            Challenge_Type;
    private Double          _MonthlyPass_PayDate;
    private Double          _MonthlyPass_DueDate;
    public RDBGuild_CreateInfo   TmpCreateGuild;
    public Int32           GuildID;
    /// <summary>
    /// Serialize and Deserialize loop over exactly 5 entries, so a replacement array must hold at
    /// least 5.
    /// </summary>
    public Int32[]         JoinGuildID;
    public rEquipmentInfo  Equipment;
    public byte            Explore_Lucky;
    private Double          _Explore_Spec_FreeTime;
    public RDBResearchID   ResearchID;
    public RDBItemS2       ItemS2;
    public RDBSkillS       SkillS;
    public RDBKKGiftBox    KKGiftBox;
    public byte            DragonStyle;
    public UInt16          DragonSoul;
    private Double          _DailyGiftTime;
    private Double          _LoginMonthTime;
    private Int32           _FightBadge;
    public UInt16          CCN;
    private Double          _FiveSlotTime;
    public Int32           ARMP;
    /// <summary>
    /// Serialize and Deserialize loop over exactly 10 entries, so a replacement array must hold at
    /// least 10.
    /// </summary>
    public byte[]          CombatGuildPassive;
    public byte            DragonSkillLv;
    public RDBLastAtkRP    LastAtkRP;
    public RDBGeneralBag   GeneralBag;
    public RDBHeroCoinBag  CoinBag;
    /// <summary>
    /// These three DateTime fields go through WriteDateTime and ReadDateTime rather than the Delphi
    /// double conversion. They start at DateTime.MinValue.
    /// </summary>
    public DateTime        GloriousFreeTime;
    public DateTime        FreeDrawTime;
    public DateTime        RoleCreateTime;
    public RDBTrojan       Trojan;

    /// <summary>
    /// Creates every nested record that Serialize and Deserialize call into, and the fixed-size
    /// arrays they index, so both methods can run on a fresh instance. Event_T_FlagS and
    /// TmpCreateGuild are not created here.
    /// </summary>
    public RDBRoleSave()
    {
        AccInfo = new RDBAccInfo();
        TroopS = new RDBTroopS();
        ItemS = new RDBItemS();
        Tech_Tree = new RDBTech_Tree();
        Map = new RDBMap();
        Mission = new RDBMission();
        Achievement = new RDBAchievement();
        Beginer = new RDBBeginer();
        Mail = new RDBMail();
        FlagS = new RDBFlagS();
        OptionS = new RDBOptionS();
        OnlineReward = new RDBOnlineReward();
        ShieldInfo = new RDBShieldInfo();
        _ReTryPlayerName = new char[30];
        Struggle = new RDBStruggle();
        GloryBattleID = new RDBGloryBattleID();
        InvitedFbIdAy = new RInvitedFbIdAy();
        LimitChest = new RDBLimitChest();
        Community = new RDBCommunity();
        NotifyAy = new RNotifyAy();
        Equipment = new rEquipmentInfo();
        ResearchID = new RDBResearchID();
        ItemS2 = new RDBItemS2();
        SkillS = new RDBSkillS();
        KKGiftBox = new RDBKKGiftBox();
        JoinGuildID = new int[5];
        CombatGuildPassive = new byte[10];
        LastAtkRP = new RDBLastAtkRP();
        GeneralBag = new RDBGeneralBag();
        CoinBag = new RDBHeroCoinBag();
        GloriousFreeTime = DateTime.MinValue;
        FreeDrawTime = DateTime.MinValue;
        RoleCreateTime = DateTime.MinValue;
        Trojan = new RDBTrojan();
    }
    public DateTime ShieldTime
    {
        get { return (EngineTools.DelphiToCSharpTime(_ShieldTime)); }
        set { _ShieldTime = LanmeLor.Memory.EngineTools.CSharpToDelphiTime(value); }
    }
    public String ReTryPlayerName
    {
        // Removes every '\0', so the zeroed tail of the 30-char buffer disappears. For example,
        // "Ann" followed by 27 zeros reads as "Ann". A zero in the middle of the buffer is removed
        // as well.
        get { return new string(_ReTryPlayerName).Replace("\0", String.Empty); }
        set 
        {
            // Starts from a fresh zeroed buffer so no characters of a longer previous name
            // survive. String.CopyTo throws ArgumentOutOfRangeException for a value longer than 30
            // characters, and a null value throws NullReferenceException.
            _ReTryPlayerName = new char[30];
            value.CopyTo(0, _ReTryPlayerName, 0, value.Length); 
        }
    }
    /// <summary>
    /// 最近一次的PVP時間
    /// </summary>
    public DateTime PvpTime
    {
        get { return (EngineTools.DelphiToCSharpTime(_PvpTime)); }
        set { _PvpTime = LanmeLor.Memory.EngineTools.CSharpToDelphiTime(value); }
    }
    public Int32 ProtoSerial
    {
        get { return _ProtoSerial; }
        set{
            // Any value above 200000000 resets the serial to 0: 200000001 becomes 0, while
            // 200000000 is kept. Negative values pass through unchanged. Deserialize also assigns
            // through this setter, so a loaded value is reset the same way.
            if (value > 200000000)
            {
                _ProtoSerial = 0;
            }
            else
            {
                _ProtoSerial = value;
            }
        }

    }
    public DateTime TokenTime
    {
        get { return (EngineTools.DelphiToCSharpTime(_TokenTime)); }
        set { _TokenTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public DateTime RoleBindTime
    {
        get { return (EngineTools.DelphiToCSharpTime(_RoleBindTime)); }
        set { _RoleBindTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public DateTime MonthlyPass_PayDate
    {
        get { return (EngineTools.DelphiToCSharpTime(_MonthlyPass_PayDate)); }
        set { _MonthlyPass_PayDate = EngineTools.CSharpToDelphiTime(value); }
    }
    public DateTime MonthlyPass_DueDate
    {
        get { return (EngineTools.DelphiToCSharpTime(_MonthlyPass_DueDate)); }
        set { _MonthlyPass_DueDate = EngineTools.CSharpToDelphiTime(value); }
    }
    public DateTime Explore_Spec_FreeTime
    {
        get { return (EngineTools.DelphiToCSharpTime(_Explore_Spec_FreeTime)); }
        set { _Explore_Spec_FreeTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public DateTime DailyGiftTime
    {
        get { return (EngineTools.DelphiToCSharpTime(_DailyGiftTime)); }
        set { _DailyGiftTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public DateTime LoginMonthTime
    {
        get { return (EngineTools.DelphiToCSharpTime(_LoginMonthTime)); }
        set { _LoginMonthTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public Int32 FightBadge
    {
        get { return _FightBadge; }
        set { _FightBadge = value; }
    }
    public DateTime FiveSlotTime
    {
        get { return (EngineTools.DelphiToCSharpTime(_FiveSlotTime)); }
        set { _FiveSlotTime = EngineTools.CSharpToDelphiTime(value); }
    }

    #region ISerializer 成员

    /// <summary>
    /// Writes in exactly the order Deserialize reads. Nested records append their own bytes through
    /// their Serialize, and time fields go out as the backing doubles, not as converted DateTime
    /// values.
    /// </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        AccInfo.Serialize(iData);
        iData.WriteUShort(Lv);
        iData.WriteInt(Exp);
        iData.WriteInt(PointS);
        iData.WriteInt(Gold);
        iData.WriteByte(Local_Npc_ICON_ID);
        iData.WriteDouble(_ShieldTime);
        ShieldInfo.Serialize(iData);
        iData.WriteInt(Food);
        iData.WriteInt(Stone);
        TroopS.Serialize(iData);
        ItemS.Serialize(iData);
        Tech_Tree.Serialize(iData);
        Map.Serialize(iData);
        Mission.Serialize(iData);
        Achievement.Serialize(iData);
        Beginer.Serialize(iData);
        Mail.Serialize(iData);
        iData.WriteInt(ReTryID);
        FlagS.Serialize(iData);
        OptionS.Serialize(iData);
        iData.WriteByte(FightState);
        iData.WriteDouble(_PvpTime);
        iData.WriteInt(PvpUID);
        iData.WriteInt(UbeInt);
        iData.WriteInt(Count_Max_Build);
        iData.WriteInt(Count_Max_Build_LvUp);
        iData.WriteInt(Count_Defence_Success);
        iData.WriteInt(Count_Defence_Fail);
        iData.WriteInt(Count_PVP_Break_Build);
        iData.WriteInt(Count_PVP_Break_Troop);
        iData.WriteInt(CheatCount);
        iData.WriteInt(LastBuildSerial);
        iData.WriteInt(ProtoSerial);
        OnlineReward.Serialize(iData);
        // The retry name is written here, after OnlineReward, not next to ReTryID, and Deserialize
        // reads it at the same spot.
        iData.WriteCharS(_ReTryPlayerName);
        Struggle.Serialize(iData);
        iData.WriteDouble(_RoleBindTime);
        InvitedFbIdAy.Serialize(iData);
        LimitChest.Serialize(iData);
        iData.WriteByte(PvpKind);
        Community.Serialize(iData);
        iData.WriteUShort(SerVer);
        iData.WriteInt(SerOpenCount);
        iData.WriteByte(RetrieveKind);
        NotifyAy.Serialize(iData);
        iData.WriteInt(Challenge_Deff);
        iData.WriteByte(Challenge_Type);
        iData.WriteDouble(_MonthlyPass_PayDate);
        iData.WriteDouble(_MonthlyPass_DueDate);
        Equipment.Serialize(iData);
        iData.WriteByte(Explore_Lucky);
        iData.WriteDouble(_Explore_Spec_FreeTime);
        iData.WriteInt(GuildID);
        for (int i = 0; i < 5; i++) iData.WriteInt(JoinGuildID[i]);
        ResearchID.Serialize(iData);
        ItemS2.Serialize(iData);
        SkillS.Serialize(iData);
        KKGiftBox.Serialize(iData);
        iData.WriteByte(DragonStyle);
        iData.WriteDouble(_DailyGiftTime);
        iData.WriteDouble(_LoginMonthTime);
        iData.WriteUShort(CCN);
        iData.WriteUShort(DragonSoul);
        iData.WriteDouble(_FiveSlotTime);
        iData.WriteInt(ARMP);
        for (int i = 0; i < 10; i++) iData.WriteByte(CombatGuildPassive[i]);
        iData.WriteByte(DragonSkillLv);
        LastAtkRP.Serialize(iData);
        GeneralBag.Serialize(iData);
        CoinBag.Serialize(iData);
        iData.WriteDateTime(GloriousFreeTime);
        iData.WriteDateTime(FreeDrawTime);
        iData.WriteDateTime(RoleCreateTime);
        Trojan.Serialize(iData);
    }

    /// <summary>
    /// Overwrites fields in place on the objects the constructor created, so it relies on those
    /// nested records and arrays already existing. A nested Deserialize that reads a different
    /// number of bytes than its Serialize wrote shifts every later field.
    /// </summary>
    public void Deserialize(ByteArrayBuffer iData)
    {
        AccInfo.Deserialize(iData);
        Lv = iData.ReadUShort();
        Exp = iData.ReadInt();
        PointS = iData.ReadInt();
        Gold = iData.ReadInt();
        Local_Npc_ICON_ID = iData.ReadByte();

        _ShieldTime = iData.ReadDouble();
        ShieldInfo.Deserialize(iData);
        Food = iData.ReadInt();
        Stone = iData.ReadInt();
        TroopS.Deserialize(iData);
        ItemS.Deserialize(iData);
        Tech_Tree.Deserialize(iData);
        Map.Deserialize(iData);
        Mission.Deserialize(iData);
        Achievement.Deserialize(iData);
        Beginer.Deserialize(iData);
        Mail.Deserialize(iData);
        ReTryID = iData.ReadInt();
        FlagS.Deserialize(iData);
        OptionS.Deserialize(iData);
        FightState = iData.ReadByte();
        _PvpTime = iData.ReadDouble();
        PvpUID = iData.ReadInt();
        UbeInt = iData.ReadInt();
        Count_Max_Build = iData.ReadInt();
        Count_Max_Build_LvUp = iData.ReadInt();
        Count_Defence_Success = iData.ReadInt();
        Count_Defence_Fail = iData.ReadInt();
        Count_PVP_Break_Build = iData.ReadInt();
        Count_PVP_Break_Troop = iData.ReadInt();
        CheatCount = iData.ReadInt();
        LastBuildSerial = iData.ReadInt();
        // Goes through the ProtoSerial setter, so a stored value over 200000000 loads as 0.
        ProtoSerial = iData.ReadInt();
        OnlineReward.Deserialize(iData);
        // Replaces the buffer with the 30 chars read from the stream.
        _ReTryPlayerName = iData.ReadCharS(30);
        Struggle.Deserialize(iData);
        _RoleBindTime = iData.ReadDouble();
        InvitedFbIdAy.Deserialize(iData);
        LimitChest.Deserialize(iData);
        PvpKind = iData.ReadByte();
        Community.Deserialize(iData);
        SerVer = iData.ReadUShort();
        SerOpenCount = iData.ReadInt();
        RetrieveKind = iData.ReadByte();
        NotifyAy.Deserialize(iData);
        Challenge_Deff = iData.ReadInt();
        Challenge_Type = iData.ReadByte();
        _MonthlyPass_PayDate = iData.ReadDouble();
        _MonthlyPass_DueDate = iData.ReadDouble();
        Equipment.Deserialize(iData);
        Explore_Lucky = iData.ReadByte();
        _Explore_Spec_FreeTime = iData.ReadDouble();
        GuildID = iData.ReadInt();
        for (int i = 0; i < 5; i++) JoinGuildID[i] = iData.ReadInt();
        ResearchID.Deserialize(iData);
        ItemS2.Deserialize(iData);
        SkillS.Deserialize(iData);
        KKGiftBox.Deserialize(iData);
        DragonStyle = iData.ReadByte();
        _DailyGiftTime = iData.ReadDouble();
        _LoginMonthTime = iData.ReadDouble();
        CCN = iData.ReadUShort();
        DragonSoul = iData.ReadUShort();
        _FiveSlotTime = iData.ReadDouble();
        ARMP = iData.ReadInt();
        for (int i = 0; i < 10; i++) CombatGuildPassive[i] = iData.ReadByte();
        DragonSkillLv = iData.ReadByte();
        LastAtkRP.Deserialize(iData);
        GeneralBag.Deserialize(iData);
        CoinBag.Deserialize(iData);
        GloriousFreeTime = iData.ReadDateTime();
        FreeDrawTime = iData.ReadDateTime();
        RoleCreateTime = iData.ReadDateTime();
        Trojan.Deserialize(iData);
    }

    #endregion
}

/// <summary>
/// Fixed-layout record: a 30-char AtkerName, two bytes and three ints, serialized in declaration
/// order.
/// </summary>
public class RDBLastAtkRP : LanmeLor.Memory.IByteArraySerialize
{
    public char[] AtkerName;
    public byte AtkerIcon;
    public byte Star;
    public int CurSerial;
    public int CurDate;
    public int MapSeed;
    public RDBLastAtkRP()
    {
        // Sized to the 30 chars that Deserialize reads back.
        AtkerName = new char[30];
    }
    #region ISerializer 成员

    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteCharS(AtkerName);
        iData.WriteByte(AtkerIcon);
        iData.WriteByte(Star);
        iData.WriteInt(CurSerial);
        iData.WriteInt(CurDate);
        iData.WriteInt(MapSeed);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        AtkerName = iData.ReadCharS(30);
        AtkerIcon = iData.ReadByte();
        Star = iData.ReadByte();
        CurSerial = iData.ReadInt();
        CurDate = iData.ReadInt();
        MapSeed = iData.ReadInt();
    }

    #endregion
}
/// <summary>
/// One general's slot. ID is an item ID, and most properties look up table rows from it through
/// Main.TableManager. Only ID, Lv, Exp, the SkillS entries and the four plus bytes are serialized;
/// LearnSkillBuffAy and the server index live only in memory.
/// </summary>
public class RDBGeneralSpace : LanmeLor.Memory.IByteArraySerialize
{
    /// <summary>
    /// 武將道具ID
    /// </summary>
    public UInt16 ID;
    public byte Lv;
    public Int32 Exp;
    public UInt16[] SkillS;//技能清單 - 服務端用的, 客戶端請使用LearnSkillBuff
    public byte HpPlus;
    public byte HumanPlus;
    public byte BuildingPlus;
    public byte ResetPlusVal;
    /// <summary>
    /// Ten learn-skill slots, not serialized. A slot counts as empty when its SkillID equals
    /// IMP_GENERAL_NULL.
    /// </summary>
    public LearnSkillBuff[] LearnSkillBuffAy;
    /// <summary>
    /// Set only by the Index constructor, SetServerIdx or CopySelf; the parameterless constructor
    /// leaves it 0.
    /// </summary>
    private Int32 _ServerIndex;
    public RDBGeneralSpace()
    {
        ID = 0;
        Lv = 0;
        Exp = 0;
        SkillS = new UInt16[4];
        HpPlus = 0;
        HumanPlus = 0;
        BuildingPlus = 0;
        ResetPlusVal = 0;
        LearnSkillBuffAy = new LearnSkillBuff[10];
        // Resets each of the 10 freshly allocated slots to SkillID 0 and not new.
        InitLearnSkillBuff();
    }

    public RDBGeneralSpace(Int32 Index)
    {
        ID = 0;
        Lv = 0;
        Exp = 0;
        SkillS = new UInt16[4];
        HpPlus = 0;
        HumanPlus = 0;
        BuildingPlus = 0;
        ResetPlusVal = 0;
        _ServerIndex = Index;
        LearnSkillBuffAy = new LearnSkillBuff[10];
        InitLearnSkillBuff();
    }

    /// <summary>
    /// 武將ID
    /// </summary>
    public UInt16 GeneralID
    {
        // Two-step lookup: the item row for ID supplies Parm2, which the other properties pass to
        // GetGeneralData as the general ID. It does not check HasGeneral first.
        get { return Main.TableManager.GetItemData(ID).Parm2; }
    }

    public Boolean HasGeneral
    {
        get { return ID != (UInt16)E_ItemID.IMPTYPEID_NULL; }
    }

    public Boolean HasSkill
    {
        get
        {
            if (!HasGeneral) return false;
            // Returns true at the first of the SkillS entries that is not IMP_GENERAL_NULL.
            for (int i = 0; i < SkillS.Length; i++)
            {
                if (SkillS[i] != (UInt16)E_GeneralSkillID.IMP_GENERAL_NULL)
                    return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 武將技能數
    /// </summary>
    public Byte SkillNum
    {
        get
        {
            Byte Result = 0;
            // Counts the SkillS entries that are not IMP_GENERAL_NULL. With two of the four set
            // and two null, the result is 2; without a general it is 0.
            if (!HasGeneral) return Result;
            for (int i = 0; i < SkillS.Length; i++)
            {
                if (SkillS[i] == (UInt16)E_GeneralSkillID.IMP_GENERAL_NULL) continue;
                Result++;
            }
            return Result;
        }
    }
    /// <summary>
    /// 學習技能的總欄位數
    /// </summary>
    public byte LearnSkillBuffNum
    {
        get
        {
            byte cnt = 0;
            // Counts the occupied slots out of the 10 learn slots, and returns 0 when no general
            // is held.
            if (!HasGeneral) return cnt;
            for (int i = 0; i < LearnSkillBuffAy.Length; i++)
            {
                if (LearnSkillBuffAy[i].SkillID == (UInt16)E_GeneralSkillID.IMP_GENERAL_NULL) continue;
                cnt++;
            }
            return cnt;
        }
    }

    /// <summary>
    /// 可以學習的技能欄位數
    /// </summary>
    public Byte SkillSpace
    {
        get
        {
            if (!HasGeneral) return 0;
            return Main.TableManager.GetGeneralData(GeneralID).LearnSpaceNum;
        }
    }

    /// <summary>
    /// 武將等級
    /// </summary>
    public byte ClassLevel
    {
        get
        {
            if (!HasGeneral) return 0;
            // GeneralClass column of the general's row; the evolution, level and price properties
            // compare it against GeneralRank values.
            return Main.TableManager.GetGeneralData(GeneralID).GeneralClass;
        }
    }
    /// <summary>
    /// 武將進化的所需的道具數量
    /// </summary>
    public int EvolutionNeedNum
    {
        get
        {
            // Both evolution properties read the PID_BUILD_PERSONS parm row. First rank uses N1
            // for the level and N2 for the count, and second rank uses N3 and N4. Every other rank
            // gets 0.
            switch (ClassLevel)
            {
                case (byte)GeneralRank.FIRSTRANK:
                    {
                        RParm DefParam = Main.TableManager.GetParm((int)DefaultParmID.PID_BUILD_PERSONS);
                        return DefParam.N2;
                    }
                case (byte)GeneralRank.SECRANK:
                    {
                        return Main.TableManager.GetParm((int)DefaultParmID.PID_BUILD_PERSONS).N4;
                    }
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// 武將進化的所需的等級
    /// </summary>
    public int EvolutionNeedLv
    {
        get
        {
            switch (ClassLevel)
            {
                case (byte)GeneralRank.FIRSTRANK:
                    {
                        RParm DefParam = Main.TableManager.GetParm((int)DefaultParmID.PID_BUILD_PERSONS);
                        return DefParam.N1;
                    }
                case (byte)GeneralRank.SECRANK:
                    {
                        return Main.TableManager.GetParm((int)DefaultParmID.PID_BUILD_PERSONS).N3;
                    }
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// 武將是否可以進化
    /// </summary>
    public Boolean CanEvolution
    {
        get
        {
            // For third rank and above, EvolutionNeedLv returns 0, so the level check passes and
            // the rank check is what refuses evolution.
            if (Lv < EvolutionNeedLv) return false;
            if (ClassLevel >= (byte)GeneralRank.THIRDRANK) return false;
            return true;
        }
    }

    /// <summary>
    /// 武將是否可以進行學習技能的各式操作
    /// </summary>
    public Boolean CanLearnSkill
    {
        get
        {
            if (ClassLevel >= (byte)GeneralRank.THIRDRANK) return false;
            // The minimum level is N2 of the PID_BUILD_MONEY parm row.
            if(Lv < Main.TableManager.GetParm((int)DefaultParmID.PID_BUILD_MONEY).N2) return false;
            return true;
        }
    }

    /// <summary>
    /// 學習技能的特別技能ID
    /// </summary>
    public UInt16 LearnSkillID
    {
        get { return Main.TableManager.GetGeneralData(GeneralID).LearnSkillID; }
    }

    /// <summary>
    /// 武將立繪名稱
    /// </summary>
    public String IconName
    {
        get
        {
            if (!HasGeneral) return String.Empty;
            // Pads NpcID to at least three digits after "P": NpcID 7 gives "P007", and 1234 gives
            // "P1234".
            return String.Format("P{0:000}", Main.TableManager.GetGeneralData(GeneralID).NpcID);
        }
    }

    /// <summary>
    /// 武將顯示名稱
    /// </summary>
    public String Name
    {
        get
        {
            if (!HasGeneral) return String.Empty;
            return Main.TableManager.GetGeneralData(GeneralID).Name;
        }
    }

    public Int32 TotalPlus
    {
        get {
            // Adds three bytes as an int, so the total ranges from 0 to 765 without wrapping.
            return HpPlus + HumanPlus + BuildingPlus;
        }
    }

    public Int32 ServerIndex
    {
        get {
            return _ServerIndex;
        }
    }

    /// <summary>
    /// 複製自身，並將技能填入學習技能欄位
    /// </summary>
    public RDBGeneralSpace CopySelf(bool bSetSkillNew = false)
    {
        // Builds the copy through the parameterless constructor, so its learn slots start zeroed
        // before the loop below fills them. The original's own learn slots are not copied.
        RDBGeneralSpace Result = new RDBGeneralSpace();
        Result.ID = ID;
        Result.Lv = Lv;
        Result.Exp = Exp;
        for (int i = 0; i < SkillS.Length; i++) Result.SkillS[i] = SkillS[i];
        Result.HpPlus = HpPlus;
        Result.HumanPlus = HumanPlus;
        Result.BuildingPlus = BuildingPlus;
        Result.ResetPlusVal = ResetPlusVal;
        Result.SetServerIdx(ServerIndex);
        int idx =0;
        // Packs the non-zero SkillS entries into consecutive learn slots from slot 0, skipping
        // zeros. SkillS {0, 12, 0, 30} fills slots 0 and 1 with 12 and 30, both marked new only
        // when bSetSkillNew is true. The idx guard stops at the learn array's length.
        for (int j = 0; j < SkillS.Length; j++)
        {
            if (idx >= Result.LearnSkillBuffAy.Length) break;
            if (SkillS[j] > 0)
            {
                Result.LearnSkillBuffAy[idx].SkillID = SkillS[j];
                Result.LearnSkillBuffAy[idx].IsNewSkill = bSetSkillNew;
                idx++;
            }
        }
        return Result;

    }

    /// <summary>
    /// Clears every learn slot to SkillID 0 and not new. Both constructors call it right after
    /// allocating the array.
    /// </summary>
    public void InitLearnSkillBuff()
    {
        for (int i = 0; i < LearnSkillBuffAy.Length; i++)
        {
            LearnSkillBuffAy[i].SkillID = 0;
            LearnSkillBuffAy[i].IsNewSkill = false;
        }
    }

    public void SetServerIdx(int idx) {
        _ServerIndex = idx;
    }

    #region ISerializer 成员

    /// <summary>
    /// Layout: ushort ID, byte Lv, int Exp, one ushort per SkillS entry (4 from the constructor),
    /// then the four plus bytes. Deserialize reads the same shape into the existing SkillS array,
    /// so that array's length fixes how many skill values are read.
    /// </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteUShort(ID);
        iData.WriteByte(Lv);
        iData.WriteInt(Exp);
        for (int i = 0; i < SkillS.Length; i++) iData.WriteUShort(SkillS[i]);
        iData.WriteByte(HpPlus);
        iData.WriteByte(HumanPlus);
        iData.WriteByte(BuildingPlus);
        iData.WriteByte(ResetPlusVal);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        ID = iData.ReadUShort();
        Lv = iData.ReadByte();
        Exp = iData.ReadInt();
        for (int i = 0; i < SkillS.Length; i++) SkillS[i] = iData.ReadUShort();
        HpPlus = iData.ReadByte();
        HumanPlus = iData.ReadByte();
        BuildingPlus = iData.ReadByte();
        ResetPlusVal = iData.ReadByte();
    }

    #endregion

    /// <summary>
    /// 根據ItemID load武將單
    /// </summary>
    public GeneralData ReadTable()
    {
        // Looks up the row by the item ID directly, unlike GeneralID, which goes through the item
        // row's Parm2.
        return Main.TableManager.GetGeneralDataByItemID(ID);
    }

    /// <summary>
    /// 下一級所需的經驗
    /// </summary>
    public int NextExp
    {
        get
        {
            // Exp is treated as progress within the current level. The cost comes from the row for
            // Lv + 1 in the column of the general's rank, and Exp is subtracted. For example, Lv
            // 3, Exp 50 and a first-rank row-4 FirstClassExp of 200 give 150. A rank not matched
            // by the three cases uses FourthClassExp, and at or above MaxLv the result is 0.
            if (Lv >= MaxLv) return 0;
            GeneralExpData next = Main.TableManager.GetGeneralExpData((byte)(Lv + 1));
            GeneralData Data = ReadTable();
            switch (Data.GeneralClass)
            {
                case (byte)GeneralRank.FIRSTRANK:
                    {
                        return next.FirstClassExp - Exp;
                    }
                case (byte)GeneralRank.SECRANK:
                    {
                        return next.SecClassExp - Exp;
                    }
                case (byte)GeneralRank.THIRDRANK:
                    {
                        return next.ThirdClassExp - Exp;
                    }
            }
            return next.FourthClassExp - Exp;

        }
    }

    /// <summary>
    /// 當前等級的升級所需的所有經驗
    /// </summary>
    public int CurLvNeedExp
    {
        get
        {
            // Adding Exp back cancels the subtraction in NextExp, leaving the table cost of the
            // next level: 200 in the NextExp example.
            if (Lv >= MaxLv) return 0;
            else return NextExp + Exp;
        }
    }

    /// <summary>
    /// 目前擁有的經驗加總(含還需要的經驗)
    /// </summary>
    public Int32 GainExp
    {
        get
        {
            // Sums the per-level costs from row 1 up to row Lv in the rank's column, without the
            // current Exp. A rank outside the four cases adds N3 of the PID_MAX_HP row, cast to
            // ushort. For any rank except MAXRANK, the sum is then scaled by N3 of the
            // PID_BUILD_THICK_GOLD row as a percent and truncated: rows of 100 and 150 at Lv 2
            // with N3 80 give 250, then 200.
            Int32 TackleExp = 0;
            for (byte i = Lv, j = 1; j <= i; j++)
            {
                GeneralExpData MeExp = Main.TableManager.GetGeneralExpData(j);
                GeneralData Data = ReadTable();
                switch (Data.GeneralClass)
                {
                    case (byte)GeneralRank.FIRSTRANK:
                        {
                            TackleExp += MeExp.FirstClassExp;
                            break;
                        }
                    case (byte)GeneralRank.SECRANK:
                        {
                            TackleExp += MeExp.SecClassExp;
                            break;
                        }
                    case (byte)GeneralRank.THIRDRANK:
                        {
                            TackleExp += MeExp.ThirdClassExp;
                            break;
                        }
                    case (byte)GeneralRank.FOURTHRANK:
                        {
                            TackleExp += MeExp.FourthClassExp;
                            break;
                        }
                    default:{
                        TackleExp += (ushort)(Main.TableManager.GetParm((int)DefaultParmID.PID_MAX_HP).N3);
                        break;
                    }
                }
            }
            if (ReadTable().GeneralClass != (byte)GeneralRank.MAXRANK)
                return (Int32)(TackleExp * Main.TableManager.GetParm((int)DefaultParmID.PID_BUILD_THICK_GOLD).N3 / 100f);
            else return TackleExp;
        }
    }

    public int MaxLv
    {
        get {
            // MAXRANK generals are capped at level 1. Every other rank uses N1 of the
            // PID_BUILD_BIG_DARKSTONE parm row.
            if(ClassLevel == (byte)GeneralRank.MAXRANK) return 1;
            return Main.TableManager.GetParm((int)DefaultParmID.PID_BUILD_BIG_DARKSTONE).N1; 
        }
    }

    /// <summary>
    /// 升級所需魔法石值
    /// </summary>
    public int CostGold
    {
        get {
            GeneralData Data = Main.TableManager.GetGeneralDataByItemID(ID);
            // Looks up by item ID. BaseGold 500, BaseGoldVar 3 and Lv 4 give 500 + 3 * 100 * 4 =
            // 1700.
            return Data.BaseGold +  Data.BaseGoldVar * 100 * Lv;
        }
    }

    /// <summary>
    /// 販賣可得魔法石數(實際上回傳的是武將幣，但為維持整合結構，先沿用名詞)
    /// </summary>
    public int SellGold
    {
        get
        {
            GeneralData Data = Main.TableManager.GetGeneralDataByItemID(ID);
            Int32 InitialValue = 0;
            // The base value is N1 to N4 of the PID_BUILD_DARKSTONE row for first to fourth rank,
            // and 0 for any other rank. Each level then adds N1, and each skill counted by
            // SkillNum adds N2, of the PID_BUILD_LORD row. For example, second rank with N2 300,
            // Lv 5, N1 20 and 2 skills with N2 50 gives 300 + 100 + 100 = 500.
            switch (ClassLevel)
            {
                case (byte)GeneralRank.FIRSTRANK:
                    {
                        RParm DefParam = Main.TableManager.GetParm((int)DefaultParmID.PID_BUILD_DARKSTONE);
                        InitialValue = DefParam.N1;
                        break;
                    }
                case (byte)GeneralRank.SECRANK:
                    {
                        RParm DefParam = Main.TableManager.GetParm((int)DefaultParmID.PID_BUILD_DARKSTONE);
                        InitialValue = DefParam.N2;
                        break;
                    }
                case (byte)GeneralRank.THIRDRANK:
                    {
                        RParm DefParam = Main.TableManager.GetParm((int)DefaultParmID.PID_BUILD_DARKSTONE);
                        InitialValue = DefParam.N3;
                        break;
                    }
                case (byte)GeneralRank.FOURTHRANK:
                    {
                        RParm DefParam = Main.TableManager.GetParm((int)DefaultParmID.PID_BUILD_DARKSTONE);
                        InitialValue = DefParam.N4;
                        break;
                    }
            }
            return InitialValue + Lv * Main.TableManager.GetParm((int)DefaultParmID.PID_BUILD_LORD).N1 + SkillNum * Main.TableManager.GetParm((int)DefaultParmID.PID_BUILD_LORD).N2;
        }
    }


    /// <summary>
    /// 是否跳過自動選擇提示(如果是新獲得的武將，或當前設為 Function 的武將則不顯示)
    /// </summary>
    public bool SkipAutoSelect
    {
        get
        {
            // Reads the global save's GeneralBag by this general's ServerIndex, so the index must
            // be set for the result to refer to this general. A general whose status is anything
            // but Rest, or that is the bag's FunctionSelectIdx, skips the prompt.
            if (Main.SaveData.GeneralBag.GetGeneralStatus((ushort)ServerIndex) != EGeneralStatus.Rest) return true;
            if (ServerIndex == Main.SaveData.GeneralBag.FunctionSelectIdx) return true;
            return false;
        }
    }

    /// <summary>
    /// 尋找空的技能欄位
    /// </summary>
    /// <returns>空的技能欄位地址</returns>
    public int FindEmptySkillSpace()
    {
        // Scans from slot 0 and returns the first slot whose SkillID is IMP_GENERAL_NULL, or -1
        // when all 10 are used.
        for (int i = 0; i < LearnSkillBuffAy.Length; i++)
            if (LearnSkillBuffAy[i].SkillID == (UInt16)E_GeneralSkillID.IMP_GENERAL_NULL)
                return i;
        return -1;

    }

    /// <summary>
    /// Predicts the level after gaining exp without changing the general. The pool Exp + exp pays
    /// for levels one at a time, each cost taken from the next level's row in the rank's column,
    /// and it stops at the first cost it cannot cover or at MaxLv. For example, Lv 3, Exp 50 and
    /// exp 300 with row costs 200 and 250: 350 pays 200, and the remaining 150 cannot pay 250, so
    /// the result is 4. A rank outside the four cases returns MaxLv, and a Lv already at MaxLv
    /// returns Lv.
    /// </summary>
    public int GetLvAfterStrengthen(int exp)
    {
        int addExp = Exp + exp;
        int needExp = 0;
        int lv = 0;
        for (int j = Lv; j <= MaxLv - 1; j++)
        {
            if (Lv + lv >= MaxLv)
            {
                return MaxLv;
            }                
            else
            {
                GeneralExpData MeExp = Main.TableManager.GetGeneralExpData((byte)(j + 1));
                switch (ClassLevel)
                {
                    case (byte)GeneralRank.FIRSTRANK:
                        {
                            needExp = MeExp.FirstClassExp;                            
                            break;
                        }
                    case (byte)GeneralRank.SECRANK:
                        {
                            needExp = MeExp.SecClassExp;                            
                            break;
                        }
                    case (byte)GeneralRank.THIRDRANK:
                        {
                            needExp = MeExp.ThirdClassExp;                            
                            break;
                        }
                    case (byte)GeneralRank.FOURTHRANK:
                        {
                            needExp = MeExp.FourthClassExp;                            
                            break;
                        }
                    default:
                        return MaxLv;
                }

                if (addExp >= needExp)
                {
                    addExp -= needExp;
                    lv += 1;
                }
                else break;
            }            
        }            
        

        return Lv + lv;

    }
}

/// <summary>
/// One hero coin's progress. ID is not among the serialized values (byte Lv, ushort Exp, then the
/// two coin bytes); RDBHeroCoinBag assigns it from the slot index when loading. Level-dependent
/// values come from the hero table row for ID.
/// </summary>
public class RDBHeroCoin : IByteArraySerialize
{
    public byte ID;
    /// <summary>
    /// 當前等級
    /// </summary>
    public byte Lv;
    /// <summary>
    /// 當前經驗
    /// </summary>
    public UInt16 Exp;
    /// <summary>
    /// 銅幣數量
    /// </summary>
    public byte CopperCoin;
    /// <summary>
    /// 銀幣數量
    /// </summary>
    public byte SilverCoin;

    public RDBHeroCoin()
    {
    }
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(Lv);
        iData.WriteUShort(Exp);
        iData.WriteByte(CopperCoin);
        iData.WriteByte(SilverCoin);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Lv = iData.ReadByte();
        Exp = iData.ReadUShort();
        CopperCoin = iData.ReadByte();
        SilverCoin = iData.ReadByte();
    }

    /// <summary>
    /// 是否已經被獲得
    /// </summary>
    public Boolean IsVisible
    {
        get { return Lv > 0 || CopperCoin > 0 || SilverCoin > 0; }
    }

    /// <summary>
    /// 強化進度
    /// </summary>
    public Single IntensifyProcess
    {
        get
        {
          
            // Level 6 reports full progress. Below it, the result is Exp as a fraction of the next
            // level's cost: Exp 30 of 120 gives 0.25.
            if (Lv != 6) return (Single)Exp / NextLvExp;
            return 1;
        }
    }

    /// <summary>
    /// 剩餘距離升級所需的經驗
    /// </summary>
    public UInt16 LeftExp
    {
        get { return (UInt16)(NextLvExp - Exp); }
    }

    /// <summary>
    /// _Lv records which level _NextLvExp was fetched for. Starting at Byte.MaxValue forces the
    /// first read to query the table for any Lv below 255.
    /// </summary>
    private Byte _Lv = Byte.MaxValue;
    private UInt16 _NextLvExp;
    public UInt16 NextLvExp 
    {
        get 
        {
            // The cache is keyed only on Lv, so changing ID while Lv stays the same keeps the old
            // value.
            if (_Lv != Lv)
            {
                _NextLvExp = Main.TableManager.GetHeroData(ID).NextLvExp(Lv);
                _Lv = Lv;
            }
            return _NextLvExp;
        }
    }

    /// <summary>
    /// 新增經驗，等級達到上限則會回傳剩餘可用經驗
    /// </summary>
    public UInt16 AddExp(UInt16 vExp)
    {
        // Levels up at most once per call. When Exp + vExp reaches the threshold, Lv rises by one
        // and the overflow becomes both the new Exp and the return value: Exp 80, threshold 100
        // and vExp 50 give Lv + 1, Exp 30 and a return of 30. Below the threshold, the whole vExp
        // is added and returned. The sum is compared as an int, so it cannot wrap there.
        UInt16 NextExp = NextLvExp;
        if (Exp + vExp >= NextExp)
        {
            Lv++;
            // NextExp still holds the old level's cost, read before Lv was incremented, and the
            // overflow is computed before Exp changes.
            UInt16 Result = (UInt16)(Exp - NextExp + vExp);
            Exp += vExp;
            Exp -= NextExp;            
            return Result;
        }
        Exp += vExp;        
        return vExp;        
    }

    public UInt16 GetAtkSkillID()
    {
        // Skill IDs for each level run consecutively from the table's base ID: base 3000 at Lv 3
        // gives 3002. GetDefSkillID and GetPassiveID follow the same rule with their own base
        // columns.
        return (UInt16)(Main.TableManager.GetHeroData(ID).effect_ID1 + Lv - 1);
    }

    public UInt16 GetDefSkillID()
    {
        return (UInt16)(Main.TableManager.GetHeroData(ID).effect_ID2 + Lv - 1);
    }

    public UInt16 GetPassiveID()
    {
        return (UInt16)(Main.TableManager.GetHeroData(ID).Passive + Lv - 1);
    }

    public EffectData GetAtkSkill()
    {
        return Main.TableManager.GetEffectData(GetAtkSkillID());
    }

    public HeroData GetHeroData()
    {
        return Main.TableManager.GetHeroData(ID);
    }

    public UnityEngine.Color GetHeroColor()
    {
        // Levels 1 to 6 map to the six rank colors. Any other level, including 0 for a coin never
        // raised, returns white.
        switch (Lv)
        {
            case 1:
                return UI_CoinPrefab.HeroColorRank1;
            case 2:
                return UI_CoinPrefab.HeroColorRank2;
            case 3:
                return UI_CoinPrefab.HeroColorRank3;
            case 4:
                return UI_CoinPrefab.HeroColorRank4;
            case 5:
                return UI_CoinPrefab.HeroColorRank5;
            case 6:
                return UI_CoinPrefab.HeroColorRank6;
            default:
                return UnityEngine.Color.white;
        }
    }
}

/// <summary>
/// Holds 11 coin slots, but only slots 1 to 10 are written or read; slot 0 is created and keeps ID
/// 0. The stream is the ten coins in index order, followed by DefCoinIdx.
/// </summary>
public class RDBHeroCoinBag : IByteArraySerialize
{
    public RDBHeroCoin[] CoinS;

    /// <summary>
    /// 預設光環索引
    /// </summary>
    public Byte DefCoinIdx;

    public RDBHeroCoinBag()
    {
        CoinS = new RDBHeroCoin[11];

        for (Byte i = 0; i < 11; i++)
        {
            CoinS[i] = new RDBHeroCoin();
        }

        DefCoinIdx = 0;
    }
    #region ISerializer 成員

    public void Serialize(ByteArrayBuffer iData)
    {
        // Starts at 1; Deserialize reads the same ten slots in the same order.
        for (Byte i = 1; i < 11; i++)
        {
            CoinS[i].Serialize(iData);
        }
        iData.WriteByte(DefCoinIdx);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        for (Byte i = 1; i < 11; i++)
        {
            // ID is not in the stream, so each coin's ID is set from its slot index before its
            // values are read. The table lookups in RDBHeroCoin depend on that ID.
            CoinS[i].ID = i;
            CoinS[i].Deserialize(iData);
        }
        DefCoinIdx = iData.ReadByte();
    }

    #endregion
}
