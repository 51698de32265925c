// Stand-in for LeanTween (this project's copy, with alphaGraphic, moveAnchored and moveAnchoredX): tweens advanced each frame by scaled Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    internal static LTDescr Add(LTDescr tween)
    {
        PlayerLoop.OnFrame -= Update;
        PlayerLoop.OnFrame += Update;
        tweens.Add(tween);
        return tween;
    }

    /// <summary>Advances every tween by the frame's scaled time; the engine's frame loop calls it (PlayerLoop.OnFrame).</summary>
    static void Update()
    {
        float dt = Time.deltaTime;
        foreach (var t in tweens.ToArray())
            if (tweens.Contains(t) && t.Advance(dt)) tweens.Remove(t);
    }

    /// <summary>Removes every tween keyed to the GameObject without calling its onComplete.</summary>
    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(t => t.keyed && ReferenceEquals(t.target, gameObject));
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(t => t.keyed && ReferenceEquals(t.target, gameObject) && !t.done);
    }

    public static LTSeq sequence(bool initSequence = true)
    {
        return new LTSeq();
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Add(new LTDescr(gameObject, delayTime) { onComplete = callback });
    }

    public static LTDescr value(GameObject gameObject, Action<float> callback, float from, float to, float time)
    {
        return Add(new LTDescr(gameObject, time) { apply = r => callback(from + (to - from) * r) });
    }

    public static LTDescr value(GameObject gameObject, Action<Color> callback, Color from, Color to, float time)
    {
        return Add(new LTDescr(gameObject, time) { apply = r => callback(Color.LerpUnclamped(from, to, r)) });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        Vector3 from = default(Vector3);
        return Add(new LTDescr(gameObject, time) { onStart = () => from = t.localScale, apply = r => t.localScale = Vector3.LerpUnclamped(from, to, r) });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        float from = 0f;
        return Add(new LTDescr(gameObject, time)
        {
            onStart = () => from = t.localPosition.y,
            apply = r => { var p = t.localPosition; p.y = from + (to - from) * r; t.localPosition = p; }
        });
    }

    /// <summary>Turns the z angle to <paramref name="to"/> degrees the short way round.</summary>
    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        float from = 0f, delta = 0f;
        return Add(new LTDescr(gameObject, time)
        {
            onStart = () =>
            {
                from = t.localEulerAngles.z;
                delta = ((to - from) % 360f + 540f) % 360f - 180f;
            },
            apply = r => { var e = t.localEulerAngles; e.z = from + delta * r; t.localEulerAngles = e; }
        });
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        float from = 0f;
        return Add(new LTDescr(canvasGroup.gameObject, time)
        {
            onStart = () => from = canvasGroup.alpha,
            apply = r => canvasGroup.alpha = from + (to - from) * r
        });
    }

    /// <summary>Fades the graphic's colour alpha from its current value; keyed to the graphic's GameObject.</summary>
    public static LTDescr alphaGraphic(Graphic graphic, float to, float time)
    {
        float from = 0f;
        return Add(new LTDescr(graphic.gameObject, time)
        {
            onStart = () => from = graphic.color.a,
            apply = r => { var c = graphic.color; c.a = from + (to - from) * r; graphic.color = c; }
        });
    }

    /// <summary>Moves anchoredPosition from its current value; keyed to the RectTransform's GameObject.</summary>
    public static LTDescr moveAnchored(RectTransform rectTransform, Vector2 to, float time)
    {
        Vector2 from = default(Vector2);
        return Add(new LTDescr(rectTransform.gameObject, time)
        {
            onStart = () => from = rectTransform.anchoredPosition,
            apply = r => rectTransform.anchoredPosition = new Vector2(from.x + (to.x - from.x) * r, from.y + (to.y - from.y) * r)
        });
    }

    /// <summary>Moves anchoredPosition.x from its current value, keeping y; keyed to the RectTransform's GameObject.</summary>
    public static LTDescr moveAnchoredX(RectTransform rectTransform, float to, float time)
    {
        float from = 0f;
        return Add(new LTDescr(rectTransform.gameObject, time)
        {
            onStart = () => from = rectTransform.anchoredPosition.x,
            apply = r => rectTransform.anchoredPosition = new Vector2(from + (to - from) * r, rectTransform.anchoredPosition.y)
        });
    }
}
