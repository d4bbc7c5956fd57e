// Stands in for NGUI's TypewriterEffect: reveals its label's text a character at a time with
// game time, then removes itself.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 40;

    UILabel mLabel;
    string mText;
    int mOffset = 0;
    float mNextChar = 0f;

    void Update()
    {
        if (mLabel == null)
        {
            mLabel = GetComponent<UILabel>();
            mLabel.supportEncoding = false;
            mText = mLabel.processedText;
        }
        if (mOffset < mText.Length)
        {
            if (mNextChar <= Time.time)
            {
                charsPerSecond = Mathf.Max(1, charsPerSecond);
                float delay = 1f / charsPerSecond;
                char c = mText[mOffset];
                if (c == '.' || c == '\n' || c == '!' || c == '?') delay *= 4f;
                mNextChar = Time.time + delay;
                mLabel.text = mText.Substring(0, ++mOffset);
            }
        }
        else Destroy(this);
    }
}
