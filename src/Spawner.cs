/*
 * Spawns enemies endlessly at one of four points 44 units from the origin on the X and Z axes. A
 * point is skipped when an enemy-layer collider already overlaps the 8-unit box there. The delay
 * starts at 0.8 s and drops by 0.002 s per cycle down to 0.4 s, which takes 200 cycles.
 */
using System.Collections;
using UnityEngine;

public class Spawner : MonoBehaviour {

  public static Spawner singleton;

  public Enemy enemyPrefab;

  /// <summary>
  /// 湧けるか判断するために使うレイヤー
  /// </summary>
  public LayerMask enemyMask;

  /// <summary>
  /// 敵湧きレート
  /// </summary>
  float spawnRate = 0.8f;

  /// <summary>
  /// 敵湧き最大スピード
  /// </summary>
  float minRate = 0.4f;

  /// <summary>
  /// 敵湧き加速度
  /// </summary>
  float accelerate = 0.002f;

  readonly Vector3[] poses = {
    new Vector3(-44, 0, 0),
    new Vector3(44, 0, 0),
    new Vector3(0, 0, -44),
    new Vector3(0, 0, 44)
  };

  IEnumerator Start () {
    Spawner.singleton = this;

    while (true) {
      var pos = this.poses[Random.Range(0, this.poses.Length)];

      // Half extents of 4 make an 8-unit cube; only colliders on enemyMask block a spawn.
      if (!Physics.CheckBox(pos, Vector3.one*4, Quaternion.identity, this.enemyMask.value)) {
        Instantiate(this.enemyPrefab, pos, Quaternion.identity);
      }

      yield return new WaitForSeconds(this.spawnRate);
      this.spawnRate = Mathf.Max(this.minRate, this.spawnRate - this.accelerate);
    }
	}
}
