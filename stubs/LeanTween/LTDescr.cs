// Stand-in for LeanTween's LTDescr: one running tween (target, delay, time, easing, callbacks); chained setters.
using System;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal bool keyed;
    internal float time, delay, passed;
    internal bool started, done;
    internal Func<float, float> ease = t => t;
    internal Action onStart;
    internal Action<float> apply;
    internal Action onComplete;

    internal LTDescr(GameObject target, float time)
    {
        this.target = target;
        keyed = !ReferenceEquals(target, null);
        this.time = time;
    }

    /// <summary>Advances by dt; returns true once the tween is finished (or its target is gone).</summary>
    internal bool Advance(float dt)
    {
        if (keyed && target == null) return true;
        passed += dt;
        if (passed < delay) return false;
        if (!started) { started = true; if (onStart != null) onStart(); }
        float ratio = time > 0f ? Math.Min(1f, (passed - delay) / time) : 1f;
        if (apply != null) apply(ease(ratio));
        if (ratio < 1f) return false;
        done = true;
        if (onComplete != null) onComplete();
        return true;
    }

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    LTDescr Ease(Func<float, float> f) { ease = f; return this; }
    public LTDescr setEaseInQuad() { return Ease(t => t * t); }
    public LTDescr setEaseOutQuad() { return Ease(t => 1f - (1f - t) * (1f - t)); }
    public LTDescr setEaseInOutQuad() { return Ease(t => t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t)); }
    public LTDescr setEaseOutCubic() { return Ease(t => 1f - (1f - t) * (1f - t) * (1f - t)); }
    public LTDescr setEaseOutCirc() { return Ease(t => (float)Math.Sqrt(1f - (1f - t) * (1f - t))); }
    public LTDescr setEaseInExpo() { return Ease(t => t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f))); }
    public LTDescr setEaseOutExpo() { return Ease(t => t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t)); }

    /// <summary>Overshoots the end by about 10% before settling.</summary>
    public LTDescr setEaseOutBack()
    {
        const float s = 1.70158f;
        return Ease(t => { float u = t - 1f; return 1f + u * u * ((s + 1f) * u + s); });
    }
}
