/*
 * Keeps a roster of generals in a fixed array of slots, together with the attack line-up, the
 * defender, morale and bag expansions, and writes and reads it all through ByteArrayBuffer.
 * AddGeneral never fills slot 0 and serialization skips it, so index 0 doubles as "none" in
 * AtkGeneral, in DefGeneral and in the results of FindEmptyIdx and AddGeneral. Queries check or
 * count slots by index and look up class data in Main.TableManager where they need it. Sort copies
 * every slot into SortGeneralS and orders it with one of six comparers chosen by ESortType.
 */
using System;
using System.Collections.Generic;
using LanmeLor.Memory;

public class RDBGeneralBag : IByteArraySerialize
{
	public byte Morale = 0;
	/// <summary>
	/// Stored as a Delphi-style double; AddMoraleTime converts it to and from DateTime on every
	/// access.
	/// </summary>
	private double _AddMoraleTime = 0;
	/// <summary>
	/// Slot indexes of the attacking generals, Define.AtkGeneralMaxNum entries; 0 marks an unused
	/// entry.
	/// </summary>
	public ushort[] AtkGeneral;
	/// <summary>
	/// Slot index of the defender; 0, or any index outside 1..GeneralMaxNum-1, means no defender.
	/// </summary>
	public ushort DefGeneral;
	/// <summary>
	/// Count of bag expansions; MaxCapacity adds BagPlusTimes times parameter 74's N2.
	/// </summary>
	public byte BagPlusTimes;
	/// <summary>
	/// Indexed by slot number; entry 0 exists, but AddGeneral never fills it and serialization
	/// skips it.
	/// </summary>
	public RDBGeneralSpace[] GeneralS;
	/// <summary>
	/// Sort rebuilds this from every entry of GeneralS, entry 0 and empty slots included, then
	/// orders it.
	/// </summary>
	public List<RDBGeneralSpace> SortGeneralS;
	
	public ushort FunctionSelectIdx;
	
	public RDBGeneralBag ()
	{	
		// A new array is zero-filled, so every attack entry starts unused, and DefGeneral 0 means
		// no defender.
		AtkGeneral = new ushort[Define.AtkGeneralMaxNum];
		DefGeneral = 0;
		GeneralS = new RDBGeneralSpace[(int)Define.GeneralMaxNum];
		for(int i = 0; i<GeneralS.Length; i++)
		{
			GeneralS[i] = new RDBGeneralSpace(i);
		}
		SortGeneralS = new List<RDBGeneralSpace>();
	}

	public DateTime AddMoraleTime
	{
		get  
		{
			return EngineTools.DelphiToCSharpTime(_AddMoraleTime);
		}
		set
		{
			_AddMoraleTime = EngineTools.CSharpToDelphiTime(value);
		}
	}
	
	public bool HasDefGeneral
	{
		get
		{
			// GetDefGeneral filters out indexes outside 1..GeneralMaxNum-1, then HasGeneral
			// requires the slot to be occupied, so a DefGeneral that points at an empty slot
			// reports false.
			if (GetDefGeneral() == null)
			{
				return false;
			}
			return HasGeneral(DefGeneral);
		}
	}
	
	public bool HasAnyGeneral
	{
		get
		{
			// Scans slots 1 to GeneralMaxNum-1; slot 0 is never considered.
			for (int i = 1; i < Define.GeneralMaxNum; i++)
			{
				if (this.HasGeneral(i))
				{
					return true;
				}
			}
			return false;
		}
	}
	public bool HasAnyCanFightGeneral
	{
		get
		{
			for (int i = 1; i < Define.GeneralMaxNum; i++)
			{
				if (this.HasCanFightGeneral(i))
				{
					return true;
				}
			}
			return false;
		}
	}
	
	public int CanFightNum
    {
        get
        {
            int num = 0;
            // Scans the same slots as HasAnyCanFightGeneral, so the count is nonzero exactly when
            // that property is true.
            for (int i = 1; i < Define.GeneralMaxNum; i++)
            {
                if (this.HasCanFightGeneral(i) == true)
                {
                    num += 1;
                }
            }
            return num;
        }
    }
	
	public EGeneralStatus GetGeneralStatus(ushort index)
	{
		// The defender check comes first, so an index that is both the defender and in AtkGeneral
		// reports Def. Index 0 reports Def when DefGeneral is 0; otherwise it reports Atk if any
		// attack entry is unused, since unused entries hold 0.
		if (index == DefGeneral)
		{
			return EGeneralStatus.Def;
		}
		
		if (IsAttacking(index))
		{
			return EGeneralStatus.Atk;
		}
		return EGeneralStatus.Rest;
	}
	
	public RDBGeneralSpace GetDefGeneral()
	{
		if (DefGeneral <= 0 || DefGeneral >= Define.GeneralMaxNum)
		{
			return null;
		}
		return GeneralS[DefGeneral];
	}
	
