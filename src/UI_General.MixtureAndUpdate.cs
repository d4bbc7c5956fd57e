/*
 * Drives the general screen's three tabs (info, upgrade, mixture) and the mixture level-up
 * animation. UpdateContent is the entry point: it records the tab, refreshes the shared base
 * content, then for the chosen tab recolours and restacks the tab sprites, toggles panels and
 * widgets by SelectStatus, and calls RefreshContent for that tab's sections. The mixture animation
 * is stepped from FixedUpdate through UpdateExpAnimation, which raises CurMixtureAni.CurGeneral
 * toward DestGeneral and, on finishing, writes DestGeneral back into the save data through
 * OnTerminateMixtureAnimation. A level-up briefly flashes the level label: IsMixtureLvOnHover sets
 * bFlashMixtureLv, and coroutines started from Update turn the flash off again. FixedUpdate also
 * refreshes the morale counter and its hourly regeneration about once per second.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed partial class UI_General : UIBase
{
	/// <summary>
	/// Shows one tab. Main and Info share one branch. Each branch writes all three tab sprites and
	/// labels, so nothing from the previous tab stays highlighted. The GeneralBase refresh and
	/// CheckMoraleUI run before the tab switch whatever tab is chosen. Any other enum value falls
	/// through the switch, so only the base refresh happens.
	/// </summary>
	public void UpdateContent(ETabType tabType)
	{
		CurrentTab = tabType;
		// Resets the left mixture button's Tag on every tab change. InitMixtureUI resets it again
		// for the mixture tab.
		Btn_Mixture_LDelegate.Tag = 0;
		CheckMoraleUI();
		RefreshContent(EContentType.GeneralBase);
		switch (tabType)
		{
		case ETabType.Main:
		case ETabType.Info:
			Sprite_TabInfo.color = SkinColor;
			Sprite_TabUpgrade.color = GreySkinColor;
			Sprite_TabMixture.color = GreySkinColor;
			// The active tab is drawn one depth above the info background and the other two tabs
			// below it. For example, a background depth of 10 gives Info 11, Upgrade 9 and Mixture
			// 8.
			Sprite_TabInfo.depth = Sprite_InfoBG.depth + 1;
			Sprite_TabUpgrade.depth = Sprite_InfoBG.depth - 1;
			Sprite_TabMixture.depth = Sprite_InfoBG.depth - 2;
			Label_TabInfo.color = BlackColor;
			Label_TabUpgrade.color = GreyColor;
			Label_TabMixture.color = GreyColor;
			switch (SelectStatus)
			{
			// Unselected and Empty run the same steps here. Both show the overview panel instead
			// of a single general's details.
			case ESelectStatus.Unselected:
				GlobalFunction.SetActiveCarefully(GeneralInfoPanel.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(MainInfoPanel.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Label_GeneralInfo_NoSkill.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_MainInfo_line.cachedGameObject, true);
				// HasDefGeneral is read as a property, while HasAtkGeneral below is a method call.
				// Each decides whether its section shows details or the "none" label.
				if (Main.SaveData.GeneralBag.HasDefGeneral)
				{
					GlobalFunction.SetActiveCarefully(MainInfo_DFSkillPanel.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_Name.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_LV.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Sprite_MainInfo_IconClass.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Sprite_MainInfo_Icon.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Sprite_MainInfo_IconSD.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_DFSkill_None.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_None.cachedGameObject, false);
				}
				else
				{
					GlobalFunction.SetActiveCarefully(MainInfo_DFSkillPanel.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_DFSkill_None.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_None.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_LV.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_Name.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Sprite_MainInfo_IconClass.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Sprite_MainInfo_Icon.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Sprite_MainInfo_IconSD.cachedGameObject, false);
				}
				if (Main.SaveData.GeneralBag.HasAtkGeneral())
				{
					GlobalFunction.SetActiveCarefully(MainInfo_AtkPanel.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_AtkNone.cachedGameObject, false);
				}
				else
				{
					GlobalFunction.SetActiveCarefully(MainInfo_AtkPanel.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_AtkNone.cachedGameObject, true);
				}
				RefreshContent(EContentType.MainInfoGeneral);
				RefreshContent(EContentType.MainInfoDFSkill);
				RefreshContent(EContentType.MainInfoAtk);
				break;
			case ESelectStatus.Empty:
				GlobalFunction.SetActiveCarefully(GeneralInfoPanel.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(MainInfoPanel.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Label_GeneralInfo_NoSkill.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_MainInfo_line.cachedGameObject, true);
				if (Main.SaveData.GeneralBag.HasDefGeneral)
				{
					GlobalFunction.SetActiveCarefully(MainInfo_DFSkillPanel.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_Name.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_LV.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Sprite_MainInfo_IconClass.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Sprite_MainInfo_Icon.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Sprite_MainInfo_IconSD.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_None.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_DFSkill_None.cachedGameObject, false);
				}
				else
				{
					GlobalFunction.SetActiveCarefully(MainInfo_DFSkillPanel.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_DFSkill_None.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_None.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_LV.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_Name.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Sprite_MainInfo_IconClass.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Sprite_MainInfo_Icon.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Sprite_MainInfo_IconSD.cachedGameObject, false);
				}
				if (Main.SaveData.GeneralBag.HasAtkGeneral())
				{
					GlobalFunction.SetActiveCarefully(MainInfo_AtkPanel.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_AtkNone.cachedGameObject, false);
				}
				else
				{
					GlobalFunction.SetActiveCarefully(MainInfo_AtkPanel.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Label_MainInfo_AtkNone.cachedGameObject, true);
				}
				RefreshContent(EContentType.MainInfoGeneral);
				RefreshContent(EContentType.MainInfoDFSkill);
				RefreshContent(EContentType.MainInfoAtk);
				break;
			// This branch indexes GeneralS with SelectedGeneralContentView.Index, so a General
			// status needs a selected view whose index is valid in the bag.
			case ESelectStatus.General:
				GlobalFunction.SetActiveCarefully(GeneralInfoPanel.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(MainInfoPanel.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_MainInfo_line.cachedGameObject, false);
				// A general at ClassLevel 5 shows the no-skill label, and the natural-skill sprite
				// and label parent are hidden. Every other class level shows them.
				if (Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].ClassLevel == 5)
				{
					GlobalFunction.SetActiveCarefully(Label_GeneralInfo_NoSkill.cachedGameObject, true);
					GlobalFunction.SetActiveCarefully(Sprite_GeneralInfo_NaturalSkills.cachedGameObject, false);
					// The label's parent object is toggled with a plain SetActive rather than
					// SetActiveCarefully.
					Label_GeneralInfo_NaturalSkills.gameObject.transform.parent.gameObject.SetActive(false);
				}
				else
				{
					GlobalFunction.SetActiveCarefully(Label_GeneralInfo_NoSkill.cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(Sprite_GeneralInfo_NaturalSkills.cachedGameObject, true);
					Label_GeneralInfo_NaturalSkills.gameObject.transform.parent.gameObject.SetActive(true);
				}
				RefreshContent(EContentType.GeneralInfoGeneral);
				RefreshContent(EContentType.GeneralInfoAttribute);
				RefreshContent(EContentType.GeneralInfoSkill);
				break;
			}
			// The parent of MainInfoPanel holds both info panels. It is switched on here and off
			// in the other tabs, so one call hides both.
			GlobalFunction.SetActiveCarefully(MainInfoPanel.cachedTransform.parent.gameObject, true);
			GlobalFunction.SetActiveCarefully(UpgradePanel.cachedGameObject, false);
			GlobalFunction.SetActiveCarefully(MixturePanel.cachedGameObject, false);
			break;
		case ETabType.Upgrade:
			Sprite_TabInfo.color = GreySkinColor;
			Sprite_TabUpgrade.color = SkinColor;
			Sprite_TabMixture.color = GreySkinColor;
			Sprite_TabInfo.depth = Sprite_InfoBG.depth - 1;
			// Same depth scheme as above, with Upgrade raised above the background.
			Sprite_TabUpgrade.depth = Sprite_InfoBG.depth + 1;
			Sprite_TabMixture.depth = Sprite_InfoBG.depth - 2;
			Label_TabInfo.color = GreyColor;
			Label_TabUpgrade.color = BlackColor;
			Label_TabMixture.color = GreyColor;
			GlobalFunction.SetActiveCarefully(MainInfoPanel.cachedTransform.parent.gameObject, false);
			GlobalFunction.SetActiveCarefully(UpgradePanel.cachedGameObject, true);
			GlobalFunction.SetActiveCarefully(MixturePanel.cachedGameObject, false);
			GlobalFunction.SetActiveCarefully(Label_Upgrade_NoneFunction.cachedGameObject, false);
			switch (SelectStatus)
			{
			// With no general chosen, every portrait, explanation and material widget of the
			// upgrade panel is hidden and only the no-general label shows.
			case ESelectStatus.Unselected:
				GlobalFunction.SetActiveCarefully(Label_Upgrade_NoGeneral.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Icon.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_IconSD.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Name.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_LV.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Explanation_General1_LV.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Explanation_General1_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Explanation_General1.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Explanation_General2_LV.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Explanation_General2_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Explanation_General2.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material1.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material1_Plus.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material1_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Material1_LvNeed.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material2.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material2_Plus.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material2_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Material2_LvNeed.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material3.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material3_Plus.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material3_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Material3_LvNeed.cachedGameObject, false);
				break;
			case ESelectStatus.Empty:
				GlobalFunction.SetActiveCarefully(Label_Upgrade_NoGeneral.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Icon.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_IconSD.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Name.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_LV.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Explanation_General1_LV.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Explanation_General1_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Explanation_General1.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Explanation_General2_LV.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Explanation_General2_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Explanation_General2.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material1.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material1_Plus.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material1_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Material1_LvNeed.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material2.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material2_Plus.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material2_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Material2_LvNeed.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material3.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material3_Plus.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Material3_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Material3_LvNeed.cachedGameObject, false);
				break;
			// Only the general and explanation widgets are switched on here. The material slots
			// keep whatever state they had and are left to the UpgradeMaterial refresh below.
			case ESelectStatus.General:
				GlobalFunction.SetActiveCarefully(Label_Upgrade_NoGeneral.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Class.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Icon.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_IconSD.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Name.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_LV.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Explanation_General1_LV.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Explanation_General1_Class.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Explanation_General1.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Label_Upgrade_Explanation_General2_LV.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Explanation_General2_Class.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Upgrade_Explanation_General2.cachedGameObject, true);
				break;
			}
			RefreshContent(EContentType.UpgradeGeneral);
			RefreshContent(EContentType.UpgradeMaterial);
			break;
		case ETabType.Mixture:
			Sprite_TabInfo.color = GreySkinColor;
			Sprite_TabUpgrade.color = GreySkinColor;
			Sprite_TabMixture.color = SkinColor;
			Sprite_TabInfo.depth = Sprite_InfoBG.depth - 1;
			Sprite_TabUpgrade.depth = Sprite_InfoBG.depth - 2;
			Sprite_TabMixture.depth = Sprite_InfoBG.depth + 1;
			Label_TabInfo.color = GreyColor;
			Label_TabUpgrade.color = GreyColor;
			Label_TabMixture.color = BlackColor;
			GlobalFunction.SetActiveCarefully(MainInfoPanel.cachedTransform.parent.gameObject, false);
			GlobalFunction.SetActiveCarefully(UpgradePanel.cachedGameObject, false);
			GlobalFunction.SetActiveCarefully(MixturePanel.cachedGameObject, true);
			// InitMixtureUI must run before the SelectStatus switch. It greys Sprite_Mixture_L,
			// and the General case later sets it back to white.
			InitMixtureUI();
			SetupMixtureBG();
			GlobalFunction.SetActiveCarefully(Label_Mixture_LvMaxHint.cachedGameObject, false);
			// The exp amount and the old/new level preview only show when at least one material is
			// placed in Materials.
			if (Materials.Count > 0)
			{
				GlobalFunction.SetActiveCarefully(Label_Mixture_ExpTitle.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Label_Mixture_Exp.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Line.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Label_Mixture_OldLV.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Point.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Label_Mixture_NewLV.cachedGameObject, true);
			}
			else
			{
				GlobalFunction.SetActiveCarefully(Label_Mixture_ExpTitle.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Mixture_Exp.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Line.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Mixture_OldLV.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Point.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Mixture_NewLV.cachedGameObject, false);
			}
			switch (SelectStatus)
			{
			// Unselected shows the plus marker on all five material slots. Empty and General leave
			// the markers unchanged.
			case ESelectStatus.Unselected:
				GlobalFunction.SetActiveCarefully(Label_Mixture_NoGeneral.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Icon.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_IconSD.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Mixture_Name.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Mixture_LV.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Material1_Plus.gameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Material2_Plus.gameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Material3_Plus.gameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Material4_Plus.gameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Material5_Plus.gameObject, true);
				break;
			case ESelectStatus.Empty:
				GlobalFunction.SetActiveCarefully(Label_Mixture_NoGeneral.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Class.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Icon.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_IconSD.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Mixture_Name.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Label_Mixture_LV.cachedGameObject, false);
				// Empty zeroes the bar level text, which InitMixtureUI has already set to 0.
				Label_Mixture_BarLV.text = "0";
				break;
			case ESelectStatus.General:
				GlobalFunction.SetActiveCarefully(Label_Mixture_NoGeneral.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Class.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_Icon.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Mixture_IconSD.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Label_Mixture_Name.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Label_Mixture_LV.cachedGameObject, true);
				// The shop button is hidden for a general at ClassLevel 5 or one whose Lv has
				// reached MaxLv, since that general cannot gain more levels.
				if (Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].ClassLevel == 5 || Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].Lv >= Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].MaxLv)
				{
					GlobalFunction.SetActiveCarefully(Btn_Mixture_ShopDelegate.gameObject, false);
				}
				else
				{
					GlobalFunction.SetActiveCarefully(Btn_Mixture_ShopDelegate.gameObject, true);
				}
				Sprite_Mixture_L.color = Color.white;
				break;
			}
			RefreshContent(EContentType.MixtureBase);
			RefreshContent(EContentType.MixtureMaterial);
			break;
		}
	}

	/// <summary>
	/// Puts the mixture panel into a neutral state: zeroed labels and button tags, greyed portrait
	/// and gold backgrounds. The slider alone reflects the selected general's current progress.
	/// </summary>
	private void InitMixtureUI()
	{
		Btn_Mixture_RDelegate.Tag = 0;
		Btn_Mixture_LDelegate.Tag = 0;
		Label_Mixture_BarLV.text = $"{0}";
		Label_Mixture_MaxLv.text = $"最大 Lv.{0}";
		if (SelectedGeneralContentView != null)
		{
			RDBGeneralSpace rDBGeneralSpace = Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index];
			// Progress is Exp / (NextExp + Exp), so NextExp here is the experience still missing.
			// For example, Exp 30 and NextExp 70 give 0.3. A NextExp of 0 fills the bar
			// completely, which also avoids dividing by zero.
			Sld_Bar_Mixture.sliderValue = ((rDBGeneralSpace.NextExp != 0) ? ((float)rDBGeneralSpace.Exp / (float)(rDBGeneralSpace.NextExp + rDBGeneralSpace.Exp)) : 1f);
		}
		else
		{
			Sld_Bar_Mixture.sliderValue = 0f;
		}
		Label_Mixture_NextExp.text = $"下一個等級 {0}";
		Sprite_Mixture_L.color = GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
		Sprite_Mixture_R.color = GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
		Sprite_Mixture_R_Gold.color = GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
		InitMixtureUI_ExpAndGold();
	}

	/// <summary>
	/// Clears only the exp and gold amounts, leaving the rest of the mixture panel as it is.
	/// </summary>
	private void InitMixtureUI_ExpAndGold()
	{
		Label_Mixture_Exp.text = $"{0}";
		Label_Mixture_R_Gold.text = $"{0}";
	}

	/// <summary>
	/// Starts a new UpdateMixtureLv coroutine every frame. Most of these end at once because
	/// bFlashMixtureLv is false.
	/// </summary>
	public void Update()
	{
		StartCoroutine(UpdateMixtureLv());
	}

	/// <summary>
	/// While the flash flag is set, every coroutine started during that time waits to the end of
	/// the frame plus 0.15 s. Each then un-hovers the label and clears the flag. The flash
	/// therefore lasts about 0.15 s after the level-up frame, and the later coroutines repeat the
	/// same reset.
	/// </summary>
	private IEnumerator UpdateMixtureLv()
	{
		if (bFlashMixtureLv)
		{
			if (bFlashMixtureLv)
			{
				yield return new WaitForEndOfFrame();
			}
			yield return new WaitForSeconds(0.15f);
			IsMixtureLvOnHover(false);
			bFlashMixtureLv = false;
		}
	}

	/// <summary>
	/// Only true sets bFlashMixtureLv. False forwards to the label but does not clear the flag;
	/// UpdateMixtureLv clears it after the un-hover.
	/// </summary>
	private void IsMixtureLvOnHover(bool bOnHover)
	{
		if (bOnHover)
		{
			bFlashMixtureLv = true;
		}
		Label_Mixture_LV_Scale.OnHover(bOnHover);
	}

	/// <summary>
	/// Runs in fixed steps. Attribute animations advance every step, while the exp animation is
	/// throttled to one tick per 0.05 s of Time.time.
	/// </summary>
	public void FixedUpdate()
	{
		for (int i = 0; i < _GeneralAttributeContents.Count; i++)
		{
			_GeneralAttributeContents[i].AnimationUpdate();
		}
		// The check runs once the scheduled time has been reached. Setting the next time from the
		// current Time.time, not the previous schedule, means missed ticks are skipped rather than
		// caught up.
		if (!(UpdateTimeExpAnimation > Time.time))
		{
			UpdateTimeExpAnimation = Time.time + 0.05f;
			UpdateExpAnimation();
			// The morale check is nested inside the exp throttle. It is only tested on exp ticks
			// and runs at most once per second.
			if (!(UpdateTime > Time.time))
			{
				UpdateTime = Time.time + 1f;
				UpdateMoraleTime();
			}
		}
	}

	/// <summary>
	/// Ends a mixture animation by storing the animated target general in the bag. The event-style
	/// parameters are unused, and UpdateExpAnimation passes nulls.
	/// </summary>
	public void OnTerminateMixtureAnimation(object sender, object e)
	{
		// The tutorial condition is evaluated first, while CurMixtureAni still holds DestGeneral
		// and before Clear runs. It needs DestGeneral.Lv at or above parameter 76's N2 and the
		// mixture tab open.
		bool num = CurMixtureAni.DestGeneral.Lv >= Main.TableManager.GetParm(76).N2 && CurrentTab == ETabType.Mixture;
		// The slot at the general's ServerIndex is first replaced by an empty RDBGeneralSpace, and
		// AddGeneral then puts DestGeneral back at that index.
		Main.SaveData.GeneralBag.GeneralS[CurMixtureAni.DestGeneral.ServerIndex] = new RDBGeneralSpace();
		Main.SaveData.GeneralBag.AddGeneral(CurMixtureAni.DestGeneral, CurMixtureAni.DestGeneral.ServerIndex);
		CurMixtureAni.Clear();
		// Redraws the screen through the parameterless UpdateContent overload on the UIManager's
		// general screen, after the animation state is cleared.
		Main.UIManager.UIGeneral.UpdateContent();
		// If tutorial step 131 applies, the screen switches to the main tab and the step is marked
		// done.
		if (num && Main.BeginerManager.BeginerCheck(131))
		{
			On_TabClick(ETabType.Main);
			Main.BeginerManager.BeginerDo(131, true);
		}
	}

	/// <summary>
	/// Advances the mixture animation by one tick. Ticks come from FixedUpdate about every 0.05 s,
	/// and nothing happens unless CurWorkType is set.
	/// </summary>
	private void UpdateExpAnimation()
	{
		if (!CurMixtureAni.CurWorkType)
		{
			return;
		}
		RParm parm = Main.TableManager.GetParm(76);
		// Finishes once the animated general has matched the target in both level and experience.
		if (CurMixtureAni.CurGeneral.Lv >= CurMixtureAni.DestGeneral.Lv && CurMixtureAni.CurGeneral.Exp >= CurMixtureAni.DestGeneral.Exp)
		{
			OnTerminateMixtureAnimation(null, null);
			return;
		}
		// N1 of parameter 76 caps the level. Reaching it ends the animation even if DestGeneral's
		// level and experience have not been met.
		if (CurMixtureAni.CurGeneral.Lv >= parm.N1)
		{
			OnTerminateMixtureAnimation(null, null);
			return;
		}
		// Each tick adds 1/30 of the current level's requirement. For example, CurLvNeedExp 300
		// gives a step of 10, so a level from 0 exp takes 30 ticks, about 1.5 s.
		float num = (float)CurMixtureAni.CurGeneral.Exp + (float)CurMixtureAni.CurGeneral.CurLvNeedExp / 30f;
		bool flag = false;
		// On a level-up the sound and light effect play at the portrait, and the level label
		// flashes. Exp restarts at 0, so any overflow beyond the requirement is dropped from the
		// animation.
		if (num >= (float)CurMixtureAni.CurGeneral.CurLvNeedExp)
		{
			Main.SoundManager.PlaySound(8);
			RenderLight renderLight = Main.RenderManager.ShowUILightObject(109, 1, Sprite_Mixture_Icon.transform.parent.gameObject, Sprite_Mixture_Icon.transform.parent.transform.position, Sprite_Mixture_Icon.transform.parent.transform.position, 0);
			// The effect's parent is moved 10 units back along z in local space.
			renderLight.ParticleObj.transform.parent.localPosition += new Vector3(0, 0, -10);
			IsMixtureLvOnHover(true);
			CurMixtureAni.CurGeneral.Exp = 0;
			CurMixtureAni.CurGeneral.Lv++;
			// The level label is rewritten with the general's TotalPlus appended in red markup.
			GlobalFunction.SetGeneralLv(Label_Mixture_LV, CurMixtureAni.CurGeneral.ClassLevel, CurMixtureAni.CurGeneral.Lv, false, string.Format("[FF0000](+{0})[-]", CurMixtureAni.CurGeneral.TotalPlus.ToString()));
			flag = true;
		}
		// A level-up may have just reached the cap. In that case the bar is shown full before the
		// animation ends.
		if (CurMixtureAni.CurGeneral.Lv >= parm.N1)
		{
			SetupMixtureBaseInfo(CurMixtureAni.CurGeneral);
			Sld_Bar_Mixture.sliderValue = 1f;
			OnTerminateMixtureAnimation(null, null);
		}
		else
		{
			// Experience is stored only when no level-up happened, so the reset to 0 above is
			// kept. Convert.ToInt32 rounds the fractional sum to the nearest integer, with halves
			// going to the even neighbour.
			if (!flag)
			{
				CurMixtureAni.CurGeneral.Exp = Convert.ToInt32(num);
			}
			SetupMixtureBaseInfo(CurMixtureAni.CurGeneral);
			// The bar shows Exp / CurLvNeedExp, for example 120 / 300 = 0.4. A requirement of 0
			// shows a full bar.
			Sld_Bar_Mixture.sliderValue = ((CurMixtureAni.CurGeneral.CurLvNeedExp != 0) ? ((float)CurMixtureAni.CurGeneral.Exp / (float)CurMixtureAni.CurGeneral.CurLvNeedExp) : 1f);
		}
	}

	/// <summary>
	/// Updates the morale display and regenerates one point per hour up to 3. The next gain time is
	/// AddMoraleTime plus one hour, computed before any change below.
	/// </summary>
	private void UpdateMoraleTime()
	{
		DateTime dateTime = Main.SaveData.GeneralBag.AddMoraleTime.AddHours(1.0);
		// At or above the cap of 3, the regeneration timer is cleared to DateTime.MinValue and no
		// countdown is shown.
		if (Main.SaveData.GeneralBag.Morale >= 3)
		{
			Main.SaveData.GeneralBag.AddMoraleTime = DateTime.MinValue;
			// The byte cast only formats the cap, so the text reads like "2/3".
			Label_MoraleCount.text = $"{Main.SaveData.GeneralBag.Morale}/{(byte)3}";
			Label_MoraleUpdateTime.text = string.Empty;
		}
		else
		{
			Label_MoraleCount.text = $"{Main.SaveData.GeneralBag.Morale}/{(byte)3}";
			Label_MoraleUpdateTime.text = $"({GlobalFunction.DateTimeToTimeGapString6(GlobalFunction.ServerDateTime, dateTime)})";
			// Once one second or less is left until the next gain, morale increases by one.
			// AddMoraleTime then moves forward by exactly one hour rather than to the current
			// time, so the following hour is counted from the previous gain.
			if (GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, dateTime) <= 1)
			{
				Main.SaveData.GeneralBag.Morale++;
				Main.SaveData.GeneralBag.AddMoraleTime = Main.SaveData.GeneralBag.AddMoraleTime.AddHours(1.0);
			}
		}
		// The morale plus button is shown only while morale is below the cap of 3.
		GlobalFunction.SetActiveCarefully(Btn_MoralePlusDelegate.gameObject, Main.SaveData.GeneralBag.Morale < 3);
	}
}
