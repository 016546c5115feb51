// Stand-in for the TextureScaler helper that resizes a texture's pixels in place (the scripts shrink a camera
// snapshot to a thumbnail with it). Written from the scripts' calls; it resamples the pixels on the CPU.
using UnityEngine;

public static class TextureScaler
{
    /// <summary>
    /// Resizes the texture to width x height, resampling its pixels: nearest pixel for FilterMode.Point,
    /// bilinear otherwise.
    /// </summary>
    public static void scale(Texture2D tex, int width, int height, FilterMode mode)
    {
        if (tex == null) return;
        width = width < 1 ? 1 : width;
        height = height < 1 ? 1 : height;
        int srcW = tex.width, srcH = tex.height;
        Color[] src = tex.GetPixels();
        var dst = new Color[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Centre of the destination pixel, in source pixel units.
                float sx = (x + 0.5f) * srcW / width - 0.5f;
                float sy = (y + 0.5f) * srcH / height - 0.5f;
                dst[y * width + x] = mode == FilterMode.Point
                    ? src[Clamp((int)System.Math.Round(sy), srcH) * srcW + Clamp((int)System.Math.Round(sx), srcW)]
                    : Bilinear(src, srcW, srcH, sx, sy);
            }
        }
        tex.Resize(width, height);
        tex.SetPixels(dst);
        tex.Apply();
    }

    static int Clamp(int v, int size) => v < 0 ? 0 : (v >= size ? size - 1 : v);

    static Color Bilinear(Color[] src, int w, int h, float sx, float sy)
    {
        int x0 = (int)System.Math.Floor(sx), y0 = (int)System.Math.Floor(sy);
        float fx = sx - x0, fy = sy - y0;
        int xa = Clamp(x0, w), xb = Clamp(x0 + 1, w), ya = Clamp(y0, h), yb = Clamp(y0 + 1, h);
        Color bottom = Mix(src[ya * w + xa], src[ya * w + xb], fx);
        Color top = Mix(src[yb * w + xa], src[yb * w + xb], fx);
        return Mix(bottom, top, fy);
    }

    static Color Mix(Color a, Color b, float t) =>
        new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
}
