/*
 * Drives the battle heads-up display. At Awake it binds child widgets by GameObject name. Every
 * frame it then refreshes labels, sliders and colors from Main.FightDataManager according to a
 * static style number, drains a trailing second dragon HP bar toward the main one, and in Trojan
 * war battles eases a red HP slider toward a target. Open lays out the widgets differently for
 * replays and other battle kinds, Set_VS_Name places the two combatant names, and the end-battle
 * button leads to different FightDataManager exits depending on style and battle kind. A nested
 * class drives rows of five skill icons with arrows; three attacker rows and three defender rows,
 * one per wave, are built the first time they are needed. The style is static and shared by every
 * instance, so SetUIStyle must run before the frames that should reflect it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;

public class UI_BattleTime : UIBase
{
	/// <summary>
	/// Wraps one buff row: five icon sprites, five arrow sprites and a TweenPosition on the row's
	/// root object. Slot i of each array is bound to the child whose name ends in _i, so icon and
	/// arrow i always show or hide together.
	/// </summary>
	private class TrojanBuffGroup
	{
		private GameObject cachedObject;

		private UISprite[] skillIcon;

		private UISprite[] skillArrow;

		private TweenPosition tweenBuff;

		/// <summary>
		/// The row object must contain all ten named children and carry a TweenPosition on its
		/// root, because InsertData and Init dereference every slot and the tween without null
		/// checks.
		/// </summary>
		public TrojanBuffGroup(GameObject aObj)
		{
			cachedObject = aObj;
			skillIcon = new UISprite[5];
			skillArrow = new UISprite[5];
			// Passing true also returns components on inactive children, so slots are bound even
			// when the row is hidden at construction time.
			MonoBehaviour[] componentsInChildren = cachedObject.GetComponentsInChildren<MonoBehaviour>(true);
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				switch (componentsInChildren[i].gameObject.name)
				{
				case "Sprite_Icon_0":
					skillIcon[0] = componentsInChildren[i] as UISprite;
					break;
				case "Sprite_Icon_1":
					skillIcon[1] = componentsInChildren[i] as UISprite;
					break;
				case "Sprite_Icon_2":
					skillIcon[2] = componentsInChildren[i] as UISprite;
					break;
				case "Sprite_Icon_3":
					skillIcon[3] = componentsInChildren[i] as UISprite;
					break;
				case "Sprite_Icon_4":
					skillIcon[4] = componentsInChildren[i] as UISprite;
					break;
				case "Sprite_Arrow_0":
					skillArrow[0] = componentsInChildren[i] as UISprite;
					break;
				case "Sprite_Arrow_1":
					skillArrow[1] = componentsInChildren[i] as UISprite;
					break;
				case "Sprite_Arrow_2":
					skillArrow[2] = componentsInChildren[i] as UISprite;
					break;
				case "Sprite_Arrow_3":
					skillArrow[3] = componentsInChildren[i] as UISprite;
					break;
				case "Sprite_Arrow_4":
					skillArrow[4] = componentsInChildren[i] as UISprite;
					break;
				}
			}
			// The tween is disabled right away so the row does not slide until InsertData asks for
			// the animation.
			tweenBuff = cachedObject.GetComponent<TweenPosition>();
			tweenBuff.enabled = false;
		}

		/// <summary>
		/// Takes exactly five skill ids; an array of any other length is ignored without changing
		/// anything. A zero id hides that slot's icon and arrow. A nonzero id shows both and looks
		/// up the icon name in the skill table. For example, {12,0,0,0,0} leaves only slot 0
		/// visible, showing skill 12's icon.
		/// </summary>
		public void InsertData(ushort[] aSkillAy, bool aPlayAni = true)
		{
			if (aSkillAy.Length != skillIcon.Length)
			{
				return;
			}
			for (int i = 0; i < aSkillAy.Length; i++)
			{
				if (aSkillAy[i] == 0)
				{
					GlobalFunction.SetActiveCarefully(skillIcon[i].cachedGameObject, false);
					GlobalFunction.SetActiveCarefully(skillArrow[i].cachedGameObject, false);
					continue;
				}
				GlobalFunction.SetActiveCarefully(skillIcon[i].cachedGameObject, true);
				GlobalFunction.SetActiveCarefully(skillArrow[i].cachedGameObject, true);
				GlobalFunction.SetSprite(skillIcon[i], Main.TableManager.GetGeneralSkillData(aSkillAy[i]).IconName);
			}
			// Enabling, then resetting, then playing forward restarts the slide from the tween's
			// start point even if an earlier play has already finished.
			if (aPlayAni)
			{
				tweenBuff.enabled = true;
				tweenBuff.Reset();
				tweenBuff.Play(true);
			}
		}

		/// <summary>
		/// Empties all five slots without animating, then stops the tween and snaps the root back
		/// to the tween's start position, so the next animated InsertData slides in from a known
		/// place.
		/// </summary>
		public void Init()
		{
			InsertData(new ushort[5], false);
			tweenBuff.enabled = false;
			tweenBuff.Reset();
			cachedObject.transform.localPosition = tweenBuff.from;
		}

		/// <summary>
		/// Keeps each endpoint's x, replaces y with aHeight and sets z to 0, so the row still
		/// slides horizontally but along a lower line. TrojanWarBuffInit passes -70 for wave 1 and
		/// -140 for wave 2. Wave 0 keeps its endpoints as set on the object.
		/// </summary>
		public void SetHeight(float aHeight)
		{
			tweenBuff.from = new Vector3(tweenBuff.from.x, aHeight, 0f);
			tweenBuff.to = new Vector3(tweenBuff.to.x, aHeight, 0f);
		}
	}

	/// <summary>
	/// Signature for OnZeroHp subscribers; they take no arguments and are called with none.
	/// </summary>
	public delegate void eventZeroHp();

	/// <summary>
	/// The style values below are the ones that SwitchStyle, Click and RefreshShow compare as
	/// literal numbers against _NowStyle.
	/// </summary>
	public const int STYLE_VIEW = 0;

	public const int STYLE_BATTLE = 1;

	public const int STYLE_REPLAY = 2;

	public const int STYLE_TROJANWAR = 3;

	/// <summary>
	/// Set_VS_Name switches on the literals 0 and 1 for its style argument; every other value,
	/// these constants included, takes its default branch.
	/// </summary>
	public const int NAME_STYLE_NORMAL = 0;

	public const int NAME_STYLE_REPLAY = 1;

	public const int NAME_STYLE_ALLIANCE = 2;

	public const int NAME_STYLE_NONE = 3;

	private readonly Vector3 VS_Name_Left_Position = new Vector3(-60f, 0f, -5f);

	private readonly Vector3 VS_Name_Right_Position = new Vector3(60f, 0f, -5f);

	/// <summary>
	/// This and the replay position below are also used for the parent of the VS name background.
	/// Set_VS_Name swaps the two between the end button and that panel depending on the name style.
	/// </summary>
	private readonly Vector3 Btn_EndBattle_Original_Position = new Vector3(0f, -95.8f, 0f);

	private readonly Vector3 Btn_EndBattle_Replay_Position = new Vector3(0f, -138.5f, 0f);

	private readonly Vector3 VS_Name_Center_Position = new Vector3(0f, 0f, -5f);

	private readonly Vector3 VS_Name_Center_Battle_Position = new Vector3(-94f, 0f, -5f);

	private readonly Vector3 VS_Name_Right_Battle_Position = new Vector3(-49f, 0f, -5f);

	private const float DefaultPosX = 0f;

	private const float DefaultPosY = 0f;

	/// <summary>
	/// RefreshShow uses the literal 100 for the view timer and 600 for the battle timer, matching
	/// these two values; at or below them the time label turns red.
	/// </summary>
	private const int VIEWWARINGTIME = 100;

	private const int BATTLEWARINGTIME = 600;

	/// <summary>
	/// NewPosition subtracts the literal 15 on x, matching this value, to shift widgets left
	/// outside replays.
	/// </summary>
	private const int NewBattleTimeMoveX = 15;

	/// <summary>
	/// 0.01 is the floor that the dragon HP sliders are clamped to. The HP code compares against
	/// the literal 0.01f as its empty marker instead of 0.
	/// </summary>
	private const float ZEROHP = 0.01f;

	/// <summary>
	/// These six positions are the replay layout. Open uses them unchanged for replays and shifted
	/// 15 units left for every other battle kind.
	/// </summary>
	private readonly Vector3 O_S01_Position = new Vector3(95.5f, -31.5f, 0f);

	private readonly Vector3 O_S01_Lbl_Position = new Vector3(141.4f, -15f, -1f);

	private readonly Vector3 O_S02_Position = new Vector3(187.5f, -31f, 0f);

	private readonly Vector3 O_S02_Lbl_Position = new Vector3(230.3f, -15f, -1f);

	private readonly Vector3 O_Slider_ColdDown_Position = new Vector3(-231.8f, -28.2f, -5f);

	private readonly Vector3 O_Lbl_Time_Position = new Vector3(-2f, -24.18f, -5f);

	public UIPanel Normal;

	public UIButton Btn_EndBattle;

	public UIButtonScale Btn_EndBattle_UIButtonScale;

	public UIButtonOffset Btn_EndBattle_UIButtonOffset;

	public UIButtonSound Btn_EndBattle_UIButtonSound;

	public UIButtonDelegate Btn_EndBattle_UIButtonDelegate;

	public UISlicedSprite SSprite_EndBattle_BG;

	public UILabel Lbl_EndBattle_Text;

	public UIButton Btn_GuildStory;

	public UIButtonScale Btn_GuildStory_UIButtonScale;

	public UIButtonOffset Btn_GuildStory_UIButtonOffset;

	public UIButtonSound Btn_GuildStory_UIButtonSound;

	public UIButtonDelegate Btn_GuildStory_UIButtonDelegate;

	public UISlicedSprite SSprite_GuildStory_BG;

	public UILabel Lbl_GuildStory_Text;

	public UIPanel Panel_Treasure;

	public UILabel Lbl_Treasure;

	public UISprite Sprite_Treasure;

	public UISprite Sprite_TreasureBG;

	public UILabel Lbl_ALive;

	public UILabel Lbl_Attack;

	public UIButtonPlayAnimation Lbl_S03_Ani;

	public UILabel Lbl_S03;

	public UILabel Lbl_Time;

	public UISprite S01;

	public ToolTips S01_ToolTips;

	public UISprite S02;

	public UIButtonDelegate S02_UIButtonDelegate;

	public UISprite S03;

	public ToolTips S03_ToolTips;

	public UISlider Slider_ColdDown;

	public UISprite Sprite_LeaderShip;

	public ToolTips Sprite_LeaderShip_ToolTips;

	public UISlicedSprite SSprite_Colddown_BG;

	public UISlicedSprite Foreground;

	public UILabel Lbl_Colddown_Text;

	public UISlicedSprite SSprite_Time;

	public UIPanel DragonHP;

	public UISprite SSprite_DragonHP_BG;

	public UISprite Sprite_DragonIcon;

	public UISlider Slider_DragonHP2;

	public UISprite SSprite_DragonHP_FG2;

	public UISlider Slider_DragonHP;

	public UISprite SSprite_DragonHP_FG;

	public UILabel Lbl_VS_Text_Right;

	public UILabel Lbl_VS_Text_Center;

	public UILabel Lbl_VS_Text_Left;

	public UISprite Sprite_VS_Text_Bg;

	public UIPanel ResChgObj;

	public UIPanelAlpha Prototype_ResChg;

	public UILabel Lbl_ResChgObj;

	public UISprite Sprite_ResChgObj;

	public UISlicedSprite SSprite_Time2;

	public UIPanel Pnl_Trojanwar;

	public UIButton Btn_Skip;

	public UIButtonScale Btn_Skip_UIButtonScale;

	public UIButtonOffset Btn_Skip_UIButtonOffset;

	public UIButtonSound Btn_Skip_UIButtonSound;

	public UIButtonDelegate Btn_Skip_UIButtonDelegate;

	public UISlicedSprite SSprite_Skip_BG;

	public UILabel Lbl_Skip_Text;

	public UILabel Lbl_TW_Text_Right;

	public UILabel Lbl_TW_Text_Center;

	public UILabel Lbl_TW_Text_Left;

	public UISprite Sprite_BlueIcon;

	public UILabel Label_BlueFightForce;

	public UISprite Sprite_BlueFightForce;

	public UIPanel Obj_BuffInfo;

	public UIGrid Obj_BuffInfo_UIGrid;

	public TweenPosition GeneralEffectBlue;

	public TweenPosition Offset_BuffS;

	public UIPanel Layer_0;

	public UISprite Sprite_BI_Line_0;

	public UISprite Sprite_BI_Line_1;

	public UIPanel Layer_1;

	public UIGrid Grid_1_Icon;

	public UISprite Sprite_Icon_0;

	public UISprite Sprite_Icon_1;

	public UISprite Sprite_Icon_2;

	public UISprite Sprite_Icon_3;

	public UISprite Sprite_Icon_4;

	public UIPanel Layer_2;

	public UIGrid Grid_2_Arrow;

	public TweenPosition Grid_2_Arrow_TweenPosition;

	public UISprite Sprite_Arrow_0;

	public UISprite Sprite_Arrow_1;

	public UISprite Sprite_Arrow_2;

	public UISprite Sprite_Arrow_3;

	public UISprite Sprite_Arrow_4;

	public TweenPosition Offset_Flower;

	public UISprite Sprite_BI_Flower_0;

	public UISprite Sprite_BI_Flower_1;

	public UILabel Lbl_TW_Time;

	public UISlider Slider_RedHP;

	public UISprite Sprite_RedHP02;

	public UISprite Sprite_BlueHP02;

	public TweenPosition GeneralEffectRed;

	public UISprite Sprite_RedIcon;

	public UILabel Label_RedFightForce;

	public UISprite Sprite_RedFightForce;

	/// <summary>
	/// Treasure count last shown. RefreshShow compares it with FightDataManager's count each frame
	/// so the panel tween fires only on a change. Open resets it to 0.
	/// </summary>
	private int ShowingTreasure;

	/// <summary>
	/// Pending drain steps for the trailing slider Slider_DragonHP2. Update_ShowHp takes off one
	/// step about every 200 ms, oldest first.
	/// </summary>
	private List<float> DecHpList = new List<float>();

	/// <summary>
	/// Environment.TickCount value at the last drain tick, used to throttle Update_ShowHp.
	/// </summary>
	private int oldtick;

	/// <summary>
	/// Static, so every instance of this UI shares one style; it starts at 1 until SetUIStyle
	/// changes it.
	/// </summary>
	private static int _NowStyle = 1;

	/// <summary>
	/// Backing delegate for OnZeroHp. Update_ShowHp invokes it once when the trailing bar reaches
	/// the floor and then sets it to null, so handlers must subscribe again for a later battle.
	/// </summary>
	private eventZeroHp ma;

	/// <summary>
	/// Target fraction that RefreshHpBar eases Slider_RedHP toward each frame in Trojan war
	/// battles. This class only reads it.
	/// </summary>
	public float Trojan_targetValue;

	/// <summary>
	/// Three rows per side, indexed by wave (0 front, 1 middle, 2 back). Both arrays stay null
	/// until the first TrojanWarBuffInit.
	/// </summary>
	private TrojanBuffGroup[] DeferBuffS;

	private TrojanBuffGroup[] AtkerBuffS;

	/// <summary>
	/// Add and remove are marked Synchronized, so subscribing from different threads locks on this
	/// instance while the delegate is combined or removed.
	/// </summary>
	public event eventZeroHp OnZeroHp
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.ma += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.ma -= value;
		}
	}

	/// <summary>
	/// Binds each public widget field to the component on the child whose GameObject name equals
	/// the field's base name. Where several component types share one object, such as the buttons,
	/// S01 to S03 and Grid_2_Arrow, type checks send each component to its own field. Children with
	/// no matching name leave their field null.
	/// </summary>
	private void Initialization()
	{
		// Inactive children are included so that widgets on panels hidden at startup, such as the
		// Trojan war panel and the dragon HP bar, are bound as well.
		MonoBehaviour[] componentsInChildren = base.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			switch (componentsInChildren[i].gameObject.name)
			{
			case "Normal":
				Normal = componentsInChildren[i] as UIPanel;
				break;
			case "Btn_EndBattle":
				if (componentsInChildren[i] is UIButton)
				{
					Btn_EndBattle = componentsInChildren[i] as UIButton;
				}
				if (componentsInChildren[i] is UIButtonScale)
				{
					Btn_EndBattle_UIButtonScale = componentsInChildren[i] as UIButtonScale;
				}
				if (componentsInChildren[i] is UIButtonOffset)
				{
					Btn_EndBattle_UIButtonOffset = componentsInChildren[i] as UIButtonOffset;
				}
				if (componentsInChildren[i] is UIButtonSound)
				{
					Btn_EndBattle_UIButtonSound = componentsInChildren[i] as UIButtonSound;
				}
				if (componentsInChildren[i] is UIButtonDelegate)
				{
					Btn_EndBattle_UIButtonDelegate = componentsInChildren[i] as UIButtonDelegate;
				}
				break;
			case "SSprite_EndBattle_BG":
				SSprite_EndBattle_BG = componentsInChildren[i] as UISlicedSprite;
				break;
			case "Lbl_EndBattle_Text":
				Lbl_EndBattle_Text = componentsInChildren[i] as UILabel;
				break;
			case "Btn_GuildStory":
				if (componentsInChildren[i] is UIButton)
				{
					Btn_GuildStory = componentsInChildren[i] as UIButton;
				}
				if (componentsInChildren[i] is UIButtonScale)
				{
					Btn_GuildStory_UIButtonScale = componentsInChildren[i] as UIButtonScale;
				}
				if (componentsInChildren[i] is UIButtonOffset)
				{
					Btn_GuildStory_UIButtonOffset = componentsInChildren[i] as UIButtonOffset;
				}
				if (componentsInChildren[i] is UIButtonSound)
				{
					Btn_GuildStory_UIButtonSound = componentsInChildren[i] as UIButtonSound;
				}
				if (componentsInChildren[i] is UIButtonDelegate)
				{
					Btn_GuildStory_UIButtonDelegate = componentsInChildren[i] as UIButtonDelegate;
				}
				break;
			case "SSprite_GuildStory_BG":
				SSprite_GuildStory_BG = componentsInChildren[i] as UISlicedSprite;
				break;
			case "Lbl_GuildStory_Text":
				Lbl_GuildStory_Text = componentsInChildren[i] as UILabel;
				break;
			case "Panel_Treasure":
				Panel_Treasure = componentsInChildren[i] as UIPanel;
				break;
			case "Lbl_Treasure":
				Lbl_Treasure = componentsInChildren[i] as UILabel;
				break;
			case "Sprite_Treasure":
				Sprite_Treasure = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_TreasureBG":
				Sprite_TreasureBG = componentsInChildren[i] as UISprite;
				break;
			case "Lbl_ALive":
				Lbl_ALive = componentsInChildren[i] as UILabel;
				break;
			case "Lbl_Attack":
				Lbl_Attack = componentsInChildren[i] as UILabel;
				break;
			case "Lbl_S03_Ani":
				Lbl_S03_Ani = componentsInChildren[i] as UIButtonPlayAnimation;
				break;
			case "Lbl_S03":
				Lbl_S03 = componentsInChildren[i] as UILabel;
				break;
			case "Lbl_Time":
				Lbl_Time = componentsInChildren[i] as UILabel;
				break;
			case "S01":
				if (componentsInChildren[i] is UISprite)
				{
					S01 = componentsInChildren[i] as UISprite;
				}
				if (componentsInChildren[i] is ToolTips)
				{
					S01_ToolTips = componentsInChildren[i] as ToolTips;
				}
				break;
			case "S02":
				if (componentsInChildren[i] is UISprite)
				{
					S02 = componentsInChildren[i] as UISprite;
				}
				if (componentsInChildren[i] is UIButtonDelegate)
				{
					S02_UIButtonDelegate = componentsInChildren[i] as UIButtonDelegate;
				}
				break;
			case "S03":
				if (componentsInChildren[i] is UISprite)
				{
					S03 = componentsInChildren[i] as UISprite;
				}
				if (componentsInChildren[i] is ToolTips)
				{
					S03_ToolTips = componentsInChildren[i] as ToolTips;
				}
				break;
			case "Slider_ColdDown":
				Slider_ColdDown = componentsInChildren[i] as UISlider;
				break;
			case "Sprite_LeaderShip":
				if (componentsInChildren[i] is UISprite)
				{
					Sprite_LeaderShip = componentsInChildren[i] as UISprite;
				}
				if (componentsInChildren[i] is ToolTips)
				{
					Sprite_LeaderShip_ToolTips = componentsInChildren[i] as ToolTips;
				}
				break;
			case "SSprite_Colddown_BG":
				SSprite_Colddown_BG = componentsInChildren[i] as UISlicedSprite;
				break;
			case "Foreground":
				Foreground = componentsInChildren[i] as UISlicedSprite;
				break;
			case "Lbl_Colddown_Text":
				Lbl_Colddown_Text = componentsInChildren[i] as UILabel;
				break;
			case "SSprite_Time":
				SSprite_Time = componentsInChildren[i] as UISlicedSprite;
				break;
			case "DragonHP":
				DragonHP = componentsInChildren[i] as UIPanel;
				break;
			case "SSprite_DragonHP_BG":
				SSprite_DragonHP_BG = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_DragonIcon":
				Sprite_DragonIcon = componentsInChildren[i] as UISprite;
				break;
			case "Slider_DragonHP2":
				Slider_DragonHP2 = componentsInChildren[i] as UISlider;
				break;
			case "SSprite_DragonHP_FG2":
				SSprite_DragonHP_FG2 = componentsInChildren[i] as UISprite;
				break;
			case "Slider_DragonHP":
				Slider_DragonHP = componentsInChildren[i] as UISlider;
				break;
			case "SSprite_DragonHP_FG":
				SSprite_DragonHP_FG = componentsInChildren[i] as UISprite;
				break;
			case "Lbl_VS_Text_Right":
				Lbl_VS_Text_Right = componentsInChildren[i] as UILabel;
				break;
			case "Lbl_VS_Text_Center":
				Lbl_VS_Text_Center = componentsInChildren[i] as UILabel;
				break;
			case "Lbl_VS_Text_Left":
				Lbl_VS_Text_Left = componentsInChildren[i] as UILabel;
				break;
			case "Sprite_VS_Text_Bg":
				Sprite_VS_Text_Bg = componentsInChildren[i] as UISprite;
				break;
			case "ResChgObj":
				ResChgObj = componentsInChildren[i] as UIPanel;
				break;
			case "Prototype_ResChg":
				Prototype_ResChg = componentsInChildren[i] as UIPanelAlpha;
				break;
			case "Lbl_ResChgObj":
				Lbl_ResChgObj = componentsInChildren[i] as UILabel;
				break;
			case "Sprite_ResChgObj":
				Sprite_ResChgObj = componentsInChildren[i] as UISprite;
				break;
			case "SSprite_Time2":
				SSprite_Time2 = componentsInChildren[i] as UISlicedSprite;
				break;
			case "Pnl_Trojanwar":
				Pnl_Trojanwar = componentsInChildren[i] as UIPanel;
				break;
			case "Btn_Skip":
				if (componentsInChildren[i] is UIButton)
				{
					Btn_Skip = componentsInChildren[i] as UIButton;
				}
				if (componentsInChildren[i] is UIButtonScale)
				{
					Btn_Skip_UIButtonScale = componentsInChildren[i] as UIButtonScale;
				}
				if (componentsInChildren[i] is UIButtonOffset)
				{
					Btn_Skip_UIButtonOffset = componentsInChildren[i] as UIButtonOffset;
				}
				if (componentsInChildren[i] is UIButtonSound)
				{
					Btn_Skip_UIButtonSound = componentsInChildren[i] as UIButtonSound;
				}
				if (componentsInChildren[i] is UIButtonDelegate)
				{
					Btn_Skip_UIButtonDelegate = componentsInChildren[i] as UIButtonDelegate;
				}
				break;
			case "SSprite_Skip_BG":
				SSprite_Skip_BG = componentsInChildren[i] as UISlicedSprite;
				break;
			case "Lbl_Skip_Text":
				Lbl_Skip_Text = componentsInChildren[i] as UILabel;
				break;
			case "Lbl_TW_Text_Right":
				Lbl_TW_Text_Right = componentsInChildren[i] as UILabel;
				break;
			case "Lbl_TW_Text_Center":
				Lbl_TW_Text_Center = componentsInChildren[i] as UILabel;
				break;
			case "Lbl_TW_Text_Left":
				Lbl_TW_Text_Left = componentsInChildren[i] as UILabel;
				break;
			case "Sprite_BlueIcon":
				Sprite_BlueIcon = componentsInChildren[i] as UISprite;
				break;
			case "Label_BlueFightForce":
				Label_BlueFightForce = componentsInChildren[i] as UILabel;
				break;
			case "Sprite_BlueFightForce":
				Sprite_BlueFightForce = componentsInChildren[i] as UISprite;
				break;
			case "Obj_BuffInfo":
				if (componentsInChildren[i] is UIPanel)
				{
					Obj_BuffInfo = componentsInChildren[i] as UIPanel;
				}
				if (componentsInChildren[i] is UIGrid)
				{
					Obj_BuffInfo_UIGrid = componentsInChildren[i] as UIGrid;
				}
				break;
			case "GeneralEffectBlue":
				GeneralEffectBlue = componentsInChildren[i] as TweenPosition;
				break;
			case "Offset_BuffS":
				Offset_BuffS = componentsInChildren[i] as TweenPosition;
				break;
			case "Layer_0":
				Layer_0 = componentsInChildren[i] as UIPanel;
				break;
			case "Sprite_BI_Line_0":
				Sprite_BI_Line_0 = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_BI_Line_1":
				Sprite_BI_Line_1 = componentsInChildren[i] as UISprite;
				break;
			case "Layer_1":
				Layer_1 = componentsInChildren[i] as UIPanel;
				break;
			case "Grid_1_Icon":
				Grid_1_Icon = componentsInChildren[i] as UIGrid;
				break;
			case "Sprite_Icon_0":
				Sprite_Icon_0 = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_Icon_1":
				Sprite_Icon_1 = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_Icon_2":
				Sprite_Icon_2 = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_Icon_3":
				Sprite_Icon_3 = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_Icon_4":
				Sprite_Icon_4 = componentsInChildren[i] as UISprite;
				break;
			case "Layer_2":
				Layer_2 = componentsInChildren[i] as UIPanel;
				break;
			case "Grid_2_Arrow":
				if (componentsInChildren[i] is UIGrid)
				{
					Grid_2_Arrow = componentsInChildren[i] as UIGrid;
				}
				if (componentsInChildren[i] is TweenPosition)
				{
					Grid_2_Arrow_TweenPosition = componentsInChildren[i] as TweenPosition;
				}
				break;
			case "Sprite_Arrow_0":
				Sprite_Arrow_0 = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_Arrow_1":
				Sprite_Arrow_1 = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_Arrow_2":
				Sprite_Arrow_2 = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_Arrow_3":
				Sprite_Arrow_3 = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_Arrow_4":
				Sprite_Arrow_4 = componentsInChildren[i] as UISprite;
				break;
			case "Offset_Flower":
				Offset_Flower = componentsInChildren[i] as TweenPosition;
				break;
			case "Sprite_BI_Flower_0":
				Sprite_BI_Flower_0 = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_BI_Flower_1":
				Sprite_BI_Flower_1 = componentsInChildren[i] as UISprite;
				break;
			case "Lbl_TW_Time":
				Lbl_TW_Time = componentsInChildren[i] as UILabel;
				break;
			case "Slider_RedHP":
				Slider_RedHP = componentsInChildren[i] as UISlider;
				break;
			case "Sprite_RedHP02":
				Sprite_RedHP02 = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_BlueHP02":
				Sprite_BlueHP02 = componentsInChildren[i] as UISprite;
				break;
			case "GeneralEffectRed":
				GeneralEffectRed = componentsInChildren[i] as TweenPosition;
				break;
			case "Sprite_RedIcon":
				Sprite_RedIcon = componentsInChildren[i] as UISprite;
				break;
			case "Label_RedFightForce":
				Label_RedFightForce = componentsInChildren[i] as UILabel;
				break;
			case "Sprite_RedFightForce":
				Sprite_RedFightForce = componentsInChildren[i] as UISprite;
				break;
			}
		}
	}

	/// <summary>
	/// Binding has to come first because Init immediately uses the bound fields.
	/// </summary>
	public void Awake()
	{
		Initialization();
		Init();
	}

	/// <summary>
	/// Each activation refills both dragon HP bars, shows the trailing bar again in case
	/// Update_ShowHp hid it, and drops any pending drain steps from an earlier battle.
	/// </summary>
	private void OnEnable()
	{
		Slider_DragonHP.sliderValue = 1f;
		Slider_DragonHP2.sliderValue = 1f;
		Slider_DragonHP2.gameObject.SetActive(true);
		DecHpList.Clear();
	}

	/// <summary>
	/// Centers the UI on x and y while keeping its z depth, sets up the treasure panel's alpha
	/// tween, hooks the end, S02 and skip buttons to their handlers, hides the dragon HP bar and
	/// sets the fixed texts.
	/// </summary>
	public void Init()
	{
		base.transform.localPosition = new Vector3(0f, 0f, base.transform.localPosition.z);
		GlobalFunction.SetTweenAlpha(Panel_Treasure.gameObject, UITweener.Style.Once, UITweener.Method.EaseIn, 0.5f, 0f, 1f);
		Btn_EndBattle_UIButtonDelegate.OnClick_Event = Click;
		GlobalFunction.SetupSprite(Sprite_Treasure, 223, GlobalFunction.GetUnitPicName);
		DragonHP.gameObject.SetActive(false);
		Lbl_VS_Text_Center.text = "V.S";
		Lbl_VS_Text_Center.cachedTransform.localScale = new Vector3(40f, 40f, Lbl_VS_Text_Center.cachedTransform.localScale.z);
		S02_UIButtonDelegate.OnClick_Event = OnS02Click;
		Btn_Skip_UIButtonDelegate.OnClick_Event = OnSkipClick;
		Lbl_Skip_Text.text = "加速";
	}

	/// <summary>
	/// Sets the main dragon bar to hp/maxhp, clamped from below to the 0.01 floor. For example,
	/// 250/1000 gives 0.25, 5/1000 gives 0.005 and is raised to 0.01, and hp 0 or maxhp 0 both give
	/// 0.01 directly. The bar panel appears once the value drops below full and hides when both
	/// bars sit at the floor.
	/// </summary>
	public void SetHpAndMaxHp(int hp, int maxhp)
	{
		if (maxhp != 0)
		{
			if (hp != 0)
			{
				Slider_DragonHP.sliderValue = Math.Max((float)hp / (float)maxhp, 0.01f);
			}
			else
			{
				Slider_DragonHP.sliderValue = 0.01f;
			}
			if (Slider_DragonHP.sliderValue != 1f)
			{
				GlobalFunction.SetActiveCarefully(DragonHP.gameObject, true);
			}
			// Both bars must be at the floor, because the trailing bar keeps draining after the
			// main one empties. Checking only the main bar would hide the panel before the drain
			// animation finishes.
			if (Slider_DragonHP.sliderValue <= 0.01f && Slider_DragonHP2.sliderValue <= 0.01f)
			{
				DragonHP.gameObject.SetActive(false);
			}
		}
		else
		{
			Slider_DragonHP.sliderValue = 0.01f;
		}
	}

	/// <summary>
	/// Makes the trailing bar catch up with the main bar in equal steps, at most one step per 200
	/// ms tick. The gap is split into six steps, or two when the main bar is already at the floor.
	/// For example, trailing 0.8 and main 0.5 give a gap of 0.3, so six steps of 0.05 take about
	/// 1.2 seconds.
	/// </summary>
	private void Update_ShowHp()
	{
		int tickCount = Environment.TickCount;
		if (Math.Abs(tickCount - oldtick) > 200)
		{
			oldtick = tickCount;
			float num = Slider_DragonHP2.sliderValue - Slider_DragonHP.sliderValue;
			// If the main bar dropped again while steps were still queued, the gap now exceeds
			// what the remaining steps cover. When the excess is over 0.03 the queue is cleared so
			// the next lines rebuild it from the new gap. For example, three steps of 0.05 (0.15)
			// against a gap of 0.25 leave 0.1 uncovered, so the queue is cleared.
			if (DecHpList.Count != 0 && num - (float)DecHpList.Count * DecHpList[0] > 0.03f)
			{
				DecHpList.Clear();
			}
			if (DecHpList.Count == 0 && Slider_DragonHP2.sliderValue > Slider_DragonHP.sliderValue)
			{
				if (Slider_DragonHP.sliderValue != 0.01f)
				{
					num /= 6f;
					DecHpList.Add(num);
					DecHpList.Add(num);
					DecHpList.Add(num);
					DecHpList.Add(num);
					DecHpList.Add(num);
					DecHpList.Add(num);
				}
				else
				{
					num /= 2f;
					DecHpList.Add(num);
					DecHpList.Add(num);
				}
			}
			// Fires the zero-HP handlers once, on the tick after the trailing bar reaches the
			// floor, and then clears them so they do not fire again.
			if (Slider_DragonHP2.sliderValue <= 0.01f)
			{
				DecHpList.Clear();
				if (this.ma != null)
				{
					this.ma();
					this.ma = null;
				}
			}
			if (DecHpList.Count != 0)
			{
				// Taking the maximum with the main bar keeps a step from dropping the trailing bar
				// below the main one if the gap shrank.
				Slider_DragonHP2.sliderValue = Math.Max(Slider_DragonHP2.sliderValue - DecHpList[0], Slider_DragonHP.sliderValue);
				DecHpList.RemoveAt(0);
				// After the last step with the main bar at the floor, the trailing bar is pinned
				// to the floor and hidden; OnEnable is what shows it again.
				if (DecHpList.Count == 0 && Slider_DragonHP.sliderValue == 0.01f)
				{
					Slider_DragonHP2.sliderValue = 0.01f;
					Slider_DragonHP2.gameObject.SetActive(false);
					DecHpList.Clear();
				}
			}
		}
	}

	/// <summary>
	/// Order per frame: labels first, then the dragon bar drain, then the Trojan HP easing, which
	/// runs only for Trojan war battles.
	/// </summary>
	public void Update()
	{
		RefreshShow();
		Update_ShowHp();
		if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Trojanwar)
		{
			RefreshHpBar();
		}
	}

	/// <summary>
	/// Hides the treasure panel and the VS name panel (the parent of the VS background sprite), and
	/// resets ShowingTreasure so the next refresh starts from a known count. The end button is
	/// hidden only when BeginerCheck(99) and BeginerCheck(103) both pass during missions 1 to 3; in
	/// every other case it is shown.
	/// </summary>
	public override void Open()
	{
		base.Open();
		Panel_Treasure.gameObject.SetActive(false);
		ShowingTreasure = 0;
		Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.SetActive(false);
		if (Main.BeginerManager.BeginerCheck(99))
		{
			if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Mission && Main.FightDataManager.GetMissionID() >= 1 && Main.FightDataManager.GetMissionID() <= 3 && Main.BeginerManager.BeginerCheck(103))
			{
				Btn_EndBattle_UIButtonDelegate.gameObject.SetActive(false);
			}
			else
			{
				Btn_EndBattle_UIButtonDelegate.gameObject.SetActive(true);
			}
		}
		else
		{
			Btn_EndBattle_UIButtonDelegate.gameObject.SetActive(true);
		}
		// Outside replays, the second time background and the S03 widgets are shown and six
		// widgets move 15 units left. Replays use the unshifted positions and hide S03. Positions
		// are assigned from the constants rather than offset, so repeated Open calls do not add
		// up.
		if (Main.FightDataManager.BattleKind != FightDataManage.Kind.Replay)
		{
			SSprite_Time.gameObject.SetActive(false);
			SSprite_Time2.gameObject.SetActive(true);
			S03.gameObject.SetActive(true);
			Lbl_S03.gameObject.SetActive(true);
			S01.gameObject.transform.localPosition = NewPosition(O_S01_Position);
			Lbl_ALive.gameObject.transform.localPosition = NewPosition(O_S01_Lbl_Position);
			S02.gameObject.transform.localPosition = NewPosition(O_S02_Position);
			Lbl_Attack.gameObject.transform.localPosition = NewPosition(O_S02_Lbl_Position);
			Slider_ColdDown.gameObject.transform.localPosition = NewPosition(O_Slider_ColdDown_Position);
			Lbl_Time.gameObject.transform.localPosition = NewPosition(O_Lbl_Time_Position);
		}
		else
		{
			SSprite_Time.gameObject.SetActive(true);
			SSprite_Time2.gameObject.SetActive(false);
			Lbl_S03.gameObject.SetActive(false);
			S03.gameObject.SetActive(false);
			S01.gameObject.transform.localPosition = O_S01_Position;
			Lbl_ALive.gameObject.transform.localPosition = O_S01_Lbl_Position;
			S02.gameObject.transform.localPosition = O_S02_Position;
			Lbl_Attack.gameObject.transform.localPosition = O_S02_Lbl_Position;
			Slider_ColdDown.gameObject.transform.localPosition = O_Slider_ColdDown_Position;
			Lbl_Time.gameObject.transform.localPosition = O_Lbl_Time_Position;
		}
	}

	/// <summary>
	/// Shifts x left by 15 and keeps y and z; for example (95.5, -31.5, 0) becomes (80.5, -31.5,
	/// 0).
	/// </summary>
	private Vector3 NewPosition(Vector3 Old_Position)
	{
		return new Vector3(Old_Position.x - 15f, Old_Position.y, Old_Position.z);
	}

	/// <summary>
	/// Does the same resets as the parameterless Open but leaves end-button visibility and widget
	/// layout unchanged, so those keep whatever the last Open call or the prefab set.
	/// </summary>
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);
		Panel_Treasure.gameObject.SetActive(false);
		ShowingTreasure = 0;
		Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// The dragon HP bar is hidden before closing so it does not reappear with the UI.
	/// </summary>
	public override void Close()
	{
		DragonHP.gameObject.SetActive(false);
		base.Close();
	}

	public override void Close(UIButtonPlayAnimation AniPlayer)
	{
		DragonHP.gameObject.SetActive(false);
		// While the game status is ReStartGame, the close happens without the animation player.
		if (Main.GameStatus == EGameStatus.ReStartGame)
		{
			base.Close();
		}
		else
		{
			base.Close(AniPlayer);
		}
	}

	/// <summary>
	/// Only stores the style. RefreshShow picks it up on the next frame, while panel switching
	/// through SwitchStyle happens only when that method is called.
	/// </summary>
	public static void SetUIStyle(int Style)
	{
		_NowStyle = Style;
	}

	/// <summary>
	/// Only style 3 shows the Trojan war panel; every other value, including unknown ones, shows
	/// the normal panel.
	/// </summary>
	public void SwitchStyle()
	{
		switch (_NowStyle)
		{
		default:
			GlobalFunction.SetActiveCarefully(Pnl_Trojanwar.cachedGameObject, false);
			GlobalFunction.SetActiveCarefully(Normal.cachedGameObject, true);
			break;
		case 3:
			GlobalFunction.SetActiveCarefully(Pnl_Trojanwar.cachedGameObject, true);
			GlobalFunction.SetActiveCarefully(Normal.cachedGameObject, false);
			break;
		}
	}

	/// <summary>
	/// Both names are trimmed first, so neither may be null. Style 0 shows only the enemy name,
	/// left-pivoted, with the VS panel at the lower position. Style 1 shows both names with the end
	/// button and VS panel in swapped positions. Any other style hides the VS panel.
	/// </summary>
	public void Set_VS_Name(string player, string Enemy, bool IsAttaker, int BattleTime_Style)
	{
		player = player.Trim();
		Enemy = Enemy.Trim();
		switch (BattleTime_Style)
		{
		case 0:
			Btn_EndBattle.transform.localPosition = Btn_EndBattle_Original_Position;
			Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.transform.localPosition = Btn_EndBattle_Replay_Position;
			Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.SetActive(true);
			Lbl_VS_Text_Right.cachedGameObject.SetActive(false);
			Lbl_VS_Text_Left.cachedGameObject.SetActive(true);
			Lbl_VS_Text_Left.pivot = UIWidget.Pivot.Left;
			Lbl_VS_Text_Left.transform.localPosition = VS_Name_Right_Battle_Position;
			Lbl_VS_Text_Center.transform.localPosition = VS_Name_Center_Battle_Position;
			Lbl_VS_Text_Left.text = Enemy;
			break;
		case 1:
			// As attacker, the enemy appears on the left at -60 and the player on the right at
			// +60. A boss defender tags the enemy name with red NGUI color markup.
			if (IsAttaker)
			{
				if (Main.FightDataManager.DefIsboss == 1)
				{
					Enemy += "[ff0000] (BOSS)[-]";
				}
				Btn_EndBattle.transform.localPosition = Btn_EndBattle_Replay_Position;
				Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.transform.localPosition = Btn_EndBattle_Original_Position;
				Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.SetActive(true);
				Lbl_VS_Text_Right.cachedGameObject.SetActive(true);
				Lbl_VS_Text_Left.cachedGameObject.SetActive(true);
				Lbl_VS_Text_Left.pivot = UIWidget.Pivot.Right;
				Lbl_VS_Text_Right.pivot = UIWidget.Pivot.Left;
				Lbl_VS_Text_Left.transform.localPosition = VS_Name_Left_Position;
				Lbl_VS_Text_Right.transform.localPosition = VS_Name_Right_Position;
				Lbl_VS_Text_Center.transform.localPosition = VS_Name_Center_Position;
				Lbl_VS_Text_Left.text = Enemy;
				Lbl_VS_Text_Right.text = player;
			}
			else
			{
				// As defender the labels are mirrored: the left label moves to +60 with the enemy
				// name and the right label moves to -60 with the player name. The boss tag goes on
				// the player, since the player is the defending side.
				if (Main.FightDataManager.DefIsboss == 1)
				{
					player += "[ff0000] (BOSS)[-]";
				}
				Btn_EndBattle.transform.localPosition = Btn_EndBattle_Replay_Position;
				Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.transform.localPosition = Btn_EndBattle_Original_Position;
				Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.SetActive(true);
				Lbl_VS_Text_Right.cachedGameObject.SetActive(true);
				Lbl_VS_Text_Left.cachedGameObject.SetActive(true);
				Lbl_VS_Text_Left.pivot = UIWidget.Pivot.Left;
				Lbl_VS_Text_Right.pivot = UIWidget.Pivot.Right;
				Lbl_VS_Text_Left.transform.localPosition = VS_Name_Right_Position;
				Lbl_VS_Text_Right.transform.localPosition = VS_Name_Left_Position;
				Lbl_VS_Text_Center.transform.localPosition = VS_Name_Center_Position;
				Lbl_VS_Text_Right.text = player;
				Lbl_VS_Text_Left.text = Enemy;
			}
			break;
		default:
			Btn_EndBattle.transform.localPosition = Btn_EndBattle_Original_Position;
			Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Ignores clicks unless the sender is a UIButtonDelegate. Style 0 asks for confirmation; then
	/// PVP, alliance, mission, challenge, guild story and education battles leave through
	/// ExitPvpBattle and all other kinds through EndBattle. Style 2 ends at once with no dialog.
	/// Styles 1, 3 and unknown values go through FinishBattle(false) after confirmation, except
	/// guild story battles.
	/// </summary>
	private void Click(object Sender, object e)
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
		switch (_NowStyle)
		{
		case 0:
			GlobalFunction.MessageBox("放棄戰鬥", "確定放棄戰鬥?", delegate
			{
				if (Main.FightDataManager.BattleKind == FightDataManage.Kind.PVP || Main.FightDataManager.BattleKind == FightDataManage.Kind.Alliance || Main.FightDataManager.BattleKind == FightDataManage.Kind.Mission || Main.FightDataManager.BattleKind == FightDataManage.Kind.Challenge || Main.FightDataManager.BattleKind == FightDataManage.Kind.GuildStroyBattle || Main.FightDataManager.BattleKind == FightDataManage.Kind.Education)
				{
					Main.FightDataManager.ExitPvpBattle();
				}
				else
				{
					Main.FightDataManager.EndBattle();
				}
			});
			break;
		case 2:
			Main.FightDataManager.EndBattle();
			break;
		case 1:
		default:
			// A guild story battle counts as fought once any troop slot was sent, a bottle used or
			// a general used; only then is it finished and scored, and otherwise it is exited. For
			// example, SendTotalTroopS {0,3,0} gives a count of 1, so the battle is finished.
			if (Main.FightDataManager.BattleKind == FightDataManage.Kind.GuildStroyBattle)
			{
				int num = 0;
				for (int i = 0; i < Main.FightDataManager.SendTotalTroopS.Length; i++)
				{
					if (Main.FightDataManager.SendTotalTroopS[i] > 0)
					{
						num++;
					}
				}
				if (num > 0 || Main.FightDataManager.MagicBottleUseNum > 0 || Main.FightDataManager.UseGeneralNum > 0)
				{
					GlobalFunction.MessageBox("放棄戰鬥", "是否結束此場戰役，並結算成果？", delegate
					{
						Main.FightDataManager.FinishBattle(false);
					});
				}
				else
				{
					GlobalFunction.MessageBox("放棄戰鬥", "是否結束此場戰役，並結算成果？", delegate
					{
						Main.FightDataManager.ExitPvpBattle();
					});
				}
			}
			else
			{
				GlobalFunction.MessageBox("放棄戰鬥", "確定放棄戰鬥?", delegate
				{
					Main.FightDataManager.FinishBattle(false);
				});
			}
			break;
		}
	}

	/// <summary>
	/// Runs every frame and rewrites the widgets for the current style. Style 3 updates only the
	/// Trojan timer. Styles 0 and the default also force the normal panel on and the Trojan panel
	/// off each frame; style 2 leaves the panels alone.
	/// </summary>
	private void RefreshShow()
	{
		switch (_NowStyle)
		{
		case 0:
		{
			Lbl_EndBattle_Text.text = "離開";
			GlobalFunction.SetSprite(SSprite_EndBattle_BG, "BTN_001_N");
			// The cooldown slider is ColdDown divided by N3 when N3 is positive, otherwise by 1.
			// For example, ColdDown 30 with N3 60 gives 0.5.
			if (Main.TableManager.GetParm(1).N3 > 0)
			{
				Slider_ColdDown.sliderValue = (float)Main.FightDataManager.ColdDown / Main.TableManager.GetParm(1).N3;
			}
			else
			{
				Slider_ColdDown.sliderValue = (float)Main.FightDataManager.ColdDown / 1f;
			}
			Lbl_Colddown_Text.text = string.Format("指揮值：{0}", Main.FightDataManager.ColdDown);
			Foreground.color = Color.white;
			Lbl_Colddown_Text.color = Color.white;
			// In style 0 no troops have been sent yet, so the alive count is fixed at 0 and the
			// attack label shows either 20 for a tech education mission or the saved maximum troop
			// attack.
			if (GlobalFunction.CheckTechEducationMission(Main.FightDataManager.GetMissionID()))
			{
				Lbl_Attack.text = string.Format("{0}", 20);
			}
			else
			{
				Lbl_Attack.text = string.Format("{0}", Main.SaveData.TroopS.Max_TroopAttack);
			}
			Lbl_ALive.text = string.Format("{0}", 0);
			Lbl_Attack.color = Color.white;
			Lbl_S03.text = string.Format("{0}", Main.SaveData.MagicBottleNum);
			// The bottle count turns red when none are left.
			Lbl_S03.color = ((Main.SaveData.MagicBottleNum <= 0) ? Color.red : Color.white);
			if (Main.FightDataManager.ViewTime > 100)
			{
				Lbl_Time.color = Color.white;
			}
			else
			{
				Lbl_Time.color = Color.red;
			}
			// ViewTime is divided by 20 to get seconds and then split into minutes and seconds.
			// For example, 2500 gives 125 seconds, shown as "2:05s".
			int num3 = Main.FightDataManager.ViewTime / 20;
			int num4 = num3 / 60;
			int num5 = num3 % 60;
			Lbl_Time.text = string.Format("{0}:{1:00}s", num4, num5);
			GlobalFunction.SetActiveCarefully(Normal.cachedGameObject, true);
			GlobalFunction.SetActiveCarefully(Pnl_Trojanwar.cachedGameObject, false);
			break;
		}
		case 3:
			Lbl_TW_Time.text = GlobalFunction.FrameToTimeString(Main.FightDataManager.TrojanWarBattleTime);
			break;
		case 2:
		{
			Lbl_EndBattle_Text.text = "結束重播";
			GlobalFunction.SetSprite(SSprite_EndBattle_BG, "BTN_001_N");
			if (Main.TableManager.GetParm(1).N3 > 0)
			{
				Slider_ColdDown.sliderValue = (float)Main.FightDataManager.ColdDown / Main.TableManager.GetParm(1).N3;
			}
			else
			{
				Slider_ColdDown.sliderValue = (float)Main.FightDataManager.ColdDown / 1f;
			}
			Lbl_Colddown_Text.text = string.Format("指揮值：{0}", Main.FightDataManager.ColdDown);
			Lbl_Attack.text = string.Format("{0}", Main.FightDataManager.SendTroopNumber);
			Lbl_ALive.text = string.Format("{0}", Main.FightDataManager.AliveTroopNumber);
			Lbl_S03.text = string.Format("{0}", Main.FightDataManager.MagicBottleUseNum);
			Lbl_S03.color = ((Main.SaveData.MagicBottleNum <= 0) ? Color.red : Color.white);
			// The sent-troop count turns red while no troops have been sent.
			if (Main.FightDataManager.SendTroopNumber > 0)
			{
				Lbl_Attack.color = Color.white;
			}
			else
			{
				Lbl_Attack.color = Color.red;
			}
			// The timer turns red once BattleTime falls to 600 or below.
			if (Main.FightDataManager.BattleTime > 600)
			{
				Lbl_Time.color = Color.white;
			}
			else
			{
				Lbl_Time.color = Color.red;
			}
			Lbl_Time.text = GlobalFunction.FrameToTimeString(Main.FightDataManager.BattleTime);
			// While Colding is set, the cooldown bar and its label are tinted red.
			if (Main.FightDataManager.Colding)
			{
				Foreground.color = Color.red;
				Lbl_Colddown_Text.color = Color.red;
			}
			else
			{
				Foreground.color = Color.white;
				Lbl_Colddown_Text.color = Color.white;
			}
			break;
		}
		default:
		{
			// Guild story battles relabel the end button and give it a different sprite; every
			// other kind uses the default button.
			if (Main.FightDataManager.BattleKind != FightDataManage.Kind.GuildStroyBattle)
			{
				Lbl_EndBattle_Text.text = "放棄";
				GlobalFunction.SetSprite(SSprite_EndBattle_BG, "BTN_001_N");
			}
			else
			{
				Lbl_EndBattle_Text.text = "評分";
				GlobalFunction.SetSprite(SSprite_EndBattle_BG, "BTN_008_N");
			}
			if (Main.TableManager.GetParm(1).N3 > 0)
			{
				Slider_ColdDown.sliderValue = (float)Main.FightDataManager.ColdDown / (float)Main.TableManager.GetParm(1).N3;
			}
			else
			{
				Slider_ColdDown.sliderValue = (float)Main.FightDataManager.ColdDown / 1f;
			}
			Lbl_Colddown_Text.text = string.Format("指揮值：{0}", Main.FightDataManager.ColdDown);
			Lbl_Attack.text = string.Format("{0}", Main.FightDataManager.SendTroopNumber);
			Lbl_ALive.text = string.Format("{0}", Main.FightDataManager.AliveTroopNumber);
			Lbl_S03.text = string.Format("{0}", Main.SaveData.MagicBottleNum);
			Lbl_S03.color = ((Main.SaveData.MagicBottleNum <= 0) ? Color.red : Color.white);
			GlobalFunction.SetActiveCarefully(Normal.cachedGameObject, true);
			GlobalFunction.SetActiveCarefully(Pnl_Trojanwar.cachedGameObject, false);
			if (Main.FightDataManager.SendTroopNumber > 0)
			{
				Lbl_Attack.color = Color.white;
			}
			else
			{
				Lbl_Attack.color = Color.red;
			}
			if (Main.FightDataManager.BattleTime > 600)
			{
				Lbl_Time.color = Color.white;
			}
			else
			{
				Lbl_Time.color = Color.red;
			}
			Lbl_Time.text = GlobalFunction.FrameToTimeString(Main.FightDataManager.BattleTime);
			if (Main.FightDataManager.Colding)
			{
				Foreground.color = Color.red;
				Lbl_Colddown_Text.color = Color.red;
			}
			else
			{
				Foreground.color = Color.white;
				Lbl_Colddown_Text.color = Color.white;
			}
			// Only a change in the treasure count triggers the panel tween: a rise from 0 to 2
			// shows the panel, and a drop from 2 to 0 hides it.
			if (ShowingTreasure != Main.FightDataManager.ShowingTreasure)
			{
				ShowingTreasure = Main.FightDataManager.ShowingTreasure;
				Lbl_Treasure.text = string.Format("{0}", ShowingTreasure);
				if (ShowingTreasure > 0)
				{
					GlobalFunction.TweenTargetEvent(Panel_Treasure.gameObject, true);
				}
				else
				{
					GlobalFunction.TweenTargetEvent(Panel_Treasure.gameObject, false);
				}
			}
			break;
		}
		}
	}

	/// <summary>
	/// During missions up to 3, the click does nothing unless flag 149 or flag 153 is set. It is
	/// also ignored while the battle-mutual UI exists and its shop delegate tag is nonzero, or
	/// while IsDontContSeries is set. Otherwise it marks its own delegate tag as 1 and opens game
	/// UI 31.
	/// </summary>
	public void OnS02Click(object Sender, object e)
	{
		if (Main.FightDataManager.GetMissionID() <= 3)
		{
			int num = 149;
			if (!Main.SaveData.FlagS.GetFlag_Infinity(num) && !Main.SaveData.FlagS.GetFlag_Infinity(153))
			{
				return;
			}
		}
		if (Main.UIManager.UIBattleMutual != null && (Main.UIManager.UIBattleMutual.SHOP_Sprite_bbDelegate.Tag != 0 || Main.FightDataManager.IsDontContSeries))
		{
			return;
		}
		S02_UIButtonDelegate.Tag = 1;
		Main.UIManager.ShowGameUI(31, true, false);
	}

	/// <summary>
	/// Sets the Trojan playback speed to 8; this class never sets it back.
	/// </summary>
	private void OnSkipClick(object Sender, object e)
	{
		Main.FightDataManager.Trojan_PlaySpeed = 8;
	}

	/// <summary>
	/// Shows light object 98 and parents it under the red HP slider at unit scale. Its x position
	/// is taken from the red fill sprite's current x scale and its y from 0; the two-argument
	/// Vector3 sets z to 0.
	/// </summary>
	public void HPBarEffect()
	{
		UnityEngine.Vector3 pos = new UnityEngine.Vector3(Sprite_RedHP02.transform.localScale.x, 0f);
		RenderLight renderLight = Main.RenderManager.ShowLightObject(98, 1, new UnityEngine.Vector3(0f, 0f, 0f), new UnityEngine.Vector3(0f, 0f, 0f), 0);
		UnityEngine.Transform transform = renderLight.UIUnit.transform;
		transform.parent = Slider_RedHP.transform;
		transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		transform.localPosition = pos;
	}

	/// <summary>
	/// Moves 10% of the remaining distance each frame, so the approach slows down and depends on
	/// frame rate. For example, going from 1 toward 0.5 gives 0.95, then 0.905, then 0.8645.
	/// </summary>
	private void RefreshHpBar()
	{
		Slider_RedHP.sliderValue = UnityEngine.Mathf.Lerp(Slider_RedHP.sliderValue, Trojan_targetValue, 0.1f);
	}

	/// <summary>
	/// Switches to the Trojan panel, builds or resets the buff rows and fills the red bar. The
	/// defender goes on the left label with the red icon and the attacker on the right label with
	/// the blue icon. Icons are "P" plus the NPC id padded to three digits, so id 7 gives "P007".
	/// </summary>
	public void ModeTrojanWar(RNet_TrojanPvpInfo aAtker, RNet_TrojanPvpInfo aDefer)
	{
		GlobalFunction.SetActiveCarefully(Pnl_Trojanwar.cachedGameObject, true);
		GlobalFunction.SetActiveCarefully(Normal.cachedGameObject, false);
		TrojanWarBuffInit();
		Slider_RedHP.sliderValue = 1f;
		Label_RedFightForce.text = aDefer.GetForceValue().ToString();
		Label_BlueFightForce.text = aAtker.GetForceValue().ToString();
		GlobalFunction.SetSprite(Sprite_RedIcon, string.Format("P{0:000}", aDefer.RankInfo.NPC_ID));
		GlobalFunction.SetSprite(Sprite_BlueIcon, string.Format("P{0:000}", aAtker.RankInfo.NPC_ID));
		Lbl_TW_Text_Left.text = aDefer.RankInfo.GameName;
		Lbl_TW_Text_Right.text = aAtker.RankInfo.GameName;
	}

	/// <summary>
	/// Waves 0, 1 and 2 take the Front, Middle and Back general skill lists; any other wave does
	/// nothing. The buff rows must already exist, which ModeTrojanWar ensures through
	/// TrojanWarBuffInit.
	/// </summary>
	public void DisplayGeneralBuff(int aWave, RNet_TrojanPvpInfo aAtker, RNet_TrojanPvpInfo aDefer)
	{
		switch (aWave)
		{
		case 0:
			AtkerBuffS[aWave].InsertData(aAtker.RankInfo.BattleAy.Front.GeneralAllSkill);
			DeferBuffS[aWave].InsertData(aDefer.RankInfo.BattleAy.Front.GeneralAllSkill);
			break;
		case 1:
			AtkerBuffS[aWave].InsertData(aAtker.RankInfo.BattleAy.Middle.GeneralAllSkill);
			DeferBuffS[aWave].InsertData(aDefer.RankInfo.BattleAy.Middle.GeneralAllSkill);
			break;
		case 2:
			AtkerBuffS[aWave].InsertData(aAtker.RankInfo.BattleAy.Back.GeneralAllSkill);
			DeferBuffS[aWave].InsertData(aDefer.RankInfo.BattleAy.Back.GeneralAllSkill);
			break;
		}
	}

	/// <summary>
	/// The first call builds the rows. Wave 0 wraps the blue and red prefab objects themselves, and
	/// waves 1 and 2 wrap copies made by CopySelf, lowered to -70 and -140. Both arrays are
	/// assigned together, so testing one for null is enough. Every call then resets all six rows to
	/// empty at their start positions.
	/// </summary>
	private void TrojanWarBuffInit()
	{
		if (DeferBuffS == null)
		{
			AtkerBuffS = new TrojanBuffGroup[3];
			DeferBuffS = new TrojanBuffGroup[3];
			AtkerBuffS[0] = new TrojanBuffGroup(GeneralEffectBlue.gameObject);
			DeferBuffS[0] = new TrojanBuffGroup(GeneralEffectRed.gameObject);
			AtkerBuffS[1] = new TrojanBuffGroup(GlobalFunction.CopySelf(GeneralEffectBlue.gameObject));
			AtkerBuffS[1].SetHeight(-70f);
			DeferBuffS[1] = new TrojanBuffGroup(GlobalFunction.CopySelf(GeneralEffectRed.gameObject));
			DeferBuffS[1].SetHeight(-70f);
			AtkerBuffS[2] = new TrojanBuffGroup(GlobalFunction.CopySelf(GeneralEffectBlue.gameObject));
			AtkerBuffS[2].SetHeight(-140f);
			DeferBuffS[2] = new TrojanBuffGroup(GlobalFunction.CopySelf(GeneralEffectRed.gameObject));
			DeferBuffS[2].SetHeight(-140f);
		}
		for (int i = 0; i < 3; i++)
		{
			AtkerBuffS[i].Init();
			DeferBuffS[i].Init();
		}
	}
}
