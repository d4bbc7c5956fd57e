/*
 * Drives a battle one frame per call as a state machine on _ManageStatus. In most states a call
 * raises one counter (_ViewCount, _ShowCount, _FrameCount or _EndCount) and moves to the next
 * state once that counter passes its limit. The Battle state runs the per-frame updaters in a
 * fixed order, ends the fight when time runs out, then plays back or records replay nodes and
 * checks ambushes. BattleFinish fills _TempFightResult, hands it to the sender for the current
 * BattleKind and parks in WaitData, so that work runs only once. StartWhen_Cancel_Pause moves the
 * counters forward by the length of a pause, and the properties expose these counters as remaining
 * frames clamped at zero, along with the critical chances built from table parameters.
 */
using System;
using System.Linq;
using SystemDateTime = System.DateTime;
using UnityEngine;

public partial class FightDataManage : IGameReStart
{       
    /// <summary>
    /// Frames left until _RecureFrame. This is not clamped, so it turns negative once that frame
    /// has passed. For example, _RecureFrame 300 and _FrameCount 280 give 20.
    /// </summary>
    public int NextCureFrame { get { return _RecureFrame - _FrameCount; } }
    /// <summary>
    /// Frames left until the next troop may be sent. Like NextCureFrame, it goes negative after
    /// that frame and is never clamped.
    /// </summary>
    public int NextSendFrame { get { return _NextSendTroopFrame - _FrameCount; } }
    public int ColdDown { get { return _ColdDown; } }

    public bool Colding { get { return _Colding; } }    //是否正在計數中
    /// <summary>
    /// The setter writes the state with no checks, so outside code can move the Update state
    /// machine to any state directly.
    /// </summary>
    public status ManageStatus { get { return _ManageStatus; } set { _ManageStatus = value; } } // 戰鬥狀態
    public Kind BattleKind { get { return _BattleKind; } } // 戰鬥種類
    public int BreakPoint { get { return _BreakPoint; } }
    /// <summary>
    /// Setting the same value returns early, so the combo window, the title and the display are not
    /// triggered again.
    /// </summary>
    public int TotalCombo { get { return _Combo; }
        set {
            if (_Combo == value) {
                return;
            }
            // Each change restarts the combo window. updateCombo zeroes the combo once _FrameCount
            // reaches _ComboFrame, so a hit at frame 500 keeps the combo alive until frame 500 +
            // TroJan_StartBattle.
            _ComboFrame = _FrameCount + TroJan_StartBattle;
            _Combo = value;
            // Only the counts 1, 20, 50, 100 and 200 change the combo title. Every other value
            // only refreshes the counter.
            switch (_Combo) {
                case 1:
                    GlobalFunction.ChangeComboTitle(1);
                    break;
                case 20:
                    GlobalFunction.ChangeComboTitle(20);
                    break;
                case 50:
                    GlobalFunction.ChangeComboTitle(50);
                    break;
                case 100:
                    GlobalFunction.ChangeComboTitle(100);
                    break;
                case 200:
                    GlobalFunction.ChangeComboTitle(200);
                    break;
                default:
                    GlobalFunction.RefreshCombo();
                    break;
            }
            // The best combo only ever rises. updateCombo clears _Combo directly rather than
            // through this setter, so the battle's best combo outlives the decay.
            if (_MaxCombo < _Combo) {
                _MaxCombo = _Combo;
            }
        }
    }
    public int MaxCombo
    {
        get { return _MaxCombo; }
    }
    /// <summary>
    /// True for zero and also for any negative count.
    /// </summary>
    public bool NoTroopNumber { get { if (_SendTroopNumber <= 0) { return true; } return false; } }
    public int SendTroopNumber { get { return _SendTroopNumber; } }
    public int AliveTroopNumber { get { return _AliveTroopNumber; } set { _AliveTroopNumber = value; } }
    public byte MagicBottleUseNum { get { return _MagicBottleUseNum; } set { _MagicBottleUseNum = value; } }

    /// <summary>
    /// The view phase lasts 600 frames. The result is 600 - _ViewCount, clamped at 0, so _ViewCount
    /// 590 gives 10.
    /// </summary>
    public int ViewTime { get { int delta = 600 - _ViewCount; if (delta > 0) { return delta; } return 0; } }
    /// <summary>
    /// A fight lasts at most 12000 frames, so _FrameCount 11990 leaves 10. On a win this remaining
    /// value becomes Score_Time, which makes a faster win score higher.
    /// </summary>
    public int BattleTime { get { int delta = 12000 - _FrameCount; if (delta > 0) { return delta; } return 0; } }
    /// <summary>
    /// Frames elapsed in the fight, never below 0.
    /// </summary>
    public int BattleUsingTime { get { int delta = _FrameCount; if (delta > 0) { return delta; } return 0; } }
    /// <summary>
    /// The result screen lasts 600 frames counted by _EndCount. EndBattle is called when this
    /// reaches 0.
    /// </summary>
    public int EndTime { get { int delta = 600 - _EndCount; if (delta > 0) { return delta; } return 0; } }
    public byte GoldTreasure {
        get { return _GoldTreasure; }
        set {
            // A value above _TotalGoldTreasure is dropped silently and the old count stays, so the
            // gold count never exceeds the total.
            if (value > _TotalGoldTreasure) {
                return;
            }
            _GoldTreasure = value;
        }
    }
    public byte TotalGetTreasure {
        get { return _TotalGetTreasure; }
        set {
            // A value above _TotalTreasure is dropped silently and the old count stays.
            if (value > _TotalTreasure) {
                return;
            }
            _TotalGetTreasure = value;
        }
    }
    /// <summary>
    /// The number of entries in _TreasureID.
    /// </summary>
    public int ShowingTreasure { get { return _TreasureID.Count; } }
    public int CriticalChance {
        // Base chance plus combo times the per-combo rate, rounded up and capped. For example,
        // base 5, N2 20 (rate 100/20 = 5), combo 3 and max 30 give ceil(5 + 15) = 20.
        get { return Mathf.Min(Mathf.CeilToInt(_CriticalChanceBase + (_Combo) * _CriticalChanceCombo), _CriticalChanceMax); }
    }
    public int EnemyCriticalChance {
        get {
            // Enemy critical chance has no combo term: it is the base capped by the max.
            return Mathf.Min(_EnemyCriticalChanceBase, _EnemyCriticalChanceMax);
        }
    }
    public int GeneralCriticalChance {
        get {
            // General critical chance also has no combo term: it is the base capped by the max.
            return Mathf.Min(_GeneralCriticalChanceBase, _GeneralCriticalChanceMax);
        }
    }
    /// <summary>
    /// A damage multiplier taken from a table percentage, so N3 150 becomes 1.5.
    /// </summary>
    public float CriticalDamageRate { get { return _CriticalChanceDamage; } }
    public float EnemyCriticalDamageRate { get { return _EnemyCriticalChanceDamage; } }
    public float GeneralCriticalDamageRate { get { return _GeneralCriticalChanceDamage; } }
    public byte ChallengeFrom {
        get { return _ChallengeFrom; }
        set { _ChallengeFrom = value; }
    }
    public bool IsBeginerMissionBattle { get { return _IsBeginerMissionBattle; } }


