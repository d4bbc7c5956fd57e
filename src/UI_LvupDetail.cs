/*
 * Shows a tech-tree entry, or a building's stats, upgrade cost or temporary strengthening, in one
 * detail panel, and runs the matching action when OK is pressed. Awake binds widget fields by
 * child object name, then Init wires the buttons and loads stat weights from parameter row 38 into
 * statics that scale table values. Each Set* method fills five stat rows and the cost widgets,
 * then records _NowStatus, TechID or _UnitID and _NowStep, which OnClick_Event_OK dispatches on.
 * When stone is short, the gold offer's callback re-enters the same Check* method with kind 2,
 * using _CostUnitID and _CostNowStep, which Close leaves untouched.
 */
using System;
using UnityEngine;

public class UI_LvupDetail : UIBase
{
#region 科技樹
	/// <summary>
	/// Public widget fields in these regions are reassigned at Awake by StartComponentLinks, which
	/// matches child object names to these field names. A child renamed in the scene leaves its
	/// field at whatever the inspector held, and Init or the display methods then use that value.
	/// </summary>
	public UIButton Btn_OK;
	public UIButtonScale Btn_OK_Scale;
	public UIButtonOffset Btn_OK_Offset;
	public UIButtonSound Btn_OK_Sound;
	/// <summary>
	/// Init assigns OnClick_Event_OK to this delegate's click event. SetTechnology also stores the
	/// tech id in its Tag, but the OK handler reads TechID instead.
	/// </summary>
	public UIButtonDelegate Btn_OK_Delegate;
	/// <summary>
	/// Discount badge beside the OK button. StartComponentLinks deactivates it as soon as it is
	/// found, and display code shows it only while CheckHaveEvent reports event 11 (tech) or event
	/// 6 (upgrade).
	/// </summary>
	public UISlider BtnBuff;
	public UISprite Sprite_BtnBuff_BG;
	public UILabel Lbl_BtnBuff;
#endregion

#region 建築升級
	public UILabel Lbl_Stone;
	public UISprite Sprite_Stone;
	public UILabel Lbl_Money;
	public UISprite Sprite_Money;
	public UILabel Lbl_Dragon;
	public UISprite Sprite_Dragon;
	public UILabel Lbl_Info;
	/// <summary>
	/// Background behind the cost columns on the OK button. It is rescaled to TechButtonScale or
	/// HPPlusButtonScale depending on whether a crystal column is shown.
	/// </summary>
	public UISlicedSprite SSprite_Btn_R_BG;
#endregion

#region 新手教學
	/// <summary>
	/// Marker shown for techs tied to a tutorial stage, based on the stage flag's EvntStatus in
	/// SetTechnology. SetHPPlusInfo and SetLvUpInfo hide it at the start.
	/// </summary>
	public UISprite Sprite_Templet_NewMail;
#endregion

#region 題目
	public UIButton Btn_Back;
	public UIButtonScale Btn_Back_Scale;
	public UIButtonOffset Btn_Back_Offset;
	public UIButtonSound Btn_Back_Sound;
	public UIButtonDelegate Btn_Back_Delegate;
	public UISlicedSprite SSprite_Back;
	public UILabel Lbl_Time;
	/// <summary>
	/// Time-reduction badge. It is deactivated on discovery and shown by SetLvUpInfo only while
	/// event 5 shortens the build time.
	/// </summary>
	public UISlider TimeBuff;
	public UISprite Sprite_TimeBuff_BG;
	public UILabel Lbl_TimeBuff;

	
	public UILabel Lbl_Title;
#endregion

#region 數值H3

#region 1
	/// <summary>
	/// Each numbered block is one stat row. Lbl_Data_N holds the value text, Sprite_Data_N (a
	/// UILabel) holds the caption, PBar_Data_N is the base bar, and PBar_Data_F_N is the overflow
	/// bar that SetBarValue fills once a value passes the row's maximum.
	/// </summary>
	public UILabel Lbl_Data_1;
	public UISlider PBar_Data_1;
	public UISlider PBar_Data_F_1;
	public UISlicedSprite SSprite_Data_BG_1;
	public UISlicedSprite SSprite_Data_FG_1;
	public UISlicedSprite SSprite_Data_FBG_1;
	public UILabel Sprite_Data_1;
#endregion

#region 2
	public UILabel Lbl_Data_2;
	public UISlider PBar_Data_2;
	public UISlider PBar_Data_F_2;
	public UISlicedSprite SSprite_Data_BG_2;
	public UISlicedSprite SSprite_Data_FG_2;
	public UISlicedSprite SSprite_Data_FBG_2;
	public UILabel Sprite_Data_2;
#endregion

#region 3
	public UILabel Lbl_Data_3;
	public UISlider PBar_Data_3;
	public UISlider PBar_Data_F_3;
	public UISlicedSprite SSprite_Data_BG_3;
	public UISlicedSprite SSprite_Data_FG_3;
	public UISlicedSprite SSprite_Data_FBG_3;
	public UILabel Sprite_Data_3;
#endregion

#region 4
	public UILabel Lbl_Data_4;
	public UISlider PBar_Data_4;
	public UISlider PBar_Data_F_4;
	public UISlicedSprite SSprite_Data_BG_4;
	public UISlicedSprite SSprite_Data_FG_4;
	public UISlicedSprite SSprite_Data_FBG_4;
	public UILabel Sprite_Data_4;
#endregion

#region 5
	public UILabel Lbl_Data_5;
	public UISlider PBar_Data_5;
	public UISlider PBar_Data_F_5;
	public UISlicedSprite SSprite_Data_BG_5;
	public UISlicedSprite SSprite_Data_FG_5;
	public UISlicedSprite SSprite_Data_FBG_5;
	public UILabel Sprite_Data_5;
#endregion
	
#endregion



	
	
#region Icon/Desc/BG
	public UISprite Sprite_Line;
	public UISprite Sprite_Icon;
	
	public UISlicedSprite SSprite_BG;
	public UISlicedSprite SSprite_BBG;
	/// <summary>
	/// Init routes this delegate's press event to OnClick_Event_Back, so pressing the backdrop
	/// behaves like Btn_Back.
	/// </summary>
	public UIButtonDelegate SSprite_BBG_Delegate;
#endregion

#region 確認購買
	public UILabel Lbl_Item;
	public UISprite Sprite_Item;
	public UISprite Sprite_Frame;
#endregion

#region MainTarget 主要目標
	public UISprite Sprite_LockIcon;
	/// <summary>
	/// The main-target panel is shown by SetBuildInfoText, SetTechBuildInfo and SetTechTroopInfo
	/// for most troops. It is hidden by SetBuildBasicInfo and for ArmyType 30.
	/// </summary>
	public UIPanel Pnl_MainTarget;
	public UISprite Sprite_MainTargetLockIcon;
	public UILabel Lbl_TroopInfo;
	public UISprite Sprite_MainTargetBG;
	public UILabel Lbl_MainTarget;
	public UISprite Sprite_MainTargetBarA;
	public UISprite Sprite_MainTargetBarB;
	public UISprite Sprite_MainTargetIcon1;
	public UISprite Sprite_MainTargetIcon2;
	public UISprite Sprite_MainTargetIcon3;
#endregion

#region 參數
	//HP 上限
	
	private const int MAX_DRAGONHP = 10000;
	
	//射程
	private const int MAX_RANGE = 5;
	//傷害數
	
	private const int MAX_HIT = 20;
	/// <summary>
	/// Serves as the bar maximum for trainmax × trainslot. In SetTechnology it is also the id
	/// split: ids above 100 get the building layout and the rest the troop layout, so changing it
	/// moves entries between the two.
	/// </summary>
	private const int MAX_TROOPSCHEDULE = 100;
	/// <summary>
	/// Bar maximum for LevelData.road, used only when the hint set contains Dragon.
	/// </summary>
	private const int MAX_ROAD = 150;
	//石頭 儲量上限
	private const int MAX_STONE = 250000;
	//食物 儲量上限
	private const int MAX_FOOD = 250000;
	//食物 生產/小時 上限
	
	private const int MAX_FOODOUTPUT = 1200;
	//石頭 生產/小時 上限
	private const int MAX_STONEOUTPUT = 1200;
	//食物 儲量上限
	
	private const int MAX_FOODCAPACITY = 15000;
	//石頭 儲量上限
	private const int MAX_STONECAPACITY = 15000;
	//**兵力
	
	private const int MAX_UNIT = 50;
	//駐守
	private const int MAX_LEADERSHIP = 20;
	//Max
	private const int MAX_ACTDIS = 10;
	//Max
	private const int MAX_ACTNUM = 10;
#endregion

//主要目標東西變些變化
	//建造/決鬥升級
	private const float HEIGHT_BUTTON = 610;
	//其餘
	private const float HEIGHT_NONEBUTTON = 550;
	//按鈕有東西
	private const float HEIGHT_BUTTON_BUILD = 550;
	//沒有下面按鈕
	private const float HEIGHT_NONEBUTTON_BUILD = 380;
	/// <summary>
	/// Y scale of SSprite_BG for read-only building info, reached through ShowButton false in
	/// SetHPPlusInfo and SetLvUpInfo.
	/// </summary>
	private const float HEIGHT_NONEBUTTON_BUILD_MAINSCENE = 440;
	//移動按鈕到這
	private const float HEIGHT_BUTTON_BUILD_POS_Y = -220;
	/// <summary>
	/// Local Y of Btn_OK in tech layouts. It pairs with HEIGHT_BUTTON (610) for the background and
	/// HEIGHT_BUTTON_POS_BUFF_Y (-265) for the badge.
	/// </summary>
	private const float HEIGHT_BUTTON_POS_Y = -290;	
	//只有按鈕Buff
	private const float HEIGHT_BUTTON_BUILD_BUFF_POS_Y = -200;
	//只有按鈕Buff
	private const float HEIGHT_BUTTON_POS_BUFF_Y = -265;
	//主要目標 ICON A位置從70移到0
	private const float MAINTARGET_A_POS_X = 70f;
	/// <summary>
	/// X positions for the three main-target icons while a tech is locked: 70, 130 and 190, spaced
	/// 60 apart. The UNLOCK_ set below starts at 0 and spaces them 80 apart.
	/// </summary>
	private const float MAINTARGET_B_POS_X = 130f;
	private const float MAINTARGET_C_POS_X = 190f;	
	private const float UNLOCK_MAINTARGET_A_POS_X = 0f;
	private const float UNLOCK_MAINTARGET_B_POS_X = 80f;
	private const float UNLOCK_MAINTARGET_C_POS_X = 160f;


	
	/// <summary>
	/// Static, so every instance shares them. Init sets them from parameter row 38, and every
	/// display method reads them, so Init must run before any Set* call. Example: N1 = 2 gives
	/// HP_WEIGHT 2 and MAX_HP 5000 × 2 = 10000.
	/// </summary>
	private static int HP_WEIGHT;
	private static int TATK_WEIGHT;
	private static int BATK_WEIGHT;
	private static int MAX_HP;
	private static int MAX_TATK;
	private static int MAX_BATK;
	
	/// <summary>
	/// Layout presets for the OK button and its cost anchors. The Tech* set fits stone, money and
	/// dragon level only. The HPPlus* set is wider, moves those anchors left and places Empty_Item
	/// at X 110 for a crystal cost.
	/// </summary>
	private Vector3 TechButtonScale = new Vector3(310f,70f,1);
	private Vector3 TechStone = new Vector3(-120f,0f,-1);
	private Vector3 TechLv = new Vector3(55f,0f,-1);
	private Vector3 TechMoney = new Vector3(-120f,0f,-1);
	private Vector3 TechBuffButtonScale = new Vector3(349f,42f,1);
	/// <summary>
	/// Scale given to Lbl_BtnBuff whenever the Tech* layout is applied.
	/// </summary>
	public static Vector3 TechBuffLabelSize = new Vector3(20f,20f,1);
	private Vector3 HPPlusButtonScale = new Vector3(425f,70f,1);
	private Vector3 HPPlusStone = new Vector3(-175f,0f,-1);
	private Vector3 HPPlusLv = new Vector3(3f,0f,-1);
	private Vector3 HPPlusItem = new Vector3(110f,0f,-1);
	private Vector3 HPPlusMoney = new Vector3(-175f,0f,-1);
	private Vector3 HPPlusBuffButtonScale = new Vector3(464f,42f,1);
	
	/// <summary>
	/// Scale given to Lbl_TimeBuff by SetLvUpInfo before the time badge is shown.
	/// </summary>
	public static Vector3 TimeBuffLabelSize = new Vector3(18f,18f,1);
	
	/// <summary>
	/// Init replaces this with Lbl_Stone's designed color before anything is tinted red. Cost
	/// labels are reset to it after a red warning, so a later entry does not inherit the warning
	/// color.
	/// </summary>
	private Color DefColor = Color.white;
	
	/// <summary>
	/// _NowStatus selects the OK action, and TechID, _UnitID and _NowStep are its arguments. Close
	/// resets all four, so an OK press after closing does nothing.
	/// </summary>
	private status _NowStatus;
	private int TechID;
	private int _UnitID;
	/// <summary>
	/// _CostUnitID, _CostNowStep and _MoneyCost_Stone carry a pending pay-with-gold request from
	/// the stone-shortfall dialog to its callback. Close does not reset them.
	/// </summary>
	private int _CostUnitID;
	private ETechStep _NowStep;
	private ETechStep _CostNowStep;
	private int _MoneyCost_Stone;
	