	public bool HasGeneral(int serverIndex)
	{
		// Rejects 0, negatives and indexes at or past GeneralMaxNum before touching the array, so
		// any int can be passed in.
		if (serverIndex <= 0 || serverIndex >= Define.GeneralMaxNum)
		{
			return false;
		}
		return GeneralS[serverIndex].HasGeneral;
	}
	
	public bool HasCanFightGeneral(int serverIndex)
	{
		if (serverIndex <= 0 || serverIndex >= Define.GeneralMaxNum)
		{
			return false;
		}

		if (HasGeneral(serverIndex) == true)
		{
			// With the tables loaded, a general whose class is 5 cannot fight; without them the
			// check falls back to comparing the slot's ID with one fixed id.
			if (Main.TableManager != null)
			{
				if (Main.TableManager.GetGeneralDataByItemID(GeneralS[serverIndex].ID).GeneralClass ==  5)
					return false;
			}
			else
			{
				if (GeneralS[serverIndex].ID == 30194)
					return false;
			}
			return true;
		}
		return false;
	}
	
	public void Sort(bool bSkipClassFive = true)
	{
		// Clearing first makes each call rebuild the list, so after a Sort it holds exactly
		// GeneralS.Length entries.
		SortGeneralS.Clear();
		for (int index = 0; index < GeneralS.Length; index++)
		{
			SortGeneralS.Add(GeneralS[index]);
		}
		// true uses SortCompare, with the highest class and level first and class 5 last; false
		// uses SortCompare2, with class 5 first and then the lowest class and level.
		if (bSkipClassFive == true)
			SortGeneralS.Sort(this.SortCompare<RDBGeneralSpace>);
		else
			SortGeneralS.Sort(SortCompare2<RDBGeneralSpace>);
	}
	
	public void Sort(ESortType type)
	{
		SortGeneralS.Clear();
		for (int index = 0; index < GeneralS.Length; index++)
		{
			SortGeneralS.Add(GeneralS[index]);
		}
		// An ESortType value not listed leaves the list in slot order.
		switch (type)
		{
		case ESortType.Bag:
			SortGeneralS.Sort(this.SortCompare<RDBGeneralSpace>);
			break;
		case ESortType.Sell:
			SortGeneralS.Sort(this.SortCompare3<RDBGeneralSpace>);
			break;
		case ESortType.Toughen:
			SortGeneralS.Sort(this.SortCompare2<RDBGeneralSpace>);
			break;
		case ESortType.Skill:
			SortGeneralS.Sort(this.SortCompare4<RDBGeneralSpace>);
			break;
		case ESortType.Upgrade:
			SortGeneralS.Sort(this.SortCompare5<RDBGeneralSpace>);
			break;
		case ESortType.Trojan:
			SortGeneralS.Sort(this.SortCompare6<RDBGeneralSpace>);
			break;
		default:
			break;
		}
	}
	
	//	排序
	private int SortCompare<T>(T i1, T i2) where T : RDBGeneralSpace
	{
		// Bag order puts occupied slots before empty ones. Among generals whose class is not 5, it
		// ranks higher class, then higher Lv, then higher TotalPlus first, then an NPC of Kind 9
		// before one of Kind 0, and otherwise the lower NPC ID. Class 5 goes after all the others.
		// Example: two class-3 generals at Lv 10 and Lv 12 compare as 1, so the Lv 12 one is
		// placed first.
		try
		{
			// Without the tables every pair compares equal; the other comparers do the same.
			if (Main.TableManager == null)
				return 0;
			RDBGeneralSpace nItem1 = (RDBGeneralSpace)i1;
			RDBGeneralSpace nItem2 = (RDBGeneralSpace)i2;
			
			if (nItem1.HasGeneral == true && nItem2.HasGeneral == false)
			{
				return -1;
			}
			if (nItem1.HasGeneral == false && nItem2.HasGeneral == true)
			{
				return 1;
			}
			if (nItem1.HasGeneral == false && nItem2.HasGeneral == false)
			{
				return 0;
			}
			
			GeneralData nGeneralData1 = Main.TableManager.GetGeneralData(nItem1.GeneralID);
			GeneralData nGeneralData2 = Main.TableManager.GetGeneralData(nItem2.GeneralID);
			DataInfo nNpcData1 = Main.TableManager.GetDataInfo(nGeneralData1.NpcID);
			DataInfo nNpcData2 = Main.TableManager.GetDataInfo(nGeneralData2.NpcID);
			
			// Class 5 is split off first, so it is never ranked by class number against the other
			// classes.
			if (nGeneralData1.GeneralClass != 5 && nGeneralData2.GeneralClass != 5)
			{
				if (nGeneralData1.GeneralClass > nGeneralData2.GeneralClass)
				{
					return -1;
				}			
				else if (nGeneralData1.GeneralClass < nGeneralData2.GeneralClass)
				{
					return 1;
				}
				if (nItem1.Lv > nItem2.Lv)
				{
					return -1;
				}			
				else if (nItem1.Lv < nItem2.Lv)
				{
					return 1;
				}
				if (nItem1.TotalPlus > nItem2.TotalPlus)
				{
					return -1;
				}			
				else if (nItem1.TotalPlus < nItem2.TotalPlus)
				{
					return 1;
				}		
				
				if (nNpcData1.Kind == 9 && nNpcData2.Kind == 0)
				{
					return -1;
				}			
				else if (nNpcData1.Kind == 0 && nNpcData2.Kind == 9)
				{
					return 1;
				}
				else if (nNpcData1.Kind == 0 && nNpcData2.Kind == 0)
				{
					if (nNpcData1.ID > nNpcData2.ID)
					{
						return 1;
					}
					else if (nNpcData1.ID < nNpcData2.ID)
					{
						return -1;
					}
				}
				else 
				{
					if (nNpcData1.ID > nNpcData2.ID)
					{
						return 1;
					}
					else if (nNpcData1.ID < nNpcData2.ID)
					{
						return -1;
					}
				}
			}
			else
			{                                                          
				// Reached when either side is class 5: class 5 sorts after any other class, and
				// two class-5 generals tie without Lv being looked at.
				if (nGeneralData1.GeneralClass == 5 && nGeneralData2.GeneralClass != 5)
				{
					return 1;
				}
				else if (nGeneralData1.GeneralClass != 5 && nGeneralData2.GeneralClass == 5)
				{
					return -1;
				}			
				else
				{
					return 0;
				}
			}
			return 0;
		}
		catch 
		{
			// Any exception during the comparison makes the pair equal instead of aborting
			// List.Sort.
			return 0;
		}
	}
	
