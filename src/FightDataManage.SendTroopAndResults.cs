/*
 * Runs the attacker side of a battle. It resets per-battle state and refills and spends the shared
 * _ColdDown resource that gates sending troops and generals. It applies map-wide skill effects to
 * units in the scene's defender and attacker dictionaries, and packages troop usage and results
 * for the network. SendTroop and SendGeneral read and update _ColdDown, _NextSendTroopFrame and
 * _SendTroopNumber, the same fields that BattleColdDown refills and CheckCanSendTroop tests;
 * outside replays they also append nodes keyed by _FrameCount to _ReplayData. Sent troops are
 * tallied in _SendTroopS, which CountBattleSend_Now reports and zeroes, and in _SendTotalTroopS,
 * which CountBattleSend turns into the result's TotalDecTroopS.
 */
using UnityEngine;
using System.Collections.Generic;


public partial class FightDataManage : IGameReStart
{
    /// <summary>
    /// True for the Alliance, GuildBattle, BattleSelf and Education kinds, and false for every
    /// other kind. CountBattleSend uses it to add sent troops back to the saved troop stock,
    /// DontCount uses it to add used magic bottles back, and CountBattleSend_Now uses it to skip
    /// reporting sent troops at all.
    /// </summary>
    public bool IsDontContSeries
    {
        get
        {
            if (this._BattleKind == FightDataManage.Kind.Alliance)
            {
                return true;
            }
            if (this._BattleKind == FightDataManage.Kind.GuildBattle)
            {
                return true;
            }
            if (this._BattleKind == FightDataManage.Kind.BattleSelf)
            {
                return true;
            }
            if (this._BattleKind == FightDataManage.Kind.Education)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Resets every per-battle counter, list and cooldown to its starting value. _ColdDown starts
    /// full at parameter row 1's N3, the same cap that BattleColdDown and CommandBonus refill
    /// towards. _SendTroopNumber starts at the same row's N1, so a battle allows N1 sends of troops
    /// and generals together.
    /// </summary>
    private void ClearBattleData()
    {
        this._ViewCount = 0;
        this._EndCount = 0;
        this._FrameCount = 0;
        this._Colding = false;
        this._ColdDown = Main.TableManager.GetParm(1).N3;
        this._RecureFrame = 0;
        this._NextSendTroopFrame = 0;
        this._ShowingBoss = false;
        this._ShowCount = 0;
        this.CanGoList.Clear();
        this._CanGoListChange = false;
        this.BattlePointList.Clear();
        this._BreakPoint = 0;
        this._TempFightResult.Clear();
        this._ReplayData.Clear();
        this._ReplayVersion = 1000000000;
        this._DefIsboss = 0;
        this._DragonStyle = 0;
        this._BeginerAmbushReplay = 0;
        this._IsShowSoldier = 0;
        this._SendTroopNumber = Main.TableManager.GetParm(1).N1;
        this._IsBattleWin = false;
        this._AttackerTroopLv.Clear();
        this._DefenceTroopLv.Clear();
        this._AliveTroopNumber = 0;
        this._MagicBottleUseNum = 0;
        this._UseFirstSkillFree = false;
        this._SendGeneralID = 0;
        // A new empty list is created, so each hero plays its cast again on its first targeted
        // skill in the next battle.
        this._ShownHeroIDList = new List<byte>();
        this._TreasureID.Clear();
        this._GoldTreasure = 0;
        this._TotalGetTreasure = 0;
        this._GoldTreasureIDS.Clear();
        this._TreasureID.Clear();
        this._Combo = 0;
        this._MaxCombo = 0;
        this._CriticalChanceBase = 0;
        this._CriticalChanceCombo = 0;
        this._CriticalChanceMax = 0;
        this._CriticalChanceDamage = 0;
        this._EnemyCriticalChanceBase = 0;
        this._EnemyCriticalChanceCombo = 0;
        this._EnemyCriticalChanceMax = 0;
        this._EnemyCriticalChanceDamage = 0;
        this._GeneralCriticalChanceBase = 0;
        this._GeneralCriticalChanceCombo = 0;
        this._GeneralCriticalChanceMax = 0;
        this._GeneralCriticalChanceDamage = 0;
        this.DieArmyNums = 0;
        this.DieBuildingNums = 0;
        this.TotalDamage = 0;
        this.BuildingSurvivePercent = 0;
        this.TotalBuildingNum = 0;
        this.NowSurviveBuildingNum = 0;
        this.IsAttackDragon = 0;
        this.PlayTime = 0;
        this.UnitNowHpData.Clear();
        this.Rebel_AgainList.Clear();
        this.CanUseRebelAgain = false;
        // Combo labels are scene objects made during the battle; each is destroyed before the list
        // is emptied so none stay in the scene.
        for (int index = 0; index < this._ComboList.Count; ++index)
            Object.DestroyImmediate((Object)((Component)this._ComboList[index].Lable).gameObject);
        this._ComboList.Clear();
        for (int index = 0; index < this._SendTroopS.Length; ++index)
            this._SendTroopS[index] = (byte)0;
        for (int index = 0; index < this._SendTotalTroopS.Length; ++index)
            this._SendTotalTroopS[index] = (byte)0;
        // Both equipment info arrays are reset over a fixed 150 entries, so each must hold at
        // least 150 elements.
        for (int index = 0; index < 150; ++index)
        {
            this._AtkPvpEqiInfoAy[index].Init();
            this._DefPvpEqiInfoAy[index].Init();
        }
        this._IsBeginerMissionBattle = false;
        // An empty array rather than null, so CountContinumeBattleData passes its null test and
        // its loops then have nothing to update.
        this.BattleContinueData = new RNet_PvpDefMapState[0];
        // _SkillColdDown is filled in two bands: indices 0 to 14 come from guild skill rows 1 to
        // 15, and indices 15 to 24 from hero rows 1 to 10. Indices 25 to 29 are not touched here.
        // For example, index 17 reads hero row 17 - 15 + 1 = 3.
        for (ushort index = 0; (int)index < 30; ++index)
        {
            if ((int)index < 15)
            {
                this._SkillColdDown[(int)index].Clear();
                GuildSkillData guildSkillData = Main.TableManager.GetGuildSkillData((ushort)((int)index + 1));
                // Only rows with a positive GLv are set up; a slot whose row has GLv zero stays as
                // Clear left it.
                if ((int)guildSkillData.GLv > 0)
                {
                    this._SkillColdDown[(int)index].ID = (ushort)0;
                    this._SkillColdDown[(int)index].SetColdDownMax(guildSkillData.Cooltime);
                    this._SkillColdDown[(int)index].Colding = false;
                    this._SkillColdDown[(int)index].ColdDown = 0;
                    // Every upper and lower case S is stripped before parsing, so S12 becomes 12;
                    // if what remains is not a number, TryParse stores 0.
                    string s = guildSkillData.Sound.Replace("S", string.Empty).Replace("s", string.Empty);
                    ushort.TryParse(s, out this._SkillColdDown[(int)index].GuildSkillSound);
                }
            }
            else if ((int)index < 25)
            {
                this._SkillColdDown[(int)index].Clear();
                HeroData heroData = Main.TableManager.GetHeroData((byte)((int)index - 15 + 1));
                // A hero row with ID zero or less is treated as absent, and its slot stays
                // cleared.
                if (heroData.ID > (short)0)
                {
                    this._SkillColdDown[(int)index].ID = (ushort)0;
                    this._SkillColdDown[(int)index].SetColdDownMax(heroData.Coldtime);
                    this._SkillColdDown[(int)index].Colding = false;
                    this._SkillColdDown[(int)index].ColdDown = 0;
                    string s = heroData.Atksound.Replace("S", string.Empty).Replace("s", string.Empty);
                    ushort.TryParse(s, out this._SkillColdDown[(int)index].GuildSkillSound);
                }
            }
        }
        this._DragonSkillS.Clear();
        // Dragon skill slot 0 is rebuilt from the current dragon skill ID and parameter row 67's
        // N2.
        this._DragonSkillS[0].Init((ushort)GlobalFunction.GetDragonSkillID(), Main.TableManager.GetParm(67).N2);
        UI_MenuList.ResetUseSkillNum();
        this.MagicNode.Count = (ushort)0;
        this.MagicNode.TroopID = (ushort)0;
        // The battle UI is touched only when both UIManager and its UIBattleMutual exist.
        if (Main.UIManager != null && (Object)Main.UIManager.UIBattleMutual != (Object)null)
        {
            Main.UIManager.UIBattleMutual.SHOP_Sprite_bbDelegate.Tag = (int)0;
            Main.UIManager.UIBattleMutual.PlayBuffInfo((RDBGeneralSpace)null);
        }
        this._Target_HeroID = (byte)0;
        this._Target_SkillID = (ushort)0;
    }

    /// <summary>
    /// Resets what ties the manager to one battle run: the current ID, the random seed, the
    /// treasure totals, the loaded replay and the resource pickup record.
    /// </summary>
    private void ClearTempBattleData()
    {
        this._NowID = 0;
        this._NowBattleRandomSeed = 0;
        this._TotalTreasure = (byte)0;
        this._TotalGoldTreasure = (byte)0;
        this._Replay = (RDBReplay)null;
        this.canGetResData = new RClient_CanGetRes(0, 0, 0, 0);
    }

    /// <summary>
    /// Refills _ColdDown by one point per step until it reaches parameter row 1's N3, with steps at
    /// least five frames apart. _RecureFrame holds the earliest frame for the next point. With
    /// _FrameCount 40 and _RecureFrame 40, a point is added and _RecureFrame becomes 45; frames 41
    /// to 44 add nothing and frame 45 adds the next point. Any gain clears _Colding, which reopens
    /// CheckCanSendTroop.
    /// </summary>
    private void BattleColdDown()
    {
        if (this._ColdDown >= Main.TableManager.GetParm(1).N3 || this._RecureFrame > this._FrameCount)
            return;
        this._RecureFrame = this._FrameCount + 5;
        ++this._ColdDown;
        if (!this._Colding)
            return;
        this._Colding = false;
    }

    /// <summary>
    /// Adds delta to _ColdDown, kept within 0 and parameter row 1's N3, and shows the applied
    /// change on the ICON_009 indicator. With N3 at 10, _ColdDown at 8 and delta 5, only 2 is
    /// added; with _ColdDown at 3 and delta -5, the change becomes -3. Nothing happens while
    /// _ColdDown is already at the cap. _Colding is left as it was.
    /// </summary>
    public void CommandBonus(int delta)
    {
        if (this._ColdDown >= Main.TableManager.GetParm(1).N3)
            return;
        int num = delta;
        if (this._ColdDown + delta > Main.TableManager.GetParm(1).N3)
            num = Main.TableManager.GetParm(1).N3 - this._ColdDown;
        else if (this._ColdDown + delta < 0)
            num = this._ColdDown * -1;
        this._ColdDown += num;
        Main.UIManager.AddResChgObj("ICON_009", num, (byte)2, false);
    }

    /// <summary>
    /// Returns whether NPCID may be sent now. Every test must pass: the manager is in Battle
    /// status, the five-frame gap after the last send is over, _Colding is false, sends remain, a
    /// frame has run, NPCID lies in 1 to 100, and the player owns one of that troop. The ownership
    /// test is skipped in replays, which take nothing from stock. The troop must also have a table
    /// row, and _ColdDown must cover its SendTroopIdle cost.
    /// </summary>
    public bool CheckCanSendTroop(byte NPCID)
    {
        if (this._ManageStatus != FightDataManage.status.Battle)
            return false;
        if (this._NextSendTroopFrame > this._FrameCount)
            return false;
        if (this._Colding)
            return false;
        if (this._SendTroopNumber <= 0)
            return false;
        if (this._FrameCount == 0)
            return false;
        if ((int)NPCID <= 0 || (int)NPCID > 100)
            return false;
        if (this._BattleKind != FightDataManage.Kind.Replay && Main.SaveData.TroopS.Quant[(int)NPCID] <= 0)
            return false;
        DataInfo dataInfo = Main.TableManager.GetDataInfo(NPCID);
        if (dataInfo.ID == 0)
            return false;
        if (this._ColdDown < dataInfo.SendTroopIdle)
            return false;
        return true;
    }

    /// <summary>
    /// For each defender of ArmyType 1 to 7, resets its action and plays a light effect at its
    /// position with a camera shake and a sound. It then reinitialises its render object with 205,
    /// sets its colour to white and hides its foot and skill lights. Other types are left alone,
    /// and nothing happens outside the Battle game status.
    /// </summary>
    public void DragonSkill_Defancer_MapSheep()
    {
        if (Main.GameStatus != EGameStatus.Battle)
            return;
        using (Dictionary<int, BattleUnit>.Enumerator enumerator = Main.SceneManager.DefancerList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, BattleUnit> current = enumerator.Current;
                DataInfo tableData = current.Value.TableData;
                switch (tableData.ArmyType)
                {
                    case (byte)1:
                    case (byte)2:
                    case (byte)3:
                    case (byte)4:
                    case (byte)5:
                    case (byte)6:
                    case (byte)7:
                        current.Value.RCObject.SetAction((byte)0);
                        Main.RenderManager.ShowLightObject((ushort)89, (byte)1, current.Value.Position, current.Value.Position, 0);
                        Main.ContralManager.ShakeCamera();
                        Main.SoundManager.PlaySound((ushort)12, 0.5f);
                        current.Value.RCObject.Init((byte)205, (byte)0);
                        current.Value.RCObject.color = new Color(1f, 1f, 1f, 1f);
                        GlobalFunction.SetActiveCarefully(((Component)current.Value.FootLight.UIUnit).gameObject, false);
                        GlobalFunction.SetActiveCarefully(((Component)current.Value.SkillLight0.UIUnit).gameObject, false);
                        GlobalFunction.SetActiveCarefully(((Component)current.Value.SkillLight1.UIUnit).gameObject, false);
                        continue;
                    default:
                        continue;
                }
            }
        }
    }

    /// <summary>
    /// Moves each defender of ArmyType 1 to 7 to the attacker side. The unit is marked as an
    /// attacker and coloured blue, and its attack and building target blocks are cleared. It is
    /// added to the attacker list and to the BlockAtker set of its current routing cell, and a
    /// light effect is shown on it. Nothing happens outside the Battle game status.
    /// </summary>
    public void DragonSkill_Defancer_MapInstigation()
    {
        if (Main.GameStatus != EGameStatus.Battle)
            return;
        // Keys are collected and removed after the loop, because removing entries from a
        // Dictionary while enumerating it makes the enumerator throw.
        List<int> removedKeys = new List<int>();
        using (Dictionary<int, BattleUnit>.Enumerator enumerator = Main.SceneManager.DefancerList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, BattleUnit> current = enumerator.Current;
                switch (current.Value.TableData.ArmyType)
                {
                    case (byte)1:
                    case (byte)2:
                    case (byte)3:
                    case (byte)4:
                    case (byte)5:
                    case (byte)6:
                    case (byte)7:
                        NPCUnit npcUnit = new NPCUnit();
                        BattleUnit battleUnit = current.Value;
                        battleUnit.IsAttacker = true;
                        battleUnit.Color = Color.blue;
                        BattleData data1 = battleUnit.Data;
                        data1.AttackBlocks.Clear();
                        BattleData data2 = battleUnit.Data;
                        data2.AtkBuildBlocks.Clear();
                        Main.SceneManager.AttackerListAddValue(battleUnit.UnitID, battleUnit);
                        Main.SceneManager.RoutingTable[(int)current.Value.Data.X, (int)current.Value.Data.Y].BlockAtker.Add(battleUnit.UnitID);
                        removedKeys.Add(current.Key);
                        Main.RenderManager.ShowLightObject((ushort)89, (byte)1, battleUnit.Position, battleUnit.Position, 0);
                        continue;
                    default:
                        continue;
                }
            }
        }
        for (int index = 0; index < removedKeys.Count; ++index)
            Main.SceneManager.DefancerList.Remove(removedKeys[index]);
    }

