/*
 * Fixed-layout save and guild records, each implementing IByteArraySerialize so it is written to
 * and read from a ByteArrayBuffer field by field. The stream carries no field tags, so each
 * class's Serialize and Deserialize must visit the same fields in the same order with the same
 * widths. Nested records, such as a member's reward bits or the guild story's mission serials, are
 * written inline in their parent's stream. Times are kept as raw Delphi-format doubles and
 * converted through EngineTools on each property access. String properties sit on fixed-length
 * char arrays, and their getters strip the zero chars. Several helpers treat a zero value as an
 * empty slot.
 */
using LanmeLor.Memory;
using System;
using System.Collections.Generic;

public class RDBShieldInfo : IByteArraySerialize
{
	/// <summary>
	/// Only these raw doubles reach the stream; the DateTime properties convert on every get and
	/// set and store nothing of their own.
	/// </summary>
	private double _CooldownTime1;

	private double _CooldownTime2;

	private double _CooldownTime3;

	public RDBShieldInfo()
	{
	}

	public DateTime CooldownTime1
	{
		get
		{
			return EngineTools.DelphiToCSharpTime(this._CooldownTime1);
		}
		set
		{
			this._CooldownTime1 = EngineTools.CSharpToDelphiTime(value);
		}
	}

	public DateTime CooldownTime2
	{
		get
		{
			return EngineTools.DelphiToCSharpTime(this._CooldownTime2);
		}
		set
		{
			this._CooldownTime2 = EngineTools.CSharpToDelphiTime(value);
		}
	}

	public DateTime CooldownTime3
	{
		get
		{
			return EngineTools.DelphiToCSharpTime(this._CooldownTime3);
		}
		set
		{
			this._CooldownTime3 = EngineTools.CSharpToDelphiTime(value);
		}
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		// The order must match Deserialize exactly, since the three doubles are read back purely
		// by position.
		iData.WriteDouble(this._CooldownTime1);
		iData.WriteDouble(this._CooldownTime2);
		iData.WriteDouble(this._CooldownTime3);
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		this._CooldownTime1 = iData.ReadDouble();
		this._CooldownTime2 = iData.ReadDouble();
		this._CooldownTime3 = iData.ReadDouble();
	}
}

public class RDBGloryBattleID : IByteArraySerialize
{
	public int[] ID;

	public RDBGloryBattleID()
	{
		// Serialize and Deserialize loop over ID.Length, so replacing this array with one of
		// another size changes how many ints are written and read.
		this.ID = new int[5];
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		for (int i = 0; i < (int)this.ID.Length; i++)
		{
			iData.WriteInt(this.ID[i]);
		}
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		for (int i = 0; i < (int)this.ID.Length; i++)
		{
			this.ID[i] = iData.ReadInt();
		}
	}
}

public class RDBResearchID : IByteArraySerialize
{
	public ushort[] ID;

	public ushort[] Num;

	public byte[] CastleLv;

	public byte SelectIndex;

	private double _Random_Cold_down_Time;

	public RDBResearchID()
	{
		// All three arrays have six entries. The stream holds all six IDs, then all six Nums, then
		// all six CastleLv bytes, not one entry at a time.
		this.ID = new ushort[6];
		this.Num = new ushort[6];
		this.CastleLv = new byte[6];
		this.SelectIndex = 0;
		this._Random_Cold_down_Time = 0;
	}

