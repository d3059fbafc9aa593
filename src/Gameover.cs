/*
 * Freezes time on wake, shakes the main camera and shows the score and best, saving a new best
 * only when beaten; replay shows an ad, then reloads Play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Gameover : MonoBehaviour
{

    public Text scoreText;
    public Text bestText;
    void Awake()
    {
        Time.timeScale = 0f;
        Camera.main.GetComponent<Shake>().shake();
        scoreText.text = "SCORE " + Game.singleton.getScore().ToString();
        // A tie with the best keeps the old best label and saves nothing.
        if (Game.singleton.getScore() > Game.singleton.getBestScore())
        {
            bestText.text = "NEW BEST " + Game.singleton.getScore().ToString();
            Game.singleton.saveBestScore();
        }
        else
            bestText.text = "BEST " + Game.singleton.getBestScore().ToString();

    }
    public void replay()
    {
        Ads.showNormalAd((result) =>
        {
            // Play loads whatever the ad result is.
            SceneManager.LoadScene("Play");
        });
    }
}
