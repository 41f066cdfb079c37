// Stand-in for the LeanTween plug-in, written from its caller in src/ (Painter.Done): rotateAround turns
// an object by an angle over a time, eased if asked, then runs its completion callback once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    static LeanTween sInstance;
    readonly List<LTDescr> mTweens = new List<LTDescr>();

    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        if (sInstance == null)
        {
            sInstance = new GameObject("LeanTween").AddComponent<LeanTween>();
            DontDestroyOnLoad(sInstance);
        }
        var tween = new LTDescr(gameObject.transform, axis, add, time);
        sInstance.mTweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (LTDescr tween in mTweens.ToArray())
            if (tween.Step(Time.deltaTime)) mTweens.Remove(tween);
    }
}

public class LTDescr
{
    readonly Transform mTarget;
    readonly Vector3 mAxis;
    readonly float mDegrees;
    readonly float mSeconds;
    readonly Quaternion mStart;
    float mElapsed;
    bool mEaseInOutBack;
    Action mOnComplete;

    internal LTDescr(Transform target, Vector3 axis, float degrees, float seconds)
    {
        mTarget = target;
        mAxis = axis;
        mDegrees = degrees;
        mSeconds = seconds;
        mStart = target.rotation;
    }

    public LTDescr setEaseInOutBack() { mEaseInOutBack = true; return this; }
    public LTDescr setOnComplete(Action onComplete) { mOnComplete = onComplete; return this; }

    // Advances the turn; true once it has ended and the callback has run.
    internal bool Step(float deltaTime)
    {
        mElapsed += deltaTime;
        float t = Math.Min(mElapsed / mSeconds, 1f);
        mTarget.rotation = Quaternion.AngleAxis(mDegrees * (mEaseInOutBack ? EaseInOutBack(t) : t), mAxis) * mStart;
        if (t < 1f) return false;
        if (mOnComplete != null) mOnComplete();
        return true;
    }

    // Pulls back a little before it goes and overshoots a little before it settles.
    static float EaseInOutBack(float t)
    {
        const float s = 1.70158f * 1.525f;
        if (t < 0.5f) return 2 * t * 2 * t * ((s + 1) * 2 * t - s) / 2;
        float u = 2 * t - 2;
        return (u * u * ((s + 1) * u + s) + 2) / 2;
    }
}
