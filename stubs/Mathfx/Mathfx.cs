// Stand-in for the Mathfx interpolation helpers the scripts animate with (Lerp, Sinerp, Berp). Own formulas,
// written from the scripts' calls: each takes a start, an end and a progress t, clamped to 0..1.
using System;

public static class Mathfx
{
    /// <summary>Straight interpolation from start to end.</summary>
    public static float Lerp(float start, float end, float t)
    {
        return start + (end - start) * Clamp01(t);
    }

    /// <summary>Sine ease-out: fast at the start, slowing to a stop at the end.</summary>
    public static float Sinerp(float start, float end, float t)
    {
        t = Clamp01(t);
        return start + (end - start) * (float)Math.Sin(t * Math.PI * 0.5);
    }

    /// <summary>
    /// "Boing" ease: shoots past the end, swings back and settles on it, as a damped spring:
    /// 1 - cos(2.5πt)·e^(-5t), which is 0 at t = 0, peaks about 13% past the end near t = 0.4 and is exactly
    /// 1 at t = 1.
    /// </summary>
    public static float Berp(float start, float end, float t)
    {
        t = Clamp01(t);
        if (t >= 1f) return end;
        double k = 1.0 - Math.Cos(2.5 * Math.PI * t) * Math.Exp(-5.0 * t);
        return start + (end - start) * (float)k;
    }

    static float Clamp01(float t) => t < 0f ? 0f : (t > 1f ? 1f : (float.IsNaN(t) ? 0f : t));
}
