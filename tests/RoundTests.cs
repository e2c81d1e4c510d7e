/*
 * Tests a play round: a scene built with PlayScene, started through its start button, checked for
 * solo and pair setups and played until the end screen. Helpers build smaller scenes for the
 * one-time instruction hints and for the stats keys. PlayerPrefs are set before each scene loads,
 * since the components read them during their first frames.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : GameTest
{
    /// <summary>The play scene after its first frame and a press of the start button.</summary>
    static PlayScene Round(bool solo)
    {
        // One frame runs before the button is pressed, because the check after the press needs the
        // scene's options to be loaded already.
        var scene = new PlayScene(solo);
        Scene(scene.Build);
        Frames(1);
        scene.StartButton.onClick.Invoke();
        return scene;
    }

    [Fact]
    public void StartButtonStartsASoloRoundWithTheStoredOptions()
    {
        // These stored options should appear in the round: input scheme 2 on the solo kite, screen
        // rumble off, and lookAheadMaximumX at 10.
        PlayerPrefs.SetInt("Input Type 1", 2);
        PlayerPrefs.SetInt("Screenshake", 0);
        PlayerPrefs.SetFloat("Camera LA Strength", 4);
        PlayScene scene = Round(true);
        Frames(1);

        Assert.False(scene.KiteRed.activeSelf || scene.KiteBlack.activeSelf || scene.Net.activeSelf);
        Assert.True(scene.KiteSolo.activeSelf);
        CameraFollow follow = scene.MainCamera.GetComponent<CameraFollow>();
        // In a solo round both camera targets are the solo kite, and the end screen's red impact
        // spawner is the solo kite's.
        Assert.Same(scene.KiteSolo.transform, follow.target1);
        Assert.Same(scene.KiteSolo.transform, follow.target2);
        Assert.Same(scene.KiteSolo.GetComponent<ImpactSpawner>(), scene.MainCamera.GetComponent<EndScreen>().kiteRedImpact);
        Assert.True(scene.IntroCamera.GetComponent<CameraIntro>().isStarted);
        Assert.False(Object.FindObjectOfType<OptionScreen>().isCameraMovementEnabled);
        Assert.Equal(2, scene.KiteSolo.GetComponent<FlightControls>().InputSchemeIndex);
        Assert.False(follow.enableScreenRumble);
        Assert.Equal(10, follow.lookAheadMaximumX);
        Assert.True(scene.MainCamera.GetComponent<CloudSpawner>().isSpawning);
    }

    [Fact]
    public void APairRoundKeepsBothKitesAndTheNetOnSeparateSchemes()
    {
        PlayScene scene = Round(false);
        Frames(1);
        Assert.True(scene.KiteRed.activeSelf && scene.KiteBlack.activeSelf && scene.Net.activeSelf);
        Assert.False(scene.KiteSolo.activeSelf);
        // In a pair round the red kite uses scheme 4 and the black kite scheme 3.
        Assert.Equal(4, scene.KiteRed.GetComponent<FlightControls>().InputSchemeIndex);
        Assert.Equal(3, scene.KiteBlack.GetComponent<FlightControls>().InputSchemeIndex);
    }

    /// <summary>
    /// Resets Host because one test calls this several times. The intro is marked as started and
    /// switched before ShowInstructions' first frame, and only KiteSolo's active state differs
    /// between the solo and pair cases.
    /// </summary>
    static (Canvas practice, Canvas play, GameObject leftRight) Instructions(int stored, bool solo)
    {
        PlayerPrefs.SetInt("Instruction", stored);
        Canvas practice = null, play = null;
        GameObject leftRight = null;
        Host.Reset();
        Scene(() =>
        {
            PlayScene.Object("Options", 0, 0, typeof(OptionStorage));
            CameraIntro intro = Add<CameraIntro>("Intro");
            intro.targetCam = new GameObject("Camera", typeof(Camera));
            intro.gameObject.AddComponent<Camera>();
            intro.isStarted = intro.isSwitched = true;
            practice = new GameObject("Practice", typeof(Canvas), typeof(PracticeInstructions)).GetComponent<Canvas>();
            leftRight = new GameObject("LeftRight");
            leftRight.SetActive(false);
            practice.GetComponent<PracticeInstructions>().LeftRight = leftRight;
            practice.GetComponent<PracticeInstructions>().UpDown = new GameObject("UpDown");
            play = new GameObject("Play", typeof(Canvas)).GetComponent<Canvas>();
            practice.enabled = play.enabled = false;
            ShowInstructions show = Add<ShowInstructions>("Show");
            show.practiceInstructions = practice;
            show.playInstructions = play;
            show.intro = intro;
            show.KiteRed = new GameObject("Red");
            show.KiteSolo = new GameObject("Solo");
            show.KiteSolo.SetActive(solo);
        });
        // Two frames pass before the canvases, time scale and stored bits are read.
        Frames(2);
        return (practice, play, leftRight);
    }

    [Fact]
    public void FirstSoloRoundShowsPracticeHintsAndSlowsTimeUntilAKey()
    {
        (Canvas practice, Canvas play, GameObject leftRight) = Instructions(0, true);
        Assert.True(practice.enabled && leftRight.activeSelf);
        Assert.False(play.enabled);
        // The practice hint slows time to 0.01 and records bit 1 in "Instruction". A key press
        // then restores time scale 1 and hides both canvases.
        Assert.Equal(0.01f, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("Instruction"));
        Host.Press(KeyCode.UpArrow);
        Frames(1);
        Assert.Equal(1, Time.timeScale);
        Assert.False(practice.enabled || play.enabled);
    }

    [Fact]
    public void InstructionBitsShowEachHintOnce()
    {
        (Canvas practice, Canvas play, _) = Instructions(1, true);
        // Stored 1 in solo shows the play hint and stores 1|2 = 3. Stored 0 in a pair shows the
        // play hint but stores only 2, because the practice hint is solo only. Stored 3 shows
        // nothing and leaves time at full speed.
        Assert.True(play.enabled && !practice.enabled);
        Assert.Equal(3, PlayerPrefs.GetInt("Instruction"));

        (practice, play, _) = Instructions(0, false);
        Assert.True(play.enabled && !practice.enabled);
        Assert.Equal(2, PlayerPrefs.GetInt("Instruction"));

        (practice, play, _) = Instructions(3, true);
        Assert.False(play.enabled || practice.enabled);
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>Sees the same trigger entries as the bird counter beside it, and keeps whether each was a bird.</summary>
    class Entries : MonoBehaviour
    {
        /// <summary>
        /// One entry is added for each collider that enters the counter's trigger, set to whether
        /// that collider has a Bird.
        /// </summary>
        public readonly System.Collections.Generic.List<bool> birds = new System.Collections.Generic.List<bool>();
        void OnTriggerEnter2D(Collider2D other) => birds.Add(other.GetComponent<Bird>());
    }

    [Fact]
    public void LandingEndsTheRoundRecordsTheScoreOnceAndSlidesToTheEndScreen()
    {
        PlayScene scene = Round(true);
        BirdCounter counter = scene.MainCamera.GetComponent<EndScreen>().birdCounter;
        Entries entries = counter.gameObject.AddComponent<Entries>();
        bool kiteInCounter = false;
        // Runs up to 6000 frames, stopping early once the end screen appears. On each frame it
        // also records whether the kite came within 2 units of the counter's collider.
        for (int i = 0; i < 6000 && !scene.EndScreenGraphics.activeSelf; i++)
        {
            Frames(1);
            kiteInCounter |= System.Array.IndexOf(Physics2D.OverlapCircleAll(scene.KiteSolo.transform.position, 2), counter.GetComponent<Collider2D>()) >= 0;
        }
        // One hundred more frames let the camera slide over to the end screen.
        Frames(100);

        Assert.True(scene.EndScreenGraphics.activeSelf);
        Assert.True(scene.KiteSolo.GetComponent<ImpactSpawner>().isPlayerOnGround);
        Assert.Equal(Vector2.zero, scene.KiteSolo.GetComponent<Rigidbody2D>().velocity);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Impact"));
        int caught = int.Parse(scene.Caught.text);
        // The caught count must equal the counter's trigger entries, and every entry must be a
        // bird, so a kite passing through the trigger is not counted.
        Assert.Equal(entries.birds.Count, caught);
        Assert.All(entries.birds, Assert.True);
        Assert.True(kiteInCounter);
        Assert.Equal(caught.ToString(), scene.Highscore.text);
        Assert.Equal("Birdos caught: " + caught, scene.BirdTotal.GetComponentInChildren<Text>().text);
        Assert.Equal(caught, PlayerPrefs.GetInt("currBirds"));
        Assert.Equal(caught, Object.FindObjectsOfType<BirdController>().Length);
        // The camera is expected to have slid at least to x 1000.
        Assert.True(scene.MainCamera.transform.position.x >= 1000);
        Assert.NotEqual("", scene.Distance.text);
    }

    [Fact]
    public void StatsKeysAddBirdsAndResetTheGameWithItsUpgrades()
    {
        // A stored highscore of 5 and a directional input pref exist so the reset below has
        // something to clear.
        PlayerPrefs.SetInt("highscore", 5);
        PlayerPrefs.SetInt("Directional Input 1", 1);
        Stats stats = null;
        Scene(() =>
        {
            stats = new GameObject("Stats", typeof(UpgradeSimple), typeof(Stats)).GetComponent<Stats>();
            stats.GetComponent<UpgradeSimple>().upgrades = new[] { new UpgradeSimple.Upgrade { name = "Net", isActive = true, isBought = true } };
            stats.birdText = new GameObject("Birds", typeof(Text));
            stats.highscoreText = stats.caughtText = stats.birdText.GetComponent<Text>();
        });
        Frames(1);
        Assert.Equal(5, stats.highscore);
        // Pressing Z is expected to add 100 current birds.
        Host.Press(KeyCode.Z);
        Frames(1);
        Assert.Equal(100, stats.currentBirds);
        // A score of 7 beats the stored 5, so highscore becomes 7, and the current birds go from
        // 100 to 107.
        stats.addCurrentScore(7);
        Assert.Equal(7, PlayerPrefs.GetInt("highscore"));
        Assert.Equal(107, PlayerPrefs.GetInt("currBirds"));
        stats.resetCurrentBirds();
        Assert.Equal(0, PlayerPrefs.GetInt("currBirds"));

        Stats before = stats;
        // H clears the prefs, including the bought flag of the listed Net upgrade. Its default of
        // 1 means 0 proves the flag was written. The scene then reloads: the old Stats is
        // destroyed and the rebuild assigns a new one.
        Host.Press(KeyCode.H);
        Frames(1);
        Assert.Equal(0, PlayerPrefs.GetInt("highscore"));
        Assert.Equal(0, PlayerPrefs.GetInt("Net Bought", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("Directional Input 1"));
        Assert.True(!before && stats);
    }
}
