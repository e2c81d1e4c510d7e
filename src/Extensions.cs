using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// The points of the convex hull, counter-clockwise (monotone chain).
    /// </summary>
    public static IEnumerable<Vector2> GetConvexHull(this IEnumerable<Vector2> points)
    {
        List<Vector2> sorted = points.OrderBy(p => p.x).ThenBy(p => p.y).ToList();
        if (sorted.Count < 3)
            return sorted;

        List<Vector2> hull = new List<Vector2>();
        foreach (IEnumerable<Vector2> pass in new[] { sorted, Enumerable.Reverse(sorted) })
        {
            int start = hull.Count;
            foreach (Vector2 p in pass)
            {
                while (hull.Count >= start + 2 && cross(hull[^2], hull[^1], p) <= 0)
                    hull.RemoveAt(hull.Count - 1);
                hull.Add(p);
            }
            // the last point of one half is the first of the other
            hull.RemoveAt(hull.Count - 1);
        }
        return hull;
    }

    private static float cross(Vector2 o, Vector2 a, Vector2 b)
    {
        return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
    }

    /// <summary>
    /// A copy in which each given component is replaced; null keeps that component.
    /// </summary>
    public static Vector4 With(this Vector4 v, float? x = null, float? y = null, float? z = null, float? w = null)
    {
        return new Vector4(x ?? v.x, y ?? v.y, z ?? v.z, w ?? v.w);
    }
}
