/*
 * Keeps one scene-wide registry of everything placed on the 24 by 24 city grid: attacking and
 * defending battle units, terrain and road tiles, decorative scene units, rubble, and light and
 * icon effects. Each kind is stored in a dictionary keyed by a running unit ID or by a building
 * serial. Entry points such as LoadMainCity, ShowVisitCity, LoadBuildCity and ShowBattleCity clear
 * everything, store a map, and then create roads, buildings, ground sprites, trees and defending
 * soldiers in a fixed order. Alongside the dictionaries, a routing table per cell records the
 * units standing there, the building or trap occupying it, its road and building links, and
 * movement weights; GetBlockWeight, NPCMoveInBlock and NPCMoveOutBlock read and update it.
 * Ground-edge prefabs are loaded by a coroutine from encrypted asset bundles, and CountProgress
 * must run first to set up progress reporting.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using LanmeLor.Download;
using Object = UnityEngine.Object;

/// <summary>
/// Scene 的管理
/// </summary>
public class SceneManage : IGameReStart, IProgress
{
    /// <summary>
    /// Default start cell (11, 0). ClearData restores both StartPos and EndPoint to it, and
    /// ShowCityGround places the start flag from these constants rather than from the current
    /// StartPos.
    /// </summary>
    private const int STARTPOS_X = 11;
    private const int STARTPOS_Y = 0;

    /// <summary>
    /// Backing field for Instance; it stays null until the first access.
    /// </summary>
    private static SceneManage s_Instance;

    /// <summary>
    /// Created by CountProgress and exposed through the IProgress Progress property. It is null
    /// before CountProgress runs and again after CleanupProgressData.
    /// </summary>
    private ProgressData _progressData = null;
    //讀址列表
    private string[] _fullPathNames = null;

    /// <summary>
    /// Ground-edge prefabs keyed by ground kind (0 to 3 from GetGroundEdgeNumber). The loader
    /// coroutine fills it and ShowCityGround instantiates from it.
    /// </summary>
    private Dictionary<int, Object> _GroundEdgePrefabList = null;//建築地景消息

    /// <summary>
    /// Battle units keyed by unit ID. The defender list holds buildings and edit buildings as well
    /// as NPCs, so every lookup below filters by type before casting.
    /// </summary>
    private Dictionary<int, BattleUnit> _DefancerList = null;                   //防守方列表
    private Dictionary<int, BattleUnit> _AttackerList = null;                   //攻擊方列表

    private Dictionary<int, TerrainUnit> _TerrainUnitList = null;               //地形列表
    private Dictionary<int, SceneUnit> _SceneUnitList = null;                   //場景單位列表
    /// <summary>
    /// Effects spawned for each stored rubble tile, keyed the same way as BrokenTerrainUnitList so
    /// that ClearBrokenBuild can remove both entries for one key.
    /// </summary>
    private Dictionary<int, RenderLight[]> _BrokenRenderLightUnitList = null;   //破壞的地形列表
    private Dictionary<int, TerrainUnit> _BrokenTerrainUnitList = null;         //破壞的地形列表
    /// <summary>
    /// Scratch list used by AddBrokenBuild_in_BrokenBuildList to collect effects; it is copied to
    /// an array and cleared at the end of each call.
    /// </summary>
    private List<RenderLight> tempRenderLight = null;                           //鎖創建的破壞物件 暫存
    /// <summary>
    /// Buildings that ShowCity finds at 0 HP. ShowDeadCity plays their death and then empties the
    /// list.
    /// </summary>
    private List<BuildUnit> _DeadBuildUnit = null;                              //死亡的建築物件

    /// <summary>
    /// Wait-build lights and buff lights are keyed by building serial, not by unit ID, because the
    /// save data's level-up and buff slots refer to serials.
    /// </summary>
    private Dictionary<int, RenderLight> _WaitBuildLightList = null;            //等待建築的光環列表
    private Dictionary<int, RenderLight> _BuffBuildLightList = null;            //等待建築的光環列表

    /// <summary>
    /// Next unit ID, shared by every Add method and every list, so IDs stay distinct across lists.
    /// ClearObjectList resets it to 1 and ShowBuildCity sets it to 2001.
    /// </summary>
    private int _NowUnitID = 1;         //Scene內的唯一ID
    private GameObject Sky = null;      //背景
    private GameObject Grid = null;     //格子
    private GameObject Ground = null;   //地板
    private GameObject GroundEdge = null;   //地板
    private RenderContral StartFlag = null; //起始畫記

    private RBlockPos _StartPos = new RBlockPos(STARTPOS_X, STARTPOS_Y);        //部隊起始位置
    /// <summary>
    /// Moved to a power podium's corner cell by AddBuildUnit in battle or the main city; otherwise
    /// it keeps the default from ClearData.
    /// </summary>
    private RBlockPos _EndPoint;                                                //目的地位置

    /// <summary>
    /// One entry per grid cell, indexed [x, y] with each coordinate in 0..23. An entry holds the
    /// occupying unit IDs per side, building and trap IDs, road and building links, weights and the
    /// flood-fill flag.
    /// </summary>
    private RoutingTableData[,] _RoutingTable = null;   //NPC移動也線路判斷使用     

    private RDBMap _Map;                                //DBMap

    /// <summary>
    /// Unit ID of the castle edit unit. It is 0 until AddBuildEditUnit adds the castle type, and
    /// GetCastle looks it up in DefancerList.
    /// </summary>
    private int _CastleUnitID = 0;

    /// <summary>
    /// Colors are given as 0 to 255 channels divided into Unity's 0 to 1 range, so each value is a
    /// fraction such as 209/255.
    /// </summary>
    private Color Color_Red = new Color(209.0f / 255.0f, 58.0f / 255.0f, 67.0f / 255.0f, 255.0f / 255.0f);
    private Color Color_Blue = new Color(54.0f / 255.0f, 144.0f / 255.0f, 243.0f / 255.0f, 255.0f / 255.0f);
    private Color Color_Green = new Color(90.0f / 255.0f, 232.0f / 255.0f, 131.0f / 255.0f, 255.0f / 255.0f);

    private Color DragonColor = new Color(141.0f / 255.0f, 0.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f);
    private Color DragonColor_Gold = new Color(255.0f / 255.0f, 215.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f);
    private Color DragonColor_Silver = new Color(240.0f / 255.0f, 240.0f / 255.0f, 245.0f / 255.0f, 255.0f / 255.0f);
    private Color DragonColor_Black = new Color(115.0f / 255.0f, 115.0f / 255.0f, 125.0f / 255.0f, 255.0f / 255.0f);

    private Color DragonColorStyle1 = new Color(141.0f / 255.0f, 0.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f);
    private Color DragonColorStyle2 = new Color(141.0f / 255.0f, 50.0f / 255.0f, 140.0f / 255.0f, 255.0f / 255.0f);
    private Color DragonColorStyle3 = new Color(92.0f / 255.0f, 92.0f / 255.0f, 92.0f / 255.0f, 255.0f / 255.0f);

    /// <summary>
    /// Upgrade icons keyed by building serial. They are kept across UpdatableBuildCheck calls so
    /// that an icon is repositioned rather than recreated.
    /// </summary>
    private Dictionary<int, RenderContral> _UpdateableBuildLightList = new Dictionary<int, RenderContral>();

    /// <summary>
    /// Buff components keyed by building serial. CleanBuffBuildLight creates it lazily, and
    /// AddUnitBuff depends on that having happened.
    /// </summary>
    private Dictionary<int, UpdateableBuildBuff> m_BuildBuffSerialList; // 升級建築編號列表 

    /// <summary>
    /// Flasher object that exists only while at least one upgrade icon is shown;
    /// UpdatableBuildCheck creates it and closes it.
    /// </summary>
    private UpdateableBuildFlasher mFlasher;

    /// <summary>
    /// Private, so Instance is the only way to create the object. Every collection is allocated
    /// before ClearData, ClearObjectList and ClearRoutingTable run, because those methods iterate
    /// or clear the collections and would throw on null ones.
    /// </summary>
    private SceneManage()
    {
        _GroundEdgePrefabList = new Dictionary<int, Object>();  //地板物件
        _AttackerList = new Dictionary<int, BattleUnit>();      //攻擊方列表
        _DefancerList = new Dictionary<int, BattleUnit>();      //防守方列表
        _TerrainUnitList = new Dictionary<int, TerrainUnit>();  //地形列表

        _SceneUnitList = new Dictionary<int, SceneUnit>();              //場景單位列表
        _WaitBuildLightList = new Dictionary<int, RenderLight>();       //等待建築的光環列表
        _BuffBuildLightList = new Dictionary<int, RenderLight>();       //Buff的光環列表
        _BrokenRenderLightUnitList = new Dictionary<int, RenderLight[]>();  //破壞的地形列表
        _BrokenTerrainUnitList = new Dictionary<int, TerrainUnit>();        //破壞的地形列表
        tempRenderLight = new List<RenderLight>();                          //破壞的地形列表
        _DeadBuildUnit = new List<BuildUnit>();                             //死亡的建築物件

        _EndPoint = new RBlockPos();                                        //目的地位置
        _Map = new RDBMap();                                                //DBMap
        // Each of the 576 cells is initialised in place through its array element. The same 24 by
        // 24 bound is hard-coded in the coordinate checks throughout this class, so changing the
        // grid size means changing them all.
        _RoutingTable = new RoutingTableData[24, 24];                       //NPC移動也線路判斷使用  
        for (int i = 0; i < 24; i++)
        {
            for (int j = 0; j < 24; j++)
            {
                _RoutingTable[i, j].Init();
            }
        }

        ClearData();
        ClearObjectList();
        ClearRoutingTable();
    }

    public Color ColorRed
    {
        get { return Color_Red; }
    }

    public Color ColorBlue
    {
        get { return Color_Blue; }
    }

    /// <summary>
    /// 主角會武藝之後的主隨從顏色
    /// </summary>
    public Color ColorGeneralMe
    {
        // The integer channels are divided by 255 on every read, which gives (8/255, 80/255,
        // 140/255, 1); a new Color is built each time.
        get { return new Color(8, 80, 140, 255) / 255; }
    }

    /// <summary>
    /// 主角會武藝之後的敵武將顏色
    /// </summary>
    public Color ColorGeneralEnemy
    {
        get { return new Color(116, 8, 140, 255) / 255; }
    }

    /// <summary>
    /// Created on first access; later accesses return the same object. All callers therefore share
    /// one set of unit lists and one routing table.
    /// </summary>
    public static SceneManage Instance 
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new SceneManage();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// IDs 72, 73 and 74 get their dragon tint and anything else gets white. This is the same ID
    /// set that IsHeroDragon accepts, and AddNPCUnit_Def uses it for those three table IDs.
    /// </summary>
    public Color GetDragonColor(int ID)
    {
        switch (ID)
        {
            case 72:
                return DragonColor_Gold;
            case 73:
                return DragonColor_Silver;
            case 74:
                return DragonColor_Black;
            default:
                return Color.white;
        }
    }

    public bool IsHeroDragon(int ID)
    {
        switch (ID)
        {
            case 72:
            case 73:
            case 74:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Performs the same reset as the constructor and adds ClearOtherObject, which also destroys
    /// the sky, grid, ground and ground-edge objects. Units are destroyed before their dictionaries
    /// are emptied, and NowUnitID returns to 1.
    /// </summary>
    public void GameReStart()
    {
        ClearData();
        ClearObjectList();
        ClearRoutingTable();
        ClearOtherObject();
    }

    public Dictionary<int, BattleUnit> DefancerList
    {
        get { return _DefancerList; }
        set { _DefancerList = value; }
    }

    public Dictionary<int, BattleUnit> AttackerList
    {
        get { return _AttackerList; }
        set { _AttackerList = value; }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException when the key already exists, so callers must pass an
    /// unused ID. The Add methods pass NowUnitID and increment it afterwards to keep keys distinct.
    /// </summary>
    public void DefancerListAddValue(int aIndex, BattleUnit aUnit)
    {
        _DefancerList.Add(aIndex, aUnit);
    }

    public void AttackerListAddValue(int aIndex, BattleUnit aUnit)
    {
        _AttackerList.Add(aIndex, aUnit);
    }

    public Dictionary<int, TerrainUnit> TerrainUnitList
    {
        get { return _TerrainUnitList; }
        set { _TerrainUnitList = value; }
    }

    public Dictionary<int, SceneUnit> SceneUnitList
    {
        get { return _SceneUnitList; }
        set { _SceneUnitList = value; }
    }

    public Dictionary<int, RenderLight[]> BrokenRenderLightUnitList
    {
        get { return _BrokenRenderLightUnitList; }
        set { _BrokenRenderLightUnitList = value; }
    }

    public Dictionary<int, TerrainUnit> BrokenTerrainUnitList
    {
        get { return _BrokenTerrainUnitList; }
        set { _BrokenTerrainUnitList = value; }
    }

    public Dictionary<int, RenderLight> WaitBuildLightList
    {
        get { return _WaitBuildLightList; }
        set { _WaitBuildLightList = value; }
    }

    public Dictionary<int, RenderLight> BuffBuildLightList
    {
        get { return _BuffBuildLightList; }
        set { _BuffBuildLightList = value; }
    }

    public Dictionary<int, RenderContral> UpdateableBuildLightList
    {
        get { return _UpdateableBuildLightList; }
        set { _UpdateableBuildLightList = value; }
    }

    #region 顯示相關參數

    /// <summary>
    /// SceneUnit內的目前ID
    /// </summary>
    public int NowUnitID
    {
        // Reading this gives the ID that the next created unit will receive.
        get { return _NowUnitID; }
        set { _NowUnitID = value; }
    }

    /// <summary>
    /// 起始點
    /// </summary>
    public RBlockPos StartPos
    {
        get { return _StartPos; }
        set 
        {
                // Positions outside the grid are ignored silently: setting (24, 5) leaves the old
                // start unchanged. (11, 0) is accepted and, when a start flag exists, also moves
                // the flag to that cell's view position.
                if (value.X < 0 || (byte)value.X >= 24)
                    return;
                if (value.Y < 0 || (byte)value.Y >= 24)
                    return;

                if (StartFlag != null)
                {
                    StartFlag.Position = GlobalFunction.GetBuildViewPosition((byte)value.X,
                                                                         (byte)value.Y, 1);
                }
            _StartPos = value;
        }
    }

    /// <summary>
    /// 目的地點，在戰略時有效
    /// </summary>
    public RBlockPos EndPoint
    {
        get { return _EndPoint; }
        set { _EndPoint = value; }
    }

    /// <summary>
    /// 防守方可攻擊路線查找表
    /// PS:陸地的Def職業應該全部都可以到達
    /// </summary>
    public RoutingTableData[,] RoutingTable
    {
        get { return _RoutingTable; }
        set { _RoutingTable = value; }
    }

    /// <summary>
    /// 地圖資料
    /// </summary>
    public RDBMap Map
    {
        get { return _Map; }
        set { _Map = value; }
    }

    /// <summary>
    /// The mission overload of LoadCityData is where this class computes DefPoint; the other
    /// loaders take it from the map they clone.
    /// </summary>
    public int DefPoint
    {
        get { return _Map.DefPoint; }
    }
    #endregion
    #region 資源載入程序

    /// <summary>
    /// 計算等待時要用的進度列
    /// </summary>
    public void CountProgress()
    {
        //計算版圖列表上的地板contain數量
        _fullPathNames = GlobalFunction.GetAssetNamesFormDir("Assetbundle/GroundEdge/", "*.dat");

        // Must run before LoadAllGroundEdgePerfab_FromLocal, which reads both _fullPathNames and
        // _progressData. Maximum equals the number of .dat files found, and the loader calls
        // PerformStep for each file, so progress ends at Maximum.
        _progressData = new ProgressData();
        _progressData.Maximum = _fullPathNames.Length;
    }

    /// <summary>
    /// 載入地形表內的所有地板名稱，並載入半透明與透明的地板Prefab
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadAllGroundEdgePerfab_FromLocal()
    {
        // Runs as a coroutine. Each file is read into memory, decrypted and turned into an
        // AssetBundle, and its GameObjects are filed by ground kind. The dictionary is emptied
        // first, so a later run replaces the prefabs instead of adding to them.
        _progressData.PrefixText = "載入中";
        AssetBundle tempbundle = null;
        _GroundEdgePrefabList.Clear();
        for (int i = 0; i < _fullPathNames.Length; i++)
        {
            _progressData.ProgressText = Path.GetFileName(_fullPathNames[i]);

            // WWWStream receives a file URL built from the local absolute path. The loop below
            // waits in fixed-update steps until the node reports that its bytes are ready.
            string filename = "file:///" + _fullPathNames[i];
            WWWStream.node node = new WWWStream.node();
            node.url = filename;
            yield return Main.MainCoroutine(WWWStream.RunWWWStream(node));
            while (!node.isDone)
            {
                yield return new WaitForFixedUpdate();
            }
            byte[] buff = node.buff;
            // The bytes pass through DecryptionBytes before Unity parses them as a bundle.
            buff = LanmeLor.Memory.EngineTools.DecryptionBytes(buff);
            // CreateFromMemory is asynchronous, so the loop waits for isDone before reading
            // assetBundle.
            AssetBundleCreateRequest bundle = AssetBundle.CreateFromMemory(buff);

            while (!bundle.isDone)
            {
                yield return new WaitForFixedUpdate();
            }
            buff = null;
            if (bundle.assetBundle == null)
            {
                tempbundle = bundle.assetBundle;
                _progressData.PerformStep();
                continue;
            }

            // Only GameObject assets are requested. The is-GameObject check further down applies
            // the same filter again to each object.
            Object[] ObjS = bundle.assetBundle.LoadAll(typeof(GameObject));
            if (ObjS.Length == 0)
            {
                _progressData.PerformStep();
                continue;
            }

            // Unload(false) releases the bundle but keeps the objects already loaded into ObjS, so
            // the prefabs stay usable after the bundle is gone.
            bundle.assetBundle.Unload(false);
            bundle = null;
            if (ObjS == null)
                continue;

            for (int j = 0; j < ObjS.Length; j++)
            {
                // Names other than the four known ones give -1 and are skipped; see
                // GetGroundEdgeNumber.
                int GroundKind = GetGroundEdgeNumber(ObjS[j].name);
                if (GroundKind == -1)
                    continue;

                if (!(ObjS[j] is GameObject))
                    continue;

                // The first prefab found for a kind is kept. Later prefabs with the same kind are
                // only logged.
                if (_GroundEdgePrefabList.ContainsKey(GroundKind) == false)
                {
                    _GroundEdgePrefabList.Add(GroundKind, ObjS[j]);
                }
                else
                {
                    Debug.LogError(ObjS[j].name + " 地板名稱重複");
                }

            }
            // One step per processed file keeps the progress bar in line with the file count set
            // in CountProgress.
            _progressData.PerformStep();
        }

        if (tempbundle != null)
            tempbundle.Unload(false);
        // Setting the path list to null means this coroutine cannot run again without another call
        // to CountProgress.
        _fullPathNames = null;
    }

    /// <summary>
    /// The byte argument is widened to int for the lookup. The result is null when no prefab of
    /// that kind was loaded, for example any value outside 0 to 3.
    /// </summary>
    public Object GetGroundEdgePrefab(byte GroundType)
    {
        Object obj = null;
        if (_GroundEdgePrefabList.ContainsKey(GroundType))
            obj = _GroundEdgePrefabList[GroundType];
        return obj;
    }

    /// <summary>
    /// Uses DestroyImmediate with allowDestroyingAssets set, so the objects are removed before the
    /// method returns. ShowCityGround instead uses Object.Destroy, which waits until the end of the
    /// frame.
    /// </summary>
    void ClearOtherObject()
    {
        Object.DestroyImmediate(Sky, true);
        Sky = null;

        Object.DestroyImmediate(Grid, true);
        Grid = null;

        Object.DestroyImmediate(Ground, true);
        Ground = null;

        Object.DestroyImmediate(GroundEdge, true);
        GroundEdge = null;
    }
    /// <summary>
    /// Calls Destroy on every unit before each dictionary is cleared, so the units' render objects
    /// are released. It then resets the ID counter, so IDs start again from 1.
    /// </summary>
    void ClearObjectList()
    {
        foreach (KeyValuePair<int, SceneUnit> item in SceneUnitList)
        {
            item.Value.Destroy();
        }
        SceneUnitList.Clear();

        foreach (KeyValuePair<int, TerrainUnit> item in TerrainUnitList)
        {
            item.Value.Destroy();
        }
        TerrainUnitList.Clear();

        foreach (KeyValuePair<int, BattleUnit> item in DefancerList)
        {
            item.Value.Destroy();
        }
        DefancerList.Clear();

        foreach (KeyValuePair<int, BattleUnit> item in AttackerList)
        {
            item.Value.Destroy();
        }
        AttackerList.Clear();
        
        //清除時就重建了
        NowUnitID = 1;

    }

    /// <summary>
    /// 清除線路表
    /// </summary>
    void ClearRoutingTable()
    {
        // Clear is applied in place to each of the 576 cells; the table is reused rather than
        // reallocated.
        for (int j = 0; j < 24; j++)
        {
            for (int i = 0; i < 24; i++)
            {
                _RoutingTable[i, j].Clear();
            }
        }
    }

    /// <summary>
    /// Empties the map data and moves both the start and end positions back to (11, 0). EndPoint
    /// moves again only when AddBuildUnit places a power podium in battle or the main city.
    /// </summary>
    void ClearData()
    {
        _Map.Clear();
        _StartPos.X = STARTPOS_X;
        _StartPos.Y = STARTPOS_Y;
        _EndPoint.X = STARTPOS_X;
        _EndPoint.Y = STARTPOS_Y;
    }
    #endregion

    /// <summary>
    /// 依據給定的戰鬥ID，找到並回傳它的屍體
    /// </summary>
    /// <param name="UnitID"></param>
    /// <returns></returns>
    public BattleUnit GetBattleUnit(int UnitID)
    {
        // Defenders are checked before attackers, so an ID present in both lists would return the
        // defender. The result is null when neither list has the ID.
        if (DefancerList.ContainsKey(UnitID))
            return DefancerList[UnitID];
        if (AttackerList.ContainsKey(UnitID))
            return AttackerList[UnitID];
        return null;
    }

    /// <summary>
    /// 依據給定的位置，找到攻方的NPC,
    /// </summary>
    /// <param name="Pos"></param>
    /// <returns>假如沒有這個NPC印會回傳null。</returns>
    public NPCUnit GetAtkNPCUnit(RBlockPos Pos)
    {
        // Linear scan of the attackers. Non-NPC units are skipped, and the first NPC whose
        // isPointed accepts Pos is returned, in dictionary enumeration order.
        foreach (KeyValuePair<int, BattleUnit> item in AttackerList)
        { 
            if (item.Value is NPCUnit)
            {
                NPCUnit temp = (NPCUnit)item.Value;
                if (temp.isPointed(Pos))
                {
                    return temp;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 依據給定的位置，找到防守方的NPC,
    /// </summary>
    /// <param name="Pos"></param>
    /// <returns>假如沒有這個NPC印會回傳null。</returns>
    public NPCUnit GetDefNPCUnit(RBlockPos Pos)
    {
        foreach (KeyValuePair<int, BattleUnit> item in DefancerList)
        {
            if (item.Value is NPCUnit)
            {
                NPCUnit temp = (NPCUnit)item.Value;
                if (temp.isPointed(Pos))
                {
                    return temp;
                }
            }
        }
        return null;
    }

    public NPCUnit_Dragon GetDragonUnit(bool isDefancer)
    {
        // Returns the first NPCUnit_Dragon on the chosen side, or null. Only units created under
        // the Normal or an unlisted replay version can be dragons, because Beginner and Old
        // versions create plain NPCUnit objects.
        Dictionary<int, BattleUnit> tempList;
        if (isDefancer)
        {
            tempList = DefancerList;
        }
        else 
        {
            tempList = AttackerList;
        }

        foreach (KeyValuePair<int, BattleUnit> item in tempList)
        {
            if (item.Value is NPCUnit_Dragon)
            {
                return item.Value  as NPCUnit_Dragon;
            }
        }
        return null;
    }

    public BuildEditUnit GetBuildEditUnitByNpcID(int npcID, bool isDefancer)
    {
        Dictionary<int, BattleUnit> tempList;
        if (isDefancer)
        {
            tempList = DefancerList;
        }
        else
        {
            tempList = AttackerList;
        }

        // Matches on Data.ID, the table ID, not on the UnitID key. When several edit units share a
        // kind, the first one enumerated is returned.
        foreach (BattleUnit item in tempList.Values)
        {
            if (item is BuildEditUnit)
            {

                if(item.Data.ID == npcID)
                {
                    return item as BuildEditUnit;
                }
            }
        }
        return null;
    }


    public BuildEditUnit GetCastle()
    {
        // Returns null when the stored castle ID is missing from the defenders or belongs to
        // something other than a BuildEditUnit.
        if(DefancerList.ContainsKey(_CastleUnitID) == false)
        {
            return null;
        }

        if ((DefancerList[_CastleUnitID] is BuildEditUnit ) == false)
        {
            return null;
        }

        return (BuildEditUnit)DefancerList[_CastleUnitID];
    }

    /// <summary>
    /// 依據給定的位置，找到防守方跟攻擊方的NPC,
    /// </summary>
    /// <param name="Pos"></param>
    /// <returns>假如沒有這個NPC印會回傳null。</returns>
    public NPCUnit GetNPCUnit(RBlockPos Pos)
    {
        // Searches defenders first, then attackers, and returns the first NPC found on Pos.
        foreach (KeyValuePair<int, BattleUnit> item in DefancerList)
        {
            if (item.Value is NPCUnit)
            {
                NPCUnit temp = (NPCUnit)item.Value;
                if (temp.isPointed(Pos))
                {
                    return temp;
                }
            }
        }
        foreach (KeyValuePair<int, BattleUnit> item in AttackerList)
        {
            if (item.Value is NPCUnit)
            {
                NPCUnit temp = (NPCUnit)item.Value;
                if (temp.isPointed(Pos))
                {
                    return temp;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 依據給定的位置，找到防守方的Building,
    /// </summary>
    /// <param name="Pos"></param>
    /// <returns>假如沒有這個Building印會回傳null。</returns>
    public BuildUnit GetBuildingObject(RBlockPos Pos)
    {
        // Only defenders are searched, because the building Add methods in this class put every
        // building into DefancerList.
        foreach (KeyValuePair<int, BattleUnit> item in DefancerList)
        {
            if (item.Value is BuildUnit)
            {
                BuildUnit temp = (BuildUnit)item.Value;
                if (temp.isPointed(Pos))
                {
                    return temp;
                }
            }
        }
        return null;
    }

    /// <summary>
    ///依據給定的位置，找到防守方的Building,
    /// </summary>
    /// <param name="Pos"></param>
    /// <returns>回傳值有三種情況
    /// 傳回合法建築
    /// 傳回違法建築
    /// null </returns>
    public BuildEditUnit GetBuildingObject_IllegalFirst(RBlockPos Pos)
    {
        // An illegal building at Pos is returned immediately. Otherwise the variable holds the
        // last legal building matched, so with overlapping buildings an illegal one takes
        // precedence. The result is null when nothing covers Pos.
        BuildEditUnit OverlappingBuild = null;

        foreach (KeyValuePair<int, BattleUnit> item in DefancerList)
        {
            if (item.Value is BuildUnit)
            {
                BuildEditUnit temp = (BuildEditUnit)item.Value;
                if (temp.isPointed(Pos))
                {
                    if (!temp.isLegal)
                    {
                        return temp;
                    }
                    else
                    {
                        OverlappingBuild = temp;
                    }
                }
            }
        }

        return OverlappingBuild;
    }

    /// <summary>
    /// Serials come from the map's build records and are assigned in ShowBuildCity. The first edit
    /// unit with an equal serial is returned.
    /// </summary>
    public BuildEditUnit GetBuildUnitBySerial(int Serial)
    {
        foreach (KeyValuePair<int, BattleUnit> item in DefancerList)
        {
            if (item.Value is BuildEditUnit)
            {
                BuildEditUnit temp = item.Value as  BuildEditUnit;
                if (temp.serial == Serial)
                    return temp;
            }
        }
        return null;
    }

    public TerrainUnit GetRoadObject(int UnitID)
    {
        if (TerrainUnitList.ContainsKey(UnitID))
            return TerrainUnitList[UnitID];
        return null;
    }

    /// <summary>
    /// 依據給定的位置，找到相應的Road 物件,
    /// </summary>
    /// <param name="Pos"></param>
    /// <returns>假如沒有這個Road印會回傳null。</returns>
    public TerrainUnit GetRoadObject(RBlockPos Pos)
    {
        // Linear scan comparing each terrain unit's map cell with Pos using Equals. A road cell
        // can also hold a fix tile added by ShowCityTree; in that case the first one enumerated is
        // returned.
        foreach (KeyValuePair<int, TerrainUnit> item in TerrainUnitList)
        {
            if (item.Value.getMapPosition().Equals( Pos)) 
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 增加Npc 至軍隊列陣列內
    /// </summary>
    public void AddNPCUnit_Atk(byte vNPCID, byte x, byte y, RDBGeneralSpace vSpace = null)
    {
        // Cells outside 0..23 are rejected before anything is created and before an ID is used.
        if (x < 0 || x >= 24)
            return;
        if (y < 0 || y >= 24)
            return;

        byte NPCID = vNPCID;

        // When a general space is given, its table NPC ID replaces vNPCID. That ID then drives the
        // class choice, Init, the colors and the talk below.
        if (vSpace != null)
            NPCID = vSpace.ReadTable().NpcID;

        NPCUnit tempNPCUnit;
        DataInfo tempInfo;

        // Beginner and Old replay versions get the plain NPCUnit. Normal and any unlisted version
        // choose a subclass from the table's ArmyType.
        switch (Main.FightDataManager.ReplayVersion)
        {
            case (ushort)FightVersion.Beginner:
            case (ushort)FightVersion.Old:
                tempNPCUnit = new NPCUnit();
                break;
            case (ushort)FightVersion.Normal:
            default:
                tempInfo = Main.TableManager.GetDataInfo(NPCID);
                // ArmyType 1 to 8 and Flag each map to a subclass, and anything else maps to
                // NPCUnit. The same chain appears in AddNPCUnit_Def, AddGeneral, AddHeroUnit and
                // AddBossUnit_Soldier, so adding a type means changing all five copies.
                if (tempInfo.ArmyType == 8)
                    tempNPCUnit = new NPCUnit_Dragon();
                else if (tempInfo.ArmyType == 1)
                    tempNPCUnit = new NPCUnit_SABER();
                else if (tempInfo.ArmyType == 2)
                    tempNPCUnit = new NPCUnit_LANCER();
                else if (tempInfo.ArmyType == 3)
                    tempNPCUnit = new NPCUnit_RIDER();
                else if (tempInfo.ArmyType == 4)
                    tempNPCUnit = new NPCUnit_ARCHER();
                else if (tempInfo.ArmyType == 5)
                    tempNPCUnit = new NPCUnit_CASTER();
                else if (tempInfo.ArmyType == 6)
                    tempNPCUnit = new NPCUnit_WORKER();
                else if (tempInfo.ArmyType == 7)
                    tempNPCUnit = new NPCUnit_BOMBER();
                else if (tempInfo.ArmyType == (int)EArmyType.Flag)
                    tempNPCUnit = new NPCUnit_FLAG();
                else
                    tempNPCUnit = new NPCUnit();
                break;
        }

        // The ID and side are set before Init, which receives the table ID and the cell.
        tempNPCUnit.UnitID = NowUnitID;
        tempNPCUnit.IsAttacker = true;
        tempNPCUnit.Init(NPCID, x, y);
        
        // Start Color
        
        tempNPCUnit.Color = Color_Blue;
        // Attackers start blue. The three hero dragons get the dragon render flag, their own tint
        // and a foot light, and turn red only in a replay where BeginerAmbushReplay is 1. Other
        // attackers turn red in a replay recorded from the defender side.
        switch (NPCID)
        {
            case (byte)EHeroDragon.hero1://教主
                tempNPCUnit.RCObject.SetDragon(true);
                tempNPCUnit.Color = DragonColor_Gold;
                tempNPCUnit.SetFootLight(100f);

                if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay &&
                    Main.FightDataManager.BeginerAmbushReplay == 1)
                    tempNPCUnit.Color = Color_Red;

                break;

            case (byte)EHeroDragon.hero2://圖騰
                tempNPCUnit.RCObject.SetDragon(true);
                tempNPCUnit.Color = DragonColor_Silver;
                tempNPCUnit.SetFootLight(100f);

                if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay &&
                    Main.FightDataManager.BeginerAmbushReplay == 1)
                    tempNPCUnit.Color = Color_Red;

                break;

            case (byte)EHeroDragon.hero3://神祭
                tempNPCUnit.RCObject.SetDragon(true);
                tempNPCUnit.Color = DragonColor_Black;
                tempNPCUnit.SetFootLight(100f);

                if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay &&
                    Main.FightDataManager.BeginerAmbushReplay == 1)
                    tempNPCUnit.Color = Color_Red;

                break;
            default:

                if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay &&
                    Main.FightDataManager.battleRecordType == (int)JsonAtkDef.defender)
                    tempNPCUnit.Color = Color_Red;

                break;
        }

        // Talk bubbles are set up only outside replays, and not for the three hero dragons.
        if (Main.FightDataManager.BattleKind != FightDataManage.Kind.Replay)
        {
            if (NPCID != (byte)EHeroDragon.hero1 && NPCID != (byte)EHeroDragon.hero2 && NPCID != (byte)EHeroDragon.hero3)
            {
                tempNPCUnit.TalkObject.InitTalk(0, 0, RenderTalk.TalkType.soldierAtk);
                tempNPCUnit.TalkObject.SetTalk(RenderTalk.TalkType.soldierAtk, Main.TableManager.GetDataInfo(NPCID).ArmyType);
            }
        }

        // A general is configured through SetGeneral, with a flag that is true unless the unit was
        // colored red above. Ordinary troops instead get their attacker buff, looked up by
        // Data.ID, which Init has filled.
        if (vSpace != null)
        {
            tempNPCUnit.SetGeneral(vSpace, (tempNPCUnit.Color != Color_Red));
        }
        else
        {
            tempNPCUnit.SetBuff(Main.FightDataManager.GetNpcBuff(tempNPCUnit.Data.ID, true));
        }

        // The unit is keyed by the current ID in AttackerList and also listed in its cell's
        // BlockAtker, which NPCMoveOutBlock later removes it from. The counter advances last so
        // the next unit gets a fresh ID.
        AttackerListAddValue(NowUnitID, tempNPCUnit);
        _RoutingTable[x, y].BlockAtker.Add(tempNPCUnit.UnitID); 
        NowUnitID++;
    }

    /// <summary>
    /// 增加Npc 至防守陣列陣列內
    /// </summary>
    /// <param name="NPCID">防守Npc</param>
    /// <param name="x">Npc X位置</param>
    /// <param name="y">Npc Y位置</param>
    /// <param name="BuildID">所屬之建築物編號</param>
    /// <param name="BuildX">所屬之建築物X位置</param>
    /// <param name="BuildY">所屬之建築物Y位置</param>
    public void AddNPCUnit_Def(byte NPCID, byte x, byte y, byte BuildID, byte BuildX, byte BuildY, int BuildSerial, int NpcSerial)
    {
        // Both the unit's cell and its home building's cell must lie inside the grid. The
        // building-relative overload passes Build.X - 1 or Build.Y - 1 as a byte, which wraps to
        // 255 at the map edge and is rejected here.
        if (x < 0 || x >= 24)
            return;
        if (y < 0 || y >= 24)
            return;
        
        if (BuildX < 0 || BuildX >= 24)
            return;
        if (BuildY < 0 || BuildY >= 24)
            return;

        NPCUnit tempNPCUnit;
        DataInfo tempInfo;

        switch (Main.FightDataManager.ReplayVersion)
        {
            case (ushort)FightVersion.Beginner:
            case (ushort)FightVersion.Old:
                tempNPCUnit = new NPCUnit();
                break;
            case (ushort)FightVersion.Normal:
            default:
                tempInfo = Main.TableManager.GetDataInfo(NPCID);
                if (tempInfo.ArmyType == 8)
                    tempNPCUnit = new NPCUnit_Dragon();
                else if (tempInfo.ArmyType == 1)
                    tempNPCUnit = new NPCUnit_SABER();
                else if (tempInfo.ArmyType == 2)
                    tempNPCUnit = new NPCUnit_LANCER();
                else if (tempInfo.ArmyType == 3)
                    tempNPCUnit = new NPCUnit_RIDER();
                else if (tempInfo.ArmyType == 4)
                    tempNPCUnit = new NPCUnit_ARCHER();
                else if (tempInfo.ArmyType == 5)
                    tempNPCUnit = new NPCUnit_CASTER();
                else if (tempInfo.ArmyType == 6)
                    tempNPCUnit = new NPCUnit_WORKER();
                else if (tempInfo.ArmyType == 7)
                    tempNPCUnit = new NPCUnit_BOMBER();
                else if (tempInfo.ArmyType == (int)EArmyType.Flag)
                    tempNPCUnit = new NPCUnit_FLAG();
                else
                    tempNPCUnit = new NPCUnit();

                // In this method the buff is applied only for Normal and later versions, and
                // before Init runs, so it is looked up by NPCID (Init sets Data.ID).
                tempNPCUnit.SetBuff(Main.FightDataManager.GetNpcBuff(NPCID, false));
                break;
        }

        tempNPCUnit.UnitID = NowUnitID;
        tempNPCUnit.IsAttacker = false;
        tempNPCUnit.Init(NPCID, x, y);
        // SetDefenser binds the unit to its home building's table ID and corner cell. BuildSerial
        // and NpcSerial record which building record and troop slot the unit came from, and the
        // guild code below reads them. For Beginner and Old versions no buff is applied in this
        // method.
        tempNPCUnit.Movefunction.SetDefenser(BuildID, BuildX, BuildY);
        tempNPCUnit.Color = Color_Red;
        tempNPCUnit.BuildSerial = BuildSerial;
        tempNPCUnit.NpcSerial = NpcSerial;

        #region 公會戰加成

        BattleData tempData = tempNPCUnit.Data;
        // Guild story battles, or an exit of that kind, continue from stored results. The saved HP
        // for this troop slot replaces NowHP, and nonzero multipliers from the guild map row at
        // UserID - 1 scale MaxHP, building attack and troop attack in tenths. For example, MaxHP
        // 1000 with TroopHp 15 becomes 1000 * 15 / 10 = 1500; a multiplier of 0 leaves the stat
        // unchanged.
        if (Main.FightDataManager.BattleKind == FightDataManage.Kind.GuildStroyBattle ||
            Main.FightDataManager.ExitType == FightDataManage.ExitKind.GuildStroyBattle)
        {
            if (Main.FightDataManager.BattleContinueData != null && Main.FightDataManager.BattleContinueData.Length > 0)
            {
                for (int i = 0; i < Main.FightDataManager.BattleContinueData.Length; i++)
                {
                    if (BuildSerial == Main.FightDataManager.BattleContinueData[i].BuildSerial)
                    {
                        // TroopNowHp is indexed by troop slot, so NpcSerial must be a valid slot
                        // of that record. When several records share the serial, the last one
                        // wins.
                        tempData.NowHP = GlobalFunction.Int_To_Ushort(Main.FightDataManager.BattleContinueData[i].TroopNowHp[NpcSerial]);
                    }
                }

                if (Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].TroopHp != 0)
                    tempData.MaxHP = GlobalFunction.Int_To_Ushort(tempData.MaxHP * Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].TroopHp / 10);
                if (Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].BuildingAtk != 0)
                    tempData.ActOfBuild = GlobalFunction.Int_To_Ushort(tempData.ActOfBuild * Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].BuildingAtk / 10);
                if (Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].TroopAtk != 0)
                    tempData.ActOfTroop = GlobalFunction.Int_To_Ushort(tempData.ActOfTroop * Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].TroopAtk / 10);

            }
        }
        // The adjusted stats reach the unit only through this assignment to the Data property.
        tempNPCUnit.Data = tempData;
        #endregion

        var tempMotherBuild = Main.TableManager.GetDataInfo(BuildID);
        var tempSoldier = Main.TableManager.GetDataInfo(NPCID);

        // The home building's type matters here. Units of a power podium start hidden and become a
        // boss when they are a hero dragon; castle units receive the defending general.
        if (tempMotherBuild.ArmyType == (int)EArmyType.PowerPodium)
        {
            tempNPCUnit.Viewable = false;

            if (tempSoldier.Kind == (int)EDataKind.Kind_Hero && tempSoldier.ArmyType == (int)EArmyType.Dragon)
            {
                tempNPCUnit.IsBoss = true;
            }
        }
        else if (tempMotherBuild.ArmyType == (int)EArmyType.Castle)
        {
            // In the main city the general comes from the saved general bag. GetDefGeneral is
            // called once for the null check and again to pass the value.
            if (Main.GameStatus == EGameStatus.Main)
            {
                if (Main.SaveData.GeneralBag.GetDefGeneral() != null )
                {
                    tempNPCUnit.SetGeneral(Main.SaveData.GeneralBag.GetDefGeneral(), true);
                }
            }
            else if (Main.GameStatus == EGameStatus.Battle)
            {
                // In battle, the live PvP info's general is used when it exists with a nonzero ID
                // outside replays. Otherwise a replay's recorded defending general is used when
                // its ID is positive.
                if (Main.FightDataManager.TmpPvPinfo.General != null && Main.FightDataManager.TmpPvPinfo.General.ID != 0 &&
                    Main.FightDataManager.BattleKind != FightDataManage.Kind.Replay)
                {
                    RDBGeneralSpace tempDB = Main.FightDataManager.TmpPvPinfo.General;
                    bool tempBool = false;
                    if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay &&
                    Main.FightDataManager.battleRecordIndex != int.MinValue &&
                    Main.FightDataManager.battleRecordType == (int)JsonAtkDef.defender)
                        tempBool = true;

                    tempNPCUnit.SetGeneral(tempDB, tempBool);
                }
                else if (Main.FightDataManager.Replay != null && Main.FightDataManager.Replay.DefGeneralInfo.ID > 0)
                {
                    RDBGeneralSpace tempDB = Main.FightDataManager.Replay.DefGeneralInfo.GetGeneralSpace();
                    bool tempBool = false;
                    if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay &&
                        Main.FightDataManager.battleRecordIndex != int.MinValue &&
                        Main.FightDataManager.battleRecordType == (int)JsonAtkDef.defender)
                        tempBool = true;

                    tempNPCUnit.SetGeneral(tempDB, tempBool);
                }
            }
        }


        // Registration happens before the status-based styling below, so the unit is already in
        // DefancerList and in its cell's BlockDefer when visibility, color and talk are set.
        DefancerListAddValue(NowUnitID, tempNPCUnit);
        _RoutingTable[x, y].BlockDefer.Add(tempNPCUnit.UnitID);
        NowUnitID++;


        // In the main city every defender is shown. Castle troops stay red while the others turn
        // blue, and city talk is set.
        if (Main.GameStatus == EGameStatus.Main)
        {
            tempNPCUnit.Viewable = true;
            if (tempMotherBuild.ArmyType != (int)EArmyType.Castle)
                tempNPCUnit.Color = Color_Blue;

            tempNPCUnit.TalkObject.InitTalk(0, 0, RenderTalk.TalkType.soldierCity);
            tempNPCUnit.TalkObject.SetTalk(RenderTalk.TalkType.soldierCity, tempSoldier.ArmyType);
        }
        else if (Main.GameStatus == EGameStatus.Battle)
        {
            // Battle talk is limited to live fights and to ordinary soldiers, excluding podium
            // units, heroes and dragons.
            if (tempMotherBuild.ArmyType != (int)EArmyType.PowerPodium &&
               tempSoldier.Kind != (int)EDataKind.Kind_Hero &&
               tempSoldier.ArmyType != (int)EArmyType.Dragon &&
               Main.FightDataManager.BattleKind != FightDataManage.Kind.Replay)
            {
                tempNPCUnit.TalkObject.InitTalk(0, 0, RenderTalk.TalkType.soldierDef);
                tempNPCUnit.TalkObject.SetTalk(RenderTalk.TalkType.soldierDef, tempSoldier.ArmyType);
            }

            // Alliance battles tint non-castle defenders green. A replay recorded from the
            // defender side tints them blue, which swaps the usual side colors.
            if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Alliance)
            {
                if (tempMotherBuild.ArmyType != (int)EArmyType.Castle)
                    tempNPCUnit.Color = Color_Green;
            }
            else if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay && 
                Main.FightDataManager.battleRecordIndex != int.MinValue && 
                Main.FightDataManager.battleRecordType == (int)JsonAtkDef.defender &&
                tempMotherBuild.ArmyType != (int)EArmyType.Castle)
            {
                tempNPCUnit.Color = Color_Blue;
            }

            // Table IDs 72, 73 and 74, the ones GetDragonColor handles, override whatever color
            // was chosen above.
            BattleData tempbd = tempNPCUnit.Data;
            switch (tempbd.ID)
            {
                case 72:
                    tempNPCUnit.Color = Main.SceneManager.GetDragonColor(tempNPCUnit.Data.ID);
                    break;
                case 73:
                    tempNPCUnit.Color = Main.SceneManager.GetDragonColor(tempNPCUnit.Data.ID);
                    break;
                case 74:
                    tempNPCUnit.Color = Main.SceneManager.GetDragonColor(tempNPCUnit.Data.ID);
                    break;
            }
        }
        // A unit whose HP is already 0, for example restored from guild continuation data, plays
        // its death immediately after being registered.
        if(tempNPCUnit.Data.NowHP <= 0)
        {
            tempNPCUnit.PerformanceDie();
        }
    }

    public void AddGeneral(RDBGeneralSpace aGeneral, byte x, byte y, bool aIsAttacker)
    {
        if (x < 0 || x >= 24)
            return;
        if (y < 0 || y >= 24)
            return;

        // The general's table entry supplies the NPC ID used for the class choice, the buff and
        // Init.
        GeneralData tempGeneral = Main.TableManager.GetGeneralData(aGeneral.GeneralID);

        NPCUnit tempNPCUnit;
        DataInfo tempInfo;

        switch (Main.FightDataManager.ReplayVersion)
        {
            case (ushort)FightVersion.Beginner:
            case (ushort)FightVersion.Old:
                tempNPCUnit = new NPCUnit();
                break;
            case (ushort)FightVersion.Normal:
            default:
                tempInfo = Main.TableManager.GetDataInfo(tempGeneral.NpcID);
                if (tempInfo.ArmyType == 8)
                    tempNPCUnit = new NPCUnit_Dragon();
                else if (tempInfo.ArmyType == 1)
                    tempNPCUnit = new NPCUnit_SABER();
                else if (tempInfo.ArmyType == 2)
                    tempNPCUnit = new NPCUnit_LANCER();
                else if (tempInfo.ArmyType == 3)
                    tempNPCUnit = new NPCUnit_RIDER();
                else if (tempInfo.ArmyType == 4)
                    tempNPCUnit = new NPCUnit_ARCHER();
                else if (tempInfo.ArmyType == 5)
                    tempNPCUnit = new NPCUnit_CASTER();
                else if (tempInfo.ArmyType == 6)
                    tempNPCUnit = new NPCUnit_WORKER();
                else if (tempInfo.ArmyType == 7)
                    tempNPCUnit = new NPCUnit_BOMBER();
                else if (tempInfo.ArmyType == (int)EArmyType.Flag)
                    tempNPCUnit = new NPCUnit_FLAG();
                else
                    tempNPCUnit = new NPCUnit();

                tempNPCUnit.SetBuff(Main.FightDataManager.GetNpcBuff(tempGeneral.NpcID, aIsAttacker));
                break;
        }

        tempNPCUnit.UnitID = NowUnitID;
        tempNPCUnit.IsAttacker = aIsAttacker;
        tempNPCUnit.Init(tempGeneral.NpcID, x, y);
        // Defenders are red and attackers blue, with no replay or alliance adjustment, unlike the
        // other NPC Add methods.
        tempNPCUnit.Color = (!aIsAttacker) ? Color_Red : Color_Blue ;

        BattleData tempBattleData = tempNPCUnit.Data;
        
        tempNPCUnit.Data = tempBattleData;

        DataInfo def = Main.TableManager.GetDataInfo(tempGeneral.NpcID);

        // Here SetGeneral's flag is simply the side, whereas AddNPCUnit_Atk derives it from the
        // color.
        tempNPCUnit.SetGeneral(aGeneral, aIsAttacker);

        // The side decides both the dictionary and which of the cell's occupant sets receives the
        // ID.
        if (aIsAttacker)
        {
            AttackerListAddValue(NowUnitID, tempNPCUnit);
            _RoutingTable[x, y].BlockAtker.Add(tempNPCUnit.UnitID);
        }
        else
        {
            DefancerListAddValue(NowUnitID, tempNPCUnit);
            _RoutingTable[x, y].BlockDefer.Add(tempNPCUnit.UnitID);
        }

        NowUnitID++;
        tempNPCUnit.Viewable = true;

        // Every general gets the defender talk type, whichever side it is on.
        tempNPCUnit.TalkObject.InitTalk(0, 0, RenderTalk.TalkType.soldierDef);
        tempNPCUnit.TalkObject.SetTalk(RenderTalk.TalkType.soldierDef, def.ArmyType);

        if (tempNPCUnit.Data.NowHP <= 0)
        {
            tempNPCUnit.PerformanceDie();
        }
    }

    public void AddHeroUnit(byte NPCID, byte x, byte y, bool isAttacker, bool Viewable, int buildSerial)
    {
        if (x < 0 || x >= 24)
            return;
        if (y < 0 || y >= 24)
            return;

        NPCUnit tempNPCUnit;
        DataInfo tempInfo;

        switch (Main.FightDataManager.ReplayVersion)
        {
            case (ushort)FightVersion.Beginner:
            case (ushort)FightVersion.Old:
                tempNPCUnit = new NPCUnit();
                break;
            case (ushort)FightVersion.Normal:
            default:
                tempInfo = Main.TableManager.GetDataInfo(NPCID);
                if (tempInfo.ArmyType == 8)
                    tempNPCUnit = new NPCUnit_Dragon();
                else if (tempInfo.ArmyType == 1)
                    tempNPCUnit = new NPCUnit_SABER();
                else if (tempInfo.ArmyType == 2)
                    tempNPCUnit = new NPCUnit_LANCER();
                else if (tempInfo.ArmyType == 3)
                    tempNPCUnit = new NPCUnit_RIDER();
                else if (tempInfo.ArmyType == 4)
                    tempNPCUnit = new NPCUnit_ARCHER();
                else if (tempInfo.ArmyType == 5)
                    tempNPCUnit = new NPCUnit_CASTER();
                else if (tempInfo.ArmyType == 6)
                    tempNPCUnit = new NPCUnit_WORKER();
                else if (tempInfo.ArmyType == 7)
                    tempNPCUnit = new NPCUnit_BOMBER();
                else if (tempInfo.ArmyType == (int)EArmyType.Flag)
                    tempNPCUnit = new NPCUnit_FLAG();
                else
                    tempNPCUnit = new NPCUnit();
                break;
        }

        // No buff is applied in this method, unlike the other NPC Add methods.
        tempNPCUnit.UnitID = NowUnitID;
        tempNPCUnit.IsAttacker = isAttacker;
        tempNPCUnit.Init(NPCID, x, y);
        // The build serial links the hero to its building record; the guild code below uses it to
        // find the saved HP.
        tempNPCUnit.BuildSerial = buildSerial;
        tempNPCUnit.SetFootLight(100f);
        #region 公會戰加成

        BattleData tempData = tempNPCUnit.Data;
        // Same guild continuation as in AddNPCUnit_Def, except that the hero takes the building's
        // saved HP rather than a troop slot's, and uses the BossHp and BossAtk multipliers instead
        // of TroopHp and TroopAtk.
        if (Main.FightDataManager.BattleKind == FightDataManage.Kind.GuildStroyBattle ||
            Main.FightDataManager.ExitType == FightDataManage.ExitKind.GuildStroyBattle)
        {
            if (Main.FightDataManager.BattleContinueData != null && Main.FightDataManager.BattleContinueData.Length > 0)
            {
                for (int i = 0; i < Main.FightDataManager.BattleContinueData.Length; i++)
                {
                    if (buildSerial == Main.FightDataManager.BattleContinueData[i].BuildSerial)
                    {
                        tempData.NowHP = GlobalFunction.Int_To_Ushort(Main.FightDataManager.BattleContinueData[i].BuildNowHp);
                    }
                }

                if (Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].BossHp != 0)
                    tempData.MaxHP = GlobalFunction.Int_To_Ushort(tempData.MaxHP * Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].BossHp / 10);
                if (Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].BuildingAtk != 0)
                    tempData.ActOfBuild = GlobalFunction.Int_To_Ushort(tempData.ActOfBuild * Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].BuildingAtk / 10);
                if (Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].BossAtk != 0)
                    tempData.ActOfTroop = GlobalFunction.Int_To_Ushort(tempData.ActOfTroop * Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].BossAtk / 10);

            }
        }
        tempNPCUnit.Data = tempData;
        #endregion

        tempNPCUnit.Viewable = Viewable;
        // Defending heroes become bosses anchored to their own cell with home building ID 103 and
        // start red; the battle kind below may recolor them.
        if (!isAttacker)
        {
            tempNPCUnit.IsBoss = true;

            tempNPCUnit.Movefunction.SetDefenser((byte)103, x, y);
            tempNPCUnit.Color = Color_Red;

            switch (Main.FightDataManager.BattleKind)
            {
                case FightDataManage.Kind.PVP:
                    // In PvP the dragon style tint applies only at map stage 18. BossColorID 1 to
                    // 3 picks a style color, and any other value gives the base dragon color.
                    if (Main.SaveData.Struggle.NowMapStage == (ushort)18)
                    {
                        PVPMapDragonStyle tempStyle = Main.TableManager.GetPVPMapDragonStyleData(Main.SaveData.DragonStyle);
                        switch (tempStyle.BossColorID)
                        {
                            case 1:
                                tempNPCUnit.Color = DragonColorStyle1;
                                break;
                            case 2:
                                tempNPCUnit.Color = DragonColorStyle2;
                                break;
                            case 3:
                                tempNPCUnit.Color = DragonColorStyle3;
                                break;
                            default:
                                tempNPCUnit.Color = DragonColor;
                                break;
                        }
                    }
                    break;
                case FightDataManage.Kind.Alliance:
                    tempNPCUnit.Color = Color_Green;
                    break;
                case FightDataManage.Kind.Replay:
                    // In a replay with a record index, a boss defender uses the saved dragon style
                    // unless the replay carries its own nonzero style. A record made from the
                    // defender side then overrides that with blue.
                    if (Main.FightDataManager.battleRecordIndex != int.MinValue)
                    {
                        if (Main.FightDataManager.DefIsboss == 1)
                        {
                            PVPMapDragonStyle tempStyle = Main.TableManager.GetPVPMapDragonStyleData(Main.SaveData.DragonStyle);
                            if (Main.FightDataManager.DragonStyle != 0)
                            {
                                tempStyle = Main.TableManager.GetPVPMapDragonStyleData(Main.FightDataManager.DragonStyle);
                            }

                            switch (tempStyle.BossColorID)
                            {
                                case 1:
                                    tempNPCUnit.Color = DragonColorStyle1;
                                    break;
                                case 2:
                                    tempNPCUnit.Color = DragonColorStyle2;
                                    break;
                                case 3:
                                    tempNPCUnit.Color = DragonColorStyle3;
                                    break;
                                default:
                                    tempNPCUnit.Color = DragonColor;
                                    break;
                            }
                        }

                        if (Main.FightDataManager.battleRecordType == (int)JsonAtkDef.defender)
                            tempNPCUnit.Color = Color_Blue;
                    }
                    break;
            }

            // Defending heroes are registered in DefancerList and BlockDefer, attackers in
            // AttackerList and BlockAtker.
            DefancerListAddValue(NowUnitID, tempNPCUnit);
            _RoutingTable[x, y].BlockDefer.Add(tempNPCUnit.UnitID);

        }
        else
        {
            AttackerListAddValue(NowUnitID, tempNPCUnit);
            _RoutingTable[x, y].BlockAtker.Add(tempNPCUnit.UnitID);
        }


        // The main city always shows the hero in blue with city dragon talk, and a visited city
        // shows it in red; both override the Viewable argument.
        if (Main.GameStatus == EGameStatus.Main)
        {
            tempNPCUnit.Viewable = true;
            tempNPCUnit.Color = Color_Blue;

            tempNPCUnit.TalkObject.InitTalk(24, 9, RenderTalk.TalkType.dragonCity);
            tempNPCUnit.TalkObject.SetTalk(RenderTalk.TalkType.dragonCity, Main.TableManager.GetDataInfo(NPCID).ArmyType);
        }
        else if (Main.GameStatus == EGameStatus.VisitCity)
        {
            tempNPCUnit.Viewable = true;
            tempNPCUnit.Color = Color_Red;
        }
        // The ID advances only here, after both registration paths have used the current value.
        NowUnitID++;
    }

    /// <summary>
    /// 增加兩個頭目用的殭屍 至防守陣列陣列內
    /// </summary>
    /// <param name="NPCID">殭屍</param>
    /// <param name="x">殭屍 X位置</param>
    /// <param name="y">殭屍 Y位置</param>
    /// <param name="Viewable">打開立刻是否顯示</param>
    public void AddBossUnit_Soldier(byte NPCID, byte x, byte y, bool Viewable, byte LV)
    {
        if (x < 0 || x >= 24)
            return;
        if (y < 0 || y >= 24)
            return;

        NPCUnit tempNPCUnit;

        switch (Main.FightDataManager.ReplayVersion)
        {
            case (ushort)FightVersion.Beginner:
            case (ushort)FightVersion.Old:
                tempNPCUnit = new NPCUnit();
                break;
            case (ushort)FightVersion.Normal:
            default:
                DataInfo tempInfo = Main.TableManager.GetDataInfo(NPCID);
                if (tempInfo.ArmyType == 8)
                    tempNPCUnit = new NPCUnit_Dragon();
                else if (tempInfo.ArmyType == 1)
                    tempNPCUnit = new NPCUnit_SABER();
                else if (tempInfo.ArmyType == 2)
                    tempNPCUnit = new NPCUnit_LANCER();
                else if (tempInfo.ArmyType == 3)
                    tempNPCUnit = new NPCUnit_RIDER();
                else if (tempInfo.ArmyType == 4)
                    tempNPCUnit = new NPCUnit_ARCHER();
                else if (tempInfo.ArmyType == 5)
                    tempNPCUnit = new NPCUnit_CASTER();
                else if (tempInfo.ArmyType == 6)
                    tempNPCUnit = new NPCUnit_WORKER();
                else if (tempInfo.ArmyType == 7)
                    tempNPCUnit = new NPCUnit_BOMBER();
                else if (tempInfo.ArmyType == (int)EArmyType.Flag)
                    tempNPCUnit = new NPCUnit_FLAG();
                else
                    tempNPCUnit = new NPCUnit();
                break;
        }

        tempNPCUnit.UnitID = NowUnitID;
        // LV is assigned from the argument after Init has run.
        tempNPCUnit.Init(NPCID, x, y);
        tempNPCUnit.LV = LV;
        tempNPCUnit.SetFootLight(100f);
        tempNPCUnit.Viewable = Viewable;
        // Boss soldiers are anchored to their own cell with home building ID 103, like defending
        // heroes, and are always registered as defenders.
        tempNPCUnit.Movefunction.SetDefenser((byte)103, x, y);
        tempNPCUnit.Color = Color_Red;
        // Red by default, green in alliance battles, and blue in a replay recorded from the
        // defender side.
        switch (Main.FightDataManager.BattleKind)
        {
            case FightDataManage.Kind.Alliance:
                tempNPCUnit.Color = Color_Green;
                break;
            case FightDataManage.Kind.Replay:
                if (Main.FightDataManager.battleRecordIndex != int.MinValue &&
                    Main.FightDataManager.battleRecordType == (int)JsonAtkDef.defender)
                    tempNPCUnit.Color = Color_Blue;
                break;
        }
        
        DefancerListAddValue(NowUnitID, tempNPCUnit);
        _RoutingTable[x, y].BlockDefer.Add(tempNPCUnit.UnitID);
        NowUnitID++;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="isfinal"></param>
    public BuildUnit AddBuildUnit(byte ID, byte x, byte y, byte Lv, ushort HpPlus, byte direction, bool isfinal, double ResourceTime, int BuildSerial)
    {
        // Returns null without using an ID when the cell is outside the grid or when GetDataInfo
        // returns an entry with ID 0 for the building ID.
        if (x < 0 || x >= 24)
            return null;
        if (y < 0 || y >= 24)
            return null;

        DataInfo the_DataInfo = Main.TableManager.GetDataInfo(ID);
        if (the_DataInfo.ID == 0)
            return null;


        BuildUnit tempBuild = new BuildUnit();
        tempBuild.UnitID = NowUnitID;
        tempBuild.IsAttacker = false;
        tempBuild.GetResTime = ResourceTime;
        tempBuild.Init(ID, x, y, Lv, HpPlus);
        tempBuild.Direction = direction;
        tempBuild.BuildSerial = BuildSerial;
        
        // The building is listed under the current ID before the grid is touched, so it stays in
        // DefancerList even when grid marking reports failure.
        DefancerListAddValue(NowUnitID, tempBuild);

        if (Main.GameStatus == EGameStatus.Battle || Main.GameStatus == EGameStatus.Main)
        {
            // In battle or the main city a power podium sets EndPoint to its corner cell and is
            // hidden. AddBuildingToBuildingMap also returns without marking any cell for it in
            // those states.
            if (the_DataInfo.ArmyType == (int)EArmyType.PowerPodium)
            {
                _EndPoint.X = x;
                _EndPoint.Y = y;
                tempBuild.Viewable = false;
            }


        }
        // Traps are hidden only in battle.
        if (Main.GameStatus == EGameStatus.Battle && the_DataInfo.ArmyType == (int)EArmyType.Traps)
        {
            tempBuild.Viewable = false;
        }
        // Only final placements occupy the routing table. A false return happens in Build status
        // for a direction outside 0 to 4; it is logged, and the unit is still returned and the ID
        // still advanced.
        if (isfinal)
        {
            if (!AddBuildingToBuildingMap(tempBuild.UnitID,
                           new RBlockPos(x, y),
                           tempBuild.TableData.BuildSize, tempBuild.TableData.ArmyType, direction))
            {
                Debug.LogError("Building Data Error UnitID:" + tempBuild.UnitID + " POS:" + new RBlockPos(x, y));
            }
        }

        NowUnitID++;
        return tempBuild;
    }

    /// <summary>
    /// Registers an already constructed edit unit under its own UnitID. NowUnitID is not advanced,
    /// so the caller must choose an ID that cannot collide with later Add calls.
    /// </summary>
    public void AddBuildEditUnit(BuildEditUnit beu)
    {
        DefancerListAddValue(beu.UnitID, beu);
    }

    /// <summary>
    /// 增加地面的SceneUnit
    /// </summary>
    public void AddSceneGroundUnit(byte ID, int X, int Y)
    {
        DataInfo the_DataInfo = Main.TableManager.GetDataInfo(ID);

        if (the_DataInfo.ID == 0)
            return;

        // The "Render Ground" constructor argument is the only difference from AddSceneAnimaUnit,
        // which uses the same animated init.
        SceneUnit tempScene = new SceneUnit("Render Ground");
        tempScene.UnitID = NowUnitID;
        tempScene.InitSceneAnimaUnit(ID, X, Y);

        SceneUnitList.Add(NowUnitID, tempScene);
        NowUnitID++;
    }

    /// <summary>
    /// 增加一般的SceneUnit
    /// </summary>
    public void AddSceneUnit(byte ID, int X, int Y)
    {
        // An ID whose table entry has ID 0 adds nothing and uses no unit ID.
        DataInfo the_DataInfo = Main.TableManager.GetDataInfo(ID);

        if (the_DataInfo.ID == 0)
            return;

        SceneUnit tempScene = new SceneUnit();
        tempScene.UnitID = NowUnitID;
        tempScene.InitSceneUnit(ID, X, Y);

        SceneUnitList.Add(NowUnitID, tempScene);
        NowUnitID++;
    }

    /// <summary>
    /// 增加Animation的SceneUnit
    /// </summary>
    public void AddSceneAnimaUnit(byte ID, int X, int Y)
    {
        DataInfo the_DataInfo = Main.TableManager.GetDataInfo(ID);

        if (the_DataInfo.ID == 0)
            return;

        SceneUnit tempScene = new SceneUnit();
        tempScene.UnitID = NowUnitID;
        tempScene.InitSceneAnimaUnit(ID, X, Y);
        
        SceneUnitList.Add(NowUnitID, tempScene);
        NowUnitID++;
    }

    public int AddSceneTreasureUnit(byte ID, int X, int Y)
    {
        DataInfo the_DataInfo = Main.TableManager.GetDataInfo(ID);

        if (the_DataInfo.ID == 0)
            return 0;

        SceneUnit tempScene = new SceneUnit();
        tempScene.UnitID = NowUnitID;
        tempScene.InitTreasureUnit(ID, X, Y);

        // The treasure sprite pulses in a ping-pong tween between its current scale and 1.2 times
        // that scale.
        GlobalFunction.SetTweenScale(tempScene.RCObject.UIUnit.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseIn, 
            1.0f, tempScene.RCObject.UIUnit.cachedTransform.localScale, tempScene.RCObject.UIUnit.cachedTransform.localScale * 1.2f);

        GlobalFunction.TweenTargetEvent(tempScene.RCObject.UIUnit.gameObject,true);

        SceneUnitList.Add(NowUnitID, tempScene);
        NowUnitID++;
        // Returns the new unit's ID, or 0 when the table has no entry for the ID.
        return tempScene.UnitID;
    }

    /// <summary>
    /// 
    /// </summary>
    public TerrainUnit AddSceneRoadUnit(int X, int Y)
    {
        // Unlike AddRoadUnit, no grid check is made and InitSceneRoad is used. In Build status the
        // render object is registered.
        TerrainUnit tempScene = new TerrainUnit();
        tempScene.UnitID = NowUnitID;
        tempScene.InitSceneRoad(X, Y);
        if (Main.GameStatus == EGameStatus.Build)
            tempScene.RCObject.Register();

        TerrainUnitList.Add(NowUnitID, tempScene);
        NowUnitID++;
        return tempScene;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public TerrainUnit AddRoadUnit(byte x, byte y)
    {
        // Road type 1 is passed to InitRoad, and only Build status registers the render object.
        if (x < 0 || x >= 24)
            return null;
        if (y < 0 || y >= 24)
            return null;

        TerrainUnit tempTerrain = new TerrainUnit();
        tempTerrain.UnitID = NowUnitID;
        tempTerrain.InitRoad(1, x, y);
        if (Main.GameStatus == EGameStatus.Build)
            tempTerrain.RCObject.Register();

        TerrainUnitList.Add(NowUnitID, tempTerrain);
        NowUnitID++;
        return tempTerrain;
    }

    public TerrainUnit AddRoadFixUnit(byte FixKind, byte x, byte y)
    {
        // In Build status no fix tiles are created and null is returned, so callers such as
        // ShowCityTree must accept null.
        if (Main.GameStatus == EGameStatus.Build)
            return null;

        if (x < 0 || x >= 24)
            return null;
        if (y < 0 || y >= 24)
            return null;

        TerrainUnit tempTerrain = new TerrainUnit();
        tempTerrain.UnitID = NowUnitID;
        tempTerrain.InitRoadFix(FixKind, x, y);

        TerrainUnitList.Add(NowUnitID, tempTerrain);
        NowUnitID++;
        return tempTerrain;
    }

    public void AddBrokenBuild(byte x, byte y, byte Size)
    {
        // Adds a rubble terrain tile for a Size by Size footprint and scatters effects. For each
        // cell inside the grid, BattleRandom(0, 4) is drawn and only results 0 and 1 show effect
        // 141 or 142 at random view positions. These effects are not stored, unlike in
        // AddBrokenBuild_in_BrokenBuildList.
        if (x < 0 || x >= 24)
            return;
        if (y < 0 || y >= 24)
            return;

        TerrainUnit tempTerrain = new TerrainUnit();
        tempTerrain.UnitID = NowUnitID;
        tempTerrain.InitBrokenBuild(x, y, Size);
        TerrainUnitList.Add(NowUnitID, tempTerrain);
        NowUnitID++;

        for (int i = 0; i < Size; i++)
        {
            for (int j = 0; j < Size; j++)
            {
                // Footprint cells past the grid are skipped one by one; for example, x 22 with
                // Size 3 covers only columns 22 and 23.
                if ((x + i) < 0 || (x + i) >= 24)
                    continue;
                if ((y + j) < 0 || (y + j) >= 24)
                    continue;

                switch (GlobalFunction.BattleRandom(0, 4))
                {
                    case 0:
                        Main.RenderManager.ShowLightObject(
                            (ushort)141,
                            0,
                            GlobalFunction.GetRandomViewPosition((byte)(x + i), (byte)(y + j)),
                            GlobalFunction.GetRandomViewPosition((byte)(x + i), (byte)(y + j)), 
                            0);
                        break;
                    case 1:
                        Main.RenderManager.ShowLightObject(
                            (ushort)142,
                            0,
                            GlobalFunction.GetRandomViewPosition((byte)(x + i), (byte)(y + j)),
                            GlobalFunction.GetRandomViewPosition((byte)(x + i), (byte)(y + j)), 
                            0);
                        break;
                }
            }
        }
    }

    public void AddBrokenBuild_in_BrokenBuildList(byte x, byte y, byte Size, int UnitID)
    {
        if (x < 0 || x >= 24)
            return;
        if (y < 0 || y >= 24)
            return;

        // Keyed by the caller's UnitID rather than NowUnitID, so it uses no ID. Any earlier rubble
        // stored under the same key is destroyed first, which also keeps the two Add calls below
        // from throwing on a duplicate key.
        TerrainUnit tempTerrain = new TerrainUnit();
        tempTerrain.UnitID = UnitID;
        tempTerrain.InitBrokenBuild(x, y, Size);

        if (BrokenTerrainUnitList.ContainsKey(UnitID))
        {
            ClearBrokenBuild(UnitID);
        }

        BrokenTerrainUnitList.Add(UnitID, tempTerrain);

        for (int i = 0; i < Size; i++)
        {
            for (int j = 0; j < Size; j++)
            {
                if ((x + i) < 0 || (x + i) >= 24)
                    continue;
                if ((y + j) < 0 || (y + j) >= 24)
                    continue;

                switch (GlobalFunction.BattleRandom(0, 4))
                {
                    case 0:
                        tempRenderLight.Add(Main.RenderManager.ShowLightObject((ushort)141, 0, 
                            GlobalFunction.GetRandomViewPosition((byte)(x + i), (byte)(y + j)), 
                            GlobalFunction.GetRandomViewPosition((byte)(x + i), (byte)(y + j)), 0));
                        break;
                    case 1:
                        tempRenderLight.Add(Main.RenderManager.ShowLightObject((ushort)142,0,
                            GlobalFunction.GetRandomViewPosition((byte)(x + i), (byte)(y + j)),
                            GlobalFunction.GetRandomViewPosition((byte)(x + i), (byte)(y + j)), 0));
                        break;
                    default:
                        break;
                }
            }
        }
        // The scratch list is copied into an array for storage and then cleared, leaving it empty
        // for the next call.
        BrokenRenderLightUnitList.Add(UnitID, tempRenderLight.ToArray() );
        tempRenderLight.Clear();
    }

    /// <summary>
    /// 用於編輯地圖階段的特別建築增加
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="Lv"></param>
    /// <param name="HpPlus"></param>
    /// <param name="direction"></param>
    /// <param name="isfinal"></param>
    /// <param name="ResourceTime"></param>
    /// <returns></returns>
    public BuildEditUnit AddBuildEditUnit(byte ID, byte x, byte y, byte Lv, ushort HpPlus, byte direction, bool isfinal, double ResourceTime)
    {
        if (x < 0 || x >= 24)
            return null;
        if (y < 0 || y >= 24)
            return null;

        DataInfo the_DataInfo = Main.TableManager.GetDataInfo(ID);
        if (the_DataInfo.ID == 0)
            return null;

        BuildEditUnit tempBuild = new BuildEditUnit();
        tempBuild.UnitID = NowUnitID;
        tempBuild.IsAttacker = false;
        tempBuild.GetResTime = ResourceTime;
        tempBuild.Init(ID, x, y, Lv, HpPlus);
        tempBuild.Direction = direction;
        // The talk timer and talk type depend on building type and game status. Food and stone
        // buildings show collect talk in the main city and legality talk in Build status. A power
        // podium gets ground light 140 in the main city. Other buildings with BuildPos 1 get
        // legality talk in Build status.
        tempBuild.TalkObject.InitTime(220);

        if (the_DataInfo.ArmyType == (int)EArmyType.Food)
        {
            if (Main.GameStatus == EGameStatus.Main)
                tempBuild.TalkObject.InitTalk(24, 9, RenderTalk.TalkType.collectFood);
            else if (Main.GameStatus == EGameStatus.Build)
                tempBuild.TalkObject.InitTalk(24, 9, RenderTalk.TalkType.buildLegel);
        }
        else if (the_DataInfo.ArmyType == (int)EArmyType.Stone)
        {
            if (Main.GameStatus == EGameStatus.Main)
                tempBuild.TalkObject.InitTalk(24, 9, RenderTalk.TalkType.collectGold);
            else if (Main.GameStatus == EGameStatus.Build)
                tempBuild.TalkObject.InitTalk(24, 9, RenderTalk.TalkType.buildLegel);
        }
        else if (the_DataInfo.ArmyType == (int)EArmyType.PowerPodium)
        {
            if (Main.GameStatus == EGameStatus.Main)
                Main.RenderManager.ShowGroundLightObject((ushort)140, 0, tempBuild.Position, tempBuild.Position, 0);
        }
        else if (the_DataInfo.BuildPos == (byte)1 && Main.GameStatus == EGameStatus.Build)
            tempBuild.TalkObject.InitTalk(24, 9, RenderTalk.TalkType.buildLegel);

        // Storing the castle's unit ID lets GetCastle and AssignDefGeneral find the castle without
        // scanning.
        if (ID == (byte)EBuildingType.Castle)
        {
            _CastleUnitID = tempBuild.UnitID;
        }

        DefancerListAddValue(NowUnitID, tempBuild);

        if (isfinal)
        {
            if (!AddBuildingToBuildingMap(tempBuild.UnitID,
                                          new RBlockPos(x, y),
                                          tempBuild.TableData.BuildSize,
                                          tempBuild.TableData.ArmyType,
                                          direction) )
            {
                Debug.LogError("Building Data Error UnitID:" + tempBuild.UnitID + " POS:" + new RBlockPos(x, y));
            }
        }

        NowUnitID++;
        return tempBuild;
    }

    /// <summary>
    /// 用於編輯地圖階段的特別地板增加
    /// </summary>
    public TerrainEditUnit AddRoadEditUnit(byte x, byte y)
    {
        // Same as AddRoadUnit but creates the editable subclass, which CreateRoadLinkData later
        // marks as connected or not.
        if (x < 0 || x >= 24)
            return null;
        if (y < 0 || y >= 24)
            return null;

        TerrainEditUnit tempTerrain = new TerrainEditUnit();
        tempTerrain.UnitID = NowUnitID;
        tempTerrain.InitRoad(1, x, y);
        if (Main.GameStatus == EGameStatus.Build)
            tempTerrain.RCObject.Register();

        TerrainUnitList.Add(NowUnitID, tempTerrain);
        NowUnitID++;
        return tempTerrain;
    }

    /// <summary>
    /// 等待建造的光源效果
    /// </summary>
    /// <param name="serial">建物流水編號</param>
    private void AddWaitBuildLight(int serial)
    {
        // Any light already stored for the serial is destroyed and removed first, so the Add below
        // cannot hit a duplicate key. The new effect is placed at the building's view position
        // with a depth of minus its ObjectHeight.
        if (WaitBuildLightList.ContainsKey(serial))
        {
            if (WaitBuildLightList[serial] != null)
                WaitBuildLightList[serial].Destroy();
            WaitBuildLightList.Remove(serial);
        }

        BuildEditUnit bu = this.GetBuildUnitBySerial(serial);
        Vector3 pos = GlobalFunction.GetBuildViewPosition(bu.Data.X, bu.Data.Y, bu.TableData.BuildSize);
        pos = new Vector3(pos.x, pos.y, -bu.TableData.ObjectHeight);
        WaitBuildLightList.Add(serial, Main.RenderManager.ShowLightObject((ushort)144, 0, pos, pos, 0));
    }

    private void AddBuffBuildLight(int serial)
    {
        if (BuffBuildLightList.ContainsKey(serial))
        {
            if (BuffBuildLightList[serial] != null)
                BuffBuildLightList[serial].Destroy();
            BuffBuildLightList.Remove(serial);
        }

        BuildEditUnit bu = this.GetBuildUnitBySerial(serial);
        // Returns without creating a light when no edit unit has this serial.
        if (bu == null)
            return;

        Vector3 pos = GlobalFunction.GetBuildViewPosition(bu.Data.X, bu.Data.Y, bu.TableData.BuildSize);
        pos = new Vector3(pos.x, pos.y, -bu.TableData.ObjectHeight);
        BuffBuildLightList.Add(serial, Main.RenderManager.ShowLightObject((ushort)143, 0, pos, pos, 0));
    }

    /// <summary>
    /// 從場上移除Npc
    /// </summary>
    public void RemoveNPCUnit(int UnitID)
    {
        // The routing cell is released before Destroy, using the unit's current cell and block
        // space, so BlockAtker or BlockDefer no longer lists the ID. Attackers are checked first,
        // and an ID in neither list is ignored.
        if (AttackerList.ContainsKey(UnitID))
        {
            #region 修正
            BattleUnit tempUnit = AttackerList[UnitID];
            NPCMoveOutBlock(UnitID, tempUnit.IsAttacker,
                tempUnit.Data.X, tempUnit.Data.Y, tempUnit.NowBlockSpace);
            #endregion

            AttackerList[UnitID].Destroy();
            AttackerList[UnitID] = null;
            AttackerList.Remove(UnitID);
        }
        else if (DefancerList.ContainsKey(UnitID))
        {
            #region 修正
            BattleUnit tempUnit = DefancerList[UnitID];
            NPCMoveOutBlock(UnitID, tempUnit.IsAttacker,
                tempUnit.Data.X, tempUnit.Data.Y, tempUnit.NowBlockSpace);
            #endregion

            DefancerList[UnitID].Destroy();
            DefancerList[UnitID] = null;
            DefancerList.Remove(UnitID);
        }
    }

    /// <summary>
    /// 從場上移除Terrain
    /// </summary>
    public void RemoveTerrainUnit(int UnitID)
    {
        // Destroys the tile before removing its entry; unknown IDs are ignored.
        if (TerrainUnitList.ContainsKey(UnitID))
        {
            TerrainUnitList[UnitID].Destroy();
            TerrainUnitList[UnitID] = null;
            TerrainUnitList.Remove(UnitID);
        }
    }

    public void ClearAllBrokenBuild()
    {
        // Destroys every stored rubble tile and every stored effect, skipping null entries, and
        // then empties both dictionaries.
        foreach (KeyValuePair<int, TerrainUnit> item in BrokenTerrainUnitList)
        {
            if (item.Value != null)
                item.Value.Destroy();
        }
        BrokenTerrainUnitList.Clear();


        foreach (KeyValuePair<int, RenderLight[]> item in BrokenRenderLightUnitList)
        {
            if (item.Value != null)
            {
                for (int j = 0; j < item.Value.Length; j++)
                {
                    if (item.Value[j] != null)
                        item.Value[j].Destroy();
                }
            }
        }
        BrokenRenderLightUnitList.Clear();
    }

    public void ClearBrokenBuild(int UnitID)
    {
        // The two dictionaries are handled independently, so a key present in only one of them is
        // still cleaned up; null values are simply removed.
        if (BrokenTerrainUnitList.ContainsKey(UnitID))
        {
            if (BrokenTerrainUnitList[UnitID] != null)
            {
                BrokenTerrainUnitList[UnitID].Destroy();
                BrokenTerrainUnitList[UnitID] = null;
                BrokenTerrainUnitList.Remove(UnitID);
            }
            else
            {
                BrokenTerrainUnitList.Remove(UnitID);
            }
        }

        if (BrokenRenderLightUnitList.ContainsKey(UnitID))
        {
            if (BrokenRenderLightUnitList[UnitID] != null)
            {
                for (int j = 0; j < BrokenRenderLightUnitList[UnitID].Length; j++)
                {
                    if (BrokenRenderLightUnitList[UnitID][j] != null)
                    {
                        BrokenRenderLightUnitList[UnitID][j].Destroy();
                        BrokenRenderLightUnitList[UnitID][j] = null;
                    }
                }
                BrokenRenderLightUnitList.Remove(UnitID);
            }
            else
            {
                BrokenRenderLightUnitList.Remove(UnitID);
            }
        }
    }

    /// <summary>
    /// 從場上移除Scene
    /// </summary>
    public void RemoveSceneUnit(int UnitID)
    {
        if (SceneUnitList.ContainsKey(UnitID))
        {
            SceneUnit removeunit = SceneUnitList[UnitID];
            SceneUnitList[UnitID].Destroy();
            SceneUnitList[UnitID] = null;
            SceneUnitList.Remove(UnitID);
        }
    }

    /// <summary>
    /// 移除等待中的Light
    /// </summary>
    public void RemoveWaitLight(int serial)
    {
        // Unknown serials, including 0, are ignored, which lets ShowWaitBuildLight call this for
        // every slot.
        if (!WaitBuildLightList.ContainsKey(serial))
            return;

        if (WaitBuildLightList[serial] != null)
            WaitBuildLightList[serial].Destroy();

        WaitBuildLightList.Remove(serial);
    }

    public void MoveoutBuilding(int UnitID)
    {
        // Removes the unit from DefancerList only. It is not destroyed and its routing cells are
        // left as they are, so the caller keeps the object and clears the grid with
        // RemoveBuildingFormBuildingMap when needed.
        if (DefancerList.ContainsKey(UnitID))
        {
            DefancerList.Remove(UnitID);
        }
    }

    /// <summary>
    /// 移動到路線表內格子。包含輸入完移動(輸入新路線)。
    /// </summary>
    /// <param name="UnitID"></param>
    /// <param name="IsAttacker"></param>
    /// <param name="NewX"></param>
    /// <param name="NewY"></param>
    /// <param name="NewSpace"></param>
    public void NPCMoveInBlock(int UnitID, bool IsAttacker, byte NewX, byte NewY, byte NewSpace)
    {
        // Pair each call with NPCMoveOutBlock for the old cell. The in-call marks the block space
        // as taken and adds the ID to the side's occupant set, and the out-call reverses both.
        // RemoveNPCUnit relies on the unit's current X, Y and NowBlockSpace matching the last
        // in-call.
        if (IsAttacker)
        {
            _RoutingTable[NewX, NewY].SetBlockSpace(IsAttacker, NewSpace, true);
            _RoutingTable[NewX, NewY].BlockAtker.Add(UnitID);
        }
        else
        {
            _RoutingTable[NewX, NewY].SetBlockSpace(IsAttacker, NewSpace, true);
            _RoutingTable[NewX, NewY].BlockDefer.Add(UnitID);
        }
    }

    /// <summary>
    /// 移動出路線表內格子
    /// </summary>
    /// <param name="UnitID"></param>
    /// <param name="IsAttacker"></param>
    /// <param name="OldX"></param>
    /// <param name="OldY"></param>
    public void NPCMoveOutBlock(int UnitID, bool IsAttacker, byte OldX, byte OldY, byte OldSpace)
    {
        if (IsAttacker)
        {
            _RoutingTable[OldX, OldY].SetBlockSpace(IsAttacker, OldSpace, false);
            _RoutingTable[OldX, OldY].BlockAtker.Remove(UnitID);
        }
        else
        {
            _RoutingTable[OldX, OldY].SetBlockSpace(IsAttacker, OldSpace, false);
            _RoutingTable[OldX, OldY].BlockDefer.Remove(UnitID);
        }
    }

    /// <summary>
    /// 在被破壞的狀態時，拔除所有的物件與讀取破壞資訊與切換畫面。
    /// </summary>
    public void Change_to_MainCity_in_Broken()
    {
        // Does nothing outside the main city; otherwise every edit unit among the defenders
        // switches to its broken state.
        if (Main.GameStatus != EGameStatus.Main)
            return;

        foreach (KeyValuePair<int, BattleUnit> item in Main.SceneManager.DefancerList)
        {
            if (item.Value is BuildEditUnit)
            {
                BuildEditUnit temp = item.Value as BuildEditUnit;
                temp.BrokenBuild();
            }
        }
    }

    public void ClearAllBrokenBuild_in_MainCity()
    {
        if (Main.GameStatus != EGameStatus.Main)
            return;

        // Rebuilding is staggered: the first broken building starts after 1 second and the next
        // after 2, so three broken buildings grow back at 1, 2 and 3 seconds. Unbroken buildings
        // do not advance the delay.
        float delay = 1.0f;
        foreach (KeyValuePair<int, BattleUnit> item in Main.SceneManager.DefancerList)
        {
            if (item.Value is BuildEditUnit)
            {
                BuildEditUnit temp = item.Value as BuildEditUnit;
                if (!temp.IsbrokenBuild)
                    continue;

                temp.GrowBrokenBuild(delay);
                delay += 1.0f;
            }
        }
    }

    /// <summary>
    /// 指派城堡的防守武將，並更新城堡內的兵種
    /// </summary>
    public void AssignDefGeneral(int serverIdx, ushort prevDefId, bool isCancel)
    {
        // Stops unless a castle edit unit exists with a nonzero serial, a ServerIndex inside the
        // saved build array, and the castle table ID.
        BuildEditUnit castle = GetCastle();
        if (castle == null)
            return;
        if (castle.serial == 0)
            return;
        if (castle.ServerIndex < 0 || castle.ServerIndex >= Main.SaveData.Map.BuildS.Length)
            return;
        if (castle.TableData.ID != (byte)EBuildingType.Castle)
            return;

        // Without a general, NPC ID 0 is used, which empties the castle's troop slots below.
        RDBGeneralSpace general = Main.SaveData.GetGeneral(serverIdx);
        GeneralData generalData;
        if (general.HasGeneral)
        {
            generalData = Main.TableManager.GetGeneralData(general.GeneralID);
        }
        else
        {
            generalData = new GeneralData();
            generalData.NpcID = 0;
        }

        // The general's NPC must be of general kind, or of the empty kind for ID 0, and must not
        // be a flag.
        DataInfo npcInfo = Main.TableManager.GetDataInfo(generalData.NpcID);
        if (npcInfo.Kind != (int)EDataKind.Kind_General && npcInfo.Kind != (int)EDataKind.Kind_None)
            return;
        if (npcInfo.ArmyType == (int)EArmyType.Flag)
            return;

        // The first TroopNumOfBuild slots all receive the same NPC ID; slots past that count keep
        // their current values.
        for (int i = 0; i < castle.TableData.TroopNumOfBuild; i++)
        {
            castle.troopInside[i] = generalData.NpcID;
        }

        if (Main.UIManager.UIHint != null)
        {
            if (Main.UIManager.UIGeneral == null || !Main.UIManager.UIGeneral.Opened)
                Main.UIManager.UIHint.ReFlash();
        }

        // If any slot at or beyond TroopNumOfBuild still holds a troop, the method returns before
        // anything is sent or saved. This loop and the one below assume troopInside has at least
        // five slots.
        for (int i = 0; i < 5; i++)
        {
            if (castle.troopInside[i] == 0)
                continue;
            if (i >= castle.TableData.TroopNumOfBuild)
                return;
        }

        // Each slot is compared with the saved record. In the main city, a changed slot removes
        // the old NPC spawned for this castle and spawns the new one through the building-relative
        // AddNPCUnit_Def overload.
        bool isChanged = false;
        for (int i = 0; i < 5; i++)
        {
            if (Main.SaveData.Map.BuildS[castle.ServerIndex].TroopIDS[i] == castle.troopInside[i])
                continue;

            isChanged = true;
            byte oldNpcID = Main.SaveData.Map.BuildS[castle.ServerIndex].TroopIDS[i];
            if (Main.GameStatus != EGameStatus.Main)
                continue;

            RDBBuild castleBuild = Main.SaveData.Map.BuildS[castle.ServerIndex].Clone();
            if (oldNpcID != 0)
            {
                // The first defender with the old NPC ID and the castle's serial is removed. The
                // break is required because RemoveNPCUnit changes DefancerList while the foreach
                // is enumerating it.
                foreach (KeyValuePair<int, BattleUnit> item in DefancerList)
                {
                    if (item.Value is NPCUnit)
                    {
                        NPCUnit npc = item.Value as NPCUnit;
                        if (npc.Data.ID == oldNpcID && npc.BuildSerial == castleBuild.Serial)
                        {
                            RemoveNPCUnit(npc.UnitID);
                            break;
                        }
                    }
                }
            }

            if (castle.troopInside[i] != 0)
            {
                // npcInfo is reused to hold the castle building's table entry, which the overload
                // needs for the building size in its door offsets.
                npcInfo = Main.TableManager.GetDataInfo(castleBuild.ID);
                AddNPCUnit_Def(npcInfo, castleBuild, castle.troopInside[i], i);
            }
        }

        if (isChanged)
        {
            // When cancelling, the previous general's ID is sent in place of the chosen index.
            if (isCancel)
                serverIdx = prevDefId;

            RNet_BuildTroopSet troopSet = new RNet_BuildTroopSet(castle.troopInside);
            // The server message carries the new slot set. The slots are then copied into the
            // save, so a later comparison finds no change, and the castle's appearance is
            // refreshed.
            Main.NetManage.SendMsg_005_005(castle.ServerIndex, castle.serial, ref troopSet, true, GlobalFunction.Int_To_Ushort(serverIdx));
            castle.troopInside.CopyTo(Main.SaveData.Map.BuildS[castle.ServerIndex].TroopIDS, 0);
            castle.UpdateOutWard();
        }
    }

    #region 城市重建&讀取入口
    public void ClearCityData()
    {
        // Clears in this order: stored rubble, then map and positions, units, routing cells, and
        // finally the render manager's objects and lights.
        ClearAllBrokenBuild();
        ClearData();
        ClearObjectList();
        ClearRoutingTable();
        Main.RenderManager.Clear();
        Main.RenderManager.ClearLightObject();
    }

    public void LoadCityData(RDBMap Data)
    {
        //初始化Scene
        GlobalFunction.SetCameraRotate(GlobalFunction.MainCamera.gameObject);
        // Every loader goes through ClearCityData, so units, routing cells and rubble from the
        // previous scene are gone before the new map is stored.
        ClearCityData();
        _Map = Data.Clone();
    }

    public void LoadCityData(byte MissionID , RDBTroopS_Lv LvS)
    {
        //初始化Scene
        GlobalFunction.SetCameraRotate(GlobalFunction.MainCamera.gameObject);
        ClearCityData();
        // The mission data is converted into map form. Its defence points are computed from the
        // troop levels, and MapSeed is set to 0; MapSeed later seeds the city random generator
        // used for trees and props.
        _Map = GlobalFunction.ConvertMissionMap(Main.MissionManager.GetMissionData(MissionID));
        _Map.DefPoint = GlobalFunction.GetDefPointformMap(_Map, LvS);
        _Map.MapSeed = 0;
    }

    /// <summary>
    /// 戰營入口
    /// </summary>
    public void ShowBattleCity( byte GroundType)
    {
        // Order matters. ShowCity creates roads, buildings and link tables; ShowCityGround and
        // ShowCityTree then decorate; ShowDeadCity finally kills the buildings that ShowCity found
        // at 0 HP. Nothing is cleared or loaded here, so LoadCityData must have run first.
        ShowCity();
        ShowCityGround(GroundType);
        ShowCityTree(GroundType);
        ShowDeadCity();
    }

    public void ShowVisitCity(RDBMap catchMapData, bool bHideDragon = false)
    {
        // Uses the editable road and building units, as the build screen does, with ground type 0
        // and no grid, and adds trees and defenders. bHideDragon hides traps and power podiums,
        // and RandomSeed is reset to 0 at the end.
        LoadCityData(catchMapData);
        GlobalFunction.FocusOnBlock(StartPos);
        CreatLinkTableData();
        ShowBuildCity(bHideDragon);
        ShowCityGround(0);
        ShowCityTree( 0);
        ShowBattleSolder();
        GlobalFunction.RandomSeed = 0;
    }

    /// <summary>
    /// 城市系統入口
    /// </summary>
    public void LoadBuildCity()
    {
        // The build screen shows the editable units and the ground with the grid, but no trees,
        // road fixes or soldiers.
        LoadCityData(Main.SaveData.Map);
        ShowBuildCity(false);
        ShowCityGround(0, true);
    }

    /// <summary>
    /// 主選單入口
    /// </summary>
    public void LoadMainCity()
    {
        //初始化Scene
        GlobalFunction.SetCameraRotate(GlobalFunction.MainCamera.gameObject);
        // Same sequence as ShowVisitCity applied to the saved map, plus wait-build effects and
        // buff lights. Those steps find buildings by serial and so need the edit units that
        // ShowBuildCity creates.
        ClearCityData();
        _Map = Main.SaveData.Map.Clone();
        // Phones focus on cell (9, 1) instead of the start cell.
        if (GlobalFunction.IsPhoneDevice())
            GlobalFunction.FocusOnBlock( new RBlockPos(9, 1));
        else
            GlobalFunction.FocusOnBlock(StartPos);
        CreatLinkTableData();
        ShowBuildCity(false);
        ShowCityGround(0);
        ShowCityTree( 0);
        ShowBattleSolder();
        ShowWaitBuildUiEFfect();
        ShowBuffBuildLight();
        GlobalFunction.RandomSeed = 0;
    }
    #endregion

    /// <summary>
    /// 顯示戰鬥士兵
    /// </summary>
    public void ShowBattleSolder()
    {
        ShowDefanceSoldier();
    }

    /// <summary>
    /// 顯示城市建築
    /// </summary>
    void ShowCity()
    {
        //初始化背景建築資料
        GlobalFunction.CityRandomSeed = _Map.MapSeed;

        //初始化目標
        GlobalFunction.FocusOnBlock(StartPos);
        // The road link table depends only on the road layer, so it is built before units are
        // added. The building link table needs BlockBuildID values and is built only after all
        // buildings are placed. CityRandomSeed is set from MapSeed before this.
        CreatLinkTableData();
     
        
        //產生道路
        for (byte i = 0; i < 24; i++)
        {
            for (byte j = 0; j < 24; j++)
            {
                // Any nonzero road value gets a road tile, while the link tables count only value
                // 1 as road.
                if (_Map.RoadS[i, j] != 0)
                    AddRoadUnit(i, j);
            }
        }

        //產生建築
        foreach (RDBBuild Build in _Map.BuildS)
        {
            if (Build.ID == 0)
                continue;
            BuildUnit tempBuild;
            // Buildings are added as final placements so that their cells enter the routing table.
            tempBuild = AddBuildUnit(Build.ID, Build.X, Build.Y, Build.LV, Build.HP_Plus, Build.Dir, true, Build._GetResTime,Build.Serial);

            BattleData tempData = tempBuild.Data;
            #region 公會戰加成
            
            // Same guild continuation as for troops, using the building's saved HP and the
            // BuildingHp multiplier in tenths; for example, BuildingHp 20 doubles MaxHP.
            if (Main.FightDataManager.BattleKind == FightDataManage.Kind.GuildStroyBattle ||
                Main.FightDataManager.ExitType == FightDataManage.ExitKind.GuildStroyBattle)
            {
                if (Main.FightDataManager.BattleContinueData != null && Main.FightDataManager.BattleContinueData.Length > 0)
                {
                    for (int i = 0; i < Main.FightDataManager.BattleContinueData.Length; i++)
                    {
                        if (Build.Serial == Main.FightDataManager.BattleContinueData[i].BuildSerial)
                        {
                           tempData.NowHP = GlobalFunction.Int_To_Ushort(Main.FightDataManager.BattleContinueData[i].BuildNowHp);
                        }
                    }

                    if (Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].BuildingHp != 0)
                        tempData.MaxHP = GlobalFunction.Int_To_Ushort(tempData.MaxHP * Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].BuildingHp / 10);
                    if (Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].BuildingAtk != 0)
                        tempData.ActOfBuild = GlobalFunction.Int_To_Ushort(tempData.ActOfBuild * Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].BuildingAtk / 10);
                    if (Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID - 1].TroopAtk != 0)
                        tempData.ActOfTroop = GlobalFunction.Int_To_Ushort(tempData.ActOfTroop * Main.TableManager.GuildMapTable[Main.FightDataManager.TmpPvPinfo.Info.UserID-1].TroopAtk/10);

                }
            }
            #endregion
            tempBuild.Data = tempData;

            // Buildings at 0 HP are queued for ShowDeadCity instead of being killed now, except
            // table ID 103. Every building, dead or alive, counts toward TotalBuildingNum.
            if(tempBuild.Data.NowHP <= 0)
            {
                if (tempBuild.Data.ID != 103)
                {
                    _DeadBuildUnit.Add(tempBuild);
                }
            }
            Main.FightDataManager.TotalBuildingNum++;
        }
        CreatLinkBuildTableData();
    }



    /// <summary>
    /// 顯示場上已死亡的物件
    /// </summary>
    void ShowDeadCity()
    {
        // The survivor count starts at the total and drops by one for each queued dead building,
        // so 20 buildings with 3 dead gives 17. ShowCity increments TotalBuildingNum without
        // resetting it.
        Main.FightDataManager.NowSurviveBuildingNum = Main.FightDataManager.TotalBuildingNum;
        for (int i = 0; i < _DeadBuildUnit.Count; i++)
        {
            _DeadBuildUnit[i].PerformanceDie();
            Main.FightDataManager.NowSurviveBuildingNum--;
        }
        _DeadBuildUnit.Clear();
    }

    void ShowCityGround( byte GroundType)
    {
        // Defaults to no grid overlay.
        ShowCityGround( GroundType, false);
    }
    void ShowCityGround( byte GroundType, bool ShowGrid)
    {
        // Re-seeding from MapSeed makes the city random draws repeat for the same map.
        GlobalFunction.CityRandomSeed = _Map.MapSeed;

        // Earlier ground objects are released with Object.Destroy, which takes effect at the end
        // of the frame, before the new ones are created.
        if (Sky != null)
            Object.Destroy(Sky);

        if (Grid != null)
            Object.Destroy(Grid);

        if (Ground != null)
            Object.Destroy(Ground);

        if (GroundEdge != null)
            Object.Destroy(GroundEdge);

        if (StartFlag != null)
            StartFlag = null;

        //畫地圖底圖
        UITiledSprite tempSprite;
        UIAtlas tempAtlas;
     
        string Groundname = String.Empty;
        // Every ground type currently maps to the Ground_A texture; only the edge prefab differs
        // by type.
        switch (GroundType)
        {
            case 0:
                Groundname = "Ground_A";
                break;
            case 1:
                Groundname = "Ground_A";
                break;
            default:
                Groundname = "Ground_A";
                break;
        }

        //世界界外起海
        if (_GroundEdgePrefabList.ContainsKey(GroundType))
        {
            // The edge prefab for the type is instantiated only when the loader stored one;
            // otherwise GroundEdge stays null.
            GroundEdge = Object.Instantiate(_GroundEdgePrefabList[GroundType]) as GameObject;
            GroundEdge.transform.parent = GlobalFunction.RenderSky.transform;
            GroundEdge.transform.localPosition = Vector3.zero;
        }

        //天空
        tempSprite = NGUITools.AddWidget<UITiledSprite>(GlobalFunction.RenderGround);
        tempAtlas = Main.TextureManager.GetAtlasFromTexture("Cloud");
        tempSprite.name = "Sky";
        tempSprite.pivot = UIWidget.Pivot.Center;
        tempSprite.atlas = tempAtlas;
        tempSprite.spriteName = "Cloud";
        // The cloud sky is a large tiled sprite placed behind the map at z 500 with the lowest
        // depth, -3.
        tempSprite.transform.localScale = new Vector3(1728.0f * 4.0f, 1728.0f * 4.0f, 1.0f);
        tempSprite.transform.localPosition = new Vector3(2304.0f, 2304.0f, 500.0f);
        tempSprite.depth = -3;
        Sky = tempSprite.gameObject;

        //畫地圖底圖
        tempSprite = NGUITools.AddWidget<UITiledSprite>(GlobalFunction.RenderGround);
        tempAtlas = Main.TextureManager.GetAtlasFromTexture(Groundname);
        tempSprite.name = "Ground";
        tempSprite.pivot = UIWidget.Pivot.BottomLeft;
        tempSprite.atlas = tempAtlas;
        tempSprite.spriteName = Groundname;
        tempSprite.transform.localScale = new Vector3(2304.0f, 2304.0f, 1.0f);
        tempSprite.transform.localPosition = new Vector3(0, 0, 1.0f);
        tempSprite.depth = -2;

        BoxCollider tempCollider;
        // A box collider is added to the ground sprite, with its size and center set in the
        // sprite's local units.
        tempCollider = NGUITools.AddWidgetCollider(tempSprite.gameObject);
        tempCollider.size = new Vector3(1.5f, 1.5f, 1.0f);
        tempCollider.center = new Vector3(0.5f, 0.5f, 0f);

        Ground = tempSprite.gameObject;

        //畫Grid
        if (ShowGrid)
        {
            // The grid overlay exists only when requested, which in this class means the build
            // screen through LoadBuildCity.
            tempSprite = NGUITools.AddWidget<UITiledSprite>(GlobalFunction.RenderSky);
            tempAtlas = Main.TextureManager.GetAtlasFromTexture("Road_A_3");
            tempSprite.name = "GRID";
            tempSprite.pivot = UIWidget.Pivot.BottomLeft;
            tempSprite.atlas = tempAtlas;
            tempSprite.spriteName = "Road_A_3";
            tempSprite.transform.localScale = new Vector3(2304.0f, 2304.0f, 1.0f);
            tempSprite.transform.localPosition = new Vector3(0, 0, 1.0f);
            tempSprite.depth = -2;
            Grid = tempSprite.gameObject;
        }


        //加入起始點
        StartFlag = Main.RenderManager.ShowGroundLightObject((ushort)145, 0, GlobalFunction.GetSceneViewPosition(STARTPOS_X, -1, 1), GlobalFunction.GetSceneViewPosition(STARTPOS_X, -1, 1), 0);
    }

    /// <summary>
    /// 顯示樹叢
    /// </summary>
    void ShowCityTree( byte GroundType)
    {
        // Re-seeding from MapSeed means the same map produces the same trees. For each cell a fix
        // kind is computed and a fix tile added first; road cells with value 1 and cells holding a
        // building stop there, so decorations go only on free ground.
        GlobalFunction.CityRandomSeed = _Map.MapSeed;
        for (byte i = 0; i < 24; i++)
        {
            for (byte j = 0; j < 24; j++)
            {
                byte FixKind = CheckRoadFixKind(ref _Map.RoadS, i, j);
                if (FixKind != (byte)RoadFixKind.None)
                    AddRoadFixUnit(FixKind, i, j);

                if (_Map.RoadS[i, j] == 1)
                    continue;
                if (_RoutingTable[i, j].BlockBuildID != 0)
                    continue;

                if (FixKind == (byte)RoadFixKind.None)
                {
                    // On plain ground, one draw from CityRandom(0, 100) picks a prop by cumulative
                    // thresholds: up to 5 gives 200, up to 35 gives 202, up to 65 gives 203, up to
                    // 70 gives 201, up to 72 the animated 205, up to 76 gives 204, and higher
                    // values add nothing.
                    int rand = GlobalFunction.CityRandom(0, 100);
                    if (rand <= 5)
                    {
                        AddSceneUnit(200, i, j);
                    }
                    else if (rand <= 35)
                    {
                        AddSceneUnit(202, i, j);
                    }
                    else if (rand <= 65)
                    {
                        AddSceneUnit(203, i, j);
                    }
                    else if (rand <= 70)
                    {
                        AddSceneUnit(201, i, j);
                    }
                    else if (rand <= 72)
                    {
                        AddSceneAnimaUnit(205, i, j);
                    }
                    else if (rand <= 76)
                    {
                        AddSceneUnit(204, i, j);
                    }
                }
                else
                {
                    if (FixKind != (byte)RoadFixKind.Full)
                    {
                        // Next to roads a smaller draw from CityRandom(0, 30) is used, which also
                        // allows the ground props 206 and 207. Cells enclosed on all four sides
                        // always get the animated 208.
                        int rand = GlobalFunction.CityRandom(0, 30);
                        if (rand <= 2)
                            AddSceneUnit(200, i, j);
                        else if (rand <= 4)
                            AddSceneUnit(201, i, j);
                        else if (rand <= 5)
                            AddSceneAnimaUnit(205, i, j);
                        else if (rand <= 15)
                            AddSceneGroundUnit(206, i, j);
                        else if (rand <= 25)
                            AddSceneGroundUnit(207, i, j);
                    }
                    else
                    {
                        AddSceneAnimaUnit(208, i, j);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 顯示建築地圖
    /// </summary>
    void ShowBuildCity(bool bHideDragon = false)
    {
        // IDs for the edit units start at 2001 instead of continuing the counter.
        NowUnitID = 2001;
        //需要有編輯中的道路物件
        for (byte i = 0; i < 24; i++)
        {
            for (byte j = 0; j < 24; j++)
            {
                if (Map.RoadS[i, j] != 0)
                {
                    TerrainEditUnit temp;
                    temp = AddRoadEditUnit(i, j);
                    // Each edit road runs its legality check right after it is created.
                    temp.doLegalCheck();
                }
            }
        }

        //需要有編輯中的建築物件
        for (int i = 0; i < Map.BuildS.Length; i++)
        {
            RDBBuild Build = Map.BuildS[i];
            if (Build.ID == 0)
                continue;
            BuildEditUnit beu;
            // The edit unit copies its troop slots from the record and takes LV and HP_Plus as its
            // field kind and field mission ID. ServerIndex stores the record's position in BuildS,
            // which AssignDefGeneral uses to reach the saved record.
            beu = AddBuildEditUnit(Build.ID, Build.X, Build.Y, Build.LV, Build.HP_Plus, Build.Dir, true, Build._GetResTime);
            Build.TroopIDS.CopyTo(beu.troopInside, 0);
            beu.FieldKind = Build.LV;
            beu.FieldMissionID = (byte)Build.HP_Plus;
            beu.ServerIndex = (ushort)i;
            beu.serial = Build.Serial;
            beu.doLegalCheck();
            beu.UpdateOutWard();
            DataInfo bldInfo = Main.TableManager.GetDataInfo(Build.ID);

            if (bHideDragon && (bldInfo.ArmyType == (byte)EArmyType.Traps || bldInfo.ArmyType == (byte)EArmyType.PowerPodium))
                beu.Viewable = false;
        }
        // Road connectivity is checked once all edit roads and buildings exist.
        Main.BuildingManager.CheckRoadConnect();
    }

    public void AddNPCUnit_Def(DataInfo Data, RDBBuild Build, byte NpcID, int NpcSerial)
    {

        // A troop slot value of 0 means empty and spawns nothing.
        if (NpcID == 0)
            return;

        // The troop spawns next to the building according to Dir: 0 puts it at X + BuildSize, 1 at
        // Y - 1, 2 at Y + BuildSize, 3 at X - 1, and 4 on the corner cell itself; other values
        // spawn nothing. For a size 2 building at (5, 5) with Dir 0, the troop stands at (7, 5).
        switch (Build.Dir)
        {
            case 0:
                AddNPCUnit_Def(NpcID, (byte)(Build.X + Data.BuildSize),
                                       Build.Y, Build.ID, Build.X, Build.Y, Build.Serial, NpcSerial);
                break;
            case 1:
                AddNPCUnit_Def(NpcID, Build.X, (byte)(Build.Y - 1),
                                       Build.ID, Build.X, Build.Y, Build.Serial, NpcSerial);
                break;
            case 2:
                AddNPCUnit_Def(NpcID, Build.X, (byte)(Build.Y + Data.BuildSize),
                                       Build.ID, Build.X, Build.Y, Build.Serial, NpcSerial);
                break;
            case 3:
                AddNPCUnit_Def(NpcID, (byte)(Build.X - 1), Build.Y,
                                       Build.ID, Build.X, Build.Y, Build.Serial, NpcSerial);
                break;
            case 4:
                AddNPCUnit_Def(NpcID, Build.X, Build.Y,
                                       Build.ID, Build.X, Build.Y, Build.Serial, NpcSerial);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 顯示防守士兵
    /// </summary>
    void ShowDefanceSoldier()
    {
        // Re-seeds the city random generator, then walks every build record that has a known table
        // entry.
        GlobalFunction.CityRandomSeed = _Map.MapSeed;
        for (int i = 0; i < _Map.BuildS.Length; i++)
        {
            if (_Map.BuildS[i].ID == 0)
                continue;

            DataInfo tempData = Main.TableManager.GetDataInfo(_Map.BuildS[i].ID);

            if (tempData.ID == 0)
                continue;

            // A power podium spawns hero 71 as a hidden defender. When the podium's edit unit
            // exists, the hero is added only if that unit is visible, so a podium hidden by
            // bHideDragon gets no hero.
            if (tempData.ArmyType == (int)EArmyType.PowerPodium)
            {
                BuildEditUnit BuildingObject = GetBuildUnitBySerial(_Map.BuildS[i].Serial);
                if (BuildingObject != null)
                {
                    if (BuildingObject.Viewable)
                    {
                        AddHeroUnit(71, _Map.BuildS[i].X, _Map.BuildS[i].Y, false, false, _Map.BuildS[i].Serial);
                    }
                }
                else
                {
                    AddHeroUnit(71, _Map.BuildS[i].X, _Map.BuildS[i].Y, false, false, _Map.BuildS[i].Serial);
                }
            }

            //假如戰鬥時發現是PVE，請在地圖炸彈號搭與至少一支兵
            if (Main.GameStatus == EGameStatus.Battle && Main.FightDataManager.ReplayVersion >= (ushort)FightVersion.StealNestTroop)
            {
                // From the StealNestTroop replay version on, steal nests in battle get troop 1 in
                // every empty slot within TroopNumOfBuild. This writes into the current map copy.
                if (_Map.BuildS[i].ID == (byte)EBuildingType.Stealnest1 ||
                    _Map.BuildS[i].ID == (byte)EBuildingType.Stealnest2 ||
                    _Map.BuildS[i].ID == (byte)EBuildingType.Stealnest3)
                {
                    DataInfo Tempa = Main.TableManager.GetDataInfo(_Map.BuildS[i].ID);
                    for (int u = 0; u < Tempa.TroopNumOfBuild; u++)
                    {
                        if (_Map.BuildS[i].TroopIDS[u] == 0)
                        {
                            _Map.BuildS[i].TroopIDS[u] = 1;
                        }
                    }
                }
            }

            // Every slot is passed on, empty ones included, because the overload ignores ID 0. u
            // is the troop slot, which becomes the unit's NpcSerial.
            for (int u = 0; u < _Map.BuildS[i].TroopIDS.Length; u++)
            {
                AddNPCUnit_Def(tempData, _Map.BuildS[i], _Map.BuildS[i].TroopIDS[u],u);
            }
        }
    }

    /// <summary>
    /// 顯示建造動畫
    /// </summary>
    public void ShowWaitBuildUiEFfect()
    {
        // For each active level-up slot, the building's talk timer is set to 100; the upgrade
        // icons are then recomputed.
        for (int i = 0; i < Main.SaveData.Build_LvUpS.Length; i++)
        {
            if (Main.SaveData.Build_LvUpS[i].Serial != 0)
            {
                BuildEditUnit bu = Main.SceneManager.GetBuildUnitBySerial(Main.SaveData.Build_LvUpS[i].Serial);
                bu.TalkObject.InitTime(100);
            }
        }
        UpdatableBuildCheck();
    }

    /// <summary>
    /// 顯示建造光環
    /// </summary>
    public void ShowWaitBuildLight()
    {
        // All existing wait lights for the listed serials are removed before any are added again,
        // so a serial that appears in a different slot is not doubled.
        for (int i = 0; i < Main.SaveData.Build_LvUpS.Length; i++)
        {
            RemoveWaitLight(Main.SaveData.Build_LvUpS[i].Serial);
        }

        for (int i = 0; i < Main.SaveData.Build_LvUpS.Length; i++)
        {
            if (Main.SaveData.Build_LvUpS[i].Serial != 0)
            {
                AddWaitBuildLight(Main.SaveData.Build_LvUpS[i].Serial);
            }
        }
        UpdatableBuildCheck();
    }

    /// <summary>
    /// Holds the icon objects produced by the last UpdatableBuildCheck. The next call toggles them
    /// first and then replaces the list.
    /// </summary>
    public List<GameObject> ListIconUpdatable = new List<GameObject>();
    public void UpdatableBuildCheck()
    {
        if (Main.GameStatus != EGameStatus.Main)
            return;

        // FindEmty_BuildLvUpInfoS returns -1 when all level-up slots are busy. In that case
        // existing icons are hidden and nothing else is computed.
        int LevelIndex = Main.SaveData.FindEmty_BuildLvUpInfoS();

        #region 撤銷使用之物件
        // The toggle loop stops at the first icon that is already in the wanted state.
        if (ListIconUpdatable.Count != 0)
        {
            for (int i = 0; i < ListIconUpdatable.Count; i++)
            {
                if (ListIconUpdatable[i].activeSelf == !(LevelIndex == -1))
                    break;
                GlobalFunction.SetActiveCarefully(ListIconUpdatable[i], !(LevelIndex == -1));
            }
        }
        #endregion

        if (LevelIndex == -1)       //沒有空的容器。
            return;
        if (mFlasher != null)
            mFlasher.ShowTimeUpdate();

        int LVUPDRAGON = Main.SaveData.DrogenLv;
        RDBMap tempMap = Main.SaveData.Map;

        #region 查詢建築物的升級可能性，並生成或移除Light
        // ClearIcon stays true unless some building can be upgraded. A fresh list collects this
        // pass's icons, and new icons take the flasher's current icon color, or a fully
        // transparent color when no flasher exists.
        bool ClearIcon = true;
        ListIconUpdatable = new List<GameObject>();
        Color TempColor = new Color(255f, 255f, 255f, 0f);

        if (mFlasher != null)
            TempColor = mFlasher.allIcon[0].color;

        for (int i = 0; i < tempMap.BuildS.Length; i++)
        {
            RDBBuild Build = tempMap.BuildS[i];
            BuildEditUnit bu = Main.SceneManager.GetBuildUnitBySerial(Build.Serial);
            // Empty records and types 17 and 20 are skipped. Because of short-circuit evaluation,
            // bu is dereferenced only when the ID is nonzero.
            if (Build.ID == 0 || (bu.TableData.ArmyType == 17 || bu.TableData.ArmyType == 20))
                continue;

            int DrgonLVCondition = GlobalFunction.GetLvUpDragonLV(Build.ID, Build.LV);
            int StoneCondition = GlobalFunction.GetLvUpStone(Build.ID, Build.LV);
            int CrystalCondition = GlobalFunction.GetLvUpCrystal(Build.ID, Build.LV);
            ushort discount;
            // An active cost-down event multiplies the stone cost and rounds up; for example, 333
            // with a factor of 0.8 gives 266.4, which becomes 267.
            if (GlobalFunction.CheckHaveEvent((byte)EventKind.BuildingCostDown, out discount))
                StoneCondition = (int)Math.Ceiling(StoneCondition * Main.Event_Info[(byte)EventKind.BuildingCostDown].Discount[discount]);

            // A building cannot be upgraded when stone, dragon level or crystals fall short, when
            // it already has a wait light, when it is at max level, or when it is in a level-up
            // slot. Any icon it had is destroyed.
            if (StoneCondition > Main.SaveData.Stone ||
                DrgonLVCondition > LVUPDRAGON ||
                CrystalCondition > Main.SaveData.ItemS.Quant[(byte)ItemExKind.crystal] ||
                WaitBuildLightList.ContainsKey(Build.Serial) == true ||
                Build.IsLvMax == true ||
                IsInLevelUps(Build.Serial) == true)
            {
                #region 不可升級的階段
                if (UpdateableBuildLightList.ContainsKey(Build.Serial))
                {
                    UpdateableBuildLightList[Build.Serial].Destroy();
                    UpdateableBuildLightList.Remove(Build.Serial);
                }
                #endregion
            }
            else
            {
                #region 可升級的階段
                ClearIcon = false;
                Vector3 pos = GlobalFunction.GetBuildViewPosition(bu.Data.X, bu.Data.Y, bu.TableData.BuildSize);
                pos = new Vector3(pos.x, pos.y, -bu.TableData.ObjectHeight);
                // A new icon is created once per serial, placed at the building's view position
                // and translated -100 along its forward axis. An existing icon is only
                // repositioned and translated again.
                if (!UpdateableBuildLightList.ContainsKey(Build.Serial))
                {
                    RenderContral Temp = new RenderContral();
                    Temp.Init("ICON_064", UIWidget.Pivot.Center);
                    Temp.SetParent("Render Root2");
                    Temp.LocalPosition = pos;
                    Temp.UIUnit.gameObject.name = "Icon_" + i;
                    Temp.LocalEulerAngles = GLOBALCONST.SCENE_ROTATION_INIT;
                    Temp.UIUnit.transform.localScale = new Vector3(80f, 70f, 0f);
                    Temp.UIUnit.transform.Translate(Vector3.forward * -100.0f);
                    UpdateableBuildLightList.Add(Build.Serial, Temp);
                    ListIconUpdatable.Add(Temp.UIUnit.gameObject);
                    Temp.color = TempColor;
                }
                else
                {
                    ListIconUpdatable.Add(UpdateableBuildLightList[Build.Serial].UIUnit.gameObject);
                    UpdateableBuildLightList[Build.Serial].UIUnit.LocalPostion(pos);
                    UpdateableBuildLightList[Build.Serial].UIUnit.transform.Translate(Vector3.forward * -100.0f);
                }
                #endregion
            }
        }
        #endregion

        // One flasher object exists while any icon is shown. It is created on demand and closed
        // when no building qualifies.
        if (ClearIcon == false)
        {
            if (mFlasher != null)
            {
                mFlasher.UISpriteUpdate();
            }
            else
            {
                GameObject newGo = new GameObject();
                newGo.name = "Obj_Flasher";
                mFlasher = newGo.AddComponent<UpdateableBuildFlasher>();
                mFlasher.UISpriteUpdate();
            }
        }
        else
        {
            if (mFlasher != null)
            {
                mFlasher.Close();
                mFlasher = null;
            }
        }
    }

    /// <summary>
    /// 這個編號是否已經在升級中。
    /// </summary>
    /// <param name="serial"></param>
    /// <returns></returns>
    public bool IsInLevelUps(int serial)
    {
        // Linear scan of the level-up slots. Passing 0 matches any slot whose serial is 0.
        for (int j = 0; j < Main.SaveData.Build_LvUpS.Length; j++)
        {
            if (Main.SaveData.Build_LvUpS[j].Serial == serial)
                return true;
        }
        return false;
    }

    /// <summary>
    /// 顯示建築物buffer並啟動所有設施列表
    /// </summary>
    public void ShowBuffBuildLight()
    {
        // Everything from the previous call is removed first. Each buff slot with a nonzero serial
        // then gets a light and a buff component.
        CleanBuffBuildLight();
        for (int i = 0; i < Main.SaveData.Build_BuffS.Length; i++)
        {
            if (Main.SaveData.Build_BuffS[i].Serial != 0)
            {
                AddBuffBuildLight(Main.SaveData.Build_BuffS[i].Serial);
                AddUnitBuff(i);
            }

        }
    }
    public void CleanBuffBuildLight()
    {
        foreach (RenderLight item in _BuffBuildLightList.Values)
        {
            item.Destroy();
        }
        _BuffBuildLightList.Clear();

        // The serial dictionary is created here on first use. AddUnitBuff relies on it, so
        // AddUnitBuff must run only after this method.
        if (m_BuildBuffSerialList == null)
        {
            m_BuildBuffSerialList = new Dictionary<int, UpdateableBuildBuff>();
        }
        else
        {
            foreach (UpdateableBuildBuff objBuffer in m_BuildBuffSerialList.Values)
            {
                // Unity's object truth test is false for destroyed objects, so entries whose
                // objects are already gone are skipped.
                if (objBuffer)
                    Object.Destroy(objBuffer.gameObject);
            }
            m_BuildBuffSerialList.Clear();
        }

    }
    /// <summary>
    /// 普通教學房間使用
    /// </summary>
    private void AddUnitBuff(int iIdx)
    {
        // Returns when no edit unit carries the slot's serial.
        int iSerial = Main.SaveData.Build_BuffS[iIdx].Serial;
        BuildEditUnit theBuildUnit = this.GetBuildUnitBySerial(iSerial);
        if (theBuildUnit == null)
            return;

        // There is one buff object per serial. It is parented to the building's talk panel on the
        // same layer, stores the slot index and serial, and is attached to the unit as
        // BuildUnitBuff.
        if (!m_BuildBuffSerialList.ContainsKey(iSerial))
        {
            GameObject objBuff = new GameObject("objBuildBuff_" + iSerial);
            objBuff.transform.parent = theBuildUnit.TalkObject.UIPanel_Talk.cachedGameObject.transform;
            objBuff.transform.localEulerAngles = Vector3.zero;
            objBuff.transform.localPosition = Vector3.zero;
            objBuff.layer = theBuildUnit.TalkObject.UIPanel_Talk.gameObject.layer;

            UpdateableBuildBuff theBuildBuffer = objBuff.AddComponent<UpdateableBuildBuff>();
            theBuildBuffer.iBuffIdx = iIdx;
            theBuildBuffer.iUnitID = iSerial;

            theBuildUnit.BuildUnitBuff = theBuildBuffer;

            m_BuildBuffSerialList.Add(iSerial, theBuildBuffer);
        }
        return;
    }
    /// <summary>
    /// 用於路線判斷，取得阻礙重資料。
    /// 請Npc下達指令的時候，先檢查起始位置與目標位置重量，在確認有此路徑。NPCUnit.GoToPos
    /// </summary>
    public ushort GetBlockWeight(byte BlockX, byte BlockY, byte ActType)
    {
        // Coordinates past the grid return 65535, the largest ushort value. Knight and walking
        // moves read KnightWeight, and every other action reads DepthWeight.
        if (BlockX >= 24)
            return (ushort)65535;

        if (BlockY >= 24)
            return (ushort)65535;
        
        switch (ActType)
        {
            case CGDefine.ActionType.Knight_Go:
                return _RoutingTable[BlockX, BlockY].KnightWeight;
            case CGDefine.ActionType.Walk_Go://移動中
                return _RoutingTable[BlockX, BlockY].KnightWeight;
            default:
                return _RoutingTable[BlockX, BlockY].DepthWeight;
        }
    }

    public void CreatLinkTableDataInBuildMode()
    {
        // Lets build-mode code rebuild the road links after edits; outside Build status it does
        // nothing.
        if (Main.GameStatus != EGameStatus.Build)
            return;

        CreatLinkTableData();
    }
    /// <summary>
    /// 由Table 資料，創立路線查找列表
    /// </summary>
    void CreatLinkTableData()
    {
        // All LinkBlock lists are emptied. Each value-1 road cell is then linked, in both
        // directions, to its +X and +Y neighbours when they are roads. Checking only the positive
        // directions adds every adjacency exactly once: roads at (3, 4) and (4, 4) give (3, 4) the
        // link (4, 4) and (4, 4) the link (3, 4).
        for (int i = 0; i < 24; i++)
        {
            for (int j = 0; j < 24; j++)
            {
                _RoutingTable[i, j].LinkBlock.Clear();
            }
        }

        for (int i = 0; i < 24; i++)
        {
            for (int j = 0; j < 24; j++)
            {
                if (_Map.RoadS[i, j] != 1)
                    continue;

                //1.先找出左右相連的道路，並雙向連結
                if (i + 1 < 24 && _Map.RoadS[i + 1, j] == 1)
                {
                    RBlockPos P0;
                    P0.X = (byte)(i + 1);
                    P0.Y = (byte)j;
                    RBlockPos P1;
                    P1.X = (byte)i;
                    P1.Y = (byte)j;
                    _RoutingTable[i, j].LinkBlock.Add(P0);
                    _RoutingTable[i + 1, j].LinkBlock.Add(P1);
                }

                //2.再找出上下相連的道路，並雙向連結
                if (j + 1 < 24 && _Map.RoadS[i, j + 1] == 1)
                {
                    RBlockPos P0;
                    P0.X = (byte)i;
                    P0.Y = (byte)(j + 1);
                    RBlockPos P1;
                    P1.X = (byte)i;
                    P1.Y = (byte)j;
                    _RoutingTable[i, j].LinkBlock.Add(P0);
                    _RoutingTable[i, j + 1].LinkBlock.Add(P1);
                }

            }
        }
    }

    /// <summary>
    /// 由Table 資料，創立連接建築列表
    /// </summary>
    void CreatLinkBuildTableData()
    {
        // Each value-1 road cell collects the distinct nonzero BlockBuildID values of its four
        // neighbours, so a road touching two cells of the same building lists it once. Call this
        // only after the buildings are in the routing table.
        for (int i = 0; i < 24; i++)
        {
            for (int j = 0; j < 24; j++)
            {
                _RoutingTable[i, j].LinkBuild.Clear();
            }
        }

        for (int i = 0; i < 24; i++)
        {
            for (int j = 0; j < 24; j++)
            {
                if (_Map.RoadS[i, j] != 1)
                    continue;

                int PosAX = i + 1;
                int PosSX = i - 1;
                int PosAY = j + 1;
                int PosSY = j - 1;

                if (PosAX < 24 &&
                    (_RoutingTable[PosAX, j].BlockBuildID != 0) &&
                    _RoutingTable[i, j].LinkBuild.Contains(_RoutingTable[PosAX, j].BlockBuildID) == false)
                {
                    _RoutingTable[i, j].LinkBuild.Add(_RoutingTable[PosAX, j].BlockBuildID);
                }

                if (PosSX >= 0 &&
                    _RoutingTable[PosSX, j].BlockBuildID != 0 &&
                    _RoutingTable[i, j].LinkBuild.Contains(_RoutingTable[PosSX, j].BlockBuildID) == false)
                {
                    _RoutingTable[i, j].LinkBuild.Add(_RoutingTable[PosSX, j].BlockBuildID);
                }

                if (PosAY < 24 &&
                    _RoutingTable[i, PosAY].BlockBuildID != 0 &&
                    _RoutingTable[i, j].LinkBuild.Contains(_RoutingTable[i, PosAY].BlockBuildID) == false)
                {
                    _RoutingTable[i, j].LinkBuild.Add(_RoutingTable[i, PosAY].BlockBuildID);
                }

                if (PosSY >= 0 &&
                    _RoutingTable[i, PosSY].BlockBuildID != 0 &&
                    _RoutingTable[i, j].LinkBuild.Contains(_RoutingTable[i, PosSY].BlockBuildID) == false)
                {
                    _RoutingTable[i, j].LinkBuild.Add(_RoutingTable[i, PosSY].BlockBuildID);
                }
            }
        }
    }

    /// <summary>
    /// 由Table 資料，創立路線查找列表
    /// </summary>
    public void CreateRoadLinkData()
    {


        // Breadth-first flood fill from StartPos over value-1 road cells. HasGo marks the reached
        // cells and the list serves as the queue. If the start cell is not a road, nothing is
        // reached and every HasGo stays false.
        int i, j;
        for (i = 0; i < 24; i++)
        {
            for (j = 0; j < 24; j++)
            {
                RoutingTable[i, j].HasGo = false;
            }
        }

        List<RBlockPos> tempPosList = new List<RBlockPos>();

        if (Map.RoadS[StartPos.X, StartPos.Y] == 1)
        {
            RoutingTable[StartPos.X, StartPos.Y].HasGo = true;

            tempPosList.Add(StartPos);
        }




        RBlockPos tempPos;
        while (tempPosList.Count > 0)
        {
            tempPos = tempPosList[0];

            #region 四個方向的搜尋
            //西
            if (tempPos.X - 1 >= 0 &&
                Map.RoadS[tempPos.X - 1, tempPos.Y] == 1 &&
                !RoutingTable[tempPos.X - 1, tempPos.Y].HasGo)
            {
                RoutingTable[tempPos.X - 1, tempPos.Y].HasGo = true;
                tempPosList.Add(new RBlockPos(tempPos.X - 1, tempPos.Y));
            }

            //北
            if (tempPos.Y - 1 >= 0 &&
                Map.RoadS[tempPos.X, tempPos.Y - 1] == 1 &&
                !RoutingTable[tempPos.X, tempPos.Y - 1].HasGo)
            {
                RoutingTable[tempPos.X, tempPos.Y - 1].HasGo = true;
                tempPosList.Add(new RBlockPos(tempPos.X, tempPos.Y - 1));
            }

            //東
            if (tempPos.X + 1 < 24 &&
                Map.RoadS[tempPos.X + 1, tempPos.Y] == 1 &&
                !RoutingTable[tempPos.X + 1, tempPos.Y].HasGo)
            {
                RoutingTable[tempPos.X + 1, tempPos.Y].HasGo = true;
                tempPosList.Add(new RBlockPos(tempPos.X + 1, tempPos.Y));
            }

            //南
            if (tempPos.Y + 1 < 24 &&
                Map.RoadS[tempPos.X, tempPos.Y + 1] == 1 &&
                !RoutingTable[tempPos.X, tempPos.Y + 1].HasGo)
            {
                RoutingTable[tempPos.X, tempPos.Y + 1].HasGo = true;
                tempPosList.Add(new RBlockPos(tempPos.X, tempPos.Y + 1));
            }
            #endregion

            // Remove deletes the first equal element, which is the head just processed. Cells are
            // marked before being queued, so no cell appears twice.
            tempPosList.Remove(tempPos);
        }

        TerrainEditUnit tempUnit;
        // Only editable road tiles that are in the map and visible get isConnected, set from
        // whether the fill reached their cell.
        foreach (KeyValuePair<int, TerrainUnit> item in TerrainUnitList)
        {
            if (item.Value is TerrainEditUnit)
            { tempUnit = item.Value as TerrainEditUnit; }
            else
            {  continue;}


            if (tempUnit.IsInMap() == false)
                continue;

            if (tempUnit.Viewable == false)
                continue;

            RBlockPos tempBlock = item.Value.getMapPosition();
            tempUnit.isConnected = RoutingTable[tempBlock.X, tempBlock.Y].HasGo;
        }
    }

    byte CheckRoadFixKind(ref RDBRoadS Roads, byte x, byte y)
    {
        byte RetValue = (byte)RoadFixKind.None;

        if (x < 0)
            return RetValue;
        if (x >= 24)
            return RetValue;
        if (y < 0)
            return RetValue;
        if (y >= 24)
            return RetValue;

        // The flags record which of the four neighbours hold road value 1. LL and LR are X - 1 and
        // X + 1, and LU and RD are Y - 1 and Y + 1; neighbours outside the grid count as not road.
        bool LU = false;
        bool LL = false;
        bool LR = false;
        bool RD = false;
        int LLi = x - 1;
        int LRi = x + 1;
        int LUi = y - 1;
        int RDj = (int)y + 1;
        // For a cell with value 0, the rules below run from most to fewest road neighbours. All
        // four give Full, three give a one-side block, two give a line or arc, one gives an end,
        // and none leaves None. For example, roads only at X - 1 and X + 1 give Line_LL_LR.
        if (LLi >= 0 && Roads[LLi, y] == 1)
            LL = true;
        if (LUi >= 0 && Roads[x, LUi] == 1)
            LU = true;
        if (RDj < 24 && Roads[x, RDj] == 1)
            RD = true;
        if (LRi < 24 && Roads[LRi, y] == 1)
            LR = true;

        //檢查如果是道路
        if (Roads[x, y] == 0)
        {
            //檢查實體道路，如果為實體道路之實體包裹
            if (LU && LL && LR && RD)
                RetValue = (byte)RoadFixKind.Full;//12

            //檢查如果是單面封蓋
            else if (RD && LL && LR)
                RetValue = (byte)RoadFixKind.BLock_RD;//15

            else if (LU && LL && LR)
                RetValue = (byte)RoadFixKind.BLock_LU;//20

            else if (RD && LU && LL)
                RetValue = (byte)RoadFixKind.BLock_LR;//17

            else if (RD && LU && LR)
                RetValue = (byte)RoadFixKind.BLock_LL;//18


            //檢查實體道路之轉角
            else if (LU && RD)
                RetValue = (byte)RoadFixKind.Line_LU_RD;//23

            else if (LL && LR)
                RetValue = (byte)RoadFixKind.Line_LL_LR;//22

            else if (RD && LL)
                RetValue = (byte)RoadFixKind.Arc_LL_RD;//11

            else if (RD && LR)
                RetValue = (byte)RoadFixKind.Arc_LR_RD;//14

            //檢查實體道路，雙面轉方向
            else if (LU && LL)
                RetValue = (byte)RoadFixKind.Arc_LL_LU;//24

            else if (LU && LR)
                RetValue = (byte)RoadFixKind.Arc_LR_LU;//19

            //檢查實體道路，單面轉方向
            else if (LU)
                RetValue = (byte)RoadFixKind.End_LU;//21

            else if (LL)
                RetValue = (byte)RoadFixKind.End_LL;//25

            else if (LR)
                RetValue = (byte)RoadFixKind.End_LR;//16


            else if (RD)
                RetValue = (byte)RoadFixKind.End_RD;//13
        }
        else
        {
            //檢查空地的牆線
            if (!RD && !LL && !LR && LU)
                RetValue = (byte)EdgeFixKindType.Up;//上牆

            else if (!LU && !LL && !LR && RD)
                RetValue = (byte)EdgeFixKindType.Down;//下牆

            else if (!RD && !LU && !LL && LR)
                RetValue = (byte)EdgeFixKindType.Right;//右牆

            else if (!RD && !LU && !LR && LL)
                RetValue = (byte)EdgeFixKindType.Left;//左牆

            //檢查水管
            else if (!RD && !LL && LU && LR)
                RetValue = (byte)EdgeFixKindType.Pipeline_Horizontal;//橫水管

            else if (!RD && !LR && LU && LL)
                RetValue = (byte)EdgeFixKindType.Pipeline_Vertical;//直水管

            else if (!LU && !LL && RD && LR)
                RetValue = (byte)EdgeFixKindType.Pipeline_Horizontal_Down;//橫水管

            else if (!LU && !LR && RD && LL)
                RetValue = (byte)EdgeFixKindType.Pipeline_Vertical_Down;//直水管

            //檢查邊緣，避免剩餘地板出現一些不明的水管
            else
            {
                // Nonzero cells get a wall or pipe kind when exactly one neighbour, or one of the
                // listed pairs, is road. Other patterns go to CheckEdgeRoadFixKind, which changes
                // RetValue only for cells on the grid border.
                CheckEdgeRoadFixKind(ref RetValue, x, y, RD, LL, LR, LU);
            }
        }

        return RetValue;
    }

    void CheckEdgeRoadFixKind(ref byte FixKind, byte x, byte y, bool Check_Up, bool Check_Left, bool Check_Right, bool Check_Down)
    {
        // The caller passes RD as Check_Up and LU as Check_Down, so Check_Up means the Y + 1
        // neighbour and Check_Down the Y - 1 neighbour. Only cells with X or Y equal to 0 or 23
        // are changed. For example, a border cell at y 0 with roads only at X - 1 and X + 1
        // becomes Edge_Down.
        if (x == 0 || y == 0 || x == 23 || y == 23)
        {
            if (!Check_Up && Check_Left && Check_Right && !Check_Down)
            {
                if (y == 0)//下牆
                    FixKind = (byte)EdgeFixKindType.Edge_Down;
                else//左牆
                    FixKind = (byte)EdgeFixKindType.Edge_Left;
            }
            else if (Check_Up && !Check_Left && !Check_Right && Check_Down)
            {
                if (x == 0)//右牆
                    FixKind = (byte)EdgeFixKindType.Edge_Right;
                else //上牆
                    FixKind = (byte)EdgeFixKindType.Edge_Up;
            }
            //橫水管
            else if (Check_Up && Check_Left && Check_Right && !Check_Down)
                FixKind = (byte)EdgeFixKindType.Edge_Down;
            else if (Check_Up && !Check_Left && Check_Right && Check_Down)
                FixKind = (byte)EdgeFixKindType.Edge_Right;
            else if (Check_Up && Check_Left && !Check_Right && Check_Down)
                FixKind = (byte)EdgeFixKindType.Edge_Up;
            //中水管
            else if (!Check_Up)
            {
                if (Check_Left)
                {
                    if (Check_Right)
                    {
                        if (Check_Down)
                        {//上水管
                            FixKind = (byte)EdgeFixKindType.Edge_Left;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 取出指定座標中的建物，並回傳編號。
    /// </summary>
    /// <param name="MapPos"></param>
    /// <returns></returns>
    public int GetRelatedBuildingID(RBlockPos MapPos)
    {
        // Returns the occupying building's unit ID from the routing cell, or 0 when the cell is
        // free. The indexes are used directly, so MapPos must be inside the grid.
        return _RoutingTable[(int)MapPos.X, (int)MapPos.Y].BlockBuildID;
    }
    /// <summary>
    /// 加入建築物
    /// </summary>
    /// <param name="bu"></param>
    public bool AddBuildingToBuildingMap(BuildUnit bu)
    {
        // Convenience overload that uses the unit's own ID, cell, size, type and direction.
        return AddBuildingToBuildingMap(bu.UnitID, bu.MapPosition, (int)bu.TableData.BuildSize, bu.TableData.ArmyType, bu.Direction);
    }

    /// <summary>
    /// 加入建築物
    /// </summary>
    /// <param name="UnitID"></param>
    /// <param name="MapPos"></param>
    /// <param name="size"></param>
    public bool AddBuildingToBuildingMap(int UnitID, RBlockPos MapPos, int size, byte ArmyType, byte direction)
    {
        // Marks the size by size footprint starting at MapPos. In battle or the main city, traps
        // go to BlockTrapID instead of BlockBuildID, and a power podium returns true at the first
        // cell without marking anything; other statuses mark BlockBuildID for every type. Cells
        // are indexed directly, so the footprint must fit inside the grid.
        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                if (Main.GameStatus == EGameStatus.Battle || Main.GameStatus == EGameStatus.Main)
                {
                    if (ArmyType == (byte)EArmyType.Traps)
                        _RoutingTable[MapPos.X + i, MapPos.Y + j].BlockTrapID = UnitID;
                    else
                    {
                        if (ArmyType == (byte)EArmyType.PowerPodium)
                        {
                            return true;
                        }
                        else
                            _RoutingTable[MapPos.X + i, MapPos.Y + j].BlockBuildID = UnitID;
                    }

                }
                else
                {
                    _RoutingTable[MapPos.X + i, MapPos.Y + j].BlockBuildID = UnitID;
                }
            }
        }

        // Only Build status also claims the strip of size cells on the side given by direction.
        // Direction 4 claims no strip, and unknown directions return false after the footprint is
        // already marked. A size 2 building at (5, 5) with direction 0 marks (5..6, 5..6) and then
        // (7, 5) and (7, 6).
        if (Main.GameStatus != EGameStatus.Build)
            return true;

        
        switch (direction)
        {
            case 4:
                return true;
            case 0:
                for (int i = 0; i < size; i++)
                {
                    _RoutingTable[MapPos.X + size, MapPos.Y + i].BlockBuildID = UnitID;
                }
                return true;
            case 1:
                for (int i = 0; i < size; i++)
                {
                    _RoutingTable[MapPos.X + i, MapPos.Y - 1].BlockBuildID = UnitID;
                }
                return true;
            case 2:
                for (int i = 0; i < size; i++)
                {
                    _RoutingTable[MapPos.X + i, MapPos.Y + size].BlockBuildID = UnitID;
                }
                return true;
            case 3:
                for (int i = 0; i < size; i++)
                {
                    _RoutingTable[MapPos.X - 1, MapPos.Y + i].BlockBuildID = UnitID;
                }
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// 移除建築物
    /// </summary>
    /// <param name="UnitID"></param>
    /// <param name="MapPos"></param>
    /// <param name="size"></param>
    public bool RemoveBuildingFormBuildingMap(int UnitID, RBlockPos MapPos, int size)
    {
        // The scan area is grown by one cell on each side to cover the strip: size 2 at (5, 5)
        // scans (4..7, 4..7). At X or Y 0 the start is not moved, so the extra cells fall on the
        // far side, and cells past 23 are skipped. Only cells whose building or trap ID equals
        // UnitID are cleared, and the ID is removed from their LinkBuild lists.
        size = size + 2;
        if (MapPos.X > 0)
        {
            MapPos.X = (byte)(MapPos.X-1);
        }
        if (MapPos.Y > 0)
        {
            MapPos.Y = (byte)(MapPos.Y - 1);
        }
        for (int i = 0; i < size; i++)
        {
            if (MapPos.X + i >= 24)
                continue;
            for (int j = 0; j < size; j++)
            {
                if (MapPos.Y + j >= 24)
                    continue;
                if (_RoutingTable[MapPos.X + i, MapPos.Y + j].BlockBuildID == UnitID)
                {
                    _RoutingTable[MapPos.X + i, MapPos.Y + j].BlockBuildID = 0;
                }

                if (_RoutingTable[MapPos.X + i, MapPos.Y + j].BlockTrapID == UnitID)
                {
                    _RoutingTable[MapPos.X + i, MapPos.Y + j].BlockTrapID = 0;
                }

                //清除路線表Ban到的處情
                if (_RoutingTable[MapPos.X + i, MapPos.Y + j].LinkBuild.Contains(UnitID))
                    _RoutingTable[MapPos.X + i, MapPos.Y + j].LinkBuild.Remove(UnitID);
            }
        }
        return true;
    }
    #region IProgress 成員

    /// <summary>
    /// Null until CountProgress runs, and null again after CleanupProgressData.
    /// </summary>
    public ProgressData Progress
    {
        get { return _progressData; }
    }

    public void CleanupProgressData()
    {
        _progressData = null;
    }
    #endregion

    /// <summary>
    /// Maps bundle object names to the ground-kind keys of _GroundEdgePrefabList. Unmatched names
    /// give -1, which the loader skips.
    /// </summary>
    int GetGroundEdgeNumber( String UIName )
    {
        switch (UIName)
        {
            case "GroundEdge_A":
                return 0;
            case "GroundEdge_B":
                return 1;
            case "TimeEndGettingFood":
                return 2;
            case "TimeEndGettingStone":
                return 3;

        }
        return -1;
    }
}
