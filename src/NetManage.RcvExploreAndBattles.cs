/*
 * Handles server replies for message groups 3 and 4: exploration, mission and guild-stage battles,
 * replays, temple recovery and the Trojan war battle flow. Each handler reads a leading status
 * byte; zero takes the success path, which reads the rest of the buffer in a fixed order and
 * writes it into Main.SaveData, Main.FightDataManager and the open UI, while most other values go
 * to NetFailResult with the group and index. The reward handlers share one sequence: deserialize
 * the reward, apply temporary flags and troop data, build an RClinet_Reward of gains against the
 * saved values, then apply the reward to the save and show the battle count. Every read consumes
 * the buffer in order, so adding, removing or reordering a read changes what all later reads see.
 * The TempMagicBottomNum field is shared with the rest of the class.
 */
using System.Collections;
using System.Collections.Generic;
using LanmeLor.Memory;
using System;
using UnityEngine;

/// <summary>
/// 消息接收
/// </summary>
public partial class NetManage : MobileNetBase, IGameReStart {
    /// <summary>
    /// Applies the result of an exploration event. Save data, flags and troops are updated even
    /// when no explore UI is open; only the UI refresh depends on it.
    /// </summary>
    private void RcvMsg_003_015(ByteArrayBuffer msg) //探索事件
    {
        // The status byte is always the first field; any non-zero value sends the rest of the
        // buffer unread to NetFailResult.
        byte Result = msg.ReadByte();

        if (Result == 0)
        {
            // PvpStatus is reset to None before any payload is read, so a later read failure still
            // leaves the status cleared.
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.None;
            RDBTroopS_Quant NowQuant = new RDBTroopS_Quant();
            NowQuant.Deserialize(msg);

            RNet_Reward BattleReward = new RNet_Reward();
            
            BattleReward.Deserialize(msg);

            bool isOverMax = msg.ReadBool();
            Main.SaveData.TroopS.IS_TroopOverMax = isOverMax;
            // TroopLen comes from the packet and indexes CreateRowInfo directly, so CreateRowInfo
            // must already hold at least TroopLen rows; a zero length skips the loop.
            byte TroopLen = msg.ReadByte();
            for (int i = 0; i < TroopLen; i++)
                Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = msg.ReadDateTime();            
            // The now-troop block follows the create times in the packet, so it has to be read
            // after the TroopLen loop has consumed them.
            Main.SaveData.TroopS.DeserializeNowTroop(msg);

            RDBFlagTmpType EventFlag = new RDBFlagTmpType();
            EventFlag.EvntID = msg.ReadUShort();
            EventFlag.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(EventFlag);

            // The count is a byte, so the list holds 0 to 255 flags, each stored as soon as it is
            // read; zero means no loop runs.
            byte ListCount = msg.ReadByte();
            RDBFlagTmpType[] EventFlagList = new RDBFlagTmpType[ListCount];
            for (int i = 0; i < EventFlagList.Length; i++)
            {
                EventFlagList[i] = new RDBFlagTmpType();
                EventFlagList[i].EvntID = msg.ReadUShort();
                EventFlagList[i].EvntStatus = msg.ReadInt();
                Main.SaveData.FlagS.SetFlag_Temporary(EventFlagList[i]);
            }

            // The byte goes both into the shared TempMagicBottomNum field and straight into the
            // save.
            TempMagicBottomNum = msg.ReadByte();
            Main.SaveData.MagicBottleNum = TempMagicBottomNum;

            // The level check runs before any save update, so SaveData.Lv still holds the old
            // level here; the event is logged with the new level and only when FB is initialized.
            if (BattleReward.LV != Main.SaveData.Lv)
            {
                Dictionary<string, object> parameters2 = new Dictionary<string, object>();
                parameters2.Add(AppEventParameterName.Description, "Explore Mission cause player lv changed");

                if (FB.IsInitialized)
                    FB.AppEvents.LogEvent("Player Levels Achieved", BattleReward.LV, parameters2);
            }

            RNet_GeneralReward GRewrd = new RNet_GeneralReward();
            GRewrd.Deserialize(msg);

            RClinet_Reward TmpReward = new RClinet_Reward();
            // BattleReward carries totals, so each gain is the total minus the saved value read
            // before the save calls below, e.g. saved Food 500 and reward Food 650 give
            // TmpReward.Food 150.
            TmpReward.AddPoint    = BattleReward.AddPoint - Main.SaveData.Points;
            TmpReward.Food        = BattleReward.Food     - Main.SaveData.Food;
            TmpReward.Stone       = BattleReward.Stone    - Main.SaveData.Stone;
            // Money is kept as an old and new pair rather than a difference, so the count screen
            // gets both values.
            TmpReward.NewMoney    = BattleReward.Money;
            TmpReward.OldMoney    = Main.SaveData.Gold;
            TmpReward.ItemID      = BattleReward.ItemID;
            // The item gain is the packet count minus the count the player holds now, passed
            // through Int_To_Byte to fit the byte field.
            TmpReward.ItemNum     = GlobalFunction.Int_To_Byte(BattleReward.ItemNum - GlobalFunction.GetItemNums(BattleReward.ItemID));
            TmpReward.OldLV       = Main.SaveData.Lv;
            TmpReward.NewLV       = BattleReward.LV;
            TmpReward.OldExp      = Main.SaveData.Exp;
            TmpReward.NewExp      = BattleReward.Exp;
            TmpReward.CopyTreasure(BattleReward.TreasureS);
            TmpReward.res         = Main.FightDataManager.CanGetResData;
            TmpReward.general     = GRewrd.CalGetExp();
            //writh to save
            Main.SaveData.TroopS.Quant = NowQuant;
            // The save is written only after TmpReward has captured the pre-reward values it
            // needs.
            Main.SaveData.GetBattleRewardByTreasure(BattleReward, false);

            // After this block TempMagicBottomNum is always 0xFF: a received 0xFF is left in place
            // and skips the copy, any other value is copied to the save and then reset.
            if (TempMagicBottomNum != 0xFF)
            {
                Main.SaveData.MagicBottleNum = TempMagicBottomNum;
                TempMagicBottomNum = 0xFF;
            }

            Main.SaveData.GetGeneralReward(GRewrd);
            
            // Morale and its timestamp sit after the general reward in the packet, so they are
            // read only after GRewrd.Deserialize.
            byte _Morale = msg.ReadByte();
            DateTime _AddMoraleTime = msg.ReadDateTime();

            Main.SaveData.GeneralBag.Morale = _Morale;//士氣
            Main.SaveData.GeneralBag.AddMoraleTime = _AddMoraleTime;
            //計數
            Main.FightDataManager.ShowBattleCount(TmpReward);
            // Without an explore UI the handler logs and returns; by this point every save update
            // and ShowBattleCount have already run.
            if (Main.UIManager.UIExplore == null)
            {
                Debug.Log("No Explore UI, Why Rcv 003_015?");
                return;
            }
            Main.UIManager.UIExplore.RefreshReward();
        }
        else NetFailResult(3, 15, Result, msg);
    }

