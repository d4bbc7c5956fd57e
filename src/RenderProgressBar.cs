/*
 * Builds and drives a world-space NGUI health bar: a slider whose background and foreground sliced
 * sprites and label hang under the "Render Root2" object. InitHPBar must run before Position is
 * set, because Position reads the half-sizes it stores. SetGeneral and SetHpBarheight rescale both
 * sprites and refresh the slider's fullSize, and SetHPBar sets the fill and toggles visibility.
 * Destroy removes the object and clears the slider and sprite references.
 */
using System;
using UnityEngine;

public class RenderProgressBar : ObjectInterface
{
    /// <summary>
    /// Both sprites share this depth. The foreground is kept in front by its z offset instead.
    /// </summary>
    public const int PROGRESS_DEPTH = 100000;

    UISlider _UIProgressBar;
    UISlicedSprite _UIBack;
    UISlicedSprite _UIFront;
    UILabel _UILabel;
    int HalfX;
    int HalfY;
    float heightRatio = 1;

    public RenderProgressBar()
    {
        //Progress Bar
        GameObject proBarObj = new GameObject("HPBarObject");
        _UIProgressBar = proBarObj.AddComponent<UISlider>();
        // GameObject.Find needs "Render Root2" to exist when the constructor runs. Its layer is
        // copied down to each widget.
        _UIProgressBar.gameObject.transform.parent = GameObject.Find("Render Root2").gameObject.transform;
        _UIProgressBar.gameObject.layer = _UIProgressBar.transform.parent.gameObject.layer;
        _UIProgressBar.gameObject.transform.position = Vector3.zero;

        //Background
        _UIBack = NGUITools.AddWidget<UISlicedSprite>(proBarObj);
        _UIBack.name = "Background";
        _UIBack.pivot = UIWidget.Pivot.Left;
        _UIBack.cachedTransform.localPosition = Vector3.zero;
        _UIBack.gameObject.layer = _UIProgressBar.gameObject.layer;
        _UIBack.depth = PROGRESS_DEPTH;
        // Foreground
        _UIFront = NGUITools.AddWidget<UISlicedSprite>(proBarObj);
        _UIFront.name = "Foreground";
        _UIFront.pivot = UIWidget.Pivot.Left;
        _UIFront.cachedTransform.localPosition = Vector3.zero;
        // One unit closer on z than the background, since their depths are equal.
        _UIFront.gameObject.transform.localPosition = new Vector3(0, 0, -1);
        _UIFront.gameObject.layer = _UIProgressBar.gameObject.layer;
        _UIFront.depth = PROGRESS_DEPTH;

        _UIProgressBar.foreground = _UIFront.transform;
        _UILabel = GlobalFunction.Add_Label(proBarObj,22);
    }

    public UISlider UIProgressBar
    {
        get { return _UIProgressBar; }
    }
    public UISlicedSprite UIBack
    {
        get { return _UIBack; }
    }
    public UISlicedSprite UIFront
    {
        get { return _UIFront; }
    }

    public bool Active
    {
        set { GlobalFunction.SetActiveCarefully(UIProgressBar.gameObject, value); }
        get { return UIProgressBar.gameObject.activeSelf; }
    }

    public Vector3 Position
    {
        // The pivot is Left, so the bar is shifted left and up by half its size, which places it
        // relative to the given point. Z is multiplied by heightRatio. With Width 60, Height 8 and
        // ratio 1, the point (100,50,2) gives (70,54,2). After SetGeneral, z becomes 3.
        set { UIProgressBar.gameObject.transform.position = new Vector3(value.x - HalfX, value.y + HalfY, value.z * heightRatio); }
        get { return UIProgressBar.gameObject.transform.position; }
    }


    public void Destroy()
    {
        UnityEngine.MonoBehaviour.Destroy(_UIProgressBar.gameObject);
        _UIProgressBar = null;
        _UIBack = null;
        _UIFront = null;
    }


    public void InitHPBar(string FrontTexture, string BackTexture, int Width, int Height)
    {
        UIAtlas FrontAtlas=Main.TextureManager.GetAtlasFromTexture(FrontTexture);
        UIAtlas BackAtlas=Main.TextureManager.GetAtlasFromTexture(BackTexture);

        _UIBack.atlas = BackAtlas;
        _UIBack.spriteName = BackTexture;
        _UIBack.transform.localScale = new Vector3(Width, Height, 1);
        _UIBack.MakePixelPerfect();

        _UIFront.atlas = FrontAtlas; 
        _UIFront.spriteName = FrontTexture;
        _UIFront.transform.localScale = new Vector3(Width, Height, 1);
        _UIFront.MakePixelPerfect();
		
        // The slider's full size follows the foreground sprite's scale.
        _UIProgressBar.fullSize = _UIFront.transform.localScale;

        // Integer division, so Width 61 gives 30. These values are not updated by later rescaling.
        HalfX = Width / 2;
        HalfY = Height / 2;
    }

    public void SetGeneral()
    {
        heightRatio = 1.5f;

        Vector3 HPBarvector = new Vector3(heightRatio, heightRatio, 1);

        // The new scale multiplies the existing one, so repeated calls compound. Two SetGeneral
        // calls give 2.25 times the size.
        _UIBack.transform.localScale = Vector3.Scale(_UIBack.transform.localScale, HPBarvector);
        _UIFront.transform.localScale = Vector3.Scale(_UIFront.transform.localScale, HPBarvector);
        _UIProgressBar.fullSize = _UIFront.transform.localScale;
    }

    public void SetHpBarheight(float Size)
    {
        heightRatio = Size;

        Vector3 HPBarvector = new Vector3(heightRatio, heightRatio, 1);

        // Size 2 on a 60x8 bar gives 120x16 and leaves z unchanged.
        _UIBack.transform.localScale = Vector3.Scale(_UIBack.transform.localScale, HPBarvector);
        _UIFront.transform.localScale = Vector3.Scale(_UIFront.transform.localScale, HPBarvector);
        _UIProgressBar.fullSize = _UIFront.transform.localScale;
    }


    public void HPBarColor(Color BarColor)
    {
        _UIFront.color = BarColor;
    }


    public void SetHPBar(ushort MaxHP, ushort NowHP)
    {
        if (MaxHP != 0)
        {
            // NowHP 30 with MaxHP 120 gives a fill of 0.25.
            _UIProgressBar.sliderValue = (float)(((float)NowHP) / ((float)MaxHP));
            // A hidden bar appears once HP drops below full. A bar that is already visible stays
            // shown when it refills.
            if (Active == false && _UIProgressBar.sliderValue != 1)
            {
                Active = true;
            }
            if (_UIProgressBar.sliderValue <= 0)
                Active = false;
        }
        else
        {
            // A zero MaxHP skips the division and empties the fill without changing visibility.
            _UIProgressBar.sliderValue = 0;
        }
    }

    public void SetTitleText(string Text)
    {
        if(_UILabel!=null)
        {
            _UILabel.text = Text;
        }
    }
}
