/*
 * Connects the settings UI to the stored values in SaveProgression.Instance and to the engine.
 * Start copies stored values into the sliders, dropdown and toggle, treating a stored 0 as unset.
 * The public setters apply a change to QualitySettings, Screen or the audio mixer. The resolution
 * and volume setters also store the new value and save progression.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour {

    [SerializeField] private Slider resolutionSlider;
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider soundSlider;
    [SerializeField] private Dropdown qualityDropdown;

    [SerializeField] private AudioMixerGroup musicGroup, soundGroup;

    [SerializeField] private AudioMixer mixer;

    [SerializeField] private Toggle tiltToggle;

    private Vector2 startResolution;

    private void Start() {

        // A stored 0 counts as never set. It is replaced by 1 without moving the slider, so a
        // saved volume of 0 comes back as 1.
        if(SaveProgression.Instance.volumeMusic != 0)
            musicSlider.value = SaveProgression.Instance.volumeMusic;
        else
            SaveProgression.Instance.volumeMusic = 1;

        if(SaveProgression.Instance.volumeSound != 0)
            soundSlider.value = SaveProgression.Instance.volumeSound;
        else
            SaveProgression.Instance.volumeSound = 1;

        if(SaveProgression.Instance.screenScale != 0)
            resolutionSlider.value = SaveProgression.Instance.screenScale;
        else {
            // With no stored scale, the screen is set to 80% of 1920x1080, which is 1536x864.
            Screen.SetResolution((int)(1920 * 0.8f), (int)(1080 * 0.8f), Screen.fullScreen);
            resolutionSlider.value = 0.8f;
        }

        qualityDropdown.value = SaveProgression.Instance.gameplayQuality;

        QualitySettings.SetQualityLevel(SaveProgression.Instance.gameplayQuality);

        tiltToggle.isOn = SaveProgression.Instance.tiltingEnabled;

        startResolution = new Vector2(Screen.width, Screen.height);

    }

    public void SetQuality (int qualityIndex) {
        QualitySettings.SetQualityLevel(qualityIndex);
    }

    public void SetResolutionQuality(float factor) {

        float newFactor;

        // For example, factor 0.5 gives newFactor 1.0 and 960x540, while factor 0.8 gives
        // newFactor 0.7 and about 2194x1234. Only the factor is stored, not the resulting size.
        newFactor = (1.1f - factor) + 0.4f;

        Screen.SetResolution((int)((1920 / newFactor) * factor), (int)((1080 / newFactor) * factor), Screen.fullScreen);

        SaveProgression.Instance.screenScale = factor;

        SaveProgression.Instance.SaveGameProgression();
    }

    public void SetMusicVolume (float value) {

        if(value > 1.152337f)
            value = 1.152337f;
        if(value < 0)
            value = 0;

        // Converts the linear slider value to decibels relative to 1.152337, so the top of the
        // range is 0 dB and half of it is about -6 dB. A value of 0 would give negative infinity,
        // so it is replaced by the -80 dB floor below.
        float valueLogarithm = 20f * (Mathf.Log10(value / 1.152337f));

        if(value == 0)
            valueLogarithm = -80;

        if(valueLogarithm < -80)
            valueLogarithm = -80;
        if(valueLogarithm > 20)
            valueLogarithm = 20;

        // The name must match a parameter exposed on the mixer asset, or SetFloat changes nothing.
        mixer.SetFloat("volumeMusic", valueLogarithm);

        SaveProgression.Instance.volumeMusic = value;

        SaveProgression.Instance.SaveGameProgression();
    }

    public void SetSoundVolume (float value) {

        if(value > 1.152337f)
            value = 1.152337f;

        if(value < 0)
            value = 0;

        // Same decibel mapping as the music volume: full range gives 0 dB and 0 gives -80 dB.
        float valueLogarithm = 20f * (Mathf.Log10(value / 1.152337f));

        if(value == 0)
            valueLogarithm = -80;

        if(valueLogarithm < -80)
            valueLogarithm = -80;
        if(valueLogarithm > 20)
            valueLogarithm = 20;

        // The sound channel writes the exposed parameter "soundSource", a different key from the
        // music channel's.
        mixer.SetFloat("soundSource", valueLogarithm);

        SaveProgression.Instance.volumeSound = value;

        SaveProgression.Instance.SaveGameProgression();
    }

    public void SetLanguage (int value) {
        Debug.Log("Language has been set to " + value + " but this feature is not here yet.");
    }
}
