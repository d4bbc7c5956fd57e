/*
 * Defines save and replay records that write themselves to a ByteArrayBuffer and read themselves
 * back in one fixed field order. They cover a PvP replay, an equipment inventory keyed by item IDs
 * starting at 701, and dragon-hunt stamina and formation data. It also holds a byte-array read
 * cursor and plain structs for mission maps and battle units. No field carries a tag, so each
 * Serialize and its Deserialize must stay mirrored. The replay layout also branches on the global
 * Main.FightDataManager.ReplayVersion, and the equipment and stamina logic read tables from
 * Main.TableManager and flags from Main.SaveData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ConstrainedExecution; 
using UnityEngine;
using LanmeLor.Memory;


/// <summary>
/// A PvP battle replay: the input nodes, the defender's map, both users, the result and resource
/// changes, and version-dependent extras. It is stored as one flat byte sequence.
/// </summary>
public class RDBReplay : IByteArraySerialize
{
    /// <summary>
    /// 回放遊戲序號，看是否重複
    /// </summary>
    public long            Serial;
    /// <summary>
    /// 節點數
    /// </summary>
    public UInt16          NodeNum;
    /// <summary>
    /// 節點陣列
    /// </summary>
    public RDBReplay_Node[] Node;

    /// <summary>
    /// 防禦者的地圖資料
    /// </summary>
    public RDBMap          DefMap;
    /// <summary>
    /// 攻擊者
    /// </summary>
    public RDBPvpUser      Atk;
    /// <summary>
    /// 防禦者
    /// </summary>
    public RDBPvpUser      Def;
    /// <summary>
    /// 戰鬥種子
    /// </summary>
    public int             BattleSeed;
    /// <summary>
    /// 攻擊者是否勝利
    /// </summary>
    public bool            AtkIsWin;
    /// <summary>
    /// 結束時間
    /// </summary>
    public UInt16          Time;
    /// <summary>
    /// 佔領部隊數
    /// </summary>
    public UInt16          Troop;
    /// <summary>
    /// 破壞建築數
    /// </summary>
    public UInt16          Build;
    /// <summary>
    /// 佔領星數
    /// </summary>
    public byte            Star;
    /// <summary>
    /// 榮譽增減值
    /// </summary>
    public int             Chg_Point;
    /// <summary>
    /// 食物增減值
    /// </summary>
    public int             Chg_Food;
    /// <summary>
    /// 石頭增減值
    /// </summary>
    public int             Chg_Stone;
    /// <summary>
    /// 最大食物增減值
    /// </summary>
    public int             Chg_MaxFood;
    /// <summary>
    /// 最大石頭增減值
    /// </summary>
    public int             Chg_MaxStone;
    /// <summary>
    /// 受害者榮譽增減值
    /// </summary>
    public int             Dec_Point;
    /// <summary>
    /// 受害者食物增減值
    /// </summary>
    public int             Dec_Food;
    /// <summary>
    /// 受害者石頭增減值
    /// </summary>
    public int             Dec_Stone;
    /// <summary>
    /// 受害者最大食物增減值
    /// </summary>
    public int             Dec_MaxFood;
    /// <summary>
    /// 受害者最大石頭增減值
    /// </summary>
    public int             Dec_MaxStone;
    /// <summary>
    /// 黃金寶箱數量
    /// </summary>
    public byte            GoldTreasure;
    /// <summary>
    /// 寶箱總數量
    /// </summary>
    public byte            TotalTreasure;
    /// <summary>
    /// 最大獲得戰鬥部隊數
    /// </summary>
    public int             Max_TroopAttack;
    /// <summary>
    /// 防禦者討伐ID
    /// </summary>
    public int             MapRoleID;

    /// <summary>
    /// 回放文件的版本號
    /// </summary>
    public int             ReplayVersion;

    /// <summary>
    /// 表示防守者是不是一個免資源強盜的野人prince
    /// 0x00=>否、0x01=>是
    /// </summary>
    public byte            DefIsboss;

    /// <summary>
    /// 邊緣王子造型
    /// </summary>
    public byte DragonStyle;        

    /// <summary>
    /// 佔領方EQI能力值
    /// </summary>
    public RNet_PvpEqiInfo[] AtkPvpEqiInfoAy;

    /// <summary>
    /// 防禦方EQI能力值
    /// </summary>
    public RNet_PvpEqiInfo[] DefPvpEqiInfoAy;

    /// <summary>
    /// 攻方工會國防科技的數量
    /// </summary>
    public byte AtkGuildDefSkillNum;

    /// <summary>
    /// 攻方工會國防科技(類型)的值
    /// </summary>
    public UInt16[]   AtkGuildDefSkill;    

    /// <summary>
    /// 防方工會國防科技的數量
    /// </summary>
    public byte DefGuildDefSkillNum;

    /// <summary>
    /// 防方工會國防科技(類型)的值
    /// </summary>
    public UInt16[] DefGuildDefSkill;

    /// <summary>
    /// 戰鬥延續性資料
    /// </summary>
    public RNet_PvpDefMapState[] BattleContinueData;
    /// <summary>
    /// 佔領方的ICON
    /// </summary>
    public byte AtkIcon;
    /// <summary>
    /// 防禦方的ICON
    /// </summary>
    public byte DefIcon;

    /// <summary>
    /// 佔領者的各類型部隊發展狀態
    /// </summary>
    public RNet_PvpGeneralInfo AtkGeneralInfo;
    /// <summary>
    /// 被佔領者的各類型部隊發展狀態
    /// </summary>
    public RNet_PvpGeneralInfo DefGeneralInfo;
    /// <summary>
    /// 破壞者擁有的龍幣編號 //byte為了往前相容
    /// </summary>
    public byte DragonCoinID;
    /// <summary>
    /// 破壞者擁有的龍幣等級 //byte為了往前相容
    /// </summary>
    public byte DragonCoinLV;
    /// <summary>
    /// Only DefMap, Atk and Def are created here, so Deserialize can call into them directly. Node,
    /// the EQI arrays, the skill arrays and BattleContinueData stay null until Deserialize or the
    /// caller assigns them, and Serialize reads their lengths.
    /// </summary>
    public RDBReplay()
    {
        DefMap                = new RDBMap();
        Atk                   = new RDBPvpUser();
        Def                   = new RDBPvpUser();
    }

    /// <summary>
    /// 讀取回放并转相同結構
    /// </summary>
    public RNetd_Replay CloneToRNetd_Replay()
    {
        RNetd_Replay ddd;
        // The value starts from default, and Init runs before any AddNode call.
        ddd = default(RNetd_Replay);
        ddd.Init();
        // NodeNum is copied as is, but the loop walks Node.Length, so the two are expected to
        // agree.
        ddd.NodeNum = this.NodeNum;
        for ( int i = 0; i < Node.Length ; i++ ) {
            ddd.AddNode(Node[i].Frame, Node[i].TroopID);
        }
        return ddd;
    }

    /// <summary>
    /// 序列化
    /// </summary>
    public void Serialize(ByteArrayBuffer iData)
    {        
        // Every write here has a matching read in Deserialize at the same position. Reordering,
        // adding or removing one write shifts every later field for the reader.
        iData.WriteLong         (this.Serial              );
        // Deserialize allocates NodeNum nodes, while this loop writes Node.Length nodes, so the
        // stream only round-trips when the two are equal.
        iData.WriteUShort       (this.NodeNum             );
        for ( int i = 0; i < Node.Length ; i++ ) {
            Node[i].Serialize(iData);
        }

        this.DefMap.Serialize(iData);
        this.Atk.Serialize(iData);
        this.Def.Serialize(iData);
        iData.WriteInt          (this.BattleSeed          );
        iData.WriteBool         (this.AtkIsWin            );
        iData.WriteUShort       (this.Time                );
        iData.WriteUShort       (this.Troop               );
        iData.WriteUShort       (this.Build               );
        iData.WriteByte         (this.Star                );
        iData.WriteInt          (this.Chg_Point           );
        iData.WriteInt          (this.Chg_Food            );
        iData.WriteInt          (this.Chg_Stone           );
        iData.WriteInt          (this.Chg_MaxFood         );
        iData.WriteInt          (this.Chg_MaxStone        );
        iData.WriteInt          (this.Dec_Point           );
        iData.WriteInt          (this.Dec_Food            );
        iData.WriteInt          (this.Dec_Stone           );
        iData.WriteInt          (this.Dec_MaxFood         );
        iData.WriteInt          (this.Dec_MaxStone        );
        iData.WriteByte         (this.GoldTreasure        );
        iData.WriteByte         (this.TotalTreasure       );
        iData.WriteInt          (this.Max_TroopAttack     );
        iData.WriteInt          (this.MapRoleID           );
        iData.WriteInt          (this.ReplayVersion       );

        // The branch uses the global ReplayVersion, not this record's field. For 100 or 101 the
        // EQI blocks are left out entirely. For any other value, each side writes a ushort count
        // and then its entries. For example, 3 attacker entries and 0 defender entries write 3,
        // three records, then 0.
        switch (Main.FightDataManager.ReplayVersion)
        {
        case 100:
        case 101:
            break;
        default:
            {
                iData.WriteUShort((UInt16)AtkPvpEqiInfoAy.Length);
                foreach (RNet_PvpEqiInfo tAtkEQi in AtkPvpEqiInfoAy)
                {
                    tAtkEQi.Serialize(iData);
                }

                iData.WriteUShort((UInt16)DefPvpEqiInfoAy.Length);
                foreach (RNet_PvpEqiInfo sDefEQi in DefPvpEqiInfoAy)
                {
                    sDefEQi.Serialize(iData);
                }
            }
            break;
        }

        // From here on, the layout no longer depends on the version.
        iData.WriteByte       (this.DefIsboss           );
        iData.WriteByte       (this.DragonStyle         );        
        // The loop is bounded by the byte count field, not the array length, so AtkGuildDefSkill
        // must hold at least AtkGuildDefSkillNum entries. A byte count caps each side at 255
        // skills.
        iData.WriteByte(this.AtkGuildDefSkillNum);
        for (int i = 0; i < AtkGuildDefSkillNum; i++)
        {
            iData.WriteUShort(this.AtkGuildDefSkill[i]);
        }
        iData.WriteByte(this.DefGuildDefSkillNum);
        for (int i = 0; i < DefGuildDefSkillNum; i++)
        {
            iData.WriteUShort(this.DefGuildDefSkill[i]);
        }
        // Unlike the skill lists, this count is taken from the array length itself.
        iData.WriteUShort((UInt16)BattleContinueData.Length);
        foreach (RNet_PvpDefMapState battCData in BattleContinueData)
        {
            battCData.Serialize(iData);
        }
        iData.WriteByte(this.AtkIcon);
        iData.WriteByte(this.DefIcon);
        AtkGeneralInfo.Serialize(iData);
        DefGeneralInfo.Serialize(iData);
        // These two bytes close the record, and Deserialize reads them last.
        iData.WriteByte(this.DragonCoinID);
        iData.WriteByte(this.DragonCoinLV);
    }
    /// <summary>
    /// 反序列化
    /// </summary>
    public void Deserialize(ByteArrayBuffer iData)
    {
        this.Serial             = iData.ReadLong();
        this.NodeNum            = iData.ReadUShort();
        // The node array is sized from the count just read, and each slot is created before it
        // reads itself. A count of 0 gives an empty array.
        Node                        = new RDBReplay_Node[NodeNum];
        for ( int i = 0; i < Node.Length; i++ ) {
            Node[i] = new RDBReplay_Node();
            Node[i].Deserialize(iData);
        }
        // These reuse the objects made in the constructor and overwrite their contents.
        this.DefMap.Deserialize(iData);
        this.Atk.Deserialize(iData);
        this.Def.Deserialize(iData);
        this.BattleSeed         = iData.ReadInt();
        this.AtkIsWin           = iData.ReadBool();
        this.Time               = iData.ReadUShort();
        this.Troop              = iData.ReadUShort();
        this.Build              = iData.ReadUShort();
        this.Star               = iData.ReadByte();
        this.Chg_Point          = iData.ReadInt();
        this.Chg_Food           = iData.ReadInt();
        this.Chg_Stone          = iData.ReadInt();
        this.Chg_MaxFood        = iData.ReadInt();
        this.Chg_MaxStone       = iData.ReadInt();
        this.Dec_Point          = iData.ReadInt();
        this.Dec_Food           = iData.ReadInt();
        this.Dec_Stone          = iData.ReadInt();
        this.Dec_MaxFood        = iData.ReadInt();
        this.Dec_MaxStone       = iData.ReadInt();
        this.GoldTreasure       = iData.ReadByte();
        this.TotalTreasure      = iData.ReadByte();
        this.Max_TroopAttack    = iData.ReadInt();
        this.MapRoleID          = iData.ReadInt();
        // The version stored in the stream is read here, but the switch below still tests the
        // global value. The reader must therefore have the global set to the version the data was
        // written under.
        this.ReplayVersion      = iData.ReadInt();

        int iSize_PvpEqiInfo = 0;
        int iIndexCnt = 0;
        // This mirrors the switch in Serialize. For 100 or 101, neither EQI array is assigned, so
        // both keep their earlier values, which are null on a fresh instance.
        switch (Main.FightDataManager.ReplayVersion)
        {
        case 100:
        case 101:
            break;
        default:
            {
                iSize_PvpEqiInfo = iData.ReadUShort();
                AtkPvpEqiInfoAy = new RNet_PvpEqiInfo[iSize_PvpEqiInfo];
                for (iIndexCnt=0; iIndexCnt < iSize_PvpEqiInfo; iIndexCnt++)
                {
                    AtkPvpEqiInfoAy[iIndexCnt].Deserialize(iData);
                }

                iSize_PvpEqiInfo = iData.ReadUShort();
                DefPvpEqiInfoAy = new RNet_PvpEqiInfo[iSize_PvpEqiInfo];
                for (iIndexCnt = 0; iIndexCnt < iSize_PvpEqiInfo; iIndexCnt++)
                {
                    DefPvpEqiInfoAy[iIndexCnt].Deserialize(iData);
                }
            }
            break;
        }

        this.DefIsboss          = iData.ReadByte();

        this.DragonStyle = iData.ReadByte();

        // Each skill list is rebuilt at exactly its stored count, so after loading, the count
        // field and the array length match.
        this.AtkGuildDefSkillNum= iData.ReadByte();
        this.AtkGuildDefSkill=new UInt16[AtkGuildDefSkillNum];
        for (int i = 0; i < AtkGuildDefSkillNum; i++)
        {
            UInt16 tSkill = iData.ReadUShort();
            this.AtkGuildDefSkill[i] = tSkill;
        }

        this.DefGuildDefSkillNum= iData.ReadByte();
        this.DefGuildDefSkill=new UInt16[DefGuildDefSkillNum];
        for (int i = 0; i < DefGuildDefSkillNum; i++)
        {
            this.DefGuildDefSkill[i] = iData.ReadUShort();
        }
        // The count of continuation entries is a ushort, read before the entries themselves.
        int tBattleContinueDataSize = (int)iData.ReadUShort();
        BattleContinueData = new RNet_PvpDefMapState[tBattleContinueDataSize];
        for (int i = 0; i < tBattleContinueDataSize; i++)
        {
            BattleContinueData[i].Deserialize(iData);
        }
        AtkIcon = iData.ReadByte();
        DefIcon = iData.ReadByte();
        AtkGeneralInfo.Deserialize(iData);
        DefGeneralInfo.Deserialize(iData);

        DragonCoinID = iData.ReadByte();
        DragonCoinLV = iData.ReadByte();
    }

    /// <summary>
    /// 存檔指定的回放檔案
    /// </summary>
    /// <param name="FileName">存檔檔案名</param>
    public void SaveThisReplayToFile(string FileName)
    {
        // The whole record is serialized into a fresh buffer. File.WriteAllBytes then creates the
        // file under the persistent data path, or replaces it if it exists.
        ByteArrayBuffer tf = new ByteArrayBuffer();
        this.Serialize(tf);


        string path = GlobalFunction.GetpersistentDataPath();
        path = System.IO.Path.Combine(path, FileName);
        System.IO.File.WriteAllBytes(path, tf.ReadAllData());
    }
    /// <summary>
    /// 讀取指定的回放檔案
    /// </summary>
    /// <param name="FileName">存檔檔案名</param>
    public void LoadThisReplayToFile(string FileName)
    {
        // If the file does not exist, nothing is read and every field keeps its current value.
        // Otherwise the file bytes go into the buffer and Deserialize consumes them from the
        // start.
        ByteArrayBuffer tf = new ByteArrayBuffer();

        string path = GlobalFunction.GetpersistentDataPath();
        path = System.IO.Path.Combine(path, FileName);
        if (System.IO.File.Exists(path)==true)
        {
            tf.WriteByteS(System.IO.File.ReadAllBytes(path));
            this.Deserialize(tf);
        }
    }
}

/*
 * 玩家裝備
 * **/
