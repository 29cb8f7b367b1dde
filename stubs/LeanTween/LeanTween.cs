// Stand-in for the LeanTween plug-in (DentedPixel): LeanAlpha and LeanScale tweens with LTDescr, ticked once a frame.
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal UnityEngine.Object target;
    internal System.Action<float> apply;
    internal System.Func<float, float> ease = k => k;
    internal float time, passed;
    internal bool unscaled;

    public LTDescr setEaseInBack() { ease = k => k * k * (2.70158f * k - 1.70158f); return this; }
    public LTDescr setEaseInSine() { ease = k => 1 - System.MathF.Cos(k * System.MathF.PI / 2); return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { unscaled = useUnScaledTime; return this; }
}

public static class LeanTweenExt
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTweenExt() { Host.FrameTick += Tick; }

    public static LTDescr LeanAlpha(this CanvasGroup canvas, float to, float time)
    {
        float from = canvas.alpha;
        return Add(canvas, time, k => canvas.alpha = from + (to - from) * k);
    }

    public static LTDescr LeanScale(this Transform transform, Vector3 to, float time)
    {
        Vector3 from = transform.localScale;
        return Add(transform, time, k => transform.localScale = to - (to - from) * (1 - k));
    }

    static LTDescr Add(UnityEngine.Object target, float time, System.Action<float> apply)
    {
        var d = new LTDescr { target = target, time = time, apply = apply };
        tweens.Add(d);
        return d;
    }

    // Moves every tween on by the frame's scaled (or unscaled) time; a finished one lands on its target value.
    static void Tick()
    {
        foreach (var d in tweens.ToArray())
        {
            if (d.target == null) { tweens.Remove(d); continue; }
            d.passed += d.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float k = d.time > 0 ? d.passed / d.time : 1;
            d.apply(k >= 1 ? 1 : d.ease(k));
            if (k >= 1) tweens.Remove(d);
        }
    }
}
