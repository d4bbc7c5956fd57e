/*
 * Defines fixed-layout binary records exchanged through ByteArrayBuffer: an account record, the
 * large main player record, and a battle result with its troop-loss entries. Each record
 * implements IByteArraySerialize, writing its fields in one fixed order and reading them back in
 * that same order, so a record's Serialize and Deserialize must always change together. Text
 * fields are fixed-size char buffers padded with NUL characters, and most timestamps are doubles
 * converted through EngineTools. Call RNet_MainInfo.Init before its Deserialize, because
 * Deserialize fills existing nested records and arrays rather than creating them.
 */
using LanmeLor.Memory;
using System;
using UnityEngine;

#region Net_Class
/// <summary>
/// Account record. Its wire layout is FBID, a 30-char game name, a 255-char FB name, TwitterID,
/// then a 255-char Twitter name, matching the lengths the setters allocate and Deserialize reads.
/// </summary>
public struct RNet_Account :IByteArraySerialize {
    public long FBID;
    private char[] _GameName;
    public string GameName {
        get
        {
            // Removes every NUL, so the padding disappears; a buffer of 'A','n','n' plus 27 NULs
            // returns "Ann". NULs in the middle of the buffer are removed too.
            return new string(_GameName).Replace("\0", string.Empty);
            }
        set
        {
            // A fresh 30-char buffer is made on each set, so no characters from a longer previous
            // name remain; a value longer than 30 chars makes string.CopyTo throw
            // ArgumentOutOfRangeException.
            _GameName = new char[30];
            value.CopyTo(0, _GameName, 0, value.Length);
        }
    }

    private char[] _FBName;
    public string FBName {
        get
        {
            return new string(_FBName).Replace("\0", string.Empty);
        }
        set
        {
            // Same scheme with 255 slots; the size must stay equal to the 255 that Deserialize
            // reads.
            _FBName = new char[255];
            value.CopyTo(0, _FBName, 0, value.Length);
        }
    }

    public long TwitterID;

    private char[] _TwitterName;
    public string TwitterName {
        get
        {
            return new string(_TwitterName).Replace("\0", string.Empty);
        }
        set
        {
            _TwitterName = new char[255];
            value.CopyTo(0, _TwitterName, 0, value.Length);
        }
    }

    public void Serialize(ByteArrayBuffer iData) {
        iData.WriteLong(FBID);
        // The reading side takes fixed counts (30, 255, 255), so these buffers must keep the
        // lengths the setters give them.
        iData.WriteCharS(_GameName);
        iData.WriteCharS(_FBName);
        iData.WriteLong(TwitterID);
        iData.WriteCharS(_TwitterName);
    }

    public void Deserialize(ByteArrayBuffer iData) {
        FBID = iData.ReadLong();
        _GameName = iData.ReadCharS(30);
        _FBName = iData.ReadCharS(255);
       
        TwitterID = iData.ReadLong();
        _TwitterName = iData.ReadCharS(255);
    }
}

/// <summary>
/// Full player state record. Its wire order comes from Serialize and Deserialize, not from
/// declaration order: the private time doubles declared at the end are sent in the middle of the
/// stream.
/// </summary>
public struct RNet_MainInfo :IByteArraySerialize {

    public UInt16 Lv;
    public Int32 Exp;
    public Int32 PointS;//基本道具

    public Int32 Gold;

    public Byte Local_Npc_ICON_ID;
    /// <summary>
    /// Each time property is a view over a private double. Only the double is stored and sent, and
    /// every get or set runs a conversion through EngineTools.
    /// </summary>
    public DateTime ShieldTime
    {
        get { return EngineTools.DelphiToCSharpTime(_ShieldTime); }
        set { _ShieldTime = EngineTools.CSharpToDelphiTime(value); }
    }

    public RDBShieldInfo ShieldInfo;
    public Int32 Food;
    public Int32 Stone;

    public RDBTroopS TroopS;
    public RDBItemS ItemS;
    public RDBTech_Tree Tech_Tree;
    public RDBMap Map;
    public RDBMission Mission;
    public RDBAchievement Achievement;
    public RDBBeginer Beginer;
    public RDBMail Mail;
    public Int32 ReTryID;//準備挑戰目標
    public RDBFlagS FlagS;
    public RDBOptionS OptionS;
    public RDBOnlineReward OnlineReward;

