/*
 * Plays stone button sounds from the AudioSources on this GameObject. Start keeps only sources
 * that route to GroupButtonSound and have a clip, and the Play methods pick one of those at random
 * or by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class MenuSFX : MonoBehaviour
{
    [Header("Stone Button SFX")]
    [TooltipAttribute("AudioSource components playing a stone button sound /n must output to this mixer group")]
    [SerializeField]
    private AudioMixerGroup GroupButtonSound;
    

    private readonly List<AudioSource> sourcesButtonSound = new List<AudioSource>();


    private bool GameInMenuState = true;

    void Start()
    {
        sourcesButtonSound.Clear();
        AudioSource[] sources = GetComponents<AudioSource>();
        //filter for clips in the sources
        foreach (AudioSource source in sources)
        {
            if (source.outputAudioMixerGroup == null)
                continue;

            if (source.outputAudioMixerGroup.Equals(GroupButtonSound) && source.clip != null)
            {
                this.sourcesButtonSound.Add(source);
            }
        }
    }
    

    public void PlayStoneButtonSFX()
    {
        if (!GameInMenuState || sourcesButtonSound.Count < 1)
            return;

        // Random.value can return exactly 1, giving id equal to Count; with 3 sources that 3 is
        // pulled back to 2.
        int id = (int)(Random.value * sourcesButtonSound.Count);
        if (id == sourcesButtonSound.Count)
            id--;
        sourcesButtonSound[id].Play();
    }

    public void PlayStoneButtonSFX(int index)
    {
        // Indexes at or past the number of kept sources are ignored.
        if (!GameInMenuState || sourcesButtonSound.Count <= index)
            return;

        sourcesButtonSound[index].Play();
    }
}
