/*
 * Loads every game data table from encrypted asset bundles into memory and serves keyed lookups
 * over them. The LoadData coroutine fetches each named .dat file through GetByteStream, which
 * downloads, decrypts and unpacks the file and records an MD5 of its bytes. It then hands the byte
 * stream to a per-table Check* method, which deserializes the records and fills a dictionary keyed
 * by ID, level, day or unit time; most tables are then copied into an array for whole-table
 * access. Most Get* methods read those dictionaries and return a blank or default record when a
 * key is absent, so callers get a value instead of an exception. A few methods combine tables with
 * save data and the server clock, such as the visible award list and newly reached achievements,
 * and one shared instance is reached through Inst; LoadData must complete before
 * RefreshAwardDataIndex or the table arrays are used, since those arrays stay null until then.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LanmeLor.Download;
using System.Reflection;
using LanmeLor.Memory;

//遊戲內的設定值
public class GlobalTable : IProgress
{
    /// <summary>
    /// Collects every distinct character found in the string fields of loaded records and of
    /// CONSTSTRING. Each character is appended once, in the order it is first seen. CalDicString is
    /// the method here that grows it.
    /// </summary>
    private string _dicString = string.Empty;

    public string DicString
    {
        get
        {
            return this._dicString;
        }
        // Assignment ignores the given value and resets the collected characters to empty, so
        // setting DicString works only as a way to clear it.
        set
        {
            this._dicString = string.Empty;
        }
    }

	//陣列:資料內容
	private DataInfo[] Table_DataInfo;
    //陣列:科技樹
    private TechnologyData[] Table_Technology;
	//陣列:動作值
	private ActionData[] Table_ActionData;
	//陣列:光影、特效值
	private LightData[] Table_LightData;
	//陣列:成就資訊
	private AchieveData[] Table_AchieveData;
    //陣列:獎勵內容
    private AwardData[] Table_AwardData;
	//陣列:主堡等級與提升立所需的英雄薪水
	private LevelData[] Table_LevelData;
	//陣列:指定單位等級與經驗右表
	private NpcLevelData[] Table_NPCLevelData;
    //陣列任務列表
    private MissionData[] Table_MissionData;
    //任務顯示對照表
    private MissionPointData[] Table_MissionPointData;
    //PVP地圖顯示對照表    
    private PVPMapItemData[] Table_PVPMapItemData;
    //PVP地圖資料
    private PVPMapData[] Table_PVPMapData;
    //PVPMapDragonStyle Data
    private PVPMapDragonStyle[] Table_PVPMapDragonStyle_Data;
    //公會地圖資料
    private GuildMapData[] Table_GuildMapData;
    //公會據點顯示對照表
    private MissionPointData[] Table_GuildPointData;
    //公會故事資料
    private GuildMapStory[] Table_GuildMapStory;
    //天賜禮包
    private GiftData[] Table_GiftData;
    //郵件訊息
    private MailData[] Table_MailData;
    /// <summary>
    /// Array copy of _SaleTimeMoneyIndex; MoneyPerSeconds reads its first element as the
    /// time-to-money rate, so that element decides the rate even when more rows were loaded.
    /// </summary>
    private SaleTimeMoney[] Table_SaleTimeMoney;
    //商品購買
    private SaleProductData[] Table_SaleProductData;
    //商品購買
    private SaleResourceData[] Table_SaleResourceData;
    //玩家等級定義表
    private PlayerLvData[] Table_PlayerLvData;
    //禁用字元
    private DirtyNameData[] Table_DirtyNameData;
    /// <summary>
    /// Deserialized from the 'base' file together with Table_PvpDefault and Table_ParmS, which are
    /// read back to back from one stream in that order.
    /// </summary>
    private RCreateRoleInit Table_CreateRoleInit;
    /// <summary>
    /// Its Parm entries are also indexed by No in _ParmSIndex, which GetParm reads.
    /// </summary>
    private RParmS Table_ParmS;
    private RPvpDefault Table_PvpDefault;
    /// <summary>
    /// Array copy of _GloriousBattleDataIndex, whose keys are the records' id field.
    /// </summary>
    private GloriousBattleData[] Table_GloriousBattleData;
    /// <summary>
    /// Array copy of _TimeToRubeDataIndex, exposed through the TimeToRube property.
    /// </summary>
    private RTimeToRube[] Table_TimeToRube;

    //General
    private TaskData[] Table_TaskData;
    private EffectData[] Table_EffectData;
    private HeroData[] Table_HeroData;
    private GuildSkillData[] Table_GuildSkillData;
    private ActivityData[] Table_ActivityData;
    private GeneralData[] Table_GeneralData;
    private GeneralSkillData[] Table_GeneralSkilData;
    private GeneralExpData[] Table_GeneralExpData;
    private TrojanShopData[] Table_TrojanShopData;
    private TrojanAwardData[] Table_TrojanAwardData;

    /// <summary>
    /// Beginner replay read from the 'BeginerReplay' file through the BufferHolder overload of
    /// GetByteStream. It stays null until the last step of LoadData, and if Deserialize throws it
    /// keeps the object created just before the read.
    /// </summary>
    private RDBReplay _BeginerReplay;

    /* 建立表單所使用的 dictionary */
    private Dictionary<byte, DataInfo> _DataInfoIndex
            = new Dictionary<byte, DataInfo>();
    /// <summary>
    /// Maps a required build item ID to the icon name shown for it. It is filled once by
    /// SetupNpcBuildNeedInfo right after DataInfo loads, and GetNpcBuildNeedInfo reads it.
    /// </summary>
    private Dictionary<ushort, string> _NPC_BuildNeedIndex
            = new Dictionary<ushort, string>();
    /// <summary>
    /// Technology records keyed by ID, also copied to Table_Technology for TechnologyPointTable.
    /// </summary>
    private Dictionary<ushort, TechnologyData> _TechnologyIndex
            = new Dictionary<ushort, TechnologyData>();
    /// <summary>
    /// Two-level index from NPCID to ActionID to ActionData, built inline by LoadData from the
    /// 'action' file. For a repeated NPCID and ActionID pair, the load logs an error and keeps the
    /// first record.
    /// </summary>
    private Dictionary<byte, Dictionary<byte, ActionData>> _ActionIndex
            = new Dictionary<byte, Dictionary<byte, ActionData>>();

	private Dictionary<ushort, LightData> _LightDataIndex
			= new Dictionary<ushort, LightData> ();
	/// <summary>
	/// Item records keyed by item ID. No array copy is made, and GetItemData is its public
	/// accessor.
	/// </summary>
	private Dictionary<ushort, ItemData> _ItemDataIndex
			= new Dictionary<ushort, ItemData> ();
    /// <summary>
    /// Achievements grouped by Group, then by LV within each group. GetNewAchieveData walks it as
    /// groups 1 to the group count and levels 1 to 3.
    /// </summary>
    private Dictionary<byte, Dictionary<byte, AchieveData>> _AchieveDataGroupIndex
                = new Dictionary<byte, Dictionary<byte, AchieveData>>();
    /// <summary>
    /// Flat index by achievement ID. A duplicate ID is skipped before it reaches the group index,
    /// so the group index holds only records that are also here.
    /// </summary>
    private Dictionary<ushort, AchieveData> _AchieveDataIndex
                = new Dictionary<ushort, AchieveData>();
    /// <summary>
    /// Award records keyed by ID as read from the 'Award' file, before any date or flag filtering.
    /// </summary>
    private Dictionary<ushort, AwardData> _AwardDataIndex
                = new Dictionary<ushort, AwardData>();
    /// <summary>
    /// Awards that passed RefreshAwardDataIndex's filters for the current server time and flags.
    /// GetAwardData indexes it by position, not by award ID. LoadData clears it, and it stays empty
    /// until the first refresh.
    /// </summary>
    private List<AwardData> _AwardDataList
                = new List<AwardData>();
    /// <summary>
    /// IDs of passing awards whose MarkID is at or below zero. The refresh adds an ID at most once,
    /// and nothing in this class removes one.
    /// </summary>
    private List<ushort> _AwardMessage = new List<ushort>();

    public int GetAwardCount
    {
        get { return this._AwardDataList.Count; }
    }

    public int GetAwardMessageCount
    {
        get { return this._AwardMessage.Count; }
    }

    /// <summary>
    /// Removes an award from the visible list if it is present. Every exclusion branch of
    /// RefreshAwardDataIndex calls it, so an award that stops qualifying drops out on the next
    /// refresh.
    /// </summary>
    private void RemoveAward(AwardData award)
    {
        if (this._AwardDataList.Contains(award))
        {
            this._AwardDataList.Remove(award);
        }
    }

    /// <summary>
    /// Rebuilds the visible award list from Table_AwardData against the server clock and the
    /// player's flags. The loop reads Table_AwardData directly, so LoadData must have run first.
    /// Each award is either removed and skipped at the first failing check, or reaches the end,
    /// where it is inserted at the front of the list if it is not already there. Awards already
    /// present keep their position and new ones go to index 0, so the list does not follow table
    /// order.
    /// </summary>
    public void RefreshAwardDataIndex()
    {
        // Server time is turned into an OLE Automation date value, a double counting fractional
        // days, and Start_Time and End_Time are compared against it below.
        System.DateTime now = GlobalFunction.ServerDateTime;
        double iNowSecond = now.ToOADate();
        foreach (var award in this.Table_AwardData)
        {
            // 排除非當下發送的道具
            if (award.JudgeMarkID > 65535)
            {
                // A JudgeMarkID above the ushort range excludes the award outright, whatever its
                // dates or flags.
                RemoveAward(award);
                continue;
            }
            // MarkID gets the same cut-off, so both IDs must lie in 0 to 65535 for the award to be
            // checked further.
            if (award.MarkID > 65535)
            {
                RemoveAward(award);
                continue;
            }

            // 排除已過期
            if (award.End_Time < iNowSecond)
            {
                // Both time bounds are inclusive: an award whose End_Time or Start_Time equals the
                // current value still passes these two checks.
                RemoveAward(award);
                continue;
            }

            // 排除尚未開始
            if (award.Start_Time > iNowSecond)
            {
                RemoveAward(award);
                continue;
            }

            //發送條件不為零，且是永久標記，且標記為0 ，表示不用存檔
            if (award.JudgeMarkID != 0 && award.JudgeMarkID < 10000 && !Main.SaveData.FlagS.GetFlag_Infinity(award.JudgeMarkID))
            {
                // A JudgeMarkID from 1 to 9999 names a permanent flag that must already be set;
                // while the flag is unset, the award stays hidden.
                RemoveAward(award);
                continue;
            }

            //發送條件不為零，且是temp標記
            if (award.JudgeMarkID != 0 && award.JudgeMarkID >= 10000)
            {
                // A JudgeMarkID of 10000 or more goes through the temporary flags. The flag must
                // exist, and when TagNumber is nonzero its EvntStatus must equal TagNumber.
                // Example: TagNumber 3 with EvntStatus 2 removes the award, while TagNumber 0
                // accepts any status.
                RDBFlagTmpType type = new RDBFlagTmpType();
                int index = Main.SaveData.FlagS.FindFlagT_Idx(award.JudgeMarkID);
                if (!Main.SaveData.FlagS.GetFlag_Temporary(index, out type,false))
                {
                    RemoveAward(award);
                    continue;
                }
                else
                {
                    if (award.TagNumber != 0 && type.EvntStatus != award.TagNumber)
                    {
                        RemoveAward(award);
                        continue;
                    }
                }
            }
            // For a MarkID from 1 to 9999, a permanent flag that is already set means this award
            // was handled before, so it is hidden.
            if (award.MarkID > 0 && award.MarkID < 10000)
            {
                if (Main.SaveData.FlagS.GetFlag_Infinity(award.MarkID))
                {
                    RemoveAward(award);
                    continue;
                }
                
                // An award whose first item ID is 0 carries no item. The flag is set and the award
                // ID is sent to the server at once, and the award is removed instead of listed; on
                // later refreshes the set flag hides it at the check above. Items must hold at
                // least one element here.
                if (award.Items[0].ItemId == 0)
                {
                    Main.SaveData.FlagS.SetFlag_Infinity(award.MarkID, true);
                    Main.NetManage.SendMsg_004_006(award.ID);
                    RemoveAward(award);
                    continue;
                }
            }

            // A MarkID of 10000 and up follows the same pattern with a temporary flag: an existing
            // flag hides the award, and an item-less award sets the flag, is reported to the
            // server and removed.
            if (award.MarkID >= 10000)
            {
                RDBFlagTmpType type = new RDBFlagTmpType();
                int index = Main.SaveData.FlagS.FindFlagT_Idx(award.MarkID);
                if (Main.SaveData.FlagS.GetFlag_Temporary(index, out type, false))
                {
                    RemoveAward(award);
                    continue;
                }

                if (award.Items[0].ItemId == 0)
                {
                    Main.SaveData.FlagS.SetFlag_Temporary(award.MarkID);
                    Main.NetManage.SendMsg_004_006(award.ID);
                    RemoveAward(award);
                    continue;
                }
            }

            // Awards with no mark ID to record are queued in _AwardMessage as well as being
            // listed.
            if (award.MarkID <= 0)
            {
                if (!this._AwardMessage.Contains(award.ID))
                    this._AwardMessage.Add(award.ID);   // 會跳出視窗詢問
            }

            // Inserting at 0 puts each newly qualifying award ahead of those already listed. The
            // Contains check keeps repeated refreshes from adding the same entry twice.
            if (!this._AwardDataList.Contains(award))
                this._AwardDataList.Insert(0, award);

            //FS#60382 HOTFIX改動有會消失的ICON
            if (award.JudgeMarkID == 20004 || award.JudgeMarkID == 20005 || award.JudgeMarkID == 20006)
            {
                // The TodayDragon key is handled for every award that gets this far. An award with
                // JudgeMarkID 20004, 20005 or 20006 creates the key with int.MinValue if it is
                // missing. Any other award deletes the key when it holds a value that is neither
                // today's day number nor int.MinValue. The key's final state therefore depends on
                // the order in which awards are processed.
                if (!PlayerPrefs.HasKey("TodayDragon"))
                {
                    PlayerPrefs.SetInt("TodayDragon", int.MinValue);
                    PlayerPrefs.Save();
                }
            }
            else if (PlayerPrefs.HasKey("TodayDragon"))
            {
                if (PlayerPrefs.GetInt("TodayDragon") != GlobalFunction.ServerDateTime.Day  && PlayerPrefs.GetInt("TodayDragon") != int.MinValue)
                {
                    PlayerPrefs.DeleteKey("TodayDragon");
                }
            }
        }
    }
	
	//劍姬寶庫
	public List<TrojanShopData> GetTrojanLimitTime()
    {
        // Collects Weight-0 shop entries with a nonzero ID, skipping an entry whose Start_Time
        // equals that of the entry added just before it. Example: start times 5, 5, 7, 5 in table
        // order yield the entries with 5, 7, 5. Because time starts at 0, an entry with Start_Time
        // 0 is skipped as well. The result is an empty list when the table is not loaded.
        double time = 0;
        List<TrojanShopData> trojanList = new List<TrojanShopData>();
        if (this.Table_TrojanShopData != null)
        {
            foreach (var data in Table_TrojanShopData)
            {
                if (data.ID == 0)
                {
                    continue;
                }
                if (data.Weight != 0)
                {
                    continue;
                }
                if (data.Start_Time == time)
                {
                    continue;
                }
                if (trojanList.Contains(data))
                {
                    continue;
                }
                time = data.Start_Time;
                trojanList.Add(data);
            }
        }
        return trojanList;
    }

    /// <summary>
    /// Castle-level records keyed by Lv; GetLevelData falls back to an initialized blank record on
    /// a miss.
    /// </summary>
    private Dictionary<byte, LevelData> _LevelDataIndex
                = new Dictionary<byte, LevelData>();
    /// <summary>
    /// NPC level tables keyed by npcID, read through GetNPCLevelData and the GetNpcLevelTableData
    /// methods.
    /// </summary>
    private Dictionary<byte, NpcLevelData> _NPCDataIndex
                = new Dictionary<byte, NpcLevelData>();
    private Dictionary<byte, MissionData> _MissionDataIndex
                = new Dictionary<byte, MissionData>();
    /// <summary>
    /// Mission display points keyed by ID, read from the 'mission' file right after the mission
    /// records.
    /// </summary>
    private Dictionary<ushort, MissionPointData> _MissionPointDataIndex
                = new Dictionary<ushort, MissionPointData>();
    private Dictionary<byte, PVPMapItemData> _PVPMapItemDataIndex
                = new Dictionary<byte, PVPMapItemData>();
    private Dictionary<byte, PVPMapData> _PVPMapDataIndex
                = new Dictionary<byte, PVPMapData>();
    private Dictionary<byte, PVPMapDragonStyle> _PVPMapDragonStyleDataIndex
                = new Dictionary<byte, PVPMapDragonStyle>();
    private Dictionary<byte, GuildMapData> _GuildMapDataIndex
                = new Dictionary<byte, GuildMapData>();
    /// <summary>
    /// Guild display points share the MissionPointData type and checker with mission points but
    /// come from the 'guildmap' file.
    /// </summary>
    private Dictionary<ushort, MissionPointData> _GuildPointDataIndex
                = new Dictionary<ushort, MissionPointData>();
    private Dictionary<byte, GuildMapStory> _GuildMapStoryIndex
                = new Dictionary<byte, GuildMapStory>();
    private Dictionary<byte, GiftData> _GiftDataIndex
                = new Dictionary<byte, GiftData>();
    private Dictionary<ushort, MailData> _MailDataIndex
                = new Dictionary<ushort, MailData>();
    /// <summary>
    /// Keyed by UnitTime rather than by an ID, so two rows with the same unit time keep only the
    /// first.
    /// </summary>
    private Dictionary<byte, SaleTimeMoney> _SaleTimeMoneyIndex
                = new Dictionary<byte, SaleTimeMoney>();
    private Dictionary<byte, SaleProductData> _SaleProductDataIndex
                = new Dictionary<byte, SaleProductData>();
    /// <summary>
    /// Keyed by CastleLv; the castle-level lookups and the DrogenLv lookup both read this one
    /// index.
    /// </summary>
    private Dictionary<byte, SaleResourceData> _SaleResourceDataIndex
                = new Dictionary<byte, SaleResourceData>();
    /// <summary>
    /// Sale products keyed by their store product ID string. Products with an empty or "0"
    /// ProductID are left out, and when a ProductID repeats the first product wins.
    /// </summary>
    private Dictionary<string, SaleProductData> _IAP_SaleProductDataIndex
                = new Dictionary<string, SaleProductData>();
    /// <summary>
    /// Built from products with LimitKind above zero, keyed by the product's byte ID. Each entry
    /// gets a DynaFlagID counting up from 20051, in the enumeration order of _SaleProductDataIndex.
    /// </summary>
    private Dictionary<ushort, LimitSP_Data> _LimitSP_DataIndex
                = new Dictionary<ushort, LimitSP_Data>();
    private Dictionary<ushort, PlayerLvData> _PlayerLvDataIndex
                = new Dictionary<ushort, PlayerLvData>();
    private Dictionary<ushort, DirtyNameData> _DirtyNameDataIndex
                = new Dictionary<ushort, DirtyNameData>();
    /// <summary>
    /// Parm entries from the 'base' file keyed by No; for a repeated No the first entry wins.
    /// </summary>
    private Dictionary<byte, RParm> _ParmSIndex
                = new Dictionary<byte, RParm>();
    /// <summary>
    /// Keyed by the record's id field; GetGloriousBattleData and GetGloriousBattleDataByDLV both
    /// look up this index.
    /// </summary>
    private Dictionary<byte, GloriousBattleData> _GloriousBattleDataIndex
                = new Dictionary<byte, GloriousBattleData>();
    private Dictionary<ushort, RTimeToRube> _TimeToRubeDataIndex
                = new Dictionary<ushort, RTimeToRube>();
    /// <summary>
    /// Random-name parts keyed by ID; GetRandomName copies the values into an array on each call.
    /// </summary>
    private Dictionary<ushort, NameRandomData> _NameRandomDataIndex
                = new Dictionary<ushort, NameRandomData>();

    /// <summary>
    /// MD5 of each fetched data file's bytes, keyed by the dataName passed to GetByteStream.
    /// GetCheckMd5 reports the entries named in GLOBALCONST.CHECKDATA, in that list's order.
    /// </summary>
    private Dictionary<string, string> Table_MD5 = new Dictionary<string, string>();

    /// <summary>
    /// Drop tables from the 'drop' file, kept only as indexes with no array copy.
    /// </summary>
    private Dictionary<byte, RDropData> _DropIndex
                = new Dictionary<byte, RDropData>();
    /// <summary>
    /// Keyed by item ID; GetDropItemData returns a new blank record on a miss.
    /// </summary>
    private Dictionary<ushort, RDropItemData> _DropItemIndex
                = new Dictionary<ushort, RDropItemData>();

    //Gereral
    private Dictionary<byte , TaskData> _TaskIndex
                = new Dictionary<byte, TaskData>();
    private Dictionary<ushort, EffectData> _EffectIndex
                = new Dictionary<ushort,EffectData>();
    private Dictionary<byte , HeroData> _HeroIndex
                = new Dictionary<byte, HeroData>();
    private Dictionary<ushort , GuildSkillData> _SkillIndex
                = new Dictionary<ushort, GuildSkillData>();
    private Dictionary<byte, ActivityData> _ActivityIndex
                = new Dictionary<byte, ActivityData>();
    /// <summary>
    /// Merge recipes keyed by recipe key. The three caches below are derived from it once, right
    /// after it loads.
    /// </summary>
    private Dictionary<ushort, MergeData> _MergeIndex
               = new Dictionary<ushort, MergeData>();
    /// <summary>
    /// For aType 0 recipes, maps BaseItemID to an inner map from StuffID6 to recipe key;
    /// GetMergeMaterialByBaseID returns the inner map.
    /// </summary>
    private Dictionary<ushort, Dictionary<ushort, ushort>> _MergeCacheIndex = new Dictionary<ushort, Dictionary<ushort, ushort>>();
    /// <summary>
    /// For aType 0 recipes, maps the result ItemID to a recipe key, keeping the first recipe seen
    /// for each ItemID.
    /// </summary>
    private Dictionary<ushort, ushort> _MergeCacheIndex2 = new Dictionary<ushort, ushort>();
    /// <summary>
    /// For aType 1 recipes, maps the result ItemID to a recipe key; its Count is what
    /// GetSummonResultNums reports.
    /// </summary>
    private Dictionary<ushort, ushort> _MergeCacheIndex3 = new Dictionary<ushort, ushort>();

    private Dictionary<ushort, GeneralData> _GeneralIndex = new Dictionary<ushort, GeneralData>();
    private Dictionary<ushort, GeneralSkillData> _GeneralSkillIndex = new Dictionary<ushort, GeneralSkillData>();
    private Dictionary<byte, GeneralExpData> _GeneralExpIndex = new Dictionary<byte, GeneralExpData>();

    private Dictionary<ushort, TrojanShopData> _TrojanShopIndex = new Dictionary<ushort, TrojanShopData>();
    private Dictionary<ushort, TrojanAwardData> _TrojanAwardIndex = new Dictionary<ushort, TrojanAwardData>();    

    /* 建立表單所使用的 dictionary (end) */
    public DataInfo[] DataTable
    {
        get
        {
            return this.Table_DataInfo;
        }
    }

    /// <summary>
    /// Builds a TroopData for each of the first 35 DataInfo entries whose tech-tree entry is
    /// opened, then orders the list by team position. Table_DataInfo must hold at least 35 entries,
    /// or the loop throws. An ETeamPos value outside the three cases leaves the list in table
    /// order.
    /// </summary>
    public List<TroopData> SortTroopData(UI_EventShop.ETeamPos teamPos)
    {
        List<TroopData> list = new List<TroopData>();
        for (int i = 0; i < 35; i++)
        {
            if (!Main.SaveData.IsTechTreeOpend(Table_DataInfo[i].ID))
                continue;
            TroopData troop = new TroopData();
            troop.ID = Table_DataInfo[i].ID;
            troop.ArmyType = Table_DataInfo[i].ArmyType;
            list.Add(troop);
        }
        switch (teamPos)
        {
            case UI_EventShop.ETeamPos.Front:
                list.Sort(new Comparison<TroopData>(SortCompare1<TroopData>));
                break;
            case UI_EventShop.ETeamPos.Middle:
                list.Sort(new Comparison<TroopData>(SortCompare2<TroopData>));
                break;
            case UI_EventShop.ETeamPos.Back:
                list.Sort(new Comparison<TroopData>(SortCompare3<TroopData>));
                break;
        }
        return list;
    }

    /// <summary>
    /// Front order: higher class level first, then higher TroopSLv, then lower ArmyType. The opened
    /// checks would put opened troops before unopened ones, though SortTroopData passes only opened
    /// troops. Any exception, such as an ID outside TroopSLv, makes the pair compare equal.
    /// </summary>
    private int SortCompare1<T>(T i1, T i2) where T : TroopData
    {
        try
        {
            TroopData t1 = (TroopData)i1;
            TroopData t2 = (TroopData)i2;
            byte tcl1 = GlobalFunction.GetTroopClassLevel(t1.ID);
            byte tcl2 = GlobalFunction.GetTroopClassLevel(t2.ID);
            // TroopSLv is indexed directly by troop ID, so every ID must be below its length.
            byte sl1 = Main.SaveData.Tech_Tree.TroopSLv[t1.ID];
            byte sl2 = Main.SaveData.Tech_Tree.TroopSLv[t2.ID];

            if (Main.SaveData.IsTechTreeOpend(t1.ID) && !Main.SaveData.IsTechTreeOpend(t2.ID))
                return -1;
            if (!Main.SaveData.IsTechTreeOpend(t1.ID) && Main.SaveData.IsTechTreeOpend(t2.ID))
                return 1;
            if (!Main.SaveData.IsTechTreeOpend(t1.ID) && !Main.SaveData.IsTechTreeOpend(t2.ID))
                return 0;

            if (tcl1 > tcl2) return -1;
            if (tcl1 < tcl2) return 1;
            if (sl1 > sl2) return -1;
            if (sl1 < sl2) return 1;
            if (t1.ArmyType > t2.ArmyType) return +1;
            if (t1.ArmyType < t2.ArmyType) return -1;
            return 0;
        }
        catch
        {
            return 0;
        }
    }
    /// <summary>
    /// Middle order: the same class-level and TroopSLv keys as SortCompare1, but ArmyType ties go
    /// 2, then 4, then 5, then the remaining types ascending. Traced: 4 against 2 returns +1, so 2
    /// comes first; 5 against 1 returns -1, so 5 comes first; 3 against 1 returns +1, so 1 comes
    /// first.
    /// </summary>
    private int SortCompare2<T>(T i1, T i2) where T : TroopData
    {
        try
        {
            TroopData t1 = (TroopData)i1;
            TroopData t2 = (TroopData)i2;
            byte tcl1 = GlobalFunction.GetTroopClassLevel(t1.ID);
            byte tcl2 = GlobalFunction.GetTroopClassLevel(t2.ID);
            byte sl1 = Main.SaveData.Tech_Tree.TroopSLv[t1.ID];
            byte sl2 = Main.SaveData.Tech_Tree.TroopSLv[t2.ID];

            if (Main.SaveData.IsTechTreeOpend(t1.ID) && !Main.SaveData.IsTechTreeOpend(t2.ID))
                return -1;
            if (!Main.SaveData.IsTechTreeOpend(t1.ID) && Main.SaveData.IsTechTreeOpend(t2.ID))
                return 1;
            if (!Main.SaveData.IsTechTreeOpend(t1.ID) && !Main.SaveData.IsTechTreeOpend(t2.ID))
                return 0;

            if (tcl1 > tcl2) return -1;
            if (tcl1 < tcl2) return 1;
            if (sl1 > sl2) return -1;
            if (sl1 < sl2) return 1;
            if (t1.ArmyType > t2.ArmyType)
            {
                //同軍種，防空>魔法(弓)>騎兵>重步>近戰
                if (t1.ArmyType == 2) 
                    return -1;
                if (t1.ArmyType == 4 && t2.ArmyType != 2) 
                    return -1;
                if (t1.ArmyType == 5)
                {
                    if (t2.ArmyType != 4 && t2.ArmyType != 2) 
                        return -1;
                }
                return +1;
            }
            // Mirror of the branch above with the roles swapped, so compare(a, b) and compare(b,
            // a) give opposite signs, as List.Sort expects.
            if (t1.ArmyType < t2.ArmyType)
            {
                if (t2.ArmyType == 2) 
                    return 1;
                if (t2.ArmyType == 4 && t1.ArmyType != 2) 
                    return 1;
                if (t2.ArmyType == 5)
                {
                    if (t1.ArmyType != 4 && t1.ArmyType != 2) 
                        return 1;
                }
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
    /// Back order: the same keys, but ArmyType ties go 4, then 5, then the rest ascending. Traced:
    /// 5 against 4 returns +1, so 4 leads; 1 against 5 returns +1, so 5 leads; 3 against 1 returns
    /// +1, so 1 leads.
    /// </summary>
    private int SortCompare3<T>(T i1, T i2) where T : TroopData
    {
        try
        {
            TroopData t1 = (TroopData)i1;
            TroopData t2 = (TroopData)i2;
            byte tcl1 = GlobalFunction.GetTroopClassLevel(t1.ID);
            byte tcl2 = GlobalFunction.GetTroopClassLevel(t2.ID);
            byte sl1 = Main.SaveData.Tech_Tree.TroopSLv[t1.ID];
            byte sl2 = Main.SaveData.Tech_Tree.TroopSLv[t2.ID];

            if (Main.SaveData.IsTechTreeOpend(t1.ID) && !Main.SaveData.IsTechTreeOpend(t2.ID))
                return -1;
            if (!Main.SaveData.IsTechTreeOpend(t1.ID) && Main.SaveData.IsTechTreeOpend(t2.ID))
                return 1;
            if (!Main.SaveData.IsTechTreeOpend(t1.ID) && !Main.SaveData.IsTechTreeOpend(t2.ID))
                return 0;

            if (tcl1 > tcl2) return -1;
            if (tcl1 < tcl2) return 1;
            if (sl1 > sl2) return -1;
            if (sl1 < sl2) return 1;
            if (t1.ArmyType > t2.ArmyType)
            {
                //同軍種，近戰>重步>騎兵，魔法(弓)>防空
                if (t1.ArmyType == 4) 
                    return -1;
                if (t1.ArmyType == 5 && t2.ArmyType != 4) 
                    return -1;
                return 1;
            }
            if (t1.ArmyType < t2.ArmyType)
            {
                if (t2.ArmyType == 4) 
                    return 1;
                if (t2.ArmyType == 5 && t1.ArmyType != 4) 
                    return 1;
                return -1;
            }
            return 0;
        }
        catch
        {
            return 0;
        }
    }

    public AchieveData[] AchieveTable
    {
        get
        {
            return this.Table_AchieveData;
        }
    }

    public int DataInfoCount
    {
        get { return this._DataInfoIndex.Count; }
    }

    public TechnologyData[] TechnologyPointTable
    {
        get
        {
            return this.Table_Technology;
        }
    }

    public MissionData[] MissionTable
    {
        get
        {
            return this.Table_MissionData;
        }
    }

    public AwardData[] AwardDataTable
    {
        get
        {
            return this.Table_AwardData;
        }
    }
    public int MissionDataCount
    {
        get { return this._MissionDataIndex.Count; }
    }


    public MissionPointData[] MissionPointTable
    {
        get
        {
            return this.Table_MissionPointData;
        }
    }

    public PVPMapData[] PVPMapData
    {
        get { return Table_PVPMapData; }
    }

    public PVPMapDragonStyle[] PVPMapDragonStyle_Data
    {
        get { return Table_PVPMapDragonStyle_Data; }
    }

    public GuildMapData[] GuildMapTable
    {
        get
        {
            return this.Table_GuildMapData;
        }
    }

    public MissionPointData[] GuildPointTable
    {
        get
        {
            return this.Table_GuildPointData;
        }
    }

    public GuildMapStory[] GuildMapStoryTable
    {
        get
        {
            return this.Table_GuildMapStory;
        }
    }

    public DirtyNameData[] DirtyNameData
    {
        get
        { 
            return this.Table_DirtyNameData;
        }
            
    }


    public GloriousBattleData[] GloriousBattleTable
    {
        get { return Table_GloriousBattleData; }
    }

    public TrojanShopData[] TrojanShopTable
    {
        get
        {
            return Table_TrojanShopData;
        }
    }
    /// <summary>
    /// Returns an initialized blank record when the table has not loaded or the ID is absent.
    /// </summary>
    public GloriousBattleData GetGloriousBattleData(byte ID)
    {
        GloriousBattleData temp = new GloriousBattleData();
        temp.Init();
        if (Table_GloriousBattleData == null) return temp;
        if (this._GloriousBattleDataIndex.ContainsKey(ID) == false)
		{
            return temp;
		}
        return this._GloriousBattleDataIndex[ID];
    }

    /// <summary>
    /// Uses DLV as a key into the same id-keyed index that GetGloriousBattleData reads, with the
    /// same blank-record fallback.
    /// </summary>
    public GloriousBattleData GetGloriousBattleDataByDLV(byte DLV)
    {
        GloriousBattleData temp = new GloriousBattleData();
        temp.Init();
        if (Table_GloriousBattleData == null) return temp;
        if (this._GloriousBattleDataIndex.ContainsKey(DLV) == false)
        {
            return temp;
        }
        return this._GloriousBattleDataIndex[DLV];
    }

    public RTimeToRube[] TimeToRube
    {
        get { return Table_TimeToRube; }
    }

    public int TimeToRubeDataCount
    {
        get { return this._TimeToRubeDataIndex.Count; }
    }

    public int DirtyNameDataCount
    {
        get { return this._DirtyNameDataIndex.Count; }
    }
    public int GetAchieveGroupCount
    {
        get { return this._AchieveDataGroupIndex.Count; }
    }
    public int GetAchieveCount
    {
        get { return this._AchieveDataIndex.Count; }
    }
    public int GiftDataCount
    {
        get { return this._GiftDataIndex.Count; }
    }

	/// <summary>
	/// Makes two passes over GLOBALCONST.CHECKDATA. The first counts the names present in Table_MD5
	/// to size the array, and the second fills Name and Md5 pairs in CHECKDATA order. On return,
	/// count equals the array length, and a name that was never fetched is left out.
	/// </summary>
	public RNet_CheckFile[] GetCheckMd5(ref byte count)
	{
		count = 0;
		for (int ix = 0; ix < GLOBALCONST.CHECKDATA.Length; ++ix) {
			string md5 = string.Empty;
            if (this.Table_MD5.TryGetValue(GLOBALCONST.CHECKDATA[ix], out md5)) {
				count++;
			}
		}

		RNet_CheckFile[] files = new RNet_CheckFile[count];
		count = 0;
		for (int ix = 0; ix < GLOBALCONST.CHECKDATA.Length; ++ix) {
			string md5 = string.Empty;
            if (this.Table_MD5.TryGetValue(GLOBALCONST.CHECKDATA[ix], out md5)) {
				files[count].Name = GLOBALCONST.CHECKDATA[ix];
				files[count].Md5 = md5;
				count++;
			}
		}
		return files;
	}

    // 送出檢查檔案MD5改由POTOCOL儲存
    public byte[] GetCheckMd5()
    {
        // Packs the same name and MD5 pairs as the overload above into bytes: a leading count
        // byte, then each present name and its MD5, both written by WriteStringByByte. Example:
        // two present files give [2][name1][md5_1][name2][md5_2].
        ByteArrayBuffer tSaveData = new ByteArrayBuffer();
        int count = 0;
        for (int ix = 0; ix < GLOBALCONST.CHECKDATA.Length; ++ix)
        {
            string md5 = string.Empty;
            if (this.Table_MD5.TryGetValue(GLOBALCONST.CHECKDATA[ix], out md5))
            {
                tSaveData.WriteStringByByte(GLOBALCONST.CHECKDATA[ix]);
                tSaveData.WriteStringByByte(md5);
                count++;
            }
        }
        byte[] tEndData = tSaveData.ReadAllData();
        byte[] tData = new byte[tEndData.Length + 1];
        // When nothing matched, nothing is copied, and the result is a zeroed array one byte
        // longer than the buffer's data, so its leading count reads 0.
        if (count != 0)
        {
            tEndData.CopyTo(tData, 1);
            tData[0] = (byte)count;
        }
        return tData;
    }

    public RDBReplay GetBeginerReplay
    {
        get { return this._BeginerReplay; }
    }

    /* 使用 index 查表 */
    /* 備註：檢查是否建立 index 且是否找到表單 */
    public DataInfo GetDataInfo(byte ID)
    {
        // A miss here yields a fresh record with Init applied. Most lookups below handle a miss
        // the same way, while a few return default(T) without Init instead.
        DataInfo temp = new DataInfo();
        temp.Init();
        if (this.Table_DataInfo == null) return temp;
        if (this._DataInfoIndex == null) return temp;
        if (this._DataInfoIndex.ContainsKey(ID) == false)
        {
            return temp;
        }
        return this._DataInfoIndex[ID];
    }

    /// <summary>
    /// Returns the icon name registered for a build-required item, or an empty string for an item
    /// that SetupNpcBuildNeedInfo did not register.
    /// </summary>
    public string GetNpcBuildNeedInfo(ushort aID)
    {
        if (this._NPC_BuildNeedIndex.ContainsKey(aID) == false)
        {
            return string.Empty;
        }
        return this._NPC_BuildNeedIndex[aID];
    }

    /// <summary>
    /// Runs once after DataInfo loads. For each DataInfo with a positive Build_NeedItem, only ID 37
    /// registers an icon; every other ID falls to the default case and is skipped. Two registered
    /// entries with the same Build_NeedItem would make Add throw.
    /// </summary>
    private void SetupNpcBuildNeedInfo()
    {
        string tTemp = string.Empty;
        foreach (KeyValuePair<byte, DataInfo> tDataInfo in this._DataInfoIndex)
        {
            if (tDataInfo.Value.Build_NeedItem <= 0)
            {
                continue;
            }
            switch (tDataInfo.Value.ID)
            {
                case 37: //資源建物 - 需求道具ICON
                    tTemp = "ICON_058";
                    break;
                default:
                    continue;
            }
            if (tTemp.CompareTo(string.Empty) == 0)
            {
                continue;
            }
            this._NPC_BuildNeedIndex.Add((ushort)tDataInfo.Value.Build_NeedItem, tTemp);
        }
    }

    /// <summary>
    /// Two-step lookup, first by NPCID and then by ActionID within that NPC. A miss at either level
    /// returns an initialized blank action.
    /// </summary>
    public ActionData GetActionData(byte NPCID, byte ActionID)
    {
        ActionData temp = new ActionData();
        temp.Init();
        if (this._ActionIndex == null) return temp;
        if (this._ActionIndex.ContainsKey(NPCID) == false)
        {
            return temp;
        }
        if (this._ActionIndex[NPCID].ContainsKey(ActionID) == false)
        {
            return temp;
        }
        return this._ActionIndex[NPCID][ActionID];
    }

	public LightData GetLightData(ushort ID)
	{
		LightData temp = new LightData ();
		temp.Init ();
		if (this._LightDataIndex == null) return temp;
		if (this._LightDataIndex.ContainsKey (ID) == false)
		{
			return temp;
		}
		return this._LightDataIndex [ID];
	}

    public LevelData GetLevelData(byte Level)
    {
        LevelData temp = new LevelData();
        temp.Init();
        if (this._LevelDataIndex == null) return temp;
        if (this._LevelDataIndex.ContainsKey(Level) == false)
        {
            return temp;
        }
        return this._LevelDataIndex[Level];
    }

    /// <summary>
    /// Private base for the three public methods below, which index its Level array at the position
    /// GlobalFunction.GetLVGap computes for a unit and level.
    /// </summary>
    private NpcLevelData GetNPCLevelData(byte NPC_ID)
    {
        NpcLevelData temp = new NpcLevelData();
        temp.Init();
        if (this._NPCDataIndex == null) return temp;
        if (this._NPCDataIndex.ContainsKey(NPC_ID) == false)
        {
            return temp;
        }
        return this._NPCDataIndex[NPC_ID];
    }

    /// <summary>
    /// Uses the level the caller passes in.
    /// </summary>
    public NpcLevelTableData GetNpcLevelTableData(byte unitId, byte unitLevel)
    {
        return this.GetNPCLevelData(unitId).Level[GlobalFunction.GetLVGap(unitId, unitLevel)];
    }
    /// <summary>
    /// Reads the unit's current level from TroopSLv; a unit ID at or past that array's length falls
    /// back to level 0.
    /// </summary>
    public NpcLevelTableData GetNpcLevelTableDataByCurrentLv(byte unitId)
    {
        byte unitLV = 0;
        if (unitId >= 0 && unitId < Main.SaveData.Tech_Tree.TroopSLv.Length)            
        {
            unitLV = Main.SaveData.Tech_Tree.TroopSLv[unitId];
        }
        return this.GetNPCLevelData(unitId).Level[GlobalFunction.GetLVGap(unitId, unitLV)];
    }
    /// <summary>
    /// Works like the current-level method, but adds one level when GlobalFunction.CheckCanLVUp
    /// allows it. When CheckCanLVUp returns false, it returns the same row as the current-level
    /// method.
    /// </summary>
    public NpcLevelTableData GetNpcLevelTableDataByNextLv(byte unitId)
    {
        byte unitLV = 0;
        if (unitId >= 0 && unitId < Main.SaveData.Tech_Tree.TroopSLv.Length)
        {
            unitLV = Main.SaveData.Tech_Tree.TroopSLv[unitId];
        }
        if (GlobalFunction.CheckCanLVUp(unitId,unitLV))
        {
            unitLV++;
        }
        return this.GetNPCLevelData(unitId).Level[GlobalFunction.GetLVGap(unitId, unitLV)];
    }
    /// <summary>
    /// A miss returns an ItemData named "Unknown", while a null index returns a plain new ItemData.
    /// </summary>
    public ItemData GetItemData(ushort itemID)
	{
		if(this._ItemDataIndex == null)
		{
			return new ItemData();
		}

		if(this._ItemDataIndex.ContainsKey(itemID))
		{
			return this._ItemDataIndex[itemID];
		}
		else
		{
			return new ItemData() { Name = "Unknown" };
		}
	}

    /// <summary>
    /// Returns a new RDropItemData without Init on a miss.
    /// </summary>
    public RDropItemData GetDropItemData(ushort itemID)
    {
        if (this._DropItemIndex == null)
        {
            return new RDropItemData();
        }

        if (this._DropItemIndex.ContainsKey(itemID))
        {
            return this._DropItemIndex[itemID];
        }
        else
        {
            return new RDropItemData();
        }
    }

    /// <summary>
    /// Finds achievements that are newly reached and not yet collected or shown, keyed by ShowIndex
    /// = (group - 1) * 3 + level; group 2 level 3 gives 6. Groups are walked as 1 to
    /// GetAchieveGroupCount, so group IDs must run contiguously from 1. Only the highest reached
    /// level of a group stays: adding level 2 or 3 removes ShowIndex - 1, the previous level's
    /// slot.
    /// </summary>
    public Dictionary<int, AchieveData> GetNewAchieveData()
    {
        Dictionary<int, AchieveData> result = new Dictionary<int, AchieveData>();
        int GroupCount = Main.TableManager.GetAchieveGroupCount;
        for (byte i = 1; i <= GroupCount; i++)
        {
            for (byte j = 1; j <= 3; j++)
            {
                AchieveData achdt = this.GetAchieveData(i, j);
                int ShowIndex = (i - 1) * 3 + j;
                // A set ReceiveFlagID means the reward was already taken, and IsShowedData filters
                // out the ones already displayed.
                if (Main.SaveData.FlagS.GetFlag_Infinity(achdt.ReceiveFlagID))
                    continue;
                if (Main.MainSceneManager.IsShowedData(ShowIndex))
                    continue;

                if (achdt.Kind == 12) //玩家等級，那邊特殊
                {
                    // Level achievements count only when the player's level equals AchievedValue
                    // exactly, so a player already past that value does not get this one.
                    if (Main.SaveData.Lv == achdt.AchievedValue)
                    {
                        result.Add(ShowIndex, achdt);
                        if (achdt.LV == 2)
                            result.Remove(ShowIndex - 1);
                        if (achdt.LV == 3)
                            result.Remove(ShowIndex - 1);
                        // Messages is parsed as an integer, and a value of 4 also clears the
                        // previous slot. Convert.ToInt32 throws FormatException when Messages is
                        // not numeric.
                        if (System.Convert.ToInt32(achdt.Messages) == 4)
                            result.Remove(ShowIndex - 1);
                    }
                }
                else
                {
                    // Other kinds match a temporary flag whose EvntID is 10000 plus Kind, and
                    // count as reached when EvntStatus is at least AchievedValue. Example: Kind 10
                    // with AchievedValue 5 matches a flag with EvntID 10010 and a status of 5 or
                    // more.
                    for (int k = 0; k < Main.SaveData.FlagS.FlagS_Temporary.Length; k++)
                    {
                        if (Main.SaveData.FlagS.FlagS_Temporary[k].EvntID - 10000 == achdt.Kind
                            && Main.SaveData.FlagS.FlagS_Temporary[k].EvntStatus >= achdt.AchievedValue)
                        {
                            if(achdt.Kind == 10)
                                UnityEngine.Debug.Log("[SaveRecord]介面消費成就動標次數：" + Main.SaveData.FlagS.FlagS_Temporary[k].EvntStatus);
                            result.Add(ShowIndex, achdt);
                            if (achdt.LV == 2)
                                result.Remove(ShowIndex - 1);
                            if (achdt.LV == 3)
                                result.Remove(ShowIndex - 1);
                            if (System.Convert.ToInt32(achdt.Messages) == 4)
                                result.Remove(ShowIndex - 1);
                        }
                    }                   
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Same search as the parameterless overload, except that the already-shown filter applies only
    /// when bNotBeforeShow is true. With false, achievements that were already displayed are
    /// returned again. This overload has no Kind 10 debug log.
    /// </summary>
    public Dictionary<int, AchieveData> GetNewAchieveData(bool bNotBeforeShow)
    {
        Dictionary<int, AchieveData> result = new Dictionary<int, AchieveData>();
        int GroupCount = Main.TableManager.GetAchieveGroupCount;
        for (byte i = 1; i <= GroupCount; i++)
        {
            for (byte j = 1; j <= 3; j++)
            {
                AchieveData achdt = this.GetAchieveData(i, j);
                int ShowIndex = (i - 1) * 3 + j;
                if (Main.SaveData.FlagS.GetFlag_Infinity(achdt.ReceiveFlagID))
                    continue;
                if (bNotBeforeShow && Main.MainSceneManager.IsShowedData(ShowIndex))
                    continue;

                if (achdt.Kind == 12) //玩家等級，那邊特殊
                {
                    if (Main.SaveData.Lv == achdt.AchievedValue)
                    {
                        result.Add(ShowIndex, achdt);
                        if (achdt.LV == 2)
                            result.Remove(ShowIndex - 1);
                        if (achdt.LV == 3)
                            result.Remove(ShowIndex - 1);
                        if (System.Convert.ToInt32(achdt.Messages) == 4)
                            result.Remove(ShowIndex - 1);
                    }
                }
                else
                {
                    for (int k = 0; k < Main.SaveData.FlagS.FlagS_Temporary.Length; k++)
                    {
                        if (Main.SaveData.FlagS.FlagS_Temporary[k].EvntID - 10000 == achdt.Kind
                            && Main.SaveData.FlagS.FlagS_Temporary[k].EvntStatus >= achdt.AchievedValue)
                        {
                            result.Add(ShowIndex, achdt);
                            if (achdt.LV == 2)
                                result.Remove(ShowIndex - 1);
                            if (achdt.LV == 3)
                                result.Remove(ShowIndex - 1);
                            if (System.Convert.ToInt32(achdt.Messages) == 4)
                                result.Remove(ShowIndex - 1);
                        }
                    }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// 依照ID取得成就資料
    /// </summary>
    /// <param name="ID">成就ID</param>
    /// <returns>成就資料</returns>
    public AchieveData GetAchieveData(ushort ID)
    {
        AchieveData temp = new AchieveData();
        temp.Init();
        if (this._AchieveDataIndex == null) return temp;
        if (this._AchieveDataIndex.ContainsKey(ID) == false)
        {
            return temp;
        }
        return this._AchieveDataIndex[ID];
    }

    /// <summary>
    /// 依照群組ID與等級取得成就資料
    /// </summary>
    /// <param name="Group">成就群組</param>
    /// <param name="Lv">成就等級</param>
    /// <returns>成就資料</returns>
    public AchieveData GetAchieveData(byte Group, byte Lv)
    {
        AchieveData temp = new AchieveData();
        temp.Init();
        if (this._AchieveDataGroupIndex == null) return temp;
        if (this._AchieveDataGroupIndex.ContainsKey(Group) == false)
        {
            return temp;
        }
        if (this._AchieveDataGroupIndex[Group].ContainsKey(Lv) == false)
        {
            return temp;
        }

        return this._AchieveDataGroupIndex[Group][Lv];
    }


    /// <summary>
    /// 依照群組ID取得該成就群組的成就資料
    /// </summary>
    /// <param name="Group">成就群組</param>
    /// <returns>某成就群組的所有成就等級資料</returns>
    public Dictionary<byte, AchieveData> GetAchieveGroupData(byte Group)
    {
        // Returns the live inner dictionary rather than a new one, so changes made by the caller
        // alter the index.
        Dictionary<byte, AchieveData> temp = new Dictionary<byte, AchieveData>();
        if (this._AchieveDataGroupIndex == null) return temp;
        if (this._AchieveDataGroupIndex.ContainsKey(Group) == false)
        {
            return temp;
        }

        return this._AchieveDataGroupIndex[Group];
    }
    
    /// <summary>
    /// 取得指定的獎勵資料
    /// </summary>
    /// <param name="Id">獎勵索引</param>
    public AwardData GetAwardData(ushort Id)
    {
        // Id is a position in the filtered _AwardDataList, not an award ID. A position at or past
        // the end returns an initialized blank award.
        AwardData temp = new AwardData();
        temp.Init();
        if (this._AwardDataList == null) return temp;
        if (this._AwardDataList.Count <= Id)
        {
            return temp;
        }

        return this._AwardDataList[Id];
    }

    /// <summary>
    /// 取得指定的任務資料
    /// </summary>
    /// <param name="MissionID">任務ID</param>
    public MissionData GetMissionData(byte MissionID)
    {
        MissionData temp = new MissionData();
        temp.Init();
        if (this._MissionDataIndex == null) return temp;
        if (this._MissionDataIndex.ContainsKey(MissionID) == false)
        {
            return temp;
        }

        return this._MissionDataIndex[MissionID];
    }

    /// <summary>
    /// 取得指定的PVPMapItem顯示資料
    /// </summary>
    /// <param name="id">PVPMapItemID</param>
    public PVPMapItemData GetPVPMapItemData(byte id)
    {
        PVPMapItemData temp = new PVPMapItemData();
        temp.Init();
        if (this._PVPMapItemDataIndex == null) return temp;
        if (this._PVPMapItemDataIndex.ContainsKey(id) == false)
        {
            return temp;
        }

        return this._PVPMapItemDataIndex[id];
    }

    /// <summary>
    /// 取得指定的PVPMap資料
    /// </summary>
    /// <param name="PVPMapID">地圖ID</param>
    public PVPMapData GetPVPMapData(byte PVPMapID)
    {
        PVPMapData temp = new PVPMapData();
        temp.Init();
        if (this._PVPMapDataIndex == null) return temp;
        if (this._PVPMapDataIndex.ContainsKey(PVPMapID) == false)
        {
            return temp;
        }

        return this._PVPMapDataIndex[PVPMapID];
    }

    /// <summary>
    /// 取得指定的PVPMap龍樣式資料
    /// </summary>
    /// <param name="DragonStyleID">樣式ID</param>
    public PVPMapDragonStyle GetPVPMapDragonStyleData(byte DragonStyleID)
    {
        PVPMapDragonStyle temp = new PVPMapDragonStyle();
        temp.Init();
        if (this._PVPMapDragonStyleDataIndex == null) return temp;
        if (this._PVPMapDragonStyleDataIndex.ContainsKey(DragonStyleID) == false)
        {
            return temp;
        }

        return this._PVPMapDragonStyleDataIndex[DragonStyleID];
    }


    /// <summary>
    /// 取得指定的張數天賜禮包資料
    /// </summary>
    /// <param name="day">張數</param>
    public GiftData GetGiftData(byte day)
    {
        // Unlike the Init-based lookups, both misses here return default(GiftData).
        if (this._GiftDataIndex == null)
        {
            return default(GiftData);
        }

        GiftData result;
        if (this._GiftDataIndex.TryGetValue(day, out result))
        {
            return result;
        }

        return default(GiftData);
    }

    /// <summary>
    /// 取得郵件
    /// </summary>
    /// <param name="ID">FLAG ID</param>
    public MailData GetMailData(ushort ID)
    {
        // On a missing ID, Init is applied to the value TryGetValue wrote to result and that value
        // is returned. Only the null-index path returns a bare default.
        if (this._MailDataIndex == null)
        {
            return default(MailData);
        }

        MailData result;
        if (this._MailDataIndex.TryGetValue(ID, out result))
        {
            return result;
        }
        else
        {
            result.Init();
            return result;
        }
    }

    /// <summary>
    /// 取得指定的玩家等級資料
    /// </summary>
    /// <param name="Lv">等級</param>
    public PlayerLvData GetPlayerLvData(ushort Lv)
    {
        PlayerLvData temp = new PlayerLvData();
        temp.Init();
        if (this._PlayerLvDataIndex == null) return temp;
        if (this._PlayerLvDataIndex.ContainsKey(Lv) == false)
        {
            return temp;
        }

        return this._PlayerLvDataIndex[Lv];
    }

    /// <summary>
    /// 取得指定ID的禁用字資料
    /// </summary>
    /// <param name="ID">禁用字ID</param>
    public DirtyNameData GetDirtyNameData(ushort ID)
    {
        DirtyNameData temp = new DirtyNameData();
        temp.Init();
        if (this._DirtyNameDataIndex == null) return temp;
        if (this._DirtyNameDataIndex.ContainsKey(ID) == false)
        {
            return temp;
        }
        return this._DirtyNameDataIndex[ID];
    }

    public LimitSP_Data GetLimitSP_Data(ushort id)
    {
        if (this._LimitSP_DataIndex == null) return default(LimitSP_Data);

        LimitSP_Data data;

        if (this._LimitSP_DataIndex.TryGetValue(id, out data))
        {
            return data;
        }
        else
        {
            return default(LimitSP_Data);
        }
    }

    /// <summary>
	/// 商品購買
    /// </summary>
    /// <param name="id">商品編號</param>
    public SaleProductData GetSaleProductData(byte id)
    {
        if (this._SaleProductDataIndex == null) return default(SaleProductData);

        SaleProductData data;

        if (this._SaleProductDataIndex.TryGetValue(id, out data))
        {
            return data;
        }
        else
        {
            return default(SaleProductData);
        }
    }

    /// <summary>
    /// Looks up by store product ID; a null or empty ID returns default at once.
    /// </summary>
    public SaleProductData GetIAPSaleProductData(string productId)
    {
        if (string.IsNullOrEmpty(productId)) return default(SaleProductData);

        SaleProductData data;

        if (this._IAP_SaleProductDataIndex.TryGetValue(productId, out data))
        {
            return data;
        }
        else
        {
            return default(SaleProductData);
        }
    }

    public HeroData GetHeroData(byte HeroID)
    {
        if (this._HeroIndex == null) return default(HeroData);

        if (this._HeroIndex.ContainsKey(HeroID))
        {
            return this._HeroIndex[HeroID];
        }

        return default(HeroData);
    }

    /// <summary>
    /// Exposes the live skill dictionary itself, so callers can change it.
    /// </summary>
    public Dictionary<ushort, GuildSkillData> GetGuildSkillDic
    {
        get { return _SkillIndex; }
    }

    public GuildSkillData GetGuildSkillData(ushort SkillID)
    {
        if (this._SkillIndex == null) return default(GuildSkillData);

        if (this._SkillIndex.ContainsKey(SkillID))
        {
            return this._SkillIndex[SkillID];
        }

        return default(GuildSkillData);
    }

    public ActivityData GetActivityData(byte ActivityID)
    {
        if (this._ActivityIndex == null) return default(ActivityData);

        if (this._ActivityIndex.ContainsKey(ActivityID))
        {
            return this._ActivityIndex[ActivityID];
        }

        return default(ActivityData);
    }

    /// <summary>
    /// A miss returns a new MergeData without Init, unlike most lookups here.
    /// </summary>
    public MergeData GetMergeData(ushort DataIdx)
    {
        MergeData temp = new MergeData();
        if (this._MergeIndex == null) return temp;
        if (this._MergeIndex.ContainsKey(DataIdx) == false)
        {
            return temp;
        }
        return this._MergeIndex[DataIdx];
    }
    /// <summary>
    /// Returns the StuffID6-to-recipe-key map for a base item, built from aType 0 recipes. An
    /// unknown base item yields a fresh empty map.
    /// </summary>
    public Dictionary<ushort, ushort> GetMergeMaterialByBaseID(ushort ItemID)
    {
        Dictionary<ushort, ushort> temp = new Dictionary<ushort, ushort>();
        if (this._MergeCacheIndex == null) return temp;
        if (this._MergeCacheIndex.ContainsKey(ItemID) == false)
        {
            return temp;
        }
        return this._MergeCacheIndex[ItemID];
    }
    /// <summary>
    /// Returns the key of the first aType 0 recipe that produces ItemID, or 0 when no recipe does.
    /// </summary>
    public ushort GetMergeMaterialByResultID(ushort ItemID)
    {
        if (this._MergeCacheIndex2 == null) return 0;
        if (this._MergeCacheIndex2.ContainsKey(ItemID) == false)
        {
            return 0;
        }
        return this._MergeCacheIndex2[ItemID];
    }
    /// <summary>
    /// 根據召喚石惡魔獲取階段八素材
    /// </summary>
    public ushort GetSummonMaterialByResultID(ushort ItemID)
    {
        // Returns 0 when no aType 1 recipe yields ItemID.
        if (this._MergeCacheIndex3 == null) return 0;
        if (this._MergeCacheIndex3.ContainsKey(ItemID) == false)
        {
            return 0;
        }
        return this._MergeCacheIndex3[ItemID];
    }
    /// <summary>
    /// 取得召喚結果數量
    /// </summary>
    /// <returns></returns>
    public int GetSummonResultNums()
    {
        if (this._MergeCacheIndex3 == null) return 0;
        return this._MergeCacheIndex3.Count;
    }
    // 亂數取名
    public string GetRandomName()
    {
        // Picks three independent random indices, one for each name part. A Name2 or Name3 equal
        // to "0" means that part is dropped. Example: Name1 "A", Name2 "0" and Name3 "C" give
        // "AC".
        string tRandomName = string.Empty;
        if (this._NameRandomDataIndex == null) return tRandomName;
        NameRandomData[] tDataArray = new NameRandomData[this._NameRandomDataIndex.Count];
        int tIndex = 0;
        foreach (NameRandomData item in this._NameRandomDataIndex.Values)
        {
            tDataArray[tIndex++] = item;
        }

        // Random.Range with int arguments excludes the upper bound, so each index falls in 0 to
        // Count - 1.
        int tRandom1 = UnityEngine.Random.Range(0, this._NameRandomDataIndex.Count);
        int tRandom2 = UnityEngine.Random.Range(0, this._NameRandomDataIndex.Count);
        int tRandom3 = UnityEngine.Random.Range(0, this._NameRandomDataIndex.Count);

        if (tDataArray[tRandom2].Name2.Equals("0"))
        {
            tRandomName = tDataArray[tRandom1].Name1 + tDataArray[tRandom3].Name3;
        }
        else if (tDataArray[tRandom3].Name3.Equals("0"))
        {
            tRandomName = tDataArray[tRandom1].Name1 + tDataArray[tRandom2].Name2;
        }
        else
        {
            tRandomName = tDataArray[tRandom1].Name1 + tDataArray[tRandom2].Name2 + tDataArray[tRandom3].Name3;
        }
        return tRandomName;
    }

    /// <summary>
    /// Returns the shop entries active at the current server time, both bounds inclusive, ordered
    /// by Weight and then ID. startTime and endTime report the span covered by the active Weight-0
    /// entries, and if none is active they stay double.MaxValue and 0. Server time is converted
    /// with EngineTools.CSharpToDelphiTime before comparing it with the table's times.
    /// </summary>
    public List<TrojanShopData> GetViewTrojanShop(out double startTime, out double endTime)
    {
        List<TrojanShopData> result = new List<TrojanShopData>();
        double curDateTime = LanmeLor.Memory.EngineTools.CSharpToDelphiTime(GlobalFunction.ServerDateTime);
        startTime = double.MaxValue;
        endTime = 0;
        for (int i = 0; i < this.Table_TrojanShopData.Length; i++)
        {
            if (curDateTime >= Table_TrojanShopData[i].Start_Time &&
               curDateTime <= Table_TrojanShopData[i].End_Time)
            {
                result.Add(Table_TrojanShopData[i]);
                if (Table_TrojanShopData[i].Weight == 0)
                {
                    if (Table_TrojanShopData[i].Start_Time < startTime)
                    {
                        startTime = Table_TrojanShopData[i].Start_Time;
                    }
                    if (Table_TrojanShopData[i].End_Time > endTime)
                    {
                        endTime = Table_TrojanShopData[i].End_Time;
                    }
                }
            }
        }
        if (result.Count > 1)
        {
            result.Sort(new Comparison<TrojanShopData>(SortCompareTrojanShop));
        }

        return result;
    }

    /// <summary>
    /// Sorts ascending by Weight, then by ID; equal Weight and ID compare as 0.
    /// </summary>
    int SortCompareTrojanShop(TrojanShopData t1, TrojanShopData t2)
    {
        if (t1.Weight < t2.Weight)
        {
            return -1;
        }

        if (t1.Weight > t2.Weight)
        {
            return +1;
        }

        if (t1.ID < t2.ID)
        {
            return -1;
        }

        if (t1.ID > t2.ID)
        {
            return +1;
        }

        return 0;
    }

    /// <summary>
    /// 商品購買
    /// </summary>
    public SaleResourceData CurrentSaleResourceData
    {
        // Looks up the record for the player's castle level and logs an error when the returned
        // record's CastleLv differs, for example when the level is missing and the default record
        // comes back. The record is returned either way.
        get
        {
            SaleResourceData saleResourceData = this.GetSaleResourceData(Main.SaveData.CastleLv);
            if (saleResourceData.CastleLv != Main.SaveData.CastleLv)
            {
                UnityEngine.Debug.LogError("5[OnlineStore] 表定主堡等級不相符。saleResourceData.CastleLv : "
                                          + saleResourceData.CastleLv + "Main.SaveData.CastleLv: " + Main.SaveData.CastleLv);
            }
            return saleResourceData;
        }
    }
    /// <summary>
    /// 商品購買
    /// </summary>
    public SaleResourceData CurrentSaleResourceDataByDragon
    {
        get
        {
            // Uses DrogenLv as the key into the same castle-level index, with no mismatch check.
            SaleResourceData saleResourceData = this.GetSaleResourceData(Main.SaveData.DrogenLv);
            return saleResourceData;
        }
    }

    /// <summary>
    /// 商品購買
    /// </summary>
    public Dictionary<byte, SaleProductData> SaleProductDataTable
    {
        get
        {
            return this._SaleProductDataIndex;
        }
    }

    public Dictionary<string, SaleProductData> IAP_SaleProductDataTable
    {
        get
        {
            return this._IAP_SaleProductDataIndex;
        }
    }

    public string[] ProductIdentifiers
    {
        get
        {
            // Makes one entry for each IAP index key: the full product ID from
            // GlobalFunction.GetFullProductID followed by a trailing comma.
            List<string> productIdList = new List<string>();
            foreach (KeyValuePair<string, SaleProductData> pair in this._IAP_SaleProductDataIndex)
            {
                productIdList.Add (string.Format("{0},", GlobalFunction.GetFullProductID(pair.Key)));
            }
            return productIdList.ToArray ();
        }
    }

    /// <summary>
    /// 商品購買
    /// </summary>
    /// <param name="castleLv">主堡等級經驗值</param>
    public SaleResourceData GetSaleResourceData(byte castleLv)
    {
        if (this._SaleResourceDataIndex == null) return default(SaleResourceData);

        SaleResourceData result;
        if (this._SaleResourceDataIndex.TryGetValue(castleLv, out result))
        {
            return result;
        }

        return default(SaleResourceData);
    }

    /// <summary>
    /// Returns default(RParm) for a No that the 'base' parameters do not contain.
    /// </summary>
    public RParm GetParm(byte No)
    {
        if (this._ParmSIndex.ContainsKey(No)) return this._ParmSIndex[No];
        return default(RParm);
    }

    public RCreateRoleInit CreateRoleInit
    {
        get
        {
            return this.Table_CreateRoleInit;
        }
    }

    /// <summary>
    /// Reads the first Table_SaleTimeMoney element as Money per UnitTime; Money 10 over UnitTime 60
    /// gives about 0.167. It throws InvalidOperationException when no rate was loaded, and with
    /// Money 0 it logs and returns UnitTime instead of a ratio. Because the division is in float,
    /// UnitTime 0 with a nonzero Money yields infinity rather than an exception.
    /// </summary>
    public float MoneyPerSeconds
    {
        get
        {
            if (this._SaleTimeMoneyIndex == null || (this._SaleTimeMoneyIndex.Count == 0))
            {
                UnityEngine.Debug.LogError("[GlobalTable] Sale time-ruby converter is missing!");
                throw new System.InvalidOperationException();
            }

            SaleTimeMoney stm0 = this.Table_SaleTimeMoney[0];
            if (stm0.Money == 0)
            {
                UnityEngine.Debug.LogError("[GlobalTable] Invalid ruby value. ruby == 0");
                return stm0.UnitTime;
            }

            return ((float)stm0.Money / (float)stm0.UnitTime);
        }
    }

//General
    public int GetTaskDataCount()
    {
        return this._TaskIndex.Count;
    }
    public TaskData GetTaskData(byte ID)
    {
        if (this._TaskIndex == null) return default(TaskData);

        if (this._TaskIndex.ContainsKey(ID))
        {
            return this._TaskIndex[ID];
        }

        return default(TaskData);
    }
    public EffectData GetEffectData(ushort ID)
    {
        if (this._EffectIndex.ContainsKey(ID))
        {
            return this._EffectIndex[ID];
        }

        return default(EffectData);
    }
    /// <summary>
    /// A miss or a null index returns an initialized blank GeneralData.
    /// </summary>
    public GeneralData GetGeneralData(ushort vID)
    {
        GeneralData tData = new GeneralData();
        tData.Init();
        if (this._GeneralIndex != null && this._GeneralIndex.ContainsKey(vID))
        {
            return this._GeneralIndex[vID];
        }
        return tData;
    }
    public GeneralSkillData GetGeneralSkillData(ushort vID)
    {
        if (this._GeneralSkillIndex.ContainsKey(vID))
        {
            return this._GeneralSkillIndex[vID];
        }
        return default(GeneralSkillData);
    }
    public GeneralExpData GetGeneralExpData(byte vLV)
    {
        if (this._GeneralExpIndex.ContainsKey(vLV))
        {
            return this._GeneralExpIndex[vLV];
        }
        return default(GeneralExpData);
    }
    /// <summary>
    /// 使用物品ID找到武將表的道具資料
    /// </summary>
    /// <param name="vID">物品ID</param>
    public GeneralData GetGeneralDataByItemID(ushort vID)
    {
        // Goes through the item table: the item's Parm2 is used as the general key. An unknown
        // item falls back to the Parm2 of the blank ItemData that GetItemData returns.
        ushort Index = Main.TableManager.GetItemData(vID).Parm2;
        if (this._GeneralIndex.ContainsKey(Index))
        {
            return this._GeneralIndex[Index];
        }
        return default(GeneralData);
    }
    /// <summary>
    /// 劍姬寶庫獎品數量
    /// </summary>
    /// <returns></returns>
    public int GetTrojanAwardCount()
    {
        return this._TrojanAwardIndex.Count;
    }
    /// <summary>
    /// 劍姬寶庫獎品
    /// </summary>
    /// <param name="vID"></param>
    /// <returns></returns>
    public TrojanAwardData GetTrojanAwardData(byte vID)
    {
        if (this._TrojanAwardIndex.ContainsKey(vID))
        {
            return this._TrojanAwardIndex[vID];
        }
        return default(TrojanAwardData);
    }
    /// <summary>
    /// 劍姬寶庫 排名獎勵
    /// </summary>
    /// <returns></returns>
    public TrojanAwardData[] GetRank3TrojanAward()
    {
        // Fills three slots for ranks 1 to 3 from entries whose StartDateTime to EndDateTime range
        // covers the server time, bounds included. A slot with no active entry keeps its Init
        // value. When two active entries share a rank, the later row in the table wins. Ranks
        // outside 1 to 3 are ignored.
        TrojanAwardData[] result = new TrojanAwardData[3];
        for (int r = 0; r < result.Length; r++)
        {
            result[r].Init();
        }

        for (int i = 0; i < this.Table_TrojanAwardData.Length; i++)
        {
            if (GlobalFunction.ServerDateTime >= this.Table_TrojanAwardData[i].StartDateTime &&
                GlobalFunction.ServerDateTime <= this.Table_TrojanAwardData[i].EndDateTime)
            {
                switch (Table_TrojanAwardData[i].Rank)
                {
                    case 1:
                        result[0] = this.Table_TrojanAwardData[i];
                        break;
                    case 2:
                        result[1] = this.Table_TrojanAwardData[i];
                        break;
                    case 3:
                        result[2] = this.Table_TrojanAwardData[i];
                        break;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// 劍姬寶庫商店內容
    /// </summary>
    /// <param name="ID">劍姬ID</param>
    /// <returns></returns>
    public TrojanShopData GetTrojanShop(ushort ID)
    {
        TrojanShopData tData = new TrojanShopData();
        tData.Init();
        if (this._TrojanShopIndex != null && this._TrojanShopIndex.ContainsKey(ID))
        {
            return this._TrojanShopIndex[ID];
        }
        return tData;
    }

    #region IProgress interface

    /// <summary>
    /// Does nothing; progress is advanced by the PerformStep calls in the loading coroutines.
    /// </summary>
    public void CountProgress()
    {
    }

    #endregion

    /// <summary>
    /// Reflects over the public fields of the static type T, not the runtime type, and appends each
    /// character of every string field to _dicString if it is not there yet. Static fields are read
    /// with a null target, which lets LoadData pass null for CONSTSTRING. Example: fields "ab" and
    /// "bc" add a, b and c in that order.
    /// </summary>
    public void CalDicString<T>(T obj)
    {
        FieldInfo[] fieldInfos = typeof(T).GetFields();

        foreach (FieldInfo fieldInfo in fieldInfos)
        {
            if (fieldInfo.FieldType == typeof(System.String))
            {
                string tData;
                if (!fieldInfo.IsStatic)
                {
                    tData = (string)fieldInfo.GetValue(obj);
                }
                else
                {
                    tData = (string)fieldInfo.GetValue(null);
                }

                foreach (char c in tData)
                {
                    // Contains on a string is a linear scan, so each character costs time in
                    // proportion to the characters collected so far.
                    if (!this._dicString.Contains(c.ToString()))
                    {
                        this._dicString += c;
                    }
                }
            }
        }
    }


    /// <summary>
    /// 載入資料表至RAM
    /// </summary>
    public IEnumerator LoadData()
    {
        // Loads every table in a fixed order, one coroutine per data file, each advancing the
        // shared progress by one step. Some steps need earlier ones: SetupNpcBuildNeedInfo needs
        // DataInfo, the IAP and limited-sale indexes need the sale tables, and the merge caches
        // need the merge table. _progressData must still exist, so this has to run before
        // CleanupProgressData.
        this._progressData.PrefixText = "載入中";
        this._progressData.ProgressText = "遊戲資料";

        //DataInfo 資料填入
        this.CalDicString<CONSTSTRING>(null);
        // CopyValuesTo fills Table_DataInfo from the index only after the coroutine finishes, so
        // the array exists only once this yield returns.
        yield return Main.Instance.StartCoroutine(this.LoadData<byte, DataInfo>("datainfo", this._DataInfoIndex, new DataChecker<byte, DataInfo>(GlobalTable.CheckDataInfo)));
        GlobalFunction.CopyValuesTo<byte, DataInfo>(this._DataInfoIndex, out this.Table_DataInfo);

        foreach (DataInfo v in this.Table_DataInfo)
        {
            this.CalDicString<DataInfo>(v);
        }
        this.SetupNpcBuildNeedInfo();

        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, TechnologyData>("tech", this._TechnologyIndex, new DataChecker<ushort, TechnologyData>(GlobalTable.CheckTechnologyData)));
        GlobalFunction.CopyValuesTo<ushort, TechnologyData>(this._TechnologyIndex, out this.Table_Technology);

        /*************************读取动作数值*****************************/
        StreamHolder actionHolder = new StreamHolder();
        // The action file is parsed inline into a nested index by NPC and action. With no count
        // prefix, GetStreamCutterLen returns its cap of 2500, and the loop stops at the end of the
        // stream.
        yield return Main.Instance.StartCoroutine(this.GetByteStream("action", actionHolder));
        try
        {
            long lenOfTable = GlobalTable.GetStreamCutterLen(actionHolder.stream);
            List<ActionData> tDataList = new List<ActionData>();
            for (int i = 0; i < lenOfTable; i++)
            {
                ActionData tData = new ActionData();
                tData.Deserialize(actionHolder.stream);
                tDataList.Add(tData);
                if (actionHolder.stream.isEnd())
                    break;
            }
            this.Table_ActionData = tDataList.ToArray();


            // Clearing first keeps a repeated load from mixing old entries into the nested index.
            // Any exception in parsing or indexing is logged, and loading moves on to the next
            // file.
            this._ActionIndex.Clear();
            for (int i = 0; i < this.Table_ActionData.Length; i++)
            {
                if (this._ActionIndex.ContainsKey(this.Table_ActionData[i].NPCID) == true)
                {
                    if (this._ActionIndex[this.Table_ActionData[i].NPCID].ContainsKey(
                        this.Table_ActionData[i].ActionID) == false)
                    {
                        this._ActionIndex[this.Table_ActionData[i].NPCID].Add(
                            this.Table_ActionData[i].ActionID, this.Table_ActionData[i]);
                    }
                    else
                    {
                        Debug.LogError("重複的動作資料:" + this.Table_ActionData[i].ID);
                    }
                }
                else
                {
                    Dictionary<byte, ActionData> temp = new Dictionary<byte, ActionData>();
                    this._ActionIndex.Add(
                        this.Table_ActionData[i].NPCID, temp);
                    this._ActionIndex[this.Table_ActionData[i].NPCID].Add(
                        this.Table_ActionData[i].ActionID, this.Table_ActionData[i]);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
        // Inline parses take their progress step by hand, because the LoadData helpers that
        // usually take it are not used for this file.
        this._progressData.PerformStep();
        /*************************读取动作数值*****************************/

		/*************************读取光影、特效数值*****************************/
        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, LightData>("light", this._LightDataIndex, new DataChecker<ushort, LightData>(GlobalTable.CheckLightData)));
        GlobalFunction.CopyValuesTo<ushort, LightData>(this._LightDataIndex, out this.Table_LightData);

        foreach (LightData v in this.Table_LightData)
        {
            this.CalDicString<LightData>(v);
        }

        /*************************读取光影、特效数值*****************************/
        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, ItemData>("item", this._ItemDataIndex, new DataChecker<ushort, ItemData>(GlobalTable.CheckItemData)));

        // Items get no array copy, so their string fields go into DicString straight from the
        // index.
        foreach (var aKey in this._ItemDataIndex)
        {
            this.CalDicString<ItemData>(aKey.Value);
        }
        yield return Main.Instance.StartCoroutine(this.LoadData<byte, LevelData>("lvdetail", this._LevelDataIndex, new DataChecker<byte, LevelData>(GlobalTable.CheckLevelData)));
        GlobalFunction.CopyValuesTo<byte, LevelData>(this._LevelDataIndex, out this.Table_LevelData);

        yield return Main.Instance.StartCoroutine(this.LoadData<byte, NpcLevelData>("lvinfo", this._NPCDataIndex, new DataChecker<byte, NpcLevelData>(GlobalTable.CheckNpcLevelData)));
        GlobalFunction.CopyValuesTo<byte, NpcLevelData>(this._NPCDataIndex, out this.Table_NPCLevelData);

        StreamHolder achHolder = new StreamHolder();
        // Achievements are also parsed inline so that both the flat ID index and the Group-to-LV
        // index can be built from one pass.
        yield return Main.Instance.StartCoroutine(this.GetByteStream("achieve", achHolder));
        try
        {
            long lenOfTable = GlobalTable.GetStreamCutterLen(achHolder.stream);
            List<AchieveData> tDataList = new List<AchieveData>();
            for (int i = 0; i < lenOfTable; i++)
            {
                AchieveData tData = new AchieveData();
                tData.Deserialize(achHolder.stream);
                tDataList.Add(tData);
                if (achHolder.stream.isEnd())
                    break;
            }
            this.Table_AchieveData = tDataList.ToArray();

            this._AchieveDataIndex.Clear();
            this._AchieveDataGroupIndex.Clear();

            for (int ix = 0; ix < this.Table_AchieveData.Length; ix++)
            {
                // A repeated achievement ID is skipped before the group index sees it, so only its
                // first record appears in either index.
                if (this._AchieveDataIndex.ContainsKey(this.Table_AchieveData[ix].ID) == true)
                {
                    Debug.LogWarning("重複的成就ID:" + this.Table_AchieveData[ix].ID);
                    continue;
                }

                this._AchieveDataIndex.Add(this.Table_AchieveData[ix].ID, this.Table_AchieveData[ix]);

                if (this._AchieveDataGroupIndex.ContainsKey(
                    this.Table_AchieveData[ix].Group) == false)
                {
                    Dictionary<byte, AchieveData> temp =
                        new Dictionary<byte, AchieveData>();
                    this._AchieveDataGroupIndex.Add(
                        this.Table_AchieveData[ix].Group, temp);
                    temp.Add(this.Table_AchieveData[ix].LV,
                        this.Table_AchieveData[ix]);
                }
                else
                {
                    if (this._AchieveDataGroupIndex[this.Table_AchieveData[ix].Group]
                        .ContainsKey(this.Table_AchieveData[ix].LV) == false)
                    {
                        this._AchieveDataGroupIndex[this.Table_AchieveData[ix].Group]
                            .Add(this.Table_AchieveData[ix].LV,
                                this.Table_AchieveData[ix]);
                    }
                    else
                    {
                        Debug.LogWarning("重複的成就階段:" + this.Table_AchieveData[ix].ID);
                    }
                }

               
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
        this._progressData.PerformStep();//計算到第九步
        foreach (var v in this.Table_AchieveData)
        {
            this.CalDicString<AchieveData>(v);
        }
        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, AwardData>("Award", this._AwardDataIndex, new DataChecker<ushort, AwardData>(GlobalTable.CheckAwardData)));
        GlobalFunction.CopyValuesTo<ushort, AwardData>(this._AwardDataIndex, out this.Table_AwardData);

        // Clearing the visible award list makes the next RefreshAwardDataIndex rebuild it from the
        // new table.
        this._AwardDataList.Clear();
        foreach (var v in this.Table_AwardData)
        {
            this.CalDicString<AwardData>(v);
        }

        // 顯示對照表
        yield return Main.Instance.StartCoroutine(this.LoadData<byte, MissionData, ushort, MissionPointData>("mission", typeof(byte), this._MissionDataIndex, new DataChecker<byte, MissionData>(GlobalTable.CheckMissionData), this._MissionPointDataIndex, new DataChecker<ushort, MissionPointData>(GlobalTable.CheckMissionPointData)));
        // The 'mission' file holds a byte count followed by that many mission records, then point
        // records up to the end of the stream. The count prefix lets the first checker stop
        // exactly at the boundary.
        GlobalFunction.CopyValuesTo<byte, MissionData>(this._MissionDataIndex, out this.Table_MissionData);
        GlobalFunction.CopyValuesTo<ushort, MissionPointData>(this._MissionPointDataIndex, out this.Table_MissionPointData);

        foreach (var v in this.Table_MissionData)
        {
            this.CalDicString<MissionData>(v);
        }

        // The 'pvpmap' file has three tables back to back. The first two carry byte count
        // prefixes, and the last reads to the end.
        yield return Main.Instance.StartCoroutine(this.LoadData<byte, PVPMapItemData, byte, PVPMapData, byte, PVPMapDragonStyle>("pvpmap", typeof(byte) , typeof(byte), this._PVPMapItemDataIndex, new DataChecker<byte, PVPMapItemData>(GlobalTable.CheckPVPMapItemData), this._PVPMapDataIndex, new DataChecker<byte, PVPMapData>(GlobalTable.CheckPVPMapData), this._PVPMapDragonStyleDataIndex, new DataChecker<byte, PVPMapDragonStyle>(GlobalTable.CheckPVPMapDragonStyleData)));
        GlobalFunction.CopyValuesTo<byte, PVPMapItemData>(this._PVPMapItemDataIndex, out this.Table_PVPMapItemData);
        GlobalFunction.CopyValuesTo<byte, PVPMapData>(this._PVPMapDataIndex, out this.Table_PVPMapData);
        GlobalFunction.CopyValuesTo<byte, PVPMapDragonStyle>(this._PVPMapDragonStyleDataIndex, out this.Table_PVPMapDragonStyle_Data);

        // Same three-table layout as 'pvpmap', with guild points parsed by the mission point
        // checker.
        yield return Main.Instance.StartCoroutine(this.LoadData<byte, GuildMapData, ushort, MissionPointData, byte, GuildMapStory>("guildmap", typeof(byte), typeof(byte), this._GuildMapDataIndex, new DataChecker<byte, GuildMapData>(GlobalTable.CheckGuildMapData), this._GuildPointDataIndex, new DataChecker<ushort, MissionPointData>(GlobalTable.CheckMissionPointData), this._GuildMapStoryIndex, new DataChecker<byte, GuildMapStory>(GlobalTable.CheckGuildMapStory)));
        GlobalFunction.CopyValuesTo<byte, GuildMapData>(this._GuildMapDataIndex, out this.Table_GuildMapData);
        GlobalFunction.CopyValuesTo<ushort, MissionPointData>(this._GuildPointDataIndex, out this.Table_GuildPointData);
        GlobalFunction.CopyValuesTo<byte, GuildMapStory>(this._GuildMapStoryIndex, out this.Table_GuildMapStory);

        //玩家等級表
        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, PlayerLvData>("playlv", this._PlayerLvDataIndex, new DataChecker<ushort, PlayerLvData>(GlobalTable.CheckPlayerLvData)));
        GlobalFunction.CopyValuesTo<ushort, PlayerLvData>(this._PlayerLvDataIndex, out this.Table_PlayerLvData);
        // The global maximum player level is set to the number of distinct level records loaded,
        // not to the highest Lv value.
        GLOBALCONST.MAX_NUMBER_PLAYER_PLAYERLV = this._PlayerLvDataIndex.Count;

        //禁用字元
        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, DirtyNameData>("dirtynames", this._DirtyNameDataIndex, new DataChecker<ushort, DirtyNameData>(GlobalTable.CheckDirtyNameData)));
        GlobalFunction.CopyValuesTo<ushort, DirtyNameData>(this._DirtyNameDataIndex, out this.Table_DirtyNameData);

        yield return Main.Instance.StartCoroutine(this.LoadData<byte, GiftData>("gift", this._GiftDataIndex, new DataChecker<byte, GiftData>(GlobalTable.CheckGiftData)));
        GlobalFunction.CopyValuesTo<byte, GiftData>(this._GiftDataIndex, out this.Table_GiftData);

        // 郵件通知
        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, MailData>("mail", this._MailDataIndex, new DataChecker<ushort, MailData>(GlobalTable.CheckMailData)));
        GlobalFunction.CopyValuesTo<ushort, MailData>(this._MailDataIndex, out this.Table_MailData);

        foreach (MailData md in this.Table_MailData)
        {
            this.CalDicString<MailData>(md);
        }

        // OnlineStore
        yield return
          Main.Instance.StartCoroutine(
              this.LoadData<byte, SaleTimeMoney, byte, SaleProductData, byte, SaleResourceData>(
                  "sale", typeof(byte), typeof(byte),
                  this._SaleTimeMoneyIndex, new DataChecker<byte, SaleTimeMoney>(GlobalTable.CheckSaleTimeRubyData),
                  this._SaleProductDataIndex, new DataChecker<byte, SaleProductData>(GlobalTable.CheckSaleProductData),
                  this._SaleResourceDataIndex, new DataChecker<byte, SaleResourceData>(GlobalTable.CheckSaleResourceData)));
        // The 'sale' file holds time-money rates, products and castle-level resources in that
        // order, the first two with byte count prefixes.
        GlobalFunction.CopyValuesTo<byte, SaleTimeMoney>(this._SaleTimeMoneyIndex, out this.Table_SaleTimeMoney);
        GlobalFunction.CopyValuesTo<byte, SaleProductData>(this._SaleProductDataIndex, out this.Table_SaleProductData);
        GlobalFunction.CopyValuesTo<byte, SaleResourceData>(this._SaleResourceDataIndex, out this.Table_SaleResourceData);

        foreach (SaleProductData md in this.Table_SaleProductData)
        {
            this.CalDicString<SaleProductData>(md);
        }

        //特殊商品
        foreach (SaleProductData spData in this.Table_SaleProductData)
        {
            if (string.IsNullOrEmpty (spData.ProductID)) continue;
            if (spData.ProductID.Equals ("0")) continue;
            if (this._IAP_SaleProductDataIndex.ContainsKey (spData.ProductID)) continue;

            this._IAP_SaleProductDataIndex.Add (spData.ProductID, spData);
        }

        // index counts only limited products, so their DynaFlagIDs stay consecutive. The first
        // limited product gets 20051 and the second 20052, whatever unlimited products lie between
        // them in the enumeration.
        int index = 0;
        foreach (KeyValuePair<byte, SaleProductData> pair in this._SaleProductDataIndex)
        {
            if (pair.Value.LimitKind <= 0) continue; //以0表示為無限期

            LimitSP_Data lspData = new LimitSP_Data();
            lspData.DynaFlagID = (ushort)(20051 + index);
            lspData.RSaleProductData = pair.Value;
            this._LimitSP_DataIndex.Add(pair.Key, lspData);
            index++;
        }


        StreamHolder checkByteHolder = new StreamHolder();
        // The 'base' file holds three single records read in sequence from one stream:
        // CreateRoleInit, PvpDefault, then ParmS. Their order here must match the file.
        yield return Main.Instance.StartCoroutine(this.GetByteStream("base", checkByteHolder));
        try
        {
            this.Table_CreateRoleInit = new RCreateRoleInit();
            this.Table_CreateRoleInit.Deserialize(checkByteHolder.stream);
            this.Table_PvpDefault = new RPvpDefault();
            this.Table_PvpDefault.Deserialize(checkByteHolder.stream);
            this.Table_ParmS = new RParmS();
            this.Table_ParmS.Deserialize(checkByteHolder.stream);
            for (int ix = 0; ix < this.Table_ParmS.Parm.Length; ++ix)
            {
                // The first parameter for each No wins, and later duplicates are skipped without a
                // log.
                if (this._ParmSIndex.ContainsKey(this.Table_ParmS.Parm[ix].No))
                {
                    continue;
                }
                this._ParmSIndex.Add(this.Table_ParmS.Parm[ix].No, this.Table_ParmS.Parm[ix]);
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
        this._progressData.PerformStep();

        // Drop tables are indexed only, with no array copies.
        yield return Main.Instance.StartCoroutine(this.LoadData<byte, RDropData, ushort, RDropItemData>("drop", typeof(byte), this._DropIndex, new DataChecker<byte, RDropData>(GlobalTable.CheckDropData), this._DropItemIndex, new DataChecker<ushort, RDropItemData>(GlobalTable.CheckDropItemData)));

        yield return Main.Instance.StartCoroutine(this.LoadData<byte, GloriousBattleData>("gloriousbattle", this._GloriousBattleDataIndex, new DataChecker<byte, GloriousBattleData>(GlobalTable.CheckGloriousBattleData)));
        GlobalFunction.CopyValuesTo<byte, GloriousBattleData>(this._GloriousBattleDataIndex, out this.Table_GloriousBattleData);

        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, RTimeToRube>("time", this._TimeToRubeDataIndex, new DataChecker<ushort, RTimeToRube>(GlobalTable.CheckTimeToRubeData)));
        GlobalFunction.CopyValuesTo<ushort, RTimeToRube>(this._TimeToRubeDataIndex, out this.Table_TimeToRube);

        yield return Main.Instance.StartCoroutine(this.LoadData<byte, TaskData>("Tasks", this._TaskIndex, new DataChecker<byte, TaskData>(GlobalTable.CheckTaskData)));
        GlobalFunction.CopyValuesTo<byte, TaskData>(this._TaskIndex, out this.Table_TaskData);

        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, EffectData>("effect", this._EffectIndex, new DataChecker<ushort, EffectData>(GlobalTable.CheckEffectData)));
        GlobalFunction.CopyValuesTo<ushort, EffectData>(this._EffectIndex, out this.Table_EffectData);

        yield return Main.Instance.StartCoroutine(this.LoadData<byte, HeroData>("hero", this._HeroIndex, new DataChecker<byte, HeroData>(GlobalTable.CheckHeroData)));
        GlobalFunction.CopyValuesTo<byte, HeroData>(this._HeroIndex, out this.Table_HeroData);

        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, GuildSkillData>("skills", this._SkillIndex, new DataChecker<ushort, GuildSkillData>(GlobalTable.CheckGuildSkillData)));
        GlobalFunction.CopyValuesTo<ushort, GuildSkillData>(this._SkillIndex, out this.Table_GuildSkillData);

        yield return Main.Instance.StartCoroutine(this.LoadData<byte, ActivityData>("activities", this._ActivityIndex, new DataChecker<byte, ActivityData>(GlobalTable.CheckActivityData)));
        GlobalFunction.CopyValuesTo<byte, ActivityData>(this._ActivityIndex, out this.Table_ActivityData);

        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, MergeData>("merge", this._MergeIndex, new DataChecker<ushort, MergeData>(GlobalTable.CheckMergeData)));

        // Builds the merge caches. aType 0 recipes feed the base-item and result-item caches,
        // aType 1 recipes feed the summon cache, and other types are ignored. Within one
        // BaseItemID, each aType 0 recipe must have a distinct StuffID6, or the inner Add throws
        // and stops this coroutine.
        foreach (KeyValuePair<ushort, MergeData> iter in this._MergeIndex)
        {
            MergeData data = iter.Value;
            if (data.aType == 0)
            {
                if (this._MergeCacheIndex.ContainsKey(iter.Value.BaseItemID)) this._MergeCacheIndex[iter.Value.BaseItemID].Add(iter.Value.StuffID6, iter.Key);
                else
                {
                    Dictionary<ushort, ushort> temp = new Dictionary<ushort, ushort>();
                    temp.Add(iter.Value.StuffID6, iter.Key);
                    this._MergeCacheIndex.Add(iter.Value.BaseItemID, temp);
                }

                if (!this._MergeCacheIndex2.ContainsKey(iter.Value.ItemID)) this._MergeCacheIndex2.Add(iter.Value.ItemID, iter.Key);
            }
            else if (data.aType == 1)
            {
                if (!this._MergeCacheIndex3.ContainsKey(iter.Value.ItemID)) this._MergeCacheIndex3.Add(iter.Value.ItemID, iter.Key);
            }
        }

        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, NameRandomData>("name", this._NameRandomDataIndex, new DataChecker<ushort, NameRandomData>(GlobalTable.CheckNameRandomData)));

        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, GeneralData>("general", this._GeneralIndex, new DataChecker<ushort, GeneralData>(GlobalTable.CheckGeneralData)));
        GlobalFunction.CopyValuesTo<ushort, GeneralData>(this._GeneralIndex, out this.Table_GeneralData);
        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, GeneralSkillData>("generalskill", this._GeneralSkillIndex, new DataChecker<ushort, GeneralSkillData>(GlobalTable.CheckGeneralSkillData)));
        GlobalFunction.CopyValuesTo<ushort, GeneralSkillData>(this._GeneralSkillIndex, out this.Table_GeneralSkilData);
        yield return Main.Instance.StartCoroutine(this.LoadData<byte, GeneralExpData>("GeneralEXP", this._GeneralExpIndex, new DataChecker<byte, GeneralExpData>(GlobalTable.CheckGeneralExpData)));
        GlobalFunction.CopyValuesTo<byte, GeneralExpData>(this._GeneralExpIndex, out this.Table_GeneralExpData);
        // This load goes through Main.MainCoroutine instead of Main.Instance.StartCoroutine; the
        // table is copied once it yields back.
        yield return Main.MainCoroutine(this.LoadData<ushort, TrojanShopData>("trojanshop", this._TrojanShopIndex, new DataChecker<ushort, TrojanShopData>(GlobalTable.CheckTrojanShopData)));
        GlobalFunction.CopyValuesTo<ushort, TrojanShopData>(this._TrojanShopIndex, out this.Table_TrojanShopData);
        yield return Main.Instance.StartCoroutine(this.LoadData<ushort, TrojanAwardData>("trojanaward", this._TrojanAwardIndex, new DataChecker<ushort, TrojanAwardData>(GlobalTable.CheckTrojanAwardData)));
        GlobalFunction.CopyValuesTo<ushort, TrojanAwardData>(this._TrojanAwardIndex, out this.Table_TrojanAwardData);

        BufferHolder replayHolder = new BufferHolder();
        // The replay is read through the BufferHolder overload, which wraps the bytes in a
        // ByteArrayBuffer instead of a streamCutter. Its step is the last progress step of the
        // load.
        yield return Main.Instance.StartCoroutine(this.GetByteStream("BeginerReplay", replayHolder));
        try
        {
            this._BeginerReplay = new RDBReplay();
            this._BeginerReplay.Deserialize(replayHolder.stream);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
        this._progressData.PerformStep();
    }

    private IEnumerator GetByteStream(string dataName, StreamHolder holder)
    {
        if (string.IsNullOrEmpty(dataName))
        {
            Debug.LogError("Argument 'dataName' is null or empty.");
            yield break;
        }

        // A null holder is only logged: the file is still downloaded and unpacked, but nothing is
        // kept.
        if (holder == null)
        {
            Debug.LogError("Argument 'holder' is null.");
        }

        string url = string.Format("{0}{1}{2}{3}{4}",
            "file:///",
            GlobalFunction.GetLoadFolder(),
            "Assetbundle/Data/",
            dataName,
            ".dat"
        );

        WWWStream.node workNode = new WWWStream.node();

        workNode.url = url;

        // RunWWWStream is awaited and then isDone is polled on each fixed update, so the buffer is
        // read only after the download has finished.
        yield return Main.MainCoroutine(LanmeLor.Download.WWWStream.RunWWWStream(workNode));

        while (!workNode.isDone)
            yield return new WaitForFixedUpdate();

        byte[] data = workNode.buff;

        // The file is stored encrypted, and only the decrypted bytes are handed to
        // CreateFromMemory.
        data = EngineTools.DecryptionBytes(data);

        AssetBundleCreateRequest bundleRequest = AssetBundle.CreateFromMemory(data);

        while (!bundleRequest.isDone)
        {
            yield return new WaitForFixedUpdate();
        }

        // The local reference to the decrypted bytes is dropped before the asset is read.
        data = null;

        try
        {
            if (holder != null)
            {
                TextAsset asset = bundleRequest.assetBundle.mainAsset as TextAsset;

                if (asset != null)
                {
                    holder.stream = new streamCutter(asset.bytes);

                    // 保存MD5
                    string md5 = EngineTools.CalculateMD5Hash(asset.bytes);
                    this.Table_MD5.Add(dataName, md5);
                }
            }
        }
        finally
        {
            // Unload(true) runs in finally, so the bundle and its loaded assets are released even
            // when wrapping the bytes or the MD5 Add throws.
            bundleRequest.assetBundle.Unload(true);
        }
    }

    /// <summary>
    /// Same fetch as the streamCutter overload, but the bytes are written into a new
    /// ByteArrayBuffer for records that read from that type.
    /// </summary>
    private IEnumerator GetByteStream(string dataName, BufferHolder holder)
    {
        if (string.IsNullOrEmpty(dataName))
        {
            Debug.LogError("Argument 'dataName' is null or empty.");
            yield break;
        }

        if (holder == null)
        {
            Debug.LogError("Argument 'holder' is null.");
        }

        string url = string.Format("{0}{1}{2}{3}{4}",
            "file:///",
            GlobalFunction.GetLoadFolder(),
            "Assetbundle/Data/",
            dataName,
            ".dat"
        );

        WWWStream.node workNode = new WWWStream.node();

        workNode.url = url;

        yield return Main.MainCoroutine(LanmeLor.Download.WWWStream.RunWWWStream(workNode));

        while (!workNode.isDone)
            yield return new WaitForFixedUpdate();

        byte[] data = workNode.buff;

        data = EngineTools.DecryptionBytes(data);

        AssetBundleCreateRequest bundleRequest = AssetBundle.CreateFromMemory(data);

        while (!bundleRequest.isDone)
        {
            yield return new WaitForFixedUpdate();
        }

        data = null;

        try
        {
            if (holder != null)
            {
                TextAsset asset = bundleRequest.assetBundle.mainAsset as TextAsset;

                if (asset != null)
                {
                    holder.stream = new ByteArrayBuffer();
                    holder.stream.WriteByteS(asset.bytes);

                    // 保存MD5
                    string md5 = EngineTools.CalculateMD5Hash(asset.bytes);
                    this.Table_MD5.Add(dataName, md5);
                }
            }
        }
        finally
        {
            bundleRequest.assetBundle.Unload(true);
        }
    }

    /// <summary>
    /// Advances one progress step on every path, including the early exit for an empty name.
    /// </summary>
    private IEnumerator LoadData<TValue>(string dataName, StreamHolder iholder) where TValue: IDataDeserializer
    {
        if (string.IsNullOrEmpty(dataName))
        {
            Debug.LogError("[GlobalTable] Argument \"dataName\" is null or empty!");
            this._progressData.PerformStep();
            yield break;
        }

        StreamHolder holder = iholder;

        if (holder == null)
        {
            holder = new StreamHolder();
            yield return Main.Instance.StartCoroutine(this.GetByteStream(dataName, holder));
        }

        if (holder.stream != null)
        {
            try
            {
                streamCutter stream = holder.stream;

                List<TValue> deserializedData = this.Deserialize<TValue>(stream);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
        else
        {
            Debug.LogError("Get text asset failure");
        }

        this._progressData.PerformStep();
    }

	/// <summary>
	/// Generic single-table loader: it checks the arguments, fetches the file, and lets the Check*
	/// delegate fill the dictionary. Every path, early exits included, advances progress by one
	/// step. A null checker only produces a warning, and the dictionary then stays empty.
	/// </summary>
	private IEnumerator LoadData<TKey, TValue>(string dataName, IDictionary<TKey, TValue> dictionary, DataChecker<TKey, TValue> dataChecker) where TKey: struct where TValue: IDataDeserializer
	{
        if (string.IsNullOrEmpty(dataName))
        {
			Debug.LogError("[GlobalTable] Argument \"dataName\" is null or empty!");
			this._progressData.PerformStep();
            yield break;
        }

        if (dictionary == null)
        {
			Debug.LogError("[GlobalTable] Argument \"dictionary\" is null!");
			this._progressData.PerformStep();
            yield break;
        }

		if (dataChecker == null)
		{
			Debug.LogWarning("[GlobalTable] Argument \"dataChecker\" is null!");
		}

		StreamHolder holder = new StreamHolder ();
		yield return Main.Instance.StartCoroutine(this.GetByteStream(dataName, holder));

        // holder.stream is null when the file had no TextAsset main asset. That case is logged and
        // the dictionary is left untouched.
        if (holder.stream != null)
        {
			try
			{
            	streamCutter stream = holder.stream;

				// A single-table file has no count prefix, so the checker gets null and reads
				// until the stream ends.
				this.CheckData<TKey, TValue> (dataName, dictionary, dataChecker, stream, null);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
        }
        else
        {
            Debug.LogError("Get text asset failure");
        }

        this._progressData.PerformStep();
    }

	/// <summary>
	/// Two tables in one file. The first is read with a count prefix of width numType, so it stops
	/// at its boundary, and the second runs to the end of the stream. Unlike the other loaders,
	/// this one logs an exception by its message only.
	/// </summary>
	private IEnumerator LoadData<TKey1, TValue1, TKey2, TValue2>(string dataName, Type numType, IDictionary<TKey1, TValue1> dictionary1, DataChecker<TKey1, TValue1> dataChecker1, IDictionary<TKey2, TValue2> dictionary2, DataChecker<TKey2, TValue2> dataChecker2) where TKey1: struct where TValue1: IDataDeserializer where TKey2: struct where TValue2: IDataDeserializer
	{
		if (string.IsNullOrEmpty(dataName))
		{
			Debug.LogError("[GlobalTable] Argument \"dataName\" is null or empty!");
			this._progressData.PerformStep();
			yield break;
		}
		
		if (dictionary1 == null)
		{
			Debug.LogError("[GlobalTable] Argument \"dictionary1\" is null!");
			this._progressData.PerformStep();
			yield break;
		}

		if (dictionary2 == null)
		{
			Debug.LogError("[GlobalTable] Argument \"dictionary2\" is null!");
			this._progressData.PerformStep();
			yield break;
		}
		
		if (dataChecker1 == null)
		{
			Debug.LogWarning("[GlobalTable] Argument \"dataChecker1\" is null!");
		}

		if (dataChecker2 == null)
		{
			Debug.LogWarning("[GlobalTable] Argument \"dataChecker2\" is null!");
		}

		StreamHolder holder = new StreamHolder ();
		yield return Main.Instance.StartCoroutine(this.GetByteStream(dataName, holder));

        if (holder.stream != null)
        {
			try
			{
            	streamCutter stream = holder.stream;
			
				// numType describes only the first table's prefix; the second table gets null and
				// reads to the end.
				this.CheckData<TKey1, TValue1> (dataName, dictionary1, dataChecker1, stream, numType);

				this.CheckData<TKey2, TValue2> (dataName, dictionary2, dataChecker2, stream, null);
			}
			catch (Exception ex)
			{
                Debug.LogError(ex.Message);
			}	
        }
        else
        {
            Debug.LogError("Get text asset failure");
        }

		this._progressData.PerformStep();
    }

	/// <summary>
	/// Three tables in one file. numType1 and numType2 give the count-prefix widths of the first
	/// two tables, and the third runs to the end. All three checkers share one stream, so a checker
	/// that reads too much or too little shifts every table after it.
	/// </summary>
	private IEnumerator LoadData<TKey1, TValue1, TKey2, TValue2, TKey3, TValue3>(string dataName, Type numType1, Type numType2, IDictionary<TKey1, TValue1> dictionary1, DataChecker<TKey1, TValue1> dataChecker1, IDictionary<TKey2, TValue2> dictionary2, DataChecker<TKey2, TValue2> dataChecker2, IDictionary<TKey3, TValue3> dictionary3, DataChecker<TKey3, TValue3> dataChecker3) where TKey1: struct where TValue1: IDataDeserializer where TKey2: struct where TValue2: IDataDeserializer where TKey3: struct where TValue3: IDataDeserializer
	{
		if (string.IsNullOrEmpty(dataName))
		{
			Debug.LogError("[GlobalTable] Argument \"dataName\" is null or empty!");
			this._progressData.PerformStep();
			yield break;
		}

		if (dictionary1 == null)
		{
			Debug.LogError("[GlobalTable] Argument \"dictionary1\" is null!");
			this._progressData.PerformStep();
			yield break;
		}

		if (dictionary2 == null)
		{
			Debug.LogError("[GlobalTable] Argument \"dictionary2\" is null!");
			this._progressData.PerformStep();
			yield break;
		}

		if (dictionary3 == null)
		{
			Debug.LogError("[GlobalTable] Argument \"dictionary3\" is null!");
			this._progressData.PerformStep();
			yield break;
		}

		if (dataChecker1 == null)
		{
			Debug.LogWarning("[GlobalTable] Argument \"dataChecker1\" is null!");
		}
		
		if (dataChecker2 == null)
		{
			Debug.LogWarning("[GlobalTable] Argument \"dataChecker2\" is null!");
		}

		if (dataChecker3 == null)
		{
			Debug.LogWarning("[GlobalTable] Argument \"dataChecker3\" is null!");
		}

		StreamHolder holder = new StreamHolder ();
		
		yield return Main.Instance.StartCoroutine(this.GetByteStream(dataName, holder));
		
        if (holder.stream != null)
        {
			try
			{
            	streamCutter stream = holder.stream;

				this.CheckData<TKey1, TValue1> (dataName, dictionary1, dataChecker1, stream, numType1);

				this.CheckData<TKey2, TValue2> (dataName, dictionary2, dataChecker2, stream, numType2);

				this.CheckData<TKey3, TValue3> (dataName, dictionary3, dataChecker3, stream, null);
			}
			catch (Exception ex)
			{
                Debug.LogException(ex);
              
			}	
		}
        else
        {
            Debug.LogError("Get text asset failure");
        }

		this._progressData.PerformStep();
    }

	//----------------------------------------
	// 實作
	//----------------------------------------

	private static long GetStreamCutterLen(streamCutter stream)
	{
		return GetStreamCutterLen(stream, null);
	}
	
	/// <summary>
	/// Returns the number of records to read. With no numType it returns 2500, which acts as a cap
	/// while readers stop at the end of the stream. Otherwise it reads a count from the stream as
	/// byte, ushort, int or uint. An unsupported type still reads one byte, so the stream advances
	/// as for byte, and an error is logged. A null stream gives 0.
	/// </summary>
	private static long GetStreamCutterLen(streamCutter stream, Type numType)
	{
		if (stream == null)
		{
			return 0;
		}

		bool is_finite = (numType == null)? false: true;
		
		long lenOfTable = 2500;
		
		if (is_finite)
		{
			if (numType == typeof(byte))
			{
				lenOfTable = stream.getByte();
			}
			else if (numType == typeof(ushort))
			{
				lenOfTable = stream.getuShort();
			}
			else if (numType == typeof(int))
			{
				lenOfTable = stream.getInt();
			}
			else if (numType == typeof(uint))
			{
				lenOfTable = stream.getuInt();
			}
			else
			{
                lenOfTable = stream.getByte();
				Debug.LogError(string.Format("[GlobalTable] Invalid numType2: {0}", numType));
			}
		}
		
		return lenOfTable;
	}
	
	private List<TValue> Deserialize<TValue>(streamCutter stream) where TValue: IDataDeserializer
	{
		return this.Deserialize<TValue> (stream, null);
	}
	
	/// <summary>
	/// Returns an empty list for a stream already at its end, and null for a null stream or any
	/// exception. Each record starts as default(TValue) before Deserialize fills it. With a count
	/// prefix, the loop reads exactly that many records without checking for the end.
	/// </summary>
	private List<TValue> Deserialize<TValue>(streamCutter stream, Type numType) where TValue: IDataDeserializer
	{
		if (stream == null)
		{
			return null;
		}

		try
		{
			bool is_finite = (numType == null)? false: true;
			
			long lenOfTable = 2500;

			List<TValue> rValues = new List<TValue>();
			
			if (stream.isEnd())
			{
				return rValues;
			}
			
			if (is_finite)
			{
				if (numType == typeof(byte))
				{
					lenOfTable = stream.getByte();
				}
				else if (numType == typeof(ushort))
				{
					lenOfTable = stream.getuShort();
				}
				else if (numType == typeof(int))
				{
					lenOfTable = stream.getInt();
				}
				else if (numType == typeof(uint))
				{
					lenOfTable = stream.getuInt();
				}
				else
				{
                    lenOfTable = stream.getByte();
					Debug.LogError(string.Format("[GlobalTable] Invalid numType2: {0}", numType));
				}
			}

			for (int i = 0; i < lenOfTable; i++)
			{
				TValue v = default(TValue);
				v.Deserialize(stream);

				rValues.Add(v);

				if (is_finite == false && stream.isEnd())
					break;
			}

			
			return rValues;
		}
		catch (System.Exception ex)
		{
			Debug.LogException(ex);
		}
		
		return null;
	}

	/// <summary>
	/// Runs the checker only when both it and the stream exist. numType is passed on so the checker
	/// can read the count prefix.
	/// </summary>
	private void CheckData<TKey, TValue>(string dataName, IDictionary<TKey, TValue> dictionary, DataChecker<TKey, TValue> dataChecker, streamCutter stream, Type numType) where TKey: struct where TValue: IDataDeserializer
	{
		if (dataChecker != null && stream != null)
		{
			dataChecker (dictionary, stream, numType);
		}
	}

    /// <summary>
    /// Pattern shared by the Check* methods: read records into a list up to the count from
    /// GetStreamCutterLen, stopping early at the end of the stream only when there is no count
    /// prefix. Each record is then added under its key, the first one kept and later duplicates
    /// logged. One record is read before the end check, so the loop calls Deserialize once even on
    /// a stream with nothing left.
    /// </summary>
    private static void CheckDataInfo(IDictionary<byte, DataInfo> dictionary, streamCutter stream, Type numType)
    {
        List<DataInfo> items = new List<DataInfo>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            DataInfo v = new DataInfo();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (DataInfo aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("DataInfo 重複的ID:" + aKey.ID + "  " + aKey.TextureName);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckTechnologyData(IDictionary<ushort, TechnologyData> dictionary, streamCutter stream, Type numType)
    {
        List<TechnologyData> items = new List<TechnologyData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            TechnologyData v = new TechnologyData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (TechnologyData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的TechPointID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }


    private static void CheckLightData(IDictionary<ushort, LightData> dictionary, streamCutter stream, Type numType)
    {
        List<LightData> items = new List<LightData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            LightData v = new LightData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (LightData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的光影:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckItemData(IDictionary<ushort, ItemData> dictionary, streamCutter stream, Type numType)
    {
        List<ItemData> items = new List<ItemData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            ItemData v = new ItemData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (ItemData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("ItemData 重複的ID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckAwardData(IDictionary<ushort, AwardData> dictionary, streamCutter stream, Type numType)
    {
        List<AwardData> items = new List<AwardData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            AwardData v = new AwardData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (AwardData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("AwardData 重複的ID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckLevelData(IDictionary<byte, LevelData> dictionary, streamCutter stream, Type numType)
    {
        List<LevelData> items = new List<LevelData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            LevelData v = new LevelData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (LevelData aKey in items)
        {
            // Keyed by Lv, so two records for the same level keep only the first.
            if (dictionary.ContainsKey(aKey.Lv) == true)
            {
                Debug.LogWarning("重複的等級:" + aKey.Lv);
                continue;
            }

            dictionary.Add(aKey.Lv, aKey);
        }
    }

    private static void CheckNpcLevelData(IDictionary<byte, NpcLevelData> dictionary, streamCutter stream, Type numType)
    {
        List<NpcLevelData> items = new List<NpcLevelData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            NpcLevelData v = new NpcLevelData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (NpcLevelData aKey in items)
        {
            // Keyed by npcID, the value GetNPCLevelData is queried with.
            if (dictionary.ContainsKey(aKey.npcID) == true)
            {
                Debug.LogWarning("重複的NPC:" + aKey.npcID);
                continue;
            }

            dictionary.Add(aKey.npcID, aKey);
        }
    }

    private static void CheckMissionData(IDictionary<byte, MissionData> dictionary, streamCutter stream, Type numType)
    {
        List<MissionData> items = new List<MissionData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            MissionData v = new MissionData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (MissionData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的MissionID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckMissionPointData(IDictionary<ushort, MissionPointData> dictionary, streamCutter stream, Type numType)
    {
        List<MissionPointData> items = new List<MissionPointData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            MissionPointData v = new MissionPointData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (MissionPointData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的MissionPointID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckPVPMapItemData(IDictionary<byte, PVPMapItemData> dictionary, streamCutter stream, Type numType)
    {
        List<PVPMapItemData> items = new List<PVPMapItemData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            PVPMapItemData v = new PVPMapItemData();
            v.Deserialize(stream);

            items.Add(v);

			// This reader stops at the end of the stream even when a count prefix was read, so a
			// count larger than the records present ends the read at the stream end.
			if (stream.isEnd())
				break;
        }

        foreach (PVPMapItemData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的PVPMAPItemID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }


    /// <summary>
    /// Also stops at the end of the stream regardless of any count prefix.
    /// </summary>
    private static void CheckPVPMapData(IDictionary<byte, PVPMapData> dictionary, streamCutter stream, Type numType)
    {
        List<PVPMapData> items = new List<PVPMapData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            PVPMapData v = new PVPMapData();
            v.Deserialize(stream);

            items.Add(v);

			if (stream.isEnd())
				break;
        }

        foreach (PVPMapData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的PVPMAPID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckPVPMapDragonStyleData(IDictionary<byte, PVPMapDragonStyle> dictionary, streamCutter stream, Type numType)
    {
        List<PVPMapDragonStyle> items = new List<PVPMapDragonStyle>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            PVPMapDragonStyle v = new PVPMapDragonStyle();
            v.Deserialize(stream);

            items.Add(v);

            if (stream.isEnd())
                break;
        }

        foreach (PVPMapDragonStyle aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的Dragon Style ID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckGuildMapData(IDictionary<byte, GuildMapData> dictionary, streamCutter stream, Type numType)
    {
        List<GuildMapData> items = new List<GuildMapData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            GuildMapData v = new GuildMapData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (GuildMapData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的GuildMapID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckGuildMapStory(IDictionary<byte, GuildMapStory> dictionary, streamCutter stream, Type numType)
    {
        List<GuildMapStory> items = new List<GuildMapStory>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            GuildMapStory v = new GuildMapStory();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (GuildMapStory aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的GuildMapStoryID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckPlayerLvData(IDictionary<ushort, PlayerLvData> dictionary, streamCutter stream, Type numType)
    {
        List<PlayerLvData> items = new List<PlayerLvData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            PlayerLvData v = new PlayerLvData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (PlayerLvData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.Lv) == true)
            {
                Debug.LogWarning("重複的玩家等級資料:" + aKey.Lv);
                continue;
            }

            dictionary.Add(aKey.Lv, aKey);
        }
    }

    private static void CheckDirtyNameData(IDictionary<ushort, DirtyNameData> dictionary, streamCutter stream, Type numType)
    {
        List<DirtyNameData> items = new List<DirtyNameData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            DirtyNameData v = new DirtyNameData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (DirtyNameData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的禁用字ID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckGiftData(IDictionary<byte, GiftData> dictionary, streamCutter stream, Type numType)
    {
        List<GiftData> items = new List<GiftData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            GiftData v = new GiftData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (GiftData aKey in items)
        {
            // Keyed by Day, the value GetGiftData is queried with.
            if (dictionary.ContainsKey(aKey.Day) == true)
            {
                Debug.LogWarning("重複的天數:" + aKey.Day);
                continue;
            }

            dictionary.Add(aKey.Day, aKey);
        }
    }


    private static void CheckMailData(IDictionary<ushort, MailData> dictionary, streamCutter stream, Type numType)
    {
        List<MailData> items = new List<MailData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            MailData v = new MailData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (MailData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("MailData 重複的ID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckSaleProductData(IDictionary<byte, SaleProductData> dictionary, streamCutter stream, Type numType)
    {
        List<SaleProductData> items = new List<SaleProductData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            SaleProductData v = new SaleProductData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (SaleProductData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("SaleProductData 重複的ID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckSaleResourceData(IDictionary<byte, SaleResourceData> dictionary, streamCutter stream, Type numType)
    {
        List<SaleResourceData> items = new List<SaleResourceData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            SaleResourceData v = new SaleResourceData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (SaleResourceData aKey in items)
        {
            // Keyed by CastleLv; GetSaleResourceData also serves DrogenLv lookups from this index.
            if (dictionary.ContainsKey(aKey.CastleLv) == true)
            {
                Debug.LogWarning("重複的主堡等級:" + aKey.CastleLv);
                continue;
            }

            dictionary.Add(aKey.CastleLv, aKey);
        }
    }

    private static void CheckSaleTimeRubyData(IDictionary<byte, SaleTimeMoney> dictionary, streamCutter stream, Type numType)
    {
        List<SaleTimeMoney> items = new List<SaleTimeMoney>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            SaleTimeMoney v = new SaleTimeMoney();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (SaleTimeMoney aKey in items)
        {
            // Keyed by UnitTime, so two rates with the same unit time keep only the first.
            if (dictionary.ContainsKey(aKey.UnitTime) == true)
            {
                Debug.LogWarning("重複的單位時間:" + aKey.UnitTime);
                continue;
            }

            dictionary.Add(aKey.UnitTime, aKey);
        }
    }

    private static void CheckDropData(IDictionary<byte, RDropData> dictionary, streamCutter stream, Type numType)
    {
        List<RDropData> items = new List<RDropData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            RDropData v = new RDropData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (RDropData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("RDropData 重複的ID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckDropItemData(IDictionary<ushort, RDropItemData> dictionary, streamCutter stream, Type numType)
    {
        List<RDropItemData> items = new List<RDropItemData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            RDropItemData v = new RDropItemData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (RDropItemData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("RDropItemData 重複的ID:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckGloriousBattleData(IDictionary<byte, GloriousBattleData> dictionary, streamCutter stream, Type numType)
    {
        List<GloriousBattleData> items = new List<GloriousBattleData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            GloriousBattleData v = new GloriousBattleData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (GloriousBattleData aKey in items)
        {
            // Keyed by the lowercase id field rather than an ID property.
            if (dictionary.ContainsKey(aKey.id) == true)
            {
                Debug.LogWarning("重複的id:" + aKey.id);
                continue;
            }

            dictionary.Add(aKey.id, aKey);
        }
    }

    private static void CheckTimeToRubeData(IDictionary<ushort, RTimeToRube> dictionary, streamCutter stream, Type numType)
    {
        List<RTimeToRube> items = new List<RTimeToRube>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            RTimeToRube v = new RTimeToRube();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (RTimeToRube aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的id:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckTaskData(IDictionary<byte, TaskData> dictionary, streamCutter stream, Type numType)
    {
        List<TaskData> items = new List<TaskData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            TaskData v = new TaskData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (TaskData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的id:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckEffectData(IDictionary<ushort, EffectData> dictionary, streamCutter stream, Type numType)
    {
        List<EffectData> items = new List<EffectData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            EffectData v = new EffectData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (EffectData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的id:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckHeroData(IDictionary<byte, HeroData> dictionary, streamCutter stream, Type numType)
    {
        List<HeroData> items = new List<HeroData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            HeroData v = new HeroData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (HeroData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的id:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckGuildSkillData(IDictionary<ushort, GuildSkillData> dictionary, streamCutter stream, Type numType)
    {
        List<GuildSkillData> items = new List<GuildSkillData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            GuildSkillData v = new GuildSkillData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (GuildSkillData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的id:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckActivityData(IDictionary<byte, ActivityData> dictionary, streamCutter stream, Type numType)
    {
        List<ActivityData> items = new List<ActivityData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            ActivityData v = new ActivityData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (ActivityData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的id:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckMergeData(IDictionary<ushort, MergeData> dictionary, streamCutter stream, Type numType)
    {
        List<MergeData> items = new List<MergeData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            MergeData v = new MergeData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (MergeData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的id:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckNameRandomData(IDictionary<ushort, NameRandomData> dictionary, streamCutter stream, Type numType)
    {
        List<NameRandomData> items = new List<NameRandomData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            NameRandomData v = new NameRandomData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (NameRandomData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的id:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckGeneralData(IDictionary<ushort, GeneralData> dictionary, streamCutter stream, Type numType)
    {
        List<GeneralData> items = new List<GeneralData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            GeneralData v = new GeneralData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (GeneralData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的general data id:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckGeneralSkillData(IDictionary<ushort, GeneralSkillData> dictionary, streamCutter stream, Type numType)
    {
        List<GeneralSkillData> items = new List<GeneralSkillData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            GeneralSkillData v = new GeneralSkillData();
            v.Deserialize(stream);

            items.Add(v);

			if (numType == null && stream.isEnd())
				break;
        }

        foreach (GeneralSkillData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的general skill data id:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckGeneralExpData(IDictionary<byte, GeneralExpData> dictionary, streamCutter stream, Type numType)
    {
        List<GeneralExpData> items = new List<GeneralExpData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            GeneralExpData v = new GeneralExpData();
            v.Deserialize(stream);

            items.Add(v);

            if (numType == null && stream.isEnd())
                break;
        }

        foreach (GeneralExpData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的general Exp data id:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckTrojanShopData(IDictionary<ushort, TrojanShopData> dictionary, streamCutter stream, Type numType)
    {
        List<TrojanShopData> items = new List<TrojanShopData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            TrojanShopData v = new TrojanShopData();
            v.Deserialize(stream);

            items.Add(v);

            if (numType == null && stream.isEnd())
                break;
        }

        foreach (TrojanShopData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的Trojan Shop data id:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

    private static void CheckTrojanAwardData(IDictionary<ushort, TrojanAwardData> dictionary, streamCutter stream, Type numType)
    {
        List<TrojanAwardData> items = new List<TrojanAwardData>();

        if (dictionary == null) return;

        long lenOfTable = GetStreamCutterLen(stream, numType);

        for (int i = 0; i < lenOfTable; i++)
        {
            TrojanAwardData v = new TrojanAwardData();
            v.Deserialize(stream);

            items.Add(v);

            if (numType == null && stream.isEnd())
                break;
        }

        foreach (TrojanAwardData aKey in items)
        {
            if (dictionary.ContainsKey(aKey.ID) == true)
            {
                Debug.LogWarning("重複的Trojan Award Data id:" + aKey.ID);
                continue;
            }

            dictionary.Add(aKey.ID, aKey);
        }
    }

	public ProgressData Progress
	{
		get
		{
			return this._progressData;
		}
	}

	/// <summary>
	/// Drops the progress tracker. A loader that ran afterwards would find _progressData null at
	/// its first PerformStep or text assignment, so call this only after LoadData has finished.
	/// </summary>
	public void CleanupProgressData()
	{
		this._progressData = null;
	}

#region Class data members
	
	/// <summary>
	/// 讀取進度
	/// </summary>
	private ProgressData _progressData = null;

	/// <summary>
	/// Shared instance, created on the first access to Inst.
	/// </summary>
	private static GlobalTable inst = null;
	public static GlobalTable Inst 
	{
		get
		{
			if (inst == null)
			{
				inst = new GlobalTable ();
			}

			return inst;
		}
	}

	/// <summary>
	/// The constructor is private, so instances come from Inst. It creates the progress tracker
	/// with Maximum set to 14.
	/// </summary>
	private GlobalTable ()
	{
        this._progressData = new ProgressData();
		this._progressData.Maximum = 14;
	}

    
#endregion
}
