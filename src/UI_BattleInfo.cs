/*
 * Fills the pre-battle info panel that compares two players, an attacker and a defender.
 * SetBattleInfo stores both players, the resource data and a mode flag in static fields, so it
 * must run before Open. Awake first binds the widget fields by child name and resets the panel
 * position. Each Open calls SetUpUI, which lays out the panel for the battle kind, writes the
 * resource labels and bars, sets the star percentages through SetupStarPercent, and colours each
 * side by whether it is the local user. The parameterless Open also shows or hides the defender's
 * food and stone buff badges from active events in PVP.
 */
using UnityEngine;
using System;

public class UI_BattleInfo : UIBase
{
	public UILabel Lbl_DefFood;
	public UISlider PBar_DefFood;
	public UISlicedSprite SSprite_PBar_DefFood_BG;
	public UISlicedSprite SSprite_PBar_DefFood_FG;
	public UISprite Sprite_DefFood;
	
	public UISlider DefFoodBuff;
	public UISprite Sprite_DefFoodBuff_BG;
	public UILabel Lbl_DefFoodBuff;
	
	public UILabel Lbl_DefStone;
	public UISlider PBar_DefStone;
	public UISlicedSprite SSprite_PBar_DefStone_BG;
	public UISlicedSprite SSprite_PBar_DefStone_FG;
	public UISprite Sprite_DefStone;
	
	public UISlider DefStoneBuff;
	public UISprite Sprite_DefStoneBuff_BG;
	public UILabel Lbl_DefStoneBuff;
	
	public UILabel Lbl_DefScore;
	public UISprite Sprite_DefScore;
	
	public UILabel Lbl_DefDragon;
	public UISprite Sprite_DefDragon;
	
	public UILabel Lbl_DefName;
	public UISprite Sprite_DefBG;
		
	public UILabel Lbl_AtkFood;
	public UISlider PBar_AtkFood;
	public UISlicedSprite SSprite_PBar_AtkFood_BG;
	public UISlicedSprite SSprite_PBar_AtkFood_FG;
	public UISprite Sprite_AtkFood;
	
	public UILabel Lbl_AtkStone;
	public UISlider PBar_AtkStone;
	public UISlicedSprite SSprite_PBar_AtkStone_BG;
	public UISlicedSprite SSprite_PBar_AtkStone_FG;
	public UISprite Sprite_AtkStone;
	
	public UILabel Lbl_AtkScore;
	public UISprite Sprite_AtkScore;
	
	public UILabel Lbl_AtkDragon;
	public UISprite Sprite_AtkDragon;
	
	public UILabel Lbl_AtkName;
	public UISprite Sprite_AtkBG;
	
	public UILabel Lbl_Def_1;
	public UILabel Lbl_Def_2;
	public UISprite Sprite_Def;
	
	public UILabel Lbl_Atk_1;
	public UILabel Lbl_Atk_2;
	public UISprite Sprite_Atk;
	
	public UISprite Sprite_BG;
	
	public UISprite Sprite_VS;
	
	public UILabel Lbl_ResChgObj;
	public UISprite Sprite_ResChgObj;

	/// <summary>
	/// Init restores these x and y values on Awake while keeping the panel's current z.
	/// </summary>
	private const float DefaultPosX = 0.0f;
	private const float DefaultPosY = 0.0f;
	/// <summary>
	/// Colour set for whichever side matches the local user; a non-matching attacker slot gets the
	/// Third set and a non-matching defender slot gets the Enemy set.
	/// </summary>
	private Color PlayerColor = new Color (27.0f / 255.0f, 108.0f / 255.0f, 153.0f / 255.0f);
	private Color PlayerWordColor = new Color (1.0f, 251.0f / 255.0f, 221.0f / 255.0f);
	private Color PlayerBgColor = new Color (0.0f / 255.0f, 71.0f / 255.0f, 90.0f / 255.0f);
	
	private Color EnemyColor = new Color (195.0f / 255.0f, 27.0f / 255.0f, 56.0f / 255.0f);
	private Color EnemyWordColor = new Color (66.0f / 255.0f, 58.0f / 255.0f, 62.0f / 255.0f);
	private Color EnemyBgColor = new Color (111.0f / 255.0f, 0.0f / 255.0f, 0.0f / 255.0f);
	
