// Stands in for NGUI's UILabel: keeps the text and its look; the text renderer (UIStandIn) prints it.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    [SerializeField] UIFont mFont;
    [SerializeField] string mText = "";
    [SerializeField] bool mEncoding = true;
    [SerializeField] int mMaxLineWidth = 0;
    [SerializeField] int mMaxLineCount = 0;
    [SerializeField] bool mShrinkToFit = false;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] Vector2 mEffectDistance = Vector2.one;

    public UIFont font { get { return mFont; } set { mFont = value; } }

    public string text { get { return mText; } set { mText = value ?? ""; } }

    public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }

    public int lineWidth { get { return mMaxLineWidth; } set { mMaxLineWidth = value; } }

    public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; } }

    public bool shrinkToFit { get { return mShrinkToFit; } set { mShrinkToFit = value; } }

    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }

    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

    public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }

    /// <summary>
    /// The text as printed. There are no glyph widths to wrap by, so only the maximum line
    /// count is applied.
    /// </summary>
    public string processedText
    {
        get
        {
            if (mMaxLineCount <= 0) return mText;
            string[] lines = mText.Split('\n');
            return lines.Length <= mMaxLineCount ? mText : string.Join("\n", lines, 0, mMaxLineCount);
        }
    }

    /// <summary>
    /// The printed size in units of the font size: the longest line in characters by the number
    /// of lines.
    /// </summary>
    public Vector2 relativeSize { get { return UIFont.PrintedSize(mEncoding ? NGUITools.StripSymbols(processedText) : processedText); } }
}
