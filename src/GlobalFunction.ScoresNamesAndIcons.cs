/*
 * Static helpers that answer game questions from Main.SaveData and Main.TableManager: battle stats
 * scaled by level, level-up limits and costs, whether an item grant stays within storage caps,
 * name checks, and sprite names for UI widgets. Most lookups first fetch a DataInfo row and treat
 * ID 0 as a missing entry, so they return zero or false, or leave the output untouched. Level
 * scaling goes through GetStrengthFactor and GetScore, which both read the per-NPC level table,
 * and the battle-data builders combine them into a BattleData. The icon helpers map numeric kinds
 * to sprite names, which SetSprite and SetupSprite turn into an atlas through Main.TextureManager.
 * GameMasterFixResource and HaveRankDragon_By_Flags write save data directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static partial class GlobalFunction
{
	public static int GetChallengeCount_By_FlagsID(int EvntID)
	{
		if (Main.SaveData == null)
			return 0;
		
		if (Main.BeginerManager == null)
			return 0;
		
		// All gates must pass or the count is 0; past them the default is 3 unless a temporary
		// flag for EvntID says otherwise.
		if ((Main.SwitchInfo.GlorySwitch == 1) || (Main.SaveData.Lv < 15) || !Main.SaveData.FlagS.GetFlag_Infinity(529) || !Main.BeginerManager.IsFinishBeginer())
			return 0;

		int Chance = 3;
		for (int i = 0; i < Main.SaveData.FlagS.FlagS_Temporary.Length; i++)
		{
			if (Main.SaveData.FlagS.FlagS_Temporary[i].EvntID == EvntID)
			{
				// Only event 20001 has a special rule; any other matching ID keeps the default of
				// 3. For 20001, a status of 1 leaves 3 - 1 = 2 remaining.
				switch(Main.SaveData.FlagS.FlagS_Temporary[i].EvntID)
				{
					case 20001:                    
						Chance = 3 - Main.SaveData.FlagS.FlagS_Temporary[i].EvntStatus;
						return Chance;
				}
				
				return Chance;
			}
		}
		
		return Chance;
	}
	
	public static bool CheckHaveEvent(ushort ID, out ushort DiscountIdx)
	{
		DiscountIdx = 0;
		if (Main.Event_Info[ID].IsChecked)
		{
			for(int i = 0; i < Main.Event_Info[ID].StartTime.Length; i++)
			{
				// A CountryID of 255 is never skipped, so it applies to every market; any other
				// value must equal GetMarket().
				if((Main.Event_Info[ID].CountryID[i] != 255) && (Main.Event_Info[ID].CountryID[i] != GetMarket()))
					continue;
					
				// Both ends are inclusive. The first window that contains the server time wins,
				// and its index is handed back as DiscountIdx.
				if(ServerDateTime >= Main.Event_Info[ID].StartTime[i] && ServerDateTime <= Main.Event_Info[ID].EndTime[i])
				{
					DiscountIdx = Int_To_Ushort(i);
					return true;
				}
			}
		}	
		return false;
	}
	
	public static void HaveRankDragon_By_Flags()
	{
		// Zeroing first means a slot with no matching temporary flag ends at 0 rather than keeping
		// a stale count. If the same event ID appears twice, the later entry wins.
		Main.SaveData.TroopS.Quant[72] = 0;
		Main.SaveData.TroopS.Quant[73] = 0;
		Main.SaveData.TroopS.Quant[74] = 0;
		
		for (int i = 0; i < Main.SaveData.FlagS.FlagS_Temporary.Length; i++)
		{
			switch(Main.SaveData.FlagS.FlagS_Temporary[i].EvntID)
			{
				case 20004:
					Main.SaveData.TroopS.Quant[72] 	= Int_To_Byte(Main.SaveData.FlagS.FlagS_Temporary[i].EvntStatus);
					break;
				case 20005:
					Main.SaveData.TroopS.Quant[73] 	= Int_To_Byte(Main.SaveData.FlagS.FlagS_Temporary[i].EvntStatus);
					break;
				case 20006:
					Main.SaveData.TroopS.Quant[74]	= Int_To_Byte(Main.SaveData.FlagS.FlagS_Temporary[i].EvntStatus);
					break;
			}
		}
	}
	
	//怪物概念HP
	public static ushort GetMaxHPPlus(byte NPCID,byte LV)
	{
		ushort HP = 0;
		
		DataInfo NPC = Main.TableManager.GetDataInfo(NPCID);
	
		if(NPC.ID == 0)
			return HP;
		
		float Strength = GetStrengthFactor(NPCID,LV);
		
		// HP grows linearly with level: BaseHP + BaseHP * (LV - 1) * Strength. With BaseHP 1000,
		// LV 3 and a table factor of 2500 (0.25), this gives 1000 + 1000 * 2 * 0.25 = 1500.
		return (Int_To_Ushort(NPC.BaseHP+Float_To_Ushort((float)NPC.BaseHP * (float)(LV - 1) * Strength)));
	}

	public static void GetNPCBattleData(byte NPCID,byte LV,ref BattleData Data)
	{
		DataInfo NPC = Main.TableManager.GetDataInfo(NPCID);
	
		// An unknown NPC returns early and leaves Data exactly as the caller passed it.
		if( NPC.ID == 0 )
			return;
		
		// Level 0 is raised to 1 so the (LV - 1) terms below never go negative.
		if( LV <= 0 )
			LV = 1;
		
		float Strength = GetStrengthFactor(NPCID,LV);
		
		int Score = GetScore(NPCID,LV);
		
		Data.Lv = LV;
		Data.MaxActDis = NPC.MaxActDis;
		Data.MinActDis = NPC.MinActDis;
		Data.ActBuildDis = NPC.ActBuildDis;
		Data.MoveSpeed = NPC.MoveSpeed;
		Data.ActSpeed = NPC.ActSpeed;
		Data.JumpTime = NPC.JumpTime;
		Data.NumOfAct = NPC.NumOfAct;
		// HP and both attack values use the same growth formula as GetMaxHPPlus, each scaled from
		// its own base value.
		Data.MaxHP = Int_To_Ushort(NPC.BaseHP+Float_To_Ushort((float)NPC.BaseHP * (float)(LV - 1) * Strength));
		Data.NowHP = Data.MaxHP;
		Data.ActOfTroop = Int_To_Ushort(NPC.ActOfTroop+Float_To_Ushort((float)NPC.ActOfTroop * (float)(LV - 1) * Strength));
		Data.ActOfBuild = Int_To_Ushort(NPC.ActOfBuild+Float_To_Ushort((float)NPC.ActOfBuild * (float)(LV - 1) * Strength));
		// Score adds the per-level table score once for each level above 1, so with Evaluate 50, a
		// per-level score of 10 and LV 4 it becomes 50 + 3 * 10 = 80.
		Data.Score = NPC.Evaluate + (LV - 1) * Score;
	}
	
	/// <summary>
	/// Picks the level that FightDataManager holds for the attacking or defending side, then builds
	/// the data with the level-based overload.
	/// </summary>
	public static void GetNPCBattleData(byte NPCID,bool IsAttker,ref BattleData Data)
	{
		byte LV = 0;
		
		if (IsAttker)
			LV = Main.FightDataManager.GetAttackTroopLv(NPCID);
		else
			LV = Main.FightDataManager.GetDefenceTroopLv(NPCID);
		
		GetNPCBattleData( NPCID, LV, ref Data );	
	}	
	
	public static void GetBuildBattleData(byte BuildID,byte LV, ushort HpPlus, ref BattleData Data)
	{
		DataInfo Build = Main.TableManager.GetDataInfo(BuildID);
	
		if( Build.ID == 0 )
			return;
		
		if( LV <= 0 )
			LV = 1;
		
		float Strength = GetStrengthFactor(BuildID,LV);
		
		int Score = GetScore(BuildID,LV);
		
		Data.Lv = LV;
		Data.MaxActDis = Build.MaxActDis;
		Data.MinActDis = Build.MinActDis;
		Data.MoveSpeed = Build.MoveSpeed;
		Data.ActSpeed = Build.ActSpeed;
		Data.JumpTime = Build.JumpTime;
		Data.NumOfAct = Build.NumOfAct;
		Data.MaxHP = Int_To_Ushort(Build.BaseHP+Float_To_Ushort((float)Build.BaseHP * (float)(LV - 1) * Strength));
		// The extra HpPlus is added after the level scaling, so it is a flat bonus that is not
		// multiplied by Strength.
		Data.MaxHP = Int_To_Ushort(Data.MaxHP + HpPlus);
		Data.NowHP = Data.MaxHP;
		Data.ActOfTroop = Int_To_Ushort(Build.ActOfTroop+(ushort)((float)Build.ActOfTroop * (float)(LV - 1) * Strength));
		Data.ActOfBuild = Int_To_Ushort(Build.ActOfBuild+(ushort)((float)Build.ActOfBuild * (float)(LV - 1) * Strength));
		Data.Score = Build.Evaluate + (LV - 1) * Score;
	}
	
	public static int GetUnitBattleScore(byte ID , byte LV)
	{
		int Score = 0;
		DataInfo NPC = Main.TableManager.GetDataInfo(ID);
	
		if(NPC.ID == 0)
			return Score;
		
		int AddScore = GetScore(ID,LV);
		// Same score formula as the battle-data builders, without building the rest of the stats.
		Score = NPC.Evaluate + (LV - 1) * AddScore;
		
		return Score;
	}
	
	public static byte GetLVGap(byte NPCID,byte LV)
	{
		int GapValue = 0;
		DataInfo NPC = Main.TableManager.GetDataInfo(NPCID);
	
		if(NPC.ID == 0)
			return 0;
		
		if( LV <= 0 )
			LV = 1;
		
		GapValue = LV;
		
		// Kind 6 and army types 11 and 13 advance one gap step every three levels. LV 3 gives 3 /
		// 3 - 1 = 0, LV 4 gives 1, LV 9 gives 2 and LV 30 gives 9. Every other unit steps once per
		// level, as LV - 1.
		if ((NPC.Kind == 6) || (NPC.ArmyType == 11) || (NPC.ArmyType == 13))
		{
			if (LV % 3 == 0)
				GapValue = LV / 3 - 1;
			else
				GapValue = LV / 3;
		}
		else
		{
			GapValue = LV - 1;
		}
		
		// Results are limited to 0..9; a gap of 10 or more, such as LV 11 on the per-level path,
		// collapses to 0.
		if(GapValue >= 10)
			return 0;
		
		if(GapValue < 0)
			return 0;
		
		return Int_To_Byte(GapValue);
	}
	
	//強度值
	public static float GetStrengthFactor(byte NPCID,byte LV)
	{
		float Strength = 0;
		DataInfo NPC = Main.TableManager.GetDataInfo(NPCID);
	
		if(NPC.ID == 0)
			return Strength;
	
		// The table stores the factor in ten-thousandths, so a stored value of 10000 gives 1.0 and
		// 2500 gives 0.25.
		return Strength = (float)Main.TableManager.GetNpcLevelTableData(NPCID,LV).strengthFactor / 10000f;
	}
	
	public static int GetScore(byte NPCID,byte LV)
	{
		int Score = 0;
		DataInfo NPC = Main.TableManager.GetDataInfo(NPCID);
	
		if(NPC.ID == 0)
			return Score;
		
		int ArrValue = Main.TableManager.GetNpcLevelTableData(NPCID,LV).score;

		Score = ArrValue;
		return ArrValue;
	}
	
	public static bool CheckCanLVUp(byte ID,byte LV)
	{
		DataInfo NPC = Main.TableManager.GetDataInfo(ID);
		if(NPC.ID == 0)
			return false;
		
		// The level cap is 30 for kind 6 and army types 11 and 13, and 10 for every other unit.
		// Being at or above the cap blocks any further level-up.
		if ((NPC.Kind == 6) || (NPC.ArmyType == 11) || (NPC.ArmyType == 13))
		{
			if(LV >= 30)
				return false;
			return true;
		}
		else
		{
			if(LV >= 10)
				return false;	
			return true; 
		}
	}
	
	/// <summary>
	/// The level-up helpers below share one pattern: they return 0 when the unit is unknown or
	/// already capped, then read the row for NowLV + 1.
	/// </summary>
	public static byte GetLvUpDragonLV(byte NPCID,byte NowLV)
	{
		DataInfo NPC = Main.TableManager.GetDataInfo(NPCID);
	
		if(NPC.ID == 0)
			return 0;
		
		if(!CheckCanLVUp(NPCID, NowLV))
			return 0;
		
		byte NextLV = Int_To_Byte(NowLV + 1);
		
		// Army type 11 reads the shared LevelData row, type 13 keeps its current level, and any
		// other type reads its own level table.
		if(NPC.ArmyType == 11)
		{
			return Main.TableManager.GetLevelData(NextLV).clvup;
		}	
		else if(NPC.ArmyType == 13)
		{
			return NowLV;
		}
		else
		{
			return Main.TableManager.GetNpcLevelTableData(NPCID,NextLV).dragonLv;
		}
	}

	public static int GetLvUpStone(byte NPCID,byte NowLV)
	{
		DataInfo NPC = Main.TableManager.GetDataInfo(NPCID);
		
		if(NPC.ID == 0)
			return 0;
		
		if(!CheckCanLVUp(NPCID, NowLV))
			return 0;
		
		byte NextLV = Int_To_Byte(NowLV + 1);
		
		// Types 11 and 13 take their stone cost from different columns of the shared LevelData
		// row; other units use their own table's upgradeMatel.
		if(NPC.ArmyType == 11)
		{
			LevelData TargetLVData = Main.TableManager.GetLevelData(NextLV);
			return TargetLVData.clvupstone;
		}	
		else if(NPC.ArmyType == 13)
		{
			return Main.TableManager.GetLevelData(NextLV).dlvupstone;
		}
		else
		{
			return Main.TableManager.GetNpcLevelTableData(NPCID,NextLV).upgradeMatel;
		}
	}

	public static int GetLvUpMinute(byte NPCID,byte NowLV)
	{
		DataInfo NPC = Main.TableManager.GetDataInfo(NPCID);
	
		if(NPC.ID == 0)
			return 0;
		
		if(!CheckCanLVUp(NPCID, NowLV))
			return 0;
		
		byte NextLV = Int_To_Byte(NowLV + 1);
		
		if(NPC.ArmyType == 11)
		{
			LevelData TargetLVData = Main.TableManager.GetLevelData(NextLV);
			return TargetLVData.clvtime;
		}	
		else if(NPC.ArmyType == 13)
		{
			return Main.TableManager.GetLevelData(NextLV).dlvtime;
		}
		else
		{
			return Main.TableManager.GetNpcLevelTableData(NPCID,NextLV).upgradeTime;
		}	
	}
	
	public static int GetLvUpCrystal(byte NPCID,byte NowLV)
	{
		DataInfo NPC = Main.TableManager.GetDataInfo(NPCID);
		
		if(NPC.ID == 0)
			return 0;
		
		if(!CheckCanLVUp(NPCID, NowLV))
			return 0;
		
		byte NextLV = Int_To_Byte(NowLV + 1);
		
		// Only army type 13 has a crystal cost. All other units report 0 even when they can level
		// up.
		if(NPC.ArmyType == 13)
		{
			return Main.TableManager.GetLevelData(NextLV).dlvupcrystal;
		}
		else
		{
			return 0;
		}	
	}
	
	public static bool IsChinese(string strChinese)
   {
   		bool IsChinese = true;
		int charcode = 0;
		
		// Both bounds are parsed from hex strings: the lower one is inclusive and the upper one is
		// exclusive.
		int indexMax = System.Convert.ToInt32("9fff",16);
		int indexMin = System.Convert.ToInt32("4e00",16);
        for(int i=0;i<strChinese.Length;i++)
        {
            // Returns true at the first character inside the range, so a single matching character
            // anywhere is enough.
            charcode=System.Convert.ToInt32(System.Convert.ToChar(strChinese.Substring(i,1)));  
            if( charcode >= indexMin && charcode <indexMax)
            {
                IsChinese = true;
                break;
            }
            IsChinese = false;
        }

        return IsChinese;
   }

	public static bool IsNameInWhiteList(string strName)
	{
		int i;
		
        for(int j=0;j<strName.Length;j++)
        {  
          	int charCode=System.Convert.ToInt32(System.Convert.ToChar(strName.Substring(j,1)));
			
			// A space is allowed only inside the name. A leading or trailing space rejects it, and
			// interior spaces skip the range check.
			if(charCode == 32)  //空白
			{
				if((j == 0) || (j == strName.Length - 1))
					return false;
				
				continue;
			}	
			else
			{
				// Every other character must fall inside at least one inclusive hex range in
				// NameWhiteList. If the loop runs to the end without a break, no range matched and
				// the name fails.
				for(i = 0;i < NameWhiteList.Length;i++)
				{
					int ChackltyLow = System.Convert.ToInt32(NameWhiteList[i].StrStart,16);
            		int ChackltyHigh = System.Convert.ToInt32(NameWhiteList[i].StrEnd,16);
					
					if( charCode >= ChackltyLow && charCode <= ChackltyHigh)
						break;
				}
				
				if(i >= NameWhiteList.Length)
					return false;
			}
        }
		
		return true;		
	}
	
	/// <summary>
	/// 去除後面的空格
	/// </summary>
	/// <param name="inString"></param>
	/// <returns></returns>
	public static string Cutoutwhitespace(string inString)
	{
		// Scans backward for the last character that is not a space and cuts the string just after
		// it, so "ab  " becomes "ab".
		for(int i = inString.Length-1;i>=0;i--)
		{
			if(!inString[i].Equals(' '))
			{
				return inString.Substring(0,i+1);
			}
		}
		return inString;
	}
	
    public static string TirmTrailingSpace(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        // Null or empty input is returned as is. Otherwise every trailing character found in
        // SpaceChars is removed, not just ' '.
        return text.TrimEnd(SpaceChars);
    }

	//檢查使用者名稱是否在敏感字內 TableManager
    public static bool CheckDirtyName(string inputName)
    {
        // With no table loaded, every name counts as dirty, so names are rejected until
        // TableManager exists.
        if (Main.TableManager == null)
        {
            Debug.LogWarning("[Warning] Check DirtyName TableManager is null.");
            return true;
        }

        for (int i = 0; i < Main.TableManager.DirtyNameDataCount; ++i)
        {
            DirtyNameData data = Main.TableManager.DirtyNameData[i];
            // A shorter input cannot contain a longer entry, so this skips the substring search.
            // Any entry found anywhere in the name rejects it.
            if (inputName.Length < data.name.Length)
            {
                continue;
            }

            if (inputName.Contains(data.name))
            {
                return true;
            }
        }
        return false;
    }

	public static byte SetBitsBoolean(byte Value,byte Bits,bool Flag)
	{
		// Works in an int and casts back to byte. With Value 0b101 and Bits 1, setting gives
		// 0b111; with Bits 0, clearing gives 0b100. A Bits value of 8 through 31 touches a bit
		// above the byte, and the cast drops it.
		int Mask = Value;
		if(Flag)
		{
			Mask |= (1 << Bits);
		}
		else
		{
			Mask &= ~(1 << Bits);
		}
		
		Value = (byte)Mask;
		return Value;
	}
	
	public static bool GetBitsBoolean(byte Value,byte Bits)
	{
		// Shifts the wanted bit to position 0 and masks it, so Value 0b100 with Bits 2 reads true.
		int Mask = ((Value >> Bits) & 0x1);
		if(Mask == 1)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// 取得放到訊息內文中的內容
	/// </summary>
	/// <param name="troopId"></param>
	/// <returns></returns>
	public static string GetTroopMessageString(byte troopId)
	{
		// Troop messages sit at mail ID troopId + 2000, so troop 5 reads mail 2005.
		ushort messageId = Int_To_Ushort(troopId + 2000);
		return Main.TableManager.GetMailData(messageId).message;
	}
	
	#region 取得怪物,裝備圖片
	
    /// <summary>
    /// 取得龍圖片名稱
    /// </summary>
    public static string GetUnitPicName(byte ID)
	{
        // Zero-pads to three digits, so ID 7 gives "P007"; the achievement, sale and fallback item
        // names below follow the same pattern.
        return string.Format("P{0:000}", ID);
	}
	
	//佔領目標類型
	public static string Get_MainTarget_PicName(byte ArmyType)
	{
		// Types 1 to 7 map to PR001 to PR007 in order; 17, 18, 19 and 20 map to the listed
		// out-of-order names. Any other type gives an empty string.
		switch(ArmyType)
		{
				case 1 :
					return "PR001";
					
				case 2 :
					return "PR002";
					
				case 3 :
					return "PR003";
					
				case 4 :
					return "PR004";
					
				case 5 :
					return "PR005";
					
				case 6 :
					return "PR006";
					
				case 7 :
					return "PR007";
					
				case 17 :
					return "PR011";					
			
				case 18 :
					return "PR010";					
			
				case 19 :
					return "PR012";						
			
				case 20 :
					return "PR008";
				
				default :
						return string.Empty;
		}
	}
	
	/// <summary>
	/// 取得部隊類型圖片
    /// </summary>
    public static string GetUnit_Army_TYPE_PicName(byte Kind,byte ArmyType)
	{
		// Kind is checked before ArmyType, so kinds 9, 1 and 2 get a fixed icon whatever their
		// army type.
		switch(Kind)
		{
			case 9:  //指揮官
				return "PR009";
			
			case 2:
			case 1:  //龍
				return "PR008";
		}
		
		switch(ArmyType)
		{
				case 1 :
					return "PR001";
					
				case 2 :
					return "PR002";
					
				case 3 :
					return "PR003";
					
				case 4 :
					return "PR004";
					
				case 5 :
					return "PR005";
					
				case 6 :
					return "PR006";
					
				case 7 :
					return "PR007";					
			
				// Army type 30 has no icon. Unknown types log a warning and fall back to PR008.
				case 30 :
					return string.Empty;	
				
				default :
					Debug.LogWarning("NoArmyType");
					return "PR008";
		}
	}
	
    /// <summary>
    /// 取得統領類型圖片
    /// </summary>
	public static string GetUnit_LeaderShip_PicName(byte SendTroopIdle)
	{
		string PicName = string.Empty;
		
		// Value 1 has no icon, and 2 to 5 map to ICON_038 to ICON_041. Any other value logs an
		// error and reuses ICON_041.
		switch(SendTroopIdle)//統帥效瓜
		{	
			case 1:  
				return PicName = string.Empty;
			case 2:
				return PicName = "ICON_038"; 
			case 3:
				return PicName = "ICON_039"; 
			case 4:
				return PicName = "ICON_040"; 
			case 5:
				return PicName = "ICON_041"; 
			default:
				Debug.LogError("NoLeaderShip");
				return PicName = "ICON_041"; 
		}
	}
	
	/// <summary>
	/// 取得道具圖片名稱
	/// </summary>
    public static string GetItemIconName(byte iconID)
	{
        // Takes the icon name from the item table when it is loaded; before that it builds a
        // padded name such as "I012" from the ID.
        if (Main.TableManager != null)
        {
            return Main.TableManager.GetItemData(iconID).IconName;
        }
        return string.Format("I{0:000}", iconID);
	}

    //取得成就圖片名稱
    public static string GetAchievePicName(byte PicID)
    {
        return string.Format("AC{0:000}", PicID);
    }
	
    /// <summary>
    /// 取得優惠貼圖名稱
    /// </summary>
    public static string GetSaleIconName(byte saleID)
    {
        return string.Format("SALE{0:000}", saleID);
    }

    /// <summary>
    /// 取得內購道具完整ID
    /// </summary>
    /// <param name="productId"></param>
    /// <returns></returns>
    public static string GetFullProductID(string productId)
    {
        // Joins a fixed prefix and the store product ID with a dot.
        return string.Format("{0}.{1}", "com.lorletix.GuardianOfDragon", productId);
    }
    #endregion

    /// <summary>
    /// 根據後台序, 得出目標序號, 外購時使用
    /// </summary>
    /// <param name="productID"></param>
    /// <returns></returns>
    public static string GetRealProductID(string productID)
    {
        // The whole joined ID is lowercased, including any upper-case letters in the prefix.
        return (GLOBALCONST.PRODUCT_FORWARD_ID + productID).ToLower();
    }

    public static string GetRealProductName(string quality)
    {
        // Appends a fixed currency label after a space to the given amount text.
        return quality + " 鑽石";
    }

	/// <summary>
	/// 取得此次戰鬥,玩家龍是否安全
	/// </summary>
	/// <param name="originScore">戰前分數</param>
	///<param name="chgScore">分數變動</param>
	///<param name="dragonLv">當前等級</param>
	public static int CalSafeMedel(int originScore, int chgScore, byte dragonLv)
	{	
		LevelData data = Main.TableManager.GetLevelData(dragonLv);
		int Needscore;
	
		int NowScore = originScore + chgScore;
		
		// A new score at or above safemedal stands as it is. Below it, the result falls back to
		// the lower of the pre-battle score and safemedal. With safemedal 100: origin 120 and
		// change -30 gives 100; origin 80 and change -10 gives 80; origin 50 and change +20 gives
		// 50.
		if (NowScore > data.safemedal)
		{
			Needscore = NowScore;
		}
		else if (NowScore < data.safemedal)
		{
			if (originScore > data.safemedal)
			{
				Needscore = data.safemedal;
			}
			else if (originScore < data.safemedal)
			{
				Needscore = originScore;
			}
			else
			{
				Needscore = data.safemedal;
			}			
		}
		else
		{
			Needscore = 	data.safemedal;
		}
		
		return Needscore;
	}
	
	//LERP向量
	public static Vector3 Vector3Hermite(Vector3 SP1,Vector3 SV1,Vector3 TP2,Vector3 TV2,float s)
	{
		// Cubic Hermite blend of two points and two tangents. At s = 0 it returns SP1 and at s = 1
		// it returns TP2, and the tangent terms vanish at both ends. The tangents are used
		// unscaled.
		return (SP1 * (2 * s * s * s - 3 * s * s + 1) + TP2 * (-2 * s * s * s + 3 * s * s) + SV1 * (s * s * s - 2 * s * s + s) + TV2 * (s * s * s - s * s));
	}
	
	#region 圖片設置
	/// <summary>
	/// 圖片設置
	/// </summary>
	/// <param name="sprite">圖片ui</param>
	/// <param name="id">要顯示的id</param>
	/// <param name="getSpriteNameFunc">轉換method</param>
	/// <param name="PixelPrefect">是否要執行自適應大小</param>
	public static void SetupSprite(UISprite sprite, byte id,
                                    GetSpriteNameByID getSpriteNameFunc,
                                    bool PixelPrefect)
    {
        // A null sprite or null delegate leaves the widget unchanged.
        if (sprite == null)
        {
            return;
        }

        if (getSpriteNameFunc == null)
        {
            return;
        }

        // The delegate's result serves both as the key for finding the atlas and as the sprite
        // name inside it.
        string atlasName = getSpriteNameFunc(id);
        sprite.atlas = Main.TextureManager.GetAtlasFromTexture(atlasName);
        sprite.spriteName = atlasName;
		
		if (PixelPrefect)
		{
			sprite.MakePixelPerfect();	
		}
    }
	
	/// <summary>
	/// 圖片設置
	/// </summary>
	/// <param name="sprite">圖片ui</param>
	/// <param name="id">要顯示的id</param>
	/// <param name="getSpriteNameFunc">轉換method</param>
    public static void SetupSprite(UISprite sprite, byte id, GetSpriteNameByID getSpriteNameFunc)
    {
        // Same as the full overload with pixel-perfect resizing turned off.
        SetupSprite( sprite, id, getSpriteNameFunc, false );
    }
	
    public static void SetSprite(UISprite sprite, string spriteName, string atlasName = "" )
    {
        if (sprite == null)
        {
            return;
        }

        // An empty name clears the widget by dropping both the sprite name and the atlas.
        if (string.IsNullOrEmpty( spriteName ))
        {
            sprite.spriteName = spriteName;
            sprite.atlas = null;
            return;
        }

        UIAtlas thisAtlas = null;
        // An explicit atlas must contain the sprite; if it does not, the error is logged and the
        // widget keeps its previous atlas and sprite.
        if (string.IsNullOrEmpty(atlasName) == false)
        {
            thisAtlas = Main.TextureManager.GetAtlas(atlasName);

            if (thisAtlas.GetSprite(spriteName) == null)
            {
                Debug.LogError(atlasName + " 沒有貼圖 " + spriteName);
                return;
            }
        }
        else
        {
             // Without an atlas name, the atlas is found from the sprite name itself.
             thisAtlas = Main.TextureManager.GetAtlasFromTexture(spriteName);
        }

        sprite.atlas = thisAtlas;
        sprite.spriteName = spriteName;
    }
	#endregion

	#region 詳細訓練所圖片

	//取得武器分類類型圖片
	public static void Set_WeaponIcon_Sprite(int Weaponkind,UISprite vWeaponSprite)
	{
		// Uses the same numbering as Get_MainTarget_PicName for types 1 to 7 and 17 to 19; every
		// other value, including 20, shows PR008.
		switch(Weaponkind)
		{		
			case 1 :
				SetSprite(vWeaponSprite ,"PR001");
				break;
				
			case 2 :
				SetSprite(vWeaponSprite ,"PR002");
				break;
				
			case 3 :
				SetSprite(vWeaponSprite ,"PR003");
				break;
				
			case 4 :
				SetSprite(vWeaponSprite ,"PR004");
				break;
				
			case 5 :
				SetSprite(vWeaponSprite ,"PR005");
				break;
				
			case 6 :
				SetSprite(vWeaponSprite ,"PR006");
				break;
				
			case 7 :
				SetSprite(vWeaponSprite ,"PR007");
				break;
				
			case 17:
				SetSprite(vWeaponSprite ,"PR011");
				break;
				
			case 18:
				SetSprite(vWeaponSprite ,"PR010");
				break;
				
			case 19:
				SetSprite(vWeaponSprite ,"PR012");
				break;
				
			default :
				SetSprite(vWeaponSprite ,"PR008");
				break;
		}
	
	}
	#endregion
	
	/// <summary>
	/// 判斷物品是否可以加入(數量部份或是領取時的跳過數值全部都需要過關才能加入)
	/// </summary>
	/// <param name="ID">道具id</param>
	/// <param name="num">增加數值</param>
	/// <param name="ForceAddResource">檢察是否要無視上限是否能夠增加數量(假設需要bonus時)</param>
	/// <returns></returns>
	public static bool CheckCanAddCommonItem( ushort ID, int num , bool ForceAddResource = false)
	{
		byte castleLV = Main.SaveData.CastleLv;
		
		// A castle level of 0 is read as level 1, so the caps below always come from a real
		// LevelData row.
		if(castleLV == 0 )
			castleLV = 1;
		
		LevelData castleData = Main.TableManager.GetLevelData( castleLV );
		
		ushort LvUp = 0; //uint16
		int LeftExp = -1;
		int AwardGold = 0;
		
		ItemData item = Main.TableManager.GetItemData( ID );
		 
		byte kind = item.Species;
		ushort parm1 = item.Parm1;
		
		switch( kind )
		{
		//食物
		case 1:
			// Food and stone are the only caps that ForceAddResource can bypass; every check after
			// them applies regardless of the flag.
			if(Main.SaveData.Food >= castleData.foodmax && !ForceAddResource)
				return false;
			break;
		//石頭
		case 2:
			if(Main.SaveData.Stone >= castleData.stonemax && !ForceAddResource)
				return false;
			break;
		//金幣
		case 3:
			//沒上限
			break;
		//經驗
		case 4:
			if(Main.SaveData.Lv >= 30)
				return false;
			
			// Simulates level-ups by subtracting each next level's NeedExp. At Lv 10 with Exp 50
			// and num 300, and needs of 100, 200 and 400 for levels 11 to 13, 350 drops to 250,
			// then to 50, then stops with LvUp = 2.
			int ExpLvUp = Main.SaveData.Exp + num;
		
			for(ushort i = 0;i < 30;i++)
			{
				PlayerLvData PlayerLVdata = Main.TableManager.GetPlayerLvData((ushort)(Main.SaveData.Lv + 1 + i));
			
				if(ExpLvUp - PlayerLVdata.NeedExp < 0)
				{
					LeftExp = ExpLvUp;
					LvUp = i;
					break;
				}
				
				ExpLvUp -= PlayerLVdata.NeedExp;
				AwardGold += PlayerLVdata.Money;
			}
			
			if(Main.SaveData.Lv + LvUp > 30)
				return false;
			break;
		
		//道具-給予
		case 9:
		case 13:
			// Parm1 2 marks a drop package: it only has to exist in the drop table and is not
			// checked against a count cap.
			if(parm1 == 2)
			{
				RDropItemData x = Main.TableManager.GetDropItemData( item.Parm2 );//掉落包 
				
				if( x.DropItemInfo == null )
					return false;
				break;
			}
			
			// Stack counts are bytes, so any grant that would go past 255 is refused. The troop,
			// stage-item, equipment and coin branches apply the same limit.
			if( Main.SaveData.ItemS.Quant[ID] + num > 255 )
				return false;
			break;
		//部隊(ID 72~74 也是此類)
		case 8:
			if( ID > 500 )
			{
				// Troop item IDs above 500 are mapped back to their TroopS index, so 572 checks
				// slot 72.
				ID -= 500;
			}
			if( Main.SaveData.TroopS.Quant[ID] + num > 255 )
				return false;
			break;
		//過關道具(可堆疊)
		case 14:
			if(ID < 200)
				return false;	//ID不正確

			if(ID > 299)
				return false;	//ID不正確			

			// Stage items 200 to 299 are stored from slot 1, so ID 200 checks slot 1 and 299
			// checks slot 100.
			ID -= 200;
			ID += 1; //儲存從1開始
			
			if( Main.SaveData.ItemS2.Quant[ID] + num > 255 )
				return false;			
			break;	

		//裝備(不可堆疊)
		case 12:
			if(ID < 701)
				return false;	//ID不正確

			if(ID > 1000)
				return false;	//ID不正確			

			// Equipment IDs 701 to 1000 index ItemAy from 0.
			int EquipID = ID - 701;
			
			if( Main.SaveData.Equipment.ItemAy[EquipID].Quant + num  > 255 )
				return false;			
			break;
		//武將(不可堆疊)
		case 17:
			// Refused when the item maps to no general or the general bag is already overflowing.
			if( (Main.TableManager.GetGeneralDataByItemID( ID ).ID == 0) 
				|| (Main.SaveData.GeneralBag.IsOverflow) )
				return false;			
			break;
		//金幣(可堆疊)
		case 11:
			if(ID < 30001)
				return false;	//ID不正確

			if(ID > 30100)
				return false;	//ID不正確
			
			// Parm2 selects the coin entry and Parm3 the counter: 2 checks copper, and anything
			// else checks silver.
			if(item.Parm3 == 2)//pram3銅/銀
			{
				if( Main.SaveData.CoinBag.CoinS[item.Parm2].CopperCoin + num > 255 )
					return false;
			}
			else
			{
				if( Main.SaveData.CoinBag.CoinS[item.Parm2].SilverCoin + num > 255 )
					return false;
			}
			break;
		//特洛伊道具(可堆疊)
		case 18:
			// Only the current apple count is compared with the limit; num is not added before the
			// check.
			if(Main.SaveData.Trojan.Item.Apple >= Main.TableManager.GetParm(89).N1)
				return false;			
			break;
		
		case 20:
			//無上限
			break;

		// Species with no rule here, including unknown ones, are refused.
		default:
			return false;
		}
		
		return true;//滿足所有上限皆未觸及
	}
	
	/// <summary>
	/// GM修改角色屬性
	/// </summary>
	/// <param name="Index">類別</param>
	/// <param name="num">數量</param>
	/// <param name="Serial">防止多個編號相同</param>
	public static void GameMasterFixResource(int Index, int num, int Serial)
	{
		// Index 1, 2, 3, 10 and 11 make no change. For the array cases below, Serial is used
		// directly as the slot index.
		switch(Index)
		{
			case 1:// 龍等級
				break;	
			case 2: // 龍經驗
				break;
			case 3: //龍勳章
				break;
			case 4: //城堡等級
				Main.SaveData.CastleLv = Int_To_Byte(num);
				break;
			case 5: // 龍巢等級
				Main.SaveData.DrogenLv = Int_To_Byte(num);						
				break;
			case 6: // 玩家等級
				Main.SaveData.Lv = Int_To_Byte(num);
				Dictionary<string, object> LvParams = new Dictionary<string, object>();
				LvParams.Add("fb_description", "GM set resources cause player lv changed");
				// The level change is logged as an analytics event only when the FB SDK has
				// finished initializing.
				if (FB.IsInitialized)
				{
					FB.AppEvents.LogEvent("Player Levels Achieved", (float)Main.SaveData.Lv, LvParams);
				}
				break;
			case 7: // 金幣
				Main.SaveData.Gold = num;
				break;
			case 8: // 石頭
				Main.SaveData.Stone = num;
				break;
			case 9: // 食物
				Main.SaveData.Food = num;
				break;
			case 10: // 神龍幣
				break;
			case 11: // 銅幣
				break;
			case 12: //積分
				Main.SaveData.Points = num;
				break;
			case 100:  //建築
				// Updates only the first building whose Serial matches; if none matches, nothing
				// changes.
				for(int i = 0;i < Main.SaveData.Map.BuildS.Length;i++)
				{
					if(Main.SaveData.Map.BuildS[i].Serial == Serial)
					{
						Main.SaveData.Map.BuildS[i].LV = Int_To_Byte(num);
						break;
					}
				}
				break;
			case 101: //兵科
				Main.SaveData.Tech_Tree.TroopSLv[Serial] = Int_To_Byte(num);
				break;
			case 102: //道具
				Main.SaveData.TroopS.Quant[Serial] = Int_To_Byte(num);
				break;
			case 103: //裝備
				// Here num is an equipment item ID. With the equipment UI closed, the owner at
				// slot num - 701 is cleared directly; otherwise the UI's own change routine is
				// used so the screen stays in step.
				if(Main.UIManager.UIEquipment == null)
				{
					Main.SaveData.Equipment.ItemAy[(num - 701)].WhoEquip = 0;
				}
				else
				{
					Main.UIManager.UIEquipment.changeEquipMent(0, Int_To_Ushort(num));
				}
				break;
			case 104: //封印類科信
				Main.SaveData.Tech_Tree.SetOpen(Serial,false);
				break;
			case 105: //開啟類科信
				Main.SaveData.Tech_Tree.SetOpen(Serial,true);
				break;
			case 106: //道具類
				Main.SaveData.ItemS.Quant[Serial] = Int_To_Byte(num);
				break;
			case 107: 
				if(num == 1)//任務Disable
				{
					RDBFlagTmpType TmpData = new RDBFlagTmpType();
					//task_id=9的任務不可以完成第10個,可能會導致n-1個任務沒有改變狀態
					if(Serial != 10)
					{
						// Task 10's status acts as a count of other tasks that are done, so
						// resetting a task that had progress lowers it by one before this task is
						// cleared.
						if(Main.SaveData.FlagS.GetFlagT_Info(Main.TableManager.GetTaskData(Int_To_Byte(Serial)).FlagID).EvntStatus != 0)
						{
							TmpData = new RDBFlagTmpType();
							TmpData.EvntID = Main.TableManager.GetTaskData(Int_To_Byte(10)).FlagID;
							TmpData.EvntStatus = Main.SaveData.FlagS.GetFlagT_Info(TmpData.EvntID).EvntStatus - 1;
           					Main.SaveData.FlagS.SetFlag_Temporary(TmpData);
						}
					}
					
					//任務獎勵未領
					Main.SaveData.FlagS.SetFlag_Infinity(Main.TableManager.GetTaskData(Int_To_Byte(Serial)).AwardFlagID, false);
					//設置玩家目前任務狀態
					TmpData.EvntID = Main.TableManager.GetTaskData(Int_To_Byte(Serial)).FlagID;
					TmpData.EvntStatus = 0;
					Main.SaveData.FlagS.SetFlag_Temporary(TmpData);
					
						//若是任務10，一連結開後續任務也開
					if(Serial == 10)
					{
						// Resetting task 10 also clears tasks 1 to 9, their award flags and their
						// status.
						for(int i = 1; i < 10;i++)
						{
							Main.SaveData.FlagS.SetFlag_Infinity(Main.TableManager.GetTaskData(Int_To_Byte(i)).AwardFlagID, false);
							//設置玩家目前任務狀態
							TmpData.EvntID = Main.TableManager.GetTaskData(Int_To_Byte(i)).FlagID;
							TmpData.EvntStatus = 0;
							Main.SaveData.FlagS.SetFlag_Temporary(TmpData);							
							
						}
					}

				}
				else if(num == 2)//任務達成
				{
					RDBFlagTmpType TmpData = new RDBFlagTmpType();
					//task_id=9的任務不可以完成第10個,可能會導致n-1個任務沒有改變狀態
					if(Serial != 10)
					{
						// Completing a task that was not already at its FlagIDCount raises task
						// 10's count by one, then sets this task's status to FlagIDCount.
						if(Main.SaveData.FlagS.GetFlagT_Info(Main.TableManager.GetTaskData(Int_To_Byte(Serial)).FlagID).EvntStatus != Main.TableManager.GetTaskData(Int_To_Byte(Serial)).FlagIDCount)
						{
							TmpData = new RDBFlagTmpType();
							TmpData.EvntID = Main.TableManager.GetTaskData(Int_To_Byte(10)).FlagID;
							TmpData.EvntStatus = Main.SaveData.FlagS.GetFlagT_Info(TmpData.EvntID).EvntStatus + 1;
           					Main.SaveData.FlagS.SetFlag_Temporary(TmpData);
						}
					}
					//設置玩家目前任務狀態
					TmpData.EvntID = Main.TableManager.GetTaskData(Int_To_Byte(Serial)).FlagID;
					TmpData.EvntStatus = Main.TableManager.GetTaskData(Int_To_Byte(Serial)).FlagIDCount;
					Main.SaveData.FlagS.SetFlag_Temporary(TmpData);
				}
				break;
			case 108: // 成就修改
				if(num == 1)
				{
					AchieveData Achieve = Main.TableManager.GetAchieveData(Int_To_Byte(Serial));
					//假設是1階
					if(Achieve.LV == 1)
					{
						for(int i = 0;i < 3;i++)//接收設為disable
						{
							Main.SaveData.FlagS.SetFlag_Infinity(Main.TableManager.GetAchieveData(Int_To_Byte(Serial+i)).ReceiveFlagID,false);
						}
						
						RDBFlagTmpType TmpData = new RDBFlagTmpType();
						//依照成就flagID，找到成就未接收時，flag的temporary內容
						TmpData.EvntID = Int_To_Ushort(Main.TableManager.GetAchieveData(Int_To_Ushort(Serial)).Kind + 10000);
						TmpData.EvntStatus = 0;
						Main.SaveData.FlagS.SetFlag_Temporary(TmpData);					
					}//假設是2階
					else if(Achieve.LV == 2)
					{
						for(int i = 0;i < 2;i++)//接收設為disable
						{
							Main.SaveData.FlagS.SetFlag_Infinity(Main.TableManager.GetAchieveData(Int_To_Byte(Serial+i)).ReceiveFlagID,false);
						}
						
						RDBFlagTmpType TmpData = new RDBFlagTmpType();
						//依照成就flagID，找到成就1階接收時，flag的temporary內容
						TmpData.EvntID = Int_To_Ushort(Main.TableManager.GetAchieveData(Int_To_Ushort(Serial)).Kind + 10000);
						TmpData.EvntStatus = Main.TableManager.GetAchieveData(Int_To_Byte(Serial-1)).AchievedValue;										
						Main.SaveData.FlagS.SetFlag_Temporary(TmpData);					
					}
					else if(Achieve.LV == 3)//假設是3階
					{
						//接收設為disable
						Main.SaveData.FlagS.SetFlag_Infinity(Main.TableManager.GetAchieveData(Int_To_Byte(Serial)).ReceiveFlagID,false);

						RDBFlagTmpType TmpData = new RDBFlagTmpType();
						//依照成就flagID，找到成就1階接收時，flag的temporary內容
						TmpData.EvntID = Int_To_Ushort(Main.TableManager.GetAchieveData(Int_To_Ushort(Serial)).Kind + 10000);
						TmpData.EvntStatus = Main.TableManager.GetAchieveData(Int_To_Byte(Serial-1)).AchievedValue;										
						Main.SaveData.FlagS.SetFlag_Temporary(TmpData);		
					}				
				}//成就達成階段寫為 1階
				else if(num == 2)
				{
					// Marks the achievement as reached by setting its progress flag to this tier's
					// AchievedValue.
					RDBFlagTmpType TmpData = new RDBFlagTmpType();

					//依照成就flagID，找到成就1階接收時，flag的temporary內容
					TmpData.EvntID = Int_To_Ushort(Main.TableManager.GetAchieveData(Int_To_Ushort(Serial)).Kind + 10000);
					TmpData.EvntStatus = Main.TableManager.GetAchieveData(Int_To_Ushort(Serial)).AchievedValue;										
					Main.SaveData.FlagS.SetFlag_Temporary(TmpData);
				}
				break;
		}
	}
	
	public static string GuildSystemMsgConvert( string vStr )
	{
		// The message is pipe-separated with the code first, so "101|A|B" yields a handover text
		// naming A and B. Code 101 with fewer than three fields, and any other code, gives an
		// empty string.
		string[] buffer = vStr.Split('|');

		switch(buffer[0])
		{
			case "101":
				if(buffer.Length < 3)
					return string.Empty;
				return string.Format("前會長 - {0} 將位置讓給了 {1}",buffer[1],buffer[2]);
		}
	
		return string.Empty;
	}
}
