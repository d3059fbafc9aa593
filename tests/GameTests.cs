/*
 * Plays the game end to end. Each test loads a scene through Engine and runs frames or simulated
 * time. Input goes in as Shell commands such as tap, swipe, key, press and wait. Results are read
 * back from the game's singletons, from the objects found in the scene, and from the text
 * Shell.screen returns. The constructor resets the shared static state before every test. Helpers
 * load the play scene, isolate one enemy by stopping the spawner, and force a named drop by
 * killing enemies until one leaves it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs of the game, played through the host program's scenes and commands.
/// </summary>
public class GameTests {
  /// <summary>
  /// xUnit builds a new instance for every test, so this runs before each one. It clears stored
  /// prefs, restores normal time and sound, and registers the scenes again, because the engine is
  /// static and would otherwise carry state over.
  /// </summary>
  public GameTests() {
    Engine.clearPrefs();
    Time.timeScale = 1;
    AudioListener.pause = false;
    Scenes.register();
  }

  static string screen => Shell.screen();

  static T[] all<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

  /// <summary>
  /// Loads "Play" and, unless told not to, taps to start a run.
  /// </summary>
  static void play(bool start = true) {
    Engine.loadScene("Play");
    Engine.frame();
    if (start) {
      Shell.run("tap");
    }
  }

  /// <summary>
  /// Stops the spawner and gives the one enemy it has placed.
  /// </summary>
  static Enemy alone() {
    // With its coroutines stopped the spawner places no more enemies. Single then throws unless
    // exactly one enemy is already in the scene.
    Spawner.singleton.StopAllCoroutines();
    return all<Enemy>().Single();
  }

  static void run(string commands) {
    // Commands are separated by semicolons and trimmed. A reply containing "unknown" fails the
    // test, so a misspelt command cannot silently do nothing.
    foreach (var command in commands.Split(';')) {
      Assert.DoesNotContain("unknown", Shell.run(command.Trim()));
    }
  }

  [Fact]
  public void theIntroLeadsToTheStartScreenAndTheGameWaitsForATap() {
    Engine.loadScene("Intro");
    Engine.frame();
    // The start screen appears between 1.9 and 2.0 seconds into the intro.
    run("wait 1.9");
    Assert.Empty(all<Starter>());
    run("wait 0.1");
    Assert.Single(all<Starter>());
    // Pressing a setting on the start screen does not start a run: time stays frozen at scale 0
    // until the tap.
    run("wait 1; press music");
    Assert.Equal(0, Time.timeScale);
    Assert.Empty(all<Enemy>());
    Assert.False(Game.singleton.isPlaying());
    run("tap");
    Assert.True(Game.singleton.isPlaying());
    Assert.Equal(1, Time.timeScale);
    Assert.Equal("Score: 0 | Ammo: 0 | Medkits: 0", screen.Split('\n')[0]);
  }

  [Fact]
  public void aStrikeThatWayKillsTheEnemyInReachOfTheClubOrTheShotgun() {
    play();
    var side = alone().transform.position;
    // The swipe points toward the lone enemy's side. For example, an enemy at (44, 0, 0) gives
    // "swipe 30 0".
    var swipe = $"swipe {Math.Sign(side.x) * 30} {Math.Sign(side.z) * 30}";
    // At 2 seconds the walking enemy is still out of reach, so the strike scores nothing. By 4.5
    // seconds it is close enough to be killed.
    run("wait 2; " + swipe);
    Assert.Equal(0, Game.singleton.getScore());
    run("wait 2.5; " + swipe + "; wait 0.1");
    Assert.Equal(1, Game.singleton.getScore());
    Assert.Contains("Point(Clone): +1", screen);

    Player.singleton.addAmmo(5);
    // Swiping the other way with 5 ammo fires once, leaving 4.
    run($"swipe {Math.Sign(side.x) * -30} {Math.Sign(side.z) * -30}");
    Assert.Contains("Ammo: 4", screen);
    UnityEngine.Object.Instantiate(Spawner.singleton.enemyPrefab, side, Quaternion.identity);
    // The nested conditional picks the arrow key for whichever axis the spawn point lies on. The
    // shot kills the fresh enemy at that point, so score goes to 2 and ammo to 3.
    run("key " + (side.x > 0 ? "RightArrow" : side.x < 0 ? "LeftArrow" : side.z > 0 ? "UpArrow" : "DownArrow"));
    Assert.Equal(2, Game.singleton.getScore());
    Assert.Contains("Ammo: 3", screen);
  }

  [Fact]
  public void aSwipeStrikesAlongItsLongerAxisAndAShortOneDoesNot() {
    play();
    var player = Player.singleton.transform;
    // Horizontal 15 by vertical -10 is too short and leaves the player facing forward. In "30 -40"
    // the vertical part is longer and negative, so the player turns to -z. In "-30 10" the
    // horizontal part wins and the player turns to -x.
    run("swipe 15 -10");
    Assert.Equal(Vector3.forward, player.forward);
    run("swipe 30 -40");
    Assert.Equal(-1, player.forward.z, 3);
    run("swipe -30 10");
    Assert.Equal(-1, player.forward.x, 3);
  }

  [Fact]
  public void enemiesComeFromTheFourPointsAndStopAtThePlayerToHitItOnceASecond() {
    play();
    var points = new[] { new Vector3(-44, 0, 0), new Vector3(44, 0, 0), new Vector3(0, 0, -44), new Vector3(0, 0, 44) };
    var seen = new HashSet<Enemy>();
    for (var i = 0; i < 200; i++) {
      // HashSet.Add is true only for an enemy not seen before, so each enemy's position is checked
      // on its first frame only. It must be one of the four spawn points, 44 units out on each
      // axis.
      foreach (var enemy in all<Enemy>().Where(seen.Add)) {
        Assert.Contains(enemy.transform.position, points);
      }
      Engine.frame();
    }
    Assert.True(seen.Count > 4);

    play();
    var walker = alone();
    Player.singleton.addMedkit(2);
    // The lone enemy halts between 4.8 and 5 units from the centre. Its hits take the 2 added
    // medkits one a second, and the hit that follows ends the game.
    run("wait 5.5");
    var stop = walker.transform.position;
    Assert.InRange(stop.magnitude, 4.8f, 5);
    Assert.Contains("Medkits: 1", screen);
    run("wait 1");
    Assert.Equal(stop, walker.transform.position);
    Assert.Contains("Medkits: 0", screen);
    run("wait 1");
    Assert.StartsWith("GameoverScore: SCORE 0", screen);
  }

  /// <summary>
  /// Kills enemies as a strike does until one of them leaves a drop of that name.
  /// </summary>
  static Drop dropOf(string name) {
    // Each try places an enemy at (44, 0, 0), runs a frame and sends it "die". Drops that are new
    // since the snapshot are then searched by name. After 2000 tries without one the helper
    // throws.
    for (var i = 0; i < 2000; i++) {
      var before = all<Drop>();
      var enemy = UnityEngine.Object.Instantiate(Spawner.singleton.enemyPrefab, new Vector3(44, 0, 0), Quaternion.identity);
      Engine.frame();
      enemy.SendMessage("die");
      var drop = all<Drop>().Except(before).FirstOrDefault(found => found.name == name);
      if (drop != null) {
        Engine.frame();
        return drop;
      }
    }
    throw new InvalidOperationException("no " + name + " was dropped");
  }

  static void click(Drop drop) {
    Engine.click(drop.gameObject);
    Engine.frame();
  }

  [Fact]
  public void aClickedDropAddsToThePlayerAndGoesAndAnUnclickedOneGoesAfterNineSeconds() {
    play();
    var first = alone();
    Engine.frame();
    first.SendMessage("die");
    var medkit = dropOf("Medkit");
    var ammo = dropOf("Ammo");
    // Each drop is clicked twice, yet the totals come to 5 ammo and 1 medkit.
    click(medkit);
    click(ammo);
    click(medkit);
    click(ammo);
    Assert.Contains("Ammo: 5 | Medkits: 1", screen);
    run("wait 1");
    Assert.DoesNotContain(medkit, all<Drop>());
    Assert.DoesNotContain(ammo, all<Drop>());

    // With 10 medkits already held, a clicked medkit drop stays in the scene and the count stays
    // at 10. The drop is gone only by about nine seconds.
    Player.singleton.addMedkit(10);
    var full = dropOf("Medkit");
    click(full);
    run("wait 8.4");
    Assert.Contains(full, all<Drop>());
    Assert.Contains("Medkits: 10", screen);
    run("wait 0.7");
    Assert.DoesNotContain(full, all<Drop>());
  }

  [Fact]
  public void gameOverShowsTheScoreAndKeepsTheBest() {
    play();
    // Taking the medkit count below zero ends the run. A first score of 3 is shown as a new best
    // and stored under "bestScore".
    Game.singleton.addScore(3);
    Player.singleton.addMedkit(-1);
    Assert.StartsWith("GameoverScore: SCORE 3 | Best: NEW BEST 3", screen);
    Assert.Equal(3, Register.getInt("bestScore"));
    run("wait 0.1");
    // A shake leaves the camera back at its rest rotation within a second.
    Camera.main.GetComponent<Shake>().shake();
    run("wait 1");
    Assert.Equal(Quaternion.identity, Camera.main.transform.rotation);
    // The second run scores 1, below the stored 3, so the best is shown without "NEW".
    run("press replay; tap");
    Game.singleton.addScore(1);
    Player.singleton.addMedkit(-1);
    Assert.StartsWith("GameoverScore: SCORE 1 | Best: BEST 3", screen);
  }

  [Fact]
  public void replayShowsAnAdOnlyWhenOneIsDue() {
    // Console output is captured so shown ads can be counted. Each one writes "ad video", and
    // splitting on that text gives one more piece than there are matches.
    var output = new StringWriter();
    var ads = 0;
    void replayAfter(float seconds, bool ad) {
      play();
      Player.singleton.addMedkit(-1);
      var since = Time.unscaledTime;
      while (Time.unscaledTime < since + seconds) {
        Engine.frame();
      }
      run("press replay");
      // The running expected total rises by one only when this replay should show an ad.
      Assert.Equal(ads += ad ? 1 : 0, output.ToString().Split("ad video").Length - 1);
      Assert.StartsWith("Music: 100%", screen);
    }
    Console.SetOut(output);
    try {
      play();
      Player.singleton.addMedkit(-1);
      // Frames run until an ad is ready, so the first replay shows one.
      while (!Ads.isNormalAdReady()) {
        Engine.frame();
      }
      run("press replay");
      ads = 1;
      Assert.Contains("ad video", output.ToString());
      // 418 seconds of unscaled time after the last ad is not yet enough. About 2.1 seconds more
      // is, and the ad then shows. With "NoAds" stored, no ad shows even after 421 seconds.
      replayAfter(418, false);
      replayAfter(2.1f, true);
      Register.setBool("NoAds", true);
      replayAfter(421, false);
    }
    finally {
      // Standard output is restored with AutoFlush, so later writes are not held in a buffer.
      Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
    }
  }

  [Fact]
  public void pauseStopsTimeAndSoundUntilTheCountdownHasRun() {
    play();
    run("wait 1; press pause");
    var enemy = all<Enemy>()[0];
    // Pausing freezes both game time and the enemy's position, and pauses all audio.
    var frozen = (Time.time, enemy.transform.position);
    run("wait 1");
    Assert.Equal(frozen, (Time.time, enemy.transform.position));
    Assert.True(AudioListener.pause);
    // Resume runs a 3, 2, 1 countdown in unscaled time with the time scale still 0. Play and sound
    // come back only after it ends.
    run("press resume");
    Assert.Contains("Seconds: 3", screen);
    run("wait 1");
    Assert.Contains("Seconds: 2", screen);
    run("wait 1");
    Assert.Contains("Seconds: 1", screen);
    Assert.Equal(0, Time.timeScale);
    run("wait 1");
    Assert.DoesNotContain("Seconds", screen);
    Assert.Equal(1, Time.timeScale);
    Assert.False(AudioListener.pause);
    run("press pause");
    Assert.Equal(0, Time.timeScale);
  }

  static float level(string name) {
    // The tests read -80 as off and 0 as on for each mixer level.
    Game.singleton.mixer.GetFloat(name, out var value);
    return value;
  }

  [Fact]
  public void settingsTurnMusicAndSoundOffAndOnAndKeepThem() {
    // Turning music and sound off survives reloading the scene and is kept in Register. The screen
    // shows 30% for a level that is off and 100% for one that is on.
    play(false);
    run("press music; press sound");
    Assert.Equal((-80, -80), (level("MusicVolume"), level("SoundVolume")));
    Assert.StartsWith("Music: 30% | Sound: 30%", screen);
    play(false);
    Assert.Equal((-80, -80), (level("MusicVolume"), level("SoundVolume")));
    run("press music");
    Assert.Equal((0, -80), (level("MusicVolume"), level("SoundVolume")));
    Assert.StartsWith("Music: 100% | Sound: 30%", screen);
    Assert.True(Register.getBool("Music"));
    Assert.False(Register.getBool("Sound", true));
  }

  [Fact]
  public void healthClampsShowsItsBarAndEndsTheGameAtZero() {
    play();
    // Adding 50 clamps health at full, with scale 1 and a green bar. Taking 70 leaves scale 0.3
    // and a red part of 0.7. Taking 40 more clamps at 0, turns the bar red and ends the game.
    var health = new GameObject("Health").AddComponent<Health>();
    var bar = health.bar = new GameObject("HealthBar").AddComponent<RawImage>();
    Engine.frame();
    Health.singleton.add(50);
    Assert.Equal((1f, Color.green), (bar.transform.localScale.x, bar.color));
    Health.singleton.add(-70);
    Assert.Equal(0.3f, bar.transform.localScale.x, 3);
    Assert.Equal(0.7f, bar.color.r, 3);
    Assert.True(Game.singleton.isPlaying());
    Health.singleton.add(-40);
    Assert.Equal((0f, Color.red), (bar.transform.localScale.x, bar.color));
    Assert.StartsWith("GameoverScore: SCORE 0", screen);
  }

  [Fact]
  public void aProjectileFliesForwardAndKillsTheEnemyItEnters() {
    play();
    var enemy = alone();
    var shot = new GameObject("Projectile");
    shot.AddComponent<Collider>().isTrigger = true;
    shot.AddComponent<Projectile>();
    shot.transform.LookAt(enemy.transform.position);
    run("wait 0.5");
    // 25 units in 0.5 seconds is 50 units a second. Within the next half second the shot reaches
    // the enemy, which spawned 44 units out.
    Assert.Equal(25, shot.transform.position.magnitude, 1);
    Assert.True(enemy.GetComponent<Collider>().enabled);
    run("wait 0.5");
    // A killed enemy has its collider turned off and its mesh cleared.
    Assert.False(enemy.GetComponent<Collider>().enabled);
    Assert.Null(enemy.GetComponent<MeshFilter>().sharedMesh);
  }

  [Fact]
  public void aRewardedAdReportsFinishedWhenOneIsReady() {
    var result = ShowResult.Failed;
    // The result starts as Failed, so Finished shows the callback was called before this assert.
    Ads.showRewardedAd(shown => result = shown);
    Assert.Equal(ShowResult.Finished, result);
  }
}