public class rUnitEquipment : IByteArraySerialize
{
    /// <summary>
    /// 物品數量
    /// </summary>
    public byte Quant;
    /// <summary>
    /// 此樣物品是由哪個部隊穿戴(1~60為士兵部隊ID，0是皆未穿戴)
    /// </summary>
    public byte WhoEquip;

    /// <summary>
    /// Each slot is two byte fields: a quantity of up to 255, and the troop that equips it.
    /// </summary>
    public rUnitEquipment()
    {

    }

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(Quant);
        iData.WriteByte(WhoEquip);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Quant = iData.ReadByte();
        WhoEquip = iData.ReadByte();
    }
};

/*
 * 所有的玩家裝備陣列
 * **/
public class rEquipmentInfo : IByteArraySerialize
{
    /// <summary>
    /// Slot i holds the item with ID i + 701, so the 300 slots cover IDs 701 to 1000.
    /// </summary>
    public rUnitEquipment[] ItemAy;
    /// <summary>
    /// NewEquipNums and AvailEquipNums are both indexed by the item table's Parm2 kind, so that
    /// value must fall in 0 to 9.
    /// </summary>
    public int[] NewEquipNums = new int[10];
    public int[] AvailEquipNums = new int[10];

    /// <summary>
    /// The slots stay null until Deserialize fills every one. Serialize, GetTroopEquipNums,
    /// GetTotalType and the add and remove methods use slots without a null check.
    /// </summary>
    public rEquipmentInfo()
    {
        ItemAy = new rUnitEquipment[300];
        for (int i = 0; i < NewEquipNums.Length; i++)
        {
            NewEquipNums[i] = 0;
        }
        for (int i = 0; i < AvailEquipNums.Length; i++)
        {
            AvailEquipNums[i] = 0;
        }
    }


