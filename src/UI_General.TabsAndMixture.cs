using System;
using System.Collections.Generic;
using UnityEngine;

public sealed partial class UI_General : UIBase
{
	/// trigger when one of the three tab buttons clicked (the Tag is the ETabType)
	private void OnTabClick(System.Object sender, System.Object e)
	{
        Main.SoundManager.PlaySound(7);

		UIButtonDelegate tab = sender as UIButtonDelegate;
		if (tab == null)  return;
        if (IsLocked) return;

		On_TabClick((ETabType)tab.Tag);
	}

	public void On_TabClick(ETabType tabType)
	{
		CurrentTab = tabType;
		UpdateContent(tabType);
	}

	/// Opens the screen on the strengthen (mixture) tab, as the store's general button does.
	public void OpenMixtureTab()
	{
		On_TabClick(ETabType.Mixture);
	}

	/// Rebuilds the general list and the current tab, the selection staying on the same bag index.
	public void UpdateContent()
	{
		ushort index = SelectedGeneralContentView != null ? SelectedGeneralContentView.Index : (ushort)0;
		RefreshContent(EContentType.General);
		if (SelectedGeneralContentView != null)
			SelectedGeneralContentView = GetGeneralsContent(index);
		UpdateContent(CurrentTab);
	}

	/// Switches to one tab and rebuilds it, as a reply that changed the general asks: the grids
	/// show the bag again (an evolution took the materials and changed the general), the
	/// selection staying on the same bag index.
	public void SpecifyUpdateContent(ETabType tabType)
	{
		ushort index = SelectedGeneralContentView.Index;
		RefreshContent(EContentType.General);
		RefreshContent(EContentType.GeneralLeader);
		SelectedGeneralContentView = GetGeneralsContent(index);
		On_TabClick(tabType);
	}

	/// Plays the strengthen animation from the general before the reply to the general after it;
	/// OnTerminateMixtureAnimation puts the result in the bag when it ends.
	public void RunStrengthenAnimation(RDBGeneralSpace org, RDBGeneralSpace dest)
	{
		CurMixtureAni.Init();
		CurMixtureAni.CurWorkType = true;
		CurMixtureAni.CurGeneral = org.CopySelf(false);
		CurMixtureAni.DestGeneral = dest.CopySelf(false);
		// The general after it keeps the slot of the one before, as a strengthen's reply gives it.
		CurMixtureAni.DestGeneral.SetServerIdx(org.ServerIndex);
	}

	private void UpdateResources()
	{
		RubyNumber.text = Main.SaveData.Gold.ToString();
		FoodNumber.text = Main.SaveData.Food.ToString();
		StoneNumber.text = Main.SaveData.Stone.ToString();
	}

	/// Scrolls the general list so that the general at this bag index is in view.
	private void FocusGeneral(ushort index)
	{
		int count = 0;
		int pos = -1;
		for (int i = 0; i < _GeneralContents.Count; i++)
		{
			if (!_GeneralContents[i].root.activeSelf)  continue;
			if (_GeneralContents[i].Index == index)  pos = count;
			count++;
		}
		if (pos < 0)  return;
		GeneralPanel_Draggable.SetDragAmount(0f, count > 1 ? (float)pos / (count - 1) : 0f, false);
	}

	/// Filled material slots get a white background, empty ones the grey one.
	private void SetupMixtureBG()
	{
		UISprite[] bgs = { Sprite_Mixture_Material1_BG, Sprite_Mixture_Material2_BG, Sprite_Mixture_Material3_BG, Sprite_Mixture_Material4_BG, Sprite_Mixture_Material5_BG };
		for (int i = 0; i < bgs.Length; i++)
		{
			bgs[i].color = i < Materials.Count ? Color.white : GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
		}
	}

	/// trigger when information's right button clicked: an attacker goes to rest, any other
	/// general joins the attack team in its first empty slot
	private void OnGeneralInfoRightClick(System.Object sender, System.Object e)
	{
        Main.SoundManager.PlaySound(7);

		if(sender == null)  return;
        if (IsLocked) return;
		if (SelectStatus != ESelectStatus.General)  return;
		// leader can not be reinforced
		if (Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].ClassLevel == 5) return;

		var atkG = new ushort[Main.SaveData.GeneralBag.AtkGeneral.Length];
        Array.Copy(Main.SaveData.GeneralBag.AtkGeneral, atkG, Main.SaveData.GeneralBag.AtkGeneral.Length);

