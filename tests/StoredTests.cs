/*
 * Checks the Register store and the timed helpers on MonoBehaviour against the engine clock. Each
 * test starts with cleared prefs, normal time, and an empty scene that has no objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StoredTests {
  public StoredTests() {
    Engine.clearPrefs();
    Time.timeScale = 1;
    Engine.addScene("Empty", () => { });
    Engine.loadScene("Empty");
  }

  [Fact]
  public void anEncryptedValueReadsBackAndIsNotStoredInPlainText() {
    // A secure value is kept under an encrypted key, not the plain one, and the stored text
    // differs from the value. A missing key reads back as null.
    Register.setSecuryString("NoAds", "yes");
    Assert.Equal("yes", Register.getSecuryString("NoAds"));
    Assert.Equal("", PlayerPrefs.GetString("NoAds"));
    Assert.NotEqual("yes", PlayerPrefs.GetString(Register.encrypt("NoAds")));
    Assert.Null(Register.getSecuryString("missing"));
  }

  [Fact]
  public void storedValuesReadBackAndMissingKeysGiveTheirDefaults() {
    var date = new DateTime(2026, 12, 13, 15, 0, 0, DateTimeKind.Utc);
    Register.setInt("int", -7);
    Register.setFloat("float", 2.5f);
    Register.setBool("bool", true);
    Register.setDate("date", date);
    Assert.Equal(-7, Register.getInt("int"));
    Assert.Equal(2.5f, Register.getFloat("float"));
    Assert.True(Register.getBool("bool"));
    Assert.Equal(date, Register.getDate("date"));
    Assert.Equal(4, Register.getInt("none", 4));
    Assert.Equal(1.5f, Register.getFloat("none", 1.5f));
    Assert.True(Register.getBool("none", true));
    // A missing date reads as the default DateTime.
    Assert.Equal(new DateTime(), Register.getDate("none"));
  }

  [Fact]
  public void waitCallsBackAfterItsGameTimeAndNotWhileTimeIsFrozen() {
    var called = false;
    new GameObject("Host").AddComponent<MonoBehaviour>().wait(0.5f, () => called = true);
    // The second of frozen time does not count. After 0.46 of running time the callback has not
    // fired; by 0.52 it has passed 0.5.
    Time.timeScale = 0;
    Engine.run(1);
    Time.timeScale = 1;
    Engine.run(0.46f);
    Assert.False(called);
    Engine.run(0.06f);
    Assert.True(called);
  }

  [Fact]
  public void lerpCallsBackEachFrameBetweenStartAndTargetThenEnds() {
    var values = new List<float>();
    var ended = false;
    Engine.frame();
    // The callback gets 16 values in the first 0.3 seconds and 25 or 26 in all. The values rise
    // from 10 and never reach the target of 20.
    new GameObject("Host").AddComponent<MonoBehaviour>().lerp(10f, 20f, 0.5f, values.Add, () => ended = true);
    Engine.run(0.3f);
    Assert.False(ended);
    Assert.Equal(16, values.Count);
    Engine.run(0.3f);
    Assert.True(ended);
    Assert.InRange(values.Count, 25, 26);
    Assert.All(values, value => Assert.InRange(value, 10f, 19.9f));
    Assert.Equal(values, values.OrderBy(value => value));
  }
}
