/*
 * Runs battle-time actions for a fight: casting area skills on defenders, finding and showing
 * units under a tile, spawning and collecting treasure drops, counting combos per tile, ending or
 * leaving a battle, faking a mission result, setting up practice troops, and running the Trojan
 * war mode. Treasure state (_TreasureID, _GoldTreasureIDS, TotalGetTreasure, GoldTreasure) is
 * reset by CreatTreasure, filled by ShowTreasure and drained by CheckTreasure.
 * SetTroopFromPracticeEducation backs up troop quantities into BeginerTroopSQuant, and
 * ExitPvpBattle and DoFake3_1 copy them back. StartTrojanWar must set levels, equipment and
 * counters before Update_Trojanwar steps TrojanWarProcess each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class FightDataManage : IGameReStart
{
    #region 自定義function 技能
    /// <summary>
    /// 設置格子範圍，及施放技能
    /// </summary>
    public void SetAreaSkillByCenterPos(RBlockPos CenterMapPos, ushort SkillID)
    {
        // The area from the previous cast is cleared first, and the center tile is always part of
        // the new area, whichever shape is then built.
        effectArea.Clear();

        effectArea.Add(CenterMapPos);

        EffectData Data = Main.TableManager.GetEffectData(SkillID);

        // Skill IDs from N3 to N4 of parameter 67 get a plus shape with arms of length Set7: for
        // Set7 = 2 that is the center plus two tiles up, down, left and right. All other skills
        // take the diamond shape built below.
        if (SkillID >= Main.TableManager.GetParm(67).N3 && SkillID <= Main.TableManager.GetParm(67).N4)
        {
            for (int i = 1; i <= Data.Set7; i++)
            {
                RBlockPos TempPos2 = new RBlockPos(CenterMapPos.X, CenterMapPos.Y + i);
                RBlockPos TempPos3 = new RBlockPos(CenterMapPos.X - i, CenterMapPos.Y);
                RBlockPos TempPos4 = new RBlockPos(CenterMapPos.X, CenterMapPos.Y - i);
                RBlockPos TempPos5 = new RBlockPos(CenterMapPos.X + i, CenterMapPos.Y);
                effectArea.Add(TempPos2);
                effectArea.Add(TempPos3);
                effectArea.Add(TempPos4);
                effectArea.Add(TempPos5);
            }
        }
        else
        {
            // Builds every tile within Manhattan distance Set7 of the center, column by column.
            // Column offset Set7 - i spans rows -i..i and is mirrored to the left when i < Set7.
            // For Set7 = 1: i = 1 gives the center column (Y-1, Y, Y+1), and i = 0 gives one tile
            // at X+1 and one at X-1.
            for (int i = Data.Set7; i >= 0; i--)
            {
                for (int j = i; j >= -i; j--)//位置由左到右 由上到下
                {
                    effectArea.Add(new RBlockPos(CenterMapPos.X + Data.Set7 - i, CenterMapPos.Y + j));

                    if (i < Data.Set7)
                    {
                        effectArea.Add(new RBlockPos(CenterMapPos.X + i - Data.Set7, CenterMapPos.Y + j));
                    }
                }
            }
        }

        // Looks up the same effect record as Data; later checks read Set2, Set3, Set4 and Set5
        // from it.
        EffectData _Data = Main.TableManager.GetEffectData(SkillID);
        // Counts how many units have taken the skill during this cast, so effect types 9 and 29
        // can stop at a per-cast limit.
        byte OKSaveryCounter = 0;

        // Only defenders are candidates. Each one is skipped if it has army type 8, lies outside
        // the area, already has this skill enabled, or is a building while Set2 equals
        // TroJan_StartBattle. Units left over must still pass the limit check, and only viewable
        // units receive the skill.
        foreach (KeyValuePair<int, BattleUnit> Items in Main.SceneManager.DefancerList)
        {
            if (Items.Value.TableData.ArmyType == 8)
            {
                continue;
            }

            bool TempClearCheck = false;
            foreach (RBlockPos TempAreaPos in effectArea)
            {
                // Buildings cover several tiles, so the area tile is tested against the building's
                // footprint. A hit here sets the flag without ending the scan.
                if (Items.Value is BuildUnit)
                {
                    BuildUnit TempBuildUnit = Items.Value as BuildUnit;

                    if (TempBuildUnit.isPointed(TempAreaPos))
                    {
                        TempClearCheck = true;
                    }
                }

                // A match on the unit's own map position is enough, so the scan over the area
                // stops here.
                if (Items.Value.MapPosition.X == TempAreaPos.X && Items.Value.MapPosition.Y == TempAreaPos.Y)
                {
                    TempClearCheck = true;
                    break;
                }
            }

            if (TempClearCheck == false)
            {
                continue;
            }

            // A unit already carrying this same skill in an enabled state is skipped and does not
            // use up a slot of the limit.
            if (Items.Value.SkillData.ID == SkillID && Items.Value.SkillData.IsEnable == true)
            {
                continue;
            }

            if (_Data.Set2 == TroJan_StartBattle && Items.Value is BuildUnit)
            {
                continue;
            }

            // For effect types 9 and 29, the limit comes from Set5 in guild story battles and from
            // Set4 otherwise, and 0 means no limit. With a limit of 2, the first two qualifying
            // defenders in list order are counted and the rest are skipped. A slot is counted even
            // when that unit then fails the Viewable check.
            switch (_Data.Set3)
            {
                case 9:
                case 29:
                    {
                        byte TempOKSaveryLimt = 0;
                        if (BattleKind == Kind.GuildStroyBattle || ExitType == ExitKind.GuildStroyBattle)
                        {
                            TempOKSaveryLimt = GlobalFunction.Int_To_Byte(_Data.Set5);
                        }
                        else
                        {
                            TempOKSaveryLimt = GlobalFunction.Int_To_Byte(_Data.Set4);
                        }
                        if (TempOKSaveryLimt > 0)
                        {
                            if (OKSaveryCounter >= TempOKSaveryLimt)
                            {
                                continue;
                            }
                            else
                            {
                                OKSaveryCounter += 1;
                            }
                        }
                    }
                    break;
            }

            if (Items.Value.Viewable)
            {
                Items.Value.SetSkillData(SkillID);
            }
        }

        // Bookkeeping depends on the skill's range. N3..N4 skills show the area light, play two
        // sounds, add N1 of parameter 67 to the bottle use count and start the dragon cooldown.
        // Guild and coin skills add 1 and reset their own cooldown. Each of these branches ends
        // with CancelCastSkill, and a skill outside all three gets none of this.
        if (SkillID >= Main.TableManager.GetParm(67).N3 && SkillID <= Main.TableManager.GetParm(67).N4)
        {
            //強化魔法開始CD
            if (Data.LightID_Area > 0)
            {
                Main.RenderManager.ShowLightObject(Data.LightID_Area, 1, GlobalFunction.GetBuildViewPosition(
                                                                                        CenterMapPos.X, CenterMapPos.Y, 1),
                                                                                        GlobalFunction.GetBuildViewPosition(
                                                                                        CenterMapPos.X, CenterMapPos.Y, 1), 0);
            }

            /************************************特殊魔法** Begin**********************************/
            Main.SoundManager.PlaySound(15);
            Main.SoundManager.PlaySound(120);
            /************************************特殊魔法** End**********************************/
            _MagicBottleUseNum += (byte)Main.TableManager.GetParm(67).N1;  //魔力瓶使用次數增加
            // The magic list is rebuilt unless both beginner checks 95 and 99 pass.
            if (!Main.BeginerManager.BeginerCheck(95) || !Main.BeginerManager.BeginerCheck(99))
            {
                Main.UIManager.UIMenuList.ReSetMagicList();   //魔力瓶。重設魔法清單
            }
            Main.UIManager.UIMenuList.SetDragonSkillLabel(SkillID);
            Main.UIManager.UIMenuList.ResetDragonSkillCD(SkillID);    //重新設置技能的CD

            Start_DragonSkillColdDwon(SkillID);

            CancelCastSkill();
        }
        else if (GlobalFunction.CheckIsGuildSkill(SkillID) == true)
        {
            _MagicBottleUseNum += 1;
            Main.UIManager.UIMenuList.ReSetMagicList();
            // Guild skill labels and cooldowns are keyed by Get_SkillCold_Tag(SkillID), not by the
            // raw skill ID.
            Main.UIManager.UIMenuList.SetDragonSkillLabel(Get_SkillCold_Tag(SkillID));
            Main.UIManager.UIMenuList.ResetGuildSkillCD(Get_SkillCold_Tag(SkillID));
            //開始CD

            CancelCastSkill();
        }
        else if (GlobalFunction.CheckIsCoinSkill(SkillID) == true)
        {
            _MagicBottleUseNum += 1;
            Main.UIManager.UIMenuList.ReSetMagicList();
            // Coin skills use the same cold tag mapping as guild skills, but reset the coin
            // cooldown instead.
            Main.UIManager.UIMenuList.SetDragonSkillLabel(Get_SkillCold_Tag(SkillID));
            Main.UIManager.UIMenuList.ResetCoinSkillCD(Get_SkillCold_Tag(SkillID));
            //開始CD

            CancelCastSkill();
        }
    }

    /// <summary>
    /// Returns the first NPC unit whose footprint covers Pos on the side named by the skill's Set8.
    /// Units already holding this skill enabled are passed over. Null comes back when nothing
    /// matches, or when Set8 is 4 or any value other than 1 to 3.
    /// </summary>
    public NPCUnit GetNPCUnitSkillByPos(RBlockPos Pos, ushort SkillID)
    {
        EffectData _Data = Main.TableManager.GetEffectData(SkillID);

        //Set8 = 強化魔法作用方 1 = 攻擊方 2 = 守擋方 3=雙方
        switch (_Data.Set8)
        {
            case 1:  //只有攻擊方--->禦敵牆
                foreach (KeyValuePair<int, BattleUnit> Items in Main.SceneManager.AttackerList)
                {
                    if (Items.Value is NPCUnit)
                    {
                        NPCUnit TempNPCUnit = (NPCUnit)Items.Value;
                        if (TempNPCUnit.isPointed(Pos))
                        {
                            //不能是施放過強化魔法的地面
                            if (TempNPCUnit.SkillData.ID != SkillID || TempNPCUnit.SkillData.IsEnable == false)
                            {
                                return TempNPCUnit;
                            }
                        }
                    }
                }
                break;
            case 2:  //只有守擋方--->暴風雨
                foreach (KeyValuePair<int, BattleUnit> Items in Main.SceneManager.DefancerList)
                {
                    if (Items.Value is NPCUnit)
                    {
                        NPCUnit TempNPCUnit = (NPCUnit)Items.Value;
                        if (TempNPCUnit.isPointed(Pos))
                        {
                            //不能是施放過強化魔法的地面
                            if (TempNPCUnit.SkillData.ID != SkillID || TempNPCUnit.SkillData.IsEnable == false)
                            {
                                return TempNPCUnit;
                            }
                        }
                    }
                }
                break;
            // When both sides are searched, defenders are checked before attackers, so a defender
            // covering Pos is returned first.
            case 3:   //雙方--->淨化魔法
                {
                    foreach (KeyValuePair<int, BattleUnit> Items in Main.SceneManager.DefancerList)
                    {
                        if (Items.Value is NPCUnit)
                        {
                            NPCUnit TempNPCUnit = (NPCUnit)Items.Value;
                            if (TempNPCUnit.isPointed(Pos))
                            {
                                //不能是施放過強化魔法的地面
                                if (TempNPCUnit.SkillData.ID != SkillID || TempNPCUnit.SkillData.IsEnable == false)
                                {
                                    return TempNPCUnit;
                                }
                            }
                        }
                    }

                    foreach (KeyValuePair<int, BattleUnit> Items in Main.SceneManager.AttackerList)
                    {
                        if (Items.Value is NPCUnit)
                        {
                            NPCUnit TempNPCUnit = (NPCUnit)Items.Value;
                            if (TempNPCUnit.isPointed(Pos))
                            {
                                //不能是施放過強化魔法的地面
                                if (TempNPCUnit.SkillData.ID != SkillID || TempNPCUnit.SkillData.IsEnable == false)
                                {
                                    return TempNPCUnit;
                                }
                            }
                        }
                    }
                }
                break;
            case 4:
                break;
        }

        return null;
    }
    #endregion
    /// <summary>
    /// Looks first among attackers, then among defenders, for an NPC unit covering Pos, and opens
    /// the unit info UI for the first one found. Its level is read from the side's troop level
    /// table, keyed by the unit's Data.ID.
    /// </summary>
    public void ShowUnitInfoUIByPos(RBlockPos Pos)
    {
        //新手訓練期間，不顯示部隊情報
        if (BeginerAmbushReplay == 1) return;

        foreach (KeyValuePair<int, BattleUnit> Items in Main.SceneManager.AttackerList)
        {
            if (Items.Value is NPCUnit)
            {
                NPCUnit TempNPCUnit = (NPCUnit)Items.Value;
                if (TempNPCUnit.isPointed(Pos))
                {
                    ushort TempEqiAID = 0;
                    ushort TempEqiBID = 0;
                    // Collects up to two equipment IDs whose TroopID matches the unit. Example:
                    // entries [troop 5/eq 7, troop 5/eq 9] for unit 5 give A = 7 at i = 0, then B
                    // = 9 at i = 1, and the UI is shown. With no match, the UI opens at the last
                    // index with both IDs 0. With an empty array the loop never runs, so no UI is
                    // shown for this unit.
                    for (int i = 0; i < _AtkPvpEqiInfoAy.Length; i++)
                    {
                        if (TempNPCUnit.Data.ID == _AtkPvpEqiInfoAy[i].TroopID)
                        {
                            if (TempEqiAID == 0)
                            {
                                TempEqiAID = _AtkPvpEqiInfoAy[i].EqiID;
                                // After the first match, the scan goes on to look for a second
                                // entry, unless this was the last element.
                                if (i < _AtkPvpEqiInfoAy.Length - 1) { continue; }
                            }
                            else if (TempEqiBID == 0)
                            {
                                TempEqiBID = _AtkPvpEqiInfoAy[i].EqiID;
                            }

                            byte CurrentTroopLv = _AttackerTroopLv[TempNPCUnit.Data.ID];
                            Main.UIManager.UIUnitInfo.SetUI(TempNPCUnit, CurrentTroopLv, TempEqiAID, TempEqiBID);
                            Main.UIManager.ShowGameUI((int)UI_NUM.UI_UNIT_INFO, true, false);
                            return;
                        }
                        else if (i == _AtkPvpEqiInfoAy.Length - 1)
                        {
                            byte CurrentTroopLv = _AttackerTroopLv[TempNPCUnit.Data.ID];
                            Main.UIManager.UIUnitInfo.SetUI(TempNPCUnit, CurrentTroopLv, TempEqiAID, TempEqiBID);
                            Main.UIManager.ShowGameUI((int)UI_NUM.UI_UNIT_INFO, true, false);
                            return;
                        }
                    }
                }
            }
        }


        // The defender search mirrors the attacker one, using _DefPvpEqiInfoAy and
        // _DefenceTroopLv.
        foreach (KeyValuePair<int, BattleUnit> Items in Main.SceneManager.DefancerList)
        {
            if (Items.Value is NPCUnit)
            {
                NPCUnit TempNPCUnit = (NPCUnit)Items.Value;
                if (TempNPCUnit.isPointed(Pos))
                {
                    ushort TempEqiAID = 0;
                    ushort TempEqiBID = 0;
                    for (int i = 0; i < _DefPvpEqiInfoAy.Length; i++)
                    {
                        if (TempNPCUnit.Data.ID == _DefPvpEqiInfoAy[i].TroopID)
                        {
                            if (TempEqiAID == 0)
                            {
                                TempEqiAID = _DefPvpEqiInfoAy[i].EqiID;
                                if (i < _DefPvpEqiInfoAy.Length - 1) { continue; }
                            }
                            else if (TempEqiBID == 0)
                            {
                                TempEqiBID = _DefPvpEqiInfoAy[i].EqiID;
                            }

                            byte CurrentTroopLv = _DefenceTroopLv[TempNPCUnit.Data.ID];
                            Main.UIManager.UIUnitInfo.SetUI(TempNPCUnit, CurrentTroopLv, TempEqiAID, TempEqiBID);
                            Main.UIManager.ShowGameUI((int)UI_NUM.UI_UNIT_INFO, true, false);
                            return;
                        }
                        else if (i == _DefPvpEqiInfoAy.Length - 1)
                        {
                            byte CurrentTroopLv = _DefenceTroopLv[TempNPCUnit.Data.ID];
                            Main.UIManager.UIUnitInfo.SetUI(TempNPCUnit, CurrentTroopLv, TempEqiAID, TempEqiBID);
                            Main.UIManager.ShowGameUI((int)UI_NUM.UI_UNIT_INFO, true, false);
                            return;
                        }
                    }
                }
            }
        }
    }

    #region 魔力包
    /// <summary>
    /// Reseeds the battle random generator from _NowBattleRandomSeed, so the drop rolls in
    /// ShowTreasure follow from that stored seed. It also forgets all tracked treasure; it does not
    /// reset TotalGetTreasure or GoldTreasure.
    /// </summary>
    public void CreatTreasure()
    {
        GlobalFunction.RandomSeed = _NowBattleRandomSeed;

        _TreasureID.Clear();
        _GoldTreasureIDS.Clear();
    }

    public void ShowTreasure(int UnitID, RBlockPos Pos, byte Size)
    {
        //全部的魔力包產生次數達到全部數量後，不再產生魔力包
        if (_TreasureID.Count + TotalGetTreasure >= _TotalTreasure)
        {
            return;
        }

        // Picks the first table whose level cap N2 is at or above the dragon level, and falls back
        // to Parm0. Example: level 50 with caps 45 and 54 selects Parm2.
        RParm Parm0 = Main.TableManager.GetParm(39);    //預設的机率
        RParm Parm1 = Main.TableManager.GetParm(40);    //45级以下的机率
        RParm Parm2 = Main.TableManager.GetParm(41);    //46～54级的机率
        RParm Parm3 = Main.TableManager.GetParm(42);    //55级的机率
        RParm Rate = Parm0;
        if (Main.SaveData.DrogenLv <= Parm1.N2)
        {
            Rate = Parm1;
        }
        else if (Main.SaveData.DrogenLv <= Parm2.N2)
        {
            Rate = Parm2;
        }
        else if (Main.SaveData.DrogenLv <= Parm3.N2)
        {
            Rate = Parm3;
        }

        // Rolls 0..100. A roll up to N3 gives type 2, or type 1 once when HasLoserSavior is set,
        // clearing that flag. A roll up to N3 + N4 gives type 1, and anything higher gives no
        // drop. Example with N3 = 10 and N4 = 5: a roll of 7 gives type 2, 13 gives type 1, and 20
        // gives nothing.
        int RandomPercent = GlobalFunction.BattleRandom(0, 101); //0~100
        byte TempProbabilityType = 0;


        if (RandomPercent <= Rate.N3)
        {
            if (!HasLoserSavior)
            {
                TempProbabilityType = 2;
            }
            else
            {
                TempProbabilityType = 1;
                HasLoserSavior = false;
            }
        }
        else if (RandomPercent <= Rate.N3 + Rate.N4)
        {
            TempProbabilityType = 1;
        }

        if (TempProbabilityType == 0)
        {
            return;
        }

        // Two more battle rolls offset the drop inside the unit's Size-by-Size footprint. These
        // extra rolls also advance the seeded sequence.
        byte SelectProficiencyType = GlobalFunction.Int_To_Byte(GlobalFunction.BattleRandom(0, Size));
        byte SelectFood = GlobalFunction.Int_To_Byte(GlobalFunction.BattleRandom(0, Size));

        Pos.X += SelectProficiencyType;
        Pos.Y += SelectFood;

        int TempTreasureKey = 0;

        // Type 1 becomes a gold chest (unit 224) only while gold chests on the field plus those
        // collected stay below _TotalGoldTreasure. Otherwise, as with type 2, a normal pack (unit
        // 223) is placed.
        if (TempProbabilityType == 1 && _GoldTreasureIDS.Count + GoldTreasure < _TotalGoldTreasure)
        {
            TempTreasureKey = Main.SceneManager.AddSceneTreasureUnit(224, Pos.X, Pos.Y);    //金色寶箱
            _GoldTreasureIDS.Add(TempTreasureKey);
        }
        else
        {
            TempTreasureKey = Main.SceneManager.AddSceneTreasureUnit(223, Pos.X, Pos.Y);    //一般魔力包
        }

        // The tile is stored under the scene key so CheckTreasure can find the drop by exact
        // position.
        _TreasureID.Add(TempTreasureKey, Pos);

        // The beginner step 31 prompt is not triggered during a replay.
        if (BattleKind != Kind.Replay)
        {
            if (Main.BeginerManager.BeginerCheck(31))
            {
                Main.BeginerManager.BeginerDo(31, false, Pos.X, Pos.Y);
            }
        }
    }
    /// <summary>
    /// Collects every treasure on tile Pos. Every matching key is removed from _TreasureID after
    /// the loop, because the dictionary cannot be changed while it is being iterated. A key
    /// of 0 is treated as "nothing found".
    /// </summary>
    private bool CheckTreasure(RBlockPos Pos)
    {
        bool Result = false;

        int DeathAgentTreasureID = 0;
        List<int> TempFoundTreasureIDs = new List<int>();
        foreach (KeyValuePair<int, RBlockPos> Itmes in _TreasureID)
        {
            Vector3 TempViewPosition;
            // Only a drop on exactly the same tile is collected; several drops on one tile are all
            // collected in a single call.
            if (Itmes.Value.X != Pos.X) { continue; }
            if (Itmes.Value.Y != Pos.Y) { continue; }

            DeathAgentTreasureID = Itmes.Key;
            TempFoundTreasureIDs.Add(DeathAgentTreasureID);
            TempViewPosition = GlobalFunction.GetSceneViewPosition(Pos.X, Pos.Y, 1);
            if (BattleKind != Kind.Replay)
            {
                Main.RenderManager.ShowLightObject(GlobalFunction.GetUpgradeAndHPPlusLightID_BySize(1), 1, TempViewPosition, TempViewPosition, 0);
            }
            Main.SceneManager.RemoveSceneUnit(DeathAgentTreasureID);

            if (BattleKind != Kind.Replay)
            {
                Main.SoundManager.PlaySound(17);

            }
            //寶箱分兩種，金色寶箱 和一般的魔力包
            if (_GoldTreasureIDS.Contains(DeathAgentTreasureID))
            {
                // A gold chest is counted and removed from the gold set here. Its _TreasureID
                // entry is removed after the loop.
                GoldTreasure += 1; //拿到一個金色寶箱
                _GoldTreasureIDS.Remove(DeathAgentTreasureID);
            }

            // Every pickup adds to TotalGetTreasure, which together with the drops still on the
            // field caps further spawns in ShowTreasure.
            TotalGetTreasure += 1; //拿到的寶箱總數

            if (Main.BeginerManager.BeginerCheck(31))
            {
                Main.BeginerManager.BeginerFinish(0);
            }
        }

        if (DeathAgentTreasureID != 0)
        {
            foreach (int TempFoundID in TempFoundTreasureIDs)
            {
                _TreasureID.Remove(TempFoundID);
            }
            Result = true;
        }

        return Result;
    }
    #endregion

    public void AddCombo(byte X, byte Y)
    {
        if (X < 0) { return; }
        // The combo grid is 24 by 24; coordinates of 24 or more are ignored and not counted.
        if (X >= 24) { return; }
        if (Y < 0) { return; }
        if (Y >= 24) { return; }

        // TotalCombo counts every accepted hit. A tile's entry is reused if one exists; otherwise
        // a free entry marked (255, 255) is cleared and claimed; only when neither exists is a new
        // RComboData appended.
        TotalCombo += 1;
        for (int i = 0; i < _ComboList.Count; i++)
        {
            if (_ComboList[i].PosX != X) { continue; }
            if (_ComboList[i].PosY != Y) { continue; }

            _ComboList[i].AddCombo();
            return;
        }

        for (int i = 0; i < _ComboList.Count; i++)
        {
            if (_ComboList[i].PosX != 255) { continue; }
            if (_ComboList[i].PosY != 255) { continue; }

            _ComboList[i].Clear();
            _ComboList[i].SetPos(X, Y);
            _ComboList[i].AddCombo();
            return;
        }

        RComboData tempNC = new RComboData();
        tempNC.NewCombo();
        tempNC.SetPos(X, Y);
        tempNC.AddCombo();
        _ComboList.Add(tempNC);
    }

    #region 攻防狀態控制
    /// <summary>
    /// Ends the battle as a loss (FinishBattle(false)) only while in Battle status outside a
    /// replay, and only once no troop is alive. Unless NoTroopNumber is set, it also waits until
    /// the total quantity and slots 72, 73 and 74 are all zero.
    /// </summary>
    public void CheckFinishBattle()
    {
        if (ManageStatus != status.Battle) { return; }

        if (BattleKind == Kind.Replay) { return; }

        //場上還有部隊
        if (AliveTroopNumber > 0) { return; }

        if (NoTroopNumber == false)
        {
            //剩餘兵力
            if (Main.SaveData.TroopS.Quant.TotalQuant > 0) { return; }
            //狂戰士剩餘兵力           
            if (Main.SaveData.TroopS.Quant[72] > 0) { return; }
            //狙擊手剩餘兵力             
            if (Main.SaveData.TroopS.Quant[73] > 0) { return; }
            //鋼鐵人剩餘兵力                  
            if (Main.SaveData.TroopS.Quant[74] > 0) { return; }
        }

        FinishBattle(false);
    }

    /// <summary>
    /// PVP, alliance, guild story and other kinds leave through a network message.
    /// </summary>
    public void ExitPvpBattle()
    {
        if (_BattleKind == Kind.PVP)
        {
            Main.NetManage.SendMsg_003_021();
        }
        else if (_BattleKind == Kind.Education)
        {
            // Education battles end locally, without a message. For technique missions, the
            // quantities that SetTroopFromPracticeEducation saved are copied back first.
            if (GlobalFunction.CheckTechEducationMission(_NowID))
            {
                //恢复玩家兵力资料
                for (int i = 0; i < Main.SaveData.TroopS.Quant.Length; i++)
                {
                    Main.SaveData.TroopS.Quant[i] = BeginerTroopSQuant[i];
                }

                Main.BeginerManager.ClearFightEducation();
            }
            PvpStatus = PvpKind.None;
            EndBattle();
        }
        else if (_BattleKind == Kind.Alliance)
        {
            Main.NetManage.SendMsg_014_006(_NowID);
        }
        else if (_BattleKind == Kind.GuildStroyBattle)
        {
            Main.NetManage.SendMsg_003_027();
        }
        else
        {
            Main.NetManage.SendMsg_003_003(_NowID);
        }
    }

    public void BossDying()
    {
        // Both boss phases reset _ShowCount so the next display sequence counts from zero.
        _ShowCount = 0;
        _ManageStatus = status.BossDying;
    }

    public void BossDyingOver()
    {
        _ShowCount = 0;
        _ManageStatus = status.BossDyingOver;
    }
    #endregion

    #region 假資料顯示
    /// <summary>
    /// Builds a local battle result without a server reply. tempA holds old and new values for the
    /// result screen, and tempB holds absolute new totals that are applied to the save. On a loss,
    /// both keep the current values, so nothing is gained.
    /// </summary>
    public void DoFake3_1(byte aMissionID, bool aIsWin)
    {
        if (aIsWin)
        {
            RDBFlagTmpType tempD = new RDBFlagTmpType();
            tempD.EvntID = 10001;
            // A win raises the temporary status of event 10001 by 4 over its current value.
            tempD.EvntStatus = Main.SaveData.FlagS.GetFlagT_Info(10001).EvntStatus + 4;
            Main.SaveData.FlagS.SetFlag_Temporary(tempD);
        }

        MissionData mData = Main.TableManager.GetMissionData(aMissionID);
        RClinet_Reward tempA = new RClinet_Reward();
        #region S 最主要給客戶短的獎勵格式
        tempA.AddPoint = 0;
        tempA.Food = mData.Food;
        tempA.Stone = mData.Stone;
        // NewMoney is current gold plus the mission's money, for example 1000 + 200 = 1200, while
        // OldMoney keeps 1000 for the display.
        tempA.NewMoney = Main.SaveData.Gold + mData.Money;
        tempA.OldMoney = Main.SaveData.Gold;

        tempA.OldLV = Main.SaveData.Lv;
        tempA.NewLV = Main.SaveData.Lv;


        tempA.OldExp = Main.SaveData.Exp;
        tempA.NewExp = Main.SaveData.Exp;

        if (aIsWin == false)
        {
            tempA.AddPoint = 0;
            tempA.Food = 0;
            tempA.Stone = 0;
            tempA.NewMoney = Main.SaveData.Gold;
            tempA.OldMoney = Main.SaveData.Gold;

            tempA.OldLV = Main.SaveData.Lv;
            tempA.NewLV = Main.SaveData.Lv;


            tempA.OldExp = Main.SaveData.Exp;
            tempA.NewExp = Main.SaveData.Exp;
        }
        #endregion

        RNet_Reward tempB = new RNet_Reward();
        #region S 本機獎勵資料
        tempB.Food = Main.SaveData.Food + mData.Food;
        tempB.Stone = Main.SaveData.Stone + mData.Stone;
        tempB.Money = Main.SaveData.Gold + mData.Money;

        tempB.LV = Main.SaveData.Lv;
        tempB.Exp = Main.SaveData.Exp;

        // A one-element treasure array with a default entry is attached to the reward.
        tempB.TreasureS = new RNet_Reward_Treasure[1];
        #endregion

        if (aIsWin == false)
        {
            tempB.Food = Main.SaveData.Food;
            tempB.Stone = Main.SaveData.Stone;
            tempB.Money = Main.SaveData.Gold;
        }

        #region 最後用來執行與本機資料的比對與修正信息處理
        // A win marks the mission passed with rank 3 and adds a beginner win. The best result is
        // computed only while beginner check 99 passes and the mission ID is 5 or lower.
        if (aIsWin)
        {
            //是否必須實際運算最佳戰鬥結果
            if (Main.BeginerManager.BeginerCheck(99))
            {
                //限制只有五關以前
                if (aMissionID <= 5)
                {
                    Main.FightDataManager.MakeBestFightResult();
                }
            }

            Main.SaveData.SetMissionPassed(aMissionID);
            Main.SaveData.SetMissionRank(aMissionID, 3);
            Main.BeginerManager.AddBattleWinCount();  //新手戰鬥勝利次數加一
        }
        #endregion

        Main.SaveData.GetBattleRewardByTreasure(tempB, false);

        Main.FightDataManager.ShowBattleCount(tempA);

        // Troop quantities are overwritten from BeginerTroopSQuant whatever the mission, and the
        // magic bottle count is reset to the role's initial value.
        for (int i = 0; i < Main.SaveData.TroopS.Quant.Length; i++)
        {
            Main.SaveData.TroopS.Quant[i] = BeginerTroopSQuant[i];
        }
        Main.SaveData.MagicBottleNum = GlobalFunction.Int_To_Byte(Main.TableManager.CreateRoleInit.Base.MagicBottle);
    }

    //技巧訓練 試前先將玩家的兵力數放到資料夾中
    private void SetTroopFromPracticeEducation(int missionId)
    {
        // Only technique training missions go on. For them, every troop quantity is first saved
        // into BeginerTroopSQuant and set to zero, so only the fixed practice army below is
        // available.
        if (GlobalFunction.CheckTechEducationMission(missionId) == false)
        {
            return;
        }

        for (int i = 0; i < Main.SaveData.TroopS.Quant.Length; i++)
        {
            BeginerTroopSQuant[i] = Main.SaveData.TroopS.Quant[i];
            Main.SaveData.TroopS.Quant[i] = 0;
        }
        // Each mission from 112 to 119 sets its own fixed army, for example mission 113 gives 10
        // of slot 1 and 10 of slot 26. Any other technique mission is left with zero troops.
        switch (missionId)
        {

            case 112:
                Main.SaveData.TroopS.Quant[1] = 10;
                break;
            case 113:
                Main.SaveData.TroopS.Quant[1] = 10;
                Main.SaveData.TroopS.Quant[26] = 10;
                break;
            case 114:
                Main.SaveData.TroopS.Quant[6] = 10;
                Main.SaveData.TroopS.Quant[26] = 2;
                break;
            case 115:
                Main.SaveData.TroopS.Quant[11] = 10;
                break;
            case 116:
                Main.SaveData.TroopS.Quant[16] = 10;
                Main.SaveData.TroopS.Quant[1] = 3;
                break;
            case 117:
                Main.SaveData.TroopS.Quant[1] = 10;
                Main.SaveData.TroopS.Quant[6] = 10;
                Main.SaveData.TroopS.Quant[11] = 10;
                Main.SaveData.TroopS.Quant[31] = 5;
                break;
            case 118:
                Main.SaveData.TroopS.Quant[11] = 5;
                Main.SaveData.TroopS.Quant[21] = 10;
                break;
            case 119:
                Main.SaveData.TroopS.Quant[1] = 10;
                Main.SaveData.TroopS.Quant[6] = 10;
                Main.SaveData.TroopS.Quant[11] = 10;
                Main.SaveData.TroopS.Quant[36] = 1;
                break;


        }
    }
    #endregion

    #region 增加派兵數相關
    //增加派兵數
    public void AddSendTroopNumber()
    {
        // Adds N2 of parameter 69 to the send limit and subtracts N1 gold; this method itself does
        // not check the gold balance.
        _SendTroopNumber += Main.TableManager.GetParm(69).N2;
        Main.SaveData.Gold -= Main.TableManager.GetParm(69).N1;
    }
    #endregion

    #region Trojanwar - 木馬屠城
    //===============================================================================
    public void StartTrojanWar(RNet_TrojanPvpInfo[] aPvpInfo)
    {
        // The Trojan war field is always the map of mission 152. aPvpInfo[0] is the attacker and
        // aPvpInfo[1] the defender.
        RDBMap mapPassed = GlobalFunction.ConvertMissionMap(Main.MissionManager.GetMissionData(152));
        Main.SceneManager.LoadCityData(mapPassed);

        RNet_TrojanPvpInfo tmpAtk = aPvpInfo[0];
        RNet_TrojanPvpInfo tmpDef = aPvpInfo[1];
        _AttackerTroopLv = tmpAtk.GetTroopLv();
        _DefenceTroopLv = tmpDef.GetTroopLv();

        // Replay versions 100 and 101 skip the equipment copy. Other versions copy entries by
        // index, so the target arrays need at least as many slots as those received.
        switch (ReplayVersion)
        {
            case 100:
            case 101:
                break;
            default:

                RNet_PvpEqiInfo[] arrayEqInfo = tmpAtk.GetEqInfoAy();
                for (int i = 0; i < arrayEqInfo.Length; i++)
                {
                    AtkPvpEqiInfoAy[i] = arrayEqInfo[i];
                }

                arrayEqInfo = tmpDef.GetEqInfoAy();
                for (int i = 0; i < arrayEqInfo.Length; i++)
                {
                    DefPvpEqiInfoAy[i] = arrayEqInfo[i];
                }
                break;
        }

        SetBattleBuff();

        ShowTrojanWar(tmpAtk, tmpDef);

        // Frame, wave and speed counters must be reset here, because TrojanWarBattleTime and
        // Update_Trojanwar read them from the next frame on. The HP bar starts at half.
        TrojanStatus = TrojanwarStatusList.Start;
        _FrameCount = 0;
        Trojan_FrameCount = 0;
        Trojan_WaveCount = 0;
        Trojan_PlaySpeed = 1;
        Main.UIManager.UIBattleTime.Slider_RedHP.sliderValue = 0.5f;

        // The seed comes from UnityEngine.Random.Range(0, 10000), which gives 0..9999 for ints,
        // not from a stored battle seed.
        GlobalFunction.RandomSeed = UnityEngine.Random.Range(0, 10000);
        GlobalFunction.FocusOnBlock(new RBlockPos(11, 2));
    }

    public int TrojanWarBattleTime
    {
        get
        {
            // Counts down from 2400 frames and stops at 0. Example: at frame 400 it returns 2000,
            // and at frame 2500 it returns 0.
            int Result = 2400 - _FrameCount;
            if (Result < 0) { Result = 0; }
            return Result;
        }
    }

    private void Trojan_SendWave(RNet_TrojanBattleInfo aInfo, bool aIsAtk)
    {
        byte PosX = 10;
        // Attackers enter on rows 0 and 1, defenders on rows 6 and 7, starting at column 10.
        byte PosY = (byte)(aIsAtk == false ? 6 : 0);

        if (aInfo.GeneralSId == 0)
        {
            // Without a general, six tiles are filled, columns 10 to 12 by two rows. For i = 3
            // that is column 11, row PosY + 1. Each tile gets two units, so 12 units in all, and
            // the dirty limit is set to 6.
            for (int i = 0; i < 6; i++)
            {
                byte TempPosx = (byte)(PosX + i / 2);
                byte TempPosY = (byte)((i % 2) + PosY);

                Trojan_AddTroop(aInfo.TroopId, TempPosx, TempPosY, aIsAtk);
            }

            if (aIsAtk)
            {
                Trojan_DirtyLimit_Atk = 6;
            }
            else
            {
                Trojan_DirtyLimit_Def = 6;
            }
        }
        else
        {
            // With a general, troops take columns 10 and 12 and the general stands at column 11
            // between them, with a dirty limit of 1.
            Trojan_AddTroop(aInfo.TroopId, 10, PosY, aIsAtk);
            Trojan_AddTroop(aInfo.TroopId, 12, PosY, aIsAtk);
            Main.SceneManager.AddGeneral(aInfo.GenerateGeneral(), 11, PosY, aIsAtk);

            if (aIsAtk)
            {
                Trojan_DirtyLimit_Atk = 1;
            }
            else
            {
                Trojan_DirtyLimit_Def = 1;
            }
        }
    }

    private void Trojan_AddTroop(byte aUnitID, byte aPosX, byte aPosY, bool aIsAtk)
    {
        // Adds two units on the same tile. Only attacker units are counted in AliveTroopNumber,
        // which CheckFinishBattle reads.
        for (int j = 0; j < 2; j++)
        {
            if (aIsAtk)
            {
                Main.SceneManager.AddNPCUnit_Atk(aUnitID, aPosX, aPosY, null);
                AliveTroopNumber += 1;
            }
            else
            {
                Main.SceneManager.AddNPCUnit_Def(aUnitID, aPosX, aPosY, 0, aPosX, aPosY, 0, 0);
            }
        }
    }
    //===============================================================================
    public void Update_Trojanwar()
    {
        // Runs TrojanWarProcess Trojan_PlaySpeed times per call, so speed 2 advances two steps per
        // frame and speed 0 pauses the battle.
        if (BattleKind != Kind.Trojanwar) { return; }

        for (int i = 0; i < Trojan_PlaySpeed; i++)
        {
            TrojanWarProcess();
        }
    }

    public void RefreshHPBar()
    {
        float AtkValue = 0;
        foreach (KeyValuePair<int, BattleUnit> Items in Main.SceneManager.AttackerList)
        {
            AtkValue += Items.Value.Data.NowHP;
        }

        float DefValue = 0;
        foreach (KeyValuePair<int, BattleUnit> Items in Main.SceneManager.DefancerList)
        {
            DefValue += Items.Value.Data.NowHP;
        }

        // The bar target is the defenders' share of the total current HP. Example: attackers 300
        // and defenders 100 give 0.25. When both totals are 0, the float division gives NaN.
        Main.UIManager.UIBattleTime.Trojan_targetValue = DefValue / (DefValue + AtkValue);
    }
    //===============================================================================
    #endregion
}
