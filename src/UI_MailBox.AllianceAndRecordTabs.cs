/*
 * Fills the mailbox's alliance tab and battle-record tab from the saved mail data, reusing pooled
 * row objects held on the owning UI_MailBox. Each UpdateContent hides the other tab's rows, grows
 * its own pool to the record count, fills or hides each row, then hides leftover rows past the
 * last filled one and fixes and repositions its grid. The alliance update also drives the
 * research-goal panel and picks the helper row state, writing the static GoalPoint, isGetPointLock
 * and buyHelperKind and reading helpTimeOut and helpHasPoint. Both updates catch any exception and
 * log it, so a failure leaves the tab partly drawn.
 */
using UnityEngine;
using System;

public partial class UI_MailBox : UIBase {
    #region Content
    partial class __AllianceTab : __ITab {
        /// <summary>
        /// Rebuilds the alliance tab from Main.SaveData.Mail.AllianceMember. It fills one pooled
        /// row per entry, sets the member counters and the research panel, then decides which
        /// single row shows the helper cell. Static fields set here (GoalPoint, isGetPointLock,
        /// buyHelperKind) are left for other mailbox code to read.
        /// </summary>
        public void UpdateContent() {
            // Hides the ordinary mail rows so only alliance rows show. The battle-record tab does
            // the reverse with the alliance rows.
            for (int index = 0; index < _content._mails.Count; index++) {
                _content._mails[index].Root.SetActive(false);
            }
            // Records the grid's first child as the mail root before any rows are filled.
            _content._mailRoot = ((UnityEngine.Component)((UnityEngine.Component)_content.AllianceMailGrid).transform.GetChild(0)).gameObject;

            // Sums MemberCount over every entry, empty slots included, because the addition runs
            // before the MemberID check. It feeds the sub-member counter "countAttack/(N1*N1)".
            int countAttack = 0;
            try {

                // The pool only grows, so after this there is one row for each save entry. Rows
                // beyond the entry count stay in the list and are hidden after the loop.
                while (Main.SaveData.Mail.AllianceMember.Length > _content._alliaceMails.Count) {
                    __AlliaceMail itAlliaceMail = _content.AllocateAlliaceMail();
                    _content._alliaceMails.Add(itAlliaceMail);
                }
                // Index of the last row made visible, or -1 when none is. It bounds the
                // trailing-hide loop and decides whether the invite hint shows.
                int lastIndex = -1;
                for (int index = 0; index != Main.SaveData.Mail.AllianceMember.Length; index++) {
                    RDBAllianceMember allianceMemberBox = Main.SaveData.Mail.AllianceMember[index];
                    __AlliaceMail itAlliaceMail = _content._alliaceMails[index];
                    
                    countAttack += allianceMemberBox.MemberCount;

                    // MemberID 0 marks an empty slot. Setting AlliaceMemberIndex to -1 is what the
                    // helper-search loops below test to tell empty rows from filled ones.
                    if (allianceMemberBox.MemberID == 0) {
                        itAlliaceMail.Root.SetActive(false);
                        itAlliaceMail.AlliaceMemberIndex = -1;

                    } else {
                        itAlliaceMail.AlliaceMemberIndex = index;
                        itAlliaceMail.data = allianceMemberBox;
                        itAlliaceMail.SetBaseColor(UI_MailBox.DefaultBaseColor);

                        itAlliaceMail.Root.SetActive(true);

                        // An icon id of 0 is replaced by 1 before the sprite lookup, so
                        // SetupSprite never gets 0.
                        if (allianceMemberBox.Local_Npc_ICON_ID == 0)
                        {
                            allianceMemberBox.Local_Npc_ICON_ID = 1;
                        }
                        GlobalFunction.SetupSprite(itAlliaceMail.AllianceMemberIcon, allianceMemberBox.Local_Npc_ICON_ID, GlobalFunction.GetUnitPicName);
                        
                        // FBID 0 gives the plain unit icon with its background. Otherwise, a row
                        // whose FB texture is not loaded yet starts a download and sets
                        // isFirstLoadFBIcon, which persists across rows and calls.
                        if (allianceMemberBox.FBID == 0L) {
                            itAlliaceMail.AllianceMemberIcon.cachedGameObject.SetActive(true);
                            itAlliaceMail.AllianceMemberIconBackground.cachedGameObject.SetActive(true);
                            itAlliaceMail.AllianceMemberFB.cachedGameObject.SetActive(false);
                            GlobalFunction.SetSprite(itAlliaceMail.AllianceMemberIconBackground, "BOD_007", string.Empty);
                        } else if (itAlliaceMail.AllianceMemberFB.mainTexture == null) {
                            Main.FbManager.DownloadFBIcon(allianceMemberBox.FBID, itAlliaceMail.AllianceMemberFB, itAlliaceMail.AllianceMemberIconBackground.cachedTransform.localScale * 0.85f);
                            isFirstLoadFBIcon = true;
                        }
                        
                        // With isFirstLoadFBIcon set, every row that has an FBID switches to the
                        // FB picture and the other background sprite. Rows without an FBID, or any
                        // row before the flag is set, fall back to the unit icon and the first
                        // background sprite.
                        if (isFirstLoadFBIcon && allianceMemberBox.FBID != 0L)
                        {
                            Main.FbManager.DownloadFBIcon(allianceMemberBox.FBID, itAlliaceMail.AllianceMemberFB, itAlliaceMail.AllianceMemberIconBackground.cachedTransform.localScale * 0.85f);
                            itAlliaceMail.AllianceMemberIcon.cachedGameObject.SetActive(false);
                            itAlliaceMail.AllianceMemberIconBackground.cachedGameObject.SetActive(true);
                            itAlliaceMail.AllianceMemberFB.cachedGameObject.SetActive(true);
                            GlobalFunction.SetSprite(itAlliaceMail.AllianceMemberIconBackground, "BOD_022", string.Empty);
                        }
                        else
                        {
                            itAlliaceMail.AllianceMemberIcon.cachedGameObject.SetActive(true);
                            itAlliaceMail.AllianceMemberIconBackground.cachedGameObject.SetActive(true);
                            itAlliaceMail.AllianceMemberFB.cachedGameObject.SetActive(false);
                            GlobalFunction.SetSprite(itAlliaceMail.AllianceMemberIconBackground, "BOD_007", string.Empty);
                        }

                        itAlliaceMail.AllianceMemberName.text = allianceMemberBox.MemberName;
                        itAlliaceMail.AllianceMemberLevel.text = string.Format(CONSTSTRING.UI_MAILBOX_ALLIANCE_LEVEL, allianceMemberBox.Lv.ToString());
                        itAlliaceMail.AllianceMemberDragonLV.text = allianceMemberBox.DragonLv.ToString();
                        // The goal number shown per member is DFood + DStone. For example, DFood
                        // 120 and DStone 30 display "150".
                        itAlliaceMail.AllianceMemberGoalNum.text = (allianceMemberBox.DFood + allianceMemberBox.DStone).ToString();
                        // The four-star icon shows only while FourStarGet is 0.
                        if (allianceMemberBox.FourStarGet == 0) {
                            ((UnityEngine.Component)itAlliaceMail.AllianceMemberFourStarIcon).gameObject.SetActive(true);
                        } else {
                            ((UnityEngine.Component)itAlliaceMail.AllianceMemberFourStarIcon).gameObject.SetActive(false);
                        }

                        // Edit mode follows _content.isEditMode for every visible row except
                        // MemberID 40. That row's edit state is left as it was.
                        if (allianceMemberBox.MemberID != 40) {
                            if (_content.isEditMode) {
                                itAlliaceMail.SetEditMode(true);
                            } else {
                                itAlliaceMail.SetEditMode(false);
                            }
                        }

                        // isFullWarehouse runs once for each visible row and once more after the
                        // loop.
                        _content.isFullWarehouse();
                        lastIndex = index;
                    }
                }

                // Empty slots before lastIndex were already hidden in the loop; this hides the
                // rest of the pool after the last filled row.
                for (int index = lastIndex + 1; index < _content._alliaceMails.Count; index++) {
                    _content._alliaceMails[index].Root.SetActive(false);
                }

                // The invitation code shown is the player's own ID.
                _content.AllianceInvitationCode.text = Main.SaveData.PlayerID.ToString();
                _content.AllianceInvitationButtonRubyNumber.text = string.Format("{0}", _content.Table_Aillace_FirstGift_N1);

                // Shows "members/limit" against Table_Aillace_MemberCount_N1. The sub-member limit
                // is that value squared; for example, N1 = 5 gives "countAttack/25".
                _content.AllianceMemberNumber.text = string.Format("{0}/{1}", Main.SaveData.Mail.Alliance.MemberCount, _content.Table_Aillace_MemberCount_N1);
                _content.AllianceSubMemberNumber.text = string.Format("{0}/{1}", countAttack, (_content.Table_Aillace_MemberCount_N1 * _content.Table_Aillace_MemberCount_N1));

                // The goal is first set from the castle level. The selected-research branch below
                // replaces it with the castle level stored for the chosen slot, and the unselected
                // branch sets it to 0.
                UI_MailBox.GoalPoint = _content.GetGoalPoint(Main.SaveData.CastleLv);
                _content.isFullWarehouse();
                _content.setMaster();

                ((UnityEngine.Component)_content.AllianceEditButton).gameObject.SetActive(true);
                _content.InviteHint.text = string.Empty;
                // The invite hint shows only when no alliance row was filled (lastIndex == -1).
                _content.InviteHint.cachedGameObject.SetActive(lastIndex == -1);
                _content.EmptyHint.cachedGameObject.SetActive(false);
                _content.FriendCountHint.cachedGameObject.SetActive(false);
                // Stars are hidden and the backgrounds reset to white on every refresh. Only the
                // species-12 branch below passes them to SetEqiStarAndBG, so every other state
                // keeps these defaults.
                _content.AllianceReserchItemStar1.cachedGameObject.SetActive(false);
                _content.AllianceReserchItemStar2.cachedGameObject.SetActive(false);
                _content.AllianceReserchItemStar3.cachedGameObject.SetActive(false);
                _content.AllianceDepotIconBG.color = Color.white;
                _content.AllianceReserchNotChooseBG.color = Color.white;

                // The drag-panel fix takes the last filled index and runs before Reposition so the
                // grid lays out against it.
                _content.FixAllianceDragPanelBug(lastIndex);
                _content.AllianceMailGrid.Reposition();

                // Re-selects the alliance tab through the same handler a tab click uses.
                _content.Tab_OnClick(_content.Tab5_AllianceDelegate.Tag);

                // SelectIndex is 1-based; values 1 to 6 read entries 0 to 5 of the ResearchID
                // arrays. Any other value, 0 included, counts as no research chosen.
                if (Main.SaveData.ResearchID.SelectIndex > 0 && Main.SaveData.ResearchID.SelectIndex <= 6) {
                    // Unhooks the click that opens research selection once an item is chosen. The
                    // else branch hooks it again, keeping a single subscription.
                    _content.AllianceReserchNotChooseBGDelegate.OnClick_Event -= _content.Tab_OnClick;
                    // Looks up the item of the chosen research slot. Its Species picks the icon
                    // position and scale below.
                    ItemData itItemData = Main.TableManager.GetItemData(Main.SaveData.ResearchID.ID[Main.SaveData.ResearchID.SelectIndex-1]);
                    _content.AllianceReserchNotChooseInfo.cachedGameObject.SetActive(false);

                    GlobalFunction.SetSprite(_content.AllianceReserchNotChooseBG, itItemData.IconName, string.Empty);
                    // Each species gets its own icon offset and scale. Species 13 also recolors
                    // the icon, and species 12 also sets the equipment stars and the depot
                    // background.
                    if (itItemData.Species == 1) {
                        _content.AllianceReserchNotChooseBG.cachedTransform.localPosition = new Vector3(-125f, 110f, -7f);
                        _content.AllianceReserchNotChooseBG.cachedTransform.localScale = new Vector3(75f, 75f, 1f);
                    } else if (itItemData.Species == 2) {
                        _content.AllianceReserchNotChooseBG.cachedTransform.localPosition = new Vector3(-125f, 110f, -7f);
                        _content.AllianceReserchNotChooseBG.cachedTransform.localScale = new Vector3(75f, 75f, 1f);
                    } else if (itItemData.Species == 9) {
                        _content.AllianceReserchNotChooseBG.cachedTransform.localPosition = new Vector3(-125f, 115f, -7f);
                        _content.AllianceReserchNotChooseBG.cachedTransform.localScale = new Vector3(75f, 75f, 1f);
                    }
                    else if (itItemData.Species == 13) {
                        GlobalFunction.ItemIconChgColor(itItemData.ID, _content.AllianceReserchNotChooseBG, true);
                        _content.AllianceReserchNotChooseBG.cachedTransform.localPosition = new Vector3(-127.5f, 112f, -7f);
                        _content.AllianceReserchNotChooseBG.cachedTransform.localScale = new Vector3(75f, 75f, 1f);
                    }
                    else if (itItemData.Species == 12) {
                        _content.AllianceReserchNotChooseBG.cachedTransform.localPosition = new Vector3(-125f, 115f, -7f);
                        _content.AllianceReserchNotChooseBG.cachedTransform.localScale = new Vector3(70f, 70f, 1f);
                        GlobalFunction.SetEqiStarAndBG(itItemData.ID, true, _content.AllianceReserchItemStar1, _content.AllianceReserchItemStar2, _content.AllianceReserchItemStar3, null, _content.AllianceDepotIconBG, null);
                    } else {
                        _content.AllianceReserchNotChooseBG.cachedTransform.localPosition = new Vector3(-125f, 115f, -7f);
                        _content.AllianceReserchNotChooseBG.cachedTransform.localScale = new Vector3(75f, 75f, 1f);
                    }

                    // The goal comes from the castle level saved with the chosen research slot,
                    // not the current castle level.
                    UI_MailBox.GoalPoint = _content.GetGoalPoint(Main.SaveData.ResearchID.CastleLv[Main.SaveData.ResearchID.SelectIndex - 1]);

                    int CurPoint = _content.GetCurPoint();
                    // GetGoalRate takes GoalPoint by ref, so the label built after it shows
                    // whatever value the call leaves. A rate of exactly 100 sets isGetPointLock;
                    // any other rate clears it.
                    if (_content.GetGoalRate(ref UI_MailBox.GoalPoint) == 100) {
                        UI_MailBox.isGetPointLock = true;
                    } else {
                        UI_MailBox.isGetPointLock = false;
                    }
                    _content.AllianceReserchGoalNum.text = string.Format("{0}/{1}", CurPoint, UI_MailBox.GoalPoint);
                    _content.AllianceReserchItemNum.cachedGameObject.SetActive(true);
                    // Shows the quantity saved for the chosen slot, read with the same 1-based
                    // index.
                    _content.AllianceReserchItemNum.text = Main.SaveData.ResearchID.Num[Main.SaveData.ResearchID.SelectIndex-1].ToString();

                    // The hint sits at y 141 when research is chosen and at y 120 otherwise.
                    _content.AllianceGetHint.cachedTransform.localPosition = new Vector3(210.5f, 141f, 0f);
                    _content.AllianceGetHint.text = string.Format(CONSTSTRING.UI_MAILBOX_ALLIANCE_GET_HINT, _content.GetGoalRate(ref UI_MailBox.GoalPoint));
                    ((UnityEngine.Component)_content.AllianceGetButton).gameObject.SetActive(true);

                } else {
                    // Delegate removal is a no-op when the handler is absent. Removing before
                    // adding therefore keeps exactly one subscription however often this runs.
                    _content.AllianceReserchNotChooseBGDelegate.OnClick_Event -= _content.Tab_OnClick;
                    _content.AllianceReserchNotChooseBGDelegate.OnClick_Event += _content.Tab_OnClick;
                    //黑色 加號
                    GlobalFunction.SetSprite(_content.AllianceReserchNotChooseBG, "BTN_029_2", string.Empty);
                    //泡泡表情
                    _content.AllianceReserchNotChooseInfo.cachedGameObject.SetActive(true);
                    // Pulses the hint bubble between scales 26 and 28 over 0.8 with ping-pong
                    // easing.
                    GlobalFunction.SetTweenScale(((UnityEngine.Component)_content.AllianceReserchNotChooseInfo).gameObject, UITweener.Style.PingPong, UITweener.Method.EaseIn, 0.8f, new Vector3(26, 26), new Vector3(28, 28));
                    _content.AllianceReserchNotChooseInfo.cachedTransform.localPosition = new Vector3(-127.5f, 113f, -4f);
                    //黑色 外框
                    _content.AllianceReserchNotChooseBG.cachedTransform.localPosition = new Vector3(-130f, 110f, -7f);
                    _content.AllianceReserchNotChooseBG.cachedTransform.localScale = new Vector3(100f, 32f, 1f);
                    _content.AllianceReserchItemNum.cachedGameObject.SetActive(false);
                    _content.AllianceGetHint.cachedTransform.localPosition = new Vector3(210.5f, 120f, 0f);

                    // With no research chosen there is no goal, so the counter reads "CurPoint/0".
                    UI_MailBox.GoalPoint = 0;
                    int CurPoint = _content.GetCurPoint();
                    _content.AllianceReserchGoalNum.text = string.Format("{0}/{1}", CurPoint, UI_MailBox.GoalPoint);

                    // Stone counts 100 each toward the stored amount; WFood 500 and WStone 3 give
                    // 800. The capacity uses integer math left to right: MaxFood 1000, MaxStone
                    // 100, N1 2 and N2 5 give 2000 + 200/10 = 2020. The hint percent is
                    // 800*100/2020 = 39, truncated.
                    int curWFood = Main.SaveData.Mail.Alliance.WFood + Main.SaveData.Mail.Alliance.WStone * 100;
                    int curMax = Main.SaveData.MaxFood* _content.Table_Aillace_Warehouse_N1 + Main.SaveData.MaxStone * _content.Table_Aillace_Warehouse_N1 / (_content.Table_Aillace_Warehouse_N2 * 2);
                    _content.AllianceGetHint.text = string.Format(CONSTSTRING.UI_MAILBOX_ALLIANCE_GET_HINT, curWFood * 100 / curMax);
                    ((UnityEngine.Component)_content.AllianceGetButton).gameObject.SetActive(false);
                }

                // Finds the row that carries the helper cell. The scan stops at the first row with
                // MemberID 40 and fills its helper goal, or at the first empty slot. For example,
                // rows [member, member, empty] give index 2. If the scan finds neither, the index
                // stays 0.
                int helperStrIndex = 0;
                for (int index = 0; index < _content._alliaceMails.Count; index++) {
                    if (_content._alliaceMails[index].AlliaceMemberIndex != -1) {
                        if (_content._alliaceMails[index].data.MemberID == 40) {
                            _content._alliaceMails[index].AllianceHelperGoalNum.text = (_content._alliaceMails[index].data.DFood + _content._alliaceMails[index].data.DStone).ToString();
                            helperStrIndex = index;
                            break;
                        }
                    } else {
                        helperStrIndex = index;
                        break;
                    }
                }

                // When helpTimeOut is set, a pending point gives NotGetPoint plus the time-out
                // label on the helper row. A full alliance gives CannotBuy. Otherwise the state is
                // NotBuy, unless a MemberID 40 row exists, which makes it GetPoint. Without a
                // timeout, the state depends only on helpHasPoint.
                if (UI_MailBox.helpTimeOut) {//倒數結束
                    if (UI_MailBox.helpHasPoint) { //可領取 前往對話
                        UI_MailBox.buyHelperKind = UI_MailBox.buyKind.NotGetPoint;
                        _content._alliaceMails[helperStrIndex].HelperTimeLabel.text = CONSTSTRING.UI_MAILBOX_RESEARCH_TIME_OUT;
                    } else if (Main.SaveData.Mail.Alliance.MemberCount >= _content.Table_Aillace_MemberCount_N1) {//人數已滿
                        UI_MailBox.buyHelperKind = UI_MailBox.buyKind.CannotBuy;
                    } else {
                        UI_MailBox.buyHelperKind = UI_MailBox.buyKind.NotBuy;
                        // This loop checks every row for the helper ID 40.
                        for (int index = 0; index < _content._alliaceMails.Count; index++) {
                            if (_content._alliaceMails[index].AlliaceMemberIndex != -1) {
                                if (_content._alliaceMails[index].data.MemberID == 40) {
                                    UI_MailBox.buyHelperKind = UI_MailBox.buyKind.GetPoint;
                                    break;
                                }
                            }
                        }
                    }
                } else {//倒數未結束
                    if (UI_MailBox.helpHasPoint) {
                        UI_MailBox.buyHelperKind = UI_MailBox.buyKind.NotGetPoint;
                    } else {
                        UI_MailBox.buyHelperKind = UI_MailBox.buyKind.GetPoint;
                    }
                }

                // The helper cell is shown only when its row index is below the member limit;
                // otherwise the state is forced to CannotBuy. Each case first resets every row to
                // notHelper so that at most one row carries a helper state.
                if (helperStrIndex < _content.Table_Aillace_MemberCount_N1) {
                    switch (UI_MailBox.buyHelperKind) {
                        case UI_MailBox.buyKind.CannotBuy: {
                            for (int index = 0; index < _content._alliaceMails.Count; index++) {
                                _content._alliaceMails[index].SetHelper(UI_MailBox.__AlliaceMail.HelperCell.notHelper);
                            }
                        }
                        break;
                        case UI_MailBox.buyKind.NotBuy: {
                            for (int index = 0; index < _content._alliaceMails.Count; index++) {
                                _content._alliaceMails[index].SetHelper(UI_MailBox.__AlliaceMail.HelperCell.notHelper);
                            }
                            _content._alliaceMails[helperStrIndex].SetHelper(UI_MailBox.__AlliaceMail.HelperCell.notYetHelper);
                        }
                        break;
                        case UI_MailBox.buyKind.NotGetPoint: {
                            for (int index = 0; index < _content._alliaceMails.Count; index++) {
                                _content._alliaceMails[index].SetHelper(UI_MailBox.__AlliaceMail.HelperCell.notHelper);
                            }
                            _content._alliaceMails[helperStrIndex].SetHelper(UI_MailBox.__AlliaceMail.HelperCell.isHelper);
                        }
                        break;
                        case UI_MailBox.buyKind.GetPoint: {
                            for (int index = 0; index < _content._alliaceMails.Count; index++) {
                                _content._alliaceMails[index].SetHelper(UI_MailBox.__AlliaceMail.HelperCell.notHelper);
                            }
                            _content._alliaceMails[helperStrIndex].SetHelper(UI_MailBox.__AlliaceMail.HelperCell.getHelperPoint);
                        }
                        break;
                        default: {
                            for (int index = 0; index < _content._alliaceMails.Count; index++) {
                                _content._alliaceMails[index].SetHelper(UI_MailBox.__AlliaceMail.HelperCell.notHelper);
                            }
                        }
                        break;
                    }
                } else {
                    UI_MailBox.buyHelperKind = UI_MailBox.buyKind.CannotBuy;
                    for (int index = 0; index < _content._alliaceMails.Count; index++) {
                        _content._alliaceMails[index].SetHelper(UI_MailBox.__AlliaceMail.HelperCell.notHelper);
                    }
                }

                // Repositions again because SetHelper may change row contents after the first
                // layout pass.
                _content.AllianceMailGrid.Reposition();

                _content.RefreshADB();
                _content.RefreshResTab();
            } catch (Exception e) {
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// Fills the battle-record tab from Main.SaveData.Mail.BattleRecord using the shared _mails row
    /// pool of the mailbox passed to the constructor.
    /// </summary>
    class __BattleRecordTab : __ITab {
        UI_MailBox _content;

        public __BattleRecordTab(UI_MailBox content) {
            _content = content;
        }

        /// <summary>
        /// Hides the alliance rows, grows the mail pool to the record count, and shows each
        /// non-empty record as a battle row from the player's side. It then hides leftover rows and
        /// shows the empty hint when nothing was filled.
        /// </summary>
        public void UpdateContent() {
            int battleRecordIndex, battleRecordCount, battleAllianceIndex;
            int lastIndex = -1;
            RDBBattleRecord battleRecordBox;
            __Mail itMail;

            // The empty-hint text is set before the try, so it stays in place even if filling the
            // rows fails.
            _content.EmptyHint.text = CONSTSTRING.UI_MAILBOX_EMPTYHINT;
            for (int index = 0; index < _content._alliaceMails.Count; index++) {
                _content._alliaceMails[index].Root.SetActive(false);
            }

            try {
                battleRecordCount = Main.SaveData.Mail.BattleRecord.Length;
                // As on the alliance tab, the pool only grows. Surplus rows are hidden after the
                // loop.
                while (battleRecordCount > _content._mails.Count) {
                    itMail = _content.AllocateMail();
                    _content._mails.Add(itMail);
                }

                // lastIndex is reset to -1 in the loop header and ends as the index of the last
                // filled record.
                for (battleRecordIndex = 0, lastIndex = -1; battleRecordIndex != battleRecordCount; battleRecordIndex++) {
                    battleRecordBox = Main.SaveData.Mail.BattleRecord[battleRecordIndex];
                    itMail = _content._mails[battleRecordIndex];

                    // Both vectors keep the current x and z and force y to 230. They restore the
                    // label and button height each refresh.
                    Vector3 NoReplayLabelKeep = new Vector3(itMail.battleRecord.NoReplayLabel.transform.localPosition.x, 230f, itMail.battleRecord.NoReplayLabel.transform.localPosition.z);
                    Vector3 ReplaybutonKeep = new Vector3(itMail.battleRecord.BattleReplayButton.transform.localPosition.x, 230f, itMail.battleRecord.BattleReplayButton.transform.localPosition.z);

                    // Atk_ID 0 marks an empty record, which is hidden and flagged with index -1.
                    if (battleRecordBox.Atk_ID == 0) {
                        itMail.Root.SetActive(false);
                        itMail.battleRecordIndex = -1;
                    } else {
                        itMail.battleRecordIndex = battleRecordIndex;
                        itMail.SetBaseColor(UI_MailBox.DefaultBaseColor);

                        itMail.Root.SetActive(true);
                        // A visible row shows only its battle-record section; the message, gift,
                        // mp and other sections are turned off.
                        itMail.battleRecord.SetActive(true);
                        itMail.message.SetActive(false);
                        itMail.gift.SetActive(false);
                        itMail.mpContent.SetActive(false);
                        itMail.MailBaseSprite.active = true;
                        itMail.fcaebook.SetActive(false);

                        itMail.battleRecord.NoReplayLabel.gameObject.SetActive(true);
                        itMail.battleRecord.NoReplayLabel.transform.localPosition = NoReplayLabelKeep;
                        itMail.battleRecord.NoRevengeLabel.cachedGameObject.SetActive(false);


                        // Only records 0 to 2 get a replay button, which also hides the no-replay
                        // label. Later records keep the no-replay label shown above.
                        if (battleRecordIndex < 3) {
                            itMail.battleRecord.BattleReplayButton.gameObject.SetActive(true);
                            itMail.battleRecord.BattleReplayButton.transform.localPosition = ReplaybutonKeep;
                            itMail.battleRecord.NoReplayLabel.cachedGameObject.SetActive(false);
                        } else {
                            itMail.battleRecord.BattleReplayButton.gameObject.SetActive(false);
                        }

                        itMail.SetLabelColorForAll(UI_MailBox.DefaultFontColor);

                        // Details are filled only for records where the player is attacker or
                        // defender. Other records just get empty content labels.
                        if (Main.SaveData.PlayerID == battleRecordBox.Atk_ID || Main.SaveData.PlayerID == battleRecordBox.Def_ID) {

                            itMail.battleRecord.BattleFoodNumber.text = battleRecordBox.Chg_Food.ToString();
                            itMail.battleRecord.BattleStoneNumber.text = battleRecordBox.Chg_Stone.ToString();
                            // Called with 9 as the default. The attacker branch overrides it with
                            // the record's Star on a win, and the defender branch uses 3 when the
                            // defense held.
                            itMail.setBattleStart(9);

                            // The sign of the point change depends on the player's side. With
                            // Chg_Point 15, the attacker sees "15" and the defender sees "-15".
                            if (Main.SaveData.PlayerID == battleRecordBox.Atk_ID) {
                                itMail.battleRecord.BattleRubyNumber.text = battleRecordBox.Chg_Point.ToString();
                                itMail.battleRecord.BattleEnemyName.text = battleRecordBox.Def_GameName;

                                // IDs below 10000 take level and picture from the mission table,
                                // with the ID cast to byte. Larger IDs use the record's dragon
                                // level and rank icon. "P{0:000}" pads to three digits, so 7
                                // becomes "P007".
                                if (battleRecordBox.Def_ID < 10000) {
                                    itMail.battleRecord.BattleEnemyLevel.text = Main.TableManager.GetMissionData((byte)battleRecordBox.Def_ID).BossLv.ToString();
                                    GlobalFunction.SetSprite(itMail.battleRecord.BattleEnemyRankIcon, string.Format("P{0:000}", Main.TableManager.GetMissionData((byte)battleRecordBox.Def_ID).PicName), string.Empty);
                                } else {
                                    itMail.battleRecord.BattleEnemyLevel.text = string.Format(CONSTSTRING.UI_MAILBOX_BATTLERECORD_LEVEL, battleRecordBox.Def_Dragon_Lv);
                                    // A rank icon of 0 is replaced by 1 so the sprite name is
                                    // never "P000".
                                    if (battleRecordBox.Def_Rank_Icon == 0)
                                    {
                                        battleRecordBox.Def_Rank_Icon = 1;
                                    }
                                    GlobalFunction.SetSprite(itMail.battleRecord.BattleEnemyRankIcon, string.Format("P{0:000}", battleRecordBox.Def_Rank_Icon), string.Empty);
                                }
                                itMail.setBattleAttack(battleRecordBox.AtkIsWin);

                                if (battleRecordBox.AtkIsWin)
                                    itMail.setBattleStart(battleRecordBox.Star);

                                // Attack rows place the four star sprites at y 283; defense rows
                                // use y 275.
                                itMail.battleRecord.BattleStart1.cachedTransform.localPosition = new Vector3(itMail.battleRecord.BattleStart1.cachedTransform.localPosition.x, 283, itMail.battleRecord.BattleStart1.cachedTransform.localPosition.z);
                                itMail.battleRecord.BattleStart2.cachedTransform.localPosition = new Vector3(itMail.battleRecord.BattleStart2.cachedTransform.localPosition.x, 283, itMail.battleRecord.BattleStart2.cachedTransform.localPosition.z);
                                itMail.battleRecord.BattleStart3.cachedTransform.localPosition = new Vector3(itMail.battleRecord.BattleStart3.cachedTransform.localPosition.x, 283, itMail.battleRecord.BattleStart3.cachedTransform.localPosition.z);
                                itMail.battleRecord.BattleStart4.cachedTransform.localPosition = new Vector3(itMail.battleRecord.BattleStart4.cachedTransform.localPosition.x, 283, itMail.battleRecord.BattleStart4.cachedTransform.localPosition.z);

                                // Attack rows hide the revenge button and the time label.
                                itMail.battleRecord.BattleRevengeButton.gameObject.SetActive(false);
                                itMail.battleRecord.BattleTimeAgo.cachedGameObject.SetActive(false);
                            } else {
                                itMail.battleRecord.BattleTimeAgo.cachedGameObject.SetActive(true);
                                // Shows how long ago the battle was, as the gap between the
                                // record's PvpTime and the server time.
                                itMail.battleRecord.BattleTimeAgo.text = GlobalFunction.DateTimeToTimeGapString3(Extension.ToDateTime(battleRecordBox.PvpTime), GlobalFunction.ServerDateTime);

                                itMail.battleRecord.BattleRubyNumber.text = (-battleRecordBox.Chg_Point).ToString();
                                itMail.battleRecord.BattleEnemyName.text = battleRecordBox.Atk_GameName;

                                if (battleRecordBox.Atk_ID < 10000) {
                                    itMail.battleRecord.BattleEnemyLevel.text = Main.TableManager.GetMissionData((byte)battleRecordBox.Atk_ID).BossLv.ToString();
                                    GlobalFunction.SetSprite(itMail.battleRecord.BattleEnemyRankIcon, string.Format("P{0:000}", Main.TableManager.GetMissionData((byte)battleRecordBox.Atk_ID).PicName), string.Empty);
                                } else {
                                    itMail.battleRecord.BattleEnemyLevel.text = string.Format(CONSTSTRING.UI_MAILBOX_BATTLERECORD_LEVEL, battleRecordBox.Atk_Dragon_Lv);
                                    if (battleRecordBox.Atk_Rank_Icon == 0)
                                    {
                                        battleRecordBox.Atk_Rank_Icon = 1;
                                    }
                                    GlobalFunction.SetSprite(itMail.battleRecord.BattleEnemyRankIcon, string.Format("P{0:000}", battleRecordBox.Atk_Rank_Icon), string.Empty);
                                }
                                // For a defense row the win flag is inverted, so setBattleDefense
                                // gets true when the attacker lost.
                                itMail.setBattleDefense(!battleRecordBox.AtkIsWin);

                                if (!battleRecordBox.AtkIsWin)
                                    itMail.setBattleStart(3);

                                itMail.battleRecord.BattleStart1.cachedTransform.localPosition = new Vector3(itMail.battleRecord.BattleStart1.cachedTransform.localPosition.x, 275, itMail.battleRecord.BattleStart1.cachedTransform.localPosition.z);
                                itMail.battleRecord.BattleStart2.cachedTransform.localPosition = new Vector3(itMail.battleRecord.BattleStart2.cachedTransform.localPosition.x, 275, itMail.battleRecord.BattleStart2.cachedTransform.localPosition.z);
                                itMail.battleRecord.BattleStart3.cachedTransform.localPosition = new Vector3(itMail.battleRecord.BattleStart3.cachedTransform.localPosition.x, 275, itMail.battleRecord.BattleStart3.cachedTransform.localPosition.z);
                                itMail.battleRecord.BattleStart4.cachedTransform.localPosition = new Vector3(itMail.battleRecord.BattleStart4.cachedTransform.localPosition.x, 275, itMail.battleRecord.BattleStart4.cachedTransform.localPosition.z);

                                // Only defense rows get the challenge button, labeled
                                // UI_MAILBOX_CHALLENGE.
                                itMail.battleRecord.BattleRevengeButton.gameObject.SetActive(true);
                                itMail.battleRecord.BattleRevengeButtonLabel.text = CONSTSTRING.UI_MAILBOX_CHALLENGE;
                                itMail.battleRecord.NoRevengeLabel.cachedGameObject.SetActive(false);

                            }
                        } else {
                            string str1 = string.Empty;
                            string str2 = string.Empty;

                            itMail.battleRecord.ContentLabel1.text = str1;
                            itMail.battleRecord.ContentLabel2.text = str2;
                        }
                        lastIndex = battleRecordIndex;
                    }
                }


                // Empty records before lastIndex were hidden in the loop; this hides the rest of
                // the pool after it.
                for (battleAllianceIndex = lastIndex + 1; battleAllianceIndex < _content._mails.Count; battleAllianceIndex++) {
                    _content._mails[battleAllianceIndex].Root.SetActive(false);
                }

                _content.EmptyHint.text = CONSTSTRING.UI_MAILBOX_EMPTYHINT;
                // The empty hint shows only when no record was filled. The invite and friend-count
                // hints belong to other tabs and are hidden.
                _content.EmptyHint.cachedGameObject.SetActive(lastIndex == -1);
                _content.InviteHint.cachedGameObject.SetActive(false);
                _content.FriendCountHint.cachedGameObject.SetActive(false);

                // The drag-panel fix takes the last filled index before the mail grid is
                // repositioned.
                _content.FixDragPanelBug(lastIndex);
                _content.MailGrid.Reposition();
            } catch (Exception e) {
                UnityEngine.Debug.LogException(e);
            }
        }
    }
    partial class __RevengeRecordTab : __ITab {
        /// <summary>
        /// The mailbox that owns this tab, supplied by the constructor.
        /// </summary>
        UI_MailBox _content;

        public __RevengeRecordTab(UI_MailBox content) {
            _content = content;
        }
    }
    #endregion
}
