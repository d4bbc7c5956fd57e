/*
 * Drives a guild ranking panel that pages through a server-supplied list ten rows at a time. The
 * constructor finds child widgets by GameObject name, turns a template row into ten reusable
 * cells, wires the option and paging buttons to one click handler, and then deactivates the panel.
 * Open marks the first option and sends a rank request through Event_OptionClick. The reply comes
 * in through UpdateRankList, which stores the list, fills the own-guild row and shows page zero.
 * SetPage copies one page of the stored list into the cells and records _PageNow, so Next and
 * Previous step from the page currently shown.
 */
using UnityEngine;

public class UI_GuildRank 
{
	/// <summary>
	/// Sets both how many cell objects exist and how many entries fill a page; the literal -10 in
	/// SetPage's JumpCell must stay equal to this value.
	/// </summary>
	const int PageCount = 10;

	public GameObject CachedObject;

	/// <summary>
	/// Zero-based page index, written only at the end of a SetPage call that passed its range
	/// checks.
	/// </summary>
	int _PageNow;

	Cell_GuildRank[] RankAy;
	RDBGuildRankData[] _RankList;

	// Btn
	UIButtonDelegate _LastClick;

	// Btn
	GameObject Btn_Option_0;
	GameObject Btn_Option_1;
	GameObject Btn_Option_2;
	GameObject Btn_Option_3;

	GameObject Obj_Cell;
	UIButton Btn_Next;
	UIButton Btn_Previous;

	UISprite Sprite_O_Rank;
	UISprite Sprite_O_King;
	UILabel Lbl_O_Place;
	UILabel Lbl_O_Lv;
	UILabel Lbl_O_MemberCount;
	UILabel Lbl_O_Contribution;
	UILabel Lbl_Page;
	

	UIGrid Grid_Cell;
	UIDraggablePanel Panel_Cell;
	
	/// <summary>
	/// Widgets are matched by child name, and typed fields also need the matching component type,
	/// so a missing child leaves its field null. The code after the loop uses Btn_Option_0 to 2,
	/// Btn_Next, Btn_Previous and Obj_Cell directly, so those children must exist.
	/// </summary>
	public UI_GuildRank(GameObject vObj)
	{
		CachedObject = vObj;
		GlobalFunction.SetActiveCarefully(CachedObject, true);
		
		foreach (MonoBehaviour Script in vObj.GetComponentsInChildren<MonoBehaviour>(true)) {
			
			switch (Script.gameObject.name)
			{
			case "Btn_Option_0":
				Btn_Option_0 = Script.gameObject;
				break;
			case "Btn_Option_1":
				Btn_Option_1 = Script.gameObject;
				break;
			case "Btn_Option_2":
				Btn_Option_2 = Script.gameObject;
				break;
			case "Btn_Option_3":
				Btn_Option_3 = Script.gameObject;
				break;
			
			
			// Cell
			case "Obj_Cell":
				Obj_Cell = Script.gameObject;
				break;
			case "Grid_Cell":
				if (Script is UIGrid) Grid_Cell = Script as UIGrid;
				break;
			case "Btn_Next":
				if (Script is UIButton) Btn_Next = Script as UIButton;
				break;
			case "Btn_Previous":
				if (Script is UIButton) Btn_Previous = Script as UIButton;
				break;
				
				
				// 自己
			case "Sprite_O_Rank":
				if (Script is UISprite) 
					Sprite_O_Rank = Script as UISprite;
				break;
			case "Sprite_O_King":
				if (Script is UISprite) 
					Sprite_O_King = Script as UISprite;
				break;
			case "Lbl_O_Lv":
				if (Script is UILabel) Lbl_O_Lv = Script as UILabel;
				break;
			case "Lbl_O_MemberCount":
				if (Script is UILabel) Lbl_O_MemberCount = Script as UILabel;
				break;
			case "Lbl_O_Contribution":
				if (Script is UILabel) Lbl_O_Contribution = Script as UILabel;
				break;
			case "Lbl_O_Place":
				if (Script is UILabel) Lbl_O_Place = Script as UILabel;
				break;
			case "Lbl_Page":
				if (Script is UILabel) Lbl_Page = Script as UILabel;
				break;
			
			case "Panel_Cell" :
				if (Script is UIDraggablePanel) Panel_Cell = Script as UIDraggablePanel;
				break;
			
			}
		}
		
		Btn_Option_0.GetComponentInChildren<UILabel>().text = CONSTSTRING.UI_Guild_LeftSide_Rank[0];
		Btn_Option_1.GetComponentInChildren<UILabel>().text = CONSTSTRING.UI_Guild_LeftSide_Rank[1];
		Btn_Option_2.GetComponentInChildren<UILabel>().text = CONSTSTRING.UI_Guild_LeftSide_Rank[2];

		// Tag 1 marks a rank category button, with Tag2 as the category index sent to the server.
		// Tag 2 marks a paging button, with Tag2 as the page step of +1 or -1.
		UIButtonDelegate.Get(this.Btn_Option_0, 1, 0).OnClick_Event = this.Event_OptionClick;
		UIButtonDelegate.Get(this.Btn_Option_1, 1, 1).OnClick_Event = this.Event_OptionClick;
		UIButtonDelegate.Get(this.Btn_Option_2, 1, 2).OnClick_Event = this.Event_OptionClick;
		UIButtonDelegate.Get(this.Btn_Next.gameObject, 2, 1).OnClick_Event = this.Event_OptionClick;
		UIButtonDelegate.Get(this.Btn_Previous.gameObject, 2, -1).OnClick_Event = this.Event_OptionClick;


		// The template Obj_Cell becomes cell 0, and nine clones go under the same parent so the
		// grid lays out all ten.
		RankAy = new Cell_GuildRank[PageCount];
		var vParent = Obj_Cell.transform.parent.gameObject;

		RankAy[0] = new Cell_GuildRank(Obj_Cell);
		for (int i = 1; i < PageCount; i++) {
			RankAy[i] = new Cell_GuildRank(NGUITools.AddChild(vParent, Obj_Cell));
		}

		// Every cell stays hidden until SetPage fills it with data.
		for (int i = 0; i < RankAy.Length; i++) {
			GlobalFunction.SetActiveCarefully(RankAy[i].CachedObject, false);
		}
		
		GlobalFunction.SetActiveCarefully(CachedObject, false);
	}