    //-----------巡航戰鬥資料 begin-----------//
    private void GetCriticalChance() {
        // Parameter rows 5, 6 and 75 hold the player, enemy and general values. N1 is the base
        // chance, N3 the damage percent and N4 the cap, and N2 is used only for the player's combo
        // rate.
        RParm tmpParm = Main.TableManager.GetParm(5);
        _CriticalChanceBase = tmpParm.N1;
        // N2 is the number of combos per 100 chance points, so 100 / N2 is the chance added per
        // combo. Clamping N2 to at least 1 avoids dividing by zero: an N2 of 0 gives 100 per
        // combo.
        _CriticalChanceCombo = 100f / Mathf.Max((float)tmpParm.N2, 1);
        _CriticalChanceMax = tmpParm.N4;
        _CriticalChanceDamage = tmpParm.N3 / 100.0f;
        tmpParm = Main.TableManager.GetParm(6);
        _EnemyCriticalChanceBase = tmpParm.N1;
        // Enemy and general combo rates are set to zero because their chance properties ignore the
        // combo.
        _EnemyCriticalChanceCombo = 0;
        _EnemyCriticalChanceMax = tmpParm.N4;
        _EnemyCriticalChanceDamage = tmpParm.N3 / 100.0f;

        tmpParm = Main.TableManager.GetParm(75);
        _GeneralCriticalChanceBase = tmpParm.N1;
        _GeneralCriticalChanceCombo = 0;
        _GeneralCriticalChanceMax = tmpParm.N1;
        _GeneralCriticalChanceDamage = tmpParm.N3 / 100.0f;
    }

