/*
 * Fills the mailbox's shared pool of mail cells for one tab at a time. The message tab lays out an
 * optional monthly-pass cell, then server mails in their own pool, then award-table entries, then
 * saved text messages. The gift tab shows one cell per daily-login day, and __FacebookTab shows
 * one cell per received gift message. Each UpdateContent hides the alliance cells, grows `_mails`
 * on demand, reuses cells by switching their sub-sections on and off, hides the cells it did not
 * use and repositions the grid. Errors are logged and never rethrown, so a failed refresh can
 * leave a partly updated list. __AlliaceMail wires its cell buttons once, when it is built.
 */
using System;
using System.Collections.Generic;

using LanmeLor.Memory;

using UnityEngine;

public partial class UI_MailBox : UIBase
{
    private partial class __MessageTab : __ITab
    {
        /// <summary>
        /// Rebuilds the message tab. `lastIndex` tracks the last `_mails` slot used: it stays at -1
        /// when nothing is shown and is 0 once the monthly-pass cell takes slot 0. Server mails go
        /// into the separate `_Sqlmails` pool and are counted by `sqlMailCount`.
        /// </summary>
        public void UpdateContent()
        {
            // Cleared first so the field only points at a cell when this refresh really shows a
            // monthly pass.
            mail_MP = null;
            __Mail mail;
            int lastIndex = -1;
            _content.EmptyHint.text = CONSTSTRING.UI_MAILBOX_EMPTYHINT;
            // Alliance cells share the grid with these cells, so they are hidden before this tab's
            // cells are laid out.
            for (int i = 0; i < _content._alliaceMails.Count; i++)
            {
                _content._alliaceMails[i].Root.SetActive(false);
            }
            try
            {
                // Runs before any GetAwardCount or GetAwardData read below, so the pool size and
                // the award loop use the same index.
                Main.TableManager.RefreshAwardDataIndex();
                ushort monthlyPassCount = 0;
                int textMailCount = Main.SaveData.Mail.MailText_Count();
                // The monthly-pass cell is shown only while the pass due date is still ahead of
                // server time and flag 91 is set; it then takes one extra slot.
                if (GlobalFunction.ServerDateTime < Main.SaveData.MonthlyPass_DueDate && Main.SaveData.FlagS.GetFlag_Infinity(91))
                {
                    monthlyPassCount = 1;
                }
                // Grows the pool to cover the monthly pass, every award and every saved text mail.
                // Empty text entries are skipped later, so the pool may end up larger than needed;
                // the extra cells are hidden at the end.
                while (Main.TableManager.GetAwardCount + monthlyPassCount + textMailCount > _content._mails.Count)
                {
                    _content._mails.Add(_content.AllocateMail());
                }

                // Slot 0 turns into the monthly-pass card. Every other section is switched off,
                // because the cell may have shown a different kind of mail before.
                if (monthlyPassCount > 0)
                {
                    mail = _content._mails[0];
                    mail_MP = mail;
                    mail_MP.Root.SetActive(true);
                    mail_MP.MailBaseSprite.gameObject.SetActive(false);
                    mail_MP.message.SetActive(false);
                    mail_MP.battleRecord.SetActive(false);
                    mail_MP.gift.SetActive(false);
                    mail_MP.mpContent.SetActive(true);
                    // The name sorts first in the grid, since the grid is sorted by name below.
                    mail_MP.Root.name = "Mail000";
                    mail_MP.fcaebook.SetActive(false);
                    mail_MP.mpContent.MP_Lbl_Done.text = "已領取";
                    mail_MP.mpContent.MP_Lbl_Msg1.text = "[052d7a]月卡[-]";
                    mail_MP.mpContent.MP_Lbl_Msg2.text = "[513637]今日獎勵 : 可領取";

                    // Parameter 220 holds two item/amount pairs: N1/N2 for the first item and
                    // N3/N4 for the second. An id of 0 or less hides that item's icon and clears
                    // its label.
                    int item1Id = Main.TableManager.GetParm(220).N1;
                    int item1Amount = Main.TableManager.GetParm(220).N2;
                    int item2Id = Main.TableManager.GetParm(220).N3;
                    int item2Amount = Main.TableManager.GetParm(220).N4;

                    if (item1Id > 0)
                    {
                        mail_MP.mpContent.MP_Sprite_Item1.gameObject.SetActive(true);
                        GlobalFunction.SetSprite(mail_MP.mpContent.MP_Sprite_Item1, Main.TableManager.GetItemData((ushort)item1Id).IconName, string.Empty);
                        mail_MP.mpContent.MP_Lbl_Item1Msg.text = string.Format("[052d7a]x{0}[-]", item1Amount);
                    }
                    else
                    {
                        mail_MP.mpContent.MP_Sprite_Item1.gameObject.SetActive(false);
                        mail_MP.mpContent.MP_Lbl_Item1Msg.text = string.Empty;
                    }

                    if (item2Id > 0)
                    {
                        mail_MP.mpContent.MP_Sprite_Item2.gameObject.SetActive(true);
                        GlobalFunction.SetSprite(mail_MP.mpContent.MP_Sprite_Item2, Main.TableManager.GetItemData((ushort)item2Id).IconName, string.Empty);
                        mail_MP.mpContent.MP_Lbl_Item2Msg.text = string.Format("[052d7a]x{0}[-]", item2Amount);
                    }
                    else
                    {
                        mail_MP.mpContent.MP_Sprite_Item2.gameObject.SetActive(false);
                        mail_MP.mpContent.MP_Lbl_Item2Msg.text = string.Empty;
                    }

                    UpdateMonthlyPassMsg();
                    // Removing before adding keeps exactly one subscription on a reused cell,
                    // however many times the tab is refreshed. The same pattern is used for every
                    // handler below.
                    mail_MP.MP_OK_Click -= _content.MessageMP_OnOKClick;
                    mail_MP.MP_OK_Click += _content.MessageMP_OnOKClick;
                    lastIndex = 0;
                }
                else if (_content._mails.Count > 0)
                {
                    _content._mails[0].MailBaseSprite.cachedGameObject.SetActive(true);
                    _content._mails[0].mpContent.SetActive(false);
                }

                int sqlMailCount = 0;
                // Server mails are skipped when their DisableTime has already passed or their
                // MailState is not 0. The survivors fill `_Sqlmails` densely from index 0.
                if (_content.RawSqlMails != null)
                {
                    _content._mailRoot = _content.MailGrid.transform.GetChild(0).gameObject;
                    for (ushort sqlIndex = 0; sqlIndex < _content.RawSqlMails.Length; sqlIndex++)
                    {
                        var sqlMail = _content.RawSqlMails[sqlIndex];
                        if (GlobalFunction.ServerDateTime > sqlMail.DisableTime)
                        {
                            continue;
                        }
                        if (sqlMail.MailState != 0)
                        {
                            continue;
                        }
                        // Adds at most one cell per surviving mail, and stops once the pool is as
                        // long as the raw array, which is the most this loop can ever need.
                        if (_content._Sqlmails.Count < _content.RawSqlMails.Length)
                        {
                            _content._Sqlmails.Add(_content.AllocateMail());
                        }
                        // SqlMailCache maps a mail's SerialNo to the display position it had the
                        // first time it was seen. Later refreshes keep that first entry even if
                        // the position has changed.
                        if (!_content.SqlMailCache.ContainsKey(sqlMail.SerialNo))
                        {
                            _content.SqlMailCache.Add(sqlMail.SerialNo, sqlMailCount);
                        }

                        mail = _content._Sqlmails[sqlMailCount];
                        mail.Root.SetActive(true);
                        mail.battleRecord.SetActive(false);
                        mail.mpContent.SetActive(false);
                        mail.message.SetActive(true);
                        mail.gift.SetActive(false);
                        mail.fcaebook.SetActive(false);
                        mail.SetLabelColorForAll(DefaultFontColor);
                        // Server mails get their own base colour, which sets them apart from award
                        // and text mails.
                        mail.SetBaseColor(_content.SqlBaseColor);
                        GlobalFunction.SetActiveCarefully(mail.MailBaseSprite.gameObject, true);
                        // Server mails are named after the monthly-pass slot. For example, with a
                        // pass and one earlier server mail, 1 + 1 gives "Mail002", so the grid
                        // sort places them right after "Mail000".
                        mail.Root.name = string.Format("Mail{0:000}", monthlyPassCount + sqlMailCount);
                        mail.message.MessageBtn.gameObject.SetActive(sqlMail.MailState == 0);

                        mail.AwardClick -= _content.MessageSqlMail_OnOKClick;
                        mail.AwardClick += _content.MessageSqlMail_OnOKClick;
                        mail.FudaiClick -= _content.MessageSqlMail_OnFudaiClick;
                        mail.FudaiClick += _content.MessageSqlMail_OnFudaiClick;

                        mail.message.MessageLabel.text = sqlMail.MailContent;
                        mail.message.MessageLabel.maxLineCount = 3;
                        // Stores the index into RawSqlMails, not the dense position, so the click
                        // handlers can find the source record.
                        mail.messageSerial = sqlIndex;

                        string keepTime;
                        // The cast truncates toward zero. At 2.7 days left this gives 2 and the
                        // label shows "2 days". At 1.9 days it gives 1, which falls to the finer
                        // gap string.
                        int daysLeft = (int)(sqlMail.DisableTime - GlobalFunction.ServerDateTime).TotalDays;
                        if (daysLeft > 1)
                        {
                            keepTime = string.Format("保存時間 : {0} days", daysLeft);
                        }
                        else
                        {
                            keepTime = string.Format("保存時間 : {0}", GlobalFunction.DateTimeToTimeGapString(GlobalFunction.ServerDateTime, sqlMail.DisableTime));
                        }
                        mail.message.Lbl_DisableTime.text = keepTime;
                        mail.message.Lbl_DisableTime.cachedGameObject.SetActive(true);
                        SetUpAwardInfo(mail, sqlMail);
                        sqlMailCount++;
                    }
                }

                // Award cells follow the monthly-pass slot in `_mails`. `lastIndex` is increased
                // before use, so the first award lands in slot 0 without a pass and in slot 1 with
                // one.
                for (ushort awardIndex = 0; awardIndex < Main.TableManager.GetAwardCount; awardIndex++)
                {
                    lastIndex++;
                    mail = _content._mails[lastIndex];
                    mail.SetBaseColor(DefaultBaseColor);
                    mail.Root.SetActive(true);
                    mail.battleRecord.SetActive(false);
                    mail.message.SetActive(true);
                    mail.gift.SetActive(false);
                    mail.fcaebook.SetActive(false);
                    mail.mpContent.SetActive(false);
                    mail.SetLabelColorForAll(DefaultFontColor);
                    // The name adds the pass and server-mail counts so awards sort after server
                    // mails. For example, with a pass, two server mails and the first award in
                    // slot 1, 1 + 1 + 2 gives "Mail004".
                    mail.Root.name = string.Format("Mail{0:000}", lastIndex + monthlyPassCount + sqlMailCount);
                    // The action button appears only for awards whose MarkID is above 0.
                    mail.message.MessageBtn.gameObject.SetActive(Main.TableManager.GetAwardData(awardIndex).MarkID > 0);

                    mail.AwardClick -= _content.Message_OnOKClick;
                    mail.AwardClick += _content.Message_OnOKClick;
                    mail.FudaiClick -= _content.Message_OnFudaiClick;
                    mail.FudaiClick += _content.Message_OnFudaiClick;

                    // Stores the table index, so the OK and lucky-bag handlers can look up the
                    // award this cell shows.
                    mail.AwardRecordIndex = awardIndex;
                    AwardData award = Main.TableManager.GetAwardData(awardIndex);
                    // Table text stores line breaks as a backslash followed by n; they are turned
                    // into real newlines for the label.
                    mail.message.MessageLabel.text = award.Explain.Replace("\\n", "\n");
                    mail.message.MessageLabel.maxLineCount = 3;
                    SetUpAwardInfo(mail, award);
                }

                // Works on a sorted clone, so the saved message list itself is left unchanged.
                // Entries with empty Text are skipped and take no slot.
                RDBMessageS messages = Main.SaveData.Mail.MessageS.SortAndClone();
                for (int textIndex = 0; textIndex < messages.MailText.Length; textIndex++)
                {
                    if (messages.MailText[textIndex].Text == string.Empty)
                    {
                        continue;
                    }

                    lastIndex++;
                    mail = _content._mails[lastIndex];
                    mail.SetBaseColor(DefaultBaseColor);
                    mail.Root.SetActive(true);
                    mail.battleRecord.SetActive(false);
                    mail.message.SetActive(true);
                    mail.gift.SetActive(false);
                    mail.fcaebook.SetActive(false);
                    mail.Root.name = string.Format("Mail{0:000}", lastIndex + monthlyPassCount + sqlMailCount);
                    // Text mails carry no reward, so the award widgets are hidden, and only the OK
                    // handler is wired; the lucky-bag handler is not.
                    SetUpAwardInfoInvisible(mail);

                    mail.AwardClick -= _content.Message_OnOKClick;
                    mail.AwardClick += _content.Message_OnOKClick;

                    mail.SetLabelColorForAll(DefaultFontColor);
                    mail.message.MessageBtn.gameObject.SetActive(true);
                    mail.message.MessageBtnLabel.text = CONSTSTRING.UI_MAILBOX_MESSAGE_CONFIRM;

                    // Passes the text through a byte buffer so it can be read back in pieces: a
                    // 3-character header, then a 5-character numeric mail id, then ten strings,
                    // each prefixed by a ushort length.
                    ByteArrayBuffer buffer = new ByteArrayBuffer();
                    buffer.Clear();
                    buffer.WriteString(messages.MailText[textIndex].Text);
                    string header = buffer.ReadString(3);
                    // Text with this header is a template reference: the mail table supplies the
                    // format, and the decoded arguments fill it. Other text is shown as it is.
                    if (header == "@$#")
                    {
                        ushort mailId = Convert.ToUInt16(buffer.ReadString(5));
                        string format = Main.TableManager.GetMailData(mailId).message;
                        List<string> arguments = new List<string>();
                        // Always reads ten argument slots and drops the empty ones. The rest fill
                        // placeholders in order, so with arguments "A" and "B", {0} becomes A and
                        // {1} becomes B.
                        for (int argIndex = 0; argIndex < 10; argIndex++)
                        {
                            string argument = buffer.ReadStringByUShort();
                            if (argument != string.Empty)
                            {
                                arguments.Add(argument);
                            }
                        }

                        // With no arguments the format is shown as it is, so braces in the
                        // template are never parsed.
                        if (arguments.Count == 0)
                        {
                            mail.message.MessageLabel.text = format;
                        }
                        else
                        {
                            mail.message.MessageLabel.text = string.Format(format, arguments.ToArray());
                        }
                    }
                    else
                    {
                        mail.message.MessageLabel.text = messages.MailText[textIndex].Text;
                    }
                    mail.messageSerial = messages.MailText[textIndex].SerialNo;
                }

                // Hides pooled cells left over from a longer list in an earlier refresh, in both
                // pools.
                for (int i = lastIndex + 1; i < _content._mails.Count; i++)
                {
                    _content._mails[i].Root.SetActive(false);
                }
                for (int i = sqlMailCount; i < _content._Sqlmails.Count; i++)
                {
                    _content._Sqlmails[i].Root.SetActive(false);
                }
                // The empty hint appears only when neither pool shows a cell.
                _content.EmptyHint.cachedGameObject.SetActive(lastIndex == -1 && sqlMailCount == 0);
                _content.InviteHint.cachedGameObject.SetActive(false);
                _content.FriendCountHint.cachedGameObject.SetActive(false);
                _content.FixDragPanelBug(lastIndex);
                // Sorting by name is what orders the monthly pass, server mails, awards and text
                // mails.
                _content.MailGrid.sorted = true;
                _content.MailGrid.Reposition();
            }
            catch (Exception exception)
            {
                UnityEngine.Debug.LogException(exception);
            }
        }

