// Stands in for NGUI's UIAtlas: an atlas prefab whose sprites are named, not drawn. Its sprite
// list is read from the prefab's child objects, one sprite per child name (the view text lists
// the sprite names as lines under the atlas prefab).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public class Sprite
    {
        public string name;
        public Rect outer = new Rect(0f, 0f, 1f, 1f);
    }

    [SerializeField] Material mMat;
    List<Sprite> mSprites;

    public Material spriteMaterial { get { if (mMat == null) mMat = new Material(Shader.Find("Unlit/Transparent Colored")); return mMat; } set { mMat = value; } }

    public Texture texture { get { return spriteMaterial.mainTexture; } }

    public List<Sprite> spriteList
    {
        get
        {
            if (mSprites == null)
            {
                mSprites = new List<Sprite>();
                for (int i = 0; i < transform.childCount; ++i)
                    mSprites.Add(new Sprite { name = transform.GetChild(i).name });
            }
            return mSprites;
        }
    }

    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (Sprite s in spriteList)
            if (s.name == name) return s;
        return null;
    }
}
