/*
 * Handles server replies for several message groups, with each handler named by group and message
 * number and given a ByteArrayBuffer positioned at the reply body. Each handler that parses
 * anything first reads one result-kind byte, where 0 means success. The remaining fields are then
 * read in the fixed order the reply lays them out, so reordering any read would shift every later
 * field. Successful replies are written into Main.SaveData and pushed to UIManager screens, and
 * most non-zero kinds go to NetFailResult with the group and message number. The 255 group
 * overwrites single save fields directly from the reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LanmeLor.Memory;

public partial class NetManage : MobileNetBase,IGameReStart
{
    /// <summary>
    /// Result kind 0 carries challenger data, treasure data and a free time. Kind 254 carries only
    /// a new free time, so the menu is refreshed with just that value.
    /// </summary>
    private void RcvMsg_030_005(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();
        if (currentResultKind == 0)
        {
            RNet_GloryBattleS _ChallengerID = new RNet_GloryBattleS();
            RNet_GloryTreasureS _GTreasureS = new RNet_GloryTreasureS();
            // The two structures and the DateTime must be read in this order, because each
            // Deserialize consumes its own bytes from the shared buffer.
            _ChallengerID.Deserialize(msg);
            _GTreasureS.Deserialize(msg);
            System.DateTime freeTime = msg.ReadDateTime();

            Main.SaveData.FlagS.SetFlag_Infinity(540, true);
            // The save keeps the value returned by CloneTo, while the UI call below receives the
            // deserialized instance itself.
            Main.SaveData.GloryBattleID = _ChallengerID.CloneTo();
            Main.UIManager.UIEventMenu.GetChallengerInfoFromServer(_ChallengerID, _GTreasureS);
            Main.SaveData.GloriousFreeTime = freeTime;
            // Refresh runs after the free time is stored, so the menu shows the new value.
            Main.UIManager.UIEventMenu.Refresh();
        }
        else if (currentResultKind == 254)
        {
            Main.SaveData.GloriousFreeTime = msg.ReadDateTime();
            Main.UIManager.UIEventMenu.Refresh();
        }
        else
            NetFailResult(30, 5, currentResultKind, msg);
    }

    /// <summary>
    /// The Conditional attribute makes the compiler drop every call to this method unless
    /// DEVELOPMENT is defined where the call is compiled, so other builds never send this request.
    /// </summary>
    [System.Diagnostics.Conditional("DEVELOPMENT")]
    public void AddDiamondCostTimes()
    {
        Main.NetManage.SendMsg_013_005();
    }




    private void RcvMsg_035_001(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();

        if (currentResultKind == 0)
        {
            try
            {
                ushort tmpAchievementID = msg.ReadUShort();
                // Any non-zero byte counts as true, so 1 and 2 both set the flag on.
                bool tmpByteValue = (msg.ReadByte() >= 1);
                RNet_SimpleReward tmpRNet_SimpleReward = new RNet_SimpleReward();
                tmpRNet_SimpleReward.Deserialize(msg);

                Main.SaveData.FlagS.SetFlag_Infinity(tmpAchievementID, tmpByteValue);
                Main.SaveData.GetSimpleReward(tmpRNet_SimpleReward);
                GlobalFunction.ReFreshMainUI();
                GlobalFunction.RefreshMenulistNewMail();

                // Only rewards with Gold above zero are reported to analytics, with the
                // achievement number in the label and the gold amount as the value.
                if (tmpRNet_SimpleReward.Gold > 0)
                {
                    var tmpName = string.Format("成就編號({0})", tmpAchievementID);
                    GoogleAnalytics.instance.LogEvent("Achieve", "取得鑽石", "成就取得", tmpName, tmpRNet_SimpleReward.Gold);
                }

                if (Main.UIManager.UIMailShop != null)
                    Main.UIManager.UIMailShop.UpdateShopRedMark();
            }
            catch (Exception e)
            {
                // Parse or UI errors are only logged and not rethrown.
                AddDebugLog(string.Format("[Error][Debug 035-001]{0}", e));
            }
            // This call sits outside the try block, so the achievement list reloads after a
            // successful reply even when the steps above threw.
            Main.UIManager.UIAchievement.LoadAchieveData();
        }
        else
            NetFailResult(35, 1, currentResultKind, msg); //檢查此訊息
    }

    private void RcvMsg_035_002(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();
        // This byte is read before the result check, so on failure NetFailResult receives the
        // buffer already past both bytes.
        byte kind = msg.ReadByte();//0.城堡時 1.農場時 2.礦場時

        if (currentResultKind == 0)
        {
            try
            {
                switch (kind)
                {
                    case 0:
                        break;
                    case 1:
                        break;
                    case 2:
                        break;
                }
                // Whatever the kind, a successful reply ends with a refresh of the main UI.
                Main.UIManager.UIMain.Refresh();
            }
            catch (Exception e)
            {
                AddDebugLog(string.Format("[Error][Debug 035-002]{0}", e));
            }
        }
        else
            NetFailResult(35, 2, currentResultKind, msg); //檢查此訊息
    }

    #region 唔知做咩

    private void RcvMsg_045_001(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();
        // Only result kind 0 is handled; any other kind returns without reading further or
        // reporting.
        if (currentResultKind == 0)
        {
            int nextSerialID = msg.ReadInt();
            int totalKill = msg.ReadInt();
            byte currentDay = msg.ReadByte();
            RNet_GMKillerInfo rNetGMKillerInfo = new RNet_GMKillerInfo();
            rNetGMKillerInfo.Deserialize(msg);
            Main.UIManager.UIEventMenu.SetFightData(rNetGMKillerInfo, nextSerialID, totalKill, currentDay);
        }
    }

    private void RcvMsg_045_002(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();
        if (currentResultKind == 0)
        {
            int item_indexData = msg.ReadInt();
            int fight_Cost = msg.ReadInt();
            // Item index and cost go to the menu before the serial, badge and reward fields are
            // read; the reads still follow the reply layout.
            Main.UIManager.UIEventMenu.SetItemData(item_indexData, fight_Cost);
            int fight_SerialID = msg.ReadInt();
            int fight_Badge = msg.ReadInt();
            byte is_reward = msg.ReadByte();
            Main.UIManager.UIEventMenu.Fight_SerialID = fight_SerialID;
            // The badge count is stored in the save before SetFightBadge is called.
            Main.SaveData.FightBadge = fight_Badge;
            Main.UIManager.UIEventMenu.SetFightBadge();
            Main.UIManager.UIEventMenu.SetFightRewardStatus(is_reward);
        }
        else
            Debug.LogWarning("徽章買不到東西了!!");
    }

    #endregion 唔知做咩

    #region 255........

    private void RcvMsg_255_001(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();

        if (currentResultKind == 0)
        {
            try
            {
                RDBRoleSave _temp_SaveData = new RDBRoleSave();
                // The whole role save is parsed into a temporary object and then handed to
                // WriteSaveData; if parsing throws, WriteSaveData is never called and the error is
                // only logged.
                _temp_SaveData.Deserialize(msg);
                Main.SaveData.WriteSaveData(_temp_SaveData);
            }
            catch (Exception e)
            {
                AddDebugLog(string.Format("[Error][Debug 255-1]{0}", e));
            }
        }
        else
            NetFailResult(255, 1, currentResultKind, msg);
    }

    private void RcvMsg_255_002(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();

        if (currentResultKind == 0)
        {
            byte functionKind = msg.ReadByte();//0.寫入level值 1.寫入糧食 2.寫入鋼鐵
            int tmpValue = msg.ReadInt();

            // Besides the kinds listed above, 3 sets Gold, 4 sets DrogenLv and 5 sets CastleLv.
            switch (functionKind)
            {
                case 0:
                    // Int_To_Ushort converts the int for the ushort level field, and the new level
                    // is then reported to Facebook app events only when the SDK is initialized.
                    Main.SaveData.Lv = GlobalFunction.Int_To_Ushort(tmpValue);

                    Dictionary<string, object> eventValues = new Dictionary<string, object>();
                    eventValues.Add("fb_description", "Debug set resources cause player lv changed");

                    if (FB.IsInitialized)
                    {
                        FB.AppEvents.LogEvent(
                            "Player Levels Achieved",
                            Main.SaveData.Lv,
                            eventValues
                        );
                    }
                    break;

                case 1:
                    Main.SaveData.Food = tmpValue;
                    break;

                case 2:
                    Main.SaveData.Stone = tmpValue;
                    break;

                case 3:
                    Main.SaveData.Gold = tmpValue;
                    break;

                case 4:
                    // These casts keep only the low byte in an unchecked context, so 300 becomes
                    // 44.
                    Main.SaveData.DrogenLv = (byte)tmpValue;
                    break;

                case 5:
                    Main.SaveData.CastleLv = (byte)tmpValue;
                    break;
            }

            // Runs for every function kind, including unknown ones that changed nothing.
            Main.UIManager.UIMain.Refresh();
        }
        else
            NetFailResult(255, 2, currentResultKind, msg);
    }

    private void RcvMsg_255_003(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();

        if (currentResultKind == 0)
        {
            byte tKind = msg.ReadByte();
            byte tTotal = msg.ReadByte();

            // tKind must be a valid index into Quant, and the count replaces the previous value
            // rather than adding to it.
            Main.SaveData.TroopS.Quant[tKind] = tTotal;
        }
        else
            NetFailResult(255, 3, currentResultKind, msg);
    }

    private void RcvMsg_255_004(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();
        if (currentResultKind == 0)
        {
            byte tKind = msg.ReadByte();
            bool tState = msg.ReadBool();

            Main.SaveData.Mission.SetPass(tKind, tState);
        }
        else
            NetFailResult(255, 4, currentResultKind, msg);
    }

    private void RcvMsg_255_005(ByteArrayBuffer msg)
    {
        //setallpass

        byte currentResultKind = msg.ReadByte();
        if (currentResultKind == 0)
        {
            bool tState = msg.ReadBool();

            // Covers mission numbers 0 through 200 inclusive, which is 201 calls, all with the
            // same state.
            for (int i = 0; i <= 200; i++)
            {
                Main.SaveData.Mission.SetPass(i, tState);
            }
            System.Threading.Thread.Sleep(0);
        }
        else
            NetFailResult(255, 5, currentResultKind, msg);
    }

    private void RcvMsg_255_006(ByteArrayBuffer msg)
    {
        //進入PVP畫面

        byte currentResultKind = msg.ReadByte();
        if (currentResultKind == 0)
        {
            RNet_Pvpinfo rNetPvpinfo = new RNet_Pvpinfo();
            rNetPvpinfo.clear();
            rNetPvpinfo.Deserialize(msg);
            // UI 11 is closed before the view switches to the PVP city built from the parsed info.
            Main.UIManager.CloseGameUI(11);
            Main.FightDataManager.ViewCity(FightDataManage.Kind.PVP, rNetPvpinfo);
        }
        else
            NetFailResult(255, 6, currentResultKind, msg);
    }

    //for Debug 用的
    private void RcvMsg_255_007(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();
        if (currentResultKind == 0)
        {
            byte tableKind = msg.ReadByte();
            byte tableLv = msg.ReadByte();
            // Kinds below 101 index the tech tree's troop levels, while 101 and above are matched
            // against building IDs.
            if (tableKind < 101)
            {
                Main.SaveData.Tech_Tree.TroopSLv[tableKind] = tableLv;
            }
            else
            {
                for (int i = 0; i < Main.SaveData.Map.BuildS.Length; i++)
                {
                    // Every building with a matching ID gets the level, not only the first one;
                    // with no match the map is left unchanged.
                    if (Main.SaveData.Map.BuildS[i].ID != 0 && Main.SaveData.Map.BuildS[i].ID == tableKind)
                    {
                        Main.SaveData.Map.BuildS[i].LV = tableLv;
                    }
                }
            }
        }
        else
            NetFailResult(255, 7, currentResultKind, msg);
    }

    private void RcvMsg_255_008(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();

        if (currentResultKind == 0)
        {
            ushort tmpFlagID = msg.ReadUShort();

            // The flag is toggled: its current value is read and the opposite is written back.
            bool value = !Main.SaveData.FlagS.GetFlag_Infinity(tmpFlagID);
            Main.SaveData.FlagS.SetFlag_Infinity(tmpFlagID, value);
        }
        else
            NetFailResult(255, 8, currentResultKind, msg);
    }

    private void RcvMsg_255_009(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();
        if (currentResultKind == 0)
        {
            RDBFlagTmpType _Flag = new RDBFlagTmpType();
            _Flag.EvntID = msg.ReadUShort();
            _Flag.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(_Flag);
        }
        else
            NetFailResult(255, 9, currentResultKind, msg);
    }

    private void RcvMsg_255_010(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();
        if (currentResultKind == 0)
        {
            Main.SaveData.Beginer.Clear();
        }
        else
            NetFailResult(255, 10, currentResultKind, msg);
    }

    private void RcvMsg_255_011(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();
        if (currentResultKind == 0)
        {
            byte tmpByte = msg.ReadByte();
            int tmpInt = msg.ReadInt();

            switch (tmpByte)
            {
                case 0:
                    Main.SaveData.Struggle.ID = GlobalFunction.Int_To_Byte(tmpInt);
                    break;

                case 1:
                    Main.SaveData.Struggle.MapLevel = GlobalFunction.Int_To_Ushort(tmpInt);
                    break;

                case 2:
                    Main.SaveData.Struggle.NowMapStage = GlobalFunction.Int_To_Byte(tmpInt);
                    break;

                case 3:
                    Main.SaveData.Struggle.OldMapStage = GlobalFunction.Int_To_Byte(tmpInt);
                    break;

                case 4:
                    Main.SaveData.Struggle.CanGetTreasureNumber = GlobalFunction.Int_To_Byte(tmpInt);
                    break;
            }
        }
        else
            NetFailResult(255, 11, currentResultKind, msg);
    }

    private void RcvMsg_255_012(ByteArrayBuffer msg)
    {
        //進入戰報畫面

        //收回應封包
        byte currentResultKind = msg.ReadByte();

        if (currentResultKind == 0)
        {
            RDBReplay _RDBReplay = new RDBReplay();
            _RDBReplay.Deserialize(msg);

            // A version of zero or below is replaced with 100 before the replay is viewed.
            if (_RDBReplay.ReplayVersion <= 0)
                _RDBReplay.ReplayVersion = 100;

            // Two screens are closed and the main mode is cleared before ViewCity starts the
            // replay.
            Main.UIManager.CloseGameUI(34);
            Main.UIManager.CloseGameUI(35);
            Main.MainSceneManager.ClearMainMode();
            Main.FightDataManager.ViewCity(FightDataManage.Kind.Replay, _RDBReplay);
        }
        else if (currentResultKind == 101)
        {
            // Kind 101 shows the no-replay-data message and any other failure shows a generic one;
            // neither path calls NetFailResult.
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_REPLAY, CONSTSTRING.UI_MAILBOX_BATTLERECORD_NO_REPLAY_DATA, ActionOK_ForNetFailResult);
        }
        else
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_REPLAY, "Error No Data", ActionOK_ForNetFailResult);
    }

    private void RcvMsg_255_013(ByteArrayBuffer msg)
    {
        byte currentResultKind = msg.ReadByte();
        if (currentResultKind == 0)
        {
            // Every entry of MarkS is set to 255, whereas 255_010 calls Clear instead.
            for (int i = 0; i < Main.SaveData.Beginer.MarkS.Length; i++)
            {
                Main.SaveData.Beginer.MarkS[i] = 255;
            }
        }
        else
            NetFailResult(255, 13, currentResultKind, msg);
    }

    /// <summary>
    /// This handler and the ones below accept their message without reading the buffer or changing
    /// anything.
    /// </summary>
    private void RcvMsg_255_014(ByteArrayBuffer msg)
    { }

    private void RcvMsg_255_015(ByteArrayBuffer msg)
    { }

    private void RcvMsg_255_016(ByteArrayBuffer msg)
    { }

    private void RcvMsg_255_017(ByteArrayBuffer msg)
    { }

    private void RcvMsg_255_101(ByteArrayBuffer msg)
    { }

    #endregion 255........
}
