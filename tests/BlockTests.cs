/*
 * Builds a block manager over 10 by 10 maps that hold one blue value each and checks which blocks
 * around the player turn active, what content they get and what the editor commands do. Manager
 * wires resolution, spectator, three maps and a library of three content prefabs, each with one
 * spawner of a gravity-free jumpy bird. A block's index is x + 10 * y, and the expected positions
 * show 50 world units per cell: cell (3, 4) sits at (150, 200).
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BlockTests : GameTest
{
    static Texture2D Map(float blue)
    {
        Texture2D map = new Texture2D(10, 10);
        for (int x = 0; x < 10; x++)
            for (int y = 0; y < 10; y++) map.SetPixel(x, y, new Color(0, 0, blue));
        return map;
    }

    static BlockManager Manager(GameObject player)
    {
        BlockManager manager = Add<BlockManager>("Blocks");
        manager.GetComponent<Distribution>().resolution = new Vector2(10, 10);
        manager.GetComponent<PlayerSpectator>().player = player;
        manager.windMap = Map(0.9f);
        manager.rewardMap = Map(0.9f);
        manager.threatMap = Map(0.1f);
        manager.targetToFollow = player.transform;
        GameObject Content(int wind, int reward)
        {
            GameObject content = new GameObject("Content");
            BlockContent levels = content.AddComponent<BlockContent>();
            levels.windLevel = wind;
            levels.rewardLevel = reward;
            GameObject jumpy = PlayScene.Object("Jumpy", 0, 0, typeof(JumpyBird));
            jumpy.GetComponent<Rigidbody2D>().gravityScale = 0;
            Spawner spawner = new GameObject("Spawner", typeof(Spawner)).GetComponent<Spawner>();
            spawner.transform.SetParent(content.transform);
            spawner.birdPrefab = Host.Prefab(jumpy);
            levels.spawners = new[] { spawner };
            return Host.Prefab(content);
        }
        // Entries as (wind, reward): (2, 3), (1, 3), (1, 1). Untouched maps give wind 1 and reward
        // 3, so only the middle entry matches them.
        manager.GetComponent<BlockContentLibrary>().SpawnBlocks = new() { Content(2, 3), Content(1, 3), Content(1, 1) };
        return manager;
    }

    [Fact]
    public void BlocksAroundThePlayerGetContentByWindAndRewardWhoseSpawnersKnowThePlayer()
    {
        BlockManager manager = null;
        Scene(() => manager = Manager(PlayScene.Object("Player", 250, 250)));
        Frames(3);
        // The player at (250, 250) is on cell (5, 5); 46 blocks around it are active, cell (4, 8)
        // among them and cell (0, 0) not.
        Assert.Equal(46, manager.blocks.Count(b => b.active));
        Assert.True(manager.blocks[4 + 10 * 8].active && !manager.blocks[0].active);
        BlockContent[] contents = Object.FindObjectsOfType<BlockContent>();
        Assert.Equal(46, contents.Length);
        Assert.All(contents, c => Assert.True(c.windLevel == 1 && c.rewardLevel == 3));
        JumpyBird[] birds = Object.FindObjectsOfType<JumpyBird>();
        Assert.Equal(46, birds.Length);
        Assert.All(birds, b => Assert.Same(manager.GetComponent<PlayerSpectator>(), b.Player));
        // (200, 400) is cell (4, 8) at 50 units per cell; each bird must also hold the manager's
        // own spectator.
        Assert.Contains(birds, b => Vector2.Distance(b.transform.position, new Vector2(200, 400)) < 1);
    }

    [Fact]
    public void TheAreaWrapsAtTheMapsEdges()
    {
        BlockManager manager = null;
        Scene(() =>
        {
            manager = Manager(PlayScene.Object("Player", 0, 0));
            // reward level 2 at wind level 1: the library has no content for it
            manager.rewardMap.SetPixel(9, 3, new Color(0, 0, 0.45f));
        });
        Frames(2);
        Assert.Equal(46, manager.blocks.Count(b => b.active));
        // With the player on cell (0, 0), cell (9, 3) active shows the area carrying past column 0
        // to column 9.
        Assert.True(manager.blocks[9 + 10 * 3].active);
        Assert.True(manager.blocks[0 + 10 * 6].active);
        // One of the 46 active blocks gets no content, leaving 45.
        Assert.Equal(45, Object.FindObjectsOfType<BlockContent>().Length);
    }

    [Fact]
    public void EditorCommandsBuildUpdateShowAndCleanTheField()
    {
        BlockManager manager = null;
        Windzone wind = null;
        Scene(() =>
        {
            manager = Manager(PlayScene.Object("Player", 0, 0));
            manager.block = Host.Prefab(new GameObject("Block", typeof(Block)));
            GameObject zone = PlayScene.Object("Zone", 0, 0, typeof(BoxCollider2D));
            wind = zone.AddComponent<Windzone>();
            wind.direction = new Vector2(1, 0);
            wind.strength = 4;
        });
        // Disabled before any frame, so only the editor commands act until it is enabled again.
        manager.enabled = false;
        manager.initField();
        Assert.Equal(100, manager.GetComponentsInChildren<Block>().Length);
        Assert.Equal(new Vector3(150, 200, 0), manager.blocks[3 + 10 * 4].transform.position);
        // Map blues of 0.9, 0.9 and 0.1 give wind 1, reward 3 and threat 3 on all 100 blocks.
        Assert.All(manager.blocks, b => Assert.True(b.windLevel == 1 && b.rewardLevel == 3 && b.threatLevel == 3));

        manager.rewardMap.SetPixel(3, 4, new Color(0, 0, 0.1f));
        manager.updateField();
        Assert.Equal(1, manager.blocks[3 + 10 * 4].rewardLevel);

        manager.displayWind();
        Host.DrawGizmos();
        var cubes = Gizmos.drawn.Where(d => d.shape == "cube").ToList();
        Assert.Equal(100, cubes.Count);
        Assert.All(cubes, c => Assert.Equal(new Color(0, 1, 0, 0.1f), c.color));
        Assert.Equal(3, Gizmos.drawn.Count(d => d.shape == "ray"));
        // The first ray's size (4, 0, 0) is the zone's direction (1, 0) times strength 4.
        Assert.Equal(new Vector3(4, 0, 0), Gizmos.drawn.First(d => d.shape == "ray").size);

        manager.displayReward();
        Host.DrawGizmos();
        Assert.Contains(Gizmos.drawn, d => d.color.Equals(new Color(1, 0, 0, 0.1f)));

        manager.cleanField();
        Frames(1);
        Assert.Empty(manager.GetComponentsInChildren<Block>());

        // play mode after cleaning in the editor starts from the one-slot placeholder
        manager.enabled = true;
        Frames(1);
        Assert.Equal(46, manager.blocks.Count(b => b.active));
    }
}
