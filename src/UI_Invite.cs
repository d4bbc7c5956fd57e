/*
 * Runs a friend-invite window that lists invitable friends as cloned cells and sends invites to
 * one friend or to all of them at once. It also works out which of three reward stages is active
 * from the player's bind time and a set of table parameters, and shows the money still to be
 * earned. Awake links the child components by GameObject name, records the cell control names and
 * hides the template cell. AllocateInviteSlot then builds one cell per friend, only once. The
 * per-frame Update, Open and the click handlers all call RefreshInvite, which recomputes the stage
 * and redraws the counters, hint and cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Invite : UIBase
{
	/// <summary>
	/// Time in seconds between the periodic RefreshInvite calls made from Update.
	/// </summary>
	private const float CHECKTIME = 1;

	/// <summary>
	/// Local position of a cell's invite label when the money icon and amount are shown beside it;
	/// InviteLbl_NoMoney_Pos is used when they are hidden.
	/// </summary>
	private static Vector3 InviteLbl_Pos = new Vector3(-30.1f,0,0);
	private static Vector3 InviteLbl_NoMoney_Pos = new Vector3(5,0,0);

	/// <summary>
	/// Hint label line widths and positions for the no-friend or loading state and the no-stage
	/// state, and the invite-all button positions for the stage and no-stage layouts, applied in
	/// RefreshAct.
	/// </summary>
	private const int HINT_NO_FRIEND_MAX_WIDTH = 520;
	private const int HINT_NO_ACT_MAX_WIDTH = 680;
	private static Vector3 Hint_NoFriend_Pos = new Vector3(260,0,-1);
	private static Vector3 Hint_Loading_Pos = new Vector3(156,-24,-1);
	private static Vector3 Hint_NoAct_Pos = new Vector3(448,226,-1);
	private static Vector3 InviteAll_Pos = new Vector3(280,227,0);
	private static Vector3 InviteAll_NoAct_Pos = new Vector3(-280,227,0);
	
    /// <summary>
    /// first, second and third read their reward settings from table parameters 102, 103 and 104.
    /// none means no stage window is open or the money cap has been reached. noFriend means the
    /// invite list is null or empty.
    /// </summary>
    public enum EStage
    {
        first = 0,
        second,
        third,
        none,
		noFriend
    }
    /// <summary>
    /// Wraps one cloned list row and the friend invite ID it stands for. Each control is looked up
    /// on first use by the names stored in SetupCellName, so a cell must be built after Awake. The
    /// invite label, money label and money sprites are searched under the row's Btn_Get object
    /// rather than under the row root.
    /// </summary>
    protected class __Cell
    {
        private GameObject _Root;
        private UILabel _Lbl_Name;
        private UISprite _SSprite_CellBG;
        private UISprite _SSprite_FBBG;
        private UITexture _Texture_FB;
        private UIButton _Btn_Get;
          private UIButtonDelegate _Btn_Get_Delegate;
        private UILabel _Lbl_Invite;
        private UILabel _Lbl_Money;
        private UISprite _Sprite_Get_Money;
        private UISprite _SSprite_Get_BG;

		private string _invID;
        public __Cell(GameObject root, string invID)
        {
            _Root = root;
			_invID = invID;
            // Reading Btn_Get_Delegate here looks up Btn_Get and its delegate at once, so the
            // click handler is attached when the cell is built.
            this.Btn_Get_Delegate.OnClick_Event += OnGetClick;
        }
        public string invID { get { return _invID; } }

        public GameObject Root { get{ return _Root; } }

        public UILabel Lbl_Name
        {
            get
            {
                if(this._Lbl_Name == null)
                    GlobalFunction.FetchComponent(Root, ref this._Lbl_Name, UI_Invite.Name_Cell_Lbl_Name);

                return _Lbl_Name;
            }
        }
        public UISprite SSprite_CellBG
        {
            get
            {
                if(this._SSprite_CellBG == null)
                    GlobalFunction.FetchComponent(Root, ref this._SSprite_CellBG, UI_Invite.Name_Cell_SSprite_CellBG);

                return _SSprite_CellBG;
            }
        }
        public UISprite SSprite_FBBG
        {
            get
            {
                if(this._SSprite_FBBG == null)
                    GlobalFunction.FetchComponent(Root, ref this._SSprite_FBBG, UI_Invite.Name_Cell_SSprite_FBBG);

                return _SSprite_FBBG;
            }
        }
        public UITexture Texture_FB
        {
            get
            {
                if(this._Texture_FB == null)
                    GlobalFunction.FetchComponent(Root, ref this._Texture_FB, UI_Invite.Name_Cell_Texture_FB);

                return _Texture_FB;
            }
        }
          public UIButton Btn_Get
          {
              get
              {
                  if (this._Btn_Get == null)
                      GlobalFunction.FetchComponent(Root, ref this._Btn_Get, UI_Invite.Name_Cell_Btn_Get);
  
                  return _Btn_Get;
              }
          }
          public UIButtonDelegate Btn_Get_Delegate
          {
              get
              {
                  if (this._Btn_Get_Delegate == null)
                      GlobalFunction.FetchComponent(Btn_Get.gameObject, ref this._Btn_Get_Delegate);
  
                  return _Btn_Get_Delegate;
              }
          }
        public UILabel Lbl_Invite
        {
            get
            {
                if(this._Lbl_Invite == null)
                  GlobalFunction.FetchComponent(Btn_Get.gameObject, ref this._Lbl_Invite, UI_Invite.Name_Cell_Lbl_Invite);

                return _Lbl_Invite;
            }
        }
        public UILabel Lbl_Money
        {
            get
            {
                if(this._Lbl_Money == null)
                  GlobalFunction.FetchComponent(Btn_Get.gameObject, ref this._Lbl_Money, UI_Invite.Name_Cell_Lbl_Money);

                return _Lbl_Money;
            }
        }
        public UISprite Sprite_Get_Money
        {
            get
            {
                if(this._Sprite_Get_Money == null)
                  GlobalFunction.FetchComponent(Btn_Get.gameObject, ref this._Sprite_Get_Money, UI_Invite.Name_Cell_Sprite_Get_Money);

                return _Sprite_Get_Money;
            }
        }
        public UISprite SSprite_Get_BG
        {
            get
            {
                if(this._SSprite_Get_BG == null)
                  GlobalFunction.FetchComponent(Btn_Get.gameObject, ref this._SSprite_Get_BG, UI_Invite.Name_Cell_SSprite_Get_BG);

                return _SSprite_Get_BG;
            }
        }
          public void Update()
        {
			// Redraws the row from the friend entry that matches this cell's ID. A name of 16 to
			// 29 characters keeps its full text and the label scale is set to 22. A name of 30 or
			// more is cut to 27 characters and "..." is added, so a 35-character name is shown as
			// 30 characters.
			int i =	Main.ISocial.IGetInviteInfoIndex(invID);
			string name = Main.ISocial.IFriendInvite_Info[i].Name;
			if( name.Length >= 16 && name.Length < 30)
				Lbl_Name.cachedTransform.localScale = new Vector3(22,22,1);
			else if(name.Length >= 30){
				name = name.Remove(27);
				name = name.Insert(name.Length ,"...");
			}
			
            Lbl_Name.text = name;

            // Gives the avatar texture an Unlit/Transparent Colored material the first time it has
            // none, then shows the friend's avatar only if one is loaded.
            if(Texture_FB.material == null)
                Texture_FB.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			if(Main.ISocial.IFriendInvite_Info[i].Avatar != null)
                Texture_FB.mainTexture = Main.ISocial.IFriendInvite_Info[i].Avatar;
            // Sizes the avatar to 85% of its frame sprite, so a frame scale of 100 gives an avatar
            // of 85.
            Texture_FB.cachedTransform.localScale = SSprite_FBBG.cachedTransform.localScale * 0.85f;
			// A disabled button always gets the no-money layout. An enabled one shows the reward
			// amount, N1, of the parameter for the current stage. Stage none or noFriend falls
			// back to the no-money layout.
			if(!Btn_Get.isEnabled){
				SetCanGetMoneyButtonPos(false);
			}else{
				SetCanGetMoneyButtonPos(true);
             switch(Main.UIManager.UIInvite._Stage)
             {
                case EStage.first:
                    Lbl_Money.text = Main.TableManager.GetParm(102).N1.ToString();
                    break;

                case EStage.second:
                    Lbl_Money.text = Main.TableManager.GetParm(103).N1.ToString();
                    break;

                case EStage.third:
                    Lbl_Money.text = Main.TableManager.GetParm(104).N1.ToString();
                    break;
                case EStage.none:
                default:
					SetCanGetMoneyButtonPos(false);		
                    break;
				}
			}
		}
		
		/// <summary>
		/// Switches the button between the invite-only layout and the invite-and-claim layout,
		/// which shows the money icon and amount. The strings begin with NGUI color tags. The final
		/// check runs after either branch, so a disabled button always reads as done, whatever
		/// canGet was.
		/// </summary>
		private void SetCanGetMoneyButtonPos(bool canGet)
		{
			if(!canGet){
				Lbl_Invite.text = "[445E04]"+"邀請";
				Lbl_Invite.cachedTransform.localPosition = InviteLbl_NoMoney_Pos;
				Lbl_Money.cachedGameObject.SetActive(false);
				Sprite_Get_Money.cachedGameObject.SetActive(false);
			} else {
				Lbl_Invite.text = "[445E04]"+"邀請 [FFFFFF]"+"領取";
				Lbl_Invite.cachedTransform.localPosition = InviteLbl_Pos;
				Lbl_Money.cachedGameObject.SetActive(true);
				Sprite_Get_Money.cachedGameObject.SetActive(true);
			}
			
			if(!Btn_Get.isEnabled){
				Lbl_Invite.text = "[0A2D06]"+"完成";
			}
		}
		
        /// <summary>
        /// Sends one invite, addressed only to this cell's ID. The message carries the player's
        /// PlayerID as the invite code. The window is refreshed afterwards, but this handler does
        /// not disable the button itself.
        /// </summary>
        void OnGetClick(object Sender, object e)
        {
            if(Sender == null)
                return;

            UIButtonDelegate button = Sender as UIButtonDelegate;
            if(button == null)
                return;

			string _invitemessage = "「快來響應正義之戰吧！（加入巨龍守護者的行列，填入此邀請碼："+Main.SaveData.PlayerID+"。）」";
			string[] invID = new string[1] ;invID[0] = this.invID;
			
			Main.ISocial.IInviteFriends("邀請你成為巨龍守護者",_invitemessage,invID);
			Main.UIManager.UIInvite.RefreshInvite();
        }
    }
    /// <summary>
    /// Links filled by StartComponentLinks. The cell-level ones point at the template row, and
    /// their names are reused to find the same controls inside each clone.
    /// </summary>
    public UIPanel	 ListPanel;
    public UIDraggablePanel  ListPanel_Draggable;
    public UIGrid	 ListGrid;

    public UISprite  SSprite_CellBG;
    public UIButton  Btn_Get;
    public UIButtonScale	Btn_Get_Scale;
    public UIButtonDelegate  Btn_Get_Delegate;
    public UISprite  SSprite_Get_BG;
    public UISprite  Sprite_Get_Money;
    public UILabel	 Lbl_Money;
    public UILabel	 Lbl_Invite;
    public UITexture Texture_FB;
    public UILabel	 Lbl_Name;
    public UISprite  SSprite_FBBG;
    
    public UIPanel	 WindowPanel;
    public UISprite  SSprite_BG;
    public UIButton  Btn_Back;
    public UIButtonScale	Btn_Back_Scale;
    public UIButtonOffset	Btn_Back_Offset;
    public UIButtonSound Btn_Back_Sound;
    public UIButtonDelegate  Btn_Back_Delegate;
    public UISlicedSprite	 SSprite_Btn_BackBG;
    public UISprite  Sprite_Rose;
    public UIPanel	 Pnl_Time;
    public UIPanel	 Pnl_Money;
    public UILabel	 Lbl_DeadLine;
    public UILabel	 Lbl_DeadLineTime;
    public UILabel	 Lbl_TimeMoney;
    public UILabel	 Lbl_Limit;
    public UISprite  Sprite_Money;
    public UISprite  Sprite_FoodIcon;
    public UILabel	 Lbl_FoodNumber;
    public UISprite  Sprite_RubyIcon;
    public UILabel	 Lbl_RubyNumber;
    public UISprite  Sprite_StoneIcon;
    public UILabel	 Lbl_StoneNumber;
    public UILabel	 Lbl_Title;
    public UISprite SSprite_BBG;
	public UISprite Sprite_title;
    public UIButtonDelegate  SSprite_BBG_Delegate;
    public UIButtonDelegate  Sprite_title_Delegate;
    public UISprite WindowPanelBG;
    public UILabel	 Lbl_Hint;
    public UIButton  Btn_InviteAll;
    public UIButtonScale	Btn_InviteAll_Scale;
    public UIButtonOffset	Btn_InviteAll_Offset;
    public UIButtonSound 	Btn_InviteAll_Sound;
    public UIButtonDelegate  Btn_InviteAll_Delegate;
    public UILabel	 Lbl_ResChgObj;
    public UISprite  Sprite_ResChgObj;

    /// <summary>
    /// Time.time value at which Update next refreshes the window; it starts at 0.
    /// </summary>
    private float checkTime = 0;

	#region Control Name, Define in Start
	/// <summary>
	/// Names of the template cell's controls, set by SetupCellName and read by every __Cell lookup.
	/// They stay null until Awake has run.
	/// </summary>
	protected static string Name_Cell_Btn_Get;	
	protected static string Name_Cell_Lbl_Invite;	
	protected static string Name_Cell_Lbl_Money;	
	protected static string Name_Cell_Sprite_Get_Money;	
	protected static string Name_Cell_SSprite_Get_BG;	
	protected static string Name_Cell_Lbl_Name;	
	protected static string Name_Cell_SSprite_CellBG;	
	protected static string Name_Cell_SSprite_FBBG;
	protected static string Name_Cell_Texture_FB;
	#endregion

    /// <summary>
    /// Reward stage from the latest CalStage call. _StageMaxPeople and _StageMaxMoney hold the
    /// cumulative caps of the stages up to and including this one.
    /// </summary>
    private EStage _Stage;
    private int _StageMaxPeople;
    private int _StageMaxMoney;
    /// <summary>
    /// Set once AllocateInviteSlot runs. Until then the noFriend hint shows a loading message
    /// instead of the empty-list message.
    /// </summary>
    private bool _isRevData;
    /// <summary>
    /// Start and end times of the three stage windows, computed on the first CalStage call that
    /// finds friends and kept after that.
    /// </summary>
    private DateTime[] actStartDT;
    private DateTime[] actEndDT;
    private GameObject cellGO;
    /// <summary>
    /// Cells keyed by friend invite ID. It stays null until AllocateInviteSlot runs, and every
    /// method that walks it checks for that.
    /// </summary>
    private Dictionary<string, __Cell> InviteDic;

	/// <summary>
	/// Scans every MonoBehaviour under this window, inactive ones included, and assigns fields by
	/// GameObject name. An object that carries several components is split by type, so the button,
	/// scale, offset, sound and delegate each land in their own field. If two objects share a name,
	/// the later one found replaces the earlier one.
	/// </summary>
	protected void StartComponentLinks()
    {
		MonoBehaviour[] Ary_com = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for(int i=0; i<Ary_com.Length; i++)
        {
            switch(Ary_com[i].gameObject.name)
            {
			    case "ListPanel":
				    if(Ary_com[i] is UIPanel){ ListPanel = Ary_com[i] as UIPanel; }
				    else if(Ary_com[i] is UIDraggablePanel){ ListPanel_Draggable = Ary_com[i] as UIDraggablePanel; }
				    break;

			    case "ListGrid":
				    ListGrid = Ary_com[i] as UIGrid;
				    break;

			    case "SSprite_CellBG":
				    if(Ary_com[i] is UISprite){ SSprite_CellBG = Ary_com[i] as UISprite; }
				    break;

			    case "Btn_Get":
				    if(Ary_com[i] is UIButton){ Btn_Get = Ary_com[i] as UIButton; }
				    else if(Ary_com[i] is UIButtonScale){ Btn_Get_Scale = Ary_com[i] as UIButtonScale; }
				    else if(Ary_com[i] is UIButtonDelegate){ Btn_Get_Delegate = Ary_com[i] as UIButtonDelegate; }
				    break;

			    case "SSprite_Get_BG":
				    SSprite_Get_BG = Ary_com[i] as UISprite;
				    break;

			    case "Sprite_Get_Money":
				    Sprite_Get_Money = Ary_com[i] as UISprite;
				    break;

			    case "Lbl_Money":
				    Lbl_Money = Ary_com[i] as UILabel;
				    break;

			    case "Lbl_Invite":
				    Lbl_Invite = Ary_com[i] as UILabel;
				    break;

			    case "Texture_FB":
                    if(Ary_com[i] is UITexture){ Texture_FB = Ary_com[i] as UITexture; }
				    break;

			    case "Lbl_Name":
				    Lbl_Name = Ary_com[i] as UILabel;
				    break;

			    case "SSprite_FBBG":
				    if(Ary_com[i] is UISprite){ SSprite_FBBG = Ary_com[i] as UISprite;  }
				    
				    break;

			    case "WindowPanel":
				    WindowPanel = Ary_com[i] as UIPanel;
				    break;

			    case "SSprite_BG":
				    SSprite_BG = Ary_com[i] as UISprite;
				    break;

			    case "Btn_Back":
				    if(Ary_com[i] is UIButton){ Btn_Back = Ary_com[i] as UIButton; }
				    else if(Ary_com[i] is UIButtonScale){ Btn_Back_Scale = Ary_com[i] as UIButtonScale; }
				    else if(Ary_com[i] is UIButtonOffset){ Btn_Back_Offset = Ary_com[i] as UIButtonOffset; }
				    else if(Ary_com[i] is UIButtonSound){ Btn_Back_Sound = Ary_com[i] as UIButtonSound; }
				    else if(Ary_com[i] is UIButtonDelegate){ Btn_Back_Delegate = Ary_com[i] as UIButtonDelegate; }
				    break;

			    case "SSprite_Btn_BackBG":
				    SSprite_Btn_BackBG = Ary_com[i] as UISlicedSprite;
				    break;

			    case "Sprite_Rose":
				    Sprite_Rose = Ary_com[i] as UISprite;
				    break;

			    case "Pnl_Time":
				    Pnl_Time = Ary_com[i] as UIPanel;
				    break;

			    case "Pnl_Money":
				    Pnl_Money = Ary_com[i] as UIPanel;
				    break;

			    case "Lbl_DeadLine":
				    Lbl_DeadLine = Ary_com[i] as UILabel;
				    break;

			    case "Lbl_DeadLineTime":
				    Lbl_DeadLineTime = Ary_com[i] as UILabel;
				    break;

			    case "Lbl_TimeMoney":
				    Lbl_TimeMoney = Ary_com[i] as UILabel;
				    break;

			    case "Lbl_Limit":
				    Lbl_Limit = Ary_com[i] as UILabel;
				    break;

			    case "Sprite_Money":
				    Sprite_Money = Ary_com[i] as UISprite;
				    break;

			    case "Sprite_FoodIcon":
				    Sprite_FoodIcon = Ary_com[i] as UISprite;
				    break;

			    case "Lbl_FoodNumber":
				    Lbl_FoodNumber = Ary_com[i] as UILabel;
				    break;

			    case "Sprite_RubyIcon":
				    Sprite_RubyIcon = Ary_com[i] as UISprite;
				    break;

			    case "Lbl_RubyNumber":
				    Lbl_RubyNumber = Ary_com[i] as UILabel;
				    break;

			    case "Sprite_StoneIcon":
				    Sprite_StoneIcon = Ary_com[i] as UISprite;
				    break;

			    case "Lbl_StoneNumber":
				    Lbl_StoneNumber = Ary_com[i] as UILabel;
				    break;

			    case "Lbl_Title":
				    Lbl_Title = Ary_com[i] as UILabel;
				    break;

			    case "Sprite_title":
				    if(Ary_com[i] is UISprite){ Sprite_title = Ary_com[i] as UISprite; }
				    else if(Ary_com[i] is UIButtonDelegate){ Sprite_title_Delegate = Ary_com[i] as UIButtonDelegate; }
				    break;

			    case "WindowPanelBG":
				    WindowPanelBG = Ary_com[i] as UISprite;
				    break;

			    case "SSprite_BBG":
				    if(Ary_com[i] is UISprite){ SSprite_BBG = Ary_com[i] as UISprite; }
				    else if(Ary_com[i] is UIButtonDelegate){ SSprite_BBG_Delegate = Ary_com[i] as UIButtonDelegate; }
				    break;

			    case "Lbl_Hint":
				    Lbl_Hint = Ary_com[i] as UILabel;
				    break;

			    case "Btn_InviteAll":
				    if(Ary_com[i] is UIButton){ Btn_InviteAll = Ary_com[i] as UIButton; }
				    else if(Ary_com[i] is UIButtonScale){ Btn_InviteAll_Scale = Ary_com[i] as UIButtonScale; }
				    else if(Ary_com[i] is UIButtonOffset){ Btn_InviteAll_Offset = Ary_com[i] as UIButtonOffset; }
				    else if(Ary_com[i] is UIButtonSound){ Btn_InviteAll_Sound = Ary_com[i] as UIButtonSound; }
				    else if(Ary_com[i] is UIButtonDelegate){ Btn_InviteAll_Delegate = Ary_com[i] as UIButtonDelegate; }
				    break;

			    case "Lbl_ResChgObj":
				    Lbl_ResChgObj = Ary_com[i] as UILabel;
				    break;

			    case "Sprite_ResChgObj":
				    Sprite_ResChgObj = Ary_com[i] as UISprite;
				    break;
			}
		}
	}

    #region Unity Usual Process
    public EStage Stage { get{ return _Stage; } }
    // Use this for initialization
    public void Awake()
    {
		// Links must exist before Init, since Init reads the template cell and the delegate
		// fields.
		StartComponentLinks();
		
        Init();
    }

	private void Init(){
		_StageMaxPeople = 0;
		_StageMaxMoney = 0;
		_isRevData = false;

		InitText();
		
		// Cell names have to be recorded before any __Cell is built. CalStage runs here too, so
		// the stage is known before the first refresh.
		SetupCellName();
		
		CalStage();
		
		// The template row is the parent of the linked Btn_Get. It is hidden here so that only the
		// clones made in AllocateInviteSlot appear in the list.
		cellGO = Btn_Get.transform.parent.gameObject;
		cellGO.SetActive(false);
		
        Pnl_Time.cachedGameObject.SetActive(false);
		
        Btn_Back_Delegate.OnClick_Event += OnCloseClick;
        SSprite_BBG_Delegate.OnClick_Event += OnCloseClick;
		
        // Requests the friend invite list. The cells are built later by AllocateInviteSlot.
        Main.ISocial.IGetInviteFriends();
	}
	
    // Update is called once per frame
    void Update()
    {		
		// checkTime moves forward by CHECKTIME rather than jumping to Time.time. When it lags
		// behind, RefreshInvite runs once per frame until it catches up, and after that about once
		// a second.
		if(checkTime < Time.time)
        {
            checkTime += CHECKTIME;
			RefreshInvite();
        }

    }
    /// <summary>
    /// Lays out the grid and redraws the window on every opening, then updates the mail shop's
    /// invite mark when that window exists and clears this window's resource-change list.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
		
        ListGrid.Reposition();
        RefreshInvite();
		
		if( Main.UIManager.UIMailShop != null ) {
			Main.UIManager.UIMailShop.UpdateInviteMark();
		}
		
		Main.UIManager.ClearResChgObjList((int)UI_NUM.UI_INVITE, true);
    }

    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
		// During a game restart the window closes through the parameterless base Close, without
		// the animation player.
		if ( Main.GameStatus == EGameStatus.ReStartGame ) {
	        base.Close();
		} else {
	        base.Close(AniPlayer);
		}
    }
 
    #endregion
	
	
    #region Init
    void InitText()
    {
        if(Lbl_Title != null) Lbl_Title.text = "邀請";
        if(Lbl_DeadLine != null) Lbl_DeadLine.text = "活動截止";
        if(Lbl_Limit != null) Lbl_Limit.text = "期間限領";
        if(Lbl_Hint != null) Lbl_Hint.text = "※ 邀請好友一起來玩吧！！";
    }
    #endregion
	
    void SetupCellName()
    {
        UIBase.SetupComponentName(Btn_Get, out UI_Invite.Name_Cell_Btn_Get);
        UIBase.SetupComponentName(Lbl_Invite, out UI_Invite.Name_Cell_Lbl_Invite);
        UIBase.SetupComponentName(Lbl_Money, out UI_Invite.Name_Cell_Lbl_Money);
        UIBase.SetupComponentName(Sprite_Get_Money, out UI_Invite.Name_Cell_Sprite_Get_Money);
        UIBase.SetupComponentName(SSprite_Get_BG, out UI_Invite.Name_Cell_SSprite_Get_BG);
        UIBase.SetupComponentName(Lbl_Name, out UI_Invite.Name_Cell_Lbl_Name);
        UIBase.SetupComponentName(SSprite_CellBG, out UI_Invite.Name_Cell_SSprite_CellBG);
        UIBase.SetupComponentName(SSprite_FBBG, out UI_Invite.Name_Cell_SSprite_FBBG);
        UIBase.SetupComponentName(Texture_FB, out UI_Invite.Name_Cell_Texture_FB);
    }

    /// <summary>
    /// Handles both the back button and the background sprite. It updates the mail shop's invite
    /// mark and clears the resource-change list before asking the UI manager to close this window.
    /// </summary>
    public void OnCloseClick(System.Object sender, System.Object e)
    {
        if(sender == null) return;

        UIButtonDelegate button = sender as UIButtonDelegate;
        if(button == null) return;
		
		if( Main.UIManager.UIMailShop != null ) {
			Main.UIManager.UIMailShop.UpdateInviteMark();
		}
		
		Main.UIManager.ClearResChgObjList((int)UI_NUM.UI_INVITE, false);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_INVITE);
    }

	
    /// <summary>
    /// Marks one friend as invited by disabling that cell's button. Unknown IDs are ignored.
    /// InviteDic must already exist, because it is not checked for null here.
    /// </summary>
    public void DisableBtn(string invID)
    {
		if(InviteDic.ContainsKey(invID)){
			InviteDic[invID].Btn_Get.isEnabled = false;
		}
	}
	
    /// <summary>
    /// Builds the list only on the first call; later calls return at once. Each friend gets a clone
    /// of the template row under ListGrid, named after the template with a three-digit index, so
    /// the third clone ends in _003. Dictionary.Add throws if two entries share an ID.
    /// </summary>
    public void AllocateInviteSlot()
    {
        if(InviteDic != null) return;
		_isRevData = true;
	
		InviteDic = new  Dictionary<string, __Cell>();

        for (int i = 0; i < Main.ISocial.IFriendInvite_Info.Length; i++)
        {
			string id = Main.ISocial.IFriendInvite_Info[i].ID;
            GameObject go = Instantiate(cellGO) as GameObject;
            go.name = string.Format("{0}_{1:000}", cellGO.name, (i + 1));

            Transform trans = go.transform;
            trans.parent = this.ListGrid.transform;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;

			__Cell temp = new __Cell(go,id);
			
			InviteDic.Add(id,temp);
			go.SetActive(true);
        }

        this.ListGrid.Reposition();
        RefreshInvite();
		
		// The invite-all handler is attached only here, so it is attached once and only after the
		// cells exist.
		this.Btn_InviteAll_Delegate.OnClick_Event += OnClick_InviteAll;
    }
	
	
	/// <summary>
	/// Returns true when no cell button is still enabled, and also when the list has not been built
	/// or is empty.
	/// </summary>
	public bool IsInvitedAll()
    {
		if(InviteDic == null)
            return true;
		
		foreach(KeyValuePair<string, __Cell> kvp in InviteDic)
        {
            if(kvp.Value is __Cell)
            {
                __Cell cell = kvp.Value as __Cell;
				if(cell.Btn_Get.isEnabled)
					return false; 
			}
		}
		
		return true;
	}
	
    /// <summary>
    /// Picks the stage and its cumulative caps. If the invite list is null or empty, it returns
    /// noFriend early, leaving the caps and the reward flag unchanged.
    /// </summary>
    void CalStage()
    {
		if(Main.ISocial.IFriendInvite_Info == null || Main.ISocial.IFriendInvite_Info.Length == 0 ){
			_Stage = EStage.noFriend;
			return;
		}
		
        // Each stage starts RoleBindTime plus N4 days of its parameter and ends where the next one
        // starts. The third ends one year after the server time of the first computation. For
        // example, N4 values of 0, 7 and 14 give day 0 to 7, day 7 to 14, and day 14 onwards. Any
        // time before day 0 gives none.
        if(actStartDT == null || actEndDT == null)
        {
            actStartDT = new DateTime[3];
            actEndDT = new DateTime[3];


            actStartDT[0] = Main.SaveData.RoleBindTime.AddDays(Main.TableManager.GetParm(102).N4);
            actStartDT[1] = Main.SaveData.RoleBindTime.AddDays(Main.TableManager.GetParm(103).N4);
            actStartDT[2] = Main.SaveData.RoleBindTime.AddDays(Main.TableManager.GetParm(104).N4);

            actEndDT[0] = actStartDT[1];
            actEndDT[1] = actStartDT[2];
            actEndDT[2] = GlobalFunction.ServerDateTime.AddYears(1);
        }
        
        if(GlobalFunction.ServerDateTime >= actStartDT[0] && GlobalFunction.ServerDateTime < actEndDT[0])
        {
            _Stage = EStage.first;
        }
        else if(GlobalFunction.ServerDateTime >= actStartDT[1] && GlobalFunction.ServerDateTime < actEndDT[1])
        {
            _Stage = EStage.second;
        }
        else if(GlobalFunction.ServerDateTime >= actStartDT[2] && GlobalFunction.ServerDateTime < actEndDT[2])
        {
            _Stage = EStage.third;
        }
		else
		{
            _Stage = EStage.none;
		}

        // Caps add up over the stages reached. For example, with 102 at N2 = 10 and N1 = 100, and
        // 103 at N2 = 5 and N1 = 100, stage two allows 10 + 5 = 15 people and 10 × 100 + 5 × 100 =
        // 1500 money. Stage none keeps the caps from the previous call.
        switch(_Stage)
        {
            case EStage.first:
                _StageMaxPeople = Main.TableManager.GetParm(102).N2;
                _StageMaxMoney = Main.TableManager.GetParm(102).N2 * Main.TableManager.GetParm(102).N1;
                break;
            case EStage.second:
                _StageMaxPeople = Main.TableManager.GetParm(102).N2 + Main.TableManager.GetParm(103).N2;
                _StageMaxMoney = Main.TableManager.GetParm(102).N2 * Main.TableManager.GetParm(102).N1 + Main.TableManager.GetParm(103).N2 * Main.TableManager.GetParm(103).N1;
                break;
            case EStage.third:
                _StageMaxPeople = Main.TableManager.GetParm(102).N2 + Main.TableManager.GetParm(103).N2 + Main.TableManager.GetParm(104).N2;
                _StageMaxMoney = Main.TableManager.GetParm(102).N2 * Main.TableManager.GetParm(102).N1 + Main.TableManager.GetParm(103).N2 * Main.TableManager.GetParm(103).N1 + Main.TableManager.GetParm(104).N2 * Main.TableManager.GetParm(104).N1; ;
                break;
        }
		
		RDBFlagTmpType flagInfo;
		Main.SaveData.FlagS.GetFlag_Temporary(Main.SaveData.FlagS.FindFlagT_Idx(10014), out flagInfo);
		
		// Flag 10014's EvntStatus holds the reward money earned so far and is compared with the
		// cumulative money cap, so reaching the cap closes the reward. With the example above, a
		// status of 1500 or more in stage two turns the stage to none.
		if(flagInfo.EvntStatus >= _StageMaxMoney) _Stage = EStage.none;
    }

    /// <summary>
    /// Resources, then stage, then cells. This order matters: RefreshAct may show the invite-all
    /// button, and RefreshSlots then hides it again if every cell is already invited.
    /// </summary>
    public void RefreshInvite()
    {
        RefreshRes();
        RefreshAct();
		RefreshSlots();
    }

    /// <summary>
    /// Recomputes the stage on every refresh, so the panel changes when a window closes or the cap
    /// is reached. The amount shown is the cap minus money already earned, so 1500 − 400 gives
    /// 1100.
    /// </summary>
    private void RefreshAct()
    {
		CalStage();
		int leftActTimes = 0;
		RDBFlagTmpType flagInfo;
		Main.SaveData.FlagS.GetFlag_Temporary(Main.SaveData.FlagS.FindFlagT_Idx(10014), out flagInfo);
		
		leftActTimes = _StageMaxMoney - flagInfo.EvntStatus;
		
        switch (_Stage)
        {
        case EStage.first:
            Pnl_Money.cachedGameObject.SetActive(true);
			Lbl_Hint.cachedGameObject.SetActive(false);
			Btn_InviteAll.gameObject.SetActive(true);
			Btn_InviteAll.transform.localPosition = InviteAll_Pos;
			
            Lbl_TimeMoney.text = leftActTimes.ToString();
            // Shows the time left until the current stage's end from actEndDT, formatted by
            // GlobalFunction.
            Lbl_DeadLineTime.text = GlobalFunction.DateTimeToTimeGapString2(GlobalFunction.ServerDateTime,actEndDT[0]);
            break;
        case EStage.second:
            Pnl_Money.cachedGameObject.SetActive(true);
			Lbl_Hint.cachedGameObject.SetActive(false);			
			Btn_InviteAll.gameObject.SetActive(true);
			Btn_InviteAll.transform.localPosition = InviteAll_Pos;
			
            Lbl_TimeMoney.text = leftActTimes.ToString();
            Lbl_DeadLineTime.text = GlobalFunction.DateTimeToTimeGapString2(GlobalFunction.ServerDateTime, actEndDT[1]);
            break;
        case EStage.third:
            Pnl_Money.cachedGameObject.SetActive(true);
			Lbl_Hint.cachedGameObject.SetActive(false);
			Btn_InviteAll.gameObject.SetActive(true);
			Btn_InviteAll.transform.localPosition = InviteAll_Pos;
			
            Lbl_TimeMoney.text = leftActTimes.ToString();
            Lbl_DeadLineTime.text = GlobalFunction.DateTimeToTimeGapString2(GlobalFunction.ServerDateTime, actEndDT[2]);
            break;
        // With no stage open, the money panel is hidden. The invite-all button stays available,
        // moved to its other position, and the general invite hint is shown.
        case EStage.none:
            Pnl_Money.cachedGameObject.SetActive(false);
			Lbl_Hint.cachedGameObject.SetActive(true);
			Btn_InviteAll.gameObject.SetActive(true);
			Btn_InviteAll.transform.localPosition = InviteAll_NoAct_Pos;
            Lbl_Hint.cachedTransform.localPosition = Hint_NoAct_Pos;
            Lbl_Hint.lineWidth = HINT_NO_ACT_MAX_WIDTH;
            Lbl_Hint.text = "※ 邀請好友一起來玩吧！！";            
            break;
        // The hint shows a loading message naming Facebook, Twitter or the game's own data, based
        // on the login type, until AllocateInviteSlot sets _isRevData. After that it says that
        // every friend already has the game.
        case EStage.noFriend:
            Pnl_Money.cachedGameObject.SetActive(false);
			Lbl_Hint.cachedGameObject.SetActive(true);
			Btn_InviteAll.gameObject.SetActive(false);
			Lbl_Hint.cachedTransform.localPosition = !_isRevData ? Hint_Loading_Pos : Hint_NoFriend_Pos;
            Lbl_Hint.lineWidth = HINT_NO_FRIEND_MAX_WIDTH;
			string platform = "遊戲資料";
			if(Main.ISocial.ILoginType == eLoginType.LoginType_FB)
				platform = "Facebook";
			else if(Main.ISocial.ILoginType == eLoginType.LoginType_Twitter)
				platform = "Twitter";
			

            Lbl_Hint.text = !_isRevData ? string.Format("{0}名單載入中...", platform) : "你目前的好友都已安裝本遊戲，因此無邀請名單";           
            break;
        }
	}
    /// <summary>
    /// Copies the player's gold, food and stone totals into the resource labels.
    /// </summary>
    private void RefreshRes()
    {
        Lbl_RubyNumber.text = Main.SaveData.Gold.ToString();
        Lbl_FoodNumber.text = Main.SaveData.Food.ToString();
        Lbl_StoneNumber.text = Main.SaveData.Stone.ToString();
    }
	
	
    /// <summary>
    /// Redraws every cell and hides the invite-all button when no cell button is still enabled. An
    /// empty list also hides it. An unbuilt list leaves it as RefreshAct set it.
    /// </summary>
    public void RefreshSlots()
    {
		if(InviteDic == null) return;

		bool IsAllCellInvited = true;
		
		foreach(KeyValuePair<string, __Cell> kvp in InviteDic)
        {
            if(kvp.Value is __Cell)
            {
                __Cell cell = kvp.Value as __Cell;
                cell.Update();
				if(cell.Btn_Get.isEnabled)
					IsAllCellInvited = false;
			}
		}
		
		if(IsAllCellInvited){
			this.Btn_InviteAll.gameObject.SetActive(false);

		}
	}

    /// <summary>
    /// Gathers the IDs of all cells whose buttons are still enabled and sends one invite, with the
    /// PlayerID code, to all of them. It then refreshes the window, leaving the buttons as they
    /// are.
    /// </summary>
    void OnClick_InviteAll(System.Object sender, System.Object e)
    {
        if(sender == null) return;

        UIButtonDelegate button = sender as UIButtonDelegate;
        if(button == null) return;
		
		List<string> validInvID = new List<string>();
		
		if(InviteDic == null) return;
		foreach(KeyValuePair<string, __Cell> kvp in InviteDic)
        {
            if(kvp.Value is __Cell)
            {
                __Cell cell = kvp.Value as __Cell;
				if(cell.Btn_Get.isEnabled)
					 validInvID.Add(cell.invID.ToString()); 
			}
		}
		
		// The array made here is replaced at once by ToArray, which alone decides the receivers.
		string[] receiver = new string[validInvID.Count];
		receiver = validInvID.ToArray();
		
		string _invitemessage = "「快來響應正義之戰吧！（加入巨龍守護者的行列，填入此邀請碼："+Main.SaveData.PlayerID+"。）」";
		
		Main.ISocial.IInviteFriends("邀請你成為巨龍守護者",_invitemessage,receiver);
		Main.UIManager.UIInvite.RefreshInvite();
    }
}
