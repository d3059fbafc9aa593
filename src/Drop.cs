/*
 * A pickup that blinks away after a while and grants a medkit or ammo when clicked, choosing by
 * its GameObject name. Start waits 7 seconds, toggles the renderer 20 times at 0.1 s intervals,
 * about 2 seconds, then destroys the object. A click plays either a pickup sound or a "full"
 * sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Drop : MonoBehaviour {

  public AudioClip pickupSound;
  public AudioClip fullSound;
  AudioSource audioSource;

	IEnumerator Start () {
    audioSource = GetComponent<AudioSource>();
    yield return new WaitForSeconds(7);
    MeshRenderer renderer = GetComponent<MeshRenderer>();
    for (var i=0; i< 20; i++) {
      renderer.enabled = !renderer.enabled;
      yield return new WaitForSeconds(0.1f);
    }
    GameObject.Destroy(gameObject);
  }

  void OnMouseDown() {
    // メディキットならメディキットを1増やす
    if (this.name == "Medkit") {
      // At the cap nothing is added and the drop stays clickable, playing only the full sound.
      if (Player.singleton.getMedkits() >= Player.maxMedkit) {
        this.audioSource.clip = this.fullSound;
      }
      else {
        Player.singleton.addMedkit(1);
        this.audioSource.clip = this.pickupSound;
        // Destruction waits for the pickup clip's length so the sound can finish on this object's
        // AudioSource.
        GameObject.Destroy(this.gameObject, this.pickupSound.length);
        // Disabling the collider stops further clicks of this drop until it is removed.
        this.GetComponent<Collider>().enabled = false;
      }
    }
    // 弾薬なら弾薬を5回復する
    else if (this.name == "Ammo") {
      if (Player.singleton.getAmmo() >= Player.maxAmmo) {
        this.audioSource.clip = fullSound;
      }
      else {
        Player.singleton.addAmmo(5);
        this.audioSource.clip = this.pickupSound;
        GameObject.Destroy(this.gameObject, this.pickupSound.length);
        this.GetComponent<Collider>().enabled = false;
      }
    }

    // Pitch is randomised between 1 and 1.25.
    this.audioSource.pitch = 1 + Random.value * 0.25f;
    this.audioSource.Play();
  }
}
