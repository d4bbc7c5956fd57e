/// <summary>
/// Defines the binary records exchanged for PVP battles, base-layout edits, troop rows, rewards and
/// general experience. Each record writes its fields to a ByteArrayBuffer in a fixed order, and its
/// Deserialize reads them back in that same order, so adding or moving a field means changing both
/// methods together. Arrays travel either behind a ushort or byte count written just before them,
/// or with a count both sides know in advance: 4 skills, 5 troop HP values by default, 10 combat
/// passives and 73 road bytes. RNet_Pvpinfo carries the defender's map, and its
/// CreateBattleContinueData uses the data tables and guild multipliers to work out each building's
/// and troop row's starting HP as RNet_PvpDefMapState entries. RNet_GeneralReward.CalGetExp
/// compares a reward against the saved general bag to get per-general gains.
/// </summary>
public struct RNet_FightGuildStory_CountPointS_Data : LanmeLor.Memory.IByteArraySerialize
{
    public int DieArmyNums;
    public int DieBuildingNums;
    public byte BuildingSurvivePercent;
    public int TotalDamage;
    public int DefPoint;
    public int BattleUsingTime;
    public byte IsAttackDragon;

    /// <summary>
    /// Writes five ints and two bytes in declaration order, and Deserialize reads them in the same
    /// order; a field inserted anywhere shifts every later read.
    /// </summary>
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteInt(this.DieArmyNums);
        iData.WriteInt(this.DieBuildingNums);
        iData.WriteByte(this.BuildingSurvivePercent);
        iData.WriteInt(this.TotalDamage);
        iData.WriteInt(this.DefPoint);
        iData.WriteInt(this.BattleUsingTime);
        iData.WriteByte(this.IsAttackDragon);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        this.DieArmyNums = iData.ReadInt();
        this.DieBuildingNums = iData.ReadInt();
        this.BuildingSurvivePercent = iData.ReadByte();
        this.TotalDamage = iData.ReadInt();
        this.DefPoint = iData.ReadInt();
        this.BattleUsingTime = iData.ReadInt();
        this.IsAttackDragon = iData.ReadByte();
    }

    public void Clear()
    {
        this.DieArmyNums = 0;
        this.DieBuildingNums = 0;
        this.BuildingSurvivePercent = 0;
        this.TotalDamage = 0;
        this.DefPoint = 0;
        this.BattleUsingTime = 0;
        this.IsAttackDragon = 0;
    }
}

/// <summary>
/// A general's snapshot for PVP. On the wire it always carries exactly four skill IDs, with no
/// count written.
/// </summary>
public struct RNet_PvpGeneralInfo : LanmeLor.Memory.IByteArraySerialize
{
    public ushort ID;
    public byte Lv;
    public ushort[] SkillS;
    public byte HpPlus;
    public byte HumanPlus;
    public byte BuildingPlus;
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(ID);
        iData.WriteByte(Lv);

        // Exactly four skills are written, so SkillS must be non-null and hold at least four
        // entries; any entries past the fourth are not sent.
        for (int i = 0; i < 4; i++)
        {
            iData.WriteUShort(SkillS[i]);
        }
        iData.WriteByte(HpPlus);
        iData.WriteByte(HumanPlus);
        iData.WriteByte(BuildingPlus);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        ID = iData.ReadUShort();
        Lv = iData.ReadByte();
        // Each read allocates a fresh four-slot array, so an array previously handed out through
        // GetGeneralSpace is not overwritten.
        SkillS = new ushort[4];
        for (int i = 0; i < 4; i++)
        {
            SkillS[i] = iData.ReadUShort();
        }
        HpPlus = iData.ReadByte();
        HumanPlus = iData.ReadByte();
        BuildingPlus = iData.ReadByte();
    }

    /// <summary>
    /// The scalar fields are copied, but SkillS is assigned by reference, so the returned object
    /// and this struct share one array and edits through either show in both.
    /// </summary>
    public RDBGeneralSpace GetGeneralSpace()
    {
        RDBGeneralSpace temp = new RDBGeneralSpace();
        temp.ID = ID;
        temp.Lv = Lv;
        temp.SkillS = SkillS;
        temp.HpPlus = HpPlus;
        temp.HumanPlus = HumanPlus;
        temp.BuildingPlus = BuildingPlus;
        return temp;
    }
    /// <summary>
    /// Copies the skills into a new array of the source's length, so general.SkillS must be
    /// non-null, and the later four-entry Serialize expects that length to be at least four.
    /// </summary>
    public void SetGeneralSpace(RDBGeneralSpace general)
    {
        ID = general.ID;
        Lv = general.Lv;
        SkillS = new ushort[general.SkillS.Length];
        for (int i = 0; i < SkillS.Length && i < general.SkillS.Length; i++)
            SkillS[i] = general.SkillS[i];
        HpPlus = general.HpPlus;
        HumanPlus = general.HumanPlus;
        BuildingPlus = general.BuildingPlus;
    }
}

public struct RNet_PvpEqiInfo : LanmeLor.Memory.IByteArraySerialize
{
    /// <summary>
    /// Equipment ID paired with a troop ID, written as a ushort followed by a byte.
    /// </summary>
    public ushort EqiID;
    public byte TroopID;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(EqiID);
        iData.WriteByte(TroopID);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        EqiID = iData.ReadUShort();
        TroopID = iData.ReadByte();
    }

    public void Init()
    {
        EqiID = 0;
        TroopID = 0;
    }
}


/// <summary>
/// 關卡狀態
/// </summary>
public struct RNet_PvpDefMapState : LanmeLor.Memory.IByteArraySerialize
{
    /// <summary>
    /// Matches the Serial that CreateBattleContinueData assigns to a building in Map.BuildS, tying
    /// this HP state back to that building.
    /// </summary>
    public int BuildSerial;
    public int BuildNowHp;
    private int[] _TroopNowHp;