    /// <summary>
    /// Starts a PvP battle inside exploration: it reads the food amount, a temporary flag and the
    /// battle parameters, then hands them to the mission detail UI.
    /// </summary>
    public void RcvMsg_003_016(ByteArrayBuffer msg)  //探索PVP
    {
        byte Result = msg.ReadByte();

        if (Result == 0)
        {
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.Mission;
            // Food is read first in the packet but written to the save only just before the battle
            // starts.
            Int32 _FoodQuant = msg.ReadInt();
            //寫入臨時事件Flag
            RDBFlagTmpType EventFlag = new RDBFlagTmpType();
            EventFlag.EvntID = msg.ReadUShort();
            EventFlag.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(EventFlag);

            Int32 _citySt = msg.ReadInt();
            Int32 _sameCity = msg.ReadInt();
            Int32 _HPRate = msg.ReadInt();
            byte pic1 = msg.ReadByte();
            byte pic2 = msg.ReadByte();

            // When UIMissionDetail is null, UI 11 is shown and closed so UIMissionDetail is set
            // before StartPVP_EVENT_BATTLE is called on it.
            if (Main.UIManager.UIMissionDetail == null)
            {
                Main.UIManager.ShowGameUI(11);
                Main.UIManager.CloseGameUI(11);
            }

            Main.SaveData.Food = _FoodQuant;
            Main.UIManager.UIMissionDetail.StartPVP_EVENT_BATTLE(_citySt, _sameCity, _HPRate, pic1, pic2);//開始戰鬥
            // HasLoserSavior is the last field and is read after the battle has been started.
            Main.FightDataManager.HasLoserSavior = msg.ReadBool();
        }
        else NetFailResult(3, 16, Result, msg);
    }

