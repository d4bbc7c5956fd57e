/*
 * Holds a player's mailbox: two fixed-length battle histories, a message set, an alliance roster,
 * the alliance itself and four index bytes. The Add methods push a clone into slot 0 and shift
 * older entries back, so the newest entry sits at index 0 and the previous last entry is dropped.
 * Serialize and Deserialize must keep the same field order. Each array is written with a ushort
 * count in front, and Deserialize reads any surplus entries into throwaway objects so the buffer
 * stays aligned. Clone builds a separate copy of every part.
 */
using LanmeLor.Memory;
using System;
public class RDBMail : IByteArraySerialize
{
	/// <summary>
	/// Slot count for BattleRecord and RevengeRecord; the alliance roster uses its own literal 20.
	/// </summary>
	const int DataSize = 20;
	// 戰鬥紀錄
	public RDBBattleRecord[] BattleRecord;

	// 復仇紀錄
	public RDBBattleRecord[] RevengeRecord;

	// 訊息
	public RDBMessageS MessageS;
	
	// 公會成員訊息
	public RDBAllianceMember[] AllianceMember;

	public RDBAlliance			Alliance;

	/// <summary>
	/// The four Last*Index bytes are only reset, copied and serialized in this class; no method
	/// here reads them.
	/// </summary>
	public Byte LastBattleIndex;

	public Byte LastRevengeIndex;

	public Byte LastMessageIndex;

	public Byte LastAllianceIndex;
	#region Constructor
	public RDBMail()
	{
		BattleRecord		= new RDBBattleRecord[DataSize];
		for (int i = 0 ; i < BattleRecord.Length ; i ++ )
			BattleRecord[i] = new RDBBattleRecord();
		
		RevengeRecord		= new RDBBattleRecord[DataSize];
		for (int i = 0 ; i < RevengeRecord.Length ; i ++ )
			RevengeRecord[i] = new RDBBattleRecord();
		
		MessageS			= new RDBMessageS();
		
		AllianceMember		= new RDBAllianceMember[20];
		for (int i = 0 ; i < AllianceMember.Length ; i ++ )
			AllianceMember[i] = new RDBAllianceMember();
		
		Alliance			= new RDBAlliance();
		
		LastBattleIndex		= 0;
		LastRevengeIndex	= 0;
		LastMessageIndex	= 0;
		LastAllianceIndex	= 0;
	}
	/// <summary>
	/// Rebuilds every array and the message set with fresh empty entries and zeroes the indexes,
	/// but unlike the constructor it keeps the current Alliance object.
	/// </summary>
	public void Init()
	{
		BattleRecord		= new RDBBattleRecord[DataSize];
		for (int i = 0 ; i < BattleRecord.Length ; i ++ )
			BattleRecord[i] = new RDBBattleRecord();
		
		RevengeRecord		= new RDBBattleRecord[DataSize];
		for (int i = 0 ; i < RevengeRecord.Length ; i ++ )
			RevengeRecord[i] = new RDBBattleRecord();
		
		MessageS			= new RDBMessageS();
		
		AllianceMember		= new RDBAllianceMember[20];
		for (int i = 0 ; i < AllianceMember.Length ; i ++ )
			AllianceMember[i] = new RDBAllianceMember();
		
		LastBattleIndex		= 0;
		LastRevengeIndex	= 0;
		LastMessageIndex	= 0;
		LastAllianceIndex	= 0;
	}
	#endregion
	#region CLone
	public RDBMail Clone()
	{
		RDBMail iMail = new RDBMail();
		for (int i = 0 ; i < BattleRecord.Length ; i ++ )
			iMail.BattleRecord[i] = BattleRecord[i].Clone();
		
		for (int i = 0 ; i < RevengeRecord.Length ; i ++ )
			iMail.RevengeRecord[i] = RevengeRecord[i].Clone();
		
		iMail.MessageS = MessageS.Clone();
		
		for (int i = 0 ; i < AllianceMember.Length ; i ++ )
			iMail.AllianceMember[i] = AllianceMember[i].Clone();
		
		iMail.LastBattleIndex	= LastBattleIndex;
		iMail.LastRevengeIndex	= LastRevengeIndex;
		iMail.LastMessageIndex	= LastMessageIndex;
		iMail.LastAllianceIndex	= LastAllianceIndex;
		
		// Alliance is copied by writing it to a scratch buffer and reading it back into the new
		// object's Alliance, so the copy goes through Alliance's own byte layout rather than a
		// Clone method.
		ByteArrayBuffer tepBuff = new ByteArrayBuffer();
		Alliance.Serialize(tepBuff);
		iMail.Alliance.Deserialize(tepBuff);
		
		return iMail;
	}
	#endregion
	#region MailText_Count
	/// <summary>
	/// Counts message slots whose Text is not the empty string; slot order and serial numbers play
	/// no part.
	/// </summary>
	public int MailText_Count()
	{
		int LastNum = 0 ;
		for(int i = 0;i<MessageS.MailText.Length;i++)
		{
			if ( MessageS.MailText[i].Text != String.Empty )
				LastNum ++;
		}
		return LastNum;
	}
	#endregion
	#region Add_BattleRecord
	public int AddBattleRecord(RDBBattleRecord iData)
	{
		try
		{
			// Walks from the end toward index 1 so each slot is overwritten only after its value
			// has moved back; with 20 slots, slot 19 takes a clone of slot 18 and the old slot 19
			// entry is dropped.
			for (int i = BattleRecord.Length - 1 ; i > 0 ; i --)
				BattleRecord[i] = BattleRecord[i - 1].Clone();
			
			BattleRecord[0] = iData.Clone();
			
			return 0;
		}
		catch
		{
			// Any exception while shifting or cloning, such as a null argument, yields -1, and
			// slots already shifted stay shifted.
			return -1;
		}
	}
	#endregion
	#region Add_RevengeRecord
	public int AddRevengeRecord(RDBBattleRecord iData)
	{
		try
		{
			for (int i = RevengeRecord.Length - 1 ; i > 0 ; i --)
				RevengeRecord[i] = RevengeRecord[i - 1].Clone();
			
			RevengeRecord[0] = iData.Clone();
			
			return 0;
		}
		catch
		{
			return -1;
		}
	}
	#endregion
	#region Add_AllianceMember
	/// <summary>
	/// Same push-to-front as AddBattleRecord, and on success it also raises Alliance.MemberCount by
	/// one.
	/// </summary>
	public int AddAllianceMember(RDBAllianceMember iData)
	{
		try
		{
			for (int i = AllianceMember.Length - 1 ; i > 0 ; i --)
				AllianceMember[i] = AllianceMember[i - 1].Clone();
			
			AllianceMember[0] = iData.Clone();
			Alliance.MemberCount ++ ;
			
			return 0;
		}
		catch
		{
			return -1;
		}
	}
	#endregion
	#region Del_AllianceMemberByID
	/// <summary>
	/// Once the matching ID is found at index i, every later slot is copied down by one and the
	/// last slot is cleared. Example with 20 slots and the match at 2: slots 2..18 receive clones
	/// of 3..19, slot 19 is cleared, MemberCount drops by one and true is returned. With no match
	/// nothing changes and false is returned.
	/// </summary>
	public bool DelAllianceMemberByID(int MemberID)
	{
		bool isFound = false;
		int arrayLength	= AllianceMember.Length;
		for (int i = 0 ; i < arrayLength ; i ++)
		{
			if (AllianceMember[i].MemberID == MemberID) isFound = true;

			// The bound keeps i + 1 inside the array; the last slot is handled by ClearData below.
			if (isFound && (i < AllianceMember.Length - 1))
				AllianceMember[i] = AllianceMember[i + 1].Clone();
				
		}
		if (isFound)
		{
			AllianceMember[arrayLength - 1].ClearData();
			Alliance.MemberCount -- ;
		}
		return isFound;
	}
	#endregion
	#region Updata_AllianceMember
	/// <summary>
	/// Updates only the first slot whose MemberID matches; with no match the roster is unchanged.
	/// </summary>
	public void UpdataAllianceMember(RDBAllianceMember iData)
	{
		for (int i = 0 ; i < AllianceMember.Length ; i ++ )
		{
			if (AllianceMember[i].MemberID == iData.MemberID)
			{
				AllianceMember[i].UpData(iData);
				break;
			}
		}
	}
	#endregion
	#region Delete_Message
	/// <summary>
	/// Does not stop at the first hit: every message with this serial number is replaced by a new
	/// empty RDBMessage.
	/// </summary>
	public void DeleteMessage(int iserialNo)
	{
		for (int i = 0 ; i < MessageS.MailText.Length ; i ++ )
		{
			if (MessageS.MailText[i].SerialNo == iserialNo)
				MessageS.MailText[i] = new RDBMessage();
		}
	}
	#endregion
	#region Serialize
	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteUShort((ushort)BattleRecord.Length);
		foreach (RDBBattleRecord tepData in BattleRecord)
			tepData.Serialize(iData);

