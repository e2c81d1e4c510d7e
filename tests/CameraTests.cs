/*
 * Checks the camera scripts: following two bodies and taking over from an intro camera, parallax
 * layers, clouds kept around the camera and the screen size handed to a cave-painting material.
 * MainCamera makes a camera tagged as the main one at z -10.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
    static GameObject MainCamera(float x = 0)
    {
        GameObject cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.position = new Vector3(x, 0, -10);
        return cam;
    }

    [Fact]
    public void FollowLeadsTheMidpointAndTheIntroHandsOver()
    {
        CameraFollow follow = null;
        CameraIntro intro = null;
        Scene(() =>
        {
            follow = MainCamera().AddComponent<CameraFollow>();
            Rigidbody2D a = Add<Rigidbody2D>("A", 0), b = Add<Rigidbody2D>("B", 10);
            a.bodyType = b.bodyType = RigidbodyType2D.Static;
            a.velocity = b.velocity = new Vector2(50, 0);
            follow.target1 = a.transform;
            follow.target2 = b.transform;
            follow.lookAhead = follow.screenRumble = PlayScene.Line(1, 1);
            intro = Add<CameraIntro>("Intro", -100);
            intro.gameObject.AddComponent<Camera>();
            intro.targetCam = follow.gameObject;
        });
        Frames(100);
        Vector3 cam = follow.transform.position;
        // the midpoint is at x 5: the lead along the velocity adds up to 30, the rumble up to 5 in x and in y
        Assert.True(cam.x > 20 && cam.y > 0 && cam.z == -10);
        Assert.False(follow.GetComponent<Camera>().enabled);

        intro.isStarted = true;
        // Stops at isSwitched or after 300 frames, so a switch that never comes fails the assert
        // instead of looping on.
        for (int i = 0; i < 300 && !intro.isSwitched; i++) Frames(1);
        Assert.True(intro.isSwitched);
        Assert.Same(follow.GetComponent<Camera>(), Camera.main);
        Assert.False(intro.GetComponent<Camera>().enabled);
    }

    [Fact]
    public void ParallaxCloudsAndCavePaintingFollowTheCamera()
    {
        GameObject cam = null, cloudPrefab = null;
        ParallaxEffect far = null, near = null;
        CloudSpawner clouds = null;
        Material cave = new Material();
        Scene(() =>
        {
            cam = MainCamera();
            Host.Set(cam.AddComponent<CavePaintingEffect>(), "_caveMat", cave);
            far = Add<ParallaxEffect>("Far");
            far.transform.position = new Vector3(0, 0, 5);
            near = Add<ParallaxEffect>("Near");
            near.oldParallax = near.isForeground = true;
            near.x = 0.5f;
            cloudPrefab = Host.Prefab(new GameObject("Cloud", typeof(SpriteRenderer)));
            clouds = cam.AddComponent<CloudSpawner>();
            clouds.cloudPrefab = cloudPrefab;
        });
        Frames(1);
        Vector4 dim = cave.GetVector("_ScreenDimWorld");
        // Height 2 * 5 = 10 and width 10 * 1920 / 1080 ≈ 17.78, a 1920 by 1080 aspect.
        Assert.Equal(2 * 5 * 1920f / 1080, dim.x, 3);
        Assert.Equal(10, dim.y, 3);

        cam.transform.position = new Vector3(100, 0, -10);
        Frames(1);
        // After the camera moves 100 in x, the far layer at z 5 must have moved 90 and the near
        // foreground layer with x 0.5 must sit at -50, against the camera.
        Assert.Equal(new Vector3(90, 0, 5), far.transform.position);
        Assert.Equal(-50, near.transform.position.x, 3);

        clouds.SetSpawning(true);
        Frames(50);
        SpriteRenderer[] spawned = Object.FindObjectsOfType<SpriteRenderer>();
        Assert.InRange(spawned.Length, 7, 8);
        // The cast to Vector2 drops z, so each cloud must be 30 units from the camera in x and y.
        Assert.All(spawned, c => Assert.Equal(30, ((Vector2)(c.transform.position - cam.transform.position)).magnitude, 3));
        cam.transform.position = new Vector3(1000, 0, -10);
        Frames(100);
        // Assert.All also passes with no cloud left, so this only requires that none remains at x
        // 800 or below.
        Assert.All(Object.FindObjectsOfType<SpriteRenderer>(), c => Assert.True(c.transform.position.x > 800));
    }
}
