using System;
using UnityEngine;

/// <summary>
/// Shapes a grey map by curves read at u = x / width and v = y / height of each pixel.
/// </summary>
public static class EditUtility
{
    public static Texture2D applyCurve(Texture2D tex, AnimationCurve primarySaveZone, AnimationCurve aroundMajorCurves, AnimationCurve aroundMajorCurvesDistance)
    {
        return multiply(tex, (u, v) => aroundMajorCurves.Evaluate(Mathf.Abs(v - primarySaveZone.Evaluate(u))) * aroundMajorCurvesDistance.Evaluate(u));
    }

    public static Texture2D applyDistribution(Texture2D tex, AnimationCurve curve, bool byHeight)
    {
        return multiply(tex, (u, v) => curve.Evaluate(byHeight ? v : u));
    }

    //everything below the floor is cleared
    public static Texture2D removeFloor(Texture2D tex, AnimationCurve floor)
    {
        return multiply(tex, (u, v) => v < floor.Evaluate(u) ? 0 : 1);
    }

    private static Texture2D multiply(Texture2D tex, Func<float, float, float> factor)
    {
        for (int x = 0; x < tex.width; x++)
            for (int y = 0; y < tex.height; y++)
            {
                float f = factor(x / (float)tex.width, y / (float)tex.height);
                Color c = tex.GetPixel(x, y);
                tex.SetPixel(x, y, new Color(c.r * f, c.g * f, c.b * f, c.a));
            }
        tex.Apply();
        return tex;
    }
}