	public DateTime Random_Cold_down_Time
	{
		get
		{
			return EngineTools.DelphiToCSharpTime(this._Random_Cold_down_Time);
		}
		set
		{
			this._Random_Cold_down_Time = EngineTools.CSharpToDelphiTime(value);
		}
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		for (int i = 0; i < (int)this.ID.Length; i++)
		{
			iData.WriteUShort(this.ID[i]);
		}
		for (int j = 0; j < (int)this.Num.Length; j++)
		{
			iData.WriteUShort(this.Num[j]);
		}
		for (int k = 0; k < (int)this.CastleLv.Length; k++)
		{
			iData.WriteByte(this.CastleLv[k]);
		}
		// SelectIndex and the raw cooldown double come after the three arrays, mirroring the read
		// order in Deserialize.
		iData.WriteByte(this.SelectIndex);
		iData.WriteDouble(this._Random_Cold_down_Time);
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		for (int i = 0; i < (int)this.ID.Length; i++)
		{
			this.ID[i] = iData.ReadUShort();
		}
		for (int j = 0; j < (int)this.Num.Length; j++)
		{
			this.Num[j] = iData.ReadUShort();
		}
		for (int k = 0; k < (int)this.CastleLv.Length; k++)
		{
			this.CastleLv[k] = iData.ReadByte();
		}
		this.SelectIndex = iData.ReadByte();
		this._Random_Cold_down_Time = iData.ReadDouble();
	}
}

public class RInvitedFbIdAy : IByteArraySerialize
{
	public long[] ID;

	public RInvitedFbIdAy()
	{
		// Twenty slots, where a zero value marks an empty slot for SetFBID and GetNoneEmptyIDNum.
		this.ID = new long[20];
	}

	/// <summary>
	/// This is a linear scan over all twenty slots. Because empty slots hold zero, IsExistID(0)
	/// returns true whenever any slot is still free.
	/// </summary>
	public bool IsExistID(long fbID)
	{
		bool flag;
		int num = 0;
		while (true)
		{
			if (num >= (int)this.ID.Length)
			{
				flag = false;
				break;
			}
			else if (this.ID[num] != fbID)
			{
				num++;
			}
			else
			{
				flag = true;
				break;
			}
		}
		return flag;
	}

