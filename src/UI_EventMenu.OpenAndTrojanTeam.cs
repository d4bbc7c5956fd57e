/*
 * Builds and drives the event menu: its tabs, the glory battle challenger and award slots, the
 * fight medal buttons and the Trojan war views with their team, past and award panels. Awake links
 * components, fills label text, then runs Init, which wires every button delegate, builds the cell
 * templates and starts the Trojan area hidden. Open refreshes the visible data, sends the server
 * requests this menu needs, then calls CheckPage to decide which tabs show and which one starts
 * selected. ChangeTroajnTab switches the Trojan sub-panels. openToTrojan is set when the event
 * shop is opened from here, read by CheckPage, and cleared when the close animation ends.
 */
using UnityEngine;
using System;

public partial class UI_EventMenu : UIBase
{
	/// <summary>
	/// Read-only view of the last Trojan tab passed to ChangeTroajnTab; a call with None leaves it
	/// unchanged.
	/// </summary>
	public UI_EventMenu.ETrojanTab GetCurrentTrojanTab
	{
		get
		{
			return this.CurrentTrojanTab;
		}
	}

	private void Init()
	{
		// Any exception during setup is logged and the menu closes itself, so a missing component
		// can't leave it half wired.
		try
		{
			// The hint label's starting position is saved before anything else can move it.
			this.DEFAULT_SELECTHINT_POS = this.Lbl_SelectHint.cachedTransform.localPosition;
			
			// All three tab backgrounds get the same sprite first; tab 1 is then given a different
			// sprite and a depth above the others, so it starts out looking selected.
			GlobalFunction.SetSprite(this.Sprite_Tab1_BG, "BTN_003_U", string.Empty);
			GlobalFunction.SetSprite(this.Sprite_Tab2_BG, "BTN_003_U", string.Empty);
			GlobalFunction.SetSprite(this.Sprite_Tab3_BG, "BTN_003_U", string.Empty);
			
			// Both colours are read from the labels before any code below changes their text or
			// state, so tab 1's colour is stored as the default and tab 2's as the gray one.
			Tab_LabelDefalt_Color = this.Lbl_Tab1.color;
			Tab_LabelGray_Color = this.Lbl_Tab2.color;
			
			this.Sprite_Tab1_BG.depth = tabBtnInitDepth - 1;
			this.Sprite_Tab2_BG.depth = tabBtnInitDepth - 2;
			
			GlobalFunction.SetSprite(this.Sprite_Tab1_BG, "BTN_003_N", string.Empty);
			this.Sprite_Tab1_BG.depth = tabBtnInitDepth + 1;
			// InitText has already run and set this label, so this text is the one that remains.
			this.Lbl_Tab2.text = "公會活動";
			
			tabBtnInitDepth = this.SSprite_TabBG.depth;
			
			// The tags 0 to 3 are what let the single OnTabClick handler tell the four tabs apart.
			this.Tab1_GloriousBattle_Delegate.Tag = 0;
			this.Tab2_Guild_Delegate.Tag = 1;
			this.Tab3_Fight_Delegate.Tag = 2;
			this.Tab4_PreSet_Delegate.Tag = 3;
			
			// Pressing the backdrop closes the menu just as the back button does.
			this.Btn_Back_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnCloseClick);
			this.Event_Menu_SSprite_BG_Delegate.OnPress_Event += new UIButtonDelegate.eventHandler(this.OnCloseClick);
			
			// Handlers assigned with = replace whatever the delegate already held, while those
			// added with += stack onto existing ones.
			this.Btn_Retry_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnRetryClick);
			this.Btn_Rank_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnRankClick);
			this.ChallengerSlot_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnChallengerClick);
			this.Btn_OK_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnOKClick);
			
			this.Tab1_GloriousBattle_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnTabClick);
			this.Tab2_Guild_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnTabClick);
			this.Tab3_Fight_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnTabClick);
			this.Tab4_PreSet_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnTabClick);
			
			this.AwardSlot_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnRndAwardInfoClick);
				
			this.Btn_Refresh_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnRefreshClick);
			
			int i;
			// Five medal buttons and five reward slots share OnFightGetClick; both arrays must
			// hold at least five entries or this throws and the catch closes the menu.
			for(i = 0; i < 5; i++)
			{
				this.Fight_MedalGet_UIButtonDelegate[i].OnClick_Event = new UIButtonDelegate.eventHandler(this.OnFightGetClick);
				this.Fight_RewardDelegate[i].OnClick_Event += new UIButtonDelegate.eventHandler(this.OnFightGetClick);
			}
			
			this.SetupComponentNames();
			// The template challenger cell is packed from the scene's single slot and its parts,
			// then hidden; the award template is built the same way, and both are ready before
			// CreateChallengerSlot and CreateAwardSlot run.
			this.Template_Challenger = default(ChallengerCell);
			this.Template_Challenger.Obj = this.ChallengerSlot_Delegate.gameObject;
			this.Template_Challenger.Delegate = this.ChallengerSlot_Delegate;
			this.Template_Challenger.LV = this.Lbl_ChallengerLV;
			this.Template_Challenger.Icon = this.Sprite_ChallengerIcon;
			this.Template_Challenger.KingIcon = this.Sprite_King;
			this.Template_Challenger.Dragon = this.Sprite_Dragon;
			this.Template_Challenger.BG = this.Sprite_SlotBG;
			this.Template_Challenger.ChallengerSlotAnimetion = this.ChallengerSlotAnimetion;
			this.Template_Challenger.Obj.SetActive(false);
			
			this.Template_Award = default(AwardCell);
			this.Template_Award.Init(this.AwardSlot_Delegate.gameObject);
			this.Template_Award.SetActive(false);
			
			this.CreateChallengerSlot();
			this.CreateAwardSlot();

			this.Lbl_NoAvailableEventHint.cachedGameObject.SetActive(false);

			// Only tab 1 stays visible here; CheckPage decides the final tab set when the menu
			// opens.
			this.Tab2_Guild.gameObject.SetActive(false);
			this.Tab3_Fight.gameObject.SetActive(false);
			this.Tab4_PreSet.gameObject.SetActive(false);
			this.Btn_Retry.gameObject.SetActive(false);
			this.Btn_Refresh.gameObject.SetActive(true);

			//特洛伊相關
			Net_TrojanData.MySelf.Init();
			this.InitTrojanAward();
			this.Init_TrojanWar();
			this.SetupTrojanChallengeCellComponentNames();
			this.ChangeTroajnTab(ETrojanTab.None);
			this.Btn_T_Refresh_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_TRefresh);
			this.Btn_T_AddApple_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_AddApple);
			this.Btn_Troop_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_Troop);
			this.Btn_General_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_General);
			this.Btn_T_Award_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_TrojanAward);
			// Clicking the award panel's background and the award button both go to the same
			// handler.
			this.SSprite_BG_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_TrojanAward);
			this.Btn_Auto_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamAutoClick);
			this.Btn_T_Shop_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanShopClick);
			this.Btn_T_Team_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamClick);
			this.Btn_T_Past_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanPastClick);
			// Both war buttons share one handler; one is shown on the Team tab and the other on
			// the Past tab.
			this.Btn_Trojanwar01_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_TrojanWar);
			this.Btn_Trojanwar02_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_TrojanWar);
			this.Btn_Front_General_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamGeneralClick);
			this.Btn_Middle_General_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamGeneralClick);
			this.Btn_Back_General_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamGeneralClick);
			this.Btn_Front_Troop_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamTroopClick);
			this.Btn_Middle_Troop_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamTroopClick);
			this.Btn_Back_Troop_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamTroopClick);
			// Tags 0, 1 and 2 mark front, middle and back; the click handlers cast this tag
			// straight to UI_EventShop.ETeamPos.
			this.Btn_Front_General_UIButtonDelegate.Tag = 0;
			this.Btn_Middle_General_UIButtonDelegate.Tag = 1;
			this.Btn_Back_General_UIButtonDelegate.Tag = 2;
			this.Btn_Front_Troop_UIButtonDelegate.Tag = 0;
			this.Btn_Middle_Troop_UIButtonDelegate.Tag = 1;
			this.Btn_Back_Troop_UIButtonDelegate.Tag = 2;			
		}
		catch(Exception e)
		{
			Debug.LogException(e, this);
			this.Close();
		}
	}
	
	/// <summary>
	/// Component links must exist before InitText and Init read them, and InitText runs before Init
	/// so that Init's label changes win.
	/// </summary>
	public void Awake()
	{
		this.StartComponentLinks();
		this.InitText();
		this.Init();
	}

	/// <summary>
	/// Label text is set only where the label is linked; the later checks use Unity's implicit
	/// object-to-bool test, which is also false for a destroyed object.
	/// </summary>
	private void InitText() 
	{
		if(this.Lbl_Title != null)
		{
			this.Lbl_Title.text = "活動";
		}
		
		if(this.Lbl_Btn_Rank != null)
		{
			this.Lbl_Btn_Rank.text = "排行榜";
		}
		
		if(this.Lbl_Btn_Refresh != null)
		{
			this.Lbl_Btn_Refresh.text = "刷新";
		}

		if(this.Lbl_Btn_OK != null)
		{
			this.Lbl_Btn_OK.text = CONSTSTRING.UI_COMMON_OK;
		}

		if(this.Lbl_Btn_Retry != null)
		{
			this.Lbl_Btn_Retry.text = "X";
		}

		if(this.Lbl_Btn_Retry_RubyNumber != null)
		{
			// The retry cost comes from resetPrice as it is when Awake runs.
			this.Lbl_Btn_Retry_RubyNumber.text = resetPrice.ToString();
		}
		
		if(this.Lbl_ChallengerLV != null)
		{
			this.Lbl_ChallengerLV.text = string.Empty;
		}
		
		if(this.Lbl_Chellenge != null)
		{
			this.Lbl_Chellenge.text = "挑戰:";
		}
		
		if(this.Lbl_AwardName != null)
		{
			this.Lbl_AwardName.text = "獎勵:";
		}
		
		if(this.Lbl_Intro != null)
		{
			this.Lbl_Intro.text = "以你的榮耀和名譽來挑戰對手.";
		}
		
		if(Lbl_Time != null)
		{
			// Scans the award table from index 1, so entry 0 is never checked; the first row with
			// MarkID 529 gives the start and end times and the loop stops. If no row matches,
			// Lbl_Time keeps its text.
			for(int index = 1; index < Main.TableManager.AwardDataTable.Length; index++)
			{
				if(Main.TableManager.AwardDataTable[index].MarkID == 529)
				{
					DateTime startDate = GlobalFunction.Double_To_DateTime(Main.TableManager.AwardDataTable[index].Start_Time);
					DateTime endDate = GlobalFunction.Double_To_DateTime(Main.TableManager.AwardDataTable[index].End_Time);
					
					// Date parts are plain integers, so month and day are not zero padded, for
					// example 5 for May rather than 05; the time part uses the current culture's
					// short time format.
					Lbl_Time.text = string.Format(
						"{0}/{1}/{2} {3} ~ {4}/{5}/{6} {7}", 
						startDate.Year, 
						startDate.Month, 
						startDate.Day, 
						startDate.ToShortTimeString(), 
						endDate.Year, 
						endDate.Month, 
						endDate.Day, 
						endDate.ToShortTimeString());
					break;
				}
			}
		}
		
		if(this.Lbl_SelectChallenger != null)
		{
			this.Lbl_SelectChallenger.text = "選擇挑戰者:";
		}

		if(this.Lbl_Score != null)
		{
			this.Lbl_Score.text = "分數:";
		}
		
		if(this.Lbl_Score_Num != null)
		{
			this.Lbl_Score_Num.text = string.Empty;
		}
		
		if(Lbl_NoAvailableEventHint != null)
		{
			Lbl_NoAvailableEventHint.text = "目前沒有活動";
		}
		
		if(Lbl_Tab1 != null)
		{
			Lbl_Tab1.text = "光榮之爭";
		}
		
		if(Lbl_Tab2 != null)
		{
			Lbl_Tab2.text = "預設";
		}
		
		if(Lbl_FoodNumber != null)
		{
			this.Lbl_FoodNumber.text = string.Empty;
		}
		
		if(Lbl_RubyNumber != null)
		{
			this.Lbl_RubyNumber.text = string.Empty;
		}
		
		if(Lbl_StoneNumber != null)
		{
			Lbl_StoneNumber.text = string.Empty;
		}
		
		if(this.Fight_Massage)
		{
			Fight_Massage.text = string.Empty;
		}
		if(this.Fight_Caption)
		{
			Fight_Caption.text = "活動說明：";
		}
		if(this.Fight_CaptionMassage)
		{
			Fight_CaptionMassage.text = string.Empty;
		}
				
		//特洛伊相關
		if(this.Label_T_Team)
		{
			this.Label_T_Team.text = CONSTSTRING.UI_EVENTMENU_BTN_TEAM;
		}
		
		if(this.Label_Front_Title)
		{
			this.Label_Front_Title.text = CONSTSTRING.UI_EVENTMENU_TEAM_FRONT_ROW_TITLE;
		}
		
		if(this.Label_Middle_Title)
		{
			this.Label_Middle_Title.text = CONSTSTRING.UI_EVENTMENU_TEAM_MIDDLE_ROW_TITLE;
		}
		
		if(this.Label_Back_Title)
		{
			this.Label_Back_Title.text = CONSTSTRING.UI_EVENTMENU_TEAM_BACK_ROW_TITLE;
		}
		
		if(this.Label_T_Past)
		{
			this.Label_T_Past.text = CONSTSTRING.UI_EVENTMENU_BTN_PAST;
		}
		
		if(this.Label_Trojanwar01)
		{
			this.Label_Trojanwar01.text = CONSTSTRING.UI_EVENTMENU_BTN_WAR;
		}
		
		if(this.Label_Trojanwar02)
		{
			this.Label_Trojanwar02.text = CONSTSTRING.UI_EVENTMENU_BTN_WAR;
		}

		if(this.Label_Troop)
		{
			this.Label_Troop.text = "部隊";
		}
		
		if(this.Label_General)
		{
			this.Label_General.text = CONSTSTRING.UI_TROOP_GENERAL;
		}
		
		if(this.Label_Auto)
		{
			this.Label_Auto.text = CONSTSTRING.UI_EVENTMENU_BTN_AUTO;
		}
		
		if(this.Label_T_Award)
		{
			this.Label_T_Award.text = CONSTSTRING.UI_EVENTMENU_BTN_AWARD;
		}
		
		if(this.Label_T_Shop)
		{
			this.Label_T_Shop.text = CONSTSTRING.UI_EVENTSHOP_SHOP;
		}
		
		if(this.Label_TrojanwarAward_Title)
		{
			this.Label_TrojanwarAward_Title.text = CONSTSTRING.UI_EVENTMENU_BTN_AWARD;
		}
		
		if(this.Label_TrojanwarAward_Explan01)
		{
			this.Label_TrojanwarAward_Explan01.text = CONSTSTRING.UI_EVENTMENU_TAWARD_EXPLAIN1;
		}
		
		if(this.Label_TrojanwarAward_Explan02)
		{
			this.Label_TrojanwarAward_Explan02.text = CONSTSTRING.UI_EVENTMENU_TAWARD_EXPLAIN2;
		}
		
		if(this.Label_1st)
		{
			this.Label_1st.text = CONSTSTRING.UI_EVENTMENU_TAWARD_1ST;
		}
		
		if(this.Label_2nd)
		{
			Label_2nd.text = CONSTSTRING.UI_EVENTMENU_TAWARD_2ND;
		}
		
		if(Label_3rd)
		{
			Label_3rd.text = CONSTSTRING.UI_EVENTMENU_TAWARD_3RD;
		}
		
		if(this.Label_10th)
		{
			this.Label_10th.text = CONSTSTRING.UI_EVENTMENU_TAWARD_10TH;
		}
		
		if(this.Label_50th)
		{
			Label_50th.text = CONSTSTRING.UI_EVENTMENU_TAWARD_50TH;
		}
		
		if(this.Label_1stChat_test)
		{
			Label_1stChat_test.text = CONSTSTRING.UI_EVENTMENU_TAWARD_TEST;
		}
		
		if(this.Label_2ndChat_test)
		{
			Label_2ndChat_test.text = CONSTSTRING.UI_EVENTMENU_TAWARD_TEST;
		}
		
		if(this.Label_3rdChat_test)
		{
			Label_3rdChat_test.text = CONSTSTRING.UI_EVENTMENU_TAWARD_TEST;
		}
		
		if(this.Label_T_Refresh)
		{
			Label_T_Refresh.text = CONSTSTRING.UI_EVENTMENU_BTN_REFRESH;
		}
	}
	
	/// <summary>
	/// Collects the parent object of each rank 1, 2 and 3 decoration into index 0, 1 and 2 of the
	/// four arrays, so each index stands for one rank. There are no null checks, so a missing
	/// sprite or label throws into Init's catch.
	/// </summary>
	private void InitTrojanAward()
	{
		this.TAward_Chat[0] = this.Label_1stChat_test.cachedTransform.parent.gameObject;
		this.TAward_Chat[1] = this.Label_2ndChat_test.cachedTransform.parent.gameObject;
		this.TAward_Chat[2] = this.Label_3rdChat_test.cachedTransform.parent.gameObject;
		
		this.TAward_Crown[0] = this.Sprite_1stCrown_Crown.cachedTransform.parent.gameObject;
		this.TAward_Crown[1] = this.Sprite_2ndCrown_Crown.cachedTransform.parent.gameObject;
		this.TAward_Crown[2] = this.Sprite_3rdCrown_Crown.cachedTransform.parent.gameObject;
		
		this.TAward_Deco1[0] = this.Sprite_1st01_Cloud.cachedTransform.parent.gameObject;
		this.TAward_Deco1[1] = this.Sprite_2nd01_Circle01.cachedTransform.parent.gameObject;
		this.TAward_Deco1[2] = this.Sprite_3rd01_Star01.cachedTransform.parent.gameObject;
	
		this.TAward_Deco2[0] = this.Sprite_1st02_Flower.cachedTransform.parent.gameObject;
		this.TAward_Deco2[1] = this.Sprite_2nd02_RStar01.cachedTransform.parent.gameObject;
		this.TAward_Deco2[2] = this.Sprite_3rd02_Pluse01.cachedTransform.parent.gameObject;
		
		// Centering the pivot and zeroing x and y while keeping z pins the background in the
		// middle of its parent.
		SSprite_BG.pivot = UIWidget.Pivot.Center;
		SSprite_BG.cachedTransform.localPosition = new Vector3(
			0.0f, 
			0.0f, 
			SSprite_BG.cachedTransform.localPosition.z);//設定背景不動
	}
	
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		// The selection id is reset on every open, while selectIndex is kept and passed to
		// SetChoose below.
		nowSelectID = 0;
		
		base.Open(AniPlayer);
		
		Main.UIManager.ClearResChgObjList(39, true);
		
		Main.SoundManager.PlaySound(7);
		
		// Views are refreshed from the data already held before any request goes out.
		this.UpdateInfo();
		this.SetChoose(this.ChallengerCellList, selectIndex);

		this.SetAwardSlot(this.AwardCellList, this.gloryTreasureData);

		this.CheckRank();
		this.CheckOK();
		this.CheckRetry();
		this.RefreshSelectHint();
		
		if(this.Lbl_Btn_Refresh_RubyNumber != null)
		{
			UpdateRefreshInfo();
		}

		// The glory battle data is requested only when none is held yet and the same three
		// conditions CheckPage uses for tab 1 all hold.
		if(gloryBattleData.Info == null)
		{
			if(Main.SwitchInfo.GlorySwitch != 1 && Main.SaveData.Lv >= 15 && Main.SaveData.FlagS.GetFlag_Infinity(529))
			{
				Main.NetManage.SendMsg_030_001();
			}
		}
		Main.NetManage.SendMsg_045_001(GlobalFunction.GetMarket());
		
		// _TrojanwarStatus is only set to true here, never cleared, so once the Trojan check
		// passes the Trojan tab stays enabled for later opens.
		if(CheckTrojanUICanOpen())
		{
			_TrojanwarStatus = true;
			Main.NetManage.SendMsg_022_002();
		}
		// CheckPage reads gloryBattleData.Info as it stands at this moment.
		CheckPage();
	}
	

	/// <summary>
	/// True only when the Trojan switch is 0, the player's DrogenLv is at least the N4 field of
	/// parameter 89, and at least 3 troops are open; any other switch value returns false without
	/// checking the rest.
	/// </summary>
	public bool CheckTrojanUICanOpen()
	{
		if(Main.SwitchInfo.Trojan == 0)//特洛伊功能開關
		{
			if(Main.SaveData.DrogenLv >= Main.TableManager.GetParm(89).N4 && GlobalFunction.GetTroopOpenedNum() >= 3)//需求龍之箱的LV
			{				
				return true;
			}
		}
		return false;
	}
	
	public override void Close(UIButtonPlayAnimation AniPlayer)
	{
		// During a game restart the menu closes through the overload without the animation player.
		if(Main.GameStatus == EGameStatus.ReStartGame)
		{
			base.Close();
		}
		else
		{
			base.Close(AniPlayer);
		}
	}
	public override void WhenAnimationFinish(UI_AnimationStatus status)
	{
		base.WhenAnimationFinish(status);
		
		switch(status)
        {
            case UI_AnimationStatus.ANIMATION_IN:
            {
                break;
            }
            case UI_AnimationStatus.ANIMATION_OUT:
            {
				// Clearing openToTrojan when the close animation ends means the preference for the
				// Trojan tab lasts only until the menu closes.
				this.openToTrojan = false;
                break;
            }
        }
	}
	#region 特洛伊
	public void CheckPage()
	{
		// count is the next free slot in Tabposition, so the visible tabs pack left to right in
		// the fixed order 1, 2, 3, 4 with no gaps. Example: no glory data, in a guild, fight
		// active and Trojan on puts tab 2 in slot 0, tab 3 in slot 1 and tab 4 in slot 2, with
		// FIGHT as the starting view.
		int count = 0;
		bool activeTab = false;
		this.Tab1_GloriousBattle.gameObject.SetActive(false);
		this.Tab2_Guild.gameObject.SetActive(false);
		this.Tab3_Fight.gameObject.SetActive(false);
		this.Tab4_PreSet.gameObject.SetActive(false);

		if(gloryBattleData.Info != null)
		{
			if(Main.SwitchInfo.GlorySwitch != 1 && Main.SaveData.Lv >= 15 && Main.SaveData.FlagS.GetFlag_Infinity(529))
			{
				this.Tab1_GloriousBattle.gameObject.SetActive(true);
				Tab1_GloriousBattle.gameObject.LocalPostion(Tabposition[count]);
				count++;
				if(!activeTab)
				{
					_CurrentUnitTypes = EventUnitTypes.Tab1;
					activeTab = true;
				}
			}
		}


		// The guild tab takes a slot but never becomes the starting view.
		if(Main.SaveData.GuildID != 0)
		{
			this.Tab2_Guild.gameObject.SetActive(true);
			Tab2_Guild.gameObject.LocalPostion(Tabposition[count]);
			count++;
		}
		
		
		if(_FightStatus)
		{
			this.Tab3_Fight.gameObject.SetActive(true);
			Tab3_Fight.gameObject.LocalPostion(Tabposition[count]);
			count++;
			if(!activeTab)
			{
				_CurrentUnitTypes = EventUnitTypes.FIGHT;
				activeTab = true;
			}
		}
	
		if(_TrojanwarStatus)
		{
			this.Tab4_PreSet.gameObject.SetActive(true);
			Tab4_PreSet.gameObject.LocalPostion(Tabposition[count]);
			count++;
			if(!activeTab)
			{
				_CurrentUnitTypes = EventUnitTypes.TROJAN;
				activeTab = true;
			}
			
			// Returning from the event shop, or a refresh aimed at Trojan, makes Trojan the
			// starting view even when an earlier tab claimed it.
			if(openToTrojan || refreshToTrojan)
			{
				_CurrentUnitTypes = EventUnitTypes.TROJAN;
			}
		}
		
    	// If no tab that can start the menu is active, for example when only the guild tab shows,
    	// TabUnitTable is not called and the current view is left as it was.
    	if(activeTab)
        {        	
        	this.TabUnitTable(_CurrentUnitTypes);
        }
	}
	
    private void OnTrojanTeamAutoClick(object sender, object e)
    {
		if( sender == null )
		{
			return;
		}

		UIButtonDelegate script = sender as UIButtonDelegate;

		if( script == null )
		{
			return;
		}

		// The team is sent to the server only if the best lineup differs from the current one in
		// at least one of the six general and troop ids; if all six match, nothing is sent.
		RDBTrojanBattleArray bestBattleArray = Main.SaveData.GetBestTrojanBattleArray();
		RDBTrojanBattleArray battleArray = Main.SaveData.Trojan.Battle.BattleArray;
		
		if
		(
			bestBattleArray.Front.GeneralSId == battleArray.Front.GeneralSId && bestBattleArray.Front.TroopId == battleArray.Front.TroopId && 
			bestBattleArray.Middle.GeneralSId == battleArray.Middle.GeneralSId && bestBattleArray.Middle.TroopId == battleArray.Middle.TroopId && 
			bestBattleArray.Back.GeneralSId == battleArray.Back.GeneralSId && bestBattleArray.Back.TroopId == battleArray.Back.TroopId
		)
		{
			return;
		}
		
		Main.NetManage.SendMsg_022_003(bestBattleArray);
    }
    
    private void OnTrojanTeamClick(object sender, object e)
    {
		if( sender == null )
		{
			return;
		}

		UIButtonDelegate script = sender as UIButtonDelegate;

		if( script == null )
		{
			return;
		}
		
		ChangeTroajnTab(ETrojanTab.Team);
    }
    
    private void OnTrojanPastClick(object sender, object e)
    {
		if( sender == null )
		{
			return;
		}

		UIButtonDelegate script = sender as UIButtonDelegate;

		if( script == null )
		{
			return;
		}
		
		Main.NetManage.SendMsg_022_005();

    }
    
    private void OnTrojanTeamGeneralClick(object sender, object e)
    {
		if( sender == null )
		{
			return;
		}

		UIButtonDelegate script = sender as UIButtonDelegate;

		if( script == null )
		{
			return;
		}
		// openToTrojan is set before the shop opens so that CheckPage picks the Trojan tab when
		// this menu shows again.
		openToTrojan = true;
		// The button's tag, 0 to 2, becomes the team position the shop edits, and the shop opens
		// in general mode for that slot.
		UI_EventShop.ETeamPos posType = (UI_EventShop.ETeamPos)script.Tag;
		UI_EventShop.SetEType(UI_EventShop.EContentType.Team, UI_EventShop.ETeamType.General, posType);
		
		Main.UIManager.ShowGameUI(79, true, false ); 
    }
    
    private void OnTrojanTeamTroopClick(object sender, object e)
    {
		if( sender == null )
		{
			return;
		}

		UIButtonDelegate script = sender as UIButtonDelegate;

		if( script == null )
		{
			return;
		}
		openToTrojan = true;
		// Same as the general handler, except the shop opens in soldier mode for the chosen row.
		UI_EventShop.ETeamPos posType = (UI_EventShop.ETeamPos)script.Tag;
		UI_EventShop.SetEType(UI_EventShop.EContentType.Team, UI_EventShop.ETeamType.Soldier, posType);
		
		Main.UIManager.ShowGameUI(79, true, false ); 
    }
    
    /// <summary>
    /// Unlike the team handlers this one does no sender check; it opens the shop's own page with no
    /// position.
    /// </summary>
    private void OnTrojanShopClick(object sender, object e)
    {
		openToTrojan = true;
		UI_EventShop.SetEType(UI_EventShop.EContentType.Shop, UI_EventShop.ETeamType.General, UI_EventShop.ETeamPos.None);
		
		Main.UIManager.ShowGameUI(79, true, false ); 
    }
    
    public void ChangeTroajnTab(ETrojanTab tab)
    {
		// None is used while the Trojan area is inactive: the tab label shows a countdown when the
		// player has a Trojan ID above 0 and fewer than 30 minutes remain before NextResetTime,
		// otherwise the plain title. CurrentTrojanTab is not changed in this branch.
		if(tab == ETrojanTab.None)
		{
		   if(Net_TrojanData.MySelf.ID > 0 && GlobalFunction.DateTimeToTimeGapMinute(GlobalFunction.ServerDateTime, Net_TrojanData.NextResetTime.ToDateTime()) < 30)
		   {
		   		Lbl_Tab4.text = string.Format(CONSTSTRING.UI_EVENTMENU_TROJAN_TAB_TITLE2, GlobalFunction.DateTimeToTimeGapString5(GlobalFunction.ServerDateTime, Net_TrojanData.NextResetTime.ToDateTime()));		   
		   }
		   else
		   {
		   		Lbl_Tab4.text = CONSTSTRING.UI_EVENTMENU_TROJAN_TAB_TITLE1;
		   }
		}
		else
		{
				CurrentTrojanTab = tab;
		   		Lbl_Tab4.text = CONSTSTRING.UI_EVENTMENU_TROJAN_TAB_TITLE1;
		}
		// All three panels are hidden first, so the switch below only has to show the one that
		// belongs to the chosen tab.
		GlobalFunction.SetActiveCarefully(T_ChallengerPanel.cachedGameObject, false);
		GlobalFunction.SetActiveCarefully(Team.cachedGameObject, false);
		GlobalFunction.SetActiveCarefully(T_PastPanel.cachedGameObject, false);
        // Shop and award buttons go with the Trojan container: hidden for None and shown for any
        // real tab.
        if(tab == ETrojanTab.None)
        {
        	GlobalFunction.SetActiveCarefully(Tab_Trojanwar.cachedGameObject, false);
        	Btn_T_Shop.gameObject.SetActive(false);
			Btn_T_Award.gameObject.SetActive(false);
        }
        else
        {      
        	GlobalFunction.SetActiveCarefully(Tab_Trojanwar.cachedGameObject, true);
			Btn_T_Shop.gameObject.SetActive(true);
			Btn_T_Award.gameObject.SetActive(true);
		}
		
		// Each case shows its panel and the buttons that lead to the other views; for instance,
		// the Team view offers war, past, troop and general but hides refresh and team. None
		// matches no case, so the buttons the cases toggle keep their last state.
		switch(tab)
		{
			case ETrojanTab.Trojan:
				GlobalFunction.SetActiveCarefully(T_ChallengerPanel.cachedGameObject, true);
				Btn_T_Team.gameObject.SetActive(true);		
				Btn_T_Past.gameObject.SetActive(true);	
				Btn_T_Refresh.gameObject.SetActive(true);	
				Btn_Trojanwar01.gameObject.SetActive(false);
				Btn_Trojanwar02.gameObject.SetActive(false);
				Btn_Troop.gameObject.SetActive(false);
				Btn_General.gameObject.SetActive(false);
				break;
			case ETrojanTab.Team:
				GlobalFunction.SetActiveCarefully(Team.cachedGameObject, true);
				
				Btn_Trojanwar01.gameObject.SetActive(true);
				Btn_T_Past.gameObject.SetActive(true);
				Btn_Troop.gameObject.SetActive(true);
				Btn_General.gameObject.SetActive(true);
				Btn_T_Refresh.gameObject.SetActive(false);			
				Btn_T_Team.gameObject.SetActive(false);
				Btn_Trojanwar02.gameObject.SetActive(false);
				// Only the Team and Past views load their content here; the Trojan view only
				// changes which panel and buttons show.
				UpdateTrojanContent(tab);
				break;
			case ETrojanTab.Past:
				GlobalFunction.SetActiveCarefully(T_PastPanel.cachedGameObject, true);
				
				Btn_T_Team.gameObject.SetActive(true);
				Btn_Trojanwar02.gameObject.SetActive(true);			
				
				Btn_T_Refresh.gameObject.SetActive(false);
				Btn_T_Past.gameObject.SetActive(false);
				Btn_Trojanwar01.gameObject.SetActive(false);
				Btn_Troop.gameObject.SetActive(false);
				Btn_General.gameObject.SetActive(false);
				Open_PnlPast();
				break;
		}
    }
	/// <summary>
	/// Reloads content for the stored tab; since None never overwrites CurrentTrojanTab, this uses
	/// the last real tab chosen.
	/// </summary>
	public void UpdateTrojanContent()
	{
		this.UpdateTrojanContent(this.CurrentTrojanTab);
	}
	#endregion
}
