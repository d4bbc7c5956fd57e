/*
 * Drives a two-tab social window: a ranked friend list with gift and visit buttons above the local
 * player's own row, and an invite list with a milestone reward strip whose cells can be claimed.
 * On Awake it binds the named child widgets to fields, records the template cells' component
 * names, hides the two templates and opens the friend tab. Each tab object owns at most twenty
 * cloned cells keyed from 1. The cells are built once, when that tab's social data first arrives.
 * Paging rebinds the same cells to a 20-entry slice of the data rather than creating new ones.
 * Open, the per-frame Update, tab clicks, page buttons and DisableBtn all forward to whichever tab
 * is current, while the static CurTabType, tab colors, tab depth, grid position and cell component
 * names are shared by every instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
/// <summary>
/// Awake has to run before Open or any tab call, because Open and both tab objects read fields that
/// StartComponentLinks fills and objects that Init creates.
/// </summary>
public class UI_Kakao : UIBase
{
	/// <summary>
	/// This is both the page size and the cap on cloned cells. The allocate methods build at most
	/// this many cells, and ChangePage maps page n to entries (n-1)*20 up to (n-1)*20+19, so page 3
	/// starts at entry 40. Changing the value changes the cell count and the page split together.
	/// </summary>
	public const int FRIEND_ONE_PAGE_MAX_NUM = 20;
	/// <summary>
	/// Init gives these values to NextButton_Delegate and PreButton_Delegate as tags.
	/// OnClick_ChangePage pages forward only for NEXT_PAGE_TAG and treats any other tag as
	/// backward.
	/// </summary>
	private const int NEXT_PAGE_TAG = 0;
	private const int PREV_PAGE_TAG = 1;
	/// <summary>
	/// These are local positions for an invite cell's label. SetCanGetMoneyButtonPos uses the first
	/// when the money amount and icon sit beside the label, and the second when both are hidden.
	/// </summary>
	private static Vector3 InviteLbl_Pos = new Vector3(-30.1f, 0, 0);
	private static Vector3 InviteLbl_NoMoney_Pos = new Vector3(5, 0, 0);
	/// <summary>
	/// Background slice tints for rank 1, 2 and 3 rows, given as 0-255 components divided by 255.
	/// The local row and the friend cells both use them.
	/// </summary>
	private static readonly Color FirstRankColor = new Color(239 / 255f, 192 / 255f, 102 / 255f);
	private static readonly Color SecondRankColor = new Color(170 / 255f, 197 / 255f, 219 / 255f);
	private static readonly Color ThirdRankColor = new Color(177 / 255f, 99 / 255f, 95 / 255f);
	#region Component Links
	/// <summary>
	/// Binds fields by matching each script's GameObject name against the cases below. Objects that
	/// are not named in a case are ignored, and so are scripts whose object name is null.
	/// </summary>
	private void StartComponentLinks()
	{
		// The true argument also returns scripts on inactive children, so widgets that start
		// hidden in the prefab are still bound.
		Component[] components = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for (int i = 0; i < components.Length; i++)
		{
			string componentName = components[i].gameObject.name;
			if (componentName == null)
			{
				continue;
			}

			// If two objects share a name, the one visited later overwrites the field.
			switch (componentName)
			{
				// A case with a plain as cast assigns every script on that object in turn, so the
				// last script listed decides the field, and a script of another type leaves the
				// field null. Objects that carry several scripts use the is-chains instead, which
				// send each type to its own field.
				case "WindowsPanel": WindowsPanel = components[i] as UIPanel; break;
				case "Lbl_Title": Lbl_Title = components[i] as UILabel; break;
				case "Sprite_Title":
					if (components[i] is UISprite) { Sprite_Title = components[i] as UISprite; }
					else if (components[i] is UIButtonDelegate) { Sprite_Title_Delegate = components[i] as UIButtonDelegate; }
					break;
				case "WindowPanelBG": WindowPanelBG = components[i] as UISprite; break;
				case "FoodIcon": FoodIcon = components[i] as UISprite; break;
				case "FoodNumber": FoodNumber = components[i] as UILabel; break;
				case "RubyIcon": RubyIcon = components[i] as UISprite; break;
				case "RubyNumber": RubyNumber = components[i] as UILabel; break;
				case "StoneIcon": StoneIcon = components[i] as UISprite; break;
				case "StoneNumber": StoneNumber = components[i] as UILabel; break;

				case "BackButton":
					if (components[i] is UIButton) { BackButton = components[i] as UIButton; }
					else if (components[i] is UIButtonScale) { BackButton_Scale = components[i] as UIButtonScale; }
					else if (components[i] is UIButtonOffset) { BackButton_Offset = components[i] as UIButtonOffset; }
					else if (components[i] is UIButtonDelegate) { BackButton_Delegate = components[i] as UIButtonDelegate; }
					break;
				case "BackButtonBG": BackButtonBG = components[i] as UISlicedSprite; break;

				case "UnitCellLocal":
					UnitCellLocal = components[i] as UIButtonDelegate;
					break;
				case "UnitLocalIcon":
					if (components[i] is UISprite) { UnitLocalIcon = components[i] as UISprite; }
					else if (components[i] is UIButtonDelegate) { UnitLocalIcon_Delegate = components[i] as UIButtonDelegate; }
					break;
				case "UnitLocalIconFB":
					UnitLocalIconFB = components[i] as UITexture;
					break;
				case "UnitLocalDragonLv_label":
					UnitLocalDragonLv_label = components[i] as UILabel;
					break;
				case "UnitLocalDragonLv_Icon":
					UnitLocalDragonLv_Icon = components[i] as UISprite;
					break;
				case "UnitLocalBGSpecial":
					UnitLocalBGSpecial = components[i] as UISprite;
					break;
				case "UnitmedalLocal":
					UnitmedalLocal = components[i] as UISprite;
					break;

				case "UnitLocalInfo1PlayerName_Lbl":
					UnitLocalInfo1PlayerName_Lbl = components[i] as UILabel;
					break;
				case "UnitLocallCellBG":
					UnitLocallCellBG = components[i] as UISprite;
					break;
				case "UnitLocalInfo2LV_Lbl":
					UnitLocalInfo2LV_Lbl = components[i] as UILabel;
					break;
				case "UnitLocalInfo3Score_Lbl":
					UnitLocalInfo3Score_Lbl = components[i] as UILabel;
					break;
				case "UnitLocalTopRankSliceBar":
					UnitLocalTopRankSliceBar = components[i] as UISprite;
					break;
				case "UnitLocalTopRankBgSlice":
					UnitLocalTopRankBgSlice = components[i] as UISprite;
					break;
				case "UnitLocalRank_Lbl":
					UnitLocalRank_Lbl = components[i] as UILabel;
					break;
				case "UnitLocalTopIconRank":
					UnitLocalTopIconRank = components[i] as UISprite;
					break;
				case "UnitLocalTopIconKing":
					UnitLocalTopIconKing = components[i] as UISprite;
					break;
				case "UnitLocalBG_Sprite":
					UnitLocalBG_Sprite = components[i] as UISprite;
					break;
				case "SendGift_Pnl":
					SendGift_Pnl = components[i] as UIPanel;
					break;
				case "SendGift_Lbl":
					SendGift_Lbl = components[i] as UILabel;
					break;
				case "SendGift_Icon":
					SendGift_Icon = components[i] as UISprite;
					break;

				case "UnitLocal_Info_SliceBar":
					UnitLocal_Info_SliceBar = components[i] as UISprite;
					break;
				case "Pnl_NowPage": Pnl_NowPage = components[i] as UIPanel; break;
				case "PageLabelBG": PageLabelBG = components[i] as UISprite; break;
				case "PageLabel": PageLabel = components[i] as UILabel; break;
				// The page buttons carry four scripts. Init tags and subscribes the
				// UIButtonDelegate one, while the tabs show and hide the object through NextButton
				// and PreButton, the UIButtonSound fields.
				case "NextButton":
					if (components[i] is UIButtonSound) { NextButton = components[i] as UIButtonSound; }
					else if (components[i] is UIButtonDelegate) { NextButton_Delegate = components[i] as UIButtonDelegate; }
					else if (components[i] is UIButton) { NextButton_UIButton = components[i] as UIButton; }
					else if (components[i] is UIButtonPlayAnimation) { NextButton_PlayAnimation = components[i] as UIButtonPlayAnimation; }
					break;
				case "NextButtonBG": NextButtonBG = components[i] as UISprite; break;
				case "NextButtonLabel": NextButtonLabel = components[i] as UILabel; break;
				case "PreButton":
					if (components[i] is UIButtonSound) { PreButton = components[i] as UIButtonSound; }
					else if (components[i] is UIButtonDelegate) { PreButton_Delegate = components[i] as UIButtonDelegate; }
					else if (components[i] is UIButton) { PreButton_UIButton = components[i] as UIButton; }
					else if (components[i] is UIButtonPlayAnimation) { PreButton_PlayAnimation = components[i] as UIButtonPlayAnimation; }
					break;
				case "PreButtonBG": PreButtonBG = components[i] as UISprite; break;
				case "PreButtonLabel": PreButtonLabel = components[i] as UILabel; break;

				case "SSprite_TabBG":
					SSprite_TabBG = components[i] as UISlicedSprite;
					break;
				case "Tab1_Friend":
					if (components[i] is UIButton) { Tab1_Friend = components[i] as UIButton; }
					else if (components[i] is UIButtonSound) { Tab1_Friend_Sound = components[i] as UIButtonSound; }
					else if (components[i] is UIButtonDelegate) { Tab1_Friend_Delegate = components[i] as UIButtonDelegate; }
					else if (components[i] is UIButtonPlayAnimation) { Tab1_Friend_PlayAnimation = components[i] as UIButtonPlayAnimation; }
					break;
				case "Tab1_FriendBG":
					Tab1_FriendBG = components[i] as UISprite;
					break;
				case "Tab1_FriendLabel":
					Tab1_FriendLabel = components[i] as UILabel;
					break;
				case "Tab2_Invite":
					if (components[i] is UIButton) { Tab2_Invite = components[i] as UIButton; }
					else if (components[i] is UIButtonSound) { Tab2_Invite_Sound = components[i] as UIButtonSound; }
					else if (components[i] is UIButtonDelegate) { Tab2_Invite_Delegate = components[i] as UIButtonDelegate; }
					else if (components[i] is UIButtonPlayAnimation) { Tab2_Invite_PlayAnimation = components[i] as UIButtonPlayAnimation; }
					break;
				case "Tab2_InviteBG":
					Tab2_InviteBG = components[i] as UISprite;
					break;
				case "Tab2_InviteLabel":
					Tab2_InviteLabel = components[i] as UILabel;
					break;

				// The reward strip root. The invite tab shows it and the friend tab hides it.
				case "RewardRoot":
					RewardRoot = components[i] as UIButtonDelegate;
					break;
				case "Sprite_RewardBG":
					Sprite_RewardBG = components[i] as UISprite;
					break;
				case "Sprite_TatlalInviteBG":
					Sprite_TatlalInviteBG = components[i] as UISprite;
					break;
				case "Lbl_TatlalInviteInfo":
					Lbl_TatlalInviteInfo = components[i] as UILabel;
					break;
				case "Lbl_TatlalInviteNum":
					Lbl_TatlalInviteNum = components[i] as UILabel;
					break;
				case "RewardCell":
					if (components[i] is UIButtonDelegate) { RewardCell_Delegate = components[i] as UIButtonDelegate; }
					break;
				case "Sprite_Reward_BG":
					Sprite_Reward_BG = components[i] as UISprite;
					break;
				case "Sprite_Reward_Icon":
					Sprite_Reward_Icon = components[i] as UISprite;
					break;
				case "Sprite_Reward_Num_BG":
					Sprite_Reward_Num_BG = components[i] as UISprite;
					break;
				case "Lbl_Reward_Num":
					Lbl_Reward_Num = components[i] as UILabel;
					break;
				case "Sprite_Reward_LV_BG":
					Sprite_Reward_LV_BG = components[i] as UISprite;
					break;
				case "Lbl_Reward_LV":
					Lbl_Reward_LV = components[i] as UILabel;
					break;

				// Reward cells A to D are the claimable ones. Init tags them 133 to 136 and routes
				// their clicks to OnClick_GetInviteReward, which uses the tag as a parameter row
				// id.
				case "RewardCellA":
					if (components[i] is UIButtonDelegate) { RewardCellA_Delegate = components[i] as UIButtonDelegate; }
					break;
				case "Sprite_RewardA_BG":
					Sprite_RewardA_BG = components[i] as UISprite;
					break;
				case "Sprite_RewardA_Icon":
					Sprite_RewardA_Icon = components[i] as UISprite;
					break;
				case "Sprite_RewardA_Num_BG":
					Sprite_RewardA_Num_BG = components[i] as UISprite;
					break;
				case "Lbl_RewardA_Num":
					Lbl_RewardA_Num = components[i] as UILabel;
					break;
				case "Sprite_RewardA_LV_BG":
					Sprite_RewardA_LV_BG = components[i] as UISprite;
					break;
				case "Lbl_RewardA_LV":
					Lbl_RewardA_LV = components[i] as UILabel;
					break;

				case "RewardCellB":
					if (components[i] is UIButtonDelegate) { RewardCellB_Delegate = components[i] as UIButtonDelegate; }
					break;
				case "Sprite_RewardB_BG":
					Sprite_RewardB_BG = components[i] as UISprite;
					break;
				case "Sprite_RewardB_Icon":
					Sprite_RewardB_Icon = components[i] as UISprite;
					break;
				case "Sprite_RewardB_Num_BG":
					Sprite_RewardB_Num_BG = components[i] as UISprite;
					break;
				case "Lbl_RewardB_Num":
					Lbl_RewardB_Num = components[i] as UILabel;
					break;
				case "Sprite_RewardB_LV_BG":
					Sprite_RewardB_LV_BG = components[i] as UISprite;
					break;
				case "Lbl_RewardB_LV":
					Lbl_RewardB_LV = components[i] as UILabel;
					break;

				case "RewardCellC":
					if (components[i] is UIButtonDelegate) { RewardCellC_Delegate = components[i] as UIButtonDelegate; }
					break;
				case "Sprite_RewardC_BG":
					Sprite_RewardC_BG = components[i] as UISprite;
					break;
				case "Sprite_RewardC_Icon":
					Sprite_RewardC_Icon = components[i] as UISprite;
					break;
				case "Sprite_RewardC_Num_BG":
					Sprite_RewardC_Num_BG = components[i] as UISprite;
					break;
				case "Lbl_RewardC_Num":
					Lbl_RewardC_Num = components[i] as UILabel;
					break;
				case "Sprite_RewardC_LV_BG":
					Sprite_RewardC_LV_BG = components[i] as UISprite;
					break;
				case "Lbl_RewardC_LV":
					Lbl_RewardC_LV = components[i] as UILabel;
					break;

				case "RewardCellD":
					if (components[i] is UIButtonDelegate) { RewardCellD_Delegate = components[i] as UIButtonDelegate; }
					break;
				case "Sprite_RewardD_BG":
					Sprite_RewardD_BG = components[i] as UISprite;
					break;
				case "Sprite_RewardD_Icon":
					Sprite_RewardD_Icon = components[i] as UISprite;
					break;
				case "Sprite_RewardD_Num_BG":
					Sprite_RewardD_Num_BG = components[i] as UISprite;
					break;
				case "Lbl_RewardD_Num":
					Lbl_RewardD_Num = components[i] as UILabel;
					break;
				case "Sprite_RewardD_LV_BG":
					Sprite_RewardD_LV_BG = components[i] as UISprite;
					break;
				case "Lbl_RewardD_LV":
					Lbl_RewardD_LV = components[i] as UILabel;
					break;

				// RefreshRewardInfo toggles these check marks, one for each reward entry.
				case "CheckPanel":
					CheckPanel = components[i] as UIPanel;
					break;
				case "Sprite_Check_Reward":
					Sprite_Check_Reward = components[i] as UISprite;
					break;
				case "Sprite_Check_RewardA":
					Sprite_Check_RewardA = components[i] as UISprite;
					break;
				case "Sprite_Check_RewardB":
					Sprite_Check_RewardB = components[i] as UISprite;
					break;
				case "Sprite_Check_RewardC":
					Sprite_Check_RewardC = components[i] as UISprite;
					break;
				case "Sprite_Check_RewardD":
					Sprite_Check_RewardD = components[i] as UISprite;
					break;
				case "Sprite_RewardLineA":
					Sprite_RewardLineA = components[i] as UISprite;
					break;
				case "Sprite_RewardLineB":
					Sprite_RewardLineB = components[i] as UISprite;
					break;
				case "Sprite_RewardLineC":
					Sprite_RewardLineC = components[i] as UISprite;
					break;

				// One object holds both the panel and its draggable script. Both tabs' ChangePage
				// call ResetPosition on the draggable one, so each new page starts from the reset
				// scroll position.
				case "UnitListPanel":
					if (components[i] is UIPanel) { UnitListPanel = components[i] as UIPanel; }
					else if (components[i] is UIDraggablePanel) { UnitListPanel_DragPanel = components[i] as UIDraggablePanel; }
					break;
				case "FriendGrid":
					FriendGrid = components[i] as UIGrid;
					break;
				// This is the template friend cell. Init keeps its GameObject as friendCellGO and
				// hides it, and AllocateFriendSlot clones it. The Unit, GiftButton and VisitButton
				// fields that follow are the template's parts, whose names SetupCellName records
				// so each clone's __Friend can find its own copies.
				case "UnitCell":
					UnitCell = components[i] as UIDragPanelContents;
					break;
				case "GiftButton":
					if (components[i] is UIButton) { GiftButton = components[i] as UIButton; }
					else if (components[i] is UIButtonDelegate) { GiftButton_Delegate = components[i] as UIButtonDelegate; }
					else if (components[i] is UIButtonSound) { GiftButton_Sound = components[i] as UIButtonSound; }
					else if (components[i] is UIButtonScale) { GiftButton_Scale = components[i] as UIButtonScale; }
					else if (components[i] is UIButtonOffset) { GiftButton_Offset = components[i] as UIButtonOffset; }
					break;
				case "GiftButton_Lbl":
					GiftButton_Lbl = components[i] as UILabel;
					break;
				case "GiftButton_BG":
					GiftButton_BG = components[i] as UISprite;
					break;
				case "VisitButton":
					if (components[i] is UIButton) { VisitButton = components[i] as UIButton; }
					else if (components[i] is UIButtonDelegate) { VisitButton_Delegate = components[i] as UIButtonDelegate; }
					else if (components[i] is UIButtonSound) { VisitButton_Sound = components[i] as UIButtonSound; }
					else if (components[i] is UIButtonScale) { VisitButton_Scale = components[i] as UIButtonScale; }
					else if (components[i] is UIButtonOffset) { VisitButton_Offset = components[i] as UIButtonOffset; }
					break;
				case "VisitButton_Lbl":
					VisitButton_Lbl = components[i] as UILabel;
					break;
				case "VisitButton_BG":
					VisitButton_BG = components[i] as UISprite;
					break;
				case "UnitDragonLv":
					UnitDragonLv = components[i] as UIButtonDelegate;
					break;
				case "UnitDragonLv_Lbl":
					UnitDragonLv_Lbl = components[i] as UILabel;
					break;
				case "UnitDragonLv_Icon":
					UnitDragonLv_Icon = components[i] as UISprite;
					break;
				case "UnitScore":
					UnitScore = components[i] as UIButtonDelegate;
					break;
				case "UnitScore_Lbl":
					UnitScore_Lbl = components[i] as UILabel;
					break;
				case "UnitScore_Icon":
					UnitScore_Icon = components[i] as UISprite;
					break;
				case "UnitIcon":
					UnitIcon = components[i] as UISprite;
					break;
				case "UnitIconFB":
					UnitIconFB = components[i] as UITexture;
					break;
				case "UnitIconBG_Sprite":
					UnitIconBG_Sprite = components[i] as UISprite;
					break;
				case "UnitInfo1PlayerName_Lbl":
					UnitInfo1PlayerName_Lbl = components[i] as UILabel;
					break;
				case "UnitInfo2LV_Lbl":
					UnitInfo2LV_Lbl = components[i] as UILabel;
					break;
				case "UnitTopRankBgSlice":
					UnitTopRankBgSlice = components[i] as UISprite;
					break;
				case "UnitTopRankSliceBar":
					UnitTopRankSliceBar = components[i] as UISprite;
					break;
				case "UnitRank_Lbl":
					UnitRank_Lbl = components[i] as UILabel;
					break;
				case "UnitTopIconRank":
					UnitTopIconRank = components[i] as UISprite;
					break;
				case "UnitTopIconKing":
					UnitTopIconKing = components[i] as UISprite;
					break;
				case "UnitCellBG":
					UnitCellBG = components[i] as UISprite;
					break;
				case "UnitGiftIcon_Sprite":
					UnitGiftIcon_Sprite = components[i] as UISprite;
					break;
				case "UnitGiftBlock_Sprite":
					UnitGiftBlock_Sprite = components[i] as UISprite;
					break;

				// These are the invite template's parts. Init takes the template cell itself to be
				// the parent of SSprite_FBBG.
				case "InviteGrid":
					InviteGrid = components[i] as UIGrid;
					break;
				case "SSprite_CellBG":
					if (components[i] is UISprite) { SSprite_CellBG = components[i] as UISprite; }
					else if (components[i] is UIDragPanelContents) { SSprite_CellBG_UIDragPanelContents = components[i] as UIDragPanelContents; }
					break;
				case "Btn_Get":
					if (components[i] is UIButton) { Btn_Get = components[i] as UIButton; }
					else if (components[i] is UIButtonDelegate) { Btn_Get_UIButtonDelegate = components[i] as UIButtonDelegate; }
					else if (components[i] is UIDragPanelContents) { Btn_Get_UIDragPanelContents = components[i] as UIDragPanelContents; }
					else if (components[i] is UIButtonPlayAnimation) { Btn_Get_PlayAnimation = components[i] as UIButtonPlayAnimation; }
					break;
				case "SSprite_Get_BG":
					SSprite_Get_BG = components[i] as UISprite;
					break;
				case "Sprite_Get_Money":
					Sprite_Get_Money = components[i] as UISprite;
					break;
				case "Lbl_Money":
					Lbl_Money = components[i] as UILabel;
					break;
				case "Lbl_Invite":
					Lbl_Invite = components[i] as UILabel;
					break;
				case "Texture_FB":
					if (components[i] is UITexture) { Texture_FB = components[i] as UITexture; }
					else if (components[i] is UIDragPanelContents) { Texture_FB_UIDragPanelContents = components[i] as UIDragPanelContents; }
					break;
				case "Lbl_Name":
					Lbl_Name = components[i] as UILabel;
					break;
				case "SSprite_FBBG":
					if (components[i] is UISprite) { SSprite_FBBG = components[i] as UISprite; }
					else if (components[i] is UIDragPanelContents) { SSprite_FBBG_UIDragPanelContents = components[i] as UIDragPanelContents; }
					break;
				case "Lbl_Hint":
					Lbl_Hint = components[i] as UILabel;
					break;
				case "SSprite_BBG":
					if (components[i] is UISprite) { SSprite_BBG = components[i] as UISprite; }
					else if (components[i] is UIButtonDelegate) { SSprite_BBG_Delegate = components[i] as UIButtonDelegate; }
					break;
				case "Lbl_MsgHint":
					Lbl_MsgHint = components[i] as UILabel;
					break;
				case "ResChgObj":
					ResChgObj = components[i] as UIPanel;
					break;
				case "Prototype_ResChg":
					Prototype_ResChg = components[i] as UIPanelAlpha;
					break;
				case "Lbl_ResChgObj":
					Lbl_ResChgObj = components[i] as UILabel;
					break;
				case "Sprite_ResChgObj":
					Sprite_ResChgObj = components[i] as UISprite;
					break;
			}
		}
	}
	#endregion

	/// <summary>
	/// Binding must come first, because Init reads the fields that StartComponentLinks fills.
	/// </summary>
	void Awake()
	{
		StartComponentLinks();
		Init();
	}

	/// <summary>
	/// Holds the name in a fixed 30-char buffer: at most 15 name chars, followed by ... when the
	/// name is longer. A 20-char name becomes its first 15 chars plus ..., 18 chars in all. The
	/// getter strips the unused zero chars.
	/// </summary>
	public string showName
	{
		get { return new string(_showName).Replace("\0", string.Empty); }
		set
		{
			_showName = new char[30];
			value.CopyTo(0, _showName, 0, value.Length <= 15 ? value.Length : 15);
			if (value.Length > 15) { value = "..."; value.CopyTo(0, _showName, 15, 3); }
		}
	}

	/// <summary>
	/// Keeps up to 30 chars and drops the rest with no marker, so a 40-char name loses its last 10.
	/// RefreshCellLocal passes the local player's name through here before showing it.
	/// </summary>
	public string showCompleteName
	{
		get { return new string(_showCompleteName).Replace("\0", string.Empty); }
		set
		{
			_showCompleteName = new char[30];
			value.CopyTo(0, _showCompleteName, 0, value.Length <= 30 ? value.Length : 30);
		}
	}

	char[] _showName;
	char[] _showCompleteName;

	/// <summary>
	/// Runs once from Awake, after binding, and the order of its steps matters. Cell names are
	/// recorded before any cell is cloned. The tab depth and both label colors are read before
	/// Tab_OnClick changes them. The templates are hidden and the grid position saved before any
	/// page change moves the grid. Both tab objects exist before the first Tab_OnClick. An
	/// exception from a missing binding is logged and closes the window, so the window is not left
	/// half built.
	/// </summary>
	void Init()
	{
		try
		{
			InitText();
			SetupCellName();

			UpdateResources();

			// Base depth for both tab backgrounds. Tab_OnClick puts the chosen tab one above this
			// value and the others one or two below it, so the chosen tab draws in front.
			TabBtnInitDepth = Tab1_FriendBG.depth;

			NextButton_Delegate.Tag = 0;
			PreButton_Delegate.Tag = 1;

			// These tags double as parameter row ids. OnClick_GetInviteReward reads GetParm(tag),
			// and RefreshRewardInfo reads the same rows 133 to 136 for its labels and check marks,
			// so the clickable cells and the strip describe the same rows.
			RewardCellA_Delegate.Tag = 133;
			RewardCellB_Delegate.Tag = 134;
			RewardCellC_Delegate.Tag = 135;
			RewardCellD_Delegate.Tag = 136;
			BackButton_Delegate.OnClick_Event += OnCloseClick;
			SSprite_BBG_Delegate.OnClick_Event += OnCloseClick;

			RewardCellA_Delegate.OnClick_Event += OnClick_GetInviteReward;
			RewardCellB_Delegate.OnClick_Event += OnClick_GetInviteReward;
			RewardCellC_Delegate.OnClick_Event += OnClick_GetInviteReward;
			RewardCellD_Delegate.OnClick_Event += OnClick_GetInviteReward;
			NextButton_Delegate.OnClick_Event += OnClick_ChangePage;
			PreButton_Delegate.OnClick_Event += OnClick_ChangePage;

			// Read before Tab_OnClick recolors the labels. The friend label's prefab color becomes
			// the selected color and the invite label's becomes the unselected one. Both are
			// static, so whichever instance last ran Init sets them for all instances.
			Tab_LabelDefalt_Color = Tab1_FriendLabel.color;
			Tab_LabelGray_Color = Tab2_InviteLabel.color;

			// Both templates are deactivated, so only the clones show in the grids. Instantiate
			// copies the inactive state, so each clone is switched on after it is placed.
			inviteCellGO = SSprite_FBBG.cachedTransform.parent.gameObject;
			inviteCellGO.SetActive(false);
			friendCellGO = UnitCell.gameObject;
			friendCellGO.SetActive(false);
			// Saved before any page change, because the friend tab's ChangePage offsets the grid
			// from this value on page 1. It therefore has to be the untouched prefab position.
			DEFAULT_FRIENDGRID_LOCALPOS = FriendGrid.transform.localPosition;

			// Tags use the TabTypes values, which Tab_OnClick switches on.
			Tab1_Friend_Delegate.Tag = (int)TabTypes.Friend;
			Tab2_Invite_Delegate.Tag = (int)TabTypes.Invite;

			Tab1_Friend_Delegate.OnClick_Event += Tab_OnClick;
			Tab2_Invite_Delegate.OnClick_Event += Tab_OnClick;
			_friendTab = new __FriendTab(this);
			_inviteTab = new __InviteTab(this);
			// Opens the friend tab by sending a click from its own delegate.
			Tab_OnClick(Tab1_Friend_Delegate, null);
		}
		catch (Exception e)
		{
			Debug.LogException(e, this);
			Close();
		}
	}

	//<Tweak>TabAnimation
	void Tab_OnClick(object Sender, object e)
	{
		// Restyles both tabs as unselected, then raises and recolors the clicked one. It returns
		// after restyling when the clicked tab is already current, so a repeated click does not
		// rebuild the page.
		if (Sender == null) { return; }
		UIButtonDelegate uibDelegat = Sender as UIButtonDelegate;
		if (uibDelegat == null) { return; }

		GlobalFunction.SetSprite(Tab1_FriendBG, "BTN_003_U", string.Empty);
		GlobalFunction.SetSprite(Tab2_InviteBG, "BTN_003_U", string.Empty);
		Tab1_FriendBG.depth = TabBtnInitDepth - 1;
		Tab2_InviteBG.depth = TabBtnInitDepth - 2;

		Tab1_FriendLabel.color = Tab_LabelGray_Color;
		Tab2_InviteLabel.color = Tab_LabelGray_Color;
		switch (uibDelegat.Tag)
		{
			case (int)TabTypes.Friend:
				GlobalFunction.SetSprite(Tab1_FriendBG, "BTN_003_N", string.Empty);
				Tab1_FriendBG.depth = TabBtnInitDepth + 1;
				Tab1_FriendLabel.color = Tab_LabelDefalt_Color;
				// Also requires _currentTab to be the friend tab. CurTabType is static and can
				// still read Friend from an earlier window, so this second test lets Init's first
				// call in a new window go through, because _currentTab is still null there.
				if (CurTabType == TabTypes.Friend && _currentTab == _friendTab) { return; }
				_currentTab = _friendTab;
				TabUnitTable(TabTypes.Friend);
				// Reopens the tab's saved curPage, so switching back keeps the page that was open.
				_friendTab.ChangePage(true, _friendTab.curPage);
				break;
			case (int)TabTypes.Invite:
				GlobalFunction.SetSprite(Tab2_InviteBG, "BTN_003_N", string.Empty);
				Tab2_InviteBG.depth = TabBtnInitDepth + 1;
				Tab2_InviteLabel.color = Tab_LabelDefalt_Color;
				// Only CurTabType is compared here, so while it reads Invite this branch does not
				// reload the tab.
				if (CurTabType == TabTypes.Invite) { return; }
				_currentTab = _inviteTab;
				TabUnitTable(TabTypes.Invite);
				_inviteTab.ChangePage(true, _inviteTab.curPage);
				break;
			// An unknown tag hides both grids and leaves _currentTab and CurTabType unchanged.
			default:
				GlobalFunction.SetActiveCarefully(FriendGrid.gameObject, false);
				GlobalFunction.SetActiveCarefully(InviteGrid.gameObject, false);
				break;
		}

	}
	//</Tweak>TabAnimation

	void InitText()
	{
		// Sets fixed defaults. Each label is null-checked, so a missing widget only skips its own
		// text.
		if (Lbl_Title != null) { Lbl_Title.text = "Kakao"; }
		if (Lbl_Hint != null) { Lbl_Hint.text = "No Rank."; }
		if (Tab1_FriendLabel != null) { Tab1_FriendLabel.text = "Friends"; }
		if (Tab2_InviteLabel != null) { Tab2_InviteLabel.text = "Invite"; }
		if (GiftButton_Lbl != null) { GiftButton_Lbl.text = "Gift"; }
		if (VisitButton_Lbl != null) { VisitButton_Lbl.text = "Visit"; }
		if (UnitDragonLv_Lbl != null) { UnitDragonLv_Lbl.text = string.Empty; }
		if (UnitScore_Lbl != null) { UnitScore_Lbl.text = string.Empty; }
		if (UnitInfo1PlayerName_Lbl != null) { UnitInfo1PlayerName_Lbl.text = string.Empty; }
		if (UnitInfo2LV_Lbl != null) { UnitInfo2LV_Lbl.text = string.Empty; }
		if (UnitRank_Lbl != null) { UnitRank_Lbl.text = string.Empty; }
		if (Lbl_MsgHint != null) { Lbl_MsgHint.text = "Setting gift message ON / OFF in Option."; }
	}
	/// <summary>
	/// Each time the window opens it refreshes the top-bar resources and the current tab. The tab
	/// refresh also builds that tab's cells if its social data has arrived since the last call.
	/// </summary>
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);
		Main.UIManager.ClearResChgObjList((int)UI_NUM.UI_KAKAO, true);
		UpdateResources();
		UpdateContent();
	}

	/// <summary>
	/// While Main.GameStatus is ReStartGame, the base Close without the animation player is used
	/// instead of the animated overload.
	/// </summary>
	public override void Close(UIButtonPlayAnimation AniPlayer)
	{
		if (Main.GameStatus == EGameStatus.ReStartGame)
		{
			base.Close();
		}
		else
		{
			base.Close(AniPlayer);
		}
	}

	/// <summary>
	/// Gold is shown in RubyNumber. Each label is null-checked, because Init already calls this
	/// before all bindings have been used.
	/// </summary>
	public void UpdateResources()
	{
		if (RubyNumber != null) { RubyNumber.text = Main.SaveData.Gold.ToString(); }
		if (FoodNumber != null) { FoodNumber.text = Main.SaveData.Food.ToString(); }
		if (StoneNumber != null) { StoneNumber.text = Main.SaveData.Stone.ToString(); }
	}

	/// <summary>
	/// Keeps the top bar in step whenever the base reports a diamond change.
	/// </summary>
	public override void NotifyNowDiamond()
	{
		base.NotifyNowDiamond();
		UpdateResources();
	}

	/// <summary>
	/// The back button and the background share this handler. It clears the resource-change list
	/// with false, then closes through the UI manager rather than calling Close directly.
	/// </summary>
	private void OnCloseClick(object sender, object e)
	{
		Main.UIManager.ClearResChgObjList((int)UI_NUM.UI_KAKAO, false);
		Main.UIManager.CloseGameUI((int)UI_NUM.UI_KAKAO);
	}

	/// <summary>
	/// Lets other code trigger a claim by parameter id. Ids 133 to 136 map to cells A to D, and any
	/// other id does nothing.
	/// </summary>
	public void OnClick_GetInviteReward(int parmId)
	{
		switch (parmId)
		{
			case 133:
				OnClick_GetInviteReward(RewardCellA_Delegate, null);
				break;
			case 134:
				OnClick_GetInviteReward(RewardCellB_Delegate, null);
				break;
			case 135:
				OnClick_GetInviteReward(RewardCellC_Delegate, null);
				break;
			case 136:
				OnClick_GetInviteReward(RewardCellD_Delegate, null);
				break;
		}
	}
	/// <summary>
	/// Claims one milestone reward, identified by the clicked cell's tag.
	/// </summary>
	private void OnClick_GetInviteReward(object Sender, object e)
	{
		// Sender는 UIButtonDelegate입니다.
		if (Sender == null) { return; }
		UIButtonDelegate uibDelegat = Sender as UIButtonDelegate;
		if (uibDelegat == null) { return; }

		// The tag is narrowed to a byte for GetParm. Tags 133 to 136 fit in a byte.
		RParm parm = Main.TableManager.GetParm(GlobalFunction.Int_To_Byte(uibDelegat.Tag));
		RDBFlagTmpType rdbFlaT;
		// The EvntStatus of temporary flag 10019 is the progress compared against each row's N1.
		// CalStage and RefreshRewardInfo read the same flag.
		Main.SaveData.FlagS.GetFlag_Temporary(Main.SaveData.FlagS.FindFlagT_Idx(10019), out rdbFlaT);

		// Two guards apply: progress below the row's N1, or the row's N2 infinity flag already
		// set, and nothing is sent. For example, with N1 = 5 and progress 3 the click is ignored.
		if (rdbFlaT.EvntStatus < parm.N1) { return; }
		if (Main.SaveData.FlagS.GetFlag_Infinity(parm.N2)) { return; }
		// The claimed flag is set locally before the network message. A second click before the
		// reply therefore hits the guard above instead of sending again. UpdateContent then shows
		// the row's check mark.
		Main.SaveData.FlagS.SetFlag_Infinity(parm.N2, true);
		Main.NetManage.SendMsg_015_004(parm.No);
		UpdateContent();
	}

	private void OnClick_ChangePage(object Sender, object e)
	{
		// Sender는 UIButtonDelegate입니다.
		if (Sender == null) { return; }
		UIButtonDelegate uibDelegat = Sender as UIButtonDelegate;
		if (uibDelegat == null) { return; }
		// A click that arrives before any tab has been chosen is ignored.
		if (_currentTab == null) { return; }

		if (uibDelegat.Tag == NEXT_PAGE_TAG) { _currentTab.ChangePage(true); }
		else { _currentTab.ChangePage(false); }
	}

	public void UpdateContent()
	{
		if (_currentTab != null) { _currentTab.UpdateContent(); }
	}

	/// <summary>
	/// Records the type in the static CurTabType, then refreshes. Tab_OnClick sets _currentTab
	/// before calling this, so the refresh reaches the new tab.
	/// </summary>
	public void TabUnitTable(TabTypes tabType)
	{
		CurTabType = tabType;
		LoadUnitDataSet(tabType);
	}

	/// <summary>
	/// Invalid does nothing. For Friend or Invite it refreshes whichever tab is current, not the
	/// tabType passed in.
	/// </summary>
	private void LoadUnitDataSet(TabTypes tabType)
	{
		if (tabType == TabTypes.Invalid)
		{
			return;
		}

		UpdateContent();
	}

	/// <summary>
	/// Stores a name string for each template part in the static Name_Cell_ fields through
	/// SetupComponentName. The cell wrappers later pass these strings to
	/// GlobalFunction.FetchComponent to reach the matching part inside each clone.
	/// </summary>
	void SetupCellName()
	{
		SetupComponentName(Btn_Get, out Name_Cell_Btn_Get);
		SetupComponentName(Lbl_Invite, out Name_Cell_Lbl_Invite);
		SetupComponentName(Lbl_Money, out Name_Cell_Lbl_Money);
		SetupComponentName(Sprite_Get_Money, out Name_Cell_Sprite_Get_Money);
		SetupComponentName(SSprite_Get_BG, out Name_Cell_SSprite_Get_BG);
		SetupComponentName(Lbl_Name, out Name_Cell_Lbl_Name);
		SetupComponentName(SSprite_CellBG, out Name_Cell_SSprite_CellBG);
		SetupComponentName(SSprite_FBBG, out Name_Cell_SSprite_FBBG);
		SetupComponentName(Texture_FB, out Name_Cell_Texture_FB);
		SetupComponentName(GiftButton, out Name_Cell_GiftButton);
		SetupComponentName(GiftButton_Lbl, out Name_Cell_GiftButton_Lbl);
		SetupComponentName(GiftButton_BG, out Name_Cell_GiftButton_BG);
		SetupComponentName(VisitButton, out Name_Cell_VisitButton);
		SetupComponentName(VisitButton_Lbl, out Name_Cell_VisitButton_Lbl);
		SetupComponentName(VisitButton_BG, out Name_Cell_VisitButton_BG);
		SetupComponentName(UnitDragonLv, out Name_Cell_UnitDragonLv);
		SetupComponentName(UnitDragonLv_Lbl, out Name_Cell_UnitDragonLv_Lbl);
		SetupComponentName(UnitDragonLv_Icon, out Name_Cell_UnitDragonLv_Icon);
		SetupComponentName(UnitScore, out Name_Cell_UnitScore);
		SetupComponentName(UnitScore_Lbl, out Name_Cell_UnitScore_Lbl);
		SetupComponentName(UnitScore_Icon, out Name_Cell_UnitScore_Icon);
		SetupComponentName(UnitIcon, out Name_Cell_UnitIcon);
		SetupComponentName(UnitIconFB, out Name_Cell_UnitIconFB);
		SetupComponentName(UnitIconBG_Sprite, out Name_Cell_UnitIconBG_Sprite);
		SetupComponentName(UnitInfo1PlayerName_Lbl, out Name_Cell_UnitInfo1PlayerName_Lbl);
		SetupComponentName(UnitInfo2LV_Lbl, out Name_Cell_UnitInfo2LV_Lbl);
		SetupComponentName(UnitTopRankBgSlice, out Name_Cell_UnitTopRankBgSlice);
		SetupComponentName(UnitTopRankSliceBar, out Name_Cell_UnitTopRankSliceBar);
		SetupComponentName(UnitRank_Lbl, out Name_Cell_UnitRank_Lbl);
		SetupComponentName(UnitTopIconRank, out Name_Cell_UnitTopIconRank);
		SetupComponentName(UnitTopIconKing, out Name_Cell_UnitTopIconKing);
		SetupComponentName(UnitCellBG, out Name_Cell_UnitCellBG);
		SetupComponentName(UnitGiftIcon_Sprite, out Name_Cell_UnitGiftIcon_Sprite);
		SetupComponentName(UnitGiftBlock_Sprite, out Name_Cell_UnitGiftBlock_Sprite);
	}

	/// <summary>
	/// These are static, so every instance shares them and each Init rewrites them. __Invite and
	/// __Friend read them in their lazy getters, so they must be set before the first cell is
	/// cloned.
	/// </summary>
	protected static string Name_Cell_Btn_Get;
	protected static string Name_Cell_Lbl_Invite;
	protected static string Name_Cell_Lbl_Money;
	protected static string Name_Cell_Sprite_Get_Money;
	protected static string Name_Cell_SSprite_Get_BG;
	protected static string Name_Cell_Lbl_Name;
	protected static string Name_Cell_SSprite_CellBG;
	protected static string Name_Cell_SSprite_FBBG;
	protected static string Name_Cell_Texture_FB;
	protected static string Name_Cell_GiftButton;
	protected static string Name_Cell_GiftButton_Lbl;
	protected static string Name_Cell_GiftButton_BG;
	protected static string Name_Cell_VisitButton;
	protected static string Name_Cell_VisitButton_Lbl;
	protected static string Name_Cell_VisitButton_BG;
	protected static string Name_Cell_UnitDragonLv;
	protected static string Name_Cell_UnitDragonLv_Lbl;
	protected static string Name_Cell_UnitDragonLv_Icon;
	protected static string Name_Cell_UnitScore;
	protected static string Name_Cell_UnitScore_Lbl;
	protected static string Name_Cell_UnitScore_Icon;
	protected static string Name_Cell_UnitIcon;
	protected static string Name_Cell_UnitIconFB;
	protected static string Name_Cell_UnitIconBG_Sprite;
	protected static string Name_Cell_UnitInfo1PlayerName_Lbl;
	protected static string Name_Cell_UnitInfo2LV_Lbl;
	protected static string Name_Cell_UnitTopRankBgSlice;
	protected static string Name_Cell_UnitTopRankSliceBar;
	protected static string Name_Cell_UnitRank_Lbl;
	protected static string Name_Cell_UnitTopIconRank;
	protected static string Name_Cell_UnitTopIconKing;
	protected static string Name_Cell_UnitCellBG;
	protected static string Name_Cell_UnitGiftIcon_Sprite;
	protected static string Name_Cell_UnitGiftBlock_Sprite;

	/// <summary>
	/// Does its work at most once per window. It leaves as soon as InviteDic exists, and it also
	/// leaves while invite data has not arrived, so the tab's next UpdateContent tries again.
	/// </summary>
	public void AllocateInviteSlot()
	{
		if (_inviteTab == null) { return; }
		if (_inviteTab.InviteDic != null) { return; }
		if (Main.ISocial.IFriendInvite_Info == null) { return; }

		int leftSlot = 0;
		// Counts pages by stepping part from 1 and opening a new page whenever part passes 20.
		// With 45 entries, i = 20 and i = 40 each add a page, so totalPage goes from 1 to 3. With
		// exactly 20 entries, or none, it stays at 1. This relies on totalPage starting at 1,
		// which holds because the block runs once.
		for (int i = 0, part = 1; i < Main.ISocial.IFriendInvite_Info.Length; ++i, ++part, ++leftSlot)
		{
			if (part > FRIEND_ONE_PAGE_MAX_NUM)
			{
				_inviteTab.totalPage += 1;
				part = 1;
			}
		}

		_inviteTab.InviteDic = new Dictionary<int, __Invite>();
		// Builds at most 20 cells whatever the list size, and paging reuses them for later
		// entries. Keys run from 1 to n to match ChangePage's loop.
		for (int i = 0; i < Main.ISocial.IFriendInvite_Info.Length && i < FRIEND_ONE_PAGE_MAX_NUM; ++i)
		{
			string aID = Main.ISocial.IFriendInvite_Info[i].ID;


			GameObject t = UnityEngine.Object.Instantiate(inviteCellGO) as GameObject;
			// Clone names get a 3-digit index, so the 7th clone is named after the template
			// followed by _007.
			t.name = string.Format("{0}_{1:000}", inviteCellGO.name, i + 1);

			Transform trTemp = t.transform;
			// Setting the parent keeps the world transform, so local position and scale are reset
			// afterwards. Reposition then lays the clones out in the grid.
			trTemp.parent = InviteGrid.transform;
			trTemp.localPosition = Vector3.zero;
			trTemp.localScale = Vector3.one;

			// The cell starts on entry i's id. ChangePage below rebinds the ids for the saved
			// page.
			__Invite clone = new __Invite(t, aID, _inviteTab);
			_inviteTab.InviteDic.Add(i + 1, clone);
			t.SetActive(true);
		}

		InviteGrid.Reposition();

		// Fills the cells for the saved page and asks KakaoManager for avatars. __Invite.Update
		// copies an avatar only when it is not null, so avatars show up on later refreshes.
		_inviteTab.ChangePage(true, _inviteTab.curPage);
		Main.KakaoManager.Kakao_GetAllInviteFriendsAvatar();
	}

	/// <summary>
	/// Uses the same once-only guards as AllocateInviteSlot, keyed on FriendDic and
	/// IFriendInApp_Info.
	/// </summary>
	public void AllocateFriendSlot()
	{
		if (_friendTab == null) { return; }
		if (_friendTab.FriendDic != null) { return; }
		if (Main.ISocial.IFriendInApp_Info == null) { return; }

		// The page count uses VisitCityPlayerFacebookData when present, otherwise the in-app
		// friends plus one slot for the local player. With 19 friends and no visit data there are
		// 20 entries and one page; with 20 friends there are 21 entries and two pages.
		int totalFriends = Main.MainSceneManager.VisitCityPlayerFacebookData == null ? Main.ISocial.IFriendInApp_Info.Length + 1 : Main.MainSceneManager.VisitCityPlayerFacebookData.Length;
		int leftSlot = 0;
		for (int i = 0, part = 1; i < totalFriends; ++i, ++part, ++leftSlot)
		{
			if (part > FRIEND_ONE_PAGE_MAX_NUM)
			{
				_friendTab.totalPage += 1;
				part = 1;
			}
		}

		_friendTab.FriendDic = new Dictionary<int, __Friend>();
		// The cell count is the in-app list plus one, capped at 20. The slot at index Length takes
		// ISelf_Info.ID, so with 5 friends cell 6 starts as the local player. With 25 friends, i
		// never reaches 25 and no cell starts from the self id; ChangePage rebinds the ids from
		// visit data in either case.
		for (int i = 0; i < Main.ISocial.IFriendInApp_Info.Length + 1 && i < FRIEND_ONE_PAGE_MAX_NUM; ++i)
		{
			string aID = i >= Main.ISocial.IFriendInApp_Info.Length ? Main.ISocial.ISelf_Info.ID : Main.ISocial.IFriendInApp_Info[i].ID;

			GameObject t = UnityEngine.Object.Instantiate(friendCellGO) as GameObject;
			t.name = string.Format("{0}_{1:000}", friendCellGO.name, i + 1);

			Transform trTemp = t.transform;
			trTemp.parent = FriendGrid.transform;
			trTemp.localPosition = Vector3.zero;
			trTemp.localScale = Vector3.one;

			// Ids are parsed to long. __Friend.Update compares them with ISelf_Info.ID64 to tell
			// the local player from friends.
			__Friend clone = new __Friend(t, Extension.ToLong(aID), _friendTab);
			_friendTab.FriendDic.Add(i + 1, clone);
			t.SetActive(true);
		}
		// There is no ChangePage here. The friend tab's UpdateContent calls it after allocation,
		// when visit data exists.
		FriendGrid.Reposition();
	}

	/// <summary>
	/// Forwards to the current tab, which searches only its own cells. An id with no tab is logged
	/// and otherwise ignored.
	/// </summary>
	public void DisableBtn(string id)
	{
		if (_currentTab != null) { _currentTab.DisableBtn(id); }
		else { Debug.Log(string.Format("[UI_Kakao] DisableBtn id:{0}, but no Tab", id)); }
	}

	/// <summary>
	/// Swaps a rank label's font and sets its local scale to 50 on each axis. The local row and the
	/// friend cells both call it with style -6 before showing a rank number.
	/// </summary>
	public static void SetRankFont(UILabel catchLabel, int fontStyleNumber)
	{
		catchLabel.font = Main.UIManager.GetFont(fontStyleNumber);
		catchLabel.cachedTransform.localScale = Vector3.one * 50;
	}
	#region BgColorTween
	/// <summary>
	/// These three fields drive the local row's flash. ColorChangeTime is the next Time.time at
	/// which the flash steps, ColorChangeFactor is the signed alpha step, and IsGoWhiteLight says
	/// whether alpha is rising.
	/// </summary>
	private float ColorChangeTime;
	private float ColorChangeFactor;
	private bool IsGoWhiteLight;
	#endregion BgColorTween

	/// <summary>
	/// Per-frame hook. Only the friend tab does work here; the invite tab's UpdateByMono is empty.
	/// </summary>
	void Update()
	{
		if (_currentTab != null) { _currentTab.UpdateByMono(); }
	}

	/// <summary>
	/// forcePage uses int.MaxValue to mean not given. Any other value replaces the forward or back
	/// step and is then clamped to 1..totalPage.
	/// </summary>
	private interface __ITab
	{
		void UpdateContent();
		void UpdateByMono();
		void DisableBtn(string id);
		void ChangePage(bool forward, int forcePage = int.MaxValue);
	}

	/// <summary>
	/// Friend tab state: the current page, the page count set once by AllocateFriendSlot, and the
	/// reused cells keyed from 1.
	/// </summary>
	protected class __FriendTab : __ITab
	{
		UI_Kakao _content;
		public int curPage { get; protected set; }
		public int totalPage;
		public Dictionary<int, __Friend> FriendDic;

		public __FriendTab(UI_Kakao content)
		{
			_content = content;
			curPage = 1;
			totalPage = 1;
		}

		/// <summary>
		/// Builds cells if possible, hides the invite-only parts and shows the paging controls,
		/// then chooses one of three layouts depending on the friend data and the visit data.
		/// </summary>
		public void UpdateContent()
		{
			_content.AllocateFriendSlot();
			GlobalFunction.SetActiveCarefully(_content.InviteGrid.gameObject, false);
			GlobalFunction.SetActiveCarefully(_content.RewardRoot.gameObject, false);
			GlobalFunction.SetActiveCarefully(_content.Pnl_NowPage.cachedGameObject, true);
			GlobalFunction.SetActiveCarefully(_content.PreButton.gameObject, true);
			GlobalFunction.SetActiveCarefully(_content.NextButton.gameObject, true);
			// A count of 0 covers both missing and empty in-app data. RefreshCellLocal still runs
			// first, so the local row is current, even though this branch then hides it.
			int friendCount = Main.ISocial.IFriendInApp_Info == null ? 0 : Main.ISocial.IFriendInApp_Info.Length;
			RefreshCellLocal();
			if (friendCount == 0)
			{
				Debug.Log("[UI_Kakao] UpdateContent friendCount == 0");
				_content.Lbl_Hint.text = "No Rank.";
				GlobalFunction.SetActiveCarefully(_content.Lbl_Hint.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(_content.FriendGrid.gameObject, false);
				GlobalFunction.SetActiveCarefully(_content.UnitCellLocal.gameObject, false);
				return;
			}
			// With visit data, the grid and local row are shown, the cells are refilled for the
			// saved page, and then every cell updates. Without it, the page label is fixed at 1/1
			// and the hint replaces the grid while the local row stays visible.
			if (Main.MainSceneManager.VisitCityPlayerFacebookData != null)
			{
				Debug.Log("[UI_Kakao] UpdateContent VisitCityPlayerFacebookData != null");
				_content.PageLabel.text = string.Format("{0}/{1}", curPage, totalPage);

				GlobalFunction.SetActiveCarefully(_content.Lbl_Hint.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(_content.FriendGrid.gameObject, true);
				GlobalFunction.SetActiveCarefully(_content.UnitCellLocal.gameObject, true);
				ChangePage(true, curPage);
				// RefreshSlots calls Update on every cell in FriendDic, including cells that
				// ChangePage just hid because they fall past the end of the page.
				RefreshSlots();
			}
			else
			{
				Debug.Log("[UI_Kakao] UpdateContent friendCount != 0 VisitCityPlayerFacebookData == null ");
				_content.PageLabel.text = string.Format("{0}/{1}", 1, 1);
				_content.Lbl_Hint.text = "No Rank.";
				GlobalFunction.SetActiveCarefully(_content.Lbl_Hint.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(_content.FriendGrid.gameObject, false);
				GlobalFunction.SetActiveCarefully(_content.UnitCellLocal.gameObject, true);
			}
		}

		/// <summary>
		/// Flashes the local row's special background while localPlayerRank, which RefreshCellLocal
		/// sets, is 3 or lower.
		/// </summary>
		public void UpdateByMono()
		{
			// 1st 2nd 3th need color twingkle
			if (Main.MainSceneManager.localPlayerRank > 3) { return; }
			// Steps every 0.05 s by 0.1 of alpha, so one sweep from 0 to 1 takes about 10 steps,
			// roughly half a second. The direction flips once alpha reaches 1 or 0, and the flip
			// is tested before that tick's step is added.
			if (Time.time > _content.ColorChangeTime)
			{
				if (_content.UnitLocalBGSpecial == null) { return; }
				_content.ColorChangeTime = Time.time + 0.05f;

				if (_content.IsGoWhiteLight) { _content.ColorChangeFactor = 0.1f; if (_content.UnitLocalBGSpecial.color.a >= 1.0f) { _content.IsGoWhiteLight = false; } }
				else { _content.ColorChangeFactor = -0.1f; if (_content.UnitLocalBGSpecial.color.a <= 0.0f) { _content.IsGoWhiteLight = true; } }
				_content.UnitLocalBGSpecial.color = new Color(_content.UnitLocalBGSpecial.color.r, _content.UnitLocalBGSpecial.color.g, _content.UnitLocalBGSpecial.color.b, _content.UnitLocalBGSpecial.color.a + _content.ColorChangeFactor);
			}
		}

		/// <summary>
		/// Matches the cell whose long friendID, written as text, equals id, and disables only the
		/// first match. Cells hold only the current page's ids, so an id on another page is just
		/// logged.
		/// </summary>
		public void DisableBtn(string id)
		{
			if (FriendDic == null) { return; }
			foreach (var item in FriendDic)
			{
				__Friend cell = item.Value;
				if (cell.friendID.ToString().Equals(id))
				{
					cell.GiftButton.isEnabled = false;
					return;
				}
			}
			Debug.Log(string.Format("[UI_Kakao] Kakao UserID:[{0}] can't disable button", id));
		}

		// Refresh Friend Privilege(all info update)
		public void RefreshSlots()
		{
			if (FriendDic == null) { return; }
			foreach (var item in FriendDic)
			{
				if (item.Value is __Friend)
				{
					__Friend uc = item.Value;
					uc.Update();
				}
			}
		}

		/// <summary>
		/// Fills the local player's fixed row from ISocial.ISelf_Info, SaveData and the scene
		/// manager's rank.
		/// </summary>
		public void RefreshCellLocal()
		{
			SetRankFont(_content.UnitLocalRank_Lbl, -6);
			// Goes through showCompleteName, so names longer than 30 chars are cut before display.
			_content.showCompleteName = Main.ISocial.ISelf_Info.Name;
			_content.UnitLocalInfo1PlayerName_Lbl.text = _content.showCompleteName;
			_content.UnitLocalInfo2LV_Lbl.text = "LV:" + Main.SaveData.Lv;
			_content.UnitLocalInfo3Score_Lbl.text = Main.SaveData.Points.ToString();
			_content.UnitLocalDragonLv_label.text = Main.SaveData.DrogenLv.ToString();
			RDBFlagTmpType rdbType;
			Main.SaveData.FlagS.GetFlag_Temporary(Main.SaveData.FlagS.FindFlagT_Idx(20022), out rdbType);
			// Shows the EvntStatus of flag 20022 against a fixed 30, for example 12/30.
			// OnGiftClick checks the same flag against 30.
			_content.SendGift_Lbl.text = string.Format("{0}/{1}", rdbType.EvntStatus, 30);
			#region Init Portrait using Synchronizedself.
			// When the in-app dictionary holds the local ID64 and the login is active, the avatar
			// texture is shown at the sprite's position. Otherwise a sprite named P plus the
			// 3-digit Local_Npc_ICON_ID is shown, so 7 becomes P007. If the dictionary is null,
			// neither branch runs and the portrait keeps its previous state.
			if (Main.ISocial.IFriendInApp_Dic != null)
			{
				if (Main.ISocial.IFriendInApp_Dic.ContainsKey(Main.ISocial.ISelf_Info.ID64) && Main.ISocial.IIsLogin)
				{
					if (_content.UnitLocalIconFB.material == null)
					{
						// A material is created only when the texture widget has none, so repeated
						// refreshes reuse it.
						_content.UnitLocalIconFB.material = new Material(Shader.Find("Unlit/Transparent Colored"));
					}

					if (Main.ISocial.ISelf_Info.Avatar != null)
					{
						_content.UnitLocalIconFB.mainTexture = Main.ISocial.ISelf_Info.Avatar;
					}

					GlobalFunction.SetSprite(_content.UnitLocalBG_Sprite, "BOD_022", string.Empty);
					_content.UnitLocalIconFB.cachedGameObject.SetActive(true);
					_content.UnitLocalIcon.cachedGameObject.SetActive(false);
					_content.UnitLocalIconFB.cachedTransform.localPosition = _content.UnitLocalIcon.cachedTransform.localPosition;
				}
				else
				{
					GlobalFunction.SetSprite(_content.UnitLocalIcon, string.Format("P{0:000}", Main.SaveData.Local_Npc_ICON_ID), string.Empty);
					GlobalFunction.SetSprite(_content.UnitLocalBG_Sprite, "BOD_007", string.Empty);

					_content.UnitLocalIcon.cachedGameObject.SetActive(true);
					_content.UnitLocalIconFB.cachedGameObject.SetActive(false);
				}
			}
			#endregion

			#region Local Cell Update;
			// The crown and word icons are switched back on first, because the default case below
			// hides them for ranks past 3.
			_content.UnitLocalTopIconKing.cachedGameObject.SetActive(true);
			_content.UnitLocalTopIconRank.cachedGameObject.SetActive(true);
			// Copies localFBPlayerRank into localPlayerRank, which UpdateByMono reads to decide
			// whether to flash.
			Main.MainSceneManager.localPlayerRank = Main.MainSceneManager.localFBPlayerRank;
			// Ranks 1 to 3 show crown and word sprites over a tinted slice and hide the number.
			// Any other value hides those decorations and prints the rank as text, for example 7.
			switch (Main.MainSceneManager.localPlayerRank)
			{
				case 1:
					GlobalFunction.SetSprite(_content.UnitLocalTopIconKing, "ICON_025", string.Empty);
					GlobalFunction.SetSprite(_content.UnitLocalTopIconRank, "WORD_1st", string.Empty);
					GlobalFunction.SetSprite(_content.UnitLocalTopRankBgSlice, "BOD_006", string.Empty);
					_content.UnitLocalTopRankBgSlice.color = FirstRankColor;
					GlobalFunction.SetSprite(_content.UnitLocalTopRankSliceBar, "BOD_015", string.Empty);
					_content.UnitLocalRank_Lbl.cachedGameObject.SetActive(false);
					break;
				case 2:
					GlobalFunction.SetSprite(_content.UnitLocalTopIconKing, "ICON_026", string.Empty);
					GlobalFunction.SetSprite(_content.UnitLocalTopIconRank, "WORD_2nd", string.Empty);
					GlobalFunction.SetSprite(_content.UnitLocalTopRankBgSlice, "BOD_006", string.Empty);
					_content.UnitLocalTopRankBgSlice.color = SecondRankColor;
					GlobalFunction.SetSprite(_content.UnitLocalTopRankSliceBar, "BOD_015", string.Empty);
					_content.UnitLocalRank_Lbl.cachedGameObject.SetActive(false);
					break;
				case 3:
					GlobalFunction.SetSprite(_content.UnitLocalTopIconKing, "ICON_027", string.Empty);
					GlobalFunction.SetSprite(_content.UnitLocalTopIconRank, "WORD_3rd", string.Empty);
					GlobalFunction.SetSprite(_content.UnitLocalTopRankBgSlice, "BOD_006", string.Empty);
					_content.UnitLocalTopRankBgSlice.color = ThirdRankColor;
					GlobalFunction.SetSprite(_content.UnitLocalTopRankSliceBar, "BOD_015", string.Empty);
					_content.UnitLocalRank_Lbl.cachedGameObject.SetActive(false);
					break;
				default:
					_content.UnitLocalTopIconKing.cachedGameObject.SetActive(false);
					_content.UnitLocalTopIconRank.cachedGameObject.SetActive(false);
					_content.UnitLocalTopRankBgSlice.cachedGameObject.SetActive(false);
					_content.UnitLocalTopRankSliceBar.cachedGameObject.SetActive(false);
					_content.UnitLocalRank_Lbl.cachedGameObject.SetActive(true);
					_content.UnitLocalRank_Lbl.text = Main.MainSceneManager.localPlayerRank.ToString();
					break;
			}
			#endregion
		}

		/// <summary>
		/// Moves or jumps to a page, clamps it, then points each cell at one entry of
		/// VisitCityPlayerFacebookData.
		/// </summary>
		public void ChangePage(bool forward, int forcePage = int.MaxValue)
		{
			int new_curPage = forward ? curPage + 1 : curPage - 1;
			new_curPage = forcePage == int.MaxValue ? new_curPage : forcePage;
			// Zero and negative values become 1, and values past totalPage become totalPage. On
			// page 3 of 3, forward asks for 4 and stays on 3.
			new_curPage = (new_curPage >= 1) ? ((new_curPage <= totalPage) ? new_curPage : totalPage) : 1;

			// Zero-based offset of the page's first entry, so page 2 starts at 20.
			int start_id = (new_curPage - 1) * FRIEND_ONE_PAGE_MAX_NUM;

			if (FriendDic == null)
			{
				Debug.LogWarning("[UI_Kakao]No Friend Cell, but click next/prev page button");
				return;
			}
			// The message hint shows only on page 1, where the grid is lowered by twice the hint's
			// local y scale to make room. A y scale of 20 puts the grid 40 units below its saved
			// position.
			GlobalFunction.SetActiveCarefully(_content.Lbl_MsgHint.cachedGameObject, new_curPage == 1);
			_content.FriendGrid.transform.localPosition = DEFAULT_FRIENDGRID_LOCALPOS - (new_curPage != 1 ? Vector3.zero : new Vector3(0f, _content.Lbl_MsgHint.cachedTransform.localScale.y * 2f, 0f));
			int i = 1;
			for (; i <= FriendDic.Count; ++i)
			{
				try
				{
					// Cell i takes entry start_id + i - 1, so on page 2 cell 1 shows entry 20.
					// Running past the array's end throws IndexOutOfRangeException. A null array,
					// or a null met inside Update, throws NullReferenceException. Either way that
					// cell is hidden and the loop goes on.
					FriendDic[i].friendID = Main.MainSceneManager.VisitCityPlayerFacebookData[start_id + (i - 1)].fb_id;
					FriendDic[i].Root.SetActive(true);
					FriendDic[i].Update();
				}
				catch (IndexOutOfRangeException)
				{
					FriendDic[i].Root.SetActive(false);
				} catch (NullReferenceException)
				{
					FriendDic[i].Root.SetActive(false);
				}
			}
			// Re-lays out the grid after the cells were toggled and resets the scroll. Only then
			// is curPage committed; the early return above leaves curPage unchanged when there are
			// no cells.
			_content.FriendGrid.Reposition();
			_content.UnitListPanel_DragPanel.ResetPosition();
			curPage = new_curPage;
			_content.PageLabel.text = string.Format("{0}/{1}", curPage, totalPage);
		}
	}

	/// <summary>
	/// Invite tab state: the stage that CalStage derives, paging fields that work as in the friend
	/// tab, and the reused invite cells.
	/// </summary>
	protected class __InviteTab : __ITab
	{
		/// <summary>
		/// first means no threshold of rows 133 to 136 has been reached yet, and second to fourth
		/// mean one to three of them have. none means all four are reached, noFriend means an empty
		/// invite list, and loading means no invite data yet. In this class the stage only decides
		/// whether the hint or the grid is shown.
		/// </summary>
		public enum EStage { first, second, third, fourth, none, noFriend, loading }
		UI_Kakao _content;
		public int curPage { get; protected set; }
		public __InviteTab.EStage Stage { get { return _Stage; } }
		public int totalPage;
		private __InviteTab.EStage _Stage;
		public Dictionary<int, __Invite> InviteDic;

		public __InviteTab(UI_Kakao content)
		{
			_content = content;
			// Starts in loading until CalStage sees invite data.
			_Stage = __InviteTab.EStage.loading;
			curPage = 1;
			totalPage = 1;
		}

		/// <summary>
		/// Builds invite cells if the data has arrived, hides the friend-only parts and shows the
		/// reward strip. It then recomputes the stage, which picks between the hint and the grid,
		/// before refreshing the rewards and cells.
		/// </summary>
		public void UpdateContent()
		{
			_content.AllocateInviteSlot();
			GlobalFunction.SetActiveCarefully(_content.FriendGrid.gameObject, false);
			GlobalFunction.SetActiveCarefully(_content.UnitCellLocal.gameObject, false);
			GlobalFunction.SetActiveCarefully(_content.Lbl_MsgHint.cachedGameObject, false);
			GlobalFunction.SetActiveCarefully(_content.Pnl_NowPage.cachedGameObject, true);
			GlobalFunction.SetActiveCarefully(_content.PreButton.gameObject, true);
			GlobalFunction.SetActiveCarefully(_content.NextButton.gameObject, true);
			GlobalFunction.SetActiveCarefully(_content.RewardRoot.gameObject, true);
			CalStage();
			GlobalFunction.SetActiveCarefully(_content.Lbl_Hint.cachedGameObject, _Stage == __InviteTab.EStage.loading || _Stage == __InviteTab.EStage.noFriend);
			// The hint shows only in the loading and noFriend stages. Its text is the loading
			// message when loading and the no-friend text for any other stage.
			_content.Lbl_Hint.text = _Stage == __InviteTab.EStage.loading ? string.Format("{0}名單載入中...", "Kakao") : "無好友可邀請";
			GlobalFunction.SetActiveCarefully(_content.InviteGrid.gameObject, _Stage != __InviteTab.EStage.loading && !(_Stage == __InviteTab.EStage.noFriend));
			RefreshRewardInfo();
			RefreshSlots();
		}

		public void UpdateByMono()
		{
		}

		public void RefreshSlots()
		{
			if (InviteDic == null) { return; }
			foreach (var item in InviteDic)
			{
				if (item.Value is __Invite)
				{
					__Invite uc = item.Value;
					uc.Update();
				}
			}
		}

		/// <summary>
		/// Fills the reward strip. Entry 0 shows level 1 and parameter 137's N1 as its amount, and
		/// is checked once progress is above 0. Rows 133 to 136 fill cells A to D: N1 is the level
		/// label (the threshold OnClick_GetInviteReward checks), N3 the item id, N4 the amount
		/// given to CalcResCost, and N2 the infinity flag whose set state shows the check mark.
		/// </summary>
		public void RefreshRewardInfo()
		{
			_content.Lbl_TatlalInviteInfo.text = "邀請人數";
			RDBFlagTmpType rdbTmpFlag;
			Main.SaveData.FlagS.GetFlag_Temporary(Main.SaveData.FlagS.FindFlagT_Idx(10019), out rdbTmpFlag);
			_content.Lbl_TatlalInviteNum.text = rdbTmpFlag.EvntStatus.ToString();
			////-- Reward Text --////
			// Reward 00
			_content.Lbl_Reward_LV.text = "1";
			GlobalFunction.SetupSprite(_content.Sprite_Reward_Icon, 1, GlobalFunction.GetSaleIconName);
			_content.Sprite_Reward_Icon.MakePixelPerfect();
			_content.Lbl_Reward_Num.text = Main.TableManager.GetParm(137).N1.ToString();

			GlobalFunction.SetActiveCarefully(_content.Sprite_Check_Reward.cachedGameObject, rdbTmpFlag.EvntStatus > 0);

			// Reward A
			RParm parmA = Main.TableManager.GetParm(133);
			// The item id is narrowed to ushort for the item table lookup, and its IconName picks
			// the sprite.
			ItemData dataA = Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(parmA.N3));
			_content.Lbl_RewardA_LV.text = parmA.N1.ToString();
			GlobalFunction.SetSprite(_content.Sprite_RewardA_Icon, dataA.IconName, string.Empty); // Sprite_Icon
			_content.Sprite_RewardA_Icon.MakePixelPerfect();
			_content.Lbl_RewardA_Num.text = GlobalFunction.CalcResCost(dataA.ID, parmA.N4).ToString();

			GlobalFunction.SetActiveCarefully(_content.Sprite_Check_RewardA.cachedGameObject, Main.SaveData.FlagS.GetFlag_Infinity(parmA.N2));
			// Reward B
			RParm parmB = Main.TableManager.GetParm(134);
			ItemData dataB = Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(parmB.N3));
			_content.Lbl_RewardB_LV.text = parmB.N1.ToString();
			GlobalFunction.SetSprite(_content.Sprite_RewardB_Icon, dataB.IconName, string.Empty); // Sprite_Icon
			_content.Sprite_RewardB_Icon.MakePixelPerfect();
			_content.Lbl_RewardB_Num.text = GlobalFunction.CalcResCost(dataB.ID, parmB.N4).ToString();

			GlobalFunction.SetActiveCarefully(_content.Sprite_Check_RewardB.cachedGameObject, Main.SaveData.FlagS.GetFlag_Infinity(parmB.N2));
			// Reward C
			RParm parmC = Main.TableManager.GetParm(135);
			ItemData dataC = Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(parmC.N3));
			_content.Lbl_RewardC_LV.text = parmC.N1.ToString();
			GlobalFunction.SetSprite(_content.Sprite_RewardC_Icon, dataC.IconName, string.Empty); // Sprite_Icon
			_content.Sprite_RewardC_Icon.MakePixelPerfect();
			_content.Lbl_RewardC_Num.text = GlobalFunction.CalcResCost(dataC.ID, parmC.N4).ToString();

			GlobalFunction.SetActiveCarefully(_content.Sprite_Check_RewardC.cachedGameObject, Main.SaveData.FlagS.GetFlag_Infinity(parmC.N2));

			// Reward D
			RParm parmD = Main.TableManager.GetParm(136);
			ItemData dataD = Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(parmD.N3));
			_content.Lbl_RewardD_LV.text = parmD.N1.ToString();
			GlobalFunction.SetSprite(_content.Sprite_RewardD_Icon, dataD.IconName, string.Empty); // Sprite_Icon
			_content.Sprite_RewardD_Icon.MakePixelPerfect();
			_content.Lbl_RewardD_Num.text = GlobalFunction.CalcResCost(dataD.ID, parmD.N4).ToString();

			GlobalFunction.SetActiveCarefully(_content.Sprite_Check_RewardD.cachedGameObject, Main.SaveData.FlagS.GetFlag_Infinity(parmD.N2));

		}

		/// <summary>
		/// Matches the cell whose invID equals the given id and disables only the first match. Ids
		/// not on the current page are just logged.
		/// </summary>
		public void DisableBtn(string invID)
		{
			if (InviteDic == null) { return; }
			foreach (var item in InviteDic)
			{
				__Invite inviteItem = item.Value;
				if (inviteItem.invID.ToString().Equals(invID))
				{
					inviteItem.Btn_Get.isEnabled = false;
					return;
				}
			}
			Debug.Log(string.Format("[UI_Kakao] Kakao UserID:[{0}] can't disable button", invID));
		}
		/// <summary>
		/// The checks climb in order, and each hit overrides the one before, so the result is the
		/// highest threshold reached, assuming rows 133 to 136 have rising N1. With thresholds 1,
		/// 5, 10, 20 and progress 7, the stage ends at third. An empty list then overrides
		/// everything with noFriend, and missing data gives loading.
		/// </summary>
		public void CalStage()
		{
			if (Main.ISocial.IFriendInvite_Info != null)
			{
				RDBFlagTmpType flaT;
				Main.SaveData.FlagS.GetFlag_Temporary(Main.SaveData.FlagS.FindFlagT_Idx(10019), out flaT);
				if (flaT.EvntStatus >= 0) { _Stage = EStage.first; }
				if (flaT.EvntStatus >= Main.TableManager.GetParm(133).N1) { _Stage = EStage.second; }
				if (flaT.EvntStatus >= Main.TableManager.GetParm(134).N1) { _Stage = EStage.third; }
				if (flaT.EvntStatus >= Main.TableManager.GetParm(135).N1) { _Stage = EStage.fourth; }
				if (flaT.EvntStatus >= Main.TableManager.GetParm(136).N1) { _Stage = EStage.none; }
			}
			else { _Stage = EStage.loading; }
			if (Main.ISocial.IFriendInvite_Info != null)
			{
				if (Main.ISocial.IFriendInvite_Info.Length == 0)
				{
					_Stage = EStage.noFriend;
				}
			}
		}
		/// <summary>
		/// Pages the same way as the friend tab but reads IFriendInvite_Info and applies no hint
		/// offset. Only IndexOutOfRangeException is caught here, so other exceptions from a cell's
		/// Update leave this method.
		/// </summary>
		public void ChangePage(bool forward, int forcePage = int.MaxValue)
		{
			int new_curPage = forward ? curPage + 1 : curPage - 1;
			new_curPage = forcePage == int.MaxValue ? new_curPage : forcePage;
			new_curPage = (new_curPage >= 1) ? ((new_curPage <= totalPage) ? new_curPage : totalPage) : 1; // 0은 1로, totalPage보다 크면 totalPage로

			int start_id = (new_curPage - 1) * FRIEND_ONE_PAGE_MAX_NUM; // 1page는 0으로, 2page는 FRIEND_ONE_PAGE_MAX_NUM로

			if (InviteDic == null)
			{
				Debug.LogWarning("[UI_Kakao]No Invite Cell, but click next/prev page button");
				return;
			}
			for (int p = 1; p <= InviteDic.Count; ++p)
			{
				try
				{
					// Cell p takes entry start_id + p - 1. Past the list's end the cell is hidden.
					InviteDic[p].invID = Main.ISocial.IFriendInvite_Info[start_id + (p - 1)].ID;
					InviteDic[p].Root.SetActive(true);
					InviteDic[p].Update();
				}
				catch (IndexOutOfRangeException)
				{
					InviteDic[p].Root.SetActive(false);
				}
			}
			_content.InviteGrid.Reposition();
			_content.UnitListPanel_DragPanel.ResetPosition();
			curPage = new_curPage;
			_content.PageLabel.text = string.Format("{0}/{1}", curPage, totalPage);
		}
	}

	/// <summary>
	/// Wraps one cloned invite cell. It finds its parts lazily by the recorded template names,
	/// keeps the invite id it shows, and handles its send button.
	/// </summary>
	protected class __Invite
	{
		GameObject _Root;
		UILabel _Lbl_Name;
		UISprite _SSprite_CellBG;
		UISprite _SSprite_FBBG;
		UITexture _Texture_FB;
		UIButton _Btn_Get;
		UIButtonDelegate _Btn_Get_Delegate;
		UILabel _Lbl_Invite;
		UILabel _Lbl_Money;
		UISprite _Sprite_Get_Money;
		UISprite _SSprite_Get_BG;
		UI_Kakao.__InviteTab _inviteTab;
		Vector3 _Lbl_Name_DefaultScale;

		/// <summary>
		/// Reads Lbl_Name's scale now, before any Update shrinks it, so Update can restore it.
		/// Subscribing through Btn_Get_Delegate also triggers the lazy lookups of the button and
		/// its delegate.
		/// </summary>
		public __Invite(GameObject root, String invID, UI_Kakao.__InviteTab tab)
		{
			_Root = root;
			_invID = invID;
			_inviteTab = tab;
			_Lbl_Name_DefaultScale = Lbl_Name.cachedTransform.localScale;
			this.Btn_Get_Delegate.OnClick_Event += OnGetClick;
		}

		/// <summary>
		/// ChangePage reassigns this when paging, so one cell stands for different friends over
		/// time.
		/// </summary>
		public String invID { get { return _invID; } set { _invID = value; } }
		private String _invID;

		public GameObject Root { get { return _Root; } }

		/// <summary>
		/// Each getter searches once by the name recorded in SetupCellName and caches what it
		/// finds. A failed search leaves the field null and is retried on the next access.
		/// </summary>
		public UILabel Lbl_Name
		{
			get
			{
				if (_Lbl_Name == null)
				{
					GlobalFunction.FetchComponent(Root, ref _Lbl_Name, Name_Cell_Lbl_Name);
				}

				return _Lbl_Name;
			}
		}

		public UISprite SSprite_CellBG
		{
			get
			{
				if (_SSprite_CellBG == null)
				{
					GlobalFunction.FetchComponent(Root, ref _SSprite_CellBG, Name_Cell_SSprite_CellBG);
				}

				return _SSprite_CellBG;
			}
		}

		public UISprite SSprite_FBBG
		{
			get
			{
				if (_SSprite_FBBG == null)
				{
					GlobalFunction.FetchComponent(Root, ref _SSprite_FBBG, Name_Cell_SSprite_FBBG);
				}

				return _SSprite_FBBG;
			}
		}

		public UITexture Texture_FB
		{
			get
			{
				if (_Texture_FB == null)
				{
					GlobalFunction.FetchComponent(Root, ref _Texture_FB, Name_Cell_Texture_FB);
				}

				return _Texture_FB;
			}
		}

		public UIButton Btn_Get
		{
			get
			{
				if (_Btn_Get == null)
				{
					GlobalFunction.FetchComponent(Root, ref _Btn_Get, Name_Cell_Btn_Get);
				}

				return _Btn_Get;
			}
		}

		public UIButtonDelegate Btn_Get_Delegate
		{
			get
			{
				if (_Btn_Get_Delegate == null)
				{
					// The delegate is fetched by type from the button's own object, with no name.
					// The label, money and background getters below also search under the button's
					// object, not under Root.
					GlobalFunction.FetchComponent(Btn_Get.gameObject, ref _Btn_Get_Delegate);
				}

				return _Btn_Get_Delegate;
			}
		}

		public UILabel Lbl_Invite
		{
			get
			{
				if (_Lbl_Invite == null)
				{
					GlobalFunction.FetchComponent(Btn_Get.gameObject, ref _Lbl_Invite, Name_Cell_Lbl_Invite);
				}

				return _Lbl_Invite;
			}
		}

		public UILabel Lbl_Money
		{
			get
			{
				if (_Lbl_Money == null)
				{
					GlobalFunction.FetchComponent(Btn_Get.gameObject, ref _Lbl_Money, Name_Cell_Lbl_Money);
				}

				return _Lbl_Money;
			}
		}

		public UISprite Sprite_Get_Money
		{
			get
			{
				if (_Sprite_Get_Money == null)
				{
					GlobalFunction.FetchComponent(Btn_Get.gameObject, ref _Sprite_Get_Money, Name_Cell_Sprite_Get_Money);
				}

				return _Sprite_Get_Money;
			}
		}

		public UISprite SSprite_Get_BG
		{
			get
			{
				if (_SSprite_Get_BG == null)
				{
					GlobalFunction.FetchComponent(Btn_Get.gameObject, ref _SSprite_Get_BG, Name_Cell_SSprite_Get_BG);
				}

				return _SSprite_Get_BG;
			}
		}

		/// <summary>
		/// Refreshes the name, avatar and send-button state from the current invID. It reads
		/// IFriendInvite_Info and kakaotalkFriends directly by that id.
		/// </summary>
		public void Update()
		{
			int aIdx = Main.ISocial.IGetInviteInfoIndex(invID);
			string showName = Main.ISocial.IFriendInvite_Info[aIdx].Name;
			// The scale is reset first because the cell is reused. Names of 16 to 29 chars get a
			// smaller 22x22 label. Names of 30 chars or more are cut to 27 chars plus ..., so a
			// 35-char name shows as 30 chars at the default scale.
			Lbl_Name.cachedTransform.localScale = _Lbl_Name_DefaultScale;
			if (showName.Length >= 16 && showName.Length < 30)
			{
				Lbl_Name.cachedTransform.localScale = new Vector3(22f, 22f, 1f);
			}
			else if (showName.Length >= 30)
			{
				showName = showName.Remove(27);
				showName = showName.Insert(showName.Length, "...");
			}
			Lbl_Name.text = showName;
			if (Texture_FB.material == null)
			{
				Texture_FB.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			}

			if (Main.ISocial.IFriendInvite_Info[aIdx].Avatar != null)
			{
				Texture_FB.mainTexture = Main.ISocial.IFriendInvite_Info[aIdx].Avatar;
			}
			// The avatar is sized to 85 percent of its frame's local scale.
			Texture_FB.cachedTransform.localScale = SSprite_FBBG.cachedTransform.localScale * 0.85f;

			// The button is shown only when supportedDevice is set and is enabled only when
			// messageBlocked is not. kakaotalkFriends is indexed by invID, so each invite id shown
			// needs an entry there.
			GlobalFunction.SetActiveCarefully(Btn_Get.gameObject, KakaoGameFriends.Instance.kakaotalkFriends[invID].supportedDevice);
			Btn_Get.isEnabled = !KakaoGameFriends.Instance.kakaotalkFriends[invID].messageBlocked;
			// When the button is shown and a send time is recorded, enablement is recomputed from
			// time alone, replacing the messageBlocked result. The send moment is the fixed base
			// moment plus 8 hours plus lastMessageSentAt seconds. The button turns back on once
			// ServerDateTime reaches 30 days after that moment.
			if (Btn_Get.gameObject.activeInHierarchy && KakaoGameFriends.Instance.kakaotalkFriends[invID].lastMessageSentAt > 0)  // message sent
			{
				DateTime UTP1970;
				DateTime time_Taiwan = new DateTime(1970, 1, 1, 0, 0, 0);
				DateTime time_Korea = time_Taiwan.AddHours(8);
				UTP1970 = time_Korea.AddSeconds(KakaoGameFriends.Instance.kakaotalkFriends[invID].lastMessageSentAt);
				Btn_Get.isEnabled = GlobalFunction.ServerDateTime.CompareTo(UTP1970.AddDays(30)) >= 0;
			}
			SetCanGetMoneyButtonPos(Btn_Get.isEnabled);
		}

		/// <summary>
		/// With canGet, the label moves to the left position and the money amount (parameter 137's
		/// N2) and its icon are shown. Without canGet, both are hidden and the label moves right. A
		/// disabled button then swaps the label text for the done text.
		/// </summary>
		private void SetCanGetMoneyButtonPos(bool canGet)
		{
			if (canGet)
			{
				Lbl_Invite.text = "[440101]邀請";
				Lbl_Invite.cachedTransform.localPosition = InviteLbl_Pos;
				Lbl_Money.cachedGameObject.SetActive(true);
				Lbl_Money.text = Main.TableManager.GetParm(137).N2.ToString();
				Sprite_Get_Money.cachedGameObject.SetActive(true);
			}
			else
			{
				Lbl_Invite.text = "[440101]邀請";
				Lbl_Invite.cachedTransform.localPosition = InviteLbl_NoMoney_Pos;
				Lbl_Money.cachedGameObject.SetActive(false);
				Sprite_Get_Money.cachedGameObject.SetActive(false);
			}
			// Update passes Btn_Get.isEnabled as canGet, so when called from there this line runs
			// exactly when the else branch did.
			if (!Btn_Get.isEnabled) { Lbl_Invite.text = "[0A2D06]完成"; }
		}

		/// <summary>
		/// Asks for confirmation, naming the friend. The name is empty when the id lookup returns
		/// int.MinValue. On OK, the send time is recorded, the invite is sent with the player id
		/// and a one-id array, and the tab refreshes so Update applies the 30-day wait to this
		/// cell.
		/// </summary>
		private void OnGetClick(object Sender, object e)
		{
			// Sender是UIButtonDelegate.
			if (Sender == null) { return; }
			UIButtonDelegate uibDelegat = Sender as UIButtonDelegate;
			if (uibDelegat == null) { return; }

			string friendName = Main.ISocial.IGetInviteInfoIndex(_invID) == int.MinValue ? string.Empty : Main.ISocial.IFriendInvite_Info[Main.ISocial.IGetInviteInfoIndex(_invID)].Name;
			string msg = string.Format("{0}\n{1}", string.Format("確認送邀請給[{0}]?", friendName), "通過KakaoTalk發送內容");
			GlobalFunction.MessageBox("Kakao", msg, () =>
			{
				String strId = Main.SaveData.PlayerID.ToString();
				String[] strIDs = new String[] { invID };
				// Called before _inviteTab.UpdateContent, so any change it makes to
				// kakaotalkFriends is in place when the cells refresh.
				KakaoGameFriends.Instance.updateGameFriendsWithJSON(GetSendTime(invID));
				Main.ISocial.IInviteFriends(new object[] { "邀請你成為巨龍守護者", strId, strIDs });
				_inviteTab.UpdateContent();
			}, null);
		}

		/// <summary>
		/// messageSentAt is the number of seconds from the base moment plus 8 hours up to
		/// ServerDateTime, written as text. Update adds the same offset back when it reads
		/// lastMessageSentAt, so a time stored now reads back as now.
		/// </summary>
		private SimpleJSON.JSONNode GetSendTime(string receiverId)
		{
			JSONClass jObj = new JSONClass();
			jObj[KakaoStringKeys.Parsers.Leaderboard.receiverId] = receiverId;
			jObj[KakaoStringKeys.Parsers.Leaderboard.messageSentAt] = (GlobalFunction.ServerDateTime - new DateTime(1970, 1, 1, 0, 0, 0).AddHours(8)).TotalSeconds.ToString();
			return jObj;
		}
	}

	/// <summary>
	/// Wraps one cloned friend cell. It finds its parts lazily by recorded names, tracks the
	/// friendID it shows (ChangePage reassigns it), and handles the gift and visit buttons.
	/// </summary>
	protected class __Friend
	{
		GameObject _Root;
		UI_Kakao.__FriendTab friendTab;
		UIButton _GiftButton;
		UIButtonDelegate _GiftButton_Delegate;
		UILabel _GiftButton_Lbl;
		UISprite _GiftButton_BG;
		UIButton _VisitButton;
		UIButtonDelegate _VisitButton_Delegate;
		UILabel _VisitButton_Lbl;
		UISprite _VisitButton_BG;
		UIButtonDelegate _UnitDragonLv;
		UILabel _UnitDragonLv_Lbl;
		UISprite _UnitDragonLv_Icon;
		UIButtonDelegate _UnitScore;
		UILabel _UnitScore_Lbl;
		UISprite _UnitScore_Icon;
		UISprite _UnitIcon;
		UITexture _UnitIconFB;
		UISprite _UnitIconBG_Sprite;
		UILabel _UnitInfo1PlayerName_Lbl;
		UILabel _UnitInfo2LV_Lbl;
		UISprite _UnitTopRankBgSlice;
		UISprite _UnitTopRankSliceBar;
		UILabel _UnitRank_Lbl;
		UISprite _UnitTopIconRank;
		UISprite _UnitTopIconKing;
		UISprite _UnitCellBG;
		UISprite _UnitGiftIcon_Sprite;
		UISprite _UnitGiftBlock_Sprite;
		private long _friendID;

		/// <summary>
		/// Hooks the gift and visit clicks through the lazy delegate getters, which look up both
		/// buttons on first use.
		/// </summary>
		public __Friend(GameObject root, long friendID, UI_Kakao.__FriendTab tab)
		{
			_Root = root;
			_friendID = friendID;
			friendTab = tab;
			GiftButton_Delegate.OnClick_Event += OnGiftClick;
			VisitButton_Delegate.OnClick_Event += OnVisitClick;
		}

		/// <summary>
		/// Gets the cell's record through UpdateSelf or UpdateFriend, then fills the level, score
		/// and rank from it. Array.Find returns null when nothing matches, and the reads below then
		/// throw NullReferenceException, which the friend ChangePage catches by hiding the cell.
		/// </summary>
		public void Update()
		{
			MainSceneManager.VisitCityPlayerDataBase data = null;
			// The local player's cell is recognised by friendID equal to ISelf_Info.ID64. Its
			// record is matched by PlayerID, while friends' records are matched by fb_id.
			if (friendID == Main.ISocial.ISelf_Info.ID64)
			{
				UpdateSelf(ref data);
			}
			else
			{
				UpdateFriend(ref data);
			}

			GlobalFunction.SetSprite(UnitIconBG_Sprite, "BOD_022", string.Empty);
			UnitDragonLv_Lbl.text = data.DragonLv.ToString();
			UnitScore_Lbl.text = data.score.ToString();
			UnitInfo2LV_Lbl.text = string.Format("{0}{1}", "LV:", data.LV);
			UI_Kakao.SetRankFont(UnitRank_Lbl, -6);
			// All four rank decorations are switched on first, so a reused cell whose last rank
			// was past 3 gets them back.
			UnitTopIconKing.cachedGameObject.SetActive(true);
			UnitTopIconRank.cachedGameObject.SetActive(true);
			UnitTopRankBgSlice.cachedGameObject.SetActive(true);
			UnitTopRankSliceBar.cachedGameObject.SetActive(true);
			// Ranks 1 to 3 get crown, word and tinted slice sprites and no number. Any other rank,
			// for example 12, hides the decorations and prints the number.
			switch (data.rankNumber)
			{
				case 1:
					GlobalFunction.SetSprite(UnitTopIconKing, "ICON_025", string.Empty);
					GlobalFunction.SetSprite(UnitTopIconRank, "WORD_1st", string.Empty);
					GlobalFunction.SetSprite(UnitTopRankBgSlice, "BOD_006", string.Empty);
					UnitTopRankBgSlice.color = FirstRankColor;
					GlobalFunction.SetSprite(UnitTopRankSliceBar, "BOD_015", string.Empty);
					UnitRank_Lbl.cachedGameObject.SetActive(false);
					break;
				case 2:
					GlobalFunction.SetSprite(UnitTopIconKing, "ICON_026", string.Empty);
					GlobalFunction.SetSprite(UnitTopIconRank, "WORD_2nd", string.Empty);
					GlobalFunction.SetSprite(UnitTopRankBgSlice, "BOD_006", string.Empty);
					UnitTopRankBgSlice.color = SecondRankColor;
					GlobalFunction.SetSprite(UnitTopRankSliceBar, "BOD_015", string.Empty);
					UnitRank_Lbl.cachedGameObject.SetActive(false);
					break;
				case 3:
					GlobalFunction.SetSprite(UnitTopIconKing, "ICON_027", string.Empty);
					GlobalFunction.SetSprite(UnitTopIconRank, "WORD_3rd", string.Empty);
					GlobalFunction.SetSprite(UnitTopRankBgSlice, "BOD_006", string.Empty);
					UnitTopRankBgSlice.color = ThirdRankColor;
					GlobalFunction.SetSprite(UnitTopRankSliceBar, "BOD_015", string.Empty);
					UnitRank_Lbl.cachedGameObject.SetActive(false);
					break;
				default:
					UnitTopIconKing.cachedGameObject.SetActive(false);
					UnitTopIconRank.cachedGameObject.SetActive(false);
					UnitTopRankBgSlice.cachedGameObject.SetActive(false);
					UnitTopRankSliceBar.cachedGameObject.SetActive(false);
					UnitRank_Lbl.cachedGameObject.SetActive(true);
					UnitRank_Lbl.text = data.rankNumber.ToString();
					break;
			}
		}

		/// <summary>
		/// Shows the local player's name and avatar and hides the visit, gift, gift icon and block
		/// sprites. The record is matched by PlayerID rather than fb_id.
		/// </summary>
		private void UpdateSelf(ref MainSceneManager.VisitCityPlayerDataBase data)
		{
			UnitInfo1PlayerName_Lbl.cachedTransform.localScale = new Vector3(22f, 22f, 1f);
			UnitInfo1PlayerName_Lbl.text = Main.ISocial.ISelf_Info.Name;
			if (UnitIconFB.material == null) { UnitIconFB.material = new Material(Shader.Find("Unlit/Transparent Colored")); }
			if (Main.ISocial.ISelf_Info.Avatar != null) { UnitIconFB.mainTexture = Main.ISocial.ISelf_Info.Avatar; }
			// The avatar is sized to 83 percent of the icon frame's local scale.
			UnitIconFB.cachedTransform.localScale = UnitIconBG_Sprite.cachedTransform.localScale * 0.83f;
			GlobalFunction.SetActiveCarefully(VisitButton.gameObject, false);
			GlobalFunction.SetActiveCarefully(GiftButton.gameObject, false);
			GlobalFunction.SetActiveCarefully(UnitGiftIcon_Sprite.cachedGameObject, false);
			GlobalFunction.SetActiveCarefully(UnitGiftBlock_Sprite.cachedGameObject, false);
			data = Array.Find(Main.MainSceneManager.VisitCityPlayerFacebookData, x => x.ID == Main.SaveData.PlayerID);
		}

		/// <summary>
		/// The name and avatar come from IFriendInApp_Info at the index found for friendID, and
		/// both buttons are shown before the gift rules below are applied.
		/// </summary>
		private void UpdateFriend(ref MainSceneManager.VisitCityPlayerDataBase data)
		{
			int aIdx = Main.ISocial.IGetInAppInfoIndex(friendID);
			string friendName = Main.ISocial.IFriendInApp_Info[aIdx].Name;
			UnitInfo1PlayerName_Lbl.cachedTransform.localScale = new Vector3(22f, 22f, 1f);
			UnitInfo1PlayerName_Lbl.text = friendName;
			if (UnitIconFB.material == null) { UnitIconFB.material = new Material(Shader.Find("Unlit/Transparent Colored")); }
			if (Main.ISocial.IFriendInApp_Info[aIdx].Avatar != null) { UnitIconFB.mainTexture = Main.ISocial.IFriendInApp_Info[aIdx].Avatar; }
			UnitIconFB.cachedTransform.localScale = UnitIconBG_Sprite.cachedTransform.localScale * 0.83f;
			GlobalFunction.SetActiveCarefully(VisitButton.gameObject, true);
			GlobalFunction.SetActiveCarefully(GiftButton.gameObject, true);

			data = Array.Find(Main.MainSceneManager.VisitCityPlayerFacebookData, x => x.fb_id == _friendID);
			KakaoGameFriends.LeaderboardFriend kakaoFriend = KakaoGameFriends.Instance.getLeaderboardFriend(_friendID.ToString());
			// The gift icon and block sprite start shown. A blocked friend keeps the block sprite
			// and loses the gift button. Otherwise the block sprite goes and the button is enabled
			// only when KKGiftBox.ChkID accepts the record's ID. A null friend entry or a null
			// record lands in the catch, which logs and hides all three.
			try
			{
				GlobalFunction.SetActiveCarefully(UnitGiftIcon_Sprite.cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(UnitGiftBlock_Sprite.cachedGameObject, true);
				if (kakaoFriend.messageBlocked)
				{
					GlobalFunction.SetActiveCarefully(GiftButton.gameObject, false);
				}
				else
				{
					GlobalFunction.SetActiveCarefully(UnitGiftBlock_Sprite.cachedGameObject, false);
					GiftButton.isEnabled = Main.SaveData.KKGiftBox.ChkID(data.ID);
				}
			}
			catch (NullReferenceException)
			{
				Debug.LogError(string.Format("[UI_Kako] friend gift condition occur NullReferenceException id:{0}", friendID));
				GlobalFunction.SetActiveCarefully(GiftButton.gameObject, false);
				GlobalFunction.SetActiveCarefully(UnitGiftIcon_Sprite.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(UnitGiftBlock_Sprite.cachedGameObject, false);
			}

		}
		public GameObject Root { get { return _Root; } }

		/// <summary>
		/// ChangePage rewrites this when paging, so the lookups above always use the id the cell
		/// currently shows.
		/// </summary>
		public long friendID { get { return _friendID; } set { _friendID = value; } }

		/// <summary>
		/// Uses the same lazy, name-based lookup as the other part getters. The delegate, label and
		/// background getters search under the button's object.
		/// </summary>
		public UIButton GiftButton
		{
			get
			{
				if (_GiftButton == null)
				{
					GlobalFunction.FetchComponent(Root, ref _GiftButton, Name_Cell_GiftButton);
				}

				return _GiftButton;
			}
		}

		public UIButtonDelegate GiftButton_Delegate
		{
			get
			{
				if (_GiftButton_Delegate == null)
				{
					GlobalFunction.FetchComponent(GiftButton.gameObject, ref _GiftButton_Delegate);
				}

				return _GiftButton_Delegate;
			}
		}

		public UILabel GiftButton_Lbl
		{
			get
			{
				if (_GiftButton_Lbl == null)
				{
					GlobalFunction.FetchComponent(GiftButton.gameObject, ref _GiftButton_Lbl, Name_Cell_GiftButton_Lbl);
				}

				return _GiftButton_Lbl;
			}
		}

		public UISprite GiftButton_BG
		{
			get
			{
				if (_GiftButton_BG == null)
				{
					GlobalFunction.FetchComponent(GiftButton.gameObject, ref _GiftButton_BG, Name_Cell_GiftButton_BG);
				}

				return _GiftButton_BG;
			}
		}

		public UIButton VisitButton
		{
			get
			{
				if (_VisitButton == null)
				{
					GlobalFunction.FetchComponent(Root, ref _VisitButton, Name_Cell_VisitButton);
				}

				return _VisitButton;
			}
		}

		public UIButtonDelegate VisitButton_Delegate
		{
			get
			{
				if (_VisitButton_Delegate == null)
				{
					GlobalFunction.FetchComponent(VisitButton.gameObject, ref _VisitButton_Delegate);
				}

				return _VisitButton_Delegate;
			}
		}

		public UILabel VisitButton_Lbl
		{
			get
			{
				if (_VisitButton_Lbl == null)
				{
					GlobalFunction.FetchComponent(VisitButton.gameObject, ref _VisitButton_Lbl, Name_Cell_VisitButton_Lbl);
				}

				return _VisitButton_Lbl;
			}
		}

		public UISprite VisitButton_BG
		{
			get
			{
				if (_VisitButton_BG == null)
				{
					GlobalFunction.FetchComponent(VisitButton.gameObject, ref _VisitButton_BG, Name_Cell_VisitButton_BG);
				}

				return _VisitButton_BG;
			}
		}

		public UIButtonDelegate UnitDragonLv
		{
			get
			{
				if (_UnitDragonLv == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitDragonLv, Name_Cell_UnitDragonLv);
				}

				return _UnitDragonLv;
			}
		}

		public UILabel UnitDragonLv_Lbl
		{
			get
			{
				if (_UnitDragonLv_Lbl == null)
				{
					GlobalFunction.FetchComponent(UnitDragonLv.gameObject, ref _UnitDragonLv_Lbl, Name_Cell_UnitDragonLv_Lbl);
				}

				return _UnitDragonLv_Lbl;
			}
		}

		public UISprite UnitDragonLv_Icon
		{
			get
			{
				if (_UnitDragonLv_Icon == null)
				{
					GlobalFunction.FetchComponent(UnitDragonLv.gameObject, ref _UnitDragonLv_Icon, Name_Cell_UnitDragonLv_Icon);
				}

				return _UnitDragonLv_Icon;
			}
		}

		public UIButtonDelegate UnitScore
		{
			get
			{
				if (_UnitScore == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitScore, Name_Cell_UnitScore);
				}

				return _UnitScore;
			}
		}

		public UILabel UnitScore_Lbl
		{
			get
			{
				if (_UnitScore_Lbl == null)
				{
					GlobalFunction.FetchComponent(UnitScore.gameObject, ref _UnitScore_Lbl, Name_Cell_UnitScore_Lbl);
				}

				return _UnitScore_Lbl;
			}
		}

		public UISprite UnitScore_Icon
		{
			get
			{
				if (_UnitScore_Icon == null)
				{
					GlobalFunction.FetchComponent(UnitScore.gameObject, ref _UnitScore_Icon, Name_Cell_UnitScore_Icon);
				}

				return _UnitScore_Icon;
			}
		}

		public UISprite UnitIcon
		{
			get
			{
				if (_UnitIcon == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitIcon, Name_Cell_UnitIcon);
				}

				return _UnitIcon;
			}
		}

		public UITexture UnitIconFB
		{
			get
			{
				if (_UnitIconFB == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitIconFB, Name_Cell_UnitIconFB);
				}

				return _UnitIconFB;
			}
		}

		public UISprite UnitIconBG_Sprite
		{
			get
			{
				if (_UnitIconBG_Sprite == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitIconBG_Sprite, Name_Cell_UnitIconBG_Sprite);
				}

				return _UnitIconBG_Sprite;
			}
		}

		public UILabel UnitInfo1PlayerName_Lbl
		{
			get
			{
				if (_UnitInfo1PlayerName_Lbl == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitInfo1PlayerName_Lbl, Name_Cell_UnitInfo1PlayerName_Lbl);
				}

				return _UnitInfo1PlayerName_Lbl;
			}
		}

		public UILabel UnitInfo2LV_Lbl
		{
			get
			{
				if (_UnitInfo2LV_Lbl == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitInfo2LV_Lbl, Name_Cell_UnitInfo2LV_Lbl);
				}

				return _UnitInfo2LV_Lbl;
			}
		}

		public UISprite UnitTopRankBgSlice
		{
			get
			{
				if (_UnitTopRankBgSlice == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitTopRankBgSlice, Name_Cell_UnitTopRankBgSlice);
				}

				return _UnitTopRankBgSlice;
			}
		}

		public UISprite UnitTopRankSliceBar
		{
			get
			{
				if (_UnitTopRankSliceBar == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitTopRankSliceBar, Name_Cell_UnitTopRankSliceBar);
				}

				return _UnitTopRankSliceBar;
			}
		}

		public UILabel UnitRank_Lbl
		{
			get
			{
				if (_UnitRank_Lbl == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitRank_Lbl, Name_Cell_UnitRank_Lbl);
				}

				return _UnitRank_Lbl;
			}
		}

		public UISprite UnitTopIconRank
		{
			get
			{
				if (_UnitTopIconRank == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitTopIconRank, Name_Cell_UnitTopIconRank);
				}

				return _UnitTopIconRank;
			}
		}

		public UISprite UnitTopIconKing
		{
			get
			{
				if (_UnitTopIconKing == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitTopIconKing, Name_Cell_UnitTopIconKing);
				}

				return _UnitTopIconKing;
			}
		}

		public UISprite UnitCellBG
		{
			get
			{
				if (_UnitCellBG == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitCellBG, Name_Cell_UnitCellBG);
				}

				return _UnitCellBG;
			}
		}

		public UISprite UnitGiftIcon_Sprite
		{
			get
			{
				if (_UnitGiftIcon_Sprite == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitGiftIcon_Sprite, Name_Cell_UnitGiftIcon_Sprite);
				}

				return _UnitGiftIcon_Sprite;
			}
		}

		public UISprite UnitGiftBlock_Sprite
		{
			get
			{
				if (_UnitGiftBlock_Sprite == null)
				{
					GlobalFunction.FetchComponent(Root, ref _UnitGiftBlock_Sprite, Name_Cell_UnitGiftBlock_Sprite);
				}

				return _UnitGiftBlock_Sprite;
			}
		}

		/// <summary>
		/// Runs three checks before asking for confirmation: the temporary flag at 30 or more, the
		/// saved KKGiftBox already holding 30, and KKGiftBox.ChkID rejecting this player. The first
		/// two show the same limit message and the last shows a no-repeat message. OK in the
		/// confirm box sends the gift with the record's fb_id and ID.
		/// </summary>
		private void OnGiftClick(object Sender, object e)
		{
			// Sender is UIButtonDelegate.
			if (Sender == null) { return; }
			UIButtonDelegate uibDelegat = Sender as UIButtonDelegate;
			if (uibDelegat == null) { return; }

			MainSceneManager.VisitCityPlayerDataBase data = Array.Find(Main.MainSceneManager.VisitCityPlayerFacebookData, x => x.fb_id == _friendID);
			RDBFlagTmpType rdbFlaT;
			// This resolves flag 20022 through FindFlagT_Idx, the same way RefreshCellLocal does.
			Main.SaveData.FlagS.GetFlag_Temporary(Main.SaveData.FlagS.FindFlagT_Idx(20022), out rdbFlaT);
			if (rdbFlaT.EvntStatus >= 30)
			{
				GlobalFunction.MessageBox("Kakao", "送禮已達上限(30個)", null, 0);
				return;
			}
			// Reached only while the flag is below 30, so this catches the saved box being full
			// while the flag is not, and logs the mismatch.
			if (rdbFlaT.EvntStatus < 30 && Main.SaveData.KKGiftBox.GiftCount >= 30)
			{
				GlobalFunction.MessageBox("Kakao", "送禮已達上限(30個)", null, 0);
				Debug.LogWarning(string.Format("[UI_Kakao][OnGiftClick] Flag Event Status:{0} < {1}, but savedata full space", rdbFlaT.EvntStatus, 30));
				return;
			}
			if (!Main.SaveData.KKGiftBox.ChkID(data.ID))
			{
				GlobalFunction.MessageBox("Kakao", "不能重複送同一個玩家", null, 0);
				return;
			}
			int aIdx = Main.ISocial.IGetInAppInfoIndex(friendID);
			string friendName = Main.ISocial.IFriendInApp_Info[aIdx].Name;
			string msg = string.Format("{0}\n{1}", string.Format("確認送禮物給[{0}]?", friendName), "通過KakaoTalk發送內容");
			GlobalFunction.MessageBox("Kakao", msg, () =>
			{
				Main.KakaoManager.Kakao_SendGiftMsg(data.fb_id.ToString(), data.ID);
			}, null);
		}

		/// <summary>
		/// Finds the cell's record by fb_id, sets visitByUI, then sends the visit request with the
		/// record's ID.
		/// </summary>
		private void OnVisitClick(object Sender, object e)
		{
			// Sender is UIButtonDelegate.
			if (Sender == null) { return; }
			UIButtonDelegate uibDelegat = Sender as UIButtonDelegate;
			if (uibDelegat == null) { return; }
			// Kakao Visit
			MainSceneManager.VisitCityPlayerDataBase data = Array.Find(Main.MainSceneManager.VisitCityPlayerFacebookData, x => x.fb_id == _friendID);
			Main.MainSceneManager.visitByUI = MainSceneManager.EnumVisitByUI.Kakao;
			Main.NetManage.SendMsg_011_001(data.ID);
		}

	}

	private enum RankTop3
	{
		One_1st = 1,
		Two_2nd = 2,
		Three_3rd = 3
	}

	/// <summary>
	/// The values double as the tab button tags set in Init. Invalid is the starting CurTabType and
	/// makes LoadUnitDataSet do nothing.
	/// </summary>
	public enum TabTypes
	{
		Invalid = 0,
		Friend = 1,
		Invite = 2
	}

	/// <summary>
	/// Static, so it outlives the window and every instance shares it. That is why Tab_OnClick's
	/// friend branch also checks _currentTab.
	/// </summary>
	public static TabTypes CurTabType = TabTypes.Invalid;

	/// <summary>
	/// Static tab styling captured in Init and shared by every instance.
	/// </summary>
	static UnityEngine.Color Tab_LabelDefalt_Color, Tab_LabelGray_Color;
	static int TabBtnInitDepth;
	/// <summary>
	/// Static prefab position of FriendGrid, saved in Init, from which the friend ChangePage
	/// offsets the grid on page 1.
	/// </summary>
	private static Vector3 DEFAULT_FRIENDGRID_LOCALPOS;
	/// <summary>
	/// Hidden templates that the allocate methods clone.
	/// </summary>
	private GameObject inviteCellGO;
	private GameObject friendCellGO;
	/// <summary>
	/// Both tab objects live as long as the window, so each keeps its page and cells across tab
	/// switches. _currentTab decides which one receives Update, paging and DisableBtn.
	/// </summary>
	private __FriendTab _friendTab;
	private __InviteTab _inviteTab;
	private __ITab _currentTab;

	#region Used Object Variable
	#region WindowsPanel
	public UIPanel WindowsPanel;

	#region TopBar
	//TopBar-Group
	public UILabel Lbl_Title;
	public UISprite Sprite_Title;
	public UIButtonDelegate Sprite_Title_Delegate;
	public UISprite WindowPanelBG;
	//TopBar-Resource
	public UISprite FoodIcon;
	public UILabel FoodNumber;
	public UISprite RubyIcon;
	public UILabel RubyNumber;
	public UISprite StoneIcon;
	public UILabel StoneNumber;
	#endregion TopBar

	#region Close_Button
	//Close_Button
	public UIButton BackButton;
	public UIButtonScale BackButton_Scale;
	public UIButtonOffset BackButton_Offset;
	public UIButtonDelegate BackButton_Delegate;
	public UISlicedSprite BackButtonBG;
	#endregion Close_Button

	//Local Cell BG
	#region Local Content
	public UIButtonDelegate UnitCellLocal;
	//Local Info
	public UISprite UnitLocalIcon;
	public UIButtonDelegate UnitLocalIcon_Delegate;
	public UITexture UnitLocalIconFB;
	public UILabel UnitLocalDragonLv_label;
	public UISprite UnitLocalDragonLv_Icon;
	/// <summary>
	/// The friend tab's UpdateByMono flashes this sprite's alpha for ranks 1 to 3.
	/// </summary>
	public UISprite UnitLocalBGSpecial;
	public UISprite UnitmedalLocal;
	//Local BG
	public UILabel UnitLocalInfo1PlayerName_Lbl;
	public UISprite UnitLocallCellBG;
	public UILabel UnitLocalInfo2LV_Lbl;
	public UILabel UnitLocalInfo3Score_Lbl;
	//Local Rank
	public UISprite UnitLocalTopRankSliceBar;
	public UISprite UnitLocalTopRankBgSlice;
	public UILabel UnitLocalRank_Lbl;
	public UISprite UnitLocalTopIconRank;
	public UISprite UnitLocalTopIconKing;
	public UISprite UnitLocalBG_Sprite;

	public UIPanel SendGift_Pnl;
	/// <summary>
	/// Shows the gift counter as count/30.
	/// </summary>
	public UILabel SendGift_Lbl;
	public UISprite SendGift_Icon;

	public UISprite UnitLocal_Info_SliceBar;

	#endregion Local Content
	//Page-Switch Panel

	//<Tweak>Page-Switch
	public UIPanel Pnl_NowPage;
	public UISprite PageLabelBG;
	/// <summary>
	/// Shows curPage/totalPage, for example 2/3. The friend tab fixes it at 1/1 when there is no
	/// visit data.
	/// </summary>
	public UILabel PageLabel;
	public UIButtonSound NextButton;
	public UIButtonDelegate NextButton_Delegate;
	public UIButton NextButton_UIButton;
	public UIButtonPlayAnimation NextButton_PlayAnimation;
	public UISprite NextButtonBG;
	public UILabel NextButtonLabel;
	public UIButtonSound PreButton;
	public UIButtonDelegate PreButton_Delegate;
	public UIButton PreButton_UIButton;
	public UIButtonPlayAnimation PreButton_PlayAnimation;
	public UISprite PreButtonBG;
	public UILabel PreButtonLabel;
	//</Tweak>Page-Switch

	//<Tweak>TabAnimation
	//Tab Button
	public UISlicedSprite SSprite_TabBG;

	public UIButton Tab1_Friend;
	public UIButtonSound Tab1_Friend_Sound;
	public UIButtonDelegate Tab1_Friend_Delegate;
	public UIButtonPlayAnimation Tab1_Friend_PlayAnimation;
	public UISprite Tab1_FriendBG;
	public UILabel Tab1_FriendLabel;

	public UIButton Tab2_Invite;
	public UIButtonSound Tab2_Invite_Sound;
	public UIButtonDelegate Tab2_Invite_Delegate;
	public UIButtonPlayAnimation Tab2_Invite_PlayAnimation;
	public UISprite Tab2_InviteBG;
	public UILabel Tab2_InviteLabel;
	//</Tweak>TabAnimationInvite

	//Invite Reward
	public UIButtonDelegate RewardRoot;
	public UISprite Sprite_RewardBG;
	public UISprite Sprite_TatlalInviteBG;
	public UILabel Lbl_TatlalInviteInfo;
	/// <summary>
	/// Shows the EvntStatus of flag 10019, the same value the reward thresholds are compared
	/// against.
	/// </summary>
	public UILabel Lbl_TatlalInviteNum;

	//反面Invite邀請Reward항目
	public UIButtonDelegate RewardCell_Delegate;
	public UISprite Sprite_Reward_BG;
	public UISprite Sprite_Reward_Icon;
	public UISprite Sprite_Reward_Num_BG;
	public UILabel Lbl_Reward_Num;
	public UISprite Sprite_Reward_LV_BG;
	public UILabel Lbl_Reward_LV;

	public UIButtonDelegate RewardCellA_Delegate;
	public UISprite Sprite_RewardA_BG;
	public UISprite Sprite_RewardA_Icon;
	public UISprite Sprite_RewardA_Num_BG;
	public UILabel Lbl_RewardA_Num;
	public UISprite Sprite_RewardA_LV_BG;
	public UILabel Lbl_RewardA_LV;

	public UIButtonDelegate RewardCellB_Delegate;
	public UISprite Sprite_RewardB_BG;
	public UISprite Sprite_RewardB_Icon;
	public UISprite Sprite_RewardB_Num_BG;
	public UILabel Lbl_RewardB_Num;
	public UISprite Sprite_RewardB_LV_BG;
	public UILabel Lbl_RewardB_LV;

	public UIButtonDelegate RewardCellC_Delegate;
	public UISprite Sprite_RewardC_BG;
	public UISprite Sprite_RewardC_Icon;
	public UISprite Sprite_RewardC_Num_BG;
	public UILabel Lbl_RewardC_Num;
	public UISprite Sprite_RewardC_LV_BG;
	public UILabel Lbl_RewardC_LV;

	public UIButtonDelegate RewardCellD_Delegate;
	public UISprite Sprite_RewardD_BG;
	public UISprite Sprite_RewardD_Icon;
	public UISprite Sprite_RewardD_Num_BG;
	public UILabel Lbl_RewardD_Num;
	public UISprite Sprite_RewardD_LV_BG;
	public UILabel Lbl_RewardD_LV;

	//Check Mark Panel
	public UIPanel CheckPanel;
	public UISprite Sprite_Check_Reward;
	public UISprite Sprite_Check_RewardA;
	public UISprite Sprite_Check_RewardB;
	public UISprite Sprite_Check_RewardC;
	public UISprite Sprite_Check_RewardD;


	public UISprite Sprite_RewardLineA;
	public UISprite Sprite_RewardLineB;
	public UISprite Sprite_RewardLineC;

	#region R2_BG
	//Window_R2_BG
	public UISprite SSprite_BBG;
	public UIButtonDelegate SSprite_BBG_Delegate;
	#endregion Window_R2_BG

	//Global Hint
	public UILabel Lbl_Hint;
	/// <summary>
	/// Shown only on friend page 1, where its y scale sets the grid offset.
	/// </summary>
	public UILabel Lbl_MsgHint;
	#endregion WindowsPanel

	//List Grid
	#region UnitListPanel
	public UIPanel UnitListPanel;
	/// <summary>
	/// Both tabs' ChangePage reset this panel so each page starts from its reset scroll position.
	/// </summary>
	public UIDraggablePanel UnitListPanel_DragPanel;

	public UIGrid FriendGrid;
	public UIDragPanelContents UnitCell;
	public UIButton GiftButton;
	public UIButtonSound GiftButton_Sound;
	public UIButtonDelegate GiftButton_Delegate;
	public UIButtonScale GiftButton_Scale;
	public UIButtonOffset GiftButton_Offset;
	public UILabel GiftButton_Lbl;
	public UISprite GiftButton_BG;
	public UIButton VisitButton;
	public UIButtonSound VisitButton_Sound;
	public UIButtonDelegate VisitButton_Delegate;
	public UIButtonScale VisitButton_Scale;
	public UIButtonOffset VisitButton_Offset;
	public UILabel VisitButton_Lbl;
	public UISprite VisitButton_BG;
	//Info
	public UIButtonDelegate UnitDragonLv;
	public UILabel UnitDragonLv_Lbl;
	public UISprite UnitDragonLv_Icon;
	public UIButtonDelegate UnitScore;
	public UILabel UnitScore_Lbl;
	public UISprite UnitScore_Icon;
	//User Icon
	public UISprite UnitIcon;
	public UITexture UnitIconFB;
	public UISprite UnitIconBG_Sprite;
	//Player Name
	public UILabel UnitInfo1PlayerName_Lbl;
	public UILabel UnitInfo2LV_Lbl;
	//Rank
	public UISprite UnitTopRankBgSlice;
	public UISprite UnitTopRankSliceBar;
	public UILabel UnitRank_Lbl;
	public UISprite UnitTopIconRank;
	public UISprite UnitTopIconKing;
	public UISprite UnitCellBG;
	public UISprite UnitGiftIcon_Sprite;
	public UISprite UnitGiftBlock_Sprite;

	#endregion UnitListPanel

	//Grid
	#region InviteListPanel
	public UIGrid InviteGrid;
	public UISprite SSprite_CellBG;
	public UIDragPanelContents SSprite_CellBG_UIDragPanelContents;
	public UIButton Btn_Get;
	public UIButtonDelegate Btn_Get_UIButtonDelegate;
	public UIDragPanelContents Btn_Get_UIDragPanelContents;
	public UIButtonPlayAnimation Btn_Get_PlayAnimation;
	public UISprite SSprite_Get_BG;
	public UISprite Sprite_Get_Money;
	public UILabel Lbl_Money;
	public UILabel Lbl_Invite;
	// Name
	public UILabel Lbl_Name;
	// FB Avatar
	public UITexture Texture_FB;
	public UIDragPanelContents Texture_FB_UIDragPanelContents;
	// FB Back Image
	public UISprite SSprite_FBBG;
	public UIDragPanelContents SSprite_FBBG_UIDragPanelContents;

	#endregion InviteListPanel
	#endregion Used Object Variable

	#region Unused Object Variable
	#region ResChangeObj
	public UIPanel ResChgObj;       // ResChangeObj Panel
	public UIPanelAlpha Prototype_ResChg;
	public UILabel Lbl_ResChgObj;
	public UISprite Sprite_ResChgObj;
	#endregion ResChangeObj
	#endregion Unused Object Variable
}