	private Color ThirdColor = new Color (195.0f / 255.0f, 27.0f / 255.0f, 56.0f / 255.0f);
	private Color ThirdWordColor = new Color (66.0f / 255.0f, 58.0f / 255.0f, 62.0f / 255.0f);
	private Color ThirdBgColor = new Color (111.0f / 255.0f, 0.0f / 255.0f, 0.0f / 255.0f);
	
	private readonly Vector3 Def_Sp_Pos = new Vector3(105f, 333f, 0f);
	private readonly Vector3 Atk_Sp_Pos = new Vector3(105f, -346f, 0f);
	
	private readonly Vector3 Text_sp_Scale = new Vector3(194f, 61f, 1f);		
	
	/// <summary>
	/// Banner positions: a side that matches the local user is moved to Atk_Bg_Pos and a side that
	/// does not is moved to Def_Bg_Pos, both scaled by Line_Bg_Scale.
	/// </summary>
	private readonly Vector3 Def_Bg_Pos = new Vector3(93.2f, 340f, 0f);	
	private readonly Vector3 Atk_Bg_Pos = new Vector3(93.2f, -338f, 0f);	
	
	private readonly Vector3 Line_Bg_Scale = new Vector3(260f, 66f, 1f);		
	
	private readonly Vector3 Score_times_Number_Scale = new Vector3(18f, 18f, 1f);	
	private readonly Vector3 Label_Score_times_X_Scale = new Vector3(18f, 13f, 1f);	
	
	public Transform Group_Info;
	public GameObject Group_StarS;
	
	public UILabel Lbl_PlusPercent_S;
	public UILabel Lbl_PlusPercent_A;
	public UILabel Lbl_PlusPercent_B;
	
	/// <summary>
	/// Static, so shared by every instance and kept until the next SetBattleInfo; SetUpUI
	/// dereferences _Atk, _Def and _Res without a null check, so they must be set before any Open.
	/// </summary>
	private static RDBPvpUser _Atk;
	private static RDBPvpUser _Def;
	
	/// <summary>
	/// Chooses between SetUpUI's two display modes: true shows the defender's amounts as plain
	/// counts with bars against castle capacity, false shows them as "+" gains with bars against
	/// the defender's own stock.
	/// </summary>
	private static bool _IsNowValue;
	
	private static RClient_CanGetRes _Res;
	