    /// <summary>
    /// Applies a mission battle result: rewards, troops, several flags, struggle data and the
    /// limited chest. It can mark the mission passed and ranked, logs analytics and checks level
    /// achievements.
    /// </summary>
    private void RcvMsg_003_017(ByteArrayBuffer msg) //gift event  //取得獎勵
    {
        byte Result = msg.ReadByte();

        if (Result == 0)
        {
            // The chest type is captured before LimitChest.Deserialize overwrites it further down,
            // so the treasure stamping below uses the value held before this message.
            byte kind = Main.SaveData.LimitChest.ChestType;
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.None;
            byte _sidx = msg.ReadByte();
            byte _chidx = msg.ReadByte();
            // This flag decides both whether the mission is marked passed and ranked and whether
            // the battle-count analytics event is labelled a success or a failure.
            bool _isChapterEnd = msg.ReadBool();            //尋找否為章節末關
            RDBTroopS_Quant NowQuant = new RDBTroopS_Quant();
            NowQuant.Deserialize(msg);

            RNet_Reward BattleReward = new RNet_Reward();
            BattleReward.Deserialize(msg);
            //寫入臨時事件Flag
            RDBFlagTmpType EventFlag = new RDBFlagTmpType();
            EventFlag.EvntID = msg.ReadUShort();
            EventFlag.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(EventFlag);


            // The troop over-max flag, create times and now-troop block follow the first temporary
            // flag, in the same layout as the exploration result.
            bool isOverMax = msg.ReadBool();
            Main.SaveData.TroopS.IS_TroopOverMax = isOverMax;
            byte TroopLen = msg.ReadByte();
            for (int i = 0; i < TroopLen; i++)
                Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = msg.ReadDateTime();
            Main.SaveData.TroopS.DeserializeNowTroop(msg);

            //寫入臨時事件Flag
            RDBFlagTmpType EventFlag1 = new RDBFlagTmpType();
            EventFlag1.EvntID = msg.ReadUShort();
            EventFlag1.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(EventFlag1);
            //寫入Flag
            RDBFlagTmpType FlagTmp = new RDBFlagTmpType();
            FlagTmp.EvntID = msg.ReadUShort();
            FlagTmp.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(FlagTmp);

            // Struggle state, the struggle reward and the limited chest come in this order and
            // must be read in it.
            Main.SaveData.Struggle.Deserialize(msg);
            RNet_StruggleReward StruggleReward = new RNet_StruggleReward();
            StruggleReward.Deserialize(msg);
            Main.SaveData.LimitChest.Deserialize(msg);

            byte ListCount = msg.ReadByte();
            RDBFlagTmpType[] EventFlagList = new RDBFlagTmpType[ListCount];
            for (int i = 0; i < EventFlagList.Length; i++)
            {
                EventFlagList[i] = new RDBFlagTmpType();
                EventFlagList[i].EvntID = msg.ReadUShort();
                EventFlagList[i].EvntStatus = msg.ReadInt();
                Main.SaveData.FlagS.SetFlag_Temporary(EventFlagList[i]);
            }

            TempMagicBottomNum = msg.ReadByte();
            Main.SaveData.MagicBottleNum = TempMagicBottomNum;

            if (BattleReward.LV != Main.SaveData.Lv)
            {
                Dictionary<string, object> parameters2 = new Dictionary<string, object>();
                parameters2.Add(AppEventParameterName.Description, "Set mission mark cause player lv changed");

                if (FB.IsInitialized)
                    FB.AppEvents.LogEvent("Player Levels Achieved", BattleReward.LV, parameters2);
            }

            // Runs after every flag in this message has been written through SetFlag_Temporary.
            GlobalFunction.HaveRankDragon_By_Flags();

            // StruggleLimitTreasureMap is called only when the mission detail UI had to be created
            // here; an existing UI skips it.
            if (Main.UIManager.UIMissionDetail == null)
            {
                Main.UIManager.ShowGameUI(11);
                Main.UIManager.CloseGameUI(11);
                Main.UIManager.UIMissionDetail.StruggleLimitTreasureMap();
            }

            // Only a struggle reward of Kind 1 has each treasure's ChestKind replaced with the
            // chest type captured at the start; a null or empty TreasureS array is skipped.
            if (StruggleReward.Kind == 1)
            {
                if (StruggleReward.TreasureS != null && StruggleReward.TreasureS.Length > 0)
                {
                    for (int i = 0; i < StruggleReward.TreasureS.Length; i++)
                    {
                        StruggleReward.TreasureS[i].ChestKind = kind;
                    }
                }
            }

            // The UI gets the struggle reward both through SetStruggleReward and as stored data,
            // with IsGetStruggleReward cleared.
            Main.UIManager.UIMissionDetail.SetStruggleReward(StruggleReward);
            Main.UIManager.UIMissionDetail.StruggleRewardData = StruggleReward;
            Main.UIManager.UIMissionDetail.IsGetStruggleReward = false;

            //戰功
            RNet_GeneralReward GRewrd = new RNet_GeneralReward();
            GRewrd.Deserialize(msg);

            // Same gain calculation as the exploration result, done before GetBattleReward and
            // GetGeneralReward run below.
            RClinet_Reward TmpReward = new RClinet_Reward();
            TmpReward.AddPoint = BattleReward.AddPoint - Main.SaveData.Points;
            TmpReward.Food = BattleReward.Food - Main.SaveData.Food;
            TmpReward.Stone = BattleReward.Stone - Main.SaveData.Stone;
            TmpReward.NewMoney = BattleReward.Money;
            TmpReward.OldMoney = Main.SaveData.Gold;
            TmpReward.ItemID = BattleReward.ItemID;
            TmpReward.ItemNum = GlobalFunction.Int_To_Byte(BattleReward.ItemNum - GlobalFunction.GetItemNums(BattleReward.ItemID));
            TmpReward.OldLV = Main.SaveData.Lv;
            TmpReward.NewLV = BattleReward.LV;
            TmpReward.OldExp = Main.SaveData.Exp;
            TmpReward.NewExp = BattleReward.Exp;
            TmpReward.CopyTreasure(BattleReward.TreasureS);
            TmpReward.res = Main.FightDataManager.CanGetResData;
            TmpReward.general = GRewrd.CalGetExp();
            //writh to save
            if (_isChapterEnd)
            {
                // Passed and rank are written only for a chapter-end stage, using the stage and
                // chapter indexes read at the start.
                Main.SaveData.SetMissionPassed(_sidx);
                Main.SaveData.SetMissionRank(_sidx, _chidx);
            }

            Main.SaveData.TroopS.Quant = NowQuant;
            Main.SaveData.GetBattleReward(BattleReward);
            Main.SaveData.GetGeneralReward(GRewrd);
            byte _Morale = msg.ReadByte();
            DateTime _AddMoraleTime = msg.ReadDateTime();

            Main.SaveData.GeneralBag.Morale = _Morale;//士氣
            Main.SaveData.GeneralBag.AddMoraleTime = _AddMoraleTime;
            //計數
            Main.FightDataManager.ShowBattleCount(TmpReward);

            // The analytics parameters are built after the reward calls, so DrogenLv and Lv are
            // read as they stand after them.
            Hashtable parameters = new Hashtable();
            parameters.Add("cd3*", string.Format("關卡ID({0})", Main.TableManager.GetMissionData(_sidx).MissionName));
            parameters.Add("cd4*", string.Format("龍等級({0})", Main.SaveData.DrogenLv));
            parameters.Add("cd6*", string.Format("玩家等級({0})", Main.SaveData.Lv));

            // Each resource event is sent only for a positive gain, e.g. a Food gain of 0 or less
            // logs nothing.
            if (TmpReward.Food > 0)
                GoogleAnalytics.instance.LogEvent("War", "取得糧食", "PVE取得", "關卡取得糧食", TmpReward.Food, parameters);


            if (TmpReward.Stone > 0)
                GoogleAnalytics.instance.LogEvent("War", "取得礦物", "PVE取得", "關卡取得礦物", TmpReward.Stone, parameters);

            if (TmpReward.NewMoney - TmpReward.OldMoney > 0)
                GoogleAnalytics.instance.LogEvent("War", "取得鑽石", "PVE取得", "關卡取得鑽石", TmpReward.NewMoney - TmpReward.OldMoney, parameters);

            if (_isChapterEnd)
                GoogleAnalytics.instance.LogEvent("War", "戰鬥次數", "進行主線", "關卡成功", UI_BattleCount.FightResult.Score_Time / 20 / 20, parameters);
            else
                GoogleAnalytics.instance.LogEvent("War", "戰鬥次數", "進行主線", "關卡失敗", UI_BattleCount.FightResult.Score_Time / 20 / 20, parameters);


            //檢查成就
            for (ushort i = (ushort)Main.TableManager.GetAchieveCount; i > 0; i--)
            {
                // The loop walks achievement indexes from GetAchieveCount down to 1, so index 0 is
                // never checked. It stops at the first Kind 12 entry whose AchievedValue equals
                // the current Lv.
                AchieveData _AchieveData = Main.TableManager.GetAchieveData(i);
                if (_AchieveData.Kind != 12)
                    continue;
                if (Main.SaveData.Lv == Main.TableManager.GetAchieveData(i).AchievedValue)
                {
                    MainSceneManager.SetNewAchieveOpen(true);
                    break;
                }
            }
        }
        else NetFailResult(3, 17, Result, msg);
    }

