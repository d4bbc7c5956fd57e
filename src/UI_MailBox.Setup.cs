/*
 * Sets up the mail box window when its component awakes. Awake links the components and then runs
 * init. init caches template colours, scales, clip ranges, table parameters and widget names,
 * hooks the tab and button handlers, fills pooled cell lists for the mail, alliance and research
 * grids, and opens the battle-record tab. Any exception during that setup is logged and the window
 * closes. Afterward, FixedUpdate refreshes monthly-pass messages and the refresh time about once a
 * second, RefreshADB and SwitchADB_UI drive a slider group from alliance save data, and
 * TabUnitTable switches the current tab and reloads its content.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public partial class UI_MailBox : UIBase
{
    /// <summary>
    /// Runs StartComponentLinks before init, because init reads component fields such as
    /// Tab1_BattleRecordSprite and MailListPanel right away.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        init();
    }

    public int SqlmailsCount
    {
         get
         {
            // Reads the count straight from _Sqlmails with no null check, so it counts every
            // stored entry, whether read or expired.
            return _Sqlmails.Count;
         }
    }

    public int SqlMailCount
    {
        // Counts only the RawSqlMails entries that are still unread and not yet expired, so it can
        // be smaller than SqlmailsCount. For example, with three mails where one is read, one has
        // DisableTime at or before the server time and one is unread and still valid, the result
        // is 1.
        get
        {
            int _Tempcount = 0;
            // A null array yields 0 instead of throwing.
            if(RawSqlMails != null)
            {
                for (int i = 0; i < RawSqlMails.Length; i++)
                {
                    //過濾出未讀取的
                    if (RawSqlMails[i].MailState != (int)eMAILSTAT.UNREAD)
                        continue;
                    //過濾出時間有效的
                    if (RawSqlMails[i].DisableTime <= GlobalFunction.ServerDateTime)
                        continue;

                    _Tempcount++;
                }

            }


            
            return _Tempcount;
        }
    }

    void init()  
    {
        // Resets the window to its parent's origin before anything else is measured.
        transform.localPosition = Vector3.zero;
        // Every setup step sits in this try, so a missing widget, an empty grid or a failed table
        // lookup logs and closes the window instead of leaving it half wired.
        try
        {
            this.InitText();
            CheckalreadyGetDiamond();
            //inittab battle report
            TabActiveScale = this.Tab1_BattleRecordSprite.cachedTransform.localScale;
            TabInactiveSacle = this.Tab2_MessageSprite.cachedTransform.localScale;
            TabBtnInitDepth = this.Tab1_BattleRecordSprite.depth;


            // The clip range and vertical offset of both list panels are stored in their untouched
            // prefab state.
            ListPanelClipRange = MailListPanel.clipRange;
            ListOffsetY = MailListPanel.cachedTransform.localPosition.y;

            AllianceListPanelClipRange = AllianceMailListPanel.clipRange;
            AllianceListOffsetY = AllianceMailListPanel.cachedTransform.localPosition.y;

            //init color setting
            DefaultBaseColor = MailBase.color;
            DefaultFontColor = Content1Label.color;
            // Grey keeps the template's alpha, and HalfAlphaFontColor keeps the font's RGB at
            // alpha 0.5. For example, a font colour of (1, 1, 1, 1) becomes (1, 1, 1, 0.5).
            GreyBaseColor = new Color(0.5f, 0.5f, 0.5f, DefaultBaseColor.a);
            HalfAlphaFontColor = new Color(DefaultFontColor.r, DefaultFontColor.g, DefaultFontColor.b, 0.5f);

            DefaultSelectLitghColor = GiftLIght.color;
            // The highlight colour borrows its alpha from DefaultBaseColor, not from GiftLIght.
            SelectLitghColor = new Color(1.0f, 0.79f, 0.2f, DefaultBaseColor.a);

            //init color setting
            BattleWinBackGroungDefaultColor = BattleBG1.color;
            // Win-state font colours are fixed values, while the lost-state font colours are taken
            // from the template labels below.
            BattleWinFontColor1 = new Color(0.0f, 0.27f, 0.84f, DefaultBaseColor.a);
            BattleWinFontColor2 = new Color(0.0f, 0.3f, 0.62f, DefaultBaseColor.a);

            BattleLostBackGroungColor = new Color(0.94f, 0.37f, 0.37f, DefaultBaseColor.a);
            BattleLostFontColor1 = BattleEnemyName.color;
            BattleLostFontColor2 = LabLost.color;

            //init return btn color setting
            DefaultInvitationButtonColor = this.AllianceInvitationButton.defaultColor;
            DisabledInvitationButtonColor = this.AllianceInvitationButton.disabledColor;

            //init Tab label color setting
            Tab_LabelDefalt_Color = this.Tab1_BattleRecordLabel.color;
            Tab_LabelGray_Color = this.Tab2_MessageLabel.color;

            // GetParm is called once per N field, so each parameter row is looked up again for
            // every value taken from it.
            Table_Aillace_4Star_N1 = Main.TableManager.GetParm((int)eParameter.Alliace_4Star).N1;
            Table_Aillace_4Star_N2 = Main.TableManager.GetParm((int)eParameter.Alliace_4Star).N2;
            Table_Aillace_4Star_N3 = Main.TableManager.GetParm((int)eParameter.Alliace_4Star).N3;

            Table_Aillace_Ation_N1 = Main.TableManager.GetParm((int)eParameter.Alliace_Age).N1;
            Table_Aillace_Ation_N2 = Main.TableManager.GetParm((int)eParameter.Alliace_Age).N2;
            Table_Aillace_Ation_N3 = Main.TableManager.GetParm((int)eParameter.Alliace_Age).N3;

            Table_Aillace_FirstGift_N1 = Main.TableManager.GetParm((int)eParameter.Alliance_FirstReward).N1;

            Table_Aillace_Warehouse_N1 = Main.TableManager.GetParm((int)eParameter.Alliance_WarehouseChange).N1;
            Table_Aillace_Warehouse_N2 = Main.TableManager.GetParm((int)eParameter.Alliance_WarehouseChange).N2;

            // Table_Aillace_MemberCount_N1 also sets how many alliance cells are pooled further
            // down.
            Table_Aillace_MemberCount_N1 = Main.TableManager.GetParm((int)eParameter.Alliance_MemberCount).N1;

            Table_Research_N2 = Main.TableManager.GetParm((int)eParameter.Alliance_ResearchPointDeduction).N2;


            // Each cell widget's GameObject name is stored as a string, read once here from the
            // template widgets.
            MailBaseSpriteName = MailBase.cachedGameObject.name;
            MailContentLabel1Name = Content1Label.cachedGameObject.name;
            MailContentLabel2Name = Content2Label.cachedGameObject.name;

            MailGetButtonName = Get.gameObject.name;
            MailGetButtonLabelName = GetLabel.cachedGameObject.name;

            MailBattleReplayButtonName = BattleReplay.gameObject.name;
            MailBattleReplayButtonLabelName = BattleReplayLabel.cachedGameObject.name;

            MailBattleRevengeButtonName = BattleRevenge.gameObject.name;
            MailBattleRevengeButtonLabelName = BattleRevengeLabel.cachedGameObject.name;

            Name_NoReplayLabel = NoReplayLabel.gameObject.name;
            Name_NoRevengeLabel = NoRevengeLabel.gameObject.name;

            //for battle mail
            Name_BattleBG1 = BattleBG1.cachedGameObject.name;
            Name_BattleEnemyName = BattleEnemyName.cachedGameObject.name;
            Name_BattleEnemyLevel = BattleEnemyLevel.cachedGameObject.name;
            Name_BattleEnemyRankIcon = BattleEnemyRankIcon.cachedGameObject.name;

            Name_BattleFoodNumber = BattleFoodNumber.cachedGameObject.name;
            Name_BattleRubyNumber = BattleRubyNumber.cachedGameObject.name;
            Name_BattleStoneNumber = BattleStoneNumber.cachedGameObject.name;

            Name_BattleTimeAgo = BattleTimeAgo.cachedGameObject.name;
            Name_LabDefence = LabDefence.cachedGameObject.name;
            Name_LabLost = LabLost.cachedGameObject.name;

            Name_BattleStart1 = BattleStart1.cachedGameObject.name;
            Name_BattleStart2 = BattleStart2.cachedGameObject.name;
            Name_BattleStart3 = BattleStart3.cachedGameObject.name;
            Name_BattleStart4 = BattleStart4.cachedGameObject.name;

            Name_BattleFacebookBtn = this.BattleFacebookBtn.gameObject.name;

            MailDayLabelName = GiftDayLabel.cachedGameObject.name;
            MailDayNumberLabelName = GiftDayNumber.cachedGameObject.name;

            MailItemIconSpriteName = GiftItemIcon.cachedGameObject.name;
            MailItemIconBgSpriteName = GiftItemIconBackground.cachedGameObject.name;

            MailItemNumLabelName = GiftItemNumber.cachedGameObject.name;

            MailFoodNumberLabelName = GiftFoodNumber.cachedGameObject.name;
            MailStoneNumberLabelName = GiftStoneNumber.cachedGameObject.name;
            MailRubyNumberLabelName = GiftRubyNumber.cachedGameObject.name;

            MailMaskSpriteName = MailMask.cachedGameObject.name;
            Name_GiftLIghtSprite = GiftLIght.cachedGameObject.name;
            Name_GiftSelect = GiftSelect.cachedGameObject.name;

            MailMessageLabelName = MessageLabel.cachedGameObject.name;
            MailMessageBtnName = MessageBtn.gameObject.name;
            MailMessageBtnLabelName = MessageBtnLabel.cachedGameObject.name;

            NameSprite_MsgItem1 = this.Sprite_MsgItem1.cachedGameObject.name;
            NameLbl_MsgItem1 = this.Lbl_MsgItem1.cachedGameObject.name;
            NameSprite_MsgItem2 = this.Sprite_MsgItem2.cachedGameObject.name;
            NameLbl_MsgItem2 = this.Lbl_MsgItem2.cachedGameObject.name;
            NameSprite_MsgItem3 = this.Sprite_MsgItem3.cachedGameObject.name;
            NameLbl_MsgItem3 = this.Lbl_MsgItem3.cachedGameObject.name;
            NameLbl_DisableTime = this.Lbl_DisableTime.cachedGameObject.name;

            //for facebook mail
            Name_FacebookLabel = FacebookLabel.cachedGameObject.name;
            Name_FBOkBtn = FBOkBtn.gameObject.name;
            Name_FBOkBtnLabel = FBOkBtnLabel.cachedGameObject.name;
            Name_FBReplayBtn = FBReplayBtn.gameObject.name;
            Name_FBReplayBtnLabel = MessageBtnLabel.cachedGameObject.name;
            Name_FBIcon = FBIcon.cachedGameObject.name;
            Name_UnitIconFB = UnitIconFB.cachedGameObject.name;
            Name_FBPlayerName_Lbl = FBPlayerName_Lbl.cachedGameObject.name;
            Name_FBLeftTime = FBLeftTime.cachedGameObject.name;

            StrMP_OKButtonName = this.Btn_MPOK.name;
            StrMP_Lbl_Done = this.Lbl_Done.cachedGameObject.name;
            StrMP_Lbl_DueTime = this.Lbl_DueTime.cachedGameObject.name;
            StrMP_Lbl_Item1Msg = this.Lbl_MP_Item1Msg.cachedGameObject.name;
            StrMP_Lbl_Item2Msg = this.Lbl_MP_Item2Msg.cachedGameObject.name;
            StrMP_Lbl_Msg1 = this.Lbl_MP_Msg1.cachedGameObject.name;
            StrMP_Lbl_Msg2 = this.Lbl_MP_Msg2.cachedGameObject.name;
            StrMP_Lbl_Msg3 = this.Lbl_MP_Msg3.cachedGameObject.name;
            StrMP_Sprite_Item1 = this.Sprite_MP_Item1.cachedGameObject.name;
            StrMP_Sprite_Item2 = this.Sprite_MP_Item2.cachedGameObject.name;

            //月卡特殊印表機 重新排版
            this.Lbl_MP_Item1Msg.gameObject.transform.localPosition = this.Lbl_MP_Item1Msg.gameObject.transform.localPosition + new Vector3(70.0f, 0, 0);
            this.Lbl_MP_Item2Msg.gameObject.transform.localPosition = this.Lbl_MP_Item2Msg.gameObject.transform.localPosition + new Vector3(70.0f, 0, 0);
            this.Sprite_MP_Item1.gameObject.transform.localPosition = this.Sprite_MP_Item1.gameObject.transform.localPosition + new Vector3(70.0f, 0, 0);
            this.Sprite_MP_Item2.gameObject.transform.localPosition = this.Sprite_MP_Item2.gameObject.transform.localPosition + new Vector3(70.0f, 0, 0);
            this.Lbl_DueTime.gameObject.transform.localPosition = this.Lbl_DueTime.gameObject.transform.localPosition + new Vector3(20.0f, 0, 0);
            this.Lbl_Done.gameObject.transform.localPosition = this.Lbl_Done.gameObject.transform.localPosition + new Vector3(-30.0f, 0, 0);


            //*for alliance mail
            SetupAllianceCellComponentNames();

            // for Research
            SetupResearchCellComponentNames();


            {
                // Both the back button click and a press on the background sprite close the
                // window.
                this.BackButtonDelegate.OnClick_Event += this.OnCloseClick;
                this.SSprite_BG_Delegate.OnPress_Event += this.OnCloseClick;

                //for alliance
                this.Tab1_BattleRecordDelegate.Tag = (int)UI_MailBox.TabTypes.BATTLE_RECORD;
                this.Tab1_RevengeRecordDelegate.Tag = (int)UI_MailBox.TabTypes.REVENGE_RECORD;
                this.Tab2_MessageDelegate.Tag = (int)UI_MailBox.TabTypes.MESSAGE;
                this.Tab3_GiftDelegate.Tag = (int)UI_MailBox.TabTypes.GIFT;
                this.Tab4_FaceBookDelegate.Tag = (int)UI_MailBox.TabTypes.FACBOOK;
                this.Tab5_AllianceDelegate.Tag = (int)UI_MailBox.TabTypes.ALLIANCE;
                this.Btn_Research_Back_Delegate.Tag = (int)UI_MailBox.TabTypes.ALLIANCE;
                this.SSprite_BBG_Delegate.Tag = (int)UI_MailBox.TabTypes.ALLIANCE;

                // The research not-chosen background is the only delegate tagged RESEARCH.
                this.AllianceReserchNotChooseBGDelegate.Tag = (int)UI_MailBox.TabTypes.RESEARCH;

                this.Tab1_BattleRecordDelegate.OnClick_Event += this.Tab_OnClick;
                this.Tab1_RevengeRecordDelegate.OnClick_Event += Tab_OnClick;
                this.Tab2_MessageDelegate.OnClick_Event += this.Tab_OnClick;
                this.Tab3_GiftDelegate.OnClick_Event += this.Tab_OnClick;
                this.Tab4_FaceBookDelegate.OnClick_Event += this.Tab_OnClick;
                this.Tab5_AllianceDelegate.OnClick_Event += this.Tab_OnClick;
                this.Btn_Research_Back_Delegate.OnClick_Event += this.Tab_OnClick;
                this.SSprite_BBG_Delegate.OnClick_Event += this.Tab_OnClick;

                this.AllianceReserchNotChooseBGDelegate.OnClick_Event += this.Tab_OnClick;

                // Assigned with = rather than +=, so this replaces any handler already on the
                // delegate.
                this.Sprite_ARMP_BtnBGDelegate.OnClick_Event = this.ARMP_OnClick;
                // ARMP_UI is the parent object of the title label, and SwitchADB_UI shows or hides
                // it as one group.
                ARMP_UI = Label_ARMP_Title.gameObject.transform.parent.gameObject;
  

                //init database image
                GlobalFunction.SetSprite(Sprite_Treasure, "P224", string.Empty);

            }

            this.AllianceInvitationButtonDelegate.OnClick_Event += this.OnInviationCode;
            this.AllianceGetButtonDelegate.OnClick_Event += this.OnGetAlliancrRec;
            this.AllianceEditButtonDelegate.OnClick_Event += this.OnSwitchEditMode;
            AllianceLeaveButtonDelegate.OnClick_Event += this.OnLeaveTeam;
            this.AllianceEditButton.gameObject.SetActive(false);

            //battle report
            this._alliaceMails = new List<__AlliaceMail>(MailBoxCapacity);
            // Each tab helper gets this window so it can reach the shared widgets and lists.
            this._battleRecordTab = new __BattleRecordTab(this);
            this._revengeRecordTab = new __RevengeRecordTab(this);
            this._messageTab = new __MessageTab(this);
            this._giftTab = new __GiftTab(this);
            this._facebookTab = new __FacebookTab(this);
            this._AllianceTab = new __AllianceTab(this);
            this._ResearchTab = new __ResearchTab(this);
            {
                Transform gridTransform = this.MailGrid.transform;
                // GetChild(0) throws on an empty grid, which lands in the catch below.
                this._mailRoot = gridTransform.GetChild(0).gameObject;
                for (int i = 0; i != gridTransform.childCount; ++i)
                {
                    Transform cell = gridTransform.GetChild(i);
                    __Mail mail = new __Mail(cell.gameObject);
                    // Existing grid children are wrapped, renamed by index and hidden, so no cell
                    // is visible until content fills it.
                    mail.Root.name = ToCellName(i);
                    mail.Root.SetActive(false);
                    this._mails.Add(mail);
                }

                // Adds MailBoxCapacity minus one cells. For example, with one template child and a
                // capacity of 50, _mails ends with 50 entries.
                for (int i = 1; i != MailBoxCapacity; ++i)
                {
                    this._mails.Add(AllocateMail());
                }
            }
            {
                Transform gridTransform = this.AllianceMailGrid.transform;
                this._mailRoot = gridTransform.GetChild(0).gameObject;
                for (int i = 0; i != gridTransform.childCount; ++i)
                {
                    Transform cell = gridTransform.GetChild(i);
                    __AlliaceMail mail = new __AlliaceMail(cell.gameObject);
                    mail.Root.name = ToCellAlliaceName(i);
                    mail.Root.SetActive(false);
                    this._alliaceMails.Add(mail);
                }

                // Same pattern for alliance cells: with one template child and a member count of
                // 30, 29 more cells are allocated, giving 30 in total.
                for (int i = 1; i != Table_Aillace_MemberCount_N1; ++i)
                {
                    this._alliaceMails.Add(AllocateAlliaceMail());
                }
            }

            {
                Transform gridTransform = this.ResearchGrid.transform;
                this._ResearchRoot = gridTransform.GetChild(0).gameObject;
                for (int i = 0; i != gridTransform.childCount; ++i)
                {
                    Transform cell = gridTransform.GetChild(i);
                    __Research mail = new __Research(cell.gameObject);
                    mail.Root.name = ToCellResearchName(i);
                    mail.Root.SetActive(false);
                    this._Researches.Add(mail);
                }

                // Adds exactly six research cells and tags each with its loop index. The tag
                // matches the list index only when the grid starts with one child: index 0 is then
                // the untagged template and indices 1 to 6 carry tags 1 to 6.
                for (int i = 1; i <= 6; ++i)
                {
                    this._Researches.Add(AllocateResearch());
                    this._Researches[i].Btn_CellDelegate.Tag = i;

                }
            }

            // Opens the battle-record tab by default, passing its delegate and no event data, as a
            // click would.
            this.Tab_OnClick(this.Tab1_BattleRecordDelegate, null);

            // Each gift icon's tag is its array position, so the shared login-reward handler can
            // tell which icon was clicked.
            for (int i = 0, j = GiftIconBtnDelegate.Length; i < j; ++i)
            {
                GiftIconBtnDelegate[i].Tag = i;
                GiftIconBtnDelegate[i].OnClick_Event += this.OnGet30DayLoginRewardClick;
            }

            // Both handlers are assigned with =, and the close handler is then called once with
            // null data, as if clicked.
            BtnDlg_30dEQ_CloseInfo.OnClick_Event = this.OnClick_CloseItemInfo;
            BtnDlg_30dEQ_CloseInfo.OnPress_Event = this.OnPress_CloseItemInfo;
            OnClick_CloseItemInfo(BtnDlg_30dEQ_CloseInfo,null);

            // The sub-member label and number start hidden, and the alliance grid is repositioned
            // after its cells have been added.
            AllianceMainLable3.cachedGameObject.SetActive(false);
            AllianceSubMemberNumber.cachedGameObject.SetActive(false);
            this.AllianceMailGrid.Reposition();
        }
        catch (Exception ex)
        {
            // Logs with this window as the context object, then closes the window.
            UnityEngine.Debug.LogException(ex, this);
            this.Close();
        }

    }


    //customized function
    public void SwitchADB_UI(bool val)
    {
        // Sets all four objects to the same visibility: the button, the slider, the talk render
        // panel and the ARMP group.
        GlobalFunction.SetActiveCarefully(Btn_ADT.gameObject,val);
        GlobalFunction.SetActiveCarefully(Sld_ADB.gameObject, val);
        GlobalFunction.SetActiveCarefully(Pnl_AD_TalkRender.gameObject, val);
        GlobalFunction.SetActiveCarefully(ARMP_UI.gameObject, val);
    }

    public void RefreshResTab()
    {
        // Acts only when the research switch equals 1 and a mail box window is registered. It then
        // hides the alliance tab button, sprite and label, plus the tab-5 mark label and sprite.
        if (Main.SwitchInfo.Research == 1 && Main.UIManager.UIMailBox != null)
        {
            if (Main.UIManager.UIMailBox.Tab5_AllianceDelegate != null)
            {
                Tab5_AllianceDelegate.gameObject.SetActive(false);
                Tab5_AllianceSprite.gameObject.SetActive(false);
                Tab5_AllianceLabel.gameObject.SetActive(false);
            }

            if (Main.UIManager.UIMailBox.TabMark5_Lable != null)
                TabMark5_Lable.gameObject.SetActive(false);
            if (Main.UIManager.UIMailBox.TabMark5_Sprite != null)
                TabMark5_Sprite.gameObject.SetActive(false);
        }
    }

    public void RefreshADB()
    {
        // In edit mode the slider group stays hidden. The alliance friend FB object shows only
        // when MasterID is non-zero, and the friend icon is hidden when both MasterID and FBID are
        // non-zero.
        if (isEditMode)
        {
            SwitchADB_UI(false);
            GlobalFunction.SetActiveCarefully(Btn_ADT.gameObject, false);
            GlobalFunction.SetActiveCarefully(AllianceFriendFB.gameObject, !(Main.SaveData.Mail.Alliance.MasterID == 0));
            if (Main.SaveData.Mail.Alliance.MasterID != 0 &&
                Main.SaveData.Mail.Alliance.FBID != 0)
            {
                GlobalFunction.SetActiveCarefully(AllianceFriendIcon.gameObject, false);
            } 
        }
        else
        {
            // With no master ID the group is hidden and the slider is left as it was.
            if (Main.SaveData.Mail.Alliance.MasterID == 0)
            {
                SwitchADB_UI(false);
                return;
            }
            else
            {
                // The group is hidden in this branch as well, so the slider value is updated while
                // it is not visible.
                SwitchADB_UI(false);

                var _FlagT = Main.SaveData.FlagS.GetFlagT_Info((int)eFlagChar.DragonService);
                var _Parm = Main.TableManager.GetParm((int)eParameter.DEMO_Dragon_Class_Service);
                // The slider is EvntStatus divided by the table N1. For example, a status of 3
                // with N1 of 10 gives 0.3. When N1 is zero or negative, the divisor falls back to
                // 1, so a status of 3 gives 3.
                if (_Parm.N1 > 0)
                {
                    Sld_ADB.sliderValue = (float)_FlagT.EvntStatus / (float)Main.TableManager.GetParm((int)eParameter.DEMO_Dragon_Class_Service).N1;
                }
                else
                {
                    Sld_ADB.sliderValue = (float)_FlagT.EvntStatus / (float)1;
                }
            }

        }
    }

    //init text
    void InitText()
    {
        // The title uses a fixed literal, while most labels take their text from CONSTSTRING.
        Lbl_Title.text = "信件";
        Tab1_BattleRecordLabel.text = CONSTSTRING.UI_MAILBOX_TAB_ATTACK;
        Tab1_RevengeRecordLabel.text = CONSTSTRING.UI_MAILBOX_TAB_DEFEND;
        Tab2_MessageLabel.text = CONSTSTRING.UI_MAILBOX_MESSAGE;
        Tab3_GiftLabel.text = CONSTSTRING.UI_MAILBOX_GIFT;
        Tab4_FacebookLabel.text = CONSTSTRING.UI_MAILBOX_FACEBOOK;
        Tab5_AllianceLabel.text = CONSTSTRING.UI_MAILBOX_ALLIANCE;

        BattleReplayLabel.text = CONSTSTRING.UI_MAILBOX_REPLAY;
        BattleRevengeLabel.text = CONSTSTRING.UI_MAILBOX_REVENGE;
        NoReplayLabel.text = CONSTSTRING.UI_MAILBOX_NOREPLAY;
        NoRevengeLabel.text = CONSTSTRING.UI_MAILBOX_NOREVENGE;
        EmptyHint.text = CONSTSTRING.UI_MAILBOX_EMPTYHINT;

        // The Facebook gift label, its claim button and the left-time prefix also use fixed
        // literals.
        FacebookLabel.text = "給你一個禮物";

        FBOkBtnLabel.text = "領取";
        FBLeftTime.text = "剩餘時間 : ";

        AllianceMainLable1.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_MEMBERS;
        AllianceMainLable3.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_SUB_MEMBERS;
        AllianceInvitationCodeLable.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_INPUT_INVIATION_CODE;
        AllianceInvitationButtonLabel2.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_BUTTONLABEL;
        AllianceGetButtonLabel.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_GET;
        AllianceEditButtonLabel.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_EDIT;
        AllianceGetHint.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_GET_HINT;
        Label_Refresh.text = CONSTSTRING.UI_MAILBOX_RESEARCH_REFRESH;

        Lbl_Research_Title.text = CONSTSTRING.UI_MAILBOX_RESEARCH_TITLE;

        AllianceMemberGoalInfo.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_LEVY_POINT;
        AllianceLevyBtnLabel.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_RECEIVE;
        AllianceDeleteBtnLabel.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_DELETE;
        AllianceReserchGoalInfo.text = CONSTSTRING.UI_MAILBOX_RESEARCH_GOAL;
        AllianceLeaveButtonLabel.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_LEAVE;
        AllianceReserchNotChooseInfo.text = CONSTSTRING.UI_MAILBOX_CHOOSE;
        Label_ARMP_Title.text = CONSTSTRING.UI_MAILBOX_ARMP_POINTS;
        Label_ARMP_Receive.text = CONSTSTRING.UI_MAILBOX_ARMP_RECEIVE;

    }

    public void CheckalreadyGetDiamond()
    {
        // Resources and the main UI are refreshed first, with false passed to Refresh.
        this.UpdateResources();
        Main.UIManager.UIMain.Refresh(false);

        // Moves the invitation label to the button's local origin (z -6) and hides the third
        // label, ruby icon and ruby number, so only label 2 shows on the button.
        this.AllianceInvitationButtonLabel2.cachedTransform.localPosition = new Vector3(0, 0, -6);
        this.AllianceInvitationButtonLabel3.cachedGameObject.SetActive(false);
        this.AllianceInvitationButtonRubyIcon.cachedGameObject.SetActive(false);
        this.AllianceInvitationButtonRubyNumber.cachedGameObject.SetActive(false);
    }

    public void FixedUpdate()
    {
        // Throttles the work to one run per second of Time.time. For example, at Time.time 12.3
        // with UpdateTime 12.0 it runs and sets UpdateTime to 13.3, and the calls in between
        // return early. Time.time follows time scale, so nothing runs while the game is paused at
        // scale 0.
        if (this.UpdateTime > Time.time)
            return;
        this.UpdateTime = Time.time + 1.0f;

        // The message tab is null until init creates it, so the monthly-pass update is skipped
        // before then or if init failed earlier.
        if (this._messageTab != null)
            _messageTab.UpdateMonthlyPassMsg();

        this.UpdateRefreshTime();
    }

    void SetupAllianceCellComponentNames()
    {
        // Each call writes the widget's name into the matching Name_ field through its out
        // parameter, the same job init does by hand for the mail cell widgets.
        SetupComponentName(AllianceBG, out Name_AllianceBG);
        SetupComponentName(AllianceMailBase, out Name_AllianceMailBase);
        SetupComponentName(AllianceMemberName, out Name_AllianceMemberName);
        SetupComponentName(AllianceMemberIcon, out Name_AllianceMemberIcon);
        SetupComponentName(AllianceMemberIconBackground, out Name_AllianceMemberIconBackground);
        SetupComponentName(AllianceMemberFB, out Name_AllianceMemberFB);
        SetupComponentName(AllianceMemberLevel, out Name_AllianceMemberLevel);
        SetupComponentName(AllianceMemberDragonIcon, out Name_AllianceMemberDragonIcon);
        SetupComponentName(AllianceMemberDragonLV, out Name_AllianceMemberDragonLV);
        SetupComponentName(AllianceMemberFourStarIcon, out Name_AllianceMemberFourStarIcon);


        SetupComponentName(AllianceMemberGoalNum, out Name_AllianceMemberGoalNum);
        SetupComponentName(AllianceMemberGoalInfo, out Name_AllianceMemberGoalInfo);
        SetupComponentName(AllianceLevyBtn, out Name_AllianceLevyBtn);
        SetupComponentName(AllianceLevyBtnBG, out Name_AllianceLevyBtnBG);
        SetupComponentName(AllianceLevyBtnLabel, out Name_AllianceLevyBtnLabel);


        SetupComponentName(AllianceDeleteBtn, out Name_AllianceDeleteBtn);
        SetupComponentName(AllianceDeleteBtnBG, out Name_AllianceDeleteBtnBG);
        SetupComponentName(AllianceDeleteBtnLabel, out Name_AllianceDeleteBtnLabel);

        SetupComponentName(AllianceHelperBtn, out Name_AllianceHelperBtn);
        SetupComponentName(AllianceHelperBtnBG, out Name_AllianceHelperBtnBG);
        SetupComponentName(AllianceHelperBtnLabel, out Name_AllianceHelperBtnLabel);

        SetupComponentName(AllianceHelperBuy, out Name_AllianceHelperBuy);
        SetupComponentName(HelperTimeLabel, out Name_HelperTimeLabel);
        SetupComponentName(AllianceHelper, out Name_AllianceHelper);

        SetupComponentName(AllianceHelperIcon, out Name_AllianceHelperIcon);
        SetupComponentName(AllianceHelperLabel, out Name_AllianceHelperLabel);
        SetupComponentName(AllianceHelperName, out Name_AllianceHelperName);


        SetupComponentName(AllianceHelperGoalInfo, out Name_AllianceHelperGoalInfo);
        SetupComponentName(AllianceHelperGoalNum, out Name_AllianceHelperGoalNum);

    }

    void SetupResearchCellComponentNames()
    {
        // Stores the research cell widget names, used for the six research cells pooled in init.
        SetupComponentName(Btn_Cell, out Name_Btn_Cell);
        SetupComponentName(Sprite_CellBtnBG, out Name_Sprite_CellBtnBG);
        SetupComponentName(Lbl_ItemName, out Name_Lbl_ItemName);
        SetupComponentName(Lbl_ItemDesr, out Name_Lbl_ItemDesr);
        SetupComponentName(Lbl_Goal, out Name_Lbl_Goal);
        SetupComponentName(Sprite_Bar, out Name_Sprite_Bar);
        SetupComponentName(Sprite_ItemIcon, out Name_Sprite_ItemIcon);
        SetupComponentName(Lbl_ITEM_Limit_Number, out Name_Lbl_ITEM_Limit_Number);
    }

    //for alliance
    public void TabUnitTable(UI_MailBox.TabTypes armyType)
    {
        // CurrentTab is stored before loading, so it is already set when LoadUnitDataSet runs.
        CurrentTab = armyType;
        this.LoadUnitDataSet(armyType);
    }

    void LoadUnitDataSet(UI_MailBox.TabTypes armyType)
    {
        this.ClearCellsData();

        // NONE stops after clearing and skips UpdateContent.
        if (armyType == (int)UI_MailBox.TabTypes.NONE)   //for EditMode
            return;
        this.UpdateContent();
    }

    void ClearCellsData()
    {
    }
}
