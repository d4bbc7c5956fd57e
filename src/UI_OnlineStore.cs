/*
 * Runs the store screen: a five-tab strip, a grid of product cells filled from the sale-product
 * table, a gacha panel and a MyCard panel. Init wraps each existing grid child in a nested
 * __Product cell keyed by index. LoadProducts then fills one cell per table row, keyed by product
 * ID, and hides rows that are off the active tab or outside their sale window. RefreshProduct and
 * ResetPurchasable decide whether each cell's purchase button is enabled, and
 * ValidatePurchasableForAll and CheckReadyToSell count purchasable items per tab for the red
 * badges. FixedUpdate repeats the cooldown, sale-window, five-slot and gacha timer refreshes once
 * per second. A cell's PurchaseClick event reaches OnPurchaseClick, which starts either a cash
 * purchase or an in-game currency purchase through OnlineStore.Inst; _buying blocks repeats of the
 * second kind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_OnlineStore : UI_OnlineStorebase
{
	/// <summary>
	/// Values match the sprite depths LoadUI hands out: the selected tab gets 8 and the others get
	/// 5, 4, 3 and 2 in turn.
	/// </summary>
	private enum TabDepth : byte
	{
		Shop = 8,
		Special = 5,
		Gift = 4,
		MyCard = 3,
		Gacha = 2
	}

	/// <summary>
	/// Values 0 to 4 equal the Tag of each tab button set in Init, the TabNo of table rows and the
	/// indexes into IsTabClicked and the per-tab count arrays.
	/// </summary>
	public enum TabTypes
	{
		Shop,
		Special,
		Gift,
		MyCard,
		Gacha
	}

	/// <summary>
	/// Wraps one grid child. Its setters redraw the price label only when a value really changes,
	/// so code that has overwritten the label must call SetPriceText directly.
	/// </summary>
	private class __Product : __Cell
	{
		/// <summary>
		/// A value of 0 marks a cell with no product. The ID setter hides the root for it, and
		/// every loop over _products skips it.
		/// </summary>
		private byte _id;

		private byte _cachedDragonLv;

		private SaleProductData _saleProductData;

		private string _name;

		private int _price;

		private float _priceFloat;

		private string _currencySymbol;

		private string _description;

		public SaleProductData ProductData => _saleProductData;

		public int Price
		{
			get
			{
				return _price;
			}
			set
			{
				if (_price != value)
				{
					_price = value;
					SetPriceText(CurrencySymbol, value, ProductData);
				}
			}
		}

		public float PriceFloat
		{
			get
			{
				return _priceFloat;
			}
			set
			{
				if (_priceFloat != value)
				{
					_priceFloat = value;
					SetPriceText(CurrencySymbol, value, ProductData);
				}
			}
		}

		/// <summary>
		/// CurrencySymbol and CurrencySymbolFloat share _currencySymbol. Setting either one to the
		/// value already stored redraws nothing, even if the other price field has changed.
		/// </summary>
		public string CurrencySymbol
		{
			get
			{
				return _currencySymbol;
			}
			set
			{
				if (_currencySymbol != value)
				{
					_currencySymbol = value;
					SetPriceText(value, Price, ProductData);
				}
			}
		}

		public string CurrencySymbolFloat
		{
			get
			{
				return _currencySymbol;
			}
			set
			{
				if (_currencySymbol != value)
				{
					_currencySymbol = value;
					SetPriceText(value, PriceFloat, ProductData);
				}
			}
		}

		/// <summary>
		/// A nonzero OriPrize gives a two-line label: a coloured original-price line, then the sale
		/// price. Example: symbol "$", OriPrize 100, price 80 gives "[e69307]原價 $100[-]\n特價 $80".
		/// The DelLine label gets SpPrizeColor text on its first line and is shown. Otherwise both
		/// labels go back to one line and DelLine text is cleared, but its GameObject is not hidden
		/// here.
		/// </summary>
		private void CheckPrizeText<T>(SaleProductData aData, string currencySymbol, T price)
		{
			if (aData.OriPrize != 0)
			{
				purchasePrice.maxLineCount = 2;
				purchasePrice.text = string.Format("{0}{1} {2}[-]\n{3} {4}", SpPrizeColor, "原價", string.Format("{0}{1}", currencySymbol, aData.OriPrize), "特價", string.Format("{0}{1}", currencySymbol, price));
				purchasePrice_DelLine.maxLineCount = 2;
				purchasePrice_DelLine.text = SpPrizeColor + "     一一\n";
				purchasePrice_DelLine.gameObject.SetActive(true);
			}
			else
			{
				purchasePrice.maxLineCount = 1;
				purchasePrice_DelLine.maxLineCount = 1;
				purchasePrice_DelLine.text = string.Empty;
			}
		}

		/// <summary>
		/// Writes the plain price first; CheckPrizeText replaces it when the row has an original
		/// price.
		/// </summary>
		public void SetPriceText(string currencySymbol, int price, SaleProductData aData)
		{
			purchasePrice.text = string.Format("{0}{1}", currencySymbol, price);
			CheckPrizeText(aData, currencySymbol, price);
		}

		/// <summary>
		/// The "N" format follows the current culture's number format. For example, 1234.5 becomes
		/// "1,234.50" under en-US.
		/// </summary>
		public void SetPriceText(string currencySymbol, float priceFloat, SaleProductData aData)
		{
			purchasePrice.text = string.Format("{0}{1:N}", currencySymbol, priceFloat);
			CheckPrizeText(aData, currencySymbol, priceFloat);
		}

		public void SetPurchaseButtonActive(bool active)
		{
			purchase.gameObject.SetActive(active);
		}

		/// <summary>
		/// Init passes the grid index as id and AllocateProductCell passes the product ID; both are
		/// used to look up the table row. Purchase clicks replace any earlier handler. Icon clicks
		/// add ItemIcon_OnClick only when that row has an item, and it is added before OnCellClick,
		/// so it runs first.
		/// </summary>
		public __Product(GameObject root, int id, CellEventHandler clickProc)
			: base(root, clickProc)
		{
			purchaseDelegate.OnClick_Event = OnPurchaseClick;
			if (Main.TableManager.GetSaleProductData((byte)id).ItemID != 0)
			{
				IconDelegate.OnClick_Event += ItemIcon_OnClick;
			}
			IconDelegate.OnClick_Event += OnCellClick;
		}

		public byte ID
		{
			get
			{
				return _id;
			}
			// The setter does nothing when the ID is unchanged, so the icon layout below is
			// applied only when a cell changes product. Rows with an item use the item's icon and
			// may add the NPC overlay; rows without one use the sale picture PicName.
			set
			{
				if (_id != value)
				{
					_id = value;
					if (value != 0)
					{
						Root.SetActive(true);
						_saleProductData = Main.TableManager.GetSaleProductData(value);
						ItemData itemData = Main.TableManager.GetItemData(_saleProductData.ItemID);
						string text = string.Empty;
						if (_saleProductData.ItemID > 0)
						{
							GlobalFunction.SetSprite(itemIcon, itemData.IconName, string.Empty);
							text = Main.TableManager.GetNpcBuildNeedInfo(ProductData.ItemID);
							// A nonempty NPC build string moves and scales the item icon to fixed
							// values and shows Sprite_NpcPic greyed to about 58% brightness. The
							// pixel-perfect step below is skipped in this case.
							if (text.CompareTo(string.Empty) != 0)
							{
								itemIcon.gameObject.transform.localPosition = new Vector3(-8f, -38f, itemIcon.gameObject.transform.localPosition.z);
								itemIcon.gameObject.transform.localScale = new Vector3(112.7333f, 95f, 1f);
								Sprite_NpcPic.gameObject.SetActive(true);
								GlobalFunction.SetSprite(Sprite_NpcPic, text, string.Empty);
								Sprite_NpcPic.gameObject.transform.localPosition = new Vector3(66f, 6f, -4f);
								Sprite_NpcPic.gameObject.transform.localScale = new Vector3(160f, 160f, 1f);
								Sprite_NpcPic.color = new Color(0.5803922f, 0.5803922f, 0.5803922f, 1f);
							}
							else
							{
								Sprite_NpcPic.gameObject.SetActive(false);
							}
						}
						else
						{
							GlobalFunction.SetupSprite(itemIcon, _saleProductData.PicName, GlobalFunction.GetSaleIconName);
						}
						// Parm3 indexes the seven-entry FudaiColorAy, so it must stay below 7.
						// Example: Parm3 1 gives (255, 71, 71, 255) / 255, which is about (1,
						// 0.28, 0.28, 1).
						if (itemData.Parm3 > 0)
						{
							itemIcon.color = FudaiColorAy[itemData.Parm3] / 255f;
						}
						itemName.text = _saleProductData.Name;
						// Without the NPC overlay, the icon returns to native pixel size. An item
						// icon wider than 150 is then shrunk by 1.5, for example 240 to 160.
						if (text.CompareTo(string.Empty) == 0)
						{
							itemIcon.type = UISprite.Type.Simple;
							itemIcon.MakePixelPerfect();
							if (itemIcon.gameObject.transform.localScale.x > 150f && ProductData.ItemID > 0)
							{
								itemIcon.gameObject.transform.localScale /= 1.5f;
							}
						}
					}
					else
					{
						Root.SetActive(false);
					}
				}
			}
		}

		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				if (base.Name != value)
				{
					base.Name = value;
				}
			}
		}

		/// <summary>
		/// Product 32 never shows a count. Other products show nothing for a quantity of zero or
		/// less.
		/// </summary>
		public override int Quantity
		{
			get
			{
				return base.Quantity;
			}
			set
			{
				base.Quantity = value;
				if (ID == 32)
				{
					ItemNumber.text = string.Empty;
				}
				else
				{
					ItemNumber.text = ((base.Quantity > 0) ? base.Quantity.ToString() : string.Empty);
				}
			}
		}

		public override DateTime ShieldColdDownTime
		{
			get
			{
				return base.ShieldColdDownTime;
			}
			set
			{
				base.ShieldColdDownTime = value;
			}
		}

		/// <summary>
		/// LoadProducts removes and then re-adds OnPurchaseClick on every load, so repeated loads
		/// keep a single subscription.
		/// </summary>
		public event PurchaseEventHandler PurchaseClick;

		private void OnPurchaseClick(object sender, object e)
		{
			if (this.PurchaseClick != null)
			{
				// Sends the cell's cached Quantity and Price. OnPurchaseClick compares these with
				// freshly computed values to reject stale prices.
				this.PurchaseClick(_saleProductData, Quantity, Price);
			}
		}

		/// <summary>
		/// Reads the product ID from the button Tag that LoadProducts sets. TryGetValue writes the
		/// row straight into UIOnlineStore.CurSelectProduct, and UI 37 opens only when that row's
		/// drop-item ID is above 255.
		/// </summary>
		private void ItemIcon_OnClick(object Sender, object e)
		{
			if (Sender == null)
			{
				return;
			}
			UIButtonDelegate uIButtonDelegate = Sender as UIButtonDelegate;
			if (uIButtonDelegate == null)
			{
				return;
			}
			byte b = (byte)uIButtonDelegate.Tag;
			if (!Main.TableManager.SaleProductDataTable.TryGetValue(b, out Main.UIManager.UIOnlineStore.CurSelectProduct))
			{
				return;
			}
			if (Main.TableManager.GetDropItemData(Main.UIManager.UIOnlineStore.CurSelectProduct.ItemID).ID > 255)
			{
				Main.UIManager.ShowGameUI(37, true, false);
			}
		}
	}

	private delegate void PurchaseEventHandler(SaleProductData productData, int quantity, int price);

	/// <summary>
	/// Written by ItemIcon_OnClick through an out parameter, whether or not the lookup succeeds.
	/// </summary>
	public SaleProductData CurSelectProduct;

	/// <summary>
	/// OnPurchaseClick sets CurProductID and CurProductDia back to 0 on every click and fills them
	/// only for cash purchases.
	/// </summary>
	public int CurProductID;

	public int CurProductDia;

	private const int TotalTabNums = 10;

	private const byte ITEM_ID_ZERO = 0;

	private const byte ITEM_NUMBER_ZERO = 0;

	private const byte ITEM_KIND_ZERO = 0;

	private float InitListPnlPosX;

	private float InitListPnlClipRangeX;

	/// <summary>
	/// Indexed by TabTypes and set when a tab becomes active. No code in this class sets an entry
	/// back to false, so after a visit, SetTabRedMark leaves a positive badge on the Shop, Special
	/// or Gift tab as it is.
	/// </summary>
	private bool[] IsTabClicked = new bool[10];

	/// <summary>
	/// Static, so a request made before the screen's open animation ends survives until
	/// WhenAnimationFinish uses it and clears it.
	/// </summary>
	private static bool IsDoMove_After_Animetion = false;

	/// <summary>
	/// LoadProducts places ribbons by TabName: values 1 to 3 use the NonCircle positions, 4 and 5
	/// use the Circle positions and 6 uses the DoubleDia positions and scale.
	/// </summary>
	private Vector3 NonCircleRibonPos = new Vector3(-71f, 60f, -5f);

	private Vector3 CircleRibonPos = new Vector3(-79f, 60f, -5f);

	private Vector3 NonCircleRibonWordPos = new Vector3(-77f, 72f, -6f);

	private Vector3 CircleRibonWordPos = new Vector3(-84f, 73f, -6f);

	private Vector3 DoubleDiaRibonPos = new Vector3(28.5f, 58f, -5f);

	private Vector3 DoubleDiaRibonWordPos = new Vector3(28.5f, 69.1f, -6f);

	private Vector3 DefaultRibonScale = Vector3.one;

	private Vector3 DoubleDiaRibonScale = new Vector3(220f, 58f, 1f);

	public static Vector3 ShieldPos = new Vector3(4f, -25f, -5f);

	/// <summary>
	/// Stored as 0 to 255 and divided by 255 where used, because Unity colours use 0 to 1. Indexed
	/// by TabName. Example: entry 3 gives (240, 150, 0) / 255, about (0.94, 0.59, 0, 1).
	/// </summary>
	private static Color[] RibonColorAy = new Color[7]
	{
		new Color(255f, 255f, 255f, 255f),
		new Color(0f, 150f, 255f, 255f),
		new Color(255f, 50f, 255f, 255f),
		new Color(240f, 150f, 0f, 255f),
		new Color(0f, 200f, 0f, 255f),
		new Color(200f, 0f, 0f, 255f),
		new Color(255f, 0f, 111f, 255f)
	};

	/// <summary>
	/// Indexed by TabName. Entry 0 is empty because TabName 0 hides the ribbon.
	/// </summary>
	private string[] RibonTitle = new string[7]
	{
		string.Empty,
		"新品",
		"限時",
		"優惠",
		"限量",
		"贈品",
		"首儲加倍"
	};

	/// <summary>
	/// NGUI colour markup; the "[-]" inside the price text closes it.
	/// </summary>
	private static string SpPrizeColor = "[e69307]";

	/// <summary>
	/// RefreshGachaNum picks one of these scale and position pairs for the single-draw icon,
	/// depending on whether item 16 or the gold cost is shown.
	/// </summary>
	private readonly Vector3 Feather_Scale = new Vector3(60f, 60f, 1f);

	private readonly Vector3 Diamond_Scale = new Vector3(41f, 35f, 1f);

	private readonly Vector3 Feather_Position = new Vector3(-88f, 5.6f, -1f);

	private readonly Vector3 Diamond_Position = new Vector3(-88f, 0f, -1f);

	private TabTypes _ActiveTab;

	private bool _ToOpenGacha;

	/// <summary>
	/// The Time.time at which FixedUpdate may next refresh. It starts at 0, so the first
	/// FixedUpdate runs the refresh at once.
	/// </summary>
	private float UpdateTime;

	/// <summary>
	/// Gacha ignores presses until Time.time reaches this value, which gives at least one second
	/// between requests.
	/// </summary>
	private float GachaDelayTime;

	/// <summary>
	/// Init stores cells by grid index 0 to childCount-1, while LoadProducts looks them up by
	/// product ID. Grid child i is therefore reused for product i, and only IDs beyond the child
	/// count get new clones. Every cell with a nonzero ID sits under a key equal to that ID.
	/// </summary>
	private readonly Dictionary<int, __Product> _products = new Dictionary<int, __Product>();

	private static Color NormalPriceNumColor = new Color(0.3137255f, 0.078431375f, 0.039215688f, 1f);

	private static Color OverCapColor = new Color(0.58431375f, 0.1882353f, 0.27450982f, 1f);

	/// <summary>
	/// Set when an in-game currency purchase is sent. OnPurchaseClick ignores clicks while it is
	/// true.
	/// </summary>
	private bool _buying;

	/// <summary>
	/// Horizontal step of one grid cell, used by MoveToDiamondZone to scroll four cells (1280
	/// units).
	/// </summary>
	private float UnitObjWidth = 320f;

	/// <summary>
	/// Init reads these from the prefab's controls before any cell is disabled, so they hold the
	/// untouched colours.
	/// </summary>
	private static Color DefaultPurchaseButtonColor;

	private static Color DisabledPurchaseButtonColor;

	private static Color DefaultSummonButtonColor;

	/// <summary>
	/// Icon tints indexed by item Parm3, in 0 to 255 and divided by 255 where used, like
	/// RibonColorAy.
	/// </summary>
	private static Color[] FudaiColorAy = new Color[7]
	{
		new Color(255f, 255f, 255f, 255f),
		new Color(255f, 71f, 71f, 255f),
		new Color(255f, 168f, 53f, 255f),
		new Color(255f, 255f, 90f, 255f),
		new Color(132f, 255f, 118f, 255f),
		new Color(94f, 244f, 249f, 255f),
		new Color(156f, 122f, 255f, 255f)
	};

	/// <summary>
	/// Marks the tab as visited before CheckReadyToSell, then shows or hides the active tab's cells
	/// and badges and refreshes the five-slot banner. LoadUI and Init both rely on this side
	/// effect.
	/// </summary>
	public TabTypes ActiveTab
	{
		get
		{
			return _ActiveTab;
		}
		set
		{
			_ActiveTab = value;
			IsTabClicked[(int)_ActiveTab] = true;
			CheckReadyToSell();
			RefreshFiveSlotTime();
		}
	}

	public bool ToOpenGacha
	{
		set
		{
			_ToOpenGacha = value;
		}
	}

	/// <summary>
	/// The assignment is dropped while OnlineStore.Inst.buying is true, so _buying can be cleared
	/// only once that flag is false.
	/// </summary>
	public bool buying
	{
		set
		{
			if (!OnlineStore.Inst.buying)
			{
				_buying = value;
			}
		}
	}

	/// <summary>
	/// Idx is both the dictionary key and, through the invariant on _products, the product ID. It
	/// returns false for an unknown key without touching any cell. ResetPurchasable must run before
	/// SetCooldown, because for Kind 8 it reads the cooldown label that the previous SetCooldown
	/// left behind.
	/// </summary>
	public bool RefreshProduct(int Idx)
	{
		if (!_products.ContainsKey(Idx))
		{
			return false;
		}
		ResetPurchasable(Idx, out var canPurchase);
		SetCooldown(_products[Idx]);
		int dynaFlagID = Main.TableManager.GetLimitSP_Data(_products[Idx].ProductData.ID).DynaFlagID;
		// The remaining count is shown only when a limit flag exists and the row has a LimitKind.
		// Example: LimitNums 5 and EvntStatus 2 show "3". A flag with EvntID 0 has no purchases
		// recorded, so the full limit is shown.
		if (dynaFlagID > 0 && _products[Idx].ProductData.LimitKind > 0)
		{
			int index = Main.SaveData.FlagS.FindFlagT_Idx(dynaFlagID);
			Main.SaveData.FlagS.GetFlag_Temporary(index, out var pValue, false);
			if (pValue.EvntID != 0)
			{
				_products[Idx].Lbl_NokoriKazu.text = (_products[Idx].ProductData.LimitNums - pValue.EvntStatus).ToString();
			}
			else
			{
				_products[Idx].Lbl_NokoriKazu.text = _products[Idx].ProductData.LimitNums.ToString();
			}
		}
		return canPurchase;
	}

	/// <summary>
	/// The Tag is 0 to 4, set in Init, and passes straight to LoadUI.
	/// </summary>
	private void Tab_OnClick(object Sender, object e)
	{
		if (Sender == null)
		{
			return;
		}
		UIButtonDelegate uIButtonDelegate = Sender as UIButtonDelegate;
		if (uIButtonDelegate == null)
		{
			return;
		}
		LoadUI(uIButtonDelegate.Tag);
	}

	/// <summary>
	/// All five tab sprites go back to the unselected image first. A tag outside 0 to 4 therefore
	/// leaves every tab unselected and returns without changing ActiveTab. The chosen tab gets the
	/// selected image and depth 8, and the others stack below it.
	/// </summary>
	private void LoadUI(int tag)
	{
		GlobalFunction.SetSprite(Sprite_T1, "BTN_003_U", string.Empty);
		GlobalFunction.SetSprite(Sprite_T2, "BTN_003_U", string.Empty);
		GlobalFunction.SetSprite(Sprite_T3, "BTN_003_U", string.Empty);
		GlobalFunction.SetSprite(Sprite_T4, "BTN_003_U", string.Empty);
		GlobalFunction.SetSprite(Sprite_T5, "BTN_003_U", string.Empty);
		switch (tag)
		{
		case 0:
			GlobalFunction.SetSprite(Sprite_T1, "BTN_003_N", string.Empty);
			Sprite_T1.depth = 8;
			Sprite_T2.depth = 5;
			Sprite_T3.depth = 4;
			Sprite_T4.depth = 3;
			Sprite_T5.depth = 2;
			Description.text = "點擊圖示觀看說明。";
			break;
		case 1:
			GlobalFunction.SetSprite(Sprite_T2, "BTN_003_N", string.Empty);
			Sprite_T2.depth = 8;
			Sprite_T1.depth = 5;
			Sprite_T3.depth = 4;
			Sprite_T4.depth = 3;
			Sprite_T5.depth = 2;
			Description.text = "點擊圖示觀看說明。";
			break;
		case 2:
			GlobalFunction.SetSprite(Sprite_T3, "BTN_003_N", string.Empty);
			Sprite_T3.depth = 8;
			Sprite_T2.depth = 5;
			Sprite_T1.depth = 4;
			Sprite_T4.depth = 3;
			Sprite_T5.depth = 2;
			Description.text = "點擊圖示觀看說明。";
			break;
		case 3:
			GlobalFunction.SetSprite(Sprite_T4, "BTN_003_N", string.Empty);
			Sprite_T4.depth = 8;
			Sprite_T3.depth = 5;
			Sprite_T2.depth = 4;
			Sprite_T1.depth = 3;
			Sprite_T5.depth = 2;
			Description.text = string.Empty;
			break;
		case 4:
			GlobalFunction.SetSprite(Sprite_T5, "BTN_003_N", string.Empty);
			Sprite_T5.depth = 8;
			Sprite_T4.depth = 5;
			Sprite_T3.depth = 4;
			Sprite_T2.depth = 3;
			Sprite_T1.depth = 2;
			Description.text = string.Empty;
			break;
		default:
			return;
		}
		// ActiveTab must be set before LoadProducts, because IsInvisible compares each row's TabNo
		// with it.
		ActiveTab = (TabTypes)tag;
		LoadProducts();
	}

	/// <summary>
	/// The initial panel position and clip range are kept so MoveToDiamondZone can compute from
	/// fixed values. ActiveTab is set while _products is still empty, so its CheckReadyToSell call
	/// only updates the badges. An exception inside the try block is logged and Init goes on, so a
	/// partial setup still loads products.
	/// </summary>
	protected override void Init()
	{
		base.Init();
		InitListPnlPosX = ((Component)ListPanel).transform.localPosition.x;
		InitListPnlClipRangeX = ListPanel.clipRange.x;
		ActiveTab = TabTypes.Shop;
		UI_OnlineStorebase.Name_Purchase = ((UnityEngine.Object)Purchase).name;
		UI_OnlineStorebase.Name_PurchaseBG = ((UnityEngine.Object)PurchaseBG).name;
		UI_OnlineStorebase.Name_PurchaseIcon = ((UnityEngine.Object)PurchaseIcon).name;
		UI_OnlineStorebase.Name_PurchasePrice = ((UnityEngine.Object)PurchasePrice).name;
		UI_OnlineStorebase.Name_PurchasePrice_DelLine = ((UnityEngine.Object)PurchasePrice_DelLine).name;
		// These are captured before SetPurchaseButtonActive changes any background colour.
		DefaultPurchaseButtonColor = Purchase.defaultColor;
		DisabledPurchaseButtonColor = Purchase.disabledColor;
		DefaultSummonButtonColor = Lbl_ONE.color;
		DefaultRibonScale = ((Component)Sprite_Ribon).transform.localScale;
		PurchasePrice.text = CONSTSTRING.UI_ONLINESTORE_PURCHASE;
		EmptyHint.text = CONSTSTRING.UI_ONLINESTORE_EMPTYHINT;
		try
		{
			Btn_Tab1_Delegate.Tag = 0;
			Btn_Tab2_Delegate.Tag = 1;
			Btn_Tab3_Delegate.Tag = 2;
			Btn_Tab4_Delegate.Tag = 3;
			Btn_Tab5_Delegate.Tag = 4;
			Btn_Tab1_Delegate.OnClick_Event += Tab_OnClick;
			Btn_Tab2_Delegate.OnClick_Event += Tab_OnClick;
			Btn_Tab3_Delegate.OnClick_Event += Tab_OnClick;
			Btn_Tab4_Delegate.OnClick_Event += Tab_OnClick;
			Btn_Tab5_Delegate.OnClick_Event += Tab_OnClick;
			Transform transform = ListGrid.transform;
			// Wraps each existing child as cell i, named Product_000, Product_001 and so on, and
			// keeps it hidden until LoadProducts assigns a product.
			for (int i = 0; i != transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				__Product value = new __Product(((Component)child).gameObject, i, OnClickCell);
				((UnityEngine.Object)value.Root).name = ToCellName(i);
				value.Root.SetActive(false);
				_products.Add(i, value);
			}
			GachaOne_Delegate.Tag = 1;
			GachaOne_Delegate.OnClick_Event = Gacha;
			GachaTen_Delegate.Tag = 10;
			GachaTen_Delegate.OnClick_Event = Gacha;
			General_Delegate.OnClick_Event = OpenGeneral;
		}
		catch (Exception exception)
		{
			UnityEngine.Debug.LogException(exception, this);
		}
		Description.text = "點擊圖示觀看說明。";
		LoadProducts();
		SortedItem_Customize();
		// Removing the handler before adding it keeps a single subscription if Init runs again.
		// The gacha panel uses plain assignment, which replaces any earlier handler.
		ListPanelDraggable.onDragState -= OnDragState;
		ListPanelDraggable.onDragState += OnDragState;
		Gashapon_ContentsDraggable.onDragState = OnDragState;
		Lbl_MyCard_BtnPurchase.text = "MyCard儲值/小額付費";
		Lbl_MyCard_Content.text = "1.MyCard例行維護時間為每週一上午8時至9時30分，維護時間儲值功能將無法使用。\n\n2.MyCard卡片儲值：請點選「MyCard儲值/小額付費」→點選任易金額後，將轉換畫面→此時再選擇「MyCard卡片儲值」→輸入卡片密碼後完成交易。\n\n3.小額付費：請點選「MyCard儲值/小額付費」→點選任易金額後，將轉換畫面，此時再選擇付費方式進行交易。 ";
	}

	/// <summary>
	/// Renames the GameObject that parents each cell's ItemNumber so the sorted grid orders them by
	/// name. IDs 8, 10, 5, 7 and 32 take slots 1 to 5, and any other ID n takes n + 5. For example,
	/// ID 1 becomes Product_006 and ID 11 becomes Product_016. The three-digit padding in
	/// ToCellName makes name order match number order up to 999.
	/// </summary>
	private void SortedItem_Customize()
	{
		foreach (__Product value in _products.Values)
		{
			if (value.ID == 0)
			{
				continue;
			}
			switch (value.ID)
			{
			case 8:
				((UnityEngine.Object)value.ItemNumber.cachedTransform.parent.gameObject).name = ToCellName(1);
				break;
			case 10:
				((UnityEngine.Object)value.ItemNumber.cachedTransform.parent.gameObject).name = ToCellName(2);
				break;
			case 5:
				((UnityEngine.Object)value.ItemNumber.cachedTransform.parent.gameObject).name = ToCellName(3);
				break;
			case 7:
				((UnityEngine.Object)value.ItemNumber.cachedTransform.parent.gameObject).name = ToCellName(4);
				break;
			case 32:
				((UnityEngine.Object)value.ItemNumber.cachedTransform.parent.gameObject).name = ToCellName(5);
				break;
			default:
				((UnityEngine.Object)value.ItemNumber.cachedTransform.parent.gameObject).name = ToCellName(value.ID + 5);
				break;
			}
		}
		ListGrid.sorted = true;
		ListGrid.Reposition();
		ListPanelDraggable.ResetPosition();
	}

	/// <summary>
	/// A row is hidden if it belongs to another tab or if IsProductBuyable rejects its start and
	/// end times.
	/// </summary>
	private bool IsInvisible(SaleProductData pair)
	{
		if (pair.TabNo != (int)ActiveTab)
		{
			return true;
		}
		if (!GlobalFunction.IsProductBuyable(pair.StartTime, pair.EndTime))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// LimitKind 1 adds a daily-limit line, 2 adds a total-limit line, and other values add
	/// nothing. Example: Explain "A", LimitKind 1, LimitNums 3 gives "A\n本日限量:3".
	/// </summary>
	private string GetDesription(SaleProductData aData)
	{
		string text = string.Empty;
		text = aData.Explain;
		switch (aData.LimitKind)
		{
		case 1:
			text = text + "\n" + $"本日限量:{aData.LimitNums}";
			break;
		case 2:
			text = text + "\n" + $"限量:{aData.LimitNums}";
			break;
		}
		return text;
	}

	/// <summary>
	/// flag stays true only while no row has been shown; it then drives EmptyHint and skips
	/// validation. The name, price, quantity and symbol locals are reused across rows, and each
	/// branch assigns the values it uses.
	/// </summary>
	public void LoadProducts()
	{
		bool flag = true;
		string name = string.Empty;
		int price = 0;
		string currencySymbol = string.Empty;
		int quantity = 0;
		SaleResourceData currentSaleResourceData = Main.TableManager.CurrentSaleResourceData;
		foreach (KeyValuePair<byte, SaleProductData> item in Main.TableManager.SaleProductDataTable)
		{
			// Kind 0 is logged and skipped, and Kinds 18 and 19 are skipped silently.
			if (item.Value.Kind == 0)
			{
				Debug.LogError("[OnlineStore] 品項種類異常。");
				continue;
			}
			if (item.Value.Kind == 18 || item.Value.Kind == 19)
			{
				continue;
			}
			// Only TabNo 0 to 2 (Shop, Special, Gift) get cells; the MyCard and Gacha tabs show
			// their own panels instead.
			if (item.Value.TabNo > 2)
			{
				continue;
			}
			byte iD = item.Value.ID;
			if (!_products.TryGetValue(iD, out var value))
			{
				value = AllocateProductCell(iD);
			}
			// The cooldown label starts disabled; only Kind 17 and Kind 8 turn it back on below.
			value.ItemShieldColdDown.enabled = false;
			value.Root.SetActive(true);
			value.ID = iD;
			value.IconDelegate.Tag = iD;
			value.Lbl_NokoriKazu.text = string.Empty;
			// The ribbon tint is set before the switch decides whether the ribbon is visible.
			// Example: TabName 2 gives (255, 50, 255) / 255.
			if (value.ProductData.TabName > 0)
			{
				value.Sprite_Ribon.color = RibonColorAy[value.ProductData.TabName] / 255f;
			}
			value.Lbl_NokoriKazu.text = string.Empty;
			if (value.ProductData.LimitKind > 0)
			{
				((Component)value.Sprite_NokoriKazu).gameObject.SetActive(true);
				value.Lbl_NokoriKazu.text = value.ProductData.LimitNums.ToString();
			}
			else
			{
				((Component)value.Sprite_NokoriKazu).gameObject.SetActive(false);
				value.Lbl_NokoriKazu.text = string.Empty;
			}
			// TabName 0 hides the ribbon. Values 1 to 3 and 4 and 5 differ only in position. For
			// 6, the ribbon shows unless infinity flag 133 is set. Any other value leaves the
			// ribbon as the cell last had it.
			switch (value.ProductData.TabName)
			{
			case 0:
				value.Lbl_RibonTitle.text = string.Empty;
				GlobalFunction.SetActiveCarefully(((Component)value.Sprite_Ribon).gameObject, false);
				break;
			case 1:
			case 2:
			case 3:
				value.Lbl_RibonTitle.text = RibonTitle[value.ProductData.TabName];
				((Component)value.Lbl_RibonTitle).gameObject.transform.localPosition = NonCircleRibonWordPos;
				value.Lbl_RibonTitle.color = Color.white;
				GlobalFunction.SetActiveCarefully(((Component)value.Sprite_Ribon).gameObject, true);
				((Component)value.Sprite_Ribon).gameObject.transform.localPosition = NonCircleRibonPos;
				((Component)value.Sprite_Ribon).gameObject.transform.localScale = DefaultRibonScale;
				break;
			case 4:
			case 5:
				value.Lbl_RibonTitle.text = RibonTitle[value.ProductData.TabName];
				((Component)value.Lbl_RibonTitle).gameObject.transform.localPosition = CircleRibonWordPos;
				value.Lbl_RibonTitle.color = Color.white;
				GlobalFunction.SetActiveCarefully(((Component)value.Sprite_Ribon).gameObject, true);
				((Component)value.Sprite_Ribon).gameObject.transform.localPosition = CircleRibonPos;
				((Component)value.Sprite_Ribon).gameObject.transform.localScale = DefaultRibonScale;
				break;
			// Only this case sets the label's outline effect, scale and rotation and the ribbon's
			// rotation and DoubleDia scale; the other cases set position, colour and default scale
			// only.
			case 6:
				if (Main.SaveData.FlagS.GetFlag_Infinity(133))
				{
					value.Lbl_RibonTitle.text = string.Empty;
					GlobalFunction.SetActiveCarefully(((Component)value.Sprite_Ribon).gameObject, false);
				}
				else
				{
					value.Lbl_RibonTitle.text = RibonTitle[value.ProductData.TabName];
					value.Lbl_RibonTitle.effectStyle = UILabel.Effect.Outline;
					value.Lbl_RibonTitle.effectColor = new Color(86f, 46f, 10f, 255f) / 255f;
					value.Lbl_RibonTitle.color = new Color(248f, 255f, 148f, 255f) / 255f;
					((Component)value.Lbl_RibonTitle).transform.localScale = new Vector3(22f, 24f, 1f);
					((Component)value.Lbl_RibonTitle).transform.localRotation = Quaternion.identity;
					((Component)value.Lbl_RibonTitle).transform.localPosition = DoubleDiaRibonWordPos;
					GlobalFunction.SetActiveCarefully(((Component)value.Sprite_Ribon).gameObject, true);
					((Component)value.Sprite_Ribon).transform.localPosition = DoubleDiaRibonPos;
					((Component)value.Sprite_Ribon).transform.localRotation = Quaternion.identity;
					((Component)value.Sprite_Ribon).transform.localScale = DoubleDiaRibonScale;
				}
				break;
			}
			// Kinds 1 and 17 are cash products. Their price text comes from
			// CashFlowManage.CashProductPrice under the real product ID, with a loading
			// placeholder when no price has arrived yet. Price is not assigned, so the label text
			// is written directly, the currency icon is hidden and Ruby is used as the quantity.
			if (item.Value.Kind == 1 || item.Value.Kind == 17)
			{
				string productID = GlobalFunction.GetRealProductID(item.Value.ProductID);
				if (CashFlowManage.CashProductPrice.ContainsKey(productID))
				{
					value.purchasePrice.text = GlobalFunction.PriceFormat(CashFlowManage.CashProductPrice[productID]);
				}
				else
				{
					Debug.LogWarning((object)string.Format("線上商店無此 {0}　商品", productID));
					value.purchasePrice.text = "讀取中";
				}
				Debug.Log("[Product]ID:" + productID + ", Price:" + value.purchasePrice.text);
				name = item.Value.Name;
				quantity = item.Value.Ruby;
				value.purchaseIcon.enabled = false;
				value.purchasePrice.maxLineCount = 1;
				value.purchasePrice_DelLine.maxLineCount = 1;
				value.purchasePrice_DelLine.text = string.Empty;
				if (item.Value.Kind == 17)
				{
					value.ItemShieldColdDown.enabled = true;
					value.ItemShieldColdDown.text = string.Empty;
				}
			}
			else if (item.Value.Kind == 8)
			{
				name = item.Value.Name;
				price = item.Value.Ruby;
				currencySymbol = string.Empty;
				quantity = 1;
				GlobalFunction.SetSprite(value.purchaseIcon, "ICON_016", string.Empty);
				((Component)value.itemIcon).gameObject.transform.localPosition = ShieldPos;
				// Price is set before CurrencySymbol, and each setter redraws only on change.
				// Assigning an empty symbol still redraws the first time, because the field starts
				// as null.
				value.Price = price;
				value.CurrencySymbol = currencySymbol;
				value.ItemShieldColdDown.enabled = true;
				value.ItemShieldColdDown.text = string.Empty;
				value.ItemNumber.enabled = false;
			}
			else
			{
				// The price and quantity for other kinds come from OnlineStore.Inst.
				// ResetPurchasable computes them the same way, and OnPurchaseClick recomputes them
				// for IDs 5 to 10.
				name = item.Value.Name;
				price = OnlineStore.Inst.GetPriceByID(currentSaleResourceData, item.Value.ID);
				currencySymbol = string.Empty;
				quantity = OnlineStore.Inst.GetQuantityByID(item.Value);
				GlobalFunction.SetSprite(value.purchaseIcon, "ICON_016", string.Empty);
				value.Price = price;
				value.CurrencySymbol = currencySymbol;
			}
			value.Name = name;
			value.Quantity = quantity;
			value.Description = GetDesription(item.Value);
			value.ItemBonusNumberText = item.Value.Money.ToString();
			value.PurchaseClick -= OnPurchaseClick;
			value.PurchaseClick += OnPurchaseClick;
			// Visibility is decided after the cell is filled, so hidden cells already hold current
			// data when CheckReadyToSell shows them later.
			if (IsInvisible(item.Value))
			{
				value.Root.SetActive(false);
			}
			else
			{
				flag = false;
			}
		}
		ListGrid.sorted = true;
		ListGrid.Reposition();
		ListPanelDraggable.ResetPosition();
		// The empty hint appears only on product tabs. MyCard and Gacha show their own panels in
		// place of the grid.
		EmptyHint.cachedGameObject.SetActive(flag && ActiveTab != TabTypes.MyCard && ActiveTab != TabTypes.Gacha);
		Obj_MyCard.SetActive(ActiveTab == TabTypes.MyCard);
		Gashapon.SetActive(ActiveTab == TabTypes.Gacha);
		// On the Gacha tab, both panels' drag states are cleared, the arrows are hidden, the gacha
		// contents are reset and the arrows are then set to the Forward layout (left arrow only).
		// Other tabs end with both arrows hidden.
		if (ActiveTab == TabTypes.Gacha)
		{
			ListPanelDraggable.ClearOldDragState();
			Gashapon_ContentsDraggable.ClearOldDragState();
			OnDragState(UIDraggablePanel.DragState.None);
			Gashapon_ContentsDraggable.ResetPosition();
			OnDragState(UIDraggablePanel.DragState.Forward);
		}
		else
		{
			Gashapon_ContentsDraggable.ClearOldDragState();
			ListPanelDraggable.ClearOldDragState();
			OnDragState(UIDraggablePanel.DragState.None);
		}
		if (!flag)
		{
			ValidatePurchasableForAll();
		}
	}

	/// <summary>
	/// Clears the label and hides the slider first. It returns false when the stored cooldown end
	/// is earlier than server time or the row has no Cooldown. Otherwise it shows the time left and
	/// a slider fraction and hides the purchase button's GameObject; RefreshColdDownTime shows it
	/// again once this returns false.
	/// </summary>
	private bool SetCooldown(__Product SetItem)
	{
		SetItem.ItemShieldColdDown.text = string.Empty;
		((Component)SetItem.Sld_Process).gameObject.SetActive(false);
		if (SetItem.ShieldColdDownTime.CompareTo(GlobalFunction.ServerDateTime) < 0)
		{
			return false;
		}
		if (SetItem.ProductData.Cooldown <= 0)
		{
			return false;
		}
		((Component)SetItem.Sld_Process).gameObject.SetActive(true);
		SetItem.ItemShieldColdDown.text = GlobalFunction.DateTimeToTimeGapString(GlobalFunction.ServerDateTime, SetItem.ShieldColdDownTime);
		float num = (float)GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, SetItem.ShieldColdDownTime);
		// The fraction is the remaining seconds over the full length. For product 32, the length
		// runs from the pay date to the stored end. For other products it is Cooldown hours times
		// 3600. Example: Cooldown 8 with 7200 s left gives 7200 / 28800 = 0.25.
		if (SetItem.ID == 32)
		{
			SetItem.Sld_Process.sliderValue = num / (int)(SetItem.ShieldColdDownTime - Main.SaveData.MonthlyPass_PayDate).TotalSeconds;
		}
		else
		{
			SetItem.Sld_Process.sliderValue = num / (float)(SetItem.ProductData.Cooldown * 3600);
		}
		SetItem.LblColdDown.text = "冷卻時間";
		((Component)SetItem.purchase).gameObject.SetActive(false);
		return true;
	}

	/// <summary>
	/// The active tab's own badge is cleared (except on Gacha) and the others are refreshed from
	/// the counts. SetTabRedMark has no MyCard case, so calls for MyCard change nothing. The Gacha
	/// badge ignores its count.
	/// </summary>
	private void UpdateTabRedMark(int[] TabTypeCount)
	{
		switch (ActiveTab)
		{
		case TabTypes.Shop:
			Lbl_TM1.text = string.Empty;
			GlobalFunction.SetActiveCarefully(((Component)Sprite_TM1).gameObject, false);
			SetTabRedMark(TabTypes.Special, TabTypeCount[1]);
			SetTabRedMark(TabTypes.Gift, TabTypeCount[2]);
			SetTabRedMark(TabTypes.MyCard, TabTypeCount[3]);
			SetTabRedMark(TabTypes.Gacha, TabTypeCount[4]);
			break;
		case TabTypes.Special:
			Lbl_TM2.text = string.Empty;
			GlobalFunction.SetActiveCarefully(((Component)Sprite_TM2).gameObject, false);
			SetTabRedMark(TabTypes.Shop, TabTypeCount[0]);
			SetTabRedMark(TabTypes.Gift, TabTypeCount[2]);
			SetTabRedMark(TabTypes.MyCard, TabTypeCount[3]);
			SetTabRedMark(TabTypes.Gacha, TabTypeCount[4]);
			break;
		case TabTypes.Gift:
			Lbl_TM3.text = string.Empty;
			GlobalFunction.SetActiveCarefully(((Component)Sprite_TM3).gameObject, false);
			SetTabRedMark(TabTypes.Shop, TabTypeCount[0]);
			SetTabRedMark(TabTypes.Special, TabTypeCount[1]);
			SetTabRedMark(TabTypes.MyCard, TabTypeCount[3]);
			SetTabRedMark(TabTypes.Gacha, TabTypeCount[4]);
			break;
		case TabTypes.MyCard:
			Lbl_TM4.text = string.Empty;
			GlobalFunction.SetActiveCarefully(((Component)Sprite_TM4).gameObject, false);
			SetTabRedMark(TabTypes.Gift, TabTypeCount[2]);
			SetTabRedMark(TabTypes.Shop, TabTypeCount[0]);
			SetTabRedMark(TabTypes.Special, TabTypeCount[1]);
			SetTabRedMark(TabTypes.Gacha, TabTypeCount[4]);
			break;
		case TabTypes.Gacha:
			SetTabRedMark(TabTypes.Gacha, TabTypeCount[4]);
			SetTabRedMark(TabTypes.Gift, TabTypeCount[2]);
			SetTabRedMark(TabTypes.Shop, TabTypeCount[0]);
			SetTabRedMark(TabTypes.Special, TabTypeCount[1]);
			SetTabRedMark(TabTypes.MyCard, TabTypeCount[3]);
			break;
		}
	}

	/// <summary>
	/// For Shop, Special and Gift, a count of 0 or less clears the badge. A positive count is shown
	/// only if the tab has never been active; otherwise the badge keeps whatever it had.
	/// </summary>
	private void SetTabRedMark(TabTypes TabIdx, int aValue)
	{
		int a;
		switch (TabIdx)
		{
		case TabTypes.Shop:
			if (aValue <= 0)
			{
				Lbl_TM1.text = string.Empty;
				GlobalFunction.SetActiveCarefully(((Component)Sprite_TM1).gameObject, false);
				break;
			}
			if (IsTabClicked[(int)TabIdx])
			{
				break;
			}
			Lbl_TM1.text = aValue.ToString();
			GlobalFunction.SetActiveCarefully(((Component)Sprite_TM1).gameObject, true);
			break;
		case TabTypes.Special:
			if (aValue <= 0)
			{
				Lbl_TM2.text = string.Empty;
				GlobalFunction.SetActiveCarefully(((Component)Sprite_TM2).gameObject, false);
				break;
			}
			if (IsTabClicked[(int)TabIdx])
			{
				break;
			}
			Lbl_TM2.text = aValue.ToString();
			GlobalFunction.SetActiveCarefully(((Component)Sprite_TM2).gameObject, true);
			break;
		case TabTypes.Gift:
			if (aValue <= 0)
			{
				Lbl_TM3.text = string.Empty;
				GlobalFunction.SetActiveCarefully(((Component)Sprite_TM3).gameObject, false);
				break;
			}
			if (IsTabClicked[(int)TabIdx])
			{
				break;
			}
			Lbl_TM3.text = aValue.ToString();
			GlobalFunction.SetActiveCarefully(((Component)Sprite_TM3).gameObject, true);
			break;
		// Gacha counts 1 for a free draw that is due plus the number of item 16 held, and shows
		// the result both on the tab and on the single-draw button, capped as "9+". Example: free
		// draw due with 12 of item 16 gives 13, shown as "9+".
		case TabTypes.Gacha:
			a = 0;
			if (Main.SaveData.FreeDrawTime <= GlobalFunction.ServerDateTime)
			{
				a++;
			}
			a += Main.SaveData.ItemS.Quant[16];
			if (a <= 0)
			{
				Lbl_TM5.text = string.Empty;
				Lbl_One_Red.text = string.Empty;
				GlobalFunction.SetActiveCarefully(Sprite_TM5.cachedGameObject, false);
				GlobalFunction.SetActiveCarefully(Sprite_One_Red.cachedGameObject, false);
				break;
			}
			if (a > 9)
			{
				Lbl_TM5.text = "9+";
				Lbl_One_Red.text = "9+";
			}
			else
			{
				Lbl_TM5.text = a.ToString();
				Lbl_One_Red.text = a.ToString();
			}
			GlobalFunction.SetActiveCarefully(Sprite_One_Red.cachedGameObject, true);
			GlobalFunction.SetActiveCarefully(Sprite_TM5.cachedGameObject, true);
			break;
		}
	}

	/// <summary>
	/// The warning sprite, icon and colours are reset before any check. The method returns false
	/// only when the current sale table's castle level differs from the player's, and then it also
	/// hides the cell. canPurchase carries the real answer.
	/// </summary>
	private bool ResetPurchasable(int id, out bool canPurchase)
	{
		SaleProductData productData = _products[id].ProductData;
		SaleResourceData currentSaleResourceData = Main.TableManager.CurrentSaleResourceData;
		canPurchase = false;
		_products[id].Sprite_CantBuy.cachedGameObject.SetActive(false);
		_products[id].purchaseIcon.cachedGameObject.SetActive(true);
		_products[id].purchasePrice.color = NormalPriceNumColor;
		_products[id].Lbl_NokoriKazu.color = Color.black;
		// Cash kinds depend only on CashFlowManage.CanCashPurchase.
		if (productData.Kind == 1 || productData.Kind == 17)
		{
			canPurchase = CashFlowManage.CanCashPurchase();
		}
		else if (productData.Kind == 8)
		{
			if (currentSaleResourceData.CastleLv != Main.SaveData.CastleLv)
			{
				Debug.LogError("[OnlineStore] 表定 主堡等級不相符。");
				_products[id].Root.SetActive(false);
				return false;
			}
			_products[id].Root.SetActive(true);
			int ruby = productData.Ruby;
			_products[id].Price = productData.Ruby;
			_products[id].Quantity = 1;
			// The cooldown label text acts as state here: it is empty only when the last
			// SetCooldown found no active cooldown.
			canPurchase = ruby > 0 && ruby <= Main.SaveData.Gold && _products[id].ItemShieldColdDown.text.Equals(string.Empty);
			if (ruby < 0 || ruby > Main.SaveData.Gold)
			{
				_products[id].purchasePrice.color = Color.red;
			}
		}
		else
		{
			if (currentSaleResourceData.CastleLv != Main.SaveData.CastleLv)
			{
				Debug.LogError("[OnlineStore] 表定主堡等級不相符。");
				_products[id].Root.SetActive(false);
				return false;
			}
			_products[id].Root.SetActive(true);
			int priceByID = OnlineStore.Inst.GetPriceByID(currentSaleResourceData, productData.ID);
			int quantityByID = OnlineStore.Inst.GetQuantityByID(productData);
			_products[id].Price = priceByID;
			_products[id].Quantity = quantityByID;
			// Example: price 100 with 80 gold gives false, and the price label turns red.
			canPurchase = priceByID > 0 && priceByID <= Main.SaveData.Gold && quantityByID > 0;
			if (priceByID < 0 || priceByID > Main.SaveData.Gold)
			{
				_products[id].purchasePrice.color = Color.red;
			}
			// Resource products are blocked by storage level. IDs 5 and 8 stop above 90% of
			// capacity, 6 and 9 above 50%, and 7 and 10 only when full. Example: MaxFood 1000 and
			// Food 950 blocks ID 5 (950 > 900) and ID 6 (950 > 500) but not ID 7. When not
			// blocked, SetPriceText is called directly, because an unchanged Price would not
			// redraw over an earlier warning.
			switch (_products[id].ID)
			{
			case 5:
				if (Main.SaveData.Food > Main.SaveData.MaxFood - Main.SaveData.MaxFood * 0.1f)
				{
					_products[id].Sprite_CantBuy.cachedGameObject.SetActive(true);
					_products[id].purchaseIcon.cachedGameObject.SetActive(false);
					if (Main.SaveData.Food >= Main.SaveData.MaxFood)
					{
						_products[id].purchasePrice.text = "倉庫已滿";
					}
					else
					{
						_products[id].purchasePrice.text = "超過倉庫容量";
					}
					_products[id].purchasePrice.color = OverCapColor;
					canPurchase = false;
				}
				else
				{
					_products[id].SetPriceText(_products[id].CurrencySymbol, _products[id].Price, _products[id].ProductData);
				}
				break;
			case 6:
				if (Main.SaveData.Food > Main.SaveData.MaxFood - Main.SaveData.MaxFood * 0.5f)
				{
					_products[id].Sprite_CantBuy.cachedGameObject.SetActive(true);
					_products[id].purchaseIcon.cachedGameObject.SetActive(false);
					if (Main.SaveData.Food >= Main.SaveData.MaxFood)
					{
						_products[id].purchasePrice.text = "倉庫已滿";
					}
					else
					{
						_products[id].purchasePrice.text = "超過倉庫容量";
					}
					_products[id].purchasePrice.color = OverCapColor;
					canPurchase = false;
				}
				else
				{
					_products[id].SetPriceText(_products[id].CurrencySymbol, _products[id].Price, _products[id].ProductData);
				}
				break;
			case 7:
				if (Main.SaveData.Food >= Main.SaveData.MaxFood)
				{
					_products[id].Sprite_CantBuy.cachedGameObject.SetActive(true);
					_products[id].purchaseIcon.cachedGameObject.SetActive(false);
					_products[id].purchasePrice.text = "倉庫已滿";
					_products[id].purchasePrice.color = OverCapColor;
					canPurchase = false;
				}
				else
				{
					_products[id].SetPriceText(_products[id].CurrencySymbol, _products[id].Price, _products[id].ProductData);
				}
				break;
			case 8:
				if (Main.SaveData.Stone > Main.SaveData.MaxStone - Main.SaveData.MaxStone * 0.1f)
				{
					_products[id].Sprite_CantBuy.cachedGameObject.SetActive(true);
					_products[id].purchaseIcon.cachedGameObject.SetActive(false);
					if (Main.SaveData.Stone >= Main.SaveData.MaxStone)
					{
						_products[id].purchasePrice.text = "倉庫已滿";
					}
					else
					{
						_products[id].purchasePrice.text = "超過倉庫容量";
					}
					_products[id].purchasePrice.color = OverCapColor;
					canPurchase = false;
				}
				else
				{
					_products[id].SetPriceText(_products[id].CurrencySymbol, _products[id].Price, _products[id].ProductData);
				}
				break;
			case 9:
				if (Main.SaveData.Stone > Main.SaveData.MaxStone - Main.SaveData.MaxStone * 0.5f)
				{
					_products[id].Sprite_CantBuy.cachedGameObject.SetActive(true);
					_products[id].purchaseIcon.cachedGameObject.SetActive(false);
					if (Main.SaveData.Stone >= Main.SaveData.MaxStone)
					{
						_products[id].purchasePrice.text = "倉庫已滿";
					}
					else
					{
						_products[id].purchasePrice.text = "超過倉庫容量";
					}
					_products[id].purchasePrice.color = OverCapColor;
					canPurchase = false;
				}
				else
				{
					_products[id].SetPriceText(_products[id].CurrencySymbol, _products[id].Price, _products[id].ProductData);
				}
				break;
			case 10:
				if (Main.SaveData.Stone >= Main.SaveData.MaxStone)
				{
					_products[id].Sprite_CantBuy.cachedGameObject.SetActive(true);
					_products[id].purchaseIcon.cachedGameObject.SetActive(false);
					_products[id].purchasePrice.text = "倉庫已滿";
					_products[id].purchasePrice.color = OverCapColor;
					canPurchase = false;
				}
				else
				{
					_products[id].SetPriceText(_products[id].CurrencySymbol, _products[id].Price, _products[id].ProductData);
				}
				break;
			}
		}
		if (IsInvisible(productData))
		{
			_products[id].Root.SetActive(false);
		}
		// These cooldown ends are stored on the cell here; SetCooldown reads them next when called
		// from RefreshProduct. Product 32 counts down to three days before the monthly pass due
		// date.
		switch (_products[id].ID)
		{
		case 11:
			_products[id].ShieldColdDownTime = Main.SaveData.ShieldInfo.CooldownTime1;
			break;
		case 12:
			_products[id].ShieldColdDownTime = Main.SaveData.ShieldInfo.CooldownTime2;
			break;
		case 13:
			_products[id].ShieldColdDownTime = Main.SaveData.ShieldInfo.CooldownTime3;
			break;
		case 32:
			_products[id].ShieldColdDownTime = Main.SaveData.MonthlyPass_DueDate.AddDays(-3.0);
			break;
		}
		int dynaFlagID = Main.TableManager.GetLimitSP_Data(_products[id].ID).DynaFlagID;
		int index = Main.SaveData.FlagS.FindFlagT_Idx(dynaFlagID);
		Main.SaveData.FlagS.GetFlag_Temporary(index, out var pValue, false);
		// A limit flag whose recorded count has reached LimitNums disables buying and turns the
		// remaining count red. Example: LimitNums 3 with EvntStatus 3.
		if (pValue.EvntID != 0 && pValue.EvntStatus >= _products[id].ProductData.LimitNums)
		{
			canPurchase = false;
			_products[id].Lbl_NokoriKazu.color = Color.red;
		}
		SetPurchaseButtonActive(_products[id], canPurchase);
		return true;
	}

	/// <summary>
	/// Recomputes every cell, then the per-tab purchasable counts.
	/// </summary>
	public void ValidatePurchasableForAll()
	{
		int[] array = new int[10];
		bool flag = false;
		foreach (__Product value in _products.Values)
		{
			if (value.ID == 0)
			{
				continue;
			}
			// Passing value.ID as the key works because every cell with a nonzero ID is stored
			// under that ID.
			flag = RefreshProduct(value.ID);
			// A product counts toward its tab's red mark only if it is in its sale window, its
			// TabNo fits the 10-slot array, its shield cooldown has ended
			// at server time, RefreshProduct reported it purchasable
			// and MsgKind is positive.
			if (GlobalFunction.IsProductBuyable(value.ProductData.StartTime, value.ProductData.EndTime) && value.ProductData.TabNo < array.Length && value.ShieldColdDownTime <= GlobalFunction.ServerDateTime && flag && value.ProductData.MsgKind > 0)
			{
				array[value.ProductData.TabNo]++;
			}
		}
		UpdateTabRedMark(array);
	}

	/// <summary>
	/// For IDs 5 to 10, the price and quantity are recomputed. A nonzero price that differs from
	/// the cell's cached values means the display was stale, so the purchase is refused and
	/// everything is revalidated. Example: cell shows 100 but the current price is 120. Other IDs
	/// skip this check because num stays 0.
	/// </summary>
	private void OnPurchaseClick(SaleProductData productData, int quantity, int price)
	{
		SaleResourceData currentSaleResourceData = Main.TableManager.CurrentSaleResourceData;
		CurProductID = 0;
		CurProductDia = 0;
		Debug.Log(price);
		int num;
		int num2;
		switch (productData.ID)
		{
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
			num = OnlineStore.Inst.GetPriceByID(currentSaleResourceData, productData.ID);
			num2 = OnlineStore.Inst.GetQuantityByID(productData);
			break;
		default:
			num = 0;
			num2 = 0;
			break;
		}
		if (num != 0 && (num != price || num2 != quantity))
		{
			GlobalFunction.MessageBox("購買失敗", "扣款失敗，請再試一次");
			ValidatePurchasableForAll();
			return;
		}
		// A zero quantity, a purchase already in progress or Kind 0 ends the click with no sound
		// and no revalidation.
		if (quantity <= 0)
		{
			return;
		}
		if (_buying)
		{
			return;
		}
		if (productData.Kind == 0)
		{
			Debug.LogWarning("[OnlineStore] Invalid kind.");
			return;
		}
		// Cash products with a ProductID go to CashFlowManage. When Main.SwitchInfo.Research is 0
		// and FB.IsLoggedIn is false, a prompt appears whose confirm callback switches
		// Main.ISocial to Main.FbManager and calls IBind, and the purchase stops.
		if ((productData.Kind == 1 || productData.Kind == 17) && !string.IsNullOrEmpty(productData.ProductID))
		{
			if (Main.SwitchInfo.Research == 0 && !FB.IsLoggedIn)
			{
				GlobalFunction.MessageBox("權益提醒", "為了確保您的權益，請在購買此商品前，先進行 facebook帳號綁定，以方便您在不同裝置上都可用facebook帳號登入相同的角色，享有此商品的功能。", delegate
				{
					Main.ISocial = Main.FbManager;
					Main.ISocial.IBind();
				}, null);
				return;
			}
			string id = GlobalFunction.GetRealProductID(productData.ProductID);
			CurProductID = productData.ID;
			CurProductDia = productData.Ruby;
			Debug.Log(id);
			// The payment box appears only when SHOW_MYCARD is on and the ID indexes MyCardPoint.
			// Its first callback buys through CashFlowManage and its second starts the MyCard
			// purchase with that point value.
			if (GLOBALCONST.SHOW_MYCARD && productData.ID < GLOBALCONST.MyCardPoint.Length)
			{
				GlobalFunction.PaymentBox($"({GLOBALCONST.MyCardPoint[productData.ID]}Points)", delegate
				{
					CashFlowManage.BuyCashItem(id);
				}, delegate
				{
					Debug.Log(GLOBALCONST.MyCardPoint[productData.ID]);
					GlobalFunction.PurchaseMyCard(GLOBALCONST.MyCardPoint[productData.ID].ToString(), GlobalFunction.GetRealProductName(CurProductDia.ToString()));
				});
				if (productData.Kind != 17)
				{
					GoogleAnalytics.instance.LogItem("IAP Shop", productData.Name, $"Page({productData.TabNo})", quantity, price);
				}
			}
			else
			{
				CashFlowManage.BuyCashItem(id);
			}
			// The checkout event value is a fixed amount for IDs 1 to 4 and 0 otherwise. It is
			// logged as soon as the purchase starts, before the player picks a payment route.
			float num3 = 0f;
			switch (productData.ID)
			{
			case 1:
				num3 = 4.99f;
				break;
			case 2:
				num3 = 9.99f;
				break;
			case 3:
				num3 = 19.99f;
				break;
			case 4:
				num3 = 49.99f;
				break;
			default:
				num3 = 0f;
				break;
			}
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary["fb_currency"] = "USD";
			dictionary["fb_content_id"] = productData.ID;
			dictionary["fb_content_type"] = ((productData.Kind == 17) ? "MonthCard" : "Shop");
			dictionary["fb_description"] = productData.Name;
			FB.AppEvents.LogEvent("fb_mobile_initiated_checkout", num3, dictionary);
		}
		else
		{
			_buying = true;
			OnlineStore.Inst.Purchase(productData.ID, quantity, price);
			GoogleAnalytics.instance.LogItem("Diamond Shop", productData.Name, $"Page({productData.TabNo})", quantity, price);
			string value = string.Empty;
			Hashtable hashtable = new Hashtable();
			hashtable.Add("cd5*", $"物品ID({Main.TableManager.GetItemData(productData.ItemID).Name})");
			switch (productData.TabNo)
			{
			case 0:
				GoogleAnalytics.instance.LogEvent("Shop", "消耗鑽石", "購買一般", "基本需求", price, hashtable);
				value = "Normal";
				break;
			case 1:
				GoogleAnalytics.instance.LogEvent("Shop", "消耗鑽石", "購買特殊", "特殊操作", price, hashtable);
				value = "Special";
				break;
			case 2:
				GoogleAnalytics.instance.LogEvent("Shop", "消耗鑽石", "購買禮物", "福袋組合", price, hashtable);
				value = "Gift";
				break;
			}
			Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
			dictionary2["fb_content_id"] = productData.ID;
			dictionary2["fb_content_type"] = value;
			dictionary2["fb_description"] = productData.Name;
			if (FB.IsInitialized)
			{
				FB.AppEvents.LogEvent("fb_mobile_spent_credits", price, dictionary2);
			}
		}
		// Both purchase routes end by revalidating, so buttons reflect the new balance or flags as
		// soon as SaveData changes.
		Main.SoundManager.PlaySound(5);
		ValidatePurchasableForAll();
	}

	/// <summary>
	/// Clones the CellDragPanelContents template under the grid at the origin with unit scale and
	/// stores it under the product ID. LoadProducts fills it right after.
	/// </summary>
	private __Product AllocateProductCell(byte id)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(((Component)CellDragPanelContents).gameObject) as GameObject;
		((UnityEngine.Object)gameObject).name = ToCellName(id);
		gameObject.transform.parent = ((Component)ListGrid).transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		__Product value = new __Product(gameObject, id, OnClickCell);
		_products.Add(id, value);
		return value;
	}

	/// <summary>
	/// Unlike __Product.SetPurchaseButtonActive, which toggles the GameObject, this keeps the
	/// button visible but disables its collider and component and tints the background.
	/// CheckReadyToSell reads purchase.enabled as the purchasable marker.
	/// </summary>
	private void SetPurchaseButtonActive(__Product productCell, bool active)
	{
		((Component)productCell.purchase).collider.enabled = active;
		productCell.purchase.enabled = active;
		productCell.purchaseBG.color = ((!active) ? DisabledPurchaseButtonColor : DefaultPurchaseButtonColor);
	}

	/// <summary>
	/// Pads to three digits, so 7 becomes "Product_007". SortedItem_Customize relies on this for
	/// ordering.
	/// </summary>
	protected override string ToCellName(int index)
	{
		return $"Product_{index:000}";
	}

	/// <summary>
	/// Validation runs before the reload. When GameStart is set, the message is sent and products
	/// are reloaded and re-sorted, which validates them again when any product is visible.
	/// </summary>
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);
		ValidatePurchasableForAll();
		Main.UIManager.ClearResChgObjList(13, true);
		Main.UIManager.ShowGameUI(41, true, false);
		if (Main.SaveData.GameStart)
		{
			Main.NetManage.SendMsg_001_080();
			LoadProducts();
			SortedItem_Customize();
		}
		RefreshGachaNum();
	}

	public override void Close(UIButtonPlayAnimation AniPlayer)
	{
		base.Close(AniPlayer);
		Main.UIManager.ClearResChgObjList(13, false);
	}

	/// <summary>
	/// Runs deferred actions once the open animation ends: a pending gacha request selects tab 4,
	/// and the static diamond-zone request scrolls the grid. Both flags are cleared as they are
	/// used.
	/// </summary>
	public override void WhenAnimationFinish(UI_AnimationStatus status)
	{
		base.WhenAnimationFinish(status);
		switch (status)
		{
		case UI_AnimationStatus.Open:
			if (_ToOpenGacha)
			{
				LoadUI(4);
			}
			_ToOpenGacha = false;
			if (IsDoMove_After_Animetion)
			{
				IsDoMove_After_Animetion = false;
				MoveToDiamondZone();
			}
			break;
		case UI_AnimationStatus.Close:
			break;
		}
	}

	/// <summary>
	/// FixedUpdate runs at the physics rate, but the work is throttled to once per second of
	/// Time.time.
	/// </summary>
	private void FixedUpdate()
	{
		if (!(UpdateTime > Time.time))
		{
			UpdateTime = Time.time + 1f;
			RefreshColdDownTime();
			CheckReadyToSell();
			RefreshFiveSlotTime();
			RefreshGachaTime();
		}
	}

	/// <summary>
	/// The first loop shows or hides the active tab's cells by sale window, sets flag on any change
	/// and clears flag2 when a cell is visible. The second loop counts, across all tabs, cells with
	/// a positive MsgKind in their sale window whose purchase component is enabled. Shields 11 to
	/// 13 count only after their cooldown, and product 32 is left out while its end minus three
	/// days falls after the pay date.
	/// </summary>
	public void CheckReadyToSell()
	{
		bool flag = false;
		bool flag2 = true;
		int[] array = new int[10];
		foreach (__Product value in _products.Values)
		{
			if (value.ID == 0)
			{
				continue;
			}
			if (value.ProductData.TabNo != (int)ActiveTab)
			{
				continue;
			}
			if (GlobalFunction.IsProductBuyable(value.ProductData.StartTime, value.ProductData.EndTime))
			{
				if (!value.Root.active)
				{
					flag = true;
					flag2 = false;
					value.Root.gameObject.SetActive(true);
				}
				else
				{
					flag2 = false;
				}
			}
			else if (value.Root.active)
			{
				flag = true;
				value.Root.gameObject.SetActive(false);
			}
		}
		foreach (__Product value2 in _products.Values)
		{
			if (value2.ID == 0 || value2.ProductData.MsgKind <= 0 || !GlobalFunction.IsProductBuyable(value2.ProductData.StartTime, value2.ProductData.EndTime) || value2.ProductData.TabNo >= array.Length)
			{
				continue;
			}
			int num = 0;
			switch (value2.ID)
			{
			case 11:
				num = Main.SaveData.ShieldInfo.CooldownTime1 > GlobalFunction.ServerDateTime ? 1 : 0;
				break;
			case 12:
				num = Main.SaveData.ShieldInfo.CooldownTime2 > GlobalFunction.ServerDateTime ? 1 : 0;
				break;
			case 13:
				num = Main.SaveData.ShieldInfo.CooldownTime3 > GlobalFunction.ServerDateTime ? 1 : 0;
				break;
			case 32:
				if ((Main.SaveData.MonthlyPass_DueDate.AddDays(-3.0) - Main.SaveData.MonthlyPass_PayDate).Ticks > 0)
				{
					num = 1;
				}
				break;
			}
			if (num == 0 && value2.purchase.enabled)
			{
				array[(int)value2.ProductData.TabNo]++;
			}
		}
		UpdateTabRedMark(array);
		// The grid is laid out again only when visibility changed, which keeps the once-per-second
		// call cheap.
		if (flag)
		{
			ListGrid.Reposition();
			ListPanelDraggable.ResetPosition();
			EmptyHint.cachedGameObject.SetActive(flag2);
		}
	}

	/// <summary>
	/// Only IDs 11, 12, 13 and 32 are handled. While a cooldown runs, SetCooldown updates the label
	/// and slider. Once it ends, the button's GameObject is shown again and the cell is
	/// revalidated.
	/// </summary>
	public void RefreshColdDownTime()
	{
		foreach (__Product value in _products.Values)
		{
			if (value.ID == 0)
			{
				continue;
			}
			switch (value.ID)
			{
			case 11:
				value.ShieldColdDownTime = Main.SaveData.ShieldInfo.CooldownTime1;
				break;
			case 12:
				value.ShieldColdDownTime = Main.SaveData.ShieldInfo.CooldownTime2;
				break;
			case 13:
				value.ShieldColdDownTime = Main.SaveData.ShieldInfo.CooldownTime3;
				break;
			case 32:
				value.ShieldColdDownTime = Main.SaveData.MonthlyPass_DueDate.AddDays(-3.0);
				break;
			default:
				continue;
			}
			if (!SetCooldown(value))
			{
				value.purchase.gameObject.SetActive(value: true);
				ResetPurchasable(value.ID, out var _);
			}
		}
	}

	/// <summary>
	/// The five-slot banner is hidden when the FiveSlot switch is 1 or more, when the time has
	/// passed, when infinity flag 70 is set or when the Gacha tab is active. Otherwise it shows the
	/// time left in the CONSTSTRING template.
	/// </summary>
	public void RefreshFiveSlotTime()
	{
		if (Main.SwitchInfo.FiveSlot >= 1)
		{
			GlobalFunction.SetActiveCarefully(Pnl_FiveSlot.cachedGameObject, false);
		}
		else if (GlobalFunction.ServerDateTime > Main.SaveData.FiveSlotTime || Main.SaveData.FlagS.GetFlag_Infinity(70))
		{
			GlobalFunction.SetActiveCarefully(Pnl_FiveSlot.cachedGameObject, false);
		}
		else if (_ActiveTab == TabTypes.Gacha)
		{
			GlobalFunction.SetActiveCarefully(Pnl_FiveSlot.cachedGameObject, false);
		}
		else
		{
			GlobalFunction.SetActiveCarefully(Pnl_FiveSlot.cachedGameObject, true);
			string arg = GlobalFunction.DateTimeToTimeGapString4(GlobalFunction.ServerDateTime, Main.SaveData.FiveSlotTime);
			Lbl_FiveSlot.text = string.Format(CONSTSTRING.UI_ONLINESTORE_FIVESLOT, arg);
		}
	}

	/// <summary>
	/// While the free draw is pending, the label counts down. Once it is due, the button costs are
	/// refreshed every second and the label is cleared.
	/// </summary>
	public void RefreshGachaTime()
	{
		if (Main.SaveData.FreeDrawTime > GlobalFunction.ServerDateTime)
		{
			Lbl_TIME.text = $"{GlobalFunction.DateTimeToTimeGapString5(GlobalFunction.ServerDateTime, Main.SaveData.FreeDrawTime)} 後免費";
		}
		else
		{
			RefreshGachaNum();
			Lbl_TIME.text = string.Empty;
		}
	}

	/// <summary>
	/// Normal shows both arrows, Afterward shows only the right arrow, Forward shows only the left,
	/// and a state with integer value 0 hides both. Any other state leaves the arrows as they were.
	/// </summary>
	public void OnDragState(UIDraggablePanel.DragState dragstate)
	{
		if (dragstate == UIDraggablePanel.DragState.Normal)
		{
			((Component)LeftArrow).gameObject.SetActive(true);
			((Component)RightArrow).gameObject.SetActive(true);
			return;
		}
		if (dragstate == UIDraggablePanel.DragState.Afterward)
		{
			((Component)LeftArrow).gameObject.SetActive(false);
			((Component)RightArrow).gameObject.SetActive(true);
			return;
		}
		if (dragstate == UIDraggablePanel.DragState.Forward)
		{
			((Component)LeftArrow).gameObject.SetActive(true);
			((Component)RightArrow).gameObject.SetActive(false);
			return;
		}
		if ((int)dragstate == 0)
		{
			((Component)LeftArrow).gameObject.SetActive(false);
			((Component)RightArrow).gameObject.SetActive(false);
			return;
		}
	}

	/// <summary>
	/// Defers MoveToDiamondZone until WhenAnimationFinish receives the open status.
	/// </summary>
	public void MoveToDiamondZone_After_Animetion()
	{
		IsDoMove_After_Animetion = true;
	}

	/// <summary>
	/// Selects the Shop tab, then moves the clip range right and the panel left by four cells. The
	/// clipped window stays put on screen while the content scrolls. Example: initial X 0 and 0
	/// give clip X 1280 and panel X -1280. Because both come from the initial values, repeated
	/// calls land on the same spot.
	/// </summary>
	public void MoveToDiamondZone()
	{
		LoadUI(0);
		ListPanel.clipRange = new Vector4(InitListPnlClipRangeX + 4f * UnitObjWidth, ListPanel.clipRange.y, ListPanel.clipRange.z, ListPanel.clipRange.w);
		Vector3 localPosition = ListPanel.cachedTransform.localPosition;
		ListPanel.cachedTransform.localPosition = new Vector3(InitListPnlPosX - 4f * UnitObjWidth, localPosition.y, localPosition.z);
	}

	/// <summary>
	/// Tag 1 is a single draw and Tag 10 a ten-draw. The delay is set before the bag and cost
	/// checks, so even a refused press starts the one-second window.
	/// </summary>
	public void Gacha(object Sender, object e)
	{
		if (Sender == null)
		{
			return;
		}
		UIButtonDelegate uIButtonDelegate = Sender as UIButtonDelegate;
		if (uIButtonDelegate == null || Time.time < GachaDelayTime)
		{
			return;
		}
		GachaDelayTime = Time.time + 1f;
		if (Main.SaveData.GeneralBag.IsOverflow)
		{
			Main.UIManager.ShowGameUI(14, true, false);
			Main.UIManager.UIMessageBox.SetupGeneralBtn();
			return;
		}
		// The mode sent with the request: 4 for a free single, 1 for a single paid with item 16, 2
		// for a single paid with gold and 3 for a ten-draw. The free draw takes precedence over
		// item 16, and item 16 over gold.
		byte b = 0;
		switch (uIButtonDelegate.Tag)
		{
		case 1:
			if (Main.SaveData.FreeDrawTime <= GlobalFunction.ServerDateTime)
			{
				b = 4;
			}
			else if (Main.SaveData.ItemS.Quant[16] > 0)
			{
				b = 1;
				if (!CheckGoldGacha(1))
				{
					GlobalFunction.MessageBox("訊息", CONSTSTRING.UI_GACHA_FEATHER_ERROR);
					return;
				}
			}
			else
			{
				b = 2;
				if (!CheckGoldGacha(2))
				{
					GlobalFunction.MessageBox("訊息", CONSTSTRING.UI_GACHA_GOLD_ERROR);
					return;
				}
			}
			break;
		case 10:
			b = 3;
			if (!CheckGoldGacha(3))
			{
				GlobalFunction.MessageBox("訊息", CONSTSTRING.UI_GACHA_GOLD_ERROR);
				return;
			}
			break;
		default:
			return;
		}
		Main.NetManage.SendMsg_016_001(GlobalFunction.Int_To_Byte(uIButtonDelegate.Tag), b);
	}

	public void OpenGeneral(object Sender, object e)
	{
		Main.UIManager.ShowGameUI(74, true, false);
		Main.UIManager.UIGeneral.OpenMixtureTab();
	}

	/// <summary>
	/// Kind 1 needs at least one item 16, Kind 2 needs gold of at least N1 and Kind 3 needs gold of
	/// at least N2, from table parameter 246. Any other kind returns false.
	/// </summary>
	public bool CheckGoldGacha(byte Kind)
	{
		bool result = false;
		RParm parm = Main.TableManager.GetParm(246);
		switch (Kind)
		{
		case 1:
			if (Main.SaveData.ItemS.Quant[16] <= 0)
			{
				return result;
			}
			break;
		case 2:
			if (Main.SaveData.Gold < parm.N1)
			{
				return result;
			}
			break;
		case 3:
			if (Main.SaveData.Gold < parm.N2)
			{
				return result;
			}
			break;
		default:
			return result;
		}
		result = true;
		return result;
	}

	/// <summary>
	/// The ten-draw label always shows N2, in red when gold falls short. The single-draw button
	/// follows the same order as Gacha: free with no icon, then one item 16 with its icon, then N1
	/// gold with the ICON_016 sprite, in red when gold falls short.
	/// </summary>
	public void RefreshGachaNum()
	{
		RParm parm = Main.TableManager.GetParm(246);
		Lbl_TEN.text = parm.N2.ToString();
		Lbl_TEN.color = ((Main.SaveData.Gold < parm.N2) ? Color.red : DefaultSummonButtonColor);
		if (Main.SaveData.FreeDrawTime <= GlobalFunction.ServerDateTime)
		{
			GlobalFunction.SetActiveCarefully(Sprite_A.cachedGameObject, false);
			Lbl_ONE.text = "免費";
			Lbl_ONE.color = DefaultSummonButtonColor;
		}
		else if (Main.SaveData.ItemS.Quant[16] > 0)
		{
			GlobalFunction.SetActiveCarefully(Sprite_A.cachedGameObject, true);
			GlobalFunction.SetSprite(Sprite_A, Main.TableManager.GetItemData(16).IconName, string.Empty);
			Lbl_ONE.text = "1";
			Lbl_ONE.color = DefaultSummonButtonColor;
			Sprite_A.cachedTransform.localScale = Feather_Scale;
			Sprite_A.cachedTransform.localPosition = Feather_Position;
		}
		else
		{
			GlobalFunction.SetActiveCarefully(Sprite_A.cachedGameObject, true);
			GlobalFunction.SetSprite(Sprite_A, "ICON_016", string.Empty);
			Lbl_ONE.text = parm.N1.ToString();
			Lbl_ONE.color = ((Main.SaveData.Gold < parm.N1) ? Color.red : DefaultSummonButtonColor);
			Sprite_A.cachedTransform.localScale = Diamond_Scale;
			Sprite_A.cachedTransform.localPosition = Diamond_Position;
		}
	}
}
