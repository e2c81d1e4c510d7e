/*
 * Turns each hull array raised by NetBirdCollider into a triangle fan around its average point and
 * draws the same points with the LineRenderer. It also passes the first-to-closing-edge direction
 * to the net material. The handler is attached only while enabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(NetBirdCollider), typeof(MeshFilter), typeof(LineRenderer))]
public class NetRenderer : MonoBehaviour
{
    [SerializeField] private Material _netMaterial;

    private NetBirdCollider _netBirdCollider;
    private Mesh _mesh;
    private List<int> _indexCache;
    private LineRenderer _lineRenderer;

    private int _netBaseId;

    private void Awake()
    {
        _netBirdCollider = GetComponent<NetBirdCollider>();
        _mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = _mesh;
        _indexCache = new List<int>();
        _lineRenderer = GetComponent<LineRenderer>();

        _netBaseId = Shader.PropertyToID("_NetBase");
    }

    private void OnEnable()
    {
        _netBirdCollider.OnHullCalculated += GenerateMesh;
    }

    private void OnDisable()
    {
        _netBirdCollider.OnHullCalculated -= GenerateMesh;
    }

    private void GenerateMesh(Vector2[] convexHull)
    {
        var middle = convexHull.Aggregate((v1, v2) => v1 + v2) / convexHull.Length;
        _mesh.Clear();
        // The average point is appended last, at index convexHull.Length, so every fan triangle
        // can refer to it.
        _mesh.vertices = convexHull.Concat(new[] { middle }).Select(v => (Vector3)v).ToArray();

        _indexCache.Clear();
        for (var i = 0; i < convexHull.Length - 1; i++)
        {
            _indexCache.Add(i);
            _indexCache.Add(i + 1);
            _indexCache.Add(convexHull.Length); // Middle point
        }

        // Closing triangle between the last and the first hull point
        _indexCache.Add(convexHull.Length);
        _indexCache.Add(convexHull.Length - 1);
        _indexCache.Add(0);

        // Hull vertices alternate UV (0,0) and (1,0), and the centre gets (1,1). For example, five
        // points give zero, right, zero, right, zero.
        _mesh.uv = Enumerable.Repeat(new[] { Vector2.zero, Vector2.right }, convexHull.Length).SelectMany(v => v).Take(convexHull.Length)
            .Concat(new[] { Vector2.one }).ToArray();
        _mesh.triangles = _indexCache.ToArray();

        _lineRenderer.positionCount = convexHull.Length;
        _lineRenderer.SetPositions(convexHull.Select(v => (Vector3)v).ToArray());

        // This is the midpoint of the edge joining the last and first hull points. v2dir runs to
        // it from the first point, and the sine and cosine of its signed angle to the x axis go
        // into z and w.
        Vector2 linkBasePos = 0.5f * (convexHull[^1] + convexHull[0]);
        Vector4 v2dir = (linkBasePos - convexHull[0]);
        float angle = Vector2.SignedAngle(v2dir, Vector2.right) * Mathf.Deg2Rad;

        _netMaterial.SetVector(_netBaseId, v2dir.With(null, null, Mathf.Sin(angle), Mathf.Cos(angle)));
    }
}