    /// <summary>
    /// Applies a single exploration reward and the new lucky count. The save is updated before the
    /// UI check, so a missing explore UI skips only the message box and the refreshes.
    /// </summary>
    private void RcvMsg_003_018(ByteArrayBuffer msg) //單體探索
    {
        byte Result = msg.ReadByte();

        if (Result == 0)
        {
            RNet_StruggleReward StruggleReward = new RNet_StruggleReward();
            StruggleReward.Deserialize(msg);

            byte NowHasLucky = msg.ReadByte();
            Main.SaveData.Explore_Lucky = NowHasLucky;

            Main.SaveData.GetStruggleReward(StruggleReward, false);
            if (Main.UIManager.UIExplore == null)
            {
                Debug.Log("No Explore UI, Why Rcv 003_018?");
                return;
            }
            // Shows the treasures from the struggle reward in an explore-type message box before
            // the resource and reward views refresh.
            GlobalFunction.MessageBox(StruggleReward.TreasureS, true, null, MsgBox_TreasureTypes.Explore);

            Main.UIManager.UIExplore.RefreshRes();
            Main.UIManager.UIExplore.RefreshReward();
        }
        else NetFailResult(3, 18, Result, msg);
    }

    /// <summary>
    /// Applies a full exploration result: the struggle reward, three temporary flags, the lucky
    /// count and the next free time.
    /// </summary>
    private void RcvMsg_003_019(ByteArrayBuffer msg)  //全體探索
    {
        byte Result = msg.ReadByte();
        if (Result == 0)
        {
            RNet_StruggleReward StruggleReward = new RNet_StruggleReward();
            StruggleReward.Deserialize(msg);

            RDBFlagTmpType Flag1 = new RDBFlagTmpType();
            RDBFlagTmpType Flag2 = new RDBFlagTmpType();
            RDBFlagTmpType FlagTmp = new RDBFlagTmpType();
            // In the packet the two flags come before the lucky count and free time, and the third
            // flag comes after them; all three are stored together only once reading is done.
            Flag1.EvntID = msg.ReadUShort();
            Flag1.EvntStatus = msg.ReadInt();
            Flag2.EvntID = msg.ReadUShort();
            Flag2.EvntStatus = msg.ReadInt();

            byte NowHasLucky = msg.ReadByte();
            double NextFreeTime = msg.ReadDouble();

            FlagTmp.EvntID = msg.ReadUShort();
            FlagTmp.EvntStatus = msg.ReadInt();
            //寫入值
            Main.SaveData.FlagS.SetFlag_Temporary(Flag1);
            Main.SaveData.FlagS.SetFlag_Temporary(Flag2);
            Main.SaveData.FlagS.SetFlag_Temporary(FlagTmp);
            //寫入探索下次免費時間
            Main.SaveData.Explore_Lucky = NowHasLucky;
            // The free time arrives as a double and is converted with DelphiToCSharpTime before it
            // is stored.
            Main.SaveData.Explore_Spec_FreeTime = EngineTools.DelphiToCSharpTime(NextFreeTime);

            Main.SaveData.GetStruggleReward(StruggleReward, false);
            // The early return also skips AddDiamondCostTimes, so that call runs only when the
            // explore UI exists.
            if (Main.UIManager.UIExplore == null)
            {
                Debug.Log("No Explore UI, Why Rcv 003_019?");
                return;
            }
            Main.UIManager.UIExplore.RefreshRes();
            Main.UIManager.UIExplore.SetReward(StruggleReward);
            UI_Explore.RcvData();

            AddDiamondCostTimes();
        }
        else
            NetFailResult(3, 19, Result, msg);
    }


    /// <summary>
    /// Replies to a repeated exploration by setting PvpStatus to Mission and overwriting Stone with
    /// the packet value.
    /// </summary>
    private void RcvMsg_003_020(ByteArrayBuffer msg) //探索重複
    {
        byte Result = msg.ReadByte();

        if (Result == 0)
        {
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.Mission;
            Main.SaveData.Stone = msg.ReadInt();

        }
        else NetFailResult(3, 20, Result, msg);
    }

