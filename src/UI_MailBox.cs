/*
 * Holds the state of the mailbox window. This covers references to its NGUI widgets, a set of
 * static strings holding child object names, clip rectangles and offsets for two scrolling lists,
 * a palette of colors, and six-slot arrays for a grid of reward and research cells. It also holds
 * the lists, dictionary and tab objects that carry mail data. Static fields are shared by every
 * instance of the window, while the mail lists, tab slots and six-slot arrays belong to each
 * instance. Almost every field is public, or static and neither const nor readonly, so the values
 * set here are only starting values that other code may overwrite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UI_MailBox : UIBase
{
	// Single Instance
	public UIButton Btn_MPOK;
	public UIButtonScale Btn_MPOK_Scale;
	public UIButtonOffset Btn_MPOK_Offset;
	public UIButtonSound Btn_MPOK_Sound;
	public UIButtonDelegate Btn_MPOK_Delegate;

	public UISprite Sprite_MPOK;
	
	public UILabel Lbl_MPOK;
	public UILabel Lbl_Done;
	public UILabel Lbl_DueTime;
	public UILabel Lbl_MP_Item1Msg;
	public UILabel Lbl_MP_Item2Msg;
	public UILabel Lbl_MP_Msg1;
	public UILabel Lbl_MP_Msg2;
	public UILabel Lbl_MP_Msg3;
	public UISprite Sprite_MP_BG1;
	public UISprite Sprite_MP_BG2;
	public UISprite Sprite_MP_BG3;
	public UISprite Sprite_MP_Item1;
	public UISprite Sprite_MP_Item2;
	public UISprite Sprite_MP_LblBar;
	public UISprite Sprite_MonthlyPassIcon;

	/// <summary>
	/// These static strings have no initializer, so each holds null until some code assigns it;
	/// unlike the named strings further down, their declarations fix no text.
	/// </summary>
	private static string StrMP_OKButtonName;
	private static string StrMP_Lbl_Done;
	private static string StrMP_Lbl_DueTime;
	private static string StrMP_Lbl_Item1Msg;
	private static string StrMP_Lbl_Item2Msg;
	private static string StrMP_Lbl_Msg1;
	private static string StrMP_Lbl_Msg2;
	private static string StrMP_Lbl_Msg3;
	private static string StrMP_Sprite_Item1;
	private static string StrMP_Sprite_Item2;

	public UIPanel MailListPanel;
	public UIDraggablePanel MailListPanelDraggable;
	public UIGrid MailGrid;

	// Battle
	public UISprite MailBase;
	/// <summary>
	/// Static strings with literals, like this one, are shared by every instance. Because they are
	/// neither const nor readonly, reassigning one at run time changes it for every mailbox window
	/// at once.
	/// </summary>
	private static string MailBaseSpriteName 					= "Sprite_MailBase_CreatRoor";
	public UIDragPanelContents MailBaseDragPanelContents;
	
	public UISprite BattleBG1;
	private static string MailContentLabel1Name					= "ContentLabel1";
	private static string MailContentLabel2Name					= "ContentLabel2";
	private static string Name_NoRevengeLabel					= "Label_NoRevenge";
	private static string Name_NoReplayLabel					= "Label_NoReplay";
	public UILabel Content1Label;
	public UILabel Content2Label;
	public UILabel NoReplayLabel;
	public UILabel NoRevengeLabel;
	
	// Replay Button
	public UISprite BattleBG2;
	private static string MailBattleReplayButtonName 			= "BattleReplay";
	private static string MailBattleReplayButtonLabelName 		= "BattleReplayLabel";
	
	public UILabel BattleEnemyName;
	public UILabel BattleEnemyLevel;
	public UISprite BattleEnemyDragonIcon;
	public UISprite BattleEnemyRankIcon;
	public UISprite BattleFoodIcon;
	public UILabel BattleFoodNumber;
	public UISprite BattleRubyIcon;
	public UILabel BattleRubyNumber;
	public UISprite BattleStoneIcon;
	public UILabel BattleStoneNumber;
	public UILabel BattleTimeAgo;
	public UILabel LabDefence;
	public UILabel LabLost;
	public UISprite BattleStart1;
	public UISprite BattleStart2;
	public UISprite BattleStart3;
	public UISprite BattleStart4;
	
	public UIButton BattleFacebookBtn;
	public UIButtonScale BattleFacebookBtnScale;
	public UIButtonOffset BattleFacebookBtnOffset;
	public UIButtonSound BattleFacebookBtnSound;
	public UIButtonDelegate BattleFacebookBtnDelegate;
	
	public UISprite BattleFacebookBtnSprite;
	
	// Revenge Button
	public UIButton BattleRevenge;
	public UIButtonScale BattleRevengeScale;
	public UIButtonOffset BattleRevengeOffset;
	public UIButtonSound BattleRevengeSound;
	public UIButtonDelegate BattleRevengeDelegate;
	
	public UISprite BattleRevengeSprite;
	public UILabel BattleRevengeLabel;
	/// <summary>
	/// Like the group above, these two revenge button names start as null, while the replay button
	/// names declared earlier do carry literals.
	/// </summary>
	private static string MailBattleRevengeButtonName;
	private static string MailBattleRevengeButtonLabelName;

	public UIButton BattleReplay;
	public UIButtonScale BattleReplayScale;
	public UIButtonOffset BattleReplayOffset;
	public UIButtonSound BattleReplaySound;
	public UIButtonDelegate BattleReplayDelegate;
	public UISprite BattleReplaySprite;
	public UILabel BattleReplayLabel;

	private static string Name_BattleBG1							= "Sprite_MailBG_Battle1";	
	private static string Name_BattleEnemyName 						= "EnemyName";
	private static string Name_BattleEnemyLevel 					= "EnemyLevel";
	private static string Name_BattleEnemyRankIcon					= "RankIcon";
	/// <summary>
	/// These three literals are the same text as MailFoodNumberLabelName, MailRubyNumberLabelName
	/// and MailStoneNumberLabelName in the gift group, but they are separate fields, so editing one
	/// set does not change the other.
	/// </summary>
	private static string Name_BattleFoodNumber 					= "FoodNumber";
	private static string Name_BattleRubyNumber 					= "RubyNumber";
	private static string Name_BattleStoneNumber 					= "StoneNumber";
	private static string Name_BattleTimeAgo 						= "TimeAgo";
	private static string Name_LabDefence							= "Label_Defance";
	private static string Name_LabLost								= "Label_Lost";
	private static string Name_BattleStart1							= "Sprite_Star1";
	private static string Name_BattleStart2							= "Sprite_Star2";
	private static string Name_BattleStart3							= "Sprite_Star3";
	private static string Name_BattleStart4							= "Sprite_Star4";
	
	// Facebook Button
	private static string Name_BattleFacebookBtn 					= "FacebookButton";
	private static string Name_BattleFacebookBtnDelegate 			= "BattleFacebookBtnDelegate";

	public UILabel GiftDayLabel;
	public UILabel GiftDayNumber;

	public UISprite GiftLIght;
	public UISprite GiftSelect;

	public UISprite MailMask;

	public UIDragPanelContents MailMaskDragPanelContents;

	public UIButton Get;
	public UIButtonScale GetScale;
	public UIButtonOffset GetOffset;
	public UIButtonSound GetSound;
	public UIButtonDelegate GetDelegate;
	public UISprite GetSprite;
	public UILabel GetLabel;

	public UISprite GiftFoodIcon;
	public UILabel GiftFoodNumber;
	public UISprite GiftStoneIcon;
	public UILabel GiftStoneNumber;
	public UISprite GiftRubyIcon;
	public UILabel GiftRubyNumber;
	public UISprite GiftItemIcon;
	public UILabel GiftItemNumber;
	public UISprite GiftItemIconBackground;

	// Gift
	private static string MailGetButtonName 						= "Button_GET";
	private static string MailGetButtonLabelName 					= "GetLabel";
	private static string MailDayLabelName 							= "DayLabel";
	private static string MailDayNumberLabelName					= "DayNumber";
	private static string MailFoodNumberLabelName 					= "FoodNumber";
	private static string MailStoneNumberLabelName 					= "StoneNumber";
	private static string MailRubyNumberLabelName 					= "RubyNumber";
	private static string MailItemIconSpriteName 					= "ItemIcon";
	private static string MailItemIconBgSpriteName 					= "ItemIconBg";
	private static string MailItemNumLabelName 						= "ItemNumber";
	private static string MailMaskSpriteName 						= "Sprite_MailMask";
	private static string Name_GiftLIghtSprite						= "Sprite_GiftLIght";
	private static string Name_GiftSelect							= "Sprite_GiftSelect";

	// Message
	public UILabel MessageLabel;
	public UIButton MessageBtn;
	public UIButtonScale MessageBtnScale;
	public UIButtonOffset MessageBtnOffset;
	public UIButtonSound MessageBtnSound;
	public UIButtonDelegate MessageBtnDelegate;
	public UISprite MessageBtnSprite;
	public UILabel MessageBtnLabel;
	private static string MailMessageLabelName						= "MessageLabel";
	private static string MailMessageBtnName 						= "MessageBtn";
	private static string MailMessageBtnLabelName					= "MessageBtnLabel";

	// Set Payment
	public UISprite	Sprite_MsgItem1;
	public UISprite Sprite_MsgItem2;
	public UISprite Sprite_MsgItem3;
	public UILabel	Lbl_MsgItem1;
	public UILabel 	Lbl_MsgItem2;
	public UILabel	Lbl_MsgItem3;
	public UILabel	Lbl_DisableTime;
	private static string NameSprite_MsgItem1						= "Sprite_MsgItem1";
	private static string NameLbl_MsgItem1							= "Lbl_MsgItem1";
	private static string NameSprite_MsgItem2						= "Sprite_MsgItem2";
	private static string NameLbl_MsgItem2							= "Lbl_MsgItem2";
	private static string NameSprite_MsgItem3						= "Sprite_MsgItem3";
	private static string NameLbl_MsgItem3							= "Lbl_MsgItem3";
	private static string NameLbl_DisableTime						= "Lbl_DisableTime";

	public UILabel FacebookLabel;
	private static string Name_FacebookLabel						= "FacebookLabel";

	public UISprite FBIconBG_Sprite;
	public UISprite FBIcon;
	public UILabel FBPlayerName_Lbl;
	public UITexture UnitIconFB;
	public UILabel FBLeftTime;
	public UIButton FBOkBtn;
	public UIButtonScale FBOkBtnScale;
	public UIButtonOffset FBOkBtnOffset;
	public UIButtonSound FBOkBtnSound;
	public UIButtonDelegate FBOkBtnDelegate;
	public UISprite FBOkBtnSprite;
	public UILabel FBOkBtnLabel;
	public UIButton FBReplayBtn;
	public UIButtonScale FBReplayBtnScale;
	public UIButtonOffset FBReplayBtnOffset;
	public UIButtonSound FBReplayBtnSound;
	public UIButtonDelegate FBReplayBtnDelegate;
	public UISprite FBReplayBtnSprite;
	public UILabel FBReplayBtnLabel;
	
	private static string Name_FBOkBtn								= "OkButton";
	private static string Name_FBOkBtnLabel							= "OkButtonLabel";
	private static string Name_FBReplayBtn							= "ReplayButton";
	private static string Name_FBReplayBtnLabel						= "ReplayButtonLabel";
	private static string Name_FBIcon								= "FBIcon";
	private static string Name_FBPlayerName_Lbl						= "PlayerName";
	private static string Name_UnitIconFB							= "UnitIconFB";
	private static string Name_FBLeftTime							= "LeftTime";

	public UISlicedSprite SSprite_BG;
	public UIButtonDelegate SSprite_BG_Delegate;
	//world panel
	public UIPanel WindowPanel;
	public UISprite WindowBase;
	public UILabel Lbl_Title;
	public UISprite Sprite_title;
	public UIButtonDelegate Sprite_titleDelegate;
	public UIButton BackButton;
	public UIButtonScale BackButtonScale;
	public UIButtonOffset BackButtonOffset;
	public UIButtonSound BackButtonSound;
	public UIButtonDelegate BackButtonDelegate;

	public UISlicedSprite BackSprite;
	
	public UISprite FoodIcon;
	public UILabel FoodNumber;
	public UISprite RubyIcon;
	public UILabel RubyNumber;
	public UISprite StoneIcon;
	public UILabel StoneNumber;
	public UILabel EmptyHint;
	public UILabel InviteHint;
	public UILabel FriendCountHint;
	public UILabel Lbl_ResChgObj;
	public UISprite Sprite_ResChgObj;

	public UISlicedSprite SSprite_TabBG;

	public UILabel TabMark1_Lable;
	public UILabel TabMark2_Lable;
	public UILabel TabMark3_Lable;
	public UILabel TabMark4_Lable;
	public UILabel TabMark5_Lable;
	public UISprite TabMark1_Sprite;
	public UISprite TabMark2_Sprite;
	public UISprite TabMark3_Sprite;
	public UISprite TabMark4_Sprite;
	public UISprite TabMark5_Sprite;

	/// <summary>
	/// Static but not const, so it starts at 21 for every instance and any code that assigns it
	/// changes the value for all windows.
	/// </summary>
	private static int TabBtnInitDepth							= 21;

	/// <summary>
	/// Used below only as the starting capacity of _mails. A List capacity just preallocates
	/// storage, so a 21st mail still fits and the list grows on its own. Being const, its value is
	/// copied into every place that reads it.
	/// </summary>
	private const int MailBoxCapacity 							= 20;
	/// <summary>
	/// The six-slot arrays further down are sized with the literal 6, not with this constant, so
	/// raising it alone would leave those arrays at six entries.
	/// </summary>
	private const int MAX_RESEARCH_CAPACITY						= 6;
	public UIImageButton Tab1_BattleRecord;
	public UIButtonScale Tab1_BattleRecordScale;
	public UIButtonOffset Tab1_BattleRecordOffset;
	public UIButtonSound Tab1_BattleRecordSound;
	public UIButtonDelegate Tab1_BattleRecordDelegate;

	public UISprite Tab1_BattleRecordSprite;
	public UILabel Tab1_BattleRecordLabel;

	public UIImageButton Tab1_RevengeRecord;
	public UIButtonScale Tab1_RevengeRecordScale;
	public UIButtonOffset Tab1_RevengeRecordOffset;
	public UIButtonSound Tab1_RevengeRecordSound;
	public UIButtonDelegate Tab1_RevengeRecordDelegate;

	public UISprite Tab1_RevengeRecordSprite;
	public UILabel Tab1_RevengeRecordLabel;
	
	public UIImageButton Tab2_Message;
	public UIButtonScale Tab2_MessageScale;
	public UIButtonOffset Tab2_MessageOffset;
	public UIButtonSound Tab2_MessageSound;
	public UIButtonDelegate Tab2_MessageDelegate;

	public UISprite Tab2_MessageSprite;
	public UILabel Tab2_MessageLabel;
	
	public UIImageButton Tab3_Gift;
	public UIButtonScale Tab3_GiftScale;
	public UIButtonOffset Tab3_GiftOffset;
	public UIButtonSound Tab3_GiftSound;
	public UIButtonDelegate Tab3_GiftDelegate;

	public UISprite Tab3_GiftSprite;
	public UILabel Tab3_GiftLabel;

	public UIImageButton Tab4_FaceBook;
	public UIButtonScale Tab4_FaceBookScale;
	public UIButtonOffset Tab4_FaceBookOffset;
	public UIButtonSound Tab4_FaceBookSound;
	public UIButtonDelegate Tab4_FaceBookDelegate;

	public UISprite Tab4_FaceBookSprite;
	public UILabel Tab4_FacebookLabel;

	public UIImageButton Tab5_Alliance;
	public UIButtonScale Tab5_AllianceScale;
	public UIButtonOffset Tab5_AllianceOffset;
	public UIButtonSound Tab5_AllianceSound;
	public UIButtonDelegate Tab5_AllianceDelegate;

	public UISprite Tab5_AllianceSprite;
	public UILabel Tab5_AllianceLabel;

	public UIPanel AllianceMailListPanel;
	public UIDraggablePanel AllianceMailListPanelDraggablePanel;
	public UIGrid AllianceMailGrid;

	/// <summary>
	/// Public and static, so the selected tab kind is shared by every instance and keeps its value
	/// when a new window is created. It starts at the battle record tab.
	/// </summary>
	public static UI_MailBox.TabTypes CurrentTab = UI_MailBox.TabTypes.TabBattelRecord;
	
	/// <summary>
	/// The active tab is drawn 19.5% wider and 30.5% taller than an inactive one, which keeps a
	/// scale of 1 on all axes. The z component stays 1 in both, so depth is never scaled.
	/// </summary>
	private static UnityEngine.Vector3 TabActiveScale 					= new UnityEngine.Vector3(1.195f,1.305f,1);

	private static UnityEngine.Vector3 TabInactiveSacle 				= new UnityEngine.Vector3(1f,1f,1);
	
	/// <summary>
	/// In NGUI's clip range layout of center x, center y, width and height, the mail list shows a
	/// 750 by 760 window centred 12 units below the panel origin.
	/// </summary>
	private static UnityEngine.Vector4 ListPanelClipRange 				= new UnityEngine.Vector4(0f, -12f, 750f, 760f);
	
	/// <summary>
	/// Works out to roughly (0.784, 0.933, 1.0). The three-argument Unity Color constructor sets
	/// alpha to 1, so this base is fully opaque.
	/// </summary>
	private static UnityEngine.Color DefaultBaseColor 					= new UnityEngine.Color(200f / 255f, 238f / 255f, 255f / 255f);
	
	public static UnityEngine.Color DefaultFontColor   					= new UnityEngine.Color(122f / 255f, 228f / 255f, 237f / 255f);
	
	/// <summary>
	/// A pale green-cyan of (0.537, 1, 0.933). Its disabled counterpart below is an even grey of
	/// 102/255 = 0.4 on each channel.
	/// </summary>
	private static UnityEngine.Color DefaultInvitationButtonColor		= new UnityEngine.Color(137f / 255f, 1f, 238f / 255f);
	
	private static UnityEngine.Color DisabledInvitationButtonColor		= new UnityEngine.Color(102f / 255f, 102f / 255f, 102f / 255f);
	
	/// <summary>
	/// 100/255 is about 0.392 per channel, a shade darker than the disabled invitation grey of 0.4.
	/// </summary>
	private static UnityEngine.Color GreyBaseColor 						= new UnityEngine.Color(100f / 255f, 100f / 255f, 100f / 255f);
	
	/// <summary>
	/// White at half alpha: multiplying a widget's color by this keeps the hue of white text and
	/// halves its opacity.
	/// </summary>
	private static UnityEngine.Color HalfAlphaFontColor 				= new UnityEngine.Color(1f, 1f, 1f, 0.5f);
	
	/// <summary>
	/// Static floats rather than consts. The mail list uses 14 here, and the alliance list declares
	/// its own offset of 12 below.
	/// </summary>
	private static float ListOffsetY    								= 14;
	
	/// <summary>
	/// Same width and center as the mail list's clip range, but 720 tall instead of 760, so the
	/// alliance list shows 40 units less.
	/// </summary>
	private static UnityEngine.Vector4 AllianceListPanelClipRange 		= new UnityEngine.Vector4(0f, -12f, 750f, 720f);
	
	private static float AllianceListOffsetY    						= 12;

	// Alliance Message
	public static int allianceShowFood                                  = 0;
	public static int allianceShowStone                                 = 0;
	
	public UISprite AllianceBG;
	public UISprite AllianceMailBase;
	public UIDragPanelContents AllianceMailBaseDragPanelContents;
	public UILabel AllianceMemberName;
	public UISprite AllianceMemberIcon;
	public UISprite AllianceMemberIconBackground;
	public UITexture AllianceMemberFB;
	public UILabel AllianceMemberLevel;
	public UISprite AllianceMemberDragonIcon;
	public UILabel AllianceMemberDragonLV;
	public UILabel AllianceMemberGoalInfo;
	public UILabel AllianceMemberGoalNum;
	public UISprite AllianceMemberFourStarIcon;

	public UIButton AllianceDeleteBtn;
	public UIButtonScale AllianceDeleteBtnScale;
	public UIButtonOffset AllianceDeleteBtnOffset;
	public UIButtonSound AllianceDeleteBtnSound;
	public UIButtonDelegate AllianceDeleteBtnDelegate;
	public UISprite AllianceDeleteBtnBG;
	public UILabel AllianceDeleteBtnLabel;

	public UIButton AllianceLevyBtn;
	public UIButtonScale AllianceLevyBtnScale;
	public UIButtonOffset AllianceLevyBtnOffset;
	public UIButtonSound AllianceLevyBtnSound;
	public UIButtonDelegate AllianceLevyBtnDelegate;
	public UISprite AllianceLevyBtnBG;
	public UILabel AllianceLevyBtnLabel;

	public UIButtonDelegate AllianceHelper;
	public UISprite AllianceHelperBase;
	public UISprite AllianceHelperIcon;
	public UISprite AllianceHelperIconBackground;
	public UILabel AllianceHelperLabel;
	public UILabel AllianceHelperName;
	public UILabel AllianceHelperGoalInfo;
	public UILabel AllianceHelperGoalNum;
	public UIButtonDelegate AllianceHelperBuy;
	public UILabel HelperTimeLabel;

	public UIButton AllianceHelperBtn;
	public UIButtonScale AllianceHelperBtnScale;
	public UIButtonOffset AllianceHelperBtnOffset;
	public UIButtonSound AllianceHelperBtnSound;
	public UIButtonDelegate AllianceHelperBtnDelegate;
	public UISprite AllianceHelperBtnBG;
	public UISprite AllianceHelperBtnSprite;
	public UILabel AllianceHelperBtnLabel;
	
	private static string Name_AllianceMailBase							= "Sprite_MailBase_Help";
	private static string Name_AllianceBG								= "Sprite_MailBG_Alliance";
	
	private static string Name_AllianceMemberName						= "AllianceMemberName";
	private static string Name_AllianceMemberIcon    					= "AllianceMemberIcon";
	private static string Name_AllianceMemberIconBackground    			= "AllianceMemberIconBackground";
	private static string Name_AllianceMemberFB						    = "AllianceMemberFB";
	private static string Name_AllianceMemberLevel  					= "AllianceMemberLevel";
	private static string Name_AllianceMemberDragonIcon 			    = "AllianceMemberDragonIcon";
	private static string Name_AllianceMemberDragonLV					= "AllianceMemberDragonLV";
	private static string Name_AllianceMemberGoalNum					= "AllianceMemberGoalNum";
	private static string Name_AllianceMemberGoalInfo					= "AllianceMemberGoalInfo";
	private static string Name_AllianceMemberFourStarIcon 				= "AllianceMemberFourStarIcon";

	private static string Name_AllianceDeleteBtn						= "AllianceMailDeleteButton";
	/// <summary>
	/// The delete and levy buttons both name their background "BG", so a lookup by this name alone
	/// cannot tell the two apart.
	/// </summary>
	private static string Name_AllianceDeleteBtnBG						= "BG";
	private static string Name_AllianceDeleteBtnLabel					= "Deletelabel";

	private static string Name_AllianceLevyBtn							= "AllianceMailLevyButton";
	private static string Name_AllianceLevyBtnBG						= "BG";
	private static string Name_AllianceLevyBtnLabel						= "Levylabel";

	private static string Name_AllianceHelperBtn						= "AllianceHelperBtn";
	private static string Name_AllianceHelperBtnBG						= "AllianceHelperBtnBG";
	private static string Name_AllianceHelperBtnLabel					= "AllianceHelperBtnLabel";

	private static string Name_AllianceHelperBuy						= "AllianceHelperBuy";
	private static string Name_HelperTimeLabel							= "HelperTimeLabel";
	
	private static string Name_AllianceHelper							= "AllianceHelper";
	private static string Name_AllianceHelperIcon    					= "AllianceHelperIcon";
	private static string Name_AllianceHelperLabel						= "AllianceHelperLabel";
	private static string Name_AllianceHelperName						= "AllianceHelperName";
	private static string Name_AllianceHelperGoalInfo					= "AllianceHelperGoalInfo";
	private static string Name_AllianceHelperGoalNum					= "AllianceHelperGoalNum";

	private static string Name_Sprite_CellBtnBG         = "Sprite_CellBtnBG";
	private static string Name_Lbl_ItemName             = "Lbl_ItemName";
	private static string Name_Lbl_ItemDesr             = "Lbl_ItemDesr";
	private static string Name_Lbl_Goal                 = "Lbl_Goal";
	private static string Name_Sprite_Bar               = "Sprite_Bar";
	private static string Name_Sprite_ItemIcon          = "Sprite_ItemIcon";
	private static string Name_Lbl_ITEM_Limit_Number    = "Lbl_ITEM_Limit_Number";

	/// <summary>
	/// Starts false for each new window instance.
	/// </summary>
	private bool bGainSqlMail = false;// 個雲端信件跑完所有log了沒

	/// <summary>
	/// These are per-instance ints rather than constants, so each window carries its own copy.
	/// Table_Aillace_MemberCount_N1 is public and can be changed from outside for a single
	/// instance.
	/// </summary>
	private int Table_Aillace_4Star_N1 = 168;
	private int Table_Aillace_4Star_N2 = 184;
	private int Table_Aillace_4Star_N3 = 195;
	private int Table_Aillace_Ation_N1 = 2844;
	private int Table_Aillace_Ation_N2 = 2847;
	private int Table_Aillace_Ation_N3 = 2848;
	private int Table_Aillace_FirstGift_N1 = 2900;
	private int Table_Aillace_Warehouse_N1 = 2901;
	private int Table_Aillace_Warehouse_N2 = 3098;
	public int Table_Aillace_MemberCount_N1 = 3159;
	private int Table_Research_N2 = 3165;

	public UILabel AllianceFriendLable;
	public UILabel AllianceFriendName;
	public UISprite AllianceFriendNameLine;
	public UISprite AllianceFriendBG;
	public UISprite AllianceFriendIcon;
	public UISprite AllianceFriendIconBackground;
	public UITexture AllianceFriendFB;
	public UILabel AllianceMainLable1;
	public UILabel AllianceMemberNumber;
	public UILabel AllianceMainLable3;
	public UILabel AllianceSubMemberNumber;
	public UILabel AllianceInvitationCodeLable;
	public UISprite AllianceInvitationCodeBG;
	public UILabel AllianceInvitationCode;
	public UISprite AllianceDepotIcon;
	public UISprite AllianceDepotIconBG;
	public UISprite AllianceDepotIconBGCenter;
	public UISprite AllianceReserchItemStar1;
	public UISprite AllianceReserchItemStar2;
	public UISprite AllianceReserchItemStar3;
	public UISprite AllianceInvitationGetBG1;
	public UILabel AllianceReserchGoalInfo;
	public UILabel AllianceReserchGoalNum;
	public UILabel AllianceReserchNotChooseInfo;
	public UILabel AllianceReserchItemNum;
	public UISprite AllianceReserchNotChooseBG;

	public UIButtonDelegate AllianceReserchNotChooseBGDelegate;

	public UIButton AllianceInvitationButton;
	public UIButtonScale AllianceInvitationButtonScale;
	public UIButtonOffset AllianceInvitationButtonOffset;
	public UIButtonSound AllianceInvitationButtonSound;
	public UIButtonDelegate AllianceInvitationButtonDelegate;
	public UISprite AllianceInvitationButtonBG;
	public UILabel AllianceInvitationButtonLabel2;
	public UILabel AllianceInvitationButtonLabel3;
	public UISprite AllianceInvitationButtonRubyIcon;
	public UILabel AllianceInvitationButtonRubyNumber;

	public UIButton AllianceLeaveButton;
	public UIButtonScale AllianceLeaveButtonScale;
	public UIButtonOffset AllianceLeaveButtonOffset;
	public UIButtonSound AllianceLeaveButtonSound;
	public UIButtonDelegate AllianceLeaveButtonDelegate;
	public UILabel AllianceLeaveButtonLabel;

	public UILabel AllianceGetHint;

	public UIButton AllianceGetButton;
	public UIButtonScale AllianceGetButtonScale;
	public UIButtonOffset AllianceGetButtonOffset;
	public UIButtonSound AllianceGetButtonSound;
	public UIButtonDelegate AllianceGetButtonDelegate;
	public UISprite AllianceGetButtonBG;
	public UILabel AllianceGetButtonLabel;

	public UIButton AllianceEditButton;
	public UIButtonScale AllianceEditButtonScale;
	public UIButtonOffset AllianceEditButtonOffset;
	public UIButtonSound AllianceEditButtonSound;
	public UIButtonDelegate AllianceEditButtonDelegate;
	public UISprite AllianceEditButtonBG;
	public UILabel AllianceEditButtonLabel;

	/// <summary>
	/// Public and false by default, so a new window starts outside edit mode unless other code sets
	/// it.
	/// </summary>
	public bool isEditMode = false;

	/// <summary>
	/// Grey RGB but alpha 0, so this color is fully transparent. SelectLitghColor below is white at
	/// 0.25 alpha, so switching from one to the other is what makes a highlight appear.
	/// </summary>
	private static UnityEngine.Color DefaultSelectLitghColor				= new UnityEngine.Color(150f / 255f, 150f / 255f, 150f / 255f,0f);
	private static UnityEngine.Color SelectLitghColor 						= new UnityEngine.Color(1f,1f,1f,0.25f);

	/// <summary>
	/// A won battle uses a fully transparent background. A lost battle uses a purple tint at 0.25
	/// alpha, and each result has its own pair of font colors.
	/// </summary>
	private static UnityEngine.Color BattleWinBackGroungDefaultColor		= new UnityEngine.Color(1f,1f,1f,0f);
	private static UnityEngine.Color BattleWinFontColor1 					= new UnityEngine.Color(87f / 255f, 96F / 255f, 110F / 255f,1f);
	private static UnityEngine.Color BattleWinFontColor2 					= new UnityEngine.Color(111f / 255f, 120F / 255f, 136F / 255f,1f);
	
	private static UnityEngine.Color BattleLostBackGroungColor				= new UnityEngine.Color(178f / 255f, 127f / 255f, 214f / 255f,0.25f);
	private static UnityEngine.Color BattleLostFontColor1 					= new UnityEngine.Color(181f / 255f, 149f / 255f, 214f / 255f,1f);
	private static UnityEngine.Color BattleLostFontColor2 					= new UnityEngine.Color(106f / 255f, 61f / 255f, 147f / 255f,1f);
	
	/// <summary>
	/// These two colors repeat the values of BattleLostFontColor1 and BattleWinFontColor2, but they
	/// are separate fields, so changing one does not change its twin.
	/// </summary>
	private static UnityEngine.Color Tab_LabelDefalt_Color 					= new UnityEngine.Color(181f / 255f, 149f / 255f, 214f / 255f,1f);
	private static UnityEngine.Color Tab_LabelGray_Color 					= new UnityEngine.Color(111f / 255f, 120f / 255f, 136f / 255f,1f);
	
	public UILabel Lbl_TalkRender;

	// Alliance Setting View
	private static string Name_AllianceMainPanel = "AllianceMainPanel";
	public UIPanel AllianceMainPanel;
	public SpringPosition AllianceMainPanelSpringPosition;
	private static string Name_AllianceInvitationRoot = "AllianceInvitationRoot";
	private static string Name_AllianceGiftRoot = "AllianceGiftRoot";

	public UISlider Sld_ADB;
	public UIButton Btn_ADT;

	public UIButtonDelegate Btn_ADT_Delegate;
	public UISprite Sprite_Treasure;

	public UIPanel Pnl_AD_TalkRender;

	public TweenAlpha TwnAlpha_AD_TalkRender;


	// 30 Day Login
	private UnityEngine.GameObject _30DayLogin;
	private UIPanel Pnl_DailyIcon;
	private UIPanel Pnl_DailyBG;
	private UIPanel Pnl_DailyBar;
	private UILabel DayTimesLabel;
	private UISlider Slider_DailyBar;
	private UISprite Sprite_BarBG;
	private UISprite Sprite_DailyBar;
	private UISprite Sprite_Flag1;
	private UISprite Sprite_Flag2;
	private UILabel LeftTimesLabel;

	private RDBFlagTmpType m_rdbf30DayFlag;
	private RDBFlagTmpType m_rdbf30DayGiveCountFlag;
	/// <summary>
	/// Defaults to 0, which is also a valid index into the six-slot arrays below.
	/// </summary>
	private int m_iGetIdx;


	// Alliance Research
	public UILabel Label_ARMP_Title;
	public UILabel Label_ARMP_Nums;
	public UILabel Label_ARMP_Receive;
	
	public UIButtonDelegate Sprite_ARMP_BtnBGDelegate;

	public UIPanel ResearchPanel;
	public UILabel Lbl_Research_Title;
	public UISprite PanelBase;

	public UISlicedSprite SSprite_BBG;
	public UIButtonDelegate SSprite_BBG_Delegate;

	public UISprite Sprite_WindowPanelBG;
	public UILabel Lbl_RefreshTime;

	public UIButton Btn_Refresh;
	public UIButtonScale Btn_Refresh_Scale;
	public UIButtonOffset Btn_Refresh_Offset;
	public UIButtonSound Btn_Refresh_Sound;
	public UIButtonDelegate Btn_Refresh_Delegate;
	public UILabel Label_Refresh;

	public UIButton Btn_ChooseOk;
	public UIButtonScale Btn_ChooseOk_Scale;
	public UIButtonOffset Btn_ChooseOk_Offset;
	public UIButtonSound Btn_ChooseOk_Sound;
	public UIButtonDelegate Btn_ChooseOk_Delegate;

	public UIButton Btn_Research_Back;
	public UIButtonScale Btn_Research_Back_Scale;
	public UIButtonOffset Btn_Research_Back_Offset;
	public UIButtonSound Btn_Research_Back_Sound;
	public UIButtonDelegate Btn_Research_Back_Delegate;

	public UIGrid ResearchGrid;
	
	public UIButton Btn_Cell;
	public UIButtonDelegate Btn_CellDelegate;
	public UISprite Sprite_CellBtnBG;
	public UILabel Lbl_ItemName;
	public UILabel Lbl_ItemDesr;
	public UILabel Lbl_Goal;
	public UISprite Sprite_Bar;
	public UISprite Sprite_ItemIcon;
	public UILabel Lbl_ITEM_Limit_Number;

	/// <summary>
	/// Every array in this block is allocated with six slots for each instance. Reference slots
	/// start null, numbers 0 and flags false, so a slot read before it is filled returns those
	/// defaults. Because all of them have length six, any index from 0 to 5 is in range for each.
	/// </summary>
	private UnityEngine.GameObject[] m_objGiftIcon = new UnityEngine.GameObject[6];
	private UnityEngine.GameObject[] ReceiveEffect = new UnityEngine.GameObject[6];
	/// <summary>
	/// The second dimension has length 1, so only index 0 exists there. EQstar below allows indices
	/// 0 to 2 in its second dimension.
	/// </summary>
	private UnityEngine.GameObject[,] m_objEffect = new UnityEngine.GameObject[6,1];

	private UILabel[] NumLabel = new UILabel[6];
	private UISprite[] GiftIcon = new UISprite[6];
	private TweenScale[] GiftIconTweener = new TweenScale[6];
	private UIButtonDelegate[] GiftIconBtnDelegate = new UIButtonDelegate[6];
	private UISprite[] EQBG = new UISprite[6];
	private UISprite[] EQBG2 = new UISprite[6];
	private UISprite[] EQBG3 = new UISprite[6];
	private UISprite[] CheckGift = new UISprite[6];
	private UISprite[,] EQstar = new UISprite[6,3];

	private UILabel[] GeneralName = new UILabel[6];
	private UnityEngine.GameObject[] m_objGiftBase = new UnityEngine.GameObject[6];
	private UILabel[] RibbonLabel = new UILabel[6];

	private UISprite[] GiftBG = new UISprite[6];
	private UISprite[] RibbonBG = new UISprite[6];
	private int[] m_i30DayCheckDay = new int[6];
	/// <summary>
	/// ushort holds 0 to 65535, so an item id outside that range cannot be stored here without
	/// conversion.
	/// </summary>
	private ushort[] m_usRDItemID = new ushort[6];
	private bool[] m_MixItem = new bool[6]; 
	/// <summary>
	/// The only six-slot array given explicit contents. Its length must stay six to line up with
	/// the other per-slot arrays.
	/// </summary>
	private float[] m_fGiveDayBarValue = new float[6] { 0.044f, 0.044f, 0.0293f, 0.0293f, 0.0176f, 0.0088f };
	private bool[] m_isGeneral = new bool[6];
	private bool[] m_isEquipOrItem = new bool[6];
	
	/// <summary>
	/// About (255, 229, 142) and (188, 255, 247) on the 0 to 255 scale, for reached and not-reached
	/// states respectively.
	/// </summary>
	private UnityEngine.Color m_cReachColor = new UnityEngine.Color(1f, 0.898f, 0.557f);
	private UnityEngine.Color m_cNotReachColor = new UnityEngine.Color(0.737f, 1f, 0.969f);
	/// <summary>
	/// Dividing a Unity Color by 255 divides every channel, alpha included. This gives (0.698, 1.0,
	/// 0.976, 1.0) from the 0 to 255 values written here.
	/// </summary>
	private UnityEngine.Color SqlBaseColor = new UnityEngine.Color(178f, 255f, 249f, 255f) / 255f;

    public UIPanel Pnl_30dEQ;
    public UnityEngine.GameObject Obj_30dEQ_ShowInfo;
    public UIButtonDelegate BtnDlg_30dEQ_CloseInfo;
    public UILabel Lbl_30dEQ_Name;
    public UILabel Lbl_30dEQ_Desr;
    public UILabel Lbl_30dEQ_Info;
    public UILabel Lbl_30dEQ_PlusAT1;
    public UILabel Lbl_30dEQ_PlusAT2;
    public UISprite Sprite_30dEQ_PlusArrow1;
    public UISprite Sprite_30dEQ_PlusArrow2;
    public UISprite Sprite_30dEQ_PlusAT1;
    public UISprite Sprite_30dEQ_PlusAT2;
    public UISprite Sprite_30dEQ_PlusAT3;
    public UISprite Sprite_30dEQ_PlusAT4;
    public UISprite Sprite_30dEQ_Icon;
    public UISprite Sprite_30dEQ_IconBG;
    public UISprite Sprite_30dEQ_IconBGCenter;
    public UISprite Sprite_30dEQ_Star1;
    public UISprite Sprite_30dEQ_Star2;
    public UISprite Sprite_30dEQ_Star3;
    public UISprite Sprite_30dEQ_TitleBG;
    public UISprite Sprite_30dEQ_BG;
    public UISprite Sprite_30dEQ_BG2;
	
	/// <summary>
	/// Preallocated for MailBoxCapacity entries, but that is only a starting size. This list and
	/// _Sqlmails are separate, so the same mail can appear in both only if code adds it twice.
	/// </summary>
	private System.Collections.Generic.List<UI_MailBox.__Mail> _mails = new System.Collections.Generic.List<UI_MailBox.__Mail>(MailBoxCapacity);	
	private System.Collections.Generic.List<UI_MailBox.__Mail> _Sqlmails = new System.Collections.Generic.List<UI_MailBox.__Mail>();	
	/// <summary>
	/// Starts empty for each instance; its keys and values are plain ints with no further
	/// structure.
	/// </summary>
	private System.Collections.Generic.Dictionary<int,int> SqlMailCache = new System.Collections.Generic.Dictionary<int, int>();
	
	/// <summary>
	/// Each tab object starts null, so code must create or assign a tab before calling into it.
	/// </summary>
	private UI_MailBox.__BattleRecordTab _battleRecordTab= null;
	private UI_MailBox.__RevengeRecordTab _revengeRecordTab = null;
	private UI_MailBox.__MessageTab _messageTab= null;
	private UI_MailBox.__GiftTab _giftTab= null;
	private UI_MailBox.__FacebookTab _facebookTab= null;
	private UI_MailBox.__AllianceTab _AllianceTab= null;
	private UI_MailBox.__ResearchTab _ResearchTab= null;
	
	/// <summary>
	/// Starts null and is separate from the static CurrentTab, so the stored enum value and this
	/// object can disagree until both are set.
	/// </summary>
	private UI_MailBox.__ITab _currentTab= null;

	/// <summary>
	/// The initial capacity of 10 only preallocates storage; more ids than that still fit.
	/// </summary>
	private System.Collections.Generic.List<int> _delMemberList = new System.Collections.Generic.List<int>(10);
	/// <summary>
	/// Starts empty with room for six entries, matching the six research slots held in the arrays
	/// above.
	/// </summary>
	private System.Collections.Generic.List<UI_MailBox.__Research> _Researches = new System.Collections.Generic.List<UI_MailBox.__Research>(6);
	
	private UnityEngine.GameObject _mailRoot= null;
	private UnityEngine.GameObject _ResearchRoot= null;
	/// <summary>
	/// Unlike _mails, these start null, so reading Length or Count from them before assignment
	/// throws a NullReferenceException.
	/// </summary>
	private RNet_SqlMailMessage[] RawSqlMails= null;
	private System.Collections.Generic.List<UI_MailBox.__AlliaceMail> _alliaceMails= null;
	/// <summary>
	/// Starts at 0 for each new instance.
	/// </summary>
	private float UpdateTime= 0f;
	private int TmpKKGiftGameID= -1;
	public string TmpKKGiftMsgID= "";
	
	
	
	/// <summary>
	/// Does nothing beyond calling the base constructor. All the starting values in this class come
	/// from field initializers, which C# runs before the base constructor.
	/// </summary>
	public UI_MailBox () : 
		base()
	{
	}

	/// <summary>
	/// 0.972549 is 248/255, so both remind colors are (255, 248, 0) yellow with full alpha. The
	/// default mark colors are plain white.
	/// </summary>
	public UnityEngine.Color RemindMarkTextColor = new UnityEngine.Color(1f, 0.972549f, 0f);
	public UnityEngine.Color RemindMarkBGColor = new UnityEngine.Color(1f, 0.972549f, 0f);
	public UnityEngine.Color DefaultMarkTextColor = new UnityEngine.Color(1f, 1f, 1f);
	public UnityEngine.Color DefaultMarkBGColor = new UnityEngine.Color(1f, 1f, 1f);

	/// <summary>
	/// As a public const this string is copied into every caller at compile time, so code that
	/// reads it keeps the old text until it is rebuilt.
	/// </summary>
	public const string UI_MAIL_REMIND = "!";
	
	private UnityEngine.GameObject ARMP_UI ;
}
