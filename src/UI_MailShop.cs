/*
 * Drives a corner panel of shortcut buttons (mail, shop, community, invite, feedback, event,
 * bulletin) and the count badges drawn on them. Awake first binds the serialized fields by
 * scanning child GameObjects by name, then Init wires click handlers, moves the panel to its fixed
 * spot and runs every refresh method once. OpenCheck decides which buttons are visible from
 * tutorial progress, switches and save flags. The Update*Mark methods recount pending items from
 * Main.SaveData and the table manager and show or hide each badge. They are public so other code
 * can call them again when that data changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_MailShop : UIBase
{	
	/// <summary>
	/// Local position that Init forces on the panel; Init keeps the existing z.
	/// </summary>
	private const float DefaultPosX = 60;
	private const float DefaultPosY = 60;

	public UIButton Btn_Mail;
	public UIButtonScale Btn_Mail_Scale;
	public UIButtonOffset Btn_Mail_Offset;
	public UIButtonSound Btn_Mail_Sound;
	public UIButtonDelegate Btn_Mail_Delegate;
	public UISlicedSprite SSprite_Btn_L_BG;
	public UIButton Btn_Shop;
	public UIButtonScale Btn_Shop_Scale;
	public UIButtonOffset Btn_Shop_Offset;
	public UIButtonSound Btn_Shop_Sound;
	public UIButtonDelegate Btn_Shop_Delegate;
	public UISlicedSprite SSprite_Btn_R_BG;
	public UIButton Btn_Community;
	public UIButtonScale Btn_Community_Scale;
	public UIButtonOffset Btn_Community_Offset;
	public UIButtonSound Btn_Community_Sound;
	public UIButtonDelegate Btn_Community_Delegate;
	public UISlicedSprite SSprite_Btn_C_BG;
	public UIButton Btn_FeedBack;
	public UIButtonScale Btn_FeedBack_Scale;
	public UIButtonOffset Btn_FeedBack_Offset;
	public UIButtonSound Btn_FeedBack_Sound;
	public UIButtonDelegate Btn_FeedBack_Delegate;
	public UISlicedSprite SSprite_Btn_FeedBack_BG;
	public UIButton Btn_Event;
	public UIButtonScale Btn_Event_Scale;
	public UIButtonOffset Btn_Event_Offset;
	public UIButtonSound Btn_Event_Sound;
	public UIButtonDelegate Btn_Event_Delegate;
	public UISlicedSprite SSprite_Btn_Event_BG;
	public UILabel Lable_NewEvent;
	public UISprite Sprite_NewEvent;
	public UIButton Btn_Invite;
	public UIButtonScale Btn_Invite_Scale;
	public UIButtonDelegate Btn_Invite_Delegate;
	public UISprite SSprite_Btn_Invite_BG;
	public UILabel Lable_Act;
	public UISprite Sprite_Act;
	public UIButton Btn_Bulletin;
	public UIButtonScale Btn_Bulletin_Scale;
	public UIButtonOffset Btn_Bulletin_Offset;
	public UIButtonSound Btn_Bulletin_Sound;
	public UIButtonDelegate Btn_Bulletin_Delegate;
	public UISlicedSprite SSprite_Btn_Bulletin_BG;
	public UILabel Lable_NewMail;
	public UISprite Sprite_NewMail;
	public UILabel Lbl_ShopRedTab;
	public UISprite Sprite_ShopRedTab;

	public static List<eLoginType> ListPlatform = new List<eLoginType>();
	#region 陣列連結

	// Auto-generated code.
	void StartComponentLinks()
	{
		// Passing true includes inactive children, so buttons that OpenCheck hid earlier are still
		// found and bound.
		Component[] comps = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
	
		MonoBehaviour comp;
		// Binding is by GameObject name. When two children share a name, whichever is visited
		// later overwrites the field.
		for(int i = 0; i < comps.Length; ++i)
		{
			try
			{
				// Every MonoBehaviour on a named object passes through its case. Each non-button
				// object is expected to carry one component of the field's type, because the
				// assignment runs for every component on it and the last one visited decides the
				// field.
				comp = comps[i] as MonoBehaviour;
				
				switch(comps[i].gameObject.name)
				{
					case "Btn_Mail": 
					{
						// A button object carries several components, so each one is tested
						// against the types in this order and stored in the first field whose type
						// it matches.
						if(comp as UIButton != null)
							Btn_Mail = comp as UIButton;
						else if(comp as UIButtonScale != null)
							Btn_Mail_Scale = comp as UIButtonScale;
						else if(comp as UIButtonOffset != null)
							Btn_Mail_Offset = comp as UIButtonOffset;
						else if(comp as UIButtonSound != null)
							Btn_Mail_Sound = comp as UIButtonSound;
						else if(comp as UIButtonDelegate != null)
							Btn_Mail_Delegate = comp as UIButtonDelegate;
					} break;
					case "SSprite_Btn_L_BG": SSprite_Btn_L_BG = comp as UISlicedSprite; break;
					case "Btn_Shop": 
					{
						if(comp as UIButton != null)
							Btn_Shop = comp as UIButton;
						else if(comp as UIButtonScale != null)
							Btn_Shop_Scale = comp as UIButtonScale;
						else if(comp as UIButtonOffset != null)
							Btn_Shop_Offset = comp as UIButtonOffset;
						else if(comp as UIButtonSound != null)
							Btn_Shop_Sound = comp as UIButtonSound;
						else if(comp as UIButtonDelegate != null)
							Btn_Shop_Delegate = comp as UIButtonDelegate;
					} break;
					case "SSprite_Btn_R_BG": SSprite_Btn_R_BG = comp as UISlicedSprite; break;
					case "Btn_Community": 
					{
						if(comp as UIButton != null)
							Btn_Community = comp as UIButton;
						else if(comp as UIButtonScale != null)
							Btn_Community_Scale = comp as UIButtonScale;
						else if(comp as UIButtonOffset != null)
							Btn_Community_Offset = comp as UIButtonOffset;
						else if(comp as UIButtonSound != null)
							Btn_Community_Sound = comp as UIButtonSound;
						else if(comp as UIButtonDelegate != null)
							Btn_Community_Delegate = comp as UIButtonDelegate;
					} break;
					case "SSprite_Btn_C_BG": SSprite_Btn_C_BG = comp as UISlicedSprite; break;
					case "Lable_NewMail": Lable_NewMail = comp as UILabel; break;
					case "Sprite_NewMail": Sprite_NewMail = comp as UISprite; break;
					case "Lbl_ShopRedTab": Lbl_ShopRedTab = comp as UILabel; break;
					case "Sprite_ShopRedTab": Sprite_ShopRedTab = comp as UISprite; break;
					case "Lable_Act": Lable_Act = comp as UILabel; break;
					case "Sprite_Act": Sprite_Act = comp as UISprite; break;
					
					case "Btn_FeedBack": 
					{
						if(comp as UIButton != null)
							Btn_FeedBack = comp as UIButton;
						else if(comp as UIButtonScale != null)
							Btn_FeedBack_Scale = comp as UIButtonScale;
						else if(comp as UIButtonOffset != null)
							Btn_FeedBack_Offset = comp as UIButtonOffset;
						else if(comp as UIButtonSound != null)
							Btn_FeedBack_Sound = comp as UIButtonSound;
						else if(comp as UIButtonDelegate != null)
							Btn_FeedBack_Delegate = comp as UIButtonDelegate;
					} break;
					case "SSprite_Btn_FeedBack_BG": SSprite_Btn_FeedBack_BG = comp as UISlicedSprite; break;
					case "Btn_Event": 
					{
						if(comp as UIButton != null)
							Btn_Event = comp as UIButton;
						else if(comp as UIButtonScale != null)
							Btn_Event_Scale = comp as UIButtonScale;
						else if(comp as UIButtonOffset != null)
							Btn_Event_Offset = comp as UIButtonOffset;
						else if(comp as UIButtonSound != null)
							Btn_Event_Sound = comp as UIButtonSound;
						else if(comp as UIButtonDelegate != null)
							Btn_Event_Delegate = comp as UIButtonDelegate;
					} break;
					case "SSprite_Btn_Event_BG": SSprite_Btn_Event_BG = comp as UISlicedSprite; break;
					case "Lable_NewEvent": Lable_NewEvent = comp as UILabel; break;
					case "Sprite_NewEvent": Sprite_NewEvent = comp as UISprite; break;
					
					case "Btn_Invite": 
					{
						if(comp as UIButton != null)
							Btn_Invite = comp as UIButton;
						else if(comp as UIButtonScale != null)
							Btn_Invite_Scale = comp as UIButtonScale;
						else if(comp as UIButtonDelegate != null)
							Btn_Invite_Delegate = comp as UIButtonDelegate;
					} break;
					case "SSprite_Btn_Invite_BG": SSprite_Btn_Invite_BG = comp as UISprite; break;
					
					case "Btn_Bulletin": 
					{
						if (comp as UIButton != null)
							Btn_Bulletin = comp as UIButton;
						else if (comp as UIButtonScale != null)
							Btn_Bulletin_Scale = comp as UIButtonScale;
						else if (comp as UIButtonOffset != null)
							Btn_Bulletin_Offset = comp as UIButtonOffset;
						else if (comp as UIButtonSound != null)
							Btn_Bulletin_Sound = comp as UIButtonSound;
						else if (comp as UIButtonDelegate != null)
							Btn_Bulletin_Delegate = comp as UIButtonDelegate;
					} break;
					case "SSprite_Btn_Bulletin_BG": SSprite_Btn_Bulletin_BG = comp as UISlicedSprite; break;
				}
			}
			catch(Exception ex)
			{
				// A failure on one component is logged with this panel as context, and the loop
				// goes on to bind the rest.
				Debug.LogException(ex, this);
			}
		}
	}
	
	#endregion
	
	public void Awake()
	{
		// Init dereferences the delegate and badge fields, so the links must be made first. A
		// child missing from the hierarchy leaves its field null and Init would throw.
		StartComponentLinks();
		
		Init();
	}
	
	#region UIMailShop
	private void Init()
	{
		// Only x and y are replaced. Keeping the current z leaves the panel's depth unchanged.
		gameObject.transform.localPosition = new Vector3(DefaultPosX, DefaultPosY, gameObject.transform.localPosition.z);
		
		//Add Button Event
		Btn_Mail_Delegate.OnClick_Event += OnMailClick;
		Btn_Shop_Delegate.OnClick_Event += OnShopClick;
		Btn_Community_Delegate.OnClick_Event += OnCommunityClick;
		
		// Plain assignment replaces whatever handlers this delegate already held. The other
		// buttons add to their lists with +=.
		Btn_FeedBack_Delegate.OnClick_Event = OnFeedBack_Click;
		Btn_Event_Delegate.OnClick_Event += OnEventClick;
		
		Btn_Invite_Delegate.OnClick_Event += OnClick_Invite;
		
		Btn_Bulletin_Delegate.OnClick_Event += OnClick_Bulletin;
		
		// When the UI manager has no mailbox instance, the mailbox UI is shown and closed right
		// away. UpdateRedMark reads UIMailBox, and only when it is non-null.
		if(Main.UIManager.UIMailBox == null)
		{
			Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAILBOX, false);
			Main.UIManager.CloseGameUI((int)UI_NUM.UI_MAILBOX);
		}
		
		// UpdateRedMark runs here and again at the end of OpenCheck. The Invite and Event marks
		// run after OpenCheck because they test whether their buttons are active in the hierarchy.
		UpdateRedMark();
		OpenCheck();
		UpdateShopRedMark();
		UpdateInviteMark();
		UpdateEventMark();
		
	}
	
	/// <summary>
	/// Counts shop products that can be acted on now, adds free draws, and shows the total on the
	/// shop badge, capped at "9+". Every product that gets past the skips below sets state, and
	/// only products with state true are counted.
	/// </summary>
	public void UpdateShopRedMark()
	{
		SaleResourceData data = Main.TableManager.CurrentSaleResourceData;
	    int count = 0;
	    bool state = false;
	    foreach (KeyValuePair<byte, SaleProductData> item in Main.TableManager.SaleProductDataTable)
	    {
	        // Products whose MsgKind is eMsgKind.Def never add to the badge.
	        if (item.Value.MsgKind == (int)eMsgKind.Def)
	            continue;
	 
	        if (!GlobalFunction.IsProductBuyable(item.Value.StartTime, item.Value.EndTime))
	            continue;
	            
	        if(item.Value.Kind == (int)eHigh_Priority_Type.PriceType_IAP)
	        {
		        state = CashFlowManage.MobileProductPrice.Count > 0 ? true : false;
	        }
	        else if(item.Value.Kind == (byte)(eHigh_Priority_Type.PriceType_Ruby))
	        {
	        	// Ruby-priced products count only while the current sale table's CastleLv equals
	        	// the player's castle level.
	        	if(data.CastleLv != Main.SaveData.CastleLv)
	        		continue;
	        	
	        	int price = item.Value.Ruby;
	        	// state is also set to true again after the ID checks below.
	        	state = price > 0 && price <= Main.SaveData.Gold ? true : false;
	        	
	        	switch(item.Value.ID)
	        	{
	        		// These IDs are the only ruby products with extra conditions; every other ID
	        		// falls through to state = true.
	        		case 11:
	        		{
	        			// Products 11 to 13 are skipped while their matching shield cooldown
	        			// has not yet ended at server time.
	        			if(Main.SaveData.ShieldInfo.CooldownTime1 > GlobalFunction.ServerDateTime)
	        				continue;
	        		} break;
	        		case 12:
	        		{
	        			if(Main.SaveData.ShieldInfo.CooldownTime2 > GlobalFunction.ServerDateTime)
	        				continue;
	        		} break;
	        		case 13:
	        		{
	        			if(Main.SaveData.ShieldInfo.CooldownTime3 > GlobalFunction.ServerDateTime)
	        				continue;
	        		} break;
	        	}
	        	
	        	state = true;
	        }
	        else
	        {
	        	//非該城堡商品
	        	if(data.CastleLv != Main.SaveData.CastleLv)
	        		continue;
	        	// Price comes from the current sale data and quantity from the product record.
	        	// With both positive and the price within Gold, the product counts. For example,
	        	// price 500 with Gold 400 leaves state false.
	        	int price = OnlineStore.Inst.GetPriceByID(data, item.Value.ID);
	        	int quantity = OnlineStore.Inst.GetQuantityByID(item.Value);
	        	
		        state = price > 0 && price <= Main.SaveData.Gold && quantity > 0;
		        
		        switch(item.Value.ID)
		        {
		        	case 5:
		        	{
		        		// Food thresholds: with MaxFood 1000, ID 5 is skipped above 900 Food, ID 6
		        		// above 500, and ID 7 at 1000 or more.
		        		if (Main.SaveData.Food > Main.SaveData.MaxFood - Main.SaveData.MaxFood * 0.1f)
							continue;
		        	} break;
		        	
		        	case 6:
		        	{
		        		if (Main.SaveData.Food > Main.SaveData.MaxFood - Main.SaveData.MaxFood * 0.5f)
							continue;
		        	} break;
		        	
		        	case 7:
		        	{
		        		if (Main.SaveData.Food >= Main.SaveData.MaxFood)
							continue;
		        	} break;
		        	
		        	case 8:
		        	{
		        		// The Stone checks use the same 10%, 50% and full thresholds against
		        		// MaxStone.
		        		if (Main.SaveData.Stone > Main.SaveData.MaxStone - Main.SaveData.MaxStone * 0.1f)
							continue;
		        	} break;
		        	
		        	case 9:
		        	{
		        		if (Main.SaveData.Stone > Main.SaveData.MaxStone - Main.SaveData.MaxStone * 0.5f)
							continue;
		        	} break;
		        	
		        	case 10:
		        	{
		        		if (Main.SaveData.Stone >= Main.SaveData.MaxStone)
							continue;
		        	} break;
		        }
	        }
	        
	        //服務器時間
	        int FlagID = Main.TableManager.GetLimitSP_Data(item.Value.ID).DynaFlagID;
	        int Index = Main.SaveData.FlagS.FindFlagT_Idx(FlagID);
	        RDBFlagTmpType Flag;
			Main.SaveData.FlagS.GetFlag_Temporary(Index, out Flag, false);
	        // A flag whose EvntID is zero applies no limit. Otherwise the product stops counting
	        // once EvntStatus reaches LimitNums, so LimitNums 3 with EvntStatus 3 is not counted.
	        if(Flag.EvntID != 0)
	        {
	        	if(Flag.EvntStatus >= item.Value.LimitNums)
	        		state = false;
	        }
	        
	        if (state)
	            count++;
	    }
	    
	    // Each free-draw item held adds one, and one more is added once FreeDrawTime has passed at
	    // server time.
	    count += Main.SaveData.ItemS.Quant[(int)eObject_Item.FreeDraw];
	    
	    if(Main.SaveData.FreeDrawTime <= GlobalFunction.ServerDateTime)
	    	count++;
	    
	    
	    if (count <= 0)
	    {
	        Lbl_ShopRedTab.gameObject.SetActive(false);
	        Sprite_ShopRedTab.gameObject.SetActive(false);
	    }
	    else
	    {
	        Lbl_ShopRedTab.gameObject.SetActive(true);
	        Sprite_ShopRedTab.gameObject.SetActive(true);
	 
	        // The label holds at most two characters. A count of 12 shows "9+", and 7 shows "7".
	        if (count > 9)
	        {
	            Lbl_ShopRedTab.text = "9+";
	        }
	        else
	        {
	            Lbl_ShopRedTab.text = count+"";
	        }
	    }
	}
	#endregion
	
	#region 郵件數字	
	
	/// <summary>
	/// Sums unread or pending mailbox items into the mail badge. The badge is hidden first, so a
	/// total of zero or less leaves it hidden.
	/// </summary>
	public void UpdateRedMark()
	{
		Lable_NewMail.gameObject.SetActive(false);
		Sprite_NewMail.gameObject.SetActive(false);
	
		int Count = 0;	
		
		//更新戰報數
		for(int i=0;i<Main.SaveData.Mail.RevengeRecord.Length;i++)
		{
			// A battle record counts only when it is new, its attacker ID is positive and not the
			// player's own, and the player is the defender.
			if(Main.SaveData.Mail.RevengeRecord[i].Atk_ID != Main.SaveData.PlayerID && Main.SaveData.Mail.RevengeRecord[i].Atk_ID > 0 && Main.SaveData.Mail.RevengeRecord[i].Def_ID == Main.SaveData.PlayerID)
			{
				Count += (Main.SaveData.Mail.RevengeRecord[i].IsNew)?1:0;
				
			}
		}
		
		for(int i=0;i<Main.SaveData.Mail.MessageS.MailText.Length;i++)
		{
			// Every message slot whose text is not empty counts as one, whether it has been read
			// or not.
			Count += (Main.SaveData.Mail.MessageS.MailText[i].Text != string.Empty )?(1):(0);
		}
		
		Main.TableManager.RefreshAwardDataIndex();
        // Adds how many awards exist beyond UI_MailBox.LastAwardCount. Because it is a difference,
        // this step can lower the total.
        Count += (Main.TableManager.GetAwardCount - UI_MailBox.LastAwardCount);
		
		// The stored value is compared with the server date's day of month. If it equals today,
		// one is taken off the total. If it differs and is not int.MinValue, the key is deleted,
		// so for example a stored 14 on day 15 is removed.
		if (PlayerPrefs.HasKey("TodayDragon"))
		{
			if (PlayerPrefs.GetInt("TodayDragon") == GlobalFunction.ServerDateTime.Day)
			    Count--;
			else if (PlayerPrefs.GetInt("TodayDragon") != int.MinValue)
				PlayerPrefs.DeleteKey("TodayDragon");
		}
		
		if(Main.SaveData.OnlineReward.IsCanGet())
			Count++;
		
		if(Main.SaveData.FlagS.GetFlag_Infinity(91) && !Main.SaveData.FlagS.GetFlag_Infinity(532))
			Count ++;
			
		//新版驛館紅點計算
		bool NewTavern = false;
		
		// Each of the following conditions can set NewTavern. However many hold, together they add
		// at most one to the total.
		if(!Main.SaveData.FlagS.GetFlag_Infinity(98) && !Main.SaveData.FlagS.GetFlag_Infinity(100))
		{
			NewTavern = true;
		}
		
		if(Main.SaveData.Mail.Alliance.MasterID != 0 && !Main.SaveData.FlagS.GetFlag_Infinity(536))
		{
			NewTavern = true;
		}
			
		for(int i=0;i<Main.SaveData.Mail.AllianceMember.Length;i++)
		{
			// Member ID 39 is excluded from the IsNew check only. The food and stone loop below
			// still includes it.
			if(Main.SaveData.Mail.AllianceMember[i].MemberID == 39)
				continue;
			if(Main.SaveData.Mail.AllianceMember[i].IsNew)
			{
				NewTavern = true;
			}
		}
		
		for(int i=0;i<Main.SaveData.Mail.AllianceMember.Length;i++)
		{
			if(Main.SaveData.Mail.AllianceMember[i].DFood > 0 || Main.SaveData.Mail.AllianceMember[i].DStone > 0)
			{
				NewTavern = true;
			}
		}
		
		// The tavern contribution counts only while the Research switch is 0.
		if(Main.SwitchInfo.Research == 0)
		{
			if(NewTavern)
			{
				Count++;
			}
		}
		
		// Mail counted by the mailbox UI instance is added only when that instance exists.
		if (Main.UIManager.UIMailBox != null)
		    Count += Main.UIManager.UIMailBox.SqlMailCount;
		
		if(Count > 0)
		{
			Lable_NewMail.text = Count.ToString();
			Lable_NewMail.gameObject.SetActive(true);
			Sprite_NewMail.gameObject.SetActive(true);
		}
		
	}
	
	/// <summary>
	/// The invite badge shows the fixed text "1". Three things must all hold: the invite button is
	/// active in the hierarchy, an invite UI exists in one of its first three stages, and not
	/// everyone has been invited. In every other case the badge is hidden.
	/// </summary>
	public void UpdateInviteMark()
	{
		if(Btn_Invite.gameObject.activeInHierarchy && Main.UIManager.UIInvite != null)
		{
			if(Main.UIManager.UIInvite.Stage == UI_Invite.EStage.first || Main.UIManager.UIInvite.Stage == UI_Invite.EStage.second || Main.UIManager.UIInvite.Stage == UI_Invite.EStage.third)
			{
			
				if(!Main.UIManager.UIInvite.IsInvitedAll())
				{
					Lable_Act.cachedGameObject.SetActive(true);
					Sprite_Act.cachedGameObject.SetActive(true);
					
					Lable_Act.text = "1";
				}
				else
				{
					Lable_Act.cachedGameObject.SetActive(false);
					Sprite_Act.cachedGameObject.SetActive(false);
				}
			}
			else
			{
				Lable_Act.cachedGameObject.SetActive(false);
				Sprite_Act.cachedGameObject.SetActive(false);
			}
		}
		else
		{
			Lable_Act.cachedGameObject.SetActive(false);
			Sprite_Act.cachedGameObject.SetActive(false);
		}
	}
	
	public void UpdateEventMark()
	{
		// The badge shows the challenge count for flag ID 20001, and only while the event button
		// is active. The count is fetched a second time to fill the label.
		if(Btn_Event.gameObject.activeInHierarchy && GlobalFunction.GetChallengeCount_By_FlagsID(20001) > 0 )
		{
			Lable_NewEvent.cachedGameObject.SetActive(true);
			Sprite_NewEvent.cachedGameObject.SetActive(true);
			
			
			Lable_NewEvent.text = GlobalFunction.GetChallengeCount_By_FlagsID(20001).ToString();
		}
		else
		{
			Lable_NewEvent.cachedGameObject.SetActive(false);
			Sprite_NewEvent.cachedGameObject.SetActive(false);
		}
		
	}
	#endregion
		
	#region Event 處理
	private void OnMailClick(object sender, object e)
	{
		// The mail button only sends a network message here; no UI is opened directly in this
		// handler.
		Main.NetManage.SendMsg_013_001();
        
        GoogleAnalytics.instance.LogScreen("Mail");
	}
	
	private void OnShopClick(object sender, object e)
	{
		Main.UIManager.ShowGameUI((int)UI_NUM.UI_ONLINESTORE, true);
		// The shop badge is hidden as soon as the store opens and stays hidden until
		// UpdateShopRedMark runs again.
		Lbl_ShopRedTab.gameObject.SetActive(false);
		Sprite_ShopRedTab.gameObject.SetActive(false);
        
        GoogleAnalytics.instance.LogScreen("Shop");
	}
	
	private void OnCommunityClick(object sender, object e)
	{
		string title = "社群帳號";
		string msg = "是否確認綁定Facebook帳號?";
		
		// Runs only if the player confirms the message box. It switches the active social provider
		// to the Facebook manager before binding, and null is passed as the other action.
		Action nowAction = () => {
			Main.ISocial = Main.FbManager;
			Main.ISocial.IBind();
		};
		
		GlobalFunction.MessageBox(title, msg, nowAction, null);
	}

	/// <summary>
	/// Sets which buttons are visible. Later checks in this method can override earlier ones, so
	/// the order of the blocks decides the final visibility. It ends by refreshing the mail badge.
	/// </summary>
	public void OpenCheck()
	{	
		bool Open = false;
		bool HideGDSwitch = false;
		
		// When beginner step 99 has not passed the check, both Open and HideGDSwitch are set.
		// Otherwise Open depends on step 97, and HideGDSwitch depends on whether tech tree node 26
		// is opened.
		if(!Main.BeginerManager.BeginerCheck(99))//brokentree
		{
			Open = true;
			HideGDSwitch = true;
		}
		else
		{
			if(!Main.BeginerManager.BeginerCheck(97))//krould
			{
				Open = true;
			}
			
			HideGDSwitch = Main.SaveData.Tech_Tree.Opened(26);//warriar tech.
		}
		
		if(Open && HideGDSwitch)	// 聯盟未開啟、打牛怪完成
		{
			Btn_Mail.gameObject.SetActive(true);
		}
		else
			Btn_Mail.gameObject.SetActive(false);
		
		// The shop is hidden when the Shop switch is 1 or the panel is not open.
		if(Main.SwitchInfo.Shop == 1 || !Open)
		{
			Btn_Shop.gameObject.SetActive(false);
		}
		else
		{
			Btn_Shop.gameObject.SetActive(true);
		} 
		
		// This first pass hides the event button on any blocking condition. The three blocks after
		// it can then force it visible: an active fight in the event menu, membership in a guild,
		// or the Trojan switch with dragon level and troop count met.
		if(Main.SwitchInfo.GlorySwitch == 1 || Main.SaveData.Lv < 15 || !Main.SaveData.FlagS.GetFlag_Infinity(529) || !Open)
			Btn_Event.gameObject.SetActive(false);
		else
			Btn_Event.gameObject.SetActive(true);
			
		if(Main.UIManager.UIEventMenu && Main.UIManager.UIEventMenu.fightStatus())
		{
			Btn_Event.gameObject.SetActive(true);
		}
			
		if(Main.SaveData.GuildID != 0)
		{
			Btn_Event.gameObject.SetActive(true);
		}
		
		
		if(Main.SwitchInfo.Trojan == 0)
		{
			if(Main.SaveData.DrogenLv >= Main.TableManager.GetParm(89).N4)
			{
				if(GlobalFunction.GetTroopOpenedNum() >= 3)
					GlobalFunction.SetActiveCarefully(Btn_Event.gameObject, true);
			}
		}
		
		//聯盟邀請
		if(Open)
		{
			//未領過獎勵顯示，顯示找朋友按鈕
			if(Main.SaveData.FlagS.GetFlag_Infinity(409))
			{
				Btn_Community.gameObject.SetActive(false);
				Btn_Invite.gameObject.SetActive(true);

                switch (Main.SystemFile.CommunityBind)
                {
                    case eLoginType.LoginType_Kakao:
                        {
                            // Kakao-bound accounts get a different invite sprite and skip the
                            // checks below, so their invite button stays visible.
                            GlobalFunction.SetSprite(SSprite_Btn_Invite_BG, "BTN_033");
                        }
                        break;
                    default:
                        {
                            GlobalFunction.SetSprite(SSprite_Btn_Invite_BG, "BTN_014");
                            //依照社群決定找朋友離開時的顯示
                            if (Main.UIManager.UIInvite != null)
                            {
                                // For other login types, the invite button is hidden when the
                                // invite UI is in its noFriend stage or the social provider is not
                                // logged in.
                                if (Main.UIManager.UIInvite.Stage == UI_Invite.EStage.noFriend)
                                {
                                    Btn_Invite.gameObject.SetActive(false);
                                }
                            }

                            if (!Main.ISocial.IIsLogin)
                            {
                                Btn_Invite.gameObject.SetActive(false);
                            }
                        }
                        break;
                }
			}
			else
			{
				Btn_Community.gameObject.SetActive(true);
				Btn_Invite.gameObject.SetActive(false);
			}

		}
		else
		{
			Btn_Community.gameObject.SetActive(false);
			Btn_Invite.gameObject.SetActive(false);
		}
		
		// With the Research switch at 1, the community, invite, feedback and bulletin buttons are
		// hidden, whatever the earlier blocks decided.
		if(Main.SwitchInfo.Research == 1)
		{
			Btn_Community.gameObject.SetActive(false);
			Btn_Invite.gameObject.SetActive(false);
		}
		
		// Feedback is hidden if flag 61 or 49 is set, if beginner battle wins are below parameter
		// 109's N1, or if the panel is not open.
		if(Main.SaveData.FlagS.GetFlag_Infinity(61) || Main.SaveData.FlagS.GetFlag_Infinity(49) || (Main.BeginerManager.BattleWinCount < Main.TableManager.GetParm(109).N1 || !Open))
        {
			Btn_FeedBack.gameObject.SetActive(false); 	
		}
		else
		{
			Btn_FeedBack.gameObject.SetActive(true);	
		}
		
		if(Main.SwitchInfo.Research == 1)
		{
			Btn_FeedBack.gameObject.SetActive(false);	
		}
	
	
		// The bulletin button is shown only when IsGetBulletin returns true and the panel is open.
		Btn_Bulletin.gameObject.SetActive(false);
		{	
			//display bulletin button
			if(!GlobalFunction.IsGetBulletin() ||  !Open)
			{
				Btn_Bulletin.gameObject.SetActive(false);
			}
			else
			{
				Btn_Bulletin.gameObject.SetActive(true);	
			}
		}
		
		if(Main.SwitchInfo.Research == 1)
		{
			Btn_Bulletin.gameObject.SetActive(false);	
		}
	
		UpdateRedMark();
        
	}
	
	private void OnFeedBack_Click(object sender, object e)
	{
		UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.FeedBack);
		Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
	}
	
	private void OnEventClick(object sender, object e)
	{
		// Re-derives the event button's visibility conditions at click time to pick a destination.
		// IsClose0 also requires the beginner tutorial to be finished, which OpenCheck does not
		// test.
		bool IsClose0 = Main.SwitchInfo.GlorySwitch == 1 || Main.SaveData.Lv < 15 || !Main.SaveData.FlagS.GetFlag_Infinity(529) || !Main.BeginerManager.IsFinishBeginer();
		bool IsClose1 = !(Main.UIManager.UIEventMenu && Main.UIManager.UIEventMenu.fightStatus());
		bool IsClose2;
		if(Main.SwitchInfo.Trojan == 0)
		{
			if(Main.SaveData.DrogenLv >= Main.TableManager.GetParm(89).N4)
			{
				IsClose2 = GlobalFunction.GetTroopOpenedNum() >= 3;
			}
			else
				IsClose2 = false;
		}
		else
			IsClose2 = false;
		bool IsClose3 = Main.SaveData.GuildID == 0;
		
		// The alliance screen opens only when the Trojan path is not met, IsClose0 holds, no fight
		// is active and the player has a guild. Every other combination opens the event menu.
		if(!IsClose2)
		{
			if(IsClose0)
			{
				if(IsClose1 && !IsClose3)
				{
					Main.UIManager.ShowGameUI((int)UI_NUM.UI_ALLIANCE, true);
					
					// A static callback is stored for the guild info UI. It selects event tab 4
					// and the epic event entry through UIManager.UIGuildInfo.
					UI_GuildInfo.AfterOpen = () => {
						
						Main.UIManager.UIGuildInfo.EventTabCollection(4);
						Main.UIManager.UIGuildInfo.EventLeftBtnToEpicEvent();
						
					};
					return;
				}
			}
		}
		
		Main.UIManager.ShowGameUI((int)UI_NUM.UI_EVENT_MENU, true);

	}	
	
	private void OnClick_Invite(object Sender,object e)
	{
		// Ignores calls whose sender is null or is not a UIButtonDelegate, so only the bound
		// button opens the invite screens.
		if(Sender == null)
		{
			return;
		}
		
		UIButtonDelegate btn = Sender as UIButtonDelegate;
 		
 		
		if(btn == null)
			return;

        // Kakao-bound accounts open the Kakao UI, and every other login type opens the invite UI.
        switch (Main.SystemFile.CommunityBind)
        {
            case eLoginType.LoginType_Kakao:
                {
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_KAKAO, true);
                    //依照社群決定找朋友按下後的顯示
                }
                break;
            default:
                {
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_INVITE, true);
                    //依照社群決定找朋友按下後的顯示
                }
                break;
        }
        
          
	}
	
	private void OnClick_Bulletin(object Sender, object e)
	{
		if (Sender == null)
		{
			return;
		}

		UIButtonDelegate btn = Sender as UIButtonDelegate;

		if (btn == null)
			return;

		// The bulletin check is repeated at click time. The bulletin address from the download
		// manager then opens in the in-app web view.
		if (GlobalFunction.IsGetBulletin())
		{
			Main.WebviewManage.OpenURL(Main.DownloadManage.bulletin);
		}
	}
	#endregion	
}
