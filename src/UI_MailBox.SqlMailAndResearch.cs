/*
 * Handles three parts of the mailbox screen: the results of claiming server-side mails, the 30-day
 * cumulative login reward panel, and the research tab. Claim results mark each cached mail, credit
 * its items and gather one reward animation list that is shown once at the end.
 * Refresh_30DayLoginInfo reads table parameters and save flags to draw progress, claim marks and
 * reward icons. It also fills the per-slot arrays (check days, drop IDs, general/equip/mix flags)
 * and the two flag objects that the click handlers later read. That makes it a required first
 * call. OnGet30DayLoginRewardClick stores the clicked slot in m_iGetIdx, which the reward
 * animation and the item info panel read afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UI_MailBox : UIBase
{
    #region SQL mail functions
    /// <summary>
    /// Keeps the array the server sent as the mail list that GiveSqlMailItem searches by serial
    /// number.
    /// </summary>
    public void InitSqlMail(RNet_SqlMailMessage[] DataAy)
    {
        RawSqlMails = new RNet_SqlMailMessage[DataAy.Length];
        RawSqlMails = DataAy;
    }

    /// <summary>
    /// Applies claim results: RowIDAy and StateAy are parallel, one state per mail serial number,
    /// while the two item arrays are parallel with each other and are not indexed by the mail. Each
    /// matching mail whose state is 0 therefore credits every valid entry of the item arrays.
    /// </summary>
    public void GiveSqlMailItem(int[] RowIDAy, int[] StateAy, int[] AllItemIDAy, int[] AllItemNumsAy)
    {
        int MailIndex = 0;
        List<RNet_Reward_Treasure> TreasureAnime = new List<RNet_Reward_Treasure>(); // 集合播放動畫資料
        // Each row ID is compared with every cached mail, so the work is rows times mails, and
        // duplicate serial numbers are all updated.
        for (int i = 0; i < RowIDAy.Length; i++)
        {
            for (int j = 0; j < RawSqlMails.Length; j++)
            {
                if (RawSqlMails[j].SerialNo == RowIDAy[i])
                {
                    MailIndex = 0;
                    // State 0 is a successful claim and state 2 an expired mail; any other state
                    // leaves MailState unchanged and credits nothing.
                    if (StateAy[i] == 0)
                    {
                        // Entries with a non-positive ID or count are skipped, so padding zeros in
                        // the arrays are harmless.
                        for (int k = 0; k < AllItemIDAy.Length; k++)
                        {
                            if (AllItemIDAy[k] <= 0)
                            {
                                continue;
                            }
                            if (AllItemNumsAy[k] <= 0)
                            {
                                continue;
                            }

                            // The item is credited locally before the animation entry is built, so
                            // inventory is updated even if no animation is shown.
                            GlobalFunction.AddCommItem((ushort)AllItemIDAy[k], AllItemNumsAy[k], true);

                            ItemData Data = Main.TableManager.GetItemData((ushort)AllItemIDAy[k]);
                            // Species 11 and 17 get one animation entry per unit with count 1,
                            // other species one entry with the full count; for example an item of
                            // species 17 with count 3 adds three entries.
                            switch (Data.Species)
                            {
                                case 11:
                                case 17:
                                    for (int m = 0; m < AllItemNumsAy[k]; m++)
                                    {
                                        TreasureAnime.Add(InitShowTreasureAnime(AllItemIDAy[k], 1));
                                    }
                                    break;

                                default:
                                    TreasureAnime.Add(InitShowTreasureAnime(AllItemIDAy[k], AllItemNumsAy[k]));
                                    break;
                            }
                        }

                        // MailState 1 is what marks the mail as claimed for the list UpdateContent
                        // rebuilds below.
                        RawSqlMails[j].MailState = 1; // 領取成功
                    }
                    else if (StateAy[i] == 2)
                    {
                        GlobalFunction.MessageBox("訊息", "領取失敗, 信件已失效");
                        RawSqlMails[j].MailState = 2; // 信件失效
                    }

                    // SqlMailCache maps a serial number to an index in _Sqlmails; the claim button
                    // is hidden only for state 0 and only when the mail has a cached list entry.
                    if (SqlMailCache.TryGetValue(RowIDAy[i], out MailIndex))
                    {
                        if (StateAy[i] == 0)
                        {
                            GlobalFunction.SetActiveCarefully(_Sqlmails[MailIndex].message.MessageBtn.gameObject, false);
                        }
                    }
                }
            }
        }
        
        // All rewards from every row are shown together in one message box, and nothing is shown
        // when no valid item was credited.
        if (TreasureAnime.Count > 0)
        {
            GlobalFunction.MessageBox(TreasureAnime.ToArray(), true);
        }
        // The list is refreshed and the grid repositioned even when no row matched, so hidden
        // buttons and changed states are laid out again.
        UpdateContent();
        MailGrid.Reposition();
    }

    /// <summary>
    /// Builds one reward-box entry for an item: ChestKind is fixed, Kind is chosen from the item
    /// species and Num is usually the count passed in.
    /// </summary>
    private RNet_Reward_Treasure InitShowTreasureAnime(int ItemID, int ItemNus)
    {
        RNet_Reward_Treasure Treasure = new RNet_Reward_Treasure();
        Treasure.ChestKind = 2; // 獎勵寶箱類型普通
        Treasure.ID = GlobalFunction.Int_To_Ushort(ItemID);

        // 道具初始化
        ItemData CurItemData = Main.TableManager.GetItemData(Treasure.ID);
        byte CurItemSpecies = CurItemData.Species;
        ushort CurItemParm1 = Main.TableManager.GetItemData(Treasure.ID).Parm1;
        LevelData CurCastleLvData = Main.TableManager.GetLevelData(Main.SaveData.CastleLv);
        // A species not listed here leaves Kind and Num unassigned on the new object.
        switch (CurItemSpecies)
        {
            case 1: // 資源類道具

                Treasure.Kind = 2;  // 獎勵寶箱類型

                // For species 1 and 2, Parm1 chooses how the count is read: 1 is an absolute
                // amount, 2 a percentage of the current castle level's cap; another Parm1 leaves
                // Num unassigned.
                switch (CurItemParm1)
                {
                    case 1:
                        Treasure.Num = ItemNus;
                        break;
                    case 2:
                        // Percentage example: ItemNus 50 with foodmax 10000 gives 50 * 0.01 *
                        // 10000 = 5000; fractions are truncated toward zero.
                        Treasure.Num = (int)Math.Truncate(ItemNus * 0.01 * CurCastleLvData.foodmax);
                        break;
                }
                break;

            case 2: // 金屬類道具

                Treasure.Kind = 3;  // 獎勵寶箱類型

                switch (CurItemParm1)
                {
                    case 1:
                        Treasure.Num = ItemNus;
                        break;
                    case 2:
                        Treasure.Num = (int)Math.Truncate(ItemNus * 0.01 * CurCastleLvData.stonemax);
                        break;
                }
                break;

            case 3:

                Treasure.Kind = 4;  // 獎勵寶箱類型
                Treasure.Num = ItemNus;
                break;

            case 4:

                Treasure.Kind = 5;
                Treasure.Num = ItemNus;
                break;

            // These species and 18 and 20 below all share Kind 1 with the count unchanged.
            case 8:
            case 9:
            case 11:
            case 12:
            case 13:
            case 14:
            case 17:
                Treasure.Kind = 1;  // 獎勵寶箱類型
                Treasure.Num = ItemNus;
                break;

            case 18:

                Treasure.Kind = 1;  //獎勵寶箱類型
                Treasure.Num = ItemNus;
                break;

            case 20:
                Treasure.Kind = 1;
                Treasure.Num = ItemNus;
                break;
        }
        
        return Treasure;
    }
    #endregion

    #region 30天登入獎勵

    /// <summary>
    /// Redraws the whole 30-day login reward panel. The three parameter rows give six reward slots,
    /// each with a day threshold (N1 or N3) and a drop item ID (N2 or N4). The login day count and
    /// the count of rewards already given come from save flags 10047 and 10048. The filled arrays
    /// and flags are what the click and animation handlers read.
    /// </summary>
    public void Refresh_30DayLoginInfo()
    {
        Pnl_DailyIcon.gameObject.SetActive(true);
        Pnl_DailyBG.gameObject.SetActive(true);
        Pnl_DailyBar.gameObject.SetActive(true);
        
        // Slot order is rd100.N1, rd100.N3, rd200.N1, rd200.N3, rd300.N1, rd300.N3, and this same
        // order is used for the labels, the progress bar and m_i30DayCheckDay.
        RParm rd100 = Main.TableManager.GetParm(238); // 登入獎勵1
        RParm rd200 = Main.TableManager.GetParm(239); // 登入獎勵2
        RParm rd300 = Main.TableManager.GetParm(240); // 登入獎勵3

        RibbonLabel[0].text = string.Format(CONSTSTRING.UI_MAILBOX_LOGIN_DAYS_FORMAT, rd100.N1); // 第1個獎勵
        RibbonLabel[1].text = string.Format(CONSTSTRING.UI_MAILBOX_LOGIN_DAYS_FORMAT, rd100.N3); // 第2個獎勵  
        RibbonLabel[2].text = string.Format(CONSTSTRING.UI_MAILBOX_LOGIN_DAYS_FORMAT, rd200.N1); // 第3個獎勵  
        RibbonLabel[3].text = string.Format(CONSTSTRING.UI_MAILBOX_LOGIN_DAYS_FORMAT, rd200.N3); // 第4個獎勵
        RibbonLabel[4].text = string.Format(CONSTSTRING.UI_MAILBOX_LOGIN_DAYS_FORMAT, rd300.N1); // 第5個獎勵
        RibbonLabel[5].text = string.Format(CONSTSTRING.UI_MAILBOX_LOGIN_DAYS_FORMAT, rd300.N3); // 第6個獎勵

        // The flag objects are kept in fields because OnGet30DayLoginRewardClick reads their
        // EvntStatus later.
        if (m_rdbf30DayFlag == null)
        {
            m_rdbf30DayFlag = new RDBFlagTmpType();
        }
        // 取得 30 天累積登入旗標 ID = 10047
        int cumulativeLoginFlagID = 10047;

        //目前的天數
        int AddDay = 0;

        if (cumulativeLoginFlagID >= 10000)
        {
            int cumulativeLoginFlagIdx = Main.SaveData.FlagS.FindFlagT_Idx(cumulativeLoginFlagID);
            // The flag's EvntStatus holds the number of login days counted so far.
            if (Main.SaveData.FlagS.GetFlag_Temporary(cumulativeLoginFlagIdx, out m_rdbf30DayFlag, false) == true)
            {
                AddDay = m_rdbf30DayFlag.EvntStatus;
            }
            else
            {
                // A missing flag is treated as the first day.
                AddDay = 1;
            }

            // 若大於30天就直接 = 30
            if (AddDay > 30)
            {
                AddDay = 30;
            }

            // 上方新增的天數
            DayTimesLabel.text = string.Format(CONSTSTRING.UI_MAILBOX_LOGIN_AddDAY_FORMAT, AddDay);
            

            // At 25 days or more the bar is drawn full without summing segments.
            if (AddDay >= 25)
            {
                Slider_DailyBar.sliderValue = 1;
            }
            else
            {
                // The bar is summed day by day: each day index i below AddDay adds the segment
                // width of the threshold interval it falls in, and days at or past rd300.N3 add
                // nothing. For example, with rd100.N1 = 3, rd100.N3 = 7 and AddDay = 5, days 0 to
                // 2 add m_fGiveDayBarValue[0] three times and days 3 and 4 add
                // m_fGiveDayBarValue[1] twice.
                float barpoint = 0.0f;
                for (int i = 0; i < AddDay; i++)
                {
                    if (i < rd100.N1)
                    {
                        barpoint += m_fGiveDayBarValue[0];
                    }
                    else if (i >= rd100.N1 && i < rd100.N3)
                    {
                        barpoint += m_fGiveDayBarValue[1];
                    }
                    else if (i >= rd100.N3 && i < rd200.N1)
                    {
                        barpoint += m_fGiveDayBarValue[2];
                    }
                    else if (i >= rd200.N1 && i < rd200.N3)
                    {
                        barpoint += m_fGiveDayBarValue[3];
                    }
                    else if (i >= rd200.N3 && i < rd300.N1)
                    {
                        barpoint += m_fGiveDayBarValue[4];
                    }
                    else if (i >= rd300.N1 && i < rd300.N3)
                    {
                        barpoint += m_fGiveDayBarValue[5];
                    }
                }

                // Each threshold already reached adds a further fixed 0.0943; continuing the
                // example above, AddDay 5 reaches only rd100.N1, so one step is added.
                if (AddDay >= rd100.N1)
                {
                    barpoint += 0.0943f;
                }
                if (AddDay >= rd100.N3)
                {
                    barpoint += 0.0943f;
                }
                if (AddDay >= rd200.N1)
                {
                    barpoint += 0.0943f;
                }
                if (AddDay >= rd200.N3)
                {
                    barpoint += 0.0943f;
                }
                if (AddDay >= rd300.N1)
                {
                    barpoint += 0.0943f;
                }
                if (AddDay >= rd300.N3)
                {
                    barpoint += 0.0943f;
                }

                Slider_DailyBar.sliderValue = barpoint;
            }
        }

        //剩餘天數
        DateTime mTime = Main.SaveData.LoginMonthTime.AddDays(29);
        // The period ends 29 days after LoginMonthTime; a gap of zero or less shows the last-day
        // text instead of a count.
        int lefttime = GlobalFunction.DateTimeToTimeGapDay(GlobalFunction.ServerDateTime, mTime);
        if (lefttime > 0)
        {
            LeftTimesLabel.text = string.Format(CONSTSTRING.UI_MAILBOX_LOGIN_15DAY_LEFT_TO_COMPLITE, lefttime); // 距離完成剩餘天數
        }
        else
        {
            LeftTimesLabel.text = CONSTSTRING.UI_MAILBOX_LOGIN_LAST_DAY_IS_TODAY; // 今天是最後一天
        }

        //設定寶物清單
        m_usRDItemID[0] = (ushort)rd100.N2;
        // N2 and N4 of each row are drop item IDs, cast to ushort, and are looked up in the drop
        // table for the icons below.
        m_usRDItemID[1] = (ushort)rd100.N4;
        m_usRDItemID[2] = (ushort)rd200.N2;
        m_usRDItemID[3] = (ushort)rd200.N4;
        m_usRDItemID[4] = (ushort)rd300.N2;
        m_usRDItemID[5] = (ushort)rd300.N4;

        // GiveCount is the number of slots already claimed, and slots are claimed strictly in
        // order. Unlike the login flag, the lookup result is not checked, so GiveCount is whatever
        // EvntStatus the flag object holds afterwards.
        if (m_rdbf30DayGiveCountFlag == null)
        {
            m_rdbf30DayGiveCountFlag = new RDBFlagTmpType();
        }
        // 取得 30 天累積登入已贈送寶物旗標 ID = 10048
        int cumulativeLoginGiveCountFlagID = 10048;
        int GiveCount = 0;

        if (cumulativeLoginGiveCountFlagID >= 10000)
        {
            int cumulativeLoginGiveCountFlagIdx = Main.SaveData.FlagS.FindFlagT_Idx(cumulativeLoginGiveCountFlagID);
            Main.SaveData.FlagS.GetFlag_Temporary(cumulativeLoginGiveCountFlagIdx, out m_rdbf30DayGiveCountFlag, false);
            GiveCount = m_rdbf30DayGiveCountFlag.EvntStatus;
        }

        // Each of the six slots is handled in turn: its threshold is stored, the claim marks and
        // glow are set, the ribbon is coloured, and then its reward icon is built from the drop
        // table.
        for (int i = 0, maxCount = m_usRDItemID.Length; i < maxCount; i++)
        {
            if (i == 0)
            {
                m_i30DayCheckDay[i] = rd100.N1;
            }
            else  if (i == 1)
            {
                m_i30DayCheckDay[i] = rd100.N3;
            }
            else if (i == 2)
            {
                m_i30DayCheckDay[i] = rd200.N1;
            }
            else if (i == 3)
            {
                m_i30DayCheckDay[i] = rd200.N3;
            }
            else if (i == 4)
            {
                m_i30DayCheckDay[i] = rd300.N1;
            }
            else if (i == 5)
            {
                m_i30DayCheckDay[i] = rd300.N3;
            }
            // The glow is turned off first so that only the one slot that is claimable now ends up
            // showing it.
            ReceiveEffect[i].SetActive(false);
            // Slots below GiveCount are already claimed and show a check mark.
            if (i < GiveCount)
            {
                CheckGift[i].gameObject.SetActive(true);
            }
            else
            {
                // Only the next unclaimed slot can glow, and only once the login days reach its
                // threshold; the slots after it stay plain even if their thresholds are also
                // reached.
                if (i == GiveCount && AddDay >= m_i30DayCheckDay[i])
                {
                    // The particle is fetched once per slot and kept in m_objEffect, so later
                    // refreshes reuse it instead of getting a new one.
                    if (m_objEffect[i, 0] == null)
                    {
                        m_objEffect[i, 0] = Main.ParticleManager.GetParticle("GOD");
                        m_objEffect[i, 0].transform.parent = ReceiveEffect[i].transform;
                        m_objEffect[i, 0].transform.localPosition = Vector3.zero;
                        m_objEffect[i, 0].transform.localScale = Vector3.one;
                    }
                    m_objEffect[i, 0].SetActive(true);
                    ReceiveEffect[i].SetActive(true);
                    GiftIconTweener[i].enabled = true;
                }
                CheckGift[i].gameObject.SetActive(false);
            }

            // The last slot's ribbon is never recoloured.
            if (i < maxCount - 1)
            {
                if (AddDay < m_i30DayCheckDay[i])
                {
                    RibbonBG[i].color = m_cNotReachColor;
                }
                else
                {
                    RibbonBG[i].color = m_cReachColor;
                }
            }

            // A drop ID of 0 in the result means no drop data, and the slot's icon widgets are
            // left as they were.
            RDropItemData dropItemData = Main.TableManager.GetDropItemData(m_usRDItemID[i]);
            if (dropItemData.ID != 0)
            {
                for (int j = 0, maxTime = dropItemData.DropItemInfo.Length; j < maxTime; j++)
                {
                    ItemData mItemData = Main.TableManager.GetItemData(dropItemData.DropItemInfo[j].ContentID);
                    
                    // An invalid first entry hides the icon; an invalid later entry is ignored, so
                    // the display set up for entry 0 stays.
                    if (mItemData.ID == 0 || mItemData.Name == "Unknown")
                    {
                        // id = 0 的話 第一筆就隱藏
                        if (j == 0)
                        {
                            m_objGiftIcon[i].gameObject.SetActive(false);
                        }
                        // else 第二筆 以後就結束 因為database 填0 DropItemInfo 還是會塞進去 長度變2 所以判斷到這裡避免重複
                    }
                    else
                    {
                        // A second valid entry turns the slot into a mixed package: the
                        // single-item widgets are hidden, a package sprite is chosen by slot (0, 1
                        // to 3, or 4 and 5) and the loop stops. This also overrides what entry 0
                        // set up.
                        if (j > 0 && dropItemData.DropItemInfo[j].ContentID > 0)
                        {
                            NumLabel[i].gameObject.SetActive(false);
                            EQstar[i, 0].gameObject.SetActive(false);
                            EQstar[i, 1].gameObject.SetActive(false);
                            EQstar[i, 2].gameObject.SetActive(false);
                            EQBG[i].gameObject.SetActive(false);
                            EQBG2[i].gameObject.SetActive(false);
                            EQBG3[i].gameObject.SetActive(false);
                            // m_MixItem is what sends a click on this slot to the online store.
                            m_MixItem[i] = true;

                            if (i == 0)
                            {
                                GlobalFunction.SetSprite(GiftIcon[i], UI_FoundTreasure.ICON2_SPRITE_NANE_SALE015, string.Empty); // 15月爽卡
                            }
                            else if (i > 0 && i < 4)
                            {
                                GlobalFunction.SetSprite(GiftIcon[i], UI_FoundTreasure.ICON2_SPRITE_NANE_P223, string.Empty); // 月卡
                            }
                            else
                            {
                                GlobalFunction.SetSprite(GiftIcon[i], UI_FoundTreasure.ICON2_SPRITE_NANE_P224, string.Empty); // 爽卡
                            }
                            GiftIcon[i].MakePixelPerfect();
                            break;
                        }
                        // The per-slot flags are reset before the species switch sets them, so a
                        // slot keeps no flags from an earlier refresh.
                        m_MixItem[i] = false;

                        m_isGeneral[i] = false;
                        m_isEquipOrItem[i] = false;

                        //判斷額外顯示如果是兩種以上道具 只顯示packagename
                        int IconCount = 0;
                        // For IDs 20005 and 20006 the drop Value is a percentage, converted to a
                        // quantity of food or stone; Value 150 becomes 1.5 before conversion.
                        // Other IDs use Value as the count.
                        switch (dropItemData.DropItemInfo[j].ContentID)
                        {
                            case 20005:
                                GlobalFunction.ResourcePercentageToQuantity(ResourceTypes.Food, (float)dropItemData.DropItemInfo[j].Value / 100, out IconCount);
                                break;
                            case 20006:
                                GlobalFunction.ResourcePercentageToQuantity(ResourceTypes.Stone, (float)dropItemData.DropItemInfo[j].Value / 100, out IconCount);
                                break;
                            case 20003:
                                IconCount = dropItemData.DropItemInfo[j].Value;
                                break;
                            default:
                                IconCount = dropItemData.DropItemInfo[j].Value;
                                break;
                        }

                        // A count of 1 or less hides the number label.
                        if (IconCount > 1)
                        {
                            NumLabel[i].text = IconCount.ToString();
                            NumLabel[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            NumLabel[i].gameObject.SetActive(false);
                        }

                        // GeneralName is checked for null here, but the species 17 case below uses
                        // it without a check.
                        if (GeneralName[i] != null)
                        {
                            GeneralName[i].gameObject.SetActive(false);
                        }

                        switch (mItemData.Species)
                        {
                            case 12:
                            {
                                //裝備
                                m_objGiftIcon[i].gameObject.SetActive(true);

                                // The equipment case shows EQBG and EQBG2 and hides EQBG3, and
                                // SetEqiStarAndBG then fills the stars, icon and background.
                                EQBG[i].gameObject.SetActive(true);
                                EQBG2[i].gameObject.SetActive(true);
                                EQBG3[i].gameObject.SetActive(false);

                                GlobalFunction.SetEqiStarAndBG(mItemData.ID, true, EQstar[i, 0], EQstar[i, 1], EQstar[i, 2],
                                    GiftIcon[i], EQBG[i], (UILabel)null);
                                // Only slots 0 to 3 mark equipment as openable in the item info
                                // panel.
                                if (i < 4)
                                {
                                    m_isEquipOrItem[i] = true;
                                }
                                break;
                            }
                            case 14:
                            {
                                //機密
                                m_objGiftIcon[i].gameObject.SetActive(true);
                            
                                EQBG[i].gameObject.SetActive(true);
                                EQBG2[i].gameObject.SetActive(false);
                                EQBG3[i].gameObject.SetActive(true);
                                GlobalFunction.SetSprite(GiftIcon[i], mItemData.IconName, string.Empty);
                                GlobalFunction.SetSprite_and_Value_For_Debris(mItemData, null, null, EQBG3[i], EQBG[i], null, null);
                                break;
                            }
                            case 17:
                            {
                                //將領
                                GeneralName[i].gameObject.SetActive(true);
                                // A general hides the slot's ribbon and sets m_isGeneral, so a
                                // click opens the general detail view instead of the item panel.
                                RibbonBG[i].gameObject.SetActive(false);
                                m_objGiftIcon[i].gameObject.SetActive(true);
                                EQBG[i].gameObject.SetActive(false);
                                EQBG2[i].gameObject.SetActive(false);
                                EQBG3[i].gameObject.SetActive(false);
                                GlobalFunction.SetGeneralStyle(mItemData.Parm2, null, null, null, null, null, null, GiftIcon[i], EQBG[i], GeneralName[i]);
                                m_isGeneral[i] = true;
                                break;
                            }
                            default:
                            {
                                EQBG3[i].gameObject.SetActive(false);
                                m_objGiftIcon[i].gameObject.SetActive(true);
                                GlobalFunction.SetSprite(GiftIcon[i], mItemData.IconName, string.Empty);
                                GiftIcon[i].MakePixelPerfect();

                                if (mItemData.Species == 13)
                                {
                                    //生產材料沒有onlinestore圖片 改成材料專用圖
                                    GlobalFunction.ItemIconChgColor(mItemData.ID, GiftIcon[i], true);
                                }

                                // Only species 9 in this default case opens the item info panel on
                                // click; other species get no detail view.
                                if (mItemData.Species == 9)
                                {
                                    m_isEquipOrItem[i] = true;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles a click on a reward slot. It needs Refresh_30DayLoginInfo to have run first, since
    /// it reads m_i30DayCheckDay, both flag objects and the per-slot flags.
    /// </summary>
    public void OnGet30DayLoginRewardClick(object sender, object e)
    {
        if (sender == null)
        {
            return;
        }

        // The button's Tag is the slot index 0 to 5, and it is kept in m_iGetIdx for the animation
        // and info panel that follow.
        UIButtonDelegate sender_ = (UIButtonDelegate)sender;

        m_iGetIdx = sender_.Tag;

        int GiveDay = m_i30DayCheckDay[m_iGetIdx];
        int LoginDay = m_rdbf30DayFlag.EvntStatus;
        int GiveCount = m_rdbf30DayGiveCountFlag.EvntStatus;

        // The claim is sent only for the next unclaimed slot once its threshold is reached, using
        // the same test that turns on the glow. Any other click shows details for the slot.
        if (m_iGetIdx == GiveCount && LoginDay >= GiveDay)
        {
            Main.NetManage.SendMsg_004_010();
        }
        else
        {
            // The checks are in order: general first, then equipment or item, then mixed package.
            // A slot with none of these flags only closes the info panel.
            if (m_isGeneral[m_iGetIdx])
            {
                //將領
                Main.UIManager.ShowGameUI(77, true, false);

                //正常只會有一筆資料 取0
                int ID = Main.TableManager.GetDropItemData(m_usRDItemID[m_iGetIdx]).DropItemInfo[0].ContentID;
                // The general's ID comes from the first drop entry's ContentID.
                Main.UIManager.UIGeneralDetail.SetGeneralDetail(ID);
                OnClick_CloseItemInfo(BtnDlg_30dEQ_CloseInfo, null);
                return;
            }
            if (m_isEquipOrItem[m_iGetIdx])
            {
                //裝備或道具
                OnClick_OpenItemInfo(sender, null);
                return;
            }

            //關掉詳細裝備的tip
            OnClick_CloseItemInfo(BtnDlg_30dEQ_CloseInfo, null);

            //混合物跳轉到onlineStore
            if (m_MixItem[m_iGetIdx])
            {
                // When the store UI does not exist yet, it is shown and closed again so that the
                // manager creates it before CurSelectProduct is set.
                if (Main.UIManager.UIOnlineStore == null)
                {
                    Main.UIManager.ShowGameUI(13, true, false);
                    Main.UIManager.CloseGameUI(13);
                }
                // The slot's drop ID is used as the store product's item ID before screen 37 is
                // opened.
                Main.UIManager.UIOnlineStore.CurSelectProduct.ItemID = m_usRDItemID[m_iGetIdx];
                Main.UIManager.ShowGameUI(37, false);
            }
        }
    }

    /// <summary>
    /// Shows the reward for the slot last clicked. Every entry gets the chest kind of the slot
    /// group (slot 0, slots 1 to 3, slots 4 and 5), the same grouping that chooses the package
    /// sprites in Refresh_30DayLoginInfo.
    /// </summary>
    public void Show30DayLoginRewardAnim(RNet_Reward_Treasure[] TreasureS)
    {
        for(int i = 0, max = TreasureS.Length; i < max; i++)
        {
            if (m_iGetIdx == 0)
            {   //第一點比較特別 特殊卡片取名為ICON2_SPRITE_NANE_SALE015
                TreasureS[i].ChestKind = 3;
            }
            else if(m_iGetIdx > 0 && m_iGetIdx < 4)
            {   //月卡
                TreasureS[i].ChestKind = 2;
            }
            else
            {   //爽卡
                TreasureS[i].ChestKind = 1;
            }
        }
        GlobalFunction.MessageBox(TreasureS, true, false, false);
        // The icon tween is put back to its start scale and disabled, so the claimed slot stops
        // pulsing.
        GiftIconTweener[m_iGetIdx].transform.localScale = GiftIconTweener[m_iGetIdx].from;
        GiftIconTweener[m_iGetIdx].enabled = false;
    }

    /// <summary>
    /// Fills and shows the detail panel for the slot in m_iGetIdx, using only the first drop entry.
    /// </summary>
    private void OnClick_OpenItemInfo(object Sender, object e)
    {
        RDropItemData dropItemData = Main.TableManager.GetDropItemData(m_usRDItemID[m_iGetIdx]);

        // A null entry list or an invalid first item returns without changing the panel.
        if (dropItemData.DropItemInfo == null)
        {
            return;
        }

        ItemData mItemData = Main.TableManager.GetItemData(dropItemData.DropItemInfo[0].ContentID);

        if (mItemData.ID == 0 || mItemData.Name == "Unknown")
        {
            return;
        }
        // StackNum is set from the drop Value through a byte cast, so only values 0 to 255 are
        // kept as they are.
        mItemData.StackNum = (byte)dropItemData.DropItemInfo[0].Value;
        // Species 12 uses the equipment layout with the info label hidden; species 9 uses the item
        // layout; any other species closes the panel.
        if (mItemData.Species == 12)
        {
            GlobalFunction.SetEqiStarAndBG(mItemData.ID, Sprite_30dEQ_Star1, Sprite_30dEQ_Star2, Sprite_30dEQ_Star3, Sprite_30dEQ_Icon, Sprite_30dEQ_IconBG);
            GlobalFunction.SetSprite_and_Value_For_Equipment(mItemData, Lbl_30dEQ_Name, Sprite_30dEQ_PlusAT1, Sprite_30dEQ_PlusArrow1, Sprite_30dEQ_PlusAT2, Sprite_30dEQ_PlusAT3, Sprite_30dEQ_PlusArrow2, Sprite_30dEQ_PlusAT4, Lbl_30dEQ_PlusAT1, Lbl_30dEQ_PlusAT2, Lbl_30dEQ_Desr);
            Lbl_30dEQ_Info.gameObject.SetActive(false);
        }
        else if (mItemData.Species == 9)
        {
            GlobalFunction.SetItemAndBG(mItemData.ID, Sprite_30dEQ_Star1, Sprite_30dEQ_Star2, Sprite_30dEQ_Star3, Sprite_30dEQ_Icon, Sprite_30dEQ_IconBG);
            GlobalFunction.SetSprite_and_Value_For_Item(mItemData, Lbl_30dEQ_Name, Lbl_30dEQ_Info, Sprite_30dEQ_PlusAT1, Sprite_30dEQ_PlusArrow1, Sprite_30dEQ_PlusAT2, Sprite_30dEQ_PlusAT3, Sprite_30dEQ_PlusArrow2, Sprite_30dEQ_PlusAT4, Lbl_30dEQ_PlusAT1, Lbl_30dEQ_PlusAT2, Lbl_30dEQ_Desr);
        }
        else
        {
            OnClick_CloseItemInfo(BtnDlg_30dEQ_CloseInfo, null);
            return;
        }
        // The panel is shown only after one of the two layouts has filled it.
        GlobalFunction.SetActiveCarefully(Pnl_30dEQ.cachedGameObject, true);
    }
    private void OnClick_CloseItemInfo(object Sender, object e)
    {
        // The panel's position is reset to z = -15 each time it is closed.
        Pnl_30dEQ.cachedTransform.localPosition = new Vector3(0, 0, -15);
        GlobalFunction.SetActiveCarefully(Pnl_30dEQ.cachedGameObject, false);
    }

    /// <summary>
    /// Closes the panel only when it is visible in the hierarchy, so a press while it is hidden
    /// does nothing.
    /// </summary>
    private void OnPress_CloseItemInfo(object Sender, object e)
    {
        if (Pnl_30dEQ.cachedGameObject.activeInHierarchy == true)
        {
            OnClick_CloseItemInfo(BtnDlg_30dEQ_CloseInfo, null);
        }
    }
    #endregion
    // 研究用頁籤
    private class __ResearchTab : __ITab
    {
        /// <summary>
        /// The owning mailbox, whose widgets, buttons and table values this tab reads and writes.
        /// </summary>
        private UI_MailBox _content;

        #region Base Functions
        /// <summary>
        /// Attaches the OK and refresh handlers to the mailbox's shared buttons and writes the
        /// refresh label with Table_Research_N2.
        /// </summary>
        public __ResearchTab(UI_MailBox content)
        {
            _content = content;
            _content.Btn_ChooseOk_Delegate.OnClick_Event += OnChooseResearchOkClick;
            _content.Btn_Refresh_Delegate.OnClick_Event += OnRefreshResearchClick;
            _content.Label_Refresh.text = string.Format(CONSTSTRING.UI_MAILBOX_RESEARCH_REFRESH, _content.Table_Research_N2);
        }

        /// <summary>
        /// Redraws each research entry from save data and then, for the normal kind, moves a chosen
        /// entry onto the OK button.
        /// </summary>
        public void UpdateContent()
        {
            // Save entry i is shown in _Researches[i + 1], so _Researches needs at least one more
            // element than ResearchID.ID.
            for (int i = 0; i < Main.SaveData.ResearchID.ID.Length; i++)
            {

                ItemData itemData = Main.TableManager.GetItemData(Main.SaveData.ResearchID.ID[i]);
                GlobalFunction.SetSprite(_content._Researches[i + 1].Sprite_ItemIcon, itemData.IconName, string.Empty);
                _content._Researches[i + 1].Sprite_ItemIcon.MakePixelPerfect();
                _content._Researches[i + 1].Sprite_ItemIcon.color = Color.white;

                // The scale is read after MakePixelPerfect, and each species branch then sets its
                // scale factor (0.9, 0.85 or 0.5) and its vertical offset.
                Vector3 _localScaleCopy = _content._Researches[i + 1].Sprite_ItemIcon.cachedTransform.localScale;
                if (itemData.Species == 1 || itemData.Species == 3)//資源類
                {
                    _content._Researches[i + 1].Sprite_ItemIcon.cachedTransform.localScale = new Vector3(_localScaleCopy.x * 0.9f, _localScaleCopy.y * 0.9f, 1);
                    _content._Researches[i + 1].Sprite_ItemIcon.cachedTransform.localPosition = new Vector3(0, -20, -1);
                }
                else if (itemData.Species == 2)//金屬
                {
                    _content._Researches[i + 1].Sprite_ItemIcon.cachedTransform.localScale = new Vector3(_localScaleCopy.x * 0.9f, _localScaleCopy.y * 0.9f, 1);
                    _content._Researches[i + 1].Sprite_ItemIcon.cachedTransform.localPosition = new Vector3(0, -15, -1);
                }
                else if (itemData.Species == 8)
                {
                    _content._Researches[i + 1].Sprite_ItemIcon.cachedTransform.localScale = new Vector3(_localScaleCopy.x * 0.85f, _localScaleCopy.y * 0.85f, 1);
                    _content._Researches[i + 1].Sprite_ItemIcon.cachedTransform.localPosition = new Vector3(0, 51, -1);
                }
                else if (itemData.Species == 9)
                {
                    _content._Researches[i + 1].Sprite_ItemIcon.cachedTransform.localScale = new Vector3(_localScaleCopy.x * 0.5f, _localScaleCopy.y * 0.5f, 1);
                    _content._Researches[i + 1].Sprite_ItemIcon.cachedTransform.localPosition = new Vector3(0, 51, -1);
                }
                else if (itemData.Species == 13)//生產材料
                {
                    GlobalFunction.ItemIconChgColor(itemData.ID, _content._Researches[i + 1].Sprite_ItemIcon, true);
                    _content._Researches[i + 1].Sprite_ItemIcon.cachedTransform.localScale = new Vector3(_localScaleCopy.x * 0.5f, _localScaleCopy.y * 0.5f, 1);
                    _content._Researches[i + 1].Sprite_ItemIcon.cachedTransform.localPosition = new Vector3(0, 51, -1);
                }
                else
                {
                    _content._Researches[i + 1].Sprite_ItemIcon.cachedTransform.localScale = new Vector3(_localScaleCopy.x * 0.9f, _localScaleCopy.y * 0.9f, 1);
                    _content._Researches[i + 1].Sprite_ItemIcon.cachedTransform.localPosition = new Vector3(0, 51, -1);
                }

                _content._Researches[i + 1].Lbl_ItemName.text = itemData.Name; //道具名稱
                _content._Researches[i + 1].Lbl_ItemDesr.text = Main.SaveData.ResearchID.Num[i].ToString(); //道具數量
                _content._Researches[i + 1].Lbl_Goal.text = string.Format(CONSTSTRING.UI_MAILBOX_RESEARCH_GOAL_POINT, _content.GetGoalPoint(Main.SaveData.ResearchID.CastleLv[i])); //目標值

                // The selection colour is applied before the normal-kind pass below clears
                // isChoose.
                _content._Researches[i + 1].SetSelectColor(_content._Researches[i + 1].isChoose);

                //研究權每日限定數量顯示
                int DayLimit = GetDayLimitItemNumber(itemData);
                // A limit of zero or less, including items that match no limit rule, shows no
                // limit text.
                if (DayLimit > 0)
                {
                    _content._Researches[i + 1].Lbl_ITEM_Limit_Number.text = string.Format(CONSTSTRING.UI_MAILBOX_RESEARCH_LIMIT_ITEM_NUM, DayLimit);
                }
                else
                {
                    _content._Researches[i + 1].Lbl_ITEM_Limit_Number.text = string.Empty;
                }
            }

            // Only the normal kind passes a choice to the OK button; the gold kind does nothing
            // here.
            switch (UI_MailBox.CurrentResearchKind)
            {
                case ResearchKind.normal:
                    for (int i = 0; i < Main.SaveData.ResearchID.ID.Length; i++)
                    {
                        if (_content._Researches[i + 1].isChoose)
                        {
                            //新手教學 檢查
                            if (Main.BeginerManager.BeginerCheck(55))
                            {
                                // The beginner guide steps 55 and 56 are handled on each chosen
                                // entry.
                                Main.BeginerManager.BeginerFinish(55);
                            }

                            if (Main.BeginerManager.BeginerCheck(56))
                            {
                                Main.BeginerManager.BeginerDo(56, true);
                            }

                            // Tag carries the item ID and Tag2 the 1-based list index; only Tag2
                            // is sent when OK is clicked. If several entries are chosen, the last
                            // one overwrites the tags.
                            _content.Btn_ChooseOk_Delegate.Tag = (ushort)Main.SaveData.ResearchID.ID[i]; // 傳 伺服器ID
                            _content.Btn_ChooseOk_Delegate.Tag2 = i + 1; // 傳 索引
                            _content.Btn_ChooseOk.gameObject.SetActive(true);
                            // isChoose is cleared, so a second UpdateContent call does not hand
                            // the same entry to the OK button again.
                            _content._Researches[i + 1].isChoose = false;
                        }
                    }
                    break;

                case ResearchKind.gold:
                    break;
            }
            _content.ResearchGrid.Reposition();
        }
        #endregion
        //取出研究每日限定有幾個是物品是可使用數量
        private int GetDayLimitItemNumber(ItemData Idata)
        {
            // Returns how many more items of this kind can be used today: the row's N3 minus the
            // count stored in the matching save flag. A flag with EvntID 0 counts as zero used. No
            // match returns 0.
            int LimitIndex_100_1 = 0, LimitIndex_100_2 = 0, LimitIndex_100_3 = 0, LimitIndex_100_4 = 0;
            int LimitFoodID_150 = 0, LimitMoneyID_150 = 0;
            int LimitFoodID_200 = 0, LimitMoneyID_200 = 0;

            RParm p118_1 = Main.TableManager.GetParm(119);
            LimitIndex_100_1 = p118_1.N2;
            RParm p118_2 = Main.TableManager.GetParm(120);
            LimitIndex_100_2 = p118_2.N2;
            RParm p118_3 = Main.TableManager.GetParm(121);
            LimitIndex_100_3 = p118_3.N2;
            RParm p118_4 = Main.TableManager.GetParm(122);
            LimitIndex_100_4 = p118_4.N2;

            RParm p118_5 = Main.TableManager.GetParm(123);
            LimitFoodID_150 = p118_5.N1;
            LimitMoneyID_150 = p118_5.N2;
            RParm p118_6 = Main.TableManager.GetParm(124);
            LimitFoodID_200 = p118_6.N1;
            LimitMoneyID_200 = p118_6.N2;
            //100
            if (Idata.Species == 12)
            {
                // For species 12, Parm1 is tested against the N2 of rows 119 to 122 in turn, and
                // the first row it does not exceed picks the flag. For example, with row 119 N2 =
                // 10 and N3 = 5, Parm1 8 and flag 20015 at 2 gives 5 - 2 = 3.
                if (Idata.Parm1 <= LimitIndex_100_1)
                {
                    RDBFlagTmpType mflag100 = Main.SaveData.FlagS.GetFlagT_Info(20015/*Flag_100_1_ID*/);
                    int CanUseNum = 0;
                    if (mflag100.EvntID != 0)
                    {
                        CanUseNum = mflag100.EvntStatus;
                    }
                    RParm p118_7 = Main.TableManager.GetParm(119);
                    // Row 119 is read again here for N3; it is the same row that gave
                    // LimitIndex_100_1.
                    return p118_7.N3 - CanUseNum;
                }
                else if (Idata.Parm1 <= LimitIndex_100_2)
                {
                    RDBFlagTmpType mflag200 = Main.SaveData.FlagS.GetFlagT_Info(20016/*Flag_100_2_ID*/);
                    int CanUseNum = 0;
                    if (mflag200.EvntID != 0)
                    {
                        CanUseNum = mflag200.EvntStatus;
                    }
                    RParm p118_8 = Main.TableManager.GetParm(120);
                    return p118_8.N3 - CanUseNum;
                }
                else if (Idata.Parm1 <= LimitIndex_100_3)
                {
                    RDBFlagTmpType mflag300 = Main.SaveData.FlagS.GetFlagT_Info(20017/*Flag_100_3_ID*/);
                    int CanUseNum = 0;
                    if (mflag300.EvntID != 0)
                    {
                        CanUseNum = mflag300.EvntStatus;
                    }
                    RParm p118_9 = Main.TableManager.GetParm(121);
                    return p118_9.N3 - CanUseNum;
                }
                else if (Idata.Parm1 <= LimitIndex_100_4)
                {
                    RDBFlagTmpType mflag300 = Main.SaveData.FlagS.GetFlagT_Info(20018/*Flag_100_4_ID*/);
                    int CanUseNum = 0;
                    if (mflag300.EvntID != 0)
                    {
                        CanUseNum = mflag300.EvntStatus;
                    }
                    RParm p118_10 = Main.TableManager.GetParm(122);
                    return p118_10.N3 - CanUseNum;
                }
            }
            else
            {
                //150
                if (Idata.ID >= LimitFoodID_150 && Idata.ID <= LimitMoneyID_150)
                {
                    // For other species the item ID must lie inside the inclusive range N1 to N2
                    // of row 123, then of row 124, and each row has its own flag and its own N3.
                    RDBFlagTmpType mflag150 = Main.SaveData.FlagS.GetFlagT_Info(20019/*Flag_150_ID*/);
                    int CanUseNum = 0;
                    if (mflag150.EvntID != 0)
                    {
                        CanUseNum = mflag150.EvntStatus;
                    }
                    RParm p118_11 = Main.TableManager.GetParm(123);
                    return p118_11.N3 - CanUseNum;
                }
                //200
                else if (Idata.ID >= LimitFoodID_200 && Idata.ID <= LimitMoneyID_200)
                {
                    RDBFlagTmpType mflag200 = Main.SaveData.FlagS.GetFlagT_Info(20020/*Flag_200_ID*/);
                    int CanUseNum = 0;
                    if (mflag200.EvntID != 0)
                    {
                        CanUseNum = mflag200.EvntStatus;
                    }
                    return Main.TableManager.GetParm(124).N3 - CanUseNum;
                }
            }
            // Species 12 items above every threshold also end here with 0.
            return 0;
        }

        #region UI Events
        /// <summary>
        /// Hides the research panel and makes the alliance tab current before sending the 1-based
        /// index from Tag2 as a byte.
        /// </summary>
        private void OnChooseResearchOkClick(object sender, object e)
        {
            Debug.Log(_content.Btn_ChooseOk_Delegate.Tag);

            _content.ResearchPanel.gameObject.SetActive(false);
            _content._currentTab = _content._AllianceTab;
            Main.NetManage.SendMsg_014_017((byte)_content.Btn_ChooseOk_Delegate.Tag2);
        }

        /// <summary>
        /// Asks for confirmation with the refresh text; only on confirm is the OK button hidden and
        /// the refresh message sent with argument 1. Cancelling changes nothing.
        /// </summary>
        private void OnRefreshResearchClick(object sender, object e)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_RESEARCH_REFRESH_TITLE, string.Format(CONSTSTRING.UI_MAILBOX_RESEARCH_REFRESH_INFO, _content.Table_Research_N2),
                () =>
                {
                    _content.Btn_ChooseOk.gameObject.SetActive(false);
                    Main.NetManage.SendMsg_014_016(1);
                }, null);
        }
        #endregion
    }

    // 聯盟用頁籤
    private partial class __AllianceTab : __ITab
    {
        /// <summary>
        /// The owning mailbox, stored so that the other parts of this partial class can reach its
        /// widgets.
        /// </summary>
        private UI_MailBox _content;
        private bool isFirstLoadFBIcon;

        public __AllianceTab(UI_MailBox content)
        {
            _content = content;
        }
    }
}
