/*
 * Plays named sound effects and one looping music track, keeping a single instance across scene
 * loads. Instance finds the object lazily, and Start keeps that one and destroys any duplicate.
 * Effect volume and mute are read on each Play, while muting music works by zeroing the music
 * volume and later restoring volumeMusic.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{

    public static SoundManager instance;
    public List<AudioSource> sounds;

    public AudioSource bg;

    public bool muteSound = false;
    public bool muteMusic = false;
    public float volumeSound = 1f;
    public float volumeMusic = 1f;

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            }
            return instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (Instance == this)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        bg.Play();
        bg.loop = true;
        MuteMusic(muteMusic);
        MuteSound(muteSound);
    }


    public void Play(string _name)
    {
        if (muteSound) {
            return;
        }
        // Matches against the AudioSource's GameObject name; an unknown name plays nothing.
        int index = sounds.FindIndex(source => source.name == _name);
        if (index >= 0)
        {
            if (!sounds[index].isPlaying) {
                sounds[index].volume = volumeSound;
                sounds[index].Play();
            } else {
                // A source that is already playing is cloned so the sound overlaps, and the clone
                // is destroyed once its clip has run.
                AudioSource a = Instantiate(sounds[index]);
                a.volume = volumeSound;
                a.Play();
                Destroy(a.gameObject, a.clip.length);
            }
        }
    }
    /// <summary>
    /// Applies only to effects started after this call.
    /// </summary>
    public void ChangeVolumeSound(float value)
    {
        volumeSound = value;
    }
    public void ChangeVolumeMusic(float value)
    {
        volumeMusic = value;
        bg.volume = value;
    }

    public void MuteSound(bool _mute = true)
    {
        muteSound = _mute;
    }

    public void MuteMusic(bool _mute = true)
    {
        muteMusic = _mute;
        if (_mute)
        {
            bg.volume = 0;
        }
        else
        {
            bg.volume = volumeMusic;
        }
    }
}
