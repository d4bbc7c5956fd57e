/*
 * Handles the server's reply to a PVP fight. A leading result byte picks either the success path
 * or NetFailResult. On success the payload is read in one fixed order: battle totals, defender
 * troop number, temporary flags, troop state, defender name, plunder data, limit chest, current
 * troop, two more flags, dragon style, bottle count, general reward and morale. Reordering any
 * read shifts every later field. The server totals are turned into a delta record by subtracting
 * the still-unchanged save data, and only then written into save data. The method ends with the
 * battle count screen, mail and revenge marks, analytics, an achievement check and beginner
 * progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LanmeLor.Memory;

public partial class NetManage : MobileNetBase, IGameReStart
{
    private void RcvMsg_003_006(ByteArrayBuffer msg)
    {
        // The first byte is the result code. Only NetResultCategory.Succese takes the success
        // path; any other value is passed, with the rest of the buffer, to NetFailResult.
        byte result = msg.ReadByte();

        if (result == (byte)NetResultCategory.Succese)
        {
            // PvpStatus goes back to None as soon as a successful result arrives, before any
            // payload is read.
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.None;

            // Captured before the payload is read because Main.SaveData.LimitChest.Deserialize
            // further down overwrites the chest data. This pre-fight value is what gets stamped on
            // the plunder treasures below.
            byte _bChestType = Main.SaveData.LimitChest.ChestType;

            //戰鬥獎勵
            RNet_Reward _reward = new RNet_Reward();
            // RNet_Reward carries the server's new totals (level, exp, food, stone, money, item
            // count), not the amounts gained. The gains are worked out later by subtracting save
            // data.
            _reward.Deserialize(msg);

            // Kept for later. A non-zero value resets the retry cooldown on an already existing
            // mission detail UI, and the value becomes Main.SaveData.ReTryID.
            int _DefenderTroopNum = msg.ReadInt();

            byte flagTempNum = msg.ReadByte();
            // The count is one byte, so at most 255 flags. Each is a ushort event id followed by
            // an int status and is applied as a temporary flag at once.
            RDBFlagTmpType[] flags = new RDBFlagTmpType[flagTempNum];

            for (int i = 0; i < flags.Length; i++)
            {
                flags[i] = new RDBFlagTmpType();

                flags[i].EvntID = msg.ReadUShort();
                flags[i].EvntStatus = msg.ReadInt();

                Main.SaveData.FlagS.SetFlag_Temporary(flags[i]);
            }

            //驻军是否超过上线
            Main.SaveData.TroopS.IS_TroopOverMax = msg.ReadBool();
            byte num = msg.ReadByte();
            for (int i = 0; i < num; i++)
            {
                // Overwrites the create time of the first num rows of CreateRowInfo in order, so
                // CreateRowInfo needs at least num entries.
                Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = msg.ReadDateTime();
            }

            //驻防清單異動與將領圖滿額異動
            GlobalFunction.HaveRankDragon_By_Flags();

            //打完PVP之後 取得 防守者 名 和 軍隊人數
            Main.SaveData.ReTryPlayerName = msg.ReadStringByByte();

            // If the mission detail UI has never been created, it is shown and closed at once so
            // that UIMissionDetail exists for the calls below, which use it without a null check.
            if (Main.UIManager.UIMissionDetail == null)
            {
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MISSION_DETAIL, true);
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_MISSION_DETAIL);

                Main.UIManager.UIMissionDetail.StruggleLimitTreasureMap();
            }
            else
            {
                // Only for a UI that already existed: a non-zero defender troop number resets
                // RetryColdDown to DateTime.MinValue.
                if (_DefenderTroopNum != 0)
                    Main.UIManager.UIMissionDetail.RetryColdDown = System.DateTime.MinValue;
            }

            //奪寶獎勵
            Main.SaveData.Struggle.Deserialize(msg);
            // The plunder reward follows the Struggle data in the stream. It is held in this local
            // so its treasures can be adjusted before the UI receives it.
            RNet_StruggleReward StruggleRewardData = new RNet_StruggleReward();
            StruggleRewardData.Deserialize(msg);
            // Replaces the limit chest state, which is why ChestType was copied into _bChestType
            // first.
            Main.SaveData.LimitChest.Deserialize(msg);
            Main.SaveData.TroopS.DeserializeNowTroop(msg);

            //再次執行...旗標問題
            RDBFlagTmpType _flag1 = new RDBFlagTmpType();
            // Two more fixed temporary flags, each read as id then status.
            _flag1.EvntID = msg.ReadUShort();
            _flag1.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(_flag1);
            RDBFlagTmpType _flag2 = new RDBFlagTmpType();
            _flag2.EvntID = msg.ReadUShort();
            _flag2.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(_flag2);

            //Byte 裝備轉生所用
            Main.SaveData.DragonStyle = msg.ReadByte();

            //Byte 瓶子內容物
            TempMagicBottomNum = msg.ReadByte();
            // The bottle count is also kept in the NetManage field TempMagicBottomNum.
            Main.SaveData.MagicBottleNum = TempMagicBottomNum;


            //一般戰鬥獎勵
            RNet_GeneralReward _generalReward = new RNet_GeneralReward();
            // Read here to keep stream order, but applied to save data only after the delta record
            // is built.
            _generalReward.Deserialize(msg);

            //開啟寶箱 增幅加倍效果延續
            if (StruggleRewardData.Kind == (byte)FightResultKind.Treasure)
            {
                // For a treasure result, every entry takes the chest type held before this
                // message; a null or empty list is skipped.
                if (StruggleRewardData.TreasureS != null && StruggleRewardData.TreasureS.Length != 0)
                {
                    for (int i = 0; i < StruggleRewardData.TreasureS.Length; i++)
                    {
                        StruggleRewardData.TreasureS[i].ChestKind = _bChestType;
                    }
                }
            }

            // GoogleAnalytics PVP取得
            if (StruggleRewardData.TreasureS != null && StruggleRewardData.TreasureS.Length != 0)
            {
                // Sends one analytics event per plunder treasure with its Num. Kinds 2, 3 and 4
                // pick the food, mineral and diamond labels.
                for (int i = 0; i < StruggleRewardData.TreasureS.Length; i++)
                {
                    string _logLabel = string.Empty;
                    string _resAcqLogTypeS = string.Empty;

                    switch (StruggleRewardData.TreasureS[i].Kind)
                    {
                        case 2:
                            _logLabel = "PVP寶箱取得糧食";
                            _resAcqLogTypeS = "取得糧食";
                            break;
                        case 3:
                            _logLabel = "PVP寶箱取得礦物";
                            _resAcqLogTypeS = "取得礦物";
                            break;
                        case 4:
                            _logLabel = "PVP寶箱取得鑽石";
                            _resAcqLogTypeS = "取得鑽石";
                            break;
                    }

                    GoogleAnalytics.instance.LogEvent("War", _resAcqLogTypeS, "PVP取得", _logLabel, StruggleRewardData.TreasureS[i].Num, null);
                }
            }

            // The level comparison relies on save data not being updated yet. A change sends an FB
            // app event with the new level, and only while the FB SDK is initialized.
            if (_reward.LV != Main.SaveData.Lv)
            {
                Dictionary<string, object> param_2 = new Dictionary<string, object>();
                param_2.Add("fb_description", "Pvp fight cause player lv changed");

                if (FB.IsInitialized)
                {
                    FB.AppEvents.LogEvent("Player Levels Achieved", _reward.LV, param_2);
                }
            }

            // The same RNet_StruggleReward instance is both displayed and stored on the UI, and
            // IsGetStruggleReward is set to false.
            Main.UIManager.UIMissionDetail.SetStruggleReward(StruggleRewardData);
            Main.UIManager.UIMissionDetail.StruggleRewardData = StruggleRewardData;
            Main.UIManager.UIMissionDetail.IsGetStruggleReward = false;

            RClinet_Reward _rewardData = new RClinet_Reward();
            // Gains are server total minus current save data, taken before GetBattleReward writes
            // the totals. Example: save data Food 500 and _reward.Food 800 give Food 300; Points
            // 1200 and AddPoint 1180 give AddPoint -20. Money is kept as old and new values rather
            // than a difference.
            _rewardData.AddPoint = _reward.AddPoint - Main.SaveData.Points;

            _rewardData.Food = _reward.Food - Main.SaveData.Food;
            _rewardData.Stone = _reward.Stone - Main.SaveData.Stone;

            _rewardData.NewMoney = _reward.Money;

            _rewardData.OldMoney = Main.SaveData.Gold;

            _rewardData.ItemID = _reward.ItemID;
            // The same difference for the reward item (reward count minus what the player now
            // holds), passed through Int_To_Byte to fit the byte field.
            _rewardData.ItemNum = GlobalFunction.Int_To_Byte(_reward.ItemNum - GlobalFunction.GetItemNums(_reward.ItemID));
            _rewardData.OldLV = Main.SaveData.Lv;
            _rewardData.NewLV = _reward.LV;

            _rewardData.OldExp = Main.SaveData.Exp;
            _rewardData.NewExp = _reward.Exp;

            _rewardData.CopyTreasure(_reward.TreasureS);
            _rewardData.res = Main.FightDataManager.CanGetResData;
            _rewardData.general = _generalReward.CalGetExp();

            // The defender troop number becomes the retry id, and the shield time is cleared after
            // the fight.
            Main.SaveData.ReTryID = _DefenderTroopNum;

            Main.SaveData.ShieldTime = System.DateTime.MinValue;

            //寫入玩家資料
            Main.SaveData.GetBattleReward(_reward);
            // Both reward writes run only after the delta block. Moved earlier, the deltas would
            // be taken against already updated values.
            Main.SaveData.GetGeneralReward(_generalReward);

            // Morale and its time are the last fields of the payload, read after the rewards are
            // applied.
            Main.SaveData.GeneralBag.Morale = msg.ReadByte();
            Main.SaveData.GeneralBag.AddMoraleTime = msg.ReadDateTime();

            // Shows the battle count screen using the delta record built above.
            Main.FightDataManager.ShowBattleCount(_rewardData);

            //勇者的脚步
            if (_reward.TreasureS != null && _reward.TreasureS.Length != 0)
            {
                // Only the first treasure's kind is checked. When it is a treasure result and the
                // beginner event is still pending, the event is finished.
                if (_reward.TreasureS[0].Kind == (byte)FightResultKind.Treasure && Main.BeginerManager.BeginerCheck(BeginnerEvent.PVPTreasure))
                {
                    Main.BeginerManager.BeginerFinish(BeginnerEvent.PVPTreasure);
                }
            }

            // Counts a new battle mail locally and refreshes the mail shop red mark.
            Main.SaveData.FakeBattleMailCount += 1;
            Main.UIManager.UIMailShop.UpdateRedMark();

            // int.MinValue means no battle record was chosen. When a chosen record is a defense
            // record, it is flagged as revenged.
            if (Main.FightDataManager.battleRecordIndex != int.MinValue)
            {
                if (Main.FightDataManager.battleRecordType == (byte)BattleRecordType.defense)
                {
                    Main.SaveData.Mail.RevengeRecord[Main.FightDataManager.battleRecordIndex].IsRevenge = true;
                }
            }

            //PVP GoogleAnalytics
            int totalFoodNum = 0;
            int totalStoneNum = 0;
            int totalDiamondNum = 0;

            // Sums the battle treasure amounts per kind and sends at most one event per kind.
            // Example: two kind-2 entries of 100 and 50 give a single food event of 150. Kinds
            // other than 2, 3 and 4 are not counted.
            if (_reward.TreasureS != null && _reward.TreasureS.Length != 0)
            {
                foreach (RNet_Reward_Treasure ary in _reward.TreasureS)
                {
                    if (ary.Kind == 2)
                        totalFoodNum += ary.Num;
                    else if (ary.Kind == 3)
                        totalStoneNum += ary.Num;
                    else if (ary.Kind == 4)
                        totalDiamondNum += ary.Num;
                }

                if (totalFoodNum > 0)
                {
                    GoogleAnalytics.instance.LogEvent("War", "取得糧食", "PVP取得", "PVP寶箱取得糧食", totalFoodNum, null);
                }
                if (totalStoneNum > 0)
                {
                    GoogleAnalytics.instance.LogEvent("War", "取得礦物", "PVP取得", "PVP寶箱取得礦物", totalStoneNum, null);
                }
                if (totalDiamondNum > 0)
                {
                    GoogleAnalytics.instance.LogEvent("War", "取得鑽石", "PVP取得", "PVP寶箱取得鑽石", totalDiamondNum, null);
                }
            }

            // Food and stone gains from the delta record are logged only when positive.
            if (_rewardData.Food > 0)
            {
                GoogleAnalytics.instance.LogEvent("War", "取得糧食", "PVP取得", "PVP勝利取得糧食", _rewardData.Food, null);
            }
            if (_rewardData.Stone > 0)
            {
                GoogleAnalytics.instance.LogEvent("War", "取得礦物", "PVP取得", "PVP勝利取得礦物", _rewardData.Stone, null);
            }

            //戰鬥紀錄
            {
                // The win flag and score come from the static UI_BattleCount.FightResult, not from
                // this message.
                RNet_FightResult fightResult = UI_BattleCount.FightResult;

                if (fightResult.Win)
                {
                    Hashtable hash1 = new Hashtable();
                    // Builds the custom dimension text, e.g. TreasureNum 7 gives "7/20". The event
                    // value is Score_Time / 20 in integer division, so 95 gives 4.
                    hash1.Add("cd3*", string.Format("關卡ID({0})", string.Format("{0}/{1}", StruggleRewardData.TreasureNum ,20)));
                    hash1.Add("cd4*", string.Format("龍等級({0})", Main.SaveData.DrogenLv));
                    hash1.Add("cd6*", string.Format("玩家等級({0})", Main.SaveData.Lv));
                    GoogleAnalytics.instance.LogEvent("War", "戰鬥次數", "進行PVP", "PK成功", UI_BattleCount.FightResult.Score_Time / 20, hash1);
                }
                else
                {
                    Hashtable hash2 = new Hashtable();
                    hash2.Add("cd3*", string.Format("關卡ID({0})", string.Format("{0}/{1}", StruggleRewardData.TreasureNum, 20)));
                    hash2.Add("cd4*", string.Format("龍等級({0})", Main.SaveData.DrogenLv));
                    hash2.Add("cd6*", string.Format("玩家等級({0})", Main.SaveData.Lv));
                    GoogleAnalytics.instance.LogEvent("War", "戰鬥次數", "進行PVP", "PK失敗", UI_BattleCount.FightResult.Score_Time / 20, hash2);
                }
            }

            // Scans the achievement table from the highest id down to 1, skipping kinds other than
            // ArenaPK. The first entry whose AchievedValue equals the player level turns on the
            // new-achievement mark and ends the scan.
            for (ushort j = (ushort)Main.TableManager.GetAchieveCount; j > 0; j--)
            {
                AchieveData achieveData = Main.TableManager.GetAchieveData(j);

                if (achieveData.Kind != (byte)AchievementKind.ArenaPK)
                    continue;

                //代表成就達成
                if (Main.SaveData.Lv == Main.TableManager.GetAchieveData(j).AchievedValue)
                {
                    //有成就更新
                    MainSceneManager.SetNewAchieveOpen(true);
                    break;
                }
            }

            if (_reward.ItemID == (ushort)Items.ReduceBuildTimeHalfHour)
            {
                //黑科技
                SceneManage.Instance.UpdatableBuildCheck();
            }

            // Runs for each successful reply.
            Main.BeginerManager.AddBattleWinCount();
        }
        else
        {
            // ToServer_PVP.PvpFight tells NetFailResult which request this failed reply belongs
            // to.
            NetFailResult((byte)MsgMainType.Pvp, (byte)ToServer_PVP.PvpFight, result, msg);
        }
    }
}
