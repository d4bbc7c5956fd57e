/*
 * Runs a pick-one-of-three card screen. Three clones of a template card flash their backgrounds
 * until one is clicked. The clicked card then flips to show a reward tier and reveals its three
 * amounts one by one, and finally the other two cards flip to show the remaining tiers. Awake
 * links child components by GameObject name and Init builds the cards; Open computes the per-tier
 * amounts in CalcRes and sends message 003_011 with 1. A click records the card and sends the same
 * message with 2, StartRotate moves Status out of Flush, and Update steps the Status machine
 * through Work every frame.
 */
using UnityEngine;
using System;

public class UI_Retrieve : UIBase
{
    /// <summary>
    /// Steps of the screen in the order Work moves through them: Flush while the cards flash, three
    /// reveal steps for the clicked card's rank, gold and food rows, StartFR to flip the other two
    /// cards, FinalRotating while they turn, and Done, where Work does nothing.
    /// </summary>
    public enum UIStatus
    {
        Flush,
        RRankStage,
        RGoldStage,
        RFoodStage,
        StartFR,
        FinalRotating,
        Done
    }
    /// <summary>
    /// Wraps one cloned card root and finds its parts lazily: each getter looks its component up
    /// once with GlobalFunction.FetchComponent and caches it in the field. Btn comes from the root;
    /// Pnl_Cross, Pnl_Retrieve and SSprite_BG are searched under Btn's object; the labels and
    /// sprites are searched under Pnl_Retrieve. The named lookups use the static Name_ fields, so
    /// they depend on Init having stored those names first. Assigning null through a setter makes
    /// the next read look the part up again.
    /// </summary>
    private class Btn_Card
    {
        GameObject _root;
        
        
        UIButton _Btn;
        UIButtonDelegate _Btn_Delegate;
        UIPanel _Pnl_Cross;
        UIPanel _Pnl_Retrieve;
        UILabel _Lbl_Food;
        UILabel _Lbl_Gold;
        UILabel _Lbl_Rank;
        UISprite _Sprite_Crown;
        UISprite _Sprite_Gold;
        UISprite _Sprite_Rank;
        UISprite _Sprite_Food;
        UISprite _SSprite_BG;
        
        public Btn_Card(GameObject root)
        {
            this._root = root;
            
        }
        
        public GameObject Root
        {
            get
            {
                return _root;
            }
        }
        
