/*
 * Boots and runs the game from a single MonoBehaviour. Start begins a coroutine chain that plays
 * the logo, creates the singleton managers and registers them in reStartList, then runs the
 * resource download; once the user goes on, local assets load and login starts. Static fields
 * expose every manager globally, and the static GameStatus is the shared state machine:
 * FixedUpdate picks which managers to tick from it, OnGUI gates the exit prompt, and the restart
 * paths set it to ReStartGame so the next fixed step resets each registered manager and logs in
 * again. The pause and quit hooks save settings, reschedule notifications and arrange for the
 * socket to close after a minute in the background.
 */
using LanmeLor.Download;
using LanmeLor.SocketTool;
using Marketing.InMobi;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Number of simulation steps run per FixedUpdate in battle. FixedUpdate forces it back to 1
    /// unless the battle is a replay, so only replays can run faster; with 3, the fight, render,
    /// sound and control updates each run three times per fixed step.
    /// </summary>
    public int UpdateTime = 1;

    private void Start()
    {
        // FB_Init runs synchronously before the Init coroutine, which then spreads the rest of
        // startup across frames.
        FbManage.FB_Init();
        StartCoroutine(Init());
    }

    #region VAR

    #region STATIC

    private static Main _Instance;
    public static SceneManage SceneManager;
    public static FightDataManage FightDataManager;
    public static ContralManage ContralManager;
    public static UIManage UIManager;
    public static TextureManage TextureManager;
    public static SoundManage SoundManager;
    public static RenderManage RenderManager;
    public static PlayerData SaveData;
    public static MissionManage MissionManager;
    public static NetManage NetManage;
    public static BuildingManager BuildingManager;
    public static MainSceneManager MainSceneManager;
    public static ParticleManage ParticleManager;
    public static TroopManage TroopManager;
    public static SystemFile SystemFile;
    public static BeginerManage BeginerManager;
    public static DownloadManage DownloadManage;
    public static FbManage FbManager;
    public static TwitterMgr TwitterMgr;
    public static KakaoManage KakaoManager;
    public static NoneSocialMgr NonSocialMgr;
    public static PropulsionDrag PD_Mgr;
    /// <summary>
    /// Both static initializers run when the Main class is first touched, before Start.
    /// </summary>
    public static GlobalTable TableManager = GlobalTable.Inst;
    public static string ClientVer = GlobalFunction.GetClientVer();
    public static bool bRestart = false;
    public static InMobiIntegration InMobi;

    private static NetWebView _Webview;

    /// <summary>
    /// Created lazily on the Main GameObject at first access, so it lives as long as Main; reading
    /// it may itself create Main through Instance.
    /// </summary>
    public static NetWebView WebviewManage
    {
        get
        {
            if (_Webview == null)
            {
                _Webview = Instance.gameObject.AddComponent<NetWebView>();
            }
            return _Webview;
        }
    }

    private static CameraFade _FadeCamera;

    public static CameraFade FadeCamera
    {
        get
        {
            if (_FadeCamera == null)
            {
                _FadeCamera = Instance.gameObject.AddComponent<CameraFade>();
            }
            return _FadeCamera;
        }
    }

    private static TapjoyPlugin _TapjoyTool;

    /// <summary>
    /// Lazily creates a separate new GameObject for the plugin; StartInit also assigns the backing
    /// field directly, so this path only creates one if it is read before StartInit.
    /// </summary>
    public static TapjoyPlugin TapjoyTool
    {
        get
        {
            if (_TapjoyTool == null)
            {
                _TapjoyTool = new GameObject().AddComponent<TapjoyPlugin>();
            }
            return _TapjoyTool;
        }
    }

    #endregion STATIC

    /// <summary>
    /// Fixed at 26 slots; nothing in this class fills them.
    /// </summary>
    public static rDb_EventControl_Info[] Event_Info = new rDb_EventControl_Info[26];
    public static rDbToGS_SwitchInfo SwitchInfo;
    public static rDB_Announcement_Data Announcement_Info;
    public static rDB_Announcement_Data Rolling_Announcement_Info;
    public static SocialInterface ISocial;

    /// <summary>
    /// Filled in StartInit and StartInitAfterDownLoad; registration order is the order GameReStart
    /// is called on a restart or account switch.
    /// </summary>
    public List<IGameReStart> reStartList;

    /// <summary>
    /// Holds the realtime timestamp taken at pause, then is overwritten on resume with the elapsed
    /// pause duration.
    /// </summary>
    private float PauseTime;

    private static EGameStatus _GameStatus = EGameStatus.None;

    /// <summary>
    /// Uses the cached instance, else the first Main found in the scene, else a new GameObject
    /// named "Main" with the component added, so it never returns null.
    /// </summary>
    public static Main Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(Main)) as Main;
                if (_Instance == null)
                {
                    GameObject obj = new GameObject("Main");
                    _Instance = obj.AddComponent<Main>();
                }
            }
            return _Instance;
        }

        #endregion VAR
    }

    public static EGameStatus GameStatus
    {
        get
        {
            return _GameStatus;
        }
        // Every assignment logs and fires its side effects, even when the value does not change.
        set
        {
            _GameStatus = value;
            UnityEngine.Debug.Log("[Main]GameStatus:" + _GameStatus);
            // Entering Battle while in a guild sends a network message, so SaveData must already
            // exist before the status can become Battle.
            if (value == EGameStatus.Battle && SaveData.GuildID != 0)
                Main.NetManage.SendMsg_017_017();

            // OnChange is one-shot: it is invoked on the next status change and then cleared, so a
            // listener must subscribe again to hear later changes.
            if (OnChange != null)
            {
                OnChange();
                OnChange = null;
            }
        }
    }

    /// <summary>
    /// Ignored during the boot statuses and while the network is busy. Otherwise the status waits
    /// in WaitForReStartGame, which FixedUpdate ticks through its default branch, until the user
    /// confirms; ReStartGame then makes the next FixedUpdate reset everything.
    /// </summary>
    public static void ReStartGame()
    {
        switch (GameStatus)
        {
            case EGameStatus.Init:
            case EGameStatus.Download:
            case EGameStatus.DownloadError:
            case EGameStatus.DownloadFinish:
            case EGameStatus.Load:
                return;

            default:
                if (NetManage.IsBusy)
                    return;

                Main.GameStatus = EGameStatus.WaitForReStartGame;

                GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, CONSTSTRING.UI_MB_SYSTEM_REFRESH
                    , () =>
                    {
                        Main.GameStatus = EGameStatus.ReStartGame;
                    });
                break;
        }
    }

    /// <summary>
    /// Does nothing when SwitchInfo.SwitchAccount is 1 or during boot; SwitchInfo must be set
    /// before this is called.
    /// </summary>
    public static void SwitchAccountRestartGame(string account, string password)
    {
        if (SwitchInfo.SwitchAccount == 1)
            return;

        switch (GameStatus)
        {
            case EGameStatus.Init:
            case EGameStatus.Download:
            case EGameStatus.DownloadError:
            case EGameStatus.DownloadFinish:
            case EGameStatus.Load:
                return;

            default:
                {
                    // Stores the new credentials with the RoleID login type so the next login uses
                    // them, then restarts straight away without a confirmation box.
                    SystemFile.CommunityBind = eLoginType.LoginType_RoleID;
                    SystemFile.Account = account;
                    SystemFile.Password = password;
                    if (FB.IsLoggedIn)
                        FB.Logout();

                    Main.GameStatus = EGameStatus.ReStartGame;
                }
                break;
        }
    }

    private bool bPlayLogoEnd = false;

    /// <summary>
    /// Nothing ticks until the logo coroutine has finished. The boot statuses tick nothing here
    /// because the download and load work runs in coroutines.
    /// </summary>
    private void FixedUpdate()
    {
        if (!bPlayLogoEnd)
            return;

        switch (GameStatus)
        {
            case EGameStatus.Init:
            case EGameStatus.Download:
            case EGameStatus.DownloadError:
            case EGameStatus.DownloadFinish:
            case EGameStatus.Load:
                break;

            case EGameStatus.Battle:
                if (FightDataManager.BattleKind != FightDataManage.Kind.Replay)
                {
                    UpdateTime = 1;
                }
                // Network and Update_Trojanwar run once per fixed step; only the four calls inside
                // the loop repeat UpdateTime times.
                NetManage.Update();
                FightDataManager.Update_Trojanwar();
                for (int i = 0; i < UpdateTime; ++i)
                {
                    FightDataManager.Update();
                    RenderManager.Update();
                    SoundManager.Update();
                    ContralManager.Update();
                }
                break;

            case EGameStatus.Main:
                MainSceneManager.Update();
                NetManage.Update();
                RenderManager.Update();
                SoundManager.Update();
                ContralManager.Update();

                // After an automatic restart, once login has completed, the main UI is refreshed
                // and a message box is shown; bRestart is cleared first so this happens once.
                if (Main.SaveData.GameStart && Main.bRestart)
                {
                    Main.bRestart = false;
                    Main.UIManager.UIMain.Refresh(false);

                    GlobalFunction.MessageBox("訊息", "網路不良，系統已自動重整.");
                }
                break;

            case EGameStatus.VisitCity:
                MainSceneManager.Visit_Update();
                NetManage.Update();
                RenderManager.Update();
                SoundManager.Update();
                ContralManager.Update();
                break;

            // Every registered manager is reset in registration order. LoginProcess sets the
            // status to Login as soon as it starts, so this branch runs only once per restart.
            case EGameStatus.ReStartGame:
                {
                    foreach (IGameReStart item in reStartList)
                        item.GameReStart();

                    System.GC.Collect();

                    UIManager.ShowGameUI(UIGameUIEnum.Login, true);
                    StartCoroutine(LoginProcess());
                    break;
                }
            default:
                NetManage.Update();
                RenderManager.Update();
                SoundManager.Update();
                ContralManager.Update();
                break;
        }
    }

    /// <summary>
    /// Runs every frame, whatever the status and even before the logo ends. The null checks cover
    /// frames before StartInit has assigned these managers.
    /// </summary>
    private void Update()
    {
        if (PD_Mgr != null)
            PD_Mgr.Update();

        if (UIManager != null)
        {
            UIManager.Update();
        }

        CameraSwitcher();
    }

    /// <summary>
    /// During end-of-battle statuses and WaitData, turns on the map camera unless
    /// BeginerAmbushReplay is 1, in which case the camera is left as it is. Every other status
    /// turns the map camera off, and this is repeated every frame.
    /// </summary>
    public void CameraSwitcher()
    {
        if (FightDataManager == null)
            return;

        switch (FightDataManager.ManageStatus)
        {
            case FightDataManage.status.BattleFinish:
            case FightDataManage.status.BattleCount:
            case FightDataManage.status.BossDying:
            case FightDataManage.status.BossDyingOver:
            case FightDataManage.status.WaitData:
                if(FightDataManager.BeginerAmbushReplay != 1)
                    GlobalFunction.SetMapCamera(true, true);
                break;

            default:
                GlobalFunction.SetMapCamera(false, false);
                break;
        }
    }

    /// <summary>
    /// Only Main and Field react to Escape. OnGUI runs several times per frame while GetKeyUp stays
    /// true for the whole frame, so checking for the Repaint event keeps one key release from
    /// opening more than one prompt.
    /// </summary>
    private void OnGUI()
    {
        switch (GameStatus)
        {
            case EGameStatus.Init:
                return;

            case EGameStatus.Main:
            case EGameStatus.Field:
                {
                    if (Input.GetKeyUp(KeyCode.Escape) && Event.current.type == EventType.Repaint)
                    {
                        switch (UIManager.CurOpenUI_ID)
                        {
                            case UIGameUIEnum.MAIN:
                            case UIGameUIEnum.Fight:
                                {
                                    // Each break here leaves the inner switch without a prompt
                                    // when the chat panel is open in this state or the staff panel
                                    // is open.
                                    if (UIManager.UIChat != null && UIManager.UIChat.Opened && UIManager.UIChat.TweenPositionKind == UI_Chat.TP_Kind.Close)
                                        break;

                                    if (UIManager.UIStaff != null && UIManager.UIStaff.Opened) //客服介面打開
                                        break;

                                    // The beginner manager is told true before the prompt and
                                    // false if the player cancels.
                                    if (BeginerManager != null)
                                    {
                                        BeginerManager.AndroiExitGame(true);
                                    }
                                    GlobalFunction.MessageBox("訊息", "是否確定離開遊戲?",
                                    () =>
                                    {
                                        QuitGame();
                                    },
                                    () =>
                                    {
                                        if (BeginerManager != null)
                                        {
                                            BeginerManager.AndroiExitGame(false);
                                        }
                                    });
                                }
                                break;
                        }
                    }
                }
                break;
        }
    }

    private void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Focus is both gained and lost through this hook; in Main status the BACK collect message is
    /// sent either way.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        if (GameStatus == EGameStatus.Main)
        {
            MainSceneManager.SendCollectMsg((int)MainSceneManager.E_COLLECT_TYPE.BACK);
        }
    }

    /// <summary>
    /// Runs on a thread-pool thread. Interlocked.Exchange takes ownership of the timer, so only one
    /// of this callback and the resume path disposes it; a later tick finds null and returns.
    /// </summary>
    private void Callback_QuitOrPauseDoCloseSocket(object state)
    {
        System.Threading.Timer timer = Interlocked.Exchange(ref _timer, null);
        if (timer == null)
            return;
        timer.Dispose();
        NetManage.CloseSocket();
    }

    /// <summary>
    /// Going to background: notifications are scheduled, a message is sent, and in battle the pause
    /// time is recorded, with the main thread blocked for 100 ms afterwards.
    /// </summary>
    private void OnApplicationPause(bool ispause)
    {
        if (ispause)
        {
            EtceteraManage.Set_AllNotify();
            if (NetManage != null)
            {
                NetManage.SendMsg_009_003();
            }
            if (FightDataManager != null && GameStatus == EGameStatus.Battle)
            {
                PauseTime = Time.realtimeSinceStartup;
                FightDataManager.StartWhen_Cancel_Pause(PauseTime, ispause);
                Thread.Sleep(100);
            }
            if (NetManage != null)
                _timer = new System.Threading.Timer(Callback_QuitOrPauseDoCloseSocket, null, 60 * 1000, 60 * 1000);

            if (SystemFile != null)
            {
                SystemFile.SaveXML();
            }
        }
        else
        {
            EtceteraManage.Cancel_AllNotify();
            if (MainSceneManager != null)
            {
                MainSceneManager.UpdateFrame_SubObject();
            }
            if (FightDataManager != null && GameStatus == EGameStatus.Battle)
            {
                // Turns the stored timestamp into a duration: paused at 100.0 s and resumed at
                // 130.5 s passes 30.5.
                PauseTime = Time.realtimeSinceStartup - PauseTime;
                FightDataManager.StartWhen_Cancel_Pause(PauseTime, ispause);
            }
            if (SaveData != null)
            {
                // Restores background music from the saved music setting.
                GlobalFunction.SetBGM(SystemFile.Music);
            }
            if (NetManage != null)
            {
                // Logs in again only in Main or Battle and only if the socket has dropped, for
                // example after the background timer closed it.
                if (GameStatus == EGameStatus.Main ||
                    GameStatus == EGameStatus.Battle)
                {
                    if (!NetManage.Socket.IsConnected)
                    {
                        NetManage.StartLogin();
                    }
                }
                if (GameStatus == EGameStatus.Main
                    || GameStatus == EGameStatus.Field
                    || GameStatus == EGameStatus.VisitCity)
                {
                    NetManage.SendMsg_013_004();
                }
            }
            // Cancels a close that is still pending; the Exchange keeps this from racing the
            // callback.
            System.Threading.Timer timer = Interlocked.Exchange(ref _timer, null);
            if (timer != null)
            {
                timer.Dispose();
            }
        }
    }

    private void OnApplicationQuit()
    {
        if (NetManage != null)
            NetManage.SendMsg_009_003();
        // Cancelling before setting leaves only the freshly scheduled notifications.
        EtceteraManage.Cancel_AllNotify();
        EtceteraManage.Set_AllNotify();
        if (FightDataManager != null && GameStatus == EGameStatus.Battle)
        {
            // A battle in progress is paused with zero time, and the main thread waits 100 ms
            // before the socket is closed.
            FightDataManager.StartWhen_Cancel_Pause(0, true);
            Thread.Sleep(100);
        }

        if (NetManage != null)
        {
            NetManage.CloseSocket();
        }

        if (SystemFile != null)
        {
            SystemFile.SaveXML();
        }

        if (InMobi != null)
        {
            InMobi.Release();
        }

        if (GoogleAnalytics.instance != null)
            GoogleAnalytics.instance.LogScreen("ExitGame");
    }

    /// <summary>
    /// After an account switch, this drops the download UI and goes straight to login; after a
    /// finished download, it starts the full resource load. For any other status it only logs the
    /// screen. GoogleAnalytics is added in StartInitAfterDownLoad, so this relies on that having
    /// run.
    /// </summary>
    public void FinishDownload_And_StartGames()
    {
        GoogleAnalytics.instance.LogScreen("Loading");

        if (GameStatus == EGameStatus.SwitchAccount)
        {
            UIManager.UIFTP.ReleaseAtlas();
            UIManager.UIFTP.ReleaseAudio();
            UIManager.ReleaseUI<UI_FTP>(UIGameUIEnum.SwitchAccount, ref UIManager.UIFTP);
            UIManager.ShowGameUI(UIGameUIEnum.Login, true);
            StartCoroutine(LoginProcess());
        }
        else if (GameStatus == EGameStatus.DownloadFinish)
            StartCoroutine(StartLoadRes());
    }

    private System.Threading.Timer _timer = null;

    /// <summary>
    /// Quits the application whatever the argument.
    /// </summary>
    public void Callback_NetOver(MobileNetBase obj)
    {
        UnityEngine.Application.Quit();
    }

    /// <summary>
    /// Each stage waits for the previous one: notifications and Android push registration, then the
    /// logo, then manager setup, then the download.
    /// </summary>
    private IEnumerator Init()
    {
        EtceteraManage.Load_localNotification();
        EtceteraManage.Cancel_AllNotify();
        if(Application.platform == RuntimePlatform.Android)
        {
            DcGCM.Init(DcGCM.SID);
            DcGCM.RegistrationId();
        }

        yield return StartCoroutine(PlayLogo());

        yield return StartCoroutine(StartInit());

        yield return StartCoroutine(StartDownload());
    }

    /// <summary>
    /// bPlayLogoEnd is set after one end-of-frame wait; until then FixedUpdate does nothing.
    /// </summary>
    private IEnumerator PlayLogo()
    {
        Handheld.PlayFullScreenMovie("Logo.mp4", Color.white, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.Fill);
        yield return new WaitForEndOfFrame();
        bPlayLogoEnd = true;
    }

    /// <summary>
    /// Setting SwitchAccount keeps FixedUpdate on its default branch while every manager is reset
    /// and the download UI comes back with its login button. FinishDownload_And_StartGames later
    /// sees this status and goes to login.
    /// </summary>
    public IEnumerator SwitchAccount()
    {
        GameStatus = EGameStatus.SwitchAccount;

        foreach (IGameReStart item in reStartList)
            item.GameReStart();

        System.GC.Collect();

        UIManager.LoadPreLoadUI<UI_FTP>(ref UIManager.UIFTP, "UI_FTP", UIManage.UI_Anchor.Center);
        UIManager.UIFTP.ManageAtlas();
        UIManager.UIFTP.ShowLoginButton();
        UIManager.ShowGameUI(UIGameUIEnum.LocalBulletin, true);
        yield return 0;
    }

    private IEnumerator StartInit()
    {
        UnityEngine.Debug.Log("[Main]Main.StartInit");
        GameStatus = EGameStatus.Init;
        // Main survives scene loads, so the static managers and coroutines keep running.
        DontDestroyOnLoad(this);

        GlobalFunction.CanUIMultiTouch(false);

        reStartList = new List<IGameReStart>();

        // The camera is parked far out of view until StartLoadRes moves it back.
        GlobalFunction.MainCamera.transform.position = new Vector3(-1000, -1000, -1000);

        SystemFile = SystemFile.Instance;
        // Settings load first because the music setting and DownloadManage's FTP setting are read
        // from them below.
        yield return StartCoroutine(SystemFile.LoadXML());
        SystemFile.LoadAccountInfo();

        GlobalFunction.SetBGM(SystemFile.Music);

        SceneManager = SceneManage.Instance;
        reStartList.Add(SceneManager);
        FightDataManager = FightDataManage.Instance;
        reStartList.Add(FightDataManager);
        ContralManager = ContralManage.Instance;
        reStartList.Add(ContralManager);
        TextureManager = TextureManage.Instance;
        reStartList.Add(TextureManager);
        SoundManager = SoundManage.Instance;
        reStartList.Add(SoundManager);
        UIManager = UIManage.Instance;
        reStartList.Add(UIManager);
        RenderManager = RenderManage.Instance;
        reStartList.Add(RenderManager);
        SaveData = PlayerData.Instance;
        reStartList.Add(SaveData);
        MissionManager = MissionManage.Instance;
        reStartList.Add(MissionManager);
        // NetManage receives SaveData, so PlayerData must be created before it.
        NetManage = NetManage.Instance(SaveData, LogManage.WriteLog);
        reStartList.Add(NetManage);
        BuildingManager = BuildingManager.Inst;
        reStartList.Add(BuildingManager);
        MainSceneManager = MainSceneManager.Inst;
        reStartList.Add(MainSceneManager);

        ParticleManager = ParticleManage.Instance;
        reStartList.Add(ParticleManager);

        TroopManager = TroopManage.Instance;
        reStartList.Add(TroopManager);
        BeginerManager = BeginerManage.Instance;
        reStartList.Add(BeginerManager);

        PD_Mgr = PropulsionDrag.Instance;
        reStartList.Add(PD_Mgr);

        DownloadManage = DownloadManage.Instance(SystemFile.FTP, LogManage.WriteLog);
        reStartList.Add(DownloadManage);

        gameObject.AddComponent<Gustures>();

        // Initialize InMobi
        InMobi = InMobiIntegration.Instance;
        InMobi.Initialize();

        // Assigns the plugin directly, so the lazy TapjoyTool getter returns this one.
        _TapjoyTool = new GameObject().AddComponent<TapjoyPlugin>();
        UI_TapJoy.InitTapjoy();

        LogManage.Init(null, "net.log", "qwertyuiop");
    }

    /// <summary>
    /// Runs only after a successful download. It reads the game-set file, registers the social
    /// managers for restart, and uses the non-social manager as ISocial. GoogleAnalytics.instance
    /// exists only from here on.
    /// </summary>
    private IEnumerator StartInitAfterDownLoad()
    {
        GameSet.LoadGameSetFile();

        FbManager = FbManage.Instance;
        reStartList.Add(FbManager);
        NonSocialMgr = NoneSocialMgr.Instance;
        reStartList.Add(NonSocialMgr);
        KakaoManager = KakaoManage.Instance;
        reStartList.Add(KakaoManager);

        ISocial = NonSocialMgr;

        gameObject.AddComponent<GoogleAnalytics>();
        GlobalFunction.SetCashFlow2();
        yield break;
    }

    private IEnumerator StartDownload()
    {
        // The stopwatch covers the download, the 0.5 s wait and the post-download setup, and it is
        // reported only on success.
        Stopwatch sw = new Stopwatch();
        sw.Start();

        GameStatus = EGameStatus.Download;

        // The screen stays awake during the download and is restored only on the success path.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        UIManager.LoadPreLoadUI<UI_FTP>(ref UIManager.UIFTP, "UI_FTP", UIManage.UI_Anchor.Center);

        UIManager.LoadPreLoadUI<UI_Webview>(ref UIManager.UIWebview, "UI_Webview", UIManage.UI_Anchor.Top);
        UIManager.LoadPreLoadUI<UI_WebviewBack>(ref UIManager.UIWebviewBack, "UI_WebviewBack", UIManage.UI_Anchor.TopRight);

        UIManager.UIFTP.ManageAtlas();

        yield return StartCoroutine(DownloadManage.Update());
        yield return new WaitForSeconds(0.5f);

        // Continues only when the status is DownloadFinish after DownloadManage.Update ends; any
        // other outcome stops here, and ReTryDownload can run this coroutine again.
        if (GameStatus == EGameStatus.DownloadFinish)
        {
            yield return StartCoroutine(StartInitAfterDownLoad());

            sw.Stop();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            GoogleAnalytics.instance.LogFTPDownloadTime((int)sw.ElapsedMilliseconds);
            UIManager.UIFTP.ShowLoginButton();

            // Waits 2 s before the optional bulletin web view opens.
            yield return new WaitForSeconds(2.0f);

            if (GlobalFunction.IsGetBulletin())
            {
                WebviewManage.OpenURL(DownloadManage.bulletin);
            }

            GoogleAnalytics.instance.LogScreen("Ftp&Login");
            GoogleAnalytics.instance.LogEvent("Ftp&Login", "帳號", "啟動",SystemFile.Account, 1, null);
        }
    }

    public static BeginerManage.delegateOnMainChange OnChange;

    /// <summary>
    /// Releases the download and policy UIs and brings up the loading circle before the bulk asset
    /// load.
    /// </summary>
    private IEnumerator StartLoadRes()
    {
        GameStatus = EGameStatus.Load;

        UIManager.UIFTP.ReleaseAtlas();
        UIManager.UIFTP.ReleaseAudio();
        UIManager.ReleaseUI<UI_FTP>((ushort)UIGameUIEnum.DownloadBulletin, ref UIManager.UIFTP);

        if (UIManager.UIPolicy != null)
        {
            UIManager.UIPolicy.ReleaseAtlas();
        }
        UIManager.ReleaseUI<UI_Policy>((ushort)UIGameUIEnum.CreateAccout, ref UIManager.UIPolicy);

        UIManager.LoadPreLoadUI<UI_LoadingCircle>(ref UIManager.UILoadingCircle, "UI_LoadingCircle", UIManage.UI_Anchor.Center);
        UIManager.UILoadingCircle.ManageAtlas();

        // Progress registration sits in a try block, so a failure is only logged and loading
        // continues. The particle manager is enqueued while the others are counted.
        try
        {
            GlobalFunction.UILoadingCircle.ResetProgress();
            GlobalFunction.EnqueueProgress(ParticleManager);
            //*****************************************************
            GlobalFunction.CountProgress(TableManager);
            GlobalFunction.CountProgress(UIManager);
            GlobalFunction.CountProgress(TextureManager);
            GlobalFunction.CountProgress(SoundManager);
            GlobalFunction.CountProgress(MissionManager);
            GlobalFunction.CountProgress(SceneManager);
            GlobalFunction.UILoadingCircle.showPercentage = true;
            GlobalFunction.UILoadingCircle.LockProgress();
            //*****************************************************
        }
        catch (Exception Ex)
        {
            UnityEngine.Debug.LogException(Ex, this);
        }

        // These loads run alongside the particle load. Login sends the tables' MD5s and
        // CleanupProgressData drops every loader's progress, so all of them are awaited first.
        Coroutine[] loads = {
        StartCoroutine(TableManager.LoadData()),
        StartCoroutine(UIManager.LoadAllUIPerfab_FromLocal()),
        StartCoroutine(TextureManager.LoadAllAtlas_FromLocal()),
        StartCoroutine(SoundManager.LoadAllSound_FromLocal()),
        StartCoroutine(MissionManager.LoadMission()),
        StartCoroutine(SceneManager.LoadAllGroundEdgePerfab_FromLocal()) };
        // Yielding a loader that has already finished resumes at once, so the total wait is that
        // of the slowest load.
        yield return StartCoroutine(ParticleManager.LoadAllParticle_FromLocal());
        foreach (Coroutine load in loads)
            yield return load;

        // UI pre-opening is not awaited and runs alongside login.
        StartCoroutine(UIManager.PreOpenUI());
        
        // Brings the camera back from where StartInit parked it.
        GlobalFunction.MainCamera.transform.position = new Vector3(0, 0, -1000);

        ContralManager.SetCameraSizeDefault();
        Resources.UnloadUnusedAssets();
        // Progress data is cleaned up only after login has completed.
        yield return StartCoroutine(LoginProcess());

        CleanupProgressData();
    }

    /// <summary>
    /// Resets the loading circle and each loader's progress. An exception is only logged, and the
    /// GC collect in finally always runs.
    /// </summary>
    public void CleanupProgressData()
    {
        try
        {
            GlobalFunction.UILoadingCircle.ResetProgress();

            TableManager.CleanupProgressData();
            UIManager.CleanupProgressData();
            TextureManager.CleanupProgressData();
            SoundManager.CleanupProgressData();
            MissionManager.CleanupProgressData();
            SceneManager.CleanupProgressData();

            ParticleManager.CleanupProgressData();
        }
        catch (Exception Ex)
        {
            UnityEngine.Debug.Log(Ex, this);
        }
        finally
        {
            System.GC.Collect();
        }
    }

    /// <summary>
    /// Static so restart paths can run it through any component. The status becomes Login at once,
    /// then the loop polls each fixed step until the network side sets SaveData.GameStart. After
    /// that it closes the loading UIs, shows the default UI, recomputes troop data and switches the
    /// scene to main mode.
    /// </summary>
    public static IEnumerator LoginProcess()
    {
        GameStatus = EGameStatus.Login;

        NetManage.StartLogin();

        while (!SaveData.GameStart)
            yield return new WaitForFixedUpdate();

        Main.UIManager.CloseGameUI(UIGameUIEnum.Loading);
        Main.UIManager.CloseGameUI((ushort)UIGameUIEnum.LocalBulletin);
        UIManager.ShowGameUI(UIGameUIEnum.GameUIDefault, true);
        UIManager.ClearResChgObjList(2, true);
        
        Main.TroopManager.CountAllTrainingAndUpgradeData();
        MainSceneManager.MainMode();
    }

    public void PrivoZoLoginResult(string Result)
    {
        GameStatus = EGameStatus.PrivoZoLogin;

        // Success is matched as the decimal string of the Success code. On success the progress
        // data is cleaned up straight away rather than after login completes.
        if (Result == ((int)PrivoZoAPI.ResultCode.Success).ToString())
        {
            StartCoroutine(LoginProcess());
            CleanupProgressData();
        }
        else
        {
            GlobalFunction.MessageBox(CONSTSTRING.BUILDMODE_ERROR_NOSTART, CONSTSTRING.PUPUAPI_GUESTLOGIN_FAIL,
                delegate ()
                {
                    // Confirming the box retries guest login with this method as callback, so a
                    // failure prompts again until it succeeds.
                    StartCoroutine(PrivoZoAPI.GuestLogin((PrivoZoAPI.Market)GLOBALCONST.STORE_PLATFORM, PrivoZoLoginResult));
                });
        }
    }

    /// <summary>
    /// Lets static code start coroutines on the Main instance, which is created first if needed.
    /// </summary>
    public static Coroutine MainCoroutine(IEnumerator Function)
    {
        return Instance.StartCoroutine(Function);
    }

    public static void ReTryDownload()
    {
        // Reruns the download stage without being awaited; it is meant for use after a failed
        // download.
        MainCoroutine(Instance.StartDownload());
    }

    private void WhenAnimationFinish()
    {
        UIManager.WhenAnimationFinish();
    }
}
