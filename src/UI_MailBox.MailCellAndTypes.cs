/*
 * Builds and wires one mail list cell, and declares the tab, kind and event types that the mail
 * box panel shares. A __Mail is constructed from a cell GameObject: it finds the child content
 * blocks by name, wraps each one in a helper object, and subscribes to their button delegates.
 * Simple clicks are re-raised as __Mail events carrying the cell itself. Replay and revenge clicks
 * instead check game state and send network messages directly. The __Facebook helper, like the
 * other content wrappers, looks up its NGUI components lazily on first access and caches them in
 * backing fields.
 */
using System;
using System.Runtime.CompilerServices;

using UnityEngine;
public partial class UI_MailBox : UIBase
{
    private partial class __Facebook
    {
        /// <summary>
        /// Looked up once on first read and cached in _FBOkBtnDelegate; later reads return the
        /// cached component without searching again.
        /// </summary>
        public UIButtonDelegate FBOkBtnDelegate
        {
            get
            {
                if (_FBOkBtnDelegate == null)
                {
                    GlobalFunction.FetchComponent<UIButtonDelegate>(FBOkBtn.gameObject, ref _FBOkBtnDelegate);
                }
                return _FBOkBtnDelegate;
            }
        }
        public UILabel FBOkBtnLabel
        {
            get
            {
                if (_FBOkBtnLabel == null)
                {
                    // Searches under the OK button for a label named by Name_FacebookLabel rather
                    // than taking the first UILabel found.
                    GlobalFunction.FetchComponent<UILabel>(FBOkBtn.gameObject, ref _FBOkBtnLabel, UI_MailBox.Name_FacebookLabel);
                }
                return _FBOkBtnLabel;
            }
        }

        public UIButton FBReplayBtn
        {
            get
            {
                if (_FBReplayBtn == null)
                {
                    // Unlike the OK button's parts, the replay button is searched for from Root by
                    // name, and its delegate and label are then fetched from the button's own
                    // GameObject.
                    GlobalFunction.FetchComponent<UIButton>(Root, ref _FBReplayBtn, UI_MailBox.Name_FBReplayBtn);
                }
                return _FBReplayBtn;
            }
        }
        public UIButtonDelegate FBReplayBtnDelegate
        {
            get
            {
                if (_FBReplayBtnDelegate == null)
                {
                    GlobalFunction.FetchComponent<UIButtonDelegate>(FBReplayBtn.gameObject, ref _FBReplayBtnDelegate);
                }
                return _FBReplayBtnDelegate;
            }
        }
        public UILabel FBReplayBtnLabel
        {
            get
            {
                if (_FBReplayBtnLabel == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(FBReplayBtn.gameObject, ref _FBReplayBtnLabel, UI_MailBox.Name_FBReplayBtnLabel);
                }
                return _FBReplayBtnLabel;
            }
        }

        public UnityEngine.GameObject Root
        {
            get
            {
                return _root;
            }
        }

