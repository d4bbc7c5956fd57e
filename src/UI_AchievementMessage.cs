/*
 * Shows a pop-up for a completed achievement or for a newly unlocked troop type, and routes its
 * buttons to closing, sharing, or jumping into the achievement list. Awake binds child components
 * by object name and then wires click handlers, so a caller fills the window with
 * LoadAchieveMessageData or LoadTroopEducationMessage and then calls Open. Open decides whether
 * the share button and its reward elements are visible. The group and id kept by
 * LoadAchieveMessageData are later used by the award button to scroll the achievement UI to that
 * entry.
 */
using UnityEngine;

public class UI_AchievementMessage : UIBase
{
	private const float ICON_SCALE = 0.7f;

	public UIPanel Pnl_Message_Window;
	public UILabel Lbl_Message_Title;
	public UILabel Lbl_Message_Description;
	public UILabel Lbl_Message_Message;
	public UISprite Sprite_Message_Star_1;
	public UISprite Sprite_Message_Star_2;
	public UISprite Sprite_Message_Star_3;
	public UISprite Sprite_Message_ItemIcon;

	public UIButton Btn_FBShare;
	public UIButtonScale Btn_FBShare_Scale;
	public UIButtonOffset Btn_FBShare_Offset;
	public UIButtonSound Btn_FBShare_Sound;
	public UIButtonDelegate Btn_FBShare_Delegate;
	
	public UIPanel Pnl_Message_Window_BG;
	public UISprite Sprite_Message_ItemBack;
	public UISlicedSprite SSprite_Achievement_Message_BBG;
	public UIButtonDelegate SSprite_Achievement_Message_BBG_Delegate;
	
	public UISlicedSprite SSprite_FBShare_BG;
	public UILabel Lbl_FB_Txt;
	public UISlicedSprite SSprite_FB_Money;
	public UILabel Lbl_FB_Num;

	public UISprite Sprite_Ruby;
	public UISprite Sprite_Item;

	public UIButton	Btn_GetAward;
	public UIButtonDelegate	Btn_GetAward_Delegate;

	public int showGroup = 0;
	public int showGroup_id = 0;
	/// <summary>
	/// Local positions for the item and money icons when an achievement grants both; index 0 is the
	/// left slot and index 1 the right.
	/// </summary>
	public Vector3[] TwoRewardPos = { new Vector3(-36.11739f, -216.956f, -5f), new Vector3(38.75645f, -216.956f, -5f) };
	/// <summary>
	/// Local position used when only one of the two reward icons is shown.
	/// </summary>
	public Vector3 SingleRewardPos = new Vector3(2.0f, -216.956f, -5f);

	/// <summary>
	/// Troop id read by LoadTroopEducationMessage; the whole method does nothing unless
	/// GlobalFunction.CheckNeedTechEducation accepts this id.
	/// </summary>
	public static int Education_TroopId = 0;

	protected static string LightStarStr = "ICON_star00";
	protected static string DarkStarStr = "ICON_star00_u";
	protected static string BBG_NAME = "ICON_BOD";

