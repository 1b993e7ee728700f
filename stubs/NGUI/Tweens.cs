// Stand-in for NGUI's UITweener, TweenScale, TweenPosition, TweenAlpha and SpringPanel: values move linearly over frames while enabled; at the end the tween turns itself off and runs its onFinished delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor, mStartTime;
    bool mStarted;

    public float tweenFactor { get { return mFactor; } }

    void Update() { Step(Time.deltaTime); }

    void Step(float delta)
    {
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime) return;
        mFactor += duration > 0 ? delta / duration : 1;
        if (mFactor < 1)
        {
            Sample(mFactor);
            return;
        }
        mFactor = 1;
        Sample(1);
        enabled = false;
        foreach (EventDelegate d in onFinished.ToArray()) d.Execute();
    }

    protected abstract void OnUpdate(float factor);

    public void Sample(float factor) { OnUpdate(Mathf.Clamp01(factor)); }

    /// <summary>Plays from where it stands to the end, starting now.</summary>
    public void PlayForward()
    {
        enabled = true;
        Step(Time.deltaTime);
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = 0;
        Sample(0);
    }

    /// <summary>Replaces the earlier finish delegates with this one.</summary>
    public void SetOnFinished(EventDelegate del)
    {
        onFinished.Clear();
        onFinished.Add(del);
    }

    /// <summary>The object's tween of that kind (added when missing), restarted with this duration.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T c = go.GetComponent<T>();
        if (c == null) c = go.AddComponent<T>();
        c.mStarted = false;
        c.mFactor = 0;
        c.duration = duration;
        c.onFinished.Clear();
        c.enabled = true;
        return c;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition c = Begin<TweenPosition>(go, duration);
        c.from = go.transform.localPosition;
        c.to = pos;
        if (duration <= 0)
        {
            c.Sample(1);
            c.enabled = false;
        }
        return c;
    }
}

/// <summary>Moves the alpha of the UIRect on its object (or below it).</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    float mAlpha = 1f;

    UIRect Rect()
    {
        UIRect[] r = GetComponentsInChildren<UIRect>();
        return gameObject.Get(typeof(UIRect)) as UIRect ?? (r.Length > 0 ? r[0] : null);
    }

    public float value
    {
        get { UIRect r = Rect(); return r != null ? r.alpha : mAlpha; }
        set { UIRect r = Rect(); if (r != null) r.alpha = value; else mAlpha = value; }
    }

    protected override void OnUpdate(float f) { value = from + (to - from) * f; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha c = Begin<TweenAlpha>(go, duration);
        c.from = c.value;
        c.to = alpha;
        if (duration <= 0)
        {
            c.Sample(1);
            c.enabled = false;
        }
        return c;
    }
}

/// <summary>Springs its object's local position to target, then turns itself off.</summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    void Update()
    {
        Vector3 next = Vector3.Lerp(transform.localPosition, target, 1f - (float)Math.Exp(-strength * Time.deltaTime));
        if ((next - target).sqrMagnitude < 0.01f)
        {
            next = target;
            enabled = false;
        }
        transform.localPosition = next;
    }
}
