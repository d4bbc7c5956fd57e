/*
 * Handles the troop screen's training, cancelling and upgrading of units, and the badge counters
 * on its tabs. CheckTraining checks one training tap, takes food and any required item from the
 * save data right away, and adds the unit to a pending batch in _ClientTempID, _ClientTempNumber
 * and _ClientTempIndex. SendTraining then sends that batch as one message and resets it.
 * CancelTraining and SendCancelTraining do the same for refunds, using the _CancelTemp* fields.
 * CheckUpgrade charges for an upgrade, records it in an empty LvUpInfo entry and sends it at once.
 * The static counters filled by AddMailNumByID and RefreshUpgrade_Mail_Num are shown on the tabs
 * by RefreshMail.
 */
using UnityEngine;

public sealed partial class UI_Troop : UIBase
{
    /// <summary>
    /// Returns true only when one more unit of NpcID has been reserved on the client: food and any
    /// required item are taken off, _ClientTempNumber goes up by one and the display is refreshed.
    /// Every false return leaves the resources as they were. Some false returns first switch the
    /// page or open a prompt. Nothing goes to the server here; SendTraining sends the whole batch
    /// later.
    /// </summary>
    private bool CheckTraining(byte NpcID) //對服務器check
    {
        //Job1-2Date0312 - 光標異常修正
        if (NpcID == 0) return false;

        //Job2-2 Date0313 - 超過target抓最大值
        if (NpcID <= 0) return false;
        else if (NpcID > 100) return false;

        // A DataInfo whose ID is 0 means the table has no row for this NpcID.
        DataInfo ThisData = Main.TableManager.GetDataInfo(NpcID);
        if (ThisData.ID == 0) return false; //失敗

        // The tech-tree level for this unit selects the NpcLevelTableData row that sets the food
        // cost. A level of 0 rejects training outright.
        byte NpcLevel = Main.SaveData.Tech_Tree.TroopSLv[NpcID];

        if (NpcLevel <= 0) return false; //不能訓練1~200等級的單位

        //id對等數值
        NpcLevelTableData nowtroopData = Main.TableManager.GetNpcLevelTableData(NpcID, NpcLevel); //找出npc資料
        int Need_Food;

        ushort usEventItemID_Food;
        // Only the food cost takes the discount from event 1, and it is rounded up. For example,
        // produceFood 25 with discount 0.85 gives 21.25, which becomes 22; with 0.8 it gives
        // exactly 20. Need_Food is worked out before the check so that the same amount is deducted
        // after all slot checks pass.
        if((GlobalFunction.CheckHaveEvent(1, out usEventItemID_Food) == true))  //只有食物要乘上特惠的折扣
        {
            Need_Food = (int)(System.Math.Ceiling(nowtroopData.produceFood * Main.Event_Info[1].Discount[usEventItemID_Food]));
                
            //並檢查目前的食物足不足ˋ夠
            if (Main.SaveData.Food < Need_Food) return false; //說明_轉換Lv等級NPC的數值
        }
        else
        {                
            // Without the event, the table value is both the cost that is checked and the amount
            // deducted.
            Need_Food = nowtroopData.produceFood;

            //並檢查目前的食物足不足ˋ夠
            if (Main.SaveData.Food < nowtroopData.produceFood) return false; //說明_轉換Lv等級NPC的數值
        }
        
        //Job1-2Date0302 - 如果有道具需求_NeedItem改為需 - 檢查
        ItemData BuildNeedItem;
        // A Build_NeedItem of 0 means no item is needed. Otherwise at least one must be owned now,
        // but it is only deducted after the slot checks below succeed.
        if (ThisData.Build_NeedItem != 0)
        {
            BuildNeedItem = Main.TableManager.GetItemData(ThisData.Build_NeedItem);
            // An item ID missing from the table fails without a message. A shortage of the item
            // shows the message box below.
            if(BuildNeedItem.ID ==0) return false;  //失敗
            //名稱設定看看是否足夠
            if (Main.SaveData.ItemS.Quant[ThisData.Build_NeedItem] < 1)
            {
                // The player is told here that the item is missing, which the other failures in
                // this method do not do.
                GlobalFunction.MessageBox("部隊-生產訓練", "道具不足", null, 0);
                return false;
            }
        }
        //---------------------------------------

        LevelData currentLv = Main.TableManager.GetLevelData(Main.SaveData.DrogenLv);

        //檢視格子能否添加  同一兵種格子未滿就可以添加他種兵沒限制(總量0~30)
        if (_ClientTempID != NpcID)//不同
        {
            //遍歷建造物品page的槽
            for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo.Length; i++)
            {
                // Page 0 may use trainslot for the current dragon level plus unLockTrainSlot
                // slots; any other page may use only unLockTrainSlot slots. For example, with
                // trainslot 3 and unLockTrainSlot 2, page 0 scans slots 0 to 4 and the other page
                // scans slots 0 and 1. Slots holding a different unit are passed over without a
                // decision.
                if ((int)Main.TroopManager.CurrentChangeTroopPage == 0)
                {
                    //新增加page本頁如果比現在建造物品數量多不會檢查
                    if (i >= currentLv.trainslot + Main.TroopManager.unLockTrainSlot) break;
                }
                else
                {
                    if (i >= Main.TroopManager.unLockTrainSlot) break;
                }


                //發現沒有ID就代表是空的，有空槽就可以加
                if (Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo[i].ID == 0)
                {
                    // The first empty slot is taken. Earlier slots that already held this unit at
                    // full trainmax were skipped by the continue below.
                    _ClientTempIndex = i;
                    break;
                }
                else//代表有存在需要的兵種,剩下的目標是：不能訓練本來的兵超過_需求數量200
                {
                    // A slot already training the same unit can take the new batch only if the
                    // combined amount stays under trainmax.
                    if (Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo[i].ID == NpcID) //代表相同兵種位置 但目前數量未滿
                    {
                        if (Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo[i].Quant < currentLv.trainmax) //200
                        {//但目前數量未滿
                            // The test is strict. With trainmax 200 and Quant 190, a pending count
                            // of 9 gives 199 and is accepted, while 10 gives 200 and stops the
                            // scan.
                            if (Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo[i].Quant + _ClientTempNumber < currentLv.trainmax)//本來數量+準備加入數量不會大於200代表可以加入
                            {
                                _ClientTempIndex = i;
                                break;
                            }
                            else//本來數量+準備加入數量大於200不可以加入不運行任何事結束回
                            {
                                // Stopping here leaves _ClientTempIndex as it was, so unless it is
                                // already set, the busy branch below runs and no later slot is
                                // tried.
                                break;
                            }
                        }
                        else//本來數量超過200不可以加入，繼續找下一格
                        {
                            // A slot of this unit at or above trainmax is skipped so that another
                            // slot can hold the overflow.
                            continue;
                        }
                    }
                }
            }
        }//但如果是同兵訓練則運算不同事
        else
        {
            // When the tap is for the unit already pending, the slot chosen on the earlier tap is
            // reused and only its room is checked. For example, Quant 195 with 4 pending gives 199
            // and passes, while 5 pending gives 200 and is refused.
            if (Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo[_ClientTempIndex].Quant + _ClientTempNumber >= currentLv.trainmax)
            {
                return false;
            }
        }