    /// <summary>
    /// Ends the current battle after clearing PvpStatus.
    /// </summary>
    private void RcvMsg_003_021(ByteArrayBuffer msg)//退出戰鬥
    {
        byte Result = msg.ReadByte();

        if (Result == 0)
        {
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.None;
            Main.FightDataManager.EndBattle();
        }
        else NetFailResult(3, 21, Result, msg);
    }

    /// <summary>
    /// Replies to stage selection; one byte picks between entering war mode and continuing the
    /// mission detail click flow.
    /// </summary>
    private void RcvMsg_003_022(ByteArrayBuffer msg) //選關
    {
        byte Result = msg.ReadByte();

        if (Result == 0)
        {
            byte returnsIdx = msg.ReadByte();

            // Only the value 1 enters war mode; a pending merge mission ID is cleared only when
            // the merge UI exists and holds a non-zero ID.
            if (returnsIdx == 1)//enter data
            {
                Main.UIManager.UIMenuList.EnterWarMode();
                //清倉庫合成
                if (Main.UIManager.UIMerge != null && Main.UIManager.UIMerge.MergeItem_MissionID != 0)
                    Main.UIManager.UIMerge.MergeItem_MissionID = 0;
            }
            else
            {
                // Any value other than 1 takes this path.
                Main.UIManager.UIMissionDetail.ClickEventAfter(null, null);
            }
        }
        else
            NetFailResult(3, 22, Result, msg);
    }

    /// <summary>
    /// Replay reply. A nonzero Result is passed to the failure handler.
    /// </summary>
    private void RcvMsg_003_023(ByteArrayBuffer msg) //Replay
    {
        byte Result = msg.ReadByte();

        if (Result == 0)
        {
            RDBReplay TmpRep = new RDBReplay();
            TmpRep.Deserialize(msg);
            //是v1不會紀錄版本號,舊資料沒有ExVersion的沒有關係!
            if (TmpRep.ReplayVersion <= 0)
                TmpRep.ReplayVersion = 100;
            
            // Once here, ReplayVersion is at least 1: a deserialized 0 or negative value becomes
            // 100, e.g. -1 becomes 100, while 3 stays 3. UIs 8, 34 and 35 are closed and the main
            // mode cleared before ViewCity starts the replay.
            Main.UIManager.CloseGameUI(8);
            Main.UIManager.CloseGameUI(34);
            Main.UIManager.CloseGameUI(35);
            Main.MainSceneManager.ClearMainMode();
            Main.FightDataManager.ViewCity(FightDataManage.Kind.Replay, TmpRep);
        }
        else NetFailResult(3, 23, Result, msg);
    }

    /// <summary>
    /// Applies a battle result without a result UI: it reads the stage, a chapter-pass flag, the
    /// reward and a tech-tree open state, then marks the stage, assigns chest kinds and shows the
    /// count.
    /// </summary>
    private void RcvMsg_003_024(ByteArrayBuffer msg)//戰鬥免置UI
    {
        byte Result = msg.ReadByte();
        if (Result == 0)
        {
            byte _sidx = msg.ReadByte();
            bool _isChapterPass = msg.ReadBool();
            //戰鬥總獎勵
            RNet_Reward BattleReward = new RNet_Reward();
            BattleReward.Deserialize(msg);
            //技能開啟狀態
            ushort _techIdx = msg.ReadUShort();
            // The open state is read before SetOpen changes it, so the comparison at the end can
            // tell whether this message opened the tech.
            bool _isTechOpenBefore = Main.SaveData.IsTechTreeOpend(_techIdx);
            bool _isTechOpenAfter = msg.ReadBool();
            Main.SaveData.Tech_Tree.SetOpen(_techIdx, _isTechOpenAfter);
            //寫入臨時Flag
            RDBFlagTmpType EventFlag = new RDBFlagTmpType();
            EventFlag.EvntID = msg.ReadUShort();
            EventFlag.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(EventFlag);


            RClinet_Reward TmpReward = new RClinet_Reward();
            // Gains are computed against the save before GetBattleRewardByTreasure applies the
            // reward.
            TmpReward.AddPoint = BattleReward.AddPoint - Main.SaveData.Points;
            TmpReward.Food = BattleReward.Food - Main.SaveData.Food;
            TmpReward.Stone = BattleReward.Stone - Main.SaveData.Stone;
            TmpReward.NewMoney = BattleReward.Money;
            TmpReward.OldMoney = Main.SaveData.Gold;
            TmpReward.ItemID = BattleReward.ItemID;
            TmpReward.ItemNum = GlobalFunction.Int_To_Byte(BattleReward.ItemNum - GlobalFunction.GetItemNums(BattleReward.ItemID));
            TmpReward.OldLV = Main.SaveData.Lv;
            TmpReward.NewLV = BattleReward.LV;
            TmpReward.OldExp = Main.SaveData.Exp;
            TmpReward.NewExp = BattleReward.Exp;
            TmpReward.CopyTreasure(BattleReward.TreasureS);
            TmpReward.res = Main.FightDataManager.CanGetResData;

            // Sets each treasure's ChestKind from its item species: ID 0 gets 0, species 8 gets 3,
            // species 9, 12, 13, 14 and 17 get 1, and any other species gets 2.
            for (int i = 0; i < BattleReward.TreasureS.Length; i++)
            {
                if (BattleReward.TreasureS[i].ID == 0)
                {
                    BattleReward.TreasureS[i].ChestKind = 0;
                    continue;
                }
                if ((Main.TableManager.GetItemData(BattleReward.TreasureS[i].ID).Species == 8))
                {
                    BattleReward.TreasureS[i].ChestKind = 3;
                }
                else if ((Main.TableManager.GetItemData(BattleReward.TreasureS[i].ID).Species == 9))
                {
                    BattleReward.TreasureS[i].ChestKind = 1;
                }
                else if (Main.TableManager.GetItemData(BattleReward.TreasureS[i].ID).Species == 12)
                {
                    BattleReward.TreasureS[i].ChestKind = 1;
                }
                else if (Main.TableManager.GetItemData(BattleReward.TreasureS[i].ID).Species == 13)
                {
                    BattleReward.TreasureS[i].ChestKind = 1;
                }
                else if (Main.TableManager.GetItemData(BattleReward.TreasureS[i].ID).Species == 14)
                {
                    BattleReward.TreasureS[i].ChestKind = 1;
                }
                else if (Main.TableManager.GetItemData(BattleReward.TreasureS[i].ID).Species == 17)
                {
                    BattleReward.TreasureS[i].ChestKind = 1;
                }
                else
                    BattleReward.TreasureS[i].ChestKind = (byte)2;

            }

            //寫入Save
            if (_isChapterPass)
            {
                // Only a chapter pass marks the stage passed and runs MakeBestFightResult.
                Main.SaveData.SetMissionPassed(_sidx);
                Main.FightDataManager.MakeBestFightResult();
            }
            // CopyTreasure is called again after the loop so TmpReward is given the treasures with
            // ChestKind assigned.
            TmpReward.CopyTreasure(BattleReward.TreasureS);
            Main.SaveData.GetBattleRewardByTreasure(BattleReward, false);
            //計數
            Main.FightDataManager.ShowBattleCount(TmpReward);
            //檢查成就
            for (ushort i = (ushort)Main.TableManager.GetAchieveCount; i > 0; i--)
            {
                AchieveData _AchieveData = Main.TableManager.GetAchieveData(i);
                if (_AchieveData.Kind != 12)
                    continue;
                if (Main.SaveData.Lv == Main.TableManager.GetAchieveData(i).AchievedValue)
                {
                    MainSceneManager.SetNewAchieveOpen(true);
                    break;
                }

            }

            // TempShowAchiveMessage is set only when CheckNeedTechEducation returns true, and it
            // is true only when this message changed the tech's open state.
            if (GlobalFunction.CheckNeedTechEducation(_techIdx))//是 會顯示教學則 不顯示開啟訊息
                Main.UIManager.UITechnology.TempShowAchiveMessage = _isTechOpenBefore != Main.SaveData.IsTechTreeOpend(_techIdx);
        }
        else NetFailResult(3, 24, Result, msg);
    }

