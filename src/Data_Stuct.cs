/*
 * Defines value-type records that are each filled field by field from a streamCutter through
 * IDataDeserializer.Deserialize. Bytes, unsigned shorts, ints, doubles and fixed-width strings are
 * read in a set order, and that order must match the stream's layout exactly. Container records
 * such as RCreateRoleInit, RParmS and RPvpDefault read a one-byte count and then deserialize that
 * many child records in turn from the same stream. RDropData, RDropItemData and GuildSkillData
 * instead read runs whose length is fixed in code. Most Deserialize methods return without
 * touching any field when handed a null stream. A few records add helpers on top of the raw
 * fields: a 1-based indexer, level and message lookups, and time conversions.
 */
using UnityEngine;
using System;
using LanmeLor.Memory;

/// <summary>
/// Castle level byte followed by six ints. The three food values are read first, then the three
/// metal values, and any change to that order shifts every later field.
/// </summary>
public struct SaleResourceData : IDataDeserializer
{
    public byte CastleLv;
    public int Food10;
    public int Food50;
    public int FoodFull;
    public int Metal10;
    public int Metal50;
    public int MetalFull;

    /// <summary>
    /// On a null stream the struct keeps whatever values it already held, so a fresh instance stays
    /// all zero.
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null) return;
        this.CastleLv = stream.getByte();
        this.Food10 = stream.getInt();
        this.Food50 = stream.getInt();
        this.FoodFull = stream.getInt();
        this.Metal10 = stream.getInt();
        this.Metal50 = stream.getInt();
        this.MetalFull = stream.getInt();
    }
}

/// <summary>
/// Two single-byte values read back to back, so each is limited to 0..255.
/// </summary>
public struct SaleTimeMoney : IDataDeserializer
{
    public byte UnitTime;
    public byte Money;

    public void Deserialize(streamCutter stream)
    {
        if (stream == null) return;
        UnitTime = stream.getByte();
        Money = stream.getByte();
    }
}

public struct PlayerLvData : IDataDeserializer
{
    public ushort Lv;
    public int NeedExp;
    public ushort Money;

    /// <summary>
    /// Zeroes every field, giving the same values as default(PlayerLvData); it can be used to reset
    /// an existing instance in place.
    /// </summary>
    public void Init()
    {
        Lv = 0;
        NeedExp = 0;
        Money = 0;
    }

    public void Deserialize(streamCutter stream)
    {
        if (stream == null) return;
        // Lv and Money are read as unsigned shorts and NeedExp as an int; the read widths must
        // match the stream or every following record is misaligned.
        Lv = stream.getuShort();
        NeedExp = stream.getInt();
        Money = stream.getuShort();
    }
}

public struct DirtyNameData:IDataDeserializer
{
	public ushort ID;
	public string name;
	public byte num;

	public void Init()
	{
		ID = 0;
		// The name is reset to string.Empty rather than null, so code reading an initialised
		// record can use it without a null check.
		name = string.Empty;
		num = 0;
	}

	public void Deserialize(streamCutter stream)
	{
		if (stream == null)	return;
		ID = stream.getuShort();
		// The name is read with a fixed width of 14 and passed through
		// GlobalFunction.TirmTrailingSpace before being stored.
		name = GlobalFunction.TirmTrailingSpace(stream.getString(14));
		num = stream.getByte();
	}

}

/// <summary>
/// One entry of RCreateRoleInit.OpenTech, read as No then TechID.
/// </summary>
public struct RCreateRoleInit_OpenTech : IDataDeserializer
{
	private byte No;
	private byte TechID;

	public void Deserialize(streamCutter stream)
	{
		if (stream == null)	return;
		this.No = stream.getByte();
		this.TechID = stream.getByte();
	}
}
/// <summary>
/// One entry of RCreateRoleInit.TroopSet, read as four bytes in the order No, TroopId, TroopLv,
/// TroopQuant.
/// </summary>
public struct RCreateRoleInit_TroopSet : IDataDeserializer
{
	private byte No;
	private byte TroopId;
	private byte TroopLv;
	private byte TroopQuant;
	