	/// <summary>
	/// Toughen order, also used by Sort(false). Occupied slots come first and class 5 before every
	/// other class. Among the rest, SkipAutoSelect false comes before true, then lower class, lower
	/// Lv and lower TotalPlus, then Kind 0 before Kind 9, then lower NPC ID.
	/// </summary>
	private int SortCompare2<T>(T i1, T i2) where T : RDBGeneralSpace
	{
		try
		{
			if (Main.TableManager == null)
				return 0;
			RDBGeneralSpace nItem1 = (RDBGeneralSpace)i1;
			RDBGeneralSpace nItem2 = (RDBGeneralSpace)i2;
			
			if (nItem1.HasGeneral == true && nItem2.HasGeneral == false)
			{
				return -1;
			}
			if (nItem1.HasGeneral == false && nItem2.HasGeneral == true)
			{
				return 1;
			}
			if (nItem1.HasGeneral == false && nItem2.HasGeneral == false)
			{
				return 0;
			}
			
			GeneralData nGeneralData1 = Main.TableManager.GetGeneralData(nItem1.GeneralID);
			GeneralData nGeneralData2 = Main.TableManager.GetGeneralData(nItem2.GeneralID);
			DataInfo nNpcData1 = Main.TableManager.GetDataInfo(nGeneralData1.NpcID);
			DataInfo nNpcData2 = Main.TableManager.GetDataInfo(nGeneralData2.NpcID);
			
			if (nGeneralData1.GeneralClass != 5 && nGeneralData2.GeneralClass != 5)
			{
				// Two generals that both have SkipAutoSelect set tie at once, before class or Lv
				// are compared.
				if (nItem1.SkipAutoSelect == true && nItem2.SkipAutoSelect == true)
				{
					return 0;
				}
				else if (nItem1.SkipAutoSelect == false && nItem2.SkipAutoSelect == true)
				{
					return -1;
				}
				else if (nItem1.SkipAutoSelect == true && nItem2.SkipAutoSelect == false)
				{
					return 1;
				}
				
				if (nGeneralData1.GeneralClass > nGeneralData2.GeneralClass)
				{
					return 1;
				}			
				else if (nGeneralData1.GeneralClass < nGeneralData2.GeneralClass)
				{
					return -1;
				}
				if (nItem1.Lv > nItem2.Lv)
				{
					return 1;
				}			
				else if (nItem1.Lv < nItem2.Lv)
				{
					return -1;
				}
				if (nItem1.TotalPlus > nItem2.TotalPlus)
				{
					return 1;
				}			
				else if (nItem1.TotalPlus < nItem2.TotalPlus)
				{
					return -1;
				}		
				
				if (nNpcData1.Kind == 9 && nNpcData2.Kind == 0)
				{
					return 1;
				}			
				else if (nNpcData1.Kind == 0 && nNpcData2.Kind == 9)
				{
					return -1;
				}
				else if (nNpcData1.Kind == 0 && nNpcData2.Kind == 0)
				{
					if (nNpcData1.ID > nNpcData2.ID)
					{
						return 1;
					}
					else if (nNpcData1.ID < nNpcData2.ID)
					{
						return -1;
					}
				}
				else 
				{
					if (nNpcData1.ID > nNpcData2.ID)
					{
						return 1;
					}
					else if (nNpcData1.ID < nNpcData2.ID)
					{
						return -1;
					}
				}
			}
			else
			{                                                          
				// The reverse of SortCompare: here class 5 goes first.
				if (nGeneralData1.GeneralClass == 5 && nGeneralData2.GeneralClass != 5)
				{
					return -1;
				}
				else if (nGeneralData1.GeneralClass != 5 && nGeneralData2.GeneralClass == 5)
				{
					return 1;
				}			
				else
				{
					return 0;
				}
			}
			return 0;
		}
		catch 
		{
			return 0;
		}
	}
	
