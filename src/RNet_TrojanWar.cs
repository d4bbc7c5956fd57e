/*
 * Defines the wire records for the Trojan PvP mode: rank entries with a three-slot troop layout,
 * guild skill levels, match lists and battle history. Each record has Serialize/Deserialize
 * methods that must mirror one field order, and records call into their nested records, so reading
 * a pack walks two rank entries and two skill blocks. Each rank entry walks its front, middle and
 * back slots and then a coin skill. Several counts are fixed in the readers: 30-char names, ten
 * skill levels, ten opponents, ten history rows, four general skills and two equipment IDs.
 * RNet_TrojanBattleInfo.GetEvaluate scores one slot from Main.TableManager parameter tables, and
 * the battle array sums three such scores.
 */
using System;
using LanmeLor.Memory;
using System.Collections.Generic;

/// <summary>
/// 木馬、Pvp-封包
/// </summary>
public struct RNet_TrojanPvpInfoPack : IByteArraySerialize        //==1206
{
    /// <summary>
    /// The attacker block comes first and the defender block second; both Serialize and Deserialize
    /// follow that order.
    /// </summary>
    public RNet_RankInfo AtkRankInfo;
    public RNet_TrojanBattleGuildSkill AtkGuildSkill;
    public RNet_RankInfo DefRankInfo;
    public RNet_TrojanBattleGuildSkill DefGuildSkill;

    public void Serialize(ByteArrayBuffer iData)
    {
        AtkRankInfo.Serialize(iData);
        AtkGuildSkill.Serialize(iData);
        DefRankInfo.Serialize(iData);
        DefGuildSkill.Serialize(iData);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        AtkRankInfo.Deserialize(iData);
        AtkGuildSkill.Deserialize(iData);
        DefRankInfo.Deserialize(iData);
        DefGuildSkill.Deserialize(iData);
    }

    /// <summary>
    /// Splits the pack per side, with index 0 the attacker and index 1 the defender. The struct
    /// fields are copied, but arrays inside them (such as the skill levels) remain shared with this
    /// pack.
    /// </summary>
    public RNet_TrojanPvpInfo[] ToArray()
    {
        var aAy = new RNet_TrojanPvpInfo[2];
        aAy[0] = new RNet_TrojanPvpInfo();
        aAy[0].RankInfo = AtkRankInfo;
        aAy[0].GuildSkill = AtkGuildSkill;
        aAy[1] = new RNet_TrojanPvpInfo();
        aAy[1].RankInfo = DefRankInfo;
        aAy[1].GuildSkill = DefGuildSkill;
        return aAy;
    }
}

/// <summary>
/// 木馬、Pvp-結構
/// </summary>
public struct RNet_TrojanPvpInfo : IByteArraySerialize
{
    public RNet_RankInfo RankInfo;
    public RNet_TrojanBattleGuildSkill GuildSkill;

    public void Serialize(ByteArrayBuffer iData)
    {
        RankInfo.Serialize(iData);
        GuildSkill.Serialize(iData);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        RankInfo.Deserialize(iData);
        GuildSkill.Deserialize(iData);
    }

    /// <summary>
    /// Waves 1, 2 and 3 map to the front, middle and back slots. Any other status yields a default
    /// slot whose skill and equipment arrays are null.
    /// </summary>
    public RNet_TrojanBattleInfo GetTroopByWave(FightDataManage.TrojanwarStatusList aWave)
    {
        switch (aWave)
        {
            case FightDataManage.TrojanwarStatusList.Wave_1:
                return RankInfo.BattleAy.Front;
            case FightDataManage.TrojanwarStatusList.Wave_2:
                return RankInfo.BattleAy.Middle;
            case FightDataManage.TrojanwarStatusList.Wave_3:
                return RankInfo.BattleAy.Back;
            default:
                return new RNet_TrojanBattleInfo();
        }
    }

    public int GetForceValue()
    {
        return RankInfo.BattleAy.GetForceValue();
    }

