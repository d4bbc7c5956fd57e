/*
 * Shows a coin widget with a hero's photo, name sprites and star rank. Awake caches the GameObject
 * and links the child sprites by their object names. SetHero links them too, so it works even if
 * called before Awake. SetHero either blanks the coin or fills in the name and photo and passes
 * the rank to SetStar, which shows the stars and tints the sprites. IsCopper recolors the name and
 * background and needs the sprites already linked.
 */
using UnityEngine;

public class UI_CoinPrefab : MonoBehaviour {

	private const string BGName_Empty = "COIN_01";
	private const string BGName_Hero  = "COIN_02";
	private const string BGName_HeroPure  = "COIN_03";
	private const string BGName_PureColor= "BOD_32";
	public GameObject CachedObject;


	private UISprite ART_Background;
	public UISprite Sprite_Photo;
	private UISprite Sprite_Name0;
	private UISprite Sprite_Name1;
	private UISprite Sprite_Bg_1;
	public byte HeroId;

	/// <summary>
	/// Filled from children named Sprite_Star0 to Sprite_Star5; SetHero and SetStar index all six
	/// slots, so each of these children must exist.
	/// </summary>
	private GameObject[] Stars = new GameObject[6];

	public UI_CoinPrefab()
	{

	}

	static Color ColorSliver = new Color(1f, 1f, 1f);
	static Color ColorCopper = new Color(1f, 0.73f, 0.57f);

	static Color ColorRank1 = new Color(0.72f, 0.72f, 0.75f);
	static Color ColorRank2 = new Color(0.87f, 0.95f, 0.81f);
	static Color ColorRank3 = new Color(0.82f, 0.95f, 0.99f);
	static Color ColorRank4 = new Color(1f, 0.91f, 0.72f);
	static Color ColorRank5 = new Color(1f, 0.88f, 0.88f);
	static Color ColorRank6 = new Color(0.94f, 0.88f, 1f);

	public static Color HeroColorRank1 = new Color(1f, 1f, 1f);
	public static Color HeroColorRank2 = new Color(0.25f, 0.53f, 0.21f);
	public static Color HeroColorRank3 = new Color(0.1f, 0.5f, 0.85f);
	public static Color HeroColorRank4 = new Color(0.93f, 0.48f, 0.0f);
	public static Color HeroColorRank5 = new Color(0.88f, 0.21f, 0.21f);
	public static Color HeroColorRank6 = new Color(0.4f, 0.14f, 0.93f);


	void Awake()
	{
		CachedObject = gameObject;
		ComponentLink();
	}

	bool IsInit
	{
		get{ return Sprite_Photo != null; }
	}