	//	排序賣出
	//	等級低>等級高
	//	士兵種類數值小>大
	//	Npc ID小>大
	private int SortCompare3<T>(T i1, T i2) where T : RDBGeneralSpace
	{
		// Keys are compared in the order class, Lv, TotalPlus, ArmyType, then NPC ID, all
		// ascending. Class 5 generals go after the rest, and empty slots go last.
		try
		{
			if (Main.TableManager == null)
				return 0;
			RDBGeneralSpace nItem1 = (RDBGeneralSpace)i1;
			RDBGeneralSpace nItem2 = (RDBGeneralSpace)i2;
			
			if (nItem1.HasGeneral == true && nItem2.HasGeneral == false)
			{
				return -1;
			}
			if (nItem1.HasGeneral == false && nItem2.HasGeneral == true)
			{
				return 1;
			}
			if (nItem1.HasGeneral == false && nItem2.HasGeneral == false)
			{
				return 0;
			}
			
			GeneralData nGeneralData1 = Main.TableManager.GetGeneralData(nItem1.GeneralID);
			GeneralData nGeneralData2 = Main.TableManager.GetGeneralData(nItem2.GeneralID);
			DataInfo nNpcData1 = Main.TableManager.GetDataInfo(nGeneralData1.NpcID);
			DataInfo nNpcData2 = Main.TableManager.GetDataInfo(nGeneralData2.NpcID);
			
			if (nGeneralData1.GeneralClass != 5 && nGeneralData2.GeneralClass != 5)
			{
				if (nGeneralData1.GeneralClass > nGeneralData2.GeneralClass)
				{
					return 1;
				}			
				else if (nGeneralData1.GeneralClass < nGeneralData2.GeneralClass)
				{
					return -1;
				}
				if (nItem1.Lv > nItem2.Lv)
				{
					return 1;
				}			
				else if (nItem1.Lv < nItem2.Lv)
				{
					return -1;
				}
				if (nItem1.TotalPlus > nItem2.TotalPlus)
				{
					return 1;
				}			
				else if (nItem1.TotalPlus < nItem2.TotalPlus)
				{
					return -1;
				}		
				
				if (nNpcData1.ArmyType > nNpcData2.ArmyType)
				{                       
					return 1;
				}
				else if	(nNpcData1.ArmyType < nNpcData2.ArmyType)
				{
					return -1;
				}
				else
				if (nNpcData1.ID > nNpcData2.ID)
				{
					return 1;
				}
				else if (nNpcData1.ID < nNpcData2.ID)
				{
					return -1;
				}
				return 0;
			}
			else
			{                                                          
				if (nGeneralData1.GeneralClass == 5 && nGeneralData2.GeneralClass != 5)
				{
					return 1;
				}
				else if (nGeneralData1.GeneralClass != 5 && nGeneralData2.GeneralClass == 5)
				{
					return -1;
				}			
				else
				{
					return 0;
				}
			}
		}
		catch 
		{
			return 0;
		}
	}