    /// <summary>
    /// Never returns null: when the backing array is null or empty, a zeroed five-element array is
    /// created and kept. Its length decides how many troop HP ints Serialize and Deserialize
    /// handle.
    /// </summary>
    public int[] TroopNowHp
    {
        get
        {
            if (_TroopNowHp == null || _TroopNowHp.Length == 0)
                _TroopNowHp = new int[5];

            return _TroopNowHp;
        }
        set { _TroopNowHp = value; }
    }

    /// <summary>
    /// No troop count is written; the reader must already expect as many ints as this array holds,
    /// which is five unless an array of another length was assigned.
    /// </summary>
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        //建築serial
        iData.WriteInt(BuildSerial);

        //目前建築血量
        iData.WriteInt(BuildNowHp);

        //目前排長血量
        for (int i = 0; i < TroopNowHp.Length; i++)
        {
            iData.WriteInt(TroopNowHp[i]);
        }
    }

    /// <summary>
    /// Reads as many troop ints as the current array holds (five for a fresh entry) and stores them
    /// in that array in place, so an array shared through the setter is overwritten too.
    /// </summary>
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        //建築serial
        BuildSerial = iData.ReadInt();

        //目前建築血量
        BuildNowHp = iData.ReadInt();

        //目前排長血量
        for (int i = 0; i < TroopNowHp.Length; i++)
        {
            TroopNowHp[i] = iData.ReadInt();
        }
    }

    /// <summary>
    /// Dropping the troop array means the next access creates a new zeroed five-element array.
    /// BuildNowHp keeps its current value.
    /// </summary>
    public void Init()
    {
        BuildSerial = 0;
        TroopNowHp = null;
    }
}


/// <summary>
/// PVP防守方資訊
/// </summary>
public struct RNet_Pvpinfo : LanmeLor.Memory.IByteArraySerialize
{
    public RDBPvpUser Info; // PVP使用者資料
    public RDBMap Map;  // 地圖
    public int BattleSeed; // PVP隨機種子碼
    public int CanGetFood; // 可獲得的糧食量（純掉落物）
    public int CanGetStone; // 可獲得的礦石量(純掉落物)
    public int CanGetPointS; // 可獲得的聲望值
    public byte GoldTreasure; // 金寶箱數
    public byte TotalTreasure; // 總共可掉寶箱數量
    public int NowFood; // 玩家當前糧食(在沒有被殺之前)
    public int CanGetWareFood; // 糧倉存糧
    public int CanGetWareStone; // 礦庫存礦
    public int CanGetBuildFood; // 建築物中產生的糧食
    public int CanGetBuildStone; // 建築物中產生的礦石
    public int MapRoleID; // 當前資訊的version
    public RNet_PvpEqiInfo[] PvpEqiInfoAy; // 裝備陣列
    public byte DragonCoinID; // 龍幣ID
    public byte DragonCoinLV; // 龍幣等級
    /// <summary>
    /// Only this many entries of DefGuildDefSkill go on the wire; after a Deserialize the array can
    /// be longer than this count.
    /// </summary>
    public byte DefGuildDefSkillNum; // 聯盟防禦科技的個數
    public ushort[] DefGuildDefSkill; // 聯盟防禦技能種類
    /// <summary>
    /// Exactly ten entries are sent and read, with no count.
    /// </summary>
    public byte[] CombatGuildPassive;// 聯盟戰鬥科技類型

    //----------------------
    // 主將狀態紀錄區
    //----------------------
    private RDBGeneralSpace _General; // 將領狀態紀錄

    /// <summary>
    /// Lazily creates an empty RDBGeneralSpace, so Serialize and Deserialize, which go through this
    /// property, always have an object to work on.
    /// </summary>
    public RDBGeneralSpace General
    {
        get
        {
            if (_General == null)
                _General = new RDBGeneralSpace();
            return _General;
        }
        set
        {
            _General = value;
        }
    }

    //---------------------------
    // 關卡/戰場上狀態紀錄區
    //---------------------------
    public RNet_PvpDefMapState[] BattleContinueData; // 戰爭資訊

    /// <summary>
    /// 將PVP所需（抵禦玩家）資料初始化清空
    /// </summary>
    public void clear()
    {
        // References are dropped rather than cleared in place, so the next Deserialize allocates a
        // new Info and Map. _General gets a fresh empty object instead of null, and
        // BattleContinueData is left as it is.
        Info = null;
        Map = null;
        BattleSeed = 0; // 隨機種子碼
        CanGetFood = 0; // 掉落物：糧食
        CanGetStone = 0; // 掉落物：礦石
        CanGetPointS = 0; // 掉落物：聲望
        GoldTreasure = 0; // 掉落物：金寶箱
        TotalTreasure = 0; // 總共可掉寶箱數
        NowFood = 0; // 玩家當前糧食量
        CanGetWareFood = 0; // 可搶到的糧倉
        CanGetWareStone = 0; // 可搶到的礦庫
        CanGetBuildFood = 0; // 可掉落的建築物內的糧食
        CanGetBuildStone = 0; // 可掉落的建築物內的礦石
        MapRoleID = 0; // 地圖版本
        PvpEqiInfoAy = null; // 裝備屬性封包
        DragonCoinID = 0; // 龍幣ID
        DragonCoinLV = 0; // 龍幣等級
        DefGuildDefSkillNum = 0; // 聯盟防禦科技數量
        DefGuildDefSkill = null; // 聯盟防禦科技
        CombatGuildPassive = null; // 聯盟戰鬥科技類型
        _General = new RDBGeneralSpace();
    }

