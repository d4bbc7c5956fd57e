/*
 * Holds the general-management screen's scene references and the logic for the upgrade and sell
 * material lists. Material picks are kept in _Materials as ushort indices into
 * Main.SaveData.GeneralBag.GeneralS, and every check here looks up the general at each index.
 * GetMaterialsCost totals gold over those entries. CheckMaterialsIncludeHighClass scans their
 * class levels. CheckLegal compares them against the general in SelectedGeneralContentView, so a
 * selection and a filled material list must exist before an upgrade can pass. CurrentTab decides
 * which rule set CheckLegal applies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed partial class UI_General : UIBase
{
	#region Sprite

	/// <summary>
	/// Each colour is written in 0–255 channels and then divided by 255f to get Unity's 0–1 range.
	/// For example, (255, 245, 208, 255) becomes roughly (1.0, 0.96, 0.82, 1.0). Keep the divisor
	/// when adding new colours, or the values will saturate past 1.
	/// </summary>
	private readonly Color SkinColor = new Color(255f, 245f, 208f, 255f) / 255f;
	private readonly Color GreySkinColor = new Color(186f, 175f, 139f, 255f) / 255f;
	private readonly Color GreyBlackColor = new Color(178f, 178f, 178f, 255f) / 255f;
	private readonly Color BlackColor = new Color(75f, 0f, 0f, 255f) / 255f;
	private readonly Color GreyColor = new Color(95f, 70f, 70f, 255f) / 255f;
	#endregion

	#region info pannel
	public UILabel Lbl_Title;

	public UILabel FoodNumber;
	public UILabel RubyNumber;
	public UILabel StoneNumber;

	public UIButtonDelegate BackButtonDelegate;

	public UIButtonDelegate SSprite_BG_Delegate;
	#endregion

	#region General
	public UIPanel GeneralPanel;
	public UIDraggablePanel GeneralPanel_Draggable;

	private float OrinGeneralPanelPosY = -95.78931f;
	private float OrinGeneralPanelClipPosY = -18.21069f;

	public UIPanel GeneralLeaderPanel;

	public UIGrid GeneralGrid;

	public UIGrid GeneralLeaderGrid;

	public UILabel Label_BagCount;
	public UIButtonDelegate Btn_BagPlusDelegate;

	public UILabel Label_MoraleCount;
	public UILabel Label_MoraleUpdateTime;
	public UILabel Label_MoraleEnergy;

	public UISprite Sprite_MoraleBG;
	public UIButtonDelegate Btn_MoralePlusDelegate;

	public UIButtonDelegate Btn_GeneralDelegate;
	public TweenScale Btn_GeneralTweenScale;

	public UISprite Sprite_General;
	public UISprite Sprite_GeneralBG;
	public UISprite Sprite_GeneralBG_SW;
	public UILabel Label_GeneralLV;
	public UIButtonDelegate Btn_GeneralLeaderDelegate;
	public TweenScale Btn_GeneralLeaderTweenScale;

	public UISprite Sprite_GeneralLeader;
	public UISprite Sprite_GeneralLeaderBG;
	public UISprite Sprite_GeneralLeaderStatus;
	public UISprite Sprite_GeneralLeaderStatusBg;
	public UILabel Label_GeneralLeaderLV;

	public UIButton Btn_TabMixture;
	public UIButtonDelegate Btn_TabMixtureDelegate;
	public UISprite Sprite_TabMixture;
	public UILabel Label_TabMixture;

	public UIButton Btn_TabUpgrade;
	public UIButtonDelegate Btn_TabUpgradeDelegate;
	public UISprite Sprite_TabUpgrade;
	public UILabel Label_TabUpgrade;

	public UIButton Btn_TabInfo;
	public UIButtonDelegate Btn_TabInfoDelegate;
	public UISprite Sprite_TabInfo;
	public UILabel Label_TabInfo;

	public UISprite Sprite_InfoBG;

	/// <summary>
	/// These name strings are static, so one value is shared by every UI_General instance rather
	/// than held per screen.
	/// </summary>
	static string Name_GeneralContent_Btn_General;
	static string Name_GeneralContent_Sprite_GeneralBG;
	static string Name_GeneralContent_Sprite_GeneralBG_SW;
	static string Name_GeneralContent_Sprite_General;
	static string Name_GeneralContent_Label_GeneralLV;
	static string Name_GeneralContent_Btn_GeneralLeader;
	static string Name_GeneralContent_Sprite_GeneralLeaderBG;
	static string Name_GeneralContent_Sprite_GeneralLeader;
	static string Name_GeneralContent_Sprite_GeneralLeaderStatus;
	static string Name_GeneralContent_Sprite_GeneralLeaderStatusBg;
	static string Name_GeneralContent_Label_GeneralLeaderLV;

	/// <summary>
	/// Uniform 15% enlargement for a general button. A scale of 1 becomes 1.15 on every axis.
	/// </summary>
	private static readonly Vector3 GeneralBtnZoomIn = new Vector3(1.15f, 1.15f, 1.15f);

	/// <summary>
	/// Same 0–255-then-divide pattern as the sprite colours. Here (255, 227, 111) ends up as about
	/// (1.0, 0.89, 0.44).
	/// </summary>
	private static readonly Color GeneralBgColor = new Color(255f, 227f, 111f, 255f) / 255f;

	private static readonly Color RedColor = new Color(249, 72, 59, 255) / 255f;

	/// <summary>
	/// Bracketed hex form of the same 249, 72, 59 colour as RedColor (F9=249, 48=72, 3B=59). It
	/// suits inline colour tags in label text, where a Color struct cannot be used.
	/// </summary>
	private static readonly string RedColorHex = "[F9483B]";

	private static readonly Color CrimsonColor = new Color(109f, 0f, 0f, 255f) / 255f;

	/// <summary>
	/// Composite format for naming content roots. Formatting Name_General_Root with 7 gives
	/// "GeneralContent_007", because {1:000} pads the number to at least three digits. Numbers of
	/// 1000 and above print with more digits.
	/// </summary>
	public static readonly string Name_General_Root_Format = "{0}_{1:000}";
	public static readonly string Name_General_Root = "GeneralContent";
	private static readonly string Name_GeneralLeader_Root = "GeneralLeaderContent";

	private static readonly string Name_MainInfo_DFSkillContent_Root = "MainInfo_DFSkillContent";
    private static readonly string Name_MainInfo_AtkContent_Root = "MainInfo_AtkContent";
	private static readonly string Name_GeneralInfo_AttributeContent_Root = "GeneralInfo_AttributeContent";
	private static readonly string Name_GeneralInfo_SkillContent_Root = "GeneralInfo_SkillContent";

	#region MainInfoPanel
	public UIPanel MainInfoPanel;

	public UILabel Label_MainInfo_Defend;
	public UISprite Sprite_MainInfo_Defend;
	static string Name_GeneralContent_Label_MainInfo_DFSkill;
	static string Name_GeneralContent_Sprite_MainInfo_DFSkill;

	public UILabel Label_MainInfo_DFSkill_None;

	public UILabel Label_MainInfo_AtkNone;
	public UISprite Sprite_MainInfo_AtkTitle;
	public UISprite Sprite_MainInfo_line;
	public UISprite Sprite_MainInfo_IconBG;
	public UISprite Sprite_MainInfo_IconName;
	public UISprite Sprite_MainInfo_Flower1;
	public UISprite Sprite_MainInfo_Flower2;
	public UISprite Sprite_MainInfo_Flower3;
	public UISprite Sprite_MainInfo_Flower4;
	public UISprite Sprite_MainInfo_IconClass;
	public UISprite Sprite_MainInfo_Icon;
	public UISprite Sprite_MainInfo_IconSD;
	public UILabel Label_MainInfo_Name;
	public UILabel Label_MainInfo_LV;
	public UILabel Label_MainInfo_None;

	public UIButton Btn_MainInfo_Sell;
	public UIButtonDelegate Btn_MainInfo_SellDelegate;
	public UILabel Label_MainInfo_Sell;

	/// <summary>
	/// Static, so whatever object is stored here is shared across all instances of this screen and
	/// outlives any single one.
	/// </summary>
	private static GameObject _firstGeneralContent;
	private static GameObject _firstGeneralLeaderContent;
	private static GameObject _firstMainInfoDFSkillContent;
	private static GameObject _firstMainInfoAtkGridContent;
	private static GameObject _firstGeneralInfoAttributeContent;
	private static GameObject _firstGeneralInfoSkillContent;

	#region Skill

	public UIPanel MainInfo_DFSkillPanel;
	public UIGrid MainInfo_DFSkillGrid;

	public UILabel Label_MainInfo_DFSkill;
	public UISprite Sprite_MainInfo_DFSkill;

	#endregion

	#region Atk

	public UIPanel MainInfo_AtkPanel;
	public UIGrid MainInfo_AtkGrid;

	public UILabel Label_MainInfo_Atk;
	public UISprite Sprite_MainInfo_AtkClass;
	static string Name_GeneralContent_Sprite_MainInfo_AtkClass;
	static string Name_GeneralContent_Label_MainInfo_Atk;
	#endregion

	public UILabel Label_MainInfo_AtkTitle;
	#endregion

	/// <summary>
	/// SerializeField lets Unity serialize these private lists, so entries set in the inspector or
	/// by a saved scene exist before any code runs. Each list starts empty when built in code.
	/// </summary>
	[SerializeField]
	private List<GeneralContentView> _GeneralContents = new List<GeneralContentView>();

	[SerializeField]
	private List<GeneralLeaderContentView> _GeneralLeaderContents = new List<GeneralLeaderContentView>();

	[SerializeField]
	private List<InfoContentView> _GeneralAtkContents = new List<InfoContentView>();

	[SerializeField]
	private List<InfoContentView> _GeneralDefSkillContents = new List<InfoContentView>();

	[SerializeField]
	private List<AttributeContentView> _GeneralAttributeContents = new List<AttributeContentView>();

	[SerializeField]
	private List<GeneralSkillContentView> _GeneralSkillContents = new List<GeneralSkillContentView>();

	[SerializeField]
	private List<UpgradeMaterialContentView> _UpgradeMaterialContents = new List<UpgradeMaterialContentView>();

	[SerializeField]
	private List<MaterialContentView> _MixtureMaterialContents = new List<MaterialContentView>();

    /// <summary>
    /// The general currently picked. CheckLegal and SelectStatus read it, and its Index is the key
    /// into GeneralBag.GeneralS. It is exposed read-only through GetSelectedGeneralContentView.
    /// </summary>
    private GeneralContentView SelectedGeneralContentView;
    public GeneralContentView GetSelectedGeneralContentView
    {
        get
        {
            return SelectedGeneralContentView;
        }
    }

    /// <summary>
    /// The active tab. CheckLegal treats only ETabType.Upgrade as something that can pass and
    /// rejects every other value.
    /// </summary>
    private ETabType CurrentTab;
    public ETabType GetCurrentTab
    {
        get
        {
            return CurrentTab;
        }
    }

    private float UpdateTime = 0.0f;
	private float UpdateTimeExpAnimation = 0.0f;

	/// <summary>
	/// Mirrors Main.NetManage.IsBusy on each read. Nothing is cached, so it reflects the network
	/// manager's state at the moment it is checked.
	/// </summary>
	private bool IsLocked
	{
		get
		{
			return Main.NetManage.IsBusy;
		}
	}

	#endregion

	#region InfoPannel

	#region General Info
	public UIPanel GeneralInfoPanel;

	public UISprite Sprite_GeneralInfo_IconBG;
	public UISprite Sprite_GeneralInfo_IconName;
	public UISprite Sprite_GeneralInfo_Flower1;
	public UISprite Sprite_GeneralInfo_Flower2;
	public UISprite Sprite_GeneralInfo_Flower3;
	public UISprite Sprite_GeneralInfo_Flower4;
	public UISprite Sprite_GeneralInfo_IconClass;
	public UISprite Sprite_GeneralInfo_Icon;
	public UISprite Sprite_GeneralInfo_IconSD;
	public UILabel Label_GeneralInfo_Name;
	public UILabel Label_GeneralInfo_LV;

	public UILabel Label_GeneralInfo_NoSkill;

	public TweenScale TS_GeneralInfo_LV;

	public UIButtonDelegate Btn_GeneralInfo_NaturalSkills_ExplainDelegate;
	public UILabel Label_GeneralInfo_NaturalSkills;
	public UISprite Sprite_GeneralInfo_NaturalSkills;

	public UIButton Btn_GeneralInfo_Left;
	public UIButtonDelegate Btn_GeneralInfo_LeftDelegate;
	public UISprite Sprite_GeneralInfo_Left;
	public UILabel Label_GeneralInfo_Left;
	public UIButton Btn_GeneralInfo_Right;
	public UIButtonDelegate Btn_GeneralInfo_RightDelegate;
	public UISprite Sprite_GeneralInfo_Right;
	public UILabel Label_GeneralInfo_Right;

	public UIButtonDelegate Btn_GeneralInfo_AwokenDelegate;
	public UISprite Sprite_GeneralInfo_Awoken;
	public UILabel Label_GeneralInfo_Awoken;

	public UIGrid GeneralInfo_AttributeGrid;

	public UILabel Label_GeneralInfo_MainAttribute;
	public UISprite Sprite_GeneralInfo_Attribute;
	public UISprite Sprite_GeneralInfo_AttributeKind;
	public UILabel Label_GeneralInfo_Attribute;
	public UILabel Label_GeneralInfo_Attribute2;
	public UISprite Sprite_GeneralInfo_UpArrow;
	static string Name_GeneralContent_Label_GeneralInfo_MainAttribute;
	static string Name_GeneralContent_Sprite_GeneralInfo_Attribute;
	static string Name_GeneralContent_Sprite_GeneralInfo_AttributeKind;
	static string Name_GeneralContent_Label_GeneralInfo_Attribute;
	static string Name_GeneralContent_Label_GeneralInfo_Attribute2;
	static string Name_GeneralContent_Sprite_GeneralInfo_UpArrow;

	public UIGrid GeneralInfo_SkillGrid;

	public UIButtonDelegate Btn_GeneralInfo_SkillDelegate;
	public UILabel Label_GeneralInfo_Skill;
	public UILabel Label_GeneralInfo_SkillForGeneral;
	public UISprite Sprite_GeneralInfo_SkillIcon;
	public UISprite Sprite_GeneralInfo_SkillPlus;
	static string Name_GeneralContent_Btn_GeneralInfo_SkillDelegate;
	static string Name_GeneralContent_Label_GeneralInfo_Skill;
	static string Name_GeneralContent_Label_GeneralInfo_SkillForGeneral;
	static string Name_GeneralContent_Sprite_GeneralInfo_SkillIcon;
	static string Name_GeneralContent_Sprite_GeneralInfo_SkillPlus;
	#endregion

	#region Upgrade
	public UIPanel UpgradePanel;

	public UISprite Sprite_Upgrade_IconName;
	public UISprite Sprite_Upgrade_Flower1;
	public UISprite Sprite_Upgrade_Flower2;
	public UISprite Sprite_Upgrade_Flower3;
	public UISprite Sprite_Upgrade_Flower4;
	public UISprite Sprite_Upgrade_Class;
	public UISprite Sprite_Upgrade_Icon;
	public UISprite Sprite_Upgrade_IconSD;
	public UILabel Label_Upgrade_Name;
	public UILabel Label_Upgrade_LV;
	public UILabel Label_Upgrade_NoGeneral;
	public UILabel Label_Upgrade_NoneFunction;

	public UISprite Sprite_Upgrade_Material_PlusL;
	public UISprite Sprite_Upgrade_Material_PlusR;

	public UILabel Label_Upgrade_Explanation_Note;
	public UILabel Label_Upgrade_Explanation_General1_LV;
	public UISprite Sprite_Upgrade_Explanation_General1_BG;
	public UISprite Sprite_Upgrade_Explanation_General1_Class;
	public UISprite Sprite_Upgrade_Explanation_General1;
	public UILabel Label_Upgrade_Explanation_General2_LV;
	public UISprite Sprite_Upgrade_Explanation_General2_BG;
	public UISprite Sprite_Upgrade_Explanation_General2_Class;
	public UISprite Sprite_Upgrade_Explanation_General2;

	public UIButton Btn_Upgrade_Strengthen;
	public UIButtonDelegate Btn_Upgrade_StrengthenDelegate;
	public UILabel Label_Upgrade_Strengthen_Gold;
	public UISprite Sprite_Upgrade_Strengthen;
	public UISprite Sprite_Upgrade_Strengthen_Gold;
	public UILabel Label_Upgrade_Strengthen_Note;

	public UILabel Label_Upgrade_Material_Title;

	public UIButtonDelegate Btn_Upgrade_Material1Delegate;
	public UISprite Sprite_Upgrade_Material1;
	public UISprite Sprite_Upgrade_Material1_Plus;
	public UISprite Sprite_Upgrade_Material1_Class;
	public UISprite Sprite_Upgrade_Material1_BG;
	public UILabel Label_Upgrade_Material1_LvNeed;

	public UIButtonDelegate Btn_Upgrade_Material2Delegate;
	public UISprite Sprite_Upgrade_Material2;
	public UISprite Sprite_Upgrade_Material2_Plus;
	public UISprite Sprite_Upgrade_Material2_Class;
	public UISprite Sprite_Upgrade_Material2_BG;
	public UILabel Label_Upgrade_Material2_LvNeed;

	public UIButtonDelegate Btn_Upgrade_Material3Delegate;
	public UISprite Sprite_Upgrade_Material3;
	public UISprite Sprite_Upgrade_Material3_Plus;
	public UISprite Sprite_Upgrade_Material3_Class;
	public UISprite Sprite_Upgrade_Material3_BG;
	public UILabel Label_Upgrade_Material3_LvNeed;
	#endregion

	#region Mixture
	public UIPanel MixturePanel;

	public UIButtonDelegate Btn_Mixture_ShopDelegate;
	public UILabel Label_Mixture_Shop;
	public UIButton Btn_Mixture_L;
	public UISprite Sprite_Mixture_L;
	public UIButtonDelegate Btn_Mixture_LDelegate;
	public UILabel Label_Mixture_L;
	public UIButton Btn_Mixture_R;
	public UISprite Sprite_Mixture_R;
	public UISprite Sprite_Mixture_R_Gold;
	public UIButtonDelegate Btn_Mixture_RDelegate;
	public UILabel Label_Mixture_R_Gold;

	public UILabel Label_Mixture_Material_Title;

	public UILabel Label_Mixture_ExpTitle;
	public UILabel Label_Mixture_Exp;
	public UILabel Label_Mixture_NextExp;

	public UILabel Label_Mixture_MaxLv;
	public UILabel Label_Mixture_LvMaxHint;

	public UISprite Sprite_Mixture_Line;

	public UILabel Label_Mixture_OldLV;
	public UISprite Sprite_Mixture_Point;
	public UILabel Label_Mixture_NewLV;

	public UISprite Sprite_Mixture_IconName;
	public UISprite Sprite_Mixture_Flower1;
	public UISprite Sprite_Mixture_Flower2;
	public UISprite Sprite_Mixture_Flower3;
	public UISprite Sprite_Mixture_Flower4;
	public UILabel Label_Mixture_Name;
	public UISprite Sprite_Mixture_Class;
	public UISprite Sprite_Mixture_Icon;
	public UISprite Sprite_Mixture_IconSD;
	public UILabel Label_Mixture_NoGeneral;

	public UILabel Label_Mixture_LV;
	public UIButtonScale Label_Mixture_LV_Scale;
	public UILabel Label_Mixture_BarLV;
	public UISlider Sld_Bar_Mixture;
	private bool bFlashMixtureLv;

	public MixtureAnimation CurMixtureAni;

	public UIButton Btn_Mixture_Material1;
	public UIButtonDelegate Btn_Mixture_Material1Delegate;
	public UISprite Sprite_Mixture_Material1;
	public UISprite Sprite_Mixture_Material1_Plus;
	public UISprite Sprite_Mixture_Material1_BG;
	public UILabel Label_Mixture_Material1_LV;

	public UIButton Btn_Mixture_Material2;
	public UIButtonDelegate Btn_Mixture_Material2Delegate;
	public UISprite Sprite_Mixture_Material2;
	public UISprite Sprite_Mixture_Material2_Plus;
	public UISprite Sprite_Mixture_Material2_BG;
	public UILabel Label_Mixture_Material2_LV;

	public UIButton Btn_Mixture_Material3;
	public UIButtonDelegate Btn_Mixture_Material3Delegate;
	public UISprite Sprite_Mixture_Material3;
	public UISprite Sprite_Mixture_Material3_Plus;
	public UISprite Sprite_Mixture_Material3_BG;
	public UILabel Label_Mixture_Material3_LV;

	public UIButton Btn_Mixture_Material4;
	public UIButtonDelegate Btn_Mixture_Material4Delegate;
	public UISprite Sprite_Mixture_Material4;
	public UISprite Sprite_Mixture_Material4_Plus;
	public UISprite Sprite_Mixture_Material4_BG;
	public UILabel Label_Mixture_Material4_LV;

	public UIButton Btn_Mixture_Material5;
	public UIButtonDelegate Btn_Mixture_Material5Delegate;
	public UISprite Sprite_Mixture_Material5;
	public UISprite Sprite_Mixture_Material5_Plus;
	public UISprite Sprite_Mixture_Material5_BG;
	public UILabel Label_Mixture_Material5_LV;
	#endregion
	#endregion

	/// <summary>
	/// Picks which per-general gold field GetMaterialsCost sums. Sell uses SellGold and Upgrade
	/// uses CostGold; Null and MAX_COUNT match no case and yield 0.
	/// </summary>
	public enum EMaterialKind
	{
		Null,
		Sell,
		Upgrade,
        MAX_COUNT
	}

    private static Dictionary<string, int> op;

	/// <summary>
	/// Returns the same list object as _Materials, not a copy. Adding or removing through this
	/// property changes what the cost and legality checks see.
	/// </summary>
	public List<ushort> Materials
	{
		get
		{
			return _Materials;
		}
	}

	/// <summary>
	/// Each entry is an index into Main.SaveData.GeneralBag.GeneralS, not a general id or level. A
	/// duplicated index is counted once per occurrence by every loop in this class.
	/// </summary>
	private List<ushort> _Materials = new List<ushort>();

    /// <summary>
    /// Classifies the current selection. Unselected means no view is selected, Empty means the
    /// selected view is flagged isEmpty, and General means it holds a real general.
    /// </summary>
    private enum ESelectStatus
	{
		TotalCount,
		Unselected,
		Empty,
		General
	}

	private ESelectStatus SelectStatus
	{
		get
		{
			// The null test must come first, because reading isEmpty on a missing view would
			// throw.
			if (SelectedGeneralContentView == null)
			{
				return ESelectStatus.Unselected;
			}
			else if (SelectedGeneralContentView.isEmpty)
			{
				return ESelectStatus.Empty;
			}
			else
			{
				return ESelectStatus.General;
			}
		}
	}

	/// <summary>
	/// Sums one gold field over every material in order. For example, with materials [3, 8] whose
	/// SellGold values are 100 and 250, Sell returns 350. The result is an int with no overflow
	/// check.
	/// </summary>
	public int GetMaterialsCost(EMaterialKind kind)
	{
		int cost = 0;

		// An empty list returns 0 before the switch, whatever kind is asked for.
		if (_Materials.Count == 0)
			return cost;

		switch (kind)
		{
			// Each iteration indexes GeneralS with the stored ushort. An index outside the bag
			// throws here rather than being skipped.
			case EMaterialKind.Sell:
				for (int i = 0; i < _Materials.Count; i++)
				{
					cost += Main.SaveData.GeneralBag.GeneralS[_Materials[i]].SellGold;
				}
				break;
			case EMaterialKind.Upgrade:
				for (int i = 0; i < _Materials.Count; i++)
				{
					cost += Main.SaveData.GeneralBag.GeneralS[_Materials[i]].CostGold;
				}
				break;
		}

		return cost;
	}

	/// <summary>
	/// Returns true as soon as any material has a class level of 3 or more, other than exactly 5.
	/// For example, [class 5, class 2] gives false, while [class 5, class 4] gives true at the
	/// second entry.
	/// </summary>
	public bool CheckMaterialsIncludeHighClass()
	{
		for (int i = 0; i < _Materials.Count; i++)
		{
			// Class 5 is excluded by this early continue before the >= 3 test. That leaves 3, 4
			// and anything above 5 as the levels that count.
			if (Main.SaveData.GeneralBag.GeneralS[_Materials[i]].ClassLevel == 5)
				continue;

			if (Main.SaveData.GeneralBag.GeneralS[_Materials[i]].ClassLevel >= 3)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Validates the pending action for the current tab. Upgrade is the only tab that can return
	/// true, and then only when every listed condition holds. Checks run in order and stop at the
	/// first failure, so later lookups never run without a selection.
	/// </summary>
	public bool CheckLegal()
	{
		switch (CurrentTab)
		{
			// The material count must equal EvolutionNeedNum exactly. For example, if the general
			// needs 2, then 1 or 3 materials both fail. Only materials whose status is Rest are
			// then checked for level and class; materials in any other status pass the loop
			// unchecked.
			case ETabType.Upgrade:
				// Without this guard, the Index lookups below would dereference a missing
				// selection.
				if (SelectedGeneralContentView == null)
					return false;
				//如果不能進化
				if (!Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].CanEvolution)
					return false;
				//如果進化材料數目不夠
				if (Materials.Count != Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].EvolutionNeedNum)
					return false;
				//確認進化材料
				for (int i = 0; i < Materials.Count; i++)
				{
					//如果不是休息中的將領，略過檢查
					if (Main.SaveData.GeneralBag.GetGeneralStatus(Materials[i]) != EGeneralStatus.Rest)
						continue;

                    //如果等級不夠
					if (Main.SaveData.GeneralBag.GeneralS[Materials[i]].Lv <
                        Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].EvolutionNeedLv)
						return false;
                    //如果階級不對
					if (Main.SaveData.GeneralBag.GeneralS[Materials[i]].ClassLevel !=
                        Main.SaveData.GeneralBag.GeneralS[SelectedGeneralContentView.Index].ClassLevel)
						return false;
				}
				// Reaching here means every Upgrade condition passed, so control falls to the
				// final return true.
				break;
			// Any tab other than Upgrade, including an unset one, is never legal.
			default:
				return false;
		}
		return true;
	}
}
