/*
 * Defines the per-unit cell view of the troop screen and the delegate types that the cells and
 * slot views raise. Each UnitCellView finds its NGUI widgets under root by child name and caches
 * them in backing fields. Init does this for all of them at once; each property getter does it for
 * its own widget the first time it is read. Init then hooks the cell's button delegates to private
 * relays. The relays forward press, release, click, icon and equipment clicks to the handler
 * fields the owning screen sets, passing the cell itself. Clear zeroes the cell's stored data so
 * it can be filled for another unit.
 */
using UnityEngine;

public sealed partial class UI_Troop : UIBase
{
    /// <summary>
    /// Holds a health value and a troop damage value side by side; as ushort each ranges from 0 to
    /// 65535.
    /// </summary>
    private struct HeroBuff
    {
        public ushort HealthPoint;
        public ushort TroopDamage;
    }

    /// <summary>
    /// Every cell event uses this signature and passes the cell view itself. A single handler on
    /// the screen can therefore serve all cells and learn from the argument which unit was touched.
    /// </summary>
    public delegate void UnitClickEventHandler(UI_Troop.UnitCellView whichUnit);

    public sealed partial class UnitCellView
    {
        /// <summary>
        /// Setting the count also writes it to Lbl_Number as text; for example, setting 12 makes
        /// the label read "12".
        /// </summary>
        public int TroopNumber
        {
            get
            {
                return this._TroopNumber;
            }
            set
            {
                // An equal value returns without touching the label, so refreshing a cell whose
                // count is unchanged writes no label text.
                if (this._TroopNumber != value)
                {
                    this._TroopNumber = value;
                    this.Lbl_Number.text = value.ToString();
                }
            }
        }