    /// <summary>
    /// Starts a guild-stage battle on success. Result 251 reports that another guild member is
    /// already challenging; any other non-zero value is a normal failure.
    /// </summary>
    private void RcvMsg_003_025(ByteArrayBuffer msg)  //3-5 公會關卡 取得PVP資料{result * pvp_info}
    {
        byte Result = msg.ReadByte();
        if (Result == 0)
        {
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.GuildStroy;
            RNet_Pvpinfo pvp_info = new RNet_Pvpinfo();
            pvp_info.clear();
            // After deserializing, a positive Info.UserID is used as a 1-based row in
            // GuildMapTable to set GameName, e.g. UserID 1 reads row 0.
            pvp_info.Deserialize(msg);

            //寫入固定血量
            if (pvp_info.Info.UserID > 0)
                pvp_info.Info.GameName = Main.TableManager.GuildMapTable[pvp_info.Info.UserID - 1].MissionInfo;

            // Continue data missing or empty in the packet is generated on the client with
            // CreateBattleContinueData.
            if (pvp_info.BattleContinueData == null || pvp_info.BattleContinueData.Length <= 0)
                pvp_info.CreateBattleContinueData();

            // UI 11 is closed before ViewCity switches to the guild-story battle.
            Main.UIManager.CloseGameUI(11);
            Main.FightDataManager.ViewCity(FightDataManage.Kind.GuildStroyBattle, pvp_info);
            //被動技能寫入
            if (Main.SaveData.GuildID > 0)
            {
                // Exactly ten passive slots, 0 to 9, are written, and only when the player has a
                // guild.
                for (byte i = 0; i < 10; i++)
                    Main.SaveData.Set_CombatGuildPassive(i, pvp_info.CombatGuildPassive[i]);
            }
        }
        else if (Result == 251)
        {
            // The 251 payload holds the challenging member's ID and the time of the next allowed
            // battle.
            int pos = msg.ReadInt();
            double NextBattleTime = msg.ReadDouble();
            RDBGuildMember Member = new RDBGuildMember();
            int indx = 0;
            int i = 0;
            // A linear search matches the ID against the guild members; the index found is reused
            // for ExtendMember, which is assumed to run parallel to Member.
            while (i < Main.SaveData.GuildInfo.Base.Member.Length)
            {
                if (Main.SaveData.GuildInfo.Base.Member[i].ID == pos)
                {
                    Member = Main.SaveData.GuildInfo.Base.Member[i];
                    indx = i;
                    break;
                }
                i++;
            }

            // When no member matched, Member stays the newly created one, and a zero ID falls back
            // to NetFailResult.
            if (Member.ID != 0) //防止出現記憶體區不明 例如公會校正造成鎖死
            {
                string tmp = string.Format("{0} 正在在挑戰，請等待", Main.SaveData.GuildInfo.ExtendMember[indx].GameName);
                tmp += GlobalFunction.DateTimeToTimeGapString(GlobalFunction.ServerDateTime, GlobalFunction.Double_To_DateTime(NextBattleTime));
                GlobalFunction.MessageBox("訊息", tmp);
            }
            else NetFailResult(3, 25, Result, msg);
        }
        else NetFailResult(3, 25, Result, msg);
    }

