using System.Collections;
using UnityEngine;

public class Shake : MonoBehaviour {

  /// <summary>
  /// 動いている振動の数と、振動前の向き
  /// </summary>
  int shakes = 0;
  Quaternion restRotation;

  /// <summary>
  /// 振動する
  /// </summary>
  public void shake() {
    this.StartCoroutine(this.shakeCoroutine());
  }

  /// <summary>
  /// 振動する
  /// </summary>
  /// <returns>コルーチン</returns>
  IEnumerator shakeCoroutine() {
    // A shake that starts while another runs keeps the rotation from before the first one.
    if (this.shakes++ == 0) {
      this.restRotation = transform.rotation;
    }
    var originRotation = this.restRotation;
    var intensity = 0.02f;
    var decay = 0.001f;

    // At 0.02 minus 0.001 per frame, the shake lasts about 20 frames.
    while (intensity>0) {
      // Each quaternion component gets up to ±intensity×0.2 of jitter.
      transform.rotation = new Quaternion(
        originRotation.x + (UnityEngine.Random.Range(-intensity, intensity) * .2f),
        originRotation.y + (UnityEngine.Random.Range(-intensity, intensity) * .2f),
        originRotation.z + (UnityEngine.Random.Range(-intensity, intensity) * .2f),
        originRotation.w + (UnityEngine.Random.Range(-intensity, intensity) * .2f)
      );

      intensity -= decay;

      yield return new WaitForEndOfFrame();
    }

    // Puts back the rotation from before the shakes.
    this.shakes--;
    transform.rotation = originRotation;
  }
}
