/*
 * Runs a slide-in chat panel with two channels, Global and Guild. Each channel keeps up to 50
 * messages, and the panel shows the selected channel through a pool of 50 message objects cloned
 * from a hidden prototype. Awake links each child widget to a field by its GameObject name, then
 * Init wires the buttons, builds the slide tween and fills the pool. AddChatMsg stores every
 * incoming message in its channel's ChannelInfo and lays it into the matching pool slot only when
 * that channel is on screen. RefreshChatContent re-lays the whole shown channel after a tab
 * switch, a reset or an overflow. Clicking a ChatObj fills the shared CurClickMsgRoleInfo and
 * opens the ViewUI popup. Sending goes through cost and item checks and then a cooldown counted
 * down in Update, while FixedUpdate snaps the list to the bottom when a new message arrives and
 * the reader is near the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Every widget the panel uses is a public field filled by StartComponentLinks from its GameObject
/// name. Init dereferences these fields without null checks, so renaming an object in the scene
/// leaves its field null and the matching Init line throws.
/// </summary>
public class UI_Chat : UIBase
{	
	public UIButtonDelegate	Btn_Tab01Delegate; 
	public UILabel		Lbl_Tab01; 
	public UISprite		Sprite_Tab01; 
	public UIButtonDelegate	Btn_Tab02Delegate; 
	public UILabel		Lbl_Tab02; 
	public UISprite		Sprite_Tab02; 
	public UIButtonDelegate	Btn_Tab03Delegate; 
	public UILabel		Lbl_Tab03; 
	public UIButtonDelegate	Btn_ChangeChatKindDelegate; 
	public UISprite		Sprite_SpeakBG; 
	/// <summary>
	/// Lives on the same object as Sprite_SpeakBG. Its Tag also holds the send mode: 2 for coloured
	/// mode and 0 for plain mode. SwitchSendChatBtn sets it, and OnSendSpeakClick and OnCCK_Click
	/// read it.
	/// </summary>
	public UIButtonDelegate	Sprite_SpeakBG_Delegate; 
	public UISprite		Sprite_SpeakDia; 
	public UILabel		Lbl_SpeakDiaNums; 
	public UISprite		Sprite_CCK; 
	public UISprite		Sprite_Speak_bg01; 
	public UISprite		Sprite_Speak_bg02; 
	/// <summary>
	/// Found on the object named Sprite_Speak_bg02, not under a name of its own. Its BoxCollider is
	/// switched off while the send cooldown runs.
	/// </summary>
	public UIInput	Input_ChatMsg; 
	/// <summary>
	/// Holds the text being typed. OnSendSpeakClick sends this label's text, not a value read from
	/// Input_ChatMsg, and clears it after sending.
	/// </summary>
	public UILabel		Lbl_TypeMsg; 
	public UIButtonDelegate	Btn_Active_UIButtonDelegate; 
	public UISprite		Sprite_BG02; 
	public UISprite		Sprite_BG03; 
	public UISprite		Sprite_STBG; 
	public UIButtonDelegate	Btn_ViewCity_UIButtonDelegate; 
	public UILabel		Lbl_VC; 
	public UISprite		Sprite_VC; 
	public UIButtonDelegate	Btn_ViewGuild_UIButtonDelegate; 
	public UILabel		Lbl_VG; 
	public UISprite		Sprite_VG; 
	public UIButtonDelegate	Btn_Partner_UIButtonDelegate; 
	public UILabel		Lbl_VP; 
	public UISprite		Sprite_VP; 
	/// <summary>
	/// Clipped scroll view for the messages. Init saves its position and clip centre, and
	/// RefreshChatContent restores them to bring the list back to the top.
	/// </summary>
	public UIPanel		Pnl_Msg; 
	/// <summary>
	/// Btn_MessageBG is the template bubble; Init takes its parent as MsgPrototype. These two
	/// fields therefore point at the hidden prototype, not at a live message.
	/// </summary>
	public UIButtonDelegate	Btn_MessageBGDelegate; 
	public UIDraggablePanel	Btn_MessageDraggablePanel; 
	public UISprite		Sprite_Message_BGL; 
	public UISprite		Sprite_Message_BGR; 
	public UILabel		Lbl_Message; 
	public UILabel		Lbl_Name; 
	public UIScrollBar	ScrollBar; 
	public UISprite		Background; 
	public UIEventListener	Background_UIEventListener; 
	public UISprite		Foreground; 
	public UIEventListener	Foreground_UIEventListener; 
	public UISprite		Sprite_BG; 
	public UISprite		Sprite_BBG; 
	public UIButtonDelegate	Sprite_BBG_UIButtonDelegate; 
	public UIPanel		Pnl_Guild; 
	public UIButtonDelegate	Pnl_GuildDelegate; 
	public UISprite		Sprite_OPG_Bbg; 
	public UIButton	Btn_OPG_Apply; 
	public UIButtonDelegate	Btn_OPG_Apply_UIButtonDelegate; 
	public UISprite		Sprite_O_A_Bg; 
	public UILabel		Lbl_O_A_Apply; 
	public UILabel		Lbl_OPG_Name; 
	public UILabel		Lbl_OPG_Intro; 
	public UISprite		Sprite_OPG_line1; 
	public UISprite		Sprite_OPG_back; 
	public UIButtonDelegate	Sprite_OPG_backDelegate; 
	public UISprite		Sprite_OPG_people; 
	public UILabel		Lbl_OPG_people; 
	public UISprite		Sprite_OPG_Bg; 
	public UISprite		Sprite_OPG_f1; 
	public UISprite		Sprite_OPG_f2; 
	public UISprite		Sprite_OPG_line2; 
	public UIPanel		Pnl_TalkRender; 
	public TweenAlpha	Pnl_TalkRenderTweenAlpha; 
	public UILabel		Lbl_TalkRender; 
	public UIPanel		Pnl_ChgChannel; 
	public UIButtonDelegate	Pnl_ChgChannelDelegate; 
	public UIButtonDelegate	Btn_CC01Delegate; 
	public UIButtonDelegate	Btn_CC02Delegate; 
	public UIButtonDelegate	Btn_CC03Delegate; 
	public UILabel		Lbl_CC_Title; 
	public UISprite		Sprite_OPG_GuildLv_0; 
	public UILabel		Lbl_OPG_GuildLv; 
	public UILabel		Lbl_OPG_Contribution; 


	/// <summary>
	/// Walks every MonoBehaviour under this object, inactive ones included, and routes each one to
	/// a field by its GameObject name. Where one object carries two wanted components, for example
	/// Pnl_Guild with a UIPanel and a UIButtonDelegate, the type tests decide which field it fills.
	/// Must run before Init, which uses these fields directly.
	/// </summary>
	void StartComponentLinks ()
	{
		foreach( var obj in this.gameObject.GetComponentsInChildren<MonoBehaviour>(true) )
		{
			switch( obj.gameObject.name )
			{
									case "Btn_Tab01":
						Btn_Tab01Delegate = obj as UIButtonDelegate;
						break;

									case "Lbl_Tab01":
						Lbl_Tab01 = obj as UILabel;
						break;

									case "Sprite_Tab01":
						Sprite_Tab01 = obj as UISprite;
						break;

									case "Btn_Tab02":
						Btn_Tab02Delegate = obj as UIButtonDelegate;
						break;

									case "Lbl_Tab02":
						Lbl_Tab02 = obj as UILabel;
						break;

									case "Sprite_Tab02":
						Sprite_Tab02 = obj as UISprite;
						break;

									case "Btn_Tab03":
						if( obj is UIButtonDelegate )
						{
							Btn_Tab03Delegate = obj as UIButtonDelegate;
						}
						break;

									case "Lbl_Tab03":
						Lbl_Tab03 = obj as UILabel;
						break;

									case "Btn_ChangeChatKind":
						if( obj is UIButtonDelegate )
						{
							Btn_ChangeChatKindDelegate = obj as UIButtonDelegate;
						}
						break;

									// This object carries both the send button's sprite and its
									// click delegate.
									case "Sprite_SpeakBG":
						if( obj is UISprite )
						{
							Sprite_SpeakBG = obj as UISprite;
						}
						else if ( obj is UIButtonDelegate )
						{
							Sprite_SpeakBG_Delegate = obj as UIButtonDelegate;
						}
						break;

									case "Sprite_SpeakDia":
						Sprite_SpeakDia = obj as UISprite;
						break;

									case "Lbl_SpeakDiaNums":
						Lbl_SpeakDiaNums = obj as UILabel;
						break;

									case "Sprite_CCK":
						Sprite_CCK = obj as UISprite;
						break;

									case "Sprite_Speak_bg01":
						Sprite_Speak_bg01 = obj as UISprite;
						break;

									case "Sprite_Speak_bg02":
						// The object named Sprite_Speak_bg02 supplies both the input background
						// sprite and the chat input itself.
						if( obj is UISprite )
						{
							Sprite_Speak_bg02 = obj as UISprite;
						}
						else if ( obj is UIInput ){
						Input_ChatMsg = obj as UIInput;
						}
						break;

									case "Lbl_TypeMsg":
						Lbl_TypeMsg = obj as UILabel;
						break;

									case "Btn_Active":
						if( obj is UIButtonDelegate )
						{
							Btn_Active_UIButtonDelegate = obj as UIButtonDelegate;
						}
						break;

									case "Sprite_BG02":
						Sprite_BG02 = obj as UISprite;
						break;

									case "Sprite_BG03":
						Sprite_BG03 = obj as UISprite;
						break;

									case "Sprite_STBG":
						Sprite_STBG = obj as UISprite;
						break;

									case "Btn_ViewCity":
						if( obj is UIButtonDelegate )
						{
							Btn_ViewCity_UIButtonDelegate = obj as UIButtonDelegate;
						}
						break;

									case "Lbl_VC":
						Lbl_VC = obj as UILabel;
						break;

									case "Sprite_VC":
						Sprite_VC = obj as UISprite;
						break;

									case "Btn_ViewGuild":
						if( obj is UIButtonDelegate )
						{
							Btn_ViewGuild_UIButtonDelegate = obj as UIButtonDelegate;
						}
						break;

									case "Lbl_VG":
						Lbl_VG = obj as UILabel;
						break;

									case "Sprite_VG":
						Sprite_VG = obj as UISprite;
						break;

									case "Btn_Partner":
						if( obj is UIButtonDelegate )
						{
							Btn_Partner_UIButtonDelegate = obj as UIButtonDelegate;
						}
						break;

									case "Lbl_VP":
						Lbl_VP = obj as UILabel;
						break;

									case "Sprite_VP":
						Sprite_VP = obj as UISprite;
						break;

									case "Pnl_Msg":
						if( obj is UIPanel )
						{
							Pnl_Msg = obj as UIPanel;
						}
						break;

									// This object holds the prototype bubble's click delegate and
									// its draggable panel component.
									case "Btn_MessageBG":
						if( obj is UIButtonDelegate )
						{
							Btn_MessageBGDelegate = obj as UIButtonDelegate;
						}
						else if ( obj is UIDraggablePanel ){
						Btn_MessageDraggablePanel = obj as UIDraggablePanel;
						}
						break;

									case "Sprite_Message_BGL":
						Sprite_Message_BGL = obj as UISprite;
						break;

									case "Sprite_Message_BGR":
						Sprite_Message_BGR = obj as UISprite;
						break;

									case "Lbl_Message":
						Lbl_Message = obj as UILabel;
						break;

									case "Lbl_Name":
						Lbl_Name = obj as UILabel;
						break;

									case "ScrollBar":
						ScrollBar = obj as UIScrollBar;
						break;

									// Scroll bar parts. Init later rewrites the z centres of their
									// colliders.
									case "Background":
						if( obj is UISprite )
						{
							Background = obj as UISprite;
						}
						if( obj is UIEventListener )
						{
							Background_UIEventListener = obj as UIEventListener;
						}
						break;

									case "Foreground":
						if( obj is UISprite )
						{
							Foreground = obj as UISprite;
						}
						if( obj is UIEventListener )
						{
							Foreground_UIEventListener = obj as UIEventListener;
						}
						break;

									case "Sprite_BG":
						Sprite_BG = obj as UISprite;
						break;

									case "Sprite_BBG":
						if( obj is UISprite )
						{
							Sprite_BBG = obj as UISprite;
						}
						else if ( obj is UIButtonDelegate )
						{
							Sprite_BBG_UIButtonDelegate = obj as UIButtonDelegate;
						}
						break;

									case "Pnl_Guild":
						if( obj is UIPanel )
						{
							Pnl_Guild = obj as UIPanel;
						}
						else if ( obj is UIButtonDelegate )
						{
							Pnl_GuildDelegate = obj as UIButtonDelegate;
						}
						break;

									case "Sprite_OPG_Bbg":
						Sprite_OPG_Bbg = obj as UISprite;
						break;

									case "Btn_OPG_Apply":
						if( obj is UIButton )
						{
							Btn_OPG_Apply = obj as UIButton;
						}
						else if ( obj is UIButtonDelegate )
						{
							Btn_OPG_Apply_UIButtonDelegate = obj as UIButtonDelegate;
						}
						break;

									case "Sprite_O_A_Bg":
						Sprite_O_A_Bg = obj as UISprite;
						break;

									case "Lbl_O_A_Apply":
						Lbl_O_A_Apply = obj as UILabel;
						break;

									case "Lbl_OPG_Name":
						Lbl_OPG_Name = obj as UILabel;
						break;

									case "Lbl_OPG_Intro":
						Lbl_OPG_Intro = obj as UILabel;
						break;

									case "Sprite_OPG_line1":
						Sprite_OPG_line1 = obj as UISprite;
						break;

									case "Sprite_OPG_back":
						if( obj is UISprite )
						{
							Sprite_OPG_back = obj as UISprite;
						}
						else if ( obj is UIButtonDelegate )
						{
							Sprite_OPG_backDelegate = obj as UIButtonDelegate;
						}
						break;

									case "Sprite_OPG_people":
						Sprite_OPG_people = obj as UISprite;
						break;

									case "Lbl_OPG_people":
						Lbl_OPG_people = obj as UILabel;
						break;

									case "Sprite_OPG_Bg":
						Sprite_OPG_Bg = obj as UISprite;
						break;

									case "Sprite_OPG_f1":
						Sprite_OPG_f1 = obj as UISprite;
						break;

									case "Sprite_OPG_f2":
						Sprite_OPG_f2 = obj as UISprite;
						break;

									case "Sprite_OPG_line2":
						Sprite_OPG_line2 = obj as UISprite;
						break;

									case "Pnl_TalkRender":
						if( obj is UIPanel )
						{
							Pnl_TalkRender = obj as UIPanel;
						}
						else if ( obj is TweenAlpha ){
						Pnl_TalkRenderTweenAlpha = obj as TweenAlpha;
						}
						break;

									case "Lbl_TalkRender":
						Lbl_TalkRender = obj as UILabel;
						break;

									case "Pnl_ChgChannel":
						if( obj is UIPanel )
						{
							Pnl_ChgChannel = obj as UIPanel;
						}
						else if ( obj is UIButtonDelegate )
						{
							Pnl_ChgChannelDelegate = obj as UIButtonDelegate;
						}
						break;

									case "Btn_CC01":
						if( obj is UIButtonDelegate )
						{
							Btn_CC01Delegate = obj as UIButtonDelegate;
						}
						break;

									case "Btn_CC02":
						if( obj is UIButtonDelegate )
						{
							Btn_CC02Delegate = obj as UIButtonDelegate;
						}
						break;

									case "Btn_CC03":
						if( obj is UIButtonDelegate )
						{
							Btn_CC03Delegate = obj as UIButtonDelegate;
						}
						break;

									case "Lbl_CC_Title":
						if( obj is UILabel )
						{
							Lbl_CC_Title = obj as UILabel;
						}
						break;

									case "Sprite_OPG_GuildLv_0":
						if( obj is UISprite )
						{
							Sprite_OPG_GuildLv_0 = obj as UISprite;
						}
						break;

									case "Lbl_OPG_GuildLv":
						if( obj is UILabel )
						{
							Lbl_OPG_GuildLv = obj as UILabel;
						}
						break;

									case "Lbl_OPG_Contribution":
						if( obj is UILabel )
						{
							Lbl_OPG_Contribution = obj as UILabel;
						}
						break;

							}
		}
	}
	

	/// <summary>
	/// The values double as indexes into ChannelAy and as tab Tags, so Global must stay 0 and Guild
	/// 1 to match the array order.
	/// </summary>
	public enum ChatKind
	{
		Global,
		Guild
	}

	/// <summary>
	/// Stored in the Tag of the three ViewUI buttons and switched on in OnRightBtnClick.
	/// </summary>
	private enum RightBtnKind
	{
		ViewCity,
		ViewGuild,
		Partner
	}

	/// <summary>
	/// Indexes NameColor1Ay and NameColor2Ay, so its order must match those arrays entry for entry.
	/// </summary>
	public enum Name_Color
	{
		None,
		KakaoTalk,
		Guild
	}

	/// <summary>
	/// SetupChatObj shifts the value left by one to reach a left/right pair in BGColorAy, and
	/// OnCCK_Click casts the send button Tag to it. Cerulean also turns off custom side colours,
	/// text colour, decorations and crowns.
	/// </summary>
	public enum BG_Color
	{
		Gray_01,
		Gray_02,
		Cerulean
	}

	/// <summary>
	/// Fill colour for the local player's own name. Dividing by 255 turns byte channel values into
	/// Unity's 0–1 range.
	/// </summary>
	private Color SelfColor = new Color(255f, 147f, 64f, 255f) / 255f;

	/// <summary>
	/// Name fill colours, indexed by Name_Color.
	/// </summary>
	private Color[] NameColor1Ay = new Color[]
	{
		Color.white,
		new Color(255f, 242f, 64f, 255f) / 255f,
		new Color(82f, 226f, 255f, 255f) / 255f
	};
	/// <summary>
	/// Name outline colours, indexed by Name_Color; these are used for every speaker, the player
	/// included.
	/// </summary>
	private Color[] NameColor2Ay = new Color[]
	{
		Color.black,
		new Color(56f, 5f, 5f, 255f) / 255f,
		new Color(5f, 7f, 56f, 255f) / 255f
	};

	/// <summary>
	/// Three left/right pairs, one per BG_Color: entries 2n and 2n+1 belong to value n. For
	/// example, Cerulean (2) uses entries 4 and 5.
	/// </summary>
	private Color[] BGColorAy = new Color[]
	{
		new Color(227f, 226f, 217f, 255f) / 255f,
		new Color(162f, 157f, 154f, 255f) / 255f,

		new Color(168f, 165f, 157f, 255f) / 255f,
		new Color(127f, 122f, 119f, 255f) / 255f,

		new Color(9f, 155f, 151f, 255f) / 255f,
		new Color(33f, 112f, 116f, 255f) / 255f,
	};

	/// <summary>
	/// Entries 0 and 1 colour the Global tab when selected and unselected. Entries 2 and 3 colour
	/// the Guild tab when selected and unselected, as RefreshChatContent applies them.
	/// </summary>
	private Color[] TabColorAy = new Color[]
	{
		new Color(255f, 242f, 64f, 255f) / 255f,
		new Color(129f, 121f, 3f, 255f) / 255f,

		new Color(82f, 226f, 255f, 255f) / 255f,
		new Color(50f, 144f, 163f, 255f) / 255f
	};

        /// <summary>
        /// Chosen by ChatInfo.LeftColor minus one and clamped to the array. A value of 0 or less
        /// keeps the BGColorAy default instead.
        /// </summary>
        public static readonly Color[] LeftColorAy = new Color[]
        {
            new Color( 0f, 70f, 120f, 255f )/255f,											// 淺藍
            new Color( 24f, 120f, 0f, 255f )/255f,											// 淺綠

            new Color( 255f, 219f, 126f, 255f )/255f,									// 淺橘
            new Color( 255f, 255f, 255f, 255f )/255f,									// 白

            new Color( 109f, 0f, 5f, 255f )/255f,											// 深紅
            new Color( 70f, 3f, 152f, 255f )/255f,											// 深紫

            new Color( 163f, 255f, 224f, 255f )/255f,										// 淺綠
            new Color( 49f, 152f, 238f, 255f )/255f,										// 淺藍

            new Color( 238f, 170f, 49f, 255f )/255f,										// 橘
            new Color( 173f, 238f, 49f, 255f )/255f,										// 青綠
        };

        /// <summary>
        /// Same one-based, clamped lookup as LeftColorAy, for the right half of the bubble, driven
        /// by ChatInfo.RightColor.
        /// </summary>
        public static readonly Color[] RightColorAy = new Color[]
        {
            new Color( 49f, 152f, 238f, 255f )/255f,										// 淺藍
            new Color( 173f, 238f, 49f, 255f )/255f,										// 青綠

            new Color( 240f, 97f, 19f, 255f )/255f,											// 深橘
            new Color( 255f, 255f, 255f, 255f )/255f,									// 白

            new Color( 249f, 84f, 66f, 255f )/255f,											// 淺紅
            new Color( 225f, 22f, 22f, 255f )/255f,											// 深紅

            new Color( 212f, 255f, 114f, 255f )/255f,										// 黃綠
            new Color( 255f, 246f, 126f, 255f )/255f,										// 黃

            new Color( 19f, 66f, 0f, 255f )/255f,											// 深綠
            new Color( 255f, 172f, 184f, 255f )/255f,										// 淺紅
        };
        // 灰階-TEXT
        public static readonly Color[] TextColorAy = new Color[]
        {
            new Color( 255f, 232f, 101f, 255f )/255f,										// 淺黃
            new Color( 255f, 255f, 255f, 255f )/255f,										// 白

            new Color( 39f, 190f, 2f, 255f )/255f,											// 深綠
            new Color( 116f, 0f, 0f, 255f )/255f,											// 深紅

            new Color( 120f, 255f, 244f, 255f )/255f,									// 淺阿
            new Color( 0f, 36f, 86f, 255f )/255f,											// 深藍

            new Color( 255f, 163f, 163f, 255f )/255f,									// 淡紅
            new Color( 111f, 29f, 129f, 255f )/255f,										// 深紫

            new Color( 0f, 138f, 184f, 255f )/255f,										// 深藍
            new Color( 146f, 64f, 0f, 255f )/255f,										// 深橘
        };

        #region 外部用於記錄間距的參數

        /// <summary>
        /// Y of the first message slot in every channel. ChannelInfo.Reset and RefreshChatContent
        /// restart the layout cursor here, and each placed message moves it down by its bubble
        /// height.
        /// </summary>
        public static float DefaultMsgY = 247f;

        #endregion

        #region ChatObj

        /// <summary>
        /// Wraps one pooled clone of the message prototype. SetupChatObj calls Init with a ChatInfo
        /// each time the slot is reused and then applies colours and decorations, so the child
        /// widget lookups repeat on every reuse.
        /// </summary>
        public class ChatObj
		{
			public GameObject Obj;
			private UILabel tmpLbl_Name;
			private UILabel tmpLbl_Message;
			private UISprite tmpSprite_Message_BGL;
			private UISprite tmpSprite_Message_BGR;
			private UIButtonDelegate tmpBtn_MessageBGDelegate;

			private GameObject[] Deco1 = new GameObject[ 3 ];
			private GameObject[] Deco2 = new GameObject[ 3 ];

			private UISprite tmpSprite_Crown_Crown;
			private UISprite tmpSprite_Crown_Flower;
			private UISprite tmpSprite_Crown_Star01;
			private UISprite tmpSprite_Crown_Star02;
			private GameObject CrownRoot;

			/// <summary>
			/// Copied from the ChatInfo in Init and handed to CurClickMsgRoleInfo when the bubble
			/// is clicked.
			/// </summary>
			private int _RoleID;
			private int _GuildID;
			/// <summary>
			/// Handles a click on a bubble. The player's own lines are ignored, and a click while
			/// the popup is open just closes it. Otherwise it records the speaker in the shared
			/// CurClickMsgRoleInfo, decides which popup buttons are usable and opens ViewUI next to
			/// this bubble.
			/// </summary>
			private void OnMsgClick( object sender, object e )
			{
				if( _RoleID == Main.SaveData.PlayerID )
					return;
				if( Main.UIManager.UIChat.ViewUI.activeInHierarchy )
				{
					GlobalFunction.SetActiveCarefully( Main.UIManager.UIChat.ViewUI, false );
					return;
				}
				Main.UIManager.UIChat.CurClickMsgRoleInfo.RoleID = _RoleID;
				Main.UIManager.UIChat.CurClickMsgRoleInfo.GuildID = _GuildID;

				// A guild ID of 0 means the speaker has no guild, so the view-guild button is
				// disabled and greyed.
				SetViewGuildButtonActive(_GuildID != 0);
				bool bActive = true;
				// The partner button stays enabled only if three things hold: beginner step 36 has
				// passed, the alliance has fewer members than parameter 108's N1, and the speaker
				// is not found in AllianceMember. Entries with MemberID 0, 39 or 40 are skipped,
				// and an empty member list leaves the button enabled.
				if (Main.SaveData.Beginer.Pass(36))
				{
					if (Main.SaveData.Mail.Alliance.MemberCount < Main.TableManager.GetParm(108).N1)
					{
						//依次查看是否在對方的聯盟成員列表中
						for (int i = 0; i < Main.SaveData.Mail.AllianceMember.Length; i++)
						{
							if (Main.SaveData.Mail.AllianceMember[i].MemberID == 0)
								continue;

							if (Main.SaveData.Mail.AllianceMember[i].MemberID == 39)
								continue;

							if (Main.SaveData.Mail.AllianceMember[i].MemberID == 40)
								continue;

							if (Main.UIManager.UIChat.CurClickMsgRoleInfo.RoleID != Main.SaveData.Mail.AllianceMember[i].MemberID)
							{
								bActive = true;
							}
							else
							{
								bActive = false;
								break;
							}
						}
					}
					else
					{
						bActive = false;
					}
				}
				else
				{
					bActive = false;
				}
				SetPartnerButtonActive(bActive);

				// Places the popup at the bubble's middle, shifted by how far the clip region has
				// scrolled. Example: a bubble at y 247 with BG_Height 45 and clipRange.y of -100
				// gives 247 - 22.5 + 100 = 324.5.
				Main.UIManager.UIChat.ViewUI.transform.localPosition = new Vector3( 0, Obj.transform.localPosition.y - ( BG_Height / 2f ) + Mathf.Abs( Main.UIManager.UIChat.Pnl_Msg.clipRange.y ), 0 );
				
				GlobalFunction.SetActiveCarefully( Main.UIManager.UIChat.ViewUI, true );
			}
			
			/// <summary>
			/// Switching the collider off stops clicks from reaching the button, and the sprite
			/// turns grey; passing true restores white.
			/// </summary>
			private void SetViewGuildButtonActive(bool active)
			{
				Main.UIManager.UIChat.Btn_ViewGuild_UIButtonDelegate.collider.enabled = active;
				Main.UIManager.UIChat.Sprite_VG.color = !active ? UnityEngine.Color.gray : UnityEngine.Color.white;
			}
			
			/// <summary>
			/// Same pattern as SetViewGuildButtonActive, applied to the partner button.
			/// </summary>
			private void SetPartnerButtonActive(bool active)
			{
				Main.UIManager.UIChat.Btn_Partner_UIButtonDelegate.collider.enabled = active;
				Main.UIManager.UIChat.Sprite_VP.color = !active ? UnityEngine.Color.gray : UnityEngine.Color.white;
			}

			/// <summary>
			/// Bubble height used for layout: the left sprite's X scale minus 3. The Msg setter
			/// stores height in X scale, as its collider size swap shows, so 48, 80, 104 and 136
			/// give 45, 77, 101 and 133. Returns 0 before Init has found the sprite.
			/// </summary>
			public float BG_Height
			{
				get
				{
					if( tmpSprite_Message_BGL != null )
					{
						return tmpSprite_Message_BGL.transform.localScale.x - 3f;
					}
					return 0;
				}
			}

			/// <summary>
			/// Re-resolves this clone's widgets by child name, hooks the click handler and finds
			/// the crown root. Only then does it copy the IDs and text from the ChatInfo.
			/// </summary>
			public void Init( ChatInfo info )
			{
				foreach( var obj in Obj.GetComponentsInChildren<MonoBehaviour>(true) )
				{
					switch( obj.gameObject.name )
					{
											case "Lbl_Message":
							tmpLbl_Message = obj as UILabel;
							break;

											case "Lbl_Name":
							tmpLbl_Name = obj as UILabel;
							break;

											case "Sprite_Message_BGL":
							tmpSprite_Message_BGL = obj as UISprite;
							break;

											case "Sprite_Message_BGR":
							tmpSprite_Message_BGR = obj as UISprite;
							break;

											case "Btn_MessageBG":
							if( obj is UIButtonDelegate )
							{
								tmpBtn_MessageBGDelegate = obj as UIButtonDelegate;
							}
							break;

											case "Sprite_Crown_Crown":
							tmpSprite_Crown_Crown = obj as UISprite;
							break;

											case "Sprite_Crown_Flower":
							tmpSprite_Crown_Flower = obj as UISprite;
							break;

											case "Sprite_Crown_Star01":
							tmpSprite_Crown_Star01 = obj as UISprite;
							break;

											case "Sprite_Crown_Star02":
							tmpSprite_Crown_Star02 = obj as UISprite;
							break;

											case "Sprite_1st01_Cloud":
							// Each deco entry stores the parent of the named sprite, so toggling
							// it shows or hides that whole decoration group.
							Deco1[ 0 ] = obj.transform.parent.gameObject;
							break;

											case "Sprite_2nd01_Circle01":
							Deco1[ 1 ] = obj.transform.parent.gameObject;
							break;

											case "Sprite_3rd01_Star01":
							Deco1[ 2 ] = obj.transform.parent.gameObject;
							break;

											case "Sprite_1st02_Flower":
							Deco2[ 0 ] = obj.transform.parent.gameObject;
							break;

											case "Sprite_2nd02_RStar01":
							Deco2[ 1 ] = obj.transform.parent.gameObject;
							break;

											case "Sprite_3rd02_Pluse01":
							Deco2[ 2 ] = obj.transform.parent.gameObject;
							break;

									}
				}

					#region 名字註冊點下事件

					// The handler is assigned with =, so repeated Init on a reused slot leaves
					// this single handler in place.
					tmpBtn_MessageBGDelegate.OnClick_Event = OnMsgClick;

					#endregion

					#region 皇冠

					// CrownRoot is the crown sprite's parent; SetupDecoCrown hides the whole crown
					// group through it.
					CrownRoot = tmpSprite_Crown_Crown.cachedTransform.parent.gameObject;

					#endregion

					_RoleID = info.RoleID;
				_GuildID = info.GuildID;
				
				// RoleName must be set before Msg, because the Msg setter builds the label text
				// from RoleName.
				RoleName = info.Name;
				Msg = info.Msg;
			}

			public string RoleName
			{
				get
				{
					return tmpLbl_Name.text;
				}
				set
				{
					tmpLbl_Name.text = value;
				}
			}
			
			/// <summary>
			/// The setter writes "name：message" into the label, reads the rendered line count from
			/// relativeSize.y and picks one of four fixed bubble layouts. Four or more lines all
			/// share the tallest layout.
			/// </summary>
			public string Msg
			{
				get
				{
					return tmpLbl_Message.text;
				}
				set
				{
					string sFormat = "{0}：{1}";
					tmpLbl_Message.text = string.Format( sFormat, RoleName, value );


					// The cast truncates, so a relativeSize.y of 2.0 selects layout 2. Any value
					// under 1 falls through to the default, tallest layout.
					int LineCnt = ( int )tmpLbl_Message.relativeSize.y;
					switch( LineCnt )
					{
						case 1:
							{
								tmpSprite_Message_BGL.gameObject.transform.localPosition = new Vector3( 40f, 45f, -1f );
								tmpSprite_Message_BGL.gameObject.transform.localScale = new Vector3( 48f, 440f, 1f );

								tmpSprite_Message_BGR.gameObject.transform.localPosition = new Vector3( 40f, 45f, -1f );
								tmpSprite_Message_BGR.gameObject.transform.localScale = new Vector3( 48f, 440f, 1f );

                                tmpSprite_Message_BGL.transform.parent.GetComponent<BoxCollider>().center = new Vector3( 38, 43, -22 );
							}
							break;
						case 2:
							{
								tmpSprite_Message_BGL.gameObject.transform.localPosition = new Vector3( 40f, 30f, -1f );
								tmpSprite_Message_BGL.gameObject.transform.localScale = new Vector3( 80f, 440f, 1f );
								
								tmpSprite_Message_BGR.gameObject.transform.localPosition = new Vector3( 40f, 30f, -1f );
								tmpSprite_Message_BGR.gameObject.transform.localScale = new Vector3( 80f, 440f, 1f );

                                tmpSprite_Message_BGL.transform.parent.GetComponent<BoxCollider>().center = new Vector3( 38, 27.5f, -22 );
							}
							break;
						case 3:
							{
								tmpSprite_Message_BGL.gameObject.transform.localPosition = new Vector3( 40f, 18f, -1f );
								tmpSprite_Message_BGL.gameObject.transform.localScale = new Vector3( 104f, 440f, 1f );
								
								tmpSprite_Message_BGR.gameObject.transform.localPosition = new Vector3( 40f, 18f, -1f );
								tmpSprite_Message_BGR.gameObject.transform.localScale = new Vector3( 104f, 440f, 1f );

                                tmpSprite_Message_BGL.transform.parent.GetComponent<BoxCollider>().center = new Vector3( 38, 17.33f, -22 );
							}
							break;
						default:
							{
								tmpSprite_Message_BGL.gameObject.transform.localPosition = new Vector3( 40f, 2f, -1f );
								tmpSprite_Message_BGL.gameObject.transform.localScale = new Vector3( 136f, 440f, 1f );
								
								tmpSprite_Message_BGR.gameObject.transform.localPosition = new Vector3( 40f, 2f, -1f );
								tmpSprite_Message_BGR.gameObject.transform.localScale = new Vector3( 136f, 440f, 1f );

                                tmpSprite_Message_BGL.transform.parent.GetComponent<BoxCollider>().center = new Vector3( 38, 0.31f, -22 );
							}
							break;
					}

					// The collider's width comes from the sprite's Y scale and its height from the
					// X scale, so a one-line bubble gets a 440 by 48 click area.
					tmpSprite_Message_BGL.transform.parent.GetComponent<BoxCollider>().size = new Vector3( tmpSprite_Message_BGL.gameObject.transform.localScale.y, tmpSprite_Message_BGL.gameObject.transform.localScale.x, 1f );
				}
			}

			public Color MsgColor
			{
				get
				{
					return tmpLbl_Message.color;
				}
				set
				{
					tmpLbl_Message.color = value;
				}
			}

			public void ChgBG( Color BGL, Color BGR )
			{
				tmpSprite_Message_BGL.color = BGL;
				tmpSprite_Message_BGR.color = BGR;
			}

			/// <summary>
			/// Lets SetupChatObj read back the BGColorAy defaults before it overrides only the
			/// sides that have a custom colour.
			/// </summary>
			public void GetBGColor( out Color BGL, out Color BGR )
			{
				BGL = tmpSprite_Message_BGL.color;
				BGR = tmpSprite_Message_BGR.color;
			}

			/// <summary>
			/// ColorInside is the label's fill colour; ColorOutside is its effect colour.
			/// </summary>
			public void ChgNameColor( Color ColorInside, Color ColorOutside )
			{
				tmpLbl_Name.color = ColorInside;
				tmpLbl_Name.effectColor = ColorOutside;
			}

			/// <summary>
			/// Cerulean bubbles hide every decoration and the crown. Otherwise, entries 0 to 2 of
			/// Flag_Deco1 and Flag_Deco2 each switch one decoration group, as read through
			/// GetBitsBoolean. Flag_Crown shows at most one crown, checking entry 0 first, then 1,
			/// then 2.
			/// </summary>
			public void SetupDecoCrown( ChatInfo chatInfo )
			{

				if( chatInfo.BGColor == BG_Color.Cerulean )
				{
					for( int i = 0; i < 3; i++ )
					{
						GlobalFunction.SetActiveCarefully( Deco1[ i ], false );
						GlobalFunction.SetActiveCarefully( Deco2[ i ], false );
					}

					GlobalFunction.SetActiveCarefully( CrownRoot, false );
					return;
				}

				bool[] B_Deco1 = new bool[ 3 ];
				for( int i = 0; i < 3; i++ )
				{
					B_Deco1[ i ] = GlobalFunction.GetBitsBoolean( chatInfo.Flag_Deco1, ( byte )i );
				}

				bool[] B_Deco2 = new bool[ 3 ];
				for( int i = 0; i < 3; i++ )
				{
					B_Deco2[ i ] = GlobalFunction.GetBitsBoolean( chatInfo.Flag_Deco2, ( byte )i );
				}

				bool[] B_Crown = new bool[ 3 ];
				for( int i = 0; i < 3; i++ )
				{
					B_Crown[ i ] = GlobalFunction.GetBitsBoolean( chatInfo.Flag_Crown, ( byte )i );
				}

				for( int i = 0; i < 3; i++ )
				{
					GlobalFunction.SetActiveCarefully( Deco1[ i ], B_Deco1[ i ] );
					GlobalFunction.SetActiveCarefully( Deco2[ i ], B_Deco2[ i ] );
				}


				// Only the first set crown entry applies. With entries 1 and 2 both set, the
				// ICON_026 branch runs: stars shown, flower hidden.
				if( B_Crown[ 0 ] )
				{
					// 黃金皇冠
					GlobalFunction.SetActiveCarefully( CrownRoot, true );

					GlobalFunction.SetSprite( tmpSprite_Crown_Crown, "ICON_025", string.Empty );
					GlobalFunction.SetActiveCarefully( tmpSprite_Crown_Flower.cachedGameObject, true );
					GlobalFunction.SetActiveCarefully( tmpSprite_Crown_Star01.cachedGameObject, true );
					GlobalFunction.SetActiveCarefully( tmpSprite_Crown_Star02.cachedGameObject, true );
				}
				else if( B_Crown[ 1 ] )
				{
					// 銀皇冠
					GlobalFunction.SetActiveCarefully( CrownRoot, true );

					GlobalFunction.SetSprite( tmpSprite_Crown_Crown, "ICON_026", string.Empty );
					GlobalFunction.SetActiveCarefully( tmpSprite_Crown_Flower.cachedGameObject, false );
					GlobalFunction.SetActiveCarefully( tmpSprite_Crown_Star01.cachedGameObject, true );
					GlobalFunction.SetActiveCarefully( tmpSprite_Crown_Star02.cachedGameObject, true );
				}
				else if( B_Crown[ 2 ] )
				{
					// 銅皇冠
					GlobalFunction.SetActiveCarefully( CrownRoot, true );
					GlobalFunction.SetSprite( tmpSprite_Crown_Crown, "ICON_027", string.Empty );
					GlobalFunction.SetActiveCarefully( tmpSprite_Crown_Flower.cachedGameObject, false );
					GlobalFunction.SetActiveCarefully( tmpSprite_Crown_Star01.cachedGameObject, false );
					GlobalFunction.SetActiveCarefully( tmpSprite_Crown_Star02.cachedGameObject, false );
				}
				else
				{
					GlobalFunction.SetActiveCarefully( CrownRoot, false );
				}
			}
		}

		#endregion

		#region ChannelInfo

		/// <summary>
		/// Per-channel state that is kept while the other channel is on screen. It holds the
		/// message history (capped at MaxMsgCount by AddChatMsg), a running message counter, the
		/// layout cursor and a one-time auto-scroll flag.
		/// </summary>
		private class ChannelInfo
		{
			public List< ChatInfo > ChatMsgList;
			/// <summary>
			/// Counts every message added since the last Reset, not the list size, so it keeps
			/// rising after old entries are dropped. Its parity drives the alternating grey
			/// backgrounds.
			/// </summary>
			public int ChatCount;
			public ChatKind Chat_Kind;
			public float NextMsgY;										// 紀錄下一個聊天訊息的Y座標
			/// <summary>
			/// Set the first time the layout passes y -338, so SetupChatObj's one-time jump to the
			/// bottom happens only once per Reset.
			/// </summary>
			public bool bFirstTimeAutoDrag;								// 記網路來的封包到達後，檢查欄位是否到達畫面底部

			public ChannelInfo( ChatKind tmpKind )
			{
				ChatMsgList = new List< ChatInfo >();
				Chat_Kind = tmpKind;
				Reset();
			}

			/// <summary>
			/// Empties the history and restarts the counter and the layout cursor. Pooled objects
			/// are not touched here; RefreshChatContent hides them.
			/// </summary>
			public void Reset()
			{
				ChatMsgList.Clear();
				ChatCount = 0;
				NextMsgY = UI_Chat.DefaultMsgY;
				bFirstTimeAutoDrag = false;
			}
		}

		#endregion

		#region CharNet_Friend

		/// <summary>
		/// Holds friend data for a pending city visit. TweenPositionOver treats a non-zero LV as a
		/// pending visit and clears LV after use.
		/// </summary>
		public class CharNet_Friend
		{
			public RNet_Friend tmpRNet_Friend;
			public ushort DLV;
			public int Points;
			public ushort LV;
			public string Name;
		}

		#endregion

		/// <summary>
		/// A value type: copies of it are stored in the channel lists and in CurClickMsgRoleInfo,
		/// so editing one copy does not change another.
		/// </summary>
		public struct ChatInfo
		{
			public string Name;
			public Name_Color NameColor;
			public string Msg;
			public int RoleID;
			public int GuildID;

			/// <summary>
			/// One-based position taken from ChannelInfo.ChatCount. When no background colour was
			/// requested, its parity picks Gray_01 for odd values and Gray_02 for even ones.
			/// </summary>
			public int ChatIdx;
			public BG_Color BGColor;
			/// <summary>
			/// One-based indexes into LeftColorAy, RightColorAy and TextColorAy; 0 or less means
			/// use the default.
			/// </summary>
			public int LeftColor;
			public int RightColor;
			public int TextColor;

			//以位元標示要套用哪些Deco圖
			public byte Flag_Deco1;

			//以位元標示要套用哪些Deco圖
			public byte Flag_Deco2;

			//以位元標示要套用哪些皇冠圖
			public byte Flag_Crown;
		}

		/// <summary>
		/// Copied from the prototype label in Init, before anything recolours it. Used for plain
		/// messages and for Cerulean bubbles.
		/// </summary>
		private Color DEFAULT_TEXT_COLOR;

		/// <summary>
		/// Popup holding the view-city, view-guild and partner buttons. It is found as the parent
		/// of Sprite_STBG, and every ChatObj reaches it through Main.UIManager.UIChat.
		/// </summary>
		public GameObject ViewUI;

		public UI_Chat.CharNet_Friend VisitCityMapData = new UI_Chat.CharNet_Friend();
		
		private GameObject MsgPrototype;
		/// <summary>
		/// Caps each channel's history and also sets the pool size. The pool must have at least as
		/// many slots as a channel can hold, because message i of the shown channel always goes
		/// into slot i.
		/// </summary>
		private int MaxMsgCount = 50;

		/// <summary>
		/// Pool of reusable message objects, shared by both channels.
		/// </summary>
		private List< ChatObj > ChatObjList = new List< ChatObj >();

		private TweenPosition UIChat_TweenPosition;
		/// <summary>
		/// Set when a new message should pull the view to the bottom; FixedUpdate consumes it.
		/// </summary>
		public bool bMoveBottom = false;


		/// <summary>
		/// While this is true, Update counts ChatCD down. tmpCD is the FixedUpdate throttle
		/// interval, and UpdateTime is the next time its body may run.
		/// </summary>
		private bool bCalcChatCD = false;
		/// <summary>
		/// Starting sprite depths of the two tabs. RefreshChatContent gives Tab01's starting depth
		/// to whichever tab is selected.
		/// </summary>
		private int TopChannelTabDeath;
		private int SecondChannelTabDeath;
		private float ChatCD = 0f;
		public float tmpCD = 0.4f;
		private float UpdateTime = 0;


		/// <summary>
		/// Indexed by (int)ChatKind.
		/// </summary>
		private UI_Chat.ChannelInfo[] ChannelAy = new UI_Chat.ChannelInfo[]
        {
            new UI_Chat.ChannelInfo(  UI_Chat.ChatKind.Global ),
            new UI_Chat.ChannelInfo(  UI_Chat.ChatKind.Guild )
        };


		/// <summary>
		/// Within this class it only numbers the pool clones Msg00 to Msg49 while Init fills the
		/// pool.
		/// </summary>
		public int MsgCount = 0;
		
		public ChatKind CurChatKind;

		/// <summary>
		/// Names the next action, not the current state. It starts at Open (the enum default, 0)
		/// while the panel is off screen and becomes Close once OnActiveClick slides the panel in.
		/// Handlers that require Close therefore run only while the panel is shown.
		/// </summary>
		private TP_Kind _TweenPositionKind;
		public TP_Kind TweenPositionKind
		{
			get
			{
				return _TweenPositionKind;
			}
		}

		/// <summary>
		/// Speaker of the last clicked message, written by ChatObj.OnMsgClick and read by the popup
		/// buttons and the guild apply button. Only RoleID and GuildID are filled.
		/// </summary>
		public UI_Chat.ChatInfo CurClickMsgRoleInfo;

		/// <summary>
		/// Scroll value recorded right after a message is added. FixedUpdate waits for the value to
		/// move away from it before snapping to the bottom.
		/// </summary>
		private float LastScrollBarVal;
		
		/// <summary>
		/// True when the scroll value is between 0.95 and 1, meaning the reader is already at the
		/// end of the list.
		/// </summary>
		private bool ScrollBarAutoMove
		{
			get
			{
				if( ScrollBar.scrollValue >= 0.95 && ScrollBar.scrollValue <= 1f )
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Counts how many times the coloured-mode hint has faded in; after three it stays hidden.
		/// </summary>
		private byte CCK_Count;

		private Vector3 O_Pnl_MsgPos;
		private float O_Pnl_MsgCenter_Y;
		
		/// <summary>
		/// Component links must be resolved before Init runs, because Init uses the fields
		/// directly.
		/// </summary>
		void Awake()
		{
			StartComponentLinks();
			Init ();
		}
		
		public void Init()
		{		
			DEFAULT_TEXT_COLOR = Lbl_Message.color;

			ViewUI = Sprite_STBG.transform.parent.gameObject;
			GlobalFunction.SetActiveCarefully( ViewUI, false );

			#region 動畫設定
			// The tween moves the panel from x -460 to x 0. It starts disabled, OnActiveClick
			// drives it, and TweenPositionOver is called on this object when it finishes.
			UIChat_TweenPosition = GlobalFunction.SetTweenPosition( this.gameObject, UITweener.Style.Once, UITweener.Method.EaseIn, 0, 1, new Vector3( -460, 0, -10 ), new Vector3( 0, 0, -10 ) );
			UIChat_TweenPosition.playSpeed = 2f;
			UIChat_TweenPosition.callWhenFinished = "TweenPositionOver";
			UIChat_TweenPosition.eventReceiver = UIChat_TweenPosition.gameObject;
			UIChat_TweenPosition.enabled = false;
			#endregion

			#region 顯示設定
			Lbl_TalkRender.text = "使用有色底版";
			Lbl_CC_Title.text = "選擇頻道";
			Lbl_Tab01.text = "世界";
			Lbl_Tab02.text = "公會";
			#endregion

			#region 註冊點下事件

			// The arrow button and the backdrop both toggle the panel. The backdrop stays hidden
			// until the panel opens.
			Btn_Active_UIButtonDelegate.OnClick_Event = OnActiveClick;
			Sprite_BBG_UIButtonDelegate.OnClick_Event = OnActiveClick;
			GlobalFunction.SetActiveCarefully( Sprite_BBG_UIButtonDelegate.gameObject, false );

			// Each tab's Tag carries the ChatKind value that OnTabClick switches to.
			Btn_Tab01Delegate.OnClick_Event = OnTabClick;
			Btn_Tab01Delegate.Tag = ( int )ChatKind.Global;

			Btn_Tab02Delegate.OnClick_Event = OnTabClick;
			Btn_Tab02Delegate.Tag = ( int )ChatKind.Guild;

			Btn_Tab03Delegate.OnClick_Event = OnWorldChannelTabClick;

			Sprite_SpeakBG_Delegate.OnClick_Event = OnSendSpeakClick;
			Btn_ChangeChatKindDelegate.OnClick_Event = OnCCK_Click;


			Lbl_VC.text = "參觀城市";
			Btn_ViewCity_UIButtonDelegate.OnClick_Event = OnRightBtnClick;
			Btn_ViewCity_UIButtonDelegate.Tag = ( int )RightBtnKind.ViewCity;

			Lbl_VG.text = "參觀公會";
			Btn_ViewGuild_UIButtonDelegate.OnClick_Event = OnRightBtnClick;
			Btn_ViewGuild_UIButtonDelegate.Tag = ( int )RightBtnKind.ViewGuild;

			Btn_Partner_UIButtonDelegate.OnClick_Event = OnRightBtnClick;
			Btn_Partner_UIButtonDelegate.Tag = ( int )RightBtnKind.Partner;

			Lbl_VP.text = "加入研發夥伴";

			Btn_OPG_Apply_UIButtonDelegate.OnClick_Event = OnApplyGuild_Click;
			Pnl_GuildDelegate.OnClick_Event = ClosePnlGuild; 
			Sprite_OPG_backDelegate.OnClick_Event = ClosePnlGuild;

			Lbl_O_A_Apply.text = "申請加入";
			#endregion


			// Turns off inline encoding in the name and message labels, so player text is shown as
			// typed. The pool clones made below copy these settings.
			Lbl_Message.supportEncoding = false;
			Lbl_Name.supportEncoding = false;

			#region 新增原型的聊天項目

			// The prototype is the bubble button's parent. Hiding it before the pool loop means
			// each clone starts hidden until SetupChatObj activates it.
			MsgPrototype = Btn_MessageBGDelegate.transform.parent.gameObject;
			GlobalFunction.SetActiveCarefully( MsgPrototype, false );
			#endregion

			// Starts the panel off screen, matching the tween's starting position.
			this.gameObject.transform.localPosition = new Vector3( -460, 0, 0 );



			// Starts in plain mode, which sets the send button Tag to 0.
			SwitchSendChatBtn( BG_Color.Cerulean );

			// Saved so RefreshChatContent can swap these two depths between the tabs.
			TopChannelTabDeath = Sprite_Tab01.depth;
			SecondChannelTabDeath = Sprite_Tab02.depth;


			Lbl_TypeMsg.text = string.Empty;
			
			// 讓點下聊天訊息背景後，不會直接升到最上層
			Background.GetComponent<BoxCollider>().center = new Vector3( Background.GetComponent<BoxCollider>().center.x, Background.GetComponent<BoxCollider>().center.y, Foreground.GetComponent<BoxCollider>().center.z + 0.1f );

			GlobalFunction.SetActiveCarefully( Pnl_Guild.gameObject, false );
			GlobalFunction.SetActiveCarefully( Pnl_ChgChannel.gameObject, false );

			// Fills the pool once with MaxMsgCount clones; MsgCount runs from 0 to 49 while naming
			// them.
			for( int i = 0; i < MaxMsgCount; i++ )
			{
				ChatObjList.Add( InstantiateChatObj() );
				MsgCount++;
			}

			// The hint starts fully transparent and not animating.
			Pnl_TalkRenderTweenAlpha.enabled = false;
			Pnl_TalkRenderTweenAlpha.alpha = 0f;

			GlobalFunction.SetActiveCarefully( Sprite_OPG_back.gameObject, false );


			// 加強觸碰框戳記用
			BoxCollider MsgClick_Box = Btn_OPG_Apply_UIButtonDelegate.GetComponent<BoxCollider>();
			// Gives the four colliders fixed z centres, from -25 for the Apply button to -22 for
			// the scroll bar foreground, so their order along the view axis no longer depends on
			// scene values.
			MsgClick_Box.center = new Vector3( MsgClick_Box.center.x, MsgClick_Box.center.y, -25f );
			MsgClick_Box = Pnl_GuildDelegate.GetComponent<BoxCollider>();
			MsgClick_Box.center = new Vector3( MsgClick_Box.center.x, MsgClick_Box.center.y, -24f );
			MsgClick_Box = Background.GetComponent<BoxCollider>();
			MsgClick_Box.center = new Vector3( MsgClick_Box.center.x, MsgClick_Box.center.y, -23f );
			MsgClick_Box = Foreground.GetComponent<BoxCollider>();
			MsgClick_Box.center = new Vector3( MsgClick_Box.center.x, MsgClick_Box.center.y, -22f );


			O_Pnl_MsgPos = Pnl_Msg.transform.localPosition;
			O_Pnl_MsgCenter_Y = Pnl_Msg.clipRange.y;

			// The channel tab starts with title entry 0, which GetChannelTitle pairs with channel
			// 8.
			Lbl_Tab03.text = GLOBALCONST.ChatChannelTextAy[ 0 ];

			Pnl_ChgChannelDelegate.OnClick_Event = OnWorldChannelTabClick;
			Btn_CC01Delegate.OnClick_Event = OnChannelChgClick;
			// The channel buttons carry the numbers 8, 1 and 255. OnChannelChgClick stores the
			// chosen one in SaveData.CCN and sends it, and GetChannelTitle and GetCCN map between
			// these numbers and ChatChannelTextAy.
			Btn_CC01Delegate.Tag = 8;
			Btn_CC02Delegate.OnClick_Event = OnChannelChgClick;
			Btn_CC02Delegate.Tag = 1;
			Btn_CC03Delegate.OnClick_Event = OnChannelChgClick;
			Btn_CC03Delegate.Tag = 255;

			GlobalFunction.SetSprite( Sprite_OPG_GuildLv_0, "Main_11", string.Empty );
		}
		
		
		/// <summary>
		/// Closes the channel picker. If the chosen channel differs from SaveData.CCN, it stores
		/// the new one, retitles the tab and sends 021_001 with it. Picking the current channel
		/// only closes the picker.
		/// </summary>
		public void OnChannelChgClick( object sender, object e )
		{
			if( sender == null )
				return;

			UIButtonDelegate tmpBtn = sender as UIButtonDelegate;
			if( tmpBtn == null )
				return;

			Sprite_BBG_UIButtonDelegate.gameObject.GetComponent<BoxCollider>().enabled = true;

			GlobalFunction.SetActiveCarefully( Pnl_ChgChannel.gameObject, false );


			if( Main.SaveData.CCN == tmpBtn.Tag )
				return;

			Main.SaveData.CCN = ( ushort )tmpBtn.Tag;
			Lbl_Tab03.text = GetChannelTitle( Main.SaveData.CCN );

			Main.NetManage.SendMsg_021_001( ( ushort )tmpBtn.Tag );
		}

		/// <summary>
		/// Channel 1 maps to title entry 1 and channel 8 to entry 0. Any other value, 255 included,
		/// maps to entry 2.
		/// </summary>
		public string GetChannelTitle( ushort tmpCCN )
		{
			switch( tmpCCN )
			{
				case 1:
					return GLOBALCONST.ChatChannelTextAy[ 1 ];
				case 8:
					return GLOBALCONST.ChatChannelTextAy[ 0 ];
				default:
					return GLOBALCONST.ChatChannelTextAy[ 2 ];
			}
		}

		/// <summary>
		/// Inverse of GetChannelTitle: any text other than entries 0 and 1, entry 2 included,
		/// yields 255.
		/// </summary>
		public ushort GetCCN( string tmpSt )
		{
			if( tmpSt.Equals( GLOBALCONST.ChatChannelTextAy[ 0 ] ) )
			{
				return 8;
			}
			
			if( tmpSt.Equals( GLOBALCONST.ChatChannelTextAy[ 1 ] ) )
			{
				return 1;
			}

			return 255;
		}

		/// <summary>
		/// Rebuilds the visible list from the current channel's history. It resets the scroll view,
		/// hides the popup, restarts the layout cursor, hides pool slots past the history length
		/// and re-lays each stored message into slot i in order. For example, with 3 guild
		/// messages, slots 0–2 are set up and slots 3–49 hidden. Last, the selected tab is raised
		/// and recoloured.
		/// </summary>
		public void RefreshChatContent()
		{
			Pnl_Msg.transform.localPosition = O_Pnl_MsgPos;

			Pnl_Msg.clipRange = new Vector4( Pnl_Msg.clipRange.x,
				O_Pnl_MsgCenter_Y,
				Pnl_Msg.clipRange.z,
				Pnl_Msg.clipRange.w );

			GlobalFunction.SetActiveCarefully( ViewUI, false );


			
			ChannelAy[ ( int )CurChatKind ].NextMsgY = DefaultMsgY;

			for( int i = ChannelAy[ ( int )CurChatKind ].ChatMsgList.Count; i < ChatObjList.Count; i++ )
			{
				GlobalFunction.SetActiveCarefully( ChatObjList[ i ].Obj, false );
			}
			for( int i = 0; i < ChannelAy[ ( int )CurChatKind ].ChatMsgList.Count; i++ )
			{
				SetupChatObj( ChatObjList[ i ], ChannelAy[ ( int )CurChatKind ].ChatMsgList[ i ], CurChatKind );
			}
			
			switch( CurChatKind )
			{
				case ChatKind.Global:
				{
					// The selected tab takes Tab01's starting depth so it draws over the other
					// tab, and the send bar background takes the selected tab's colour.
					Sprite_Tab01.depth = TopChannelTabDeath;
					Sprite_Tab02.depth = SecondChannelTabDeath;
					
					Sprite_Tab01.color = TabColorAy[ 0 ];
					Sprite_Tab02.color = TabColorAy[ 3 ];
					Sprite_Speak_bg01.color = TabColorAy[ 0 ];
					break;
				}
				case ChatKind.Guild:
				{
					Sprite_Tab02.depth = TopChannelTabDeath;
					Sprite_Tab01.depth = SecondChannelTabDeath;
					
					Sprite_Tab01.color = TabColorAy[ 1 ];
					Sprite_Tab02.color = TabColorAy[ 2 ];
					Sprite_Speak_bg01.color = TabColorAy[ 2 ];
					break;
				}
			}
		}

		//增加新的聊天訊息
		public void AddChatMsg(
			ChatKind aKind,
			int SpeakerRoleID,
			string SpeakerName,
			string Msg,
			Int32 GuildID,
			string KakaoTalkID,
			byte BGColor,
			byte Flag_Deco1,
			byte Flag_Deco2,
			byte Flag_Crown,
			int LeftColor,
			int RightColor,
			int TextColor,
			bool bActiveMoveBottom = true )
		{
			// Builds a ChatInfo and appends it to its channel's history, dropping the oldest entry
			// once 50 are held. It is laid out only when that channel is on screen; messages for
			// the hidden channel appear at the next RefreshChatContent.
			bool bOverMsgMaximum = false;

			ChatInfo addChatInfo = new ChatInfo();
			addChatInfo.RoleID = SpeakerRoleID;
			addChatInfo.Name = SpeakerName;
			addChatInfo.Msg = Msg;
			addChatInfo.GuildID = GuildID;

			// Guild-mates (same non-zero guild ID) get the Guild name colour. A speaker found by
			// the leaderboard-friend lookup gets the other highlight instead, overriding Guild.
			addChatInfo.NameColor = Name_Color.None;
			if( GuildID != 0 && GuildID == Main.SaveData.GuildID )
			{
				addChatInfo.NameColor = Name_Color.Guild;
			}


			if( KakaoGameFriends.Instance.getLeaderboardFriend( KakaoTalkID ) != null )
			{
				addChatInfo.NameColor = Name_Color.KakaoTalk;
			}

			// ChatIdx is the counter after incrementing, so the first message since Reset gets 1.
			ChannelAy[ ( int )aKind ].ChatCount++;
			addChatInfo.ChatIdx = ChannelAy[ ( int )aKind ].ChatCount;

			// Values 2 and above are cast straight to BG_Color. Values 0 and 1 both mean no
			// request and alternate by ChatIdx parity: index 1 gives Gray_01, 2 gives Gray_02, 3
			// gives Gray_01.
			if( BGColor >= 2 )
			{
				addChatInfo.BGColor = ( BG_Color )BGColor;
			}
			else
			{
				addChatInfo.BGColor = addChatInfo.ChatIdx % 2 == 0 ? BG_Color.Gray_02 : BG_Color.Gray_01;
			}

			addChatInfo.LeftColor = LeftColor;
			addChatInfo.RightColor = RightColor;
			
			addChatInfo.TextColor = TextColor;

			addChatInfo.Flag_Deco1 = Flag_Deco1;
			addChatInfo.Flag_Deco2 = Flag_Deco2;
			addChatInfo.Flag_Crown = Flag_Crown;

			// At the cap the oldest entry is removed before the new one is added, so the new
			// message still lands at index 49. bOverMsgMaximum then skips incremental placement,
			// and the RefreshChatContent call below re-lays the whole list.
			if( ChannelAy[ ( int )aKind ].ChatMsgList.Count >= MaxMsgCount )
			{
				ChannelAy[ ( int )aKind ].ChatMsgList.RemoveAt( 0 );
				bOverMsgMaximum = true;
			}

			ChannelAy[ ( int )aKind ].ChatMsgList.Add( addChatInfo );

			// Messages for the channel that is not shown are only stored here.
			if( CurChatKind != aKind )
				return;

			// The new message's pool slot equals its index in the history.
			SetupChatObj( ChatObjList[ ChannelAy[ ( int )aKind ].ChatMsgList.Count - 1 ], addChatInfo, CurChatKind, bOverMsgMaximum, bActiveMoveBottom );

			// Records the scroll value now so FixedUpdate can tell when it moves. A jump to the
			// bottom is requested only when the reader was already near the end and the caller
			// allowed it.
			LastScrollBarVal = ScrollBar.scrollValue;

			if( ScrollBarAutoMove /* 如果ScrollBar現在剛好是移到最底下，則讓它到達時自動移到底，反之就是不動 */ )
			{
				if( bActiveMoveBottom )
					this.bMoveBottom = true;
			}

			if( bOverMsgMaximum )
			{
				RefreshChatContent();
			}
		}

		/// <summary>
		/// Counts the send cooldown down and shows the whole seconds left: 3.7 shows 3. At 0 or
		/// below it re-enables the input collider and the send button. Escape is handled only when
		/// no input field has focus.
		/// </summary>
		public void Update()
		{
			if( bCalcChatCD )
			{
				if( ChatCD > 0 )
				{
					ChatCD -= Time.deltaTime;

					Lbl_TypeMsg.text = string.Format( "        請等待 {0}秒", ( int )ChatCD );
				}
				else
				{
					Input_ChatMsg.gameObject.GetComponent<BoxCollider>().enabled = true;

					bCalcChatCD = false;

					Lbl_TypeMsg.text = string.Empty;

					Sprite_SpeakBG_Delegate.enabled = true;
				}
			}


			if( !UICamera.inputHasFocus && Input.GetKeyUp( KeyCode.Escape ) )
				KeyUp_Esc();
		}
		
		/// <summary>
		/// Uses Time.time to run its body at most once every tmpCD seconds (0.4 by default). If a
		/// jump to the bottom is pending and the scroll value has changed since AddChatMsg recorded
		/// it, it clears the request and sets the value to 1, the bottom.
		/// </summary>
		void FixedUpdate()
		{
			if( UpdateTime > Time.time )
				return ;
			

			UpdateTime = Time.time + tmpCD;



			if( bMoveBottom && ScrollBar.scrollValue != LastScrollBarVal )
			{
				bMoveBottom = false;
				ScrollBar.scrollValue = 1;
			}
		}
		
		/// <summary>
		/// Escape acts only while the panel is opened, no beginner lock is on and the panel is slid
		/// in. It closes the channel picker if that is open; otherwise it toggles the panel the
		/// same way the arrow button does.
		/// </summary>
		void KeyUp_Esc()
		{
			if( Opened == false )
				return ;

			if( ( bool )Main.BeginerManager.IsLock )
				return ;

			if( TweenPositionKind != TP_Kind.Close )
				return;

			if( Pnl_ChgChannel.gameObject.activeInHierarchy )
			{
				OnWorldChannelTabClick( Pnl_ChgChannelDelegate, null );
			}
			else
			{
				OnActiveClick( Btn_Active_UIButtonDelegate, null );
			}
		}
		
		/// <summary>
		/// Fills and shows the guild card for a clicked speaker's guild; the Apply button appears
		/// only when the player has no guild. While the card is up, the backdrop closes the card
		/// instead of the panel, and the Sprite_BG and arrow colliders are off. ClosePnlGuild
		/// undoes all three changes.
		/// </summary>
		public void SetupGuildUI( RNet_GuildInfo info )
		{
			GlobalFunction.SetActiveCarefully( Pnl_Guild.gameObject, true );
			
			Lbl_OPG_Name.text = info.Base.Name;
			Lbl_OPG_people.text = info.GetMemberCount().ToString();
			Lbl_OPG_Intro.text = info.Base.Introduction;
			Lbl_OPG_GuildLv.text = info.Base.LV.ToString();
			Lbl_OPG_Contribution.text = info.Contribution.ToString();
			
			GlobalFunction.SetActiveCarefully( Btn_OPG_Apply.gameObject, ( Main.SaveData.GuildID == 0 ) );
			
			Sprite_BBG_UIButtonDelegate.OnClick_Event = ClosePnlGuild;
			Sprite_BG.GetComponent<BoxCollider>().enabled = false;
			Btn_Active_UIButtonDelegate.GetComponent<BoxCollider>().enabled = false;
		}
		
		/// <summary>
		/// Clones the prototype under the same parent and names the clone from MsgCount, so 5
		/// becomes "Msg05". Scale is reset to 1 because reparenting keeps world scale. The clone's
		/// ChatObj.Init runs later, in SetupChatObj.
		/// </summary>
		private ChatObj InstantiateChatObj()
		{
			ChatObj tmpChatObj = new ChatObj();
			tmpChatObj.Obj = UnityEngine.Object.Instantiate(MsgPrototype.gameObject) as GameObject;
			tmpChatObj.Obj.transform.parent = MsgPrototype.transform.parent;
			tmpChatObj.Obj.name = string.Format( "Msg{0:00}", MsgCount );
			tmpChatObj.Obj.transform.localScale = Vector3.one;
			return tmpChatObj;
		}

		/// <summary>
		/// Clears one channel's history; for Global it also retitles the channel tab from
		/// SaveData.CCN. The current view is always refreshed, even when the reset channel is not
		/// the one shown.
		/// </summary>
		public void ResetChannel( ChatKind aKind )
		{
			ChannelAy[ ( int )aKind ].Reset();

			if( ( int )aKind == ( int )ChatKind.Global )
			{
				Lbl_Tab03.text = GetChannelTitle( Main.SaveData.CCN );
			}
			RefreshChatContent();
		}
		
		/// <summary>
		/// Lays one message into a pool slot. It places the slot at the channel's layout cursor,
		/// applies background, name and text colours plus decorations, shows the slot and then
		/// moves the cursor down by the bubble's height.
		/// </summary>
		private void SetupChatObj( ChatObj tmpChatObj, ChatInfo tmpChatInfo, ChatKind tmpChatKind, bool bOverMsgMaximum = false, bool bActiveMoveBottom = true )
		{
			tmpChatObj.Init( tmpChatInfo );
			
			// When over the maximum, the slot keeps its old position and the cursor does not move;
			// the caller re-lays everything afterwards.
			if( ( bOverMsgMaximum == false ) )
			{
				tmpChatObj.Obj.transform.localPosition = new Vector3( 0, ChannelAy[ ( int )tmpChatKind ].NextMsgY, 0 );
			}

			if( !ChannelAy[ ( int )tmpChatKind ].bFirstTimeAutoDrag )
			{
				// The first time a channel's cursor passes y -338 after its Reset, a jump to the
				// bottom is requested (if allowed) and the scroll value is nudged by 0.01. With
				// one-line bubbles of height 45 starting at 247, the 15th message, placed at 247 -
				// 14×45 = -383, is the first to pass.
				if( ChannelAy[ ( int )tmpChatKind ].NextMsgY < -338 )
				{
					ChannelAy[ ( int )tmpChatKind ].bFirstTimeAutoDrag = true;

					if( bActiveMoveBottom )
						bMoveBottom = true;

					ScrollBar.scrollValue += 0.01f;
				}
			}

			int O_BGColor;
			
			// Each BG_Color owns two adjacent BGColorAy entries: Gray_02 (1) shifts to 2 and uses
			// entries 2 and 3.
			O_BGColor = ( int )tmpChatInfo.BGColor << 1;

			tmpChatObj.ChgBG( BGColorAy[ O_BGColor ], BGColorAy[ O_BGColor + 1 ] );


			// Custom side colours apply only to non-Cerulean bubbles. Each side with a value above
			// 0 replaces its default, clamped to the array: a LeftColor of 12 clamps to index 9,
			// the last entry.
			if( tmpChatInfo.BGColor != BG_Color.Cerulean )
			{
				Color cBGL;
				Color cBGR;
				
				// 先讀取色票的值到左右顏色用的變數上
				tmpChatObj.GetBGColor( out cBGL, out cBGR );
				
				// 如果值大於0，則檢查 => 有需要時才會更改成需要的色票
				if ( tmpChatInfo.LeftColor > 0 )
                    cBGL = LeftColorAy[ Mathf.Clamp( tmpChatInfo.LeftColor - 1, 0, LeftColorAy.Length - 1 ) ];
				if ( tmpChatInfo.RightColor > 0 )
                    cBGR = RightColorAy[ Mathf.Clamp( tmpChatInfo.RightColor - 1, 0, RightColorAy.Length - 1 ) ];
				
				// 再指定給個背景塊
				tmpChatObj.ChgBG( cBGL, cBGR );
			}

			// The player's own name uses SelfColor as its fill but keeps the same outline lookup
			// as everyone else.
			if( tmpChatInfo.RoleID == Main.SaveData.PlayerID ) 
			{
				tmpChatObj.ChgNameColor( SelfColor, NameColor2Ay[ ( int )tmpChatInfo.NameColor ] );
			}
			else
			{
				tmpChatObj.ChgNameColor( NameColor1Ay[ ( int )tmpChatInfo.NameColor ], NameColor2Ay[ ( int )tmpChatInfo.NameColor ] );
			}

			tmpChatObj.MsgColor = tmpChatInfo.TextColor <= 0 || tmpChatInfo.BGColor == BG_Color.Cerulean ?
				//玩家沒有設定字顏色 或是 深藍色背景就固定白字顯示
				DEFAULT_TEXT_COLOR :
				TextColorAy[ Mathf.Clamp( tmpChatInfo.TextColor - 1, 0, TextColorAy.Length - 1 ) ];

			tmpChatObj.SetupDecoCrown( tmpChatInfo );

			GlobalFunction.SetActiveCarefully( tmpChatObj.Obj, true );
			
			// Moves the cursor down by this bubble's height: a one-line message takes it from 247
			// to 202.
			if( ( bOverMsgMaximum == false ) )
			{
				ChannelAy[ ( int )tmpChatKind ].NextMsgY -= tmpChatObj.BG_Height;
			}
		}
		
		/// <summary>
		/// Sends the typed text, but only while the panel is shown, no cooldown is running and the
		/// text is not empty.
		/// </summary>
		public void OnSendSpeakClick( object sender, object e )
		{
			if( TweenPositionKind != TP_Kind.Close )
				return;

			if( sender == null )
				return;
			UIButtonDelegate tmpBtn = sender as UIButtonDelegate;
			if( tmpBtn == null )
				return;
			if( bCalcChatCD )
				return ;
			if( Lbl_TypeMsg.text.Equals( string.Empty ) )
				return ;

				// 判斷英文 Only
			if( CurChatKind == ChatKind.Global && Main.SaveData.CCN == 8 && !ChkMsgEnOnly( Lbl_TypeMsg.text ) )
			{
				// On channel 8 of the Global chat, text that fails ChkMsgEnOnly restarts the hint
				// fade with a notice, and nothing is sent.
				Pnl_TalkRenderTweenAlpha.Reset();
				Pnl_TalkRenderTweenAlpha.enabled = true;
				Lbl_TalkRender.text = "English Only";
				return;
			}




			// Parameter 140 serves Global and 141 serves Guild. Below, N1 is the cooldown, N2 and
			// N3 form an item requirement, and N4 is the gold cost in coloured mode.
			RParm tmpParm = new RParm();
			switch( CurChatKind )
			{
				case ChatKind.Global:
					tmpParm = Main.TableManager.GetParm( 140 );
					break;
				case ChatKind.Guild:
					tmpParm = Main.TableManager.GetParm( 141 );
					break;
			}



				
			// The item check applies only when N2 and N3 are both non-zero. It blocks when the
			// held count is at or below N3: with N3 = 1, holding 1 blocks and holding 2 passes.
			if( tmpParm.N2 != 0 && tmpParm.N3 != 0 && GlobalFunction.GetItemNums( ( ushort )tmpParm.N2 ) <= tmpParm.N3 )
			{
				string showMsg = string.Format( "{0} 不足", Main.TableManager.GetItemData( ( ushort )tmpParm.N2 ).Name );
				
				GlobalFunction.MessageBox( "訊息", showMsg );
				return;
			}

				// 如果點的是第三個按鈕，就要判斷聊天鑽
			if( tmpBtn.Tag >= 2 )
			{
				// Tag 2 is the coloured mode set by SwitchSendChatBtn. Its gold cost is deducted
				// locally before sending, and the main UI is refreshed.
				if( Main.SaveData.Gold < tmpParm.N4 )
				{
					GlobalFunction.MessageBox( "訊息", CONSTSTRING.UI_HINT_UPGRADECLICK_006 );
					return;
				}

				Main.SaveData.Gold -= tmpParm.N4;
				Main.UIManager.UIMain.Refresh( false );
			}

			Main.NetManage.SendMsg_001_083( CurChatKind,
				Lbl_TypeMsg.text,
				GlobalFunction.Int_To_Byte( tmpBtn.Tag ));
				
			// N1 = 3 gives 3.5 seconds: Update shows 3 for the first half second, then 2, 1 and 0
			// for a second each before unlocking.
			ChatCD = tmpParm.N1 + 0.5f;
			Input_ChatMsg.gameObject.GetComponent< BoxCollider >().enabled = false;
			bCalcChatCD = true;
			Lbl_TypeMsg.text = string.Empty;
			
			// The send button stays disabled until Update ends the cooldown.
			Sprite_SpeakBG_Delegate.enabled = false;
		}
		
		/// <summary>
		/// Switches the shown channel to the clicked tab's ChatKind and scrolls to the top. The
		/// channel-picker tab is shown only for Global, and the list is rebuilt.
		/// </summary>
		public void OnTabClick( object sender, object e )
		{
			if( TweenPositionKind != TP_Kind.Close )
				return;
			
			if( sender == null )
				return;
			
			UIButtonDelegate tmpBtn = sender as UIButtonDelegate;
			
			if( tmpBtn == null )
				return;


			ScrollBar.scrollValue = 0f;

			CurChatKind = ( ChatKind )tmpBtn.Tag;


			GlobalFunction.SetActiveCarefully( Btn_Tab03Delegate.gameObject, CurChatKind == ChatKind.Global );

			RefreshChatContent();
		}
		
		/// <summary>
		/// Accepts only characters from U+0020 to U+007D: letters, digits and most ASCII
		/// punctuation pass, while '~' (U+007E) and all non-ASCII text fail. A space is refused as
		/// the first or last character, so " hi" and "hi " fail and "hi there" passes. An empty
		/// string returns true.
		/// </summary>
		public bool ChkMsgEnOnly( string aMsg )
		{
			NameWhiteListTypes[] nwt = new NameWhiteListTypes[ 1 ];
			
			nwt[ 0 ] = new NameWhiteListTypes( "0020", "007D" );
			
			int tmpInt = 0;
			
			for( int i = 0; i < aMsg.Length; i++ )
			{
				// Reads one UTF-16 code unit at a time, so a character outside the basic plane
				// arrives as two surrogate values, both outside the range.
				tmpInt = Convert.ToInt32( Convert.ToChar( aMsg.Substring( i, 1 ) ) );
				
				if( tmpInt == 32 )
				{
					// 空白的部分：
					// 第一個字、最後一個字；前後連續空白都不行。
					if( i == 0 || i == aMsg.Length - 1 )
						return false;
				}
				else
				{
					int j = 0;
					for( j = 0; j < nwt.Length; j++ )
					{
						int tmpMin = Convert.ToInt32( nwt[ j ].StrStart, 16 );
						int tmpMax = Convert.ToInt32( nwt[ j ].StrEnd, 16 );
						
						if( tmpInt >= tmpMin && tmpInt <= tmpMax )
							break;
					}
					
					if( j >= nwt.Length )
						return false;
				}
			}
			
			return true;
		}

		/// <summary>
		/// Toggles the channel picker. The picker's own background calls this too, so clicking it
		/// outside the buttons closes the picker.
		/// </summary>
		public void OnWorldChannelTabClick( object sender, object e )
		{
			if( TweenPositionKind != TP_Kind.Close )
				return;
			
			if( sender == null )
				return;
			
			UIButtonDelegate tmpBtn = sender as UIButtonDelegate;
			
			if( tmpBtn == null )
				return;

			if( !Pnl_ChgChannel.gameObject.activeInHierarchy )
			{
				GlobalFunction.SetActiveCarefully( Pnl_ChgChannel.gameObject, true );
			}
			else
			{
				GlobalFunction.SetActiveCarefully( Pnl_ChgChannel.gameObject, false );
			}
		}

		public enum TP_Kind
		{
			Open,
			Close
		}

		/// <summary>
		/// Acts only while UIManager.CurOpenUI_ID is 2 or 67. If the panel is shown and the popup
		/// is open, the click only closes the popup. From Open it slides the panel in, shows the
		/// backdrop and shows the Guild tab only to guild members. From Close it slides the panel
		/// out, hides the backdrop and closes the guild card.
		/// </summary>
		public void OnActiveClick( object sender, object e )
		{
			switch( Main.UIManager.CurOpenUI_ID )
			{
				case 2:
				case 67:
					break;

				default:
					return;
			}

			// 關閉
			if( TweenPositionKind == TP_Kind.Close && ViewUI.gameObject.activeInHierarchy )
			{
				GlobalFunction.SetActiveCarefully( ViewUI, false );
				return;
			}

			UIChat_TweenPosition.enabled = true;
			
			switch( TweenPositionKind )
			{
				case TP_Kind.Open:  // 打開
					GlobalFunction.TweenTargetEvent( UIChat_TweenPosition.gameObject, true );

					_TweenPositionKind = TP_Kind.Close;
					
					GlobalFunction.SetActiveCarefully( Sprite_BBG_UIButtonDelegate.gameObject, true );
					GlobalFunction.SetActiveCarefully( Btn_Tab02Delegate.gameObject, !( Main.SaveData.GuildID == 0 ) );

					break;
				case TP_Kind.Close: // 關閉	
					GlobalFunction.TweenTargetEvent( UIChat_TweenPosition.gameObject, false );

					_TweenPositionKind = TP_Kind.Open;
					
					GlobalFunction.SetActiveCarefully( Sprite_BBG_UIButtonDelegate.gameObject, false );

					// 強制關掉玩家名字的圖
					ClosePnlGuild( null, null );
					break;
			}
		}
		
		/// <summary>
		/// Toggles the send mode by reading the current Tag as a BG_Color. Tag 2 (coloured) casts
		/// to Cerulean and switches to plain; Tag 0 (plain) casts to Gray_01 and switches to
		/// coloured.
		/// </summary>
		public void OnCCK_Click( object sender, object e )
		{
			if( sender == null )
				return;
			UIButtonDelegate tmpBtn = sender as UIButtonDelegate;
			if( tmpBtn == null )
				return;
			
			SwitchSendChatBtn( ( BG_Color )Sprite_SpeakBG_Delegate.Tag );
		}
		
		public void OnApplyGuild_Click( object sender, object e )
		{
			if( sender == null )
				return;
			UIButtonDelegate tmpBtn = sender as UIButtonDelegate;
			if( tmpBtn == null )
				return;
			// Sends the player's first JoinGuildID entry together with the clicked speaker's guild
			// ID.
			Main.NetManage.SendMsg_017_004( Main.SaveData.JoinGuildID[ 0 ], CurClickMsgRoleInfo.GuildID );
		}
		
		/// <summary>
		/// Routes the popup buttons by Tag. View city first marks the visit as started from the
		/// chat, so TweenPositionOver can finish it. Each button sends a request for the clicked
		/// speaker and then closes the popup.
		/// </summary>
		public void OnRightBtnClick( object sender, object e )
		{
			if( sender == null )
				return;
			
			UIButtonDelegate tmpBtn = sender as UIButtonDelegate;
			
			if( tmpBtn == null )
				return;
			switch( ( RightBtnKind )tmpBtn.Tag )
			{
				case RightBtnKind.ViewCity:
					Main.MainSceneManager.visitByUI = MainSceneManager.EnumVisitByUI.ChatRoom;
					
					Main.NetManage.SendMsg_011_002( CurClickMsgRoleInfo.RoleID );
					break;
				case RightBtnKind.ViewGuild:
					Main.NetManage.SendMsg_017_015( CurClickMsgRoleInfo.RoleID, CurClickMsgRoleInfo.GuildID );
					break;
				case RightBtnKind.Partner:
					Main.NetManage.SendMsg_014_024( CurClickMsgRoleInfo.RoleID.ToString() );
					break;
			}
			
			GlobalFunction.SetActiveCarefully( ViewUI, false );
		}
		
		/// <summary>
		/// Hides the guild card and restores the backdrop handler and the colliders that
		/// SetupGuildUI switched off. It ignores its arguments, so OnActiveClick calls it with
		/// nulls.
		/// </summary>
		public void ClosePnlGuild( object sender, object e )
		{
			GlobalFunction.SetActiveCarefully( Pnl_Guild.gameObject, false );
			Sprite_BBG_UIButtonDelegate.OnClick_Event = OnActiveClick;
			Sprite_BG.GetComponent< BoxCollider >().enabled = true;
			Btn_Active_UIButtonDelegate.GetComponent< BoxCollider >().enabled = true;
		}

		/// <summary>
		/// Both grey values select coloured mode (Tag 2), showing Sprite_SpeakDia and the N4 price
		/// from parameter 140 or 141 for the current channel. Cerulean selects plain mode (Tag 0)
		/// and shows "..." instead of a price.
		/// </summary>
		private void SwitchSendChatBtn( BG_Color tmpColor )
		{
			
			switch( tmpColor )
			{
				case BG_Color.Gray_01:
				case BG_Color.Gray_02:
					{
						Sprite_SpeakBG_Delegate.Tag = 2;
						
						Sprite_SpeakBG.color = new Color( 0f, 213f, 255f, 255f ) / 255f;
						GlobalFunction.SetActiveCarefully( Sprite_SpeakDia.gameObject, true );
						RParm tmpParm = new RParm();

						switch( CurChatKind )
						{
							case ChatKind.Global:
								tmpParm = Main.TableManager.GetParm( 140 );
								break;
							case ChatKind.Guild:
								tmpParm = Main.TableManager.GetParm( 141 );
								break;
						}

						Lbl_SpeakDiaNums.text = tmpParm.N4.ToString();
						
						Lbl_SpeakDiaNums.gameObject.transform.localPosition = new Vector3( -21f, 7f, -1f );
						Lbl_SpeakDiaNums.effectDistance = new Vector2( 1f, 1f );
						Lbl_SpeakDiaNums.effectColor = new Color( 0f, 71f, 154f, 255f ) / 255f;
						Lbl_SpeakDiaNums.color = Color.white;

							Lbl_TalkRender.text = "使用有色底版";

							// The hint fades in on the first three switches to coloured mode;
							// later switches keep it hidden.
							if( CCK_Count < 3 )
							{
								Pnl_TalkRenderTweenAlpha.Reset();
								Pnl_TalkRenderTweenAlpha.enabled = true;
								CCK_Count++;
							}
							else
							{
								Pnl_TalkRenderTweenAlpha.enabled = false;
								Pnl_TalkRenderTweenAlpha.alpha = 0f;
							}
					}
					break;
				case BG_Color.Cerulean:
					{
						Sprite_SpeakBG_Delegate.Tag = 0;
						
						Sprite_SpeakBG.color = Color.white;
						GlobalFunction.SetActiveCarefully( Sprite_SpeakDia.gameObject, false );
						Lbl_SpeakDiaNums.text = "...";
						
						Lbl_SpeakDiaNums.gameObject.transform.localPosition = new Vector3( 15f, 17f, -1f );
						Lbl_SpeakDiaNums.effectDistance = new Vector2( 1f, 1f );
						Lbl_SpeakDiaNums.effectColor = new Color( 82f, 82f, 82f, 255f ) / 255f;
						Lbl_SpeakDiaNums.color = new Color( 171f, 141f, 141f, 255f ) / 255f;
					}
					break;
			}
		}
		/// <summary>
		/// Called by the tween when it finishes. TweenPositionKind already names the next action,
		/// so Open here follows a slide-out and Close follows a slide-in. After a slide-out it
		/// resets Sprite_BG03's rotation, runs a pending chat-started city visit, hides the popup
		/// and sends 013_001 once if bSend13_1 is set. After a slide-in it closes game UI 4 and
		/// turns Sprite_BG03 180 degrees.
		/// </summary>
		public void TweenPositionOver()
		{
			switch( TweenPositionKind )
			{
				case TP_Kind.Open: // 打開
					Sprite_BG03.transform.localRotation = Quaternion.Euler( 0f, 0f, 0f );

					// A non-zero LV marks VisitCityMapData as filled. LV is cleared even when the
					// visit did not start from the chat.
					if ( VisitCityMapData.LV != 0 )
					{
						if ( Main.MainSceneManager.visitByUI == MainSceneManager.EnumVisitByUI.ChatRoom )
						{
							Main.MainSceneManager.CatchVisitDataFromServer_And_Go_to_VisitCity( VisitCityMapData.tmpRNet_Friend );
						}

						VisitCityMapData.LV = 0;
					}

					GlobalFunction.SetActiveCarefully( ViewUI, false );

					if ( bSend13_1 )
					{
						Main.NetManage.SendMsg_013_001();
						bSend13_1 = false;
						tabAlliance = true;
					}
					break;

				case TP_Kind.Close: // 關閉
					Main.UIManager.CloseGameUI( 4 );

					Sprite_BG03.transform.localRotation = Quaternion.Euler( 0f, 0f, 180f );
					break;
			}
		}

		/// <summary>
		/// When true, the next completed slide-out sends 013_001, clears this flag and sets
		/// tabAlliance.
		/// </summary>
		public bool bSend13_1 = false;
		public bool tabAlliance = false;
		
		/// <summary>
		/// Shows the arrow button when either beginner check 99 or 103 returns false, and hides it
		/// only when both return true.
		/// </summary>
		public void OpenCheck()
		{
			bool active = false;
			
			if (!Main.BeginerManager.BeginerCheck( 99, new object[ 0 ]))
			{
				active = true;
			}
			
			if (!Main.BeginerManager.BeginerCheck( 103, new object[ 0 ]))
			{
				active = true;
			}
			
			Btn_Active_UIButtonDelegate.gameObject.SetActive(active);
		}
}
