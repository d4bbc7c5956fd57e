/*
 * Shows the troops lost in the last battle, prices their recovery in gold and sends the recovery
 * request when the player can pay. Awake first binds the widget fields by scanning child object
 * names. Init then wires the button handlers, copies template names into static fields that the
 * nested cell wrapper uses to find its widgets, and indexes the grid's existing children. Opening
 * with an animation player calls LoadData, which reads UI_BattleCount.FightResult, shows one cell
 * per eligible troop type and fills in the cost. RecoverTroopNeedGold reads the same battle result
 * for both the displayed price and the price sent on the Get click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_RecoverTroop : UIBase
{
	public UIPanel UI_RecoverTroopPanel;
	public UIPanel ListPanel;
	public UIDraggablePanel ListPanel_UIDraggablePanel;
	public UIGrid ListGrid;
	public UILabel Lbl_Troops;
	public UISprite SSprite_Icon;
	public UIButtonDelegate Cell_UIButtonDelegate;
	public UISprite SSprite_BG;
	public UIPanel WindowPanel;
	public UISprite SSprite_BBG;
	public UIButtonDelegate SSprite_BBG_UIButtonDelegate;
	public UIButton Btn_Back;
	public UIButtonScale Btn_Back_UIButtonScale;
	public UIButtonOffset Btn_Back_UIButtonOffset;
	public UIButtonSound Btn_Back_UIButtonSound;
	public UIButtonDelegate Btn_Back_UIButtonDelegate;
	public UISlicedSprite SSprite_Btn_BackBG;
	public UILabel Lbl_Title;
	public UISprite Sprite_title;
	public UIButtonDelegate Sprite_title_UIButtonDelegate;
	public UISprite WindowPanelBG;
	public UIButton Btn_Get;
	public UIButtonDelegate Btn_Get_UIButtonDelegate;
	public UIDragPanelContents Btn_Get_UIDragPanelContents;
	public UIButtonPlayAnimation Btn_Get_UIButtonPlayAnimation;
	public UISprite SSprite_Get_BG;
	public UISprite Sprite_Get_Money;
	public UILabel Lbl_Money;
	public UILabel Lbl_Get;
	/// <summary>
	/// Init sets these from the template widgets' object names, and __Cell getters search by them,
	/// so cells can only resolve their widgets after Init has run; being static, every instance
	/// shares them.
	/// </summary>
	protected static string Name_TroopIcon;
	protected static string Name_TroopBG;
	protected static string Name_Troops;

	protected static string Name_Money;
	protected static string Name_Get;
	/// <summary>
	/// Init first keys cells by grid child position, but LoadData looks them up by TroopID, so the
	/// child prepared at index i is reused for troop ID i.
	/// </summary>
	private Dictionary<int, __Cell> DicObj = new Dictionary<int, __Cell>();
	
	/// <summary>
	/// Wraps one grid cell and finds its icon, background and count widgets by name under Root on
	/// first access, caching each; the setters let the cached reference be replaced.
	/// </summary>
	protected class __Cell
	{
		private GameObject _root;
		
		private UISprite _troopIcon;
		
		private UISprite _troopBG;
		
		private UILabel _troops;
		
		public __Cell(GameObject root)
		{
			this._root = root;
		}
		
		public GameObject Root
		{
			get
			{ return _root; }
		}
		
		public UISprite TroopIcon
		{
			get
			{
				if(this._troopIcon == null)
				{
					GlobalFunction.FetchComponent<UISprite>(Root, ref this._troopIcon, Name_TroopIcon);
				}
				return this._troopIcon;
			}
			set
			{ _troopIcon = value; }
		}
		
		public UISprite TroopBG
		{
			get
			{
				if(this._troopBG == null)
				{
					GlobalFunction.FetchComponent<UISprite>(Root, ref this._troopBG, Name_TroopBG);
				}
				return this._troopBG;
			}
			set
			{ _troopBG = value; }
		}
		
		public UILabel Troops
		{
			get
			{
				if(this._troops == null)
				{
					GlobalFunction.FetchComponent<UILabel>(Root, ref this._troops, Name_Troops);
				}
				return this._troops;
			}
			set
			{ _troops = value; }
		}
	}

	/// <summary>
	/// Matches each child MonoBehaviour's GameObject name, inactive children included; where one
	/// object carries several components, the type tests route each component to its own field.
	/// </summary>
	private void Initialization()
	{
		foreach(var cost in this.gameObject.GetComponentsInChildren<MonoBehaviour>(true))
		{
			switch (cost.gameObject.name)
			{
			case "UI_RecoverTroopPanel":
				UI_RecoverTroopPanel = cost as UIPanel;
				break;
			case "ListPanel":
				if (cost is UIPanel)
					ListPanel = cost as UIPanel;
				if (cost is UIDraggablePanel)
					ListPanel_UIDraggablePanel = cost as UIDraggablePanel;
				break;
			case "ListGrid":
				ListGrid = cost as UIGrid;
				break;
			case "Cell":
				Cell_UIButtonDelegate = cost as UIButtonDelegate;
				break;
			case "Lbl_Troops":
				Lbl_Troops = cost as UILabel;
				break;
			case "SSprite_Icon":
				SSprite_Icon = cost as UISprite;
				break;
			case "SSprite_BG":
				SSprite_BG = cost as UISprite;
				break;
			case "WindowPanel":
				WindowPanel = cost as UIPanel;
				break;
			case "SSprite_BBG":
				if (cost is UISprite)
					SSprite_BBG = cost as UISprite;
				if (cost is UIButtonDelegate)
					SSprite_BBG_UIButtonDelegate = cost as UIButtonDelegate;
				break;
			case "Btn_Back":
				if (cost is UIButton)
					Btn_Back = cost as UIButton;
				if (cost is UIButtonScale)
					Btn_Back_UIButtonScale = cost as UIButtonScale;
				if (cost is UIButtonOffset)
					Btn_Back_UIButtonOffset = cost as UIButtonOffset;
				if (cost is UIButtonSound)
					Btn_Back_UIButtonSound = cost as UIButtonSound;
				if (cost is UIButtonDelegate)
					Btn_Back_UIButtonDelegate = cost as UIButtonDelegate;
				break;
			case "SSprite_Btn_BackBG":
				SSprite_Btn_BackBG = cost as UISlicedSprite;
				break;
			case "Lbl_Title":
				Lbl_Title = cost as UILabel;
				break;
			case "Sprite_title":
				if (cost is UISprite)
					Sprite_title = cost as UISprite;
				if (cost is UIButtonDelegate)
					Sprite_title_UIButtonDelegate = cost as UIButtonDelegate;
				break;
			case "WindowPanelBG":
				WindowPanelBG = cost as UISprite;
				break;
			case "Btn_Get":
				if (cost is UIButton)
					Btn_Get = cost as UIButton;
				if (cost is UIButtonDelegate)
					Btn_Get_UIButtonDelegate = cost as UIButtonDelegate;
				if (cost is UIDragPanelContents)
					Btn_Get_UIDragPanelContents = cost as UIDragPanelContents;
				if (cost is UIButtonPlayAnimation)
					Btn_Get_UIButtonPlayAnimation = cost as UIButtonPlayAnimation;
				break;
			case "SSprite_Get_BG":
				SSprite_Get_BG = cost as UISprite;
				break;
			case "Sprite_Get_Money":
				Sprite_Get_Money = cost as UISprite;
				break;
			case "Lbl_Money":
				Lbl_Money = cost as UILabel;
				break;
			case "Lbl_Get":
				Lbl_Get = cost as UILabel;
				break;
			}
		}
	}

	/// <summary>
	/// The X{0} and {0} texts are placeholders; LoadData later writes the real count into each cell
	/// and the cost into Lbl_Money.
	/// </summary>
	private void InitText()
	{
		if (Lbl_Title != null)
		{
			Lbl_Title.text = "部隊恢復";
		}
		if (Lbl_Troops != null)
		{
			Lbl_Troops.text = "X{0}";
		}
		
		if (Lbl_Get != null)
		{
			Lbl_Get.text = "    拯救損傷的我軍";
		}
		if (Lbl_Money != null)
		{
			Lbl_Money.text = "{0}";
		}
	}

	/// <summary>
	/// Binding must come first, because Init dereferences the fields it fills.
	/// </summary>
	private void Awake()
	{
		Initialization();
		Init();
	}
	
	public void Init()
	{
		// A missing widget throws inside this block; the exception is logged and the rest of
		// setup, including cell indexing, is skipped.
		try
		{
			InitText();
			
			Name_TroopIcon = SSprite_Icon.name;
			Name_TroopBG = SSprite_BG.name;
			Name_Troops = Lbl_Troops.name;
			Name_Money = Lbl_Money.name;
			Name_Get = Lbl_Get.name;
			
			Btn_Back_UIButtonDelegate.OnClick_Event = Exit;
			SSprite_BBG_UIButtonDelegate.OnClick_Event = Exit;
			Btn_Get_UIButtonDelegate.OnClick_Event = GetRecoverTroopsClick;
			
			Transform girdlist = ListGrid.transform;
			// Each existing grid child is renamed Troop{i}, hidden and stored under key i.
			for (int i = 0; i != girdlist.childCount; i++)
			{
				Transform child = girdlist.GetChild(i);
				__Cell data = new __Cell(child.gameObject);
				data.Root.name = ToCellName(i);
				data.Root.SetActive(false);

				DicObj.Add(i, data);
			}
		}
		catch(Exception ex)
		{
			UnityEngine.Debug.LogException(ex, this);
		}
	}

    public override void Open()
    {
        base.Open();
    }

    /// <summary>
    /// Only this overload refreshes the list; the parameterless Open just opens the panel.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        LoadData();        
    }

    /// <summary>
    /// Used by the back button, the background sprite and the Get handler; after closing the window
    /// it notifies the battle-count screen through PeformFinishCountDelegate.
    /// </summary>
    public void Exit(object Sender, object e)
    {
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_RECOVERTROOP);
        UI_BattleCount.PeformFinishCountDelegate();
    }

    /// <summary>
    /// Acts only on clicks coming from a UIButtonDelegate. With no lost troops it exits. Without
    /// enough gold it shows a message whose callback stops the shop from opening and then exits.
    /// Otherwise it sends the cost and the full fight result to the server.
    /// </summary>
    public void GetRecoverTroopsClick(object Sender, object e)
    {
		if (Sender == null)
            return;
		
		var button = Sender as UIButtonDelegate;
		if (button == null)
			return;
		
		//沒有需要恢復的部隊
		if (UI_BattleCount.FightResult.TotalDecTroopS.Length == 0)
		{
			this.Exit(Btn_Back_UIButtonDelegate, null);
			return;
		}
		
		// The cost is recomputed here rather than read from Lbl_Money, so it follows the current
		// FightResult.
		if (Main.SaveData.Gold < this.RecoverTroopNeedGold())
        {
			GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_COMMON_TITLE,
			                          CONSTSTRING.UI_HINT_UPGRADECLICK_006,
			          () =>
			          {
						//抑制開過商店 用以恢復戰鬥後返回
						UI_MessageBox.Dont_Open_Shop = true;
						this.Exit(Btn_Back_UIButtonDelegate, null);
					});
			return;
		}
		else
		{
			//扣錢 //開始恢復部隊
			Main.NetManage.SendMsg_003_028(RecoverTroopNeedGold(), UI_BattleCount.FightResult);
		}
    }

    private string ToCellName(int index)
    {
        return string.Format("Troop{0}", index);
    }

    /// <summary>
    /// Static copy of the last loaded fight result, shared across instances and exposed through
    /// TempFightResult.
    /// </summary>
    private static RNet_FightResult _TempFightResult;
    public static RNet_FightResult TempFightResult
    {
        get { return _TempFightResult; }
        set { _TempFightResult = value; }
    }

    /// <summary>
    /// Rebuilds the list by hiding every cell, then walking TotalDecTroopS and showing a cell only
    /// for entries with a nonzero ID and count, an unlocked tech tree and a table Kind of 0. An
    /// empty list returns before anything is hidden, so earlier cells and the cost stay as they
    /// were.
    /// </summary>
    public void LoadData()
    {
        _TempFightResult.Clear();
        _TempFightResult = UI_BattleCount.FightResult;

        if (_TempFightResult.TotalDecTroopS.Length == 0)
            return;

		foreach (var container in DicObj)
		{
			container.Value.Root.gameObject.SetActive(false);
		}
		
        for (int i = 1; i <= TempFightResult.TotalDecTroopS.Length; i++)
        {
            byte TroopID = TempFightResult.TotalDecTroopS[i - 1].TroopID;
            byte TroopNumber = TempFightResult.TotalDecTroopS[i - 1].Num;
			//是0則皆不顯示
			if (TroopID == 0 || TroopNumber == 0)
			{
				__Cell Cell;
	            if(this.DicObj.TryGetValue(TroopID, out Cell))
	            {
	            	Cell.Root.gameObject.SetActive(false);
	            }
				continue;
			}
			
			//未解鎖則不顯示
			if (!Main.SaveData.IsTechTreeOpend(TroopID))
			{
                __Cell Cell;
                if (this.DicObj.TryGetValue(TroopID, out Cell))
                {
                    Cell.Root.gameObject.SetActive(false);
                }
                continue;
			}
			
			//聯盟部隊皆不顯示
            if (Main.TableManager.GetDataInfo(TroopID).Kind > 0)
			{
                __Cell Cell;
                if (this.DicObj.TryGetValue(TroopID, out Cell))
                {
                    Cell.Root.gameObject.SetActive(false);
                }
                continue;
			}
			
			//如果字典取不到對應的物件, 就產生新的
            __Cell cell;
            // A troop with no cell gets a clone of the Cell template, parented to the grid at zero
            // offset and unit scale, named by troop ID and stored under that ID for reuse on the
            // next load.
            if(!this.DicObj.TryGetValue(TroopID, out cell))
            {
                GameObject cell_gameObject = UnityEngine.Object.Instantiate(Cell_UIButtonDelegate.gameObject) as GameObject;
                cell_gameObject.name = ToCellName(TroopID);
                cell_gameObject.transform.parent = ListGrid.transform;
                cell_gameObject.transform.localPosition = Vector3.zero;
                cell_gameObject.transform.localScale = Vector3.one;
                //控制資料節點改變數值, 本身不做任何事件
                cell = new __Cell(cell_gameObject);
                this.DicObj.Add((int)TroopID, cell);
            }
            cell.Troops.text = string.Format("X{0}", TroopNumber.ToString());
			GlobalFunction.SetupSprite(cell.TroopIcon, TroopID, GlobalFunction.GetUnitPicName);
			GlobalFunction.SetSprite(cell.TroopBG, "BOD_007", string.Empty);
			cell.Root.gameObject.SetActive(true);
        }
		
        //設定費用
        Lbl_Money.text = string.Format("{0}", RecoverTroopNeedGold().ToString());

        //刷新清單
        ListGrid.Reposition();
        //回到頂端
        ListPanel_UIDraggablePanel.ResetPosition();
    }

    /// <summary>
    /// Sums food and training time over lost troops that are unlocked and not alliance troops,
    /// using the level-table row for each troop's current level. Time is converted through
    /// SecondToMoney, and food is priced as a percentage of the castle level's food capacity.
    /// Example: 250 food against a foodmax of 1000 is 25 percent; with FoodFull 40 the food part is
    /// 40 * 25 / 100 = 10. Math.Max keeps the food part at least 1 even when no food is needed.
    /// </summary>
    public ushort RecoverTroopNeedGold()
    {
		//需要恢復的資源數
		int massTotal = 0;
		//需要恢復的時間數
		int timeTotal = 0;
		//計算總時數與食物數
		for (int i = 0; i < UI_BattleCount.FightResult.TotalDecTroopS.Length; i++)
		{
			
			byte TroopID = UI_BattleCount.FightResult.TotalDecTroopS[i].TroopID;
			byte TroopNumber = UI_BattleCount.FightResult.TotalDecTroopS[i].Num;
			//等級
			byte TroopLv = Main.SaveData.Tech_Tree.TroopSLv[TroopID];
			//未解鎖則無需顯示
			if (!Main.SaveData.IsTechTreeOpend(TroopID))
				continue;
			
			//聯盟則不該顯示
            if (Main.TableManager.GetDataInfo(TroopID).Kind > 0)
				continue;
			
			var levelData = Main.TableManager.GetNpcLevelTableData(TroopID, TroopLv); //NPC_n (ID + 等級) 兵種表
			// Cost scales linearly with count: produceFood 5 with 3 lost troops adds 15 to
			// massTotal.
			int mass = levelData.produceFood * TroopNumber; //npc_chart 產糧 * 佔恢復格數
			int time = levelData.traintime * TroopNumber; //npc_chart 恢復時間 * 佔恢復格數
			
			massTotal += mass; //總共要花多少食物
			timeTotal += time; //總共花多少時間
		}
		
		//總秒數換錢
		int DiamondByTime = GlobalFunction.SecondToMoney(timeTotal);
		//額外食物花費
		//取得定價表
		SaleResourceData sale = Main.TableManager.CurrentSaleResourceData;
		//取得科技等級
		LevelData levelData2 = Main.TableManager.GetLevelData(Main.SaveData.CastleLv);
		//消耗百分比 = 恢復食物數 / 集市倉庫食物容量
		float foodPer = (float)massTotal / (float)levelData2.foodmax * 100;
		//取得費用
		int DiamondByFood = Math.Max(sale.FoodFull * Mathf.CeilToInt(foodPer) / 100, 1);
		// The int sum goes through Int_To_Ushort to fit the return type.
		return GlobalFunction.Int_To_Ushort(DiamondByTime + DiamondByFood);
    }
}