	/// <summary>
	/// Scans every MonoBehaviour below this object, inactive ones included, and assigns fields by
	/// GameObject name. When several components share one object, the is-checks pick the field by
	/// type, and the first matching branch wins for each component. If two components of one type
	/// share a name, the later one in the array overwrites the earlier.
	/// </summary>
	private void StartComponentLinks()
	{
		MonoBehaviour[] objects = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for (int i = 0; i < objects.Length; i++)
		{
			switch (objects[i].gameObject.name)
			{
				case "Pnl_Message_Window": Pnl_Message_Window = objects[i] as UIPanel; break;
				case "Lbl_Message_Description": Lbl_Message_Description = objects[i] as UILabel; break;
				case "Lbl_Message_Title": Lbl_Message_Title = objects[i] as UILabel; break;
				case "Lbl_Message_Message": Lbl_Message_Message = objects[i] as UILabel; break;
				case "Sprite_Message_Star_1": Sprite_Message_Star_1 = objects[i] as UISprite; break;
				case "Sprite_Message_Star_2": Sprite_Message_Star_2 = objects[i] as UISprite; break;
				case "Sprite_Message_Star_3": Sprite_Message_Star_3 = objects[i] as UISprite; break;
				case "Sprite_Message_ItemIcon": Sprite_Message_ItemIcon = objects[i] as UISprite; break;
				case "Pnl_Message_Window_BG": Pnl_Message_Window_BG = objects[i] as UIPanel; break;
				case "Sprite_Message_ItemBack": Sprite_Message_ItemBack = objects[i] as UISprite; break;
				case "SSprite_Achievement_Message_BBG":
					if (objects[i] is UISlicedSprite) SSprite_Achievement_Message_BBG = objects[i] as UISlicedSprite;
					else if (objects[i] is UIButtonDelegate) SSprite_Achievement_Message_BBG_Delegate = objects[i] as UIButtonDelegate;
					break;
				case "Btn_FBShare":
					if (objects[i] is UIButton) Btn_FBShare = objects[i] as UIButton;
					else if (objects[i] is UIButtonSound) Btn_FBShare_Sound = objects[i] as UIButtonSound;
					else if (objects[i] is UIButtonDelegate) Btn_FBShare_Delegate = objects[i] as UIButtonDelegate;
					break;
				case "Lbl_FB_Txt": Lbl_FB_Txt = objects[i] as UILabel; break;
				case "SSprite_FB_Money": SSprite_FB_Money = objects[i] as UISlicedSprite; break;
				case "Lbl_FB_Num": Lbl_FB_Num = objects[i] as UILabel; break;
				case "SSprite_FBShare_BG": SSprite_FBShare_BG = objects[i] as UISlicedSprite; break;
				case "Sprite_Ruby": Sprite_Ruby = objects[i] as UISprite; break;
				case "Sprite_Item": Sprite_Item = objects[i] as UISprite; break;
				case "Btn_GetAward":
					if (objects[i] is UIButton) Btn_GetAward = objects[i] as UIButton;
					else if (objects[i] is UIButtonDelegate) Btn_GetAward_Delegate = objects[i] as UIButtonDelegate;
					break;
			}
		}
	}
	public void Awake()
	{
		// Linking must come first because Init dereferences the linked delegates and sprites.
		StartComponentLinks();
		Init();
	}

	public void Init()
	{
		GlobalFunction.SetSprite(SSprite_Achievement_Message_BBG, BBG_NAME, string.Empty);
		// Clicking the dark backdrop behind the window closes it the same way as OnCloseClick.
		SSprite_Achievement_Message_BBG_Delegate.OnClick_Event = OnCloseClick;
		Btn_FBShare_Delegate.OnClick_Event = FBClick;
		// This is the default award-button handler; LoadTroopEducationMessage swaps it to
		// OnCloseClick and LoadAchieveMessageData swaps it back.
		Btn_GetAward_Delegate.OnClick_Event = GetAwardClick;
	}

	//Message for Achievement
	public override void Open()
	{
		// The Android exit flag is set to true on open and passed false again by the close paths.
		Main.BeginerManager.AndroiExitGame(true);
		base.Open();
		// Runs after base.Open so the share button state is refreshed each time the window
		// appears, which also restores it after OnOKClick hid it.
		SetCommunityUI();
		
		Main.RenderManager.ShowUI_TOP2D_LightObject(63, 1, gameObject, gameObject.transform.position + new Vector3(0f, 0f, -0.1f), gameObject.transform.position + new Vector3(0f, 0f, -0.1f), 0);
		Main.SoundManager.PlaySound(SoundManager.eSound.UI_Open);
	}

	/// <summary>
	/// Same steps as Open(), but the base class opens it through the given animation player.
	/// </summary>
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		Main.BeginerManager.AndroiExitGame(true);
		base.Open(AniPlayer);
		SetCommunityUI();
		
