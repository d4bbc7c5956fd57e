/*
 * Caches the widgets of each kind of mailbox entry: gift, research choice, monthly pass, battle
 * report, reward message and share entry. Each nested class wraps one entry's root GameObject and
 * exposes its labels, sprites, buttons and click handlers as properties that find the component on
 * first read through GlobalFunction.FetchComponent and keep it in a field. Button delegates and
 * some labels are searched on their button's object, or for message items on the button's parent,
 * so reading them resolves that button first and cannot succeed without it. The research cell goes
 * further: its constructor hooks its button's click, and a click in the main game state marks it
 * chosen and refreshes the mailbox's research tab through the global UI manager.
 */
using System;
using UnityEngine;


public partial class UI_MailBox : UIBase
{

    private partial class __Gift
    {
        /// <summary>
        /// Searched from Root by Name_GiftSelect on first read. While the search finds nothing the
        /// field stays null, so every later read repeats the search until the sprite turns up.
        /// </summary>
        public UISprite GiftSelectSprite
        {
            get
            {
                // Unity overloads == for its objects, so a sprite that was destroyed also compares
                // equal to null here and is fetched again rather than returned stale.
                if (_GiftSelectSprite == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _GiftSelectSprite, Name_GiftSelect);
                }
                return _GiftSelectSprite;
            }
        }