    /// <summary>
    /// 序列化
    /// </summary>
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        // No count prefix: Deserialize fills exactly ItemAy.Length slots.
        foreach (var data in ItemAy)
        {
            // Every slot must be non-null here. The default 300 slots produce 300 pairs of bytes.
            data.Serialize(iData);
        }
    }
    /// <summary>
    /// 反序列化
    /// </summary>
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        // Every slot is replaced by a new object, so no earlier slot data survives a load.
        for (int i = 0; i < ItemAy.Length; i++)
        {
            ItemAy[i] = new rUnitEquipment();
            ItemAy[i].Deserialize(iData);
        }
    }

    /// <summary>
    /// 刷新可裝備剩餘數量的陣列
    /// </summary>
    public void RefreshAvailEqiNums(bool bPassWhoEqi = false)
    {
        // The counts are rebuilt from scratch on each call, so repeated calls never accumulate.
        for (int i = 0; i < AvailEquipNums.Length; i++)
        {
            AvailEquipNums[i] = 0;
        }
        // A slot is counted when it is non-null and its ID has ever been obtained, whatever its
        // current quantity. Unless bPassWhoEqi is true, slots equipped to a troop are skipped. For
        // example, slot 5 is ID 706 and is checked against permanent flag 1105.
        for (UInt16 i = 0; i < ItemAy.Length; i++)
        {
            if (ItemAy[i] == null)
            {
                continue;
            }
            if (bPassWhoEqi == false)
            {
                if (ItemAy[i].WhoEquip > 0)
                {
                    continue;
                }
            }
            if (IsEverGain((UInt16)(i + 701)) == false)
            {
                continue;
            }
            // The kind comes from the item table's Parm2 and is used directly as the index into
            // the 10-entry array.
            AvailEquipNums[Main.TableManager.GetItemData((UInt16)(i + 701)).Parm2]++;
        }
    }

    /// <summary>
    /// 回傳指定Quant
    /// </summary>
    /// <param name="EquipId"></param>
    /// <returns></returns>
    public int GetEquipNumsByID(UInt16 EquipId)
    {
        // IDs outside 701 to 700 + ItemAy.Length return 0 instead of indexing. For example, ID 705
        // reads slot 4.
        if (EquipId < 701)
        {
            return 0;
        }
        if (EquipId >= 701 + ItemAy.Length)
        {
            return 0;
        }
        return ItemAy[EquipId - 701].Quant;
    }

    /// <summary>
    /// 指定TroopId,求得兩件裝備ID
    /// </summary>
    /// <param name="TroopId"></param>
    /// <param name="EquipId1"></param>
    /// <param name="EquipId2"></param>
    public bool GetEquipIdByTroopId(byte TroopId, out UInt16 EquipId1, out UInt16 EquipId2)
    {
        // Slots are scanned in ascending order, and the first two whose WhoEquip matches fill
        // EquipId1 and then EquipId2; any further match is ignored. The result is true when at
        // least one was found. Passing 0 matches unequipped slots.
        bool bReturn = false;
        EquipId1 = 0;
        EquipId2 = 0;
        for (UInt16 i = 0; i < ItemAy.Length; i++)
        {
            if (ItemAy[i] == null)
            {
                continue;
            }
            if (ItemAy[i].WhoEquip == TroopId)
            {
                if (EquipId1 == 0)
                {
                    EquipId1 = (UInt16)(i + 701);
                    bReturn = true;
                    continue;
                }
                if (EquipId2 == 0)
                {
                    EquipId2 = (UInt16)(i + 701);
                    bReturn = true;
                    break;
                }
            }
        }
        return bReturn;
    }
    /// <summary>
    /// 指定兵種ID，讀取該兵種的總各類數值加成
    /// </summary>
    public bool GetEquip_Value_By_TroopId(byte TroopId, out float[] Totalvalue)
    {
        // A fresh 25-value array is handed out even when false is returned, so the caller always
        // gets zeros for a troop with no equipment.
        Totalvalue = new float[25];
        bool bReturn = false;
        UInt16 EquipID1, EquipID2;
        bReturn = GetEquipIdByTroopId(TroopId, out EquipID1, out EquipID2);
        if (bReturn == false)
        {
            return bReturn;
        }

        //讀取當前部隊的裝備物品主要功能(不包含ActionSpeed)
        if (EquipID1 != 0)
        {
            // Each found item's values are added into the same array, so two items stack their
            // bonuses.
            GlobalFunction.Add_and_out_EquipmentValue(EquipID1, ref Totalvalue);
        }
        if (EquipID2 != 0)
        {
            GlobalFunction.Add_and_out_EquipmentValue(EquipID2, ref Totalvalue);
        }
        return bReturn;
    }
    /// <summary>
    /// 判斷ID為TroopKind，有沒有已經獲得過的裝備
    /// </summary>
    public bool IsTroopKindHaveEqi(byte TroopKind)
    {
        // The item table is looked up for every ID from 701 onward. The method returns true at the
        // first ID of the given kind whose ever-obtained flag is set, even if its quantity is now
        // 0.
        UInt16 EquipID = 0;
        for (int i = 0; i < ItemAy.Length; i++)
        {
            EquipID = (UInt16)(i + 701);
            if (Main.TableManager.GetItemData(EquipID).Parm2 != TroopKind)
            {
                continue;
            }
            if (IsEverGain(EquipID) == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 取裝備的數量
    /// </summary>
    /// <param name="TroopID"></param>
    /// <returns></returns>
    public int GetTroopEquipNums(byte TroopID)
    {
        // This counts slots whose WhoEquip equals the troop ID. Because the scan is not capped, it
        // can exceed the two that GetEquipIdByTroopId reports.
        int iReturn = 0;
        for (int i = 0; i < ItemAy.Length; i++)
        {
            if (ItemAy[i].WhoEquip == TroopID)
            {
                iReturn++;
            }
        }
        return iReturn;
    }

    /// <summary>
    /// 取玩家擁有的裝備總類數
    /// </summary>
    /// <returns></returns>
    public int GetTotalType()
    {
        // This counts distinct items currently held, meaning slots with a quantity above 0.
        int iReturn = 0;
        for (int i = 0; i < ItemAy.Length; i++)
        {
            if (ItemAy[i].Quant > 0)
            {
                iReturn++;
            }
        }
        return iReturn;
    }

    /// <summary>
    /// 取裝備物品總類數
    /// </summary>
    /// <returns></returns>
    public int GetTotalAvailType()
    {
        // This counts slot IDs that have an item table entry with a nonzero ID, which is
        // independent of what the player holds.
        int iReturn = 0;

        for (int i = 0; i < ItemAy.Length; i++)
        {
            if(Main.TableManager.GetItemData((UInt16)(i + 701)).ID > 0)
            {
                iReturn++;
            }
        }
        return iReturn;
    }

    /// <summary>
    /// IDs must lie in 701 to 1000. The sum is checked in int arithmetic because Quant is a byte.
    /// For example, Quant 250 plus 10 gives 260, so the method returns false and leaves the slot
    /// unchanged.
    /// </summary>
    public bool AddEquipment(UInt16 EquipID, byte Nums)
    {
        if (EquipID < 701)
        {
            return false;
        }
        if (EquipID > 1000)
        {
            return false;
        }
        int iConIndex = EquipID - 701;
        if (ItemAy[iConIndex].Quant + Nums > 255)
        {
            return false;
        }
        ItemAy[iConIndex].Quant += Nums;

        // The quantity is raised before this check, but the first-gain test uses only the
        // permanent flag. Only the first time an ID is obtained does the method bump its kind's
        // new-item count, set permanent flag 1100 + index, and set the temporary first-equipment
        // flag.
        if (!IsEverGain(EquipID))
        {
            NewEquipNums[Main.TableManager.GetItemData(EquipID).Parm2]++;
            Main.SaveData.FlagS.SetFlag_Infinity(1100 + iConIndex, true);
            Main.SaveData.FlagS.SetFlag_Temporary((UInt16)(OtherStaticFlagTemporary.ST_Getting_1st_Equip));
        }

        return true;
    }

    /// <summary>
    /// The subtraction is done in int, so a shortfall shows up as negative and is refused. For
    /// example, Quant 3 minus 5 gives -2 and returns false.
    /// </summary>
    public bool DecEquipment(UInt16 EquipID, byte Nums)
    {
        if (EquipID < 701)
        {
            return false;
        }
        if (EquipID > 1000)
        {
            return false;
        }
        if( (ItemAy[EquipID - 701].Quant - Nums) < 0)
        {
            return false;
        }
        ItemAy[EquipID - 701].Quant -= Nums;
        return true;
    }

    /// <summary>
    /// This overwrites the quantity directly and does not touch the ever-obtained flags or
    /// NewEquipNums, unlike AddEquipment.
    /// </summary>
    public bool SetupItem(UInt16 ItemID, byte Nums)
    {
        if (ItemID < 701)
        {
            return false;
        }
        if (ItemID > 1000)
        {
            return false;
        }
        if(Nums > 255)
        {
            return false;
        }
        if(Nums < 0)
        {
            return false;
        }
        ItemAy[ItemID - 701].Quant = Nums;
        return true;
    }

    /// <summary>
    /// The permanent flag index is 1100 + (ID - 701), so ID 701 maps to flag 1100 and ID 1000 to
    /// flag 1399. IDs outside that range report false.
    /// </summary>
    public bool IsEverGain(UInt16 ItemID)
    {
        if (ItemID < 701)
        {
            return false;
        }
        if (ItemID > 1000)
        {
            return false;
        }

        return Main.SaveData.FlagS.GetFlag_Infinity(1100 + ItemID - 701);
    }

    /// <summary>
    /// This is the total of new-item counts across all ten kinds.
    /// </summary>
    public int GetAllNewEquipNums()
    {
        int Total = 0;
        for (int i = 0; i < NewEquipNums.Length; i++)
        {
            Total += NewEquipNums[i];
        }
        return Total;
    }
};

/// <summary>
/// Holds the dragon-hunt item data and battle data, serialized in that order.
/// </summary>
public class RDBTrojan : IByteArraySerialize
{
    /// <summary>物品資料</summary>
    public RDBTrojanItem Item;
    /// <summary>戰鬥資料</summary>
    public RDBTrojanBattle Battle;

    public RDBTrojan()
    {
        Item = new RDBTrojanItem();
        Battle = new RDBTrojanBattle();
    }

    /// <summary> 序列化 </summary>
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        this.Item.Serialize(iData);
        this.Battle.Serialize(iData);
    }
    /// <summary> 反序列化 </summary>
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        this.Item.Deserialize(iData);
        this.Battle.Deserialize(iData);
    }
}
/// <summary> 屠龍道具資料 </summary>
public class RDBTrojanItem : IByteArraySerialize
{
    /// <summary>苹果</summary>
    private byte _Apple;
    /// <summary>
    /// The result is the stored count plus recoveries that have come due, capped at Parm 89's N1.
    /// Recovery only runs while the stored count is below N1 and a recovery time is set. If that
    /// time has passed, the count gains one, plus one per full N2 minutes since. For example, with
    /// N2 of 30 and 65 minutes past due, a stored 0 becomes 1 + 2 = 3 before the cap. The getter
    /// never writes back to _Apple.
    /// </summary>
    public byte Apple
    {
        get
        {
            byte value = _Apple;
            if (_Apple < Main.TableManager.GetParm(89).N1)
            {
                if (_NextAppleRecoveryTime != 0 && GlobalFunction.ServerDateTime >= _NextAppleRecoveryTime.ToDateTime())
                {
                    value++;
                    var minutes = GlobalFunction.DateTimeToTimeGapMinute(_NextAppleRecoveryTime.ToDateTime(), GlobalFunction.ServerDateTime);
                    if (minutes > 0)
                    {
                        value += (byte)(minutes / Main.TableManager.GetParm(89).N2);
                    }
                }
            }

            return (byte)Math.Min(value, Main.TableManager.GetParm(89).N1);
        }
    }
    /// <summary>銅幣</summary>
    public int Coin;

