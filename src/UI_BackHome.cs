/*
 * Drives the overlay shown while visiting another player's city: a back button that returns to the
 * player's own main mode, a rank button, and a battle-start button. Awake links child components
 * by name and wires handlers, Open places the battle button by screen aspect and hides the rank
 * and battle buttons when the visit came from the chat room, and Close resets the visit source to
 * Rank. SetvisitCityData fills the visited player's name, levels and score.
 */
using UnityEngine;

public class UI_BackHome : UIBase
{
	private const float DefaultPosX = 81;
	private const float DefaultPosY = -28;

	public UIButton Btn_Back;
	public UIButtonScale Btn_Back_Scale;
	public UIButtonOffset Btn_Back_Offset;
	public UIButtonSound Btn_Back_Sound;
	public UIButtonDelegate Btn_Back_Delegate;
	public UISlicedSprite SSprite_Back_BG;
	public UILabel Lbl_PlayerName;
	public UILabel Lbl_PlayerLV;
	public UILabel Lbl_Open_DragonLV;
	public UILabel Lbl_Open_Score;
	public UILabel Lbl_Open_Shield_Time;
	public UILabel Lbl_BattleStart_Text;
	
	public UIButton Btn_Rank;		
	public UIButtonDelegate	Btn_Rank_Delegate;
		
	public UISprite Sprite_Rank_BG;		
	public UISprite Sprite_Rank_Center;	
	public UISprite Sprite_Rank_Center2;	
	public UILabel Lbl_Rank;

	public UIButton Btn_BattleStart;
	public UIButtonDelegate Btn_BattleStart_Delegate;
	public UISprite Sprite_BattleStart;
	public UISlicedSprite SSprite_BattleStart_BG;

	/// <summary>
	/// Matches components by GameObject name; objects with several components are split by type,
	/// and the first matching is-check wins.
	/// </summary>
	private void StartComponentLinks()
	{
		MonoBehaviour[] objects = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for (int i = 0; i < objects.Length; i++)
		{
			switch (objects[i].gameObject.name)
			{
				case "Btn_Back": 
				if (objects[i] is UIButton) Btn_Back = objects[i] as UIButton;
				else if (objects[i] is UIButtonScale) Btn_Back_Scale = objects[i] as UIButtonScale;
				else if (objects[i] is UIButtonOffset) Btn_Back_Offset = objects[i] as UIButtonOffset;
				else if (objects[i] is UIButtonSound) Btn_Back_Sound = objects[i] as UIButtonSound;
				else if (objects[i] is UIButtonDelegate) Btn_Back_Delegate = objects[i] as UIButtonDelegate;
				break;
				case "SSprite_Back_BG": SSprite_Back_BG = objects[i] as UISlicedSprite; break;
				case "Lbl_PlayerName": Lbl_PlayerName = objects[i] as UILabel; break;
				case "Lbl_PlayerLV": Lbl_PlayerLV = objects[i] as UILabel; break;
				case "Lbl_Open_DragonLV": Lbl_Open_DragonLV = objects[i] as UILabel; break;
				case "Lbl_Open_Score": Lbl_Open_Score = objects[i] as UILabel; break;

				case "Btn_Rank": 
				if (objects[i] is UIButton) Btn_Rank = objects[i] as UIButton;
				else if (objects[i] is UIButtonDelegate) Btn_Rank_Delegate = objects[i] as UIButtonDelegate;
				break;
				case "Sprite_Rank_BG": Sprite_Rank_BG = objects[i] as UISprite; break;
				case "Sprite_Rank_Center": Sprite_Rank_Center = objects[i] as UISprite; break;
				case "Sprite_Rank_Center2": Sprite_Rank_Center2 = objects[i] as UISprite; break;
				case "Lbl_Rank": Lbl_Rank = objects[i] as UILabel; break;

				case "Btn_BattleStart": 
				if (objects[i] is UIButton) Btn_BattleStart = objects[i] as UIButton;
				else if (objects[i] is UIButtonDelegate) Btn_BattleStart_Delegate = objects[i] as UIButtonDelegate;
				break;
				case "Sprite_BattleStart": Sprite_BattleStart = objects[i] as UISprite; break;
				case "SSprite_BattleStart_BG": SSprite_BattleStart_BG = objects[i] as UISlicedSprite; break;
				case "Lbl_BattleStart_Text": Lbl_BattleStart_Text = objects[i] as UILabel; break;
			}
		}
	}
	public void Awake()
	{
		StartComponentLinks();
		Init();
	}

	public void Init()
	{
		this.transform.localPosition = new Vector3(DefaultPosX, DefaultPosY, this.transform.localPosition.z);
		// The back handler is added with += while the rank and battle handlers replace any
		// existing handler with =.
		Btn_Back_Delegate.OnClick_Event += Click;
		// Moves the parent of the level label to the main UI's world position, so
		// Main.UIManager.UIMain must already exist when this object wakes.
		Lbl_PlayerLV.transform.parent.transform.position = Main.UIManager.UIMain.transform.position;
		
		Btn_Rank_Delegate.OnClick_Event = VisitRankOnClick;
		Btn_BattleStart_Delegate.OnClick_Event = BattleStartClick;

		GlobalFunction.SetSprite(Sprite_Rank_Center, "BOD_32", string.Empty);
		GlobalFunction.SetSprite(Sprite_Rank_Center2, "Main_7", string.Empty);
		GlobalFunction.SetSprite(Sprite_BattleStart, "Main_1", string.Empty);
		
		Lbl_Rank.text = "排行榜";
		Lbl_BattleStart_Text.text = "開始\n戰鬥";
	}

