/*
 * Walks every MonoBehaviour on this GameObject and its descendants, inactive ones included. Each
 * one whose GameObject name matches a known case is stored in the matching UI field of UI_General,
 * so later code can use the labels, sprites, panels, grids, buttons, tweens and slider without
 * looking them up. The whole mapping is the string switch in StartComponentLinks. Scene names must
 * match the case labels exactly, because a name that is not listed is skipped and its field keeps
 * whatever value it had. Each component is handled inside its own try block, so one failure is
 * logged and the scan goes on.
 */
using System;
using UnityEngine;

public sealed partial class UI_General : UIBase
{
	/// <summary>
	/// Runs one pass over the hierarchy and only writes fields; it reads none of them and returns
	/// nothing, so any code that uses the bound fields depends on this pass having run first.
	/// Calling it again repeats the pass, overwriting each field that a matching name reaches and
	/// leaving the others as they were.
	/// </summary>
	private void StartComponentLinks()
	{
		// Passing true includes components on inactive GameObjects, so tab panels and elements
		// that start hidden are still bound. With false, anything under a disabled parent would
		// leave its field unset. The array also holds the components on this.gameObject itself,
		// not only those on its children.
		MonoBehaviour[] sceneComponents = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		// The order of the array decides ties: when two objects share a name, the one visited
		// later overwrites the field set by the earlier one. Several components on one GameObject
		// share that object's name, so each of them enters the same case in turn.
		foreach (MonoBehaviour component in sceneComponents)
		{
			// The try sits inside the loop, so an exception from one component only loses that
			// component's binding; the remaining components are still visited.
			try
			{
				// Component.name is the name of the GameObject the component sits on, not of its
				// type, so the match is on hierarchy names. The comparison is exact and
				// case-sensitive: a renamed object no longer matches any case and its field is
				// left as it was.
				switch (component.name)
				{
					// Guarded cases test the type first, so another component on the same
					// GameObject, such as a UISprite, falls through without touching the field.
					// Here only a UIButtonDelegate is stored, and anything else named BackButton
					// is ignored.
					case "BackButton":
						if (component is UIButtonDelegate)
						{
							this.BackButtonDelegate = component as UIButtonDelegate;
						}
						break;
					// Only the delegate is taken from SSprite_BG, so a sprite or other script on
					// that object is not stored by this method.
					case "SSprite_BG":
						if (component is UIButtonDelegate)
						{
							this.SSprite_BG_Delegate = component as UIButtonDelegate;
						}
						break;
					// Unguarded cases assign on every component whose object carries the name,
					// using as, which yields null when the type differs. Example: for an object
					// named Lbl_Title that holds a UILabel and one other MonoBehaviour, the field
					// ends as the cast of whichever of the two is visited last, which is either
					// the label or null.
					case "Lbl_Title":
						this.Lbl_Title = component as UILabel;
						break;
					// FoodNumber, RubyNumber and StoneNumber each bind one UILabel under the
					// unguarded rule, so each of those objects should carry a UILabel as its only
					// MonoBehaviour.
					case "FoodNumber":
						this.FoodNumber = component as UILabel;
						break;
					case "RubyNumber":
						this.RubyNumber = component as UILabel;
						break;
					case "StoneNumber":
						this.StoneNumber = component as UILabel;
						break;
					// GeneralPanel is split by type: a UIPanel goes to GeneralPanel and a
					// UIDraggablePanel with the same name goes to GeneralPanel_Draggable, so one
					// GameObject can supply both fields whatever order they are visited in. The
					// else means a component lands in at most one of the two fields, and one that
					// is neither type is ignored.
					case "GeneralPanel":
						if (component is UIPanel)
						{
							this.GeneralPanel = component as UIPanel;
						}
						else if (component is UIDraggablePanel)
						{
							this.GeneralPanel_Draggable = component as UIDraggablePanel;
						}
						break;
					// Unlike GeneralPanel, only the UIPanel is taken here; a UIDraggablePanel
					// under this name is not stored anywhere.
					case "GeneralLeaderPanel":
						if (component is UIPanel)
						{
							this.GeneralLeaderPanel = component as UIPanel;
						}
						break;
					// GeneralGrid and GeneralLeaderGrid are unguarded, so the Lbl_Title rule
					// applies: the value comes from the last component visited on each named
					// object.
					case "GeneralGrid":
						this.GeneralGrid = component as UIGrid;
						break;
					case "GeneralLeaderGrid":
						this.GeneralLeaderGrid = component as UIGrid;
						break;
					case "Label_BagCount":
						this.Label_BagCount = component as UILabel;
						break;
					// Btn_BagPlus and Btn_MoralePlus keep only their delegate. This mapping has no
					// UIButton field for them, so a UIButton on those objects is skipped.
					case "Btn_BagPlus":
						if (component is UIButtonDelegate)
						{
							this.Btn_BagPlusDelegate = component as UIButtonDelegate;
						}
						break;
					case "Label_MoraleCount":
						this.Label_MoraleCount = component as UILabel;
						break;
					case "Label_MoraleUpdateTime":
						this.Label_MoraleUpdateTime = component as UILabel;
						break;
					case "Label_MoraleEnergy":
						this.Label_MoraleEnergy = component as UILabel;
						break;
					case "Sprite_MoraleBG":
						this.Sprite_MoraleBG = component as UISprite;
						break;
					case "Btn_MoralePlus":
						if (component is UIButtonDelegate)
						{
							this.Btn_MoralePlusDelegate = component as UIButtonDelegate;
						}
						break;
					// Btn_General pairs a click delegate with a TweenScale. The first type check
					// that matches takes the component, so a single component is never stored in
					// both fields, while one object can fill both fields from two different
					// components.
					case "Btn_General":
						if (component is UIButtonDelegate)
						{
							this.Btn_GeneralDelegate = component as UIButtonDelegate;
						}
						else if (component is TweenScale)
						{
							this.Btn_GeneralTweenScale = component as TweenScale;
						}
						break;
					case "Sprite_General":
						this.Sprite_General = component as UISprite;
						break;
					case "Sprite_GeneralBG":
						this.Sprite_GeneralBG = component as UISprite;
						break;
					case "Sprite_GeneralBG_SW":
						this.Sprite_GeneralBG_SW = component as UISprite;
						break;
					case "Label_GeneralLV":
						this.Label_GeneralLV = component as UILabel;
						break;
					// Uses the same split as Btn_General, into the leader button's delegate field
					// and its TweenScale field.
					case "Btn_GeneralLeader":
						if (component is UIButtonDelegate)
						{
							this.Btn_GeneralLeaderDelegate = component as UIButtonDelegate;
						}
						else if (component is TweenScale)
						{
							this.Btn_GeneralLeaderTweenScale = component as TweenScale;
						}
						break;
					case "Sprite_GeneralLeader":
						this.Sprite_GeneralLeader = component as UISprite;
						break;
					case "Sprite_GeneralLeaderBG":
						this.Sprite_GeneralLeaderBG = component as UISprite;
						break;
					case "Sprite_GeneralLeaderStatus":
						this.Sprite_GeneralLeaderStatus = component as UISprite;
						break;
					case "Sprite_GeneralLeaderStatusBg":
						this.Sprite_GeneralLeaderStatusBg = component as UISprite;
						break;
					case "Label_GeneralLeaderLV":
						this.Label_GeneralLeaderLV = component as UILabel;
						break;
					// Tab buttons store a UIButton and a UIButtonDelegate separately. Example: an
					// object Btn_TabInfo holding both, visited in either order, sets Btn_TabInfo
					// from the UIButton and Btn_TabInfoDelegate from the delegate; a third
					// MonoBehaviour on it changes neither field.
					case "Btn_TabInfo":
						if (component is UIButton)
						{
							this.Btn_TabInfo = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_TabInfoDelegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_TabInfo":
						this.Sprite_TabInfo = component as UISprite;
						break;
					case "Label_TabInfo":
						this.Label_TabInfo = component as UILabel;
						break;
					case "Btn_TabUpgrade":
						if (component is UIButton)
						{
							this.Btn_TabUpgrade = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_TabUpgradeDelegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_TabUpgrade":
						this.Sprite_TabUpgrade = component as UISprite;
						break;
					case "Label_TabUpgrade":
						this.Label_TabUpgrade = component as UILabel;
						break;
					case "Btn_TabMixture":
						if (component is UIButton)
						{
							this.Btn_TabMixture = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_TabMixtureDelegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_TabMixture":
						this.Sprite_TabMixture = component as UISprite;
						break;
					case "Label_TabMixture":
						this.Label_TabMixture = component as UILabel;
						break;
					case "Sprite_InfoBG":
						this.Sprite_InfoBG = component as UISprite;
						break;
					// Each panel case (MainInfoPanel, MainInfo_DFSkillPanel, MainInfo_AtkPanel,
					// GeneralInfoPanel, UpgradePanel, MixturePanel) keeps only a UIPanel, so other
					// scripts on a panel object leave these fields alone.
					case "MainInfoPanel":
						if (component is UIPanel)
						{
							this.MainInfoPanel = component as UIPanel;
						}
						break;
					case "Label_MainInfo_Defend":
						this.Label_MainInfo_Defend = component as UILabel;
						break;
					case "Sprite_MainInfo_Defend":
						this.Sprite_MainInfo_Defend = component as UISprite;
						break;
					case "Label_MainInfo_DFSkill_None":
						this.Label_MainInfo_DFSkill_None = component as UILabel;
						break;
					case "Label_MainInfo_AtkNone":
						this.Label_MainInfo_AtkNone = component as UILabel;
						break;
					case "Sprite_MainInfo_AtkTitle":
						this.Sprite_MainInfo_AtkTitle = component as UISprite;
						break;
					case "Sprite_MainInfo_line":
						this.Sprite_MainInfo_line = component as UISprite;
						break;
					case "Sprite_MainInfo_IconBG":
						this.Sprite_MainInfo_IconBG = component as UISprite;
						break;
					case "Sprite_MainInfo_IconName":
						this.Sprite_MainInfo_IconName = component as UISprite;
						break;
					// The four Flower sprites of each section (MainInfo, GeneralInfo, Upgrade,
					// Mixture) are bound by separate names, so each numbered object must exist
					// under its own exact name for its field to be set.
					case "Sprite_MainInfo_Flower1":
						this.Sprite_MainInfo_Flower1 = component as UISprite;
						break;
					case "Sprite_MainInfo_Flower2":
						this.Sprite_MainInfo_Flower2 = component as UISprite;
						break;
					case "Sprite_MainInfo_Flower3":
						this.Sprite_MainInfo_Flower3 = component as UISprite;
						break;
					case "Sprite_MainInfo_Flower4":
						this.Sprite_MainInfo_Flower4 = component as UISprite;
						break;
					case "Sprite_MainInfo_IconClass":
						this.Sprite_MainInfo_IconClass = component as UISprite;
						break;
					case "Sprite_MainInfo_Icon":
						this.Sprite_MainInfo_Icon = component as UISprite;
						break;
					case "Sprite_MainInfo_IconSD":
						this.Sprite_MainInfo_IconSD = component as UISprite;
						break;
					case "Label_MainInfo_Name":
						this.Label_MainInfo_Name = component as UILabel;
						break;
					case "Label_MainInfo_LV":
						this.Label_MainInfo_LV = component as UILabel;
						break;
					case "Label_MainInfo_None":
						this.Label_MainInfo_None = component as UILabel;
						break;
					// The sell button follows the tab pattern: the UIButton goes to
					// Btn_MainInfo_Sell and the UIButtonDelegate goes to
					// Btn_MainInfo_SellDelegate.
					case "Btn_MainInfo_Sell":
						if (component is UIButton)
						{
							this.Btn_MainInfo_Sell = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_MainInfo_SellDelegate = component as UIButtonDelegate;
						}
						break;
					case "Label_MainInfo_Sell":
						this.Label_MainInfo_Sell = component as UILabel;
						break;
					case "MainInfo_DFSkillPanel":
						if (component is UIPanel)
						{
							this.MainInfo_DFSkillPanel = component as UIPanel;
						}
						break;
					case "MainInfo_DFSkillGrid":
						this.MainInfo_DFSkillGrid = component as UIGrid;
						break;
					case "Label_MainInfo_DFSkill":
						this.Label_MainInfo_DFSkill = component as UILabel;
						break;
					case "Sprite_MainInfo_DFSkill":
						this.Sprite_MainInfo_DFSkill = component as UISprite;
						break;
					case "MainInfo_AtkPanel":
						if (component is UIPanel)
						{
							this.MainInfo_AtkPanel = component as UIPanel;
						}
						break;
					case "MainInfo_AtkGrid":
						this.MainInfo_AtkGrid = component as UIGrid;
						break;
					case "Label_MainInfo_Atk":
						this.Label_MainInfo_Atk = component as UILabel;
						break;
					case "Sprite_MainInfo_AtkClass":
						this.Sprite_MainInfo_AtkClass = component as UISprite;
						break;
					case "Label_MainInfo_AtkTitle":
						this.Label_MainInfo_AtkTitle = component as UILabel;
						break;
					case "Label_GeneralInfo_NoSkill":
						this.Label_GeneralInfo_NoSkill = component as UILabel;
						break;
					case "GeneralInfoPanel":
						if (component is UIPanel)
						{
							this.GeneralInfoPanel = component as UIPanel;
						}
						break;
					case "Sprite_GeneralInfo_IconBG":
						this.Sprite_GeneralInfo_IconBG = component as UISprite;
						break;
					case "Sprite_GeneralInfo_IconName":
						this.Sprite_GeneralInfo_IconName = component as UISprite;
						break;
					case "Sprite_GeneralInfo_Flower1":
						this.Sprite_GeneralInfo_Flower1 = component as UISprite;
						break;
					case "Sprite_GeneralInfo_Flower2":
						this.Sprite_GeneralInfo_Flower2 = component as UISprite;
						break;
					case "Sprite_GeneralInfo_Flower3":
						this.Sprite_GeneralInfo_Flower3 = component as UISprite;
						break;
					case "Sprite_GeneralInfo_Flower4":
						this.Sprite_GeneralInfo_Flower4 = component as UISprite;
						break;
					case "Sprite_GeneralInfo_IconClass":
						this.Sprite_GeneralInfo_IconClass = component as UISprite;
						break;
					case "Sprite_GeneralInfo_Icon":
						this.Sprite_GeneralInfo_Icon = component as UISprite;
						break;
					case "Sprite_GeneralInfo_IconSD":
						this.Sprite_GeneralInfo_IconSD = component as UISprite;
						break;
					case "Label_GeneralInfo_Name":
						this.Label_GeneralInfo_Name = component as UILabel;
						break;
					// Label_GeneralInfo_LV is a name shared by a UILabel and a TweenScale. The
					// label goes to Label_GeneralInfo_LV and the tween to TS_GeneralInfo_LV, and
					// any other type on that object is ignored.
					case "Label_GeneralInfo_LV":
						if (component is UILabel)
						{
							this.Label_GeneralInfo_LV = component as UILabel;
						}
						else if (component is TweenScale)
						{
							this.TS_GeneralInfo_LV = component as TweenScale;
						}
						break;
					// The explain button binds only its UIButtonDelegate; a UIButton on it is not
					// stored.
					case "Btn_GeneralInfo_NaturalSkills_Explain":
						if (component is UIButtonDelegate)
						{
							this.Btn_GeneralInfo_NaturalSkills_ExplainDelegate = component as UIButtonDelegate;
						}
						break;
					case "Label_GeneralInfo_NaturalSkills":
						this.Label_GeneralInfo_NaturalSkills = component as UILabel;
						break;
					case "Sprite_GeneralInfo_NaturalSkills":
						this.Sprite_GeneralInfo_NaturalSkills = component as UISprite;
						break;
					// The Left and Right buttons each bind a UIButton and a UIButtonDelegate, as
					// the tab buttons do, with their sprite and label bound by the cases that
					// follow.
					case "Btn_GeneralInfo_Left":
						if (component is UIButton)
						{
							this.Btn_GeneralInfo_Left = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_GeneralInfo_LeftDelegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_GeneralInfo_Left":
						this.Sprite_GeneralInfo_Left = component as UISprite;
						break;
					case "Label_GeneralInfo_Left":
						this.Label_GeneralInfo_Left = component as UILabel;
						break;
					case "Btn_GeneralInfo_Right":
						if (component is UIButton)
						{
							this.Btn_GeneralInfo_Right = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_GeneralInfo_RightDelegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_GeneralInfo_Right":
						this.Sprite_GeneralInfo_Right = component as UISprite;
						break;
					case "Label_GeneralInfo_Right":
						this.Label_GeneralInfo_Right = component as UILabel;
						break;
					// The Awoken button keeps only its delegate, while its sprite and label come
					// from their own named objects.
					case "Btn_GeneralInfo_Awoken":
						if (component is UIButtonDelegate)
						{
							this.Btn_GeneralInfo_AwokenDelegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_GeneralInfo_Awoken":
						this.Sprite_GeneralInfo_Awoken = component as UISprite;
						break;
					case "Label_GeneralInfo_Awoken":
						this.Label_GeneralInfo_Awoken = component as UILabel;
						break;
					// GeneralInfo_AttributeGrid and GeneralInfo_SkillGrid bind single UIGrid
					// objects. If the hierarchy repeats a child name such as
					// Label_GeneralInfo_Attribute, for example once per grid entry, only the last
					// one visited stays in the field.
					case "GeneralInfo_AttributeGrid":
						this.GeneralInfo_AttributeGrid = component as UIGrid;
						break;
					case "Label_GeneralInfo_MainAttribute":
						this.Label_GeneralInfo_MainAttribute = component as UILabel;
						break;
					case "Sprite_GeneralInfo_Attribute":
						this.Sprite_GeneralInfo_Attribute = component as UISprite;
						break;
					case "Sprite_GeneralInfo_AttributeKind":
						this.Sprite_GeneralInfo_AttributeKind = component as UISprite;
						break;
					case "Label_GeneralInfo_Attribute":
						this.Label_GeneralInfo_Attribute = component as UILabel;
						break;
					case "Label_GeneralInfo_Attribute2":
						this.Label_GeneralInfo_Attribute2 = component as UILabel;
						break;
					case "Sprite_GeneralInfo_UpArrow":
						this.Sprite_GeneralInfo_UpArrow = component as UISprite;
						break;
					case "GeneralInfo_SkillGrid":
						this.GeneralInfo_SkillGrid = component as UIGrid;
						break;
					case "Btn_GeneralInfo_Skill":
						if (component is UIButtonDelegate)
						{
							this.Btn_GeneralInfo_SkillDelegate = component as UIButtonDelegate;
						}
						break;
					case "Label_GeneralInfo_Skill":
						this.Label_GeneralInfo_Skill = component as UILabel;
						break;
					case "Label_GeneralInfo_SkillForGeneral":
						this.Label_GeneralInfo_SkillForGeneral = component as UILabel;
						break;
					case "Sprite_GeneralInfo_SkillIcon":
						this.Sprite_GeneralInfo_SkillIcon = component as UISprite;
						break;
					case "Sprite_GeneralInfo_SkillPlus":
						this.Sprite_GeneralInfo_SkillPlus = component as UISprite;
						break;
					case "UpgradePanel":
						if (component is UIPanel)
						{
							this.UpgradePanel = component as UIPanel;
						}
						break;
					case "Sprite_Upgrade_IconName":
						this.Sprite_Upgrade_IconName = component as UISprite;
						break;
					case "Sprite_Upgrade_Flower1":
						this.Sprite_Upgrade_Flower1 = component as UISprite;
						break;
					case "Sprite_Upgrade_Flower2":
						this.Sprite_Upgrade_Flower2 = component as UISprite;
						break;
					case "Sprite_Upgrade_Flower3":
						this.Sprite_Upgrade_Flower3 = component as UISprite;
						break;
					case "Sprite_Upgrade_Flower4":
						this.Sprite_Upgrade_Flower4 = component as UISprite;
						break;
					case "Sprite_Upgrade_Class":
						this.Sprite_Upgrade_Class = component as UISprite;
						break;
					case "Sprite_Upgrade_Icon":
						this.Sprite_Upgrade_Icon = component as UISprite;
						break;
					case "Sprite_Upgrade_IconSD":
						this.Sprite_Upgrade_IconSD = component as UISprite;
						break;
					case "Label_Upgrade_Name":
						this.Label_Upgrade_Name = component as UILabel;
						break;
					case "Label_Upgrade_LV":
						this.Label_Upgrade_LV = component as UILabel;
						break;
					case "Label_Upgrade_NoGeneral":
						this.Label_Upgrade_NoGeneral = component as UILabel;
						break;
					case "Label_Upgrade_NoneFunction":
						this.Label_Upgrade_NoneFunction = component as UILabel;
						break;
					case "Sprite_Upgrade_Material_PlusL":
						this.Sprite_Upgrade_Material_PlusL = component as UISprite;
						break;
					case "Sprite_Upgrade_Material_PlusR":
						this.Sprite_Upgrade_Material_PlusR = component as UISprite;
						break;
					case "Label_Upgrade_Explanation_Note":
						this.Label_Upgrade_Explanation_Note = component as UILabel;
						break;
					// The two explanation slots differ only by the digit in their names: General1
					// objects fill the General1 fields and General2 objects fill the General2
					// fields.
					case "Label_Upgrade_Explanation_General1_LV":
						this.Label_Upgrade_Explanation_General1_LV = component as UILabel;
						break;
					case "Sprite_Upgrade_Explanation_General1_BG":
						this.Sprite_Upgrade_Explanation_General1_BG = component as UISprite;
						break;
					case "Sprite_Upgrade_Explanation_General1_Class":
						this.Sprite_Upgrade_Explanation_General1_Class = component as UISprite;
						break;
					case "Sprite_Upgrade_Explanation_General1":
						this.Sprite_Upgrade_Explanation_General1 = component as UISprite;
						break;
					case "Label_Upgrade_Explanation_General2_LV":
						this.Label_Upgrade_Explanation_General2_LV = component as UILabel;
						break;
					case "Sprite_Upgrade_Explanation_General2_BG":
						this.Sprite_Upgrade_Explanation_General2_BG = component as UISprite;
						break;
					case "Sprite_Upgrade_Explanation_General2_Class":
						this.Sprite_Upgrade_Explanation_General2_Class = component as UISprite;
						break;
					case "Sprite_Upgrade_Explanation_General2":
						this.Sprite_Upgrade_Explanation_General2 = component as UISprite;
						break;
					// Strengthen follows the split between a UIButton field and a UIButtonDelegate
					// field.
					case "Btn_Upgrade_Strengthen":
						if (component is UIButton)
						{
							this.Btn_Upgrade_Strengthen = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_Upgrade_StrengthenDelegate = component as UIButtonDelegate;
						}
						break;
					case "Label_Upgrade_Strengthen_Gold":
						this.Label_Upgrade_Strengthen_Gold = component as UILabel;
						break;
					case "Sprite_Upgrade_Strengthen":
						this.Sprite_Upgrade_Strengthen = component as UISprite;
						break;
					case "Sprite_Upgrade_Strengthen_Gold":
						this.Sprite_Upgrade_Strengthen_Gold = component as UISprite;
						break;
					case "Label_Upgrade_Strengthen_Note":
						this.Label_Upgrade_Strengthen_Note = component as UILabel;
						break;
					case "Label_Upgrade_Material_Title":
						this.Label_Upgrade_Material_Title = component as UILabel;
						break;
					// Upgrade material slots 1 to 3 bind only a UIButtonDelegate for the button
					// object, while the sprites and level label of each slot are bound by the
					// cases after it.
					case "Btn_Upgrade_Material1":
						if (component is UIButtonDelegate)
						{
							this.Btn_Upgrade_Material1Delegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_Upgrade_Material1":
						this.Sprite_Upgrade_Material1 = component as UISprite;
						break;
					case "Sprite_Upgrade_Material1_Plus":
						this.Sprite_Upgrade_Material1_Plus = component as UISprite;
						break;
					case "Sprite_Upgrade_Material1_Class":
						this.Sprite_Upgrade_Material1_Class = component as UISprite;
						break;
					case "Sprite_Upgrade_Material1_BG":
						this.Sprite_Upgrade_Material1_BG = component as UISprite;
						break;
					case "Label_Upgrade_Material1_LvNeed":
						this.Label_Upgrade_Material1_LvNeed = component as UILabel;
						break;
					case "Btn_Upgrade_Material2":
						if (component is UIButtonDelegate)
						{
							this.Btn_Upgrade_Material2Delegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_Upgrade_Material2":
						this.Sprite_Upgrade_Material2 = component as UISprite;
						break;
					case "Sprite_Upgrade_Material2_Plus":
						this.Sprite_Upgrade_Material2_Plus = component as UISprite;
						break;
					case "Sprite_Upgrade_Material2_Class":
						this.Sprite_Upgrade_Material2_Class = component as UISprite;
						break;
					case "Sprite_Upgrade_Material2_BG":
						this.Sprite_Upgrade_Material2_BG = component as UISprite;
						break;
					case "Label_Upgrade_Material2_LvNeed":
						this.Label_Upgrade_Material2_LvNeed = component as UILabel;
						break;
					case "Btn_Upgrade_Material3":
						if (component is UIButtonDelegate)
						{
							this.Btn_Upgrade_Material3Delegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_Upgrade_Material3":
						this.Sprite_Upgrade_Material3 = component as UISprite;
						break;
					case "Sprite_Upgrade_Material3_Plus":
						this.Sprite_Upgrade_Material3_Plus = component as UISprite;
						break;
					case "Sprite_Upgrade_Material3_Class":
						this.Sprite_Upgrade_Material3_Class = component as UISprite;
						break;
					case "Sprite_Upgrade_Material3_BG":
						this.Sprite_Upgrade_Material3_BG = component as UISprite;
						break;
					case "Label_Upgrade_Material3_LvNeed":
						this.Label_Upgrade_Material3_LvNeed = component as UILabel;
						break;
					// Only a UIPanel is stored for MixturePanel; other scripts on the same object
					// are skipped.
					case "MixturePanel":
						if (component is UIPanel)
						{
							this.MixturePanel = component as UIPanel;
						}
						break;
					// The shop button binds only its delegate.
					case "Btn_Mixture_Shop":
						if (component is UIButtonDelegate)
						{
							this.Btn_Mixture_ShopDelegate = component as UIButtonDelegate;
						}
						break;
					case "Label_Mixture_Shop":
						this.Label_Mixture_Shop = component as UILabel;
						break;
					case "Sprite_Mixture_L":
						this.Sprite_Mixture_L = component as UISprite;
						break;
					// The L and R buttons each split into a UIButton field and a UIButtonDelegate
					// field; the R side also has its own gold sprite and gold label.
					case "Btn_Mixture_L":
						if (component is UIButton)
						{
							this.Btn_Mixture_L = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_Mixture_LDelegate = component as UIButtonDelegate;
						}
						break;
					case "Label_Mixture_L":
						this.Label_Mixture_L = component as UILabel;
						break;
					case "Sprite_Mixture_R":
						this.Sprite_Mixture_R = component as UISprite;
						break;
					case "Sprite_Mixture_R_Gold":
						this.Sprite_Mixture_R_Gold = component as UISprite;
						break;
					case "Btn_Mixture_R":
						if (component is UIButton)
						{
							this.Btn_Mixture_R = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_Mixture_RDelegate = component as UIButtonDelegate;
						}
						break;
					case "Label_Mixture_R_Gold":
						this.Label_Mixture_R_Gold = component as UILabel;
						break;
					case "Label_Mixture_Material_Title":
						this.Label_Mixture_Material_Title = component as UILabel;
						break;
					case "Label_Mixture_ExpTitle":
						this.Label_Mixture_ExpTitle = component as UILabel;
						break;
					case "Label_Mixture_Exp":
						this.Label_Mixture_Exp = component as UILabel;
						break;
					case "Label_Mixture_NextExp":
						this.Label_Mixture_NextExp = component as UILabel;
						break;
					case "Label_Mixture_MaxLv":
						this.Label_Mixture_MaxLv = component as UILabel;
						break;
					case "Label_Mixture_LvMaxHint":
						this.Label_Mixture_LvMaxHint = component as UILabel;
						break;
					case "Sprite_Mixture_Line":
						this.Sprite_Mixture_Line = component as UISprite;
						break;
					case "Label_Mixture_OldLV":
						this.Label_Mixture_OldLV = component as UILabel;
						break;
					case "Sprite_Mixture_Point":
						this.Sprite_Mixture_Point = component as UISprite;
						break;
					case "Label_Mixture_NewLV":
						this.Label_Mixture_NewLV = component as UILabel;
						break;
					case "Sprite_Mixture_IconName":
						this.Sprite_Mixture_IconName = component as UISprite;
						break;
					case "Sprite_Mixture_Flower1":
						this.Sprite_Mixture_Flower1 = component as UISprite;
						break;
					case "Sprite_Mixture_Flower2":
						this.Sprite_Mixture_Flower2 = component as UISprite;
						break;
					case "Sprite_Mixture_Flower3":
						this.Sprite_Mixture_Flower3 = component as UISprite;
						break;
					case "Sprite_Mixture_Flower4":
						this.Sprite_Mixture_Flower4 = component as UISprite;
						break;
					case "Label_Mixture_Name":
						this.Label_Mixture_Name = component as UILabel;
						break;
					case "Sprite_Mixture_Class":
						this.Sprite_Mixture_Class = component as UISprite;
						break;
					case "Sprite_Mixture_Icon":
						this.Sprite_Mixture_Icon = component as UISprite;
						break;
					case "Sprite_Mixture_IconSD":
						this.Sprite_Mixture_IconSD = component as UISprite;
						break;
					case "Label_Mixture_NoGeneral":
						this.Label_Mixture_NoGeneral = component as UILabel;
						break;
					// Label_Mixture_LV shares its name between a UILabel and a UIButtonScale. The
					// label goes to Label_Mixture_LV and the UIButtonScale goes to
					// Label_Mixture_LV_Scale.
					case "Label_Mixture_LV":
						if (component is UILabel)
						{
							this.Label_Mixture_LV = component as UILabel;
						}
						else if (component is UIButtonScale)
						{
							this.Label_Mixture_LV_Scale = component as UIButtonScale;
						}
						break;
					case "Label_Mixture_BarLV":
						this.Label_Mixture_BarLV = component as UILabel;
						break;
					// The object is named Bar_Mixture, but the field is Sld_Bar_Mixture, and only
					// a UISlider is stored. When renaming either side, the case label must stay
					// equal to the scene name.
					case "Bar_Mixture":
						if (component is UISlider)
						{
							this.Sld_Bar_Mixture = component as UISlider;
						}
						break;
					// Mixture material slots 1 to 5 each split into a UIButton field and a
					// UIButtonDelegate field, unlike the upgrade slots, which store only the
					// delegate.
					case "Btn_Mixture_Material1":
						if (component is UIButton)
						{
							this.Btn_Mixture_Material1 = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_Mixture_Material1Delegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_Mixture_Material1":
						this.Sprite_Mixture_Material1 = component as UISprite;
						break;
					// Each slot's Plus sprite, BG sprite and LV label are separate named objects,
					// so a missing one leaves only that field unset.
					case "Sprite_Mixture_Material1_Plus":
						this.Sprite_Mixture_Material1_Plus = component as UISprite;
						break;
					case "Sprite_Mixture_Material1_BG":
						this.Sprite_Mixture_Material1_BG = component as UISprite;
						break;
					case "Label_Mixture_Material1_LV":
						this.Label_Mixture_Material1_LV = component as UILabel;
						break;
					case "Btn_Mixture_Material2":
						if (component is UIButton)
						{
							this.Btn_Mixture_Material2 = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_Mixture_Material2Delegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_Mixture_Material2":
						this.Sprite_Mixture_Material2 = component as UISprite;
						break;
					case "Sprite_Mixture_Material2_Plus":
						this.Sprite_Mixture_Material2_Plus = component as UISprite;
						break;
					case "Sprite_Mixture_Material2_BG":
						this.Sprite_Mixture_Material2_BG = component as UISprite;
						break;
					case "Label_Mixture_Material2_LV":
						this.Label_Mixture_Material2_LV = component as UILabel;
						break;
					case "Btn_Mixture_Material3":
						if (component is UIButton)
						{
							this.Btn_Mixture_Material3 = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_Mixture_Material3Delegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_Mixture_Material3":
						this.Sprite_Mixture_Material3 = component as UISprite;
						break;
					case "Sprite_Mixture_Material3_Plus":
						this.Sprite_Mixture_Material3_Plus = component as UISprite;
						break;
					case "Sprite_Mixture_Material3_BG":
						this.Sprite_Mixture_Material3_BG = component as UISprite;
						break;
					case "Label_Mixture_Material3_LV":
						this.Label_Mixture_Material3_LV = component as UILabel;
						break;
					case "Btn_Mixture_Material4":
						if (component is UIButton)
						{
							this.Btn_Mixture_Material4 = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_Mixture_Material4Delegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_Mixture_Material4":
						this.Sprite_Mixture_Material4 = component as UISprite;
						break;
					case "Sprite_Mixture_Material4_Plus":
						this.Sprite_Mixture_Material4_Plus = component as UISprite;
						break;
					case "Sprite_Mixture_Material4_BG":
						this.Sprite_Mixture_Material4_BG = component as UISprite;
						break;
					case "Label_Mixture_Material4_LV":
						this.Label_Mixture_Material4_LV = component as UILabel;
						break;
					case "Btn_Mixture_Material5":
						if (component is UIButton)
						{
							this.Btn_Mixture_Material5 = component as UIButton;
						}
						else if (component is UIButtonDelegate)
						{
							this.Btn_Mixture_Material5Delegate = component as UIButtonDelegate;
						}
						break;
					case "Sprite_Mixture_Material5":
						this.Sprite_Mixture_Material5 = component as UISprite;
						break;
					case "Sprite_Mixture_Material5_Plus":
						this.Sprite_Mixture_Material5_Plus = component as UISprite;
						break;
					case "Sprite_Mixture_Material5_BG":
						this.Sprite_Mixture_Material5_BG = component as UISprite;
						break;
					// Material5 is the last name in the switch. A hierarchy object with any name
					// not listed above matches no case and is skipped without logging.
					case "Label_Mixture_Material5_LV":
						this.Label_Mixture_Material5_LV = component as UILabel;
						break;
				}
			}
			catch (Exception e)
			{
				// Passing this as the context links the logged exception to this UI_General object
				// in the Unity console. After logging, the loop continues with the next component,
				// and the field for the failed one keeps its earlier value.
				Debug.LogException(e, this);
			}
		}
	}
}