	/// <summary>
	/// Walks every child MonoBehaviour, inactive ones included, and assigns it to the field named
	/// like its GameObject; an as cast yields null when the component type differs, and names with
	/// no matching case are skipped.
	/// </summary>
	private void StartComponentLinks ()
	{
		MonoBehaviour[] temp = this.gameObject.GetComponentsInChildren<MonoBehaviour> ( true );
		foreach( var one in temp ){
			switch( one.gameObject.name ){
				case "Lbl_DefFood":
					Lbl_DefFood = one as UILabel;
				break;
				case "PBar_DefFood":
					PBar_DefFood = one as UISlider;
				break;
				case "SSprite_PBar_DefFood_BG":
					SSprite_PBar_DefFood_BG = one as UISlicedSprite;
				break;
				case "SSprite_PBar_DefFood_FG":
					SSprite_PBar_DefFood_FG = one as UISlicedSprite;
				break;
				case "Sprite_DefFood":
					Sprite_DefFood = one as UISprite;
				break;
				case "DefFoodBuff":
					DefFoodBuff = one as UISlider;
				break;
				case "Sprite_DefFoodBuff_BG":
					Sprite_DefFoodBuff_BG = one as UISlicedSprite;
				break;
				case "Lbl_DefFoodBuff":
					Lbl_DefFoodBuff = one as UILabel;
				break;
				case "Lbl_DefStone":
					Lbl_DefStone = one as UILabel;
				break;
				case "PBar_DefStone":
					PBar_DefStone = one as UISlider;
				break;
				case "SSprite_PBar_DefStone_BG":
					SSprite_PBar_DefStone_BG = one as UISlicedSprite;
				break;
				case "SSprite_PBar_DefStone_FG":
					SSprite_PBar_DefStone_FG = one as UISlicedSprite;
				break;
				case "Sprite_DefStone":
					Sprite_DefStone = one as UISprite;
				break;
				case "DefStoneBuff":
					DefStoneBuff = one as UISlider;
				break;
				case "Sprite_DefStoneBuff_BG":
					Sprite_DefStoneBuff_BG = one as UISprite;
				break;
				case "Lbl_DefStoneBuff":
					Lbl_DefStoneBuff = one as UILabel;
				break;
				case "Lbl_DefScore":
					Lbl_DefScore = one as UILabel;
				break;
				case "Sprite_DefScore":
					Sprite_DefScore = one as UISprite;
				break;
				case "Lbl_DefDragon":
					Lbl_DefDragon = one as UILabel;
				break;
				case "Sprite_DefDragon":
					Sprite_DefDragon = one as UISprite;
				break;
				case "Lbl_DefName":
					Lbl_DefName = one as UILabel;
				break;
				case "Sprite_DefBG":
					Sprite_DefBG = one as UISprite;
				break;
				case "Lbl_AtkFood":
					Lbl_AtkFood = one as UILabel;
				break;
				case "PBar_AtkFood":
					PBar_AtkFood = one as UISlider;
				break;
				case "SSprite_PBar_AtkFood_BG":
					SSprite_PBar_AtkFood_BG = one as UISlicedSprite;
				break;
				case "SSprite_PBar_AtkFood_FG":
					SSprite_PBar_AtkFood_FG = one as UISlicedSprite;
				break;
				case "Sprite_AtkFood":
					Sprite_AtkFood= one as UISprite;
				break;
				case "Lbl_AtkStone":
					Lbl_AtkStone = one as UILabel;
				break;
				case "PBar_AtkStone":
					PBar_AtkStone = one as UISlider;
				break;
				case "SSprite_PBar_AtkStone_BG":
					SSprite_PBar_AtkStone_BG = one as UISlicedSprite;
				break;
				case "SSprite_PBar_AtkStone_FG":
					SSprite_PBar_AtkStone_FG = one as UISlicedSprite;
				break;
				case "Sprite_AtkStone":
					Sprite_AtkStone= one as UISprite;
				break;
				case "Lbl_AtkScore":
					Lbl_AtkScore= one as UILabel;
				break;
				case "Sprite_AtkScore":
					Sprite_AtkScore= one as UISprite;
				break;
				case "Lbl_AtkDragon":
					Lbl_AtkDragon= one as UILabel;
				break;
				case "Sprite_AtkDragon":
					Sprite_AtkDragon= one as UISprite;
				break;
				case "Lbl_AtkName":
					Lbl_AtkName = one as UILabel;
				break;
				case "Sprite_AtkBG":
					Sprite_AtkBG = one as UISprite;
				break;
				case "Lbl_Def_1":
					Lbl_Def_1 = one as UILabel;
				break;	
				case "Lbl_Def_2":
					Lbl_Def_2 = one as UILabel;
				break;	
				case "Sprite_Def":
					Sprite_Def = one as UISprite;
				break;	
				case "Lbl_Atk_1":
					Lbl_Atk_1 = one as UILabel;
				break;	
				case "Lbl_Atk_2":
					Lbl_Atk_2 = one as UILabel;
				break;	
				case "Sprite_Atk":
					Sprite_Atk = one as UISprite;
				break;	
				case "Sprite_BG":
					Sprite_BG = one as UISprite;
				break;	
				case "Sprite_VS":
					Sprite_VS = one as UISprite;
				break;	
				case "Lbl_ResChgObj":
					Lbl_ResChgObj = one as UILabel;
				break;	
				case "Sprite_ResChgObj":
					Sprite_ResChgObj = one as UISprite;
				break;
				case "Lbl_PlusPercent_S":
					Lbl_PlusPercent_S = one as UILabel;
					break;
				case "Lbl_PlusPercent_A":
					Lbl_PlusPercent_A = one as UILabel;
					break;
				case "Lbl_PlusPercent_B":
					Lbl_PlusPercent_B = one as UILabel;
					break;
			
			}
		}
		// GameObject.Find searches the whole scene and only returns active objects; if Group_Info
		// is not found, reading transform throws.
		Group_Info = GameObject.Find("Group_Info").transform;
		Group_StarS = GameObject.Find("Group_StarS");
	}
	
	// Use this for initialization
	public void Awake ()
	{
		// Fields must be bound before any Open, since SetUpUI writes through them.
		StartComponentLinks ();
		Init ();
	}
	
