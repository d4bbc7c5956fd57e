/// <summary>
/// Accumulates one NPC's stat bonuses from skills. AddSkill routes kinds 1 and 2 to setSkill, which
/// reads the effect table, and kind 3 to SetGeneralSkill, which reads the general-skill table. Both
/// add flat or percentage amounts computed against the base stats that GetDataInfo returns for
/// NPCID, so NPCID must be set first. Reductions go to _SubAct and _SubMoveSpeed, and the public
/// properties subtract them with a floor of 0.
/// </summary>
public struct BuffNPCData {

	public byte NPCID;

	public byte ArmyType;

	public ushort HP;

	private ushort _SubAct;

	private ushort _ActOfTroop;

	private ushort _ActOfBuild;

	public byte NumOfAct;

	public byte MaxActDis;

	private byte _MoveSpeed;

	private byte _SubMoveSpeed;

	public ushort ActOfTroop {
		get {
			// Floored rather than wrapped: _ActOfTroop 50 with _SubAct 80 yields 0, not a huge
			// ushort.
			if (_ActOfTroop > _SubAct) {
				return (ushort)(_ActOfTroop - _SubAct);
			}
			return 0;
		}
	}

	public ushort ActOfBuild {
		get {
			// The same _SubAct reduces both troop and build action values.
			if (_ActOfBuild > _SubAct) {
				return (ushort)(_ActOfBuild - _SubAct);
			}
			return 0;
		}
	}

	public ushort MoveSpeed {
		get {
			if (_MoveSpeed > _SubMoveSpeed) {
				return (ushort)(_MoveSpeed - _SubMoveSpeed);
			}
			return 0;
		}
	}

	public void Init() {
		NPCID = 0;
		ArmyType = 0;
		HP = 0;
		_SubAct = 0;
		_ActOfTroop = 0;
		_ActOfBuild = 0;
		NumOfAct = 0;
		MaxActDis = 0;
		_MoveSpeed = 0;
		_SubMoveSpeed = 0;
	}

	public void Clear() {
		NPCID = 0;
		ArmyType = 0;
		HP = 0;
		_SubAct = 0;
		_ActOfTroop = 0;
		_ActOfBuild = 0;
		NumOfAct = 0;
		MaxActDis = 0;
		_MoveSpeed = 0;
		_SubMoveSpeed = 0;
	}

	public void AddSkill(byte SkillKind, ushort SkillID) {
		// SkillID is unsigned, so this only rejects 0.
		if (SkillID <= 0) {
			return;
		}

		// Kinds 1 and 2 take the same path; any kind other than 1 to 3 is ignored.
		if (SkillKind == 1) {
			setSkill(SkillID);
		}
		else if (SkillKind == 2) {
			setSkill(SkillID);
		}
		else if (SkillKind == 3) { // General Skill..
			SetGeneralSkill(SkillID);
		}
	}

	private void setSkill(ushort SkillID) {
		// Base stats come from the table entry for NPCID, not from this struct. The skill applies
		// only when its Set2 target matches the NPC's ArmyType: 9 needs ArmyType 8, 10 needs
		// anything but 8 and 9, and 23 to 27 need ArmyType 1 to 5. A mismatch changes nothing.
		var iDataInfo = Main.TableManager.GetDataInfo(NPCID);
		var iSkill = Main.TableManager.GetEffectData(SkillID);
		// skill_type == 9 士兵類
		// skill_type == 10 陷阱/建築type
		// skill_type == 23//陸軍
		// skill_type == 24//弓兵
		// skill_type == 25//騎兵
		// skill_type == 26//車兵
		// skill_type == 27//弓車 
		if (iSkill.Set2 == 9 && iDataInfo.ArmyType == 8 ||
			iSkill.Set2 == 10 && iDataInfo.ArmyType != 8 && iDataInfo.ArmyType != 9 ||
			iSkill.Set2 == 23 && iDataInfo.ArmyType == 1 || 
			iSkill.Set2 == 24 && iDataInfo.ArmyType == 2 ||
			iSkill.Set2 == 25 && iDataInfo.ArmyType == 3 ||
			iSkill.Set2 == 26 && iDataInfo.ArmyType == 4 ||
			iSkill.Set2 == 27 && iDataInfo.ArmyType == 5) {
			// -------------------------------------- 設定DataInfo的數值給工具使用 ---------------------------------------
			var iType = iSkill.Set3; // 此效果將改變增益的屬性

			// 消耗行動力0~1(加法 %0~100%)
			if (iType == 1) {
				// Set4 is a ratio over 10000 and the division truncates: base ActOfTroop 40 with
				// Set4 2500 adds 40*2500/10000=10 to the reduction.
				_SubAct = (ushort)(_SubAct + (iDataInfo.ActOfTroop * iSkill.Set4 / 10000));
			}
			// 消耗行動力絕對值(加法 絕對值)
			else if (iType == 2) {
				_SubAct = (ushort)(_SubAct + iSkill.Set4);
			}
			// HP0~1(加法 %0~100%)
			else if (iType == 11) {
				HP = (ushort)(HP + (iDataInfo.BaseHP * iSkill.Set4 / 10000));
			}
			// HP絕對值(加法 絕對值)
			else if (iType == 12) {
				HP = (ushort)(HP + iSkill.Set4);
			}
			// 行動力絕對值(加法 絕對值)
			else if (iType == 14) {
				// Type 14 raises both troop and build action by the same flat amount.
				_ActOfTroop = (ushort)(_ActOfTroop + iSkill.Set4);
				_ActOfBuild = (ushort)(_ActOfBuild + iSkill.Set4);
			}
			// 每回合行動力加法(0~1)
			else if (iType == 15) {
				_ActOfTroop = (ushort)(_ActOfTroop + (iDataInfo.ActOfTroop * iSkill.Set4 / 10000));
			}
			// 每回合行動力加法（絕對值）
			else if (iType == 16) {
				_ActOfTroop = (ushort)(_ActOfTroop + iSkill.Set4);
			}
			// 每回合行動力加法(0~1)
			else if (iType == 17) {
				_ActOfBuild = (ushort)(_ActOfBuild + (iDataInfo.ActOfBuild * iSkill.Set4 / 10000));
			}
			// 每回合行動力加法（絕對值）
			else if (iType == 18) {
				_ActOfBuild = (ushort)(_ActOfBuild + iSkill.Set4);
			}
			// 移動速度比例(0~1)
			else if (iType == 19) {
				// The byte cast keeps only the low 8 bits in the default unchecked context, so a
				// total past 255 wraps around.
				_MoveSpeed = (byte)(_MoveSpeed + (iDataInfo.MoveSpeed * iSkill.Set4 / 10000));
			}
			// 移動速度絕對值
			else if (iType == 20) {
				_MoveSpeed = (byte)(_MoveSpeed + iSkill.Set4);
			}
			// 減緩移動緩慢(0~1)
			else if (iType == 22) {
				// Slowdowns accumulate in _SubMoveSpeed and take effect only through MoveSpeed.
				_SubMoveSpeed = (byte)(_SubMoveSpeed + (iDataInfo.MoveSpeed * iSkill.Set4 / 10000));
			}
			// 減緩移動緩慢(絕對值)
			else if (iType == 23) {
				_SubMoveSpeed = (byte)(_SubMoveSpeed + iSkill.Set4);
			}
			// 視野攻擊半徑
			else if (iType == 27) {
				MaxActDis = (byte)(MaxActDis + iSkill.Set4);
			}
		}
	}

