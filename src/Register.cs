using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// レジストリクラス
/// </summary>
public static class Register {
#pragma warning disable 0219
#pragma warning disable 0414

  /// <summary>
  /// 暗号化キー
  /// </summary>
  static string key = "PLACEHOLDER_KEY_32_CHARACTERS___";

  /// <summary>
  /// 暗号化オブジェクト（static readonlyにすると3.3未満のビルドが通らない）
  /// </summary>
  static ICryptoTransform encryptor;

  /// <summary>
  /// 復号オブジェクト
  /// </summary>
  static ICryptoTransform decryptor;

  /// <summary>
  /// 静的コンストラクタ
  /// </summary>
  static Register() {

    // 暗号アルゴリズムを生成する
    var algorithm = new RijndaelManaged();

    // キーを作る
    algorithm.Key = Encoding.UTF8.GetBytes(key);

    // 一定間隔でリセットしない
    algorithm.Mode = CipherMode.ECB;

    // 必要に応じて空データを埋める
    algorithm.Padding = PaddingMode.PKCS7;

    // オブジェクトを生成
    encryptor = algorithm.CreateEncryptor();
    // Both transforms are built once from the same key and settings, and every encrypt and decrypt
    // call reuses them.
    decryptor = algorithm.CreateDecryptor();
  }

  /// <summary>
  /// 暗号化メソッド
  /// </summary>
  /// <param name="source">パラメータ</param>
  /// <returns>暗号化したパラメータ</returns>
  public static string encrypt(string source) {
    // Null and empty both give an empty string, so an empty value is stored as empty.
    if (string.IsNullOrEmpty(source)) {
      return string.Empty;
    }

    // Stringを処理用のバイト配列に変換
    var bytes = Encoding.UTF8.GetBytes(source);

    // 暗号化する
    var result = encryptor.TransformFinalBlock(bytes, 0, bytes.Length);

    // 暗号化したデータをStringに変換して戻す
    return Convert.ToBase64String(result, 0, result.Length);
  }

  /// <summary>
  /// 復号メソッド
  /// </summary>
  /// <param name="source">値</param>
  /// <returns>復号したパラメータ</returns>
  public static string decrypt(string source) {
    // Text that is not Base64 makes Convert.FromBase64String throw FormatException.
    if (string.IsNullOrEmpty(source)) {
      return string.Empty;
    }

    // Stringを処理用のバイト配列に変換
    var bytes = Convert.FromBase64String(source);

    // 復号する
    var result = decryptor.TransformFinalBlock(bytes, 0, bytes.Length);

    // 復号したデータをStringに変換して戻す
    return Encoding.UTF8.GetString(result);
  }

  /// <summary>
  /// 暗号データを取得
  /// </summary>
  /// <param name="key">キー</param>
  /// <param name="defaultValue">既定値</param>
  /// <returns>暗号データの値</returns>
  public static string getSecuryString(string key, string defaultValue=null) {
    // The stored name is the encrypted key. ECB with a fixed key is deterministic, so the same
    // plain key always finds the same entry.
    var value = PlayerPrefs.GetString(Register.encrypt(key));

    // A missing entry and a stored empty value both return defaultValue.
    if (!string.IsNullOrEmpty(value)) {
      return Register.decrypt(value);
    }

    // defaultValue is null unless a default is passed.
    return defaultValue;
  }

  /// <summary>
  /// 暗号データを保存
  /// </summary>
  /// <param name="key">キー</param>
  /// <param name="value">値</param>
  public static void setSecuryString(string key, string value) {
    PlayerPrefs.SetString(Register.encrypt(key), Register.encrypt(value));
  }

  /// <summary>
  /// stringデータを取得
  /// </summary>
  /// <param name="key">キー</param>
  /// <param name="defaultValue">既定値</param>
  /// <returns>データの値</returns>
  public static string getString(string key, string defaultValue=null) {
    // These plain entries are stored unencrypted under the given key.
    return PlayerPrefs.GetString(key, defaultValue);
  }

  /// <summary>
  /// stringデータを保存
  /// </summary>
  /// <param name="key">キー</param>
  /// <param name="value">値</param>
  public static void setString(string key, string value) {
    PlayerPrefs.SetString(key, value);
  }

  /// <summary>
  /// intデータを取得
  /// </summary>
  /// <param name="key">キー</param>
  /// <param name="defaultValue">既定値</param>
  /// <returns>データの値</returns>
  public static int getInt(string key, int defaultValue=0) {
    // The default is used only when the key is missing. Stored text that is not an integer throws
    // FormatException.
    return int.Parse(Register.getString(key, defaultValue.ToString()));
  }

  /// <summary>
  /// intデータを保存
  /// </summary>
  /// <param name="key">キー</param>
  /// <param name="value">値</param>
  public static void setInt(string key, int value) {
    Register.setString(key, value.ToString());
  }

  /// <summary>
  /// floatデータを取得
  /// </summary>
  /// <param name="key">キー</param>
  /// <param name="defaultValue">既定値</param>
  /// <returns>データの値</returns>
  public static float getFloat(string key, float defaultValue=0.0f) {
    // Written with value.ToString() and read with float.Parse, both in the current culture's
    // number format.
    return float.Parse(Register.getString(key, defaultValue.ToString()));
  }

  /// <summary>
  /// floatデータを保存
  /// </summary>
  /// <param name="key">キー</param>
  /// <param name="value">値</param>
  public static void setFloat(string key, float value) {
    Register.setString(key, value.ToString());
  }

  /// <summary>
  /// boolデータを取得
  /// </summary>
  /// <param name="key">キー</param>
  /// <param name="defaultValue">既定値</param>
  /// <returns>データの値</returns>
  public static bool getBool(string key, bool defaultValue=false) {
    // Stored as "1" or "0". Any other stored integer reads as false.
    return Register.getInt(key, defaultValue?1:0) == 1;
  }

  /// <summary>
  /// boolデータを保存
  /// </summary>
  /// <param name="key">キー</param>
  /// <param name="value">値</param>
  public static void setBool(string key, bool value) {
    Register.setInt(key, value?1:0);
  }

  /// <summary>
  /// 日付日データを取得
  /// </summary>
  /// <param name="key">キー</param>
  /// <param name="defaultValue">既定値</param>
  /// <returns>データの値</returns>
  public static DateTime getDate(string key, DateTime defaultValue=new DateTime()) {
    // Stored as the decimal text of ToBinary, which keeps DateTime.Kind. The default is
    // DateTime.MinValue.
    return DateTime.FromBinary(Convert.ToInt64(Register.getString(key, defaultValue.ToBinary().ToString())));
  }

  /// <summary>
  /// 日付日データを保存
  /// </summary>
  /// <param name="key">キー</param>
  /// <param name="value">値</param>
  public static void setDate(string key, DateTime value) {
    Register.setString(key, value.ToBinary().ToString());
  }

  /// <summary>
  /// データを保存
  /// </summary>
  public static void save() {
    // Writes pending PlayerPrefs to disk now instead of at application quit.
    PlayerPrefs.Save();
  }
}
