// Stands in for NGUI's UISpriteAnimation: steps its sprite through the atlas sprites whose names
// start with the prefix, with game time.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public bool loop = true;

    [SerializeField] int mFPS = 30;
    [SerializeField] string mPrefix = "";
    UISprite mSprite;
    float mDelta = 0f;
    int mIndex = 0;
    bool mActive = true;
    List<string> mSpriteNames = new List<string>();

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

    public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }

    public bool isPlaying { get { return mActive; } }

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (mActive && mSpriteNames.Count > 1 && mFPS > 0)
        {
            mDelta += Time.deltaTime;
            float rate = 1f / mFPS;
            if (rate < mDelta)
            {
                mDelta = (rate > 0f) ? mDelta - rate : 0f;
                if (++mIndex >= mSpriteNames.Count)
                {
                    mIndex = 0;
                    mActive = loop;
                }
                // This stub does not make the sprite pixel-perfect after each frame change, unlike
                // NGUI.
                if (mActive) mSprite.spriteName = mSpriteNames[mIndex];
            }
        }
    }

    void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite != null && mSprite.atlas != null)
        {
            foreach (UIAtlas.Sprite sprite in mSprite.atlas.spriteList)
                if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix)) mSpriteNames.Add(sprite.name);
            mSpriteNames.Sort();
        }
    }

    public void Reset()
    {
        mActive = true;
        mIndex = 0;
        if (mSprite != null && mSpriteNames.Count > 0) mSprite.spriteName = mSpriteNames[mIndex];
    }
}
