/*
 * Any key loads the next scene in build order, while the hint text's alpha pulses every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ComicsSceneManager : MonoBehaviour
{
	public Text hintText;
	Color32 color = new Color32(50, 50, 50, 255);
	bool fading;
	
	public void StartTheGame(){
        // Needs the following scene to sit directly after this one in the build list.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
	}

	private void Update() {
		if(Input.anyKeyDown) {
			StartTheGame();
		}
		// Pulses: fades down to 105, then climbs back to 245.
		if(color[3] < 240 && !fading) {
			color[3] += 10;
		}else if(color[3] > 105) {
			fading = true;
			color[3] -= 10;
		}else{
			fading = false;
		}
		hintText.color = color;
	}
}
