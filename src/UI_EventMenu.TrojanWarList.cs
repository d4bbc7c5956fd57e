/*
 * Builds and drives the challenger list, past-record rows and award cells of the event menu's
 * Trojan tab. Refresh_TrojanWarList reads up to ten opponents from Net_TrojanData, sorts them,
 * grows a pool of mTrojanWar_Cell objects cloned from a template, and fills the first cells while
 * the rest stay hidden. Each cell binds its own Fight and Money buttons and picks its visible
 * button from the menu's shared TFBtnKind through ReSetFightBtn. Fight, money, apple and
 * wait-clearing requests go out through Main.NetManage. Each helper type locates its widgets by
 * matching child object names against a fixed name table.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class UI_EventMenu : UIBase {

    /// <summary>
    /// Asks to refill apples up to MaxApple. Nothing happens when the count is already at or above
    /// the cap. The cost multiplies before dividing, so with 3 missing apples, N3 = 10 and N1 = 4
    /// it is 3 * 10 / 4 = 7 after integer truncation.
    /// </summary>
    private void OnClick_AddApple(object sender, object e)
    {
        if (sender == null)
            return;

        UIButtonDelegate go = sender as UIButtonDelegate;

        if (go == null)
            return;
        if (Main.SaveData.Trojan.Item.Apple < MaxApple)
        {
            int needMoney = (MaxApple - Main.SaveData.Trojan.Item.Apple) * Main.TableManager.GetParm(89).N3 / Main.TableManager.GetParm(89).N1;
            GlobalFunction.MessageBox(UI_MessageBox.BoostKind.YESNO, CONSTSTRING.SYSTEM_MESSEAGE, CONSTSTRING.UI_EVENTMENU_TROJAN_ADD_APPLE, needMoney.ToString(), delegate
            {
                // Runs only when the player confirms the message box; the cancel branch is null,
                // so declining sends nothing.
                Main.NetManage.SendMsg_022_004(1);
            }, null);
        }
    }



	void OnClick_TrojanWar(object sender, object e)
	{
		if( sender == null )
			return;
		
		UIButtonDelegate go = sender as UIButtonDelegate;
		
		if( go == null )
			return;
		// The button only switches the tab; the list itself is redrawn by Refresh_TrojanWarList,
		// which does nothing unless this tab is current.
		ChangeTroajnTab(ETrojanTab.Trojan);
	}

	void OnClick_General(object sender, object e)
	{
		// Sets openToTrojan on this menu before opening the general-info UI; the flag itself is
		// read outside these methods.
		openToTrojan = true;
        Main.UIManager.ShowGameUI(RUIType.UIAwardGeneralInfoUsing, true, false);
	}

	void OnClick_Troop(object sender, object e)
	{
		openToTrojan = true;
        Main.UIManager.ShowGameUI(RUIType.UIInstance_Team, true, false);
	}

	/// <summary>
	/// Redraws the challenger grid from the cached opponent data, reusing pooled cells and creating
	/// more only when there are more opponents than cells.
	/// </summary>
	void Refresh_TrojanWarList()
	{
		// Nothing is drawn while the player's own ID is 0 or while another tab is showing.
		if(Net_TrojanData.MySelf.ID == 0)
			return;
		if( CurrentTrojanTab != ETrojanTab.Trojan )
			return;



		int num = 0;
		List<RRankInfo> TempAy = new List<RRankInfo>();
		// Only the first ten slots of Antagonist are read; empty slots with ID 0 are skipped, so
		// num always equals TempAy.Count.
		for (int i=0; i<10; i++)
		{
			RRankInfo TempData = Net_TrojanData.Antagonist[i];
			if(TempData.ID == 0)
				continue;
			num++;
			TempAy.Add(TempData);
		}
		// Orders opponents by rank, with ID as the tiebreaker, so the cell order is stable between
		// refreshes.
		TempAy.Sort(CompareTrojanWarList);
		if( num > TrojanWarList.Count)
		{
			// The pool only grows: when 7 opponents arrive and 5 cells exist, 2 new cells are
			// cloned, and surplus cells are never destroyed.
			CreateTrojanWarCell(num -TrojanWarList.Count);
		}
		// Every cell is hidden first, and SetData reactivates only those it fills, so cells left
		// over from a longer earlier list stay hidden.
		CloaseAllTrojanWarListItem();
		for (int i=0; i<TempAy.Count; i++)
		{			
			TrojanWarList[i].SetData(TempAy[i]);
            TrojanWarList[i].ReSetFightBtn();
		}
		// With sorted on, the grid lays out children by name; the zero-padded names from
		// CreateTrojanWarCell match creation order, which is the order the sorted data was written
		// in. The flag is switched back off after this one layout.
		T_ChallengerGrid.sorted = true;
		T_ChallengerGrid.Reposition();
		T_ChallengerGrid.sorted = false;



	}

    /// <summary>
    /// Re-evaluates every pooled cell, hidden ones included, so any cell that is shown later
    /// already reflects the current button kind and countdown text.
    /// </summary>
    void Refresh_TrojanWarFightBtn()
    {
        for (int i = 0; i < TrojanWarList.Count; i++)
        {
            TrojanWarList[i].ReSetFightBtn();
        }
    }
	
	void CloaseAllTrojanWarListItem()
	{
		for (int i=0; i<TrojanWarList.Count; i++)
		{			
			GlobalFunction.SetActiveCarefully(TrojanWarList[i].Root, false);

		}
	}

	/// <summary>
	/// Comparison for List.Sort: lower rank first, then lower ID. Ranks 2 and 1 give 1; ranks 3 and
	/// 3 with IDs 40 and 12 give 1, so ID 12 comes first.
	/// </summary>
	int CompareTrojanWarList(RRankInfo a1, RRankInfo a2)
	{		

		if( a1.Rank < a2.Rank )
			return -1;
		else if( a1.Rank > a2.Rank )
			return 1;

		return a1.ID.CompareTo( a2.ID );
	}
	
	
	/// <summary>
	/// Coroutine that resets the challenger panel's scroll to the start once the list is actually
	/// laid out.
	/// </summary>
	IEnumerator DragTrojanWarList()
	{
		bool isRepeat = true;
		// The loop runs at least one frame and continues while the panel has no widgets or the
		// first cell is still inactive; an empty pool clears isRepeat, so the widget count alone
		// then decides the exit.
		while(T_ChallengerPanel.widgets.size <= 0 || isRepeat == true)
		{
			yield return new WaitForEndOfFrame();
			if(TrojanWarList.Count> 0)
			{
				if(TrojanWarList[0].Root.activeSelf)
				{
					isRepeat = false;
				}
			}
			else
			{
				isRepeat = false;
			}
			
		}	
		// Moves the draggable panel back to drag position (0, 0).
		T_Draggable_ChallengerPanel.SetDragAmount(0, 0, false);
	}

	/// <summary>
	/// Clones the template row number times and appends each new cell to TrojanWarList under the
	/// challenger grid.
	/// </summary>
	void CreateTrojanWarCell(int number)
	{
		for (int i=0; i<number; i++)
		{
			GameObject obj = UnityEngine.Object.Instantiate(TrojanWar_Templet.Root) as GameObject;
			// The name takes the pool size before the add, so cells are numbered T_Challenger_000,
			// T_Challenger_001 and so on; three digits keep the name order equal to the numeric
			// order up to 1000 cells.
			obj.name = string.Format("T_Challenger_{0:000}", TrojanWarList.Count);
			obj.transform.parent = T_ChallengerGrid.transform;
			// Keeps the template's x and y and forces z to 0; the next line copies the template's
			// x and y scale with z set to 1, but the cell constructor then sets the scale to 0.9
			// on all three axes.
			obj.transform.localPosition = new Vector3(TrojanWar_Templet.Root.transform.localPosition.x, TrojanWar_Templet.Root.transform.localPosition.y, 0);
			obj.transform.localScale = new Vector3(TrojanWar_Templet.Root.transform.localScale.x, TrojanWar_Templet.Root.transform.localScale.y, 1);
			mTrojanWar_Cell cell = new mTrojanWar_Cell(this, obj);
			TrojanWarList.Add(cell);
		}
	}

	/// <summary>
	/// Shows the past-record panel, building its ten rows on first use and refilling all of them
	/// from the cached history on every call.
	/// </summary>
	void Open_PnlPast()
	{
		if(HistoryAy == null)
		{
			// The first row wraps Drag_Past itself and the other nine are copies named Past_1 to
			// Past_9, so the panel object serves as row 0.
			HistoryAy = new m_TrojanHistory[10];
			HistoryAy[0] = new m_TrojanHistory(Drag_Past.gameObject);
			for (int i=1; i<10; i++)
			{
				HistoryAy[i] = new m_TrojanHistory(GlobalFunction.CopySelf(Drag_Past.gameObject, string.Format("Past_{0}", i)));
			}
		}
		// Reads entries 0 through 9 of cachedHistory.History, so that array must hold at least ten
		// entries.
		for (int i=0; i<10; i++)
		{
			HistoryAy[i].InsertData(Main.SaveData.cachedHistory.History[i]);
		}
		// Lays the rows out again after InsertData has changed their contents.
		T_PastGrid.Reposition();
	}
	
	
	/// <summary>
	/// One challenger row: the UI widgets found inside its cloned object, the opponent it shows,
	/// and which of its two buttons is currently in use.
	/// </summary>
	private class mTrojanWar_Cell
    {
        /// <summary>
        /// Owning menu, read for the shared TFBtnKind and the Send22_4_2 flag.
        /// </summary>
        private UI_EventMenu ui;
        public UISprite Sprite_T_ChallengerBG01;                
        public UIDragPanelContents Sprite_T_ChallengerBG01_UIDragPanelContents;
        public UISprite Sprite_T_ChallengerHead;
        public UILabel Label_T_ChallengerRank;                  
        public UISprite Sprite_T_ChallengerFightForce;          
        public UILabel Label_T_ChallengerName;
        public UILabel Label_T_ChallengerFightForce;            
        public UISprite Sprite_T_ChallengerBG02;                
        public UISprite Sprite_T_ChallengerRank;                        
        public UISprite Sprite_T_ChallengerCrown;               
        public UISprite Sprite_T_ChallengerIcon;
        public UIButton Btn_T_Fight;
        public UIButtonSound Btn_T_Fight_UIButtonSound;
        public UIButtonDelegate Btn_T_Fight_UIButtonDelegate;
        public UIButtonPlayAnimation Btn_T_Fight_UIButtonPlayAnimation;
        public UISlicedSprite SSprite_Btn_T_Fight_BG;
        public UILabel Label_T_Fight;
        public UIButton Btn_T_Money;
        public UIButtonSound Btn_T_Money_UIButtonSound;
        public UIButtonDelegate Btn_T_Money_UIButtonDelegate;
        public UIButtonPlayAnimation Btn_T_Money_UIButtonPlayAnimation;
        public UISlicedSprite SSprite_Btn_T_Money_BG;
        public UISprite Sprite_T_OffBG;
        public UISprite Sprite_T_Diamond;
        public UILabel Label_T_Money;
        public UILabel Label_T_Off;

        //=====================

        RRankInfo mData;
        /// <summary>
        /// Button kind this cell last applied; ReSetFightBtn compares it with ui.TFBtnKind to skip
        /// work when nothing changed.
        /// </summary>
        TrojanFightKind CellBtnKind;

        /// <summary>
        /// Both _root and cachedGameObject receive the same object in the constructor; Root exposes
        /// it to the menu for showing and hiding.
        /// </summary>
        private GameObject _root;
        private GameObject cachedGameObject;

		/// <summary>
		/// cachedGameObject must be set before Initialization, which searches its children. The
		/// placeholder mData gives ID 0, so the click handlers do nothing before real data arrives.
		/// </summary>
		public mTrojanWar_Cell(UI_EventMenu ui,GameObject aObj)
        {
            cachedGameObject = aObj;
            Initialization();
			mData = new RRankInfo();
			mData.Init();
			this.ui = ui;
			_root = aObj;
			// Starting at Fight means the first ReSetFightBtn returns early when the menu's kind
			// is also Fight, and changes buttons only for another kind.
			CellBtnKind = TrojanFightKind.Fight;
			cachedGameObject.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
        }

		public GameObject Root
		{
			get{return _root;}
		}
		private void Initialization()
		{
			// *************************************************
			// 註冊 GameObject 中 所有的 Component
			
			// MonoBehaviour
			MonoBehaviour[] childMonoBehaviour = cachedGameObject.GetComponentsInChildren<MonoBehaviour>(true);
			// Maps child object names to case numbers; Component.name is the GameObject's name, so
			// every component on a matching object reaches the switch.
			Dictionary<string, int> dicMonoBehaviour = new Dictionary<string, int>(19);
			dicMonoBehaviour.Add("Sprite_T_ChallengerBG01"		, 0 );
			dicMonoBehaviour.Add("Sprite_T_ChallengerHead"		, 1 );
			dicMonoBehaviour.Add("Label_T_ChallengerRank"	    , 2 );
			dicMonoBehaviour.Add("Sprite_T_ChallengerFightForce", 3 );
			dicMonoBehaviour.Add("Label_T_ChallengerName"		, 4 );
			dicMonoBehaviour.Add("Label_T_ChallengerFightForce"	, 5 );
			dicMonoBehaviour.Add("Sprite_T_ChallengerBG02"		, 6 );
			dicMonoBehaviour.Add("Sprite_T_ChallengerRank"		, 7 );
			dicMonoBehaviour.Add("Sprite_T_ChallengerCrown"		, 8 );
			dicMonoBehaviour.Add("Sprite_T_ChallengerIcon"		, 9 );
			dicMonoBehaviour.Add("Btn_T_Fight"                  , 10);
			dicMonoBehaviour.Add("SSprite_Btn_T_Fight_BG"       , 11);
			dicMonoBehaviour.Add("Label_T_Fight"                , 12);
			dicMonoBehaviour.Add("Btn_T_Money"			        , 13);
			dicMonoBehaviour.Add("SSprite_Btn_T_Money_BG"       , 14);
			dicMonoBehaviour.Add("Sprite_T_OffBG"		        , 15);
			dicMonoBehaviour.Add("Sprite_T_Diamond"	            , 16);
			dicMonoBehaviour.Add("Label_T_Money"				, 17);
            dicMonoBehaviour.Add("Label_T_Off"                  , 18);

			// GetComponentsInChildren with true also returns components on inactive children and
			// on the root itself, so hidden widgets get bound as well.
			foreach(MonoBehaviour mono in childMonoBehaviour)
			{
				string strKey = mono.name;
				if ( strKey == null )
					continue;
				
				int intKey;
				if ( dicMonoBehaviour.TryGetValue(strKey, out intKey) )
				{
					switch(intKey)
					{
					// Cases 0, 10 and 13 test each type, because those objects carry several
					// components that belong in different fields; assigning them blindly with as
					// would overwrite earlier matches with null.
					case 0:  
						if(mono is UISprite)
						{Sprite_T_ChallengerBG01                     = mono as UISprite;}
						if(mono is UIDragPanelContents)
						{Sprite_T_ChallengerBG01_UIDragPanelContents = mono as UIDragPanelContents;}
                        break;
                    case 1:  Sprite_T_ChallengerHead                 = mono as UISprite; break;
					case 2:  Label_T_ChallengerRank                  = mono as UILabel;  break;	
					case 3:  Sprite_T_ChallengerFightForce           = mono as UISprite; break;
					case 4:  Label_T_ChallengerName			         = mono as UILabel;  break;	
					case 5:  Label_T_ChallengerFightForce            = mono as UILabel;  break;
					case 6:  Sprite_T_ChallengerBG02               	 = mono as UISprite; break;
					case 7:  Sprite_T_ChallengerRank 			     = mono as UISprite; break;
					case 8:  Sprite_T_ChallengerCrown                = mono as UISprite; break;	
					case 9:  Sprite_T_ChallengerIcon                 = mono as UISprite; break;
					case 10:
						if(mono is UIButton)
						{Btn_T_Fight                                 = mono as UIButton; }
						if(mono is UIButtonSound)
						{Btn_T_Fight_UIButtonSound                   = mono as UIButtonSound; }
						if(mono is UIButtonDelegate)
						{Btn_T_Fight_UIButtonDelegate                = mono as UIButtonDelegate; }
						if(mono is UIButtonPlayAnimation)
						{Btn_T_Fight_UIButtonPlayAnimation           = mono as UIButtonPlayAnimation; }
						break;
					case 11: SSprite_Btn_T_Fight_BG              	 = mono as UISlicedSprite;  break;
					case 12: Label_T_Fight                 	   		 = mono as UILabel;         break;
					case 13:
						if(mono is UIButton)
						{Btn_T_Money                                 = mono as UIButton; }
						if(mono is UIButtonSound)
						{Btn_T_Money_UIButtonSound                   = mono as UIButtonSound; }
						if(mono is UIButtonDelegate)
						{Btn_T_Money_UIButtonDelegate                = mono as UIButtonDelegate; }
						if(mono is UIButtonPlayAnimation)
						{Btn_T_Money_UIButtonPlayAnimation           = mono as UIButtonPlayAnimation; }
						break;
					case 14: SSprite_Btn_T_Money_BG              	 = mono as UISlicedSprite;  break;
					case 15: Sprite_T_OffBG 				         = mono as UISprite;        break;
					case 16: Sprite_T_Diamond                        = mono as UISprite;        break;
					case 17: Label_T_Money                           = mono as UILabel;         break;
                    case 18: Label_T_Off                             = mono as UILabel;         break;
						
						
					}
				}
			}

		}

		/// <summary>
		/// Binds a cell to one opponent; an entry with ID 0 hides the cell and leaves the button
		/// handlers as they were.
		/// </summary>
		public void SetData(RRankInfo iData)
		{
			mData = iData;
			if(mData.ID == 0)
			{
				GlobalFunction.SetActiveCarefully(cachedGameObject, false);
				return;
			}
			GlobalFunction.SetActiveCarefully(cachedGameObject, true);
			Refresh();
			// Assigning OnClick_Event replaces any earlier handler, so repeated SetData calls on a
			// pooled cell do not stack handlers.
			Btn_T_Fight_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(OnClick_Fight);
			Btn_T_Money_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(OnClick_FightMoney);
		}
		
		/// <summary>
		/// Sends the paid challenge request (mode 2) only while the cell is in Money mode; clicks
		/// in any other mode do nothing.
		/// </summary>
		public void OnClick_FightMoney(object sender, object e)
		{
			if(mData.ID == 0)
				return;
            if (CellBtnKind == TrojanFightKind.Money)
            {
                Main.NetManage.SendMsg_003_029(mData.ID,2);
            }
		}
		
		/// <summary>
		/// In Fight mode sends the normal challenge (mode 1), but only while the player has at
		/// least one apple; with zero apples the click does nothing.
		/// </summary>
		public void OnClick_Fight(object sender, object e)
		{
			if(mData.ID == 0)
				return;
            if (CellBtnKind == TrojanFightKind.Fight)
            {
                if (Main.SaveData.Trojan.Item.Apple > 0)
                {
                    Main.NetManage.SendMsg_003_029(mData.ID, 1);
                }

            }
            else if (CellBtnKind == TrojanFightKind.Timing)
            {

                // In Timing mode asks to pay the cost from parameter 90's N2 to clear the wait
                // before sending the request.
                GlobalFunction.MessageBox(UI_MessageBox.BoostKind.YESNO, CONSTSTRING.SYSTEM_MESSEAGE, CONSTSTRING.UI_EVENTMENU_TROJAN_CLEAR_WAIT, Main.TableManager.GetParm(90).N2.ToString(), delegate
                {
                    // The flag lives on the menu and is set after the first send, so confirming
                    // again in this or any other cell sends nothing while it stays true.
                    if (!ui.Send22_4_2)
                    {
                        Main.NetManage.SendMsg_022_004(2);
                        ui.Send22_4_2 = true;
                    }
                }, null);
            }


		}
		
        public void ReSetFightBtn()
        {
            // Timing is handled before the early return below because its label text must be
            // refreshed on every call, even when the cell is already in that state.
            if (ui.TFBtnKind == TrojanFightKind.Timing)
            {
                // Shows the remaining time from the server clock to the next battle time,
                // recomputed on every call, which is why the timer label stays current.
                Label_T_Fight.text = GlobalFunction.DateTimeToTimeGapString5(GlobalFunction.ServerDateTime, GlobalFunction.Double_To_DateTime(Main.SaveData.Trojan.Battle.NextBattleTime));
                // Buttons swap only when the kind has changed; the Fight button stays visible in
                // Timing mode and carries the countdown as its label.
                if (ui.TFBtnKind != CellBtnKind)
                {
                    CellBtnKind = ui.TFBtnKind;
                    Btn_T_Money_UIButtonDelegate.gameObject.SetActive(false);
                    Btn_T_Fight_UIButtonDelegate.gameObject.SetActive(true);
                }
            }
            else
            {
                // Outside Timing, nothing is updated when the kind is unchanged, so the money cost
                // and discount badge are recomputed only when the cell moves into Money mode.
                if (ui.TFBtnKind == CellBtnKind)
                    return;

                if (ui.TFBtnKind == TrojanFightKind.Money)
                {
                    Btn_T_Money_UIButtonDelegate.gameObject.SetActive(true);
                    Btn_T_Fight_UIButtonDelegate.gameObject.SetActive(false);

                    // Base price per paid challenge, divided before any discount; N3 = 30 and N1 =
                    // 2 give 15, while N3 = 7 and N1 = 2 give 3 after integer truncation.
                    int needMoney = Main.TableManager.GetParm(89).N3 / Main.TableManager.GetParm(89).N1; ;
                    ushort _index;
                    if (GlobalFunction.CheckHaveEvent(15, out _index))
                    {
                        // The discount rate multiplies the base and is rounded up: 15 at a rate of
                        // 0.8 gives 12, and 15 at 0.85 gives 12.75, which rounds up to 13.
                        needMoney = (int)Math.Ceiling(needMoney * Main.Event_Info[15].Discount[_index]);
                        Sprite_T_OffBG.gameObject.SetActive(true);
                        // The badge shows the rate value itself as text, the same number that
                        // scaled the price.
                        Label_T_Off.text = Main.Event_Info[15].Discount[_index].ToString();
                        Label_T_Off.gameObject.SetActive(true);
                    }
                    else
                    {
                        Sprite_T_OffBG.gameObject.SetActive(false);
                        Label_T_Off.gameObject.SetActive(false);
                    }

                    Label_T_Money.text = needMoney.ToString();

                }
                else if (ui.TFBtnKind == TrojanFightKind.Fight)
                {
                    Btn_T_Money_UIButtonDelegate.gameObject.SetActive(false);
                    Btn_T_Fight_UIButtonDelegate.gameObject.SetActive(true);
                    // Returning to Fight restores the default label text in place of the countdown
                    // left by Timing.
                    Label_T_Fight.text = CONSTSTRING.UI_EVENTMENU_BTN_FIGHT;
                }
                // Recorded for both the Money and the Fight branch, so the next call with the same
                // kind takes the early return.
                CellBtnKind = ui.TFBtnKind;
            }
        }


		/// <summary>
		/// Redraws the row from mData; it also runs ReSetFightBtn, so the button state is current
		/// whenever data is set.
		/// </summary>
		public void Refresh()
		{
            if (mData.ID == 0)
                return;

			Label_T_ChallengerFightForce.text = mData.BattleArray.GetForceValue().ToString();
			Label_T_ChallengerName.text = mData.GameName;
			// The icon name is P followed by NPC_ID padded to three digits, so NPC_ID 7 gives
			// P007.
			GlobalFunction.SetSprite(Sprite_T_ChallengerIcon, string.Format("P{0:000}",mData.NPC_ID), string.Empty);

            ReSetFightBtn();

            // All rank widgets are switched on first because a reused cell may have had them
            // hidden by the default branch for an earlier opponent.
            Sprite_T_ChallengerCrown.cachedGameObject.SetActive(true);
            Sprite_T_ChallengerRank.cachedGameObject.SetActive(true);
            Sprite_T_ChallengerBG02.cachedGameObject.SetActive(true);
            Label_T_ChallengerRank.cachedGameObject.SetActive(true);
            // Ranks 1 to 3 get their own crown, word and tinted background sprites and hide the
            // numeric label; any other rank hides those sprites and shows the rank as text.
            switch (mData.Rank)
            {
                case 1:
                    GlobalFunction.SetSprite(Sprite_T_ChallengerCrown, "ICON_025", string.Empty);
                    GlobalFunction.SetSprite(Sprite_T_ChallengerRank, "WORD_1st", string.Empty);
                    GlobalFunction.SetSprite(Sprite_T_ChallengerBG02, "BOD_006", string.Empty);
                    Sprite_T_ChallengerBG02.color = FirstRankColor;

                    Label_T_ChallengerRank.cachedGameObject.SetActive(false);
                    break;
                case 2:
                    GlobalFunction.SetSprite(Sprite_T_ChallengerCrown, "ICON_026", string.Empty);
                    GlobalFunction.SetSprite(Sprite_T_ChallengerRank, "WORD_2nd", string.Empty);
                    GlobalFunction.SetSprite(Sprite_T_ChallengerBG02, "BOD_006", string.Empty);
                    Sprite_T_ChallengerBG02.color = SecondRankColor;
                    Label_T_ChallengerRank.cachedGameObject.SetActive(false);
                    break;
                case 3:
                    GlobalFunction.SetSprite(Sprite_T_ChallengerCrown, "ICON_027", string.Empty);
                    GlobalFunction.SetSprite(Sprite_T_ChallengerRank, "WORD_3rd", string.Empty);
                    GlobalFunction.SetSprite(Sprite_T_ChallengerBG02, "BOD_006", string.Empty);
                    Sprite_T_ChallengerBG02.color = ThirdRankColor;
                    Label_T_ChallengerRank.cachedGameObject.SetActive(false);
                    break;
                default:
                    Sprite_T_ChallengerCrown.cachedGameObject.SetActive(false);
                    Sprite_T_ChallengerRank.cachedGameObject.SetActive(false);
                    Sprite_T_ChallengerBG02.cachedGameObject.SetActive(false);
                    Label_T_ChallengerRank.cachedGameObject.SetActive(true);
                    Label_T_ChallengerRank.text = mData.Rank.ToString();

                    break;
            }
           
		}
    }
	
	
	private partial class m_TrojanHistory
    {
        /// <summary>
        /// Widgets of one past-record row, located by name inside the row's object.
        /// </summary>
        public UILabel Label_PastRecord;
        public UISprite Sprite_PastBG;
        public UISprite Sprite_PastHead;
        public UILabel Label_PastRank;
        public UISprite Sprite_PastFihgtForce;
        public UILabel Label_PastName;
        public UILabel Label_PastFightForce;
        public UISprite Sprite_PastRecord;
        public UISprite Sprite_PastRank;
        public UISprite Sprite_PastCrown;
        public UISprite Sprite_PastPoint;
        public UISprite Sprite_PastCoin;
        public UILabel Label__PastCoin;
        public UISprite Sprite_PastRobe01;
        public UISprite Sprite_PastRobe02;
        public UILabel Label_PastTime;
        public UISprite Sprite_PastIcon;

        private GameObject cachedGameObject;

		/// <summary>
		/// Text, stroke and background color pairs for won and lost records, held as statics and
		/// shared by every history row.
		/// </summary>
		static Color Win_Word = new Color(0,0.23529412f,0.5058824f);
		static Color Win_Stroke = new Color(1,0.94509804f,1);
		static Color Win_Back = new Color(0.47843137f,0.69803923f,1);

		static Color Lose_Word = new Color(0.52156866f,0,0);
		static Color Lose_Stroke = new Color(1,0.85490197f,0.85490197f);
		static Color Lose_Back = new Color(0.8745098f,0.5529412f,0.5529412f);
		/// <summary>
		/// The row object must be assigned before Initialization searches it; every row is then
		/// scaled to 0.9.
		/// </summary>
		public m_TrojanHistory(GameObject aObj)
        {
            cachedGameObject = aObj;
            Initialization();
			cachedGameObject.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
        }
        private void Initialization()
        {
            // *************************************************
            // 註冊 GameObject 中 所有的 Component

            // MonoBehaviour
            MonoBehaviour[] childMonoBehaviour = cachedGameObject.GetComponentsInChildren<MonoBehaviour>(true);
            // Same name-lookup scheme as the challenger cell, except that every case checks the
            // type, so a component of another type on a same-named object leaves the field as it
            // was.
            Dictionary<string, int> dicMonoBehaviour = new Dictionary<string, int>(17);
			dicMonoBehaviour.Add("Label_PastRecord"		, 0);
			dicMonoBehaviour.Add("Sprite_PastBG"		, 1);
			dicMonoBehaviour.Add("Sprite_PastHead"		, 2);
			dicMonoBehaviour.Add("Label_PastRank"		, 3);
			dicMonoBehaviour.Add("Sprite_PastFihgtForce", 4);
			dicMonoBehaviour.Add("Label_PastName"		, 5);
			dicMonoBehaviour.Add("Label_PastFightForce"	, 6);
			dicMonoBehaviour.Add("Sprite_PastRecord"	, 7);
			dicMonoBehaviour.Add("Sprite_PastRank"		, 8);
			dicMonoBehaviour.Add("Sprite_PastCrown"		, 9);
			dicMonoBehaviour.Add("Sprite_PastPoint"		, 10);
			dicMonoBehaviour.Add("Sprite_PastCoin"		, 11);
			dicMonoBehaviour.Add("Label__PastCoin"		, 12);
			dicMonoBehaviour.Add("Sprite_PastRobe01"	, 13);
			dicMonoBehaviour.Add("Sprite_PastRobe02"	, 14);
			dicMonoBehaviour.Add("Label_PastTime"		, 15);
			dicMonoBehaviour.Add("Sprite_PastIcon"		, 16);


            foreach(MonoBehaviour mono in childMonoBehaviour)
            {
                string strKey = mono.name;
                if ( strKey == null )
                    continue;

                int intKey;
                if ( dicMonoBehaviour.TryGetValue(strKey, out intKey) )
                {
                    switch(intKey)
                    {
						case 0:
							if(mono is UILabel)
                            {Label_PastRecord = mono as UILabel;}
                            break;
                        case 1: if(mono is UISprite) {Sprite_PastBG = mono as UISprite;} break;
                        case 2: if(mono is UISprite) {Sprite_PastHead = mono as UISprite;} break;
                        case 3: if (mono is UILabel) { Label_PastRank = mono as UILabel; } break;
                        case 4: if (mono is UISprite) { Sprite_PastFihgtForce = mono as UISprite; } break;
                        case 5: if (mono is UILabel) { Label_PastName = mono as UILabel; } break;
                        case 6: if (mono is UILabel) { Label_PastFightForce = mono as UILabel; } break;
                        case 7: if (mono is UISprite) { Sprite_PastRecord = mono as UISprite; } break;
                        case 8: if (mono is UISprite) { Sprite_PastRank = mono as UISprite; } break;
                        case 9: if (mono is UISprite) { Sprite_PastCrown = mono as UISprite; } break;
                        case 10: if (mono is UISprite) { Sprite_PastPoint = mono as UISprite; } break;
                        case 11: if (mono is UISprite) { Sprite_PastCoin = mono as UISprite; } break;
                        case 12: if (mono is UILabel) { Label__PastCoin = mono as UILabel; } break;
                        case 13: if (mono is UISprite) { Sprite_PastRobe01 = mono as UISprite; } break;
                        case 14: if (mono is UISprite) { Sprite_PastRobe02 = mono as UISprite; } break;
						case 15: if (mono is UILabel) { Label_PastTime = mono as UILabel; } break;
						case 16: if (mono is UISprite) { Sprite_PastIcon = mono as UISprite; } break;
					}
                }
            }
        }
    }
	
	
	/// <summary>
	/// One award entry that shows either a general or an item inside the same object. Because this
	/// is a struct, Init must run on the stored instance, such as an array element or a field, not
	/// on a copy, or the references it assigns are lost.
	/// </summary>
	private struct AwardCell
    {
        public GameObject Obj;
        public UIButtonDelegate Delegate;
		public UISprite Icon;
		public UISprite Icon2;
		public UILabel AwardName;
		UIPanel Pnl_AwardItem;

		UISprite Sprite_GeneralIcon;
		UISprite Sprite_GeneralClass;
		UILabel Label_GeneralName;

		UIPanel Pnl_AwardGeneral;

        public void Init(GameObject vObj)
        {
            // *************************************************
            // 註冊 GameObject 中 所有的 Component

            // MonoBehaviour
            MonoBehaviour[] childMonoBehaviour = vObj.GetComponentsInChildren<MonoBehaviour>(true);
            // Names here are read from mono.gameObject.name, and several keys map to fields with
            // other names, such as Lbl_AwardName to AwardName and Sprite_AwardIcon to Icon.
            Dictionary<string, int> dicMonoBehaviour = new Dictionary<string, int>(8);
            dicMonoBehaviour.Add("Label_GeneralName", 0);
			dicMonoBehaviour.Add("Sprite_GeneralIcon", 1);
            dicMonoBehaviour.Add("Sprite_GeneralClass", 2);
            dicMonoBehaviour.Add("Lbl_AwardName", 3);
            dicMonoBehaviour.Add("Sprite_AwardIcon", 4);
            dicMonoBehaviour.Add("Sprite_AwardIconSmall", 5);
            dicMonoBehaviour.Add("Pnl_AwardItem", 6);
			dicMonoBehaviour.Add("Pnl_AwardGeneral", 7);

            foreach(MonoBehaviour mono in childMonoBehaviour)
            {
                string strKey = mono.gameObject.name;
                if ( strKey == null )
                    continue;

                int intKey;
                if ( dicMonoBehaviour.TryGetValue(strKey, out intKey) )
                {
                    switch(intKey)
                    {
                        case 0: Label_GeneralName = mono as UILabel; break;
						case 1: Sprite_GeneralIcon = mono as UISprite; break;
                        case 2: Sprite_GeneralClass = mono as UISprite; break;
                        case 3: AwardName = mono as UILabel; break;
                        case 4: Icon = mono as UISprite; break;
                        case 5: Icon2 = mono as UISprite; break;
                        case 6: Pnl_AwardItem = mono as UIPanel; break;
						case 7: Pnl_AwardGeneral = mono as UIPanel; break;
						
                    }
                }
            }
			// vObj.gameObject is vObj itself; the entry starts hidden and stays hidden until
			// SetActive(true) is called.
			Obj = vObj.gameObject;
			Delegate = UIButtonDelegate.Get(vObj);
            Obj.SetActive(false);
        }
        public void SetActive(bool isActive)
        {
            GlobalFunction.SetActiveCarefully(Obj, isActive);
        }
        /// <summary>
        /// Copies the entry's object under a new name, for example to build more entries from one
        /// template.
        /// </summary>
        public GameObject GetCopy(string name)
        {
            return GlobalFunction.CopySelf(Obj, name);
        }
		/// <summary>
		/// Switches the entry to its general layout, hiding the item panel. Classes 3 and 4 share
		/// one class sprite; any value outside 1 to 5 leaves the class sprite showing whatever it
		/// showed before.
		/// </summary>
		public void SetGeneralInfo(string vName,string vIcon,byte vClass)
		{
			GlobalFunction.SetActiveCarefully(Pnl_AwardGeneral.cachedGameObject, true);
			GlobalFunction.SetActiveCarefully(Pnl_AwardItem.cachedGameObject, false);
			Label_GeneralName.text = vName;
			GlobalFunction.SetSprite(Sprite_GeneralIcon, vIcon, string.Empty);
			switch(vClass)
			{
			case 1:
				GlobalFunction.SetSprite(Sprite_GeneralClass, "ICON_027", string.Empty);
				break;
			case 2:
				GlobalFunction.SetSprite(Sprite_GeneralClass, "ICON_026", string.Empty);
				break;
			case 3:
			case 4:				
				GlobalFunction.SetSprite(Sprite_GeneralClass, "ICON_025", string.Empty);
				break;
			case 5:
				GlobalFunction.SetSprite(Sprite_GeneralClass, "ICON_008", string.Empty);
				break;
			default:
				break;
			}

		}
		/// <summary>
		/// Switches the entry to its item layout and hides the general panel; the small icon is
		/// then decided by the dropped item's species.
		/// </summary>
		public void SetTreasureInfo(string vName,string vIcon,ushort vIconSmallID)
		{
			GlobalFunction.SetActiveCarefully(Pnl_AwardGeneral.cachedGameObject, false);
			GlobalFunction.SetActiveCarefully(Pnl_AwardItem.cachedGameObject, true);
			AwardName.text = vName;
			GlobalFunction.SetSprite(Icon, vIcon, string.Empty);
			SetGloryTreasureSmallIcon(vIconSmallID,Icon2);
		}
		/// <summary>
		/// Shows the small icon by default and hides it again when the first item of drop entry ID
		/// is of neither handled species.
		/// </summary>
		void SetGloryTreasureSmallIcon(ushort ID, UISprite SmallIcon)
		{

			Extension.SetActiveRecursively( SmallIcon, true );
			// 取得掉落物清單
			ItemData _ItemData = Main.TableManager.GetItemData(Main.TableManager.GetDropItemData(ID).DropItemInfo[0].ContentID);
			int icon;
			RParm R_258 = Main.TableManager.GetParm(164);
			RParm R_259 = Main.TableManager.GetParm(165);

			if (_ItemData.Species == 12)
			{
				// Species 12 holds its icon number in Parm2 directly; species 14 points through
				// Parm1 to another item and uses that item's Parm2.
				icon = _ItemData.Parm2;
			}
			else if (_ItemData.Species == 14)
			{
				icon = Main.TableManager.GetItemData(_ItemData.Parm1).Parm2;
			}
			else
			{
                Extension.SetActiveRecursively(SmallIcon, false);
				return;
			}

			GlobalFunction.Set_WeaponIcon_Sprite(icon, SmallIcon);

		}
	}	
}
