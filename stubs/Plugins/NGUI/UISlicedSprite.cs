// Stands in for NGUI's UISlicedSprite (NGUI 2): a sprite of the Sliced type.
public class UISlicedSprite : UISprite
{
    public override Type type { get { return Type.Sliced; } }
}
