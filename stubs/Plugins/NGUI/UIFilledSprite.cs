// Stands in for NGUI's UIFilledSprite (NGUI 2): a sprite of the Filled type with its fill amount.
using UnityEngine;

public class UIFilledSprite : UISprite
{
    [SerializeField] float mFillAmount = 1f;

    public override Type type { get { return Type.Filled; } }

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
