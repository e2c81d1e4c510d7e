/*
 * Tests scene changes with scenes registered by index in Host. A changer loads scene 1, whose
 * LoadingScreen waits and then loads scene 2. Three touches reload the current scene, and exitGame
 * requests a quit. The second test gives a LoadingScreen scene -1, which swaps two canvases and
 * has OptionStorage load the options again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests : GameTest
{
    [Fact]
    public void ScenesChangeLoadAfterTheLoadingScreenReloadOnThreeFingersAndQuit()
    {
        SceneChanger changer = null;
        Text loading = null;
        GameObject kite = null;
        Host.Register(0, () => changer = Add<SceneChanger>("Changer"));
        Host.Register(1, () =>
        {
            loading = new GameObject("Loading Text", typeof(Text)).GetComponent<Text>();
            LoadingScreen screen = Add<LoadingScreen>("Loading");
            // The LoadingScreen's private fields are set through Host.Set, pointing it at scene 2
            // and at the text whose alpha it animates.
            Host.Set(screen, "scene", 2);
            Host.Set(screen, "loadingText", loading);
        });
        Host.Register(2, () => kite = PlayScene.Kite("Kite", 0, 100, null));
        Host.Load(0);

        changer.changeScene(1);
        Frames(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // After 75 frames the loading scene is still active. Its text alpha is expected to match
        // Mathf.PingPong of the current time over a range of 1.
        Frames(74);
        Assert.Equal(Mathf.PingPong(Time.time, 1), loading.color.a, 4);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // By 155 frames in total, scene 2 is active.
        Frames(80);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

        GameObject first = kite;
        // Three touches at once reload the scene. The old kite is destroyed and the build assigns
        // a new one to kite.
        for (int i = 0; i < 3; i++) Host.Touches.Add(new Touch { position = new Vector2(100 + i, 500) });
        Frames(1);
        Assert.True(!first && kite);

        // exitGame is expected to set Host's quit flag rather than end the process.
        changer.exitGame();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ANegativeLoadingScreenSwapsCanvasesAndReloadsOptions()
    {
        Canvas own = null, next = null;
        OptionStorage storage = null;
        Scene(() =>
        {
            storage = PlayScene.Object("Options", 0, 0, typeof(OptionStorage)).GetComponent<OptionStorage>();
            LoadingScreen screen = new GameObject("Loading", typeof(Canvas), typeof(LoadingScreen)).GetComponent<LoadingScreen>();
            own = screen.GetComponent<Canvas>();
            next = new GameObject("Next", typeof(Canvas)).GetComponent<Canvas>();
            next.enabled = false;
            Host.Set(screen, "scene", -1);
            Host.Set(screen, "nextCanvas", next);
            Host.Set(screen, "loadingText", new GameObject("Text", typeof(Text)).GetComponent<Text>());
        });
        Frames(1);
        // This pref is changed after the first frame. Its later value of 7 shows the options were
        // read again at the canvas swap, not only at start.
        PlayerPrefs.SetFloat("Screenshake Strength", 7);
        Frames(45);
        // At frame 46 the canvases are still unchanged. By frame 56 they have swapped.
        Assert.True(own.enabled && !next.enabled);
        Frames(10);
        Assert.True(!own.enabled && next.enabled);
        Assert.Equal(7, storage.getFloatFromName("Screenshake Strength"));
    }
}
