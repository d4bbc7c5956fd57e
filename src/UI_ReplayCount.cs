/*
 * Plays the animated result panel shown after a battle replay: attacker and defender names, dragon
 * levels, lit stars, food and gold bars with counters, and scores. A caller stores the reward with
 * the static SetCountData and then calls Open, which clears the panel, turns the reward into final
 * bar fractions and sets the state to Start. Update then advances one state at a time, and each
 * state waits until its time gate passes before it runs. The counting states stay put until their
 * displayed values reach the reward's values. Clicking the second background either jumps straight
 * to the final numbers or, once the sequence is over, ends the battle.
 */
using UnityEngine;

public class UI_ReplayCount : UIBase {

	/// <summary>
	/// Local position the whole panel is placed at in Init, keeping its own z.
	/// </summary>
	private const float DefaultPosX = 0;
	private const float DefaultPosY = 0;
	/// <summary>
	/// Where the Star panel is placed when the attacker wins; the defender-win position below has
	/// the same y and the opposite x.
	/// </summary>
	private const float AttackerWinPosX = 125;
	private const float AttackerWinPosY = 225;
	private const float DefenderWinPosX = -125;
	private const float DefenderWinPosY = 225;

	/// <summary>
	/// The order of members is the play order, because NextStatus advances by adding one to the
	/// underlying byte. Inserting or reordering members changes the sequence. None must stay right
	/// after Finish so the last step lands on a state Update ignores.
	/// </summary>
	private enum UIStatus : byte{
		Start = 0,
		ShowCount,

		Star_1,
		Star_2,
		Star_3,
		Star_4,
		StarS,

		GetResource,
		CountResource,

		GetPoint,
		CountPoint,

		Finish,
		None,
	}

	/// <summary>
	/// Starting at None keeps Update idle until Open sets Start.
	/// </summary>
	private UIStatus _Status = UIStatus.None;
	
	public TweenScale TScale_Count = null;
	public UILabel Lbl_AtkFood = null;
	public UISlider PBar_AtkFood = null;
	public UISlicedSprite SSprite_PBar_AtkFood_BG = null;
	public UISlicedSprite SSprite_PBar_AtkFood_FG = null;
	public UISprite Sprite_AtkFood = null;
	public UILabel Lbl_AtkGold = null;
	public UISlider PBar_AtkGold = null;
	public UISlicedSprite SSprite_PBar_AtkGold_BG = null;
	public UISlicedSprite SSprite_PBar_AtkGold_FG = null;
	public UISprite Sprite_AtkGold = null;
	public UILabel Lbl_AtkDragon = null;
	public UISprite Sprite_AtkDragon = null;
	public UILabel Lbl_AtkScore = null;
	public UISprite Sprite_AtkScore = null;
	public UISprite Sprite_AtkBG = null;
	public UISprite Sprite_Atk = null;
	public UILabel Lbl_AtkName = null;
	public UILabel Lbl_DefFood = null;
	public UISlider PBar_DefFood = null;
	public UISlicedSprite SSprite_PBar_DefFood_BG = null;
	public UISlicedSprite SSprite_PBar_DefFood_FG = null;
	public UISprite Sprite_DefFood = null;
	public UILabel Lbl_DefGold = null;
	public UISlider PBar_DefGold = null;
	public UISlicedSprite SSprite_PBar_DefGold_BG = null;
	public UISlicedSprite SSprite_PBar_DefGold_FG = null;
	public UISprite Sprite_DefGold = null;
	public UILabel Lbl_DefDragon = null;
	public UISprite Sprite_DefDragon = null;
	public UILabel Lbl_DefScore = null;
	public UISprite Sprite_DefScore = null;
	public UISprite Sprite_DefBG = null;
	public UISprite Sprite_Def = null;
	public UILabel Lbl_DefName = null;

	public UISlicedSprite SSprite_BG1 = null;
	public UISlicedSprite SSprite_BG2 = null;
	public UIButtonDelegate SSprite_BG2_Delegate = null;
	public UISprite Sprite_star_3 = null;
	public UISprite Sprite_star_4 = null;
	public UISprite Sprite_Win = null;
	public UISprite Sprite_star_2 = null;
	public UISprite Sprite_star_1 = null;

	public TweenScale TScale_Treasure = null;
	public TweenScale TScale_TreasureObj = null;
	public UILabel Lbl_Treasure = null; 
	public UISprite Sprite_Treasure = null; 

	public UIPanel Star = null;
	public UIButtonTween Atk = null;
	public UIButtonTween Def = null;
	
	/// <summary>
	/// Holds stars one to four in order, so index i is the star lit when the reward's Star value is
	/// at least i.
	/// </summary>
	private UISprite[] StarS;
	private struct Treasure
	{
		public TweenScale TScaleObj;
		public UISprite Texture;
		public UILabel Text;
	}
	/// <summary>
	/// Built with five slots in Init, but only slot 0 is wired to components.
	/// </summary>
	private Treasure[] TreasureS;