    /// <summary>
    /// Applies a guild-stage battle result: reward, troops, bottle count, general reward, morale,
    /// guild count points, guild info and dragon soul. Then a win or a loss picks the screen.
    /// </summary>
    private void RcvMsg_003_026(ByteArrayBuffer msg)   // 公會關卡 接受戰鬥結果
    {
        byte Result = msg.ReadByte();
        if (Result == 0)
        {
            // 公會關卡 接收戰鬥結果封包
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.None;
            RNet_Reward BattleReward = new RNet_Reward();
            BattleReward.Deserialize(msg);
            //boolean活
            bool isOverMax = msg.ReadBool();
            Main.SaveData.TroopS.IS_TroopOverMax = isOverMax;
            byte TroopLen = msg.ReadByte();
            //歸還時間活
            for (int i = 0; i < TroopLen; i++)
                Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = msg.ReadDateTime();
            GlobalFunction.HaveRankDragon_By_Flags();
            Main.SaveData.TroopS.DeserializeNowTroop(msg);
            //寫入的資料 
            byte TmpHP = msg.ReadByte();
            Main.SaveData.MagicBottleNum = TmpHP;
            RNet_GeneralReward GRewrd = new RNet_GeneralReward();
            GRewrd.Deserialize(msg);

            Main.SaveData.GeneralBag.Morale = msg.ReadByte();//士氣
            Main.SaveData.GeneralBag.AddMoraleTime = msg.ReadDateTime();

            //公會關卡相關封包
            RNet_FightGuildStory_CountPointS_Data CountPointS_Data = new RNet_FightGuildStory_CountPointS_Data();
            CountPointS_Data.Deserialize(msg);
            RNet_GuildInfo _Info = new RNet_GuildInfo();
            _Info.Deserialize(msg);
            // The guild info from the packet replaces the saved GuildInfo entirely.
            Main.SaveData.GuildInfo = _Info;
            Main.SaveData.DragonSoul = msg.ReadUShort();

            //fb
            if (BattleReward.LV != Main.SaveData.Lv)
            {
                Dictionary<string, object> parameters2 = new Dictionary<string, object>();
                parameters2.Add(AppEventParameterName.Description, "Pvp fight cause player lv changed");

                if (FB.IsInitialized)
                    FB.AppEvents.LogEvent("Player Levels Achieved", BattleReward.LV, parameters2);
            }
            RClinet_Reward TmpReward = new RClinet_Reward();
            TmpReward.AddPoint = BattleReward.AddPoint - Main.SaveData.Points;
            TmpReward.Food = BattleReward.Food - Main.SaveData.Food;
            TmpReward.Stone = BattleReward.Stone - Main.SaveData.Stone;
            TmpReward.NewMoney = BattleReward.Money;
            TmpReward.OldMoney = Main.SaveData.Gold;
            TmpReward.ItemID = BattleReward.ItemID;
            TmpReward.ItemNum = GlobalFunction.Int_To_Byte(BattleReward.ItemNum - GlobalFunction.GetItemNums(BattleReward.ItemID));
            TmpReward.OldLV = Main.SaveData.Lv;
            TmpReward.NewLV = BattleReward.LV;
            TmpReward.OldExp = Main.SaveData.Exp;
            TmpReward.NewExp = BattleReward.Exp;
            TmpReward.CopyTreasure(BattleReward.TreasureS);
            TmpReward.res = Main.FightDataManager.CanGetResData;
            TmpReward.general = GRewrd.CalGetExp();
            Main.SaveData.GetBattleReward(BattleReward);

            Main.SaveData.GetGeneralReward(GRewrd);
            // A win opens UI 25 with talk index 3 and the reward and count data, then starts the
            // story talk; a loss shows the guild battle count directly.
            if (Main.FightDataManager.IsBattleWin)
            {
                Main.UIManager.ShowGameUI(25);
                Main.UIManager.UICombo.GuildStoryTalkIndx = 3;
                Main.UIManager.UICombo.ShowReward = TmpReward;
                Main.UIManager.UICombo.GuildCountData = CountPointS_Data;
                GlobalFunction.GuildStoryTalk();
            }
            else
            {
                Main.FightDataManager.ShowGuildBattleCount(TmpReward, CountPointS_Data);
            }
            //檢查成就
            for (ushort i = (ushort)Main.TableManager.GetAchieveCount; i > 0; i--)
            {
                AchieveData _AchieveData = Main.TableManager.GetAchieveData(i);
                if (_AchieveData.Kind != 12)
                    continue;
                if (Main.SaveData.Lv == Main.TableManager.GetAchieveData(i).AchievedValue)
                {
                    MainSceneManager.SetNewAchieveOpen(true);
                    break;
                }

            }
        }
        else NetFailResult(3, 26, Result, msg);
    }

    /// <summary>
    /// Handles leaving a gate stage: it clears PvpStatus, ends the battle, then stores two
    /// temporary flags and the troop create times.
    /// </summary>
    private void RcvMsg_003_027(ByteArrayBuffer msg) //門走 取得pvp門關資料 - 沒資料
    {
        byte Result = msg.ReadByte();

        if (Result == 0)
        {
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.None;
            byte _sidx = msg.ReadByte();
            // EndBattle runs right after the stage byte and before the rest of the packet is read.
            Main.FightDataManager.EndBattle();
            //寫入臨時事件Flag
            RDBFlagTmpType EventFlag = new RDBFlagTmpType();
            EventFlag.EvntID = msg.ReadUShort();
            EventFlag.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(EventFlag);

            RDBFlagTmpType EventFlag1 = new RDBFlagTmpType();
            EventFlag1.EvntID = msg.ReadUShort();
            EventFlag1.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(EventFlag1);

            bool isOverMax = msg.ReadBool();
            Main.SaveData.TroopS.IS_TroopOverMax = isOverMax;
            byte TroopLen = msg.ReadByte();
            for (int i = 0; i < TroopLen; i++)
                Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = msg.ReadDateTime();

        }
        else NetFailResult(3, 27, Result, msg);

    }

