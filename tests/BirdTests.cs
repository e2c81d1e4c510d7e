/*
 * Builds small scenes around each kind of bird and a wind zone, steps them frame by frame and
 * checks motion, knock-down and removal. Each test fills a scene through Scene, advances it with
 * Frames, then reads positions, velocities and flags from Rigidbody2D and the bird components.
 * Setups that must not touch are set far apart in x, at 0, 1000 and -1000.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BirdTests : GameTest
{
    /// <summary>
    /// Makes a bird of type T with a circle collider on layer 10 and gravityScale 0, so any later
    /// gravity value, such as 0.2 or the bird's gravity field, is one the bird set itself.
    /// </summary>
    static GameObject Bird<T>(string name, float x, float y) where T : Bird
    {
        GameObject bird = PlayScene.Object(name, x, y, typeof(CircleCollider2D), typeof(T));
        bird.layer = 10;
        bird.GetComponent<Rigidbody2D>().gravityScale = 0;
        return bird;
    }

    [Fact]
    public void SpawnedBirdsFlyUntilHitAndAreRemovedBehindTheCamera()
    {
        GameObject cam = null;
        Scene(() =>
        {
            cam = new GameObject("Main Camera") { tag = "MainCamera" };
            BirdSpawner spawner = Add<BirdSpawner>("Spawner");
            GameObject prefab = Bird<NormalBird>("Bird", 0, 0);
            prefab.AddComponent<Killer>();
            spawner.birdPrefab = Host.Prefab(prefab);
            spawner.offsetFromPlayer = 10;
            spawner.bottom = 20;
            spawner.top = 30;
        });
        Frames(2);
        NormalBird[] birds = Object.FindObjectsOfType<NormalBird>();
        // Rounding x checks spacing and order at once: Range(0, 20) times 10 expects 0, 10, ...,
        // 190, one bird every 10 units, the offsetFromPlayer set above, in the order
        // FindObjectsOfType returns them.
        Assert.Equal(Enumerable.Range(0, 20).Select(i => i * 10f), birds.Select(b => Mathf.Round(b.transform.position.x)));
        Assert.All(birds, b => Assert.InRange(b.transform.position.y, 20, 30));
        // With precision 3, xUnit rounds both values to three decimals, so x velocity must be 4
        // within about 0.0005.
        Assert.All(birds, b => Assert.Equal(4, b.GetComponent<Rigidbody2D>().velocity.x, 3));

        // A plain collider on bird 3, near x 30, on the default layer; the other birds are 10
        // units or more away, and exactly one may end up knocked.
        PlayScene.Object("Kite", birds[3].transform.position.x, birds[3].transform.position.y, typeof(CircleCollider2D));
        Frames(1);
        Assert.True(birds[3].knocked);
        Assert.Equal(birds[3].gravity, birds[3].GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(1, birds.Count(b => b.knocked));

        cam.transform.position = new Vector3(300, 0, -10);
        Frames(1);
        // Moving the camera to x 300 must leave 10 of the 20 birds.
        Assert.Equal(10, Object.FindObjectsOfType<NormalBird>().Length);
    }

    [Fact]
    public void FatBirdsFallOnlyToEnoughBirdsAndBirdsPassEachOther()
    {
        GameObject fatFew = null, fatMany = null, normal = null;
        Scene(() =>
        {
            GameObject Fat(float x, int birds)
            {
                GameObject fat = Bird<FatBird>("Fat", x, 0);
                fat.layer = 0;
                fat.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                fat.GetComponent<FatBird>().birdTreshold = 3;
                // Each fat bird gets that many layer-10 colliders stacked at y 20, 21, ... plus
                // one layer-9 hitter on it; with birdTreshold 3, two birds keep fatFew kinematic
                // and three let fatMany fall and move right.
                for (int i = 0; i < birds; i++) PlayScene.Object("Near", x, 20 + i, typeof(CircleCollider2D)).layer = 10;
                PlayScene.Object("Hitter", x, 0, typeof(CircleCollider2D)).layer = 9;
                return fat;
            }
            fatFew = Fat(0, 2);
            fatMany = Fat(1000, 3);
            normal = Bird<NormalBird>("Normal", -1000, 0);
            // A second layer-10 collider on the normal bird's spot must not knock it.
            PlayScene.Object("Other Bird", -1000, 0, typeof(CircleCollider2D)).layer = 10;
        });
        Frames(2);
        Assert.False(fatFew.GetComponent<FatBird>().knocked);
        Assert.Equal(RigidbodyType2D.Kinematic, fatFew.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(fatMany.GetComponent<FatBird>().knocked);
        Assert.Equal(RigidbodyType2D.Dynamic, fatMany.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(fatMany.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.False(normal.GetComponent<NormalBird>().knocked);
        // The helper set 0, so 0.2 is a value the unhit normal bird set itself.
        Assert.Equal(0.2f, normal.GetComponent<Rigidbody2D>().gravityScale);
    }

    [Fact]
    public void LongWingBouncesAboveItsHeight()
    {
        GameObject bird = null;
        Scene(() =>
        {
            bird = Bird<LongWing>("Long Wing", 0, 10);
            bird.GetComponent<LongWing>().verticalSpeed = 10;
        });
        float lowest = 10;
        int bounces = 0;
        for (int i = 0; i < 500; i++)
        {
            float before = bird.GetComponent<Rigidbody2D>().velocity.y;
            Frames(1);
            lowest = Mathf.Min(lowest, bird.transform.position.y);
            // A bounce counts when y velocity is negative before a frame and positive after it;
            // the bird must also never drop to 9, one unit below its start.
            if (before < 0 && bird.GetComponent<Rigidbody2D>().velocity.y > 0) bounces++;
        }
        Assert.True(lowest > 9);
        Assert.True(bounces >= 2);
    }

    [Fact]
    public void JumpyBirdFleesANearPlayerAndStopsAfterItsDuration()
    {
        GameObject player = null;
        PlayerSpectator spectator = null;
        Scene(() =>
        {
            player = PlayScene.Object("Player", -100, 0);
            spectator = Add<PlayerSpectator>("Spectator");
            spectator.player = player;
        });
        Frames(1);
        // The bird is made after a frame has run, outside Scene, and gets the spectator and a
        // fleeingDuration of 1 directly.
        JumpyBird bird = Bird<JumpyBird>("Jumpy", 0, 0).GetComponent<JumpyBird>();
        bird.Player = spectator;
        bird.fleeingDuration = 1;
        Frames(2);
        Assert.False(bird.fleeing);
        // Bringing the player from 100 to 5 units left of the bird must start fleeing at a speed
        // above 5; once the player is far again, 60 frames must end it at speed 4.
        player.transform.position = new Vector3(-5, 0, 0);
        Frames(2);
        Assert.True(bird.fleeing);
        Assert.True(bird.GetComponent<Rigidbody2D>().velocity.magnitude > 5);
        player.transform.position = new Vector3(-500, 0, 0);
        Frames(60);
        Assert.False(bird.fleeing);
        Assert.Equal(4, bird.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
    }

    [Fact]
    public void BirdControllerMovesUntilHitThenFalls()
    {
        Rigidbody2D alive = null, dead = null;
        Scene(() =>
        {
            alive = PlayScene.Object("Alive", 0, 0, typeof(CircleCollider2D), typeof(BirdController)).AddComponent<Rigidbody2D>();
            dead = PlayScene.Object("Dead", 100, 0, typeof(BirdController)).AddComponent<Rigidbody2D>();
            // Both are kinematic, so any fall is the controller's doing; dead has no collider and
            // starts with isAlive false.
            alive.bodyType = dead.bodyType = RigidbodyType2D.Kinematic;
            alive.GetComponent<BirdController>().moveSpeed = 1;
            dead.GetComponent<BirdController>().isAlive = false;
        });
        Frames(51);
        // Precision 1 rounds to one decimal, so after 51 frames at moveSpeed 1 x must lie within
        // about 0.05 of 1, with y still exactly 0.
        Assert.Equal(1, alive.position.x, 1);
        Assert.Equal(0, alive.position.y);
        Assert.True(dead.position.y < -1);
        PlayScene.Object("Net", alive.position.x, 0, typeof(CircleCollider2D));
        Frames(30);
        Assert.Equal(RigidbodyType2D.Dynamic, alive.bodyType);
        Assert.True(alive.position.y < -1);
    }

    [Fact]
    public void WindzonePushesBodiesInsideItButNotLayerEight()
    {
        Rigidbody2D pushed = null, ignored = null, outside = null;
        Scene(() =>
        {
            Rigidbody2D Body(string name, float x, int layer)
            {
                GameObject g = PlayScene.Object(name, x, 0, typeof(CircleCollider2D));
                g.layer = layer;
                Rigidbody2D body = g.AddComponent<Rigidbody2D>();
                body.gravityScale = 0;
                return body;
            }
            // A 20 by 20 trigger at the origin spans x -10 to 10: bodies at 0 and 1 are inside,
            // the one at 100 is not.
            GameObject zone = PlayScene.Object("Zone", 0, 0, typeof(BoxCollider2D));
            zone.GetComponent<BoxCollider2D>().size = new Vector2(20, 20);
            zone.GetComponent<BoxCollider2D>().isTrigger = true;
            Windzone wind = zone.AddComponent<Windzone>();
            wind.direction = new Vector2(0, 2);
            wind.strength = 5;
            // Gravity 0 leaves the zone as the only source of velocity; the layer-8 body at x 1 is
            // inside yet must stay exactly still.
            pushed = Body("Pushed", 0, 0);
            ignored = Body("Ignored", 1, 8);
            outside = Body("Outside", 100, 0);
        });
        Frames(10);
        Assert.True(pushed.velocity.y > 0.5f);
        Assert.Equal(0, ignored.velocity.magnitude);
        Assert.Equal(0, outside.velocity.magnitude);
    }
}