	/// <summary>
	/// Walks every MonoBehaviour under this object, inactive ones included, and binds fields by
	/// GameObject name. When a name matches more than once, the last component found is the one
	/// kept, and `as` gives null if that component is of another type. Renaming a GameObject
	/// silently leaves its field unset.
	/// </summary>
	private void StartComponentLinks()
	{
		MonoBehaviour[] Find = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for(int i=0;i<Find.Length;i++)
		{
			switch(Find[i].gameObject.name)
			{
				case "TScale_Count":TScale_Count=Find[i] as TweenScale;break;
				case "Lbl_AtkFood":Lbl_AtkFood=Find[i] as UILabel;break;
				case "PBar_AtkFood":PBar_AtkFood=Find[i] as UISlider;break;
				case "SSprite_PBar_AtkFood_BG":SSprite_PBar_AtkFood_BG=Find[i] as UISlicedSprite;break;
				case "SSprite_PBar_AtkFood_FG":SSprite_PBar_AtkFood_FG=Find[i] as UISlicedSprite;break;
				case "Sprite_AtkFood":Sprite_AtkFood=Find[i] as UISprite;break;
				case "Lbl_AtkGold":Lbl_AtkGold=Find[i] as UILabel;break;
				case "PBar_AtkGold":PBar_AtkGold=Find[i] as UISlider;break;
				case "SSprite_PBar_AtkGold_BG":SSprite_PBar_AtkGold_BG=Find[i] as UISlicedSprite;break;
				case "SSprite_PBar_AtkGold_FG":SSprite_PBar_AtkGold_FG=Find[i] as UISlicedSprite;break;
				case "Sprite_AtkGold":Sprite_AtkGold=Find[i] as UISprite;break;
				case "Lbl_AtkDragon":Lbl_AtkDragon=Find[i] as UILabel;break;
				case "Sprite_AtkDragon":Sprite_AtkDragon=Find[i] as UISprite;break;
				case "Lbl_AtkScore":Lbl_AtkScore=Find[i] as UILabel;break;
				case "Sprite_AtkScore":Sprite_AtkScore=Find[i] as UISprite;break;
				case "Sprite_AtkBG":Sprite_AtkBG=Find[i] as UISprite;break;
				case "Sprite_Atk":Sprite_Atk=Find[i] as UISprite;break;
				case "Lbl_AtkName":Lbl_AtkName=Find[i] as UILabel;break;
				case "Lbl_DefFood":Lbl_DefFood=Find[i] as UILabel;break;
				case "PBar_DefFood":PBar_DefFood=Find[i] as UISlider;break;
				case "SSprite_PBar_DefFood_BG":SSprite_PBar_DefFood_BG=Find[i] as UISlicedSprite;break;
				case "SSprite_PBar_DefFood_FG":SSprite_PBar_DefFood_FG=Find[i] as UISlicedSprite;break;
				case "Sprite_DefFood":Sprite_DefFood=Find[i] as UISprite;break;
				case "Lbl_DefGold":Lbl_DefGold=Find[i] as UILabel;break;
				case "PBar_DefGold":PBar_DefGold=Find[i] as UISlider;break;
				case "SSprite_PBar_DefGold_BG":SSprite_PBar_DefGold_BG=Find[i] as UISlicedSprite;break;
				case "SSprite_PBar_DefGold_FG":SSprite_PBar_DefGold_FG=Find[i] as UISlicedSprite;break;
				case "Sprite_DefGold":Sprite_DefGold=Find[i] as UISprite;break;
				case "Lbl_DefDragon":Lbl_DefDragon=Find[i] as UILabel;break;
				case "Sprite_DefDragon":Sprite_DefDragon=Find[i] as UISprite;break;
				case "Lbl_DefScore":Lbl_DefScore=Find[i] as UILabel;break;
				case "Sprite_DefScore":Sprite_DefScore=Find[i] as UISprite;break;
				case "Sprite_DefBG":Sprite_DefBG=Find[i] as UISprite;break;
				case "Sprite_Def":Sprite_Def=Find[i] as UISprite;break;
				case "Lbl_DefName":Lbl_DefName=Find[i] as UILabel;break;
				case "SSprite_BG1":SSprite_BG1=Find[i] as UISlicedSprite;break;
				// This GameObject carries both a sliced sprite and a button delegate, so the type
				// is tested to route each one to its own field.
				case "SSprite_BG2":if(Find[i] is UISlicedSprite)
											SSprite_BG2=Find[i] as UISlicedSprite;
										else if(Find[i] is UIButtonDelegate)
											SSprite_BG2_Delegate=Find[i] as UIButtonDelegate;
									break;
				case "Sprite_star_3":Sprite_star_3=Find[i] as UISprite;break;
				case "Sprite_star_4":Sprite_star_4=Find[i] as UISprite;break;
				case "Sprite_Win":Sprite_Win=Find[i] as UISprite;break;
				case "Sprite_star_2":Sprite_star_2=Find[i] as UISprite;break;
				case "Sprite_star_1":Sprite_star_1=Find[i] as UISprite;break;
				case "TScale_Treasure":TScale_Treasure=Find[i] as TweenScale;break;
				case "TScale_TreasureObj":TScale_TreasureObj=Find[i] as TweenScale;break;
				case "Lbl_Treasure":Lbl_Treasure=Find[i] as UILabel;break;
				case "Sprite_Treasure":Sprite_Treasure=Find[i] as UISprite;break;
				case "Star":Star=Find[i] as UIPanel;break;
				case "Atk":Atk=Find[i] as UIButtonTween;break;
				case "Def":Def=Find[i] as UIButtonTween;break;
			}
		}
	}
	
	
	/// <summary>
	/// Linking has to come before Init, because Init reads every linked field.
	/// </summary>
	public void Awake()
	{
		StartComponentLinks();
		Init();    
	}
   

