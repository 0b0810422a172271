// Stand-in for the LeanTween tweening library: moveX and scale of a RectTransform, advanced each
// frame on scaled time, calling setOnComplete's callback when done.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal RectTransform target;
    internal Action<float> apply;
    internal float time, elapsed;
    internal Action onComplete;

    /// <summary>
    /// Only setOnComplete exists here; LeanTween's own LTDescr also offers setEase, setDelay and
    /// other setters. Every tween in this stub moves linearly.
    /// </summary>
    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween() => StandIn.Engine.frameHooks.Add(Update);

    public static LTDescr moveX(RectTransform rectTransform, float to, float time)
    {
        float from = rectTransform.anchoredPosition.x;
        return Add(rectTransform, time, t => rectTransform.anchoredPosition = new Vector2(from + (to - from) * t, rectTransform.anchoredPosition.y));
    }

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time)
    {
        var from = rectTransform.localScale;
        return Add(rectTransform, time, t => rectTransform.localScale = from + (to - from) * t);
    }

    static LTDescr Add(RectTransform target, float time, Action<float> apply)
    {
        var tween = new LTDescr { target = target, time = time, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    static void Update()
    {
        foreach (var tween in tweens.ToList())
        {
            if (!tween.target)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += Time.deltaTime;
            float t = tween.time > 0 ? Math.Min(1, tween.elapsed / tween.time) : 1;
            tween.apply(t);
            if (t < 1) continue;
            tweens.Remove(tween);
            tween.onComplete?.Invoke();
        }
    }
}
