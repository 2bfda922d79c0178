/*
 * Plays a random level theme and a random ambient clip from a MusicStorage asset, and keeps the
 * mixer's music and sound levels in step with saved settings. Start first mutes the mixer groups,
 * then each Update rewrites the music and sound levels from PlayerPrefs, so those per-frame values
 * win over the ones set at wake. Other scripts reach the kept instance through Instance to swap in
 * one-shot clips or mute tracks.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using Random = UnityEngine.Random;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;

    public static SoundManager Instance
    {
        get { return _instance; }
    }

    [SerializeField] private MusicStorage musicStorage;
    [SerializeField] private AudioMixer mixer;

    [SerializeField] private AudioSource soundtrackSource, otherSource;

    [SerializeField] [Range(1, 4)] private int storageIndex;
    [SerializeField] private bool isLastLevel;
    private bool isSoundtrackDisabled;

    private void Awake()
    {
        // Loading sound parameters
        if (File.Exists(Application.persistentDataPath + "/data.json") && Storage.Instance != null)
        {
            // Mixer parameters are in decibels, so a linear 0–1 volume becomes 20·log10(v); the
            // default 0.5 gives about -6 dB and 1 gives 0 dB.
            mixer.SetFloat("Sound", Mathf.Log10(Storage.Instance.GetSoundVolume()) * 20);
            mixer.SetFloat("Soundtrack", Mathf.Log10(Storage.Instance.GetMusicVolume()) * 20);
        }

        // The first SoundManager to wake becomes Instance, and any later one destroys its own
        // GameObject.
        if (_instance == null)
            _instance = this;
        else if (_instance != this)
            Destroy(gameObject);
    }

    private void DisableVolume()
    {
        // 20·log10(0.0001) is -80 dB, so every group listed here starts silent.
        mixer.SetFloat("Soundtrack", Mathf.Log10(0.0001f) * 20);
        mixer.SetFloat("Sound", Mathf.Log10(0.0001f) * 20);
        mixer.SetFloat("AtmosVolume", Mathf.Log10(0.0001f) * 20);
        mixer.SetFloat("Character", Mathf.Log10(0.0001f) * 20);
    }

    void Start()
    {
        DisableVolume();
        // On the last level the theme plays whatever the language is, because storageIndex is set
        // to match it.
        if (isLastLevel)
        {
            storageIndex = Storage.Instance.GetLanguageIndex();
        }

        // Starting music depending of language
        if (Storage.Instance.GetLanguageIndex() == storageIndex)
        {
            soundtrackSource.loop = true;
            soundtrackSource.volume = 0;
            StartCoroutine(PlayTheme());
        }

        otherSource.volume = 0;
        StartCoroutine(PlayAtmos());
    }

    private void Update()
    {
        mixer.SetFloat("Controlled", Time.timeScale);
        // Once DisableSoundtrack sets this flag, the music level is no longer rewritten and stays
        // at -80 dB.
        if (!isSoundtrackDisabled)
            mixer.SetFloat("Soundtrack", Mathf.Log10(PlayerPrefs.GetFloat("MusicVolume", 0) / 100) * 20);
        mixer.SetFloat("Sound", Mathf.Log10(PlayerPrefs.GetFloat("SoundVolume", 0) / 100) * 20);
    }

    private IEnumerator PlayTheme()
    {
        // Normal sound system
        var clips = musicStorage.GetLevelSoundTrack(Storage.Instance.GetCurrentLevelIndex()).Clips;
        // Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 may be
        // picked.
        var clip = clips[Random.Range(0, clips.Length)];
        soundtrackSource.clip = clip;

        soundtrackSource.Play();

        yield return new WaitForSecondsRealtime(clip.length);
    }

    private IEnumerator PlayAtmos()
    {
        // Normal sound system
        var clips = musicStorage.GetAtmos(isLastLevel).Clips;
        var clip = clips[Random.Range(0, clips.Length)];
        otherSource.clip = clip;

        otherSource.Play();

        yield return new WaitForSecondsRealtime(clip.length);
    }

    public void DisableSoundtrack()
    {
        isSoundtrackDisabled = true;
        mixer.SetFloat("Soundtrack", Mathf.Log10(0.0001f) * 20);
    }

    public void PlayFallSound()
    {
        // This replaces the ambient clip on the shared source, so the ambience stops while this
        // sound plays.
        otherSource.clip = musicStorage.FallSound;
        otherSource.Play();
    }

    public void DisableSound()
    {
        otherSource.volume = 0;
    }

    public void EnableSound()
    {
            otherSource.volume = Storage.Instance.GetSoundVolume();
    }

    public void PlayFinishMenuSound()
    {
        otherSource.clip = musicStorage.FinishMenuSound;
        otherSource.Play();
    }
}