        //運算結束沒找到兵種會產生錯誤代碼，如果為該錯誤代碼表示沒槽給加入不會繼續運算並結束
        //-1 代表忙碌會加入倒數計時對立延後序列好再該時間過後訓練
        if (_ClientTempIndex < 0)
        {
            //Job2-1 - 讓玩家一次使用狗狗換頁
            if (Main.SaveData.FlagS.GetFlag_Infinity(71) 
                && CheckHaveToChangePage(NpcID) == true)
            {
                // When flag 71 is set and the other page has room, the view switches pages and
                // this tap is not counted, so the player taps again on the new page. The page
                // check may also write _ClientTempIndex.
                ChangeTroopPage();
                return false;
            }
            //Job1-2Date0313 - 讓該系列全滿的時候跳提示
            else if (Main.SaveData.TroopS.IS_TroopOverMax == true)
            {
                // When every slot is full, the remaining-time animation is played as a hint
                // instead of a message box.
                TrainingTotalTimeleft_AniPlayer.Play(true);
                return false;
            }
            //Job1-2 Date0315修改 - 學舊一樣立即產兵
            else
            {
                // Otherwise the player is offered immediate training at _ImmediateTrainMoney, and
                // BoostForTraining is called if they accept.
                GlobalFunction.MessageBox
                   (UI_MessageBox.BoostKind.TroopTraining,
                    CONSTSTRING.UI_IMMTCREATE_HINT, CONSTSTRING.UI_IMMTCREATETROOP,
                    _ImmediateTrainMoney.ToString(),
                    BoostForTraining, null);
                return false;
            }
        }
        else
        {
            // Even with a free slot, the units owned plus those in training plus the pending batch
            // must stay below a fixed 200, separate from trainmax. For example, 150 owned, 40 in
            // training and 9 pending gives 199 and is allowed, but 10 pending gives 200. A refused
            // tap makes that unit cell's number labels flash.
            if (Main.SaveData.TroopS.Quant[NpcID] + Main.SaveData.TroopS.CreatingNumberFor(NpcID) 
                + _ClientTempNumber >= 200)
            {
                // FlashCellIdx is kept so that SendTraining can turn the flash off later. It is -1
                // when there is no unit cell for this NPC.
                FlashCellIdx = GetUnitCellIdx(NpcID);
                if (FlashCellIdx != - 1)
                {
                    _unitCells[FlashCellIdx].Lbl_Number_Scale.OnHover(true);
                    _unitCells[FlashCellIdx].Lbl_Number_Color.OnHover(true);
                }
                    
                return false;
            }
        }

        //最後運行加訓練，同兵種與不同兵種都會需要先去扣食物，只不過會有錯誤代碼技巧
        Main.SaveData.Food -= Need_Food;

        //Job1-2Date0302 - 如果有道具需求_NeedItem改為需，扣掉道具
        if (ThisData.Build_NeedItem != 0)
        {
            // One item is used for each unit trained, matching the check above that at least one
            // is owned.
            Main.SaveData.ItemS.Quant[ThisData.Build_NeedItem]--;
        }
        //---------------------------------------

        _ClientTempID = NpcID;
        // _ClientTempID is set first, so the next tap for the same unit takes the same-unit branch
        // instead of scanning again.
        _ClientTempNumber ++;