    /// <summary>
    /// Trojanwar battles are not run by this method. For every other kind, each call advances the
    /// active state by one frame.
    /// </summary>
    public void Update() {
        if (BattleKind == Kind.Trojanwar) { return; }
        switch (_ManageStatus) {
            case status.ViewCity: //看發動地區外觀的時候:
                _ViewCount++; //Frame++
                // After 600 calls in ViewCity the fight starts.
                if (ViewTime <= 0) {// 看過場時間剩餘 <= 0
                    StartBattle();// 開始戰鬥
                    // The battle tab stays hidden only when beginner check 99 passes and this is
                    // Mission 1 to 3 with check 103 passing. In every other case it is shown.
                    if (Main.BeginerManager.BeginerCheck(99)) {
                        if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Mission && Main.FightDataManager.GetMissionID() >= 1 && Main.FightDataManager.GetMissionID() <= 3 && Main.BeginerManager.BeginerCheck(103)) {
                        } else {
                            Main.UIManager.UIMenuList.SetBattleTab(true);
                        }
                    } else {
                        Main.UIManager.UIMenuList.SetBattleTab(true);
                    }
                }
                break;
            case status.StartBattle: //剛開始戰鬥的時候
                _ShowCount++;//Frame++
                // The opening show lasts 51 frames. _ShowCount is reset because every show state
                // reuses it.
                if (_ShowCount > 50) {//開始戰鬥的展示
                    _ShowCount = 0;
                    _ManageStatus = status.Battle;//使訢?進入戰鬥狀態
                    UI_BattleMessage.SetUIStyle(0);
                    // The "P036" combo talk plays only for ordinary mission battles, not beginner
                    // missions.
                    if (BattleKind == Kind.Mission && !Main.FightDataManager.IsBeginerMissionBattle) {
                        GlobalFunction.ComboTalkNow("P036", 30, true);
                    }
                    if (BattleKind == Kind.Education) {
                        Main.BeginerManager.DoFightEducation(200, _NowID, true);
                    }
                    // Beginner steps never run in replays. Only the first matching branch runs:
                    // level 1, level 2, level 3, or step 125 for kinds other than Education.
                    if ((_BattleKind != Kind.Replay) &&
                        (Main.BeginerManager.BeginerCheck(99))) { // 關卡畫面

                        if (Main.BeginerManager.BeginerCheck(101) && _NowID == 1) { // 目標關卡.
                            if (Main.BeginerManager.BeginerCheck(74)) {
                                Main.BeginerManager.BeginerDo(74, false); //截圖。
                            } else if (Main.BeginerManager.BeginerCheck(75)) {
                                Main.BeginerManager.BeginerDo(75, false); //截圖。
                            }
                        } else if (Main.BeginerManager.BeginerCheck(102) && _NowID == 2) { // 目標關卡. 黛娜攻略
                            if (Main.BeginerManager.BeginerCheck(80)) {
                                Main.BeginerManager.BeginerDo(80, true); //blacktouch。
                            }
                        } else if (Main.BeginerManager.BeginerCheck(103) && _NowID == 3) {
                            if (Main.BeginerManager.BeginerCheck(84)) {
                                Main.BeginerManager.BeginerDo(84, true); //blacktouch。
                            }
                        } else if (Main.BeginerManager.BeginerCheck(125) && BattleKind != Kind.Education) {
                            Main.BeginerManager.BeginerDo(125, false); //截圖。
                        }
                    }
                    // A defender skill of kind 5 is cast at the start of the fight. The hero cast
                    // animation plays first, and the skill is used from its callback. This is
                    // skipped in replays.
                    EffectData effectData = Main.TableManager.GetEffectData(DefDragonSkillID);
                    if (effectData.Kind == 5 && _BattleKind != Kind.Replay) { //技能類型
                        Main.UIManager.ShowGameUI(53, true, false);
                        byte tmpID = GlobalFunction.GetHeroIDByEffectID(effectData.ID);
                        Main.UIManager.UIHeroCoinBattle.PlayHeroCast(DefDragonSkillID, () => {
                            UseDragonSkillWithoutCoin(DefDragonSkillID);
                        }, true);
                    }
                }
                break;
            case status.ShowBoss://Boss發威時的畫面 
                // After 21 frames the boss effect shows. The next state is normally ShowBossEnd,
                // but a defender skill of kind 6 or 7 branches into the taunt (live) or straight
                // to the boss light (replay).
                _ShowCount++;
                if (_ShowCount > 20) {
                    ShowingBossEffect();
                    _ShowCount = 0;
                    _ManageStatus = status.ShowBossEnd;
                    EffectData effectData = Main.TableManager.GetEffectData(DefDragonSkillID);
                    if (effectData.Kind == 6 || effectData.Kind == 7) {
                            if (_BattleKind != Kind.Replay) { //技能類型
                                _ManageStatus = status.ShowBossTauntStart;
                            } else {
                                _ManageStatus = status.ShowBossSkill;
                            }
                        
                    }
                }
                break;
            case status.ShowBossTauntStart:
                _ShowCount++;
                // After 21 frames the state parks in HeroTaunt, which does nothing per frame. Only
                // the cast callback registered for kinds 6 and 7 moves it on to ShowBossTauntEnd.
                if (_ShowCount > 20) {
                    _ShowCount = 0;
                    Main.UIManager.ShowGameUI(53, true, false);
                    EffectData effectData = Main.TableManager.GetEffectData(DefDragonSkillID);
                    _ManageStatus = status.HeroTaunt;
                    switch (effectData.Kind) {
                        case 6:
                        case 7:
                            byte tmpID = GlobalFunction.GetHeroIDByEffectID(effectData.ID);
                            Main.UIManager.UIHeroCoinBattle.PlayHeroCast(DefDragonSkillID, () => {
                                _ManageStatus = status.ShowBossTauntEnd;
                            }, true);
                            break;
                    }
                }
                break;
            // This state lasts a single frame: it only picks the next state from the skill kind.
            case status.ShowBossTauntEnd: {
                    _ShowCount = 0;
                    EffectData effectData = Main.TableManager.GetEffectData(DefDragonSkillID);
                    switch (effectData.Kind) {
                        case 6:
                            _ManageStatus = status.ShowBossSkill;
                            break;
                        case 7:
                            _ManageStatus = status.ShowBossSkill;
                            break;
                        default:
                            _ManageStatus = status.ShowBossEnd;
                            break;
                    }
                }
                break;
            case status.ShowBossSkill: // 對 boss 播光影效果
                _ShowCount++;
                // After 21 frames a light plays on the first boss found among the defenders. The
                // loop breaks after that one boss.
                if (_ShowCount > 20) {
                    foreach (var tmp in Main.SceneManager.DefancerList) {
                        if (tmp.Value.IsBoss) { 
                            EffectData effectData = Main.TableManager.GetEffectData(DefDragonSkillID);
                            
                            RenderLight tmpLightObj;
                            // The light comes from the skill's LightID_Area when that is set, and
                            // otherwise from light 91.
                            if (effectData.LightID_Area != 0) {
                                tmpLightObj = Main.RenderManager.ShowLightObject(effectData.LightID_Area, 1, tmp.Value.RCObject.Position, tmp.Value.RCObject.Position);
                            } else {
                                tmpLightObj = Main.RenderManager.ShowLightObject(91, 1, tmp.Value.RCObject.Position, tmp.Value.RCObject.Position);
                            }
                            tmpLightObj.Position = tmp.Value.RCObject.Position;
                            break;
                        }
                    }
                    _ShowCount = 0;
                    _ManageStatus = status.ShowBossEnd;
                    Main.SoundManager.PlaySound(113);
                }
                break;
            case status.ShowBossEnd: // 展開部隊
                _ShowCount++;
                // EndShowBossEffect runs on frames 1 to 9 only. Frame 10 does nothing, and frame
                // 11 returns to Battle.
                if (_ShowCount < 10) {
                    EndShowBossEffect();
                }
                if (_ShowCount > 10) {
                    _ShowCount = 0;
                    _ManageStatus = status.Battle;
                    // Touch is unlocked here, after the boss show. In live fights a defender skill
                    // of kind 6 or 7 is then cast without coins.
                    Main.ContralManager.IsLockTouch = false;
                    EffectData effectData = Main.TableManager.GetEffectData(DefDragonSkillID);
                    if (effectData.Kind == 6 || effectData.Kind == 7) {
                        if (BattleKind != Kind.Replay) {
                            byte tmpID = GlobalFunction.GetHeroIDByEffectID(DefDragonSkillID);
                            UseDragonSkillWithoutCoin(DefDragonSkillID);
                        }
                    }
                }
                break;
            case status.ShowDragonCoin:
                _ShowCount++;//Frame++
                // Waits TroJan_StartBattle + 1 frames, then locks touch and plays the coin sound.
                if (_ShowCount > TroJan_StartBattle) {
                    Main.ContralManager.IsLockTouch = true;
                    UI_BattleMessage.SetUIStyle(0);
                    _ShowCount = 0;
                    Main.SoundManager.PlaySound(124);
                    _ManageStatus = status.ShowDragonCoinEnd;//使戰鬥進入戰鬥中
                }
                break;
            case status.ShowDragonCoinEnd:
                _ShowCount++;//Frame++
                Main.ContralManager.IsLockTouch = true;
                // _ShowCount is not reset when entering ShowDragonSkill, so
                // ShowingDragonSkillEffect starts from a counter already past TroJan_StartBattle.
                if (_ShowCount > TroJan_StartBattle) {
                    _ManageStatus = status.ShowDragonSkill;//使戰鬥進入戰鬥中
                    StartDragonSkillEffect();
                }
                break;
            // This case sets no next state itself. Leaving it is left to ShowingDragonSkillEffect
            // or other callers.
            case status.ShowDragonSkill: //施放金幣技
                _ShowCount++;//Frame++
                ShowingDragonSkillEffect();
                break;
            case status.ShowDragonSkillEnd:
                _ShowCount++;//Frame++
                // Touch is locked again on every frame while the skill finishes.
                Main.ContralManager.IsLockTouch = true;
                EndShowDragonSkillEffect();
                // Beginner step 86 runs only when checks 99 and 103 pass and check 85 does not.
                if (Main.BeginerManager.BeginerCheck(99) &&
                    Main.BeginerManager.BeginerCheck(103)) {// 關卡畫面
                    if (!Main.BeginerManager.BeginerCheck(85)) { // 파워탭 등장.
                        if (Main.BeginerManager.BeginerCheck(86)) { // 파워탭 등장.
                            Main.BeginerManager.BeginerDo(86, false); //截圖。
                        }
                    }
                }
                break;
            case status.Battle: //戰鬥狀態
                // The updaters run in a fixed order. The depth table and battle points are
                // refreshed before movement, so units walk using this frame's values.
                _FrameCount++; //Frame++
                updateCombo();//Combo的更新
                updateComboTalk();//Combo訊息的更新
                updateDepthTable();//重審深度顯示
                updateFrame_Atk();//玩家?法的更新
                updateFrame_BattlePoint();//戰況的更新
                updateFrame_Move();//移動的更新
                updateFrame_Other();             //其他
                BattleColdDown();//士兵出兵冷卻
                // Running out of time is a loss. UpdateReplay and CheckAmbush still run on that
                // frame.
                if (BattleTime <= 0) {//戰鬥時間到了
                    FinishBattle(false);//結束戰鬥
                }
                UpdateReplay(); //是replay的話要進行正確紀錄以及讀取
                CheckAmbush(); //檢察伏
                break;
            case status.BattleFinish:
                // Frames and the Other upkeep keep running during the finish.
                _FrameCount++; //Frame++
                updateFrame_Other();             //其他
                _ShowCount++; //展示次數++

                // _ShowCount is raised just before this check, so the branch runs on the first
                // frame of BattleFinish. Every path below leaves for WaitData, so the result is
                // built and sent only once.
                if (_ShowCount > 0) {
                    _TempFightResult.Win = _IsBattleWin;
                    _TempFightResult.DefGeneral.SetGeneralSpace(TmpPvPinfo.General);
                    if (_IsBattleWin == true) {
                        // Win scores: remaining frames for time, troops sent, and _BreakPoint for
                        // buildings. The three ranks derive from these scores and give the star
                        // count.
                        _TempFightResult.Score_Time = GlobalFunction.Int_To_Ushort(BattleTime);
                        _TempFightResult.Score_Troop = GlobalFunction.Int_To_Ushort(_SendTroopNumber);
                        _TempFightResult.Score_Build = GlobalFunction.Int_To_Ushort(_BreakPoint);
                        _TempFightResult.GoldTreasure = _GoldTreasure;
                        _TempFightResult.TotalGetTreasure = _TotalGetTreasure;
                        _TempFightResult.Rank_Time = GlobalFunction.GetBattleTimeRank(_TempFightResult.Score_Time);
                        _TempFightResult.Rank_Troop = GlobalFunction.GetBattleTroopRank(_TempFightResult.Score_Troop);
                        _TempFightResult.Rank_Break = GlobalFunction.GetBattleBreakRank(_TempFightResult.Score_Build);
                        _TempFightResult.Star = GlobalFunction.GetBattleTotalRank(_TempFightResult.Rank_Time,
                                                                                  _TempFightResult.Rank_Troop,
                                                                                  _TempFightResult.Rank_Break);
                        _TempFightResult.MagicBottleUseNum = GlobalFunction.Int_To_Byte(_MagicBottleUseNum);
                        // 1 when a general was sent (_SendGeneralID nonzero), else 0.
                        _TempFightResult.MoraleUseNum = (byte)(_SendGeneralID == 0 ? 0 : 1);
                    } else {
                        // A loss keeps only the troops sent and the treasures. Time, building
                        // score, ranks and stars are all zero.
                        _TempFightResult.Score_Time = 0;
                        _TempFightResult.Score_Troop = GlobalFunction.Int_To_Ushort(_SendTroopNumber);
                        _TempFightResult.Score_Build = 0;
                        _TempFightResult.Rank_Time = 0;
                        _TempFightResult.Rank_Troop = 0;
                        _TempFightResult.Rank_Break = 0;
                        _TempFightResult.GoldTreasure = _GoldTreasure;
                        _TempFightResult.TotalGetTreasure = _TotalGetTreasure;                        
                        _TempFightResult.Star = 0;
                        _TempFightResult.MagicBottleUseNum = GlobalFunction.Int_To_Byte(_MagicBottleUseNum);
                        _TempFightResult.MoraleUseNum = (byte)(_SendGeneralID == 0 ? 0 : 1);
                    }
                    // 士兵補充
                    _TempFightResult.TroopNumsPlus = GlobalFunction.Int_To_Byte(Main.UIManager.UIBattleMutual != null ? Main.UIManager.UIBattleMutual.SHOP_Sprite_bbDelegate.Tag : 0);
                    // 服務器記錄戰鬥數據
                    CountBattleSend(ref _TempFightResult);

                    // 連戰前一戰的數據記錄
                    CountContinumeBattleData();
                    DontCount(_TempFightResult);
                    // A guild story replay shows the play-again UI and its count when the guild
                    // story UI exists. Otherwise it ends the battle at once.
                    if (_BattleKind == Kind.Replay && ExitType == ExitKind.GuildStroyBattle) {
                        _ManageStatus = status.WaitData;
                        if (Main.UIManager.UIGuildStory != null) {
                            Main.UIManager.ShowGameUI(35, true, false);
                            Main.UIManager.UIPlayAgain.SetPlayAgainStyle();
                            GlobalFunction.SetActiveCarefully(Main.UIManager.UIPlayAgain.Btn_PlayAgain_Delegate.gameObject, true);
                            this.ShowGuildReplayCount(Main.UIManager.UIGuildStory.NowSelect_ReplaySerialData);
                        } else {
                            Main.FightDataManager.EndBattle();
                        }
                    } else if (_BattleKind == Kind.Replay) {
                        // Other replays build a reward from _Replay and show it directly. Nothing
                        // is sent to the server here.
                        _ManageStatus = status.WaitData;
                        RClient_ReplayReward de;
                        de = new RClient_ReplayReward();
                        de.Clear();
                        de.Set(_Replay);
                        this.ShowReplayCount(de);
                    } else if (BattleKind == Kind.Mission) {
                        _ManageStatus = status.WaitData;
                        // Missions 1 to 3 go to the server only when flag 149 or 153 is set.
                        // Otherwise DoFake3_1 takes the result instead of SendMsg_003_001.
                        if (_NowID <= 3) {
                            if (Main.SaveData.FlagS.GetFlag_Infinity(149) || Main.SaveData.FlagS.GetFlag_Infinity(153)) {
                                Main.NetManage.SendMsg_003_001((byte)_NowID, Main.SceneManager.Map.DefPoint, _TempFightResult);
                            } else {
                                this.DoFake3_1((byte)_NowID, _TempFightResult.Win);
                            }
                        } else {
                            Main.NetManage.SendMsg_003_001((byte)_NowID, Main.SceneManager.Map.DefPoint, _TempFightResult);
                        }
                    } else if (_BattleKind == Kind.Explore) {
                        _ManageStatus = status.WaitData;
                        // The hit kind of the explore screen is sent with the result.
                        byte kind = Main.UIManager.UIExplore.HitKind;
                        if (Main.UIManager.UIExplore != null) {
                            Main.NetManage.SendMsg_003_015(kind, (byte)_NowID, Main.SceneManager.Map.DefPoint, _TempFightResult);
                        } else {
                            Debug.LogError("No Find Explore UI, But Set Explore Kind Battle");
                        }
                    } else if (_BattleKind == Kind.PVP || _BattleKind == Kind.GMfight) {
                        _ManageStatus = status.WaitData;
                        // A PVP or GM win sets flag 2 before the result is sent.
                        if(_TempFightResult.Win){
                            Main.SaveData.FlagS.SetFlag_Infinity(2, true);
                        }
                        SendBattleFinishData(_TempFightResult, _ReplayData, _AttackerTroopLv, _DefenceTroopLv, Main.SaveData.TroopS.Max_TroopAttack);
                    } else if (_BattleKind == Kind.GloryBattle) {
                        _ManageStatus = status.WaitData;
                        SendGloryBattleFinishData(_TempFightResult, _ReplayData, _AttackerTroopLv, _DefenceTroopLv, Main.SaveData.TroopS.Max_TroopAttack);
                    } else if (_BattleKind == Kind.Alliance) {
                        _ManageStatus = status.WaitData;
                        SendAllianceBattleFinishData(_TempFightResult);
                    } else if (_BattleKind == Kind.Challenge) {
                        _ManageStatus = status.WaitData;
                        SendChallengeBattleFinishData(_TempFightResult, _ReplayData, _ChallengeFrom);
                    } else if (_BattleKind == Kind.GuildBattle) {
                        _ManageStatus = status.WaitData;
                        // A guild battle shows an empty reward directly.
                        ShowBattleCount(new RClinet_Reward());
                    } else if (_BattleKind == Kind.BattleSelf) {
                        _ManageStatus = status.WaitData;
                        // Old and new level are the same, so the shown reward carries no level
                        // change.
                        RClinet_Reward t = new RClinet_Reward();
                        t.OldLV = Main.SaveData.Lv;
                        t.NewLV = Main.SaveData.Lv;
                        ShowBattleCount(t);

                    } else if (_BattleKind == Kind.GuildStroyBattle) {
                        _ManageStatus = status.WaitData;
                        SendGuildStoryBattleFinishData
                            (_TempFightResult, _ReplayData, _AttackerTroopLv, _DefenceTroopLv, Main.SaveData.TroopS.Max_TroopAttack);
                    } else if (_BattleKind == Kind.Education) {
                        _ManageStatus = status.WaitData;
                        // For a tech education mission, troop quantities are restored element by
                        // element from BeginerTroopSQuant, so that array must be at least as long
                        // as Quant.
                        if(GlobalFunction.CheckTechEducationMission(_NowID)){
                            for (int i = 0; i < Main.SaveData.TroopS.Quant.Length; i++) {
                                Main.SaveData.TroopS.Quant[i] = BeginerTroopSQuant[i];
                            }
                            Main.BeginerManager.ClearFightEducation();
                        }
                        Main.NetManage.SendMsg_003_024((byte)_NowID, Main.SceneManager.Map.DefPoint, _TempFightResult);
                    } else {
                        // Any kind not listed falls back to the same sender used for PVP.
                        _ManageStatus = status.WaitData;
                        Debug.LogWarning(string.Format("Update BattleFinish def , _SendTroopNumber ={0}", Main.SaveData.TroopS.Max_TroopAttack));
                        SendBattleFinishData(_TempFightResult, _ReplayData, _AttackerTroopLv, _DefenceTroopLv, Main.SaveData.TroopS.Max_TroopAttack);
                    }
                }
                break;
            case status.BattleCount:
                // EndBattle runs after 600 frames on the result screen.
                _EndCount++; //結束計時的後的畫面計時器
                if (EndTime <= 0) { //結束時間到了
                    EndBattle(); //結束戰鬥
                }
                break;
            case status.HeroTaunt:
                // Idle. Only the hero cast callback in ShowBossTauntStart moves on from here.
                break;
            case status.BossDying:
                _ShowCount++;
                // WatchingBossDie runs every frame, while the UI closing happens on the first
                // frame only.
                WatchingBossDie();
                if (_ShowCount == 1) {
                    Main.UIManager.CloseGameUI(3);
                    Main.UIManager.CloseGameUI(5);
                    Main.UIManager.CloseGameUI(25);
                    Main.UIManager.CloseGameUI(6);
                    Main.UIManager.CloseGameUI(8);
                    Main.UIManager.CloseGameUI(24);
                    Main.UIManager.CloseGameUI(21);
                    Main.UIManager.CloseGameUI(31);
                    Main.UIManager.CloseGameUI(34);
                    Main.UIManager.CloseGameUI(35);
                    Main.UIManager.CloseGameUI(46);
					//三格及快遞配置相關清除menuList (挑戰的內容)
					Main.UIManager.CloseGameUI(80);
                }
                break;
            case status.BossDyingOver:
                // The boss-kill path ends the fight as a win, unlocks touch and plays the win
                // sound.
                FinishBattle(true);
                //Boss被打倒
                //戰鬥結束的相關畫面
                Main.ContralManager.IsLockTouch = false;
                Main.SoundManager.PlayWinSound();
                break;
        }
    }

    /// <summary>
    /// Pause handling does nothing for replays or alliance PvP.
    /// </summary>
    public void StartWhen_Cancel_Pause(float PauseTime, bool IsPause) {
        if (_BattleKind == Kind.Replay) {
            return;
        }
        if (PvpStatus == PvpKind.Alliance) { return; }
        if (IsPause) {
            // On pause, the view, finish, count and wait states record nothing. Every other state
            // writes a node 254 at the current frame, which replays skip, and sends the battle so
            // far.
            switch (_ManageStatus) {
                case status.WaitData:
                    return;
                case status.ViewCity:
                    return;
                case status.BattleFinish:
                    return;
                case status.BattleCount:
                    return;
                default:
                    _ReplayData.AddNode((ushort)_FrameCount, 254);
                    CountBattleSend_Now();
                    break;
            }
        } else {
            switch (_ManageStatus) {
                case status.ViewCity: {
                        // PauseTime is turned into frames at 20 per unit. For example, _ViewCount
                        // 500 and PauseTime 10 give 700, which passes 600, so the fight starts
                        // with _FrameCount 100.
                        int tmpFrame = _ViewCount + (int)(PauseTime * 20);
                        // A pause longer than the whole view phase plus the whole fight restarts
                        // the game.
                        if (tmpFrame >= (600 + 12000)) {
                            Main.ReStartGame();
                        } else if (tmpFrame >= 600) {
                            StartBattle();
                            _FrameCount = tmpFrame - 600;
                        }
                        else if (tmpFrame < 600) {
                            _ViewCount = tmpFrame;
                        }
                    }
                    break;
                default: {
                        // For example, _FrameCount 11000 and PauseTime 60 give 12200, which is
                        // past the 12000 limit, so the game restarts.
                        int tmpFrame = _FrameCount + (int)(PauseTime * 20);
                        if (tmpFrame >= 12000) {
                            Main.ReStartGame();
                        } else {
                            _FrameCount = tmpFrame;
                            // Node 255 marks the resume at the new frame. The frame always fits a
                            // ushort here because it is below 12000.
                            _ReplayData.AddNode((ushort)tmpFrame, 255);
                        }
                    }
                    break;
            }
        }
    }
    //-----------巡航戰鬥資料 end-----------//


    //-----------巡航戰鬥處理 begin-----------//
    // updater
    //連續擊Combo
    private void updateCombo() {
        // Every combo marker with a real position (neither coordinate 255) whose ComboFrame has
        // arrived is cleared. A coordinate of 255 marks an empty slot.
        for (int ii = 0; ii < _ComboList.Count; ii++) {
            if (_ComboList[ii].PosX == 255) { continue; }
            if (_ComboList[ii].PosY == 255) { continue; }
            if (_ComboList[ii].ComboFrame > _FrameCount) { continue; }
            _ComboList[ii].Clear();
        }
        // The whole combo drops only once its window has passed. _Combo is set directly, so no
        // title change fires and MaxCombo keeps its value.
        if (_ComboFrame > _FrameCount) { return; }
        if (_Combo <= 0) { return; }
        _Combo = 0;
        GlobalFunction.ClearCombo();
    }

    void updateComboTalk() {
        // Combo talk is cleared every frame. Mission battles then add the flag girl talk.
        GlobalFunction.ClearComboTalk();
        if (BattleKind == Kind.Mission) {
            GlobalFunction.FlagGirlTalk();
        }
    }

    /// <summary>
    /// 重審深度：the road cells the attackers stand on become entered (HasGo) and leave the can-go
    /// list, and their road links not yet entered join it. When the list has changed, each road
    /// cell's DepthWeight becomes its number of steps over the road links to the nearest cell of
    /// the list (65535 where none is reached), so an attacker that walks to less depth
    /// (NPCUnit.MoveingByDepth) goes on into the part of the city not yet entered. While the boss
    /// shows, the steps are counted to the end point and the road beside it instead.
    /// </summary>
    void updateDepthTable() {
        RoutingTableData[,] table = Main.SceneManager.RoutingTable;
        foreach (System.Collections.Generic.KeyValuePair<int, BattleUnit> item in Main.SceneManager.AttackerList) {
            // Only living NPC attackers mark road cells as entered. Each cell is handled once,
            // because HasGo stays set.
            if (!(item.Value is NPCUnit) || item.Value.IsDie) { continue; }
            RBlockPos pos = item.Value.MapPosition;
            if (table[pos.X, pos.Y].HasGo) { continue; }
            table[pos.X, pos.Y].HasGo = true;
            RemoveCanGoList(pos);
            for (int i = 0; i < table[pos.X, pos.Y].LinkBlock.Count; i++) {
                RBlockPos link = table[pos.X, pos.Y].LinkBlock[i];
                if (!table[link.X, link.Y].HasGo) {
                    AddCanGoList(link);
                }
            }
        }
        // The search runs only on frames where the can-go list moved, and the flag is reset here.
        if (!_CanGoListChange) { return; }
        _CanGoListChange = false;

        System.Collections.Generic.List<RBlockPos> from = CanGoList;
        // While the boss shows, the seeds are the end point and its up to four neighbours inside
        // the 0 to 23 grid.
        if (_ShowingBoss) {
            RBlockPos end = Main.SceneManager.EndPoint;
            from = new System.Collections.Generic.List<RBlockPos>();
            from.Add(end);
            if (end.X > 0) { from.Add(new RBlockPos(end.X - 1, end.Y)); }
            if (end.Y > 0) { from.Add(new RBlockPos(end.X, end.Y - 1)); }
            if (end.X < 23) { from.Add(new RBlockPos(end.X + 1, end.Y)); }
            if (end.Y < 23) { from.Add(new RBlockPos(end.X, end.Y + 1)); }
        }

        // Every one of the 24 x 24 cells is reset to 65535 first, so any cell the search never
        // reaches stays unreachable.
        for (int i = 0; i < 24; i++) {
            for (int j = 0; j < 24; j++) {
                table[i, j].DepthWeight = ushort.MaxValue;
            }
        }
        System.Collections.Generic.Queue<RBlockPos> open = new System.Collections.Generic.Queue<RBlockPos>();
        for (int i = 0; i < from.Count; i++) {
            // Only seeds with RoadS value 1 start the search. Other seeds get a depth only if they
            // are reached over links.
            if (Main.SceneManager.Map.RoadS[from[i].X, from[i].Y] != 1) { continue; }
            table[from[i].X, from[i].Y].DepthWeight = 0;
            open.Enqueue(from[i]);
        }
        // A breadth-first search: a cell takes its parent's depth + 1 the first time it is reached
        // and is never lowered after that. Seed A is 0, its link B is 1, and B's link C is 2.
        while (open.Count > 0) {
            RBlockPos now = open.Dequeue();
            for (int i = 0; i < table[now.X, now.Y].LinkBlock.Count; i++) {
                RBlockPos link = table[now.X, now.Y].LinkBlock[i];
                if (table[link.X, link.Y].DepthWeight != ushort.MaxValue) { continue; }
                table[link.X, link.Y].DepthWeight = (ushort)(table[now.X, now.Y].DepthWeight + 1);
                open.Enqueue(link);
            }
        }
    }

    //攻擊：every living unit, attackers first, plays its attack or looks for a target. The sides
    //are copied first, since a unit killed by a hit leaves its side's list at once.
    void updateFrame_Atk() {
        System.Collections.Generic.List<BattleUnit> units = new System.Collections.Generic.List<BattleUnit>(Main.SceneManager.AttackerList.Values);
        units.AddRange(Main.SceneManager.DefancerList.Values);
        for (int i = 0; i < units.Count; i++) {
            // A unit killed earlier in this same loop is skipped by the IsDie check.
            if (units[i].IsDie) { continue; }
            units[i].AI_Attack();
        }
    }

    //移動：every living unit, attackers first, walks its step or picks where to go.
    void updateFrame_Move() {
        // Units move in the same copied order as attacks: attackers first, then defenders.
        System.Collections.Generic.List<BattleUnit> units = new System.Collections.Generic.List<BattleUnit>(Main.SceneManager.AttackerList.Values);
        units.AddRange(Main.SceneManager.DefancerList.Values);
        for (int i = 0; i < units.Count; i++) {
            if (units[i].IsDie) { continue; }
            units[i].AI_Move();
        }
    }

    /// <summary>
    /// 戰況：a battle point stays while the defence still holds its cell or the buildings beside it
    /// (a defender, a building, a trap); the points of fights that are over are dropped, so the
    /// units that go to battle points (NPCUnit.MoveingByBattlePoint) go only where the fight is.
    /// </summary>
    void updateFrame_BattlePoint() {
        // The loop walks backwards so that RemoveAt does not shift an unchecked entry into the
        // current index.
        for (int i = BattlePointList.Count - 1; i >= 0; i--) {
            RoutingTableData cell = Main.SceneManager.RoutingTable[BattlePointList[i].X, BattlePointList[i].Y];
            if (cell.BlockDefer.Count > 0 || cell.BlockBuildID != 0 || cell.BlockTrapID != 0 || cell.LinkBuild.Count > 0) { continue; }
            BattlePointList.RemoveAt(i);
        }
    }

    /// <summary>
    /// 其他：the skills' cooldowns run (the dragon's, and the guild and coin skills'), so a cast
    /// skill comes back in the list; the units' skills run on (BattleUnit.DataUpdate); the units that died outside a hit
    /// (DeadingList, already scored by AddDeadingList) leave the field: an attacker through Die,
    /// which counts it off the live troops, a building through Die, which leaves its ruin, any
    /// other unit through FlyDie, which scores nothing more; then the units that changed sides
    /// change lists (DoRebel_Again).
    /// </summary>
    void updateFrame_Other() {
        Run_SkillColdDown();
        _DragonSkillS.Run_SkillColdDown();
        System.Collections.Generic.List<BattleUnit> units = new System.Collections.Generic.List<BattleUnit>(Main.SceneManager.AttackerList.Values);
        units.AddRange(Main.SceneManager.DefancerList.Values);
        for (int i = 0; i < units.Count; i++) {
            if (units[i].IsDie) { continue; }
            units[i].DataUpdate();
        }
        for (int i = 0; i < DeadingList.Count; i++) {
            BattleUnit t = Main.SceneManager.GetBattleUnit(DeadingList[i]);
            // A unit that can no longer be found is skipped.
            if (t == null) { continue; }
            if (t.IsAttacker || t is BuildUnit) {
                t.Die();
            } else {
                t.FlyDie(t.Position);
            }
        }
        // The list is emptied so each dead unit is handled only once. Rebels change sides only
        // after the deaths are applied.
        DeadingList.Clear();
        DoRebel_Again();
    }

    /// <summary>
    /// 重播紀錄與讀取. In a live battle, a skill aimed at a road (MagicNode) is cast when its frame
    /// comes (Count 0: at once) and the road is written to the record. In a replay the record's nodes of this frame are played
    /// again, read as they were written: 0, 254 and 255 are marks (lost, pause, resume), 1000 the
    /// end, 30001 the general; while a cast skill waits for its target a node is that target (a
    /// unit for 15 and 16, a road for 14 and 19 to 21); else a skill ID readies or casts that
    /// skill, a value below 254 sends that troop, and a larger one is a unit given skill 1006 (or
    /// a road) by a skill readied on the screen, which the record does not hold.
    /// </summary>
    void UpdateReplay() {
        if (_BattleKind != Kind.Replay) {
            // TroopID 0 means no road skill is pending. A pending one waits until its Count frame
            // comes.
            if (MagicNode.TroopID == 0 || MagicNode.Count > _FrameCount) { return; }
            TerrainUnit road = Main.SceneManager.GetRoadObject(MagicNode.TroopID);
            ushort roadID = MagicNode.TroopID;
            // The request is cleared before the road is checked, so a missing road drops the
            // request instead of retrying every frame.
            MagicNode.Count = 0;
            MagicNode.TroopID = 0;
            if (road == null) { return; }
            // The road ID is written at this frame, so a replay reads it as that skill's target.
            _ReplayData.AddNode((ushort)_FrameCount, roadID);
            SetAreaSkillByCenterPos(road.getMapPosition(), DragonSkillStatus);
            return;
        }
        // Every node is scanned on each frame. Several nodes on the same frame all apply, in list
        // order.
        for (int i = 0; i < _ReplayData.Node.Count; i++) {
            if (_ReplayData.Node[i].Count != _FrameCount) { continue; }
            ushort value = _ReplayData.Node[i].TroopID;
            switch (value) {
                case 0:
                case 254:
                case 255:
                    continue;
                case 1000:
                    // The end node finishes the replay with the recorded winner, but only while
                    // the fight is still in Battle.
                    if (_ManageStatus == status.Battle) {
                        FinishBattle(_Replay.AtkIsWin);
                    }
                    continue;
                case 30001:
                    SendGeneral(_Replay.AtkGeneralInfo.GetGeneralSpace());
                    continue;
            }
            // A cast skill waiting for a target reads the node as a unit (15, 16) or a road (14,
            // 19 to 21). If that lookup fails, the node falls through to the general rules below.
            switch (DragonSkillManualStatus) {
                case 15:
                case 16: {
                        NPCUnit unit = Main.SceneManager.GetBattleUnit(value) as NPCUnit;
                        if (unit != null) {
                            unit.SetSkillData((ushort)1006);
                            continue;
                        }
                    }
                    break;
                case 14:
                case 19:
                case 20:
                case 21: {
                        TerrainUnit road = Main.SceneManager.GetRoadObject(value);
                        if (road != null) {
                            // Status 14 takes the road node without casting an area skill from it.
                            if (DragonSkillManualStatus != 14) {
                                SetAreaSkillByCenterPos(road.getMapPosition(), DragonSkillStatus);
                            }
                            continue;
                        }
                    }
                    break;
            }
            if (GlobalFunction.CheckSkillID(value)) {
                EffectData effect = Main.TableManager.GetEffectData(value);
                // A type 3 skill whose Set2 is 14 to 16 or 19 to 21 is only readied, to wait for a
                // target node. Any other skill is cast at once.
                if (effect.Type == 3 && (effect.Set2 == 14 || effect.Set2 == 15 || effect.Set2 == 16 || effect.Set2 == 19 || effect.Set2 == 20 || effect.Set2 == 21)) {
                    GetReadyCastDragonSkill(value);
                } else {
                    UseDragonSkillWithoutCoin(value);
                }
                continue;
            }
            // Values below 254 that are not skills are troop IDs to send.
            if (value < 254) {
                SendTroop((byte)value);
                continue;
            }
            // Any remaining value is a unit ID that gets skill 1006. A value that is not a living
            // NPC unit is ignored.
            NPCUnit target = Main.SceneManager.GetBattleUnit(value) as NPCUnit;
            if (target != null) {
                target.SetSkillData((ushort)1006);
            }
        }
    }

    //-----------巡航戰鬥處理 end-----------//
}
