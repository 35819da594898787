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
		// The loop flag is set after PlayOneShot is called.
		menuRepro.PlayOneShot(menuLoop);
		menuRepro.loop = true;
		
	}

    // Update is called once per frame
    void Update()
    {
        // Follows the shared music volume every frame, so slider changes apply at once.
        menuRepro.volume = AudioManager.musicVolume;
    }
}
