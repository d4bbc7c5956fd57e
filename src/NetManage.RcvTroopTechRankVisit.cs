/*
 * Handles server replies for troop training and upgrades, technology research, tutorial marks,
 * ranking lists and city visits, each as a RcvMsg method on the partial NetManage class. Every
 * handler first reads an error byte from the ByteArrayBuffer, then reads the rest of the payload
 * in strict wire order, applies the values to Main.SaveData and refreshes the UI through
 * GlobalFunction and the UI manager. Nonzero codes that a handler does not handle itself go to
 * NetFailResult with the group and command numbers. Handlers 7-1 to 7-8 catch exceptions and log
 * them through AddDebugLog. Among these handlers, only 7-2 touches the AfterCheckTrainning
 * callback and isAddRecoverTroops.
 */
using System.Collections.Generic;
using LanmeLor.Memory;

//------------------------------------------------------------------------------
// NetManage
//
//------------------------------------------------------------------------------

public partial class NetManage : MobileNetBase, IGameReStart {

    //--------------------------------------------------------------------------
    // NetManage 接收
    //
    //--------------------------------------------------------------------------
    #region NetManage 接收

    #region [007]兵種

    #region [1]requestTrain 訓練兵種用
    /// <summary>
    /// [7-1]requestTrain 訓練兵種用
    ///架構 ： TroopCreateResult
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： Int  現在剩餘的食物
    ///第三個字 ： Int  現在剩餘的礦物
    ///第四個字 ： Byte 現在持有物品ID
    ///第五個字 ： Int  現在持有物品數量                 
    ///第六個字 ： TroopCreate
    ///第七個字 ： UInt 訓練結束時間
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_007_001(ByteArrayBuffer msg) {
        // The error byte is always read first. In 7-1 to 7-3 the payload below is parsed and
        // applied whatever this code is. A nonzero code reaches NetFailResult only after that,
        // once msg has been read past the payload.
        byte errorCode = msg.ReadByte();

        // Any exception from parsing or applying is caught and written to AddDebugLog with a
        // [Troop 7-1] tag. Assignments made before the throw stay in SaveData, and the error-code
        // check below still runs.
        try {
            RNet_TroopCreateResult re = new RNet_TroopCreateResult();
            re.Deserialize(msg);

            // foodCost follows the TroopCreateResult struct in the buffer, so it must be read
            // after Deserialize. It only feeds the analytics event, which is sent just when the
            // cost is positive.
            int foodCost = msg.ReadInt();

            if (foodCost > 0) {
                GoogleAnalytics.instance.LogEvent("Troop", "消耗糧食", "生產部隊", "生產部隊消耗糧食", foodCost);
            }

            // Food and Stone are replaced with the server's remaining totals, not adjusted by a
            // difference.
            Main.SaveData.Food = re.NowFood;
            Main.SaveData.Stone = re.NowStone;
            // An item ID of 0 means there is no item quantity to update. Any other ID overwrites
            // ItemS.Quant at that index.
            if (re.NowItemID != 0) {
                Main.SaveData.ItemS.Quant[re.NowItemID] = re.NowItemQuant;
            }
            // The whole TroopCreate entry replaces the slot at re.Index in row re.TroopRow. The
            // row's end time is converted by EngineTools.DelphiToCSharpTime. Both indices come
            // from the server and must lie inside the local arrays, or the exception handler takes
            // over.
            Main.SaveData.TroopS.CreateRowInfo[re.TroopRow].CreateInfo[re.Index] = re.TroopCreate;
            Main.SaveData.TroopS.CreateRowInfo[re.TroopRow].CreateTime = EngineTools.DelphiToCSharpTime(re.CreateTime);

            // The UI refreshes run after all SaveData writes, so they read the new totals.
            GlobalFunction.RefreshTroop();
            GlobalFunction.ReFreshMainUI(false);

            Main.SoundManager.PlaySound(EGameSound_List.EGAMESOUND_SOLDIER_START1);

        } catch (System.Exception e) {
            AddDebugLog("[Error][Troop 7-1]" + e.ToString());
        }

        // 新增敘述的錯誤訊息
        if (errorCode != 0) {
            NetFailResult(7, 1, errorCode, msg);
        }
    }
    #endregion
    /// <summary>
    /// [7-2]requestCalcTrain 計算訓練兵種用
    ///架構 ： CalcTroopCreateResult
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： TroopSChange
    ///第三個字 ： TroopsRowInfo
    ///第四個字 ： Boolean 是否超出兵種上限
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_007_002(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();

        try {
            RNet_CalcTroopCreateResult re = new RNet_CalcTroopCreateResult();
            re.Deserialize(msg);

            // Each TroopSChange entry sets the owned quantity of troop item.ID to item.Num. It is
            // an absolute count, not an increment.
            foreach (var item in re.TroopSChange) {
                Main.SaveData.TroopS.Quant[item.ID] = item.Num;
            }
            // The loops walk the local CreateRowInfo and CreateInfo lengths and read the same
            // indices from re.TroopsRowInfo, so the server arrays must be at least that long. Only
            // ID and Quant are copied per slot; other fields of the local entries are kept. A
            // shorter reply throws partway through, leaving the earlier slots updated.
            for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo.Length; i++) {
                for (int j = 0; j < Main.SaveData.TroopS.CreateRowInfo[i].CreateInfo.Length; j++) {
                    Main.SaveData.TroopS.CreateRowInfo[i].CreateInfo[j].ID = re.TroopsRowInfo[i].CreateInfo[j].ID;
                    Main.SaveData.TroopS.CreateRowInfo[i].CreateInfo[j].Quant = re.TroopsRowInfo[i].CreateInfo[j].Quant;
                }
            }

            // Row end times are copied in a second pass, after all slot contents are in place.
            for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo.Length; i++) {
                Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = EngineTools.DelphiToCSharpTime(re.TroopsRowInfo[i].TroopSCreateTime);
            }