		Main.RenderManager.ShowUI_TOP2D_LightObject(63, 1, gameObject, gameObject.transform.position + new Vector3(0f, 0f, -0.1f), gameObject.transform.position + new Vector3(0f, 0f, -0.1f), 0);
		Main.SoundManager.PlaySound(SoundManager.eSound.UI_Open);
	}
		/// <summary>
		/// Returns false while the explore UI or a message box is open, so the achievement list is
		/// not stacked over them; a null reference to either counts as not open.
		/// </summary>
		private bool CheckGuildUI()
	{
		if (Main.UIManager.UIExplore != null)
		{
			if (Main.UIManager.UIExplore.Opened)
			{
				return false;
			}
		}
			
		if (Main.UIManager.UIMessageBox != null) 
			if (Main.UIManager.UIMessageBox.Opened) {
				return false;
		}

		return true;
	}
	/// <summary>
	/// Closes the pop-up first. If flag 237 is not set, it only clears the Android exit flag and
	/// stops. Otherwise, when no blocking UI is open, it shows the achievement UI and scrolls it to
	/// the entry stored by LoadAchieveMessageData. In that path AndroiExitGame(false) is not called
	/// here.
	/// </summary>
	public void GetAwardClick(object sender, object e)
	{
		Close();
		MainSceneManager.onShow  = true;
		
		if( !Main.SaveData.FlagS.GetFlag_Infinity(237)){
			Main.BeginerManager.AndroiExitGame(false);
			return;
		}

		if(CheckGuildUI()){
			Main.UIManager.ShowGameUI((int)UI_NUM.UI_ACHIEVEMENT,true,false);
			Set_AchievementUI_Amount();
		}
	}

	public void Set_AchievementUI_Amount()
	{
		// The achievement UI may not exist yet even after ShowGameUI, so a null check guards the
		// scroll call.
		if(Main.UIManager.UIAchievement == null) 
			return;
		
		Main.UIManager.UIAchievement.SetAchievementShowPos(showGroup_id, showGroup);
	}
	
	public void OnCloseClick(object sender, object e)
	{
		Close();
		MainSceneManager.onShow  = true;
		Main.BeginerManager.AndroiExitGame(false);
	}
	
	/// <summary>
	/// Ignores clicks whose sender is not a UIButtonDelegate; a null sender also fails the cast, so
	/// the first check only returns earlier.
	/// </summary>
	public void FBClick(object sender, object e)
	{
		if (sender == null)
		{
			return;
		}
		
		UIButtonDelegate _sender = sender as UIButtonDelegate;
		if (_sender == null) 
		{
			return;
		}
		
		OnOKClick();
	}
	
	public void OnOKClick()
	{
		Close();
		// Posts the current title and description label text, so the labels must already hold the
		// loaded message when the share button is pressed.
		Main.ISocial.IPost((int)UI_NUM.UI_ACHIEVEMENT_MESSAGE, Lbl_Message_Title.text, Lbl_Message_Description.text);
		MainSceneManager.onShow  = true;
		// The share button stays hidden until SetCommunityUI runs on the next Open.
		Btn_FBShare.gameObject.SetActive(false);
	}
	
	public void OnCanCelClick()
	{}

	public void LoadTroopEducationMessage()
	{
		if (GlobalFunction.CheckNeedTechEducation(UI_AchievementMessage.Education_TroopId) == false)
			return;
		
		// A returned row with ID 0 is treated as no table entry for this troop, and the window is
		// left unchanged.
		DataInfo _data = Main.TableManager.GetDataInfo(GlobalFunction.Int_To_Byte(UI_AchievementMessage.Education_TroopId));
		if (_data.ID == 0)
			return;
		Sprite_Message_ItemIcon.transform.localPosition = new Vector3(-1f,100f,-3f);
		GlobalFunction.SetupSprite(Sprite_Message_ItemIcon, _data.ID, new GetSpriteNameByID(GlobalFunction.GetUnitPicName));
		Sprite_Message_ItemIcon.MakePixelPerfect();
		Lbl_Message_Title.text = "解開新兵種了！";
		Lbl_Message_Description.text = "立刻去訓練新的部隊試試吧！";
		Lbl_Message_Message.text = "恭喜";
		GlobalFunction.SetActiveCarefully(Btn_FBShare_Delegate.gameObject, false);
		// The award button only closes the window in this mode; LoadAchieveMessageData restores
		// GetAwardClick.
		Btn_GetAward_Delegate.OnClick_Event = OnCloseClick;
		
		GlobalFunction.SetActiveCarefully(Sprite_Message_Star_1.cachedGameObject, false);
		GlobalFunction.SetActiveCarefully(Sprite_Message_Star_2.cachedGameObject, false);
		GlobalFunction.SetActiveCarefully(Sprite_Message_Star_3.cachedGameObject, false);
		
		GlobalFunction.SetActiveCarefully(Sprite_Ruby.cachedGameObject, false);
		GlobalFunction.SetActiveCarefully(Sprite_Item.cachedGameObject, false);
	}

	/// <summary>
	/// Fills the window from one achievement record; records with ID 0 or below are ignored and
	/// leave the previous content. The reward layout depends on which rewards are positive. For
	/// example, ItemId 5 with Money 0 puts the item icon at SingleRewardPos and hides the money
	/// icon, while ItemId 5 with Money 100 puts the item on the left slot and the money icon on the
	/// right.
	/// </summary>
	public void LoadAchieveMessageData(AchieveData aData)
	{
		if (aData.ID <= 0 )
			return;

		// Kept for Set_AchievementUI_Amount, which runs later when the award button is pressed.
		showGroup = (int)aData.Group;
		showGroup_id = aData.ID;
		
		if (aData.ItemId > 0 && aData.Money > 0 )
		{
			Sprite_Item.cachedGameObject.SetActive(true);
			Sprite_Item.cachedTransform.localPosition = TwoRewardPos[0];
			ItemData _itemData = Main.TableManager.GetItemData(aData.ItemId);
			GlobalFunction.SetSprite(Sprite_Item, _itemData.IconName, string.Empty);
			// Only the branches with ItemId above 0 call GetItemData, so the table lookup is
			// skipped when there is no item reward.
			GlobalFunction.ItemIconChgColor(_itemData.ID, Sprite_Item, true);
			
			Sprite_Ruby.cachedGameObject.SetActive(true);
			Sprite_Ruby.cachedTransform.localPosition = TwoRewardPos[1];
			GlobalFunction.SetSprite(Sprite_Ruby, "ICON_016", string.Empty);
		}

		else if (aData.ItemId > 0 && aData.Money <= 0)
		{
			Sprite_Item.cachedGameObject.SetActive(true);
			Sprite_Item.cachedTransform.localPosition = SingleRewardPos;
			ItemData _itemData = Main.TableManager.GetItemData(aData.ItemId);
			GlobalFunction.SetSprite(Sprite_Item, _itemData.IconName, string.Empty);
			GlobalFunction.ItemIconChgColor(_itemData.ID, Sprite_Item, true);
			
			Sprite_Ruby.cachedGameObject.SetActive(false);
		}
		else if (aData.ItemId <= 0 && aData.Money > 0)
		{
			Sprite_Item.cachedGameObject.SetActive(false);
			
			Sprite_Ruby.cachedGameObject.SetActive(true);
			Sprite_Ruby.cachedTransform.localPosition = SingleRewardPos;
			GlobalFunction.SetSprite(Sprite_Ruby, "ICON_016", string.Empty);
		}

		else
		{
			Sprite_Item.cachedGameObject.SetActive(false);
			Sprite_Ruby.cachedGameObject.SetActive(false);
		}

		// Turned back on because LoadTroopEducationMessage hides them.
		GlobalFunction.SetActiveCarefully(Sprite_Message_Star_1.cachedGameObject, true);
		GlobalFunction.SetActiveCarefully(Sprite_Message_Star_2.cachedGameObject, true);
		GlobalFunction.SetActiveCarefully(Sprite_Message_Star_3.cachedGameObject, true);

		Lbl_Message_Title.text = aData.Name;
		Lbl_Message_Description.text = aData.Explain;

		Lbl_Message_Message.text = "恭喜";

		GlobalFunction.SetupSprite(Sprite_Message_ItemIcon, aData.PicName, new GetSpriteNameByID(GlobalFunction.GetAchievePicName), true);
		// The scale is multiplied onto whatever SetupSprite left in place, so the final size
		// depends on SetupSprite resetting the scale first.
		Sprite_Message_ItemIcon.cachedTransform.localScale *= ICON_SCALE;
		Sprite_Message_ItemIcon.transform.localPosition = new Vector3(0f, 130f, -3f);

		//Stars
		switch (aData.LV)
		{
			case 0:
				GlobalFunction.SetSprite(Sprite_Message_Star_1, DarkStarStr, string.Empty);
				GlobalFunction.SetSprite(Sprite_Message_Star_2, DarkStarStr, string.Empty);
				GlobalFunction.SetSprite(Sprite_Message_Star_3, DarkStarStr, string.Empty);
			break;

			case 1:
				GlobalFunction.SetSprite(Sprite_Message_Star_1, LightStarStr, string.Empty);
				GlobalFunction.SetSprite(Sprite_Message_Star_2, DarkStarStr, string.Empty);
				GlobalFunction.SetSprite(Sprite_Message_Star_3, DarkStarStr, string.Empty);
			break;

			case 2:
				GlobalFunction.SetSprite(Sprite_Message_Star_1, LightStarStr, string.Empty);
				GlobalFunction.SetSprite(Sprite_Message_Star_2, LightStarStr, string.Empty);
				GlobalFunction.SetSprite(Sprite_Message_Star_3, DarkStarStr, string.Empty);
			break;

			case 3:
				GlobalFunction.SetSprite(Sprite_Message_Star_1, LightStarStr, string.Empty);
				GlobalFunction.SetSprite(Sprite_Message_Star_2, LightStarStr, string.Empty);
				GlobalFunction.SetSprite(Sprite_Message_Star_3, LightStarStr, string.Empty);
			break;
		}

		Btn_GetAward_Delegate.OnClick_Event = GetAwardClick;
	}

	/// <summary>
	/// Shows the share button only when SwitchInfo.Research is not 1, the social service is logged
	/// in, and the login is not Kakao. On iPhone, or once flag 535 is set, the button is shown
	/// without the money sprite and number; otherwise both are shown with the other label.
	/// </summary>
	private void SetCommunityUI()
	{
		if (Main.SwitchInfo.Research == 1)
		{
			Btn_FBShare.gameObject.SetActive(false);
		}

		else
		{
			if (!Main.ISocial.IIsLogin)
			{
				Btn_FBShare.gameObject.SetActive(false);
			}

			else if (Main.ISocial.ILoginType == eLoginType.LoginType_Kakao)
			{
				Btn_FBShare.gameObject.SetActive(false);
			}

			else
			{
				Btn_FBShare.gameObject.SetActive(true);

				if (Application.platform == RuntimePlatform.IPhonePlayer || Main.SaveData.FlagS.GetFlag_Infinity(535))
				{
					Lbl_FB_Txt.text = "分享給朋友";
					
					SSprite_FB_Money.cachedGameObject.SetActive(false);
					Lbl_FB_Num.cachedGameObject.SetActive(false);
				}

				else
				{
					Lbl_FB_Txt.text = "分享並領取";
					
					SSprite_FB_Money.cachedGameObject.SetActive(true);
					Lbl_FB_Num.cachedGameObject.SetActive(true);
				}
			}
		}
	}
}
