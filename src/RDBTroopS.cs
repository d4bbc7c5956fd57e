/*
 * Models saved troop state: per-type counts, level-up slots, creation queues in rows, and attack
 * and camp limits. RDBTroopS owns one RDBTroopS_Quant, one RDBTroopS_LvUp and three
 * RDBTroopS_RowInfo rows of five RDBTroopS_Create entries; Serialize walks them in that order with
 * ushort counts before each array, and Deserialize mirrors it. Counts and both limits are
 * XOR-masked in memory and unmasked when read or written out. RDBTroopS_Lv is a plain per-troop
 * level table used by RDBTech_Tree.
 */
using System;
using System.Collections.Generic;

using LanmeLor.Memory;

public class RDBTroopS_LvUp : IByteArraySerialize
{
	public byte ID;
	private double _Time;

	public RDBTroopS_LvUp()
	{
		ID = 0;
		_Time = 0;
	} 

	/// <summary>
	/// Converts the stored double through EngineTools on each access; Serialize writes the raw
	/// double.
	/// </summary>
	public DateTime Time
	{
		get
		{
		 	return EngineTools.DelphiToCSharpTime(_Time);
		} 
		set
		{
			_Time = EngineTools.CSharpToDelphiTime(value);
		} 
	} 

    public RDBTroopS_LvUp Clone()
    {
        RDBTroopS_LvUp _clone = new RDBTroopS_LvUp();
        _clone.ID = ID;
        _clone._Time = _Time;
        return _clone;
    }

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteByte(ID);
		iData.WriteDouble(_Time);
	} 

	public void Deserialize(ByteArrayBuffer iData)
	{
		ID = iData.ReadByte();
		_Time = iData.ReadDouble();
	} 
} 

public class RDBTroopS_RowInfo : IByteArraySerialize
{
	public RDBTroopS_Create[] CreateInfo;
    /// <summary>
    /// Raw double time; CreateTime converts it, and RDBTroopS.IsTroopCreating treats any value
    /// above zero as an active queue.
    /// </summary>
    public double TroopSCreateTime;

	public RDBTroopS_RowInfo()
	{
		CreateInfo = new RDBTroopS_Create[DBConst.MAX_NUMBER_CREATE_TROOP];
        for (int i = 0; i < CreateInfo.Length; i++)
        {
            CreateInfo[i] = new RDBTroopS_Create();
        }
        TroopSCreateTime = 0;
	} 

    public RDBTroopS_RowInfo Clone()
    {
        RDBTroopS_RowInfo _clone = new RDBTroopS_RowInfo();
        // Replaces each freshly made entry with a clone of this row's entry, so the copy shares no
        // entry objects.
        for (int i = 0; i < _clone.CreateInfo.Length; i++)
        {
            _clone.CreateInfo[i] = CreateInfo[i].Clone();
        }
        _clone.TroopSCreateTime = TroopSCreateTime;
        return _clone;
    }

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteUShort((ushort)(CreateInfo.Length));
        foreach (RDBTroopS_Create info in CreateInfo)
            info.Serialize(iData);
        iData.WriteDouble(TroopSCreateTime);
	} 

	public void Deserialize(ByteArrayBuffer iData)
	{
		int _len = (int)iData.ReadUShort();
		for (int i = 0; i < _len; i++)
        {
            if (i < CreateInfo.Length)
            {
                CreateInfo[i].Deserialize(iData);
            }
            else
            {
                // Entries past the five slots are read into a throwaway object so the following
                // time value is read from the right place.
                new RDBTroopS_Create().Deserialize(iData);
            }
        }
		TroopSCreateTime = iData.ReadDouble();
	}

    public DateTime CreateTime
    {
        get
        {
            return EngineTools.DelphiToCSharpTime(TroopSCreateTime);
        }
        set
        {
            TroopSCreateTime = EngineTools.CSharpToDelphiTime(value);
        } 
    }
} 

public class RDBTroopS_Create : IByteArraySerialize
{
	public byte ID;
	public byte Quant;

	public RDBTroopS_Create()
	{
        ID = 0;
        Quant = 0;
	}
    public RDBTroopS_Create Clone()
    {
        RDBTroopS_Create _clone = new RDBTroopS_Create();
        _clone.ID = ID;
        _clone.Quant = Quant;
        return _clone;
    }

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteByte(ID);
		iData.WriteByte(Quant);
	} 

	public void Deserialize(ByteArrayBuffer iData)
	{
		ID = iData.ReadByte();
		Quant = iData.ReadByte();
	} 
} 