    /// <summary>
    /// Info, Map, PvpEqiInfoAy, DefGuildDefSkill (when the count is above zero), CombatGuildPassive
    /// (ten or more entries) and BattleContinueData must all be set before this runs; the write
    /// order below is exactly the read order in Deserialize.
    /// </summary>
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        this.Info.Serialize(iData);
        this.Map.Serialize(iData);
        iData.WriteInt(this.BattleSeed);
        iData.WriteInt(this.CanGetFood);
        iData.WriteInt(this.CanGetStone);
        iData.WriteInt(this.CanGetPointS);
        iData.WriteByte(this.GoldTreasure);
        iData.WriteByte(this.TotalTreasure);
        iData.WriteInt(this.NowFood);
        iData.WriteInt(this.CanGetWareFood);
        iData.WriteInt(this.CanGetWareStone);
        iData.WriteInt(this.CanGetBuildFood);
        iData.WriteInt(this.CanGetBuildStone);
        iData.WriteInt(this.MapRoleID);
        // The count is cast to ushort, so the array must hold at most 65535 entries to round-trip.
        iData.WriteUShort((ushort)this.PvpEqiInfoAy.Length);
        foreach (RNet_PvpEqiInfo info in this.PvpEqiInfoAy)
            info.Serialize(iData);
        iData.WriteByte(DragonCoinID);
        iData.WriteByte(DragonCoinLV);
        iData.WriteByte(DefGuildDefSkillNum);
        // Only the first DefGuildDefSkillNum skills are written, so the array must hold at least
        // that many.
        for (int i = 0; i < DefGuildDefSkillNum; i++)
            iData.WriteUShort(DefGuildDefSkill[i]);
        for (int i = 0; i < 10; i++)
            iData.WriteByte(CombatGuildPassive[i]);
        iData.WriteUShort((ushort)this.BattleContinueData.Length);
        foreach (RNet_PvpDefMapState info in this.BattleContinueData)
            info.Serialize(iData);
        this.General.Serialize(iData);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        // Existing Info and Map objects are reused and filled in place; new ones are created only
        // when they are null.
        if (this.Info == null)
            this.Info = new RDBPvpUser();
        this.Info.Deserialize(iData);
        if (this.Map == null)
            this.Map = new RDBMap();
        this.Map.Deserialize(iData);
        this.BattleSeed = iData.ReadInt();
        this.CanGetFood = iData.ReadInt();
        this.CanGetStone = iData.ReadInt();
        this.CanGetPointS = iData.ReadInt();
        this.GoldTreasure = iData.ReadByte();
        this.TotalTreasure = iData.ReadByte();
        this.NowFood = iData.ReadInt();
        this.CanGetWareFood = iData.ReadInt();
        this.CanGetWareStone = iData.ReadInt();
        this.CanGetBuildFood = iData.ReadInt();
        this.CanGetBuildStone = iData.ReadInt();
        this.MapRoleID = iData.ReadInt();

        int len = iData.ReadUShort();
        // A new array is made on every read. Its elements are structs, so calling Deserialize on
        // an element fills that slot directly.
        this.PvpEqiInfoAy = new RNet_PvpEqiInfo[len];
        for (int i = 0; i < len; i++)
            this.PvpEqiInfoAy[i].Deserialize(iData);
        DragonCoinID = iData.ReadByte();
        DragonCoinLV = iData.ReadByte();
        DefGuildDefSkillNum = iData.ReadByte();
        // The old array is kept when it is long enough. For example, with an old length of 5 and a
        // new count of 3, entries 3 and 4 keep stale values, so readers must go by
        // DefGuildDefSkillNum, not Length.
        if (DefGuildDefSkill == null || DefGuildDefSkill.Length < DefGuildDefSkillNum)
            DefGuildDefSkill = new ushort[DefGuildDefSkillNum];
        for (int i = 0; i < DefGuildDefSkillNum; i++)
            DefGuildDefSkill[i] = iData.ReadUShort();
        CombatGuildPassive = iData.ReadByteS(10);

        //-------------------------

