/*
 * Shows a pulsing hint; any key loads the scene three places earlier in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class CreditsSceneManager : MonoBehaviour
{
	public Text hintText;
	Color32 color = new Color32(50, 50, 50, 255);
	bool fading;
    public void StartTheGame(){
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex-3);
	}

	private void Update() {
		if(Input.anyKeyDown) {
			StartTheGame();
		}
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
