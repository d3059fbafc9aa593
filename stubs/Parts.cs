// A plain stand-in for the Unity engine, not the engine: physics with axis-aligned boxes, and the
// plain parts. There is no renderer nor sound device here: meshes and clips are blank placeholders
// with names, and Play only keeps its state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
  /// <summary>
  /// An axis-aligned box of the given size, centred on its object.
  /// </summary>
  public class Collider : Component {
    public bool enabled = true;
    public bool isTrigger;
    public Vector3 size = Vector3.one;

    internal Vector3 min => this.transform.position - this.size * 0.5f;
    internal Vector3 max => this.transform.position + this.size * 0.5f;

    internal bool overlaps(Vector3 min, Vector3 max) {
      var (low, high) = (this.min, this.max);
      return Enumerable.Range(0, 3).All(i => low[i] < max[i] && min[i] < high[i]);
    }

    /// <summary>
    /// How far along the ray it enters the box; none if it misses or starts inside.
    /// </summary>
    internal float? entry(Vector3 origin, Vector3 direction) {
      var (min, max) = (this.min, this.max);
      if (Enumerable.Range(0, 3).All(i => min[i] <= origin[i] && origin[i] <= max[i])) {
        return null;
      }
      float near = 0, far = float.MaxValue;
      for (var i = 0; i < 3; i++) {
        if (Math.Abs(direction[i]) < 1e-6f) {
          if (origin[i] < min[i] || origin[i] > max[i]) {
            return null;
          }
          continue;
        }
        var a = (min[i] - origin[i]) / direction[i];
        var b = (max[i] - origin[i]) / direction[i];
        near = Math.Max(near, Math.Min(a, b));
        far = Math.Min(far, Math.Max(a, b));
      }
      return near <= far ? near : null;
    }
  }

  public struct RaycastHit {
    public Collider collider;
    internal float distance;

    public Transform transform => this.collider.transform;
  }

  public struct LayerMask {
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
  }

  /// <summary>
  /// Counts the enabled colliders of active objects whose layer bit is in the mask.
  /// </summary>
  public static class Physics {
    static IEnumerable<Collider> colliders(int layerMask) {
      return Engine.colliders().Where(collider => (layerMask & (1 << collider.gameObject.layer)) != 0);
    }

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
      var hits = Physics.RaycastAll(origin, direction, maxDistance, layerMask);
      hitInfo = hits.OrderBy(hit => hit.distance).FirstOrDefault();
      return hits.Length > 0;
    }

    public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) {
      var hits = new List<RaycastHit>();
      foreach (var collider in Physics.colliders(layerMask)) {
        var distance = collider.entry(origin, direction.normalized);
        if (distance <= maxDistance) {
          hits.Add(new RaycastHit { collider = collider, distance = distance.Value });
        }
      }
      return hits.ToArray();
    }

    public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) {
      return Physics.colliders(layerMask).Any(collider => collider.overlaps(center - halfExtents, center + halfExtents));
    }
  }

  public class Mesh : Object {
  }

  public class MeshFilter : Component {
    public Mesh sharedMesh;
  }

  public class MeshRenderer : Component {
    public bool enabled = true;
  }

  public class AudioClip : Object {
    /// <summary>
    /// Seconds.
    /// </summary>
    public float length;
  }

  public class AudioSource : Behaviour {
    public AudioClip clip;
    public float pitch = 1;

    public bool isPlaying { get; private set; }

    public void Play() {
      this.isPlaying = true;
    }
  }

  public static class AudioListener {
    public static bool pause { get; set; }
  }

  public class ParticleSystem : Component {
    public bool isPlaying { get; private set; }

    public void Play() {
      this.isPlaying = true;
    }
  }

  public class TextMesh : Component {
    public string text = "";
    public Color color = Color.white;
  }

  public class Camera : Behaviour {
    /// <summary>
    /// The first enabled camera of the scene.
    /// </summary>
    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(camera => camera.enabled);
  }

  public static class Application {
    /// <summary>
    /// There is no browser here: the address is written on standard output.
    /// </summary>
    public static void OpenURL(string url) {
      Console.WriteLine("open " + url);
    }
  }

  /// <summary>
  /// Strings kept in memory; Save writes them to a file in the folder the program runs from, read
  /// back at the next start.
  /// </summary>
  public static class PlayerPrefs {
    const string file = "PlayerPrefs.txt";
    internal static readonly Dictionary<string, string> values = File.Exists(PlayerPrefs.file)
      ? File.ReadAllLines(PlayerPrefs.file).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => pair[1])
      : new Dictionary<string, string>();

    public static string GetString(string key) => PlayerPrefs.GetString(key, "");

    public static string GetString(string key, string defaultValue) => PlayerPrefs.values.TryGetValue(key, out var value) ? value : defaultValue;

    public static void SetString(string key, string value) {
      PlayerPrefs.values[key] = value;
    }

    public static void Save() {
      File.WriteAllLines(PlayerPrefs.file, PlayerPrefs.values.Select(pair => pair.Key + "\t" + pair.Value));
    }
  }
}
