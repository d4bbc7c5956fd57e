/*
 * Tracks the troop training queues and unit upgrades kept in Main.SaveData.TroopS, and turns them
 * into timers, counts and server requests. A lazily created singleton holds cached totals: queue
 * seconds, troop count, slot sizes and upgrade seconds. CountAllTrainingAndUpgradeData refreshes
 * these caches, and the properties combine them with live elapsed time from
 * GlobalFunction.ServerDateTime. Most per-page work reads the statically shared current page, so
 * callers set CurrentChangeTroopPage before recounting or checking. CheckTrainingAndUpgrade asks
 * the server (7-7 and 7-2) once a unit is due. CheckTrainingFinishFake instead finishes due units
 * locally: Count_TroopCreate runs a dry pass, then a mutating pass, then compacts the queue.
 */
using System;
public class TroopManage : IGameReStart
{
    //==============================================
    #region 參數
    private const int INDEX_FIRST = 0;

    /// <summary> 訓練時間折扣活動 </summary>
    private const byte EVENT_TRAINING_TIME_DISCOUNT = 4;

    /// <summary> 升級時間折扣活動 </summary>
    private const byte EVENT_DEVELOP_TIME_DISCOUNT = 9;

    /// <summary>
    /// 做創建兵的時候要看哪一個按鈕
    /// </summary>
    public enum ChangeTroopPages
    {
        /// <summary> 兵營一的頁面 </summary>
        NUM_1_Page = 0,

        /// <summary> 兵營二的頁面 </summary>
        NUM_2_Page,

        /// <summary> 兵營三的頁面 </summary>
        NUM_3_Page,
        /// <summary>
        /// Count is not a page; it sits after the three pages with value 3, and unLockTrainSlot
        /// gives it no slots.
        /// </summary>
        Count,
    }

    /// <summary> 怪物創建的目前頁數 </summary>
    private static ChangeTroopPages _CurrentChangeTroopPage;

    /// <summary> 讀取遊戲進度時，要防止一直重複檢查兵訓練 </summary>
    public bool _bICheckTrainFake = false;
    #endregion

    #region 屬性
    /// <summary>
    /// 怪物創建的目前頁數
    /// </summary>
    public ChangeTroopPages CurrentChangeTroopPage
    {
        // The backing field is static, so every instance and every caller reads and changes the
        // same page.
        get { return _CurrentChangeTroopPage; }
        set { _CurrentChangeTroopPage = value; }
    }

    public bool bICheckTrainFake
    {
        // Reads true only while the flag is set and the camp is not flagged over max; once
        // IS_TroopOverMax is set, this turns false without clearing the stored flag.
        get { return _bICheckTrainFake && !Main.SaveData.TroopS.IS_TroopOverMax; }
        set { _bICheckTrainFake = value; }
    }
    #endregion

    #region "創建唯一名稱及實例"
    private static TroopManage _Instance;

    public static TroopManage Instance
    {
        get
        {
            // Created on first access and reused after that; GameReStart does not replace it.
            if (_Instance == null)
            {
                _Instance = new TroopManage();
            }
            return _Instance;
        }
    }
    #endregion

    #region IGameReStart
    public void GameReStart()
    {
        // Only this flag is reset; the static current page and the cached counters keep their
        // values across a restart.
        _bICheckTrainFake = false;
    }
    #endregion

    #region 創建時間
    /// <summary> 所有士兵創建完成所需時間 </summary>
    private int _TotalSeconds;

    public int LastTotalTrainingNeedSeconds;

    public DateTime LastServerDateTime;

    /// <summary> 目前這次創建許總共要花幾秒 </summary>
    public int TotalTrainingNeedSeconds
    {
        get
        {
            // _TotalSeconds is the full queue length cached by CountTotalSeconds, so this is
            // current only after that call. For example, 300 cached and PassSecond 120 give 180,
            // and a PassSecond of 400 gives 0, not -100.
            return UnityEngine.Mathf.Max(_TotalSeconds - PassSecond, 0);
        }
    }