	/// <summary>
	/// Binds widget fields by scanning every MonoBehaviour under this object, including inactive
	/// ones because of the true argument, and switching on the owning GameObject's name. Objects
	/// that carry several components (Btn_OK, Btn_Back, SSprite_BBG) are sorted by type. Other
	/// names are cast with as, which yields null for a component of another type. Each such name
	/// must therefore hold one component of the expected type, or a later one on the same object
	/// overwrites the field with null.
	/// </summary>
	private void StartComponentLinks()
	{
		MonoBehaviour[] sSprites = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

		for (int i = 0; i < sSprites.Length; i++)
		{
			string n = sSprites[i].gameObject.name;
			switch (n)
			{
				case "Btn_OK":
					if (sSprites[i] is UIButton)Btn_OK = sSprites[i] as UIButton;
					else if(sSprites[i] is UIButtonScale)Btn_OK_Scale = sSprites[i] as UIButtonScale;
					else if(sSprites[i] is UIButtonOffset)Btn_OK_Offset = sSprites[i] as UIButtonOffset;
					else if(sSprites[i] is UIButtonSound)Btn_OK_Sound = sSprites[i] as UIButtonSound;
					else if(sSprites[i] is UIButtonDelegate)Btn_OK_Delegate = sSprites[i] as UIButtonDelegate;
					continue;
				case "BtnBuff":
					// The badge starts hidden. Only the display methods turn it on, and only while
					// a discount event applies.
					BtnBuff =  sSprites[i] as UISlider;
					BtnBuff.gameObject.SetActive(false);
					continue;
				case "Sprite_BtnBuff_BG":
					Sprite_BtnBuff_BG =  sSprites[i] as UISprite;
					continue;
				case "Lbl_BtnBuff":
					Lbl_BtnBuff =  sSprites[i] as UILabel;
					continue;
				case "Lbl_Stone":
					Lbl_Stone =  sSprites[i] as UILabel;
					continue;
				case "Sprite_Stone":
					Sprite_Stone = sSprites[i] as UISprite;
					continue;
				case "Lbl_Money":
					Lbl_Money =  sSprites[i] as UILabel;
					continue;
				case "Sprite_Money":
					Sprite_Money =  sSprites[i] as UISprite;
					continue;
				case "Lbl_Dragon":
					Lbl_Dragon =  sSprites[i] as UILabel;
					continue;
				case "Sprite_Dragon":
					Sprite_Dragon =  sSprites[i] as UISprite;
					continue;
				case "Lbl_Info":
					Lbl_Info =  sSprites[i] as UILabel;
					continue;
				case "SSprite_Btn_R_BG":
					SSprite_Btn_R_BG =  sSprites[i] as UISlicedSprite;
					continue;
				case "Sprite_Templet_NewMail":
					Sprite_Templet_NewMail =  sSprites[i] as UISprite;
					continue;
				case "Btn_Back":
					if (sSprites[i] is UIButton)Btn_Back = sSprites[i] as UIButton;
					else if(sSprites[i] is UIButtonScale)Btn_Back_Scale = sSprites[i] as UIButtonScale;
					else if(sSprites[i] is UIButtonOffset)Btn_Back_Offset = sSprites[i] as UIButtonOffset;
					else if(sSprites[i] is UIButtonSound)Btn_Back_Sound = sSprites[i] as UIButtonSound;
					else if(sSprites[i] is UIButtonDelegate)Btn_Back_Delegate = sSprites[i] as UIButtonDelegate;
					continue;
				case "SSprite_Back":
					SSprite_Back =  sSprites[i] as UISlicedSprite;
					continue;
				case "Lbl_Time":
					Lbl_Time =  sSprites[i] as UILabel;
					continue;
				case "TimeBuff":
					TimeBuff =  sSprites[i] as UISlider;
					// Hidden like BtnBuff. SetLvUpInfo reactivates it only when event 5 is active.
					TimeBuff.gameObject.SetActive(false);
					continue;
				case "Sprite_TimeBuff_BG":
					Sprite_TimeBuff_BG =  sSprites[i] as UISprite;
					continue;
				case "Lbl_TimeBuff":
					Lbl_TimeBuff =  sSprites[i] as UILabel;
					continue;
				case "Lbl_Title":
					Lbl_Title =  sSprites[i] as UILabel;
					continue;
				case "Lbl_Data_1":
					Lbl_Data_1 =  sSprites[i] as UILabel;
					continue;
				case "PBar_Data_1":
					PBar_Data_1 =  sSprites[i] as UISlider;
					continue;
				case "PBar_Data_F_1":
					PBar_Data_F_1 =  sSprites[i] as UISlider;
					continue;
				case "SSprite_Data_BG_1":
					SSprite_Data_BG_1 =  sSprites[i] as UISlicedSprite;
					continue;
				case "SSprite_Data_FG_1":
					SSprite_Data_FG_1 =  sSprites[i] as UISlicedSprite;
					continue;
				case "SSprite_Data_FBG_1":
					SSprite_Data_FBG_1 =  sSprites[i] as UISlicedSprite;
					continue;
				case "Sprite_Data_1":
					Sprite_Data_1 =  sSprites[i] as UILabel;
					continue;
				case "Lbl_Data_2":
					Lbl_Data_2 =  sSprites[i] as UILabel;
					continue;
				case "PBar_Data_2":
					PBar_Data_2 =  sSprites[i] as UISlider;
					continue;
				case "PBar_Data_F_2":
					PBar_Data_F_2 =  sSprites[i] as UISlider;
					continue;
				case "SSprite_Data_BG_2":
					SSprite_Data_BG_2 =  sSprites[i] as UISlicedSprite;
					continue;
				case "SSprite_Data_FG_2":
					SSprite_Data_FG_2 =  sSprites[i] as UISlicedSprite;
					continue;
				case "SSprite_Data_FBG_2":
					SSprite_Data_FBG_2 =  sSprites[i] as UISlicedSprite;
					continue;
				case "Sprite_Data_2":
					Sprite_Data_2 =  sSprites[i] as UILabel;
					continue;
				case "Lbl_Data_3":
					Lbl_Data_3 =  sSprites[i] as UILabel;
					continue;
				case "PBar_Data_3":
					PBar_Data_3 =  sSprites[i] as UISlider;
					continue;
				case "PBar_Data_F_3":
					PBar_Data_F_3 =  sSprites[i] as UISlider;
					continue;
				case "SSprite_Data_BG_3":
					SSprite_Data_BG_3 =  sSprites[i] as UISlicedSprite;
					continue;
				case "SSprite_Data_FG_3":
					SSprite_Data_FG_3 =  sSprites[i] as UISlicedSprite;
					continue;
				case "SSprite_Data_FBG_3":
					SSprite_Data_FBG_3 =  sSprites[i] as UISlicedSprite;
					continue;
				case "Sprite_Data_3":
					Sprite_Data_3 =  sSprites[i] as UILabel;
					continue;
				case "Lbl_Data_4":
					Lbl_Data_4 =  sSprites[i] as UILabel;
					continue;
				case "PBar_Data_4":
					PBar_Data_4 =  sSprites[i] as UISlider;
					continue;
				case "PBar_Data_F_4":
					PBar_Data_F_4 =  sSprites[i] as UISlider;
					continue;
				case "SSprite_Data_BG_4":
					SSprite_Data_BG_4 =  sSprites[i] as UISlicedSprite;
					continue;
				case "SSprite_Data_FG_4":
					SSprite_Data_FG_4 =  sSprites[i] as UISlicedSprite;
					continue;
				case "SSprite_Data_FBG_4":
					SSprite_Data_FBG_4 =  sSprites[i] as UISlicedSprite;
					continue;
				case "Sprite_Data_4":
					Sprite_Data_4 =  sSprites[i] as UILabel;
					continue;
				case "Lbl_Data_5":
					Lbl_Data_5 =  sSprites[i] as UILabel;
					continue;
				case "PBar_Data_5":
					PBar_Data_5 =  sSprites[i] as UISlider;
					continue;
				case "PBar_Data_F_5":
					PBar_Data_F_5 =  sSprites[i] as UISlider;
					continue;
				case "SSprite_Data_BG_5":
					SSprite_Data_BG_5 =  sSprites[i] as UISlicedSprite;
					continue;
				case "SSprite_Data_FG_5":
					SSprite_Data_FG_5 =  sSprites[i] as UISlicedSprite;
					continue;
				case "SSprite_Data_FBG_5":
					SSprite_Data_FBG_5 =  sSprites[i] as UISlicedSprite;
					continue;
				case "Sprite_Data_5":
					Sprite_Data_5 =  sSprites[i] as UILabel;
					continue;
				case "Sprite_Line":
					Sprite_Line = sSprites[i] as UISprite;
					continue;
				case "Sprite_Icon":
					Sprite_Icon = sSprites[i] as UISprite;
					continue;
				case "SSprite_BG":
					SSprite_BG =  sSprites[i] as UISlicedSprite;
					continue;
				case "SSprite_BBG":
					// The backdrop object carries both the sliced sprite and the delegate that
					// Init wires to OnClick_Event_Back, so it is sorted by type.
					if (sSprites[i] is UISlicedSprite)SSprite_BBG = sSprites[i] as UISlicedSprite;
					else if (sSprites[i] is UIButtonDelegate)SSprite_BBG_Delegate = sSprites[i] as UIButtonDelegate;
					continue;
				case "Lbl_Item":
					Lbl_Item =  sSprites[i] as UILabel;
					continue;
				case "Sprite_Item":
					Sprite_Item = sSprites[i] as UISprite;
					continue;
				case "Sprite_Frame":
					Sprite_Frame = sSprites[i] as UISprite;
					continue;
				case "Sprite_LockIcon":
					Sprite_LockIcon = sSprites[i] as UISprite;
					continue;
				case "Sprite_MainTargetLockIcon":
					Sprite_MainTargetLockIcon = sSprites[i] as UISprite;
					continue;
				case "Pnl_MainTarget":
					Pnl_MainTarget = sSprites[i] as UIPanel;
					continue;
				case "Lbl_TroopInfo":
					Lbl_TroopInfo = sSprites[i] as UILabel;
					continue;
				case "Sprite_MainTargetBG":
					Sprite_MainTargetBG =  sSprites[i] as UISprite;
					continue;
				case "Lbl_MainTarget":
					Lbl_MainTarget =  sSprites[i] as UILabel;
					continue;
				case "Sprite_MainTargetBarA":
					Sprite_MainTargetBarA =  sSprites[i] as UISprite;
					continue;
				case "Sprite_MainTargetBarB":
					Sprite_MainTargetBarB =  sSprites[i] as UISprite;
					continue;
				case "Sprite_MainTargetIcon1":
					Sprite_MainTargetIcon1 = sSprites[i] as UISprite;
					continue;
				case "Sprite_MainTargetIcon2":
					Sprite_MainTargetIcon2 = sSprites[i] as UISprite;
					continue;
				case "Sprite_MainTargetIcon3":
					Sprite_MainTargetIcon3 = sSprites[i] as UISprite;
					continue;
					
			}
		}
	}
	
	/// <summary>
	/// Declared with new, so it hides any inherited Awake rather than overriding it.
	/// StartComponentLinks must come first: Init dereferences Btn_OK_Delegate, Btn_OK, Lbl_Stone
	/// and other bound fields and would throw on any left null.
	/// </summary>
	public new void Awake()
	{
		StartComponentLinks();
		Init();
	}
	
	/// <summary>
	/// Setter-only toggle. True shows the stone cost pair and hides the gold pair, and false does
	/// the reverse. Either way it hides Lbl_Info and shows the dragon-level pair, which undoes an
	/// earlier InfoRes_Active.
	/// </summary>
	private bool StoneRes_Active 
	{
		set{
			Lbl_Stone.cachedGameObject.SetActive(value);
			Sprite_Stone.cachedGameObject.SetActive(value);
			Lbl_Money.cachedGameObject.SetActive(!value);
			Sprite_Money.cachedGameObject.SetActive(!value);
			Lbl_Info.cachedGameObject.SetActive(false);
			Lbl_Dragon.cachedGameObject.SetActive(true);
			Sprite_Dragon.cachedGameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Mirror of StoneRes_Active that shows the gold pair. SetLvUpInfo uses it when no build slot
	/// is free and the whole upgrade is priced in gold.
	/// </summary>
	private bool MoneyRes_Active
	{
		set
		{
			Lbl_Money.cachedGameObject.SetActive(value);
			Sprite_Money.cachedGameObject.SetActive(value);
			Lbl_Stone.cachedGameObject.SetActive(!value);
			Sprite_Stone.cachedGameObject.SetActive(!value);
			Lbl_Info.cachedGameObject.SetActive(false);
			Lbl_Dragon.cachedGameObject.SetActive(true);
			Sprite_Dragon.cachedGameObject.SetActive(true);
		}
	}
	/// <summary>
	/// True hides every cost widget, including the crystal item, and shows only Lbl_Info. False
	/// would show the stone and gold pairs together, so the code switches back with StoneRes_Active
	/// or MoneyRes_Active instead of setting this false.
	/// </summary>
	private bool InfoRes_Active
	{
		set
		{
			Lbl_Info.cachedGameObject.SetActive(value);
			Lbl_Money.cachedGameObject.SetActive(!value);
			Sprite_Money.cachedGameObject.SetActive(!value);
			Lbl_Stone.cachedGameObject.SetActive(!value);
			Sprite_Stone.cachedGameObject.SetActive(!value);
			Lbl_Dragon.cachedGameObject.SetActive(!value);
			Sprite_Dragon.cachedGameObject.SetActive(!value);
			Lbl_Item.cachedGameObject.SetActive(!value);
			Sprite_Item.cachedGameObject.SetActive(!value);
		}
	}
	
	/// <summary>
	/// Wires the three button callbacks, caches DefColor, finds the OK button's cost anchors and
	/// the five stat rows by child name, and reads the stat weights. FindChild returns null for a
	/// missing name and the following .gameObject access would throw, so these child names must
	/// exist under Btn_OK and DataBar.
	/// </summary>
	public void Init()
	{
		Btn_OK_Delegate.OnClick_Event = OnClick_Event_OK;
		Btn_Back_Delegate.OnClick_Event = OnClick_Event_Back;
		SSprite_BBG_Delegate.OnPress_Event = OnClick_Event_Back;
			
		// Must run before any display method tints Lbl_Stone, or a warning color would be cached
		// as the default.
		DefColor = Lbl_Stone.color;
		
		Empty_Item = Btn_OK.gameObject.transform.FindChild("Empty_Item").gameObject;
		Empty_LV = Btn_OK.gameObject.transform.FindChild("Empty_LV").gameObject;
		Empty_Stone = Btn_OK.gameObject.transform.FindChild("Empty_Stone").gameObject;
		Empty_Money = Btn_OK.gameObject.transform.FindChild("Empty_Money").gameObject;
		Empty_Info = Btn_OK.gameObject.transform.FindChild("Empty_Info").gameObject;
		
		DataBar = gameObject.transform.FindChild("DataBar").gameObject;
		Data_1 = DataBar.transform.FindChild("Data_1").gameObject;
		Data_2 = DataBar.transform.FindChild("Data_2").gameObject;
		Data_3 = DataBar.transform.FindChild("Data_3").gameObject;
		Data_4 = DataBar.transform.FindChild("Data_4").gameObject;
		Data_5 = DataBar.transform.FindChild("Data_5").gameObject;
		
		// All three weights come from parameter row 38: N1 weights HP, N2 troop attack and N3
		// building attack. Bar maxima scale with the same weights, so a bar's fill does not change
		// with the weight. Example: weight 3 gives MAX_TATK 3000, and an attack of 150 weighted to
		// 450 fills 0.15, the same as 150/1000.
		RParm Pram = Main.TableManager.GetParm(38);
		HP_WEIGHT = Pram.N1;
		
		RParm Pram1 = Main.TableManager.GetParm(38);
		TATK_WEIGHT = Pram1.N2;
		
		BATK_WEIGHT = Main.TableManager.GetParm(38).N3;
		
		MAX_HP = 5000 * HP_WEIGHT;
		MAX_TATK = 1000 * TATK_WEIGHT;
		MAX_BATK = 1000 * BATK_WEIGHT;
		
		// SetTechBuildInfo and SetTechTroopInfo later write their own heading into this label.
		Lbl_MainTarget.text = String.Empty;
	}
	
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		// The base class starts opening first, then beginner highlights are cleared on every open.
		base.Open(AniPlayer);
		
		Main.BeginerManager.CleanBeginnerLight();
	}
	
	/// <summary>
	/// Clears the display state so a stale _NowStatus cannot send a later OK press to the previous
	/// target. The _Cost* fields stay, because the pay-with-gold callbacks read them after the
	/// dialog. While Main.GameStatus is ReStartGame, the base Close runs without the animation
	/// player.
	/// </summary>
	public override void Close(UIButtonPlayAnimation AniPlayer)
	{
		_NowStatus = status.None;
		TechID = 0;
		_UnitID = 0;
		_NowStep = ETechStep.None;
		
		if(Main.GameStatus == EGameStatus.ReStartGame)
		{
			base.Close();
		}
		else
		{
			base.Close(AniPlayer);
		}
	}
	
	/// <summary>
	/// After the base class handles the finished animation, passes UI id 23 to the beginner
	/// manager. OnClick_Event_OK and OnClick_Event_Back pass the same id to CloseGameUI.
	/// </summary>
	public override void WhenAnimationFinish(UI_AnimationStatus status)
	{
		base.WhenAnimationFinish(status);
		
		Main.BeginerManager.UiOpenCheck(23);
	}
	
	/// <summary>
	/// Writes one stat row: SText goes to the caption label and DText to the value label. SLabel's
	/// parent is activated along with both labels, so a row hidden earlier in the same pass comes
	/// back once it is written.
	/// </summary>
	private void SetInfoText(UILabel SLabel,UILabel DLabel,string SText, string DText)
	{
		SLabel.text = SText;
		DLabel.text = DText;
		
		GlobalFunction.SetActiveCarefully(SLabel.cachedTransform.parent.gameObject, true);
		
		GlobalFunction.SetActiveCarefully(SLabel.cachedGameObject, true);
		GlobalFunction.SetActiveCarefully(DLabel.cachedGameObject, true);
	}
	
	/// <summary>
	/// Draws Value against Max on two sliders. Up to Max, the base slider takes Value/Max and the
	/// overflow slider is 0. Above Max, the base slider is full and the overflow slider shows the
	/// excess as a fraction of Max. Example: Max 1000 and Value 1500 give 1 and 0.5; Value 400
	/// gives 0.4 and 0.
	/// </summary>
	private void SetBarValue(UISlider Slider , UISlider FSlider , UISlicedSprite BG , UISlicedSprite FBG, UISlicedSprite FG , int Max , int Value)
	{
		if(Value > Max)
		{
			Slider.sliderValue = 1;
			int FValue = Value - Max;
			// The cast applies to FValue before the division, so 500/1000 gives 0.5 instead of
			// integer 0.
			FSlider.sliderValue = (float)FValue/Max;
		}
		else
		{
			FSlider.sliderValue = 0;
			// Same float division for the normal case: 400/1000 gives 0.4.
			Slider.sliderValue = (float)Value/Max;
		}
		
		// Activates the slider's parent and both sliders, so the bar reappears even after
		// SetDataBar(false) hid its row.
		GlobalFunction.SetActiveCarefully(Slider.transform.parent.gameObject, true);
		GlobalFunction.SetActiveCarefully(Slider.gameObject, true);
		GlobalFunction.SetActiveCarefully(FSlider.gameObject, true);
	}	
	
#region Value
	/// <summary>
	/// Init finds these under the DataBar child. Each Data_N is the container for stat row N, and
	/// SetDataBar toggles it as a unit.
	/// </summary>
	public GameObject DataBar;
	public GameObject Data_1;
	public GameObject Data_2;
	public GameObject Data_3;
	public GameObject Data_4;
	public GameObject Data_5;

	
	/// <summary>
	/// Position anchors under Btn_OK for the cost columns. The display methods move them with the
	/// Tech* or HPPlus* presets and hide Empty_Item when there is no crystal cost.
	/// </summary>
	private GameObject Empty_Item;
	private GameObject Empty_LV;
	private GameObject Empty_Stone;
	private GameObject Empty_Money;
	private GameObject Empty_Info;
	#endregion
	
	
	//H3數值
	
	private void SetDataBar(bool Active)
	{
		// Shows or hides all five rows at once. Building displays call it with false and rely on
		// SetInfoText and SetBarValue to bring back only the rows they fill. SetTechTroopInfo
		// calls it with true.
		Data_1.SetActive(Active);
		Data_2.SetActive(Active);
		Data_3.SetActive(Active);
		Data_4.SetActive(Active);
		Data_5.SetActive(Active);
	}
	
	#region 科技部分
	
	/// <summary>
	/// Routes the OK press using the state the last Set* call left. Tech uses _NowStep to pick
	/// unlock, purchase or tutorial battle; HpPlus strengthens; Build upgrades. All use kind 1,
	/// which pays in stone. status.Info has no case and falls to default, which shows an error box.
	/// CloseGameUI runs afterwards in every case, even after a Check* method has just opened a
	/// message box.
	/// </summary>
	public void OnClick_Event_OK(object Sender, object e)
	{
		switch (_NowStatus)
		{
			case status.Tech:
				switch (_NowStep)
				{
					case ETechStep.None:
						CheckTechnology(TechID, 1);
						break;
					
					case ETechStep.Purchase:
						CheckPurchaseTroopTechnology(TechID, 1);
                        break;

					case ETechStep.Practice:
						PracticeTroopTechnology(TechID);
						break;
				}
				break;
			
			case status.HpPlus:
				CheckHPPlus(_UnitID, 1);
				break;
			
			case status.Build:
				CheckBuildLvUp(_UnitID, 1);
				break;
			
			case status.None:
				break;
			
			default :
				GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED,CONSTSTRING.UI_LVUP_NONE_ERROR);
				break;
		}

		Main.UIManager.CloseGameUI(23);
	}