	public void Deserialize(streamCutter stream)
	{
		if (stream == null)	return;
		this.No = stream.getByte();
		this.TroopId = stream.getByte();
		this.TroopLv = stream.getByte();
		this.TroopQuant = stream.getByte();
	}
}
/// <summary>
/// First block of RCreateRoleInit: eight ints read in declaration order.
/// </summary>
public struct RCreateRoleInit_Base : IDataDeserializer
{
	public int LV;
	public int Food;
	public int Stone;
	public int Gold;
	public int Explore_Lucky;
	public int MagicBottle;
	public int Point;
	public int Shield;
	public void Deserialize(streamCutter stream)
	{
		if (stream == null)	return;
		this.LV = stream.getInt();
		this.Food = stream.getInt();
		this.Stone = stream.getInt();
		this.Gold = stream.getInt();
		this.Explore_Lucky = stream.getInt();
		this.MagicBottle = stream.getInt();
		this.Point = stream.getInt();
		this.Shield = stream.getInt();
	}
}
/// <summary>
/// Layout is the Base block, then a one-byte OpenTech count and that many entries, then a one-byte
/// TroopSet count and that many entries. The TroopSet count sits after the variable-length OpenTech
/// list, so the lists must be read fully and in this order.
/// </summary>
public struct RCreateRoleInit : IDataDeserializer
{
	public RCreateRoleInit_Base Base;
	public byte OpenTech_Num;
	public RCreateRoleInit_OpenTech[] OpenTech;
	public byte TroopSet_Num;
	public RCreateRoleInit_TroopSet[] TroopSet;

	public void Deserialize(streamCutter stream)
	{
		if (stream == null)	return;
		this.Base = new RCreateRoleInit_Base();
		
		// Base is a field of this struct, so Deserialize writes into this record's own copy and
		// not into a temporary.
		Base.Deserialize(stream);
		this.OpenTech_Num = stream.getByte();
		// A count of 0 gives an empty array and no entries are read; a single byte caps the list
		// at 255 entries. Example: a count of 2 reads two OpenTech entries before the TroopSet
		// count.
		this.OpenTech = new RCreateRoleInit_OpenTech[this.OpenTech_Num];
		for (int i = 0; i < OpenTech.Length; i++)
		{
			this.OpenTech[i] = new RCreateRoleInit_OpenTech();
			// Indexing an array yields the stored element itself, so Deserialize fills it in
			// place; copying it to a local first would leave the array unchanged.
			this.OpenTech[i].Deserialize(stream);
		}
		this.TroopSet_Num = stream.getByte();
		this.TroopSet = new RCreateRoleInit_TroopSet[this.TroopSet_Num];
		for (int i = 0; i < TroopSet.Length; i++)
		{
			this.TroopSet[i] = new RCreateRoleInit_TroopSet();
			this.TroopSet[i].Deserialize(stream);
		}
	}
}
/// <summary>
/// No, then four ints that the indexer exposes as positions 1 to 4.
/// </summary>
public struct RParm : IDataDeserializer
{
	public byte No;
	public int N1;
	public int N2;
	public int N3;
	public int N4;

	/// <summary>
	/// Positions are 1-based: this[1] is N1 and this[4] is N4. Any other index, such as 0 or 5,
	/// reads as int.MinValue, so a caller can tell a miss from real data only if N1..N4 never hold
	/// that value. Setting an index outside 1..4 changes nothing.
	/// </summary>
	public int this[int aIndex]
	{
		get 
		{
			if (aIndex == 1)
			return this.N1;
			else if (aIndex == 2)
				return this.N2;
			else if (aIndex == 3)
				return this.N3;
			else if (aIndex == 4)
				return this.N4;
			else
				return int.MinValue;
		}
		set 
		{
			if (aIndex == 1)
				this.N1 = value;
			else if (aIndex == 2)
				this.N2 = value;
			else if (aIndex == 3)
				this.N3 = value;
			else if (aIndex == 4)
				this.N4 = value;
		}
	}

	/// <summary>
	/// Reads No and then N1..N4; the indexer positions follow this same order.
	/// </summary>
	public void Deserialize(streamCutter stream)
	{
		if (stream == null)	return;
		this.No = stream.getByte();
		this.N1 = stream.getInt();
		this.N2 = stream.getInt();
		this.N3 = stream.getInt();
		this.N4 = stream.getInt();
		
	}
}
/// <summary>
/// One-byte count, then that many RParm entries read one after another from the same stream; a
/// count of 0 gives an empty array.
/// </summary>
public struct RParmS : IDataDeserializer
{
	public byte Num;
	public RParm[] Parm;
	
