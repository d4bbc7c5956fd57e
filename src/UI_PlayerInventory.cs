/*
 * Drives the player's inventory window, which has five tabs: general items, equipment, materials,
 * fragments and summons. A tab click stores the tab in CurrentTab and calls LoadUI, which shows
 * the matching panel and calls RefreshUI to fill a grid from save data and item tables. Cells are
 * made on demand and cached in dictionaries keyed by grid index or item ID. Static counters and
 * seen flags feed the badge numbers on three tabs and the TotalItemNum sum. Clicks on
 * equipment-style cells go through OnEquipBtnClick, which toggles LastSelectEqiItemID; the summon
 * tab loads a recipe panel and sends requests through Main.NetManage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_PlayerInventory : UI_Inventory
{
    /// <summary>
    /// Tints that __Item.SetNameText applies to a cell's background and icon. Grey is half
    /// intensity at full alpha and marks a zero quantity; white is used for any other quantity.
    /// </summary>
    private static readonly Color GreyColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
    private static readonly Color Defaultolor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Badge counts last computed by the static Refresh methods for fragments, summons and
    /// materials, summed by TotalItemNum. Being static, they outlive any one window instance.
    /// Clear_Already_See_Mail zeroes them and recounts.
    /// </summary>
    private static int FragmentNum = 0;
    private static int SummonNum = 0;
    private static int MaterialNums = 0;
    /// <summary>
    /// Set in Tab_OnClick when the player opens the matching tab. While a flag is set, its Refresh
    /// method zeroes the counter and hides the tab badge instead of scanning. These fields are
    /// private, and only Clear_Already_See_Mail sets them back to false.
    /// </summary>
    private static bool already_See_Summon = false;  
    private static bool already_See_Fragment = false;
    private static bool already_See_Material = false;
    /// <summary>
    /// Reading this property has side effects. It recounts all three badge counters, and each
    /// recount can bring up and close the inventory window when Main.UIManager has none. Example: 2
    /// summonable items, 1 composable fragment type, 0 mergeable materials and 3 new equipment give
    /// 6.
    /// </summary>
    public static int TotalItemNum
    {
        get
        {
            // Each refresh passes the begin-step flag as closeAni. That flag picks whether a
            // missing window is closed through the window itself or through the UI manager.
            RefreshItem_Summom_Num(Main.BeginerManager.IsBeginStep99Finish);
            RefreshItem_Fragment_Num(Main.BeginerManager.IsBeginStep99Finish);
            RefreshItem_Material_Num(Main.BeginerManager.IsBeginStep99Finish);
            // The flag is cleared only after all three refreshes have used it, so a single read
            // consumes it. Later reads take the other close path.
            if (Main.BeginerManager.IsBeginStep99Finish)
            {
                Main.BeginerManager.IsBeginStep99Finish = false;
            }
            // The new-equipment total is read straight from save data and is not recounted here.
            return SummonNum + FragmentNum + MaterialNums + Main.SaveData.Equipment.GetAllNewEquipNums();
        }
    }

    /// <summary>
    /// Cell for the general item tab; it wraps a grid child through the base inventory cell and
    /// binds it to one ItemData row. Assigning Data repaints at once through Apply, using whatever
    /// Quantity the cell holds at that moment.
    /// </summary>
    protected class __Item : UI_Inventory.__Cell
    {
        private ItemData _data;
        public __Item(GameObject root, UI_Inventory.CellEventHandler clickProc, ushort vItemID)
            : base(root, clickProc, vItemID)
        {
        }

        public ItemData Data
        {
            get { return _data; }
            set
            {
                _data = value;
                Apply();
            }
        }

        /// <summary>
        /// The getter reads from the bound ItemData and the setter is empty, so the shown text
        /// comes from Data and not from assignments to this property.
        /// </summary>
        public override string Description
        {
            get
            {
                return _data.Description;
            }
            set
            {
            }
        }

        /// <summary>
        /// Writes the name and count as plain text and picks the tint from the count: 0 gives grey,
        /// any other value gives white. The tint is stored in baseColor and applied to both the
        /// background and the icon.
        /// </summary>
        public void SetNameText(string name, int quantity)
        {
            this.itemName.text = string.Format("{0}", name);
            this.itemNums.text = string.Format("{0}", quantity);

            this.baseColor = quantity != 0 ? UI_PlayerInventory.Defaultolor : UI_PlayerInventory.GreyColor;
            this.cellButtonBG.color = this.baseColor;
            this.itemIcon.color = this.baseColor;
        }

        /// <summary>
        /// Repaints the name from Data and the current Quantity, then sets the icon sprite from
        /// Data.IconName.
        /// </summary>
        public void Apply()
        {
            SetNameText(Data.Name, this.Quantity);
            GlobalFunction.SetSprite(this.itemIcon, Data.IconName);
        }

        /// <summary>
        /// Parameterless wrapper used by LoadPlayerItems to simulate a click on the first item
        /// cell. It passes null sender and args to the base handler.
        /// </summary>
        public void OnCellClick()
        {
            base.OnCellClick(null, null);
        }
    }

    /// <summary>
    /// General item cells. Init keys the prebuilt grid children by child index. LoadPlayerItems
    /// looks up and adds cells by item index, so a prebuilt child at index i is reused for item i.
    /// </summary>
    private readonly Dictionary<int, __Item> _items = new Dictionary<int, __Item>();

    #region Equipment Field
    /// <summary>
    /// Tab shown by the next LoadUI. It starts on the general item tab and is assigned only in
    /// Tab_OnClick.
    /// </summary>
    private TabType CurrentTab = TabType.Artical;
    /// <summary>
    /// Troop filter for the equipment and material lists; All shows every entry. Its integer value
    /// indexes NewEquipNums and EquipDataAy, and Tab_OnClick resets it to Sword.
    /// </summary>
    private EquipmentUIType CurEqiUISelect = EquipmentUIType.Sword;
    /// <summary>
    /// Button slots for source and merge. The right slot is read from Btn_Source in Init and the
    /// left slot is 130 units to its left. The left slot is used only when both buttons are
    /// visible.
    /// </summary>
    private Vector3 RightEqiBtnPos = Vector3.zero, LeftEqiBtnPos = Vector3.zero;
    /// <summary>
    /// Scale of the equipment cell button at Init. ResetSeltObj puts cells back to this scale to
    /// undo selection animation.
    /// </summary>
    private Vector3 OriginalCellScale = Vector3.one;
    /// <summary>
    /// Three placements for the armor description label, chosen in OnEquipBtnClick by how many of
    /// two bonus sprites are visible. Index 0 is used when neither is visible, 1 when exactly one
    /// is, and 2 when both are.
    /// </summary>
    private Vector3[] DamageDesrPosAy = new Vector3[] { new Vector3(-127.0f, -308.0f, -6.0f), new Vector3(65.0f, -308.0f, -6.0f), new Vector3(65.0f, -347.0f, -6.0f) };
    /// <summary>
    /// Scale a selected troop filter button grows to. Init uses it to set up the tweens and
    /// SwitchEqiArmorBtnScale uses it to retarget them.
    /// </summary>
    private float TroopTypeTweenScale = 1.35f;
    /// <summary>
    /// Grey of 150 out of 255 per channel at full alpha. RefreshTroopType uses it to dim troop
    /// buttons whose EquipDataAy count is zero.
    /// </summary>
    private Color TroopTypeGray = new Color(150.0f, 150.0f, 150.0f, 255.0f) / 255.0f;
    /// <summary>
    /// Records which action opened the dialog shown with ShowGameUI(60, false): Merge from the
    /// merge button, Source from the source button or from a short material slot. The field is set
    /// just before that call.
    /// </summary>
    public enum EqiBtnClickType
    {
        Merge,
        Source
    };
    /// <summary>
    /// Troop categories for equipment. The values double as array indexes: EquipDataAy is sized
    /// Legend + 1, which gives 10 slots. They are compared with ItemData.Parm2. No member has value
    /// 8, and All (0) has no case in the badge or background switches.
    /// </summary>
    private enum EquipmentUIType
    {
        All = 0,
        Sword = 1,
        Lancer = 2,
        Rider = 3,
        Archer = 4,
        Magiciant = 5,
        Sapper = 6,
        Bomber = 7,
        Legend = 9
    };
    /// <summary>
    /// Tab identifiers. Init stores them in each tab button's Tag, and Tab_OnClick reads them back
    /// and casts them to pick the tab.
    /// </summary>
    private enum TabType
    {
        None = 0,
        Artical = 1,
        Equipment = 2,
        Material = 3,
        Fragment = 4,
        Summon = 5
    };
    public EqiBtnClickType EqiClickType;
    /// <summary>
    /// Item ID of the selected equipment, material or fragment cell, or 0 when nothing is selected.
    /// It also serves as the key into _eqiItems for the selected cell. ResetSeltObj sets it to 0.
    /// </summary>
    public ushort LastSelectEqiItemID = 0;
    //Summon equipment use...
    private ushort LastSelectSummonEqiItemID = 0;
    /// <summary>
    /// Set to a material's ID when a short material slot in the summon panel is clicked.
    /// SourceBtn_OnClick sets it to 0. Both set it just before the dialog opens.
    /// </summary>
    public ushort SelectSummonEqiItemID = 0;
    /// <summary>
    /// Shortfall of the summon cost resource computed by LoadSelectSummonItem as need minus have;
    /// it is 0 when the player has enough. A non-zero value makes SendSummonBtn_OnClick offer the
    /// pay-with-gold dialog instead of the plain confirmation.
    /// </summary>
    private int bNeedMergeRes = 0;
    /// <summary>
    /// Set when LoadUI shows the equipment tab. The next tab click then clears every per-troop
    /// new-equipment badge through ClearAllNewEqiHint and resets this flag.
    /// </summary>
    private bool bClearAllNewEquiHint = false;
    public MergeGainItem MGI = null;
    private delegate void EquipEventHandler(ItemData aData);
    private delegate void SummonEventHandler(ItemData aData);
    /// <summary>
    /// Cell used by the equipment, material and fragment tabs. It holds the row for its item ID and
    /// finds its child widgets lazily by the names that SetupEqiBtnCellComponentNames stores,
    /// caching each one after the first lookup. The constructor reaches cellButtonDelegate, so
    /// those names must exist before any instance is built. A click raises EquipBtnClick with the
    /// cell's ItemData.
    /// </summary>
    private class __EqiItem
    {
        private GameObject _root;
        ItemData vItemData;
        public __EqiItem(GameObject root, ushort id)
        {
            _root = root;
            this.vItemData = Main.TableManager.GetItemData(id);
            // This access starts the lazy fetch chain Root, then cellButton, then the delegate,
            // and hooks the click to raise EquipBtnClick.
            this.cellButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(OnEquipBtnClick);
        }

        public event EquipEventHandler EquipBtnClick;
        public GameObject Root
        {
            get
            {
                return _root;
            }
        }
        /// <summary>
        /// ID of the row loaded in the constructor. It is not necessarily the dictionary key: Init
        /// builds its cells with 1100 while keying them by grid index.
        /// </summary>
        public int ItemID
        {
            get
            {
                return this.vItemData.ID;
            }
        }
        UIButton _cellButton;
        /// <summary>
        /// Each widget accessor fetches its component once and caches it. The button is searched
        /// under Root by name, and the other widgets are searched under the button.
        /// </summary>
        public UIButton cellButton
        {
            get
            {
                if (this._cellButton == null)
                {
                    GlobalFunction.FetchComponent(this.Root, ref this._cellButton, UI_PlayerInventory.Name_EquipCellBtn);
                }
                return this._cellButton;
            }
        }

        UIButtonPlayAnimation _cellAniPlayer;
        /// <summary>
        /// Fetched from the button with no name argument. DoTweenScale drives it.
        /// </summary>
        public UIButtonPlayAnimation cellAniPlayer
        {
            get
            {
                if (this._cellAniPlayer == null)
                {
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref this._cellAniPlayer);

                }
                return this._cellAniPlayer;
            }
        }

        UIButtonDelegate _celleButtonDelegate;
        public UIButtonDelegate cellButtonDelegate
        {
            get
            {
                if (this._celleButtonDelegate == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._celleButtonDelegate);
                }
                return this._celleButtonDelegate;
            }
        }
        UISprite _equipIconBG;
        public UISprite itemIconBG
        {
            get
            {
                if (this._equipIconBG == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._equipIconBG, UI_PlayerInventory.Name_EquipIconBG);
                }
                return this._equipIconBG;
            }
        }

        UISprite _equipIconBG2;
        public UISprite itemIconBG2
        {
            get
            {
                if (this._equipIconBG2 == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._equipIconBG2, UI_PlayerInventory.Name_EquipIconBG2);
                }
                return this._equipIconBG2;
            }
        }

        UISprite _equipIconBGCenter;
        public UISprite itemIconBGCenter
        {
            get
            {
                if (this._equipIconBGCenter == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._equipIconBGCenter, UI_PlayerInventory.Name_EquipIconBGCenter);
                }
                return this._equipIconBGCenter;
            }
        }

        UISprite _equipIcon;
        public UISprite itemIcon
        {
            get
            {
                if (this._equipIcon == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._equipIcon, UI_PlayerInventory.Name_EquipIcon);
                }
                return this._equipIcon;
            }
        }

        UILabel _equipNum;
        public UILabel itemNum
        {
            get
            {
                if (this._equipNum == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._equipNum, UI_PlayerInventory.Name_EquipNum);
                }
                return this._equipNum;
            }
        }

        UILabel _equipQ_Mark;
        public  UILabel Q_Mark
        {
            get
            {
                if (this._equipQ_Mark == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._equipQ_Mark, UI_PlayerInventory.Name_QuestionMark);
                }
                return this._equipQ_Mark;
            }
        }

        UISprite _equipItemStar1;
        public UISprite itemStar1
        {
            get
            {
                if (this._equipItemStar1 == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._equipItemStar1, UI_PlayerInventory.Name_EquipItemStar1);
                }
                return this._equipItemStar1;
            }
        }

        UISprite _equipItemStar2;
        public UISprite itemStar2
        {
            get
            {
                if (this._equipItemStar2 == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._equipItemStar2, UI_PlayerInventory.Name_EquipItemStar2);
                }
                return this._equipItemStar2;
            }
        }
        UISprite _equipItemStar3;
        public UISprite itemStar3
        {
            get
            {
                if (this._equipItemStar3 == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._equipItemStar3, UI_PlayerInventory.Name_EquipItemStar3);
                }
                return this._equipItemStar3;
            }
        }

        UISprite _equipItemRedMarkBG;
        public UISprite RedMarkBG
        {
            get
            {
                if (this._equipItemRedMarkBG == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._equipItemRedMarkBG, UI_PlayerInventory.Name_EquipItemRedMarkBG);
                }
                return this._equipItemRedMarkBG;
            }
        }

        UILabel _equipRedMark;
        public UILabel RedMarkNums
        {
            get
            {
                if (this._equipRedMark == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._equipRedMark, UI_PlayerInventory.Name_EquipRedMark);
                }
                return this._equipRedMark;
            }
        }
        /// <summary>
        /// Pulse tween that LoadeFragmentItems creates for fragments held 30 or more times. The
        /// equipment and material loaders disable it when it exists.
        /// </summary>
        public TweenScale cellButtonTweenScale = null;
        void OnEquipBtnClick(object sender, object e)
        {
            if (EquipBtnClick != null)
            {
                EquipBtnClick(vItemData);
            }
        }

        /// <summary>
        /// Release plays the press animation in reverse so a deselected cell shrinks back. Press
        /// only sets the direction to forward and does not call Play.
        /// </summary>
        public void DoTweenScale(bool IsPress)
        {
            if (false == IsPress)
            {
                this.cellAniPlayer.playDirection = AnimationOrTween.Direction.Reverse;
                this.cellAniPlayer.Play(true);
            }
            else
            {
                this.cellAniPlayer.playDirection = AnimationOrTween.Direction.Forward;
            }
        }   
    }
    /// <summary>
    /// Per-troop counts indexed by EquipmentUIType. LoadeEquipmentItems fills it with items ever
    /// gained and LoadeMaterialItems with items held; RefreshTroopType reads it. LoadUI zeroes it
    /// through RefreshItem_Equipment_Num before RefreshUI refills it, so the counts reflect only
    /// the latest load.
    /// </summary>
    public int[] EquipDataAy = new int[(int)EquipmentUIType.Legend + 1];
    /// <summary>
    /// Shared by the equipment, material and fragment tabs. Init keys the prebuilt children by grid
    /// index, and the loaders look up and add cells by item ID. Each loader first hides cached
    /// cells whose key, read as an item ID, has a different species.
    /// </summary>
    private readonly Dictionary<int, __EqiItem> _eqiItems = new Dictionary<int, __EqiItem>();
    /// <summary>
    /// Child object names for the equipment cell widgets. SetupEqiBtnCellComponentNames captures
    /// them once from the template widgets, and every __EqiItem lookup uses them.
    /// </summary>
    protected static string Name_EquipCellBtn;
    protected static string Name_EquipNum;
    protected static string Name_QuestionMark;
    protected static string Name_EquipIcon;
    protected static string Name_EquipIconBG;
    protected static string Name_EquipIconBG2;
    protected static string Name_EquipIconBGCenter;
    protected static string Name_EquipItemStar1;
    protected static string Name_EquipItemStar2;
    protected static string Name_EquipItemStar3;
    protected static string Name_EquipItemRedMarkBG;
    protected static string Name_EquipRedMark;
    /// <summary>
    /// Cell for the summon grid. It uses the same fetch-once pattern as __EqiItem but with the
    /// summon name set. A click raises CellBtnClick with the cell's ItemData.
    /// </summary>
    private class __SummonItem
    {
        private GameObject _root;
        ItemData vItemData;
        public __SummonItem(GameObject root, ushort id)
        {
            _root = root;
            this.vItemData = Main.TableManager.GetItemData(id);
            this.cellButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(OnBtnClick);
        }

        public event SummonEventHandler CellBtnClick;
        public GameObject Root
        {
            get
            {
                return _root;
            }
        }
        public int ItemID
        {
            get
            {
                return this.vItemData.ID;
            }
        }
        UIButton _cellButton;
        public UIButton cellButton
        {
            get
            {
                if (this._cellButton == null)
                {
                    GlobalFunction.FetchComponent(this.Root, ref this._cellButton, UI_PlayerInventory.Name_SummonCellBtn);
                }
                return this._cellButton;
            }
        }
        UIButtonDelegate _celleButtonDelegate;
        public UIButtonDelegate cellButtonDelegate
        {
            get
            {
                if (this._celleButtonDelegate == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._celleButtonDelegate);
                }
                return this._celleButtonDelegate;
            }
        }

        UISprite _IconBG;
        public UISprite itemIconBG
        {
            get
            {
                if (this._IconBG == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._IconBG, UI_PlayerInventory.Name_SummonIconBG);
                }
                return this._IconBG;
            }
        }
        UISprite _Icon;
        public UISprite itemIcon
        {
            get
            {
                if (this._Icon == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._Icon, UI_PlayerInventory.Name_SummonIcon);
                }
                return this._Icon;
            }
        }

        UISprite _ItemStar1;
        public UISprite itemStar1
        {
            get
            {
                if (this._ItemStar1 == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._ItemStar1, UI_PlayerInventory.Name_SummonItemStar1);
                }
                return this._ItemStar1;
            }
        }

        UISprite _ItemStar2;
        public UISprite itemStar2
        {
            get
            {
                if (this._ItemStar2 == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._ItemStar2, UI_PlayerInventory.Name_SummonItemStar2);
                }
                return this._ItemStar2;
            }
        }
        UISprite _ItemStar3;
        public UISprite itemStar3
        {
            get
            {
                if (this._ItemStar3 == null)
                {
                    GlobalFunction.FetchComponent(this.cellButton.gameObject, ref this._ItemStar3, UI_PlayerInventory.Name_SummonItemStar3);
                }
                return this._ItemStar3;
            }
        }
        
        void OnBtnClick(object sender, object e)
        {
            if (CellBtnClick != null)
            {
                CellBtnClick(vItemData);
            }
        }
    }

    
    /// <summary>
    /// Summon cells. Init keys the prebuilt children by grid index, and LoadSummonItems adds cells
    /// keyed by result item ID.
    /// </summary>
    private readonly Dictionary<int, __SummonItem> _SummonItems = new Dictionary<int, __SummonItem>();
    protected static string Name_SummonCellBtn;
    protected static string Name_SummonIcon;
    protected static string Name_SummonIconBG;
    protected static string Name_SummonItemStar1;
    protected static string Name_SummonItemStar2;
    protected static string Name_SummonItemStar3;
    /// <summary>
    /// Depth of the tab background captured at Init. Tab_OnClick places the tabs at base minus 1
    /// through base minus 5, then lifts the chosen tab to base plus 1 so it draws over the rest.
    /// </summary>
    private static int TabBtnInitDepth = 0;
    /// <summary>
    /// Label colors sampled in Init, from tab 1 for the selected look and from tab 2 for the
    /// unselected look. The prefab's starting tab states therefore define both colors.
    /// </summary>
    private static Color Tab_LabelDefalt_Color;
    private static Color Tab_LabelGray_Color;
    /// <summary>
    /// Original color of the summon cost label. It is restored when the cost is affordable after a
    /// shortfall turned the label red.
    /// </summary>
    private Color Lbl_BtnSendSummonDColor;
    /// <summary>
    /// Light effect on the merge button. Any existing light is destroyed before a new one is made,
    /// and ResetSeltObj destroys it too.
    /// </summary>
    private RenderLight BtnMergeLight = null;

    #endregion
    /// <summary>
    /// Copies the object names of the template widgets into the static name fields, so widgets in
    /// each cell copy can be found by name. This must run before any __EqiItem or __SummonItem is
    /// constructed.
    /// </summary>
    private void SetupEqiBtnCellComponentNames()
    {
        UIBase.SetupComponentName(this.Btn_Equip, out UI_PlayerInventory.Name_EquipCellBtn);
        UIBase.SetupComponentName(this.Lbl_EquipNum, out UI_PlayerInventory.Name_EquipNum);
        UIBase.SetupComponentName(this.Lbl_QuestionMark, out UI_PlayerInventory.Name_QuestionMark);
        UIBase.SetupComponentName(this.Sprite_EquipIcon, out UI_PlayerInventory.Name_EquipIcon);
        UIBase.SetupComponentName(this.Sprite_EquipIconBG, out UI_PlayerInventory.Name_EquipIconBG);
        UIBase.SetupComponentName(this.Sprite_EquipIconBG2, out UI_PlayerInventory.Name_EquipIconBG2);
        UIBase.SetupComponentName(this.Sprite_EquipIconBGCenter, out UI_PlayerInventory.Name_EquipIconBGCenter);
        UIBase.SetupComponentName(this.Sprite_EquipItemStar1, out UI_PlayerInventory.Name_EquipItemStar1);
        UIBase.SetupComponentName(this.Sprite_EquipItemStar2, out UI_PlayerInventory.Name_EquipItemStar2);
        UIBase.SetupComponentName(this.Sprite_EquipItemStar3, out UI_PlayerInventory.Name_EquipItemStar3);
        UIBase.SetupComponentName(this.Sprite_EquipItemRedMarkBG, out UI_PlayerInventory.Name_EquipItemRedMarkBG);
        UIBase.SetupComponentName(this.Lbl_RedMark, out UI_PlayerInventory.Name_EquipRedMark);

        UIBase.SetupComponentName(this.Btn_Summon, out UI_PlayerInventory.Name_SummonCellBtn);
        UIBase.SetupComponentName(this.Sprite_SummonIcon, out UI_PlayerInventory.Name_SummonIcon);
        UIBase.SetupComponentName(this.Sprite_SummonIconBG, out UI_PlayerInventory.Name_SummonIconBG);
        UIBase.SetupComponentName(this.Sprite_SummonItemStar1, out UI_PlayerInventory.Name_SummonItemStar1);
        UIBase.SetupComponentName(this.Sprite_SummonItemStar2, out UI_PlayerInventory.Name_SummonItemStar2);
        UIBase.SetupComponentName(this.Sprite_SummonItemStar3, out UI_PlayerInventory.Name_SummonItemStar3);
    }

    /// <summary>
    /// Captures layout values from the prefab, wires every tab, filter and action button to its
    /// handler, and wraps the grids' existing children as hidden cells. Exceptions in this setup
    /// are logged, and LoadUI runs afterwards either way.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        try
        {
            // Read before anything moves the buttons, because OnEquipBtnClick later places
            // Btn_Source and Btn_Merge at these slots.
            this.RightEqiBtnPos = this.Btn_Source.transform.localPosition;
            this.LeftEqiBtnPos = this.RightEqiBtnPos + new Vector3(-130.0f, 0.0f, 0.0f);
            // These fields are static, so the values sampled by the latest Init are shared by
            // every instance.
            UI_PlayerInventory.TabBtnInitDepth = this.SSprite_TabBG.depth;
            UI_PlayerInventory.Tab_LabelDefalt_Color = this.Btn_Tab1_Label.color;
            UI_PlayerInventory.Tab_LabelGray_Color = this.Btn_Tab2_Label.color;

            // The summon list reports its scroll state to OnDragState, which toggles the left and
            // right arrows.
            this.Pnl_SummonListDraggable.onDragState = OnDragState;
            this.Lbl_SummonDesr.text = CONSTSTRING.UI_INVENTORY_COMPOSE_DESR;
            this.Lbl_BtnSendSummonDColor = this.Lbl_BtnSendSummon.color;
            // All six material slots share one handler. Each slot's Tag and Tag2, set in
            // LoadSelectSummonItem, tell the handler which material was clicked and whether the
            // player already holds enough.
            this.Sprite_SMI1_IconDelegate.OnClick_Event = OnMaterialItemClick;
            this.Sprite_SMI2_IconDelegate.OnClick_Event = OnMaterialItemClick;
            this.Sprite_SMI3_IconDelegate.OnClick_Event = OnMaterialItemClick;
            this.Sprite_SMI4_IconDelegate.OnClick_Event = OnMaterialItemClick;
            this.Sprite_SMI5_IconDelegate.OnClick_Event = OnMaterialItemClick;
            this.Sprite_SMI6_IconDelegate.OnClick_Event = OnMaterialItemClick;

            this.OriginalCellScale = this.Btn_Equip.transform.localScale;
            // Sizes the compose button's collider to its background sprite's scale, so the
            // clickable area matches the visible button.
            this.Btn_Compose.GetComponent<BoxCollider>().size = this.Sprite_BtnComposeBG.gameObject.transform.localScale;
            // The names must be captured before the cell loops below, because the __EqiItem and
            // __SummonItem constructors fetch child widgets by name.
            this.SetupEqiBtnCellComponentNames();
            // Each troop filter button gets its own fixed background sprite. RefreshTroopType
            // later only recolors these sprites.
            GlobalFunction.SetSprite(this.Btn_ST_BG, "PR001", string.Empty);
            GlobalFunction.SetSprite(this.Btn_RT_BG, "PR003", string.Empty);
            GlobalFunction.SetSprite(this.Btn_AT_BG, "PR004", string.Empty);
            GlobalFunction.SetSprite(this.Btn_MT_BG, "PR005", string.Empty);
            GlobalFunction.SetSprite(this.Btn_LT_BG, "PR002", string.Empty);
            GlobalFunction.SetSprite(this.Btn_SaT_BG, "PR006", string.Empty);
            GlobalFunction.SetSprite(this.Btn_BT_BG, "PR007", string.Empty);
            GlobalFunction.SetSprite(this.Btn_LeT_BG, "PR009", string.Empty);

            // The arrows stay hidden until the summon list reports a drag state.
            this.LeftArrowBG.gameObject.SetActive(false);
            this.RightArrowBG.gameObject.SetActive(false);
            this.Lbl_MergeTip.text = "[FFEF7A]請選擇一種裝備開始進行合成.";
            GlobalFunction.SetSprite(this.Sprite_EquUi_Mark, "AC019");
            this.Btn_Tab1_Label.text = CONSTSTRING.UI_TAB_TITLE1;
            this.Btn_Tab2_Label.text = CONSTSTRING.UI_TAB_TITLE2;
            this.Btn_Tab3_Label.text = CONSTSTRING.UI_TAB_TITLE3;
            this.Btn_Tab4_Label.text = CONSTSTRING.UI_TAB_TITLE4;
            this.Btn_Tab5_Label.text = CONSTSTRING.UI_TAB_TITLE5;
            // Each tab button carries its TabType in Tag so that one handler can serve all five.
            this.Btn_Tab1_Delegate.Tag = (int)TabType.Artical;
            this.Btn_Tab2_Delegate.Tag = (int)TabType.Equipment;
            this.Btn_Tab3_Delegate.Tag = (int)TabType.Material;
            this.Btn_Tab4_Delegate.Tag = (int)TabType.Fragment;
            this.Btn_Tab5_Delegate.Tag = (int)TabType.Summon;
            this.Btn_Tab1_Delegate.OnClick_Event = Tab_OnClick;
            this.Btn_Tab2_Delegate.OnClick_Event = Tab_OnClick;
            this.Btn_Tab3_Delegate.OnClick_Event = Tab_OnClick;
            this.Btn_Tab4_Delegate.OnClick_Event = Tab_OnClick;
            this.Btn_Tab5_Delegate.OnClick_Event = Tab_OnClick;
            this.Btn_AllType_Label.text = CONSTSTRING.UI_INVENTORY_EQI_ALL_BTN;
            // Each filter button carries its EquipmentUIType in Tag. TroopArmorType_OnClick
            // compares it with the current filter and ignores a repeat click.
            this.Btn_AllType_Delegate.Tag = (int)EquipmentUIType.All;
            this.Btn_SwordTypeDelegate.Tag = (int)EquipmentUIType.Sword;
            this.Btn_RiderTypeDelegate.Tag = (int)EquipmentUIType.Rider;
            this.Btn_ArcherTypeDelegate.Tag = (int)EquipmentUIType.Archer;
            this.Btn_MagiciantTypeDelegate.Tag = (int)EquipmentUIType.Magiciant;
            this.Btn_LancerTypeDelegate.Tag = (int)EquipmentUIType.Lancer;
            this.Btn_SapperTypeDelegate.Tag = (int)EquipmentUIType.Sapper;
            this.Btn_BomberTypeDelegate.Tag = (int)EquipmentUIType.Bomber;
            this.Btn_LegendTypeDelegate.Tag = (int)EquipmentUIType.Legend;
            this.Btn_AllType_Delegate.OnClick_Event = TroopArmorType_OnClick;
            this.Btn_SwordTypeDelegate.OnClick_Event = TroopArmorType_OnClick;
            this.Btn_RiderTypeDelegate.OnClick_Event = TroopArmorType_OnClick;
            this.Btn_ArcherTypeDelegate.OnClick_Event = TroopArmorType_OnClick;
            this.Btn_MagiciantTypeDelegate.OnClick_Event = TroopArmorType_OnClick;
            this.Btn_LancerTypeDelegate.OnClick_Event = TroopArmorType_OnClick;
            this.Btn_SapperTypeDelegate.OnClick_Event = TroopArmorType_OnClick;
            this.Btn_BomberTypeDelegate.OnClick_Event = TroopArmorType_OnClick;
            this.Btn_LegendTypeDelegate.OnClick_Event = TroopArmorType_OnClick;

            // Each troop button tween goes from scale 1 to 1.35 with ease-in over a duration of
            // 0.1 and starts disabled. SwitchEqiArmorBtnScale later enables and retargets only the
            // tween for the current filter.
            SetwTweenScale_Value(this.Btn_SwordTypeTweenScale, UITweener.Method.EaseIn, 0.1f, Vector3.one, Vector3.one * this.TroopTypeTweenScale);
            this.Btn_SwordTypeTweenScale.enabled = false;
            SetwTweenScale_Value(this.Btn_RiderTypeTweenScale, UITweener.Method.EaseIn, 0.1f, Vector3.one, Vector3.one * this.TroopTypeTweenScale);
            this.Btn_RiderTypeTweenScale.enabled = false;
            SetwTweenScale_Value(this.Btn_ArcherTypeTweenScale, UITweener.Method.EaseIn, 0.1f, Vector3.one, Vector3.one * this.TroopTypeTweenScale);
            this.Btn_ArcherTypeTweenScale.enabled = false;
            SetwTweenScale_Value(this.Btn_MagiciantTypeTweenScale, UITweener.Method.EaseIn, 0.1f, Vector3.one, Vector3.one * this.TroopTypeTweenScale);
            this.Btn_MagiciantTypeTweenScale.enabled = false;
            SetwTweenScale_Value(this.Btn_LancerTypeTweenScale, UITweener.Method.EaseIn, 0.1f, Vector3.one, Vector3.one * this.TroopTypeTweenScale);
            this.Btn_LancerTypeTweenScale.enabled = false;
            SetwTweenScale_Value(this.Btn_SapperTypeTweenScale, UITweener.Method.EaseIn, 0.1f, Vector3.one, Vector3.one * this.TroopTypeTweenScale);
            this.Btn_SapperTypeTweenScale.enabled = false;
            SetwTweenScale_Value(this.Btn_BomberTypeTweenScale, UITweener.Method.EaseIn, 0.1f, Vector3.one, Vector3.one * this.TroopTypeTweenScale);
            this.Btn_BomberTypeTweenScale.enabled = false;
            SetwTweenScale_Value(this.Btn_LegendTypeTweenScale, UITweener.Method.EaseIn, 0.1f, Vector3.one, Vector3.one * this.TroopTypeTweenScale);
            this.Btn_LegendTypeTweenScale.enabled = false;
            this.Lbl_BtnSource.text = CONSTSTRING.UI_INVENTORY_EQI_SOURCE_BTN;
            this.Lbl_BtnMerge.text = CONSTSTRING.UI_INVENTORY_EQI_MERGE_BTN;
            this.Lbl_BtnCompose.text = CONSTSTRING.UI_INVENTORY_EQI_COMPOSE_BTN;
            this.Lbl_BtnWear.text = CONSTSTRING.UI_INVENTORY_EQI_WEAR_BTN;
            this.Btn_Merge_Delegate.OnClick_Event = MergeBtn_OnClick;
            this.Btn_Source_Delegate.OnClick_Event = SourceBtn_OnClick;
            this.Btn_Compose_Delegate.OnClick_Event = ComposeBtn_OnClick;
            this.Btn_SendSummon_Delegate.OnClick_Event = SendSummonBtn_OnClick;
            this.Btn_Wear_Delegate.OnClick_Event = WearBtn_OnClick;
            Transform gridTransform = this.ListGrid.transform;
            Transform itemTransform;
            // The grid's existing children become hidden cells keyed by child index and renamed
            // through ToCellName.
            for (int i = 0; i != gridTransform.childCount; i++)
            {
                itemTransform = gridTransform.GetChild(i);
                __Item item = new __Item(itemTransform.gameObject, new UI_Inventory.CellEventHandler(this.OnClickCell), 0);
                item.Root.name = this.ToCellName(i);
                item.Root.SetActive(false);
                this._items.Add(i, item);
            }
            //Equipment use 
            gridTransform = this.Grid_EquipList.transform;
            for (int i = 0; i != gridTransform.childCount; i++)
            {
                itemTransform = gridTransform.GetChild(i);
                // Prebuilt equipment and summon cells are bound to the row for 1100 until a loader
                // fills them. Their Tag starts at -1, and the equipment loaders set it to 0 when
                // they fill a cell.
                __EqiItem item = new __EqiItem(itemTransform.gameObject, 1100);
                item.Root.name = this.ToEqiCellName(i);
                item.Root.SetActive(false);
                item.cellButtonDelegate.Tag = -1;
                this._eqiItems.Add(i, item);
            }
            //Summon use
            gridTransform = this.Grid_SummonList.transform;
            for (int i = 0; i != gridTransform.childCount; i++)
            {
                itemTransform = gridTransform.GetChild(i);
                __SummonItem item = new __SummonItem(itemTransform.gameObject, 1100);
                item.Root.name = this.ToEqiCellName(i);
                item.Root.SetActive(false);
                item.cellButtonDelegate.Tag = -1;
                this._SummonItems.Add(i, item);
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex, this);
        }
        // Runs even when setup threw, so the window still fills for the current tab.
        this.LoadUI();
    }

    /// <summary>
    /// Both close overloads reset the selection afterwards, so a reopened window starts with no
    /// equipment cell selected.
    /// </summary>
    public override void Close()
    {
        base.Close();
        ResetSeltObj();
    }
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        // While the game status is ReStartGame, the animated close is replaced by the plain one.
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }
        ResetSeltObj();
    }
    /// <summary>
    /// Clears the seen flags and counters, then recounts all three badges so they reappear for
    /// whatever is currently available. A recount may bring up and close the inventory window when
    /// none exists.
    /// </summary>
    public static void Clear_Already_See_Mail()
    {
        already_See_Fragment = false;
        already_See_Summon = false;
        already_See_Material = false;
        FragmentNum = 0;
        SummonNum = 0;
        MaterialNums = 0;
        RefreshItem_Fragment_Num(false);
        RefreshItem_Summom_Num(false);
        RefreshItem_Material_Num(false);
    }

    /// <summary>
    /// Hides the equipment tab badge. For each troop index from 0 to 9 that has a badge widget, it
    /// zeroes the saved NewEquipNums entry, clears the label and removes the badge sprite's atlas.
    /// Index 0 and index 8 have no case, so their saved counts are left unchanged.
    /// </summary>
    void ClearAllNewEqiHint()
    {
        this.Btn_Tab2_MailBG.gameObject.SetActive(false);
        this.Btn_Tab2_MailLabel.gameObject.SetActive(false);
        for (int i = 0; i <= (int)EquipmentUIType.Legend; i++)
        {
            UILabel updateEqiMailLabel = null;
            UISprite updateEqiMailBG = null;
            switch ((EquipmentUIType)i)
            {
                case EquipmentUIType.Sword:
                    updateEqiMailLabel = this.Lbl_ST_MailLabel;
                    updateEqiMailBG = this.Sprite_ST_MailBG;
                    break;
                case EquipmentUIType.Lancer:
                    updateEqiMailLabel = this.Lbl_LT_MailLabel;
                    updateEqiMailBG = this.Sprite_LT_MailBG;
                    break;
                case EquipmentUIType.Rider:
                    updateEqiMailLabel = this.Lbl_RT_MailLabel;
                    updateEqiMailBG = this.Sprite_RT_MailBG;
                    break;
                case EquipmentUIType.Archer:
                    updateEqiMailLabel = this.Lbl_AT_MailLabel;
                    updateEqiMailBG = this.Sprite_AT_MailBG;
                    break;
                case EquipmentUIType.Magiciant:
                    updateEqiMailLabel = this.Lbl_MT_MailLabel;
                    updateEqiMailBG = this.Sprite_MT_MailBG;
                    break;
                case EquipmentUIType.Sapper:
                    updateEqiMailLabel = this.Lbl_SaT_MailLabel;
                    updateEqiMailBG = this.Sprite_SaT_MailBG;
                    break;
                case EquipmentUIType.Bomber:
                    updateEqiMailLabel = this.Lbl_BT_MailLabel;
                    updateEqiMailBG = this.Sprite_BT_MailBG;
                    break;
                case EquipmentUIType.Legend:
                    updateEqiMailLabel = this.Lbl_LeT_MailLabel;
                    updateEqiMailBG = this.Sprite_LeT_MailBG;
                    break;
            }
            if (updateEqiMailLabel == null) continue;
            Main.SaveData.Equipment.NewEquipNums[i] = 0;
            updateEqiMailLabel.text = string.Empty;
            updateEqiMailBG.atlas = null;
        }
    }

    /// <summary>
    /// Shows the total of new equipment on the equipment tab badge and each troop's count on its
    /// filter badge. It then clears the badge of the current filter, zeroing its saved count,
    /// through RefreshNewEqiRedMark, and zeroes EquipDataAy for the coming list load. LoadUI calls
    /// it first.
    /// </summary>
    private void RefreshItem_Equipment_Num()
    {
        int _newEquipNums = Main.SaveData.Equipment.GetAllNewEquipNums();
        if (_newEquipNums == 0)
        {
            this.Btn_Tab2_MailBG.gameObject.SetActive(false);
            this.Btn_Tab2_MailLabel.gameObject.SetActive(false);
        }
        else
        {
            this.Btn_Tab2_MailBG.gameObject.SetActive(true);
            this.Btn_Tab2_MailLabel.gameObject.SetActive(true);
            this.Btn_Tab2_MailLabel.text = Main.SaveData.Equipment.GetAllNewEquipNums().ToString();
        }

        // Walks every saved entry. Indexes without a badge case are skipped, and a count of 0 or
        // less gives an empty label and a hidden badge.
        for (int i = 0; i < Main.SaveData.Equipment.NewEquipNums.Length; i++)
        {
            int tmpNums = Main.SaveData.Equipment.NewEquipNums[i];
            UILabel updateEqiMailLabel = null;
            UISprite updateEqiMailBG = null;
            switch ((EquipmentUIType)i)
            {
                case EquipmentUIType.Sword:
                    updateEqiMailLabel = this.Lbl_ST_MailLabel;
                    updateEqiMailBG = this.Sprite_ST_MailBG;
                    break;
                case EquipmentUIType.Lancer:
                    updateEqiMailLabel = this.Lbl_LT_MailLabel;
                    updateEqiMailBG = this.Sprite_LT_MailBG;
                    break;
                case EquipmentUIType.Rider:
                    updateEqiMailLabel = this.Lbl_RT_MailLabel;
                    updateEqiMailBG = this.Sprite_RT_MailBG;
                    break;
                case EquipmentUIType.Archer:
                    updateEqiMailLabel = this.Lbl_AT_MailLabel;
                    updateEqiMailBG = this.Sprite_AT_MailBG;
                    break;
                case EquipmentUIType.Magiciant:
                    updateEqiMailLabel = this.Lbl_MT_MailLabel;
                    updateEqiMailBG = this.Sprite_MT_MailBG;
                    break;
                case EquipmentUIType.Sapper:
                    updateEqiMailLabel = this.Lbl_SaT_MailLabel;
                    updateEqiMailBG = this.Sprite_SaT_MailBG;
                    break;
                case EquipmentUIType.Bomber:
                    updateEqiMailLabel = this.Lbl_BT_MailLabel;
                    updateEqiMailBG = this.Sprite_BT_MailBG;
                    break;
                case EquipmentUIType.Legend:
                    updateEqiMailLabel = this.Lbl_LeT_MailLabel;
                    updateEqiMailBG = this.Sprite_LeT_MailBG;
                    break;
            }
            if (updateEqiMailLabel == null) continue;
            if (tmpNums <= 0)
            {
                updateEqiMailLabel.text = string.Empty;
            }
            else
            {
                updateEqiMailLabel.text = tmpNums.ToString();
            }
            updateEqiMailBG.gameObject.SetActive(tmpNums > 0);
            GlobalFunction.SetSprite(updateEqiMailBG, GLOBALCONST.EQUIPMENT_REDLBL_BG);
        }
        RefreshNewEqiRedMark();
        for (int i = 0; i < EquipDataAy.Length; i++)
        {
            EquipDataAy[i] = 0;
        }
    }

    /// <summary>
    /// Counts result item IDs 701 to 1000 that have a summon recipe and pass CanSummon. The count
    /// goes into SummonNum and onto the summon tab badge, and the badge is hidden when the count is
    /// 0. After the summon tab has been opened, the count is forced to 0 without scanning. closeAni
    /// picks how a missing window is closed after ShowGameUI: true closes it through the window,
    /// false through CloseGameUI.
    /// </summary>
    public static void RefreshItem_Summom_Num(bool closeAni = false)
    {
        int aSummonNum = 0;
        if (Main.UIManager.UIPlayerInventory == null)
        {
            if (closeAni)
            {
                Main.UIManager.ShowGameUI(12, false);
                Main.UIManager.UIPlayerInventory.Close();
            }
            else
            {
                Main.UIManager.ShowGameUI(12, true);
                Main.UIManager.CloseGameUI(12);
            }
        }
        if (already_See_Summon)
        {
            SummonNum = 0;
            Main.UIManager.UIPlayerInventory.Btn_Tab5_MailBG.gameObject.SetActive(false);
            Main.UIManager.UIPlayerInventory.Btn_Tab5_MailLabel.gameObject.SetActive(false);
            return;
        }

        // The bounds are 701 inclusive and 1001 exclusive. A recipe index of 0 means no recipe, so
        // that ID is skipped before the costlier material check.
        for (ushort i = 701; i < 1001; i++)
        {
            ushort tmpMergeDataIdx = Main.TableManager.GetSummonMaterialByResultID(i);

            if (tmpMergeDataIdx == 0) continue;
            if (CanSummon(i))
            {
                aSummonNum++;
            }
        }
        if (aSummonNum <= 0)
        {
            SummonNum = 0;
            Main.UIManager.UIPlayerInventory.Btn_Tab5_MailBG.gameObject.SetActive(false);
            Main.UIManager.UIPlayerInventory.Btn_Tab5_MailLabel.gameObject.SetActive(false);
        }
        else
        {
            SummonNum = aSummonNum;
            Main.UIManager.UIPlayerInventory.Btn_Tab5_MailBG.gameObject.SetActive(true);
            Main.UIManager.UIPlayerInventory.Btn_Tab5_MailLabel.gameObject.SetActive(true);
            Main.UIManager.UIPlayerInventory.Btn_Tab5_MailLabel.text = SummonNum.ToString();
        }
    }

    /// <summary>
    /// Counts fragment items the player holds at least the required amount of. A fragment here is
    /// an ID from 200 to 298 with Species 14, a known name and a non-zero ID. The required amount
    /// is N1 of parameter 233, the same value ComposeBtn_OnClick checks. Example: with N1 = 10,
    /// holdings of 12, 9 and 10 on three fragment types give a badge of 2.
    /// </summary>
    public static void RefreshItem_Fragment_Num(bool closeAni = false)
    {
        int aFragmentNum = 0;
        int needNum = Main.TableManager.GetParm(233).N1;
        if (Main.UIManager.UIPlayerInventory == null)
        {
            if (closeAni)
            {
                Main.UIManager.ShowGameUI(12, false);
                Main.UIManager.UIPlayerInventory.Close();
            }
            else
            {
                Main.UIManager.ShowGameUI(12, true);
                Main.UIManager.CloseGameUI(12);
            }
        }

        // Once the fragment tab has been opened, this badge stays hidden until
        // Clear_Already_See_Mail runs.
        if (already_See_Fragment)
        {
            FragmentNum = 0;
            Main.UIManager.UIPlayerInventory.Btn_Tab4_MailBG.gameObject.SetActive(false);
            Main.UIManager.UIPlayerInventory.Btn_Tab4_MailLabel.gameObject.SetActive(false);
            return;
        }
        for (ushort i = 200; i < 299; i++)
        {
            ItemData tmpItemData = Main.TableManager.GetItemData(i);
            // This check and the ID check that follows are repeated in most table scans in this
            // class. They skip rows named Unknown and rows whose ID is 0.
            if (tmpItemData.Name == "Unknown")
            {
                continue;
            }
            if (tmpItemData.ID == 0)
            {
                continue;
            }
            if (tmpItemData.Species != 14)
            {
                continue;
            }
            if (GlobalFunction.GetItemNums(tmpItemData.ID) < needNum)
            {
                continue;
            }

            aFragmentNum++;
        }

        if (aFragmentNum <= 0)
        {
            FragmentNum = 0;
            Main.UIManager.UIPlayerInventory.Btn_Tab4_MailBG.gameObject.SetActive(false);
            Main.UIManager.UIPlayerInventory.Btn_Tab4_MailLabel.gameObject.SetActive(false);
        }
        else
        {
            FragmentNum = aFragmentNum;
            Main.UIManager.UIPlayerInventory.Btn_Tab4_MailBG.gameObject.SetActive(true);
            Main.UIManager.UIPlayerInventory.Btn_Tab4_MailLabel.gameObject.SetActive(true);
            Main.UIManager.UIPlayerInventory.Btn_Tab4_MailLabel.text = FragmentNum.ToString();
        }

    }

    /// <summary>
    /// True when at least one merge recipe that has aItemID as its base can be paid for. Every one
    /// of the six material counts must be held. For cost IDs 20001 and 20005 the computed cost must
    /// not exceed saved Food; for 20002 and 20006 it must not exceed Stone. Other cost IDs pass
    /// without a resource check, recipe rows with ID 0 are skipped, and an empty recipe list gives
    /// false. The first affordable recipe ends the search.
    /// </summary>
    public static bool CanMerge(ushort aItemID)
    {
        Dictionary<ushort, ushort> tmpDict = Main.TableManager.GetMergeMaterialByBaseID(aItemID);
        if (tmpDict.Count <= 0)
        {
            return false;
        }
        ushort[] tmpMergeDataIdx = new ushort[tmpDict.Count];
        GlobalFunction.CopyValuesTo<ushort, ushort>(tmpDict, out tmpMergeDataIdx);
        for (int j = 0; j < tmpMergeDataIdx.Length; j++)
        {
            ushort tmpMergeIndex = tmpMergeDataIdx[j];
            MergeData tmpMergeData = Main.TableManager.GetMergeData(tmpMergeIndex);
            if (tmpMergeData.ID == 0)
            {
                continue;
            }
            if (GlobalFunction.GetItemNums(tmpMergeData.StuffID1) < tmpMergeData.StuffCount1)
            {
                continue;
            }
            if (GlobalFunction.GetItemNums(tmpMergeData.StuffID2) < tmpMergeData.StuffCount2)
            {
                continue;
            }
            if (GlobalFunction.GetItemNums(tmpMergeData.StuffID3) < tmpMergeData.StuffCount3)
            {
                continue;
            }
            if (GlobalFunction.GetItemNums(tmpMergeData.StuffID4) < tmpMergeData.StuffCount4)
            {
                continue;
            }
            if (GlobalFunction.GetItemNums(tmpMergeData.StuffID5) < tmpMergeData.StuffCount5)
            {
                continue;
            }
            if (GlobalFunction.GetItemNums(tmpMergeData.StuffID6) < tmpMergeData.StuffCount6)
            {
                continue;
            }
            //Res
            int needRes = GlobalFunction.CalcResCost(tmpMergeData.StuffID7, tmpMergeData.StuffCount7);
            // A continue inside this switch moves on to the next recipe rather than leaving the
            // switch. A break falls through to return true.
            switch (tmpMergeData.StuffID7)
            {
                case 20001:
                case 20005:
                    if (needRes > Main.SaveData.Food)
                    {
                        continue;
                    }
                    break;
                case 20002:
                case 20006:
                    if (needRes > Main.SaveData.Stone)
                    {
                        continue;
                    }
                    break;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts equipment items 701 to 999 of Species 12 that the player holds at least one of and
    /// that CanMerge accepts, and shows the count on the material tab badge. As with the other
    /// badges, an already opened tab forces the count to 0, and a missing window is brought up and
    /// closed first.
    /// </summary>
    public static void RefreshItem_Material_Num(bool closeAni = false)
    {
        int aMaterialNums = 0;
        if (Main.UIManager.UIPlayerInventory == null)
        {
            if (closeAni)
            {
                Main.UIManager.ShowGameUI(12, false);
                Main.UIManager.UIPlayerInventory.Close();
            }
            else
            {
                Main.UIManager.ShowGameUI(12, true);
                Main.UIManager.CloseGameUI(12);
            }
        }

        if (already_See_Material)
        {
            MaterialNums = 0;
            Main.UIManager.UIPlayerInventory.Btn_Tab3_MailBG.gameObject.SetActive(false);
            Main.UIManager.UIPlayerInventory.Btn_Tab3_MailLabel.gameObject.SetActive(false);
            return;
        }

        for (ushort i = 701; i < 1000; i++)
        {
            ItemData tmpItemData = Main.TableManager.GetItemData(i);
            if (tmpItemData.Name == "Unknown")
            {
                continue;
            }
            if (tmpItemData.ID == 0)
            {
                continue;
            }
            if (tmpItemData.Species != 12)
            {
                continue;
            }
            if (GlobalFunction.GetItemNums(tmpItemData.ID) <= 0)
            {
                continue;
            }
            if (CanMerge(tmpItemData.ID))
            {
                aMaterialNums++;
            }
        }
        if (aMaterialNums <= 0)
        {
            MaterialNums = 0;
            Main.UIManager.UIPlayerInventory.Btn_Tab3_MailBG.gameObject.SetActive(false);
            Main.UIManager.UIPlayerInventory.Btn_Tab3_MailLabel.gameObject.SetActive(false);
        }
        else
        {
            MaterialNums = aMaterialNums;
            Main.UIManager.UIPlayerInventory.Btn_Tab3_MailBG.gameObject.SetActive(true);
            Main.UIManager.UIPlayerInventory.Btn_Tab3_MailLabel.gameObject.SetActive(true);
            Main.UIManager.UIPlayerInventory.Btn_Tab3_MailLabel.text = MaterialNums.ToString();
        }
    }

    /// <summary>
    /// Only configures the tween's curve, duration and end points. Callers enable or reset it
    /// separately.
    /// </summary>
    private void SetwTweenScale_Value(TweenScale Obj, UITweener.Method Method, float Duration, Vector3 From, Vector3 To)
    {
        Obj.method = Method;
        Obj.duration = Duration;
        Obj.from = From;
        Obj.to = To;
    }

    /// <summary>
    /// Fills the general item grid from the saved quantity array, starting at index 1 and using
    /// each index as the item ID. Every valid item is shown, even at quantity 0, where SetNameText
    /// greys it. Missing cells are cloned from the template. When item 1 passes the filters it gets
    /// a simulated click, and the empty hint shows only when no row passed.
    /// </summary>
    public void LoadPlayerItems()
    {
        UI_PlayerInventory.__Item cellItem;
        byte vNum;
        bool isEmptyHint = true;
        for (int i = 1; i != Main.SaveData.ItemS.Quant.Length; i++)
        {
            vNum = Main.SaveData.ItemS.Quant[i];
            ItemData tmpItemData = Main.TableManager.GetItemData((ushort)i);
            if (tmpItemData.Name == "Unknown")
            {
                continue;
            }
            if (tmpItemData.ID == 0)
            {
                continue;
            }
            if (!_items.TryGetValue(i, out cellItem))
            {
                // The copy is parented to the grid with local position zero and scale one.
                // Reposition below lays out the final placement.
                GameObject cell = UnityEngine.Object.Instantiate(this.CellDragPanelContents.gameObject) as GameObject;
                cell.name = this.ToCellName(i);
                cell.transform.parent = this.ListGrid.transform;
                cell.transform.localPosition = Vector3.zero;
                cell.transform.localScale = Vector3.one;
                cellItem = new __Item(cell, new UI_Inventory.CellEventHandler(this.OnClickCell), tmpItemData.ID);
                _items.Add(i, cellItem);
            }
            cellItem.Root.SetActive(true);
            // Assigning Data runs Apply with the old Quantity, so the name label is written again
            // after Quantity is set below.
            cellItem.Data = tmpItemData;
            cellItem.Name = tmpItemData.Name;
            cellItem.Quantity = vNum;
            cellItem.Description = tmpItemData.Description;
            cellItem.SetNameText(cellItem.Name, cellItem.Quantity);
            GlobalFunction.SetSprite(cellItem.itemIcon, tmpItemData.IconName);
            // Applied after SetNameText, so the quantity tint written there does not override this
            // per-item icon color.
            GlobalFunction.ItemIconChgColor(tmpItemData.ID, cellItem.itemIcon, false);
            isEmptyHint = false;
            if (i == 1)
            {
                cellItem.OnCellClick();
            }
        }
        this.EmptyHint.cachedGameObject.SetActive(isEmptyHint);
        this.ListGrid.Reposition();
        // Shows the base class's CurItemDesr after the simulated click on item 1.
        Description.text = CurItemDesr;
    }

    /// <summary>
    /// Maps the summon list's scroll state to the arrows. Normal shows both, Afterward only the
    /// right arrow, Forward only the left arrow, and state 0 hides both. Any other value leaves the
    /// arrows as they are.
    /// </summary>
    public void OnDragState(UIDraggablePanel.DragState dragstate)
    {
        if (dragstate == UIDraggablePanel.DragState.Normal)
        {
            this.LeftArrowBG.gameObject.SetActive(true);
            this.RightArrowBG.gameObject.SetActive(true);
        }
        else if (dragstate == UIDraggablePanel.DragState.Afterward)
        {
            this.LeftArrowBG.gameObject.SetActive(false);
            this.RightArrowBG.gameObject.SetActive(true);
        }
        else if (dragstate == UIDraggablePanel.DragState.Forward)
        {
            this.LeftArrowBG.gameObject.SetActive(true);
            this.RightArrowBG.gameObject.SetActive(false);
        }
        else if (dragstate == 0)
        {
            this.LeftArrowBG.gameObject.SetActive(false);
            this.RightArrowBG.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handles clicks on equipment, material and fragment cells; the merge and source buttons also
    /// call it to drop the selection. It reverses the old cell's animation, then toggles: a
    /// different cell becomes selected and grows, and the same cell clears the selection to 0. A
    /// per-tab block sets the action buttons, and a shared block fills the name, description and
    /// bonus widgets.
    /// </summary>
    void OnEquipBtnClick(ItemData tmpItemData)
    {
        UI_PlayerInventory.__EqiItem oldItem = null;
        // oldItem is reused below. After a new selection it holds the newly selected cell, or null
        // when that ID has no cell; the material tab reads its red mark.
        if (_eqiItems.TryGetValue(LastSelectEqiItemID, out oldItem))
        {
            oldItem.DoTweenScale(false);
        }
        if (LastSelectEqiItemID != tmpItemData.ID)
        {
            if (this._eqiItems.TryGetValue(tmpItemData.ID, out oldItem))
            {
                oldItem.DoTweenScale(true);
            }
            LastSelectEqiItemID = tmpItemData.ID;
        }
        else
        {
            LastSelectEqiItemID = 0;
        }
        switch (CurrentTab)
        {
            case TabType.Equipment:
                // Equipment never gained hides the bonus widgets. Gained equipment shows them when
                // something is selected and shows the wear button, which the troop check below can
                // hide again.
                if (Main.SaveData.Equipment.IsEverGain(LastSelectEqiItemID) == false)
                {
                    SwitchEquUi_PlusArmor(false);
                }
                else
                {
                    SwitchEquUi_PlusArmor((LastSelectEqiItemID > 0));
                    this.Btn_Wear.gameObject.SetActive(true);
                }

                if (LastSelectEqiItemID == 0)
                {
                    this.Btn_Wear.gameObject.SetActive(false);
                }

                //Weared Btn...
                if (this.Btn_Wear.gameObject.activeInHierarchy)
                {
                    // Each troop category maps to a contiguous range of troop indexes: Sword 1 to
                    // 5, Lancer 6 to 10, and so on in steps of five, with Legend 36 to 42. A Parm2
                    // without a case leaves the range at 0 to 0, so only index 0 is checked.
                    // Example: a Rider item checks indexes 11 to 15.
                    byte minType = 0;
                    byte maxType = 0;
                    bool hideWearBtn = true;
                    ItemData tmpEqiItemData = Main.TableManager.GetItemData(LastSelectEqiItemID);
                    switch (tmpEqiItemData.Parm2)
                    {
                        case (ushort)EquipmentUIType.Sword:
                            minType = 1;
                            maxType = 5;
                            break;
                        case (ushort)EquipmentUIType.Lancer:
                            minType = 6;
                            maxType = 10;
                            break;
                        case (ushort)EquipmentUIType.Rider:
                            minType = 11;
                            maxType = 15;
                            break;
                        case (ushort)EquipmentUIType.Archer:
                            minType = 16;
                            maxType = 20;
                            break;
                        case (ushort)EquipmentUIType.Magiciant:
                            minType = 21;
                            maxType = 25;
                            break;
                        case (ushort)EquipmentUIType.Sapper:
                            minType = 26;
                            maxType = 30;
                            break;
                        case (ushort)EquipmentUIType.Bomber:
                            minType = 31;
                            maxType = 35;
                            break;
                        case (ushort)EquipmentUIType.Legend:
                            minType = 36;
                            maxType = 42;
                            break;
                    }
                    for (int idx = minType; idx <= maxType; idx++)
                    {
                        // The wear button stays only when some troop in the range has a positive
                        // quantity or is opened in the tech tree. The first hit ends the scan.
                        if (Main.SaveData.TroopS.Quant[idx] > 0 || Main.SaveData.Tech_Tree.Opened(idx))
                        {
                            this.Btn_Wear.gameObject.SetActive(true);
                            hideWearBtn = false;
                            break;
                        }
                    }
                    if (hideWearBtn)
                    {
                        this.Btn_Wear.gameObject.SetActive(false);
                    }
                }
                break;
            case TabType.Material:
                SwitchEquUi_PlusArmor(false);
                // With nothing selected, the merge button stays visible but greyed to 165 of 255
                // and the merge tip shows. With a selection, the merge button shows only when
                // merge recipes use the item as a base, turns white, and can light up; the source
                // button shows when a recipe produces the item.
                if (LastSelectEqiItemID <= 0)
                {
                    this.Btn_Merge.gameObject.SetActive(true);
                    this.Sprite_BtnMergeBG.color = new Color(165.0f, 165.0f, 165.0f, 255.0f) / 255.0f;
                    this.Btn_Source.gameObject.SetActive(false);
                    GlobalFunction.SetActiveCarefully(this.Lbl_MergeTip.gameObject, true);
                    if (this.BtnMergeLight != null)
                    {
                        this.BtnMergeLight.Destroy();
                    }
                }
                else
                {
                    this.Btn_Merge.gameObject.SetActive(Main.TableManager.GetMergeMaterialByBaseID(LastSelectEqiItemID).Count > 0);
                    this.Sprite_BtnMergeBG.color = Color.white;
                    if (this.BtnMergeLight != null)
                    {
                        this.BtnMergeLight.Destroy();
                    }
                    if (oldItem != null)
                    {
                        // oldItem is the newly selected cell here. Its red mark, set when
                        // LoadeMaterialItems found CanMerge true, decides whether the merge light
                        // is created.
                        this.SwitchMergeLight(oldItem.RedMarkBG.gameObject.activeInHierarchy);
                    }
                    this.Btn_Source.gameObject.SetActive((Main.TableManager.GetMergeMaterialByResultID(LastSelectEqiItemID) > 0));
                    GlobalFunction.SetActiveCarefully(this.Lbl_MergeTip.gameObject, false);
                    // Placement: when both buttons are visible, source takes the left slot and
                    // merge the right. A single visible button takes the right slot.
                    if (this.Btn_Merge.gameObject.activeInHierarchy && this.Btn_Source.gameObject.activeInHierarchy)
                    {
                        this.Btn_Source.transform.localPosition = this.LeftEqiBtnPos;
                        this.Btn_Merge.transform.localPosition = this.RightEqiBtnPos;
                    }
                    else if (this.Btn_Merge.gameObject.activeInHierarchy)
                    {
                        this.Btn_Merge.transform.localPosition = this.RightEqiBtnPos;
                    }
                    else if (this.Btn_Source.gameObject.activeInHierarchy)
                    {
                        this.Btn_Source.transform.localPosition = this.RightEqiBtnPos;
                    }
                }
                break;
            case TabType.Fragment:
                SwitchEquUi_PlusArmor(false);
                // The compose button appears for any selected fragment. The held amount is checked
                // only when it is clicked.
                this.Btn_Compose.gameObject.SetActive(LastSelectEqiItemID > 0);
                break;
        }

        // A row named Unknown clears every detail label. Otherwise the per-tab block below fills
        // the labels.
        ItemData tmptmpItemData = Main.TableManager.GetItemData(LastSelectEqiItemID);
        if (tmptmpItemData.Name == "Unknown")
        {
            Lbl_EquipName.text = string.Empty;
            Lbl_EquipDropFrom.text = string.Empty;
            Lbl_EquipUi_PlusArmor1.text = string.Empty;
            Lbl_EquipUi_PlusArmor2.text = string.Empty;
            Lbl_EquipUi_PlusArmorDesr.text = string.Empty;
        }
        else
        {
            switch (CurrentTab)
            {
                case TabType.Equipment:
                    if (Main.SaveData.Equipment.IsEverGain(tmptmpItemData.ID))
                    {
                        GlobalFunction.SetSprite_and_Value_For_Equipment(tmptmpItemData, Lbl_EquipName,
                            Sprite_EquUi_PlusArmor1, Sprite_EquUi_PA_Arrow1,
                            Sprite_EquUi_PlusArmor2, Sprite_EquUi_PlusArmor3, Sprite_EquUi_PA_Arrow2, Sprite_EquUi_PlusArmor4,
                            Lbl_EquipUi_PlusArmor1, Lbl_EquipUi_PlusArmor2, Lbl_EquipUi_PlusArmorDesr);
                    }
                    break;
                case TabType.Material:
                    // The material tab fills the bonus details only for items the equipment save
                    // reports a positive count of.
                    if (Main.SaveData.Equipment.GetEquipNumsByID(tmptmpItemData.ID) > 0)
                    {
                        GlobalFunction.SetSprite_and_Value_For_Equipment(tmptmpItemData, Lbl_EquipName,
                            Sprite_EquUi_PlusArmor1, Sprite_EquUi_PA_Arrow1,
                            Sprite_EquUi_PlusArmor2, Sprite_EquUi_PlusArmor3, Sprite_EquUi_PA_Arrow2, Sprite_EquUi_PlusArmor4,
                            Lbl_EquipUi_PlusArmor1, Lbl_EquipUi_PlusArmor2, Lbl_EquipUi_PlusArmorDesr);
                    }
                    break;
                case TabType.Fragment:
                    // The fragment tab shows the name only when the selected ID has a cached cell.
                    if (_eqiItems.TryGetValue(LastSelectEqiItemID, out oldItem))
                    {
                        Lbl_EquipName.text = tmptmpItemData.Name;
                    }
                    break;
            }
            // Picks the description position from DamageDesrPosAy by how many of the two main
            // bonus sprites are active after the fill above.
            if (this.Sprite_EquUi_PlusArmor1.gameObject.activeInHierarchy == false && this.Sprite_EquUi_PlusArmor3.gameObject.activeInHierarchy == false)
            {
                this.Lbl_EquipUi_PlusArmorDesr.transform.localPosition = DamageDesrPosAy[0];
            }
            else if (this.Sprite_EquUi_PlusArmor1.gameObject.activeInHierarchy == false || this.Sprite_EquUi_PlusArmor3.gameObject.activeInHierarchy == false)
            {
                this.Lbl_EquipUi_PlusArmorDesr.transform.localPosition = DamageDesrPosAy[1];
            }
            else
            {
                this.Lbl_EquipUi_PlusArmorDesr.transform.localPosition = DamageDesrPosAy[2];
            }
            Lbl_EquipDropFrom.text = tmptmpItemData.Description;
            // Outside the equipment tab the bonus sprites and labels are cleared again, so
            // material and fragment selections end up showing only the name and description.
            switch (CurrentTab)
            {
                case TabType.Equipment:
                    break;
                default:
                    this.Sprite_EquUi_PlusArmor1.gameObject.SetActive(false);
                    this.Sprite_EquUi_PA_Arrow1.gameObject.SetActive(false);
                    this.Sprite_EquUi_PlusArmor2.gameObject.SetActive(false);
                    this.Sprite_EquUi_PlusArmor2.gameObject.SetActive(false);
                    this.Sprite_EquUi_PlusArmor3.gameObject.SetActive(false);
                    this.Sprite_EquUi_PA_Arrow2.gameObject.SetActive(false);
                    this.Sprite_EquUi_PlusArmor4.gameObject.SetActive(false);
                    Lbl_EquipUi_PlusArmor1.text = string.Empty;
                    Lbl_EquipUi_PlusArmor2.text = string.Empty;
                    Lbl_EquipUi_PlusArmorDesr.text = string.Empty;
                    break;
            }
        }
    }

    /// <summary>
    /// Destroys any existing light first, so at most one is kept. True then creates a new light on
    /// the merge button background and moves its particle object by -3 on local z.
    /// </summary>
    public void SwitchMergeLight(bool bVal)
    {
        if (this.BtnMergeLight != null) { this.BtnMergeLight.Destroy(); }
        if (bVal != true)
        {
            return;
        }
        this.BtnMergeLight = Main.RenderManager.ShowUILightObject(60, 0, this.Sprite_BtnMergeBG.cachedGameObject, this.Sprite_BtnMergeBG.transform.position, this.Sprite_BtnMergeBG.transform.position, 0);
        this.BtnMergeLight.ParticleObj.transform.localPosition += new Vector3(0.0f, 0.0f, -3.0f);
    }

    /// <summary>
    /// Selects the clicked summon cell and reloads the recipe panel for it.
    /// </summary>
    void OnSummonBtnClick(ItemData tmpItemData)
    {
        this.LastSelectSummonEqiItemID = tmpItemData.ID;
        LoadSelectSummonItem(LastSelectSummonEqiItemID);
    }

    /// <summary>
    /// Builds the equipment grid from the save array, where index i stands for item ID 701 + i.
    /// Each valid item whose troop matches the filter gets a cell. Items never gained get a
    /// question-mark style icon with no stars, and gained items get stars and an icon. Gained items
    /// are counted per troop into EquipDataAy even when filtered out, so RefreshTroopType can grey
    /// troops with none.
    /// </summary>
    private void LoadeEquipmentItems()
    {
        __EqiItem cellItem;
        bool isEmptyHint = true;
        // Hides cached cells whose key does not resolve to a Species 12 row, such as cells left
        // from the fragment tab.
        foreach (var tmpEqiItem in _eqiItems)
        {
            if (Main.TableManager.GetItemData((ushort)tmpEqiItem.Key).Species != 12)
            {
                tmpEqiItem.Value.Root.SetActive(false);
            }
        }

        for (int i = 0; i < Main.SaveData.Equipment.ItemAy.Length; i++)
        {
            ItemData tmpItemData = Main.TableManager.GetItemData((ushort)(i + 701));
            if (tmpItemData.Name == "Unknown")
            {
                continue;
            }
            if (tmpItemData.ID == 0)
            {
                continue;
            }
            int tmpBelongSquadID = tmpItemData.Parm2;
            if (Main.SaveData.Equipment.IsEverGain(tmpItemData.ID))
            {
                // Parm2 is used directly as an index, so every equipment row's Parm2 must be in
                // the range 0 to 9.
                EquipDataAy[tmpBelongSquadID]++;
            }
            if (CurEqiUISelect != EquipmentUIType.All && CurEqiUISelect != (EquipmentUIType)tmpBelongSquadID)
            {
                //Remove Item Not Selet.
                if (_eqiItems.TryGetValue(tmpItemData.ID, out cellItem))
                {
                    cellItem.Root.SetActive(false);
                }
                continue;
            }
            if (!_eqiItems.TryGetValue(tmpItemData.ID, out cellItem))
            {
                GameObject cell = UnityEngine.Object.Instantiate(this.CellBtn_EquipDragPanelContents.gameObject) as GameObject;
                cell.name = this.ToEqiCellName(tmpItemData.ID);
                cell.transform.parent = this.Grid_EquipList.transform;
                cell.transform.localPosition = Vector3.zero;
                cell.transform.localScale = Vector3.one;
                cellItem = new __EqiItem(cell, tmpItemData.ID);
                _eqiItems.Add(tmpItemData.ID, cellItem);
            }
            // Stops a pulse left over from the fragment tab before the cell is shown as equipment.
            if (cellItem.cellButtonTweenScale != null)
            {
                cellItem.cellButtonTweenScale.enabled = false;
            }
            cellItem.Root.SetActive(true);
            // Removing the handler before adding it keeps exactly one subscription, however many
            // times the cell is reloaded.
            cellItem.EquipBtnClick -= new EquipEventHandler(OnEquipBtnClick);
            cellItem.EquipBtnClick += new EquipEventHandler(OnEquipBtnClick);
            cellItem.cellButtonDelegate.Tag = 0;
            cellItem.itemNum.text = string.Empty;
            cellItem.itemIconBG2.atlas = null;
            cellItem.RedMarkNums.text = string.Empty;
            GlobalFunction.SetActiveCarefully(cellItem.RedMarkBG.gameObject, false);
            if (!Main.SaveData.Equipment.IsEverGain(tmpItemData.ID))
            {
                cellItem.itemIcon.atlas = null;
                GlobalFunction.SetQMarkECAndBG(tmpItemData.ID, cellItem.itemIconBG, cellItem.Q_Mark);
                cellItem.itemStar1.atlas = null;
                cellItem.itemStar2.atlas = null;
                cellItem.itemStar3.atlas = null;
            }
            else
            {
                GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, true, cellItem.itemStar1, cellItem.itemStar2, cellItem.itemStar3, cellItem.itemIcon, cellItem.itemIconBG,
                cellItem.itemNum);
                cellItem.itemIconBGCenter.gameObject.SetActive(true);
                cellItem.Q_Mark.gameObject.SetActive(false);

            }
            // Passing this ID restores the cell's button scale without playing its release
            // animation. The call also clears LastSelectEqiItemID and the merge light.
            ResetSeltObj(tmpItemData.ID);
            isEmptyHint = false;
        }
        this.EmptyHint.cachedGameObject.SetActive(isEmptyHint);
        // A sorted grid orders cells by object name, which ToEqiCellName builds from the item ID.
        this.Grid_EquipList.sorted = true;
        this.Grid_EquipList.Reposition();
        Pnl_EquipListDraggable.ResetPosition();
    }

    /// <summary>
    /// Works like LoadeEquipmentItems but lists only equipment the player holds and shows the held
    /// count. Each cell whose item CanMerge accepts gets a red mark of 1. Mergeable items are also
    /// counted per troop into a local array that replaces the filter badges, while EquipDataAy
    /// counts held items per troop for RefreshTroopType.
    /// </summary>
    private void LoadeMaterialItems()
    {
        __EqiItem cellItem;
        bool isEmptyHint = true;
        int[] tmpDataAy = new int[(int)EquipmentUIType.Legend + 1];
        foreach (var tmpEqiItem in _eqiItems)
        {
            if (Main.TableManager.GetItemData((ushort)tmpEqiItem.Key).Species != 12)
            {
                tmpEqiItem.Value.Root.SetActive(false);
            }
        }

        for (int i = 0; i < Main.SaveData.Equipment.ItemAy.Length; i++)
        {
            ItemData tmpItemData = Main.TableManager.GetItemData((ushort)(i + 701));
            if (tmpItemData.Name == "Unknown")
            {
                continue;
            }
            if (tmpItemData.ID == 0)
            {
                continue;
            }
            // Items the player no longer holds are hidden, not removed, so their cells are reused
            // when the count rises again.
            if (GlobalFunction.GetItemNums(tmpItemData.ID) <= 0)
            {
                if (_eqiItems.TryGetValue(tmpItemData.ID, out cellItem))
                {
                    cellItem.Root.SetActive(false);
                }
                continue;
            }
            bool bShowReMark = CanMerge(tmpItemData.ID);
            if (bShowReMark)
            {
                // Counted before the filter check, so the badges also cover troops that are not
                // currently listed.
                tmpDataAy[(int)tmpItemData.Parm2]++;
            }
            int tmpBelongSquadID = tmpItemData.Parm2;
            EquipDataAy[tmpBelongSquadID]++;
            if (CurEqiUISelect != EquipmentUIType.All && CurEqiUISelect != (EquipmentUIType)tmpBelongSquadID)
            {
                //Remove Item Not Selet.
                if (_eqiItems.TryGetValue(tmpItemData.ID, out cellItem))
                {
                    cellItem.Root.SetActive(false);
                }
                continue;
            }
            if (!_eqiItems.TryGetValue(tmpItemData.ID, out cellItem))
            {
                GameObject cell = UnityEngine.Object.Instantiate(this.CellBtn_EquipDragPanelContents.gameObject) as GameObject;
                cell.name = this.ToEqiCellName(tmpItemData.ID);
                cell.transform.parent = this.Grid_EquipList.transform;
                cell.transform.localPosition = Vector3.zero;
                cell.transform.localScale = Vector3.one;
                cellItem = new __EqiItem(cell, tmpItemData.ID);
                _eqiItems.Add(tmpItemData.ID, cellItem);
            }

            if (cellItem.cellButtonTweenScale != null)
            {
                cellItem.cellButtonTweenScale.enabled = false;
            }
            cellItem.Root.SetActive(true);
            cellItem.EquipBtnClick -= new EquipEventHandler(OnEquipBtnClick);
            cellItem.EquipBtnClick += new EquipEventHandler(OnEquipBtnClick);
            cellItem.cellButtonDelegate.Tag = 0;
            cellItem.itemNum.text = GlobalFunction.GetItemNums(tmpItemData.ID).ToString();
            GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, true, cellItem.itemStar1, cellItem.itemStar2, cellItem.itemStar3, cellItem.itemIcon, cellItem.itemIconBG,
                cellItem.itemNum);
            cellItem.itemIconBGCenter.gameObject.SetActive(true);
            cellItem.itemIconBG2.atlas = null;
            cellItem.Q_Mark.gameObject.SetActive(false);
            // This red mark is what OnEquipBtnClick reads to decide on the merge light when the
            // cell is selected.
            if (bShowReMark)
            {//1--use merge
                if (_eqiItems.TryGetValue(tmpItemData.ID, out cellItem))
                {
                    cellItem.RedMarkNums.text = "1";
                    GlobalFunction.SetActiveCarefully(cellItem.RedMarkBG.gameObject, true);
                }
            }
            else
            {
                if (_eqiItems.TryGetValue(tmpItemData.ID, out cellItem))
                {
                    cellItem.RedMarkNums.text = string.Empty;
                    GlobalFunction.SetActiveCarefully(cellItem.RedMarkBG.gameObject, false);
                }
            }
            ResetSeltObj(tmpItemData.ID);
            isEmptyHint = false;
        }

        // Overwrites each troop badge with the mergeable count. A troop with none gets an empty
        // label and a hidden badge.
        UILabel updateEqiMailLabel = null;
        UISprite updateEqiMailBG = null;
        for (int i = 0; i < tmpDataAy.Length; i++)
        {
            updateEqiMailLabel = null;
            updateEqiMailBG = null;
            switch ((EquipmentUIType)i)
            {
                case EquipmentUIType.Sword:
                    updateEqiMailLabel = this.Lbl_ST_MailLabel;
                    updateEqiMailBG = this.Sprite_ST_MailBG;
                    break;
                case EquipmentUIType.Lancer:
                    updateEqiMailLabel = this.Lbl_LT_MailLabel;
                    updateEqiMailBG = this.Sprite_LT_MailBG;
                    break;
                case EquipmentUIType.Rider:
                    updateEqiMailLabel = this.Lbl_RT_MailLabel;
                    updateEqiMailBG = this.Sprite_RT_MailBG;
                    break;
                case EquipmentUIType.Archer:
                    updateEqiMailLabel = this.Lbl_AT_MailLabel;
                    updateEqiMailBG = this.Sprite_AT_MailBG;
                    break;
                case EquipmentUIType.Magiciant:
                    updateEqiMailLabel = this.Lbl_MT_MailLabel;
                    updateEqiMailBG = this.Sprite_MT_MailBG;
                    break;
                case EquipmentUIType.Sapper:
                    updateEqiMailLabel = this.Lbl_SaT_MailLabel;
                    updateEqiMailBG = this.Sprite_SaT_MailBG;
                    break;
                case EquipmentUIType.Bomber:
                    updateEqiMailLabel = this.Lbl_BT_MailLabel;
                    updateEqiMailBG = this.Sprite_BT_MailBG;
                    break;
                case EquipmentUIType.Legend:
                    updateEqiMailLabel = this.Lbl_LeT_MailLabel;
                    updateEqiMailBG = this.Sprite_LeT_MailBG;
                    break;
            }
            if (updateEqiMailLabel == null) continue;
            if (tmpDataAy[i] <= 0)
            {
                updateEqiMailLabel.text = string.Empty;
            }
            else
            {
                updateEqiMailLabel.text = tmpDataAy[i].ToString();
            }
            updateEqiMailBG.gameObject.SetActive(tmpDataAy[i] > 0);
            GlobalFunction.SetSprite(updateEqiMailBG, GLOBALCONST.EQUIPMENT_REDLBL_BG);
        }

        this.EmptyHint.cachedGameObject.SetActive(isEmptyHint);
        this.Grid_EquipList.sorted = true;
        this.Grid_EquipList.Reposition();
        Pnl_EquipListDraggable.ResetPosition();
    }

    /// <summary>
    /// Lists fragments (IDs 200 to 298, Species 14) the player holds, with the held count and a
    /// debris-style background, after hiding cached cells of other species. Fragment cells never
    /// show the red mark or the center background. Cells holding 30 or more pulse in a ping-pong
    /// tween between 80% and 90% of the button scale at double speed; a drop below 30 disables the
    /// tween.
    /// </summary>
    private void LoadeFragmentItems()
    {
        __EqiItem cellItem;
        bool isEmptyHint = true;
        foreach (var tmpEqiItem in _eqiItems)
        {
            if (Main.TableManager.GetItemData((ushort)tmpEqiItem.Key).Species != 14)
            {
                tmpEqiItem.Value.Root.SetActive(false);
            }
        }
        for (ushort i = 200; i < 299; i++)
        {
            ItemData tmpItemData = Main.TableManager.GetItemData(i);
            if (tmpItemData.Name == "Unknown")
            {
                continue;
            }
            if (tmpItemData.ID == 0)
            {
                continue;
            }
            if (tmpItemData.Species != 14)
            {
                continue;
            }
            if (GlobalFunction.GetItemNums(tmpItemData.ID) <= 0)
            {
                if (_eqiItems.TryGetValue(tmpItemData.ID, out cellItem))
                {
                    cellItem.Root.SetActive(false);
                }
                continue;
            }
            if (!_eqiItems.TryGetValue(tmpItemData.ID, out cellItem))
            {
                GameObject cell = UnityEngine.Object.Instantiate(this.CellBtn_EquipDragPanelContents.gameObject) as GameObject;
                cell.name = this.ToEqiCellName(tmpItemData.ID);
                cell.transform.parent = this.Grid_EquipList.transform;
                cell.transform.localPosition = Vector3.zero;
                cell.transform.localScale = Vector3.one;
                cellItem = new __EqiItem(cell, tmpItemData.ID);
                _eqiItems.Add(tmpItemData.ID, cellItem);
            }
            cellItem.Root.SetActive(true);
            cellItem.EquipBtnClick -= new EquipEventHandler(OnEquipBtnClick);
            cellItem.EquipBtnClick += new EquipEventHandler(OnEquipBtnClick);
            cellItem.cellButtonDelegate.Tag = 0;
            cellItem.itemNum.text = GlobalFunction.GetItemNums(tmpItemData.ID).ToString();
            GlobalFunction.SetSprite(cellItem.itemIcon, tmpItemData.IconName);
            GlobalFunction.SetSprite_and_Value_For_Debris(tmpItemData, null, null, cellItem.itemIconBG, cellItem.itemIconBG2, null, null);
            cellItem.RedMarkNums.text = string.Empty;
            GlobalFunction.SetActiveCarefully(cellItem.RedMarkBG.gameObject, false);
            cellItem.itemIconBGCenter.gameObject.SetActive(false);
            cellItem.Q_Mark.gameObject.SetActive(false);
            ResetSeltObj(tmpItemData.ID);
            isEmptyHint = false;
            //Show Scale Tween Effect When numbers up to 30
            if (GlobalFunction.GetItemNums((ushort)cellItem.ItemID) >= 30)
            {
                if (cellItem.cellButtonTweenScale == null)
                {
                    // The tween is created once per cell, so its 0.8 and 0.9 targets stay relative
                    // to the button scale at that moment. Later loads reset and re-enable the same
                    // tween.
                    cellItem.cellButtonTweenScale = GlobalFunction.SetTweenScale(cellItem.cellButton.gameObject, UITweener.Style.PingPong, UITweener.Method.Linear, 1.0f,
                        cellItem.cellButton.transform.localScale * 0.8f, cellItem.cellButton.transform.localScale * 0.9f);
                    cellItem.cellButtonTweenScale.playSpeed = 2.0f;
                }
                else
                {
                    cellItem.cellButtonTweenScale.Reset();
                    cellItem.cellButtonTweenScale.enabled = true;
                }
            }
            else if (cellItem.cellButtonTweenScale != null)
            {
                cellItem.cellButtonTweenScale.enabled = false;
            }
        }
        this.EmptyHint.cachedGameObject.SetActive(isEmptyHint);
        this.Grid_EquipList.sorted = true;
        this.Grid_EquipList.Reposition();
        Pnl_EquipListDraggable.ResetPosition();
    }

    /// <summary>
    /// Lists every result item ID from 701 to 1000 that has a summon recipe, affordable or not, and
    /// defaults the summon selection to the first one found. Gained items get their button at z
    /// -1.0 and the rest at -0.5. ResetSeltObj moves a matching cell back to z 0. This method never
    /// hides cells.
    /// </summary>
    private void LoadSummonItems()
    {
        __SummonItem cellItem;
        bool isEmptyHint = true;
        for (ushort i = 701; i < 1001; i++)
        {
            ushort tmpMergeDataIdx = Main.TableManager.GetSummonMaterialByResultID(i);

            // A recipe index of 0 means no recipe produces this ID.
            if (tmpMergeDataIdx == 0) continue;
            ItemData tmpItemData = Main.TableManager.GetItemData(i);
            if (tmpItemData.ID <= 0)
            {
                continue;
            }
            // Defaulting to the lowest ID with a recipe lets LoadUI fill the recipe panel on the
            // first visit, since it loads the panel after RefreshUI.
            if (LastSelectSummonEqiItemID == 0)
            {
                LastSelectSummonEqiItemID = tmpItemData.ID;
            }
            if (!_SummonItems.TryGetValue(tmpItemData.ID, out cellItem))
            {
                GameObject cell = UnityEngine.Object.Instantiate(this.CellBtnSummonDragPanelContents.gameObject) as GameObject;
                cell.name = this.ToSummonCellName(tmpItemData.ID);
                cell.transform.parent = this.Grid_SummonList.transform;
                cell.transform.localPosition = Vector3.zero;
                cell.transform.localScale = Vector3.one;
                cellItem = new __SummonItem(cell, tmpItemData.ID);
                _SummonItems.Add(tmpItemData.ID, cellItem);
            }
            // The z offset is written back while x and y stay as they were.
            float ZPos = -0.5f;
            if (Main.SaveData.Equipment.IsEverGain(tmpItemData.ID))
            {
                ZPos = -1.0F;
            }
            cellItem.cellButton.transform.localPosition = new Vector3(cellItem.cellButton.transform.localPosition.x, cellItem.cellButton.transform.localPosition.y, ZPos);
            cellItem.Root.SetActive(true);
            cellItem.CellBtnClick -= new SummonEventHandler(OnSummonBtnClick);
            cellItem.CellBtnClick += new SummonEventHandler(OnSummonBtnClick);
            GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, true, cellItem.itemStar1, cellItem.itemStar2, cellItem.itemStar3, cellItem.itemIcon, cellItem.itemIconBG, null);
            isEmptyHint = false;
        }
        this.EmptyHint.cachedGameObject.SetActive(isEmptyHint);
        this.Grid_SummonList.sorted = true;
        this.Grid_SummonList.Reposition();
        Pnl_SummonListDraggable.ResetPosition();
    }

    /// <summary>
    /// A click on a recipe material slot opens the dialog with ShowGameUI(60, false) in Source
    /// mode, with the slot's material ID. This happens only when Tag2 is 0, meaning the player
    /// holds fewer than needed. A slot with Tag2 of 1 does nothing.
    /// </summary>
    void OnMaterialItemClick(object sender, object e)
    {
        if (sender == null)
        {
            return;
        }
        UIButtonDelegate tmpButton = sender as UIButtonDelegate;
        if (tmpButton == null)
        {
            return;
        }
        if (tmpButton.Tag2 == 1)
        {
            return;
        }
        SelectSummonEqiItemID = (ushort)tmpButton.Tag; EqiClickType = EqiBtnClickType.Source;
        Main.UIManager.ShowGameUI(60, false);
    }

    /// <summary>
    /// Fills the summon panel for one result item: header icon, stars and bonus widgets, then each
    /// of the six material slots with a name, a have/need label, a state that depends on
    /// sufficiency, and the Tag and Tag2 read by OnMaterialItemClick. bNeedMergeRes is reset to 0
    /// first. The method returns early, leaving the panel as it was, when the ID, the row or the
    /// recipe index is 0.
    /// </summary>
    public void LoadSelectSummonItem(ushort aSelectEqiItemID)
    {
        bNeedMergeRes = 0;
        int needNum, HasNum;
        ItemData tmpItemData = Main.TableManager.GetItemData(aSelectEqiItemID);
        if (aSelectEqiItemID <= 0) { return; }
        if (tmpItemData.ID <= 0) { return; }
        ushort tmpMergeDataIdx = Main.TableManager.GetSummonMaterialByResultID(aSelectEqiItemID);
        if (tmpMergeDataIdx <= 0) { return; }
        MergeData tmpData = Main.TableManager.GetMergeData(tmpMergeDataIdx);
        GlobalFunction.SetEqiStarAndBG(aSelectEqiItemID, true, Sprite_SBI_Star1, Sprite_SBI_Star2, Sprite_SBI_Star3, Sprite_SBI_Icon, Sprite_SBI_IconBG, null);
        GlobalFunction.SetSprite_and_Value_For_Equipment(tmpItemData, Lbl_SBI_Name,
            this.Sprite_SBI_PlusAT1, this.Sprite_SBI_PlusArrow1,
            this.Sprite_SBI_PlusAT2, this.Sprite_SBI_PlusAT3, this.Sprite_SBI_PlusArrow2, this.Sprite_SBI_PlusAT4,
            this.Lbl_SBI_PlusAT1, this.Lbl_SBI_PlusAT2, this.Lbl_SBI_Desr);
        tmpItemData = Main.TableManager.GetItemData(tmpData.StuffID1);
        needNum = tmpData.StuffCount1;
        HasNum = GlobalFunction.GetItemNums(tmpData.StuffID1);
        Lbl_SMI1_Name.text = tmpItemData.Name;
        // The format puts the held count first: holding 3 of a needed 5 shows 3/5.
        Lbl_SMI1_Num.text = string.Format("{1}/{0}", needNum, HasNum);
        GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, needNum <= HasNum, Sprite_SMI1_Star1, Sprite_SMI1_Star2, Sprite_SMI1_Star3, Sprite_SMI1_Icon, Sprite_SMI1_IconBG, Lbl_SMI1_Num);
        // Tag2 is 1 when the slot is satisfied and 0 when it is short.
        Sprite_SMI1_IconDelegate.Tag = tmpData.StuffID1; Sprite_SMI1_IconDelegate.Tag2 = (needNum > HasNum ? 0 : 1);

        tmpItemData = Main.TableManager.GetItemData(tmpData.StuffID2);
        needNum = tmpData.StuffCount2;
        HasNum = GlobalFunction.GetItemNums(tmpData.StuffID2);
        Lbl_SMI2_Name.text = tmpItemData.Name;
        Lbl_SMI2_Num.text = string.Format("{1}/{0}", needNum, HasNum);
        GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, needNum <= HasNum, Sprite_SMI2_Star1, Sprite_SMI2_Star2, Sprite_SMI2_Star3, Sprite_SMI2_Icon, Sprite_SMI2_IconBG, Lbl_SMI2_Num);
        Sprite_SMI2_IconDelegate.Tag = tmpData.StuffID2; Sprite_SMI2_IconDelegate.Tag2 = (needNum > HasNum ? 0 : 1);

        tmpItemData = Main.TableManager.GetItemData(tmpData.StuffID3);
        needNum = tmpData.StuffCount3;
        HasNum = GlobalFunction.GetItemNums(tmpData.StuffID3);
        Lbl_SMI3_Name.text = tmpItemData.Name;
        Lbl_SMI3_Num.text = string.Format("{1}/{0}", needNum, HasNum);
        GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, needNum <= HasNum, Sprite_SMI3_Star1, Sprite_SMI3_Star2, Sprite_SMI3_Star3, Sprite_SMI3_Icon, Sprite_SMI3_IconBG, Lbl_SMI3_Num);
        Sprite_SMI3_IconDelegate.Tag = tmpData.StuffID3; Sprite_SMI3_IconDelegate.Tag2 = (needNum > HasNum ? 0 : 1);

        tmpItemData = Main.TableManager.GetItemData(tmpData.StuffID4);
        needNum = tmpData.StuffCount4;
        HasNum = GlobalFunction.GetItemNums(tmpData.StuffID4);
        Lbl_SMI4_Name.text = tmpItemData.Name;
        Lbl_SMI4_Num.text = string.Format("{1}/{0}", needNum, HasNum);
        GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, needNum <= HasNum, Sprite_SMI4_Star1, Sprite_SMI4_Star2, Sprite_SMI4_Star3, Sprite_SMI4_Icon, Sprite_SMI4_IconBG, Lbl_SMI4_Num);
        Sprite_SMI4_IconDelegate.Tag = tmpData.StuffID4; Sprite_SMI4_IconDelegate.Tag2 = (needNum > HasNum ? 0 : 1);

        tmpItemData = Main.TableManager.GetItemData(tmpData.StuffID5);
        needNum = tmpData.StuffCount5;
        HasNum = GlobalFunction.GetItemNums(tmpData.StuffID5);
        Lbl_SMI5_Name.text = tmpItemData.Name;
        Lbl_SMI5_Num.text = string.Format("{1}/{0}", needNum, HasNum);
        GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, needNum <= HasNum, Sprite_SMI5_Star1, Sprite_SMI5_Star2, Sprite_SMI5_Star3, Sprite_SMI5_Icon, Sprite_SMI5_IconBG, Lbl_SMI5_Num);
        Sprite_SMI5_IconDelegate.Tag = tmpData.StuffID5; Sprite_SMI5_IconDelegate.Tag2 = (needNum > HasNum ? 0 : 1);

        tmpItemData = Main.TableManager.GetItemData(tmpData.StuffID6);
        needNum = tmpData.StuffCount6;
        HasNum = GlobalFunction.GetItemNums(tmpData.StuffID6);
        Lbl_SMI6_Name.text = tmpItemData.Name;
        Lbl_SMI6_Num.text = string.Format("{1}/{0}", needNum, HasNum);
        GlobalFunction.SetEqiStarAndBG(tmpItemData.ID, needNum <= HasNum, Sprite_SMI6_Star1, Sprite_SMI6_Star2, Sprite_SMI6_Star3, Sprite_SMI6_Icon, Sprite_SMI6_IconBG, Lbl_SMI6_Num);
        Sprite_SMI6_IconDelegate.Tag = tmpData.StuffID6; Sprite_SMI6_IconDelegate.Tag2 = (needNum > HasNum ? 0 : 1);

        //Material StuffID7 - Summon Cost is StuffCount7.
        tmpItemData = Main.TableManager.GetItemData(tmpData.StuffID7);
        // The button label shows the cost that CalcResCost computes from the seventh slot's ID and
        // count.
        Lbl_BtnSendSummon.text = GlobalFunction.CalcResCost(tmpData.StuffID7, tmpData.StuffCount7).ToString();
        bool isMatResOK = false;
        int needRes = GlobalFunction.CalcResCost(tmpData.StuffID7, tmpData.StuffCount7);
        // hasRes starts as Stone and becomes Food only for the Food cost IDs. For cost IDs without
        // a case, isMatResOK stays false.
        int hasRes = Main.SaveData.Stone;
        switch (tmpData.StuffID7)
        {
            case 20001:
            case 20005:
                isMatResOK = (needRes <= Main.SaveData.Food);
                hasRes = Main.SaveData.Food;
                GlobalFunction.SetSprite(this.Sprite_SummonCost, "ICON_008");
                break;
            case 20002:
            case 20006:
                isMatResOK = (needRes <= Main.SaveData.Stone);
                GlobalFunction.SetSprite(this.Sprite_SummonCost, "ICON_009");
                break;
        }
        // Shortfall example: a cost of 500 against 320 held gives bNeedMergeRes of 180 and a red
        // cost label.
        if (isMatResOK == false)
        {
            bNeedMergeRes = needRes - hasRes;
            Lbl_BtnSendSummon.color = Color.red;
        }
        else
        {
            Lbl_BtnSendSummon.color = Lbl_BtnSendSummonDColor;
        }
        //BelongsArmor - Hide Send Button.
        if (Main.SaveData.Equipment.IsEverGain(aSelectEqiItemID) == false)
        {
            // The send button shows only for items not yet gained, which matches CanSummon
            // refusing gained items.
            Btn_SendSummon.gameObject.SetActive(true);
        }
        else
        {
            Btn_SendSummon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Static check used for the summon badge and before sending a request. It is false for a zero
    /// ID, a missing row or recipe, or an item already gained. Otherwise it is true only when each
    /// of the six material slots is held in at least the needed amount. It does not check the
    /// seventh-slot resource cost; LoadSelectSummonItem and SendSummonBtn_OnClick handle that
    /// through bNeedMergeRes.
    /// </summary>
    public static bool CanSummon(ushort aSelectEqiItemID)
    {
        int needNum, HasNum;
        ItemData tmpItemData = Main.TableManager.GetItemData(aSelectEqiItemID);
        if (aSelectEqiItemID <= 0) { return false; }
        if (tmpItemData.ID <= 0) { return false; }
        ushort tmpMergeDataIdx = Main.TableManager.GetSummonMaterialByResultID(aSelectEqiItemID);
        if (tmpMergeDataIdx <= 0) { return false; }
        MergeData tmpData = Main.TableManager.GetMergeData(tmpMergeDataIdx);
        if (Main.SaveData.Equipment.IsEverGain(aSelectEqiItemID) == true)
        {
            return false;
        }
        tmpItemData = Main.TableManager.GetItemData(tmpData.StuffID1);

        needNum = tmpData.StuffCount1;
        HasNum = GlobalFunction.GetItemNums(tmpData.StuffID1);
        // Held minus needed below zero means short. Example: 4 held against 5 needed gives -1 and
        // returns false.
        if ((HasNum - needNum) < 0)
        {
            return false;
        }
        tmpItemData = Main.TableManager.GetItemData(tmpData.StuffID2);
        needNum = tmpData.StuffCount2;
        HasNum = GlobalFunction.GetItemNums(tmpData.StuffID2);
        if ((HasNum - needNum) < 0)
        {
            return false;

        }
        tmpItemData = Main.TableManager.GetItemData(tmpData.StuffID3);
        needNum = tmpData.StuffCount3;
        HasNum = GlobalFunction.GetItemNums(tmpData.StuffID3);
        if ((HasNum - needNum) < 0)
        {
            return false;
        }
        tmpItemData = Main.TableManager.GetItemData(tmpData.StuffID4);
        needNum = tmpData.StuffCount4;
        HasNum = GlobalFunction.GetItemNums(tmpData.StuffID4);
        if ((HasNum - needNum) < 0)
        {
            return false;
        }
        tmpItemData = Main.TableManager.GetItemData(tmpData.StuffID5);
        needNum = tmpData.StuffCount5;
        HasNum = GlobalFunction.GetItemNums(tmpData.StuffID5);
        if ((HasNum - needNum) < 0)
        {
            return false;
        }
        tmpItemData = Main.TableManager.GetItemData(tmpData.StuffID6);
        needNum = tmpData.StuffCount6;
        HasNum = GlobalFunction.GetItemNums(tmpData.StuffID6);
        if ((HasNum - needNum) < 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Shows or hides the six bonus sprites together, and hiding also clears the name, description
    /// and bonus labels. In both cases the source, compose and wear buttons are hidden, so callers
    /// such as OnEquipBtnClick re-show the ones they need afterwards.
    /// </summary>
    private void SwitchEquUi_PlusArmor(bool bShow)
    {
        Sprite_EquUi_PlusArmor1.gameObject.SetActive(bShow);
        Sprite_EquUi_PlusArmor2.gameObject.SetActive(bShow);
        Sprite_EquUi_PlusArmor3.gameObject.SetActive(bShow);
        Sprite_EquUi_PlusArmor4.gameObject.SetActive(bShow);
        Sprite_EquUi_PA_Arrow1.gameObject.SetActive(bShow);
        Sprite_EquUi_PA_Arrow2.gameObject.SetActive(bShow);
        if (bShow == false)
        {
            Lbl_EquipUi_PlusArmorDesr.text = string.Empty;
            Lbl_EquipDropFrom.text = string.Empty;
            Lbl_EquipName.text = string.Empty;
            Lbl_EquipUi_PlusArmor1.text = string.Empty;
            Lbl_EquipUi_PlusArmor2.text = string.Empty;
        }
        Btn_Source.gameObject.SetActive(false);
        Btn_Compose.gameObject.SetActive(false);
        Btn_Wear.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the row of troop filter buttons. RefreshUI shows it for equipment and
    /// materials and hides it for fragments.
    /// </summary>
    private void SwitchEquUi_ArmorTypeIcon(bool bShow)
    {
        Btn_AllType.gameObject.SetActive(bShow);
        Btn_SwordType.gameObject.SetActive(bShow);
        Btn_RiderType.gameObject.SetActive(bShow);
        Btn_ArcherType.gameObject.SetActive(bShow);
        Btn_MagiciantType.gameObject.SetActive(bShow);
        Btn_LancerType.gameObject.SetActive(bShow);
        Btn_SapperType.gameObject.SetActive(bShow);
        Btn_BomberType.gameObject.SetActive(bShow);
        Btn_LegendType.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each open reloads the current tab, so counts reflect save data that changed while the window
    /// was closed.
    /// </summary>
    public override void Open()
    {
        base.Open();
        LoadUI();
    }
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        LoadUI();
    }

    /// <summary>
    /// Animates the button for the current filter. True tweens it from 1 to 1.35 and false from
    /// 1.35 back to 1. The tween is enabled and rewound with Reset. The All filter has no button
    /// tween and returns without change.
    /// </summary>
    void SwitchEqiArmorBtnScale(bool IsPress)
    {
        TweenScale SelectArmorButtonObj = null;
        switch (CurEqiUISelect)
        {
            case EquipmentUIType.Sword:
                SelectArmorButtonObj = this.Btn_SwordTypeTweenScale;
                break;
            case EquipmentUIType.Rider:
                SelectArmorButtonObj = this.Btn_RiderTypeTweenScale;
                break;
            case EquipmentUIType.Archer:
                SelectArmorButtonObj = this.Btn_ArcherTypeTweenScale;
                break;
            case EquipmentUIType.Magiciant:
                SelectArmorButtonObj = this.Btn_MagiciantTypeTweenScale;
                break;
            case EquipmentUIType.Lancer:
                SelectArmorButtonObj = this.Btn_LancerTypeTweenScale;
                break;
            case EquipmentUIType.Sapper:
                SelectArmorButtonObj = this.Btn_SapperTypeTweenScale;
                break;
            case EquipmentUIType.Bomber:
                SelectArmorButtonObj = this.Btn_BomberTypeTweenScale;
                break;
            case EquipmentUIType.Legend:
                SelectArmorButtonObj = this.Btn_LegendTypeTweenScale;
                break;
        }
        if (SelectArmorButtonObj == null)
        {
            return;
        }
        if (IsPress)
        {
            SelectArmorButtonObj.enabled = true;
            SelectArmorButtonObj.from = new Vector3(1.0f, 1.0f, 1.0f);
            SelectArmorButtonObj.to = new Vector3(TroopTypeTweenScale, TroopTypeTweenScale, 1.0f);
        }
        else
        {
            SelectArmorButtonObj.enabled = true;
            SelectArmorButtonObj.from = new Vector3(TroopTypeTweenScale, TroopTypeTweenScale, 1.0f);
            SelectArmorButtonObj.to = new Vector3(1.0f, 1.0f, 1.0f);
        }
        SelectArmorButtonObj.Reset();
    }

    /// <summary>
    /// Treats the troop in the current filter as seen by zeroing its saved NewEquipNums entry and
    /// hiding its badge. With the All filter, entry 0 is zeroed and no badge changes.
    /// </summary>
    private void RefreshNewEqiRedMark()
    {
        int _selectEqiIndex = (int)CurEqiUISelect;
        Main.SaveData.Equipment.NewEquipNums[_selectEqiIndex] = 0;
        UILabel updateEqiMailLabel = null;
        UISprite updateEqiMailBG = null;
        switch ((EquipmentUIType)_selectEqiIndex)
        {
            case EquipmentUIType.Sword:
                updateEqiMailLabel = this.Lbl_ST_MailLabel;
                updateEqiMailBG = this.Sprite_ST_MailBG;
                break;
            case EquipmentUIType.Lancer:
                updateEqiMailLabel = this.Lbl_LT_MailLabel;
                updateEqiMailBG = this.Sprite_LT_MailBG;
                break;
            case EquipmentUIType.Rider:
                updateEqiMailLabel = this.Lbl_RT_MailLabel;
                updateEqiMailBG = this.Sprite_RT_MailBG;
                break;
            case EquipmentUIType.Archer:
                updateEqiMailLabel = this.Lbl_AT_MailLabel;
                updateEqiMailBG = this.Sprite_AT_MailBG;
                break;
            case EquipmentUIType.Magiciant:
                updateEqiMailLabel = this.Lbl_MT_MailLabel;
                updateEqiMailBG = this.Sprite_MT_MailBG;
                break;
            case EquipmentUIType.Sapper:
                updateEqiMailLabel = this.Lbl_SaT_MailLabel;
                updateEqiMailBG = this.Sprite_SaT_MailBG;
                break;
            case EquipmentUIType.Bomber:
                updateEqiMailLabel = this.Lbl_BT_MailLabel;
                updateEqiMailBG = this.Sprite_BT_MailBG;
                break;
            case EquipmentUIType.Legend:
                updateEqiMailLabel = this.Lbl_LeT_MailLabel;
                updateEqiMailBG = this.Sprite_LeT_MailBG;
                break;
        }
        if (updateEqiMailLabel != null)
        {
            updateEqiMailLabel.text = string.Empty;
        }
        if (updateEqiMailBG != null)
        {
            updateEqiMailBG.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Central refresh. It updates the equipment badges, clears the selection, shows the panel for
    /// CurrentTab, points the shared drag box at that panel's list, fills it through RefreshUI and
    /// sets the filter button's scale. The summon tab also reloads the recipe panel for the last
    /// summon selection.
    /// </summary>
    public void LoadUI()
    {
        RefreshItem_Equipment_Num();
        ResetSeltObj();
        switch (CurrentTab)
        {
            case TabType.Artical:
                this.ListPanel.gameObject.SetActive(true);
                this.Pnl_Equipment.gameObject.SetActive(false);
                this.Pnl_Summon.gameObject.SetActive(false);
                DragBox.draggablePanel = ListPanelDraggable;
                RefreshUI();
                break;
            case TabType.Equipment:
                Description.text = string.Empty;
                this.ListPanel.gameObject.SetActive(false);
                this.Pnl_Equipment.gameObject.SetActive(true);
                this.Pnl_Summon.gameObject.SetActive(false);
                DragBox.draggablePanel = Pnl_EquipListDraggable;
                // Count label built from the two equipment totals in save data, written as
                // first/second.
                Lbl_AllEquipNums.text = string.Format("{0}/{1}", Main.SaveData.Equipment.GetTotalType().ToString(), Main.SaveData.Equipment.GetTotalAvailType().ToString());
                GlobalFunction.SetActiveCarefully(this.Lbl_MergeTip.gameObject, false);
                this.Btn_Merge.gameObject.SetActive(false);
                SwitchEquUi_PlusArmor(false);
                GlobalFunction.SetActiveCarefully(this.Pnl_MergeMark.gameObject, false);
                RefreshUI();
                SwitchEqiArmorBtnScale(true);
                // Arms the one-time clearing of new-equipment badges on the next tab click.
                bClearAllNewEquiHint = true;
                break;
            case TabType.Material:
                Description.text = string.Empty;
                this.ListPanel.gameObject.SetActive(false);
                this.Pnl_Equipment.gameObject.SetActive(true);
                this.Pnl_Summon.gameObject.SetActive(false);
                DragBox.draggablePanel = Pnl_EquipListDraggable;
                Lbl_AllEquipNums.text = string.Format("{0}/{1}", Main.SaveData.Equipment.GetTotalType().ToString(), Main.SaveData.Equipment.GetTotalAvailType().ToString());
                GlobalFunction.SetActiveCarefully(this.Lbl_MergeTip.gameObject, true);
                this.Btn_Merge.gameObject.SetActive(true);
                this.Btn_Merge.transform.localPosition = RightEqiBtnPos;
                // The merge button starts greyed until a cell is selected, when OnEquipBtnClick
                // turns it white.
                this.Sprite_BtnMergeBG.color = new Color(165.0f, 165.0f, 165.0f, 255.0f) / 255.0f;
                SwitchEquUi_PlusArmor(false);
                GlobalFunction.SetActiveCarefully(this.Pnl_MergeMark.gameObject, true);
                RefreshUI();
                SwitchEqiArmorBtnScale(true);
                break;
            case TabType.Fragment:
                Description.text = string.Empty;
                this.ListPanel.gameObject.SetActive(false);
                this.Pnl_Equipment.gameObject.SetActive(true);
                this.Pnl_Summon.gameObject.SetActive(false);
                DragBox.draggablePanel = Pnl_EquipListDraggable;
                GlobalFunction.SetActiveCarefully(this.Lbl_MergeTip.gameObject, false);
                this.Btn_Merge.gameObject.SetActive(false);
                SwitchEquUi_PlusArmor(false);
                GlobalFunction.SetActiveCarefully(this.Pnl_MergeMark.gameObject, false);
                RefreshUI();
                SwitchEqiArmorBtnScale(true);
                break;
            case TabType.Summon:
                this.EmptyHint.cachedGameObject.SetActive(false);
                Description.text = string.Empty;
                this.ListPanel.gameObject.SetActive(false);
                this.Pnl_Equipment.gameObject.SetActive(false);
                this.Pnl_Summon.gameObject.SetActive(true);
                DragBox.draggablePanel = Pnl_SummonListDraggable;
                Lbl_AllEquipNums.text = string.Empty;
                SwitchEquUi_PlusArmor(false);
                RefreshUI();
                // Shrinks the current filter's button instead of growing it, unlike the other list
                // tabs.
                SwitchEqiArmorBtnScale(false);
                LoadSelectSummonItem(LastSelectSummonEqiItemID);
                break;
        }
    }

    /// <summary>
    /// Runs only for the equipment and material tabs. It dims each troop's background to
    /// TroopTypeGray when its EquipDataAy count is 0 and sets it to white otherwise; All and index
    /// 8 are skipped. It depends on the list loader that RefreshUI has just run to fill
    /// EquipDataAy.
    /// </summary>
    void RefreshTroopType()
    {
        switch (CurrentTab)
        {
            case TabType.Equipment:
                break;
            case TabType.Material:
                break;
            default:
                return;
        }
        UISprite updateEqiMailBG = null;
        for (int i = 0; i < EquipDataAy.Length; i++)
        {
            switch ((EquipmentUIType)i)
            {
                case EquipmentUIType.Sword:
                    updateEqiMailBG = this.Btn_ST_BG;
                    break;
                case EquipmentUIType.Lancer:
                    updateEqiMailBG = this.Btn_LT_BG;
                    break;
                case EquipmentUIType.Rider:
                    updateEqiMailBG = this.Btn_RT_BG;
                    break;
                case EquipmentUIType.Archer:
                    updateEqiMailBG = this.Btn_AT_BG;
                    break;
                case EquipmentUIType.Magiciant:
                    updateEqiMailBG = this.Btn_MT_BG;
                    break;
                case EquipmentUIType.Sapper:
                    updateEqiMailBG = this.Btn_SaT_BG;
                    break;
                case EquipmentUIType.Bomber:
                    updateEqiMailBG = this.Btn_BT_BG;
                    break;
                case EquipmentUIType.Legend:
                    updateEqiMailBG = this.Btn_LeT_BG;
                    break;
                default:
                    continue;
            }

            if (EquipDataAy[i] <= 0)
            {
                updateEqiMailBG.color = TroopTypeGray;
            }
            else
            {
                updateEqiMailBG.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Dispatches to the loader for CurrentTab, showing the troop filter row for equipment and
    /// materials and hiding it for fragments, then recolors the troop buttons.
    /// </summary>
    public void RefreshUI()
    {
        switch (CurrentTab)
        {
            case TabType.Artical:
                LoadPlayerItems();
                break;
            case TabType.Equipment:
                SwitchEquUi_ArmorTypeIcon(true);
                LoadeEquipmentItems();
                break;
            case TabType.Material:
                SwitchEquUi_ArmorTypeIcon(true);
                LoadeMaterialItems();
                break;
            case TabType.Fragment:
                SwitchEquUi_ArmorTypeIcon(false);
                LoadeFragmentItems();
                break;
            case TabType.Summon:
                LoadSummonItems();
                break;
        }
        RefreshTroopType();
    }

    /// <summary>
    /// Cell names are a prefix plus a number. Depending on the caller, the number is a grid index
    /// or an item ID.
    /// </summary>
    protected override string ToCellName(int index)
    {
        return string.Format("Item{0}", index);
    }

    protected string ToEqiCellName(int index)
    {
        return string.Format("Equip{0}", index);
    }

    protected string ToSummonCellName(int index)
    {
        return string.Format("Summon{0}", index);
    }

    /// <summary>
    /// Switches tabs. The summon tab is refused with a message box when the table has no summon
    /// results. All tabs are reset to the unselected sprite, grey label and stepped depths, then
    /// the clicked tab is raised and colored. Opening the material, fragment or summon tab marks it
    /// seen and recounts its badge, which hides it. Pending new-equipment badges are cleared before
    /// CurrentTab changes.
    /// </summary>
    void Tab_OnClick(object Sender, object e)
    {
        if (Sender == null)
        {
            return;
        }
        UIButtonDelegate tmpButton = Sender as UIButtonDelegate;
        if (tmpButton == null)
        {
            return;
        }
        if (tmpButton.Tag == (int)TabType.Summon)
        {
            if (Main.TableManager.GetSummonResultNums() <= 0)
            {
                GlobalFunction.MessageBox("提示", "沒有招募資料.");
                return;
            }
        }
        //Reset button bg
        GlobalFunction.SetSprite(Btn_Tab1_BG, "BTN_003_U");
        GlobalFunction.SetSprite(Btn_Tab2_BG, "BTN_003_U");
        GlobalFunction.SetSprite(Btn_Tab3_BG, "BTN_003_U");
        GlobalFunction.SetSprite(Btn_Tab4_BG, "BTN_003_U");
        GlobalFunction.SetSprite(Btn_Tab5_BG, "BTN_003_U");
        // Unselected tabs step down in depth from tab 1 to tab 5, so they overlap in that order.
        Btn_Tab1_BG.depth = TabBtnInitDepth - 1;
        Btn_Tab2_BG.depth = TabBtnInitDepth - 2;
        Btn_Tab3_BG.depth = TabBtnInitDepth - 3;
        Btn_Tab4_BG.depth = TabBtnInitDepth - 4;
        Btn_Tab5_BG.depth = TabBtnInitDepth - 5;
        Btn_Tab1_Label.color = Tab_LabelGray_Color;
        Btn_Tab2_Label.color = Tab_LabelGray_Color;
        Btn_Tab3_Label.color = Tab_LabelGray_Color;
        Btn_Tab4_Label.color = Tab_LabelGray_Color;
        Btn_Tab5_Label.color = Tab_LabelGray_Color;
        switch (tmpButton.Tag)
        {
            case (int)TabType.Artical:
                Btn_Tab1_Label.color = Tab_LabelDefalt_Color;
                GlobalFunction.SetSprite(Btn_Tab1_BG, "BTN_003_N");
                Btn_Tab1_BG.depth = TabBtnInitDepth + 1;
                break;
            case (int)TabType.Equipment:
                Btn_Tab2_Label.color = Tab_LabelDefalt_Color;
                GlobalFunction.SetSprite(Btn_Tab2_BG, "BTN_003_N");
                Btn_Tab2_BG.depth = TabBtnInitDepth + 1;
                Pnl_EquipList.gameObject.SetActive(true);
                break;
            case (int)TabType.Material:
                Btn_Tab3_Label.color = Tab_LabelDefalt_Color;
                GlobalFunction.SetSprite(Btn_Tab3_BG, "BTN_003_N");
                Btn_Tab3_BG.depth = TabBtnInitDepth + 1;
                // Setting the seen flag before the recount makes the refresh zero the counter and
                // hide the badge instead of scanning.
                already_See_Material = true;
                UI_PlayerInventory.RefreshItem_Material_Num();
                Pnl_EquipList.gameObject.SetActive(true);
                break;
            case (int)TabType.Fragment:
                Btn_Tab4_Label.color = Tab_LabelDefalt_Color;
                GlobalFunction.SetSprite(Btn_Tab4_BG, "BTN_003_N");
                Btn_Tab4_BG.depth = TabBtnInitDepth + 1;
                already_See_Fragment = true;
                UI_PlayerInventory.RefreshItem_Fragment_Num();
                Pnl_EquipList.gameObject.SetActive(true);
                break;
            case (int)TabType.Summon:
                Btn_Tab5_Label.color = Tab_LabelDefalt_Color;
                GlobalFunction.SetSprite(Btn_Tab5_BG, "BTN_003_N");
                Btn_Tab5_BG.depth = TabBtnInitDepth + 1;
                // Same order as the other tabs: mark seen, then recount, so the summon badge
                // hides.
                already_See_Summon = true;
                UI_PlayerInventory.RefreshItem_Summom_Num();
                break;
        }
        if (bClearAllNewEquiHint)
        {
            ClearAllNewEqiHint();
            bClearAllNewEquiHint = false;
        }
        CurrentTab = (TabType)tmpButton.Tag;
        // Still reads the old filter, since it is reset to Sword on a later line, so the
        // previously grown filter button shrinks.
        SwitchEqiArmorBtnScale(false);
        Lbl_AllEquipNums.text = string.Empty;
        CurEqiUISelect = EquipmentUIType.Sword;
        this.Btn_Wear.gameObject.SetActive(false);
        LoadUI();
    }

    /// <summary>
    /// Clears the equipment selection. With no argument it targets LastSelectEqiItemID and also
    /// plays that cell's release animation; with an ID it only restores that cell's scale. In both
    /// cases a summon cell with the same key goes back to z 0, LastSelectEqiItemID becomes 0, and
    /// the merge light is destroyed.
    /// </summary>
    void ResetSeltObj(ushort aSpecificItemID = 0)
    {
        //If sepcificID is zero set for lastSelect
        ushort selectItemID = aSpecificItemID;
        if (selectItemID == 0)
        {
            selectItemID = LastSelectEqiItemID;
        }
        if (selectItemID != 0)
        {
            __EqiItem lastSelectItem = null;
            if (_eqiItems.TryGetValue(selectItemID, out lastSelectItem))
            {
                if (aSpecificItemID == 0)
                {
                    lastSelectItem.DoTweenScale(false);
                }
                lastSelectItem.cellButton.transform.localScale = OriginalCellScale;
            }
            __SummonItem summonItem = null;
            if (_SummonItems.TryGetValue(selectItemID, out summonItem))
            {
                summonItem.cellButton.transform.localPosition = new Vector3(summonItem.cellButton.transform.localPosition.x, summonItem.cellButton.transform.localPosition.y, 0.0f);
            }
        }
        // Cleared even when no cell matched, so callers can rely on there being no selection
        // afterwards.
        LastSelectEqiItemID = 0;
        if (this.BtnMergeLight != null)
        {
            this.BtnMergeLight.Destroy();
        }
    }

    /// <summary>
    /// Changes the troop filter. A click on the active filter does nothing. Otherwise the old
    /// button shrinks, the new filter is stored, and LoadUI rebuilds the list and grows the new
    /// button.
    /// </summary>
    void TroopArmorType_OnClick(object Sender, object e)
    {
        if (Sender == null)
        {
            return;
        }
        UIButtonDelegate tmpButton = Sender as UIButtonDelegate;
        if (tmpButton == null)
        {
            return;
        }
        if ((int)this.CurEqiUISelect == tmpButton.Tag)
        {
            return;
        }
        SwitchEqiArmorBtnScale(false);
        CurEqiUISelect = (EquipmentUIType)tmpButton.Tag;
        LoadUI();
    }

    /// <summary>
    /// Requires a selection. It sets Merge mode, opens the dialog with ShowGameUI(60, false), then
    /// passes the selected row to OnEquipBtnClick; the ID matches the selection, so the selection
    /// is cleared.
    /// </summary>
    void MergeBtn_OnClick(object Sender, object e)
    {
        if (Sender == null)
        {
            return;
        }
        UIButtonDelegate tmpButton = Sender as UIButtonDelegate;
        if (tmpButton == null)
        {
            return;
        }
        if (LastSelectEqiItemID <= 0)
        {
            return;
        }
        EqiClickType = EqiBtnClickType.Merge;
        Main.UIManager.ShowGameUI(60, false);
        OnEquipBtnClick(Main.TableManager.GetItemData(LastSelectEqiItemID));
    }

    /// <summary>
    /// Works like the merge button but in Source mode, and it first sets SelectSummonEqiItemID to 0
    /// on the UI manager's inventory instance. There is no selection check here.
    /// </summary>
    void SourceBtn_OnClick(object Sender, object e)
    {
        if (Sender == null)
        {
            return;
        }
        UIButtonDelegate tmpButton = Sender as UIButtonDelegate;
        if (tmpButton == null)
        {
            return;
        }
        Main.UIManager.UIPlayerInventory.SelectSummonEqiItemID = 0;
        EqiClickType = EqiBtnClickType.Source;
        Main.UIManager.ShowGameUI(60, false);
        OnEquipBtnClick(Main.TableManager.GetItemData(LastSelectEqiItemID));

    }

    /// <summary>
    /// Composes a fragment. It requires a selection and at least N1 of parameter 233 held, showing
    /// a message box otherwise. A confirmation then shows the amount, the fragment name and the
    /// result item named by the fragment's Parm1. Only the confirm callback sends the request.
    /// </summary>
    void ComposeBtn_OnClick(object Sender, object e)
    {
        if (Sender == null)
        {
            return;
        }
        UIButtonDelegate tmpButton = Sender as UIButtonDelegate;
        if (tmpButton == null)
        {
            return;
        }
        if (LastSelectEqiItemID <= 0)
        {
            return;
        }
        int needNum = Main.TableManager.GetParm(233).N1;
        if (GlobalFunction.GetItemNums(LastSelectEqiItemID) < needNum)
        {
            GlobalFunction.MessageBox("提示", "碎片不足.");
            return;
        }
        ItemData tmpItemData = Main.TableManager.GetItemData(Main.TableManager.GetItemData(LastSelectEqiItemID).Parm1);
        string str = string.Format("你將組合 [FF0000]{0} {1}[-] 成為 [FF0000]{2}[-]. \n是否確定進行?", needNum, Main.TableManager.GetItemData(LastSelectEqiItemID).Name, tmpItemData.Name);
        // The callback reads the LastSelectEqiItemID field when it runs, not when the dialog
        // opened, so a selection change in between changes the ID sent.
        GlobalFunction.MessageBox("提示", str, delegate()
        {
            Main.NetManage.SendMsg_020_003(LastSelectEqiItemID);
        });
    }

    /// <summary>
    /// Converts a resource shortfall into a gold amount through BuildingManager. It supplies the
    /// gold figure shown in the pay-with-gold dialog.
    /// </summary>
    private int NeedCostMoney(int _Need)
    {
        return Main.BuildingManager.Translate_MetalToMoney(_Need);
    }

    /// <summary>
    /// Callback for the pay-with-gold dialog. It needs a summon selection and reads the gold cost
    /// from the dialog's boost label, logging and stopping when that label does not parse as an
    /// integer. It shows a message when gold is short, closes the dialog, checks materials with
    /// CanSummon and sends the summon request with 2 as the third argument, where the plain
    /// confirmation uses 1.
    /// </summary>
    private void Combine_By_Money()
    {
        if (LastSelectSummonEqiItemID <= 0)
        {
            GlobalFunction.MessageBox("提示", "請選擇一個目標");
            return;
        }
        int NewCost = bNeedMergeRes;
        // TryParse always writes NewCost, so the shortfall it was initialized with is discarded
        // and the label's number is what gets compared with gold.
        bool canParse = int.TryParse(Main.UIManager.UIMessageBox.Btn_Boost_Num.text, out NewCost);
        if (canParse == false)
        {
            Debug.LogError("Int32.TryParse could not parse to an int.\n");
            return;
        }
        if (Main.SaveData.Gold < NewCost)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006);
            return;
        }
        if (Main.UIManager.UIMessageBox != null)
        {
            Main.UIManager.UIMessageBox.Close();
        }
        ushort tmpMergeDataIdx = Main.TableManager.GetSummonMaterialByResultID(LastSelectSummonEqiItemID);
        MergeData tmpData = Main.TableManager.GetMergeData(tmpMergeDataIdx);
        ItemData tmpItemData = Main.TableManager.GetItemData(tmpData.ItemID);
        string str = string.Format("你將花費 [FF0000]{0} 金礦[-] 和多種素材來招募 [FF0000]{1}[-]. \n是否確定進行?", GlobalFunction.CalcResCost(tmpData.StuffID7, tmpData.StuffCount7), tmpItemData.Name);

        if (CanSummon(LastSelectSummonEqiItemID) == false)
        {
            GlobalFunction.MessageBox("提示", "物品不足");
            return;
        }
        Main.NetManage.SendMsg_020_002(1, tmpMergeDataIdx, 2);
    }

    /// <summary>
    /// Sends a summon request. It needs a selection and enough materials per CanSummon. When
    /// bNeedMergeRes is non-zero it offers the gold-for-shortfall dialog, whose confirmation goes
    /// to Combine_By_Money; otherwise it shows a confirmation with the cost and result name.
    /// bNeedMergeRes comes from the last LoadSelectSummonItem, so it reflects resources at that
    /// time.
    /// </summary>
    void SendSummonBtn_OnClick(object Sender, object e)
    {
        if (Sender == null)
        {
            return;
        }
        UIButtonDelegate tmpButton = Sender as UIButtonDelegate;
        if (tmpButton == null)
        {
            return;
        }
        if (LastSelectSummonEqiItemID <= 0)
        {
            GlobalFunction.MessageBox("提示", "請選擇一個目標");
            return;
        }
        ushort tmpMergeDataIdx = Main.TableManager.GetSummonMaterialByResultID(LastSelectSummonEqiItemID);
        MergeData tmpData = Main.TableManager.GetMergeData(tmpMergeDataIdx);
        ItemData tmpItemData = Main.TableManager.GetItemData(tmpData.ItemID);
        string str = string.Format("你將花費 [FF0000]{0} 金礦[-] 和多種素材來招募 [FF0000]{1}[-]. \n是否確定進行?", GlobalFunction.CalcResCost(tmpData.StuffID7, tmpData.StuffCount7), tmpItemData.Name);

        if (CanSummon(LastSelectSummonEqiItemID) == false)
        {
            GlobalFunction.MessageBox("提示", "物品不足");
            return;
        }

        // A non-zero shortfall takes the gold path and returns, so the plain confirmation below is
        // not shown.
        if (bNeedMergeRes != 0)
        {
            GlobalFunction.MessageBox(UI_MessageBox.BoostKind.Merge, CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UPGRADEMODE_ERROR_DIAMONDS, bNeedMergeRes.ToString(), NeedCostMoney(bNeedMergeRes).ToString(), Combine_By_Money, null);
            return;
        }
        //Command Send
        GlobalFunction.MessageBox("提示", str, delegate()
        {
            // tmpMergeDataIdx is a local captured by the callback, so the request uses the recipe
            // that was selected when the dialog opened.
            Main.NetManage.SendMsg_020_002(1, tmpMergeDataIdx, 1);
        });
    }

    /// <summary>
    /// Opens the troop window on the unit group of the selected equipment. Sword, Lancer and Rider
    /// map to Melee, Archer and Magiciant to Ranged, and Sapper and Bomber to Support; any other
    /// category, Legend included, keeps the Melee default. Nothing happens when the item was never
    /// gained or the troop UI instance is null.
    /// </summary>
    void WearBtn_OnClick(object Sender, object e)
    {
        if (Sender == null)
        {
            return;
        }
        UIButtonDelegate tmpButton = Sender as UIButtonDelegate;
        if (tmpButton == null)
        {
            return;
        }
        if (Main.SaveData.Equipment.IsEverGain(LastSelectEqiItemID) == false)
        {
            return;
        }
        EquipmentUIType SelectEqiType = (EquipmentUIType)Main.TableManager.GetItemData(LastSelectEqiItemID).Parm2;
        UI_Troop.UnitTypes LockUnitType = UI_Troop.UnitTypes.Melee;
        switch (SelectEqiType)
        {
            case EquipmentUIType.Sword:
            case EquipmentUIType.Lancer:
            case EquipmentUIType.Rider:
                LockUnitType = UI_Troop.UnitTypes.Melee;
                break;
            case EquipmentUIType.Archer:
            case EquipmentUIType.Magiciant:
                LockUnitType = UI_Troop.UnitTypes.Ranged;
                break;
            case EquipmentUIType.Sapper:
            case EquipmentUIType.Bomber:
                LockUnitType = UI_Troop.UnitTypes.Support;
                break;
        }

        if (Main.UIManager.UITroop != null)
        {
            Main.UIManager.ShowGameUI(18, true);
            Main.UIManager.UITroop.TroopTypeTab_OnClick((int)LockUnitType);
        }
    }

    /// <summary>
    /// Writes reduced counts for the recipe of LastSelectSummonEqiItemID through SetupItemNums. It
    /// removes one base item when the recipe has one and each slot's count for slots with a
    /// non-zero ID; the seventh cost slot is not touched. Example: holding 7 of slot 1 with a count
    /// of 5 leaves 2.
    /// </summary>
    public void DecMergeMaterialItem()
    {
        ushort tmpMergeDataIdx = Main.TableManager.GetSummonMaterialByResultID(LastSelectSummonEqiItemID);
        MergeData tmpData = Main.TableManager.GetMergeData(tmpMergeDataIdx);

        if (tmpData.BaseItemID > 0)
        {
            GlobalFunction.SetupItemNums(tmpData.BaseItemID, GlobalFunction.GetItemNums(tmpData.BaseItemID) - 1);
        }
        if (tmpData.StuffID1 > 0)
        {
            GlobalFunction.SetupItemNums(tmpData.StuffID1, GlobalFunction.GetItemNums(tmpData.StuffID1) - tmpData.StuffCount1);
        }
        if (tmpData.StuffID2 > 0)
        {
            GlobalFunction.SetupItemNums(tmpData.StuffID2, GlobalFunction.GetItemNums(tmpData.StuffID2) - tmpData.StuffCount2);
        }
        if (tmpData.StuffID3 > 0)
        {
            GlobalFunction.SetupItemNums(tmpData.StuffID3, GlobalFunction.GetItemNums(tmpData.StuffID3) - tmpData.StuffCount3);
        }
        if (tmpData.StuffID4 > 0)
        {
            GlobalFunction.SetupItemNums(tmpData.StuffID4, GlobalFunction.GetItemNums(tmpData.StuffID4) - tmpData.StuffCount4);
        }
        if (tmpData.StuffID5 > 0)
        {
            GlobalFunction.SetupItemNums(tmpData.StuffID5, GlobalFunction.GetItemNums(tmpData.StuffID5) - tmpData.StuffCount5);
        }
        if (tmpData.StuffID6 > 0)
        {
            GlobalFunction.SetupItemNums(tmpData.StuffID6, GlobalFunction.GetItemNums(tmpData.StuffID6) - tmpData.StuffCount6);
        }
    }

    /// <summary>
    /// Sets the saved quantities of item indexes 1 to 9 to zero.
    /// </summary>
    private void DebugData()
    {
        for (int i = 1; i != 10; i++)
        {
            Main.SaveData.ItemS.Quant[i] = 0;
        }
    }
}
