/*
 * Waits two seconds of scaled time in the intro scene, then loads the scene named "Play".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour {
	IEnumerator Start () {
    yield return new WaitForSeconds(2);
    SceneManager.LoadScene("Play");
	}
}
