/*
 * Nested view classes TrainingSlotView and UpgradeSlotView wrap the NGUI widgets of one troop
 * training slot and one upgrade slot. Each widget is looked up by child name under root the first
 * time its property is read, and Init fetches most of them up front. Data setters such as UnitId
 * and Count only store values. The display changes when RefreshSlot runs, or when PassSeconds or
 * NeedSeconds is set, because those two setters redraw at once. Button input reaches callers
 * through events that pass the slot view itself, so one handler can serve every slot.
 */
using System;
using UnityEngine;

public sealed partial class UI_Troop : UIBase
{
    public sealed partial class TrainingSlotView
    {
        /// <summary>
        /// The unit's sprite, found under root by Name_TrainingSlot_UnitIcon. On the first
        /// successful fetch the getter also runs UpdateUnitIcon, so the icon shows the current
        /// UnitId as soon as it is first read. Init fetches the same name under trainingUnlockPanel
        /// instead, so after Init this getter returns whatever Init found.
        /// </summary>
        public UISprite unitIcon
        {
            get
            {
                if (_unitIcon == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(root, ref _unitIcon, UI_Troop.Name_TrainingSlot_UnitIcon);
                    UpdateUnitIcon();
                }
                return _unitIcon;
            }
        }

        /// <summary>
        /// Setting UnitId only stores the value and does not touch the widgets. Call RefreshSlot
        /// afterwards to show the new unit.
        /// </summary>
        public byte UnitId
        {
            get
            {
                return _unitId;
            }
            set
            {
                if (_unitId != value)
                {
                    _unitId = value;
                }
            }
        }

        /// <summary>
        /// UnitId 0 marks an empty slot, which hides both the icon and the countdown slider. For
        /// any other id the icon is shown and its sprite is chosen by GetUnitPicName. The slider
        /// appears only when IsFirstSlot is true.
        /// </summary>
        private void UpdateUnitIcon()
        {
            if (UnitId == 0)
            {
                unitIcon.gameObject.SetActive(false);
                timeleftSlider.gameObject.SetActive(false);
            }
            else
            {
                unitIcon.gameObject.SetActive(true);
                if (IsFirstSlot)
                    timeleftSlider.gameObject.SetActive(true);
                else
                    timeleftSlider.gameObject.SetActive(false);
                GlobalFunction.SetupSprite(unitIcon, UnitId, new GetSpriteNameByID(GlobalFunction.GetUnitPicName), true);
            }
        }

        /// <summary>
        /// Total training time for one unit. Unlike PassSeconds, setting it does not redraw, so set
        /// it before PassSeconds to make the slider use the new total.
        /// </summary>
        public float TrainingSecond
        {
            get
            {
                return _OneTrainingSecond;
            }
            set
            {
                _OneTrainingSecond = value;
            }
        }


        /// <summary>
        /// Elapsed training time. Every assignment recomputes the slider through UpdateTimeleft,
        /// even when the value has not changed.
        /// </summary>
        public float PassSeconds
        {
            get
            {
                return _OneTrainingPassSeconds;
            }
            set
            {
                _OneTrainingPassSeconds = value;
                UpdateTimeleft();
            }
        }

        /// <summary>
        /// Countdown slider under root. Its background and foreground sprites are searched below
        /// this slider's object, not below root.
        /// </summary>
        public UISlider timeleftSlider
        {
            get
            {
                if (_timeleftSlider == null)
                {
                    GlobalFunction.FetchComponent<UISlider>(root, ref _timeleftSlider, UI_Troop.Name_TrainingSlot_Timeleft);
                }
                return _timeleftSlider;
            }
        }
        public UISprite timeleftSliderBG
        {
            get
            {
                if (_timeleftSliderBG == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(timeleftSlider.gameObject, ref _timeleftSliderBG, UI_Troop.Name_TrainingSlot_Timeleft_BG);
                }
                return _timeleftSliderBG;
            }
        }
        public UISprite timeleftSliderFG
        {
            get
            {
                if (_timeleftSliderFG == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(timeleftSlider.gameObject, ref _timeleftSliderFG, UI_Troop.Name_TrainingSlot_Timeleft_FG);
                }
                return _timeleftSliderFG;
            }
        }

