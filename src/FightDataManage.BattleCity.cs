/*
 * Sets up the battle city view for each kind of fight before the fight itself starts. ViewCity
 * records the exit kind and runs ViewCityCoroutine, which resets battle data to WaitData and, by
 * battle kind, reads a mission id, a PvP info, a replay or Trojan data out of the untyped payload.
 * The matching loader builds attacker and defender records, fills the defence troop levels, loads
 * the map through SceneManager, calls SetBattleBuff and then ShowBattleCity, which moves the state
 * to ViewCity and opens the battle UI. Each loader and show method returns early unless the state
 * is WaitData, so only the first load after a reset takes effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class FightDataManage : IGameReStart
{
    public IEnumerator ViewCityCoroutine(Kind BattleKind, object O)
    {
        Main.UIManager.ShowGameUI(UIType.GameScene, true, false);
        // Yielding 0 waits one frame after the game scene UI is shown, so the reset and loading
        // below run on the next frame.
        yield return 0;
        Main.GameStatus = EGameStatus.Battle;
        // WaitData must be set before any loader runs, because each loader and ShowBattleCity
        // return at once in any other state; ShowBattleCity then moves the state to ViewCity.
        _ManageStatus = status.WaitData;
        ClearBattleData();
        ClearTempBattleData();

        Main.SoundManager.PlayBattleBGM();
        Main.UIManager.ShowGameUI(UIType.GameScene, true, false);

        _BattleKind = BattleKind; //記著目前的戰鬥型態

        // Each case casts O to the type its kind expects (MissionBattleObj, byte, RNet_Pvpinfo,
        // RDBReplay or RNet_TrojanPvpInfo[]). A payload of another type throws
        // InvalidCastException, and a kind with no case does nothing, so the state stays at
        // WaitData.
        switch (_BattleKind)
        {
            case Kind.Mission: //闖關任務
                MissionBattleObj MissionObj = (MissionBattleObj)O;
                _NowID = MissionObj.lastWinId;
                // For lastWinId values up to 3, the saved troop quantities are copied into
                // BeginerTroopSQuant before SetTroopFromPracticeEducation is called, and the
                // battle is later flagged as a beginner mission.
                if(_NowID <= 3)
                {
                    for (int lvid = 0; lvid < Main.SaveData.TroopS.Quant.Length; lvid++)
                    {
                        BeginerTroopSQuant[lvid] = Main.SaveData.TroopS.Quant[lvid];
                    }
                }
                SetTroopFromPracticeEducation(_NowID);
                // Missions, Explore, GM fights and Education use seed 0. The server-driven kinds
                // below take BattleSeed from their payload instead.
                _NowBattleRandomSeed = 0;
                _TotalGoldTreasure = MissionObj.GoldTreasureNums;
                _TotalTreasure = MissionObj.TotalTreasureNums;
                LoadBattleCityData(MissionObj.lastWinId);
                if (_NowID <= 3)
                    _IsBeginerMissionBattle = true;

                break;
            case Kind.Explore: //搜尋青銅碎片
                // O must be a boxed byte here. A boxed int with the same value fails the unboxing
                // cast.
                byte MissionID = (byte)O;
                _NowID = MissionID;
                _NowBattleRandomSeed = 0;
                LoadBattleCityData(MissionID);
                break;
            case Kind.GMfight://gm_戰鬥                
                byte MapID = (byte)O;
                _NowID = MapID;
                _NowBattleRandomSeed = 0;
                LoadBattleCityData(MapID);
                // Only GM fights register ValkyriaTalk with the loading screen, so the player's
                // slogan message box appears as part of loading.
                Main.UIManager.UILoading.RegisterLoadingEvent(ValkyriaTalk);
                break;
            case Kind.PVP: //PVP
                RNet_Pvpinfo tmp = (RNet_Pvpinfo)O;
                _NowID = tmp.Info.UserID;
                _NowBattleRandomSeed = tmp.BattleSeed;
                _TotalGoldTreasure = tmp.GoldTreasure;
                _TotalTreasure = tmp.TotalTreasure;
                LoadBattleCityData(tmp);
                break;
            case Kind.Replay: //重播
                _Replay = (RDBReplay)O;
                // A replay has no opponent id. The seed, treasure totals and troop send cap all
                // come from the recorded replay, so the rerun uses the same numbers as the
                // original battle.
                _NowID = 0;
                _NowBattleRandomSeed = _Replay.BattleSeed;
                _TotalGoldTreasure = _Replay.GoldTreasure;
                _TotalTreasure = _Replay.TotalTreasure;
                _SendTroopNumber = _Replay.Max_TroopAttack;
                LoadReplayBattleData(_Replay);
                break;
            case Kind.GloryBattle:
                // Glory and Challenge battles clear the main scene mode before loading. Challenge
                // also closes the mission detail, message box, menu and player info panels first.
                Main.MainSceneManager.ClearMainMode();
                RNet_Pvpinfo tmpGloryBattle = (RNet_Pvpinfo)O;
                _NowID = tmpGloryBattle.Info.UserID;
                _NowBattleRandomSeed = tmpGloryBattle.BattleSeed;
                _TotalGoldTreasure = tmpGloryBattle.GoldTreasure;
                _TotalTreasure = tmpGloryBattle.TotalTreasure;
                LoadBattleCityData(tmpGloryBattle);
                break;
            case Kind.Alliance:    //聯盟重播
                RNet_Pvpinfo Atmp = (RNet_Pvpinfo)O;
                _NowID = Atmp.Info.UserID;
                _NowBattleRandomSeed = Atmp.BattleSeed;
                _TotalGoldTreasure = Atmp.GoldTreasure;
                _TotalTreasure = Atmp.TotalTreasure;
                LoadBattleCityData(Atmp);
                break;
            case Kind.Challenge:
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_MISSION_DETAIL);
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_MESSAGE_BOX);
                Main.UIManager.CloseGameUI(UIType.MenuL2);
                Main.UIManager.CloseGameUI(UIType.PlayerPvPInfo);
                Main.MainSceneManager.ClearMainMode();
                RNet_Pvpinfo Ctmp = (RNet_Pvpinfo)O;
                _NowID = Ctmp.Info.UserID;
                _NowBattleRandomSeed = Ctmp.BattleSeed;
                _TotalGoldTreasure = Ctmp.GoldTreasure;
                _TotalTreasure = Ctmp.TotalTreasure;
                LoadBattleCityData(Ctmp);
                break;
			    
            case Kind.GuildBattle:    //公會戰
                RNet_Pvpinfo guild_pvp = (RNet_Pvpinfo)O;
                _NowID = guild_pvp.Info.UserID;
                _NowBattleRandomSeed = guild_pvp.BattleSeed;
                _TotalGoldTreasure = guild_pvp.GoldTreasure;
                _TotalTreasure = guild_pvp.TotalTreasure;
                LoadBattleCityData(guild_pvp);
                break;
            case Kind.BattleSelf:
                Main.UIManager.CloseGameUI(UIType.PlayerPvPInfo);
                RNet_Pvpinfo BattleSelf = (RNet_Pvpinfo)O;
                _NowID = BattleSelf.Info.UserID;
                _NowBattleRandomSeed = BattleSelf.BattleSeed;
                _TotalGoldTreasure = BattleSelf.GoldTreasure;
                _TotalTreasure = BattleSelf.TotalTreasure;
                LoadBattleCityData(BattleSelf);
                break;
            case Kind.GuildStroyBattle:
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_ALLIANCE);
                // tmp was declared in the PVP case. All switch sections share one scope, so the
                // name is in scope here and only needs a new assignment.
                tmp = (RNet_Pvpinfo)O;
                _NowID = tmp.Info.UserID;
                _NowBattleRandomSeed = tmp.BattleSeed;
                _TotalGoldTreasure = tmp.GoldTreasure;
                _TotalTreasure = tmp.TotalTreasure;
                LoadBattleCityData(tmp);
                break;
            case Kind.Education:
                MissionBattleObj MissionObj1 = (MissionBattleObj)O;
                _NowID = MissionObj1.lastWinId;
                SetTroopFromPracticeEducation(_NowID);
                _NowBattleRandomSeed = 0;
                _TotalGoldTreasure = MissionObj1.GoldTreasureNums;
                _TotalTreasure = MissionObj1.TotalTreasureNums;
                LoadBattleCityData(MissionObj1.lastWinId);
                break;
            case Kind.Trojanwar:
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_FUDAI);
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_MISSION_DETAIL);
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_MESSAGE_BOX);
                Main.UIManager.CloseGameUI(UIType.MenuL2);
                Main.UIManager.CloseGameUI(UIType.PlayerPvPInfo);
                Main.MainSceneManager.ClearMainMode();
                // Trojan battles set no id, seed or treasure totals here; the whole array goes to
                // StartTrojanWar.
                StartTrojanWar((RNet_TrojanPvpInfo[])O);
                break;
            default:
                break;
        }

        yield break;
    }

    /// <summary>
    /// Shows the saved fight slogan in the Valkyria message box. It serves as the GM fight's
    /// loading callback.
    /// </summary>
    void ValkyriaTalk()
    {
        GlobalFunction.MessageBoxValkyriaTalk(Main.SaveData.FightInfo.Slogan,true);
    }

    /// <summary>
    /// Loads a city from server PvP data. Opponents with ids below 10000 and no map role are
    /// rebuilt from mission tables. The method then fills the defender's dragon slot, caps the loot
    /// at the player's storage limits, builds both sides and hands them to ShowBattleCity.
    /// </summary>
    private void LoadBattleCityData(RNet_Pvpinfo PvPinfo)
    {
        if (_ManageStatus != status.WaitData) return; //檢查狀態
        // TmpPvPinfo is stored first because SetBattleBuff's default branch reads its troop
        // levels, guild defence skills, dragon coin and general from it.
        TmpPvPinfo = PvPinfo;
        ClearBattleData();
        PvPinfo.CloneBattleContinueData(out BattleContinueData);

        // Example: UserID 25 with MapRoleID 0 in a PVP battle rebuilds mission 25 from tables. The
        // same id in a GuildStroyBattle, or any id of 10000 or more, only copies DragonLv into
        // index 71.
        if (PvPinfo.Info.UserID < 10000 && _BattleKind != Kind.GuildStroyBattle)
        {
            if (PvPinfo.MapRoleID == 0)
            {
                //載入關卡資料
                byte MissionID = (byte)PvPinfo.Info.UserID;
                MissionData MData = Main.TableManager.GetMissionData(MissionID);
                // An unknown mission id returns here with the state still WaitData, so no city or
                // battle UI is shown.
                if (MData.ID == 0) return;
                PvPinfo.Info.DragonLv = MData.BossLv;
                PvPinfo.Info.TroopSLv[71] = MData.BossLv;
                for (int tid = 0; tid < MData.TroopLv.Length; tid++)
                {
                    // Each TroopLv entry overwrites the level at its TroopID, so table entries win
                    // over whatever the server sent for those slots.
                    PvPinfo.Info.TroopSLv[MData.TroopLv[tid].TroopID] = MData.TroopLv[tid].TroopLv;
                }
                PvPinfo.Info.Lv = MData.BossLv;
                PvPinfo.Map = GlobalFunction.ConvertMissionMap(Main.MissionManager.GetMissionData(MissionID));
                // DefPoint is computed only after the troop levels above are written, because
                // GetDefPointformMap is given that level table.
                PvPinfo.Map.DefPoint = GlobalFunction.GetDefPointformMap(PvPinfo.Map, PvPinfo.Info.TroopSLv);
                PvPinfo.Map.MapSeed = 0;                    //關卡則沒有seed
            }
            else
            {
                PvPinfo.Info.TroopSLv[71] = PvPinfo.Info.DragonLv;
            }
        }
        else
        {
            PvPinfo.Info.TroopSLv[71] = PvPinfo.Info.DragonLv;
        }
        SetBattleBuff();

		// Example: Food 5000 with MaxFood 5000 zeroes all three food gains, so neither the
		// defender record nor canGetResData below offers food. Stone is capped the same way.
		if (Main.SaveData.Food >= Main.SaveData.MaxFood)
		{
			PvPinfo.CanGetFood = 0;
			PvPinfo.CanGetWareFood = 0;
			PvPinfo.CanGetBuildFood = 0;
		}
		if (Main.SaveData.Stone >= Main.SaveData.MaxStone)
		{
			PvPinfo.CanGetStone = 0;
			PvPinfo.CanGetWareStone = 0;
			PvPinfo.CanGetBuildStone = 0;
		}
        // The attacker is always the local player, built from save data whatever the opponent is.
        RDBPvpUser Attacker = new RDBPvpUser();
        Attacker.UserID = Main.SaveData.UserID;
        Attacker.GameName = Main.SaveData.PlayerName;
        Attacker.TroopSLv = Main.SaveData.Tech_Tree.TroopSLv;
        Attacker.Lv = Main.SaveData.Lv;
        Attacker.PointS = Main.SaveData.Points;
        Attacker.Food = Main.SaveData.Food;
        Attacker.Stone = Main.SaveData.Stone;
        Attacker.DragonLv = Main.SaveData.DrogenLv;
        Attacker.CastleLv = Main.SaveData.CastleLv;

        RDBPvpUser Defender = new RDBPvpUser();
        Defender.UserID = PvPinfo.Info.UserID;
        Defender.GameName = PvPinfo.Info.GameName;
        Defender.TroopSLv = PvPinfo.Info.TroopSLv.Clone();
        Defender.Lv = PvPinfo.Info.Lv;
        // The defender's points, food and stone hold what the attacker can gain, not the
        // opponent's own stock.
        Defender.PointS = PvPinfo.CanGetPointS;
        Defender.Food = PvPinfo.CanGetFood;
        Defender.Stone = PvPinfo.CanGetStone;
        Defender.DragonLv = PvPinfo.Info.DragonLv;
        Defender.CastleLv = PvPinfo.Info.CastleLv;
        // canGetResData splits the gains into warehouse and building parts for food and stone;
        // ShowBattleCity passes it on to SetBattleInfo.
        canGetResData = new RClient_CanGetRes(PvPinfo.CanGetWareFood, PvPinfo.CanGetWareStone, PvPinfo.CanGetBuildFood, PvPinfo.CanGetBuildStone);

        // DefPvpEqiInfoAy must be at least as long as the server array, or indexing throws.
        for (int i = 0; i < PvPinfo.PvpEqiInfoAy.Length; i++)
        {
            DefPvpEqiInfoAy[i] = PvPinfo.PvpEqiInfoAy[i];
        }

        //檢查是否為前十名，是的話要顯示神晶加層主角八技
        DefDragonCoinID = 0x00;
        DefDragonSkillID  = 0x00;
        // Both the coin id and its level must be above zero; otherwise both ids stay 0. Example: a
        // hero with effect_ID2 100 and coin level 3 gives skill 102.
        if (PvPinfo.DragonCoinID > 0x00 && PvPinfo.DragonCoinLV > 0x00)
        {
            DefDragonCoinID = PvPinfo.DragonCoinID;
            DefDragonSkillID = (ushort)(Main.TableManager.GetHeroData(DefDragonCoinID).effect_ID2 + PvPinfo.DragonCoinLV - 1);
        }
        // These level snapshots are taken after the mission rebuild and the dragon slot, so they
        // include those changes.
        _AttackerTroopLv = Attacker.TroopSLv.Clone();
        _DefenceTroopLv = PvPinfo.Info.TroopSLv.Clone();

        // The map is loaded before ShowBattleCity, which then shows the battle city through
        // SceneManager.
        Main.SceneManager.LoadCityData(PvPinfo.Map);

        ShowBattleCity(Attacker, Defender);
    }

    /// <summary>
    /// Rebuilds a recorded battle: it restores troop levels, version-dependent equipment and coin
    /// data, and the defender's map from the replay or from mission tables, then shows the city
    /// with the recorded attacker and defender.
    /// </summary>
    private void LoadReplayBattleData(RDBReplay ReplayData)
    {
        if (_ManageStatus != status.WaitData) return; //檢查狀態
        ClearBattleData();

        RNetd_Replay RND = ReplayData.CloneToRNetd_Replay();

        // A clone of the converted replay is kept in _ReplayData.
        _ReplayData = RND.Clone();

        //取出所有檢測要用的數值
        _AttackerTroopLv = ReplayData.Atk.TroopSLv.Clone();
        _DefenceTroopLv = ReplayData.Def.TroopSLv.Clone();
        // The defender's dragon level is written into index 71 of the level snapshot, as the live
        // PvP loader does for its defender.
        _DefenceTroopLv[71] = ReplayData.Def.DragonLv;
        _ReplayVersion = ReplayData.ReplayVersion;
        _DefIsboss = ReplayData.DefIsboss;
        _DragonStyle = ReplayData.DragonStyle;

        BattleContinueData = ReplayData.BattleContinueData;
        

        // When the replay exits to a guild story battle, TmpPvPinfo gets a fresh Info holding only
        // the defender's UserID, so later reads of TmpPvPinfo.Info.UserID see this defender.
        if(ExitType == ExitKind.GuildStroyBattle)
        {
            TmpPvPinfo.Info = new RDBPvpUser();
            TmpPvPinfo.Info.UserID = ReplayData.Def.UserID;
        }

        // The scan runs from the last node to the first and stops at the first node with TroopID
        // 252. Only the flag is kept, so the direction does not change the result.
        for (int a = 0; a < ReplayData.Node.Length; a++)
        {
            if (ReplayData.Node[ReplayData.Node.Length - 1 - a].TroopID == 252)
            {
                _BeginerAmbushReplay = 1;
                break;
            }
        }

        // Replays of version 100 or 101 skip the equipment and dragon coin setup. Any other
        // version copies both sides' equipment and derives the coin skill as the PvP loader does.
        switch (ReplayVersion)
        {
            case 100:
            case 101: break;
            default:
                if (ReplayData.AtkPvpEqiInfoAy.Length > 0)
                {
                    for (int i = 0; i < ReplayData.AtkPvpEqiInfoAy.Length; i++)
                    {
                        // The destination arrays must be at least as long as the recorded ones, or
                        // indexing throws.
                        AtkPvpEqiInfoAy[i] = ReplayData.AtkPvpEqiInfoAy[i];
                    }
                }

                if (ReplayData.DefPvpEqiInfoAy.Length > 0)
                {
                    for (int i = 0; i < ReplayData.DefPvpEqiInfoAy.Length; i++)
                    {
                        DefPvpEqiInfoAy[i] = ReplayData.DefPvpEqiInfoAy[i];
                    }
                }

                //檢查是否為前十名，是的話要顯示神晶加成主角技
                DefDragonCoinID = 0x00;
                DefDragonSkillID = 0x00;
                if (ReplayData.DragonCoinID > 0x00 && ReplayData.DragonCoinLV > 0x00)
                {
                    DefDragonCoinID = ReplayData.DragonCoinID;
                    DefDragonSkillID = (ushort)(Main.TableManager.GetHeroData(DefDragonCoinID).effect_ID2 + ReplayData.DragonCoinLV - 1);
                }
            
                break;
        }
        

        // Player cities and role maps use the recorded map. Example: a defender id of 12 with
        // MapRoleID 0 rebuilds mission 12's map and levels from the tables, as the live loader
        // does.
        if (ReplayData.Def.UserID >= 10000 || ReplayData.MapRoleID != 0)
        {
            Main.SceneManager.LoadCityData(ReplayData.DefMap);
        }
        else
        {
            MissionData MData = Main.TableManager.GetMissionData((byte)ReplayData.Def.UserID);
            RDBMap DefMap = GlobalFunction.ConvertMissionMap(Main.MissionManager.GetMissionData((byte)ReplayData.Def.UserID));
            RDBTroopS_Lv TempTL = new RDBTroopS_Lv();
            TempTL[71] = MData.BossLv;
            for (int tid = 0; tid < MData.TroopLv.Length; tid++)
            {
                TempTL[MData.TroopLv[tid].TroopID] = MData.TroopLv[tid].TroopLv;
            }
            // This replaces the snapshot taken from the replay above, including its dragon slot,
            // with table levels and the mission's BossLv.
            _DefenceTroopLv = TempTL.Clone();
            DefMap.DefPoint = GlobalFunction.GetDefPointformMap(DefMap, TempTL);
            DefMap.MapSeed = 0;                    //關卡則沒有seed
            //載入地圖不該能更改
            Main.SceneManager.LoadCityData(DefMap);
        }
        // SetBattleBuff runs with the kind already set to Replay, so it reads the recorded guild
        // skills, coin and general.
        SetBattleBuff();
        ShowBattleCity(ReplayData.Atk, ReplayData.Def);
    }

    /// <summary>
    /// Rebuilds AtkBuff and DefBuff with one BuffNPCData per troop id from 1 up. A troop gets an
    /// entry when its level (or, for the live attacker, its quantity) is above zero. The skills
    /// come from the replay, the cached Trojan sides, or save data plus TmpPvPinfo, chosen by
    /// battle kind.
    /// </summary>
    private void SetBattleBuff()
    {
        // Both lists are cleared first, so repeated calls never stack entries.
        AtkBuff.Clear();
        DefBuff.Clear();
        ushort SID = 0x00;
        switch (BattleKind)
        {
            case FightDataManage.Kind.Replay:
                if (Main.FightDataManager.Replay != null)
                {
                    // Index 0 is skipped on both sides.
                    for (int a = 1; a < Main.FightDataManager.Replay.Atk.TroopSLv.Length; a++)
                    {
                        if (Replay.Atk.TroopSLv[a] > 0x00)
                        {
                            BuffNPCData Data = new BuffNPCData();
                            Data.NPCID = (byte)a;
                            DataInfo Info = Main.TableManager.GetDataInfo(Data.NPCID);
                            Data.ArmyType = Info.ArmyType;
                            // Every guild defence skill is added as kind 2 to every troop on that
                            // side, up to the recorded count.
                            for (byte b = 0; b < Main.FightDataManager.Replay.AtkGuildDefSkillNum; b++)
                            {
                                SID = Main.FightDataManager.Replay.AtkGuildDefSkill[b];
                                Data.AddSkill(2, SID);
                            }

                            AtkBuff.Add(Data);
                        }
                    }


                    for (int a = 1; a < Main.FightDataManager.Replay.Def.TroopSLv.Length; a++)
                    {
                        if (Replay.Def.TroopSLv[a] > 0x00)
                        {
                            BuffNPCData Data = new BuffNPCData();
                            Data.NPCID = (byte)a;
                            DataInfo Info = Main.TableManager.GetDataInfo(Data.NPCID);
                            Data.ArmyType = Info.ArmyType;
                            for (byte b = 0; b < Main.FightDataManager.Replay.DefGuildDefSkillNum; b++)
                            {
                                SID = Main.FightDataManager.Replay.DefGuildDefSkill[b];
                                Data.AddSkill(2, SID);
                            }
                            // The defender's dragon coin buff goes in as kind 1 on each defender
                            // troop.
                            Data.AddSkill(1, GlobalFunction.GetCoinBuffSkill(Main.FightDataManager.Replay.DragonCoinID, Main.FightDataManager.Replay.DragonCoinLV));


                            GeneralSkillData GData;
                            for (int c = 0; c < Main.FightDataManager.Replay.DefGeneralInfo.SkillS.Length; c++)
                            {
                                GData = Main.TableManager.GetGeneralSkillData(Main.FightDataManager.Replay.DefGeneralInfo.SkillS[c]);
                                // A general skill is added as kind 3 when its TargetKind equals
                                // the troop id, or when it names the troop's army type through the
                                // pairs below. Example: TargetKind 27 matches a troop whose
                                // ArmyType is 2, and TargetKind 29 matches ArmyType 6 or 7.
                                if (GData.TargetKind == Data.NPCID)//技能對應到Buff窗口
                                {
                                    Data.AddSkill(3, Main.FightDataManager.Replay.DefGeneralInfo.SkillS[c]);
                                }
                                else if (
                                    GData.TargetKind == 26 && Data.ArmyType == 1 ||//弓兵
                                    GData.TargetKind == 27 && Data.ArmyType == 2 ||//步兵
                                    GData.TargetKind == 28 && Data.ArmyType == 3 ||//馬匹
                                    GData.TargetKind == 29 && Data.ArmyType == 6 ||//砲兵
                                    GData.TargetKind == 29 && Data.ArmyType == 7 ||
                                    GData.TargetKind == 30 && Data.ArmyType == 4 ||//魔法師
                                    GData.TargetKind == 31 && Data.ArmyType == 5
                                    )//技能對應到Buff窗口
                                {
                                    Data.AddSkill(3, Main.FightDataManager.Replay.DefGeneralInfo.SkillS[c]);
                                }
                            }

                            DefBuff.Add(Data);
                        }
                    }
                }
                break;
            case FightDataManage.Kind.Trojanwar:
                {
                    // The Trojan branch reads cachedTrojanAtker and cachedTrojanDefer, which
                    // ShowTrojanWar assigns.
                    RDBTroopS_Lv PTL = cachedTrojanAtker.GetTroopLv();
                    for (int a = 1; a < PTL.Length; a++)
                    {
                        if (PTL[a] > 0x00)
                        {
                            BuffNPCData Data = new BuffNPCData();
                            Data.NPCID = (byte)a;
                            DataInfo Info = Main.TableManager.GetDataInfo(Data.NPCID);
                            Data.ArmyType = Info.ArmyType;
                            for (byte b = 1; b < cachedTrojanAtker.GuildSkill.Lv.Length; b++)
                            {
                                if (cachedTrojanAtker.GuildSkill.Lv[b] > 0x00)
                                {
                                    GuildSkillData GSD = Main.TableManager.GetGuildSkillData(b);
                                    // Guild skills are stored as a base id plus level. Example:
                                    // SkillID 500 at level 2 gives skill 501, and level 0 adds
                                    // nothing.
                                    SID = (ushort)(GSD.SkillID + cachedTrojanAtker.GuildSkill.Lv[b] - 1);
                                    Data.AddSkill(2, SID);
                                }
                            }
                            AtkBuff.Add(Data);
                        }
                    }
                    
                    RDBTroopS_Lv DTL = cachedTrojanDefer.GetTroopLv();
                    for (int a = 1; a < DTL.Length; a++)
                    {
                        if (DTL[a] > 0x00)
                        {
                            BuffNPCData Data = new BuffNPCData();
                            Data.NPCID = (byte)a;
                            DataInfo Info = Main.TableManager.GetDataInfo(Data.NPCID);
                            Data.ArmyType = Info.ArmyType;
                            for (byte b = 0; b < cachedTrojanDefer.GuildSkill.Lv.Length; b++)
                            {
                                if (cachedTrojanDefer.GuildSkill.Lv[b] > 0x00)
                                {
                                    GuildSkillData GSD = Main.TableManager.GetGuildSkillData(b);
                                    SID = (ushort)(GSD.SkillID + cachedTrojanDefer.GuildSkill.Lv[b] - 1);
                                    Data.AddSkill(2, SID);
                                }
                            }
                            DefBuff.Add(Data);
                        }
                    }
                }
                break;
            default:
                // The live attacker is keyed on troop quantities in save data, not levels, so only
                // troops the player holds get buff entries.
                for (int a = 1; a < Main.SaveData.TroopS.Quant.Length; a++)
                {
                    if (Main.SaveData.TroopS.Quant[a] > 0x00)
                    {
                        BuffNPCData Data = new BuffNPCData();
                        Data.NPCID = (byte)a;
                        DataInfo Info = Main.TableManager.GetDataInfo(Data.NPCID);
                        Data.ArmyType = Info.ArmyType;
                        if (Main.SaveData.GuildID > 0)
                        {
                            // Only players in a guild get combat guild passives, checked for slots
                            // 1 to 9.
                            for (byte b = 1; b < 10; b++)
                            {
                                if (Main.SaveData.Get_CombatGuildPassive(b) > 0)
                                {
                                    SID = (ushort)(Main.TableManager.GetGuildSkillData(b).SkillID + Main.SaveData.Get_CombatGuildPassive(b) - 1);
                                    Data.AddSkill(2, SID);
                                }
                            }
                        }
                        AtkBuff.Add(Data);
                    }
                }

                // The live defender comes from TmpPvPinfo, so both loaders must set it before
                // calling this.
                for (int a = 1; a < Main.FightDataManager.TmpPvPinfo.Info.TroopSLv.Length; a++)
                {
                    if (TmpPvPinfo.Info.TroopSLv[a] > 0x00)
                    {
                        BuffNPCData Data = new BuffNPCData();
                        Data.NPCID = (byte)a;
                        DataInfo Info = Main.TableManager.GetDataInfo(Data.NPCID);
                        Data.ArmyType = Info.ArmyType;

                        for (byte b = 0; b < Main.FightDataManager.TmpPvPinfo.DefGuildDefSkillNum; b++)
                        {
                            SID = Main.FightDataManager.TmpPvPinfo.DefGuildDefSkill[b];
                            Data.AddSkill(2, SID);
                        }
                        Data.AddSkill(1, GlobalFunction.GetCoinBuffSkill(Main.FightDataManager.TmpPvPinfo.DragonCoinID, Main.FightDataManager.TmpPvPinfo.DragonCoinLV));

                        GeneralSkillData GData;
                        for (int c = 0; c < Main.FightDataManager.TmpPvPinfo.General.SkillS.Length; c++)
                        {
                            GData = Main.TableManager.GetGeneralSkillData(Main.FightDataManager.TmpPvPinfo.General.SkillS[c]);
                            if (GData.TargetKind == Data.NPCID)//技能對應到Buff窗口
                            {
                                Data.AddSkill(3, Main.FightDataManager.TmpPvPinfo.General.SkillS[c]);
                            }
                            else if (
                                GData.TargetKind == 26 && Data.ArmyType == 1 ||//弓兵
                                GData.TargetKind == 27 && Data.ArmyType == 2 ||//步兵
                                GData.TargetKind == 28 && Data.ArmyType == 3 ||//馬匹
                                GData.TargetKind == 29 && Data.ArmyType == 6 ||//砲兵
                                GData.TargetKind == 29 && Data.ArmyType == 7 ||
                                GData.TargetKind == 30 && Data.ArmyType == 4 ||//魔法師
                                GData.TargetKind == 31 && Data.ArmyType == 5
                                )//技能對應到Buff窗口
                            {
                                Data.AddSkill(3, Main.FightDataManager.TmpPvPinfo.General.SkillS[c]);
                            }
                        }

                        DefBuff.Add(Data);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Loads a mission or explore city from tables by mission id. The defender levels, rewards and
    /// general come from MissionData, and the loot is capped at the player's storage limits, as in
    /// the PvP loader.
    /// </summary>
    private void LoadBattleCityData(byte MissionID)
    {
        if (_ManageStatus != status.WaitData) return; //檢查狀態
        ClearBattleData();
        // TmpPvPinfo is cleared so that no earlier opponent's guild skills, coin or general reach
        // SetBattleBuff.
        TmpPvPinfo.clear();

        //載入關卡資料
        MissionData MData = Main.TableManager.GetMissionData(MissionID);
        // An unknown mission returns with the state still WaitData, so nothing is shown.
        if (MData.ID == 0) return;
        // Index 71 takes BossLv, and each table entry then sets its troop's level.
        _DefenceTroopLv[71] = MData.BossLv;
        for (int tid = 0; tid < MData.TroopLv.Length; tid++)
        {
            _DefenceTroopLv[MData.TroopLv[tid].TroopID] = MData.TroopLv[tid].TroopLv;
        }
        _AttackerTroopLv = Main.SaveData.Tech_Tree.TroopSLv.Clone();

        // This map load takes the mission id and the filled levels instead of a server map.
        Main.SceneManager.LoadCityData(MissionID,_DefenceTroopLv);

        RDBPvpUser Attacker = new RDBPvpUser();
        Attacker.UserID = Main.SaveData.UserID;
        Attacker.GameName = Main.SaveData.PlayerName;
        Attacker.TroopSLv = Main.SaveData.Tech_Tree.TroopSLv;
        Attacker.Lv = Main.SaveData.Lv;
        Attacker.PointS = Main.SaveData.Points;
        Attacker.Food = Main.SaveData.Food;
        Attacker.Stone = Main.SaveData.Stone;
        Attacker.DragonLv = Main.SaveData.DrogenLv;
        Attacker.CastleLv = Main.SaveData.CastleLv;


        if (Main.UIManager.UIMissionDetail == null)
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_MISSION_DETAIL, true, false);
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_MISSION_DETAIL);
        }
        RDBPvpUser Defender = new RDBPvpUser();
        // The defender id is -1, not the mission id, and its name is the mission's info text.
        Defender.UserID = -1;
        Defender.GameName = MData.MissionInfo;
        Defender.TroopSLv = _DefenceTroopLv.Clone();
        Defender.DragonLv = MData.BossLv;
        TmpPvPinfo.Info = Defender;
        //只有第一次破關有獎勵
        if (!(Main.SaveData.MissionPassed(MissionID)))
        {
            Defender.Food = MData.Food;
            Defender.Stone = MData.Stone;
            Defender.PointS = 0;
        }
        if (MData.GeneralItemID != 0 && MData.GeneralLv > 0)
        {
            RDBGeneralSpace gen = new RDBGeneralSpace();
            gen.ID = MData.GeneralItemID;
            gen.Lv = MData.GeneralLv;
            // When the general's level reaches parameter 76's N2 value, its first skill slot is
            // filled with the skill its table row teaches.
            if (gen.Lv >= Main.TableManager.GetParm(76).N2)
            {
                gen.SkillS[0] = gen.ReadTable().LearnSkillID;
            }
            TmpPvPinfo.General = gen.CopySelf(false);
        }

		// Capping happens after the reward step, so a full store zeroes even a first-clear reward.
		if (Main.SaveData.Food >= Main.SaveData.MaxFood)
		{
			Defender.Food = 0;
		}
		if (Main.SaveData.Stone >= Main.SaveData.MaxStone)
		{
			Defender.Stone = 0;
		}

        // Missions have no building loot, so only the warehouse food and stone parts are set.
        canGetResData = new RClient_CanGetRes(Defender.Food, Defender.Stone, 0, 0);
        SetBattleBuff();
        ShowBattleCity(Attacker, Defender, MData.FieldStyle);
    }

    /// <summary>
    /// Opens the Trojan war battle view for a given attacker and defender. Unlike ShowBattleCity,
    /// it uses a fixed ground type of 0, skips the map, treasure and beginner steps, and starts the
    /// battle at once.
    /// </summary>
    private void ShowTrojanWar(RNet_TrojanPvpInfo Attacker, RNet_TrojanPvpInfo Defender)
    {
        if (_ManageStatus != status.WaitData) return; //檢查狀態

        // The state moves to ViewCity, so a second call before the next reset returns at the check
        // above.
        _ManageStatus = status.ViewCity;
        UI_BattleSelect.SetShowNext(false);
        if (_BattleKind == FightDataManage.Kind.Trojanwar)
        {
            UI_MenuList.SetUIStyle(0);
        }

        Main.UIManager.ShowGameUI((int)UI_NUM.UI_MENU_LIST, true, false);
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BATTLE_TIME, true, false);
        Main.UIManager.UIBattleTime.ModeTrojanWar(Attacker, Defender);
        // UI_BattleInfo shows the sides SetBattleInfo gave it: here the Trojan sides' names and forces, and the
        // attacker's (the player's) stores, castle and dragon levels that its bars and labels read.
        UI_BattleInfo.SetBattleInfo(new RDBPvpUser { UserID = Attacker.RankInfo.ID, GameName = Attacker.RankInfo.GameName, PointS = Attacker.GetForceValue(), CastleLv = Main.SaveData.CastleLv, Food = Main.SaveData.Food, Stone = Main.SaveData.Stone, DragonLv = Main.SaveData.DrogenLv }, new RDBPvpUser { UserID = Defender.RankInfo.ID, GameName = Defender.RankInfo.GameName, PointS = Defender.GetForceValue() }, false, new RClient_CanGetRes(0, 0, 0, 0));
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BATTLE_INFO, true, false);
        Main.UIManager.ShowGameUI(UIType.BattleUI1, true, false);
        Main.UIManager.CloseGameUI(UIType.BattleBuff);

        Main.SceneManager.ShowBattleCity(0/*GroundType*/);
        // The caches are set before StartBattle, because SetBattleBuff's Trojan branch reads them.
        cachedTrojanAtker = Attacker;
        cachedTrojanDefer = Defender;
        StartBattle();
    }

    private void ShowBattleCity(RDBPvpUser Attacker, RDBPvpUser Defender)
    {
        ShowBattleCity(Attacker, Defender, 0);
    }
    /// <summary>
    /// Moves the state to ViewCity, picks the menu style and SetBattleInfo arguments for the battle
    /// kind, opens the battle panels, shows the city on the given ground type, places treasure, and
    /// then either starts a replay or runs the beginner checks.
    /// </summary>
    private void ShowBattleCity(RDBPvpUser Attacker, RDBPvpUser Defender, byte GroundType)
    {
        if (_ManageStatus != status.WaitData) return; //檢查狀態
        _ManageStatus = status.ViewCity;
        UI_BattleSelect.SetShowNext(false);
        // A Trojan kind reaching this method is logged and returns with the state already set to
        // ViewCity, so no UI opens.
        if (_BattleKind == FightDataManage.Kind.Trojanwar)
        {
            Debug.Log("[error] ShowBattleCity不該會有TrojanWar");
            return;
        }
        // Only replays pass true to SetBattleInfo and use menu style 0. Every other listed kind
        // passes false with style 1. Alliance matches none of these branches, so SetBattleInfo is
        // not called for it here.
        if (_BattleKind == FightDataManage.Kind.Replay)
        {
            UI_MenuList.SetUIStyle(0);
            UI_BattleInfo.SetBattleInfo(Attacker, Defender, true,canGetResData);
        }
        if (_BattleKind == FightDataManage.Kind.PVP)//顯示下一筆
        {
            UI_MenuList.SetUIStyle(1);
            UI_BattleInfo.SetBattleInfo(Attacker, Defender, false,canGetResData);
            // The next-opponent button shows only for normal PvP searches.
            if (PvpStatus == PvpKind.Normal)
            {
                UI_BattleSelect.SetShowNext(true);
            }
        }
        if (_BattleKind == Kind.Mission || _BattleKind == Kind.Explore || _BattleKind == Kind.GMfight || _BattleKind == Kind.Education)
        {
            UI_MenuList.SetUIStyle(1);
            UI_BattleInfo.SetBattleInfo(Attacker, Defender, false,canGetResData);
        }
        if (_BattleKind == Kind.GloryBattle)
        {
            UI_MenuList.SetUIStyle(1);
            // Glory battles show glory score instead of points. For a mission opponent, the dragon
            // level must be taken from BossLv before it is used to look up the win score.
            Attacker.PointS = GlobalFunction.Uint_To_Int(Main.SaveData.GloryScore);
            if (Defender.UserID < 10000)
            {
                MissionData MData = Main.TableManager.GetMissionData(GlobalFunction.Int_To_Byte(Defender.UserID));//取出龍晶的等級
                Defender.DragonLv = MData.BossLv;
            }
            Defender.PointS = Main.TableManager.GetGloriousBattleDataByDLV(Defender.DragonLv).winScore;
            UI_BattleInfo.SetBattleInfo(Attacker,Defender,false,canGetResData);
        }
        if (_BattleKind == Kind.Challenge)
        {
            UI_MenuList.SetUIStyle(1); 
            UI_BattleInfo.SetBattleInfo(Attacker, Defender, false, canGetResData);
        }
        if (_BattleKind == Kind.GuildBattle)
        {
            UI_MenuList.SetUIStyle(1);
            UI_BattleInfo.SetBattleInfo(Attacker, Defender, false, canGetResData);
        }
        if (_BattleKind == Kind.GuildStroyBattle)
        {
            UI_MenuList.SetUIStyle(1);
            UI_BattleInfo.SetBattleInfo(Attacker, Defender, false, canGetResData);
        }
        if (_BattleKind == Kind.BattleSelf)
        {
            UI_MenuList.SetUIStyle(1);          
            UI_BattleInfo.SetBattleInfo(Attacker, Defender, false, canGetResData);
        }

        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BATTLE_TIME, true, false);
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BATTLE_SELECT, true, false);

        // In a beginner ambush replay, the menu list is opened and then closed at once, so it does
        // not stay visible.
        if (BeginerAmbushReplay == 1)
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_MENU_LIST, true, false);
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_MENU_LIST);
        }
        else
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_MENU_LIST, true, false);
        }
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BATTLE_INFO, true, false);
        Main.UIManager.ShowGameUI(UIType.BattleUI1, true, false);
        Main.UIManager.CloseGameUI(UIType.BattleBuff);

        //因為戰鬥重播時看不到，對話會有問題，暫時隱藏戰場快捷鈕
        if (_BattleKind != Kind.Replay && _BattleKind != Kind.GuildStroyBattle)
        {
            Main.UIManager.ShowGameUI(UIType.BattleQuick, true, false);
        }

        UI_BattleTime.SetUIStyle(0);

        // Alliance, Mission and Explore battles pass 0 as the last Set_VS_Name argument, and all
        // other kinds pass 1.
        if (_BattleKind != Kind.Alliance && _BattleKind != Kind.Mission && _BattleKind != Kind.Explore)
        {
            Main.UIManager.UIBattleTime.Set_VS_Name(Attacker.GameName, Defender.GameName, true, 1);
        }
        else
        {
            Main.UIManager.UIBattleTime.Set_VS_Name(Attacker.GameName, Defender.GameName, true, 0);
        }

        Main.SceneManager.ShowBattleCity(GroundType);

        // Treasure is created after the scene shows the battle city.
        CreatTreasure();

        
        // Only replays start the battle here. Other kinds wait in the ViewCity state.
        if (_BattleKind == Kind.Replay)
        {
            StartBattle();
        }
     
        if (_BattleKind != Kind.Replay)
        {
            // Whichever of the four beginner statuses checks true first, the same BeginerCheck1
            // step runs.
            if (Main.BeginerManager.BeginerCheck(99))
            {
                if (Main.BeginerManager.BeginerCheck(BeginnerManager.Status.BeginerCheck1))
                {
                    Main.BeginerManager.BeginerDo(BeginnerManager.Status.BeginerCheck1, false);
                }
                else if (Main.BeginerManager.BeginerCheck(BeginnerManager.Status.BeginerCheck2))
                {
                    Main.BeginerManager.BeginerDo(BeginnerManager.Status.BeginerCheck1, false);
                }
                else if (Main.BeginerManager.BeginerCheck(BeginnerManager.Status.BeginerSiegeEx))
                {
                    Main.BeginerManager.BeginerDo(BeginnerManager.Status.BeginerCheck1, false);
                }
                else if (Main.BeginerManager.BeginerCheck(BeginnerManager.Status.BeginerCheck3))
                {
                    Main.BeginerManager.BeginerDo(BeginnerManager.Status.BeginerCheck1, false);
                }
            }
        }
        if (_BattleKind == Kind.GuildStroyBattle)
        {
            // If the guild story talk cannot be registered with the loading screen and loading has
            // already finished, it runs right away. If loading is still in progress, the talk does
            // not run.
            if (!Main.UIManager.UILoading.RegisterLoadingEvent(GlobalFunction.GuildStoryTalk))
            {
                if (Main.UIManager.UILoading.IsLoadingFinish)
                {
                    GlobalFunction.GuildStoryTalk();
                }
            }
        }
    }

    /// <summary>
    /// Focuses the camera on the scene's end point, locks touch input, sets the camera to its
    /// maximum size and switches the battle message panel to style 2.
    /// </summary>
    private void ShowBossEffect() //顯示龍晶Boss的演出
    {
        GlobalFunction.FocusOnBlock(Main.SceneManager.EndPoint);
        Main.ContralManager.IsLockTouch = true;
        Main.ContralManager.SetMaxCameraSize(true);
        UI_BattleMessage.SetUIStyle(2);
    }

    /// <summary>
    /// 進入戰鬥：every battle entry. Keeps where the battle leaves to (ExitType, read when a replay
    /// ends) and runs ViewCityCoroutine on Main, which loads the city for that kind and payload.
    /// </summary>
    public void ViewCity(Kind BattleKind, object O, ExitKind Exit = ExitKind.None)
    {
        // ExitType is set before the coroutine starts, so LoadReplayBattleData, reached after the
        // coroutine's one-frame wait, reads the exit kind for this battle.
        ExitType = Exit;
        Main.Instance.StartCoroutine(ViewCityCoroutine(BattleKind, O));
    }
}
