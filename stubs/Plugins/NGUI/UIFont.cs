// Stands in for NGUI's UIFont: a font prefab with its material and dynamic font; no glyphs.
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public enum SymbolStyle
    {
        None,
        Uncolored,
        Colored,
    }

    [SerializeField] Material mMat;
    [SerializeField] Font mDynamicFont;
    [SerializeField] int mDynamicFontSize = 16;
    [SerializeField] FontStyle mDynamicFontStyle = FontStyle.Normal;

    public Material material { get { if (mMat == null) mMat = new Material(Shader.Find("Unlit/Transparent Colored")); return mMat; } set { mMat = value; } }

    public Font dynamicFont { get { if (mDynamicFont == null) mDynamicFont = new Font(name); return mDynamicFont; } set { mDynamicFont = value; } }

    public int dynamicFontSize { get { return mDynamicFontSize; } set { mDynamicFontSize = value; } }

    public FontStyle dynamicFontStyle { get { return mDynamicFontStyle; } set { mDynamicFontStyle = value; } }

    /// <summary>
    /// In units of the font size: the longest line in characters by the number of lines.
    /// </summary>
    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
    {
        return PrintedSize(encoding ? NGUITools.StripSymbols(text) : text);
    }

    internal static Vector2 PrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        string[] lines = text.Split('\n');
        int width = 0;
        foreach (string line in lines) width = Mathf.Max(width, line.Length);
        return new Vector2(width, lines.Length);
    }
}
