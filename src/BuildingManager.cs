/*
 * Runs the city edit mode on a 24 by 24 grid. It keeps the current selection and interaction mode,
 * and BuildingEvent turns presses and drags into moves, placements, new roads and recycling. Every
 * change is mirrored into Main.SceneManager.RoutingTable, which records the unit ID on each cell,
 * and into the bit-packed road map Map.RoadS. Buildings carry a direction: 0 to 3 names the side
 * whose strip of cells links them to road, and 4 means no link; the Add, Remove and isAble helpers
 * write, clear and test that footprint plus strip. Stone and food costs are tallied during editing
 * and displayed by rewriting SaveData from the snapshot taken in StartBuildModeCoroutine, which
 * CloseBuildingMode restores. SendBuildResult compares the scene against SaveData.Map, validates
 * roads, buildings and costs, and sends the edit set through Main.NetManage; StartBuildMode must
 * run before any handler, because it creates the road bubble and link-road previews they use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds one editing session's state in instance fields that the input handler and helpers share:
/// the selection, the current SelectMode, the selected item's previous cell, scratch cell lists
/// such as AvailableBuildingSpot, and the marker objects drawn over the grid. Many helpers
/// overwrite that shared state as a side effect, so the order in which BuildingEvent calls them
/// matters.
/// </summary>
public class BuildingManager : IGameReStart
{
    private static BuildingManager _instance;
    public static BuildingManager Inst {
        get {
            // Created on first access; every later read of Inst returns the same object.
            if (_instance == null) {
                _instance = new global::BuildingManager ();
            }
            return _instance;
        }
    }

    #region 初始化相關參數與函數
    /// <summary>
    /// Editing or Recycle, read through EditMode and IsRecycle. Starts as Editing and is set to
    /// Editing again each time StartBuildModeCoroutine runs.
    /// </summary>
    private global::BuildingManager.BuildingMode _EditMode = global::BuildingManager.BuildingMode.Editing;
    /// <summary>
    /// Resets the session for a game restart. SelectItem is nulled before ClearMode runs, so the
    /// ClearSelect inside ClearMode returns at its first check and does not reset the ground,
    /// link-road or attack highlights. RemoveMarkAtkGround and ClearRecycle do their own cleanup
    /// first, and the road bubble is destroyed only when one exists, because only
    /// StartBuildModeCoroutine creates it.
    /// </summary>
    public void GameReStart ()
    {
        SelectItem = null;
        RemoveMarkAtkGround ();
        ClearRecycle ();
        ClearMode ();
        if (roadLegelTalk != null) {
            roadLegelTalk.Destroy ();
        }
        roadLegelTalk = null;
    }

    /// <summary>
    /// Size of the LinkRoads preview pool. CheckAvailableRoadSpot offers at most four neighbour
    /// cells, so four previews cover every list it can produce.
    /// </summary>
    private const int LINKROADCOUNT = 4;
    /// <summary>
    /// Backing field for BuildMode; always write through the property so the talk bubble of
    /// LastBuWithRenderTalk follows each change.
    /// </summary>
    private global::BuildingManager.SelectMode _BuildMode = global::BuildingManager.SelectMode.None;

    // 目前選取的物件 (BuildEditUnit 或 TerrainEditUnit)
    private object SelectItem;
    public bool IsAlready_See_NewMail_Road_In_main;
    public bool IsAlready_See_NewMail_Road_In_Building;
    /// <summary>
    /// TouchPos and TouchTime are stamped when a press starts and passed with the release position
    /// to GlobalFunction.CheckClickMode, which decides whether the release counts as a tap.
    /// </summary>
    private Vector2 TouchPos;
    private float TouchTime;
    /// <summary>
    /// Light placed over a menu item when a press on it is released in Menu mode; the previous
    /// light is destroyed before a new one is made, so at most one exists.
    /// </summary>
    public RenderLight HandRenderLight;
    /// <summary>
    /// Building whose talk bubble is managed here. The BuildMode and bIsDragging setters show that
    /// bubble only while the mode is None and nothing is being dragged; recycling that building, or
    /// recycling everything, sets this reference to null.
    /// </summary>
    public BuildEditUnit LastBuWithRenderTalk;
    /// <summary>
    /// Bubble that points at an unconnected road. CheckRoadConnect and the drag and press handlers
    /// set its Active flag without a null check, so they rely on StartBuildModeCoroutine having
    /// created it; close and restart destroy it and set it to null.
    /// </summary>
    public RenderTalk roadLegelTalk;

    /// <summary>
    /// Every assignment also copies the new value's name into debugString.
    /// </summary>
    private global::BuildingManager.BuildingMode EditMode {
        get {
            return _EditMode;
        }
        set {
            _EditMode = value;
            debugString = _EditMode.ToString ();
        }
    }

    /// <summary>
    /// Reading this has a side effect: in Recycle mode, when UIMode exists, each read re-shows the
    /// Delete editing UI before returning true. Callers such as CheckRoadConnect and the release
    /// handler read it just before showing the Normal UI, so in Recycle mode the Delete UI is the
    /// one left on screen.
    /// </summary>
    public bool IsRecycle {
        get {
            if (EditMode == global::BuildingManager.BuildingMode.Editing) {
                return false;
            }
            if (Main.UIManager.UIMode != null) {
                Main.UIManager.UIMode.ShowEditingModeUI (global::UI_Mode.EditingMode.Delete, false, false);
            }
            return true;
        }
    }

    /// <summary>
    /// The setter runs after _BuildMode is stored, so the BuildMode read inside sees the new value.
    /// Setting None turns the bubble of LastBuWithRenderTalk on, and any other mode turns it off.
    /// The bubble is touched only when that building and its TalkObject both exist.
    /// </summary>
    private global::BuildingManager.SelectMode BuildMode {
        get {
            return _BuildMode;
        }
        set {
            _BuildMode = value;
            if ((LastBuWithRenderTalk != null) && (LastBuWithRenderTalk.TalkObject != null)) {
                if (BuildMode == global::BuildingManager.SelectMode.None) {
                    LastBuWithRenderTalk.TalkObject.Active = true;
                } else {
                    LastBuWithRenderTalk.TalkObject.Active = false;
                }
            }
            debugString = _BuildMode.ToString ();
        }
    }
    #endregion

    #region Debug與Other
    // 存放目前點選位置
    private RBlockPos SelectItemPrePos = new RBlockPos (0, 0);
    // 存放滑鼠移動物件位置與選定建築位置的距離偏移量
    private RBlockPos SelectItemOffset = new RBlockPos (0, 0);
    /// <summary>
    /// Read-only view of SelectItemPrePos: the cell the selected item occupied before the current
    /// drag, or the last cell where it was confirmed.
    /// </summary>
    public RBlockPos PrePostion { get { return SelectItemPrePos; } }

    /// <summary>
    /// Starts true. CountRoadNumber sets it false once the level's road limit differs from an
    /// earlier nonzero limit; only the setter sets it back to true.
    /// </summary>
    private bool _EqualPreMaxRoadNumber = true;
    /// <summary>
    /// The getter recounts roads first, so reading it may also update RoadCount, MaxRoad and this
    /// flag.
    /// </summary>
    public bool EqualPreMaxRoadNumber {
        get {
            CountRoadNumber ();
            return _EqualPreMaxRoadNumber;
        }
        set {
            _EqualPreMaxRoadNumber = value;
        }
    }

    private bool _bIsDragging;
    /// <summary>
    /// Set true by every OnDrag event and false on a release that did not grab the selection. The
    /// setter shows the LastBuWithRenderTalk bubble only when dragging has ended and BuildMode is
    /// None, and hides it otherwise.
    /// </summary>
    private bool bIsDragging {
        get {
            return _bIsDragging;
        }
        set {
            _bIsDragging = value;
            if ((LastBuWithRenderTalk != null) && (LastBuWithRenderTalk.TalkObject != null)) {
                if (_bIsDragging == false && BuildMode == global::BuildingManager.SelectMode.None) {
                    LastBuWithRenderTalk.TalkObject.Active = true;
                } else {
                    LastBuWithRenderTalk.TalkObject.Active = false;
                }
            }
        }
    }
    /// <summary>
    /// Holds the name of the last EditMode or BuildMode value assigned; no method in this class
    /// reads it.
    /// </summary>
    public string debugString = string.Empty;
    #endregion

    #region 公開屬性
    /// <summary>
    /// 是否有建築物或道路已經改變
    /// </summary>
    private bool isRoadMove = false;
    /// <summary>
    /// isRoadMove and isBuildMove are reset on every press and set by the first drag step that
    /// leaves SelectItemPrePos. The flags make the removal and unlinking work in OnDrag run only
    /// once per drag, and the release handler reads them to decide whether to call ChkAbleOnGround.
    /// </summary>
    private bool isBuildMove = false;
    /// <summary>
    /// 玩家上限的道路數量
    /// </summary>
    private int _MaxRoad = 0;
    /// <summary>
    /// Road limit taken from the level table for SaveData.DrogenLv. Only CountRoadNumber refreshes
    /// it, so it reads 0 until the first recount.
    /// </summary>
    public int MaxRoad {
        get {
            return _MaxRoad;
        }
    }

    /// <summary>
    /// 玩家目前已使用的道路數量
    /// </summary>
    private int _RoadCount = 0;
    /// <summary>
    /// Set from the road bitmap by CountRoadNumber and otherwise changed by hand: incremented when
    /// a road is placed, decremented by RecycleRoad and zeroed by RecycleAll. CheckCanAddNewRoad
    /// and CheckAvailableRoadSpot compare it against _MaxRoad.
    /// </summary>
    public int RoadCount {
        get {
            return _RoadCount;
        }
    }

    /// <summary>
    /// Recounts before subtracting. Example: a limit of 30 with 12 set bits in the road bitmap
    /// gives 18. The result goes negative if the bitmap holds more roads than the current limit.
    /// </summary>
    public int NotUseRoad {
        get {
            CountRoadNumber ();
            return _MaxRoad - _RoadCount;
        }
    }

    /// <summary>
    /// Stone the player is short of. SendBuildResult sets it to the required stone minus the
    /// snapshot before offering a paid build, and Get_LowCostForBuild prices it.
    /// </summary>
    private int _Liabilities_Stone = 0;
    public int Liabilities_Stone {
        get {
            return _Liabilities_Stone;
        }
    }

    /// <summary>
    /// 存取額外消耗量
    /// </summary>
    #region 消耗量
    /// <summary>
    /// 金屬消耗量
    /// </summary>
    private int _Save_Stone = 0;
    /// <summary>
    /// The _Save_ fields hold the resource snapshot taken by GetSaveResource. The Cost and Plus
    /// setters show the running edit balance by rewriting SaveData from that snapshot each time,
    /// instead of adjusting SaveData in place, so repeated sets never stack and CloseBuildingMode
    /// can restore the snapshot exactly.
    /// </summary>
    private int _Cost_Stone = 0;
    /// <summary>
    /// Setting this recomputes the displayed stone. Example: a snapshot of 500 and a cost of 120
    /// make SaveData.Stone 380; a later Cost_Stone -= 50 makes the cost 70 and the stone 430.
    /// SendBuildResult later requires this running total to match its own recount.
    /// </summary>
    public int Cost_Stone {
        get {
            return _Cost_Stone;
        }
        set {
            _Cost_Stone = value;
            Main.SaveData.Stone = _Save_Stone - _Cost_Stone;
        }
    }
    /// <summary>
    /// 食物消耗量
    /// </summary>
    private int _Save_Food = 0;
    private int _Cost_Food = 0;
    /// <summary>
    /// Same pattern as Cost_Stone for food: SaveData.Food always equals the snapshot minus this
    /// running cost.
    /// </summary>
    public int Cost_Food {
        get {
            return _Cost_Food;
        }
        set {
            _Cost_Food = value;
            Main.SaveData.Food = _Save_Food - _Cost_Food;
        }
    }
    /// <summary>
    /// 金錢增加紀錄
    /// </summary>
    private int _Save_Gold = 0;
    private int _Plus_Gold = 0;
    /// <summary>
    /// Unlike the two costs, this is added to the snapshot. StartBuildModeCoroutine sets it to 0
    /// after GetSaveResource, which also resets SaveData.Gold to the fresh snapshot.
    /// SendBuildResult reads it to decide whether SendMsg_005_013 goes out when the map is
    /// unchanged.
    /// </summary>
    public int Plus_Gold {
        get {
            return _Plus_Gold;
        }
        set {
            _Plus_Gold = value;
            Main.SaveData.Gold = _Save_Gold + value;
        }
    }
    #endregion

    private List<BuildEditUnit> _RecycleList = null;
    /// <summary>
    /// Buildings taken off the map during this session, kept alive and hidden so they can be placed
    /// again from the menu or destroyed later. The list is created on first read, and ClearRecycle
    /// drops it so the next read starts a new one. MapIsChanged and SendBuildResult turn members
    /// that have a serial into delete requests.
    /// </summary>
    public List<BuildEditUnit> RecycleList {
        get {
            if (_RecycleList == null) {
                _RecycleList = new List<BuildEditUnit> ();
            }
            return _RecycleList;
        }
    }

    // 連接四角格子array
    private TerrainEditUnit[] LinkRoads;

    #endregion

    #region 函數
    /// <summary>
    /// Typed view of SelectItem: returns the selection only when it is a building, and null when
    /// nothing or a road is selected. GetSelectRoad below is the road counterpart.
    /// </summary>
    public BuildEditUnit GetSelectBuilding ()
    {
        if (SelectItem is BuildEditUnit) {
            return (SelectItem as BuildEditUnit);
        }
        return null;
    }

    public TerrainEditUnit GetSelectRoad ()
    {
        if (SelectItem is TerrainEditUnit) {
            return (SelectItem as TerrainEditUnit);
        }
        return null;
    }

    /// <summary>
    /// Unpacks the unit for the overload below. The size comes from TableData.BuildSize and the
    /// direction is the unit's current one, so set Direction before calling.
    /// </summary>
    public bool AddBuildingToBuildingMap (BuildUnit bu)
    {
        return AddBuildingToBuildingMap (bu.UnitID, bu.MapPosition, (int)bu.TableData.BuildSize, bu.Direction);
    }

    /// <summary>
    /// Writes UnitID into the size by size footprint whose lowest corner is MapPos, then into the
    /// strip of size cells on the side named by direction: 0 is the column at X+size, 1 the row at
    /// Y-1, 2 the row at Y+size and 3 the column at X-1. Example: size 2 at (5,5) with direction 0
    /// fills (5..6, 5..6), then (7,5) and (7,6). Indices are not range-checked here, so the
    /// footprint and strip must lie inside RoutingTable; isAbleToAddBuildingMap refuses strips that
    /// would fall off the low edges.
    /// </summary>
    public bool AddBuildingToBuildingMap (int UnitID, RBlockPos MapPos, int size, byte direction)
    {
        int i, j;
        for (i = 0; i < size; i++) {
            for (j = 0; j < size; j++) {
                Main.SceneManager.RoutingTable [MapPos.X + i, MapPos.Y + j].BlockBuildID = UnitID;
            }
        }

        // Later writes overwrite earlier ones, so when two buildings link to the same road cell,
        // that cell holds whichever building was written last.
        switch (direction) {
            case 0:
                for (i = 0; i < size; i++) {
                    Main.SceneManager.RoutingTable [MapPos.X + size, MapPos.Y + i].BlockBuildID = UnitID;
                }
                return true;
            case 1:
                for (i = 0; i < size; i++) {
                    Main.SceneManager.RoutingTable [MapPos.X + i, MapPos.Y - 1].BlockBuildID = UnitID;
                }
                return true;
            case 2:
                for (i = 0; i < size; i++) {
                    Main.SceneManager.RoutingTable [MapPos.X + i, MapPos.Y + size].BlockBuildID = UnitID;
                }
                return true;
            case 3:
                for (i = 0; i < size; i++) {
                    Main.SceneManager.RoutingTable [MapPos.X - 1, MapPos.Y + i].BlockBuildID = UnitID;
                }
                return true;
            // Direction 4 means no linked side, so only the footprint is written.
            case 4:
                return true;
            // Any other direction returns false, but the footprint has already been written by
            // then.
            default:
                return false;
        }
    }

    /// <summary>
    /// Clears this unit's ID from a square two cells larger than the footprint, starting one cell
    /// below and left of MapPos, so the footprint and any of the four strips are covered without
    /// knowing the direction. Example: size 2 at (5,5) scans x and y from 4 to 7. Cells holding
    /// another ID are left alone and cells outside 0..23 are skipped, so the method always returns
    /// true.
    /// </summary>
    public bool RemoveBuildingFormBuildingMap (int UnitID, RBlockPos MapPos, int size)
    {
        size = size + 2;
        // At the grid edge the start is not shifted, so the square still reaches the footprint and
        // the strip on the far side.
        if (MapPos.X > 0) {
            MapPos.X -= 1;
        }
        if (MapPos.Y > 0) {
            MapPos.Y -= 1;
        }

        for (int i = 0; i < size; i++) {
            for (int j = 0; j < size; j++) {
                if (MapPos.X + i >= 24) {
                    continue;
                }
                if (MapPos.Y + j >= 24) {
                    continue;
                }
                if (MapPos.X + i < 0) {
                    continue;
                }
                if (MapPos.Y + j < 0) {
                    continue;
                }

                if (Main.SceneManager.RoutingTable [MapPos.X + i, MapPos.Y + j].BlockBuildID == UnitID) {
                    Main.SceneManager.RoutingTable [MapPos.X + i, MapPos.Y + j].BlockBuildID = 0;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Wrapper that treats a table BuildPos of 0 as a building that must stand on road cells; a
    /// null unit is never placeable.
    /// </summary>
    public bool isAbleToAddBuildingMap (BuildUnit bu, bool onRelease = false, bool ignoreRoad = false)
    {
        if (bu == null) {
            return false;
        }
        return isAbleToAddBuildingMap (bu.UnitID, (int)bu.Data.ID, bu.MapPosition, (int)bu.TableData.BuildSize, bu.Direction, bu.TableData.BuildPos == 0, onRelease, ignoreRoad);
    }

    /// <summary>
    /// Tests a placement in two passes. The first walks the footprint: a road-standing building
    /// (onRoad) needs a road under every cell unless ignoreRoad is set, any other building must not
    /// cover a road cell, the start-road cell (11,0) is refused, and a cell held by another unit is
    /// refused. The second pass, for directions 0 to 3, walks the linked strip. Any index error is
    /// caught, logged with the unit and offsets, and treated as not placeable. onRelease only adds
    /// message boxes and skips the side search for direction 4.
    /// </summary>
    public bool isAbleToAddBuildingMap (int UnitID, int ID, RBlockPos MapPos, int size, byte direction, bool onRoad, bool onRelease = false, bool ignoreRoad = false)
    {
        int i, j;

        for (i = 0; i < size; i++) {
            for (j = 0; j < size; j++) {
                try {
                    if (onRoad) {
                        // On release, table ID 103 is refused inside the area
                        // DrangonRestrictedPosChk describes (x 8 to 14, y 0 to 4). The area
                        // markers are hidden and a message box is shown before returning false.
                        if (onRelease && DrangonRestrictedPosChk (new RBlockPos (MapPos.X + i, MapPos.Y + j)) && ID == 103) {
                            Main.BuildingManager.SwitchDRA (false);
                            GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_REFUSE_DRAGON_SET_START_ROAD);
                            return false;
                        }
                        // RoadS is read here as a 2D grid; 0 means no road at that cell.
                        if (!ignoreRoad && Main.SceneManager.Map.RoadS [MapPos.X + i, MapPos.Y + j] == 0) {
                            return false;
                        }
                    } else if (Main.SceneManager.Map.RoadS [MapPos.X + i, MapPos.Y + j] == 1) {
                        return false;
                    }
                } catch (Exception) {
                    Main.NetManage.AddDebugLogPublic (string.Format ("[DoLegalChk Err] RoadS : UnitID {0}, ID {1}, MapPos.X {2}, MapPos.Y {3}, I {4}, J {5}", UnitID, ID, MapPos.X, MapPos.Y, i, j));
                    return false;
                }

                try {
                    // 起點道路不可放置
                    if (MapPos.X + i == 11 && MapPos.Y + j == 0) {
                        if (onRelease) {
                            if (ID == 103) {
                                GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_REFUSE_DRAGON_SET_START_ROAD);
                            } else {
                                GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_REFUSE_BARRIER_SET_START_ROAD);
                            }
                        }
                        return false;
                    }

                    // Cells already holding this unit's own ID are allowed, so a building can be
                    // rechecked where it stands.
                    if (Main.SceneManager.RoutingTable [MapPos.X + i, MapPos.Y + j].BlockBuildID != 0 &&
                        Main.SceneManager.RoutingTable [MapPos.X + i, MapPos.Y + j].BlockBuildID != UnitID) {
                        return false;
                    }
                } catch (Exception) {
                    Main.NetManage.AddDebugLogPublic (string.Format ("[DoLegalChk Err] RoutingTable : UnitID {0}, ID {1}, MapPos.X {2}, MapPos.Y {3}, I {4}, J {5}", UnitID, ID, MapPos.X, MapPos.Y, i, j));
                    return false;
                }
            }
        }

        // A road-standing building never has a linked side, so any direction other than 4 fails.
        if (onRoad && direction != 4) {
            return false;
        }

        string logFormat;
        switch (direction) {
            // Direction 4 for an off-road building outside a release needs at least one full
            // linkable side. CheckAvailableBuildingSpot adds size cells per valid side, so a count
            // below size means no side qualifies. This call also refills the shared
            // AvailableBuildingSpot list.
            case 4:
                if (!onRelease && !onRoad) {
                    CheckAvailableBuildingSpot (MapPos, size, UnitID);
                    if (AvailableBuildingSpot.Count < size) {
                        return false;
                    }
                }
                return true;
            // For directions 0 to 3 only the log format is chosen here; the strip itself is
            // checked in the loop below. Directions 1 and 3 are refused at Y 0 and X 0 because
            // their strip would sit at index -1; overflow for directions 0 and 2 is left to the
            // caught index error.
            case 0:
                logFormat = "[DoLegalChk Err DIR_RT] {6} : UnitID {0}, ID {1}, MapPos.X {2}, MapPos.Y {3}, I {4}, size {5}";
                break;
            case 1:
                if (MapPos.Y == 0) {
                    return false;
                }
                logFormat = "[DoLegalChk Err DIR_RB] {6} : UnitID {0}, ID {1}, MapPos.X {2}, MapPos.Y {3}, I {4}";
                break;
            case 2:
                logFormat = "[DoLegalChk Err DIR_LT] {6} : UnitID {0}, ID {1}, MapPos.X {2}, MapPos.Y {3}, I {4}, Size {5}";
                break;
            case 3:
                if (MapPos.X == 0) {
                    return false;
                }
                logFormat = "[DoLegalChk Err DIR_LB] {6} : UnitID {0}, ID {1}, MapPos.X {2}, MapPos.Y {3}, I {4}";
                break;
            // Directions above 4 pass without a strip check.
            default:
                return true;
        }

        // Strip cells are resolved with the same offsets AddBuildingToBuildingMap uses, so the
        // test and the later write cover the same cells.
        for (i = 0; i < size; i++) {
            int x, y;
            switch (direction) {
                case 0:
                    x = MapPos.X + size;
                    y = MapPos.Y + i;
                    break;
                case 1:
                    x = MapPos.X + i;
                    y = MapPos.Y - 1;
                    break;
                case 2:
                    x = MapPos.X + i;
                    y = MapPos.Y + size;
                    break;
                default:
                    x = MapPos.X - 1;
                    y = MapPos.Y + i;
                    break;
            }

            try {
                // A strip cell already held by another unit blocks only when that unit stands on
                // the road (BuildPos 0); strips of other off-road buildings may share the cell. A
                // blockID missing from DefancerList raises an exception, which is logged as a
                // RoutingTable error.
                int blockID = Main.SceneManager.RoutingTable [x, y].BlockBuildID;
                if (blockID != 0 && blockID != UnitID) {
                    if (Main.SceneManager.DefancerList [blockID].TableData.BuildPos == 0) {
                        return false;
                    }
                }
            } catch (Exception) {
                Main.NetManage.AddDebugLogPublic (string.Format (logFormat, UnitID, ID, MapPos.X, MapPos.Y, i, size, "RoutingTable"));
                return false;
            }

            try {
                // Every strip cell must also be a road cell.
                if (Main.SceneManager.Map.RoadS [x, y] == 0) {
                    return false;
                }
            } catch (Exception) {
                Main.NetManage.AddDebugLogPublic (string.Format (logFormat, UnitID, ID, MapPos.X, MapPos.Y, i, size, "RoadS"));
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Recolours all roads with no road being dragged.
    /// </summary>
    public bool RoadTextureCheck ()
    {
        return RoadTextureCheck (null);
    }

    /// <summary>
    /// Recolours every visible in-map road. Cells that hold a unit ID in RoutingTable get the grey
    /// Road_A_2 sprite, and the rest get the texture of table entry 102 in white. When entry 102
    /// has ID 0 the method returns false and changes nothing.
    /// </summary>
    public bool RoadTextureCheck (TerrainEditUnit MoveTeu)
    {
        RBlockPos rBP;
        DataInfo tData = Main.TableManager.GetDataInfo (102);
        if (tData.ID == 0) {
            return false;
        } else {
            // Must run before the loop: it rewrites the linked strips, and the loop colours each
            // cell by whether it holds an ID.
            RefreshRoutingTableBlockID ();
            foreach (KeyValuePair<int, TerrainUnit> pair in Main.SceneManager.TerrainUnitList) {
                if (pair.Value.Viewable == false) {
                    continue;
                }
                if (!pair.Value.IsInMap ()) {
                    continue;
                }
                rBP = pair.Value.getMapPosition ();
                if (Main.SceneManager.RoutingTable [rBP.X, rBP.Y].BlockBuildID != 0) {
                    pair.Value.RCObject.Init ("Road_A_2", UIWidget.Pivot.Center);
                    pair.Value.RCObject.color = new Color (0.7f, 0.7f, 0.7f, 1f);
                } else {
                    pair.Value.RCObject.Init (tData.TextureName, UIWidget.Pivot.Center);
                    pair.Value.RCObject.color = Color.white;
                }
            }

            // 因為移動中的道路物件不會設定RoutingTable，所以在判斷時，在RCObje上做修改
            if (MoveTeu != null) {
                // The dragged road gets the normal texture with the grey tint, since it holds no
                // RoutingTable entry of its own.
                MoveTeu.RCObject.Init (tData.TextureName, UIWidget.Pivot.Center);
                MoveTeu.RCObject.color = new Color (0.7f, 0.7f, 0.7f, 1f);
            }

            return true;
        }
    }

    /// <summary>
    /// Rewrites RoutingTable entries for every off-road edit building. Linked buildings are
    /// rechecked with doLegalCheck. A legal building is rewritten as it stands; an illegal one is
    /// cleared, set to direction 4 and rewritten with its footprint only, which drops its strip.
    /// Road-standing buildings are skipped and keep whatever entries they have.
    /// </summary>
    private void RefreshRoutingTableBlockID ()
    {
        foreach (BattleUnit bu in Main.SceneManager.DefancerList.Values) {
            if (!(bu is BuildEditUnit)) {
                continue;
            }
            BuildEditUnit beu = bu as BuildEditUnit;
            DataInfo tData = beu.TableData;
            if (tData.BuildPos == 0) {
                continue;
            }
            // Unlinked buildings keep the isLegal value from their last check.
            if (beu.Direction != 4) {
                beu.doLegalCheck ();
            }
            if (beu.isLegal) {
                AddBuildingToBuildingMap (beu);
            } else {
                // Removal comes before the direction reset, so the clearing square still covers
                // the old strip; the rewrite then puts back only the footprint.
                RemoveBuildingFormBuildingMap (beu.UnitID, beu.MapPosition, beu.TableData.BuildSize);
                beu.Direction = 4;
                AddBuildingToBuildingMap (beu);
            }
        }
    }

    /// <summary>
    /// Fills AvailableBuildingSpot with every side of the footprint where a building of this size
    /// could link. All size cells of a side must be inside the grid, be road, and not be held by a
    /// road-standing building other than UnitID. Sides are tried in direction order 0, 1, 2, 3 and
    /// each valid side adds exactly size cells, so the count is a multiple of size and
    /// AvailableBuildingSpot[0] lies on the first valid side. Example: size 2 at (5,5) with roads
    /// at (7,5) and (7,6) adds those two cells first.
    /// </summary>
    public void CheckAvailableBuildingSpot (RBlockPos MapPos, int size, int UnitID)
    {
        // The list is shared scratch space that CheckAvailableRoadSpot and the highlight methods
        // also use, so callers must read it before another of them runs.
        if (AvailableBuildingSpot == null) {
            AvailableBuildingSpot = new List<RBlockPos> ();
        }
        AvailableBuildingSpot.Clear ();
        bool isAble = false;

        // Side 0, the column at X+size; the guard keeps its X inside the grid.
        if (MapPos.X + size < 24) {
            isAble = true;
            for (int i = 0; i < size; i++) {
                // A cell past the grid edge ends the side at once; other failures only clear
                // isAble, and the loop keeps reading the remaining cells.
                if (MapPos.Y + i >= 24) {
                    isAble = false;
                    break;
                }

                if (Main.SceneManager.Map.RoadS [MapPos.X + size, MapPos.Y + i] == 0) {
                    isAble = false;
                }

                if (Main.SceneManager.RoutingTable [MapPos.X + size, MapPos.Y + i].BlockBuildID != 0 &&
                    Main.SceneManager.RoutingTable [MapPos.X + size, MapPos.Y + i].BlockBuildID != UnitID) {
                    DataInfo tData = Main.SceneManager.DefancerList [Main.SceneManager.RoutingTable [MapPos.X + size, MapPos.Y + i].BlockBuildID].TableData;
                    if (tData.BuildPos == 0) {
                        isAble = false;
                    }
                }
            }

            // A side is added whole or not at all.
            if (isAble) {
                for (int i = 0; i < size; i++) {
                    AvailableBuildingSpot.Add (new RBlockPos (MapPos.X + size, MapPos.Y + i));
                }
            }
        }

        // Side 1, the row at Y-1; not tried when the building touches row 0.
        if (MapPos.Y > 0) {
            isAble = true;
            for (int i = 0; i < size; i++) {
                if (MapPos.X + i >= 24) {
                    isAble = false;
                    break;
                }

                if (Main.SceneManager.Map.RoadS [MapPos.X + i, MapPos.Y - 1] == 0) {
                    isAble = false;
                }

                if (Main.SceneManager.RoutingTable [MapPos.X + i, MapPos.Y - 1].BlockBuildID != 0
                    && Main.SceneManager.RoutingTable [MapPos.X + i, MapPos.Y - 1].BlockBuildID != UnitID) {
                    DataInfo tData = Main.SceneManager.DefancerList [Main.SceneManager.RoutingTable [MapPos.X + i, MapPos.Y - 1].BlockBuildID].TableData;
                    if (tData.BuildPos == 0) {
                        isAble = false;
                    }
                }
            }

            if (isAble) {
                for (int i = 0; i < size; i++) {
                    AvailableBuildingSpot.Add (new RBlockPos (MapPos.X + i, MapPos.Y - 1));
                }
            }
        }

        // Side 2, the row at Y+size.
        if (MapPos.Y + size < 24) {
            isAble = true;
            for (int i = 0; i < size; i++) {
                if (MapPos.X + i >= 24) {
                    isAble = false;
                    break;
                }

                if (Main.SceneManager.Map.RoadS [MapPos.X + i, MapPos.Y + size] == 0) {
                    isAble = false;
                }

                if (Main.SceneManager.RoutingTable [MapPos.X + i, MapPos.Y + size].BlockBuildID != 0 &&
                    Main.SceneManager.RoutingTable [MapPos.X + i, MapPos.Y + size].BlockBuildID != UnitID) {
                    DataInfo tData = Main.SceneManager.DefancerList [Main.SceneManager.RoutingTable [MapPos.X + i, MapPos.Y + size].BlockBuildID].TableData;
                    if (tData.BuildPos == 0) {
                        isAble = false;
                    }
                }
            }

            if (isAble) {
                for (int i = 0; i < size; i++) {
                    AvailableBuildingSpot.Add (new RBlockPos (MapPos.X + i, MapPos.Y + size));
                }
            }
        }

        // Side 3, the column at X-1; not tried when the building touches column 0.
        if (MapPos.X > 0) {
            isAble = true;
            for (int i = 0; i < size; i++) {
                if (MapPos.Y + i >= 24) {
                    isAble = false;
                    break;
                }

                if (Main.SceneManager.Map.RoadS [MapPos.X - 1, MapPos.Y + i] == 0) {
                    isAble = false;
                }

                if (Main.SceneManager.RoutingTable [MapPos.X - 1, MapPos.Y + i].BlockBuildID != 0 &&
                    Main.SceneManager.RoutingTable [MapPos.X - 1, MapPos.Y + i].BlockBuildID != UnitID) {
                    DataInfo tData = Main.SceneManager.DefancerList [Main.SceneManager.RoutingTable [MapPos.X - 1, MapPos.Y + i].BlockBuildID].TableData;
                    if (tData.BuildPos == 0) {
                        isAble = false;
                    }
                }
            }

            if (isAble) {
                for (int i = 0; i < size; i++) {
                    AvailableBuildingSpot.Add (new RBlockPos (MapPos.X - 1, MapPos.Y + i));
                }
            }
        }
    }

    /// <summary>
    /// Attack-range cells to mark for the selected building, filled by
    /// CheckAvailableBuilding_AtkDis_Spot and drawn by SetHighLightAtkGround.
    /// </summary>
    public List<RBlockPos> AvailableBuilding_AtkdisSpot = new List<RBlockPos> ();
    /// <summary>
    /// Shared scratch list of candidate cells. After CheckAvailableBuildingSpot it holds a
    /// building's link sides; after CheckAvailableRoadSpot it holds a road's free neighbour cells.
    /// SetHighLightGround, SetHighLightLinkRoad and the tutorial calls read whichever was computed
    /// last.
    /// </summary>
    public List<RBlockPos> AvailableBuildingSpot = new List<RBlockPos> ();
    /// <summary>
    /// AvailableBuildingRoad and AvailableBuildingRoad1 hold the horizontal and vertical runs of
    /// free road cells that ShowAvailableBuildingRoad builds for each road it tests.
    /// </summary>
    public List<RBlockPos> AvailableBuildingRoad = new List<RBlockPos> ();
    public List<RBlockPos> AvailableBuildingRoad1 = new List<RBlockPos> ();

    /// <summary>
    /// Sets isTip on each in-map road edit unit beside which a dragged building of this size could
    /// sit. A road qualifies only when its RoutingTable cell has HasGo set and holds no unit, and
    /// for size 1 that is enough. For larger sizes the road must lie on a run of such cells along X
    /// or along Y, and size cells of that run must each have size free cells (no HasGo, no unit) on
    /// one side across the run.
    /// </summary>
    public void ShowAvailableBuildingRoad (int size)
    {
        if (AvailableBuildingRoad == null) {
            AvailableBuildingRoad = new List<RBlockPos> ();
        }
        AvailableBuildingRoad.Clear ();
        if (AvailableBuildingRoad1 == null) {
            AvailableBuildingRoad1 = new List<RBlockPos> ();
        }
        AvailableBuildingRoad1.Clear ();
        bool isAble = false;
        // 1x1
        if (size == 1) {
            // The size 1 branch only ever sets isTip; CheckAvailableBuildingRoad clears it on the
            // next release.
            foreach (KeyValuePair<int, TerrainUnit> pair in Main.SceneManager.TerrainUnitList) {
                if (!(pair.Value is TerrainEditUnit)) {
                    continue;
                }
                TerrainEditUnit teu = pair.Value as TerrainEditUnit;
                RBlockPos MapPos = teu.getMapPosition ();
                if (MapPos.X >= 24) {
                    continue;
                }
                if (MapPos.Y >= 24) {
                    continue;
                }
                if (MapPos.X < 0) {
                    continue;
                }
                if (MapPos.Y < 0) {
                    continue;
                }
                // HasGo is the flag CheckRoadConnect copies into isConnected, so only roads
                // counted as linked can be offered.
                if (Main.SceneManager.RoutingTable [MapPos.X, MapPos.Y].HasGo == false) {
                    continue;
                }
                if (Main.SceneManager.RoutingTable [MapPos.X, MapPos.Y].BlockBuildID != 0) {
                    continue;
                }
                if (teu.isTip == false) {
                    teu.isTip = true;
                }
            }
        }
        // 2x2, 3x3, 4x4
        else {
            int i = 0;
            foreach (KeyValuePair<int, TerrainUnit> pair in Main.SceneManager.TerrainUnitList) {
                if (!(pair.Value is TerrainEditUnit)) {
                    continue;
                }
                TerrainEditUnit teu = pair.Value as TerrainEditUnit;
                RBlockPos MapPos = teu.getMapPosition ();
                if (MapPos.X >= 24) {
                    continue;
                }
                if (MapPos.Y >= 24) {
                    continue;
                }
                if (MapPos.X < 0) {
                    continue;
                }
                if (MapPos.Y < 0) {
                    continue;
                }
                if (Main.SceneManager.RoutingTable [MapPos.X, MapPos.Y].HasGo == false) {
                    continue;
                }
                if (Main.SceneManager.RoutingTable [MapPos.X, MapPos.Y].BlockBuildID != 0) {
                    continue;
                }

                // Builds the horizontal run from X-(size-1) to X+(size-1) through this road; for
                // example, size 3 at X 5 scans X 3 to 7. A blocked or off-grid cell empties the
                // run only while it is still shorter than size, so a run that has already reached
                // size keeps its cells and may gain more after the gap.
                i = 0;
                AvailableBuildingRoad.Clear ();
                for (i = MapPos.X - (size - 1); i <= MapPos.X + (size - 1); i++) {

                    if (i >= 24) {
                        if (AvailableBuildingRoad.Count < size) {
                            AvailableBuildingRoad.Clear ();
                        }
                    } else if (i < 0) {
                        if (AvailableBuildingRoad.Count <= size) {
                            AvailableBuildingRoad.Clear ();
                        }
                    } else if (Main.SceneManager.RoutingTable [i, MapPos.Y].HasGo == false) {
                        if (AvailableBuildingRoad.Count < size) {
                            AvailableBuildingRoad.Clear ();
                        }
                    } else if (Main.SceneManager.RoutingTable [i, MapPos.Y].BlockBuildID != 0) {
                        if (AvailableBuildingRoad.Count < size) {
                            AvailableBuildingRoad.Clear ();
                        }
                    } else {
                        AvailableBuildingRoad.Add (new RBlockPos ((byte)i, MapPos.Y));
                    }
                }

                // rLeft and rRight count run cells whose band of size cells on the -Y or +Y side
                // is entirely free. A failed band resets its counter only while the counter is
                // below size, so once a side reaches size it stays there.
                int rLeft = 0;
                int rRight = 0;
                int j = 0;
                foreach (RBlockPos rBP in AvailableBuildingRoad) {
                    isAble = true;
                    // The -Y band covers rows Y-size to Y-1. Cells with HasGo set count as
                    // blocked, so the band must lie off the linked road network.
                    for (j = rBP.Y - size; j < rBP.Y; j++) {
                        if (j >= 24) {
                            if (rLeft < size) {
                                rLeft = 0;
                            }
                            isAble = false;
                            break;
                        } else if (j < 0) {
                            if (rLeft < size) {
                                rLeft = 0;
                            }
                            isAble = false;
                            break;
                        } else if (Main.SceneManager.RoutingTable [rBP.X, j].HasGo == true) {
                            if (rLeft < size) {
                                rLeft = 0;
                            }
                            isAble = false;
                            break;
                        } else if (Main.SceneManager.RoutingTable [rBP.X, j].BlockBuildID != 0) {
                            if (rLeft < size) {
                                rLeft = 0;
                            }
                            isAble = false;
                            break;
                        }
                    }
                    if (isAble) {
                        rLeft++;
                    }

                    isAble = true;
                    // The +Y band covers rows Y+1 to Y+size.
                    for (j = rBP.Y + 1; j <= rBP.Y + size; j++) {
                        if (j >= 24) {
                            if (rRight < size) {
                                rRight = 0;
                            }
                            isAble = false;
                            break;
                        } else if (j < 0) {
                            if (rRight < size) {
                                rRight = 0;
                            }
                            isAble = false;
                            break;
                        } else if (Main.SceneManager.RoutingTable [rBP.X, j].HasGo == true) {
                            if (rRight < size) {
                                rRight = 0;
                            }
                            isAble = false;
                            break;
                        } else if (Main.SceneManager.RoutingTable [rBP.X, j].BlockBuildID != 0) {
                            if (rRight < size) {
                                rRight = 0;
                            }
                            isAble = false;
                            break;
                        }
                    }
                    if (isAble) {
                        rRight++;
                    }
                }

                // If the horizontal result changes isTip, this road is finished. If isTip already
                // held that value, the code falls through to the vertical pass, and that pass's
                // result is the one left on the road.
                if (rLeft >= size || rRight >= size) {
                    if (teu.isTip == false) {
                        teu.isTip = true;
                        continue;
                    }
                } else {
                    if (teu.isTip == true) {
                        teu.isTip = false;
                        continue;
                    }
                }

                // Vertical counterpart: a run along Y from Y-(size-1) to Y+(size-1) through this
                // road, with bands across X on each side.
                AvailableBuildingRoad1.Clear ();
                for (i = MapPos.Y - (size - 1); i <= MapPos.Y + (size - 1); i++) {

                    if (i >= 24) {
                        if (AvailableBuildingRoad1.Count < size) {
                            AvailableBuildingRoad1.Clear ();
                        }
                    } else if (i < 0) {
                        if (AvailableBuildingRoad1.Count < size) {
                            AvailableBuildingRoad1.Clear ();
                        }
                    } else if (Main.SceneManager.RoutingTable [MapPos.X, i].HasGo == false) {
                        if (AvailableBuildingRoad1.Count < size) {
                            AvailableBuildingRoad1.Clear ();
                        }
                    } else if (Main.SceneManager.RoutingTable [MapPos.X, i].BlockBuildID != 0) {
                        if (AvailableBuildingRoad1.Count < size) {
                            AvailableBuildingRoad1.Clear ();
                        }
                    } else {
                        AvailableBuildingRoad1.Add (new RBlockPos ((byte)MapPos.X, (byte)i));
                    }
                }

                rLeft = 0;
                rRight = 0;
                foreach (RBlockPos rBP in AvailableBuildingRoad1) {
                    isAble = true;
                    // The -X band covers columns X-size to X-1.
                    for (j = rBP.X - size; j < rBP.X; j++) {
                        if (j >= 24) {
                            if (rLeft < size) {
                                rLeft = 0;
                            }
                            isAble = false;
                            break;
                        } else if (j < 0) {
                            if (rLeft < size) {
                                rLeft = 0;
                            }
                            isAble = false;
                            break;
                        } else if (Main.SceneManager.RoutingTable [j, rBP.Y].HasGo == true) {
                            if (rLeft < size) {
                                rLeft = 0;
                            }
                            isAble = false;
                            break;
                        } else if (Main.SceneManager.RoutingTable [j, rBP.Y].BlockBuildID != 0) {
                            if (rLeft < size) {
                                rLeft = 0;
                            }
                            isAble = false;
                            break;
                        }
                    }
                    if (isAble) {
                        rLeft++;
                    }
                    isAble = true;
                    // The +X band covers columns X+1 to X+size.
                    for (j = rBP.X + 1; j <= rBP.X + size; j++) {
                        if (j >= 24) {
                            if (rRight < size) {
                                rRight = 0;
                            }
                            isAble = false;
                            break;
                        } else if (j < 0) {
                            if (rRight < size) {
                                rRight = 0;
                            }
                            isAble = false;
                            break;
                        } else if (Main.SceneManager.RoutingTable [j, rBP.Y].HasGo == true) {
                            if (rRight < size) {
                                rRight = 0;
                            }
                            isAble = false;
                            break;
                        } else if (Main.SceneManager.RoutingTable [j, rBP.Y].BlockBuildID != 0) {
                            if (rRight < size) {
                                rRight = 0;
                            }
                            isAble = false;
                            break;
                        }
                    }
                    if (isAble) {
                        rRight++;
                    }
                }
                // The vertical result is final for this road.
                if (rLeft >= size || rRight >= size) {
                    if (teu.isTip == false) {
                        teu.isTip = true;
                    }
                } else {
                    if (teu.isTip == true) {
                        teu.isTip = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Despite its name, this only resets: it clears AvailableBuildingRoad and sets isTip false on
    /// every in-map road edit unit whose cell holds no unit, undoing ShowAvailableBuildingRoad when
    /// a press is released.
    /// </summary>
    public void CheckAvailableBuildingRoad ()
    {
        if (AvailableBuildingRoad == null) {
            AvailableBuildingRoad = new List<RBlockPos> ();
        }
        AvailableBuildingRoad.Clear ();

        foreach (KeyValuePair<int, TerrainUnit> pair in Main.SceneManager.TerrainUnitList) {
            if (!(pair.Value is TerrainEditUnit)) {
                continue;
            }
            TerrainEditUnit teu = pair.Value as TerrainEditUnit;
            RBlockPos MapPos = teu.getMapPosition ();
            if (MapPos.X >= 24) {
                continue;
            }
            if (MapPos.Y >= 24) {
                continue;
            }
            if (MapPos.X < 0) {
                continue;
            }
            if (MapPos.Y < 0) {
                continue;
            }
            if (Main.SceneManager.RoutingTable [MapPos.X, MapPos.Y].BlockBuildID != 0) {
                continue;
            }
            teu.isTip = false;
        }
    }

    /// <summary>
    /// Rebuilds the scene's link table, has the building compute its attack blocks for build mode,
    /// and passes them on. The three calls must run in this order because each feeds the next.
    /// </summary>
    public void EazyCheckAvailableBuilding_AtkDis_Spot (BuildEditUnit bu)
    {
        Main.SceneManager.CreatLinkTableDataInBuildMode ();
        bu.GetAttackBlocksInBuildMode ();
        CheckAvailableBuilding_AtkDis_Spot (bu.TableData.ArmyType, bu.Data.AttackBlocks);
    }

    /// <summary>
    /// Copies AttackBlocks into AvailableBuilding_AtkdisSpot for army types 18, 19 and 20; for any
    /// other type the list is left empty.
    /// </summary>
    public void CheckAvailableBuilding_AtkDis_Spot (byte ArmyType, List<RBlockPos> AttackBlocks)
    {
        if (AvailableBuilding_AtkdisSpot == null) {
            AvailableBuilding_AtkdisSpot = new List<RBlockPos> ();
        }
        AvailableBuilding_AtkdisSpot.Clear ();
        // For type 19 the copy also requires AvailableBuildingSpot to be non-empty, so it depends
        // on what the last CheckAvailableBuildingSpot or CheckAvailableRoadSpot call left there.
        if (AvailableBuildingSpot.Count <= 0 && ArmyType == 19) {
            return;
        }
        if (ArmyType != 18 && ArmyType != 19 && ArmyType != 20) {
            return;
        }

        for (int i = 0; i < AttackBlocks.Count; i++) {
            AvailableBuilding_AtkdisSpot.Add (AttackBlocks [i]);
        }
    }

    /// <summary>
    /// Refills AvailableBuildingSpot with the neighbours of a road cell where a new road may be
    /// added; each must be inside the grid, have no road and hold no unit. The order is +X, -X, +Y,
    /// -Y, so at most four cells are added. Nothing is added when the road limit is used up, when
    /// MapPos is off the grid, or when MapPos itself is not a road.
    /// </summary>
    private void CheckAvailableRoadSpot (RBlockPos MapPos)
    {
        if (AvailableBuildingSpot == null) {
            AvailableBuildingSpot = new List<RBlockPos> ();
        }
        AvailableBuildingSpot.Clear ();

        if (_RoadCount >= _MaxRoad) {
            return;
        }

        if (MapPos.X >= 24) {
            return;
        }
        if (MapPos.X < 0) {
            return;
        }

        if (MapPos.Y >= 24) {
            return;
        }
        if (MapPos.Y < 0) {
            return;
        }

        // Compared with 1, the value SetRoad writes when a road is placed.
        if (Main.SceneManager.Map.RoadS [MapPos.X, MapPos.Y] != 1) {
            return;
        }

        int rX = MapPos.X + 1;
        int lX = MapPos.X - 1;
        int uY = MapPos.Y + 1;
        int dY = MapPos.Y - 1;

        // While tutorial 99 runs and step 25 is unfinished, the ±Y neighbours are pointed at
        // MapPos itself. That cell is a road, so those two tests fail and only the ±X neighbours
        // can be offered.
        if (Main.BeginerManager.BeginerCheck(99)) {
            if (Main.BeginerManager.CheckStepFinish(25) == false) {
                uY = MapPos.Y;
                dY = MapPos.Y;
            }
        }

        // Bounds are tested first so the array reads never leave the grid.
        if (rX < 24 && Main.SceneManager.Map.RoadS [rX, MapPos.Y] == 0 && Main.SceneManager.RoutingTable [rX, MapPos.Y].BlockBuildID == 0) {
            AvailableBuildingSpot.Add (new RBlockPos (rX, MapPos.Y));
        }
        if (lX >= 0 && Main.SceneManager.Map.RoadS [lX, MapPos.Y] == 0 && Main.SceneManager.RoutingTable [lX, MapPos.Y].BlockBuildID == 0) {
            AvailableBuildingSpot.Add (new RBlockPos (lX, MapPos.Y));
        }
        if (uY < 24 && Main.SceneManager.Map.RoadS [MapPos.X, uY] == 0 && Main.SceneManager.RoutingTable [MapPos.X, uY].BlockBuildID == 0) {
            AvailableBuildingSpot.Add (new RBlockPos (MapPos.X, uY));
        }
        if (dY >= 0 && Main.SceneManager.Map.RoadS [MapPos.X, dY] == 0 && Main.SceneManager.RoutingTable [MapPos.X, dY].BlockBuildID == 0) {
            AvailableBuildingSpot.Add (new RBlockPos (MapPos.X, dY));
        }
    }

    /// <summary>
    /// Gate for placing one new road: the cell must be on the grid, the road limit must not yet be
    /// reached, and the cell must hold neither a road nor a unit.
    /// </summary>
    private bool CheckCanAddNewRoad (int x, int y)
    {
        if (x < 0) {
            return false;
        }
        if (x >= 24) {
            return false;
        }

        if (y < 0) {
            return false;
        }
        if (y >= 24) {
            return false;
        }

        if (_RoadCount >= _MaxRoad) {
            return false;
        }

        if (Main.SceneManager.Map.RoadS [x, y] != 0) {
            return false;
        }

        if (Main.SceneManager.RoutingTable [x, y].BlockBuildID != 0) {
            return false;
        }

        return true;
    }

    private bool CheckCanAddNewBuild (byte BuildID)
    {
        return true;
    }


    /// <summary>
    /// Counts roads as set bits over every byte of the road bitmap, eight bits per element; for
    /// example, bytes 0x03 and 0x80 give 2 + 1 = 3 roads. It then loads the limit for
    /// SaveData.DrogenLv. When that limit differs from a nonzero earlier one, EqualPreMaxRoadNumber
    /// is set false before the new limit is stored.
    /// </summary>
    private void CountRoadNumber ()
    {
        int RoadCount = 0;

        for (int i = 0; i < Main.SceneManager.Map.RoadS.Length; i++) {
            if (Main.SceneManager.Map.RoadS [i] != 0) {
                for (byte j = 0; j < 8; j++) {
                    if (GlobalFunction.GetBitsBoolean (Main.SceneManager.Map.RoadS [i], j)) {
                        RoadCount++;
                    }
                }
            }
        }

        LevelData tData = Main.TableManager.GetLevelData (Main.SaveData.DrogenLv);
        _RoadCount = RoadCount;
        // The check runs before _MaxRoad is updated, so it compares the old limit with the new
        // one; the first load from 0 never trips it.
        if (_MaxRoad != tData.road && _MaxRoad != 0) {
            EqualPreMaxRoadNumber = false;
        }
        _MaxRoad = tData.road;
    }

    /// <summary>
    /// Lights placed by MarkLight over highlighted cells; RemoveMarkLight destroys them all.
    /// </summary>
    private List<RenderLight> MarkLights = new List<RenderLight> ();
    /// <summary>
    /// Places light object 62 at the view position of cell (x,y) and keeps it for later removal.
    /// </summary>
    private void MarkLight (byte x, byte y)
    {
        Vector3 Pos = GlobalFunction.GetBuildViewPosition (x, y, 1);
        MarkLights.Add (Main.RenderManager.ShowLightObject ((ushort)62, (byte)0, Pos, Pos, 0));
    }

    private void RemoveMarkLight ()
    {
        foreach (RenderLight rl in MarkLights) {
            rl.Destroy ();
        }
        MarkLights.Clear ();
    }

    /// <summary>
    /// Road units currently offered as targets; the press and drag handlers treat a hit on any of
    /// them as MarkedRoad.
    /// </summary>
    private List<TerrainEditUnit> MarkRoads = new List<TerrainEditUnit> ();
    /// <summary>
    /// Pool of attack-range sprites, grown by SetHighLightAtkGround and destroyed by
    /// RemoveMarkAtkGround.
    /// </summary>
    private List<UISprite> MarkAtkRoads = new List<UISprite> ();
    /// <summary>
    /// The 35 area sprites that DrangonRestrictedAreaChk builds once and SwitchDRA toggles.
    /// </summary>
    private List<UISprite> DragonRAreaRoads = new List<UISprite> ();
    /// <summary>
    /// Destroys the attack sprites and empties the spot list, so the next SetHighLightAtkGround
    /// starts from an empty pool.
    /// </summary>
    private void RemoveMarkAtkGround ()
    {
        for (int i = 0; i < MarkAtkRoads.Count; i++) {
            UnityEngine.Object.Destroy (MarkAtkRoads [i].gameObject);
        }
        MarkAtkRoads.Clear ();
        AvailableBuilding_AtkdisSpot.Clear ();
    }

    /// <summary>
    /// Marks or unmarks the road units under AvailableBuildingSpot. Turning on adds a light, sets
    /// isReRange and lists the unit in MarkRoads. Turning off clears isReRange only for the cells
    /// in the list at call time, then removes every mark light. Cells without a road edit unit are
    /// skipped.
    /// </summary>
    private void SetHighLightGround (bool isHighlight)
    {
        MarkRoads.Clear ();
        for (int i = 0; i < AvailableBuildingSpot.Count; i++) {
            TerrainEditUnit teu = Main.SceneManager.GetRoadObject (AvailableBuildingSpot [i]) as TerrainEditUnit;
            if (teu == null) {
                continue;
            }
            if (isHighlight) {
                MarkLight (AvailableBuildingSpot [i].X, AvailableBuildingSpot [i].Y);
                teu.isReRange = true;
                MarkRoads.Add (teu);
            } else {
                teu.isReRange = false;
            }
        }

        if (!isHighlight) {
            RemoveMarkLight ();
            MarkRoads.Clear ();
        }
    }

    /// <summary>
    /// Moves LinkRoads previews onto the AvailableBuildingSpot cells and lists them in MarkRoads,
    /// so a later press on one counts as MarkedRoad. LinkRoads must already exist for the true
    /// path. Turning off parks the previews and removes the lights.
    /// </summary>
    private void SetHighLightLinkRoad (bool isHighlight)
    {
        MarkRoads.Clear ();

        // During tutorial 99 step 25 the previews are always hidden, whatever is requested.
        if ((Main.BeginerManager.BeginerCheck(99)) && (Main.BeginerManager.NowDoStep == 25)) {
            HideLinkRoads ();
            RemoveMarkLight ();
            MarkRoads.Clear ();
            return;
        }

        if (isHighlight) {
            for (int i = 0; i < AvailableBuildingSpot.Count; i++) {
                // Stops at the pool size if the list holds more cells than there are previews.
                if (i >= LinkRoads.Length) {
                    return;
                }
                LinkRoads [i].rePosition (AvailableBuildingSpot [i]);
                LinkRoads [i].isReRange = true;
                LinkRoads [i].Viewable = true;
                MarkRoads.Add (LinkRoads [i]);
                MarkLight (AvailableBuildingSpot [i].X, AvailableBuildingSpot [i].Y);
            }
        } else {
            HideLinkRoads ();
            RemoveMarkLight ();
            MarkRoads.Clear ();
        }
    }

    /// <summary>
    /// Places one sprite per attack-range cell over that cell's road unit. The pool only grows, up
    /// to the current spot count, and sprites past that count keep their last state. With an empty
    /// spot list the method returns at once, whether showing or hiding.
    /// </summary>
    private void SetHighLightAtkGround (bool isHighlight)
    {
        if (AvailableBuilding_AtkdisSpot.Count <= 0) {
            return;
        }
        TerrainEditUnit teu;
        if (MarkAtkRoads.Count < AvailableBuilding_AtkdisSpot.Count) {
            for (int i = (AvailableBuilding_AtkdisSpot.Count - MarkAtkRoads.Count), j = 0; j < i; j++) {
                UISprite uisprite = NGUITools.AddWidget<UISprite> (GlobalFunction.RenderSky);
                UIAtlas uia = Main.TextureManager.GetAtlasFromTexture ("Road_A_3");
                uisprite.name = "ATK_Range_GRID";
                uisprite.atlas = uia;
                uisprite.spriteName = "Road_A_4";
                uisprite.transform.localPosition = new Vector3 (0, 0, 1f);
                uisprite.depth = 0;
                uisprite.color = Color.white;

                MarkAtkRoads.Add (uisprite);
            }
        }

        for (int i = 0; i < AvailableBuilding_AtkdisSpot.Count; i++) {
            teu = Main.SceneManager.GetRoadObject (AvailableBuilding_AtkdisSpot [i]) as TerrainEditUnit;
            // Cells without a road edit unit have their sprite hidden instead of placed.
            if (teu == null) {
                GlobalFunction.SetActiveCarefully (MarkAtkRoads [i].gameObject, false);
                continue;
            }
            if (isHighlight) {
                GlobalFunction.SetActiveCarefully (MarkAtkRoads [i].gameObject, true);
                MarkAtkRoads [i].gameObject.transform.position = teu.RCObject.UIUnit.gameObject.transform.position;
            } else {
                GlobalFunction.SetActiveCarefully (MarkAtkRoads [i].gameObject, false);
            }
        }
    }

    /// <summary>
    /// Removes one road in recycle mode; the start-road cell (11,0) is refused with a message. A
    /// building whose ID is on this cell is reset first: cleared, set to direction 4, rewritten
    /// footprint-only and rechecked. Then the road count drops, the road bit is cleared, the unit
    /// is removed, and connections and textures are refreshed.
    /// </summary>
    public void RecycleRoad (int UnitID)
    {
        ClearMode ();
        Main.UIManager.CloseGameUI (4);
        if (Main.UIManager.UIEndBuilding != null) {
            Main.UIManager.UIEndBuilding.Show_Cancel_Build_Button (true);
        }
        TerrainUnit tu = Main.SceneManager.GetRoadObject (UnitID);
        TerrainEditUnit teu = tu as TerrainEditUnit;
        if ((teu is TerrainEditUnit) == false) {
            return;
        }

        RBlockPos rBP = teu.getMapPosition ();
        if (rBP.X == 11 && rBP.Y == 0) {
            GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_REFUSE_RECYCLE_START_ROAD);
            return;
        }

        if (Main.SceneManager.RoutingTable [rBP.X, rBP.Y].BlockBuildID != 0) {
            BuildEditUnit beu = Main.SceneManager.GetBattleUnit (Main.SceneManager.RoutingTable [rBP.X, rBP.Y].BlockBuildID) as BuildEditUnit;

            RemoveBuildingFormBuildingMap (beu.UnitID, beu.MapPosition, beu.TableData.BuildSize);
            beu.Direction = 4;
            AddBuildingToBuildingMap (beu);
            beu.doLegalCheck ();
        }

        _RoadCount--;
        // The bit cleared is at SelectItemPrePos, not rBP; the tap handler sets SelectItemPrePos
        // to this road's cell just before calling.
        Main.SceneManager.Map.SetRoad (SelectItemPrePos.X, SelectItemPrePos.Y, 0);
        Main.SceneManager.RemoveTerrainUnit (teu.UnitID);
        // Roads beyond the removed one may lose their link, so connections are rechecked before
        // recolouring.
        CheckRoadConnect ();
        RoadTextureCheck ();
    }

    /// <summary>
    /// Moves one building off the map into RecycleList: clears its cells, resets its direction and
    /// position, hides it and its legality bubble, moves it out of the scene list and refreshes the
    /// menu. It then refunds the building's stone and food through the cost setters, so SaveData
    /// shows the new balance at once.
    /// </summary>
    public void RecycleBuilding (int UnitID)
    {
        ClearSelect ();
        HideTip ();
        Main.UIManager.CloseGameUI (4);
        if (Main.UIManager.UIEndBuilding != null) {
            Main.UIManager.UIEndBuilding.Show_Cancel_Build_Button (true);
        }
        BattleUnit bu = Main.SceneManager.GetBattleUnit (UnitID);
        BuildEditUnit beu = bu as BuildEditUnit;
        if ((beu is BuildEditUnit) == false) {
            return;
        }

        RemoveBuildingFormBuildingMap (UnitID, beu.MapPosition, beu.size);
        beu.Direction = 4;
        beu.MapPosition = RBlockPos.Zero;
        RecycleList.Add (beu);
        beu.Viewable = false;
        // Only a bubble of the buildLegel type is switched off, and LastBuWithRenderTalk is
        // released only in that case.
        if (beu.TalkObject.type == RenderTalk.TalkType.buildLegel) {
            beu.TalkObject.TalkActive = false;
            if ((LastBuWithRenderTalk != null) && 
                (LastBuWithRenderTalk.UnitID == UnitID) &&
                (LastBuWithRenderTalk.TalkObject != null)) {
                LastBuWithRenderTalk.TalkObject.Active = false;
            }
            LastBuWithRenderTalk = null;
        }

        Main.SceneManager.MoveoutBuilding (UnitID);
        UI_MenuList.SetUIStyle (5);
        GlobalFunction.RefreshMenulistNewMail ();
        Main.UIManager.UIMenuList.DoMove ();
        DataInfo tData = beu.TableData;
        // The refund uses the same price as placement: when event 3 is active, its discount
        // multiplier is applied and the result rounded up. Example: 333 stone at 0.8 gives 266.4,
        // refunded as 267.
        int needStone = tData.Build_NeedStone;
        ushort Discount_mill;
        if (GlobalFunction.CheckHaveEvent (3, out Discount_mill)) {
            needStone = (int)Math.Ceiling (needStone * Main.Event_Info [3].Discount [Discount_mill]);
        }

        Cost_Stone -= needStone;
        Cost_Food = Cost_Food - beu.TableData.Build_NeedFood;
        RoadTextureCheck ();
        GlobalFunction.ReFreshMainUI (false);
    }

    /// <summary>
    /// Empties the whole map. Every edit building goes to RecycleList with its stone and food
    /// refunded, DefancerList and TerrainUnitList are cleared, and all 24 by 24 RoutingTable
    /// entries and road bits are zeroed. The preview pool is then rebuilt and, when
    /// CheckCanAddNewRoad allows, a new start road is placed at (11,0) and selected, with its
    /// neighbour previews offered.
    /// </summary>
    public void RecycleAll ()
    {
        // Leaves recycle mode first; that runs ClearMode, so no selection survives into the wipe.
        SwichRecycelMode (false);
        ClearSelect ();
        Main.UIManager.CloseGameUI (4);
        if (Main.UIManager.UIEndBuilding != null) {
            Main.UIManager.UIEndBuilding.Show_Cancel_Build_Button (true);
        }
        if (LastBuWithRenderTalk != null) {
            if (LastBuWithRenderTalk.TalkObject != null) {
                LastBuWithRenderTalk.TalkObject.Active = false;
            }
            LastBuWithRenderTalk = null;
        }

        foreach (BattleUnit bu in Main.SceneManager.DefancerList.Values) {
            if (!(bu is BuildEditUnit)) {
                continue;
            }
            BuildEditUnit beu = bu as BuildEditUnit;
            if (beu == null) {
                continue;
            }
            beu.Direction = 4;
            beu.MapPosition = RBlockPos.Zero;
            beu.TalkObject.TalkActive = false;
            RecycleList.Add (beu);
            beu.Viewable = false;
            DataInfo tData = beu.TableData;
            int needStone = tData.Build_NeedStone;
            ushort Discount_mill;
            if (GlobalFunction.CheckHaveEvent (3, out Discount_mill)) {
                needStone = (int)Math.Ceiling (needStone * Main.Event_Info [3].Discount [Discount_mill]);
            }

            Cost_Stone -= needStone;
            Cost_Food = Cost_Food - beu.TableData.Build_NeedFood;
        }
        // Cleared after the loop, because removing entries during a foreach over its values would
        // break the enumeration. Non-edit units in the list are dropped without being recycled.
        Main.SceneManager.DefancerList.Clear ();

        foreach (TerrainUnit tu in Main.SceneManager.TerrainUnitList.Values) {
            if (!(tu is TerrainUnit)) {
                continue;
            }
            TerrainUnit teu = tu as TerrainUnit;
            if (teu == null) {
                continue;
            }
            // Every terrain unit is destroyed; CreatLinkRoads below makes the previews again.
            teu.Destroy ();
        }
        Main.SceneManager.TerrainUnitList.Clear ();
        MarkRoads.Clear ();

        // Zeroing both tables by hand keeps them in step with the emptied unit lists.
        for (int i = 0; i < 24; i++) {
            for (int j = 0; j < 24; j++) {
                Main.SceneManager.RoutingTable [i, j].BlockBuildID = 0;
                Main.SceneManager.Map.SetRoad (i, j, 0);
            }
        }
        _RoadCount = 0;
        UI_MenuList.SetUIStyle (5);
        GlobalFunction.RefreshMenulistNewMail ();
        Main.UIManager.UIMenuList.DoMove ();
        CreatLinkRoads ();
        // Needs _MaxRoad above zero, so it relies on an earlier CountRoadNumber.
        if (CheckCanAddNewRoad (11, 0) == true) {
            ClearSelect ();

            // The count and the bit are set by hand here because the map was just wiped.
            _RoadCount++;
            TerrainEditUnit teu = Main.SceneManager.AddRoadEditUnit (11, 0);
            teu.ChkAbleOnGround ();
            RBlockPos rPos = new RBlockPos (11, 0);
            Main.SceneManager.Map.SetRoad (11, 0, 1);
            CheckRoadConnect ();
            SelectItem = teu;
            SelectItemPrePos = rPos;
            BuildMode = global::BuildingManager.SelectMode.Road;
            teu.isHightLight = true;
            teu.doLegalCheck ();
            Main.UIManager.UIHint.HintRoad (teu.UnitID);
            isRoadMove = false;

            // AvailableBuildingSpot now holds the start road's free neighbours; any that were
            // found become link previews.
            CheckAvailableRoadSpot (rPos);
            if (AvailableBuildingSpot.Count > 0) {
                SetHighLightLinkRoad (true);
                BuildMode = global::BuildingManager.SelectMode.LinkRoad;
            }
        }
    }

    /// <summary>
    /// Refreshes road connectivity after any road change. The scene rebuilds its link data, then
    /// each visible in-map road edit unit takes isConnected from its cell's HasGo flag. The
    /// position of the last unconnected road that is neither a preview (isReRange) nor being
    /// dragged is kept for the bubble.
    /// </summary>
    public void CheckRoadConnect ()
    {
        bool CheckAll = true;
        Vector3 vPos = Vector3.zero;
        // The bubble is hidden first and shown again below only if an unconnected road remains.
        if (Main.GameStatus == EGameStatus.Build) {
            roadLegelTalk.Active = false;
        }
        Main.SceneManager.CreateRoadLinkData ();
        foreach (KeyValuePair<int, TerrainUnit> pair in Main.SceneManager.TerrainUnitList) {
            if ((pair.Value is TerrainEditUnit) == false) {
                continue;
            }
            TerrainEditUnit teu = pair.Value as TerrainEditUnit;
            if (!teu.IsInMap ()) {
                continue;
            }
            if (teu.Viewable == false) {
                continue;
            }

            RBlockPos rBP = teu.getMapPosition ();
            teu.isConnected = Main.SceneManager.RoutingTable [rBP.X, rBP.Y].HasGo;

            if (teu.isConnected == false && teu.isReRange == false && teu.isDraging == false) {
                vPos = teu.RCObject.UIUnit.cachedTransform.position;
                CheckAll = false;
            }
        }
        // In Road and LinkRoad modes the bubble stays hidden; in any other mode it is placed at
        // the unconnected road.
        if (Main.GameStatus == EGameStatus.Build) {
            if (CheckAll == false) {
                switch (BuildMode) {
                    case BuildingManager.SelectMode.Road:
                    case BuildingManager.SelectMode.LinkRoad:
                        break;
                    default:
                        roadLegelTalk.Active = true;
                        roadLegelTalk.Position = vPos;
                        break;
                }
            } else if (IsRecycle == false) {
                Main.UIManager.UIMode.ShowEditingModeUI (UI_Mode.EditingMode.Normal, false, false);
            }
        }
    }

    /// <summary>
    /// In Editing, taps select and place items; in Recycle, a tap removes the tapped building or
    /// road.
    /// </summary>
    private enum BuildingMode
    {
        Editing,
        Recycle
    }

    /// <summary>
    /// What a press or drag landed on, as classified by BuildingEvent; MarkedRoad is a road listed
    /// in MarkRoads.
    /// </summary>
    private enum MouseHitMode
    {
        Ground,
        Building,
        Road,
        SelectedBuilding,
        SelectedRoad,
        MarkedRoad,
        Menu,
        Other
    }

    /// <summary>
    /// Interaction state stored in BuildMode. The New modes hold an item not yet placed, and
    /// RecycleBuilding holds a building taken from RecycleList. BuildingRedirect is a placed
    /// building waiting for a side choice, LinkRoad is a road with neighbour previews, and
    /// BuildingAndLinkRoad is a road-standing building with neighbour previews.
    /// </summary>
    private enum SelectMode
    {
        None,
        Building,
        BuildingRedirect,
        Road,
        NewBuilding,
        RecycleBuilding,
        NewRoad,
        LinkRoad,
        Menu,
        BuildingAndLinkRoad,
        Other
    }

    // 將玩家所造建築物復原存檔
    public RDBMap BuildingModeWriteBack ()
    {
        // Builds a save map from the scene. Each BuildUnit becomes one RDBBuild with its
        // direction, table ID, position cut to bytes and troop IDs, with LV and HP_Plus taken from
        // FieldKind and FieldMissionID. The road bit of every in-map terrain unit is then set,
        // visible or not.
        RDBMap rData = new RDBMap ();
        RDBBuild rbu;
        BuildUnit bu;
        // build
        foreach (KeyValuePair<int, BattleUnit> pair in Main.SceneManager.DefancerList) {
            if ((pair.Value is BuildUnit) == false) {
                continue;
            }
            bu = pair.Value as BuildUnit;
            rbu = new RDBBuild ();
            rbu.Dir = bu.Direction;
            rbu.ID = bu.TableData.ID;
            rbu.X = (byte)bu.MapPosition.X;
            rbu.Y = (byte)bu.MapPosition.Y;
            // Copies as many troop IDs as the record has slots, so troopInside must be at least
            // that long.
            for (int i = 0; i < rbu.TroopIDS.Length; i++)
                rbu.TroopIDS [i] = bu.troopInside [i];

            rbu.LV = bu.FieldKind;
            rbu.HP_Plus = bu.FieldMissionID;
            
            rData.AddBuild (ref rbu);
        }

        // road
        TerrainUnit tu;
        RBlockPos rBP;
        foreach (KeyValuePair<int, TerrainUnit> pair in Main.SceneManager.TerrainUnitList) {
            if ((pair.Value is TerrainUnit) == false) {
                continue;
            }
            tu = pair.Value as TerrainUnit;
            if (!tu.IsInMap ()) {
                continue;
            }
            rBP = tu.getMapPosition ();
            rData.RoadS [rBP.X, rBP.Y] = 1;
        }
        return rData;
    }

    /// <summary>
    /// Returns the direction whose strip contains TargetPos, using the same offsets as
    /// AddBuildingToBuildingMap, or 4 when TargetPos touches no side. Example: start (5,5) with
    /// size 2 gives 0 for target (7,6), 1 for (5,4), 2 for (6,7) and 3 for (4,5), while the corner
    /// (7,7) gives 4.
    /// </summary>
    public byte GetDirection (RBlockPos StartPos, int size, RBlockPos TargetPos)
    {
        if ((StartPos.X + size == TargetPos.X) && (StartPos.Y <= TargetPos.Y) && ((StartPos.Y + size) > TargetPos.Y)) {
            return 0;
        }

        if (((StartPos.Y - 1) == TargetPos.Y) && (StartPos.X <= TargetPos.X) && ((StartPos.X + size) > TargetPos.X)) {
            return 1;
        }

        if ((StartPos.Y + size == TargetPos.Y) && (StartPos.X <= TargetPos.X) && ((StartPos.X + size) > TargetPos.X)) {
            return 2;
        }

        if (((StartPos.X - 1) == TargetPos.X) && (StartPos.Y <= TargetPos.Y) && ((StartPos.Y + size) > TargetPos.Y)) {
            return 3;
        }

        return 4;
    }

    /// <summary>
    /// Puts the selection back where it was before the drag, unless bNonRePos keeps it in place,
    /// and restores its map entries. A building is rewritten only when legal, with textures
    /// refreshed; a road gets its bit set at its current cell and connections rechecked. Called
    /// before ClearSelect when a drag is abandoned.
    /// </summary>
    private void ReturnSelect (bool bNonRePos = false)
    {
        if (SelectItem == null) {
            return;
        }

        if (SelectItem is BuildEditUnit) {
            BuildEditUnit beu = (SelectItem as BuildEditUnit);
            if (!bNonRePos) {
                // Zero offset, because SelectItemPrePos is already the corner cell.
                beu.rePosition (SelectItemPrePos, RBlockPos.Zero);
            }
            if (beu.isLegal) {
                AddBuildingToBuildingMap (beu);
                RoadTextureCheck ();
            }
        } else if (SelectItem is TerrainEditUnit) {
            TerrainEditUnit teu = (SelectItem as TerrainEditUnit);
            if (!bNonRePos) {
                teu.rePosition (SelectItemPrePos);
            }
            RBlockPos rBP = teu.getMapPosition ();
            Main.SceneManager.Map.SetRoad (rBP.X, rBP.Y, 1);
            CheckRoadConnect ();
        }
    }

    /// <summary>
    /// Drops the selection: clears the highlight flags, ends a building's drag and rechecks its
    /// legality, and hides the ground, link and attack highlights. Returns the object that was
    /// selected, or null with nothing done when there was none.
    /// </summary>
    public object ClearSelect ()
    {
        if (SelectItem == null) {
            return null;
        }
        if (SelectItem is BuildEditUnit) {
            BuildEditUnit beu = (SelectItem as BuildEditUnit);
            beu.isHightLight = false;
            beu.isDraging = false;
            beu.doLegalCheck ();
        } else if (SelectItem is TerrainEditUnit) {
            TerrainEditUnit teu = (SelectItem as TerrainEditUnit);
            teu.isHightLight = false;
        }

        SetHighLightGround (false);
        SetHighLightLinkRoad (false);
        SetHighLightAtkGround (false);
        object so = SelectItem;
        SelectItem = null;
        return so;
    }

    /// <summary>
    /// Full reset to idle: tips hidden, selection dropped, mode None and nothing grabbed.
    /// AutoLinkRoad also ends with this call.
    /// </summary>
    public void ClearMode ()
    {
        HideTip ();
        ClearSelect ();
        BuildMode = global::BuildingManager.SelectMode.None;
        isHitSelect = false;
    }

    /// <summary>
    /// Destroys every hidden building still waiting in RecycleList and discards the list, so call
    /// it only once those buildings will not be placed again.
    /// </summary>
    public void ClearRecycle ()
    {
        // destroy all BuildEditUnit
        foreach (BuildEditUnit beu_t in RecycleList) {
            beu_t.Destroy ();
        }

        RecycleList.Clear ();
        _RecycleList = null;
    }



    /// <summary>
    /// Makes the four preview road units used by SetHighLightLinkRoad, destroying any earlier set.
    /// Each is parked at (255,255), outside the 24 by 24 grid, hidden, flagged isReRange so
    /// CheckRoadConnect does not point the bubble at it, and given a cyan glow.
    /// </summary>
    private void CreatLinkRoads ()
    {
        if (LinkRoads == null) {
            LinkRoads = new TerrainEditUnit[LINKROADCOUNT];
        }
        for (int i = 0; i < LinkRoads.Length; i++) {
            if (LinkRoads [i] != null) {
                LinkRoads [i].Destroy ();
            }
            LinkRoads [i] = null;
            LinkRoads [i] = Main.SceneManager.AddRoadEditUnit (0, 0);
            LinkRoads [i].rePosition (new RBlockPos (255, 255, false));
            LinkRoads [i].isReRange = true;
            LinkRoads [i].Viewable = false;
            LinkRoads [i].RCObject.SetGrowColor (Color.cyan, Color.white, 1f);
        }
    }

    /// <summary>
    /// Parks each existing preview back at (255,255) and hides it; missing previews and ones
    /// without an RCObject are skipped.
    /// </summary>
    private void HideLinkRoads ()
    {
        if (LinkRoads == null) {
            return;
        }

        for (int i = 0; i < LinkRoads.Length; i++) {
            if (LinkRoads [i] == null) {
                continue;
            }
            if (LinkRoads [i].RCObject == null) {
                continue;
            }

            LinkRoads [i].rePosition (new RBlockPos (255, 255, false));
            LinkRoads [i].Viewable = false;
        }
    }

    /// <summary>
    /// Entry point for other code; the work runs as a coroutine on Main so it can wait one frame.
    /// </summary>
    public void StartBuildMode ()//對應外部呼叫
    {
        Main.MainCoroutine (StartBuildModeCoroutine ());
    }

    /// <summary>
    /// Opens edit mode. It shows UI 1, waits a frame, switches GameStatus to Build, resets state
    /// and creates the road bubble. It then arranges the UI, loads the city, and prepares road
    /// counts, textures and the resource snapshot. Handlers that touch roadLegelTalk or LinkRoads
    /// depend on this having run.
    /// </summary>
    public IEnumerator StartBuildModeCoroutine ()
    {
        Main.UIManager.ShowGameUI (1, true, false);
        yield return 0;
        // ClearMode runs after the status switch but does not reach CheckRoadConnect, so it never
        // touches the bubble, which is created just below.
        Main.GameStatus = EGameStatus.Build;
        Inst.ClearMode ();
        EditMode = global::BuildingManager.BuildingMode.Editing;
        if (roadLegelTalk != null) {
            roadLegelTalk.Destroy ();
        }
        // A new bubble is made each time; any earlier one is destroyed first, so only one exists.
        roadLegelTalk = new RenderTalk (null);
        GlobalFunction.SetCameraRotate (roadLegelTalk.UIPanel_Talk.cachedGameObject);
        roadLegelTalk.InitTalk (24, 9, RenderTalk.TalkType.roadLegel);

        UI_MenuList.SetUIStyle (2);

        // Some UIs (68 and 4) are shown and closed again at once, while 67 is closed and the buy
        // button is hidden for the session; CloseBuildingMode shows 67 and the button again.
        Main.UIManager.ShowGameUI (3, true, false);
        Main.UIManager.ShowGameUI (7, true, false);
        Main.UIManager.ShowGameUI (2, true, false);
        Main.UIManager.ShowGameUI (68, true, false);

        Main.UIManager.CloseGameUI (68);
        // UI_Hint made as UI_Mode is: build mode's taps hint through it (HintRoad, HintBuilding).
        Main.UIManager.ShowGameUI (4, true, false);
        Main.UIManager.CloseGameUI (4);
        Main.UIManager.ShowGameUI (1, true, false);
        Main.UIManager.CloseGameUI (67);
        GlobalFunction.SetActiveCarefully (Main.UIManager.UIMain.Btn_BuyBuildS.gameObject, false);
        // The city must be loaded before the previews, the road count and the textures, which all
        // read the scene's units and maps.
        Main.SceneManager.LoadBuildCity ();
        CreatLinkRoads ();
        CountRoadNumber ();
        RoadTextureCheck ();
        // The snapshot is taken after loading and before the costs are zeroed. Setting Plus_Gold
        // to 0 through its setter then writes SaveData.Gold back to the fresh snapshot, while the
        // cost fields are zeroed directly, so stone and food are not rewritten here.
        GetSaveResource ();
        _Cost_Stone = 0;
        _Cost_Food = 0;
        Plus_Gold = 0;
        Main.BeginerManager.BuildSceneCheck ();
    }

    /// <summary>
    /// 讀取加成資源設定
    /// </summary>
    public void GetSaveResource ()
    {
        // The snapshot that every Cost and Plus setter measures from and that CloseBuildingMode
        // restores.
        _Save_Stone = Main.SaveData.Stone;
        _Save_Food = Main.SaveData.Food;
        _Save_Gold = Main.SaveData.Gold;
    }

    /// <summary>
    /// Switches between Editing and Recycle after dropping the current selection, then closes UI 4,
    /// shows the cancel button and refreshes the end-build panel.
    /// </summary>
    public void SwichRecycelMode (bool IsRecycle)
    {
        ClearMode ();
        if (IsRecycle) {
            EditMode = global::BuildingManager.BuildingMode.Recycle;
        } else {
            EditMode = global::BuildingManager.BuildingMode.Editing;
        }
        Main.UIManager.CloseGameUI (4);
        if (Main.UIManager.UIEndBuilding != null) {
            Main.UIManager.UIEndBuilding.Show_Cancel_Build_Button (true);
        }
        GlobalFunction.RefreshEndBuild ();
    }

    /// <summary>
    /// Leaves edit mode without sending anything. It ends tutorial step 27 if any listed tutorial
    /// step is still open, and restores stone, food and gold to the snapshot, undoing the displayed
    /// edit balance. It then swaps the UIs back and returns to main mode. Last, it destroys the
    /// attack sprites, recycled buildings, road bubble and tip arrows, and hides the area markers.
    /// </summary>
    public void CloseBuildingMode ()
    {
        // 將資料還原
        if ((Main.BeginerManager.BeginerCheck(41)) ||
            (Main.BeginerManager.BeginerCheck(22)) ||
            (Main.BeginerManager.BeginerCheck(23)) ||
            (Main.BeginerManager.BeginerCheck(24)) ||
            (Main.BeginerManager.BeginerCheck(25)) ||
            (Main.BeginerManager.BeginerCheck(26)) ||
            (Main.BeginerManager.BeginerCheck(36)) ||
            (Main.BeginerManager.BeginerCheck(27))) {
            Main.BeginerManager.BeginerFinish (27);
        }
        Main.SaveData.Stone = _Save_Stone;
        Main.SaveData.Food = _Save_Food;
        Main.SaveData.Gold = _Save_Gold;

        Main.UIManager.CloseGameUI (68);
        Main.UIManager.CloseGameUI (7);
        Main.UIManager.CloseGameUI (4);
        Main.UIManager.CloseGameUI (2);
        Main.UIManager.CloseGameUI (68);
        Main.UIManager.ShowGameUI (1, true, false);
        Main.UIManager.ShowGameUI (67, true, false);
        GlobalFunction.SetActiveCarefully (Main.UIManager.UIMain.Btn_BuyBuildS.gameObject, true);
        Main.MainSceneManager.MainMode ();
        RemoveMarkAtkGround ();
        ClearRecycle ();
        if (roadLegelTalk != null) {
            roadLegelTalk.Destroy ();
        }
        roadLegelTalk = null;
        SwitchDRA (false);
        ClearTip ();
    }

    /// <summary>
    /// Reports whether the edited scene differs from SaveData.Map, using the same collection rules
    /// as SendBuildResult. Recycled buildings with a serial count as deletes, edit buildings with
    /// serial 0 as adds, and saved serials whose position or direction differ count as moves. It
    /// returns true early when ID 103 or 101 appears among the deletes or adds; otherwise it
    /// returns true when any list is non-empty or the road bitmap changed.
    /// </summary>
    public bool MapIsChanged ()
    {
        RDBRoadS NewMapRoad = new RDBRoadS ();
        TerrainEditUnit teu;
        RBlockPos rBP;
        foreach (KeyValuePair<int, TerrainUnit> pair in Main.SceneManager.TerrainUnitList) {
            if ((pair.Value is TerrainEditUnit) == false) {
                continue;
            }
            teu = pair.Value as TerrainEditUnit;
            if (teu.Viewable == false) {
                continue;
            }
            if (!teu.IsInMap ()) {
                continue;
            }
            rBP = teu.getMapPosition ();
            NewMapRoad [rBP.X, rBP.Y] = 1;
        }

        List<RNet_BuildDelete> BuildDeleteS = new List<RNet_BuildDelete> ();
        // delete
        foreach (BuildEditUnit beu_d in RecycleList) {
            // Serial 0 marks a building not yet in the save, so removing it needs no delete
            // request.
            if (beu_d.serial == 0) {
                continue;
            }
            if (beu_d.Data.ID == 103)
                return true;
            if (beu_d.Data.ID == 101)
                return true;
            RNet_BuildDelete rND = new RNet_BuildDelete ();
            rND.Build_Index = beu_d.ServerIndex;
            rND.Serial = beu_d.serial;
            BuildDeleteS.Add (rND);
        }
        // add
        List<RNet_BuildAdd> BuildAddS = new List<RNet_BuildAdd> ();
        foreach (KeyValuePair<int, BattleUnit> pair in Main.SceneManager.DefancerList) {
            if (pair.Value is BuildEditUnit) {
                BuildEditUnit beu = pair.Value as BuildEditUnit;
                if (beu.serial != 0) {
                    continue;
                }
                if (beu.Data.ID == 103)
                    return true;
                if (beu.Data.ID == 101)
                    return true;
                RNet_BuildAdd rNA = new RNet_BuildAdd ();
                rNA.ID = beu.Data.ID;
                rNA.X = beu.MapPosition.X;
                rNA.Y = beu.MapPosition.Y;
                rNA.Dir = beu.Direction;
                BuildAddS.Add (rNA);
            }
        }

        // move
        List<RNet_BuildMove> BuildMoveS = new List<RNet_BuildMove> ();
        Dictionary<int, RDBBuild> dicSaveBuild = new Dictionary<int, RDBBuild> ();
        // Serials must be unique in SaveData.Map.BuildS, because Dictionary.Add throws on a
        // repeated key.
        foreach (RDBBuild SavData in Main.SaveData.Map.BuildS) {
            if (SavData.Serial != 0) {
                dicSaveBuild.Add (SavData.Serial, SavData);
            }
        }
        foreach (KeyValuePair<int, BattleUnit> pair in Main.SceneManager.DefancerList) {
            if (pair.Value is BuildEditUnit) {
                BuildEditUnit beu = pair.Value as BuildEditUnit;
                // A building counts as moved if its corner cell or its direction differs from the
                // saved record.
                if ((beu.serial != 0) && (dicSaveBuild.ContainsKey(beu.serial))) {
                    bool IsMove = false;
                    if (!dicSaveBuild [beu.serial].getMapPos ().Equals (beu.MapPosition)) {
                        IsMove = true;
                    }

                    // rotation
                    if (dicSaveBuild [beu.serial].Dir != beu.Direction) {
                        IsMove = true;
                    }

                    if (IsMove) {
                        RNet_BuildMove rNB = new RNet_BuildMove ();
                        rNB.Build_Index = 0;    // 因為 tableData.BuildID != playerData.BuildID，所以 4.1 沒用到
                        rNB.Dir = beu.Direction;
                        rNB.Serial = beu.serial;
                        rNB.X = beu.MapPosition.X;
                        rNB.Y = beu.MapPosition.Y;
                        BuildMoveS.Add (rNB);
                    }
                }
            }
        }

        // road
        if ((BuildDeleteS.Count == 0) && (BuildAddS.Count == 0) && (BuildMoveS.Count == 0) && (CheckRoadChagne (NewMapRoad) == false)) {
            // Reached only when no building list has entries and the road bitmap matches the save.
            return false;
        }

        return true;
    }

    /// <summary>
    /// Validates the edit session and sends it. It gathers deletes, adds and moves as MapIsChanged
    /// does, recounts their stone and food, and builds the road bitmap. It stops with a message box
    /// if the start road is missing, roads exceed the limit, a road is unconnected, a building is
    /// illegal, or ID 103 or 101 is absent. It also stops if SetCity fails, CheckCityIsLegal
    /// reports a code, the recount disagrees with the running costs, or resources fall short. kind
    /// is passed on to SendMsg_005_007, and only kind 1 tests stone.
    /// </summary>
    public void SendBuildResult (byte kind)
    {
        RNet_BuildSet rData = new RNet_BuildSet ();
        // FoodForTest and StoneForTest recount the net cost from scratch: refunds for deleted
        // saved buildings are negative and new buildings are positive, both using the event 3
        // stone discount. Both must end equal to Cost_Food and Cost_Stone.
        int FoodForTest = 0;
        int StoneForTest = 0;
        int RealStonSave = 0;
        // delete
        List<RNet_BuildDelete> BuildDeleteS = new List<RNet_BuildDelete> ();
        foreach (BuildEditUnit beu_d in RecycleList) {
            if (beu_d.serial == 0) {
                continue;
            }

            BattleData Data = beu_d.Data;
            // Recycling a saved ID 103 or ID 101 building is refused before anything is sent.
            if (Data.ID == 103) {
                GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_ERROR_NODRAGON);
                return;
            }
            BattleData Data1 = beu_d.Data;
            if (Data1.ID == 101) {
                GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_ERROR_NOCASTLE);
                return;
            }
            
            RNet_BuildDelete rND = new RNet_BuildDelete ();
            rND.Build_Index = beu_d.ServerIndex;
            rND.Serial = beu_d.serial;
            BuildDeleteS.Add (rND);
            // Example: deleting a saved building of 100 stone and 20 food and adding one of 300
            // stone and 50 food gives StoneForTest 200 and FoodForTest 30.
            FoodForTest -= beu_d.TableData.Build_NeedFood;
            ushort Discount_mill;
            RealStonSave = beu_d.TableData.Build_NeedStone;
            if (GlobalFunction.CheckHaveEvent (3, out Discount_mill)) {
                RealStonSave = (int)Math.Ceiling (RealStonSave * Main.Event_Info [3].Discount [Discount_mill]);
            }
            StoneForTest -= RealStonSave;
        }
        // add
        List<RNet_BuildAdd> BuildAddS = new List<RNet_BuildAdd> ();
        foreach (KeyValuePair<int, BattleUnit> pair in Main.SceneManager.DefancerList) {
            if (pair.Value is BuildEditUnit) {
                BuildEditUnit beu = pair.Value as BuildEditUnit;
                if (beu.serial != 0) {
                    continue;
                }
                
                BattleData Data = beu.Data;
                // A new ID 103 or 101 cannot be added; the message carries the suffix 1 or 2 to
                // tell the two cases apart.
                if (Data.ID == 103) {
                    GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_ERROR_NOIDENTIFY + "1");
                    return;
                }
                BattleData Data1 = beu.Data;
                if (Data1.ID == 101) {
                    GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_ERROR_NOIDENTIFY + "2");
                    return;
                }
                RNet_BuildAdd rNA = new RNet_BuildAdd ();
                rNA.ID = beu.Data.ID;
                rNA.X = beu.MapPosition.X;
                rNA.Y = beu.MapPosition.Y;
                rNA.Dir = beu.Direction;
                BuildAddS.Add (rNA);
                FoodForTest += beu.TableData.Build_NeedFood;
                ushort Discount_mill;
                RealStonSave = beu.TableData.Build_NeedStone;
                if (GlobalFunction.CheckHaveEvent (3, out Discount_mill)) {
                    RealStonSave = (int)Math.Ceiling (RealStonSave * Main.Event_Info [3].Discount [Discount_mill]);
                }
                StoneForTest += RealStonSave;
            }
        }
        // move
        List<RNet_BuildMove> BuildMoveS = new List<RNet_BuildMove> ();
        Dictionary<int, RDBBuild> dicSaveBuild = new Dictionary<int, RDBBuild> ();
        foreach (RDBBuild SavData in Main.SaveData.Map.BuildS) {
            if (SavData.Serial != 0) {
                dicSaveBuild.Add (SavData.Serial, SavData);
            }
        }
        foreach (KeyValuePair<int, BattleUnit> pair in Main.SceneManager.DefancerList) {
            if (pair.Value is BuildEditUnit) {
                BuildEditUnit beu = pair.Value as BuildEditUnit;
                if ((beu.serial != 0) && (dicSaveBuild.ContainsKey(beu.serial))) {
                    bool IsMove = false;
                    if (!dicSaveBuild [beu.serial].getMapPos ().Equals (beu.MapPosition)) {
                        IsMove = true;
                    }

                    // rotation
                    if (dicSaveBuild [beu.serial].Dir != beu.Direction) {
                        IsMove = true;
                    }

                    if (IsMove) {
                        RNet_BuildMove rNB = new RNet_BuildMove ();
                        rNB.Build_Index = 0;    // 因為 tableData.BuildID != playerData.BuildID，所以 4.1 沒用到
                        rNB.Dir = beu.Direction;
                        rNB.Serial = beu.serial;
                        rNB.X = beu.MapPosition.X;
                        rNB.Y = beu.MapPosition.Y;
                        BuildMoveS.Add (rNB);
                    }
                }
            }
        }

        // road
        RDBRoadS NewMapRoad = new RDBRoadS ();
        TerrainEditUnit teu;
        RBlockPos rBP;
        // Only visible, in-map road edit units count, so hidden previews add no bits.
        foreach (KeyValuePair<int, TerrainUnit> pair in Main.SceneManager.TerrainUnitList) {
            if ((pair.Value is TerrainEditUnit) == false) {
                continue;
            }

            teu = pair.Value as TerrainEditUnit;
            if (teu.Viewable == false) {
                continue;
            }
            if (!teu.IsInMap ()) {
                continue;
            }
            rBP = teu.getMapPosition ();
            NewMapRoad [rBP.X, rBP.Y] = 1;
        }

        rData.DeleteNum = (ushort)BuildDeleteS.Count;
        rData.BuildDeleteS = BuildDeleteS.ToArray ();
        rData.AddNum = (ushort)BuildAddS.Count;
        rData.BuildAddS = BuildAddS.ToArray ();
        rData.MoveNum = (ushort)BuildMoveS.Count;
        rData.BuildMoveS = BuildMoveS.ToArray ();
        rData.Road = NewMapRoad;

        // The start road at (11,0) must still be present after the edit.
        if (NewMapRoad [11, 0] != 1) {
            GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_ERROR_NOSTART);
            return;
        }

        // Compares the bit count of the new bitmap with the limit for the current DrogenLv.
        if (CheckRoadCanBuild (NewMapRoad) == false) {
            GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_ERROR_ROADCOUNT);
            return;
        }
        // CheckRoadConnet reruns CheckRoadConnect and fails on any in-map road left unconnected.
        if (CheckRoadConnet () == false) {
            GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_ERROR_ROADCONNECT);
            return;
        }
        // Rechecks every edit building and also requires at least one ID 103 and one ID 101.
        if (CheckBuildCanBuild () == false) {
            GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_ERROR_BUILD);
            return;
        }
        // SetCity turns the edit set into a full map; a null result is reported with a fixed
        // message.
        RDBMap SC = GlobalFunction.SetCity (rData);
        if (SC == null) {
            GlobalFunction.MessageBox ("玩家地圖資料錯誤", "地圖設置錯誤");
            return;
        }
        // Each nonzero code from CheckCityIsLegal maps to a fixed message; codes from 10 up, and
        // any unlisted code, all show BUILDMODE_ERROR_BUILD.
        int isLegalRtn = GlobalFunction.CheckCityIsLegal (SC);
        if (isLegalRtn != 0) {            
            string message = string.Empty;
            switch (isLegalRtn) {
                case 1:
                case 2:
                    message = "無此建築物";
                    break;
                case 3:
                    message = "不可有2個以上龍雕像";
                    break;
                case 4:
                    message = "不可有2個以上主堡";
                    break;
                case 5:
                    message = "無此建築物";
                    break;
                case 6:
                case 7:
                case 8:
                    message = "此建築物中無此部隊";
                    break;
                case 9:
                    message = "超過駐軍數量上限";
                    break;
                case 10:
                case 11:
                case 12:
                    message = CONSTSTRING.BUILDMODE_ERROR_BUILD;
                    break;
                case 13:
                    message = CONSTSTRING.BUILDMODE_ERROR_BUILD;
                    break;
                case 14:
                    message = CONSTSTRING.BUILDMODE_ERROR_BUILD;
                    break;
                case 15://建物加加相連偵測
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29://建物加加相連偵測
                case 30://道路未連接到城堡
                default:
                    message = CONSTSTRING.BUILDMODE_ERROR_BUILD;
                    break;
            }
            
            GlobalFunction.MessageBox ("玩家地圖資料錯誤", message);
            return;
        }
        // The recount must equal the running totals kept by the release handler and
        // RecycleBuilding; any mismatch stops the send.
        if ((FoodForTest != Cost_Food) || (StoneForTest != Cost_Stone)) {
            GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_ERROR_COST);
            return;
        }

        //消耗量判斷
        if ((FoodForTest > _Save_Food) || ((StoneForTest > _Save_Stone) && (kind == 1))) {
            
            // Food above the snapshot always stops the send, while stone above it stops the send
            // only for kind 1, so a kind 2 send from BuildByMoney passes with a stone shortfall.
            // While tutorial 99 runs and tech 26 is not opened, only a plain message is shown.
            // Otherwise the shortfall is stored and offered as a boost priced by
            // Get_LowCostForBuild, with BuildByMoney as the confirm callback.
            if ((!Main.SaveData.Tech_Tree.Opened (26)) && (Main.BeginerManager.BeginerCheck (99))) {
                GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_ERROR_NOTENOUGHRES);
            } else {
                // Example: needing 800 stone with 500 in the snapshot leaves a shortfall of 300.
                _Liabilities_Stone = StoneForTest - _Save_Stone;
                int MetalReount = Get_LowCostForBuild ();
                GlobalFunction.MessageBox (UI_MessageBox.BoostKind.BuildBuilding, CONSTSTRING.BUILDMODE_ERROR_NOTENOUGHRES, CONSTSTRING.BUILDMODE_ERROR_DIAMONDS, _Liabilities_Stone.ToString (), MetalReount.ToString (), BuildByMoney, null);
            }

            return;
        }
        // With no building change and an unchanged bitmap, nothing is sent: edit mode closes,
        // tutorial step 27 finishes, and SendMsg_005_013 is sent only when Plus_Gold is nonzero
        // and at most 3.
        if ((rData.DeleteNum == 0) && (rData.AddNum == 0) && (rData.MoveNum == 0) && // 沒編輯，因此數值為0
            (CheckRoadChagne (NewMapRoad) == false)) {                  // 沒編輯，因為路不互扣所以要另外判斷
            
            CloseBuildingMode ();
            
            if (Main.BeginerManager.BeginerCheck (27)) {
                Main.BeginerManager.BeginerFinish (27);
            }
            
            if ((Plus_Gold != 0) && (Plus_Gold <= 3)) {
                Main.NetManage.SendMsg_005_013 ();
            }
            return;
        }
        
        // kind is passed through unchanged; BuildByMoney resends with kind 2.
        Main.NetManage.SendMsg_005_007 (kind, ref rData);       // 編輯完成
        
        if (Main.BeginerManager.BeginerCheck (27)) {
            Main.BeginerManager.BeginerFinish (27);
        }
    }

    //計算可用的最低花費
    public int Get_LowCostForBuild ()
    {   
        // Diamond price for the stone shortfall stored by SendBuildResult.
        return Translate_MetalToMoney (_Liabilities_Stone);
    }

    /// <summary>
    /// 將金屬量轉換成鑽石數量
    /// </summary>
    /// <param name="metalNum">金屬Num.</param>
    /// <returns>鑽石數量.</returns>
    public int Translate_MetalToMoney (int metalNum)
    {
        // Prices metal as a share of the castle level's stone cap. The percentage is rounded up to
        // a whole number, multiplied by MetalFull and divided by 100 with integer division, and
        // the result is never below 1. Example: stonemax 10000 and 2500 metal give 25%, so with
        // MetalFull 400 the price is 400 * 25 / 100 = 100; 1 metal gives 0.01%, rounded up to 1,
        // so the price is 4.
        int count;

        var data = Main.TableManager.CurrentSaleResourceData;
        var castle = Main.TableManager.GetLevelData (Main.SaveData.CastleLv);
        var need100Percent = ((metalNum / (float)castle.stonemax) * 100);
        count = Math.Max (data.MetalFull * Mathf.CeilToInt (need100Percent) / 100, 1);

        return count;
    }

    /// <summary>
    /// 將食物量轉換成鑽石數量
    /// </summary>
    /// <param name="foodNum">食物Num.</param>
    /// <returns>鑽石數量.</returns>
    public int Translate_FoodToMoney (int foodNum)
    {
        // Same formula as Translate_MetalToMoney, using the castle's food cap and FoodFull.
        // Example: foodmax 4000 and 1000 food give 25%, so with FoodFull 200 the price is 50; 0
        // food still costs 1.
        int count;

        var data = Main.TableManager.CurrentSaleResourceData;
        var castle = Main.TableManager.GetLevelData (Main.SaveData.CastleLv);
        var need100Percent = ((foodNum / (float)castle.foodmax) * 100);
        count = Math.Max (data.FoodFull * Mathf.CeilToInt (need100Percent) / 100, 1);
        return count;
    }

    // 按下確認後會呼叫的function，在GlobalFunction中的messagebox建立時指定
    public void BuildByMoney ()
    {   
        // Confirm callback of the boost message box. It reads the price from the box's button
        // label, refuses when the label cannot be parsed or the price exceeds the gold snapshot,
        // then closes the box and resends with kind 2, which skips the stone shortfall test.
        int BoostCost = 0;

        //確認鑽石花費在合理範圍
        bool isSuccess = Int32.TryParse (Main.UIManager.UIMessageBox.Btn_Boost_Num.text, out BoostCost);
        if (!isSuccess) {
            Debug.LogError ("Int32.TryParse could not parse to an int.\n");
            return;
        }

        if (_Save_Gold < BoostCost) {
            GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.UI_HINT_UPGRADECLICK_006);
            return;
        }

        if (Main.UIManager.UIMessageBox != null) {
            Main.UIManager.UIMessageBox.Close ();
        }
        SendBuildResult (2);
    }

    /// <summary>
    /// True when any byte of the new bitmap differs from the saved one; a null bitmap counts as
    /// unchanged.
    /// </summary>
    private bool CheckRoadChagne (RDBRoadS NewRoad)
    {
        if (NewRoad == null) {
            return false;
        }
		
        for (int i = 0; i < NewRoad.Length; i++) {
            if (Main.SaveData.Map.RoadS [i] != NewRoad [i]) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts set bits in the new bitmap as CountRoadNumber does and fails when they exceed the
    /// road limit for SaveData.DrogenLv; a null bitmap fails.
    /// </summary>
    private bool CheckRoadCanBuild (RDBRoadS NewRoad)
    {
        if (NewRoad == null) {
            return false;
        }

        int RoadCount = 0;

        for (int i = 0; i < NewRoad.Length; i++) {
            if (NewRoad [i] != 0) {
                for (byte j = 0; j < 8; j++) {
                    if (GlobalFunction.GetBitsBoolean (NewRoad [i], j)) {
                        RoadCount++;
                    }
                }
            }
        }

        LevelData tData = Main.TableManager.GetLevelData (Main.SaveData.DrogenLv);

        if (RoadCount > tData.road) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Refreshes isConnected first, then fails on the first in-map road edit unit still
    /// unconnected. Unlike CheckRoadConnect it does not skip hidden units, so their earlier
    /// isConnected values also count.
    /// </summary>
    private bool CheckRoadConnet ()
    {
        CheckRoadConnect ();
        TerrainEditUnit teu;
        foreach (KeyValuePair<int, TerrainUnit> pair in Main.SceneManager.TerrainUnitList) {
            if ((pair.Value is TerrainEditUnit) == false) {
                continue;
            }
            teu = pair.Value as TerrainEditUnit;
            if (!teu.IsInMap ()) {
                continue;
            }
            if (teu.isConnected == false) {
                return false;
            }
        }
        return true;
    }
    
    /// <summary>
    /// Reruns doLegalCheck on every edit building and fails on the first illegal one, then requires
    /// at least one ID 103 and one ID 101 among them.
    /// </summary>
    private bool CheckBuildCanBuild ()
    {
        bool bHaveDragon = false;
        bool bHaveCastle = false;
        foreach (KeyValuePair<int, BattleUnit> pair in Main.SceneManager.DefancerList) {
            if (pair.Value is BuildEditUnit) {
                BuildEditUnit beu = pair.Value as BuildEditUnit;
                beu.doLegalCheck ();
                if (beu.isLegal == false) {
                    return false;
                }
                if (beu.Data.ID == 103) {
                    bHaveDragon = true;
                }
                if (beu.Data.ID == 101) {
                    bHaveCastle = true;
                }
            }
        }
        if (bHaveDragon == false) {
            return false;
        }
        if (bHaveCastle == false) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True while the current press has grabbed the selection, so drags move it and the release
    /// places it. Set on press, read by drag and release, and cleared by ClearMode.
    /// </summary>
    private bool isHitSelect = false;

    /// <summary>
    /// Single input handler for build mode, called with the hit collider, the event name and its
    /// argument. OnDrag moves a grabbed item, starts a new item dragged from the menu, or extends a
    /// road onto a marked neighbour. OnPress handles press-down, where it classifies the hit and
    /// grabs or redirects, and release, where it places and validates, or treats a short touch as a
    /// tap that selects or recycles. Several tutorial guards return false; every other path,
    /// including a caught exception, returns true.
    /// </summary>
    public bool BuildingEvent (GameObject ColliderGObj, string funcName, object obj)
    {
        try {
            // 新手教學：禁止點選其他地方 (顯示倒數/遮蔽的地方 皆不能點到)
            if (Main.BeginerManager.BeginerCheck(99) && (bool)BeginerManage.Instance.IsLock) {
                // While tutorial 99 holds the input lock, any touch the tutorial does not allow is
                // absorbed by returning true before any handling.
                if (BeginerManage.Instance.BeginerTouchCheck(EGameStatus.Build, new object[] { ColliderGObj, funcName, obj }) == false) {
                    return true;
                }
            }

            switch (funcName) {
                case "OnDrag":
                    Vector2 delta = (Vector2)obj;

                    // The target cell comes from the last raycast hit, not from delta.
                    RBlockPos rBP = GlobalFunction.GetDataBlockPosition (UICamera.lastHit.point);
                    roadLegelTalk.Active = false;

                    // Each drag step hides the building bubble through the bIsDragging setter.
                    bIsDragging = true;
                    // A grabbed item follows the pointer according to the current mode.
                    if (isHitSelect) {
                        if (IsRecycle == false) {
                            Main.UIManager.UIMode.ShowEditingModeUI (UI_Mode.EditingMode.Drag, false, false);
                        }
                        switch (BuildMode) {
                            case global::BuildingManager.SelectMode.Building:
                            case global::BuildingManager.SelectMode.NewBuilding:
                            case global::BuildingManager.SelectMode.RecycleBuilding:
                                BuildEditUnit beu = SelectItem as BuildEditUnit;
                                // rePosition applies SelectItemOffset so the cell under the finger
                                // keeps its place inside the footprint.
                                beu.rePosition (rBP, SelectItemOffset);
                                ShowTip (GlobalFunction.GetBuildViewPosition ((byte)beu.MapPosition.X, (byte)beu.MapPosition.Y, (byte)beu.TableData.BuildSize), beu.TableData.BuildSize);

                                // For SubObjKind 3, the first sub-object is shown only while
                                // troopInside[0] is nonzero.
                                if (beu.TableData.SubObjKind == 3)
                                    GlobalFunction.SetActiveCarefully (beu.RCSubObject [0].UIUnit.gameObject, beu.troopInside [0] != 0 ? true : false);

                                // While ID 103 is dragged, the restricted area is shown when its
                                // data position lies inside it and hidden otherwise.
                                if (beu.Data.ID == 103) {
                                    DrangonRestrictedAreaChk (new RBlockPos (beu.Data.X, beu.Data.Y));
                                }
                                // The first step away from SelectItemPrePos detaches the building:
                                // it is unlinked, its old cells at SelectItemPrePos are cleared,
                                // and the road tips for its size are shown. isBuildMove limits
                                // this to once per drag.
                                if ((beu.Data.X != SelectItemPrePos.X) || (beu.Data.Y != SelectItemPrePos.Y)) {
                                    if (!isBuildMove) {
                                        isBuildMove = true;
                                        beu.isDraging = true;
                                        beu.Direction = 4;
                                        RemoveBuildingFormBuildingMap (beu.UnitID, SelectItemPrePos, beu.TableData.BuildSize);
                                        ShowAvailableBuildingRoad (beu.TableData.BuildSize);
                                    }
                                }
                                break;
                            // Dragging a placed road: previews are hidden, and the start road
                            // refuses to move.
                            case global::BuildingManager.SelectMode.Road:
                                SetHighLightLinkRoad (false);
                                TerrainEditUnit teu = SelectItem as TerrainEditUnit;
                                if ((teu is TerrainEditUnit) == false) {
                                    break;
                                }
                                RBlockPos rB = teu.getMapPosition ();
                                // The start-road message box is shown once; while it is already
                                // open with that text, further drag steps do nothing.
                                if ((SelectItemPrePos.X == 11) && (SelectItemPrePos.Y == 0)) {
                                    if ((Main.UIManager.UIMessageBox != null) &&
                                        (Main.UIManager.UIMessageBox.Opened) &&
                                        (Main.UIManager.UIMessageBox.Lbl_Message.text.Equals (CONSTSTRING.BUILDMODE_REFUSE_MOVE_START_ROAD))) {
                                        break;
                                    }
                                    GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_REFUSE_MOVE_START_ROAD);
                                } else {
                                    // On the first step off its cell, the road is detached once: a
                                    // building whose ID is on that cell is reset, the old road bit
                                    // is cleared and connections are refreshed, so the rest of the
                                    // drag runs on a map without this road.
                                    if ((teu.getMapPosition ().Equals (SelectItemPrePos) == false) && (isRoadMove == false)) {
                                        isRoadMove = true;
                                        teu.isDraging = true;
                                        if (Main.SceneManager.RoutingTable [SelectItemPrePos.X, SelectItemPrePos.Y].BlockBuildID != 0) {
                                            BuildEditUnit beu2 = Main.SceneManager.GetBattleUnit (Main.SceneManager.RoutingTable [SelectItemPrePos.X, SelectItemPrePos.Y].BlockBuildID) as BuildEditUnit;
                                            RemoveBuildingFormBuildingMap (beu2.UnitID, beu2.MapPosition, beu2.TableData.BuildSize);
                                            beu2.Direction = 4;
                                            AddBuildingToBuildingMap (beu2);
                                            Main.SceneManager.Map.SetRoad (SelectItemPrePos.X, SelectItemPrePos.Y, 0);
                                            beu2.doLegalCheck ();
                                            RoadTextureCheck (teu);
                                        }
                                        Main.SceneManager.Map.SetRoad (SelectItemPrePos.X, SelectItemPrePos.Y, 0);
                                        CheckRoadConnect ();
                                    }
                                    teu.rePosition (rBP);
                                }
                                break;
                            // A new road from the menu just follows the pointer; its placement is
                            // decided on release.
                            case global::BuildingManager.SelectMode.NewRoad:
                                TerrainEditUnit nteu = SelectItem as TerrainEditUnit;
                                nteu.rePosition (rBP);
                                nteu.isDraging = true;
                                break;
                            // A road-standing building with neighbour previews moves like a
                            // building and also hides the previews once it leaves its cell.
                            case global::BuildingManager.SelectMode.BuildingAndLinkRoad:
                                BuildEditUnit beu3 = SelectItem as BuildEditUnit;
                                beu3.rePosition (rBP, this.SelectItemOffset);
                                ShowTip (GlobalFunction.GetBuildViewPosition (beu3.MapPosition.X, beu3.MapPosition.Y, beu3.TableData.BuildSize), beu3.TableData.BuildSize);

                                if (beu3.TableData.SubObjKind == 3)
                                    GlobalFunction.SetActiveCarefully (beu3.RCSubObject [0].UIUnit.gameObject, beu3.troopInside [0] != 0 ? true : false);
                                if ((beu3.Data.X != SelectItemPrePos.X) || (beu3.Data.Y != SelectItemPrePos.Y)) {
                                    
                                    if (beu3.Data.ID == 103) {
                                        DrangonRestrictedAreaChk (new RBlockPos (beu3.Data.X, beu3.Data.Y));
                                    }
                                    
                                    if (!isBuildMove) {
                                        isBuildMove = true;
                                        beu3.isDraging = true;
                                        beu3.Direction = 4;
                                        RemoveBuildingFormBuildingMap (beu3.UnitID, SelectItemPrePos, beu3.TableData.BuildSize);
                                        ShowAvailableBuildingRoad (beu3.TableData.BuildSize);
                                        SetHighLightLinkRoad (false);
                                    }
                                }
                                break;
                                
                        }
                        // The camera follows the drag, except for items still coming from the menu
                        // and in LinkRoad mode.
                        switch (BuildMode) {
                            // 不移動點擊的position
                            case global::BuildingManager.SelectMode.NewBuilding:
                            case global::BuildingManager.SelectMode.NewRoad:
                            case global::BuildingManager.SelectMode.LinkRoad:
                                break;
                            default:
                                Main.PD_Mgr.BuildingCameraMoveWhenDragOver ();
                                break;
                        }
                    } else {
                        // With nothing grabbed, the drag may bring an item from the menu or pan
                        // the camera.
                        switch (BuildMode) {
                            case global::BuildingManager.SelectMode.Menu:
                                // A menu item dragged onto the ground creates the item it stands
                                // for at that cell.
                                if (UICamera.lastHit.collider.gameObject.name.Equals ("Ground")) {
                                    int Tag = ColliderGObj.GetComponent<UIButtonDelegate> ().Tag;
                                    DataInfo tData;

                                    // During tutorial 99, step 25 allows only tag 107 to be
                                    // dragged out and step 26 allows none.
                                    if (Main.BeginerManager.BeginerCheck(99)) {
                                        // 新手教學：僅能點 增建
                                        if (Main.BeginerManager.CheckStepTurn(25)) {
                                            if (Tag != 107) {
                                                return false;
                                            }
                                        }

                                        if (Main.BeginerManager.CheckStepTurn(26)) {
                                            return false;
                                        }
                                    }

                                    byte BuildID = 0;
                                    // Tags from 2001 up are matched against UnitIDs in RecycleList
                                    // to find the recycled building's table ID; lower tags are
                                    // table IDs themselves. If no recycled unit matches, BuildID
                                    // stays 0.
                                    if (Tag >= 2001) {
                                        //recycle
                                        foreach (BuildEditUnit tmep in RecycleList) {
                                            if (tmep.UnitID == Tag) {
                                                BuildID = tmep.TableData.ID;
                                                break;
                                            }
                                        }
                                        tData = Main.TableManager.GetDataInfo (BuildID);

                                    } else {
                                        tData = Main.TableManager.GetDataInfo ((byte)Tag);
                                    }
                                    // Items of army type 12 are roads; everything else is a
                                    // building.
                                    if (tData.ArmyType == 12) {
                                        //create road
                                        if (Main.BeginerManager.BeginerCheck(99) && Main.BeginerManager.BeginerCheck(26)) {
                                            return true;
                                        }
                                        // Reaching the limit shows a message; an occupied or
                                        // off-grid cell is ignored silently.
                                        if (_RoadCount >= _MaxRoad) {
                                            GlobalFunction.MessageBox (CONSTSTRING.BUILDMODE_TITLE, CONSTSTRING.BUILDMODE_ERROR_ROADCOUNT);
                                            return true;
                                        }

                                        if (!CheckCanAddNewRoad (rBP.X, rBP.Y)) {
                                            return true;
                                        }

                                        // The new road is selected in NewRoad mode with a zero
                                        // previous position; it is not yet counted or written into
                                        // the bitmap.
                                        TerrainEditUnit teu_t = Main.SceneManager.AddRoadEditUnit (rBP.X, rBP.Y);

                                        if (teu_t != null) {
                                            SelectItem = teu_t;
                                            SelectItemPrePos = RBlockPos.Zero;
                                            SelectItemOffset = RBlockPos.Zero;
                                            teu_t.isHightLight = true;
                                            BuildMode = global::BuildingManager.SelectMode.NewRoad;
                                            isHitSelect = true;
                                        }
                                    } else {
                                        //create building
                                        BuildEditUnit beu_t = null;
                                        
                                        // A recycled building is shown again and grabbed in
                                        // RecycleBuilding mode; it stays in RecycleList until a
                                        // successful release.
                                        if (Tag >= 2001) {
                                            foreach (BuildEditUnit tmep in RecycleList) {
                                                if (tmep.UnitID == Tag) {
                                                    if (tmep.TableData.SubObjKind == 3)
                                                        GlobalFunction.SetActiveCarefully (tmep.RCSubObject [0].UIUnit.gameObject, tmep.troopInside [0] != 0 ? true : false);
                                                    beu_t = tmep;
                                                    tmep.Viewable = true;
                                                    SelectItem = beu_t;
                                                    SelectItemPrePos = RBlockPos.Zero;
                                                    SelectItemOffset = RBlockPos.Zero;
                                                    beu_t.isHightLight = true;
                                                    BuildMode = global::BuildingManager.SelectMode.RecycleBuilding;
                                                    isHitSelect = true;
                                                    break;
                                                }
                                            }
                                        } else {
                                            // A new building starts with direction 4 and is
                                            // grabbed in NewBuilding mode; its cost is charged
                                            // only on a successful release.
                                            beu_t = Main.SceneManager.AddBuildEditUnit ((byte)Tag, rBP.X, rBP.Y, 1, 0, 4, false, 0);
                                            if (beu_t != null) {
                                                SelectItem = beu_t;
                                                SelectItemPrePos = RBlockPos.Zero;
                                                SelectItemOffset = RBlockPos.Zero;
                                                beu_t.isHightLight = true;
                                                BuildMode = global::BuildingManager.SelectMode.NewBuilding;
                                                isHitSelect = true;
                                            } else {
                                                Debug.LogError ("Can't Create Building ID:" + Tag.ToString ());
                                            }
                                        }
                                    }
                                }
                                break;
                            case global::BuildingManager.SelectMode.Other:
                                break;
                            default:
                                Main.PD_Mgr.MainCameraMove ();
                                break;
                        }

                        // Dragging from a selected road in LinkRoad mode adds a road when the
                        // pointer reaches a marked neighbour.
                        if (SelectItem is TerrainEditUnit) {
                            switch (BuildMode) {
                                case global::BuildingManager.SelectMode.LinkRoad:

                                    global::BuildingManager.MouseHitMode mouseMode = global::BuildingManager.MouseHitMode.Other;
                                    BuildEditUnit beu = null;
                                    TerrainEditUnit teu = null;
                                    RBlockPos rBP_t = new RBlockPos (0, 0);
                                    // If the hit is not the ground, rBP_t stays (0,0).
                                    if (UICamera.lastHit.collider.gameObject.name.Equals ("Ground")) {
                                        mouseMode = global::BuildingManager.MouseHitMode.Ground;
                                        rBP_t = GlobalFunction.GetDataBlockPosition (UICamera.lastHit.point);
                                    }
                                    teu = SelectItem as TerrainEditUnit;
                                    // A pointer over the selected road or a building adds nothing.
                                    // Otherwise the cell itself, then its -X, +X, +Y and -Y
                                    // neighbours, are tried in that order for a marked preview, so
                                    // a pointer one cell off still hits.
                                    if (!teu.getMapPosition ().Equals (rBP_t)) {
                                        beu = Main.SceneManager.GetBuildingObject_IllegalFirst (rBP_t);
                                        if (beu == null) {
                                            teu = Main.SceneManager.GetRoadObject (rBP_t) as TerrainEditUnit;
                                            if (teu != null) {
                                                if (MarkRoads.IndexOf (teu) >= 0) {
                                                    isHitSelect = true;
                                                    mouseMode = global::BuildingManager.MouseHitMode.MarkedRoad;
                                                }
                                            }
                                            RBlockPos rBP_t_change = new RBlockPos ();
                                            if (mouseMode != global::BuildingManager.MouseHitMode.MarkedRoad) {
                                                rBP_t_change = rBP_t;
                                                rBP_t_change.X = GlobalFunction.Int_To_Byte (rBP_t_change.X - 1);
                                                teu = Main.SceneManager.GetRoadObject (rBP_t_change) as TerrainEditUnit;
                                                if (teu != null) {
                                                    if (MarkRoads.IndexOf (teu) >= 0) {
                                                        isHitSelect = true;
                                                        mouseMode = global::BuildingManager.MouseHitMode.MarkedRoad;
                                                        rBP_t = rBP_t_change;
                                                    }
                                                }
                                            }
                                            if (mouseMode != global::BuildingManager.MouseHitMode.MarkedRoad) {
                                                rBP_t_change = rBP_t;
                                                rBP_t_change.X = GlobalFunction.Int_To_Byte (rBP_t_change.X + 1);
                                                teu = Main.SceneManager.GetRoadObject (rBP_t_change) as TerrainEditUnit;
                                                if (teu != null) {
                                                    if (MarkRoads.IndexOf (teu) >= 0) {
                                                        isHitSelect = true;
                                                        mouseMode = global::BuildingManager.MouseHitMode.MarkedRoad;
                                                        rBP_t = rBP_t_change;
                                                    }
                                                }
                                            }
                                            if (mouseMode != global::BuildingManager.MouseHitMode.MarkedRoad) {
                                                rBP_t_change = rBP_t;
                                                rBP_t_change.Y = GlobalFunction.Int_To_Byte (rBP_t_change.Y + 1);
                                                teu = Main.SceneManager.GetRoadObject (rBP_t_change) as TerrainEditUnit;
                                                if (teu != null) {
                                                    if (MarkRoads.IndexOf (teu) >= 0) {
                                                        isHitSelect = true;
                                                        mouseMode = global::BuildingManager.MouseHitMode.MarkedRoad;
                                                        rBP_t = rBP_t_change;
                                                    }
                                                }
                                            }
                                            if (mouseMode != global::BuildingManager.MouseHitMode.MarkedRoad) {
                                                rBP_t_change = rBP_t;
                                                rBP_t_change.Y = GlobalFunction.Int_To_Byte (rBP_t_change.Y - 1);
                                                teu = Main.SceneManager.GetRoadObject (rBP_t_change) as TerrainEditUnit;
                                                if (teu != null) {
                                                    if (MarkRoads.IndexOf (teu) >= 0) {
                                                        isHitSelect = true;
                                                        mouseMode = global::BuildingManager.MouseHitMode.MarkedRoad;
                                                        rBP_t = rBP_t_change;
                                                    }
                                                }
                                            }

                                        }
                                    }

                                    // Follows the same steps as a LinkRoad release on a marked
                                    // cell: count, create, write the bit, reconnect, select in
                                    // Road mode and offer the next neighbours.
                                    if (mouseMode == global::BuildingManager.MouseHitMode.MarkedRoad) {
                                        if (CheckCanAddNewRoad (rBP_t.X, rBP_t.Y)) {
                                            ClearSelect ();

                                            _RoadCount++;
                                            teu = Main.SceneManager.AddRoadEditUnit (rBP_t.X, rBP_t.Y);
                                            teu.ChkAbleOnGround ();
                                            Main.SceneManager.Map.SetRoad (rBP_t.X, rBP_t.Y, 1);
                                            CheckRoadConnect ();
                                            SelectItemPrePos = rBP_t;
                                            BuildMode = global::BuildingManager.SelectMode.Road;
                                            teu.isHightLight = true;
                                            teu.doLegalCheck ();
                                            Main.UIManager.UIHint.HintRoad (teu.UnitID);
                                            isRoadMove = false;
                                            // SelectItem is assigned after AutoLinkBuilding,
                                            // because a successful link ends in ClearMode, which
                                            // would drop a selection made before it.
                                            AutoLinkBuilding (teu);
                                            SelectItem = teu;
                                            CheckAvailableRoadSpot (rBP_t);
                                            if (AvailableBuildingSpot.Count > 0) {
                                                SetHighLightLinkRoad (true);
                                                BuildMode = global::BuildingManager.SelectMode.LinkRoad;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                // obj is true on press-down and false on release. The hit is classified first,
                // then handled for the matching phase.
                case "OnPress":
                    global::BuildingManager.MouseHitMode mouseMode_1 = global::BuildingManager.MouseHitMode.Other;
                    BuildEditUnit beu_p = null;
                    TerrainEditUnit teu_p = null;
                    RBlockPos rBP_p = new RBlockPos (0, 0);
                    bool isPress = (bool)obj;

                    // Ground hits: Other mode resets to None, and the touched cell is resolved.
                    if (UICamera.lastHit.collider.gameObject.name.Equals ("Ground")) {
                        if (this.BuildMode == BuildingManager.SelectMode.Other) {
                            BuildMode = global::BuildingManager.SelectMode.None;
                        }
                        
                        mouseMode_1 = global::BuildingManager.MouseHitMode.Ground;
                        rBP_p = GlobalFunction.GetDataBlockPosition (UICamera.lastHit.point);
                        
                        // 新手教學：強制點擊偵測 (點中央4格的建築)
                        if (isPress) {
                            // During tutorial 99 step 25, only presses on cell (9,3) are accepted.
                            if ((Main.BeginerManager.BeginerCheck(99)) && 
                                (Main.BeginerManager.CheckStepTurn(25))) {
                                if ((rBP_p.X != 9) || (rBP_p.Y != 3)) {
                                    return false;
                                }
                            }
                        }
                        // During tutorial 99 step 27, every ground press is absorbed.
                        if ((isPress) && 
                            (Main.BeginerManager.BeginerCheck(99)) && 
                            (Main.BeginerManager.CheckStepTurn(27))) {
                            return false;
                        }

                        bool mouseMode_gone = false;
                        // The current selection wins: a press inside the selected building's
                        // footprint or on the selected road is classified as selected before other
                        // units are searched.
                        if (SelectItem is BuildEditUnit) {

                            // During step 26, DoBeginnerStep26 handles the press itself, and any
                            // press it handles ends here.
                            if (Main.BeginerManager.BeginerCheck(99)) {
                                // 將選到的物件 移到選到道路上
                                if (DoBeginnerStep26(rBP_p)) {
                                    return false;
                                }
                            }
                            
                            beu_p = (this.SelectItem as BuildEditUnit);
                            if (beu_p.isPointed (rBP_p)) {
                                mouseMode_1 = global::BuildingManager.MouseHitMode.SelectedBuilding;
                                mouseMode_gone = true;
                            }
                        } else if (SelectItem is TerrainEditUnit) {
                            teu_p = (this.SelectItem as TerrainEditUnit);
                            if (teu_p.getMapPosition ().Equals (rBP_p)) {
                                mouseMode_1 = global::BuildingManager.MouseHitMode.SelectedRoad;
                                mouseMode_gone = true;
                            }
                        }
                        // Otherwise buildings are looked up first, preferring illegal ones, then
                        // roads; a road listed in MarkRoads is classified as MarkedRoad and
                        // grabbed at once.
                        if (!mouseMode_gone) {
                            beu_p = Main.SceneManager.GetBuildingObject_IllegalFirst (rBP_p);
                            if (beu_p != null) {
                                mouseMode_1 = global::BuildingManager.MouseHitMode.Building;
                                if (SelectItem is BuildEditUnit && beu_p == (BuildEditUnit)SelectItem) {
                                    mouseMode_1 = global::BuildingManager.MouseHitMode.SelectedBuilding;
                                }
                            } else {
                                teu_p = Main.SceneManager.GetRoadObject (rBP_p) as TerrainEditUnit;
                                if (teu_p != null) {
                                    mouseMode_1 = global::BuildingManager.MouseHitMode.Road;
                                    if (SelectItem is TerrainEditUnit && teu_p == (TerrainEditUnit)SelectItem) {
                                        mouseMode_1 = global::BuildingManager.MouseHitMode.SelectedRoad;
                                    } else if (MarkRoads.IndexOf (teu_p) >= 0) {
                                        isHitSelect = true;
                                        mouseMode_1 = global::BuildingManager.MouseHitMode.MarkedRoad;
                                    }
                                }
                            }
                        }
                    } else if (UICamera.lastHit.collider.gameObject.name.StartsWith ("ListItem_")) {
                        // Menu items count as Other in menu styles 4 and 13.
                        if ((UI_MenuList.Style == 4) || (UI_MenuList.Style == 13)) {
                            mouseMode_1 = global::BuildingManager.MouseHitMode.Other;
                        } else {
                            if ((Main.BeginerManager.BeginerCheck(99)) && (Main.BeginerManager.CheckStepTurn(27))) {
                                return false;
                            }

                            //點擊狀態
                            mouseMode_1 = global::BuildingManager.MouseHitMode.Menu;
                        }
                        // For menu and other hits, isHitSelect ends false on press and true on
                        // release.
                        isHitSelect = !isPress;
                    } else {
                        mouseMode_1 = global::BuildingManager.MouseHitMode.Other;
                        isHitSelect = !isPress;
                    }
                    // Press-down records the touch for tap detection, resets the move flags, stops
                    // the camera and hides the building bubble.
                    if (isPress) {
                        TouchPos = UICamera.lastTouchPosition;
                        TouchTime = Time.time;
                        isBuildMove = false;
                        isRoadMove = false;
                        Main.PD_Mgr.McStopChk ();
                        if ((LastBuWithRenderTalk != null) && (LastBuWithRenderTalk.TalkObject != null)) {
                            LastBuWithRenderTalk.TalkObject.Active = false;
                        }
                        // A press on the menu puts any selection back, leaves recycle mode and
                        // enters Menu mode; a press elsewhere off the ground puts the selection
                        // back and enters Other mode.
                        switch (mouseMode_1) {
                            case global::BuildingManager.MouseHitMode.Menu:
                                SwichRecycelMode (false);
                                ReturnSelect ();
                                ClearSelect ();
                                BuildMode = global::BuildingManager.SelectMode.Menu;
                                isHitSelect = false;
                                Main.UIManager.CloseGameUI (4);
                                if (Main.UIManager.UIEndBuilding != null) {
                                    Main.UIManager.UIEndBuilding.Show_Cancel_Build_Button (true);
                                }
                                return true;
                            case global::BuildingManager.MouseHitMode.Other:
                                ReturnSelect ();
                                ClearSelect ();
                                BuildMode = global::BuildingManager.SelectMode.Other;
                                isHitSelect = false;
                                return true;
                            // On a ground press, whether the item is grabbed depends on the
                            // current mode.
                            default:
                                isHitSelect = false;
                                roadLegelTalk.Active = false;
                                switch (BuildMode) {
                                    case global::BuildingManager.SelectMode.Menu:
                                        break;
                                    case global::BuildingManager.SelectMode.Building:
                                        // Building mode grabs only when the selected building is
                                        // pressed, and records where in the footprint it was
                                        // pressed. Example: a building at (5,5) pressed at (6,7)
                                        // gives offset (1,2).
                                        isHitSelect = (mouseMode_1 == global::BuildingManager.MouseHitMode.SelectedBuilding);
                                        if (isHitSelect) {
                                            SetHighLightAtkGround (false);
                                            beu_p = (this.SelectItem as BuildEditUnit);
                                            RBlockPos PPos = beu_p.MapPosition;
                                            SelectItemOffset = new RBlockPos (rBP_p.X - PPos.X, rBP_p.Y - PPos.Y);
                                            HideTip ();
                                        } else {
                                            Main.UIManager.CloseGameUI (4);
                                        }
                                        break;
                                    // In BuildingRedirect, a marked road sets the building's side
                                    // toward it if the placement still holds, rewrites its cells
                                    // and ends tutorial step 26. Pressing the building itself
                                    // grabs it, and anything else just leaves redirect. All three
                                    // outcomes return to Building mode.
                                    case global::BuildingManager.SelectMode.BuildingRedirect:
                                        if (mouseMode_1 == global::BuildingManager.MouseHitMode.MarkedRoad) {
                                            beu_p = (this.SelectItem as BuildEditUnit);
                                            if (isAbleToAddBuildingMap (beu_p)) {
                                                beu_p.Direction = GetDirection (beu_p.MapPosition, beu_p.TableData.BuildSize, teu_p.getMapPosition ());
                                                RemoveBuildingFormBuildingMap (beu_p.UnitID, beu_p.MapPosition, beu_p.TableData.BuildSize);
                                                AddBuildingToBuildingMap (beu_p);
                                                RoadTextureCheck ();
                                                SelectItemPrePos = beu_p.MapPosition;
                                                SetHighLightGround (false);
                                                SetHighLightAtkGround (false);
                                                if (Main.BeginerManager.BeginerCheck(99)) {
                                                    if (Main.BeginerManager.BeginerCheck(26)) {
                                                        Main.BeginerManager.BeginerFinish(26);
                                                    }
                                                    if (Main.BeginerManager.BeginerCheck(36)) {
                                                        Main.BeginerManager.BeginerDo(36, false);
                                                    }
                                                }
                                            }
                                            
                                            BuildMode = global::BuildingManager.SelectMode.Building;
                                            isHitSelect = false;
                                        } else if (mouseMode_1 == global::BuildingManager.MouseHitMode.SelectedBuilding) {
                                            SetHighLightGround (false);
                                            SetHighLightAtkGround (false);
                                            BuildMode = global::BuildingManager.SelectMode.Building;
                                            isHitSelect = true;
                                            beu_p = (this.SelectItem as BuildEditUnit);
                                            SelectItemPrePos = beu_p.MapPosition;
                                            SelectItemOffset = new RBlockPos (rBP_p.X - SelectItemPrePos.X, rBP_p.Y - SelectItemPrePos.Y);
                                        } else {
                                            SetHighLightGround (false);
                                            SetHighLightAtkGround (false);
                                            BuildMode = global::BuildingManager.SelectMode.Building;
                                            isHitSelect = false;
                                        }
                                        break;
                                    // Road mode grabs only the selected road.
                                    case global::BuildingManager.SelectMode.Road:
                                        isHitSelect = (mouseMode_1 == global::BuildingManager.MouseHitMode.SelectedRoad);
                                        break;
                                    // In LinkRoad mode, a marked preview is grabbed so the release
                                    // adds a road there, while the selected road is grabbed for
                                    // moving and the mode switches to Road.
                                    case global::BuildingManager.SelectMode.LinkRoad:
                                        if (mouseMode_1 == global::BuildingManager.MouseHitMode.MarkedRoad) {
                                            isHitSelect = true;
                                        } else if (mouseMode_1 == global::BuildingManager.MouseHitMode.SelectedRoad) {
                                            isHitSelect = true;
                                            BuildMode = global::BuildingManager.SelectMode.Road;
                                        }
                                        break;
                                    // BuildingAndLinkRoad grabs on any ground press; the release
                                    // decides what was hit.
                                    case global::BuildingManager.SelectMode.BuildingAndLinkRoad:
                                        isHitSelect = true;
                                        break;
                                }
                                // A building that was hit but not grabbed gets ZAxisUp and its tip
                                // arrows when illegal.
                                if (!isHitSelect && beu_p != null) {
                                    if (!beu_p.isLegal) {
                                        beu_p.ZAxisUp ();
                                        ShowTip (GlobalFunction.GetBuildViewPosition ((byte)beu_p.MapPosition.X, (byte)beu_p.MapPosition.Y, (byte)beu_p.TableData.BuildSize), beu_p.TableData.BuildSize);
                                    } else {
                                        HideTip ();
                                    }
                                    Main.UIManager.CloseGameUI (4);
                                }
                                // Hits on anything but a building hide the tips and show the
                                // cancel button; building hits show that building's hint.
                                if ((Main.UIManager.UIEndBuilding != null) && 
                                    ((mouseMode_1 != global::BuildingManager.MouseHitMode.Building) && 
                                     (mouseMode_1 != global::BuildingManager.MouseHitMode.SelectedBuilding))) {
                                    HideTip ();
                                    Main.UIManager.UIEndBuilding.Show_Cancel_Build_Button (true);
                                }
                                if ((beu_p != null) && 
                                    ((mouseMode_1 == global::BuildingManager.MouseHitMode.Building) || 
                                     (mouseMode_1 == global::BuildingManager.MouseHitMode.SelectedBuilding))) {
                                    Main.UIManager.UIHint.HintBuilding (beu_p.UnitID);
                                }
                                break;
                        }
                    } else {
                        // On release, road tips from a building drag are cleared and camera
                        // inertia is reset.
                        CheckAvailableBuildingRoad ();
                        Main.PD_Mgr.McIT_Init ();
                        // A grabbed item is placed according to the mode, after roads are
                        // reconnected.
                        if (isHitSelect) {
                            CheckRoadConnect ();
                            switch (BuildMode) {
                                // Building drop: released over the menu or elsewhere off the
                                // ground, the building goes back. Otherwise, if the release
                                // placement holds, its old cells at SelectItemPrePos are cleared
                                // and rewritten at the new corner, and an off-road building tries
                                // AutoLinkRoad or offers its sides in BuildingRedirect. A failed
                                // placement shows the tips and leaves the building where it was
                                // dropped.
                                case global::BuildingManager.SelectMode.Building:
                                    if ((mouseMode_1 == global::BuildingManager.MouseHitMode.Menu) || (mouseMode_1 == global::BuildingManager.MouseHitMode.Other)) {
                                        ReturnSelect ();
                                        ClearSelect ();
                                        BuildMode = global::BuildingManager.SelectMode.None;
                                        isHitSelect = false;
                                        return true;
                                    }
                                    if (isAbleToAddBuildingMap (beu_p, true, false) == true) {
                                        if (isBuildMove) {
                                            beu_p.ChkAbleOnGround ();
                                        }
                                        RemoveBuildingFormBuildingMap (beu_p.UnitID, SelectItemPrePos, beu_p.TableData.BuildSize);
                                        AddBuildingToBuildingMap (beu_p);
                                        RoadTextureCheck ();
                                        SelectItemPrePos = beu_p.MapPosition;
                                        // Only off-road buildings (BuildPos 1) look for a side.
                                        // When AutoLinkRoad links one, it also runs ClearMode, so
                                        // redirect is offered only when it did not link.
                                        if (beu_p.TableData.BuildPos == 1) {
                                            CheckAvailableBuildingSpot (beu_p.MapPosition, beu_p.TableData.BuildSize, beu_p.UnitID);
                                            if ((AvailableBuildingSpot.Count > 0) && (!AutoLinkRoad (beu_p))) {
                                                SetHighLightGround (true);
                                                BuildMode = global::BuildingManager.SelectMode.BuildingRedirect;
                                                
                                                if ((Main.BeginerManager.BeginerCheck(99)) &&
                                                    (Main.BeginerManager.BeginerCheck(26))) {
                                                    Main.BeginerManager.BeginerDo(26, false, AvailableBuildingSpot[0].X, AvailableBuildingSpot[0].Y);
                                                }
                                            }
                                        }
                                        // The attack range is refreshed after the side work, since
                                        // type 19 reads AvailableBuildingSpot.
                                        EazyCheckAvailableBuilding_AtkDis_Spot (beu_p);
                                        if (AvailableBuilding_AtkdisSpot.Count > 0) {
                                            SetHighLightAtkGround (true);
                                        }
                                        if (!beu_p.isLegal) {
                                            ShowTip (GlobalFunction.GetBuildViewPosition ((byte)beu_p.MapPosition.X, (byte)beu_p.MapPosition.Y, (byte)beu_p.TableData.BuildSize), beu_p.TableData.BuildSize);
                                        } else {
                                            HideTip ();
                                        }
                                    } else {
                                        RoadTextureCheck ();
                                        if (beu_p != null) {
                                            ShowTip (GlobalFunction.GetBuildViewPosition ((byte)beu_p.MapPosition.X, (byte)beu_p.MapPosition.Y, (byte)beu_p.TableData.BuildSize), beu_p.TableData.BuildSize);
                                            beu_p.doLegalCheck ();
                                        }
                                    }
                                    // ID 103 on a cell without road hides the area markers, and
                                    // inside the area its tips are hidden.
                                    if (beu_p != null) {
                                        if (beu_p.Data.ID == 103) {
                                            if (Main.SceneManager.Map.RoadS[beu_p.MapPosition.X, beu_p.MapPosition.Y] == 0) {
                                                Main.BuildingManager.SwitchDRA(false);
                                            }
                                            
                                            if (DrangonRestrictedPosChk(beu_p.MapPosition)) {
                                                HideTip();
                                            }
                                        }
                                        Main.UIManager.UIHint.HintBuilding (beu_p.UnitID);
                                    }
                                    if (IsRecycle == false) {
                                        Main.UIManager.UIMode.ShowEditingModeUI (UI_Mode.EditingMode.Normal, false, false);
                                    }
                                    break;
                                // NewBuilding drop: during tutorial 99 step 25 it must land at
                                // (9,3), or the new unit is removed and false is returned. A
                                // release off the building removes it. A valid placement, tested
                                // with ignoreRoad, keeps it, switches to Building mode and charges
                                // its discounted stone and food through the cost setters;
                                // otherwise the unit is removed.
                                case global::BuildingManager.SelectMode.NewBuilding:
                                    Debug.Log ("Mode " + mouseMode_1.ToString ());
                                    if ((Main.BeginerManager.BeginerCheck(99)) && 
                                        (Main.BeginerManager.BeginerCheck(25)) &&
                                        (beu_p != null)) {
                                        if ((beu_p.MapPosition.X != 9) || (beu_p.MapPosition.Y != 3)) {
                                            beu_p = (this.SelectItem as BuildEditUnit);
                                            this.ClearMode ();
                                            mouseMode_1 = global::BuildingManager.MouseHitMode.SelectedBuilding;
                                            // 增建物件 被刪除
                                            Main.SceneManager.RemoveNPCUnit(beu_p.UnitID);
                                            return false;
                                        }
                                        Main.BeginerManager.BeginerFinish(25);
                                        Main.BeginerManager.Ghost = null;
                                    }
                                    if (mouseMode_1 != global::BuildingManager.MouseHitMode.SelectedBuilding) {
                                        beu_p = (this.SelectItem as BuildEditUnit);
                                        this.ClearMode ();
                                        Main.SceneManager.RemoveNPCUnit(beu_p.UnitID);
                                    } else if (isAbleToAddBuildingMap (beu_p, true, true) == true) {
                                        beu_p.ChkAbleOnGround ();
                                        BuildMode = global::BuildingManager.SelectMode.Building;
                                        AddBuildingToBuildingMap (beu_p);
                                        RoadTextureCheck ();
                                        SelectItemPrePos = beu_p.MapPosition;
                                        // Same discount rule as RecycleBuilding, so placing and
                                        // then recycling the same building leaves Cost_Stone
                                        // unchanged.
                                        int needStone = beu_p.TableData.Build_NeedStone;
                                        ushort Discount_mill;
                                        if (GlobalFunction.CheckHaveEvent (3, out Discount_mill)) {
                                            needStone = (int)Math.Ceiling (needStone * Main.Event_Info [3].Discount [Discount_mill]);
                                        }
                                        Cost_Stone += needStone;
                                        Cost_Food = Cost_Food + beu_p.TableData.Build_NeedFood;
                                        // If SetShowLight reports false, the main UI is refreshed
                                        // instead.
                                        if (!GlobalFunction.SetShowLight(beu_p, null))
                                            GlobalFunction.ReFreshMainUI(false);
                                        if (beu_p.TableData.BuildPos == 1) {
                                            CheckAvailableBuildingSpot (beu_p.MapPosition, beu_p.TableData.BuildSize, beu_p.UnitID);
                                            if ((AvailableBuildingSpot.Count > 0) && (!AutoLinkRoad (beu_p))) {
                                                SetHighLightGround (true);
                                                BuildMode = global::BuildingManager.SelectMode.BuildingRedirect;
                                                if ((Main.BeginerManager.BeginerCheck(99)) &&
                                                    (Main.BeginerManager.BeginerCheck(26))) {
                                                    Main.BeginerManager.BeginerDo(26, false, AvailableBuildingSpot[0].X, AvailableBuildingSpot[0].Y);
                                                }
                                            }
                                        }
                                        EazyCheckAvailableBuilding_AtkDis_Spot (beu_p);
                                        if (AvailableBuilding_AtkdisSpot.Count > 0) {
                                            SetHighLightAtkGround (true);
                                        }
                                        if (!beu_p.isLegal) {
                                            ShowTip (GlobalFunction.GetBuildViewPosition ((byte)beu_p.MapPosition.X, (byte)beu_p.MapPosition.Y, (byte)beu_p.TableData.BuildSize), beu_p.TableData.BuildSize);
                                        } else {
                                            HideTip ();
                                        }
                                    } else {
                                        beu_p = (this.SelectItem as BuildEditUnit);
                                        this.ClearMode ();
                                        Main.SceneManager.RemoveNPCUnit(beu_p.UnitID);
                                    }
                                    if (beu_p != null) {
                                        if (beu_p.Data.ID == 103) {
                                            if (Main.SceneManager.Map.RoadS[beu_p.MapPosition.X, beu_p.MapPosition.Y] == 0) {
                                                Main.BuildingManager.SwitchDRA(false);
                                            }
                                        }
                                        Main.UIManager.UIHint.HintBuilding (beu_p.UnitID);
                                    }
                                    if (IsRecycle == false) {
                                        Main.UIManager.UIMode.ShowEditingModeUI (UI_Mode.EditingMode.Normal, false, false);
                                    }
                                    break;
                                    
                                // RecycleBuilding drop: like NewBuilding, but a failed drop hides
                                // the building again instead of removing it, and success moves it
                                // from RecycleList back into the scene's list before charging its
                                // cost.
                                case global::BuildingManager.SelectMode.RecycleBuilding:
                                    Debug.Log ("Mode " + mouseMode_1.ToString ());
                                    if (mouseMode_1 != global::BuildingManager.MouseHitMode.SelectedBuilding) {
                                        beu_p = (this.SelectItem as BuildEditUnit);
                                        beu_p.Viewable = false;
                                        beu_p.TalkObject.TalkActive = false;
                                        this.ClearMode ();
                                        
                                    } else if (isAbleToAddBuildingMap (beu_p, true, true) == true) {
                                        beu_p.ChkAbleOnGround ();
                                        BuildMode = global::BuildingManager.SelectMode.Building;
                                        AddBuildingToBuildingMap (beu_p);
                                        RoadTextureCheck ();
                                        SelectItemPrePos = beu_p.MapPosition;
                                        // Putting it back in the scene list lets SendBuildResult
                                        // count it, and removing it from RecycleList keeps it from
                                        // being sent as a delete.
                                        Main.SceneManager.AddBuildEditUnit (beu_p);
                                        this.RecycleList.Remove (beu_p);
                                        Main.UIManager.UIMenuList.DoMove ();
                                        if (beu_p.TableData.BuildPos == 1) {
                                            CheckAvailableBuildingSpot (beu_p.MapPosition, beu_p.TableData.BuildSize, beu_p.UnitID);
                                            if ((AvailableBuildingSpot.Count > 0) && (!AutoLinkRoad (beu_p))) {
                                                SetHighLightGround (true);
                                                BuildMode = global::BuildingManager.SelectMode.BuildingRedirect;
                                                if ((Main.BeginerManager.BeginerCheck(99)) &&
                                                    (Main.BeginerManager.BeginerCheck(26))) {
                                                    Main.BeginerManager.BeginerDo(26, false, AvailableBuildingSpot[0].X, AvailableBuildingSpot[0].Y);
                                                }
                                            }
                                        }
                                        EazyCheckAvailableBuilding_AtkDis_Spot (beu_p);
                                        if (AvailableBuilding_AtkdisSpot.Count > 0) {
                                            SetHighLightAtkGround (true);
                                        }
                                        int needStone = beu_p.TableData.Build_NeedStone;
                                        ushort Discount_mill;
                                        if (GlobalFunction.CheckHaveEvent (3, out Discount_mill)) {
                                            needStone = (int)Math.Ceiling (needStone * Main.Event_Info [3].Discount [Discount_mill]);
                                        }
                                        Cost_Stone += needStone;
                                        Cost_Food = Cost_Food + beu_p.TableData.Build_NeedFood;
                                        if (!GlobalFunction.SetShowLight(beu_p, null))
                                            GlobalFunction.ReFreshMainUI(false);
                                        if (!beu_p.isLegal) {
                                            ShowTip (GlobalFunction.GetBuildViewPosition ((byte)beu_p.MapPosition.X, (byte)beu_p.MapPosition.Y, (byte)beu_p.TableData.BuildSize), beu_p.TableData.BuildSize);
                                        } else {
                                            HideTip ();
                                        }
                                    } else {
                                        beu_p = (this.SelectItem as BuildEditUnit);
                                        beu_p.Viewable = false;
                                        this.ClearMode ();
                                    }
                                    if (beu_p != null) {
                                        if (beu_p.Data.ID == 103) {
                                            if (Main.SceneManager.Map.RoadS[beu_p.MapPosition.X, beu_p.MapPosition.Y] == 0) {
                                                Main.BuildingManager.SwitchDRA(false);
                                            }
                                        }
                                        Main.UIManager.UIHint.HintBuilding (beu_p.UnitID);
                                    }
                                    if (IsRecycle == false) {
                                        Main.UIManager.UIMode.ShowEditingModeUI (UI_Mode.EditingMode.Normal, false, false);
                                    }
                                    break;
                                // Road drop: released off the ground, it goes back. A drop on a
                                // cell with a road or a unit returns it to SelectItemPrePos with
                                // its bit restored. Otherwise the bit moves from the old cell to
                                // the new one, nearby buildings are auto-linked, the road stays
                                // selected and its free neighbours are offered.
                                case global::BuildingManager.SelectMode.Road:
                                    if ((mouseMode_1 == global::BuildingManager.MouseHitMode.Menu) || (mouseMode_1 == global::BuildingManager.MouseHitMode.Other)) {
                                        ReturnSelect ();
                                        ClearSelect ();
                                        BuildMode = global::BuildingManager.SelectMode.None;
                                        isHitSelect = false;
                                        return true;
                                    }
                                    if (SelectItem is TerrainEditUnit) {
                                        TerrainEditUnit teu = (this.SelectItem as TerrainEditUnit);
                                        RBlockPos tRBP = teu.getMapPosition ();
                                        if (isRoadMove) {
                                            // ChkAbleOnGround is needed only when the road
                                            // actually moved during the drag.
                                            teu.ChkAbleOnGround ();
                                        }
                                        if ((Main.SceneManager.RoutingTable [tRBP.X, tRBP.Y].BlockBuildID != 0) ||
                                            (Main.SceneManager.Map.RoadS [tRBP.X, tRBP.Y] != 0)) {
                                            ReturnSelect ();
                                            Main.SceneManager.Map.SetRoad (SelectItemPrePos.X, SelectItemPrePos.Y, 1);
                                            RoadTextureCheck (teu);
                                            AutoLinkBuilding (teu);
                                            ClearSelect ();
                                            BuildMode = global::BuildingManager.SelectMode.None;
                                            isRoadMove = false;
                                        } else {
                                            Main.SceneManager.Map.SetRoad (SelectItemPrePos.X, SelectItemPrePos.Y, 0);
                                            Main.SceneManager.Map.SetRoad (tRBP.X, tRBP.Y, 1);
                                            // The new cell becomes the previous position for the
                                            // next drag.
                                            SelectItemPrePos = tRBP;
                                            AutoLinkBuilding (teu);
                                            CheckRoadConnect ();
                                            SelectItem = teu;
                                            teu.isHightLight = true;
                                            teu.doLegalCheck ();
                                            Main.UIManager.UIHint.HintRoad (teu.UnitID);
                                            isRoadMove = false;
                                            CheckAvailableRoadSpot (tRBP);
                                            if (AvailableBuildingSpot.Count > 0) {
                                                SetHighLightLinkRoad (true);
                                                BuildMode = global::BuildingManager.SelectMode.LinkRoad;
                                            }
                                        }
                                    }
                                    break;
                                // A LinkRoad drop on a marked preview adds a road there: it is
                                // counted, its bit is written and it is selected in Road mode.
                                // Tutorial step 23 or 24 finishes and input unlocks, tutorial 25
                                // moves on, and the next neighbours are offered.
                                case global::BuildingManager.SelectMode.LinkRoad:
                                    if (mouseMode_1 == global::BuildingManager.MouseHitMode.MarkedRoad) {
                                        if (CheckCanAddNewRoad (rBP_p.X, rBP_p.Y)) {
                                            ClearSelect ();

                                            _RoadCount++;
                                            teu_p = Main.SceneManager.AddRoadEditUnit (rBP_p.X, rBP_p.Y);
                                            teu_p.ChkAbleOnGround ();
                                            Main.SceneManager.Map.SetRoad (rBP_p.X, rBP_p.Y, 1);
                                            CheckRoadConnect ();
                                            SelectItem = teu_p;
                                            SelectItemPrePos = rBP_p;
                                            BuildMode = global::BuildingManager.SelectMode.Road;
                                            teu_p.isHightLight = true;
                                            teu_p.doLegalCheck ();
                                            Main.UIManager.UIHint.HintRoad (teu_p.UnitID);
                                            isRoadMove = false;
                                            AutoLinkBuilding (teu_p);
                                            if (Main.BeginerManager.BeginerCheck(23)) {
                                                Main.BeginerManager.BeginerFinish(23);
                                                Main.BeginerManager.IsLock = (BeginerManage.CLock)false;
                                            } else if (Main.BeginerManager.BeginerCheck(24)) {
                                                Main.BeginerManager.BeginerFinish(24);
                                                Main.BeginerManager.IsLock = (BeginerManage.CLock)false;
                                            }
                                            
                                            if (Main.BeginerManager.BeginerCheck(99) &&
                                                (Main.BeginerManager.BeginerCheck(25))) {
                                                Main.BeginerManager.BeginerDo(25, true);
                                            }
                                            
                                            CheckAvailableRoadSpot (rBP_p);
                                            if (AvailableBuildingSpot.Count > 0) {
                                                SetHighLightLinkRoad (true);
                                                BuildMode = global::BuildingManager.SelectMode.LinkRoad;
                                            }
                                            Main.PD_Mgr.BuildingCameraMoveWhenBuildRoadOver ();
                                        }
                                    }
                                    break;
                                // NewRoad drop: released off the ground or on a cell
                                // CheckCanAddNewRoad refuses, the unit is removed; otherwise it is
                                // counted, written into the bitmap and selected in Road mode.
                                case global::BuildingManager.SelectMode.NewRoad:
                                    if (SelectItem is TerrainEditUnit) {
                                        teu_p = (this.SelectItem as TerrainEditUnit);
                                        RBlockPos rBP_n = teu_p.getMapPosition ();
                                        if ((mouseMode_1 == global::BuildingManager.MouseHitMode.Menu) || (mouseMode_1 == global::BuildingManager.MouseHitMode.Other)) {
                                            int UnitID = teu_p.UnitID;
                                            teu_p = null;
                                            this.SelectItem = null;
                                            Main.SceneManager.RemoveTerrainUnit (UnitID);
                                            BuildMode = global::BuildingManager.SelectMode.None;
                                        } else if (CheckCanAddNewRoad (rBP_n.X, rBP_n.Y) == false) {
                                            int UnitID = teu_p.UnitID;
                                            teu_p = null;
                                            this.SelectItem = null;
                                            Main.SceneManager.RemoveTerrainUnit (UnitID);
                                            BuildMode = global::BuildingManager.SelectMode.None;
                                        } else {
                                            teu_p.ChkAbleOnGround ();
                                            _RoadCount++;
                                            Main.SceneManager.Map.SetRoad (rBP_n.X, rBP_n.Y, 1);
                                            SelectItemPrePos = rBP_n;
                                            BuildMode = global::BuildingManager.SelectMode.Road;
                                            AutoLinkBuilding (teu_p);
                                            CheckRoadConnect ();
                                            teu_p.isHightLight = true;
                                            teu_p.doLegalCheck ();
                                            SelectItem = teu_p;
                                            Main.UIManager.UIHint.HintRoad (teu_p.UnitID);
                                            isRoadMove = false;
                                            CheckAvailableRoadSpot (rBP_n);
                                            if (AvailableBuildingSpot.Count > 0) {
                                                SetHighLightLinkRoad (true);
                                                BuildMode = global::BuildingManager.SelectMode.LinkRoad;
                                            }
                                        }
                                    }
                                    break;
                                // BuildingAndLinkRoad drop: a marked preview adds a road as in
                                // LinkRoad, and a drop on the building itself is handled like a
                                // Building drop.
                                case global::BuildingManager.SelectMode.BuildingAndLinkRoad:
                                    if (mouseMode_1 == global::BuildingManager.MouseHitMode.MarkedRoad) {
                                        if (CheckCanAddNewRoad (rBP_p.X, rBP_p.Y)) {
                                            ClearSelect ();

                                            _RoadCount++;
                                            teu_p = Main.SceneManager.AddRoadEditUnit (rBP_p.X, rBP_p.Y);
                                            teu_p.ChkAbleOnGround ();
                                            Main.SceneManager.Map.SetRoad (rBP_p.X, rBP_p.Y, 1);
                                            CheckRoadConnect ();
                                            SelectItem = teu_p;
                                            SelectItemPrePos = rBP_p;
                                            BuildMode = global::BuildingManager.SelectMode.Road;
                                            teu_p.isHightLight = true;
                                            teu_p.doLegalCheck ();
                                            Main.UIManager.UIHint.HintRoad (teu_p.UnitID);
                                            isRoadMove = false;
                                            CheckAvailableRoadSpot (rBP_p);
                                            if (AvailableBuildingSpot.Count > 0) {
                                                SetHighLightLinkRoad (true);
                                                BuildMode = global::BuildingManager.SelectMode.LinkRoad;
                                            }
                                            AutoLinkBuilding (teu_p);
                                            Main.PD_Mgr.BuildingCameraMoveWhenBuildRoadOver ();
                                        }
                                    } else if (mouseMode_1 == global::BuildingManager.MouseHitMode.SelectedBuilding) {
                                        if (isAbleToAddBuildingMap (beu_p, true, false) == true) {
                                            if (isBuildMove) {
                                                beu_p.ChkAbleOnGround ();
                                            }
                                            RemoveBuildingFormBuildingMap (beu_p.UnitID, SelectItemPrePos, beu_p.TableData.BuildSize);
                                            AddBuildingToBuildingMap (beu_p);
                                            RoadTextureCheck ();
                                            SelectItemPrePos = beu_p.MapPosition;
                                            if (beu_p.TableData.BuildPos == 1) {
                                                CheckAvailableBuildingSpot (beu_p.MapPosition, beu_p.TableData.BuildSize, beu_p.UnitID);
                                                if ((AvailableBuildingSpot.Count > 0) && (!AutoLinkRoad (beu_p))) {
                                                    SetHighLightGround (true);
                                                    BuildMode = global::BuildingManager.SelectMode.BuildingRedirect;
                                                    if ((Main.BeginerManager.BeginerCheck(99)) &&
                                                        (Main.BeginerManager.BeginerCheck(26))) {
                                                        Main.BeginerManager.BeginerDo(26, false, AvailableBuildingSpot[0].X, AvailableBuildingSpot[0].Y);
                                                    }
                                                }
                                            }
                                            EazyCheckAvailableBuilding_AtkDis_Spot (beu_p);
                                            if (AvailableBuilding_AtkdisSpot.Count > 0) {
                                                SetHighLightAtkGround (true);
                                            }
                                            if (!beu_p.isLegal) {
                                                ShowTip (GlobalFunction.GetBuildViewPosition ((byte)beu_p.MapPosition.X, (byte)beu_p.MapPosition.Y, (byte)beu_p.TableData.BuildSize), beu_p.TableData.BuildSize);
                                            } else {
                                                HideTip ();
                                            }
                                        } else {
                                            RoadTextureCheck ();
                                            if (beu_p != null) {
                                                ShowTip (GlobalFunction.GetBuildViewPosition ((byte)beu_p.MapPosition.X, (byte)beu_p.MapPosition.Y, (byte)beu_p.TableData.BuildSize), beu_p.TableData.BuildSize);
                                            }
                                        }
                                        if (beu_p != null) {
                                            if (beu_p.Data.ID == 103) {
                                                if (Main.SceneManager.Map.RoadS[beu_p.MapPosition.X, beu_p.MapPosition.Y] == 0) {
                                                    Main.BuildingManager.SwitchDRA(false);
                                                }
                                                
                                                if (DrangonRestrictedPosChk(beu_p.MapPosition)) {
                                                    HideTip();
                                                }
                                            }
                                            Main.UIManager.UIHint.HintBuilding (beu_p.UnitID);
                                        }
                                        if (IsRecycle == false) {
                                            Main.UIManager.UIMode.ShowEditingModeUI (UI_Mode.EditingMode.Normal, false, false);
                                        }
                                    }
                                    break;
                            }
                        } else {
                            // Nothing was grabbed, so the editing UI and the road bubble are
                            // updated and dragging ends.
                            if ((mouseMode_1 == global::BuildingManager.MouseHitMode.Road) || (mouseMode_1 == global::BuildingManager.MouseHitMode.Building)) {
                                if (bIsDragging) {
                                    if (Main.BuildingManager.LastBuWithRenderTalk != null) {
                                        if (IsRecycle == false) {
                                            Main.UIManager.UIMode.ShowEditingModeUI (UI_Mode.EditingMode.Drag, false, false);
                                        }
                                    }
                                    CheckRoadConnect ();
                                } else {
                                    if (Main.BuildingManager.LastBuWithRenderTalk != null) {
                                        if (IsRecycle == false) {
                                            Main.UIManager.UIMode.ShowEditingModeUI (UI_Mode.EditingMode.Normal, false, false);
                                        }
                                    }
                                    roadLegelTalk.Active = false;
                                }
                            } else {
                                if (Main.BuildingManager.LastBuWithRenderTalk != null) {
                                    if (IsRecycle == false) {
                                        Main.UIManager.UIMode.ShowEditingModeUI (UI_Mode.EditingMode.Drag, false, false);
                                    }
                                } 
                                CheckRoadConnect ();
                                
                            }
                            // Clearing the flag through the setter re-shows the building bubble
                            // when the mode is None.
                            bIsDragging = false;
                            if (IsRecycle == false) {
                                Main.UIManager.UIMode.ShowEditingModeUI (UI_Mode.EditingMode.Normal, false, false);
                            }
                        }
                        // A release in Menu mode marks the menu item with a hand light and shows
                        // the hint for its table ID, first mapping recycled UnitID tags back to
                        // table IDs; in None mode UI 4 is closed.
                        switch (BuildMode) {
                            case global::BuildingManager.SelectMode.Menu:
                                if (HandRenderLight != null) {
                                    HandRenderLight.Destroy ();
                                }
                                HandRenderLight = Main.RenderManager.ShowLightMoveLengthObject (64, 1, 1, 1, Extension.Position (ColliderGObj), null, GlobalFunction.RenderLight);
                                
                                int Tag = ColliderGObj.GetComponent<UIButtonDelegate> ().Tag;
                                foreach (BuildEditUnit tmep in RecycleList) {
                                    if (tmep.UnitID == Tag) {
                                        Tag = tmep.TableData.ID;
                                        break;
                                    }
                                }
                                Main.UIManager.ShowGameUI (4, true, false);
                                Main.UIManager.UIHint.HintEditBuilding (Tag);
                                ClearSelect ();
                                BuildMode = global::BuildingManager.SelectMode.None;
                                break;
                            case global::BuildingManager.SelectMode.None:
                                Main.UIManager.CloseGameUI (4);
                                if (Main.UIManager.UIEndBuilding != null) {
                                    Main.UIManager.UIEndBuilding.Show_Cancel_Build_Button (true);
                                }
                                break;
                        }

                        // A short touch counts as a tap. A tap on a unit selects what it hit after
                        // putting any earlier selection back where it now stands.
                        if (GlobalFunction.CheckClickMode (TouchTime, TouchPos, UICamera.lastTouchPosition)) {
                            isRoadMove = false;
                            isBuildMove = false;
                            if (mouseMode_1 == global::BuildingManager.MouseHitMode.Ground) {
                                HideTip ();
                                // A ground tap in Editing mode calls SwichRecycelMode(false),
                                // which also clears the mode; in Recycle mode the mode stays.
                                if (EditMode != BuildingManager.BuildingMode.Recycle) {
                                    SwichRecycelMode (false);
                                }
                                CheckRoadConnect ();
                            } else {
                                ReturnSelect (true);
                                ClearSelect ();
                                BuildMode = global::BuildingManager.SelectMode.None;
                                HideTip ();
                            }

                            // Tapped building: it is selected with its press offset. If placeable,
                            // an off-road building offers its sides (BuildingRedirect), a
                            // road-standing one offers the free neighbours of the tapped cell
                            // (BuildingAndLinkRoad), and the attack range is shown; otherwise tips
                            // appear. In recycle mode the building is recycled at once.
                            switch (mouseMode_1) {
                                case global::BuildingManager.MouseHitMode.Building:
                                    SelectItem = beu_p;
                                    SelectItemPrePos = beu_p.MapPosition;
                                    SelectItemOffset = new RBlockPos (rBP_p.X - SelectItemPrePos.X, rBP_p.Y - SelectItemPrePos.Y);
                                    BuildMode = global::BuildingManager.SelectMode.Building;
                                    beu_p.isHightLight = true;
                                    isBuildMove = false;
                                    if (isAbleToAddBuildingMap (beu_p) == true) {
                                        if (beu_p.TableData.BuildPos == 1) {
                                            CheckAvailableBuildingSpot (beu_p.MapPosition, beu_p.TableData.BuildSize, beu_p.UnitID);
                                            if (AvailableBuildingSpot.Count > 0) {
                                                SetHighLightGround (true);
                                                BuildMode = global::BuildingManager.SelectMode.BuildingRedirect;
                                                if ((Main.BeginerManager.BeginerCheck(99)) &&
                                                    (Main.BeginerManager.BeginerCheck(26))) {
                                                    Main.BeginerManager.BeginerDo(26, false, AvailableBuildingSpot[0].X, AvailableBuildingSpot[0].Y);
                                                }
                                            }
                                        } else if (beu_p.TableData.BuildPos == 0) {
                                            CheckAvailableRoadSpot (rBP_p);
                                            if (AvailableBuildingSpot.Count > 0) {
                                                SetHighLightLinkRoad (true);
                                                BuildMode = global::BuildingManager.SelectMode.BuildingAndLinkRoad;
                                            }
                                        }
                                        EazyCheckAvailableBuilding_AtkDis_Spot (beu_p);
                                        if (AvailableBuilding_AtkdisSpot.Count > 0) {
                                            SetHighLightAtkGround (true);
                                        }
                                    } else if (beu_p != null) {
                                        ShowTip (GlobalFunction.GetBuildViewPosition ((byte)beu_p.MapPosition.X, (byte)beu_p.MapPosition.Y, (byte)beu_p.TableData.BuildSize), beu_p.TableData.BuildSize);
                                    }
                                    Main.UIManager.UIHint.HintBuilding (beu_p.UnitID);
                                    if (EditMode == BuildingManager.BuildingMode.Recycle) {
                                        RecycleBuilding (beu_p.UnitID);
                                    }
                                    break;
                                // Tapped road: it is selected, a plain road ends tutorial step 22,
                                // and its free neighbours are offered in LinkRoad mode and passed
                                // to tutorial steps 23 or 24. In recycle mode a plain road is
                                // recycled, and RecycleRoad relies on SelectItemPrePos having just
                                // been set to its cell.
                                case global::BuildingManager.MouseHitMode.Road:
                                case global::BuildingManager.MouseHitMode.MarkedRoad:
                                    SelectItem = teu_p;
                                    SelectItemPrePos = teu_p.getMapPosition ();
                                    BuildMode = global::BuildingManager.SelectMode.Road;
                                    teu_p.isHightLight = true;
                                    teu_p.doLegalCheck ();
                                    Main.UIManager.UIHint.HintRoad (teu_p.UnitID);
                                    if (mouseMode_1 == global::BuildingManager.MouseHitMode.Road) {
                                        if (Main.BeginerManager.BeginerCheck(22)) {
                                            Main.BeginerManager.BeginerFinish(22);
                                        }
                                    }
                                    CheckAvailableRoadSpot (rBP_p);
                                    if (AvailableBuildingSpot.Count > 0) {
                                        SetHighLightLinkRoad (true);
                                        BuildMode = global::BuildingManager.SelectMode.LinkRoad;
                                        if (Main.BeginerManager.BeginerCheck(99)) {
                                            if (Main.BeginerManager.BeginerCheck(23)) {
                                                for (int i = 0; i < AvailableBuildingSpot.Count; i++) {
                                                    Debug.Log (string.Format ("click 22 > Avail[{0}] X:{1} Y:{2}", i, AvailableBuildingSpot [i].X, AvailableBuildingSpot [i].Y));
                                                }
                                                if (Main.BeginerManager.BeginerCheck(99)) {
                                                    Main.BeginerManager.BeginerDo(23, true, AvailableBuildingSpot);
                                                }
                                                
                                            } else if ((Main.BeginerManager.BeginerCheck(24)) && 
                                                       (Main.BeginerManager.BeginerCheck(99))) {
                                                for (int i = 0; i < AvailableBuildingSpot.Count; i++) {
                                                    Debug.Log (string.Format ("click 23 > Avail[{0}] X:{1} Y:{2}", i, AvailableBuildingSpot [i].X, AvailableBuildingSpot [i].Y));
                                                }
                                                Main.BeginerManager.BeginerDo(24, true, AvailableBuildingSpot);
                                            }
                                        }
                                    }
                                    if (EditMode == BuildingManager.BuildingMode.Recycle) {
                                        if (mouseMode_1 == global::BuildingManager.MouseHitMode.Road) {
                                            RecycleRoad (teu_p.UnitID);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    break;
            }
            return true;
        } catch (Exception ex) {
            // Any exception in the handler is logged, and the event still reports true.
            Debug.LogError ("Error" + ex);
        }	
        return true;
    }

    /// <summary>
    /// Handles the press for tutorial step 26. It returns true whenever that step is the current
    /// turn and false otherwise. Presses on a building, off a road, or on a road outside the
    /// selected building's link sides are absorbed. A valid road sets the building's side toward it
    /// through GetDirection when the placement holds, rewrites its cells and advances the tutorial,
    /// then returns to Building mode.
    /// </summary>
    private bool DoBeginnerStep26(RBlockPos MapPos)
    {
        if (Main.BeginerManager.CheckStepTurn(26)) {
            BuildEditUnit bBuildEditUnit = Main.SceneManager.GetBuildingObject(MapPos) as BuildEditUnit;
            if (bBuildEditUnit != null) {
                return true;
            }

            TerrainEditUnit bRoadEditUnit = Main.SceneManager.GetRoadObject(MapPos) as TerrainEditUnit;
            if (bRoadEditUnit == null) {
                return true;
            }

            BuildEditUnit beu_p = (this.SelectItem as BuildEditUnit);
            CheckAvailableBuildingSpot(beu_p.MapPosition, beu_p.TableData.BuildSize, beu_p.UnitID);
            // The loop breaks on a match, and reaching the last index without one absorbs the
            // press. An empty list skips the check.
            if (AvailableBuildingSpot.Count > 0) {
                for (int i = 0; i < AvailableBuildingSpot.Count; i++) {
                    if (bRoadEditUnit.getMapPosition().X == AvailableBuildingSpot[i].X && 
                        bRoadEditUnit.getMapPosition().Y == AvailableBuildingSpot[i].Y) {
                        break;
                    }
                    // 撿查已經找遍了，但還是沒有你點的道路
                    if (i == AvailableBuildingSpot.Count - 1) {
                        return true;
                    }
                }
            }

            // isHitSelect is set and cleared at once, so no grab survives this handling.
            isHitSelect = true;
            TouchPos = UICamera.lastTouchPosition;
            TouchTime = Time.time;
            isBuildMove = false;
            isRoadMove = false;
            Main.PD_Mgr.McStopChk();
            isHitSelect = false;
            if (isAbleToAddBuildingMap(beu_p) == true) {
                beu_p.Direction = GetDirection(beu_p.MapPosition, beu_p.TableData.BuildSize, bRoadEditUnit.getMapPosition());
                RemoveBuildingFormBuildingMap(beu_p.UnitID, beu_p.MapPosition, beu_p.TableData.BuildSize);
                AddBuildingToBuildingMap(beu_p);
                RoadTextureCheck();
                SelectItemPrePos = beu_p.MapPosition;
                SetHighLightGround(false);
                SetHighLightAtkGround(false);
                if (Main.BeginerManager.BeginerCheck(26)) {
                    Main.BeginerManager.BeginerFinish(26);
                }
                if ((Main.BeginerManager.BeginerCheck(36))) {
                    Main.BeginerManager.BeginerDo(36, false);
                }
            }

            BuildMode = global::BuildingManager.SelectMode.Building;
            isHitSelect = false;
            if (!isHitSelect) {
                Main.UIManager.CloseGameUI(4);
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// 龍雕像限制區域判斷
    /// </summary>
    /// <param name="Pos"></param>
    private bool DrangonRestrictedPosChk(RBlockPos Pos)
    {
        // True for cells with X from 8 to 14 and Y from 0 to 4, both inclusive: a 7 by 5 block of
        // 35 cells.
        bool bIsInArea = true;
        if (Pos.X < 8 || Pos.X > 14)
        {
            bIsInArea = false;
        }

        if (Pos.Y < 0 || Pos.Y > 4)
        {
            bIsInArea = false;
        }

        return bIsInArea;
    }
    
    /// <summary>
    /// Builds the 35 area sprites on first use, then shows them when Pos is inside the area and
    /// hides them otherwise.
    /// </summary>
    private void DrangonRestrictedAreaChk(RBlockPos Pos)
    {
        bool bIsInArea = DrangonRestrictedPosChk(Pos);

        if (DragonRAreaRoads.Count <= 0)
        {
            
            for (int i = 8; i <= 14; i++)
            {
                for (int j = 0; j <= 4; j++)
                {
                    RBlockPos BPos = new RBlockPos(i, j);

                    UISprite uisprite = NGUITools.AddWidget<UISprite>(GlobalFunction.RenderSky);
                    UIAtlas uia = Main.TextureManager.GetAtlasFromTexture("Road_A_3");
                    uisprite.name = "ATK_Range_GRID";
                    uisprite.atlas = uia;
                    uisprite.spriteName = "Road_A_4";
                    uisprite.transform.localPosition = new Vector3(0, 0, 1f);
                    uisprite.depth = 0;
                    uisprite.color = Color.white;
                    DragonRAreaRoads.Add(uisprite);
                    int unitListCount = DragonRAreaRoads.Count - 1;
                    // Each sprite sits 96 units per cell from (816.5, 48.5), the position given to
                    // cell (8,4); the position's Y falls as the cell Y rises. Example: cell (14,0)
                    // lands at (816.5 + 576, 48.5 + 384) = (1392.5, 432.5).
                    DragonRAreaRoads[unitListCount].gameObject.transform.position = new Vector3(816.5f + 96 * (i - 8), 48.5f - 96 * (j - 4), -1f);
                }
            }
        }
        SwitchDRA(bIsInArea);
    }
    /// <summary>
    /// Shows or hides all area sprites. Does nothing before they exist, and skips a hide request
    /// when the first sprite is already inactive, treating the whole set as hidden.
    /// </summary>
    public void SwitchDRA(bool val)
    {
        if (DragonRAreaRoads.Count <= 0)
        {
            return;
        }

        if (!val && !DragonRAreaRoads[0].gameObject.activeInHierarchy)
        {
            return;
        }

        foreach (UISprite sprite in DragonRAreaRoads)
        {
            GlobalFunction.SetActiveCarefully (sprite.gameObject, val);
        }
    }

    /// <summary>
    /// The four tip arrows, created by the first ShowTip and reused afterwards.
    /// </summary>
    private List<RenderTip> TipArrow = new List<RenderTip>();

    /// <summary>
    /// One bouncing arrow: a sprite plus the TweenPosition that loops it between two points.
    /// </summary>
    public class RenderTip
    {
        public UISprite sprite;
        public TweenPosition tPos;

        public RenderTip()
        {
        }

        /// <summary>
        /// Destroys the sprite's GameObject and drops both references, so the object cannot be
        /// shown again.
        /// </summary>
        public void Destroy()
        {
            UnityEngine.Object.Destroy(sprite.gameObject);
            sprite = null;
            tPos = null;
        }

        public void Hide()
        {
            GlobalFunction.SetActiveCarefully(sprite.cachedGameObject, false);
        }

        public void Show()
        {
            GlobalFunction.SetActiveCarefully(sprite.cachedGameObject, true);
        }
    }
    /// <summary>
    /// Hides every arrow; each keeps its tween for the next ShowTip.
    /// </summary>
    private void HideTip()
    {
        if (TipArrow.Count <= 0)
        {
            return;
        }
        foreach (RenderTip tipRenderObj in TipArrow)
        {
            tipRenderObj.Hide();
        }
    }

	/// <summary>
	/// Places four arrows around a building of buildSize whose view position is Pos. Pos is first
	/// shifted by (48,48), and each arrow then bounces 48 units outward from its start point. The
	/// first call creates the arrows rotated by 0, 90, 180 and 270 degrees; later calls only show
	/// and re-aim them, so each index keeps the rotation it got on creation.
	/// </summary>
	private void ShowTip(Vector3 Pos, byte buildSize)
	{
		Pos = new Vector3(Pos.x + 48f, Pos.y + 48f, 0f);
		if (TipArrow.Count <= 0)
		{
			for (int i = 0; i < 4; i++)
			{
				RenderTip TipArrowObj = new RenderTip();
				TipArrowObj.sprite = NGUITools.AddWidget<UISprite>(GlobalFunction.RenderRoot);
				TipArrowObj.tPos = Extension.AddComponent<TweenPosition>(TipArrowObj.sprite);
				TipArrowObj.sprite.cachedGameObject.layer = GlobalFunction.RenderRoot.layer;
				GlobalFunction.SetSprite(TipArrowObj.sprite, "ICON_035", string.Empty);
				TipArrowObj.sprite.transform.localEulerAngles = new Vector3(0, 0, 90 * i);
				TipArrowObj.sprite.transform.localScale = new Vector3(100f, 100f, 1f);
				TipArrowObj.tPos.duration = 0.5f;
				int Range = 0;
				// Range is 96 * ceil(size/2), plus 48 for even sizes: size 1 gives 96, 2 gives
				// 144, 3 gives 192 and 4 gives 240. Arrows 0 and 3 use Range minus 96. For size 2
				// with shifted position P, arrow 0 runs from (P.x-48, P.y+48) to (P.x-48, P.y+96),
				// and arrow 1 runs from (P.x-144, P.y-48) to (P.x-192, P.y-48).
				if (buildSize % 2 == 0)
				{
					Range = 96 * (int)Math.Ceiling((buildSize / (float)2)) + 48;
				}
				else
				{
					Range = 96 * (int)Math.Ceiling((buildSize / (float)2));
				}
				
				if (i == 0)
				{
					Range = Range - 96;
					TipArrowObj.tPos.from = new Vector3(-48 + Pos.x, Range + Pos.y);
					TipArrowObj.tPos.to = new Vector3(-48 + Pos.x, Range + 48 + Pos.y);
				}
				else if (i == 1)
				{
					TipArrowObj.tPos.from = new Vector3(-Range + Pos.x, -48 + Pos.y);
					TipArrowObj.tPos.to = new Vector3(-Range - 48 + Pos.x, -48 + Pos.y);
				}
				else if (i == 2)
				{
					TipArrowObj.tPos.from = new Vector3(-48 + Pos.x, -Range + Pos.y);
					TipArrowObj.tPos.to = new Vector3(-48 + Pos.x, -Range - 48 + Pos.y);
				}
				else if (i == 3)
				{
					Range = Range - 96;
					TipArrowObj.tPos.from = new Vector3(Range + Pos.x, -48 + Pos.y);
					TipArrowObj.tPos.to = new Vector3(Range + 48 + Pos.x, -48 + Pos.y);
				}
				TipArrowObj.tPos.style = UITweener.Style.Loop;
				TipArrowObj.tPos.enabled = true;
				TipArrow.Add(TipArrowObj);
			}
		}
		else
		{
			// Same geometry as the creation path, keyed by position in TipArrow instead of a loop
			// index.
			byte TipCount = 0;
			foreach (RenderTip TipArrowObj in TipArrow)
			{
				TipArrowObj.Show();
				int Range = 0;
				if (buildSize % 2 == 0)
				{
					Range = 96 * (int)Math.Ceiling((buildSize / (float)2)) + 48;
				}
				else
				{
					Range = 96 * (int)Math.Ceiling((buildSize / (float)2));
				}
				
				if (TipCount == 0)
				{
					Range = Range - 96;
					TipArrowObj.tPos.from = new Vector3(-48 + Pos.x, Range + Pos.y);
					TipArrowObj.tPos.to = new Vector3(-48 + Pos.x, Range + 48 + Pos.y);
				}
				else if (TipCount == 1)
				{
					TipArrowObj.tPos.from = new Vector3(-Range + Pos.x, -48 + Pos.y);
					TipArrowObj.tPos.to = new Vector3(-Range - 48 + Pos.x, -48 + Pos.y);
				}
				else if (TipCount == 2)
				{
					TipArrowObj.tPos.from = new Vector3(-48 + Pos.x, -Range + Pos.y);
					TipArrowObj.tPos.to = new Vector3(-48 + Pos.x, -Range - 48 + Pos.y);
				}
				else if (TipCount == 3)
				{
					Range = Range - 96;
					TipArrowObj.tPos.from = new Vector3(Range + Pos.x, -48 + Pos.y);
					TipArrowObj.tPos.to = new Vector3(Range + 48 + Pos.x, -48 + Pos.y);
				}
				TipCount += 1;
			}
		}
	}
	/// <summary>
	/// Destroys all arrows, so the next ShowTip builds a new set.
	/// </summary>
	public void ClearTip()
	{
		foreach (RenderTip  TipArrowObj in TipArrow)
		{
			TipArrowObj.Destroy();
		}
		TipArrow.Clear();
	}
	/// <summary>
	/// Links an off-road building to road automatically when it is unlinked (direction 4), at least
	/// one full side is linkable and its placement holds. The side comes from
	/// AvailableBuildingSpot[0], the first valid side in direction order, and the cells are
	/// rewritten. The method ends with ClearMode, so on success the selection is dropped and the
	/// mode is None. On any failure it returns false without touching the map, though
	/// AvailableBuildingSpot has been refilled.
	/// </summary>
	private bool AutoLinkRoad(BuildEditUnit bu)
	{
		if (bu == null)
		{
			return false;
		}
		
		DataInfo tData = bu.TableData;
		if (tData.BuildPos == 0)
		{
			return false;
		}
		
		CheckAvailableBuildingSpot(bu.MapPosition, bu.TableData.BuildSize, bu.UnitID);
		if (AvailableBuildingSpot.Count < bu.TableData.BuildSize)
		{
			return false;
		}
		
		if (isAbleToAddBuildingMap(bu) == false)
		{
			return false;
		}
		
		if (bu.Direction != 4)
		{
			return false;
		}
		// Example: a size 2 building at (5,5) whose first valid side is 0 has
		// AvailableBuildingSpot[0] at (7,5), so GetDirection returns 0.
		bu.Direction = GetDirection(bu.MapPosition, bu.TableData.BuildSize, AvailableBuildingSpot[0]);
		RemoveBuildingFormBuildingMap(bu.UnitID, bu.MapPosition, bu.TableData.BuildSize);
		AddBuildingToBuildingMap(bu);
		RoadTextureCheck();
		SelectItemPrePos = bu.MapPosition;
		if (Main.BeginerManager.BeginerCheck(26))
		{
			Main.BeginerManager.BeginerFinish(26);
		}
        if ((Main.BeginerManager.BeginerCheck(99)) &&
            (Main.BeginerManager.BeginerCheck(36))) 
        {
            Main.BeginerManager.BeginerDo(36, false);
        }
		bIsDragging = false;
		isBuildMove = false;
		ClearMode();
		return true;
	}
	/// <summary>
	/// Tries AutoLinkRoad on any building at the four cells beside a road, in the order +X, -X, +Y,
	/// -Y, rechecks each building it links, and returns whether any was linked. Each success runs
	/// ClearMode, so callers that want the road to stay selected assign SelectItem after this call.
	/// </summary>
	private bool AutoLinkBuilding(TerrainEditUnit tu)
	{
		bool isLink = false;
		RBlockPos mapPos = tu.getMapPosition();
		// AutoLinkRoad returns false for a null lookup, so a neighbour cell without a building is
		// simply skipped.
		RBlockPos changePos = new RBlockPos((int)(mapPos.X + 1), mapPos.Y, true);
		BuildEditUnit bu = Main.SceneManager.GetBuildingObject(changePos) as BuildEditUnit;
		if(true == AutoLinkRoad(bu))
		{
			isLink = true;
			bu.doLegalCheck ();
			SelectItemPrePos = tu.getMapPosition();
		}
		
		changePos = new RBlockPos((int)(mapPos.X - 1), mapPos.Y, true);
		bu = Main.SceneManager.GetBuildingObject(changePos) as BuildEditUnit;
		if(true == AutoLinkRoad(bu))
		{
			isLink = true;
			bu.doLegalCheck ();
			SelectItemPrePos = tu.getMapPosition();
		}
		
		changePos = new RBlockPos(mapPos.X, (int)(mapPos.Y + 1), true);
		bu = Main.SceneManager.GetBuildingObject(changePos) as BuildEditUnit;
		if(true == AutoLinkRoad(bu))
		{
			isLink = true;
			bu.doLegalCheck ();
			SelectItemPrePos = tu.getMapPosition();
		}
		
		changePos = new RBlockPos((int)(mapPos.X), (int)(mapPos.Y - 1), true);
		bu = Main.SceneManager.GetBuildingObject(changePos) as BuildEditUnit;
		if(true == AutoLinkRoad(bu))
		{
			isLink = true;
			bu.doLegalCheck ();
			SelectItemPrePos = tu.getMapPosition();
		}
		
		return isLink;
	}
    #endregion
}
