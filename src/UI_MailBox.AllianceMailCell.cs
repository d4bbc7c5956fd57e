/*
 * Builds on demand the widgets of two kinds of mailbox list cells, an alliance member cell and a
 * gift cell, and drives the alliance cell's layouts and clicks. Each accessor looks up its widget
 * by name under the cell's root (or under a parent widget) the first time it is read while its
 * backing field is null, and caches it in that field. SetHelper switches the alliance cell between
 * the member layout and the helper layouts, reading parameter row 167 for its texts and gold cost.
 * SetEditMode and SetDeleteType swap between the delete and levy buttons and grey or restore the
 * tint. The click handlers check state, then send a network message or show a message box.
 */
using System;



public partial class UI_MailBox : UIBase
{
    #region Alliace class
    private partial class __AlliaceMail
    {
        # region Function

        /// <summary>
        /// Picks which layout SetHelper applies. notHelper shows the member details. The other
        /// three values show the helper panel instead.
        /// </summary>
        public enum HelperCell
        {
            /// <summary>
            /// Member layout: helper panel hidden, member name, icons, level, dragon and goal
            /// widgets shown.
            /// </summary>
            notHelper,
            /// <summary>
            /// Offer layout: helper button shows the gold cost and a prompt, and all member widgets
            /// and both action buttons are hidden.
            /// </summary>
            notYetHelper,
            /// <summary>
            /// Active-helper layout: buy area and goal info shown, and the levy button is visible.
            /// </summary>
            isHelper,
            /// <summary>
            /// Same as isHelper, plus the remaining-time label and the member goal number.
            /// </summary>
            getHelperPoint
        }

