/*
 * The player character turns to a swipe or arrow-key direction and attacks along it. It fires a
 * ranged shot while ammo remains and swings a short club when ammo is 0. Every enemy on the ray
 * gets die, one point and a floating +1. Ammo and medkits are counters shown as text and a
 * vertical bar. Medkits act as lives: each enemy hit removes one, and reaching -1 ends the game.
 * Other scripts reach the player through the static singleton set in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {
  public static Player singleton;

  /// <summary>
  /// 射撃サウンド
  /// </summary>
  public AudioClip shotgunSound;

  /// <summary>
  /// 弾切れサウンド
  /// </summary>
  public AudioClip noAmmoSound;

  /// <summary>
  /// 空振りサウンド
  /// </summary>
  public AudioClip swingSound;

  /// <summary>
  /// メレーサウンド
  /// </summary>
  public AudioClip clubSound;

  /// <summary>
  /// ダメージサウンド
  /// </summary>
  public AudioClip[] hurtSounds;

  /// <summary>
  /// Idle状態のメッシュ
  /// </summary>
  public Mesh idleMesh;

  /// <summary>
  /// メレー攻撃状態のメッシュ
  /// </summary>
  public Mesh clubMesh;

  /// <summary>
  /// 射撃状態のメッシュ
  /// </summary>
  public Mesh shotgunMesh;

  /// <summary>
  /// 弾薬の表示
  /// </summary>
  public Text ammoText;

  /// <summary>
  /// 回復アイテムの表示
  /// </summary>
  public Text medkitText;

  /// <summary>
  /// 攻撃が当たったときに出す得点表示
  /// </summary>
  public Point pointPrefab;

  /// <summary>
  /// 回復アイテムの表示バー
  /// </summary>
  public RawImage medkitBar;

  /// <summary>
  /// 弾薬の表示バー
  /// </summary>
  public RawImage ammoBar;

  /// <summary>
  /// 最大弾薬数 >= 0
  /// </summary>
  public const int maxAmmo = 10;

  /// <summary>
  /// 最大回復アイテム数 >= 0
  /// </summary>
  public const int maxMedkit = 10;

  /// <summary>
  /// 弾薬
  /// </summary>
  /// <value>弾薬</value>
  int ammo = 0;

  /// <summary>
  /// 回復アイテム
  /// </summary>
  int medkit = 0;

  MeshFilter meshFilter;
  AudioSource audioSource;
  Swipe swipe;
  public ParticleSystem shotgunParticles;
  public ParticleSystem bloodParticles;

  /// <summary>
  /// true:メレー false:射撃
  /// </summary>
  public bool melee = false;

  public LayerMask enemyMask;

  void Start () {
    Player.singleton = this;
    this.meshFilter = this.GetComponent<MeshFilter>();
    this.audioSource = this.GetComponent<AudioSource>();
    this.swipe = this.GetComponent<Swipe>();

  }

  void Update () {
    // Yaw per direction: up 0, right 90, down 180, left 270. A matching swipe clears the Swipe
    // start, so later checks in the same frame do not also fire from it.
    if (this.swipe.left()) {
      this.StartCoroutine(this.attack(270));
    }
    if (this.swipe.right()) {
      this.StartCoroutine(this.attack(90));
    }

    if (this.swipe.up()) {
      this.StartCoroutine(this.attack(0));
    }
    if (this.swipe.down()) {
      this.StartCoroutine(this.attack(180));
    }
  }

  public int getAmmo() {
    return this.ammo;
  }

  public int getMedkits() {
    return this.medkit;
  }

  public void addAmmo(int amount) {
    // Ammo stays within 0..10. Example: ammo 7 gives a bar height of 0.7.
    this.ammo = Mathf.Clamp(this.ammo + amount, 0, Player.maxAmmo);
    this.ammoText.text = this.ammo.ToString();

    // Ammo 7 gives a bar scale of 0.7.
    var value01 = this.ammo/(float)Player.maxAmmo;
    this.ammoBar.transform.localScale = new Vector3(1, value01, 1);
    this.ammoBar.color = Color.Lerp(new Color(1, 0, 0), new Color(0, 0.75f, 0), value01);
  }

  public void addMedkit(int amount) {
    // The floor is -1, not 0: holding 0 medkits still means alive, and -1 is the game-over signal
    // checked below. Example: 0 medkits and one enemy hit gives -1 and gameOver.
    this.medkit = Mathf.Clamp(this.medkit + amount, -1, Player.maxMedkit);
    this.medkitText.text = this.medkit.ToString();

    var value01 = this.medkit/(float)Player.maxMedkit;
    this.medkitBar.transform.localScale = new Vector3(1, value01, 1);
    this.medkitBar.color = Color.Lerp(new Color(1, 0, 0), new Color(0, 0.75f, 0), value01);

    // Any negative amount counts as damage and plays blood and a random hurt sound.
    if (amount < 0) {
      this.bloodParticles.Play();
      this.audioSource.clip = this.hurtSounds[Random.Range(0, this.hurtSounds.Length)];
      this.audioSource.pitch = 1 + Random.value * 0.25f;
      this.audioSource.Play();
    }

    // 回復アイテムが尽きたらゲームオーバー
    if (this.medkit == -1) {
      Game.singleton.gameOver();
    }
  }

  /// <summary>
  /// 攻撃
  /// </summary>
  /// <param name="angle">向き</param>
  /// <returns>コルーチン</returns>
  System.Collections.IEnumerator attack(float angle) {
    int range = 0;

    this.transform.eulerAngles = new Vector3(0, angle, 0);

    // Ammo is read before it is spent, so a shot at 1 ammo still fires ranged and leaves 0 for the
    // next attack.
    bool isNoAmmo = (this.ammo == 0);
    // メレー状態
    if (isNoAmmo) {
      range = 12;
      this.meshFilter.sharedMesh = this.clubMesh;
      this.audioSource.clip = this.clubSound;
    }
    // 射撃状態
    else {
      range = 44;
      this.meshFilter.sharedMesh = this.shotgunMesh;
      addAmmo(-1);
      this.audioSource.clip = this.shotgunSound;
      this.shotgunParticles.Play();
    }

    // レイオブジェクトで攻撃がヒットしたか判定する
    var raycasts = Physics.RaycastAll(this.transform.position, this.transform.forward, range, this.enemyMask.value);
    if (raycasts.Length>0) {
      foreach (var raycast in raycasts) {
        // Enemy.die disables the collider, so a dead enemy is not hit again.
        raycast.collider.SendMessage("die");
        Game.singleton.addScore(1);
        this.pointPrefab.spawn(1, raycast.transform.position);
      }
    }
    else {
      // The swing sound replaces the club sound only on a miss; a missed shot still plays the
      // shotgun sound.
      if (isNoAmmo) {
        this.audioSource.clip = this.swingSound;
      }
    }

    this.audioSource.pitch = 1 - Random.value*0.2f;
    this.audioSource.Play();

    // After 0.1 s of scaled time the idle mesh returns. Overlapping attacks each restore it when
    // their own wait ends.
    yield return new WaitForSeconds(0.1f);
    this.meshFilter.sharedMesh = this.idleMesh;
  }
}