	/// <summary>
	/// Validates and sends a tech unlock. It returns silently for an unknown id, an already opened
	/// tech, or an unopened prerequisite (Technology_NeedNo 0 means none); a DrogenLv below the
	/// requirement shows a message. Kind 1 pays in stone and opens the gold offer when stone is
	/// short. Any other kind skips the stone check and sends directly, which is how
	/// UnLockTech_By_Money re-enters with kind 2.
	/// </summary>
	void CheckTechnology(int TechID, byte kind)
	{
		DataInfo Data = Main.TableManager.GetDataInfo(GlobalFunction.Int_To_Byte(TechID));
		if (Data.ID == 0)return;
		
		if(Main.SaveData.IsTechTreeOpend(TechID))return;
		if(Data.Technology_NeedNo != 0)
		{
			if(Main.SaveData.IsTechTreeOpend(Data.Technology_NeedNo) == false)return;
		}
		
		if(Main.SaveData.DrogenLv < Data.Technology_NeedFortLevel)
		{
			GlobalFunction.MessageBox(CONSTSTRING.UI_LVUP_TECH_TITLE,CONSTSTRING.UI_LVUP_TECH_ERROR_DRAGONLV);
			return;
		}
		
		int stone = Data.Technology_NeedStone;
		ushort ID;
		if(GlobalFunction.CheckHaveEvent(11,out ID))
		{
			// Event 11 multiplies the stone cost and rounds up: 1001 stone at 0.8 gives
			// ceil(800.8) = 801. SetTechnology uses the same formula, so the shown price matches
			// the checked one.
			stone = (int)Math.Ceiling(stone*Main.Event_Info[11].Discount[ID]);
		}
		// Only the shortfall is priced in gold: needing 700 with 500 held sets _MoneyCost_Stone to
		// 200, and NeedCostMoney converts those 200. _CostNowStep records the current step so the
		// callback returns to this method.
		if (Main.SaveData.Stone < stone && kind == 1)
		{
			_CostUnitID = TechID;
			_CostNowStep = _NowStep;
			_MoneyCost_Stone = stone - Main.SaveData.Stone;

            GlobalFunction.MessageBox(UI_MessageBox.BoostKind.BuidingUpgradeOrTechUnlock,CONSTSTRING.UI_HINT_UPGRADECLICK_009,
			                                                  CONSTSTRING.UNLOCKTECH_ERROR_DIAMONDS,
			                                                  _MoneyCost_Stone.ToString(),
			                                                  NeedCostMoney().ToString(),
			                                                  UnLockTech_By_Money,null);
		}
		else
		{
			// Sends the unlock request and adds a mail count for the tech through UI_Troop. No
			// stone is deducted locally on this path.
			Main.NetManage.SendMsg_008_001(GlobalFunction.Int_To_Ushort(TechID),kind);
			UI_Troop.AddMailNumByID(GlobalFunction.Int_To_Ushort(TechID));			
		}
	}

	/// <summary>
	/// Same checks and event-11 stone pricing as CheckTechnology, plus a required
	/// CheckNeedTechEducation. SetTechnology selects this path when the tech's tutorial flag has
	/// EvntStatus 0. It sends SendMsg_008_002 and does not add a mail count.
	/// </summary>
	void CheckPurchaseTroopTechnology(int TechID, byte kind)
	{
		DataInfo Data = Main.TableManager.GetDataInfo(GlobalFunction.Int_To_Byte(TechID));
		if (Data.ID == 0)return;
		
		if(Main.SaveData.IsTechTreeOpend(TechID))return;
		if(!GlobalFunction.CheckNeedTechEducation(TechID))return;
		if(Data.Technology_NeedNo != 0)
		{
			if(Main.SaveData.IsTechTreeOpend(Data.Technology_NeedNo) == false)return;
		}
		
		if(Main.SaveData.DrogenLv < Data.Technology_NeedFortLevel)
		{
			GlobalFunction.MessageBox(CONSTSTRING.UI_LVUP_TECH_TITLE,CONSTSTRING.UI_LVUP_TECH_ERROR_DRAGONLV);
			return;
		}
		
		int stone = Data.Technology_NeedStone;
		ushort ID;
		if(GlobalFunction.CheckHaveEvent(11,out ID))
		{
			stone = (int)Math.Ceiling(stone*Main.Event_Info[11].Discount[ID]);
		}
		if (Main.SaveData.Stone < stone && kind == 1)
		{
			_CostUnitID = TechID;
			_CostNowStep = _NowStep;
			_MoneyCost_Stone = stone - Main.SaveData.Stone;
            GlobalFunction.MessageBox(UI_MessageBox.BoostKind.BuidingUpgradeOrTechUnlock, CONSTSTRING.UI_HINT_UPGRADECLICK_009,
			                                                  CONSTSTRING.UNLOCKTECH_ERROR_DIAMONDS,
			                                                  _MoneyCost_Stone.ToString(),
			                                                  NeedCostMoney().ToString(),
			                                                  UnLockTech_By_Money,null);
		}
		else
		{
			Main.NetManage.SendMsg_008_002(GlobalFunction.Int_To_Ushort(TechID),kind);
		}
	}
	
	/// <summary>
	/// Launches the tutorial battle tied to a tech instead of spending anything. It requires
	/// CheckTechEducation and a nonzero mission id. It closes UIs 22 and 23, sets the mission id on
	/// the battle-select UI, resets GameStatus, and clears main-scene and city data before ViewCity
	/// opens the education view with a MissionBattleObj for that mission.
	/// </summary>
	void PracticeTroopTechnology(int TechID)
	{
		DataInfo Data = Main.TableManager.GetDataInfo(GlobalFunction.Int_To_Byte(TechID));
		if (Data.ID == 0)return;
		
		if(!GlobalFunction.CheckTechEducation(TechID))return;
		byte MissionID = GlobalFunction.GetTechEducationMissionID(TechID);
		if(MissionID == 0)return;
		
		Main.UIManager.CloseGameUI(22);
		Main.UIManager.CloseGameUI(23);
		Main.UIManager.UIBattleSelect.MissionID = MissionID;
		//宣告遊戲狀態
		Main.GameStatus = EGameStatus.None;
		
		//清除主場版狀態
		Main.MainSceneManager.ClearMainMode();
		Main.SceneManager.ClearCityData();
		
		// The two zeros are passed through to MissionBattleObj as given; only the mission id comes
		// from the tech.
		MissionBattleObj student = new MissionBattleObj(MissionID, 0, 0);
		Main.FightDataManager.ViewCity(FightDataManage.Kind.Education,student,
		                               FightDataManage.ExitKind.None);
	}
	
#endregion
	
	#region 建築樹

    /// <summary>
    /// Handles both Btn_Back's click and SSprite_BBG's press. It only closes UI 23; resetting the
    /// display state is left to Close.
    /// </summary>
    public void OnClick_Event_Back(object Sender, object e)
	{
		Main.UIManager.CloseGameUI(23);
	}
	
	// Build_Strengthen 一般強化 

	public void CheckHPPlus(int UnitID, byte kind)
	{
		// Applies temporary strengthening to a placed building. It returns silently for a unit
		// missing from the scene, an index outside Map.BuildS, an empty slot, unknown data, or
		// data without flag bit 0; a unit with serial 0 skips the whole body. produceFood and
		// produceMatel act as the food and stone price. Both zero is refused with a message, a
		// stone shortfall under kind 1 is either refused or offered in gold, and a bonus already
		// at maximum is refused.
		BuildEditUnit unit = Main.SceneManager.GetBattleUnit(UnitID) as BuildEditUnit;
		if (unit == null)return;
		if (unit.serial != 0)
		{
			if (unit.ServerIndex < 0)return;
			// ServerIndex indexes Main.SaveData.Map.BuildS, and these two bounds checks guard that
			// access.
			if (unit.ServerIndex >= Main.SaveData.Map.BuildS.Length)return;
			
			RDBBuild Build = Main.SaveData.Map.BuildS[unit.ServerIndex];
			if (Build.ID == 0)return;
			
			DataInfo Data = Main.TableManager.GetDataInfo(Build.ID);
			if (Data.ID == 0)return;
			if(GlobalFunction.GetBitsBoolean(Data.Flags,0) == false)return;
			
			NpcLevelTableData TData = Main.TableManager.GetNpcLevelTableData(Build.ID, Build.LV);

            // A level whose produceFood and produceMatel are both zero has no strengthening price
            // and is refused with a message.
            if (TData.produceFood == 0 && TData.produceMatel == 0)
            {
                GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_HPPLUS_TITLE, CONSTSTRING.UI_HINT_HPPLUSCLICK_001);
                return;
            }
            else
            {
                // The shortfall matters only for kind 1 and a nonzero stone price. Kind 2 comes
                // back from Build_Strengthen_By_Money and skips this block.
                if (TData.produceMatel != 0 && Main.SaveData.Stone < TData.produceMatel && kind == 1)
                {
                    // While tech 26 is not opened and BeginerCheck(99) holds, a stone shortfall is
                    // refused outright instead of offering gold.
                    if (!Main.SaveData.Tech_Tree.Opened(26) && Main.BeginerManager.BeginerCheck(99))
                    {
                        GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_HPPLUS_TITLE, CONSTSTRING.UI_HINT_HPPLUSCLICK_002);
                        return;
                    }
                    else 
                    {
                        // _CostNowStep is not set, because Build_Strengthen_By_Money calls
                        // CheckHPPlus directly. Example: a price of 500 with 300 held sets
                        // _MoneyCost_Stone to 200.
                        _CostUnitID = UnitID;
                        _MoneyCost_Stone = TData.produceMatel - Main.SaveData.Stone;

                        GlobalFunction.MessageBox(UI_MessageBox.BoostKind.BuidingUpgradeOrTechUnlock, CONSTSTRING.UI_HINT_UPGRADECLICK_009,
                                                                          CONSTSTRING.UPGRADEMODE_ERROR_DIAMONDS,
                                                                          _MoneyCost_Stone.ToString(),
                                                                          NeedCostMoney().ToString(),
                                                                          Build_Strengthen_By_Money, null);
                        return;
                    }
                }

                // Maximum bonus for this id and level. At or above it, nothing is sent and nothing
                // is charged.
                ushort MaxHpPlus = GlobalFunction.GetMaxHPPlus(Build.ID, Build.LV);
                if (Build.HP_Plus >= MaxHpPlus)
                {
                    GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_HPPLUS_TITLE, CONSTSTRING.UI_HINT_HPPLUS_FULL);
                    return;
                }
                // Local save data changes in the same call as the send. The bonus jumps to its
                // maximum in one step, food drops by produceFood, and stone drops by produceMatel
                // but floors at 0.
                Main.NetManage.SendMsg_005_008(unit.ServerIndex,unit.serial,kind);
                Build.HP_Plus = MaxHpPlus;
                Main.SaveData.Food -= TData.produceFood;

                // With 0 stone held, nothing is subtracted. Otherwise stone below the price (kind
                // 2) is clamped: 300 held against a 500 price leaves 0.
                if (Main.SaveData.Stone != 0)
                {
                    if (Main.SaveData.Stone < TData.produceMatel)
                    {
                        Main.SaveData.Stone = 0;
                    }
                    else
                    {
                        Main.SaveData.Stone -= TData.produceMatel;
                    }
                }
                // Marks the scene unit as strengthened, matching the HP_Plus just written to the
                // saved map.
                unit.IsHpPlus = true;

                // The effect is placed 100 units back along the camera's forward axis from the
                // unit, between the unit and the camera. The light id comes from the building
                // size.
                Vector3 Distance = unit.Position + GlobalFunction.MainCamera.transform.forward * -100;
                Main.RenderManager.ShowLightObject(GlobalFunction.GetUpgradeAndHPPlusLightID_BySize(unit.TableData.BuildSize), 1, Distance, Distance, 0);

