/*
 * Drives up to three wind loops from one strength value in 0..1. At start it sorts the object's
 * AudioSources into light, medium and heavy by mixer group and records their pitches. Each frame
 * it maps the parent's speed ratio through a curve to strength, then sets each source's volume and
 * pitch offset from curves. Without a parent FlightInfo, strength keeps its Inspector value.
 */
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Controls our sound effects like wind, wind direction, and apply
/// a whistling sound on certain pitches
/// </summary>
public class WindSFX : MonoBehaviour
{
    //PUBLIC SETINGS
    #region
    [Header("Volume Controls")]
    [SerializeField]
    private AnimationCurve VolumeHeavy;
    [SerializeField]
    private AnimationCurve VolumeMedium;
    [SerializeField]
    private AnimationCurve VolumeLight;

    [Header("Pitch Controls")]
    [SerializeField]
    private AnimationCurve PitchLight;
    [SerializeField]
    private AnimationCurve PitchMedium;
    [SerializeField]
    private AnimationCurve PitchHeavy;

    [Header("For identifying AudioSources")]
    [SerializeField]
    private AudioMixerGroup GroupHeavy;
    [SerializeField]
    private AudioMixerGroup GroupMedium;
    [SerializeField]
    private AudioMixerGroup GroupLight;

    [Header("For Linking Player")]
    [SerializeField]
    private AnimationCurve SpeedToStrength;

    /// <summary>
    /// Each frame this is overwritten from speed when a FlightInfo was found.
    /// </summary>
    [SerializeField]
    [Range(0, 1)]
    private float strength;
    #endregion

    //REFERENCES
    private AudioSource SourceHeavy;
    private AudioSource SourceMedium;
    private AudioSource SourceLight;
    private FlightInfo Info; //for calling strength from speed

    //STORED VARIABLES, ORIGINAL PITCHES, FOR MODULATION
    private float[] initialPitches = new float[3];

    /// <summary>
    /// Each source is matched to at most one group, with heavy checked first. If several sources
    /// share a group, the last one found replaces the earlier ones.
    /// </summary>
    void Start()
    {
        AudioSource[] sources = GetComponents<AudioSource>();
        foreach(AudioSource s in sources)
        {
            // A source with no clip is skipped.
            if(s.clip == null)
            {
                continue;
            }
            // Pitch slots are stored as 0 light, 1 medium, 2 heavy, the order updateSFX reads them
            // in.
            if (s.outputAudioMixerGroup.Equals(GroupHeavy))
            {
                SourceHeavy = s;
                initialPitches[2] = s.pitch;
            }
            else if (s.outputAudioMixerGroup.Equals(GroupMedium))
            {
                SourceMedium = s;
                initialPitches[1] = s.pitch;
            }
            else if (s.outputAudioMixerGroup.Equals(GroupLight))
            {
                SourceLight = s;
                initialPitches[0] = s.pitch;
            }
        }
        //Get FlightInfo for calling speed
        Info = transform.parent.GetComponent<FlightInfo>();
    }

    void Update()
    {
        if (Info != null)
        {
            updateStrength();
        }
        updateSFX();
    }
    
    void updateStrength()
    {
        // SpeedPerMax is not clamped here, so speeds above MaxSpeed read the curve past 1.
        strength = SpeedToStrength.Evaluate(Info.SpeedPerMax);
    }

    /// <summary>
    /// Any group without a matching source is skipped, so a missing loop does nothing.
    /// </summary>
    void updateSFX()
    {
        //handle Light Sources
        if(SourceLight != null)
        {
            SourceLight.volume = VolumeLight.Evaluate(strength);            
            // The pitch curve gives an offset added to the starting pitch, so a curve value of 0
            // keeps the original. Example: a starting pitch of 1 with a curve value of 0.3 plays
            // at 1.3.
            SourceLight.pitch = initialPitches[0] + PitchLight.Evaluate(strength);
        }
        //handle Medium Sources
        if(SourceMedium != null)
        {
            SourceMedium.volume = VolumeMedium.Evaluate(strength);            
            SourceMedium.pitch = initialPitches[1] + PitchMedium.Evaluate(strength);
        }
        //handle Heavy Sources
        if(SourceHeavy != null)
        {
            SourceHeavy.volume = VolumeHeavy.Evaluate(strength);            
            SourceHeavy.pitch = initialPitches[2] + PitchHeavy.Evaluate(strength);
        }
    }
}