    /// <summary>
    /// Stores each slot's level under that slot's troop ID, in front, middle, back order. If two
    /// slots share a troop ID, the later slot's level is written last.
    /// </summary>
    public RDBTroopS_Lv GetTroopLv()
    {
        var aTrpLv = new RDBTroopS_Lv();
        for (int i = 0; i < 3; i++)
        {
            aTrpLv[RankInfo.BattleAy[i].TroopId] = RankInfo.BattleAy[i].TroopLV;
        }
        return aTrpLv;
    }

    /// <summary>
    /// Flattens the layout into six entries, two per slot in front, middle, back order. For
    /// example, index 3 is the middle slot's second equipment ID.
    /// </summary>
    public RNet_PvpEqiInfo[] GetEqInfoAy()
    {
        var aEqInfo = new List<RNet_PvpEqiInfo>();
        for (int aTrp = 0; aTrp < 3; aTrp++)
        {
            for (int i = 0; i < 2; i++)
            {
                var aItem = new RNet_PvpEqiInfo();
                var aTroopInfo = RankInfo.BattleAy[aTrp];
                aItem.TroopID = aTroopInfo.TroopId;
                aItem.EqiID = aTroopInfo.TroopEqis[i];
                aEqInfo.Add(aItem);
            }

        }
        return aEqInfo.ToArray();
    }

    /// <summary>
    /// 木馬戰假封包 For Test
    /// </summary>
    public void Fake()
    {
        // Running Deserialize on a new, empty buffer lets the nested readers allocate their arrays
        // before the test values below are set.
        var aData = new ByteArrayBuffer();
        RankInfo.Deserialize(aData);
        GuildSkill.Deserialize(aData);
        RankInfo.GameName = "asdasd";
        RankInfo.BattleAy.Front.TroopId = 1;
        RankInfo.BattleAy.Middle.TroopId = 7;
        RankInfo.BattleAy.Back.TroopId = 14;
    }
}


/// <summary>
/// 玩家資料結構
/// </summary>
public struct RNet_RankInfo : IByteArraySerialize
{
    public int		                            ID;
    public string                               GameName;
    public byte                                 NPC_ID;
    public int		                            Rank;
    public RNet_TrojanBattleArray               BattleAy;  // 武裝佈局每場部隊資料
    public byte                                 WinTimeS;  //連贏次數

    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteInt(ID);
        // Pads with '\0' to 30 chars and then takes exactly 30, giving a fixed-width field. "Bob"
        // becomes 3 letters plus 27 nulls, and a 35-char name is cut to its first 30 chars.
        iData.WriteCharS( GameName.PadRight(30, '\0').ToCharArray(0 , 30));
        iData.WriteByte(NPC_ID);
        iData.WriteInt(Rank);
        BattleAy.Serialize(iData);
        iData.WriteByte(WinTimeS);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        ID = iData.ReadInt();
        // Removes every '\0' in the field, so the padding added by Serialize does not come back
        // and any embedded nulls vanish too.
        GameName = new string(iData.ReadCharS(30)).Replace("\0", string.Empty);
        NPC_ID = iData.ReadByte();
        Rank = iData.ReadInt();
        BattleAy.Deserialize(iData);
        WinTimeS = iData.ReadByte();
    }
}


/// <summary>
/// 帥印技能(每一種帥印購買的技能)
/// </summary>
public struct RNet_TrojanBattleGuildSkill : IByteArraySerialize
{
    /// <summary>
    /// Deserialize always allocates ten levels, while Serialize writes Lv.Length bytes, so the
    /// array must keep ten entries for the two to stay in step.
    /// </summary>
    public byte[] Lv;

    public void Serialize(ByteArrayBuffer iData)
    {
        for (int i = 0; i < Lv.Length; ++i)
            iData.WriteByte(Lv[i]);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        Lv = new byte[10];
        for (int i = 0; i < Lv.Length; ++i)
            Lv[i] = iData.ReadByte();
    }
}




/// <summary>
/// 玩家配對 0xD32C
/// </summary>
public struct RNet_TrojanMatch : IByteArraySerialize
{
    public RRankInfo MySelf;
    /// <summary>
    /// Exactly ten opponents are read. Serialize indexes 0–9, so the array needs at least ten
    /// entries before writing.
    /// </summary>
    public RRankInfo[] Antagonist;
    public double NextResetTime;

