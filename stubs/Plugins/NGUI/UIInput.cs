// Stands in for NGUI's UIInput: keeps the typed text, shows it (or the default text) on its
// label, and on submit calls onSubmit and sends eventReceiver.functionName, as NGUI does on Enter.
// Text arrives from UIStandIn.Type.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public delegate void OnSubmit(string inputString);

    public static UIInput current;

    public UILabel label;
    public int maxChars = 0;
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";
    public OnSubmit onSubmit;

    string mText = "";
    string mDefaultText = "";
    bool mDoInit = true;
    bool mSelected = false;

    void Init()
    {
        if (!mDoInit) return;
        mDoInit = false;
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (label != null) mDefaultText = label.text;
    }

    public string defaultText
    {
        get { Init(); return mDefaultText; }
        set { Init(); mDefaultText = value; UpdateLabel(); }
    }

    public string text
    {
        get { Init(); return mText; }
        set { Init(); mText = value ?? ""; UpdateLabel(); }
    }

    public bool selected
    {
        get { return mSelected; }
        set { mSelected = value; UICamera.inputHasFocus = value; }
    }

    void UpdateLabel()
    {
        if (label != null) label.text = string.IsNullOrEmpty(mText) ? mDefaultText : mText;
    }

    /// <summary>
    /// What typing and Enter do: the text (cut to maxChars), then the submit.
    /// </summary>
    internal void Submit(string typed)
    {
        selected = true;
        text = (maxChars > 0 && typed.Length > maxChars) ? typed.Substring(0, maxChars) : typed;
        current = this;
        if (onSubmit != null) onSubmit(mText);
        if (eventReceiver == null) eventReceiver = gameObject;
        eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
        current = null;
        selected = false;
    }
}