	public void Deserialize(streamCutter stream)
	{
		if (stream == null)	return;
		this.Num = stream.getByte();
		this.Parm = new RParm[this.Num]; 
		for (int i = 0; i < Parm.Length; i++)
		{
			this.Parm[i] = new RParm();
			this.Parm[i].Deserialize(stream);
		}
	}
}
/// <summary>
/// One PVP member entry: three bytes, a name, and three ints.
/// </summary>
public struct RPvpDefault_Member : IDataDeserializer
{
	private byte No;
	private byte MissionID;
	private byte Lv;
	private string Name; 
	private int CanGetFood;
	private int CanGetStone;
	private int CanGetPointS;
	
	public void Deserialize(streamCutter stream)
	{
		if (stream == null)	return;
		
		this.No = stream.getByte();
		this.MissionID = stream.getByte();
		this.Lv = stream.getByte();
		// This name slot is 15 wide, while DirtyNameData uses 14; each record's width must match
		// its own layout.
		this.Name = GlobalFunction.TirmTrailingSpace(stream.getString(15));
		this.CanGetFood = stream.getInt();
		this.CanGetStone = stream.getInt();
		this.CanGetPointS = stream.getInt();
	}
}
/// <summary>
/// One-byte count, then that many members; a count of 0 leaves an empty array and reads nothing
/// more.
/// </summary>
public struct RPvpDefault : IDataDeserializer
{
	private byte Num;
	private RPvpDefault_Member[] Member; 
	
	public void Deserialize(streamCutter stream)
	{
		if (stream == null)	return;
		this.Num = stream.getByte();
		this.Member = new RPvpDefault_Member[this.Num];
		for (int i = 0; i < Member.Length; i++)
		{
			this.Member[i] = new RPvpDefault_Member();
			this.Member[i].Deserialize(stream);
		};
	}

}

/// <summary>
/// Two unsigned shorts per entry, DropID then Rate.
/// </summary>
public struct RDropInfo : IDataDeserializer
{
	public ushort DropID;
	public ushort Rate;

	public void Deserialize(streamCutter stream)
	{
		this.DropID = stream.getuShort();
		this.Rate = stream.getuShort();
	}
}

/// <summary>
/// One byte id followed by exactly ten RDropInfo entries. The ten is fixed in code rather than read
/// from the stream, so all ten entries are consumed whatever they hold.
/// </summary>
public struct RDropData : IDataDeserializer
{
	public byte ID;
	public RDropInfo[] DropInfo;
	
	public void Deserialize(streamCutter stream)
	{
		this.ID = stream.getByte();
		this.DropInfo = new RDropInfo[10];
		for (int i = 0; i < DropInfo.Length; i++)
		{
			// The array element is filled in place, which is why no explicit new is needed before
			// the call.
			this.DropInfo[i].Deserialize(stream);
		}
	}

}

/// <summary>
/// ContentID and Rate as unsigned shorts, then Value as an int.
/// </summary>
public struct RDropItemInfo : IDataDeserializer
{
	public ushort ContentID;
	public ushort Rate;
	public int Value;
	
	public void Deserialize(streamCutter stream)
	{
		this.ContentID = stream.getuShort();
		this.Rate = stream.getuShort();
		this.Value = stream.getInt();
	}
}

/// <summary>
/// ID, Kind and Pack, followed by exactly ten RDropItemInfo entries whose count is fixed in code.
/// </summary>
public struct RDropItemData : IDataDeserializer
{
	public ushort ID;
	public byte Kind;
	public byte Pack;
	public RDropItemInfo[] DropItemInfo;
	
	public void Deserialize(streamCutter stream)
	{
		if (stream == null)	return;
		this.ID = stream.getuShort();
		this.Kind = stream.getByte();
		this.Pack = stream.getByte();
		DropItemInfo = new RDropItemInfo[10];
		for (int i = 0; i < DropItemInfo.Length; i++)
		{
			DropItemInfo[i].Deserialize(stream);
		}
	}
	
}
/// <summary>
/// id, type and lv as bytes, two int scores, then five contentid/value pairs read pair by pair from
/// 1 to 5.
/// </summary>
public struct GloriousBattleData : IDataDeserializer
{
	public byte id;
	public byte type;
	public byte lv;
	public int winScore;
	public int loseScore;
	public ushort contentid1;
	public ushort value1;
	public ushort contentid2;
	public ushort value2;
	public ushort contentid3;
	public ushort value3;
	public ushort contentid4;
	public ushort value4;
	public ushort contentid5;
	public ushort value5;


