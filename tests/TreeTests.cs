/*
 * Spawns trees with parallax off along a line from 0 to 100, checks their positions and settings,
 * then deletes them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TreeTests : GameTest
{
    [Fact]
    public void TreesAreSpawnedAlongTheLineWithParallaxAndDeleted()
    {
        TreeSpawner spawner = null;
        Scene(() =>
        {
            spawner = Add<TreeSpawner>("Trees");
            spawner.startPoint = PlayScene.Object("Start", 0, 0).transform;
            spawner.endPoint = PlayScene.Object("End", 100, 0).transform;
            spawner.spawnPrefab = Host.Prefab(new GameObject("Tree", typeof(ParallaxEffect)));
            spawner.spawnContainerPrefab = Host.Prefab(new GameObject("Container"));
            spawner.spawnSize = 2;
            spawner.spawnsPerUnit = 0.1f;
            spawner.useParallax = false;
        });
        spawner.spawn();
        ParallaxEffect[] trees = spawner.spawnContainer.GetComponentsInChildren<ParallaxEffect>();
        // The trees are 20 apart from the start point, and none sits at the end point 100.
        Assert.Equal(new[] { 0f, 20, 40, 60, 80 }, trees.Select(t => t.transform.position.x));
        // With parallax off each ParallaxEffect stays disabled at distanceZ 5000.
        Assert.All(trees, t => Assert.True(t.distanceZ == 5000 && !t.enabled && t.transform.localScale.x == 2));

        GameObject container = spawner.spawnContainer;
        spawner.deleteSpawns();
        // A destroyed Unity object compares as false.
        Assert.True(!container && !trees[0]);
    }
}
