/*
 * An announcement record whose fields are written and read in one fixed order, so Serialize and
 * Deserialize must change together. Start and end travel as Delphi-format doubles and are exposed
 * as DateTime through the EngineTools conversions. Nextshowtime is never serialized.
 */
using LanmeLor.Memory;
using System;

public struct rDB_Announcement_Info : IByteArraySerialize {
	public float Nextshowtime;
	public ushort ID;
	public byte OS;
	public string Title;
	public double _StartTime;
	public double _EndTime;
	public string Text;
	public ushort Minute;
	public ushort CountryID;
	#region 不傳輸的內容

	public DateTime StartTime {
		get { return LanmeLor.Memory.EngineTools.DelphiToCSharpTime(_StartTime); }
		set { _StartTime = LanmeLor.Memory.EngineTools.CSharpToDelphiTime(value); }
	}

	public DateTime EndTime {
		get { return LanmeLor.Memory.EngineTools.DelphiToCSharpTime(_EndTime); }
		set { _EndTime = LanmeLor.Memory.EngineTools.CSharpToDelphiTime(value); }
	}
	#endregion

	/// <summary>
	/// 加入序列化
	/// </summary>
	/// <param name="iData"></param>
	public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData) {
		iData.WriteUShort(ID);
		iData.WriteByte(OS);
		iData.WriteStringByUShort(Title);
		iData.WriteDouble(_StartTime);
		iData.WriteDouble(_EndTime);
		iData.WriteStringByUShort(Text);
		iData.WriteUShort(Minute);
		iData.WriteUShort(CountryID);
	}


	/// <summary>
	/// 封包解序列話
	/// </summary>
	/// <param name="iData"></param>
	public void Deserialize(ByteArrayBuffer iData) {
		// Reads must mirror Serialize in order and width, or every later field shifts.
		ID = iData.ReadUShort();
		OS = iData.ReadByte();
		Title = iData.ReadStringByUShort();
		_StartTime = iData.ReadDouble();
		_EndTime = iData.ReadDouble();
		Text = iData.ReadStringByUShort();
		Minute = iData.ReadUShort();
		CountryID = iData.ReadUShort();
	}
}