	/// <summary>
	/// Zeroes every field; same values as default(GloriousBattleData).
	/// </summary>
	public void Init()
	{
		id = 0;
		type = 0;
		lv = 0;
		winScore = 0;
		loseScore = 0;
		 contentid1 = 0;
		 value1 = 0;
		 contentid2 = 0;
		 value2 = 0;
		 contentid3 = 0;
		 value3 = 0;
		 contentid4 = 0;
		 value4 = 0;
		 contentid5 = 0;
		 value5 = 0;
	}

	public void Deserialize(streamCutter stream)
	{
		if (stream == null)	return;
		this.id = stream.getByte();
		this.type = stream.getByte();
		this.lv = stream.getByte();
		this.winScore = stream.getInt();
		this.loseScore = stream.getInt();
		this.contentid1 = stream.getuShort();
		this.value1 = stream.getuShort();
		this.contentid2 = stream.getuShort();
		this.value2 = stream.getuShort();
		this.contentid3 = stream.getuShort();
		this.value3 = stream.getuShort();
		this.contentid4 = stream.getuShort();
		this.value4 = stream.getuShort();
		this.contentid5 = stream.getuShort();
		this.value5 = stream.getuShort();
	}
}
/// <summary>
/// Three unsigned shorts read in the order ID, Time, TimeRate.
/// </summary>
public struct RTimeToRube : IDataDeserializer
{
	public ushort ID;
	public ushort Time;
	public ushort TimeRate;
	
	public void Deserialize(streamCutter stream)
	{
		if (stream == null)	return;
		this.ID = stream.getuShort();
		this.Time = stream.getuShort();
		this.TimeRate = stream.getuShort();
	}
}
/// <summary>
/// Header bytes and shorts, three item/count pairs, two doubles and two text slots.
/// </summary>
public struct TaskData : IDataDeserializer
{
	public byte ID;
	public byte Kind;
	public ushort FlagID;
	public ushort FlagIDCount;
	public ushort AwardFlagID;
	public byte UI_NUMBER;
	public ushort Item1;
	public ushort Item1count;
	public ushort Item2;
	public ushort Item2count;
	public ushort Item3;
	public ushort Item3count;
	public double Start_Time;
	public double End_Time;
	public string Title;
	public string Massage;
	