	/// <summary>
	/// Holds the highlighted option button. The setter restores the previous button's sprite and
	/// not-chosen colour, then marks the new one as chosen. Assigning the current value does
	/// nothing. The new value must not be null, because its gameObject is read right after the
	/// swap.
	/// </summary>
	UIButtonDelegate LastClick
	{
		get { return _LastClick; }
		set {
			if (value != _LastClick) {

				if (_LastClick != null) {
					GlobalFunction.SetSprite(_LastClick.gameObject.GetComponentInChildren<UISprite>(), GLOBALCONST.EQUIPMENT_CELL_BG, string.Empty);
					_LastClick.gameObject.GetComponentInChildren<UISprite>().color = UI_GuildInfo.notChooseColor;
					_LastClick = null;
				}

				_LastClick = value;

				GlobalFunction.SetSprite(_LastClick.gameObject.GetComponentInChildren<UISprite>(), GLOBALCONST.EQUIPMENT_CELL_BG, string.Empty);
				if (_LastClick.gameObject.GetComponentInChildren<UISprite>() != null) {
					_LastClick.gameObject.GetComponentInChildren<UISprite>().color = UI_GuildInfo.chooseColor;
				}
			}
		}
	}
	
	public void Open() {

		LastClick = UIButtonDelegate.Get(Btn_Option_0.gameObject);
		GlobalFunction.SetSprite(LastClick.gameObject.GetComponentInChildren<UISprite>(), GLOBALCONST.EQUIPMENT_CELL_BG, string.Empty);
		if (LastClick.gameObject.GetComponentInChildren<UISprite>() != null) {
			LastClick.gameObject.GetComponentInChildren<UISprite>().color = UI_GuildInfo.chooseColor;
		}

		// Runs the click handler as if option 0 were clicked, so the category 0 request goes out.
		// Reassigning LastClick there is a no-op because Open just set it.
		Event_OptionClick(Btn_Option_0.GetComponent<UIButtonDelegate>(), null);
	}