        public UIButton Btn
        {
            get
            {
                // Every other part of the card is found relative to this button, so each lookup
                // below starts by reading this property.
                if(this._Btn == null)
                    GlobalFunction.FetchComponent<UIButton>(this.Root, ref this._Btn);
                return _Btn;
            }
            set
            {
                _Btn = value;
            }
        }
        public UIButtonDelegate Btn_Delegate
        {
            get
            {
                // Looked up on the button's own object with no name; Init sets the click handler
                // and Tag through this property.
                if(this._Btn_Delegate == null)
                    GlobalFunction.FetchComponent<UIButtonDelegate>(this.Btn.gameObject, ref this._Btn_Delegate);
                return _Btn_Delegate;
            }
            set
            {
                _Btn_Delegate = value;
            }
        }
        public UIPanel Pnl_Cross
        {
            get
            {
                if(this._Pnl_Cross == null)
                    GlobalFunction.FetchComponent<UIPanel>(this.Btn.gameObject, ref this._Pnl_Cross, UI_Retrieve.Name_Pnl_Cross);
                return _Pnl_Cross;
            }
        }
        public UIPanel Pnl_Retrieve
        {
            get
            {
                // The reward face; the labels and sprites below are searched inside it, so the
                // first read of any of them triggers this lookup too.
                if(this._Pnl_Retrieve == null)
                    GlobalFunction.FetchComponent<UIPanel>(this.Btn.gameObject, ref this._Pnl_Retrieve, UI_Retrieve.Name_Pnl_Retrieve);
                return _Pnl_Retrieve;
            }
        }
        public UILabel Lbl_Food
        {
            get
            {
                // Shows the amount from index 1 of the tier array chosen in SetResData.
                if(this._Lbl_Food == null)
                    GlobalFunction.FetchComponent<UILabel>(this.Pnl_Retrieve.gameObject, ref this._Lbl_Food, UI_Retrieve.Name_Lbl_Food);
                return _Lbl_Food;
            }
            set
            {
                _Lbl_Food = value;
            }
        }
        public UILabel Lbl_Gold
        {
            get
            {
                // Shows index 0 of the chosen tier array.
                if(this._Lbl_Gold == null)
                    GlobalFunction.FetchComponent<UILabel>(this.Pnl_Retrieve.gameObject, ref this._Lbl_Gold, UI_Retrieve.Name_Lbl_Gold);
                return _Lbl_Gold;
            }
            set
            {
                _Lbl_Gold = value;
            }
        }
        public UILabel Lbl_Rank
        {
            get
            {
                // Shows index 2 of the chosen tier array.
                if(this._Lbl_Rank == null)
                    GlobalFunction.FetchComponent<UILabel>(this.Pnl_Retrieve.gameObject, ref this._Lbl_Rank, UI_Retrieve.Name_Lbl_Rank);
                return _Lbl_Rank;
            }
            set
            {
                _Lbl_Rank = value;
            }
        }
        public UISprite Sprite_Crown
        {
            get
            {
                // Tier icon: SetResData picks its sprite, and the rotation steps switch it on
                // together with the reward face.
                if(this._Sprite_Crown == null)
                    GlobalFunction.FetchComponent<UISprite>(this.Pnl_Retrieve.gameObject, ref this._Sprite_Crown, UI_Retrieve.Name_Sprite_Crown);
                return _Sprite_Crown;
            }
            set
            {
                _Sprite_Crown = value;
            }
        }
        public UISprite Sprite_Gold
        {
            get
            {
                if(this._Sprite_Gold == null)
                    GlobalFunction.FetchComponent<UISprite>(this.Pnl_Retrieve.gameObject, ref this._Sprite_Gold, UI_Retrieve.Name_Sprite_Gold);
                return _Sprite_Gold;
            }
            set
            {
                _Sprite_Gold = value;
            }
        }
        public UISprite Sprite_Rank
        {
            get
            {
                if(this._Sprite_Rank == null)
                    GlobalFunction.FetchComponent<UISprite>(this.Pnl_Retrieve.gameObject, ref this._Sprite_Rank, UI_Retrieve.Name_Sprite_Rank);
                return _Sprite_Rank;
            }
            set
            {
                _Sprite_Rank = value;
            }
        }
        public UISprite Sprite_Food
        {
            get
            {
                if(this._Sprite_Food == null)
                    GlobalFunction.FetchComponent<UISprite>(this.Pnl_Retrieve.gameObject, ref this._Sprite_Food, UI_Retrieve.Name_Sprite_Food);
                return _Sprite_Food;
            }
            set
            {
                _Sprite_Food = value;
            }
        }
        public UISprite SSprite_BG
        {
            get
            {
                // Searched under the button rather than under Pnl_Retrieve; Flush cycles its
                // sprite and GreyScale replaces it on cards that were not picked.
                if(this._SSprite_BG == null)
                    GlobalFunction.FetchComponent<UISprite>(this.Btn.gameObject, ref this._SSprite_BG, UI_Retrieve.Name_SSprite_BG);
                return _SSprite_BG;
            }
            set
            {
                _SSprite_BG = value;
            }
        }
    }
    /// <summary>
    /// Used both as indices 0 to 2 into RotatingBtn and as the Tag value that a card's delegate
    /// reports back on click.
    /// </summary>
    public enum ButtonPos
    {
        Left,Center,Right
    }
    /// <summary>
    /// Filled by StartComponentLinks from the template card and the window. After Init the template
    /// is hidden, and only its child names are reused to find the same parts in the clones.
    /// </summary>
    public UIButton Btn;
    public UIButtonScale Btn_Scale;
    public UIButtonOffset Btn_Offset;
	public UIButtonSound Btn_Sound;
	public UIButtonDelegate Btn_Delegate;
    public UIPanel Pnl_Cross;
    public UILabel Lbl_Card;
    public UISprite Sprite_Line1;
    public UISprite Sprite_Line2;
    public UISprite Sprite_Line3;
    public UISprite Sprite_Line4;
    public UISprite Sprite_Line5;
    public UISprite Sprite_Line6;
    public UIPanel Pnl_Retrieve;
    public UILabel Lbl_Food;
    public UILabel Lbl_Gold;
    public UILabel Lbl_Rank;
    public UISprite Sprite_Crown;
    public UISprite Sprite_Gold;
    public UISprite Sprite_LineBack;
    public UISprite Sprite_Rank;
    public UISprite Sprite_Food;
    public UISprite SSprite_BG;
    public UILabel Lbl_Description;
    public UILabel Lbl_Title;
    public UISprite Sprite_TitleIcon;
    public UISlicedSprite SSprite_BBG;
    /// <summary>
    /// Click handler on the backdrop; Init wires it to OnCloseClick.
    /// </summary>
    public UIButtonDelegate SSprite_BBG_Delegate;
    public UISprite WindowPanelBG;
    public UISprite WindowPanelPar;
    /// <summary>
    /// Current step of the state machine; only StartRotate moves it out of Flush, and
    /// Set_to_Defalt_State sets it back.
    /// </summary>
    public UIStatus Status;
    /// <summary>
    /// Static, so shared by every instance. Init copies the template's child names into these
    /// fields, and Btn_Card uses them to find the matching parts inside each clone.
    /// </summary>
    protected static string Name_Lbl_Food;
    protected static string Name_Lbl_Gold;
    protected static string Name_Lbl_Rank;
    protected static string Name_Sprite_Crown;
    protected static string Name_Sprite_Gold;
    protected static string Name_Sprite_Rank;
    protected static string Name_Sprite_Food;
    protected static string Name_SSprite_BG;
    protected static string Name_Pnl_Cross;
    protected static string Name_Pnl_Retrieve;
    /// <summary>
    /// Shared deadline in Time.time seconds. Flush ticks and the clicked card's reveal steps both
    /// wait until Time.time passes it.
    /// </summary>
    private float Timer = 0f;
    /// <summary>
    /// Gap before the next flash. Work shrinks it by 0.05 on every tick, down to 0.15, so the
    /// flashing speeds up.
    /// </summary>
    private float NextCCUpdateTime = 0.5f;
    /// <summary>
    /// Length in seconds of every card flip tween.
    /// </summary>
    private float FirstRotateIdx = 0.8f;
    /// <summary>
    /// Seconds between reveal steps, and also the length of each scale-in tween.
    /// </summary>
    private float DetailRotateIdx = 0.5f;
    /// <summary>
    /// Offset into FlushColorAy for the left card; each Flush call advances it by one, wrapping at
    /// the array length.
    /// </summary>
    private int FlushSeed;
    /// <summary>
    /// Background sprite names the cards cycle through while flashing; its length is the modulus
    /// used in Flush.
    /// </summary>
    private static string[] FlushColorAy =
    {
        "BTN_001_N","BTN_008_N","BTN_023"
    };
    /// <summary>
    /// The three cloned cards, indexed by ButtonPos.
    /// </summary>
    private Btn_Card[] RotatingBtn;
    /// <summary>
    /// Position of the clicked card, taken from the delegate's Tag in Btn_OnClick; StartRotate and
    /// both rotation steps branch on it.
    /// </summary>
    private ButtonPos CliclButtonPos;
    /// <summary>
    /// Values that AddRes writes into the save data on close. A value of zero or below leaves that
    /// saved value alone.
    /// </summary>
    public int RankRefund = 0;
    public int FoodRefund = 0;
    public int GoldRefund = 0;
    /// <summary>
    /// Tier the clicked card receives in StartRotate: 1, 2 or 3, matching SetResData's types. Any
    /// other value skips the tier assignment, so the labels keep whatever text they had.
    /// </summary>
    public byte RetrieveKind = 0;
    /// <summary>
    /// Per-tier amounts written by CalcRes. Index 0 is shown on the gold label, 1 on food and 2 on
    /// rank; the silver and copper arrays below follow the same layout.
    /// </summary>
    public int[] GoldData = new int[3];
    public int[] SilverData = new int[3];
    public int[] CopperData = new int[3];
    /// <summary>
    /// Set by the first accepted click and blocks any later click until Set_to_Defalt_State clears
    /// it.
    /// </summary>
    private bool bBtnClicked = false;
    /// <summary>
    /// Background sprite name that GreyScale puts on the cards that were not picked.
    /// </summary>
    private string GreyStr = "BTN_032";
	/// <summary>
	/// Start UI Components Link
	/// </summary>
	void StartComponentLinks()
	{
		// Walks every MonoBehaviour under this object, inactive ones included, and matches on the
		// GameObject's name. All components on one object therefore reach the same case. The Btn
		// case sorts them by type, while most other cases take the result of an as-cast.
		MonoBehaviour item;
        MonoBehaviour[] list = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        int Count = list.Length;
        for (int Flag = 0; Flag < Count; Flag++)
		{
		    // The per-item try keeps one failing component from stopping the scan; the exception
		    // is logged and the loop continues with the next item.
		    try
			{
                item = list[Flag];
				switch (item.name)
		          {
        // The template card's root holds several button components, so a type test decides which
        // field each one fills.
        case "Btn":
                    if (item is UIButton)
                        Btn = item as UIButton;
                    else if (item is UIButtonScale)
                        Btn_Scale = item as UIButtonScale;
                    else if (item is UIButtonOffset)
                        Btn_Offset = item as UIButtonOffset;
                    else if (item is UIButtonSound)
                        Btn_Sound = item as UIButtonSound;
			        else if (item is UIButtonDelegate)
				        Btn_Delegate = item as UIButtonDelegate;
							break;
                    	case "Pnl_Cross":
                    	Pnl_Cross = item as UIPanel;
							break;
                    	case "Lbl_Card":
                    	Lbl_Card = item as UILabel;
							break;
                    	case "Sprite_Line1":
                    	Sprite_Line1 = item as UISprite;
							break;
                    	case "Sprite_Line2":
                    	Sprite_Line2 = item as UISprite;
							break;
                    	case "Sprite_Line3":
                    	Sprite_Line3 = item as UISprite;
							break;
                    	case "Sprite_Line4":
                    	Sprite_Line4 = item as UISprite;
							break;
                    	case "Sprite_Line5":
                    	Sprite_Line5 = item as UISprite;
							break;
                    	case "Sprite_Line6":
                    	Sprite_Line6 = item as UISprite;
							break;
                    	case "Pnl_Retrieve":
                    	Pnl_Retrieve = item as UIPanel;
							break;
                    	case "Lbl_Food":
                    	Lbl_Food = item as UILabel;
							break;
                    	case "Lbl_Gold":
                    	Lbl_Gold = item as UILabel;
							break;
                    	case "Lbl_Rank":
                    	Lbl_Rank = item as UILabel;
							break;
                    	case "Sprite_Crown":
                    	Sprite_Crown = item as UISprite;
							break;
                    	case "Sprite_Gold":
                    	Sprite_Gold = item as UISprite;
							break;
                    	case "Sprite_LineBack":
                    	Sprite_LineBack = item as UISprite;
							break;
                    	case "Sprite_Rank":
                    	Sprite_Rank = item as UISprite;
							break;
                    	case "Sprite_Food":
                    	Sprite_Food = item as UISprite;
							break;
                    	case "SSprite_BG":
                    	SSprite_BG = item as UISprite;
							break;
                    	case "Lbl_Description":
                    	Lbl_Description = item as UILabel;
							break;
                    	case "Lbl_Title":
                    	Lbl_Title = item as UILabel;
							break;
                    	case "Sprite_TitleIcon":
                    	Sprite_TitleIcon = item as UISprite;
							break;
                    	case "SSprite_BBG":
							// Only the click delegate on the backdrop object is kept.
							if (item is UIButtonDelegate)
								SSprite_BBG_Delegate = item as UIButtonDelegate;
							break;
                    	case "WindowPanelBG":
                    	WindowPanelBG = item as UISprite;
							break;
                    	case "WindowPanelPar":
                    	WindowPanelPar = item as UISprite;
							break;
			         }
		    }
		    catch(Exception E)
			{
		        Debug.LogException(E, this); 
			}
		}
	}
	/// <summary>
	/// Linking must come first, because Init clones Btn and reads the names of the linked parts.
	/// </summary>
	public void Awake()
	{ 
		StartComponentLinks();
		Init();
	}
    protected virtual void Init()
    {
        try
        {
            // Clones the template card three times into the same parent and gives each clone its
            // Tag and click handler. It then records the template's child names for the Btn_Card
            // lookups. An exception anywhere is logged and leaves the rest of the setup undone.
            RotatingBtn = new Btn_Card[3];

            GameObject obj = Instantiate(Btn.gameObject) as GameObject;
            // Assigning transform.parent keeps the world scale, so the local scale is set back to
            // one right after.
            obj.transform.parent = Btn.transform.parent;
            obj.name = "Btn_L";
            obj.transform.localScale = Vector3.one;
            this.RotatingBtn[(int)ButtonPos.Left] = new Btn_Card(obj);

            obj = Instantiate(Btn.gameObject) as GameObject;
            obj.transform.parent = Btn.transform.parent;
            obj.name = "Btn_C";
            obj.transform.localScale = Vector3.one;
            this.RotatingBtn[(int)ButtonPos.Center] = new Btn_Card(obj);

            obj = Instantiate(Btn.gameObject) as GameObject;
            obj.transform.parent = Btn.transform.parent;
            obj.name = "Btn_R";
            obj.transform.localScale = Vector3.one;
            this.RotatingBtn[(int)ButtonPos.Right] = new Btn_Card(obj);
            // The template is hidden only after all three clones exist, since a copy of an
            // inactive object starts inactive too.
            GlobalFunction.SetActiveCarefully(this.Btn.gameObject, false);

            // The cards sit 225 units apart around the centre, at the template's own height and
            // depth.
            this.RotatingBtn[(int)ButtonPos.Left].Btn.transform.localPosition = new Vector3(-225, this.Btn.transform.localPosition.y, this.Btn.transform.localPosition.z);
            this.RotatingBtn[(int)ButtonPos.Center].Btn.transform.localPosition = new Vector3(0, this.Btn.transform.localPosition.y, this.Btn.transform.localPosition.z);
            this.RotatingBtn[(int)ButtonPos.Right].Btn.transform.localPosition = new Vector3(225, this.Btn.transform.localPosition.y, this.Btn.transform.localPosition.z);

            // The Tag stores the card's ButtonPos index, which Btn_OnClick casts back to a
            // position.
            this.RotatingBtn[(int)ButtonPos.Left].Btn_Delegate.OnClick_Event = Btn_OnClick;
            this.RotatingBtn[(int)ButtonPos.Left].Btn_Delegate.Tag = (int)ButtonPos.Left;
            this.RotatingBtn[(int)ButtonPos.Center].Btn_Delegate.OnClick_Event = Btn_OnClick;
            this.RotatingBtn[(int)ButtonPos.Center].Btn_Delegate.Tag = (int)ButtonPos.Center;
            this.RotatingBtn[(int)ButtonPos.Right].Btn_Delegate.OnClick_Event = Btn_OnClick;
            this.RotatingBtn[(int)ButtonPos.Right].Btn_Delegate.Tag = (int)ButtonPos.Right;

            SSprite_BBG_Delegate.OnClick_Event = OnCloseClick;

            // These names must be stored before any Btn_Card name-based getter first runs; the
            // delegate lookups above use no name, so they can run earlier.
            Name_Lbl_Food = Lbl_Food.name;
            Name_Lbl_Gold = Lbl_Gold.name;
            Name_Lbl_Rank = Lbl_Rank.name;
            Name_Sprite_Crown = Sprite_Crown.name;
            Name_Sprite_Gold = Sprite_Gold.name;
            Name_Sprite_Rank = Sprite_Rank.name;
            Name_Sprite_Food = Sprite_Food.name;
            Name_SSprite_BG = SSprite_BG.name;
            Name_Pnl_Cross = Pnl_Cross.name;
            Name_Pnl_Retrieve = Pnl_Retrieve.name;

            // Sets a fixed title icon and fixed title and description text for this screen.
            GlobalFunction.SetSprite(Sprite_TitleIcon, "P036");
            this.Lbl_Title.text = "本日驚喜";
            this.Lbl_Description.text = "您英勇的守軍部隊，搶回部份被掠奪的物資";
        }
        catch (Exception e)
        {
            Debug.LogError(e, this);
        }
    }
    /// <summary>
    /// Backdrop click goes through Close, so its rules apply, including the refusal while Status is
    /// Flush.
    /// </summary>
    public virtual void OnCloseClick(object sender, object e)
    {
        Close();
    }
	public override void Open()
	{
        base.Open();
        // CalcRes runs on the instance held by Main.UIManager, then message 003_011 is sent with
        // 1; a card click later sends the same message with 2.
        Main.UIManager.UIRetrieve.CalcRes();
        Main.NetManage.SendMsg_003_011(1);
	}
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        // Same steps as the plain Open, for the animated overload.
        Main.UIManager.UIRetrieve.CalcRes();
        Main.NetManage.SendMsg_003_011(1);
    }
    /// <summary>
    /// Reads three event values, g, m and l, from the flags whose ids are N1, N2 and N3 of
    /// parameter 8. Each value is multiplied by a per-tier table value, divided by 100f and rounded
    /// up. Index 0 comes from g with N1, index 1 from m with N2 and index 2 from l with N3, for
    /// each of the gold, silver and copper tables.
    /// </summary>
    public void CalcRes()
    {
        int g = Main.SaveData.FlagS.GetFlagT_Info(Main.TableManager.GetParm(8).N1).EvntStatus;
        int m = Main.SaveData.FlagS.GetFlagT_Info(Main.TableManager.GetParm(8).N2).EvntStatus;
        int l = Main.SaveData.FlagS.GetFlagT_Info(Main.TableManager.GetParm(8).N3).EvntStatus;
        // Example: g = 7 with N1 = 15 gives 105 / 100 = 1.05, which Math.Ceiling stores as 2; a g
        // of 0 always gives 0.
        GoldData[0] = (int)Math.Ceiling(g * Main.TableManager.GetParm((int)EParm.BackResurceTimes_G).N1 / 100f);
        GoldData[1] = (int)Math.Ceiling(m * Main.TableManager.GetParm((int)EParm.BackResurceTimes_G).N2 / 100f);
        GoldData[2] = (int)Math.Ceiling(l * Main.TableManager.GetParm((int)EParm.BackResurceTimes_G).N3 / 100f);
        SilverData[0] = (int)Math.Ceiling(g * Main.TableManager.GetParm((int)EParm.BackResurce_S).N1 / 100f);
        SilverData[1] = (int)Math.Ceiling(m * Main.TableManager.GetParm((int)EParm.BackResurce_S).N2 / 100f);
        SilverData[2] = (int)Math.Ceiling(l * Main.TableManager.GetParm((int)EParm.BackResurce_S).N3 / 100f);
        CopperData[0] = (int)Math.Ceiling(g * Main.TableManager.GetParm((int)EParm.BackResurce_C).N1 / 100f);
        CopperData[1] = (int)Math.Ceiling(m * Main.TableManager.GetParm((int)EParm.BackResurce_C).N2 / 100f);
        CopperData[2] = (int)Math.Ceiling(l * Main.TableManager.GetParm((int)EParm.BackResurce_C).N3 / 100f);
    }
    /// <summary>
    /// While the cards are still flashing, closing is refused unless the game is restarting. In
    /// that restart case the screen is reset so that it can be shown again later. Closing applies
    /// the refunds the server gave (AddRes).
    /// </summary>
    public override void Close()
    {
        if(Status != UIStatus.Flush || Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
            AddRes();
            // On a normal close the ClickCard game page is shown. On a restart the cards are reset
            // instead, so the screen starts from the flashing state next time.
            if (Main.GameStatus != EGameStatus.ReStartGame)
                Main.UIManager.ShowGameUI(EScreenPage.ClickCard, true);
            else
                this.Set_to_Defalt_State();
        }            
    }
    /// <summary>
    /// Puts the screen back to the flashing state: clears the click lock, restarts the flash
    /// cadence at 0.5 seconds, sets Status to Flush and turns each card face down. Timer and
    /// FlushSeed keep their values.
    /// </summary>
    public void Set_to_Defalt_State()
    {
        bBtnClicked = false;
        NextCCUpdateTime = 0.5f;
        this.Status = UIStatus.Flush;
        for (int Index = 0; Index < RotatingBtn.Length; Index++)
        {
            this.initAll(RotatingBtn[Index]);
        }
    }
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        // Unlike the plain Close, this overload has no restart exception: while Status is Flush
        // the request is ignored, even when the game is restarting.
        if (Status != UIStatus.Flush)
        {
            // On a restart the plain base close is used instead of the animated one.
            if (Main.GameStatus == EGameStatus.ReStartGame)
               base.Close();
            else
               base.Close(AniPlayer);
            AddRes();
            if (Main.GameStatus != EGameStatus.ReStartGame)
                Main.UIManager.ShowGameUI(EScreenPage.ClickCard, true);
            else
                this.Set_to_Defalt_State();
        }
    }
    /// <summary>
    /// Turns one card face down and resets its rotation and colours. The TweenRotation removal
    /// covers all three roots on every call, so a full reset runs it three times. The background
    /// sprite is not touched here; Flush overwrites it on its next tick.
    /// </summary>
    private void initAll(Btn_Card btn)
    {
        btn.Pnl_Cross.cachedGameObject.SetActive(true);
        btn.Sprite_Crown.cachedGameObject.SetActive(false);
        btn.Pnl_Retrieve.cachedGameObject.SetActive(false);
        // Removes the flip tween components left on each root from the previous round.
        TweenRotation[] tweenR = this.RotatingBtn[(int)ButtonPos.Right].Root.gameObject.GetComponents<TweenRotation>();
        if (tweenR != null)
        {
            for (int i = 0; i < tweenR.Length; i++)
            {
                Destroy(tweenR[i]);
            }
        }
        tweenR = this.RotatingBtn[(int)ButtonPos.Left].Root.gameObject.GetComponents<TweenRotation>();
        if (tweenR != null)
        {
            for (int i = 0; i < tweenR.Length; i++)
            {
                Destroy(tweenR[i]);
            }
        }
        tweenR = this.RotatingBtn[(int)ButtonPos.Center].Root.gameObject.GetComponents<TweenRotation>();
        if (tweenR != null)
        {
            for (int i = 0; i < tweenR.Length; i++)
            {
                Destroy(tweenR[i]);
            }
        }
        // Setting the rotation back to identity shows the face-down side again; the white colours
        // below undo GreyScale's grey.
        btn.Btn.transform.localRotation = Quaternion.identity;
        btn.Lbl_Food.color = Color.white;
        btn.Lbl_Gold.color = Color.white;
        btn.Lbl_Rank.color = Color.white;
        btn.Sprite_Food.color = Color.white;
        btn.Sprite_Gold.color = Color.white;
        btn.Sprite_Rank.color = Color.white;
    }
    /// <summary>
    /// Overwrites each saved value with its refund field when the field is positive and differs
    /// from it. The fields are then zeroed, so a second call changes nothing. For example, Food 100
    /// with FoodRefund 130 becomes 130, while FoodRefund 0 leaves Food at 100.
    /// </summary>
    public void AddRes()
    {
        if (Main.SaveData.Points != this.RankRefund && this.RankRefund > 0)
            Main.SaveData.Points = this.RankRefund;
        if (Main.SaveData.Food != this.FoodRefund && this.FoodRefund > 0)
            Main.SaveData.Food = this.FoodRefund;
        if (Main.SaveData.Stone != this.GoldRefund && this.GoldRefund > 0)
            Main.SaveData.Stone = this.GoldRefund;
        GlobalFunction.ReFreshMainUI(false);
        this.RankRefund = 0;
        this.FoodRefund = 0;
        this.GoldRefund = 0;
    }
    /// <summary>
    /// Gives the three cards three different entries of FlushColorAy, shifted by one on each call.
    /// With FlushSeed at 0, the first call stores 1, so left, centre and right get entries 1, 2 and
    /// 0. The next call gives them 2, 0 and 1.
    /// </summary>
    public void Flush()
    {
        FlushSeed = ++FlushSeed % FlushColorAy.Length;
        int seed = FlushSeed;
        GlobalFunction.SetSprite(RotatingBtn[(int)ButtonPos.Left].SSprite_BG, FlushColorAy[seed]); seed = ++seed % FlushColorAy.Length;
        GlobalFunction.SetSprite(RotatingBtn[(int)ButtonPos.Center].SSprite_BG, FlushColorAy[seed]); seed = ++seed % FlushColorAy.Length;
        GlobalFunction.SetSprite(RotatingBtn[(int)ButtonPos.Right].SSprite_BG, FlushColorAy[seed]);
        Main.SoundManager.PlaySound(135);
    }
    /// <summary>
    /// Accepts only the first click: it records the card's position from its Tag and sends message
    /// 003_011 with 2. Status stays Flush here; only StartRotate moves it on.
    /// </summary>
    void Btn_OnClick(object Sender , object e)
    {
        if (bBtnClicked) return;
        if (Sender == null) return;
        UIButtonDelegate item = Sender as UIButtonDelegate;
        if (item == null) return;
        bBtnClicked = true;
        this.CliclButtonPos = (ButtonPos)item.Tag;
        Main.NetManage.SendMsg_003_011(2);
    }

    /// <summary>
    /// Marks a card that was not picked with grey outlined labels, grey icons and the GreyStr
    /// background; initAll sets the colours back to white.
    /// </summary>
    private void GreyScale(ref Btn_Card tmpBtn)
    {
        tmpBtn.Lbl_Food.color = Color.gray;
        tmpBtn.Lbl_Food.effectStyle = UILabel.Effect.Outline;
        tmpBtn.Lbl_Gold.color = Color.gray;
        tmpBtn.Lbl_Gold.effectStyle = UILabel.Effect.Outline;
        tmpBtn.Lbl_Rank.color = Color.gray;
        tmpBtn.Lbl_Rank.effectStyle = UILabel.Effect.Outline;
        tmpBtn.Sprite_Gold.color = Color.gray;
        tmpBtn.Sprite_Rank.color = Color.gray;
        tmpBtn.Sprite_Food.color = Color.gray;
        GlobalFunction.SetSprite(tmpBtn.SSprite_BG, GreyStr);
    }
    /// <summary>
    /// Fills a card for one tier: type 1 uses CopperData, 2 SilverData and 3 GoldData, each with
    /// its own crown sprite. Index 0 goes to the gold label, 1 to food and 2 to rank. Any other
    /// type changes nothing.
    /// </summary>
    private void SetResData(byte aType, ref Btn_Card tmpBtn)
    {
        switch (aType)
        {
            case 1: //銅
                GlobalFunction.SetSprite(tmpBtn.Sprite_Crown, "ICON_027");
                tmpBtn.Lbl_Food.text = "+" + this.CopperData[1].ToString();
                tmpBtn.Lbl_Gold.text = "+" + this.CopperData[0].ToString();
                tmpBtn.Lbl_Rank.text = "+" + this.CopperData[2].ToString();
                break;
            case 2: //銀
                GlobalFunction.SetSprite(tmpBtn.Sprite_Crown, "ICON_026");
                tmpBtn.Lbl_Food.text = "+" + this.SilverData[1].ToString();
                tmpBtn.Lbl_Gold.text = "+" + this.SilverData[0].ToString();
                tmpBtn.Lbl_Rank.text = "+" + this.SilverData[2].ToString();
                break;
            case 3: //金
                GlobalFunction.SetSprite(tmpBtn.Sprite_Crown, "ICON_025");
                tmpBtn.Lbl_Food.text = "+" + this.GoldData[1].ToString();
                tmpBtn.Lbl_Gold.text = "+" + this.GoldData[0].ToString();
                tmpBtn.Lbl_Rank.text = "+" + this.GoldData[2].ToString();
                break;
        }
    }

    /// <summary>
    /// Starts the reveal. It greys the two cards that were not clicked, starts a 180 degree turn on
    /// the clicked card's root over FirstRotateIdx seconds, and hands out tiers. Checked case by
    /// case, the clicked card always gets tier RetrieveKind, and the other two get the two
    /// remaining tiers, so each tier appears once. For example, a Center click with kind 3 gives
    /// Left 2, Center 3 and Right 1.
    /// </summary>
    public void StartRotate()
    {
        this.Status = UIStatus.RRankStage;
        Main.SoundManager.PlaySound(136);
        switch (CliclButtonPos)
        {
            case ButtonPos.Left:
                GreyScale(ref RotatingBtn[(int)ButtonPos.Center]);
                GreyScale(ref RotatingBtn[(int)ButtonPos.Right]);
                GlobalFunction.SetTweenRotation(this.RotatingBtn[(int)ButtonPos.Left].Root.gameObject, UITweener.Style.Once, UITweener.Method.Linear, FirstRotateIdx, new Vector3(0, 0, 0), new Vector3(0, 180, 0));
                switch (RetrieveKind)
                {
                    case 1:
                        SetResData(3, ref RotatingBtn[(int)ButtonPos.Right]);
                        SetResData(2, ref RotatingBtn[(int)ButtonPos.Center]);
                        SetResData(1, ref RotatingBtn[(int)ButtonPos.Left]);
                        break;
                    case 2:
                        SetResData(1, ref RotatingBtn[(int)ButtonPos.Right]);
                        SetResData(3, ref RotatingBtn[(int)ButtonPos.Center]);
                        SetResData(2, ref RotatingBtn[(int)ButtonPos.Left]);
                        break;
                    case 3:
                        SetResData(2, ref RotatingBtn[(int)ButtonPos.Right]);
                        SetResData(1, ref RotatingBtn[(int)ButtonPos.Center]);
                        SetResData(3, ref RotatingBtn[(int)ButtonPos.Left]);
                        break;
                }
                break;
            case ButtonPos.Center:
                GreyScale(ref RotatingBtn[(int)ButtonPos.Left]);
                GreyScale(ref RotatingBtn[(int)ButtonPos.Right]);
                GlobalFunction.SetTweenRotation(this.RotatingBtn[(int)ButtonPos.Center].Root.gameObject, UITweener.Style.Once, UITweener.Method.Linear, FirstRotateIdx, new Vector3(0, 0, 0), new Vector3(0, 180, 0));
                switch (RetrieveKind)
                {
                    case 1:
                        SetResData(2, ref RotatingBtn[(int)ButtonPos.Right]);
                        SetResData(1, ref RotatingBtn[(int)ButtonPos.Center]);
                        SetResData(3, ref RotatingBtn[(int)ButtonPos.Left]);
                        break;
                    case 2:
                        SetResData(3, ref RotatingBtn[(int)ButtonPos.Right]);
                        SetResData(2, ref RotatingBtn[(int)ButtonPos.Center]);
                        SetResData(1, ref RotatingBtn[(int)ButtonPos.Left]);
                        break;
                    case 3:
                        SetResData(1, ref RotatingBtn[(int)ButtonPos.Right]);
                        SetResData(3, ref RotatingBtn[(int)ButtonPos.Center]);
                        SetResData(2, ref RotatingBtn[(int)ButtonPos.Left]);
                        break;
                }
                break;
            case ButtonPos.Right:
                GreyScale(ref RotatingBtn[(int)ButtonPos.Left]);
                GreyScale(ref RotatingBtn[(int)ButtonPos.Center]);
                GlobalFunction.SetTweenRotation(this.RotatingBtn[(int)ButtonPos.Right].Root.gameObject, UITweener.Style.Once, UITweener.Method.Linear, FirstRotateIdx, new Vector3(0, 0, 0), new Vector3(0, 180, 0));
                switch (RetrieveKind)
                {
                    case 1:
                        SetResData(1, ref RotatingBtn[(int)ButtonPos.Right]);
                        SetResData(3, ref RotatingBtn[(int)ButtonPos.Center]);
                        SetResData(2, ref RotatingBtn[(int)ButtonPos.Left]);
                        break;
                    case 2:
                        SetResData(2, ref RotatingBtn[(int)ButtonPos.Right]);
                        SetResData(1, ref RotatingBtn[(int)ButtonPos.Center]);
                        SetResData(3, ref RotatingBtn[(int)ButtonPos.Left]);
                        break;
                    case 3:
                        SetResData(3, ref RotatingBtn[(int)ButtonPos.Right]);
                        SetResData(2, ref RotatingBtn[(int)ButtonPos.Center]);
                        SetResData(1, ref RotatingBtn[(int)ButtonPos.Left]);
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// Drives the clicked card once its flip has started. When it has turned far enough, the
    /// face-down panel is swapped for the reward panel. Once the turn is complete, each call made
    /// after Timer passes advances one step: reveal rank, then gold, then food, then start flips on
    /// the other two cards and hand over to FinalRotating.
    /// </summary>
    private void FirstRotating()
    {
        // Left is only a starting value; the switch replaces it with the clicked card.
        Btn_Card ReadyToRoateBtn = RotatingBtn[(int)ButtonPos.Left];
        switch (CliclButtonPos)
        {
            case ButtonPos.Left:
                ReadyToRoateBtn = RotatingBtn[(int)ButtonPos.Left];
                break;
            case ButtonPos.Center:
                ReadyToRoateBtn = RotatingBtn[(int)ButtonPos.Center];
                break;
            case ButtonPos.Right:
                ReadyToRoateBtn = RotatingBtn[(int)ButtonPos.Right];
                break;
        }
        Quaternion quat = ReadyToRoateBtn.Btn.transform.rotation;
        // The front face is swapped for the reward face once the rotation's y component drops to
        // -0.5 or below, so the swap happens partway through the flip rather than at the start.
        if (quat.y <= -0.5)
        {
            GlobalFunction.SetActiveCarefully(ReadyToRoateBtn.Pnl_Cross.gameObject, false);
            GlobalFunction.SetActiveCarefully(ReadyToRoateBtn.Pnl_Retrieve.gameObject, true);
            GlobalFunction.SetActiveCarefully(ReadyToRoateBtn.Sprite_Crown.gameObject, true);
        }
        // For a pure turn about Y, the size of the y component is the sine of half the angle. A
        // size of 0.5 is therefore reached at 60 degrees, and a size of 1 only at the full 180.
        // The comparison here is exact, so this branch waits until the tween sits on its end
        // rotation.
        if (ReadyToRoateBtn.Btn.transform.rotation.y == -1)
        {
            // Timer may still hold a Flush deadline. After that it spaces the steps 0.5 seconds
            // apart: rank shows as soon as the flip ends, gold 0.5 s later, food 0.5 s after that,
            // and the other cards start turning 0.5 s later again.
            if (Timer > Time.time)
                return;
            Timer = Time.time + DetailRotateIdx;
            switch (Status)
            {
                case UIStatus.RRankStage:
                    Status = UIStatus.RGoldStage;
                    DoTweenScale(ReadyToRoateBtn.Lbl_Rank.gameObject);
                    DoTweenScale(ReadyToRoateBtn.Sprite_Rank.gameObject);
                    break;
                case UIStatus.RGoldStage:
                    Status = UIStatus.RFoodStage; 
                    DoTweenScale(ReadyToRoateBtn.Lbl_Gold.gameObject);
                    DoTweenScale(ReadyToRoateBtn.Sprite_Gold.gameObject);
                    break;
                case UIStatus.RFoodStage:
                    Status = UIStatus.StartFR;
                    DoTweenScale(ReadyToRoateBtn.Lbl_Food.gameObject);
                    DoTweenScale(ReadyToRoateBtn.Sprite_Food.gameObject);
                    break;
                case UIStatus.StartFR:
                    // These flips go on each other card's Btn object rather than its root; only
                    // the clicked position is skipped.
                    if(this.CliclButtonPos != ButtonPos.Right)
                        GlobalFunction.SetTweenRotation(this.RotatingBtn[(int)ButtonPos.Right].Btn.gameObject, UITweener.Style.Once, UITweener.Method.Linear, FirstRotateIdx, new Vector3(0, 0, 0), new Vector3(0, 180, 0));
                    if (this.CliclButtonPos != ButtonPos.Center)
                        GlobalFunction.SetTweenRotation(this.RotatingBtn[(int)ButtonPos.Center].Btn.gameObject, UITweener.Style.Once, UITweener.Method.Linear, FirstRotateIdx, new Vector3(0, 0, 0), new Vector3(0, 180, 0));
                    if (this.CliclButtonPos != ButtonPos.Left)
                        GlobalFunction.SetTweenRotation(this.RotatingBtn[(int)ButtonPos.Left].Btn.gameObject, UITweener.Style.Once, UITweener.Method.Linear, FirstRotateIdx, new Vector3(0, 0, 0), new Vector3(0, 180, 0));
                    Status = UIStatus.FinalRotating;
                    break;
                default:
                    return;
            }
        }
    }
    /// <summary>
    /// Handles the two cards that were not clicked, in left-to-right order. The local array's slots
    /// 0 and 1 are indexed with ButtonPos.Left and Center only as numbers. The rotation of slot 0
    /// alone decides when both cards swap faces and when both reveal every row at once. After that
    /// Status becomes Done and Work stops.
    /// </summary>
    private void FinalRotating()
    {
        Btn_Card[] ReadyToRoateBtn = { this.RotatingBtn[(int)ButtonPos.Left], this.RotatingBtn[(int)ButtonPos.Center] };
        // A Left click gives the pair Center and Right, a Center click Left and Right, and a Right
        // click Left and Center.
        switch (CliclButtonPos)
        {
            case ButtonPos.Left:
                ReadyToRoateBtn[(int)ButtonPos.Left] = RotatingBtn[(int)ButtonPos.Center];
                ReadyToRoateBtn[(int)ButtonPos.Center] = RotatingBtn[(int)ButtonPos.Right];
                break;
            case ButtonPos.Center:
                ReadyToRoateBtn[(int)ButtonPos.Left] = RotatingBtn[(int)ButtonPos.Left];
                ReadyToRoateBtn[(int)ButtonPos.Center] = RotatingBtn[(int)ButtonPos.Right];
                break;
            case ButtonPos.Right:
                ReadyToRoateBtn[(int)ButtonPos.Left] = RotatingBtn[(int)ButtonPos.Left];
                ReadyToRoateBtn[(int)ButtonPos.Center] = RotatingBtn[(int)ButtonPos.Center];
                break;
        }

        Quaternion quat = ReadyToRoateBtn[(int)ButtonPos.Left].Btn.transform.rotation;
        if (quat.y <= -0.5)
        {
            GlobalFunction.SetActiveCarefully(ReadyToRoateBtn[(int)ButtonPos.Left].Pnl_Cross.gameObject, false);
            GlobalFunction.SetActiveCarefully(ReadyToRoateBtn[(int)ButtonPos.Center].Pnl_Cross.gameObject, false);
            GlobalFunction.SetActiveCarefully(ReadyToRoateBtn[(int)ButtonPos.Left].Pnl_Retrieve.gameObject, true);
            GlobalFunction.SetActiveCarefully(ReadyToRoateBtn[(int)ButtonPos.Center].Pnl_Retrieve.gameObject, true);
            GlobalFunction.SetActiveCarefully(ReadyToRoateBtn[(int)ButtonPos.Left].Sprite_Crown.gameObject, true);
            GlobalFunction.SetActiveCarefully(ReadyToRoateBtn[(int)ButtonPos.Center].Sprite_Crown.gameObject, true);
        }
        if (ReadyToRoateBtn[(int)ButtonPos.Left].Btn.transform.rotation.y == -1)
        {
            DoTweenScale(ReadyToRoateBtn[(int)ButtonPos.Left].Lbl_Food.gameObject);
            DoTweenScale(ReadyToRoateBtn[(int)ButtonPos.Left].Sprite_Food.gameObject);
            DoTweenScale(ReadyToRoateBtn[(int)ButtonPos.Left].Lbl_Gold.gameObject);
            DoTweenScale(ReadyToRoateBtn[(int)ButtonPos.Left].Sprite_Gold.gameObject);
            DoTweenScale(ReadyToRoateBtn[(int)ButtonPos.Left].Lbl_Rank.gameObject);
            DoTweenScale(ReadyToRoateBtn[(int)ButtonPos.Left].Sprite_Rank.gameObject);
            DoTweenScale(ReadyToRoateBtn[(int)ButtonPos.Center].Lbl_Food.gameObject);
            DoTweenScale(ReadyToRoateBtn[(int)ButtonPos.Center].Sprite_Food.gameObject);
            DoTweenScale(ReadyToRoateBtn[(int)ButtonPos.Center].Lbl_Gold.gameObject);
            DoTweenScale(ReadyToRoateBtn[(int)ButtonPos.Center].Sprite_Gold.gameObject);
            DoTweenScale(ReadyToRoateBtn[(int)ButtonPos.Center].Lbl_Rank.gameObject);
            DoTweenScale(ReadyToRoateBtn[(int)ButtonPos.Center].Sprite_Rank.gameObject);
            Status = UIStatus.Done;
        }
    }
    /// <summary>
    /// Shows the object and grows it from zero to the scale it had when called, over
    /// DetailRotateIdx seconds; the target scale is read before the tween begins.
    /// </summary>
    private void DoTweenScale(GameObject NextTweenScaleObj)
    {
        GlobalFunction.SetActiveCarefully(NextTweenScaleObj.gameObject, true);
        GlobalFunction.SetTweenScale(NextTweenScaleObj, UITweener.Style.Once, UITweener.Method.Linear, DetailRotateIdx, new Vector3(0f, 0f, 0f), new Vector3(NextTweenScaleObj.transform.localScale.x, NextTweenScaleObj.transform.localScale.y, NextTweenScaleObj.transform.localScale.z));
    }
    public void Work() 
    {
        // In Flush it flashes on a shrinking timer. The four reveal states go to FirstRotating,
        // FinalRotating goes to its own step, and Done does nothing.
        switch (Status)
        {
            case UIStatus.Flush:
                if (Timer > Time.time)
                    return;
                Timer = Time.time + NextCCUpdateTime;
                // Gaps run 0.5, 0.45, 0.4 and so on; the clamp then holds them at 0.15 even if the
                // float steps land slightly off.
                NextCCUpdateTime -= 0.05f;
                if (NextCCUpdateTime <= 0.15f)
                    NextCCUpdateTime = 0.15f;
                Flush();
                break;
            case UIStatus.RRankStage:
            case UIStatus.RGoldStage:
            case UIStatus.RFoodStage:
            case UIStatus.StartFR:
                FirstRotating();
                break;
            case UIStatus.FinalRotating:
                FinalRotating();
                break;
            default:
                break;
        }
    }
    public void Update()
    {
        // Unity calls Update every frame while the component is enabled, so the whole state
        // machine advances from here.
        Work();
    }
}