	public void Init ()
	{
		// Only x and y are reset; the current z is kept.
		transform.localPosition = new Vector3 (DefaultPosX, DefaultPosY, transform.localPosition.z);
	}
	
	public override void Open ()
	{
		base.Open();
		SetUpUI();
		
		//To get event value
		RDBFlagTmpType type;
		Int32 idx_Event = Main.SaveData.FlagS.FindFlagT_Idx(Main.TableManager.GetParm(209).N3);
		Main.SaveData.FlagS.GetFlag_Temporary(idx_Event, out type);
		
		// The defender buff badges can appear only in PVP; every other battle kind hides both.
		if (Main.FightDataManager.BattleKind == FightDataManage.Kind.PVP)
		{
			UInt16 target_sequence = 0;
			// CheckHaveEvent returns through target_sequence which entry of that event's Discount
			// array applies; event 8 drives the food badge and event 7 the stone badge.
			if (GlobalFunction.CheckHaveEvent(8, out target_sequence))
			{
				// The discount is scaled before rounding, so a discount of 0.25 shows "+25%", and
				// 1.5 shows "+150%".
				int eventvalue = Mathf.RoundToInt((float)(Main.Event_Info[8].Discount[target_sequence] * 100));
				string StrEventvalue = string.Format("+{0}%", eventvalue);
				Lbl_DefFoodBuff.text = StrEventvalue;
				DefFoodBuff.gameObject.SetActive(true);
			}
			else
			{
				DefFoodBuff.gameObject.SetActive(false);
			}
			
			if (GlobalFunction.CheckHaveEvent(7, out target_sequence))
			{
				int eventvalue = Mathf.RoundToInt((float)(Main.Event_Info[7].Discount[target_sequence] * 100));
				string StrEventvalue = string.Format("+{0}%", eventvalue);
				Lbl_DefStoneBuff.text = StrEventvalue;
				DefStoneBuff.gameObject.SetActive(true);
			}
			else
			{
				DefStoneBuff.gameObject.SetActive(false);
			}
			
		}
		else
		{
			DefFoodBuff.gameObject.SetActive(false);
			DefStoneBuff.gameObject.SetActive(false);

		}
		
	}
	
	/// <summary>
	/// Unlike the parameterless Open, this overload leaves the buff badges in whatever state they
	/// were last set.
	/// </summary>
	public override void Open (UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);
		SetUpUI();
		