                // Logs the full produceMatel to Google Analytics, even when stone was clamped to 0
                // above.
                GoogleAnalytics.instance.LogEvent("Build", "消耗礦物", "建築防禦", "建築防禦消耗礦物", TData.produceMatel, null);
            }

		}
	}
	
	// Build_LV_Up 升級
	
	public void CheckBuildLvUp(int UnitID, byte kind)
	{ 
		// Starts a building upgrade. Kind 1 pays stone into a free build slot. Kind 2 (from
		// Upgrade_By_Money) skips the stone-shortfall check. Kind becomes 3 when no slot is free,
		// which completes the upgrade at once for a gold price. Checks run in order: placement and
		// bounds, beginner step, CheckCanLVUp, max level, already upgrading, slot and price,
		// dragon level, crystal, stone.
		BuildEditUnit unit = Main.SceneManager.GetBattleUnit(UnitID) as BuildEditUnit;
		if (unit.serial == 0)return;
		if (unit.ServerIndex < 0)return;
		if (unit.ServerIndex >= Main.SaveData.Map.BuildS.Length)return;

		RDBBuild Build = Main.SaveData.Map.BuildS[unit.ServerIndex];
		DataInfo Data = Main.TableManager.GetDataInfo(Build.ID);

		if (Data.ID == 0)return;
		//判斷新手教學有無繼續
		if(Main.BeginerManager.IsLock == true && Main.BeginerManager.NowDoStep == 34)
		{
			Main.BeginerManager.IsLock = false;
			Main.BeginerManager.BeginerFinish(19);
			
		}
		if(GlobalFunction.CheckCanLVUp(Build.ID,Build.LV) == false)
		{
			return;
		}
		if (Build.IsLvMax == true)
		{
			GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_TITLE,CONSTSTRING.UI_HINT_UPGRADECLICK_011);
			return;
		}
		
		// A non-negative index means a slot already holds this serial, so the building is already
		// upgrading and is refused.
		int LvUpIndex = Main.SaveData.Find_BuildLvUpInfoS(unit.serial);
		if (LvUpIndex >= 0)
		{
			GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_TITLE,CONSTSTRING.UI_HINT_UPGRADECLICK_001);
			return;
		}
		
		NpcLevelTableData TData = Main.TableManager.GetNpcLevelTableData(Build.ID, Build.LV);
		// Dragon level, stone, minutes and crystal all come from the building's current id and
		// level.
		int DragonLv = GlobalFunction.GetLvUpDragonLV(Build.ID, Build.LV);
		int Stone = GlobalFunction.GetLvUpStone(Build.ID, Build.LV);
		// Time is in seconds: 30 minutes gives 1800. Events 6 and 5 scale stone and time with
		// rounding up. SetLvUpInfo uses the same formulas for its display.
		int Time = GlobalFunction.GetLvUpMinute(Build.ID, Build.LV) * 60;
		int Crystal = GlobalFunction.GetLvUpCrystal(Build.ID, Build.LV);
		int Money = 0;
		ushort ID;
		if(GlobalFunction.CheckHaveEvent(6,out ID))
		{
			Stone = (int)Math.Ceiling(Stone*Main.Event_Info[6].Discount[ID]);
		}
		if(GlobalFunction.CheckHaveEvent(5,out ID))
		{
			Time = (int)Math.Ceiling(Time * Main.Event_Info[5].Discount[ID]);
		}
		
		//判斷升級格數
		LvUpIndex = Main.SaveData.FindEmty_BuildLvUpInfoS();
		if (LvUpIndex < 0)
		{
			// With no free slot the whole price becomes gold: stone through Translate_MetalToMoney
			// plus time through SecondToMoney, with event 10 discounting only the time part. Kind
			// is forced to 3, so the stone check below is skipped and the gold branch runs.
			// SetLvUpInfo shows the same sum.
			Money = Main.BuildingManager.Translate_MetalToMoney(Stone);
			int MToGold = GlobalFunction.SecondToMoney(Time);
			if(GlobalFunction.CheckHaveEvent(10,out ID))
			{
				MToGold = (int)Math.Ceiling((double)MToGold*Main.Event_Info[10].Discount[ID]);
			}
			Money += MToGold;
			kind = 3;
			if (Main.SaveData.Gold < Money)
			{
				GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_TITLE,CONSTSTRING.UI_HINT_UPGRADECLICK_006);
				return;
			}
		}
		else
		{
			// With a free slot, a stone cost of 0 is refused with the same message used for a gold
			// shortfall.
			if (Stone == 0)
			{
				GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_TITLE,CONSTSTRING.UI_HINT_UPGRADECLICK_006);
				return;
			}
		}
		
		// Compared with the table's required dragon level for the current building level, before
		// crystal and stone.
		if (Main.SaveData.DrogenLv < DragonLv)
		{
			GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_TITLE,CONSTSTRING.UI_HINT_UPGRADECLICK_004);
			return;
		}
		// ItemS.Quant[1] is the count checked against the Crystal requirement. SetLvUpInfo tints
		// the same comparison red.
		if (Main.SaveData.ItemS.Quant[1] < Crystal)
		{
			GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_TITLE,CONSTSTRING.UI_HINT_UPGRADECLICK_005);
			return;
		}
		// Reached with kind 1 only when a slot was free. Kind 2 has already passed through the
		// gold offer, and kind 3 is paid in gold.
		if (Main.SaveData.Stone < Stone && kind == 1)
		{
            // Same beginner gate as CheckHPPlus: while tech 26 is unopened and BeginerCheck(99)
            // holds, no gold is offered.
            if (!Main.SaveData.Tech_Tree.Opened(26) && Main.BeginerManager.BeginerCheck(99))
			{
				GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009,CONSTSTRING.BUILDMODE_ERROR_NOTENOUGHRES);
				return;
			}
			
			_CostUnitID = UnitID;
			_MoneyCost_Stone = Stone - Main.SaveData.Stone;

            GlobalFunction.MessageBox(UI_MessageBox.BoostKind.BuidingUpgradeOrTechUnlock, CONSTSTRING.UI_HINT_UPGRADECLICK_009,
			                                                  CONSTSTRING.UPGRADEMODE_ERROR_DIAMONDS,
			                                                  _MoneyCost_Stone.ToString(),
			                                                  NeedCostMoney().ToString(),
			                                                  Upgrade_By_Money,null);
			return;
		}
		
		// Kind 3 completes at once: it sends SendMsg_005_011, deducts the gold, raises LV locally
		// and reports success to the main scene. Any other kind sends SendMsg_005_001, books the
		// free slot with serial, index and an end time of server time plus Time seconds, then
		// deducts stone floored at 0, since kind 2 may hold less than the price.
		switch (kind)
		{
			case 3://金幣
				Main.NetManage.SendMsg_005_011(unit.ServerIndex, unit.serial);
				Main.SaveData.Gold -= Money;
				Build.LV++;
				Main.MainSceneManager.UpGradeBuildSuccess(Build.Serial,unit.ServerIndex,true);
				break;
			
			default :
				Main.NetManage.SendMsg_005_001(unit.ServerIndex, unit.serial, kind);
				// Finishes beginner step 9 only if that check currently holds.
				if(Main.BeginerManager.BeginerCheck(9))
				{
					Main.BeginerManager.BeginerFinish(9);
				}
				Main.SaveData.Build_LvUpS[LvUpIndex].Serial = unit.serial;
				Main.SaveData.Build_LvUpS[LvUpIndex].Index = unit.ServerIndex;
				// End time uses the event-5-discounted Time, so the slot finishes at the same
				// moment SetLvUpInfo displayed.
				Main.SaveData.Build_LvUpS[LvUpIndex].EndTime = GlobalFunction.ServerDateTime.AddSeconds((double)Time);
				if (Main.SaveData.Stone < Stone)
				{
					Main.SaveData.Stone = 0;
				}
				else
				{
					Main.SaveData.Stone -= Stone;
				}
				Main.SceneManager.ShowWaitBuildUiEFfect();
				break;
		}
		GlobalFunction.RefreshHint();
	}
	
	/// <summary>
	/// Gold equivalent of the pending stone shortfall. Each caller assigns _MoneyCost_Stone
	/// immediately before building the offer text, so calling this earlier would price a stale
	/// shortfall.
	/// </summary>
	public int NeedCostMoney()
	{
		return Main.BuildingManager.Translate_MetalToMoney(_MoneyCost_Stone);
	}
	
	/// <summary>
	/// Gold-offer callback for upgrades. It reads the price from the message box's boost number
	/// label instead of recomputing it, and stops if the text does not parse or exceeds saved Gold.
	/// It then closes the box and re-runs CheckBuildLvUp on _CostUnitID with kind 2, which bypasses
	/// the stone-shortfall check. Gold is not deducted in this method.
	/// </summary>
	public void Upgrade_By_Money()
	{
		int Money;
		bool result = Int32.TryParse(Main.UIManager.UIMessageBox.Btn_Boost_Num.text, out Money);
		 
		if(result != true) 
		{
		    Debug.LogError("Int32.TryParse could not parse to an int.\n");
		    return;
		}
		if (Main.SaveData.Gold < Money)
		{
			GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009,CONSTSTRING.UI_HINT_UPGRADECLICK_006);
			return;
		}
		if(Main.UIManager.UIMessageBox != null)
		{
		    Main.UIManager.UIMessageBox.Close();
		}
		CheckBuildLvUp(_CostUnitID, 2);
	}
	
	/// <summary>
	/// Gold-offer callback for tech unlocks, with the same parse and Gold checks as
	/// Upgrade_By_Money. It re-enters the method recorded in _CostNowStep with kind 2. Practice has
	/// no case, so nothing is sent for it.
	/// </summary>
	public void UnLockTech_By_Money()
	{
		int Money;
		bool result = Int32.TryParse(Main.UIManager.UIMessageBox.Btn_Boost_Num.text, out Money);
		 
		if(result != true) 
		{
		    Debug.LogError("Int32.TryParse could not parse to an int.\n");
		    return;
		}
		if (Main.SaveData.Gold < Money)
		{
			GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009,CONSTSTRING.UI_HINT_UPGRADECLICK_006);
			return;
		}

		if(Main.UIManager.UIMessageBox != null)
		{
		    Main.UIManager.UIMessageBox.Close();
		}

		switch (_CostNowStep)
		{
			case ETechStep.None :
	        CheckTechnology(_CostUnitID, 2);
				break;
			
			case ETechStep.Purchase :
					CheckPurchaseTroopTechnology(_CostUnitID, 2);
					break;
		}
	}

	/// <summary>
	/// Gold-offer callback for strengthening. It re-runs CheckHPPlus on _CostUnitID with kind 2,
	/// which skips the stone-shortfall check and lets the local stone update clamp at 0.
	/// </summary>
	public void Build_Strengthen_By_Money()
	{
		int Money;
		bool result = Int32.TryParse(Main.UIManager.UIMessageBox.Btn_Boost_Num.text, out Money);
		 
		if(result != true) 
		{
			Debug.LogError("Int32.TryParse could not parse to an int.\n");
			return;
		}
		if (Main.SaveData.Gold < Money)
		{
			GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009,CONSTSTRING.UI_HINT_UPGRADECLICK_006);
			return;
		}
		if(Main.UIManager.UIMessageBox != null)
		{
			Main.UIManager.UIMessageBox.Close();
		}

		CheckHPPlus(_CostUnitID, 2);
	}
#endregion
	/// <summary>
	/// Sub-state of a Tech display. None unlocks directly, Purchase buys a tech gated by a tutorial
	/// stage, and Practice launches that stage's battle.
	/// </summary>
	private enum ETechStep
	{
		None,
		Purchase,
		Practice
	}
	/// <summary>
	/// Action bound to OK. Info marks read-only displays and has no case in OnClick_Event_OK.
	/// </summary>
	private enum status
	{
		None,
		Tech,
		Build,
		HpPlus,
		Info
	}
	
	#region 顯示
	/// <summary>
	/// Shows one tech entry and prepares OK for it. An unknown id returns before any state changes.
	/// It resets the lock widgets, fills title, icon, discounted stone and dragon level, then fills
	/// stats with the building layout for ids above 100 and the troop layout otherwise. The locked,
	/// unlockable and opened cases then set the button, background height, icon positions and
	/// _NowStep. _NowStatus and TechID are recorded last.
	/// </summary>
	public void SetTechnology(int ID)
	{
	    DataInfo Info = Main.TableManager.GetDataInfo(GlobalFunction.Int_To_Byte(ID));

	    if (Info.ID == 0) return;

	    // Stores the id on the delegate; OnClick_Event_OK itself works from TechID.
	    Btn_OK_Delegate.Tag = ID;
	    Lbl_Time.gameObject.SetActive(false);
	    Lbl_TimeBuff.gameObject.SetActive(false);
	    Btn_OK.gameObject.SetActive(true);
        //主要目標清除為默認狀態
        Sprite_MainTargetLockIcon.gameObject.SetActive(false);
        Sprite_MainTargetBarB.gameObject.SetActive(false);
        Sprite_LockIcon.gameObject.SetActive(false);
        Lbl_Money.cachedGameObject.SetActive(false);

	    Lbl_Title.text = Info.ComponentName;
	    GlobalFunction.SetActiveCarefully(Sprite_Templet_NewMail.cachedGameObject, false);
	    GlobalFunction.SetupSprite(Sprite_Icon, Info.ID, GlobalFunction.GetUnitPicName);
	    Sprite_Icon.MakePixelPerfect();

	    GlobalFunction.SetSprite(Sprite_Stone, "ICON_009");
	    StoneRes_Active = true;

	    int stone = Info.Technology_NeedStone;
	    ushort EventID;
	    if (GlobalFunction.CheckHaveEvent(11, out EventID))
	    {
	        stone = (int)Math.Ceiling(stone * Main.Event_Info[11].Discount[EventID]);
	        // The badge shows the reduction, not the multiplier: a 0.8 multiplier rounds to 20 and
	        // reads "20%".
	        int Discount = (int)Math.Round((1.0 - Main.Event_Info[11].Discount[EventID])*100);
	        string Discount_Str = string.Format("{0}%", Discount) + "折扣";
	        Lbl_BtnBuff.text = Discount_Str;
	        BtnBuff.gameObject.SetActive(true);
	    }
	    else
	    {
	        BtnBuff.gameObject.SetActive(false);
	    }
        TimeBuff.gameObject.SetActive(false);
	    Lbl_Stone.text = string.Format("{0}", stone);
	    // Reset to DefColor because this label may still be red from an earlier building display.
	    Lbl_Stone.color = DefColor;

	    GlobalFunction.SetSprite(Sprite_Dragon, "ICON_015");
	    Lbl_Dragon.text = string.Format("{0}", Info.Technology_NeedFortLevel);
	    Lbl_Dragon.color = DefColor;

        // Id 101 goes to SetTechBuildInfo and id 100 to SetTechTroopInfo, since MAX_TROOPSCHEDULE
        // (100) is the split.
        if (Info.ID > MAX_TROOPSCHEDULE)
        {
            SetTechBuildInfo(Info);
        }
        else
        {
            SetTechTroopInfo(Info);
        }

	    // Not yet opened. It counts as locked when DrogenLv is below the requirement or the
	    // prerequisite is unopened.
	    if (Main.SaveData.IsTechTreeOpend(ID) == false)
	    {
	        if (Main.SaveData.DrogenLv < Info.Technology_NeedFortLevel || Main.SaveData.IsTechTreeOpend(Info.Technology_NeedNo) == false)
	        {
	            // Locked: OK and the badge are hidden, the lock widgets show, the background drops
	            // to HEIGHT_NONEBUTTON (550), and the icons use the 70/130/190 positions.
	            Btn_OK.gameObject.SetActive(false);
	            //主要目標A 專用模式
                Sprite_MainTargetLockIcon.gameObject.SetActive(true);
                Sprite_MainTargetBarB.gameObject.SetActive(true);
                Sprite_LockIcon.gameObject.SetActive(false);
                BtnBuff.gameObject.SetActive(false);
                SSprite_BG.transform.localScale = new Vector3(SSprite_BG.transform.localScale.x, HEIGHT_NONEBUTTON);
                Sprite_MainTargetIcon1.transform.localPosition = new Vector3(MAINTARGET_A_POS_X, Sprite_MainTargetIcon1.transform.localPosition.y);
                Sprite_MainTargetIcon2.transform.localPosition = new Vector3(MAINTARGET_B_POS_X, Sprite_MainTargetIcon2.transform.localPosition.y);
                Sprite_MainTargetIcon3.transform.localPosition = new Vector3(MAINTARGET_C_POS_X, Sprite_MainTargetIcon2.transform.localPosition.y);	            
	        }
	        else
	        {
                //OK主要目標A按可以的主要目標
                SSprite_BG.transform.localScale = new Vector3(SSprite_BG.transform.localScale.x,HEIGHT_BUTTON);
                // Unlockable: the background grows to 610, and the button and badge move to -290
                // and -265 to fit. Icons shift to the 0/80/160 positions.
                Btn_OK.transform.localPosition = new Vector3(Btn_OK.transform.localPosition.x,HEIGHT_BUTTON_POS_Y);
                BtnBuff.transform.localPosition = new Vector3(BtnBuff.transform.localPosition.x,HEIGHT_BUTTON_POS_BUFF_Y);
                Sprite_MainTargetIcon1.transform.localPosition = new Vector3(UNLOCK_MAINTARGET_A_POS_X, Sprite_MainTargetIcon1.transform.localPosition.y);
                Sprite_MainTargetIcon2.transform.localPosition = new Vector3(UNLOCK_MAINTARGET_B_POS_X, Sprite_MainTargetIcon2.transform.localPosition.y);
                Sprite_MainTargetIcon3.transform.localPosition = new Vector3(UNLOCK_MAINTARGET_C_POS_X, Sprite_MainTargetIcon2.transform.localPosition.y);

	            //解鎖關卡處理
                if (GlobalFunction.CheckNeedTechEducation(ID))
                {
                    // Techs gated by a tutorial stage read the stage flag. EvntStatus 0 makes OK a
                    // purchase. EvntStatus 1 makes OK launch the stage and replaces the costs with
                    // Lbl_Info. Other values leave _NowStep unchanged, which is None after Close.
                    RDBFlagTmpType Flag = Main.SaveData.FlagS.GetFlagT_Info(GlobalFunction.GetTechEducationFlag(ID));
                    switch (Flag.EvntStatus)
                    {
                        case 0:
                            _NowStep = ETechStep.Purchase;
                            break;
                        case 1:
                            _NowStep = ETechStep.Practice;
                            Lbl_Info.text = "解鎖關卡";
                            GlobalFunction.SetActiveCarefully(Sprite_Templet_NewMail.cachedGameObject, true);
                            InfoRes_Active = true;
                            break;
                    }
                }
	        }
	        // Shared by the locked and unlockable cases: the button background, badge and cost
	        // anchors use the Tech* layout, with no crystal column.
	        SSprite_Btn_R_BG.transform.localScale = TechButtonScale;
	        Sprite_BtnBuff_BG.transform.localScale = TechBuffButtonScale;
	        Lbl_BtnBuff.transform.localScale = TechBuffLabelSize;
	        Empty_Item.SetActive(false);
	        Empty_Stone.transform.localPosition = TechStone;
	        Empty_LV.transform.localPosition = TechLv;
	    }
	    else
	    {
	        // Already opened: only a tutorial-linked tech keeps an OK button, set to Practice, and
	        // the costs give way to Lbl_Info.
	        if (GlobalFunction.CheckTechEducation(ID))
	        {
	            Lbl_Info.text = "教學關卡";
	            InfoRes_Active = true;
	            BtnBuff.gameObject.SetActive(false);
	            SSprite_BG.transform.localScale = new Vector3(SSprite_BG.transform.localScale.x, HEIGHT_BUTTON);
	            Btn_OK.transform.localPosition = new Vector3(Btn_OK.transform.localPosition.x, HEIGHT_BUTTON_POS_Y);
	            SSprite_Btn_R_BG.transform.localScale = TechButtonScale;
                Sprite_MainTargetIcon1.transform.localPosition = new Vector3(UNLOCK_MAINTARGET_A_POS_X, Sprite_MainTargetIcon1.transform.localPosition.y);
                Sprite_MainTargetIcon2.transform.localPosition = new Vector3(UNLOCK_MAINTARGET_B_POS_X, Sprite_MainTargetIcon2.transform.localPosition.y);
                Sprite_MainTargetIcon3.transform.localPosition = new Vector3(UNLOCK_MAINTARGET_C_POS_X, Sprite_MainTargetIcon2.transform.localPosition.y);

	            _NowStep = ETechStep.Practice;
	            RDBFlagTmpType Flag = Main.SaveData.FlagS.GetFlagT_Info(GlobalFunction.GetTechEducationFlag(ID));
	            // Flag status 0, 1 or 2 also shows the new-mail marker; other values leave it
	            // hidden.
	            switch (Flag.EvntStatus)
	            {
	                case 0:
	                case 1:
	                case 2:
	                    GlobalFunction.SetActiveCarefully(Sprite_Templet_NewMail.cachedGameObject, true);
	                    break;
	            }
	        }
	        else
	        {
	            // Opened and not tutorial-linked: there is nothing to do, so OK and the badge are
	            // hidden and the background shrinks to 550.
	            Btn_OK.gameObject.SetActive(false);
	            BtnBuff.gameObject.SetActive(false);
	            SSprite_BG.transform.localScale = new Vector3(SSprite_BG.transform.localScale.x,HEIGHT_NONEBUTTON);
                Sprite_MainTargetIcon1.transform.localPosition = new Vector3(UNLOCK_MAINTARGET_A_POS_X, Sprite_MainTargetIcon1.transform.localPosition.y);
                Sprite_MainTargetIcon2.transform.localPosition = new Vector3(UNLOCK_MAINTARGET_B_POS_X, Sprite_MainTargetIcon2.transform.localPosition.y);
                Sprite_MainTargetIcon3.transform.localPosition = new Vector3(UNLOCK_MAINTARGET_C_POS_X, Sprite_MainTargetIcon2.transform.localPosition.y);	            
	        }
	    }
        // Set last, after the early return for an unknown id, so a failed call keeps the previous
        // target.
        _NowStatus = status.Tech;
        TechID = ID;
	}

    /// <summary>
    /// Read-only building stats: SetHPPlusInfo with ShowButton false.
    /// </summary>
    public void SetBuildInfo(int UnitID)
    {
        SetHPPlusInfo(UnitID, false);
    }
    /// <summary>
    /// Strengthening display whose OK stays active while the held bonus is below the maximum.
    /// </summary>
    public void SetHPPlus(int UnitID)
    {
        SetHPPlusInfo(UnitID, true);
    }

    /// <summary>
    /// Shows level-1 information for a building data id using a given hint set. UnitID is cast to
    /// byte and used as a data id here, unlike the scene unit id SetHPPlusInfo takes. It first runs
    /// SetTechnology on the UILvupDetail held by Main.UIManager, then overwrites the icon, stat
    /// rows, title and background. It hides OK, sets status Info and publishes the id to
    /// UIHint.currentUnitID.
    /// </summary>
    public void SetBuildBasicInfo(int UnitID, System.Collections.Generic.HashSet<UI_Hint.HintSet> Set)
    {
        Pnl_MainTarget.cachedGameObject.SetActive(false);
        //除去主要目標的鎖定
        Sprite_MainTargetLockIcon.gameObject.SetActive(false);
        Sprite_MainTargetBarB.gameObject.SetActive(false);
        Sprite_LockIcon.gameObject.SetActive(false);


        // Rows are hidden up front. Each hint block below brings its own row back through
        // SetInfoText and SetBarValue.
        SetDataBar(false);
        Lbl_Time.gameObject.SetActive(false);
        Lbl_TimeBuff.gameObject.SetActive(false);

        DataInfo Info = Main.TableManager.GetDataInfo((byte)UnitID);
        // SetTechnology runs before the rows here are written, so the title, rows and OK state set
        // below replace what it wrote.
        Main.UIManager.UILvupDetail.SetTechnology(Info.ID);
        GlobalFunction.SetupSprite(Sprite_Icon, Info.ID, GlobalFunction.GetUnitPicName);
        Sprite_Icon.MakePixelPerfect();
        // Clears any special row colors left from the previous entry before the flag-7 damage rows
        // may set them again.
        ResetDefaultColor();

        // ShowButton false places the troop text at Y -40.
        SetBuildInfoText(Info.ID, false);

        BattleData Data = new BattleData();
        GlobalFunction.GetBuildBattleData(Info.ID, 2, 0, ref Data);
        NpcLevelTableData NPCData = Main.TableManager.GetNpcLevelTableData((byte)UnitID, 1);
        LevelData LvData = Main.TableManager.GetLevelData(1);


        //Set Original Data
#region 2
        if (Set.Contains(UI_Hint.HintSet.Atk))
        {
            //判斷Buff
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_ATK, string.Format(CONSTSTRING.UI_HINT_ATK, Data.ActOfTroop));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_TATK, Data.ActOfTroop);           
        }
        if (Set.Contains(UI_Hint.HintSet.TroopAssault1))
        {
            // The three assault variants write the same row 2 with the small, mid or big camp
            // value of level 1, each drawn against MAX_UNIT.
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_LEAD, string.Format(CONSTSTRING.UI_HINT_LEAD,LvData.smallcamp));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_UNIT, LvData.smallcamp);
        }
        if (Set.Contains(UI_Hint.HintSet.TroopAssault2))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_LEAD, string.Format(CONSTSTRING.UI_HINT_LEAD, LvData.midcamp));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_UNIT, LvData.midcamp);
        }
        if (Set.Contains(UI_Hint.HintSet.TroopAssault3))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_LEAD, string.Format(CONSTSTRING.UI_HINT_LEAD, LvData.bigcamp));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_UNIT, LvData.bigcamp);
        }

        // Resource hint sets take two rows: row 2 for stone and row 3 for food.
        if (Set.Contains(UI_Hint.HintSet.MaxResource))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_MAX_METAL, string.Format(CONSTSTRING.UI_HINT_METALCAP, LvData.stonemax));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_STONE, LvData.stonemax);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_MAX_FOOD, string.Format(CONSTSTRING.UI_HINT_FOODCAP, LvData.foodmax));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_FOOD, LvData.foodmax);
        }

        if (Set.Contains(UI_Hint.HintSet.MetalHavast))
        {
            //判斷Buff
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_METAL, string.Format(CONSTSTRING.UI_HINT_METAL, LvData.soutput));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_STONEOUTPUT, LvData.soutput);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_METALCAP, string.Format(CONSTSTRING.UI_HINT_METALCAP, LvData.stonecap));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_STONECAPACITY, LvData.stonecap);
        }
        if (Set.Contains(UI_Hint.HintSet.FoodHavast))
        {
            //判斷Buff
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_FOOD, string.Format(CONSTSTRING.UI_HINT_FOOD, LvData.foutput));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_FOODOUTPUT, LvData.foutput);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_FOODCAP, string.Format(CONSTSTRING.UI_HINT_FOODCAP, LvData.foodcap));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_FOODCAPACITY, LvData.foodcap);
        }


        // Troop storage always uses row 4, drawn against MAX_LEADERSHIP (20).
        if (Set.Contains(UI_Hint.HintSet.TroopStorage))
        {
            SetInfoText(Sprite_Data_4, Lbl_Data_4, CONSTSTRING.UI_HINT_CAP_STATIONTROOP, string.Format(CONSTSTRING.UI_HINT_STATIONTROOP, LvData.sarmystore));
            SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_LEADERSHIP, LvData.sarmystore);
        }

        //龍
        if (Set.Contains(UI_Hint.HintSet.Dragon))
        {
            // The Dragon set rewrites rows 2–4 with attack, training schedule and road. Training
            // is drawn as trainmax × trainslot against MAX_TROOPSCHEDULE: 10 × 3 gives 30, filling
            // 0.3.
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_ATK, string.Format(CONSTSTRING.UI_HINT_ATK, Data.ActOfTroop));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_TATK, Data.ActOfTroop);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_TROOPSCHEDULE, string.Format(CONSTSTRING.UI_HINT_TROOPSCHEDULE,LvData.trainmax,LvData.trainslot));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_TROOPSCHEDULE, (LvData.trainmax * LvData.trainslot));

            SetInfoText(Sprite_Data_4, Lbl_Data_4, CONSTSTRING.UI_HINT_CAP_ROAD, string.Format(CONSTSTRING.UI_HINT_ROAD, LvData.road));
            SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_ROAD, LvData.road);
        }

        if (Set.Contains(UI_Hint.HintSet.ActDis))
        {
            // Row choice follows the hint set's size: with 3 or 4 entries the range goes to row 3,
            // otherwise row 4. For example, a set of HP, Atk and ActDis has 3 entries and puts the
            // range in row 3.
            if (Set.Count == 3)
            {
                SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_ACTDIS, string.Format(CONSTSTRING.UI_HINT_MAX_ACTDIS, Data.MinActDis, Data.MaxActDis));
                SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, 10, Data.MaxActDis);
            }
            else if (Set.Count == 4)
            {
                SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_ACTDIS, string.Format(CONSTSTRING.UI_HINT_MAX_ACTDIS, Data.MinActDis, Data.MaxActDis));
                SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, 10, Data.MaxActDis);
            }
            else
            {
                SetInfoText(Sprite_Data_4, Lbl_Data_4, CONSTSTRING.UI_HINT_CAP_ACTDIS, string.Format(CONSTSTRING.UI_HINT_MAX_ACTDIS, Data.MinActDis, Data.MaxActDis));
                SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, 10, Data.MaxActDis);
            }
        }

        if (Set.Contains(UI_Hint.HintSet.NumOfAct))
        {
            // The damage-count row also follows the set size: 3 entries use row 3, 4 use row 4,
            // and any other size uses row 5. Flag 7 switches the row to the special colors.
            if (Set.Count == 3)
            {
                SetInfoText(Sprite_Data_3, Lbl_Data_3, "傷害數", string.Format("{0}", Info.NumOfAct));
                if (Info.GetFlags(7))
                {
                    Sprite_Data_3.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_3.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
                    Lbl_Data_3.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_3.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
                }
                else
                {
                    Sprite_Data_3.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_3.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
                    Lbl_Data_3.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_3.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
                }

                SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_HIT, Info.NumOfAct);
            }
            else if (Set.Count == 4)
            {
                SetInfoText(Sprite_Data_4, Lbl_Data_4, "傷害數", string.Format("{0}", Info.NumOfAct));
                if (Info.GetFlags(7))
                {
                    Sprite_Data_4.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_4.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
                    Lbl_Data_4.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_4.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
                }
                else
                {
                    Sprite_Data_4.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_4.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
                    Lbl_Data_4.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_4.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
                }
                SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_HIT, Info.NumOfAct);
            }
            else
            {
                SetInfoText(Sprite_Data_5, Lbl_Data_5, "傷害數", string.Format("{0}", Info.NumOfAct));
                if (Info.GetFlags(7))
                {
                    Sprite_Data_5.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_5.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
                    Lbl_Data_5.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_5.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
                }
                else
                {
                    Sprite_Data_5.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_5.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
                    Lbl_Data_5.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_5.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
                }
                SetBarValue(PBar_Data_5, PBar_Data_F_5, SSprite_Data_BG_5, SSprite_Data_FBG_5, SSprite_Data_FG_5, MAX_HIT, Info.NumOfAct);
            }
        }
