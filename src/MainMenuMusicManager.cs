using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuMusicManager : MonoBehaviour
{
	public AudioSource menuRepro;
	public AudioClip menuLoop;
    // Start is called before the first frame update
    void Start()
    {
        // Playback waits one frame before starting.
        StartCoroutine(WaitBeforePlaying());
    }

    private IEnumerator WaitBeforePlaying(){
		yield return new WaitForEndOfFrame();
		menuRepro.clip = menuLoop;
		menuRepro.loop = true;
		menuRepro.Play();
		
	}

    // Update is called once per frame
    void Update()
    {
        // Follows the shared music volume every frame, so slider changes apply at once.
        menuRepro.volume = AudioManager.musicVolume;
    }
}