        /// <summary>
        /// Rebuilds the message tab from the monthly pass and award rows only, without server mails
        /// or text mails. Awards sit at slot `monthlyPassCount` + award index, and `lastIndex` ends
        /// at the last filled slot or stays -1. Unlike UpdateContent, it does not hide the facebook
        /// section or sort the grid.
        /// </summary>
        public void UpdateContent_old()
        {
            mail_MP = null;
            __Mail mail;
            int lastIndex = -1;
            _content.EmptyHint.text = CONSTSTRING.UI_MAILBOX_EMPTYHINT;
            for (int i = 0; i < _content._alliaceMails.Count; i++)
            {
                _content._alliaceMails[i].Root.SetActive(false);
            }
            try
            {
                Main.TableManager.RefreshAwardDataIndex();
                ushort monthlyPassCount = 0;
                // Same monthly-pass condition as in UpdateContent: the pass has not expired and
                // flag 91 is set.
                if (GlobalFunction.ServerDateTime < Main.SaveData.MonthlyPass_DueDate && Main.SaveData.FlagS.GetFlag_Infinity(91))
                {
                    monthlyPassCount = 1;
                }
                // Sizes the pool for the awards plus the optional pass slot only.
                while (Main.TableManager.GetAwardCount + monthlyPassCount > _content._mails.Count)
                {
                    _content._mails.Add(_content.AllocateMail());
                }

                mail = _content._mails[0];
                if (monthlyPassCount > 0)
                {
                    mail_MP = mail;
                    mail_MP.Root.SetActive(true);
                    mail_MP.MailBaseSprite.active = false;
                    mail_MP.message.SetActive(false);
                    mail_MP.battleRecord.SetActive(false);
                    mail_MP.gift.SetActive(false);
                    mail_MP.mpContent.SetActive(true);
                    mail_MP.mpContent.MP_Lbl_Done.text = "已領取";
                    mail_MP.mpContent.MP_Lbl_Msg1.text = "[052d7a]月卡[-]";
                    mail_MP.mpContent.MP_Lbl_Msg2.text = "[513637]今日獎勵 : 可領取";

                    // Parameter 220 holds two item/amount pairs: N1/N2 and N3/N4. An id of 0 or
                    // less hides that item.
                    int item1Id = Main.TableManager.GetParm(220).N1;
                    int item1Amount = Main.TableManager.GetParm(220).N2;
                    int item2Id = Main.TableManager.GetParm(220).N3;
                    int item2Amount = Main.TableManager.GetParm(220).N4;

                    if (item1Id > 0)
                    {
                        mail_MP.mpContent.MP_Sprite_Item1.active = true;
                        GlobalFunction.SetSprite(mail_MP.mpContent.MP_Sprite_Item1, Main.TableManager.GetItemData((ushort)item1Id).IconName, string.Empty);
                        mail_MP.mpContent.MP_Lbl_Item1Msg.text = string.Format("[052d7a]x{0}[-]", item1Amount);
                    }
                    else
                    {
                        mail_MP.mpContent.MP_Sprite_Item1.active = false;
                        mail_MP.mpContent.MP_Lbl_Item1Msg.text = string.Empty;
                    }

                    if (item2Id > 0)
                    {
                        mail_MP.mpContent.MP_Sprite_Item2.active = true;
                        GlobalFunction.SetSprite(mail_MP.mpContent.MP_Sprite_Item2, Main.TableManager.GetItemData((ushort)item2Id).IconName, string.Empty);
                        mail_MP.mpContent.MP_Lbl_Item2Msg.text = string.Format("[052d7a]x{0}[-]", item2Amount);
                    }
                    else
                    {
                        mail_MP.mpContent.MP_Sprite_Item2.active = false;
                        mail_MP.mpContent.MP_Lbl_Item2Msg.text = string.Empty;
                    }

                    UpdateMonthlyPassMsg();
                    mail_MP.MP_OK_Click -= _content.MessageMP_OnOKClick;
                    mail_MP.MP_OK_Click += _content.MessageMP_OnOKClick;
                    lastIndex = 0;
                }
                else
                {
                    // With no pass, slot 0 is restored to a normal mail look before the award loop
                    // overwrites its content.
                    mail.MailBaseSprite.active = true;
                    mail.mpContent.SetActive(false);
                }

                // Awards run from slot `monthlyPassCount` onward. With a pass and 3 awards, slots
                // 1 to 3 hold award indexes 0 to 2.
                for (ushort mailIndex = monthlyPassCount; mailIndex < Main.TableManager.GetAwardCount + monthlyPassCount; mailIndex++)
                {
                    mail = _content._mails[mailIndex];
                    ushort awardIndex = (ushort)(mailIndex - monthlyPassCount);
                    mail.SetBaseColor(DefaultBaseColor);
                    mail.Root.SetActive(true);
                    mail.battleRecord.SetActive(false);
                    mail.message.SetActive(true);
                    mail.gift.SetActive(false);
                    mail.SetLabelColorForAll(DefaultFontColor);
                    mail.message.MessageBtn.gameObject.SetActive(Main.TableManager.GetAwardData(awardIndex).MarkID > 0);

                    mail.AwardClick -= _content.Message_OnOKClick;
                    mail.AwardClick += _content.Message_OnOKClick;

                    mail.AwardRecordIndex = awardIndex;
                    mail.message.MessageLabel.text = Main.TableManager.GetAwardData(awardIndex).Explain.Replace("\\n", "\n");
                    mail.message.MessageLabel.maxLineCount = 3;
                    lastIndex = mailIndex;
                }

                // Cells past the last used slot are hidden, so stale content from a longer list
                // stays off screen.
                for (int i = lastIndex + 1; i < _content._mails.Count; i++)
                {
                    _content._mails[i].Root.SetActive(false);
                }
                _content.EmptyHint.cachedGameObject.SetActive(lastIndex == -1);
                _content.InviteHint.cachedGameObject.SetActive(false);
                _content.FriendCountHint.cachedGameObject.SetActive(false);
                _content.FixDragPanelBug(lastIndex);
                _content.MailGrid.Reposition();
            }
            catch (Exception exception)
            {
                UnityEngine.Debug.LogException(exception);
            }
        }
    }

