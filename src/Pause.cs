/*
 * Freezes game time and all audio as soon as the object wakes; resume swaps the button for a 3, 2,
 * 1 countdown, then deactivates the object and resets button, text, time scale and audio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pause : MonoBehaviour
{
    public RawImage resumeButton;
    public Text secondsText;

    public void Awake()
    {
        Time.timeScale = 0;
        AudioListener.pause = true;
    }
    public void resume()
    {
        StartCoroutine(resumeTimer());
    }
    IEnumerator resumeTimer()
    {
        resumeButton.gameObject.SetActive(false);
        secondsText.gameObject.SetActive(true);
        for (int i = 3; i > 0; i--)
        {
            secondsText.text = i.ToString();
            // Real time is needed here because timeScale is 0, so a scaled wait would never end.
            yield return new WaitForSecondsRealtime(1f);
        }
        gameObject.SetActive(false);

        resumeButton.gameObject.SetActive(true);
        secondsText.gameObject.SetActive(false);
        Time.timeScale = 1;
        AudioListener.pause = false;
    }
}
