/*
 * Static helpers shared across the game. The file holds two seeded random generators, one for city
 * code and one for battle code; lazily cached scene cameras and render roots; clamping of the map
 * camera to map bounds; conversion between grid blocks and world positions; facing directions;
 * packing of the road grid into bits; NGUI tween setup; and conversion of map records. All state
 * is static and shared. Both generators must be seeded through their setters first, or every
 * random call just returns its MinValue. Most lookups find scene objects by name on first use and
 * keep the result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LanmeLor.Memory;


/// <summary>
/// 系統通用工具函式
/// </summary>
public static partial class GlobalFunction
{
    public static string GSID;
    public static string GSName;
    public static string DBID;
    public static string DBName;
    private static bool bSlot1;
    private static bool bSlot2;
    private static NameWhiteListTypes[] NameWhiteList = new NameWhiteListTypes[]
    {
        new NameWhiteListTypes("0030", "007A"),
        new NameWhiteListTypes("2E80", "2FDF"),
        new NameWhiteListTypes("3040", "4DBF"),
        new NameWhiteListTypes("4E00", "9FFF"),
        new NameWhiteListTypes("AC00", "D7FF"),
        new NameWhiteListTypes("F900", "FAFF")
    };
    private static readonly char[] Separator = new char[] { '\n' };
    private static readonly char[] SpaceChars = new char[] { ' ', '\t' };
    private static string mCP_TXid = string.Empty;
    private static bool bSlot3 = false;

    #region 亂數取得,FrameCount取得
    /// <summary>
    /// Set only through CityRandomSeed; while it is null, the CityRandom overloads return MinValue
    /// instead of a random value.
    /// </summary>
    private static System.Random _CityRandomValue;
    /// <summary>
    /// Set only through RandomSeed. It drives BattleRandom and also the view-position helpers
    /// below, so every call to them advances the same sequence.
    /// </summary>
    private static System.Random _RandomValue;

    /// <summary>
    /// Write-only. Each assignment replaces the generator, so the same seed replays the same
    /// sequence from its start.
    /// </summary>
    public static int CityRandomSeed
    {
        set
        {
            _CityRandomValue = new System.Random(value);
        }
    }
    /// <summary>
    /// The upper bound is exclusive, as with System.Random.Next: CityRandom(0, 3) yields 0, 1 or 2.
    /// </summary>
    public static int CityRandom(int MinValue, int MaxValue)
    {
        if (_CityRandomValue == null)
            return MinValue;

        return _CityRandomValue.Next(MinValue, MaxValue);
    }

    public static float CityRandom(float MinValue, float MaxValue)
    {
        if (_CityRandomValue == null)
            return MinValue;

        // Each bound is cast to int before it is multiplied by 100, and the draw is divided by 100
        // again. So CityRandom(2f, 5f) draws from Next(200, 500), for example 347, and returns
        // 3.47.
        int minValue = (int)MinValue * 100;
        int maxValue = (int)MaxValue * 100;
        int _temp = _CityRandomValue.Next(minValue, maxValue);

        return (float)_temp / (float)100;
    }


    /// <summary>
    /// Write-only. Reseeding restarts the battle sequence, so results repeat for the same seed and
    /// the same order of calls.
    /// </summary>
    public static int RandomSeed
    {
        set
        {
            _RandomValue = new System.Random(value);
        }
    }

    public static int BattleRandom(int MinValue,int MaxValue)
    {

        // Inverted bounds collapse to MaxValue. For BattleRandom(9, 4) this gives Next(4, 4),
        // which returns 4 rather than throwing.
        if (MinValue > MaxValue)
            MinValue = MaxValue;

        if (_RandomValue == null)
            return MinValue;

        return _RandomValue.Next(MinValue, MaxValue);
    }

    public static float BattleRandom(float MinValue, float MaxValue)
    {
        if (_RandomValue == null)
            return MinValue;

        // Same scaling as the float CityRandom: BattleRandom(1f, 2f) draws from Next(100, 200),
        // e.g. 163, and returns 1.63.
        int minValue = (int)MinValue * 100;
        int maxValue = (int)MaxValue * 100;
        int _temp = _RandomValue.Next(minValue, maxValue);

        return (float)_temp / (float)100;
    }

   #endregion

    /// <summary>
    /// Builds a PvP record from the player's own save data, so the player defends against
    /// themselves. It then starts the view through the fight manager and clears the main-scene mode
    /// last.
    /// </summary>
    public static void BattleBySelf()
    {
        RDBPvpUser defUser = new RDBPvpUser();
        defUser.UserID = Main.SaveData.PlayerID;
        defUser.GameName = Main.SaveData.PlayerName;
        defUser.TroopSLv = Main.SaveData.Tech_Tree.TroopSLv;
        defUser.Lv = Main.SaveData.Lv;
        defUser.PointS = Main.SaveData.Points;
        defUser.Food = Main.SaveData.Food;
        defUser.Stone = Main.SaveData.Stone;
        defUser.DragonLv = Main.SaveData.DrogenLv;
        defUser.CastleLv = Main.SaveData.CastleLv;

        RNet_Pvpinfo PvpInfo = new RNet_Pvpinfo();
        PvpInfo.clear();
        PvpInfo.Info = defUser;
        // Drawn from NGUI's random helper, not from the battle generator, so this call does not
        // disturb the seeded battle sequence.
        PvpInfo.BattleSeed = NGUITools.RandomRange(0, int.MaxValue);
        PvpInfo.MapRoleID = Main.SaveData.PlayerID;
        PvpInfo.Map = Main.SaveData.Map;
        PvpInfo.General = Main.SaveData.GeneralBag.GetDefGeneral();
        PvpInfo.DragonCoinID = Main.SaveData.CoinBag.DefCoinIdx;
        PvpInfo.DragonCoinLV = Main.SaveData.CoinBag.CoinS[Main.SaveData.CoinBag.DefCoinIdx].Lv;

        RNet_PvpEqiInfo[] EqiInfo = new RNet_PvpEqiInfo[0];
        Dictionary<ushort, byte> _EqiEquipTroopID = new Dictionary<ushort, byte>();
        // Collects every equipment slot that has a positive quantity and is assigned to a troop.
        // The ID is the slot index plus 701, so keys are unique and Add cannot throw on
        // duplicates.
        for (int i = 0; i < Main.SaveData.Equipment.ItemAy.Length; ++i)
        {
            if (Main.SaveData.Equipment.ItemAy[i].Quant > 0 &&
                Main.SaveData.Equipment.ItemAy[i].WhoEquip > 0)
            {
                _EqiEquipTroopID.Add(Int_To_Ushort(i + 701), Main.SaveData.Equipment.ItemAy[i].WhoEquip);
            }
        }
        // With nothing equipped, the zero-length array made above is sent instead of null.
        if (_EqiEquipTroopID.Count > 0)
        {
            EqiInfo = new RNet_PvpEqiInfo[_EqiEquipTroopID.Count];
            int idx = 0;

            foreach (KeyValuePair<ushort, byte> current in _EqiEquipTroopID)
            {
                EqiInfo[idx].EqiID = current.Key;
                EqiInfo[idx].TroopID = current.Value;
                idx++;
            }
        }
        
        PvpInfo.PvpEqiInfoAy = EqiInfo;

        Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.BattleSelf;
        Main.FightDataManager.ViewCity(FightDataManage.Kind.BattleSelf, PvpInfo, FightDataManage.ExitKind.None );
        Main.MainSceneManager.ClearMainMode();
    }

    #region 相關參照取得

    /// <summary>
    /// In the Main and VisitCity states the scene manager's counter is used; in any other state the
    /// fight manager's counter is used.
    /// </summary>
    public static int FrameCount
    {
        get
        {
            if (Main.GameStatus == EGameStatus.Main)
                return Main.MainSceneManager.FrameCount;
            else if (Main.GameStatus == EGameStatus.VisitCity)
                return Main.MainSceneManager.FrameCount;

            return Main.FightDataManager.FrameCount;
        }
    }

    public static int RenderFrameCount
    {
        get
        {
            return Main.RenderManager.RenderFrameCount;
        }

    }
    private static Camera _MainCamera;
    /// <summary>
    /// Each camera getter below follows the same pattern. On first use, or after Unity reports the
    /// cached object as destroyed, it searches the scene by GameObject name and keeps the result.
    /// If no object has that name, GetComponent is called on null and throws. The setter lets
    /// callers replace the cached reference.
    /// </summary>
    public static Camera MainCamera
    {
        get
        {
            if (_MainCamera == null)
                _MainCamera = GameObject.Find("Root_Camera").GetComponent<Camera>();
            return _MainCamera;
        }
        set { _MainCamera = value; }
    }

    private static UIButtonTween _MainTween;
    /// <summary>
    /// One tween driver is added to the Main object on first use and then shared by every
    /// TweenTargetEvent call. Setting resetOnPlay makes each play start from the beginning.
    /// </summary>
    public static UIButtonTween MainTween
    {
        get
        {
            if (_MainTween == null)
            {
                _MainTween = Main.Instance.gameObject.AddComponent<UIButtonTween>();
                _MainTween.resetOnPlay = true;
                _MainTween.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
            }
            return _MainTween;
        }
        set { _MainTween = value; }
    }

    private static Camera _SelectCamera;
    public static Camera SelectCamera
    {
        get
        {
            if (_SelectCamera == null)
                _SelectCamera = GameObject.Find("Root2_Camera").GetComponent<Camera>();

            return _SelectCamera;
        }
        set { _SelectCamera = value; }
    }

    private static Camera _GroundCamera;
    public static Camera GroundCamera
    {
        get
        {
            if (_GroundCamera == null)
                _GroundCamera = GameObject.Find("Ground_Camera").GetComponent<Camera>();
            return _GroundCamera;
        }
        set { _GroundCamera = value; }
    }

    private static Camera _SkyCamera;
    public static Camera SkyCamera
    {
        get
        {
            if (_SkyCamera == null)
                _SkyCamera = GameObject.Find("GroundAlpha_Camera").GetComponent<Camera>();

            return _SkyCamera;
        }
        set { _SkyCamera = value; }
    }

    private static Camera _LightCamera;
    public static Camera LightCamera
    {
        get
        {
            if (_LightCamera == null)
                _LightCamera = GameObject.Find("RootAlpha_Camera").GetComponent<Camera>();

            return _LightCamera;
        }
        set { _LightCamera = value; }
    }
    private static Camera _LightTopCamera;
    public static Camera LightTopCamera
    {
        get
        {
            if (_LightTopCamera == null)
                _LightTopCamera = GameObject.Find("RootAlphaTop_Camera").GetComponent<Camera>();

            return _LightTopCamera;
        }
        set { _LightTopCamera = value; }
    }

    private static Camera _UICamera;
    public static Camera UICamera
    {
        get
        {
            if (_UICamera == null)
                _UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
            return _UICamera;
        }
        set { _UICamera = value; }
    }

    private static GameObject _RenderRoot;
    /// <summary>
    /// The render-root getters find their objects by name and cache them, and they have no setter.
    /// A null result is not cached, so a missing object is searched for again on every access.
    /// </summary>
    public static GameObject RenderRoot
    {
        get
        {
            if (_RenderRoot == null)
                _RenderRoot = GameObject.Find("Render Root");
            return _RenderRoot;
        }
    }

    private static GameObject _RenderRootTop;
    public static GameObject RenderRootTop
    {
        get
        {
            if (_RenderRootTop == null)
                _RenderRootTop = GameObject.Find("Render Root2");
            return _RenderRootTop;
        }
    }

    private static GameObject _RenderGround;
    public static GameObject RenderGround
    {
        get
        {
            if (_RenderGround == null)
                _RenderGround = GameObject.Find("Render Ground");
            return _RenderGround;
        }
    }

    private static GameObject _RenderSky;
    public static GameObject RenderSky
    {
        get
        {
            if (_RenderSky == null)
                _RenderSky = GameObject.Find("Render GroundAlpha");
            return _RenderSky;
        }
    }

    private static GameObject _RenderLight;
    public static GameObject RenderLight
    {
        get
        {
            if (_RenderLight == null)
                _RenderLight = GameObject.Find("Render RootAlpha");
            return _RenderLight;
        }
    }

    private static GameObject _RenderLightTop;
    public static GameObject RenderLightTop
    {
        get
        {
            if (_RenderLightTop == null)
                _RenderLightTop = GameObject.Find("Render RootAlphaTop");
            return _RenderLightTop;
        }
    }

    private static GameObject _UI_Root;
    public static GameObject UI_Root
    {
        get
        {
            if (_UI_Root == null)
                _UI_Root = GameObject.Find("UI Root (2D)");
            return _UI_Root;
        }
    }

    /// <summary>
    /// Returns null, rather than throwing, when either the UI manager or its loading circle is not
    /// available yet.
    /// </summary>
    public static UI_LoadingCircle UILoadingCircle
    {
        get
        {
            if (Main.UIManager == null)
                return null;
            if (Main.UIManager.UILoadingCircle == null)
                return null;
            return Main.UIManager.UILoadingCircle;
        }
    }
    #endregion

    #region 時間取得

    /// <summary>
    /// 取得伺服器時間
    /// </summary>
    public static DateTime ServerDateTime
    {
        get
        {
            // Local clock shifted by the stored offset TimeDiff. Its accuracy depends on that
            // offset being kept current.
            return DateTime.Now + Main.SaveData.TimeDiff;
        }
    }

    // 送出 Send_001 protocol 的時間
    private static DateTime _Send_001_Timestamp = DelphiZeroDateTime;
    public static readonly DateTime DelphiZeroDateTime = EngineTools.DelphiToCSharpTime(0);
    public static DateTime Send_001_Timestamp
    {
        get
        {
            return _Send_001_Timestamp;
        }
        // Only moves forward. A value earlier than the stored one is logged as a warning and
        // dropped; an equal or later value is stored.
        set
        {
            if (_Send_001_Timestamp > value)
            {
                Debug.LogWarning(string.Format("[Timestamp] Invalid rcvd main data timestamp: origin={0}, value={1}",
                    _Send_001_Timestamp, value));
                return;
            }

            _Send_001_Timestamp = value;
        }
    }

    #endregion

    #region Prebuilt iPhone Device Detect

    /// <summary>
    /// Evaluated once, when the class is first initialized, and then served from the field.
    /// </summary>
    private static bool _IsIPhonePlayer = Application.platform == RuntimePlatform.IPhonePlayer;

    public static bool IsIPhonePlayer
    {
        get
        {
            return _IsIPhonePlayer;
        }
    }

    #endregion

    #region 相機轉動調整
    /// <summary>
    /// The rotation is reset first, so repeated calls do not build on one another. Rotate works in
    /// local space, so the order matters: 315 degrees about Z comes first, then 320 degrees about
    /// X.
    /// </summary>
    public static void SetCameraRotate(GameObject TransObj)
    {
        TransObj.transform.localEulerAngles = Vector3.zero;
        TransObj.transform.Rotate(0, 0, 315);
        TransObj.transform.Rotate(320, 0, 0);
    }

    public static void SetCameraOriginal(GameObject TransObj)
    {
        TransObj.transform.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Toggles seven cameras together, including the UI camera. Any camera whose object cannot be
    /// found will throw in its getter.
    /// </summary>
    public static void SetCameraEnabled(bool IsEnabled)
    {
        UICamera.enabled = IsEnabled;
        MainCamera.enabled = IsEnabled;
        GroundCamera.enabled = IsEnabled;
        SkyCamera.enabled = IsEnabled;
        LightCamera.enabled = IsEnabled;
        SelectCamera.enabled = IsEnabled;
        LightTopCamera.enabled = IsEnabled;
    }

    /// <summary>
    /// Treats an iPhone or Android device as a phone when its screen diagonal is under 6 inches.
    /// For example, 1080x1920 at 440 dpi gives about 2.45 by 4.36 inches, a 5.0-inch diagonal, so
    /// the result is true. If Screen.dpi reports 0, the division gives infinity and the result is
    /// false.
    /// </summary>
    public static bool IsPhoneDevice()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.Android)
        {
            float distInch_X = (Screen.width / Screen.dpi); // X轴上转成英寸的距离
            float distInch_Y = (Screen.height / Screen.dpi); // Y轴上转成英寸的距离
            double ResDist = Mathf.Sqrt(Mathf.Pow(distInch_X, 2) + Mathf.Pow(distInch_Y, 2));
            if (ResDist < 6)
                return true;

            else
                return false;
        }
        return false;
    }

    /// <summary>
    /// Starting zoom is 430 on every platform, and 290 when IsPhoneDevice reports a phone.
    /// </summary>
    public static int GetCameraBeginZoom()
    {
        int BeginZoom = 430;

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.Android)
        {
            if (IsPhoneDevice() == true)
            {
                BeginZoom = 290;
            }
        }

        return BeginZoom;

    }
    #endregion

    #region UI Camera and Map Camera POS Relative Functions
    /// <summary>
    /// Scales each component by the UI root's local scale. A UI root scaled 0.0025 turns (400, 200,
    /// 0) into (1, 0.5, 0).
    /// </summary>
    public static Vector3 WorldLocalPostion_To_CameraLocalPostion(Vector3 Pos)
    {
        Pos = new Vector3(Pos.x * UI_Root.transform.localScale.x ,
                          Pos.y * UI_Root.transform.localScale.y ,
                          Pos.z * UI_Root.transform.localScale.z );

        return Pos;
    }
    #endregion

    /// <summary>
    /// Clamps the camera position around a centre of 1150 on both axes. The margin shrinks as the
    /// orthographic size grows. At size 600, X is held to about 807.1 to 1492.9 ((854-600)*1.35 =
    /// 342.9), and Y is held to about 606.1 to 1693.9 ((1155-600)*0.98 = 543.9). Z passes through
    /// unchanged.
    /// </summary>
    public static Vector3 CameraCheckPosOriginal(Vector3 Pos)
    {

        //移動實際值
        float MapCameraZoom = MapCameraSize;
        float MaxX = 1150;
        float MinX = 1150;
        float MaxY = 1150;
        float MinY = 1150;

        float X = Pos.x;
        float Y = Pos.y;
        float Z = Pos.z;
        float BoundPlus_X = ((854 - MapCameraZoom) * 1.35f);
        float BoundPlus_Y = ((1155 - MapCameraZoom) * 0.98f);

        MaxX += BoundPlus_X;
        MinX -= BoundPlus_X;

        MaxY += BoundPlus_Y;
        MinY -= BoundPlus_Y;

        if (X > MaxX)
        {
            X = MaxX;
        }
        if (X < MinX)
        {
            X = MinX;
        }
        if (Y > MaxY)
        {
            Y = MaxY;
        }
        if (Y < MinY)
        {
            Y = MinY;
        }

        return new Vector3(X, Y, Z);
    }

    #region Map Camera in Bound Check

    /// <summary>
    /// Despite the name, this returns true when the main camera's X lies outside the range 500 plus
    /// or minus (1568 - size) * 0.78, and false while it is inside.
    /// </summary>
    public static bool IsMC_InBound_X_Axis()
    {
        float MapCameraZoom = MapCameraSize;
        float MaxX = 500;
        float MinX = 500;      

        float MC_X = MainCamera.transform.position.x;

        float BoundPlus_X = ((1568 - MapCameraZoom) * 0.78f);

        MaxX += BoundPlus_X;
        MinX -= BoundPlus_X;

        if (MC_X > MaxX)
        {
            // X位置超過最大值
            return true;
        }
        if (MC_X < MinX)
        {
            // X位置超過最小值
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same test as the X version, applied to the camera's Y with the same constants.
    /// </summary>
    public static bool IsMC_InBound_Y_Axis()
    {
        float MapCameraZoom = MapCameraSize;
        float MaxY = 500;
        float MinY = 500;

        float MC_Y = MainCamera.transform.position.y;

        float BoundPlus_Y = ((1568 - MapCameraZoom) * 0.78f);

        MaxY += BoundPlus_Y;
        MinY -= BoundPlus_Y;

        if (MC_Y > MaxY)
        {
            // Y位置超過最大值
            return true;
        }
        if (MC_Y < MinY)
        {
            // Y位置超過最小值
            return true;
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Every camera move in this file passes through here. In the Field state the wider-centred
    /// rules of CameraCheckPosOriginal apply. Otherwise both axes are clamped around 500 with a
    /// margin of (1800 - size) * 0.78. At size 600 that margin is 936, so X and Y are held to -436
    /// to 1436.
    /// </summary>
    public static Vector3 CameraCheckPos(Vector3 Pos)
    {

        if (Main.GameStatus == EGameStatus.Field)
            return CameraCheckPosOriginal(Pos);

        //移動實際值
        float MapCameraZoom = MapCameraSize;
        float MaxX = 500;
        float MinX = 500;
        float MaxY = 500;
        float MinY = 500;

        float X   = Pos.x;
        float Y   = Pos.y;
        float Z   = Pos.z;
        float BoundPlus_X = ((1800 - MapCameraZoom) * 0.78f);
        float BoundPlus_Y = ((1800 - MapCameraZoom) * 0.78f);


        MaxX += BoundPlus_X;
        MinX -= BoundPlus_X;

        MaxY += BoundPlus_Y;
        MinY -= BoundPlus_Y;

        if (X > MaxX)
        {
            X = MaxX;
        }
        if (X < MinX)
        {
            X = MinX;
        }
        if (Y > MaxY)
        {
            Y = MaxY;
        }
        if (Y < MinY)
        {
            Y = MinY;
        }

        return new Vector3(X, Y, Z);
    }

    /// <summary>
    /// Returns 255 for any block outside 0 to cBlockWidth-1 on either axis. Callers can treat that
    /// as a sentinel without touching the routing table.
    /// </summary>
    public static byte GetBlockSpace(RBlockPos Block, bool IsAttacker)
    {
        if (Block.X < 0)
            return 255;

        if (Block.Y < 0)
            return 255;

        if (Block.X >= GLOBALCONST.cBlockWidth)
            return 255;

        if (Block.Y >= GLOBALCONST.cBlockWidth)
            return 255;

        return Main.SceneManager.RoutingTable[Block.X, Block.Y].GetBlockSpace(IsAttacker);
    }

    /// <summary>
    /// Sizes the sprite to the UI camera's pixel rectangle. When the root applies a pixel-size
    /// adjustment, the size is rescaled to the root's active height. For example, 1920x1080 pixels
    /// with activeHeight 720 gives a scale of 0.667, and the sprite becomes 1280x720.
    /// </summary>
    public static void MakeSpriteFullScreen(UISprite sprite)
    {
        UIRoot Root = UI_Root.GetComponent<UIRoot>();
        Camera Camera = UICamera;

        if (Root == null || Camera == null)
            return;
        // Figure out how many pixels the sprite takes up on screen
        Rect screenRect = UICamera.pixelRect;
        float screenScale = 1f;
        screenScale = Root.pixelSizeAdjustment;

        // Voila, size the sprite up to the screen dimensions, given the proper universal scaling size
        float wid = screenRect.width;
        float hgt = screenRect.height;

        if (screenScale != 1f && hgt > 1f)
        {
            float scale = Root.activeHeight / hgt;
            wid *= scale;
            hgt *= scale;
        }
        sprite.cachedTransform.localScale = new Vector3(wid, hgt, 1f);
    }


    public static Vector3 GetMoveViewPosition(byte BlockX, byte BlockY, byte BlockSpace)
    {
        if (BlockX < 0)
            BlockX = 0;
        if (BlockY < 0)
            BlockY = 0;
        // Block coordinates are clamped to the last column and row, so out-of-range input lands on
        // the map edge instead of beyond it.
        if (BlockX >= GLOBALCONST.cBlockWidth)
            BlockX = GLOBALCONST.cBlockWidth - 1;
        if (BlockY >= GLOBALCONST.cBlockWidth)
            BlockY = GLOBALCONST.cBlockWidth - 1;

        Vector3 MovePositon = Vector3.zero;

        // A BlockSpace that indexes MOVEPOSITION uses that fixed offset. Any other value, such as
        // the 255 sentinel from GetBlockSpace, gets a random offset from -24 to 23 on each axis
        // taken from the battle generator.
        if (BlockSpace >= 0 && BlockSpace < GLOBALCONST.MOVEPOSITION.Length)
        {
            MovePositon = GLOBALCONST.MOVEPOSITION[BlockSpace];
        }
        else
        {
            MovePositon = new Vector3(GlobalFunction.BattleRandom(-24, 24), GlobalFunction.BattleRandom(-24, 24), 0);

        }

        //BlockZ 設定為  BlockX + BlockY 必須為了全局精靈座標系列化而須如此處理(ex:ABlockY_Foreground)

        return new Vector3((BlockX * GLOBALCONST.BLOCKSZIE) + 48, (BlockY * GLOBALCONST.BLOCKSZIE) + 48,
                        (BlockX + BlockY) * 0.01f + BlockY * 0.01f - 1f)
                        + MovePositon;

    }

    /// <summary>
    /// Places a unit near the centre of a block, jittered by -12 to 11 on each axis from the battle
    /// generator, with the same Z ordering as GetMoveViewPosition.
    /// </summary>
    public static Vector3 GetRandomViewPosition(byte BlockX, byte BlockY)
    {
        if (BlockX < 0)
            BlockX = 0;
        if (BlockY < 0)
            BlockY = 0;
        if (BlockX >= GLOBALCONST.cBlockWidth)
            BlockX = GLOBALCONST.cBlockWidth - 1;
        if (BlockY >= GLOBALCONST.cBlockWidth)
            BlockY = GLOBALCONST.cBlockWidth - 1;


        //BlockZ 設定為  BlockX + BlockY 必須為了全局精靈座標系列化而須如此處理(ex:ABlockY_Foreground)

        return new Vector3((BlockX * GLOBALCONST.BLOCKSZIE) + GLOBALCONST.BLOCKSZIE / 2 + GlobalFunction.BattleRandom(-12, 12),
                            (BlockY * GLOBALCONST.BLOCKSZIE) + GLOBALCONST.BLOCKSZIE / 2 + GlobalFunction.BattleRandom(-12, 12),
                            (BlockX + BlockY) * 0.01f + BlockY * 0.01f - 1f);

    }


    /// <summary>
    /// Centres a building that covers Size blocks. For Size 2 at block (10, 10), the centre is at
    /// 11 blocks on each axis, multiplied by BLOCKSZIE, and Z is 0.22 + 0.11 - 1 = -0.67.
    /// </summary>
    public static Vector3 GetBuildViewPosition(byte BlockX, byte BlockY, byte Size)
    {
        if (BlockX < 0)
            BlockX = 0;
        if (BlockY < 0)
            BlockY = 0;
        if (BlockX >= GLOBALCONST.cBlockWidth)
            BlockX = GLOBALCONST.cBlockWidth - 1;
        if (BlockY >= GLOBALCONST.cBlockWidth)
            BlockY = GLOBALCONST.cBlockWidth - 1;

        float Factor = (Size / 2f);
        float TowardPosX = BlockX + Factor;
        float TowardPosY = BlockY + Factor;

        return new Vector3(TowardPosX * GLOBALCONST.BLOCKSZIE, TowardPosY * GLOBALCONST.BLOCKSZIE, (TowardPosX + TowardPosY) * 0.01f
            + TowardPosY * 0.01f - 1f);

    }

    /// <summary>
    /// Same as GetBuildViewPosition but with int coordinates and no clamping, so positions outside
    /// the grid are allowed.
    /// </summary>
    public static Vector3 GetSceneViewPosition(int BlockX, int BlockY, byte Size)
    {
        float Factor = (Size / 2f);
        float TowardPosX = BlockX + Factor;
        float TowardPosY = BlockY + Factor;

        return new Vector3(TowardPosX * GLOBALCONST.BLOCKSZIE, TowardPosY * GLOBALCONST.BLOCKSZIE, (TowardPosX + TowardPosY) * 0.01f
            + TowardPosY * 0.01f - 1f);

    }

    /// <summary>
    /// Clamps the world position into the grid's pixel area before flooring, so any input maps to a
    /// valid block. Negative positions map to block 0 and overly large ones map to the last block.
    /// </summary>
    public static RBlockPos GetDataBlockPosition(Vector3 Position)
    {
        if (Position.x < 0)
            Position.x = 0;
        if (Position.y < 0)
            Position.y = 0;

        if (Position.x >= GLOBALCONST.cBlockWidth * GLOBALCONST.BLOCKSZIE)
            Position.x = GLOBALCONST.cBlockWidth * GLOBALCONST.BLOCKSZIE - 1;
        if (Position.y >= GLOBALCONST.cBlockWidth * GLOBALCONST.BLOCKSZIE)
            Position.y = GLOBALCONST.cBlockWidth * GLOBALCONST.BLOCKSZIE - 1;

        float X = Mathf.Floor(Position.x / GLOBALCONST.BLOCKSZIE);
        float Y = Mathf.Floor(Position.y / GLOBALCONST.BLOCKSZIE);

        return new RBlockPos(X, Y);
    }

    /// <summary>
    /// Returns true only when the road map holds exactly 1 at the block; coordinates at or beyond
    /// cBlockWidth give false.
    /// </summary>
    public static bool GetBlockCanMove(byte BlockX, byte BlockY, byte MoveType)
    {
        if (BlockX >= GLOBALCONST.cBlockWidth)
            return false;

        if (BlockY >= GLOBALCONST.cBlockWidth)
            return false;

        if (Main.SceneManager.Map.RoadS[ BlockX, BlockY] == 1)
        {
            return true;
        }

        return false;
    }



    /// <summary>
    /// Unpacks bits in order, low bit index first within each byte, filling X across a row before
    /// moving to the next Y. It returns as soon as the cBlockWidth by cBlockWidth grid is full, so
    /// any extra bytes or bits are ignored.
    /// </summary>
    public static void LoadRoadBytesToArray2(byte[] Data, int ArrayLenght, ref Byte[,] Output)
    {
        //直寫法

        //1 1 1 1 0 1 0 0      1 1 0 1 0 1 1 0      1 0 1 0 1 1 1 0      1 0 1 0 0 1 0 0      1 0 1 0 1 1 1 1      1
        //V V V V V V V V      V V V V V V V V      V V V V V V V V      V V V V V V V V      V V V V V V V V      V
        //0 1 2 3 4 5 6 7      8 9 10 11 12 13 14   16 17 18 19 20 21   24 25 26 27 28 29      32

        int CacheX = 0;
        int CacheY = 0;

        for (int i = 0; i < ArrayLenght; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                if (GetBitsBoolean(Data[i], (byte)j) == true)
                {
                    Output[CacheX, CacheY] = GLOBALCONST.ROAD_CANWALK;
                }
                else
                {
                    Output[CacheX, CacheY] = GLOBALCONST.ROAD_DISABLE;
                }

                CacheX++;
                if (CacheX >= GLOBALCONST.cBlockWidth)
                {
                    CacheY++;

                    CacheX = 0;

                    if (CacheY >= GLOBALCONST.cBlockWidth)
                        return;
                }
            }
        }
    }

    /// <summary>
    /// Inverse of LoadRoadBytesToArray2. It walks the grid row by row, writing one bit per cell and
    /// starting a new byte every 8 cells. The output is reallocated here, so whatever array the
    /// caller passed in is replaced.
    /// </summary>
    public static void LoadArray2ToRoadBytes(Byte[,] Data, ref byte[] Output)
    {
        int CacheByteIdx = 0;
        byte CacheBitsIdx = 0;
        Output = new byte[(GLOBALCONST.cBlockWidth * GLOBALCONST.cBlockWidth / 8) + 1]; //73

        for (int y = 0; y < GLOBALCONST.cBlockWidth; ++y)
        {
            for (int x = 0; x < GLOBALCONST.cBlockWidth; ++x)
            {
                if (CacheBitsIdx >= 8)
                {
                    CacheBitsIdx = 0;
                    CacheByteIdx++;
                }

                if (Data[x, y] == GLOBALCONST.ROAD_CANWALK)
                    Output[CacheByteIdx] = SetBitsBoolean(Output[CacheByteIdx], CacheBitsIdx, true);
                else
                    Output[CacheByteIdx] = SetBitsBoolean(Output[CacheByteIdx], CacheBitsIdx, false);

                CacheBitsIdx += 1;
            }
        }
    }



    /// <summary>
    /// Chooses one of four diagonal facings by quadrant only. A zero X offset counts as the right
    /// side, and a zero Y offset counts as up.
    /// </summary>
    public static byte GetFortDir(Vector3 TargetPos, Vector3 SelfPos)
    {
        Vector3 Pos = TargetPos - SelfPos;

        if (Pos.x > 0)
        {
            if (Pos.y >= 0)
                return GLOBALCONST.ABUILD_FACE_UPRIGHT;
            else
                return GLOBALCONST.ABUILD_FACE_DOWNRIGHT;
        }
        else if (Pos.x < 0)
        {
            if (Pos.y >= 0)
                return GLOBALCONST.ABUILD_FACE_UPLEFT;
            else
                return GLOBALCONST.ABUILD_FACE_DOWNLEFT;
        }
        else
        {
            if (Pos.y >= 0)
                return GLOBALCONST.ABUILD_FACE_UPRIGHT;
            else
                return GLOBALCONST.ABUILD_FACE_DOWNRIGHT;
        }

    }


    /// <summary>
    /// Picks the facing from which offset component is larger. Offset (3, 1) gives UPRIGHT and (1,
    /// 3) gives UPLEFT. Offset (3, -1) gives UPRIGHT and (1, -3) gives DOWNRIGHT. Offset (-3, 1)
    /// gives DOWNLEFT, (-1, 3) gives UPLEFT, (-3, -1) gives DOWNLEFT and (-1, -3) gives DOWNRIGHT.
    /// </summary>
    public static byte GetTargetDir(Vector3 TargetPos, Vector3 SelfPos)
    {
        Vector3 Pos = TargetPos - SelfPos;

        if (Pos.x >= 0) //Right X
        {
            if (Pos.y >= 0) //Top Y
            {
                if (Pos.x > Pos.y)
                    return GLOBALCONST.ABUILD_FACE_UPRIGHT;
                else
                    return GLOBALCONST.ABUILD_FACE_UPLEFT;
            }
            else //Down Y
            {
                if (Pos.x > -Pos.y)
                    return GLOBALCONST.ABUILD_FACE_UPRIGHT;
                else
                    return GLOBALCONST.ABUILD_FACE_DOWNRIGHT;
            }
        }
        else //Left X
        {
            if (Pos.y >= 0) //Top Y
            {
                if (-Pos.x > Pos.y)
                    return GLOBALCONST.ABUILD_FACE_DOWNLEFT;
                else
                    return GLOBALCONST.ABUILD_FACE_UPLEFT;
            }
            else //Down Y
            {
                if (Pos.y >= Pos.x)
                    return GLOBALCONST.ABUILD_FACE_DOWNLEFT;
                else
                    return GLOBALCONST.ABUILD_FACE_DOWNRIGHT;
            }
        }
    }

    /// <summary>
    /// Only a shared row or column picks a specific facing. The same block, or any diagonal
    /// difference, returns UPRIGHT.
    /// </summary>
    public static byte GetBlockDir(byte TargetPosX, byte TargetPosY, byte NowPosX, byte NowPosY)
    {
        if (TargetPosX == NowPosX && TargetPosY == NowPosY)
            return GLOBALCONST.ABUILD_FACE_UPRIGHT;

        if (TargetPosX == NowPosX)
        {
            if (TargetPosY > NowPosY)
                return GLOBALCONST.ABUILD_FACE_UPLEFT;
            else
                return GLOBALCONST.ABUILD_FACE_DOWNRIGHT;
        }
        else if (TargetPosY == NowPosY)
        {
            if (TargetPosX > NowPosX)
                return GLOBALCONST.ABUILD_FACE_UPRIGHT;
            else
                return GLOBALCONST.ABUILD_FACE_DOWNLEFT;
        }

        return GLOBALCONST.ABUILD_FACE_UPRIGHT;
    }



    /// <summary>
    /// Shifts the target back 4 blocks on both axes before converting it to world units. The camera
    /// position is then clamped by CameraCheckPos at Z -1000.
    /// </summary>
    public static void FocusOnBlock(RBlockPos MapPos)
    {
        int ModifyX = MapPos.X - 4;
        int ModiftyY = MapPos.Y - 4;
        MainCamera.transform.position =
            CameraCheckPos(new Vector3(ModifyX * GLOBALCONST.BLOCKSZIE,
                                        ModiftyY * GLOBALCONST.BLOCKSZIE,
                                        -1000f));
    }
    public static void FocusOnBlock_Origin(RBlockPos MapPos)
    {
        int ModifyX = MapPos.X;
        int ModiftyY = MapPos.Y;
        MainCamera.transform.position =
            CameraCheckPos(new Vector3(ModifyX * GLOBALCONST.BLOCKSZIE,
                                        ModiftyY * GLOBALCONST.BLOCKSZIE,
                                        -1000f));
    }

    public static void SetMapCamera(float X, float Y)
    {
        MainCamera.transform.position = CameraCheckPos(
            new Vector3(X, Y, -1000f));
    }

    public static void SetMapCameraCenter(float X, float Y)
    {
        MainCamera.transform.position = CameraCheckPos(
            new Vector3(X, Y, -750f));
    }

    /// <summary>
    /// Z -750 is used for the centred view and -1000 otherwise. The position is clamped before the
    /// control manager updates the maximum camera size.
    /// </summary>
    public static void SetMapCamera(bool ZoomIn, bool Center)
    {
        Vector3 NowPos = MainCamera.transform.position;
        int ZPos;
        if (Center == false)
        {
            ZPos = -1000;
        }
        else
        {
            ZPos = -750;
        }

        MainCamera.transform.position = CameraCheckPos(
            new Vector3(NowPos.x, NowPos.y, ZPos));

      
        Main.ContralManager.SetMaxCameraSize(ZoomIn);
        
    }

    /// <summary>
    /// The setter copies the size to the ground, sky, light, select and light-top cameras so they
    /// stay aligned; the UI camera is left out. It then re-clamps the position, because
    /// CameraCheckPos bounds depend on this size.
    /// </summary>
    public static float MapCameraSize
    {
        get { return MainCamera.orthographicSize; }
        set
        {
            MainCamera.orthographicSize = value;
            GroundCamera.orthographicSize = MainCamera.orthographicSize;
            SkyCamera.orthographicSize = MainCamera.orthographicSize;
            LightCamera.orthographicSize = MainCamera.orthographicSize;
            SelectCamera.orthographicSize = MainCamera.orthographicSize;
            LightTopCamera.orthographicSize = MainCamera.orthographicSize;
            MainCamera.transform.position = CameraCheckPos(MainCamera.transform.position);
        }
    }
    #region 取得特定戰力
    /// <summary>
    /// Adds up battle scores for buildings until the first building with ID 0. For each building,
    /// it adds its garrison troops until the first troop ID of 0 or above 100. Finally it adds unit
    /// 71 at its level from LVs.
    /// </summary>
    public static int GetDefPointformMap(RDBMap Map, RDBTroopS_Lv LVs)
    {
        int _Value = 0;

        //城堡
        for (int i = 0; i < Map.BuildS.Length; i++)
        {
            if (Map.BuildS[i].ID == 0)
                break;

            _Value += GetUnitBattleScore(Map.BuildS[i].ID, Map.BuildS[i].LV);
            //城堡駐兵
            for (int j = 0; j < Map.BuildS[i].TroopIDS.Length; j++)
            {
                byte TroopID = Map.BuildS[i].TroopIDS[j];


                if (TroopID <= 0) //沒部隊了 所以不檢查下一筆了
                    break;
                if (TroopID > 100) //100以後是獸欄區
                    break; //不檢查獸欄區
                _Value +=  GetUnitBattleScore(TroopID, LVs[TroopID]);
            }
        }
        
        //玩家禦龍者 ID 71
        _Value +=  GetUnitBattleScore(71 , LVs[71]);

        return _Value;

    }


    #endregion 

    #region 城堡升級中 HP上升光芒特效ID
    /// <summary>
    /// Unknown sizes fall back to the third size's effect ID.
    /// </summary>
    public static ushort GetUpgradeAndHPPlusLightID_BySize(int Size)
    {
        int Value = Size;

        switch (Value)
        {
            case GLOBALCONST.SMALLVALUE:
                return GLOBALCONST.UPGRADE_BUILD_SIZE1;
            case GLOBALCONST.MEDIUMVALUE:
                return GLOBALCONST.UPGRADE_BUILD_SIZE2;
            case GLOBALCONST.LARGEVALUE:
                return GLOBALCONST.UPGRADE_BUILD_SIZE3;
            case GLOBALCONST.XLARGEVALUE:
                return GLOBALCONST.UPGRADE_BUILD_SIZE4;

        }
        return GLOBALCONST.UPGRADE_BUILD_SIZE3;
    }
    #endregion

    /// <summary>
    /// Adds a new TweenPosition on every call, so calling it twice on one object leaves two tweens
    /// running. The other Set helpers behave the same way, except SetTweenScale.
    /// </summary>
    public static TweenPosition SetTweenPosition(GameObject Obj, UITweener.Style Style, UITweener.Method Method, float Delay,
                                                float Duration, Vector3 From, Vector3 To)
    {
        TweenPosition TW = Obj.AddComponent<TweenPosition>();
        TW.style = Style;
        TW.method = Method;
        TW.delay = Delay;
        TW.duration = Duration;
        TW.from = From;
        TW.to = To;
        return TW;
    }

    public static TweenAlpha SetTweenAlpha(GameObject Obj, UITweener.Style Style, UITweener.Method Method, float Delay,
                                           float Duration, float From, float To)
    {
        TweenAlpha TW = Obj.AddComponent<TweenAlpha>();
        TW.style = Style;
        TW.method = Method;
        TW.delay = Delay;
        TW.duration = Duration;
        TW.from = From;
        TW.to = To;
        return TW;
    }

    public static TweenAlpha SetTweenAlpha(GameObject Obj, UITweener.Style Style, UITweener.Method Method,
                                        float Duration, float From, float To)
    {
        return SetTweenAlpha(Obj, Style, Method, 0, Duration, From, To);
    }

    public static TweenScale SetTweenScale(GameObject Obj, UITweener.Style Style, UITweener.Method Method,
                                            float Duration, Vector3 From, Vector3 To)
    {
        // Reuses an existing TweenScale when one is present, so repeated calls reconfigure a
        // single component.
        TweenScale TW = Obj.GetComponent<TweenScale>();

        if (TW == null)
            TW = Obj.AddComponent<TweenScale>();

        TW.style = Style;
        TW.method = Method;
        TW.duration = Duration;
        TW.from = From;
        TW.to = To;
        return TW;
    }

    /// <summary>
    /// Points the shared MainTween at the object and fires its click handler, which plays the
    /// object's tweens forward or in reverse.
    /// </summary>
    public static void TweenTargetEvent(GameObject Obj, bool Forward)
    {
        if (Forward)
        {
            MainTween.playDirection = AnimationOrTween.Direction.Forward;
        }
        else
        {
            MainTween.playDirection = AnimationOrTween.Direction.Reverse;
        }
        MainTween.tweenTarget = Obj;
        MainTween.OnClick();

    }

    public static TweenColor SetTweenColor(GameObject Obj, UITweener.Style Style, UITweener.Method Method, 
                                            float Duration, Color From, Color To)
    {
        TweenColor TW = Obj.AddComponent<TweenColor>();
        TW.style = Style;
        TW.method = Method;
        TW.duration = Duration;
        TW.from = From;
        TW.to = To;
        return TW;
    }

    public static TweenRotation SetTweenRotation(GameObject Obj, UITweener.Style Style, UITweener.Method Method,
                                    float Duration, Vector3 From, Vector3 To)
    {
        TweenRotation TW = Obj.AddComponent<TweenRotation>();
        TW.style = Style;
        TW.method = Method;
        TW.duration = Duration;
        TW.from = From;
        TW.to = To;
        return TW;
    }

    /// <summary>
    /// 轉換 RDBMap 至 RMissionMap
    /// 意即排除 RDBMap 中沒有 Build 的資料
    /// </summary>
    public static RMissionMap RMapToRMissionMap(byte id, RDBMap srcData)
    {
        // Two passes: the first counts builds with a nonzero ID to size the array exactly, and the
        // second copies clones of them. Zero-ID entries anywhere in the array are skipped, not
        // just at the end.
        RMissionMap missionMap = new RMissionMap();
        missionMap.ID = id;
        ushort count = 0;
        foreach (RDBBuild build in srcData.BuildS)
        {
            if (build.ID == 0)
                continue;
            ++count;
        }
        missionMap.BuildNumber = count;
        missionMap.Builds = new RDBBuild[count];
        count = 0;
        foreach (RDBBuild build in srcData.BuildS)
        {
            if (build.ID == 0)
                continue;
            missionMap.Builds[count] = build.Clone();
            ++count;
        }

        missionMap.Road = srcData.RoadS.Clone();
        return missionMap;
    }

    /// <summary>
    /// Copies builds into the new map's BuildS slots from index 0. If Builds is longer than BuildS,
    /// the indexing throws IndexOutOfRangeException.
    /// </summary>
    public static RDBMap RMissionMapToRMap(RMissionMap srcData)
    {
        RDBMap RMap = new RDBMap();
        for (int i = 0; i < srcData.Builds.Length; i++)
        {
            RMap.BuildS[i] = srcData.Builds[i].Clone();
        }
        RMap.RoadS = srcData.Road.Clone();
        return RMap;
    }
    
}
