/*
 * Each frame, rebuilds an edge collider from the net's link positions. It takes their convex hull,
 * orders it by angle around the hull's average point, and keeps the arc between the points nearest
 * the two handles. The points go to the EdgeCollider2D and are then broadcast through
 * OnHullCalculated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NetBirdCollider : MonoBehaviour
{
    public event Action<Vector2[]> OnHullCalculated;

    private NetController _netController;
    private EdgeCollider2D _edgeCollider2D;

    private void Start()
    { 
        _netController = GetComponent<NetController>();
        _edgeCollider2D = GetComponent<EdgeCollider2D>();
    }

    private void Update()
    {
        var hullPoints = GetHullPoints().ToArray();
        _edgeCollider2D.points = hullPoints;
        OnHullCalculated?.Invoke(hullPoints);
    }

    private IEnumerable<Vector2> GetHullPoints()
    {
        var hull = _netController.links.Select(d => d.position).ToList().GetConvexHull().ToList();
        var middle = hull.Aggregate((v1, v2) => v1 + v2) / hull.Count;
        // Sorting by angle around the average point gives the hull a circular order, so an index
        // range is a contiguous arc.
        hull = hull.OrderBy(v => Mathf.Atan2(v.x - middle.x, v.y - middle.y)).ToList();
        
        var posHandle1 = (Vector2)_netController.GetHandle1().transform.position;
        // This is the index of the hull point nearest the first handle, because the handle itself
        // need not lie on the hull.
        var index1 = hull.IndexOf(hull.Aggregate((v1, v2) => Vector2.Distance(v1, posHandle1) < Vector2.Distance(v2, posHandle1) ? v1 : v2));
        
        var posHandle2 = (Vector2)_netController.GetHandle2().transform.position;
        var index2 = hull.IndexOf(hull.Aggregate((v1, v2) => Vector2.Distance(v1, posHandle2) < Vector2.Distance(v2, posHandle2) ? v1 : v2));

        var minIndex = Mathf.Min(index1, index2);
        var maxIndex = Mathf.Max(index1, index2);

        // Takes the longer arc between the two handle points, the net's bag; when the indices are
        // close together the arc wraps past the end of the list.
        if (maxIndex - minIndex < hull.Count / 2f)
        {
            // Wrapped arc, e.g. count 10, handles at 1 and 3: points 3, 4, ..., 9, 0, 1.
            return hull.Skip(maxIndex).Concat(hull.Take(minIndex + 1));
        }
        // Here the indices are at least half the count apart, so the plain range from min to max
        // is the longer arc.
        return hull.GetRange(minIndex, maxIndex - minIndex + 1);
    }
}