    #region Init value

    /// <summary>
    /// Builds the lookup arrays, hides the treasure object and prepares the tweens that the later
    /// states play.
    /// </summary>
    private void Init()
    {
		StarS = new UISprite[4];
		StarS[0] = Sprite_star_1;
		StarS[1] = Sprite_star_2;
		StarS[2] = Sprite_star_3;
		StarS[3] = Sprite_star_4;
		
		TreasureS = new Treasure[5];
		TreasureS[0].TScaleObj = TScale_TreasureObj;
		TreasureS[0].Texture = Sprite_Treasure;
		TreasureS[0].Text = Lbl_Treasure;
		// The treasure object starts hidden and its scale tween disabled; nothing in this class
		// turns them back on.
		TreasureS[0].TScaleObj.gameObject.SetActive(false);
		TreasureS[0].TScaleObj.enabled = false;
		
		// The count panel grows from 0.01 to full scale over 0.5 s with ease-out when ShowCount
		// plays it.
		SetwTweenScale_Value(TScale_Count, UITweener.Method.EaseOut, 0.5f, new Vector3(0.01f, 0.01f, 1.0f), Vector3.one);
		// Each value label gets a 0.3 s fade from alpha 0, which GetResource and GetPoint trigger
		// through TweenTargetEvent.
		SetwTweenAlpha(Lbl_AtkFood.gameObject);
		SetwTweenAlpha(Lbl_AtkGold.gameObject);
		SetwTweenAlpha(Lbl_AtkScore.gameObject);
		SetwTweenAlpha(Lbl_DefFood.gameObject);
		SetwTweenAlpha(Lbl_DefGold.gameObject);
		SetwTweenAlpha(Lbl_DefScore.gameObject);
		transform.localPosition = new Vector3(DefaultPosX, DefaultPosY, transform.localPosition.z);
		// Clicking the second background routes to ClickOK.
		SSprite_BG2_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(ClickOK);
		// Copies the first background's scale so both backgrounds cover the same area.
		SSprite_BG2.cachedTransform.localScale = SSprite_BG1.cachedGameObject.transform.localScale;
	}

    #endregion



    /// <summary>
    /// Runs at most one state step per frame. A step usually ends with NextStatus, whose delay sets
    /// when the next step may run. The two counting states call NextStatus themselves only once
    /// they are done, so they repeat every frame until then.
    /// </summary>
    public void Update()
    {
        // Time gate: no step runs until Time.time reaches the moment set by NextStatus or Open.
        if (_UpdateTime > Time.time)
            return;

        switch (_Status)
        {
            case UIStatus.Start:
                SetStartResultData();
                NextStatus(0.0f);
                break;

            case UIStatus.ShowCount:
                ShowCount();
                NextStatus(0.5f);
                break;

            case UIStatus.Star_1:
                // Star is a zero-based count, so Star 0 lights only the first star. When the
                // defender wins, every star plays. Skipped stars advance with no delay.
                if (_Reward.Star >= 0 || !_Reward.AtkIsWin)
                {
                    ShowStar_1();
                    NextStatus(0.5f);
                }
                else
                    NextStatus(0.0f);
                break;

            case UIStatus.Star_2:
                if (_Reward.Star >= 1 || !_Reward.AtkIsWin)
                {
                    ShowStar_2();
                    NextStatus(0.5f);
                }
                else
                    NextStatus(0.0f);
                break;

            case UIStatus.Star_3:
                if (_Reward.Star >= 2 || !_Reward.AtkIsWin)
                {
                    ShowStar_3();
                    NextStatus(0.5f);
                }
                else
                    NextStatus(0.0f);
                break;

            case UIStatus.Star_4:
                // No pause follows the fourth star, lit or not, so the steady star sprites appear
                // right away.
                if (_Reward.Star >= 3|| !_Reward.AtkIsWin)
                    ShowStar_4();
                NextStatus(0.0f);
                break;

            case UIStatus.StarS:
                ShowStars();
                NextStatus(0.0f);
                break;

            case UIStatus.GetResource:
                GetResource();
                NextStatus(0.5f);
                break;

            // No NextStatus here; CountResource advances on its own when its bars and counters are
            // finished.
            case UIStatus.CountResource:
                CountResource();
                break;

            case UIStatus.GetPoint:
                GetPoint();
                NextStatus(0.5f);
                break;

            case UIStatus.CountPoint:
                CountPoint();
                break;

            // Finish writes the final values and then moves to None, which ends the sequence.
            case UIStatus.Finish:
                SetFinishResultData();
                NextStatus(0.0f);
                break;
        }
    }

