/*
 * Refreshes the HUD every frame from static fields on PlayerController and ScoreManager: health,
 * shield and two ammo bars, plus the score. It also fills the game-over panel with a money
 * breakdown, shows reload prompts picked by an integer code, and leaves the scene, saving first if
 * the player survived.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class UIMAnager : MonoBehaviour {

    public Text gameOverText, MagText1, MagText2, scoreText, gameOverMoneyText;
    public Image hpBar, shieldBar, ammo1bar, ammo2bar;
    public GameObject gameOverCanvas, hero;
    public float pomocna;
    public int pomocnaHP, pomocnaMaxHP;

    void Update () {
        if (Input.GetKey(KeyCode.Escape)) {
            // GetKey is true on every frame the key is held, and this loads the scene two build
            // indices back.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex-2);
        }
        if (PlayerController.shieldMax == 0) {
            shieldBar.fillAmount = 0;
        }
        pomocna = ((float)PlayerController.playerHealth / PlayerController.maxPlayerHealth);
        hpBar.fillAmount = pomocna;
        // If shieldMax is zero, the division would not give a usable fill, so the bar is set to 0
        // instead.
        float f = PlayerController.shieldMax == 0 ? 0f : ((float)PlayerController.shield / PlayerController.shieldMax);
        shieldBar.fillAmount = f;
        scoreText.text = "SCORE: " + ScoreManager.Score;

        // Capacity is 10 plus the weapon level. For example, weapon1 = 2 and magazine1 = 6 gives a
        // fill of 6/12 = 0.5.
        float a = ((float)PlayerController.magazine1 / (10 + PlayerController.weapon1));
        float b = ((float)PlayerController.magazine2 / (10 + PlayerController.weapon2));
        ammo1bar.fillAmount = a;
        ammo2bar.fillAmount = b;
    }

    public void ShowMeGameOver() {
        // Score/2 is integer division, so a score of 7 earns 3.
        gameOverMoneyText.text = "You had: " + ScoreManager.money + "\nEarned: " + ScoreManager.Score/2 + "\nBonus: " + ScoreManager.moneyInstance + "\n\n" + "\nTotal: " + (ScoreManager.money + ScoreManager.Score/2 + ScoreManager.moneyInstance);
        gameOverCanvas.SetActive(true);
        gameOverText.text = "GAME OVER!";
        // Any health left counts as a win.
        if (PlayerController.playerHealth > 0) {
            gameOverText.text = "YOU DID IT!";
        }
    }

    public void BackToMenu() {
        if (PlayerController.playerHealth > 0) {
            ScoreManager.storyBeaten = 1;
            GetComponent<ScoreManager>().SaveOrLoad(false);
            StartCoroutine(WaitBeforeEnding());
        } else {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 2);
        }
    }

    IEnumerator WaitBeforeEnding() {
        yield return new WaitForEndOfFrame();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    /// <summary>
    /// Codes 1–3 set the first magazine's text and 4–6 the second's, in the order prompt, clear,
    /// reloading. Any other code does nothing.
    /// </summary>
    public void ShowReload(int i)
    {
        switch (i)
        {
            case 1:
                MagText1.text = "FIRE TO RELOAD!";
                break;
            case 2:
                MagText1.text = "";
                break;
            case 3:
                MagText1.text = "RELOADING...";
                break;
            case 4:
                MagText2.text = "FIRE TO RELOAD!";
                break;
            case 5:
                MagText2.text = "";
                break;
            case 6:
                MagText2.text = "RELOADING...";
                break;
            default:
                break;
        }
    }


}