    /// <summary>
    /// Applies a temple battle result. Lost troops are added back into the saved quantities, gold
    /// and the over-max flag are updated, and the recovery flags are set before the count finishes.
    /// </summary>
    public void RcvMsg_003_028(ByteArrayBuffer msg)  //3-9.6.	Temple Battle TempleBattle Result
    {
        byte Result = msg.ReadByte();
        RNet_FightResult FightResult = new RNet_FightResult();
        if (Result == 0)
        {
            FightResult.Deserialize(msg);
            for (int i = 0; i < FightResult.TotalDecTroopS.Length; i++)
            {
                // Each entry adds Num to the quantity indexed by its TroopID, so every TroopID
                // must be a valid index into Quant.
                Main.SaveData.TroopS.Quant[FightResult.TotalDecTroopS[i].TroopID] += FightResult.TotalDecTroopS[i].Num;
            }
            UI_RecoverTroop.TempFightResult = FightResult;
            Main.SaveData.Gold = msg.ReadInt();
            Main.SaveData.TroopS.IS_TroopOverMax = msg.ReadBool();
            // Both recovery flags are set before UI 73 is closed and the finish-count delegate
            // runs.
            isPayRecoverTroops = true;
            isAddRecoverTroops = true;

            Main.UIManager.CloseGameUI(73);//回神殿

            UI_BattleCount.PeformFinishCountDelegate();

            AddDiamondCostTimes();
        }
        else
        {
            // On failure the battle is ended after the failure handler runs.
            NetFailResult(3, 28, Result, msg);
            Main.FightDataManager.EndBattle();
        }
    }

    /// <summary>
    /// Loads the recommended Trojan war opponents and opens them in ViewCity on success.
    /// </summary>
    public void RcvMsg_003_029(ByteArrayBuffer msg)//爭霸戰 - 推薦玩家 3-7.1.
    {
        byte Result = msg.ReadByte();
        if (Result == 0)
        {
            RNet_TrojanPvpInfoPack _pvpInfoPack = new RNet_TrojanPvpInfoPack();
            _pvpInfoPack.Deserialize(msg);
            RNet_TrojanPvpInfo[] _pvpInfo = _pvpInfoPack.ToArray();
            Main.FightDataManager.ViewCity(FightDataManage.Kind.Trojanwar, _pvpInfo, FightDataManage.ExitKind.BattleSelf);
        }
        else if (Result == 2)
        {
            // Result 2 only logs the saved next battle time; it neither calls NetFailResult nor
            // ends the battle.
            Debug.Log("NextBattleTime : " + Main.SaveData.Trojan.Battle.NextBattleTime);
        }
        else
        {
            NetFailResult(3, 29, Result, msg);
            Main.FightDataManager.EndBattle();
        }
    }

    /// <summary>
    /// Applies a Trojan war battle reward: it stores the Trojan item, sets the next battle time and
    /// shows the result count.
    /// </summary>
    public void RcvMsg_003_030(ByteArrayBuffer msg) //爭霸戰 - 取得戰鬥獎勵
    {
        byte Result = msg.ReadByte();
        if (Result == 0)
        {
            byte bid = msg.ReadByte();
            int attacker = msg.ReadInt();
            int defender = msg.ReadInt();
            RDBTrojanItem TrojanItem = new RDBTrojanItem();
            TrojanItem.Deserialize(msg);
            Main.SaveData.Trojan.Item = TrojanItem;
            int gold;
            // The gold field is in the packet only when bid is 2, so every later read depends on
            // this branch.
            if (bid == 2)
            {
                gold = msg.ReadInt();
                Main.SaveData.Gold = gold;
            }

            // The fight count is sent as one byte and passed on with the attacker and defender IDs
            // to the count screen.
            int NextBattleFightCnt = msg.ReadByte();
            Main.SaveData.Trojan.Battle.NextBattleTime = msg.ReadDouble();
            //顯示結果
            UI_BattleCount.SetCountData(NextBattleFightCnt, attacker, defender);
            Main.SaveData.Trojan.Item.Coin = TrojanItem.Coin;
            Main.UIManager.ShowGameUI(8, true, false);
            // TrojanStatus moves to BattleResult only after UI 8 has been shown.
            Main.FightDataManager.TrojanStatus = FightDataManage.TrojanwarStatusList.BattleResult;
        }
        else
        {
            NetFailResult(3, 30, Result, msg);
            Main.FightDataManager.EndBattle();
        }
    }

    //4-1.3.	PVP_Self Start
    private void RcvMsg_004_001(ByteArrayBuffer msg) //PVP_Self Start
    {
        // The first byte is the status, and only zero takes the success path.
        byte Result = msg.ReadByte();
        if (Result == 0)
        {
            byte pvpKind = msg.ReadByte();//pvp 0:一般 1:公會
        }
        else
            NetFailResult(4, 1, Result, msg);
    }

    //4-1.4.	OP_GetSelfList
    private void RcvMsg_004_002(ByteArrayBuffer msg) //PVP_Self List
    {
        // A non-zero status goes to NetFailResult as group 4, index 2.
        byte Result = msg.ReadByte();
        if (Result == 0)
        {
            RDBOptionS TempOpS = new RDBOptionS();
            TempOpS.Deserialize(msg);
        }
        else
            NetFailResult(4, 2, Result, msg);
    }
}
