/*
 * Holds the running game's UI groups and score, reached through a static singleton set in Awake.
 * Play state is read from whether the play group is active, so gameOver hiding that group is what
 * makes Inputs reject further input. The shown score is bonus plus score, redrawn on each change.
 * Best score and the music and sound switches come from Register.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game : MonoBehaviour {
  public static Game singleton;

  public GameObject starterGroup;
  public GameObject playGroup;
  public GameObject pauseGroup;
  public GameObject gameoverGroup;
  public Settings settingsGroup;
  public Text scoreText;
  public AudioMixer mixer;

  int score;
  int bonus;

  void Awake() {
    Game.singleton = this;
  }
  
  void Start() {
    // Each stored switch maps to 0 dB when on and -80 dB when off, and both default to on. The
    // mixer must expose parameters with these names.
    this.mixer.SetFloat("MusicVolume", Register.getBool("Music", true)?0:-80);
    this.mixer.SetFloat("SoundVolume", Register.getBool("Sound", true)?0:-80);
  }

  public void gameOver() {
    Game.singleton.playGroup.SetActive(false);
    Game.singleton.gameoverGroup.SetActive(true);
  }

  /// <summary>
  /// プレイ中か
  /// </summary>
  /// <returns>プレイ中か</returns>
  public bool isPlaying() {
    return Game.singleton.playGroup.activeSelf;
  } 

  public int getScore() {
    // Example: score 12 with bonus 5 shows and saves as 17.
    return this.bonus + this.score;
  }

  public void addBonus(int value) {
    this.bonus += value;
    this.scoreText.text = this.getScore().ToString();
  }

  /// <summary>
  /// スコアを加算
  /// </summary>
  /// <param name="value">値</param>
  public void addScore(int value) {
    this.setScore(this.score + value);
  }

  /// <summary>
  /// スコアを設定
  /// </summary>
  /// <param name="value">値</param>
  public void setScore(int value) {
    this.score = value;
    this.scoreText.text = this.getScore().ToString();
  }

  /// <summary>
  /// ベストスコアを取得
  /// </summary>
  /// <returns>ベストスコア</returns>
  public int getBestScore() {
    return Register.getInt("bestScore", 0);
  }

  /// <summary>
  /// ベストスコアを保存
  /// </summary>
  public void saveBestScore() {
    // Only a higher total overwrites the stored best.
    if (this.getScore() > this.getBestScore()) {
      Register.setInt("bestScore", this.getScore());
    }
  }
}
