/*
 * Gates and shows two kinds of Unity Ads placement: a normal ad held back by an adaptive cooldown,
 * and a rewarded ad shown whenever the SDK reports it ready. The normal path also checks a stored
 * "NoAds" flag, stops game time and audio while the ad plays, then moves the next allowed time
 * according to the outcome. Both show methods report to the caller's callback, passing
 * ShowResult.Failed at once when the ad cannot be shown.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public static class Ads {
  static string normalAd = "video";
  static string rewardedAd = "rewardedVideo";

  #region Normal Ad 90-180-900
  static float firstWait = 90.0f;
  static float minWait = 180.0f;
  static float maxWait = 900.0f;

  static float normalWait = minWait;
  /// <summary>
  /// Set when the class is first used, so the first normal ad can appear firstWait (90) seconds of
  /// unscaled time after that point.
  /// </summary>
  static float nextTime = Time.unscaledTime + firstWait;

  public static bool getNoAds() {
    return Register.getBool("NoAds", false);
  }

  public static bool isNormalAdReady() {
    // Unscaled time is used so the cooldown keeps running while Time.timeScale is 0.
    return !Ads.getNoAds() && !Advertisement.isShowing && Advertisement.IsReady(normalAd) && Time.unscaledTime>nextTime;
  }

  public static void showNormalAd(Action<ShowResult> callback) {
    if (isNormalAdReady()) {
      // より没入感を高めるために広告表示中はゲーム内の時間を止め、BGMも止める
      var backupTimeScale = Time.timeScale;
      var backupMute = AudioListener.pause;

      Time.timeScale = 0;
      AudioListener.pause = true;

      Advertisement.Show(normalAd, new ShowOptions {
        resultCallback = result => {
          // 広告が最後まで見られたら次の広告を見られるまでの待機時間を4分増やす
          // それ以外なら次の広告を見られるまでの待機時間を1分減らす
          if (result==ShowResult.Finished) {
            normalWait += 4*60.0f;
          }
          else {
            normalWait -= 1*60.0f;
          }
          // Example: from 180, a finished ad gives 420; a skipped one gives 120, which is clamped
          // back up to 180. The wait never exceeds 900.
          normalWait = Mathf.Clamp(normalWait, minWait, maxWait);
          nextTime = Time.unscaledTime + normalWait;

          callback(result);

          // Time scale and audio pause are restored only after the caller's callback runs, so the
          // callback still sees a stopped game.
          Time.timeScale = backupTimeScale;
          AudioListener.pause = backupMute;
        }
      });
    }
    else {
      // 広告が見れなかったら決められた挙動をしてもらう
      callback(ShowResult.Failed);
    }
  }
  #endregion

  #region Rewarded Ad
  public static bool isRewardedAdReady() {
    return Advertisement.IsReady(rewardedAd) && !Advertisement.isShowing;
  }

  public static void showRewardedAd(Action<ShowResult> callback) {
    if (isRewardedAdReady()) {
      Advertisement.Show(rewardedAd, new ShowOptions {
        resultCallback = callback
      });
    }
    else {
      // 広告が見れなかったら決められたレスポンスを返してもらう
      callback(ShowResult.Failed);
    }
  }
  #endregion
}
