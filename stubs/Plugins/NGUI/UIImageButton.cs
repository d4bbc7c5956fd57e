// Stands in for NGUI's UIImageButton: swaps the target sprite's name on press.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;

    void OnEnable()
    {
        if (target == null) target = GetComponentInChildren<UISprite>();
        SetSprite(normalSprite);
    }

    void OnHover(bool isOver)
    {
        SetSprite(isOver ? hoverSprite : normalSprite);
    }

    void OnPress(bool pressed)
    {
        SetSprite(pressed ? pressedSprite : normalSprite);
    }

    /// <summary>
    /// A view gives no sprite names, so an empty one leaves the sprite as it is.
    /// </summary>
    void SetSprite(string spriteName)
    {
        if (target != null && !string.IsNullOrEmpty(spriteName)) target.spriteName = spriteName;
    }
}