public class RDBTroopS_Quant : IByteArraySerialize
{
    /// <summary>
    /// __Num is the masked store, each count XORed with MAX_SAVENUMBER_TROOP (101); _Num is a plain
    /// copy refreshed from it before totals and serialization.
    /// </summary>
    private byte[] __Num;
    private byte[] _Num;

    public RDBTroopS_Quant()
    {
        _Num = new byte[DBConst.MAX_SAVENUMBER_TROOP];
        __Num = new byte[DBConst.MAX_SAVENUMBER_TROOP];
    } 

    /// <summary>
    /// The getter undoes the XOR, e.g. a stored 97 gives 97 ^ 101 = 4; the setter writes both
    /// arrays, storing 4 as 4 ^ 101 = 97.
    /// </summary>
    public byte this[int index]
    {
        get { return GlobalFunction.Int_To_Byte((int)((int)__Num[index] ^ DBConst.MAX_SAVENUMBER_TROOP)); }
        set 
        {
            __Num[index] = GlobalFunction.Int_To_Byte((int)((int)value ^ DBConst.MAX_SAVENUMBER_TROOP));
            _Num[index] = value;
        }
    }

    public int Length
    {
        get
        {
            return _Num.Length;
        }
    }

    public RDBTroopS_Quant Clone()
    {
        RDBTroopS_Quant _clone = new RDBTroopS_Quant();
        _Num.CopyTo(_clone._Num, 0);
        __Num.CopyTo(_clone.__Num, 0);
        return _clone;
    } 

    public int TotalQuant
    {
        get
        {
            int _total = 0;
            for (int i = 0; i < _Num.Length; i++)
            {
                // Refreshes _Num from the masked store while summing, and leaves indices 72, 73
                // and 74 out of the total.
                _Num[i] = this[i];

                if (i == 72)
                {
                    continue;
                }

                if (i == 73)
                {
                    continue;
                }

                if (i == 74)
                {
                    continue;
                }

                _total += _Num[i];
            } 

            return _total;
        }
    } 

    public void Serialize(ByteArrayBuffer iData)
    {
        // Copies unmasked values into _Num first so the plain counts, not the masked bytes, are
        // written.
        for (int i = 0; i < _Num.Length; i++)
        {
            _Num[i] = this[i];
        } 

        iData.WriteByteS(_Num);
    } 

    public void Deserialize(ByteArrayBuffer iData)
    {
        _Num = iData.ReadByteS(DBConst.MAX_SAVENUMBER_TROOP);

        // Runs each loaded value through the indexer so __Num gets its masked form; without it a
        // fresh object's getter would return 0 ^ 101 = 101 for every slot.
        for (int i = 0; i < _Num.Length; i++)
        {
            this[i] = _Num[i];            
        }
    } 
}

public class RDBTroopS : IByteArraySerialize
{
    public RDBTroopS_Quant Quant;
    public RDBTroopS_LvUp[] LvUpInfo;
    public RDBTroopS_RowInfo[] CreateRowInfo;
    private int _Max_TroopAttack;
    private int _Max_TroopCamp;
    public bool IS_TroopOverMax;

    public RDBTroopS()
    {
        Quant = new RDBTroopS_Quant();
        LvUpInfo = new RDBTroopS_LvUp[1];
        for (int i = 0; i < LvUpInfo.Length; i++)
        {
            LvUpInfo[i] = new RDBTroopS_LvUp();
        }

        CreateRowInfo = new RDBTroopS_RowInfo[3];
        for (int i = 0; i < CreateRowInfo.Length; i++)
        {
            CreateRowInfo[i] = new RDBTroopS_RowInfo();
        }
    }
    public int Max_TroopAttack
    {
        // Stored XORed with 584936 and unmasked on read; the setter first caps the value at N2 of
        // GetParm(1), so loaded and cloned values are capped too.
        get { return (int)(_Max_TroopAttack ^ 584936); }
        set 
        {
            int _iValue = value;
            RParm _data = Main.TableManager.GetParm(1);
            if (_iValue >= _data.N2)
            {
                _iValue = _data.N2;
            }
            _Max_TroopAttack = (int)(_iValue ^ 584936); 
        }
    }
    public int Max_TroopCamp
    {
        get { return (int)(_Max_TroopCamp ^ 584936); }
        // Same XOR mask, but without any cap.
        set { _Max_TroopCamp = (int)((int)value ^ 584936); }
    }

