// Stands in for NGUI's UISprite: keeps the atlas and sprite name; art is a placeholder.
using UnityEngine;

public class UISprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
    }

    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    [SerializeField] Type mType = Type.Simple;

    public virtual Type type { get { return mType; } set { mType = value; } }

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    public UIAtlas.Sprite GetAtlasSprite()
    {
        return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
    }
}
