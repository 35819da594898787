/*
 * Loads the saved volumes into statics that the sound players read. Then it plays the combat intro
 * once and switches to the looping combat track after the intro's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	public AudioSource repro;
	public AudioClip combatIntro;
	public AudioClip combatLoop;
	public static float musicVolume;
	public static float soundsVolume;

	float introLength;
	int musicID;
	void Start()
	{
		musicVolume = PlayerPrefs.GetFloat("musicVolume");
		soundsVolume = PlayerPrefs.GetFloat("soundVolume");
		StartCoroutine(WaitBeforePlaying());
		// This is set after StartCoroutine, but the coroutine first waits for the end of the
		// frame, so introLength is ready before PlayMusic(1) schedules the loop.
		introLength = combatIntro.length;
	}
	
	IEnumerator WaitBeforePlaying() {
		yield return new WaitForEndOfFrame();
		PlayMusic(1);
		repro.volume = musicVolume;
	}

	void PlayMusic(int i) {
		musicID = i;
		switch (i) {
			case 0:
				repro.Stop();
			break;
			case 1:
				repro.PlayOneShot(combatIntro);
				StartCoroutine(waitBeforeStartingTheNextOne());
			break;
			case 2:
				repro.clip = combatLoop;
				repro.loop = true;
				repro.Play();
			break;
		}
	}

	IEnumerator waitBeforeStartingTheNextOne() {
		yield return new WaitForSeconds(introLength);
		PlayMusic(2);
	}
}