    /// <summary>
    /// Sets the delay before the next step and advances one state. For example, at Time.time 10.0 a
    /// call with 0.5 from ShowCount makes Update skip frames until 10.5 and then run Star_1.
    /// </summary>
    private void NextStatus(float StatusTime)
    {
        _UpdateTime = Time.time + StatusTime;
        _Status = (UIStatus)((byte)_Status + 1);
    }

    /// <summary>
    /// Puts the panel into its blank look before a replay: empty labels, every star on the sprite
    /// named star00_u, and the count and treasure panels hidden.
    /// </summary>
    private void ClearCountData()
    {
        Lbl_AtkName.text = string.Empty;
        Lbl_AtkDragon.text = string.Empty;
        Lbl_AtkScore.text = string.Empty;
        Lbl_AtkFood.text = string.Empty;
        Lbl_AtkGold.text = string.Empty;

        Lbl_DefName.text = string.Empty;
        Lbl_DefDragon.text = string.Empty;
        Lbl_DefScore.text = string.Empty;
        Lbl_DefFood.text = string.Empty;
        Lbl_DefGold.text = string.Empty;
		
		// The atlas is looked up from the sprite name and shared by all four stars.
		UIAtlas CityAtlas = Main.TextureManager.GetAtlasFromTexture("star00_u");
		for(int i=0;i<StarS.Length;i++)
		{
			StarS [i].atlas = CityAtlas;
			StarS [i].spriteName = ("star00_u");		
		}

		TScale_Count.gameObject.SetActive(false);
		TScale_Treasure.gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds a new TweenAlpha to the object each time it is called, so calling it again stacks
    /// another tween. The target alpha is left at the component's default.
    /// </summary>
    private void SetwTweenAlpha(GameObject Obj)
    {
        TweenAlpha TAlpha = Obj.AddComponent<TweenAlpha>();
        TAlpha.method = UITweener.Method.EaseOut;
        TAlpha.duration = 0.3f;
        TAlpha.from = 0.0f;
    }

    /// <summary>
    /// Copies the given curve, duration and start and end scale into an existing TweenScale without
    /// playing it.
    /// </summary>
    private void SetwTweenScale_Value(TweenScale Obj, UITweener.Method Method, float Duration, Vector3 From, Vector3 To)
    {
        Obj.method = Method;
        Obj.duration = Duration;
        Obj.from = From;
        Obj.to = To;
    }

    /// <summary>
    /// Points both the Atk and Def button tweens at the same object and fires them as if clicked,
    /// which plays that object's tweens forward or in reverse.
    /// </summary>
    private void TweenTargetEvent(GameObject Obj, bool Forward)
    {
		if(Forward)
		{
			Atk.playDirection=AnimationOrTween.Direction.Forward;
			Def.playDirection=AnimationOrTween.Direction.Forward;
		}
		else
		{
			Atk.playDirection=AnimationOrTween.Direction.Reverse;
			Def.playDirection=AnimationOrTween.Direction.Reverse;
		}
		Atk.tweenTarget=Obj;
		Atk.OnClick();
		Def.tweenTarget=Obj;
		Def.OnClick();
    }



    #region Management

    /// <summary>
    /// Hides the treasure panel and plays the count panel's grow-in tween.
    /// </summary>
    private void ShowCount()
    {
		TScale_Treasure.gameObject.gameObject.SetActive(false);
        TweenTargetEvent(TScale_Count.gameObject, true);
    }

    /// <summary>
    /// Needs SetCountData to have run first, since it reads the static reward. Resetting
    /// _UpdateTime to 0 lets the Start step run on the next frame.
    /// </summary>
    public override void Open()
    {
        base.Open();

        ClearCountData();

        _UpdateTime = 0;
        _Status = UIStatus.Start;

        // Final bar fill is the reward divided by the maximum. For example, Atk_Food 300 of
        // Atk_MaxFood 1200 gives 0.25, which is where CountResource stops the bar.
        if (_Reward.AtkIsWin)
        {
            // A maximum of 0 gives a fill of 0 and avoids dividing by zero.
            if (_Reward.Atk_MaxFood == 0)
                _FinalProcessAtkFood = 0;
            else
				_FinalProcessAtkFood = (float)_Reward.Atk_Food / (float)_Reward.Atk_MaxFood;

            if (_Reward.Atk_MaxGold == 0)
                _FinalProcessAtkGold = 0;
            else
				_FinalProcessAtkGold = (float)_Reward.Atk_Gold / (float)_Reward.Atk_MaxGold;

            if (_Reward.Def_MaxFood == 0)
                _FinalProcessDefFood = 0;
            else
				_FinalProcessDefFood = (float)_Reward.Def_Food / (float)_Reward.Def_MaxFood;

            if (_Reward.Def_MaxGold == 0)
                _FinalProcessDefGold = 0;
            else
				_FinalProcessDefGold = (float)_Reward.Def_Gold / (float)_Reward.Def_MaxGold;
        }
        else
        {
            // When the attacker loses, the bars end where SetStartResultData put them: attacker
            // empty and defender full.
            _FinalProcessAtkFood = 0.0f;
            _FinalProcessAtkGold = 0.0f;

            _FinalProcessDefFood = 1.0f;
            _FinalProcessDefGold = 1.0f;
        }
    }
   
	/// <summary>
	/// Runs the same reset and fill computation as Open(), but hands the animation player to the
	/// base Open.
	/// </summary>
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);
		
