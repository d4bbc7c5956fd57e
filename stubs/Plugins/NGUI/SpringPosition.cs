// Stands in for NGUI's SpringPosition: springs the local position to the target with game time,
// then calls onFinished and turns itself off.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished(SpringPosition spring);

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    float mThreshold = 0f;

    void OnEnable()
    {
        mThreshold = 0f;
    }

    void Update()
    {
        Transform t = transform;
        if (mThreshold == 0f) mThreshold = (target - t.localPosition).magnitude * 0.001f;
        t.localPosition = SpringLerp(t.localPosition, target, strength, Time.deltaTime);
        if (mThreshold >= (target - t.localPosition).magnitude)
        {
            t.localPosition = target;
            // NGUI's SpringPosition also sends callWhenFinished to an eventReceiver here; this
            // stub has neither field and calls only onFinished.
            if (onFinished != null) onFinished(this);
            enabled = false;
        }
    }

    static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        deltaTime = 0.001f * strength;
        for (int i = 0; i < ms; ++i) from = Vector3.Lerp(from, to, deltaTime);
        return from;
    }
}
