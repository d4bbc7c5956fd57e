/*
 * Extends BuildUnit with placement editing and broken-building display. Moving the unit through
 * rePosition reruns doLegalCheck whenever its map cell changes; that sets isPosFine and
 * isSetOnRoad, and updateColor then tints the main and sub objects white or red and claims or
 * releases the shared placement talk bubble. While highlighted and dragged, the unit and its sub
 * objects are offset 500 units against the camera's forward axis and 10 along its up axis.
 * BrokenBuild hides the unit and registers it with the scene manager, and GrowBrokenBuild shows it
 * again and scales it up from zero. When the main tween finishes, auto sizing is restored and
 * ClearBrokenBuild unregisters the unit.
 */
using System;
using UnityEngine;

public class BuildEditUnit : BuildUnit
{
    /// <summary>
    /// For sub object kind 3, a zero serial hides the sub object in UpdateSubObject.
    /// </summary>
    public int serial;
    /// <summary>
    /// Index into the map's BuildS array, read for sub object kind 3; an index past the array's end
    /// hides that sub object.
    /// </summary>
    public ushort ServerIndex;
    private bool _IsbrokenBuild;
    private bool _highlight;
    /// <summary>
    /// Set only by doLegalCheck; isLegal reads this flag while the unit is highlighted.
    /// </summary>
    private bool isPosFine;
    /// <summary>
    /// Set only by doLegalCheck; isLegal reads this flag while the unit is not highlighted.
    /// </summary>
    private bool isSetOnRoad;
    private bool _draging;
    private static Color COLOR_DARK = new Color(0.7f, 0.7f, 0.7f, 1f);
    
    public bool IsbrokenBuild
    {
        get
        {
            return this._IsbrokenBuild;
        }
    }
    
    public override Vector3 Position
    {
        get
        {
            return base.Position;
        }
        set
        {
            // Moves the render object, the base position and the HP bar together; the bar sits
            // ObjectHeight lower on z than the building.
            this.RCObject.Position = value;
            base.Position = value;
            this.HPBarObject.Position = new Vector3(value.x, value.y, value.z - this.TableData.ObjectHeight);
        }
    }
    
    public override void Init(byte BuildID, byte PosX, byte PosY, byte Lv, ushort HpPlus)
    {
        base.Init(BuildID, PosX, PosY, Lv, HpPlus);
        // The HP bar starts empty and inactive, titled with the component name from the table
        // data.
        this.HPBarObject.InitHPBar("HpBar_Front", "HpBar_Back", 24, 9);
        this.HPBarObject.SetHPBar(0, 0);
        this.HPBarObject.SetTitleText(this.TableData.ComponentName);
        this.HPBarObject.Active = false;
    }
    
    public bool isHightLight
    {
        get
        {
            return this._highlight;
        }
        set
        {
            this._highlight = value;
            // Recolors at once, because highlight decides which flag isLegal reads.
            this.updateColor();
        }
    }
    
    public bool isDraging
    {
        get
        {
            return this._draging;
        }
        set
        {
            this._draging = value;
            // Reruns rePosition at the current map cell with a zero offset, so the drag-dependent
            // lift in rePosition is checked against the new flag.
            this.rePosition(this.MapPosition, RBlockPos.Zero);
        }
    }
    
    public bool isLegal
    {
        get
        {
            // Highlighted units only need a usable position, others must also satisfy the road
            // rule. For example, doLegalCheck's second branch gives isPosFine true and isSetOnRoad
            // false, which is legal only while highlighted.
            if (this.isHightLight)
            {
                return this.isPosFine;
            }
            return this.isSetOnRoad;
        }
    }
    
