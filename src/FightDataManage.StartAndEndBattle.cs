/*
 * Runs a battle from setup to teardown as a state machine held in _ManageStatus. The boss and
 * dragon-skill show handlers move the camera, lock or unlock touch input and step the status on.
 * StartBattle sets up the UI and troop limits for each battle kind, resets the counters and seeds
 * the routing from the start block. FinishBattle records the end in the replay data. The
 * Show*Count methods act only while the status is WaitData and move it to BattleCount, and
 * EndBattle clears the data and picks the scene to return to. AddDeadingList and AddRebelList
 * queue unit IDs, and DoRebel_Again later moves each queued rebel to the opposite side.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class FightDataManage : IGameReStart
{
    /// <summary>
    /// Keeps the camera on the map end point and touch locked, and sets message style 0. Outside
    /// replays it runs beginner step 6 when BeginerCheck(6) passes, so playback never triggers that
    /// step.
    /// </summary>
    void ShowingBossEffect()
    {
        GlobalFunction.FocusOnBlock(Main.SceneManager.EndPoint);
        Main.ContralManager.IsLockTouch = true;
        UI_BattleMessage.SetUIStyle(0);
        if (_BattleKind != Kind.Replay && Main.BeginerManager.BeginerCheck(6))
        {
            Main.BeginerManager.BeginerDo(6);
        }
    }

    /// <summary>
    /// Same camera focus and touch lock as the boss show, plus SetMaxCameraSize(false) for the end
    /// of the boss intro.
    /// </summary>
    void EndShowBossEffect()
    {
        GlobalFunction.FocusOnBlock(Main.SceneManager.EndPoint);
        Main.ContralManager.IsLockTouch = true;
        Main.ContralManager.SetMaxCameraSize(false);
    }

    /// <summary>
    /// Focuses on the end point with touch locked and calls SetMapCamera(true, true) while the boss
    /// death is watched.
    /// </summary>
    void WatchingBossDie()
    {
        GlobalFunction.FocusOnBlock(Main.SceneManager.EndPoint);
        Main.ContralManager.IsLockTouch = true;
        GlobalFunction.SetMapCamera(true, true);
    }
    
    /// <summary>
    /// Chooses one of three paths from the effect row of DragonSkillStatus. If LightID_ALL is
    /// positive, it locks touch, shows message style 5 and leaves _ManageStatus unchanged, so
    /// ShowingDragonSkillEffect ends the show later. With an area light, a targeted hero and skill
    /// and a MagicNode troop, it plays the area light at that troop and goes straight to
    /// ShowDragonSkillEnd. Otherwise it skips to ShowDragonSkillEnd with touch unlocked.
    /// </summary>
    void StartDragonSkillEffect()
    {
        // An invalid skill ID returns with the status, the touch lock and _ShowCount all left as
        // they were.
        if (!GlobalFunction.CheckSkillID(DragonSkillStatus))
            return;
        EffectData SkillData = Main.TableManager.GetEffectData(DragonSkillStatus);
        if (SkillData.LightID_ALL > 0)
        {
            // _ShowCount starts from 0 here, so ShowingDragonSkillEffect waits until it becomes
            // positive before it ends the show.
            _ShowCount = 0;
            Main.ContralManager.IsLockTouch = true;
            UI_BattleMessage.SetUIStyle(5);
        }
        else if (_Target_HeroID > 0 && _Target_SkillID > 0 && SkillData.LightID_Area > 0 && MagicNode.TroopID > 0)
        {
            // The unit comes from MagicNode.TroopID, which StartBattle clears to 0. Both position
            // arguments of ShowLightObject are the same view point, built from the unit's map X
            // and Y with a third argument of 1.
            TerrainUnit battleUnit = Main.SceneManager.GetRoadObject(MagicNode.TroopID);
            Main.RenderManager.ShowLightObject(SkillData.LightID_Area, 1, GlobalFunction.GetBuildViewPosition(battleUnit.getMapPosition().X, battleUnit.getMapPosition().Y, 1), GlobalFunction.GetBuildViewPosition(battleUnit.getMapPosition().X, battleUnit.getMapPosition().Y, 1), 0);
            Main.ContralManager.IsLockTouch = false;
            _ShowCount = 0;
            _ManageStatus = status.ShowDragonSkillEnd;
        }
        else
        {
            Main.ContralManager.IsLockTouch = false;
            _ShowCount = 0;
            _ManageStatus = status.ShowDragonSkillEnd;
        }
    }

    /// <summary>
    /// Acts only in the ShowDragonSkill state and only for skills with LightID_ALL above 0. Once
    /// _ShowCount is positive, it sets message style 0, resets the count and moves to
    /// ShowDragonSkillEnd. Touch stays locked until EndShowDragonSkillEffect releases it.
    /// </summary>
    void ShowingDragonSkillEffect()
    {
        if (_ManageStatus != status.ShowDragonSkill)
            return;
        if (Main.TableManager.GetEffectData(DragonSkillStatus).LightID_ALL > 0)
        {
            if (_ShowCount > 0)
            {
                Main.ContralManager.IsLockTouch = true;
                UI_BattleMessage.SetUIStyle(0);
                _ShowCount = 0;
                _ManageStatus = status.ShowDragonSkillEnd;
            }
        }
    }

    /// <summary>
    /// Applies the dragon skill's effect, then returns the manager to Battle with touch unlocked.
    /// An invalid skill ID or a game status other than Battle returns early and skips those resets,
    /// so _ManageStatus stays at its previous value.
    /// </summary>
    void EndShowDragonSkillEffect()
    {
        if (!GlobalFunction.CheckSkillID(DragonSkillStatus))
            return;
        if (Main.GameStatus != EGameStatus.Battle)
        {
            return;
        }
        EffectData SkillData = Main.TableManager.GetEffectData(DragonSkillStatus);
        // Kinds 3, 5, 6 and 7 share one path and kind 4 only sets the manual status. Any other
        // kind changes nothing before the resets at the end.
        switch (SkillData.Kind)
        {
            case 3:
            case 5:
            case 6:
            case 7:
                // Set3 of 21 spawns Set4 boss soldiers of type Set5: at the end point for Type 5,
                // at the start position for Type 4, and none for other types. The (byte) cast
                // keeps only the low 8 bits of Set5. Example: Type 5, Set4 3, Set5 2 gives three
                // calls of AddBossUnit_Soldier(2, EndPoint, true, 1). This branch leaves both
                // skill status fields unchanged.
                if (SkillData.Set3 == 21)
                {
                    if (SkillData.Type == 5)
                    {
                        for (int i = 0; i < SkillData.Set4; i++)
                        {
                            Main.SceneManager.AddBossUnit_Soldier((byte)SkillData.Set5, Main.SceneManager.EndPoint.X, Main.SceneManager.EndPoint.Y, true, 1);
                        }
                    }
                    else if (SkillData.Type == 4)
                    {
                        for (int i = 0; i < SkillData.Set4; i++)
                        {
                            Main.SceneManager.AddBossUnit_Soldier((byte)SkillData.Set5, Main.SceneManager.StartPos.X, Main.SceneManager.StartPos.Y, true, 1);
                        }
                    }
                }
                else
                {
                    // Counts the units given the skill under a Set3 cap of 9 or 29. It starts at 0
                    // on each call and only Set8 cases 1 and 2 use it.
                    int AddCount = 0;
                    // Units receive the skill only while DragonSkillManualStatus is 0. Once a
                    // manual status is held from an earlier pass, only the Set2 switch below runs.
                    if (DragonSkillManualStatus == 0)
                    {
                        // Set8 picks the targets: 1 for attackers, 2 for defenders, 3 for both
                        // lists in full, and 4 for one boss among the defenders. Any other value
                        // targets no one.
                        switch (SkillData.Set8)
                        {
                            case 1:
                                foreach (KeyValuePair<int, BattleUnit> Troop in Main.SceneManager.AttackerList)
                                {
                                    // With Set2 equal to 20, building units are skipped and never
                                    // receive the skill.
                                    if (Troop.Value is BuildUnit)
                                    {
                                        switch (SkillData.Set2)
                                        {
                                            case 20:
                                                continue;
                                        }
                                    }
                                    // For Set3 of 9 or 29, the cap comes from Set5 in guild story
                                    // battles and from Set4 otherwise, and 0 means no cap.
                                    // Example: a cap of 2 and five attackers gives the first two
                                    // enumerated troops the skill. AddCount then reaches 2 and the
                                    // other three are skipped.
                                    switch (SkillData.Set3)
                                    {
                                        case 9:
                                        case 29:
                                            byte SetCount = 0;
                                            if (BattleKind == Kind.GuildStroyBattle || ExitType == ExitKind.GuildStroyBattle)
                                            {
                                                SetCount = GlobalFunction.Int_To_Byte(SkillData.Set5);//*攻
                                            }
                                            else
                                            {
                                                SetCount = GlobalFunction.Int_To_Byte(SkillData.Set4);//*守
                                            }
                                            if (SetCount > 0)
                                            {
                                                // Here continue moves the foreach on to the next
                                                // troop, skipping SetSkillData. The break below only
                                                // leaves the inner switch, so uncapped or counted
                                                // troops still get the skill.
                                                if (AddCount >= SetCount)
                                                    continue;
                                                AddCount++;
                                            }
                                            break;
                                    }
                                    Troop.Value.SetSkillData(DragonSkillStatus);
                                }
                                break;
                            case 2:
                                // Mirrors case 1 over the defender list, with the same building
                                // skip and the same cap.
                                foreach (KeyValuePair<int, BattleUnit> Troop in Main.SceneManager.DefancerList)
                                {
                                    if (Troop.Value is BuildUnit)
                                    {
                                        switch (SkillData.Set2)
                                        {
                                            case 20:
                                                continue;
                                        }
                                    }

                                    switch (SkillData.Set3)
                                    {
                                        case 9:
                                        case 29:
                                            byte SetCount = 0;
                                            if (BattleKind == Kind.GuildStroyBattle || ExitType == ExitKind.GuildStroyBattle)
                                            {
                                                SetCount = GlobalFunction.Int_To_Byte(SkillData.Set5);//*攻
                                            }
                                            else
                                            {
                                                SetCount = GlobalFunction.Int_To_Byte(SkillData.Set4);//*守
                                            }
                                            if (SetCount > 0)
                                            {
                                                if (AddCount >= SetCount)
                                                    continue;
                                                AddCount++;
                                            }
                                            break;
                                    }
                                    Troop.Value.SetSkillData(DragonSkillStatus);
                                }
                                break;
                            case 3:
                                foreach (KeyValuePair<int, BattleUnit> Troop in Main.SceneManager.AttackerList)
                                {
                                    Troop.Value.SetSkillData(DragonSkillStatus);
                                }
                                foreach (KeyValuePair<int, BattleUnit> Troop in Main.SceneManager.DefancerList)
                                {
                                    Troop.Value.SetSkillData(DragonSkillStatus);
                                }
                                break;
                            case 4:
                                foreach (KeyValuePair<int, BattleUnit> Troop in Main.SceneManager.DefancerList)
                                {
                                    // Only the first boss met in the defender dictionary's
                                    // enumeration gets the skill, and the break then leaves the
                                    // foreach.
                                    if (Troop.Value.IsBoss)
                                    {
                                        Troop.Value.SetSkillData(DragonSkillStatus);
                                        break;
                                    }
                                }
                                break;
                        }
                    }

                    // Set2 decides the manual status kept after this pass: 14, 15, 16, 19 and 21
                    // are copied as they are, and 20 stores TroJan_StartBattle. Any other value
                    // clears both the manual status and DragonSkillStatus. Example: Set2 of 15
                    // stores 15, so a later pass with this skill skips the targeting block.
                    switch (SkillData.Set2)
                    {
                        case 14:
                            DragonSkillManualStatus = 14;
                            break;
                        case 15:
                            DragonSkillManualStatus = 15;
                            break;
                        case 16:
                            DragonSkillManualStatus = 16;
                            break;
                        case 19:
                            DragonSkillManualStatus = 19;
                            break;
                        case 20:
                            DragonSkillManualStatus = TroJan_StartBattle;
                            break;
                        case 21:
                            DragonSkillManualStatus = 21;
                            break;
                        default:
                            DragonSkillManualStatus = 0;
                            DragonSkillStatus = 0;
                            break;
                    }
                }
                break;
            case 4:
                // Kind 4 gives no units the skill. Only Set2 values 14, 15 and 16 are kept, and
                // anything else, including 19, 20 and 21, clears both status fields.
                switch (SkillData.Set2)
                {
                    case 14:
                        DragonSkillManualStatus = 14;
                        break;
                    case 15:
                        DragonSkillManualStatus = 15;
                        break;
                    case 16:
                        DragonSkillManualStatus = 16;
                        break;
                    default:
                        DragonSkillManualStatus = 0;
                        DragonSkillStatus = 0;
                        break;
                }
                break;
        }


        // Every path that gets past the two early returns ends here, whatever the kind.
        _ShowCount = 0;
        _ManageStatus = status.Battle;
        Main.ContralManager.IsLockTouch = false;
    }


    //派兵
    public void StartBattle()
    {
        // The battle kind decides the troop limit and panels. Replays take _SendTroopNumber from
        // the replay. Education changes it only when the tech mission check passes, and Trojan war
        // keeps whatever value it already had. Other kinds use the saved Max_TroopAttack.
        if (_BattleKind == Kind.Replay)
        {
            UI_BattleTime.SetUIStyle(2);
            _SendTroopNumber = _Replay.Max_TroopAttack;

            // The local player's name is always passed first. The flag is true when the player was
            // the attacker of the replay and false when they were the defender.
            if (_Replay.Atk.UserID == Main.SaveData.PlayerID)
            {
                Main.UIManager.UIBattleTime.Set_VS_Name(_Replay.Atk.GameName, _Replay.Def.GameName, true, 1);
            }
            else
            {
                Main.UIManager.UIBattleTime.Set_VS_Name(_Replay.Def.GameName, _Replay.Atk.GameName, false, 1);
            }
			Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_MUTUAL);
        }
        else if (_BattleKind == Kind.Education)
        {
            UI_BattleTime.SetUIStyle(1);
            if (GlobalFunction.CheckTechEducationMission(_NowID))
            {
                _SendTroopNumber = TroJan_StartBattle;
            }

            Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_MUTUAL);
        }
        else if (_BattleKind == Kind.Trojanwar)
        {
            UI_BattleTime.SetUIStyle(3);
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_MUTUAL);
        }
        else
        {
            UI_BattleTime.SetUIStyle(1);
            _SendTroopNumber = Main.SaveData.TroopS.Max_TroopAttack;

            // The mutual panel and the skill slots appear only when flag 237 is set, and otherwise
            // that panel stays as it was.
            if (Main.SaveData.FlagS.GetFlag_Infinity(237))
            {
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_BATTLE_MUTUAL,true, false);
                Main.UIManager.UISkillLaunch.SetSkillSlot();
            }
        }
        if (BattleKind == Kind.GuildStroyBattle)
        {
            GlobalFunction.FinishGuildStoryTalk();
        }

        UI_BattleMessage.SetUIStyle(1);
        // The status and counters restart here. _FrameCount is the frame number that FinishBattle
        // later writes into the replay nodes.
        _ManageStatus = status.StartBattle;

        _ShowCount = 0;
        _FrameCount = 0;
        _Colding = false;

        // The skill cooldown comes from field N3 of parameter row 1.
        _ColdDown = Main.TableManager.GetParm(1).N3;


        _RecureFrame = 5;
        GetCriticalChance();

        // Clearing MagicNode means StartDragonSkillEffect skips the area-light branch until a new
        // troop target is set.
        MagicNode.Count = 0;
        MagicNode.TroopID = 0;

        Main.UIManager.CloseGameUI(UIID.UI_DragonPowerGet);
        Main.UIManager.CloseGameUI(94);

        // In the beginner ambush replay, the battle time panel is opened and closed at once, so it
        // does not stay visible. Other battles leave it shown.
        if (BeginerAmbushReplay == 1)
        {
            //關閉Menu
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_BATTLE_TIME, true, false);
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_TIME);
        }
        else
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_BATTLE_TIME, true, false);
        }

        // Trojan war closes both the battle time panel and the mutual panel, even though the code
        // above opened the time panel.
        if (_BattleKind == Kind.Trojanwar)
        {
            //關閉Menu
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_TIME);
            //關閉Mutual
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_MUTUAL);

        }
        // In replays, the play-again panel follows the same open-then-close pattern for the
        // beginner ambush replay. Otherwise it stays open with its speed style set.
        if (_BattleKind == Kind.Replay)
        {
            if (BeginerAmbushReplay == 1)
            {
                //關閉Menu
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_PLAY_AGAIN, true, false);
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_PLAY_AGAIN);
            }
            else
            {
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_PLAY_AGAIN, true, false);
                Main.UIManager.UIPlayAgain.SetSpeedStyle();
            }
        }    
        // Routing is seeded by marking the start block as visited and passing each of its linked
        // blocks to AddCanGoList. Movement therefore begins from the start block's neighbours.
        Main.SceneManager.ShowBattleSolder();
        Main.SceneManager.RoutingTable[Main.SceneManager.StartPos.X, Main.SceneManager.StartPos.Y].HasGo = true;
        for (int i = 0; i < Main.SceneManager.RoutingTable[Main.SceneManager.StartPos.X, Main.SceneManager.StartPos.Y].LinkBlock.Count; i++)
        {
            AddCanGoList(Main.SceneManager.RoutingTable[Main.SceneManager.StartPos.X, Main.SceneManager.StartPos.Y].LinkBlock[i]);
        }

        Main.UIManager.UIBattleTime.SwitchStyle();
    }

    /// <summary>
    /// While a boss is showing, adds five boss soldiers of type 2 at the end point. The last
    /// argument, the level that CheckAmbush takes from Soldier_LV, is 10 here. Nothing guards
    /// repeats, so each call adds five more.
    /// </summary>
    void BeginerAmbush()
    {
        if (Main.FightDataManager.ShowingBoss)
        {
            for (int i = 0; i < 5; i++)
            {
                Main.SceneManager.AddBossUnit_Soldier(2, Main.SceneManager.EndPoint.X, Main.SceneManager.EndPoint.Y, true, 10);
            }
        }
    }

    /// <summary>
    /// Spawns boss-side soldiers from dragon style data while a boss is showing, at most once until
    /// _IsShowSoldier goes back to 0. The flag is set before the later checks, so an early return
    /// still uses up the chance.
    /// </summary>
    void CheckAmbush()
    {
        if (Main.FightDataManager.ShowingBoss)
        {
            if (_IsShowSoldier != 0)
            {
                return;
            }

            _IsShowSoldier = 1;
            // Applies to PVP on map stage 18 or when the defender is a boss. A replay without a
            // boss defender returns without spawning.
            if ((Main.SaveData.Struggle.NowMapStage == 18 && BattleKind == Kind.PVP) || Main.FightDataManager.DefIsboss == 1)
            {
                if (BattleKind == Kind.Replay && Main.FightDataManager.DefIsboss != 1)
                {
                    return;
                }

                // The saved DragonStyle is the default. A replay with a boss defender uses the
                // replay's DragonStyle instead and spawns nothing when that value is 0.
                PVPMapDragonStyle PVPMapDragonStyleData = Main.TableManager.GetPVPMapDragonStyleData(Main.SaveData.DragonStyle);
                if (BattleKind == Kind.Replay && Main.FightDataManager.DefIsboss == 1)
                {
                    if (Main.FightDataManager.DragonStyle == 0)
                    {
                        return;
                    }
                    PVPMapDragonStyleData = Main.TableManager.GetPVPMapDragonStyleData(Main.FightDataManager.DragonStyle);
                }
                if (PVPMapDragonStyleData.DragonStyleData == null)
                {
                    return;
                }
                // Each style entry spawns Soldier_Num units at the end point, and entries with a
                // zero ID or level add none. Example: an entry with ID 3, count 2 and level 5
                // gives two calls of AddBossUnit_Soldier(3, EndPoint, true, 5).
                for (int i = 0; i < PVPMapDragonStyleData.DragonStyleData.Length; i++)
                {
                    for (int t = 0; t < PVPMapDragonStyleData.DragonStyleData[i].Soldier_Num; t++)
                    {
                        if (PVPMapDragonStyleData.DragonStyleData[i].Soldier_ID == 0)
                        {
                            continue;
                        }
                        if (PVPMapDragonStyleData.DragonStyleData[i].Soldier_LV == 0)
                        {
                            continue;
                        }
                        Main.SceneManager.AddBossUnit_Soldier(PVPMapDragonStyleData.DragonStyleData[i].Soldier_ID, Main.SceneManager.EndPoint.X, Main.SceneManager.EndPoint.Y, true, PVPMapDragonStyleData.DragonStyleData[i].Soldier_LV);
                    }
                }
            }
        }
    }
    
    //戰鬥結束
    public void FinishBattle(bool IsWin)
    {
        // Closes the in-battle panels, moves to BattleFinish, stores the outcome that the count
        // and EndBattle steps read later, and cancels any skill being cast.
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_SELECT);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_SKILL_LAUNCH);
        Main.UIManager.CloseGameUI(UIID.UI_Bag);
        Main.UIManager.CloseGameUI(UIID.UI_SkillLaunch);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_TIME);
		Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_MUTUAL);

        _ShowCount = 0;
        _ManageStatus = status.BattleFinish;
        _IsBattleWin = IsWin;
        CancelCastSkill();

        // Background music keeps playing only in the beginner ambush replay.
        if (Main.FightDataManager.BeginerAmbushReplay != 1)
        {
            Main.SoundManager.StopBGM();
        }

        if (Main.BeginerManager.BeginerCheck(6))
        {
            Main.BeginerManager.BeginerFinish(0);
        }

        // Guild story battles get win style 4 even when lost, and a lost guild story battle still
        // records a node of 0. Other losses record 0 outside replays and show style 3. Every
        // non-replay battle then records 1000. The (ushort) cast keeps the low 16 bits, so frame
        // 70000 is stored as 4464.
        if (IsWin || BattleKind == Kind.GuildStroyBattle || ExitType == ExitKind.GuildStroyBattle)
        {
            UI_BattleMessage.SetUIStyle(4);
            
            if (Main.BeginerManager.BeginerCheck(6))
            {
                Main.BeginerManager.BeginerFinish(6);
            }

            if (!IsWin && _BattleKind == Kind.GuildStroyBattle)
            {
                _ReplayData.AddNode((ushort)_FrameCount, 0);
            }
        }
        else
        {
            if (_BattleKind != Kind.Replay)
            {
                _ReplayData.AddNode((ushort)_FrameCount, 0);
            }
            UI_BattleMessage.SetUIStyle(3);
        }
        if (_BattleKind != Kind.Replay)
        {
            _ReplayData.AddNode((ushort)_FrameCount, 1000);
        }

        // Resets the step 5 and 75 flags. Steps 39, 40 and 126 finish only when they are pending
        // and their own flag is set.
        Main.BeginerManager.IsBeginStep5Finish = false;
        Main.BeginerManager.IsBeginStep75Finish = false;
        if (Main.BeginerManager.BeginerCheck(39) && Main.BeginerManager.IsBeginStep39Finish == true)
        {
            Main.BeginerManager.BeginerFinish(39);
        }
        if (Main.BeginerManager.BeginerCheck(40) && Main.BeginerManager.IsBeginStep40Finish == true)
        {
            Main.BeginerManager.BeginerFinish(40);
        }
        if (Main.BeginerManager.BeginerCheck(126) && Main.BeginerManager.IsShowTalk92 == true)
        {
            Main.BeginerManager.BeginerFinish(126);
        }

        Set_Beginer_Reply_FinishTalk();
    }

    /// <summary>
    /// Only in the beginner ambush replay, every attacker with table ID 74 and every defender with
    /// table ID 71 gets a fixed speech bubble. The bubble lasts 20 seconds of game time, from
    /// Time.time plus 20.
    /// </summary>
    void Set_Beginer_Reply_FinishTalk()
    {
        if (BattleKind == Kind.Replay && BeginerAmbushReplay == 1)
        {
            foreach (KeyValuePair<int, BattleUnit> troop in Main.SceneManager.AttackerList)
            {
                BattleUnit battletroop = troop.Value;
                DataInfo data = battletroop.TableData;

                if (data.ID == 74) //克魯
                {
                    battletroop.TalkObject.InitTalk(24, 9, RenderTalk.TalkType.dragonCity);
                    battletroop.TalkObject.TalkLabel.text = "投降吧，你們輸定了";
                    battletroop.TalkObject.DisappearTime = Time.time + 20.0f;
                    battletroop.TalkObject.TalkActive = true;
                }
            }

            foreach (KeyValuePair<int, BattleUnit> troop in Main.SceneManager.DefancerList)
            {
                if (troop.Value.TableData.ID == 71)// 莉亞
                {
                    troop.Value.TalkObject.InitTalk(24, 9, RenderTalk.TalkType.dragonCity);
                    troop.Value.TalkObject.TalkLabel.text = "滾出這裡，邪惡的魔龍";
                    troop.Value.TalkObject.DisappearTime = Time.time + 20.0f;
                    troop.Value.TalkObject.TalkActive = true;
                }
            }
        }
    }

    //顯示戰鬥結算
    public void ShowBattleCount(RClinet_Reward Reward)
    {
        // Results are taken only in WaitData, and any other status logs an error and does nothing.
        // A second response after this one finds BattleCount and is ignored.
        if (_ManageStatus != status.WaitData)
        {
            Debug.LogError("error finishbattle");
            return;
        }


        _ManageStatus = status.BattleCount;
        UI_BattleMessage.SetUIStyle(0);
        // Replays also pass the replay's troop limit to the count screen.
        if (_BattleKind != Kind.Replay)
        {
            UI_BattleCount.SetCountData(_TempFightResult, Reward);
        }
        else
        {
          
            UI_BattleCount.SetCountData(_TempFightResult, Reward, _Replay.Max_TroopAttack);
        }
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BATTLE_COUNT, true, false);
        UI_BattleCount.SetCountResultUI(_TempFightResult.Win);

        //斬邪劍
        bool IsWin = _IsBattleWin;
        // Uses the outcome stored by FinishBattle. On a win with step 99 pending, at most one of
        // steps 101, 102 and 103 is finished, matched to mission ID 1, 2 or 3.
        if (IsWin && Main.BeginerManager.BeginerCheck(99))
        {
            if (Main.BeginerManager.BeginerCheck(101) && (_NowID == 1))
            {
                Main.BeginerManager.BeginerFinish(101, true);
            }
            else if (Main.BeginerManager.BeginerCheck(102) && (_NowID == 2))
            {
                Main.BeginerManager.BeginerFinish(102, true);
            }
            else if (Main.BeginerManager.BeginerCheck(103) && (_NowID == 3))
            {
                Main.BeginerManager.BeginerFinish(103, true);
            }
        }
    }

    public void ShowGuildBattleCount(RClinet_Reward Reward, RNet_FightGuildStory_CountPointS_Data GuildCountData)
    {
        // Uses the same WaitData guard as ShowBattleCount but fills the screen with guild score
        // data and runs no tutorial checks.
        if (_ManageStatus != status.WaitData)
        {
            Debug.LogError("error finishbattle");
            return;
        }

        _ManageStatus = status.BattleCount;
        UI_BattleMessage.SetUIStyle(0);

        UI_BattleCount.SetGuildCountData(_TempFightResult, Reward, GuildCountData);

        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BATTLE_COUNT, true, false);
    }

    public void ShowGuildReplayCount(RNet_GuildStoryReplaySerial vCountData)
    {
        // The guild replay count is built only from the serial data, with the same WaitData guard.
        if (_ManageStatus != status.WaitData)
        {
            Debug.LogError("error finishbattle");
            return;
        }

        _ManageStatus = status.BattleCount;
        UI_BattleMessage.SetUIStyle(0);

        UI_BattleCount.SetGuildReplayCountData(vCountData);

        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BATTLE_COUNT, true, false);
    }

    public void MakeBestFightResult()
    {
        // Sets all three ranks and the star count to 3, overwriting the computed result. It has to
        // run before ShowBattleCount, which reads _TempFightResult, to change what the screen
        // shows.
        _TempFightResult.Rank_Time = 3;
        _TempFightResult.Rank_Break = 3;
        _TempFightResult.Rank_Troop = 3;
        _TempFightResult.Star = 3;
    }

	/// <summary>顯示戰報重播結算</summary>
    public void ShowReplayCount(RClient_ReplayReward Reward)
    {
        // Uses the same WaitData guard, then fills the replay count screen from the reward.
        if (_ManageStatus != status.WaitData)
        {
            Debug.LogError("error finishbattle");
            return;
        }

        _ManageStatus = status.BattleCount;
        UI_BattleMessage.SetUIStyle(0);
        UI_ReplayCount.SetCountData(Reward);

        // In the beginner ambush replay, the share and play-again panels are opened and closed at
        // once. Elsewhere they stay visible and the play-again button is activated. The play-again
        // style is set in both cases.
        if (BeginerAmbushReplay == 1)
        {
            Main.UIManager.ShowGameUI(UIID.UI_ReplayShareButton, true, false);
            Main.UIManager.CloseGameUI(UIID.UI_ReplayShareButton);
        }
        else
        {
            Main.UIManager.ShowGameUI(UIID.UI_ReplayShareButton, true, false);
        }

        if (BeginerAmbushReplay == 1)
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_PLAY_AGAIN, true, false);
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_PLAY_AGAIN);
            Main.UIManager.UIPlayAgain.SetPlayAgainStyle();
        }
        else
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_PLAY_AGAIN, true, false);
            Main.UIManager.UIPlayAgain.SetPlayAgainStyle();
            GlobalFunction.SetActiveCarefully(Main.UIManager.UIPlayAgain.Btn_PlayAgain_Delegate.gameObject, true);
        }
    }
    //離開戰報回放
    //結算結束
    public void EndBattle()
    {
        // For Mission and PVP battles, the kind, mission ID and outcome are handed to the mission
        // detail UI, but only if that UI exists.
        if (Main.UIManager.UIMissionDetail != null)
        {
            if (_BattleKind == Kind.Mission || _BattleKind == Kind.PVP)
            {
                Main.UIManager.UIMissionDetail.EndBattleKind = _BattleKind;
                Main.UIManager.UIMissionDetail.EndBattleMissionID = _NowID;
                Main.UIManager.UIMissionDetail.EndBattleIsWin = _IsBattleWin;
            }
        }
        if (BeginerAmbushReplay == 1 && Main.UIManager.UIBeginer != null)
            Main.UIManager.UIBeginer.FakeCameraFadOutSprite.SetActiveRecursively(false);
        _ManageStatus = status.None;
        
        // The outcome is copied before ClearBattleData runs, and the tutorial check below reads
        // this local copy.
        bool IsWin = _IsBattleWin;
        ClearBattleData();
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_SELECT);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_SKILL_LAUNCH);
        Main.UIManager.CloseGameUI(UIID.UI_Bag);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_REPLAY_COUNT);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_COUNT);
        Main.UIManager.CloseGameUI(UIID.UI_SkillLaunch);
        Main.UIManager.CloseGameUI(UIID.UI_ReplayMenu);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_TIME);
        Main.UIManager.CloseGameUI(UIID.UI_ReplayCount);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_PLAY_AGAIN);
        Main.UIManager.CloseGameUI(UIID.UI_BattleCount);
        Main.UIManager.CloseGameUI(98);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_MESSAGE);
		Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_MUTUAL);

        Main.UIManager.ShowGameUI(UIID.UI_Footer, true, false);
        
        
        
        if (Main.UIManager.UIBattleTime != null)
        {
            Main.UIManager.UIBattleTime.S02_UIButtonDelegate.Tag = 0;
        }
        // Replays go back to the guild story field or to main mode, depending on ExitType. Both
        // paths set the kind to Mission and clear ExitType, so the next replay starts with None.
        if (_BattleKind == Kind.Replay)
        {
            switch (ExitType)
            {
                case ExitKind.GuildStroyBattle:
                    _BattleKind = Kind.Mission;
                    Main.MissionManager.LoadGuildStoryField();
                    break;
                default:
                    _BattleKind = Kind.Mission;
                    Main.MainSceneManager.MainMode();
                    break;
            }
            ExitType = ExitKind.None;
        }
		else if (_BattleKind == Kind.GloryBattle)	//戰報榮耀
        {
            // Glory and guild battles return to main mode directly. The other kinds below set
            // their own show flag first.
            Main.MainSceneManager.MainMode();
        }
        else if (_BattleKind == Kind.Alliance)
        {
            showMailBox = true;
            Main.MainSceneManager.MainMode();
        }
        else if (_BattleKind == Kind.Challenge)
        {
            showChallenge = true;
            Main.MainSceneManager.MainMode();
        }
        else if (_BattleKind == Kind.Explore)
        {
            showExplore = true;
            Main.MainSceneManager.MainMode();
        }
        else if (_BattleKind == Kind.GuildBattle)
        {
            Main.MainSceneManager.MainMode();
        }
        else if (_BattleKind == Kind.BattleSelf)
        {
            showRank = true;
            Main.MainSceneManager.MainMode();
        }
        else if (_BattleKind == Kind.GuildStroyBattle)
        {
            // Guild story battles reload the guild story field and keep their battle kind.
            Main.MissionManager.LoadGuildStoryField();
        }
        else if (_BattleKind == Kind.Education)
        {
            showEducation = true;
            // The education NPC for the mission is stored on the technology UI before returning to
            // main mode.
            Main.UIManager.UITechnology.TempTroopID = GlobalFunction.GetEducationNPCID(_NowID);
            Main.MainSceneManager.MainMode();
        }
        else if (_BattleKind == Kind.Trojanwar)
        {
            Main.MainSceneManager.MainMode();
            showTrojanWar = true;
            Main.UIManager.UIEventMenu._TrojanwarStatus = true;
        }
        else
        {
            // Every other kind, Mission and PVP among them, finishes step 42 when it is pending,
            // becomes Mission and reloads the mission field.
            if (Main.BeginerManager.BeginerCheck(42))
            {
                Main.BeginerManager.BeginerFinish(42, true);
            }
            _BattleKind = Kind.Mission;
            Main.MissionManager.LoadMissionField();

            //斬邪劍
            if (IsWin && Main.BeginerManager.BeginerCheck(99))
            {
                // On a tutorial win with a matching mission ID, main mode is cleared and the
                // mission field is loaded a second time.
                if (Main.BeginerManager.BeginerCheck(101) && (_NowID == 1))
                {
                    Main.MainSceneManager.ClearMainMode();
                    Main.MissionManager.LoadMissionField();
                }
                else if (Main.BeginerManager.BeginerCheck(102) && (_NowID == 2))
                {
                    Main.MainSceneManager.ClearMainMode();
                    Main.MissionManager.LoadMissionField();
                }
                else if (Main.BeginerManager.BeginerCheck(103) && (_NowID == 3))
                {
                    Main.MainSceneManager.ClearMainMode();
                    Main.MissionManager.LoadMissionField();
                }
            }
        }

        // After the scene switch, temporary data is cleared, unused assets are unloaded and a
        // garbage collection is forced.
        ClearTempBattleData();
        Resources.UnloadUnusedAssets();
        GC.Collect();
        Main.BeginerManager.IsBeginStep5Finish = false;
        Main.BeginerManager.IsBeginStep75Finish = false;

        // Resets the battle record index to Int32.MinValue and its type to 0.
        battleRecordIndex = Int32.MinValue;
        battleRecordType = 0;
    }

    //增加死亡佇列
    public void AddDeadingList(int UnitID)
    {
        // Queues a unit only if it exists and is already Dead. A defender's Data.Score is credited
        // through GetBreakPoint at this moment. Calling this twice for the same dead defender
        // credits it and queues it twice.
        BattleUnit t = Main.SceneManager.GetBattleUnit(UnitID);
        if (t == null)
        {
            return;
        }
        if (t.BattleStatus != BattleUnit.EBattleStatus.Dead)
        {
            return;
        }
        if (!t.IsAttacker)
        {
            GetBreakPoint(t.Data.Score);
        }
        DeadingList.Add(UnitID);
    }

    public void AddRebelList(int UnitID)
    {
        // Queues a unit only if it exists and is in Rebel_Again status. DoRebel_Again processes
        // the queue later.
        BattleUnit t = Main.SceneManager.GetBattleUnit(UnitID);
        if (t == null)
        {
            return;
        }
        if (t.BattleStatus != BattleUnit.EBattleStatus.Rebel_Again)
        {
            return;
        }
        Rebel_AgainList.Add(UnitID);
    }

    void DoRebel_Again()
    {
        // Switches each queued unit that is still in Rebel_Again to the other side. An attacker
        // turning defender lowers _AliveTroopNumber by 1, and the reverse raises it, so two
        // rebelling attackers lower it by 2. The whole queue is cleared at the end, including
        // entries that were skipped.
        if (Rebel_AgainList.Count <= 0)
        {
            return;
        }
        
        for (int i = 0; i < Rebel_AgainList.Count; i++)
        {
            BattleUnit t = Main.SceneManager.GetBattleUnit(Rebel_AgainList[i]);
            if (t == null)
            {
                continue;
            }
            if (t.BattleStatus != BattleUnit.EBattleStatus.Rebel_Again)
            {
                continue;
            }
            int tID = Rebel_AgainList[i];
            if (t.IsAttacker)
            {
                if (Main.SceneManager.AttackerList.ContainsKey(tID))
                {
                    // The unit leaves its block under its old side before IsAttacker flips, then
                    // re-enters the block under its new side after it moves between the lists.
                    Main.SceneManager.NPCMoveOutBlock(tID, t.IsAttacker, t.Data.X, t.Data.Y, t.NowBlockSpace);
                    t.IsAttacker = false;
                    // The colour is chosen after the side flips, from CheckIsBlue's answer for the
                    // unit's new side.
                    if (t.CheckIsBlue())
                    {
                        t.RCObject.color = Main.SceneManager.ColorBlue;
                    }
                    else
                    {
                        t.RCObject.color = Main.SceneManager.ColorRed;
                    }
                    Main.SceneManager.AttackerList.Remove(tID);
                    Main.SceneManager.DefancerListAddValue(tID, t);
                    Main.SceneManager.NPCMoveInBlock(tID, t.IsAttacker, t.Data.X, t.Data.Y, t.NowBlockSpace);
                    _AliveTroopNumber -= 1;
                }
            }
            else
            {
                if (Main.SceneManager.DefancerList.ContainsKey(tID))
                {
                    Main.SceneManager.NPCMoveOutBlock(tID, t.IsAttacker, t.Data.X, t.Data.Y, t.NowBlockSpace);
                    t.IsAttacker = true;
                    if (t.CheckIsBlue())
                    {
                        t.RCObject.color = Main.SceneManager.ColorBlue;
                    }
                    else
                    {
                        t.RCObject.color = Main.SceneManager.ColorRed;
                    }
                    Main.SceneManager.DefancerList.Remove(tID);
                    Main.SceneManager.AttackerListAddValue(tID, t);
                    Main.SceneManager.NPCMoveInBlock(tID, t.IsAttacker, t.Data.X, t.Data.Y, t.NowBlockSpace);
                    _AliveTroopNumber += 1;
                }
            }
            // End_Rebel_Again runs for every unit that passed the checks above, even when its ID
            // was missing from the expected list.
            t.End_Rebel_Again();
        }
        Rebel_AgainList.Clear();
    }
}