    /// <summary>下次體力恢復時間</summary>
    public double _NextAppleRecoveryTime;
    /// <summary>下次體力恢復時間</summary>
    public DateTime NextAppleRecoveryTime
    {
        // Returns the default DateTime when the computed Apple is 3 or more. Otherwise it returns
        // the stored recovery time pushed forward by the number of recoveries already due, each N2
        // minutes long.
        get
        {
            if (Apple >= 3) { return new DateTime(); }

            //計算理論上餘下恢復次數
            byte recoveryAmount = 0;
            //理論上以恢復次數
            if (GlobalFunction.ServerDateTime >= _NextAppleRecoveryTime.ToDateTime()) //當現在時間大於等于下次體力恢復時間，表示達到體力回復時機，顯示恢復時間CD-1s
            {
                // This counts due recoveries the same way as the Apple getter. For example, with a
                // stored time of 10:00, N2 of 30 and a 65-minute gap, the count is 1 + 2 = 3, and
                // the result is 11:30.
                recoveryAmount++;
                var minutes = GlobalFunction.DateTimeToTimeGapMinute(_NextAppleRecoveryTime.ToDateTime(), GlobalFunction.ServerDateTime);
                if (minutes > 0)
                {
                    recoveryAmount += (byte)(minutes / Main.TableManager.GetParm(89).N2);
                }
            }

            //以理論恢復次數計算 下次體力恢復時間
            var nextAppleRecoveryTime = _NextAppleRecoveryTime.ToDateTime();
            return nextAppleRecoveryTime.AddMinutes(recoveryAmount * Main.TableManager.GetParm(89).N2);
        }
    }

