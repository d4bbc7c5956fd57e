// Stands in for NGUI's UITexture: a widget that keeps its material and texture.
using UnityEngine;

public class UITexture : UIWidget
{
    [SerializeField] Material mMat;
    [SerializeField] Texture mTexture;

    public Material material { get { return mMat; } set { mMat = value; } }

    public Texture mainTexture { get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); } set { mTexture = value; } }
}
