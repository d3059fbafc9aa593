/*
 * Keeps a health value in 0..100 and draws it as a bar that narrows and shifts from green to red,
 * ending the game when health reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health : MonoBehaviour {
  public static Health singleton;

  /// <summary>
  /// UI
  /// </summary>
  public RawImage bar;

  int health = 100;

  public void Start() {
    Health.singleton = this;
  }

  public void add(int value) {
    // ヘルスを修正
    this.health = Mathf.Clamp(this.health + value, 0, 100);

    // 大きさと色を反映する
    var value01 = this.health/100.0f;
    // Example: health 40 gives a width of 0.4 and a color 40% of the way from red to green.
    this.bar.transform.localScale = new Vector3(value01, 1, 1);
    this.bar.color = Color.Lerp(Color.red, Color.green, value01);

    if (this.health == 0) {
      Game.singleton.gameOver();
    }
  }
}
