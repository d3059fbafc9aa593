// A plain stand-in for the Unity engine's UI, audio mixer, scene and event modules, not the engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI {
  public class Graphic : Behaviour {
    public Color color = Color.white;
  }

  public class Text : Graphic {
    public string text = "";
  }

  public class Image : Graphic {
  }

  public class RawImage : Graphic {
  }
}

namespace UnityEngine.Audio {
  /// <summary>
  /// Keeps each exposed level under its name; there is no sound device here.
  /// </summary>
  public class AudioMixer : Object {
    readonly Dictionary<string, float> levels = new Dictionary<string, float>();

    public bool SetFloat(string name, float value) {
      this.levels[name] = value;
      return true;
    }

    public bool GetFloat(string name, out float value) {
      return this.levels.TryGetValue(name, out value);
    }
  }
}

namespace UnityEngine.SceneManagement {
  public static class SceneManager {
    /// <summary>
    /// The scene loads at the end of the frame.
    /// </summary>
    public static void LoadScene(string sceneName) {
      Engine.pendingScene = sceneName;
    }
  }
}

namespace UnityEngine.Events {
  public delegate void UnityAction();

  public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.EventSystems {
  public class EventSystem : MonoBehaviour {
    public static EventSystem current => Object.FindObjectsOfType<EventSystem>().FirstOrDefault();

    /// <summary>
    /// True while the host presses a button of the UI.
    /// </summary>
    public bool IsPointerOverGameObject() => Engine.overUI;

    public bool IsPointerOverGameObject(int pointerId) => Engine.overUI;
  }

  public class PointerEventData {
    public enum InputButton {
      Left = 0,
      Right = 1,
      Middle = 2
    }
  }
}