	public void Deserialize(streamCutter stream)
	{
		if (stream == null)	return;
		this.ID = stream.getByte();
		this.Kind = stream.getByte();
		this.FlagID = stream.getuShort();
		FlagIDCount = stream.getuShort();
		AwardFlagID = stream.getuShort();
		UI_NUMBER = stream.getByte();
		Item1 = stream.getuShort();
		Item1count = stream.getuShort();
		Item2 = stream.getuShort();
		Item2count = stream.getuShort();
		Item3 = stream.getuShort();
		Item3count = stream.getuShort();
		// Both times are kept as raw doubles; nothing here converts them, unlike the DateTime
		// properties on TrojanAwardData.
		Start_Time = stream.getDouble();
		End_Time = stream.getDouble();
		// Title and Massage each take a slot of width 70 and are passed through
		// GlobalFunction.TirmTrailingSpace.
		Title = GlobalFunction.TirmTrailingSpace(stream.getString(70));
		Massage = GlobalFunction.TirmTrailingSpace(stream.getString(70));
	}
	


}
    /// <summary>
    /// Mixes byte and unsigned short fields; each read must use the width shown on its field, or
    /// everything after it is read from the wrong position.
    /// </summary>
    public struct EffectData : IDataDeserializer
    {
        public ushort ID;
        public byte Kind;
        public ushort LightID_Hit;
        public ushort LightID_Unit;
        public byte Energy;
        public byte Light_Layer;
        public ushort LightID_ALL;
        public ushort LightID_Area;
        public byte Type;
        public byte Set1;
        public byte Set2;
        public byte Set3;
        public ushort Set4;
        public ushort Set5;
        public ushort Set6;
        public ushort Set7;
        public ushort Set8;
        public ushort explain;
        public byte CoinEffect;

        public void Deserialize(streamCutter stream)
        {
            if (stream == null) return;
            ID = stream.getuShort();
            Kind = stream.getByte();
            LightID_Hit = stream.getuShort();
            LightID_Unit = stream.getuShort();
            Energy = stream.getByte();
            Light_Layer = stream.getByte();
            LightID_ALL = stream.getuShort();
            LightID_Area = stream.getuShort();
            Type = stream.getByte();
            Set1 = stream.getByte();
            Set2 = stream.getByte();
            Set3 = stream.getByte();
            Set4 = stream.getuShort();
            Set5 = stream.getuShort();
            Set6 = stream.getuShort();
            Set7 = stream.getuShort();
            Set8 = stream.getuShort();
            explain = stream.getuShort();
            CoinEffect = stream.getByte();
        }
    }
    public struct HeroData : IDataDeserializer
    {
        public byte ID;
        public string HeroName;
        public string PicName;
        public ushort mail_ID1;
        public ushort mail_ID2;
        public ushort mail_ID3;
        public ushort mail_ID4;
        public ushort mail_ID5;
        public ushort mail_ID6;
        public ushort mail_ID7;
        public ushort mail_ID8;
        public ushort mail_ID9;
        public ushort exp1;
        public ushort exp2;
        public ushort exp3;
        public ushort exp4;
        public ushort exp5;
        public ushort effect_ID1;
        public ushort effect_ID2;
        public ushort Passive;
        public byte Coldtime;
        public ushort SilverID;
        public ushort CopperID;
        public string Atksound;
        /// <summary>
        /// Maps levels 1..5 to exp1..exp5. Any other level, including 0 and 6, gives 0.
        /// </summary>
        public ushort NextLvExp(int lv)
        {
            switch (lv)
            {
                case 1: return exp1;
                case 2: return exp2;
                case 3: return exp3;
                case 4: return exp4;
                case 5: return exp5;
                default: return 0;
            }
        }
        /// <summary>
        /// UnityEngine.Random.Range with int arguments excludes the upper bound, so the switch sees
        /// 0..4 and picks one of mail_ID5..mail_ID9 with equal chance. The return after the switch
        /// exists only because the compiler cannot prove every case is covered.
        /// </summary>
        public ushort GetCastMsg()
        {
            switch (UnityEngine.Random.Range(0, 5))
            {
                case 0: return mail_ID5;
                case 1: return mail_ID6;
                case 2: return mail_ID7;
                case 3: return mail_ID8;
                case 4: return mail_ID9;
            }
            return mail_ID5;
        }
        /// <summary>
        /// Looks up this hero's saved skill at ID - 1, so ID is 1-based and ID 1 reads SkillAy[0].
        /// Leveling is allowed when exp is at most 10 short of the next threshold: exp 45 against
        /// NextLvExp 55 gives 55 &gt;= 55, which is true. exp is widened to int before 10 is added,
        /// so the sum cannot wrap. A level outside 1..5 makes the threshold 0, so the result is
        /// then true.
        /// </summary>
        public bool CanLvUp()
        {
            RDBSkillInfo tSkillInfo = Main.SaveData.Skills.SkillAy[ID - 1];
            int lv = tSkillInfo.Lv;
            ushort exp = tSkillInfo.Exp;
            return exp + 10 >= NextLvExp(lv);
        }
        public void Deserialize(streamCutter stream)
        {
            if (stream == null) return;
            ID = stream.getByte();
            // HeroName and PicName are 20 wide each, while Atksound at the end is only 4 wide.
            HeroName = GlobalFunction.TirmTrailingSpace(stream.getString(20));
            PicName = GlobalFunction.TirmTrailingSpace(stream.getString(20));
            mail_ID1 = stream.getuShort();
            mail_ID2 = stream.getuShort();
            mail_ID3 = stream.getuShort();
            mail_ID4 = stream.getuShort();
            mail_ID5 = stream.getuShort();
            mail_ID6 = stream.getuShort();
            mail_ID7 = stream.getuShort();
            mail_ID8 = stream.getuShort();
            mail_ID9 = stream.getuShort();
            exp1 = stream.getuShort();
            exp2 = stream.getuShort();
            exp3 = stream.getuShort();
            exp4 = stream.getuShort();
            exp5 = stream.getuShort();
            effect_ID1 = stream.getuShort();
            effect_ID2 = stream.getuShort();
            Passive = stream.getuShort();
            Coldtime = stream.getByte();
            SilverID = stream.getuShort();
            CopperID = stream.getuShort();
            Atksound = GlobalFunction.TirmTrailingSpace(stream.getString(4));
        }
    }

    /// <summary>
    /// Header, two text slots, a run of 50 ints, a run of 10 unsigned shorts, then Cooltime and a
    /// 4-wide sound name.
    /// </summary>
    public struct GuildSkillData : IDataDeserializer
    {
        public ushort ID;
        public ushort SkillID;
        public byte GLv;
        public string PicName;
        public string SkillName;
        public int[] Exp;
        public ushort[] UpgradeTimes;
        public byte Cooltime;
        public string Sound;

        public void Deserialize(streamCutter stream)
        {
            if (stream == null) return;
            ID = stream.getuShort();
            SkillID = stream.getuShort();
            GLv = stream.getByte();
            PicName = GlobalFunction.TirmTrailingSpace(stream.getString(20));
            SkillName = GlobalFunction.TirmTrailingSpace(stream.getString(20));
            // Exp always holds 50 entries and UpgradeTimes 10. These counts are part of the
            // layout, so changing either shifts Cooltime and Sound.
            Exp = new int[50];
            for (int i = 0; i < Exp.Length; i++)
            {
                Exp[i] = stream.getInt();
            }
            UpgradeTimes = new ushort[10];
            for (int i = 0; i < UpgradeTimes.Length; i++)
            {
                UpgradeTimes[i] = stream.getuShort();
            }
            Cooltime = stream.getByte();
            Sound = GlobalFunction.TirmTrailingSpace(stream.getString(4));
        }
    }

    public struct ActivityData : IDataDeserializer
    {
        public byte ID;
        public byte GuildLevel;
        public byte DragonLevel;
        public ushort Contribution;
        public double Start_Time;
        public double End_Time;
        public ushort ItemID_1;
        public ushort ItemNums_1;
        public ushort ItemID_2;
        public ushort ItemNums_2;
        public string Title;
        public string Intro;
        public string Explain;
        public Color Color_MainCaption;
        public Color Color_ViceCaption;

        public void Deserialize(streamCutter stream)
        {
            if (stream == null) return;
            ID = stream.getByte();
            GuildLevel = stream.getByte();
            DragonLevel = stream.getByte();
            Contribution = stream.getuShort();
            Start_Time = stream.getDouble();
            End_Time = stream.getDouble();
            ItemID_1 = stream.getuShort();
            ItemNums_1 = stream.getuShort();
            ItemID_2 = stream.getuShort();
            ItemNums_2 = stream.getuShort();
            Title = GlobalFunction.TirmTrailingSpace(stream.getString(20));
            Intro = GlobalFunction.TirmTrailingSpace(stream.getString(50));
            Explain = GlobalFunction.TirmTrailingSpace(stream.getString(50));
            // Each colour channel is one byte divided by 255 into Unity's 0..1 range, so 255 gives
            // 1.0 and 128 gives about 0.502. C# evaluates arguments left to right, so the bytes
            // map to red, green and blue in stream order. The three-argument Color constructor
            // sets alpha to 1.
            Color_MainCaption = new Color((float)stream.getByte() / 255, (float)stream.getByte() / 255, (float)stream.getByte() / 255);
            // The vice caption reads a fourth byte for alpha, so it takes one more byte from the
            // stream than the main caption does.
            Color_ViceCaption = new Color((float)stream.getByte() / 255, (float)stream.getByte() / 255, (float)stream.getByte() / 255, (float)stream.getByte() / 255);
        }
    }
    /// <summary>
    /// Header, then seven stuff id/count pairs read in order 1 to 7.
    /// </summary>
    public struct MergeData : IDataDeserializer
    {
        public ushort ID;
        public byte aType;
        public ushort BaseItemID;
        public ushort ItemID;
        public ushort StuffID1;
        public byte StuffCount1;
        public ushort StuffID2;
        public byte StuffCount2;
        public ushort StuffID3;
        public byte StuffCount3;
        public ushort StuffID4;
        public byte StuffCount4;
        public ushort StuffID5;
        public byte StuffCount5;
        public ushort StuffID6;
        public byte StuffCount6;
        public ushort StuffID7;
        public int StuffCount7;
        public void Deserialize(streamCutter stream)
        {
            if (stream == null) return;
            ID = stream.getuShort();
            aType = stream.getByte();
            BaseItemID = stream.getuShort();
            ItemID = stream.getuShort();
            StuffID1 = stream.getuShort();
            StuffCount1 = stream.getByte();
            StuffID2 = stream.getuShort();
            StuffCount2 = stream.getByte();
            StuffID3 = stream.getuShort();
            StuffCount3 = stream.getByte();
            StuffID4 = stream.getuShort();
            StuffCount4 = stream.getByte();
            StuffID5 = stream.getuShort();
            StuffCount5 = stream.getByte();
            StuffID6 = stream.getuShort();
            StuffCount6 = stream.getByte();
            StuffID7 = stream.getuShort();
            // Unlike the six byte counts before it, the seventh count is read with getInt and
            // stored as int, so this last pair is wider in the stream.
            StuffCount7 = stream.getInt();
        }
    }
    public struct NameRandomData : IDataDeserializer
    {
        public ushort ID;
        public string Name1;
        public string Name2;
        public string Name3;
        public void Deserialize(streamCutter stream)
        {
            if (stream == null) return;
            ID = stream.getuShort();
            // The three parts have different widths: 4 for Name1 and 5 each for Name2 and Name3.
            Name1 = GlobalFunction.TirmTrailingSpace(stream.getString(4));
            Name2 = GlobalFunction.TirmTrailingSpace(stream.getString(5));
            Name3 = GlobalFunction.TirmTrailingSpace(stream.getString(5));
        }
    }
    public struct GeneralData : IDataDeserializer
    {
        public ushort ID;
        public byte NpcID;
        public string Name;
        public ushort InnateSkillID;
        public byte LearnSpaceNum;
        public ushort LearnSkillID;
        public ushort PlusHP;
        public ushort PlusHPVar;
        public ushort PlusATKofTroop;
        public ushort PlusATKofTroopVar;
        public ushort PlusATKofBuild;
        public ushort PlusATKofBuildVar;
        public ushort BaseGold;
        public byte BaseGoldVar;
        public byte GeneralClass;
        public ushort EffecID;
        public byte SendTroopValue;
        public byte Evaluate;

        /// <summary>
        /// Zeroes every numeric field and sets Name to string.Empty.
        /// </summary>
        public void Init()
        {
            this.ID = 0;
            this.NpcID = 0;
            this.Name = string.Empty;
            this.InnateSkillID = 0;
            this.LearnSpaceNum = 0;
            this.LearnSkillID = 0;
            this.PlusHP = 0;
            this.PlusHPVar = 0;
            this.PlusATKofTroop = 0;
            this.PlusATKofTroopVar = 0;
            this.PlusATKofBuild = 0;
            this.PlusATKofBuildVar = 0;
            this.BaseGold = 0;
            this.BaseGoldVar = 0;
            this.GeneralClass = 0;
            this.EffecID = 0;
            this.SendTroopValue = 0;
            this.Evaluate = 0;
        }

        public void Deserialize(streamCutter stream)
        {
            if (stream == null) return;
            ID = stream.getuShort();
            NpcID = stream.getByte();
            // Name takes a slot of width 10; the stat fields after it alternate between unsigned
            // shorts and bytes as declared.
            Name = GlobalFunction.TirmTrailingSpace(stream.getString(10));
            InnateSkillID = stream.getuShort();
            LearnSpaceNum = stream.getByte();
            LearnSkillID = stream.getuShort();
            PlusHP = stream.getuShort();
            PlusHPVar = stream.getuShort();
            PlusATKofTroop = stream.getuShort();
            PlusATKofTroopVar = stream.getuShort();
            PlusATKofBuild = stream.getuShort();
            PlusATKofBuildVar = stream.getuShort();
            BaseGold = stream.getuShort();
            BaseGoldVar = stream.getByte();
            GeneralClass = stream.getByte();
            EffecID = stream.getuShort();
            SendTroopValue = stream.getByte();
            Evaluate = stream.getByte();
        }
    }
    public struct GeneralSkillData : IDataDeserializer
    {

        public ushort ID;
        public byte TargetKind;
        public byte BuffKind;
        public byte Parameter_1;
        public byte Parameter_2;
        public string IconName;
        public string Explain;

        /// <summary>
        /// Zeroes the numbers and sets both strings to string.Empty.
        /// </summary>
        public void Init()
        {
            this.ID = 0;
            this.TargetKind = 0;
            this.BuffKind = 0;
            this.Parameter_1 = 0;
            this.Parameter_2 = 0;
            this.IconName = string.Empty;
            this.Explain = string.Empty;
        }

        public void Deserialize(streamCutter stream)
        {
            if (stream == null) return;
            ID = stream.getuShort();
            TargetKind = stream.getByte();
            BuffKind = stream.getByte();
            Parameter_1 = stream.getByte();
            Parameter_2 = stream.getByte();
            // IconName is 10 wide and Explain is 20 wide.
            IconName = GlobalFunction.TirmTrailingSpace(stream.getString(10));
            Explain = GlobalFunction.TirmTrailingSpace(stream.getString(20));
        }
    }
    /// <summary>
    /// Byte id followed by four int thresholds, one for each of the four classes.
    /// </summary>
    public struct GeneralExpData : IDataDeserializer
    {
        public byte ID;
        public int FirstClassExp;
        public int SecClassExp;
        public int ThirdClassExp;
        public int FourthClassExp;
        public void Init()
        {
            this.ID = 0;
            this.FirstClassExp = 0;
            this.SecClassExp = 0;
            this.ThirdClassExp = 0;
            this.FourthClassExp = 0;
        }
        public void Deserialize(streamCutter stream)
        {
            if (stream == null) return;
            ID = stream.getByte();
            FirstClassExp = stream.getInt();
            SecClassExp = stream.getInt();
            ThirdClassExp = stream.getInt();
            FourthClassExp = stream.getInt();
        }
    }
    public struct TrojanShopData : IDataDeserializer
    {
        public ushort ID;
        public ushort ItemID;
        public string Name;
        public byte ItemNum;
        public int CoinNum;
        public double Start_Time;
        public double End_Time;
        public byte Weight;
        public byte Exchange;
        /// <summary>
        /// Zeroes every field, including both doubles, and sets Name to string.Empty.
        /// </summary>
        public void Init()
        {
            ID = 0;
            ItemID = 0;
            Name = string.Empty;
            ItemNum = 0;
            CoinNum = 0;
            Start_Time = 0;
            End_Time = 0;
            Weight = 0;
            Exchange = 0;
        }
        public void Deserialize(streamCutter stream)
        {
            if (stream == null) return;
            ID = stream.getuShort();
            ItemID = stream.getuShort();
            Name = GlobalFunction.TirmTrailingSpace(stream.getString(20));
            ItemNum = stream.getByte();
            CoinNum = stream.getInt();
            // Start_Time and End_Time stay raw doubles here.
            Start_Time = stream.getDouble();
            End_Time = stream.getDouble();
            Weight = stream.getByte();
            Exchange = stream.getByte();

        }
    }
    public struct TrojanAwardData : IDataDeserializer
    {
        public ushort ID;
        public byte Rank;
        public string Name;
        public ushort FlagID_1;
        public byte Parameter_1;
        public ushort FlagID_2;
        public byte Parameter_2;
        public ushort FlagID_3;
        public byte Parameter_3;
        public ushort FlagID_4;
        public byte Parameter_4;
        public ushort ItemID;
        /// <summary>
        /// 数量
        /// </summary>
        public ushort ItemNumber;
        public double StartTime;
        public double EndTime;
        /// <summary>
        /// Converts the stored double through EngineTools.DelphiToCSharpTime on every read. Nothing
        /// is cached, so a change to StartTime shows up immediately.
        /// </summary>
        public DateTime StartDateTime
        {
            get
            {
                return EngineTools.DelphiToCSharpTime(StartTime);
            }
        }
        /// <summary>
        /// Same conversion as StartDateTime, applied to EndTime.
        /// </summary>
        public DateTime EndDateTime
        {
            get
            {
                return EngineTools.DelphiToCSharpTime(EndTime);
            }
        }

        public void Init()
        {
            ID = 0;
            Rank = 0;
            Name = string.Empty;
            FlagID_1 = 0;
            Parameter_1 = 0;
            FlagID_2 = 0;
            Parameter_2 = 0;
            FlagID_3 = 0;
            Parameter_3 = 0;
            FlagID_4 = 0;
            Parameter_4 = 0;
            ItemID = 0;
            StartTime = 0;
            EndTime = 0;
        }

        /// <summary>
        /// Rank and a 20-wide name, four FlagID/Parameter pairs, the item id and count, then the
        /// two time doubles.
        /// </summary>
        public void Deserialize(streamCutter stream)
        {
            if (stream == null) return;
            ID = stream.getuShort();
            Rank = stream.getByte();
            Name = GlobalFunction.TirmTrailingSpace(stream.getString(20));
            FlagID_1 = stream.getuShort();
            Parameter_1 = stream.getByte();
            FlagID_2 = stream.getuShort();
            Parameter_2 = stream.getByte();
            FlagID_3 = stream.getuShort();
            Parameter_3 = stream.getByte();
            FlagID_4 = stream.getuShort();
            Parameter_4 = stream.getByte();
            ItemID = stream.getuShort();
            ItemNumber = stream.getuShort();
            StartTime = stream.getDouble();
            EndTime = stream.getDouble();
        }
    }
