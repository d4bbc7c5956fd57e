/*
 * Builds and drives the general-management window: Awake wires component links and runs Init,
 * which records child component names, hides template entries, binds click handlers and sets fixed
 * label text. The two Open overloads refresh morale, resources and the current tab, and the two
 * Close overloads drop the selection unless UI 75 opens next. Selection lives in
 * SelectedGeneralContentView, SelectStatus and Materials, and most handlers read them before
 * opening UI 75 in a mode set through UI_GeneralCommon.SetContentType. Team edits work on a copy
 * of the saved attack list and send the result with SendMsg_016_003.
 */
using UnityEngine;
using System.Collections;
using System;

public sealed partial class UI_General : UIBase
{
	//-----------------------------------------------------------------	
	#region MonoBehaviour

	/// initialize method
	public void Awake()
	{
		// StartComponentLinks runs before Init because Init reads the linked fields (grids,
		// delegates, labels) straight away.
		StartComponentLinks();
		Init();
	}
	#endregion

	//-----------------------------------------------------------------
	#region Main methods

	/// basic setup
	private void Init()
	{
		// Resets the local transform so the window sits at its parent's origin however it was
		// instantiated.
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;

		// Any failure during setup is logged against this object and the window is closed, so a
		// half-built window does not stay open.
		try
		{
			// general setting
			SetupComponentNames(EContentType.General);
			SetupComponentNames(EContentType.GeneralLeader);

			SetupComponentNames(EContentType.MainInfoDFSkill);
			SetupComponentNames(EContentType.MainInfoAtk);
			SetupComponentNames(EContentType.GeneralInfoAttribute);
			SetupComponentNames(EContentType.GeneralInfoSkill);

			IsMixtureLvOnHover(false);

			// mark first general and leader's content
            _firstGeneralContent = GeneralGrid.transform.FindChild(Name_General_Root).gameObject;
            // Each grid's first child, found by its root name, is kept as a template entry; a
            // missing child makes FindChild or Find return null, and the .gameObject access then
            // throws into the catch below.
            _firstGeneralLeaderContent = GeneralLeaderGrid.transform.FindChild(Name_GeneralLeader_Root).gameObject;
            _firstMainInfoDFSkillContent = MainInfo_DFSkillGrid.transform.FindChild(Name_MainInfo_DFSkillContent_Root).gameObject;
            _firstMainInfoAtkGridContent = MainInfo_AtkGrid.transform.Find(Name_MainInfo_AtkContent_Root).gameObject;
            _firstGeneralInfoAttributeContent = GeneralInfo_AttributeGrid.transform.Find(Name_GeneralInfo_AttributeContent_Root).gameObject;
            _firstGeneralInfoSkillContent = GeneralInfo_SkillGrid.transform.Find(Name_GeneralInfo_SkillContent_Root).gameObject;

			// hide them because we only need their copy
            GlobalFunction.SetActiveCarefully(_firstGeneralContent, false);
            // Hiding a template keeps it out of the visible grid while it stays available for use.
            GlobalFunction.SetActiveCarefully(_firstGeneralLeaderContent, false);
            GlobalFunction.SetActiveCarefully(_firstMainInfoDFSkillContent, false);
            GlobalFunction.SetActiveCarefully(_firstMainInfoAtkGridContent, false);
            GlobalFunction.SetActiveCarefully(_firstGeneralInfoAttributeContent, false);
            GlobalFunction.SetActiveCarefully(_firstGeneralInfoSkillContent, false);

			// prepare button handler
			BackButtonDelegate.OnClick_Event = OnCloseClick;
			// Pressing the background sprite closes the window just as the back button does.
			SSprite_BG_Delegate.OnPress_Event = OnCloseClick;
			Btn_MoralePlusDelegate.OnClick_Event = OnMoralePlusClick;
			Btn_BagPlusDelegate.OnClick_Event = OnBagPlusClick;
			Btn_MainInfo_SellDelegate.OnClick_Event = OnSellClick;
			Btn_GeneralInfo_NaturalSkills_ExplainDelegate.OnClick_Event = OnNaturalSkillsExplainClick;
			Btn_GeneralInfo_LeftDelegate.OnClick_Event = OnGeneralInfoLeftClick;
			Btn_GeneralInfo_RightDelegate.OnClick_Event = OnGeneralInfoRightClick;
			Btn_GeneralInfo_AwokenDelegate.OnClick_Event = OnGeneralAwokenClick;
			Btn_Upgrade_StrengthenDelegate.OnClick_Event = OnUpgradeStrengthenClick; //升級下方的進化button╮(╯▽╰)╭
			Btn_Mixture_LDelegate.OnClick_Event = OnAutoSelectMixture;
			Btn_Mixture_RDelegate.OnClick_Event = OnSendMixture;
            Btn_Mixture_ShopDelegate.OnClick_Event = OnShopClick;
            
			// The Tag carries the ETabType value, so the three tab buttons can share the single
			// OnTabClick handler.
			Btn_TabInfoDelegate.Tag = (int)ETabType.Main;
			Btn_TabUpgradeDelegate.Tag = (int)ETabType.Upgrade;
			Btn_TabMixtureDelegate.Tag = (int)ETabType.Mixture;
			Btn_TabInfoDelegate.OnClick_Event = OnTabClick;
			Btn_TabUpgradeDelegate.OnClick_Event = OnTabClick;
			Btn_TabMixtureDelegate.OnClick_Event = OnTabClick;
			
			// Main is the starting tab; Open and Close leave CurrentTab unchanged, so a later Open
			// shows whatever tab was last left.
			CurrentTab = ETabType.Main;
			
			// set default text
			Label_TabInfo.text = "資訊";
			Label_TabUpgrade.text = "進化";
			Label_TabMixture.text = "強化";
			
			Lbl_Title.text = "將領";
			
			GlobalFunction.SetSprite(Sprite_MainInfo_Defend, "AC009");
			GlobalFunction.SetSprite(Sprite_MainInfo_AtkTitle, "AC016");

			GlobalFunction.SetSprite(Sprite_MoraleBG, "ICON_055");
			Label_MoraleEnergy.text = "將領士氣";

			
			Label_GeneralInfo_Awoken.text = "覺醒";
			
			Label_MainInfo_None.text = "駐守將領";
			Label_MainInfo_Sell.text = "販賣將領";
			Label_MainInfo_Defend.text = "駐守將領";
			Label_MainInfo_DFSkill_None.text = "沒有技能";
			
			Label_MainInfo_AtkNone.text = "沒有出戰將領";
			Label_MainInfo_AtkTitle.text = "出戰將領";
			
			Label_Upgrade_Material_Title.text = "素材";
			Label_Upgrade_Explanation_Note.text = "隨機進化成一種";
            // The level shown here comes from table parameter 76 N2, the same level that
            // OnGeneralSkillClick checks before opening the skill view.
            Label_Upgrade_Strengthen_Note.text = string.Format("注意:Lv.{0}開啟的技能會保留，Lv1天生的技能會變化", Main.TableManager.GetParm(76).N2);
			Label_Upgrade_NoGeneral.text = "請選擇將領";
			Label_Upgrade_NoneFunction.text = "此將領無法進化";
			
			Label_Mixture_Material_Title.text = "素材";
			Label_Mixture_L.text = "自動放置";
            Label_Mixture_Shop.text = "商店";
			Label_Mixture_NoGeneral.text = "請選擇將領";
			Label_Mixture_ExpTitle.text = "經驗值";
			
			Label_GeneralInfo_NoSkill.text = "為經驗值將領.";
			Label_Mixture_LvMaxHint.text = "此將領等級已滿等無法進行強化";
		}
		catch (Exception ex)
		{
			// The exception is logged with this component as context so the console entry points
			// at the failing window.
			Debug.LogException(ex, this);
			Close();
		}
	}

