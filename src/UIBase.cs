/*
 * Base class for UI screens: opening activates the object and asks the UI manager to focus it,
 * closing deactivates it, and subclasses override these and the animation-finish hook.
 */
using UnityEngine;

public class UIBase : MonoBehaviour, UIInterface
{
    public enum UI_AnimationStatus
    {
        Open,
        Close,
        // Other names some screens use for the same two finishes.
        ANIMATION_IN = Open,
        OPEN_FINISH = Open,
        ANIMATION_OUT = Close
    }

    /// <summary>
    /// Generic method to get name of a UI component.
    /// </summary>
    /// <param name="component">UI component</param>
    /// <param name="name">UI component's name</param>
    /// <returns></returns>
    public static bool SetupComponentName(Component component, out string name)
    {
        name = string.Empty;

        if (component == null)
        {
            Debug.LogError("Argument \"component\" is null.");
            return false;
        }

        name = component.name;
        return true;
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
        Focus();
    }

    public virtual void Open(UIButtonPlayAnimation AniPlayer)
    {
        gameObject.SetActive(true);
        Focus();
        AniPlayer.playDirection = AnimationOrTween.Direction.Forward;
        AniPlayer.Play(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only plays the animation in reverse and leaves the object active, unlike the overload
    /// without a player, which deactivates it.
    /// </summary>
    public virtual void Close(UIButtonPlayAnimation AniPlayer)
    {
        AniPlayer.playDirection = AnimationOrTween.Direction.Reverse;
        AniPlayer.Play(true);
    }

    public virtual void Focus()
    {
        Main.UIManager.Focus(this);
    }

    /// <summary>
    /// Reads activeSelf, so a screen under an inactive parent still counts as opened.
    /// </summary>
    public virtual bool Opened
    {
        get
        {
            return this.gameObject.activeSelf;
        }
    }

    public virtual void WhenAnimationFinish(UI_AnimationStatus status)
    {

    }

    /// <summary>
    /// Logs the save data's Gold value under this object's name, or 0 when there is no save data.
    /// </summary>
    public virtual void NotifyNowDiamond()
    {
        Debug.Log(string.Format("[{0}] Notify Now Diamaond Num:{1}"
            , this.gameObject.name
            , (Main.SaveData == null) ? 0 : Main.SaveData.Gold));
    }
}
