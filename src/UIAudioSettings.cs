/*
 * Connects three sliders to exposed AudioMixer volume parameters. Start copies the mixer's current
 * values into the sliders. SetMixer picks the parameter name that SetValue later writes to both
 * the mixer and PlayerPrefs, so SetMixer must run before SetValue.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIAudioSettings : MonoBehaviour
{
    public AudioMixer mixer;
    /// <summary>
    /// Serves as both the mixer parameter name and the PlayerPrefs key in SetValue.
    /// </summary>
    public string group;
    
    public Slider sliderMaster;
    [FormerlySerializedAs("sliderSliderSliderSliderSliderSliderSliderSlider")]
    public Slider sliderSound;
    public Slider sliderMusic;

    void Start()
    {
        mixer.GetFloat("V_MASTER", out float master);
        mixer.GetFloat("V_SOUND", out float sound);
        mixer.GetFloat("V_MUSIC", out float music);
        Debug.Log(master);
        sliderMaster.value = master;
        sliderSound.value = sound;
        sliderMusic.value = music;
    }

    public void SaveSettings()
    {
        // These keys are the same names that Start reads from the mixer, so saved values line up
        // with the parameters.
        PlayerPrefs.SetFloat("V_MASTER", sliderMaster.value);
        PlayerPrefs.SetFloat("V_SOUND", sliderSound.value);
        PlayerPrefs.SetFloat("V_MUSIC", sliderMusic.value);
    }

    public void SetMixer(string grp)
    {
        group = grp;
    }

    public void SetValue(Slider slider)
    {
        mixer.SetFloat(group, slider.value);
        PlayerPrefs.SetFloat(group, slider.value);
    }
}