        /// <summary>
        /// Panel that the unlocked-state widgets sit under. trainingSlotIcon and trainingSlotNumber
        /// are searched inside it.
        /// </summary>
        public UIPanel trainingUnlockPanel
        {
            get
            {
                if (_trainingUnlockPanel == null)
                {
                    GlobalFunction.FetchComponent<UIPanel>(root, ref _trainingUnlockPanel, UI_Troop.Name_TrainingSlot_UnLockPanel);
                }
                return _trainingUnlockPanel;
            }
        }

        /// <summary>
        /// Uses the same child name as unitIcon, but searches under the unlock panel rather than
        /// root.
        /// </summary>
        public UISprite trainingSlotIcon
        {
            get
            {
                if (_trainingSlotIcon == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(trainingUnlockPanel.gameObject, ref _trainingSlotIcon, UI_Troop.Name_TrainingSlot_UnitIcon);
                }
                return _trainingSlotIcon;
            }
        }
        public UILabel trainingSlotNumber
        {
            get
            {
                if (_trainingSlotNumber == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(trainingUnlockPanel.gameObject, ref _trainingSlotNumber, UI_Troop.Name_TrainingSlot_Number);
                }
                return _trainingSlotNumber;
            }
        }

        /// <summary>
        /// The slider fills from 0.2 to 1 as time passes. With TrainingSecond 10 and PassSeconds 5
        /// it gets 0.2 + 0.5 * 0.8 = 0.6. A negative PassSeconds counts as 0 and gives 0.2, and
        /// PassSeconds at or past the total clamps to 1.
        /// </summary>
        private void UpdateTimeleft()
        {
            timeleftSlider.sliderValue = Mathf.Clamp01(0.2f + ((Mathf.Max(_OneTrainingPassSeconds, 0) / _OneTrainingSecond) * 0.8f));
        }

        /// <summary>
        /// Quantity label under root. On the first fetch it also writes the current count text.
        /// </summary>
        public UILabel quantityLabel
        {
            get
            {
                if (_quantityLabel == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(root, ref _quantityLabel, UI_Troop.Name_TrainingSlot_Number);
                    UpdateQuantityText();
                }
                return _quantityLabel;
            }
        }