    public RDBTrojanItem()
    {
        _Apple = 0;
        Coin   = 0;

        _NextAppleRecoveryTime = 0;
    }


    /// <summary> 序列化 </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        // The raw stored count is written, not the computed Apple, so pending recoveries are kept
        // only through the saved recovery time.
        iData.WriteByte(_Apple);
        iData.WriteInt(Coin);
        iData.WriteDouble(_NextAppleRecoveryTime);
    }
    /// <summary> 反序列化 </summary>
    public void Deserialize(ByteArrayBuffer iData)
    {
        _Apple = iData.ReadByte();
        Coin = iData.ReadInt();
        _NextAppleRecoveryTime = iData.ReadDouble();
    }

    public void AddApple(int num)
    {
        // The early cap check reads Apple from the global save data's instance, not from this
        // object.
        if (Main.SaveData.Trojan.Item.Apple >= Main.TableManager.GetParm(89).N1)
        {
            return;
        }

        if (num <= 0)
        {
            return;
        }
        // The computed Apple, with due recoveries included, is folded into the stored count before
        // num is added, and the result is capped at N1.
        _Apple = (byte)Math.Min(Apple + num, Main.TableManager.GetParm(89).N1);

        // At the cap, the recovery time is cleared to 0, which turns recovery off in the Apple
        // getter. Below the cap, the timer restarts at N2 minutes from the current server time.
        if (Apple >= Main.TableManager.GetParm(89).N1)
        {
            _NextAppleRecoveryTime = 0;
        }
        else
        {
            _NextAppleRecoveryTime = Convert.ToDouble(GlobalFunction.ServerDateTime.AddMinutes(Main.TableManager.GetParm(89).N2));
        }
    }

    /// <summary>
    /// Amounts of zero or less are ignored.
    /// </summary>
    public void AddCoin(int num)
    {
        if (num <= 0)
        {
            return;
        }


        Coin = Math.Min(Coin + num, int.MaxValue);
    }
}
/// <summary> 屠龍戰鬥資料 </summary>
public class RDBTrojanBattle : IByteArraySerialize
{
    /// <summary> 戰鬥陣列 </summary>
    public RDBTrojanBattleArray BattleArray;
    /// <summary> 下次可以戰鬥時間 </summary>
    public double NextBattleTime;
    /// <summary>上次發起攻擊討伐者編號</summary>
    public Int32 LastDefID;

