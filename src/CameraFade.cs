using System;
using UnityEngine;

/// <summary>
/// Full-screen black fade drawn over the camera. Main adds it on first use (Main.FadeCamera).
/// FadeIn clears the black, FadeOut covers the screen with it and then raises FadOutIsdone.
/// </summary>
public class CameraFade : MonoBehaviour
{
    /// <summary>
    /// Seconds one fade takes.
    /// </summary>
    public float FadeTime = 1.0f;

    /// <summary>
    /// Raised once each time a FadeOut reaches full black.
    /// </summary>
    public Action FadOutIsdone;

    private Texture2D _FadeTexture;
    private float _Alpha = 0f;          //目前黑幕透明度
    private float _TargetAlpha = 0f;    //目標透明度

    private void Awake()
    {
        _FadeTexture = new Texture2D(1, 1);
        _FadeTexture.SetPixel(0, 0, Color.black);
        _FadeTexture.Apply();
    }

    /// <summary>
    /// Starts from full black and clears it.
    /// </summary>
    public void FadeIn()
    {
        _Alpha = 1f;
        _TargetAlpha = 0f;
    }

    /// <summary>
    /// Starts from clear and covers the screen with black.
    /// </summary>
    public void FadeOut()
    {
        _Alpha = 0f;
        _TargetAlpha = 1f;
    }

    private void Update()
    {
        if (_Alpha == _TargetAlpha)
            return;

        float step = (FadeTime > 0f) ? Time.deltaTime / FadeTime : 1f;
        _Alpha = Mathf.MoveTowards(_Alpha, _TargetAlpha, step);

        if (_Alpha == _TargetAlpha && _TargetAlpha == 1f)
        {
            if (FadOutIsdone != null)
                FadOutIsdone();
        }
    }

    private void OnGUI()
    {
        if (_Alpha <= 0f)
            return;

        Color oldColor = GUI.color;
        GUI.color = new Color(0f, 0f, 0f, _Alpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _FadeTexture);
        GUI.color = oldColor;
    }

    private void OnDestroy()
    {
        if (_FadeTexture != null)
            Destroy(_FadeTexture);
    }
}
