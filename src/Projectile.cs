/*
 * Each physics step moves the object forward in local space at 50 units per second, and sends die
 * to any trigger contact whose name starts with "Enemy".
 */
using UnityEngine;

public class Projectile : MonoBehaviour {
  void FixedUpdate () {
    this.transform.Translate(Vector3.forward * 50 * Time.deltaTime);
  }

  void OnTriggerEnter(Collider other) {
    if (other.name.StartsWith("Enemy")) {
      other.SendMessage("die");
    }
  }
}