        len = iData.ReadUShort();
        // Each new element starts with a null troop array, so its TroopNowHp getter supplies five
        // slots and exactly five troop ints are read per entry.
        this.BattleContinueData = new RNet_PvpDefMapState[len];
        for (int i = 0; i < len; i++)
            this.BattleContinueData[i].Deserialize(iData);
        this.General.Deserialize(iData);
    }

    /// <summary>
    /// Copies every entry into a new array; a null source gives an empty array. Each copied entry's
    /// troop array comes from the lazy getter, so the copy owns its own five-slot arrays, and
    /// source troop arrays are expected to hold at most five values.
    /// </summary>
    public void CloneBattleContinueData(out RNet_PvpDefMapState[] IBattleContinueData)
    {
        if (BattleContinueData == null)
        {
            IBattleContinueData = new RNet_PvpDefMapState[0];
            return;
        }
        IBattleContinueData = new RNet_PvpDefMapState[BattleContinueData.Length];
        for (int i = 0; i < IBattleContinueData.Length; i++)
        {
            IBattleContinueData[i].BuildNowHp = BattleContinueData[i].BuildNowHp;
            IBattleContinueData[i].BuildSerial = BattleContinueData[i].BuildSerial;
            for (int j = 0; j < BattleContinueData[i].TroopNowHp.Length; j++)
            {
                IBattleContinueData[i].TroopNowHp[j] = BattleContinueData[i].TroopNowHp[j];
            }
        }
    }
    // 給予關卡中的資訊
    public void CreateBattleContinueData()
    {
        // Rebuilds BattleContinueData from Map and Info in three passes: assign serials, count the
        // buildings that have HP, then fill in the HP. It needs Map, Info and Main.TableManager
        // set, and it also changes Map.BuildS, setting Serial and LV.
        int index = 0;
        DataInfo info;
        byte dataid;
        byte lv;
        // Serial is the building's index plus 10001, so the third building (i = 2) gets 10003.
        // Buildings whose table entry has ID 0 keep their current serial.
        for (int i = 0; i < Map.BuildS.Length; i++)
        {
            info = Main.TableManager.GetDataInfo(Map.BuildS[i].ID);
            if (info.ID != 0)
                Map.BuildS[i].Serial = i + 10001; // 加上建築物 
        }

        //點出有幾個建築物 , 跳過路障
        for (int i = 0; i < Map.BuildS.Length; i++)
        {
            info = Main.TableManager.GetDataInfo(Map.BuildS[i].ID);
            // Building ID 103 uses table entry 71 in place of its own, and only buildings with a
            // nonzero BaseHP are counted. The fill pass below repeats this same test, which keeps
            // its index inside the array sized here.
            if (Map.BuildS[i].ID == 103)
            {
                info = Main.TableManager.GetDataInfo(71); // 抓城門資訊
            }
            //如果BUILD是RAODBLOCK 跳過
            if (info.BaseHP == 0) continue;
            index++;
        }

        // 先預填戰爭資訊,血量全表
        BattleContinueData = new RNet_PvpDefMapState[index];
        // index is reused as the write position into the array just allocated.
        index = 0;

        for (int i = 0; i < Map.BuildS.Length; i++)
        {
            info = Main.TableManager.GetDataInfo(Map.BuildS[i].ID);
            if (Map.BuildS[i].ID == 103)
            {
                info = Main.TableManager.GetDataInfo(71); // 抓城門資訊
            }
            //如果BUILD是RAODBLOCK 跳過
            if (info.BaseHP == 0) continue;

            // Every counted building except ID 101 is forced to level 1 before its HP is computed.
            if (Map.BuildS[i].ID != 101)
                Map.BuildS[i].LV = 1; // 建築物等級為1

            #region ==== 設定血量讀取 =======
            BattleContinueData[index].BuildSerial = Map.BuildS[i].Serial;
            // HP comes from GetMaxHp, using the ID of the table entry in use (entry 71's data for
            // building 103) and the building's level, plus the building's own HP_Plus.
            BattleContinueData[index].BuildNowHp = GetMaxHp(info.ID, Map.BuildS[i].LV) + Map.BuildS[i].HP_Plus; // 直接使用清單算的HP

            // 如果是PVPWALLBOSS 要額外計算，城門血量要加聯盟的城門血量加成
            if (Map.BuildS[i].ID == 103)
            {
                #region ==== 聯盟攻城科技（玩家） =======
                // The guild row is GuildMapTable[Info.UserID - 1], so UserID must be at least 1
                // and within the table. The multiplier is in tenths: 2000 HP with BossHp 15
                // becomes 2000 * 15 / 10 = 3000, and 0 leaves HP unchanged.
                if (Main.TableManager.GuildMapTable[Info.UserID - 1].BossHp != 0)
                {
                    BattleContinueData[index].BuildNowHp = GlobalFunction.Int_To_Ushort((BattleContinueData[index].BuildNowHp *
                                                                        Main.TableManager.GuildMapTable[Info.UserID - 1].BossHp) / 10);
                }
                #endregion
            }
            else
            {
                #region ==== 聯盟耐久科技（玩家） =======
                // Non-gate buildings take the BuildingHp multiplier in tenths in the same way; for
                // example, 800 with 12 becomes 960.
                if (Main.TableManager.GuildMapTable[Info.UserID - 1].BuildingHp != 0)
                {
                    BattleContinueData[index].BuildNowHp = GlobalFunction.Int_To_Ushort((BattleContinueData[index].BuildNowHp *
                                                                        Main.TableManager.GuildMapTable[Info.UserID - 1].BuildingHp) / 10);
                }
                #endregion
            }
            #endregion

            #region ==== 設定排長血量讀取 =======
            //製作排長血量
            for (int j = 0; j < info.TroopNumOfBuild; j++)
            {
                // One HP value per troop row, up to the table's TroopNumOfBuild, which must not
                // exceed TroopIDS or the five-slot TroopNowHp. A troop ID of 0 is treated as troop
                // 1.
                dataid = Map.BuildS[i].TroopIDS[j];
                if (dataid == 0) dataid = 1; // TroopIDS為0時，給他預設值

                // The level comes from Info.TroopSLv indexed by troop ID. A level of 0 is raised
                // to 1 so GetMaxHp's (LV - 1) bonus term is never negative.
                lv = Info.TroopSLv[dataid]; // 抓該士兵的等級
                if (lv == 0) lv = 1; // 士兵等級不可為0

                // 計算血量    
                BattleContinueData[index].TroopNowHp[j] = GetMaxHp(dataid, lv);

                #region ==== 聯盟防禦科技（玩家） =======
                //更改士兵血量
                if (Main.TableManager.GuildMapTable[Info.UserID - 1].TroopHp != 0)
                {
                    // Troop HP takes the guild TroopHp multiplier in tenths; for example, 300 with
                    // 11 becomes 330.
                    BattleContinueData[index].TroopNowHp[j] = GlobalFunction.Int_To_Ushort((BattleContinueData[index].TroopNowHp[j] *
                                                                        Main.TableManager.GuildMapTable[Info.UserID - 1].TroopHp) / 10);
                }
                #endregion
            }
            #endregion

            // index advances only for counted buildings, keeping it in step with the count taken
            // in the second pass.
            index++;
        }
    }

    /// <summary>
    /// HP is BaseHP + BaseHP * (LV - 1) * factor. For example, BaseHP 500 at level 3 with factor
    /// 0.1 gives 500 + 100 = 600, and level 1 always gives just BaseHP.
    /// </summary>
    private ushort GetMaxHp(byte NPCID, byte LV)
    {
        // 士兵等級和建築城物等級對總HP的提升比例(設定值)
        float factor = GlobalFunction.GetStrengthFactor(NPCID, LV);

        // 取得資訊
        DataInfo info = Main.TableManager.GetDataInfo(NPCID);

        // 清單血量 + 等級加成 (base hp + base hp * (等級 - 1) * 提升比例)
        return GlobalFunction.Int_To_Ushort(info.BaseHP + GlobalFunction.Float_To_Ushort((float)info.BaseHP * (float)(LV - 1) * factor));
    }
}

