// Stands in for NGUI's UITiledSprite (NGUI 2): a sprite of the Tiled type.
public class UITiledSprite : UISlicedSprite
{
    public override Type type { get { return Type.Tiled; } }
}