	/// <summary>
	/// Counts non-zero slots anywhere in the array, not just a leading run; for example {5, 0, 7,
	/// 0, ...} gives 2.
	/// </summary>
	public int GetNoneEmptyIDNum()
	{
		int num = 0;
		for (int i = 0; i < (int)this.ID.Length; i++)
		{
			if (this.ID[i] != (long)0)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Stores into the first zero slot and returns false once all twenty are filled. No duplicate
	/// check is made, so the same ID can occupy two slots. Passing 0 returns true but leaves the
	/// slot still reading as empty.
	/// </summary>
	public bool SetFBID(long fbID)
	{
		bool flag = false;
		int num = 0;
		while (num < (int)this.ID.Length)
		{
			if (this.ID[num] == (long)0)
			{
				this.ID[num] = fbID;
				flag = true;
				break;
			}
			else
			{
				num++;
			}
		}
		return flag;
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		for (int i = 0; i < (int)this.ID.Length; i++)
		{
			iData.WriteLong(this.ID[i]);
		}
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		for (int i = 0; i < (int)this.ID.Length; i++)
		{
			this.ID[i] = iData.ReadLong();
		}
	}
}

public class RDBCommunity : IByteArraySerialize
{
	public byte LoginType;

	private char[] _CommunityName;

	public long CommunityID;

	public RDBCommunity()
	{
		this.LoginType = 0;
		// The buffer is always 255 chars, and WriteCharS emits the whole array, so the name's
		// length does not change the record's size.
		this._CommunityName = new char[255];
		this.CommunityID = (long)0;
	}

	public string CommunityName
	{
		get
		{
			// Removes every '\0' in the buffer, not only the trailing padding.
			return (new string(this._CommunityName)).Replace("\0", string.Empty);
		}
		set
		{
			// A fresh zeroed array is allocated so that a shorter new value leaves no tail of the
			// old one. A value longer than 255 chars makes CopyTo throw, and a null value throws
			// at value.Length.
			this._CommunityName = new char[255];
			value.CopyTo(0, this._CommunityName, 0, value.Length);
		}
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteByte(this.LoginType);
		// Deserialize reads back exactly 255 chars, so the round trip holds only while this array
		// stays 255 long.
		iData.WriteCharS(this._CommunityName);
		iData.WriteLong(this.CommunityID);
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		this.LoginType = iData.ReadByte();
		this._CommunityName = iData.ReadCharS(255);
		this.CommunityID = iData.ReadLong();
	}
}

public class RNotifyAy : IByteArraySerialize
{
	public byte DevicePlatform;

	private char[] _DeviceToken;

	public RNotifyAy()
	{
		this.DevicePlatform = 0;
		this._DeviceToken = new char[255];
	}

	public string DeviceToken
	{
		get
		{
			return (new string(this._DeviceToken)).Replace("\0", string.Empty);
		}
		set
		{
			// Same fixed 255-char scheme as CommunityName: a fresh array on every set, and CopyTo
			// throws for longer values.
			this._DeviceToken = new char[255];
			value.CopyTo(0, this._DeviceToken, 0, value.Length);
		}
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteByte(this.DevicePlatform);
		iData.WriteCharS(this._DeviceToken);
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		this.DevicePlatform = iData.ReadByte();
		this._DeviceToken = iData.ReadCharS(255);
	}
}

public class RDBGuildRankData : IByteArraySerialize
{
	public int ID;

	public ushort Place;

	public string Name;

	public byte Lv;

	public byte MemberCount;

	public int Contribution;

	public RDBGuildRankData()
	{
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteInt(this.ID);
		iData.WriteUShort(this.Place);
		// Name is written with WriteStringByByte rather than as a fixed char array, so Deserialize
		// must read it with ReadStringByByte at the same position.
		iData.WriteStringByByte(this.Name);
		iData.WriteByte(this.Lv);
		iData.WriteByte(this.MemberCount);
		iData.WriteInt(this.Contribution);
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		this.ID = iData.ReadInt();
		this.Place = iData.ReadUShort();
		this.Name = iData.ReadStringByByte();
		this.Lv = iData.ReadByte();
		this.MemberCount = iData.ReadByte();
		this.Contribution = iData.ReadInt();
	}
}

public class RDBGuildStory_Reward : IByteArraySerialize
{
	private byte[] NormalRewardData;

	private byte[] GoldRewardData;

	public RDBGuildStory_Reward()
	{
		// 13 bytes give 104 bits, enough for IDs 1..100 stored at bit ID % 8 of byte ID / 8. The 2
		// gold bytes cover IDs 1..10. Bit 0 of byte 0 is never addressed.
		this.NormalRewardData = new byte[13];
		this.GoldRewardData = new byte[2];
	}

	/// <summary>
	/// IDs outside 1..100 return false without touching the array. For example, ID 100 reads byte
	/// 12, bit 4, and ID 9 reads byte 1, bit 1.
	/// </summary>
	public bool GetNormalReward(int ID)
	{
		bool bitsBoolean;
		if (ID > 100)
		{
			bitsBoolean = false;
		}
		else if (ID <= 0)
		{
			bitsBoolean = false;
		}
		else
		{
			int num = ID / 8;
			int num1 = ID % 8;
			bitsBoolean = EngineTools.GetBitsBoolean(this.NormalRewardData[num], (byte)num1);
		}
		return bitsBoolean;
	}

	/// <summary>
	/// Same bit layout as GetNormalReward but limited to 1..10; for example, GoldMissionID 10 reads
	/// byte 1, bit 2.
	/// </summary>
	public bool GetGoldReward(int GoldMissionID)
	{
		bool bitsBoolean;
		if (GoldMissionID > 10)
		{
			bitsBoolean = false;
		}
		else if (GoldMissionID <= 0)
		{
			bitsBoolean = false;
		}
		else
		{
			int num = GoldMissionID / 8;
			int num1 = GoldMissionID % 8;
			bitsBoolean = EngineTools.GetBitsBoolean(this.GoldRewardData[num], (byte)num1);
		}
		return bitsBoolean;
	}

	/// <summary>
	/// The 13 normal bytes are written before the 2 gold bytes. No method in this class sets bits,
	/// so they only change through Deserialize.
	/// </summary>
	public void Serialize(ByteArrayBuffer iData)
	{
		for (int i = 0; i < (int)this.NormalRewardData.Length; i++)
		{
			iData.WriteByte(this.NormalRewardData[i]);
		}
		for (int j = 0; j < (int)this.GoldRewardData.Length; j++)
		{
			iData.WriteByte(this.GoldRewardData[j]);
		}
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		for (int i = 0; i < (int)this.NormalRewardData.Length; i++)
		{
			this.NormalRewardData[i] = iData.ReadByte();
		}
		for (int j = 0; j < (int)this.GoldRewardData.Length; j++)
		{
			this.GoldRewardData[j] = iData.ReadByte();
		}
	}
}

public struct rGuildBattleDataSerial : IByteArraySerialize
{
	public int CurDate;

	public int Serial;

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteInt(this.CurDate);
		iData.WriteInt(this.Serial);
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		this.CurDate = iData.ReadInt();
		this.Serial = iData.ReadInt();
	}
}

public class RDBGuildStory : IByteArraySerialize
{
	public int stroypoint;

