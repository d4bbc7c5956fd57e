// Stands in for NGUI's ActiveAnimation: plays a clip on an Animation and reports its end. The
// engine stand-in's clips take no time, so a clip ends on the next frame's Update; then come
// onFinished, eventReceiver.callWhenFinished and the disabling the caller asked for.
using UnityEngine;

public class ActiveAnimation : MonoBehaviour
{
    public delegate void OnFinished(ActiveAnimation anim);

    public OnFinished onFinished;
    public GameObject eventReceiver;
    public string callWhenFinished;

    Animation mAnim;
    int mLastDirection = 0;
    int mDisableDirection = 0;
    bool mNotify = false;

    void Play(string clipName, int playDirection)
    {
        enabled = true;
        if (playDirection == 0) playDirection = (mLastDirection != 1) ? 1 : -1;
        if (string.IsNullOrEmpty(clipName)) mAnim.Play();
        else mAnim.Play(clipName);
        mLastDirection = playDirection;
        mNotify = true;
    }

    /// <summary>
    /// Directions and conditions are the numbers of AnimationOrTween's Direction (-1 Reverse,
    /// 0 Toggle, 1 Forward), EnableCondition (1 EnableThenPlay) and DisableCondition (-1 after
    /// reverse, 0 never, 1 after forward).
    /// </summary>
    internal static ActiveAnimation Play(Animation anim, string clipName, int playDirection, int enableBeforePlay, int disableCondition)
    {
        if (!anim.gameObject.activeInHierarchy)
        {
            if (enableBeforePlay != 1) return null;
            anim.gameObject.SetActive(true);
        }
        ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
        if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
        aa.mAnim = anim;
        aa.mDisableDirection = disableCondition;
        aa.onFinished = null;
        aa.eventReceiver = null;
        aa.callWhenFinished = null;
        aa.Play(clipName, playDirection);
        return aa;
    }

    void Update()
    {
        enabled = false;
        if (mAnim == null || !mNotify) return;
        mNotify = false;
        if (onFinished != null) onFinished(this);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
        if (mDisableDirection != 0 && mLastDirection == mDisableDirection)
            gameObject.SetActive(false);
    }
}
