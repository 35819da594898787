/*
 * Plays a random explosion clip, at the volume MusicManager holds, on one of three AudioSources
 * taken in turn.
 */
using System.Collections.Generic;
using UnityEngine;

public class Explosions : MonoBehaviour
{
	public AudioSource exploRepro;
	public AudioSource anotherExploRepro;
	public AudioSource anotherAnotherExploRepro;

	public List<AudioClip> exploSounds;
	private int whichRepro;
	public void ExploSound(int i) {
		exploRepro.volume = MusicManager.soundsVolume;
		anotherExploRepro.volume = MusicManager.soundsVolume;
		anotherAnotherExploRepro.volume = MusicManager.soundsVolume;
		int rand = UnityEngine.Random.Range(0, 2);
		// Type 0 picks clip 0 or 1 and type 1 picks clip 2 or 3; any other value keeps the first
		// 0..1 roll.
		switch (i)
		{
			case 0:
				rand = UnityEngine.Random.Range(0, 2);
				break;
			case 1:
				rand = UnityEngine.Random.Range(2, 4);
				break;
		}
		// whichRepro cycles 0, 1, 2, then back to 0.
		if (whichRepro == 0) {
			exploRepro.PlayOneShot(exploSounds[rand]);
			whichRepro++;
		} else	if (whichRepro == 1) {
			anotherExploRepro.PlayOneShot(exploSounds[rand]);
			whichRepro++;
		} else	if (whichRepro == 2) {
			anotherAnotherExploRepro.PlayOneShot(exploSounds[rand]);
			whichRepro = 0;
		}
	}
}