    /// <summary>
    /// Sends every defender of ArmyType 8 or lower towards the dragon, and applies map skill 85's
    /// HP effect to those of types 1 to 7. Unlike the other map skill methods here, it does not
    /// check the game status.
    /// </summary>
    public void TestFordemo_AddHP_And_MoveTodragon()
    {
        using (Dictionary<int, BattleUnit>.Enumerator enumerator = Main.SceneManager.DefancerList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, BattleUnit> current = enumerator.Current;
                if (current.Value.TableData.ArmyType <= (byte)8)
                    current.Value.AI_Move_To_Dragon();
                switch (current.Value.TableData.ArmyType)
                {
                    case (byte)1:
                    case (byte)2:
                    case (byte)3:
                    case (byte)4:
                    case (byte)5:
                    case (byte)6:
                    case (byte)7:
                        current.Value.MapSkill_HP((ushort)85);
                        continue;
                    default:
                        continue;
                }
            }
        }
    }

    /// <summary>
    /// Applies map skill 85's HP effect to every attacker of ArmyType 1 to 8, one type more than
    /// the defender methods cover. Nothing happens outside the Battle game status.
    /// </summary>
    public void DragonSkill_Attacker_MapSkill_HP()
    {
        if (Main.GameStatus != EGameStatus.Battle)
            return;
        using (Dictionary<int, BattleUnit>.Enumerator enumerator = Main.SceneManager.AttackerList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, BattleUnit> current = enumerator.Current;
                switch (current.Value.TableData.ArmyType)
                {
                    case (byte)1:
                    case (byte)2:
                    case (byte)3:
                    case (byte)4:
                    case (byte)5:
                    case (byte)6:
                    case (byte)7:
                    case (byte)8:
                        current.Value.MapSkill_HP((ushort)85);
                        continue;
                    default:
                        continue;
                }
            }
        }
    }

    /// <summary>
    /// Spawns one attacker troop of type NPCID at the scene's start position. This needs the start
    /// position inside the 24 by 24 grid, the Battle game status and a passing CheckCanSendTroop.
    /// The send then blocks further sends for five frames, takes SendTroopIdle from _ColdDown, uses
    /// up one send and counts one more living troop.
    /// </summary>
    public void SendTroop(byte NPCID)
    {
        if (Main.SceneManager.StartPos.X < 0 || Main.SceneManager.StartPos.X >= 24 || (Main.SceneManager.StartPos.Y < 0 || Main.SceneManager.StartPos.Y >= 24) || Main.GameStatus != EGameStatus.Battle || !Main.FightDataManager.CheckCanSendTroop(NPCID))
            return;
        DataInfo dataInfo = Main.TableManager.GetDataInfo(NPCID);
        if (dataInfo.ID == 0)
            return;
        this._NextSendTroopFrame = this._FrameCount + 5;
        // While _ColdDown was full, refilling was stopped, so the refill timer restarts here;
        // BattleColdDown then adds its first point five frames later.
        if (this._ColdDown >= Main.TableManager.GetParm(1).N3)
            this._RecureFrame = this._FrameCount + 5;
        this._ColdDown -= dataInfo.SendTroopIdle;
        --this._SendTroopNumber;
        ++this._AliveTroopNumber;
        // Becomes true once any troop is sent, and ClearBattleData resets it.
        this.CanUseRebelAgain = true;
        // Outside replays, the send is taken from the saved troop stock and tallied in both
        // _SendTroopS and _SendTotalTroopS. It is also recorded in _ReplayData as the frame and
        // NPCID. During a replay the send is only spawned.
        if (this._BattleKind != FightDataManage.Kind.Replay)
        {
            ++this._SendTroopS[(int)NPCID];
            ++this._SendTotalTroopS[(int)NPCID];
            Main.SaveData.TroopS.DecTroopQuant(NPCID, 1);
            this.CancelCastSkill();
            this._ReplayData.AddNode((ushort)this._FrameCount, (ushort)NPCID);
            // ArmyType 30 selects era 5 for the combo talk; any other type selects era 0.
            byte era = GlobalFunction.Int_To_Byte(dataInfo.ArmyType == (byte)30 ? 5 : 0);
            GlobalFunction.ComboTalkByLegend(dataInfo, era);
        }
        Main.SceneManager.AddNPCUnit_Atk(NPCID, (byte)Main.SceneManager.StartPos.X, (byte)Main.SceneManager.StartPos.Y, (RDBGeneralSpace)null);
        // Spending can bring _ColdDown to zero or below. It is then held at 0 and _Colding is set,
        // which blocks CheckCanSendTroop until BattleColdDown adds a point.
        if (this._ColdDown <= 0)
        {
            this._Colding = true;
            this._ColdDown = 0;
        }
        // Sending NPCID 31 also runs fight education step 202 for the current battle ID.
        if (NPCID != (byte)31)
            return;
        Main.BeginerManager.DoFightEducation(202, this._NowID, false);
    }

    /// <summary>
    /// Spawns the general held in vGeneralSpace at the start position and returns true. It returns
    /// false when the position is outside the 24 by 24 grid, the game is not in Battle status, no
    /// sends remain, or the general's row has NpcID 0. It does not call CheckCanSendTroop, so
    /// _Colding and the five-frame gap are not tested here. It still takes the troop's
    /// SendTroopIdle from _ColdDown.
    /// </summary>
    public bool SendGeneral(RDBGeneralSpace vGeneralSpace)
    {
        if (Main.SceneManager.StartPos.X < 0 || Main.SceneManager.StartPos.X >= 24 || (Main.SceneManager.StartPos.Y < 0 || Main.SceneManager.StartPos.Y >= 24) || (Main.GameStatus != EGameStatus.Battle || this._SendTroopNumber <= 0))
            return false;
        GeneralData generalData = vGeneralSpace.ReadTable();
        DataInfo dataInfo = Main.TableManager.GetDataInfo(generalData.NpcID);
        if (generalData.NpcID == (byte)0)
            return false;
        this._NextSendTroopFrame = this._FrameCount + 5;
        if (this._ColdDown >= Main.TableManager.GetParm(1).N3)
            this._RecureFrame = this._FrameCount + 5;
        this._ColdDown -= dataInfo.SendTroopIdle;
        --this._SendTroopNumber;
        ++this._AliveTroopNumber;
        if (this._BattleKind != FightDataManage.Kind.Replay)
        {
            // Generals are recorded in the replay under the fixed value 30001 instead of an NPCID.
            // The attacker general in the temporary result is set from _SendGeneralID.
            this._ReplayData.AddNode((ushort)this._FrameCount, (ushort)30001);
            GlobalFunction.ComboTalkByLegend(dataInfo, generalData.GeneralClass);
            this._TempFightResult.AtkerGeneralID = this._SendGeneralID;
        }
        Main.SceneManager.AddNPCUnit_Atk((byte)0, (byte)Main.SceneManager.StartPos.X, (byte)Main.SceneManager.StartPos.Y, vGeneralSpace);
        // Each attacker buff gains every general skill whose TargetKind equals the buff's NPCID or
        // matches its ArmyType: 26 with 1, 27 with 2, 28 with 3, 29 with 6 or 7, 30 with 4, and 31
        // with 5. For example, a TargetKind 29 skill is added to buffs of ArmyType 6 and 7 alike.
        for (int index1 = 0; index1 < this.AtkBuff.Count; ++index1)
        {
            BuffNPCData buff = this.AtkBuff[index1];
            for (int index2 = 0; index2 < vGeneralSpace.SkillS.Length; ++index2)
            {
                GeneralSkillData generalSkillData = Main.TableManager.GetGeneralSkillData(vGeneralSpace.SkillS[index2]);
                if ((int)generalSkillData.TargetKind == (int)this.AtkBuff[index1].NPCID)
                    buff.AddSkill((byte)3, vGeneralSpace.SkillS[index2]);
                else if ((int)generalSkillData.TargetKind == 26 && (int)this.AtkBuff[index1].ArmyType == 1 || (int)generalSkillData.TargetKind == 27 && (int)this.AtkBuff[index1].ArmyType == 2 || ((int)generalSkillData.TargetKind == 28 && (int)this.AtkBuff[index1].ArmyType == 3 || (int)generalSkillData.TargetKind == 29 && (int)this.AtkBuff[index1].ArmyType == 6 || ((int)generalSkillData.TargetKind == 29 && (int)this.AtkBuff[index1].ArmyType == 7 || (int)generalSkillData.TargetKind == 30 && (int)this.AtkBuff[index1].ArmyType == 4) || (int)generalSkillData.TargetKind == 31 && (int)this.AtkBuff[index1].ArmyType == 5))
                    buff.AddSkill((byte)3, vGeneralSpace.SkillS[index2]);
            }
            this.AtkBuff[index1] = buff;
        }
        // As in SendTroop, a _ColdDown at or below zero is held at 0 and sets _Colding.
        if (this._ColdDown <= 0)
        {
            this._Colding = true;
            this._ColdDown = 0;
        }
        return true;
    }

    /// <summary>
    /// Accumulates points into _BreakPoint, which ClearBattleData resets to 0.
    /// </summary>
    public void GetBreakPoint(int Point)
    {
        this._BreakPoint += Point;
    }

    /// <summary>
    /// Sends the result and a network copy of the replay under the current battle ID.
    /// </summary>
    public void SendBattleFinishData(RNet_FightResult Result, RNetd_Replay Replay, RDBTroopS_Lv AtkLv, RDBTroopS_Lv DefLv, int max_TroopAttack)
    {
        RNet_Replay replay = Replay.CloneToRNet_Replay();
        Main.NetManage.SendMsg_003_006(this._NowID, Result, replay);
    }

    /// <summary>
    /// Before sending, a won Challenge PVP battle updates the temporary flag whose event ID is
    /// parameter row 209's N3. A missing flag is created with status 1; an existing one is read and
    /// its status raised by one while it is below row 209's N2.
    /// </summary>
    public void SendChallengeBattleFinishData(RNet_FightResult Result, RNetd_Replay Replay, byte from)
    {
        if (Main.FightDataManager.PvpStatus == FightDataManage.PvpKind.Challenge && Result.Win)
        {
            RDBFlagTmpType flag = new RDBFlagTmpType();
            int flagTIdx = Main.SaveData.FlagS.FindFlagT_Idx(Main.TableManager.GetParm(209).N3);
            if (flagTIdx == -1)
            {
                flag.EvntID = GlobalFunction.Int_To_Ushort(Main.TableManager.GetParm(209).N3);
                flag.EvntStatus = (byte)1;
                Main.SaveData.FlagS.SetFlag_Temporary(flag);
            }
            else
            {
                Main.SaveData.FlagS.GetFlag_Temporary(flagTIdx, out flag, false);
                if ((int)flag.EvntStatus < Main.TableManager.GetParm(209).N2)
                    ++flag.EvntStatus;
            }
        }
        RNet_Replay replay = Replay.CloneToRNet_Replay();
        Main.NetManage.SendMsg_003_013(this._NowID, Result, replay, from);
    }

    /// <summary>
    /// Sends the result and a network copy of the replay under the current battle ID through the
    /// 030_003 message.
    /// </summary>
    public void SendGloryBattleFinishData(RNet_FightResult Result, RNetd_Replay Replay, RDBTroopS_Lv AtkLv, RDBTroopS_Lv DefLv, int max_TroopAttack)
    {
        RNet_Replay replay = Replay.CloneToRNet_Replay();
        Main.NetManage.SendMsg_030_003(this._NowID, Result, replay);
    }

    /// <summary>
    /// Alliance results go out without a replay.
    /// </summary>
    public void SendAllianceBattleFinishData(RNet_FightResult Result)
    {
        Main.NetManage.SendMsg_014_008(this._NowID, Result);
    }

    /// <summary>
    /// Sends the result and a network copy of the replay under the current battle ID through the
    /// 003_026 message.
    /// </summary>
    public void SendGuildStoryBattleFinishData(RNet_FightResult Result, RNetd_Replay Replay, RDBTroopS_Lv AtkLv, RDBTroopS_Lv DefLv, int max_TroopAttack)
    {
        RNet_Replay replay = Replay.CloneToRNet_Replay();
        Main.NetManage.SendMsg_003_026(this._NowID, Result, replay);
    }

    /// <summary>
    /// Builds the result's TotalDecTroopS with one entry for each troop ID sent at least once. The
    /// first pass counts those IDs to size the array, and the second fills it in ascending ID
    /// order. Totals of 3 at index 4 and 1 at index 9 give two entries, (4, 3) and (9, 1). For the
    /// IsDontContSeries kinds, the sent numbers are also added back to the saved troop stock.
    /// </summary>
    private void CountBattleSend(ref RNet_FightResult Result)
    {
        int num1 = 0;
        for (int index = 0; index < this._SendTotalTroopS.Length; ++index)
        {
            if ((int)this._SendTotalTroopS[index] > 0)
                ++num1;
        }
        Result.TotalDecTroopS = new RNet_DecTroop[num1];
        int num2 = 0;
        for (int index = 0; index < this._SendTotalTroopS.Length && num2 < Result.TotalDecTroopS.Length; ++index)
        {
            if ((int)this._SendTotalTroopS[index] > 0)
            {
                Result.TotalDecTroopS[num2].TroopID = (byte)index;
                Result.TotalDecTroopS[num2].Num = this._SendTotalTroopS[index];
                if (this.IsDontContSeries)
                    Main.SaveData.TroopS.AddTroopQuant(Result.TotalDecTroopS[num2].TroopID, Result.TotalDecTroopS[num2].Num);
                ++num2;
            }
        }
    }

    /// <summary>
    /// For the IsDontContSeries kinds, adds the result's used magic bottle count back to the saved
    /// bottle total.
    /// </summary>
    private void DontCount(RNet_FightResult Result)
    {
        if (!this.IsDontContSeries)
            return;
        Main.SaveData.MagicBottleNum += Result.MagicBottleUseNum;
    }

    /// <summary>
    /// Runs only for GuildStroyBattle with non-null continue data. It computes the surviving
    /// building percentage, then writes the hit points held in UnitNowHpData back into
    /// BattleContinueData and adds each drop to TotalDamage.
    /// </summary>
    private void CountContinumeBattleData()
    {
        if (this.BattleContinueData == null || this.BattleKind != FightDataManage.Kind.GuildStroyBattle)
            return;
        // The percentage is kept within 0 to 100, and any value strictly between 0 and 1 becomes
        // 1, so a few survivors never show as 0. For example, 1 survivor of 150 gives 0.67, which
        // is stored as 1.
        float num1 = (float)this.NowSurviveBuildingNum * 100f / (float)this.TotalBuildingNum;
        if ((double)num1 > 100.0)
            this.BuildingSurvivePercent = (byte)100;
        else if ((double)num1 < 0.0)
            this.BuildingSurvivePercent = (byte)0;
        else if ((double)num1 > 0.0 && (double)num1 < 1.0)
            this.BuildingSurvivePercent = (byte)1;
        else
            this.BuildingSurvivePercent = GlobalFunction.Double_To_Byte((double)num1);
        for (int index1 = 0; index1 < this.BattleContinueData.Length; ++index1)
        {
            // Buildings are keyed by BuildSerial. A building missing from UnitNowHpData keeps its
            // stored hit points and adds no damage.
            if (this.UnitNowHpData.ContainsKey((int)this.BattleContinueData[index1].BuildSerial))
            {
                this.TotalDamage = this.TotalDamage + (int)this.BattleContinueData[index1].BuildNowHp - this.UnitNowHpData[(int)this.BattleContinueData[index1].BuildSerial];
                this.BattleContinueData[index1].BuildNowHp = (ushort)this.UnitNowHpData[(int)this.BattleContinueData[index1].BuildSerial];
            }
            for (int index2 = 0; index2 < (int)this.BattleContinueData[index1].TroopNowHp.Length; ++index2)
            {
                if ((int)this.BattleContinueData[index1].TroopNowHp[index2] != 0)
                {
                    // Troops are keyed by BuildSerial times 10 plus their slot, so slot 2 of
                    // building 7 is key 72. Slots holding 0 are skipped. The damage added is the
                    // stored value minus the current one: 500 stored and 320 now adds 180.
                    int key = (int)this.BattleContinueData[index1].BuildSerial * 10 + index2;
                    if (this.UnitNowHpData.ContainsKey(key))
                    {
                        this.TotalDamage = this.TotalDamage + (int)this.BattleContinueData[index1].TroopNowHp[index2] - this.UnitNowHpData[key];
                        this.BattleContinueData[index1].TroopNowHp[index2] = (ushort)this.UnitNowHpData[key];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports the troops sent since the last report through SendMsg_007_010, then zeroes
    /// _SendTroopS; _SendTotalTroopS is kept for the final result. Nothing is sent for the
    /// IsDontContSeries kinds, nor while beginner check 99 holds and _NowID is 5 or less. The array
    /// is sized and filled in the same two passes as in CountBattleSend.
    /// </summary>
    private void CountBattleSend_Now()
    {
        if (this.IsDontContSeries || Main.BeginerManager.BeginerCheck(99, new object[0]) && this._NowID <= 5)
            return;
        int num1 = 0;
        for (int index = 0; index < this._SendTroopS.Length; ++index)
        {
            if ((int)this._SendTroopS[index] > 0)
                ++num1;
        }
        RNet_DecTroop[] _SendTroop = new RNet_DecTroop[num1];
        int num2 = 0;
        for (int index = 0; index < this._SendTroopS.Length && num2 < _SendTroop.Length; ++index)
        {
            if ((int)this._SendTroopS[index] > 0)
            {
                _SendTroop[num2].TroopID = (byte)index;
                _SendTroop[num2].Num = this._SendTroopS[index];
                ++num2;
            }
        }
        Main.NetManage.SendMsg_007_010(ref _SendTroop);
        for (int index = 0; index < this._SendTroopS.Length; ++index)
            this._SendTroopS[index] = (byte)0;
    }

    /// <summary>
    /// Handles battle scene UI events by funcName. It returns false only when a drag or click
    /// arrives in a status that it does not serve; every other path returns true.
    /// </summary>
    public bool BattleEvent(GameObject go, string funcName, object obj)
    {
        switch (funcName)
        {
            case "OnDrag":
                if (Main.FightDataManager.ManageStatus != FightDataManage.status.Battle && Main.FightDataManager.ManageStatus != FightDataManage.status.ViewCity)
                    return false;
                if (((Object)go).name.Equals("Ground"))
                {
                    Fight_OnDrag = true;
                    Vector2 drag = (Vector2)obj;
                    Vector3 position = GlobalFunction.MainCamera.transform.position;
                    // The camera moves against the drag, and each drag axis feeds both map axes
                    // through the X and Y rates. Fight_OnDrag stays true until the next OnPress
                    // clears it.
                    GlobalFunction.SetMapCamera(position.x - drag.x * GLOBALCONST.DragXchangeRate - drag.y * GLOBALCONST.DragYchangeRate, GlobalFunction.MainCamera.transform.position.y + drag.x * GLOBALCONST.DragXchangeRate - drag.y * GLOBALCONST.DragYchangeRate);
                }
                break;
            case "OnPress":
                Fight_OnDrag = false;
                break;
            case "OnClick":
                if (Main.FightDataManager.ManageStatus != FightDataManage.status.Battle)
                    return false;
                if (((Object)go).name.Equals("Ground"))
                {
                    // The click point becomes a grid block. If CheckTreasure accepts that block,
                    // the click is used up and no skill is targeted.
                    RBlockPos dataBlockPosition = GlobalFunction.GetDataBlockPosition(UICamera.lastHit.point);
                    if (this.CheckTreasure(dataBlockPosition))
                        return true;
                    // DragonSkillManualStatus decides how the block is used: 15 and 16 target a
                    // unit that can take skill 1006, 14 targets a road object, and 19 to 21 target
                    // a road object for a hero or dragon skill.
                    switch (this.DragonSkillManualStatus)
                    {
                        case 15:
                        case 16:
                            NPCUnit npcUnitSkillByPos = this.GetNPCUnitSkillByPos(dataBlockPosition, (ushort)1006);
                            if (npcUnitSkillByPos != null)
                            {
                                npcUnitSkillByPos.SetSkillData((ushort)1006);
                                // The unit's ID is recorded in the replay at the current frame.
                                this._ReplayData.AddNode((ushort)this._FrameCount, (ushort)npcUnitSkillByPos.UnitID);
                                break;
                            }
                            break;
                        case 14:
                            TerrainUnit roadTarget = Main.SceneManager.GetRoadObject(dataBlockPosition);
                            if (roadTarget != null)
                                this._ReplayData.AddNode((ushort)this._FrameCount, (ushort)roadTarget.UnitID);
                            break;
                        case 19:
                        case 20:
                        case 21:
                            TerrainUnit roadObject = Main.SceneManager.GetRoadObject(dataBlockPosition);
                            if (roadObject != null)
                            {
                                // Hero-targeted skills play the hero cast only the first time the
                                // hero casts in a battle, as CastBattleListCoinMagic does; later the
                                // skill is used directly.
                                if ((int)this._Target_HeroID > 0 && (int)this._Target_SkillID > 0)
                                {
                                    Main.UIManager.UIMenuList.ReSetMagicList();
                                    if (!this._ShownHeroIDList.Contains(this._Target_HeroID))
                                    {
                                        this._ShownHeroIDList.Add(this._Target_HeroID);
                                        this._ManageStatus = FightDataManage.status.HeroTaunt;
                                        Main.UIManager.ShowGameUI(53, true, false);
                                        Main.UIManager.UIHeroCoinBattle.PlayHeroCast(this._Target_HeroID, (System.Action)(() =>
                                        {
                                            this.UseDragonSkill(this._Target_SkillID);
                                        }), false);
                                    }
                                    else
                                        this.UseDragonSkillWithoutCoin(this._Target_SkillID);
                                    // On the hero path, MagicNode points at the clicked road unit
                                    // with Count 0, and the send gap is cleared. The hero slot's
                                    // cooldown starts, and its Energy is added to the magic bottle
                                    // tally.
                                    this.MagicNode.Count = (ushort)0;
                                    this.MagicNode.TroopID = (ushort)roadObject.UnitID;
                                    this._NextSendTroopFrame = 0;
                                    this._SkillColdDown[this._Target_ColdDownIndex].StartColdDown();
                                    this._MagicBottleUseNum += (byte)this._SkillColdDown[this._Target_ColdDownIndex].Energy;
                                    UI_MenuList.IncUseSkillNum();
                                }
                                else
                                {
                                    // With no targeted hero, the skill status goes into the replay
                                    // and MagicNode.Count is set to the next frame number. Sends
                                    // are then blocked for five frames.
                                    this._ReplayData.AddNode((ushort)this._FrameCount, this.DragonSkillStatus);
                                    this.MagicNode.Count = (ushort)(this._FrameCount + 1);
                                    this.MagicNode.TroopID = (ushort)roadObject.UnitID;
                                    this._NextSendTroopFrame = this._FrameCount + 5;
                                    UI_MenuList.IncUseSkillNum();
                                }
                            }
                            // Beginner step 82 finishes here when checks 99 and 82 both hold.
                            if (Main.BeginerManager.BeginerCheck(99, new object[0]) && Main.BeginerManager.BeginerCheck(82, new object[0]))
                                Main.BeginerManager.BeginerFinish(82, new object[0]);
                            break;
                    }
                    // Outside replays the click ends here; only in a replay does a ground click
                    // show information about the unit at that block.
                    if (this._BattleKind != FightDataManage.Kind.Replay)
                        return true;
                    this.ShowUnitInfoUIByPos(dataBlockPosition);
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// Returns the current selection when it is an NPCUnit, and null otherwise.
    /// </summary>
    public NPCUnit GetSelectNPCUnit()
    {
        if (!(this.SelectItem is NPCUnit))
            return (NPCUnit)null;
        return this.SelectItem as NPCUnit;
    }
}