        /// <summary>
        /// Cached apart from GiftSelectSprite, so reading one property never runs the other's
        /// lookup, and the two can be read in any order.
        /// </summary>
        public UISprite MaskSprite
        {
            get
            {
                if (_maskSprite == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _maskSprite, MailMaskSpriteName);
                }
                return _maskSprite;
            }
        }
        /// <summary>
        /// Every lookup and SetActive goes through this getter. There is no setter, so the entry
        /// stays bound to the object it holds.
        /// </summary>
        public GameObject Root
        {
            get { return _root; }
        }

        /// <summary>
        /// Shows or hides the whole entry together with everything under its root.
        /// </summary>
        public void SetActive(bool active)
        {
            // Deactivating hides the cached widgets too, but their fields keep their references,
            // so showing the entry again needs no new lookups.
            Root.SetActive(active);
        }
    }

    /// <summary>
    /// Widget cache for one research choice cell. Each property looks its widget up on first use
    /// and keeps it, and a lookup that finds nothing leaves the field null, so it is tried again on
    /// the next access.
    /// </summary>
    private class __Research
    {
        /// <summary>
        /// Set once in the constructor. Every lookup in the cell starts from it or from the button
        /// found under it.
        /// </summary>
        GameObject _root;
        UIButton _Btn_Cell;
        UIButtonDelegate _Btn_CellDelegate;
        UISprite _Sprite_CellBtnBG;
        UILabel _Lbl_ItemName;
        UILabel _Lbl_ItemDesr;
        UILabel _Lbl_Goal;
        UISprite _Sprite_Bar;
        UISprite _Sprite_ItemIcon;
        UILabel _Lbl_ITEM_Limit_Number;
        /// <summary>
        /// Starts false for each new cell, and OnChooseClick is the only place in this class that
        /// writes it.
        /// </summary>
        public bool isChoose = false;

        /// <summary>
        /// The cell is wired to its click handler as soon as it is built, so a choice can be
        /// clicked before any property has been read elsewhere.
        /// </summary>
        public __Research(GameObject cellRoot)
        {
            // The root has to be stored before the try block, because the button lookup inside it
            // searches from Root.
            _root = cellRoot;
            try
            {
                // Reading Btn_CellDelegate runs the Btn_Cell lookup first. If the button is not
                // under the cell, the chain throws here; the exception is logged and the cell is
                // still built, but clicks on it do nothing.
                this.Btn_CellDelegate.OnClick_Event += OnChooseClick;
            }
            catch (NullReferenceException ex)
            {
                // The exception is logged rather than rethrown, so a cell built from a prefab
                // without the button still exists and its other widget properties stay usable.
                // Other exception types are not caught here and leave the constructor.
                Debug.LogException(ex);
            }
        }

        /// <summary>
        /// Searched from Root by Name_Btn_Cell. Btn_CellDelegate and Sprite_CellBtnBG both start
        /// from this button, so if it is missing they throw on the .gameObject access instead of
        /// returning null.
        /// </summary>
        public UIButton Btn_Cell
        {
            get
            {
                if (_Btn_Cell == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _Btn_Cell, Name_Btn_Cell);
                }
                return _Btn_Cell;
            }
        }
        /// <summary>
        /// The setter lets outside code swap the delegate, and assigning null makes the next read
        /// search the button's object again. Replacing it does not move OnChooseClick, which stays
        /// subscribed on the delegate read in the constructor.
        /// </summary>
        public UIButtonDelegate Btn_CellDelegate
        {
            get
            {
                if (_Btn_CellDelegate == null)
                {
                    // Searched on the button's own object, not the cell root, so the button must
                    // be found first.
                    GlobalFunction.FetchComponent(Btn_Cell.gameObject, ref _Btn_CellDelegate);
                }
                return _Btn_CellDelegate;
            }
            set { _Btn_CellDelegate = value; }
        }
        public UISprite Sprite_CellBtnBG
        {
            get
            {
                if (_Sprite_CellBtnBG == null)
                {
                    // The background sprite is searched under the button rather than the cell
                    // root, so a sprite with the same name elsewhere in the cell is never picked
                    // up.
                    GlobalFunction.FetchComponent(Btn_Cell.gameObject, ref _Sprite_CellBtnBG, Name_Sprite_CellBtnBG);
                }
                return _Sprite_CellBtnBG;
            }
        }
        /// <summary>
        /// SetSelectColor sets both the text color and the outline color of this label, so it is
        /// read twice per call but looked up at most once.
        /// </summary>
        public UILabel Lbl_ItemName
        {
            get
            {
                if (_Lbl_ItemName == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _Lbl_ItemName, Name_Lbl_ItemName);
                }
                return _Lbl_ItemName;
            }
        }
        public UILabel Lbl_ItemDesr
        {
            get
            {
                if (_Lbl_ItemDesr == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _Lbl_ItemDesr, Name_Lbl_ItemDesr);
                }
                return _Lbl_ItemDesr;
            }
        }
        /// <summary>
        /// Lbl_ItemDesr and Lbl_Goal get the same color in both branches of SetSelectColor, so they
        /// always match each other.
        /// </summary>
        public UILabel Lbl_Goal
        {
            get
            {
                if (_Lbl_Goal == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _Lbl_Goal, Name_Lbl_Goal);
                }
                return _Lbl_Goal;
            }
        }
        /// <summary>
        /// Recolored with its own bar colors, which are separate from the button background colors,
        /// so the bar and the background can differ in either state.
        /// </summary>
        public UISprite Sprite_Bar
        {
            get
            {
                if (_Sprite_Bar == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _Sprite_Bar, Name_Sprite_Bar);
                }
                return _Sprite_Bar;
            }
        }
        /// <summary>
        /// SetSelectColor leaves this icon and Lbl_ITEM_Limit_Number untouched, so their look does
        /// not follow the selection state.
        /// </summary>
        public UISprite Sprite_ItemIcon
        {
            get
            {
                if (_Sprite_ItemIcon == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _Sprite_ItemIcon, Name_Sprite_ItemIcon);
                }
                return _Sprite_ItemIcon;
            }
        }
        public UILabel Lbl_ITEM_Limit_Number
        {
            get
            {
                if (_Lbl_ITEM_Limit_Number == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _Lbl_ITEM_Limit_Number, Name_Lbl_ITEM_Limit_Number);
                }
                return _Lbl_ITEM_Limit_Number;
            }
        }

        public GameObject Root
        {
            get { return _root; }
        }

        /// <summary>
        /// Hiding a cell resets neither isChoose nor its colors. Both carry over when it is shown
        /// again.
        /// </summary>
        public void SetActive(bool active)
        {
            Root.SetActive(active);
        }

        /// <summary>
        /// Both branches write the same six widget colors, so switching between the two states
        /// always fully replaces the previous look. Any widget added to one branch needs its
        /// counterpart in the other.
        /// </summary>
        public void SetSelectColor(bool select)
        {
            if (select)
            {
                // Each widget property here may run a lookup. If one comes back null the
                // assignment throws, and the widgets already recolored above it keep their new
                // color while the rest keep the old one.
                Sprite_CellBtnBG.color = SelectBtnColor;
                Sprite_Bar.color = SelectBarColor;
                Lbl_ItemName.color = SelectItemLblColor;
                // The item name's outline takes the plain label color, not the item label color.
                Lbl_ItemName.effectColor = SelectLblColor;
                Lbl_ItemDesr.color = SelectLblColor;
                Lbl_Goal.color = SelectLblColor;
            }
            else
            {
                Sprite_CellBtnBG.color = UnSelectBtnColor;
                Sprite_Bar.color = UnSelectBarColor;
                Lbl_ItemName.color = UnSelectItemLblColor;
                Lbl_ItemName.effectColor = UnSelectLblColor;
                Lbl_ItemDesr.color = UnSelectLblColor;
                Lbl_Goal.color = UnSelectLblColor;
            }
        }

        /// <summary>
        /// Clicks count only while the game is in its main state, so a click during any other state
        /// leaves the choice flag unchanged.
        /// </summary>
        void OnChooseClick(System.Object sender, System.Object e)
        {
            // Main.GameStatus is read fresh on every click, so a cell ignored during another state
            // responds again once the game is back in its main state.
            if (Main.GameStatus != EGameStatus.Main)
            {
                return;
            }
            // The flag is set before the research tab refreshes, so that refresh already sees this
            // cell as chosen. Nothing in this class clears it again.
            isChoose = true;
            // The tab is reached through the global UI manager rather than through a reference
            // held by the cell, so the refresh goes to whichever mailbox Main.UIManager holds at
            // click time.
            Main.UIManager.UIMailBox._ResearchTab.UpdateContent();
        }
    }



    /// <summary>
    /// Widget cache for the monthly pass entry, with an OK button and two item slots.
    /// </summary>
    private class __MonthlyPassContent
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced. All widget searches in this entry
        /// start here or at the OK button found under it.
        /// </summary>
        GameObject _root;
        UIButton _OKButton;
        UIButtonDelegate _OKButtonDelegate;
        UILabel _MP_Lbl_Done;
        UILabel _MP_Lbl_DueTime;
        UILabel _MP_Lbl_Item1Msg;
        UILabel _MP_Lbl_Item2Msg;
        UILabel _MP_Lbl_Msg1;
        UILabel _MP_Lbl_Msg2;
        UILabel _MP_Lbl_Msg3;
        UISprite _MP_Sprite_Item1;
        UISprite _MP_Sprite_Item2;

        /// <summary>
        /// Only stores the root and looks up no widget. A prefab missing a widget therefore shows
        /// up on that widget's first read, not here.
        /// </summary>
        public __MonthlyPassContent(GameObject root)
        {
            _root = root;
        }

        /// <summary>
        /// Writes the cached field directly without going through the OKButton lookup, so OKButton
        /// must already have been read once for this to reach the button.
        /// </summary>
        public void SetOKButtonActive(bool aVal)
        {
            _OKButton.active = aVal;
        }

        /// <summary>
        /// Searched under Root by StrMP_OKButtonName. OKButtonDelegate starts its own search from
        /// this button's object, so it needs the button to be present.
        /// </summary>
        public UIButton OKButton
        {
            get
            {
                if (_OKButton == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _OKButton, StrMP_OKButtonName);
                }
                return _OKButton;
            }
        }
        public UIButtonDelegate OKButtonDelegate
        {
            get
            {
                if (_OKButtonDelegate == null)
                {
                    // The handler is taken from the OK button's object, so the button lookup runs
                    // first.
                    GlobalFunction.FetchComponent(OKButton.gameObject, ref _OKButtonDelegate);
                }
                return _OKButtonDelegate;
            }
            // Lets outside code replace the cached handler component. Assigning null makes the
            // next read fetch it from the button's object again.
            set { _OKButtonDelegate = value; }
        }
        /// <summary>
        /// This label and the labels and sprites below are each searched directly under Root by
        /// their own name and cached on their own. Reading one never runs another's lookup, and
        /// they can be read in any order.
        /// </summary>
        public UILabel MP_Lbl_Done
        {
            get
            {
                if (_MP_Lbl_Done == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _MP_Lbl_Done, StrMP_Lbl_Done);
                }
                return _MP_Lbl_Done;
            }
        }
        public UILabel MP_Lbl_DueTime
        {
            get
            {
                if (_MP_Lbl_DueTime == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _MP_Lbl_DueTime, StrMP_Lbl_DueTime);
                }
                return _MP_Lbl_DueTime;
            }
        }
        /// <summary>
        /// The two item slots are separate fields with separate names and no indexed access, so
        /// code filling both slots reads each numbered property in turn.
        /// </summary>
        public UILabel MP_Lbl_Item1Msg
        {
            get
            {
                if (_MP_Lbl_Item1Msg == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _MP_Lbl_Item1Msg, StrMP_Lbl_Item1Msg);
                }
                return _MP_Lbl_Item1Msg;
            }
        }
        public UILabel MP_Lbl_Item2Msg
        {
            get
            {
                if (_MP_Lbl_Item2Msg == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _MP_Lbl_Item2Msg, StrMP_Lbl_Item2Msg);
                }
                return _MP_Lbl_Item2Msg;
            }
        }
        /// <summary>
        /// The three message labels follow the same pattern, each with its own name string and its
        /// own cached field.
        /// </summary>
        public UILabel MP_Lbl_Msg1
        {
            get
            {
                if (_MP_Lbl_Msg1 == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _MP_Lbl_Msg1, StrMP_Lbl_Msg1);
                }
                return _MP_Lbl_Msg1;
            }
        }
        public UILabel MP_Lbl_Msg2
        {
            get
            {
                if (_MP_Lbl_Msg2 == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _MP_Lbl_Msg2, StrMP_Lbl_Msg2);
                }
                return _MP_Lbl_Msg2;
            }
        }
        public UILabel MP_Lbl_Msg3
        {
            get
            {
                if (_MP_Lbl_Msg3 == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _MP_Lbl_Msg3, StrMP_Lbl_Msg3);
                }
                return _MP_Lbl_Msg3;
            }
        }
        public UISprite MP_Sprite_Item1
        {
            get
            {
                if (_MP_Sprite_Item1 == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _MP_Sprite_Item1, StrMP_Sprite_Item1);
                }
                return _MP_Sprite_Item1;
            }
        }
        public UISprite MP_Sprite_Item2
        {
            get
            {
                if (_MP_Sprite_Item2 == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _MP_Sprite_Item2, StrMP_Sprite_Item2);
                }
                return _MP_Sprite_Item2;
            }
        }
        public GameObject Root
        {
            get { return _root; }
        }

        /// <summary>
        /// Only the root object's active state changes. The cached widget fields are kept, so
        /// showing the entry again reuses them.
        /// </summary>
        public void SetActive(bool active)
        {
            Root.SetActive(active);
        }
    }


    /// <summary>
    /// Widget cache for a battle report entry. Replay, revenge and share widgets are found the same
    /// way as every other field: on first read, retried while missing.
    /// </summary>
    private class __BattleRecord
    {
        /// <summary>
        /// Held from the constructor on. Every widget here is searched from it except the two
        /// button labels and the three button delegates, which start from their own button.
        /// </summary>
        GameObject _root;
        UIButton _replayButton;
        UIButtonDelegate _replayButtonDelegate;
        UILabel _replayButtonLabel;
        UIButton _revengeButton;
        UIButtonDelegate _revengeButtonDelegate;
        UILabel _revengeButtonLabel;
        UILabel _contentLabel1;
        UILabel _contentLabel2;
        UILabel _NoReplayLabel;
        UILabel _NoRevengeLabel;

        UISprite _BattleBG1;
        UILabel _BattleEnemyName;
        UILabel _BattleEnemyLevel;
        UISprite _BattleEnemyRankIcon;
        UILabel _BattleFoodNumber;
        UILabel _BattleRubyNumber;
        UILabel _BattleStoneNumber;
        UILabel _BattleTimeAgo;
        UILabel _LabDefence;
        UILabel _LabLost;
        UISprite _BattleStart1;
        UISprite _BattleStart2;
        UISprite _BattleStart3;
        UISprite _BattleStart4;
        UIButton _BattleFacebookBtn;
        UIButtonDelegate _BattleFacebookBtnDelegate;

        /// <summary>
        /// Storing the root is the whole setup. No replay, revenge or share handler is hooked here;
        /// handlers are attached by reading the delegate properties.
        /// </summary>
        public __BattleRecord(GameObject root)
        {
            _root = root;
        }

        /// <summary>
        /// Searched under Root rather than under the replay button, so it can still be found when
        /// the replay button is absent.
        /// </summary>
        public UILabel NoReplayLabel
        {
            get
            {
                if (_NoReplayLabel == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _NoReplayLabel, Name_NoReplayLabel);
                }
                return _NoReplayLabel;
            }
        }
        public UILabel NoRevengeLabel
        {
            get
            {
                if (_NoRevengeLabel == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _NoRevengeLabel, Name_NoRevengeLabel);
                }
                return _NoRevengeLabel;
            }
        }
        /// <summary>
        /// The replay delegate and the replay label are both found under this button. If it is
        /// missing, reading either of them throws a NullReferenceException from the .gameObject
        /// access instead of returning null.
        /// </summary>
        public UIButton BattleReplayButton
        {
            get
            {
                if (_replayButton == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _replayButton, MailBattleReplayButtonName);
                }
                return _replayButton;
            }
        }
        /// <summary>
        /// Unlike the research and monthly pass delegates it has no setter, so the lookup is the
        /// only way this field gets filled.
        /// </summary>
        public UIButtonDelegate BattleReplayButtonDelegate
        {
            get
            {
                if (_replayButtonDelegate == null)
                {
                    // The delegate lives on the replay button's object, so reading it resolves the
                    // button first.
                    GlobalFunction.FetchComponent(BattleReplayButton.gameObject, ref _replayButtonDelegate);
                }
                return _replayButtonDelegate;
            }
        }
        public UILabel BattleReplayButtonLabel
        {
            get
            {
                if (_replayButtonLabel == null)
                {
                    // Searched under the replay button so that it cannot collide with the revenge
                    // button's label.
                    GlobalFunction.FetchComponent(BattleReplayButton.gameObject, ref _replayButtonLabel, MailBattleReplayButtonLabelName);
                }
                return _replayButtonLabel;
            }
        }
        public UIButton BattleRevengeButton
        {
            get
            {
                if (_revengeButton == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _revengeButton, MailBattleRevengeButtonName);
                }
                return _revengeButton;
            }
        }
        /// <summary>
        /// Resolves BattleRevengeButton first, so the revenge button and its handler stand or fall
        /// together.
        /// </summary>
        public UIButtonDelegate BattleRevengeButtonDelegate
        {
            get
            {
                if (_revengeButtonDelegate == null)
                {
                    GlobalFunction.FetchComponent(BattleRevengeButton.gameObject, ref _revengeButtonDelegate);
                }
                return _revengeButtonDelegate;
            }
        }
        public UILabel BattleRevengeButtonLabel
        {
            get
            {
                if (_revengeButtonLabel == null)
                {
                    // Searched under the revenge button so that it cannot collide with the replay
                    // button's label.
                    GlobalFunction.FetchComponent(BattleRevengeButton.gameObject, ref _revengeButtonLabel, MailBattleRevengeButtonLabelName);
                }
                return _revengeButtonLabel;
            }
        }
        /// <summary>
        /// Found under Root like the replay and revenge buttons. BattleFacebookBtnDelegate starts
        /// its search from this button's object.
        /// </summary>
        public UIButton BattleFacebookBtn
        {
            get
            {
                if (_BattleFacebookBtn == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _BattleFacebookBtn, Name_BattleFacebookBtn);
                }
                return _BattleFacebookBtn;
            }
        }
        public UIButtonDelegate BattleFacebookBtnDelegate
        {
            get
            {
                if (_BattleFacebookBtnDelegate == null)
                {
                    GlobalFunction.FetchComponent(BattleFacebookBtn.gameObject, ref _BattleFacebookBtnDelegate);
                }
                return _BattleFacebookBtnDelegate;
            }
        }
        /// <summary>
        /// ContentLabel1 and ContentLabel2 are independent lookups under Root. Neither depends on a
        /// button, so both stay readable when the buttons are missing.
        /// </summary>
        public UILabel ContentLabel1
        {
            get
            {
                if (_contentLabel1 == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _contentLabel1, MailContentLabel1Name);
                }
                return _contentLabel1;
            }
        }
        public UILabel ContentLabel2
        {
            get
            {
                if (_contentLabel2 == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _contentLabel2, MailContentLabel2Name);
                }
                return _contentLabel2;
            }
        }

        /// <summary>
        /// The four BattleStart sprites are separate fields with separate names and nothing here
        /// groups them, so code setting all four reads each property in turn.
        /// </summary>
        public UISprite BattleStart1
        {
            get
            {
                if (_BattleStart1 == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _BattleStart1, Name_BattleStart1);
                }
                return _BattleStart1;
            }
        }
        public UISprite BattleStart2
        {
            get
            {
                if (_BattleStart2 == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _BattleStart2, Name_BattleStart2);
                }
                return _BattleStart2;
            }
        }
        public UISprite BattleStart3
        {
            get
            {
                if (_BattleStart3 == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _BattleStart3, Name_BattleStart3);
                }
                return _BattleStart3;
            }
        }
        public UISprite BattleStart4
        {
            get
            {
                if (_BattleStart4 == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _BattleStart4, Name_BattleStart4);
                }
                return _BattleStart4;
            }
        }

        public UISprite BattleBG1
        {
            get
            {
                if (_BattleBG1 == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _BattleBG1, Name_BattleBG1);
                }
                return _BattleBG1;
            }
        }
        public UILabel BattleEnemyName
        {
            get
            {
                if (_BattleEnemyName == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _BattleEnemyName, Name_BattleEnemyName);
                }
                return _BattleEnemyName;
            }
        }
        public UILabel BattleEnemyLevel
        {
            get
            {
                if (_BattleEnemyLevel == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _BattleEnemyLevel, Name_BattleEnemyLevel);
                }
                return _BattleEnemyLevel;
            }
        }
        public UISprite BattleEnemyRankIcon
        {
            get
            {
                if (_BattleEnemyRankIcon == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _BattleEnemyRankIcon, Name_BattleEnemyRankIcon);
                }
                return _BattleEnemyRankIcon;
            }
        }
        /// <summary>
        /// Food, ruby and stone counts are three independent labels under Root, each cached on
        /// first read.
        /// </summary>
        public UILabel BattleFoodNumber
        {
            get
            {
                if (_BattleFoodNumber == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _BattleFoodNumber, Name_BattleFoodNumber);
                }
                return _BattleFoodNumber;
            }
        }
        public UILabel BattleRubyNumber
        {
            get
            {
                if (_BattleRubyNumber == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _BattleRubyNumber, Name_BattleRubyNumber);
                }
                return _BattleRubyNumber;
            }
        }
        public UILabel BattleStoneNumber
        {
            get
            {
                if (_BattleStoneNumber == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _BattleStoneNumber, Name_BattleStoneNumber);
                }
                return _BattleStoneNumber;
            }
        }
        public UILabel BattleTimeAgo
        {
            get
            {
                if (_BattleTimeAgo == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _BattleTimeAgo, Name_BattleTimeAgo);
                }
                return _BattleTimeAgo;
            }
        }

        /// <summary>
        /// LabDefence and LabLost are separate labels, and nothing in this class switches between
        /// them. Which one shows is left to the code that fills the entry.
        /// </summary>
        public UILabel LabDefence
        {
            get
            {
                if (_LabDefence == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _LabDefence, Name_LabDefence);
                }
                return _LabDefence;
            }
        }
        public UILabel LabLost
        {
            get
            {
                if (_LabLost == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _LabLost, Name_LabLost);
                }
                return _LabLost;
            }
        }

        public GameObject Root
        {
            get { return _root; }
        }

        /// <summary>
        /// Hides the report together with its buttons. The cached button and delegate fields stay
        /// as they were.
        /// </summary>
        public void SetActive(bool active)
        {
            Root.SetActive(active);
        }
    }



    /// <summary>
    /// Widget cache for a reward message entry: text, a receive button and up to three reward items
    /// with their own click handlers.
    /// </summary>
    private class __Message
    {
        /// <summary>
        /// Root is used directly only by MessageLabel and MessageBtn. Every other widget in this
        /// entry is reached through that button or its parent.
        /// </summary>
        GameObject _root;
        UILabel _messageLabel;
        UIButton _messageBtn;
        UILabel _messageBtnLabel;
        UIButtonDelegate _awardReceiveDelegate;

        UILabel _lbl_MsgItem1;
        UISprite _sprite_MsgItem1;
        UIButtonDelegate _sprite_MsgItem1_Delegate;
        UILabel _lbl_MsgItem2;
        UISprite _sprite_MsgItem2;
        UIButtonDelegate _sprite_MsgItem2_Delegate;
        UILabel _lbl_MsgItem3;
        UISprite _sprite_MsgItem3;
        UIButtonDelegate _sprite_MsgItem3_Delegate;
        UILabel _lbl_DisableTime;

        /// <summary>
        /// Only the root is stored. No lookup runs until a property is read, so the button
        /// dependency of the item widgets is first tested on that read.
        /// </summary>
        public __Message(GameObject root)
        {
            _root = root;
        }

        /// <summary>
        /// Item widgets are searched under the parent of the message button rather than under Root.
        /// Each of these lookups therefore resolves MessageBtn first, and does not find its widget
        /// while the button is missing.
        /// </summary>
        public UILabel Lbl_MsgItem1
        {
            get
            {
                if (_lbl_MsgItem1 == null)
                {
                    // If MessageBtn is null the .transform access throws, and if the button has no
                    // parent the .gameObject access throws. This label therefore needs both the
                    // button and a parent object above it.
                    GlobalFunction.FetchComponent(MessageBtn.transform.parent.gameObject, ref _lbl_MsgItem1, NameLbl_MsgItem1);
                }
                return _lbl_MsgItem1;
            }
        }

        /// <summary>
        /// The same object and name serve this sprite and sprite_MsgItem1_Delegate. The two are
        /// fetched and cached separately but end up on one object.
        /// </summary>
        public UISprite Sprite_MsgItem1
        {
            get
            {
                if (_sprite_MsgItem1 == null)
                {
                    GlobalFunction.FetchComponent(MessageBtn.transform.parent.gameObject, ref _sprite_MsgItem1, NameSprite_MsgItem1);
                }
                return _sprite_MsgItem1;
            }
        }

        /// <summary>
        /// Found under the same object and name as Sprite_MsgItem1, so the sprite and its click
        /// handler sit on one object.
        /// </summary>
        public UIButtonDelegate sprite_MsgItem1_Delegate
        {
            get
            {
                if (_sprite_MsgItem1_Delegate == null)
                {
                    GlobalFunction.FetchComponent(MessageBtn.transform.parent.gameObject, ref _sprite_MsgItem1_Delegate, NameSprite_MsgItem1);
                }
                return _sprite_MsgItem1_Delegate;
            }
        }

        /// <summary>
        /// Items 2 and 3 repeat item 1's pattern with their own names. Each label, sprite and
        /// handler has its own cached field, so a missing item 3 does not affect items 1 and 2.
        /// </summary>
        public UILabel Lbl_MsgItem2
        {
            get
            {
                if (_lbl_MsgItem2 == null)
                {
                    GlobalFunction.FetchComponent(MessageBtn.transform.parent.gameObject, ref _lbl_MsgItem2, NameLbl_MsgItem2);
                }
                return _lbl_MsgItem2;
            }
        }

        public UISprite Sprite_MsgItem2
        {
            get
            {
                if (_sprite_MsgItem2 == null)
                {
                    GlobalFunction.FetchComponent(MessageBtn.transform.parent.gameObject, ref _sprite_MsgItem2, NameSprite_MsgItem2);
                }
                return _sprite_MsgItem2;
            }
        }

        /// <summary>
        /// Shares its object and name with Sprite_MsgItem2.
        /// </summary>
        public UIButtonDelegate sprite_MsgItem2_Delegate
        {
            get
            {
                if (_sprite_MsgItem2_Delegate == null)
                {
                    GlobalFunction.FetchComponent(MessageBtn.transform.parent.gameObject, ref _sprite_MsgItem2_Delegate, NameSprite_MsgItem2);
                }
                return _sprite_MsgItem2_Delegate;
            }
        }

        public UILabel Lbl_MsgItem3
        {
            get
            {
                if (_lbl_MsgItem3 == null)
                {
                    GlobalFunction.FetchComponent(MessageBtn.transform.parent.gameObject, ref _lbl_MsgItem3, NameLbl_MsgItem3);
                }
                return _lbl_MsgItem3;
            }
        }

        public UISprite Sprite_MsgItem3
        {
            get
            {
                if (_sprite_MsgItem3 == null)
                {
                    GlobalFunction.FetchComponent(MessageBtn.transform.parent.gameObject, ref _sprite_MsgItem3, NameSprite_MsgItem3);
                }
                return _sprite_MsgItem3;
            }
        }

        /// <summary>
        /// Shares its object and name with Sprite_MsgItem3.
        /// </summary>
        public UIButtonDelegate sprite_MsgItem3_Delegate
        {
            get
            {
                if (_sprite_MsgItem3_Delegate == null)
                {
                    GlobalFunction.FetchComponent(MessageBtn.transform.parent.gameObject, ref _sprite_MsgItem3_Delegate, NameSprite_MsgItem3);
                }
                return _sprite_MsgItem3_Delegate;
            }
        }

        public UILabel Lbl_DisableTime
        {
            get
            {
                if (_lbl_DisableTime == null)
                {
                    // The disable-time label is also searched under the message button's parent,
                    // so it has the same button dependency as the item widgets.
                    GlobalFunction.FetchComponent(MessageBtn.transform.parent.gameObject, ref _lbl_DisableTime, NameLbl_DisableTime);
                }
                return _lbl_DisableTime;
            }
        }

        /// <summary>
        /// Searched under Root, so it does not depend on the message button and stays readable when
        /// the button is missing.
        /// </summary>
        public UILabel MessageLabel
        {
            get
            {
                if (_messageLabel == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _messageLabel, MailMessageLabelName);
                }
                return _messageLabel;
            }
        }
        /// <summary>
        /// MessageBtnLabel and AwardReceiveDelegateDelegate search this button's object, and the
        /// item and disable-time widgets search its parent. If this lookup fails, all of those
        /// throw when read.
        /// </summary>
        public UIButton MessageBtn
        {
            get
            {
                if (_messageBtn == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _messageBtn, MailMessageBtnName);
                }
                return _messageBtn;
            }
        }
        public UILabel MessageBtnLabel
        {
            get
            {
                if (_messageBtnLabel == null)
                {
                    // The label is searched inside the button, so it is tied to that button and
                    // not to any other label with the same name in the entry.
                    GlobalFunction.FetchComponent(MessageBtn.gameObject, ref _messageBtnLabel, MailMessageBtnLabelName);
                }
                return _messageBtnLabel;
            }
        }
        /// <summary>
        /// The receive handler sits on the message button's object, so it is found only after the
        /// button lookup succeeds.
        /// </summary>
        public UIButtonDelegate AwardReceiveDelegateDelegate
        {
            get
            {
                if (_awardReceiveDelegate == null)
                {
                    GlobalFunction.FetchComponent(MessageBtn.gameObject, ref _awardReceiveDelegate);
                }
                return _awardReceiveDelegate;
            }
        }

        public GameObject Root
        {
            get { return _root; }
        }

        /// <summary>
        /// Hides the whole message, including the item widgets under the button's parent, provided
        /// that parent lies under Root.
        /// </summary>
        public void SetActive(bool active)
        {
            Root.SetActive(active);
        }
    }

    private partial class __Facebook
    {
        /// <summary>
        /// Set only in the constructor. Every widget lookup shown in this class starts from it.
        /// </summary>
        GameObject _root;

        UISprite _FBIcon;
        UILabel _FBPlayerName_Lbl;
        UITexture _UnitIconFB;
        UILabel _FBLeftTime;
        UILabel _FacebookLabel;
        UIButton _FBOkBtn;
        UIButtonDelegate _FBOkBtnDelegate;
        UILabel _FBOkBtnLabel;
        UIButton _FBReplayBtn;
        UIButtonDelegate _FBReplayBtnDelegate;
        UILabel _FBReplayBtnLabel;

        /// <summary>
        /// Filled in by the code that shows the entry; the widget lookups in this class never read
        /// these two values.
        /// </summary>
        public string messageId;
        public int GameID;

        /// <summary>
        /// Only the root is stored. messageId and GameID keep their defaults, null and zero, until
        /// code that shows the entry assigns them.
        /// </summary>
        public __Facebook(GameObject root)
        {
            _root = root;
        }


        /// <summary>
        /// This icon is a UISprite while UnitIconFB is a UITexture, so the two icon lookups ask for
        /// different component types and cannot find each other's widget.
        /// </summary>
        public UISprite FBIcon
        {
            get
            {
                if ( _FBIcon == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _FBIcon, Name_FBIcon);
                }
                return _FBIcon;
            }
        }

        /// <summary>
        /// Looked up under Root by its own name and cached. A missing label leaves the field null
        /// and is searched for again on each read.
        /// </summary>
        public UILabel FBPlayerName_Lbl
        {
            get
            {
                if ( _FBPlayerName_Lbl == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _FBPlayerName_Lbl, Name_FBPlayerName_Lbl);
                }
                return _FBPlayerName_Lbl;
            }
        }

        public UITexture UnitIconFB
        {
            get
            {
                if ( _UnitIconFB == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _UnitIconFB, Name_UnitIconFB);
                }
                return _UnitIconFB;
            }
        }

        /// <summary>
        /// Cached independently of the other labels, so whether it is found depends only on
        /// Name_FBLeftTime being present under Root.
        /// </summary>
        public UILabel FBLeftTime
        {
            get
            {
                if ( _FBLeftTime == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _FBLeftTime, Name_FBLeftTime);
                }
                return _FBLeftTime;
            }
        }

        public UILabel FacebookLabel
        {
            get
            {
                if ( _FacebookLabel == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _FacebookLabel, Name_FacebookLabel);
                }
                return _FacebookLabel;
            }
        }

        /// <summary>
        /// Searched under Root by Name_FBOkBtn. When no such button exists the property returns
        /// null, and the search runs again on the next read.
        /// </summary>
        public UIButton FBOkBtn
        {
            get
            {
                if ( _FBOkBtn == null)
                {
                    GlobalFunction.FetchComponent(Root, ref _FBOkBtn, Name_FBOkBtn);
                }
                return _FBOkBtn;
            }
        }
    }
}