            // The over-max flag is the last field after the struct, so it is read only after
            // re.Deserialize.
            Main.SaveData.TroopS.IS_TroopOverMax = msg.ReadBool();

            GlobalFunction.RefreshTroop();
            GlobalFunction.ShowGetTroopEffect();
            GlobalFunction.RefreshMenulistLight();

            GlobalFunction.ReFreshMainUI(false);
            // bICheckTrainFake and isAddRecoverTroops are both set to false once the server's
            // calculation has been applied.
            Main.TroopManager.bICheckTrainFake = false;

            this.isAddRecoverTroops = false;
            // The pending callback AfterCheckTrainning runs only after save data and UI reflect the
            // new troop state. It is cleared right after, so it fires at most once per pending request.
            if (null != AfterCheckTrainning) {
                AfterCheckTrainning();
                AfterCheckTrainning = null;
            }

        } catch (System.Exception e) {
            // Clearing AfterCheckTrainning on both the exception path and the error-code path means a
            // failed calculation never leaves a stale callback for the next 7-2 reply.
            AfterCheckTrainning = null;
            AddDebugLog("[Error][Troop 7-2]" + e.ToString());
        }

        // 新增敘述的錯誤訊息
        if (errorCode != 0) {
            AfterCheckTrainning = null;
            NetFailResult(7, 2, errorCode, msg);
        }
    }
    /// <summary>
    /// [7-3]requestDelTroop 刪除訓練兵種用
    ///架構 ： TroopDeleteResult
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： Int  現在剩餘的食物
    ///第三個字 ： Int  現在剩餘的礦物
    ///第四個字 ： Byte 現在持有物品ID
    ///第五個字 ： Int  現在持有物品數量
    ///第六個字 ： TroopCreate
    ///第七個字 ： UInt 訓練結束時間
    ///第八個字 ： Byte 訓練項目
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_007_003(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();

        try {
            // The result is created with default(...) and filled by Deserialize. The troop row
            // byte follows the struct and selects the single row that is rewritten.
            RNet_TroopDeleteResult re = default(RNet_TroopDeleteResult);
            re.Deserialize(msg);

            byte troopRow = msg.ReadByte();

            Main.SaveData.Food = re.NowFood;
            Main.SaveData.Stone = re.NowStone;
            if (re.NowItemID != 0) {
                Main.SaveData.ItemS.Quant[re.NowItemID] = re.NowItemQuant;
            }
            // Only the row named by troopRow is updated. Its slots take ID and Quant from
            // re.TroopsCreateInfo by position, so that array must be at least as long as the local
            // row.
            for (int j = 0; j < Main.SaveData.TroopS.CreateRowInfo[troopRow].CreateInfo.Length; j++) {
                Main.SaveData.TroopS.CreateRowInfo[troopRow].CreateInfo[j].ID = re.TroopsCreateInfo[j].ID;
                Main.SaveData.TroopS.CreateRowInfo[troopRow].CreateInfo[j].Quant = re.TroopsCreateInfo[j].Quant;
            }

            Main.SaveData.TroopS.CreateRowInfo[troopRow].CreateTime = EngineTools.DelphiToCSharpTime(re.TroopSCreateTime);

            GlobalFunction.RefreshTroop();
            GlobalFunction.ReFreshMainUI(false);

        } catch (System.Exception e) {
            AddDebugLog("[Error][Troop 7-3]" + e.ToString());
        }

        // 新增敘述的錯誤訊息
        if (errorCode != 0) {
            NetFailResult(7, 3, errorCode, msg);
        }
    }
    /// <summary>
    /// [7-4]requestTrainFinish 產兵立即完成用
    ///架構 ： CalcTroopCreateResult
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： TroopSChange
    ///第三個字 ： TroopsRowInfo
    ///第四個字 ： Int  現在擁有的鑽石數量
    ///第五個字 ： Boolean 是否超出兵種上限
    ///第六個字 ： Int  原始消費鑽石數量
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_007_004(ByteArrayBuffer msg) {
        // From 7-4 on, the payload is parsed only when the error code is 0. Otherwise the buffer
        // goes to NetFailResult without being read past the error byte.
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            try {
                RNet_CalcTroopCreateResult re = new RNet_CalcTroopCreateResult();
                re.Deserialize(msg);
                // The reads here must follow the wire order: struct, gold, over-max bool, then the
                // original diamond cost.
                int NowGold = msg.ReadInt();

                foreach (var item in re.TroopSChange) {
                    Main.SaveData.TroopS.Quant[item.ID] = item.Num;
                }
                for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo.Length; i++) {
                    for (int j = 0; j < Main.SaveData.TroopS.CreateRowInfo[i].CreateInfo.Length; j++) {
                        Main.SaveData.TroopS.CreateRowInfo[i].CreateInfo[j].ID = re.TroopsRowInfo[i].CreateInfo[j].ID;
                        Main.SaveData.TroopS.CreateRowInfo[i].CreateInfo[j].Quant = re.TroopsRowInfo[i].CreateInfo[j].Quant;
                    }
                }

                for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo.Length; i++) {
                    Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = EngineTools.DelphiToCSharpTime(re.TroopsRowInfo[i].TroopSCreateTime);
                }

                // Gold is overwritten with the server total, not reduced by the diamond cost read
                // below.
                Main.SaveData.Gold = NowGold;
                Main.SaveData.TroopS.IS_TroopOverMax = msg.ReadBool();

                int diamondCost = msg.ReadInt();

                if (diamondCost > 0) {
                    GoogleAnalytics.instance.LogEvent("Troop", "消耗鑽石", "介面消費", "產兵立即完成", diamondCost);
                }

                GlobalFunction.RefreshTroop();
                GlobalFunction.ShowGetTroopEffect();
                GlobalFunction.RefreshMenulistLight();

                GlobalFunction.ReFreshMainUI(false);
                Main.SoundManager.PlaySound(EGameSound_List.EGAMESOUND_GENERAL_GOLD1);

                // AddDiamondCostTimes runs on every successful 7-4 reply. In 7-5 it depends on the
                // diamond byte instead.
                AddDiamondCostTimes();

                Main.TroopManager.bICheckTrainFake = false;

                // After local state is updated, a 4-8 request is sent to the server. The 7-5 and
                // 9-4 success paths send the same request.
                Main.NetManage.SendMsg_004_008();


            } catch (System.Exception e) {
                AddDebugLog("[Error][Troop 7-4]" + e.ToString());
            }
        } else {
            // 新增敘述的錯誤訊息
            NetFailResult(7, 4, errorCode, msg);
        }
    }
    /// <summary>
    /// [7-5]requestTroopLvUp 兵種升級用
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： Int   現在剩餘的食物
    ///第三個字 ： Int   現在剩餘的礦物                 
    ///第四個字 ： Int   現在剩餘的鑽石
    ///第五個字 ： TroopLvUpResult
    ///第六個字 ： Byte 是否使用鑽石
    ///                    0 : 不使用鑽石
    ///                    1 : 使用鑽石
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_007_005(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            try {
                RNet_TroopLvUpResult re = new RNet_TroopLvUpResult();
                // In this handler the TroopLvUpResult struct is read before the three resource
                // totals and the diamond flag.
                re.Deserialize(msg);

                int NowFood = msg.ReadInt();
                int NowStone = msg.ReadInt();
                int NowGlod = msg.ReadInt();
                byte isDiamondUpgrade = msg.ReadByte();

                // The stone cost comes from re.NeedStone and is only logged, and only when
                // positive. The stored Stone comes from the server total.
                int stoneCost = re.NeedStone;

                if (stoneCost > 0) {
                    GoogleAnalytics.instance.LogEvent("Troop", "消耗礦物", "兵種升級", "兵種升級消耗礦物", stoneCost);
                }

                Main.SaveData.Food = NowFood;
                Main.SaveData.Stone = NowStone;
                Main.SaveData.Gold = NowGlod;

                // Only ID and Time of LvUpInfo[re.Index] are overwritten, and the slot index comes
                // from the server.
                Main.SaveData.TroopS.LvUpInfo[re.Index].ID = re.TroopS_LvUp.ID;
                Main.SaveData.TroopS.LvUpInfo[re.Index].Time = re.TroopS_LvUp.Time;

                GlobalFunction.RefreshTroop();
                GlobalFunction.ReFreshMainUI(false);

                Main.SoundManager.PlaySound(EGameSound_List.EGAMESOUND_GENERAL_GOLD1);

                // A diamond use counts only when isDiamondUpgrade is exactly 1. Any other value,
                // including 0, skips AddDiamondCostTimes.
                if (isDiamondUpgrade == (byte)1) {
                    AddDiamondCostTimes();
                }

                // If the TroopSLv001 fixed mission is not yet passed, the Troop001 and Troop002
                // tutorial talks are both marked finished with empty arguments.
                if (!Main.SaveData.Beginer.Pass((int)FixedMission.TroopSLv001)) {
                    Main.BeginerManager.BeginerFinish((int)BeginnerTalk.Troop001, new object[] { });
                    Main.BeginerManager.BeginerFinish((int)BeginnerTalk.Troop002, new object[] { });
                }

                Main.NetManage.SendMsg_004_008();

            } catch (System.Exception e) {
                AddDebugLog("[Error][Troop 7-5]" + e.ToString());
            }
        } else {
            // 新增敘述的錯誤訊息
            NetFailResult(7, 5, errorCode, msg);
        }
    }
    /// <summary>
    /// [7-6]requestQueryTroopLvUpFinish 兵種升級查詢
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： TroopLvUpResult 
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_007_006(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            try {
                // 7-6 updates one upgrade slot and the troop view only. Resources and the main UI
                // are left alone.
                RNet_TroopLvUpResult re = new RNet_TroopLvUpResult();
                re.Deserialize(msg);

                Main.SaveData.TroopS.LvUpInfo[re.Index].ID = re.TroopS_LvUp.ID;
                Main.SaveData.TroopS.LvUpInfo[re.Index].Time = re.TroopS_LvUp.Time;

                GlobalFunction.RefreshTroop();

            } catch (System.Exception e) {
                AddDebugLog("[Error][Troop 7-6]" + e.ToString());
            }
        } else {
            // 新增敘述的錯誤訊息
            NetFailResult(7, 6, errorCode, msg);
        }
    }
    /// <summary>
    /// [7-7]requestQueryTroopLv 兵種升級查詢(回傳特定兵種等級)
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： RNet_TroopLvResult 
    ///第三個字 ： EvntID
    ///第四個字 ： EvntStatus
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_007_007(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            try {
                RNet_TroopLvResult re = new RNet_TroopLvResult();
                re.Deserialize(msg);
                // The event ID and status follow the level result and are stored together as one
                // temporary flag through SetFlag_Temporary.
                ushort EvntID = msg.ReadUShort();
                int EvntStatus = msg.ReadInt();

                RDBFlagTmpType re_TmpFlag = new RDBFlagTmpType();
                re_TmpFlag.EvntID = EvntID;
                re_TmpFlag.EvntStatus = EvntStatus;
                Main.SaveData.FlagS.SetFlag_Temporary(re_TmpFlag);

                // The troop level in Tech_Tree is indexed by troop ID, while the upgrade slot is
                // indexed by the nested result's Index, so the two indices are independent.
                Main.SaveData.Tech_Tree.TroopSLv[re.ID] = re.Lv;

                Main.SaveData.TroopS.LvUpInfo[re.TroopLvUpResult.Index].ID = re.TroopLvUpResult.TroopS_LvUp.ID;
                Main.SaveData.TroopS.LvUpInfo[re.TroopLvUpResult.Index].Time = re.TroopLvUpResult.TroopS_LvUp.Time;

                // The static mail counter is refreshed even when UITroop is not open. RefreshMail
                // runs only on an existing UITroop.
                UI_Troop.RefreshUpgrade_Mail_Num();

                if (Main.UIManager.UITroop != null) {
                    Main.UIManager.UITroop.RefreshMail();
                }


                GlobalFunction.RefreshTroop();
                GlobalFunction.ShowTroopLVUPEffect();

            } catch (System.Exception e) {
                AddDebugLog("[Error][Troop 7-7]" + e.ToString());
            }
        } else {
            // 新增敘述的錯誤訊息
            NetFailResult(7, 7, errorCode, msg);
        }
    }
    /// <summary>
    /// [7-8]requestTroopLvUpFinish 兵種升級讀條結算
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： Byte 實際上傳升級的數量
    ///第三個字 ： RNet_TroopLvResult Array
    ///第四個字 ： Int  現在剩餘的鑽石
    ///第五個字 ： Int  維持後端鑽石等級需要總鑽石數                 
    ///第六個字 ： EvntID
    ///第七個字 ： EvntStatus        
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_007_008(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            try {
                // TroopCount is one byte, so a reply carries 0 to 255 results. With 0 the array is
                // empty and no levels change, but gold, the flag, the refreshes and
                // AddDiamondCostTimes still run.
                byte TroopCount = msg.ReadByte();
                RNet_TroopLvResult[] re = new RNet_TroopLvResult[TroopCount];
                for (int i = 0; i != re.Length; ++i) {
                    // Each element is set with default(...) and then filled by Deserialize from
                    // the buffer in sequence.
                    re[i] = default(RNet_TroopLvResult);
                    re[i].Deserialize(msg);
                }
                int gold = msg.ReadInt();
                int requireGold = msg.ReadInt();
                // requireGold is used only for the analytics event, when positive. The stored gold
                // comes from the separate gold field.
                if (requireGold > 0) {
                    GoogleAnalytics.instance.LogEvent("Troop", "消耗鑽石", "介面消費", "兵種升級立即完成", requireGold);
                }
                ushort EvntID = msg.ReadUShort();
                int EvntStatus = msg.ReadInt();

                RDBFlagTmpType re_TmpFlag = new RDBFlagTmpType();
                re_TmpFlag.EvntID = EvntID;
                re_TmpFlag.EvntStatus = EvntStatus;
                Main.SaveData.FlagS.SetFlag_Temporary(re_TmpFlag);


                // Each result writes its troop level and its upgrade slot. If two results name the
                // same ID or Index, the later one in the array wins.
                foreach (RNet_TroopLvResult aLv in re) {
                    Main.SaveData.Tech_Tree.TroopSLv[aLv.ID] = aLv.Lv;

                    Main.SaveData.TroopS.LvUpInfo[aLv.TroopLvUpResult.Index].ID = aLv.TroopLvUpResult.TroopS_LvUp.ID;
                    Main.SaveData.TroopS.LvUpInfo[aLv.TroopLvUpResult.Index].Time = aLv.TroopLvUpResult.TroopS_LvUp.Time;

                }

                UI_Troop.RefreshUpgrade_Mail_Num();

                if (Main.UIManager.UITroop != null) {
                    Main.UIManager.UITroop.RefreshMail();
                }

                // Gold is assigned after the per-troop loop and before the main UI refresh that
                // displays it.
                Main.SaveData.Gold = gold;

                GlobalFunction.RefreshTroop();
                GlobalFunction.ReFreshMainUI(false);
                GlobalFunction.ShowTroopLVUPEffect();
                AddDiamondCostTimes();

            } catch (System.Exception e) {
                AddDebugLog("[Error][Troop 7-8]" + e.ToString());
            }
        } else {
            // 新增敘述的錯誤訊息
            NetFailResult(7, 8, errorCode, msg);
        }
    }
    /// <summary>
    /// [7-9]requestCalcTroopLvUpFinish 兵種等級計算使用鑽石數量
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： Byte 等級升級中的ID
    ///第三個字 ： Byte 等級
    ///第四個字 ： Int  需要使用鑽石數量
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_007_009(ByteArrayBuffer msg) {
        // 7-9 has no exception handler, so a failure in the reads or array writes propagates to
        // the caller.
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            byte aProperty = msg.ReadByte();//科技確讀回來位置
            byte Lv = msg.ReadByte();
            int needGold = msg.ReadInt();
            // aProperty indexes Tech_Tree.TroopSLv directly, so it must be inside that array's
            // range.
            Main.SaveData.Tech_Tree.TroopSLv[aProperty] = Lv;//更新科技訊息
            // The third field, read as needGold, is written straight into SaveData.Gold.
            Main.SaveData.Gold = needGold;//更新資源


            GlobalFunction.RefreshTroop();
            GlobalFunction.ReFreshMainUI(false);
        } else {
            // 新增敘述的錯誤訊息
            NetFailResult(7, 9, errorCode, msg);
        }
    }

    /// <summary>
    /// [7-10]requestSyncTroopSInfo 兵種佇列重整
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： TroopCreate        
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_007_010(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        // Code 0 leaves local troop data as it is. Code 1 carries a fresh copy, which
        // DeserializeNowTroop reads from the rest of the buffer. Only other codes count as
        // failures.
        if (errorCode == 0) {
            // not changed
        } else if (errorCode == 1) {
            Main.SaveData.TroopS.DeserializeNowTroop(msg);
        } else {
            NetFailResult(7, 10, errorCode, msg);
        }
    }
    #endregion [007]兵種

    #region [008] 科技
    /// <summary>
    /// [8-1]requestExploitTech 科技運作
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： Int  後端現在剩餘的礦物
    ///第三個字 ： EvntID
    ///第四個字 ： EvntStatus 
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_008_001(ByteArrayBuffer msg) {
        // The group 8 handlers have no try/catch. Their fields must be read strictly in order,
        // because the event flag, light effect and sound calls sit between resource reads.
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            RNet_TechTreeMark re = new RNet_TechTreeMark();
            re.Deserialize(msg);

            // CopyTo writes the received BuildMark and TroopMark arrays into the existing SaveData
            // arrays from index 0, so each destination must be at least as long as its source.
            // Entries past the source length keep their old values.
            re.BuildMark.CopyTo(Main.SaveData.Tech_Tree.BuildMark, 0);
            re.TroopMark.CopyTo(Main.SaveData.Tech_Tree.TroopMark, 0);

            int stone = msg.ReadInt();
            Main.SaveData.Stone = stone;

            ushort EvntID = msg.ReadUShort();
            int EvntStatus = msg.ReadInt();

            RDBFlagTmpType re_TmpFlag = new RDBFlagTmpType();
            re_TmpFlag.EvntID = EvntID;
            re_TmpFlag.EvntStatus = EvntStatus;
            Main.SaveData.FlagS.SetFlag_Temporary(re_TmpFlag);

            Main.RenderManager.ShowUILightObject(RES_UI_LIGHTOBJ.LO_EXOPLOIT, 1, GlobalFunction.UI_Root, GlobalFunction.UI_Root.transform.position, GlobalFunction.UI_Root.transform.position);

            Main.SoundManager.PlaySound(EGameSound_List.EGAMESOUND_TECH_START1);

            // TalkNum, gold and the diamond flag are read in wire order. Moving or dropping any
            // read shifts every later field.
            int TalkNum = msg.ReadUShort();

            Main.SaveData.Gold = msg.ReadInt();
            byte isDiamondUpgrade = msg.ReadByte();



            // Tech_2 is finished whenever its check passes. Tech_5_17 is only started, with
            // BeginerDo, when both the EducationUnlock and Tech_5_17 checks pass.
            if (Main.BeginerManager.BeginerCheck((int)BeginnerTalk.Tech_2)) {
                Main.BeginerManager.BeginerFinish((int)BeginnerTalk.Tech_2);
            }
            if (Main.BeginerManager.BeginerCheck((int)BeginnerTalk.EducationUnlock) && Main.BeginerManager.BeginerCheck((int)BeginnerTalk.Tech_5_17)) {
                Main.BeginerManager.BeginerDo((int)BeginnerTalk.Tech_5_17);
            }

            if (isDiamondUpgrade == (byte)1) {
                AddDiamondCostTimes();
            }

            int stoneCost = msg.ReadInt();

            if (stoneCost > 0) {
                GoogleAnalytics.instance.LogEvent("TECH", "消耗礦物", "科技學習", "科技學習消耗礦物", stoneCost);
            }

            // A second event ID and status pair closes the payload. It is stored as another
            // temporary flag after the first one set above.
            RDBFlagTmpType re_TmpFlag2 = new RDBFlagTmpType();
            re_TmpFlag2.EvntID = msg.ReadUShort();
            re_TmpFlag2.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(re_TmpFlag2);

            GlobalFunction.ReFreshMainUI(false);
            GlobalFunction.RefreshMenulistNewMail();

            GlobalFunction.RefreshTechnologyTree();

        } else {
            NetFailResult(8, 1, errorCode, msg);
        }
    }
    /// <summary>
    /// [8-2]requestExploitTechFinish
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： Int  原始剩餘的礦物
    ///第三個字 ： EvntID        
    ///第四個字 ： EvntStatus
    ///第五個字 ： Int  原始消費鑽石數量
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_008_002(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            // 8-2 applies stone, an event flag, gold and the diamond flag in the same order as
            // 8-1, but without the mark arrays.
            int stone = msg.ReadInt();
            Main.SaveData.Stone = stone;

            ushort EvntID = msg.ReadUShort();
            int EvntStatus = msg.ReadInt();

            RDBFlagTmpType re_TmpFlag = new RDBFlagTmpType();
            re_TmpFlag.EvntID = EvntID;
            re_TmpFlag.EvntStatus = EvntStatus;
            Main.SaveData.FlagS.SetFlag_Temporary(re_TmpFlag);

            Main.RenderManager.ShowUILightObject(RES_UI_LIGHTOBJ.LO_EXOPLOIT, 1, GlobalFunction.UI_Root, GlobalFunction.UI_Root.transform.position, GlobalFunction.UI_Root.transform.position);

            Main.SoundManager.PlaySound(EGameSound_List.EGAMESOUND_TECH_START1);

            int TalkNum = msg.ReadUShort();
            Main.SaveData.Gold = msg.ReadInt();

            byte isDiamondUpgrade = msg.ReadByte();

            if (isDiamondUpgrade == (byte)1) {
                AddDiamondCostTimes();
            }

            int diamondCost = msg.ReadInt();

            if (diamondCost > 0) {
                GoogleAnalytics.instance.LogEvent("TECH", "消耗礦物", "科技學習", "科技學習消耗礦物", diamondCost);
            }
            GlobalFunction.ReFreshMainUI(false);
            GlobalFunction.RefreshTechnologyTree();

            // TalkNum is narrowed with Int_To_Byte for the table lookup. The handler stops here,
            // after the UI refresh, unless three conditions hold: the entry exists (ID not 0),
            // CheckTechEducation accepts TalkNum, and a nonzero mission ID is found.
            DataInfo re_Data = Main.TableManager.GetDataInfo(GlobalFunction.Int_To_Byte(TalkNum));
            if (re_Data.ID == 0) {
                return;
            }
            if (!GlobalFunction.CheckTechEducation(TalkNum)) {
                return;
            }
            byte MissionID = GlobalFunction.GetTechEducationMissionID(TalkNum);
            if (MissionID == 0) {
                return;
            }
            // When a mission applies, the technology UI is closed and the mission ID is handed to
            // UIBattleSelect. The main scene and city data are then cleared before ViewCity opens
            // the Education fight view.
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_TECHNOLOGY);
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_TECHNOLOGY);

            Main.UIManager.UIBattleSelect.MissionID = MissionID;
            Main.GameStatus = EGameStatus.None;

            Main.MainSceneManager.ClearMainMode();

            Main.SceneManager.ClearCityData();

            // The MissionBattleObj takes the mission ID as a byte plus two zero arguments.
            MissionBattleObj _MissionBattleObj = new MissionBattleObj((byte)MissionID, 0, 0);

            Main.FightDataManager.ViewCity(FightDataManage.Kind.Education, _MissionBattleObj, FightDataManage.ExitKind.None);
        } else {
            NetFailResult(8, 2, errorCode, msg);
        }
    }
    #endregion [008] 科技

    #region 009. 新手教學標記

    /// <summary>
    /// [9.1]requestBeginerMark
    ///Return ：
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： RNet_BeginerMark
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_009_001(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            // The received BeginerMark array is copied over SaveData.Beginer.MarkS from index 0.
            RNet_BeginerMark re = new RNet_BeginerMark();
            re.Deserialize(msg);
            re.BeginerMark.CopyTo(Main.SaveData.Beginer.MarkS, 0);

        } else {
            // 新增敘述的錯誤訊息
            NetFailResult(9, 1, errorCode, msg);
        }
    }
    /// <summary>
    /// [9.2]requestBeginerMarkUpdate
    ///Return：
    ///第一個字 ： Byte 錯誤碼
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_009_002(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            // 9-2, 9-3 and 9-5 treat success as a bare acknowledgment with no state change.
            UnityEngine.Debug.Log("rev");
        } else {
            // 新增敘述的錯誤訊息
            NetFailResult(9, 2, errorCode, msg);
        }
    }
    /// <summary>
    /// [9.3]requestBeginerNoMore
    ///第一個字 ： Byte 錯誤碼
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_009_003(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {

        } else {
            // 新增敘述的錯誤訊息
            NetFailResult(9, 3, errorCode, msg);
        }
    }
    /// <summary>
    /// [9.4]requestBeginerInfinityFlagsSet
    /// 第一個字 ：Byte 錯誤碼
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_009_004(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            UnityEngine.Debug.Log("Beginer Infinity Flags Rcv");
            // On success a 4-8 request is sent. The menu light is then refreshed only when
            // infinity flag 402 is set.
            Main.NetManage.SendMsg_004_008();

            if (Main.SaveData.FlagS.GetFlag_Infinity(402)) {
                GlobalFunction.RefreshMenulistLight();
            }

        } else if (errorCode == 2) {
            // Codes 2, 3 and 100 are only logged. They never reach NetFailResult, and any data
            // after the error byte is left unread.
            UnityEngine.Debug.Log(" 新手用MarkID超出上限"); // 第二個字 ：RDBFlagType
        } else if (errorCode == 3) {
            UnityEngine.Debug.Log("新手永標重複");
        } else if (errorCode == 100) {
            //第一次登入，準備進入教學
            //第二個字 ：下一個教學場景 ：RDBFlagType
            UnityEngine.Debug.Log("第一次登入，準備進入新手教學");
        } else {
            NetFailResult(9, 4, errorCode, msg);
        }
    }
    /// <summary>
    /// [9.5]requestBeginerSkip
    /// 第一個字 ：Byte 錯誤碼
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_009_005(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            UnityEngine.Debug.Log("Skip Beginner Mission");
        } else {
            NetFailResult(9, 5, errorCode, msg);
        }
    }
    #endregion 009. 新手教學標記

    #region 010. 排行榜
    /// <summary>
    /// [10.1]requestCatchStruggleList
    /// 第一個字 ：Byte 錯誤碼
    /// 第二個字 ：Byte 當前最大等級
    /// 第三個字 ：UShort 排行個數
    /// 第 N 個字 ： RNet_Rank
    /// 第二個字 ：N 筆 Rank 資料結構
    ///         UserID:UInt32;
    ///         Name:String; 
    ///         UserFB_Name = String;
    ///         UserFB_ID : Int64;
    ///         Lv : Byte;
    ///         PointS : Integer;
    ///         Rank : Integer;
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_010_001(ByteArrayBuffer msg) {

        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {

            // rankLv and count come first. The count rank entries follow, then MyRank and rankTop.
            byte rankLv = msg.ReadByte();
            ushort count = msg.ReadUShort();

            // A count of 0 goes straight to CatchRankDataFromServerNodata.
            if (count > 0) {
                List<RNet_Rank> List_Rank = new List<RNet_Rank>();
                for (int i = 0; i < count; i++) {
                    RNet_Rank _re = new RNet_Rank();
                    _re.Deserialize(msg);
                    // Entries with UserID 0 or PointS 0 are read but dropped. For example, three
                    // entries (user 5 with 0 points, user 0 with 10, user 7 with 20) leave a list
                    // holding only user 7.
                    if (_re.UserID != 0 && _re.PointS != 0) {
                        List_Rank.Add(_re);
                    }
                }

                // If every entry was dropped and the player has 0 points, the no-data path runs
                // and the method returns before MyRank and rankTop are read. If the player has
                // points, one row for the local player at rank 1 is built from SaveData instead.
                if (List_Rank.Count == 0) {
                    if (Main.SaveData.Points == 0) {
                        Main.MainSceneManager.CatchRankDataFromServerNodata();
                        return;
                    } else {
                        RNet_Rank _n = new RNet_Rank();
                        _n.UserID = Main.SaveData.PlayerID;
                        _n.Lv = Main.SaveData.Lv;
                        _n.GameName = Main.SaveData.PlayerName;
                        _n.NPC_ID = Main.SaveData.Local_Npc_ICON_ID;
                        _n.PointS = Main.SaveData.Points;
                        _n.DragonLv = Main.SaveData.DrogenLv;
                        _n.Rank = 1;
                        List_Rank.Add(_n);
                    }
                }

                RNet_Rank[] Rank = List_Rank.ToArray();

                // MyRank and rankTop follow all count entries in the buffer, dropped ones
                // included, so they are read only after the loop.
                int MyRank = msg.ReadInt();
                byte rankTop = msg.ReadByte();

                // rankTop is stored on the rank UI before CatchRankDataFromServer runs. The two
                // level checks run after it.
                if (Main.UIManager.UIRank != null) {
                    Main.UIManager.UIRank.rankTop = rankTop;
                }

                Main.MainSceneManager.CatchRankDataFromServer((byte)rankLv, Rank, Rank.Length, MyRank);


                if (Main.UIManager.UIRank != null) {
                    Main.UIManager.UIRank.CheckCurPlayerRankLV();
                    Main.UIManager.UIRank.CheckCurPlayerMaxRankLV();
                }
            } else {
                Main.MainSceneManager.CatchRankDataFromServerNodata();
            }
        }
        else {
            NetFailResult(10, 1, errorCode, msg);
        }
    }
    /// <summary>
    /// [10.2]requestCatchFacebookStruggleList 
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： UShort 排行個數
    ///第 N 個字 ： Long 好友 UserID
    ///第 N 個字 ： RNet_Rank
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_010_002(ByteArrayBuffer msg) {

        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            ushort count = msg.ReadUShort();

            if (count > 0) {
                //1)宣告陣列
                long[] _FriendUserIDlist = new long[count];
                // Each entry is a long friend user ID followed by one RNet_Rank. Both arrays are
                // sized to count and filled together at the same index.
                RNet_Rank[] Rank = new RNet_Rank[count];

                for (int i = 0; i < Rank.Length; i++) {
                    _FriendUserIDlist[i] = msg.ReadLong();
                    Rank[i].Deserialize(msg);
                }
                // MyRank is set to the number of received entries; with 4 entries it is 4. The
                // rank level passed on is fixed at 1.
                int MyRank = Rank.Length;

                //1) 更新遊戲的 Rank Id
                Main.MainSceneManager.CatchRankDataFromServer((byte)1, Rank, count, MyRank, _FriendUserIDlist);
                //2) 刪除不要的好友
                Main.ISocial.IDelInAppFriends_NotInRank(_FriendUserIDlist); //比對ID若包含則不動作，若無則從list中移除            
                //3)下載FB大頭貼
                Main.ISocial.IGetInAppFriendsAvatar(Main.UIManager.UIRank.GetFriendPlayGODIcon_Callback);
                //4) 更新Tab
                Main.UIManager.UIRank.RefreshTab();

            } else {
                UnityEngine.Debug.Log("Server No Facebook Rank Data");
            }
        }
        else {
            NetFailResult(10, 2, errorCode, msg);
        }
    }
    void RcvMsg_010_003(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            RNet_StruggleReward _RNet_StruggleReward = new RNet_StruggleReward();
            _RNet_StruggleReward.Deserialize(msg);

            // The reward is applied to SaveData before the message box shows its TreasureS.
            Main.SaveData.GetStruggleReward(_RNet_StruggleReward);

            //彈出物品 MassageBox
            GlobalFunction.MessageBox(_RNet_StruggleReward.TreasureS, true, false, false);

            // The RDBFlagS after the reward replaces Main.SaveData.FlagS as a whole, and the same
            // object is passed to SetDallyReward.
            RDBFlagS re_Falg = new RDBFlagS();
            re_Falg.Deserialize(msg);
            Main.SaveData.FlagS = re_Falg;

            Main.UIManager.UIRank.SetDallyReward(re_Falg);


            GlobalFunction.ReFreshMainUI(false);
            GlobalFunction.RefreshMenulistNewMail();

        } else {
            NetFailResult(10, 3, errorCode, msg);
        }
    }
    void RcvMsg_010_004(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            // result is the first field after the error code. The reward and then the flag set
            // follow it.
            byte result = msg.ReadByte();
            RNet_StruggleReward _RNet_StruggleReward = new RNet_StruggleReward();
            _RNet_StruggleReward.Deserialize(msg);
            Main.SaveData.GetStruggleReward(_RNet_StruggleReward);

            RDBFlagS re_Falg = new RDBFlagS();
            re_Falg.Deserialize(msg);
            Main.SaveData.FlagS = re_Falg;

            //1) 進入新的賽季 //2)计算跳入最高等级
            Main.UIManager.UIRank.TabUnitTable(UI_Rank.UnitTypes.Rule);

            //4) 彈出物品 MassageBox
            GlobalFunction.MessageBox(_RNet_StruggleReward.TreasureS, true, false, false);

            GlobalFunction.ReFreshMainUI(false);
            GlobalFunction.RefreshMenulistNewMail();

        } else {
            NetFailResult(10, 4, errorCode, msg);
        }
    }
    /// <summary>
    /// [10.5]requestFirends2AppFriends 
    ///第一個字 ： Byte 錯誤碼
    ///第二個字 ： UShort 排行個數
    ///第 N 個字 ： Long 好友 UserID
    ///第 N 個字 ： RNet_Rank
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_010_005(ByteArrayBuffer msg) {

        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            // 10-5 reads the same layout as 10-2 and passes the data on the same way. It differs
            // only in the final view refresh.
            ushort count = msg.ReadUShort();

            if (count > 0) {
                //1)宣告陣列
                long[] _FriendUserIDlist = new long[count];
                RNet_Rank[] Rank = new RNet_Rank[count];

                for (int i = 0; i < Rank.Length; i++) {
                    _FriendUserIDlist[i] = msg.ReadLong();
                    Rank[i].Deserialize(msg);
                }
                int MyRank = Rank.Length;

                //1) 更新遊戲的 Rank Id
                Main.MainSceneManager.CatchRankDataFromServer((byte)1, Rank, count, MyRank, _FriendUserIDlist);
                //2) 刪除不要的好友
                Main.ISocial.IDelInAppFriends_NotInRank(_FriendUserIDlist); //比對ID若包含則不動作，若無則從list中移除            
                //3)下載FB大頭貼
                Main.ISocial.IGetInAppFriendsAvatar(Main.UIManager.UIRank.GetFriendPlayGODIcon_Callback);
                //4) 更新Tab

                if (Main.ISocial.ILoginType != eLoginType.LoginType_Kakao) {
                    // With a Kakao login, the Kakao UI is updated, if it exists, instead of
                    // refreshing the rank tab.
                    Main.UIManager.UIRank.RefreshTab();
                } else {
                    if (Main.UIManager.UIKakao != null) {
                        Main.UIManager.UIKakao.UpdateContent();
                    }
                }

            } else {
                UnityEngine.Debug.Log("Server No Facebook Rank Data");
            }
        }
        else {
            NetFailResult(10, 5, errorCode, msg);
        }
    }
    #endregion 010. 排行榜

    #region 011. 拜訪
    /// <summary>
    /// [11.1]requestVisit
    /// 第一個字 ： Byte 錯誤碼
    /// 第二個字 ： RNet_Friend 玩家資料結構
    ///         UserID:UInt32;
    ///         Name:String; 
    ///         Lv : Byte;
    ///         DLV : Word;
    ///         NPC_ID : Byte;
    ///         PointS : Integer;
    ///         Rank : Integer;
    ///         ArmyQuant[0..6] : Byte;
    ///         Mission : Byte
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_011_001(ByteArrayBuffer msg) {

        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            RNet_Friend _RNet_Friend = new RNet_Friend();
            _RNet_Friend.Deserialize(msg);
            // The whole friend record is handed to CatchVisitDataFromServer_And_Go_to_VisitCity in
            // one step.
            Main.MainSceneManager.CatchVisitDataFromServer_And_Go_to_VisitCity(_RNet_Friend);
        } else {
            NetFailResult(11, 1, errorCode, msg);
        }

    }
    /// <summary>
    /// [11.2]ChatVisit
    /// 第一個字 ： Byte 錯誤碼
    /// 第二個字 ： RNet_Friend 玩家資料結構
    ///         UserID:UInt32;
    ///         Name:String; 
    ///         Lv : Byte;
    ///         DLV : Word;
    ///         NPC_ID : Byte;
    ///         PointS : Integer;
    ///         Rank : Integer;
    ///         ArmyQuant[0..6] : Byte;
    ///         FacebookID : Int64;
    /// </summary>
    /// <param name="msg"></param>
    void RcvMsg_011_002(ByteArrayBuffer msg) {
        byte errorCode = msg.ReadByte();
        if (errorCode == 0) {
            RNet_Friend _RNet_Friend = new RNet_Friend();
            _RNet_Friend.Deserialize(msg);

            // The four extra fields are read only when the visit came from the chat room. For any
            // other source nothing is applied and they stay unread.
            if (Main.MainSceneManager.visitByUI == MainSceneManager.EnumVisitByUI.ChatRoom) {
                //Visit by ChatRoom
                Main.UIManager.UIChat.VisitCityMapData.tmpRNet_Friend = _RNet_Friend;
                Main.UIManager.UIChat.VisitCityMapData.DLV = msg.ReadUShort();
                Main.UIManager.UIChat.VisitCityMapData.Points = msg.ReadInt();
                Main.UIManager.UIChat.VisitCityMapData.LV = msg.ReadUShort();
                Main.UIManager.UIChat.VisitCityMapData.Name = msg.ReadStringByByte();
                // OnActiveClick runs only after VisitCityMapData holds the friend record and all
                // four fields.
                Main.UIManager.UIChat.OnActiveClick(null, null);
            }
        } else {
            NetFailResult(11, 1, errorCode, msg);
        }
    }
    #endregion
    #endregion
}
