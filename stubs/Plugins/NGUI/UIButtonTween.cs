// Stands in for NGUI's UIButtonTween: a click plays the tweens of the target (of one group).
using UnityEngine;

public class UIButtonTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup = 0;
    /// <summary>AnimationOrTween.Direction.</summary>
    public AnimationOrTweenValue playDirection = new AnimationOrTweenValue(1);
    public bool resetOnPlay = false;
    /// <summary>AnimationOrTween.EnableCondition.</summary>
    public AnimationOrTweenValue ifDisabledOnPlay = new AnimationOrTweenValue(0);

    public void OnClick()
    {
        if (enabled) Play(true);
    }

    public void Play(bool forward)
    {
        GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;
        if (!go.activeInHierarchy)
        {
            if (ifDisabledOnPlay.value != 1) return;
            go.SetActive(true);
        }
        if (playDirection.value == -1) forward = !forward;
        // Only tweens on the target itself play here, whereas NGUI's includeChildren option also
        // gathers its children's tweens.
        foreach (UITweener tw in go.GetComponents<UITweener>())
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (playDirection.value == 0) tw.Toggle();
            else tw.Play(forward);
            if (resetOnPlay) tw.Reset();
        }
    }
}