    /// <summary>
    /// Shows the daily-login reward table, one cell per day, and highlights the current and next
    /// reward days. `_initialized` makes the item icons and class badges be built only on the first
    /// refresh.
    /// </summary>
    private class __GiftTab : __ITab
    {
        private UI_MailBox _content;
        private bool _initialized;

        public __GiftTab(UI_MailBox content)
        {
            _content = content;
        }

        /// <summary>
        /// Moves the mail list panel according to the saved reward day and shifts its clip centre
        /// by the opposite amount. The content scrolls while the clipped window stays where it is.
        /// </summary>
        public void MoveGiftPos()
        {
            int rewardDate = Main.SaveData.OnlineReward.RewardDate;
            float posY = m_Show30DayMailListPanelPos.y;
            // Reward days 0 and 1 keep the stored y; day 2 uses 35, day 3 uses 155, and any later
            // day uses 255.
            if (rewardDate == 2)
            {
                posY = 35f;
            }
            if (rewardDate == 3)
            {
                posY = 155f;
            }
            if (rewardDate > 3)
            {
                posY = 255f;
            }

            Vector3 position = m_Show30DayMailListPanelPos;
            position.y = posY;
            Vector4 clipRange = m_Show30DayMailListPanelClipRange;
            // The clip y gains what the position y loses. If posY ends up 100 above the stored y,
            // the clip centre moves 100 down.
            clipRange.y = m_Show30DayMailListPanelClipRange.y + m_Show30DayMailListPanelPos.y - posY;
            _content.MailListPanel.transform.localPosition = position;
            _content.MailListPanel.clipRange = clipRange;
        }

