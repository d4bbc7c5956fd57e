using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 可升級圖示閃爍：SceneManage.UpdatableBuildCheck creates one while any building shows the
/// upgrade icon. Every icon in SceneManage.UpdateableBuildLightList blinks in step, fading its
/// alpha in and out over FlashTime seconds.
/// </summary>
public class UpdateableBuildFlasher : MonoBehaviour
{
    /// <summary>
    /// Seconds for one fade in and out.
    /// </summary>
    public float FlashTime = 1.0f;

    /// <summary>
    /// The icons that blink. New icons copy allIcon[0].color so they join in step.
    /// </summary>
    public List<UISprite> allIcon = new List<UISprite>();

    private float _ShowTime = 0f;   //閃爍計時

    /// <summary>
    /// Takes the icons again from the scene's upgrade icon list.
    /// </summary>
    public void UISpriteUpdate()
    {
        Color nowColor = GetNowColor();
        allIcon.Clear();
        foreach (RenderContral icon in Main.SceneManager.UpdateableBuildLightList.Values)
        {
            if (icon == null || icon.UIUnit == null)
                continue;
            icon.UIUnit.color = nowColor;
            allIcon.Add(icon.UIUnit);
        }
    }

    /// <summary>
    /// Restarts the blink from fully clear.
    /// </summary>
    public void ShowTimeUpdate()
    {
        _ShowTime = 0f;
        SetAllColor(GetNowColor());
    }

    public void Close()
    {
        allIcon.Clear();
        Destroy(gameObject);
    }

    private void Update()
    {
        _ShowTime += Time.deltaTime;
        SetAllColor(GetNowColor());
    }

    private Color GetNowColor()
    {
        // PingPong runs 0..1..0 over FlashTime seconds.
        float alpha = (FlashTime > 0f) ? Mathf.PingPong(_ShowTime * 2f / FlashTime, 1f) : 1f;
        return new Color(1f, 1f, 1f, alpha);
    }

    private void SetAllColor(Color color)
    {
        for (int i = 0; i < allIcon.Count; i++)
        {
            if (allIcon[i] == null)
                continue;
            allIcon[i].color = color;
        }
    }
}
