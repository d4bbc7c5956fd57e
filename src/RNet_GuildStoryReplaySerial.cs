/*
 * Holds one guild-war replay record: the player and war key, the per-stage point gains and battle
 * statistics, a nested replay serial, a creation time and a daily war ID. Serialize and
 * Deserialize walk the fields in the same fixed order, with the nested record inlined between
 * IsLastHit and the timestamp. Clear zeroes everything so one instance can be reused between
 * records.
 */
using LanmeLor.Memory;

/// <summary>
/// 公會戰-複刷-依據RDBStoryRecord為主要記錄方式
/// </summary>
public struct RNet_GuildStoryReplaySerial : IByteArraySerialize
{
	public int SerialNo;
	//Key
	public int WarID;
	public int PlayerID;
	public string GameName;
	public byte MissionID;
	//宣告變數
	public int aAddStoryPoint;							//關卡積分-地下勢力
	public int aAddSoulPoint;							//關卡積分-靈魂總額
	public int aAddContribution;						//關卡積分-貢獻值
	public int TotalDamage;
	public int BattleUsingTime;
	public int KillTroop;
	public int KillBuilding;
	public byte IsLastHit;
	//Replay回放資料
	public rGuildBattleDataSerial ReplaySerial;
	//伺服器的時間
	private double _CreateTime;
	/// <summary>
	/// The time is held as a Delphi-style double, which is what goes on the wire. The property
	/// converts it on every get and set, so each read produces a new DateTime.
	/// </summary>
	public System.DateTime CreateTime
	{
		get { return _CreateTime.DelphiToCSharpTime(); }
		set { _CreateTime = value.CSharpToDelphiTime(); }
	}
	public int TodayWarID;					//主要給明日業火殘餘戰場獎勵防止在同一天CD時間發生重複 = warid + todaywarid

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteInt(SerialNo);
		iData.WriteInt(WarID);
		iData.WriteInt(PlayerID);
		iData.WriteStringByByte(GameName);
		iData.WriteByte(MissionID);
		iData.WriteInt(aAddStoryPoint);
		iData.WriteInt(aAddSoulPoint);
		iData.WriteInt(aAddContribution);
		iData.WriteInt(TotalDamage);
		iData.WriteInt(BattleUsingTime);
		iData.WriteInt(KillTroop);
		iData.WriteInt(KillBuilding);
		iData.WriteByte(IsLastHit);
		// The nested record writes its own bytes at this point, so its layout becomes part of this
		// record's layout. Deserialize must call it at the same position.
		ReplaySerial.Serialize(iData);
		// The raw double is written rather than the DateTime, so serializing does no time
		// conversion and round-trips the stored value exactly.
		iData.WriteDouble(_CreateTime);
		iData.WriteInt(TodayWarID);
	}

	public void Deserialize(ByteArrayBuffer iData)
	{
		SerialNo = iData.ReadInt();
		WarID = iData.ReadInt();
		PlayerID = iData.ReadInt();
		GameName = iData.ReadStringByByte();
		MissionID = iData.ReadByte();
		aAddStoryPoint = iData.ReadInt();
		aAddSoulPoint = iData.ReadInt();
		aAddContribution = iData.ReadInt();
		TotalDamage = iData.ReadInt();
		BattleUsingTime = iData.ReadInt();
		KillTroop = iData.ReadInt();
		KillBuilding = iData.ReadInt();
		IsLastHit = iData.ReadByte();
		ReplaySerial.Deserialize(iData);
		_CreateTime = iData.ReadDouble();
		TodayWarID = iData.ReadInt();
	}

	public void Clear()
	{
		SerialNo = 0;
		WarID = 0;
		PlayerID = 0;
		// The name is reset to an empty string rather than null, so a later Serialize gets a real
		// string.
		GameName = string.Empty;
		MissionID = 0;
		aAddStoryPoint = 0;
		aAddSoulPoint = 0;
		aAddContribution = 0;
		TotalDamage = 0;
		BattleUsingTime = 0;
		KillTroop = 0;
		KillBuilding = 0;
		IsLastHit = 0;
		// Only these two fields of the nested replay serial are reset. Anything else it holds
		// keeps its value.
		ReplaySerial.CurDate = 0;
		ReplaySerial.Serial = 0;
		_CreateTime = 0;
		TodayWarID = 0;
	}
}