	// 按鈕事件
	public void Event_OptionClick(object sender, object e) {
		
		UIButtonDelegate snder = (UIButtonDelegate) sender;
		
		// Case 2 returns early, so paging buttons never take the option highlight. Case 1 only
		// sends the request; the rows appear later, when the reply reaches UpdateRankList.
		switch(snder.Tag) {
			
		case 1:
			Main.NetManage.SendMsg_017_016(Main.SaveData.GuildID, (byte)snder.Tag2);
			break;
			
		case 2:    // 翻頁
			SetPage(_PageNow + snder.Tag2);
			Grid_Cell.Reposition();
			return;
		}
		
		LastClick = snder;
		Grid_Cell.Reposition();
	}

// ================= 服務器提供 =================================================== //

	public void UpdateRankList(RDBGuildRankData[] vRankList, RDBGuildRankData vSelf) {

		// vSelf must not be null, because SetData reads its fields. Every new list starts again at
		// page 0.
		_RankList = vRankList;
		SetData(vSelf);
		SetPage(0);
	}
	
	void SetData(RDBGuildRankData vRank) {

		Lbl_O_Lv.text = vRank.Lv.ToString ();
		Lbl_O_MemberCount.text = vRank.MemberCount.ToString ();
		Lbl_O_Contribution.text = vRank.Contribution.ToString ();
		
		// Place is zero-based, so places 0 to 2 get medal sprites and higher places show a number,
		// e.g. Place 3 shows "4". A negative Place takes the sprite branch with no matching case,
		// so both sprites get empty names.
		if (vRank.Place > 2) {
			GlobalFunction.SetActiveCarefully(Sprite_O_Rank.gameObject, false);
			GlobalFunction.SetActiveCarefully(Sprite_O_King.gameObject, false);
			GlobalFunction.SetActiveCarefully(Lbl_O_Place.gameObject, true);
			Lbl_O_Place.text = (vRank.Place+1).ToString ();
		} else {
			
			string vS1 = string.Empty;
			string vS2 = string.Empty;
			
			GlobalFunction.SetActiveCarefully(Sprite_O_Rank.gameObject, true);
			GlobalFunction.SetActiveCarefully(Sprite_O_King.gameObject, true);
			GlobalFunction.SetActiveCarefully(Lbl_O_Place.gameObject, false);
			
			switch (vRank.Place) {
				
			case 0:
				vS1 = "WORD_1st";
				vS2 = "ICON_025";
				break;
				
			case 1:
				vS1 = "WORD_2nd";
				vS2 = "ICON_026";
				break;
				
			case 2:
				vS1 = "WORD_3rd";
				vS2 = "ICON_027";
				break;
			}
			
			GlobalFunction.SetSprite(Sprite_O_Rank, vS1, string.Empty);
			GlobalFunction.SetSprite(Sprite_O_King, vS2, string.Empty);
		}
		}

	void SetPage (int vPage) {

		// Requests for a negative page, or any paging before a list arrives, are ignored, so
		// Previous on page 0 does nothing.
		if (vPage < 0 || _RankList == null) { return; }
		
		Panel_Cell.ResetPosition();

		// Finds the last zero-based page, e.g. 25 entries give (25-1)/10 = 2, so pages 0 to 2 and
		// a label of "x / 3". An empty list gives 0, so page 0 hides every cell and shows "1 / 1".
		int maxPage = _RankList.Length > 0 ? (_RankList.Length - 1) / PageCount : 0;

		// Next on the last page stops here, which leaves _PageNow and the shown rows unchanged.
		if (vPage > maxPage) { return; }

		int vBegin = PageCount * vPage;
		int vEnd = vBegin + PageCount;
		
		// Shifts a list index to a cell index, e.g. on page 2 the indices 20 to 29 land on cells 0
		// to 9.
		int JumpCell = vPage * -10;	// 為了配合cell id
		
		for (int i = vBegin; i < vEnd; i ++) {
			
			// Indices past the end of the list hide their cells, e.g. page 2 of 25 entries fills
			// cells 0 to 4 and hides cells 5 to 9.
			if (i < _RankList.Length) {
				// The absolute list index is passed as the place, so only the first three rows of
				// page 0 get medal sprites.
				RankAy[i+JumpCell].SetData(i, _RankList[i]);
			}
			else {
				RankAy[i+JumpCell].Hide();
			}
		}
		
		Grid_Cell.Reposition();
		Lbl_Page.text = string.Format("{0} / {1}", vPage+1, maxPage+1);
		
		_PageNow = vPage;
	}
	
	
	// ================= Cell_GuildRank ========================================================== //
	
