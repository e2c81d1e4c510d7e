/*
 * Keeps one music carrier alive across scene loads and switches it between a menu track and a
 * level track. The first enabled instance becomes the shared one and survives loads. Later copies
 * remove their own AudioSources and pass level start and end calls on to it. The state field
 * records which track is playing or being switched to. A call made during the opposite switch
 * stops that coroutine, and a repeated call is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class BGMCarrier : MonoBehaviour
{
    
    [SerializeField] AudioMixerGroup MenuGroup;
    AudioSource MenuSource;
    [SerializeField] AudioMixerGroup LevelGroup;
    AudioSource LevelSource;

    static BGMCarrier _instance = null;
    public static BGMCarrier INSTANCE
    {
        get
        {
            return _instance;
        }
    }

    AudioState state;
    enum AudioState
    {
        menu,
        switchingToMenu,
        level,
        switchingToLevel
    }

    void OnEnable()
    {
        //Attempt to get the attached audio sources
        AudioSource[] sources = GetComponents<AudioSource>();
        // A later copy removes its AudioSources so it makes no sound. The component itself stays
        // and forwards notifications to the first instance.
        if (_instance != null) //I don't want multiple in scene
        {
            foreach(AudioSource a in sources)
                Object.Destroy(a);
            return;
        }
        _instance = this;

        //identify the right sources and save references as reset parent values
        foreach (AudioSource source in sources)
        {
            // Sources are told apart only by their output mixer group. If no attached source
            // matches a group, that source reference stays null.
            if (source.outputAudioMixerGroup == MenuGroup)
            {
                MenuSource = source;

            }
            else if (source.outputAudioMixerGroup == LevelGroup)
            {
                LevelSource = source;
            }
            else
            {
                Debug.LogError("Could not identify attached AudioSource with MixerGroup (Output) " + source.outputAudioMixerGroup);
            }
        }

        Object.DontDestroyOnLoad(gameObject);
    }

    public void NotifyOfLevelStart()
    {
        if(this != _instance)
        {
            _instance.NotifyOfLevelStart();
            return;
        }

        // state starts as menu, the first enum value. Starting from menu or cutting off a fade to
        // menu both lead to the level switch. A call while in level or switching to level does
        // nothing.
        if (state == AudioState.switchingToMenu)
            StopAllCoroutines();
            else if (state != AudioState.menu)
            return;

        StartCoroutine(SwitchToLevelBGM());
    }
    public IEnumerator SwitchToLevelBGM()
    {
        state = AudioState.switchingToLevel;
        MenuSource.Stop();
        
        yield return null;

        LevelSource.volume = 1;
        LevelSource.Play();

        state = AudioState.level;
    }

    public void NotifyOfLevelEnd()
    {
        if (this != _instance)
        {
            _instance.NotifyOfLevelEnd();
            return;
        }

        if (state == AudioState.switchingToLevel)
            StopAllCoroutines();
        else if (state != AudioState.level)
            return;

        StartCoroutine(SwitchToMenuBGM());
    }
    public IEnumerator SwitchToMenuBGM()
    {
        state = AudioState.switchingToMenu;

        float duration = 3;
        float t0 = Time.unscaledTime;
        yield return null;

        while (Time.unscaledTime - t0 < duration)
        {
            // The fade is quadratic in the elapsed fraction: at 1.5 of the 3 seconds f is 0.25 and
            // volume 0.75, so most of the drop comes late. Unscaled time keeps the fade running
            // when timeScale is 0.
            float f = Mathf.Pow((Time.unscaledTime - t0) / duration, 2);
            LevelSource.volume = 1 - f;
            yield return null;
        }

        LevelSource.Stop();
        LevelSource.volume = 1;
        MenuSource.Play();

        state = AudioState.menu;
    }
}
