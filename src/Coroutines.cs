/*
 * Extension methods that run timed work as coroutines on a given MonoBehaviour: a one-shot delay,
 * and linear interpolation for floats, Vector3s and Colors. Each interpolation reports every
 * frame's value to a callback, then calls an optional end action. The work ends early if that
 * behaviour is destroyed or its GameObject deactivated.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public static class Coroutines {
  public static void wait(this MonoBehaviour self, float duration, UnityAction callback) {
    self.StartCoroutine(waitCoroutine(duration, callback));
  }

  static IEnumerator waitCoroutine(float duration, UnityAction callback) {
    // WaitForSeconds counts scaled time, so the delay stalls while Time.timeScale is 0, as during
    // a normal ad.
    yield return new WaitForSeconds(duration);
    callback();
  }

  public static void lerp(this MonoBehaviour self, float start, float target, float duration, UnityAction<float> callback, UnityAction end=null) {
    self.StartCoroutine(lerpCoroutine(start, target, duration , callback, end));
  }

  static IEnumerator lerpCoroutine(float start, float target, float duration, UnityAction<float> callback, UnityAction end=null) {

    var result = 0.0f;
    var elapsed = 0.0f;

    // Example: duration 1 at 0.25 s per frame reports t = 0, 0.25, 0.5, 0.75 and then leaves the
    // loop, so the last reported value is short of target. With a duration of 0 or less the
    // callback is never called and only end runs.
    while (elapsed < duration) {
      result = Mathf.Lerp(start, target, elapsed / duration);
      // Time.deltaTime is scaled, so interpolation freezes while the time scale is 0.
      elapsed += Time.deltaTime;

      callback(result);

      yield return null;
    }

    if (end != null) {
      end();
    }
  }

  public static void lerp(this MonoBehaviour self, Vector3 start, Vector3 target, float duration, UnityAction<Vector3> callback, UnityAction end=null) {
    self.StartCoroutine(lerpCoroutine(start, target, duration , callback, end));
  }

  static IEnumerator lerpCoroutine(Vector3 start, Vector3 target, float duration, UnityAction<Vector3> callback, UnityAction end=null) {

    var result = Vector3.zero;
    var elapsed = 0.0f;

    while (elapsed < duration) {
      // Same frame loop as the float version; Vector3.Lerp clamps t to 0..1.
      result = Vector3.Lerp(start, target, elapsed / duration);
      elapsed += Time.deltaTime;

      callback(result);

      yield return null;
    }

    if (end != null) {
      end();
    }
  }

  public static void lerp(this MonoBehaviour self, Color start, Color target, float duration, UnityAction<Color> callback, UnityAction end=null) {
    self.StartCoroutine(lerpCoroutine(start, target, duration , callback, end));
  }

  static IEnumerator lerpCoroutine(Color start, Color target, float duration, UnityAction<Color> callback, UnityAction end=null) {

    var result = Color.white;
    var elapsed = 0.0f;

    while (elapsed < duration) {
      // Same frame loop again; Color.Lerp blends all four channels, alpha included.
      result = Color.Lerp(start, target, elapsed / duration);
      elapsed += Time.deltaTime;

      callback(result);

      yield return null;
    }

    if (end != null) {
      end();
    }
  }
}
