/*
 * Represents one sprite on the 24x24 city grid. It keeps a kind and byte cell coordinates, and it
 * owns a RenderContral created under the "Render Ground" parent. The Init methods pick a texture
 * (from table entry 102, from the road kind, or from a broken-building size), place the sprite
 * with GlobalFunction's view-position helpers and set its depth. rePosition and getMapPosition
 * move and report the cell, IsInMap bounds it, and Destroy releases the render object, after which
 * members that touch RCObject cannot be used.
 */
using UnityEngine;

/// <summary>
/// 地圖上單一小物件
/// </summary>
public class TerrainUnit : ObjectInterface
{
    /// <summary>
    /// Grid cell and kind. The coordinates are bytes, so InitSceneRoad uses 255 for a unit that has
    /// no city cell.
    /// </summary>
    protected byte _Kind;
    protected byte _X;
    protected byte _Y;
	public int UnitID;
	public RenderContral RCObject;
	public TerrainUnit() {
		RCObject = new RenderContral("Render Ground");
	}

	public void Destroy()
	{
		if (RCObject != null) {
			RCObject.Destroy();
			RCObject = null;
		}
	}

    public void InitRoad(byte Kind, byte X, byte Y)
    {
		DataInfo data = Main.TableManager.GetDataInfo(102);
		// An entry with ID 0 means no data, so the unit is left with its old cell and no texture.
		if (data.ID == 0)
		{
			return;
		}
        _Kind = Kind;
        _X = X;
        _Y = Y;

        RCObject.Init(data.TextureName, UIWidget.Pivot.Center);
		RCObject.UIUnit.gameObject.transform.position = GlobalFunction.GetBuildViewPosition(_X, _Y,1);	
        RCObject.Depth = 0;
    }

    public void InitRoadFix(byte Kind, byte X, byte Y)
    {
        _Kind = Kind;
        _X = X;
        _Y = Y;

        string TextureName = string.Empty;
        // Kinds 11 to 33 map in order to Road_A_a01..a23 (kind minus 10). Kinds 34 to 37 reuse
        // a11, a15, a06 and a03, and any other kind falls back to a01.
        switch (Kind)
        {
            case 11:
                TextureName = "Road_A_a01";
                break;
            case 12:
                TextureName = "Road_A_a02";
                break;
            case 13:
            case 37:
                TextureName = "Road_A_a03";
                break;
            case 14:
                TextureName = "Road_A_a04";
                break;
            case 15:
                TextureName = "Road_A_a05";
                break;
            case 16:
            case 36:
                TextureName = "Road_A_a06";
                break;
            case 17:
                TextureName = "Road_A_a07";
                break;
            case 18:
                TextureName = "Road_A_a08";
                break;
            case 19:
                TextureName = "Road_A_a09";
                break;
            case 20:
                TextureName = "Road_A_a10";
                break;
            case 21:
            case 34:
                TextureName = "Road_A_a11";
                break;
            case 22:
                TextureName = "Road_A_a12";
                break;
            case 23:
                TextureName = "Road_A_a13";
                break;
            case 24:
                TextureName = "Road_A_a14";
                break;
            case 25:
            case 35:
                TextureName = "Road_A_a15";
                break;
            case 26:
                TextureName = "Road_A_a16";
                break;
            case 27:
                TextureName = "Road_A_a17";
                break;
            case 28:
                TextureName = "Road_A_a18";
                break;
            case 29:
                TextureName = "Road_A_a19";
                break;
            case 30:
                TextureName = "Road_A_a20";
                break;
            case 31:
                TextureName = "Road_A_a21";
                break;
            case 32:
                TextureName = "Road_A_a22";
                break;
            case 33:
                TextureName = "Road_A_a23";
                break;
            default:
                TextureName = "Road_A_a01";
                break;
        }
        RCObject.Init(TextureName, UIWidget.Pivot.Center);
        RCObject.UIUnit.gameObject.transform.position = GlobalFunction.GetBuildViewPosition(_X, _Y, 1);	
        // Must run after the position is set, because the edge adjustment offsets from that
        // position.
        EdgeRoadFix(Kind, _X, _Y);

        // Kinds 26 to 33 get depth 2 and the other fixed road kinds get depth 1, while InitRoad
        // and InitSceneRoad use depth 0.
        switch (Kind)
        {
            case 26:
			case 27:
			case 28:
			case 29:
			case 30:
			case 31:
			case 32:
			case 33:
                RCObject.Depth = 2;
                break;
            default:
                RCObject.Depth = 1;
                break;
        }
    }