    public void DecTroopQuant(int id, byte num)
    {
        // Both methods go through the Quant indexer, so the masked store and the plain copy change
        // together.
        Quant[id] -= num;
    }

    public void AddTroopQuant(int id, byte num)
    {
        Quant[id] += num;
    }
    
    public int TotalCreatingNumber
    {
        get
        {
            int _nums = 0;

            // Sums queued quantities of non-empty entries in the row picked by
            // TroopManager.CurrentChangeTroopPage, cast to a byte; a page number above the row
            // count returns 0.
            if (((byte)(int)Main.TroopManager.CurrentChangeTroopPage) > CreateRowInfo.Length)
                return 0;

            for (int i = 0; i < CreateRowInfo[(int)((byte)(int)Main.TroopManager.CurrentChangeTroopPage)].CreateInfo.Length; i++)
            {
                if (CreateRowInfo[(int)((byte)(int)Main.TroopManager.CurrentChangeTroopPage)].CreateInfo[i].ID == 0)
                {
                    continue;
                }
                _nums += CreateRowInfo[(int)((byte)(int)Main.TroopManager.CurrentChangeTroopPage)].CreateInfo[i].Quant;
            }

            return _nums;
        }
    }

    /// <summary>
    /// Sums queued quantities for one troop ID over all rows and entries; ID 0 marks an empty entry
    /// and is skipped, so asking for 0 gives 0.
    /// </summary>
    public int CreatingNumberFor(byte troopid)
    {
        int _nums = 0;

        for (int i = 0; i < CreateRowInfo.Length; i++)
        {
            for (int ii = 0; ii < CreateRowInfo[i].CreateInfo.Length; ii++)
            {
                if (CreateRowInfo[i].CreateInfo[ii].ID == 0)
                {
                    continue;
                }

                if (CreateRowInfo[i].CreateInfo[ii].ID != troopid)
                {
                    continue;
                }
                _nums += CreateRowInfo[i].CreateInfo[ii].Quant;
            }
        }
        return _nums;
    }