		if (Main.SaveData.GeneralBag.GetGeneralStatus(SelectedGeneralContentView.Index) == EGeneralStatus.Atk)
		{
			// The attack team is kept packed, as in OnGeneralInfoLeftClick.
			int j = 0;
			for (int i = 0; i < atkG.Length; i++)
			{
				if (atkG[i] != SelectedGeneralContentView.Index)  atkG[j++] = atkG[i];
			}
			for (; j < atkG.Length; j++)  atkG[j] = 0;
			Main.NetManage.SendMsg_016_003(atkG, Main.SaveData.GeneralBag.DefGeneral);
			return;
		}

		for (ushort i = 0; i < atkG.Length; i++)
		{
			if (atkG[i] == 0)
			{
				OnChangeGeneralClick(i);
				// Tutorial step 114 points at this button: the general sent to attack finishes it
				// (flag 268), and step 115 points at the attack slot it took.
				if (Main.BeginerManager.BeginerCheck(114))
					Main.BeginerManager.BeginerFinish(114);
				if (Main.BeginerManager.BeginerCheck(115))
					Main.BeginerManager.BeginerDo(115, true);
				return;
			}
		}
	}

	/// trigger when information's awoken button clicked: the message box shows the awakening
	private void OnGeneralAwokenClick(System.Object sender, System.Object e)
	{
        Main.SoundManager.PlaySound(7);

		if(sender == null)  return;
        if (IsLocked) return;
		if (SelectStatus != ESelectStatus.General)  return;
		if (Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].ClassLevel == 5) return;

		Main.UIManager.ShowGameUI((int)UI_NUM.UI_MESSAGE_BOX);
		Main.UIManager.UIMessageBox.SetupKakuseiUI(Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index], true);
	}

	/// trigger when upgrade's evolve button clicked: sends the evolution (reply kind 2) once the
	/// materials make it legal
	private void OnUpgradeStrengthenClick(System.Object sender, System.Object e)
	{
        Main.SoundManager.PlaySound(7);

		if(sender == null)  return;
        if (IsLocked) return;
		if (!CheckLegal())  return;

		ushort[] materials = new ushort[Materials.Count];
		for (int i = 0; i < Materials.Count; i++)
			materials[i] = (ushort)Main.SaveData.GeneralBag.GeneralS[Materials[i]].ServerIndex;
		Main.NetManage.SendMsg_016_002_002(2, (ushort)Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].ServerIndex, materials);
	}

	/// trigger when mixture's auto button clicked: fills the empty material slots with resting
	/// generals, lowest level first
	private void OnAutoSelectMixture(System.Object sender, System.Object e)
	{
        Main.SoundManager.PlaySound(7);

		if(sender == null)  return;
        if (IsLocked) return;
		if (SelectStatus != ESelectStatus.General)  return;

		var bag = Main.SaveData.GeneralBag;
		List<ushort> candidates = new List<ushort>();
		for (ushort i = 0; i < bag.GeneralS.Length; i++)
		{
			if (i == SelectedGeneralContentView.Index || Materials.Contains(i))  continue;
			if (!bag.GeneralS[i].HasGeneral || bag.GeneralS[i].SkipAutoSelect || bag.GeneralS[i].ClassLevel == 5)  continue;
			if (bag.GetGeneralStatus(i) != EGeneralStatus.Rest)  continue;
			candidates.Add(i);
		}
		candidates.Sort((a, b) => bag.GeneralS[a].Lv.CompareTo(bag.GeneralS[b].Lv));
		for (int i = 0; i < candidates.Count && Materials.Count < _MixtureMaterialContents.Count; i++)
		{
			Materials.Add(candidates[i]);
		}
		UpdateContent(CurrentTab);
	}

	/// trigger when mixture's send button clicked (Tag 1 once materials are set): sends the
	/// strengthen (reply kind 1)
	private void OnSendMixture(System.Object sender, System.Object e)
	{
        Main.SoundManager.PlaySound(7);

		if(sender == null)  return;
        if (IsLocked) return;
		if (Btn_Mixture_RDelegate.Tag != 1 || CurMixtureAni.CurWorkType)  return;

		ushort[] materials = new ushort[Materials.Count];
		for (int i = 0; i < Materials.Count; i++)
			materials[i] = (ushort)Main.SaveData.GeneralBag.GeneralS[Materials[i]].ServerIndex;
		Main.NetManage.SendMsg_016_002_002(1, (ushort)Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].ServerIndex, materials);
	}

	/// trigger when mixture's shop button clicked
	private void OnShopClick(System.Object sender, System.Object e)
	{
        Main.SoundManager.PlaySound(7);

		if(sender == null)  return;
        if (IsLocked) return;

		Main.UIManager.ShowGameUI((int)UI_NUM.UI_ONLINESTORE);
	}
}
