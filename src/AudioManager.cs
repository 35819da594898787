/*
 * Keeps the music and sound volumes in static fields, restores them from PlayerPrefs at start or
 * falls back to 0.5, shows them on two sliders, and writes each change straight back to
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
	public static float musicVolume = 0.5f;
    public static float soundsVolume = 0.5f;
    public Slider musicSlider;
    public Slider soundsSlider;
    // Start is called before the first frame update
    void Start()
    {
        // Only the music key is tested, so the sound volume is read from "soundVolume" whenever
        // the music key exists.
        if(PlayerPrefs.HasKey("musicVolume"))
        {
			musicVolume = PlayerPrefs.GetFloat("musicVolume");
			soundsVolume = PlayerPrefs.GetFloat("soundVolume");
        }
        else
        {
			musicVolume = 0.5f;
			soundsVolume = 0.5f;
        }
        SetUpSliders();
    }

	void SetUpSliders() {
		musicSlider.value = musicVolume;
		soundsSlider.value = soundsVolume;
	}

    public void ChangeMusicVolume(float value)
    {
        musicVolume = value;
		PlayerPrefs.SetFloat("musicVolume", musicVolume);
	}
	public void ChangeSoundsVolume(float value)
    {
        soundsVolume = value;
		PlayerPrefs.SetFloat("soundVolume", soundsVolume);
	}


}