	public byte[] BuildingSurvivePercent;

	private byte[] MissionIsClear;

	private rGuildBattleDataSerial[] MissionSerial;

	public RDBGuildStory()
	{
		// Holds 100 survive percentages, a 13-byte clear bitmap addressed like the reward bits,
		// and 100 serial records.
		this.BuildingSurvivePercent = new byte[100];
		this.MissionIsClear = new byte[13];
		this.MissionSerial = new rGuildBattleDataSerial[100];
		for (int i = 0; i < (int)this.MissionSerial.Length; i++)
		{
			// Assigning a new struct here leaves each element at its default of zeros, the same as
			// a freshly allocated array.
			this.MissionSerial[i] = new rGuildBattleDataSerial();
		}
	}

	/// <summary>
	/// IDs outside 1..100 return false. Otherwise ID 17 reads byte 2, bit 1 of MissionIsClear.
	/// </summary>
	public bool GetMissionIsClear(int ID)
	{
		bool bitsBoolean;
		if (ID > 100)
		{
			bitsBoolean = false;
		}
		else if (ID <= 0)
		{
			bitsBoolean = false;
		}
		else
		{
			int num = ID / 8;
			int num1 = ID % 8;
			bitsBoolean = EngineTools.GetBitsBoolean(this.MissionIsClear[num], (byte)num1);
		}
		return bitsBoolean;
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		// The story point comes first, followed by the 100 percentages, the 13 bitmap bytes, and
		// then each serial's two ints.
		iData.WriteInt(this.stroypoint);
		for (int i = 0; i < (int)this.BuildingSurvivePercent.Length; i++)
		{
			iData.WriteByte(this.BuildingSurvivePercent[i]);
		}
		for (int j = 0; j < (int)this.MissionIsClear.Length; j++)
		{
			iData.WriteByte(this.MissionIsClear[j]);
		}
		for (int k = 0; k < (int)this.MissionSerial.Length; k++)
		{
			this.MissionSerial[k].Serialize(iData);
		}
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		this.stroypoint = iData.ReadInt();
		for (int i = 0; i < (int)this.BuildingSurvivePercent.Length; i++)
		{
			this.BuildingSurvivePercent[i] = iData.ReadByte();
		}
		for (int j = 0; j < (int)this.MissionIsClear.Length; j++)
		{
			this.MissionIsClear[j] = iData.ReadByte();
		}
		for (int k = 0; k < (int)this.MissionSerial.Length; k++)
		{
			// Calling through the array element mutates the stored struct in place. Copying it
			// into a local first would leave the array unchanged.
			this.MissionSerial[k].Deserialize(iData);
		}
	}
}

public class RDBGuildMember : IByteArraySerialize
{
	public int ID;

	public int Contribution;

	public RDBGuildStory_Reward StoryRewardData;

	public byte PlayingStoryID;

	/// <summary>
	/// Kept as a raw double with no DateTime property, and serialized unchanged.
	/// </summary>
	private double PlayingStoryEndTime;

	public byte StoryChallengeLimit;

	public ushort DrawTreasureTimes;

	public byte ResetTimes;

