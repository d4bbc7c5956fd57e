/*
 * Shows one general's portrait, stats and skills in a window, and lets the player make that
 * general the defender or remove them from that role. Awake binds the scene's child widgets to
 * fields by GameObject name and then wires the click handlers. Open calls Refresh, which reads the
 * general selected by the static CurDefIndex from the save data and fills the icon, stats, button
 * and skill slots. The defend button sends an updated five-slot array and closes the window.
 * Callers must set CurDefIndex before opening the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_GeneralDefend : UIBase
{
	/// <summary>
	/// Server-side slot index into GeneralBag.GeneralS for the general on display, where 0 means
	/// none. It is static, so it must be set before Open, and CurrentGeneral, RefreshBtn and
	/// OnClick_Defend all read it.
	/// </summary>
	public static int CurDefIndex = 0;
	
	public UIPanel WindowsPanel;
	public UISprite WindowPanelPar;
	public UISlicedSprite SSprite_BBG;
	public UIButtonDelegate SSprite_BBG_UIButtonDelegate;
	public UILabel Lbl_Window_Title;
	public UISprite WindowPanelBG;
	public UIButton Back_Btn;
	public UIButtonScale Back_Btn_UIButtonScale;
	public UIButtonOffset Back_Btn_UIButtonOffset;
	public UIButtonSound Back_Btn_UIButtonSound;
	public UIButtonDelegate Back_Btn_UIButtonDelegate;
	public UISlicedSprite Back_Btn_BG;
	public UIPanel Pnl_Defend;
	public UISprite Sprite_General_BG;
	public UISlicedSprite SSprite_Icon;
	public UISprite Sprite_Ribbon;
	public UILabel Lbl_Name;
	public UISprite Sprite_Class;
	public UISprite Sprite_Flower_L;
	public UISprite Sprite_Flower_R;
	public UILabel Lbl_Lvl;
	public UISprite Sprite_Ability_BG;
	public UILabel Lbl_HP;
	public UILabel Lbl_AtkNPC;
	public UILabel Lbl_AtkBuild;
	public UISprite Sprite_AtkNPC_BG;
	public UILabel Lbl_HP_Icon;
	public UISprite Sprite_AtkBuild_BG;
	public UISprite Sprite_AtkNPC;
	public UISprite Sprite_AtkBuild;
	public UILabel Lbl_Plus;
	public UISprite Sprite_HP_Aw;
	public UISprite Sprite_AtkNPC_Aw;
	public UISprite Sprite_AtkBuild_Aw;
	public UILabel Lbl_Range;
	public UILabel Lbl_Range_Icon;
	public UILabel Lbl_Hit;
	public UILabel Lbl_Hit_Icon;
	public UILabel Lbl_Skill_Title;
	/// <summary>
	/// Slots 0 to 4 are matched to the children named Lbl_Skill_0 to Lbl_Skill_4. RefreshSkill
	/// relies on both arrays having the same length.
	/// </summary>
	public UILabel[] Lbl_Skill = new UILabel[5];
	public UISprite[] Sprite_Skill = new UISprite[5];
	public UIButton Btn_Defend;
	public UIButtonDelegate Btn_Defend_UIButtonDelegate;
	public UISprite Sprite_Btn_Defend_BG;
	public UILabel Lbl_Btn_Defend;

	/// <summary>
	/// Captured in Init from the label colours set in the scene, so RefreshInfo can switch a stat
	/// back from red when its bonus drops to 0.
	/// </summary>
	private Color DEFAULT_HP_COLOR;
	private Color DEFAULT_ATKNPC_COLOR;
	private Color DEFAULT_ATKBUILD_COLOR;
	
	private void StartComponentLinks()
	{
		// Passing true also collects components on inactive children, so widgets hidden at load
		// time are still bound.
		var coms = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		
		foreach (var com in coms)
		{
			switch (com.gameObject.name)
			{
			case "WindowsPanel": this.WindowsPanel = com as UIPanel; break;
			case "WindowPanelPar": this.WindowPanelPar = com as UISprite; break;
			// Objects carrying more than one component are filtered with is, so each component
			// lands in its own field whatever order they come in.
			case "SSprite_BBG": 
				if (com is UISlicedSprite) this.SSprite_BBG = com as UISlicedSprite;
				if (com is UIButtonDelegate) this.SSprite_BBG_UIButtonDelegate = com as UIButtonDelegate;
				break;
			case "Lbl_Window_Title": this.Lbl_Window_Title = com as UILabel; break;
			case "WindowPanelBG": this.WindowPanelBG = com as UISprite; break;
			case "Back_Btn": 
				if (com is UIButton) this.Back_Btn = com as UIButton;
                if (com is UIButtonScale) this.Back_Btn_UIButtonScale = com as UIButtonScale;
                if (com is UIButtonOffset) this.Back_Btn_UIButtonOffset = com as UIButtonOffset;
                if (com is UIButtonSound) this.Back_Btn_UIButtonSound = com as UIButtonSound;
                if (com is UIButtonDelegate) this.Back_Btn_UIButtonDelegate = com as UIButtonDelegate;
				break;
			case "Back_Btn_BG": this.Back_Btn_BG = com as UISlicedSprite; break;
			case "Pnl_Defend": this.Pnl_Defend = com as UIPanel; break;
			case "Sprite_General_BG": this.Sprite_General_BG = com as UISprite; break;
			case "SSprite_Icon": this.SSprite_Icon = com as UISlicedSprite; break;
			case "Sprite_Ribbon": this.Sprite_Ribbon = com as UISprite; break;
			case "Lbl_Name": this.Lbl_Name = com as UILabel; break;
			case "Sprite_Class": this.Sprite_Class = com as UISprite; break;
			case "Sprite_Flower_L": this.Sprite_Flower_L = com as UISprite; break;
			case "Sprite_Flower_R": this.Sprite_Flower_R = com as UISprite; break;
			case "Lbl_Lvl": this.Lbl_Lvl = com as UILabel; break;
			case "Sprite_Ability_BG": this.Sprite_Ability_BG = com as UISprite; break;
			case "Lbl_HP": this.Lbl_HP = com as UILabel; break;
			case "Lbl_AtkNPC": this.Lbl_AtkNPC = com as UILabel; break;
			case "Lbl_AtkBuild": this.Lbl_AtkBuild = com as UILabel; break;
			case "Sprite_AtkNPC_BG": this.Sprite_AtkNPC_BG = com as UISprite; break;
			case "Lbl_HP_Icon": this.Lbl_HP_Icon = com as UILabel; break;
			case "Sprite_AtkBuild_BG": this.Sprite_AtkBuild_BG = com as UISprite; break;
			case "Sprite_AtkNPC": this.Sprite_AtkNPC = com as UISprite; break;
			case "Sprite_AtkBuild": this.Sprite_AtkBuild = com as UISprite; break;
			case "Lbl_Plus": this.Lbl_Plus = com as UILabel; break;
			case "Sprite_HP_Aw": this.Sprite_HP_Aw = com as UISprite; break;
			case "Sprite_AtkNPC_Aw": this.Sprite_AtkNPC_Aw = com as UISprite; break;
			case "Sprite_AtkBuild_Aw": this.Sprite_AtkBuild_Aw = com as UISprite; break;
			case "Lbl_Range": this.Lbl_Range = com as UILabel; break;
			case "Lbl_Range_Icon": this.Lbl_Range_Icon = com as UILabel; break;
			case "Lbl_Hit": this.Lbl_Hit = com as UILabel; break;
			case "Lbl_Hit_Icon": this.Lbl_Hit_Icon = com as UILabel; break;
			case "Lbl_Skill_Title": this.Lbl_Skill_Title = com as UILabel; break;
			case "Lbl_Skill_0": this.Lbl_Skill[0] = com as UILabel; break;
			case "Lbl_Skill_1": this.Lbl_Skill[1] = com as UILabel; break;
			case "Lbl_Skill_2": this.Lbl_Skill[2] = com as UILabel; break;
			case "Lbl_Skill_3": this.Lbl_Skill[3] = com as UILabel; break;
			case "Lbl_Skill_4": this.Lbl_Skill[4] = com as UILabel; break;
			case "Sprite_Skill_0": this.Sprite_Skill[0] = com as UISprite; break;
			case "Sprite_Skill_1": this.Sprite_Skill[1] = com as UISprite; break;
			case "Sprite_Skill_2": this.Sprite_Skill[2] = com as UISprite; break;
			case "Sprite_Skill_3": this.Sprite_Skill[3] = com as UISprite; break;
			case "Sprite_Skill_4": this.Sprite_Skill[4] = com as UISprite; break;
			case "Btn_Defend": 
				if (com is UIButton) this.Btn_Defend = com as UIButton;
                if (com is UIButtonDelegate) this.Btn_Defend_UIButtonDelegate = com as UIButtonDelegate;
				break;
			case "Sprite_Btn_Defend_BG": this.Sprite_Btn_Defend_BG = com as UISprite; break;
			case "Lbl_Btn_Defend": this.Lbl_Btn_Defend = com as UILabel; break;
			}
		}
	}

	private void Awake()
	{
		// The links must be resolved first, because Init reads Lbl_HP's colour and assigns
		// delegates on the bound button components.
		StartComponentLinks();
		Init();
	}

	/// <summary>
	/// This and the next four tables hold five entries each. They are indexed by GeneralClass minus
	/// 1, so a class value of 1 reads entry 0 and a value of 5 reads entry 4.
	/// </summary>
	public static readonly Color[] NameColor = new Color[]
	{
		new Color( 18f / 255f,  39f / 255f, 0), // Lv1
		new Color(  0,          69f / 255f, 92f / 255f), // Lv2
		new Color( 54f / 255f,  0,          0), // Lv3
		new Color( 62f / 255f,  24f / 255f, 98f / 255f), // Lv4
		new Color(139f / 255f,  14f / 255f, 14f / 255f), // Lv5
	};

	public static readonly Color[] NameEffectColor = new Color[]
	{
		new Color(146f / 255f, 189f / 255f, 0), // Lv1
		new Color( 69f / 255f, 213f / 255f, 225f / 255f), // Lv2
		new Color(225f / 255f, 195f / 255f, 0), // Lv3
		new Color(188f / 255f, 129f / 255f, 243f / 255f), // Lv4
		new Color(228f / 255f, 122f / 255f, 122f / 255f), // Lv5
	};

	public static readonly Color[] NameBGColor = new Color[]
	{
		new Color(156f / 255f, 201f / 255f, 0), // Lv1
		new Color( 75f / 255f, 228f / 255f, 242f / 255f), // Lv2
		new Color(255f / 255f, 195f / 255f, 0), // Lv3
		new Color(197f / 255f, 133f / 255f, 255f / 255f), // Lv4
		new Color(255f / 255f, 137f / 255f, 137f / 255f), // Lv5
	};

	public static readonly Color[] FlowerColor = new Color[]
	{
		new Color(199f / 255f, 1, 0), // Lv1
		new Color( 92f / 255f, 1, 242f / 255f), // Lv2
		new Color(1, 247f / 255f, 144f / 255f), // Lv3
		new Color(238f / 255f, 211f / 255f, 255f / 255f), // Lv4
		new Color(1, 144f / 255f, 144f / 255f), // Lv5
	};

	public static readonly Color[] InfoBGColor = new Color[]
	{
		new Color(240f / 255f, 1, 185f / 255f), // Lv1
		new Color(212f / 255f, 242f / 255f, 233f / 255f), // Lv2
		new Color(1, 246f / 255f, 208f / 255f), // Lv3
		new Color(245f / 255f, 221f / 255f, 1), // Lv4
		new Color(1, 246f / 255f, 208f / 255f), // Lv5
	};

	private void Init()
	{
		InitText();
		InitSprite();

		DEFAULT_HP_COLOR = Lbl_HP.color;
		DEFAULT_ATKNPC_COLOR = Lbl_AtkNPC.color;
		DEFAULT_ATKBUILD_COLOR = Lbl_AtkBuild.color;

		// Both the back button and the background sprite close the window through the same
		// handler.
		Btn_Defend_UIButtonDelegate.OnClick_Event = OnClick_Defend;
        Back_Btn_UIButtonDelegate.OnClick_Event = OnClick_Back;
        SSprite_BBG_UIButtonDelegate.OnClick_Event = OnClick_Back;
	}

	private void InitSprite()
	{
		if (Sprite_AtkBuild != null)
		{
			GlobalFunction.SetSprite(Sprite_AtkBuild, "PR008", string.Empty);
		}
	}

	private void InitText()
	{
		if (Lbl_Window_Title != null)
		{
			Lbl_Window_Title.text = "駐守將領";
		}
		if (Lbl_Skill_Title != null)
		{
			Lbl_Skill_Title.text = "技能";
		}
		if (Lbl_Range_Icon != null)
		{
			Lbl_Range_Icon.text = "距離";
		}
		if (Lbl_Hit_Icon != null)
		{
			Lbl_Hit_Icon.text = "攻擊數";
		}
		if (Lbl_HP_Icon != null)
		{
			Lbl_HP_Icon.text = "HP";
		}
	}

	/** @overide */
	public override void Open()
	{
		base.Open();
		// Data is reloaded on every open, because CurDefIndex may have changed since the window
		// was last shown.
		Refresh();

        // The tutorial step is marked finished the first time this window opens while that step is
        // still pending.
        if (Main.BeginerManager.BeginerCheck(Beginer.TUTORIAL_DEFENCE))
        {
            Main.BeginerManager.BeginerFinish(Beginer.TUTORIAL_DEFENCE);
        }
	}

	/** @overide */
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
        // This overload only runs the base open with the animation player and does not call
        // Refresh.
        base.Open(AniPlayer);
	}

	public void Refresh()
	{
		var rdbGeneral = CurrentGeneral();

		// With no general in the slot, or with a general whose table row comes back with ID 0, the
		// window closes itself instead of drawing partial data.
		if (!rdbGeneral.HasGeneral)
		{
			OnClick_Back(Back_Btn_UIButtonDelegate, null);
			return;
		}

		var gData = Main.TableManager.GetGeneralData(rdbGeneral.GeneralID);
		if (gData.ID == 0)
		{
			OnClick_Back(Back_Btn_UIButtonDelegate, null);
			return;
		}

		// RefreshInfo needs the default colours captured in Init. Each refresh call writes only
		// its own widgets, so their order here does not change the result.
		RefreshIcon(gData);
		RefreshInfo(gData, rdbGeneral);
		RefreshBtn();
		RefreshSkill(gData, rdbGeneral);
	}

	/** 刷新頭像立繪名稱 */
	public void RefreshIcon(GeneralData gData)
	{
		switch (gData.GeneralClass)
		{
		// Power_A and Power_EX share one class icon. A class value not listed here leaves the
		// previous sprite in place.
		case (int)GeneralPower.Power_C:
			GlobalFunction.SetSprite(Sprite_Class, "ICON_027", string.Empty);
			break;
		case (int)GeneralPower.Power_B:
			GlobalFunction.SetSprite(Sprite_Class, "ICON_026", string.Empty);
			break;
		case (int)GeneralPower.Power_A:
		case (int)GeneralPower.Power_EX:
			GlobalFunction.SetSprite(Sprite_Class, "ICON_025", string.Empty);
			break;
		case (int)GeneralPower.Power_S:
			GlobalFunction.SetSprite(Sprite_Class, "ICON_008", string.Empty);
			break;
		}

		GlobalFunction.SetupSprite(SSprite_Icon, gData.NpcID, GlobalFunction.GetUnitPicName);		

		Lbl_Name.text = gData.Name;
		// Throws if GeneralClass is outside 1 to 5, because every colour table has only five
		// entries.
		Sprite_Flower_L.color = FlowerColor[gData.GeneralClass - 1];
		Sprite_Flower_R.color = FlowerColor[gData.GeneralClass - 1];
		Sprite_Ribbon.color = NameBGColor[gData.GeneralClass - 1];
		Lbl_Name.color = NameColor[gData.GeneralClass - 1];
		Lbl_Name.effectColor = NameEffectColor[gData.GeneralClass - 1];
	}

	/** 刷新數值資訊 */
	public void RefreshInfo(GeneralData gData, RDBGeneralSpace general)
	{
		var battleData = new BattleData();
		battleData.Init();
		// battleData is filled by reference here, but none of the labels below read from it.
		GlobalFunction.GetNPCBattleData(gData.NpcID, false, ref battleData); // 不輸出計算過程, 參數resultLog設為false

		var parm = Main.TableManager.GetParm(83);
		var dataInfo = Main.TableManager.GetDataInfo(gData.NpcID);

		// 更新數值
        Lbl_Lvl.text = string.Format("Lv {0}", general.Lv);
		// The level label reuses the name's effect colour for the same class.
		Lbl_Lvl.color = NameEffectColor[gData.GeneralClass - 1];

		int hp = 0;
		int atkNPC = 0;
		int atkBuild = 0;
		// HP and the two attack values come back through the ref arguments. Only the save record
		// is passed, not the table data.
		GlobalFunction.CalcGeneralThreeAttr_ForUI(general, ref hp, ref atkNPC, ref atkBuild);

		Lbl_HP.text = hp.ToString();
		Lbl_AtkNPC.text = atkNPC.ToString();
		Lbl_AtkBuild.text = atkBuild.ToString();

		// A stat is drawn red, and its matching marker sprite is shown, only when its bonus value
		// is above 0. At 0 or below the scene colour captured in Init is restored.
		Lbl_HP.color = general.HpPlus <= 0 ? DEFAULT_HP_COLOR : Color.red;
		Lbl_AtkNPC.color = general.HumanPlus <= 0 ? DEFAULT_ATKNPC_COLOR : Color.red;
		Lbl_AtkBuild.color = general.BuildingPlus <= 0 ? DEFAULT_ATKBUILD_COLOR : Color.red;

		GlobalFunction.SetActiveCarefully(Sprite_HP_Aw.cachedGameObject, general.HpPlus > 0);
		GlobalFunction.SetActiveCarefully(Sprite_AtkNPC_Aw.cachedGameObject, general.HumanPlus > 0);
		GlobalFunction.SetActiveCarefully(Sprite_AtkBuild_Aw.cachedGameObject, general.BuildingPlus > 0);

		Lbl_Range.text = dataInfo.MaxActDis.ToString();
		Lbl_Hit.text = dataInfo.NumOfAct.ToString();

		// Shows the total bonus in parentheses, for example a TotalPlus of 3 gives "(+3)".
		Lbl_Plus.text = string.Format("(+{0})", general.TotalPlus);
	}

	/// <summary>
	/// 刷新技能資訊
	/// </summary>
	public void RefreshSkill(GeneralData gData, RDBGeneralSpace general)
	{
		// 進化技能依序遞補排在一般技能前面顯示
		var SkillQueue = new Queue<ushort>();
		// Zero entries are skipped, so skills that follow a gap move up. For example, SkillS = {0,
		// 12, 0, 7} fills slot 1 with 12 and slot 2 with 7, and leaves slots 3 and 4 empty.
		SkillQueue.Clear();

		// Only non-zero skill IDs are queued, so empty entries do not take display slots.
		for (var i = 0; i < general.SkillS.Length; i++)
		{
			if (general.SkillS[i] != 0)
			{
				SkillQueue.Enqueue(general.SkillS[i]);
			}
		}

		for (var i = 0; i < Sprite_Skill.Length; i++)
		{
			// Starts from an initialised record, so a slot with nothing left in the queue keeps ID
			// 0 and is hidden further down.
			GeneralSkillData gsData = new GeneralSkillData();
			gsData.Init();

			// ICON底板永遠都會擺上去，當技能有該欄位時才為有效技能
			if (i == 0)
			{
				// 固有技能
				gsData = Main.TableManager.GetGeneralSkillData(gData.InnateSkillID);
			}
			else
			{
				if (SkillQueue.Count > 0)
				{
					gsData = Main.TableManager.GetGeneralSkillData(SkillQueue.Dequeue());
				}
			}

			// A lookup that returns ID 0 hides both the icon and the text for that slot.
			if (gsData.ID != 0)
			{
				GlobalFunction.SetActiveCarefully(Lbl_Skill[i].cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(Sprite_Skill[i].cachedGameObject, true);

				// The skill's Explain text is used as a format string, with Parameter_1 placed
				// into its {0} placeholder.
				Lbl_Skill[i].text = string.Format(gsData.Explain, gsData.Parameter_1);
				GlobalFunction.SetSprite(Sprite_Skill[i], gsData.IconName, string.Empty);
			}
			else
			{
				GlobalFunction.SetActiveCarefully(Lbl_Skill[i].cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_Skill[i].cachedGameObject, false);
			}

		}
		
		// 技能都沒裝的話, 顯示'??????????'
		// 暫定所有將領至少有一個裝備
		var hasSkill = true;
		// hasSkill stays true only when no skill label ended up active. In that case the
		// placeholder text is written into slot 0, while its icon stays hidden.
		for (var i = 0; i < Lbl_Skill.Length; i++)
		{
			if (Lbl_Skill[i].cachedGameObject.activeInHierarchy)
			{
				hasSkill = false;
			}
		}
		if (hasSkill)
		{
            GlobalFunction.SetActiveCarefully(Lbl_Skill[0].cachedGameObject, true);
			Lbl_Skill[0].text = "??????????";
		}
	}

	/** 刷新按鈕顏色與文字 */
	public void RefreshBtn()
	{
		// When the shown general is already the defender, the button uses the alternate sprite and
		// label. Pressing it then clears the defender, as handled in Defend.
		if (CurDefIndex == Main.SaveData.GeneralBag.DefGeneral) // 點的是駐守將領, 按鈕要改掉
		{
			GlobalFunction.SetSprite(Sprite_Btn_Defend_BG, "BTN_009_N", string.Empty);
			Lbl_Btn_Defend.text = "休息";
		}
		else
		{
            GlobalFunction.SetSprite(Sprite_Btn_Defend_BG, "BTN_001_N", string.Empty);
			Lbl_Btn_Defend.text = "駐守";
		}
	}

	public void OnClick_Defend(object Sender, object e)
	{
		// A general who is in the attack line-up needs confirmation first. On confirm, the
		// matching entry in AtkGeneral is set to 0 before Defend builds its message, so the
		// general is not sent in both roles. Cancelling does nothing.
		if (Main.SaveData.GeneralBag.IsAttacking(CurDefIndex))
		{
			// 要替換出戰將領 - 先更新出戰將領陣列
			GlobalFunction.MessageBox("替換將領",
				"該將領為出戰狀態，是否要更換為駐守將領?",
				delegate()
				{
					var updatedAtkGeneral = Main.SaveData.GeneralBag.AtkGeneral;
					var index = Array.FindIndex(updatedAtkGeneral, atk => atk == CurDefIndex);
					if (index != -1)
					{
						updatedAtkGeneral[index] = 0;
					}

					// 再更新駐守將領
					Defend(CurDefIndex);
				},
				null
			);
		}
		else
		{
			Defend(CurDefIndex);
		}
	}

	private void Defend(int serverIndex)
	{
		// Pressing the button for the current defender toggles it off by sending slot 0, which
		// means no defender.
		if (serverIndex == Main.SaveData.GeneralBag.DefGeneral)
		{
			// 設置為 Server index 0 (沒有駐守將領)
			serverIndex = 0;
		}

		// Indices 0 to 3 copy the attack slots and index 4 carries the defender, so the message
		// always covers all five slots.
		var updateAtkGeneral = new ushort[5];
		for (var i = 0; i < updateAtkGeneral.Length - 1; i++)
		{
			updateAtkGeneral[i] = Main.SaveData.GeneralBag.AtkGeneral[i];
		}
		updateAtkGeneral[4] = GlobalFunction.Int_To_Ushort(serverIndex); // 駐守將領修改
		// The window closes right after sending, without waiting for a server reply. The updated
		// state is seen the next time the window opens.
		Main.NetManage.SendMsg_016_003(updateAtkGeneral);

		// 關閉這個頁面, 回到將領背包
		OnClick_Back(Back_Btn_UIButtonDelegate, null);
	}

	public void OnClick_Back(object Sender, object e)
	{
		Main.UIManager.CloseGameUI((int)UI_NUM.UI_GENERAL_DEFEND);
	}

	/// <summary>
	/// CurDefIndex為0時，回傳一個空的RDBGeneralSpace
	/// 當Index異常時，回傳一個空的RDBGeneralSpace
	/// </summary>
	public static RDBGeneralSpace CurrentGeneral()
	{
		// An index of 0, an index past the end of GeneralS, or a missing bag or array all give an
		// empty RDBGeneralSpace(0). Refresh then closes the window through its HasGeneral check.
		if (CurDefIndex == 0)
		{
			// 0代表目前沒有駐守將領
			return new RDBGeneralSpace(0);
		}

		RDBGeneralSpace result;

		try
		{
			result = Main.SaveData.GeneralBag.GeneralS[CurDefIndex];
		}
		catch (IndexOutOfRangeException)
		{
			// An out-of-range index is logged as a warning, while a null reference below is logged
			// as an error. Both fall back to the same empty record.
			Debug.LogWarning("[UI_GeneralDefend] CurrentGeneral IndexOutOfRange");
			result = new RDBGeneralSpace(0);
		}
		catch (NullReferenceException)
		{
			Debug.LogError("[UI_GeneralDefend] CurrentGeneral NullReferenceException");
			result = new RDBGeneralSpace(0);
		}

		return result;
	}
}
