/*
 * A battle-end hint panel that, on Awake, binds its child widgets by GameObject name, wires click
 * handlers, and sets fixed sprites and texts. Every click (the backdrop, the OK button or either
 * suggestion button) funnels into one close routine. That routine shuts two game UIs and then
 * calls UI_BattleCount.PeformFinishCountDelegate. The two suggestion buttons also set
 * CurCloseMode, but only when BeginerManager.IsFinishBeginer returns true. Close uses the base
 * overload without an animation player while the game status is ReStartGame, and a finished
 * animation is reported to the beginner manager.
 */
using UnityEngine;

public sealed class UI_BattleFinishHint : UIBase
{
	/// <summary>
	/// Records which suggestion the player picked; the click handlers in this class set only
	/// BuildBarracks and UpgradeTroop, and a new instance starts at None.
	/// </summary>
	public enum CloseMode
	{
		None,
		BuildBarracks,
		UpgradeTroop,
		Victory
	}

	public UISprite Sprite_BG;

	public UISprite Sprite_BBG;

	public UIButtonDelegate Sprite_BBG_Delegate;

	public UISprite Sprite_FlagGirl;

	public UISprite Sprite_TalkRender1;

	public UISprite Sprite_TalkRender2;

	public UILabel Lbl_Title;

	public UILabel Lbl_TalkRender;

	public UIButton Btn_BuildBarracks;

	public UIButtonDelegate Btn_BuildBarracks_Delegate;

	public UISprite Sprite_BB_BG;

	public UISprite Sprite_BB_BigHouse;

	public UISprite Sprite_BB_SmallHouse;

	public UILabel Lbl_BB_Title;

	public UILabel Lbl_BB_Content;

	public UIButton Btn_UpgradeTroop;

	public UIButtonDelegate Btn_UpgradeTroop_Delegate;

	public UISprite Sprite_UT_BG;

	public UISprite Sprite_UT_Icon;

	public UILabel Lbl_UT_Title;

	public UILabel Lbl_UT_Content;

	public UIButton Btn_OK;

	public UIButtonSound Btn_OK_UIButtonSound;

	public UIButtonDelegate Btn_OK_UIButtonDelegate;

	public UIButtonPlayAnimation Btn_OK_UIButtonPlayAnimation;

	public UILabel Lbl_OK;

	public UISprite Sprite_OK;

	/// <summary>
	/// Stays at None unless a suggestion button is clicked after IsFinishBeginer returns true; OK
	/// and backdrop clicks leave any earlier value in place.
	/// </summary>
	public CloseMode CurCloseMode;

