/// <summary>
/// Holds one timed skill effect on a unit. SetData loads the effect from the table and either
/// starts it fresh or, if the same effect is already enabled, refreshes its damage total and end
/// frame. SubPoint then releases that total in per-call slices, while IsCanNotAttack, IsCanNotMove
/// and SkillDamage read the current state. Init and CLear set the same values, leaving
/// GeneralDeBuff at 100 so that a later total is not scaled down.
/// </summary>
public struct BeCastData {

	public ushort ID;

	public byte Kind;

	public ushort LightID_Unit;

	public ushort LightID_Hit;

	public byte Light_Layer;

	public bool IsEnable;

	public byte SkillRate;

	public ESkillType1 SkillType1;

	public ESkillType2 SkillType2;

	public ushort DataValue;

	public int SkillFrame;

	public int SkillEffectFrame;

	public ushort Range;

	public int SkillBeginFrame;

	public int SkillArrivalFrame;

	public int SkillEndFrame;

	public ushort TotalPoint;

	public ushort NowPoint;

	public ushort GeneralDeBuff;

	public bool SetLightPosition;

	public void Init() {
		ID = 0;
		Kind = 0;
		LightID_Unit = 0;
		LightID_Hit = 0;
		Light_Layer = 0;
		IsEnable = false;
		SkillRate = 0;
		SkillType1 = ESkillType1.None;
		SkillType2 = ESkillType2.None;
		DataValue = 0;
		SkillFrame = 0;
		SkillEffectFrame = 0;
		Range = 0;
		SkillBeginFrame = 0;
		SkillArrivalFrame = 0;
		SkillEndFrame = 0;
		TotalPoint = 0;
		NowPoint = 0;
		// GeneralDeBuff is a percentage multiplier in SetData, so it rests at 100 rather than 0; 0
		// would make every TotalPoint zero.
		GeneralDeBuff = 100;
		SetLightPosition = false;
	}

	public void CLear() {

		ID = 0;
		Kind = 0;
		LightID_Unit = 0;
		LightID_Hit = 0;
		Light_Layer = 0;
		IsEnable = false;
		SkillRate = 0;
		SkillType1 = ESkillType1.None;
		SkillType2 = ESkillType2.None;
		DataValue = 0;
		SkillFrame = 0;
		SkillEffectFrame = 0;
		Range = 0;
		SkillBeginFrame = 0;
		SkillArrivalFrame = 0;
		SkillEndFrame = 0;
		TotalPoint = 0;
		NowPoint = 0;
		GeneralDeBuff = 100;
		SetLightPosition = false;
	}

	public ushort SubPoint() {
		ushort ret = 0;
		// A positive product is required before dividing, so a SkillFrame of 0 yields no slice
		// instead of a divide-by-zero.
		if (SkillFrame * SkillEffectFrame > 0) {
			// Integer division runs first. TotalPoint 600, SkillFrame 60, SkillEffectFrame 10
			// gives 600/60=10, times 10 = 100 per call; TotalPoint 100 gives 1*10=10.
			ret = (ushort)(TotalPoint / SkillFrame * SkillEffectFrame);
		}

		// Clamps the last slice so NowPoint stops at TotalPoint: TotalPoint 100, NowPoint 95, ret
		// 10 becomes ret 5.
		if (TotalPoint < (NowPoint + ret)) {
			ret = (ushort)(TotalPoint - NowPoint);
		}

		NowPoint = (ushort)(NowPoint + ret);

		return ret;
	}