    /// <summary>
    /// Sets the four flower sprites and the icon-name sprite of one panel back to plain white tint;
    /// only UpgradeGeneral, MixtureBase and MainInfoGeneral are handled, and any other type changes
    /// nothing.
    /// </summary>
    void InitGeneralBase( EContentType aType )
    {
        switch (aType)
        {
            case EContentType.UpgradeGeneral:
                Sprite_Upgrade_Flower1.color = Color.white;
                Sprite_Upgrade_Flower2.color = Color.white;
                Sprite_Upgrade_Flower3.color = Color.white;
                Sprite_Upgrade_Flower4.color = Color.white;
                Sprite_Upgrade_IconName.color = Color.white;
                break;
            case EContentType.MixtureBase:
                Sprite_Mixture_Flower1.color = Color.white;
                Sprite_Mixture_Flower2.color = Color.white;
                Sprite_Mixture_Flower3.color = Color.white;
                Sprite_Mixture_Flower4.color = Color.white;
                Sprite_Mixture_IconName.color = Color.white;
                break;
            case EContentType.MainInfoGeneral:
                Sprite_MainInfo_Flower1.color = Color.white;
                Sprite_MainInfo_Flower2.color = Color.white;
                Sprite_MainInfo_Flower3.color = Color.white;
                Sprite_MainInfo_Flower4.color = Color.white;
                Sprite_MainInfo_IconName.color = Color.white;
                break;
        }
    }