	private void ComponentLink()
	{
		// Once the background is linked, later calls from SetHero return here instead of
		// rescanning the children.
		if(ART_Background != null)
			return;

		// Passing true includes inactive children. Sprite slots accept only UISprite components,
		// while a star slot takes the GameObject of any behaviour whose object name matches.
		foreach(MonoBehaviour comp in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
		{
			switch(comp.gameObject.name)
			{
			case"Sprite_Photo":
				if(comp is UISprite)
					Sprite_Photo = comp as UISprite;
				break;

			case"Sprite_Name0":
				if(comp is UISprite)
					Sprite_Name0 = comp as UISprite;
				break;
			
			case"Sprite_Name1":
				if(comp is UISprite)
					Sprite_Name1 = comp as UISprite;
				break;

			case"ART_Background":
				if(comp is UISprite)
					ART_Background = comp as UISprite;
				break;
			
			case"Sprite_Bg_1":
				if(comp is UISprite)
					Sprite_Bg_1 = comp as UISprite;
				break;
			
			
				
				
			case"Sprite_Star0":
				Stars[0] = comp.gameObject;
				break;
			case"Sprite_Star1":
				Stars[1] = comp.gameObject;
				break;
			case"Sprite_Star2":
				Stars[2] = comp.gameObject;
				break;
			case"Sprite_Star3":
				Stars[3] = comp.gameObject;
				break;
			case"Sprite_Star4":
				Stars[4] = comp.gameObject;
				break;
			case"Sprite_Star5":
				Stars[5] = comp.gameObject;
				break;
			}
			
		}

		var Star = transform.FindChild("Stars");

		// With no child named Sprite_Bg_1, the code clones ART_Background under that name. The
		// clone sits behind it at depth -1, is scaled up 100 times and shows the pure-color
		// sprite.
		if(Sprite_Bg_1 == null)
		{
			Sprite_Bg_1 = GlobalFunction.CopySelf(ART_Background.gameObject, "Sprite_Bg_1").GetComponent<UISprite>();
			Sprite_Bg_1.depth = -1;
			Sprite_Bg_1.cachedTransform.localScale = Vector3.one * 100f;
			GlobalFunction.SetSprite(Sprite_Bg_1, BGName_PureColor);
		}
	}
	
	public void SetHero(HeroNameList hero, byte rank = 0)
	{
		ComponentLink();
		
		
		// For an empty coin, the rank argument is ignored. Clearing the atlases leaves the name
		// and photo sprites blank.
		if(hero == HeroNameList.Null)
		{
			ART_Background.spriteName = BGName_Empty;
			
			Sprite_Name0.atlas = null;
			Sprite_Name1.atlas = null;
			Sprite_Photo.atlas = null;

			
			for(int i = 0; i < 6; ++i)
				Stars[i].SetActive(false);
		}
		else
		{
			ART_Background.spriteName = BGName_HeroPure;
			
			// For a hero value named Foo, both name sprites get "Name_FOO" and the photo gets
			// "Foo".
			string sn = string.Format("Name_{0}", hero.ToString().ToUpper());
			GlobalFunction.SetSprite(Sprite_Name0, sn);
			GlobalFunction.SetSprite(Sprite_Name1, sn);
			GlobalFunction.SetSprite(Sprite_Photo, hero.ToString());
			
			SetStar(rank);
		}
		
		// The hero is stored as its enum value cast to byte, and this happens for Null too.
		HeroId = (byte)hero;
	}

	bool _isCopper = false;
	public bool IsCopper
	{
		get{
			return _isCopper;
		}
		set{
			_isCopper = value;

			Sprite_Name0.color = IsCopper ? ColorCopper : ColorSliver;
			Sprite_Name1.color = IsCopper ? ColorCopper : ColorSliver;
			ART_Background.color = IsCopper ? ColorCopper : ColorSliver;

			// The pure-color backing is visible only on non-copper coins.
			GlobalFunction.SetActiveCarefully(Sprite_Bg_1.gameObject, !_isCopper);
		}
	}
	
	/// <summary>
	/// For example, vStar 3 turns on stars 0 to 2 and applies ColorRank3 and HeroColorRank3. Ranks
	/// 0 and 1 share the first colors. Values above 6 show all six stars but leave the colors
	/// unchanged.
	/// </summary>
	private void SetStar(byte vStar)
	{
		for(int i = 0; i < 6; ++i)
			Stars[i].SetActive( i < vStar);
		
		switch(vStar)
		{
		case 0: case 1: Sprite_Bg_1.color = ColorRank1; break;
		case 2: Sprite_Bg_1.color = ColorRank2; break;
		case 3: Sprite_Bg_1.color = ColorRank3; break;
		case 4: Sprite_Bg_1.color = ColorRank4; break;
		case 5: Sprite_Bg_1.color = ColorRank5; break;
		case 6: Sprite_Bg_1.color = ColorRank6; break;
		}
		switch(vStar)
		{
		case 0: case 1: Sprite_Photo.color = HeroColorRank1; break;
		case 2: Sprite_Photo.color = HeroColorRank2; break;
		case 3: Sprite_Photo.color = HeroColorRank3; break;
		case 4: Sprite_Photo.color = HeroColorRank4; break;
		case 5: Sprite_Photo.color = HeroColorRank5; break;
		case 6: Sprite_Photo.color = HeroColorRank6; break;
		}
	}
}