	//	排序技能 > 等級 > 種族
	private int SortCompare4<T>(T i1, T i2) where T : RDBGeneralSpace
	{
		// SkillNum is compared ascending before the class-5 split, so fewer skills come first even
		// against class 5. Ties then go by class, Lv, ArmyType and NPC ID ascending, without
		// TotalPlus. Example: a class-5 general with SkillNum 0 against a class-2 general with
		// SkillNum 1 returns -1, so the class-5 one comes first.
		try
		{
			if (Main.TableManager == null)
				return 0;
			RDBGeneralSpace nItem1 = (RDBGeneralSpace)i1;
			RDBGeneralSpace nItem2 = (RDBGeneralSpace)i2;
			
			if (nItem1.HasGeneral == true && nItem2.HasGeneral == false)
			{
				return -1;
			}
			if (nItem1.HasGeneral == false && nItem2.HasGeneral == true)
			{
				return 1;
			}
			if (nItem1.HasGeneral == false && nItem2.HasGeneral == false)
			{
				return 0;
			}
			
			GeneralData nGeneralData1 = Main.TableManager.GetGeneralData(nItem1.GeneralID);
			GeneralData nGeneralData2 = Main.TableManager.GetGeneralData(nItem2.GeneralID);
			DataInfo nNpcData1 = Main.TableManager.GetDataInfo(nGeneralData1.NpcID);
			DataInfo nNpcData2 = Main.TableManager.GetDataInfo(nGeneralData2.NpcID);
			
			if (nItem1.SkillNum > nItem2.SkillNum)
			{                       
				return 1;
			}
			else if	(nItem1.SkillNum < nItem2.SkillNum)
			{
				return -1;
			}

			if (nGeneralData1.GeneralClass != 5 && nGeneralData2.GeneralClass != 5)
			{
				if (nGeneralData1.GeneralClass > nGeneralData2.GeneralClass)
				{
					return 1;
				}			
				else if (nGeneralData1.GeneralClass < nGeneralData2.GeneralClass)
				{
					return -1;
				}
				if (nItem1.Lv > nItem2.Lv)
				{
					return 1;
				}			
				else if (nItem1.Lv < nItem2.Lv)
				{
					return -1;
				}
				
				if (nNpcData1.ArmyType > nNpcData2.ArmyType)
				{                       
					return 1;
				}
				else if	(nNpcData1.ArmyType < nNpcData2.ArmyType)
				{
					return -1;
				}
				else
				if (nNpcData1.ID > nNpcData2.ID)
				{
					return 1;
				}
				else if (nNpcData1.ID < nNpcData2.ID)
				{
					return -1;
				}
				return 0;
			}
			else
			{                                                          
				if (nGeneralData1.GeneralClass == 5 && nGeneralData2.GeneralClass != 5)
				{
					return 1;
				}
				else if (nGeneralData1.GeneralClass != 5 && nGeneralData2.GeneralClass == 5)
				{
					return -1;
				}			
				else
				{
					return 0;
				}
			}
		}
		catch 
		{
			return 0;
		}
	}
	
