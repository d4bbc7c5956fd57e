/*
 * Handles the troop screen's input and per-frame upkeep. A press on a unit cell starts training,
 * and the training check repeats every 0.1 seconds while the press is held. A press on a training
 * slot cancels training in the same way. Upgrade and equipment buttons go to their own checks,
 * purchases and sub-screens. The pressed flags and the temp ID/number/index fields link the press
 * handlers, Update and the release handlers: press fills them, and release or Update sends them.
 * Once a second Update also refreshes time and gold-cost labels and asks the troop manager to
 * check for finished work.
 */
using System;
using System.Linq;
using UnityEngine;

public sealed partial class UI_Troop : UIBase
{
    #region Method Action
    /// <summary>
    /// 立即升級
    /// </summary>
    public void ImmediateUpgrade()
    {
        //先檢查升級佇列裡有沒有東西
        Boolean _AnyUpgrade = false;
        // The loop only needs to find one upgrade queue entry with a nonzero ID; an ID of 0 marks
        // an empty queue entry.
        foreach (RDBTroopS_LvUp _S1 in Main.SaveData.TroopS.LvUpInfo)
        {
            if (_S1.ID != 0)
            {
                _AnyUpgrade = true;
                break;
            }
        }
        if (!_AnyUpgrade) return;
        // The price is computed from the seconds left on all upgrades combined. If event 10 is
        // active, the discount factor for the returned ID is applied and the result is rounded up.
        // For example, 7 gold at a factor of 0.8 gives 5.6, which becomes 6.
        int _TempSeconds = Main.TroopManager.TotalUpgradeNeedSeconds;
        int _TempMoney = GlobalFunction.SecondToMoney(_TempSeconds);
        ushort _DisCountID;
        if (GlobalFunction.CheckHaveEvent(10, out _DisCountID))
        {
            _TempMoney = (int)(Math.Ceiling(_TempMoney * (Main.Event_Info[10].Discount[_DisCountID])));
        }
        // Because the value is a ushort, the <= 0 test below only catches an exact zero.
        ushort _ImmediateMoney = GlobalFunction.Int_To_Ushort(_TempMoney);
        //如果是0就表示沒什麼好升級的了
        if (_ImmediateMoney <= 0) return;
        // If gold is short, the method stops after showing the message, so nothing is deducted or
        // sent.
        if (Main.SaveData.Gold < _ImmediateMoney)
        {       //如果資源不足要顯示訊息
            GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006);
            return;
        }
        // Gold is taken locally before the request goes to the server, so the label refreshed by
        // RefreshUpgrade already shows the new balance.
        Main.SaveData.Gold -= _ImmediateMoney;
        //消除所有升級中的項目
        foreach (RDBTroopS_LvUp _S2 in Main.SaveData.TroopS.LvUpInfo)
        {
            // The loop stops at the first entry with a nonzero ID, setting its ID to 0 and its
            // finish time to the zero date time.
            if (_S2.ID != 0)
            {
                _S2.ID = 0;
                _S2.Time = GlobalFunction.DelphiZeroDateTime;  //昇級工完成時間
                break;
            }
        }
        // Any open message box is closed so a stale prompt cannot stay over the refreshed upgrade
        // view.
        if (Main.UIManager.UIMessageBox != null)
        {
            Main.UIManager.UIMessageBox.Close();
        }
        RefreshUpgrade();
        Main.NetManage.SendMsg_007_008(_ImmediateMoney);
    }

    /// <summary>
    /// Cancelling an upgrade needs confirmation. The unit must still be in the upgrade queue when
    /// the handler runs, and the cancel request only goes out from the message box callback.
    /// </summary>
    private void OnCancelUpgradeClick(UpgradeSlotView e)
    {
        if (IsLocked) {
            return;
        }
        if (Main.BeginerManager.IsBeginStepLockTroop) {
            return;
        }
        if (e.UnitId == 0) {
            return;
        }

        Boolean _CanSend = false;
        //驗證升級佇列有沒有此要刪除的項目
        foreach (RDBTroopS_LvUp _S in Main.SaveData.TroopS.LvUpInfo)
        {
            // The loop keeps scanning after a match, but one match is enough to allow the
            // confirmation to be shown.
            if (_S.ID == e.UnitId)
            {
                _CanSend = true;
            }
        }
        if (!_CanSend)
        {
            return;
        }
        GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_CANCELUPGRADE_TITLE, CONSTSTRING.UI_HINT_CANCELUPGRADE_CONTENT, () =>
        {
            // The lambda captures the slot view e, so the unit ID is read when the player
            // confirms, not when the box opened.
            Main.NetManage.SendMsg_007_006(e.UnitId);
        });
    }
    #endregion

    #region Event and Delegate
    /// <summary>
    /// A press starts a hold-to-train gesture, and only on the training page. Update keeps it going
    /// and OnUnitCellRelease ends it.
    /// </summary>
    private void OnUnitCellPress(UnitCellView e)
    {
        if (IsLocked) {
            return;
        }
        if (e.UnitId == 0) {
            return;
        }
        if (Main.BeginerManager.IsBeginStepLockTroop) {
            return;
        }
		switch (CurrentPage)
        {
		case TroopPages.TrainingPage:
            // The client-side training batch is reset before CheckTraining, so a new press never
            // adds to a batch left over from an earlier press.
            _ClientTempID = 0;
            _ClientTempNumber = 0;
            _ClientTempIndex = -1;
            // If the first check fails, no hold is started and the timers stay idle.
            if (!CheckTraining(e.UnitId))
            {
                return;
            }
            unitCellPressed = true;
            // The first repeat comes 0.1 seconds after the press. After that, Update pushes the
            // timer forward 0.1 seconds each time it fires.
            unitCellTimer = Time.time + 0.1f;
            break;
		case TroopPages.UpgradePage:
            break;
		default:
            break;
		}
    }

    /// <summary>
    /// Releasing a unit cell ends the hold and sends the batch built so far. It also advances
    /// tutorial steps tied to training.
    /// </summary>
    private void OnUnitCellRelease(UnitCellView e)
    {
        if (IsLocked) {
            return;
        }
        if (e.UnitId == 0) {
            return;
        }
        if (Main.BeginerManager.IsBeginStepLockTroop) {
            return;
        }
        switch (CurrentPage)
        {
            case TroopPages.TrainingPage:
                unitCellPressed = false;
                // SendTraining runs before the tutorial checks, so the tutorial step advances only
                // after the request is made.
                SendTraining();
                if (Main.BeginerManager.BeginerCheck(16)) {
                    // Beginner step 16 is finished only when unit 26 is the one released.
                    if (e.UnitId == 26) {
                        Main.BeginerManager.BeginerFinish(16);
                    }
                }
                // When steps 99 and 38 are both pending, step 38 is run and the view switches to
                // the tab given by Tab1_MeleeDelegate.
                if (Main.BeginerManager.BeginerCheck(99) && Main.BeginerManager.BeginerCheck(38)) {
                    Main.BeginerManager.BeginerDo(38, false);
                    Tab_OnClick(Tab1_MeleeDelegate, null);
                }
                break;
            case TroopPages.UpgradePage:
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// On the training page, a click only repeats the tutorial handling from release, because the
    /// press/release pair already did the training. On the upgrade page, a click asks CheckUpgrade
    /// about this unit with a count of 1.
    /// </summary>
    private void OnUnitCellClick(UnitCellView e)
    {
        if (IsLocked) {
            return;
        }
        if (e == null) {
            return;
        }
        if (e.UnitId == 0) {
            return;
        }
        if (Main.BeginerManager.IsBeginStepLockTroop) {
            return;
        }
        switch (CurrentPage)
        {
        case TroopPages.TrainingPage:
            if (Main.BeginerManager.BeginerCheck(16)) {
                if (e.UnitId == 26) {
                    Main.BeginerManager.BeginerFinish(16);
                }
            }
            if (Main.BeginerManager.BeginerCheck(99) && Main.BeginerManager.BeginerCheck(38)) {
                Main.BeginerManager.BeginerDo(38, false);
                Tab_OnClick(Tab1_MeleeDelegate, null);
            }
            break;
        case TroopPages.UpgradePage:
            CheckUpgrade(e.UnitId, 1);
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Opens the equipment screen for a unit, but only if the player owns equipment that fits the
    /// unit's troop kind.
    /// </summary>
    private void OnUnitCellEquipBtnClick(UnitCellView e) {
        if (IsLocked) {
            return;
        }
        if (e == null) {
            return;
        }
        if (e.UnitId == 0) {
            return;
        }
        // While the tutorial locks the troop screen, only unit 1 may open equipment; every other
        // unit is ignored.
        if (Main.BeginerManager.IsBeginStepLockTroop) {
            if (e.UnitId != 1) {
                return;
            }
        }

        // The ID is stored on the screen before any further checks, so it holds the last unit
        // tried even when no screen opens.
        CurEquipTroopID = e.UnitId;
        byte _TroopType = Main.TableManager.GetDataInfo(CurEquipTroopID).ArmyType;
        // Units with an ID of 36 or above are treated as troop type 9, whatever their table
        // ArmyType says. UpdateUnitCellEquip uses the same rule.
        if (CurEquipTroopID >= 36) { _TroopType = 9; }
        if (!Main.SaveData.Equipment.IsTroopKindHaveEqi(_TroopType)) {
            GlobalFunction.MessageBox("訊息", "沒有適合此部隊的裝備");
            return;
        }

        switch (CurrentPage) {
        case TroopPages.TrainingPage:
            // Finishing beginner step 59 here makes this the first opening, and that flag is
            // passed to game UI 58.
            bool _isFirstOpen = false;
            if (Main.BeginerManager.BeginerCheck(59)) {
                Main.BeginerManager.BeginerFinish(59);
                _isFirstOpen = true;
            }
            if (Main.BeginerManager.BeginerCheck(60)) {
                Main.BeginerManager.UiOpenCheck(58);
            }
            Main.UIManager.ShowGameUI(58, false, _isFirstOpen);
            break;
        case TroopPages.UpgradePage:
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Switches every cell between its text description and its stat labels. The clicked cell's
    /// current state decides the direction for all cells.
    /// </summary>
    private void OnUnitCellIconBtnClick(UnitCellView e) {
        if (IsLocked) {
            return;
        }
        if (e == null) {
            return;
        }
        if (e.UnitId == 0) {
            return;
        }
        // When the clicked cell's text is hidden, all cells show text and hide their four stat
        // labels and both buff tips.
        if (!e.infoLabelText.gameObject.activeInHierarchy) {
            for (int i = 0; i < _unitCells.Count; i++) {
                UnitCellView _u = _unitCells[i];
                _u.infoLabel1.gameObject.SetActive(false);
                _u.infoLabel2.gameObject.SetActive(false);
                _u.infoLabel3.gameObject.SetActive(false);
                _u.infoLabel4.gameObject.SetActive(false);
                GlobalFunction.SetActiveCarefully(_u.BuffTipS_1.cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(_u.BuffTipS_2.cachedGameObject, false);
                _u.infoLabelText.gameObject.SetActive(true);
            }
        } else {
            for (int i = 0; i < _unitCells.Count; i++) {
                UnitCellView _u = _unitCells[i];
                // Each cell's ArmyType is looked up in dicHeroBuff. The first buff tip shows only
                // when the health buff is positive, and the second only when the troop damage buff
                // is positive.
                DataInfo _dataInfo = Main.TableManager.GetDataInfo(_u.UnitId);
                HeroBuff _buff = new HeroBuff();
                if (dicHeroBuff.ContainsKey(_dataInfo.ArmyType)) {
                    _buff = dicHeroBuff[_dataInfo.ArmyType];
                    GlobalFunction.SetActiveCarefully(_u.BuffTipS_1.cachedGameObject, _buff.HealthPoint > 0);
                    GlobalFunction.SetActiveCarefully(_u.BuffTipS_2.cachedGameObject, _buff.TroopDamage > 0);
                } else {
                    GlobalFunction.SetActiveCarefully(_u.BuffTipS_1.cachedGameObject, false);
                    GlobalFunction.SetActiveCarefully(_u.BuffTipS_2.cachedGameObject, false);
                }
                _u.infoLabel1.gameObject.SetActive(true);
                _u.infoLabel2.gameObject.SetActive(true);
                _u.infoLabel3.gameObject.SetActive(true);
                _u.infoLabel4.gameObject.SetActive(true);
                _u.infoLabelText.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// One press handler serves two kinds of slot. Tag UNLOCKTAG and tag VIPTAG mean buy or VIP
    /// slots; any other slot starts a hold-to-cancel gesture. After either special branch the code
    /// still runs the cancel guards below, which return when the slot has no unit.
    /// </summary>
    private void OnTrainingSlotPress(TrainingSlotView e)
    {
        var tag = e.buttonDelegate.Tag;
        if (tag == UNLOCKTAG)
        {
            // Buying a locked slot also needs canBuy and flag 237. The confirmation opens only
            // when gold covers unlockPrice for the slot number in Tag2; otherwise a shortage
            // message is shown.
            if (canBuy)
            {
                if (Main.SaveData.FlagS.GetFlag_Infinity(237))
                {
                    if (Main.SaveData.Gold >= unlockPrice((byte)e.buttonDelegate.Tag2))
                    {
                        GlobalFunction.MessageBox((byte)e.buttonDelegate.Tag2, "購買產兵格", BuyUnlockCell);
                        // BuyUnlockCell reads this property, so it must hold the slot number by
                        // the time the confirmation callback runs.
                        BuyUnlockCellarguments = (byte)e.buttonDelegate.Tag2;
                    }
                    else
                    {
                        GlobalFunction.MessageBox("購買產兵格", CONSTSTRING.UI_HINT_UPGRADECLICK_006);
                    }
                }
            }
        }
        else if (tag == VIPTAG)
        {
            if (!Main.SaveData.FlagS.GetFlag_Infinity(237))
            {
                return;
            }
            // A VIP slot opens game UI 13 and, if the store UI exists, scrolls it to its diamond
            // zone.
            Main.UIManager.ShowGameUI(13, true);
            if (Main.UIManager.UIOnlineStore != null)
            {
                Main.UIManager.UIOnlineStore.MoveToDiamondZone_After_Animetion();
            }
        }
        if (IsLocked) {
            return;
        }
        if (Main.BeginerManager.IsBeginStepLockTroop) {
            return;
        }
        if (e.Index < 0) {
            return;
        }
        if (e.UnitId == 0) {
            return;
        }

        // The cancel batch is reset before the first CancelTraining call, the same way unit cell
        // press resets the training batch.
        _CancelTempID = 0;
        _CancelTempNumber = 0;
        _CancelTempIndex = -1;
        if (!CancelTraining(e.Index, e.UnitId)) {
            return;
        }
        trainingSlotPressed = true;
        // As with unit cells, Update repeats CancelTraining every 0.1 seconds while this flag
        // stays set.
        trainingSlotTimer = Time.time + 0.1f;
    }
    /// <summary>
    /// Holds the slot number for a pending purchase between the confirmation prompt and
    /// BuyUnlockCell.
    /// </summary>
    public byte BuyUnlockCellarguments
    {
        get { return _BuyUnlockCellarguments; }
        set { _BuyUnlockCellarguments = value; }
    }

    /// <summary>
    /// Ending a slot hold sends the collected cancel batch and clears the batch and the flag.
    /// Before that, it handles a tutorial highlight.
    /// </summary>
    private void OnTrainingSlotRelease(TrainingSlotView e)
    {
        // Between beginner stages 8 and 9, the tutorial highlight is cleared once no training is
        // left. The slot counts are summed across the current page's CreateInfo length, so
        // _trainingSlots must have at least that many entries.
        if (!Main.SaveData.Beginer.Pass(9))
        {
            if (Main.SaveData.Beginer.Pass(8))
            {
                int trainingCount = 0;
                for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo.Length; i++)
                {
                    trainingCount += this._trainingSlots[i].Count;
                }
                if (trainingCount <= 0)
                {
                    Main.BeginerManager.Light = null;
                }
            }
        }
        if (IsLocked) {
            return;
        }
        if (Main.BeginerManager.IsBeginStepLockTroop) {
            return;
        }
        if (e.Index < 0) {
            return;
        }
        if (e.UnitId == 0) {
            return;
        }
        // The batch is cleared only after SendCancelTraining has used it.
        SendCancelTraining();
        _CancelTempID = 0;
        _CancelTempNumber = 0;
        _CancelTempIndex = -1;
        trainingSlotPressed = false;
    }

    private void OnTrainingSlotClick(TrainingSlotView e)
    {
        if (IsLocked) {
            return;
        }
        if (Main.BeginerManager.IsBeginStepLockTroop) {
            return;
        }
        if (e.Index < 0) {
            return;
        }
        if (e.UnitId == 0) {
            return;
        }
    }

    /// <summary>
    /// Runs from the purchase confirmation. It writes the stored slot number into the store's
    /// selected product and sends a request for one of it, priced by unlockPrice.
    /// </summary>
    private void BuyUnlockCell() {
        Main.UIManager.UIOnlineStore.CurSelectProduct.ID = BuyUnlockCellarguments;
        Main.NetManage.SendMsg_012_001(BuyUnlockCellarguments, 1,unlockPrice(BuyUnlockCellarguments));
    }

    #endregion

    #region Unity
    /// <summary>
    /// Each frame, the work goes in a fixed order: the lock guards first, then an active unit hold,
    /// a pending training batch, an active slot hold, and a pending cancel batch. Each of these
    /// returns early, so the one-second tick and the Escape key are handled only when none of them
    /// applies.
    /// </summary>
    void Update()
    {
        if (IsLocked) {
            return;
        }
        if (Main.BeginerManager.IsBeginStepLockTroop) {
            return;
        }
        if (unitCellPressed)
        {
            if (unitCellTimer < Time.time)
            {
                unitCellTimer = Time.time + 0.1f;
                // Once CheckTraining refuses another unit, the hold ends and the batch gathered so
                // far is sent in the same frame.
                if (!CheckTraining(_ClientTempID))
                {
                    unitCellPressed = false;
                    SendTraining();
                }
            }
            return;
        }
        // A training batch that is still pending after the hold ended is sent here, and the rest
        // of the frame is skipped.
        if (_ClientTempID != 0 && _ClientTempNumber > 0)
        {
            SendTraining();
            return;
        }
        if (trainingSlotPressed)
        {
            if (trainingSlotTimer < Time.time)
            {
                if (!Main.SaveData.Beginer.Pass(9))
                {
                    if (Main.SaveData.Beginer.Pass(8))
                    {
                        int trainingCount = 0;
                        for (int i = 0; i < Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo.Length; i++)
                        {
                            trainingCount += this._trainingSlots[i].Count;
                        }
                        if (trainingCount <= 0)
                        {
                            Main.BeginerManager.Light = null;
                        }
                    }
                }
                // The 0.1 second timer is moved forward before CancelTraining, so a successful
                // call waits a full interval before the next try.
                trainingSlotTimer = Time.time + 0.1f;
                if (!CancelTraining(_CancelTempIndex, _CancelTempID))
                {
                    trainingSlotPressed = false;
                    SendCancelTraining();
                }
            }
            return;
        }
        if (_CancelTempID != 0 && _CancelTempNumber > 0)
        {
            SendCancelTraining();
            return;
        }
        // UpdateTime limits the training and upgrade ticks to once per second, not once per frame.
        if (UpdateTime < Time.time) {
            UpdateTime = Time.time + 1.0f;
            TickTraining();
            TickUpgrade();
        }

        // Key pressed
        if (UICamera.inputHasFocus) {
            return;
        }
        if (Input.GetKeyUp(KeyCode.Escape)) {
            KeyUp_Esc();
        }
    }
    #endregion

    /// <summary>
    /// Runs once a second. It passes elapsed training seconds to the first slot, refreshes the
    /// total time and cost labels, and, when the first slot reaches its time, asks the manager to
    /// check for finished training.
    /// </summary>
    private void TickTraining()
    {
        // Nothing ticks while a hold is active or the camp is over its maximum. That is also why
        // the over-max text takes over the time label in UpdateTotalTimeleft.
        if (Main.TroopManager.TotalTrainingCount <= 0) return;
        if (unitCellPressed) return;
        if (trainingSlotPressed) return;
        if (Main.SaveData.TroopS.IS_TroopOverMax) return;
        int _PassSeconds = Main.TroopManager.PassSecond;
        if (_PassSeconds <= 0) return;
        // Only slot 0 receives elapsed time, so slot 0 is the one whose progress is checked below.
        _trainingSlots[0].PassSeconds = _PassSeconds;
        UpdateTotalTimeleft();
        if (Main.BeginerManager.BeginerCheck(99)) {
            if (Main.BeginerManager.BeginerCheck(17)) {
                Main.BeginerManager.BeginerDo(17, false);
            }
        }
        if (Main.BeginerManager.BeginerCheck(16)) {
            Main.BeginerManager.BeginerFinish(16);
        }
        if (IsLocked) {
            return;
        }
        if (Main.BeginerManager.IsBeginStepLockTroop) {
            return;
        }
        // For example, with TrainingSecond at 30 and 31 seconds passed, the check runs. With 29
        // seconds passed, it waits.
        if (_trainingSlots[0].TrainingSecond < _PassSeconds)
        {   //如果秒數不同，要主動檢查是否訓練結束
            Main.TroopManager.CheckTrainingFinishFake();
        }
    }

    /// <summary>
    /// Runs once a second. For each occupied upgrade slot it refreshes the seconds left and the
    /// instant-finish price, and asks the manager to finish upgrades whose time has run out.
    /// </summary>
    private void TickUpgrade()
    {
        for (int i = 0; i < _upgradeSlots.Count; i++)
        {
            if (_upgradeSlots[i].UnitId == 0) continue;
            _upgradeSlots[i].NeedSeconds = Main.TroopManager.UpgradeNeedSecond(_upgradeSlots[i].UnitId);
            int _TempSeconds = Main.TroopManager.TotalUpgradeNeedSeconds;
            int _TempMoney = GlobalFunction.SecondToMoney(_TempSeconds);
            ushort _DisCountID;
            if (GlobalFunction.CheckHaveEvent(10, out _DisCountID))
            {
                _TempMoney = (int)(Math.Ceiling(_TempMoney * (Main.Event_Info[10].Discount[_DisCountID])));
            }
            // The price comes from the total upgrade seconds, not from one slot, so every occupied
            // slot writes the same value.
            _ImmediateUpgradeMoney = GlobalFunction.Int_To_Ushort(_TempMoney);
            if (_upgradeSlots[i].NeedSeconds < 0f)
            {   //如果升級時間到了，要主動檢查
                // These returns exit the whole loop, so while the screen is locked no later slot
                // is checked either.
                if (IsLocked) {
                    return;
                }
                if (Main.BeginerManager.IsBeginStepLockTroop) {
                    return;
                }
                Main.TroopManager.CheckUpgradeFinish();
            }
        }
    }

    private void UpdateCapacity()
    {
        // Both labels use used/total form: training queue slots against all slots, and troops held
        // against camp capacity.
        QueueCapacity.text = string.Format("{0}/{1}", Main.TroopManager.TotalTrainingPageCount(), Main.TroopManager.TotalSlotCount);
        Lbl_TroopCamp.text = string.Format("{0}/{1}", Main.SaveData.TroopS.Quant.TotalQuant, Main.SaveData.TroopS.Max_TroopCamp);
    }

    /// <summary>
    /// Refreshes the total training time label and the instant-train price and its color, using the
    /// same event 10 discount rule as the upgrade price.
    /// </summary>
    private void UpdateTotalTimeleft()
    {
        int _TempSeconds = Main.TroopManager.TotalTrainingNeedSeconds;
        int _TempMoney = GlobalFunction.SecondToMoney(_TempSeconds);
        ushort _DisCountID;
        if (GlobalFunction.CheckHaveEvent(10, out _DisCountID))
        {
            _TempMoney = (int)(Math.Ceiling(_TempMoney * (Main.Event_Info[10].Discount[_DisCountID])));
        }
        _ImmediateTrainMoney = GlobalFunction.Int_To_Ushort(_TempMoney);
        // The time text is written first and replaced when the camp is full, so the full message
        // always wins.
        SetTrainingTotaltimeleft(string.Format("時間：{0}", GlobalFunction.SecondToTimeString(_TempSeconds)));
        if (Main.SaveData.TroopS.IS_TroopOverMax) {
            SetTrainingTotaltimeleft("超過屯兵量上限，暫停生產");
        }

        // The button reads free when DrogenLv is 4 or less and neither beginner step 17 nor 38 is
        // pending, whatever the computed price.
        if (Main.SaveData.DrogenLv <= 4 && !Main.BeginerManager.BeginerCheck(17) && !Main.BeginerManager.BeginerCheck(38)) {
            ImmediateTrainingButtonRubyNumber.text = "免費";
        } else if (_ImmediateTrainMoney <= 0) {
            ImmediateTrainingButtonRubyNumber.text = "0";
        } else {
            ImmediateTrainingButtonRubyNumber.text = string.Format("{0}", _ImmediateTrainMoney);
        }

        // The color always follows the computed price against gold, even when the label reads
        // free.
        if (_ImmediateTrainMoney <= Main.SaveData.Gold)
        {
            ImmediateTrainingButtonRubyNumber.color = MoneyDefaultLabelColor;
        }
        else
        {
            ImmediateTrainingButtonRubyNumber.color = Color.red;
        }
    }

    /// <summary>
    /// The red color is chosen by an exact match with the over-max message, so that string here and
    /// in UpdateTotalTimeleft must stay the same. Any other text is shown in white.
    /// </summary>
    private void SetTrainingTotaltimeleft(string text)
    {
        if (text == "超過屯兵量上限，暫停生產") {
            TrainingTotalTimeleft.color = Color.red;
        } else {
            TrainingTotalTimeleft.color = Color.white;
        }

        TrainingTotalTimeleft.text = text;
    }

    private void UpdateResources()
    {
        RubyNumber.text = Main.SaveData.Gold.ToString();
        FoodNumber.text = Main.SaveData.Food.ToString();
        StoneNumber.text = Main.SaveData.Stone.ToString();
    }

    /// <summary>
    /// Each clone of _firstUnitCell is named from Name_UnitCell_Root and its list position in three
    /// digits; the eighth cell, for example, gets suffix 007. Each clone is subscribed to the five
    /// cell events and added to _unitCells.
    /// </summary>
    private void CreatUnitCell(int Number)
    {   //多產生一些以便在購買產兵格時重新註冊
        for (int i = 0; i < Number; i++)
        {
            GameObject go = GameObject.Instantiate(_firstUnitCell) as GameObject;
            go.name = string.Format("{0}_{1:000}", Name_UnitCell_Root,_unitCells.Count);
            UnitCellView _UnitCell = new UnitCellView(go);
            _UnitCell.Press += OnUnitCellPress;
            _UnitCell.Release += OnUnitCellRelease;
            _UnitCell.Click += OnUnitCellClick;
            _UnitCell.EquipBtnClick += OnUnitCellEquipBtnClick;
            _UnitCell.IconBtnClick += OnUnitCellIconBtnClick;

            Transform _Transform = go.transform;
            // The scale and local position are reset after parenting to UnitListGrid, so the
            // clone's new size and position do not come from the prefab.
            _Transform.parent = UnitListGrid.transform;
            _Transform.localScale = Vector3.one;
            _Transform.localPosition = Vector3.zero;
            _unitCells.Add(_UnitCell);
        }
    }

    /// <summary>
    /// Cells are cleared and hidden but stay in _unitCells, so they can be reused without creating
    /// them again. Null entries are skipped.
    /// </summary>
    public void ClearUnitCellsData()
    {
        for (int i = 0; i < _unitCells.Count; i++)
        {
            if (_unitCells[i] == null)
            {
                continue;
            }
            _unitCells[i].Clear();
            _unitCells[i].root.SetActive(false);
        }
    }
    
    /// <summary>
    /// 設定Unit目前裝備的樣子
    /// </summary>
    public void UpdateUnitCellEquip() {
        // Refreshing the available equipment counts first matters, because AvailEquipNums below
        // decides whether the plus marks show.
        Main.SaveData.Equipment.RefreshAvailEqiNums(false); // 更新需要裝備的裝備剩餘數量
        DataInfo _dataInfo;
        BattleData _battleData = new BattleData();
        RParm _parm = Main.TableManager.GetParm(38);
        // Table parameter 38 supplies three multipliers: N1 for hit points, N2 for damage to
        // troops, and N3 for damage to buildings. They scale every stat shown below.
        Int32 _multipHp = _parm.N1;
        RParm _parm2 = Main.TableManager.GetParm(38);
        Int32 _multipTroopD = _parm2.N2;
        Int32 _multipBuildingD = Main.TableManager.GetParm(38).N3;
        foreach (UnitCellView _u in _unitCells) {
            if (_u.UnitId <= 0) { continue; }
            _dataInfo = Main.TableManager.GetDataInfo(_u.UnitId);
            // A cell is skipped when its ID has no matching table entry, meaning GetDataInfo
            // returned a row with another ID.
            if (_dataInfo.ID != _u.UnitId) { continue; }
            // The upgrade page hides both equipment buttons and skips all layout and stat work for
            // the cell.
            if (CurrentPage == TroopPages.UpgradePage) {
                _u.buttonEquip1.gameObject.SetActive(false);
                _u.buttonEquip2.gameObject.SetActive(false);
            } else {
                Byte _TroopType = Main.TableManager.GetDataInfo(_u.UnitId).ArmyType;
                if (_u.UnitId >= 36) { _TroopType = 9; }

                // Positions, collider and background scale are reset to the training-page layout
                // constants, so a cell laid out for another page is restored.
                _u.button.transform.localPosition = Troop_UnitButtonPos;
                BoxCollider _box = _u.button.gameObject.GetComponent<BoxCollider>();
                _box.center = Troop_UnitButtonBCCenter;
                _box.size = Troop_UnitButtonBGScale;
                _u.buttonSprite.transform.localScale = Troop_UnitButtonBGScale;
                _u.TimeLabel.transform.localPosition = Troop_TimeLabelPos;
                _u.infoLabelText.transform.localPosition = Troop_UnitInfoTextPos;
                _u.infoLabel1.transform.localPosition = Troop_UnitInfo1Pos;
                _u.infoLabel2.transform.localPosition = Troop_UnitInfo2Pos;
                _u.infoLabel3.transform.localPosition = Troop_UnitInfo3Pos;
                _u.infoLabel4.transform.localPosition = Troop_UnitInfo4Pos;
                UInt16 _eqi1, _eqi2;
                Main.SaveData.Equipment.GetEquipIdByTroopId(_u.UnitId, out _eqi1, out _eqi2);
                // Only one empty slot shows a plus mark. If slot 1 is empty and fitting equipment
                // is available, slot 1 shows the plus and slot 2's plus is forced off. Slot 2
                // decides for itself only when slot 1 is filled or nothing is available.
                Boolean _needHideCenterPlus = false;
                if (_eqi1 != 0) {
                    GlobalFunction.SetEqiStarAndBG(_eqi1, true, _u.unitEquipIcon1Star1, _u.unitEquipIcon1Star2, _u.unitEquipIcon1Star3, _u.unitEquipIcon1, _u.unitEquipIcon1BG, null);
                    _u.SwitchEquipCenterPlus(1, false);
                    _u.button.hover = GLOBALCONST.EQI_BG_COLOR[6];
                    _u.button.pressed = GLOBALCONST.EQI_BG_COLOR[6];
                } else {
                    _u.unitEquipIcon1.atlas = null;
                    _u.unitEquipIcon1Star1.atlas = null;
                    _u.unitEquipIcon1Star2.atlas = null;
                    _u.unitEquipIcon1Star3.atlas = null;
                    _u.unitEquipIcon1BG.color = GLOBALCONST.EQI_BG_COLOR[6];
                    _u.SwitchEquipCenterPlus(1, Main.SaveData.Equipment.AvailEquipNums[_TroopType] > 0);
                    _needHideCenterPlus = Main.SaveData.Equipment.AvailEquipNums[_TroopType] > 0;
                }
                // Every button state gets the background color, so hovering or pressing does not
                // change how the slot looks.
                _u.buttonEquip1.defaultColor = _u.unitEquipIcon1BG.color;
                _u.buttonEquip1.hover = _u.unitEquipIcon1BG.color;
                _u.buttonEquip1.pressed = _u.unitEquipIcon1BG.color;
                _u.buttonEquip1.disabledColor = _u.unitEquipIcon1BG.color;
                if (_eqi2 != 0) {
                    GlobalFunction.SetEqiStarAndBG(_eqi2, true, _u.unitEquipIcon2Star1, _u.unitEquipIcon2Star2, _u.unitEquipIcon2Star3, _u.unitEquipIcon2, _u.unitEquipIcon2BG, null);
                    _u.SwitchEquipCenterPlus(2, false);
                } else {
                    _u.unitEquipIcon2.atlas = null;
                    _u.unitEquipIcon2Star1.atlas = null;
                    _u.unitEquipIcon2Star2.atlas = null;
                    _u.unitEquipIcon2Star3.atlas = null;
                    _u.unitEquipIcon2BG.color = GLOBALCONST.EQI_BG_COLOR[6];
                    if (_needHideCenterPlus) {
                        _u.SwitchEquipCenterPlus(2, false);
                    } else {
                        _u.SwitchEquipCenterPlus(2, Main.SaveData.Equipment.AvailEquipNums[_TroopType] > 0);
                    }
                }
                _u.buttonEquip2.defaultColor = _u.unitEquipIcon2BG.color;
                _u.buttonEquip2.hover = _u.unitEquipIcon2BG.color;
                _u.buttonEquip2.pressed = _u.unitEquipIcon2BG.color;
                _u.buttonEquip2.disabledColor = _u.unitEquipIcon2BG.color;
                _u.buttonEquip1.gameObject.SetActive(true);
                _u.buttonEquip2.gameObject.SetActive(true);

                Single[] _troopValue;
                Main.SaveData.Equipment.GetEquip_Value_By_TroopId(_u.UnitId, out _troopValue);
                // Values at indices 0 to 23 fill up to four weapon type icons, in index order, for
                // those greater than zero. Index 24 is kept out here because it is used as a
                // damage percentage below.
                Int32 Idx = 0;
                for (Int32 i = 0; i < _troopValue.Length; i++) {
                    if (_troopValue[i] <= 0 || i >= 24) { continue; }
                    ++Idx;
                    switch (Idx) {
                    case 1:
                        _u.Sprite_WeaponType1.gameObject.SetActive(true);
                        GlobalFunction.Set_WeaponIcon_Sprite(i, _u.Sprite_WeaponType1);
                        break;
                    case 2:
                        _u.Sprite_WeaponType2.gameObject.SetActive(true);
                        GlobalFunction.Set_WeaponIcon_Sprite(i, _u.Sprite_WeaponType2);
                        break;
                    case 3:
                        _u.Sprite_WeaponType3.gameObject.SetActive(true);
                        GlobalFunction.Set_WeaponIcon_Sprite(i, _u.Sprite_WeaponType3);
                        break;
                    case 4:
                        _u.Sprite_WeaponType4.gameObject.SetActive(true);
                        GlobalFunction.Set_WeaponIcon_Sprite(i, _u.Sprite_WeaponType4);
                        break;
                    }
                }
                // Icons not filled above are hidden. For example, with two positive values, Idx is
                // 2, and the loop steps it to 3 and 4, hiding icons 3 and 4. When Idx is already 4
                // or more, nothing is hidden.
                if (Idx < 4) {
                    for (Int32 i = Idx; i < 4; i++) {
                        ++Idx;
                        switch (Idx) {
                        case 1:
                            _u.Sprite_WeaponType1.gameObject.SetActive(false);
                            break;
                        case 2:
                            _u.Sprite_WeaponType2.gameObject.SetActive(false);
                            break;
                        case 3:
                            _u.Sprite_WeaponType3.gameObject.SetActive(false);
                            break;
                        case 4:
                            _u.Sprite_WeaponType4.gameObject.SetActive(false);
                            break;
                        }
                    }
                }
                //根據科技等級取得NPC的BattleData
                Byte _tempTroopTecLv = Main.SaveData.Tech_Tree.TroopSLv[_dataInfo.ID];
                // A tech level of 0 is raised to 1, so battle data is always looked up for at
                // least level 1.
                if (_tempTroopTecLv <= 0) {
                    _tempTroopTecLv++;
                }

                GlobalFunction.GetNPCBattleData(_dataInfo.ID, _tempTroopTecLv, ref _battleData);
                String _StringOfInfo2;
                // Table flags 4, 5 and 6 are checked in that order to choose the format string, so
                // the first flag set decides the format.
                if (_dataInfo.GetFlags(4)) {  //生命
                    _StringOfInfo2 = CONSTSTRING.UI_TROOP_TRAIN_INFO2_HITPOINT;
                } else if (_dataInfo.GetFlags(5)) {  //破壞單位
                    _StringOfInfo2 = CONSTSTRING.UI_TROOP_TRAIN_INFO2_UNITDAMAGE;
                } else if (_dataInfo.GetFlags(6)) {  //破壞建築
                    _StringOfInfo2 = CONSTSTRING.UI_TROOP_TRAIN_INFO2_BUILDINGDAMAGE;
                } else {
                    _StringOfInfo2 = CONSTSTRING.UI_TROOP_TRAIN_INFO2;
                }

                Int32 _troopCalcValue = _battleData.ActOfTroop * _multipTroopD; // 攻擊此單位傷害值
                Int32 _buildCalcValue = _battleData.ActOfBuild * _multipBuildingD; // 攻擊此建築傷害值
                HeroBuff _heroBuff = new HeroBuff();
                if (dicHeroBuff.ContainsKey(_dataInfo.ArmyType)) {
                    _heroBuff = dicHeroBuff[_dataInfo.ArmyType];
                    GlobalFunction.SetActiveCarefully(_u.BuffTipS_1.cachedGameObject, _heroBuff.HealthPoint > 0);
                    GlobalFunction.SetActiveCarefully(_u.BuffTipS_2.cachedGameObject, _heroBuff.TroopDamage > 0);
                } else {
                    GlobalFunction.SetActiveCarefully(_u.BuffTipS_1.cachedGameObject, false);
                    GlobalFunction.SetActiveCarefully(_u.BuffTipS_2.cachedGameObject, false);
                }

                // With a positive equipment percentage at index 24, both damage figures are raised
                // by that percentage and rounded half away from zero. For example, a troop value
                // of 5 with 10 percent gives 5.5, which rounds to 6. The hero troop damage buff,
                // times N2, is added after rounding, and only to troop damage.
                if (_troopValue[24] > 0) {
                    Int32 _tempOfDam = (Int32)Math.Round((Double)(_troopCalcValue + _troopCalcValue * _troopValue[24] / 100f), 0, MidpointRounding.AwayFromZero) + _heroBuff.TroopDamage * _multipTroopD;
                    Int32 _tempOfBuild = (Int32)Math.Round((Double)(_buildCalcValue + _buildCalcValue * _troopValue[24] / 100f), 0, MidpointRounding.AwayFromZero);
                    _u.InfoText2 = String.Format(_StringOfInfo2, (_battleData.MaxHP * _multipHp + _heroBuff.HealthPoint * _multipHp), _tempOfDam.ToString() + CONSTSTRING.UI_TROOP_EQUIPMENT_DAMAGE_COLOR, _tempOfBuild.ToString() + CONSTSTRING.UI_TROOP_EQUIPMENT_DAMAGE_COLOR);
                } else {
                    // With no equipment bonus, the plain stats are shown without the damage color
                    // suffix. The hero buffs still add to hit points and troop damage.
                    _u.InfoText2 = String.Format(_StringOfInfo2, (_battleData.MaxHP * _multipHp + _heroBuff.HealthPoint * _multipHp), (_battleData.ActOfTroop * _multipTroopD + _heroBuff.TroopDamage * _multipTroopD), (_battleData.ActOfBuild * _multipBuildingD));
                }
            }
        }
	}
}