	/// The open function (refresh the general and leader grid and the current tab)
    public override void Open()
    {
        // Unlike the animated overload, this one rebuilds the general and leader grids at once
        // because no open animation will finish to do it later.
        base.Open();
        CheckMoraleUI();
        UpdateResources();

        RefreshContent(EContentType.General);
        RefreshContent(EContentType.GeneralLeader);

        UpdateContent(CurrentTab);
    }

    /// <summary>
    /// With an animation the grid refresh is left to WhenAnimationFinish(Open), so only morale,
    /// resources and the current tab are updated here.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        CheckMoraleUI();
        UpdateResources();

        UpdateContent(CurrentTab);
    }

    private void CheckMoraleUI()
    {
        // Morale is capped at 3: at the cap the refill timer text is cleared and the plus button
        // is hidden.
        if (Main.SaveData.GeneralBag.Morale >= 3)
        {
            Label_MoraleUpdateTime.text = string.Empty;
            GlobalFunction.SetActiveCarefully(Btn_MoralePlusDelegate.gameObject, false);
        }

        // The bag-expand button is shown or hidden on every call, depending on whether the bag can
        // still grow.
        GlobalFunction.SetActiveCarefully(Btn_BagPlusDelegate.gameObject, GlobalFunction.CanExpandG_Bag());
    }

	/// The close function (reset the selection unless the edit window opens next)
	public override void Close()
	{
        // When the next animated UI is 75 the selection and chosen materials are kept, so that
        // window can still work on them.
        if( Main.UIManager.GetNextAnimationUINumber() != 75 )
        {
            switch (SelectStatus)
            {
                case ESelectStatus.Unselected:
                    break;

                case ESelectStatus.Empty:
                    // Tween_Reset returns the selected entry to its normal state before the
                    // reference is dropped; Empty and General need the same cleanup.
                    SelectedGeneralContentView.Tween_Reset();
                    SelectedGeneralContentView = null;
                    break;

                case ESelectStatus.General:
                    SelectedGeneralContentView.Tween_Reset();
                    SelectedGeneralContentView = null;
                    break;
            }

            // Materials is cleared together with the selection, so a reopened window starts with
            // no materials chosen.
            Materials.Clear();
        }

        base.Close();
	}

	public override void Close(UIButtonPlayAnimation AniPlayer)
	{
        if( Main.UIManager.GetNextAnimationUINumber() != 75 )
        {
            switch (SelectStatus)
            {
                case ESelectStatus.Unselected:
                    break;
                case ESelectStatus.Empty:
                    SelectedGeneralContentView.Tween_Reset();
                    SelectedGeneralContentView = null;
                    break;

                case ESelectStatus.General:
                    SelectedGeneralContentView.Tween_Reset();
                    SelectedGeneralContentView = null;
                    break;
            }

            Materials.Clear();
        }

        // Both grids are disabled only on the animated close path; the plain Close above leaves
        // them as they are.
        DisableContent(EContentType.General);
        DisableContent(EContentType.GeneralLeader);

        // While the game is restarting, the window closes without playing its close animation.
        if (Main.GameStatus == EGameStatus.ReStartGame) // to avoid Error
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }
	}
	#endregion

	//-----------------------------------------------------------------
    #region UI_Animation

    public override void WhenAnimationFinish( UI_AnimationStatus status )
    {
        // After the open animation ends, the grids are rebuilt and a kept selection zooms back in,
        // because the animated Open skipped both.
        base.WhenAnimationFinish(status);

        switch (status)
        {
            case UI_AnimationStatus.Open:
                RefreshContent(EContentType.General);
                RefreshContent(EContentType.GeneralLeader);
                if (SelectedGeneralContentView != null)
                {
                    SelectedGeneralContentView.Tween_ZoomIn();
                }
                // The tutorial check runs only once the window is fully open, with this window's
                // UI number.
                Main.BeginerManager.UiOpenCheck(74);
                break;
            case UI_AnimationStatus.Close:
                break;
        }
    }

    /// <summary>
    /// Coroutine that waits at least one end-of-frame, and then until the panel has widgets and
    /// either there are no general contents or the first one's root is active, then moves the
    /// draggable panel to its start position.
    /// </summary>
    public IEnumerator SetMount0()
    {
        var isRepeat = true;

        // isRepeat starts true, so the loop body always runs once even when widgets already exist.
        while (GeneralPanel.widgets.size <= 0 || isRepeat)
        {
            yield return new WaitForEndOfFrame();
            if (_GeneralContents.Count > 0)
            {
                if (_GeneralContents[0].root.activeSelf == true)
                {
                    isRepeat = false;
                }
            }
            else
            {
                isRepeat = false;
            }
        }
        GeneralPanel_Draggable.SetDragAmount(0f, 0f, false);
    }
    #endregion

	//-----------------------------------------------------------------
	#region Local methods

	/// Assign the name of its components
	private void SetupComponentNames (EContentType type)
	{
		// For each content type, the template components' names are written through out parameters
		// into the matching Name_ fields; content types not listed leave every field untouched.
		switch (type)
		{
			case EContentType.General:
				SetupComponentName(Btn_GeneralDelegate,       out Name_GeneralContent_Btn_General);
				SetupComponentName(Sprite_General,            out Name_GeneralContent_Sprite_General);
				SetupComponentName(Sprite_GeneralBG,          out Name_GeneralContent_Sprite_GeneralBG);
				SetupComponentName(Sprite_GeneralBG_SW,       out Name_GeneralContent_Sprite_GeneralBG_SW);
				SetupComponentName(Label_GeneralLV,           out Name_GeneralContent_Label_GeneralLV);
				break;
				
			case EContentType.GeneralLeader:
				SetupComponentName(Btn_GeneralLeaderDelegate,               out Name_GeneralContent_Btn_GeneralLeader);
				SetupComponentName(Sprite_GeneralLeader,                    out Name_GeneralContent_Sprite_GeneralLeader);
				SetupComponentName(Sprite_GeneralLeaderBG,                  out Name_GeneralContent_Sprite_GeneralLeaderBG);
				SetupComponentName(Sprite_GeneralLeaderStatus,              out Name_GeneralContent_Sprite_GeneralLeaderStatus);
				SetupComponentName(Sprite_GeneralLeaderStatusBg,            out Name_GeneralContent_Sprite_GeneralLeaderStatusBg);
				SetupComponentName(Label_GeneralLeaderLV,                   out Name_GeneralContent_Label_GeneralLeaderLV);
				break;
				
			case EContentType.MainInfoDFSkill:
				SetupComponentName(Label_MainInfo_DFSkill,     out Name_GeneralContent_Label_MainInfo_DFSkill);
				SetupComponentName(Sprite_MainInfo_DFSkill,    out Name_GeneralContent_Sprite_MainInfo_DFSkill);
				break;
				
			case EContentType.MainInfoAtk:
				SetupComponentName(Label_MainInfo_Atk,         out Name_GeneralContent_Label_MainInfo_Atk);
				SetupComponentName(Sprite_MainInfo_AtkClass,   out Name_GeneralContent_Sprite_MainInfo_AtkClass);
				break;
				
			case EContentType.GeneralInfoAttribute:
				SetupComponentName(Label_GeneralInfo_MainAttribute,     out Name_GeneralContent_Label_GeneralInfo_MainAttribute);
				SetupComponentName(Sprite_GeneralInfo_Attribute,        out Name_GeneralContent_Sprite_GeneralInfo_Attribute);
				SetupComponentName(Sprite_GeneralInfo_AttributeKind,    out Name_GeneralContent_Sprite_GeneralInfo_AttributeKind);
				SetupComponentName(Label_GeneralInfo_Attribute,         out Name_GeneralContent_Label_GeneralInfo_Attribute);
                SetupComponentName(Label_GeneralInfo_Attribute2, out Name_GeneralContent_Label_GeneralInfo_Attribute2);
				SetupComponentName(Sprite_GeneralInfo_UpArrow,          out Name_GeneralContent_Sprite_GeneralInfo_UpArrow);
				break;
				
			case EContentType.GeneralInfoSkill:
				SetupComponentName(Btn_GeneralInfo_SkillDelegate ,          out Name_GeneralContent_Btn_GeneralInfo_SkillDelegate);
                SetupComponentName(Label_GeneralInfo_Skill, out Name_GeneralContent_Label_GeneralInfo_Skill);
                SetupComponentName(Label_GeneralInfo_SkillForGeneral, out Name_GeneralContent_Label_GeneralInfo_SkillForGeneral);
				SetupComponentName(Sprite_GeneralInfo_SkillIcon,            out Name_GeneralContent_Sprite_GeneralInfo_SkillIcon);
				SetupComponentName(Sprite_GeneralInfo_SkillPlus,            out Name_GeneralContent_Sprite_GeneralInfo_SkillPlus);
				break;
		}
	}

	/// trigger when close button clicked
	private void OnCloseClick(System.Object sender, System.Object e)
	{
        // The click sound plays before the null and lock checks, so ignored clicks still give
        // feedback.
        Main.SoundManager.PlaySound(7);

		if (sender == null)  return;
        if (IsLocked) return;
        
		Main.UIManager.CloseGameUI(74);

        // Closing the window also ends the tutorial talk flag if it is showing, and advances
        // tutorial step 141 when it is pending.
        if (Main.BeginerManager.IsShowTalk88)
        {
            Main.BeginerManager.BeginerFinish(0);
            Main.BeginerManager.IsShowTalk88 = false;
        }

        if (Main.BeginerManager.BeginerCheck(141))
        {
            Main.BeginerManager.BeginerDo(141, false);
        }
	}

	//------
	
	/// trigger when general grid clicked
	private void OnGeneralClick(GeneralContentView e)
	{
        // Materials is cleared on every accepted click, so changing or dropping the selection
        // never keeps materials chosen for another general.
        Main.SoundManager.PlaySound(7);

		if(e == null)  return;
        if (IsLocked) return;
        
        Materials.Clear();
        
		// Three cases: nothing selected selects e; another entry selected moves the zoom to e; e
		// already selected deselects it.
		if (SelectedGeneralContentView == null) {
			e.Tween_ZoomIn();
			SelectedGeneralContentView = e;
		}
		else if ((object)SelectedGeneralContentView != e) {
			SelectedGeneralContentView.Tween_ZoomOut();
			e.Tween_ZoomIn();
			SelectedGeneralContentView = e;

            // Picking a different general jumps to the Info tab unless the tutorial has locked tab
            // changes; CurrentTab is set first so UpdateContent below draws the new tab.
            if (!Main.BeginerManager.IsLock)
			CurrentTab = ETabType.Info;
		}
		else {
			SelectedGeneralContentView.Tween_ZoomOut();
			SelectedGeneralContentView = null;
		}
			
		// Tutorial checks run after UpdateContent, so they see the refreshed tab and selection.
		UpdateContent(CurrentTab);
		
		if (CurrentTab == ETabType.Main || CurrentTab == ETabType.Info)
		{
			if (SelectedGeneralContentView != null)
			{
                if (Main.BeginerManager.BeginerCheck(114))
                {
                    Main.BeginerManager.BeginerDo(114, true);
                }
                else if (Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].Lv >= Main.TableManager.GetParm(76).N2)
				{
                    if (Main.BeginerManager.BeginerCheck(131))
                    {
                        Main.BeginerManager.BeginerDo(131, true);
                    }
				}
			}
		}
		else if (CurrentTab == ETabType.Mixture)
		{
            if (Main.BeginerManager.BeginerCheck(118, SelectedGeneralContentView))
            {
                Main.BeginerManager.BeginerDo(118, true, SelectedGeneralContentView);
            }
            else if (Main.BeginerManager.BeginerCheck(119, SelectedGeneralContentView))
            {
                Main.BeginerManager.BeginerDo(119, true, SelectedGeneralContentView);
            }
            else if (Main.BeginerManager.BeginerCheck(121))
            {
                Main.BeginerManager.BeginerDo(121, true);
            }
		}
	}

	/// trigger when any general leader clicked
	private void OnGeneralLeaderClick(GeneralContentView e)
	{
		// Null and locked clicks return without a sound; a sound plays only for empty slots and
		// deselection.
		if(e == null)  return;
        if (IsLocked) return;

		// first of all , find the content of certain leader
		var gc = GetGeneralsContent(e.Index);

		// if the content is null or just an empty slot , then do nothing
		if(gc == null)  return;
		// An empty leader slot gives click feedback but changes no selection.
		if (gc.isEmpty) {
            Main.SoundManager.PlaySound(7);
			return;
		}

		// if click on the same content , then the content would be right away selected (for units on the left side);
		// if click on the different content , then decide by the given condition
		if ((object)SelectedGeneralContentView == gc) {
            Main.SoundManager.PlaySound(7);
			SelectedGeneralContentView.Tween_ZoomOut();
			SelectedGeneralContentView = null;
			UpdateContent(CurrentTab);
		}
		else {
			// Clicking a different leader focuses that general's entry by index and then activates
			// it as if the entry itself had been clicked.
			FocusGeneral(e.Index);
			gc.ClickActivate();
		}
	}

	//------

	/// trigger when information's skill icon clicked
	private void OnGeneralSkillClick(GeneralSkillContentView e)
	{
        Main.SoundManager.PlaySound(7);

		if (e == null)  return;
        if (IsLocked) return;
        
		// Only a selected general opens the skill view; the Unselected and Empty statuses ignore
		// the click.
		switch (SelectStatus)
		{
			case ESelectStatus.Unselected:      break;
			case ESelectStatus.Empty:           break;
			
			case ESelectStatus.General:
				if (SelectedGeneralContentView == null)  return;
				
                // Example: if the parameter were 10, a level 9 general gets the message box and
                // level 10 or above opens UI 75 in Skill mode.
                int lv = Main.TableManager.GetParm(76).N2;
				if (Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].Lv < lv) {
                    GlobalFunction.MessageBox("資訊", string.Format("等級達{0}級時才會開啟", lv));
					return;
				}
				
                UI_GeneralCommon.SetContentType(UI_GeneralCommon.EContentType.Skill, SelectedGeneralContentView.Index);
                Main.UIManager.ShowGameUI(75);
				break;
		}
	}

	/// trigger when upgrade's leader icon clicked
	private void OnUpgradeMaterialClick(MaterialContentView e)
	{
        Main.SoundManager.PlaySound(7);

		if(e == null)  return;
        if (IsLocked) return;
        
		switch (SelectStatus)
		{
			case ESelectStatus.Unselected:      break;
			case ESelectStatus.Empty:           break;
			
			case ESelectStatus.General:
                // Evolution needs a resting general that also passes CanEvolution; the failed
                // check's message shows the required level from EvolutionNeedLv.
                if (Main.SaveData.GeneralBag.GetGeneralStatus(SelectedGeneralContentView.Index) != EGeneralStatus.Rest)
                {
                    GlobalFunction.MessageBox("進化", "此將領為出戰或駐守狀態，無法進行進化");
                    return;
                }
                if (!Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].CanEvolution)
                {
                    GlobalFunction.MessageBox("進化", string.Format("將領需達{0}級才能進化", Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].EvolutionNeedLv));
                    return;
                }
                UI_GeneralCommon.SetContentType(UI_GeneralCommon.EContentType.Upgrade, SelectedGeneralContentView.Index);
                Main.UIManager.ShowGameUI(75);

				break;
		}
	}

	/// trigger when mixture's leader icon clicked
	private void OnMixtureMaterialClick(MaterialContentView e)
	{
        // Unlike the upgrade click, mixture opens UI 75 for any selected general without checking
        // status or level.
        Main.SoundManager.PlaySound(7);

		if(e == null)  return;
        if (IsLocked) return;
        
		switch (SelectStatus)
		{
			case ESelectStatus.Unselected:      break;
			case ESelectStatus.Empty:           break;
			
			case ESelectStatus.General:
                UI_GeneralCommon.SetContentType(UI_GeneralCommon.EContentType.Mixture, SelectedGeneralContentView.Index);
                Main.UIManager.ShowGameUI(75);
				break;
		}
	}

	//------

	/// trigger when morale'S plus button clicked
	private void OnMoralePlusClick(System.Object sender, System.Object e)
	{
        Main.SoundManager.PlaySound(7);

		if (sender == null)  return;
		// Nothing is offered when morale is already at the cap of 3.
		if (Main.SaveData.GeneralBag.Morale >= 3)  return;

		// The cost is table parameter 74 N4 per missing morale point; with N4 = 20 and morale 1
		// the offer shows 20 * (3 - 1) = 40.
		int price = Main.TableManager.GetParm(74).N4 * (3 - Main.SaveData.GeneralBag.Morale);	
        GlobalFunction.MessageBox(UI_MessageBox.BoostKind.AddGeneralMorale, CONSTSTRING.UI_HINT_UPGRADECLICK_009,
                    "是否要回滿將領士氣?", string.Empty, price.ToString(), MoraleByMoney, null);
	}
	
	/// morale process
	private void MoraleByMoney()
	{
		// Repeats the cap check because morale may have changed while the message box was open.
		if (Main.SaveData.GeneralBag.Morale >= 3)  return;

		// moraleNum is the number of missing points, 0 to 3 here, so the byte conversion cannot
		// overflow.
		byte moraleNum = Convert.ToByte(3 - Main.SaveData.GeneralBag.Morale);
		int price = Main.TableManager.GetParm(74).N4 * moraleNum;

        {
            // The charged price is taken from the number shown on the message box's boost button,
            // replacing the table value worked out above; if that text does not parse, the error
            // is logged and nothing is sent.
            var result = Int32.TryParse(Main.UIManager.UIMessageBox.Btn_Boost_Num.text, out price);
            if( result == false )
            {
                Debug.LogError("Int32.TryParse could not parse to an int.\n");
                return;
            }
        }

		// Without enough gold a hint box is shown; otherwise the box is closed and the refill
		// request goes to the server with the number of points.
		if(Main.SaveData.Gold < price)
		{
			GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006);
		}
		else
		{
			if(Main.UIManager.UIMessageBox != null)
            {
				Main.UIManager.UIMessageBox.Close();
            }
			Main.NetManage.SendMsg_016_004(UI_MessageBox.BoostKind.AddGeneralMorale, moraleNum);
		}
	}
	
	/// trigger when bag's plus button clicked
	public void OnBagPlusClick(System.Object sender, System.Object e)
	{
        Main.SoundManager.PlaySound(7);

		if(sender == null)  return;
        if (IsLocked) return;
        
        // Returns without a prompt once the bag cannot grow, matching the hidden plus button.
        if (!GlobalFunction.CanExpandG_Bag()) return;

        int value;
        int price;

        RParm Expand = Main.TableManager.GetParm(74);

        value = Expand.N1;
        // Despite its name, price holds the capacity after expansion, MaxCapacity plus parameter
        // 74 N2, and is shown in the question; the cost on the boost button is value, parameter 74
        // N1.
        price = Main.SaveData.GeneralBag.MaxCapacity + Main.TableManager.GetParm(74).N2;
        GlobalFunction.MessageBox(UI_MessageBox.BoostKind.AddGeneralBag, CONSTSTRING.UI_HINT_UPGRADECLICK_009,
                                string.Format("是否擴張將領背包至[f00000]{0}[-]格？", price), string.Empty, value.ToString(), AddG_BagByMoney, null);
	}

    /// <summary>
    /// Confirmation callback of the bag-expand prompt; like MoraleByMoney it charges the number
    /// shown on the boost button, checks gold, closes the box and sends the request with a count of
    /// 0.
    /// </summary>
    private void AddG_BagByMoney()
    {
        RParm Expand = Main.TableManager.GetParm(74);
        int price = Expand.N1 * 1;

        {
            // An unparsable boost number is logged and leaves the box open, with no request sent.
            var result = Int32.TryParse(Main.UIManager.UIMessageBox.Btn_Boost_Num.text, out price);
            if (result == false)
            {
                Debug.LogError("Int32.TryParse could not parse to an int.\n");
                return;
            }
        }

        if (Main.SaveData.Gold < price)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006);
            return;
        }
        else
        {
            if (Main.UIManager.UIMessageBox != null)
            {
                Main.UIManager.UIMessageBox.Close();
            }

            Main.NetManage.SendMsg_016_004(UI_MessageBox.BoostKind.AddGeneralBag, 0);
        }
    }

    /// <summary>
    /// Shows the bag count as "current/max" (for example 37/50) and sets the expand button's
    /// visibility again, since capacity may have changed.
    /// </summary>
    public void RefreshBagCapacity()
    {
        int curTotalNum = Main.SaveData.GeneralBag.TotalGeneralNums;
        int maxCap = Main.SaveData.GeneralBag.MaxCapacity;

        Label_BagCount.text = string.Format("{0}/{1}", curTotalNum, maxCap);
        GlobalFunction.SetActiveCarefully(Btn_BagPlusDelegate.gameObject, GlobalFunction.CanExpandG_Bag());
    }

	/// trigger when sell button clicked
	public void OnSellClick(System.Object sender, System.Object e)
	{
        Main.SoundManager.PlaySound(7);

		if(sender == null)  return;
        if (IsLocked) return;
        
        // Selling is refused once Stone has reached MaxStone.
        if (Main.SaveData.Stone >= Main.SaveData.MaxStone)
        {
            GlobalFunction.MessageBox("將領", "你的金礦已滿，無法販售將領");
            return;
        }

        Materials.Clear();
        // Sell mode starts UI 75 with index 0 and with Materials cleared, since it does not depend
        // on the selected general.
        UI_GeneralCommon.SetContentType(UI_GeneralCommon.EContentType.Sell, 0);
        Main.UIManager.ShowGameUI(75);
	}

	/// trigger when natural skill button clicked
	private void OnNaturalSkillsExplainClick(System.Object sender, System.Object e)
	{
        Main.SoundManager.PlaySound(7);

		if(sender == null)  return;
        if (IsLocked) return;
        
        GlobalFunction.GeneralSkillExplainBox();
	}

	/// trigger when information's left arrow button clicked
	private void OnGeneralInfoLeftClick(System.Object sender, System.Object e)
	{
        // Moves the selected general into or out of the defending slot: a resting general takes
        // the slot, an attacking one leaves the attack list and takes it, and the current defender
        // is removed.
        Main.SoundManager.PlaySound(7);

		if(sender == null)  return;
        if (IsLocked) return;
        
		// first step : copy current general battle team
		var atkG    = new ushort[Main.SaveData.GeneralBag.AtkGeneral.Length];
        // Team edits go into this copy, so the saved team stays unchanged and only the edited
        // arrays are sent.
        Array.Copy(Main.SaveData.GeneralBag.AtkGeneral, atkG, Main.SaveData.GeneralBag.AtkGeneral.Length);
		var defG    = Main.SaveData.GeneralBag.DefGeneral;

		// second step : judge the status of select general
		switch (SelectStatus)
		{
			// Without a selected general there is nothing to move, so no message is sent.
			case ESelectStatus.Unselected:      return;
			case ESelectStatus.Empty:           return;
			case ESelectStatus.General:

				// additional condition , leader can not be reinforced
				if (Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].ClassLevel == 5) return;

				// A general with any status other than Rest, Atk or Def makes the method return
				// without sending.
				var status = Main.SaveData.GeneralBag.GetGeneralStatus(SelectedGeneralContentView.Index);
                switch (status)
				{
					case EGeneralStatus.Rest:      defG = SelectedGeneralContentView.Index;      break;
					case EGeneralStatus.Atk:
                        bool isMove = false;

                        // Removes the general from the attack list by shifting later entries left
                        // and zeroing the last slot; example: [4, 7, 9] with 7 selected gives [4,
                        // 9, 0].
                        for (int i = 0; i < atkG.Length; i++)
                        {
                            if (atkG[i] == SelectedGeneralContentView.Index)
                            {
                                isMove = true;
                            }
                            if (isMove)
                            {
                                var next = i + 1;
                                if (next < atkG.Length)
                                {
                                    atkG[i] = atkG[next];
                                }
                                else if (next == atkG.Length)
                                {
                                    atkG[i] = 0;
                                }
                            }
                            
                        }
                        defG = SelectedGeneralContentView.Index; 
                        break;
					// Setting 0 clears the defending slot, so 0 stands for no general in both
					// arrays.
					case EGeneralStatus.Def:       defG = 0;                                     break;
					default:                       return;
				}
				break;
			default:
				return;
		}
		
		// third step : send message
		Main.NetManage.SendMsg_016_003(atkG, defG);
	}
	
	/// <summary>
	/// Places the selected general into attack slot atkIndex, overwriting whoever is there; a
	/// defender also leaves defence, and an attacking general returns with no change; atkIndex must
	/// be within the copied array or the write throws.
	/// </summary>
	private void OnChangeGeneralClick(ushort atkIndex)
	{
		// first step : copy current general battle team
		var atkG    = new ushort[Main.SaveData.GeneralBag.AtkGeneral.Length];
        Array.Copy(Main.SaveData.GeneralBag.AtkGeneral, atkG, Main.SaveData.GeneralBag.AtkGeneral.Length);
		var defG    = Main.SaveData.GeneralBag.DefGeneral;
		
		// second step : judge the status of select general
		switch (SelectStatus)
		{
			case ESelectStatus.Unselected:      return;
			case ESelectStatus.Empty:           return;
			case ESelectStatus.General:
				var status = Main.SaveData.GeneralBag.GetGeneralStatus(SelectedGeneralContentView.Index);
				switch (status)
				{
					case EGeneralStatus.Rest:      atkG[atkIndex] = SelectedGeneralContentView.Index;      break;
					case EGeneralStatus.Atk:       return;
					case EGeneralStatus.Def:      
						{
							atkG[atkIndex] = SelectedGeneralContentView.Index;
							defG = 0;                                    
						}
						break;
					default:                       return;
				}
				break;
		}
		
		// third step : send message
		Main.NetManage.SendMsg_016_003(atkG, defG);
	}

	#endregion
}
