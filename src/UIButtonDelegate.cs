using UnityEngine;

/// <summary>
/// The game's click component on NGUI objects. NGUI sends OnClick, OnPress, OnDrag and OnHover to
/// the touched object; this turns them into the events the screens bind, with the component itself
/// as sender and a null e, which the handlers read as a real tap. Tag and Tag2 carry the value a
/// shared handler needs to tell its buttons apart. While the component is disabled no event is
/// raised.
/// </summary>
public class UIButtonDelegate : MonoBehaviour
{
    public delegate void eventHandler(object sender, object e);

    public delegate void dragEventHandler(object sender, object e, Vector2 delta);

    public eventHandler OnClick_Event;

    public eventHandler OnPress_Event;

    public eventHandler OnRelease_Event;

    public eventHandler OnMouseOut_Event;

    public dragEventHandler OnDrag_Event;

    public int Tag;

    public int Tag2;

    /// <summary>
    /// The component on go, added when go has none yet. The overloads with tags also set them.
    /// </summary>
    public static UIButtonDelegate Get(GameObject go)
    {
        UIButtonDelegate buttonDelegate = go.GetComponent<UIButtonDelegate>();
        if (buttonDelegate == null)
        {
            buttonDelegate = go.AddComponent<UIButtonDelegate>();
        }
        return buttonDelegate;
    }

    public static UIButtonDelegate Get(GameObject go, int tag)
    {
        UIButtonDelegate buttonDelegate = Get(go);
        buttonDelegate.Tag = tag;
        return buttonDelegate;
    }

    public static UIButtonDelegate Get(GameObject go, int tag, int tag2)
    {
        UIButtonDelegate buttonDelegate = Get(go, tag);
        buttonDelegate.Tag2 = tag2;
        return buttonDelegate;
    }

    void OnClick()
    {
        if (enabled && OnClick_Event != null)
        {
            OnClick_Event(this, null);
        }
    }

    void OnPress(bool isPressed)
    {
        if (!enabled)
        {
            return;
        }
        if (isPressed)
        {
            if (OnPress_Event != null)
            {
                OnPress_Event(this, null);
            }
        }
        else
        {
            if (OnRelease_Event != null)
            {
                OnRelease_Event(this, null);
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && OnDrag_Event != null)
        {
            OnDrag_Event(this, null, delta);
        }
    }

    /// <summary>
    /// NGUI reports the pointer leaving the object as OnHover(false).
    /// </summary>
    void OnHover(bool isOver)
    {
        if (enabled && !isOver && OnMouseOut_Event != null)
        {
            OnMouseOut_Event(this, null);
        }
    }
}