        /// <summary>
        /// Hides or shows the whole Facebook content block through its root GameObject.
        /// </summary>
        public void SetActive(bool active)
        {
            Root.SetActive(active);
        }
    }
    /// <summary>
    /// Byte-backed, so a value fits in a single byte.
    /// </summary>
    private enum ResearchKind : byte
    {
        normal,
        gold
    }
    public enum eSqlMailStateKind
    {
        SqlMailStateKind_None,
        SqlMailStateKind_Gain,
        SqlMailStateKind_Visable
    }
    public enum buyKind
    {
        CannotBuy,
        NotBuy,
        NotGetPoint,
        GetPoint
    }
    /// <summary>
    /// Per-cell controller. Only the content wrappers whose child objects exist are created, so any
    /// of battleRecord, message, gift, mpContent or fcaebook may be null.
    /// </summary>
    private class __Mail
    {
        private GameObject _root;
        public UI_MailBox.__BattleRecord battleRecord;
        public UI_MailBox.__Message message;
        public UI_MailBox.__Gift gift;
        public UI_MailBox.__MonthlyPassContent mpContent;
        public UI_MailBox.__Facebook fcaebook;
        private UISprite _mailBaseSprite;
        private UISprite _mailMaskSprite;
        /// <summary>
        /// Index values set by the owner. The click handlers treat a battleRecordIndex of -1 as "no
        /// record" and ignore the click.
        /// </summary>
        public ushort AwardRecordIndex;
        public int battleRecordIndex;
        public int messageSerial;
        /// <summary>
        /// Cooldown end stored as a double in Delphi time format. RevengeTimeColdDown converts to
        /// and from it through EngineTools.
        /// </summary>
        private double _RevengeTimeColdDownn = 0;
        /// <summary>
        /// Each event passes this __Mail, so one handler can serve every cell and still tell which
        /// cell was clicked.
        /// </summary>
        public event UI_MailBox.__MailEventHandler GetClick;
        public event UI_MailBox.__MailEventHandler BattleRevengeClick;
        public event UI_MailBox.__MailEventHandler AwardClick;
        public event UI_MailBox.__MailEventHandler MP_OK_Click;
        public event UI_MailBox.__MailEventHandler GetKaKaoGiftClick;
        public event UI_MailBox.__MailEventHandler FudaiClick;
        public GameObject Root
        {
            get
            {
                return this._root;
            }
        }
        /// <summary>
        /// Lazily fetched by name under Root and then cached; it needs a non-null Root.
        /// </summary>
        public UISprite MailBaseSprite
        {
            get
            {
                if (this._mailBaseSprite == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(this.Root, ref this._mailBaseSprite, UI_MailBox.MailBaseSpriteName);
                }
                return this._mailBaseSprite;
            }
        }
        public UISprite MailMaskSprite
        {
            get
            {
                if (this._mailMaskSprite == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(this.Root, ref this._mailMaskSprite, UI_MailBox.MailMaskSpriteName);
                }
                return this._mailMaskSprite;
            }
        }
        public RDBBattleRecord BattleRecord
        {
            get;
            set;
        }
        public byte Day
        {
            get;
            set;
        }
        public System.DateTime RevengeTimeColdDown
        {
            get
            {
                // Converts the stored Delphi value on every read, so each read returns a new
                // DateTime and never a cached one.
                return LanmeLor.Memory.EngineTools.DelphiToCSharpTime(this._RevengeTimeColdDownn);
            }
            set
            {
                this._RevengeTimeColdDownn = LanmeLor.Memory.EngineTools.CSharpToDelphiTime(value);
            }
        }
        /// <summary>
        /// If cellRoot is null, the error is logged and construction stops, leaving Root and every
        /// content wrapper null.
        /// </summary>
        public __Mail(GameObject cellRoot)
        {
            if (cellRoot == null)
            {
                Debug.LogError("Argument \"cellRoot\" can not be null!");
                return;
            }
            this._root = cellRoot;
            // Only direct children are examined, and each is matched by exact name. Unknown
            // children are skipped.
            for (int i = 0; i != cellRoot.transform.childCount; i++)
            {
                Transform transform = cellRoot.transform.GetChild(i);
                string name = transform.name;
                if (name != null)
                {
                    if (name == "BattleRecordContent")
                    {
                        this.battleRecord = new UI_MailBox.__BattleRecord(transform.gameObject);
                        // The Facebook button inside a battle record is always hidden when the
                        // cell is built.
                        this.battleRecord.BattleFacebookBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (name == "MessageContent")
                        {
                            this.message = new UI_MailBox.__Message(transform.gameObject);
                        }
                        else
                        {
                            if (name == "GiftContent")
                            {
                                this.gift = new UI_MailBox.__Gift(transform.gameObject);
                            }
                            else
                            {
                                if (name == "FacebookContent")
                                {
                                    this.fcaebook = new UI_MailBox.__Facebook(transform.gameObject);
                                }
                                else
                                {
                                    if (name == "MonthlyPassContent")
                                    {
                                        this.mpContent = new UI_MailBox.__MonthlyPassContent(transform.gameObject);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The subscriptions run in order. If any wrapper or delegate is missing, the
            // NullReferenceException is logged and every subscription after it is skipped, while
            // those before it remain.
            try
            {
                this.gift.GetButtonDelegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnOKClick);
                this.battleRecord.BattleReplayButtonDelegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnReplayClick);
                this.battleRecord.BattleRevengeButtonDelegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnRevengeClick);
                this.message.AwardReceiveDelegateDelegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnAwardClick);

                // All three message item sprites raise the same FudaiClick event, so a subscriber
                // cannot tell which item was pressed.
                this.message.sprite_MsgItem1_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnFudaiClick);
                this.message.sprite_MsgItem2_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnFudaiClick);
                this.message.sprite_MsgItem3_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnFudaiClick);
                this.mpContent.OKButtonDelegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnMP_OK_Click);
                this.fcaebook.FBOkBtnDelegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnGetKaKaoGift_Click);
            }
            catch (NullReferenceException ex)
            {
                Debug.LogException(ex);
            }
        }
        /// <summary>
        /// Recolors only the gift block's three amount labels and its get-button label. If gift is
        /// null, nothing changes and the exception is only logged.
        /// </summary>
        public void SetLabelColorForAll(Color color)
        {
            try
            {
                this.gift.FoodNumLabel.color = color;
                this.gift.StoneNumLabel.color = color;
                this.gift.RubyNumLabel.color = color;
                this.gift.GetButtonLabel.color = color;
            }
            catch (NullReferenceException ex)
            {
                Debug.LogException(ex);
            }
        }
        public void SetBaseColor(Color color)
        {
            try
            {
                this.MailBaseSprite.color = color;
            }
            catch (NullReferenceException ex)
            {
                Debug.LogException(ex);
            }
        }
        /// <summary>
        /// Sets the star sprites from StartCount. For example, a StartCount of 2 sets stars 1 to 3
        /// to "star00" and leaves star 4 unchanged. Any value above 3 switches all four stars to
        /// "star00_u".
        /// </summary>
        public void setBattleStart(byte StartCount)
        {
            this.battleRecord.BattleStart1.spriteName = "star00";
            if (StartCount > 0)
            {
                this.battleRecord.BattleStart2.spriteName = "star00";
            }
            if (StartCount > 1)
            {
                this.battleRecord.BattleStart3.spriteName = "star00";
            }
            if (StartCount > 2)
            {
                this.battleRecord.BattleStart4.spriteName = "star00";
            }
            if (StartCount > 3)
            {
                this.battleRecord.BattleStart1.spriteName = "star00_u";
                this.battleRecord.BattleStart2.spriteName = "star00_u";
                this.battleRecord.BattleStart3.spriteName = "star00_u";
                this.battleRecord.BattleStart4.spriteName = "star00_u";
            }
        }
        /// <summary>
        /// Attack and defense records share setBattleWin. They differ only in the text written to
        /// LabDefence.
        /// </summary>
        public void setBattleAttack(bool bBattleWin)
        {
            this.battleRecord.LabDefence.text = CONSTSTRING.UI_MAILBOX_BATTLERECORD_ATTACK;
            this.setBattleWin(bBattleWin);
        }
        public void setBattleDefense(bool bBattleWin)
        {
            this.battleRecord.LabDefence.text = CONSTSTRING.UI_MAILBOX_BATTLERECORD_DEFENSE;
            this.setBattleWin(bBattleWin);
        }
        /// <summary>
        /// A single flag picks the result text and three colors. A win uses the Win constants, and
        /// a loss uses the Lost constants.
        /// </summary>
        private void setBattleWin(bool bBattleWin)
        {
            this.battleRecord.LabLost.text = (!bBattleWin) ? CONSTSTRING.UI_MAILBOX_LOST : CONSTSTRING.UI_MAILBOX_WIN;
            this.battleRecord.BattleBG1.color = ((!bBattleWin) ? UI_MailBox.BattleLostBackGroungColor : UI_MailBox.BattleWinBackGroungDefaultColor);
            this.battleRecord.LabLost.color = ((!bBattleWin) ? UI_MailBox.BattleLostFontColor2 : UI_MailBox.BattleWinFontColor2);
            this.battleRecord.BattleEnemyName.color = ((!bBattleWin) ? UI_MailBox.BattleLostFontColor1 : UI_MailBox.BattleWinFontColor1);
        }
        /// <summary>
        /// Re-raised only when a subscriber exists; otherwise the click is ignored.
        /// </summary>
        private void OnOKClick(object sender, object e)
        {
            if (this.GetClick != null)
            {
                this.GetClick(this);
            }
        }
        /// <summary>
        /// Replays the stored record by sending SendMsg_003_008 with the record index and record
        /// type.
        /// </summary>
        private void OnReplayClick(object sender, object e)
        {
            if (this.battleRecordIndex != -1)
            {
                // The record type is 1 on the battle record tab and 2 on the revenge tab. On any
                // other tab, the value already held by FightDataManager is sent unchanged.
                if (UI_MailBox.CurrentTab == UI_MailBox.TabTypes.BattleRecord)
                {
                    Main.FightDataManager.battleRecordType = 1;
                }
                else
                {
                    if (UI_MailBox.CurrentTab == UI_MailBox.TabTypes.RevengeRecord)
                    {
                        Main.FightDataManager.battleRecordType = 2;
                    }
                }
                // Both values are cast to byte, so an index above 255 wraps.
                Main.NetManage.SendMsg_003_008((byte)this.battleRecordIndex, (byte)Main.FightDataManager.battleRecordType);
                if (Main.FightDataManager != null)
                {
                    Main.FightDataManager.battleRecordIndex = this.battleRecordIndex;
                }
            }
        }
        /// <summary>
        /// Starts a revenge attempt. Its checks run in order, and the first one that fails stops
        /// the attempt: enough troops, then no active cooldown, then the record's defender is the
        /// current player.
        /// </summary>
        private void OnRevengeClick(object sender, object e)
        {
            if (this.battleRecordIndex != -1)
            {
                // A total of 5 or fewer troops blocks revenge. The message box's action opens the
                // troop screen.
                if (Main.SaveData.TroopS.Quant.TotalQuant <= 5)
                {
                    GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "請生產訓練更多部隊", new Action(Main.MainSceneManager.ShowTroop), 0);
                    return;
                }
                // A positive gap between server time and the cooldown end means the target is
                // still protected, so a shield message is shown instead.
                if (GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, this.RevengeTimeColdDown) > 0)
                {
                    GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, CONSTSTRING.UI_MAILBOX_TARGET_SHIELD, null, 0);
                    return;
                }
                if (Main.FightDataManager != null)
                {
                    // The record index is stored before the defender check, so it is updated even
                    // if the attempt stops there.
                    Main.FightDataManager.battleRecordIndex = this.battleRecordIndex;
                }
                if (Main.SaveData.Mail.RevengeRecord[this.battleRecordIndex].Def_ID != Main.SaveData.PlayerID)
                {
                    return;
                }
                // If UIChallenge has never been created, UI 51 is shown and closed at once, so
                // that the instance exists for the fields set below.
                if (Main.UIManager.UIChallenge == null)
                {
                    Main.UIManager.ShowGameUI(51, true, false);
                    Main.UIManager.CloseGameUI(51);
                }
                // from, type and targetID are set on UIChallenge first and then read back as the
                // arguments of SendMsg_003_012.
                Main.UIManager.UIChallenge.from = 0;
                Main.UIManager.UIChallenge.type = 0;
                Main.UIManager.UIChallenge.targetID = this.battleRecordIndex;
                Main.NetManage.SendMsg_003_012(Main.UIManager.UIChallenge.from, Main.UIManager.UIChallenge.type, Main.UIManager.UIChallenge.targetID);
            }
        }
        private void OnAwardClick(object sender, object e)
        {
            if (this.AwardClick != null)
            {
                this.AwardClick(this);
            }
        }
        private void OnFudaiClick(object sender, object e)
        {
            if (this.FudaiClick != null)
            {
                this.FudaiClick(this);
            }
        }
        private void OnMP_OK_Click(object sender, object e)
        {
            if (this.MP_OK_Click != null)
            {
                this.MP_OK_Click(this);
            }
        }
        private void OnGetKaKaoGift_Click(object sender, object e)
        {
            if (this.GetKaKaoGiftClick != null)
            {
                this.GetKaKaoGiftClick(this);
            }
        }
    }
    /// <summary>
    /// The upper-case and alternate names are aliases with equal values. A comparison such as
    /// CurrentTab == TabTypes.BATTLE_RECORD matches BattleRecord.
    /// </summary>
    public enum TabTypes
    {
        Invalid,
        BattleRecord,
        RevengeRecord,
        Message,
        Gift,
        FaceBook,
        Alliance,
        Research,
        // Other names some files use for the same tabs.
        NONE = Invalid,
        TabBattelRecord = BattleRecord,
        BATTLE_RECORD = BattleRecord,
        REVENGE_RECORD = RevengeRecord,
        MESSAGE = Message,
        GIFT = Gift,
        FACBOOK = FaceBook,
        ALLIANCE = Alliance,
        RESEARCH = Research
    }
    /// <summary>
    /// A tab that can refresh its own content when asked.
    /// </summary>
    private interface __ITab
    {
        void UpdateContent();
    }
    private delegate void __AlliaceMailEventHandler(UI_MailBox.__AlliaceMail mail);
    private delegate void __ResearchEventHandler(UI_MailBox.__Research research);
    /// <summary>
    /// The handler type for the __Mail events. It receives the cell that raised the click.
    /// </summary>
    private delegate void __MailEventHandler(UI_MailBox.__Mail mail);
}