public struct RNet_Replay : LanmeLor.Memory.IByteArraySerialize
{
    public ushort NodeNum;
    public RDBReplay_Node[] Node;
    /// <summary>
    /// Writes NodeNum, then the array's own length as a ushort, then each node; Node must be
    /// non-null.
    /// </summary>
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(NodeNum);
        iData.WriteUShort((ushort)this.Node.Length);
        foreach (RDBReplay_Node info in this.Node)
            info.Serialize(iData);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        NodeNum = iData.ReadUShort();
        int len = iData.ReadUShort();
        // Existing nodes are reused when the array already holds exactly len entries. NodeNum is a
        // separate field and is not tied to the array length.
        if (this.Node == null || this.Node.Length != len)
        {
            RDBReplay_Node[] nodes = new RDBReplay_Node[len];
            for (int i = 0; i < len; i++)
                nodes[i] = new RDBReplay_Node();
            this.Node = nodes;
        }
        for (int i = 0; i < len; i++)
            this.Node[i].Deserialize(iData);
    }
}


//服務器用

/// <summary>
/// 建築排兵佈陣
/// </summary>
public struct RNet_BuildTroopSet : LanmeLor.Memory.IByteArraySerialize
{
    /// <summary>
    /// Troop IDs assigned to a building's slots.
    /// </summary>
    public byte[] TroopIDs;

    /// <summary>
    /// Copies the caller's array element by element, so later changes to it do not reach this
    /// record; IDs must be non-null.
    /// </summary>
    public RNet_BuildTroopSet(byte[] IDs)
    {
        TroopIDs = new byte[IDs.Length];
        for (int i = 0; i < TroopIDs.Length; i++)
            TroopIDs[i] = IDs[i];
    }

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByteS(TroopIDs);
    }

    /// <summary>
    /// Reads a fixed five bytes; no count is read from the data.
    /// </summary>
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        TroopIDs = iData.ReadByteS(5);
    }
}

/// <summary>
/// 刪除建築
/// </summary>
public struct RNet_BuildDelete : LanmeLor.Memory.IByteArraySerialize
{
    /// <summary>
    /// Identifies the building to delete by both index and serial, written as a ushort followed by
    /// an int.
    /// </summary>
    public ushort Build_Index;
    public int Serial;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(Build_Index);
        iData.WriteInt(Serial);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Build_Index = iData.ReadUShort();
        Serial = iData.ReadInt();
    }
}

/// <summary>
/// 增加建築
/// </summary>
public struct RNet_BuildAdd : LanmeLor.Memory.IByteArraySerialize
{
    /// <summary>
    /// Four single bytes, so the ID, coordinates and direction each range from 0 to 255.
    /// </summary>
    public byte ID;
    public byte X;
    public byte Y;
    public byte Dir;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(ID);
        iData.WriteByte(X);
        iData.WriteByte(Y);
        iData.WriteByte(Dir);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        ID = iData.ReadByte();
        X = iData.ReadByte();
        Y = iData.ReadByte();
        Dir = iData.ReadByte();
    }
}

/// <summary>
/// 自動佈陣時，移動現有每一個主要建築物
/// </summary>
public struct RNet_BuildMove : LanmeLor.Memory.IByteArraySerialize
{
    /// <summary>
    /// Same index-and-serial identification as a delete, followed by the new byte coordinates and
    /// direction.
    /// </summary>
    public ushort Build_Index;
    public int Serial;
    public byte X;
    public byte Y;
    public byte Dir;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(Build_Index);
        iData.WriteInt(Serial);
        iData.WriteByte(X);
        iData.WriteByte(Y);
        iData.WriteByte(Dir);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Build_Index = iData.ReadUShort();
        Serial = iData.ReadInt();
        X = iData.ReadByte();
        Y = iData.ReadByte();
        Dir = iData.ReadByte();
    }
}

/// <summary>
/// 更改建築介面
/// </summary>
public struct RNet_BuildSet : LanmeLor.Memory.IByteArraySerialize
{
    /// <summary>
    /// Each section has a count field; the array's length is written separately after it.
    /// </summary>
    public ushort DeleteNum; // 刪除項目

    public RNet_BuildDelete[] BuildDeleteS;
    public ushort AddNum; // 新增項目
    public RNet_BuildAdd[] BuildAddS;
    public ushort MoveNum; // 移動項目
    public RNet_BuildMove[] BuildMoveS;

    public RDBRoadS Road;

    /// <summary>
    /// Each section writes its count, and only when that count is above zero does it write the
    /// array length and items, so the array must be non-null whenever its count is positive. The
    /// reader sizes the array from the second value, not from the count.
    /// </summary>
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(DeleteNum);
        if (DeleteNum > 0)
        {
            iData.WriteUShort((ushort)this.BuildDeleteS.Length);
            foreach (RNet_BuildDelete info in this.BuildDeleteS)
                info.Serialize(iData);
        }

        iData.WriteUShort(AddNum);
        if (AddNum > 0)
        {
            iData.WriteUShort((ushort)this.BuildAddS.Length);
            foreach (RNet_BuildAdd info in this.BuildAddS)
                info.Serialize(iData);
        }