    public void updateColor()
    {
        if (this.isLegal)
        {
            // Only one unit holds the buildLegel bubble, recorded in LastBuWithRenderTalk; a legal
            // unit hides the bubble and clears the record only when it is the recorded holder.
            if (this.TalkObject.type == RenderTalk.TalkType.buildLegel && Main.BuildingManager.LastBuWithRenderTalk != null && Main.BuildingManager.LastBuWithRenderTalk.UnitID == this.UnitID)
            {
                this.TalkObject.TalkActive = false;
                Main.BuildingManager.LastBuWithRenderTalk = null;
            }
            if (this.isHightLight)
            {
                // A highlighted legal building glows between 0.7 grey and white, using 0.25 where
                // the illegal glow uses 1.
                this.RCObject.SetGrowColor(new Color(0.7f, 0.7f, 0.7f, 1f), Color.white, 0.25f);
                this.SetSubObjGrowColor(new Color(0.7f, 0.7f, 0.7f, 1f), Color.white, 0.25f);
                return;
            }
            this.RCObject.color = Color.white;
            this.SetSubObjColor(Color.white);
            return;
        }
        else
        {
            if (this.isHightLight)
            {
                // An illegal unit that is being highlighted hides its bubble and releases the
                // record if it held it, since the red glow already marks it.
                if (this.TalkObject.type == RenderTalk.TalkType.buildLegel)
                {
                    this.TalkObject.TalkActive = false;
                    if (Main.BuildingManager.LastBuWithRenderTalk != null && Main.BuildingManager.LastBuWithRenderTalk.UnitID == this.UnitID)
                    {
                        Main.BuildingManager.LastBuWithRenderTalk = null;
                    }
                }
                this.RCObject.SetGrowColor(Color.red, Color.white, 1f);
                this.SetSubObjGrowColor(Color.red, Color.white, 1f);
                return;
            }
            // An illegal resting unit shows the bubble only if it is visible, not being dragged,
            // and no other unit holds the record; it then becomes the holder.
            if (this.TalkObject.type == RenderTalk.TalkType.buildLegel && !this.isDraging && this.Viewable && Main.BuildingManager.LastBuWithRenderTalk == null)
            {
                this.TalkObject.TalkActive = true;
                Main.BuildingManager.LastBuWithRenderTalk = this;
            }
            this.RCObject.color = Color.red;
            this.SetSubObjColor(Color.red);
            return;
        }
    }
    
    public override void rePosition(RBlockPos Pos, RBlockPos Offset)
    {
        // The cell is captured before base.rePosition changes it, so the legality check runs only
        // when the unit actually moves to another cell.
        RBlockPos mapPosition = this.MapPosition;
        base.rePosition(Pos, Offset);
        if (!mapPosition.Equals(this.MapPosition))
        {
            this.doLegalCheck();
        }
        if (this.isHightLight && this.isDraging)
        {
            // Lifts the dragged building off its grid position by the same camera-relative offset
            // used in ZAxisUp and SubObjectPosition.
            this.Position = this.RCObject.Position + GlobalFunction.MainCamera.transform.forward * -500f + GlobalFunction.MainCamera.transform.up * 10f;
        }
    }
    
    public void ZAxisUp()
    {
        // Snaps to the grid view position first, so the lift in the next line is applied once to
        // the snapped position and does not pile up on an earlier lift.
        this.Position = GlobalFunction.GetBuildViewPosition(this._Data.X, this._Data.Y, this._TableData.BuildSize);
        this.Position = this.RCObject.Position + GlobalFunction.MainCamera.transform.forward * -500f + GlobalFunction.MainCamera.transform.up * 10f;
        if (this.TableData.SubObjKind == 2)
        {
            for (int i = 0; i < this.RCSubObject.Length; i++)
            {
                // Each kind-2 piece sits at the building's cell plus its SubPosX/SubPosY offset,
                // with size 1, then gets the same lift.
                this.RCSubObject[i].Position = GlobalFunction.GetBuildViewPosition(GlobalFunction.Int_To_Byte((int)this._Data.X + (int)BuildUnit.SubPosX[i]), GlobalFunction.Int_To_Byte((int)this._Data.Y + (int)BuildUnit.SubPosY[i]), 1);
                this.RCSubObject[i].Position = this.RCSubObject[i].Position + GlobalFunction.MainCamera.transform.forward * -500f + GlobalFunction.MainCamera.transform.up * 10f;
            }
        }
    }
    
