/*
 * Fills this troop window's UI reference fields by searching this GameObject's hierarchy and
 * matching each component's GameObject name against a fixed set of names. StartComponentLinks
 * collects every MonoBehaviour under the object, inactive ones included, and sends each one
 * through a single string switch. When one named object carries several components, such as a
 * button with its scale, offset, sound and delegate helpers, type tests decide which field
 * receives each component. Fields are assigned in traversal order, so for a repeated name the
 * component visited last decides the value. Each component is handled inside its own try block, so
 * an exception is logged and the loop moves on to the next component.
 */
using System;
using UnityEngine;

public sealed partial class UI_Troop : UIBase {
    /// <summary>
    /// Makes one pass over the hierarchy and assigns fields as a side effect. It returns nothing
    /// and does not check whether any field was found. A field whose name never appears in the
    /// hierarchy keeps the value it had before this call, so code that reads these fields should
    /// run after this method.
    /// </summary>
    private void StartComponentLinks() {
        // Passing true includes components on inactive GameObjects. This lets panels that start
        // hidden still be linked. The array also holds the components of this GameObject itself,
        // so its own name takes part in the switch.
        MonoBehaviour[] mbs = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        // Components are visited in the order the array gives them. That order matters wherever
        // the same name occurs twice, or wherever an unguarded cast meets a second component on
        // the same object.
        foreach (var mb in mbs) {
            // The try block wraps a single component. An exception here only skips the rest of
            // that component's case, and the loop continues with the next component.
            try {
                // mb.name is the name of the GameObject that holds the component, not the
                // component's type. Every component on that object therefore reaches the same
                // case. The string switch is exact and case-sensitive, so a renamed or misspelled
                // object in the hierarchy matches nothing and is skipped without any error.
                switch(mb.name) {
                    // Two component types are picked from this object. A component that is neither
                    // a UIPanel nor a SpringPosition fails both tests and leaves both fields as
                    // they were.
                    case "TrainingUpgradePanel":
                        if(mb is UIPanel) {
                            TrainingUpgradePanel = mb as UIPanel;
                        } else if(mb is SpringPosition) {
                            TrainingUpgradeSpringPosition = mb as SpringPosition;
                        }
                        break;
                    // This case has no type test, so every component on an object named Arrow is
                    // cast. A component that is not a UISprite casts to null. If such a component
                    // is visited after the sprite, it sets Arrow back to null.
                    case "Arrow":
                        Arrow = mb as UISprite;
                        break;
                    // Five helper types share this one object name and are told apart by type. The
                    // first test that matches wins. If one of the listed types ever derived from
                    // another, the order of these tests would decide which field received the
                    // component.
                    case "ImmediateTrainingButton":
                        // For example, an object carrying UIButton, UIButtonScale and
                        // UIButtonDelegate reaches this case three times. Those visits set
                        // ImmediateTrainingButton, ImmediateTrainingButtonScale and
                        // ImmediateTrainingButtonDelegate. ImmediateTrainingButtonOffset and
                        // ImmediateTrainingButtonSound keep their earlier values.
                        if(mb is UIButton) {
                            ImmediateTrainingButton = mb as UIButton;
                        } else if(mb is UIButtonScale) {
                            ImmediateTrainingButtonScale = mb as UIButtonScale;
                        } else if(mb is UIButtonOffset) {
                            ImmediateTrainingButtonOffset = mb as UIButtonOffset;
                        } else if(mb is UIButtonSound) {
                            ImmediateTrainingButtonSound = mb as UIButtonSound;
                        } else if(mb is UIButtonDelegate) {
                            ImmediateTrainingButtonDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    // Like the other unguarded cases below, this assigns the result of an as-cast.
                    // Any other MonoBehaviour on the same object writes null here.
                    case "ImmediateTrainingButtonBG":
                        ImmediateTrainingButtonBG = mb as UISprite;
                        break;
                    case "ImmediateTrainingButtonLabel":
                        ImmediateTrainingButtonLabel = mb as UILabel;
                        break;
                    // The icon and the number on this button come from separate child objects, so
                    // each has its own case and its own field.
                    case "ImmediateTrainingButtonRubyIcon":
                        ImmediateTrainingButtonRubyIcon = mb as UISprite;
                        break;
                    case "ImmediateTrainingButtonRubyNumber":
                        ImmediateTrainingButtonRubyNumber = mb as UILabel;
                        break;
                    // The label that must be found is the component on the object named
                    // QueueCapacity. A grid or sprite with that name would cast to null.
                    case "QueueCapacity":
                        QueueCapacity = mb as UILabel;
                        break;
                    case "TrainingSlotsGrid":
                        TrainingSlotsGrid = mb as UIGrid;
                        break;
                    // If several objects are named TrainingSlot, each visit overwrites the same
                    // fields. The fields end up holding the components of the slot visited last in
                    // traversal order.
                    case "TrainingSlot":
                        // The five-way type test works the same way as for the immediate training
                        // button. Only components of the listed types touch these fields.
                        if(mb is UIButton) {
                            TrainingSlot = mb as UIButton;
                        } else if(mb is UIButtonScale) {
                            TrainingSlotScale = mb as UIButtonScale;
                        } else if(mb is UIButtonOffset) {
                            TrainingSlotOffset = mb as UIButtonOffset;
                        } else if(mb is UIButtonSound) {
                            TrainingSlotSound = mb as UIButtonSound;
                        } else if(mb is UIButtonDelegate) {
                            TrainingSlotDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    case "TrainingSlotIcon":
                        TrainingSlotIcon = mb as UISprite;
                        break;
                    case "TrainingSlotIconBG":
                        TrainingSlotIconBG = mb as UISprite;
                        break;
                    case "TrainingSlotNumber":
                        TrainingSlotNumber = mb as UILabel;
                        break;
                    // The time-left display is linked as a UISlider. Its background and foreground
                    // sprites come from the next two names and are stored in separate fields.
                    case "TrainingSlotTimeleft":
                        TrainingSlotTimeleft = mb as UISlider;
                        break;
                    case "TrainingSlotTimeleftBG":
                        TrainingSlotTimeleftBG = mb as UISprite;
                        break;
                    case "TrainingSlotTimeleftFG":
                        TrainingSlotTimeleftFG = mb as UISprite;
                        break;
                    // This case is separate from TrainingUpgradePanel and casts only to UIPanel.
                    // No SpringPosition is looked for on this object.
                    case "TrainingUnlockPanel":
                        TrainingUnlockPanel = mb as UIPanel;
                        break;
                    case "TrainingSlotLockSprite":
                        TrainingSlotLockSprite = mb as UISprite;
                        break;
                    case "TrainingSlotLockDLVSprite":
                        TrainingSlotLockDLVSprite = mb as UISprite;
                        break;
                    case "TrainingSlotLockRubySprite":
                        TrainingSlotLockRubySprite = mb as UISprite;
                        break;
                    case "TrainingSlotLockLabel":
                        TrainingSlotLockLabel = mb as UILabel;
                        break;
                    // The guard means only a UILabel is stored. Other components on this object
                    // are ignored and cannot clear the field, unlike in the unguarded cases.
                    case "TrainingTotalTimeleft":
                        if(mb is UILabel) {
                            TrainingTotalTimeleft = mb as UILabel;
                        }
                        break;
                    // The animation player is looked for on a differently named object than the
                    // time-left label. Only a UIButtonPlayAnimation is taken from that object.
                    case "TrainingTotalTimeleftAni":
                        if(mb is UIButtonPlayAnimation) {
                            TrainingTotalTimeleft_AniPlayer = mb as UIButtonPlayAnimation;
                        }
                        break;
                    // This uses the same five-way type test as the other buttons. The background
                    // and label of this button come from the names UpgradeButtonBG and
                    // UpgradeButtonLabel.
                    case "UpgradeButton":
                        if(mb is UIButton) {
                            UpgradeButton = mb as UIButton;
                        } else if(mb is UIButtonScale) {
                            UpgradeButtonScale = mb as UIButtonScale;
                        } else if(mb is UIButtonOffset) {
                            UpgradeButtonOffset = mb as UIButtonOffset;
                        } else if(mb is UIButtonSound) {
                            UpgradeButtonSound = mb as UIButtonSound;
                        } else if(mb is UIButtonDelegate) {
                            UpgradeButtonDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    case "UpgradeButtonBG":
                        UpgradeButtonBG = mb as UISprite;
                        break;
                    case "UpgradeButtonLabel":
                        UpgradeButtonLabel = mb as UILabel;
                        break;
                    // The train button follows the same pattern. A component that matches none of
                    // the five types leaves all five fields unchanged.
                    case "TrainButton":
                        if(mb is UIButton) {
                            TrainButton = mb as UIButton;
                        } else if(mb is UIButtonScale) {
                            TrainButtonScale = mb as UIButtonScale;
                        } else if(mb is UIButtonOffset) {
                            TrainButtonOffset = mb as UIButtonOffset;
                        } else if(mb is UIButtonSound) {
                            TrainButtonSound = mb as UIButtonSound;
                        } else if(mb is UIButtonDelegate) {
                            TrainButtonDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    case "TrainButtonBG":
                        TrainButtonBG = mb as UISprite;
                        break;
                    case "TrainButtonLabel":
                        TrainButtonLabel = mb as UILabel;
                        break;
                    case "UpgradeGrid":
                        UpgradeGrid = mb as UIGrid;
                        break;
                    // The cancel button's components are split by type in the same way.
                    case "CancelButton":
                        if(mb is UIButton) {
                            CancelButton = mb as UIButton;
                        } else if(mb is UIButtonScale) {
                            CancelButtonScale = mb as UIButtonScale;
                        } else if(mb is UIButtonOffset) {
                            CancelButtonOffset = mb as UIButtonOffset;
                        } else if(mb is UIButtonSound) {
                            CancelButtonSound = mb as UIButtonSound;
                        } else if(mb is UIButtonDelegate) {
                            CancelButtonDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    case "CancelButtonBG":
                        CancelButtonBG = mb as UISprite;
                        break;
                    case "CancelButtonLabel":
                        CancelButtonLabel = mb as UILabel;
                        break;
                    // This mirrors the immediate training button. The ruby icon and ruby number of
                    // this button are linked by the cases that follow.
                    case "ImmediateUpgradeButton":
                        if(mb is UIButton) {
                            ImmediateUpgradeButton = mb as UIButton;
                        } else if(mb is UIButtonScale) {
                            ImmediateUpgradeButtonScale = mb as UIButtonScale;
                        } else if(mb is UIButtonOffset) {
                            ImmediateUpgradeButtonOffset = mb as UIButtonOffset;
                        } else if(mb is UIButtonSound) {
                            ImmediateUpgradeButtonSound = mb as UIButtonSound;
                        } else if(mb is UIButtonDelegate) {
                            ImmediateUpgradeButtonDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    case "ImmediateUpgradeButtonBG":
                        ImmediateUpgradeButtonBG = mb as UISprite;
                        break;
                    case "ImmediateUpgradeButtonLabel":
                        ImmediateUpgradeButtonLabel = mb as UILabel;
                        break;
                    case "ImmediateUpgradeButtonRubyIcon":
                        ImmediateUpgradeButtonRubyIcon = mb as UISprite;
                        break;
                    case "ImmediateUpgradeButtonRubyNumber":
                        ImmediateUpgradeButtonRubyNumber = mb as UILabel;
                        break;
                    // The upgrade progress bar is a UISlider. Its sprites and its time-left label
                    // are linked separately by name.
                    case "UpgradeProgress":
                        UpgradeProgress = mb as UISlider;
                        break;
                    case "UpgradeProgressBG":
                        UpgradeProgressBG = mb as UISprite;
                        break;
                    case "UpgradeProgressFG":
                        UpgradeProgressFG = mb as UISprite;
                        break;
                    case "UpgradeTimeleft":
                        UpgradeTimeleft = mb as UILabel;
                        break;
                    case "UpgradeUnitIcon":
                        UpgradeUnitIcon = mb as UISprite;
                        break;
                    case "UpgradeUnitIconBG":
                        UpgradeUnitIconBG = mb as UISprite;
                        break;
                    // The buff display is made of three objects: a slider, a background sprite and
                    // a label. Each is found under its own name.
                    case "ImmediateUpgradeBuff":
                        ImmediateUpgradeBuff = mb as UISlider;
                        break;
                    case "Sprite_ImmediateUpgradeBuff_BG":
                        Sprite_ImmediateUpgradeBuff_BG = mb as UISprite;
                        break;
                    case "Lbl_ImmediateUpgradeBuff":
                        Lbl_ImmediateUpgradeBuff = mb as UILabel;
                        break;
                    // The back button gets the five-way split. Only its background sprite is
                    // linked besides it.
                    case "BackButton":
                        if(mb is UIButton) {
                            BackButton = mb as UIButton;
                        } else if(mb is UIButtonScale) {
                            BackButtonScale = mb as UIButtonScale;
                        } else if(mb is UIButtonOffset) {
                            BackButtonOffset = mb as UIButtonOffset;
                        } else if(mb is UIButtonSound) {
                            BackButtonSound = mb as UIButtonSound;
                        } else if(mb is UIButtonDelegate) {
                            BackButtonDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    case "BackButtonBG":
                        BackButtonBG = mb as UISprite;
                        break;
                    // This object can carry a sliced sprite and a delegate. The delegate goes into
                    // a separate field, and any other component type is ignored.
                    case "SSprite_BG":
                        if(mb is UISlicedSprite) {
                            SSprite_BG = mb as UISlicedSprite;
                        } else if(mb is UIButtonDelegate) {
                            SSprite_BG_Delegate = mb as UIButtonDelegate;
                        }
                        break;
                    // Food, ruby and stone each have an icon sprite and a number label, and each
                    // comes from its own named object.
                    case "FoodIcon":
                        FoodIcon = mb as UISprite;
                        break;
                    case "FoodNumber":
                        FoodNumber = mb as UILabel;
                        break;
                    case "RubyIcon":
                        RubyIcon = mb as UISprite;
                        break;
                    case "RubyNumber":
                        RubyNumber = mb as UILabel;
                        break;
                    case "StoneIcon":
                        StoneIcon = mb as UISprite;
                        break;
                    case "StoneNumber":
                        StoneNumber = mb as UILabel;
                        break;
                    // The hint is linked as a label. An object with this name that holds no
                    // UILabel results in null.
                    case "NoAvailableHint":
                        NoAvailableHint = mb as UILabel;
                        break;
                    case "Lbl_Title":
                        Lbl_Title = mb as UILabel;
                        break;
                    // A label here is paired with UIButtonScale and UIButtonColor instead of the
                    // usual button helpers. The first matching test decides which field receives
                    // each component.
                    case "Lbl_TroopCamp":
                        if(mb is UILabel) {
                            Lbl_TroopCamp = mb as UILabel;
                        } else if(mb is UIButtonScale) {
                            Lbl_TroopCamp_Scale = mb as UIButtonScale;
                        } else if(mb is UIButtonColor) {
                            Lbl_TroopCamp_Color = mb as UIButtonColor;
                        }
                        break;
                    // The window panel is linked only as a UIPanel. Its background sprite comes
                    // from the name WindowPanelBG.
                    case "WindowPanel":
                        WindowPanel = mb as UIPanel;
                        break;
                    // Each of the three tabs gets the five-way button split. Each tab also has its
                    // own background, label, mail label and mail background, found under names
                    // that share the tab's prefix.
                    case "Tab1_Melee":
                        if(mb is UIButton) {
                            Tab1_Melee = mb as UIButton;
                        } else if(mb is UIButtonScale) {
                            Tab1_MeleeScale = mb as UIButtonScale;
                        } else if(mb is UIButtonOffset) {
                            Tab1_MeleeOffset = mb as UIButtonOffset;
                        } else if(mb is UIButtonSound) {
                            Tab1_MeleeSound = mb as UIButtonSound;
                        } else if(mb is UIButtonDelegate) {
                            Tab1_MeleeDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    case "Tab1_MeleeBG":
                        Tab1_MeleeBG = mb as UISprite;
                        break;
                    case "Tab1_MeleeLabel":
                        Tab1_MeleeLabel = mb as UILabel;
                        break;
                    case "Tab1_MeleeMailLabel":
                        Tab1_MeleeMailLabel = mb as UILabel;
                        break;
                    case "Tab1_MeleeMailBG":
                        Tab1_MeleeMailBG = mb as UISprite;
                        break;
                    // This is cast to UISlicedSprite rather than UISprite. A plain sprite on this
                    // object that is not a sliced sprite gives null.
                    case "SSprite_TabBG":
                        SSprite_TabBG = mb as UISlicedSprite;
                        break;
                    // The second tab uses the same pattern as the first.
                    case "Tab2_Range":
                        if(mb is UIButton) {
                            Tab2_Range = mb as UIButton;
                        } else if(mb is UIButtonScale) {
                            Tab2_RangeScale = mb as UIButtonScale;
                        } else if(mb is UIButtonOffset) {
                            Tab2_RangeOffset = mb as UIButtonOffset;
                        } else if(mb is UIButtonSound) {
                            Tab2_RangeSound = mb as UIButtonSound;
                        } else if(mb is UIButtonDelegate) {
                            Tab2_RangeDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    case "Tab2_RangeBG":
                        Tab2_RangeBG = mb as UISprite;
                        break;
                    case "Tab2_RangeLabel":
                        Tab2_RangeLabel = mb as UILabel;
                        break;
                    case "Tab2_RangeMailLabel":
                        Tab2_RangeMailLabel = mb as UILabel;
                        break;
                    case "Tab2_RangeMailBG":
                        Tab2_RangeMailBG = mb as UISprite;
                        break;
                    // The third tab also uses the same pattern.
                    case "Tab3_Support":
                        if(mb is UIButton) {
                            Tab3_Support = mb as UIButton;
                        } else if(mb is UIButtonScale) {
                            Tab3_SupportScale = mb as UIButtonScale;
                        } else if(mb is UIButtonOffset) {
                            Tab3_SupportOffset = mb as UIButtonOffset;
                        } else if(mb is UIButtonSound) {
                            Tab3_SupportSound = mb as UIButtonSound;
                        } else if(mb is UIButtonDelegate) {
                            Tab3_SupportDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    case "Tab3_SupportBG":
                        Tab3_SupportBG = mb as UISprite;
                        break;
                    case "Tab3_SupportLabel":
                        Tab3_SupportLabel = mb as UILabel;
                        break;
                    case "Tab3_SupportMailLabel":
                        Tab3_SupportMailLabel = mb as UILabel;
                        break;
                    case "Tab3_SupportMailBG":
                        Tab3_SupportMailBG = mb as UISprite;
                        break;
                    // Only UIButton and UIButtonDelegate are taken from this object. Scale, offset
                    // or sound helpers on it are ignored.
                    case "Btn_General":
                        if(mb is UIButton) {
                            Btn_General = mb as UIButton;
                        } else if(mb is UIButtonDelegate) {
                            Btn_GeneralDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    case "GeneralLabel":
                        GeneralLabel = mb as UILabel;
                        break;
                    // The panel and its drag component share one object name and are separated by
                    // type.
                    case "UnitListPanel":
                        if(mb is UIPanel) {
                            UnitListPanel = mb as UIPanel;
                        } else if(mb is UIDraggablePanel) {
                            UnitListPanelDraggable = mb as UIDraggablePanel;
                        }
                        break;
                    // The unit list grid is stored as a UIGrid. It is looked up by name like every
                    // other field, not as the grid that contains UnitListPanel.
                    case "UnitListGrid":
                        UnitListGrid = mb as UIGrid;
                        break;
                    // If the list holds many entries named UnitButton, these fields end up
                    // referring to the entry visited last.
                    case "UnitButton":
                        if(mb is UIButton) {
                            UnitButton = mb as UIButton;
                        } else if(mb is UIButtonScale) {
                            UnitButtonScale = mb as UIButtonScale;
                        } else if(mb is UIButtonOffset) {
                            UnitButtonOffset = mb as UIButtonOffset;
                        } else if(mb is UIButtonSound) {
                            UnitButtonSound = mb as UIButtonSound;
                        } else if(mb is UIButtonDelegate) {
                            UnitButtonDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    case "UnitButtonBG":
                        UnitButtonBG = mb as UISprite;
                        break;
                    case "HintUp":
                        HintUp = mb as UISprite;
                        break;
                    // The requirement icons and labels come in pairs: dragon, item and stone. The
                    // stone also has a separate buff label.
                    case "RequirementDragonIcon":
                        RequirementDragonIcon = mb as UISprite;
                        break;
                    case "RequirementDragonLevel":
                        RequirementDragonLevel = mb as UILabel;
                        break;
                    case "RequirementItemIcon":
                        RequirementItemIcon = mb as UISprite;
                        break;
                    case "RequirementItemNumber":
                        RequirementItemNumber = mb as UILabel;
                        break;
                    case "RequirementStoneIcon":
                        RequirementStoneIcon = mb as UISprite;
                        break;
                    case "RequirementStoneNumber":
                        RequirementStoneNumber = mb as UILabel;
                        break;
                    case "RequirementStoneBuff":
                        RequirementStoneBuff = mb as UILabel;
                        break;
                    // The cell background, the unit icon and the icon background each have their
                    // own object name.
                    case "UnitCellBG":
                        UnitCellBG = mb as UISprite;
                        break;
                    case "UnitIcon":
                        UnitIcon = mb as UISprite;
                        break;
                    case "UnitIconBG":
                        UnitIconBG = mb as UISprite;
                        break;
                    // Only a button and a delegate are taken here. The same two-type split is used
                    // for both equip buttons below.
                    case "UnitButton_Icon":
                        if(mb is UIButton) {
                            UnitButton_Icon = mb as UIButton;
                        } else if(mb is UIButtonDelegate) {
                            UnitButton_IconDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    // The first equip slot's button. Its icon, backgrounds, stars and plus marker
                    // are linked by the cases below that use the UnitEquipIcon1 prefix.
                    case "UnitButton_Equip1":
                        if(mb is UIButton) {
                            UnitButton_Equip1 = mb as UIButton;
                        } else if(mb is UIButtonDelegate) {
                            UnitButton_Equip1Delegate = mb as UIButtonDelegate;
                        }
                        break;
                    case "UnitEquipIcon1":
                        UnitEquipIcon1 = mb as UISprite;
                        break;
                    case "UnitEquipIcon1BG":
                        UnitEquipIcon1BG = mb as UISprite;
                        break;
                    case "UnitEquipIcon1BGCenter":
                        UnitEquipIcon1BGCenter = mb as UISprite;
                        break;
                    // The second equip button sits here in the switch, but it is linked by name
                    // like the others, so where it appears in the switch has no effect.
                    case "UnitButton_Equip2":
                        if(mb is UIButton) {
                            UnitButton_Equip2 = mb as UIButton;
                        } else if(mb is UIButtonDelegate) {
                            UnitButton_Equip2Delegate = mb as UIButtonDelegate;
                        }
                        break;
                    // The three star sprites of the first equip slot are separate fields. Each one
                    // is set only when an object with exactly that name exists.
                    case "UnitEquipIcon1Star1":
                        UnitEquipIcon1Star1 = mb as UISprite;
                        break;
                    case "UnitEquipIcon1Star2":
                        UnitEquipIcon1Star2 = mb as UISprite;
                        break;
                    case "UnitEquipIcon1Star3":
                        UnitEquipIcon1Star3 = mb as UISprite;
                        break;
                    // The plus marker is split into a sprite background and a label. The
                    // CenterPlus name is cast to UILabel, not UISprite.
                    case "UnitEquipIcon1CenterPlusBG":
                        UnitEquipIcon1CenterPlusBG = mb as UISprite;
                        break;
                    case "UnitEquipIcon1CenterPlus":
                        UnitEquipIcon1CenterPlus = mb as UILabel;
                        break;
                    // The second equip slot repeats the first slot's set of names with the digit
                    // 2.
                    case "UnitEquipIcon2":
                        UnitEquipIcon2 = mb as UISprite;
                        break;
                    case "UnitEquipIcon2BG":
                        UnitEquipIcon2BG = mb as UISprite;
                        break;
                    case "UnitEquipIcon2BGCenter":
                        UnitEquipIcon2BGCenter = mb as UISprite;
                        break;
                    case "UnitEquipIcon2Star1":
                        UnitEquipIcon2Star1 = mb as UISprite;
                        break;
                    case "UnitEquipIcon2Star2":
                        UnitEquipIcon2Star2 = mb as UISprite;
                        break;
                    case "UnitEquipIcon2Star3":
                        UnitEquipIcon2Star3 = mb as UISprite;
                        break;
                    case "UnitEquipIcon2CenterPlusBG":
                        UnitEquipIcon2CenterPlusBG = mb as UISprite;
                        break;
                    case "UnitEquipIcon2CenterPlus":
                        UnitEquipIcon2CenterPlus = mb as UILabel;
                        break;
                    // The info labels are independent cases. A missing one leaves only its own
                    // field unset.
                    case "UnitInfoText":
                        UnitInfoText = mb as UILabel;
                        break;
                    case "UnitInfo1":
                        UnitInfo1 = mb as UILabel;
                        break;
                    case "UnitInfo1_ADD":
                        UnitInfo1_ADD = mb as UILabel;
                        break;
                    case "UnitInfo1_ADD2":
                        UnitInfo1_ADD2 = mb as UILabel;
                        break;
                    case "UnitInfo2":
                        UnitInfo2 = mb as UILabel;
                        break;
                    case "UnitInfo3":
                        UnitInfo3 = mb as UILabel;
                        break;
                    case "UnitInfo4":
                        UnitInfo4 = mb as UILabel;
                        break;
                    // The name that is matched here is UniTime, exactly as written. An object
                    // named UnitTime would not match.
                    case "UniTime":
                        UniTime = mb as UILabel;
                        break;
                    case "UpgradeButton_LegendMailLabel":
                        UpgradeButton_LegendMailLabel = mb as UILabel;
                        break;
                    case "UpgradeButton_LegendMailBG":
                        UpgradeButton_LegendMailBG = mb as UISprite;
                        break;
                    // This has the same three-way label, scale and color split as the troop camp
                    // label.
                    case "Lbl_Number":
                        if(mb is UILabel) {
                            Lbl_Number = mb as UILabel;
                        } else if(mb is UIButtonScale) {
                            Lbl_Number_Scale = mb as UIButtonScale;
                        } else if(mb is UIButtonColor) {
                            Lbl_Number_Color = mb as UIButtonColor;
                        }
                        break;
                    // The max and lock markers are plain sprite casts. Any non-sprite
                    // MonoBehaviour on these objects writes null.
                    case "Sprite_Max":
                        Sprite_Max = mb as UISprite;
                        break;
                    case "Sprite_Lock":
                        Sprite_Lock = mb as UISprite;
                        break;
                    case "Sprite_Number":
                        Sprite_Number = mb as UISprite;
                        break;
                    case "WindowPanelBG":
                        WindowPanelBG = mb as UISprite;
                        break;
                    // The army type and the four weapon type sprites are each found under a
                    // separate fixed name.
                    case "Sprite_ArmyType":
                        Sprite_ArmyType = mb as UISprite;
                        break;
                    case "Sprite_WeaponType1":
                        Sprite_WeaponType1 = mb as UISprite;
                        break;
                    case "Sprite_WeaponType2":
                        Sprite_WeaponType2 = mb as UISprite;
                        break;
                    case "Sprite_WeaponType3":
                        Sprite_WeaponType3 = mb as UISprite;
                        break;
                    case "Sprite_WeaponType4":
                        Sprite_WeaponType4 = mb as UISprite;
                        break;
                    case "Sprite_LeaderShip":
                        Sprite_LeaderShip = mb as UISprite;
                        break;
                    // The training buff display uses the same slider, background and label layout
                    // as the upgrade buff.
                    case "TrainingBuff":
                        TrainingBuff = mb as UISlider;
                        break;
                    case "Sprite_TrainingBuff_BG":
                        Sprite_TrainingBuff_BG = mb as UISprite;
                        break;
                    case "Lbl_TrainingBuff":
                        Lbl_TrainingBuff = mb as UILabel;
                        break;
                    // The label and the sprite for this object come from two differently named
                    // objects.
                    case "Lbl_ResChgObj":
                        Lbl_ResChgObj = mb as UILabel;
                        break;
                    case "Sprite_ResChgObj":
                        Sprite_ResChgObj = mb as UISprite;
                        break;
                    // Here the delegate is tested before the button, which is the reverse of the
                    // other buttons. Only these two types are captured.
                    case "ChangeTroopButton":
                        if(mb is UIButtonDelegate) {
                            ChangeTroopButtonDelegate = mb as UIButtonDelegate;
                        } else if(mb is UIButton) {
                            ChangeTroopButton = mb as UIButton;
                        }
                        break;
                    // The key is the hierarchy name exactly as spelled here, and it differs from
                    // the field name. A hierarchy object must carry this exact spelling to be
                    // linked.
                    case "TrooppNumber_lb":
                        TroopNumberLb = mb as UILabel;
                        break;
                    case "ChangeTroopButtonBG":
                        ChangeTroopBG = mb as UISprite;
                        break;
                    // This is a third buff display, with the same slider, background and label
                    // layout as the other two.
                    case "ImmediateTrainingBuff":
                        ImmediateTrainingBuff = mb as UISlider;
                        break;
                    case "Sprite_ImmediateTrainingBuff_BG":
                        Sprite_ImmediateTrainingBuff_BG = mb as UISprite;
                        break;
                    case "Lbl_ImmediateTrainingBuff":
                        Lbl_ImmediateTrainingBuff = mb as UILabel;
                        break;
                    // Only the delegate is kept from this object. A UIButton on it is not stored
                    // anywhere.
                    case "ChangeTroopBackButton":
                        if(mb is UIButtonDelegate) {
                            ChangeTroopBackButtonDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    // This likewise takes only the delegate. The background of this button comes
                    // from ChangeTroopBuyButtonBG.
                    case "ChangeTroopBuyButton":
                        if(mb is UIButtonDelegate) {
                            ChangeTroopBuyButtonDelegate = mb as UIButtonDelegate;
                        }
                        break;
                    case "ChangeTroopBuyButtonBG":
                        ChangeTroopBuyButtonBG = mb as UISprite;
                        break;
                    // This key ends in DiamondLB and feeds a field named differently. The
                    // background sprite uses the key that ends in DiamondBG.
                    case "ChangeTroopBuyButtonDiamondLB":
                        ChangeTroopDiamonLb = mb as UILabel;
                        break;
                    case "ChangeTroopBuyButtonDiamondBG":
                        ChangeTroopDiamonBG = mb as UISprite;
                        break;
                    // Inactive objects are included in the search, so this panel is linked even
                    // when it starts hidden.
                    case "ChangeTroopPanel":
                        ChangeTroopPanel = mb as UIPanel;
                        break;
                    case "ChangeTroopMassage":
                        ChangeTroopMassage = mb as UILabel;
                        break;
                    case "ChangeTroopTitle":
                        ChangeTroopTitle = mb as UILabel;
                        break;
                    // These keys contain hyphens and match only objects with exactly these names.
                    case "subsprite1-1":
                        ChangeTroopSupSprite_1_1 = mb as UISprite;
                        break;
                    case "subsprite2-1":
                        ChangeTroopSupSprite_2_1 = mb as UISprite;
                        break;
                    // A panel and a TweenAlpha can share this name. Each goes into its own field,
                    // and anything else on the object is ignored.
                    case "Pnl_AD_TalkRender":
                        if(mb is UIPanel) {
                            Pnl_AD_TalkRender = mb as UIPanel;
                        } else if(mb is TweenAlpha) {
                            TwnAlpha_AD_TalkRender = mb as TweenAlpha;
                        }
                        break;
                    // This is the last name in the switch. Any name not listed falls through
                    // without any effect.
                    case "Lbl_TalkRender":
                        Lbl_TalkRender = mb as UILabel;
                        break;
                }
            } catch (Exception exc) {
                // Passing this as the context object ties the logged exception to this window in
                // the Unity console. The exception is not rethrown.
                Debug.LogException(exc, this);
            }
        }
    }
}