        //顯示更新
        RefreshTraining();
        return true;
    }

    /// <summary>
    /// //Job2-1 - 讓玩家一次使用狗狗換頁
    /// </summary>
    private bool CheckHaveToChangePage(byte NowTroopNpcID)
    {
        // Returns true only when the current page has no room and the other page has room. Any
        // page other than NUM_1 is treated as page 2, so page 1 is the one checked against it.
        bool blHaveSpanWillChangePage = false;

        if (Main.TroopManager.CurrentChangeTroopPage == TroopManage.ChangeTroopPages.NUM_1_Page)
        {
            // Because of short-circuiting, the other page is checked only when the current page
            // has no room. Either call may set _ClientTempIndex as it scans.
            if(CheckPage_TempIndex_HaveSpace(
                   Main.TroopManager.CurrentChangeTroopPage, NowTroopNpcID) == false
               && CheckPage_TempIndex_HaveSpace(
                TroopManage.ChangeTroopPages.NUM_2_Page, NowTroopNpcID) == true)
            {
                blHaveSpanWillChangePage = true;
            }
        }
        else
        {
            if (CheckPage_TempIndex_HaveSpace(
                    Main.TroopManager.CurrentChangeTroopPage, NowTroopNpcID) == false
                && CheckPage_TempIndex_HaveSpace(
                TroopManage.ChangeTroopPages.NUM_1_Page, NowTroopNpcID) == true)
            {
                blHaveSpanWillChangePage = true;
            }
        }

        return blHaveSpanWillChangePage;
    }

    /// <summary>
    /// Scans a given page the same way as CheckTraining's loop. Page 1 may use trainslot plus
    /// CheckUnlockSlot slots and page 2 only CheckUnlockSlot slots. The result is read from the
    /// shared _ClientTempIndex, which this scan only ever sets. It returns false only when that
    /// field was negative on entry and no slot qualified.
    /// </summary>
    private bool CheckPage_TempIndex_HaveSpace(
        TroopManage.ChangeTroopPages CheckPage, byte NowTroopNpcID)
    {
        LevelData currentLv = Main.TableManager.GetLevelData(Main.SaveData.DrogenLv);
        
        //遍歷建造物品page的槽
        for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo[(int) CheckPage].CreateInfo.Length; i++)
        {
            // For example, with trainslot 3 and only flag 69 set, page 1 scans slots 0 to 3.
            if (CheckPage == TroopManage.ChangeTroopPages.NUM_1_Page)
            {
                //新增加page本頁如果比現在建造物品數量多不會檢查
                if (i >= currentLv.trainslot + CheckUnlockSlot(TroopManage.ChangeTroopPages.NUM_1_Page))
                    break;
            }
            else
            {
                if (i >= CheckUnlockSlot(TroopManage.ChangeTroopPages.NUM_2_Page)) break;
            }


            //發現沒有ID就代表是空的，有空槽就可以加
            if (Main.SaveData.TroopS.CreateRowInfo[(int) CheckPage].CreateInfo[i].ID == 0)
            {
                _ClientTempIndex = i;
                break;
            }
            else//代表有存在需要的兵種,剩下的目標是：不能訓練本來的兵超過_需求數量200
            {
                if (Main.SaveData.TroopS.CreateRowInfo[(int) CheckPage].CreateInfo[i].ID == NowTroopNpcID) //代表相同兵種位置 但目前數量未滿
                {
                    if (Main.SaveData.TroopS.CreateRowInfo[(int) CheckPage].CreateInfo[i].Quant < currentLv.trainmax) //200
                    {//但目前數量未滿
                        if (Main.SaveData.TroopS.CreateRowInfo[(int) CheckPage].CreateInfo[i].Quant + _ClientTempNumber < currentLv.trainmax)//本來數量+準備加入數量不會大於200代表可以加入
                        {
                            _ClientTempIndex = i;
                            break;
                        }
                        else//本來數量+準備加入數量大於200不可以加入不運行任何事結束回
                        {
                            break;
                        }
                    }
                    else//本來數量超過200不可以加入，繼續找下一格
                    {
                        continue;
                    }
                }
            }
        }

        // This is the same negative-index test that CheckTraining uses to decide that no slot is
        // free.
        if (_ClientTempIndex < 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 查看該頁面上解開了幾個產兵的位置
    /// </summary>
    /// <returns></returns>
    private int CheckUnlockSlot(TroopManage.ChangeTroopPages CheckPage)
    {
        // Counts the set unlock flags for the page: flags 69 and 70 for page 1 (0 to 2 slots) and
        // flags 71 to 75 for page 2 (0 to 5 slots). Any other page gives 0. For example, with
        // flags 71, 72 and 73 set, page 2 has 3 slots.
        int iUnlockSlot = 0;
        switch (CheckPage)
        {
            case TroopManage.ChangeTroopPages.NUM_1_Page:
                if (Main.SaveData.FlagS.GetFlag_Infinity(69)) iUnlockSlot++;
                if (Main.SaveData.FlagS.GetFlag_Infinity(70)) iUnlockSlot++;
                break;
            case TroopManage.ChangeTroopPages.NUM_2_Page:
                if (Main.SaveData.FlagS.GetFlag_Infinity(71)) iUnlockSlot++;
                if (Main.SaveData.FlagS.GetFlag_Infinity(72)) iUnlockSlot++;
                if (Main.SaveData.FlagS.GetFlag_Infinity(73)) iUnlockSlot++;
                if (Main.SaveData.FlagS.GetFlag_Infinity(74)) iUnlockSlot++;
                if (Main.SaveData.FlagS.GetFlag_Infinity(75)) iUnlockSlot++;
                break;   
        }
        return iUnlockSlot;
    }

    /// <summary>
    /// Runs on every call, even when there is nothing to send. It sends message 7-2 first when
    /// bICheckTrainFake is set and turns off the camp label and unit-cell flashes. It then sends
    /// the pending batch with its ID, count and current page, and clears the batch so that the next
    /// CheckTraining starts a fresh slot search.
    /// </summary>
    private void SendTraining() //送出目前的訓練陣列資訊
    {                
        //Job2-1 - 讓玩家一次使用狗狗換頁
        if (Main.TroopManager.bICheckTrainFake == true)
        {
            // The log line records that 7-2 went out ahead of the training message.
            Main.NetManage.SendMsg_007_002();
            Main.NetManage.AddDebugLogPublic(string.Format("[Info] Send 7-2 Before 7-1"));
        }
        //Job2-1 - 取消路過光標
        Lbl_TroopCamp_Scale.OnHover(false);
        Lbl_TroopCamp_Color.OnHover(false);
        // -1 means no unit cell is flashing. It is reset so that the flash is cleared only once.
        if (FlashCellIdx != -1) 
        {
            _unitCells[FlashCellIdx].Lbl_Number_Scale.OnHover(false);
            _unitCells[FlashCellIdx].Lbl_Number_Color.OnHover(false);
            FlashCellIdx = -1;
        }

        //Job2-0 - 1、在送歸0則不送
        if (_ClientTempID == 0)
            return;

        // A batch with an ID but no units is dropped without a message.
        if (_ClientTempNumber <= 0)
            return;

        //Job2-2 Date0313 - 把多餘的傳送訊息也刪掉
        Main.NetManage.SendMsg_007_001(_ClientTempID, _ClientTempNumber, (byte)Main.TroopManager.CurrentChangeTroopPage);

        //Job2-2 Date0313 - 刪除訓練訊息
        _ClientTempID = 0;
        // The count must return to 0 because CheckTraining adds each new unit to it when checking
        // slot room.
        _ClientTempNumber = 0;
        // The index goes back to -1 because CheckTraining's busy test and the page scans rely on a
        // negative value meaning that no slot has been found.
        _ClientTempIndex = -1;
    }

    /// <summary>
    /// Refunds one unit from the slot at index on the current page, on the client only, and adds it
    /// to the pending cancel batch. The call is refused while the screen is locked or the beginner
    /// lock is on, when the index is out of range, or when the slot does not hold NpcID.
    /// </summary>
    private bool CancelTraining(int index, byte NpcID)
    {
        //正在更新的鎖住中..
        if (IsLocked)
        {
            return false;
        }
        //行為鎖定資訊處理中
        if (Main.BeginerManager.IsBeginStepLockTroop == true)
            return false;
        //超過解鎖槽的不能取消
        if (index < 0 || index >= Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo.Length)
            return false;

        //Job2-2 - 如果傳過來那個兵槽的NPC和指定ID的兵槽ID不同，則取消
        if (Main.SaveData.TroopS.CreateRowInfo[(int) Main.TroopManager.CurrentChangeTroopPage]
            .CreateInfo[index].ID != NpcID)
            return false;

        // This is reached only after the slot matched NpcID, so an NpcID of 0 here means the slot
        // is empty.
        if (NpcID == 0) return false; //沒有抓到值

        // As in CheckTraining, an ID of 0 means there is no table row.
        DataInfo ThisData = Main.TableManager.GetDataInfo(NpcID);
        if (ThisData.ID == 0) return false; //失敗
        //id對等數值

        NpcLevelTableData troopData = Main.TableManager.GetNpcLevelTableDataByCurrentLv(NpcID);//找出npc資料

        //Job2-1ate0312 - 如果取消需求大於本來要產的就不理會
        if (_CancelTempNumber >= Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage]
            .CreateInfo[index].Quant)
            return false;

        // Reaching this point means the pending cancel count is still below the slot's Quant. For
        // example, a slot of 5 allows at most 5 cancels in one batch. The refund comes from the
        // current-level row, with the event 1 discount of the moment applied.
        int iNeedGetFood = troopData.produceFood;

        ushort usEventItemID_Food;
        //只有食物要乘上特惠的折扣
        if ((GlobalFunction.CheckHaveEvent(1, out usEventItemID_Food) == true))
        {
            // The refund is rounded up like the charge. For example, 25 food at 0.85 gives back
            // 22.
            Main.SaveData.Food += (int)(System.Math.Ceiling(iNeedGetFood * Main.Event_Info[1].Discount[usEventItemID_Food]));
        }
        else
        {
            Main.SaveData.Food += iNeedGetFood;
        }

        //Job1-2Date0302 - 如果有道具需求_NeedItem改為需 - 返還
        if (ThisData.Build_NeedItem != 0)
        {
            // Adds the item back, clamped to the byte range 0 to UNLOCKTAG.
            Main.SaveData.ItemS.Quant[ThisData.Build_NeedItem] =
                (byte)Mathf.Clamp(Main.SaveData.ItemS.Quant[ThisData.Build_NeedItem] + 1, 0, UNLOCKTAG);
        }
        //---------------------------------------

        _CancelTempID = NpcID;
        // _CancelTempID and _CancelTempIndex are overwritten on each call, so the batch that is
        // sent uses the last slot cancelled.
        _CancelTempNumber++;
        _CancelTempIndex = index;

        //顯示更新
        RefreshTraining();

        return true;
    }

    /// <summary>
    /// Sends 7-2 first when bICheckTrainFake is set. It then sends the cancel batch with its slot
    /// index, ID, count and current page, and clears the batch. Unlike SendTraining, it leaves the
    /// hover flashes alone.
    /// </summary>
    private void SendCancelTraining() //送出目前的訓練陣列資訊
    {
        //Job2-1 - 讓玩家一次使用狗狗換頁
        if (Main.TroopManager.bICheckTrainFake == true)
        {
            Main.NetManage.SendMsg_007_002();
            Main.NetManage.AddDebugLogPublic(string.Format("[Info] Send 7-2 Before 7-3"));
        }

        //Job2-2 Date0313 - 把多餘的傳送訊息也刪掉
        //Job2-0 - 1、在送歸0則不送
        if (_CancelTempID == 0)
            return;

        if (_CancelTempNumber <= 0)
            return;

        // All three fields must be set. An index of -1 means no cancel has been recorded since the
        // last send.
        if (_CancelTempIndex == -1)
            return;

        Main.NetManage.SendMsg_007_003((byte)_CancelTempIndex, _CancelTempID, _CancelTempNumber,
            (byte) Main.TroopManager.CurrentChangeTroopPage);

        //Job2-2 Date0313 - 刪除訓練訊息
        _CancelTempID = 0;
        _CancelTempNumber = 0;
        _CancelTempIndex = -1;
    }

    /// <summary>
    /// kind 1 comes from the upgrade button. kind 2 comes from Upgrade_By_Money and skips the
    /// stone-shortage prompt. On success, this method takes food and stone, fills the first empty
    /// LvUpInfo entry with the unit and its finish time, refreshes the view and sends message 7-5
    /// right away, without batching.
    /// </summary>
    private bool CheckUpgrade(byte NpcID, byte kind) //Job4-1倒數總時間需要調整成為總部隊提升
    {
        if (NpcID == 0) return false;

        //正在更新的鎖住中..
        if (IsLocked)
        {
            return false;
        }
        //行為鎖定資訊處理中
        if (Main.BeginerManager.IsBeginStepLockTroop == true)
            return false;

        // The NpcID range is 1 to 100. The test against 0 above already covers the first half,
        // since a byte cannot be negative.
        if (NpcID <= 0) return false; //不能訓練1~200等級的單位
        else if (NpcID > 100) return false;

        if (!Main.SaveData.IsTechTreeOpend(NpcID)) return false;

        byte lv = Main.SaveData.Tech_Tree.TroopSLv[NpcID];
        // An untrained unit at level 0 is checked for level-up as if it were level 1.
        if (lv <= 0) lv++;

        if (!GlobalFunction.CheckCanLVUp(NpcID, (byte)lv)) return false;


        NpcLevelTableData upgradeInfo = Main.TableManager.GetNpcLevelTableDataByNextLv(NpcID);

        // Food and dragon level are checked without a prompt. Stone is handled further down.
        if (Main.SaveData.Food < upgradeInfo.upgradeFood) return false;//食物不足
        if (Main.SaveData.DrogenLv < upgradeInfo.dragonLv) return false;

        int EmptyPos = -1;
        ushort usEventItemID;
        // If any LvUpInfo entry is in use, the upgrade is refused and the player is offered
        // immediate completion of the running upgrade. So the empty-entry search below runs only
        // when every entry is empty.
        foreach (RDBTroopS_LvUp data in Main.SaveData.TroopS.LvUpInfo)
        {
            if (data.ID != 0)
            {
                //執行Texttips顯示
                int TotalTime =
                    Main.TroopManager.TotalUpgradeNeedSeconds;
                        
                // The price of the whole running upgrade time is taken from its seconds, then
                // reduced by the event 10 discount and rounded up. For example, 1000 at 0.9 gives
                // 900.
                int MoneyNeed = GlobalFunction.SecondToMoney(TotalTime);

                //Job1-2Date0303 特惠計算價格時也要考慮特惠
                if ((GlobalFunction.CheckHaveEvent(10, out usEventItemID) == true))
                {
                    MoneyNeed = (int)(System.Math.Ceiling(MoneyNeed * Main.Event_Info[10].Discount[usEventItemID]));
                }

                // The price is stored in _ImmediateUpgradeMoney. The prompt shows
                // BoostUpgradeMoney and calls ImmediateUpgrade if accepted.
                _ImmediateUpgradeMoney = GlobalFunction.Int_To_Ushort(MoneyNeed);

                GlobalFunction.MessageBox(UI_MessageBox.BoostKind.TroopUpgrading,
                    "所有工作忙碌中",
                    "完成進行中的工作",
                    BoostUpgradeMoney.ToString(), ImmediateUpgrade, null);

                return false; //訓練未完成
            }
        }
        for (int empty = 0; empty < Main.SaveData.TroopS.LvUpInfo.Length; empty++)
        {
            if (Main.SaveData.TroopS.LvUpInfo[empty].ID == 0)
            {
                EmptyPos = empty;
                break;
            }
        }
        // This is reached only when LvUpInfo has no entries at all.
        if (EmptyPos < 0) return false; //連續升級檢查排隊

        // Too little stone only blocks kind 1. Without tech 26 opened, the call just returns
        // false. Otherwise the shortfall is offered for purchase. For example, upgradeMatel 500
        // with 320 stone gives _MoneyCost_Stone 180, and NeedCostMoney prices it.
        if (Main.SaveData.Stone < upgradeInfo.upgradeMatel && kind == 1)
        {

            if (Main.SaveData.Tech_Tree.Opened(26) == false)
            {
                return false;
            }

            //Job2-1 - 紅寶石三段式
            _CostNpcID = NpcID;
            // _CostNpcID and _MoneyCost_Stone hold the state that Upgrade_By_Money and
            // NeedCostMoney read when the player accepts.
            _MoneyCost_Stone = upgradeInfo.upgradeMatel - Main.SaveData.Stone;
            
            GlobalFunction.MessageBox(UI_MessageBox.BoostKind.TroopUpgrade,
                CONSTSTRING.UI_HINT_UPGRADECLICK_009,
                CONSTSTRING.UPGRADEMODE_ERROR_DIAMONDS,
                _MoneyCost_Stone.ToString(),
                NeedCostMoney().ToString(),
                Upgrade_By_Money,
                null);

            return false; //礦物不足
        }
        // The charges happen only after every check has passed, so a refused upgrade costs
        // nothing.
        Main.SaveData.Food -= upgradeInfo.upgradeFood;
        Main.SaveData.Stone -= upgradeInfo.upgradeMatel;
        //連續升級佇列
        Main.SaveData.TroopS.LvUpInfo[EmptyPos].ID = NpcID;
        // upgradeTime is multiplied by 60, and the result is used as seconds in AddSeconds below.
        // For example, 10 gives 600 seconds, and with an event 9 discount of 0.75 that becomes
        // 450.
        int Minute = upgradeInfo.upgradeTime * 60;

        //Job1-2Date0303 特惠計算時間
        if ((GlobalFunction.CheckHaveEvent(9, out usEventItemID) == true))
        {
            Minute = (int)(System.Math.Ceiling(Minute * Main.Event_Info[9].Discount[usEventItemID]));
        }

        //原始計算時間
        Main.SaveData.TroopS.LvUpInfo[EmptyPos].Time = GlobalFunction.ServerDateTime.AddSeconds(Minute);

        // Starting an upgrade clears every seen flag and upgrade counter, so the tab badges that
        // RefreshMail shows go back to zero.
        Clear_Already_See_UpgradeNum();
        RefreshMail();

        UpdateUpgrade();

        //傳送
        Main.NetManage.SendMsg_007_005(NpcID, kind);

        return true;
    }

    /// <summary>
    /// Recounts the training and upgrade totals first, so that every Update call after it reads
    /// fresh numbers.
    /// </summary>
    public void RefreshTroop()
    {
        //重新抓出總劍數 - 訓練部隊，撤銷部隊
        Main.TroopManager.CountAllTrainingAndUpgradeData();

        //Job7-5 - 講告部隊時候也要把迴圈給更新
        UpdateTraining();
        UpdateUpgrade();

        UpdateUnitCells();
        UpdateResources();
        UpdateCapacity();
        UpdateTotalTimeleft();
    }

    /// <summary>
    /// This lighter refresh is used after a training tap or cancel.
    /// </summary>
    public void RefreshTraining()
    {
        UpdateTraining();
        UpdateResources();
        UpdateUnitCells();
    }

    //更新升級部隊
    public void RefreshUpgrade()
    {
        // This lighter refresh covers the upgrade list instead of the training list.
        UpdateUpgrade();
        UpdateResources();
        UpdateUnitCells();
    }

    /// <summary>
    /// Returns the button GameObject of the first cell showing UnitID, or null when no cell
    /// matches.
    /// </summary>
    public GameObject GetUnitCell(byte UnitID)
    {
        for (int i = 0; i < _unitCells.Count; i++)
        {
            if (_unitCells[i].UnitId == UnitID)
            {
                return _unitCells[i].button.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the index of the first cell showing UnitID, or -1 when none matches. CheckTraining
    /// uses it to flash that cell's labels.
    /// </summary>
    public int GetUnitCellIdx(byte UnitID)
    {
        for (int i = 0; i < _unitCells.Count; i++)
        {
            if (_unitCells[i].UnitId == UnitID)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Plays light effect 68 at the first training slot, and only while the training page is shown.
    /// </summary>
    public void ShowGetTroopEffect()
    {
        if (CurrentPage != TroopPages.TrainingPage)
            return;

        Main.RenderManager.ShowUILightObject(68, 1, gameObject, _trainingSlots[0].buttonSprite.gameObject.transform.position, _trainingSlots[0].buttonSprite.gameObject.transform.position, 0);
    }

    /// <summary>
    /// Plays light effect 63 slightly in front of the screen along with the win sound, and only on
    /// the upgrade page.
    /// </summary>
    public void ShowTroopLVUPEffect()
    {
        if (CurrentPage != TroopPages.UpgradePage)
            return;

        Main.RenderManager.ShowUILightObject(63, 1, gameObject, gameObject.transform.position + new Vector3(0f, 0f, -0.1f), gameObject.transform.position + new Vector3(0f, 0f, -0.1f), 0);
        Main.SoundManager.PlayWinSound();
    }

    /// <summary>
    /// Adds one to a static badge counter by the table row's Kind and ArmyType. Kind 0 with army
    /// types 1 to 3 counts as melee, 4 to 5 as range and 6 to 7 as support; Kind 9 counts as
    /// legend. Other kinds and army types change nothing.
    /// </summary>
    public static void AddMailNumByID(ushort techID)
    {
        if (Main.TableManager == null) return;
        DataInfo TableData = Main.TableManager.GetDataInfo(GlobalFunction.Ushort_To_Byte(techID));
        if (TableData.Kind != 0 && TableData.Kind != 9)
            return;
        if (TableData.Kind == 0)
        {
            switch (TableData.ArmyType)
            {
                case 1:
                case 2:
                case 3:
                    meleeMailNum++;
                    break;
                case 4:
                case 5:
                    rangeMailNum++;
                    break;
                case 6:
                case 7:
                    supportMailNum++;
                    break;
            }
        }
        else if (TableData.Kind == 9)
        {
            legendMailNum++;
        }
    }

    /// <summary>
    /// Clears all four upgrade counters while any upgrade is running. Otherwise it walks DataTable,
    /// and each opened unit that can level up is counted once per army type, tracked in
    /// Already_See_UpgradeNum. Only stone and dragon level decide whether an upgrade counts as
    /// affordable; food is not checked.
    /// </summary>
    public static void RefreshUpgrade_Mail_Num()
    {
        byte NpcID = 0;
        foreach (RDBTroopS_LvUp data in Main.SaveData.TroopS.LvUpInfo)
        {
            if (data.ID != 0)
            {
                UpgradeNum_meleeMailNum = 0;
                UpgradeNum_rangeMailNum = 0;
                UpgradeNum_supportMailNum = 0;
                UpgradeNum_legendMailNum = 0;
                return;
            }
        }
        //遍歷所有Talbe作查找
        for (int i = 0; i < Main.TableManager.DataTable.Length; i++)
        {
            NpcID = Main.TableManager.DataTable[i].ID;
            // A return, not a continue: the first row with an ID above 100 ends the whole walk, so
            // rows after it are not looked at.
            if (NpcID <= 0) continue; //不能訓練1~200等級的單位
            else if (NpcID > 100) return;

            if (Main.TableManager.DataTable[i].Kind != 0 && 
                Main.TableManager.DataTable[i].Kind != 9)
                continue;

            if (!Main.SaveData.Tech_Tree.Opened(NpcID)) continue;//跳過還沒開啟的兵種

            byte lv = Main.SaveData.Tech_Tree.TroopSLv[NpcID];
            if (lv <= 0) lv++;

            byte NextLv;
            if (GlobalFunction.CheckCanLVUp(NpcID, (byte)lv))
            {
                NextLv = GlobalFunction.Int_To_Byte(lv + 1);
            }
            else continue;

            NpcLevelTableData upgradeInfo = Main.TableManager.GetNpcLevelTableData(NpcID, NextLv);
            // When a unit that was counted before can no longer be afforded, its counter goes down
            // by one and its seen flag is cleared. This happens only for Kind 0 rows.
            if ((Main.SaveData.Stone < upgradeInfo.upgradeMatel ||
                 Main.SaveData.DrogenLv < upgradeInfo.dragonLv) )
            {
                if (Already_See_UpgradeNum[NpcID])
                {
                    if (Main.TableManager.DataTable[i].Kind == 0) //近距離
                    {
                        if (Main.TableManager.DataTable[i].ArmyType == 1 ||
                            Main.TableManager.DataTable[i].ArmyType == 2 ||
                            Main.TableManager.DataTable[i].ArmyType == 3)
                        {
                            if (UpgradeNum_meleeMailNum > 0)
                            {
                                UpgradeNum_meleeMailNum--;
                                Already_See_UpgradeNum[NpcID] = false;
                            }
                        }
                        else if (Main.TableManager.DataTable[i].ArmyType == 4 ||
                            Main.TableManager.DataTable[i].ArmyType == 5)
                        {
                            if (UpgradeNum_rangeMailNum > 0)
                            {
                                UpgradeNum_rangeMailNum--;
                                Already_See_UpgradeNum[NpcID] = false;
                            }
                        }
                        else if (Main.TableManager.DataTable[i].ArmyType == 6 ||
                            Main.TableManager.DataTable[i].ArmyType == 7)
                        {
                            if (UpgradeNum_supportMailNum > 0)
                            {
                                UpgradeNum_supportMailNum--;
                                Already_See_UpgradeNum[NpcID] = false;
                            }
                        }
                    }
                }
            }
            else
            {                
                // Seen units are skipped so that repeated refreshes do not count them twice.
                if (Already_See_UpgradeNum[NpcID]) continue;//看過的升級兵就不用算
                //加入新的
                if (Main.TableManager.DataTable[i].Kind == 0) //近距離
                {
                    if (Main.TableManager.DataTable[i].ArmyType == 1 ||
                        Main.TableManager.DataTable[i].ArmyType == 2 ||
                        Main.TableManager.DataTable[i].ArmyType == 3)
                    {
                        UpgradeNum_meleeMailNum++;
                    }
                    else if (Main.TableManager.DataTable[i].ArmyType == 4 ||
                        Main.TableManager.DataTable[i].ArmyType == 5)
                    {
                        UpgradeNum_rangeMailNum++;
                    }
                    else if (Main.TableManager.DataTable[i].ArmyType == 6 ||
                        Main.TableManager.DataTable[i].ArmyType == 7)
                    {
                        UpgradeNum_supportMailNum++;
                    }
                }

                // Kind 9 rows are marked seen too, but no counter goes up for them, so the legend
                // counter never rises here.
                Already_See_UpgradeNum[NpcID] = true;
            }
        }
    }
    /// <summary>
    /// Clears all seen flags and all four upgrade counters, so the next RefreshUpgrade_Mail_Num
    /// counts every affordable unit again.
    /// </summary>
    public static void Clear_Already_See_UpgradeNum()
    {
        for (int i = 0; i < Already_See_UpgradeNum.Length; i += 1)
        {
            Already_See_UpgradeNum[i] = false;
        }
        UpgradeNum_meleeMailNum = 0;
        UpgradeNum_rangeMailNum = 0;
        UpgradeNum_supportMailNum = 0;
        UpgradeNum_legendMailNum = 0;
    }

    /// <summary>
    /// Turns the stone shortfall recorded by CheckUpgrade into a gem price, using BuildingManager's
    /// conversion.
    /// </summary>
    public int NeedCostMoney()
    {
        return Main.BuildingManager.Translate_MetalToMoney(_MoneyCost_Stone);
    }
    /// <summary>
    /// Reads the price from the message box button text and compares it with Gold. If there is
    /// enough, it closes the box and retries with kind 2, which skips the stone prompt. No gold is
    /// taken in this method.
    /// </summary>
    public void  Upgrade_By_Money()
    {
        int iSetTempInt;
        //讀取物件文字轉為數字讀入
        bool result = int.TryParse(Main.UIManager.UIMessageBox.Btn_Boost_Num.text, out iSetTempInt);

        // Text that does not parse as an integer is logged as an error, and nothing else happens.
        if (result == false) { Debug.LogError("Int32.TryParse could not parse to an int.\n"); return; } //不能轉換

        //需要寶石的轉換
        if (Main.SaveData.Gold < iSetTempInt)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006, null, 0); //錢不夠
        }
        else
        {
            if (Main.UIManager.UIMessageBox != null)
            {
                Main.UIManager.UIMessageBox.Close();
            }
            CheckUpgrade(_CostNpcID, 2);
        }
    }

    /// <summary>
    /// The training page shows the training counters on the three tabs, and UpgradeNum on the
    /// legend label. The upgrade page, and only once dragon level is 3 or higher, shows the
    /// UpgradeNum_* counters instead and leaves the legend label as it was. A counter of 0 hides
    /// its label and background and empties the text.
    /// </summary>
    public void RefreshMail()
    {
        if (CurrentPage == TroopPages.TrainingPage)
        {
            GlobalFunction.SetActiveCarefully(Tab1_MeleeMailLabel.cachedGameObject, meleeMailNum > 0);
            GlobalFunction.SetActiveCarefully(Tab1_MeleeMailBG.cachedGameObject, meleeMailNum > 0);
            Tab1_MeleeMailLabel.text = meleeMailNum > 0 ? meleeMailNum.ToString() : string.Empty;

            GlobalFunction.SetActiveCarefully(Tab2_RangeMailLabel.cachedGameObject, rangeMailNum > 0);
            GlobalFunction.SetActiveCarefully(Tab2_RangeMailBG.cachedGameObject, rangeMailNum > 0);
            Tab2_RangeMailLabel.text = rangeMailNum > 0 ? rangeMailNum.ToString() : string.Empty;

            GlobalFunction.SetActiveCarefully(Tab3_SupportMailLabel.cachedGameObject, supportMailNum > 0);
            GlobalFunction.SetActiveCarefully(Tab3_SupportMailBG.cachedGameObject, supportMailNum > 0);
            Tab3_SupportMailLabel.text = supportMailNum > 0 ? supportMailNum.ToString() : string.Empty;

            GlobalFunction.SetActiveCarefully(UpgradeButton_LegendMailLabel.cachedGameObject, UpgradeNum > 0);
            GlobalFunction.SetActiveCarefully(UpgradeButton_LegendMailBG.cachedGameObject, UpgradeNum > 0);
            UpgradeButton_LegendMailLabel.text = UpgradeNum > 0 ? UpgradeNum.ToString() : string.Empty;
        }
        else if (CurrentPage == TroopPages.UpgradePage && Main.SaveData.DrogenLv >= 3)
        {
            GlobalFunction.SetActiveCarefully(Tab1_MeleeMailLabel.cachedGameObject, UpgradeNum_meleeMailNum > 0);
            GlobalFunction.SetActiveCarefully(Tab1_MeleeMailBG.cachedGameObject, UpgradeNum_meleeMailNum > 0);
            Tab1_MeleeMailLabel.text = UpgradeNum_meleeMailNum > 0 ? UpgradeNum_meleeMailNum.ToString() : string.Empty;

            GlobalFunction.SetActiveCarefully(Tab2_RangeMailLabel.cachedGameObject, UpgradeNum_rangeMailNum > 0);
            GlobalFunction.SetActiveCarefully(Tab2_RangeMailBG.cachedGameObject, UpgradeNum_rangeMailNum > 0);
            Tab2_RangeMailLabel.text = UpgradeNum_rangeMailNum > 0 ? UpgradeNum_rangeMailNum.ToString() : string.Empty;

            GlobalFunction.SetActiveCarefully(Tab3_SupportMailLabel.cachedGameObject, UpgradeNum_supportMailNum > 0);
            GlobalFunction.SetActiveCarefully(Tab3_SupportMailBG.cachedGameObject, UpgradeNum_supportMailNum > 0);
            Tab3_SupportMailLabel.text = UpgradeNum_supportMailNum > 0 ? UpgradeNum_supportMailNum.ToString() : string.Empty;
        }
    }

    void OnCloseChangeTroopClick(object sender, object e)
    {
        ChangeTroopPanel.SetActiveRecursively(false);
    }

    void OnChangeTroopClick(object sender, object e)
    {
        ChangeTroopPage(); 
    }

    /// <summary>
    /// Gold is checked against the price for the current BuyUnlockCellarguments before that value
    /// is set to 26. A free unlock skips the confirm box. The panel closes in both cases.
    /// </summary>
    void OnChangeTroopBuyButton(object sender, object e)
    {
        if (Main.SaveData.Gold < unlockPrice(BuyUnlockCellarguments))
        {
            GlobalFunction.MessageBox("購買產兵格", CONSTSTRING.UI_HINT_UPGRADECLICK_006, null, 0); //礦物不足
        }
        else
        {
            //Job2-1 -  開啟扣款前如果打開二段步驟會打亂  這邊直接固定 應該是哪邊值打亂
            BuyUnlockCellarguments = 26;

            if (unlockPrice(BuyUnlockCellarguments) > 0)
            {
                GlobalFunction.MessageBox(26, "購買產兵格", BuyUnlockCell);
            }
            else
            {
                BuyUnlockCell();
            }
            ChangeTroopPanel.SetActiveRecursively(false);
        }
    }

    //Job2-1 - 讓玩家一次使用狗狗換頁
    public void ChangeTroopPage()
    {
        if (Main.TroopManager.CurrentChangeTroopPage == TroopManage.ChangeTroopPages.NUM_1_Page)
        {
            if (Main.SaveData.FlagS.GetFlag_Infinity(71) == false)
            {
                //打開解鎖格子
                ChangeTroopPanel.SetActiveRecursively(true);
                if (unlockPrice(26) > 0)
                {
                    ChangeTroopDiamonLb.text = unlockPrice(26).ToString();
                    // The price turns red when Gold is below it.
                    if (Main.SaveData.Gold < unlockPrice(26))
                        ChangeTroopDiamonLb.color = Color.red;
                    else
                        ChangeTroopDiamonLb.color = MoneyDefaultLabelColor;
                }
                else
                {
                    // When the unlock is free, the label shows the free text centred on x and the
                    // gem background is hidden.
                    ChangeTroopDiamonLb.text = "O.K";
                    ChangeTroopDiamonLb.gameObject.transform.localPosition = new Vector3(0,
                        ChangeTroopDiamonLb.gameObject.transform.localPosition.y,
                        ChangeTroopDiamonLb.gameObject.transform.localPosition.z);

                    //Job2-1 -  該享受全部免費了就刪掉它ㄅ
                    ChangeTroopDiamonBG.gameObject.SetActive(false);


                }

                //Job2-1 - BuyUnlockCellarguments 開啟扣款前如果打開二段步驟會打亂  這邊直接固定 應該是哪邊值打亂
                BuyUnlockCellarguments = 26;
            }
            else
            {
                // The page is set before RefreshTroop, because the refresh and later CheckTraining
                // calls read CurrentChangeTroopPage.
                Main.TroopManager.CurrentChangeTroopPage = TroopManage.ChangeTroopPages.NUM_2_Page;
                TroopNumberLb.text = "2";
                ChangeTroopBG.spriteName = "BTN_023";

                RefreshTroop();
            }
        }
        else if (Main.TroopManager.CurrentChangeTroopPage == TroopManage.ChangeTroopPages.NUM_2_Page)
        {
            Main.TroopManager.CurrentChangeTroopPage = TroopManage.ChangeTroopPages.NUM_1_Page;
            TroopNumberLb.text = "1";
            ChangeTroopBG.spriteName = "BTN_001_N";

            RefreshTroop();
        }
    }

    public void ResetPnl_AD_TalkRender(byte aMode = 1)
    {
        // Does nothing while the talk panel is hidden. Otherwise it restarts its fade tween with
        // short timings and sets the label text again.
        if (TwnAlpha_AD_TalkRender.gameObject.activeInHierarchy == false)//目前為關閉狀態.
            return;

        TwnAlpha_AD_TalkRender.playSpeed = 0.01f;
        TwnAlpha_AD_TalkRender.delay = 0.01f;
        TwnAlpha_AD_TalkRender.duration = 0.05f;
        TwnAlpha_AD_TalkRender.method = UITweener.Method.EaseInOut;

        TwnAlpha_AD_TalkRender.Reset();
        TwnAlpha_AD_TalkRender.enabled = true;

        SetupLbl_TalkRender();
    }

    private void SetupLbl_TalkRender()
    {
        Lbl_TalkRender.text = "龍等級4以下，立即產兵免費";
    }

    //Job6-1 - 光標處理統一檢查，並只有該UI最上層的時候才能處理對岸事件
    private void KeyUp_Esc()
    {
        // Escape does nothing while the screen is closed, the beginner lock is on, or the
        // equipment or message box UI is open. Otherwise it closes the unlock panel if that is
        // showing, and the whole screen if not.
        if (Opened == false)
            return;
        if (Main.BeginerManager.IsLock == true)
            return;
        if (Main.UIManager.UIEquipment != null)
        {
            if (Main.UIManager.UIEquipment.Opened == true)
                return;
        }
        if (Main.UIManager.UIMessageBox != null)
        {
            if (Main.UIManager.UIMessageBox.Opened == true)
                return;
        }
        if (ChangeTroopPanel.cachedGameObject.activeSelf == true)
        {
            OnCloseChangeTroopClick(ChangeTroopBackButtonDelegate, null);
        }
        else OnCloseClick(BackButtonDelegate, null);
    }

    // 表示一個在部隊訓練的一個單元
    //---------------------------------------------------------------------------------------
    [System.Serializable]
    public sealed partial class TrainingSlotView
    {
        [SerializeField]
        UISprite _unitIcon; // 部隊的Icon

        /// <summary>
        /// 是否為部隊第一個訓練的
        /// </summary>
        public bool IsFirstSlot;

        /// <summary>
        /// 訓練的單位是哪個ID
        /// </summary>
        byte _unitId;

        float _OneTrainingPassSeconds;

        int _count; // 部隊數量

        float _OneTrainingSecond = 1.0f;

        [SerializeField]
        UISlider _timeleftSlider; // 剩餘時間滑條

        [SerializeField]
        UISprite _timeleftSliderBG;

        [SerializeField]
        UISprite _timeleftSliderFG;

        [SerializeField]
        UIPanel _trainingUnlockPanel; // 訓練解鎖Panel

        [SerializeField]
        UISprite _trainingSlotIcon; // 部隊訓練格子的Icon

        [SerializeField]
        UILabel _trainingSlotNumber; // 部隊的名稱

        [SerializeField]
        UILabel _quantityLabel; // 數量標籤


        [SerializeField]
        UIButton _button;

        /// 捲動動畫
        [SerializeField]
        UIButtonScale _buttonScale;

        /// 位移動畫
        [SerializeField]
        UIButtonOffset _buttonOffset;

        /// SE音效
        [SerializeField]
        UIButtonSound _buttonSound;

        [SerializeField]
        UIButtonDelegate _buttonDelegate;

        [SerializeField]
        UISprite _buttonSprite;//U1-7 - 光標路過值

        [SerializeField]
        UISprite _buttonLockSprite;//Job2-1 - Debug未開放前不要顯示黃水晶
        [SerializeField]
        UISprite _buttonLockDLVSprite;

        //Job1-2Date0311 - 紅寶石指示
        [SerializeField]
        UISprite _buttonLockRubySprite;

        [SerializeField]
        UILabel _buttonLockLabel;

        [SerializeField]
        UISprite _BuffTipS_1;
        [SerializeField]
        UISprite _BuffTipS_2;

        private TrainingSlotEventHandler ya;

        private TrainingSlotEventHandler yb;

        private TrainingSlotEventHandler yc;

        /// <summary>
        /// A null root throws ArgumentNullException. root is stored before Init and RefreshSlot
        /// run, so both can use it.
        /// </summary>
        public TrainingSlotView(GameObject root)
        {
            if (root == null)
            {
                throw new System.ArgumentNullException("root");
            }

            this.root = root;

            this.Init();
            RefreshSlot();
        }
    };
}
