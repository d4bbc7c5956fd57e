/*
 * An event schedule with 14 slots each for start time, end time, discount and country. The getters
 * allocate a 14-length array when the backing one is null or empty, so serialization works without
 * Init. On the wire come the ID byte, the Name, 14 start doubles, 14 end doubles, 14 discounts, a
 * bool and 14 country ushorts. Loop counts follow the current array lengths, so assigning another
 * length changes the wire size.
 */
using System;
using LanmeLor.Memory;

public struct rDb_EventControl_Info : IByteArraySerialize {
	public byte ID;
	public string Name;


	private double[] __StartTime;
	/// <summary>
	/// 加封包使用
	/// </summary>
	private double[] _StartTime {
		get {
			if (__StartTime == null || __StartTime.Length == 0) {
				__StartTime = new double[14];
			}
			return __StartTime;
		}

		set {
			__StartTime = value;
		}
	}

	private double[] __EndTime;
	/// <summary>
	/// 加封包使用
	/// </summary>
	private double[] _EndTime {
		get {
			if (__EndTime == null || __EndTime.Length == 0) {
				__EndTime = new double[14];
			}
			return __EndTime;
		}

		set {
			__EndTime = value;
		}
	}

	private double[] _Discount;
	public double[] Discount {
		get {
			if(_Discount == null || _Discount.Length == 0) {
				_Discount = new double[14];
			}
			return _Discount;
		}

		set {
			_Discount = value;
		}
	}

	public bool IsChecked;

	private ushort[] _CountryID;
	public ushort[] CountryID {
		get {
			if(_CountryID == null || _CountryID.Length == 0) {
				_CountryID = new ushort[14];
			}
			return _CountryID;
		}

		set {
			_CountryID = value;
		}
	}

	/// <summary>
	/// 開始時間
	/// </summary>
	public DateTime[] StartTime {
		get {
			// A new array is built on each read, so editing its elements does not change the
			// stored times; assign a whole array instead.
			DateTime[] ret = new DateTime[14];
			for(int i = 0; i < _StartTime.Length; i++) {
				ret[i] = LanmeLor.Memory.EngineTools.DelphiToCSharpTime(_StartTime[i]);
			}
			return ret;
		}

		set {
			double[] ret = new double[14];
			// The loop follows the current stored length, normally 14, so value needs at least
			// that many elements.
			for(int i = 0; i < _StartTime.Length; i++) {
				ret[i] = LanmeLor.Memory.EngineTools.CSharpToDelphiTime(value[i]);
			}
			_StartTime = ret;
		}
	}

	/// <summary>
	/// 結束時間
	/// </summary>
	public DateTime[] EndTime {
		get {
			DateTime[] ret = new DateTime[14];
			for (int i = 0; i < _EndTime.Length; i++) {
				ret[i] = LanmeLor.Memory.EngineTools.DelphiToCSharpTime(_EndTime[i]);
			}
			return ret;
		}

		set {
			double[] ret = new double[14];
			for (int i = 0; i < _EndTime.Length; i++) {
				ret[i] = LanmeLor.Memory.EngineTools.CSharpToDelphiTime(value[i]);
			}
			_EndTime = ret;
		}
	}

	/// <summary>
	/// Only the time arrays are reset; Discount, CountryID and the other fields keep their values.
	/// </summary>
	public void Init() {

		_StartTime = new double[14];
		_EndTime = new double[14];
	}

	public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData) {
		iData.WriteByte(ID);
		iData.WriteStringByByte(Name);

		for (int i = 0; i < _StartTime.Length; ++i) {
			iData.WriteDouble(_StartTime[i]);
		}
		for (int i = 0; i < _EndTime.Length; ++i) {
			iData.WriteDouble(_EndTime[i]);
		}
		for (int i = 0; i < Discount.Length; ++i) {
			iData.WriteDouble(Discount[i]);
		}

		iData.WriteBool(IsChecked);
		for(int i = 0; i < CountryID.Length; ++i) {
			iData.WriteUShort(CountryID[i]);
		}
	}



	public void Deserialize(ByteArrayBuffer iData) {
		ID = iData.ReadByte();
		Name = iData.ReadStringByByte();

		// Fills the existing arrays in place, allocated to 14 by the getters if they were missing.
		for (int i = 0; i < _StartTime.Length; ++i) {
			_StartTime[i] = iData.ReadDouble();
		}
		for (int i = 0; i < _EndTime.Length; ++i) {
			_EndTime[i] = iData.ReadDouble();
		}
		for (int i = 0; i < Discount.Length; ++i) {
			Discount[i] = iData.ReadDouble();
		}

		IsChecked = iData.ReadBool();
		for (int i = 0; i < CountryID.Length; ++i) {
			CountryID[i] = iData.ReadUShort();
		}
	}
}
