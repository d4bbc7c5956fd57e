/*
 * Wraps one troop unit cell, given as a root GameObject, and exposes its labels, sprites and
 * buttons as properties that find and cache their UI component the first time they are read. Each
 * lookup goes through GlobalFunction.FetchComponent and searches below a parent: the root, the
 * icon button, one of the two equipment buttons, or button. Value properties such as UnitId,
 * StoneNumber and the InfoText strings write to their widget only when the new value differs.
 * SwitchEquipCenterPlus lets at most one equipment slot show its plus marker, with slot 1 taking
 * priority. Press, Release, Click, EquipBtnClick and IconBtnClick keep their subscribers in
 * private multicast delegate fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed partial class UI_Troop : UIBase
{
    [Serializable]
    public sealed partial class UnitCellView
    {
        /// <summary>
        /// Every serialized widget field below is a cache. When it already holds a reference, its
        /// property returns that reference and does no lookup. When it is null, the property
        /// fetches the component by name and stores it here for later reads.
        /// </summary>
        [SerializeField] private UISprite _unitIcon;
        /// <summary>
        /// Stored as a byte, so unit ids range from 0 to 255. It starts at 0, which the UnitId
        /// setter treats as "no unit".
        /// </summary>
        private byte _unitId;
        [SerializeField] private UIButton _buttonIcon;
        [SerializeField] private UIButtonDelegate _buttonIconDelegate;
        [SerializeField] private UISprite _UnitIconBG;
        [SerializeField] private UILabel _UnitInfoText;
        [SerializeField] private UILabel _UnitInfo1;
        [SerializeField] private UILabel _UnitInfo2;
        [SerializeField] private UILabel _UnitInfo3;
        [SerializeField] private UILabel _UnitInfo4;
        [SerializeField] private UIButton _buttonEquip1;
        [SerializeField] private UIButtonDelegate _buttonEquip1Delegate;
        [SerializeField] private UISprite _unitEquipIcon1;
        [SerializeField] private UISprite _unitEquipIcon1BG;
        [SerializeField] private UISprite _unitEquipIcon1BGCenter;
        [SerializeField] private UISprite _unitEquipIcon1Star1;
        [SerializeField] private UISprite _unitEquipIcon1Star2;
        [SerializeField] private UISprite _unitEquipIcon1Star3;
        [SerializeField] private UISprite _unitEquipIcon1CenterPlusBG;
        [SerializeField] private UILabel _unitEquipIcon1CenterPlus;
        [SerializeField] private UIButton _buttonEquip2;
        [SerializeField] private UIButtonDelegate _buttonEquip2Delegate;
        [SerializeField] private UISprite _unitEquipIcon2;
        [SerializeField] private UISprite _unitEquipIcon2BG;
        [SerializeField] private UISprite _unitEquipIcon2BGCenter;
        [SerializeField] private UISprite _unitEquipIcon2Star1;
        [SerializeField] private UISprite _unitEquipIcon2Star2;
        [SerializeField] private UISprite _unitEquipIcon2Star3;
        [SerializeField] private UISprite _unitEquipIcon2CenterPlusBG;
        [SerializeField] private UILabel _unitEquipIcon2CenterPlus;
        [SerializeField] private UILabel _infoLabelText;
        [SerializeField] private UILabel _infoLabel1;
        /// <summary>
        /// These two labels are public fields rather than [SerializeField] privates. Their
        /// properties still resolve them lazily, but the search starts under root, not under the
        /// icon button.
        /// </summary>
        public UILabel _infoLabel1_ADD;
        public UILabel _infoLabel1_ADD2;
        [SerializeField] private UILabel _infoLabel2;
        [SerializeField] private UILabel _infoLabel3;
        [SerializeField] private UILabel _infoLabel4;
        [SerializeField] private UISprite _BuffTipS_1;
        [SerializeField] private UISprite _BuffTipS_2;
        [SerializeField] private UISprite _stoneIcon;
        [SerializeField] private UILabel _stoneNumberLabel;
        [SerializeField] private UILabel _RequirementStoneBuffLabel;
        /// <summary>
        /// Last value written through StoneNumber. The setter compares against it so an unchanged
        /// value never rewrites the label.
        /// </summary>
        private int _stoneNumber;
        [SerializeField] private UISprite _itemIcon;
        [SerializeField] private UILabel _itemNumberLabel;
        /// <summary>
        /// Last value written through ItemNumber, used the same way as _stoneNumber to skip
        /// redundant label writes.
        /// </summary>
        private int _ItemNumber;
        [SerializeField] private UISprite _dragonIcon;
        [SerializeField] private UILabel _dragonLevelLabel;
        /// <summary>
        /// Last value written through DragonLevel. Because it starts at 0, the first assignment of
        /// 0 leaves dragonLevelLabel unchanged.
        /// </summary>
        private int _dragonLevel;
        [SerializeField] private UILabel _TimeLabel;
        [SerializeField] private UILabel _Lbl_Number;
        [SerializeField] private UIButtonScale _Lbl_Number_Scale;
        [SerializeField] private UIButtonColor _Lbl_Number_Color;
        [SerializeField] private UISprite _Sprite_Max;
        [SerializeField] private UISprite _Sprite_Lock;
        [SerializeField] private UISprite _Sprite_Number;
        [SerializeField] private UISprite _Sprite_ArmyType;
        [SerializeField] private UISprite _Sprite_WeaponType1;
        [SerializeField] private UISprite _Sprite_WeaponType2;
        [SerializeField] private UISprite _Sprite_WeaponType3;
        [SerializeField] private UISprite _Sprite_WeaponType4;
        [SerializeField] private UISprite _Sprite_LeaderShip;
        [SerializeField] private UISlider _TrainingBuff;
        [SerializeField] private UISprite _Sprite_TrainingBuff_BG;
        [SerializeField] private UILabel _Lbl_TrainingBuff;
        [SerializeField] private UIButton _button;
        [SerializeField] private UIButtonScale _buttonScale;
        [SerializeField] private UIButtonOffset _buttonOffset;
        [SerializeField] private UIButtonSound _buttonSound;
        [SerializeField] private UIButtonDelegate _buttonDelegate;
        [SerializeField] private UISprite _buttonSprite;
        [SerializeField] private UISprite _hintUp;
        /// <summary>
        /// Backing multicast lists for the five public events. Each one is null until a handler is
        /// added, and becomes null again once its last handler is removed.
        /// </summary>
        private UnitClickEventHandler pressHandler;
        private UnitClickEventHandler releaseHandler;
        private UnitClickEventHandler clickHandler;
        private UnitClickEventHandler equipBtnClickHandler;
        private UnitClickEventHandler iconBtnClickHandler;

        private int _TroopNumber = -1;

        /// <summary>
        /// Needs a non-null root, because almost every widget property searches below it or below a
        /// button found under it.
        /// </summary>
        public UnitCellView(GameObject root)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }

            // root is assigned before Init runs, so Init and any property it reads can already use
            // root.
            this.root = root;
            Init();
        }

        /// <summary>
        /// Subscribing combines the handler into pressHandler, and unsubscribing removes its last
        /// matching occurrence. Removing a handler that was never added leaves the list unchanged,
        /// and adding the same handler twice means it must be removed twice.
        /// </summary>
        public event UnitClickEventHandler Press
        {
            add
            {
                this.pressHandler = (UnitClickEventHandler) Delegate.Combine(this.pressHandler, value);
            }
            remove
            {
                this.pressHandler = (UnitClickEventHandler) Delegate.Remove(this.pressHandler, value);
            }
        }

        /// <summary>
        /// Same combine and remove handling as Press, but it works on releaseHandler.
        /// </summary>
        public event UnitClickEventHandler Release
        {
            add
            {
                this.releaseHandler = (UnitClickEventHandler) Delegate.Combine(this.releaseHandler, value);
            }
            remove
            {
                this.releaseHandler = (UnitClickEventHandler) Delegate.Remove(this.releaseHandler, value);
            }
        }

        /// <summary>
        /// Same combine and remove handling as Press, but it works on clickHandler.
        /// </summary>
        public event UnitClickEventHandler Click
        {
            add
            {
                this.clickHandler = (UnitClickEventHandler) Delegate.Combine(this.clickHandler, value);
            }
            remove
            {
                this.clickHandler = (UnitClickEventHandler) Delegate.Remove(this.clickHandler, value);
            }
        }

        /// <summary>
        /// Same combine and remove handling as Press, but it works on equipBtnClickHandler. Both
        /// equipment buttons share this single list.
        /// </summary>
        public event UnitClickEventHandler EquipBtnClick
        {
            add
            {
                this.equipBtnClickHandler = (UnitClickEventHandler) Delegate.Combine(this.equipBtnClickHandler, value);
            }
            remove
            {
                this.equipBtnClickHandler = (UnitClickEventHandler) Delegate.Remove(this.equipBtnClickHandler, value);
            }
        }

        /// <summary>
        /// Same combine and remove handling as Press, but it works on iconBtnClickHandler.
        /// </summary>
        public event UnitClickEventHandler IconBtnClick
        {
            add
            {
                this.iconBtnClickHandler = (UnitClickEventHandler) Delegate.Combine(this.iconBtnClickHandler, value);
            }
            remove
            {
                this.iconBtnClickHandler = (UnitClickEventHandler) Delegate.Remove(this.iconBtnClickHandler, value);
            }
        }

        /// <summary>
        /// The unit picture sprite, searched by name directly under root. UnitId reads this
        /// property, so the first UnitId change triggers the lookup if the field is empty.
        /// </summary>
        public UISprite unitIcon
        {
            get
            {
                // This uses UnityEngine.Object's == operator, so a component that has been
                // destroyed also counts as null and gets fetched again.
                if (_unitIcon == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref _unitIcon, UI_Troop.Name_UnitCell_UnitIcon);
                }
                return _unitIcon;
            }
        }

        /// <summary>
        /// Setting a new id toggles the unit picture and loads its sprite. Setting the current id
        /// does nothing at all.
        /// </summary>
        public byte UnitId
        {
            get
            {
                return this._unitId;
            }
            set
            {
                // Skips the work when the id is unchanged. As a result, assigning 0 to a fresh
                // cell neither hides the icon nor touches it, and the icon keeps whatever active
                // state the prefab had.
                if (this._unitId != value)
                {
                    this._unitId = value;
                    // An id of 0 hides the icon. Any other id shows it. For example, changing from
                    // 0 to 5 activates the icon and loads the picture for id 5, and changing back
                    // to 0 only deactivates the icon, leaving the last sprite assigned.
                    bool flag = value != 0;
                    this.unitIcon.gameObject.SetActive(flag);
                    if (flag)
                    {
                        // The sprite name is derived from the id by GlobalFunction.GetUnitPicName.
                        // It runs only for non-zero ids, after the icon has been activated.
                        GlobalFunction.SetupSprite(this.unitIcon, value, new GetSpriteNameByID(GlobalFunction.GetUnitPicName), true);
                    }
                }
            }
        }

        /// <summary>
        /// The icon button is searched under root. Many label properties search below its
        /// GameObject, so it is resolved first whenever they need it.
        /// </summary>
        public UIButton buttonIcon
        {
            get
            {
                if (_buttonIcon == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref _buttonIcon, UI_Troop.Name_UnitCell_UnitButton_Icon);
                }
                return _buttonIcon;
            }
        }

        /// <summary>
        /// The delegate component is fetched from the icon button's own GameObject without a child
        /// name.
        /// </summary>
        public UIButtonDelegate buttonIconDelegate
        {
            get
            {
                if (_buttonIconDelegate == null)
                {
                    GlobalFunction.FetchComponent(this.buttonIcon.gameObject, ref _buttonIconDelegate);
                }
                return _buttonIconDelegate;
            }
        }

        /// <summary>
        /// This and the UnitInfo labels below are private and search under the icon button rather
        /// than root.
        /// </summary>
        private UISprite UnitIconBG
        {
            get
            {
                if (_UnitIconBG == null)
                {
                    GlobalFunction.FetchComponent(this.buttonIcon.gameObject, ref _UnitIconBG, UI_Troop.Name_UnitCell_UnitIconBG);
                }
                return _UnitIconBG;
            }
        }

        private UILabel UnitInfoText
        {
            get
            {
                if (_UnitInfoText == null)
                {
                    GlobalFunction.FetchComponent(this.buttonIcon.gameObject, ref _UnitInfoText, UI_Troop.Name_UnitCell_UnitInfoText);
                }
                return _UnitInfoText;
            }
        }

        private UILabel UnitInfo1
        {
            get
            {
                if (_UnitInfo1 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonIcon.gameObject, ref _UnitInfo1, UI_Troop.Name_UnitCell_UnitInfo1);
                }
                return _UnitInfo1;
            }
        }

        private UILabel UnitInfo2
        {
            get
            {
                if (_UnitInfo2 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonIcon.gameObject, ref _UnitInfo2, UI_Troop.Name_UnitCell_UnitInfo2);
                }
                return _UnitInfo2;
            }
        }

        private UILabel UnitInfo3
        {
            get
            {
                if (_UnitInfo3 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonIcon.gameObject, ref _UnitInfo3, UI_Troop.Name_UnitCell_UnitInfo3);
                }
                return _UnitInfo3;
            }
        }

        private UILabel UnitInfo4
        {
            get
            {
                if (_UnitInfo4 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonIcon.gameObject, ref _UnitInfo4, UI_Troop.Name_UnitCell_UnitInfo4);
                }
                return _UnitInfo4;
            }
        }

        /// <summary>
        /// The first equipment button, searched under root. Every unitEquipIcon1 widget, including
        /// the plus marker that SwitchEquipCenterPlus uses, is searched below its GameObject.
        /// </summary>
        public UIButton buttonEquip1
        {
            get
            {
                if (_buttonEquip1 == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref _buttonEquip1, UI_Troop.Name_UnitCell_UnitButton_Equip1);
                }
                return _buttonEquip1;
            }
        }

        /// <summary>
        /// Fetched from the first equipment button's GameObject itself, with no child name.
        /// </summary>
        public UIButtonDelegate buttonEquip1Delegate
        {
            get
            {
                if (_buttonEquip1Delegate == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip1.gameObject, ref _buttonEquip1Delegate);
                }
                return _buttonEquip1Delegate;
            }
        }

        /// <summary>
        /// Slot 1's icon and its background, centre and three star sprites all search under
        /// buttonEquip1, each by its own name constant.
        /// </summary>
        public UISprite unitEquipIcon1
        {
            get
            {
                if (_unitEquipIcon1 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip1.gameObject, ref _unitEquipIcon1, UI_Troop.Name_UnitCell_UnitEquipIcon1);
                }
                return _unitEquipIcon1;
            }
        }

        public UISprite unitEquipIcon1BG
        {
            get
            {
                if (_unitEquipIcon1BG == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip1.gameObject, ref _unitEquipIcon1BG, UI_Troop.Name_UnitCell_UnitEquipIcon1BG);
                }
                return _unitEquipIcon1BG;
            }
        }

        public UISprite unitEquipIcon1BGCenter
        {
            get
            {
                if (_unitEquipIcon1BGCenter == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip1.gameObject, ref _unitEquipIcon1BGCenter, UI_Troop.Name_UnitCell_UnitEquipIcon1BGCenter);
                }
                return _unitEquipIcon1BGCenter;
            }
        }

        public UISprite unitEquipIcon1Star1
        {
            get
            {
                if (_unitEquipIcon1Star1 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip1.gameObject, ref _unitEquipIcon1Star1, UI_Troop.Name_UnitCell_UnitEquipIcon1Star1);
                }
                return _unitEquipIcon1Star1;
            }
        }

        public UISprite unitEquipIcon1Star2
        {
            get
            {
                if (_unitEquipIcon1Star2 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip1.gameObject, ref _unitEquipIcon1Star2, UI_Troop.Name_UnitCell_UnitEquipIcon1Star2);
                }
                return _unitEquipIcon1Star2;
            }
        }

        public UISprite unitEquipIcon1Star3
        {
            get
            {
                if (_unitEquipIcon1Star3 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip1.gameObject, ref _unitEquipIcon1Star3, UI_Troop.Name_UnitCell_UnitEquipIcon1Star3);
                }
                return _unitEquipIcon1Star3;
            }
        }

        /// <summary>
        /// Background of slot 1's plus marker. SwitchEquipCenterPlus shows it by assigning the red
        /// label sprite and blanks it by clearing its atlas.
        /// </summary>
        private UISprite unitEquipIcon1CenterPlusBG
        {
            get
            {
                if (_unitEquipIcon1CenterPlusBG == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip1.gameObject, ref _unitEquipIcon1CenterPlusBG, UI_Troop.Name_UnitCell_UnitEquipIcon1CenterPlusBG);
                }
                return _unitEquipIcon1CenterPlusBG;
            }
        }

        private UILabel unitEquipIcon1CenterPlus
        {
            get
            {
                if (_unitEquipIcon1CenterPlus == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip1.gameObject, ref _unitEquipIcon1CenterPlus, UI_Troop.Name_UnitCell_UnitEquipIcon1CenterPlus);
                }
                return _unitEquipIcon1CenterPlus;
            }
        }

        /// <summary>
        /// The second equipment button, searched under root. Its slot 2 widgets mirror slot 1's and
        /// search below this button's GameObject.
        /// </summary>
        public UIButton buttonEquip2
        {
            get
            {
                if (_buttonEquip2 == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref _buttonEquip2, UI_Troop.Name_UnitCell_UnitButton_Equip2);
                }
                return _buttonEquip2;
            }
        }

        /// <summary>
        /// Fetched from the second equipment button's GameObject itself, with no child name.
        /// </summary>
        public UIButtonDelegate buttonEquip2Delegate
        {
            get
            {
                if (_buttonEquip2Delegate == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip2.gameObject, ref _buttonEquip2Delegate);
                }
                return _buttonEquip2Delegate;
            }
        }

        public UISprite unitEquipIcon2
        {
            get
            {
                if (_unitEquipIcon2 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip2.gameObject, ref _unitEquipIcon2, UI_Troop.Name_UnitCell_UnitEquipIcon2);
                }
                return _unitEquipIcon2;
            }
        }

        public UISprite unitEquipIcon2BG
        {
            get
            {
                if (_unitEquipIcon2BG == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip2.gameObject, ref _unitEquipIcon2BG, UI_Troop.Name_UnitCell_UnitEquipIcon2BG);
                }
                return _unitEquipIcon2BG;
            }
        }

        public UISprite unitEquipIcon2BGCenter
        {
            get
            {
                if (_unitEquipIcon2BGCenter == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip2.gameObject, ref _unitEquipIcon2BGCenter, UI_Troop.Name_UnitCell_UnitEquipIcon2BGCenter);
                }
                return _unitEquipIcon2BGCenter;
            }
        }

        public UISprite unitEquipIcon2Star1
        {
            get
            {
                if (_unitEquipIcon2Star1 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip2.gameObject, ref _unitEquipIcon2Star1, UI_Troop.Name_UnitCell_UnitEquipIcon2Star1);
                }
                return _unitEquipIcon2Star1;
            }
        }

        public UISprite unitEquipIcon2Star2
        {
            get
            {
                if (_unitEquipIcon2Star2 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip2.gameObject, ref _unitEquipIcon2Star2, UI_Troop.Name_UnitCell_UnitEquipIcon2Star2);
                }
                return _unitEquipIcon2Star2;
            }
        }

        public UISprite unitEquipIcon2Star3
        {
            get
            {
                if (_unitEquipIcon2Star3 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip2.gameObject, ref _unitEquipIcon2Star3, UI_Troop.Name_UnitCell_UnitEquipIcon2Star3);
                }
                return _unitEquipIcon2Star3;
            }
        }

        /// <summary>
        /// Background of slot 2's plus marker, shown and blanked by SwitchEquipCenterPlus the same
        /// way as slot 1's.
        /// </summary>
        private UISprite unitEquipIcon2CenterPlusBG
        {
            get
            {
                if (_unitEquipIcon2CenterPlusBG == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip2.gameObject, ref _unitEquipIcon2CenterPlusBG, UI_Troop.Name_UnitCell_UnitEquipIcon2CenterPlusBG);
                }
                return _unitEquipIcon2CenterPlusBG;
            }
        }

        private UILabel unitEquipIcon2CenterPlus
        {
            get
            {
                if (_unitEquipIcon2CenterPlus == null)
                {
                    GlobalFunction.FetchComponent(this.buttonEquip2.gameObject, ref _unitEquipIcon2CenterPlus, UI_Troop.Name_UnitCell_UnitEquipIcon2CenterPlus);
                }
                return _unitEquipIcon2CenterPlus;
            }
        }

        /// <summary>
        /// Shows or hides the plus marker on equipment slot 1 or 2. Any other tmpIdx returns at
        /// once without changes.
        /// </summary>
        public void SwitchEquipCenterPlus(int tmpIdx, bool Var)
        {
            bool flag = Var;
            int num = tmpIdx;
            // A tmpIdx of 1 goes to the else branch below. A value of 2 continues here, and every
            // other value is ignored.
            if (num != 1)
            {
                if (num != 2)
                {
                    return;
                }
                // Slot 1 wins. If slot 1's marker is active in the hierarchy, slot 2's marker is
                // forced off even when Var is true. Calling (1, true) and then (2, true) shows
                // only slot 1. Calling (1, false) and then (2, true) shows slot 2. The check uses
                // activeInHierarchy, so a slot 1 marker whose parent is inactive does not block
                // slot 2.
                if (this.unitEquipIcon1CenterPlus.gameObject.activeInHierarchy)
                {
                    flag = false;
                }
                this.unitEquipIcon2CenterPlus.gameObject.SetActive(flag);
                if (flag)
                {
                    // When the marker is shown, its background gets the EQUIPMENT_REDLBL_BG
                    // sprite. The early return keeps the atlas-clearing line below from undoing
                    // that.
                    GlobalFunction.SetSprite(this.unitEquipIcon2CenterPlusBG, GLOBALCONST.EQUIPMENT_REDLBL_BG, string.Empty);
                    return;
                }
                // When the marker is hidden, clearing the background's atlas leaves that sprite
                // with nothing to draw, while its GameObject stays active.
                this.unitEquipIcon2CenterPlusBG.atlas = null;
            }
            else
            {
                // Slot 1 applies Var directly without checking slot 2. If slot 2 should give way,
                // slot 1 has to be set before slot 2.
                this.unitEquipIcon1CenterPlus.gameObject.SetActive(Var);
                if (Var)
                {
                    GlobalFunction.SetSprite(this.unitEquipIcon1CenterPlusBG, GLOBALCONST.EQUIPMENT_REDLBL_BG, string.Empty);
                    return;
                }
                this.unitEquipIcon1CenterPlusBG.atlas = null;
            }
        }

        /// <summary>
        /// Searches the same child name under the icon button as UnitInfoText, but caches the
        /// result in its own field.
        /// </summary>
        public UILabel infoLabelText
        {
            get
            {
                if (_infoLabelText == null)
                {
                    // Like the other info labels, this search starts at buttonIcon, so reading it
                    // also resolves the icon button if needed.
                    GlobalFunction.FetchComponent(this.buttonIcon.gameObject, ref _infoLabelText, UI_Troop.Name_UnitCell_UnitInfoText);
                }
                return _infoLabelText;
            }
        }

        /// <summary>
        /// Uses the same name constant as UnitInfo1, with a separate cache field. infoLabel2 to
        /// infoLabel4 below follow the same pairing with UnitInfo2 to UnitInfo4.
        /// </summary>
        public UILabel infoLabel1
        {
            get
            {
                if (_infoLabel1 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonIcon.gameObject, ref _infoLabel1, UI_Troop.Name_UnitCell_UnitInfo1);
                }
                return _infoLabel1;
            }
        }

        /// <summary>
        /// Searched under root instead of the icon button. This is the second of two ways the field
        /// can be filled, besides the public serialized value.
        /// </summary>
        public UILabel infoLabel1_ADD
        {
            get
            {
                if (_infoLabel1_ADD == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref _infoLabel1_ADD, UI_Troop.Name_UnitCell_UnitInfo1_ADD);
                }
                return _infoLabel1_ADD;
            }
        }

        /// <summary>
        /// Like infoLabel1_ADD, this searches under root and uses its own name constant.
        /// </summary>
        public UILabel infoLabel1_ADD2
        {
            get
            {
                if (_infoLabel1_ADD2 == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref _infoLabel1_ADD2, UI_Troop.Name_UnitCell_UnitInfo1_ADD2);
                }
                return _infoLabel1_ADD2;
            }
        }

        public UILabel infoLabel2
        {
            get
            {
                if (_infoLabel2 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonIcon.gameObject, ref _infoLabel2, UI_Troop.Name_UnitCell_UnitInfo2);
                }
                return _infoLabel2;
            }
        }

        public UILabel infoLabel3
        {
            get
            {
                if (_infoLabel3 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonIcon.gameObject, ref _infoLabel3, UI_Troop.Name_UnitCell_UnitInfo3);
                }
                return _infoLabel3;
            }
        }

        public UILabel infoLabel4
        {
            get
            {
                if (_infoLabel4 == null)
                {
                    GlobalFunction.FetchComponent(this.buttonIcon.gameObject, ref _infoLabel4, UI_Troop.Name_UnitCell_UnitInfo4);
                }
                return _infoLabel4;
            }
        }

        /// <summary>
        /// The two buff tip sprites are found under root by literal child names rather than
        /// UI_Troop name constants.
        /// </summary>
        public UISprite BuffTipS_1
        {
            get
            {
                if (_BuffTipS_1 == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref _BuffTipS_1, "HERO_SKILL_01");
                }
                return _BuffTipS_1;
            }
        }

        public UISprite BuffTipS_2
        {
            get
            {
                if (_BuffTipS_2 == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref _BuffTipS_2, "HERO_SKILL_02");
                }
                return _BuffTipS_2;
            }
        }

        /// <summary>
        /// The getter reads the label's current text on every call, with no local copy. Text
        /// written directly to the label is therefore also what this returns.
        /// </summary>
        public string InfoTextDes
        {
            get
            {
                return this.infoLabelText.text;
            }
            set
            {
                // Writes only when the text differs, so assigning the same string repeatedly does
                // not touch the label. InfoText1 to InfoText4 and the two _ADD properties below
                // behave the same way on their own labels.
                if (this.infoLabelText.text != value)
                {
                    this.infoLabelText.text = value;
                }
            }
        }

        public string InfoText1
        {
            get
            {
                return this.infoLabel1.text;
            }
            set
            {
                if (this.infoLabel1.text != value)
                {
                    this.infoLabel1.text = value;
                }
            }
        }

        /// <summary>
        /// Backed by infoLabel1_ADD, so the first access searches under root.
        /// </summary>
        public string InfoText1_ADD
        {
            get
            {
                return this.infoLabel1_ADD.text;
            }
            set
            {
                if (this.infoLabel1_ADD.text != value)
                {
                    this.infoLabel1_ADD.text = value;
                }
            }
        }

        public string InfoText1_ADD2
        {
            get
            {
                return this.infoLabel1_ADD2.text;
            }
            set
            {
                if (this.infoLabel1_ADD2.text != value)
                {
                    this.infoLabel1_ADD2.text = value;
                }
            }
        }

        public string InfoText2
        {
            get
            {
                return this.infoLabel2.text;
            }
            set
            {
                if (this.infoLabel2.text != value)
                {
                    this.infoLabel2.text = value;
                }
            }
        }

        public string InfoText3
        {
            get
            {
                return this.infoLabel3.text;
            }
            set
            {
                if (this.infoLabel3.text != value)
                {
                    this.infoLabel3.text = value;
                }
            }
        }

        public string InfoText4
        {
            get
            {
                return this.infoLabel4.text;
            }
            set
            {
                if (this.infoLabel4.text != value)
                {
                    this.infoLabel4.text = value;
                }
            }
        }

        /// <summary>
        /// The requirement widgets from here down to TimeLabel are searched under button's
        /// GameObject rather than under root or the icon button.
        /// </summary>
        public UISprite stoneIcon
        {
            get
            {
                if (_stoneIcon == null)
                {
                    GlobalFunction.FetchComponent(this.button.gameObject, ref _stoneIcon, UI_Troop.Name_UnitCell_RequirementStoneIcon);
                }
                return _stoneIcon;
            }
        }

        public UILabel stoneNumberLabel
        {
            get
            {
                if (_stoneNumberLabel == null)
                {
                    GlobalFunction.FetchComponent(this.button.gameObject, ref _stoneNumberLabel, UI_Troop.Name_UnitCell_RequirementStoneNumber);
                }
                return _stoneNumberLabel;
            }
        }

        /// <summary>
        /// Looks up the same name constant, UI_Troop.Name_UnitCell_RequirementStoneNumber, that
        /// stoneNumberLabel uses, and caches the result in its own field.
        /// </summary>
        public UILabel RequirementStoneBuffLabel
        {
            get
            {
                if (_RequirementStoneBuffLabel == null)
                {
                    GlobalFunction.FetchComponent(this.button.gameObject, ref _RequirementStoneBuffLabel, UI_Troop.Name_UnitCell_RequirementStoneNumber);
                }
                return _RequirementStoneBuffLabel;
            }
        }

        /// <summary>
        /// Holds the number as an int and shows its decimal text in stoneNumberLabel.
        /// </summary>
        public int StoneNumber
        {
            get
            {
                return this._stoneNumber;
            }
            set
            {
                // The comparison uses the cached _stoneNumber, not the label text. If something
                // else edits the label, setting the same number again will not restore it.
                if (this._stoneNumber != value)
                {
                    this._stoneNumber = value;
                    // For example, changing from 0 to 12 sets the label to "12". Negative values
                    // are written as-is, such as "-3".
                    this.stoneNumberLabel.text = value.ToString();
                }
            }
        }

        public UISprite itemIcon
        {
            get
            {
                if (_itemIcon == null)
                {
                    GlobalFunction.FetchComponent(this.button.gameObject, ref _itemIcon, UI_Troop.Name_UnitCell_RequirementItemIcon);
                }
                return _itemIcon;
            }
        }

        public UILabel ItemNumberLabel
        {
            get
            {
                if (_itemNumberLabel == null)
                {
                    GlobalFunction.FetchComponent(this.button.gameObject, ref _itemNumberLabel, UI_Troop.Name_UnitCell_RequirementItemNumber);
                }
                return _itemNumberLabel;
            }
        }

        /// <summary>
        /// Works like StoneNumber, but on _ItemNumber and ItemNumberLabel. The label is written
        /// only when the cached int changes.
        /// </summary>
        public int ItemNumber
        {
            get
            {
                return this._ItemNumber;
            }
            set
            {
                if (this._ItemNumber != value)
                {
                    this._ItemNumber = value;
                    this.ItemNumberLabel.text = value.ToString();
                }
            }
        }

        public UISprite dragonIcon
        {
            get
            {
                if (_dragonIcon == null)
                {
                    GlobalFunction.FetchComponent(this.button.gameObject, ref _dragonIcon, UI_Troop.Name_UnitCell_RequirementDragonIcon);
                }
                return _dragonIcon;
            }
        }

        public UILabel dragonLevelLabel
        {
            get
            {
                if (_dragonLevelLabel == null)
                {
                    GlobalFunction.FetchComponent(this.button.gameObject, ref _dragonLevelLabel, UI_Troop.Name_UnitCell_RequirementDragonLevel);
                }
                return _dragonLevelLabel;
            }
        }

        /// <summary>
        /// Works like StoneNumber, but on _dragonLevel and dragonLevelLabel. A level of 7 shows as
        /// "7".
        /// </summary>
        public int DragonLevel
        {
            get
            {
                return this._dragonLevel;
            }
            set
            {
                if (this._dragonLevel != value)
                {
                    this._dragonLevel = value;
                    this.dragonLevelLabel.text = value.ToString();
                }
            }
        }

        /// <summary>
        /// Only looked up and returned here, with no formatting applied. Callers set its text
        /// themselves.
        /// </summary>
        public UILabel TimeLabel
        {
            get
            {
                if (_TimeLabel == null)
                {
                    GlobalFunction.FetchComponent(this.button.gameObject, ref _TimeLabel, UI_Troop.Name_UnitCell_Time);
                }
                return _TimeLabel;
            }
        }

        /// <summary>
        /// Lbl_Number, along with its scale and colour components below, is searched under root,
        /// each by its own name constant.
        /// </summary>
        public UILabel Lbl_Number
        {
            get
            {
                if (_Lbl_Number == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref _Lbl_Number, UI_Troop.Name_UnitCell_LblNumber);
                }
                return _Lbl_Number;
            }
        }

        /// <summary>
        /// Resolved by its own name, which may differ from Lbl_Number's, so this scale component
        /// need not sit on the same object as the label.
        /// </summary>
        public UIButtonScale Lbl_Number_Scale
        {
            get
            {
                if (_Lbl_Number_Scale == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref _Lbl_Number_Scale, UI_Troop.Name_UnitCell_LblNumber_Scale);
                }
                return _Lbl_Number_Scale;
            }
        }

        public UIButtonColor Lbl_Number_Color
        {
            get
            {
                if (_Lbl_Number_Color == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref _Lbl_Number_Color, UI_Troop.Name_UnitCell_LblNumber_Color);
                }
                return _Lbl_Number_Color;
            }
        }

        /// <summary>
        /// Searched under root, and only returned here. Showing or hiding it is up to the caller.
        /// </summary>
        public UISprite Sprite_Max
        {
            get
            {
                if (_Sprite_Max == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref _Sprite_Max, UI_Troop.Name_UnitCell_SpriteMax);
                }
                return _Sprite_Max;
            }
        }
    }
}
