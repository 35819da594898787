using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ComicsSceneManager : MonoBehaviour
{
	public Text hintText;
	Color32 color = new Color32(50, 50, 50, 255);
	
	public void StartTheGame(){
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
	}

	private void Update() {
		if(Input.anyKeyDown) {
			StartTheGame();
		}
		// Once alpha reaches 240 the first branch stops, so the fade settles there rather than
		// pulsing.
		if(color[3] < 240) {
			color[3] += 10;
		}else if(color[3] > 105) {
			color[3] -= 10;
		}
		hintText.color = color;
	}
}
