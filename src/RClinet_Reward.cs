/*
 * Holds one reward result with before and after level, exp and money. AddExp and LvUPAddMoney sum
 * per-level table values from OldLV+1 to NewLV, and OtherAddMoney is what remains of the money
 * change after the level-up money. CopyTreasure copies treasure entries into new elements and
 * remaps each Kind from the item's Species.
 */
using UnityEngine;

public struct RClinet_Reward
{
	public ushort ItemID;
	public byte ItemNum;
	public int AddPoint;
	public int Food;
	public int Stone;
	public int NewMoney;
	public int OldMoney;
	public ushort OldLV;
	public int OldExp;
	public ushort NewLV;
	public int NewExp;
	public RNet_Reward_Treasure[] TreasureS;

	public byte kind;
	public RClient_CanGetRes res;
	public RNet_GeneralReward general;

	public void Clear() {
		ItemID = 0;
		ItemNum = 0;
		AddPoint = 0;
		Food = 0;
		Stone = 0;
		NewMoney = 0;
		OldMoney = 0;
		OldLV = 0;
		OldExp = 0;
		NewLV = 0;
		NewExp = 0;
		TreasureS = null;
		kind = 0;
		res = new RClient_CanGetRes(0, 0, 0, 0);
		general = new RNet_GeneralReward();
	}


	/// <summary>
	/// 增加經驗值
	/// </summary>
	public int AddExp {
		get {
			// A level that went down reports no exp gained.
			if (NewLV < OldLV) {
				return 0;
			}
			else if (NewLV == OldLV) {
				return NewExp - OldExp;
			}
			else {
				PlayerLvData iPlayerLvData;
				int Temp = 0;
				// OldLV 3 to NewLV 5 sums NeedExp of levels 4 and 5. With 100 and 150, OldExp 80
				// and NewExp 20, the result is 250+20-80=190.
				for (int i = OldLV; i < NewLV; i++) {
					iPlayerLvData = Main.TableManager.GetPlayerLvData(GlobalFunction.Int_To_Ushort(i + 1));
					Temp += iPlayerLvData.NeedExp;
				}
				return (Temp + NewExp - OldExp);
			}
		}
	}

	/// <summary>
	/// 升級時獲得金額
	/// </summary>
	public int LvUPAddMoney {
		get {
			if (NewLV <= OldLV) {
				return 0;
			}
			else {
				PlayerLvData iPlayerLvData;
				int Temp = 0;
				for (int i = OldLV; i < NewLV; i++) {
					iPlayerLvData = Main.TableManager.GetPlayerLvData(GlobalFunction.Int_To_Ushort(i + 1));
					Temp += iPlayerLvData.Money;
				}
				return Temp;
			}
		}
	}

	/// <summary>
	/// 其他增加金額
	/// </summary>
	public int OtherAddMoney {
		get {
			// Old money 500, new money 1200 and 300 from level-ups leave 400.
			var temp = NewMoney - OldMoney - LvUPAddMoney;
			if (NewMoney - temp < OldMoney)
				return 0;
			else
				return temp;
		}
	}

	/// <summary>
	/// 統合寶物內容
	/// </summary>
	public void CopyTreasure(RNet_Reward_Treasure[] iTreasureS) {
		if (iTreasureS == null) {
			return;
		}

		// Fresh elements receive the copied fields, so the Kind rewrite below leaves iTreasureS
		// untouched. A null input keeps the previous TreasureS.
		TreasureS = new RNet_Reward_Treasure[iTreasureS.Length];

		for (int i = 0; i < TreasureS.Length; i++) {
			TreasureS[i] = new RNet_Reward_Treasure();
			TreasureS[i].ChestKind = iTreasureS[i].ChestKind;
			TreasureS[i].Kind = iTreasureS[i].Kind;
            TreasureS[i].ID = iTreasureS[i].ID;
			TreasureS[i].Num = iTreasureS[i].Num;                           
		}

		// Species 1 maps to Kind 2, 2 to 3, 8 to 6, and 9, 12, 13, 14 and 17 to 1. Species 0, 10,
		// 15, 16 and any unlisted value keep the copied Kind.
		for(int i = 0; i < TreasureS.Length; i++) {
			var tempType = Main.TableManager.GetItemData(TreasureS[i].ID).Species;
			if(tempType == 0) { //沒資料
				continue;
			}

			switch(tempType) {
				case 1:
					TreasureS[i].Kind = 2; // 已轉職
					continue;		
				case 2:
					TreasureS[i].Kind = 3;
					continue;
				case 8:		
					TreasureS[i].Kind = 6; // 增加行軍數量
					continue;
				case 9:
					TreasureS[i].Kind = 1; // 英雄碎片
					continue;
				case 10:
					break; // 狀態
				case 12:
					TreasureS[i].Kind = 1; //英雄碎片
					continue;		
				case 13:
					TreasureS[i].Kind = 1; //龍的碎片
					continue;
				case 14:
					TreasureS[i].Kind = 1; //龍的碎片
					continue;
				case 15:
					break;// 戰術書
				case 16:
					break;// 龍的模型 5
				case 17:
					TreasureS[i].Kind = 1; // 武將突破材料
					continue;
			}
		}
	}
}