    private char[] _ReTryPlayerName;//挑戰目標id
    public string ReTryPlayerName
    {
        get
        {
            return new string(_ReTryPlayerName).Replace("\0", string.Empty);
        }
        set
        {
            // 30 slots, matching ReadCharS(30) in Deserialize; a longer name makes CopyTo throw.
            _ReTryPlayerName = new char[30];
            value.CopyTo(0, _ReTryPlayerName, 0, value.Length);
        }
    }

    public RDBStruggle Struggle;
    public RDBGloryBattleID GloryBattleID;
    public UInt32 GloryScore;
    public RDBLimitChest LimitChest;//Daily Chest
    public DateTime TokenTime
    {
        get { return EngineTools.DelphiToCSharpTime(_TokenTime); }
        set { _TokenTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public RInvitedFbIdAy InvitedFbIdAy;//玩家接受邀請清單
    public DateTime RoleBindTime
    {
        get { return EngineTools.DelphiToCSharpTime(_RoleBindTime); }
        set { _RoleBindTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public DateTime MonthlyPass_PayDate
    {
        get { return EngineTools.DelphiToCSharpTime(_MonthlyPass_PayDate); }
        set { _MonthlyPass_PayDate = EngineTools.CSharpToDelphiTime(value); }
    }
    public DateTime MonthlyPass_DueDate
    {
        get { return EngineTools.DelphiToCSharpTime(_MonthlyPass_DueDate); }
        set { _MonthlyPass_DueDate = EngineTools.CSharpToDelphiTime(value); }
    }
    public Int32 GuildID;
    /// <summary>
    /// Serialize and Deserialize touch exactly 5 entries, so this array needs at least 5 elements;
    /// Init gives it 5.
    /// </summary>
    public Int32[] JoinGuildID;
    public RDBResearchID ResearchID;
    public rEquipmentInfo Equipment;
    public Byte Explore_Lucky;//看是否幸運排除戰士
    public DateTime Explore_Spec_FreeTime
    {
        get { return EngineTools.DelphiToCSharpTime(_Explore_Spec_FreeTime); }
        set { _Explore_Spec_FreeTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public RDBItemS2 ItemS2;
    public RDBSkillS SkillS;
    public RDBKKGiftBox KKGiftBox;
    public Byte DragonStyle;//龍型態
    public DateTime DailyGiftTime
    {
        get { return EngineTools.DelphiToCSharpTime(_DailyGiftTime); }
        set { _DailyGiftTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public DateTime LoginMonthTime
    {
        get { return EngineTools.DelphiToCSharpTime(_LoginMonthTime); }
        set { _LoginMonthTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public RDB_Event_T_FlagS Event_T_FlagS;
    public UInt16 CCN;
    public UInt16 DragonSoul;
    public DateTime FiveSlotTime
    {
        get { return EngineTools.DelphiToCSharpTime(_FiveSlotTime); }
        set { _FiveSlotTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public Int32 ARMP;
    /// <summary>
    /// Read and written as exactly 10 bytes; Init allocates 10.
    /// </summary>
    public Byte[] CombatGuildPassive;
    public Byte DragonSkillLv;
    public RDBLastAtkRP LastAtkRP;
    public RDBGeneralBag GeneralBag;
    public RDBHeroCoinBag CoinBag;
    /// <summary>
    /// Unlike the Delphi-style times above, these three are plain DateTime fields sent with
    /// WriteDateTime and ReadDateTime.
    /// </summary>
    public DateTime GloriousFreeTime;
    public DateTime FreeDrawTime;
    public DateTime RoleCreateTime;
    public RDBTrojan Trojan;

    private Double _ShieldTime;
    private Double _TokenTime;
    private Double _RoleBindTime;
    private Double _MonthlyPass_PayDate;
    private Double _MonthlyPass_DueDate;
    private Double _Explore_Spec_FreeTime;
    private Double _DailyGiftTime;
    private Double _LoginMonthTime;
    private Double _FiveSlotTime;

    /// <summary>
    /// Allocates every nested record, the retry-name buffer and both fixed arrays, resets
    /// DragonStyle, and sets the three plain DateTime fields to DateTime.MinValue. The scalar
    /// fields and private time doubles keep their values. Call this before Deserialize.
    /// </summary>
    public void Init()
    {
        ShieldInfo = new RDBShieldInfo();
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
        _ReTryPlayerName = new char[30];
        Struggle = new RDBStruggle();
        GloryBattleID = new RDBGloryBattleID();
        InvitedFbIdAy = new RInvitedFbIdAy();
        LimitChest = new RDBLimitChest();
        Equipment = new rEquipmentInfo();
        ResearchID = new RDBResearchID();
        ItemS2 = new RDBItemS2();
        SkillS = new RDBSkillS();
        KKGiftBox = new RDBKKGiftBox();
        JoinGuildID = new Int32[5];
        DragonStyle = (Byte)0;
        Event_T_FlagS = new RDB_Event_T_FlagS();
        CombatGuildPassive = new Byte[10];
        LastAtkRP = new RDBLastAtkRP();
        GeneralBag = new RDBGeneralBag();
        CoinBag = new RDBHeroCoinBag();

        GloriousFreeTime = DateTime.MinValue;
        FreeDrawTime = DateTime.MinValue;
        RoleCreateTime = DateTime.MinValue;
        Trojan = new RDBTrojan();
    }

    /// <summary>
    /// Writes the record in the exact order Deserialize reads it. Many nested records that are null
    /// are first replaced by fresh empty ones, so a partly built record still sends a complete
    /// layout; this also changes the instance it is called on.
    /// </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteUShort(Lv);
        iData.WriteInt(Exp);
        iData.WriteInt(PointS);//基本道具

        iData.WriteInt(Gold);

        iData.WriteByte(Local_Npc_ICON_ID);
        // The raw double is sent, not the converted DateTime.
        iData.WriteDouble(_ShieldTime);

        ShieldInfo.Serialize(iData);
        iData.WriteInt(Food);
        iData.WriteInt(Stone);

        if(TroopS == null)
            TroopS = new RDBTroopS();
        TroopS.Serialize(iData);

        if(ItemS == null)
            ItemS = new RDBItemS();
        ItemS.Serialize(iData);

        if(Tech_Tree == null)
            Tech_Tree = new RDBTech_Tree();
        Tech_Tree.Serialize(iData);

        if(Map == null) Map = new RDBMap();
        Map.Serialize(iData);

        if(Mission == null)
            Mission = new RDBMission();
        Mission.Serialize(iData);

        if(Achievement == null)
            Achievement = new RDBAchievement();
        Achievement.Serialize(iData);

        if(Beginer == null)
            Beginer = new RDBBeginer();
        Beginer.Serialize(iData);

        if(Mail == null)
            Mail = new RDBMail();
        Mail.Serialize(iData);

        iData.WriteInt(ReTryID);
        if(FlagS == null)
            FlagS = new RDBFlagS();
        FlagS.Serialize(iData);

        if(OptionS == null)
            OptionS = new RDBOptionS();
        OptionS.Serialize(iData);

        if(OnlineReward == null)
            OnlineReward = new RDBOnlineReward();
        OnlineReward.Serialize(iData);

        // Sent as the 30-char buffer, which comes from Init or the ReTryPlayerName setter.
        iData.WriteCharS(_ReTryPlayerName);
        if(Struggle == null)
            Struggle = new RDBStruggle();
        Struggle.Serialize(iData);

        if(GloryBattleID == null)
            GloryBattleID = new RDBGloryBattleID();
        GloryBattleID.Serialize(iData);

        iData.WriteUInt(GloryScore);
        iData.WriteDouble(_TokenTime);
        iData.WriteDouble(_RoleBindTime);
        if(InvitedFbIdAy == null)
            InvitedFbIdAy = new RInvitedFbIdAy();
        InvitedFbIdAy.Serialize(iData);

        if(LimitChest == null)
            LimitChest = new RDBLimitChest();
        LimitChest.Serialize(iData);

        iData.WriteDouble(_MonthlyPass_PayDate);
        iData.WriteDouble(_MonthlyPass_DueDate);

        iData.WriteInt(GuildID);
        // Fixed count of 5, matching the read loop; an array shorter than 5 throws
        // IndexOutOfRangeException.
        for(int i = 0; i < 5; i++)
            iData.WriteInt(JoinGuildID[i]);

        Equipment.Serialize(iData);

        iData.WriteByte(Explore_Lucky);
        iData.WriteDouble(_Explore_Spec_FreeTime);

        ResearchID.Serialize(iData);

        if(ItemS2 == null)
            ItemS2 = new RDBItemS2();
        ItemS2.Serialize(iData);

        if(SkillS == null)
            SkillS = new RDBSkillS();
        SkillS.Serialize(iData);

        if(KKGiftBox == null)
            KKGiftBox = new RDBKKGiftBox();
        KKGiftBox.Serialize(iData);

        iData.WriteByte(DragonStyle);
        iData.WriteDouble(_DailyGiftTime);
        iData.WriteDouble(_LoginMonthTime);

        if(Event_T_FlagS == null)
            Event_T_FlagS = new RDB_Event_T_FlagS();
        Event_T_FlagS.Serialize(iData);

        iData.WriteUShort(CCN);
        iData.WriteUShort(DragonSoul);
        iData.WriteDouble(_FiveSlotTime);
        iData.WriteInt(ARMP);
        // Fixed 10 bytes, matching the read loop in Deserialize.
        for(int i = 0; i < 10; i++)
            iData.WriteByte(CombatGuildPassive[i]);
        iData.WriteByte(DragonSkillLv);

        LastAtkRP.Serialize(iData);

        if(GeneralBag == null)
            GeneralBag = new RDBGeneralBag();
        GeneralBag.Serialize(iData);

        if(CoinBag == null)
            CoinBag = new RDBHeroCoinBag();
        CoinBag.Serialize(iData);

        iData.WriteDateTime(GloriousFreeTime);
        iData.WriteDateTime(FreeDrawTime);
        iData.WriteDateTime(RoleCreateTime);

        if(Trojan == null)
            Trojan = new RDBTrojan();
        Trojan.Serialize(iData);
    }

    /// <summary>
    /// Reads the fields in the order Serialize wrote them; moving a field on one side shifts every
    /// field after it. Nested records are filled in place with no null checks, so Init must have
    /// run on this instance.
    /// </summary>
    public void Deserialize(ByteArrayBuffer iData)
    {
        Lv = iData.ReadUShort();
        Exp = iData.ReadInt();
        PointS = iData.ReadInt();//基本道具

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
        OnlineReward.Deserialize(iData);
        // Fixed 30 chars, the same length the setter allocates.
        _ReTryPlayerName = iData.ReadCharS(30);
        Struggle.Deserialize(iData);
        GloryBattleID.Deserialize(iData);
        GloryScore = iData.ReadUInt();
        _TokenTime = iData.ReadDouble();
        _RoleBindTime = iData.ReadDouble();
        InvitedFbIdAy.Deserialize(iData);
        LimitChest.Deserialize(iData);

        _MonthlyPass_PayDate = iData.ReadDouble();
        _MonthlyPass_DueDate = iData.ReadDouble();
        GuildID = iData.ReadInt();

        // Fills the existing array in place, so JoinGuildID must already hold 5 slots.
        for(int i = 0; i < 5; i++)
            JoinGuildID[i] = iData.ReadInt();
        Equipment.Deserialize(iData);
        Explore_Lucky = iData.ReadByte();

        _Explore_Spec_FreeTime = iData.ReadDouble();
        ResearchID.Deserialize(iData);
        ItemS2.Deserialize(iData);
        SkillS.Deserialize(iData);
        KKGiftBox.Deserialize(iData);
        DragonStyle = iData.ReadByte();
        _DailyGiftTime = iData.ReadDouble();
        _LoginMonthTime = iData.ReadDouble();
        Event_T_FlagS.Deserialize(iData);
        CCN = iData.ReadUShort();
        DragonSoul = iData.ReadUShort();
        _FiveSlotTime = iData.ReadDouble();
        ARMP = iData.ReadInt();
        for(int i = 0; i < 10; i++)
            CombatGuildPassive[i] = iData.ReadByte();
        DragonSkillLv = iData.ReadByte();

        LastAtkRP.Deserialize(iData);
        GeneralBag.Deserialize(iData);
        CoinBag.Deserialize(iData);
        GloriousFreeTime = iData.ReadDateTime();
        FreeDrawTime = iData.ReadDateTime();
        RoleCreateTime = iData.ReadDateTime();

        Trojan.Deserialize(iData);
    }

}
#endregion Net_Class

#region Damage Form

/// <summary>
/// 戰鬥結果
/// </summary>
/// <param name="Win">勝利</param>
/// <param name="Score_Time">秒殺分數</param>
/// <param name="Score_Troop">擊殺分數</param>
/// <param name="Score_Build">城堡分數</param>
/// <param name="Star">獲取幾顆星星</param>
/// <param name="GoldTreasure">打敗幾個寶箱</param>
/// <param name="TotalGetTreasure">共獲取幾個聖器</param>
/// <param name="TotalDecTroopS">共損失幾個軍隊</param>
/// <param name="Rank_Time">秒破榜</param>
/// <param name="Rank_Troop">戰鬥榜 名次</param>
/// <param name="Rank_Break">摧毀榜</param>
/// <param name="MagicBottleUseNum">魔法藥水使用次數</param>
/// <param name="TroopNumsPlus">額外傷兵數</param>
/// <param name="MoraleUseNum">使用士氣次數</param>
/// <param name="AtkerGeneralID">被攻打方將領編號</param>
/// <param name="DefGeneral">攻打方被打死的將領</param>
public struct RNet_FightResult:IByteArraySerialize {
    /// <summary>
    /// Battle result record. Wire order: Win, three UInt16 scores, three bytes, a UInt16 count
    /// followed by that many troop-loss entries, three rank bytes, three usage bytes,
    /// AtkerGeneralID, then DefGeneral.
    /// </summary>
    public Boolean Win;
    public UInt16 Score_Time;
    public UInt16 Score_Troop;
    public UInt16 Score_Build;
    public Byte Star;
    public Byte GoldTreasure;
    public Byte TotalGetTreasure;
    /// <summary>
    /// Sent with a UInt16 length prefix, and each entry is two bytes; 3 entries become a count of 3
    /// followed by 6 bytes.
    /// </summary>
    public RNet_DecTroop[] TotalDecTroopS;
    public Byte Rank_Time;
    public Byte Rank_Troop;
    public Byte Rank_Break;
    public Byte MagicBottleUseNum;
    public Byte TroopNumsPlus;
    public Byte MoraleUseNum;
    public UInt16 AtkerGeneralID;
    public RNet_PvpGeneralInfo DefGeneral;

    /// <summary>
    /// Resets the scores, counters and attacker id and drops the troop-loss list; the Rank fields,
    /// TroopNumsPlus and DefGeneral keep their values.
    /// </summary>
    public void Clear() {
        Win = false;
        Score_Time = 0;
        Score_Troop = 0;
        Score_Build = 0;
        Star = 0;
        GoldTreasure = 0;
        TotalGetTreasure = 0;
        // After Clear, assign a TotalDecTroopS array before Serialize, which reads its Length.
        TotalDecTroopS = null;
        MagicBottleUseNum = 0;
        MoraleUseNum = 0;
        AtkerGeneralID = 0;
    }

    public void Serialize(ByteArrayBuffer iData) {
        iData.WriteBool(Win);
        iData.WriteUShort(Score_Time);
        iData.WriteUShort(Score_Troop);
        iData.WriteUShort(Score_Build);
        iData.WriteByte(Star);
        iData.WriteByte(GoldTreasure);
        iData.WriteByte(TotalGetTreasure);
        iData.WriteUShort((UInt16)TotalDecTroopS.Length);
        foreach(var v in TotalDecTroopS)
            v.Serialize(iData);
        iData.WriteByte(Rank_Time);
        iData.WriteByte(Rank_Troop);
        iData.WriteByte(Rank_Break);

        iData.WriteByte(MagicBottleUseNum);
        iData.WriteByte(TroopNumsPlus);
        iData.WriteByte(MoraleUseNum);

        iData.WriteUShort(AtkerGeneralID);
        DefGeneral.Serialize(iData);
    }

    public void Deserialize(ByteArrayBuffer iData) {
        Win = iData.ReadBool();
        Score_Time = iData.ReadUShort();
        Score_Troop = iData.ReadUShort();
        Score_Build = iData.ReadUShort();
        Star = iData.ReadByte();
        GoldTreasure = iData.ReadByte();
        TotalGetTreasure = iData.ReadByte();
        // The length prefix sizes a new array; a count of 0 gives an empty array, not null.
        var size = iData.ReadUShort();
        TotalDecTroopS = new RNet_DecTroop[size];
        for(int i = 0; i < size; i++)
            TotalDecTroopS[i].Deserialize(iData);
        Rank_Time = iData.ReadByte();
        Rank_Troop = iData.ReadByte();
        Rank_Break = iData.ReadByte();

        MagicBottleUseNum = iData.ReadByte();
        TroopNumsPlus = iData.ReadByte();
        MoraleUseNum = iData.ReadByte();

        AtkerGeneralID = iData.ReadUShort();
        DefGeneral.Deserialize(iData);
    }
}

/// <summary>
/// Troop-loss entry: two bytes, Num then TroopID, in the same order on both sides.
/// </summary>
public struct RNet_DecTroop:IByteArraySerialize {
	public Byte Num;
	public Byte TroopID;

	public void Serialize(ByteArrayBuffer iData) {
		iData.WriteByte(Num);
		iData.WriteByte(TroopID);
	}

	public void Deserialize(ByteArrayBuffer iData) {
		Num = iData.ReadByte();
		TroopID = iData.ReadByte();
	}
}
#endregion  Damage Form