        /// <summary>
        /// One cell per gift row. `day` is 0-based for the pool and for comparing with RewardDate,
        /// while gift data is looked up as `day` + 1.
        /// </summary>
        public void UpdateContent()
        {
            __Mail mail;
            int lastIndex = 0;
            for (int i = 0; i < _content._alliaceMails.Count; i++)
            {
                _content._alliaceMails[i].Root.SetActive(false);
            }
            try
            {
                // The pool only ever grows; cells beyond the gift count are hidden after the loop.
                while (Main.TableManager.GiftDataCount > _content._mails.Count)
                {
                    _content._mails.Add(_content.AllocateMail());
                }

                for (int day = 0; day != Main.TableManager.GiftDataCount; day++)
                {
                    mail = _content._mails[day];
                    mail.Root.SetActive(true);
                    mail.battleRecord.SetActive(false);
                    mail.message.SetActive(false);
                    mail.gift.SetActive(true);
                    mail.mpContent.SetActive(false);
                    mail.MailBaseSprite.active = true;
                    mail.fcaebook.SetActive(false);
                    mail.gift.GetButtonLabel.text = CONSTSTRING.UI_MAILBOX_GIFT_GET;
                    mail.GetClick -= _content.Gift_OnGetClick;
                    mail.GetClick += _content.Gift_OnGetClick;

                    // The current reward day is lit. Its button and selection frame appear only
                    // when the reward can be collected and Mark is below 128.
                    if (Main.SaveData.OnlineReward.RewardDate == day)
                    {
                        mail.gift.GiftLIghtSprite.color = SelectLitghColor;
                        bool canGet = Main.SaveData.OnlineReward.IsCanGet() && Main.SaveData.OnlineReward.Mark < 128;
                        mail.gift.GetButton.gameObject.SetActive(canGet);
                        mail.gift.GiftSelectSprite.gameObject.SetActive(canGet);
                    }
                    else
                    {
                        mail.gift.GiftLIghtSprite.color = DefaultSelectLitghColor;
                        // The next day wraps to 0 after the last row. With 30 rows and RewardDate
                        // 29, nextDay is 0.
                        int nextDay = Main.SaveData.OnlineReward.RewardDate + 1 != Main.TableManager.GiftDataCount ? Main.SaveData.OnlineReward.RewardDate + 1 : 0;
                        // When today's reward cannot be taken, or Mark is 128 or more, the
                        // selection frame moves to the next day instead.
                        bool selectNext = (!Main.SaveData.OnlineReward.IsCanGet() || Main.SaveData.OnlineReward.Mark > 127) && day == nextDay;
                        mail.gift.GiftSelectSprite.gameObject.SetActive(selectNext);
                        mail.gift.GetButton.gameObject.SetActive(false);
                    }

                    mail.gift.DayNumLabel.text = (day + 1).ToString();
                    GiftData giftData = Main.TableManager.GetGiftData((byte)(day + 1));
                    // Runs only on the first refresh: AddSprite creates a new badge sprite on
                    // every call, so running it again would pile up duplicate badges on the reused
                    // cells.
                    if (!_initialized)
                    {
                        bool hasItem = giftData.ItemID != 0;
                        if (hasItem)
                        {
                            ItemData itemData = Main.TableManager.GetItemData(giftData.ItemID);
                            GlobalFunction.SetSprite(mail.gift.ItemIconSprite, Main.TableManager.GetItemData(giftData.ItemID).IconName, string.Empty);
                            mail.gift.ItemNumLabel.text = giftData.ItemAmount.ToString();
                            // Items of species 17 are tied to a general. Their cell gets a rotated
                            // badge named after that general's class, placed at a fixed offset on
                            // the gift root.
                            if (itemData.Species == 17)
                            {
                                GeneralData generalData = Main.TableManager.GetGeneralDataByItemID(itemData.ID);
                                string className = GlobalFunction.GetGeneralClassNameByLevel(generalData.GeneralClass);
                                UISprite classSprite = NGUITools.AddSprite(mail.gift.Root, Main.TextureManager.GetAtlas("UIBASE"), className);
                                classSprite.cachedTransform.localPosition = new Vector3(173f, 42f, -1f);
                                classSprite.cachedTransform.Rotate(0f, 0f, 28f);
                                classSprite.cachedTransform.localScale = new Vector3(63f, 41f, 1f);
                                classSprite.depth = 4;
                            }
                        }
                        mail.gift.ItemIconSprite.cachedGameObject.SetActive(hasItem);
                        mail.gift.ItemIconBgSprite.cachedGameObject.SetActive(hasItem);
                        mail.gift.ItemNumLabel.cachedGameObject.SetActive(hasItem);
                    }

                    // Food and stone amounts are percentages of the player's maximum, and integer
                    // division drops the remainder. With MaxFood 5000 and Food 20, the label shows
                    // 1000.
                    mail.gift.FoodNumLabel.text = (Main.SaveData.MaxFood * Convert.ToInt32(giftData.Food) / 100).ToString();
                    mail.gift.StoneNumLabel.text = (Main.SaveData.MaxStone * Convert.ToInt32(giftData.Stone) / 100).ToString();
                    mail.gift.RubyNumLabel.text = giftData.Money.ToString();
                    lastIndex = day;
                }

                for (int i = lastIndex + 1; i < _content._mails.Count; i++)
                {
                    _content._mails[i].Root.SetActive(false);
                }
                _content.EmptyHint.cachedGameObject.SetActive(false);
                _content.InviteHint.cachedGameObject.SetActive(false);
                _content.FriendCountHint.cachedGameObject.SetActive(false);
                _content.FixDragPanelBug(lastIndex);
                _content.MailGrid.Reposition();
                // Runs after Reposition, so the panel offset applies on top of the grid's fresh
                // layout.
                MoveGiftPos();
            }
            catch (Exception exception)
            {
                UnityEngine.Debug.LogException(exception);
            }
            // Set outside the try, so a failed first refresh still counts as initialized and the
            // icons are not built again.
            _initialized = true;
        }
    }