    /// <summary> 計算時間 要如果當初開始創建時間沒有經過1970年 則回傳零 </summary>
    public int PassSecond
    {
        get
        {
            // The zero date marks a page with no running queue (RunSort_TroopCreateInfoS sets it
            // when the queue empties), and then no time is counted.
            if (Main.SaveData.TroopS.CreateRowInfo[(int)CurrentChangeTroopPage].CreateTime == GlobalFunction.DelphiZeroDateTime)
            {
                return 0;
            }

            // This is the gap from the page's CreateTime to server now. Count moves CreateTime
            // forward by the seconds it uses up, so the gap runs from the last finished unit, not
            // from the start of the queue.
            return GlobalFunction.DateTimeToTimeGapSecond(
                Main.SaveData.TroopS.CreateRowInfo[(int)CurrentChangeTroopPage].CreateTime,
                GlobalFunction.ServerDateTime);
        }
    }
   
    #endregion

    #region 創建數量
    /// <summary> 這次創建數量一共有幾個 </summary>
    private int _TotalTrainingCount;

    /// <summary> 一次最多將部隊訓練出來多少位數 </summary>
    private int _OneSlotMax;
    /// <summary> 總共Slot有幾個可以使用 </summary>
    private int _SlotNumber;

    /// <summary> 這次創建數量一共有幾個 </summary>
    public int TotalTrainingCount
    {
        get
        {
            return _TotalTrainingCount;
        }
    }
    /// <summary> 最多幾個位置可以給玩家排 </summary>
    public int OneSlotMax
    {
        get
        {
            return _OneSlotMax;
        }
    }

    /// <summary> 總共Slot有幾個可以使用 </summary>
    public int SlotNumber
    {
        get
        {
            return _SlotNumber;
        }
    }
    /// <summary> 最多幾個位置可以給玩家排 </summary>
    public int TotalSlotCount
    {
        get
        {
            // For example, trainmax 10 and 3 slots give 30; both factors come from CountSlotCount,
            // so this stays 0 until that runs.
            return _OneSlotMax * _SlotNumber;
        }
    }
    #endregion

    #region 檢查士兵訓練完畢了沒
    private int _NeedTrainingTime;

