// Stand-in for LeanTween's LTSeq: chains tweens, pauses and callbacks one after another.
using System;
using UnityEngine;

public class LTSeq
{
    float total;
    GameObject last;

    /// <summary>The tween starts after everything appended before it (its own delay is replaced).</summary>
    public LTSeq append(LTDescr tween)
    {
        tween.delay = total;
        total += tween.time;
        if (tween.keyed) last = tween.target;
        return this;
    }

    public LTSeq append(float delay)
    {
        total += delay;
        return this;
    }

    /// <summary>The callback runs once the earlier items are done; it is keyed to the GameObject of the
    /// last appended tween, so cancelling that GameObject drops it too.</summary>
    public LTSeq append(Action callback)
    {
        return append(last, callback);
    }

    public LTSeq append(GameObject gameObject, Action callback)
    {
        LeanTween.Add(new LTDescr(gameObject, 0f) { delay = total, onComplete = callback });
        return this;
    }
}
