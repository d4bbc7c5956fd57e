/*
 * Provides a loading screen, a second loading screen with a bar or a spinning circle, and a login
 * form, each of which links its child widgets by game object name in Awake before running Init.
 * UI_Loading fills a slider by elapsed time on each frame while it is open and the game is outside
 * the Login, Init and Load states. When the slider reaches 1.0 it unloads assets, re-enables the
 * camera, closes itself through Main.UIManager and fires the handlers added with
 * RegisterLoadingEvent once. UI_LoadingCircle reads progress data from its UIProgressBase base,
 * can run a time-based virtual progress started by StartProgress, and either fills a bar or spins
 * a circle according to its style. UI_Login empties its account and password inputs on every open
 * and close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loading overlay whose progress is pure elapsed time: the slider gains Time.deltaTime per counted
/// frame, so it fills after about one second of frames.
/// </summary>
public class UI_Loading : UIBase
{
    const float DefaultPosX = 0.0f;
    const float DefaultPosY = 0.0f;

    //Making Linker
    public UILabel Lbl_Tip;
    public UISlicedSprite SSprite_Logo;
    public UISlider PBar_Loading;
    public UISlicedSprite SSprite_LoadBarBG;
    public UISlicedSprite SSprite_LoadBarFG;
    public UILabel Lbl_Loading;
    public UISlicedSprite SSprite_BG;
    //Making Linker

    // 在 Loading 畫面要求的 Begined Flag
    public Dictionary<ushort, bool> BeginerFlagCollector = new Dictionary<ushort, bool>();

    private bool IsOpen; //UI_Loading物件是否被建立，與Gameobject無關
    private bool _IsLoadingFinish; //UI_Loading物件此一資料的Loading是否完成

    /// <summary>
    /// Multicast handler that is invoked once when the slider fills; tempEvent mirrors its members
    /// so that duplicates and removals can be checked.
    /// </summary>
    private event Action LoadingFinishEvent;
    private BetterList<Action> tempEvent;

    public bool bLockBeginerFlag;

    private void StartComponentLinks()
    {
        MonoBehaviour[] ls = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < ls.Length; i++)
        {
            string s = ls[i].gameObject.name;
            switch (s)
            {
                case "Lbl_Tip":
                    Lbl_Tip = ls[i] as UILabel;
                    break;
                case "SSprite_Logo":
                    if (ls[i] is UISlicedSprite)
                    {
                        SSprite_Logo = ls[i] as UISlicedSprite;
                    }
                    break;
                case "PBar_Loading":
                    PBar_Loading = ls[i] as UISlider;
                    break;
                case "SSprite_LoadBarBG":
                    SSprite_LoadBarBG = ls[i] as UISlicedSprite;
                    break;
                case "SSprite_LoadBarFG":
                    SSprite_LoadBarFG = ls[i] as UISlicedSprite;
                    break;
                case "Lbl_Loading":
                    Lbl_Loading = ls[i] as UILabel;
                    break;
                case "SSprite_BG":
                    SSprite_BG = ls[i] as UISlicedSprite;
                    break;
            }
        }
    }
    public void Awake()
    {
        StartComponentLinks();
        Init();
    }
    /// <summary>
    /// Read-only view of the finished flag; Update sets it when the slider fills and each Open
    /// clears it.
    /// </summary>
    public bool IsLoadingFinish
    {
        get
        {
            return _IsLoadingFinish;
        }
    }

    public void Init()
    {
        // Keeps the current z depth while moving x and y to the default position.
        transform.localPosition = new Vector3(DefaultPosX, DefaultPosY, transform.localPosition.z);

        UIAtlas mAtlas1 = null;
        mAtlas1 = Main.TextureManager.GetAtlasFromTexture("LOGO");
        SSprite_Logo.atlas = mAtlas1;
        SSprite_Logo.spriteName = "LOGO";

        GlobalFunction.MakeSpriteFullScreen(SSprite_Logo);

        //ProgressBar
        PBar_Loading.gameObject.transform.localPosition = new Vector3(-15, -330, -2);

        // Starts with no handlers and with IsOpen false, so RegisterLoadingEvent fails until Open
        // has run.
        LoadingFinishEvent = null;
        tempEvent = new BetterList<Action>();
        IsOpen = false;
    }

    /// <summary>
    /// Returns false, and adds nothing, while the screen is closed, after the load has finished, or
    /// for a handler already held in tempEvent. A true result means the handler runs once when the
    /// bar fills.
    /// </summary>
    public bool RegisterLoadingEvent(Action e)
    {
        if (!IsOpen)
            return false;

        if (_IsLoadingFinish)
            return false;

        if (tempEvent.Contains(e))
            return false;

        tempEvent.Add(e);
        LoadingFinishEvent += e;
        return true;
    }
    /// <summary>
    /// Returns false for a handler that was never added or has already fired, because tempEvent is
    /// released on completion. When the last tracked handler is removed, the event is set to null
    /// outright rather than subtracted.
    /// </summary>
    public bool DeRegisterLoadingEvent(Action e)
    {
        if (!tempEvent.Contains(e))
            return false;

        tempEvent.Remove(e);

        if (tempEvent.size != 0)
        {
            LoadingFinishEvent -= e;
        }
        else
        {
            LoadingFinishEvent = null;
        }
        return true;
    }

    /// <summary>
    /// Does no work in the Login, Init and Load game states or while the screen is closed.
    /// </summary>
    public void Update()
    {
        if (Main.GameStatus == EGameStatus.Login)
            return;

        if (Main.GameStatus == EGameStatus.Init)
            return;

        if (Main.GameStatus == EGameStatus.Load)
            return;

        if (!IsOpen)
            return;

        // 在 Loading 畫面要求的 Begined Flag
        if (BeginerFlagCollector.Count > 0 && bLockBeginerFlag == false)
        {
            Main.NetManage.SendMsg_009_003();
        }

        // At 60 fps each frame adds about 0.0167, so the bar fills in about a second; the cast
        // truncates the percentage, so 0.457 shows as 45%.
        PBar_Loading.sliderValue += Time.deltaTime;
        Lbl_Loading.text = String.Format("載入中...{0:0}%", (int)(PBar_Loading.sliderValue * 100));
        if (PBar_Loading.sliderValue >= 1.0f)
        {
            // Completion runs in this order: mark the load finished, unload assets and collect
            // garbage, redraw the bar, enable the camera, set the slider back to 0, close through
            // the UI manager, and only then invoke the handlers.
            _IsLoadingFinish = true;

            Resources.UnloadUnusedAssets();
            GC.Collect();

            PBar_Loading.ForceUpdate();

            GlobalFunction.SetCameraEnabled(true);

            PBar_Loading.sliderValue = 0.0f;
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_LOADING);

            // Copying the event to a local lets both the event and tempEvent be emptied before the
            // call, while the captured handlers still run.
            Action finishEvent = LoadingFinishEvent;
            // Cleared before firing so each handler runs only once per load.
            LoadingFinishEvent = null;
            tempEvent.Release();
            if (finishEvent != null)
            {
                finishEvent();
            }
        }
    }

    /// <summary>
    /// Clears the finished flag, marks the screen open, disables the camera, zeroes the bar and
    /// picks a random tip. The integer Random.Range excludes its upper bound, so the index stays
    /// inside UI_LOADING_TIP, which must hold at least one entry.
    /// </summary>
    public override void Open()
    {
        base.Open();
        _IsLoadingFinish = false;
        IsOpen = true;
        
        GlobalFunction.SetCameraEnabled(false);

        PBar_Loading.sliderValue = 0;
        Lbl_Loading.text = string.Format("載入中...{0:0}%", 0);

        int i = UnityEngine.Random.Range(0, CONSTSTRING.UI_LOADING_TIP.Length);
        Lbl_Tip.text = CONSTSTRING.UI_LOADING_TIP[i];

        gameObject.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Same reset as Open(), but opens through the given animation player.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        _IsLoadingFinish = false;
        IsOpen = true;

        GlobalFunction.SetCameraEnabled(false);

        PBar_Loading.sliderValue = 0;
        Lbl_Loading.text = string.Format("載入中...{0:0}%", 0);

        int i = UnityEngine.Random.Range(0, CONSTSTRING.UI_LOADING_TIP.Length);
        Lbl_Tip.text = CONSTSTRING.UI_LOADING_TIP[i];

        gameObject.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Does not call the base Close: it only marks the screen closed and moves it far off screen,
    /// so Update returns early from then on.
    /// </summary>
    public override void Close()
    {
        IsOpen = false;
        gameObject.transform.localPosition = new Vector3(10000, 10000, -10000);
    }
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        IsOpen = false;
        gameObject.transform.localPosition = new Vector3(10000, 10000, -10000);
    }
}

/// <summary>
/// Loading screen driven by the progress data of UIProgressBase; it shows either a filling slider
/// or a spinning circle, and implements IPreloadUI through ManageAtlas and ReleaseAtlas.
/// </summary>
public class UI_LoadingCircle : UIProgressBase, IPreloadUI
{
    /// <summary>
    /// Number of seconds between random tip changes while the bar style is shown.
    /// </summary>
    private const float CHANGE_TIP_TIME = 3.0f;

    //Making Linker
    public UILabel Lbl_Tip;
    public UILabel Lbl_Loading;
    public UILabel Lbl_ServerInfo; //暫時用來顯示前置作業的進度，後續再做替換
    public UISprite SSprite_Logo;
    public UISprite Sprite_LoadingCircle;
    public UIPanel Pnl_BG;
    public UISprite SSprite_BG;
    public UISlider Slider_Progress;
    public UISprite Slider_Progress_BG;
    public UISprite Slider_Progress_FG;
    //Making Linker
    public enum ProgressBarStyle
    {
        ContinuousBar,
        RotativeCircle
    }

    [SerializeField]
    private float _rotSpeedDeg = 120.0f; // degree per second

    /// <summary>
    /// Update spins the circle with this value. It matches _rotSpeedDeg, with 120 degrees giving
    /// about 2.0944 radians, only when the speed is changed through RotationSpeed.
    /// </summary>
    [SerializeField]
    private float _rotSpeedRad = 2.0943952f; // radian per second
    
    [SerializeField]
    private ProgressBarStyle _style;

    /// <summary>
    /// True while the time-based virtual progress is running; Update feeds it elapsed microseconds
    /// and clears this flag once its data reports done.
    /// </summary>
    private bool _isVirtualProgress;
    private VirtualProgress _virtualProgress = new VirtualProgress();

    /// <summary>
    /// Progress source whose value counts elapsed microseconds against the maximum that
    /// StartProgress sets.
    /// </summary>
    private class VirtualProgress : IProgress
    {
        ProgressData _progressData = new ProgressData();

        public VirtualProgress()
        {
        }

        public void Update(int microseconds)
        {
            // A step of zero or less still adds 1, so the progress keeps moving; a 16 ms frame
            // adds 16000.
            _progressData.Value += microseconds <= 0 ? 1 : microseconds;
        }

        public ProgressData Progress { get { return _progressData; } }

        /// <summary>
        /// Drops the data object, so Progress returns null afterwards.
        /// </summary>
        public void CleanupProgressData()
        {
            _progressData = null;
        }

        public void CountProgress()
        {
        }
    }

    /// <summary>
    /// When set, Update closes the screen as soon as the base progress data reports done;
    /// StartProgress turns this on.
    /// </summary>
    public bool autoClosing;

    /// <summary>
    /// Chooses between a percentage label and a Value / Maximum count in Update.
    /// </summary>
    public bool showPercentage;

    /// <summary>
    /// Value of Time.time after which CheckTipsChange may pick a new tip; it starts at 0, so the
    /// first check always changes the tip.
    /// </summary>
    public float nextChangeTipTime;

    /// <summary>
    /// Links children by object name like the other screens do, but logs any exception from a
    /// single component and carries on with the rest.
    /// </summary>
    private void StartComponentLinks()
    {
        var mls = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        for (int i = 0; i < mls.Length; ++i )
        {
            try
            {
                var lnk1 = mls[i];
                string s = lnk1.gameObject.name;
                switch (s)
                {
                    case "Lbl_Tip":
                        Lbl_Tip = lnk1 as UILabel;
                        break;
                    case "Lbl_Loading":
                        Lbl_Loading = lnk1 as UILabel;
                        break;
                    case "Lbl_ServerInfo":
                        Lbl_ServerInfo = lnk1 as UILabel;
                        break;
                    case "SSprite_Logo":
                        if (lnk1 is UISprite)
                        {
                            SSprite_Logo = lnk1 as UISprite;
                        }
                        break;
                    case "SSprite_LoadingCircle":
                        Sprite_LoadingCircle = lnk1 as UISprite;
                        break;
                    case "Pnl_BG":
                        Pnl_BG = lnk1 as UIPanel;
                        break;
                    case "SSprite_BG":
                        SSprite_BG = lnk1 as UISprite;
                        break;
                    case "Slider_Progress":
                        Slider_Progress = lnk1 as UISlider;
                        break;
                    case "Slider_Progress_BG":
                        Slider_Progress_BG = lnk1 as UISprite;
                        break;
                    case "Slider_Progress_FG":
                        Slider_Progress_FG = lnk1 as UISprite;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex, this);
            }
        }
    }

    public void Awake()
    {
        StartComponentLinks();
        Init();
    }

    /// <summary>
    /// Sets the spin speed in degrees per second and recomputes the radian copy that Update reads;
    /// for example, 90 gives about 1.5708 rad/s.
    /// </summary>
    public float RotationSpeed
    {
        get
        {
            return _rotSpeedDeg;
        }
        set 
        {
            if (_rotSpeedDeg != value)
            {
                _rotSpeedDeg = value;
                _rotSpeedRad = value * Mathf.Deg2Rad;
            }
        }
    }

    /// <summary>
    /// A new style is shown at once through ApplyStyle; assigning the style already in use does
    /// nothing.
    /// </summary>
    public ProgressBarStyle Style
    {
        get
        {
            return _style;
        }
        set
        {
            if (_style != value)
            {
                _style = value;
                ApplyStyle(value);
            }
        }
    }

    /// <summary>
    /// Uses the LOGO atlas when the UI camera aspect is at least 1.6 (16:10 or wider) and LOGO2
    /// otherwise, and shares that atlas across the logo, bar and circle sprites.
    /// </summary>
    private void Init()
    {
        //Reset position
        transform.localPosition = new Vector3(0.0f, 0.0f, 10);

        Slider_Progress.sliderValue = 0.0f;
        ApplyStyle(_style);

        Lbl_ServerInfo.text = string.Empty;
        CheckTipsChange();

        UIAtlas atlas = null;
        if (GlobalFunction.UICamera.aspect >= 1.6)
        {
            atlas = Resources.Load("PreAtlas/LOGO", typeof(UIAtlas)) as UIAtlas;
        }
        else
        {
            atlas = Resources.Load("PreAtlas/LOGO2", typeof(UIAtlas)) as UIAtlas;
        }
        SSprite_Logo.atlas = atlas;
        Slider_Progress_BG.atlas = atlas;
        Slider_Progress_FG.atlas = atlas;
        Sprite_LoadingCircle.atlas = atlas;

        SSprite_Logo.spriteName = "LOGO";

        GlobalFunction.MakeSpriteFullScreen(SSprite_Logo);

        Lbl_Loading.text = "LOADING...0%";

        Slider_Progress.gameObject.transform.localPosition = new Vector3(-15, -330, -2);
    }

    /// <summary>
    /// The auto-close check runs before base.Update and before the virtual progress advances, so it
    /// sees the state left by the previous frame.
    /// </summary>
    public override void Update()
    {
        if (autoClosing)
        {
            if (_progressData.IsDone)
            {
                Close();
            }
        }

        base.Update();

        if (_isVirtualProgress)
        {
            // Converts deltaTime from seconds to microseconds, so 0.02 s becomes 20000.
            _virtualProgress.Update((int)(UnityEngine.Time.deltaTime * 1000000));
            if (_virtualProgress.Progress.IsDone)
            {
                _isVirtualProgress = false;
            }
        }

        switch (_style)
        {
        case ProgressBarStyle.ContinuousBar:
            {                
                // In bar style the slider follows the normalized progress and the tips rotate on
                // their timer; the circle style updates neither of them.
                Slider_Progress.sliderValue = _progressData.Normalized;
                CheckTipsChange();
            }
            break;
        case ProgressBarStyle.RotativeCircle:
            {
                // The rotation is built about the z axis; the sign spins the circle clockwise.
                Quaternion rotQ = Quaternion.AngleAxis(-_rotSpeedRad * Mathf.Rad2Deg * Time.deltaTime, Vector3.forward);
                // Multiplying adds this frame's step to the current rotation; at 2.0944 rad/s and
                // 0.02 s the circle turns about 2.4 degrees.
                Sprite_LoadingCircle.cachedTransform.localRotation *= rotQ;
            }
            break;
        }


        // The {0:0} format rounds rather than truncates, so a progress of 0.456 shows 46%;
        // otherwise the raw Value and Maximum counts are shown.
        if (showPercentage)
        {
            Lbl_Loading.text = String.Format("載入中...{0:0}%", _progressData.Normalized * 100);
        }
        else
        {
            Lbl_Loading.text = String.Format("{0} / {1}", _progressData.Value, _progressData.Maximum);
        }
    }

    /// <summary>
    /// Returns until nextChangeTipTime has passed, then schedules the next change CHANGE_TIP_TIME
    /// seconds ahead and shows a random tip; UI_LOADING_TIP must not be empty.
    /// </summary>
    public void CheckTipsChange()
    {
        if (UnityEngine.Time.time < nextChangeTipTime)
            return;
        nextChangeTipTime = UnityEngine.Time.time + CHANGE_TIP_TIME;

        int i = UnityEngine.Random.Range(0, CONSTSTRING.UI_LOADING_TIP.Length);
        Lbl_Tip.text = CONSTSTRING.UI_LOADING_TIP[i];
    }

    /// <summary>
    /// Exactly one of the slider and the circle stays active afterwards.
    /// </summary>
    public void ApplyStyle(ProgressBarStyle style)
    {
        switch (style)
        {
        case ProgressBarStyle.ContinuousBar:
            Sprite_LoadingCircle.cachedGameObject.SetActive(false);
            Slider_Progress.gameObject.SetActive(true);
            break;
        case ProgressBarStyle.RotativeCircle:
            Slider_Progress.gameObject.SetActive(false);
            Sprite_LoadingCircle.cachedGameObject.SetActive(true);
            break;
        }
    }

    public override void Open()
    {
        base.Open();
    }
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
    }
    /// <summary>
    /// The progress is reset and the camera enabled again after every close, including the restart
    /// path in the overload below.
    /// </summary>
    public override void Close()
    {
        base.Close();
        ResetProgress();
        GlobalFunction.SetCameraEnabled(true);
    }
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }
        ResetProgress();
        GlobalFunction.SetCameraEnabled(true);
    }

    /// <summary>
    /// Hands the atlas of each active child sprite to the texture manager; while that manager does
    /// not exist, the call does nothing and can be made again later.
    /// </summary>
    public void ManageAtlas()
    {
        if(Main.TextureManager == null)
        {
            //Wait next manage.
            return;
        }
        var atlases = gameObject.GetComponentsInChildren<UISprite>();
        foreach(var sp in atlases)
        {
            Main.TextureManager.AddAtlas(sp.atlas);
        }
    }

    public void ReleaseAtlas()
    {
        //Do nothing, just let texturemanager release them.
    }

    /// <summary>
    /// Sets the style first, then restarts the base progress data at 0 with the given maximum and
    /// prefix, and clears its progress text.
    /// </summary>
    public void Setup(ProgressBarStyle style, int maximum, string prefixText)
    {
        Style = style;
        _progressData.Value = 0;
        _progressData.Maximum = maximum;
        _progressData.PrefixText = prefixText;
        _progressData.ProgressText = string.Empty;
    }

    /// <summary>
    /// Converts milliseconds into the microsecond units that VirtualProgress counts, so 1500 ms
    /// gives a maximum of 1500000. It logs a warning and returns without doing anything if _start
    /// is already set.
    /// </summary>
    public void StartProgress(int miliseconds, string prefix, string text)
    {
        if (_start)
        {
            UnityEngine.Debug.LogWarning("Another progress has already started.");
            return;
        }

        // this progress is only bothered because it dismissed after loading screen close,
        // and then a new gameobject will be created and all the setting will be reset.
        // so it presumed the progress relatived to loading screen is the last progress.
        autoClosing = true;
        showPercentage = false;

        _isVirtualProgress = true;
        _virtualProgress.Progress.PrefixText = prefix;
        _virtualProgress.Progress.ProgressText = text;
        _virtualProgress.Progress.Maximum = miliseconds * 1000;

        EnqueueProgress(_virtualProgress);
        LockProgress();
    }
}
/// <summary>
/// Login form that links its widgets and empties both input fields on every open and close.
/// </summary>
public class UI_Login : UIBase
{
    //Making Linker
    public UIInput Input_Password;
    public UISlicedSprite Input_Password_SSprite_BG;
    public UILabel Input_Password_Lbl;
    public UILabel Lbl_Description;
    public UILabel Lbl_Account;
    public UILabel Lbl_Password;
    public UIInput Input_Account;
    public UISlicedSprite Input_Account_SSprite_BG;
    public UILabel Input_Account_Lbl;
    public UIButton Btn_Login;
    public UIButtonScale Btn_Login_Scale;
    public UIButtonOffset Btn_Login_Offset;
    public UIButtonSound Btn_Login_Sound;
    public UIButtonDelegate Btn_Login_Delegate;
    public UISlicedSprite Btn_Login_SSprite_BG;
    public UILabel Btn_Login_Lbl;
    public UISlicedSprite SSprite_Backdrop;
    public UIPanel Pnl_BG;
    public UIFilledSprite FSprite_BG;
    public UISprite Sprite_Title;
    //Making Linker
    private void StartComponentLinks()
    {
        MonoBehaviour[] ls = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < ls.Length; i++)
        {
            string s = ls[i].gameObject.name;
            switch (s)
            {
                case "Input_Password":
                    Input_Password = ls[i] as UIInput;
                    break;
                case "Input_Password_SSprite_BG":
                    Input_Password_SSprite_BG = ls[i] as UISlicedSprite;
                    break;
                case "Input_Password_Lbl":
                    Input_Password_Lbl = ls[i] as UILabel;
                    break;
                case "Lbl_Description":
                    Lbl_Description = ls[i] as UILabel;
                    break;
                case "Lbl_Account":
                    Lbl_Account = ls[i] as UILabel;
                    break;
                case "Lbl_Password":
                    Lbl_Password = ls[i] as UILabel;
                    break;
                case "Input_Account":
                    Input_Account = ls[i] as UIInput;
                    break;
                case "Input_Account_SSprite_BG":
                    Input_Account_SSprite_BG = ls[i] as UISlicedSprite;
                    break;
                case "Input_Account_Lbl":
                    Input_Account_Lbl = ls[i] as UILabel;
                    break;
                // Several components sit on the Btn_Login object, so the type test decides which
                // field each one fills.
                case "Btn_Login":
                    if (ls[i] is UIButton)
                    {
                        Btn_Login = ls[i] as UIButton;
                    }
                    else if (ls[i] is UIButtonScale)
                    {
                        Btn_Login_Scale = ls[i] as UIButtonScale;
                    }
                    else if (ls[i] is UIButtonOffset)
                    {
                        Btn_Login_Offset = ls[i] as UIButtonOffset;
                    }
                    else if (ls[i] is UIButtonSound)
                    {
                        Btn_Login_Sound = ls[i] as UIButtonSound;
                    }
                    else if (ls[i] is UIButtonDelegate)
                    {
                        Btn_Login_Delegate = ls[i] as UIButtonDelegate;
                    }
                    break;
                case "Btn_Login_SSprite_BG":
                    Btn_Login_SSprite_BG = ls[i] as UISlicedSprite;
                    break;
                case "Btn_Login_Lbl":
                    Btn_Login_Lbl = ls[i] as UILabel;
                    break;
                case "SSprite_Backdrop":
                    SSprite_Backdrop = ls[i] as UISlicedSprite;
                    break;
                case "Pnl_BG":
                    Pnl_BG = ls[i] as UIPanel;
                    break;
                case "FSprite_BG":
                    FSprite_BG = ls[i] as UIFilledSprite;
                    break;
                case "Sprite_Title":
                    Sprite_Title = ls[i] as UISprite;
                    break;
            }
        }
    }
    public void Awake()
    {
        StartComponentLinks();
        Init();
    }

    private void Init()
    {

    }

    public override void Open()
    {
        base.Open();
        Input_Account.text = string.Empty;
        Input_Password.text = string.Empty;
    }
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        Input_Account.text = string.Empty;
        Input_Password.text = string.Empty;
    }
    public override void Close()
    {
        base.Close();
        Input_Account.text = string.Empty;
        Input_Password.text = string.Empty;
    }
    /// <summary>
    /// During a restart the non-animated base close is used; both paths clear the inputs
    /// afterwards.
    /// </summary>
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }
        Input_Account.text = string.Empty;
        Input_Password.text = string.Empty;
    }
}
