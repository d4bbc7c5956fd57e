// Stands in for NGUI's NGUITools: the helpers the game calls. Sounds are not played.
using UnityEngine;

public static class NGUITools
{
    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return UnityEngine.Random.Range(min, max + 1);
    }

    /// <summary>
    /// NGUI plays the clip on an AudioSource and returns that source; this stub ignores the clip
    /// and always returns null.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip)
    {
        return null;
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null) Attach(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null) Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        string s = typeof(T).Name;
        go.name = s.StartsWith("UI") ? s.Substring(2) : s;
        return go.AddComponent<T>();
    }

    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth);
        T widget = AddChild<T>(go);
        widget.depth = depth + 1;
        widget.transform.localScale = new Vector3(100f, 100f, 1f);
        return widget;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISprite sprite = AddWidget<UISprite>(go);
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        Collider col = go.GetComponent<Collider>();
        BoxCollider box = col as BoxCollider;
        if (box == null)
        {
            if (col != null) Object.Destroy(col);
            box = go.AddComponent<BoxCollider>();
        }
        // NGUI also sizes and centres the box to fit the widgets under the object; this stub
        // leaves the collider's default size and centre.
        box.isTrigger = true;
        return box;
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
    }

    /// <summary>
    /// Removes NGUI's colour codes, [rrggbb] and [-].
    /// </summary>
    public static string StripSymbols(string text)
    {
        if (text == null) return null;
        for (int i = 0; i < text.Length; )
        {
            int len = SymbolLength(text, i);
            if (len > 0) text = text.Remove(i, len);
            else ++i;
        }
        return text;
    }

    static int SymbolLength(string text, int i)
    {
        if (text[i] != '[') return 0;
        if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') return 3;
        if (i + 7 < text.Length && text[i + 7] == ']')
        {
            for (int j = i + 1; j < i + 7; ++j)
                if (!System.Uri.IsHexDigit(text[j])) return 0;
            return 8;
        }
        return 0;
    }

    internal static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }
}
