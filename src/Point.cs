/*
 * A floating "+N" marker. spawn clones this object at a position with a value. Each clone's Start
 * prints the value and jitters the position within 4 units. Update lowers alpha by 1 per second
 * while rising 8 units per second, and destroys the clone when alpha reaches 0, about one second
 * after spawning.
 */
using UnityEngine;

public class Point : MonoBehaviour {
  TextMesh textMesh;
  Color color = Color.white;
  public float value;

  /// <summary>
  /// ポイントのオブジェクトや音などを生成する
  /// </summary>
  public void spawn(float value, Vector3 position) {
    var point = GameObject.Instantiate(this, position, Quaternion.identity);
    // Assigned right after Instantiate, before the clone's Start runs, so Start prints this value.
    point.value = value;
  }

  void Start () {
    this.textMesh = this.GetComponent<TextMesh>();
    this.textMesh.text = "+" + this.value.ToString("N0");

    // ずらす
    this.transform.position += Random.insideUnitSphere * 4;
	}

  void Update () {
    this.color.a -= 1 * Time.deltaTime;
    this.textMesh.color = this.color;

    // 上昇する
    this.transform.Translate(Vector3.up * 8 * Time.deltaTime);

    if (this.color.a <= 0) {
      GameObject.Destroy(this.gameObject);
    }
	}
}
