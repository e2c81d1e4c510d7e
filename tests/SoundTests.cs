/*
 * Tests the sound components on AudioSources made with the base class's Source helper, each routed
 * to its own AudioMixerGroup, with private group and curve fields set through Host.Set. It covers
 * background music that switches and fades on level start and end and outlives a scene load, menu
 * button sounds chosen by index, bird knockout sounds that depend on visibility and never overlap,
 * and wind layers driven by kite speed.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SoundTests : GameTest
{
    [Fact]
    public void MusicSwitchesToTheLevelFadesBackOverThreeUnscaledSecondsAndStaysOne()
    {
        AudioMixerGroup menuGroup = new AudioMixerGroup(), levelGroup = new AudioMixerGroup();
        // Each carrier gets its menu source first and its level source second. The test relies on
        // that order when it reads sources[0] and sources[1].
        BGMCarrier Carrier(string name)
        {
            GameObject g = new GameObject(name);
            Source(g, menuGroup);
            Source(g, levelGroup);
            BGMCarrier carrier = g.AddComponent<BGMCarrier>();
            return carrier;
        }
        BGMCarrier first = null, second = null;
        // An empty scene 1 is registered so that the later load can check that the first carrier
        // survives it.
        Host.Register(1, () => { });
        Scene(() =>
        {
            first = Carrier("Music");
            Host.Set(first, "MenuGroup", menuGroup);
            Host.Set(first, "LevelGroup", levelGroup);
        });
        AudioSource[] sources = first.GetComponents<AudioSource>();
        AudioSource menu = sources[0], level = sources[1];
        // The second carrier is made outside the build, after the first already exists. One frame
        // after its level-start notice it is expected to have no sources left, while the first
        // carrier's level source plays at full volume.
        second = Carrier("Second Music");
        second.NotifyOfLevelStart();
        Assert.False(menu.isPlaying);
        Frames(1);
        Assert.Empty(second.GetComponents<AudioSource>());
        Assert.True(level.isPlaying);
        Assert.Equal(1, level.volume);

        first.NotifyOfLevelEnd();
        // With time scale at 0.01, scaled time barely moves. The fade still reaches 0.7 to 0.8
        // after 76 frames and ends after 152 frames, so it runs on unscaled time.
        Time.timeScale = 0.01f;
        Frames(76);
        Assert.InRange(level.volume, 0.7f, 0.8f);
        Frames(76);
        Assert.False(level.isPlaying);
        Assert.True(menu.isPlaying);

        Host.Load(1);
        // The first carrier must still exist after scene 1 loads.
        Assert.True(first);
    }

    [Fact]
    public void MenuButtonsPlayTheirSourceAndIgnoreAnIndexPastThem()
    {
        AudioMixerGroup group = new AudioMixerGroup();
        MenuSFX sfx = null;
        Scene(() =>
        {
            sfx = Add<MenuSFX>("Menu");
            Host.Set(sfx, "GroupButtonSound", group);
            Source(sfx.gameObject, group);
            Source(sfx.gameObject, group);
            // Only the first two sources are in the button group. Index 2 is past them and is
            // expected to play nothing, not even the third source.
            Source(sfx.gameObject, new AudioMixerGroup());
        });
        Frames(1);
        AudioSource[] sources = sfx.GetComponents<AudioSource>();
        sfx.PlayStoneButtonSFX(1);
        Assert.True(sources[1].isPlaying && !sources[0].isPlaying);
        sfx.PlayStoneButtonSFX(2);
        Assert.False(sources[2].isPlaying);
        sources[1].Stop();
        sfx.PlayStoneButtonSFX();
        Assert.True(sources[0].isPlaying || sources[1].isPlaying);
    }

    [Fact]
    public void BirdSoundsPlayOnlyWhenVisibleAndNeverOverlapAcrossBirds()
    {
        AudioMixerGroup ko = new AudioMixerGroup();
        // All three birds share the same mixer group and identifier, which is what the no-overlap
        // rule is tested across.
        string id = Guid.NewGuid().ToString();
        BirdSFX Bird(float x)
        {
            GameObject bird = PlayScene.Object("Bird", x, 0, typeof(SpriteRenderer));
            GameObject sound = new GameObject("Sound");
            sound.transform.SetParent(bird.transform);
            BirdSFX sfx = sound.AddComponent<BirdSFX>();
            Host.Set(sfx, "GroupKOSound", ko);
            Host.Set(sfx, "IdentifierKOSound", id);
            Source(sound, ko, 0.5f);
            return sfx;
        }
        BirdSFX a = null, b = null, far = null;
        Scene(() =>
        {
            PlayScene.Object("Main Camera", 0, 0, typeof(Camera)).tag = "MainCamera";
            a = Bird(0);
            b = Bird(1);
            // The bird at x 500 is expected to be outside the camera view, so its knockout sound
            // stays silent.
            far = Bird(500);
        });
        Frames(1);
        far.tryPlayKnockoutSound();
        Assert.False(far.GetComponent<AudioSource>().isPlaying);
        a.tryPlayKnockoutSound();
        b.tryPlayKnockoutSound();
        Assert.True(a.GetComponent<AudioSource>().isPlaying);
        // While a's half-second clip plays, b's knockout sound is held back.
        Assert.False(b.GetComponent<AudioSource>().isPlaying);
        // After 30 frames, b's knockout sound is expected to play.
        Frames(30);
        b.tryPlayKnockoutSound();
        Assert.True(b.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void WindLayersFollowTheKitesSpeed()
    {
        AudioMixerGroup heavy = new AudioMixerGroup(), medium = new AudioMixerGroup(), light = new AudioMixerGroup();
        GameObject kite = null;
        AudioSource[] sources = null;
        Scene(() =>
        {
            GameObject wind = new GameObject("Wind");
            WindSFX sfx = wind.AddComponent<WindSFX>();
            sources = new[] { Source(wind, heavy), Source(wind, medium), Source(wind, light) };
            foreach ((string field, object value) in new (string, object)[] {
                ("GroupHeavy", heavy), ("GroupMedium", medium), ("GroupLight", light), ("SpeedToStrength", PlayScene.Line(0, 1)),
                ("VolumeHeavy", PlayScene.Line(0, 2)), ("VolumeMedium", PlayScene.Line(0, 1)), ("VolumeLight", PlayScene.Line(1, 0)),
                ("PitchHeavy", PlayScene.Line(0, 0)), ("PitchMedium", PlayScene.Line(0, 1)), ("PitchLight", PlayScene.Line(0, -1)) })
                Host.Set(sfx, field, value);
            // The sources are read from a copy of the prefab placed under the kite, so the wind
            // sound uses the kite as its parent.
            GameObject prefab = Host.Prefab(wind);

            kite = Add<FlightInfo>("Kite").gameObject;
            kite.GetComponent<FlightInfo>().MaxSpeed = 40;
            kite.GetComponent<Rigidbody2D>().gravityScale = 0;
            // A speed of 20 against a maximum of 40 matches a strength of 0.5. The expected
            // volumes are each volume line at its midpoint (1, 0.5, 0.5), and the pitches are 1
            // plus each pitch line at its midpoint (1, 1.5, 0.5).
            kite.GetComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
            sources = UnityEngine.Object.Instantiate(prefab, kite.transform).GetComponents<AudioSource>();
        });
        Frames(2);
        Assert.Equal(new[] { 1f, 0.5f, 0.5f }, Array.ConvertAll(sources, s => s.volume));
        Assert.Equal(new[] { 1f, 1.5f, 0.5f }, Array.ConvertAll(sources, s => s.pitch));
    }
}