    public void Serialize(ByteArrayBuffer iData)
    {
        MySelf.Serialize(iData);
        for (int i = 0; i < 10; ++i)
            Antagonist[i].Serialize(iData);
        iData.WriteDouble(NextResetTime);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        MySelf.Deserialize(iData);
        Antagonist = new RRankInfo[10];
        for (int i = 0; i < 10; ++i)
            Antagonist[i].Deserialize(iData);
        NextResetTime = iData.ReadDouble();
    }
}

/// <summary>
/// 玩家資料
/// </summary>
public struct RRankInfo : IByteArraySerialize
{
    public int ID;
    /// <summary>
    /// A fixed 30-char buffer padded with '\0'. It is written to the wire as is, and the GameName
    /// getter strips the nulls.
    /// </summary>
    private char[] _GameName;
    public byte NPC_ID;
    public int Rank;
    public RNet_TrojanBattleArray BattleArray;  // 武裝佈局每場部隊資料
    public byte WinningStreakTime;  //WinningStreakTime

    public string GameName
    {
        get { return new string(_GameName).Replace("\0", string.Empty); }
        // Allocates a fresh 30-char buffer and copies the value to its start, leaving the rest
        // '\0'. A value longer than 30 chars makes CopyTo throw.
        set
        {
            _GameName = new char[30];
            value.CopyTo(0, _GameName, 0, value.Length);
        }
    }

    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteInt(ID);
        // The buffer is written directly, so it has to hold 30 chars (set through GameName or
        // Deserialize) to keep the record's width fixed.
        iData.WriteCharS(_GameName);
        iData.WriteByte(NPC_ID);
        iData.WriteInt(Rank);
        BattleArray.Serialize(iData);
        iData.WriteByte(WinningStreakTime);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        ID = iData.ReadInt();
        _GameName = iData.ReadCharS(30);
        NPC_ID = iData.ReadByte();
        Rank = iData.ReadInt();
        BattleArray = new RNet_TrojanBattleArray();
        BattleArray.Deserialize(iData);
        WinningStreakTime = iData.ReadByte();
    }

    /// <summary>
    /// Resets the scalars and sets the name to a 30-null buffer. BattleArray keeps whatever it
    /// held.
    /// </summary>
    public void Init()
    {
        ID = 0;
        GameName = string.Empty;
        NPC_ID = 0;
        Rank = 0;
        WinningStreakTime = 0;
    }
}

/// <summary>
/// 武將佈陣陣列
/// </summary>
public struct RNet_TrojanBattleArray : IByteArraySerialize
{
    /// <summary>
    /// The three slots are read and written front, middle, back, followed by the coin skill.
    /// </summary>
    public RNet_TrojanBattleInfo Front;
    public RNet_TrojanBattleInfo Middle;
    public RNet_TrojanBattleInfo Back;
    public RNet_TrojanBattleCoinSkill CoinSkill;

    public void Serialize(ByteArrayBuffer iData)
    {
        Front.Serialize(iData);
        Middle.Serialize(iData);
        Back.Serialize(iData);
        CoinSkill.Serialize(iData);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        Front = new RNet_TrojanBattleInfo();
        Middle = new RNet_TrojanBattleInfo();
        Back = new RNet_TrojanBattleInfo();
        Front.Deserialize(iData);
        Middle.Deserialize(iData);
        Back.Deserialize(iData);
        CoinSkill.Deserialize(iData);
    }

    /// <summary>
    /// Indexes 0–2 map to front, middle and back. Any other index logs a warning and returns a
    /// default slot with null arrays. The getter returns a copy, so changing the result does not
    /// alter this array.
    /// </summary>
    public RNet_TrojanBattleInfo this[int aIndex]
    {
        get
        {
            switch (aIndex)
            {
                case 0: return Front;
                case 1: return Middle;
                case 2: return Back;
                default: UnityEngine.Debug.Log("[警告] TrojanBattleArray out of range"); return new RNet_TrojanBattleInfo();
            }
        }
    }

