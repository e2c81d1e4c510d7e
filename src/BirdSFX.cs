/*
 * Plays knockout and idle clips for one bird, choosing a random AudioSource among those whose
 * output group matches each kind. A static table shared by all instances maps a sound identifier
 * to the time its last play ends. While that time has not passed, no instance starts a sound with
 * the same identifier. Sounds also play only while the parent's renderer is visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Class that allow extended control over sounds created by the bird of this gameObject
/// </summary>
public class BirdSFX : MonoBehaviour
{
    Renderer renderer;

    private static readonly object SFXREGISTRATIONLOCK = new object();
    private static readonly Dictionary<string, float> SOURCEACTIVE = new Dictionary<string, float>();

    [Header("Knockout SFX")]
    [Tooltip("AudioSource components playing a KO sound /n must output to this mixer group")]
    [SerializeField] AudioMixerGroup GroupKOSound;
    [SerializeField] string IdentifierKOSound;

    readonly List<AudioSource> sourcesKOSound = new List<AudioSource>();

    [Header("Idle SFX")]
    [Tooltip("AudioSource components playing an idle sound /n must output to this mixer group")]
    [SerializeField] AudioMixerGroup GroupIdleSound;
    [SerializeField] string IdentifierIdleSound;

    readonly List<AudioSource> sourcesIdleSound = new List<AudioSource>();

    // Start is called before the first frame update
    void Start()
    {
        AudioSource[] sources = GetComponents<AudioSource>();
        foreach(AudioSource source in sources)
        {
            // Sources with no output group or no clip are skipped. The null check keeps Equals
            // from being called on null.
            if (source.outputAudioMixerGroup == null)
                continue;

            if (source.outputAudioMixerGroup.Equals(GroupKOSound) && source.clip != null)
            {
                sourcesKOSound.Add(source);
            }else if (source.outputAudioMixerGroup.Equals(GroupIdleSound) && source.clip != null)
            {
                sourcesIdleSound.Add(source);
            }
        }

        renderer = transform.parent.gameObject.GetComponentInChildren<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void tryPlayKnockoutSound()
    {
        tryPlaySound(IdentifierKOSound, sourcesKOSound);
    }

    public void tryPlayIdleSound()
    {
        tryPlaySound(IdentifierIdleSound, sourcesIdleSound);
    }

    private void tryPlaySound(string sfxID, List<AudioSource> sources)
    {
        int max = sources.Count;
        if (max < 1) return;

        // Random.value can return 1, which would give max, so it is stepped back to keep the index
        // in 0..max-1. With 3 sources, 0.5 gives index 1.
        int rand = (int)(Random.value * max);
        if (rand == max) rand--;
        AudioSource source = sources[rand];

        if(renderer.isVisible && registerAsActive(sfxID, source.clip.length))
            source.Play();
    }

    /// <summary>
    /// Reserves the identifier until Time.time plus the clip length and returns true, or returns
    /// false if a reservation is still running. A 2-second clip played at t=10 blocks that
    /// identifier until t=12.
    /// </summary>
    private bool registerAsActive(string sfxID, float duration)
    {
        lock (SFXREGISTRATIONLOCK)
        {
            if (SOURCEACTIVE.ContainsKey(sfxID) && SOURCEACTIVE[sfxID] > Time.time)
            {
                return false;
            }
            SOURCEACTIVE[sfxID] = Time.time + duration;
            return true;
        }
    }
}