        /// <summary>
        /// On the first read, the getter searches root for the child named by
        /// Name_UnitCell_SpriteLock and caches the result in _Sprite_Lock; later reads return the
        /// cache. Unity's == reports a destroyed component as null, so a destroyed sprite is looked
        /// up again. The widget getters below follow the same pattern.
        /// </summary>
        public UISprite Sprite_Lock
        {
            get
            {
                bool flag = this._Sprite_Lock == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_Lock, UI_Troop.Name_UnitCell_SpriteLock);
                }
                return this._Sprite_Lock;
            }
        }

        public UISprite Sprite_Number
        {
            get
            {
                bool flag = this._Sprite_Number == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_Number, UI_Troop.Name_UnitCell_SpriteNumber);
                }
                return this._Sprite_Number;
            }
        }

        public UISprite Sprite_ArmyType
        {
            get
            {
                bool flag = this._Sprite_ArmyType == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_ArmyType, UI_Troop.Name_UnitCell_Sprite_ArmyType);
                }
                return this._Sprite_ArmyType;
            }
        }

        public UISprite Sprite_WeaponType1
        {
            get
            {
                bool flag = this._Sprite_WeaponType1 == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_WeaponType1, UI_Troop.Name_UnitCell_Sprite_WeaponType1);
                }
                return this._Sprite_WeaponType1;
            }
        }

        public UISprite Sprite_WeaponType2
        {
            get
            {
                bool flag = this._Sprite_WeaponType2 == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_WeaponType2, UI_Troop.Name_UnitCell_Sprite_WeaponType2);
                }
                return this._Sprite_WeaponType2;
            }
        }

        public UISprite Sprite_WeaponType3
        {
            get
            {
                bool flag = this._Sprite_WeaponType3 == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_WeaponType3, UI_Troop.Name_UnitCell_Sprite_WeaponType3);
                }
                return this._Sprite_WeaponType3;
            }
        }

        public UISprite Sprite_WeaponType4
        {
            get
            {
                bool flag = this._Sprite_WeaponType4 == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_WeaponType4, UI_Troop.Name_UnitCell_Sprite_WeaponType4);
                }
                return this._Sprite_WeaponType4;
            }
        }

        public UISprite Sprite_LeaderShip
        {
            get
            {
                bool flag = this._Sprite_LeaderShip == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_LeaderShip, UI_Troop.Name_UnitCell_Sprite_LeaderShip);
                }
                return this._Sprite_LeaderShip;
            }
        }

        public UISlider Slider_TrainingBuff
        {
            get
            {
                bool flag = this._TrainingBuff == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UISlider>(this.root, ref this._TrainingBuff, UI_Troop.Name_UnitCell_Slider_TrainingBuff);
                }
                return this._TrainingBuff;
            }
        }

        /// <summary>
        /// The search starts under the slider's game object rather than root, so reading this first
        /// resolves Slider_TrainingBuff through its own lazy getter.
        /// </summary>
        public UISprite Sprite_TrainingBuff_BG
        {
            get
            {
                bool flag = this._Sprite_TrainingBuff_BG == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UISprite>(this.Slider_TrainingBuff.gameObject, ref this._Sprite_TrainingBuff_BG, UI_Troop.Name_UnitCell_Sprite_TrainingBuff_BG);
                }
                return this._Sprite_TrainingBuff_BG;
            }
        }

        /// <summary>
        /// Like the background sprite, this label is found beneath the training-buff slider, not
        /// directly under root.
        /// </summary>
        public UILabel Label_TrainingBuff
        {
            get
            {
                bool flag = this._Lbl_TrainingBuff == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UILabel>(this.Slider_TrainingBuff.gameObject, ref this._Lbl_TrainingBuff, UI_Troop.Name_UnitCell_Label_TrainingBuff);
                }
                return this._Lbl_TrainingBuff;
            }
        }

        public UIButton button
        {
            get
            {
                bool flag = this._button == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UIButton>(this.root, ref this._button, UI_Troop.Name_UnitCell_UnitButton);
                }
                return this._button;
            }
        }

        /// <summary>
        /// No child name is passed here, unlike the named lookups, and the search starts from the
        /// button's game object. Reading this first therefore resolves button; the next three
        /// getters work the same way.
        /// </summary>
        public UIButtonScale buttonScale
        {
            get
            {
                bool flag = this._buttonScale == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UIButtonScale>(this.button.gameObject, ref this._buttonScale);
                }
                return this._buttonScale;
            }
        }

        public UIButtonOffset buttonOffset
        {
            get
            {
                bool flag = this._buttonOffset == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UIButtonOffset>(this.button.gameObject, ref this._buttonOffset);
                }
                return this._buttonOffset;
            }
        }

        public UIButtonSound buttonSound
        {
            get
            {
                bool flag = this._buttonSound == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UIButtonSound>(this.button.gameObject, ref this._buttonSound);
                }
                return this._buttonSound;
            }
        }

        public UIButtonDelegate buttonDelegate
        {
            get
            {
                bool flag = this._buttonDelegate == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UIButtonDelegate>(this.button.gameObject, ref this._buttonDelegate);
                }
                return this._buttonDelegate;
            }
        }

        /// <summary>
        /// These named lookups run under the button's game object, which the button getter resolves
        /// on demand if needed.
        /// </summary>
        public UISprite buttonSprite
        {
            get
            {
                bool flag = this._buttonSprite == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UISprite>(this.button.gameObject, ref this._buttonSprite, UI_Troop.Name_UnitCell_UnitButtonBG);
                }
                return this._buttonSprite;
            }
        }

        public UISprite hintUp
        {
            get
            {
                bool flag = this._hintUp == null;
                if (flag)
                {
                    GlobalFunction.FetchComponent<UISprite>(this.button.gameObject, ref this._hintUp, UI_Troop.Name_UnitCell_HintUp);
                }
                return this._hintUp;
            }
        }

        /// <summary>
        /// Every lookup in this class starts from root, so root must be assigned before Init runs
        /// or any widget getter is read.
        /// </summary>
        public GameObject root { get; private set; }

        /// <summary>
        /// Resolves all widgets eagerly, then subscribes the relays. Where one lookup hangs off
        /// another, the order matters: _button is fetched before the button-relative lookups, and
        /// _TrainingBuff before its two slider children.
        /// </summary>
        public void Init()
        {
            GlobalFunction.FetchComponent<UISprite>(this.root, ref this._unitIcon, UI_Troop.Name_UnitCell_UnitIcon);
            GlobalFunction.FetchComponent<UILabel>(this.buttonIcon.gameObject, ref this._infoLabelText, UI_Troop.Name_UnitCell_UnitInfoText);
            GlobalFunction.FetchComponent<UILabel>(this.root, ref this._infoLabel1_ADD, UI_Troop.Name_UnitCell_UnitInfo1_ADD);
            GlobalFunction.FetchComponent<UILabel>(this.root, ref this._infoLabel1_ADD2, UI_Troop.Name_UnitCell_UnitInfo1_ADD2);
            GlobalFunction.FetchComponent<UILabel>(this.buttonIcon.gameObject, ref this._infoLabel1, UI_Troop.Name_UnitCell_UnitInfo1);
            GlobalFunction.FetchComponent<UILabel>(this.buttonIcon.gameObject, ref this._infoLabel2, UI_Troop.Name_UnitCell_UnitInfo2);
            GlobalFunction.FetchComponent<UILabel>(this.buttonIcon.gameObject, ref this._infoLabel3, UI_Troop.Name_UnitCell_UnitInfo3);
            GlobalFunction.FetchComponent<UILabel>(this.buttonIcon.gameObject, ref this._infoLabel4, UI_Troop.Name_UnitCell_UnitInfo4);
            GlobalFunction.FetchComponent<UILabel>(this.root, ref this._TimeLabel, UI_Troop.Name_UnitCell_Time);
            GlobalFunction.FetchComponent<UIButton>(this.root, ref this._button, UI_Troop.Name_UnitCell_UnitButton);
            GlobalFunction.FetchComponent<UIButtonDelegate>(this.button.gameObject, ref this._buttonDelegate);
            GlobalFunction.FetchComponent<UISprite>(this.button.gameObject, ref this._buttonSprite, UI_Troop.Name_UnitCell_UnitButtonBG);
            GlobalFunction.FetchComponent<UISprite>(this.button.gameObject, ref this._stoneIcon, UI_Troop.Name_UnitCell_RequirementStoneIcon);
            GlobalFunction.FetchComponent<UILabel>(this.button.gameObject, ref this._stoneNumberLabel, UI_Troop.Name_UnitCell_RequirementStoneNumber);
            GlobalFunction.FetchComponent<UILabel>(this.button.gameObject, ref this._RequirementStoneBuffLabel, UI_Troop.Name_UnitCell_RequirementStoneBuff);
            GlobalFunction.FetchComponent<UISprite>(this.button.gameObject, ref this._itemIcon, UI_Troop.Name_UnitCell_RequirementItemIcon);
            GlobalFunction.FetchComponent<UILabel>(this.button.gameObject, ref this._itemNumberLabel, UI_Troop.Name_UnitCell_RequirementItemNumber);
            GlobalFunction.FetchComponent<UISprite>(this.button.gameObject, ref this._dragonIcon, UI_Troop.Name_UnitCell_RequirementDragonIcon);
            GlobalFunction.FetchComponent<UILabel>(this.button.gameObject, ref this._dragonLevelLabel, UI_Troop.Name_UnitCell_RequirementDragonLevel);
            GlobalFunction.FetchComponent<UISprite>(this.button.gameObject, ref this._hintUp, UI_Troop.Name_UnitCell_HintUp);
            GlobalFunction.FetchComponent<UILabel>(this.root, ref this._Lbl_Number, UI_Troop.Name_UnitCell_LblNumber);
            GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_Max, UI_Troop.Name_UnitCell_SpriteMax);
            GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_Lock, UI_Troop.Name_UnitCell_SpriteLock);
            GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_Number, UI_Troop.Name_UnitCell_SpriteNumber);
            GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_ArmyType, UI_Troop.Name_UnitCell_Sprite_ArmyType);
            GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_WeaponType1, UI_Troop.Name_UnitCell_Sprite_WeaponType1);
            GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_WeaponType2, UI_Troop.Name_UnitCell_Sprite_WeaponType2);
            GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_WeaponType3, UI_Troop.Name_UnitCell_Sprite_WeaponType3);
            GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_WeaponType4, UI_Troop.Name_UnitCell_Sprite_WeaponType4);
            GlobalFunction.FetchComponent<UISprite>(this.root, ref this._Sprite_LeaderShip, UI_Troop.Name_UnitCell_Sprite_LeaderShip);
            GlobalFunction.FetchComponent<UISlider>(this.root, ref this._TrainingBuff, UI_Troop.Name_UnitCell_Slider_TrainingBuff);
            GlobalFunction.FetchComponent<UISprite>(this.Slider_TrainingBuff.gameObject, ref this._Sprite_TrainingBuff_BG, UI_Troop.Name_UnitCell_Sprite_TrainingBuff_BG);
            GlobalFunction.FetchComponent<UILabel>(this.Slider_TrainingBuff.gameObject, ref this._Lbl_TrainingBuff, UI_Troop.Name_UnitCell_Label_TrainingBuff);
            // Gives Sprite_Number its sprite by name once at setup, passing an empty string as the
            // third argument.
            GlobalFunction.SetSprite(this.Sprite_Number, "BOD_014", string.Empty);
            // Subscriptions use +=, so Init should run once per cell. A second call would add each
            // relay again, and every press or click would reach the screen's handler twice.
            this.buttonDelegate.OnPress_Event += this.OnPress;
            this.buttonDelegate.OnRelease_Event += this.OnRelease;
            this.buttonDelegate.OnClick_Event += this.OnClick;
            this.buttonIconDelegate.OnClick_Event += this.OnIconBtnClick;
            // Both equipment buttons feed the same relay, and the relay passes only the cell. The
            // handler therefore cannot tell from its argument which of the two was clicked.
            this.buttonEquip1Delegate.OnClick_Event += this.OnEquipBtnClick;
            this.buttonEquip2Delegate.OnClick_Event += this.OnEquipBtnClick;
            // Puts both equipment buttons into their non-hovered state at setup.
            this.buttonEquip1.OnHover(false);
            this.buttonEquip2.OnHover(false);
            // The info text label starts hidden; nothing in Init shows it again.
            this.infoLabelText.cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Resets only the stored unit id and the item, dragon-level and stone counts to 0.
        /// Widgets, event subscriptions and TroopNumber are left as they are, so the label keeps
        /// its last count until TroopNumber is set again.
        /// </summary>
        public void Clear()
        {
            this._unitId = 0;
            this._ItemNumber = 0;
            this._dragonLevel = 0;
            this._stoneNumber = 0;
        }

        /// <summary>
        /// Each relay copies its handler field to a local before the null check, so the value
        /// tested is the value invoked. A cell with no handler assigned simply ignores the input.
        /// The sender and event arguments from UIButtonDelegate are dropped, and listeners receive
        /// the cell instead.
        /// </summary>
        private void OnPress(object sender, object e)
        {
            UI_Troop.UnitClickEventHandler pressUnitEvent = this.pressHandler;
            if (pressUnitEvent != null)
            {
                pressUnitEvent(this);
            }
        }

        private void OnRelease(object sender, object e)
        {
            UI_Troop.UnitClickEventHandler releaseUnitEvent = this.releaseHandler;
            if (releaseUnitEvent != null)
            {
                releaseUnitEvent(this);
            }
        }

        private void OnClick(object sender, object e)
        {
            UI_Troop.UnitClickEventHandler clickUnitEvent = this.clickHandler;
            if (clickUnitEvent != null)
            {
                clickUnitEvent(this);
            }
        }

        /// <summary>
        /// Both equipment buttons share this relay; see the subscriptions in Init.
        /// </summary>
        private void OnEquipBtnClick(object sender, object e)
        {
            UI_Troop.UnitClickEventHandler onClickShowEquipment = this.equipBtnClickHandler;
            if (onClickShowEquipment != null)
            {
                onClickShowEquipment(this);
            }
        }

        /// <summary>
        /// Raised by the icon button's delegate, which Init wires separately from the main button.
        /// </summary>
        private void OnIconBtnClick(object sender, object e)
        {
            UI_Troop.UnitClickEventHandler iconBtnClickEvent = this.iconBtnClickHandler;
            if (iconBtnClickEvent != null)
            {
                iconBtnClickEvent(this);
            }
        }
    }

    /// <summary>
    /// Slot events follow the same pattern as cell events, passing the slot view that raised them.
    /// </summary>
    public delegate void TrainingSlotEventHandler(UI_Troop.TrainingSlotView whichSlot);

    public delegate void UpgradeSlotEventHandler(UI_Troop.UpgradeSlotView whichSlot);
}