        /// <summary>
        /// The same lazy pattern is used by every accessor below. The lookup runs only while the
        /// backing field is null, so a widget that is never found is searched for again on each
        /// read and the accessor keeps returning null.
        /// </summary>
        public UISprite AllianceBG
        {
            get
            {
                if (_AllianceBG == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _AllianceBG, UI_MailBox.Name_AllianceBG);
                }

                return _AllianceBG;
            }
        }
        /// <summary>
        /// Shares the backing field _AlliacemailBaseSprite with AlliaceMailBaseSprite. Whichever
        /// accessor is read first fills the field, and both then return the same sprite.
        /// </summary>
        public UISprite AllianceMailBase
        {
            get
            {
                if (_AlliacemailBaseSprite == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _AlliacemailBaseSprite, UI_MailBox.Name_AllianceMailBase);
                }

                return _AlliacemailBaseSprite;
            }
        }

        public UILabel AllianceMemberName
        {
            get
            {
                if (_AllianceMemberName == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _AllianceMemberName, UI_MailBox.Name_AllianceMemberName);
                }

                return _AllianceMemberName;
            }
        }

        public UISprite AllianceMemberIcon
        {
            get
            {
                if (_AllianceMemberIcon == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _AllianceMemberIcon, UI_MailBox.Name_AllianceMemberIcon);
                }

                return _AllianceMemberIcon;
            }
        }

        public UISprite AllianceMemberIconBackground
        {
            get
            {
                if (_AllianceMemberIconBackground == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _AllianceMemberIconBackground, UI_MailBox.Name_AllianceMemberIconBackground);
                }

                return _AllianceMemberIconBackground;
            }
        }

        /// <summary>
        /// UITexture rather than UISprite. Every SetHelper case that touches it hides it, so
        /// something outside this file must show it.
        /// </summary>
        public UITexture AllianceMemberFB
        {
            get
            {
                if (_AllianceMemberFB == null)
                {
                    GlobalFunction.FetchComponent<UITexture>(Root, ref _AllianceMemberFB, UI_MailBox.Name_AllianceMemberFB);
                }

                return _AllianceMemberFB;
            }
        }

        public UILabel AllianceMemberLevel
        {
            get
            {
                if ( _AllianceMemberLevel == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _AllianceMemberLevel, UI_MailBox.Name_AllianceMemberLevel);
                }

                return _AllianceMemberLevel;
            }
        }

        public UISprite AllianceMemberDragonIcon
        {
            get
            {
                if (_AllianceMemberDragonIcon == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _AllianceMemberDragonIcon, UI_MailBox.Name_AllianceMemberDragonIcon);
                }

                return _AllianceMemberDragonIcon;
            }
        }

        public UILabel AllianceMemberDragonLV
        {
            get
            {
                if (_AllianceMemberDragonLV == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _AllianceMemberDragonLV, UI_MailBox.Name_AllianceMemberDragonLV);
                }

                return _AllianceMemberDragonLV;
            }
        }

        public UILabel AllianceMemberGoalNum
        {
            get
            {
                if ( _AllianceMemberGoalNum == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _AllianceMemberGoalNum, UI_MailBox.Name_AllianceMemberGoalNum);
                }

                return _AllianceMemberGoalNum;
            }
        }

        public UILabel AllianceMemberGoalInfo
        {
            get
            {
                if ( _AllianceMemberGoalInfo == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _AllianceMemberGoalInfo, UI_MailBox.Name_AllianceMemberGoalInfo);
                }

                return _AllianceMemberGoalInfo;
            }
        }

        public UISprite AllianceMemberFourStarIcon
        {
            get
            {
                if ( _AllianceMemberFourStarIcon == null )
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _AllianceMemberFourStarIcon, UI_MailBox.Name_AllianceMemberFourStarIcon);
                }

                return _AllianceMemberFourStarIcon;
            }
        }

        public UIButton AllianceDeleteBtn
        {
            get
            {
                if ( _AllianceDeleteBtn == null )
                {
                    GlobalFunction.FetchComponent<UIButton>(Root, ref _AllianceDeleteBtn, UI_MailBox.Name_AllianceDeleteBtn);
                }

                return _AllianceDeleteBtn;
            }
        }

        /// <summary>
        /// The delegate comes from the delete button's own GameObject with no child name given.
        /// Reading this first forces AllianceDeleteBtn to be resolved, and if that button was not
        /// found, reading .gameObject throws.
        /// </summary>
        public UIButtonDelegate AllianceDeleteBtnDelegate
        {
            get
            {
                if ( _AllianceDeleteBtnDelegate == null )
                {
                    GlobalFunction.FetchComponent<UIButtonDelegate>(AllianceDeleteBtn.gameObject, ref _AllianceDeleteBtnDelegate);
                }

                return _AllianceDeleteBtnDelegate;
            }
        }

        public UILabel AllianceDeleteBtnLabel
        {
            get
            {
                if ( _AllianceDeleteBtnLabel == null )
                {
                    // Searched under the delete button rather than Root, so the label name only
                    // has to be unique inside that button.
                    GlobalFunction.FetchComponent<UILabel>(AllianceDeleteBtn.gameObject, ref _AllianceDeleteBtnLabel, UI_MailBox.Name_AllianceDeleteBtnLabel);
                }

                return _AllianceDeleteBtnLabel;
            }
        }

        public UIButton AllianceLevyBtn
        {
            get
            {
                if ( _AllianceLevyBtn == null )
                {
                    GlobalFunction.FetchComponent<UIButton>(Root, ref _AllianceLevyBtn, UI_MailBox.Name_AllianceLevyBtn);
                }

                return _AllianceLevyBtn;
            }
        }

        /// <summary>
        /// Resolved on the levy button's GameObject, like the delete delegate. Wiring OnLevyClick
        /// to it is not done in this file.
        /// </summary>
        public UIButtonDelegate AllianceLevyBtnDelegate
        {
            get
            {
                if ( _AllianceLevyBtnDelegate == null )
                {
                    GlobalFunction.FetchComponent<UIButtonDelegate>(AllianceLevyBtn.gameObject, ref _AllianceLevyBtnDelegate);
                }

                return _AllianceLevyBtnDelegate;
            }
        }

        public UILabel AllianceLevyBtnLabel
        {
            get
            {
                if ( _AllianceLevyBtnLabel == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(AllianceLevyBtn.gameObject, ref _AllianceLevyBtnLabel, UI_MailBox.Name_AllianceLevyBtnLabel);
                }

                return _AllianceLevyBtnLabel;
            }
        }

        /// <summary>
        /// The helper panel's container. It is typed as UIButtonDelegate, and its GameObject is the
        /// search root for the helper widgets below, so these all resolve AllianceHelper first.
        /// </summary>
        public UIButtonDelegate AllianceHelper
        {
            get
            {
                if ( _AllianceHelper == null )
                {
                    GlobalFunction.FetchComponent<UIButtonDelegate>(Root, ref _AllianceHelper, UI_MailBox.Name_AllianceHelper);
                }

                return _AllianceHelper;
            }
        }

        public UISprite AllianceHelperIcon
        {
            get
            {
                if ( _AllianceHelperIcon == null )
                {
                    // Looked up inside the helper container rather than Root, so it only needs a
                    // name that is unique within that panel.
                    GlobalFunction.FetchComponent<UISprite>(AllianceHelper.gameObject, ref _AllianceHelperIcon, UI_MailBox.Name_AllianceHelperIcon);
                }

                return _AllianceHelperIcon;
            }
        }

        public UILabel AllianceHelperLabel
        {
            get
            {
                if ( _AllianceHelperLabel == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(AllianceHelper.gameObject, ref _AllianceHelperLabel, UI_MailBox.Name_AllianceHelperLabel);
                    
                }

                return _AllianceHelperLabel;
            }
        }

        public UILabel AllianceHelperName
        {
            get
            {
                if ( _AllianceHelperName == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(AllianceHelper.gameObject, ref _AllianceHelperName, UI_MailBox.Name_AllianceHelperName);
                }

                return _AllianceHelperName;
            }
        }

        public UILabel AllianceHelperGoalInfo
        {
            get
            {
                if ( _AllianceHelperGoalInfo == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(AllianceHelper.gameObject, ref _AllianceHelperGoalInfo, UI_MailBox.Name_AllianceHelperGoalInfo);
                }

                return _AllianceHelperGoalInfo;
            }
        }

        public UILabel AllianceHelperGoalNum
        {
            get
            {
                if ( _AllianceHelperGoalNum == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(AllianceHelper.gameObject, ref _AllianceHelperGoalNum, UI_MailBox.Name_AllianceHelperGoalNum);
                }

                return _AllianceHelperGoalNum;
            }
        }

        public UIButton AllianceHelperBtn
        {
            get
            {
                if ( _AllianceHelperBtn == null )
                {
                    GlobalFunction.FetchComponent<UIButton>(AllianceHelper.gameObject, ref _AllianceHelperBtn, UI_MailBox.Name_AllianceHelperBtn);
                }

                return _AllianceHelperBtn;
            }
        }

        /// <summary>
        /// Two levels deep. It resolves AllianceHelper, then AllianceHelperBtn, and then takes the
        /// delegate from that button's object.
        /// </summary>
        public UIButtonDelegate AllianceHelperBtnDelegate
        {
            get
            {
                if ( _AllianceHelperBtnDelegate == null )
                {
                    GlobalFunction.FetchComponent<UIButtonDelegate>(AllianceHelperBtn.gameObject, ref _AllianceHelperBtnDelegate);
                }

                return _AllianceHelperBtnDelegate;
            }
        }

        public UILabel AllianceHelperBtnLabel
        {
            get
            {
                if ( _AllianceHelperBtnLabel == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(AllianceHelperBtn.gameObject, ref _AllianceHelperBtnLabel, UI_MailBox.Name_AllianceHelperBtnLabel);
                }

                return _AllianceHelperBtnLabel;
            }
        }

        /// <summary>
        /// The buy area inside the helper panel. isHelper and getHelperPoint show it, and
        /// notYetHelper shows AllianceHelperBtn in its place.
        /// </summary>
        public UIButtonDelegate AllianceHelperBuy
        {
            get
            {
                if ( _AllianceHelperBuy == null )
                {
                    GlobalFunction.FetchComponent<UIButtonDelegate>(AllianceHelper.gameObject, ref _AllianceHelperBuy, UI_MailBox.Name_AllianceHelperBuy);
                }

                return _AllianceHelperBuy;
            }
        }

        public UILabel HelperTimeLabel
        {
            get
            {
                if ( _HelperTimeLabel == null )
                {
                    // Nested under the buy area, so reading it resolves AllianceHelper and then
                    // AllianceHelperBuy first. Only getHelperPoint writes its text.
                    GlobalFunction.FetchComponent<UILabel>(AllianceHelperBuy.gameObject,ref _HelperTimeLabel,UI_MailBox.Name_HelperTimeLabel);
                }
                return _HelperTimeLabel;
            }
        }

        /// <summary>
        /// The member shown by this cell, assigned from outside. OnLevyClick and OnDeleteClick do
        /// nothing while it is null.
        /// </summary>
        public RDBAllianceMember data { get; set; }

        /// <summary>
        /// Sets the visibility of every widget for the chosen layout and fills the helper texts.
        /// Each case sets only the objects it lists, and anything it leaves out keeps its earlier
        /// state.
        /// </summary>
        public void SetHelper(HelperCell helpCell)
        {
            // All three values come from the same parameter row 167: N1 and N3 feed the format
            // strings, and N4 is the gold price shown on the helper button.
            int helpTypeFood,helpTypeStone,helpSpendGold;
            // GetParm is called three times for the same row, and each call reads a different
            // column.
            RParm helpParmFood = Main.TableManager.GetParm(167);
            helpTypeFood = helpParmFood.N1;
            RParm helpParmStone = Main.TableManager.GetParm(167);
            helpTypeStone = helpParmStone.N3;
            helpSpendGold = Main.TableManager.GetParm(167).N4;
          
            switch ( helpCell )
            {
                // Does not touch Root, AllianceDeleteBtn or AllianceLevyBtn. After this case,
                // their state is whatever it was before, or whatever SetEditMode sets.
                case HelperCell.notHelper:
                    AllianceHelperBtn.gameObject.SetActive( false );
                    AllianceHelperBuy.gameObject.SetActive( false );
                    AllianceHelper.gameObject.SetActive( false );
                    AllianceBG.gameObject.SetActive( true );
                    AllianceMailBase.gameObject.SetActive( true );
                    AllianceMemberName.gameObject.SetActive( true );
                    AllianceMemberIcon.gameObject.SetActive( true );
                    AllianceMemberFB.gameObject.SetActive( false );
                    AllianceMemberIconBackground.gameObject.SetActive( true );
                    AllianceMemberLevel.gameObject.SetActive( true );
                    AllianceMemberDragonIcon.gameObject.SetActive( true );
                    AllianceMemberDragonLV.gameObject.SetActive( true );
                    AllianceMemberGoalInfo.gameObject.SetActive( true );
                    AllianceMemberGoalNum.gameObject.SetActive( true );
                    AllianceMemberFourStarIcon.gameObject.SetActive( true );
                    break;
                case HelperCell.notYetHelper:
                    // Activates Root, so a cell that was hidden becomes visible for the offer.
                    Root.gameObject.SetActive( true );
                    AllianceHelperBtn.gameObject.SetActive( true );
                    AllianceHelperBuy.gameObject.SetActive( false );
                    AllianceHelper.gameObject.SetActive( true );
                    AllianceHelperLabel.gameObject.SetActive(true);
                    // Shows the N4 gold cost as plain digits. OnHelperClick checks the player's
                    // gold against the same N4 value.
                    AllianceHelperBtnLabel.text = helpSpendGold.ToString();
                    AllianceHelperGoalInfo.gameObject.SetActive( false );
                    AllianceHelperGoalNum.gameObject.SetActive( false );
                    // The name format gets N1 and the point format gets N3. Each CONSTSTRING
                    // format must have a {0} placeholder for its argument.
                    AllianceHelperName.text = string.Format(CONSTSTRING.UI_MAILBOX_RESEARCH_NOT_HELP_NAME,helpTypeFood);
                    AllianceHelperLabel.text = string.Format(CONSTSTRING.UI_MAILBOX_RESEARCH_NOT_HELP_POINT,helpTypeStone);
                    AllianceBG.gameObject.SetActive( false );
                    AllianceMailBase.gameObject.SetActive( false );
                    AllianceMemberName.gameObject.SetActive( false );
                    AllianceMemberIcon.gameObject.SetActive( false );
                    AllianceMemberFB.gameObject.SetActive( false );
                    AllianceMemberIconBackground.gameObject.SetActive( false );
                    AllianceMemberLevel.gameObject.SetActive( false );
                    AllianceMemberDragonIcon.gameObject.SetActive( false );
                    AllianceMemberDragonLV.gameObject.SetActive( false );
                    AllianceMemberGoalInfo.gameObject.SetActive( false );
                    AllianceMemberGoalNum.gameObject.SetActive( false );
                    AllianceMemberFourStarIcon.gameObject.SetActive( false );
                    // Both the delete and levy buttons are hidden, so the offer cell offers no
                    // member action.
                    AllianceDeleteBtn.gameObject.SetActive( false );
                    AllianceLevyBtn.gameObject.SetActive( false );
                    break;
                // Keeps AllianceBG and AllianceMemberGoalInfo visible behind the helper panel and
                // brings back the levy button. AllianceDeleteBtn is hidden even if edit mode was
                // on.
                case HelperCell.isHelper:
                    Root.gameObject.SetActive( true );
                    AllianceHelperBtn.gameObject.SetActive( false );
                    AllianceHelperBuy.gameObject.SetActive( true );
                    AllianceHelper.gameObject.SetActive( true );
                    AllianceHelperLabel.gameObject.SetActive(false);
                    AllianceHelperGoalInfo.gameObject.SetActive( true );
                    AllianceHelperGoalNum.gameObject.SetActive( true );
                    AllianceHelperName.text = CONSTSTRING.UI_MAILBOX_RESEARCH_HELP_NAME;
                    // Only the goal-info label gets text here. AllianceHelperGoalNum is made
                    // visible but keeps whatever text it already had.
                    AllianceHelperGoalInfo.text = string.Format(CONSTSTRING.UI_MAILBOX_RESEARCH_HELP_POINT, helpTypeStone);
                    AllianceBG.gameObject.SetActive( true );
                    AllianceMailBase.gameObject.SetActive( false );
                    AllianceMemberName.gameObject.SetActive( false );
                    AllianceMemberIcon.gameObject.SetActive( false );
                    AllianceMemberFB.gameObject.SetActive( false );
                    AllianceMemberIconBackground.gameObject.SetActive( false );
                    AllianceMemberLevel.gameObject.SetActive( false );
                    AllianceMemberDragonIcon.gameObject.SetActive( false );
                    AllianceMemberDragonLV.gameObject.SetActive( false );
                    AllianceMemberGoalInfo.gameObject.SetActive( true );
                    AllianceMemberGoalNum.gameObject.SetActive( false );
                    AllianceMemberFourStarIcon.gameObject.SetActive( false );
                    AllianceDeleteBtn.gameObject.SetActive( false );
                    AllianceLevyBtn.gameObject.SetActive( true );
                    break;
                // Unlike isHelper, this case does not activate Root, so it only shows correctly on
                // a cell that is already active.
                case HelperCell.getHelperPoint:
                    AllianceHelperBtn.gameObject.SetActive( false );
                    AllianceHelperBuy.gameObject.SetActive( true );
                    AllianceHelper.gameObject.SetActive( true );
                    AllianceHelperLabel.gameObject.SetActive(false);
                    AllianceHelperGoalInfo.gameObject.SetActive( true );
                    AllianceHelperGoalNum.gameObject.SetActive( true );
                    AllianceHelperName.text = CONSTSTRING.UI_MAILBOX_RESEARCH_HELP_NAME;
                    AllianceHelperGoalInfo.text = string.Format(CONSTSTRING.UI_MAILBOX_RESEARCH_HELP_POINT, helpTypeStone);
                    // Shows the gap from the current server time to UI_MailBox.HelpEndTime in the
                    // format of DateTimeToTimeGapString5. It is written once per call, so the
                    // label changes only when SetHelper is called again.
                    HelperTimeLabel.text = GlobalFunction.DateTimeToTimeGapString5(GlobalFunction.ServerDateTime, UI_MailBox.HelpEndTime);
                    AllianceBG.gameObject.SetActive( true );
                    AllianceMailBase.gameObject.SetActive( false );
                    AllianceMemberName.gameObject.SetActive( false );
                    AllianceMemberIcon.gameObject.SetActive( false );
                    AllianceMemberFB.gameObject.SetActive( false );
                    AllianceMemberIconBackground.gameObject.SetActive( false );
                    AllianceMemberLevel.gameObject.SetActive( false );
                    AllianceMemberDragonIcon.gameObject.SetActive( false );
                    AllianceMemberDragonLV.gameObject.SetActive( false );
                    AllianceMemberGoalInfo.gameObject.SetActive( true );
                    // Differs from isHelper by also showing the member goal number.
                    AllianceMemberGoalNum.gameObject.SetActive( true );
                    AllianceMemberFourStarIcon.gameObject.SetActive( false );
                    AllianceDeleteBtn.gameObject.SetActive( false );
                    AllianceLevyBtn.gameObject.SetActive( true );
                    break;
                // Reached only for an integer cast to HelperCell that matches none of the four
                // names. It hides the helper objects and leaves every member widget as it was.
                default:
                    AllianceHelperBtn.gameObject.SetActive( false );
                    AllianceHelperBuy.gameObject.SetActive( false );
                    AllianceHelper.gameObject.SetActive( false );
                    break;
            }
        }

        /// <summary>
        /// Edit mode swaps the levy button for the delete button. Leaving edit mode also calls
        /// SetDeleteType(false), so a cell marked for deletion gets its default tint and delete
        /// label back.
        /// </summary>
        public void SetEditMode( bool EditMode )
        {
            if ( EditMode )
            {
                AllianceDeleteBtn.gameObject.SetActive( true );
                AllianceLevyBtn.gameObject.SetActive( false );
            }
            else
            {
                AllianceDeleteBtn.gameObject.SetActive( false );
                AllianceLevyBtn.gameObject.SetActive( true );
                SetDeleteType( false );
            }
        }

        /// <summary>
        /// If the base sprite cannot be resolved, setting .color on null throws
        /// NullReferenceException. The exception is logged, and the call returns without changing
        /// anything.
        /// </summary>
        public void SetBaseColor( UnityEngine.Color color )
        {
            try
            {
                AlliaceMailBaseSprite.color = color;
            }
            catch ( NullReferenceException err )
            {
                UnityEngine.Debug.LogException( err );
            }
        }

        /// <summary>
        /// Second accessor over the same backing field and lookup name as AllianceMailBase.
        /// SetBaseColor and SetDeleteType use this one.
        /// </summary>
        public UISprite AlliaceMailBaseSprite
        {
            get
            {
                if ( _AlliacemailBaseSprite == null )
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _AlliacemailBaseSprite, UI_MailBox.Name_AllianceMailBase);
                }

                return _AlliacemailBaseSprite;
            }
        }

        /// <summary>
        /// Static, so one status value is shared by every alliance cell.
        /// </summary>
        public static HelperCell HelpStatus
        {
            get
            {
                return _HelpStatus;
            }
            set
            {
                _HelpStatus = value;
            }
        }

        /// <summary>
        /// Greys the base sprite and the member icon and switches the delete label to its deleting
        /// text. The false branch restores DefaultBaseColor and the plain delete text.
        /// </summary>
        public void SetDeleteType( bool isDelete )
        {
            if ( isDelete )
            {
                AlliaceMailBaseSprite.color = UI_MailBox.GreyBaseColor;
                AllianceDeleteBtnLabel.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_DELETEING;
                AllianceMemberIcon.color = UI_MailBox.GreyBaseColor;
            }
            else
            {
                AlliaceMailBaseSprite.color = UI_MailBox.DefaultBaseColor;
                AllianceDeleteBtnLabel.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_DELETE;
                AllianceMemberIcon.color = UI_MailBox.DefaultBaseColor;
            }
        }

        /// <summary>
        /// Collect handler. It bails out when the cell has no member (index -1 or data null), then
        /// checks the research selection and the member's stock before asking the server to
        /// collect.
        /// </summary>
        private void OnLevyClick( object sender, object e )
        {
            if ( AlliaceMemberIndex == -1 ) return;
            if ( data == null ) return;

            // If the tutorial step numbered 57 is pending, clicking here completes it, before any
            // other check.
            if (Main.BeginerManager.BeginerCheck(57)) { Main.BeginerManager.BeginerFinish(57); }

            // Any selection outside 0–6 is reset to 0. For example, a saved index of 9 becomes 0
            // and leads straight to the "no research goal" prompt below.
            if (Main.SaveData.ResearchID.SelectIndex < 0 || Main.SaveData.ResearchID.SelectIndex > 6)
            {
                Main.SaveData.ResearchID.SelectIndex = 0;
            }
            // The member has something to collect if either DFood or DStone is above zero. When
            // both are zero or negative, the else branch runs.
            if (data.DFood > 0 || data.DStone > 0)
            {
                // Index 0 counts as no research goal. The message box callback switches the
                // mailbox to tab 7.
                if (Main.SaveData.ResearchID.SelectIndex == 0)
                {
                    string title = CONSTSTRING.UI_MAILBOX_RESEARCH_NO_GOAL;
                    string message = CONSTSTRING.UI_MAILBOX_ALLIANCE_NO_RESEARCH;
                    GlobalFunction.MessageBox(title, message,
                        () => { Main.UIManager.UIMailBox.Tab_OnClick(7); }, 0);
                    return;
                }
                // While UI_MailBox.isGetPointLock is set, collecting is refused with the
                // storage-full message, and no request is sent.
                if (UI_MailBox.isGetPointLock)
                {
                    GlobalFunction.MessageBox("訊息", CONSTSTRING.UI_MAILBOX_ALLIANCE_STORAGE_HAS_FULL);
                    return;
                }

                // Sends the collect request with the member's ID. This handler does not change the
                // cell itself.
                Main.NetManage.SendMsg_014_015(data.MemberID);

            }
            else
            {
                // Nothing to collect. It still shows the no-goal prompt when no research is
                // chosen, so that case takes priority over the nothing-to-get message.
                if (Main.SaveData.ResearchID.SelectIndex == 0)
                {
                    string title = CONSTSTRING.UI_MAILBOX_RESEARCH_NO_GOAL;
                    string message = CONSTSTRING.UI_MAILBOX_ALLIANCE_NO_RESEARCH;
                    GlobalFunction.MessageBox(title, message,
                        () => { Main.UIManager.UIMailBox.Tab_OnClick(7); }, 0);
                }
                else
                {
                    GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, CONSTSTRING.UI_MAILBOX_ALLIANCE_NOTHINGTOGET);
                }
                return;
            }

        }

        /// <summary>
        /// Kick handler. It is ignored while touch input is locked or the cell has no member.
        /// </summary>
        private void OnDeleteClick( object sender, object e )
        {
            if ( Main.ContralManager.IsLockTouch ) return;
            if ( AlliaceMemberIndex == -1 ) return;
            if ( data == null ) return;

            // With MemberCount 1 or 0 the kick is refused outright. With 2 or more, a confirmation
            // box is shown first.
            if ( Main.SaveData.Mail.Alliance.MemberCount <= 1 ) // 只剩下一個人，沒辦法踢除
            {
                GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_RESEARCH_UNDERSHOOT_TITLE, CONSTSTRING.UI_MAILBOX_ALLIANCE_DELETE_DENY);
            }
            else
            {
                GlobalFunction.MessageBox( CONSTSTRING.UI_MAILBOX_ALLIANCE_DELETE, CONSTSTRING.UI_MAILBOX_ALLIANCE_DELETE_INFO,
                    () =>
                    {
                        // The lambda reads data when the player confirms, not when the box opens.
                        // If data is reassigned or cleared in between, the current value is used.
                        Main.NetManage.SendMsg_014_005( data.MemberID );
                    } );
            }
        }

        /// <summary>
        /// Buys a helper. The price is read fresh from column N4 of row 167, and the comparison is
        /// inclusive, so with a price of 50 and exactly 50 gold the request is sent.
        /// </summary>
        private void OnHelperClick(object sender, object e)
        {
            int helpSpendGold = Main.TableManager.GetParm(167).N4;
            // When the player has less gold than the price, only a hint box is shown and no
            // request is sent.
            if(Main.SaveData.Gold >=helpSpendGold)
                Main.NetManage.SendMsg_014_021();
            else
                GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006);
        }
        # endregion
    }
    #endregion
    #region Gift Class
    private partial class __Gift
    {
        /// <summary>
        /// Gift cells use the same lazy lookup as the alliance cell, with names taken from the
        /// UI_MailBox Mail* constants and Root as the search parent.
        /// </summary>
        public UIButton GetButton
        {
            get
            {
                if ( _getButton == null )
                {
                    GlobalFunction.FetchComponent<UIButton>(Root, ref _getButton, UI_MailBox.MailGetButtonName);
                }

                return _getButton;
            }
        }
        /// <summary>
        /// Taken from the get button's own GameObject with no name, so reading it resolves
        /// GetButton first.
        /// </summary>
        public UIButtonDelegate GetButtonDelegate
        {
            get
            {
                if ( _getButtonDelegate == null )
                {
                    GlobalFunction.FetchComponent<UIButtonDelegate>(GetButton.gameObject, ref _getButtonDelegate);
                }

                return _getButtonDelegate;
            }
        }
        public UILabel GetButtonLabel
        {
            get
            {
                if ( _getButtonLabel == null )
                {
                    // Searched inside the get button, not Root.
                    GlobalFunction.FetchComponent<UILabel>(GetButton.gameObject, ref _getButtonLabel, UI_MailBox.MailGetButtonLabelName);
                }

                return _getButtonLabel;
            }
        }
        public UILabel DayLabel
        {
            get
            {
                if ( _dayLabel == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _dayLabel, UI_MailBox.MailDayLabelName);
                }

                return _dayLabel;
            }
        }
        public UILabel DayNumLabel
        {
            get
            {
                if ( _dayNumLabel == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _dayNumLabel, UI_MailBox.MailDayNumberLabelName);
                }

                return _dayNumLabel;
            }
        }
        public UILabel FoodNumLabel
        {
            get
            {
                if ( _foodNumLabel == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _foodNumLabel, UI_MailBox.MailFoodNumberLabelName);
                }

                return _foodNumLabel;
            }
        }
        public UILabel ItemNumLabel
        {
            get
            {
                if ( _itemNumLabel == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _itemNumLabel, UI_MailBox.MailItemNumLabelName);
                }

                return _itemNumLabel;
            }
        }
        public UILabel NumLabel
        {
            get
            {
                if ( _numLabel == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _numLabel, UI_MailBox.MailDayNumberLabelName);
                }

                return _numLabel;
            }
        }
        public UILabel RubyNumLabel
        {
            get
            {
                if ( _rubyNumLabel == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _rubyNumLabel, UI_MailBox.MailRubyNumberLabelName);
                }

                return _rubyNumLabel;
            }
        }
        public UILabel StoneNumLabel
        {
            get
            {
                if ( _stoneNumLabel == null )
                {
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _stoneNumLabel, UI_MailBox.MailStoneNumberLabelName);
                }

                return _stoneNumLabel;
            }
        }
        /// <summary>
        /// The item icon and its background are separate sprites. Each is resolved on its own and
        /// cached in its own field.
        /// </summary>
        public UISprite ItemIconSprite
        {
            get
            {
                if ( _itemIconSprite == null )
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _itemIconSprite, UI_MailBox.MailItemIconSpriteName);
                }

                return _itemIconSprite;
            }
        }
        public UISprite ItemIconBgSprite
        {
            get
            {
                if ( _itemBgSprite == null )
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _itemBgSprite, UI_MailBox.MailItemIconBgSpriteName);
                }

                return _itemBgSprite;
            }
        }

        /// <summary>
        /// The name constant is Name_GiftLIghtSprite, which follows the alliance naming pattern
        /// rather than the Mail* one.
        /// </summary>
        public UISprite GiftLIghtSprite
        {
            get
            {
                if ( _GiftLIghtSprite == null )
                {
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _GiftLIghtSprite, UI_MailBox.Name_GiftLIghtSprite);
                }

                return _GiftLIghtSprite;
            }
        }

        /// <summary>
        /// Stores only the root object. No widget is looked up until its accessor is first read.
        /// </summary>
        public __Gift(UnityEngine.GameObject root)
        {
            _root = root;
        }

        /// <summary>
        /// Search root for the gift cell. It is set once by the constructor.
        /// </summary>
        private UnityEngine.GameObject _root;

        /// <summary>
        /// Caches for the accessors above. Each stays null until its accessor finds the widget.
        /// </summary>
        private UIButton _getButton;
        private UIButtonDelegate _getButtonDelegate;
        private UILabel _getButtonLabel;
        private UILabel _dayLabel;
        private UILabel _dayNumLabel;
        private UILabel _foodNumLabel;
        private UILabel _itemNumLabel;
        private UILabel _numLabel;
        private UILabel _rubyNumLabel;
        private UILabel _stoneNumLabel;

        private UISprite _foodIconSprite;
        private UISprite _itemIconSprite;
        private UISprite _itemBgSprite;
        private UISprite _rubyIconSprite;
        private UISprite _stoneIconSprite;

        private UISprite _maskSprite;

        private UISprite _GiftLIghtSprite;
        private UISprite _GiftSelectSprite;
    }
    #endregion
}