        /// <summary>
        /// Negative values are ignored and the old count stays. As with UnitId, the label is only
        /// rewritten by RefreshSlot.
        /// </summary>
        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                if (value >= 0 && _count != value)
                {
                    _count = value;
                }
            }
        }

        /// <summary>
        /// Shows the count against the per-slot cap from Main.TroopManager. Count 3 with OneSlotMax
        /// 5 gives "3/5".
        /// </summary>
        private void UpdateQuantityText()
        {
            quantityLabel.text = string.Format("{0}/{1}", Count, Main.TroopManager.OneSlotMax);
        }

        /// <summary>
        /// Every lazy lookup in this class starts from root, directly or through a child of it, so
        /// root must be set before any widget property is read.
        /// </summary>
        public GameObject root { get; private set; }
        public int Index { get; set; }
        /// <summary>
        /// Fetched from root with no child name. The other button components below are searched on
        /// this button's object.
        /// </summary>
        public UIButton button
        {
            get
            {
                if (_button == null)
                {
                    GlobalFunction.FetchComponent<UIButton>(root, ref _button);
                }
                return _button;
            }
        }
        public UIButtonScale buttonScale
        {
            get
            {
                if (_buttonScale == null)
                {
                    GlobalFunction.FetchComponent<UIButtonScale>(button.gameObject, ref _buttonScale);
                }
                return _buttonScale;
            }
        }
        public UIButtonOffset buttonOffset
        {
            get
            {
                if (_buttonOffset == null)
                {
                    GlobalFunction.FetchComponent<UIButtonOffset>(button.gameObject, ref _buttonOffset);
                }
                return _buttonOffset;
            }
        }
        public UIButtonSound buttonSound
        {
            get
            {
                if (_buttonSound == null)
                {
                    GlobalFunction.FetchComponent<UIButtonSound>(button.gameObject, ref _buttonSound);
                }
                return _buttonSound;
            }
        }
        public UIButtonDelegate buttonDelegate
        {
            get
            {
                if (_buttonDelegate == null)
                {
                    GlobalFunction.FetchComponent<UIButtonDelegate>(button.gameObject, ref _buttonDelegate);
                }
                return _buttonDelegate;
            }
        }
        /// <summary>
        /// Background sprite of the slot icon, found under root by Name_TrainingSlot_IconBG.
        /// </summary>
        public UISprite buttonSprite
        {
            get
            {
                if (_buttonSprite == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(root, ref _buttonSprite, UI_Troop.Name_TrainingSlot_IconBG);
                }
                return _buttonSprite;
            }
        }
        /// <summary>
        /// The lock sprites and label below are separate children of root. Each is fetched on first
        /// read and cached afterwards.
        /// </summary>
        public UISprite buttonLockSprite
        {
            get
            {
                if (_buttonLockSprite == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(root, ref _buttonLockSprite, UI_Troop.Name_TrainingSlot_LockSprite);
                }
                return _buttonLockSprite;
            }
        }

        public UISprite buttonLockDLVSprite
        {
            get
            {
                if (_buttonLockDLVSprite == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(root, ref _buttonLockDLVSprite, UI_Troop.Name_TrainingSlot_LockDLVSprite);
                }
                return _buttonLockDLVSprite;
            }
        }

        public UISprite buttonLockRubySprite
        {
            get
            {
                if (_buttonLockRubySprite == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(root, ref _buttonLockRubySprite, UI_Troop.Name_TrainingSlot_LockRubySprite);
                }
                return _buttonLockRubySprite;
            }
        }

        public UILabel buttonLockLabel
        {
            get
            {
                if (_buttonLockLabel == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(root, ref _buttonLockLabel, UI_Troop.Name_TrainingSlot_LockLabel);
                }
                return _buttonLockLabel;
            }
        }

        /// <summary>
        /// Fetches most widgets eagerly so later reads skip the lookup. The unit icon and quantity
        /// label are taken from inside the unlock panel here. Each call adds another set of Press,
        /// Release and Click subscriptions to the button delegate, so calling it more than once
        /// makes every handler fire that many times.
        /// </summary>
        public void Init()
        {
            GlobalFunction.FetchComponent<UIButton>(root, ref _button);
            GlobalFunction.FetchComponent<UIButtonDelegate>(button.gameObject, ref _buttonDelegate);
            GlobalFunction.FetchComponent<UISlider>(root, ref _timeleftSlider, UI_Troop.Name_TrainingSlot_Timeleft);
            GlobalFunction.FetchComponent<UISprite>(root, ref _buttonLockSprite, UI_Troop.Name_TrainingSlot_LockSprite);
            GlobalFunction.FetchComponent<UISprite>(root, ref _buttonLockDLVSprite, UI_Troop.Name_TrainingSlot_LockDLVSprite);
            GlobalFunction.FetchComponent<UISprite>(root, ref _buttonLockRubySprite, UI_Troop.Name_TrainingSlot_LockRubySprite);
            GlobalFunction.FetchComponent<UILabel>(root, ref _buttonLockLabel, UI_Troop.Name_TrainingSlot_LockLabel);
            GlobalFunction.FetchComponent<UIPanel>(root, ref _trainingUnlockPanel, UI_Troop.Name_TrainingSlot_UnLockPanel);
            GlobalFunction.FetchComponent<UISprite>(trainingUnlockPanel.gameObject, ref _unitIcon, UI_Troop.Name_TrainingSlot_UnitIcon);
            GlobalFunction.FetchComponent<UILabel>(trainingUnlockPanel.gameObject, ref _quantityLabel, UI_Troop.Name_TrainingSlot_Number);
            // Reading timeleftSliderBG and timeleftSliderFG here fetches them through their lazy
            // getters, under the slider object fetched just above.
            GlobalFunction.SetSprite(timeleftSliderBG, "GUP_01a", string.Empty);
            GlobalFunction.SetSprite(timeleftSliderFG, "GUP_02a", string.Empty);
            // Slots start as not first. With this false, UpdateUnitIcon keeps the countdown slider
            // hidden until the flag is set.
            IsFirstSlot = false;
            // Raw button events go to the private forwarders below, which raise the typed slot
            // events.
            buttonDelegate.OnPress_Event += OnPress;
            buttonDelegate.OnRelease_Event += OnRelease;
            buttonDelegate.OnClick_Event += OnClick;
            // When Main.UIManager has no UIOnlineStore reference, the online store UI is shown and
            // closed straight away. When the reference is already set, this step is skipped.
            if(Main.UIManager.UIOnlineStore == null)
            {
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_ONLINESTORE, true, false);
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_ONLINESTORE);
            }
        }

        /// <summary>
        /// Redraws all three parts from the stored values: icon visibility, the "count/max" text
        /// and the slider fill. It needs the values to be set first and performs no lookups of its
        /// own beyond the lazy getters.
        /// </summary>
        public void RefreshSlot()
        {
            UpdateUnitIcon();
            UpdateQuantityText();
            UpdateTimeleft();
        }

        /// <summary>
        /// Resets the slot to empty. Only the slider is redrawn here, through the PassSeconds
        /// setter. The icon and quantity text stay stale until RefreshSlot runs.
        /// </summary>
        public void Clear()
        {
            UnitId = 0;
            Count = 0;
            // The total is set to 1 before PassSeconds, so the redraw triggered next divides by 1
            // rather than by an old or zero total. The slider then reads 0.2.
            TrainingSecond = 1f;
            PassSeconds = 0f;
        }

        /// <summary>
        /// Custom accessors keep handlers in the backing field ya. Release and Click use yb and yc
        /// in the same way.
        /// </summary>
        public event TrainingSlotEventHandler Press
        {
            add { ya += value; }
            remove { ya -= value; }
        }
        /// <summary>
        /// Drops the button's sender and argument and passes this slot view, so listeners can tell
        /// which slot was pressed.
        /// </summary>
        private void OnPress(object sender, object e)
        {
            if (ya != null)
                ya(this);
        }

        public event TrainingSlotEventHandler Release
        {
            add { yb += value; }
            remove { yb -= value; }
        }
        private void OnRelease(object sender, object e)
        {
            if (yb != null)
                yb(this);
        }

        public event TrainingSlotEventHandler Click
        {
            add { yc += value; }
            remove { yc -= value; }
        }
        private void OnClick(object sender, object e)
        {
            if (yc != null)
                yc(this);
        }
    }

    [Serializable]
    public sealed partial class UpgradeSlotView
    {
        /// <summary>
        /// The constructor fetches the widgets, hooks the two buttons and draws the initial state,
        /// in that order. The slot is usable as soon as it returns.
        /// </summary>
        public UpgradeSlotView(GameObject root)
        {
            // Every lookup depends on root, so a null root is rejected before any widget access.
            if (root == null) throw new ArgumentNullException("root");
            this.root = root;
            Init();
            // Subscribing after Init means both delegates already hold what Init fetched. If Init
            // found nothing, the lazy getters look them up again here.
            cancelButtonDelegate.OnClick_Event += OnCancelClick;
            immediateButtonDelegate.OnClick_Event += OnImmediateClick;
            // The first draw uses the field defaults: UnitId 0 and both time fields set to 1. This
            // hides the icon, empties the bar and shows a price of "0".
            RefreshSlot();
        }

        [SerializeField]
        private GameObject _unitIconRoot;
        /// <summary>
        /// Container for the icon and its background. It is located with Transform.FindChild
        /// directly rather than through FetchComponent.
        /// </summary>
        public GameObject unitIconRoot
        {
            get
            {
                if (_unitIconRoot == null)
                {
                    // FindChild only searches the direct children of root.
                    _unitIconRoot = root.transform.FindChild(UI_Troop.Name_UpgradeSlot_UnitIconRoot).gameObject;
                }
                return _unitIconRoot;
            }
        }

        [SerializeField]
        private UISprite _unitIcon;
        public UISprite unitIcon
        {
            get
            {
                if (_unitIcon == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(unitIconRoot, ref _unitIcon, UI_Troop.Name_UpgradeSlot_UnitIcon);
                }
                return _unitIcon;
            }
        }

        [SerializeField]
        private UISprite _unitIconBG;
        /// <summary>
        /// This getter, not the unitIcon getter, triggers UpdateUnitIcon on the first fetch.
        /// </summary>
        public UISprite unitIconBG
        {
            get
            {
                if (_unitIconBG == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(unitIconRoot, ref _unitIconBG, UI_Troop.Name_UpgradeSlot_UnitIconBG);
                    UpdateUnitIcon();
                }
                return _unitIconBG;
            }
        }

        [SerializeField]
        private UISlider _ImmediateUpgradeBuff;
        /// <summary>
        /// The buff slider is a direct child of root. Its UISlider component is read with
        /// GetComponent.
        /// </summary>
        public UISlider immediateUpgradeBuff
        {
            get
            {
                if (_ImmediateUpgradeBuff == null)
                {
                    GameObject ga = root.transform.FindChild(UI_Troop.Name_UpgradeSlot_ImmediateUpgradeBuffRoot).gameObject;
                    _ImmediateUpgradeBuff = ga.GetComponent<UISlider>();
                }
                return _ImmediateUpgradeBuff;
            }
        }

        [SerializeField]
        private UISprite _Sprite_ImmediateUpgradeBuff_BG;

        /// <summary>
        /// Background sprite searched inside the buff slider's object. lb_ImmediateUpgradeBuff
        /// below is looked up the same way.
        /// </summary>
        public UISprite sp_ImmediateUpgradeBuff_BG
        {
            get
            {
                if(_Sprite_ImmediateUpgradeBuff_BG == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(immediateUpgradeBuff.gameObject, ref _Sprite_ImmediateUpgradeBuff_BG, UI_Troop.Name_UpgradeSlot_ImmediateBuff_BG);
                }
                return _Sprite_ImmediateUpgradeBuff_BG;
            }
        }

        [SerializeField]
        private UILabel _Lbl_ImmediateUpgradeBuff;

        public UILabel lb_ImmediateUpgradeBuff
        {
            get
            {
                if(_Lbl_ImmediateUpgradeBuff == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(immediateUpgradeBuff.gameObject, ref _Lbl_ImmediateUpgradeBuff, UI_Troop.Name_UpgradeSlot_ImmediateBuff_Lbl);
                }
                return _Lbl_ImmediateUpgradeBuff;
            }
        }

        private byte _unitId;
        /// <summary>
        /// Storing a new id does not redraw. UpdateProgress reads it to decide between the empty
        /// and the active branch.
        /// </summary>
        public byte UnitId
        {
            get
            {
                return _unitId;
            }
            set
            {
                if (_unitId != value)
                {
                    _unitId = value;
                }
            }
        }

        /// <summary>
        /// Unlike the training slot, this version has no countdown slider to toggle. Only the icon
        /// is shown or hidden.
        /// </summary>
        private void UpdateUnitIcon()
        {
            if (UnitId == 0)
            {
                unitIcon.gameObject.SetActive(false);
            }
            else
            {
                unitIcon.gameObject.SetActive(true);
                GlobalFunction.SetupSprite(unitIcon, UnitId, GlobalFunction.GetUnitPicName, true);
            }
        }

        [SerializeField]
        private UISlider _progressBar;
        public UISlider progressBar
        {
            get
            {
                if (_progressBar == null)
                {
                    GlobalFunction.FetchComponent<UISlider>(root, ref _progressBar, UI_Troop.Name_UpgradeSlot_Progress);
                }
                return _progressBar;
            }
        }

        [SerializeField]
        private UILabel _timeleftLabel;
        public UILabel timeleftLabel
        {
            get
            {
                if (_timeleftLabel == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(root, ref _timeleftLabel, UI_Troop.Name_UpgradeSlot_Timeleft);
                    UpdateProgress();
                }
                return _timeleftLabel;
            }
        }

        private float _UpgradeSecond = 1F;
        /// <summary>
        /// Full upgrade duration used as the divisor for the progress bar. Set it before
        /// NeedSeconds, because only NeedSeconds triggers a redraw.
        /// </summary>
        public float UpgradeSecond
        {
            get
            {
                return _UpgradeSecond;
            }
            set
            {
                _UpgradeSecond = value;
            }
        }

        private float _UpgradeNeedSeconds = 1F;
        /// <summary>
        /// Remaining seconds of the upgrade. Every assignment reruns UpdateProgress, which
        /// recomputes the bar, the time text and the instant-finish price.
        /// </summary>
        public float NeedSeconds
        {
            get
            {
                return _UpgradeNeedSeconds;
            }
            set
            {
                _UpgradeNeedSeconds = value;
                UpdateProgress();
            }
        }

        /// <summary>
        /// Computes three outputs from NeedSeconds: the bar fill, the remaining-time text and the
        /// instant-finish price held in _ImmediateTrainMoney. The price is then shown and coloured
        /// against the player's Gold.
        /// </summary>
        private void UpdateProgress()
        {
            int NeedSecond_Int = 0;
            // An empty slot resets the bar and the price. NeedSecond_Int stays 0, so the time text
            // shows zero seconds.
            if (UnitId == 0)
            {
                progressBar.sliderValue = 0f;
                _ImmediateTrainMoney = 0;
            }
            else
            {
                // The bar counts up as time runs down. UpgradeSecond 100 with NeedSeconds 25 gives
                // 1 - 0.25 = 0.75. Remaining time above the total gives 0, and a negative
                // remainder gives a full bar.
                progressBar.sliderValue = 1 - Mathf.Clamp01(NeedSeconds / _UpgradeSecond);

                // Negative remainders become 0 and fractions are dropped, so 12.7 seconds become
                // 12 for both the text and the price.
                NeedSecond_Int = Mathf.FloorToInt(Mathf.Max(NeedSeconds, 0));
                int NeedMoney_Int = GlobalFunction.SecondToMoney(NeedSecond_Int);

                ushort idx;
                // When an ImmediateUpgrade event is active, the event's discount at the returned
                // index scales the price. The result is rounded up, so 25 money at a 0.5 discount
                // costs 13 rather than 12.
                if (GlobalFunction.CheckHaveEvent(EventCategory.ImmediateUpgrade, out idx))
                {
                    NeedMoney_Int = (int)Math.Ceiling(NeedMoney_Int * Main.Event_Info[(int)EventCategory.ImmediateUpgrade].Discount[idx]);
                }

                // The price is narrowed to ushort by GlobalFunction.Int_To_Ushort before it is
                // stored.
                _ImmediateTrainMoney = GlobalFunction.Int_To_Ushort(NeedMoney_Int);
            }

            // The label shows the fixed Japanese prefix "時間：", followed by SecondToTimeString of
            // the whole remaining seconds.
            timeleftLabel.text = string.Format("時間：{0}", GlobalFunction.SecondToTimeString(NeedSecond_Int));

            // _ImmediateTrainMoney is unsigned, so this branch is taken only when the price is
            // exactly 0.
            if (_ImmediateTrainMoney <= 0)
            {
                rubyNumberLabel.text = "0";
            }
            else
            {
                rubyNumberLabel.text = string.Format("{0}", _ImmediateTrainMoney);
            }
            // The price turns red when it exceeds Main.SaveData.Gold. Otherwise it uses
            // MoneyDefaultLabelColor, so a price equal to the player's Gold still shows the
            // default colour.
            if (_ImmediateTrainMoney <= Main.SaveData.Gold)
            {
                rubyNumberLabel.color = MoneyDefaultLabelColor;
            }
            else
            {
                rubyNumberLabel.color = Color.red;
            }
        }

        [SerializeField]
        private UIButton _cancelButton;
        /// <summary>
        /// The cancel button and its delegate, sprite and label are looked up under root. The
        /// delegate, sprite and label are searched on the cancel button's own object.
        /// </summary>
        public UIButton cancelButton
        {
            get
            {
                if (_cancelButton == null)
                {
                    GlobalFunction.FetchComponent<UIButton>(root, ref _cancelButton, UI_Troop.Name_UpgradeSlot_CancelButton);
                }
                return _cancelButton;
            }
        }
        [SerializeField]
        private UIButtonDelegate _cancelButtonDelegate;
        public UIButtonDelegate cancelButtonDelegate
        {
            get
            {
                if (_cancelButtonDelegate == null)
                {
                    GlobalFunction.FetchComponent<UIButtonDelegate>(cancelButton.gameObject, ref _cancelButtonDelegate);
                }
                return _cancelButtonDelegate;
            }
        }
        [SerializeField]
        private UISprite _cancelButtonSprite;
        public UISprite cancelButtonSprite
        {
            get
            {
                if (_cancelButtonSprite == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(cancelButton.gameObject, ref _cancelButtonSprite, UI_Troop.Name_UpgradeSlot_CancelButtonBG);
                }
                return _cancelButtonSprite;
            }
        }


        [SerializeField]
        private UILabel _cancelButtonLabel;
        public UILabel cancelButtonLabel
        {
            get
            {
                if (_cancelButtonLabel == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(cancelButton.gameObject, ref _cancelButtonLabel, UI_Troop.Name_UpgradeSlot_CancelButtonLabel);
                }
                return _cancelButtonLabel;
            }
        }

        [SerializeField]
        private UIButton _immediateButton;
        /// <summary>
        /// The instant-finish button. Its delegate, sprite, label, ruby icon and price label are
        /// all searched on this button's object.
        /// </summary>
        public UIButton immediateButton
        {
            get
            {
                if (_immediateButton == null)
                {
                    GlobalFunction.FetchComponent<UIButton>(root, ref _immediateButton, UI_Troop.Name_UpgradeSlot_ImmediateButton);
                }
                return _immediateButton;
            }
        }
        [SerializeField]
        private UIButtonDelegate _immediateButtonDelegate;
        public UIButtonDelegate immediateButtonDelegate
        {
            get
            {
                if (_immediateButtonDelegate == null)
                {
                    GlobalFunction.FetchComponent<UIButtonDelegate>(immediateButton.gameObject, ref _immediateButtonDelegate);
                }
                return _immediateButtonDelegate;
            }
        }
        [SerializeField]
        private UISprite _immediateButtonSprite;
        public UISprite immediateButtonSprite
        {
            get
            {
                if (_immediateButtonSprite == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(immediateButton.gameObject, ref _immediateButtonSprite, UI_Troop.Name_UpgradeSlot_ImmediateButtonBG);
                }
                return _immediateButtonSprite;
            }
        }

        [SerializeField]
        private UILabel _immediateButtonLabel;
        public UILabel immediateButtonLabel
        {
            get
            {
                if (_immediateButtonLabel == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(immediateButton.gameObject, ref _immediateButtonLabel, UI_Troop.Name_UpgradeSlot_ImmediateButtonLabel);
                }
                return _immediateButtonLabel;
            }
        }

        /// <summary>
        /// Price cached by UpdateProgress and reset by Clear. UpdateProgress uses it both for the
        /// price text and for the Gold comparison.
        /// </summary>
        private ushort _ImmediateTrainMoney;
        [SerializeField]
        private UISprite _rubyIcon;
        public UISprite rubyIcon
        {
            get
            {
                if (_rubyIcon == null)
                {
                    GlobalFunction.FetchComponent<UISprite>(immediateButton.gameObject, ref _rubyIcon, UI_Troop.Name_UpgradeSlot_ImmediateButtonRubyIcon);
                }
                return _rubyIcon;
            }
        }
        [SerializeField]
        private UILabel _rubyNumberLabel;
        /// <summary>
        /// Label showing the instant-finish price. Its text and colour are written only by
        /// UpdateProgress.
        /// </summary>
        public UILabel rubyNumberLabel
        {
            get
            {
                if (_rubyNumberLabel == null)
                {
                    GlobalFunction.FetchComponent<UILabel>(immediateButton.gameObject, ref _rubyNumberLabel, UI_Troop.Name_UpgradeSlot_ImmediateButtonRubyNumber);
                }
                return _rubyNumberLabel;
            }
        }

        public GameObject root { get; private set; }

        /// <summary>
        /// Fetches the widgets that RefreshSlot and the constructor use right away. The buff
        /// slider, the button sprites and the ruby icon are left to their lazy getters.
        /// </summary>
        public void Init()
        {
            // This assignment replaces any serialized value, unlike the lazy getter, which only
            // fills the field when it is null.
            _unitIconRoot = root.transform.FindChild(UI_Troop.Name_UpgradeSlot_UnitIconRoot).gameObject;
            GlobalFunction.FetchComponent<UISprite>(unitIconRoot, ref _unitIcon, UI_Troop.Name_UpgradeSlot_UnitIcon);
            GlobalFunction.FetchComponent<UISprite>(unitIconRoot, ref _unitIconBG, UI_Troop.Name_UpgradeSlot_UnitIconBG);
            GlobalFunction.FetchComponent<UISlider>(root, ref _progressBar, UI_Troop.Name_UpgradeSlot_Progress);
            GlobalFunction.FetchComponent<UILabel>(root, ref _timeleftLabel, UI_Troop.Name_UpgradeSlot_Timeleft);

            GlobalFunction.FetchComponent<UIButton>(root, ref _cancelButton, UI_Troop.Name_UpgradeSlot_CancelButton);
            GlobalFunction.FetchComponent<UIButtonDelegate>(cancelButton.gameObject, ref _cancelButtonDelegate);
            GlobalFunction.FetchComponent<UILabel>(cancelButton.gameObject, ref _cancelButtonLabel, UI_Troop.Name_UpgradeSlot_CancelButtonLabel);

            GlobalFunction.FetchComponent<UIButton>(root, ref _immediateButton, UI_Troop.Name_UpgradeSlot_ImmediateButton);
            GlobalFunction.FetchComponent<UIButtonDelegate>(immediateButton.gameObject, ref _immediateButtonDelegate);
            GlobalFunction.FetchComponent<UILabel>(immediateButton.gameObject, ref _rubyNumberLabel, UI_Troop.Name_UpgradeSlot_ImmediateButtonRubyNumber);
        }

        /// <summary>
        /// Icon first, then progress. Both read only the stored UnitId and time values.
        /// </summary>
        public void RefreshSlot()
        {
            UpdateUnitIcon();
            UpdateProgress();
        }

        /// <summary>
        /// UnitId is cleared before NeedSeconds is assigned, so the redraw that NeedSeconds
        /// triggers takes the empty branch: empty bar, zero time, price "0". The icon is not
        /// redrawn until RefreshSlot runs.
        /// </summary>
        public void Clear()
        {
            UnitId = 0;
            _ImmediateTrainMoney = 0;
            UpgradeSecond = 1f;
            // This assignment sets the remaining time to the full 1-second total and redraws
            // through the NeedSeconds setter.
            NeedSeconds = UpgradeSecond;
        }

        /// <summary>
        /// Field-like events raised by the private forwarders, with this slot view as the only
        /// argument.
        /// </summary>
        public event UpgradeSlotEventHandler CancelClick;
        private void OnCancelClick(object sender, object e)
        {
            if (CancelClick != null)
                CancelClick(this);
        }

        public event UpgradeSlotEventHandler ImmediateClick;
        /// <summary>
        /// The button's sender and arguments are ignored, and listeners receive the slot view.
        /// </summary>
        private void OnImmediateClick(object sender, object e)
        {
            if (ImmediateClick != null)
                ImmediateClick(this);
        }
    }
}
