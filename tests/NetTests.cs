/*
 * Loads the pair play scene and checks NetController's link chain against the net's
 * EdgeCollider2D, mesh, LineRenderer and material vector after letting the physics run. One test
 * checks the chain and drawing after the net settles. The other checks the collider after fewer
 * frames, when the net hangs in a V shape.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NetTests : GameTest
{
    [Fact]
    public void NetChainHullColliderAndMeshFollowTheHandles()
    {
        var scene = new PlayScene(false);
        Scene(scene.Build);
        Frames(120);
        NetController net = scene.Net.GetComponent<NetController>();
        Rigidbody2D h1 = net.GetHandle1().GetComponent<Rigidbody2D>(), h2 = net.GetHandle2().GetComponent<Rigidbody2D>();
        // The chain holds 11 links: handle 1 at index 0, the origin link at the middle index 5,
        // and handle 2 at index 10.
        Assert.Equal(11, net.links.Count);
        Assert.Same(h1, net.links[0]);
        Assert.Same(net.GetOriginLink(), net.links[5]);
        Assert.Same(h2, net.links[10]);
        // After 120 frames the origin link is expected to sag more than one unit below handle 1.
        Assert.True(net.GetOriginLink().position.y < h1.position.y - 1);

        Vector2[] edge = scene.Net.GetComponent<EdgeCollider2D>().points;
        Assert.True(edge.Length >= 3);
        Vector2[] ends = { edge[0], edge[^1] };
        // The edge may run in either direction, so each handle only has to match one of its two
        // ends.
        Assert.Contains(ends, p => Vector2.Distance(p, h1.position) < 1e-3f);
        Assert.Contains(ends, p => Vector2.Distance(p, h2.position) < 1e-3f);

        Mesh mesh = scene.Net.GetComponent<MeshFilter>().mesh;
        // The mesh has one vertex per edge point plus one extra, and three triangle indices per
        // edge point. A 5-point edge gives 6 vertices and 15 indices.
        Assert.Equal(edge.Length + 1, mesh.vertices.Length);
        Assert.Equal(3 * edge.Length, mesh.triangles.Length);
        Assert.Equal(edge.Length, scene.Net.GetComponent<LineRenderer>().positionCount);
        Vector4 netBase = ((Material)Host.Get(scene.Net.GetComponent<NetRenderer>(), "_netMaterial")).GetVector("_NetBase");
        // The expected _NetBase x and y equal half the vector from the first edge point to the
        // last. The z and w values must form a unit vector.
        Vector2 dir = 0.5f * (edge[^1] + edge[0]) - edge[0];
        Assert.Equal(dir.x, netBase.x, 4);
        Assert.Equal(dir.y, netBase.y, 4);
        Assert.Equal(1, netBase.z * netBase.z + netBase.w * netBase.w, 4);
    }

    [Fact]
    public void ANetHangingInAVKeepsItsBag()
    {
        var scene = new PlayScene(false);
        Scene(scene.Build);
        // After 55 frames the net hangs as a V. The collider is expected to hold exactly three
        // points: handle 2's x, the lowest link's x and handle 1's x, with the middle point at the
        // lowest link's height.
        Frames(55);
        NetController net = scene.Net.GetComponent<NetController>();
        Vector2 lowest = net.links.Select(l => l.position).OrderBy(p => p.y).First();
        Vector2[] edge = scene.Net.GetComponent<EdgeCollider2D>().points;
        Assert.Equal(new[] { net.GetHandle2().transform.position.x, lowest.x, net.GetHandle1().transform.position.x }, edge.Select(p => p.x));
        Assert.Equal(lowest.y, edge[1].y);
    }
}