#endregion
        // Read-only: OK is hidden, and status Info would only reach the default error branch. The
        // background uses a fixed Y scale of 420.
        Btn_OK.gameObject.SetActive(false);
        Lbl_Title.text = string.Format("{0}", Info.ComponentName);
        SSprite_BG.transform.localScale = new Vector3(SSprite_BG.transform.localScale.x, 420);
        _NowStatus = status.Info;
        _UnitID = UnitID;
        Main.UIManager.UIHint.currentUnitID = UnitID;
    }

    /// <summary>
    /// Shows a placed building's current stats, and a strengthening offer when ShowButton is true.
    /// Stats come from weighted battle data at the building's level. The HP row shows the held
    /// bonus when read-only and the full maximum bonus as a preview when offering. The read-only
    /// path ends early with status Info; otherwise costs and layout are set and status becomes
    /// HpPlus.
    /// </summary>
    private void SetHPPlusInfo(int UnitID, bool ShowButton)
    {
         
        //除去主要目標的鎖定
        Sprite_MainTargetLockIcon.gameObject.SetActive(false);
        Sprite_MainTargetBarB.gameObject.SetActive(false);
        Sprite_LockIcon.gameObject.SetActive(false);
        // Clears the tutorial marker that SetTechnology may have shown for the previous entry.
        GlobalFunction.SetActiveCarefully(Sprite_Templet_NewMail.cachedGameObject, false);

        BuildEditUnit unit = Main.SceneManager.GetBattleUnit(UnitID) as BuildEditUnit;
        if (unit == null)return;

        DataInfo Info;
        // Serial 0 or a negative ServerIndex means the unit has no stored map entry. The panel
        // falls back to the tech view of its data id with a level 1 title, and status stays as
        // SetTechnology set it.
        if (unit.serial == 0 || unit.ServerIndex < 0)
        {
            BattleData UnitData = unit.Data;
            if (UnitData.ID <= 0) return;

            Info = Main.TableManager.GetDataInfo(unit.Data.ID);
            if (Info.ID == 0) return;
            Main.UIManager.UILvupDetail.SetTechnology(unit.Data.ID);
            Lbl_Title.text = string.Format("{0} LV {1}", Info.ComponentName, 1);

            return;
        }

        RDBMap Map;
        // In VisitCity status the map comes from Main.SceneManager; otherwise it is the saved map.
        // CheckHPPlus and SetLvUpInfo use only the saved map.
        if (Main.GameStatus == EGameStatus.VisitCity)
        {
            Map = Main.SceneManager.Map;
        }
        else
        {
            Map = Main.SaveData.Map;
        }

        if (unit.ServerIndex >= Map.BuildS.Length) return;
        RDBBuild Build = Map.BuildS[unit.ServerIndex];
        if (Build.ID == 0) return;

        // Build id 103 is displayed with the DataInfo of id 71. TData and the hint set still use
        // Build.ID.
        if (Build.ID == 103)
        {
            Info = Main.TableManager.GetDataInfo(71);
        }
        else
        {
            Info = Main.TableManager.GetDataInfo(Build.ID);
        }

        if (Info.ID == 0) return;
        // Flag bit 0 is required only for the strengthening offer, the same bit CheckHPPlus checks
        // before charging.
        if (ShowButton == true && GlobalFunction.GetBitsBoolean(Info.Flags, 0) == false) return;

        NpcLevelTableData TData = Main.TableManager.GetNpcLevelTableData(Build.ID, Build.LV);
        // LevelData is looked up by level alone, so every building at the same level shares these
        // capacity and output values.
        LevelData LvData = Main.TableManager.GetLevelData(Build.LV);


        //強化時的HP值
        ushort HpPlMax = GlobalFunction.GetMaxHPPlus(Info.ID, Build.LV);
        // Preview of a full strengthening: a maximum bonus of 100 with HP_WEIGHT 2 shows +200.
        int HpPlus = HpPlMax * HP_WEIGHT;

        BattleData Data = new BattleData();
        GlobalFunction.GetBuildBattleData(Info.ID, Build.LV, 0, ref Data);

        // Weighted values go back into the ushort fields through Int_To_Ushort. HP_Plus stays an
        // int, so the bar sum below is done in int. Example: MaxHP 800 at weight 2 gives 1600; a
        // held bonus of 100 shows +200, and the bar gets 1800, or 0.18 of MAX_HP 10000.
        int MaxHP = Data.MaxHP * HP_WEIGHT;
        Data.MaxHP = GlobalFunction.Int_To_Ushort(MaxHP);
        int HP_Plus = Build.HP_Plus * HP_WEIGHT;

        int TATK = Data.ActOfTroop * TATK_WEIGHT;
        Data.ActOfTroop = GlobalFunction.Int_To_Ushort(TATK);
        int BATK = Data.ActOfBuild * BATK_WEIGHT;
        Data.ActOfBuild = GlobalFunction.Int_To_Ushort(BATK);

        System.Collections.Generic.HashSet<UI_Hint.HintSet> Set = UI_Hint.getHintType(Build.ID);
        SetDataBar(false);
        Lbl_Time.gameObject.SetActive(false);
        Lbl_TimeBuff.gameObject.SetActive(false);
        // OK starts visible here. The read-only return and the at-maximum branch below hide it
        // again.
        Btn_OK.gameObject.SetActive(true);


        // This strengthening title stays only on the ShowButton path; the read-only return
        // replaces it with name and level.
        Lbl_Title.text = string.Format("暫時強化\n{0} LV {1}", Info.ComponentName, Build.LV);
        GlobalFunction.SetupSprite(Sprite_Icon, Info.ID, GlobalFunction.GetUnitPicName);
        Sprite_Icon.MakePixelPerfect();

        ResetDefaultColor();
        // ShowButton true places the troop text lower, at Y -80, to make room for the button.
        SetBuildInfoText(Info.ID, ShowButton);

#region 1
        if (Set.Contains(UI_Hint.HintSet.HP))
        {
            if (ShowButton == false)
            {
                //判斷Buff
                if(Build.HP_Plus > 0)
                {
                    // [FDCB1E] is an NGUI color tag, so only the bonus part of the value is
                    // colored.
                    SetInfoText(Sprite_Data_1, Lbl_Data_1, CONSTSTRING.UI_HINT_CAP_HP, string.Format("{0} [FDCB1E]+{1}",Data.MaxHP, HP_Plus));
                }
                else
                {
                    SetInfoText(Sprite_Data_1, Lbl_Data_1, CONSTSTRING.UI_HINT_CAP_HP, string.Format("{0}", Data.MaxHP));
                }
                // Read-only bar adds the held bonus; the offer branch below adds the full maximum
                // instead.
                SetBarValue(PBar_Data_1, PBar_Data_F_1, SSprite_Data_BG_1, SSprite_Data_FBG_1, SSprite_Data_FG_1, MAX_HP, Data.MaxHP + HP_Plus);
            }
            else
            {
                SetInfoText(Sprite_Data_1, Lbl_Data_1, CONSTSTRING.UI_HINT_CAP_HP, string.Format("{0} [FDCB1E]+{1}", Data.MaxHP, HpPlus));
                SetBarValue(PBar_Data_1, PBar_Data_F_1, SSprite_Data_BG_1, SSprite_Data_FBG_1, SSprite_Data_FG_1, MAX_HP, Data.MaxHP + HpPlus);
            }
        }
#endregion
#region 2
        if (Set.Contains(UI_Hint.HintSet.Atk))
        {
            //判斷Buff
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_ATK, string.Format(CONSTSTRING.UI_HINT_ATK, Data.ActOfTroop));
            // Attack rows draw the weighted ActOfTroop against MAX_TATK, which carries the same
            // weight.
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_TATK, Data.ActOfTroop);
        }

        if (Set.Contains(UI_Hint.HintSet.TroopAssault1))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_LEAD, string.Format(CONSTSTRING.UI_HINT_LEAD, LvData.smallcamp));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_UNIT, LvData.smallcamp);
        }

        if (Set.Contains(UI_Hint.HintSet.TroopAssault2))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_LEAD, string.Format(CONSTSTRING.UI_HINT_LEAD, LvData.midcamp));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_UNIT, LvData.midcamp);
        }

        if (Set.Contains(UI_Hint.HintSet.TroopAssault3))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_LEAD, string.Format(CONSTSTRING.UI_HINT_LEAD, LvData.bigcamp));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_UNIT, LvData.bigcamp);
        }

        // Same two-row resource layout as SetBuildBasicInfo, but from LevelData at the building's
        // level.
        if (Set.Contains(UI_Hint.HintSet.MaxResource))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_MAX_METAL, string.Format(CONSTSTRING.UI_HINT_METALCAP, LvData.stonemax));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_STONE, LvData.stonemax);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_MAX_FOOD, string.Format(CONSTSTRING.UI_HINT_FOODCAP, LvData.foodmax));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_FOOD, LvData.foodmax);
        }

        if (Set.Contains(UI_Hint.HintSet.MetalHavast))
        {
            //判斷Buff
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_METAL, string.Format(CONSTSTRING.UI_HINT_METAL, LvData.soutput));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_STONEOUTPUT, LvData.soutput);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_METALCAP, string.Format(CONSTSTRING.UI_HINT_METALCAP, LvData.stonecap));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_STONECAPACITY, LvData.stonecap);
        }
        if (Set.Contains(UI_Hint.HintSet.FoodHavast))
        {
            //判斷Buff
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_FOOD, string.Format(CONSTSTRING.UI_HINT_FOOD, LvData.foutput));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_FOODOUTPUT, LvData.foutput);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_FOODCAP, string.Format(CONSTSTRING.UI_HINT_FOODCAP, LvData.foodcap));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_FOODCAPACITY, LvData.foodcap);
        }


        if (Set.Contains(UI_Hint.HintSet.TroopStorage))
        {
            SetInfoText(Sprite_Data_4, Lbl_Data_4, CONSTSTRING.UI_HINT_CAP_STATIONTROOP, string.Format(CONSTSTRING.UI_HINT_STATIONTROOP, LvData.sarmystore));
            SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_LEADERSHIP, LvData.sarmystore);
        }

        //龍
        if (Set.Contains(UI_Hint.HintSet.Dragon))
        {
            //判斷Buff
            if (Build.HP_Plus > 0)
            {
                // The Dragon set overwrites rows 1–4, drawing HP against MAX_DRAGONHP instead of
                // MAX_HP and adding Build.HP_Plus as stored.
                SetInfoText(Sprite_Data_1, Lbl_Data_1, CONSTSTRING.UI_HINT_CAP_HP, string.Format("{0} [FDCB1E]+{1}", Data.MaxHP, Build.HP_Plus));
            }
            else
            {
                SetInfoText(Sprite_Data_1, Lbl_Data_1, CONSTSTRING.UI_HINT_CAP_HP, string.Format("{0}", Data.MaxHP));
            }
            SetBarValue(PBar_Data_1, PBar_Data_F_1, SSprite_Data_BG_1, SSprite_Data_FBG_1, SSprite_Data_FG_1,MAX_DRAGONHP, Data.MaxHP + Build.HP_Plus);

            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_ATK, string.Format(CONSTSTRING.UI_HINT_ATK, Data.ActOfTroop));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_TATK, Data.ActOfTroop);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_TROOPSCHEDULE, string.Format(CONSTSTRING.UI_HINT_TROOPSCHEDULE, LvData.trainmax, LvData.trainslot));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_TROOPSCHEDULE, (LvData.trainmax * LvData.trainslot));

            SetInfoText(Sprite_Data_4, Lbl_Data_4, CONSTSTRING.UI_HINT_CAP_ROAD, string.Format(CONSTSTRING.UI_HINT_ROAD, LvData.road));
            SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_ROAD, LvData.road);
        }

        // Plunder row: current bonus drawn against GetMaxBuildPlunderBonus for this building.
        if (Set.Contains(UI_Hint.HintSet.PvpGoldRush))
        {
            int CurPvpGold = GlobalFunction.GetBuildPlunderBonus(Build, false);
            int MaxPvpGold = GlobalFunction.GetMaxBuildPlunderBonus(Build);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_PVPGOLDRUSH, string.Format(CONSTSTRING.UI_HINT_PVPGOLDRUSH, CurPvpGold));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MaxPvpGold, CurPvpGold);
        }
        // Same size-based row choice as in SetBuildBasicInfo, but bars use MAX_ACTDIS.
        if (Set.Contains(UI_Hint.HintSet.ActDis))
        {
            if (Set.Count == 3)
            {
                
                SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_ACTDIS, string.Format(CONSTSTRING.UI_HINT_MAX_ACTDIS, Data.MinActDis, Data.MaxActDis));
                SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_ACTDIS, Data.MaxActDis);
            }
            else if (Set.Count == 4)
            {
                SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_ACTDIS, string.Format(CONSTSTRING.UI_HINT_MAX_ACTDIS, Data.MinActDis, Data.MaxActDis));
                SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_ACTDIS, Data.MaxActDis);
            }
            else
            {
                SetInfoText(Sprite_Data_4, Lbl_Data_4, CONSTSTRING.UI_HINT_CAP_ACTDIS, string.Format(CONSTSTRING.UI_HINT_MAX_ACTDIS, Data.MinActDis, Data.MaxActDis));
                SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_ACTDIS, Data.MaxActDis);
            }
        }

        // Same size-based row choice for the damage count, with flag 7 selecting special colors.
        if (Set.Contains(UI_Hint.HintSet.NumOfAct))
        {
            if (Set.Count == 3)
            {
                SetInfoText(Sprite_Data_3, Lbl_Data_3, "傷害數", string.Format("{0}", Info.NumOfAct));
                if (Info.GetFlags(7))
                {
                    Sprite_Data_3.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_3.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
                    Lbl_Data_3.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_3.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
                }
                else
                {
                    Sprite_Data_3.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_3.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
                    Lbl_Data_3.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_3.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
                }
                SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_HIT, Info.NumOfAct);
            }
            else if (Set.Count == 4)
            {
                SetInfoText(Sprite_Data_4, Lbl_Data_4, "傷害數", string.Format("{0}", Info.NumOfAct));
                if (Info.GetFlags(7))
                {
                    Sprite_Data_4.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_4.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
                    Lbl_Data_4.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_4.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
                }
                else
                {
                    Sprite_Data_4.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_4.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
                    Lbl_Data_4.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_4.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
                }
                SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_HIT, Info.NumOfAct);
            }
            else
            {
                SetInfoText(Sprite_Data_5, Lbl_Data_5, "傷害數", string.Format("{0}", Info.NumOfAct));
                if (Info.GetFlags(7))
                {
                    Sprite_Data_5.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_5.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
                    Lbl_Data_5.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_5.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
                }
                else
                {
                    Sprite_Data_5.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_5.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
                    Lbl_Data_5.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_5.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
                }
                SetBarValue(PBar_Data_5, PBar_Data_F_5, SSprite_Data_BG_5, SSprite_Data_FBG_5, SSprite_Data_FG_5, MAX_HIT, Info.NumOfAct);
            }
        }
