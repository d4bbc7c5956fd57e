// Stands in for NGUI's renderer and UICamera's input: the UI as text, and taps and typing by
// object name or path (the Player's show, tap and type commands).
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class UIStandIn
{
    /// <summary>
    /// Every active root tree that holds widgets, indented two spaces a level: the object's name,
    /// then a label's "text", a sprite's name, [button] when a tap reaches something there,
    /// input "value", slider value and checkbox state. Inactive or off-screen objects and branches
    /// with none of these are left out.
    /// </summary>
    public static string Show()
    {
        List<Transform> roots = new List<Transform>();
        foreach (UIWidget w in Object.FindObjectsOfType<UIWidget>())
        {
            Transform root = w.transform.root;
            if (!roots.Contains(root)) roots.Add(root);
        }
        StringBuilder sb = new StringBuilder();
        foreach (Transform root in roots) ShowTree(root, 0, sb);
        return sb.ToString();
    }

    static bool ShowTree(Transform t, int level, StringBuilder sb)
    {
        // A screen hidden by moving it off the screen (as UI_Loading's Close does) is not drawn either.
        if (!t.gameObject.activeInHierarchy || Mathf.Abs(t.localPosition.x) > Screen.width || Mathf.Abs(t.localPosition.y) > Screen.height) return false;
        string own = Describe(t.gameObject);
        int start = sb.Length;
        bool any = false;
        for (int i = 0; i < t.childCount; ++i)
            any |= ShowTree(t.GetChild(i), level + 1, sb);
        if (!any && own.Length == 0) return false;
        sb.Insert(start, new string(' ', level * 2) + t.name + own + "\n");
        return true;
    }

    static string Describe(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        foreach (UILabel label in go.GetComponents<UILabel>())
            if (label.enabled) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        foreach (UISprite sprite in go.GetComponents<UISprite>())
            if (sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(' ').Append(sprite.spriteName);
        if (IsClickable(go)) sb.Append(" [button]");
        UIInput input = go.GetComponent<UIInput>();
        if (input != null) sb.Append(" input \"").Append(input.text).Append('"');
        UISlider slider = go.GetComponent<UISlider>();
        if (slider != null) sb.Append(" slider ").Append(slider.sliderValue.ToString("0.##", CultureInfo.InvariantCulture));
        UICheckbox checkbox = go.GetComponent<UICheckbox>();
        if (checkbox != null) sb.Append(checkbox.isChecked ? " checked" : " unchecked");
        return sb.ToString();
    }

    /// <summary>
    /// An object a tap reaches: one with an enabled collider, or with a component that takes
    /// OnClick or OnPress (UIButton, UIEventListener, the game's UIButtonDelegate ...), unless
    /// its collider or its UIButton is disabled.
    /// </summary>
    static bool IsClickable(GameObject go)
    {
        if (IsDisabled(go)) return false;
        if (go.collider != null) return true;
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            System.Type type = mb.GetType();
            if (HasMethod(type, "OnClick") || HasMethod(type, "OnPress")) return true;
        }
        return false;
    }

    static bool IsDisabled(GameObject go)
    {
        Collider col = go.collider;
        if (col != null && !col.enabled) return true;
        UIButton button = go.GetComponent<UIButton>();
        return button != null && !button.isEnabled;
    }

    static bool HasMethod(System.Type type, string name)
    {
        for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (System.Reflection.MethodInfo m in t.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                if (m.Name == name) return true;
        return false;
    }

    /// <summary>
    /// What UICamera does for a touch that starts and ends on the object: OnPress(true),
    /// OnPress(false), OnClick, sent to its components. The object is found by name or by the
    /// end of its path ("UI_Main/Btn_Back"), among active objects; a clickable one comes first.
    /// False when there is none, or when its collider or UIButton is disabled.
    /// </summary>
    public static bool Tap(string nameOrPath)
    {
        return Press(nameOrPath, null, null) && Release();
    }

    /// <summary>The same touch at a point of a world object (a ground cell) seen at screen position screen.</summary>
    public static bool Tap(string nameOrPath, Vector3 point, Vector2 screen)
    {
        return Press(nameOrPath, point, screen) && Release();
    }

    static GameObject s_Pressed;
    static Vector2 s_PressedAt;
    static float s_Moved;

    /// <summary>
    /// A touch goes down on the object, at point (seen at screen) or else at the object's own position:
    /// UICamera's raycast hit (lastHit: its collider and the point) and lastTouchPosition, then OnPress(true).
    /// </summary>
    public static bool Press(string nameOrPath, Vector3? point, Vector2? screen)
    {
        GameObject go = Find(nameOrPath, null);
        if (go == null || IsDisabled(go)) return false;
        Hit(go, point, screen);
        s_Pressed = go;
        s_PressedAt = UICamera.lastTouchPosition;
        s_Moved = 0f;
        UICamera.Notify(go, "OnPress", true);
        return true;
    }

    /// <summary>
    /// The pressed touch moves over the object found by name at point (seen at screen), or else at the
    /// object's own position: the raycast's hit is that object, and the pressed object gets
    /// OnDrag(delta), as NGUI sends it.
    /// </summary>
    public static bool DragTo(string nameOrPath, Vector3? point, Vector2? screen)
    {
        GameObject go = Find(nameOrPath, null);
        if (s_Pressed == null || go == null) return false;
        Vector2 from = UICamera.lastTouchPosition;
        Hit(go, point, screen);
        Vector2 delta = UICamera.lastTouchPosition - from;
        s_Moved = Mathf.Max(s_Moved, (UICamera.lastTouchPosition - s_PressedAt).magnitude);
        if (delta != Vector2.zero) UICamera.Notify(s_Pressed, "OnDrag", delta);
        return true;
    }

    /// <summary>
    /// The touch comes up: OnPress(false) to the pressed object, then OnClick when it ends over that
    /// object and moved no further than NGUI's touch click threshold (40 pixels).
    /// </summary>
    public static bool Release()
    {
        GameObject go = s_Pressed;
        if (go == null) return false;
        s_Pressed = null;
        UICamera.Notify(go, "OnPress", false);
        if (s_Moved <= 40f && UICamera.hoveredObject == go) UICamera.Notify(go, "OnClick", null);
        return true;
    }

    static void Hit(GameObject go, Vector3? point, Vector2? screen)
    {
        Vector3 at = point ?? go.transform.position;
        UICamera.hoveredObject = go;
        UICamera.lastHit = new RaycastHit { collider = go.collider, point = at };
        UICamera.lastTouchPosition = screen ?? new Vector2(at.x + Screen.width / 2f, at.y + Screen.height / 2f);
    }

    /// <summary>
    /// Types text into the active UIInput found by name or path and submits it (onSubmit, then
    /// eventReceiver.functionName). False when there is no such input.
    /// </summary>
    public static bool Type(string nameOrPath, string text)
    {
        GameObject go = Find(nameOrPath, typeof(UIInput));
        if (go == null) return false;
        go.GetComponent<UIInput>().Submit(text);
        return true;
    }

    static GameObject Find(string nameOrPath, System.Type needs)
    {
        string[] path = nameOrPath.Trim('/').Split('/');
        GameObject first = null;
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            if (!Matches(t, path)) continue;
            if (needs != null && t.GetComponent(needs) == null) continue;
            if (needs != null || IsClickable(t.gameObject)) return t.gameObject;
            if (first == null) first = t.gameObject;
        }
        return first;
    }

    static bool Matches(Transform t, string[] path)
    {
        for (int i = path.Length - 1; i >= 0; --i, t = t.parent)
            if (t == null || t.name != path[i]) return false;
        return true;
    }
}