	public void SetData(ushort EffectID, ushort Value, bool IsGeneral) {
		var iEffectData = Main.TableManager.GetEffectData(EffectID);
		// Reset before the lookup, so a non-general caster, or an effect with no CoinEffect, uses
		// 100%.
		GeneralDeBuff = 100;

		if (IsGeneral) {
			if (iEffectData.CoinEffect > 0) {
				GeneralDeBuff = iEffectData.CoinEffect;
			}
		}

		if (iEffectData.ID > 0) {
			// Re-applying the enabled effect adds the fresh amount on top of what was already
			// dealt. With Value 2000, DataValue 5000, GeneralDeBuff 100 and NowPoint 300, the new
			// total is 1000+300=1300, leaving 1000 still to come, and the end frame restarts.
			if (iEffectData.ID == ID) {
				if (IsEnable == true) {
					switch (SkillType2) {
						case ESkillType2.TotalDamage_Atk_Rate: TotalPoint = (ushort)(((Value * DataValue) / 10000 * GeneralDeBuff / 100) + NowPoint); break;
						case ESkillType2.TotalDamage_MaxHP_Rate: TotalPoint = (ushort)(((Value * DataValue) / 10000 * GeneralDeBuff / 100) + NowPoint); break;
						case ESkillType2.TotalDamage_NowHP_Rate: TotalPoint = (ushort)(((Value * DataValue) / 10000 * GeneralDeBuff / 100) + NowPoint); break;
					}

					SkillEndFrame = GlobalFunction.FrameCount + SkillFrame;
					return;
				}
			}

			ID = iEffectData.ID;
			Kind = iEffectData.Kind;
			LightID_Unit = iEffectData.LightID_Unit;
			LightID_Hit = iEffectData.LightID_Hit;
			Light_Layer = iEffectData.Light_Layer;

			IsEnable = true;
			SetLightPosition = true;
			SkillRate = iEffectData.Set1;
			SkillType1 = (ESkillType1)iEffectData.Set2;
			SkillType2 = (ESkillType2)iEffectData.Set3;
			DataValue = iEffectData.Set4;
			SkillFrame = iEffectData.Set5 * 2;	// 框架2倍修改会使时间表效果的时间减少,所以这里乘2
			SkillArrivalFrame = GlobalFunction.FrameCount + 20;
			SkillEffectFrame = iEffectData.Set6;
			Range = iEffectData.Set7;
			SkillEndFrame = GlobalFunction.FrameCount + SkillFrame;
			NowPoint = 0;

			// DataValue acts as a ratio over 10000 and GeneralDeBuff as a percent: Value 2000,
			// DataValue 5000, GeneralDeBuff 80 gives 1000*80/100=800. Other SkillType2 values
			// leave TotalPoint unchanged here while NowPoint goes back to 0.
			switch (SkillType2) {
				case ESkillType2.TotalDamage_Atk_Rate: TotalPoint = (ushort)(((Value * DataValue) / 10000 * GeneralDeBuff / 100)); break;
				case ESkillType2.TotalDamage_MaxHP_Rate: TotalPoint = (ushort)(((Value * DataValue) / 10000 * GeneralDeBuff / 100)); break;
				case ESkillType2.TotalDamage_NowHP_Rate: TotalPoint = (ushort)(((Value * DataValue) / 10000 * GeneralDeBuff / 100)); break;
			}
		}
	}

	public bool IsCanNotAttack() {
		if (ID > 0 && IsEnable == true) {

			// IntoSheep blocks attacks whatever SkillType1 is.
			if (SkillType2 == ESkillType2.IntoSheep) {
				return true;
			}

			switch (SkillType1) {
				case ESkillType1.Freeze:
				case ESkillType1.Freeze_ALL:
				case ESkillType1.NoAtack:
					return true;
			}
		}

		return false;
	}

	public bool IsCanNotMove() {
		if (ID > 0 && IsEnable == true) {

			switch (SkillType1) {
				case ESkillType1.Freeze:
				case ESkillType1.Freeze_ALL:
					return true;

			}
		}

		return false;
	}

	/// <summary>
	/// Uses no state of this struct. Only table entries with a nonzero ID, Kind other than 1 and
	/// Type 3 can pass, and then only when the battle roll falls below Set1.
	/// </summary>
	public bool IsCast(ushort EffectID) {
		var iEffectData = Main.TableManager.GetEffectData(EffectID);

		if (iEffectData.ID > 0) {
			if (iEffectData.Kind != 1) {
				if (iEffectData.Type == 3) {
					if (GlobalFunction.BattleRandom(0, 100) < iEffectData.Set1) {
						return true;
					}
				}
			}
		}

		return false;
	}

	public ushort SkillDamage(ushort NowDamege, ushort Damege, byte TroopKind, bool IsGeneral) {
		ushort ret = NowDamege;

		// Only Kind 3 effects add damage; otherwise NowDamege is passed back unchanged.
		if (IsEnable == true && ID > 0 && Kind == 3) {
			ret = (ushort)(NowDamege + GlobalFunction.GetSkillDamage(ID, Damege, TroopKind, 0, IsGeneral));
		}

		return ret;
	}

	public void SetSkillTime() {
		SkillEndFrame = GlobalFunction.FrameCount + SkillFrame;
	}
}
