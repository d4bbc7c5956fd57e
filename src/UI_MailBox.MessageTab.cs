/*
 * Fills the mailbox panel's rows from save data and from mail payloads. The revenge-record tab's
 * UpdateContent walks Main.SaveData.Mail.RevengeRecord, grows the owner's pool of __Mail rows to
 * at least that length, and sets up each row from the local player's side of the battle. It then
 * hides unused rows, toggles the empty hint and repositions the grid. The message tab keeps the
 * same UI_MailBox owner and lays out up to three reward slots on a row, either from an AwardData
 * or from a server mail message, with IsResKind choosing resource or item layout.
 * UpdateMonthlyPassMsg refreshes the row held in mail_MP with days left and a countdown to the
 * next 04:00 server time.
 */
using System;
using UnityEngine;

public partial class UI_MailBox : UIBase
{
    private partial class __RevengeRecordTab : UI_MailBox.__ITab
    {
        /// <summary>
        /// Rebuilds every revenge-record row from save data in one pass. Any exception is caught
        /// and logged, so a failure part way leaves rows before the failing record updated and the
        /// rest as they were.
        /// </summary>
        public void UpdateContent()
        {
            // The hint text is set before the work and again at the end, so it is correct even if
            // the try block throws early.
            this._content.EmptyHint.text = CONSTSTRING.UI_MAILBOX_EMPTYHINT;
            // Alliance mail rows share this panel and are hidden first, so only battle-record rows
            // remain visible on this tab.
            for (int i = 0; i < this._content._alliaceMails.Count; i++)
            {
                this._content._alliaceMails[i].Root.SetActive(false);
            }
            try
            {
                // The pool only grows. It gains rows until it has at least one per record and
                // never shrinks, so rows past the record count are hidden further down instead of
                // being removed.
                while (Main.SaveData.Mail.RevengeRecord.Length > this._content._mails.Count)
                {
                    UI_MailBox.__Mail item = this._content.AllocateMail();
                    this._content._mails.Add(item);
                }
                // Holds the index of the last record that was actually shown; it stays -1 when no
                // record is shown, which drives the empty hint and the hiding loop below.
                int num = -1;
                for (int i = 0; i != Main.SaveData.Mail.RevengeRecord.Length; i++)
                {
                    // Rows map one to one to records by index, so row i always shows
                    // RevengeRecord[i], even when that row is hidden.
                    RDBBattleRecord rDBBattleRecord = Main.SaveData.Mail.RevengeRecord[i];
                    UI_MailBox.__Mail _mail = this._content._mails[i];
                    _mail.BattleRecord = rDBBattleRecord;
                    // These keep the current x and z of the no-replay label and the replay button
                    // and force y to 200. Both are applied only when their widget is used below.
                    Vector3 vector = new Vector3(((Component)_mail.battleRecord.NoReplayLabel).transform.localPosition.x, 200f, ((Component)_mail.battleRecord.NoReplayLabel).transform.localPosition.z);
                    Vector3 vector2 = new Vector3(((Component)_mail.battleRecord.BattleReplayButton).transform.localPosition.x, 200f, ((Component)_mail.battleRecord.BattleReplayButton).transform.localPosition.z);
                    // A record whose Atk_ID is 0 is treated as an empty slot. Its row is hidden,
                    // and battleRecordIndex -1 marks it as not linked to any record.
                    if (rDBBattleRecord.Atk_ID == 0)
                    {
                        _mail.Root.SetActive(false);
                        _mail.battleRecordIndex = -1;
                    }
                    else
                    {
                        // Stores the record's index on the row so later handlers can find
                        // RevengeRecord[i] again.
                        _mail.battleRecordIndex = i;
                        _mail.SetBaseColor(UI_MailBox.DefaultBaseColor);
                        _mail.Root.SetActive(true);
                        // Only the battle-record part of the row is visible. The message, gift,
                        // monthly-pass and facebook parts are turned off because pooled rows may
                        // have been used for another kind of mail.
                        _mail.battleRecord.SetActive(true);
                        _mail.message.SetActive(false);
                        _mail.gift.SetActive(false);
                        _mail.mpContent.SetActive(false);
                        ((Component)_mail.MailBaseSprite).active = true;
                        _mail.fcaebook.SetActive(false);
                        ((Component)_mail.battleRecord.NoReplayLabel).gameObject.SetActive(true);
                        ((Component)_mail.battleRecord.NoReplayLabel).transform.localPosition = vector;
                        ((Component)_mail.battleRecord.NoRevengeLabel).gameObject.SetActive(false);
                        // Only the first three records, indexes 0 to 2, get a replay button in
                        // place of the no-replay label. From index 3 on, the label set just above
                        // stays visible.
                        if (i < 3)
                        {
                            ((Component)_mail.battleRecord.BattleReplayButton).gameObject.SetActive(true);
                            ((Component)_mail.battleRecord.BattleReplayButton).transform.localPosition = vector2;
                            ((Component)_mail.battleRecord.NoReplayLabel).gameObject.SetActive(false);
                        }
                        else
                        {
                            ((Component)_mail.battleRecord.BattleReplayButton).gameObject.SetActive(false);
                        }
                        // Resets all label colors on the row, because reused rows may still carry
                        // colors from an earlier use.
                        _mail.SetLabelColorForAll(UI_MailBox.DefaultFontColor);
                        // Full details are filled only when the local player is the attacker or
                        // the defender. Other records fall through to the else branch, which
                        // blanks the two content labels.
                        if (Main.SaveData.PlayerID == rDBBattleRecord.Atk_ID || Main.SaveData.PlayerID == rDBBattleRecord.Def_ID)
                        {
                            // Food and stone change counts are written as stored here. The
                            // defender-lost branch below overwrites them with negated values.
                            _mail.battleRecord.BattleFoodNumber.text = rDBBattleRecord.Chg_Food.ToString();
                            _mail.battleRecord.BattleStoneNumber.text = rDBBattleRecord.Chg_Stone.ToString();
                            // Sets a default star state of 9, which the attacker-won and
                            // defender-won paths below replace.
                            _mail.setBattleStart(9);
                            // Attacker view: the opponent is the defender, and the point change is
                            // shown with its stored sign.
                            if (Main.SaveData.PlayerID == rDBBattleRecord.Atk_ID)
                            {
                                _mail.battleRecord.BattleRubyNumber.text = rDBBattleRecord.Chg_Point.ToString();
                                _mail.battleRecord.BattleEnemyName.text = rDBBattleRecord.Def_GameName;
                                // Defender IDs below 10000 take level and icon from the mission
                                // table through a byte cast of the ID. Larger IDs use the level
                                // and rank icon stored in the record.
                                if (rDBBattleRecord.Def_ID < 10000)
                                {
                                    _mail.battleRecord.BattleEnemyLevel.text = Main.TableManager.GetMissionData((byte)rDBBattleRecord.Def_ID).BossLv.ToString();
                                    // The "P{0:000}" format pads to three digits, so a PicName of
                                    // 7 becomes the sprite name "P007".
                                    GlobalFunction.SetSprite(_mail.battleRecord.BattleEnemyRankIcon, string.Format("P{0:000}", Main.TableManager.GetMissionData((byte)rDBBattleRecord.Def_ID).PicName), string.Empty);
                                }
                                else
                                {
                                    _mail.battleRecord.BattleEnemyLevel.text = string.Format(CONSTSTRING.UI_MAILBOX_BATTLERECORD_LEVEL, rDBBattleRecord.Def_Dragon_Lv);
                                    // A rank icon of 0 is replaced with 1 before formatting, so
                                    // the sprite name is at least "P001" and never "P000".
                                    if (rDBBattleRecord.Def_Rank_Icon == 0)
                                    {
                                        rDBBattleRecord.Def_Rank_Icon = 1;
                                    }
                                    GlobalFunction.SetSprite(_mail.battleRecord.BattleEnemyRankIcon, string.Format("P{0:000}", rDBBattleRecord.Def_Rank_Icon), string.Empty);
                                }
                                // Marks the row as the attacker's result. The star count from the
                                // record is applied only when the attacker won.
                                _mail.setBattleAttack(rDBBattleRecord.AtkIsWin);
                                if (rDBBattleRecord.AtkIsWin)
                                {
                                    _mail.setBattleStart(rDBBattleRecord.Star);
                                }
                                // On the attacker layout the four star widgets are moved to y 283,
                                // keeping their x and z. The defender layout below uses 275.
                                _mail.battleRecord.BattleStart1.cachedTransform.localPosition = new Vector3(_mail.battleRecord.BattleStart1.cachedTransform.localPosition.x, 283f, _mail.battleRecord.BattleStart1.cachedTransform.localPosition.z);
                                _mail.battleRecord.BattleStart2.cachedTransform.localPosition = new Vector3(_mail.battleRecord.BattleStart2.cachedTransform.localPosition.x, 283f, _mail.battleRecord.BattleStart2.cachedTransform.localPosition.z);
                                _mail.battleRecord.BattleStart3.cachedTransform.localPosition = new Vector3(_mail.battleRecord.BattleStart3.cachedTransform.localPosition.x, 283f, _mail.battleRecord.BattleStart3.cachedTransform.localPosition.z);
                                _mail.battleRecord.BattleStart4.cachedTransform.localPosition = new Vector3(_mail.battleRecord.BattleStart4.cachedTransform.localPosition.x, 283f, _mail.battleRecord.BattleStart4.cachedTransform.localPosition.z);
                                ((Component)_mail.battleRecord.BattleRevengeButton).gameObject.SetActive(false);
                                ((Component)_mail.battleRecord.BattleTimeAgo).gameObject.SetActive(false);
                            }
                            else
                            {
                                // Defender view: the opponent is the attacker, and the point
                                // change is shown with its sign flipped, so +12 stored shows as
                                // -12.
                                _mail.battleRecord.BattleRubyNumber.text = (-rDBBattleRecord.Chg_Point).ToString();
                                _mail.battleRecord.BattleEnemyName.text = rDBBattleRecord.Atk_GameName;
                                // Same split as on the attacker side. Attacker IDs below 10000
                                // read the mission table, and larger IDs read the record's own
                                // level and rank icon.
                                if (rDBBattleRecord.Atk_ID < 10000)
                                {
                                    _mail.battleRecord.BattleEnemyLevel.text = Main.TableManager.GetMissionData((byte)rDBBattleRecord.Atk_ID).BossLv.ToString();
                                    GlobalFunction.SetSprite(_mail.battleRecord.BattleEnemyRankIcon, string.Format("P{0:000}", Main.TableManager.GetMissionData((byte)rDBBattleRecord.Atk_ID).PicName), string.Empty);
                                }
                                else
                                {
                                    _mail.battleRecord.BattleEnemyLevel.text = string.Format(CONSTSTRING.UI_MAILBOX_BATTLERECORD_LEVEL, rDBBattleRecord.Atk_Dragon_Lv);
                                    if (rDBBattleRecord.Atk_Rank_Icon == 0)
                                    {
                                        // A missing attacker rank icon of 0 falls back to 1, as on
                                        // the attacker side.
                                        rDBBattleRecord.Atk_Rank_Icon = 1;
                                    }
                                    GlobalFunction.SetSprite(_mail.battleRecord.BattleEnemyRankIcon, string.Format("P{0:000}", rDBBattleRecord.Atk_Rank_Icon), string.Empty);
                                }
                                // The defender's result is the inverse of AtkIsWin. A successful
                                // defence shows 3 stars.
                                _mail.setBattleDefense(!rDBBattleRecord.AtkIsWin);
                                if (!rDBBattleRecord.AtkIsWin)
                                {
                                    _mail.setBattleStart(3);
                                }
                                else
                                {
                                    // When the attacker won, the defender's food and stone changes
                                    // are shown negated, replacing the values written earlier.
                                    _mail.battleRecord.BattleFoodNumber.text = (-rDBBattleRecord.Chg_Food).ToString();
                                    _mail.battleRecord.BattleStoneNumber.text = (-rDBBattleRecord.Chg_Stone).ToString();
                                }
                                _mail.battleRecord.BattleStart1.cachedTransform.localPosition = new Vector3(_mail.battleRecord.BattleStart1.cachedTransform.localPosition.x, 275f, _mail.battleRecord.BattleStart1.cachedTransform.localPosition.z);
                                _mail.battleRecord.BattleStart2.cachedTransform.localPosition = new Vector3(_mail.battleRecord.BattleStart2.cachedTransform.localPosition.x, 275f, _mail.battleRecord.BattleStart2.cachedTransform.localPosition.z);
                                _mail.battleRecord.BattleStart3.cachedTransform.localPosition = new Vector3(_mail.battleRecord.BattleStart3.cachedTransform.localPosition.x, 275f, _mail.battleRecord.BattleStart3.cachedTransform.localPosition.z);
                                _mail.battleRecord.BattleStart4.cachedTransform.localPosition = new Vector3(_mail.battleRecord.BattleStart4.cachedTransform.localPosition.x, 275f, _mail.battleRecord.BattleStart4.cachedTransform.localPosition.z);
                                ((Component)_mail.battleRecord.BattleRevengeButton).gameObject.SetActive(true);
                                _mail.battleRecord.BattleRevengeButtonLabel.text = CONSTSTRING.UI_MAILBOX_CHALLENGE;
                                ((Component)_mail.battleRecord.NoRevengeLabel).gameObject.SetActive(false);
                                ((Component)_mail.battleRecord.BattleTimeAgo).gameObject.SetActive(true);
                                // Shows how long ago the battle was, from the record's PvpTime
                                // against the current server time.
                                _mail.battleRecord.BattleTimeAgo.text = GlobalFunction.DateTimeToTimeGapString3(rDBBattleRecord.PvpTime.ToDateTime(), GlobalFunction.ServerDateTime);
                            }
                        }
                        else
                        {
                            // A record that does not involve the local player keeps its row
                            // visible but with both content labels blank.
                            string text3 = string.Empty;
                            string text4 = string.Empty;
                            _mail.battleRecord.ContentLabel1.text = text3;
                            _mail.battleRecord.ContentLabel2.text = text4;
                        }
                        // Updated for every shown record, including ones not involving the player,
                        // so after the loop it holds the highest shown index.
                        num = i;
                    }
                }
                // Hides pooled rows past the last shown record, including any left from a longer
                // earlier list. Empty-slot rows before that index were already hidden inside the
                // loop.
                for (int i = num + 1; i < this._content._mails.Count; i++)
                {
                    this._content._mails[i].Root.SetActive(false);
                }
                this._content.EmptyHint.text = CONSTSTRING.UI_MAILBOX_EMPTYHINT;
                // The empty hint appears only when no record was shown at all.
                this._content.EmptyHint.cachedGameObject.SetActive(num == -1);
                this._content.InviteHint.cachedGameObject.SetActive(false);
                this._content.FriendCountHint.cachedGameObject.SetActive(false);
                // Passes the last shown index, or -1, to the owner before the grid is
                // repositioned.
                this._content.FixDragPanelBug(num);
                this._content.MailGrid.Reposition();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
    }

    private partial class __MessageTab : UI_MailBox.__ITab
    {
        /// <summary>
        /// The owning mailbox. It gives access to shared row pools, hints and layout tables.
        /// </summary>
        private UI_MailBox _content;

        /// <summary>
        /// Row used for the monthly-pass message. UpdateMonthlyPassMsg does nothing while it is
        /// null.
        /// </summary>
        public UI_MailBox.__Mail mail_MP;

        /// <summary>
        /// Stores the owner. The tab holds no row state of its own apart from mail_MP.
        /// </summary>
        public __MessageTab(UI_MailBox content)
        {
            this._content = content;
        }

        /// <summary>
        /// Blanks all three reward slots by removing sprite atlases and clearing labels. Positions
        /// are left as they were.
        /// </summary>
        public void SetUpAwardInfoInvisible(UI_MailBox.__Mail mail)
        {
            mail.message.Sprite_MsgItem1.atlas = null;
            mail.message.Sprite_MsgItem2.atlas = null;
            mail.message.Sprite_MsgItem3.atlas = null;
            mail.message.Lbl_MsgItem1.text = string.Empty;
            mail.message.Lbl_MsgItem2.text = string.Empty;
            mail.message.Lbl_MsgItem3.text = string.Empty;
        }

        /// <summary>
        /// Lays out an AwardData's rewards. Resource items fill slots 1, 2 and 3 in order, while
        /// any non-resource item is shown as one fixed icon with count "1" in slot 3. After the
        /// loop the result is re-centered by how many resource items there were.
        /// </summary>
        public void SetUpAwardInfo(UI_MailBox.__Mail mail, AwardData tmpAwardData)
        {
            // num counts resource items placed, and flag records that slot 3 was taken by a
            // non-resource item so it is not cleared later.
            int num = 0;
            bool flag = false;
            UISprite uISprite = null;
            UILabel uILabel = null;
            for (int i = 0; i < tmpAwardData.Items.Length; i++)
            {
                // Entries with ItemId 0 or below are empty and are skipped without taking a slot.
                if (tmpAwardData.Items[i].ItemId <= 0)
                {
                    continue;
                }
                // A non-resource item always writes slot 3 with a fixed sprite, label "1" and a
                // 42x45 scale, whatever its count. Several such items give the same result as one.
                if (!this.IsResKind(tmpAwardData.Items[i].ItemId))
                {
                    ((Component)mail.message.Sprite_MsgItem3).transform.localPosition = UI_MailBox.MsgItemSpitePos_Res1[2];
                    ((Component)mail.message.Lbl_MsgItem3).transform.localPosition = UI_MailBox.MsgItemLblPos_Res1[2];
                    GlobalFunction.SetSprite(mail.message.Sprite_MsgItem3, "SALE015", string.Empty);
                    mail.message.Lbl_MsgItem3.text = "1";
                    ((Component)mail.message.Sprite_MsgItem3).transform.localScale = new Vector3(42f, 45f, 1f);
                    flag = true;
                    continue;
                }
                // The resource counter selects the next slot: the first resource goes to slot 1,
                // the second to slot 2, the third to slot 3.
                num++;
                switch (num)
                {
                    case 1:
                        uISprite = mail.message.Sprite_MsgItem1;
                        uILabel = mail.message.Lbl_MsgItem1;
                        break;
                    case 2:
                        uISprite = mail.message.Sprite_MsgItem2;
                        uILabel = mail.message.Lbl_MsgItem2;
                        break;
                    case 3:
                        uISprite = mail.message.Sprite_MsgItem3;
                        uILabel = mail.message.Lbl_MsgItem3;
                        break;
                }
                // Chooses the resource icon by item ID. Pairs of IDs share an icon, and an ID not
                // listed keeps the slot's previous sprite.
                switch (tmpAwardData.Items[i].ItemId)
                {
                    case 20001:
                    case 20005:
                        GlobalFunction.SetSprite(uISprite, "ICON_008", string.Empty);
                        break;
                    case 20002:
                    case 20006:
                        GlobalFunction.SetSprite(uISprite, "ICON_009", string.Empty);
                        break;
                    case 20003:
                        GlobalFunction.SetSprite(uISprite, "ICON_016", string.Empty);
                        break;
                }
                // The label shows GlobalFunction.CalcResCost of the ID and count, not the raw
                // Number.
                uILabel.text = GlobalFunction.CalcResCost(tmpAwardData.Items[i].ItemId, tmpAwardData.Items[i].Number).ToString();
            }
            // Re-centers based on how many resource slots were filled. Each case uses positions
            // from MsgItemSpitePos_Res1 and MsgItemLblPos_Res1.
            switch (num)
            {
                // No resource items: slots 1 and 2 are blanked. Slot 3 is left alone, so a
                // non-resource item placed there stays visible.
                case 0:
                    mail.message.Sprite_MsgItem1.atlas = null;
                    mail.message.Sprite_MsgItem2.atlas = null;
                    mail.message.Lbl_MsgItem1.text = string.Empty;
                    mail.message.Lbl_MsgItem2.text = string.Empty;
                    break;
                // One resource item: its sprite and label are copied from slot 1 into slot 2 at
                // position index 1, and slot 1 is blanked. For example, a single gold reward ends
                // up in slot 2.
                case 1:
                    mail.message.Sprite_MsgItem2.atlas = mail.message.Sprite_MsgItem1.atlas;
                    mail.message.Sprite_MsgItem2.spriteName = mail.message.Sprite_MsgItem1.spriteName;
                    mail.message.Lbl_MsgItem2.text = mail.message.Lbl_MsgItem1.text;
                    ((Component)mail.message.Sprite_MsgItem2).transform.localPosition = UI_MailBox.MsgItemSpitePos_Res1[1];
                    ((Component)mail.message.Lbl_MsgItem2).transform.localPosition = UI_MailBox.MsgItemLblPos_Res1[1];
                    mail.message.Sprite_MsgItem2.type = UISprite.Type.Simple;
                    mail.message.Sprite_MsgItem2.MakePixelPerfect();
                    mail.message.Sprite_MsgItem1.atlas = null;
                    mail.message.Lbl_MsgItem1.text = string.Empty;
                    // Slot 3 is cleared only when no non-resource item claimed it during the loop.
                    if (!flag)
                    {
                        mail.message.Sprite_MsgItem3.atlas = null;
                        mail.message.Lbl_MsgItem3.text = string.Empty;
                    }
                    break;
                // Two resource items stay in slots 1 and 2, placed at positions 0 and 1 and
                // resized to their sprites.
                case 2:
                    ((Component)mail.message.Sprite_MsgItem1).transform.localPosition = UI_MailBox.MsgItemSpitePos_Res1[0];
                    ((Component)mail.message.Lbl_MsgItem1).transform.localPosition = UI_MailBox.MsgItemLblPos_Res1[0];
                    ((Component)mail.message.Sprite_MsgItem2).transform.localPosition = UI_MailBox.MsgItemSpitePos_Res1[1];
                    ((Component)mail.message.Lbl_MsgItem2).transform.localPosition = UI_MailBox.MsgItemLblPos_Res1[1];
                    mail.message.Sprite_MsgItem1.type = UISprite.Type.Simple;
                    mail.message.Sprite_MsgItem1.MakePixelPerfect();
                    mail.message.Sprite_MsgItem2.type = UISprite.Type.Simple;
                    mail.message.Sprite_MsgItem2.MakePixelPerfect();
                    break;
                // Three resource items fill all slots at positions 0, 1 and 2.
                case 3:
                    ((Component)mail.message.Sprite_MsgItem1).transform.localPosition = UI_MailBox.MsgItemSpitePos_Res1[0];
                    ((Component)mail.message.Lbl_MsgItem1).transform.localPosition = UI_MailBox.MsgItemLblPos_Res1[0];
                    ((Component)mail.message.Sprite_MsgItem2).transform.localPosition = UI_MailBox.MsgItemSpitePos_Res1[1];
                    ((Component)mail.message.Lbl_MsgItem2).transform.localPosition = UI_MailBox.MsgItemLblPos_Res1[1];
                    ((Component)mail.message.Sprite_MsgItem3).transform.localPosition = UI_MailBox.MsgItemSpitePos_Res1[2];
                    ((Component)mail.message.Lbl_MsgItem3).transform.localPosition = UI_MailBox.MsgItemLblPos_Res1[2];
                    mail.message.Sprite_MsgItem1.type = UISprite.Type.Simple;
                    mail.message.Sprite_MsgItem1.MakePixelPerfect();
                    mail.message.Sprite_MsgItem2.type = UISprite.Type.Simple;
                    mail.message.Sprite_MsgItem2.MakePixelPerfect();
                    mail.message.Sprite_MsgItem3.type = UISprite.Type.Simple;
                    mail.message.Sprite_MsgItem3.MakePixelPerfect();
                    break;
            }
            // All three labels get a line width of 125 in every case.
            mail.message.Lbl_MsgItem1.lineWidth = 125;
            mail.message.Lbl_MsgItem2.lineWidth = 125;
            mail.message.Lbl_MsgItem3.lineWidth = 125;
        }

        /// <summary>
        /// Lays out a server mail's items. It counts entries with a positive ID, then reads
        /// Items[0] up to Items[num-1] by index, so the non-empty entries are expected at the
        /// front. Counts of 0 or more than 3 match no case and leave the slots as they were.
        /// </summary>
        public void SetUpAwardInfo(UI_MailBox.__Mail mail, RNet_SqlMailMessage tmpData)
        {
            int num = 0;
            for (int i = 0; i < tmpData.Items.Length; i++)
            {
                // Only positive IDs count toward num. Entries with ID 0 or below are not shown.
                if (tmpData.Items[i].ID <= 0)
                {
                    continue;
                }
                num++;
            }
            switch (num)
            {
                // One item is placed alone. A non-resource item goes to Fudai position 2, and a
                // resource item goes to Res position 1.
                case 1:
                    if (!this.IsResKind((ushort)tmpData.Items[0].ID))
                    {
                        ((Component)mail.message.Sprite_MsgItem1).transform.localPosition = UI_MailBox.MsgItemSpitePos_Fudai[2];
                        ((Component)mail.message.Lbl_MsgItem1).transform.localPosition = UI_MailBox.MsgItemLblPos_Fudai[2];
                        // Among non-resource items, ID 20024 gets its own sprite. Every other one
                        // uses the same generic sprite.
                        if (tmpData.Items[0].ID == 20024)
                        {
                            GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "BTN_010_N", string.Empty);
                        }
                        else
                        {
                            GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "SALE015", string.Empty);
                        }
                        // Non-resource items show their raw Nums count. Resource items below show
                        // CalcResCost of ID and count.
                        mail.message.Lbl_MsgItem1.text = tmpData.Items[0].Nums.ToString();
                    }
                    else
                    {
                        ((Component)mail.message.Sprite_MsgItem1).transform.localPosition = UI_MailBox.MsgItemSpitePos_Res[1];
                        ((Component)mail.message.Lbl_MsgItem1).transform.localPosition = UI_MailBox.MsgItemLblPos_Res[1];
                        switch (tmpData.Items[0].ID)
                        {
                            case 20001:
                            case 20005:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "ICON_008", string.Empty);
                                break;
                            case 20002:
                            case 20006:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "ICON_009", string.Empty);
                                break;
                            case 20003:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "ICON_016", string.Empty);
                                break;
                        }
                        mail.message.Lbl_MsgItem1.text = GlobalFunction.CalcResCost((ushort)tmpData.Items[0].ID, tmpData.Items[0].Nums).ToString();
                    }
                    // With one item, label 1 uses width 125, and slots 2 and 3 are blanked.
                    mail.message.Lbl_MsgItem1.lineWidth = 125;
                    mail.message.Sprite_MsgItem2.atlas = null;
                    mail.message.Sprite_MsgItem3.atlas = null;
                    mail.message.Lbl_MsgItem2.text = string.Empty;
                    mail.message.Lbl_MsgItem3.text = string.Empty;
                    break;
                // Two items: each slot picks its own layout table, Fudai positions 1 and 2 for
                // non-resource items or Res positions 0 and 1 for resource items. Mixed kinds in
                // one mail are allowed.
                case 2:
                    if (!this.IsResKind((ushort)tmpData.Items[0].ID))
                    {
                        ((Component)mail.message.Sprite_MsgItem1).transform.localPosition = UI_MailBox.MsgItemSpitePos_Fudai[1];
                        ((Component)mail.message.Lbl_MsgItem1).transform.localPosition = UI_MailBox.MsgItemLblPos_Fudai[1];
                        if (tmpData.Items[0].ID == 20024)
                        {
                            GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "BTN_010_N", string.Empty);
                        }
                        else
                        {
                            GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "SALE015", string.Empty);
                        }
                        mail.message.Lbl_MsgItem1.text = tmpData.Items[0].Nums.ToString();
                    }
                    else
                    {
                        ((Component)mail.message.Sprite_MsgItem1).transform.localPosition = UI_MailBox.MsgItemSpitePos_Res[0];
                        ((Component)mail.message.Lbl_MsgItem1).transform.localPosition = UI_MailBox.MsgItemLblPos_Res[0];
                        switch (tmpData.Items[0].ID)
                        {
                            case 20001:
                            case 20005:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "ICON_008", string.Empty);
                                break;
                            case 20002:
                            case 20006:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "ICON_009", string.Empty);
                                break;
                            case 20003:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "ICON_016", string.Empty);
                                break;
                        }
                        mail.message.Lbl_MsgItem1.text = GlobalFunction.CalcResCost((ushort)tmpData.Items[0].ID, tmpData.Items[0].Nums).ToString();
                    }
                    if (!this.IsResKind((ushort)tmpData.Items[1].ID))
                    {
                        ((Component)mail.message.Sprite_MsgItem2).transform.localPosition = UI_MailBox.MsgItemSpitePos_Fudai[2];
                        ((Component)mail.message.Lbl_MsgItem2).transform.localPosition = UI_MailBox.MsgItemLblPos_Fudai[2];
                        if (tmpData.Items[1].ID == 20024)
                        {
                            GlobalFunction.SetSprite(mail.message.Sprite_MsgItem2, "BTN_010_N", string.Empty);
                        }
                        else
                        {
                            GlobalFunction.SetSprite(mail.message.Sprite_MsgItem2, "SALE015", string.Empty);
                        }
                        mail.message.Lbl_MsgItem2.text = tmpData.Items[1].Nums.ToString();
                    }
                    else
                    {
                        ((Component)mail.message.Sprite_MsgItem2).transform.localPosition = UI_MailBox.MsgItemSpitePos_Res[1];
                        ((Component)mail.message.Lbl_MsgItem2).transform.localPosition = UI_MailBox.MsgItemLblPos_Res[1];
                        switch (tmpData.Items[1].ID)
                        {
                            case 20001:
                            case 20005:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem2, "ICON_008", string.Empty);
                                break;
                            case 20002:
                            case 20006:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem2, "ICON_009", string.Empty);
                                break;
                            case 20003:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem2, "ICON_016", string.Empty);
                                break;
                        }
                        mail.message.Lbl_MsgItem2.text = GlobalFunction.CalcResCost((ushort)tmpData.Items[1].ID, tmpData.Items[1].Nums).ToString();
                    }
                    // With two or three items, label 1 narrows to 34. The other labels keep their
                    // widths from earlier layouts.
                    mail.message.Lbl_MsgItem1.lineWidth = 34;
                    mail.message.Sprite_MsgItem3.atlas = null;
                    mail.message.Lbl_MsgItem3.text = string.Empty;
                    break;
                // Three items use Fudai positions 0 to 2 for non-resource items and the Res1 table
                // for resource items, unlike the one- and two-item cases, which use Res.
                case 3:
                    if (!this.IsResKind((ushort)tmpData.Items[0].ID))
                    {
                        ((Component)mail.message.Sprite_MsgItem1).transform.localPosition = UI_MailBox.MsgItemSpitePos_Fudai[0];
                        ((Component)mail.message.Lbl_MsgItem1).transform.localPosition = UI_MailBox.MsgItemLblPos_Fudai[0];
                        if (tmpData.Items[0].ID == 20024)
                        {
                            GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "BTN_010_N", string.Empty);
                        }
                        else
                        {
                            GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "SALE015", string.Empty);
                        }
                        mail.message.Lbl_MsgItem1.text = tmpData.Items[0].Nums.ToString();
                    }
                    else
                    {
                        ((Component)mail.message.Sprite_MsgItem1).transform.localPosition = UI_MailBox.MsgItemSpitePos_Res1[0];
                        ((Component)mail.message.Lbl_MsgItem1).transform.localPosition = UI_MailBox.MsgItemLblPos_Res1[0];
                        switch (tmpData.Items[0].ID)
                        {
                            case 20001:
                            case 20005:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "ICON_008", string.Empty);
                                break;
                            case 20002:
                            case 20006:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "ICON_009", string.Empty);
                                break;
                            case 20003:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem1, "ICON_016", string.Empty);
                                break;
                        }
                        mail.message.Lbl_MsgItem1.text = GlobalFunction.CalcResCost((ushort)tmpData.Items[0].ID, tmpData.Items[0].Nums).ToString();
                    }
                    if (!this.IsResKind((ushort)tmpData.Items[1].ID))
                    {
                        ((Component)mail.message.Sprite_MsgItem2).transform.localPosition = UI_MailBox.MsgItemSpitePos_Fudai[1];
                        ((Component)mail.message.Lbl_MsgItem2).transform.localPosition = UI_MailBox.MsgItemLblPos_Fudai[1];
                        if (tmpData.Items[1].ID == 20024)
                        {
                            GlobalFunction.SetSprite(mail.message.Sprite_MsgItem2, "BTN_010_N", string.Empty);
                        }
                        else
                        {
                            GlobalFunction.SetSprite(mail.message.Sprite_MsgItem2, "SALE015", string.Empty);
                        }
                        mail.message.Lbl_MsgItem2.text = tmpData.Items[1].Nums.ToString();
                    }
                    else
                    {
                        ((Component)mail.message.Sprite_MsgItem2).transform.localPosition = UI_MailBox.MsgItemSpitePos_Res1[1];
                        ((Component)mail.message.Lbl_MsgItem2).transform.localPosition = UI_MailBox.MsgItemLblPos_Res1[1];
                        switch (tmpData.Items[1].ID)
                        {
                            case 20001:
                            case 20005:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem2, "ICON_008", string.Empty);
                                break;
                            case 20002:
                            case 20006:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem2, "ICON_009", string.Empty);
                                break;
                            case 20003:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem2, "ICON_016", string.Empty);
                                break;
                        }
                        mail.message.Lbl_MsgItem2.text = GlobalFunction.CalcResCost((ushort)tmpData.Items[1].ID, tmpData.Items[1].Nums).ToString();
                    }
                    if (!this.IsResKind((ushort)tmpData.Items[2].ID))
                    {
                        ((Component)mail.message.Sprite_MsgItem3).transform.localPosition = UI_MailBox.MsgItemSpitePos_Fudai[2];
                        ((Component)mail.message.Lbl_MsgItem3).transform.localPosition = UI_MailBox.MsgItemLblPos_Fudai[2];
                        if (tmpData.Items[2].ID == 20024)
                        {
                            GlobalFunction.SetSprite(mail.message.Sprite_MsgItem3, "BTN_010_N", string.Empty);
                        }
                        else
                        {
                            GlobalFunction.SetSprite(mail.message.Sprite_MsgItem3, "SALE015", string.Empty);
                        }
                        mail.message.Lbl_MsgItem3.text = tmpData.Items[2].Nums.ToString();
                    }
                    else
                    {
                        ((Component)mail.message.Sprite_MsgItem3).transform.localPosition = UI_MailBox.MsgItemSpitePos_Res1[2];
                        ((Component)mail.message.Lbl_MsgItem3).transform.localPosition = UI_MailBox.MsgItemLblPos_Res1[2];
                        switch (tmpData.Items[2].ID)
                        {
                            case 20001:
                            case 20005:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem3, "ICON_008", string.Empty);
                                break;
                            case 20002:
                            case 20006:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem3, "ICON_009", string.Empty);
                                break;
                            case 20003:
                                GlobalFunction.SetSprite(mail.message.Sprite_MsgItem3, "ICON_016", string.Empty);
                                break;
                        }
                        mail.message.Lbl_MsgItem3.text = GlobalFunction.CalcResCost((ushort)tmpData.Items[2].ID, tmpData.Items[2].Nums).ToString();
                    }
                    mail.message.Lbl_MsgItem1.lineWidth = 34;
                    break;
            }
            // Only resource sprites are set to Simple and resized to their pixel size.
            // Non-resource sprites keep their current size and type.
            if (num > 0)
            {
                if (this.IsResKind((ushort)tmpData.Items[0].ID))
                {
                    mail.message.Sprite_MsgItem1.type = UISprite.Type.Simple;
                    mail.message.Sprite_MsgItem1.MakePixelPerfect();
                }
                if (this.IsResKind((ushort)tmpData.Items[1].ID))
                {
                    mail.message.Sprite_MsgItem2.type = UISprite.Type.Simple;
                    mail.message.Sprite_MsgItem2.MakePixelPerfect();
                }
                if (this.IsResKind((ushort)tmpData.Items[2].ID))
                {
                    mail.message.Sprite_MsgItem3.type = UISprite.Type.Simple;
                    mail.message.Sprite_MsgItem3.MakePixelPerfect();
                }
            }
        }

        /// <summary>
        /// An item counts as a resource when its item-table Species is from 1 to 3 inclusive.
        /// </summary>
        private bool IsResKind(ushort ItemID)
        {
            ItemData itemData = Main.TableManager.GetItemData(ItemID);
            return itemData.Species >= 1 && Main.TableManager.GetItemData(ItemID).Species <= 3;
        }

        /// <summary>
        /// Refreshes the monthly-pass row. It shows the days left, and either a claimed state or a
        /// live countdown to the next daily reset at 04:00 server time.
        /// </summary>
        public void UpdateMonthlyPassMsg()
        {
            if (this.mail_MP == null)
            {
                return;
            }
            DateTime serverDateTime = GlobalFunction.ServerDateTime;
            // Subtracts hours, minutes, seconds and milliseconds from the server time to get that
            // day's midnight.
            DateTime d = serverDateTime.AddHours((double)(serverDateTime.Hour * -1)).AddMinutes((double)(serverDateTime.Minute * -1)).AddSeconds((double)(serverDateTime.Second * -1)).AddMilliseconds((double)(serverDateTime.Millisecond * -1));
            // The next reset is 04:00 today, or 04:00 tomorrow once 04:00 has passed. At 10:30 it
            // is tomorrow's 04:00; at 02:15 it is today's.
            DateTime dateTime = d + new TimeSpan(4, 0, 0);
            if (serverDateTime.Hour >= 4)
            {
                dateTime += new TimeSpan(1, 0, 0, 0);
            }
            TimeSpan timeSpan = Main.SaveData.MonthlyPass_DueDate - GlobalFunction.ServerDateTime;
            // TimeSpan.Days drops partial days, so adding 1 counts the current day. A due date 2
            // days and 5 hours away gives 3.
            int num = timeSpan.Days + 1;
            // Save flag 532 marks today's pass reward as claimed.
            bool flag = Main.SaveData.FlagS.GetFlag_Infinity(532);
            if (flag)
            {
                // Claimed state: the OK button and countdown are hidden, a fixed claimed text is
                // shown, and the count drops by one, so 3 becomes 2.
                this.mail_MP.mpContent.SetOKButtonActive(false);
                this.mail_MP.mpContent.MP_Lbl_DueTime.text = string.Empty;
                this.mail_MP.mpContent.MP_Lbl_Done.text = "已領取";
                this.mail_MP.mpContent.MP_Lbl_Msg3.text = string.Format("[513637]※ 活動 : 還剩 [ad0000]{0}[-] 天", num - 1);
            }
            else
            {
                this.mail_MP.mpContent.MP_Lbl_Msg3.text = string.Format("[513637]※ 活動 : 還剩 [ad0000]{0}[-] 天", num);
                // Once server time is past the pass due date, the tab's content is rebuilt instead
                // of showing a countdown.
                if (serverDateTime > Main.SaveData.MonthlyPass_DueDate)
                {
                    this.UpdateContent();
                }
                else
                {
                    this.mail_MP.mpContent.SetOKButtonActive(true);
                    this.mail_MP.mpContent.MP_Lbl_Done.text = string.Empty;
                    // Unclaimed state: the label shows the seconds left until the next 04:00
                    // reset, formatted by SecondToTimeString2.
                    TimeSpan timeSpan2 = dateTime - GlobalFunction.ServerDateTime;
                    string text = GlobalFunction.SecondToTimeString2((int)timeSpan2.TotalSeconds);
                    this.mail_MP.mpContent.MP_Lbl_DueTime.text = string.Format("[513637]剩餘 {0} [-]", text);
                }
            }
        }
    }
}