#endregion

        

        // The read-only path stops here, before any cost widget is touched, and keeps status Info
        // so OK does nothing.
        if (ShowButton == false)
        {
            Lbl_Title.text = string.Format("{0} LV {1}", Info.ComponentName, Build.LV);
            SSprite_BG.transform.localScale = new Vector3(SSprite_BG.transform.localScale.x, HEIGHT_NONEBUTTON_BUILD_MAINSCENE);
            Btn_OK.gameObject.SetActive(false);
            _NowStatus = status.Info;
            _UnitID = UnitID;
            return;
        }

        GlobalFunction.SetSprite(Sprite_Stone, "ICON_009");
        StoneRes_Active = true;
        // The stone price shown is produceMatel, the same amount CheckHPPlus compares and deducts.
        Lbl_Stone.text = string.Format("{0}", TData.produceMatel);
        Lbl_Stone.color = DefColor;
        GlobalFunction.SetSprite(Sprite_Dragon, "ICON_015");

        Lbl_Dragon.text = string.Format("{0}", Info.Technology_NeedFortLevel);
        Lbl_Dragon.color = DefColor;

        // The button shows only while the held bonus is below the maximum. Otherwise the
        // panel shrinks and offers no action.
        if (Build.HP_Plus < HpPlMax)
        {
            // Only the dragon-level label is tinted. Lbl_Stone stays at DefColor whatever stone is
            // held.
            if (Main.SaveData.DrogenLv < Info.Technology_NeedFortLevel)
            {
                Lbl_Dragon.color = Color.red;
            }
            SSprite_BG.transform.localScale = new Vector3(SSprite_BG.transform.localScale.x, HEIGHT_BUTTON_BUILD);
            Btn_OK.transform.localPosition = new Vector3(Btn_OK.transform.localPosition.x, HEIGHT_BUTTON_BUILD_POS_Y);
            BtnBuff.transform.localPosition = new Vector3(BtnBuff.transform.localPosition.x, HEIGHT_BUTTON_BUILD_BUFF_POS_Y);
            // Strengthening has no crystal column, so it reuses the Tech* button layout.
            SSprite_Btn_R_BG.transform.localScale = TechButtonScale;
            Sprite_BtnBuff_BG.transform.localScale = TechBuffButtonScale;
            Lbl_BtnBuff.transform.localScale = TechBuffLabelSize;
            Empty_Item.SetActive(false);
            Empty_Stone.transform.localPosition = TechStone;
            Empty_LV.transform.localPosition = TechLv;
        }
        else
        {
            // At maximum: no OK button and a fixed background Y scale of 400, while status still
            // becomes HpPlus.
            Btn_OK.gameObject.SetActive(false);
            SSprite_BG.transform.localScale = new Vector3(SSprite_BG.transform.localScale.x, 400);
        }
        _NowStatus = status.HpPlus;
        _UnitID = UnitID;
    }

    /// <summary>
    /// Upgrade preview without costs or OK.
    /// </summary>
    public void SetBuildInfoLvUp(int UnitID)
    {
        SetLvUpInfo(UnitID, false);
    }
    /// <summary>
    /// Upgrade preview with the price and OK bound to CheckBuildLvUp.
    /// </summary>
    public void SetBuildLvUp(int UnitID)
    {
        SetLvUpInfo(UnitID, true);
    }

    /// <summary>
    /// Puts the main-target panel into text-only mode for buildings: everything in it except
    /// Lbl_TroopInfo is hidden, and the text comes from GetTroopMessageString. Both discount badges
    /// are hidden here, so a caller that shows a discount must do so after this call.
    /// </summary>
    private void SetBuildInfoText(byte buildID, bool ShowButton)
    {
        Pnl_MainTarget.cachedGameObject.SetActive(true);
        Sprite_MainTargetBarA.cachedGameObject.SetActive(false);
        Sprite_MainTargetBarB.cachedGameObject.SetActive(false);
        Sprite_MainTargetLockIcon.cachedGameObject.SetActive(false);
        Sprite_MainTargetIcon1.cachedGameObject.SetActive(false);
        Sprite_MainTargetIcon2.cachedGameObject.SetActive(false);
        Sprite_MainTargetIcon3.cachedGameObject.SetActive(false);
        Sprite_MainTargetBG.cachedGameObject.SetActive(false);
        Lbl_MainTarget.cachedGameObject.SetActive(false);
        Lbl_TroopInfo.cachedGameObject.SetActive(true);

        Lbl_TroopInfo.text = GlobalFunction.GetTroopMessageString(buildID);

        BtnBuff.gameObject.SetActive(false);
        TimeBuff.gameObject.SetActive(false);

        if (ShowButton == true)
        {
            // With a button the text sits at Y -80, without one at -40; SetTechTroopMainTarget
            // later uses -90.
            Lbl_TroopInfo.cachedTransform.localPosition = new Vector3(Lbl_TroopInfo.cachedTransform.localPosition.x, -80, Lbl_TroopInfo.cachedTransform.localPosition.z);
        }
        else
        {
            Lbl_TroopInfo.cachedTransform.localPosition = new Vector3(Lbl_TroopInfo.cachedTransform.localPosition.x, -40, Lbl_TroopInfo.cachedTransform.localPosition.z);
        }
    }
    /// <summary>
    /// Shows current against next level for a building on the saved map that CheckCanLVUp accepts,
    /// and the price and OK when ShowButton is true. Bars show next-level values, except range and
    /// plunder, which show current ones. The price logic duplicates CheckBuildLvUp: events 6 and 5
    /// scale stone and time, and with no free slot the whole price is gold. The two must change
    /// together so the shown price is the one charged.
    /// </summary>
    private void SetLvUpInfo(int UnitID, bool ShowButton)
    {
        

        //除去主要目標的鎖定
        Sprite_MainTargetLockIcon.gameObject.SetActive(false);
        Sprite_MainTargetBarB.gameObject.SetActive(false);
        Sprite_LockIcon.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Sprite_Templet_NewMail.cachedGameObject, false);

        BuildEditUnit unit = Main.SceneManager.GetBattleUnit(UnitID) as BuildEditUnit;
        if (unit == null)return;
        if (unit.serial == 0)return;
        if (unit.ServerIndex < 0)return;
        if (unit.ServerIndex >= Main.SaveData.Map.BuildS.Length)return;

        RDBBuild Build = Main.SaveData.Map.BuildS[unit.ServerIndex];
        if (Build.ID == 0)return;
        // Buildings that cannot level up return before any widget is filled, leaving the previous
        // display in place.
        if(!GlobalFunction.CheckCanLVUp(Build.ID,Build.LV))return;

        DataInfo Info;
        if (Build.ID == 103)
        {
            Info = Main.TableManager.GetDataInfo(71);
        }
        else
        {
            Info = Main.TableManager.GetDataInfo(Build.ID);
        }
        if (Info.ID == 0) return;

        BattleData BData = new BattleData();
        GlobalFunction.GetBuildBattleData(Info.ID, Build.LV, 0, ref BData);
        LevelData LData = Main.TableManager.GetLevelData(Build.LV);
        // Next level as a byte for the table lookups. Titles and rows read LV → LV+1, for example
        // 4 → 5.
        byte NextLVIndex = GlobalFunction.Int_To_Byte(Build.LV + 1);
        BattleData NextBData = new BattleData();
        GlobalFunction.GetBuildBattleData(Info.ID, NextLVIndex, 0, ref NextBData);
        LevelData NextLData = Main.TableManager.GetLevelData(NextLVIndex);

        // Both levels are weighted the same way, so the arrow text compares like with like: raw
        // 400 → 450 at weight 2 reads 800 → 900.
        int MaxHP = BData.MaxHP * HP_WEIGHT;
        BData.MaxHP = GlobalFunction.Int_To_Ushort(MaxHP);

        int NextMaxHP = NextBData.MaxHP * HP_WEIGHT;
        NextBData.MaxHP = GlobalFunction.Int_To_Ushort(NextMaxHP);

        int TATK = BData.ActOfTroop * TATK_WEIGHT;
        BData.ActOfTroop = GlobalFunction.Int_To_Ushort(TATK);
        int NextTATK = NextBData.ActOfTroop * TATK_WEIGHT;
        NextBData.ActOfTroop = GlobalFunction.Int_To_Ushort(NextTATK);

        int BATK = BData.ActOfBuild * BATK_WEIGHT;
        BData.ActOfBuild = GlobalFunction.Int_To_Ushort(BATK);
        int NextBATK = NextBData.ActOfBuild * BATK_WEIGHT;
        NextBData.ActOfBuild = GlobalFunction.Int_To_Ushort(NextBATK);

        System.Collections.Generic.HashSet<UI_Hint.HintSet> Set = UI_Hint.getHintType(Build.ID);
        SetDataBar(false);
        // The time label and badge label are switched on here; the cost section below fills them,
        // and the read-only path blanks the time text.
        Lbl_Time.gameObject.SetActive(true);
        Lbl_TimeBuff.transform.localScale = TimeBuffLabelSize;
        Lbl_TimeBuff.gameObject.SetActive(true);
        Btn_OK.gameObject.SetActive(true);

        Lbl_Title.text = string.Format("升級\nLV {0} → [FDCB1E]LV {1}", Build.LV,NextLVIndex);
        GlobalFunction.SetupSprite(Sprite_Icon, Info.ID, GlobalFunction.GetUnitPicName);
        Sprite_Icon.MakePixelPerfect();

        ResetDefaultColor();
        SetBuildInfoText(Info.ID, ShowButton);

#region 1
        if (Set.Contains(UI_Hint.HintSet.HP))
        {
            //判斷Buff
            SetInfoText(Sprite_Data_1, Lbl_Data_1, CONSTSTRING.UI_HINT_CAP_HP, 
			            string.Format("{0} → [FDCB1E]{1}", BData.MaxHP, NextBData.MaxHP));
			// Flag 4 marks HP as special for this entry, and flag 5 below does the same for
			// attack.
			if(Info.GetFlags(4))
			{
				Sprite_Data_1.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
				Sprite_Data_1.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
				Lbl_Data_1.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
				Lbl_Data_1.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
			}
			else
			{
				Sprite_Data_1.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
				Sprite_Data_1.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
				Lbl_Data_1.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
				Lbl_Data_1.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
			}
            // The bar shows the next level's value, so it previews the state after the upgrade.
            SetBarValue(PBar_Data_1, PBar_Data_F_1, SSprite_Data_BG_1, SSprite_Data_FBG_1, SSprite_Data_FG_1, MAX_HP, NextBData.MaxHP);
        }