    /// <summary>
    /// Lists received gift messages, one cell per dictionary entry in enumeration order. Each cell
    /// stores the message and game ids for the claim click.
    /// </summary>
    private class __FacebookTab : __ITab
    {
        private UI_MailBox _content;
        /// <summary>
        /// Holds the cell last filled by UpdateContent; it is reassigned on every loop pass.
        /// </summary>
        private __Mail mail;

        public __FacebookTab(UI_MailBox content)
        {
            _content = content;
        }

        public void UpdateContent()
        {
            int lastIndex = -1;
            _content.EmptyHint.text = CONSTSTRING.UI_MAILBOX_EMPTYHINT;
            for (int i = 0; i < _content._alliaceMails.Count; i++)
            {
                _content._alliaceMails[i].Root.SetActive(false);
            }
            try
            {
                int mailIndex = 0;
                // With no dictionary or no entries, every cell is hidden and only the empty hint
                // is shown. The invite and friend-count hints are left as they were.
                if (Main.KakaoManager.GiftMessage_Dic == null || Main.KakaoManager.GiftMessage_Dic.Count == 0)
                {
                    for (int i = lastIndex + 1; i < _content._mails.Count; i++)
                    {
                        _content._mails[i].Root.SetActive(false);
                    }
                    _content.EmptyHint.cachedGameObject.SetActive(true);
                    _content.FixDragPanelBug(lastIndex);
                    _content.MailGrid.Reposition();
                    return;
                }

                while (Main.KakaoManager.GiftMessage_Dic.Count > _content._mails.Count)
                {
                    _content._mails.Add(_content.AllocateMail());
                }

                foreach (KeyValuePair<string, KakaoManage.KKGiftMessage> pair in Main.KakaoManager.GiftMessage_Dic)
                {
                    mail = _content._mails[mailIndex];
                    mail.Root.SetActive(true);
                    mail.battleRecord.SetActive(false);
                    mail.message.SetActive(false);
                    mail.gift.SetActive(false);
                    mail.mpContent.SetActive(false);
                    mail.MailBaseSprite.active = true;
                    mail.fcaebook.SetActive(true);
                    mail.GetKaKaoGiftClick -= _content.OnKKGiftGit_Click;
                    mail.GetKaKaoGiftClick += _content.OnKKGiftGit_Click;
                    mail.fcaebook.FBPlayerName_Lbl.text = pair.Value.senderNickName;
                    // A gift's remaining time counts down to one day after it was sent.
                    mail.fcaebook.FBLeftTime.text = "剩餘時間 : " + GlobalFunction.DateTimeToTimeGapString2(GlobalFunction.ServerDateTime, pair.Value.sentAt.AddDays(1d));

                    // A friend index of int.MinValue means no in-app friend matched the sender,
                    // and the avatar is then left untouched.
                    int friendIndex = Main.ISocial.IGetInAppInfoIndex(Extension.ToLong(pair.Value.senderId));
                    mail.fcaebook.FBIcon.gameObject.SetActive(true);
                    mail.fcaebook.UnitIconFB.gameObject.SetActive(true);
                    // The avatar texture needs a material; it is created once per cell and kept
                    // when the cell is reused.
                    if (mail.fcaebook.UnitIconFB.material == null)
                    {
                        mail.fcaebook.UnitIconFB.material = new Material(Shader.Find("Unlit/Transparent Colored"));
                    }

                    // When logged in, the placeholder icon is hidden, and the friend's avatar is
                    // shown at the placeholder's scale if one is available. When logged out, the
                    // avatar texture is hidden and the placeholder stays.
                    if (Main.ISocial.IIsLogin)
                    {
                        mail.fcaebook.FBIcon.gameObject.SetActive(false);
                        if (friendIndex != int.MinValue && Main.ISocial.IFriendInApp_Info[friendIndex].Avatar != null)
                        {
                            mail.fcaebook.UnitIconFB.mainTexture = Main.ISocial.IFriendInApp_Info[friendIndex].Avatar;
                            mail.fcaebook.UnitIconFB.cachedTransform.localScale = mail.fcaebook.FBIcon.cachedTransform.localScale;
                        }
                    }
                    else
                    {
                        mail.fcaebook.UnitIconFB.gameObject.SetActive(false);
                    }

                    // The click handler reads these ids to claim the right gift.
                    mail.fcaebook.messageId = pair.Value.messageId;
                    mail.fcaebook.GameID = pair.Value.GameID;
                    lastIndex = mailIndex;
                    mailIndex++;
                }

                for (int i = lastIndex + 1; i < _content._mails.Count; i++)
                {
                    _content._mails[i].Root.SetActive(false);
                }
                _content.EmptyHint.cachedGameObject.SetActive(false);
                _content.InviteHint.cachedGameObject.SetActive(false);
                _content.FriendCountHint.cachedGameObject.SetActive(true);
                // Shows the status of flag 20024 against a fixed cap of 100.
                _content.FriendCountHint.text = string.Format("{0} / {1}", Main.SaveData.FlagS.GetFlagT_Info(20024).EvntStatus, 100);
                _content.FixDragPanelBug(lastIndex);
                _content.MailGrid.Reposition();
            }
            catch (Exception exception)
            {
                UnityEngine.Debug.LogException(exception);
            }
        }
    }

