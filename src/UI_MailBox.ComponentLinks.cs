/*
 * Links the mail box screen's NGUI widgets to fields of UI_MailBox in one pass over every
 * MonoBehaviour on this GameObject and its children, inactive ones included. A single switch
 * routes each component by the name of its GameObject. When one object carries several components,
 * as buttons and draggable panels do, type tests split them into separate fields. Names with a
 * numeric suffix from _1 to _6 fill arrays by slot, and a few cases also store a parent GameObject
 * taken from the component just linked. After the walk, effects named ReceiveEffect_1 and upward
 * are looked up across the scene and their parents are recorded. The arrays this method writes,
 * from NumLabel and EQstar to ReceiveEffect and m_objGiftIcon, have to exist with enough slots
 * before the call, because the method fills them and never creates them.
 */
using UnityEngine;
using System.Linq;

public partial class UI_MailBox : UIBase
{
	
	//Check GameObject Components and startinit
	void StartComponentLinks()
	{
		
		// Takes every MonoBehaviour under this object, inactive ones included (the true argument),
		// so panels hidden when the screen opens still get linked. Several components on one
		// GameObject share its name, so one name can show up more than once in this list.
		MonoBehaviour[] mono = this.gameObject.GetComponentsInChildren<MonoBehaviour> (true);
		
		// Each component is routed by its GameObject name, not by type. Renaming an object in the
		// scene silently leaves its field unset, because there is no default branch and no error.
		foreach(MonoBehaviour _m in mono)
		{		
			// When two objects share a name, the one met later in the walk overwrites the field
			// set earlier. The order is the one GetComponentsInChildren returns.
			switch(_m.name) 
			{
				//UI_MessagePanel
			case "Btn_MPOK":		
				// A button object carries several NGUI components under one name. The type tests
				// send each one to its own field, and the chain is exclusive, so a component
				// matching an earlier test never reaches a later one.
				if(_m is UIButton)
					Btn_MPOK = _m as UIButton;
				else if(_m is UIButtonScale)
					Btn_MPOK_Scale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					Btn_MPOK_Offset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					Btn_MPOK_Sound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					Btn_MPOK_Delegate = _m as UIButtonDelegate;
				// A component on Btn_MPOK that is none of the five button types, a UISprite for
				// instance, fails every test and is dropped without touching any field.
				break;
			// The one-line cases use a bare as cast with no type test. The cast yields null for
			// any other component type, so the field keeps whatever the last component named
			// Sprite_MPOK casts to.
			case "Sprite_MPOK":		Sprite_MPOK = _m as UISprite;		break;
			case "Lbl_MPOK":		Lbl_MPOK = _m as UILabel;		break;
			case "Lbl_Done":		Lbl_Done = _m as UILabel;		break;
			case "Lbl_DueTime":		Lbl_DueTime = _m as UILabel;		break;
			// Item1 and Item2 message labels are separate fields, not an array. A third item would
			// need a new field and a new case rather than a larger index.
			case "Lbl_MP_Item1Msg":		Lbl_MP_Item1Msg = _m as UILabel;		break;
			case "Lbl_MP_Item2Msg":		Lbl_MP_Item2Msg = _m as UILabel;		break;
			case "Lbl_MP_Msg1":		Lbl_MP_Msg1 = _m as UILabel;		break;
			case "Lbl_MP_Msg2":		Lbl_MP_Msg2 = _m as UILabel;		break;
			case "Lbl_MP_Msg3":		Lbl_MP_Msg3 = _m as UILabel;		break;
			// The three background sprites are plain fields too. The digit in each name picks the
			// field with the same digit, with none of the 0-based shift used by the slot arrays
			// further down.
			case "Sprite_MP_BG1":		Sprite_MP_BG1 = _m as UISprite;		break;
			case "Sprite_MP_BG2":		Sprite_MP_BG2 = _m as UISprite;		break;
			case "Sprite_MP_BG3":		Sprite_MP_BG3 = _m as UISprite;		break;
			case "Sprite_MP_Item1":		Sprite_MP_Item1 = _m as UISprite;		break;
			case "Sprite_MP_Item2":		Sprite_MP_Item2 = _m as UISprite;		break;
			case "Sprite_MP_LblBar":		Sprite_MP_LblBar = _m as UISprite;		break;
			case "Sprite_MonthlyPassIcon":		Sprite_MonthlyPassIcon = _m as UISprite;		break;
			// MailBox
			case "MailListPanel":		
				// The same name holds both a UIPanel and a UIDraggablePanel, so each is kept in
				// its own field instead of both going through one cast.
				if(_m is UIPanel)
					MailListPanel = _m as UIPanel;
				else if(_m is UIDraggablePanel)
					MailListPanelDraggable = _m as UIDraggablePanel;
				// The draggable part goes to MailListPanelDraggable, a field name that differs
				// from the object name, so searching for the field name does not find this case
				// string.
				break;
			// C# does not allow duplicate case labels, so each object name reaches exactly one
			// branch, and two branches cannot share one scene object name.
			case "MailGrid":		MailGrid = _m as UIGrid;		break;
			// The mask's sprite and its drag contents share this name and are split by type.
			case "MailMask":		
				// A sprite and a UIDragPanelContents both named MailMask end up in their two
				// fields whichever is met first, because each type test writes only its own field.
				if(_m is UISprite)
					MailMask = _m as UISprite;
				else if(_m is UIDragPanelContents)
					MailMaskDragPanelContents = _m as UIDragPanelContents;
				break;
			case "MailBase":		
				if(_m is UISprite)
					MailBase = _m as UISprite;
				else if(_m is UIDragPanelContents)
					MailBaseDragPanelContents = _m as UIDragPanelContents;
				break;
			//Mail To Me
			case "BattleBG2":		BattleBG2 = _m as UISprite;		break;
			// The switch compares names with ordinal, case-sensitive string equality. BattleBG1
			// matches an object named exactly that, and a name differing only in letter case falls
			// through every case.
			case "BattleBG1":		BattleBG1 = _m as UISprite;		break;
			case "BattleFoodIcon":		BattleFoodIcon = _m as UISprite;		break;
			// Food, stone and ruby each have their own Icon case and Number case, linked as a
			// sprite and a label.
			case "BattleFoodNumber":		BattleFoodNumber = _m as UILabel;		break;
			case "BattleStoneIcon":		BattleStoneIcon = _m as UISprite;		break;
			case "BattleStoneNumber":		BattleStoneNumber = _m as UILabel;		break;
			case "BattleRubyIcon":		BattleRubyIcon = _m as UISprite;		break;
			case "BattleRubyNumber":		BattleRubyNumber = _m as UILabel;		break;
			case "BattleTimeAgo":		BattleTimeAgo = _m as UILabel;		break;
			// BattleStart1 to BattleStart4 are four fields, not an array. Each name maps to the
			// field with the same digit.
			case "BattleStart1":		BattleStart1 = _m as UISprite;		break;
			case "BattleStart2":		BattleStart2 = _m as UISprite;		break;
			case "BattleStart3":		BattleStart3 = _m as UISprite;		break;
			case "BattleStart4":		BattleStart4 = _m as UISprite;		break;
			case "NoRevengeLabel":		NoRevengeLabel = _m as UILabel;		break;
			case "NoReplayLabel":		NoReplayLabel = _m as UILabel;		break;
			// BattleEnemyName and BattleEnemyLevel are labels, while the dragon and rank icons on
			// the next lines are sprites. Each is a bare cast decided by the last component met
			// with that name.
			case "BattleEnemyName":		BattleEnemyName = _m as UILabel;		break;
			case "BattleEnemyLevel":		BattleEnemyLevel = _m as UILabel;		break;
			case "BattleEnemyDragonIcon":		BattleEnemyDragonIcon = _m as UISprite;		break;
			case "BattleEnemyRankIcon":		BattleEnemyRankIcon = _m as UISprite;		break;	
			case "LabDefence":		LabDefence = _m as UILabel;		break;
			case "LabLost":		LabLost = _m as UILabel;		break;
			// BattleReplay, BattleRevenge and the other five-way button cases repeat the Btn_MPOK
			// chain. Their fields drop the underscore, as in BattleReplayScale, whereas the
			// research buttons further down use forms like Btn_Refresh_Scale.
			case "BattleReplay":
				if(_m is UIButton)
					BattleReplay = _m as UIButton;
				else if(_m is UIButtonScale)
					BattleReplayScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					BattleReplayOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					BattleReplaySound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					BattleReplayDelegate = _m as UIButtonDelegate;
				break;
			// BattleReplaySprite and BattleReplayLabel have names of their own and are linked
			// apart from the BattleReplay case, so a change to the button object's name leaves
			// them linked.
			case "BattleReplaySprite":		BattleReplaySprite = _m as UISprite;		break;
			case "BattleReplayLabel":		BattleReplayLabel = _m as UILabel;		break;
			case "BattleFacebookBtn":	
				if(_m is UIButton)
					BattleFacebookBtn = _m as UIButton;
				else if(_m is UIButtonScale)
					BattleFacebookBtnScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					BattleFacebookBtnOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					BattleFacebookBtnSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					BattleFacebookBtnDelegate = _m as UIButtonDelegate;
				
				break;
			case "BattleFacebookBtnSprite":		BattleFacebookBtnSprite = _m as UISprite;		break;
			case "BattleRevenge":		
				// BattleRevenge, BattleRevengeSprite and BattleRevengeLabel are three separate
				// cases. None of these fields is derived from another's GameObject.
				if(_m is UIButton)
					BattleRevenge = _m as UIButton;
				else if(_m is UIButtonScale)
					BattleRevengeScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					BattleRevengeOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					BattleRevengeSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					BattleRevengeDelegate = _m as UIButtonDelegate;
				
				break;
			case "BattleRevengeSprite":		BattleRevengeSprite = _m as UISprite;		break;
			case "BattleRevengeLabel":		BattleRevengeLabel = _m as UILabel;		break;
				//Gift Message
			case "Content1Label":		Content1Label = _m as UILabel;		break;
			case "Content2Label":		Content2Label = _m as UILabel;		break;
			// "Get" is a plain word that any child object could also use. Every component with
			// that name reaches this branch, and a later match replaces the earlier one.
			case "Get":		
				if(_m is UIButton)
					Get = _m as UIButton;
				else if(_m is UIButtonScale)
					GetScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					GetOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					GetSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					GetDelegate = _m as UIButtonDelegate;
				
				break;
			// GetSprite and GetLabel do not collide with the Get case above despite the shared
			// prefix, because the switch matches whole strings, not prefixes.
			case "GetSprite":		GetSprite = _m as UISprite;		break;
			case "GetLabel":		GetLabel = _m as UILabel;		break;	
			case "GiftDayLabel":		GiftDayLabel = _m as UILabel;		break;
			case "GiftFoodNumber":		GiftFoodNumber = _m as UILabel;		break;
			// GiftLIght has to match the scene object's name character for character, including
			// the capital I, since the comparison does not ignore case.
			case "GiftLIght":		GiftLIght = _m as UISprite;		break;
			case "GiftItemNumber":		GiftItemNumber = _m as UILabel;		break;
			case "GiftSelect":		GiftSelect = _m as UISprite;		break;
			case "GiftRubyNumber":		GiftRubyNumber = _m as UILabel;		break;
			case "GiftStoneNumber":		GiftStoneNumber = _m as UILabel;		break;
			case "GiftFoodIcon":		GiftFoodIcon = _m as UISprite;		break;
			case "GiftItemIcon":		GiftItemIcon = _m as UISprite;		break;
			case "GiftItemIconBackground":		GiftItemIconBackground = _m as UISprite;		break;
			case "GiftRubyIcon":		GiftRubyIcon = _m as UISprite;		break;
			case "GiftStoneIcon":		GiftStoneIcon = _m as UISprite;		break;
			// GiftDayNumber and GiftDayLabel sit far apart in the switch. Case order has no effect
			// on matching, only the exact string does.
			case "GiftDayNumber":		GiftDayNumber = _m as UILabel;		break;
			case "MessageBtn":	
				if(_m is UIButton)
					MessageBtn = _m as UIButton;
				else if(_m is UIButtonScale)
					MessageBtnScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					MessageBtnOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					MessageBtnSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					MessageBtnDelegate = _m as UIButtonDelegate;
				
				break;
			case "MessageBtnSprite":		MessageBtnSprite = _m as UISprite;		break;
			case "MessageBtnLabel":		MessageBtnLabel = _m as UILabel;		break;
			// MessageLabel and MessageBtnLabel are different strings, so the message text and the
			// button caption land in separate fields.
			case "MessageLabel":		MessageLabel = _m as UILabel;		break;
			// Only the sprite is kept. Other components on this object fall through without
			// touching the field, so they cannot overwrite it with null.
			case "Sprite_MsgItem1":		
				if(_m is UISprite)
				{
					Sprite_MsgItem1 = _m as UISprite;	
				}
				
				break;
			case "Lbl_MsgItem1":		Lbl_MsgItem1 = _m as UILabel;		break;
			// The three Sprite_MsgItem cases guard with a UISprite test and their Lbl_MsgItem
			// partners do not. Only the sprite fields are shielded from other components on the
			// same object.
			case "Sprite_MsgItem2":		
				if(_m is UISprite)
				{
					Sprite_MsgItem2 = _m as UISprite;
				}
				break;
			case "Lbl_MsgItem2":		Lbl_MsgItem2 = _m as UILabel;		break;
			// Sprite_MsgItem3 uses the brace-less form of the same guard. The single assignment is
			// the whole body, so it behaves like items 1 and 2.
			case "Sprite_MsgItem3":		
				if(_m is UISprite)
					Sprite_MsgItem3 = _m as UISprite;
				break;
			case "Lbl_MsgItem3":		Lbl_MsgItem3 = _m as UILabel;		break;
			case "Lbl_DisableTime":		Lbl_DisableTime = _m as UILabel;		break;
				//Login from FB
			case "FBOkBtn":		
				if(_m is UIButton)
					FBOkBtn = _m as UIButton;
				else if(_m is UIButtonScale)
					FBOkBtnScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					FBOkBtnOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					FBOkBtnSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					FBOkBtnDelegate = _m as UIButtonDelegate;
				break;
			case "FBOkBtnSprite":		FBOkBtnSprite = _m as UISprite;		break;
			case "FBOkBtnLabel":		FBOkBtnLabel = _m as UILabel;		break;
			case "FBReplayBtn":		
				if(_m is UIButton)
					FBReplayBtn = _m as UIButton;
				else if(_m is UIButtonScale)
					FBReplayBtnScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					FBReplayBtnOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					FBReplayBtnSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					FBReplayBtnDelegate = _m as UIButtonDelegate;
				break;
			case "FBReplayBtnSprite":		FBReplayBtnSprite = _m as UISprite;		break;
			case "FBReplayBtnLabel":		FBReplayBtnLabel = _m as UILabel;		break;
			case "FacebookLabel":		FacebookLabel = _m as UILabel;		break;
			case "FBIconBG_Sprite":		FBIconBG_Sprite = _m as UISprite;		break;
			case "FBIcon":		FBIcon = _m as UISprite;		break;
			case "FBPlayerName_Lbl":		FBPlayerName_Lbl = _m as UILabel;		break;
			// UnitIconFB is cast to UITexture rather than UISprite, unlike most icon fields here.
			// A UISprite on that object gives null.
			case "UnitIconFB":		UnitIconFB = _m as UITexture;		break;	
			case "FBLeftTime":		FBLeftTime = _m as UILabel;		break;
				
				//Alliance
			case "AllianceMailListPanel":		
				// AllianceMailListPanel repeats the MailListPanel split but stores the draggable
				// part in AllianceMailListPanelDraggablePanel, a different suffix from
				// MailListPanelDraggable.
				if(_m is UIPanel)
					AllianceMailListPanel = _m as UIPanel;
				else if(_m is UIDraggablePanel)
					AllianceMailListPanelDraggablePanel = _m as UIDraggablePanel;
				break;
			// AllianceMailGrid and MailGrid are distinct names, so each grid gets its own field.
			case "AllianceMailGrid":		AllianceMailGrid = _m as UIGrid;		break;
			case "AllianceBG":		AllianceBG = _m as UISprite;		break;
			case "AllianceMailBase":		
				if(_m is UISprite)
					AllianceMailBase = _m as UISprite;
				else if(_m is UIDragPanelContents)
					AllianceMailBaseDragPanelContents = _m as UIDragPanelContents;
				break;
			// The member fields are single fields, not arrays. If several rows carry these names,
			// each field holds the last component met.
			case "AllianceMemberName":		AllianceMemberName = _m as UILabel;		break;						
			case "AllianceMemberIcon":		
				// This cast has no type test. Any component on the AllianceMemberIcon object that
				// is not a UISprite sets the field to null, and if that component comes after the
				// sprite it erases the earlier link.
				AllianceMemberIcon = _m as UISprite;		
				break;
			case "AllianceMemberIconBackground":		AllianceMemberIconBackground = _m as UISprite;		break;
			// AllianceMemberFB, like AllianceFriendFB and UnitIconFB, is typed UITexture, so a
			// sprite on that object gives null.
			case "AllianceMemberFB":		AllianceMemberFB = _m as UITexture;		break;
			case "AllianceMemberLevel":		AllianceMemberLevel = _m as UILabel;		break;
			case "AllianceMemberDragonIcon":		AllianceMemberDragonIcon = _m as UISprite;		break;
			case "AllianceMemberDragonLV":		AllianceMemberDragonLV = _m as UILabel;		break;
			case "AllianceMemberGoalNum":		AllianceMemberGoalNum = _m as UILabel;		break;
			case "AllianceMemberGoalInfo":		AllianceMemberGoalInfo = _m as UILabel;		break;
			case "AllianceMemberFourStarIcon":		AllianceMemberFourStarIcon = _m as UISprite;		break;
			case "AllianceDeleteBtn":		
				if(_m is UIButton)
					AllianceDeleteBtn = _m as UIButton;
				else if(_m is UIButtonScale)
					AllianceDeleteBtnScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					AllianceDeleteBtnOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					AllianceDeleteBtnSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					AllianceDeleteBtnDelegate = _m as UIButtonDelegate;
				break;
			case "AllianceDeleteBtnBG":		AllianceDeleteBtnBG = _m as UISprite;		break;
			case "AllianceDeleteBtnLabel":		AllianceDeleteBtnLabel = _m as UILabel;		break;
			case "AllianceLevyBtn":		
				if(_m is UIButton)
					AllianceLevyBtn = _m as UIButton;
				else if(_m is UIButtonScale)
					AllianceLevyBtnScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					AllianceLevyBtnOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					AllianceLevyBtnSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					AllianceLevyBtnDelegate = _m as UIButtonDelegate;
				break;
			case "AllianceLevyBtnBG":		AllianceLevyBtnBG = _m as UISprite;		break;
			case "AllianceLevyBtnLabel":		AllianceLevyBtnLabel = _m as UILabel;		break;
			case "AllianceHelper":
				// Like the line above, this cast has no type guard. A non-delegate component
				// sharing the name "AllianceHelper" would leave this field null.
				AllianceHelper = _m as UIButtonDelegate;
				break;
			// The helper cases from here are written over several lines, one cast per case. The
			// layout differs from the one-line cases, but each still stores a bare cast.
			case "AllianceHelperBase":
				AllianceHelperBase = _m as UISprite;
				break;
			case "AllianceHelperIcon":
				AllianceHelperIcon = _m as UISprite;
				break;
			case "AllianceHelperIconBackground":
				AllianceHelperIconBackground = _m as UISprite;
				break;
			case "AllianceHelperLabel":
				AllianceHelperLabel = _m as UILabel;
				break;
			case "AllianceHelperName":
				AllianceHelperName = _m as UILabel;
				break;
			case "AllianceHelperGoalInfo":
				AllianceHelperGoalInfo = _m as UILabel;
				break;
			case "AllianceHelperGoalNum":
				AllianceHelperGoalNum = _m as UILabel;
				break;
			// AllianceHelperBuy takes a UIButtonDelegate with no guard, the same shape as
			// AllianceHelper. A sprite or button met later on that object replaces the delegate
			// with null.
			case "AllianceHelperBuy":
				AllianceHelperBuy = _m as UIButtonDelegate;
				break;
			// HelperTimeLabel lacks the Alliance prefix that the neighbouring helper cases share,
			// and the case string still has to match the scene object exactly.
			case "HelperTimeLabel":
				HelperTimeLabel = _m as UILabel;
				break;
			// AllianceHelperBtn is a separate name from AllianceHelper. It gets the full five-way
			// button split, while AllianceHelper keeps only a delegate.
			case "AllianceHelperBtn":		
				if(_m is UIButton)
					AllianceHelperBtn = _m as UIButton;
				else if(_m is UIButtonScale)
					AllianceHelperBtnScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					AllianceHelperBtnOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					AllianceHelperBtnSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					AllianceHelperBtnDelegate = _m as UIButtonDelegate;
				
				break;
			case "AllianceHelperBtnBG":		AllianceHelperBtnBG = _m as UISprite;		break;
			case "AllianceHelperBtnSprite":		AllianceHelperBtnSprite = _m as UISprite;		break;
			case "AllianceHelperBtnLabel":		AllianceHelperBtnLabel = _m as UILabel;		break;
				
			// The panel and its SpringPosition share this name and are stored apart.
			case "AllianceMainPanel":		
				// The panel test runs before the SpringPosition test. A component that is neither
				// leaves both fields as they were.
				if(_m is UIPanel)
					AllianceMainPanel = _m as UIPanel;
				else if(_m is SpringPosition)
					AllianceMainPanelSpringPosition = _m as SpringPosition;
				break;			
			case "AllianceDepotIcon":		AllianceDepotIcon = _m as UISprite;		break;
			case "AllianceDepotIconBG":		AllianceDepotIconBG = _m as UISprite;		break;
			case "AllianceDepotIconBGCenter":		AllianceDepotIconBGCenter = _m as UISprite;		break;
			// The three research star sprites are separate fields, apart from the EQstar array
			// used by the numbered slots further down.
			case "AllianceReserchItemStar1":		AllianceReserchItemStar1 = _m as UISprite;		break;
			case "AllianceReserchItemStar2":		AllianceReserchItemStar2 = _m as UISprite;		break;
			case "AllianceReserchItemStar3":		AllianceReserchItemStar3 = _m as UISprite;		break;
			case "AllianceInvitationGetBG1":		AllianceInvitationGetBG1 = _m as UISprite;		break;		
			case "AllianceReserchGoalNum":		AllianceReserchGoalNum = _m as UILabel;		break;
			case "AllianceReserchGoalInfo":		AllianceReserchGoalInfo = _m as UILabel;		break;	
			case "AllianceReserchNotChooseInfo":		AllianceReserchNotChooseInfo = _m as UILabel;		break;	
			case "AllianceReserchItemNum":		AllianceReserchItemNum = _m as UILabel;		break;	
			case "AllianceReserchNotChooseBG":		
				// Only the sprite and the click delegate are kept from this background. A UIButton
				// on the object matches neither test and is not stored.
				if(_m is UISprite)
					AllianceReserchNotChooseBG = _m as UISprite;		
				else if(_m is UIButtonDelegate)
					AllianceReserchNotChooseBGDelegate = _m as UIButtonDelegate;		
				break;	
			// AllianceFriendLable and the other case strings keep the scene's spelling. Changing a
			// string here without renaming the scene object unlinks its field.
			case "AllianceFriendLable":		AllianceFriendLable = _m as UILabel;		break;			
			case "AllianceFriendName":		AllianceFriendName = _m as UILabel;		break;		
			case "AllianceFriendNameLine":		AllianceFriendNameLine = _m as UISprite;		break;		
			case "AllianceFriendBG":		AllianceFriendBG = _m as UISprite;		break;			
			case "AllianceFriendIcon":		AllianceFriendIcon = _m as UISprite;		break;			
			case "AllianceFriendIconBackground":		AllianceFriendIconBackground = _m as UISprite;		break;				
			case "AllianceFriendFB":		AllianceFriendFB = _m as UITexture;		break;
			case "AllianceInvitationCode":		AllianceInvitationCode = _m as UILabel;		break;	
			case "AllianceInvitationCodeBG":		AllianceInvitationCodeBG = _m as UISprite;		break;	
			case "AllianceInvitationCodeLable":		AllianceInvitationCodeLable = _m as UILabel;		break;	
			case "AllianceMainLable1":		AllianceMainLable1 = _m as UILabel;		break;		
			case "AllianceMemberNumber":		AllianceMemberNumber = _m as UILabel;		break;		
			case "AllianceMainLable3":		AllianceMainLable3 = _m as UILabel;		break;		
			case "AllianceSubMemberNumber":		AllianceSubMemberNumber = _m as UILabel;		break;		
			case "AllianceInvitationButton":	
				if(_m is UIButton)
					AllianceInvitationButton = _m as UIButton;
				else if(_m is UIButtonScale)
					AllianceInvitationButtonScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					AllianceInvitationButtonOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					AllianceInvitationButtonSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					AllianceInvitationButtonDelegate = _m as UIButtonDelegate;
				break;		
			case "AllianceInvitationButtonBG":		AllianceInvitationButtonBG = _m as UISprite;		break;		
			case "AllianceInvitationButtonLabel2":		AllianceInvitationButtonLabel2 = _m as UILabel;		break;		
			case "AllianceInvitationButtonLabel3":		AllianceInvitationButtonLabel3 = _m as UILabel;		break;		
			// The invitation button's ruby icon and number are their own names, apart from
			// RubyIcon and RubyNumber in the resource bar, so each feeds its own field.
			case "AllianceInvitationButtonRubyIcon":		AllianceInvitationButtonRubyIcon = _m as UISprite;		break;	
			case "AllianceInvitationButtonRubyNumber":		AllianceInvitationButtonRubyNumber = _m as UILabel;		break;				
			case "AllianceLeaveButton":	
				if(_m is UIButton)
					AllianceLeaveButton = _m as UIButton;
				else if(_m is UIButtonScale)
					AllianceLeaveButtonScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					AllianceLeaveButtonOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					AllianceLeaveButtonSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					AllianceLeaveButtonDelegate = _m as UIButtonDelegate;
				break;		
			case "AllianceLeaveButtonLabel":		AllianceLeaveButtonLabel = _m as UILabel;		break;				
			case "AllianceGetHint":		AllianceGetHint = _m as UILabel;		break;	
			case "AllianceGetButton":	
				if(_m is UIButton)
					AllianceGetButton = _m as UIButton;
				else if(_m is UIButtonScale)
					AllianceGetButtonScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					AllianceGetButtonOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					AllianceGetButtonSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					AllianceGetButtonDelegate = _m as UIButtonDelegate;
				break;	
			case "AllianceGetButtonBG":		AllianceGetButtonBG = _m as UISprite;		break;	
			case "AllianceGetButtonLabel":		AllianceGetButtonLabel = _m as UILabel;		break;	
			case "AllianceEditButton":	
				if(_m is UIButton)
					AllianceEditButton = _m as UIButton;
				else if(_m is UIButtonScale)
					AllianceEditButtonScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					AllianceEditButtonOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					AllianceEditButtonSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					AllianceEditButtonDelegate = _m as UIButtonDelegate;
				break;	
			case "AllianceEditButtonBG":		AllianceEditButtonBG = _m as UISprite;		break;	
			case "AllianceEditButtonLabel":		AllianceEditButtonLabel = _m as UILabel;		break;	
			// Sld_ADB is one of two UISlider links, the other being the object named DailyBar.
			// Both take a bare cast.
			case "Sld_ADB":		Sld_ADB = _m as UISlider;		break;	
			case "Btn_ADT":		
				// Btn_ADT keeps just UIButton and UIButtonDelegate. A UIButtonScale,
				// UIButtonOffset or UIButtonSound on that object matches neither test and is not
				// stored.
				if(_m is UIButton)
					Btn_ADT = _m as UIButton;
				else if(_m is UIButtonDelegate)
					Btn_ADT_Delegate = _m as UIButtonDelegate;
				break;	
			case "Sprite_Treasure":		Sprite_Treasure = _m as UISprite;		break;	
			case "Pnl_AD_TalkRender":		
				// The TweenAlpha on the talk panel is kept in its own field for fading, apart from
				// the UIPanel.
				if(_m is UIPanel)
					Pnl_AD_TalkRender = _m as UIPanel;
				else if(_m is TweenAlpha)
					TwnAlpha_AD_TalkRender = _m as TweenAlpha;
				
				break;	
			// Lbl_TalkRender is linked by its own name with a bare UILabel cast, apart from the
			// panel and tween split above.
			case "Lbl_TalkRender":		Lbl_TalkRender = _m as UILabel;		break;		
			// These three labels are assigned only when the component is a UILabel. Any other
			// component on the object is ignored.
			case "Label_ARMP_Title":		
				if(_m is UILabel)
					Label_ARMP_Title = _m as UILabel;
				break;	
			case "Label_ARMP_Nums":		
				if(_m is UILabel)
					Label_ARMP_Nums = _m as UILabel;
				break;	
			case "Label_ARMP_Receive":		
				if(_m is UILabel)
					Label_ARMP_Receive = _m as UILabel;
				break;	
			case "Sprite_ARMP_BtnBG":		
				// Only the button delegate is linked from this background object. Its sprite is
				// not kept.
				if(_m is UIButtonDelegate)
					Sprite_ARMP_BtnBGDelegate = _m as UIButtonDelegate;
				break;	
			// WindowPanel takes a bare UIPanel cast. Another MonoBehaviour on that object met
			// after the panel would leave the field null.
			case "WindowPanel":		WindowPanel = _m as UIPanel;		break;
			case "WindowBase":		WindowBase = _m as UISprite;		break;
			// The background is both a sliced sprite and a click target, so both are stored.
			case "SSprite_BG":		
				if(_m is UISlicedSprite)
					SSprite_BG = _m  as UISlicedSprite;
				else if(_m is UIButtonDelegate)
					SSprite_BG_Delegate = _m  as UIButtonDelegate;
				break;
			case "BackButton":		
				if(_m is UIButton)
					BackButton = _m as UIButton;
				else if(_m is UIButtonScale)
					BackButtonScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					BackButtonOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					BackButtonSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					BackButtonDelegate = _m as UIButtonDelegate;
				

				break;
			// BackSprite is cast to UISlicedSprite, so a component on it that is not a
			// UISlicedSprite yields null here.
			case "BackSprite":		BackSprite = _m as UISlicedSprite;		break;	
			case "EmptyHint":		EmptyHint = _m as UILabel;		break;	
			case "InviteHint":		InviteHint = _m as UILabel;		break;				
			case "FriendCountHint":		FriendCountHint = _m as UILabel;		break;
			case "Lbl_ResChgObj":		Lbl_ResChgObj = _m as UILabel;		break;
			case "Sprite_ResChgObj":		Sprite_ResChgObj = _m as UISprite;		break;
			
			//ResourceBar
			case "FoodIcon":		FoodIcon = _m as UISprite;		break;
			// FoodIcon, RubyIcon and StoneIcon carry no prefix. The Battle and Gift variants above
			// are different strings and never reach these cases.
			case "FoodNumber":		FoodNumber = _m as UILabel;		break;
			case "RubyIcon":		RubyIcon = _m as UISprite;		break;
			case "RubyNumber":		RubyNumber = _m as UILabel;		break;
			case "StoneIcon":		StoneIcon = _m as UISprite;		break;
			case "StoneNumber":		StoneNumber = _m as UILabel;		break;
				
				//title
			case "Lbl_Title":		Lbl_Title = _m as UILabel;		break;
			case "Sprite_title":		
				// Sprite_title is split like SSprite_BG, into a sprite field and a delegate field.
				// Any other type on the object is ignored.
				if(_m is UISprite)
					Sprite_title = _m as UISprite;
				else if(_m is UIButtonDelegate)
					Sprite_titleDelegate = _m as UIButtonDelegate;
				break;
			
			// TAB
			case "TabMark1_Lable":		TabMark1_Lable = _m as UILabel;		break;
			// The five tab labels and five tab sprites are numbered fields. The suffix digit names
			// the field directly, with no index shift.
			case "TabMark2_Lable":		TabMark2_Lable = _m as UILabel;		break;
			case "TabMark3_Lable":		TabMark3_Lable = _m as UILabel;		break;
			case "TabMark4_Lable":		TabMark4_Lable = _m as UILabel;		break;
			case "TabMark5_Lable":		TabMark5_Lable = _m as UILabel;		break;
			case "TabMark1_Sprite":		TabMark1_Sprite = _m as UISprite;		break;
			case "TabMark2_Sprite":		TabMark2_Sprite = _m as UISprite;		break;
			case "TabMark3_Sprite":		TabMark3_Sprite = _m as UISprite;		break;
			case "TabMark4_Sprite":		TabMark4_Sprite = _m as UISprite;		break;
			case "TabMark5_Sprite":		TabMark5_Sprite = _m as UISprite;		break;
			case "SSprite_TabBG":		SSprite_TabBG = _m as UISlicedSprite;		break;
			// There are six tab buttons against five TabMark pairs, since Tab1_BattleRecord and
			// Tab1_RevengeRecord share the Tab1 prefix. The tab digit does not line up one-to-one
			// with the TabMark digit.
			case "Tab1_BattleRecord":	
				// Tabs use UIImageButton rather than UIButton, so the first type test differs from
				// the other buttons.
				if(_m is UIImageButton)
					Tab1_BattleRecord = _m as UIImageButton;
				else if(_m is UIButtonScale)
					Tab1_BattleRecordScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					Tab1_BattleRecordOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					Tab1_BattleRecordSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					Tab1_BattleRecordDelegate = _m as UIButtonDelegate;
				
				break;
			case "Tab1_BattleRecordSprite":		Tab1_BattleRecordSprite = _m as UISprite;		break;
			case "Tab1_BattleRecordLabel":		Tab1_BattleRecordLabel = _m as UILabel;		break;
			case "Tab1_RevengeRecord":		
				if(_m is UIImageButton)
					Tab1_RevengeRecord = _m as UIImageButton;
				else if(_m is UIButtonScale)
					Tab1_RevengeRecordScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					Tab1_RevengeRecordOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					Tab1_RevengeRecordSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					Tab1_RevengeRecordDelegate = _m as UIButtonDelegate;
				
				break;
			case "Tab1_RevengeRecordSprite":		Tab1_RevengeRecordSprite = _m as UISprite;		break;
			case "Tab1_RevengeRecordLabel":		Tab1_RevengeRecordLabel = _m as UILabel;		break;
			case "Tab2_Message":		
				if(_m is UIImageButton)
					Tab2_Message = _m as UIImageButton;
				else if(_m is UIButtonScale)
					Tab2_MessageScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					Tab2_MessageOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					Tab2_MessageSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					Tab2_MessageDelegate = _m as UIButtonDelegate;
				
				break;
			case "Tab2_MessageSprite":		Tab2_MessageSprite = _m as UISprite;		break;
			case "Tab2_MessageLabel":		Tab2_MessageLabel = _m as UILabel;		break;
			case "Tab3_Gift":		
				if(_m is UIImageButton)
					Tab3_Gift = _m as UIImageButton;
				else if(_m is UIButtonScale)
					Tab3_GiftScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					Tab3_GiftOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					Tab3_GiftSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					Tab3_GiftDelegate = _m as UIButtonDelegate;
				
				break;
			case "Tab3_GiftSprite":		Tab3_GiftSprite = _m as UISprite;		break;
			case "Tab3_GiftLabel":		Tab3_GiftLabel = _m as UILabel;		break;
			case "Tab4_FaceBook":		
				if(_m is UIImageButton)
					Tab4_FaceBook = _m as UIImageButton;
				else if(_m is UIButtonScale)
					Tab4_FaceBookScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					Tab4_FaceBookOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					Tab4_FaceBookSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					Tab4_FaceBookDelegate = _m as UIButtonDelegate;
				
				break;
			case "Tab4_FaceBookSprite":		Tab4_FaceBookSprite = _m as UISprite;		break;
			// Tab4_FacebookLabel uses a lower-case b, while the Tab4_FaceBook button and sprite
			// cases use a capital B. Each string has to match its own object's name.
			case "Tab4_FacebookLabel":		Tab4_FacebookLabel = _m as UILabel;		break;		
			case "Tab5_Alliance":		
				if(_m is UIImageButton)
					Tab5_Alliance = _m as UIImageButton;
				else if(_m is UIButtonScale)
					Tab5_AllianceScale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					Tab5_AllianceOffset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					Tab5_AllianceSound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					Tab5_AllianceDelegate = _m as UIButtonDelegate;
				
				break;
			case "Tab5_AllianceSprite":		Tab5_AllianceSprite = _m as UISprite;		break;
			case "Tab5_AllianceLabel":		Tab5_AllianceLabel = _m as UILabel;		break;
				
				//ResearchPanel
			case "ResearchPanel":		ResearchPanel = _m as UIPanel;		break;
			case "Lbl_RefreshTime":		Lbl_RefreshTime = _m as UILabel;		break;
			// From Btn_Refresh on, button fields join their suffix with an underscore, as in
			// Btn_Refresh_Scale and Btn_Refresh_Delegate.
			case "Btn_Refresh":		
				if(_m is UIButton)
					Btn_Refresh = _m as UIButton;
				else if(_m is UIButtonScale)
					Btn_Refresh_Scale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					Btn_Refresh_Offset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					Btn_Refresh_Sound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					Btn_Refresh_Delegate = _m as UIButtonDelegate;
				break;
			case "Label_Refresh":		Label_Refresh = _m as UILabel;		break;
			case "Btn_ChooseOk":		
				if(_m is UIButton)
					Btn_ChooseOk = _m as UIButton;
				else if(_m is UIButtonScale)
					Btn_ChooseOk_Scale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					Btn_ChooseOk_Offset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					Btn_ChooseOk_Sound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					Btn_ChooseOk_Delegate = _m as UIButtonDelegate;
				break;
			
			case "Btn_Research_Back":		
				if(_m is UIButton)
					Btn_Research_Back = _m as UIButton;
				else if(_m is UIButtonScale)
					Btn_Research_Back_Scale = _m as UIButtonScale;
				else if(_m is UIButtonOffset)
					Btn_Research_Back_Offset = _m as UIButtonOffset;
				else if(_m is UIButtonSound)
					Btn_Research_Back_Sound = _m as UIButtonSound;
				else if(_m is UIButtonDelegate)
					Btn_Research_Back_Delegate = _m as UIButtonDelegate;
				break;
			case "Lbl_Research_Title":		Lbl_Research_Title = _m as UILabel;		break;
			case "PanelBase":		PanelBase = _m as UISprite;		break;
			// SSprite_BBG mirrors SSprite_BG. The sliced sprite and the delegate go to separate
			// fields by type.
			case "SSprite_BBG":		
				if(_m is UISlicedSprite)
					SSprite_BBG = _m as UISlicedSprite;
				else if(_m is UIButtonDelegate)
					SSprite_BBG_Delegate = _m as UIButtonDelegate;
				break;		
			case "Sprite_WindowPanelBG":		Sprite_WindowPanelBG = _m as UISprite;		break;
			
			// ResearchGrid and Btn_Cell are single fields. If several cells named Btn_Cell exist,
			// the walk keeps the last UIButton and the last delegate it meets.
			case "ResearchGrid":		ResearchGrid = _m as UIGrid;		break;
			case "Btn_Cell":		
				if(_m is UIButton)
					Btn_Cell = _m as UIButton;
				else if(_m is UIButtonDelegate)
					Btn_CellDelegate = _m as UIButtonDelegate;
				break;
			case "Sprite_CellBtnBG":		Sprite_CellBtnBG = _m as UISprite;		break;			
			case "Lbl_ItemName":		Lbl_ItemName = _m as UILabel;		break;
			case "Lbl_ItemDesr":		Lbl_ItemDesr = _m as UILabel;		break;
			case "Lbl_Goal":		Lbl_Goal = _m as UILabel;		break;
			case "Sprite_Bar":		Sprite_Bar = _m as UISprite;		break;
			case "Sprite_ItemIcon":		Sprite_ItemIcon = _m as UISprite;		break;
			case "Lbl_ITEM_Limit_Number":		Lbl_ITEM_Limit_Number = _m as UILabel;		break;
			//__________________30 day login_______________//
			case "Pnl_DailyIcon":
				// The braces keep the parent lookup under the UIPanel test, so other components on
				// Pnl_DailyIcon neither set the field nor read its transform.
				if(_m is UIPanel)
				{
					// Pnl_DailyIcon needs a parent transform. At the scene root transform.parent
					// is null, and reading gameObject from it throws.
					Pnl_DailyIcon = _m as UIPanel;
					// The parent of the daily icon panel is taken as the root of the 30-day login
					// view. This depends on the scene's nesting: moving Pnl_DailyIcon changes
					// which object this field points to.
					_30DayLogin = Pnl_DailyIcon.transform.parent.gameObject; 
				}
				break;
			// The suffix in each object name is 1-based and the array index is 0-based. For
			// example, "NumLabel_3" goes to NumLabel[2], and "EQstar_4_2" goes to EQstar[3,1].
			case "NumLabel_1": NumLabel[0] = _m as UILabel;break;
			// Each GiftIcon case feeds three parallel arrays at one index: GiftIcon,
			// GiftIconTweener and GiftIconBtnDelegate. GiftIcon_4, for example, fills index 3 of
			// each.
			case "GiftIcon_1": 	
				// These are separate if statements rather than an else-if chain. Each component
				// still lands in only one field, because a single component is never two of these
				// types at once.
				if(_m is UISprite)
					GiftIcon[0] = _m as UISprite;
				if(_m is TweenScale)
					GiftIconTweener[0] = _m as TweenScale;
				if(_m is UIButtonDelegate)
					GiftIconBtnDelegate[0] = _m as UIButtonDelegate;				
				break;
			// The EQBG, EQBG2, EQBG3 and CheckGift cases test for UISprite first, so a non-sprite
			// component on these objects leaves the array slot alone.
			case "EQBG_1":	if(_m is UISprite) EQBG[0] = _m as UISprite;break;
			case "EQBG2_1":	if(_m is UISprite) EQBG2[0] = _m as UISprite;break;
			case "EQBG3_1":	if(_m is UISprite) EQBG3[0] = _m as UISprite;break;
			case "CheckGift_1":	if(_m is UISprite) CheckGift[0] = _m as UISprite;break;
			case "EQstar_1_1": if(_m is UISprite) EQstar[0,0] = _m as UISprite;break;
			case "EQstar_1_2": if(_m is UISprite) EQstar[0,1] = _m as UISprite;break;
			case "EQstar_1_3": if(_m is UISprite) EQstar[0,2] = _m as UISprite;break;
			// GeneralName has no type test, unlike the EQ sprites beside it. The last component
			// named GeneralName_1 sets GeneralName[0], which is null if that component is not a
			// UILabel.
			case "GeneralName_1": GeneralName[0] = _m as UILabel; break;
				
			// Slot 2 repeats slot 1's cases at index 1, and the same block goes on through slot 6
			// at index 5.
			case "NumLabel_2": NumLabel[1] = _m as UILabel;break;
			case "GiftIcon_2":
				if(_m is UISprite) 
					GiftIcon[1] = _m as UISprite;				
				if(_m is TweenScale)
					GiftIconTweener[1] = _m as TweenScale;				
				if(_m is UIButtonDelegate)
					GiftIconBtnDelegate[1] = _m as UIButtonDelegate;				
				break;
			case "EQBG_2":	if(_m is UISprite) EQBG[1] = _m as UISprite;break;
			case "EQBG2_2":	if(_m is UISprite) EQBG2[1] = _m as UISprite;break;
			case "EQBG3_2":	if(_m is UISprite) EQBG3[1] = _m as UISprite;break;
			case "CheckGift_2":	if(_m is UISprite) CheckGift[1] = _m as UISprite;break;
			case "EQstar_2_1": if(_m is UISprite) EQstar[1,0] = _m as UISprite;break;
			case "EQstar_2_2": if(_m is UISprite) EQstar[1,1] = _m as UISprite;break;
			case "EQstar_2_3": if(_m is UISprite) EQstar[1,2] = _m as UISprite;break;
			case "GeneralName_2": GeneralName[1] = _m as UILabel ; break;
				
			case "NumLabel_3": NumLabel[2] = _m as UILabel;break;
			// The if statement has no braces. Only the next statement is guarded, and the tween
			// and delegate checks below run on their own.
			case "GiftIcon_3": 	if(_m is UISprite) 
				GiftIcon[2] = _m as UISprite;
				
				if(_m is TweenScale)
					GiftIconTweener[2] = _m as TweenScale;
				if(_m is UIButtonDelegate)
					GiftIconBtnDelegate[2] = _m as UIButtonDelegate;
				break;
			case "EQBG_3":	if(_m is UISprite) EQBG[2] = _m as UISprite;break;
			case "EQBG2_3":	if(_m is UISprite) EQBG2[2] = _m as UISprite;break;
			case "EQBG3_3":	if(_m is UISprite) EQBG3[2] = _m as UISprite;break;
			case "CheckGift_3":	if(_m is UISprite) CheckGift[2] = _m as UISprite;break;
			case "EQstar_3_1": if(_m is UISprite) EQstar[2,0] = _m as UISprite;break;
			case "EQstar_3_2": if(_m is UISprite) EQstar[2,1] = _m as UISprite;break;
			case "EQstar_3_3": if(_m is UISprite) EQstar[2,2] = _m as UISprite;break;
			case "GeneralName_3": GeneralName[2] = _m as UILabel; break;
				
			case "NumLabel_4": NumLabel[3] = _m as UILabel;break;
			case "GiftIcon_4": 	if(_m is UISprite) 
				GiftIcon[3] = _m as UISprite;
				
				if(_m is TweenScale)
					GiftIconTweener[3] = _m as TweenScale;
				if(_m is UIButtonDelegate)
					GiftIconBtnDelegate[3] = _m as UIButtonDelegate;
				break;
			case "EQBG_4":	if(_m is UISprite) EQBG[3] = _m as UISprite;break;
			case "EQBG2_4":	if(_m is UISprite) EQBG2[3] = _m as UISprite;break;
			case "EQBG3_4":	if(_m is UISprite) EQBG3[3] = _m as UISprite;break;
			case "CheckGift_4":	if(_m is UISprite) CheckGift[3] = _m as UISprite;break;
			case "EQstar_4_1": if(_m is UISprite) EQstar[3,0] = _m as UISprite;break;
			case "EQstar_4_2": if(_m is UISprite) EQstar[3,1] = _m as UISprite;break;
			case "EQstar_4_3": if(_m is UISprite) EQstar[3,2] = _m as UISprite;break;
			case "GeneralName_4": GeneralName[3] = _m as UILabel; break;
				
			case "NumLabel_5": NumLabel[4] = _m as UILabel;break;
			// GiftIcon_5 goes back to the layout of slots 1 and 2. All six GiftIcon cases run the
			// same three independent type tests.
			case "GiftIcon_5": 
				if(_m is UISprite) 
					GiftIcon[4] = _m as UISprite;
				
				if(_m is TweenScale)
					GiftIconTweener[4] = _m as TweenScale;
				if(_m is UIButtonDelegate)
					GiftIconBtnDelegate[4] = _m as UIButtonDelegate;
				break;
			case "EQBG_5":	if(_m is UISprite) EQBG[4] = _m as UISprite;break;
			case "EQBG2_5":	if(_m is UISprite) EQBG2[4] = _m as UISprite;break;
			case "EQBG3_5":	if(_m is UISprite) EQBG3[4] = _m as UISprite;break;
			case "CheckGift_5":	if(_m is UISprite) CheckGift[4] = _m as UISprite;break;
			case "EQstar_5_1": if(_m is UISprite) EQstar[4,0] = _m as UISprite;break;
			case "EQstar_5_2": if(_m is UISprite) EQstar[4,1] = _m as UISprite;break;
			case "EQstar_5_3": if(_m is UISprite) EQstar[4,2] = _m as UISprite;break;
			case "GeneralName_5": GeneralName[4] = _m as UILabel; break;
				
			case "NumLabel_6": NumLabel[5] = _m as UILabel;break;
			case "GiftIcon_6": 	
				if(_m is UISprite) 
					GiftIcon[5] = _m as UISprite;
				
				if(_m is TweenScale)
					GiftIconTweener[5] = _m as TweenScale;
				if(_m is UIButtonDelegate)
					GiftIconBtnDelegate[5] = _m as UIButtonDelegate;
				break;
			case "EQBG_6":	if(_m is UISprite) EQBG[5] = _m as UISprite;break;
			case "EQBG2_6":	if(_m is UISprite) EQBG2[5] = _m as UISprite;break;
			case "EQBG3_6":	if(_m is UISprite) EQBG3[5] = _m as UISprite;break;
			case "CheckGift_6":	if(_m is UISprite) CheckGift[5] = _m as UISprite;break;
			case "EQstar_6_1": if(_m is UISprite) EQstar[5,0] = _m as UISprite;break;
			case "EQstar_6_2": if(_m is UISprite) EQstar[5,1] = _m as UISprite;break;
			case "EQstar_6_3": if(_m is UISprite) EQstar[5,2] = _m as UISprite;break;
			// GeneralName_6 writes index 5, the top slot. NumLabel, GiftIcon, GiftIconTweener,
			// GiftIconBtnDelegate, EQBG, EQBG2, EQBG3, CheckGift and GeneralName each need at
			// least six elements, and EQstar at least six by three.
			case "GeneralName_6": GeneralName[5] = _m as UILabel; break;
			
				
			case "Pnl_DailyBG":
				if(_m is UIPanel)
					Pnl_DailyBG = _m as UIPanel;
				break;
			// The parent of the ribbon label is stored as the gift base for this slot. If another
			// component also carries the name "RibbonLabel_1", it becomes null after the cast, and
			// reading its transform throws NullReferenceException.
			case "RibbonLabel_1": RibbonLabel[0] = _m as UILabel;
				// Unlike Pnl_DailyIcon, this parent lookup runs for any component named
				// RibbonLabel_1, with no type test. For example, RibbonLabel_4 fills
				// RibbonLabel[3] and then m_objGiftBase[3] from that label's parent.
				m_objGiftBase[0] = RibbonLabel[0].transform.parent.gameObject;
				break;
			// GiftBG has no type test while RibbonBG beside it has one. A second component on a
			// GiftBG object decides that slot by walk order.
			case "GiftBG_1": 	GiftBG[0] = _m as UISprite;		break;
			case "RibbonBG_1": if(_m is UISprite) RibbonBG[0] = _m as UISprite ; break;
				
			case "RibbonLabel_2": RibbonLabel[1] = _m as UILabel;
				m_objGiftBase[1] = RibbonLabel[1].transform.parent.gameObject;
				break;
			case "GiftBG_2": 	GiftBG[1] = _m as UISprite;		break;
			case "RibbonBG_2": if(_m is UISprite) RibbonBG[1] = _m as UISprite ; break;
				
			case "RibbonLabel_3": RibbonLabel[2] = _m as UILabel;
				m_objGiftBase[2] = RibbonLabel[2].transform.parent.gameObject;
				break;
			case "GiftBG_3": 	GiftBG[2] = _m as UISprite;		break;
			case "RibbonBG_3": if(_m is UISprite) RibbonBG[2] = _m as UISprite ; break;
				
			case "RibbonLabel_4": RibbonLabel[3] = _m as UILabel;
				m_objGiftBase[3] = RibbonLabel[3].transform.parent.gameObject;
				break;
			case "GiftBG_4": GiftBG[3] = _m as UISprite;		break;
			case "RibbonBG_4": if(_m is UISprite) RibbonBG[3] = _m as UISprite ; break;
				
			case "RibbonLabel_5": RibbonLabel[4] = _m as UILabel;
				m_objGiftBase[4] = RibbonLabel[4].transform.parent.gameObject;
				break;
			case "GiftBG_5": GiftBG[4] = _m as UISprite;		break;
			case "RibbonBG_5": if(_m is UISprite) RibbonBG[4] = _m as UISprite ; break;
				
			case "RibbonLabel_6": RibbonLabel[5] = _m as UILabel;
				m_objGiftBase[5] = RibbonLabel[5].transform.parent.gameObject;
				break;
			case "GiftBG_6": GiftBG[5] = _m as UISprite;		break;
			// RibbonLabel, GiftBG, RibbonBG and m_objGiftBase are written up to index 5 as well,
			// so they also need six elements.
			case "RibbonBG_6": if(_m is UISprite) RibbonBG[5] = _m as UISprite ; break;
				
				
			case "Pnl_DailyBar":
				if(_m is UIPanel)
					Pnl_DailyBar = _m as UIPanel;
				break;
			case "DayTimesLabel": DayTimesLabel = _m as UILabel;break;
			// The object named DailyBar is stored in Slider_DailyBar, so the field and the case
			// string differ. Sprite_DailyBar is a separate object with its own case.
			case "DailyBar": 	Slider_DailyBar = _m as UISlider;		break;
			case "Sprite_BarBG":	Sprite_BarBG = _m as UISprite;break;
			case "Sprite_DailyBar": Sprite_DailyBar = _m as UISprite;break;
			case "Sprite_Flag1":	Sprite_Flag1 = _m as UISprite;break;
			case "Sprite_Flag2":	Sprite_Flag2 = _m as UISprite;break;
			case "LeftTimesLabel": LeftTimesLabel = _m as UILabel;break;
				
			//_______________________新增30日装备信息相关_____________________//
			case "Pnl_30dEQ":
				// This cast has no type test. A non-panel component named Pnl_30dEQ would set the
				// field to null.
				Pnl_30dEQ = _m as UIPanel;
				break;
			// BtnDlg_30dEQ_CloseInfo is guarded by a UIButtonDelegate test, so other components on
			// the close object leave the field as it was.
			case "BtnDlg_30dEQ_CloseInfo":
				if(_m is UIButtonDelegate)
					BtnDlg_30dEQ_CloseInfo = _m as UIButtonDelegate;					
				break;	
			case "Lbl_30dEQ_Name":
				// The parentheses do not change the cast. The label is set before the next line
				// reads its parent, so these two statements have to stay in this order.
				Lbl_30dEQ_Name = (_m as UILabel);
				// The info container is taken from the name label's parent. A component with this
				// name that is not a label gives null here, and then reading its transform throws.
				Obj_30dEQ_ShowInfo = Lbl_30dEQ_Name.transform.parent.gameObject;
				break;		
			case "Lbl_30dEQ_Desr":
				Lbl_30dEQ_Desr = (_m as UILabel);
				break;
			case "Lbl_30dEQ_Info":
				Lbl_30dEQ_Info = (_m as UILabel);
				break;
			// The 30-day info cases from here are bare casts, one field per name and no arrays.
			// Lbl_30dEQ_PlusAT1 and 2 are labels, while Sprite_30dEQ_PlusAT1 to 4 are sprites with
			// distinct names despite the shared suffix.
			case "Lbl_30dEQ_PlusAT1":
				Lbl_30dEQ_PlusAT1 = (_m as UILabel);
				break;
			case "Lbl_30dEQ_PlusAT2":
				Lbl_30dEQ_PlusAT2 = (_m as UILabel);
				break;
			case "Sprite_30dEQ_PlusArrow1":
				Sprite_30dEQ_PlusArrow1 = (_m as UISprite);
				break;
			case "Sprite_30dEQ_PlusArrow2":
				Sprite_30dEQ_PlusArrow2 = (_m as UISprite);
				break;
			case "Sprite_30dEQ_PlusAT1":
				Sprite_30dEQ_PlusAT1 = (_m as UISprite);
				break;
			case "Sprite_30dEQ_PlusAT2":
				Sprite_30dEQ_PlusAT2 = (_m as UISprite);
				break;
			case "Sprite_30dEQ_PlusAT3":
				Sprite_30dEQ_PlusAT3 = (_m as UISprite);
				break;
			case "Sprite_30dEQ_PlusAT4":
				Sprite_30dEQ_PlusAT4 = (_m as UISprite);
				break;
			case "Sprite_30dEQ_Icon":
				Sprite_30dEQ_Icon = (_m as UISprite);
				break;
			case "Sprite_30dEQ_IconBG":
				Sprite_30dEQ_IconBG = (_m as UISprite);
				break;			
			case "Sprite_30dEQ_IconBGCenter":
				Sprite_30dEQ_IconBGCenter = (_m as UISprite);
				break;
			// Sprite_30dEQ_Star1 to Star3 are separate fields, apart from both the EQstar array
			// and the AllianceReserchItemStar sprites.
			case "Sprite_30dEQ_Star1":
				Sprite_30dEQ_Star1 = (_m as UISprite);
				break;
			case "Sprite_30dEQ_Star2":
				Sprite_30dEQ_Star2 = (_m as UISprite);
				break;
			case "Sprite_30dEQ_Star3":
				Sprite_30dEQ_Star3 = (_m as UISprite);
				break;
			case "Sprite_30dEQ_TitleBG":
				Sprite_30dEQ_TitleBG = (_m as UISprite);
				break;
			case "Sprite_30dEQ_BG":
				Sprite_30dEQ_BG = (_m as UISprite);
				break;	
			// A component whose name matches no case leaves every field untouched. The
			// ReceiveEffect objects have no case here and are linked by the GameObject.Find loop
			// after the walk.
			case "Sprite_30dEQ_BG2":
				Sprite_30dEQ_BG2 = (_m as UISprite);
				break;
			}
			
		}
		
		//ReceiveEffect
		for( int i = 0 , t = ReceiveEffect.Length ; i < t ; i++)
		{
			// The effect names are built as "ReceiveEffect_1" and upward, one for each slot in
			// ReceiveEffect. The ReceiveEffect array length sets how many are looked up.
			string sGname = "ReceiveEffect_" + ( i + 1 ).ToString() ; 
			// GameObject.Find searches the whole scene, not just this screen, and only finds
			// active objects. An inactive or missing effect returns null, and then the parent
			// lookup on the next line throws.
			ReceiveEffect[i] = GameObject.Find(sGname);
			// m_objGiftIcon must be at least as long as ReceiveEffect, because it is indexed with
			// the same i.
			m_objGiftIcon[i] = ReceiveEffect[i].transform.parent.gameObject;
		}
		
	}
	//}-- EOF StartComponentLinks
}