	public RDBGuildMember()
	{
		this.StoryRewardData = new RDBGuildStory_Reward();
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteInt(this.ID);
		iData.WriteInt(this.Contribution);
		// The reward record's 15 bytes sit inline between Contribution and PlayingStoryID.
		this.StoryRewardData.Serialize(iData);
		iData.WriteByte(this.PlayingStoryID);
		iData.WriteDouble(this.PlayingStoryEndTime);
		iData.WriteByte(this.StoryChallengeLimit);
		iData.WriteUShort(this.DrawTreasureTimes);
		iData.WriteByte(this.ResetTimes);
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		this.ID = iData.ReadInt();
		this.Contribution = iData.ReadInt();
		this.StoryRewardData.Deserialize(iData);
		this.PlayingStoryID = iData.ReadByte();
		this.PlayingStoryEndTime = iData.ReadDouble();
		this.StoryChallengeLimit = iData.ReadByte();
		this.DrawTreasureTimes = iData.ReadUShort();
		this.ResetTimes = iData.ReadByte();
	}
}

public class RDBGuild : IByteArraySerialize
{
	public int ID;

	private char[] _Name;

	public ushort LV;

	public byte[] FlagS;

	private char[] _Introduction;

	private char[] _Bulletin;

	private double _CreateTime;

	public RDBGuildMember[] Member;

	public int[] JoinApplyID;

	public RDBSkillInfo[] ActiveSkill;

	public RDBSkillInfo[] PassiveSkill;

	public double[] SkillCoolTime;

	public RDBGuildStory GuildStroyData;

	public RDBGuild()
	{
		this.GuildStroyData = new RDBGuildStory();
	}

	public string Name
	{
		get
		{
			return (new string(this._Name)).Replace("\0", string.Empty);
		}
		set
		{
			// The 10, 60 and 300 char lengths used by these setters match the ReadCharS counts in
			// Deserialize, which keeps the stored record size fixed.
			this._Name = new char[10];
			value.CopyTo(0, this._Name, 0, value.Length);
		}
	}

	public string Introduction
	{
		get
		{
			return (new string(this._Introduction)).Replace("\0", string.Empty);
		}
		set
		{
			this._Introduction = new char[60];
			value.CopyTo(0, this._Introduction, 0, value.Length);
		}
	}

	public string Bulletin
	{
		get
		{
			return (new string(this._Bulletin)).Replace("\0", string.Empty);
		}
		set
		{
			this._Bulletin = new char[300];
			value.CopyTo(0, this._Bulletin, 0, value.Length);
		}
	}

	public DateTime CreateTime
	{
		get
		{
			return EngineTools.DelphiToCSharpTime(this._CreateTime);
		}
		set
		{
			this._CreateTime = EngineTools.CSharpToDelphiTime(value);
		}
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteInt(this.ID);
		iData.WriteCharS(this._Name);
		iData.WriteUShort(this.LV);
		// Deserialize reads back exactly 4 bytes, so FlagS must hold four bytes for the layout to
		// round-trip.
		iData.WriteByteS(this.FlagS);
		iData.WriteCharS(this._Introduction);
		iData.WriteCharS(this._Bulletin);
		iData.WriteDouble(this._CreateTime);
		// These loops use fixed counts (50, 100, 15, 10, 25) rather than array lengths. The arrays
		// are only allocated in Deserialize, so Serialize needs a prior Deserialize, or arrays of
		// at least these sizes assigned by hand.
		for (int i = 0; i < 50; i++)
		{
			this.Member[i].Serialize(iData);
		}
		for (int j = 0; j < 100; j++)
		{
			iData.WriteInt(this.JoinApplyID[j]);
		}
		for (int k = 0; k < 15; k++)
		{
			this.ActiveSkill[k].Serialize(iData);
		}
		for (int l = 0; l < 10; l++)
		{
			this.PassiveSkill[l].Serialize(iData);
		}
		for (int m = 0; m < 25; m++)
		{
			iData.WriteDouble(this.SkillCoolTime[m]);
		}
		// GuildStroyData is created in the constructor, so unlike the arrays above it exists
		// before the first Deserialize.
		this.GuildStroyData.Serialize(iData);
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		this.ID = iData.ReadInt();
		this._Name = iData.ReadCharS(10);
		this.LV = iData.ReadUShort();
		this.FlagS = iData.ReadByteS(4);
		this._Introduction = iData.ReadCharS(60);
		this._Bulletin = iData.ReadCharS(300);
		this._CreateTime = iData.ReadDouble();
		// Every Deserialize allocates new arrays and member objects, replacing any references held
		// from before.
		this.Member = new RDBGuildMember[50];
		for (int i = 0; i < 50; i++)
		{
			this.Member[i] = new RDBGuildMember();
			this.Member[i].Deserialize(iData);
		}
		this.JoinApplyID = new int[100];
		for (int j = 0; j < 100; j++)
		{
			this.JoinApplyID[j] = iData.ReadInt();
		}
		this.ActiveSkill = new RDBSkillInfo[15];
		for (int k = 0; k < 15; k++)
		{
			this.ActiveSkill[k] = new RDBSkillInfo();
			this.ActiveSkill[k].Deserialize(iData);
		}
		this.PassiveSkill = new RDBSkillInfo[10];
		for (int l = 0; l < 10; l++)
		{
			this.PassiveSkill[l] = new RDBSkillInfo();
			this.PassiveSkill[l].Deserialize(iData);
		}
		this.SkillCoolTime = new double[25];
		for (int m = 0; m < 25; m++)
		{
			this.SkillCoolTime[m] = iData.ReadDouble();
		}
		this.GuildStroyData.Deserialize(iData);
	}