    public bool IsTroopCreating
    {
        get 
        {
            // True as soon as any row has a create time above zero.
            for (int i = 0; i < CreateRowInfo.Length; i++)
            {
                if (CreateRowInfo[i].TroopSCreateTime > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public RDBTroopS Clone()
    {
        // Builds a new RDBTroopS and replaces its parts with deep copies; the limits pass through
        // their setters, so the attack limit is capped again.
        RDBTroopS _clone = new RDBTroopS();
        _clone.Quant = Quant.Clone();
        for (int i = 0; i < LvUpInfo.Length; i++)
        {
            _clone.LvUpInfo[i] = LvUpInfo[i].Clone();
        }
        for (int i = 0; i < CreateRowInfo.Length; i++)
        {
            _clone.CreateRowInfo[i] = CreateRowInfo[i].Clone(); 
        }
        _clone.Max_TroopAttack = Max_TroopAttack;
        _clone.Max_TroopCamp = Max_TroopCamp;
        _clone.IS_TroopOverMax = IS_TroopOverMax; 
        return _clone;
    }

    /// <summary>
    /// True if any tech level in Main.SaveData.Tech_Tree.TroopSLv, skipping index 36, exceeds lvIn;
    /// false when save data or the tech tree is missing.
    /// </summary>
    public bool CheckUpLv(int lvIn)
    {
        if (Main.SaveData == null)
        {
            return false;
        }

        if (Main.SaveData.Tech_Tree == null)
        {
            return false;
        }

        for (int i = 0; i < Quant.Length; i++)
        {
            int _iTechLv = Main.SaveData.Tech_Tree.TroopSLv[i];

            if (i == 36)
            {
                continue;
            }

            if (_iTechLv > lvIn)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Layout: troop counts, ushort count and level-up entries, ushort count and rows, then both
    /// limits as ints and the over-max flag; Deserialize reads in exactly this order.
    /// </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        Quant.Serialize(iData);
        iData.WriteUShort((ushort)(LvUpInfo.Length));
        foreach (RDBTroopS_LvUp _lvup in LvUpInfo)
        {
            _lvup.Serialize(iData);
        }

        iData.WriteUShort((ushort)CreateRowInfo.Length);
        foreach(RDBTroopS_RowInfo _row in CreateRowInfo)
        {
            _row.Serialize(iData);
        }

        iData.WriteInt(Max_TroopAttack);
        iData.WriteInt(Max_TroopCamp);
        iData.WriteBool(IS_TroopOverMax);
    } 

    public void Deserialize(ByteArrayBuffer iData)
    {
        int _len;

        Quant.Deserialize(iData);
        // Stored counts may differ from the fixed array sizes: extra entries go to throwaway
        // objects to keep the read position aligned, and missing ones leave existing entries
        // unchanged.
        _len = (int)iData.ReadUShort();
        for (int i = 0; i < _len; i++)
        {
            if (i < LvUpInfo.Length)
            {
                LvUpInfo[i].Deserialize(iData);
            }
            else
            {
                new RDBTroopS_LvUp().Deserialize(iData);
            }
        }

        _len = (int)iData.ReadUShort();
        for (int i = 0; i < _len; i++)
        {
            if (i < CreateRowInfo.Length)
            {
                CreateRowInfo[i].Deserialize(iData);
            }
            else
            {
                new RDBTroopS_RowInfo().Deserialize(iData);
            }
        }

        // Assigned through the setters, so values are re-masked and the attack limit is capped on
        // load.
        Max_TroopAttack = (int)iData.ReadInt(); 
        Max_TroopCamp = (int)iData.ReadInt();
        IS_TroopOverMax = (bool)iData.ReadBool();
    } 

    /// <summary>
    /// Reads a ushort count and that many RNet_DecTroop records, clears every troop count, then
    /// sets counts from the records, skipping IDs outside 0..100; menu labels are zeroed and
    /// updated alongside when the menu list exists.
    /// </summary>
    public void DeserializeNowTroop(ByteArrayBuffer iData)
    {
        int len = (int)iData.ReadUShort();
        RNet_DecTroop[] TroopS = new RNet_DecTroop[len];

        for (int i = 0; i < len; i++)
        {
            TroopS[i].Deserialize(iData);
        }

        // Clearing first means troop types absent from the records end at 0 instead of keeping old
        // counts.
        for (int i = 0; i < Quant.Length; i++)
        {
            Quant[i] = 0;
        }

        if (Main.UIManager != null && Main.UIManager.UIMenuList != null)
        {
            Main.UIManager.UIMenuList.ClearLable_Numner_text_to_zero();
        }

        for (int i = 0; i < TroopS.Length; i++)
        {
            int _id = (int)TroopS[i].TroopID;
            if (_id < 0 || _id >= Quant.Length)
            {
                continue;
            }

            Quant[TroopS[i].TroopID] = TroopS[i].Num;

            if (Main.UIManager != null && Main.UIManager.UIMenuList != null)
            {
                Main.UIManager.UIMenuList.SetLable((int)TroopS[i].TroopID, (int)TroopS[i].Num);
            }
        }
    }
}

/// <summary>
/// Plain byte-per-troop level table of 101 entries with no masking; Deserialize replaces the array
/// with the 101 bytes read.
/// </summary>
public class RDBTroopS_Lv : IByteArraySerialize
{
    private byte[] _Value;

    public RDBTroopS_Lv()
    {
        _Value = new byte[DBConst.MAX_SAVENUMBER_TROOP];  
    }

    public byte this[int index]
    {
        get { return _Value[index]; }
        set { _Value[index] = value; }
    }

    public int Length
    {
        get
        {
            return _Value.Length;    
        }
    }

    public bool IsNull()
    {
        return _Value == null;
    }

    public RDBTroopS_Lv Clone()
    {
        RDBTroopS_Lv _clone = new RDBTroopS_Lv();
        for (int i = 0; i < 101; i++)
        {
            _clone[i] = _Value[i];
        }
        return _clone;
    } 

    public void Clear()
    {
        for (int i = 0; i < _Value.Length; i++)
        {
            _Value[i] = 0;
        }
    } 

    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteByteS(_Value);
    } 

    public void Deserialize(ByteArrayBuffer iData)
    {
        _Value = iData.ReadByteS(DBConst.MAX_SAVENUMBER_TROOP);
    } 
} 
