// Stands in for NGUI's UIButtonPlayAnimation: a click plays the target's animation forward
// (ActiveAnimation), then the finish callbacks run.
using UnityEngine;

public class UIButtonPlayAnimation : MonoBehaviour
{
    public Animation target;
    public string clipName;
    /// <summary>AnimationOrTween.Direction.</summary>
    public AnimationOrTweenValue playDirection = new AnimationOrTweenValue(1);
    /// <summary>AnimationOrTween.DisableCondition.</summary>
    public AnimationOrTweenValue disableWhenFinished = new AnimationOrTweenValue(0);
    public GameObject eventReceiver;
    public string callWhenFinished;
    public ActiveAnimation.OnFinished onFinished;

    /// <summary>
    /// Only a click plays it here, whereas NGUI's trigger field can pick hover, press and other
    /// events.
    /// </summary>
    void OnClick()
    {
        if (enabled) Play(true);
    }

    public void Play(bool forward)
    {
        if (target == null) target = GetComponentInChildren<Animation>();
        if (target == null) return;
        int dir = forward ? playDirection.value : -playDirection.value;
        ActiveAnimation anim = ActiveAnimation.Play(target, clipName, dir, 0, disableWhenFinished.value);
        if (anim == null) return;
        anim.onFinished = onFinished;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
        {
            anim.eventReceiver = eventReceiver;
            anim.callWhenFinished = callWhenFinished;
        }
        else anim.eventReceiver = null;
    }
}
