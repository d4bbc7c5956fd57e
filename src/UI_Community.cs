/*
 * Shows one button per login type listed in UI_MailShop.ListPlatform. When one is clicked, the
 * window closes and a confirmation box offers to bind the matching social manager. Awake links
 * fields by child object name, then Init stores the select-icon sprite name in a static field and
 * registers the grid's existing children as hidden cells in DicObj. Each Open calls LoadData,
 * which reuses or clones cells, tags each select button with 1 or 2 and wires it to OnBindClick.
 * BindSelect turns that tag into a message box whose confirm action sets Main.ISocial and calls
 * IBind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Community : UIBase
{
	public UIButton Btn_Back;

	public UIButtonScale Btn_Back_Scale;

	public UIButtonOffset Btn_Back_Offset;

	public UIButtonSound Btn_Back_Sound;

	public UIButtonDelegate Btn_Back_Delegate;

	public UISprite Btn_Back_SSprite_BG;

	public UISprite SSprite_BG;

	public UIButtonDelegate SSprite_BG_Delegate;

	public UILabel Lbl_Title;

	public UIPanel Pnl_List;

	public UIDraggablePanel Pnl_List_Draggable;

	public UIGrid Grid_List;

	public UIButton Btn_Cell;

	public UIButtonScale Btn_Cell_Scale;

	public UIButtonOffset Btn_Cell_Offset;

	public UIButtonSound Btn_Cell_Sound;

	public UIDragPanelContents CellDragPanelContents;

	public UIButtonDelegate Btn_Select_Delegate;

	public UISprite SSprite_BG_Select;

	protected static string Name_Sprite_SelectIcon;

	/// <summary>
	/// Static, so the name-to-case table is built once on first use and shared by every instance.
	/// </summary>
	private static Dictionary<string, int> componentNameMap;

	/// <summary>
	/// Cells keyed by index. Init fills keys 0 up to the grid's child count, and LoadData looks up
	/// or adds keys 1 up to the platform count.
	/// </summary>
	private Dictionary<int, UI_Community.__Cell> DicObj = new Dictionary<int, UI_Community.__Cell>();

	private void StartComponentLinks()
	{
		// Passing true includes inactive children, so hidden objects such as the cell template are
		// still linked. Every component on a matched object is visited, since they all share the
		// object's name.
		Component[] componentsInChildren = base.gameObject.GetComponentsInChildren<Component>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			string name = (componentsInChildren[i].gameObject).name;
			if (name != null)
			{
				if (UI_Community.componentNameMap == null)
				{
					Dictionary<string, int> strs = new Dictionary<string, int>(7)
					{
						{ "SSprite_BG", 0 },
						{ "Lbl_Title", 1 },
						{ "Btn_Back_SSprite_BG", 2 },
						{ "Pnl_List", 3 },
						{ "Grid_List", 4 },
						{ "Cell", 5 },
						{ "SSprite_BG_Select", 6 }
					};
					UI_Community.componentNameMap = strs;
				}
				int num = 0;
				if (UI_Community.componentNameMap.TryGetValue(name, out num))
				{
					switch (num)
					{
						case 0:
						{
							// A UnityEngine.Object converts to false when the cast yields null, so
							// this picks the field by the component's actual type.
							if (componentsInChildren[i] as UIButtonDelegate)
							{
								this.SSprite_BG_Delegate = componentsInChildren[i] as UIButtonDelegate;
							}
							else if (componentsInChildren[i] as UISprite)
							{
								this.SSprite_BG = componentsInChildren[i] as UISprite;
							}
							break;
						}
						case 1:
						{
							this.Lbl_Title = componentsInChildren[i] as UILabel;
							break;
						}
						case 2:
						{
							this.Btn_Back_SSprite_BG = componentsInChildren[i] as UISprite;
							break;
						}
						case 3:
						{
							if (componentsInChildren[i] as UIPanel)
							{
								this.Pnl_List = componentsInChildren[i] as UIPanel;
							}
							else if (componentsInChildren[i] as UIDraggablePanel)
							{
								this.Pnl_List_Draggable = componentsInChildren[i] as UIDraggablePanel;
							}
							break;
						}
						case 4:
						{
							this.Grid_List = componentsInChildren[i] as UIGrid;
							break;
						}
						case 5:
						{
							// The object named Cell is the template that LoadData clones when a
							// key has no cell yet.
							this.CellDragPanelContents = componentsInChildren[i] as UIDragPanelContents;
							break;
						}
						case 6:
						{
							if (componentsInChildren[i] as UISprite)
							{
								this.SSprite_BG_Select = componentsInChildren[i] as UISprite;
							}
							else if (componentsInChildren[i] as UIButtonDelegate)
							{
								this.Btn_Select_Delegate = componentsInChildren[i] as UIButtonDelegate;
							}
							break;
						}
					}
				}
			}
		}
	}

	public void Awake()
	{
		this.StartComponentLinks();
		this.Init();
	}

	public override void Close()
	{
		base.Close();
	}

	public override void Close(UIButtonPlayAnimation AniPlayer)
	{
		// During a game restart the window closes at once, without the animation.
		if (Main.GameStatus == EGameStatus.ReStartGame)
		{
			base.Close();
		}
		else
		{
			base.Close(AniPlayer);
		}
	}

	public void Init()
	{
		try
		{
			// Must run before any __Cell.SelectIcon lookup, because that property searches each
			// cell for an object with this static name.
			UI_Community.Name_Sprite_SelectIcon = (this.SSprite_BG_Select.gameObject).name;
			this.SSprite_BG_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnCloseClick);
			Transform transforms = ((Component)this.Grid_List).transform;
			// Each child already under the grid is registered under keys 0, 1, ...; every entry
			// wraps its own child object, renamed and hidden.
			for (int i = 0; i != transforms.childCount; i++)
			{
				UI_Community.__Cell componentLinks = new UI_Community.__Cell(transforms.GetChild(i).gameObject);
				(componentLinks.Root).name = this.ToCellName(i);
				(componentLinks.Root).SetActive(false);
				this.DicObj.Add(i, componentLinks);
			}
		}
		catch (Exception exception)
		{
			Debug.LogException(exception, this);
		}
	}

	public void LoadData(List<eLoginType> ListPlatform)
	{
		UI_Community.__Cell cell;
		// Keys start at 1, so the entry Init stored under key 0 is not shown here. For two
		// platforms, keys 1 and 2 are reused if present or cloned from the template.
		for (int i = 1; i <= UI_MailShop.ListPlatform.Count; i++)
		{
			if (!this.DicObj.TryGetValue(i, out cell))
			{
				// The clone is parented to the grid with zero local position and unit scale,
				// matching the grid's other children.
				GameObject gameObject = UnityEngine.Object.Instantiate(((Component)this.CellDragPanelContents).gameObject) as GameObject;
				(gameObject).name = this.ToCellName(i);
				(gameObject.transform).parent = ((Component)this.Grid_List).transform;
				(gameObject.transform).localPosition = Vector3.zero;
				(gameObject.transform).localScale = Vector3.one;
				cell = new UI_Community.__Cell(gameObject);
				this.DicObj.Add(i, cell);
			}
			string str = string.Empty;
			// BindSelect later reads the tag set here: 1 for LoginType_FB and 2 for
			// LoginType_Twitter. Any other login type leaves the sprite name empty and keeps the
			// previous tag.
			switch (UI_MailShop.ListPlatform[i - 1])
			{
				case eLoginType.LoginType_FB:
				{
					str = "ICON_018";
					cell.SelectDelegate.Tag = 1;
					break;
				}
				case eLoginType.LoginType_Twitter:
				{
					str = "ICON_068";
					cell.SelectDelegate.Tag = 2;
					break;
				}
			}
			GlobalFunction.SetSprite(cell.SelectIcon, str, string.Empty);
			cell.SelectDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnBindClick);
			Vector3 item = cell.Root.gameObject.transform.localPosition;
			// Every cell gets the same x, (Count - 1) * 50, for example 50 for two platforms,
			// before Reposition lays the grid out.
			item.x = (float)((UI_MailShop.ListPlatform.Count - 1) * 50);
			(cell.Root.gameObject.transform).localPosition = item;
			(cell.Root).SetActive(true);
		}
		this.Grid_List.Reposition();
		Vector3 vector3 = ((Component)this.Grid_List).gameObject.transform.localPosition;
		// The grid itself is then offset by the negative of that value, for example -50 for two
		// entries.
		vector3.x = (float)((UI_MailShop.ListPlatform.Count - 1) * -50);
		(((Component)this.Grid_List).gameObject.transform).localPosition = vector3;
	}

	public void OnBindClick(object Sender, object e)
	{
		if (Sender == null)
		{
			return;
		}
		UIButtonDelegate sender = Sender as UIButtonDelegate;
		if (sender == null)
		{
			return;
		}
		// The window closes before the confirmation box appears. The button's tag picks which box
		// is shown.
		this.Close();
		this.BindSelect(sender.Tag);
	}

	public void OnCloseClick(object sender, object e)
	{
		this.Close();
	}

	public override void Open()
	{
		base.Open();
		this.LoadData(UI_MailShop.ListPlatform);
	}

	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);
		this.LoadData(UI_MailShop.ListPlatform);
	}

	private string ToCellName(int index)
	{
		// For example, index 3 gives Cell3.
		return string.Format("Cell{0}", index);
	}

	private void BindSelect(int Type)
	{
		// Only tags 1 and 2 show a box. The confirm action swaps Main.ISocial to the chosen
		// manager before calling IBind, and cancel has no action.
		int num = Type;
		if (num == 1)
		{
			GlobalFunction.MessageBox("社群帳號", "是否確認綁定Facebook帳號?", () => {
				Main.ISocial = Main.FbManager;
				Main.ISocial.IBind();
			}, null);
			return;
		}
		if (num == 2)
		{
			GlobalFunction.MessageBox("社群帳號", "是否要綁定 Twitter 帳號", () => {
				Main.ISocial = Main.TwitterMgr;
				Main.ISocial.IBind();
			}, null);
		}
	}

	/// <summary>
	/// Wraps one cell object. It finds the select sprite and the button delegate on that sprite's
	/// object on first access and caches each one.
	/// </summary>
	protected sealed class __Cell
	{
		private GameObject _root;

		private UISprite _selectIcon;

		private UIButtonDelegate _selectDelegate;

		public GameObject Root
		{
			get
			{
				return this._root;
			}
		}

		public UISprite SelectIcon
		{
			get
			{
				if (this._selectIcon == null)
				{
					// Searches by the name Init stored, so Init must have run on some instance
					// first.
					GlobalFunction.FetchComponent<UISprite>(this.Root.gameObject, ref this._selectIcon, UI_Community.Name_Sprite_SelectIcon);
				}
				return this._selectIcon;
			}
			set
			{
				this._selectIcon = value;
			}
		}

		public UIButtonDelegate SelectDelegate
		{
			get
			{
				if (this._selectDelegate == null)
				{
					// Reads SelectIcon first, so this also triggers the sprite lookup.
					GlobalFunction.FetchComponent<UIButtonDelegate>(((Component)this.SelectIcon).gameObject, ref this._selectDelegate);
				}
				return this._selectDelegate;
			}
		}

		public __Cell(GameObject root)
		{
			this._root = root;
		}
	}
}
