// A plain stand-in for the Unity engine, not the engine: the objects and components of a scene,
// the messages the engine sends to scripts, and coroutines. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public class Object {
    public virtual string name { get; set; }

    /// <summary>
    /// Copies the original's object with all its components, field by field, into the scene.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
      var component = (Component)(Object)original;
      var source = component.gameObject;
      var copy = new GameObject(source.name + "(Clone)") { layer = source.layer };
      foreach (var part in source.components.Where(part => !(part is Transform))) {
        var clone = (Component)part.MemberwiseClone();
        clone.gameObject = copy;
        if (clone is MonoBehaviour behaviour) {
          behaviour.awoken = behaviour.started = false;
        }
        copy.components.Add(clone);
      }
      copy.transform.position = position;
      copy.transform.rotation = rotation;
      copy.transform.localScale = source.transform.localScale;
      Engine.awaken();
      return (T)(Object)copy.components[source.components.IndexOf(component)];
    }

    public static void Destroy(Object obj) {
      Engine.destroy((GameObject)obj, double.MinValue);
    }

    public static void Destroy(Object obj, float t) {
      Engine.destroy((GameObject)obj, Time.now + t);
    }

    /// <summary>
    /// The components of type T on objects of the scene that are active in the hierarchy.
    /// </summary>
    public static T[] FindObjectsOfType<T>() where T : Object {
      return Engine.scene.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.components).OfType<T>().ToArray();
    }
  }

  public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true;
    internal bool destroyed;
    public int layer;

    /// <summary>
    /// A new object joins the running scene.
    /// </summary>
    public GameObject(string name) {
      this.name = name;
      this.transform = new Transform { gameObject = this };
      this.components.Add(this.transform);
      Engine.scene.Add(this);
    }

    public Transform transform { get; }

    public bool activeSelf => this.active;

    public bool activeInHierarchy => this.active && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new() {
      var component = new T { gameObject = this };
      this.components.Add(component);
      Engine.awaken();
      return component;
    }

    public T GetComponent<T>() {
      return this.components.OfType<T>().FirstOrDefault();
    }

    public void SetActive(bool value) {
      this.active = value;
      if (value) {
        Engine.awaken();
      }
      else {
        Engine.routines.RemoveAll(routine => !routine.owner.gameObject.activeInHierarchy);
      }
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }

    public Transform transform => this.gameObject.transform;

    public override string name {
      get => this.gameObject.name;
      set => this.gameObject.name = value;
    }

    public T GetComponent<T>() {
      return this.gameObject.GetComponent<T>();
    }

    /// <summary>
    /// Calls the method of that name, public or private, on every script of the object.
    /// </summary>
    public void SendMessage(string methodName) {
      foreach (var behaviour in this.gameObject.components.OfType<MonoBehaviour>().ToArray()) {
        behaviour.call(methodName);
      }
    }
  }

  public class Behaviour : Component {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour {
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    internal bool awoken;
    internal bool started;

    internal bool live => this.enabled && !this.gameObject.destroyed && this.gameObject.activeInHierarchy;

    public void StartCoroutine(IEnumerator routine) {
      var running = new Routine { owner = this, iterator = routine };
      Engine.routines.Add(running);
      running.advance();
    }

    public void StopAllCoroutines() {
      Engine.routines.RemoveAll(routine => routine.owner == this);
    }

    /// <summary>
    /// Calls a message by name if the script has it; one that returns IEnumerator runs as a coroutine.
    /// </summary>
    internal void call(string message, params object[] arguments) {
      var key = (this.GetType(), message);
      if (!methods.TryGetValue(key, out var method)) {
        method = methods[key] = this.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      }
      if (method != null && method.Invoke(this, arguments) is IEnumerator routine) {
        this.StartCoroutine(routine);
      }
    }
  }

  /// <summary>
  /// A running coroutine and what it waits for.
  /// </summary>
  class Routine {
    public MonoBehaviour owner;
    public IEnumerator iterator;
    public object wait;
    public int frame;
    public double until;

    public bool ready => this.wait is WaitForSeconds ? Time.now >= this.until - 1e-6
      : this.wait is WaitForSecondsRealtime ? Time.unscaled >= this.until - 1e-6
      : !(this.wait is WaitForEndOfFrame) && this.frame < Engine.frameCount;

    public void advance() {
      if (!this.iterator.MoveNext()) {
        Engine.routines.Remove(this);
        return;
      }
      this.wait = this.iterator.Current;
      this.frame = Engine.frameCount;
      this.until = this.wait is WaitForSeconds seconds ? Time.now + seconds.seconds
        : this.wait is WaitForSecondsRealtime realtime ? Time.unscaled + realtime.seconds : 0;
    }
  }

  public sealed class WaitForSeconds {
    internal readonly float seconds;

    public WaitForSeconds(float seconds) {
      this.seconds = seconds;
    }
  }

  public sealed class WaitForSecondsRealtime {
    internal readonly float seconds;

    public WaitForSecondsRealtime(float time) {
      this.seconds = time;
    }
  }

  public sealed class WaitForEndOfFrame {
  }

  public class Transform : Component {
    public Vector3 position = Vector3.zero;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Transform parent { get; private set; }

    public Vector3 eulerAngles {
      set => this.rotation = Quaternion.Euler(value.x, value.y, value.z);
    }

    public Vector3 forward => this.rotation * Vector3.forward;

    public Vector3 right => this.rotation * new Vector3(1, 0, 0);

    public void SetParent(Transform parent) {
      this.parent = parent;
    }

    /// <summary>
    /// Turns forward toward the target, keeping up as near to world up as it can.
    /// </summary>
    public void LookAt(Vector3 worldPosition) {
      var direction = (worldPosition - this.position).normalized;
      this.rotation = Quaternion.Euler(-MathF.Asin(direction.y) * Mathf.Rad2Deg, MathF.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0);
    }

    /// <summary>
    /// Moves in the object's own axes.
    /// </summary>
    public void Translate(Vector3 translation) {
      this.position += this.rotation * translation;
    }
  }
}
