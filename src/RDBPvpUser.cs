/*
 * Holds one user's PvP summary and writes or reads its fields through ByteArrayBuffer in one fixed
 * order, keeping the name as a fixed-length char array.
 */
using System;
using System.Collections.Generic;
using LanmeLor.Memory;

public class RDBPvpUser : IByteArraySerialize
{
	public Int32 			UserID;
	public RDBTroopS_Lv		TroopSLv;
	private char[] 			_GameName;
	public UInt16 			Lv;
	public Int32			PointS;
	public Byte				DragonLv;
	public Byte				CastleLv;
	public Int32 			Food;
	public Int32			Stone;
	
	public RDBPvpUser()
	{
		TroopSLv = new RDBTroopS_Lv();
	}
	
	public String GameName
	{
		get 
		{
			// Strips every '\0', so the padding after a short name disappears.
			return new String(_GameName).Replace("\0", String.Empty);
		}
		set
		{
		    // Always allocates EngineGlobal.MAXGAMENAME chars; a longer value makes CopyTo throw.
		    _GameName = new char[EngineGlobal.MAXGAMENAME];
			value.CopyTo(0,_GameName,0,value.Length);
		}
	}

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteInt(UserID);
		// The order here must match Deserialize field for field.
		TroopSLv.Serialize(iData);
		iData.WriteCharS(_GameName);
		iData.WriteUShort(Lv);
		iData.WriteInt(PointS);
		iData.WriteByte(DragonLv);
		iData.WriteByte(CastleLv);
		iData.WriteInt(Food);
		iData.WriteInt(Stone);
	}
	
	public void Deserialize(ByteArrayBuffer iData)
	{
		UserID = iData.ReadInt();
		TroopSLv.Deserialize(iData);
		_GameName = iData.ReadCharS(EngineGlobal.MAXGAMENAME);
		Lv = iData.ReadUShort();
		PointS = iData.ReadInt();
		DragonLv = iData.ReadByte();
		CastleLv = iData.ReadByte();
		Food = iData.ReadInt();
		Stone = iData.ReadInt();
	}
}
