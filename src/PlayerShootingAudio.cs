/*
 * Plays player gunfire and info sounds at the sound volume MusicManager holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerShootingAudio : MonoBehaviour
{
	public AudioSource playerRepro;
	public AudioSource infoRepro;
	public AudioClip gunShot1;
	public AudioClip gunShot2;
	public AudioClip gunShot3;
	public AudioClip gunShot4;
	public List<AudioClip> weaponShots;
	public List<AudioClip> laserWeaponShots;
	public List<AudioClip> infos;
	int rand;

	void Start()
	{
		
	}

	public void Shooting(int i) {
		playerRepro.volume = MusicManager.soundsVolume;
		// Weapon indices 0..3 play a random regular shot, indices above 3 a random laser shot, and
		// negatives play nothing.
		if (i >= 0 && i < 4) {
			playerRepro.Stop();
			rand = UnityEngine.Random.Range(0, weaponShots.Count);
			playerRepro.PlayOneShot(weaponShots[rand]);
		} else if(i > 3) {
			playerRepro.Stop();
			rand = UnityEngine.Random.Range(0, laserWeaponShots.Count);
			playerRepro.PlayOneShot(laserWeaponShots[rand]);
		}
	}

	public void Info(int i) {
		infoRepro.volume = MusicManager.soundsVolume;
		// Only code 0 has a clip; other codes play nothing.
		switch (i)
		{
			case 0:
				infoRepro.PlayOneShot(infos[0]);
				break;
		}
	}
}