    protected override void UpdateSubObject()
    {
        base.UpdateSubObject();
        RDBMap rDBMap;
        // When visiting a city, troop data comes from the scene's map; otherwise it comes from the
        // player's saved map.
        if (Main.GameStatus == EGameStatus.VisitCity)
        {
            rDBMap = Main.SceneManager.Map;
        }
        else
        {
            rDBMap = Main.SaveData.Map;
        }
        DataInfo tableData = this.TableData;
        
        switch (tableData.SubObjKind)
        {
            case 1:
            case 2:
            case 4:
            case 5:
                break;
            case 3:
                // The kind-3 sub object is shown only when serial is nonzero, ServerIndex is
                // inside BuildS, and that building's first troop ID is nonzero; each failing check
                // hides it and returns.
                if (this.serial == 0)
                {
                    GlobalFunction.SetActiveCarefully(this.RCSubObject[0].UIUnit.gameObject, false);
                    return;
                }
                if ((int)this.ServerIndex < 0 || (int)this.ServerIndex >= rDBMap.BuildS.Length)
                {
                    GlobalFunction.SetActiveCarefully(this.RCSubObject[0].UIUnit.gameObject, false);
                    return;
                }
                if (rDBMap.BuildS[(int)this.ServerIndex].TroopIDS[0] == 0)
                {
                    GlobalFunction.SetActiveCarefully(this.RCSubObject[0].UIUnit.gameObject, false);
                    return;
                }
                GlobalFunction.SetActiveCarefully(this.RCSubObject[0].UIUnit.gameObject, true);
                break;
            default:
                return;
        }
    }
    
    protected override void SubObjectPosition()
    {
        DataInfo tableData = this.TableData;
        switch (tableData.SubObjKind)
        {
            case 1:
                if (this.RCSubObject == null)
                {
                    return;
                }
                // Subtracting the camera's forward vector puts the sub object 10 units toward the
                // camera, in front of the building; kind 5 below adds it instead, placing the sub
                // object behind.
                this.RCSubObject[0].Position = this.Position - GlobalFunction.MainCamera.transform.forward * 10f;
                break;
            case 2:
                // Unlike the other kinds, this branch has no null check on RCSubObject.
                for (int i = 0; i < this.RCSubObject.Length; i++)
                {
                    this.RCSubObject[i].Position = GlobalFunction.GetBuildViewPosition(GlobalFunction.Int_To_Byte((int)this._Data.X + (int)BuildUnit.SubPosX[i]), GlobalFunction.Int_To_Byte((int)this._Data.Y + (int)BuildUnit.SubPosY[i]), 1);
                    if (this.isHightLight && this.isDraging)
                    {
                        this.RCSubObject[i].Position = this.RCSubObject[i].Position + GlobalFunction.MainCamera.transform.forward * -500f + GlobalFunction.MainCamera.transform.up * 10f;
                    }
                }
                break;
            case 3:
            {
                if (this.RCSubObject == null)
                {
                    return;
                }
                DataInfo tableData2 = this.TableData;
                
                // Army types 21, 22 and 23 use the fixed offsets SubCampS, SubCampM and SubCampL;
                // any other type falls back to the in-front offset.
                switch (tableData2.ArmyType)
                {
                    case 21:
                        this.RCSubObject[0].Position = this.Position + BuildUnit.SubCampS;
                        break;
                    case 22:
                        this.RCSubObject[0].Position = this.Position + BuildUnit.SubCampM;
                        break;
                    case 23:
                        this.RCSubObject[0].Position = this.Position + BuildUnit.SubCampL;
                        break;
                    default:
                        this.RCSubObject[0].Position = this.Position - GlobalFunction.MainCamera.transform.forward * 10f;
                        break;
                }
                break;
            }
            case 5:
                if (this.RCSubObject == null)
                {
                    return;
                }
                this.RCSubObject[0].Position = this.Position + GlobalFunction.MainCamera.transform.forward * 10f;
                break;
            default:
                if (this.RCSubObject == null)
                {
                    return;
                }
                this.RCSubObject[0].Position = this.Position - GlobalFunction.MainCamera.transform.forward * 10f;
                break;
        }
    }
    
