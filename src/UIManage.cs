/*
 * Loads the game's UI prefabs, fonts and atlases from encrypted local asset bundles, then creates,
 * shows, closes and releases each screen by number through one lazily created singleton.
 * LoadAllUIPerfab_FromLocal fills the prefab and font tables, keyed by the numbers GetUINumber
 * gives each object's name. ShowGameUI and CloseGameUI map a number to its panel field and go
 * through OpenUI or CloseUI, which create panels under scene anchors and send the screens listed
 * in IsAnimationUI through a shared open/close animation queue. CurOpenUI_ID, kept by
 * ReSetCurOpenUI on each show and close, tells AddResChgObj where to float resource-change
 * numbers, which Update then fades and moves on each call. CountProgress must run before the
 * loader, and the scene's anchor objects and Main must exist when Instance is first read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;


/// <summary>
/// Singleton that owns the loaded UI prefabs and the created panels. The private constructor makes
/// Instance the only way to get it. GameReStart, from IGameReStart, closes panels and clears the
/// animation queue. Progress and CleanupProgressData, from IProgress, expose the loader's progress.
/// </summary>
public class UIManage : IGameReStart, IProgress {
   /// <summary>
   /// Set once by Instance and not reset anywhere in this class.
   /// </summary>
   private static UIManage s_Instance;
	//===== For Looding =====
	ProgressData _progressData;
	/// <summary>
	/// Full paths of the .dat bundle files that CountProgress finds under Assetbundle/UI/.
	/// LoadAllUIPerfab_FromLocal reads one bundle per entry, and the array length is the progress
	/// maximum.
	/// </summary>
	string[] _fullPathNames;
	//===== For Looding =====
	
	List< UIBase > _UIList;
	/// <summary>
	/// Fonts keyed by the numbers -3 to -6 that GetUINumber gives the four known font names. The
	/// loader fills this table and GetFont reads it, so labels can be pointed at fonts that came
	/// from the bundles.
	/// </summary>
	Dictionary< int, UIFont > _FontList;
	/// <summary>
	/// Each object the loader kept, keyed by its GetUINumber number, including atlas and font
	/// objects under negative keys. GetUIInstantiate copies from here, so a panel number can be
	/// shown only if an object of the matching name was loaded, or was added by LoadPreLoadUI.
	/// ReleaseUI can drop an entry.
	/// </summary>
	Dictionary< int, UnityEngine.Object > _UIPrefabList;
	
	/// <summary>
	/// Scene objects that new panels are parented to. Each is looked up by name once, in the
	/// constructor, and GetUIInstantiate picks one by UI_Anchor.
	/// </summary>
	private GameObject _Anchor_Center;
	private GameObject _Anchor_Top;
	private GameObject _Anchor_Bottom;
	private GameObject _Anchor_BottomLeft;
	private GameObject _Anchor_BottomRight;
	private GameObject _Anchor_Left;
	private GameObject _Anchor_Right;
	private GameObject _Anchor_TopLeft;
	private GameObject _Anchor_TopRight;
	private GameObject _Anchor_TopLeft_OneFifth;
	
	/// <summary>
	/// Number of the screen that counts as current for the floating resource numbers. Only
	/// ReSetCurOpenUI, CloseCenterUI and this initial value set it. AddResChgObj picks both the
	/// parent object and the local position from it.
	/// </summary>
	public int CurOpenUI_ID = (int)UI_NUM.UI_MAIN;
	
	/// <summary>
	/// Which scene anchor a new panel is parented to. Each value maps to one _Anchor_ field in
	/// GetUIInstantiate.
	/// </summary>
	public enum UI_Anchor {
		Center,
		Top,
		Bottom,
		Left,
		Right,
		TopLeft,
		TopRight,
		/// <summary>
		/// Spelled without the final t; GetUIInstantiate maps it to _Anchor_BottomLeft.
		/// </summary>
		BottomLef,
		BottomRight,
		TopLeft_OneFifth,
	}
	
	/// <summary>
	/// Static list of each non-zero number met during the last load, in load order and with
	/// repeats, stored as short. The loader clears it when it starts, and CloseCenterUI walks it to
	/// close screens.
	/// </summary>
	private static List< short > _UINumberLists = new List< short >( ); 
	
	/// <summary>
	/// One panel field per screen. Each stays null until OpenUI, PreOpenUI or LoadPreLoadUI creates
	/// it. It is passed by ref so those methods can fill it, and within this class only ReleaseUI
	/// sets it back to null.
	/// </summary>
	public UI_Loading UILoading;
	public UI_Main UIMain;
	public UI_MenuList UIMenuList;
	public UI_Hint UIHint;
	public UI_BattleTime UIBattleTime;
	public UI_BattleMessage UIBattleMessage;
	public UI_EndBuilding UIEndBuilding;
	public UI_BattleCount UIBattleCount;
	public UI_LoadingCircle UILoadingCircle;
	public UI_MissionDetail UIMissionDetail;
	public UI_PlayerInventory UIPlayerInventory;
	public UI_OnlineStore UIOnlineStore;
	public UI_MessageBox UIMessageBox;
	public UI_Achievement UIAchievement;
	public UI_Connecting UIConnecting;
	public UI_Shadow UIShadow;
	public UI_Troop UITroop;
	public UI_MailBox UIMailBox;
	public UI_MailShop UIMailShop;
	public UI_BattleSelect UIBattleSelect;
	public UI_Technology UITechnology;
	public UI_LvupDetail UILvupDetail;
	public UI_BattleInfo UIBattleInfo;
	public UI_Combo UICombo;
	public UI_Beginer UIBeginer;
	public UI_Rank UIRank;
	public UI_BackHome UIBackHome;
	public UI_Option UIOption;
	public UI_FTP UIFTP;
	public UI_BattleMutual UIBattleMutual;
	public UI_AchievementMessage UIAchievementMessage;
	public UI_PvP_LoseMessage UIPvPLoseMessage;
	public UI_ReplayCount UIReplayCount;
	public UI_PlayAgain UIPlayAgain;
	public UI_Build_OK_Message UIBuildOkMessage;
	public UI_EventMenu UIEventMenu;
	public UI_EventRank UIEventRank;
	public UI_Strengthen UIStrengthen;
	public UI_Fudai UIFudai;
	public UI_OStore_Feedback UIOStoreFeedback;
	public UI_Staff UIStaff;
	public UI_TapJoy UITapJoy;
	public UI_Invite UIInvite;
	public UI_Payment UIPayment;
	public UI_LimitTreasureTime UILimitTreasureTime;
	public UI_Retrieve UIRetrieve;
	public UI_Webview UIWebview;
	public UI_WebviewBack UIWebviewBack;
	public UI_MyCardStore UIMyCardStore;
	public UI_Challenge UIChallenge;
	public UI_HeroCoin UIHeroCoin;
	public UI_HeroCoinBattle UIHeroCoinBattle;
	public UI_FoundTreasure UIFoundTreasure;
	public UI_Explore UIExplore;
	public UI_Task UITask;
	public UI_GuildInfo UIGuildInfo;
	public UI_Equipment UIEquipment;
	public UI_Community UICommunity;
	public UI_Merge UIMerge;
	public UI_BattleFinishHint UIBattleFinishHint;
	public UI_Kakao UIKakao;
	public UI_OtherBtnPanel UIOtherBtnPanel;
	public UI_Policy UIPolicy;
	public UI_UnitInfo UIUnitInfo;
	public UI_Coupon UICoupon;
	public UI_Chat UIChat;
	public UI_Mode UIMode;
	public UI_Helper UIHelper;
	public UI_DSkill UIDSkill;
	public UI_GuildStory UIGuildStory;
	public UI_GeneralDefend UIGeneralDefend;
	public UI_RecoverTroop UIRecoverTroop;
	public UI_General UIGeneral;
    public UI_GeneralCommon UIGeneralCommon;

	public UI_PaidGift UIPaidGift;
    public UI_GeneralDetail UIGeneralDetail;
	public UI_SwitchLogin UISwitchLogin;

    public UI_EventShop UIEventShop;

	public UI_SkillLaunch UISkillLaunch;

	/// <summary>
	/// Runs on the first read of Instance. The GameObject.Find calls need the anchor objects to be
	/// active in the loaded scene at that moment. A name that is not found leaves its field null,
	/// and GetUIInstantiate then throws when a panel asks for that anchor.
	/// </summary>
	private UIManage() {
		_UIList = new List< UIBase >( );
		_FontList = new Dictionary< int, UIFont >( );
		_UIPrefabList = new Dictionary< int, UnityEngine.Object >( );
		
		//拿到 UI 的錨點 GameObject
		_Anchor_Center = GameObject.Find( "Center" );
		_Anchor_Top = GameObject.Find( "Top" );
		_Anchor_Bottom = GameObject.Find( "Bottom" );
		_Anchor_BottomLeft = GameObject.Find( "BottomLeft" );
		_Anchor_BottomRight = GameObject.Find( "BottomRight" );
		_Anchor_Left = GameObject.Find( "Left" );
		_Anchor_Right = GameObject.Find( "Right" );
		_Anchor_TopLeft = GameObject.Find( "TopLeft" );
		_Anchor_TopRight = GameObject.Find( "TopRight" );
		_Anchor_TopLeft_OneFifth = GameObject.Find( "TopLeft_OneFifth" );
		
		// Created here so that ClearResChgObjList, ResChgObjWork and AddResChgObj find a list even
		// before any change object has been made.
		this.ResChgObjList = new List<ResChgObj>();

        // Adds the animation player to Main's GameObject, so Main.Instance must already exist when
        // the singleton is first built.
        InitUIAnimation();
		
	}

    /// <summary>
    /// Floating resource-change objects that are still on screen. AddResChgObj adds one only once
    /// it is fully set up, ResChgObjWork fades and removes them, and ClearResChgObjList destroys
    /// them all.
    /// </summary>
    public List<ResChgObj> ResChgObjList;

    /// <summary>
    /// One player shared by all animated panels. OpenAnimationUI and CloseAnimationUI point its
    /// target at the panel being animated, so it drives only one panel at a time.
    /// </summary>
    public UIButtonPlayAnimation UIAnimationPlayer;
    /// <summary>
    /// Panel that the finish callback reports to. Opens and in-order closes set it; an out-of-order
    /// close leaves its earlier value.
    /// </summary>
    private UIBase CurrentAnimationUI;
    /// <summary>
    /// Number of the animated panel that holds the focus in in-order mode; 0 means none. A second
    /// in-order open while this is set first closes the focused panel.
    /// </summary>
    private int CurrentAnimationFocusUINum;
    /// <summary>
    /// Panel waiting for the focused one's close animation to end. WhenAnimationFinish shows it and
    /// then sets this back to 0.
    /// </summary>
    private int WaitForOpenUINum;
    /// <summary>
    /// Clip loaded from Resources at PreLoad/UIOpen. It is added to any animated panel that has no
    /// Animation component yet.
    /// </summary>
    private AnimationClip AnimationUIClip;
    /// <summary>
    /// Whether the animation now playing is an open or a close. WhenAnimationFinish passes it on to
    /// the panel.
    /// </summary>
    private UIBase.UI_AnimationStatus AnimationUIStatus;
    /// <summary>
    /// Copy of the InOrder argument of the latest ShowGameUI call. When false, opens and closes
    /// skip the focus and stack bookkeeping, and the next close to finish sets it back to true.
    /// </summary>
    private bool UIAnimationInOrder;
    /// <summary>
    /// Numbers of panels pushed aside by a newer in-order open. When nothing holds the focus and
    /// nothing waits, WhenAnimationFinish pops one and shows it again. Closing the newer panel
    /// therefore brings back the older one.
    /// </summary>
    private Stack<int> AnimationUIOpenStack = new Stack<int>();

    /// <summary>
    /// Local positions for the floating resource numbers, one per screen and resource. AddResChgObj
    /// chooses among them by Kind and CurOpenUI_ID. All share z -125, and x and y are in the parent
    /// panel's local space.
    /// </summary>
    public Vector3 MainUI_FoodChgPos = new Vector3(10f, 50f, -125f);
    public Vector3 MainUI_StoneChgPos = new Vector3(165f, 50f, -125f);
    public Vector3 MainUI_DiaChgPos = new Vector3(330f, 50f, -125f);
    public Vector3 TroopUI_FoodChgPos = new Vector3(-615f, 440f, -125f);
    public Vector3 TroopUI_StoneChgPos = new Vector3(-460f, 440f, -125f);
    public Vector3 TroopUI_DiaChgPos = new Vector3(-285f, 440f, -125f);
    public Vector3 OnlineShopUI_FoodChgPos = new Vector3(-630f, 440f, -125f);
    public Vector3 OnlineShopUI_StoneChgPos = new Vector3(-420f, 440f, -125f);
    public Vector3 OnlineShopUI_DiaChgPos = new Vector3(-215f, 440f, -125f);
    public Vector3 AchievementUI_FoodChgPos = new Vector3(-635f, 440f, -125f);
    public Vector3 AchievementUI_StoneChgPos = new Vector3(-460f, 440f, -125f);
    public Vector3 AchievementUI_DiaChgPos = new Vector3(-285f, 440f, -125f);
    public Vector3 TaskUI_FoodChgPos = new Vector3(-635f, 440f, -125f);
    public Vector3 TaskUI_StoneChgPos = new Vector3(-460f, 440f, -125f);
    public Vector3 TaskUI_DiaChgPos = new Vector3(-285f, 440f, -125f);
    public Vector3 MD_UI_FoodChgPos = new Vector3(-80f, 0f, -125f);
    public Vector3 MD_UI_StoneChgPos = new Vector3(-80f, -50f, -125f);
    public Vector3 Alliance_FoodChgPos = new Vector3(-240f, 280f, -125f);
    public Vector3 Alliance_StoneChgPos = new Vector3(-240f, 230f, -125f);
    public Vector3 BattleInfo_UI_StoneChgPos = new Vector3(30f, 52f, -125f);
    public Vector3 BattleTime_UI_CommandChgPos = new Vector3(-175f, -100f, -125f);



    /// <summary>
    /// Closes all screens except the kept ones, then clears the animation queue, so a restart
    /// begins with no panel focused or waiting.
    /// </summary>
    public void GameReStart()
    {
        CloseCenterUI();
        this.ResetUIAniamtion();
    }
    /// <summary>
    /// Builds the manager on first access; later reads return the same object.
    /// </summary>
    public static UIManage Instance {
        get {
            if (s_Instance == null) {
                s_Instance = new UIManage();
            }
            return s_Instance;
        }
    }
	
	/// <summary>
	/// Must run before LoadAllUIPerfab_FromLocal, which reads _fullPathNames and writes to
	/// _progressData. The maximum is the file count, and the loader steps once per file, so 12 .dat
	/// files give 12 steps.
	/// </summary>
	public void CountProgress()
	{
		// Only .dat files in that folder count. Their full paths are kept for the loader.
		_fullPathNames = GlobalFunction.GetAssetNamesFormDir( "Assetbundle/UI/", "*.dat" );
		_progressData = new ProgressData();
		_progressData.Maximum = _fullPathNames.Length;
	}

	/// <summary>
	/// Coroutine that reads each bundle file in turn, decrypts it and opens it as an AssetBundle.
	/// It then sorts the bundle's GameObjects by name into atlases, fonts and panel prefabs. Each
	/// file ends with one PerformStep, whether or not it yielded objects, so the maximum from
	/// CountProgress is reached after the last file.
	/// </summary>
	public	IEnumerator	LoadAllUIPerfab_FromLocal( )
	{
		_progressData.PrefixText = "載入中";
        // Cleared so a second load does not keep numbers from the first; CloseCenterUI then reads
        // only what this load adds.
        _UINumberLists.Clear();

        for (int i = 0; i < _fullPathNames.Length; i++) {
            _progressData.ProgressText = Path.GetFileName(_fullPathNames[i]);
            string filename = "file:///" + _fullPathNames[i];
            LanmeLor.Download.WWWStream.node node = new LanmeLor.Download.WWWStream.node();
            node.url = filename;
            // Runs RunWWWStream through Main's coroutine runner. The loop below then polls isDone
            // on each fixed update, so the buffer is read only after the stream marks the node
            // done.
            yield return Main.MainCoroutine(LanmeLor.Download.WWWStream.RunWWWStream(node));
            while (true)
            {
                if (node.isDone)
                    break;
                else
                    yield return new WaitForFixedUpdate();
            }
            byte[] buff = node.buff;

            // The files are stored encrypted, and DecryptionBytes returns the plain bundle bytes
            // that CreateFromMemory needs.
            buff = LanmeLor.Memory.EngineTools.DecryptionBytes(buff);
            // The request is asynchronous; the loop below polls it on each fixed update until the
            // bundle is ready.
            AssetBundleCreateRequest bundle = AssetBundle.CreateFromMemory(buff);
            while (!bundle.isDone) {
                yield return new WaitForFixedUpdate();
            }

            // Drops the reference to the byte buffer once the bundle has been created from it.
            buff = null;

            // A file that does not open as a bundle adds nothing but still counts as one progress
            // step.
            if (bundle.assetBundle == null) {
                _progressData.PerformStep();
                continue;
            }
            // Only GameObjects are taken; panels, atlases and fonts all arrive as GameObjects.
            UnityEngine.Object[] ObjS = bundle.assetBundle.LoadAll( typeof( GameObject ) );
            if (ObjS.Length == 0) {
                bundle.assetBundle.LoadAll();
                _progressData.PerformStep();
                continue;
            }
            // Unload(false) frees the bundle's own data but keeps the objects already loaded, so
            // ObjS stays usable below.
            bundle.assetBundle.Unload(false);
            bundle = null;

            for (int j = 0; j < ObjS.Length; j++) {
                // Names that GetUINumber does not know give 0. Those objects are skipped and reach
                // neither the number list nor the prefab table.
                int UINumber = GetUINumber(ObjS[j].name);
                if (UINumber == 0) {
                    continue;
                }

                // Each known number is recorded here, negative ones and repeats included;
                // CloseCenterUI filters them later.
                _UINumberLists.Add((short)UINumber);

                // UIBASE and UIBASE2 give -1 and -2, and their UIAtlas components are handed to
                // the texture manager.
                if (UINumber == -1) {
                    GameObject Gobj = ObjS[j] as GameObject;
                    UIAtlas _Atlas = Gobj.GetComponent<UIAtlas>();
                    Main.TextureManager.AddAtlas(_Atlas);
                }

                if (UINumber == -2) {
                    GameObject Gobj = ObjS[j] as GameObject;
                    UIAtlas _Atlas = Gobj.GetComponent<UIAtlas>();
                    Main.TextureManager.AddAtlas(_Atlas);
                }

                // -3 is the dynamic font Arial_Font_28. Its material switches to the Unlit/Dynamic
                // Font shader and it is stored under -3. The characters in
                // Main.TableManager.DicString are requested into the font texture at the font's
                // size and style, and then that string is emptied, so those glyphs are rendered
                // before any label needs them.
                if (UINumber == -3) {
                    GameObject Gobj = ObjS[j] as GameObject;
                    UIFont _Font = Gobj.GetComponent<UIFont>();
                    _Font.material.shader = Shader.Find("Unlit/Dynamic Font");

                    _FontList.Add(-3, _Font);

                    _Font.dynamicFont.RequestCharactersInTexture(Main.TableManager.DicString, _Font.dynamicFontSize, _Font.dynamicFontStyle);
                    Main.TableManager.DicString = string.Empty;
                }

                // -4 to -6 are MissionFont, ComboFont_2 and TimeFont. They are stored unchanged
                // for GetFont; AddResChgObj asks for -6 and -4.
                if (UINumber == -4 || UINumber == -5 || UINumber == -6) {
                    GameObject Gobj = ObjS[j] as GameObject;
                    UIFont _Font = Gobj.GetComponent<UIFont>();

                    _FontList.Add(UINumber, _Font);
                }
                // Atlas and font objects fall through to here as well, so the prefab table also
                // holds them under their negative numbers. A second object whose name was already
                // loaded is logged and not stored, so the first one loaded is kept.
                if (!_UIPrefabList.ContainsKey(UINumber)) {
                    HintPrefab(ObjS[j] as GameObject);
                    _UIPrefabList.Add(UINumber, ObjS[j]);
                }
                else {
                    UnityEngine.Debug.LogError(ObjS[j].name + " 介面名稱重複");
                }
            }
            // One step for each file that produced GameObjects, matching the single step taken on
            // each skip path above.
            _progressData.PerformStep();
        }
	}

    #region UI open animation
    /// <summary>
    /// Sets up the single animation player on Main's GameObject. It plays the clip named UIOpen,
    /// and when it finishes it sends WhenAnimationFinish to that same GameObject. The clip itself
    /// is loaded here so OpenAnimationUI and CloseAnimationUI can add it to panels that lack it.
    /// </summary>
    void InitUIAnimation()
    {
        this.AnimationUIOpenStack.Clear();

        this.UIAnimationPlayer = Main.Instance.gameObject.AddComponent<UIButtonPlayAnimation>();
        this.UIAnimationPlayer.clipName = "UIOpen";
        this.UIAnimationPlayer.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
        this.UIAnimationPlayer.eventReceiver = Main.Instance.gameObject;        
        this.UIAnimationPlayer.callWhenFinished = "WhenAnimationFinish";
        // Loaded from Resources rather than from the bundles, so it is available before any bundle
        // is read.
        this.AnimationUIClip = (AnimationClip)Resources.Load("PreLoad/UIOpen", typeof(AnimationClip));
    }

    /// <summary>
    /// Clears the focus, the waiting panel and the stack of pushed-aside panels. UIAnimationInOrder
    /// and AnimationUIStatus keep their values.
    /// </summary>
    public void ResetUIAniamtion()
    {
        this.CurrentAnimationUI = null;
        this.CurrentAnimationFocusUINum = 0;
        this.WaitForOpenUINum = 0;
        this.AnimationUIOpenStack.Clear();       
    }
    #endregion UI open animation   

    /// <summary>
    /// Coroutine that creates a fixed set of screens up front and then closes them, so later
    /// ShowGameUI calls find those panels ready. It first points the labels of any existing web
    /// view, web view back and loading circle panels at the bundle fonts, and reloads the web
    /// view's atlas. All of the work happens before the single yield at the end.
    /// </summary>
    public IEnumerator PreOpenUI() {

		if (UIWebview != null) {
			UIWebview.ReloadAtlas();
			// ReconnectLabelS swaps each label's font for the loaded font of the same name.
			ReconnectLabelS(UIWebview.gameObject);
		}
		
		if (UIWebviewBack != null) {
			ReconnectLabelS(UIWebviewBack.gameObject);
		}
		
		if (UILoadingCircle != null) {
			ReconnectLabelS(UILoadingCircle.gameObject);
		}
		
		// Each block below creates its panel only if the field is null, parents it to the given
		// anchor and adds it to _UIList. A missing prefab leaves the field null and is logged by
		// GetUIInstantiate. Unlike OpenUI, these panels join _UIList without the IsSortUI check
		// and are not deactivated first.
		if (UIMain == null) {
			GameObject go = GetUIInstantiate((int)UI_NUM.UI_MAIN, UI_Anchor.TopLeft);
			if (go != null) {
				UIMain = go.AddComponent<UI_Main>();
				_UIList.Add(UIMain);
			}
		}
		
		if (UIRank == null) {
			GameObject go = GetUIInstantiate((int)UI_NUM.UI_RANK, UI_Anchor.Center);
			if (go != null) {
				UIRank = go.AddComponent<UI_Rank>();
				_UIList.Add(UIRank);
			}
		}
		
		if (UITroop == null) {
			GameObject go = GetUIInstantiate((int)UI_NUM.UI_TROOP, UI_Anchor.Center);
			if (go != null) {
				UITroop = go.AddComponent<UI_Troop>();
				_UIList.Add(UITroop);
			}
		}
		
		if (UITechnology == null) {
			GameObject go = GetUIInstantiate((int)UI_NUM.UI_TECHNOLOGY, UI_Anchor.Center);
			if (go != null) {
				UITechnology = go.AddComponent<UI_Technology>();
				_UIList.Add(UITechnology);
			}
		}
		
		if (UIAchievement == null) {
			GameObject go = GetUIInstantiate((int)UI_NUM.UI_ACHIEVEMENT, UI_Anchor.Center);
			if (go != null) {
				UIAchievement = go.AddComponent<UI_Achievement>();
				_UIList.Add(UIAchievement);
			}
		}
		if (UIUnitInfo == null) {
			GameObject go = GetUIInstantiate((int)UI_NUM.UI_UNIT_INFO, UI_Anchor.Center);
			if (go != null) {
				UIUnitInfo = go.AddComponent<UI_UnitInfo>();
				_UIList.Add(UIUnitInfo);
			}
		}
		
		if (UITask == null) {
			GameObject go = GetUIInstantiate((int)UI_NUM.UI_TASK, UI_Anchor.Center);
			if (go != null) {
				UITask = go.AddComponent<UI_Task>();
				_UIList.Add(UITask);
			}
		}
		
		if (UIFudai == null) {
			GameObject go = GetUIInstantiate((int)UI_NUM.UI_FUDAI, UI_Anchor.Center);
			if (go != null) {
				UIFudai = go.AddComponent<UI_Fudai>();
				_UIList.Add(UIFudai);
			}
		}

		if (UIEventMenu == null) {
			GameObject go = GetUIInstantiate((int)UI_NUM.UI_EVENT_MENU, UI_Anchor.Center);
			if (go != null) {
				UIEventMenu = go.AddComponent<UI_EventMenu>();
				_UIList.Add(UIEventMenu);
			}
		}
		
		if (UIBattleSelect == null) {
			GameObject go = GetUIInstantiate((int)UI_NUM.UI_BATTLE_SELECT, UI_Anchor.BottomRight);
			if (go != null) {
				UIBattleSelect = go.AddComponent<UI_BattleSelect>();
				_UIList.Add(UIBattleSelect);
			}
		}
		
		if (UIGuildInfo == null) {
			GameObject go = GetUIInstantiate((int)(UI_NUM.UI_ALLIANCE), UIManage.UI_Anchor.Center);
			if (go != null) {
				UIGuildInfo = go.AddComponent<UI_GuildInfo>();
				_UIList.Add(UIGuildInfo);
			}
		}
		
		if (UIGeneral == null) {
			GameObject go = GetUIInstantiate((int)UI_NUM.UI_GENERAL, UI_Anchor.Center);
			if (go != null) {
				UIGeneral = go.AddComponent<UI_General>();
				_UIList.Add(UIGeneral);
			}
		}

		if (UISkillLaunch == null) {
			GameObject go = GetUIInstantiate((int)UI_NUM.UI_SKILL_LAUNCH, UIManage.UI_Anchor.Bottom);
			if (go != null) {
				UISkillLaunch = go.AddComponent<UI_SkillLaunch>();
				_UIList.Add(UISkillLaunch);
			}
		}
		
		// Each screen in IsAnimationUI closes through CloseAnimationUI, and the rest close through
		// Close. Each close also runs ReSetCurOpenUI, so CurOpenUI_ID ends at UI_MAIN. The
		// exceptions are a current UI_MISSION_DETAIL, or UI_TROOP with an active mission detail
		// panel; both end at UI_MISSION_DETAIL.
		CloseGameUI((int)(UI_NUM.UI_MAIN));
		CloseGameUI((int)(UI_NUM.UI_RANK));
		CloseGameUI((int)(UI_NUM.UI_TROOP));
		CloseGameUI((int)(UI_NUM.UI_TECHNOLOGY));
		CloseGameUI((int)(UI_NUM.UI_ACHIEVEMENT));
		CloseGameUI((int)(UI_NUM.UI_UNIT_INFO));
		CloseGameUI((int)(UI_NUM.UI_TASK));
		CloseGameUI((int)(UI_NUM.UI_EVENT_MENU));
		CloseGameUI((int)(UI_NUM.UI_FUDAI));
		CloseGameUI((int)(UI_NUM.UI_BATTLE_SELECT));
		CloseGameUI((int)(UI_NUM.UI_ALLIANCE));
		CloseGameUI((int)(UI_NUM.UI_GENERAL));
		CloseGameUI((int)(UI_NUM.UI_SKILL_LAUNCH));
		
		// Yields once, so a caller can run this as a coroutine step.
		yield return 0;
	}
	
	/// <summary>
	/// 封裝化,挖洞.
	/// </summary>
	/// <param name="uiPrefab">UI Prefab.</param>
	private void HintPrefab(GameObject uiPrefab)
	{		
	}

    /// <summary>
    /// 加能源管理View
    /// </summary>
	public void AddResChgObj(string Kind, int Delta, int SubShow, bool bOnlyDigit = false){
		// Parent starts as UIMain's object. The switch below replaces it, and a case that sets
		// nothing keeps this value, for example UI_MISSION_DETAIL with a SubShow other than 0 or
		// 1.
		GameObject Parent = null;

		// Only positive changes get a floating number; a delta of 0 or a loss returns before any
		// object is made.
		if(Delta <= 0){
			return;
		}
		if(this.UIMain != null){
			Parent = this.UIMain.gameObject;
		}
		// Data is the GameObject shown on screen. The cases below that set MovingVector give the
		// drift direction that ResChgObjWork applies on each call.
		ResChgObj NewResChgObj = new ResChgObj( new Vector3( 0f, 1f, 0f ) );
		
		GameObject NewObj = NewResChgObj.Data;
		NewObj.transform.name = "Prototype_ResChg(Clone)";
		// Every step that can return early or throw sits inside this try. The finally destroys
		// NewObj unless it has reached ResChgObjList, so no half-built object is left in the
		// scene.
		try{
		
		// The outer cases are screens that have a Lbl_ResChgObj label, and the object goes under
		// that label's grandparent. The inner switch under default handles the main screen and a
		// few others. Any other screen number returns, and the finally turns that into a destroy.
		switch(CurOpenUI_ID){
		case (int)(UI_NUM.UI_ONLINESTORE):
			if(this.UIOnlineStore == null){
				return;
			}
			Parent = this.UIOnlineStore.Lbl_ResChgObj.transform.parent.parent.gameObject;
			break;
			
		case (int)(UI_NUM.UI_ACHIEVEMENT):
			if(this.UIAchievement == null){
				return;
			}
			Parent = this.UIAchievement.Lbl_ResChgObj.transform.parent.parent.gameObject;
			break;
			
		case (int)(UI_NUM.UI_TROOP):
			if(this.UITroop == null){
				return;
			}
			Parent = this.UITroop.Lbl_ResChgObj.transform.parent.parent.gameObject;
			break;
			
		case (int)(UI_NUM.UI_MAILBOX):
			if(this.UIMailBox == null){
				return;
			}
			// Both branches use the same parent. SubShow 1 changes only the drift, to +x, and,
			// below, the local position, which comes from the Alliance_ fields.
			if(SubShow == 1){
				Parent = this.UIMailBox.Lbl_ResChgObj.transform.parent.parent.gameObject;
				NewResChgObj.MovingVector = new Vector3( 0.5f, 0f, 0f );
			}
			else{
				Parent = this.UIMailBox.Lbl_ResChgObj.transform.parent.parent.gameObject;	
			}
            break;

		case (int)(UI_NUM.UI_TECHNOLOGY):
			if(this.UITechnology == null){
				return;
			}
			Parent = this.UITechnology.Lbl_ResChgObj.transform.parent.parent.gameObject;
			break;
			
		case (int)UI_NUM.UI_EventRank:
			if (this.UIEventRank == null) {
				return;
			}
			Parent = UIEventRank.Lbl_ResChgObj.transform.parent.parent.gameObject;
			break;
			
		case (int)UI_NUM.UI_PlayerInventory:
			if (this.UIPlayerInventory == null) {
				return;
			}
			Parent = UIPlayerInventory.Lbl_ResChgObj.transform.parent.parent.gameObject;
			break;
			
		case (int)UI_NUM.UI_MISSION_DETAIL:	
			// SubShow 0 places the number on the mission detail panel and SubShow 1 on the battle
			// info panel; both drift toward -x.
			switch(SubShow){
			case 0:	
				if(UIMissionDetail == null){
					return;
				}
				Parent = UIMissionDetail.Lbl_ResChgObj.transform.parent.parent.gameObject;			
				NewResChgObj.MovingVector = new Vector3( -1f, 0f, 0f );
				break;
			case 1:
				if(UIBattleInfo == null){
					return;
				}
				Parent = UIBattleInfo.Lbl_ResChgObj.transform.parent.parent.gameObject;
				NewResChgObj.MovingVector = new Vector3( -1f, 0f, 0f );
				break;
			}			
			break;
			
		case (int)(UI_NUM.UI_EVENT_MENU):
			if(this.UIEventMenu == null){
				return;
			}
			Parent = UIEventMenu.Lbl_ResChgObj.transform.parent.parent.gameObject;
			break;
			
		case (int)(UI_NUM.UI_INVITE):
			if(this.UIInvite == null){
				return;
			}
			Parent = UIInvite.Lbl_ResChgObj.transform.parent.parent.gameObject;
			break;

		case (int)(UI_NUM.UI_EXPLORE):
			if(this.UIExplore == null){
				return;
			}
			Parent = this.UIExplore.Lbl_ResChgObj.transform.parent.parent.gameObject;
			break;
			
		case (int)(UI_NUM.UI_TASK):
			if(this.UITask == null){
				return;
			}
			Parent = this.UITask.Lbl_ResChgObj.transform.parent.parent.gameObject;
			break;
			
		default:
			switch(CurOpenUI_ID){
			case (int)(UI_NUM.UI_MAIN):		
				if(this.UIMain == null){
					return;
				}
				// SubShow 2 uses UIBattleTime's label rather than the main screen's, so
				// UIBattleTime must exist for such a call.
				switch(SubShow){
				case 0:
					Parent = this.UIMain.Lbl_ResChgObj.transform.parent.parent.gameObject;
					break;
				
				case 2:
					Parent = this.UIBattleTime.Lbl_ResChgObj.transform.parent.parent.gameObject;
					break;
				}	
				break;
				
			case (int)(UI_NUM.UI_RANK):
				if(this.UIRank == null){
					return;
				}
				Parent = UIRank.Lbl_ResChgObj.transform.parent.parent.gameObject;
				break;
				
			case (int)(UI_NUM.UI_KAKAO):
				if(this.UIKakao == null){
					return;
				}
				Parent = UIKakao.Lbl_ResChgObj.transform.parent.parent.gameObject;
				break;

			// The chat screen reuses the main screen's label parent.
			case (int)(UI_NUM.UI_CHAT):
				if(this.UIMain == null){
					return;
				}
				Parent = this.UIMain.Lbl_ResChgObj.transform.parent.parent.gameObject;
				break;
			
			default:
				return;
			}
			break;
		}
		
		// Reparented before positioning, so the localPosition values below are in the chosen
		// panel's space.
		NewObj.transform.parent = Parent.transform;
		
		// Kind picks the set of positions: ICON_009 uses the Stone fields, ICON_008 the Food
		// fields and ICON_016 the Dia fields. An unlisted Kind keeps the position it got on
		// reparenting. A listed Kind on a screen it does not handle returns, and the object is
		// destroyed.
		switch(Kind){	
		case "ICON_009":
			switch(this.CurOpenUI_ID){
			case (int)(UI_NUM.UI_ONLINESTORE):
				NewObj.transform.localPosition = this.OnlineShopUI_StoneChgPos;
				break;
			case (int)(UI_NUM.UI_ACHIEVEMENT):
				NewObj.transform.localPosition = this.AchievementUI_StoneChgPos;
				break;
			case (int)(UI_NUM.UI_MAILBOX):
				if(SubShow == 1){
					NewObj.transform.localPosition = this.Alliance_StoneChgPos;
				}
				else{
					NewObj.transform.localPosition = this.TroopUI_StoneChgPos;	
				}
				break;
			case (int)(UI_NUM.UI_MISSION_DETAIL):
				switch(SubShow){
				case 0:
					NewObj.transform.localPosition = this.MD_UI_StoneChgPos;
					break;
				case 1:
					NewObj.transform.localPosition = this.BattleInfo_UI_StoneChgPos;
					break;
				case 2:
					NewObj.transform.localPosition = this.BattleTime_UI_CommandChgPos;
					break;
				}
				break;
			case (int)(UI_NUM.UI_MAIN):	
			case (int)(UI_NUM.UI_CHAT):
				switch(SubShow){
				case 0:
					NewObj.transform.localPosition = this.MainUI_StoneChgPos;
					break;
				
				case 2:
					NewObj.transform.localPosition = this.BattleTime_UI_CommandChgPos;
					break;
				}
				break;
				
			case (int)(UI_NUM.UI_TROOP):	
			case (int)(UI_NUM.UI_RANK): 		
			case (int)(UI_NUM.UI_TECHNOLOGY):	
			case (int)UI_NUM.UI_EventRank:
			case (int)UI_NUM.UI_PlayerInventory:
			case (int)(UI_NUM.UI_EVENT_MENU):
			case (int)(UI_NUM.UI_INVITE):
			case (int)(UI_NUM.UI_EXPLORE):
			case (int)(UI_NUM.UI_KAKAO):			
				NewObj.transform.localPosition = this.TroopUI_StoneChgPos;	
				break;
				
			case (int)(UI_NUM.UI_TASK):
				NewObj.transform.localPosition = this.TaskUI_StoneChgPos;
				break;
			default:
				return;
			}
			break;
		case "ICON_008":
			switch(CurOpenUI_ID){
			case (int)(UI_NUM.UI_ONLINESTORE):
				NewObj.transform.localPosition = this.OnlineShopUI_FoodChgPos;
				break;
			case (int)(UI_NUM.UI_ACHIEVEMENT):
				NewObj.transform.localPosition = this.AchievementUI_FoodChgPos;
				break;
			case (int)(UI_NUM.UI_MAILBOX):
				if(SubShow == 1){
					NewObj.transform.localPosition = this.Alliance_FoodChgPos;
				}
				else{
					NewObj.transform.localPosition = this.TroopUI_FoodChgPos;	
				}
				break;
			case (int)(UI_NUM.UI_MISSION_DETAIL):
				NewObj.transform.localPosition = this.MD_UI_FoodChgPos;
				break;
			case (int)(UI_NUM.UI_MAIN):	
			case (int)(UI_NUM.UI_CHAT):	
				NewObj.transform.localPosition = this.MainUI_FoodChgPos;
				break;
				
			case (int)(UI_NUM.UI_TROOP):	
			case (int)(UI_NUM.UI_RANK): 	
			case (int)(UI_NUM.UI_TECHNOLOGY):		
			case (int)UI_NUM.UI_EventRank:
			case (int)UI_NUM.UI_PlayerInventory:
			case (int)(UI_NUM.UI_EVENT_MENU):	
			case (int)(UI_NUM.UI_INVITE):
			case (int)(UI_NUM.UI_EXPLORE):
			case (int)(UI_NUM.UI_KAKAO):
				NewObj.transform.localPosition = this.TroopUI_FoodChgPos;	
				break;
			
			case (int)(UI_NUM.UI_TASK):
				NewObj.transform.localPosition = this.TaskUI_FoodChgPos;
				break;
			default:
				return;
			}
			break;
			
		case "ICON_016":		
			switch(CurOpenUI_ID){
			case (int)(UI_NUM.UI_ONLINESTORE):
				NewObj.transform.localPosition = this.OnlineShopUI_DiaChgPos;
				break;
			case (int)(UI_NUM.UI_ACHIEVEMENT):
				NewObj.transform.localPosition = this.AchievementUI_DiaChgPos;
				break;
			case (int)(UI_NUM.UI_MISSION_DETAIL):
				// On the mission detail screen this Kind returns, so the finally destroys the
				// object and nothing is shown.
				return;
			case (int)(UI_NUM.UI_MAIN):		
			case (int)(UI_NUM.UI_CHAT):
				NewObj.transform.localPosition = this.MainUI_DiaChgPos;
				break;
				
			case (int)(UI_NUM.UI_TROOP):		
			case (int)(UI_NUM.UI_MAILBOX):
			case (int)(UI_NUM.UI_RANK): 	
			case (int)(UI_NUM.UI_TECHNOLOGY):	
			case (int)UI_NUM.UI_EventRank:
			case (int)UI_NUM.UI_PlayerInventory:
			case (int)(UI_NUM.UI_EVENT_MENU):
			case (int)(UI_NUM.UI_INVITE):
			case (int)(UI_NUM.UI_EXPLORE):
			case (int)(UI_NUM.UI_KAKAO):
				NewObj.transform.localPosition = this.TroopUI_DiaChgPos;
				break;
				
			case (int)(UI_NUM.UI_TASK):
				NewObj.transform.localPosition = this.TaskUI_DiaChgPos;
				break;
			
			default:
				return;
			}
			break;
		default:
			break;
		}
		
		NewObj.transform.localScale = Vector3.one;
		GlobalFunction.SetActiveCarefully(NewObj, true);
		
		// ResChgObjWork finds this component with GetComponentInChildren and lowers its alpha. The
		// object is destroyed once alpha reaches 0.
		NewObj.gameObject.AddComponent< UIPanelAlpha >( );
		
		int StartPos_X_plus = 0;
		if (Delta <= 0) {
			StartPos_X_plus = -8;
		}
		// Number of digits in Delta. For 250, Log10 is about 2.4, which truncates to 2, and adding
		// 1 gives 3.
		int Length = ( int )Mathf.Log10( ( float )Mathf.Abs( Delta ) ) + 1;
		if (Delta < 0) 
			Length += 1;
					
		// The label and the sprite are copied from the main screen's templates, so UIMain must
		// exist even when the parent is another screen.
		UILabel NewLbl = GameObject.Instantiate( UIMain.Lbl_ResChgObj ) as UILabel;
		NewLbl.text = Delta.ToString( );        
		NewLbl.transform.parent = NewObj.transform;
		// Moves the label 3 units of x per digit. For 250 (3 digits) it sits 9 units to +x of the
		// template. y is unchanged because StartPos_X_plus is 0 for a gain.
		NewLbl.transform.localPosition = UIMain.Lbl_ResChgObj.transform.localPosition - new Vector3( Length * -3, StartPos_X_plus, 0f );
        if (Delta > 0)//加資源
        {
            // Gains use the font stored under -6 (TimeFont, per GetUINumber) at scale 25.
            NewLbl.font = Main.UIManager.GetFont(-6);
            NewLbl.transform.localScale = Vector3.one * 25f;
        }
        else//減資源
        {
            NewLbl.font = Main.UIManager.GetFont(-4);
            NewLbl.transform.localScale = Vector3.one * 18f;
        }
       
        // With bOnlyDigit the object is finished here. It goes into the list, so the finally keeps
        // it, and no icon sprite is added.
        if (bOnlyDigit)
        {
            ResChgObjList.Add(NewResChgObj);
            return;
        }     
		
		UISprite NewSprite = GameObject.Instantiate( UIMain.Sprite_ResChgObj ) as UISprite;

		// The icon is normally the sprite named by Kind. On the main screen with SubShow 2, and on
		// mission detail with SubShow 1, it is the fixed sprite P107 instead. Mission detail with
		// any other SubShow leaves the copied sprite as it was.
		switch(CurOpenUI_ID){
		case (int)(UI_NUM.UI_MAIN):
			switch(SubShow){
			case 2:
				GlobalFunction.SetSprite( NewSprite, "P107", string.Empty );
				break;
			default:
				GlobalFunction.SetSprite( NewSprite, Kind, string.Empty );
				break;
			}
			break;
		case (int)(UI_NUM.UI_MISSION_DETAIL):	
			switch(SubShow){
			case 0:
				GlobalFunction.SetSprite(NewSprite, Kind,string.Empty);
				break;
			case 1:
				GlobalFunction.SetSprite(NewSprite,"P107",string.Empty);
				break;
			}
			break;
			
		default:
			GlobalFunction.SetSprite(NewSprite, Kind,string.Empty);
			break;	
		}
		
		NewSprite.transform.parent = NewObj.transform;
		// Moves the icon 10 units toward -x for each digit after the first. For 250 that is (3 -
		// 1) * 10 = 20, so a longer number pushes the icon further left.
		NewSprite.transform.localPosition = UIMain.Sprite_ResChgObj.transform.localPosition - new Vector3( ( Length - 1 ) * 10, 0f, 0f );
		NewSprite.transform.localScale = UIMain.Sprite_ResChgObj.transform.localScale;
		// Adding the object to the list is what marks it as complete; the finally checks for this.
		ResChgObjList.Add(NewResChgObj);
		}
		finally{
			// Runs on every exit. An early return or an exception before the list add destroys
			// NewObj, and an exception still propagates afterwards.
			if(!ResChgObjList.Contains(NewResChgObj)){
				GameObject.Destroy(NewObj);
			}
		}
	}	
		
	//接管理的View，讓這個加資源的東西可以產生及消失
	private void ResChgObjWork() {
		if(null == this.ResChgObjList){
			return;
		}
		if(this.ResChgObjList.Count <= 0){
			return;
		}
		// Works on an array copy, so entries can be removed from the list inside the loop.
		ResChgObj[] ResChgObjS = this.ResChgObjList.ToArray();
        for (int i = 0; i < ResChgObjS.Length; i++ )
        {
            // Inactive objects are skipped. They neither fade nor move, and they stay in the list
            // until ClearResChgObjList.
            if (false == ResChgObjS[i].Data.activeInHierarchy)
            {
                continue;
            }

            // Fully faded: the GameObject is destroyed and its entry dropped.
            if (ResChgObjS[i].Data.GetComponentInChildren<UIPanelAlpha>().alpha <= 0f)
            {
                GameObject.Destroy(ResChgObjS[i].Data);
                this.ResChgObjList.Remove(ResChgObjS[i]);
            }
            else
            {
                // Each call lowers alpha by 0.01 / 1.5, about 0.0067, and moves the object by
                // MovingVector * 0.5 / 1.5, about a third of it. Starting from alpha 1, that takes
                // about 150 calls, for a total drift of about 50 times MovingVector.
                float SpeedUpRate = 1.5f;
                ResChgObjS[i].Data.GetComponentInChildren<UIPanelAlpha>().alpha -= (0.01f) / SpeedUpRate;
                ResChgObjS[i].Data.transform.localPosition = ResChgObjS[i].Data.transform.localPosition + (((0.5f) / SpeedUpRate) * ResChgObjS[i].MovingVector);
                int Index = this.ResChgObjList.IndexOf(ResChgObjS[i]);
                this.ResChgObjList[Index] = ResChgObjS[i];
            }
        }
    }

    /// <summary>
    /// Updates CurOpenUI_ID first, so that step runs even when there is nothing to destroy. It then
    /// destroys every floating number and empties the list.
    /// </summary>
    public void ClearResChgObjList(int UI_ID, bool aOpenUI)
    {
        ReSetCurOpenUI(UI_ID, aOpenUI);
		
		if(null == this.ResChgObjList){
			return;
		}
		if(this.ResChgObjList.Count <= 0){
			return;
		}
		ResChgObj[] ResChgObjS = this.ResChgObjList.ToArray();
        for (int i = 0; i < ResChgObjS.Length; i++) {
            GameObject.Destroy(ResChgObjS[i].Data);
            this.ResChgObjList.Remove(ResChgObjS[i]);
        }
    }
    /// <summary>
    /// Keeps CurOpenUI_ID for the screens in the list below; other numbers change nothing. Opening
    /// a listed screen makes it current. Closing a listed screen does not compare it with the
    /// current one. From UI_TROOP, the current screen becomes UI_MISSION_DETAIL if that panel is
    /// active, else UI_MAIN. UI_MISSION_DETAIL stays, and any other value becomes UI_MAIN. For
    /// example, with UI_ONLINESTORE current, closing UI_RANK makes UI_MAIN current.
    /// </summary>
    private void ReSetCurOpenUI(int UINumber, bool aOpenUI)
	{
		int[] List = new int[]{
			(int)UI_NUM.UI_MAIN,
			(int)UI_NUM.UI_ONLINESTORE,
			(int)UI_NUM.UI_ACHIEVEMENT,
			(int)UI_NUM.UI_TROOP,
			(int)UI_NUM.UI_MAILBOX,
			(int)UI_NUM.UI_TECHNOLOGY,			
			(int)UI_NUM.UI_RANK,
			(int)UI_NUM.UI_PlayerInventory,
			(int)UI_NUM.UI_EventRank,	
			(int)UI_NUM.UI_EVENT_MENU,
			(int)UI_NUM.UI_MISSION_DETAIL,
			(int)UI_NUM.UI_INVITE,
			(int)UI_NUM.UI_EXPLORE,
			(int)UI_NUM.UI_KAKAO,
			(int)UI_NUM.UI_CHAT,
			(int)UI_NUM.UI_GENERAL,
			(int)UI_NUM.UI_ALLIANCE,
			(int)UI_NUM.UI_PaidGift,
			(int)UI_NUM.UI_GENERAL_DETAIL,
			(int)UI_NUM.UI_OPTION,
			(int)UI_NUM.UI_STAFF,
            (int)UI_NUM.UI_OTHER_BTN_PANEL,
            (int)UI_NUM.UI_EVENT_SHOP,
        };
		foreach( int ID in List ){
						
			if(ID == UINumber){
				if(aOpenUI){
					//如果開啟,直接換掉這層狀態值
					CurOpenUI_ID = ID;
				}
				else{
					//如果關閉,要經歷一個槽的時間
					switch(CurOpenUI_ID)
					{
					case (int)UI_NUM.UI_TROOP:
						if(Main.UIManager.UIMissionDetail != null && Main.UIManager.UIMissionDetail.gameObject.activeInHierarchy){
							CurOpenUI_ID = (int)UI_NUM.UI_MISSION_DETAIL;
							
						}
						else{
							CurOpenUI_ID = (int)UI_NUM.UI_MAIN;
						}
						break;
					case (int)UI_NUM.UI_MISSION_DETAIL:
						break;
					default:
						CurOpenUI_ID = (int)UI_NUM.UI_MAIN;
						break;
					}
				}
			}
		}
    }
	
	/// <summary>
	/// Per-call work for the caller's update loop: fades and moves the floating numbers, then
	/// refreshes or closes the unit info panel.
	/// </summary>
	public void Update( ) {
        ResChgObjWork();
        
        UpdateUI((int)UI_NUM.UI_UNIT_INFO);
    }
	
	/// <summary>
	/// Copies the prefab stored under UINumber and parents it to the chosen anchor. A panel is
	/// found only when the UI_NUM value passed in equals the number GetUINumber gave the prefab's
	/// name, for example 2 for UI_Main.
	/// </summary>
	private GameObject GetUIInstantiate( int UINumber, UI_Anchor Anchor )
	{
		if( _UIPrefabList.ContainsKey( UINumber ) ){
			GameObject Instance = GameObject.Instantiate( _UIPrefabList[UINumber] ) as GameObject;
			switch ( Anchor ) {
			case UI_Anchor.Center: 
				Instance.transform.parent = _Anchor_Center.transform;
				break;
			case UI_Anchor.Top:
				Instance.transform.parent = _Anchor_Top.transform;
				break;
			case UI_Anchor.Bottom:
				Instance.transform.parent = _Anchor_Bottom.transform;
				break;
			case UI_Anchor.Left:
				Instance.transform.parent = _Anchor_Left.transform;
				break;
			case UI_Anchor.Right:
				Instance.transform.parent = _Anchor_Right.transform;
				break;
			case UI_Anchor.TopLeft:
				Instance.transform.parent = _Anchor_TopLeft.transform;
				break;
			case UI_Anchor.TopRight:
				Instance.transform.parent = _Anchor_TopRight.transform;
				break;
			case UI_Anchor.BottomLef:
				Instance.transform.parent = _Anchor_BottomLeft.transform;
				break;
			case UI_Anchor.BottomRight:
				Instance.transform.parent = _Anchor_BottomRight.transform;
				break;
			case UI_Anchor.TopLeft_OneFifth:
				Instance.transform.parent = _Anchor_TopLeft_OneFifth.transform;
				break;
			}
			// Setting transform.parent keeps the world scale, so the local scale is reset to 1
			// here to cancel out the anchor's scale.
			Instance.transform.localScale = Vector3.one;
			return Instance;
		}
		else {
			// Missing prefab: the number is logged and null is returned, so callers leave their
			// panel field null.
			UnityEngine.Debug.LogError("無介面資源: " + UINumber);
			return null;
		}
	}
	
	/// <summary>
	/// Includes inactive children (the true argument), so labels on hidden parts are rebound too.
	/// Each label's font is replaced by the loaded font whose number matches its current font's
	/// name.
	/// </summary>
	public void ReconnectLabelS(GameObject vObj) {
		UILabel[] LabelS = vObj.GetComponentsInChildren<UILabel>( true );
		for (int i = 0; i < LabelS.Length; i++) {
			LabelS[i].font = GetFont( LabelS[i].font );
		}
	}

	/// <summary>
	/// Looks up the font by name through GetUINumber. A label using MissionFont gets the font
	/// stored under -4. Any name other than the four font names gives a key that is not in
	/// _FontList, and the result is null.
	/// </summary>
	private UIFont GetFont( UIFont vFont )
	{
		int font_num = GetUINumber( vFont.name );
		
		return GetFont(font_num);
	}
	
	/// <summary>
	/// Returns null, rather than throwing, for a number with no loaded font.
	/// </summary>
	public UIFont GetFont( int UInumber )
	{
		if( !_FontList.ContainsKey( UInumber ) ){
			return null;
		}
		return _FontList[UInumber];
	}
	
	/// <summary>
	/// Sets each listed panel's world z to ten times its index and keeps x and y. With three
	/// panels, the first gets z 0, the next 10 and the last 20.
	/// </summary>
	private void SortUI() {
		for (int i = 0; i < _UIList.Count; i++) {
			_UIList[i].gameObject.transform.position = new Vector3(_UIList[i].gameObject.transform.position.x, _UIList[i].gameObject.transform.position.y, i * 10);
		}
	}
	
	/// <summary>
	/// Moves the panel to index 0 and re-sorts, so it gets z 0 and each panel that was ahead of it
	/// moves 10 further. A panel that is already first, or is not in _UIList, is left alone.
	/// </summary>
	public void Focus( UIBase UI )
	{
		if( _UIList.Contains( UI ) ){
			if( _UIList.IndexOf( UI ) == 0 )
				return;
			
			_UIList.Remove( UI );
			_UIList.Insert( 0, UI );
			
			SortUI();
		}
	}
	
	/// <summary>
	/// Maps an object name from the bundles to its number. Negative numbers are the shared atlases
	/// and fonts, and 0 means a name this manager does not use. The positive numbers are the panel
	/// numbers that ShowGameUI and CloseGameUI cast to UI_NUM. Names must match exactly, including
	/// case.
	/// </summary>
	private int GetUINumber( string UIName )
	{
		switch( UIName ){
		case "UIBASE":
			return -1;
		case "UIBASE2":
			return -2;
		case "Arial_Font_28":
			return -3;
		case "MissionFont":
			return -4;
		case "ComboFont_2":
			return -5;
		case "TimeFont":
			return -6;
		case "UI_Loading":
			return 1;
        case "UI_Main":
			return 2;
        case "UI_MenuList":
			return 3;
        case "UI_Hint":
			return 4;
        case "UI_BattleTime":
			return 5;
        case "UI_BattleMessage":
			return 6;
        case "UI_EndBuilding":
			return 7;
        case "UI_BattleCount":
			return 8;
        case "UI_LoadingCircle":
			return 10;
        case "UI_MissionDetail":
			return 11;
        case "UI_PlayerInventory":
			return 12;
        case "UI_OnlineStore":
			return 13;
        case "UI_MessageBox":
			return 14;
        case "UI_Achievement":
			return 15;
        case "UI_Connecting":
			return 16;
        case "UI_Shadow":
			return 17;
        case "UI_Troop":
			return 18;
        case "UI_MailBox":
			return 19;
        case "UI_MailShop":
			return 20;
        case "UI_BattleSelect":
			return 21;
        case "UI_Technology":
			return 22;
        case "UI_LvupDetail":
			return 23;
        case "UI_BattleInfo":
			return 24;
        case "UI_Combo":
			return 25;
        case "UI_Beginer":
			return 26;
        case "UI_Option":
			return 27;
        case "UI_Rank":
			return 29;
        case "UI_BackHome":
			return 30;
        case "UI_FTP":
			return 28;
        case "UI_BattleMutual":
			return 31;
        case "UI_AchievementMessage":
			return 32;
        case "UI_PvP_LoseMessage":
			return 33;
        case "UI_ReplayCount":
			return 34;
        case "UI_PlayAgain":
			return 35;
        case "UI_Build_OK_Message":
            return 36;
        case "UI_EventMenu":
			return 39;
        case "UI_EventRank":
			return 42;
        case "UI_Fudai":
			return 37;
        case "UI_Strengthen":
			return 40;
        case "UI_OStore_Feedback":
			return 41;
        case "UI_Staff":
			return 38;
        case "UI_TapJoy":
			return 43;
			case "UI_Invite":
			return 44;
		case "UI_Payment":
			return 45;
		case "UI_LimitTreasureTime":
			return 46;
		case "UI_Retrieve":
			return 47;
		case "UI_Webview":
			return 48;
		case "UI_WebviewBack":
			return 49;
		case "UI_MyCardStore":
			return 50;
		case "UI_Challenge":
			return 51;
		case "UI_HeroCoin":
			return 52;
		case "UI_HeroCoinBattle":
			return 53;
		case "UI_FoundTreasure":
			return 54;
		case "UI_Explore":
			return 55;
		case "UI_Task":
				return 56;
		case "UI_GuildInfo":
				return 57;
		case "UI_Equipment":
				return 58;
		case "UI_Community":
				return 59;
		case "UI_Merge":
				return 60;
		case "UI_BattleFinishHint":
				return 61;
		case "UI_Kakao":
				return 62;
		case "UI_OtherBtnPanel":
				return 63;
		case "UI_UnitInfo":
				return 65;
		case "UI_Coupon":
				return 66;
		case "UI_Chat":
				return 67;
		case "UI_Mode":
				return 68;
		case "UI_Helper":
				return 69;
		case "UI_DSkill":
				return 70;
		case "UI_GuildStory":
				return 71;
		case "UI_GeneralDefend":
				return 72;
		case "UI_RecoverTroop":
				return 73;
		case "UI_General":
				return 74;
		case "UI_GeneralCommon":
				return 75;
		case "UI_PaidGift":
				return 76;
		case "UI_GeneralDetail":
				return 77;
		case "UI_SwitchLogin":
				return 78;
		case "UI_EventShop":
				return 79;
		case "UI_SkillLaunch":
				return 80;
		default:
			return 0;
		}
	}
	
	#region FrameBase
	/// <summary>
	/// Creates the panel on first use, then opens it. A new panel joins _UIList unless IsSortUI
	/// excludes it. An animated panel is made inactive right after creation, so it does not show
	/// before its open animation. Later calls reopen the existing panel without creating it again.
	/// </summary>
	private void OpenUI<T>( int uiNumber, UI_Anchor anchor, ref T ui ) where T : UIBase
    {

        if (ui == null)
        {
            GameObject go = GetUIInstantiate(uiNumber, anchor);
            if (go != null)
            {
                // Assigning through ref stores the new component in the caller's panel field.
                ui = go.AddComponent<T>();
                if (this.IsSortUI(uiNumber))
                {
                    _UIList.Add(ui);
                }
                if (this.IsAnimationUI(uiNumber))
                {
                    go.SetActive(false);
                }
            }
        }
        if (ui != null)
        {
            if (this.IsAnimationUI(uiNumber))
            {
                this.OpenAnimationUI<T>(uiNumber, ref ui);
            }
            else
            {
                ui.Open();
            }
        }
    }
	
	
	/// <summary>
	/// A null panel is ignored. Animated panels close through the shared player, and others close
	/// at once.
	/// </summary>
	private void CloseUI<T>( int uiNumber, ref T ui ) where T : UIBase
    {
        if (ui != null)
        {
            if (this.IsAnimationUI(uiNumber))
            {
                this.CloseAnimationUI<T>(uiNumber, ref ui);
            }
            else
            {
                ui.Close();
            }
        }
    }

    /// <summary>
    /// Destroys the panel and nulls its field, but only when the panel is in _UIList. A panel
    /// outside the list, such as a UI_CHAT panel made by OpenUI, is left as is. With UnloadPrefab
    /// the prefab entry is removed too, and GetUIInstantiate logs a missing prefab for that number
    /// until it is added again.
    /// </summary>
    public void ReleaseUI<T>(int uiNumber, ref T ui, bool UnloadPrefab) where T : UIBase
    {
        if (ui == null)
        {
            return;
        }

        if (false == _UIList.Contains(ui))
        {
            return;
        }

        _UIList.Remove(ui);

        GameObject.Destroy(ui.gameObject);

        ui = null;

        if (UnloadPrefab && _UIPrefabList.ContainsKey(uiNumber))
        {
            _UIPrefabList[uiNumber] = null;
            _UIPrefabList.Remove(uiNumber);
        }
    }

    /// <summary>
    /// The numbers that mission, battle and event code of another version uses for a screen this version
    /// has: 81 the challenge's reward choice (UI_Challenge), 84 and 85 the Trojan team's generals
    /// and troops (UI_General, UI_Troop; RUIType), 90 the boss's prize box (UI_Fudai), 91
    /// the mail tooltip (UI_MessageBox's SetupTipS), 92 the battle's top, closed as the mission
    /// field opens (UI_BattleInfo), 93 the guild hall, closed as the guild story's field opens
    /// (UI_GuildInfo), 100 the replay's count (UI_ReplayCount, after its SetCountData), 104 the
    /// battle's loading screen (UI_Loading), 106 the visited player's info, closed as a battle's
    /// city opens (UI_BackHome). Any other number is its own.
    /// </summary>
    private static int ScreenNumber(int UINumber)
    {
        switch (UINumber) {
            case 81: return (int)UI_NUM.UI_CHALLENGE;
            case 84: return (int)UI_NUM.UI_GENERAL;
            case 85: return (int)UI_NUM.UI_TROOP;
            case 90: return (int)UI_NUM.UI_FUDAI;
            case 91: return (int)UI_NUM.UI_MESSAGE_BOX;
            case 92: return (int)UI_NUM.UI_BATTLE_INFO;
            case 93: return (int)UI_NUM.UI_ALLIANCE;
            case 100: return (int)UI_NUM.UI_REPLAY_COUNT;
            case 104: return (int)UI_NUM.UI_LOADING;
            case 106: return (int)UI_NUM.UI_BACKHOME;
            default: return UINumber;
        }
    }

    /// <summary>
    /// Maps the number through ScreenNumber, updates CurOpenUI_ID as for a close, then closes the
    /// matching panel if it exists. Numbers with no case are logged; a panel that was never created
    /// is skipped without a log.
    /// </summary>
    public void CloseGameUI(int UINumber) {
        UINumber = ScreenNumber(UINumber);
        // Runs before the close, so CurOpenUI_ID already names the remaining screen by the time
        // the panel's close starts.
        ReSetCurOpenUI(UINumber, false);

        switch ((UI_NUM)UINumber) {
            case UI_NUM.UI_LOADING:
                if (UILoading != null)
                {
                    this.CloseUI<UI_Loading>(UINumber, ref UILoading);
                }
                break;
            case UI_NUM.UI_MAIN:
                if (UIMain != null)
                {
                    this.CloseUI<UI_Main>(UINumber, ref UIMain);
                }
                break;
            case UI_NUM.UI_MENU_LIST:
                if (UIMenuList != null)
                {
                    this.CloseUI<UI_MenuList>(UINumber, ref UIMenuList);
                }
                break;
            case UI_NUM.UI_HINT:
                if (UIHint != null)
                {
                    this.CloseUI<UI_Hint>(UINumber, ref UIHint);
                }
                break;
            case UI_NUM.UI_BATTLE_TIME:
                if (UIBattleTime != null)
                {
                    this.CloseUI<UI_BattleTime>(UINumber, ref UIBattleTime);
                }
                break;
            case UI_NUM.UI_BATTLE_MESSAGE:
                if (UIBattleMessage != null)
                {
                    this.CloseUI<UI_BattleMessage>(UINumber, ref UIBattleMessage);
                }
                break;
            case UI_NUM.UI_END_BUILDING:
                if (UIEndBuilding != null)
                {
                    this.CloseUI<UI_EndBuilding>(UINumber, ref UIEndBuilding);
                }
                break;
            case UI_NUM.UI_BATTLE_COUNT:
                if (UIBattleCount != null)
                {
                    this.CloseUI<UI_BattleCount>(UINumber, ref UIBattleCount);
                }
                break;
            case UI_NUM.UI_LOADING_CIRCLE:
                if (UILoadingCircle != null)
                {
                    this.CloseUI<UI_LoadingCircle>(UINumber, ref UILoadingCircle);
                }
                break;
            case UI_NUM.UI_MISSION_DETAIL:
                if (UIMissionDetail != null)
                {
                    this.CloseUI<UI_MissionDetail>(UINumber, ref UIMissionDetail);
                }
                break;
            case UI_NUM.UI_PlayerInventory:
                if (UIPlayerInventory != null)
                {
                    this.CloseUI<UI_PlayerInventory>(UINumber, ref UIPlayerInventory);
                }
                break;
            case UI_NUM.UI_ONLINESTORE:
                if (UIOnlineStore != null)
                {
                    this.CloseUI<UI_OnlineStore>(UINumber, ref UIOnlineStore);
                }
                break;
            case UI_NUM.UI_MESSAGE_BOX:
                if (UIMessageBox != null)
                {
                    this.CloseUI<UI_MessageBox>(UINumber, ref UIMessageBox);
                }
                break;
            case UI_NUM.UI_ACHIEVEMENT:
                if (UIAchievement != null)
                {
                    this.CloseUI<UI_Achievement>(UINumber, ref UIAchievement);
                }
                break;
            case UI_NUM.UI_CONNECTING:
                if (UIConnecting != null)
                {
                    this.CloseUI<UI_Connecting>(UINumber, ref UIConnecting);
                }
                break;
            case UI_NUM.UI_SHADOW:
                if (UIShadow != null)
                {
                    this.CloseUI<UI_Shadow>(UINumber, ref UIShadow);
                }
                break;
            case UI_NUM.UI_TROOP:
                if (UITroop != null)
                {
                    this.CloseUI<UI_Troop>(UINumber, ref UITroop);
                }
                break;
            case UI_NUM.UI_MAILBOX:
                if (UIMailBox != null)
                {
                    this.CloseUI<UI_MailBox>(UINumber, ref UIMailBox);
                }
                break;
            case UI_NUM.UI_MAILSHOP:
                if (UIMailShop != null)
                {
                    this.CloseUI<UI_MailShop>(UINumber, ref UIMailShop);
                }
                break;
            case UI_NUM.UI_BATTLE_SELECT:
                if (UIBattleSelect != null)
                {
                    this.CloseUI<UI_BattleSelect>(UINumber, ref UIBattleSelect);
                }
                break;
            case UI_NUM.UI_TECHNOLOGY:
                if (UITechnology != null)
                {
                    this.CloseUI<UI_Technology>(UINumber, ref UITechnology);
                }
                break;
            case UI_NUM.UI_LVUP_DETAIL:
                if (UILvupDetail != null)
                {
                    this.CloseUI<UI_LvupDetail>(UINumber, ref UILvupDetail);
                }
                break;
            case UI_NUM.UI_BATTLE_INFO:
                if (UIBattleInfo != null)
                {
                    this.CloseUI<UI_BattleInfo>(UINumber, ref UIBattleInfo);
                }
                break;
            case UI_NUM.UI_COMBO:
                if (UICombo != null)
                {
                    this.CloseUI<UI_Combo>(UINumber, ref UICombo);
                }
                break;
            case UI_NUM.UI_BEIGINER:
                if (UIBeginer != null)
                {
                    this.CloseUI<UI_Beginer>(UINumber, ref UIBeginer);
                }
                break;
            case UI_NUM.UI_OPTION:
                if (UIOption != null)
                {
                    this.CloseUI<UI_Option>(UINumber, ref UIOption);
                }
                break;
            case UI_NUM.UI_RANK:
                if (UIRank != null)
                {
                    this.CloseUI<UI_Rank>(UINumber, ref UIRank);
                }
                break;
            case UI_NUM.UI_BACKHOME:
                if (UIBackHome != null)
                {
                    this.CloseUI<UI_BackHome>(UINumber, ref UIBackHome);
                }
                break;
            case UI_NUM.UI_FTP:
                if (UIFTP != null)
                {
                    this.CloseUI<UI_FTP>(UINumber, ref UIFTP);
                }
                break;
            case UI_NUM.UI_BATTLE_MUTUAL:
                if (UIBattleMutual != null)
                {
                    this.CloseUI<UI_BattleMutual>(UINumber, ref UIBattleMutual);
                }
                break;
            case UI_NUM.UI_ACHIEVEMENT_MESSAGE:
                if (UIAchievementMessage != null)
                {
                    this.CloseUI<UI_AchievementMessage>(UINumber, ref UIAchievementMessage);
                }
                break;
            case UI_NUM.UI_PVP_LOSE_MESSAGE:
                if (UIPvPLoseMessage != null)
                {
                    this.CloseUI<UI_PvP_LoseMessage>(UINumber, ref UIPvPLoseMessage);
                }
                break;
            case UI_NUM.UI_REPLAY_COUNT:
                if (UIReplayCount != null)
                {
                    this.CloseUI<UI_ReplayCount>(UINumber, ref UIReplayCount);
                }
                break;
            case UI_NUM.UI_PLAY_AGAIN:
                if (UIPlayAgain != null)
                {
                    this.CloseUI<UI_PlayAgain>(UINumber, ref UIPlayAgain);
                }
                break;
            case UI_NUM.UI_Build_OK_Message:
                if (UIBuildOkMessage != null)
                {
                    this.CloseUI<UI_Build_OK_Message>(UINumber, ref UIBuildOkMessage);
                }
                break;
            case UI_NUM.UI_EVENT_MENU:
                if (UIEventMenu != null)
                {
                    this.CloseUI<UI_EventMenu>(UINumber, ref UIEventMenu);
                }
                break;
            case UI_NUM.UI_EventRank:
                if (UIEventRank != null)
                {
                    this.CloseUI<UI_EventRank>(UINumber, ref UIEventRank);
                }
                break;
            case UI_NUM.UI_FUDAI:
                if (UIFudai != null)
                {
                    this.CloseUI<UI_Fudai>(UINumber, ref UIFudai);
                }
                break;
            case UI_NUM.UI_STRENGTHEN:
                if (UIStrengthen != null)
                {
                    this.CloseUI<UI_Strengthen>(UINumber, ref UIStrengthen);
                }
                break;
            case UI_NUM.UI_OSTORE_FEEDBACK:
                if (UIOStoreFeedback != null)
                {
                    this.CloseUI<UI_OStore_Feedback>(UINumber, ref UIOStoreFeedback);
                }
                break;
            case UI_NUM.UI_STAFF:
                if (UIStaff != null)
                {
                    this.CloseUI<UI_Staff>(UINumber, ref UIStaff);
                }
                break;
            case UI_NUM.UI_TAPJOY:
                if (UITapJoy != null)
                {
                    this.CloseUI<UI_TapJoy>(UINumber, ref UITapJoy);
                }
                break;
            case UI_NUM.UI_PAYMENT:
                if (UIPayment != null)
                {
                    this.CloseUI<UI_Payment>(UINumber, ref UIPayment);
                }
                break;
            case UI_NUM.UI_INVITE:
                if (UIInvite != null)
                {
                    this.CloseUI<UI_Invite>(UINumber, ref UIInvite);
                }
                break;
            case UI_NUM.UI_LIMIT_TREASURE_TIME:
                if (UILimitTreasureTime != null)
                {
                    this.CloseUI<UI_LimitTreasureTime>(UINumber, ref UILimitTreasureTime);
                }
                break;
            case UI_NUM.UI_RETRIEVE:
                if (UIRetrieve != null)
                {
                    this.CloseUI<UI_Retrieve>(UINumber, ref UIRetrieve);
                }
                break;
            case UI_NUM.UI_WEBVIEW:
                if (UIWebview != null)
                {
                    this.CloseUI<UI_Webview>(UINumber, ref UIWebview);
                }
                break;
            case UI_NUM.UI_WEBVIEWBACK:
                if (UIWebviewBack != null)
                {
                    this.CloseUI<UI_WebviewBack>(UINumber, ref UIWebviewBack);
                }
                break;
            case UI_NUM.UI_MYCARD_STORE:
                if (UIMyCardStore != null)
                {
                    this.CloseUI<UI_MyCardStore>(UINumber, ref UIMyCardStore);
                }
                break;
            case UI_NUM.UI_CHALLENGE:
                if (UIChallenge != null)
                {
                    this.CloseUI<UI_Challenge>(UINumber, ref UIChallenge);
                }
                break;
            case UI_NUM.UI_HEROCOIN:
                if (UIHeroCoin != null)
                {
                    this.CloseUI<UI_HeroCoin>(UINumber, ref UIHeroCoin);
                }
                break;
            case UI_NUM.UI_HEROCOINBATTLE:
                if (UIHeroCoinBattle != null)
                {
                    this.CloseUI<UI_HeroCoinBattle>(UINumber, ref UIHeroCoinBattle);
                }
                break;
            case UI_NUM.UI_FOUND_TREASURE:
                if (UIFoundTreasure != null)
                {
                    this.CloseUI<UI_FoundTreasure>(UINumber, ref UIFoundTreasure);
                }
                break;
            case UI_NUM.UI_EXPLORE:
                if (UIExplore != null)
                {
                    this.CloseUI<UI_Explore>(UINumber, ref UIExplore);
                }
                break;
            case UI_NUM.UI_TASK:
                if (UITask != null)
                {
                    this.CloseUI<UI_Task>(UINumber, ref UITask);
                }
                break;
            case UI_NUM.UI_ALLIANCE:
                if (UIGuildInfo != null)
                {
                    this.CloseUI<UI_GuildInfo>(UINumber, ref UIGuildInfo);
                }
                break;
            case UI_NUM.UI_EQUIPMENT:
                if (UIEquipment != null)
                {
                    this.CloseUI<UI_Equipment>(UINumber, ref UIEquipment);
                }
                break;
            case UI_NUM.UI_COMMUNITY:
                if (UICommunity != null)
                {
                    this.CloseUI<UI_Community>(UINumber, ref UICommunity);
                }
                break;
            case UI_NUM.UI_MERGE:
                if (UIMerge != null)
                {
                    this.CloseUI<UI_Merge>(UINumber, ref UIMerge);
                }
                break;
            case UI_NUM.UI_BATTLE_FINISH_HINT:
                if (UIBattleFinishHint != null)
                {
                    this.CloseUI<UI_BattleFinishHint>(UINumber, ref UIBattleFinishHint);
                }
                break;
            case UI_NUM.UI_KAKAO:
                if (UIKakao != null)
                {
                    this.CloseUI<UI_Kakao>(UINumber, ref UIKakao);
                }
                break;
            case UI_NUM.UI_OTHER_BTN_PANEL:
                if (UIOtherBtnPanel != null)
                {
                    this.CloseUI<UI_OtherBtnPanel>(UINumber, ref UIOtherBtnPanel);
                }
                break;
            case UI_NUM.UI_POLICY:
                if (UIPolicy != null)
                {
                    this.CloseUI<UI_Policy>(UINumber, ref UIPolicy);
                }
                break;
            case UI_NUM.UI_UNIT_INFO:
                if (UIUnitInfo != null)
                {
                    this.CloseUI<UI_UnitInfo>(UINumber, ref UIUnitInfo);
                }
                break;
            case UI_NUM.UI_COUPON:
                if (UICoupon != null)
                {
                    this.CloseUI<UI_Coupon>(UINumber, ref UICoupon);
                }
                break;

			case UI_NUM.UI_CHAT:
				if (UIChat != null)
				{
					this.CloseUI<UI_Chat>(UINumber, ref UIChat);
				}
				break;

			case UI_NUM.UI_Mode:
				if (UIMode != null)
				{
					this.CloseUI<UI_Mode>(UINumber, ref UIMode);
				}
				break;
			
			case UI_NUM.UI_HELPER:
				if (UIHelper != null)
				{
					this.CloseUI<UI_Helper>(UINumber, ref UIHelper);
				}
				break;
				
			case UI_NUM.UI_DSKILL:
				if (UIDSkill != null)
				{
					this.CloseUI<UI_DSkill>(UINumber, ref UIDSkill);
				}
				break;
		
			case UI_NUM.UI_ALLIANCESTORY :
				if(UIGuildStory != null)
				{
					this.CloseUI<UI_GuildStory>(UINumber, ref UIGuildStory);
				}
				break;
		
			case UI_NUM.UI_GENERAL_DEFEND:	
				if(UIGeneralDefend != null)
				{
					this.CloseUI<UI_GeneralDefend>(UINumber, ref UIGeneralDefend);
				}
				break;
		
			case UI_NUM.UI_RECOVERTROOP:
				if(UIRecoverTroop != null)
				{
					this.CloseUI<UI_RecoverTroop>(UINumber, ref UIRecoverTroop);
				}
				break;
		
			case UI_NUM.UI_GENERAL:	
				if(UIGeneral != null)
				{
					this.CloseUI<UI_General>(UINumber, ref UIGeneral);
				}
				break;
		
			case UI_NUM.UI_GENERAL_COMMON:
				if(UIGeneralCommon != null)
				{
					this.CloseUI<UI_GeneralCommon>(UINumber, ref UIGeneralCommon);
				}
				break;
		
			case UI_NUM.UI_PaidGift:
				if(UIPaidGift != null)
				{
					this.CloseUI<UI_PaidGift>(UINumber, ref UIPaidGift);
				}
				break;
		
			case UI_NUM.UI_GENERAL_DETAIL:
				if(UIGeneralDetail != null)
				{
					this.CloseUI<UI_GeneralDetail>(UINumber, ref UIGeneralDetail);
				}
				break;
		
			case UI_NUM.UI_SWITCH_LOGIN:
				if(UISwitchLogin != null)
				{
					this.CloseUI<UI_SwitchLogin>(UINumber, ref UISwitchLogin);
				}
				break;
		
			case UI_NUM.UI_EVENT_SHOP:
				if(UIEventShop != null)
				{
					this.CloseUI<UI_EventShop>(UINumber, ref UIEventShop);
				}
				break;

			case UI_NUM.UI_SKILL_LAUNCH:
				if(UISkillLaunch != null)
				{
					this.CloseUI<UI_SkillLaunch>(UINumber, ref UISkillLaunch);
				}	
				break;
            default:
                UnityEngine.Debug.LogError("CloseGameUI 無介面編號: " + UINumber);
                break;

        }
    }
	
	/// <summary>
	/// Maps the number through ScreenNumber, optionally clears the animation queue, and marks the
	/// screen current. It then creates or opens the panel under its anchor. InOrder decides whether
	/// an animated open takes the focus and pushes the previously focused panel aside; false opens
	/// it over the others with no bookkeeping.
	/// </summary>
	public void ShowGameUI( int UINumber, bool InOrder = true, bool ResetOrder = false )
	{
		UINumber = ScreenNumber(UINumber);
		// ResetOrder drops the focus, the waiting panel and the stack before this open, so the new
		// panel takes the focus at once.
		if(ResetOrder){
			this.ResetUIAniamtion();
		}
		this.ReSetCurOpenUI(UINumber, true);

        // Stored before the switch, because OpenAnimationUI, and any close it starts, read this
        // value.
        this.UIAnimationInOrder = InOrder;

        switch ((UI_NUM)UINumber) {
            case UI_NUM.UI_LOADING:
                this.OpenUI<UI_Loading>(UINumber, UI_Anchor.Center, ref this.UILoading);
                break;
            case UI_NUM.UI_MAIN:
                this.OpenUI<UI_Main>(UINumber, UI_Anchor.TopLeft, ref this.UIMain);
                break;
            case UI_NUM.UI_MENU_LIST:
                this.OpenUI<UI_MenuList>(UINumber, UI_Anchor.Right, ref this.UIMenuList);
                break;
            case UI_NUM.UI_HINT:
                this.OpenUI<UI_Hint>(UINumber, UI_Anchor.Bottom, ref this.UIHint);
                break;
            case UI_NUM.UI_BATTLE_TIME:
                this.OpenUI<UI_BattleTime>(UINumber, UI_Anchor.Top, ref this.UIBattleTime);
                break;
            case UI_NUM.UI_BATTLE_MESSAGE:
                this.OpenUI<UI_BattleMessage>(UINumber, UI_Anchor.Center, ref this.UIBattleMessage);
                break;
            case UI_NUM.UI_END_BUILDING:
                this.OpenUI<UI_EndBuilding>(UINumber, UI_Anchor.BottomLef, ref this.UIEndBuilding);
                break;
            case UI_NUM.UI_BATTLE_COUNT:
                this.OpenUI<UI_BattleCount>(UINumber, UI_Anchor.Center, ref this.UIBattleCount);
                break;
            case UI_NUM.UI_LOADING_CIRCLE:
                this.OpenUI<UI_LoadingCircle>(UINumber, UI_Anchor.Center, ref this.UILoadingCircle);
                break;
            case UI_NUM.UI_MISSION_DETAIL:
                this.OpenUI<UI_MissionDetail>(UINumber, UI_Anchor.Center, ref this.UIMissionDetail);
                break;
            case UI_NUM.UI_PlayerInventory:
                this.OpenUI<UI_PlayerInventory>(UINumber, UI_Anchor.Center, ref this.UIPlayerInventory);
                break;
            case UI_NUM.UI_ONLINESTORE:
                this.OpenUI<UI_OnlineStore>(UINumber, UI_Anchor.Center, ref this.UIOnlineStore);
                break;
            case UI_NUM.UI_MESSAGE_BOX:
                this.OpenUI<UI_MessageBox>(UINumber, UI_Anchor.Center, ref this.UIMessageBox);
                break;
            case UI_NUM.UI_ACHIEVEMENT:
                this.OpenUI<UI_Achievement>(UINumber, UI_Anchor.Center, ref this.UIAchievement);
                break;
            case UI_NUM.UI_CONNECTING:
                this.OpenUI<UI_Connecting>(UINumber, UI_Anchor.Center, ref this.UIConnecting);
                break;
            case UI_NUM.UI_SHADOW:
                this.OpenUI<UI_Shadow>(UINumber, UI_Anchor.Center, ref this.UIShadow);
                break;
            case UI_NUM.UI_TROOP:
                this.OpenUI<UI_Troop>(UINumber, UI_Anchor.Center, ref this.UITroop);
                break;
            case UI_NUM.UI_MAILBOX:
                this.OpenUI<UI_MailBox>(UINumber, UI_Anchor.Center, ref this.UIMailBox);
                break;
            case UI_NUM.UI_MAILSHOP:
                this.OpenUI<UI_MailShop>(UINumber, UI_Anchor.BottomLef, ref this.UIMailShop);
                break;
            case UI_NUM.UI_BATTLE_SELECT:
                this.OpenUI<UI_BattleSelect>(UINumber, UI_Anchor.BottomRight, ref this.UIBattleSelect);
                break;
            case UI_NUM.UI_TECHNOLOGY:
                this.OpenUI<UI_Technology>(UINumber, UI_Anchor.Center, ref this.UITechnology);
                break;
            case UI_NUM.UI_LVUP_DETAIL:
                this.OpenUI<UI_LvupDetail>(UINumber, UI_Anchor.Center, ref this.UILvupDetail);
                break;
            case UI_NUM.UI_BATTLE_INFO:
                this.OpenUI<UI_BattleInfo>(UINumber, UI_Anchor.Left, ref this.UIBattleInfo);
                break;
            case UI_NUM.UI_COMBO:
                this.OpenUI<UI_Combo>(UINumber, UI_Anchor.Left, ref this.UICombo);
                break;
            case UI_NUM.UI_BEIGINER:
                this.OpenUI<UI_Beginer>(UINumber, UI_Anchor.Center, ref this.UIBeginer);
                break;
            case UI_NUM.UI_OPTION:
                this.OpenUI<UI_Option>(UINumber, UI_Anchor.Center, ref this.UIOption);
                break;
            case UI_NUM.UI_RANK:
                this.OpenUI<UI_Rank>(UINumber, UI_Anchor.Center, ref this.UIRank);
                break;
            case UI_NUM.UI_BACKHOME:
                this.OpenUI<UI_BackHome>(UINumber, UI_Anchor.Left, ref this.UIBackHome);
                break;
            case UI_NUM.UI_FTP:
                this.OpenUI<UI_FTP>(UINumber, UI_Anchor.Center, ref this.UIFTP);
                break;
            case UI_NUM.UI_BATTLE_MUTUAL:
                this.OpenUI<UI_BattleMutual>(UINumber, UI_Anchor.TopLeft_OneFifth, ref this.UIBattleMutual);
                break;
            case UI_NUM.UI_ACHIEVEMENT_MESSAGE:
                this.OpenUI<UI_AchievementMessage>(UINumber, UI_Anchor.Center, ref this.UIAchievementMessage);
                break;
            case UI_NUM.UI_PVP_LOSE_MESSAGE:
                this.OpenUI<UI_PvP_LoseMessage>(UINumber, UI_Anchor.Center, ref this.UIPvPLoseMessage);
                break;
            case UI_NUM.UI_REPLAY_COUNT:
                this.OpenUI<UI_ReplayCount>(UINumber, UI_Anchor.Center, ref this.UIReplayCount);
                break;
            case UI_NUM.UI_PLAY_AGAIN:
                this.OpenUI<UI_PlayAgain>(UINumber, UI_Anchor.BottomRight, ref this.UIPlayAgain);
                break;
            case UI_NUM.UI_Build_OK_Message:
                this.OpenUI<UI_Build_OK_Message>(UINumber, UI_Anchor.Center, ref this.UIBuildOkMessage);
                break;
            case UI_NUM.UI_EVENT_MENU:
                this.OpenUI<UI_EventMenu>(UINumber, UI_Anchor.Center, ref this.UIEventMenu);
                break;
            case UI_NUM.UI_EventRank:
                this.OpenUI<UI_EventRank>(UINumber, UI_Anchor.Center, ref this.UIEventRank);
                break;
            case UI_NUM.UI_FUDAI:
                this.OpenUI<UI_Fudai>(UINumber, UI_Anchor.Center, ref this.UIFudai);
                break;
            case UI_NUM.UI_STRENGTHEN:
                this.OpenUI<UI_Strengthen>(UINumber, UI_Anchor.Center, ref this.UIStrengthen);
                break;
            case UI_NUM.UI_OSTORE_FEEDBACK:
                this.OpenUI<UI_OStore_Feedback>(UINumber, UI_Anchor.Center, ref this.UIOStoreFeedback);
                break;
            case UI_NUM.UI_STAFF:
                this.OpenUI<UI_Staff>(UINumber, UI_Anchor.Center, ref this.UIStaff);
                break;
            case UI_NUM.UI_TAPJOY:
                this.OpenUI<UI_TapJoy>(UINumber, UI_Anchor.Center, ref this.UITapJoy);
                break;
            case UI_NUM.UI_INVITE:
                this.OpenUI<UI_Invite>(UINumber, UI_Anchor.Center, ref this.UIInvite);
                break;
            case UI_NUM.UI_PAYMENT:
                this.OpenUI<UI_Payment>(UINumber, UI_Anchor.Center, ref this.UIPayment);
                break;
            case UI_NUM.UI_LIMIT_TREASURE_TIME:
                this.OpenUI<UI_LimitTreasureTime>(UINumber, UI_Anchor.BottomLef, ref this.UILimitTreasureTime);
                break;
            case UI_NUM.UI_RETRIEVE:
                this.OpenUI<UI_Retrieve>(UINumber, UI_Anchor.Center, ref this.UIRetrieve);
                break;
            case UI_NUM.UI_WEBVIEW:
                this.OpenUI<UI_Webview>(UINumber, UI_Anchor.Top, ref this.UIWebview);
                break;
            case UI_NUM.UI_WEBVIEWBACK:
                this.OpenUI<UI_WebviewBack>(UINumber, UI_Anchor.TopRight, ref this.UIWebviewBack);
                break;
            case UI_NUM.UI_MYCARD_STORE:
                this.OpenUI<UI_MyCardStore>(UINumber, UI_Anchor.Center, ref this.UIMyCardStore);
                break;
            case UI_NUM.UI_CHALLENGE:
                this.OpenUI<UI_Challenge>(UINumber, UI_Anchor.Center, ref this.UIChallenge);
                break;
            case UI_NUM.UI_HEROCOIN:
                this.OpenUI<UI_HeroCoin>(UINumber, UI_Anchor.Center, ref this.UIHeroCoin);
                break;
            case UI_NUM.UI_HEROCOINBATTLE:
                this.OpenUI<UI_HeroCoinBattle>(UINumber, UI_Anchor.Center, ref this.UIHeroCoinBattle);
                break;
            case UI_NUM.UI_FOUND_TREASURE:
                this.OpenUI<UI_FoundTreasure>(UINumber, UI_Anchor.Center, ref this.UIFoundTreasure);
                break;
            case UI_NUM.UI_EXPLORE:
                this.OpenUI<UI_Explore>(UINumber, UI_Anchor.Center, ref this.UIExplore);
                break;
            case UI_NUM.UI_TASK:
                this.OpenUI<UI_Task>(UINumber, UI_Anchor.Center, ref this.UITask);
                break;
            case UI_NUM.UI_ALLIANCE:
                this.OpenUI<UI_GuildInfo>(UINumber, UI_Anchor.Center, ref this.UIGuildInfo);
                break;
            case UI_NUM.UI_EQUIPMENT:
                this.OpenUI<UI_Equipment>(UINumber, UI_Anchor.Center, ref this.UIEquipment);
                break;
            case UI_NUM.UI_COMMUNITY:
                this.OpenUI<UI_Community>(UINumber, UI_Anchor.Center, ref this.UICommunity);
                break;
            case UI_NUM.UI_MERGE:
                this.OpenUI<UI_Merge>(UINumber, UI_Anchor.Center, ref this.UIMerge);
                break;
            case UI_NUM.UI_BATTLE_FINISH_HINT:
                this.OpenUI<UI_BattleFinishHint>(UINumber, UI_Anchor.Center, ref this.UIBattleFinishHint);
                break;
            case UI_NUM.UI_KAKAO:
                this.OpenUI<UI_Kakao>(UINumber, UI_Anchor.Center, ref this.UIKakao);
                break;
            case UI_NUM.UI_OTHER_BTN_PANEL:
                this.OpenUI<UI_OtherBtnPanel>(UINumber, UI_Anchor.Center, ref this.UIOtherBtnPanel);
                break;
            case UI_NUM.UI_POLICY:
                this.OpenUI<UI_Policy>(UINumber, UI_Anchor.Center, ref this.UIPolicy);
                break;
            case UI_NUM.UI_UNIT_INFO:
                this.OpenUI<UI_UnitInfo>(UINumber, UI_Anchor.Center, ref this.UIUnitInfo);
                break;
            case UI_NUM.UI_COUPON:
                this.OpenUI<UI_Coupon>(UINumber, UI_Anchor.Center, ref this.UICoupon);
                break;
			case UI_NUM.UI_CHAT:
				this.OpenUI<UI_Chat>(UINumber, UI_Anchor.Left, ref this.UIChat);
				break;

			case UI_NUM.UI_Mode:
				this.OpenUI<UI_Mode>(UINumber, UI_Anchor.TopLeft, ref this.UIMode);
				break;
			
			case UI_NUM.UI_HELPER:
				this.OpenUI<UI_Helper>(UINumber, UI_Anchor.Center, ref this.UIHelper);
				break;
				
			case UI_NUM.UI_DSKILL:
				this.OpenUI<UI_DSkill>(UINumber, UI_Anchor.Center, ref this.UIDSkill);
				break;
				
			case UI_NUM.UI_ALLIANCESTORY:
				this.OpenUI<UI_GuildStory>(UINumber, UI_Anchor.Center, ref this.UIGuildStory);
				break;
				
			case UI_NUM.UI_GENERAL_DEFEND:
				this.OpenUI<UI_GeneralDefend>(UINumber, UI_Anchor.Center, ref this.UIGeneralDefend);
				break;
				
			case UI_NUM.UI_RECOVERTROOP:
				this.OpenUI<UI_RecoverTroop>(UINumber, UI_Anchor.Center, ref this.UIRecoverTroop);
				break;
				
			case UI_NUM.UI_GENERAL:
				this.OpenUI<UI_General>(UINumber, UI_Anchor.Center, ref this.UIGeneral);
				break;
				
			case UI_NUM.UI_GENERAL_COMMON:
				this.OpenUI<UI_GeneralCommon>(UINumber, UI_Anchor.Center, ref this.UIGeneralCommon);
				break;
				
			case UI_NUM.UI_PaidGift:
				this.OpenUI<UI_PaidGift>(UINumber, UI_Anchor.Center, ref this.UIPaidGift);
				break;
				
			case UI_NUM.UI_GENERAL_DETAIL:
				this.OpenUI<UI_GeneralDetail>(UINumber, UI_Anchor.Center, ref this.UIGeneralDetail);
				break;
				
			case UI_NUM.UI_SWITCH_LOGIN:
				this.OpenUI<UI_SwitchLogin>(UINumber, UI_Anchor.Center, ref this.UISwitchLogin);
				break;
				
			case UI_NUM.UI_EVENT_SHOP:
				this.OpenUI<UI_EventShop>(UINumber, UI_Anchor.Center, ref this.UIEventShop);
				break;

			case UI_NUM.UI_SKILL_LAUNCH:
				this.OpenUI<UI_SkillLaunch>(UINumber, UI_Anchor.Bottom, ref this.UISkillLaunch);
				break;
			
            default:
                UnityEngine.Debug.LogError("ShowGameUI 無介面編號: " + UINumber);
                break;
        }

		// After each show, the web view panels are moved back to their fixed positions.
		if (Main.UIManager.UIWebview != null) {
			Main.UIManager.UIWebview.gameObject.transform.localPosition = Main.UIManager.UIWebview.OBJ_WEBVIEW_POS;
		}
		
		if (Main.UIManager.UIWebviewBack != null) {
			Main.UIManager.UIWebviewBack.gameObject.transform.localPosition = Main.UIManager.UIWebviewBack.OBJ_WEBVIEW_CLOSE_POS;
		}		
    }
	
	
	
	/// <summary>
	/// 關閉所有UI 要把一些需要留著的號碼排除
	/// </summary>
	public void CloseCenterUI(){
		// PlayerID is set to 0 and the current screen to UI_MAIN before any close runs.
		Main.SaveData.PlayerID = 0;
		CurOpenUI_ID = (int)UI_NUM.UI_MAIN;
		// Walks the numbers from the last load. Atlas and font numbers, the loading screen and the
		// shadow are skipped. Each other number goes to CloseGameUI, which skips panels never
		// created. A number loaded twice is closed twice.
		for( int i = 0; i < _UINumberLists.Count; i++ ){				
			switch( ( int )( _UINumberLists[i] ) ){
			case -6:
			case -5:
			case -4:
			case -3:
			case -2:
			case -1:
			case (int)UI_NUM.UI_LOADING:	
			case (int)UI_NUM.UI_SHADOW:	
				continue;
			default: 
				break;	
			}		
			if(_UINumberLists[i] != 0){
				CloseGameUI(_UINumberLists[i]);
			}		
		}
	}
	
	/// <summary>
	/// Handles the end of an open or close animation on the shared player, whose finish call is set
	/// to go to Main's GameObject under this name. It then moves the queue on: it opens the waiting
	/// panel, or reopens the last pushed-aside one.
	/// </summary>
	public void WhenAnimationFinish()
    {
        if (this.CurrentAnimationUI == null)
        {
            return;
        }

        // The panel is told first, so it can settle its own open or closed state before the queue
        // moves on.
        this.CurrentAnimationUI.WhenAnimationFinish(this.AnimationUIStatus);

        // An out-of-order close ends here and restores in-order mode, without popping the stack or
        // opening the waiting panel.
        if (this.UIAnimationInOrder == false && this.AnimationUIStatus == UIBase.UI_AnimationStatus.Close)
        {
            this.UIAnimationInOrder = true;
            return;
        }

        // Outside the Main and Field game states the queue is cleared instead of continued.
        if (Main.GameStatus != EGameStatus.Main && Main.GameStatus != EGameStatus.Field)
        {
            this.ResetUIAniamtion();
            return;
        }

        // Focus and wait both at 0 means an in-order close has just ended with nothing queued, so
        // the most recently pushed-aside panel is shown again, in order.
        if (CurrentAnimationFocusUINum == 0 && WaitForOpenUINum == 0)
        {
            if (AnimationUIOpenStack.Count == 0)
            {
                return;
            }

            int U_NUM = AnimationUIOpenStack.Pop();

			// UI_OTHER_BTN_PANEL is popped but not reopened.
			if(U_NUM == (int)UI_NUM.UI_OTHER_BTN_PANEL)
				return;

            ShowGameUI(U_NUM, true, false);
        }
        else
        {
            // A panel holds the focus and nothing waits, which means an open has just ended, so
            // there is nothing to do.
            if (WaitForOpenUINum == 0)
            {
                return;
            }
            // The focused panel's close has ended and cleared the focus, so the waiting panel
            // opens and takes the focus.
            ShowGameUI(WaitForOpenUINum, true, false);
            WaitForOpenUINum = 0;
        }
    }

    /// <summary>
    /// Number of the panel queued to open after the focused one closes, or 0 if none is queued.
    /// </summary>
    public int GetNextAnimationUINumber()
    {
        return WaitForOpenUINum;
    }

    /// <summary>
    /// Screens in this list open and close through the shared animation player and the focus queue;
    /// all others open and close at once.
    /// </summary>
    private bool IsAnimationUI(int uiNumber)
    {
        switch ((UI_NUM)uiNumber) {
            case UI_NUM.UI_PlayerInventory:
            case UI_NUM.UI_ONLINESTORE:
            case UI_NUM.UI_ACHIEVEMENT:
            case UI_NUM.UI_TROOP:
            case UI_NUM.UI_MAILBOX:
            case UI_NUM.UI_TECHNOLOGY:	
			case UI_NUM.UI_LVUP_DETAIL:
			case UI_NUM.UI_OPTION:
			case UI_NUM.UI_RANK:
			case UI_NUM.UI_FUDAI:
			case UI_NUM.UI_STAFF:
			case UI_NUM.UI_EVENT_MENU:
			case UI_NUM.UI_STRENGTHEN:
			case UI_NUM.UI_INVITE:
			case UI_NUM.UI_HEROCOIN:
			case UI_NUM.UI_EXPLORE:
			case UI_NUM.UI_TASK:
			case UI_NUM.UI_ALLIANCE:
			case UI_NUM.UI_EQUIPMENT:
			case UI_NUM.UI_MERGE:
			case UI_NUM.UI_BATTLE_FINISH_HINT:
			case UI_NUM.UI_KAKAO:
			case UI_NUM.UI_OTHER_BTN_PANEL:
			case UI_NUM.UI_POLICY:
			case UI_NUM.UI_COUPON:
			case UI_NUM.UI_DSKILL:
			case UI_NUM.UI_RECOVERTROOP:
			case UI_NUM.UI_GENERAL:
			case UI_NUM.UI_GENERAL_COMMON:
			case UI_NUM.UI_SWITCH_LOGIN:
			case UI_NUM.UI_EVENT_SHOP:
                return true;
            default:
                return false;
        }
    }
        
    /// <summary>
    /// Adds the open clip if needed, then plays the open at once or queues it. Trace, in order,
    /// with UI_TROOP focused and UI_RANK requested: UI_TROOP is pushed, UI_RANK becomes the waiting
    /// panel, and UI_TROOP's close starts. When that close ends, WhenAnimationFinish shows UI_RANK,
    /// which takes the focus. When UI_RANK later closes with nothing waiting, UI_TROOP is popped
    /// and shown again.
    /// </summary>
    private void OpenAnimationUI<T>( int uiNumber, ref T ui ) where T : UIBase
    {
        Animation uiAnimation = ui.GetComponent<Animation>();
        if (uiAnimation == null)
        {
            uiAnimation = ui.AddComponent<Animation>();
            uiAnimation.AddClip(this.AnimationUIClip, this.AnimationUIClip.name);
        }

        // Without a player the panel simply opens, with no animation.
        if (this.UIAnimationPlayer == null)
        {
            ui.Open();
            return;
        }

        // Out of order: plays the open without taking the focus or touching the stack.
        if (this.UIAnimationInOrder == false)
        {
            this.UIAnimationPlayer.target = uiAnimation;
            this.CurrentAnimationUI = ui;
            this.AnimationUIStatus = UIBase.UI_AnimationStatus.Open;
            ui.Open(this.UIAnimationPlayer);
            return;
        }
        if (this.CurrentAnimationFocusUINum == 0)
        {
            this.CurrentAnimationFocusUINum = uiNumber;
            this.UIAnimationPlayer.target = uiAnimation;
            this.CurrentAnimationUI = ui;
            this.AnimationUIStatus = UIBase.UI_AnimationStatus.Open;            
            ui.Open(this.UIAnimationPlayer);
        }
        else
        {
            // The focused panel is pushed only once. The requested number is taken off the stack
            // so a later pop does not reopen it.
            if (AnimationUIOpenStack.Contains(this.CurrentAnimationFocusUINum) == false)
            {
                AnimationUIOpenStack.Push(this.CurrentAnimationFocusUINum);
            }
            this.Remove_uiNumber_In_AnimationUIOpenStack(uiNumber);
            this.WaitForOpenUINum = uiNumber;
            // This starts the focused panel's close. The requested panel is not opened yet:
            // WhenAnimationFinish opens it when the close ends.
            this.CloseGameUI(this.CurrentAnimationFocusUINum);            
        }            
    }

    /// <summary>
    /// Rebuilds the stack without uiNumber. The ToArray entries are pushed back from last to first,
    /// so the pop order of the remaining entries is kept.
    /// </summary>
    private void Remove_uiNumber_In_AnimationUIOpenStack(int uiNumber)
    {
        if (AnimationUIOpenStack.Contains(uiNumber))
        {
            int[] arr = AnimationUIOpenStack.ToArray();
            if (arr != null)
            {
                AnimationUIOpenStack.Clear();
                // Example: a pop order of 5, 7, 9 gives ToArray [5, 7, 9]. Removing 7 pushes 9 and
                // then 5, so the pop order becomes 5, 9.
                for (int i = arr.Length - 1; i >= 0; i--)
                {
                    if (arr[i] != uiNumber)
                    {
                        this.AnimationUIOpenStack.Push(arr[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// An in-order close clears the focus and makes this panel the one WhenAnimationFinish reports
    /// to; an out-of-order close leaves both as they were. The Close status and the player's target
    /// are set in either case before the panel closes through the player.
    /// </summary>
    private void CloseAnimationUI<T>( int uiNumber, ref T ui ) where T : UIBase
    {
        Animation uiAnimation = ui.GetComponent<Animation>();
        if (uiAnimation == null)
        {
            uiAnimation = ui.AddComponent<Animation>();
            uiAnimation.AddClip(this.AnimationUIClip, this.AnimationUIClip.name);
        }

        if (this.UIAnimationPlayer == null)
        {
            ui.Close();
            return;
        }
        if (this.UIAnimationInOrder)
        {
            this.CurrentAnimationFocusUINum = 0;
            this.CurrentAnimationUI = ui;
        }
        this.AnimationUIStatus = UIBase.UI_AnimationStatus.Close;
        this.UIAnimationPlayer.target = uiAnimation;
        ui.Close(this.UIAnimationPlayer);
    }

    /// <summary>
    /// True while an in-order animated panel holds the focus.
    /// </summary>
    public bool CheckAnimationUiOpened()
    {
        if (this.CurrentAnimationFocusUINum != 0)
        {            
            return true;
        }
        return false;
    }

    /// <summary>
    /// Decides whether OpenUI adds a new panel to _UIList. Only UI_CHAT is kept out, so a chat
    /// panel made by OpenUI is not z-sorted, focused, sent NotifyNowDiamond or released by
    /// ReleaseUI.
    /// </summary>
    private bool IsSortUI(int uiNumber)
    {
        switch ((UI_NUM)uiNumber)
        {
            case UI_NUM.UI_CHAT:
                return false;
        }
        return true;
    }

	
    /// <summary>
    /// Only UI_UNIT_INFO has per-call work. While it is open it refreshes, but if the replay count
    /// panel is also open, it is closed instead.
    /// </summary>
    private void UpdateUI(int UINumber)
    {
        switch ((UI_NUM)UINumber)
        {
            case UI_NUM.UI_UNIT_INFO:
                if (UIUnitInfo == null)
                {
                    return;
                }

                if (UIUnitInfo.Opened == false)
                {
                    return;
                }

                if (UIReplayCount != null && UIReplayCount.Opened == true)
                {
                    this.CloseGameUI(UINumber);
                    return;
                }
                this.UIUnitInfo.UpdateUI();
                break;
        }   
    }

    /// <summary>
    /// Calls NotifyNowDiamond on each open panel in _UIList. Closed panels and panels outside the
    /// list are skipped.
    /// </summary>
    public void NotifyDiamond()
    {
        for (int i = 0; i < _UIList.Count; i++)
        {
            if (_UIList[i].Opened)
            {
                _UIList[i].NotifyNowDiamond();
            }
        }
    }

    #endregion FrameBase

    #region IProgress Members

    /// <summary>
    /// Null before CountProgress and after CleanupProgressData.
    /// </summary>
    public ProgressData Progress {
        get {
            return _progressData;
        }
    }

    /// <summary>
    /// After this, CountProgress must run again before another load, because the loader writes to
    /// _progressData.
    /// </summary>
    public void CleanupProgressData()
    {
        _progressData = null;
    }

    #endregion

    /// <summary>
    /// Creates a panel whose prefab ships with the app (Resources "PreLoad/name") instead of in
    /// the UI bundles, so it can show before the download. The prefab is kept under the panel's
    /// number, so ShowGameUI, CloseGameUI and ReleaseUI treat the panel like any other. Does
    /// nothing while the panel exists.
    /// </summary>
    public void LoadPreLoadUI<T>(ref T ui, string uiName, UI_Anchor anchor) where T : UIBase
    {
        if (ui != null)
        {
            return;
        }

        // A name that GetUINumber does not know gives 0, and the prefab is then stored and created
        // under 0.
        int uiNumber = GetUINumber(uiName);
        // A prefab already in the table, from the bundles or an earlier call, is reused and
        // Resources is not read.
        if (!_UIPrefabList.ContainsKey(uiNumber))
        {
            UnityEngine.Object prefab = Resources.Load("PreLoad/" + uiName);
            if (prefab != null)
            {
                _UIPrefabList.Add(uiNumber, prefab);
            }
        }

        // If Resources had no such prefab, GetUIInstantiate logs the missing number and ui stays
        // null.
        GameObject go = GetUIInstantiate(uiNumber, anchor);
        if (go != null)
        {
            ui = go.AddComponent<T>();
            // Added to _UIList without the IsSortUI check, and left active, unlike the animated
            // panels that OpenUI creates.
            _UIList.Add(ui);
        }
    }

    /// <summary>
    /// Destroys the panel but keeps its prefab, so the panel can be created again.
    /// </summary>
    public void ReleaseUI<T>(int uiNumber, ref T ui) where T : UIBase
    {
        ReleaseUI<T>(uiNumber, ref ui, false);
    }
}