#endregion
#region 2
        if (Set.Contains(UI_Hint.HintSet.Atk))
        {
            //判斷Buff
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_ATK, string.Format("{0} → [FDCB1E]{1}",BData.ActOfTroop,NextBData.ActOfTroop));
			if(Info.GetFlags(5))
			{
				Sprite_Data_2.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
				Sprite_Data_2.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
				Lbl_Data_2.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
				Lbl_Data_2.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
			}
			else
			{
				Sprite_Data_2.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
				Sprite_Data_2.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
				Lbl_Data_2.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
				Lbl_Data_2.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
			}
			SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_TATK, NextBData.ActOfTroop);
        }

        if (Set.Contains(UI_Hint.HintSet.TroopAssault1))
        {
            // Assault and storage rows prefix both values with +, since they read as additions.
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_LEAD, string.Format("+{0} → [FDCB1E]+{1}",LData.smallcamp,NextLData.smallcamp));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_UNIT, NextLData.smallcamp);
        }

        if (Set.Contains(UI_Hint.HintSet.TroopAssault2))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_LEAD, string.Format("+{0} → [FDCB1E]+{1}",LData.midcamp,NextLData.midcamp));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_UNIT, NextLData.midcamp);
        }

        if (Set.Contains(UI_Hint.HintSet.TroopAssault3))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_LEAD, string.Format("+{0} → [FDCB1E]+{1}",LData.bigcamp,NextLData.bigcamp));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_UNIT, NextLData.bigcamp);
        }

        if (Set.Contains(UI_Hint.HintSet.MaxResource))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_MAX_METAL, string.Format("{0} → [FDCB1E]{1}",LData.stonemax,NextLData.stonemax));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_STONE, NextLData.stonemax);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_MAX_FOOD, string.Format("{0} → [FDCB1E]{1}",LData.foodmax,NextLData.foodmax));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_FOOD, NextLData.foodmax);
        }

        if (Set.Contains(UI_Hint.HintSet.MetalHavast))
        {
            //判斷Buff
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_METAL,
			            string.Format("{0} → [FDCB1E]{1} [-]/每小時",LData.soutput,NextLData.soutput));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_STONEOUTPUT, NextLData.soutput);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_METALCAP,
			            string.Format("{0} → [FDCB1E]{1}",LData.stonecap,NextLData.stonecap));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_STONECAPACITY, NextLData.stonecap);
        }
        if (Set.Contains(UI_Hint.HintSet.FoodHavast))
        {
            //判斷Buff
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_FOOD,
			            string.Format("{0} → [FDCB1E]{1} [-]/每小時",LData.foutput,NextLData.foutput));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_FOODOUTPUT, NextLData.foutput);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_FOODCAP,
			            string.Format("{0} → [FDCB1E]{1}",LData.foodcap,NextLData.foodcap));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_FOODCAPACITY, NextLData.foodcap);
        }


        if (Set.Contains(UI_Hint.HintSet.TroopStorage))
        {
            SetInfoText(Sprite_Data_4, Lbl_Data_4, CONSTSTRING.UI_HINT_CAP_STATIONTROOP, string.Format("+{0} → [FDCB1E]+{1}",LData.sarmystore,NextLData.sarmystore));
            SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_LEADERSHIP, NextLData.sarmystore);
        }
        //城堡訓練場
        if (Set.Contains(UI_Hint.HintSet.Dragon))
        {
            // The Dragon set overwrites rows 1–4 with next-level HP, attack, training schedule and
            // road.
            SetInfoText(Sprite_Data_1, Lbl_Data_1, CONSTSTRING.UI_HINT_CAP_HP, string.Format("{0} → [FDCB1E]{1}", BData.MaxHP, NextBData.MaxHP));
            SetBarValue(PBar_Data_1, PBar_Data_F_1, SSprite_Data_BG_1, SSprite_Data_FBG_1, SSprite_Data_FG_1, MAX_DRAGONHP, NextBData.MaxHP);

            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_ATK, string.Format("{0} → [FDCB1E]{1}", BData.ActOfTroop, NextBData.ActOfTroop));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_TATK, NextBData.ActOfTroop);

            // The schedule text takes four values, current and next trainmax and trainslot, while
            // the bar draws only next trainmax × trainslot.
            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_TROOPSCHEDULE, string.Format(CONSTSTRING.UI_LVUP_FORMAT_SCHEDULEUP, LData.trainmax, LData.trainslot, NextLData.trainmax, NextLData.trainslot));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_TROOPSCHEDULE, (NextLData.trainmax * NextLData.trainslot));

            SetInfoText(Sprite_Data_4, Lbl_Data_4, CONSTSTRING.UI_HINT_CAP_ROAD, string.Format("{0} → [FDCB1E]{1}", LData.road, NextLData.road));
            SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_ROAD, NextLData.road);
        }

        if (Set.Contains(UI_Hint.HintSet.PvpGoldRush))
        {
            int CurPvpGold = GlobalFunction.GetBuildPlunderBonus(Build, false);
            int NextPvpGold = GlobalFunction.GetBuildPlunderBonus(Build,true);
            int MaxPvpGold = GlobalFunction.GetMaxBuildPlunderBonus(Build);


			SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_PVPGOLDRUSH, string.Format("+{0} → [FDCB1E]+{1}",CurPvpGold,NextPvpGold));
            // The bar uses the current bonus while the text also shows the next level's.
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MaxPvpGold, CurPvpGold);
        }

        if (Set.Contains(UI_Hint.HintSet.ActDis))
        {
            if (Set.Count == 3)
            {
                // The range is shown at the current level only; no next-level value is read for
                // it.
                SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_ACTDIS, string.Format(CONSTSTRING.UI_HINT_MAX_ACTDIS, BData.MinActDis, BData.MaxActDis));
                SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_ACTDIS, BData.MaxActDis);
            }
            else if (Set.Count == 4)
            {
                SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_ACTDIS, string.Format(CONSTSTRING.UI_HINT_MAX_ACTDIS, BData.MinActDis, BData.MaxActDis));
                SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_ACTDIS, BData.MaxActDis);
            }
            else
            {
                SetInfoText(Sprite_Data_4, Lbl_Data_4, CONSTSTRING.UI_HINT_CAP_ACTDIS, string.Format(CONSTSTRING.UI_HINT_MAX_ACTDIS, BData.MinActDis, BData.MaxActDis));
                SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_ACTDIS, BData.MaxActDis);
            }
        }

        if (Set.Contains(UI_Hint.HintSet.NumOfAct))
        {
            if (Set.Count == 3)
            {
                SetInfoText(Sprite_Data_3, Lbl_Data_3, "傷害數", string.Format("{0}", Info.NumOfAct));
                if (Info.GetFlags(7))
                {
                    Sprite_Data_3.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_3.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
                    Lbl_Data_3.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_3.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
                }
                else
                {
                    Sprite_Data_3.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_3.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
                    Lbl_Data_3.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_3.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
                }
                SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_HIT, Info.NumOfAct);
            }
            else if (Set.Count == 4)
            {
                SetInfoText(Sprite_Data_4, Lbl_Data_4, "傷害數", string.Format("{0}", Info.NumOfAct));
                if (Info.GetFlags(7))
                {
                    Sprite_Data_4.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_4.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
                    Lbl_Data_4.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_4.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
                }
                else
                {
                    Sprite_Data_4.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_4.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
                    Lbl_Data_4.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_4.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
                }
                SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_HIT, Info.NumOfAct);
            }
            else
            {
                SetInfoText(Sprite_Data_5, Lbl_Data_5, "傷害數", string.Format("{0}", Info.NumOfAct));
                if (Info.GetFlags(7))
                {
                    Sprite_Data_5.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_5.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
                    Lbl_Data_5.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_5.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
                }
                else
                {
                    Sprite_Data_5.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_5.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
                    Lbl_Data_5.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_5.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
                }
                SetBarValue(PBar_Data_5, PBar_Data_F_5, SSprite_Data_BG_5, SSprite_Data_FBG_5, SSprite_Data_FG_5, MAX_HIT, Info.NumOfAct);
            }
        }
#endregion

        if (ShowButton == false)
        {
            // The read-only title adds the component name. Lbl_Time is blanked but stays active.
            Lbl_Title.text = string.Format("{0}\nLV {1} → [FDCB1E]LV {2}", Info.ComponentName, Build.LV, NextLVIndex);
            Lbl_Time.text = string.Empty;
            SSprite_BG.transform.localScale = new Vector3(SSprite_BG.transform.localScale.x, HEIGHT_NONEBUTTON_BUILD_MAINSCENE);
            Btn_OK.gameObject.SetActive(false);
            _NowStatus = status.Info;
            _UnitID = UnitID;
            return;
        }

        int DragonLv = GlobalFunction.GetLvUpDragonLV(Build.ID, Build.LV);
        int Stone = GlobalFunction.GetLvUpStone(Build.ID, Build.LV);
        int Time = GlobalFunction.GetLvUpMinute(Build.ID, Build.LV) * 60;
        int Crystal = GlobalFunction.GetLvUpCrystal(Build.ID, Build.LV);
        int Money = 0;

        ushort ID;
        if (GlobalFunction.CheckHaveEvent(6, out ID))
        {
            Stone = (int)Math.Ceiling(Stone * Main.Event_Info[6].Discount[ID]);
            // The stone badge shows the reduction: a 0.8 multiplier reads "20%".
            int Discount = (int)Math.Round((1.0 - Main.Event_Info[6].Discount[ID]) * 100);
            string Discount_Str = string.Format("{0}%", Discount) + "折扣";
            Lbl_BtnBuff.text = Discount_Str;
            BtnBuff.gameObject.SetActive(true);
        }
        else
        {
            BtnBuff.gameObject.SetActive(false);
        }
        if (GlobalFunction.CheckHaveEvent(5, out ID))
        {
            Time = (int)Math.Ceiling(Time * Main.Event_Info[5].Discount[ID]);
            // The time badge shows the multiplier itself, truncated: 0.8 reads "80%", and 1800
            // seconds become ceil(1440) = 1440.
            int Discount = (int)(Main.Event_Info[5].Discount[ID] * 100);
            string Discount_Str = string.Format("{0}%", Discount) + "縮短時間";
            Lbl_TimeBuff.text = Discount_Str;
            TimeBuff.gameObject.SetActive(true);
        }
        else
        {
            TimeBuff.gameObject.SetActive(false);
        }
        // A free slot decides which cost form is shown, the same test CheckBuildLvUp uses to
        // switch to kind 3.
        int LvUpIndex = Main.SaveData.FindEmty_BuildLvUpInfoS();

        if (LvUpIndex < 0)
        {
            MoneyRes_Active = true;
            Lbl_Time.text = "立即完成升級";

            // Instant price: stone converted to gold plus the event-10-discounted time price. For
            // example, 120 + 60 gives 180, tinted red when Gold is below it.
            Money = Main.BuildingManager.Translate_MetalToMoney(Stone);
            int MToGold = GlobalFunction.SecondToMoney(Time);
            if (GlobalFunction.CheckHaveEvent(10, out ID))
            {
                MToGold = (int)Math.Ceiling((double)MToGold * Main.Event_Info[10].Discount[ID]);
            }
            Money += MToGold;

            Lbl_Money.text = string.Format("{0}", Money);
            if (Main.SaveData.Gold < Money)
            {
                Lbl_Money.color = Color.red;
            }
            else
            {
                Lbl_Money.color = DefColor;
            }
        }
        else
        {
                // With a slot available, the stone price and build time are shown instead of gold.
                StoneRes_Active = true;
                GlobalFunction.SetSprite(Sprite_Stone, "ICON_009");
                Lbl_Stone.text = string.Format("{0}", Stone);
                Lbl_Stone.color = DefColor;
                Lbl_Time.text = string.Format("時間:{0}", GlobalFunction.SecondToTimeString(Time));
        }
        GlobalFunction.SetSprite(Sprite_Dragon, "ICON_015");
        Lbl_Dragon.text = string.Format("{0}", DragonLv);
        Lbl_Dragon.color = DefColor;

        // The crystal count appears in the item column, red when ItemS.Quant[1] is below it. The
        // column is placed only when Crystal is above 0.
        GlobalFunction.SetSprite(Sprite_Item, "I001");
        Lbl_Item.text = string.Format("{0}", Crystal);
        Lbl_Item.color = DefColor;

        // Only dragon level and crystal are tinted; the stone label keeps DefColor even when stone
        // is short.
        if (Main.SaveData.DrogenLv < DragonLv)
        {
            Lbl_Dragon.color = Color.red;
        }

        if (Main.SaveData.ItemS.Quant[1] < Crystal)
        {
            Lbl_Item.color = Color.red; 
        }
        Btn_OK.gameObject.SetActive(true);
        // The background and button move to the building layout whichever cost form is shown.
        SSprite_BG.transform.localScale = new Vector3(SSprite_BG.transform.localScale.x, HEIGHT_BUTTON_BUILD);
        Btn_OK.transform.localPosition = new Vector3(Btn_OK.transform.localPosition.x,HEIGHT_BUTTON_BUILD_POS_Y);
        BtnBuff.transform.localPosition = new Vector3(BtnBuff.transform.localPosition.x, HEIGHT_BUTTON_BUILD_BUFF_POS_Y);
        
        
        // A crystal cost needs the wider HPPlus* layout, which moves the stone, money and level
        // anchors left and shows Empty_Item at X 110.
        if(Crystal > 0)
        {
            SSprite_Btn_R_BG.transform.localScale = HPPlusButtonScale;
            Sprite_BtnBuff_BG.transform.localScale = HPPlusBuffButtonScale;
            Empty_Money.transform.localPosition = HPPlusMoney;
            Empty_Stone.transform.localPosition = HPPlusStone;
            Empty_LV.transform.localPosition = HPPlusLv;
            Empty_Item.SetActive(true);
            Empty_Item.transform.localPosition = HPPlusItem;
        }
        else
        {
            SSprite_Btn_R_BG.transform.localScale = TechButtonScale;
            Sprite_BtnBuff_BG.transform.localScale = TechBuffButtonScale;
            Lbl_BtnBuff.transform.localScale = TechBuffLabelSize;
            Empty_Money.transform.localPosition = TechMoney;
            Empty_Stone.transform.localPosition = TechStone;
            Empty_LV.transform.localPosition = TechLv;
            Empty_Item.SetActive(false);
        }
        
        // Status Build is set only on the ShowButton path; the early returns above leave it at
        // Info or unchanged.
        _NowStatus = status.Build;
        _UnitID = UnitID;
    }
    /// <summary>
    /// Returns all five rows to the normal caption and value colors. Special colors are applied
    /// only when a flag check passes and the panel is reused, so without this a row colored for one
    /// entry would keep that color for the next.
    /// </summary>
    private void ResetDefaultColor()
    {
	
		Sprite_Data_1.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
		Sprite_Data_1.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
		Lbl_Data_1.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
		Lbl_Data_1.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
		
		Sprite_Data_2.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
		Sprite_Data_2.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
		Lbl_Data_2.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
		Lbl_Data_2.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
		
		Sprite_Data_3.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
		Sprite_Data_3.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
		Lbl_Data_3.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
		Lbl_Data_3.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
		
		Sprite_Data_4.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
		Sprite_Data_4.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
		Lbl_Data_4.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
		Lbl_Data_4.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
		
		Sprite_Data_5.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
		Sprite_Data_5.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
		Lbl_Data_5.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
		Lbl_Data_5.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
    }
    /// <summary>
    /// Fills the stat rows for a building-type tech entry using level 1 stats, weighted like the
    /// building displays. Called from SetTechnology, it also shows the main-target panel with a
    /// heading, troop text and the target icons from SetTechTroopMainTarget.
    /// </summary>
    private void SetTechBuildInfo(DataInfo Data)
    {
        BattleData BData = new BattleData();
        GlobalFunction.GetBuildBattleData(Data.ID, (byte)1, 0, ref BData);
        // Level 1 LevelData serves every capacity and output row, since the tech entry has no
        // placed level.
        LevelData LData = Main.TableManager.GetLevelData(1);
        int MaxHP = BData.MaxHP * HP_WEIGHT;
        BData.MaxHP = GlobalFunction.Int_To_Ushort(MaxHP);
        
        int TATK = BData.ActOfTroop * TATK_WEIGHT;
        BData.ActOfTroop = GlobalFunction.Int_To_Ushort(TATK);
        int BATK = BData.ActOfBuild * BATK_WEIGHT;
        BData.ActOfBuild = GlobalFunction.Int_To_Ushort(BATK);

        System.Collections.Generic.HashSet<UI_Hint.HintSet> Set = UI_Hint.getHintType(Data.ID);

        // All rows start hidden; each hint block below reveals only the row it writes.
        SetDataBar(false);

        Lbl_MainTarget.text = "建築資訊";
            
        Pnl_MainTarget.cachedGameObject.SetActive(true);

        Lbl_Time.gameObject.SetActive(false);
        Lbl_TimeBuff.gameObject.SetActive(false);
        Btn_OK.gameObject.SetActive(true);
        Lbl_Title.text = string.Format(Data.ComponentName);
        GlobalFunction.SetupSprite(Sprite_Icon, Data.ID, GlobalFunction.GetUnitPicName);
        Sprite_Icon.MakePixelPerfect();

        ResetDefaultColor();
        //Troop映像主要目標等方塊用
        Lbl_TroopInfo.text = GlobalFunction.GetTroopMessageString(Data.ID);
        GlobalFunction.SetActiveCarefully(Lbl_TroopInfo.gameObject, true);

        // Target icons come from the building's PriorityType fields, like troops, and the troop
        // text is moved to Y -90.
        SetTechTroopMainTarget(Data);
#region 1
        if (Set.Contains(UI_Hint.HintSet.HP))
        {
            SetInfoText(Sprite_Data_1, Lbl_Data_1, CONSTSTRING.UI_HINT_CAP_HP, string.Format(CONSTSTRING.UI_HINT_HP, BData.MaxHP));
			// Flag 4 marks HP as special for this building entry.
			if(Data.GetFlags(4))
			{
				Sprite_Data_1.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
				Sprite_Data_1.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
				Lbl_Data_1.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
				Lbl_Data_1.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
			}
			else
			{
				Sprite_Data_1.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
				Sprite_Data_1.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
				Lbl_Data_1.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
				Lbl_Data_1.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
			}
            SetBarValue(PBar_Data_1, PBar_Data_F_1, SSprite_Data_BG_1, SSprite_Data_FBG_1, SSprite_Data_FG_1, MAX_HP, BData.MaxHP);
        }
#endregion
#region 2
        if (Set.Contains(UI_Hint.HintSet.Atk))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_ATK, string.Format(CONSTSTRING.UI_HINT_ATK, BData.ActOfTroop));
			if(Data.GetFlags(5))
			{
				Sprite_Data_2.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
				Sprite_Data_2.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
				Lbl_Data_2.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
				Lbl_Data_2.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
			}
			else
			{
				Sprite_Data_2.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
				Sprite_Data_2.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
				Lbl_Data_2.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
				Lbl_Data_2.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
			}
			SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_TATK, BData.ActOfTroop);
        }
        if (Set.Contains(UI_Hint.HintSet.TroopAssault1))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_LEAD, string.Format(CONSTSTRING.UI_HINT_LEAD, LData.smallcamp));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_UNIT, LData.smallcamp);
        }
        if (Set.Contains(UI_Hint.HintSet.TroopAssault2))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_LEAD, string.Format(CONSTSTRING.UI_HINT_LEAD, LData.midcamp));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_UNIT, LData.midcamp);
        }
        if (Set.Contains(UI_Hint.HintSet.TroopAssault3))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_LEAD, string.Format(CONSTSTRING.UI_HINT_LEAD, LData.bigcamp));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_UNIT, LData.bigcamp);
        }

        if (Set.Contains(UI_Hint.HintSet.MaxResource))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_MAX_METAL, string.Format(CONSTSTRING.UI_HINT_METALCAP, LData.stonemax));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_STONE, LData.stonemax);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_MAX_FOOD, string.Format(CONSTSTRING.UI_HINT_FOODCAP, LData.foodmax));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_FOOD, LData.foodmax);
        }

        if (Set.Contains(UI_Hint.HintSet.MetalHavast))
        {
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_METAL, string.Format(CONSTSTRING.UI_HINT_METAL, LData.soutput));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_STONEOUTPUT, LData.soutput);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_METALCAP, string.Format(CONSTSTRING.UI_HINT_METALCAP, LData.stonecap));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_STONECAPACITY, LData.stonecap);
        }
        if (Set.Contains(UI_Hint.HintSet.FoodHavast))
        {
            //判斷Buff
            SetInfoText(Sprite_Data_2, Lbl_Data_2, CONSTSTRING.UI_HINT_CAP_FOOD, string.Format(CONSTSTRING.UI_HINT_FOOD, LData.foutput));
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_FOODOUTPUT, LData.foutput);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_FOODCAP, string.Format(CONSTSTRING.UI_HINT_FOODCAP, LData.foodcap));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_FOODCAPACITY, LData.foodcap);
        }


        if (Set.Contains(UI_Hint.HintSet.TroopStorage))
        {
            SetInfoText(Sprite_Data_4, Lbl_Data_4, CONSTSTRING.UI_HINT_CAP_STATIONTROOP, string.Format(CONSTSTRING.UI_HINT_STATIONTROOP, LData.sarmystore));
            SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_LEADERSHIP, LData.sarmystore);
        }

        if (Set.Contains(UI_Hint.HintSet.PvpGoldRush))
        {
            //伴隨建築，配置一個物件，該物件名稱，配置的RDBBuild.
            RDBBuild UnitData = new RDBBuild();
            // A fresh RDBBuild with only ID and LV 1 set feeds the plunder functions, because a
            // tech entry has no placed building.
            UnitData.ID = Data.ID;
            UnitData.LV = 1;
            int CurPvpGold = GlobalFunction.GetBuildPlunderBonus(UnitData, false);
            int MaxPvpGold = GlobalFunction.GetMaxBuildPlunderBonus(UnitData);
            // SetDataBar(false) hid Data_3 at the top, so it is active only if an earlier hint
            // block in this call wrote row 3. In that case the plunder row moves to row 5.
            if (Data_3.activeSelf)//有出現的話表示沒部隊
            {
                SetInfoText(Sprite_Data_5, Lbl_Data_5, CONSTSTRING.UI_HINT_CAP_PVPGOLDRUSH, string.Format(CONSTSTRING.UI_HINT_PVPGOLDRUSH, CurPvpGold));
                SetBarValue(PBar_Data_5, PBar_Data_F_5, SSprite_Data_BG_5, SSprite_Data_FBG_5, SSprite_Data_FG_5, MaxPvpGold, CurPvpGold);
            }
            else
            {
                SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_PVPGOLDRUSH, string.Format(CONSTSTRING.UI_HINT_PVPGOLDRUSH, CurPvpGold));
                SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MaxPvpGold, CurPvpGold);
            }
        }

        // Same size-based row choice for range and damage count as the other building displays.
        if (Set.Contains(UI_Hint.HintSet.ActDis))
        {
            if (Set.Count == 3)
            {
                SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_ACTDIS, string.Format(CONSTSTRING.UI_HINT_MAX_ACTDIS, BData.MinActDis, BData.MaxActDis));
                SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_ACTDIS, BData.MaxActDis);
            }
            else if (Set.Count == 4)
            {
                SetInfoText(Sprite_Data_3, Lbl_Data_3, CONSTSTRING.UI_HINT_CAP_ACTDIS, string.Format(CONSTSTRING.UI_HINT_MAX_ACTDIS, BData.MinActDis, BData.MaxActDis));
                SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_ACTDIS, BData.MaxActDis);
            }
            else
            {
                SetInfoText(Sprite_Data_4, Lbl_Data_4, CONSTSTRING.UI_HINT_CAP_ACTDIS, string.Format(CONSTSTRING.UI_HINT_MAX_ACTDIS, BData.MinActDis, BData.MaxActDis));
                SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_ACTDIS, BData.MaxActDis);
            }
        }

        if (Set.Contains(UI_Hint.HintSet.NumOfAct))
        {
            if (Set.Count == 3)
            {
                SetInfoText(Sprite_Data_3, Lbl_Data_3, "傷害數", string.Format("{0}", Data.NumOfAct));
                if (Data.GetFlags(7))
                {
                    Sprite_Data_3.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_3.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
                    Lbl_Data_3.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_3.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
                }
                else
                {
                    Sprite_Data_3.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_3.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
                    Lbl_Data_3.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_3.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
                }
                SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_HIT, Data.NumOfAct);
            }
            else if (Set.Count == 4)
            {
                SetInfoText(Sprite_Data_4, Lbl_Data_4, "傷害數", string.Format("{0}", Data.NumOfAct));
                if (Data.GetFlags(7))
                {
                    Sprite_Data_4.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_4.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
                    Lbl_Data_4.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_4.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
                }
                else
                {
                    Sprite_Data_4.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_4.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
                    Lbl_Data_4.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_4.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
                }
                SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_HIT, Data.NumOfAct);
            }
            else
            {
                SetInfoText(Sprite_Data_5, Lbl_Data_5, "傷害數", string.Format("{0}", Data.NumOfAct));
                if (Data.GetFlags(7))
                {
                    Sprite_Data_5.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_5.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
                    Lbl_Data_5.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_5.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
                }
                else
                {
                    Sprite_Data_5.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
                    Sprite_Data_5.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
                    Lbl_Data_5.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
                    Lbl_Data_5.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
                }
                SetBarValue(PBar_Data_5, PBar_Data_F_5, SSprite_Data_BG_5, SSprite_Data_FBG_5, SSprite_Data_FG_5, MAX_HIT, Data.NumOfAct);
            }
        }