		iData.WriteUShort((ushort)RevengeRecord.Length);
		foreach (RDBBattleRecord tepData in RevengeRecord)
			tepData.Serialize(iData);

		// A ushort written as 0 sits before the message block; Deserialize reads it into
		// DataLength so the following bytes line up.
		iData.WriteUShort(0);
		
		MessageS.Serialize(iData);

		iData.WriteUShort((ushort)AllianceMember.Length);
		foreach (RDBAllianceMember tepData in AllianceMember)
			tepData.Serialize(iData);
		
		Alliance.Serialize(iData);
		
		iData.WriteByte(LastBattleIndex);
		iData.WriteByte(LastRevengeIndex);
		iData.WriteByte(LastMessageIndex);
		iData.WriteByte(LastAllianceIndex);
		
	}
	public void Deserialize(ByteArrayBuffer iData)
	{
		int Length;
		Length				= iData.ReadUShort();
		int i = 0;
		// Entries past local capacity are still read into a discarded record, because each record
		// must be consumed before the next field can be reached. With a stored count of 25 and 20
		// slots, 20 are kept and 5 are read and dropped. If the count is smaller than the array,
		// the remaining slots keep what they held before.
		for ( i = 0 ; i < Length ; i ++ )
		{
			if (i < BattleRecord.Length)
				BattleRecord[i].Deserialize(iData);
			else
				new RDBBattleRecord().Deserialize(iData);
		}

		Length = iData.ReadUShort();
		for ( i = 0 ; i < Length ; i ++ )
		{
			if (i < RevengeRecord.Length)
				RevengeRecord[i].Deserialize(iData);
			else
				new RDBBattleRecord().Deserialize(iData);
		}

		int DataLength	= iData.ReadUShort();
		MessageS.Deserialize(iData);

		Length = iData.ReadUShort();
		for (int j = 0 ; j < Length; j ++)
		{
			if (j < AllianceMember.Length)
				AllianceMember[j].Deserialize(iData);
			else
				new RDBAllianceMember().Deserialize(iData);
		}

		Alliance.Deserialize(iData);
		
		LastBattleIndex		= iData.ReadByte();
		LastRevengeIndex	= iData.ReadByte();
		LastMessageIndex	= iData.ReadByte();
		LastAllianceIndex	= iData.ReadByte();
	}
	#endregion
}
