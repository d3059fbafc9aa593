// The host program: does the engine's part of starting the game. It builds the scenes, loads
// "Intro", and runs frames as a player's typed lines come in (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Shell {
  /// <summary>
  /// The centre of the screen, in pixels.
  /// </summary>
  static readonly Vector3 centre = new Vector3(540, 960, 0);

  public static void Main() {
    Scenes.register();
    Engine.loadScene("Intro");
    // The engine runs its first frame as the game starts.
    Engine.frame();
    string line;
    while ((line = Console.ReadLine()) != null) {
      Console.WriteLine("> " + line);
      Console.WriteLine(Shell.run(line));
    }
    // As Unity does when a game quits.
    PlayerPrefs.Save();
  }

  /// <summary>
  /// Runs one command and tells what the screen shows after it.
  /// </summary>
  public static string run(string line) {
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var command = words.Length > 0 ? words[0] : "";
    if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) {
      Engine.run(seconds);
    }
    else if (command == "tap" && words.Length == 1) {
      Shell.frame(Shell.centre, true, false);
      Shell.frame(Shell.centre, false, true);
    }
    else if (command == "key" && words.Length == 2 && Enum.TryParse<KeyCode>(words[1], out var key) && Enum.IsDefined(key)) {
      Engine.key(key);
      Engine.frame();
    }
    else if (command == "swipe" && words.Length == 3 && float.TryParse(words[1], out var x) && float.TryParse(words[2], out var y)) {
      Shell.frame(Shell.centre, true, false);
      Shell.frame(Shell.centre + new Vector3(x, y, 0), false, false);
      Shell.frame(Shell.centre + new Vector3(x, y, 0), false, true);
    }
    else if (command == "click" && words.Length == 2) {
      var target = Shell.meshes().FirstOrDefault(mesh => mesh.name == words[1]);
      if (target == null) {
        return "nothing named " + words[1] + " is shown";
      }
      Engine.click(target.gameObject);
      Engine.frame();
    }
    else if (command == "press" && words.Length == 2 && Scenes.buttons.TryGetValue(words[1], out var button)) {
      if (button.shown.activeInHierarchy) {
        button.click();
        Engine.overUI = true;
        Shell.frame(Shell.centre, true, true);
      }
    }
    else {
      return "unknown command: " + line;
    }
    return Shell.screen();
  }

  static void frame(Vector3 position, bool down, bool up) {
    Engine.pointer(position, down, up);
    Engine.frame();
  }

  /// <summary>
  /// The shown objects with a mesh.
  /// </summary>
  static IEnumerable<MeshFilter> meshes() {
    return UnityEngine.Object.FindObjectsOfType<MeshFilter>().Where(mesh => mesh.sharedMesh != null && mesh.GetComponent<MeshRenderer>()?.enabled != false);
  }

  /// <summary>
  /// Each shown text, the settings buttons' opacity, and each shown object with a mesh.
  /// </summary>
  public static string screen() {
    var texts = UnityEngine.Object.FindObjectsOfType<Text>().Select(text => text.name + ": " + text.text)
      .Concat(UnityEngine.Object.FindObjectsOfType<TextMesh>().Select(text => text.name + ": " + text.text))
      .Concat(UnityEngine.Object.FindObjectsOfType<Image>().Select(image => image.name + ": " + Math.Round(image.color.a * 100) + "%"));
    var lines = new[] { string.Join(" | ", texts) }.Where(shown => shown != "")
      .Concat(Shell.meshes().Select(mesh => mesh.name + " " + mesh.transform.position)).ToArray();
    return lines.Length > 0 ? string.Join("\n", lines) : "(nothing shown)";
  }
}
