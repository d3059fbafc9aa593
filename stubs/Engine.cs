// A plain stand-in for the Unity engine, not the engine: the frame loop, time and input. Engine is
// what the host program and the tests drive; the game never calls it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public static class Engine {
    /// <summary>
    /// Unscaled seconds a frame.
    /// </summary>
    public const float step = 0.02f;

    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal static readonly List<Routine> routines = new List<Routine>();
    internal static int frameCount;
    internal static string pendingScene;
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    static readonly List<(GameObject obj, double time)> destroys = new List<(GameObject, double)>();
    static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
    static bool building;
    static double fixedDue;

    /// <summary>
    /// True while the host presses a button of the UI in the next frame.
    /// </summary>
    public static bool overUI;

    public static void addScene(string name, Action build) {
      Engine.scenes[name] = build;
    }

    /// <summary>
    /// Destroys every object of the running scene and builds the named one; Awake runs once it is built.
    /// </summary>
    public static void loadScene(string name) {
      foreach (var obj in Engine.scene) {
        obj.destroyed = true;
      }
      Engine.scene.Clear();
      Engine.routines.Clear();
      Engine.destroys.Clear();
      Engine.touching.Clear();
      Engine.building = true;
      Engine.scenes[name]();
      Engine.building = false;
      Engine.awaken();
    }

    /// <summary>
    /// An object kept out of the scene, to be copied with Instantiate.
    /// </summary>
    public static GameObject prefab(string name) {
      var obj = new GameObject(name);
      Engine.scene.Remove(obj);
      return obj;
    }

    /// <summary>
    /// The next frame's key press; the key goes up in the frame after.
    /// </summary>
    public static void key(KeyCode key) {
      Input.keys.Add(key);
    }

    /// <summary>
    /// The next frame's pointer: where it is, and whether the left button goes down or up in it.
    /// It is held from the frame it goes down until it goes up.
    /// </summary>
    public static void pointer(Vector3 position, bool down, bool up) {
      Input.mousePosition = position;
      Input.buttonDown = down;
      Input.buttonUp = up;
      Input.buttonHeld = (Input.buttonHeld || down) && !up;
    }

    /// <summary>
    /// A click on the object: the engine sends OnMouseDown only through an enabled collider.
    /// </summary>
    public static void click(GameObject obj) {
      if (Engine.colliders().Any(collider => collider.gameObject == obj)) {
        obj.transform.SendMessage("OnMouseDown");
      }
    }

    public static void clearPrefs() {
      PlayerPrefs.values.Clear();
    }

    public static void run(float seconds) {
      for (var i = (int)Math.Round(seconds / Engine.step); i > 0; i--) {
        Engine.frame();
      }
    }

    public static void frame() {
      Engine.frameCount++;
      Time.unscaled = Engine.frameCount * (double)Engine.step;
      var scaled = Engine.step * (double)Time.timeScale;
      Time.now += scaled;

      foreach (var behaviour in Engine.behaviours().Where(behaviour => !behaviour.started)) {
        if (behaviour.live) {
          behaviour.started = true;
          behaviour.call("Start");
        }
      }

      Engine.fixedDue += scaled;
      Time.deltaTime = Engine.step;
      for (; Engine.fixedDue >= Engine.step - 1e-6; Engine.fixedDue -= Engine.step) {
        Engine.send("FixedUpdate");
        Engine.triggers();
      }

      Time.deltaTime = (float)scaled;
      Engine.send("Update");

      Engine.advance(routine => routine.ready);
      Engine.advance(routine => routine.wait is WaitForEndOfFrame);

      foreach (var (obj, time) in Engine.destroys.Where(pending => pending.time <= Time.now + 1e-6).ToArray()) {
        Engine.destroys.Remove((obj, time));
        obj.destroyed = true;
        Engine.scene.Remove(obj);
        Engine.routines.RemoveAll(routine => routine.owner.gameObject == obj);
      }

      if (Engine.pendingScene != null) {
        var name = Engine.pendingScene;
        Engine.pendingScene = null;
        Engine.loadScene(name);
      }

      Input.released.Clear();
      Input.released.UnionWith(Input.keys);
      Input.keys.Clear();
      Input.buttonDown = Input.buttonUp = Engine.overUI = false;
    }

    /// <summary>
    /// Runs Awake once on every script of the scene that is active in the hierarchy.
    /// </summary>
    internal static void awaken() {
      if (Engine.building) {
        return;
      }
      foreach (var behaviour in Engine.behaviours().Where(behaviour => !behaviour.awoken)) {
        if (behaviour.gameObject.activeInHierarchy) {
          behaviour.awoken = true;
          behaviour.call("Awake");
        }
      }
    }

    internal static void destroy(GameObject obj, double time) {
      Engine.destroys.Add((obj, time));
    }

    internal static IEnumerable<Collider> colliders() {
      return Engine.scene.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.components).OfType<Collider>().Where(collider => collider.enabled);
    }

    static MonoBehaviour[] behaviours() {
      return Engine.scene.SelectMany(obj => obj.components).OfType<MonoBehaviour>().ToArray();
    }

    /// <summary>
    /// Advances the coroutines that are due, skipping any that an earlier one stopped.
    /// </summary>
    static void advance(Func<Routine, bool> due) {
      foreach (var routine in Engine.routines.ToArray()) {
        if (Engine.routines.Contains(routine) && routine.owner.live && due(routine)) {
          routine.advance();
        }
      }
    }

    static void send(string message, params object[] arguments) {
      foreach (var behaviour in Engine.behaviours()) {
        if (behaviour.live) {
          behaviour.call(message, arguments);
        }
      }
    }

    /// <summary>
    /// A trigger that starts to overlap another collider tells the scripts of its object.
    /// </summary>
    static void triggers() {
      var colliders = Engine.colliders().ToArray();
      foreach (var trigger in colliders.Where(collider => collider.isTrigger)) {
        foreach (var other in colliders.Where(other => other.gameObject != trigger.gameObject)) {
          if (!trigger.overlaps(other.min, other.max)) {
            Engine.touching.Remove((trigger, other));
          }
          else if (Engine.touching.Add((trigger, other))) {
            foreach (var behaviour in trigger.gameObject.components.OfType<MonoBehaviour>().Where(behaviour => behaviour.live)) {
              behaviour.call("OnTriggerEnter", other);
            }
          }
        }
      }
    }
  }

  public static class Time {
    internal static double now;
    internal static double unscaled;

    public static float time => (float)Time.now;

    public static float unscaledTime => (float)Time.unscaled;

    public static float deltaTime { get; internal set; }

    public static float timeScale { get; set; } = 1;
  }

  public enum KeyCode {
    UpArrow = 273,
    DownArrow = 274,
    RightArrow = 275,
    LeftArrow = 276
  }

  public struct Touch {
    public int fingerId;
  }

  /// <summary>
  /// One frame's input, set by the host through Engine: a key pressed in a frame goes up in the
  /// next. There is no touch screen.
  /// </summary>
  public static class Input {
    internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
    internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
    internal static bool buttonDown;
    internal static bool buttonHeld;
    internal static bool buttonUp;

    public static Vector3 mousePosition { get; internal set; }

    public static bool anyKeyDown => Input.keys.Count > 0 || Input.buttonDown;

    public static bool anyKey => Input.keys.Count > 0 || Input.buttonHeld;

    public static int touchCount => 0;

    public static bool GetKeyDown(KeyCode key) => Input.keys.Contains(key);

    public static bool GetKey(KeyCode key) => Input.keys.Contains(key);

    public static bool GetKeyUp(KeyCode key) => Input.released.Contains(key);

    public static bool GetMouseButtonDown(int button) => button == 0 && Input.buttonDown;

    public static bool GetMouseButton(int button) => button == 0 && Input.buttonHeld;

    public static bool GetMouseButtonUp(int button) => button == 0 && Input.buttonUp;

    public static Touch GetTouch(int index) {
      throw new ArgumentOutOfRangeException(nameof(index), "there is no touch screen");
    }
  }
}
