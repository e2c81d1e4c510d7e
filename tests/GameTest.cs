using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's state is global: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, empty PlayerPrefs and a temporary working folder.</summary>
public abstract class GameTest
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "kite-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(Path.Combine(Folder, "Assets", "Options"));
        Directory.CreateDirectory(Path.Combine(Folder, "Assets", "Spawning", "Noises"));
        Directory.SetCurrentDirectory(Folder);
        Host.Reset();
        Host.PrefsFile = Path.Combine(Folder, "prefs.txt");
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
    }

    /// <summary>Registers the scene as build index 0 and loads it.</summary>
    protected static void Scene(Action build, int index = 0)
    {
        Host.Register(index, build);
        Host.Load(index);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }

    protected static T Add<T>(string name, float x = 0, float y = 0) where T : Component =>
        PlayScene.Object(name, x, y).AddComponent<T>();

    protected static AudioSource Source(GameObject g, UnityEngine.Audio.AudioMixerGroup group, float length = 1)
    {
        AudioSource s = g.AddComponent<AudioSource>();
        s.outputAudioMixerGroup = group;
        s.clip = new AudioClip(length);
        return s;
    }
}