	public int MaxMember()
	{
		int num = 0;
		int num1 = 0;
		// Reads bit 0 of FlagS[0]: 50 when it is set, otherwise 20. The value 50 equals the size
		// of the Member array.
		return (!GlobalFunction.GetBitsBoolean(this.FlagS[num], (byte)num1) ? 20 : 50);
	}

	/// <summary>
	/// vSID is 1-based: 1..15 map to ActiveSkill[0..14] and 16..25 to PassiveSkill[0..9]; for
	/// example, vSID 18 gives num 17, then PassiveSkill[2]. The write goes to
	/// Main.SaveData.GuildInfo.Base, not to this instance's arrays. A vSID of 0 or less gives a
	/// negative index and throws.
	/// </summary>
	public void UpdateSkillInfo(int vSID, RDBSkillInfo vSkill)
	{
		RDBSkillInfo[] skillInfoArray;
		int num = vSID - 1;
		if (num < 15)
		{
			skillInfoArray = Main.SaveData.GuildInfo.Base.ActiveSkill;
		}
		else
		{
			num -= 15;
			skillInfoArray = Main.SaveData.GuildInfo.Base.PassiveSkill;
		}
		skillInfoArray[num] = vSkill;
	}

	/// <summary>
	/// Uses the same 1-based mapping as UpdateSkillInfo, and likewise reads from
	/// Main.SaveData.GuildInfo.Base rather than from this instance.
	/// </summary>
	public RDBSkillInfo GetSkillInfo(int vSID)
	{
		RDBSkillInfo[] skillInfoArray;
		int num = vSID - 1;
		if (num < 15)
		{
			skillInfoArray = Main.SaveData.GuildInfo.Base.ActiveSkill;
		}
		else
		{
			num -= 15;
			skillInfoArray = Main.SaveData.GuildInfo.Base.PassiveSkill;
		}
		return skillInfoArray[num];
	}

	/// <summary>
	/// Sums Contribution over slots with a non-zero ID, skipping empty member slots; for example,
	/// contributions 30 and 12 in two filled slots give 42.
	/// </summary>
	public int GetContribution()
	{
        int i = 0;
        for (int j = 0; j < this.Member.Length; j++)
		{
			if (this.Member[j].ID != 0)
			{
				i += this.Member[j].Contribution;
			}
		}
		return i;
	}

