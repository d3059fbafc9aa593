// The host program's scenes: it builds in code the objects and inspector values that the game's
// scenes hold in Unity. There is no art: meshes and clips are blank placeholders with names.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builders for the two scenes. Engine.loadScene runs one with its building flag set, so the
/// Engine.awaken inside each AddComponent returns early and no Awake runs until all the wiring
/// below is done.
/// </summary>
public static class Scenes {
  /// <summary>
  /// Layers become masks as 1 &lt;&lt; layer: 1 &lt;&lt; 8 is 256 and 1 &lt;&lt; 9 is 512.
  /// </summary>
  public const int playerLayer = 8;
  public const int enemyLayer = 9;

  /// <summary>
  /// The buttons of the scene: the object that shows each, and what a press does.
  /// </summary>
  public static readonly Dictionary<string, (GameObject shown, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();

  /// <summary>
  /// Must run before the first Engine.loadScene, which looks the builder up by name.
  /// </summary>
  public static void register() {
    Engine.addScene("Intro", Scenes.intro);
    Engine.addScene("Play", Scenes.play);
  }

  static void intro() {
    new GameObject("Main Camera").AddComponent<Camera>();
    new GameObject("Intro").AddComponent<Intro>();
  }

  static void play() {
    // The dictionary is static and outlives a scene load; clearing it first leaves only this
    // build's buttons.
    Scenes.buttons.Clear();
    var camera = new GameObject("Main Camera");
    camera.AddComponent<Camera>();
    camera.AddComponent<Shake>();
    new GameObject("EventSystem").AddComponent<EventSystem>();
    var mixer = new AudioMixer { name = "Mixer" };

    var starter = Scenes.add<Starter>("Start", null);
    // Settings hangs under Start, so hiding Start hides it too. The music, sound, rate and privacy
    // entries are shown through it, so a press on them does nothing while either object is
    // inactive.
    var settings = Scenes.add<Settings>("Settings", starter);
    settings.musicButton = Scenes.add<Image>("Music", settings);
    settings.soundButton = Scenes.add<Image>("Sound", settings);
    settings.mixer = mixer;
    Scenes.buttons["music"] = (settings.gameObject, settings.togleMusic);
    Scenes.buttons["sound"] = (settings.gameObject, settings.togleSound);
    Scenes.buttons["rate"] = (settings.gameObject, settings.rateus);
    Scenes.buttons["privacy"] = (settings.gameObject, settings.privacyPolicy);

    var play = Scenes.add<Play>("Play", null);
    var spawner = play.gameObject.AddComponent<Spawner>();
    var score = Scenes.add<Text>("Score", play);
    var ammoText = Scenes.add<Text>("Ammo", play);
    var medkitText = Scenes.add<Text>("Medkits", play);
    score.text = ammoText.text = medkitText.text = "0";
    var ammoBar = Scenes.add<RawImage>("AmmoBar", play);
    var medkitBar = Scenes.add<RawImage>("MedkitBar", play);

    var pause = Scenes.add<Pause>("Pause", null);
    pause.resumeButton = Scenes.add<RawImage>("Resume", pause);
    pause.secondsText = Scenes.add<Text>("Seconds", pause);
    pause.secondsText.gameObject.SetActive(false);
    // Pressable only while Play's object is active. The action calls Awake itself after SetActive,
    // so the pause script's Awake code runs on every press, not just the first time Engine.awaken
    // reaches it.
    Scenes.buttons["pause"] = (play.gameObject, () => {
      pause.gameObject.SetActive(true);
      pause.Awake();
    });
    // The resume image is a child of Pause, so it counts as shown only while Pause is active.
    Scenes.buttons["resume"] = (pause.resumeButton.gameObject, pause.resume);

    var gameover = Scenes.add<Gameover>("Gameover", null);
    gameover.scoreText = Scenes.add<Text>("GameoverScore", gameover);
    gameover.bestText = Scenes.add<Text>("Best", gameover);
    Scenes.buttons["replay"] = (gameover.gameObject, gameover.replay);

    var game = Scenes.add<Game>("Game", null);
    game.starterGroup = starter.gameObject;
    game.playGroup = starter.playGroup = play.gameObject;
    game.pauseGroup = pause.gameObject;
    game.gameoverGroup = gameover.gameObject;
    game.settingsGroup = settings;
    game.scoreText = score;
    game.mixer = mixer;
    // Switched off only after the wiring. Once the build ends, Engine.awaken skips these groups
    // and their children (Spawner included), which get Awake when SetActive(true) first runs on
    // them.
    play.gameObject.SetActive(false);
    pause.gameObject.SetActive(false);
    gameover.gameObject.SetActive(false);

    // Engine.prefab takes the object back out of the scene, so it gets no messages until
    // Instantiate copies it in.
    var point = Engine.prefab("Point");
    point.AddComponent<TextMesh>();
    var enemy = Engine.prefab("Enemy");
    // The enemy gets no MeshRenderer, so in Shell's test null != false holds and copies with a
    // mesh are listed as shown.
    Scenes.body(enemy, Scenes.enemyLayer);
    enemy.AddComponent<ParticleSystem>();
    var enemyScript = enemy.AddComponent<Enemy>();
    enemyScript.meshes = new[] { Scenes.mesh("Zombie"), Scenes.mesh("Zombie2"), Scenes.mesh("Zombie3") };
    enemyScript.deathSounds = new[] { Scenes.clip("Death"), Scenes.clip("Death2") };
    enemyScript.medkitPrefab = Scenes.drop("Medkit");
    enemyScript.ammoPrefab = Scenes.drop("Ammo");
    // << binds tighter than |, so this is 256 | 512 = 768: both the player's and the enemies'
    // layers.
    enemyScript.rayMask = 1 << Scenes.playerLayer | 1 << Scenes.enemyLayer;
    spawner.enemyPrefab = enemyScript;
    spawner.enemyMask = 1 << Scenes.enemyLayer;

    var player = new GameObject("Player");
    Scenes.body(player, Scenes.playerLayer);
    var playerScript = player.AddComponent<Player>();
    player.AddComponent<Swipe>();
    // One Mesh becomes both the shown mesh and idleMesh, so the player is listed as shown from the
    // start.
    player.GetComponent<MeshFilter>().sharedMesh = playerScript.idleMesh = Scenes.mesh("Idle");
    playerScript.clubMesh = Scenes.mesh("Club");
    playerScript.shotgunMesh = Scenes.mesh("Shotgun");
    playerScript.shotgunSound = Scenes.clip("Shotgun");
    playerScript.noAmmoSound = Scenes.clip("NoAmmo");
    playerScript.swingSound = Scenes.clip("Swing");
    playerScript.clubSound = Scenes.clip("Club");
    playerScript.hurtSounds = new[] { Scenes.clip("Hurt"), Scenes.clip("Hurt2") };
    playerScript.ammoText = ammoText;
    playerScript.medkitText = medkitText;
    playerScript.ammoBar = ammoBar;
    playerScript.medkitBar = medkitBar;
    // Instantiate on this component copies its whole object and returns the copy's component at
    // the same index.
    playerScript.pointPrefab = point.AddComponent<Point>();
    playerScript.shotgunParticles = Scenes.add<ParticleSystem>("ShotgunParticles", playerScript);
    playerScript.bloodParticles = Scenes.add<ParticleSystem>("BloodParticles", playerScript);
    playerScript.enemyMask = 1 << Scenes.enemyLayer;
  }

  static T add<T>(string name, Component parent) where T : Component, new() {
    var obj = new GameObject(name);
    obj.transform.SetParent(parent?.transform);
    return obj.AddComponent<T>();
  }

  /// <summary>
  /// A 2 x 4 x 2 collider, a mesh and a sound source, as the player and the enemies have.
  /// </summary>
  static void body(GameObject obj, int layer) {
    // The collider is what Engine.click needs before sending OnMouseDown, and what trigger
    // overlaps are tested against.
    obj.layer = layer;
    obj.AddComponent<Collider>().size = new Vector3(2, 4, 2);
    obj.AddComponent<MeshFilter>();
    obj.AddComponent<AudioSource>();
  }

  /// <summary>
  /// Unlike body, a drop gets a MeshRenderer and a 2 x 2 x 2 collider.
  /// </summary>
  static Drop drop(string name) {
    var obj = Engine.prefab(name);
    obj.AddComponent<MeshFilter>().sharedMesh = Scenes.mesh(name);
    obj.AddComponent<MeshRenderer>();
    obj.AddComponent<AudioSource>();
    obj.AddComponent<Collider>().size = new Vector3(2, 2, 2);
    var drop = obj.AddComponent<Drop>();
    drop.pickupSound = Scenes.clip("Pickup");
    drop.fullSound = Scenes.clip("Full");
    return drop;
  }

  /// <summary>
  /// Shell only checks that sharedMesh is not null; its click command matches object names, not
  /// this one.
  /// </summary>
  static Mesh mesh(string name) => new Mesh { name = name };

  /// <summary>
  /// Every clip lasts 0.5 seconds: 25 frames at 0.02 seconds each and time scale 1.
  /// </summary>
  static AudioClip clip(string name) => new AudioClip { name = name, length = 0.5f };
}
