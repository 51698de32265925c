// Stand-in for LeanTween's LTSeq: chains tweens, pauses and callbacks one after another.
using System;
using UnityEngine;

public class LTSeq
{
    float total;

    /// <summary>The tween starts after everything appended before it (its own delay is replaced).</summary>
    public LTSeq append(LTDescr tween)
    {
        tween.delay = total;
        total += tween.time;
        return this;
    }

    public LTSeq append(float delay)
    {
        total += delay;
        return this;
    }

    /// <summary>The callback runs once the earlier items are done; as in LeanTween, it is keyed to no
    /// GameObject, so no cancel(GameObject) drops it.</summary>
    public LTSeq append(Action callback)
    {
        return append(null, callback);
    }

    public LTSeq append(GameObject gameObject, Action callback)
    {
        LeanTween.Add(new LTDescr(gameObject, 0f) { delay = total, onComplete = callback });
        return this;
    }
}
