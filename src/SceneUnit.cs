using UnityEngine;

/// <summary>
/// 場景單位：scenery, animated scenery and treasure objects that SceneManage places around and on
/// the map. They take no part in battle; X and Y are scene cells and may lie outside the 24 by 24
/// grid.
/// </summary>
public class SceneUnit : ObjectInterface
{
    protected byte _ID;
    protected int _X;
    protected int _Y;
    public int UnitID;
    public RenderContral RCObject;

    /// <summary>
    /// Standing scenery under "Render Root", turned to face the camera.
    /// </summary>
    public SceneUnit()
    {
        RCObject = new RenderContral();
        GlobalFunction.SetCameraRotate(RCObject.UIUnit.gameObject);
    }

    /// <summary>
    /// Scenery lying flat under the named render root, such as "Render Ground".
    /// </summary>
    public SceneUnit(string RenderName)
    {
        RCObject = new RenderContral(RenderName);
    }

    public void Destroy()
    {
        if (RCObject != null)
        {
            RCObject.Destroy();
            RCObject = null;
        }
    }

    /// <summary>
    /// A still picture: the table entry's texture.
    /// </summary>
    public void InitSceneUnit(byte ID, int X, int Y)
    {
        DataInfo data = Main.TableManager.GetDataInfo(ID);
        if (data.ID == 0)
            return;

        _ID = ID;
        _X = X;
        _Y = Y;

        RCObject.Init(data.TextureName, UIWidget.Pivot.Center);
        RCObject.Position = GlobalFunction.GetSceneViewPosition(_X, _Y, data.BuildSize);
    }

    /// <summary>
    /// An animated picture: the entry's action 0 loops.
    /// </summary>
    public void InitSceneAnimaUnit(byte ID, int X, int Y)
    {
        DataInfo data = Main.TableManager.GetDataInfo(ID);
        if (data.ID == 0)
            return;

        _ID = ID;
        _X = X;
        _Y = Y;

        RCObject.Init(ID, 0, UIWidget.Pivot.Center);
        RCObject.Position = GlobalFunction.GetSceneViewPosition(_X, _Y, data.BuildSize);
    }

    /// <summary>
    /// A treasure standing on a map cell; SceneManage adds its pulsing tween.
    /// </summary>
    public void InitTreasureUnit(byte ID, int X, int Y)
    {
        DataInfo data = Main.TableManager.GetDataInfo(ID);
        if (data.ID == 0)
            return;

        _ID = ID;
        _X = X;
        _Y = Y;

        RCObject.Init(data.TextureName, UIWidget.Pivot.Bottom);
        RCObject.Position = GlobalFunction.GetBuildViewPosition((byte)_X, (byte)_Y, 1);
    }
}