    /// <summary>
    /// Adds the three slot scores from GetEvaluate. Each score already includes the ×17 factor, so
    /// the total is a sum of scaled values.
    /// </summary>
    public int GetForceValue()
    {
        int aTotalMight = 0;
        aTotalMight = aTotalMight + Front.GetEvaluate();
        aTotalMight = aTotalMight + Middle.GetEvaluate();
        aTotalMight = aTotalMight + Back.GetEvaluate();
        return aTotalMight;
    }
}

/// <summary>
/// 帥印技能
/// </summary>
public struct RNet_TrojanBattleCoinSkill : IByteArraySerialize
{
    public byte Id;
    public byte Lv;

    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteByte(Id);
        iData.WriteByte(Lv);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        Id = iData.ReadByte();
        Lv = iData.ReadByte();
    }
}

/// <summary>
/// 部隊
/// </summary>
public struct RNet_TrojanBattleInfo : IByteArraySerialize
{
    public ushort GeneralSId;
    public byte GeneralLv;
    /// <summary>
    /// Four skill IDs: the serializers always touch indexes 0–3, and GetEvaluate and
    /// GeneralAllSkill read all four.
    /// </summary>
    public ushort[] GeneralSkills;  //武將技能
    public byte GeneralHpPlus;
    public byte GeneralHumanPlus;
    public byte GeneralBuildingPlus;
    public byte TroopId;
    public byte TroopLV;
    /// <summary>
    /// Two equipment IDs: the serializers use indexes 0 and 1, and GetEvaluate scores both.
    /// </summary>
    public ushort[] TroopEqis;

    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteUShort(GeneralSId);
        iData.WriteByte(GeneralLv);
        for (int i = 0; i < 4; i++)
            iData.WriteUShort(GeneralSkills[i]);
        iData.WriteByte(GeneralHpPlus);
        iData.WriteByte(GeneralHumanPlus);
        iData.WriteByte(GeneralBuildingPlus);
        iData.WriteByte(TroopId);
        iData.WriteByte(TroopLV);
        iData.WriteUShort(TroopEqis[0]);
        iData.WriteUShort(TroopEqis[1]);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        GeneralSId = iData.ReadUShort();
        GeneralLv = iData.ReadByte();
        GeneralSkills = new ushort[4];
        for (int i = 0; i < 4; i++)
            GeneralSkills[i] = iData.ReadUShort();
        GeneralHpPlus = iData.ReadByte();
        GeneralHumanPlus = iData.ReadByte();
        GeneralBuildingPlus = iData.ReadByte();
        TroopId = iData.ReadByte();
        TroopLV = iData.ReadByte();
        TroopEqis = new ushort[2];
        TroopEqis[0] = iData.ReadUShort();
        TroopEqis[1] = iData.ReadUShort();
    }

    /// <summary>
    /// Builds five IDs: the general's innate skill from the table at index 0, then the four
    /// equipped skills at indexes 1–4.
    /// </summary>
    public ushort[] GeneralAllSkill
    {
        get
        {
            var aSkillS = new ushort[5];
            aSkillS[0] = Main.TableManager.GetGeneralDataByItemID(GeneralSId).InnateSkillID;
            for (var i = 0; i < 4; i++)
                aSkillS[i + 1] = GeneralSkills[i];
            return aSkillS;
        }
    }

    /// <summary>
    /// SkillS receives the same array reference, so later edits through either object are seen by
    /// both.
    /// </summary>
    public RDBGeneralSpace GenerateGeneral()
    {
        var aGeneral = new RDBGeneralSpace();
        aGeneral.ID = GeneralSId;
        aGeneral.Lv = GeneralLv;
        aGeneral.SkillS = GeneralSkills;
        aGeneral.BuildingPlus = GeneralBuildingPlus;
        aGeneral.HpPlus = GeneralHpPlus;
        aGeneral.HumanPlus = GeneralHumanPlus;
        return aGeneral;
    }

    /// <summary>
    /// 獲得武將評價
    /// </summary>
    /// <returns></returns>
    public int GetEvaluate()
    {
        //評價 = floor(a * 17);

        float aTotalGeneralEvaluate = 0;
        // Parameter 250 supplies the general coefficients (N1, N2) and the troop scaling factor
        // (N3).
        var aValCoef = Main.TableManager.GetParm(250);

        // With no general placed (ID 0), the general part stays 0 and the troop part below uses
        // parameter 92's N2 instead of N1.
        if (GeneralSId != 0)
        {
            //評價a = floor([武將本身評價【基礎評價】 * N1 + 戰力加成效果(【等級+突】-1 * N2 )] / 10 * 10)
            var aGD = Main.TableManager.GetGeneralDataByItemID(GeneralSId);
            var aDataInfo = Main.TableManager.GetDataInfo(aGD.NpcID);
            // Example: Evaluate 50 with N1 10 gives 50*10*0.1 = 50. Level 3 with N2 5 then adds
            // (3-1)*5*0.1 = 1.
            var aEvaluate1 = aDataInfo.Evaluate * aValCoef.N1 * 0.1f;
            var aEvaluate2 = (GeneralLv - 1) * aValCoef.N2 * 0.1f; //修正    因數小數 不該轉Int 給服務器
            //評價a = 評價a + 技能評價加總(共5個)
            //技能評價 = 文件中戰力強度表中對應的Param-1數值*【文件中戰力強度表中對應的SkillID數值】 / 10
            aTotalGeneralEvaluate = aEvaluate1 + aEvaluate2 + GetGeneralSkillEvaluateSum(GeneralSId, GeneralSkills);
        }

        //評價 = 評價a + 每支部隊對應評價之加總 * 每支部隊兵種評價 * 每支部隊裝備加成評價
        //(每支部隊對應評價 = (部隊基礎評價(v ) + 每支部隊等級加成評價 + 每支部隊裝備加成評價) * (是否有放置武將評價(x)* 是否有放置武將評價(y)/10)
        //部隊基礎評價 = Parameters表 ID = ‘92’ 兵種N1 or N2 * 【戰力強度表 N3 / 10】
        //等級加成評價=(部隊等級-1) x理論等級係數a
        //每支部隊裝備加成評價=礦產+水晶


        var aParm = Main.TableManager.GetParm(92); //修正    因數小數 不該轉Int 給服務器

        // The troop's base value comes from the same data-info table used for the general's NPC
        // ID, keyed here by troop ID.
        var aN3 = Main.TableManager.GetDataInfo(TroopId).Evaluate;
        var aN4 = (float)(TroopLV - 1);
        var aN5 = GetEquipEvaluate(TroopEqis[0]) + GetEquipEvaluate(TroopEqis[1]);
        var aVX = GeneralSId != 0 ? aParm.N1 : aParm.N2;

        // Example: base 20, level 4 (adding 3), equipment 2, aVX 10 and coefficient N3 5 give
        // (20+3+2)*(10*5/10) = 125.
        var aTotalTroopEvalue = (aN3 + aN4 + aN5) * (aVX * aValCoef.N3 / 10f);
        // The float sum is truncated to int before multiplying by 17. For example, 125.9 + 51 =
        // 176.9 becomes 176, giving 2992.
        return (int)(aTotalTroopEvalue + aTotalGeneralEvaluate) * 17;
    }

    //技能評價加總
    private int GetGeneralSkillEvaluateSum(ushort aGeneralID, ushort[] aGeneralSkillS)
    {
        // Adds five skill scores, the general's innate skill plus the four equipped ones, so
        // aGeneralSkillS needs at least four entries.
        var aSumSkillVal = 0;
        //先帥本技能
        var aTmpSkillID = Main.TableManager.GetGeneralDataByItemID(aGeneralID).InnateSkillID;
        aSumSkillVal += GetGeneralSkillEvaluate(aTmpSkillID);

        //加上配帶技能
        for (int i = 0; i < 4; i++)
            aSumSkillVal += GetGeneralSkillEvaluate(aGeneralSkillS[i]);

        return aSumSkillVal;
    }

    //技能評價
    private int GetGeneralSkillEvaluate(ushort aSkillID)
    {
        var aSkillData = Main.TableManager.GetGeneralSkillData(aSkillID);
        var aCoef = Main.TableManager.GetParm(249);
        // IDs 150–174 score by Parameter_1 of the skill: values 1, 2 and 3 pick N1, N2 and N3 of
        // parameter 249, and any other value falls through to 0. IDs 175–180 all score N4, and
        // every other ID scores 0.
        if (aSkillID >= 150 && aSkillID < 175)
        {
            switch (aSkillData.Parameter_1)
            {
                case 1: return aCoef.N1;
                case 2: return aCoef.N2;
                case 3: return aCoef.N3;
            }
        }
        //戰鷹奴法與生存反彈指數
        else if (aSkillID >= 175 && aSkillID <= 180)
        {
            return aCoef.N4;
        }
        return 0;
    }


    //每支部隊裝備加成評價 = 
    private float GetEquipEvaluate(ushort aEquipID)
    {
        //礦產
        if (aEquipID >= 706 && aEquipID <= 955)
        {
            // Only equipment IDs 706–955 are scored; any other ID, including 0, contributes
            // nothing.
            var aItemData = Main.TableManager.GetItemData(aEquipID);
            // A Parm1 below 1 scores 0 before any coefficients are looked up.
            if (aItemData.Parm1 < 1)
                return 0;

            var aCoef = Main.TableManager.GetParm(248);

            var aVal = 0f;
            // For Parm1 1–9 the score is N1 + (Parm1-1)*N2; from 10 upward it is N3 +
            // (Parm1-10)*N4/10. Example: Parm1 12 with N3 30 and N4 5 gives 30 + 2*5/10 = 31.
            if (aItemData.Parm1 < 10)
            {
                aVal += aCoef.N1;
                aVal += (aItemData.Parm1 - 1) * aCoef.N2;
            }
            else
            {
                aVal += aCoef.N3;
                aVal += (aItemData.Parm1 - 10) * aCoef.N4 / 10f;
            }
            return aVal;
        }

        return 0;
    }
}

