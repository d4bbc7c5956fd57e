/*
 * Links the window's widget fields to components found in its own hierarchy by matching GameObject
 * names. StartComponentLinks collects every MonoBehaviour on this object and its descendants,
 * inactive ones included. For each one it switches on the name of the GameObject the component
 * sits on, and a matching case casts the component to the field's type and stores it. The fields
 * are shared with the rest of the partial class. They are only written here, never read or
 * cleared, so this must run before any code that uses them, and a repeated run overwrites only the
 * names it finds again.
 */
using UnityEngine;

public partial class UI_EventMenu : UIBase {
	
	/// <summary>
	/// 启动组件连接
	/// </summary>
	private void StartComponentLinks () 
	{
		//獲得數量
		var rNumberOfComponents = gameObject.GetComponentsInChildren<MonoBehaviour>(true).Length;
		
		// The count is taken once, before the loop. Each pass then fetches the array again and
		// indexes it with rHIndex, so the loop relies on the set and order of components under
		// this object staying the same while it runs. With no components the count is 0, the body
		// never runs, and every field keeps what it held before (null for a reference field never
		// set). The true argument makes widgets on inactive objects take part as well.
		for (var rHIndex = 0; rHIndex < rNumberOfComponents; ++rHIndex)
		{
			// Each element is a component, not a GameObject. An object carrying several
			// MonoBehaviours is visited once per component, and each visit runs the same case
			// below with a different o. That is why some cases test the type before assigning.
			var o = gameObject.GetComponentsInChildren<MonoBehaviour>(true)[rHIndex];
			// Matching uses only the name of the GameObject, compared as an exact, case-sensitive
			// string. A name with no case is skipped without error. If two objects share a name,
			// the one that comes later in the returned order decides the field, because nothing
			// stops the second visit from overwriting the first.
			var rComponentName = o.gameObject.name;
			// Two case shapes appear below. A bare case assigns o as T on every visit to the named
			// object, so the field ends holding the cast of the last component visited there: a
			// lone UILabel leaves the label, but a UILabel followed by any other MonoBehaviour on
			// the same object leaves null. A guarded case tests each type with is first, so a
			// component writes only the field of its own type and leaves the others alone.
			switch (rComponentName) 
			{
				
				// Bare case: WindowPanel ends as the UIPanel only if the last MonoBehaviour
				// visited on the object named WindowPanel is a UIPanel, per the rule above the
				// switch.
				case @"WindowPanel":
					WindowPanel = o as global::UIPanel;
					break;
				
				// This object carries a sliced sprite and a button delegate. Each is check routes
				// one of them to its own field, so the sprite visit fills Event_Menu_SSprite_BG
				// and the delegate visit fills the _Delegate field, whichever comes first.
				case @"Event_Menu_SSprite_BG":
					if (o is UISlicedSprite)
					{
						Event_Menu_SSprite_BG = o as global::UISlicedSprite;
					}
					
					// This is a separate if, not an else. A component whose type passes both tests
					// sets both fields from the same object, and a component passing neither
					// leaves both unchanged.
					if (o is UIButtonDelegate)
					{
						Event_Menu_SSprite_BG_Delegate = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				// The three icon-and-number pairs (food, ruby, stone) are each matched by their
				// own literal names. Nothing links Sprite_FoodIcon to Lbl_FoodNumber, so renaming
				// one object in the scene leaves only its own field unassigned.
				case @"Sprite_FoodIcon":
					Sprite_FoodIcon = o as global::UISprite;
					break;
				
				
				
				case @"Lbl_FoodNumber":
					Lbl_FoodNumber = o as global::UILabel;
					break;
				
				
				
				// These are bare casts, so each field depends on the named object's last visited
				// MonoBehaviour being the matching UISprite or UILabel.
				case @"Sprite_RubyIcon":
					Sprite_RubyIcon = o as global::UISprite;
					break;
				
				
				
				case @"Lbl_RubyNumber":
					Lbl_RubyNumber = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_StoneIcon":
					Sprite_StoneIcon = o as global::UISprite;
					break;
				
				
				
				case @"Lbl_StoneNumber":
					Lbl_StoneNumber = o as global::UILabel;
					break;
				
				
				
				// The three hint widgets are independent fields. The case string must stay
				// identical to the hierarchy name, because changing either side alone makes the
				// case stop matching and the field keeps its earlier value.
				case @"Lbl_NoAvailableEventHint":
					Lbl_NoAvailableEventHint = o as global::UILabel;
					break;
				
				
				
				case @"Lbl_SelectHint":
					Lbl_SelectHint = o as global::UILabel;
					break;
				
				
				
				case @"Lbl_SelectHintNum":
					Lbl_SelectHintNum = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_SelectHint":
					Sprite_SelectHint = o as global::UISprite;
					break;
				
				
				
				// SSprite_TabBG holds a UISlicedSprite rather than a UISprite, so an object with
				// this name carrying only a plain UISprite leaves the field null after the cast.
				case @"SSprite_TabBG":
					SSprite_TabBG = o as global::UISlicedSprite;
					break;
				
				
				
				// A tab button object can carry up to five button scripts, and each is test sends
				// one of them to its own field. After the loop, Tab1_GloriousBattle and its
				// _Scale, _Offset, _Sound and _Delegate fields all point at components on the same
				// GameObject. A script the object lacks leaves its field at its previous value
				// instead of setting it to null.
				case @"Tab1_GloriousBattle":
					if (o is UIButton)
					{
						Tab1_GloriousBattle = o as global::UIButton;
					}
					
					// Visit order does not matter for guarded cases. If the UIButtonScale is
					// visited before the UIButton, each still lands in its own field, because a
					// failed is test skips the assignment entirely.
					if (o is UIButtonScale)
					{
						Tab1_GloriousBattle_Scale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Tab1_GloriousBattle_Offset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Tab1_GloriousBattle_Sound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Tab1_GloriousBattle_Delegate = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				case @"Sprite_Tab1_BG":
					Sprite_Tab1_BG = o as global::UISprite;
					break;
				
				
				
				case @"Lbl_Tab1":
					Lbl_Tab1 = o as global::UILabel;
					break;
				
				
				
				// This uses the same five-way split as the first tab. The suffix on each field
				// names the script type it receives, so Tab2_Guild_Sound is only ever written with
				// a UIButtonSound.
				case @"Tab2_Guild":
					if (o is UIButton)
					{
						Tab2_Guild = o as global::UIButton;
					}
					
					if (o is UIButtonScale)
					{
						Tab2_Guild_Scale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Tab2_Guild_Offset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Tab2_Guild_Sound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Tab2_Guild_Delegate = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				case @"Sprite_Tab2_BG":
					Sprite_Tab2_BG = o as global::UISprite;
					break;
				
				
				
				case @"Lbl_Tab2":
					Lbl_Tab2 = o as global::UILabel;
					break;
				
				
				
				// In the third tab block, as in the other three, the button object, Sprite_TabN_BG
				// and Lbl_TabN are three separate names. Each numbered piece has its own literal
				// case, so another tab would need new cases and fields rather than a change to the
				// loop.
				case @"Tab3_Fight":
					if (o is UIButton)
					{
						Tab3_Fight = o as global::UIButton;
					}
					
					if (o is UIButtonScale)
					{
						Tab3_Fight_Scale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Tab3_Fight_Offset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Tab3_Fight_Sound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Tab3_Fight_Delegate = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				case @"Sprite_Tab3_BG":
					Sprite_Tab3_BG = o as global::UISprite;
					break;
				
				
				
				case @"Lbl_Tab3":
					Lbl_Tab3 = o as global::UILabel;
					break;
				
				
				
				// The fourth tab follows the identical pattern. Its Sprite_Tab4_BG and Lbl_Tab4
				// below are bare cases, so they depend on the single-component rule above the
				// switch.
				case @"Tab4_PreSet":
					if (o is UIButton)
					{
						Tab4_PreSet = o as global::UIButton;
					}
					
					if (o is UIButtonScale)
					{
						Tab4_PreSet_Scale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Tab4_PreSet_Offset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Tab4_PreSet_Sound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Tab4_PreSet_Delegate = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				case @"Sprite_Tab4_BG":
					Sprite_Tab4_BG = o as global::UISprite;
					break;
				
				
				
				case @"Lbl_Tab4":
					Lbl_Tab4 = o as global::UILabel;
					break;
				
				
				
				// The title label, title sprite and window background are bare casts into fields
				// read elsewhere in the class. Each stays unset if its object is missing from the
				// hierarchy.
				case @"Lbl_Title":
					Lbl_Title = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_title":
					Sprite_title = o as global::UISprite;
					break;
				
				
				
				case @"WindowPanelBG":
					WindowPanelBG = o as global::UISprite;
					break;
				
				
				
				// String switch cases never match by prefix. Btn_Back is therefore kept apart from
				// Btn_Back_General and Btn_Back_Troop further down, and each of those names needs
				// its own case.
				case @"Btn_Back":
					if (o is UIButton)
					{
						Btn_Back = o as global::UIButton;
					}
					
					if (o is UIButtonScale)
					{
						Btn_Back_Scale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Btn_Back_Offset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Back_Sound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Back_Delegate = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_BackBG":
					SSprite_Btn_BackBG = o as global::UISlicedSprite;
					break;
				
				
				
				// The tab content roots are taken as UIPanel components. Because the search
				// includes inactive objects, a panel switched off at the time of the call is still
				// linked.
				case @"Tab_Event_Panel":
					Tab_Event_Panel = o as global::UIPanel;
					break;
				
				
				
				case @"Tab_GloriousBattle":
					Tab_GloriousBattle = o as global::UIPanel;
					break;
				
				
				
				case @"Pnl_AwardGeneral":
					Pnl_AwardGeneral = o as global::UIPanel;
					break;
				
				
				
				case @"Pnl_AwardItem":
					Pnl_AwardItem = o as global::UIPanel;
					break;
				
				
				
				// AwardSlotsGrid keeps the UIGrid on that object. The slot children are matched by
				// their own name in the next case, not found through the grid.
				case @"AwardSlotsGrid":
					AwardSlotsGrid = o as global::UIGrid;
					break;
				
				
				
				// There is only one AwardSlot field. If the grid holds several objects with this
				// name, the fields end up pointing at the last one visited: slots A, B and C
				// visited in that order leave AwardSlot and AwardSlot_Delegate on C.
				case @"AwardSlot":
					if (o is UIButton)
					{
						AwardSlot = o as global::UIButton;
					}
					
					if (o is UIButtonDelegate)
					{
						AwardSlot_Delegate = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				// Three award sprites, each a bare cast; a name appearing under several slots
				// keeps only its last occurrence.
				case @"Sprite_AwardIcon":
					Sprite_AwardIcon = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_AwardIconSmall":
					Sprite_AwardIconSmall = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_AwardBG":
					Sprite_AwardBG = o as global::UISprite;
					break;
				
				
				
				// Btn_OK is a guarded five-script button like the tabs. SSprite_Btn_OK_BG and
				// Lbl_Btn_OK are its separate visual pieces, each linked by its own name.
				case @"Btn_OK":
					if (o is UIButton)
					{
						Btn_OK = o as global::UIButton;
					}
					
					if (o is UIButtonScale)
					{
						Btn_OK_Scale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Btn_OK_Offset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Btn_OK_Sound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_OK_Delegate = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_OK_BG":
					SSprite_Btn_OK_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Lbl_Btn_OK":
					Lbl_Btn_OK = o as global::UILabel;
					break;
				
				
				
				// The challenge label and its number label are two objects. Only the exact strings
				// in these cases connect them to their fields.
				case @"Lbl_Chellenge":
					Lbl_Chellenge = o as global::UILabel;
					break;
				
				
				
				case @"Lbl_Chellenge_Num":
					Lbl_Chellenge_Num = o as global::UILabel;
					break;
				
				
				
				// Btn_Rank and Btn_Refresh below follow the five-script pattern. Their background
				// and label children are matched separately, so each child can be renamed
				// independently of its button.
				case @"Btn_Rank":
					if (o is UIButton)
					{
						Btn_Rank = o as global::UIButton;
					}
					
					if (o is UIButtonScale)
					{
						Btn_Rank_Scale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Btn_Rank_Offset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Rank_Sound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Rank_Delegate = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_Rank_BG":
					SSprite_Btn_Rank_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Lbl_Btn_Rank":
					Lbl_Btn_Rank = o as global::UILabel;
					break;
				
				
				
				// The ruby count shown for this button is matched much further down under
				// Lbl_Btn_Refresh_RubyNumber. The position of a case in the switch has no effect
				// on matching.
				case @"Btn_Refresh":
					if (o is UIButton)
					{
						Btn_Refresh = o as global::UIButton;
					}
					
					if (o is UIButtonScale)
					{
						Btn_Refresh_Scale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Btn_Refresh_Offset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Refresh_Sound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Refresh_Delegate = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_Refresh_BG":
					SSprite_Btn_Refresh_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Lbl_Btn_Refresh":
					Lbl_Btn_Refresh = o as global::UILabel;
					break;
				
				
				
				// The award name, challenger selection and score widgets are all bare casts into
				// single fields, each depending on its object carrying just the matching widget as
				// the last visited component.
				case @"Lbl_AwardName":
					Lbl_AwardName = o as global::UILabel;
					break;
				
				
				
				case @"Lbl_SelectChallenger":
					Lbl_SelectChallenger = o as global::UILabel;
					break;
				
				
				
				case @"Lbl_Score":
					Lbl_Score = o as global::UILabel;
					break;
				
				
				
				case @"Lbl_Score_Num":
					Lbl_Score_Num = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Score":
					Sprite_Score = o as global::UISprite;
					break;
				
				
				
				// Introduction and timing labels: Lbl_FreeTime and Lbl_Time are distinct exact
				// names, so neither case catches the other's object.
				case @"Lbl_Intro":
					Lbl_Intro = o as global::UILabel;
					break;
				
				
				
				case @"Lbl_FreeTime":
					Lbl_FreeTime = o as global::UILabel;
					break;
				
				
				
				case @"Lbl_Time":
					Lbl_Time = o as global::UILabel;
					break;
				
				
				
				// Btn_Retry uses the full five-script split. Its ruby icon and number are separate
				// child objects linked by the four cases that follow.
				case @"Btn_Retry":
					if (o is UIButton)
					{
						Btn_Retry = o as global::UIButton;
					}
					
					if (o is UIButtonScale)
					{
						Btn_Retry_Scale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Btn_Retry_Offset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Retry_Sound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Retry_Delegate = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				case @"Sprite_Btn_RetryBG":
					Sprite_Btn_RetryBG = o as global::UISprite;
					break;
				
				
				
				case @"Lbl_Btn_Retry":
					Lbl_Btn_Retry = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Btn_Retry_RubyIcon":
					Sprite_Btn_Retry_RubyIcon = o as global::UISprite;
					break;
				
				
				
				case @"Lbl_Btn_Retry_RubyNumber":
					Lbl_Btn_Retry_RubyNumber = o as global::UILabel;
					break;
				
				
				
				// ChallengerSlotsGrid keeps the grid, and the slot objects inside it are handled
				// by the ChallengerSlot case. With several slots sharing that name, the last one
				// visited supplies the fields.
				case @"ChallengerSlotsGrid":
					ChallengerSlotsGrid = o as global::UIGrid;
					break;
				
				
				
				// Unlike the other slot and button cases, this one records no UIButton. It keeps
				// scale, offset, delegate and a UIButtonPlayAnimation, and the last of these goes
				// into ChallengerSlotAnimetion.
				case @"ChallengerSlot":
					if (o is UIButtonScale)
					{
						ChallengerSlot_Scale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						ChallengerSlot_Offset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonDelegate)
					{
						ChallengerSlot_Delegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						ChallengerSlotAnimetion = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				// The challenger slot contents are bare casts. Like the slot itself, each name
				// repeated across slots resolves to the last matching object visited.
				case @"Lbl_ChallengerLV":
					Lbl_ChallengerLV = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_ChallengerLV_BG":
					Sprite_ChallengerLV_BG = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_ChallengerIcon":
					Sprite_ChallengerIcon = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_King":
					Sprite_King = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Dragon":
					Sprite_Dragon = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_SlotBG":
					Sprite_SlotBG = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_IntroBG":
					Sprite_IntroBG = o as global::UISprite;
					break;
				
				
				
				// SSprite_Line is cast to UISlicedSprite, while the neighbouring resource-change
				// widgets are a UILabel and a UISprite.
				case @"SSprite_Line":
					SSprite_Line = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Lbl_ResChgObj":
					Lbl_ResChgObj = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_ResChgObj":
					Sprite_ResChgObj = o as global::UISprite;
					break;
				
				
				
				// Tab_Fight is the UIPanel for the fight tab. The medal and reward widgets after
				// it go into arrays rather than single fields.
				case @"Tab_Fight":
					Tab_Fight = o as global::UIPanel;
					break;
				
				
				
				// The fight tab's time and message labels and its sprite are single bare-cast
				// fields.
				case @"Fight_activetime":
					Fight_activetime = o as global::UILabel;
					break;
				
				
				
				case @"Fight_Massage":
					Fight_Massage = o as global::UILabel;
					break;
				
				
				
				case @"Fight_sprite":
					Fight_sprite = o as global::UISprite;
					break;
				
				
				
				// The caption label is a single field, unlike the numbered labels that follow.
				case @"Fight_MedalCountCaption":
					Fight_MedalCountCaption = o as global::UILabel;
					break;
				
				
				
				// Arrays start here. The digit ending the name minus one gives the slot, so
				// Fight_MedalNeedCountLab1 lands in Fight_MedalCountLab[0] and Lab5 in [4]. Each
				// array must already exist with at least 5 elements: a null array throws
				// NullReferenceException and a shorter one throws IndexOutOfRangeException when
				// that name is met.
				case @"Fight_MedalNeedCountLab1":
					Fight_MedalCountLab[0] = o as global::UILabel;
					break;
				
				
				
				// The button and its delegate go into indexed arrays. Scale, offset and sound go
				// into separately numbered fields such as Fight_MedalGet1_UIButtonScale, so code
				// looping over the five medals can reach only the button and the delegate by
				// index.
				case @"Fight_MedalGet1":
					if (o is UIButton)
					{
						Fight_MedalGet[0] = o as global::UIButton;
					}
					
					if (o is UIButtonScale)
					{
						Fight_MedalGet1_UIButtonScale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Fight_MedalGet1_UIButtonOffset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Fight_MedalGet1_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Fight_MedalGet_UIButtonDelegate[0] = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				// Fight_Reward1 fills slot 0 of two arrays: the sprite into Fight_Reward and the
				// delegate into Fight_RewardDelegate. Both arrays need a length of at least 5.
				case @"Fight_Reward1":
					if (o is UISprite)
					{
						Fight_Reward[0] = o as global::UISprite;
					}
					
					if (o is UIButtonDelegate)
					{
						Fight_RewardDelegate[0] = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				// Second medal: Lab2 maps to index 1, following the digit-minus-one rule.
				case @"Fight_MedalNeedCountLab2":
					Fight_MedalCountLab[1] = o as global::UILabel;
					break;
				
				
				
				// Fight_MedalGet2 writes index 1 of the button and delegate arrays. Its scale,
				// offset and sound go to the fields numbered 2, so the array index and the field
				// number differ by one.
				case @"Fight_MedalGet2":
					if (o is UIButton)
					{
						Fight_MedalGet[1] = o as global::UIButton;
					}
					
					if (o is UIButtonScale)
					{
						Fight_MedalGet2_UIButtonScale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Fight_MedalGet2_UIButtonOffset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Fight_MedalGet2_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Fight_MedalGet_UIButtonDelegate[1] = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				// Fight_Reward2 maps to index 1 of the sprite and delegate arrays. Each is check
				// writes only its own array, so a reward object without a delegate leaves
				// Fight_RewardDelegate[1] unchanged.
				case @"Fight_Reward2":
					if (o is UISprite)
					{
						Fight_Reward[1] = o as global::UISprite;
					}
					
					if (o is UIButtonDelegate)
					{
						Fight_RewardDelegate[1] = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				// Third medal: Fight_MedalNeedCountLab3 maps to Fight_MedalCountLab[2].
				case @"Fight_MedalNeedCountLab3":
					Fight_MedalCountLab[2] = o as global::UILabel;
					break;
				
				
				
				// Fight_MedalGet3 writes index 2 of Fight_MedalGet and
				// Fight_MedalGet_UIButtonDelegate, plus the three fields numbered 3.
				case @"Fight_MedalGet3":
					if (o is UIButton)
					{
						Fight_MedalGet[2] = o as global::UIButton;
					}
					
					if (o is UIButtonScale)
					{
						Fight_MedalGet3_UIButtonScale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Fight_MedalGet3_UIButtonOffset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Fight_MedalGet3_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Fight_MedalGet_UIButtonDelegate[2] = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				// Fight_Reward3 maps to index 2 (3 − 1) in both reward arrays.
				case @"Fight_Reward3":
					if (o is UISprite)
					{
						Fight_Reward[2] = o as global::UISprite;
					}
					
					if (o is UIButtonDelegate)
					{
						Fight_RewardDelegate[2] = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				// Fourth medal: the name ends in 4, so the label goes to index 3.
				case @"Fight_MedalNeedCountLab4":
					Fight_MedalCountLab[3] = o as global::UILabel;
					break;
				
				
				
				// Fight_MedalGet4 maps to index 3 of the two arrays and to the fields numbered 4.
				case @"Fight_MedalGet4":
					if (o is UIButton)
					{
						Fight_MedalGet[3] = o as global::UIButton;
					}
					
					if (o is UIButtonScale)
					{
						Fight_MedalGet4_UIButtonScale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Fight_MedalGet4_UIButtonOffset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Fight_MedalGet4_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Fight_MedalGet_UIButtonDelegate[3] = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				// Fight_Reward4 maps to index 3 in both reward arrays.
				case @"Fight_Reward4":
					if (o is UISprite)
					{
						Fight_Reward[3] = o as global::UISprite;
					}
					
					if (o is UIButtonDelegate)
					{
						Fight_RewardDelegate[3] = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				// Fifth medal: index 4 is the last slot written, which is why every Fight_ and
				// fight_ array needs a length of at least 5.
				case @"Fight_MedalNeedCountLab5":
					Fight_MedalCountLab[4] = o as global::UILabel;
					break;
				
				
				
				// Fight_MedalGet5 reaches index 4 of both button arrays. A hierarchy with no fifth
				// medal object leaves that slot as it was.
				case @"Fight_MedalGet5":
					if (o is UIButton)
					{
						Fight_MedalGet[4] = o as global::UIButton;
					}
					
					if (o is UIButtonScale)
					{
						Fight_MedalGet5_UIButtonScale = o as global::UIButtonScale;
					}
					
					if (o is UIButtonOffset)
					{
						Fight_MedalGet5_UIButtonOffset = o as global::UIButtonOffset;
					}
					
					if (o is UIButtonSound)
					{
						Fight_MedalGet5_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Fight_MedalGet_UIButtonDelegate[4] = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				// Fight_Reward5 fills index 4, the highest slot of both reward arrays.
				case @"Fight_Reward5":
					if (o is UISprite)
					{
						Fight_Reward[4] = o as global::UISprite;
					}
					
					if (o is UIButtonDelegate)
					{
						Fight_RewardDelegate[4] = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				// The medal background, caption and caption message are single fields outside the
				// arrays.
				case @"Fight_MedalBacksprit":
					Fight_MedalBacksprit = o as global::UISprite;
					break;
				
				
				
				case @"Fight_Caption":
					Fight_Caption = o as global::UILabel;
					break;
				
				
				
				case @"Fight_CaptionMassage":
					Fight_CaptionMassage = o as global::UILabel;
					break;
				
				
				
				// Five sprites map to Fight_MedalGetSprite[0..4] by name digit minus one;
				// Fight_MedalGetSprite3, for example, lands in [2].
				case @"Fight_MedalGetSprite1":
					Fight_MedalGetSprite[0] = o as global::UISprite;
					break;
				
				
				
				case @"Fight_MedalGetSprite2":
					Fight_MedalGetSprite[1] = o as global::UISprite;
					break;
				
				
				
				case @"Fight_MedalGetSprite3":
					Fight_MedalGetSprite[2] = o as global::UISprite;
					break;
				
				
				
				case @"Fight_MedalGetSprite4":
					Fight_MedalGetSprite[3] = o as global::UISprite;
					break;
				
				
				
				case @"Fight_MedalGetSprite5":
					Fight_MedalGetSprite[4] = o as global::UISprite;
					break;
				
				
				
				// These names start with a lower-case f. Because matching is case-sensitive, an
				// object named Fight_Rewardback1 would not reach this case. The fight_Rewardback
				// array also needs at least 5 elements.
				case @"fight_Rewardback1":
					fight_Rewardback[0] = o as global::UISprite;
					break;
				
				
				
				case @"fight_Rewardback2":
					fight_Rewardback[1] = o as global::UISprite;
					break;
				
				
				
				case @"fight_Rewardback3":
					fight_Rewardback[2] = o as global::UISprite;
					break;
				
				
				
				case @"fight_Rewardback4":
					fight_Rewardback[3] = o as global::UISprite;
					break;
				
				
				
				case @"fight_Rewardback5":
					fight_Rewardback[4] = o as global::UISprite;
					break;
				
				
				
				// Reward count labels follow the same mapping: Fight_RewardCountLab4 lands in
				// Fight_RewardCountLab[3].
				case @"Fight_RewardCountLab1":
					Fight_RewardCountLab[0] = o as global::UILabel;
					break;
				
				
				
				case @"Fight_RewardCountLab2":
					Fight_RewardCountLab[1] = o as global::UILabel;
					break;
				
				
				
				case @"Fight_RewardCountLab3":
					Fight_RewardCountLab[2] = o as global::UILabel;
					break;
				
				
				
				case @"Fight_RewardCountLab4":
					Fight_RewardCountLab[3] = o as global::UILabel;
					break;
				
				
				
				case @"Fight_RewardCountLab5":
					Fight_RewardCountLab[4] = o as global::UILabel;
					break;
				
				
				
				// This is another lower-case-f array, fight_Rewardget, indexed 0 to 4 by the name
				// digit minus one.
				case @"fight_Rewardget1":
					fight_Rewardget[0] = o as global::UISprite;
					break;
				
				
				
				case @"fight_Rewardget2":
					fight_Rewardget[1] = o as global::UISprite;
					break;
				
				
				
				case @"fight_Rewardget3":
					fight_Rewardget[2] = o as global::UISprite;
					break;
				
				
				
				case @"fight_Rewardget4":
					fight_Rewardget[3] = o as global::UISprite;
					break;
				
				
				
				case @"fight_Rewardget5":
					fight_Rewardget[4] = o as global::UISprite;
					break;
				
				
				
				// This label sits near Btn_Refresh on screen, but its case lives here. A string
				// switch jumps to the one case equal to the name, so case order never changes the
				// outcome.
				case @"Lbl_Btn_Refresh_RubyNumber":
					Lbl_Btn_Refresh_RubyNumber = o as global::UILabel;
					break;
				
				
				
				// Tab_Trojanwar is the root panel for the section whose widgets make up the rest
				// of the switch.
				case @"Tab_Trojanwar":
					Tab_Trojanwar = o as global::UIPanel;
					break;
				
				
				
				// Only the UIPanel on this object is kept. The guard lets other scripts on the
				// same object pass through without touching T_PastPanel, unlike a bare cast, which
				// would overwrite it with null.
				case @"T_PastPanel":
					if (o is UIPanel)
					{
						T_PastPanel = o as global::UIPanel;
					}
					
					break;
				
				
				
				// T_PastGrid keeps the grid for the past-record rows. Each row's widgets below are
				// matched by name into single fields, so with several rows the last one visited
				// supplies them.
				case @"T_PastGrid":
					T_PastGrid = o as global::UIGrid;
					break;
				
				
				
				// These past-record widgets are all bare casts. Each needs its object to carry the
				// matching widget as the last visited component.
				case @"Label_PastRecord":
					Label_PastRecord = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_PastBG":
					Sprite_PastBG = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_PastHead":
					Sprite_PastHead = o as global::UISprite;
					break;
				
				
				
				case @"Label_PastRank":
					Label_PastRank = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_PastFihgtForce":
					Sprite_PastFihgtForce = o as global::UISprite;
					break;
				
				
				
				case @"Label_PastName":
					Label_PastName = o as global::UILabel;
					break;
				
				
				
				case @"Label_PastFightForce":
					Label_PastFightForce = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_PastRecord":
					Sprite_PastRecord = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_PastRank":
					Sprite_PastRank = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_PastCrown":
					Sprite_PastCrown = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_PastPoint":
					Sprite_PastPoint = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_PastCoin":
					Sprite_PastCoin = o as global::UISprite;
					break;
				
				
				
				// The case string must match the object's name character for character,
				// underscores included.
				case @"Label__PastCoin":
					Label__PastCoin = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_PastRobe01":
					Sprite_PastRobe01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_PastRobe02":
					Sprite_PastRobe02 = o as global::UISprite;
					break;
				
				
				
				case @"Label_PastTime":
					Label_PastTime = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_PastIcon":
					Sprite_PastIcon = o as global::UISprite;
					break;
				
				
				
				// Buttons in this section use a different script set: UIButton, sound, delegate
				// and play-animation, with no scale or offset. A scale or offset script added to
				// one of these objects would be ignored, because no check here tests for it.
				case @"Btn_T_Refresh":
					if (o is UIButton)
					{
						Btn_T_Refresh = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_T_Refresh_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_T_Refresh_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_T_Refresh_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_T_Refresh_BG":
					SSprite_Btn_T_Refresh_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_T_Refresh":
					Label_T_Refresh = o as global::UILabel;
					break;
				
				
				
				// Btn_T_Award follows the same four-script set as Btn_T_Refresh, with its
				// background and label matched as separate children.
				case @"Btn_T_Award":
					if (o is UIButton)
					{
						Btn_T_Award = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_T_Award_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_T_Award_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_T_Award_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_T_Award_BG":
					SSprite_Btn_T_Award_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_T_Award":
					Label_T_Award = o as global::UILabel;
					break;
				
				
				
				// Btn_T_Shop uses the same four checks. Its background and label cases appear
				// further down, after the Past case, which has no effect on matching.
				case @"Btn_T_Shop":
					if (o is UIButton)
					{
						Btn_T_Shop = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_T_Shop_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_T_Shop_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_T_Shop_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				// Only the exact name Past reaches this case, not names that merely contain it.
				// The UIDragPanelContents goes to Drag_Past, and any other script on the object is
				// ignored.
				case @"Past":
					if (o is UIDragPanelContents)
					{
						Drag_Past = o as global::UIDragPanelContents;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_T_Shop_BG":
					SSprite_Btn_T_Shop_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_T_Shop":
					Label_T_Shop = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_T_Info_BG":
					Sprite_T_Info_BG = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_T_Info_Head":
					Sprite_T_Info_Head = o as global::UISprite;
					break;
				
				
				
				// The apple icon, count label and time label are three single fields, linked
				// independently by their exact names.
				case @"T_Sprite_Apple":
					T_Sprite_Apple = o as global::UISprite;
					break;
				
				
				
				case @"Label_T_Apple":
					Label_T_Apple = o as global::UILabel;
					break;
				
				
				
				case @"Label_T_Apple_Time":
					Label_T_Apple_Time = o as global::UILabel;
					break;
				
				
				
				// Btn_T_AddApple is a four-script button. Its sliced background is matched
				// separately under SSprite_Btn_T_AddApple_BG.
				case @"Btn_T_AddApple":
					if (o is UIButton)
					{
						Btn_T_AddApple = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_T_AddApple_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_T_AddApple_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_T_AddApple_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_T_AddApple_BG":
					SSprite_Btn_T_AddApple_BG = o as global::UISlicedSprite;
					break;
				
				
				
				// The rank, crown, line, fighting-force, name and icon widgets for the info block
				// are all bare casts.
				case @"Sprite_T_Rank":
					Sprite_T_Rank = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_T_RankCrown":
					Sprite_T_RankCrown = o as global::UISprite;
					break;
				
				
				
				case @"Label_T_Rank":
					Label_T_Rank = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_T_line":
					Sprite_T_line = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_T_FightingForce":
					Sprite_T_FightingForce = o as global::UISprite;
					break;
				
				
				
				case @"Label_T_FightingForce":
					Label_T_FightingForce = o as global::UILabel;
					break;
				
				
				
				case @"Label_T_Name":
					Label_T_Name = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_T_Info_Icon":
					Sprite_T_Info_Icon = o as global::UISprite;
					break;
				
				
				
				// Btn_T_Team and Btn_T_Past below follow the four-script set. Each background and
				// label pair is matched by its own name.
				case @"Btn_T_Team":
					if (o is UIButton)
					{
						Btn_T_Team = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_T_Team_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_T_Team_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_T_Team_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_T_Team_BG":
					SSprite_Btn_T_Team_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_T_Team":
					Label_T_Team = o as global::UILabel;
					break;
				
				
				
				case @"Btn_T_Past":
					if (o is UIButton)
					{
						Btn_T_Past = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_T_Past_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_T_Past_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_T_Past_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_T_Past_BG":
					SSprite_Btn_T_Past_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_T_Past":
					Label_T_Past = o as global::UILabel;
					break;
				
				
				
				// The two Trojanwar buttons are separate cases with separate fields. Neither one's
				// sound, delegate or animation can land in the other's fields, because the names
				// differ at the digits.
				case @"Btn_Trojanwar01":
					if (o is UIButton)
					{
						Btn_Trojanwar01 = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Trojanwar01_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Trojanwar01_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_Trojanwar01_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_Trojanwar01_BG":
					SSprite_Btn_Trojanwar01_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_Trojanwar01":
					Label_Trojanwar01 = o as global::UILabel;
					break;
				
				
				
				case @"Btn_Trojanwar02":
					if (o is UIButton)
					{
						Btn_Trojanwar02 = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Trojanwar02_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Trojanwar02_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_Trojanwar02_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				// This string, with its two underscores, must equal the object name exactly for
				// SSprite_Btn__Trojanwar02_BG to be set.
				case @"SSprite_Btn__Trojanwar02_BG":
					SSprite_Btn__Trojanwar02_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_Trojanwar02":
					Label_Trojanwar02 = o as global::UILabel;
					break;
				
				
				
				// Team is the UIPanel holding the three position blocks (Front, Middle, Back) that
				// follow.
				case @"Team":
					Team = o as global::UIPanel;
					break;
				
				
				
				// The Front block has a background, fight force, title, line, call label, two
				// flowers, a Troop button and a General button. The Middle and Back blocks repeat
				// this with their own prefixes, so each prefix keeps the three sets of fields
				// apart.
				case @"Sprite_FrontBG":
					Sprite_FrontBG = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Front_FightForce":
					Sprite_Front_FightForce = o as global::UISprite;
					break;
				
				
				
				case @"Label_Front_FightForce":
					Label_Front_FightForce = o as global::UILabel;
					break;
				
				
				
				case @"Label_Front_Title":
					Label_Front_Title = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Front_line":
					Sprite_Front_line = o as global::UISprite;
					break;
				
				
				
				case @"Label_Front_Call":
					Label_Front_Call = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Front_Flower01":
					Sprite_Front_Flower01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Front_Flower02":
					Sprite_Front_Flower02 = o as global::UISprite;
					break;
				
				
				
				// Btn_Front_Troop uses the four-script set. Its background, icon, count and plus
				// sprite are matched as separate names just after it.
				case @"Btn_Front_Troop":
					if (o is UIButton)
					{
						Btn_Front_Troop = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Front_Troop_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Front_Troop_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_Front_Troop_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Front_TroopBG":
					SSprite_Front_TroopBG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Sprite_Front_TroopIcon":
					Sprite_Front_TroopIcon = o as global::UISprite;
					break;
				
				
				
				case @"Label_Front_TroopCount":
					Label_Front_TroopCount = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Front_TroopPlus":
					Sprite_Front_TroopPlus = o as global::UISprite;
					break;
				
				
				
				// Btn_Front_General uses the same four checks. Its LV label, icon, crown and plus
				// sprite are separate bare-cast children.
				case @"Btn_Front_General":
					if (o is UIButton)
					{
						Btn_Front_General = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Front_General_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Front_General_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_Front_General_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Front_GeneralBG":
					SSprite_Front_GeneralBG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_Front_GeneralLV":
					Label_Front_GeneralLV = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Front_GeneralIcon":
					Sprite_Front_GeneralIcon = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Front_GeneralCrown":
					Sprite_Front_GeneralCrown = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Front_GeneralPlus":
					Sprite_Front_GeneralPlus = o as global::UISprite;
					break;
				
				
				
				// The Middle block mirrors the Front block. Label_Middle_FightFroce must match its
				// hierarchy name exactly as written for the field to be set.
				case @"Sprite_MiddleBG":
					Sprite_MiddleBG = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Middle_FightForce":
					Sprite_Middle_FightForce = o as global::UISprite;
					break;
				
				
				
				case @"Label_Middle_FightFroce":
					Label_Middle_FightFroce = o as global::UILabel;
					break;
				
				
				
				case @"Label_Middle_Title":
					Label_Middle_Title = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Middle_line":
					Sprite_Middle_line = o as global::UISprite;
					break;
				
				
				
				case @"Label_Middle_Call":
					Label_Middle_Call = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Middle_Flower01":
					Sprite_Middle_Flower01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Middle_Flower02":
					Sprite_Middle_Flower02 = o as global::UISprite;
					break;
				
				
				
				// In the Middle block the General button comes before the Troop button, the
				// reverse of Front. Case order does not matter, since only name equality decides.
				case @"Btn_Middle_General":
					if (o is UIButton)
					{
						Btn_Middle_General = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Middle_General_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Middle_General_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_Middle_General_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Middle_GeneralBG":
					SSprite_Middle_GeneralBG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_Middle_GeneralLV":
					Label_Middle_GeneralLV = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Middle_GeneralIcon":
					Sprite_Middle_GeneralIcon = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Middle_GeneralCrown":
					Sprite_Middle_GeneralCrown = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Middle_GeneralPlus":
					Sprite_Middle_GeneralPlus = o as global::UISprite;
					break;
				
				
				
				case @"Btn_Middle_Troop":
					if (o is UIButton)
					{
						Btn_Middle_Troop = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Middle_Troop_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Middle_Troop_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_Middle_Troop_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Middle_TroopBG":
					SSprite_Middle_TroopBG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Sprite_Middle_TroopIcon":
					Sprite_Middle_TroopIcon = o as global::UISprite;
					break;
				
				
				
				case @"Label_Middle_TroopCount":
					Label_Middle_TroopCount = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Middle_TroopPlus":
					Sprite_Middle_TroopPlus = o as global::UISprite;
					break;
				
				
				
				// The Back block repeats the pattern a third time. Label_Back_FightFroce is
				// matched by its exact spelling like its Middle counterpart.
				case @"Sprite_BackBG":
					Sprite_BackBG = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Back_FightForce":
					Sprite_Back_FightForce = o as global::UISprite;
					break;
				
				
				
				case @"Label_Back_FightFroce":
					Label_Back_FightFroce = o as global::UILabel;
					break;
				
				
				
				case @"Label_Back_Title":
					Label_Back_Title = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Back_line":
					Sprite_Back_line = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Back_Flower01":
					Sprite_Back_Flower01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Back_Flower02":
					Sprite_Back_Flower02 = o as global::UISprite;
					break;
				
				
				
				case @"Label_Back_Call":
					Label_Back_Call = o as global::UILabel;
					break;
				
				
				
				// Btn_Back_General and Btn_Back_Troop are distinct from the earlier Btn_Back. Each
				// string matches only its own object.
				case @"Btn_Back_General":
					if (o is UIButton)
					{
						Btn_Back_General = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Back_General_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Back_General_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_Back_General_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Back_GeneralBG":
					SSprite_Back_GeneralBG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_Back_GeneralLV":
					Label_Back_GeneralLV = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Back_GeneralIcon":
					Sprite_Back_GeneralIcon = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Back_GeneralCrown":
					Sprite_Back_GeneralCrown = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Back_GeneralPlus":
					Sprite_Back_GeneralPlus = o as global::UISprite;
					break;
				
				
				
				case @"Btn_Back_Troop":
					if (o is UIButton)
					{
						Btn_Back_Troop = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Back_Troop_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Back_Troop_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_Back_Troop_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Back_TroopBG":
					SSprite_Back_TroopBG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Sprite_Back_TroopIcon":
					Sprite_Back_TroopIcon = o as global::UISprite;
					break;
				
				
				
				case @"Label_Back_TroopCount":
					Label_Back_TroopCount = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Back_TroopPlus":
					Sprite_Back_TroopPlus = o as global::UISprite;
					break;
				
				
				
				// Btn_Troop, Btn_General and Btn_Auto below each use the four-script set.
				// Sprite_Crown between them is a plain bare cast.
				case @"Btn_Troop":
					if (o is UIButton)
					{
						Btn_Troop = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Troop_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Troop_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_Troop_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_Troop_BG":
					SSprite_Btn_Troop_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_Troop":
					Label_Troop = o as global::UILabel;
					break;
				
				
				
				case @"Btn_General":
					if (o is UIButton)
					{
						Btn_General = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_General_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_General_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_General_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_General_BG":
					SSprite_Btn_General_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_General":
					Label_General = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_Crown":
					Sprite_Crown = o as global::UISprite;
					break;
				
				
				
				case @"Btn_Auto":
					if (o is UIButton)
					{
						Btn_Auto = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_Auto_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_Auto_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_Auto_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_Auto_BG":
					SSprite_Btn_Auto_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_Auto":
					Label_Auto = o as global::UILabel;
					break;
				
				
				
				// The challenger list object carries both a UIPanel and a UIDraggablePanel. The
				// two guarded checks store both, whichever is visited first.
				case @"T_ChallengerPanel":
					if (o is UIPanel)
					{
						T_ChallengerPanel = o as global::UIPanel;
					}
					
					if (o is UIDraggablePanel)
					{
						T_Draggable_ChallengerPanel = o as global::UIDraggablePanel;
					}
					
					break;
				
				
				
				case @"T_ChallengerGrid":
					T_ChallengerGrid = o as global::UIGrid;
					break;
				
				
				
				// This is a bare cast to UIDragPanelContents, so T_Challenger ends null if another
				// MonoBehaviour on that object is visited after the drag component.
				case @"T_Challenger":
					T_Challenger = o as global::UIDragPanelContents;
					break;
				
				
				
				// The row background holds a sprite plus drag contents, both kept through separate
				// is checks. With several rows sharing this name, the last row visited supplies
				// both fields.
				case @"Sprite_T_ChallengerBG01":
					if (o is UISprite)
					{
						Sprite_T_ChallengerBG01 = o as global::UISprite;
					}
					
					if (o is UIDragPanelContents)
					{
						Sprite_T_ChallengerBG01_UIDragPanelContents = o as global::UIDragPanelContents;
					}
					
					break;
				
				
				
				// These challenger row widgets are bare casts into single fields. They behave like
				// the slot rules above when names repeat across rows.
				case @"Sprite_T_ChallengerHead":
					Sprite_T_ChallengerHead = o as global::UISprite;
					break;
				
				
				
				case @"Label_T_ChallengerRank":
					Label_T_ChallengerRank = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_T_ChallengerFightForce":
					Sprite_T_ChallengerFightForce = o as global::UISprite;
					break;
				
				
				
				case @"Label_T_ChallengerName":
					Label_T_ChallengerName = o as global::UILabel;
					break;
				
				
				
				case @"Label_T_ChallengerFightForce":
					Label_T_ChallengerFightForce = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_T_ChallengerBG02":
					Sprite_T_ChallengerBG02 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_T_ChallengerRank":
					Sprite_T_ChallengerRank = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_T_ChallengerCrown":
					Sprite_T_ChallengerCrown = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_T_ChallengerIcon":
					Sprite_T_ChallengerIcon = o as global::UISprite;
					break;
				
				
				
				// Btn_T_Fight and Btn_T_Money follow the four-script set. Their backgrounds and
				// labels are matched as separate names.
				case @"Btn_T_Fight":
					if (o is UIButton)
					{
						Btn_T_Fight = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_T_Fight_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_T_Fight_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_T_Fight_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_T_Fight_BG":
					SSprite_Btn_T_Fight_BG = o as global::UISlicedSprite;
					break;
				
				
				
				case @"Label_T_Fight":
					Label_T_Fight = o as global::UILabel;
					break;
				
				
				
				case @"Btn_T_Money":
					if (o is UIButton)
					{
						Btn_T_Money = o as global::UIButton;
					}
					
					if (o is UIButtonSound)
					{
						Btn_T_Money_UIButtonSound = o as global::UIButtonSound;
					}
					
					if (o is UIButtonDelegate)
					{
						Btn_T_Money_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					if (o is UIButtonPlayAnimation)
					{
						Btn_T_Money_UIButtonPlayAnimation = o as global::UIButtonPlayAnimation;
					}
					
					break;
				
				
				
				case @"SSprite_Btn_T_Money_BG":
					SSprite_Btn_T_Money_BG = o as global::UISlicedSprite;
					break;
				
				
				
				// The off-label, diamond and money widgets linked here are bare casts.
				case @"Sprite_T_OffBG":
					Sprite_T_OffBG = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_T_Diamond":
					Sprite_T_Diamond = o as global::UISprite;
					break;
				
				
				
				case @"Label_T_Money":
					Label_T_Money = o as global::UILabel;
					break;
				
				
				
				case @"Label_T_Off":
					Label_T_Off = o as global::UILabel;
					break;
				
				
				
				// The Trojanwar decoration sprites and time label are single fields.
				case @"Sprite_Trojanwar_Flower02":
					Sprite_Trojanwar_Flower02 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Trojanwar_Flower01":
					Sprite_Trojanwar_Flower01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_Trojanwar_line":
					Sprite_Trojanwar_line = o as global::UISprite;
					break;
				
				
				
				case @"Label_Trojanwar_Time":
					Label_Trojanwar_Time = o as global::UILabel;
					break;
				
				
				
				// Pnl_TrojanwarAward is the award popup panel. The many decorative pieces after it
				// are each linked by exact name into their own field.
				case @"Pnl_TrojanwarAward":
					Pnl_TrojanwarAward = o as global::UIPanel;
					break;
				
				
				
				case @"Sprite_TrojanwarAward_BG":
					Sprite_TrojanwarAward_BG = o as global::UISprite;
					break;
				
				
				
				// This background carries a sliced sprite and a button delegate, each kept through
				// its own is check. SSprite_BG does not match SSprite_TabBG or the other SSprite_
				// names.
				case @"SSprite_BG":
					if (o is UISlicedSprite)
					{
						SSprite_BG = o as global::UISlicedSprite;
					}
					
					if (o is UIButtonDelegate)
					{
						SSprite_BG_UIButtonDelegate = o as global::UIButtonDelegate;
					}
					
					break;
				
				
				
				case @"Label_TrojanwarAward_Title":
					Label_TrojanwarAward_Title = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_TrojanwarAward_line01":
					Sprite_TrojanwarAward_line01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_TrojanwarAward_line02":
					Sprite_TrojanwarAward_line02 = o as global::UISprite;
					break;
				
				
				
				case @"Label_TrojanwarAward_Explan01":
					Label_TrojanwarAward_Explan01 = o as global::UILabel;
					break;
				
				
				
				// The 1st, 2nd and 3rd place groups each have chat lines, a chat label, crown and
				// decoration panels, a rank label, a coin sprite and two labels. Each piece is a
				// separate bare case.
				case @"Sprite_1stChat_line01":
					Sprite_1stChat_line01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_1stChat_line02":
					Sprite_1stChat_line02 = o as global::UISprite;
					break;
				
				
				
				case @"Label_1stChat_test":
					Label_1stChat_test = o as global::UILabel;
					break;
				
				
				
				// Award_1stCrown, Award_1st01 and Award_1st02 are cast to UIPanel, while the star,
				// cloud and flower pieces under them are UISprites.
				case @"Award_1stCrown":
					Award_1stCrown = o as global::UIPanel;
					break;
				
				
				
				case @"Sprite_1stCrown_Crown":
					Sprite_1stCrown_Crown = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_1stCrown_Flower":
					Sprite_1stCrown_Flower = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_1stCrown_Star01":
					Sprite_1stCrown_Star01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_1stCrown_Star02":
					Sprite_1stCrown_Star02 = o as global::UISprite;
					break;
				
				
				
				case @"Award_1st01":
					Award_1st01 = o as global::UIPanel;
					break;
				
				
				
				case @"Sprite_1st01_Cloud":
					Sprite_1st01_Cloud = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_1st01_Star01":
					Sprite_1st01_Star01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_1st01_Star02":
					Sprite_1st01_Star02 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_1st01_Star03":
					Sprite_1st01_Star03 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_1st01_Star04":
					Sprite_1st01_Star04 = o as global::UISprite;
					break;
				
				
				
				case @"Award_1st02":
					Award_1st02 = o as global::UIPanel;
					break;
				
				
				
				case @"Sprite_1st02_Flower":
					Sprite_1st02_Flower = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_1st02_Star01":
					Sprite_1st02_Star01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_1st02_Star02":
					Sprite_1st02_Star02 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_1st02_Star03":
					Sprite_1st02_Star03 = o as global::UISprite;
					break;
				
				
				
				case @"Label_1st":
					Label_1st = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_1st_Coin":
					Sprite_1st_Coin = o as global::UISprite;
					break;
				
				
				
				case @"Label_1st_01":
					Label_1st_01 = o as global::UILabel;
					break;
				
				
				
				case @"Label_1st_02":
					Label_1st_02 = o as global::UILabel;
					break;
				
				
				
				// The 2nd place group starts here, with the same chat line and label pieces as 1st
				// place under 2nd-prefixed names.
				case @"Sprite_2ndChat_line01":
					Sprite_2ndChat_line01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2ndChat_line02":
					Sprite_2ndChat_line02 = o as global::UISprite;
					break;
				
				
				
				case @"Label_2ndChat_test":
					Label_2ndChat_test = o as global::UILabel;
					break;
				
				
				
				// The 2nd place crown and decoration panels are UIPanel casts. Their stars, lines
				// and circles are UISprites with left and right variants kept as separate names.
				case @"Award_2ndCrown":
					Award_2ndCrown = o as global::UIPanel;
					break;
				
				
				
				case @"Sprite_2ndCrown_Crown":
					Sprite_2ndCrown_Crown = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2ndCrown_Star01":
					Sprite_2ndCrown_Star01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2ndCrown_Star02":
					Sprite_2ndCrown_Star02 = o as global::UISprite;
					break;
				
				
				
				case @"Award_2nd02":
					Award_2nd02 = o as global::UIPanel;
					break;
				
				
				
				case @"Sprite_2nd02_RStar01":
					Sprite_2nd02_RStar01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2nd02_RStar02":
					Sprite_2nd02_RStar02 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2nd02_RStar03":
					Sprite_2nd02_RStar03 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2nd02_RStar04":
					Sprite_2nd02_RStar04 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2nd02_LStar01":
					Sprite_2nd02_LStar01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2nd02_LStar02":
					Sprite_2nd02_LStar02 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2nd02_LStar03":
					Sprite_2nd02_LStar03 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2nd02_LStar04":
					Sprite_2nd02_LStar04 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2nd02_Line01":
					Sprite_2nd02_Line01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2nd02_Line02":
					Sprite_2nd02_Line02 = o as global::UISprite;
					break;
				
				
				
				case @"Award_2nd01":
					Award_2nd01 = o as global::UIPanel;
					break;
				
				
				
				case @"Sprite_2nd01_Circle01":
					Sprite_2nd01_Circle01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2nd01_Circle02":
					Sprite_2nd01_Circle02 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_2nd01_Circle03":
					Sprite_2nd01_Circle03 = o as global::UISprite;
					break;
				
				
				
				case @"Label_2nd":
					Label_2nd = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_2nd_Coin":
					Sprite_2nd_Coin = o as global::UISprite;
					break;
				
				
				
				case @"Label_2nd_01":
					Label_2nd_01 = o as global::UILabel;
					break;
				
				
				
				case @"Label_2nd_02":
					Label_2nd_02 = o as global::UILabel;
					break;
				
				
				
				// The 3rd place group has a crown sprite but no crown panel case. Its decoration
				// panels are Award_3rd01 and Award_3rd02.
				case @"Sprite_3rdChat_line01":
					Sprite_3rdChat_line01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_3rdChat_line02":
					Sprite_3rdChat_line02 = o as global::UISprite;
					break;
				
				
				
				case @"Label_3rdChat_test":
					Label_3rdChat_test = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_3rdCrown_Crown":
					Sprite_3rdCrown_Crown = o as global::UISprite;
					break;
				
				
				
				case @"Award_3rd01":
					Award_3rd01 = o as global::UIPanel;
					break;
				
				
				
				case @"Sprite_3rd02_Pluse01":
					Sprite_3rd02_Pluse01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_3rd02_Pluse02":
					Sprite_3rd02_Pluse02 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_3rd02_Pluse03":
					Sprite_3rd02_Pluse03 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_3rd02_Line01":
					Sprite_3rd02_Line01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_3rd02_Line02":
					Sprite_3rd02_Line02 = o as global::UISprite;
					break;
				
				
				
				case @"Award_3rd02":
					Award_3rd02 = o as global::UIPanel;
					break;
				
				
				
				case @"Sprite_3rd01_Star01":
					Sprite_3rd01_Star01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_3rd01_Star02":
					Sprite_3rd01_Star02 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_3rd01_Star03":
					Sprite_3rd01_Star03 = o as global::UISprite;
					break;
				
				
				
				case @"Label_3rd":
					Label_3rd = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_3rd_Coin":
					Sprite_3rd_Coin = o as global::UISprite;
					break;
				
				
				
				case @"Label_3rd_01":
					Label_3rd_01 = o as global::UILabel;
					break;
				
				
				
				case @"Label_3rd_02":
					Label_3rd_02 = o as global::UILabel;
					break;
				
				
				
				// The 10th and 50th entries each have a rank label, a coin sprite and a second
				// label, but no _01 label.
				case @"Label_10th":
					Label_10th = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_10th_Coin":
					Sprite_10th_Coin = o as global::UISprite;
					break;
				
				
				
				case @"Label_10th_02":
					Label_10th_02 = o as global::UILabel;
					break;
				
				
				
				case @"Label_50th":
					Label_50th = o as global::UILabel;
					break;
				
				
				
				case @"Sprite_50th_Coin":
					Sprite_50th_Coin = o as global::UISprite;
					break;
				
				
				
				case @"Label_50th_02":
					Label_50th_02 = o as global::UILabel;
					break;
				
				
				
				case @"Label_TrojanwarAward_Explan02":
					Label_TrojanwarAward_Explan02 = o as global::UILabel;
					break;
				
				
				
				// The closing award decorations (icon, points, flowers) are bare casts. Once the
				// last component has been visited the method returns without checking which fields
				// were set, so any name absent from the hierarchy leaves its field at its earlier
				// value.
				case @"Sprite_TrojanwarAward_Icon":
					Sprite_TrojanwarAward_Icon = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_TrojanwarAward_point01":
					Sprite_TrojanwarAward_point01 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_TrojanwarAward_point02":
					Sprite_TrojanwarAward_point02 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_TrojanwarAward_point03":
					Sprite_TrojanwarAward_point03 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_TrojanwarAward_Flower02":
					Sprite_TrojanwarAward_Flower02 = o as global::UISprite;
					break;
				
				
				
				case @"Sprite_TrojanwarAward_Flower01":
					Sprite_TrojanwarAward_Flower01 = o as global::UISprite;
					break;
				
				
				
			}
		}
	}
}