#endregion
    }
    /// <summary>
    /// Fills the five stat rows for a troop tech: HP, troop attack, building attack, range and
    /// damage count, weighted where applicable. The weighting writes back into Data's fields before
    /// display. ArmyType 30 instead shows only row 1 and a fixed description in row 3, with that
    /// row's value and bars hidden and the main-target panel off.
    /// </summary>
    private void SetTechTroopInfo(DataInfo Data)
    {
        // Troops show all rows at once. The ArmyType 30 branch below hides them again and
        // re-enables only rows 1 and 3.
        SetDataBar(true);

        Lbl_MainTarget.text = "主要目標";
            
        Pnl_MainTarget.cachedGameObject.SetActive(true);

        //強化時的HP值
        int HpPlus = Data.BaseHP * HP_WEIGHT;
        // Example: BaseHP 300 at HP_WEIGHT 2 becomes 600, drawn against MAX_HP 10000 as 0.06.
        Data.BaseHP = GlobalFunction.Int_To_Ushort(HpPlus);       

        int TATK = Data.ActOfTroop * TATK_WEIGHT;
        Data.ActOfTroop = GlobalFunction.Int_To_Ushort(TATK);
        int BATK = Data.ActOfBuild * BATK_WEIGHT;
        Data.ActOfBuild = GlobalFunction.Int_To_Ushort(BATK);
        
        ResetDefaultColor();

        SetInfoText(Sprite_Data_1, Lbl_Data_1, "生命值", string.Format("{0}", Data.BaseHP));
        SetBarValue(PBar_Data_1, PBar_Data_F_1, SSprite_Data_BG_1, SSprite_Data_FBG_1, SSprite_Data_FG_1, MAX_HP, Data.BaseHP);

        if (Data.ArmyType == 30)
        {
            Pnl_MainTarget.cachedGameObject.SetActive(false);
            SetDataBar(false);
            Data_1.SetActive(true);
            Data_3.SetActive(true);
            // Row 3 keeps only its caption label, which then carries the multi-line description
            // text.
            Lbl_Data_3.cachedGameObject.SetActive(false);
            PBar_Data_3.gameObject.SetActive(false);
            PBar_Data_F_3.gameObject.SetActive(false);
            Sprite_Data_3.text = "領軍而行的旗標兵，其倒下的位置，\n便是戰場上的新「出發點」。";
            // The red unlock notice is appended only for a tutorial-gated tech that is not yet
            // opened.
            if(GlobalFunction.CheckNeedTechEducation(Data.ID) && !Main.SaveData.IsTechTreeOpend(Data.ID))
            {
                Sprite_Data_3.text += "\n[FF0000](通過教學關卡來解鎖新科技)[-]";
            }
        }
        else
        {
            //Troop映像主要目標等方塊用
            Pnl_MainTarget.cachedGameObject.SetActive(true);
            Lbl_TroopInfo.text = GlobalFunction.GetTroopMessageString(Data.ID);
            // The same notice condition applies to the troop text of ordinary troops.
            if (GlobalFunction.CheckNeedTechEducation(Data.ID) && !Main.SaveData.IsTechTreeOpend(Data.ID))
            {
                Lbl_TroopInfo.text += "[FF0000](通過教學關卡來解鎖新科技)[-]";
            }
            GlobalFunction.SetActiveCarefully(Lbl_TroopInfo.gameObject, true);

            SetTechTroopMainTarget(Data);
#region 1
			// Flags 4, 5, 6 and 7 mark rows 1, 2, 3 and 5 as special; the range row has no flag.
			if(Data.GetFlags(4))
			{
				Sprite_Data_1.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
				Sprite_Data_1.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
				Lbl_Data_1.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
				Lbl_Data_1.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
			}
			else
			{
				Sprite_Data_1.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
				Sprite_Data_1.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
				Lbl_Data_1.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
				Lbl_Data_1.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
			}
#endregion
#region 2
			if(Data.GetFlags(5))
			{
				Sprite_Data_2.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
				Sprite_Data_2.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
				Lbl_Data_2.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
				Lbl_Data_2.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
			}
			else
			{
				Sprite_Data_2.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
				Sprite_Data_2.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
				Lbl_Data_2.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
				Lbl_Data_2.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
			}
			if(Data.GetFlags(6))
			{
				Sprite_Data_3.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
				Sprite_Data_3.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
				Lbl_Data_3.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
				Lbl_Data_3.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
			}
			else
			{
				Sprite_Data_3.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
				Sprite_Data_3.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
				Lbl_Data_3.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
				Lbl_Data_3.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
			}
			if(Data.GetFlags(7))
			{
				Sprite_Data_5.color = GLOBALCONST.SPECIAL_LV_INFO_COLOR;
				Sprite_Data_5.effectColor = GLOBALCONST.SPECIAL_LV_INFO_OUTLINE_COLOR;
				Lbl_Data_5.color = GLOBALCONST.SPECIAL_NUM_INFO_COLOR;
				Lbl_Data_5.effectColor = GLOBALCONST.SPECIAL_NUM_INFO_OUTLINE_COLOR;
			}
			else
			{
				Sprite_Data_5.color = GLOBALCONST.NORMAL_LV_INFO_COLOR;
				Sprite_Data_5.effectColor = GLOBALCONST.NORMAL_LV_INFO_OUTLINE_COLOR;
				Lbl_Data_5.color = GLOBALCONST.NORMAL_NUM_INFO_COLOR;
				Lbl_Data_5.effectColor = GLOBALCONST.NORMAL_NUM_INFO_OUTLINE_COLOR;
			}
            SetInfoText(Sprite_Data_2, Lbl_Data_2, "對人攻擊力", string.Format("{0}", Data.ActOfTroop));
            // Weighted troop attack against MAX_TATK and weighted building attack against MAX_BATK
            // keep each fill independent of the weights.
            SetBarValue(PBar_Data_2, PBar_Data_F_2, SSprite_Data_BG_2, SSprite_Data_FBG_2, SSprite_Data_FG_2, MAX_TATK, Data.ActOfTroop);

            SetInfoText(Sprite_Data_3, Lbl_Data_3, "對建築攻擊力", string.Format("{0}", Data.ActOfBuild));
            SetBarValue(PBar_Data_3, PBar_Data_F_3, SSprite_Data_BG_3, SSprite_Data_FBG_3, SSprite_Data_FG_3, MAX_BATK, Data.ActOfBuild);

            SetInfoText(Sprite_Data_4, Lbl_Data_4, "距離", string.Format("{0}~{1}", Data.MinActDis, Data.MaxActDis));
            // The range bar uses MAX_RANGE (5) against MaxActDis, while the building displays use
            // MAX_ACTDIS (10).
            SetBarValue(PBar_Data_4, PBar_Data_F_4, SSprite_Data_BG_4, SSprite_Data_FBG_4, SSprite_Data_FG_4, MAX_RANGE, Data.MaxActDis);

            SetInfoText(Sprite_Data_5, Lbl_Data_5, "傷害數", string.Format("{0}", Data.NumOfAct));
            // The damage count is drawn against MAX_HIT (20): 5 hits fill 0.25.
            SetBarValue(PBar_Data_5, PBar_Data_F_5, SSprite_Data_BG_5, SSprite_Data_FBG_5, SSprite_Data_FG_5, MAX_HIT, Data.NumOfAct);
        }
#endregion
    }
    /// <summary>
    /// Shows the main-target bar, heading and background, moves the troop text to Y -90, and shows
    /// one icon for each nonzero PriorityType, PriorityType2 and PriorityType3. Sprite names are
    /// looked up for all three, zero included, but an icon whose type is zero stays hidden.
    /// </summary>
    private void SetTechTroopMainTarget(DataInfo data)
    {
        Sprite_MainTargetBarA.cachedGameObject.SetActive(true); 
        Lbl_MainTarget.cachedGameObject.SetActive(true);
        Sprite_MainTargetBG.cachedGameObject.SetActive(true);
        Lbl_TroopInfo.cachedTransform.localPosition = new Vector3(Lbl_TroopInfo.cachedTransform.localPosition.x, -90, Lbl_TroopInfo.cachedTransform.localPosition.z);
        if (data.PriorityType == 0)
        {
            Sprite_MainTargetIcon1.cachedGameObject.SetActive(false);
        }
        else
        {
            Sprite_MainTargetIcon1.cachedGameObject.SetActive(true);
        }

        if(data.PriorityType2 == 0)
        {
            Sprite_MainTargetIcon2.cachedGameObject.SetActive(false);
        }
        else
        {
            Sprite_MainTargetIcon2.cachedGameObject.SetActive(true);
        }

        if(data.PriorityType3 == 0)
        {
            Sprite_MainTargetIcon3.cachedGameObject.SetActive(false);
        }
        else
        {
            Sprite_MainTargetIcon3.cachedGameObject.SetActive(true);
        }
            
        string MainTargetIconName = string.Empty;
        string MainTargetIconName2 = string.Empty;
        string MainTargetIconName3 = string.Empty;

        MainTargetIconName = GlobalFunction.Get_MainTarget_PicName(data.PriorityType);
        MainTargetIconName2 = GlobalFunction.Get_MainTarget_PicName(data.PriorityType2);
        MainTargetIconName3 = GlobalFunction.Get_MainTarget_PicName(data.PriorityType3);
        GlobalFunction.SetSprite(Sprite_MainTargetIcon1, MainTargetIconName);
        GlobalFunction.SetSprite(Sprite_MainTargetIcon2, MainTargetIconName2);
        GlobalFunction.SetSprite(Sprite_MainTargetIcon3, MainTargetIconName3);
    }
	#endregion
}