    /// <summary>
    /// Holds the chosen formation, the time the next battle may start as a double, and the last
    /// target ID.
    /// </summary>
    public RDBTrojanBattle()
    {
        BattleArray = new RDBTrojanBattleArray();

        NextBattleTime = 0;
        LastDefID = 0;
    }


    /// <summary> 序列化 </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        // The formation is written first, then the time, then the target ID, and Deserialize reads
        // them back in the same order.
        BattleArray.Serialize(iData);
        iData.WriteDouble(NextBattleTime);
        iData.WriteInt(LastDefID);
    }
    /// <summary> 反序列化 </summary>
    public void Deserialize(ByteArrayBuffer iData)
    {
        BattleArray.Deserialize(iData);
        NextBattleTime = iData.ReadDouble();
        LastDefID = iData.ReadInt();
    }
}

/// <summary> 屠龍戰鬥陣列 </summary>
public class RDBTrojanBattleArray : IByteArraySerialize
{
    /// <summary> 前排陣列 </summary>
    public RDBTrojanBattleInfo Front;
    /// <summary> 中排陣列 </summary>
    public RDBTrojanBattleInfo Middle;
    /// <summary> 後排陣列 </summary>
    public RDBTrojanBattleInfo Back;

    /// <summary>
    /// Each row starts with TroopId 0, which IsLegel rejects, so a fresh formation is not valid
    /// until all three troops are set.
    /// </summary>
    public RDBTrojanBattleArray()
    {
        Front = new RDBTrojanBattleInfo();
        Middle = new RDBTrojanBattleInfo();
        Back = new RDBTrojanBattleInfo();
    }



