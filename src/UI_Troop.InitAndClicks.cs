/*
 * Builds and runs the troop screen: Awake links the components and runs Init, which wires button
 * delegates to the handlers below, records widget names, hides the first slot and cell under each
 * grid, allocates slot views and opens the training page on the first tab. The training and
 * upgrade pages share one panel moved by a SpringPosition; the sliding handlers switch CurrentPage
 * and move the panel by _OffsetX. _isSliding stays set until the spring reports it has finished,
 * and IsLocked (sliding or network busy) blocks most handlers in the meantime. Immediate training
 * and immediate upgrade turn the remaining seconds into a diamond cost, apply any active event
 * discount, check and deduct Gold, send a network message and update the saved troop data locally.
 * Static properties sum mail counters and search the level table for the levels that unlock
 * training slots.
 */
using System;
using UnityEngine;

public sealed partial class UI_Troop : UIBase
{
    /// <summary>
    /// Unity calls Awake once when the object is created; StartComponentLinks runs before Init,
    /// which reads many component fields.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        Init();
    }

    /// <summary>
    /// Each read calls RefreshUpgrade_Mail_Num first, so the sum of the four upgrade counters
    /// reflects the state at the moment of reading rather than a stored total.
    /// </summary>
    public static int UpgradeNum
    {
        get
        {
            RefreshUpgrade_Mail_Num();
            return UpgradeNum_meleeMailNum + UpgradeNum_rangeMailNum + UpgradeNum_supportMailNum + UpgradeNum_legendMailNum;
        }
    }

    /// <summary>
    /// Reading this also reads UpgradeNum, so it triggers the same upgrade counter refresh before
    /// adding the four plain mail counters.
    /// </summary>
    public static int TotalMailNum
    {
        get
        {
            return meleeMailNum + rangeMailNum + supportMailNum + legendMailNum + UpgradeNum;
        }
    }

    /// <summary>
    /// Re-scans levels 0 through 30 on every read and caches the first level whose trainslot is 2;
    /// for example, if level 5 is the first match, 5 is returned. If no level matches, the backing
    /// field keeps its earlier value (0 if never set).
    /// </summary>
    public static byte Troop_Unlock_DrogonLV1 {
        get {
            for (byte i = 0; i <= 30; i++) {
                if (Main.TableManager.GetLevelData(i).trainslot == 2) {
                    _Troop_Unlock_DrogonLV1 = i;
                    break;
                }
            }
            return _Troop_Unlock_DrogonLV1;
        }
    }

    /// <summary>
    /// Same scan as Troop_Unlock_DrogonLV1, but it looks for the first level whose trainslot is 3.
    /// </summary>
    public static byte Troop_Unlock_DrogonLV2 {
        get {
            for (byte i = 0; i <= 30; i++) {
                if (Main.TableManager.GetLevelData(i).trainslot == 3) {
                    _Troop_Unlock_DrogonLV2 = i;
                    break;
                }
            }
            return _Troop_Unlock_DrogonLV2;
        }
    }

    /// <summary>
    /// Looks up the store price for the given ID in the current sale resource data; Init treats a
    /// result of 0 or less as free.
    /// </summary>
    public static int unlockPrice(byte unlock) {
        return OnlineStore.Inst.GetPriceByID(Main.TableManager.CurrentSaleResourceData, unlock);
    }

    #region for test
    /// <summary>
    /// Returns String.Empty rather than null when the name was never set, so callers can use the
    /// result directly.
    /// </summary>
    static public string sName_UnitCell_UnitButton
    {
        get
        {
            if(!String.IsNullOrEmpty(Name_UnitCell_UnitButton))
            {
                return Name_UnitCell_UnitButton;
            }
            return String.Empty;
        }
    }
    #endregion

    /// <summary>
    /// True while the page slide is animating or a network request is in flight; most click and
    /// press handlers return early while this holds.
    /// </summary>
    public bool IsLocked
    {
        get
        {
            return _isSliding || Main.NetManage.IsBusy;
        }
    }

    /// <summary>
    /// Returns the diamond cost last computed by ImmediateTraining, even when that call returned
    /// before charging it.
    /// </summary>
    public ushort BoostTrainMoney
    {
        get
        {
            return _ImmediateTrainMoney;
        }
    }

    public ushort BoostUpgradeMoney
    {
        get
        {
            return _ImmediateUpgradeMoney;
        }
    }

    /// <summary>
    /// Write-only; shows or hides the background object whose press closes the screen.
    /// </summary>
    public bool SSprite_BG_DelegateActive
    {
        set
        {
            SSprite_BG_Delegate.gameObject.SetActive(value);
        }
    }

    #region UI generation

    /// <summary>
    /// All setup runs inside one try block, so any exception is logged with this object as context
    /// and the screen closes instead of staying half built.
    /// </summary>
    void Init()
    {
        RefreshHeroBuff();
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        try
        {
            BackButtonDelegate.OnClick_Event += OnCloseClick;
            SSprite_BG_Delegate.OnPress_Event += OnCloseClick;
            SetupTrainingSlotComponentNames();
            SetupUpgradeSlotComponentNames();
            SetupUnitCellComponentNames();
            // Default label colours are captured from the widgets before anything recolours them,
            // so they can serve as the normal colours later.
            MoneyDefaultLabelColor = ImmediateTrainingButtonRubyNumber.color;
            DefaultLabelColor = RequirementDragonLevel.color;

            TabBtnInitDepth = SSprite_TabBG.depth;
            GlobalFunction.SetSprite(SSprite_TabBG, NAME_BACK_BG_PICNAME, "UIBASE");

            Tab_LabelDefalt_Color = Tab1_MeleeLabel.color;
            Tab_LabelGray_Color = Tab2_RangeLabel.color;

            // The upgrade root is moved one slide distance to the right, off the visible training
            // page.
            Transform upgradeRoot = TrainingUpgradePanel.cachedTransform.FindChild(Name_UpgradeRoot);
            _upgradeRoot = upgradeRoot;
            var pos = upgradeRoot.localPosition;

            // The slide distance is at least 1500 and grows with wide screens: a 1280-wide screen
            // gives 1500, a 2048-wide screen gives 2048. StartSpringPosition uses the same value,
            // so one slide brings the upgrade root into view.
            _OffsetX = Math.Max(Screen.width, 1500);
            upgradeRoot.localPosition = new Vector3(_OffsetX, pos.y, pos.z);

            // Both page buttons get press, release and click handlers; a click toggles the page,
            // while release compares drag positions against the recorded press point.
            UpgradeButtonDelegate.OnPress_Event += OnUpgradePress;
            UpgradeButtonDelegate.OnRelease_Event += OnUpgradeRelease;
            UpgradeButtonDelegate.OnClick_Event += OnSlidingClick;
            TrainButtonDelegate.OnPress_Event += OnTrainPress;
            TrainButtonDelegate.OnRelease_Event += OnTrainRelease;
            TrainButtonDelegate.OnClick_Event += OnSlidingClick;
            ImmediateTrainingButtonDelegate.OnClick_Event += OnImmediateTrainClick;

            // The tags tell the shared Tab_OnClick handler which of the three tabs sent the event.
            Tab1_MeleeDelegate.Tag = 1;
            Tab2_RangeDelegate.Tag = 2;
            Tab3_SupportDelegate.Tag = 3;
            Tab1_MeleeDelegate.OnClick_Event += Tab_OnClick;
            Tab2_RangeDelegate.OnClick_Event += Tab_OnClick;
            Tab3_SupportDelegate.OnClick_Event += Tab_OnClick;

			// Plain assignment replaces any handler already on this delegate instead of adding
			// one, unlike the += wiring above.
			Btn_GeneralDelegate.OnClick_Event = OnGeneralClick;

			// The finish callback clears _isSliding, which is what releases IsLocked after a
			// slide.
			TrainingUpgradeSpringPosition.onFinished += OnSpringPositionFinished;

            InitText();

            TrainingSlotsGrid.sorted = true;
            // The first training slot, upgrade slot and unit cell are stored in fields and then
            // hidden before the slot views are allocated.
            _firstTrainingSlot = TrainingSlot.gameObject;
            _firstUpgradeSlot = UpgradeGrid.transform.FindChild(Name_UpgradeSlot_Root).gameObject;
            _firstUnitCell = UnitListGrid.transform.FindChild(Name_UnitCell_Root).gameObject;

            _firstTrainingSlot.SetActive(false);
            _firstUpgradeSlot.SetActive(false);
            _firstUnitCell.SetActive(false);

            // Allocates five training slot views.
            AllocateTrainingSlotView(5);
            AllocateUpgradeSlotView();

            // Sets the page first, then calls the tab handler as if the melee tab were clicked, so
            // the screen opens on the training page with tab 1 selected.
            CurrentPage = TroopPages.TrainingPage;
            Tab_OnClick(Tab1_MeleeDelegate, null);

            // Change Troop
            ChangeTroopBackButtonDelegate.OnClick_Event = OnCloseChangeTroopClick;
            ChangeTroopButtonDelegate.OnClick_Event = OnChangeTroopClick;
            ChangeTroopBuyButtonDelegate.OnClick_Event = OnChangeTroopBuyButton;
            // Diamond Unlock
            if (unlockPrice(26) > 0) {
                ChangeTroopDiamonLb.text = unlockPrice(26).ToString();
            } else {
                ChangeTroopDiamonLb.text = "O.K";
                ChangeTroopDiamonLb.cachedTransform.localPosition = new Vector3(0,
                                                                                ChangeTroopDiamonLb.cachedTransform.localPosition.y,
                                                                                ChangeTroopDiamonLb.cachedTransform.localPosition.z);
                ChangeTroopDiamonBG.gameObject.SetActive(false);
            }

            // The change-troop view is reset to its first page and its panel is hidden each time
            // the screen is initialised.
            Main.TroopManager.CurrentChangeTroopPage = TroopManage.ChangeTroopPages.NUM_1_Page;
            ChangeTroopPanel.SetActiveRecursively(false);
            ChangeTroopMassage.text = CONSTSTRING.UI_CHANGTROOP_MASSAGE;
            ChangeTroopTitle.text = CONSTSTRING.UI_CHANGTROOP_TITLE;
            ChangeTroopSupSprite_1_1.atlas = Main.TextureManager.GetAtlasFromTexture(ICON2_SPRITE_NANE_P001);
            ChangeTroopSupSprite_1_1.spriteName = ICON2_SPRITE_NANE_P001;
            ChangeTroopSupSprite_2_1.atlas = Main.TextureManager.GetAtlasFromTexture(ICON2_SPRITE_NANE_P006);
            ChangeTroopSupSprite_2_1.spriteName = ICON2_SPRITE_NANE_P006;
            // End Change Troop
        }
        catch (Exception ex)
        {
            Debug.LogException(ex, this);
            Close();
        }
    }

    /// <summary>
    /// Each label is null-checked, so a widget that is not linked is skipped without an exception.
    /// </summary>
    void InitText()
    {
        if (Lbl_Title != null)
        {
            Lbl_Title.text = "部隊-生產訓練";
        }

        if (ImmediateTrainingButtonLabel != null)
        {
            ImmediateTrainingButtonLabel.text = CONSTSTRING.UI_TROOP_IMMEDIATE;
        }

        if (UpgradeButtonLabel != null)
        {
            UpgradeButtonLabel.text = CONSTSTRING.UI_TROOP_UPGRADE;
        }

        if (Tab1_MeleeLabel != null)
        {
            Tab1_MeleeLabel.text = CONSTSTRING.UI_TROOP_MELEE;
        }

        if (Tab2_RangeLabel != null)
        {
            Tab2_RangeLabel.text = CONSTSTRING.UI_TROOP_RANGE;
        }

        if (Tab3_SupportLabel != null)
        {
            Tab3_SupportLabel.text = CONSTSTRING.UI_TROOP_SUPPORT;
        }

        if (TrainButtonLabel != null)
        {
            TrainButtonLabel.text = CONSTSTRING.UI_TROOP_TRAIN;
        }

        if (UpgradeButtonLabel != null)
        {
            UpgradeButtonLabel.text = CONSTSTRING.UI_TROOP_UPGRADE;
        }

        if (CancelButtonLabel != null)
        {
            CancelButtonLabel.text = CONSTSTRING.UI_COMMON_CANCEL;
        }

        if (NoAvailableHint != null)
        {
            NoAvailableHint.text = CONSTSTRING.UI_TROOP_NOAVAILABLEUNITS;
        }

        if (ImmediateUpgradeButtonLabel != null)
        {
            ImmediateUpgradeButtonLabel.text = CONSTSTRING.UI_TROOP_IMMEDIATE;
        }

		if(GeneralLabel != null)
		{
			GeneralLabel.text = CONSTSTRING.UI_TROOP_GENERAL;
		}
    }

    /// <summary>
    /// Stores the name of each training slot widget into a Name_ field; names of this kind are
    /// passed to FindChild, as Name_UpgradeRoot is in Init.
    /// </summary>
    void SetupTrainingSlotComponentNames()
    {
        SetupComponentName(TrainingUnlockPanel, out Name_TrainingSlot_UnLockPanel);
        SetupComponentName(TrainingSlotIcon, out Name_TrainingSlot_UnitIcon);
        SetupComponentName(TrainingSlotIconBG, out Name_TrainingSlot_IconBG);
        SetupComponentName(TrainingSlotNumber, out Name_TrainingSlot_Number);
        SetupComponentName(TrainingSlotTimeleft, out Name_TrainingSlot_Timeleft);
        SetupComponentName(TrainingSlotTimeleftBG, out Name_TrainingSlot_Timeleft_BG);
        SetupComponentName(TrainingSlotTimeleftFG, out Name_TrainingSlot_Timeleft_FG);
        SetupComponentName(TrainingSlotLockSprite, out Name_TrainingSlot_LockSprite);
        SetupComponentName(TrainingSlotLockDLVSprite, out Name_TrainingSlot_LockDLVSprite);
        SetupComponentName(TrainingSlotLockRubySprite, out Name_TrainingSlot_LockRubySprite);
        SetupComponentName(TrainingSlotLockLabel, out Name_TrainingSlot_LockLabel);
    }

    /// <summary>
    /// Stores the names of the upgrade slot widgets in the same way.
    /// </summary>
    void SetupUpgradeSlotComponentNames()
    {
        SetupComponentName(UpgradeUnitIcon, out Name_UpgradeSlot_UnitIcon);
        SetupComponentName(UpgradeUnitIconBG, out Name_UpgradeSlot_UnitIconBG);
        SetupComponentName(ImmediateUpgradeBuff, out Name_UpgradeSlot_ImmediateBuff);
        SetupComponentName(Sprite_ImmediateUpgradeBuff_BG, out Name_UpgradeSlot_ImmediateBuff_BG);
        SetupComponentName(Lbl_ImmediateUpgradeBuff, out Name_UpgradeSlot_ImmediateBuff_Lbl);
        SetupComponentName(UpgradeProgress, out Name_UpgradeSlot_Progress);
        SetupComponentName(UpgradeProgressBG, out Name_UpgradeSlot_ProgressBG);
        SetupComponentName(UpgradeProgressFG, out Name_UpgradeSlot_ProgressFG);
        SetupComponentName(UpgradeTimeleft, out Name_UpgradeSlot_Timeleft);
        SetupComponentName(CancelButton, out Name_UpgradeSlot_CancelButton);
        SetupComponentName(CancelButtonBG, out Name_UpgradeSlot_CancelButtonBG);
        SetupComponentName(CancelButtonLabel, out Name_UpgradeSlot_CancelButtonLabel);
        SetupComponentName(ImmediateUpgradeButton, out Name_UpgradeSlot_ImmediateButton);
        SetupComponentName(ImmediateUpgradeButtonBG, out Name_UpgradeSlot_ImmediateButtonBG);
        SetupComponentName(ImmediateUpgradeButtonLabel, out Name_UpgradeSlot_ImmediateButtonLabel);
        SetupComponentName(ImmediateUpgradeButtonRubyIcon, out Name_UpgradeSlot_ImmediateButtonRubyIcon);
        SetupComponentName(ImmediateUpgradeButtonRubyNumber, out Name_UpgradeSlot_ImmediateButtonRubyNumber);
    }

    /// <summary>
    /// Stores the names of the unit cell widgets in the same way.
    /// </summary>
    void SetupUnitCellComponentNames()
    {
        SetupComponentName(UnitButton, out Name_UnitCell_UnitButton);
        SetupComponentName(UnitButtonBG, out Name_UnitCell_UnitButtonBG);
        SetupComponentName(HintUp, out Name_UnitCell_HintUp);
        SetupComponentName(RequirementDragonIcon, out Name_UnitCell_RequirementDragonIcon);
        SetupComponentName(RequirementDragonLevel, out Name_UnitCell_RequirementDragonLevel);
        Name_UnitCell_RequirementDragonIcon = RequirementDragonIcon.name;
        Name_UnitCell_RequirementDragonLevel = RequirementDragonLevel.name;
        SetupComponentName(RequirementItemIcon, out Name_UnitCell_RequirementItemIcon);
        SetupComponentName(RequirementItemNumber, out Name_UnitCell_RequirementItemNumber);
        SetupComponentName(RequirementStoneIcon, out Name_UnitCell_RequirementStoneIcon);
        SetupComponentName(RequirementStoneNumber, out Name_UnitCell_RequirementStoneNumber);
        SetupComponentName(RequirementStoneBuff, out Name_UnitCell_RequirementStoneBuff);
        SetupComponentName(UnitCellBG, out Name_UnitCell_UnitCellBG);
        SetupComponentName(UnitButton_Icon, out Name_UnitCell_UnitButton_Icon);
        SetupComponentName(UnitIcon, out Name_UnitCell_UnitIcon);
        SetupComponentName(UnitIconBG, out Name_UnitCell_UnitIconBG);
        SetupComponentName(UnitInfoText, out Name_UnitCell_UnitInfoText);
        SetupComponentName(UnitButton_Equip1, out Name_UnitCell_UnitButton_Equip1);
        SetupComponentName(UnitButton_Equip2, out Name_UnitCell_UnitButton_Equip2);
        SetupComponentName(UnitEquipIcon1, out Name_UnitCell_UnitEquipIcon1);
        SetupComponentName(UnitEquipIcon1BG, out Name_UnitCell_UnitEquipIcon1BG);
        SetupComponentName(UnitEquipIcon1BGCenter, out Name_UnitCell_UnitEquipIcon1BGCenter);
        SetupComponentName(UnitEquipIcon1Star1, out Name_UnitCell_UnitEquipIcon1Star1);
        SetupComponentName(UnitEquipIcon1Star2, out Name_UnitCell_UnitEquipIcon1Star2);
        SetupComponentName(UnitEquipIcon1Star3, out Name_UnitCell_UnitEquipIcon1Star3);
        SetupComponentName(UnitEquipIcon1CenterPlusBG, out Name_UnitCell_UnitEquipIcon1CenterPlusBG);
        SetupComponentName(UnitEquipIcon1CenterPlus, out Name_UnitCell_UnitEquipIcon1CenterPlus);
        SetupComponentName(UnitEquipIcon2, out Name_UnitCell_UnitEquipIcon2);
        SetupComponentName(UnitEquipIcon2BG, out Name_UnitCell_UnitEquipIcon2BG);
        SetupComponentName(UnitEquipIcon2BGCenter, out Name_UnitCell_UnitEquipIcon2BGCenter);
        SetupComponentName(UnitEquipIcon2Star1, out Name_UnitCell_UnitEquipIcon2Star1);
        SetupComponentName(UnitEquipIcon2Star2, out Name_UnitCell_UnitEquipIcon2Star2);
        SetupComponentName(UnitEquipIcon2Star3, out Name_UnitCell_UnitEquipIcon2Star3);
        SetupComponentName(UnitEquipIcon2CenterPlusBG, out Name_UnitCell_UnitEquipIcon2CenterPlusBG);
        SetupComponentName(UnitEquipIcon2CenterPlus, out Name_UnitCell_UnitEquipIcon2CenterPlus);
        SetupComponentName(UnitInfo1, out Name_UnitCell_UnitInfo1);
        SetupComponentName(UnitInfo1_ADD, out Name_UnitCell_UnitInfo1_ADD);
        SetupComponentName(UnitInfo1_ADD2, out Name_UnitCell_UnitInfo1_ADD2);
        SetupComponentName(UnitInfo2, out Name_UnitCell_UnitInfo2);
        SetupComponentName(UnitInfo3, out Name_UnitCell_UnitInfo3);
        SetupComponentName(UnitInfo4, out Name_UnitCell_UnitInfo4);
        SetupComponentName(UniTime, out Name_UnitCell_Time);
        SetupComponentName(Lbl_Number, out Name_UnitCell_LblNumber);
        SetupComponentName(Lbl_Number_Scale, out Name_UnitCell_LblNumber_Scale);
        SetupComponentName(Lbl_Number_Color, out Name_UnitCell_LblNumber_Color);
        SetupComponentName(Sprite_Max, out Name_UnitCell_SpriteMax);
        SetupComponentName(Sprite_Lock, out Name_UnitCell_SpriteLock);
        SetupComponentName(Sprite_Number, out Name_UnitCell_SpriteNumber);
        SetupComponentName(Sprite_ArmyType, out Name_UnitCell_Sprite_ArmyType);
        SetupComponentName(Sprite_WeaponType1, out Name_UnitCell_Sprite_WeaponType1);
        SetupComponentName(Sprite_WeaponType2, out Name_UnitCell_Sprite_WeaponType2);
        SetupComponentName(Sprite_WeaponType3, out Name_UnitCell_Sprite_WeaponType3);
        SetupComponentName(Sprite_WeaponType4, out Name_UnitCell_Sprite_WeaponType4);
        SetupComponentName(Sprite_LeaderShip, out Name_UnitCell_Sprite_LeaderShip);
        SetupComponentName(TrainingBuff, out Name_UnitCell_Slider_TrainingBuff);
        SetupComponentName(Sprite_TrainingBuff_BG, out Name_UnitCell_Sprite_TrainingBuff_BG);
        SetupComponentName(Lbl_TrainingBuff, out Name_UnitCell_Label_TrainingBuff);
    }
    #endregion

    #region Skill Toolbar click event hander
    /// <summary>
    /// When flag 153 is set, the beginner check is bypassed; otherwise sliding needs beginner step
    /// 8 passed and DrogenLv of at least 3. Training to upgrade slides by -_OffsetX and the way
    /// back slides by +_OffsetX, so two toggles return the panel to where it started.
    /// </summary>
    void OnSlidingClick(object sender, object e)
    {
        if (Main.SaveData.FlagS.GetFlag_Infinity(153))
        {

        }
        else if (!Main.SaveData.Beginer.Pass(8) || Main.SaveData.DrogenLv < 3)
        {
            return;
        }

        if (IsLocked)
        {
            return;
        }

        if (Main.BeginerManager.IsBeginStepLockTroop)
        {
            return;
        }
         
        if (CurrentPage == TroopPages.TrainingPage)
        {
            CurrentPage = TroopPages.UpgradePage;

            // Vector3.zero marks a start position that has not been recorded yet. The first slide
            // in each direction records where it starts, and later slides snap back to that spot
            // before sliding, so an interrupted spring cannot shift the panel further each time.
            if (DEFAULT_TRAIN_TO_UPGRADE_POS == Vector3.zero)
            {
                DEFAULT_TRAIN_TO_UPGRADE_POS = TrainingUpgradeSpringPosition.transform.localPosition;
            }
            else
            {
                TrainingUpgradeSpringPosition.transform.localPosition = DEFAULT_TRAIN_TO_UPGRADE_POS;
            }

            StartSpringPosition(0f - _OffsetX);
            UpdateUnitCells();

            Lbl_Title.text = "部隊-升級";

			// While beginner step 44 is pending, this slide finishes that step instead of setting
			// IsPressUpgrade.
			if(Main.BeginerManager.BeginerCheck(44))
			{
                Main.BeginerManager.BeginerFinish(44);
			}
			else
			{
            IsPressUpgrade = true;
            }

            // Step 45 is started here, and OnCloseClick finishes it if it is still pending.
            if (Main.BeginerManager.BeginerCheck(45))
            {
                Main.BeginerManager.BeginerDo(45, false);
            }
        }
        else
        {
            CurrentPage = TroopPages.TrainingPage;

            if (DEFAULT_UPGRADE_TO_TRAIN_POS == Vector3.zero)
            {
                DEFAULT_UPGRADE_TO_TRAIN_POS = TrainingUpgradeSpringPosition.transform.localPosition;
            }
            else
            {
                TrainingUpgradeSpringPosition.transform.localPosition = DEFAULT_UPGRADE_TO_TRAIN_POS;
            }

            StartSpringPosition(_OffsetX);
            UpdateUnitCells();

            Lbl_Title.text = "部隊-生產訓練";
        }

        // Mail counts are refreshed after a slide in either direction.
        RefreshMail();
    }

    /// <summary>
    /// Applies the same flag, beginner and level gate as OnSlidingClick, then records the press
    /// position that OnUpgradeRelease compares against.
    /// </summary>
    void OnUpgradePress(object sender, object e)
    {
        if (Main.SaveData.FlagS.GetFlag_Infinity(153))
        {

        }
        else if (!Main.SaveData.Beginer.Pass(8) || Main.SaveData.DrogenLv < 3)
        {
            return;
        }

        if (IsLocked)
        {
            return;
        }

        if (Main.BeginerManager.IsBeginStepLockTroop)
        {
            return;
        }

        pressedPoint = Input.mousePosition;
    }

    /// <summary>
    /// Acts only while the training page is current. It activates the upgrade root and uses the
    /// sign of the cross product of release and press positions to decide whether to refresh and
    /// retitle; CurrentPage and the panel position are left unchanged.
    /// </summary>
    void OnUpgradeRelease(object sender, object e)
    {
        if (Main.SaveData.FlagS.GetFlag_Infinity(153))
        {

        }
        else if (!Main.SaveData.Beginer.Pass(8) || Main.SaveData.DrogenLv < 3)
        {
            return;
        }

        if (CurrentPage == TroopPages.UpgradePage)
        {
            return;
        }

        if (IsLocked)
        {
            return;
        }

        if (Main.BeginerManager.IsBeginStepLockTroop)
        {
            return;
        }

        _upgradeRoot.gameObject.SetActive(true);

        Vector2 releasePoint = Input.mousePosition;
        float cross = GlobalFunction.Cross(releasePoint, pressedPoint);

        // Only a negative cross refreshes the mail and unit cells and sets the upgrade title.
        if (cross < 0)
        {
            RefreshMail();
            UpdateUnitCells();
            Lbl_Title.text = "部隊-升級";
        }
    }

    /// <summary>
    /// Unlike OnUpgradePress, this has no flag, beginner-step or level gate; only the lock checks
    /// apply before the press point is stored.
    /// </summary>
    void OnTrainPress(object sender, object e)
    {
        if (IsLocked)
        {
            return;
        }

        if (Main.BeginerManager.IsBeginStepLockTroop)
        {
            return;
        }

        pressedPoint = Input.mousePosition;
    }

    /// <summary>
    /// The mirror of OnUpgradeRelease: it acts only on the upgrade page and responds to a positive
    /// cross.
    /// </summary>
    void OnTrainRelease(object sender, object e)
    {
        if (CurrentPage == TroopPages.TrainingPage)
        {
            return;
        }

        if (IsLocked)
        {
            return;
        }

        if (Main.BeginerManager.IsBeginStepLockTroop)
        {
            return;
        }

        Vector2 releasePoint = Input.mousePosition;
        float cross = GlobalFunction.Cross(releasePoint, pressedPoint);

        if (cross > 0)
        {
			// The same step 44 rule as in OnSlidingClick: finish the step if it is pending,
			// otherwise set IsPressUpgrade.
			if (Main.BeginerManager.BeginerCheck(44))
			{
				Main.BeginerManager.BeginerFinish(44);
                                                }
			else
				{
                IsPressUpgrade = true;
            }
            RefreshMail();
            UpdateUnitCells();
            Lbl_Title.text = "部隊-生產訓練";
        }
    }
    void OnSpringPositionFinished(SpringPosition spring)
    {
        _isSliding = false;
    }

    /// <summary>
    /// Targets the current position plus offsetX. _isSliding is set before the spring is enabled,
    /// so IsLocked is already true for the whole motion.
    /// </summary>
    void StartSpringPosition(float offsetX)
    {
        Vector3 targetPos = TrainingUpgradeSpringPosition.transform.localPosition;
        targetPos = new Vector3(targetPos.x + offsetX, targetPos.y, targetPos.z);

        _isSliding = true;
        TrainingUpgradeSpringPosition.target = targetPos;
        TrainingUpgradeSpringPosition.enabled = true;
    }

    /// <summary>
    /// If the upgrade page is showing, it forces a slide back so the screen reopens on the training
    /// page. _isSliding is then cleared at once rather than waiting for the spring's finish
    /// callback.
    /// </summary>
    void OnCloseClick(object sender, object e)
    {
        if (IsLocked)
        {
            return;
        }

        if (Main.BeginerManager.IsBeginStepLockTroop)
        {
            return;
        }

		if (CurrentPage == TroopPages.UpgradePage)
		{
			// 강제 교차
			OnSlidingClick(UpgradeButtonDelegate, null);
			_isSliding = false;
		}

		// Closes game UI 18, hides the change-troop panel and resets the main menu list.
		Main.UIManager.CloseGameUI(18);

        // Change Troop
        ChangeTroopPanel.SetActiveRecursively(false);
        // End Change Troop

        Main.UIManager.UIMenuList.ReSetMainList();

        // Only one of beginner steps 95 and 111 is acted on per close, and 95 takes priority; step
        // 45 is checked on its own afterwards.
        if (Main.BeginerManager.BeginerCheck(95))
        {
            Main.BeginerManager.BeginerDo(95, false);
        }
        else if (Main.BeginerManager.BeginerCheck(111))
        {
            Main.UIManager.ResetUIAniamtion();
            Main.BeginerManager.BeginerDo(111, true);
        }

        if (Main.BeginerManager.BeginerCheck(45))
        {
            Main.BeginerManager.BeginerFinish(45);
        }
    }

    /// <summary>
    /// Runs the purchase only when the screen is not locked by a slide, the network or a beginner
    /// step.
    /// </summary>
    void OnImmediateTrainClick(object sender, object e)
    {
        if (IsLocked)
        {
            return;
        }

        if (Main.BeginerManager.IsBeginStepLockTroop)
        {
            return;
        }

        ImmediateTraining();
    }



	/// <summary>
	/// Opens game UI 74 under the same lock checks as the other buttons.
	/// </summary>
	void OnGeneralClick(object sender, object e)
	{
        if (IsLocked)
        {
            return;
        }

		if (Main.BeginerManager.IsBeginStepLockTroop)
		{
			return;
		}

		Main.UIManager.ShowGameUI(74, true, false);
	}

    #endregion

    /// <summary>
    /// Closes any open message box first, then runs the same purchase as the on-screen button.
    /// </summary>
    public void BoostForTraining()
    {
        if (Main.UIManager.UIMessageBox != null)
        {
            Main.UIManager.UIMessageBox.Close();
        }

        ImmediateTraining();
    }

    /// <summary>
    /// If the troop count is already over the maximum, it shows a hint and charges nothing.
    /// </summary>
    void ImmediateTraining()
    {
        if (Main.SaveData.TroopS.IS_TroopOverMax)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_IMMTCREATE_HINT, CONSTSTRING.UI_IMMTCREATETROOP, null);
            return;
        }

        int trainingSeconds = Main.TroopManager.TotalTrainingNeedSeconds;

        // When queued plus existing troops exceed the camp size, only the seconds for the troops
        // that still fit are priced: GetCanCreatTroopNumSecond minus the seconds already passed.
        if (Main.SaveData.TroopS.TotalCreatingNumber + Main.SaveData.TroopS.Quant.TotalQuant > Main.SaveData.TroopS.Max_TroopCamp)
        {
            trainingSeconds = Main.TroopManager.GetCanCreatTroopNumSecond() - Main.TroopManager.PassSecond;
        }

        // The cost is clamped to ushort, discounted by event 10 when it is active and rounded up
        // (101 × 0.8 = 80.8 becomes 81), then clamped again. A cost of 0 ends the call with no
        // change.
        int needDiamond = GlobalFunction.Int_To_Ushort(GlobalFunction.SecondToMoney(trainingSeconds));
        ushort eventId;
        if (GlobalFunction.CheckHaveEvent(10, out eventId))
        {
            needDiamond = (int)Math.Ceiling(needDiamond * Main.Event_Info[10].Discount[eventId]);
        }


        _ImmediateTrainMoney =  GlobalFunction.Int_To_Ushort(needDiamond);
        if (_ImmediateTrainMoney <= 0)
        {
            return;
        }

        if (Main.SaveData.Gold < _ImmediateTrainMoney)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_COMMON_TITLE, CONSTSTRING.UI_HINT_UPGRADECLICK_006, null);
            return;
        }

        // The network message is sent before the local save data is changed; the amount sent is
        // the full cost, whether or not Gold is deducted below.
        Main.NetManage.SendMsg_007_004(_ImmediateTrainMoney, (byte)Main.TroopManager.CurrentChangeTroopPage);

        if (Main.SaveData.DrogenLv <= 4)
        {
            // 引导免扣钻石
        }
        else
        {
            Main.SaveData.Gold -= _ImmediateTrainMoney;
        }


        // Remaining camp room: for example, a maximum of 50 with 40 troops present gives 10.
        int canTrainNum = Main.SaveData.TroopS.Max_TroopCamp - Main.SaveData.TroopS.Quant.TotalQuant;
        // Each queued entry with a nonzero ID and Quant moves as many troops as room allows. With
        // room 10 and queues of 6 then 7, the first moves 6 and is cleared to ID 0, the second
        // moves 4 and keeps 3, and the loop stops.
        foreach (RDBTroopS_Create trooptype in Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo)
        {
            if(trooptype.ID == 0) continue;
            if(trooptype.Quant == 0) continue;

            byte thisTypeTroopNum = trooptype.Quant;
            if (thisTypeTroopNum > canTrainNum)
            {
                thisTypeTroopNum = GlobalFunction.Int_To_Byte(canTrainNum);
            }

            Main.SaveData.TroopS.Quant[trooptype.ID] += thisTypeTroopNum;
            trooptype.Quant -= thisTypeTroopNum;
            if (trooptype.Quant <= 0)
            {
                trooptype.ID = 0;
            }
            canTrainNum -= thisTypeTroopNum;
            
            if(canTrainNum <= 0){
                break;
            }
        }

        // beg-service-s
        if (Main.BeginerManager.BeginerCheck(17))
        {
            Main.BeginerManager.BeginerFinish(17);
        }
        // end-service-s

        Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateTime = GlobalFunction.DelphiZeroDateTime;

        RefreshTroop();

    }

    /// <summary>
    /// Acts only for a nonzero unit ID that appears in LvUpInfo. The cost comes from
    /// TotalUpgradeNeedSeconds, is discounted by event 10 in the same way as training, and is
    /// clamped to ushort only after the discount.
    /// </summary>
    void OnImmediateUpgradeClick(UpgradeSlotView e)
    {
        if (IsLocked)
        {
            return;
        }

        if (Main.BeginerManager.IsBeginStepLockTroop)
        {
            return;
        }

        if (e.UnitId == 0)
        {
            return;
        }

        bool isFind = false;
        foreach (RDBTroopS_LvUp type in Main.SaveData.TroopS.LvUpInfo)
        {
            if (type.ID == e.UnitId)
            {
                isFind = true;
            }
        }

        if (!isFind)
        {
            return;
        }

        int upgradingSenconds = Main.TroopManager.TotalUpgradeNeedSeconds;
        int needDiamond = GlobalFunction.SecondToMoney(upgradingSenconds);
        ushort eventId;
        if (GlobalFunction.CheckHaveEvent(10, out eventId))
        {
            needDiamond = (int)Math.Ceiling(needDiamond * Main.Event_Info[10].Discount[eventId]);
        }

        ushort ImmediateUpgradeMoney = GlobalFunction.Int_To_Ushort(needDiamond);
        if (ImmediateUpgradeMoney <= 0)
        {
            return;
        }
        if (Main.SaveData.Gold < ImmediateUpgradeMoney)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_COMMON_TITLE, CONSTSTRING.UI_HINT_UPGRADECLICK_006, null);
            return;
        }

        // Gold is deducted here regardless of dragon level, and the local upgrade data is cleared
        // before the network message is sent, the reverse of the order in ImmediateTraining.
        Main.SaveData.Gold -= ImmediateUpgradeMoney;

        // Every LvUpInfo entry with the matching ID is cleared to ID 0 and the zero date, not only
        // the first.
        foreach (RDBTroopS_LvUp type in Main.SaveData.TroopS.LvUpInfo)
        {
            if (type.ID != e.UnitId)
            {
                continue;
            }
            type.ID = 0;
            type.Time = GlobalFunction.DelphiZeroDateTime;
        }

        RefreshUpgrade();

        Main.NetManage.SendMsg_007_008(ImmediateUpgradeMoney);
    }
    // End Training Slot Button Events
}