    private partial class __AlliaceMail
    {
        /// <summary>
        /// Root of the alliance cell's scene objects; it stays null when the constructor gets a
        /// null root.
        /// </summary>
        private UnityEngine.GameObject _root;

        private UISprite _AllianceBG;
        private UISprite _AlliacemailBaseSprite;
        private UILabel _AllianceMemberName;
        private UISprite _AllianceMemberIcon;
        private UISprite _AllianceMemberIconBackground;
        private UITexture _AllianceMemberFB;
        private UILabel _AllianceMemberLevel;
        private UILabel _AllianceMemberDragonLV;
        private UISprite _AllianceMemberDragonIcon;
        private UISprite _AllianceMemberFourStarIcon;
        private UILabel _AllianceMemberGoalNum;
        private UILabel _AllianceMemberGoalInfo;

        private UIButton _AllianceDeleteBtn;
        private UIButtonDelegate _AllianceDeleteBtnDelegate;
        private UILabel _AllianceDeleteBtnLabel;

        private UIButton _AllianceLevyBtn;
        private UIButtonDelegate _AllianceLevyBtnDelegate;
        private UILabel _AllianceLevyBtnLabel;

        private UIButton _AllianceHelperBtn;
        private UIButtonDelegate _AllianceHelperBtnDelegate;
        private UILabel _AllianceHelperBtnLabel;