    /// <summary>assert: true(陣型正確), false(陣型不正確)</summary>
    public bool IsLegel()
    {
        //陣型中，不得有空缺位置
        if (Front.TroopId == 0) { return false; }
        if (Middle.TroopId == 0) { return false; }
        if (Back.TroopId == 0) { return false; }
        //陣型中，不得有重複兵種
        if (Front.TroopId == Middle.TroopId) { return false; }
        if (Front.TroopId == Back.TroopId) { return false; }
        if (Middle.TroopId == Back.TroopId) { return false; }
        //除了無登場武將(0)，陣型中不得有重複登場武將
        if (Front.GeneralSId != 0 && Front.GeneralSId == Middle.GeneralSId) { return false; }
        // For example, Front and Back both using general 5 fail the check, while both using 0
        // pass.
        if (Front.GeneralSId != 0 && Front.GeneralSId == Back.GeneralSId) { return false; }
        if (Middle.GeneralSId != 0 && Middle.GeneralSId == Back.GeneralSId) { return false; }

        return true;
    }

    /// <summary> 序列化 </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        // The rows are always written Front, Middle, Back, and each one writes a ushort general ID
        // followed by a byte troop ID.
        Front.Serialize(iData);
        Middle.Serialize(iData);
        Back.Serialize(iData);
    }
    /// <summary> 反序列化 </summary>
    public void Deserialize(ByteArrayBuffer iData)
    {
        Front.Deserialize(iData);
        Middle.Deserialize(iData);
        Back.Deserialize(iData);
    }
}
/// <summary> 屠龍戰鬥陣型資料 </summary>
public class RDBTrojanBattleInfo : IByteArraySerialize
{
    /// <summary>
    /// A general ID of 0 means no general is placed in this row, and IsLegel allows that value to
    /// repeat.
    /// </summary>
    public UInt16 GeneralSId;
    public byte   TroopId;

    public RDBTrojanBattleInfo()
    {
        GeneralSId = 0;
        TroopId = 0;
    }

    /// <summary> 序列化 </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteUShort(GeneralSId);
        iData.WriteByte(TroopId);
    }
    /// <summary> 反序列化 </summary>
    public void Deserialize(ByteArrayBuffer iData)
    {
        GeneralSId = iData.ReadUShort();
        TroopId = iData.ReadByte();
    }
}



/// <summary>
/// A forward-only read cursor over a byte array. Count is the current offset, and each getter reads
/// at it and then advances it by the size read. BitConverter reads in the machine's byte order.
/// </summary>
public class streamCutter
{
    byte[] source;
    public int  count;

    public streamCutter(byte[] bytes)
    {
        this.source = bytes;
    }

    /// <summary>
    /// True once the cursor has reached or passed the end of the array.
    /// </summary>
    public bool isEnd()
    {
        return source.Length <= count;
    }

    /// <summary>
    /// True when fewer than minSize bytes remain. For example, with a length of 10, count at 8 and
    /// minSize 4, only 2 bytes remain, so it returns true.
    /// </summary>
    public bool isEnd(int minSize)
    {
        return source.Length - count < minSize;
    }


    public byte getByte()
    {
        byte ret = source[count];
        count += 1;
        return ret;
    }
    public UInt16 getuShort()
    {
        UInt16 ret = System.BitConverter.ToUInt16(source, count);
        count += 2;
        return ret;
    }
    public int getInt()
    {
        int ret = System.BitConverter.ToInt32(source, count);
        count += sizeof(Int32);
        return ret;
    }
    public UInt32 getuInt()
    {
        UInt32 ret = System.BitConverter.ToUInt32(source, count);
        count += sizeof(UInt32);
        return ret;
    }
    /// <summary>
    /// Length counts UTF-16 characters, so 5 characters consume 10 bytes, decoded with
    /// Encoding.Unicode.
    /// </summary>
    public string getString(int length)
    {
        string ret = System.Text.Encoding.Unicode.GetString(source, count, length * 2);
        count += length * 2;
        return ret;
    }