    private void EdgeRoadFix(byte Kind, byte X, byte Y)
    {
        // Only border cells (0 or 23 on either axis) are adjusted, and only for kinds 34 to 37.
        // Each is shifted 96 units along one axis and turned 180 degrees about z. For example,
        // kind 35 at (0, 5) moves 96 along minus x from its cell position and is flipped.
        if (X == 0
            || Y == 0
            || X == 23
            || Y == 23)
        {
            if (Kind == 35)
            {
				RCObject.UIUnit.gameObject.transform.position = RCObject.UIUnit.gameObject.transform.position - new Vector3(96, 0, 0);
				RCObject.UIUnit.gameObject.transform.localEulerAngles = new Vector3(0, 0, 180);
            }
            else if (Kind == 36)
            {
				RCObject.UIUnit.gameObject.transform.position = RCObject.UIUnit.gameObject.transform.position + new Vector3(96, 0, 0);
				RCObject.UIUnit.gameObject.transform.localEulerAngles = new Vector3(0, 0, 180);
            }
            else if (Kind == 34)
            {
				RCObject.UIUnit.gameObject.transform.position = RCObject.UIUnit.gameObject.transform.position - new Vector3(0, 96, 0);
				RCObject.UIUnit.gameObject.transform.localEulerAngles = new Vector3(0, 0, 180);
            }
            else if (Kind == 37)
            {
				RCObject.UIUnit.gameObject.transform.position = RCObject.UIUnit.gameObject.transform.position + new Vector3(0, 96, 0);
				RCObject.UIUnit.gameObject.transform.localEulerAngles = new Vector3(0, 0, 180);
            }
        }
    }

    public void InitBrokenBuild(byte X, byte Y, byte Size)
    {
        _X = X;
        _Y = Y;
		GlobalFunction.SetCameraRotate(RCObject.UIUnit.gameObject);
        // Sizes 2, 3 and 4 choose their own sprite, and any other size uses the size-2 sprite. The
        // position below still uses the given Size.
        switch (Size)
        {
            case 2:
                RCObject.Init("BlokenBuild_2", UIWidget.Pivot.Center);
                break;
            case 3:
                RCObject.Init("BlokenBuild_3", UIWidget.Pivot.Center);
                break;
            case 4:
                RCObject.Init("BlokenBuild_4", UIWidget.Pivot.Center);
                break;
            default:
                RCObject.Init("BlokenBuild_2", UIWidget.Pivot.Center);
                break;
        }

		RCObject.UIUnit.gameObject.transform.position = GlobalFunction.GetBuildViewPosition(_X, _Y, Size);	

        RCObject.Depth = 1;
    }

    public void InitSceneRoad(int X, int Y)
    {
		DataInfo data = Main.TableManager.GetDataInfo(102);
		if (data.ID == 0)
		{
			return;
		}
        // 255 is outside 0..23, so IsInMap reports false and the editing checks treat the unit as
        // off-map. The sprite is placed with scene-view coordinates taken from the int arguments
        // instead.
        _X = 255;
        _Y = 255;

        RCObject.Init(data.TextureName, UIWidget.Pivot.Center);
		RCObject.UIUnit.gameObject.transform.position = GlobalFunction.GetSceneViewPosition(X, Y, 1);	
        RCObject.Depth = 0;
    }

    public bool Viewable
    {
        get
        {
            // Visibility is the active state of the render object's own GameObject, not of its
            // parents.
            return RCObject.UIUnit.gameObject.activeSelf;
        }
        set
        {
            GlobalFunction.SetActiveCarefully(RCObject.UIUnit.gameObject, value);
        }
    }

    /// <summary>
    /// 設定地塊坐標
    /// </summary>
    /// <param name="pos"></param>
    public virtual void rePosition(RBlockPos pos)
    {
        // Snaps the sprite to the build-view position of the new cell as a one-cell object. The
        // editing subclass adds its drag offset after this call.
        _X = pos.X;
        _Y = pos.Y;
		RCObject.UIUnit.gameObject.transform.position = GlobalFunction.GetBuildViewPosition(_X, _Y,1);	
    }

    /// <summary>
    /// 是否還在城市範圍內
    /// </summary>
    /// <returns></returns>
    public bool IsInMap()
    {
        // Valid cells are 0 to 23 on both axes.
        if (_X < 0)
            return false;
        if (_X >= 24)
            return false;
        if (_Y < 0)
            return false;
        if (_Y >= 24)
            return false;
        return true;
    }

    public RBlockPos getMapPosition()
    {
        // Builds a new position value from the current cell on each call.
        return new RBlockPos(_X, _Y);
    }
}