        private UIButtonDelegate _AllianceHelperBuy;
        private UILabel _HelperTimeLabel;

        private UIButtonDelegate _AllianceHelper;
        private UISprite _AllianceHelperIcon;
        private UILabel _AllianceHelperLabel;
        private UILabel _AllianceHelperName;
        private UILabel _AllianceHelperGoalInfo;
        private UILabel _AllianceHelperGoalNum;

        /// <summary>
        /// Position of the member this cell shows; it is set by the code that fills the cell.
        /// </summary>
        public int AlliaceMemberIndex;

        public bool isDelete;

        /// <summary>
        /// Static, so every alliance cell shares this one helper state.
        /// </summary>
        private static __AlliaceMail.HelperCell _HelpStatus;

        public event UI_MailBox.__AlliaceMailEventHandler LevyClick;

        public event UI_MailBox.__AlliaceMailEventHandler DeleteClick;

        /// <summary>
        /// Subscribes the cell's three buttons once, when the cell is built. A null root is logged
        /// and leaves the cell without wiring.
        /// </summary>
        public __AlliaceMail(UnityEngine.GameObject cellRoot)
        {
            if (cellRoot == null)
            {
                UnityEngine.Debug.LogError("Argument \"cellRoot\" can not be null!");
                return;
            }

            _root = cellRoot;

            // Only a NullReferenceException from a missing child widget is caught and logged; any
            // handlers subscribed before it stay in place.
            try
            {
                AllianceDeleteBtnDelegate.OnClick_Event += OnDeleteClick;
                AllianceLevyBtnDelegate.OnClick_Event += OnLevyClick;
                AllianceHelperBtnDelegate.OnClick_Event += OnHelperClick;

                // The helper icon always starts on sprite "P036".
                GlobalFunction.SetSprite(AllianceHelperIcon, "P036", string.Empty);
            }
            catch (NullReferenceException exception)
            {
                UnityEngine.Debug.LogException(exception);
            }
        }

        public UnityEngine.GameObject Root
        {
            get
            {
                return _root;
            }
        }
    }
}