/// <summary>
/// 每場紀錄
/// </summary>
public struct RTrojan_BattleHistoryInfo : IByteArraySerialize
{
    public RRankInfo MySelf;
    public RRankInfo Antagonist;
    public int Coin; //Coin
    public double BattleTime;      //打架時間
    public bool isAtk;             //是進攻嗎?
    public bool IsWin;             //是贏嗎?
    public bool IsChange;          //是否敗部隊王位重置
    public bool IsNew;             //是否新序號

    public void Serialize(ByteArrayBuffer iData)
    {
        MySelf.Serialize(iData);
        Antagonist.Serialize(iData);
        iData.WriteInt(Coin);
        iData.WriteDouble(BattleTime);
        iData.WriteBool(isAtk);
        iData.WriteBool(IsWin);
        iData.WriteBool(IsChange);
        iData.WriteBool(IsNew);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        // Both rank entries are read back to back, followed by the coin, the battle time and four
        // one-byte flags, matching Serialize.
        MySelf = new RRankInfo();
        MySelf.Deserialize(iData);
        Antagonist = new RRankInfo();
        Antagonist.Deserialize(iData);
        Coin = iData.ReadInt();
        BattleTime = iData.ReadDouble();
        isAtk = iData.ReadBool();
        IsWin = iData.ReadBool();
        IsChange = iData.ReadBool();
        IsNew = iData.ReadBool();
    }
}

/// <summary>
/// 單一戰績
/// </summary>
public struct RTrojan_BattleHistory : IByteArraySerialize
{
    public int ID;
    /// <summary>
    /// Deserialize always builds ten rows, while Serialize writes History.Length rows, so the array
    /// must stay at ten entries for the layout to match.
    /// </summary>
    public RTrojan_BattleHistoryInfo[] History;

    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteInt(ID);
        for (int i = 0; i < History.Length; i++)
            History[i].Serialize(iData);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        ID = iData.ReadInt();
        History = new RTrojan_BattleHistoryInfo[10];
        for (int i = 0; i < History.Length; i++)
        {
            History[i] = new RTrojan_BattleHistoryInfo();
            History[i].Deserialize(iData);
        }
    }
}