	//	排序 升階 > 等級 > 種族
	private int SortCompare5<T>(T i1, T i2) where T : RDBGeneralSpace
	{
		// Upgrade order uses no class key: occupied slots first, then Lv, ArmyType and NPC ID
		// ascending, so class 5 generals mix with the rest. GeneralData is fetched only to reach
		// the NPC row.
		try
		{
			if (Main.TableManager == null)
			return 0;
			RDBGeneralSpace nItem1 = (RDBGeneralSpace)i1;
			RDBGeneralSpace nItem2 = (RDBGeneralSpace)i2;
			
			if (nItem1.HasGeneral == true && nItem2.HasGeneral == false)
			{
				return -1;
			}
			if (nItem1.HasGeneral == false && nItem2.HasGeneral == true)
			{
				return 1;
			}
			if (nItem1.HasGeneral == false && nItem2.HasGeneral == false)
			{
				return 0;
			}
			
			GeneralData nGeneralData1 = Main.TableManager.GetGeneralData(nItem1.GeneralID);
			GeneralData nGeneralData2 = Main.TableManager.GetGeneralData(nItem2.GeneralID);
			DataInfo nNpcData1 = Main.TableManager.GetDataInfo(nGeneralData1.NpcID);
			DataInfo nNpcData2 = Main.TableManager.GetDataInfo(nGeneralData2.NpcID);			

			if (nItem1.Lv > nItem2.Lv)
			{
				return 1;
			}			
			else if (nItem1.Lv < nItem2.Lv)
			{
				return -1;
			}
			
			if (nNpcData1.ArmyType > nNpcData2.ArmyType)
			{                       
				return 1;
			}
			else if	(nNpcData1.ArmyType < nNpcData2.ArmyType)
			{
				return -1;
			}
			else
			if (nNpcData1.ID > nNpcData2.ID)
			{
				return 1;
			}
			else if (nNpcData1.ID < nNpcData2.ID)
			{
				return -1;
			}
			return 0;
		}
		catch 
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Class and level sort descending, then ArmyType ascending, except that ArmyType 10 sorts
	/// before every other type, whichever item has it.
	/// </summary>
	private int SortCompare6<T>(T i1, T i2) where T : RDBGeneralSpace
	{
		try
		{
			if (Main.TableManager == null)
				return 0;
			RDBGeneralSpace nItem1 = (RDBGeneralSpace)i1;
			RDBGeneralSpace nItem2 = (RDBGeneralSpace)i2;
			
			if (nItem1.HasGeneral == true && nItem2.HasGeneral == false)
			{
				return -1;
			}
			if (nItem1.HasGeneral == false && nItem2.HasGeneral == true)
			{
				return 1;
			}
			if (nItem1.HasGeneral == false && nItem2.HasGeneral == false)
			{
				return 0;
			}
			
			GeneralData nGeneralData1 = Main.TableManager.GetGeneralData(nItem1.GeneralID);
			GeneralData nGeneralData2 = Main.TableManager.GetGeneralData(nItem2.GeneralID);
			DataInfo nNpcData1 = Main.TableManager.GetDataInfo(nGeneralData1.NpcID);
			DataInfo nNpcData2 = Main.TableManager.GetDataInfo(nGeneralData2.NpcID);
			
			// Class 5 is split off first and placed after every other class.
			if (nGeneralData1.GeneralClass != 5 && nGeneralData2.GeneralClass != 5)
			{
				if (nGeneralData1.GeneralClass < nGeneralData2.GeneralClass)
				{
					return 1;
				}			
				else if (nGeneralData1.GeneralClass > nGeneralData2.GeneralClass)
				{
					return -1;
				}
				
				if (nItem1.Lv < nItem2.Lv)
				{
					return 1;
				}			
				else if (nItem1.Lv > nItem2.Lv)
				{
					return -1;
				}
				
				if (nNpcData1.ArmyType > nNpcData2.ArmyType)
				{                       
					// Example: ArmyType 10 against 3 returns -1 here, and 3 against 10 returns 1
					// below, so type 10 comes first from either side; two type-10 generals fall
					// through to the NPC ID compare.
					if (nNpcData1.ArmyType == 10)
						return -1;
					return 1;
				}
				else if	(nNpcData1.ArmyType < nNpcData2.ArmyType)
				{
					if (nNpcData2.ArmyType == 10)
						return 1;
					return -1;
				}
				else
				if (nNpcData1.ID > nNpcData2.ID)
				{
					return 1;
				}
				else if (nNpcData1.ID < nNpcData2.ID)
				{
					return -1;
				}
				return 0;
			}
			else
			{                                                          
				if (nGeneralData1.GeneralClass == 5 && nGeneralData2.GeneralClass != 5)
				{
					return 1;
				}
				else if (nGeneralData1.GeneralClass != 5 && nGeneralData2.GeneralClass == 5)
				{
					return -1;
				}			
				else
				{
					return 0;
				}
			}
		}
		catch 
		{
			return 0;
		}
	}
	
	public bool HasAtkGeneral()
	{
		// HasGeneral rejects 0 and empty slots, so an attack entry only counts when it names an
		// occupied slot.
		for (int i = 0; i < AtkGeneral.Length; i++)
		{
			if (this.HasGeneral(AtkGeneral[i]) == true)
			{
				return true;
			}
		}
		return false;
	}
	
	public bool IsAttacking(int serverIndex)
	{
		// Unused attack entries hold 0, so IsAttacking(0) is true whenever the line-up has a free
		// entry.
		for (int i = 0; i < Define.AtkGeneralMaxNum; i++)
		{
			if (serverIndex == AtkGeneral[i])
			{
				return true;
			}
		}
		return false;
	}
	
	public bool IsAtkGeneralFull()
	{
		// Only checks that no entry is 0; it does not check that the named slots are occupied.
		for (int i = 0; i < AtkGeneral.Length; i++)
		{
			if (AtkGeneral[i] == 0)
			{
				return false;
			}
		}
		return true;
	}
	
	public int AddGeneral(ushort itemID, int lockIdx = 0, byte lv = 1, ushort exp = 0)
	{
		// Builds a slot from the given values and hands it to the other overload, which decides
		// the final index.
		RDBGeneralSpace nGeneralSpace = new RDBGeneralSpace(lockIdx);
		nGeneralSpace.ID = itemID; 		// NpcID
		nGeneralSpace.Lv = lv;
		nGeneralSpace.Exp = exp;
		
		return AddGeneral(nGeneralSpace, lockIdx);
	}
	
	public int AddGeneral(RDBGeneralSpace general, int lockIdx = 0)
	{	
		int index = 0;
		// lockIdx 0 means take the first free slot from 1 up; any other value writes that slot
		// directly and replaces whatever it held.
		if (lockIdx == 0)
		{
			index = FindEmptyIdx();
			// 0 means every slot from 1 up is occupied; MaxCapacity is not consulted here.
			if (index == 0)
			{
				return 0;
			}
		}
		else
		{
			index = lockIdx;
		}
		
		// Stores the result of CopySelf(false), not the passed object, then records the chosen
		// index on it with SetServerIdx.
		GeneralS[index] = general.CopySelf(false);
		GeneralS[index].SetServerIdx(index);
		return index;
	}
	
	public bool DecGeneral(int num, ushort[] idx)
	{
		// Every index is range-checked before any slot is cleared, so one invalid index leaves the
		// bag unchanged.
		if (!ChkDecGeneral(idx))
		{
			return false;
		}
		for (int index = 0; index < num; index++)
		{
			// Cleared slots get a default RDBGeneralSpace built without an index, unlike the slots
			// the constructor makes.
			GeneralS[idx[index]] = new RDBGeneralSpace();
		}
		return true;
	}
	
	public int FindEmptyIdx()
	{
		// Starts at 1 so that a return of 0 can mean the bag is full.
		for (int i = 1; i < GeneralS.Length; i++)
		{
			if (GeneralS[i].HasGeneral == false)
			{
				return i;
			}
		}
		return 0;
	}
	
	public int FindGeneralNum(ushort itemId)
	{
		int result = 0;
		// Counts occupied slots from 1 whose ID equals itemId; each matching slot adds 1.
		for (int i = 1; i < GeneralS.Length; i++)
		{
			if (GeneralS[i].HasGeneral == true)
			{
				if (GeneralS[i].ID == itemId)
				{
					result += 1;
				}
			}
		}
		return result;
	}
	
	public void Serialize(ByteArrayBuffer iData)
	{
		// The field order must match Deserialize exactly: Morale, AddMoraleTime, every attack
		// entry, DefGeneral, BagPlusTimes, then slots 1 onward. Slot 0 is not written.
		iData.WriteByte(Morale);
		iData.WriteDateTime(AddMoraleTime);
		// The numbers of attack entries and slots come from the Define constants through the
		// constructor, so both ends must use the same values.
		for (int i = 0; i < AtkGeneral.Length; i++)
		{
			iData.WriteUShort(AtkGeneral[i]);
		}
		iData.WriteUShort(DefGeneral);
		iData.WriteByte(BagPlusTimes);
		for (int i = 1; i < GeneralS.Length; i++)
		{
			GeneralS[i].Serialize(iData);
		}
	}
	
	public void Deserialize(ByteArrayBuffer iData)
	{
		Morale = iData.ReadByte();
		AddMoraleTime = iData.ReadDateTime();
		// Reads into the existing arrays, so their lengths, set by the constructor, decide how
		// much is read.
		for (int i = 0; i < AtkGeneral.Length; i++)
		{
			AtkGeneral[i] = iData.ReadUShort();
		}
		DefGeneral = iData.ReadUShort();
		BagPlusTimes = iData.ReadByte();
		for (int i = 1; i < GeneralS.Length; i++)
		{
			GeneralS[i].Deserialize(iData);
			// The learn slots are not in the stream: they are rebuilt from the skill ids.
			GeneralS[i] = GeneralS[i].CopySelf(false);
		}
	}
	
	//	擁有的士兵數
	public int TotalGeneralNums
    {
        get
        {
			int nItemNums = 0;
			// Counts every slot with ID > 0, entry 0 included, instead of using HasGeneral.
			for (int i = 0;i < GeneralS.Length; i++)
			{
				if (GeneralS[i].ID > 0)
				{
					nItemNums++;
				}
			}
            return nItemNums;
        }
    }
	
	//	閒置士兵數
	public int TotalRestGeneralNums
    {
        get
        {
			int nItemNums = 0;
			// Counts slots with an ID that are not in AtkGeneral, then takes one off when a valid
			// defender is set. Example: 5 occupied and 2 attacking gives 3, and a defender on one
			// of the others brings it to 2.
			for (int i = 0;i < GeneralS.Length; i++)
			{
				if (GeneralS[i].ID <= 0)
				{
					continue;
				}
				if (IsAttacking(i) == true)
				{
					continue;
				}
				nItemNums++;
			}
			if (HasDefGeneral == true)
				nItemNums--;
            return nItemNums;
        }
    }

	//	擁有技能的士兵數
	public int TotalSkillGeneralNums
    {
        get
        {
			int nItemNums = 0;
			// Scans every slot, entry 0 included, and counts those whose HasSkill is true.
			for (int i = 0;i < GeneralS.Length; i++)
			{
				if (GeneralS[i].HasSkill == false)
				{
					continue;
				}
				nItemNums++;
			}
            return nItemNums;
        }
    }		
	
	//	擁有技能 且閒置的士兵數
	public int TotalRestAndSkillGeneralNums
    {
        get
        {
			int nItemNums = 0;
			for (int i = 0;i < GeneralS.Length; i++)
			{
				if (GeneralS[i].HasSkill == false)
				{
					continue;
				}
				// Rest means the slot is neither DefGeneral nor in any attack entry, as
				// GetGeneralStatus decides.
				if (GetGeneralStatus((ushort)i) == EGeneralStatus.Rest)
				{
					nItemNums++;
				}
			}
            return nItemNums;
        }
    }
	
	//	攻擊格目前的士兵數
	public int TotalAtkGeneralNums
    {
        get
        {
			int nItemNums = 0;
			// Counts nonzero attack entries without checking that they name occupied slots.
			for (int i = 0; i < AtkGeneral.Length; i++)
			{
				if (AtkGeneral[i] > 0)
				{
					nItemNums++;
				}
			}
            return nItemNums;
        }
    }
	
	//	同等級的士兵數，不包含自己
	public int TotalSameClassGeneralNums(int index)
	{
		// Needs Main.TableManager set and index inside GeneralS; an empty target slot gives 0. The
		// target's class comes from the table, but the other slots are compared by their
		// ClassLevel.
		int result = 0;
		if (GeneralS[index].HasGeneral == false)
			return result;
		byte Class = Main.TableManager.GetGeneralData(GeneralS[index].GeneralID).GeneralClass;
		for (int _index = 0; _index < GeneralS.Length; _index++)
		{
			// ClassLevel of an empty slot can equal Class, so empty slots, index 0 included, are
			// skipped first.
			if (GeneralS[_index].HasGeneral == false) 	continue;
			if (GeneralS[_index].ClassLevel != Class) 	continue;
			if (_index == index) 						continue;
			result++;
		}
		return result;
	}

	//	符合升階條件的士兵數
	public int TotalEvolutionMaterials(int index)
	{
		int result = 0;
		if (GeneralS[index].HasGeneral == false)
			return result;
		// A slot counts as material when it is resting, has at least the target's EvolutionNeedLv,
		// matches the target's class by ClassLevel, and is not the target. Example: the target
		// needs Lv 30 at class 2; a resting Lv 35 slot with ClassLevel 2 counts, but the same slot
		// listed in AtkGeneral does not.
		int needLv = GeneralS[index].EvolutionNeedLv;
		byte Class = Main.TableManager.GetGeneralData(GeneralS[index].GeneralID).GeneralClass;
		for (int _index = 0; _index < GeneralS.Length; _index++)
		{
			if (GetGeneralStatus((ushort)_index) != EGeneralStatus.Rest) continue;           // 守備與進攻的不能當作材料
			if (GeneralS[_index].Lv < needLv) 	continue;
			if (GeneralS[_index].ClassLevel != Class) 	continue;
			if (_index == index) 						continue;
			result++;
		}
		return result;
	}
	
	public int MaxCapacity
    {
        get
        {
		    // Starts from parameter 73's N1, adds N3 once when DrogenLv reaches N2 and again when
		    // it reaches N4, adds BagPlusTimes times parameter 74's N2, and caps the total at 100.
		    // Example: N1 20, N3 5, N2 10, N4 20, DrogenLv 15, BagPlusTimes 2 and parameter 74's
		    // N2 5 give 20 + 5 + 10 = 35.
		    int num = (int)(Main.TableManager.GetParm(73).N1);
		    if (Main.SaveData.DrogenLv >= (int)Main.TableManager.GetParm(73).N2)
		    {
			    num += (int)Main.TableManager.GetParm(73).N3;
		    }
		    if (Main.SaveData.DrogenLv >= (int)Main.TableManager.GetParm(73).N4)
		    {
			    num += (int)Main.TableManager.GetParm(73).N3;
		    }
            num += BagPlusTimes * Main.TableManager.GetParm(74).N2;
            num = Math.Min(num, 100);
		    return num;
        }
    }
	
	public bool IsOverflow
	{
		get
		{
			// Uses >=, so a bag exactly at capacity already counts as overflowing.
			return TotalGeneralNums >= MaxCapacity;
		}
	}
	
	public bool ChkIdx(ushort idx, bool bSkipZeroIdx = false)
	{
		if (idx >= Define.GeneralMaxNum)
		{
			return false;
		}
		// idx is unsigned, so this test only catches 0.
		if (!bSkipZeroIdx && idx <= 0)
		{
			return false;
		}
		return true;
	}
	
	public bool ChkDecGeneral(ushort[] idx)
	{
		// Every index must be below GeneralMaxNum; 0 is accepted here, and an empty array passes.
		for (int i = 0; i < idx.Length; i++)
		{
			if (!ChkIdx(idx[i], true))
			{
				return false;
			}
		}
		return true;
	}
	
	public int GetMaterialExp()
	{
		int result = 0;
		int nMaterialsNum = 0;
		// Sums GainExp over the slot indexes listed in Main.UIManager.UIGeneral.Materials, so the
		// result follows the current UI selection; an empty selection gives 0.
		for (int i = 0; i < Main.UIManager.UIGeneral.Materials.Count; i++)
		{
			result += GeneralS[(int)Main.UIManager.UIGeneral.Materials[i]].GainExp;
			nMaterialsNum++;
		}
		return result;
	}
	
	public int GetMaterialGold()
	{
		int result = 0;
		int nMaterialsNum = 0;
		// Same walk as GetMaterialExp, summing CostGold instead.
		for (int i = 0; i < Main.UIManager.UIGeneral.Materials.Count; i++)
		{
			result += GeneralS[(int)Main.UIManager.UIGeneral.Materials[i]].CostGold;
			nMaterialsNum++;
		}
		return result;
	}
}