        iData.WriteUShort(MoveNum);
        if (MoveNum > 0)
        {
            iData.WriteUShort((ushort)this.BuildMoveS.Length);
            foreach (RNet_BuildMove info in this.BuildMoveS)
                info.Serialize(iData);
        }
        this.Road.Serialize(iData);
    }

    /// <summary>
    /// When a count reads as 0, no array data follows and the matching array field keeps whatever
    /// it held before.
    /// </summary>
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        DeleteNum = iData.ReadUShort();
        if (DeleteNum > 0)
        {
            int len = iData.ReadUShort();
            this.BuildDeleteS = new RNet_BuildDelete[len];
            for (int i = 0; i < len; i++)
                this.BuildDeleteS[i].Deserialize(iData);
        }

        AddNum = iData.ReadUShort();
        if (AddNum > 0)
        {
            int len = iData.ReadUShort();
            this.BuildAddS = new RNet_BuildAdd[len];
            for (int i = 0; i < len; i++)
                this.BuildAddS[i].Deserialize(iData);
        }

        MoveNum = iData.ReadUShort();
        if (MoveNum > 0)
        {
            int len = iData.ReadUShort();
            this.BuildMoveS = new RNet_BuildMove[len];
            for (int i = 0; i < len; i++)
                this.BuildMoveS[i].Deserialize(iData);
        }

        // An existing Road object is reused and filled in place.
        if (Road == null) Road = new RDBRoadS();
        Road.Deserialize(iData);
    }
}

/// <summary>
/// 更改建築介面 改版之後
/// </summary>
public struct RNet_BuildSetResult_Add : LanmeLor.Memory.IByteArraySerialize
{
    /// <summary>
    /// Add result carrying the type byte, serial, index and placement, in that wire order.
    /// </summary>
    public byte ID;
    public int Serial;
    public ushort Build_Index;
    public byte X;
    public byte Y;
    public byte Dir;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(ID);
        iData.WriteInt(Serial);
        iData.WriteUShort(Build_Index);
        iData.WriteByte(X);
        iData.WriteByte(Y);
        iData.WriteByte(Dir);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        ID = iData.ReadByte();
        Serial = iData.ReadInt();
        Build_Index = iData.ReadUShort();
        X = iData.ReadByte();
        Y = iData.ReadByte();
        Dir = iData.ReadByte();
    }
}

public struct RNet_BuildSetResult_All : LanmeLor.Memory.IByteArraySerialize
{
    public ushort Build_Index;
    public int Serial;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(Build_Index);
        iData.WriteInt(Serial);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Build_Index = iData.ReadUShort();
        Serial = iData.ReadInt();
    }
}

public struct RNet_BuildSetResult : LanmeLor.Memory.IByteArraySerialize
{
    public ushort AddNum; // 新增項目
    public RNet_BuildSetResult_Add[] AddS;
    public ushort AllNum; // 全面項目
    public RNet_BuildSetResult_All[] AllS;

    public byte[] Road;

    /// <summary>
    /// Unlike RNet_BuildSet, both arrays are always written with their lengths, so AddS and AllS
    /// must be non-null, even when empty.
    /// </summary>
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(AddNum);
        iData.WriteUShort((ushort)this.AddS.Length);
        foreach (RNet_BuildSetResult_Add info in this.AddS)
            info.Serialize(iData);

        iData.WriteUShort(AllNum);
        iData.WriteUShort((ushort)this.AllS.Length);
        foreach (RNet_BuildSetResult_All info in this.AllS)
            info.Serialize(iData);

        // Road is written with WriteByteS, and Deserialize reads back a fixed 73 bytes.
        iData.WriteByteS(this.Road);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        AddNum = iData.ReadUShort();
        int len = iData.ReadUShort();
        this.AddS = new RNet_BuildSetResult_Add[len];
        for (int i = 0; i < len; i++)
            this.AddS[i].Deserialize(iData);
        AllNum = iData.ReadUShort();
        len = iData.ReadUShort();
        this.AllS = new RNet_BuildSetResult_All[len];
        for (int i = 0; i < len; i++)
            this.AllS[i].Deserialize(iData);

        Road = iData.ReadByteS(73);
    }
}



// -----------------------------------------------------------------

//前置資料形成
public struct RTroopChange : LanmeLor.Memory.IByteArraySerialize
{
    /// <summary>
    /// Two bytes: troop kind, then the number of rows to change.
    /// </summary>
    public byte ID;     //那種士兵
    public byte Num;    //有幾排需要變化

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(ID);
        iData.WriteByte(Num);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        ID = iData.ReadByte();
        Num = iData.ReadByte();
    }
}

//種類排兵資訊Begin, troopRowInfo[3], 有個三種
//種類排兵資訊結束
public class RNet_CalcTroopCreateResult : LanmeLor.Memory.IByteArraySerialize
{
    /// <summary>
    /// Three row records are created by the constructor; Deserialize keeps them when the incoming
    /// count is also three.
    /// </summary>
    public RDBTroopS_RowInfo[] TroopsRowInfo;

