/*
 * Handles the result of a challenge fight. It follows the PVP result reply in read order and
 * bookkeeping: reward totals, flags, troop data, defender name, plunder reward, general reward,
 * morale, delta record, analytics and achievement scan. The plunder treasures get their chest kind
 * from the item chosen in the challenge request reply. What happens after the reward depends on
 * where the challenge came from, and a ranking challenge also adjusts the cached ranking list.
 * Reads must stay in the shown order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LanmeLor.Memory;

public partial class NetManage : MobileNetBase, IGameReStart
{


    private void RcvMsg_003_013(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();

        if (result == (byte)NetResultCategory.Succese)
        {
                    Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.None;


                    //戰鬥獎勵
                    RNet_Reward _reward = new RNet_Reward();
                    _reward.Deserialize(msg);

                    // Later stored as Main.SaveData.ReTryID; here it does not touch the retry
                    // cooldown.
                    int _DefenderTroopNum = msg.ReadInt();
                    byte flagTempNum = msg.ReadByte();
                    RDBFlagTmpType[] flags = new RDBFlagTmpType[flagTempNum];
                    for (int i = 0; i < flags.Length; i++)
                    {
                        flags[i] = new RDBFlagTmpType();

                        flags[i].EvntID = msg.ReadUShort();
                        flags[i].EvntStatus = msg.ReadInt();

                        Main.SaveData.FlagS.SetFlag_Temporary(flags[i]);
                    }

                    //驻军是否超过上限
                    Main.SaveData.TroopS.IS_TroopOverMax = msg.ReadBool();
                    byte num = msg.ReadByte();
                    for (int i = 0; i < num; i++)
                    {
                        Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = msg.ReadDateTime();
                    }

                    //打完PVP之后 取得 防守者 名
                    Main.SaveData.ReTryPlayerName = msg.ReadStringByByte();
                    // Forces the mission detail UI to exist, by showing and closing it, so the
                    // plunder reward can be handed to it below.
                    if (Main.UIManager.UIMissionDetail == null)
                    {
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_MISSION_DETAIL, true);
                        Main.UIManager.CloseGameUI((int)UI_NUM.UI_MISSION_DETAIL);
                    }

                    //奪寶獎勵
                    RNet_StruggleReward StruggleRewardData = new RNet_StruggleReward();
                    StruggleRewardData.Deserialize(msg);

                    Main.SaveData.TroopS.DeserializeNowTroop(msg);

                    byte _byteKnightType = msg.ReadByte();
                    //Byte 瓶子內容物

                    TempMagicBottomNum = msg.ReadByte();
                    Main.SaveData.MagicBottleNum = TempMagicBottomNum;

                    // Only plunder kind 2 is reshaped and shown; other kinds leave the mission
                    // detail UI as it was.
                    if (StruggleRewardData.Kind == 2)
                    {
                        // Rotates the treasures left by one so the first entry ends up last, e.g.
                        // [A, B, C] becomes [B, C, A]. Kind 2 is expected to bring at least one
                        // treasure.
                        RNet_Reward_Treasure _tempReward = StruggleRewardData.TreasureS[0];              //拿靠前的物品併後
                        for (int i = 0, j = StruggleRewardData.TreasureS.Length; i < j; i++)
                        {
                            if (i < j - 1)
                                StruggleRewardData.TreasureS[i] = StruggleRewardData.TreasureS[i + 1];
                            else
                                StruggleRewardData.TreasureS[i] = _tempReward;
                        }

                        for (int i = 0; i < StruggleRewardData.TreasureS.Length; i++)
                        {
                            if (StruggleRewardData.TreasureS[i].ID == 0)
                                StruggleRewardData.TreasureS[i].ChestKind = 0;

                            // finalGetID was set when the challenge request reply gave fail kind 1
                            // or 2. Its item icon picks the chest kind: sale icon 15 gives 3, item
                            // icon 224 gives 1, sale icon 14 gives 4, and anything else gives 2.
                            ItemData _data = Main.TableManager.GetItemData(Main.UIManager.UIChallenge.finalGetID);

                            if (_data.IconName == GlobalFunction.GetSaleIconName(15))
                            {
                                StruggleRewardData.TreasureS[i].ChestKind = 3;
                            }
                            else if (Main.TableManager.GetItemData(Main.UIManager.UIChallenge.finalGetID).IconName == GlobalFunction.GetItemIconName(224))
                            {
                                StruggleRewardData.TreasureS[i].ChestKind = 1;
                            }
                            else if (Main.TableManager.GetItemData(Main.UIManager.UIChallenge.finalGetID).IconName == GlobalFunction.GetSaleIconName(14))
                            {
                                StruggleRewardData.TreasureS[i].ChestKind = 4;
                            }else
                            {
                                StruggleRewardData.TreasureS[i].ChestKind = 2;
                            }
                        }

                        Main.UIManager.UIMissionDetail.SetStruggleReward(StruggleRewardData);
                        Main.UIManager.UIMissionDetail.StruggleRewardData = StruggleRewardData;
                        Main.UIManager.UIMissionDetail.IsGetStruggleReward = false;
                    }
                    

                    // The level check relies on save data not being updated yet. The FB event is
                    // sent only while the SDK is initialized.
                    if (_reward.LV != Main.SaveData.Lv)
                    {
                        Dictionary<string, object> param_2 = new Dictionary<string, object>();
                        param_2.Add("fb_description", "Challenge cause player lv changed");

                        if (FB.IsInitialized)
                        {
                            FB.AppEvents.LogEvent("Player Levels Achieved", _reward.LV, param_2);
                        }
                    }

                    //一般戰鬥獎勵
                    RNet_GeneralReward _generalReward = new RNet_GeneralReward();
                    // Here the general reward follows the bottle byte directly; the PVP result
                    // reply reads a limit chest, flags and dragon style before it.
                    _generalReward.Deserialize(msg);

                    RClinet_Reward _rewardData = new RClinet_Reward();
                    // Same delta scheme as the PVP result reply: server totals minus save data,
                    // taken before the totals are written. Example: Stone 300 in save data and 260
                    // in the reward give -40.
                    _rewardData.AddPoint = _reward.AddPoint - Main.SaveData.Points;

                    _rewardData.Food = _reward.Food - Main.SaveData.Food;
                    _rewardData.Stone = _reward.Stone - Main.SaveData.Stone;

                    _rewardData.NewMoney = _reward.Money;

                    _rewardData.OldMoney = Main.SaveData.Gold;

                    _rewardData.ItemID = _reward.ItemID;
                    _rewardData.ItemNum = GlobalFunction.Int_To_Byte(_reward.ItemNum - GlobalFunction.GetItemNums(_reward.ItemID));
                    _rewardData.OldLV = Main.SaveData.Lv;
                    _rewardData.NewLV = _reward.LV;

                    _rewardData.OldExp = Main.SaveData.Exp;
                    _rewardData.NewExp = _reward.Exp;

                    _rewardData.CopyTreasure(_reward.TreasureS);
                    _rewardData.res = Main.FightDataManager.CanGetResData;
                    _rewardData.general = _generalReward.CalGetExp();

                    Main.SaveData.ReTryID = _DefenderTroopNum;

                    Main.SaveData.ShieldTime = System.DateTime.MinValue;

                    //寫入玩家資料
                    Main.SaveData.GetBattleReward(_reward);
                    Main.SaveData.GetGeneralReward(_generalReward);

                    Main.SaveData.GeneralBag.Morale = msg.ReadByte();
                    Main.SaveData.GeneralBag.AddMoraleTime = msg.ReadDateTime();

                    // ChallengeFrom is reset from UIChallenge.from, not from the Kind stored by
                    // the request reply. Rank only shows the battle count. Attack also counts a
                    // battle mail, refreshes the red mark and marks a chosen defense record as
                    // revenged. Any other value shows a message and no battle count.
                    Main.FightDataManager.ChallengeFrom = Main.UIManager.UIChallenge.from;
                    switch (Main.FightDataManager.ChallengeFrom)
                    {
                        case (byte)Challenge_FromKind.Rank:
                            Main.FightDataManager.ShowBattleCount(_rewardData);
                            break;
                        case (byte)Challenge_FromKind.Attack:
                            Main.FightDataManager.ShowBattleCount(_rewardData);
                            
                            Main.SaveData.FakeBattleMailCount += 1;
                            Main.UIManager.UIMailShop.UpdateRedMark();
                            if (Main.FightDataManager.battleRecordIndex != int.MinValue)
                            {
                                if (Main.FightDataManager.battleRecordType == (byte)BattleRecordType.defense)
                                {
                                    Main.SaveData.Mail.RevengeRecord[Main.FightDataManager.battleRecordIndex].IsRevenge = true;
                                }
                            }
                            break;
                        default:
                            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, "挑戰");
                            break;
                    }

                    // The cached ranking list is updated only when it exists, the challenge UI
                    // exists and the challenge came from the ranking.
                    if (Main.MainSceneManager.VisitCityPlayerData != null)
                    {
                        //開啟個人頁
                        if (Main.UIManager.UIChallenge != null)
                        {
                            if (Main.UIManager.UIChallenge.from == (byte)Challenge_FromKind.Rank)
                            {
                                for (int i = 0; i < Main.MainSceneManager.VisitCityPlayerData.Length; i++)
                                {
                                    if (Main.MainSceneManager.VisitCityPlayerData[i].ID == Main.UIManager.UIChallenge.targetID)
                                    {
                                        // Recomputes the target's score with CalSafeMedel, using
                                        // the player's point gain negated and the target's dragon
                                        // level cut to a byte (e.g. AddPoint 15 passes -15). The
                                        // entry is then re-placed by its new score and rank
                                        // number. The loop goes on past a match.
                                        Main.MainSceneManager.VisitCityPlayerData[i].score = GlobalFunction.CalSafeMedel(Main.MainSceneManager.VisitCityPlayerData[i].score, -_rewardData.AddPoint, GlobalFunction.Ushort_To_Byte(Main.MainSceneManager.VisitCityPlayerData[i].DragonLv));
                                        MainSceneManager.RankUseFunction.Inst.SortRankData(ref Main.MainSceneManager.VisitCityPlayerData, Main.MainSceneManager.VisitCityPlayerData[i].score, Main.MainSceneManager.VisitCityPlayerData[i].rankNumber);
                                    }
                                }
                                // After the loop the whole list is sorted once more.
                                MainSceneManager.RankUseFunction.Inst.SortRankData(ref Main.MainSceneManager.VisitCityPlayerData);
                            }
                        }
                    }

                    //PVP GoogleAnalytics
                    if (_rewardData.Food > 0)
                    {
                        // Positive food and stone gains are logged here before the treasure
                        // totals.
                        GoogleAnalytics.instance.LogEvent("War", "取得糧食", "PVP取得", "PVP勝利取得糧食", _rewardData.Food, null);
                    }
                    if (_rewardData.Stone > 0)
                    {
                        GoogleAnalytics.instance.LogEvent("War", "取得礦物", "PVP取得", "PVP勝利取得礦物", _rewardData.Stone, null);
                    }

                    // Treasure amounts are summed per kind 2, 3 and 4, with one event for each
                    // kind whose sum is positive.
                    if (_reward.TreasureS != null && _reward.TreasureS.Length != 0)
                    {
                        int totalFoodNum = 0;
                        int totalStoneNum = 0;
                        int totalDiamondNum = 0;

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

                    //戰鬥紀錄
                    {
                        RNet_FightResult fightResult = UI_BattleCount.FightResult;

                        // The win flag and Score_Time come from UI_BattleCount.FightResult.
                        // Score_Time / 20 is integer division, so 59 gives 2.
                        if (fightResult.Win)
                        {
                            Hashtable hash1 = new Hashtable();
                            hash1.Add("cd3*", string.Format("關卡ID({0})", string.Format("{0}/{1}", StruggleRewardData.TreasureNum, 20)));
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
                    // Same achievement scan as the PVP result reply: ids from the highest down to
                    // 1, ArenaPK only. The first AchievedValue equal to the player level turns on
                    // the mark.
                    for (ushort i = (ushort)Main.TableManager.GetAchieveCount; i > 0; i--)
                    {
                        AchieveData achieveData = Main.TableManager.GetAchieveData(i);

                        if (achieveData.Kind != (byte)AchievementKind.ArenaPK)
                            continue;

                        //代表成就達成
                        if (Main.SaveData.Lv == Main.TableManager.GetAchieveData(i).AchievedValue)
                        {
                            //有成就更新
                            MainSceneManager.SetNewAchieveOpen(true);
                            break;
                        }
                    }

                    // The item id passes through Ushort_To_Byte before the comparison.
                    if (GlobalFunction.Ushort_To_Byte(_reward.ItemID) == (ushort)Items.ReduceBuildTimeHalfHour)
                    {
                        //黑科技
                        SceneManage.Instance.UpdatableBuildCheck();
                    }
        }
        else
        {
            // The failure path reports the request as ToServer_PVP.Misc_ChallengeResult.
            NetFailResult((byte)MsgMainType.Pvp, (byte)ToServer_PVP.Misc_ChallengeResult, result, msg);
        }
    }
}