    /// <summary>
    /// 读取一个数据长度为前置信息的字符串
    /// </summary>
    /// <returns></returns>
    public string getDString()
    {
        // The first ushort gives the character count, and the text follows. For example, a prefix
        // of 3 consumes 2 + 6 bytes.
        UInt16 length = global::System.BitConverter.ToUInt16(source, count);
        count += 2;
        string ret = System.Text.Encoding.Unicode.GetString(source, count, length * 2);
        count += length * 2;
        return ret;
    }

    public double getDouble()
    {
        double ret = System.BitConverter.ToDouble(source, count);
        count += sizeof(Double);
        return ret;
    }
    /// <summary>
    /// Copies length bytes starting at index into a new array. Array.Copy throws if that range runs
    /// past the end of data.
    /// </summary>
    public static byte[] SubArray(byte[] data, int index, int length)
    {
        byte[] result = new byte[length];
        System.Array.Copy(data, index, result, 0, length);
        return result;
    }
}

public class DefineStruct
{
    public DefineStruct()
    {
    }
}

/* 新資料區定義 --- STRUCT */
/* 地圖資料--關卡劇情 */
public struct RMissionMap
{
    /// <summary>
    /// BuildNumber counts the entries in Builds.
    /// </summary>
    public byte      ID;
    public UInt16    BuildNumber;
    public RDBBuild[] Builds;
    public RDBRoadS   Road;

    /// <summary>
    /// Only Road is created here, so Builds stays null until assigned.
    /// </summary>
    public void Init()
    {
        Road = new RDBRoadS();
    }

    /// <summary>
    /// The map as the full RDBMap the server takes (builds in the first slots, roads copied).
    /// </summary>
    public RDBMap ConvertMissionMap()
    {
        return GlobalFunction.RMissionMapToRMap(this);
    }
}

/*****************************************************
 * 戰鬥用資料
 * ***************************************************/
public struct BattleData
{
    /// <summary>
    /// A per-unit battle state struct. Copying it copies the list references, so copies share the
    /// same four lists.
    /// </summary>
    public Int32                 UnitID;
    public bool                  IsBoss;
    public bool                  IsAttacker;
    public byte                  ID;
    public byte                  Lv;
    public byte                  X;
    public byte                  Y;
    public byte                  Dir;
    public UInt16                MaxHP;
    public UInt16                NowHP;
    public UInt16                ActOfTroop;

    public UInt16                ActOfBuild;
    public byte                  ActSpeed;
    public byte                  JumpTime;
    public byte                  MinActDis;
    public byte                  MaxActDis;
    public byte                  ActBuildDis;
    public byte                  NumOfAct;
    public byte                  MoveSpeed;

    public Int32                 Score;
    public List<RBlockPos>       MoveBlocks;
    public List<RBlockPos>       AttackBlocks;
    public List<RBlockPos>       AtkBuildBlocks;
    public List<RBlockPos>       SearchBlocks;
    public bool                  isGeneral;
    public UInt16                GeneralID;
    public UInt16                OriActOfTroop;
    public UInt16                OriActOfBuild;

    /// <summary>
    /// Lv is reset to 1, not 0. MoveSpeed and Score are left untouched by both Init and Clear.
    /// </summary>
    public void Init()
    {
        UnitID              = 0;
        IsBoss              = false;
        IsAttacker          = false;
        ID                  = 0;
        Lv                  = 1;
        X                   = 0;
        Y                   = 0;
        Dir                 = 0;
        MaxHP               = 0;
        NowHP               = 0;
        ActOfTroop          = 0;
        ActOfBuild          = 0;
        ActSpeed            = 0;
        JumpTime            = 0;
        MinActDis           = 0;
        MaxActDis           = 0;
        ActBuildDis         = 0;
        NumOfAct            = 0;

        MoveBlocks          = new List<RBlockPos>();
        MoveBlocks.Clear();
        AttackBlocks        = new List<RBlockPos>();
        AttackBlocks.Clear();
        AtkBuildBlocks      = new List<RBlockPos>();
        AtkBuildBlocks.Clear();
        SearchBlocks        = new List<RBlockPos>();
        SearchBlocks.Clear();
        isGeneral           = false;
        GeneralID           = 0;
        OriActOfTroop       = 0;
        OriActOfBuild       = 0;
    }

    /// <summary>
    /// Clear reuses the existing lists, so Init must have run first; on a default struct the lists
    /// are null.
    /// </summary>
    public void Clear()
    {
        UnitID              = 0;
        IsBoss              = false;
        IsAttacker          = false;
        ID                  = 0;
        Lv                  = 1;
        X                   = 0;
        Y                   = 0;
        Dir                 = 0;
        MaxHP               = 0;
        NowHP               = 0;
        ActOfTroop          = 0;
        ActOfBuild          = 0;
        ActSpeed            = 0;
        JumpTime            = 0;
        MinActDis           = 0;
        MaxActDis           = 0;
        ActBuildDis         = 0;
        NumOfAct            = 0;
        MoveBlocks.Clear();
        AttackBlocks.Clear();
        AtkBuildBlocks.Clear();
        SearchBlocks.Clear();
        isGeneral           = false;
        GeneralID           = 0;
        OriActOfTroop       = 0;
        OriActOfBuild       = 0;
    }
}



/*
 * END OF FILE: DefineStruct.cs
 */
