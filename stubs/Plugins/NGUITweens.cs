// Stand-in for NGUI's tween components (not NGUI's code). When enabled, after the delay, the
// transform's value goes from `from` to `to` over the duration; then the tween switches itself
// off and the finished methods run.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;

    readonly List<Action> onFinished = new List<Action>();
    float enabledAt;

    public void AddOnFinished(Action method) => onFinished.Add(method);

    void OnEnable() => enabledAt = Time.time;

    // The delay is read once running, as NGUI does, so one set just after AddComponent counts.
    void Update()
    {
        float startTime = enabledAt + delay;
        if (Time.time < startTime - 1e-4f) return;
        float factor = Engine.Progress(startTime, duration);
        Sample(factor);
        if (factor < 1) return;
        enabled = false;
        foreach (Action method in onFinished.ToArray()) method();
    }

    protected abstract void Sample(float factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1, 1, 1), to = new Vector3(1, 1, 1);

    protected override void Sample(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float factor)
    {
        Vector3 angles = Vector3.Lerp(from, to, factor);
        transform.localRotation = Quaternion.Euler(angles.x, angles.y, angles.z);
    }
}