		ClearCountData();
		
		_UpdateTime = 0;
		_Status = UIStatus.Start;
		
		if (_Reward.AtkIsWin)
		{
			if (_Reward.Atk_MaxFood == 0)
				_FinalProcessAtkFood = 0;
			else
				_FinalProcessAtkFood = (float)_Reward.Atk_Food / (float)_Reward.Atk_MaxFood;
			
			if (_Reward.Atk_MaxGold == 0)
				_FinalProcessAtkGold = 0;
			else
				_FinalProcessAtkGold = (float)_Reward.Atk_Gold / (float)_Reward.Atk_MaxGold;
			
			if (_Reward.Def_MaxFood == 0)
				_FinalProcessDefFood = 0;
			else
				_FinalProcessDefFood = (float)_Reward.Def_Food / (float)_Reward.Def_MaxFood;
			
			if (_Reward.Def_MaxGold == 0)
				_FinalProcessDefGold = 0;
			else
				_FinalProcessDefGold = (float)_Reward.Def_Gold / (float)_Reward.Def_MaxGold;
		}
		else
		{
			_FinalProcessAtkFood = 0.0f;
			_FinalProcessAtkGold = 0.0f;
			
			_FinalProcessDefFood = 1.0f;
			_FinalProcessDefGold = 1.0f;
		}
	}
	
	
	
    /// <summary>
    /// Only clicks that come from a UIButtonDelegate are acted on.
    /// </summary>
    public void ClickOK(object Sender, object e)
    {
        if (Sender == null)
            return;

        UIButtonDelegate Target = Sender as UIButtonDelegate;
        if (Target == null)
            return;

        // While the sequence is still running, a click skips ahead to Finish so the final values
        // show at once, and a second click after that ends the battle. When BeginerAmbushReplay is
        // 1, the first click ends the battle straight away.
        if (_Status != UIStatus.None && Main.FightDataManager.BeginerAmbushReplay != 1)
        {
            _UpdateTime = 0;
            _Status = UIStatus.Finish;
            return;
        }

        Main.FightDataManager.EndBattle();
    }

    #endregion



    #region set Data


    /// <summary>
    /// Static, so every instance of this panel shares the reward that SetCountData last stored.
    /// </summary>
    private static RClient_ReplayReward _Reward;

    /// <summary>
    /// Time.time before which Update does nothing.
    /// </summary>
    private float _UpdateTime;
    /// <summary>
    /// Target bar fills in 0 to 1, computed in Open and read by CountResource and
    /// SetFinishResultData.
    /// </summary>
    private float _FinalProcessAtkFood;
    private float _FinalProcessAtkGold;
    private float _FinalProcessDefFood = 1.0f;
    private float _FinalProcessDefGold = 1.0f;

    /// <summary>
    /// Values the counting states currently show, stepped each frame toward the reward values.
    /// </summary>
    private int _ShowingAtkFood;
    private int _ShowingAtkGold;
    private int _ShowingAtkPoint;

    /// <summary>
    /// These initializers read the static reward when an instance is created. GetResource sets
    /// these values again before counting starts.
    /// </summary>
    private int _ShowingDefFood = _Reward.Def_MaxFood;
    private int _ShowingDefGold = _Reward.Def_MaxGold;
    private int _ShowingDefPoint;

    /// <summary>
    /// Calls Clear on the reward stored so far, then replaces it with the new one.
    /// </summary>
    public static void SetCountData(RClient_ReplayReward Reward)
    {
        _Reward.Clear();

        _Reward = Reward;
    }

    /// <summary>
    /// Lays out the opening look: places the star panel by winner, resets all stars, fills in names
    /// and dragon levels, and blanks the value labels.
    /// </summary>
    private void SetStartResultData()
    {
        if (_Reward.AtkIsWin)
            Star.gameObject.transform.localPosition = new Vector3(AttackerWinPosX, AttackerWinPosY, Star.gameObject.transform.localPosition.z);
        else
            Star.gameObject.transform.localPosition = new Vector3(DefenderWinPosX, DefenderWinPosY, Star.gameObject.transform.localPosition.z);
		
        TScale_Count.gameObject.SetActive(false);
        TScale_Treasure.gameObject.SetActive(false);
		
        UIAtlas CityAtlas = Main.TextureManager.GetAtlasFromTexture("star00_u");
		int i;
		for(i=0;i<StarS.Length;i++)
		{
			StarS [i].atlas = CityAtlas;
			StarS [i].spriteName = ("star00_u");		
		}

        Lbl_AtkName.text = _Reward.Atk_GameName;
		Lbl_AtkDragon.text = string.Format("{0}", _Reward.Atk_DragonLv);
        Lbl_AtkScore.text = string.Empty;
        Lbl_AtkFood.text = string.Empty;
        Lbl_AtkGold.text = string.Empty;

        Lbl_DefName.text = _Reward.Def_GameName;
		Lbl_DefDragon.text = string.Format("{0}", _Reward.Def_DragonLv);
        Lbl_DefScore.text = string.Empty;
        Lbl_DefFood.text = string.Empty;
        Lbl_DefGold.text = string.Empty;

        // The bars start at attacker empty and defender full, which are the points CountResource
        // moves them from.
        PBar_AtkFood.sliderValue = 0;
        PBar_AtkGold.sliderValue = 0;

        PBar_DefFood.sliderValue = 1;
        PBar_DefGold.sliderValue = 1;
    }

    /// <summary>
    /// Shows every final value at once. It runs at the end of a normal sequence and also when
    /// ClickOK skips ahead.
    /// </summary>
    private void SetFinishResultData()
    {
        if (_Reward.AtkIsWin)
        {
            UIAtlas CityAtlas = Main.TextureManager.GetAtlasFromTexture("star00");
			// Lights Star+1 stars, the same count ShowStars uses. For example, Star 2 lights stars
			// one to three.
			for(int i=0;i<_Reward.Star+1;i++)
			{
				StarS [i].atlas = CityAtlas;
				StarS [i].spriteName = ("star00");		
			}
        }
        else
        {
			UIAtlas CityAtlas = Main.TextureManager.GetAtlasFromTexture("star00");
			for(int i=0;i<StarS.Length;i++)
			{
				StarS [i].atlas = CityAtlas;
				StarS [i].spriteName = ("star00");		
			}
        }

        Lbl_AtkName.text = _Reward.Atk_GameName;
		Lbl_AtkDragon.text = string.Format("{0}", _Reward.Atk_DragonLv);
		Lbl_AtkFood.text = string.Format("{0}", _Reward.Atk_Food);
		Lbl_AtkGold.text = string.Format("{0}", _Reward.Atk_Gold);
		Lbl_AtkScore.text = string.Format("{0}", _Reward.Atk_Point);
		
        Lbl_DefName.text = _Reward.Def_GameName;
		Lbl_DefDragon.text = string.Format("{0}", _Reward.Def_DragonLv);
		Lbl_DefFood.text = string.Format("{0}", _Reward.Def_Food);
		Lbl_DefGold.text = string.Format("{0}", _Reward.Def_Gold);
		Lbl_DefScore.text = string.Format("{0}", _Reward.Def_Point);
		
        PBar_AtkFood.sliderValue = _FinalProcessAtkFood;
        PBar_AtkGold.sliderValue = _FinalProcessAtkGold;

        PBar_DefFood.sliderValue = _FinalProcessDefFood;
        PBar_DefGold.sliderValue = _FinalProcessDefGold;
    }

    #endregion



    #region Action

    /// <summary>
    /// Plays the star-one light effect and the star sound. The effect's positions are the star's
    /// world position moved one unit back along z.
    /// </summary>
    private void ShowStar_1()
    {
        Main.RenderManager.ShowUILightObject((int)SystemUnit.CityPVEStar_1, 1, Sprite_star_1.gameObject, Sprite_star_1.gameObject.transform.position - Vector3.forward, Sprite_star_1.gameObject.transform.position - Vector3.forward, 0);
        Main.SoundManager.PlaySound((ushort)SystemSound.Star);
    }

    private void ShowStar_2()
    {
        Main.RenderManager.ShowUILightObject((int)SystemUnit.CityPVEStar_2, 1, Sprite_star_2.gameObject, Sprite_star_2.gameObject.transform.position - Vector3.forward, Sprite_star_2.gameObject.transform.position - Vector3.forward, 0);
        Main.SoundManager.PlaySound((ushort)SystemSound.Star);
    }

    private void ShowStar_3()
    {
        Main.RenderManager.ShowUILightObject((int)SystemUnit.CityPVEStar_3, 1, Sprite_star_3.gameObject, Sprite_star_3.gameObject.transform.position - Vector3.forward, Sprite_star_3.gameObject.transform.position - Vector3.forward, 0);
        Main.SoundManager.PlaySound((ushort)SystemSound.Star);
    }

    private void ShowStar_4()
    {
        Main.RenderManager.ShowUILightObject((int)SystemUnit.CityPVEStar_4, 1, Sprite_star_4.gameObject, Sprite_star_4.gameObject.transform.position - Vector3.forward, Sprite_star_4.gameObject.transform.position - Vector3.forward, 0);
        Main.SoundManager.PlaySound((ushort)SystemSound.Star);
    }

	/// <summary>
	/// Switches the lit stars to the sprite named star00 after their effects: Star+1 stars when the
	/// attacker wins, and all four when the defender wins.
	/// </summary>
	private void ShowStars()
	{
		if (_Reward.AtkIsWin)
		{
			UIAtlas CityAtlas = Main.TextureManager.GetAtlasFromTexture("star00");
			for(int i=0;i<_Reward.Star+1;i++)
            {
				StarS [i].atlas = CityAtlas;
				StarS [i].spriteName = ("star00");		
			}	
		}
		else
		{
			UIAtlas CityAtlas = Main.TextureManager.GetAtlasFromTexture("star00");
			for(int i=0;i<StarS.Length;i++)
			{
				StarS [i].atlas = CityAtlas;
				StarS [i].spriteName = ("star00");		
			}
		}
	}



    /// <summary>
    /// Resets the resource counters to their starting values and fades each label in. The attacker
    /// counts up from 0, and the defender counts down from its maximum.
    /// </summary>
    private void GetResource()
    {
        _ShowingAtkFood = 0;
        Lbl_AtkFood.text = string.Format("{0}", _ShowingAtkFood);
        TweenTargetEvent(Lbl_AtkFood.gameObject, true);

        _ShowingAtkGold = 0;
        Lbl_AtkGold.text = string.Format("{0}", _ShowingAtkGold);
        TweenTargetEvent(Lbl_AtkGold.gameObject, true);

        _ShowingDefFood = _Reward.Def_MaxFood;
        Lbl_DefFood.text = string.Format("{0}", _ShowingDefFood);
        TweenTargetEvent(Lbl_DefFood.gameObject, true);

        _ShowingDefGold = _Reward.Def_MaxGold;
        Lbl_DefGold.text = string.Format("{0}", _ShowingDefGold);
        TweenTargetEvent(Lbl_DefGold.gameObject, true);
    }

    /// <summary>
    /// Runs once per frame until finished. When the attacker wins, each bar moves by Time.deltaTime
    /// per frame and each counter by the attacker amount times Time.deltaTime, rounded up, plus
    /// one, and every value is clamped at its target. When the defender wins, the bars are set to
    /// their final values and the step ends at once.
    /// </summary>
    private void CountResource()
    {
        Main.SoundManager.PlaySound((ushort)SystemSound.CountUp);

        if (_Reward.AtkIsWin)
        {
            // At 50 fps each bar moves 0.02 per frame, so a 0.25 target is reached in about 13
            // frames.
            PBar_AtkFood.sliderValue += Time.deltaTime;
            PBar_AtkGold.sliderValue += Time.deltaTime;

            PBar_DefFood.sliderValue -= Time.deltaTime;
            PBar_DefGold.sliderValue -= Time.deltaTime;

            if (PBar_AtkFood.sliderValue >= _FinalProcessAtkFood)
                PBar_AtkFood.sliderValue = _FinalProcessAtkFood;

            if (PBar_AtkGold.sliderValue >= _FinalProcessAtkGold)
                PBar_AtkGold.sliderValue = _FinalProcessAtkGold;

            if (PBar_DefFood.sliderValue <= _FinalProcessDefFood)
                PBar_DefFood.sliderValue = _FinalProcessDefFood;

            if (PBar_DefGold.sliderValue <= _FinalProcessDefGold)
                PBar_DefGold.sliderValue = _FinalProcessDefGold;

            // For example, Atk_Food 300 at 0.02 s per frame steps by ceil(6)+1 = 7, reaching 300
            // in 43 frames. The +1 keeps small amounts moving every frame.
            _ShowingAtkFood += Mathf.CeilToInt((_Reward.Atk_Food * Time.deltaTime)) + 1;
            if (_ShowingAtkFood > _Reward.Atk_Food)
                _ShowingAtkFood = _Reward.Atk_Food;

            _ShowingAtkGold += Mathf.CeilToInt((_Reward.Atk_Gold * Time.deltaTime)) + 1;
            if (_ShowingAtkGold > _Reward.Atk_Gold)
                _ShowingAtkGold = _Reward.Atk_Gold;

			// The defender's counters step down by the attacker's per-frame amount and are clamped
			// from below at the defender's own value.
			_ShowingDefFood -= Mathf.CeilToInt((_Reward.Atk_Food * Time.deltaTime)) + 1;
            if (_ShowingDefFood < _Reward.Def_Food)
                _ShowingDefFood = _Reward.Def_Food;

			_ShowingDefGold -= Mathf.CeilToInt((_Reward.Atk_Gold * Time.deltaTime)) + 1;
            if (_ShowingDefGold < _Reward.Def_Gold)
                _ShowingDefGold = _Reward.Def_Gold;

            Lbl_AtkFood.text = string.Format("{0}", _ShowingAtkFood);
            Lbl_AtkGold.text = string.Format("{0}", _ShowingAtkGold);

            Lbl_DefFood.text = string.Format("{0}", _ShowingDefFood);
            Lbl_DefGold.text = string.Format("{0}", _ShowingDefGold);

			// The step advances, with a 1 s pause, only when all eight bar and counter values have
			// reached their targets.
			if(PBar_AtkFood.sliderValue >= _FinalProcessAtkFood && PBar_AtkGold.sliderValue >= _FinalProcessAtkGold && PBar_DefFood.sliderValue <= _FinalProcessDefFood && PBar_DefGold.sliderValue <= _FinalProcessDefGold && _ShowingAtkFood >= _Reward.Atk_Food && _ShowingAtkGold >= _Reward.Atk_Gold && _ShowingDefFood <= _Reward.Def_Food && _ShowingDefGold <= _Reward.Def_Gold)
				NextStatus(1.0f);
        }
        else
        {
            PBar_AtkFood.sliderValue = 0.0f;
            PBar_AtkGold.sliderValue = 0.0f;

            PBar_DefFood.sliderValue = 1.0f;
            PBar_DefGold.sliderValue = 1.0f;
			
			NextStatus(1.0f);
        }
    }



    /// <summary>
    /// Resets both score counters to 0 and fades their labels in.
    /// </summary>
    private void GetPoint()
    {
        _ShowingAtkPoint = 0;
        Lbl_AtkScore.text = string.Format("{0}", _ShowingAtkPoint);
        TweenTargetEvent(Lbl_AtkScore.gameObject, true);

        _ShowingDefPoint = 0;
        Lbl_DefScore.text = string.Format("{0}", _ShowingDefPoint);
        TweenTargetEvent(Lbl_DefScore.gameObject, true);
    }

    /// <summary>
    /// The attacker's score steps up by ceil(Atk_Point times Time.deltaTime) plus one per frame,
    /// clamped at Atk_Point.
    /// </summary>
    private void CountPoint()
    {
        Main.SoundManager.PlaySound((ushort)SystemSound.CountUp);

        _ShowingAtkPoint += Mathf.CeilToInt((_Reward.Atk_Point * Time.deltaTime)) + 1;
        if (_ShowingAtkPoint > _Reward.Atk_Point)
            _ShowingAtkPoint = _Reward.Atk_Point;

        // The defender's score starts at 0, steps down and is clamped from below at Def_Point. So
        // when Atk_Point and Def_Point are not negative, it shows Def_Point after the first frame.
        _ShowingDefPoint -= Mathf.CeilToInt((_Reward.Atk_Point * Time.deltaTime)) + 1;
        if (_ShowingDefPoint < _Reward.Def_Point)
            _ShowingDefPoint = _Reward.Def_Point;

        Lbl_AtkScore.text = string.Format("{0}", _ShowingAtkPoint);
        Lbl_DefScore.text = string.Format("{0}", _ShowingDefPoint);

        // Advances after a 0.3 s pause once both scores have reached their targets.
        if (_ShowingAtkPoint >= _Reward.Atk_Point && _ShowingDefPoint <= _Reward.Def_Point)
            NextStatus(0.3f);
    }

    #endregion
}