	private void StartComponentLinks()
	{
		// Passing true includes inactive children, so widgets hidden at Awake still get bound; the
		// search also covers this GameObject's own components.
		MonoBehaviour[] componentsInChildren = base.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			// Binding goes by GameObject name; for a name with one field, every component on that
			// object is cast with as, so the last one visited decides the field.
			switch (componentsInChildren[i].gameObject.name)
			{
			case "Sprite_BG":
				Sprite_BG = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_BBG":
				// Objects with these names feed two fields, chosen by a type test; a component of
				// neither type is skipped.
				if (componentsInChildren[i] is UISprite)
				{
					Sprite_BBG = componentsInChildren[i] as UISprite;
				}
				else if (componentsInChildren[i] is UIButtonDelegate)
				{
					Sprite_BBG_Delegate = componentsInChildren[i] as UIButtonDelegate;
				}
				break;
			case "Sprite_FlagGirl":
				Sprite_FlagGirl = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_TalkRender1":
				Sprite_TalkRender1 = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_TalkRender2":
				Sprite_TalkRender2 = componentsInChildren[i] as UISprite;
				break;
			case "Lbl_Title":
				Lbl_Title = componentsInChildren[i] as UILabel;
				break;
			case "Lbl_TalkRender":
				Lbl_TalkRender = componentsInChildren[i] as UILabel;
				break;
			case "Btn_BuildBarracks":
				if (componentsInChildren[i] is UIButton)
				{
					Btn_BuildBarracks = componentsInChildren[i] as UIButton;
				}
				else if (componentsInChildren[i] is UIButtonDelegate)
				{
					Btn_BuildBarracks_Delegate = componentsInChildren[i] as UIButtonDelegate;
				}
				break;
			case "Sprite_BB_BG":
				Sprite_BB_BG = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_BB_BigHouse":
				Sprite_BB_BigHouse = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_BB_SmallHouse":
				Sprite_BB_SmallHouse = componentsInChildren[i] as UISprite;
				break;
			case "Lbl_BB_Title":
				Lbl_BB_Title = componentsInChildren[i] as UILabel;
				break;
			case "Lbl_BB_Content":
				Lbl_BB_Content = componentsInChildren[i] as UILabel;
				break;
			case "Btn_UpgradeTroop":
				if (componentsInChildren[i] is UIButton)
				{
					Btn_UpgradeTroop = componentsInChildren[i] as UIButton;
				}
				else if (componentsInChildren[i] is UIButtonDelegate)
				{
					Btn_UpgradeTroop_Delegate = componentsInChildren[i] as UIButtonDelegate;
				}
				break;
			case "Sprite_UT_BG":
				Sprite_UT_BG = componentsInChildren[i] as UISprite;
				break;
			case "Sprite_UT_Icon":
				Sprite_UT_Icon = componentsInChildren[i] as UISprite;
				break;
			case "Lbl_UT_Title":
				Lbl_UT_Title = componentsInChildren[i] as UILabel;
				break;
			case "Lbl_UT_Content":
				Lbl_UT_Content = componentsInChildren[i] as UILabel;
				break;
			case "Btn_OK":
				// Btn_OK uses independent type tests rather than else-if, so each of its four
				// component kinds lands in its own field.
				if (componentsInChildren[i] is UIButton)
				{
					Btn_OK = componentsInChildren[i] as UIButton;
				}
				if (componentsInChildren[i] is UIButtonSound)
				{
					Btn_OK_UIButtonSound = componentsInChildren[i] as UIButtonSound;
				}
				if (componentsInChildren[i] is UIButtonDelegate)
				{
					Btn_OK_UIButtonDelegate = componentsInChildren[i] as UIButtonDelegate;
				}
				if (componentsInChildren[i] is UIButtonPlayAnimation)
				{
					Btn_OK_UIButtonPlayAnimation = componentsInChildren[i] as UIButtonPlayAnimation;
				}
				break;
			case "Lbl_OK":
				Lbl_OK = componentsInChildren[i] as UILabel;
				break;
			case "Sprite_OK":
				Sprite_OK = componentsInChildren[i] as UISprite;
				break;
			}
		}
	}

	public void Awake()
	{
		// Init reads the delegate and widget fields this fills, so the binding has to run first.
		StartComponentLinks();
		Init();
	}

	private void Init()
	{
		// Backdrop, OK and both suggestion clicks all end in OnCloseClick, so any of them
		// dismisses the panel.
		Sprite_BBG_Delegate.OnClick_Event = OnCloseClick;
		Btn_UpgradeTroop_Delegate.OnClick_Event = OnUpgradeTroopClick;
		Btn_BuildBarracks_Delegate.OnClick_Event = OnBuildBarracksClick;
		Btn_OK_UIButtonDelegate.OnClick_Event = OnOkClick;
		// Art and captions are set once here; nothing in this class changes them afterward.
		GlobalFunction.SetSprite(Sprite_FlagGirl, "P036", string.Empty);
		GlobalFunction.SetSprite(Sprite_BB_BigHouse, "P108", string.Empty);
		GlobalFunction.SetSprite(Sprite_BB_SmallHouse, "P107", string.Empty);
		GlobalFunction.SetSprite(Sprite_UT_Icon, "Main_2", string.Empty);
		Lbl_TalkRender.text = "不要擔心";
		Lbl_Title.text = "增強能力的提示";
		Lbl_BB_Title.text = "建設哨站";
		Lbl_BB_Content.text = "能增加戰鬥中可以派兵的數量";
		Lbl_UT_Title.text = "升級部隊";
		Lbl_UT_Content.text = "可以使部隊更強壯";
	}

	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);
	}

	public override void Close(UIButtonPlayAnimation AniPlayer)
	{
		// During a restart, the base Close overload that takes no animation player is used;
		// otherwise AniPlayer is passed through.
		if (Main.GameStatus == EGameStatus.ReStartGame)
		{
			base.Close();
		}
		else
		{
			base.Close(AniPlayer);
		}
	}

	public override void WhenAnimationFinish(UI_AnimationStatus status)
	{
		base.WhenAnimationFinish(status);
		// After the base handling, reports this panel's UI number to BeginerManager.UiOpenCheck.
		Main.BeginerManager.UiOpenCheck((int)UI_NUM.UI_BATTLE_FINISH_HINT);
	}

	private void OnCloseClick(object sender, object e)
	{
		// Closes the BuildTech UI and this panel through the UI manager (here, as the manager's close
		// calls Close), then resumes the battle-end sequence.
		Main.UIManager.CloseGameUI((int)UI_NUM.UI_TECHNOLOGY);
		Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_FINISH_HINT);
		UI_BattleCount.PeformFinishCountDelegate();
	}

	private void OnUpgradeTroopClick(object sender, object e)
	{
		// The choice is recorded only once IsFinishBeginer is true; either way the panel closes
		// through the shared routine.
		if (Main.BeginerManager.IsFinishBeginer())
		{
			CurCloseMode = CloseMode.UpgradeTroop;
		}
		OnCloseClick(null, null);
	}

	private void OnBuildBarracksClick(object sender, object e)
	{
		if (Main.BeginerManager.IsFinishBeginer())
		{
			CurCloseMode = CloseMode.BuildBarracks;
		}
		OnCloseClick(null, null);
	}

	private void OnOkClick(object sender, object e)
	{
		// Closes without touching CurCloseMode, so any value set by an earlier suggestion click
		// remains.
		OnCloseClick(null, null);
	}
}