    /// <summary> 含第一個訓練訓練完成所需要花費時間 </summary>
    private int NeedTrainingTime
    {
        get
        {
            // Only the first entry with a non-zero ID counts, which is the head of the page's
            // queue.
            for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo.Length; i++)
            {
                if (Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo[i].ID != 0)
                {
                    NpcLevelTableData npcLevelTableData = Main.TableManager.GetNpcLevelTableDataByCurrentLv(Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo[i].ID);
                    // The value is stored in the field, so a page with no ID returns the result of
                    // the previous call (0 before any call).
                    _NeedTrainingTime = npcLevelTableData.traintime;

                    ushort EventIndex;
                    if (GlobalFunction.CheckHaveEvent(
                            EVENT_TRAINING_TIME_DISCOUNT,
                            out EventIndex))
                    {
                        // The discount is a multiplier and the result is rounded up: traintime 30
                        // at 0.5 gives 15, and at 0.33 gives ceil(9.9) = 10.
                        _NeedTrainingTime = (int)Math.Ceiling(_NeedTrainingTime * Main.Event_Info[EVENT_TRAINING_TIME_DISCOUNT].Discount[EventIndex]);
                    }

                    break;
                }
            }

            return _NeedTrainingTime;
        }
    }
    #endregion

    #region 計算整體升級所需完成的時間
    private int _TotalUpgradeSeconds;
    public int TotalUpgradeNeedSeconds
    {
        get
        {
            int primarySeconds = 0;

            // Sums over every upgrade that has an ID and a set time, with each term from
            // DateTimeToTimeGapSecond(server now, entry time), the reverse argument order of
            // PassSecond. The sum is recomputed on each read and floored at 0.
            for (int i = 0; i < Main.SaveData.TroopS.LvUpInfo.Length; i++)
            {
                if (Main.SaveData.TroopS.LvUpInfo[i].ID == 0)
                {
                    continue;
                }

                if (Main.SaveData.TroopS.LvUpInfo[i].Time == GlobalFunction.DelphiZeroDateTime)
                {
                    continue;
                }

                primarySeconds += GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.TroopS.LvUpInfo[i].Time);
            }

            return UnityEngine.Mathf.Max(primarySeconds, 0);
        }
    }
    #endregion

    #region 解開訓練通道
    private int _unLockTrainSlot;
    public int unLockTrainSlot
    {
        get
        {
            _unLockTrainSlot = 0;

            // Reads the page through Main.TroopManager and recounts from zero on every read, so
            // the field only holds the last result.
            switch (Main.TroopManager.CurrentChangeTroopPage)
            {
                case  ChangeTroopPages.NUM_1_Page:

                    // Each set flag adds one slot, so page one can gain up to 2 and page two up to
                    // 5. NUM_3_Page and Count match no case and get 0.
                    if (Main.SaveData.FlagS.GetFlag_Infinity(69))//第1個訓練通道
                    {
                        _unLockTrainSlot += 1;
                    }

                    if (Main.SaveData.FlagS.GetFlag_Infinity(70))//第2個訓練通道
                    {
                        _unLockTrainSlot += 1;
                    }

                    break;

                case ChangeTroopPages.NUM_2_Page:

                    if (Main.SaveData.FlagS.GetFlag_Infinity(71))//第1個訓練通道
                    {
                        _unLockTrainSlot += 1;
                    }

                    if (Main.SaveData.FlagS.GetFlag_Infinity(72))//第2個訓練通道
                    {
                        _unLockTrainSlot += 1;
                    }

                    if (Main.SaveData.FlagS.GetFlag_Infinity(73))//第3個訓練通道
                    {
                        _unLockTrainSlot += 1;
                    }

                    if (Main.SaveData.FlagS.GetFlag_Infinity(74))//第4個訓練通道
                    {
                        _unLockTrainSlot += 1;
                    }

                    if (Main.SaveData.FlagS.GetFlag_Infinity(75))//第5個訓練通道
                    {
                        _unLockTrainSlot += 1;
                    }

                    break;
            }

            return _unLockTrainSlot;
        }
    }
    #endregion
    /// <summary>
    /// 計算該軍種升級已經過的時間，並傳回值
    /// </summary>
    /// <param name="NPCID">該軍種ID</param>
    public int UpgradeNeedSecond(byte NPCID)
    {
        // Stops at the first entry with this ID. A missing ID, or an entry whose time is the zero
        // date, gives 0, which CheckUpgradeFinish treats as due.
        for (int i = 0; i < Main.SaveData.TroopS.LvUpInfo.Length; i++)
        {
            if (Main.SaveData.TroopS.LvUpInfo[i].ID != NPCID)
            {
                continue;
            }

            if (Main.SaveData.TroopS.LvUpInfo[i].Time == GlobalFunction.DelphiZeroDateTime)
            {
                return 0;
            }

            return GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.TroopS.LvUpInfo[i].Time);
        }

        return 0;
    }
    public int UpgradePassSecond(byte NPCID)
    {
        // Starts at int.MaxValue, so an NPCID with no entry returns int.MaxValue, because
        // UpgradeNeedSecond gives 0 for it.
        int totalSeconds = int.MaxValue;
        int PassLvUpTime = UpgradeNeedSecond(NPCID);

        // Unlike UpgradeNeedSecond, this loop does not stop at the first match, so with several
        // entries for one ID the last one sets the duration.
        for (int i = 0; i < Main.SaveData.TroopS.LvUpInfo.Length; i++)
        {
            if (Main.SaveData.TroopS.LvUpInfo[i].ID != NPCID)
            {
                continue;
            }

            NpcLevelTableData npcLevelTableData = Main.TableManager.GetNpcLevelTableDataByNextLv(Main.SaveData.TroopS.LvUpInfo[i].ID);

            // upgradeTime is scaled by 60: 5 gives 300, and with a 0.8 discount ceil(240) = 240.
            int UpgradeTime = npcLevelTableData.upgradeTime * 60;

            ushort EventIndex;
            if (GlobalFunction.CheckHaveEvent(
                EVENT_DEVELOP_TIME_DISCOUNT,
                out EventIndex))
            {
                UpgradeTime = (int)Math.Ceiling(UpgradeTime * Main.Event_Info[EVENT_DEVELOP_TIME_DISCOUNT].Discount[EventIndex]);
            }

            totalSeconds = UpgradeTime;
        }

        // The full discounted duration minus UpgradeNeedSecond's value, so 300 minus 120 gives
        // 180.
        return totalSeconds - PassLvUpTime;
    }

    public void CountTotalSeconds()
    {
        // Rebuilt from zero for the current page only; TotalTrainingNeedSeconds reads this cache.
        _TotalSeconds = 0;

        for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo.Length; i++)
        {
            if (Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo[i].ID == 0)
                continue;
            if (Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo[i].Quant == 0)
                continue;

            NpcLevelTableData npcLevelTableData = Main.TableManager.GetNpcLevelTableDataByCurrentLv(Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo[i].ID);

            int x = npcLevelTableData.traintime;
            ushort EventIndex;
            if (GlobalFunction.CheckHaveEvent(
                EVENT_TRAINING_TIME_DISCOUNT,
                out EventIndex))
            {
                x = (int)Math.Ceiling(x * Main.Event_Info[EVENT_TRAINING_TIME_DISCOUNT].Discount[EventIndex]);
            }

            // Each entry adds its per-unit time times its count, so 20 s x 3 and 45 s x 2 sum to
            // 150.
            int TrainingTimeTotal = x * (Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo[i].Quant);
            _TotalSeconds += TrainingTimeTotal;
        }
    }

    public int GetCanCreatTroopNumSecond()
    {
        int temp = 0;
        int Add = 0;
        // Free camp space, floored at 0. Units beyond it are left out, matching Count, which never
        // finishes more than this space.
        int canAdd = UnityEngine.Mathf.Max(Main.SaveData.TroopS.Max_TroopCamp - Main.SaveData.TroopS.Quant.TotalQuant, 0);

        // Walks all pages in order, not just the current one, and spends the space on earlier
        // entries first.
        for (int Page = 0; Page < Main.SaveData.TroopS.CreateRowInfo.Length; Page++)
        {
            for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo[Page].CreateInfo.Length; i++)
            {
                if (Main.SaveData.TroopS.CreateRowInfo[Page].CreateInfo[i].ID == 0)
                    continue;
                if (Main.SaveData.TroopS.CreateRowInfo[Page].CreateInfo[i].Quant == 0)
                    continue;

                NpcLevelTableData npcLevelTableData = Main.TableManager.GetNpcLevelTableDataByCurrentLv(Main.SaveData.TroopS.CreateRowInfo[Page].CreateInfo[i].ID);

                Add = Main.SaveData.TroopS.CreateRowInfo[Page].CreateInfo[i].Quant;

                // For example, with space 5 and entries of 3 at 10 s and 4 at 20 s: 3x10 = 30,
                // then only 2 fit for 2x20 = 40. The total is 70 and the loops stop with space 0.
                if (Add > canAdd)
                {
                    Add = canAdd;
                }

                canAdd -= Add;
                int x = npcLevelTableData.traintime;

                ushort EventIndex;
                if (GlobalFunction.CheckHaveEvent(
                    EVENT_TRAINING_TIME_DISCOUNT,
                    out EventIndex))
                {
                    x = (int)Math.Ceiling(x * Main.Event_Info[EVENT_TRAINING_TIME_DISCOUNT].Discount[EventIndex]);
                }

                int TrainingTimeTotal = x * Add;

                temp += TrainingTimeTotal;

                // With no space at the start, the first entry adds 0 and the loops stop at once,
                // so the result is 0.
                if (canAdd <= 0)
                {
                    break;
                }
            }

            if (canAdd <= 0)
            {
                break;
            }
        }
        return temp;
    }


    public void CountTotalUpgradeSeconds()
    {
        // Sums the full discounted durations of every upgrade that has an ID and a set time. It
        // does not use the gap to server time, which TotalUpgradeNeedSeconds computes on its own.
        _TotalUpgradeSeconds = 0;
        int x = 0;
        int y = 0;

        for (int i = 0; i < Main.SaveData.TroopS.LvUpInfo.Length; i++)
        {
            if (Main.SaveData.TroopS.LvUpInfo[i].ID == 0)
            {
                continue;
            }

            if (Main.SaveData.TroopS.LvUpInfo[i].Time == GlobalFunction.DelphiZeroDateTime)
            {
                continue;
            }

            NpcLevelTableData npcLevelTableData = Main.TableManager.GetNpcLevelTableDataByNextLv(Main.SaveData.TroopS.LvUpInfo[i].ID);

            x = npcLevelTableData.upgradeTime * 60;
            ushort EventIndex;
            if (GlobalFunction.CheckHaveEvent(
                EVENT_DEVELOP_TIME_DISCOUNT,
                out EventIndex))
            {
                x = (int)Math.Ceiling(x * Main.Event_Info[EVENT_DEVELOP_TIME_DISCOUNT].Discount[EventIndex]);
            }

            y = x;

            _TotalUpgradeSeconds += y;
        }
    }

    public int TotalTrainingPageCount()
    {
        int count = 0;

        // Counts units queued on the current page only, unlike CountTotalTrainingCount, which
        // spans all pages.
        for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo[(int)CurrentChangeTroopPage].CreateInfo.Length; i++)
        {
            if (Main.SaveData.TroopS.CreateRowInfo[(int)CurrentChangeTroopPage].CreateInfo[i].ID == 0)
                continue;
            if (Main.SaveData.TroopS.CreateRowInfo[(int)CurrentChangeTroopPage].CreateInfo[i].Quant == 0)
                continue;

            count += (Main.SaveData.TroopS.CreateRowInfo[(int)CurrentChangeTroopPage].CreateInfo[i].Quant);
        }

        return count;
    }

    public void CountTotalTrainingCount()
    {
        // TotalTrainingCount returns this cache, and both training checks stop when it is 0, so
        // this must run again after the queues change.
        _TotalTrainingCount = 0;
        for (int p = 0; p < Main.SaveData.TroopS.CreateRowInfo.Length; p++)
        {
            for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo[p].CreateInfo.Length; i++)
            {
                if (Main.SaveData.TroopS.CreateRowInfo[p].CreateInfo[i].ID == 0)
                    continue;
                if (Main.SaveData.TroopS.CreateRowInfo[p].CreateInfo[i].Quant == 0)
                    continue;

                _TotalTrainingCount += (Main.SaveData.TroopS.CreateRowInfo[p].CreateInfo[i].Quant);
            }
        }
    }

    public void CountSlotCount()
    {
        _OneSlotMax = 0;
        _SlotNumber = 0;
        // The slot size and the base slot count come from the level table row for DrogenLv.
        LevelData LevelData = Main.TableManager.GetLevelData(Main.SaveData.DrogenLv);
        _OneSlotMax = LevelData.trainmax;
        // Page one gets the level's base slots plus its unlocked ones; other pages have only
        // unlocked slots, so NUM_3_Page ends with 0 slots and a TotalSlotCount of 0.
        if (CurrentChangeTroopPage == ChangeTroopPages.NUM_1_Page)
        {
            _SlotNumber = LevelData.trainslot + unLockTrainSlot; //軍營
        }
        else
        {
            _SlotNumber = unLockTrainSlot;//額外軍營
        }
    }
    #region 檢查士兵訓練、升級完畢了嗎
    /// <summary>
    /// 如果訓練時間到了，向Server送出查詢訊息
    /// </summary>
    /// <returns>是否OK</returns>
    public bool CheckTrainingFinish()
    {
        //斷線不判斷
        if (Main.NetManage.IsBusy)
        {
            return false;
        }

        //部隊滿滿不送
        if (Main.SaveData.TroopS.IS_TroopOverMax)
        {
            return false;
        }

        //沒有兵要創建
        if (TotalTrainingCount <= 0)
        {
            return false;
        }

        //沒有開始創建
        if (PassSecond <= 0)
        {
            // PassSecond comes from the current page only, while the next check looks at the heads
            // of all three pages.
            return false;
        }

        //都沒有兵種訓練不送
        if (Main.SaveData.TroopS.CreateRowInfo[(int)ChangeTroopPages.NUM_1_Page].CreateInfo[INDEX_FIRST].ID == 0
            && Main.SaveData.TroopS.CreateRowInfo[(int)ChangeTroopPages.NUM_2_Page].CreateInfo[INDEX_FIRST].ID == 0
            && Main.SaveData.TroopS.CreateRowInfo[(int)ChangeTroopPages.NUM_3_Page].CreateInfo[INDEX_FIRST].ID == 0)
        {
            // Index 0 is each queue's head because RunSort_TroopCreateInfoS packs entries to the
            // front.
            return false;
        }

        //訓練時間還沒到
        if (NeedTrainingTime >= PassSecond)
        {
            // Elapsed time must be greater than the head unit's time: with NeedTrainingTime 30, a
            // PassSecond of 30 waits and 31 sends.
            return false;
        }

        //不知道為什麼訓練時間不會歸為0
        if (Main.SaveData.TroopS.CreateRowInfo[(int)ChangeTroopPages.NUM_1_Page].CreateTime == GlobalFunction.DelphiZeroDateTime &&
            Main.SaveData.TroopS.CreateRowInfo[(int)ChangeTroopPages.NUM_2_Page].CreateTime == GlobalFunction.DelphiZeroDateTime &&
            Main.SaveData.TroopS.CreateRowInfo[(int)ChangeTroopPages.NUM_3_Page].CreateTime == GlobalFunction.DelphiZeroDateTime)
        {
            return false;
        }

        //定時回補佇列Add中
        if (Main.NetManage.isAddRecoverTroops)
        {
            return false;
        }

        //向Server送查詢訊息
        Main.NetManage.SendMsg_007_002();
        Main.NetManage.AddDebugLogPublic(string.Format("[Info] Send 7-2 When CheckTrainingAndUpgrade()"));
        // true means 7-2 was sent; every guard above returns false without sending.
        return true;
    }

    /// <summary>
    /// 如果升級時間到了，向Server送出查詢訊息
    /// </summary>
    public void CheckUpgradeFinish()
    {
        //斷線不判斷
        if (Main.NetManage.IsBusy)
        {
            return;
        }

        // Only the first upgrade entry is examined; an ID of 0 there ends the check with nothing
        // sent.
        if (Main.SaveData.TroopS.LvUpInfo[INDEX_FIRST].ID == 0)
        {
            return;
        }

        if (UpgradeNeedSecond(Main.SaveData.TroopS.LvUpInfo[INDEX_FIRST].ID) > 0)
        {
            // Sends only after the first entry's remaining time has reached 0. The
            // request carries only the first entry's ID.
            return;
        }

        Main.NetManage.SendMsg_007_007(Main.SaveData.TroopS.LvUpInfo[INDEX_FIRST].ID);
    }

    /// <summary>
    /// 如果士兵訓練完畢 有沒有升級完畢 會通知Server
    /// </summary>
    public void CheckTrainingAndUpgrade()
    {
        // The upgrade check runs first, and the bool returned by CheckTrainingFinish is dropped
        // here.
        CheckUpgradeFinish();
        CheckTrainingFinish();
    }
    #endregion

    #region 收到伺服器回傳部隊資料後計時器開啟時 (為了要呈現立刻造兵功能)

    /// <summary>
    /// 當有收到JSON封包的時候需要重新計算加總
    /// </summary>
    public void CountAllTrainingAndUpgradeData()
    {
        // CountTotalSeconds and CountSlotCount read the current page, so this must be called again
        // after CurrentChangeTroopPage changes.
        CountTotalSeconds();
        CountTotalTrainingCount();
        CountSlotCount();
        CountTotalUpgradeSeconds();
    }

    /// <summary>
    /// 實作部隊立即訓練成功功能
    /// </summary>
    public void CheckTrainingFinishFake()
    {
        //斷線不判斷
        if (Main.NetManage.IsBusy)
        {
            return;
        }

        //部隊滿滿不送
        if (Main.SaveData.TroopS.IS_TroopOverMax)
        {
            return;
        }

        //沒有兵要創建
        if (TotalTrainingCount <= 0)
        {
            return;
        }

        //沒有開始創建
        if (PassSecond <= 0)
        {
            // The guards match CheckTrainingFinish except for isAddRecoverTroops. These early
            // returns leave bICheckTrainFake unchanged.
            return;
        }
        //都沒有兵種訓練不送
        if (Main.SaveData.TroopS.CreateRowInfo[(int)ChangeTroopPages.NUM_1_Page].CreateInfo[INDEX_FIRST].ID == 0
            && Main.SaveData.TroopS.CreateRowInfo[(int)ChangeTroopPages.NUM_2_Page].CreateInfo[INDEX_FIRST].ID == 0
            && Main.SaveData.TroopS.CreateRowInfo[(int)ChangeTroopPages.NUM_3_Page].CreateInfo[INDEX_FIRST].ID == 0)
        {
            return;
        }

        //訓練時間還沒到
        if (NeedTrainingTime >= PassSecond)
        {
            return;
        }

        //不知道為什麼訓練時間不會歸為0
        if (Main.SaveData.TroopS.CreateRowInfo[(int)ChangeTroopPages.NUM_1_Page].CreateTime == GlobalFunction.DelphiZeroDateTime &&
            Main.SaveData.TroopS.CreateRowInfo[(int)ChangeTroopPages.NUM_2_Page].CreateTime == GlobalFunction.DelphiZeroDateTime &&
            Main.SaveData.TroopS.CreateRowInfo[(int)ChangeTroopPages.NUM_3_Page].CreateTime == GlobalFunction.DelphiZeroDateTime)
        {
            return;
        }

        #region 新手指引17
        // Guide step 17 is finished before the count, even when Count_TroopCreate then fails.
        if (Main.BeginerManager.BeginerCheck(17))
        {
            Main.BeginerManager.BeginerFinish(17);
        }
        #endregion

        // 0 means units were moved into the camp; 109 means none had finished yet.
        int rValue = Count_TroopCreate();
        if (rValue == 0)
        {
            // ChkTroopState updates the over-max flag, and may restart the page clock, before the
            // UI refreshes run.
            ChkTroopState();
            GlobalFunction.RefreshTroop();
            GlobalFunction.ShowGetTroopEffect();
            GlobalFunction.RefreshMenulistLight();
            GlobalFunction.ReFreshMainUI(false);
        }
        else if (rValue == 109)
        {
            Main.ReStartGame();
        }
        else
        {
            string _ErrorData = string.Format(
                "[Error]{0} ErrorCode:{1}",
                "CheckTrainingFinishFake",
                rValue);
            Main.NetManage.AddDebugLogPublic(_ErrorData);
            // Any other code is logged and shown in a message box, and no UI refresh runs.
            GlobalFunction.MessageBox("資料錯誤", _ErrorData);
        }
        // Set on every path that reaches Count_TroopCreate, success or error, yet it reads true
        // only while the camp is not over max.
        bICheckTrainFake = true;
    }

    private int Count_TroopCreate()
    {
        int rValue = -1;

        // Error codes are plain numbers: 202 is over max, 2 is a page not started, 201 is no free
        // space and 3 is no elapsed time; the rest come from Count.
        if (Main.SaveData.TroopS.IS_TroopOverMax)
        {
            return 202;
        }

        if (Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateTime == GlobalFunction.DelphiZeroDateTime)
        {
            return 2;
        }

        int canAdd = Main.SaveData.TroopS.Max_TroopCamp - Main.SaveData.TroopS.Quant.TotalQuant;

        if (canAdd <= 0)
        {
            return 201;
        }

        int __totalsec = GlobalFunction.DateTimeToTimeGapSecond(
            Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateTime,
            GlobalFunction.ServerDateTime);

        if (__totalsec <= 0)
        {
            return 3;
        }

        // The dry run with test true checks every rule without touching save data. Only if it
        // returns 0 does the second pass repeat the same walk and apply it.
        rValue = Count(canAdd, __totalsec, true);
        if (rValue == 0)
        {
            rValue = Count(canAdd, __totalsec, false);
        }
        if (rValue != 0)
        {
            return rValue;
        }

        // Finished entries were zeroed in place, so the queue is packed before returning 0.
        RunSort_TroopCreateInfoS();

        rValue = 0;
        return rValue;
    }

    private int Count(int canAdd
                    , int totalSec
                    , bool test
                    )
    {
        byte tID;
        byte tQuant;
        byte temp = 0;

        int useQuant;

        int count = 0;
        int totalTime;
        int useTime;

        // useQuant is the free camp space left and totalTime is the elapsed seconds left; both
        // shrink as units are taken from the queue head onward.
        useQuant = canAdd;
        totalTime = totalSec;

        for (int i = 0;
                 i < Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo.Length;
                 i++)
        {
            tID = Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo[i].ID;
            tQuant = Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo[i].Quant;

            //正常來說是不會送0，這是防止有Bug發生
            if (tID == 0)
            {
                continue;
            }

            // IDs above 100 and zero counts abort the whole call with 101 and 102, while zero IDs
            // are only skipped.
            if (tID > 100)
            {
                return 101;
            }

            //正常來說是不會送0，這是防止有Bug發生
            if (tQuant == 0)
            {
                return 102;
            }

            // Once the space is used up, the walk stops without an error.
            if (useQuant <= 0)
            {
                break;
            }

            int _tNeedTime = Main.TableManager.GetNpcLevelTableDataByCurrentLv(tID).traintime;
            ushort EventIndex;
            if (GlobalFunction.CheckHaveEvent(
                EVENT_TRAINING_TIME_DISCOUNT,
                out EventIndex))
            {
                _tNeedTime = (int)Math.Ceiling(_tNeedTime * Main.Event_Info[EVENT_TRAINING_TIME_DISCOUNT].Discount[EventIndex]);
            }

            useTime = _tNeedTime;
            if (useTime == 0)
            {
                return 106;
            }

            // count only records that at least one unit fit. If the head unit's time is not
            // reached, the loop breaks with count 0 and the call returns 109.
            if (totalTime >= useTime)
            {
                count++;
            }
            else
            {
                break;
            }

            // Worked example: 100 s elapsed, space 10, and a queue of A at 30 s x2 then B at 25 s
            // x3. A takes 2 (100 > 60), leaving 40 s; B takes 40/25 = 1, leaving 15 s and a space
            // of 7.
            if (totalTime > useTime * tQuant)
            {
                temp = tQuant;
            }
            else
            {
                temp = GlobalFunction.Int_To_Byte(totalTime / useTime);

                if (temp > tQuant)
                {
                    temp = tQuant;
                }
            }

            // The finished count is also capped by the free space, so later units stay queued once
            // the camp fills.
            if (temp > useQuant)
            {
                temp = GlobalFunction.Int_To_Byte(useQuant);
            }

            useQuant -= temp;

            totalTime -= (useTime * temp);

            // The limit of 200 per unit type is checked after the amount is chosen but before the
            // real pass raises Quant.
            if (Main.SaveData.TroopS.Quant[tID] +
                Main.SaveData.TroopS.CreatingNumberFor(tID) >
                200)
            {
                return 108;
            }

            // Only the second pass changes data. An entry taken in full gets ID and Quant 0, and
            // otherwise its count is reduced; in the example, A is cleared and B drops to 2.
            if (!test)
            {
                if (Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo[i].Quant <= temp)
                {
                    Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo[i].ID = 0;
                    Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo[i].Quant = 0;
                }
                else
                {
                    Main.SaveData.TroopS.CreateRowInfo[(int)_CurrentChangeTroopPage].CreateInfo[i].Quant -= temp;
                }
                Main.SaveData.TroopS.Quant[tID] += temp;
            }

            // A partly finished entry is still training, so nothing behind it can have finished.
            if (temp < tQuant)
            {
                break;
            }
        }

        if (count == 0)
        {
            return 109;
        }

        // CreateTime moves forward by the seconds used, totalSec - totalTime (100 - 15 = 85 in the
        // example), so the 15 s left over count toward B's next unit.
        if (!test && Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateTime != GlobalFunction.DelphiZeroDateTime)
        {
            Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateTime =
                Main.SaveData.TroopS.CreateRowInfo[(int)CurrentChangeTroopPage].CreateTime.AddSeconds(
                totalSec - totalTime);
        }

        return 0;
    }

    private void ChkTroopState()
    {
        // The camp counts as over max as soon as the total reaches the limit, not only when it
        // passes it.
        if (Main.SaveData.TroopS.Quant.TotalQuant >= Main.SaveData.TroopS.Max_TroopCamp)
        {
            Main.SaveData.TroopS.IS_TroopOverMax = true;
        }
        else
        {
            // On leaving the full state, the current page's clock restarts at server now, so time
            // spent while full does not count as training.
            if (Main.SaveData.TroopS.IS_TroopOverMax
                 && Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateTime != GlobalFunction.DelphiZeroDateTime)
            {
                Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateTime = GlobalFunction.ServerDateTime;
            }
            Main.SaveData.TroopS.IS_TroopOverMax = false;
        }
    }

    private void RunSort_TroopCreateInfoS()
    {
        int k = 0;
        // The array has a fixed five entries, and the copy-back reads temp[i] for each queue
        // index, so CreateInfo must hold no more than five entries.
        RDBTroopS_Create[] temp = new RDBTroopS_Create[5];

        for (int cc = 0; cc < temp.Length; cc++)
        {
            temp[cc] = new RDBTroopS_Create();
        }

        // Entries with an ID are cloned to the front in their original order, and the tail keeps
        // fresh default instances.
        for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo.Length; i++)
        {
            if (Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo[i].ID != 0)
            {
                temp[k] = Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo[i].Clone();
                k++;
            }
        }

        for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo.Length; i++)
        {
            Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo[i] = temp[i];
        }

        // An empty queue gets the zero date, which makes PassSecond 0 and stops both training
        // checks.
        if (k == 0)
        {
            Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateTime = GlobalFunction.DelphiZeroDateTime;
        }
    }
    #endregion
}
