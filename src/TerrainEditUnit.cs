/*
 * Extends the map tile with placement-editing state. Flags for highlight (being moved), dragging,
 * out-of-range, hint and connection each trigger a legality check, a reposition or a recolor when
 * set. doLegalCheck decides whether the current cell is free by reading the road layer and the
 * routing table, and updateColor turns the flags into a tint. Setting isHightLight reparents the
 * render object, repositions it and rechecks it, and ChkAbleOnGround ends a drag once the cell is
 * legal.
 */
using UnityEngine;

public class TerrainEditUnit : TerrainUnit
{
    #region FiledAndProperty
    private bool _highlight;
    private bool _onGround;
    private bool _reRange;
    private bool _draging;
    private bool _tip;
    private bool _isConnected;
    private bool isTempRoad;

    /// <summary>
    /// 建築暗色
    /// </summary>
    private static Color COLOR_DARK = new Color(0.7f, 0.7f, 0.7f, 1f);

    public bool isTip
    {
        get { return _tip; }
        set
        {
            _tip = value;
            updateColor();
        }
    }

    /// <summary>
    /// 是否拖曳後放開
    /// </summary>
    public bool isDraging
    {
        get { return _draging; }
        set
        {
            _draging = value;
            // Reapplies the current cell, so the base class snaps the sprite back to its grid spot
            // and the lift toward the camera is added or dropped to match the new flag.
            rePosition(getMapPosition());
        }
    }

    /// <summary>
    /// 超出範圍
    /// </summary>
    public bool isReRange
    {
        get { return _reRange; }
        set
        {
            _reRange = value;
            doLegalCheck();
        }
    }

    public bool isHightLight
    {
        get { return _highlight; }
        set
        {
            if (value)
                RCObject.SetParent("Render RootAlpha");
            else
                RCObject.SetParent("Render Ground");
            _highlight = value;
            rePosition(getMapPosition());
            doLegalCheck();
        }
    }

    public bool isConnected
    {
        get { return _isConnected; }
        set
        {
            _isConnected = value;
            doLegalCheck();
        }
    }

    /// <summary>
    /// 是否可以放置
    /// </summary>
    private bool isLegal
    {
        get
        {
            // While the unit is being moved, legality means the target cell is free; at rest it
            // means the unit is connected.
            if (isHightLight)//移動中
                return _onGround;
            //非移動
            return _isConnected;
        }
    }
    #endregion
    #region Function
    /// <summary>
    /// Tints by priority: out of range is blue, then the hint state, then legal, then illegal red.
    /// Each branch returns, so only the first matching state applies.
    /// </summary>
    public void updateColor()
    {
        if (_reRange)
        {//超出範圍
            RCObject.color = Color.blue;
            return;
        }
        if (_tip)
        {//顯示提示ICON
            if (Main.GameStatus == EGameStatus.Build)//城市編輯模式
                RCObject.SetGrowColor(Color.blue, Color.white, 1);
            else 
                RCObject.color = Color.white; 
            return;
        }
        if (isLegal)
        {//可放置
            if (isHightLight)
                RCObject.SetGrowColor(COLOR_DARK, Color.white, 0.25f);
            else if (Main.GameStatus == EGameStatus.Build)
            {//只針對可見的OBJ
                // Hidden or off-map units keep their current color; the IsInMap check also keeps
                // the RoutingTable index below in range.
                if (!Viewable) return;
                if (!IsInMap()) return;
                RBlockPos pos = getMapPosition();
                if (Main.SceneManager.RoutingTable[(int)pos.X, (int)pos.Y].BlockBuildID != 0)
                {
                    RCObject.color = new Color(0.7f, 0.7f, 0.7f, 1f);
                }
                else
                {
                    RCObject.color = Color.white;
                }
            }
            else
                RCObject.color = Color.white;
            return;
        }
        //不可放置
        if (isHightLight)
        {//移動中
            RCObject.SetGrowColor(Color.red, Color.white, 1); 
        }
        else
        { 
            RCObject.color = Color.red;
        }
    }

    public override void rePosition(RBlockPos Pos)
    {
        RBlockPos posOld = getMapPosition();
        base.rePosition(Pos);
        // Only a change of cell triggers a new check, so re-snapping to the same cell (as the
        // isDraging setter does) keeps the previous result.
        if (!posOld.Equals(getMapPosition()))
            doLegalCheck();
        // The base call has just reset the position to the grid cell, so this offset (500 back
        // along the camera's forward axis, 10 up) is applied once per call and does not
        // accumulate.
        if (isHightLight && isDraging)
            RCObject.Position += ((Vector3)GlobalFunction.MainCamera.transform.forward) * (-500) + GlobalFunction.MainCamera.transform.up * 10;
    }
    /// <summary>
    /// 上下坐落點檢查
    /// </summary>
    public void doLegalCheck()
    {
        // Cells outside 0..23 on either axis count as not on ground, and the method returns before
        // indexing the 24x24 tables.
        if (_X < 0 || _X >= 24)
        {
            _onGround = false;
            updateColor();
            return;
        }
        if (_Y < 0 || _Y >= 24)
        {
            _onGround = false;
            updateColor();
            return;
        }
        // A cell is free only when it holds no road and no building. For example, RoadS of 0 with
        // a BlockBuildID of 5 gives false.
        _onGround = (Main.SceneManager.Map.RoadS[_X, _Y] == 0);
        if (_onGround)
            _onGround = (Main.SceneManager.RoutingTable[_X, _Y].BlockBuildID == 0);
        // The cell equal to BuildingManager.PrePostion is accepted whatever occupies it.
        if (getMapPosition().Equals(Main.BuildingManager.PrePostion))
            _onGround = true;
        updateColor();
    }

    /// <summary>
    /// 判斷此格子能否放置
    /// </summary>
    public void ChkAbleOnGround()
    {
        doLegalCheck();
        if (isLegal)
        {
            // Clearing the flag goes through the setter, which re-snaps the sprite to its cell
            // without the lift.
            isDraging = false;
        }
    }
    #endregion
}