	public override void Open()
	{
		base.Open();

		// Shifts the battle button right on screens wider than 4:3. For a 16:9 screen the ratio is
		// about 1.7778, giving an offset of about 0.4444 and an x of about 355.6 + 644 = 999.6; at
		// 4:3 the x stays at 644.
		float offsetX = (float)Screen.width / Screen.height - 1.3333f;
		Btn_BattleStart.transform.localPosition = new Vector3(offsetX * 800f + 644f,Btn_BattleStart.transform.localPosition.y,Btn_BattleStart.transform.localPosition.z);

		// Both buttons are hidden when the visit was started from the chat room and shown for
		// every other source.
		GlobalFunction.SetActiveCarefully(Btn_BattleStart.gameObject, Main.MainSceneManager.visitByUI != MainSceneManager.EnumVisitByUI.ChatRoom);
		GlobalFunction.SetActiveCarefully(Btn_Rank.gameObject, Main.MainSceneManager.visitByUI != MainSceneManager.EnumVisitByUI.ChatRoom);
	}

	/// <summary>
	/// Same layout and visibility steps as Open(), but the base class opens it through the given
	/// animation player.
	/// </summary>
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);

		float offsetX = (float)Screen.width / Screen.height - 1.3333f;
		Btn_BattleStart.transform.localPosition = new Vector3(offsetX * 800f + 644f,Btn_BattleStart.transform.localPosition.y,Btn_BattleStart.transform.localPosition.z);

		GlobalFunction.SetActiveCarefully(Btn_BattleStart.gameObject, Main.MainSceneManager.visitByUI != MainSceneManager.EnumVisitByUI.ChatRoom);
		GlobalFunction.SetActiveCarefully(Btn_Rank.gameObject, Main.MainSceneManager.visitByUI != MainSceneManager.EnumVisitByUI.ChatRoom);
	}

	public override void Close()
	{
		base.Close();
		// The next visit starts with Rank as its source unless the caller sets visitByUI again.
		Main.MainSceneManager.visitByUI = MainSceneManager.EnumVisitByUI.Rank;
	}
	
	private void Click(object Sender, object e)
	{
		if (Sender == null)
		{
			return;
		}
		
		UIButtonDelegate _sender = Sender as UIButtonDelegate;
		if (_sender == null) 
		{
			return;
		}

		// Returning home only acts while in VisitCity status; the visit's main screen (this one,
		// UI_Main's own labels for the visited player) and rank list are closed before main mode
		// starts.
		if (Main.GameStatus == EGameStatus.VisitCity)
		{
			Main.MainSceneManager.ClearMainMode();
			Main.UIManager.CloseGameUI((int)UI_NUM.UI_BACKHOME);
			Main.UIManager.CloseGameUI((int)UI_NUM.UI_RANK);
			Main.MainSceneManager.MainMode();
		}
	}

	/// <summary>
	/// Outside VisitCity status the click does nothing; otherwise the challenge is started by the
	/// rank UI, which must exist.
	/// </summary>
	private void BattleStartClick(object Sender, object e)
	{
		if (Sender == null)
		{
			return;
		}
		
		UIButtonDelegate _sender = Sender as UIButtonDelegate;
		if (_sender == null) 
		{
			return;
		}

		if (Main.GameStatus == EGameStatus.VisitCity)
		{
			Main.UIManager.UIRank.DoChallenge();
		}
	}

	private void VisitRankOnClick(object Sender, object e)
	{
		if (Sender == null)
		{
			return;
		}
		
		UIButtonDelegate _sender = Sender as UIButtonDelegate;
		if (_sender == null) 
		{
			return;
		}		
		
		// A visit started from Kakao returns to the Kakao UI; every other source, chat room
		// included, opens the rank list.
		switch(Main.MainSceneManager.visitByUI)
		{
			case MainSceneManager.EnumVisitByUI.Kakao:
				Main.UIManager.ShowGameUI((int)UI_NUM.UI_KAKAO, true, false);
				break;
			default:
				Main.UIManager.ShowGameUI((int)UI_NUM.UI_RANK, true, false);
				break;
		}
	}

	/// <summary>
	/// Writes the visited player's data into the labels of the instance registered as
	/// Main.UIManager.UIBackHome rather than through this reference.
	/// </summary>
	public void SetvisitCityData(MainSceneManager.VisitCityPlayerDataBase catchVisitCityPlayerData)
	{
		Main.UIManager.UIBackHome.Lbl_Open_DragonLV.text = catchVisitCityPlayerData.DragonLv.ToString();
		Main.UIManager.UIBackHome.Lbl_Open_Score.text = catchVisitCityPlayerData.score.ToString();
		Main.UIManager.UIBackHome.Lbl_PlayerLV.text = catchVisitCityPlayerData.LV.ToString();
		Main.UIManager.UIBackHome.Lbl_PlayerName.text = catchVisitCityPlayerData.name;
	}
}