	// 將指揮官天賦作用在TOOL上
	private void SetGeneralSkill(ushort SkillID) {
		// Parameter_2 1 treats Parameter_1 as a percent of the base value (BaseHP 200 with
		// Parameter_1 15 adds 30), Parameter_2 2 adds Parameter_1 flat, and any other value adds
		// nothing.
		var iDataInfo = Main.TableManager.GetDataInfo(NPCID);
		var iSkill = Main.TableManager.GetGeneralSkillData(SkillID);

		switch (iSkill.BuffKind) {
			case 1: //每場戰鬥提升士兵初始武力x%、提升x點
				if (iSkill.Parameter_2 == 1) {		// 取得精確數量有小數
					HP = (ushort)(HP + (iDataInfo.BaseHP * iSkill.Parameter_1 / 100));
				} else if (iSkill.Parameter_2 == 2) {	// 取得整數
					HP = (ushort)(HP + iSkill.Parameter_1);
				}
				break;
			case 2: //每場戰鬥提升部隊和進攻建築的行動力x%、提升x點
				if (iSkill.Parameter_2 == 1) {		// 取得精確數量有小數
					_ActOfTroop = (ushort)(_ActOfTroop + (iDataInfo.ActOfTroop * iSkill.Parameter_1 / 100));
					_ActOfBuild = (ushort)(_ActOfBuild + (iDataInfo.ActOfBuild * iSkill.Parameter_1 / 100));
				} else if (iSkill.Parameter_2 == 2) {	// 取得整數
					_ActOfTroop = (ushort)(_ActOfTroop + iSkill.Parameter_1);
					_ActOfBuild = (ushort)(_ActOfBuild + iSkill.Parameter_1);
				}
				break;
			case 3: //每場戰鬥提升部隊行動力x%、提升x點
				if (iSkill.Parameter_2 == 1) {		// 取得精確數量有小數
					_ActOfTroop = (ushort)(_ActOfTroop + (iDataInfo.ActOfTroop * iSkill.Parameter_1 / 100));
				} else if (iSkill.Parameter_2 == 2) {	// 取得整數
					_ActOfTroop = (ushort)(_ActOfTroop + iSkill.Parameter_1);
				}
				break;
			case 4: //每場戰鬥提升進攻建築的行動力x%、提升x點
				if (iSkill.Parameter_2 == 1) {		// 取得精確數量有小數
					_ActOfBuild = (ushort)(_ActOfBuild + (iDataInfo.ActOfBuild * iSkill.Parameter_1 / 100));
				} else if (iSkill.Parameter_2 == 2) {	// 取得整數
					_ActOfBuild = (ushort)(_ActOfBuild + iSkill.Parameter_1);
				}
				break;
			// BuffKind 5 to 7 change nothing in this method.
			case 5: //每場戰鬥提升士兵移動速度x%
				break;
			case 6: //每場戰鬥減緩士兵行動力x%
				break;
			case 7: //每場戰鬥减緩士兵移動過慢x%
				break;
		}
	}
}