    public byte ChangeNum;  //需要有多少筆改變
    //重新計算排兵結果Begin
    public RTroopChange[] TroopSChange;
    //重新計算結束
    public RNet_CalcTroopCreateResult()
    {
        TroopsRowInfo = new RDBTroopS_RowInfo[3];
        for (int i = 0; i < TroopsRowInfo.Length; i++)
            TroopsRowInfo[i] = new RDBTroopS_RowInfo();
    }

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        // Writes the row count and rows, then ChangeNum, then the change count and changes.
        // TroopSChange has no default, so it must be assigned before this runs.
        iData.WriteUShort((ushort)TroopsRowInfo.Length);
        foreach (RDBTroopS_RowInfo info in this.TroopsRowInfo)
            info.Serialize(iData);
        iData.WriteByte(this.ChangeNum);
        iData.WriteUShort((ushort)TroopSChange.Length);
        foreach (RTroopChange info in this.TroopSChange)
            info.Serialize(iData);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        int len = iData.ReadUShort();
        // Row records are reused when there are exactly len of them.
        if (this.TroopsRowInfo == null || this.TroopsRowInfo.Length != len)
        {
            RDBTroopS_RowInfo[] rows = new RDBTroopS_RowInfo[len];
            for (int i = 0; i < len; i++)
                rows[i] = new RDBTroopS_RowInfo();
            this.TroopsRowInfo = rows;
        }
        for (int i = 0; i < len; i++)
            this.TroopsRowInfo[i].Deserialize(iData);
        // ChangeNum is read on its own and is not checked against the length of TroopSChange.
        this.ChangeNum = iData.ReadByte();
        len = iData.ReadUShort();
        this.TroopSChange = new RTroopChange[len];
        for (int i = 0; i < len; i++)
            this.TroopSChange[i].Deserialize(iData);
    }
}



/// <summary>
/// PVP搶奪寶箱
/// </summary>
public struct RNet_Reward_Treasure : LanmeLor.Memory.IByteArraySerialize
{
    public byte ChestKind;
    public byte Kind;
    public ushort ID;
    public int Num;

    public RNet_Reward_Treasure(ushort ID, int Num, byte Kind, byte ChestKind)
    {        
        this.ID = ID;
        this.Num = Num;
        this.Kind = Kind;
        this.ChestKind = ChestKind;

        // Item data is looked up only when Main.TableManager exists. Species 9 forces Kind to 1
        // whatever was passed in; any other species keeps the passed Kind.
        if (Main.TableManager != null)
        {
            ItemData itemData = Main.TableManager.GetItemData(ID);
            switch (itemData.Species)
            {
                case 9:
                    this.Kind = (byte)(1); // 為白 / 金色寶箱
                        break;
                default:
                    this.Kind = (byte)(Kind); // 為寶箱
                        break;
            }
        }
    }

    /// <summary>
    /// Wire order is ChestKind, Kind, ID, Num, which differs from the constructor's parameter
    /// order.
    /// </summary>
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(ChestKind);
        iData.WriteByte(Kind);
        iData.WriteUShort(ID);
        iData.WriteInt(Num);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        ChestKind = iData.ReadByte();
        Kind = iData.ReadByte();
        ID = iData.ReadUShort();
        Num = iData.ReadInt();
    }

    /// <summary>
    /// ChestKind of a battle reward by the item's species: 0 an empty slot, 1 the gold chest
    /// (equipment and the better items), 2 the plain chest (as the glory result sets them).
    /// </summary>
    public enum ChestMark
    {
        None = 0,
        Equipment = 1,
        ItemHighLV = 1,
        ItemLowLV = 2
    }
}

/// <summary>
/// PVP搶奪結算
/// </summary>
public struct RNet_Reward : LanmeLor.Memory.IByteArraySerialize
{
    public ushort ItemID;
    public byte ItemNum;
    public int AddPoint;
    public int Food;
    public int Stone;
    public int DFood;
    public int DStone;
    public int Money;
    public ushort LV;
    public int Exp;

    public byte TreasureNum;
    public RNet_Reward_Treasure[] TreasureS;

    /// <summary>
    /// TreasureS and TreasureNum are left as they are; Serialize recomputes TreasureNum from the
    /// array.
    /// </summary>
    public void Clear()
    {
        ItemID = 0;
        ItemNum = 0;
        AddPoint = 0;
        Food = 0;
        Stone = 0;
        DFood = 0;
        DStone = 0;
        Money = 0;
        LV = 0;
        Exp = 0;
    }

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(ItemID);
        iData.WriteByte(ItemNum);
        iData.WriteInt(AddPoint);
        iData.WriteInt(Food);
        iData.WriteInt(Stone);
        iData.WriteInt(DFood);
        iData.WriteInt(DStone);
        iData.WriteInt(Money);
        iData.WriteUShort(LV);
        iData.WriteInt(Exp);
        // TreasureNum is overwritten from the array length before it is written. The byte cast
        // keeps only the low 8 bits, so 256 treasures would be written as 0. TreasureS must be
        // non-null.
        TreasureNum = (byte)TreasureS.Length;
        iData.WriteByte(TreasureNum);
        for (int i = 0; i < TreasureS.Length; i++)
            TreasureS[i].Serialize(iData);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        ItemID = iData.ReadUShort();
        ItemNum = iData.ReadByte();
        AddPoint = iData.ReadInt();
        Food = iData.ReadInt();
        Stone = iData.ReadInt();
        DFood = iData.ReadInt();
        DStone = iData.ReadInt();
        Money = iData.ReadInt();
        LV = iData.ReadUShort();
        Exp = iData.ReadInt();

        // The array is sized from the count byte, so a read yields between 0 and 255 treasures.
        TreasureNum = iData.ReadByte();
        TreasureS = new RNet_Reward_Treasure[TreasureNum];
        for (int i = 0; i < TreasureS.Length; i++)
            TreasureS[i].Deserialize(iData);
    }
}


public struct RNet_StruggleReward : LanmeLor.Memory.IByteArraySerialize
{
    public int Food;
    public int Stone;
    public int Money;

    public byte TreasureNum;
    public RNet_Reward_Treasure[] TreasureS;

    public byte Kind; // 為哪種搶奪戰