        //To get event value
        RDBFlagTmpType type;
        Int32 idx_Event = Main.SaveData.FlagS.FindFlagT_Idx(Main.TableManager.GetParm(209).N3);
        Main.SaveData.FlagS.GetFlag_Temporary(idx_Event, out type);
			
	}	
		
	/// <summary>
	/// Only stores its arguments; nothing is drawn until the next Open calls SetUpUI.
	/// </summary>
	public static void SetBattleInfo(RDBPvpUser Atk, RDBPvpUser Def, bool IsNowValue, RClient_CanGetRes res)
	{
		_IsNowValue = IsNowValue;
		_Atk = Atk;
		_Def = Def;
		_Res = res;
	}
	
  
	/// <summary>
	/// Parameter 9's N4 is read as a whole-number percentage, so N4 = 30 gives foodPercent 0.3;
	/// that same value scales both food and stone below, while goldPercent from parameter 10 is
	/// only passed on to _Res.
	/// </summary>
	public void SetUpUI()
	{			
		float foodPercent;		
		float goldPercent;
		
		RParm parm = Main.TableManager.GetParm(9);
		foodPercent = parm.N4 / 100f;
		goldPercent = Main.TableManager.GetParm(10).N4 / 100f;
		
		// Explore hides the star group, lifts the info group 80 units and raises the VS sprite;
		// every other kind puts the info group back at its origin and shows the stars.
		switch(Main.FightDataManager.BattleKind){
		case FightDataManage.Kind.Explore:
			GlobalFunction.SetActiveCarefully ( Group_StarS, false );
			Group_Info.localPosition = new Vector3(0f, 80f, 0f );
			Sprite_VS.transform.localPosition = new Vector3(100f, -10f, 0f );
			break;
		default:
			Group_Info.localPosition = Vector3.zero;
			GlobalFunction.SetActiveCarefully ( Group_StarS, true );
			Sprite_VS.transform.localPosition = new Vector3(100f, -47f, 0f );
			break;
		}
		
		if (_IsNowValue)
		{						
			// In both modes the attacker bars are raw stock over the capacity of the attacker's
			// castle level, e.g. 500 food with foodmax 2000 gives 0.25.
			LevelData AtkLvData = Main.TableManager.GetLevelData(_Atk.CastleLv);
			LevelData DefLvData = Main.TableManager.GetLevelData(_Def.CastleLv);
			//Attacker
			Lbl_AtkFood.text =  string.Format("{0}",_Atk.Food);
			PBar_AtkFood.sliderValue = (float)_Atk.Food / AtkLvData.foodmax;
			Lbl_AtkStone.text =  string.Format("{0}", _Atk.Stone);
			PBar_AtkStone.sliderValue = (float)_Atk.Stone / AtkLvData.stonemax;
			Lbl_AtkDragon.text =  string.Format("{0}", _Atk.DragonLv);
			Lbl_AtkScore.text =  string.Format("{0}", _Atk.PointS);
			Lbl_AtkName.text = string.Format("{0}",_Atk.GameName);
			
			//Defender
			if(_Def.Food == _Res.GetFood)
			{
				Lbl_DefFood.text =  string.Format("{0}",_Res.GetPercentFood(foodPercent, goldPercent, true));
				// The bar is the scaled share against the defender's capacity, e.g. 1000 × 0.3 /
				// 2000 = 0.15.
				PBar_DefFood.sliderValue = ((float)_Def.Food * foodPercent) / DefLvData.foodmax;
			}
			else
			{
				Debug.Log(string.Format("[UI_BattleInfo][_IsNowValue = true] Can Get Food:{0} != Warehouse Food + Build Food:{1}",_Def.Food, _Res.GetFood));
				Lbl_DefFood.text =  string.Format("{0}", Mathf.CeilToInt((float)_Def.Food * foodPercent));
				PBar_DefFood.sliderValue = ((float)_Def.Food * foodPercent) / DefLvData.foodmax;
			}
			
			// Stone follows the same match-or-fallback rule as food and is scaled by the same
			// foodPercent.
			if(_Def.Stone == _Res.GetStone)
			{
				Lbl_DefStone.text =  string.Format("{0}", _Res.GetPercentStone(foodPercent, goldPercent, true));
				PBar_DefStone.sliderValue = ((float)_Def.Stone * foodPercent)  / DefLvData.stonemax;
			}
			else
			{
				Debug.Log(string.Format("[UI_BattleInfo][_IsNowValue = true] Can Get Stone:{0} != Warehouse Stone + Build Stone:{1}",_Def.Stone, _Res.GetStone));
				Lbl_DefStone.text =  string.Format("{0}",Mathf.CeilToInt((float)_Def.Stone  * foodPercent));
				PBar_DefStone.sliderValue = ((float)_Def.Stone * foodPercent)  / DefLvData.stonemax;
			}

			
			Lbl_DefDragon.text =  string.Format("{0}", _Def.DragonLv);
			Lbl_DefScore.text =  string.Format("{0}",_Def.PointS);
			Lbl_DefName.text = string.Format("{0}",_Def.GameName);
		}
		else
		{
			// Only the attacker's level data is needed in this mode because the defender bars are
			// measured against the defender's own stock.
			LevelData AtkLvData = Main.TableManager.GetLevelData(_Atk.CastleLv);
			
			//Attacker
			Lbl_AtkFood.text =  string.Format("{0}", _Atk.Food);
			PBar_AtkFood.sliderValue = (float)_Atk.Food / AtkLvData.foodmax;
			Lbl_AtkStone.text =  string.Format("{0}", _Atk.Stone);
			PBar_AtkStone.sliderValue = (float)_Atk.Stone / AtkLvData.stonemax;
			Lbl_AtkDragon.text =  string.Format("{0}", _Atk.DragonLv);
			Lbl_AtkScore.text =  string.Format("{0}", _Atk.PointS);
			Lbl_AtkName.text = string.Format("{0}", _Atk.GameName);
			
			//Defender
			if(_Def.Food == _Res.GetFood)
			{
				// Labels in this mode carry a + sign, and the defender score below is also shown
				// as +PointS.
				Lbl_DefFood.text = string.Format("+{0}", _Res.GetPercentFood(foodPercent, goldPercent, true));
				// The Food > 0 guard avoids dividing by zero; the bar is the share of the stock
				// _Res says can be taken, e.g. 300 of 1000 gives 0.3.
				if(_Def.Food > 0)
				{
					PBar_DefFood.sliderValue = (float)_Res.GetPercentFood(foodPercent, goldPercent, true) / _Def.Food;
				}
				else
				{
					PBar_DefFood.sliderValue = 0f;
				}
			}
			else if(_Def.Food != _Res.GetFood)
			{
				Debug.Log(string.Format("[UI_BattleInfo][_IsNowValue = false] Can Get Food:{0} != Warehouse Food + Build Food:{1}",_Def.Food, _Res.GetFood));
				Lbl_DefFood.text = string.Format("+{0}", Mathf.CeilToInt((float)_Def.Food * foodPercent));
				if(_Def.Food > 0)
				{
					PBar_DefFood.sliderValue = (float)foodPercent;
				}
				else
				{
					PBar_DefFood.sliderValue = 0f;
				}
			}
			
			if(_Def.Stone == _Res.GetStone)
			{
				Lbl_DefStone.text = string.Format("+{0}", _Res.GetPercentStone(foodPercent, goldPercent, true));
				if(_Def.Stone >0)
				{
					PBar_DefStone.sliderValue = (float)_Res.GetPercentStone(foodPercent, goldPercent, true)  / _Def.Stone;
				}
				else
				{
					PBar_DefStone.sliderValue = 0f;
				}
			}
			else if(_Def.Stone != _Res.GetStone)
			{
				Debug.Log(string.Format("[UI_BattleInfo][_IsNowValue = flase] Can Get Stone:{0} != Warehouse Stone + Build Stone:{1}",_Def.Stone, _Res.GetStone));
				Lbl_DefStone.text =  string.Format("+{0}", Mathf.CeilToInt((float)_Def.Stone * foodPercent));
				if(_Def.Stone >0 )
				{
					PBar_DefStone.sliderValue = (float)foodPercent;
				}
				else
				{
					PBar_DefStone.sliderValue = 0f;
				}
			}
							
			
			Lbl_DefDragon.text = string.Format("{0}", _Def.DragonLv);
			Lbl_DefScore.text =	string.Format("+{0}", _Def.PointS);
			Lbl_DefName.text =	string.Format("{0}",_Def.GameName);
		}
		
		// Passes the defender's raw food and stone, which matter only for Mission and Explore,
		// where any nonzero amount turns the star percentages on.
		SetupStarPercent ( _Def.Food, _Def.Stone );
		
		//rank icon set
		if (Main.FightDataManager.BattleKind == FightDataManage.Kind.GloryBattle)
		{
			GlobalFunction.SetSprite( Sprite_AtkScore, "ICON_057", "UIBASE" );
			GlobalFunction.SetSprite( Sprite_DefScore, "ICON_057", "UIBASE" );
		}
		else
		{
			GlobalFunction.SetSprite( Sprite_AtkScore, "ICON_013", "UIBASE" );
			GlobalFunction.SetSprite( Sprite_DefScore, "ICON_013", "UIBASE" );
		}
		
		
		// Each side is checked on its own against the local user ID. A match gets the "Attacker"
		// text, the player colours and the Atk_Bg_Pos banner. A non-match gets the "Defender" text
		// and the Def_Bg_Pos banner, so if neither side matches, both banners end up at
		// Def_Bg_Pos.
		if(_Atk.UserID == Main.SaveData.UserID)
		{
			Lbl_Atk_1.text = "Attacker";	
			Lbl_Atk_1.gameObject.SetActive(true);			
			Lbl_Atk_2.text = "Attacker";
			Lbl_Atk_2.gameObject.SetActive(true);
			
			Sprite_Atk.transform.localPosition =  Atk_Bg_Pos;			
			Sprite_Atk.transform.localScale = Line_Bg_Scale;
			Sprite_Atk.spriteName = "line_10";			
			Sprite_Atk.color = PlayerBgColor; 
			
			Sprite_AtkBG.color = PlayerColor;
		}
		else
		{			
			Lbl_Atk_1.text = "Defender";
			Lbl_Atk_1.gameObject.SetActive(true);
			Lbl_Atk_2.text = "Defender";
			Lbl_Atk_2.gameObject.SetActive(true);
			
			Sprite_Atk.transform.localPosition = Def_Bg_Pos;			
			Sprite_Atk.transform.localScale = Line_Bg_Scale;
			Sprite_Atk.spriteName = "line_10";			
			Sprite_Atk.color = ThirdBgColor;  
			
			Sprite_AtkBG.color = ThirdColor;			
		}
		if(_Def.UserID == Main.SaveData.UserID)
		{			
			Lbl_Def_1.text = "Attacker";
			Lbl_Def_1.gameObject.SetActive(true);
			Lbl_Def_2.text = "Attacker";
			Lbl_Def_2.gameObject.SetActive(true);
			
			Sprite_Def.transform.localPosition = Atk_Bg_Pos;			
			Sprite_Def.transform.localScale = Line_Bg_Scale;
			Sprite_Def.spriteName = "line_10";	
			Sprite_Def.color = PlayerBgColor; 
			
			Sprite_DefBG.color = PlayerColor;
		}
		else
		{
			Lbl_Def_1.text = "Defender";
			Lbl_Def_1.gameObject.SetActive(true);
			Lbl_Def_2.text = "Defender";
			Lbl_Def_2.gameObject.SetActive(true);
			
			Sprite_Def.transform.localPosition = Def_Bg_Pos;			
			Sprite_Def.transform.localScale = Line_Bg_Scale;
			Sprite_Def.spriteName = "line_10";	
			Sprite_Def.color = EnemyBgColor; 
			
			Sprite_DefBG.color = EnemyColor;
		}
	}
	
	/// <summary>
	/// 設定本次戰鬥的資訊
	/// </summary>
	/// <param name="food">攻擊者掠奪到的糧食量</param>
	/// <param name="gold">攻擊者掠奪到的礦石量</param>
	private void SetupStarPercent ( int food, int gold )
	{
		// Only PVP, GloryBattle and Challenge prefix a + sign; every other kind shows a bare
		// number.
		string signString = string.Empty;
		switch(Main.FightDataManager.BattleKind){
		case FightDataManage.Kind.PVP:
		case FightDataManage.Kind.GloryBattle:
		case FightDataManage.Kind.Challenge:
			signString = "+";
			break;
		default:
			signString = string.Empty;
			break;
		}
		
		RParm rp = Main.TableManager.GetParm ( 9 );
		
		float FristStartPercent = 0.0f;
		float SecondStartPercent = 0.0f;
		float ThirdStartPercent = 0.0f;
		
		switch( Main.FightDataManager.BattleKind ){
		case FightDataManage.Kind.PVP:
		case FightDataManage.Kind.GloryBattle:
		case FightDataManage.Kind.Challenge:
			// Each star bonus is how far its threshold parameter exceeds N4, relative to N4: N1 =
			// 150 with N4 = 100 gives 0.5, shown as +50%.
			FristStartPercent = (float)( rp.N1 - rp.N4 ) / (float)rp.N4;
			SecondStartPercent = (float)( rp.N2 - rp.N4 ) / (float)rp.N4;
			ThirdStartPercent = (float)( rp.N3 - rp.N4 ) / (float)rp.N4;
			break;
		case FightDataManage.Kind.Mission:
		case FightDataManage.Kind.Explore:
			// Here all three stars show 100% whenever the defender holds any food or stone, and 0%
			// when both are zero.
			if ( food != 0 || gold != 0 ){
				FristStartPercent = 1f;
				SecondStartPercent = 1f;
				ThirdStartPercent = 1f;
			}else{
				FristStartPercent = 0f;
				SecondStartPercent = 0f;
				ThirdStartPercent = 0f;
			}
			break;
		default:
			FristStartPercent = 0f;
			SecondStartPercent = 0f;
			ThirdStartPercent = 0f;
			break;
		}
		
		
		// The int cast truncates toward zero, so 0.499 shows 49%, not 50%.
		Lbl_PlusPercent_S.text = string.Format( "{0}{1}%", signString, (int)(FristStartPercent * 100) );
		Lbl_PlusPercent_A.text = string.Format( "{0}{1}%", signString, (int)(SecondStartPercent * 100) );
		Lbl_PlusPercent_B.text = string.Format( "{0}{1}%", signString, (int)(ThirdStartPercent * 100) );
	}
}
