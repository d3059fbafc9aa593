/*
 * An enemy that picks a random mesh, faces the world origin and walks forward until a ray ahead
 * hits something on rayMask. If that hit is the player, it takes one medkit per second. Player and
 * Projectile invoke die by name through SendMessage. It hides the mesh, plays particles and a
 * death sound, may leave a pickup, and removes the object after 10 seconds.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

  public Mesh[] meshes;

  public AudioClip[] deathSounds;

  MeshFilter meshFilter;
  bool alive = true;
  float nextAttackTime;
  float attackCoolDown = 1;
  public Drop medkitPrefab;
  public Drop ammoPrefab;

  /// <summary>
  /// 移動できるか判断するために使うレイヤー
  /// </summary>
  public LayerMask rayMask;

  void Start () {
    this.meshFilter = this.GetComponent<MeshFilter>();
    // The int overload of Random.Range excludes its upper bound, so each mesh index is reachable.
    this.meshFilter.sharedMesh = this.meshes[Random.Range(0, this.meshes.Length)];

    // Spawner places enemies on the axes 44 units out, so this points each one straight at the
    // origin.
    this.transform.LookAt(Vector3.zero);

  }

  void die() {
    this.alive = false;
    this.meshFilter.sharedMesh = null;
    this.GetComponent<ParticleSystem>().Play();
    this.GetComponent<Collider>().enabled = false;

    var audioSource = this.GetComponent<AudioSource>();
    audioSource.clip = this.deathSounds[Random.Range(0, this.deathSounds.Length)];
    audioSource.pitch = 1 + Random.value * 0.25f;
    audioSource.Play();

    // 10% chance of a drop, placed 8 units to the enemy's left or right. It is then a medkit or
    // ammo with even odds, 5% each overall.
    if (Random.value < 0.1f) {
      var dropPos = this.transform.position;

      if (Random.value < 0.5f) {
        dropPos -= this.transform.right * 8;
      }
      else {
        dropPos += this.transform.right * 8;
      }

      if (Random.value < 0.5f) {
        Drop drop = GameObject.Instantiate(this.medkitPrefab, dropPos, Quaternion.identity);
        // Dropping the "(Clone)" suffix here is what lets Drop's name checks match.
        drop.name = this.medkitPrefab.name;
      }
      else {
        Drop drop =GameObject.Instantiate(this.ammoPrefab, dropPos, Quaternion.identity);
        drop.name = this.ammoPrefab.name;
      }
    }

    // The 10 second delay lets the particles and death sound play out on this object.
    GameObject.Destroy(this.gameObject, 10);
  }

  void Update () {
    if (this.alive) {
      RaycastHit hit;
      // The ray starts one unit up and reaches 4 units. Any hit stops movement, so an enemy behind
      // another waits; only a collider named "Player" takes damage.
      if (Physics.Raycast(this.transform.position+Vector3.up, this.transform.forward, out hit, 4, rayMask)) {
        if (Time.time > this.nextAttackTime && hit.collider.name == "Player") {
          this.nextAttackTime = Time.time + this.attackCoolDown;
          Player.singleton.addMedkit(-1);
          return;
        }
      }
      else {
        this.transform.position += this.transform.forward * 8 * Time.deltaTime;
        // While walking, the height bobs between 0.7 and 0.75.
        this.transform.localScale = new Vector3(0.7f, 0.7f + Mathf.PingPong(Time.time*0.25f, 0.05f), 0.7f);
      }
    }
  }
}