	public class Cell_GuildRank {
		
		public GameObject CachedObject;
		
		UISprite Sprite_C_Rank;
		UISprite Sprite_C_King;
		// 底圖
		UISprite Sprite_C_0;
		
		UILabel Lbl_Place;
		UILabel Lbl_C_Contribution;
		UILabel Lbl_C_MemberCount;
		UILabel Lbl_C_GuildLv;
		UILabel Lbl_C_Name;
		
		/// <summary>
		/// Collects this row's widgets by child name. Sprite_C_GuildLv_0 gets a fixed sprite here,
		/// once, and is not kept in a field.
		/// </summary>
		public Cell_GuildRank (GameObject snder) {
			
			CachedObject = snder;
			GlobalFunction.SetActiveCarefully(CachedObject, true);
			
			foreach (MonoBehaviour Script in snder.GetComponentsInChildren<MonoBehaviour>(true)) {
				
				switch (Script.gameObject.name)
				{
				case "Sprite_C_Rank":
					if (Script is UISprite) Sprite_C_Rank = Script as UISprite;
					break;
				case "Sprite_C_King":
					if (Script is UISprite) Sprite_C_King = Script as UISprite;
					break;
				case "Sprite_C_0":
					if (Script is UISprite) Sprite_C_0 = Script as UISprite;
					break;
					
				case "Sprite_C_GuildLv_0":
					if (Script is UISprite) GlobalFunction.SetSprite(Script as UISprite, "Main_11", string.Empty);
					break;
					
				case "Lbl_Place":
					if (Script is UILabel) Lbl_Place = Script as UILabel;
					break;
				case "Lbl_C_Contribution":
					if (Script is UILabel) Lbl_C_Contribution = Script as UILabel;
					break;
				case "Lbl_C_MemberCount":
					if (Script is UILabel) Lbl_C_MemberCount = Script as UILabel;
					break;
				case "Lbl_C_GuildLv":
					if (Script is UILabel) Lbl_C_GuildLv = Script as UILabel;
					break;
				case "Lbl_C_Name":
					if (Script is UILabel) Lbl_C_Name = Script as UILabel;
					break;
				}
			}
		}
		
		public void SetData (int vPlace, RDBGuildRankData vRank) {

			// Reactivates the row in case an earlier Hide deactivated it, since cells are reused
			// across pages. The place display follows the same rule as the own-guild row in the
			// outer SetData.
			GlobalFunction.SetActiveCarefully(CachedObject, true);

			Lbl_C_Name.text = vRank.Name ;
			Lbl_C_GuildLv.text = vRank.Lv.ToString ();
			Lbl_C_MemberCount.text = vRank.MemberCount.ToString ();
			Lbl_C_Contribution.text = vRank.Contribution.ToString ();
			
			if(vPlace > 2)
			{
				GlobalFunction.SetActiveCarefully(Sprite_C_Rank.gameObject,false);
				GlobalFunction.SetActiveCarefully(Sprite_C_King.gameObject,false);
				GlobalFunction.SetActiveCarefully(Lbl_Place.gameObject,true);
				Lbl_Place.text = (vPlace+1).ToString();
			}
			else
			{				
				string vS1 = string.Empty;
				string vS2 = string.Empty;
				
				GlobalFunction.SetActiveCarefully(Sprite_C_Rank.gameObject,true);
				GlobalFunction.SetActiveCarefully(Sprite_C_King.gameObject,true);
				GlobalFunction.SetActiveCarefully(Lbl_Place.gameObject,false);

				int index = vPlace;
				switch (index) {
					
				case 0:
					vS1 = "WORD_1st";
					vS2 = "ICON_025";
					break;
					
				case 1:
					vS1 = "WORD_2nd";
					vS2 = "ICON_026";
					break;
					
				case 2:
					vS1 = "WORD_3rd";
					vS2 = "ICON_027";
					break;
				}
				
				GlobalFunction.SetSprite(Sprite_C_Rank, vS1, string.Empty);
				GlobalFunction.SetSprite(Sprite_C_King, vS2, string.Empty);
			}
		}
		


		public void Hide() {		// 沒成員時隱藏
			GlobalFunction.SetActiveCarefully(CachedObject, false);
		}
	}
}