	/// <summary>
	/// Returns the first member whose ID matches, or 0 when there is none. Passing id 0 returns the
	/// contribution of the first empty slot.
	/// </summary>
	public int GetContribution(int id)
	{
        int i = 0;
        while (i < this.Member.Length)
        {
            if (this.Member[i].ID != id)
            {
                i++;
            }
            else
            {
                return this.Member[i].Contribution;
            }
        }
        return 0;
	}
}

public class RDBGuild_CreateInfo : IByteArraySerialize
{
	/// <summary>
	/// Uses the same 10 and 60 char widths as RDBGuild's Name and Introduction.
	/// </summary>
	private char[] _Name;

	private char[] _Introduction;

	public RDBGuild_CreateInfo()
	{
	}

	public string Name
	{
		get
		{
			return (new string(this._Name)).Replace("\0", string.Empty);
		}
		set
		{
			this._Name = new char[10];
			value.CopyTo(0, this._Name, 0, value.Length);
		}
	}

	public string Introduction
	{
		get
		{
			return (new string(this._Introduction)).Replace("\0", string.Empty);
		}
		set
		{
			this._Introduction = new char[60];
			value.CopyTo(0, this._Introduction, 0, value.Length);
		}
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteCharS(this._Name);
		iData.WriteCharS(this._Introduction);
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		this._Name = iData.ReadCharS(10);
		this._Introduction = iData.ReadCharS(60);
	}
}

public class RDBKKGift : IByteArraySerialize
{
	public int ManID;

	public bool IsGet;

	public RDBKKGift()
	{
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteInt(this.ManID);
		iData.WriteBool(this.IsGet);
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		this.ManID = iData.ReadInt();
		this.IsGet = iData.ReadBool();
	}
}

public class RDBKKGiftBox : IByteArraySerialize
{
	public int[] Gifty;

	public ushort GiftCount;

    public RDBKKGiftBox()
	{
        this.GiftCount = 0;
        // Thirty slots, where zero marks an empty slot; GiftCount tracks how many have been
        // filled.
        this.Gifty = new int[30];
        for (int i = 0; i < (int)this.Gifty.Length; i++)
		{
			this.Gifty[i] = 0;
		}
	}

	/// <summary>
	/// Returns true when ManID is not among the first GiftCount slots, meaning it is not yet
	/// recorded. This matches AddGift's placement only while slots fill from the front. A GiftCount
	/// above 30 indexes past the array.
	/// </summary>
	public bool ChkID(int ManID)
	{
		bool flag;
		int num = 0;
		while (true)
		{
			if (num >= this.GiftCount)
			{
				flag = true;
				break;
            }
			else if (this.Gifty[num] != ManID)
			{
				num++;
			}
			else
			{
				flag = false;
				break;
			}
		}
		return flag;
	}

	/// <summary>
	/// Returns ManID on success, and 0 for a ManID of 0 or a full box, which also logs a warning.
	/// For example, with Gifty {12, 0, ...} and GiftCount 1, AddGift(7) fills index 1, sets
	/// GiftCount to 2 and returns 7. No duplicate check is made here.
	/// </summary>
	public int AddGift(int ManID)
	{
		int num;
		if (ManID != 0)
		{
			int num1 = (int)Array.FindIndex<int>(this.Gifty, (int id) => id == 0);
			if (num1 == -1)
			{
                UnityEngine.Debug.LogWarning(string.Format(@"[RDBKKGiftBox] AddGift:{0} can't find empty index", ManID));
				num = 0;
			}
			else
			{
				this.Gifty[num1] = ManID;
				this.GiftCount = (ushort)(this.GiftCount + 1);
				num = ManID;
			}
		}
		else
		{
			num = 0;
		}
		return num;
	}

	public void DelAll()
	{
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		// GiftCount is written before all 30 ints and is read back first in Deserialize.
		iData.WriteUShort(this.GiftCount);
		for (int i = 0; i < (int)this.Gifty.Length; i++)
		{
			iData.WriteInt(this.Gifty[i]);
		}
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		this.GiftCount = iData.ReadUShort();
		for (int i = 0; i < (int)this.Gifty.Length; i++)
		{
			this.Gifty[i] = iData.ReadInt();
		}
	}
}
