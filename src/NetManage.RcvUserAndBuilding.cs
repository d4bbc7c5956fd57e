/*
 * Handles server replies for rewards, profile changes, flags and buildings. Each reply is a
 * private handler on the partial NetManage class, and each takes a ByteArrayBuffer. Most handlers
 * read a leading result byte first. On 0 they deserialize the payload in the exact order the
 * server wrote it, overwrite values in Main.SaveData, and then refresh UI, sound, tutorial or
 * analytics state. Most other codes go to NetFailResult with the message group and index. The
 * buffer is read sequentially, so every read must stay in place, even one whose value is only
 * logged or ignored, or all later fields shift.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LanmeLor.Memory;


public partial class NetManage : MobileNetBase, IGameReStart {

    /// <summary>
    /// Applies an online reward. The server sends absolute totals for gold, food, stone and one
    /// item, so each value replaces the local one. A mismatch with the local value is only logged
    /// as a warning, not rejected. Any exception while parsing or applying is caught and logged, so
    /// fields assigned before the failure stay changed.
    /// </summary>
    private void RcvMsg_004_003(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            try {
                RNet_OnlineReward reward = new RNet_OnlineReward();
                reward.Deserialize(msg);

                if (reward.Gold != Main.SaveData.Gold) {
                    AddDebugLog(String.Format("[Warning][RcvMsg_004_003]reward.Gold={0} does not match with Main.SaveData.Gold={1}", reward.Gold, Main.SaveData.Gold));
                }
                Main.SaveData.Gold = reward.Gold;

                if (reward.Food != Main.SaveData.Food) {
                    AddDebugLog(String.Format("[Warning][RcvMsg_004_003]reward.Food={0} does not match with Main.SaveData.Food={1}", reward.Food, Main.SaveData.Food));
                }
                Main.SaveData.Food = reward.Food;

                if (reward.Stone != Main.SaveData.Stone) {
                    AddDebugLog(String.Format("[Warning][RcvMsg_004_003]reward.Stone={0} does not match with Main.SaveData.Stone={1}", reward.Stone, Main.SaveData.Stone));
                }
                Main.SaveData.Stone = reward.Stone;

                // ItemID 0 skips the item step entirely. Items whose table Species is 17 go to
                // AddCommItem with ItemNum. Every other item is compared with GetItemNums and then
                // stored through SetupItemNums with ItemNum.
                if (reward.ItemID != 0) {
                    if (Main.TableManager.GetItemData(reward.ItemID).Species == 17) {
                        GlobalFunction.AddCommItem(reward.ItemID, reward.ItemNum);
                    }
                    else {
                        if (reward.ItemNum != GlobalFunction.GetItemNums(reward.ItemID)) {
                            AddDebugLog(String.Format("[Warning][RcvMsg_004_003]reward.ItemNum={0} does not match with Main.SaveData.ItemS.Quant[{1}]={2}", reward.ItemNum, reward.ItemID, GlobalFunction.GetItemNums(reward.ItemID)));
                        }
                        GlobalFunction.SetupItemNums(reward.ItemID, reward.ItemNum);
                    }
                }
                // Item 1 alone triggers UpdatableBuildCheck, and only after its count has been
                // stored above.
                if (reward.ItemID == 1) {
                    SceneManage.Instance.UpdatableBuildCheck();
                }

                // The whole OnlineReward record from the server replaces the saved one. Its Mark
                // and RewardDate are what the info line below reports.
                Main.SaveData.OnlineReward = reward.OnlineReward;

                AddDebugLog(String.Format("[Info][RcvMsg_004_003]Rcvd Gold={0}, Food={1}, Stone={2}, ItemID={3}, ItemNum={4}, OnlineReward.Mark={5}, OnlineReward.RewardDate={6}",
                    reward.Gold, reward.Food, reward.Stone, reward.ItemID, reward.ItemNum, reward.OnlineReward.Mark, reward.OnlineReward.RewardDate));
            }
            catch (Exception e) {
                AddDebugLog(String.Format("[Error][RcvMsg_004_003]{0}", e));
            }
        }
        else {
            NetFailResult(4, 3, ret, msg);
        }

    }

    /// <summary>
    /// Handles the reply to a player-name submission. On success, the text currently in the
    /// beginner UI's Input_Name field is saved as PlayerName, so that field must still hold the
    /// submitted name. Result 101 keeps the dialog, clears the field and puts the duplicate-name
    /// text in its placeholder so another name can be entered.
    /// </summary>
    private void RcvMsg_004_004(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            // UI 26 is opened first if UIBeginer is not loaded, since both branches read or write
            // its Input_Name.
            if (Main.UIManager.UIBeginer == null) {
                Main.UIManager.ShowGameUI(26);
            }
            Main.SaveData.PlayerName = Main.UIManager.UIBeginer.Input_Name.text;

            GlobalFunction.ReFreshMainUI(false);
            GlobalFunction.SetCashFlow();

            Main.UIManager.CloseGameUI(26);

            // Step 1 is finished first. Step 3 is then started with false only when
            // BeginerCheck(99) and BeginerCheck(3) both pass.
            Main.BeginerManager.BeginerFinish(1);
            if (Main.BeginerManager.BeginerCheck(99) && Main.BeginerManager.BeginerCheck(3)) {
                Main.BeginerManager.BeginerDo(3, false);
            }
        }
        else if (ret == 101) {
            if (Main.UIManager.UIBeginer == null) {
                Main.UIManager.ShowGameUI(26);
            }

            Main.UIManager.UIBeginer.Input_Name.defaultText = "名稱和他人重複";
            Main.UIManager.UIBeginer.Input_Name.text = String.Empty;
        }
        else {
            NetFailResult(4, 4, ret, msg);
        }

    }

    /// <summary>
    /// Applies an icon change. The server returns the new icon ID and the new gold total, both
    /// stored directly, and each success counts toward AddDiamondCostTimes.
    /// </summary>
    private void RcvMsg_004_005(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            byte iconID = msg.ReadByte();
            int gold = msg.ReadInt();

            Main.SaveData.Local_Npc_ICON_ID = iconID;
            Main.SaveData.Gold = gold;

            GlobalFunction.ReFreshMainUI(false);

            // Flag 79 makes BeginerFinish(44) one-time: the first success sets the flag, and later
            // successes skip both calls.
            if (!Main.SaveData.FlagS.GetFlag_Infinity(79)) {
                Main.SaveData.FlagS.SetFlag_Infinity(79, true);
                Main.BeginerManager.BeginerFinish(44);
            }

            Main.UIManager.UIRank.resetChangeIcon();
            AddDiamondCostTimes();
        }
        else {
            NetFailResult(4, 5, ret, msg);
        }
    }

    /// <summary>
    /// Applies an award sent as absolute values: a flag with its status, gold, food, stone, level,
    /// experience, shield time, PVP points and a list of items. Each value replaces the saved one
    /// after any mismatch is logged. Exceptions are caught and logged, leaving fields assigned
    /// before the failure changed.
    /// </summary>
    private void RcvMsg_004_006(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();
        if (ret == 0) {
            try {
                RNet_Award award = new RNet_Award();
                award.Init();
                award.Deserialize(msg);

                // ReceiveFlag below 10000 indexes the permanent flag set. Its status goes through
                // Convert.ToBoolean, so any nonzero status sets the flag to true and 0 clears it.
                // IDs of 10000 and above are stored as temporary flag records instead.
                if (award.ReceiveFlag < 10000) {
                    if (Main.SaveData.FlagS.GetFlag_Infinity(award.ReceiveFlag) != Convert.ToBoolean(award.ReceiveFlagStatus)) {
                        AddDebugLog(String.Format("[Warning][RcvMsg_004_006]flagSID={0} Status={1} does not match with Main.SaveData.FlagS.FlagS_Infinity[{2}]={3}",
                            award.ReceiveFlag, award.ReceiveFlagStatus, award.ReceiveFlag, Main.SaveData.FlagS.GetFlag_Infinity(award.ReceiveFlag)));
                    }
                    Main.SaveData.FlagS.SetFlag_Infinity(award.ReceiveFlag, Convert.ToBoolean(award.ReceiveFlagStatus));
                }
                if (award.ReceiveFlag >= 10000) {
                    RDBFlagTmpType record = new RDBFlagTmpType();
                    // FindFlagT_Idx gives the slot for this ID, and the record read from it is
                    // checked twice. An EvntID of 0 logs a warning. A second warning is logged
                    // only when both the ID and the status differ from the server's. The record
                    // then takes the server's ID and status and is written back.
                    int tempLocate = Main.SaveData.FlagS.FindFlagT_Idx(award.ReceiveFlag);

                    Main.SaveData.FlagS.GetFlag_Temporary(tempLocate, out record);
                    if (record.EvntID == 0) {
                        AddDebugLog(String.Format("[Warning][RcvMsg_004_006]flagSID={0} Status={1} does not match with Main.SaveData.FlagS.FlagS_Temporary[{2}]={3}",
                        award.ReceiveFlag, award.ReceiveFlagStatus, tempLocate, record.EvntStatus));
                    }
                    if (record.EvntID != award.ReceiveFlag && record.EvntStatus != award.ReceiveFlagStatus) {
                        AddDebugLog(String.Format("[Warning][RcvMsg_004_006]flagSID={0} Status={1} does not match with Main.SaveData.FlagS.FlagS_Temporary[{2}]={3}",
                        award.ReceiveFlag, award.ReceiveFlagStatus, tempLocate, record.EvntStatus));
                    }
                    record.EvntID = award.ReceiveFlag;
                    record.EvntStatus = award.ReceiveFlagStatus;
                    Main.SaveData.FlagS.SetFlag_Temporary(record);
                }

                if (award.Gold != Main.SaveData.Gold) {
                    AddDebugLog(String.Format("[Warning][RcvMsg_004_006]award.Gold={0} does not match with Main.SaveData.Gold={1}", award.Gold, Main.SaveData.Gold));
                }
                Main.SaveData.Gold = award.Gold;

                if (award.Food != Main.SaveData.Food) {
                    AddDebugLog(String.Format("[Warning][RcvMsg_004_006]award.Food={0} does not match with Main.SaveData.Food={1}", award.Food, Main.SaveData.Food));
                }
                Main.SaveData.Food = award.Food;

                if (award.Stone != Main.SaveData.Stone) {
                    AddDebugLog(String.Format("[Warning][RcvMsg_004_006]award.Stone={0} does not match with Main.SaveData.Stone={1}", award.Stone, Main.SaveData.Stone));
                }
                Main.SaveData.Stone = award.Stone;

                // A level change also logs a Facebook app event, but only when the SDK is
                // initialized. The event carries the award level as its value and a fixed
                // description.
                if (award.Lv != Main.SaveData.Lv) {
                    AddDebugLog(String.Format("[Warning][RcvMsg_004_006]award.Lv={0} does not match with Main.SaveData.Lv={1}", award.Lv, Main.SaveData.Lv));
                    
                    Dictionary<string, object> fb_parameters = new Dictionary<string, object>();
                    fb_parameters.Add("fb_description", "Get award cause player lv changed");
                    if (FB.IsInitialized) {
                        // Lv has not been assigned yet, so the new level is taken from the
                        // award.
                        FB.AppEvents.LogEvent("Player Levels Achieved", (float)award.Lv, fb_parameters);
                    }
                }
                Main.SaveData.Lv = award.Lv;

                if (award.Exp != Main.SaveData.Exp) {
                    AddDebugLog(String.Format("[Warning][RcvMsg_004_006]award.Exp={0} does not match with Main.SaveData.Exp={1}", award.Exp, Main.SaveData.Exp));
                }
                Main.SaveData.Exp = award.Exp;

                // ShieldTime is converted with DelphiToCSharpTime before storing and has no
                // mismatch check, unlike the fields around it.
                Main.SaveData.ShieldTime = EngineTools.DelphiToCSharpTime(award.ShieldTime);


                if (award.PVPPoint != Main.SaveData.Points) {
                    AddDebugLog(String.Format("[Warning][RcvMsg_004_006]award.Point={0} does not match with Main.SaveData.PointS={1}", award.PVPPoint, Main.SaveData.Points));
                }
                Main.SaveData.Points = award.PVPPoint;

                byte temp_ItemID;
                // Each nonzero item ID is routed by range. IDs 200 to 299 go into ItemS2.Quant at
                // ItemId - 199, so 201 lands in slot 2. IDs up to 50 index ItemS.Quant directly,
                // and other IDs are skipped. Counts are cast to byte when stored, so only the low
                // 8 bits survive; for example, 260 becomes 4.
                for (int i = 0; i < award.Items.Length; i++) {
                    if (award.Items[i].ItemId != 0) {
                        //於此處寫死上限 (教練為第4類道具 ID:201~202(圖為200~299))
                        if (award.Items[i].ItemId >= 200 && award.Items[i].ItemId <= 299) {
                            temp_ItemID = (byte)(award.Items[i].ItemId - 200 + 1);
                            if (award.Items[i].Number != Main.SaveData.ItemS2.Quant[temp_ItemID]) {
                                AddDebugLog(String.Format("[Warning][RcvMsg_004_006]award.Number={0} does not match with Main.SaveData.ItemS2.Quant[{1}]={2}", award.Items[i].Number, award.Items[i].ItemId, Main.SaveData.ItemS2.Quant[temp_ItemID]));
                            }
                            Main.SaveData.ItemS2.Quant[temp_ItemID] = (byte)award.Items[i].Number;
                        }
                        else if (award.Items[i].ItemId <= 50) {
                            if (award.Items[i].Number != Main.SaveData.ItemS.Quant[award.Items[i].ItemId]) {
                                AddDebugLog(String.Format("[Warning][RcvMsg_004_006]award.Number={0} does not match with Main.SaveData.ItemS.Quant[{1}]={2}", award.Items[i].Number, award.Items[i].ItemId, Main.SaveData.ItemS.Quant[award.Items[i].ItemId]));
                            }
                            Main.SaveData.ItemS.Quant[award.Items[i].ItemId] = (byte)award.Items[i].Number;
                        }
                    }
                }

                AddDebugLog(String.Format("[Info][RcvMsg_004_006]Rcvd Gold={0}, Food={1}, Stone={2}, Lv={3}, Exp={4}, flagS={5}, flagS_Status={6}, ShieldTime={7}",
                    award.Gold, award.Food, award.Stone, award.Lv, award.Exp, award.ReceiveFlag, award.ReceiveFlagStatus, award.ShieldTime));
            }
            catch (Exception e) {
                AddDebugLog(String.Format("[Error][RcvMsg_004_006]{0}", e));
            }
        }
        else {
            NetFailResult(4, 6, ret, msg);
        }
    }

    /// <summary>
    /// Applies a struggle reward. Each treasure is passed to AddCommItem with its ID and count,
    /// while food and stone take the server's totals. The treasures are then shown in a message box
    /// and SendMsg_004_008 is sent.
    /// </summary>
    private void RcvMsg_004_007(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            RNet_StruggleReward reward = new RNet_StruggleReward();
            reward.Deserialize(msg);
            for (int i = 0; i < reward.TreasureS.Length; i++) {
                GlobalFunction.AddCommItem(reward.TreasureS[i].ID, reward.TreasureS[i].Num);
            }
            Main.SaveData.Food = reward.Food;
            Main.SaveData.Stone = reward.Stone;

            //暴點
            if (reward.TreasureS.Length > 2 && reward.TreasureS[2].ID != 0) {
                // The third treasure, when present with a nonzero ID, gets ChestKind 3 before the
                // message box is built. The items were already handed to AddCommItem above, so
                // only what the box shows is affected.
                reward.TreasureS[2].ChestKind = 3;
            }
            GlobalFunction.MessageBox(reward.TreasureS, true, false);
            Main.NetManage.SendMsg_004_008();

            if (Main.UIManager.UITask.Opened)
                Main.UIManager.UITask.LoadPlayerResources();

            // The main UI is refreshed on every success. The task UI reloads its resources only
            // when it is open.
            Main.UIManager.UIMain.Refresh(false);
        }
        else {
            NetFailResult(4, 7, ret, msg);
        }

    }

    /// <summary>
    /// Replaces both flag sets wholesale. The permanent flags and the event temporary flags are
    /// read in that order, and clones of them are stored. The task UI is reloaded only when it
    /// exists and is open, while the menu list mail indicator is refreshed on every success.
    /// </summary>
    private void RcvMsg_004_008(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {

            RDBFlagS flagS = new RDBFlagS();
            RDB_Event_T_FlagS flagS_T = new RDB_Event_T_FlagS();

            flagS.Deserialize(msg);
            flagS_T.Deserialize(msg);
            Main.SaveData.FlagS = flagS.Clone();
            Main.SaveData.Event_T_FlagS = flagS_T.Clone();

            if (Main.UIManager.UITask && Main.UIManager.UITask.Opened)
                Main.UIManager.UITask.ReLoadUI();

            Main.UIManager.UIMenuList.RefreshNewMail();
        }
        else {
            NetFailResult(4, 8, ret, msg);
        }
    }

    /// <summary>
    /// Result 0 carries the next daily gift time, a temporary flag (ushort ID, then int status) and
    /// a reward. Results 1 and 2 show the gift title with the time or limit text. Any other code
    /// goes to NetFailResult.
    /// </summary>
    private void RcvMsg_004_009(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        switch (ret) {
            case 0: {
                Main.SaveData.DailyGiftTime = msg.ReadDateTime();

                // The flag is written before the reward is parsed, matching the order of fields in
                // the stream.
                RDBFlagTmpType flagT = new RDBFlagTmpType();
                flagT.EvntID = msg.ReadUShort();
                flagT.EvntStatus = msg.ReadInt();
                Main.SaveData.FlagS.SetFlag_Temporary(flagT);

                RNet_StruggleReward reward = new RNet_StruggleReward();
                reward.Deserialize(msg);

                // GetStruggleReward receives the parsed reward with true before the message box
                // shows the same treasures and the main UI is refreshed.
                Main.SaveData.GetStruggleReward(reward, true);
                GlobalFunction.MessageBox(reward.TreasureS, true, null, 0);
                GlobalFunction.ReFreshMainUI(false);
                break;
            }
            case 1: {
                GlobalFunction.MessageBox(CONSTSTRING.UI_MAIN_MSG_GIFT_TITLE, CONSTSTRING.UI_MAIN_MSG_GIFT_TIME);
                break;
            }
            case 2: {
                GlobalFunction.MessageBox(CONSTSTRING.UI_MAIN_MSG_GIFT_TITLE, CONSTSTRING.UI_MAIN_MSG_GIFT_LIMIT);
                break;
            }
            default: {
                NetFailResult(4, 9, ret, msg);
                break;
            }
        }
    }

    /// <summary>
    /// Handles a login reward for the mailbox. The temporary flag is stored before the reward is
    /// checked, so it is kept even when TreasureNum is 0xFF. In that case the method returns
    /// without touching items, resources or the mailbox.
    /// </summary>
    private void RcvMsg_004_010(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            RDBFlagTmpType flagT = new RDBFlagTmpType();
            flagT.EvntID = msg.ReadUShort();
            flagT.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(flagT);


            RNet_StruggleReward reward = new RNet_StruggleReward();
            reward.Deserialize(msg);

            if (reward.TreasureNum == 0xFF) {
                //沒有可領的
                return;
            }

            // Every treasure goes to AddCommItem. Food, stone and gold then take the server's
            // totals, with gold coming from the reward's Money field.
            for (int i = 0; i < reward.TreasureS.Length; i++) {
                GlobalFunction.AddCommItem(reward.TreasureS[i].ID, reward.TreasureS[i].Num);
            }
            Main.SaveData.Food = reward.Food;
            Main.SaveData.Stone = reward.Stone;
            Main.SaveData.Gold = reward.Money;

            // The reward animation starts before the login info and resource panels are refreshed.
            Main.UIManager.UIMailBox.Show30DayLoginRewardAnim(reward.TreasureS);

            Main.UIManager.UIMailBox.Refresh_30DayLoginInfo();
            
            Main.UIManager.UIMailBox.UpdateResources();
        }
        else {
            NetFailResult(4, 10, ret, msg);
        }
    }

    /// <summary>
    /// 訂戶獎勵
    /// </summary>
    private void RcvMsg_004_020(ByteArrayBuffer msg) {
        // Flag 532 is set on success before any payload is read. Two ID and amount pairs follow as
        // four ints in the order ID, amount, ID, amount.
        byte ret = msg.ReadByte();

        if (ret == 0) {
            Main.SaveData.FlagS.SetFlag_Infinity(532, true); //增加增幅旗標
            int Sul_1 = msg.ReadInt();
            int Get_1 = msg.ReadInt();
            int Sul_2 = msg.ReadInt();
            int Get_2 = msg.ReadInt();

            // An ID from 1 to 254 is an item slot, raised by the amount and clamped at 255. For
            // example, 250 + 10 gives 255 rather than wrapping to 4.
            if (Sul_1 > 0 && Sul_1 < 255) { //增加道具
                Main.SaveData.ItemS.Quant[Sul_1] = (byte)Mathf.Min(Main.SaveData.ItemS.Quant[Sul_1] + Get_1, 0xFF);
            }

            // IDs 20001, 20002 and 20003 add the amount to food, stone and gold. Any other ID,
            // including 0, changes no resource here.
            switch (Sul_1) {
                case 20001:Main.SaveData.Food += Get_1; break;
                case 20002:Main.SaveData.Stone += Get_1; break;
                case 20003:Main.SaveData.Gold += Get_1; break;
            }

            if (Sul_2 > 0 && Sul_2 < 255) { //增加道具
                Main.SaveData.ItemS.Quant[Sul_2] = (byte)Mathf.Min(Main.SaveData.ItemS.Quant[Sul_2] + Get_2, 0xFF);
            }

            switch (Sul_2) {
                case 20001:Main.SaveData.Food += Get_2; break;
                case 20002:Main.SaveData.Stone += Get_2; break;
                case 20003:Main.SaveData.Gold += Get_2; break;
            }
 
            // Only the mailbox resource display is refreshed, and only when the mailbox exists.
            if (Main.UIManager.UIMailBox != null) {
                Main.UIManager.UIMailBox.UpdateResources();
            }
        } else {
            NetFailResult(4, 20, ret, msg);
        }

    }

    /// <summary>
    /// Applies the start of a building upgrade. Fields are read as the upgrade queue, item 1 count,
    /// stone total, stone spent, gold total and a diamond byte. The queue replaces Build_LvUpS, and
    /// the count, stone and gold overwrite the saved values.
    /// </summary>
    private void RcvMsg_005_001(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            RDBBuild_LvUpS buildLvS = new RDBBuild_LvUpS();
            buildLvS.Deserialize(msg);

            byte stoneQuant = msg.ReadByte();
            int stone = msg.ReadInt();
            int lvUpStone = msg.ReadInt();
            int gold = msg.ReadInt();
            byte diamond = msg.ReadByte();
            // The stone spent only feeds analytics, and only when positive. Saved stone takes the
            // separate total read before it.
            if (lvUpStone > 0) {
                GoogleAnalytics.instance.LogEvent("Main", "消耗礦物", "建築升級", "建築升級消耗礦物", lvUpStone );
            }
            Main.SaveData.ItemS.Quant[1] = stoneQuant;
            Main.SaveData.Stone = stone;
            Main.SaveData.Gold = gold;
            Main.SaveData.Build_LvUpS = buildLvS;
            GlobalFunction.ReFreshMainUI(false);
            GlobalFunction.RefreshMenulistNewMail();
            Main.SoundManager.PlaySound(5);
            // Diamond byte 1 counts a diamond spend through AddDiamondCostTimes. Any other value
            // counts nothing.
            if (diamond == 1) {
                AddDiamondCostTimes();
            }
        }
        else {
            NetFailResult(5, 1, ret, msg);
        }
    }

    /// <summary>
    /// Applies finished building upgrades. A list of changed buildings, the new upgrade queue,
    /// attack and camp limits, a temporary flag and troop creation times arrive in that order.
    /// </summary>
    private void RcvMsg_005_002(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            RNet_BuildChangeS changeS = new RNet_BuildChangeS();
            changeS.Deserialize(msg);
            RDBBuild_LvUpS buildLvS = new RDBBuild_LvUpS();
            buildLvS.Deserialize(msg);
            RNet_Troop_Atk_Camp Net_Troop_Atk_Camp = new RNet_Troop_Atk_Camp();
            Net_Troop_Atk_Camp.Deserialize(msg);

            RDBFlagTmpType flagT = new RDBFlagTmpType();
            flagT.EvntID = msg.ReadUShort();
            flagT.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(flagT);

            Main.SaveData.TroopS.IS_TroopOverMax = msg.ReadBool();
            // The count byte gives how many creation times follow. Each is written into
            // CreateRowInfo starting at slot 0, so CreateRowInfo needs at least that many rows.
            byte temp_TroopCount = msg.ReadByte();
            for (int i = 0; i < temp_TroopCount; i++) {
                Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = msg.ReadDateTime();
            }

            // Each changed building is written at its own Index in Map.BuildS. UpGradeBuildSuccess
            // is called with true for it before the new queue and troop limits are saved.
            for (int i = 0; i < changeS.Item.Length; i++) {
                Main.SaveData.Map.BuildS[changeS.Item[i].Index] = changeS.Item[i].Build;
                Main.MainSceneManager.UpGradeBuildSuccess(changeS.Item[i].Build.Serial, changeS.Item[i].Index, true);
            }

            Main.SaveData.Build_LvUpS = buildLvS;

            Main.SaveData.TroopS.Max_TroopAttack = Net_Troop_Atk_Camp.Max_TroopAttack;
            Main.SaveData.TroopS.Max_TroopCamp = Net_Troop_Atk_Camp.Max_TroopCamp;

            GlobalFunction.ReFreshMainUI(true);
            GlobalFunction.RefreshMenulistNewMail();
            GlobalFunction.RefreshHint();
            SceneManage.Instance.UpdatableBuildCheck();

            // When BeginerCheck(99) and BeginerCheck(10) both pass, IsLock is cleared first, then
            // step 10 is finished and step 21 is started with true.
            if (Main.BeginerManager.BeginerCheck(99) && Main.BeginerManager.BeginerCheck(10)) {
                Main.BeginerManager.IsLock = false;
                Main.BeginerManager.BeginerFinish(10);
                Main.BeginerManager.BeginerDo(21, true);                
            }
        }
        else {
            NetFailResult(5, 2, ret, msg);
        }
    }

    //資源點重新轉移
    private void RcvMsg_005_003(ByteArrayBuffer msg) {
        // Only the upgrade queue is replaced, followed by the UI, mail and hint refreshes.
        // Resources and buildings are left as they are.
        byte ret = msg.ReadByte();

        if (ret == 0) {
            RDBBuild_LvUpS buildLvS = new RDBBuild_LvUpS();

            buildLvS.Deserialize(msg);


            Main.SaveData.Build_LvUpS = buildLvS;

            GlobalFunction.ReFreshMainUI(false);
            GlobalFunction.RefreshMenulistNewMail();
            GlobalFunction.RefreshHint();
        }
        else {
            NetFailResult(5, 3, ret, msg);
        }
    }

    /// <summary>
    /// Applies an instant upgrade completion. It reads the building, queue, speed result, troop
    /// limits, temporary flag and troop times in that order. Gold then takes buildSpeed.Gold.
    /// </summary>
    private void RcvMsg_005_004(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            RNet_BuildChange build = new RNet_BuildChange();
            build.Deserialize(msg);

            RDBBuild_LvUpS buildLvS = new RDBBuild_LvUpS();
            buildLvS.Deserialize(msg);

            RNet_BuildSpeed buildSpeed = new RNet_BuildSpeed();
            buildSpeed.Deserialize(msg);

            RNet_Troop_Atk_Camp Net_Troop_Atk_Camp = new RNet_Troop_Atk_Camp();
            Net_Troop_Atk_Camp.Deserialize(msg);

            RDBFlagTmpType flagT = new RDBFlagTmpType();
            flagT.EvntID = msg.ReadUShort();
            flagT.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(flagT);

            Main.SaveData.TroopS.IS_TroopOverMax = msg.ReadBool();
            byte temp_TroopCount = msg.ReadByte();
            for (int i = 0; i < temp_TroopCount; i++) {
                Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = msg.ReadDateTime();
            }

            int index;
            // The int read into index is logged under the diamond-spend analytics event when
            // positive. It is not stored anywhere.
            index = msg.ReadInt();
            if (index > 0) {
                GoogleAnalytics.instance.LogEvent("Main", "消耗鑽石", "介面消費", "建築升級立即完成", index );
            }
            Main.SaveData.Build_LvUpS = buildLvS;
            Main.SaveData.Gold = buildSpeed.Gold;
            Main.SaveData.TroopS.Max_TroopAttack = Net_Troop_Atk_Camp.Max_TroopAttack;
            Main.SaveData.TroopS.Max_TroopCamp = Net_Troop_Atk_Camp.Max_TroopCamp;

            // UpGradeBuildSuccess is called with false here, unlike the batch path in
            // RcvMsg_005_002, using the building's Serial and Index.
            Main.MainSceneManager.UpGradeBuildSuccess(build.Build.Serial, build.Index, false);

            GlobalFunction.ReFreshMainUI_Resource(true);
            GlobalFunction.RefreshMenulistNewMail();
            GlobalFunction.RefreshHint();

            // Every success counts as a diamond spend, with no flag byte as in RcvMsg_005_001.
            AddDiamondCostTimes();

            SceneManage.Instance.UpdatableBuildCheck();

            // SendMsg_004_008 is sent last, after all local state and UI updates.
            Main.NetManage.SendMsg_004_008();
        }
        else {
            NetFailResult(5, 4, ret, msg);
        }
    }

    /// <summary>
    /// Replaces one building entry at the index the server gives, with no UI refresh.
    /// </summary>
    private void RcvMsg_005_005(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            RNet_BuildChange build = new RNet_BuildChange();
            build.Deserialize(msg);

            Main.SaveData.Map.BuildS[build.Index] = build.Build;
        }
        else {
            NetFailResult(5, 5, ret, msg);
        }
    }

    /// <summary>
    /// Applies a batch of building changes. Food, stone and a reset byte follow the list in the
    /// stream.
    /// </summary>
    private void RcvMsg_005_006(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            RNet_BuildChangeS change = new RNet_BuildChangeS();
            change.Deserialize(msg);

            int food = msg.ReadInt();
            int stone = msg.ReadInt();
            byte isReset = msg.ReadByte();


            //需要採用 index 來定位, 因為可能有值重轉的行為
            for (int i = 0; i < change.Item.Length; i++) {
                Main.SaveData.Map.BuildS[change.Item[i].Index] = change.Item[i].Build;
            }

            // Only when isReset is 1 do food and stone replace the saved values, and the scene's
            // FakeFood and FakeStone get the same numbers. Any other value leaves all four
            // untouched.
            if (isReset == 1) {
                Main.SaveData.Food = food;
                Main.SaveData.Stone = stone;

                Main.MainSceneManager.FakeFood = food;
                Main.MainSceneManager.FakeStone = stone;
            }

            GlobalFunction.ReFreshMainUI(false);
            GlobalFunction.RefreshMenulistNewMail();

            // After the UI refresh, SendMsg_004_008 is sent.
            Main.NetManage.SendMsg_004_008();
        }
        else {
            NetFailResult(5, 6, ret, msg);
        }

    }

    /// <summary>
    /// Applies a new production building. The whole map is replaced, along with food, stone, gold
    /// and troop limits.
    /// </summary>
    private void RcvMsg_005_007(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            RDBMap map = new RDBMap();
            map.Deserialize(msg);

            int food = msg.ReadInt();
            int stone = msg.ReadInt();
            int gold = msg.ReadInt();


            RNet_Troop_Atk_Camp Net_Troop_Atk_Camp = new RNet_Troop_Atk_Camp();
            Net_Troop_Atk_Camp.Deserialize(msg);

            RDBFlagTmpType flagT = new RDBFlagTmpType();
            flagT.EvntID = msg.ReadUShort();
            flagT.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(flagT);

            Main.SaveData.TroopS.IS_TroopOverMax = msg.ReadBool();
            byte temp_TroopCount = msg.ReadByte();
            for (int i = 0; i < temp_TroopCount; i++) {
                Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = msg.ReadDateTime();
            }


            Main.SaveData.Map = map;
            Main.SaveData.Food = food;
            Main.SaveData.Stone = stone;
            Main.SaveData.Gold = gold;
            Main.SaveData.TroopS.Max_TroopAttack = Net_Troop_Atk_Camp.Max_TroopAttack;
            Main.SaveData.TroopS.Max_TroopCamp = Net_Troop_Atk_Camp.Max_TroopCamp;

            // GetSaveResource runs only after Map and the resource totals are replaced, and
            // building mode is closed after it.
            Main.BuildingManager.GetSaveResource();

            Main.BuildingManager.CloseBuildingMode();

            // The diamond byte and the analytics int are read after the saved data is updated, but
            // they still follow the troop times in stream order.
            byte diamond = msg.ReadByte();
            if (diamond == 1) {
                AddDiamondCostTimes();
            }

            int index = msg.ReadInt();
            if (index > 0) {
                GoogleAnalytics.instance.LogEvent("Build", "消耗礦物", "生產建築", "生產建築消耗礦物", index );
            }

            // SendMsg_005_013 is sent after every other step on success.
            Main.NetManage.SendMsg_005_013();
        }
        else {
            NetFailResult(5, 7, ret, msg);
        }
    }

    /// <summary>
    /// Replaces one building entry and then food, stone and gold with the server's totals. It plays
    /// sound 5 and counts a diamond spend when the diamond byte is 1.
    /// </summary>
    private void RcvMsg_005_008(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            RNet_BuildChange build = new RNet_BuildChange();
            build.Deserialize(msg);

            Main.SaveData.Map.BuildS[build.Index] = build.Build;

            int food = msg.ReadInt();
            int stone = msg.ReadInt();
            int gold = msg.ReadInt();
            byte diamond = msg.ReadByte();

            Main.SaveData.Food = food;
            Main.SaveData.Stone = stone;
            Main.SaveData.Gold = gold;

            GlobalFunction.ReFreshMainUI(false);
            GlobalFunction.RefreshMenulistNewMail();
            GlobalFunction.RefreshHint();
            Main.SoundManager.PlaySound(5);
            if (diamond == 1) {
                AddDiamondCostTimes();
            }
        }
        else {
            NetFailResult(5, 8, ret, msg);
        }
    }

    /// <summary>
    /// Applies a purchased building buff. The full buff set replaces Build_BuffS and gold takes the
    /// returned total.
    /// </summary>
    private void RcvMsg_005_009(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            RDBBuild_BuffS build_Buff = new RDBBuild_BuffS();
            build_Buff.Deserialize(msg);

            int gold = msg.ReadInt();
            int buildingGold = Main.SaveData.Gold - gold;

            Main.SaveData.Gold = gold;
            Main.SaveData.Build_BuffS = build_Buff;

            GlobalFunction.ReFreshMainUI(false);
            Main.SoundManager.PlaySound(5);

            // The strengthen UI is refreshed only when it exists.
            if (Main.UIManager.UIStrengthen != null) {
                Main.UIManager.UIStrengthen.RefreshUI();
            }

            // The analytics event uses the label and cost held in GA_Buff_Label and GA_Buff_Cost,
            // not values from this message. Every success also counts as a diamond spend.
            GoogleAnalytics.instance.LogEvent("Main", "消耗鑽石", "介面消費", GA_Buff_Label, GA_Buff_Cost);
            AddDiamondCostTimes();
        }
        else {
            NetFailResult(5, 9, ret, msg);
        }
    }

    /// <summary>
    /// Applies a building buff that returns food and stone totals. The buff set and both totals are
    /// replaced, and then ShowBuffBuildLight updates the scene.
    /// </summary>
    private void RcvMsg_005_010(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();
        if (ret == 0) {
            RDBBuild_BuffS build_Buff = new RDBBuild_BuffS();
            build_Buff.Deserialize(msg);
            int food = msg.ReadInt();
            int stone = msg.ReadInt();

            Main.SaveData.Build_BuffS = build_Buff;
            Main.SaveData.Food = food;
            Main.SaveData.Stone = stone;
            Main.SceneManager.ShowBuffBuildLight();

            GlobalFunction.ReFreshMainUI_Resource(false);
            //Refresh UI 更新
            GlobalFunction.RefreshHint();
        }
        else {
            NetFailResult(5, 10, ret, msg);
        }
    }

    /// <summary>
    /// Mirrors the read order of RcvMsg_005_004 up to the troop times, without the upgrade queue.
    /// One more byte then gives item 1's new count. Gold takes buildSpeed.Gold, and each success
    /// counts as a diamond spend.
    /// </summary>
    private void RcvMsg_005_011(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            RNet_BuildChange build = new RNet_BuildChange();
            build.Deserialize(msg);

            RNet_BuildSpeed buildSpeed = new RNet_BuildSpeed();
            buildSpeed.Deserialize(msg);

            RNet_Troop_Atk_Camp Net_Troop_Atk_Camp = new RNet_Troop_Atk_Camp();
            Net_Troop_Atk_Camp.Deserialize(msg);

            RDBFlagTmpType flagT = new RDBFlagTmpType();
            flagT.EvntID = msg.ReadUShort();
            flagT.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(flagT);

            Main.SaveData.TroopS.IS_TroopOverMax = msg.ReadBool();
            byte temp_TroopCount = msg.ReadByte();
            for (int i = 0; i < temp_TroopCount; i++) {
                Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = msg.ReadDateTime();
            }

            byte itemQuant = msg.ReadByte();

            Main.SaveData.ItemS.Quant[1] = itemQuant;
            Main.SaveData.Gold = buildSpeed.Gold;
            Main.SaveData.TroopS.Max_TroopAttack = Net_Troop_Atk_Camp.Max_TroopAttack;
            Main.SaveData.TroopS.Max_TroopCamp = Net_Troop_Atk_Camp.Max_TroopCamp;

            Main.MainSceneManager.UpGradeBuildSuccess(build.Build.Serial, build.Index, false);

            GlobalFunction.ReFreshMainUI_Resource(false);
            GlobalFunction.RefreshMenulistNewMail();
            GlobalFunction.RefreshHint();

            AddDiamondCostTimes();

            SceneManage.Instance.UpdatableBuildCheck();
        }
        else {
            NetFailResult(5, 11, ret, msg);
        }
    }

    /// <summary>
    /// Updates one upgrade's end time. The double is an OLE Automation date: days since 1899-12-30,
    /// with the fraction as the time of day, so 2.5 is 1900-01-01 12:00. A nonzero result changes
    /// nothing and is not passed to NetFailResult.
    /// </summary>
    private void RcvMsg_005_012(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();
        if (ret == 0) {
            int index = msg.ReadInt();
            double time = msg.ReadDouble();
            Main.SaveData.Build_LvUpS[index].EndTime = DateTime.FromOADate(time);
        }

    }

    /// <summary>
    /// Stores the single temporary flag record the reply carries, read as a ushort ID and then an
    /// int status.
    /// </summary>
    private void RcvMsg_005_013(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            RDBFlagTmpType flagT = new RDBFlagTmpType();
            flagT.EvntID = msg.ReadUShort();
            flagT.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(flagT);
        }
        else {
            NetFailResult(5, 13, ret, msg);
        }

    }

    /// <summary>
    /// Reads a byte, a ushort and a length-prefixed byte array in that order. The array takes len
    /// bytes, so the buffer ends just past it.
    /// </summary>
    private void RcvMsg_006_001(ByteArrayBuffer msg) {
        byte ret = msg.ReadByte();

        if (ret == 0) {
            //海盜占領，從左至右 0～3
            byte ResPit = msg.ReadByte();
            //海盜守衛，從上至下取3個 0～24
            ushort PirateG = msg.ReadUShort();
            //海盜能量，兩位小數
            byte len = msg.ReadByte();
            byte[] temp_Total = msg.ReadByteS(len);
        }
        else {
            NetFailResult(6, 1, ret, msg);
        }
    }
}