    public void doLegalCheck()
    {
        // The first check tests the unit as it stands. BuildPos 0 means no road rule applies, so
        // both flags are set; otherwise the road rule holds unless Direction is 4.
        if (BuildingManager.Inst.isAbleToAddBuildingMap(this, false, false))
        {
            DataInfo tableData = this.TableData;
            if (tableData.BuildPos == 0)
            {
                this.isSetOnRoad = true;
                this.isPosFine = true;
            }
            else
            {
                this.isSetOnRoad = (this.Direction != 4);
                this.isPosFine = true;
            }
        }
        else if (BuildingManager.Inst.isAbleToAddBuildingMap(this.UnitID, 0, this.MapPosition, (int)this.TableData.BuildSize, 4, this.TableData.BuildPos == 0, false, false))
        {
            this.isSetOnRoad = false;
            this.isPosFine = true;
        }
        else
        {
            this.isSetOnRoad = false;
            this.isPosFine = false;
        }
        // Both flags are settled before recoloring, because updateColor reads them through
        // isLegal.
        this.updateColor();
    }
    
    public void ChkAbleOnGround()
    {
        this.doLegalCheck();
        // Dropping ends the drag only on a legal spot; clearing isDraging also reruns rePosition,
        // which removes the lift.
        if (this.isLegal)
        {
            this.isDraging = false;
        }
    }
    
    public void BrokenBuild()
    {
        // Cells whose RoadS value is 1 are skipped by all three broken-build methods.
        if (Main.SceneManager.Map.RoadS[(int)this._Data.X, (int)this._Data.Y] == 1)
        {
            return;
        }
        this._IsbrokenBuild = true;
        // The building is hidden and its footprint of BuildSize is recorded in the scene's
        // broken-build list under UnitID.
        this.Viewable = false;
        Main.SceneManager.AddBrokenBuild_in_BrokenBuildList(this._Data.X, this._Data.Y, this.TableData.BuildSize, this.UnitID);
    }
    
    public void ClearBrokenBuild()
    {
        if (Main.SceneManager.Map.RoadS[(int)this._Data.X, (int)this._Data.Y] == 1)
        {
            return;
        }
        this.Viewable = true;
        this._IsbrokenBuild = false;
        Main.SceneManager.ClearBrokenBuild(this.UnitID);
    }
    
    public void GrowBrokenBuild(float delayTime)
    {
        if (Main.SceneManager.Map.RoadS[(int)this._Data.X, (int)this._Data.Y] == 1)
        {
            return;
        }
        if (this.RCObject == null)
        {
            return;
        }
        this.Viewable = true;
        // The tween target is read from the current Scale before it is zeroed below, so the
        // building grows from zero back to its own size after delayTime.
        TweenScale tweenScale = GlobalFunction.SetTweenScale(this.RCObject.UIUnit.gameObject, UITweener.Style.Once, UITweener.Method.Linear, 1f, Vector3.one, this.RCObject.Scale);
        // AutoSize is turned off during the tween, and whenFinishTwinscal turns it back on.
        this.RCObject.AutoSize = false;
        this.RCObject.Scale = Vector3.zero;
        tweenScale.Reset();
        tweenScale.delay = delayTime;
        // Only the main object's tween has a finish callback, so the sub objects' AutoSize is
        // restored by that single handler.
        tweenScale.onFinished = new UITweener.OnFinished(this.whenFinishTwinscal);
        if (this.RCSubObject == null)
        {
            return;
        }
        foreach (RenderContral rCSubObject in this.RCSubObject)
        {
            // Sub objects without a UIUnit are skipped here and again when the tween finishes.
            if (rCSubObject.UIUnit == null)
            {
                continue;
            }
            tweenScale = GlobalFunction.SetTweenScale(rCSubObject.UIUnit.gameObject, UITweener.Style.Once, UITweener.Method.Linear, 1f, Vector3.one, rCSubObject.Scale);
            rCSubObject.AutoSize = false;
            rCSubObject.Scale = Vector3.zero;
            tweenScale.Reset();
            tweenScale.delay = delayTime;
        }
    }
    
    private void whenFinishTwinscal(UITweener TweenTarget)
    {
        // After auto sizing is restored on the main and sub objects, ClearBrokenBuild makes the
        // unit viewable and removes it from the scene's broken-build list.
        this.RCObject.AutoSize = true;
        if (this.RCSubObject == null)
        {
            this.ClearBrokenBuild();
            return;
        }
        foreach (RenderContral rCSubObject in this.RCSubObject)
        {
            if (rCSubObject.UIUnit == null)
            {
                continue;
            }
            rCSubObject.AutoSize = true;
        }
        this.ClearBrokenBuild();
    }
}