    /// <summary>
    /// TreasureNum is reset but TreasureS is kept; Serialize derives the count from the array
    /// anyway.
    /// </summary>
    public void Clear()
    {
        Food = 0;
        Stone = 0;
        Money = 0;
        TreasureNum = 0;
    }

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteInt(Food);
        iData.WriteInt(Stone);
        iData.WriteInt(Money);
        TreasureNum = (byte)TreasureS.Length;
        iData.WriteByte(TreasureNum);
        for (int i = 0; i < TreasureS.Length; i++)
            TreasureS[i].Serialize(iData);
        // Kind goes after the treasure list, and Deserialize reads it in the same position.
        iData.WriteByte(Kind);
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Food = iData.ReadInt();
        Stone = iData.ReadInt();
        Money = iData.ReadInt();
        TreasureNum = iData.ReadByte();
        TreasureS = new RNet_Reward_Treasure[TreasureNum];
        for (int i = 0; i < TreasureS.Length; i++)
            TreasureS[i].Deserialize(iData);
        Kind = iData.ReadByte();
    }
}



public struct RNet_GeneralExp : LanmeLor.Memory.IByteArraySerialize
{
    public ushort index;
    public byte Lv;
    public int Exp; // 將領本身的經驗值
    public ushort[] SkillS;

    /// <summary>
    /// Always returns four slots, copying up to four existing skills; two skills [a, b] become [a,
    /// b, 0, 0]. SkillS must be non-null.
    /// </summary>
    public ushort[] CloneSkills()
    {
        ushort[] temp = new ushort[4];
        for (int i = 0; i < temp.Length && i < SkillS.Length; i++)
        {
            temp[i] = SkillS[i];
        }
        return temp;
    }

    /// <summary>
    /// A deep copy: the skills array is rebuilt through CloneSkills, so the clone shares no array
    /// with this record.
    /// </summary>
    public RNet_GeneralExp Clone()
    {
        RNet_GeneralExp temp = new RNet_GeneralExp();
        temp.index = index;
        temp.Lv = Lv;
        temp.Exp = Exp;
        temp.SkillS = CloneSkills();
        return temp;
    }

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(index);
        iData.WriteByte(Lv);
        iData.WriteInt(Exp);
        // Exactly four skills are written, so SkillS needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            iData.WriteUShort(SkillS[i]);
        }
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        index = iData.ReadUShort();
        Lv = iData.ReadByte();
        Exp = iData.ReadInt();
        SkillS = new ushort[4];
        for (int i = 0; i < 4; i++)
        {
            SkillS[i] = iData.ReadUShort();
        }
    }
}

public struct RNet_GeneralReward : LanmeLor.Memory.IByteArraySerialize
{
    /// <summary>
    /// Set only by Deserialize; Serialize writes GeneralS.Length instead, and Clone does not copy
    /// it.
    /// </summary>
    public ushort len;
    public RNet_GeneralExp[] GeneralS;

    /// <summary>
    /// A null GeneralS gives an empty record with null GeneralS; otherwise each general is cloned,
    /// including its skills array.
    /// </summary>
    public RNet_GeneralReward Clone()
    {
        RNet_GeneralReward temp = new RNet_GeneralReward();
        if (GeneralS == null)
            return temp;

        temp.GeneralS = new RNet_GeneralExp[GeneralS.Length];

        for (int i = 0; i < temp.GeneralS.Length; i++)
        {
            temp.GeneralS[i] = GeneralS[i].Clone();
        }

        return temp;
    }

    /// <summary>
    /// Returns a copy whose level and exp hold the gain compared with the saved general bag, and
    /// this record is left untouched. Entries whose index is outside 1 to 110 keep their absolute
    /// values.
    /// </summary>
    public RNet_GeneralReward CalGetExp()
    {
        RNet_GeneralReward temp = this.Clone();
        if (temp.GeneralS == null)
            return temp;

        for (int i = 0; i < temp.GeneralS.Length; i++)
        {
            // 只能取0~110(0，為沒有將領)之間的值，否則就發生  index was outside the bounds of the array問題
            if (temp.GeneralS[i].index > 0 && temp.GeneralS[i].index < 111)
            {
                RDBGeneralSpace general = Main.SaveData.GeneralBag.GeneralS[GeneralS[i].index];

                // The level gain is the reward level minus the saved level; for example, 5 - 4 =
                // 1.
                temp.GeneralS[i].Lv = GlobalFunction.Int_To_Byte(GeneralS[i].Lv - general.Lv);
                // Without a level-up, the gain is the plain difference: 300 - 100 = 200.
                if (GeneralS[i].Exp >= general.Exp)
                {
                    temp.GeneralS[i].Exp = GlobalFunction.Int_To_Ushort(GeneralS[i].Exp - general.Exp);
                }
                else
                {
                    // When the reward exp is below the saved exp, as after a level-up, the gain is
                    // the saved general's NextExp plus the reward exp; for example, NextExp 500
                    // plus 50 gives 550.
                    temp.GeneralS[i].Exp =
                        GlobalFunction.Int_To_Ushort(general.NextExp + temp.GeneralS[i].Exp);
                }
            }
        }

        return temp;
    }

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        // The count comes from the array length, not from len; GeneralS must be non-null.
        iData.WriteUShort(GlobalFunction.Int_To_Ushort(GeneralS.Length));

        for (int i = 0; i < GeneralS.Length; i++)
        {
            GeneralS[i].Serialize(iData);
        }
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        len = iData.ReadUShort();
        GeneralS = new RNet_GeneralExp[len];

        for (int i = 0; i < GeneralS.Length; i++)
        {
            GeneralS[i].Deserialize(iData);
        }
    }
}

public struct RNet_BuildChange : LanmeLor.Memory.IByteArraySerialize
{
    public ushort Index;  // 建築物索引
    public RDBBuild Build; // 建築物資訊

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(Index);
        this.Build.Serialize(iData);
    }

    /// <summary>
    /// An existing Build object is reused and filled in place; a new one is created only when it is
    /// null.
    /// </summary>
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Index = iData.ReadUShort();
        if (this.Build == null) this.Build = new RDBBuild();
        this.Build.Deserialize(iData);
    }
}
