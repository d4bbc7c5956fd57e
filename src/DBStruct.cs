/*
 * Game save records that each write and read themselves field by field through ByteArrayBuffer, so
 * the order of Write calls in every Serialize must match the order of Read calls in its
 * Deserialize exactly. The slot collections for upgrade timers, buffs and buildings allocate a
 * fixed number of records up front. When reading a count prefix, they fill their own slots and
 * read any surplus records into throwaway objects, which keeps the buffer position aligned for the
 * next field. RDBMap gathers building slots, upgrade timers, a road bit grid and buff slots, and
 * links upgrade timers to buildings by Serial. Text fields are fixed-length char arrays padded
 * with '\0' and exposed as strings with that padding removed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LanmeLor.Memory;
/// <summary>
/// Upgrade timer for one building: Index and Serial tie it to a building slot, and _EndTime is the
/// raw double that goes on the wire.
/// </summary>
public class RDBBuild_LvUp: IByteArraySerialize
{
    public UInt16 Index; //當前位置
    public Int32 Serial; //唯一碼

    /// <summary>
    /// Raw stored end time; Serialize and Deserialize use this field directly, while EndTime
    /// converts it through EngineTools on every access.
    /// </summary>
    public Double _EndTime; //升級剩餘時間

    public RDBBuild_LvUp()
    {
        Index = 0;
        Serial = 0;
        _EndTime = 0;
    }
    public DateTime EndTime
    {
        // No conversion result is cached, so each get and each set calls EngineTools again.
        get { return EngineTools.DelphiToCSharpTime(_EndTime); }
        set { _EndTime = EngineTools.CSharpToDelphiTime(value); }
    }
    /// <summary>
    /// Every field is a value type, so the copy shares nothing with the original.
    /// </summary>
    public RDBBuild_LvUp Clone()
    {
        RDBBuild_LvUp result = new RDBBuild_LvUp();

        result.Index = Index;
        result.Serial = Serial;
        result._EndTime = _EndTime;
        
        return result;
    }
    public void Clear()
    {
        Index = 0;
        Serial = 0;
        _EndTime = 0;
    }
    /// <summary>
    /// Wire layout: ushort Index, int Serial, double _EndTime; Deserialize reads the same three
    /// values in the same order.
    /// </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteUShort(Index);
        iData.WriteInt(Serial);
        iData.WriteDouble(_EndTime);
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        Index = iData.ReadUShort();
        Serial = iData.ReadInt();
        _EndTime = iData.ReadDouble();
    }
}
/// <summary>
/// Fixed set of five upgrade timers, written either as one counted group (Serialize) or as two
/// counted groups (SerializeMain), and each form must be read back by its matching reader.
/// </summary>
public class RDBBuild_LvUpS : IByteArraySerialize
{
    RDBBuild_LvUp[] _Num;

    public RDBBuild_LvUpS()
    {
        _Num = new RDBBuild_LvUp[5];
        for (int i = 0; i < _Num.Length; ++i)
        {
            _Num[i] = new RDBBuild_LvUp();
        }
    }
    /// <summary>
    /// The setter stores the given object itself, so the caller and this collection share it
    /// afterwards.
    /// </summary>
    public RDBBuild_LvUp this[int index]
    {
        get { return _Num[index]; }
        set { _Num[index] = value; }
    }
    public int Length
    {
        get { return _Num.Length; }
    }
    public RDBBuild_LvUpS Clone()
    {
        RDBBuild_LvUpS result = new RDBBuild_LvUpS();

        for (int i = 0; i < _Num.Length; ++i)
        {
            result._Num[i] = _Num[i].Clone();
        }
      
        return result;
    }
    /// <summary>
    /// Writes the slot count and then every slot, so all five records go out, empty ones included.
    /// </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteUShort((UInt16)_Num.Length);        
        foreach (var item in _Num)
        {
            item.Serialize(iData);
        }

    }
    /// <summary>
    /// The count read may differ from five: a count of 7 fills slots 0 to 4 and reads the last two
    /// into discarded objects so the next field starts at the right byte, while a count of 3 leaves
    /// slots 3 and 4 as they were.
    /// </summary>
    public void Deserialize(ByteArrayBuffer iData)
    {  
        int tmp = iData.ReadUShort();
        for (int i = 0; i < tmp; ++i)
        {
            if (i < _Num.Length)
            {
                _Num[i].Deserialize(iData);
            }
            else
            {
                new RDBBuild_LvUp().Deserialize(iData);
            }
        }
    }

    /// <summary>
    /// Splits the five slots into two counted groups: count 2 then slots 0 and 1, then count 3 then
    /// slots 2 to 4; i carries over from the first loop into the second.
    /// </summary>
    public void SerializeMain(ByteArrayBuffer iData)
    {
        int i = 0;
        iData.WriteUShort(GlobalFunction.Int_To_Ushort(2));
        for (i = 0; i < 2; ++i)
        {
            _Num[i].Serialize(iData);
        }

        iData.WriteUShort(GlobalFunction.Int_To_Ushort(3));
        for (; i < _Num.Length; ++i)
        {
            _Num[i].Serialize(iData);
        }
    }

    /// <summary>
    /// The first group fills slots up to its count, and any extra records are discarded; i then
    /// marks where the second group starts. Example: a first count of 2 fills slots 0 and 1, and
    /// the second loop fills slots 2 to 4.
    /// </summary>
    public void DeserializeMain(ByteArrayBuffer iData)
    {
        int i = 0;
        int tmp = iData.ReadUShort();
        for (i = 0; i < tmp && i < _Num.Length; ++i)
        {
            _Num[i].Deserialize(iData);
        }
        for (int j = i; j < tmp; ++j)
        {
            new RDBBuild_LvUp().Deserialize(iData);
        }

        // The second count is read to advance the buffer; the loop below fills every slot from i
        // through the last one.
        tmp = iData.ReadUShort();
        for (; i < _Num.Length; ++i)
        {
            _Num[i].Deserialize(iData);
        }
    }

    /// <summary>
    /// Returns the first record whose Serial matches, or null. Cleared records hold Serial 0, so a
    /// serial of 0 matches the first unused record.
    /// </summary>
    public RDBBuild_LvUp GetBuildBySerial(int serial)
    {
        for (int i = 0; i < Length; ++i)
        {
            if (_Num[i].Serial == serial)
            {
                return _Num[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Same linear search as GetBuildBySerial, returning the slot position instead, or -1 when
    /// nothing matches.
    /// </summary>
    public int GetIdBySerial(int serial)
    {
        for (int i = 0; i < Length; ++i)
        {
            if (_Num[i].Serial == serial)
            {
                return i;
            }
        }

        return -1;
    }
}

/// <summary>
/// Buff state for one building, linked by Index and Serial like the upgrade timers; Effect starts
/// at 100 in both the constructor and Clear.
/// </summary>
public class RDBBuild_Buff : IByteArraySerialize
{
    public UInt16 Index; //當前位置
    public Int32 Serial; //唯一碼
    // 產地
    public UInt16 Effect;
    public UInt16 EffectTime;
    //產地時間
    public Double _N_Buff_EndTime;

    //聖者之眼
    public Double _V_Buff_EndTime;
    public RDBBuild_Buff()
    {
        Index = 0;
        Serial = 0;
        Effect = 100;
        EffectTime = 0;
        _N_Buff_EndTime = 0;
        _V_Buff_EndTime = 0;
    }

    public DateTime N_Buff_EndTime
    {
        get { return EngineTools.DelphiToCSharpTime(_N_Buff_EndTime); }
        set { _N_Buff_EndTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public DateTime V_Buff_EndTime
    {
        get { return EngineTools.DelphiToCSharpTime(_V_Buff_EndTime); }
        set { _V_Buff_EndTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public RDBBuild_Buff Clone()
    {
        RDBBuild_Buff result = new RDBBuild_Buff();

        result.Index = Index;
        result.Serial = Serial;
        result.Effect = Effect;
        result.EffectTime = EffectTime;
        result._N_Buff_EndTime = _N_Buff_EndTime;
        result._V_Buff_EndTime = _V_Buff_EndTime;

        return result;
    }
    public void Clear()
    {
        Index = 0;
        Serial = 0;
        Effect = 100;
        EffectTime = 0;
        _N_Buff_EndTime = 0;
        _V_Buff_EndTime = 0;
    }
    /// <summary>
    /// Wire layout: ushort, int, ushort, ushort, double, double; Deserialize must keep this order.
    /// </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteUShort(Index);
        iData.WriteInt(Serial);
        iData.WriteUShort(Effect);
        iData.WriteUShort(EffectTime);
        iData.WriteDouble(_N_Buff_EndTime);
        iData.WriteDouble(_V_Buff_EndTime);
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        Index = iData.ReadUShort();
        Serial = iData.ReadInt();
        Effect = iData.ReadUShort();
        EffectTime = iData.ReadUShort();
        _N_Buff_EndTime = iData.ReadDouble();
        _V_Buff_EndTime = iData.ReadDouble();
    }
}
/// <summary>
/// Fifty buff slots, written and read as one counted group in the same way as RDBBuild_LvUpS.
/// </summary>
public class RDBBuild_BuffS : IByteArraySerialize
{
    RDBBuild_Buff[] _Num;

    public RDBBuild_BuffS()
    {
        _Num = new RDBBuild_Buff[50];
        for (int i = 0; i < _Num.Length; ++i)
        {
            _Num[i] = new RDBBuild_Buff();
        }
    }
    public RDBBuild_Buff this[int index]
    {
        get { return _Num[index]; }
        set { _Num[index] = value; }
    }
    public int Length
    {
        get { return _Num.Length; }
    }
    public RDBBuild_BuffS Clone()
    {
        RDBBuild_BuffS result = new RDBBuild_BuffS();

        for (int i = 0; i < _Num.Length; ++i)
        {
            result._Num[i] = _Num[i].Clone();
        }

        return result;
    }
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteUShort((UInt16)_Num.Length);
        foreach (var item in _Num)
        {
            item.Serialize(iData);
        }

    }
    /// <summary>
    /// A count above 50 reads the extra records into discarded objects, and a smaller count leaves
    /// the higher slots unchanged.
    /// </summary>
    public void Deserialize(ByteArrayBuffer iData)
    {
        int tmp = iData.ReadUShort();
        for (int i = 0; i < tmp; ++i)
        {
            if (i < _Num.Length)
            {
                _Num[i].Deserialize(iData);
            }
            else
            {
                new RDBBuild_Buff().Deserialize(iData);
            }
        }
    }

}

/// <summary>
/// Road grid kept as a bit set, one bit per cell, packed into a fixed 73-byte array.
/// </summary>
public class RDBRoadS : IByteArraySerialize
{
    byte[] _RoadS;

    public RDBRoadS()
    {
        _RoadS = new byte[73];
    }

    public int Length
    {
        get { return _RoadS.Length; }
    }
    /// <summary>
    /// Cell (x, y) maps to bit y*24+x: x=5, y=2 gives position 53, which is byte 6, bit 5. The
    /// getter returns 1 for a set bit and 0 otherwise. A position past the last byte throws
    /// IndexOutOfRangeException.
    /// </summary>
    public byte this[int x, int y]
    {
        get
        {
            int iPosno = (y * 24 + x);
            int byteNo = iPosno / 8;//byteindex
            int bitNo = iPosno % 8;//bitindex
            if (_RoadS[byteNo].GetBitsBoolean((byte)bitNo))
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        set
        {
            int iPosno = (y * 24 + x);
            int byteNo = iPosno / 8;
            int bitNo = iPosno % 8;
            // Only a value of exactly 1 sets the bit; 0, 2 or any other value clears it.
            _RoadS[byteNo] = _RoadS[byteNo].SetBitsBoolean((byte)bitNo, value == 1);

        }
    }
    /// <summary>
    /// Raw byte access, which RDBMap.SetRoad uses to count set bits eight cells at a time.
    /// </summary>
    public byte this[int index]
    {
        get { return _RoadS[index]; }
        set { _RoadS[index] = value; }
    }

    public RDBRoadS Clone()
    {
        RDBRoadS result = new RDBRoadS();

        // Copies the bytes into the clone's own array, so the two grids change independently.
        _RoadS.CopyTo(result._RoadS, 0);

        return result;
    }
    public void Serialize(ByteArrayBuffer iData)
    {
        // Writes the raw bytes with no length prefix; Deserialize reads exactly 73 bytes back and
        // replaces the array with them.
        iData.WriteByteS(_RoadS);  
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        _RoadS = iData.ReadByteS(73);
    }
}
/// <summary>
/// 家園地圖.
/// </summary> 
public class RDBMap : IByteArraySerialize
{
    /// <summary>
    /// A building slot whose ID is 0 counts as free; every search and count in this class relies on
    /// that.
    /// </summary>
    public RDBBuild[] BuildS;
    public RDBBuild_LvUpS LvUpInfoS;    
    public RDBRoadS RoadS;
    /// <summary>
    /// Holds DefPoint XORed with a fixed constant; read and write it only through the DefPoint
    /// property.
    /// </summary>
    int _DefPoint;
    public int MapSeed; ///地形種子
    public RDBBuild_BuffS BuffInfoS;


    public RDBMap()
    {
        BuildS = new RDBBuild[150]; //長牆會佔用的格子 .且1個格子只能放我1根牆
        for (int i = 0; i < BuildS.Length; ++i)
        {
            BuildS[i] = new RDBBuild();
        }
        LvUpInfoS = new RDBBuild_LvUpS();
        RoadS = new RDBRoadS();
        DefPoint = 0;
        MapSeed = 0;
        BuffInfoS = new RDBBuild_BuffS();
    }

    /// <summary>
    /// The same XOR is applied in both directions, so get returns exactly what set stored, and
    /// Serialize writes the decoded value.
    /// </summary>
    public int DefPoint
    {
        get { return _DefPoint ^ 584936; }
        set { _DefPoint = value ^ 584936; }
    }
    /// <summary>
    /// Counts occupied slots, meaning those with a nonzero ID, by scanning all 150 slots each time.
    /// </summary>
    public int BuildSCount
    {
        get
        {

            int  count = 0;
            foreach (var item in BuildS)
            {
                if (item.ID != 0)
                    count++;
            }
            return count;
        }
    }
    /// <summary>
    /// Sets one cell through the bit indexer without the road limit check done by the other
    /// overload.
    /// </summary>
    public void SetRoad(int x, int y, byte value)
    {
        RoadS[x, y] = value;

    }
    /// <summary>
    /// Counts set bits across every byte of the candidate grid: bytes 0x03 and 0x80 give 3 roads. A
    /// count above the road value of the level table entry for the saved level returns false and
    /// leaves RoadS unchanged. Otherwise RoadS takes the given object itself rather than a copy.
    /// </summary>
    public bool SetRoad(RDBRoadS iRoad)
    {
        int rdcount = 0;

        for (int i = 0; i < iRoad.Length; ++i)
        {
            if (iRoad[i] != 0) //1個位　一格8格，假設被點到為1，沒點到為0.    8^7~8^0
            {
               //一個byte算8個道路
                for (int j = 0; j <= 7; j++)
                {
                    if (iRoad[i].GetBitsBoolean((byte)j))
                    {
                        rdcount++;
                    }
                }
            }
        }
     

        if (rdcount > Main.TableManager.GetLevelData(Main.SaveData.DrogenLv).road)
        {
            //設定失敗
            return false;
        }            
        RoadS = iRoad;
        return true;
    }
    /// <summary>
    /// 設定建物
    /// </summary>
    public bool SetBuild(byte iID, byte iX, byte iY, byte iDir)
    {
        // A full map returns false before the table is consulted.
        int tmpIndex = FindEmty_BuildS();

        if (tmpIndex == -1)
        {
            return false; ;
        }
        // Rejects the ID when the table entry returned for it carries a different ID.
        if (Main.TableManager.GetDataInfo(iID).ID != iID)
        {
            return false;
        }
        BuildS[tmpIndex].ID = iID;
        // A newly placed building always starts at level 1.
        BuildS[tmpIndex].LV = 1;
        BuildS[tmpIndex].X = iX;
        BuildS[tmpIndex].Y = iY;
        BuildS[tmpIndex].Dir = iDir;

        return true;
    }
    /// <summary>
    /// 搜索沒有被使用的格子
    /// </summary>
    /// <returns>成功返回 Index </returns>
    public int FindEmty_BuildS()
    {       

        for (int i = 0; i < BuildS.Length; ++i)
        {
            if (BuildS[i].ID == 0)
            {                
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Requires an occupied slot whose Serial matches; otherwise it returns false and changes
    /// nothing.
    /// </summary>
    public bool MoveBuild(int iIndex, int iSerial, byte iX, byte iY, byte iDir)
    {
        if (BuildS[iIndex].ID == 0)
        {
            return false;
        }
        if (BuildS[iIndex].Serial != iSerial)
        {
            return false;
        }
        BuildS[iIndex].X = iX;
        BuildS[iIndex].Y = iY;
        BuildS[iIndex].Dir = iDir;

        // Keeps the Index of this building's upgrade timer pointing at the slot just moved.
        int tmp = Find_BuildLvUpInfoS(iSerial);
        if (tmp != -1)
        {
            LvUpInfoS[tmp].Index = GlobalFunction.Int_To_Ushort(iIndex);
        }
        return true;
    }
    public bool RemoveBuild(int iIndex, int iSerial)
    {
        // Unlike MoveBuild, this checks the index range first and returns false instead of
        // throwing.
        if (iIndex < 0 || iIndex >= BuildS.Length)
        {
            return false;
        }
        if (BuildS[iIndex].ID == 0)
        {
            return false;
        }
        if (BuildS[iIndex].Serial != iSerial)
        {
            return false;
        }
        // A fresh record marks the slot as empty (ID 0); an upgrade timer of this serial frees its slot.
        BuildS[iIndex] = new RDBBuild();
        int tmp = Find_BuildLvUpInfoS(iSerial);
        if (tmp != -1)
        {
            LvUpInfoS[tmp] = new RDBBuild_LvUp();
        }

        return true;
    }
    /// <summary>
    /// 找此建築有沒有在升級
    /// </summary>
    public int Find_BuildLvUpInfoS(int iSearial)
    {
        int isVaild = -1;
        for (int i = 0; i < LvUpInfoS.Length; ++i)
        {
            if (LvUpInfoS[i].Serial == iSearial)
            {
                isVaild = i;
            }
        }
        return isVaild;
    }     
    /// <summary>
    /// Free slots are skipped, so a leftover serial in an empty slot never matches; returns the
    /// slot position or -1.
    /// </summary>
    public int Find_BuildSFor(int iSerial)
    {
        for (UInt16 j = 0; j < BuildS.Length; ++j)
        {
            if (BuildS[j].ID == 0)
            {
                continue;
            }
            if (BuildS[j].Serial == iSerial)
            {
                return j;
            }
        }
        return -1;
    }
    /// <summary>
    /// Stores bu itself, not a copy, in the first free slot and returns that index; a full map
    /// returns -1 and stores nothing.
    /// </summary>
    public int AddBuild(ref RDBBuild bu)
    {
        for (int i = 0; i < BuildS.Length; ++i)
        {
            if (BuildS[i].ID == 0)
            {
                BuildS[i] = bu;
              
                return i;
            }
        }
        return -1;
    }   
    /// <summary>
    /// Replaces every part with new objects, as the constructor does, so references held elsewhere
    /// still see the old data.
    /// </summary>
    public void Clear()
    {
        BuildS = new RDBBuild[150];
        for (int i = 0; i < BuildS.Length; ++i)
        {
            BuildS[i] = new RDBBuild();
        }
        LvUpInfoS = new RDBBuild_LvUpS();
        RoadS = new RDBRoadS();
        DefPoint = 0;
        MapSeed = 0;
        BuffInfoS = new RDBBuild_BuffS();
    }
    /// <summary>
    /// Deep copy built from each part's own Clone, plus the decoded DefPoint and MapSeed.
    /// </summary>
    public RDBMap Clone()
    {
        RDBMap result = new RDBMap();

        for (int i = 0; i < BuildS.Length; ++i) 
        {
            result.BuildS[i] = this.BuildS[i].Clone();
        }
        result.LvUpInfoS = LvUpInfoS.Clone();
        result.RoadS = RoadS.Clone(); 
        result.DefPoint = DefPoint;
        result.MapSeed = MapSeed;
        result.BuffInfoS = BuffInfoS.Clone();

        return result;
    }
    /// <summary>
    /// Writes only slots up to the last occupied one. Example: if the highest occupied index is 7,
    /// the count is 8 and slots 0 to 7 are written, including empty ones between them. With no
    /// building at all, the count becomes 1 and slot 0 is written.
    /// </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        UInt16 tmpIndexUB = 0;
        for (int i = BuildS.Length - 1; i >= 0; --i)
        {
            if (BuildS[i].ID > 0)
            {
                tmpIndexUB = GlobalFunction.Int_To_Ushort(i);
                break;
            }
        }
        tmpIndexUB++;

        iData.WriteUShort(tmpIndexUB);
        for (int i = 0; i < tmpIndexUB; i++)
        {
            BuildS[i].Serialize(iData);
        }

        // After the buildings come the two-group upgrade timers, the road bytes, DefPoint, MapSeed
        // and the buff slots; Deserialize reads them in this order.
        LvUpInfoS.SerializeMain(iData);
        RoadS.Serialize(iData);

        iData.WriteInt(DefPoint);
        iData.WriteInt(MapSeed) ;

        BuffInfoS.Serialize(iData);
    }
    /// <summary>
    /// A count above 150 reads the extras into discarded objects, and slots at or past the count
    /// keep whatever they held before.
    /// </summary>
    public void Deserialize(ByteArrayBuffer iData)
    {
        UInt16 tmpIndexUB = iData.ReadUShort();
        for (int i = 0; i < tmpIndexUB; i++)
        {
            if (i < BuildS.Length)
            {
                BuildS[i].Deserialize(iData);
            }
            else
            {
                new RDBBuild().Deserialize(iData);
            }
        }

        LvUpInfoS.DeserializeMain(iData);
        RoadS.Deserialize(iData);

        DefPoint = iData.ReadInt();
        MapSeed = iData.ReadInt();
        BuffInfoS.Deserialize(iData);
    }



}
/// <summary>
/// Result of one PvP battle between an attacker and a defender; each side's name is a fixed 30-char
/// array.
/// </summary>
public class RDBBattleRecord : IByteArraySerialize
{
    public bool AtkIsWin;
    public bool IsRevenge;
    public Int32 Atk_ID;
    char[] _Atk_GameName; //PChar[30];
    public UInt16 Atk_Lv;
    public byte Atk_Dragon_Lv;
    public byte Atk_Rank_Icon;
    
    public Int32 Def_ID;
    char[] _Def_GameName; //PChar[30];
    public UInt16 Def_Lv;
    public byte Def_Dragon_Lv;
    public byte Def_Rank_Icon;
    
    public byte Star;
    public Int32 Chg_Point;
    public Int32 Chg_Food;
    public Int32 Chg_Stone;

    public bool IsNew;
    public Int64 Replay_Serial; 
    public byte MailIndex;
    public double PvpTime;


    public RDBBattleRecord()
    {
        AtkIsWin = false;
        IsRevenge = false;
        Atk_ID = 0;
        _Atk_GameName = new char[30];
        Atk_Lv = 0;
        Atk_Dragon_Lv = 0;

        Def_ID = 0;
        _Def_GameName = new char[30];
        Def_Lv = 0;
        Def_Dragon_Lv = 0;

        Star = 0;

        Chg_Point = 0;
        Chg_Food = 0;
        Chg_Stone = 0;

        IsNew = false;
        Replay_Serial = 0;
        MailIndex = 0;
        PvpTime = 0;
    }
    /// <summary>
    /// The getter removes every '\0'. The setter starts from 30 zero chars and copies the string
    /// in; a string longer than 30 makes String.CopyTo throw ArgumentOutOfRangeException, and a
    /// null value throws.
    /// </summary>
    public string Atk_GameName
    {
        get { return (new string(_Atk_GameName)).Replace("\0", String.Empty); }
        set
        {
            _Atk_GameName = new char[30]; value.CopyTo(0, _Atk_GameName, 0, value.Length);
        }
    }
    public string Def_GameName
    {
        get { return (new string(_Def_GameName)).Replace("\0", String.Empty); }
        set {
            _Def_GameName = new char[30]; value.CopyTo(0, _Def_GameName, 0, value.Length); 
        }
    }

    /// <summary>
    /// Name chars are copied into the new record's own arrays, so the clone does not share them.
    /// </summary>
    public RDBBattleRecord Clone()
    {
        RDBBattleRecord result = new RDBBattleRecord();
        result.AtkIsWin = AtkIsWin;
        result.IsRevenge = IsRevenge;
        result.Atk_ID = Atk_ID;
        _Atk_GameName.CopyTo(result._Atk_GameName, 0);
        result.Atk_Lv  = Atk_Lv ;
        result.Atk_Dragon_Lv  = Atk_Dragon_Lv;
        result.Atk_Rank_Icon = Atk_Rank_Icon;
       
        result.Def_ID = Def_ID;
        _Def_GameName.CopyTo(result._Def_GameName, 0);
        result.Def_Lv  = Def_Lv ;
        result.Def_Dragon_Lv  = Def_Dragon_Lv;
        result.Def_Rank_Icon = Def_Rank_Icon;

        result.Star = Star;
        
        result.Chg_Point  = Chg_Point ;
        result.Chg_Food = Chg_Food;
        result.Chg_Stone = Chg_Stone;
      
        result.IsNew = IsNew;
        result.Replay_Serial = Replay_Serial;
        result.MailIndex = MailIndex;
        result.PvpTime = PvpTime;

        return result;
    }
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteBool(AtkIsWin);
        iData.WriteBool(IsRevenge);
        iData.WriteInt(Atk_ID);
        iData.WriteCharS(_Atk_GameName);
        iData.WriteUShort(Atk_Lv);
        iData.WriteByte(Atk_Dragon_Lv);
        iData.WriteByte(Atk_Rank_Icon);

        iData.WriteInt(Def_ID);
        iData.WriteCharS(_Def_GameName);
        iData.WriteUShort(Def_Lv);
        iData.WriteByte(Def_Dragon_Lv);
        iData.WriteByte(Def_Rank_Icon);
        
        iData.WriteByte(Star);

        iData.WriteInt(Chg_Point );
        iData.WriteInt(Chg_Food);
        iData.WriteInt(Chg_Stone);
      
        iData.WriteBool(IsNew);
        iData.WriteLong(Replay_Serial);
        iData.WriteByte(MailIndex);
        iData.WriteDouble(PvpTime);
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        AtkIsWin = iData.ReadBool();
        IsRevenge = iData.ReadBool();
        Atk_ID = iData.ReadInt();
        // The array returned by ReadCharS(30) replaces the existing name array.
        _Atk_GameName = iData.ReadCharS(30);
        Atk_Lv = iData.ReadUShort();
        Atk_Dragon_Lv = iData.ReadByte();
        Atk_Rank_Icon = iData.ReadByte();

        Def_ID = iData.ReadInt();
        _Def_GameName = iData.ReadCharS(30);
        Def_Lv = iData.ReadUShort();
        Def_Dragon_Lv = iData.ReadByte();
        Def_Rank_Icon = iData.ReadByte();
        
        Star = iData.ReadByte();

        Chg_Point = iData.ReadInt();
        Chg_Food = iData.ReadInt();
        Chg_Stone = iData.ReadInt();

        IsNew = iData.ReadBool();
        Replay_Serial = iData.ReadLong();
        MailIndex = iData.ReadByte();
        PvpTime = iData.ReadDouble();
    }   
}
/// <summary>
/// One alliance member entry, with its name kept as a fixed 30-char array.
/// </summary>
public class RDBAllianceMember : IByteArraySerialize
{
    public int MemberID;
    char[] _MemberName; 
    public UInt16 Lv;
    public UInt16 DragonLv;
    public Int32 DFood;
    public Int32 DStone;
    public byte MemberCount; //盟主可改
    public bool IsNew; 
    public byte MailIndex;    
    public byte FourStarGet; //四星副本是否己領取
    public byte FestivalGet; //活動是否己領取
    public byte Local_Npc_ICON_ID; //2013/1/31 申請加入聯盟時 要會傳該玩家使用哪一個ICON圖示 
    public Int64 FBID;
    public Double AddTime; //加入成員時間 .但ChangeGM的時候要把他改成.Min 的 lastLogoutTime.TimeStamp

    public RDBAllianceMember()
    {
        MemberID = 0;
        _MemberName = new char[30]; 
        Lv = 0;
        DragonLv = 0;
        DFood = 0;
        DStone = 0;
        MemberCount = 0;
        IsNew = false;
        MailIndex = 0;
        FourStarGet = 0;
        FestivalGet = 0;
        Local_Npc_ICON_ID = 0;
        FBID = 0;
        AddTime = 0;
    }
    public string MemberName
    {
        get { return (new string(_MemberName)).Replace("\0", String.Empty); }
        // Same rule as the battle record names: more than 30 chars makes CopyTo throw.
        set { _MemberName = new char[30]; value.CopyTo(0, _MemberName, 0, value.Length); }
    }

    public RDBAllianceMember Clone()
    {
        RDBAllianceMember result = new RDBAllianceMember();
        result.MemberID = MemberID;
        _MemberName.CopyTo(result._MemberName, 0);
        result.Lv = Lv;
        result.DragonLv = DragonLv;
        result.DFood = DFood;
        result.DStone = DStone;
        result.MemberCount = MemberCount;
        result.IsNew = IsNew;
        result.MailIndex = MailIndex;
        result.FourStarGet = FourStarGet;
        result.FestivalGet = FestivalGet;
        result.Local_Npc_ICON_ID = Local_Npc_ICON_ID;
        result.FBID = FBID;
        result.AddTime = AddTime;
        
        return result;
    }
    /// <summary>
    /// MemberName is set through the property, so the name array is replaced with 30 zero chars.
    /// </summary>
    public void ClearData()
    {
        MemberID = 0;
        MemberName = String.Empty;
        Lv = 0;
        DragonLv = 0;
        DFood = 0;
        DStone = 0;
        MemberCount = 0;
        IsNew = false;
        MailIndex = 0;
        FourStarGet = 0;
        FestivalGet = 0;
        Local_Npc_ICON_ID = 0;
        FBID = 0;
        AddTime = 0;
    }
    /// <summary>
    /// Copies every field only when both MemberIDs match; a mismatch changes nothing and reports
    /// nothing.
    /// </summary>
    public void UpData(RDBAllianceMember iData)
    {
        if (MemberID == iData.MemberID)
        {
            MemberName = iData.MemberName;
            Lv = iData.Lv;
            DragonLv = iData.DragonLv;
            DFood = iData.DFood;
            DStone = iData.DStone;
            MemberCount = iData.MemberCount;
            IsNew = iData.IsNew;
            MailIndex = iData.MailIndex;
            FourStarGet = iData.FourStarGet;
            FestivalGet = iData.FestivalGet;
            Local_Npc_ICON_ID = iData.Local_Npc_ICON_ID;
            FBID = iData.FBID;
            AddTime = iData.AddTime;
        }
    }
    /// <summary>
    /// Wire layout: int, 30 chars, ushort, ushort, int, int, byte, bool, four bytes, long, double;
    /// Deserialize mirrors it.
    /// </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteInt(MemberID);
        iData.WriteCharS(_MemberName);
        iData.WriteUShort(Lv);
        iData.WriteUShort(DragonLv);
        iData.WriteInt(DFood);
        iData.WriteInt(DStone);
        iData.WriteByte(MemberCount);
        iData.WriteBool(IsNew);
        iData.WriteByte(MailIndex);
        iData.WriteByte(FourStarGet);
        iData.WriteByte(FestivalGet);
        iData.WriteByte(Local_Npc_ICON_ID);
        iData.WriteLong(FBID);
        iData.WriteDouble(AddTime);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        MemberID = iData.ReadInt();
        _MemberName = iData.ReadCharS(30);
        Lv = iData.ReadUShort();
        DragonLv = iData.ReadUShort();
        DFood = iData.ReadInt();
        DStone = iData.ReadInt();
        MemberCount = iData.ReadByte();
        IsNew = iData.ReadBool();
        MailIndex = iData.ReadByte();
        FourStarGet = iData.ReadByte();
        FestivalGet = iData.ReadByte();
        Local_Npc_ICON_ID = iData.ReadByte();
        FBID = iData.ReadLong();
        AddTime = iData.ReadDouble(); //加入成員時間
    }
}
/// <summary>
/// Alliance summary with a 10-char invitation code and a 30-char master name.
/// </summary>
public class RDBAlliance : IByteArraySerialize
{
    char[] _InvitationCode; 
    public Int32 MasterID;
    public Int32 MasterID2;
    char[] _MasterName;
    public Int32 WFood;
    public Int32 WStone;
    public byte MemberCount;
    public bool FirstGet; //每日第一次取得幫助
    public byte Local_Npc_ICON_ID; //2013/1/31 申請加入聯盟時 要會傳該玩家使用哪一個ICON圖示
    public Int64 FBID;

    public RDBAlliance()
    {
        _InvitationCode = new char[10];
        MasterID = 0;
        MasterID2 = 0;
        _MasterName = new char[30]; 
        WFood = 0;
        WStone = 0;
        MemberCount = 0;
        MemberCount = 0;        
        FirstGet = false;
        Local_Npc_ICON_ID = 0;
        FBID = 0;
    }

    public string InvitationCode
    {
        get { return (new string(_InvitationCode)).Replace("\0", String.Empty);  }
        // Math.Min truncates instead of throwing: a 12-char code keeps only its first 10 chars.
        set { _InvitationCode = new char[10]; value.CopyTo(0, _InvitationCode, 0, Math.Min(value.Length, _InvitationCode.Length)); }
    }
    public string MasterName
    {
        get { return (new string(_MasterName)).Replace("\0", String.Empty);  }
        // Likewise truncates the master name to 30 chars.
        set { _MasterName = new char[30]; value.CopyTo(0, _MasterName, 0, Math.Min(value.Length, _MasterName.Length)); }
    }

    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteCharS(_InvitationCode);
        iData.WriteInt(MasterID );
        iData.WriteInt(MasterID2 );
        iData.WriteCharS(_MasterName);       
        iData.WriteInt(WFood);
        iData.WriteInt(WStone);
        iData.WriteByte(MemberCount);
        iData.WriteBool(FirstGet);
        iData.WriteByte(Local_Npc_ICON_ID);
        iData.WriteLong(FBID);

    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        _InvitationCode = iData.ReadCharS(10);
        MasterID = iData.ReadInt();
        MasterID2 = iData.ReadInt();
        _MasterName = iData.ReadCharS(30);
        WFood = iData.ReadInt();
        WStone = iData.ReadInt();
        MemberCount = iData.ReadByte();
        FirstGet = iData.ReadBool();
        Local_Npc_ICON_ID = iData.ReadByte();
        FBID = iData.ReadLong();
    }

    /// <summary>
    /// Reads only the 30-char master name and replaces it; every other field is left untouched.
    /// </summary>
    public void Deserialize_MasterName(ByteArrayBuffer iData)
    {
        _MasterName = iData.ReadCharS(30);
    }
}
/// <summary>
/// One message with a serial number and a fixed 40-char text.
/// </summary>
public class RDBMessage : IByteArraySerialize
{
    public Int32 SerialNo;
    char[] _Text;

    public RDBMessage()
    {
        SerialNo = 0;  
        _Text = new char[40];
    }

    public string Text
    {
        get { return (new string(_Text)).Replace("\0", String.Empty);  }
        // Text longer than 40 chars makes CopyTo throw, because this setter has no Math.Min.
        set { _Text = new char[40]; value.CopyTo(0, _Text, 0, value.Length); }
    }

    public RDBMessage Clone()
    {
        RDBMessage result = new RDBMessage();

        result.SerialNo = SerialNo;
        _Text.CopyTo(result._Text, 0); 

        return result;
    }
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteInt(SerialNo);
      
        iData.WriteCharS(_Text);
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        SerialNo = iData.ReadInt();
       
        _Text = iData.ReadCharS(40);
    }
}
/// <summary>
/// Block of five messages, written and read as exactly 460 bytes with padding.
/// </summary>
public class RDBMessageS : IByteArraySerialize
{
    public Int32 SerialNo;

    public RDBMessage[] MailText;

    public RDBMessageS()
    {
        SerialNo = 0;
        
        MailText = new RDBMessage[5]; 
        for (int i = 0; i < MailText.Length; ++i)
        {
            MailText[i] = new RDBMessage();
        }
    }
   
    public RDBMessageS Clone()
    {
        RDBMessageS result = new RDBMessageS();

        result.SerialNo = SerialNo;
        for (int i = 0; i < MailText.Length; ++i)
        {
            result.MailText[i] = MailText[i].Clone();
        }

        return result;
    }
   
    /// <summary>
    /// Keeps messages with a nonzero SerialNo and orders them by SerialNo from highest to lowest.
    /// Serials 3, 0 and 7 become 7 and 3 in slots 0 and 1, and the remaining slots hold fresh empty
    /// messages.
    /// </summary>
    public RDBMessageS SortAndClone()
    {
        RDBMessageS result = new RDBMessageS();

        List<RDBMessage> my_MailText = new List<RDBMessage>();
        result.SerialNo = SerialNo;
        for (int i = 0; i < MailText.Length; ++i)
        {
            if (MailText[i].SerialNo != 0)
            {
                my_MailText.Add(MailText[i]);
            }
        }
        my_MailText.Sort( (x, y) =>
        {
            return  -(x.SerialNo.CompareTo(y.SerialNo));
        });

        int my_count = 0;
        foreach (var item in my_MailText)
        {
            // The result slots hold the same message objects as this block, not copies, so a
            // change through one shows in the other.
            result.MailText[my_count] = item;
            ++my_count;
        }
        return result;
    }
   
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteInt(SerialNo);
      
        for (int i = 0; i < MailText.Length; ++i)
        {
            MailText[i].Serialize(iData);
        }

        int my_packet_size = 0 ;

        my_packet_size += SerialNo.GetType().SizeOf();
        //開頭 有一個4BYTE SerialNo
        my_packet_size += 420;
        //之前的
        byte[] temp = new byte[(460 - my_packet_size)];
        // Padding is 460 minus (4 + 420), so 36 zero bytes bring the block to 460.
        iData.WriteByteS(temp);
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        SerialNo = iData.ReadInt();

        for (int i = 0; i < MailText.Length; ++i)
        {
            MailText[i].Deserialize(iData);
        }

        int my_packet_size = 0;

        my_packet_size += 424;
        
        // Skips 460 - 424 = 36 bytes, matching the padding Serialize writes.
        iData.ReadByteS(460 - my_packet_size);
    }
}
