// Stands in for the Unity engine's game objects, transforms and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public class GameObject {
    public string name;
    public string tag;
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name) {
      this.name = name;
      transform = AddComponent<Transform>();
      Engine.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new() {
      return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(Type type) {
      Component component = (Component)Activator.CreateInstance(type);
      component.gameObject = this;
      components.Add(component);
      return component;
    }

    public T GetComponent<T>() {
      return components.OfType<T>().FirstOrDefault();
    }

    public T[] GetComponents<T>() {
      return components.OfType<T>().ToArray();
    }

    internal void RemoveComponent(Component component) {
      components.Remove(component);
    }

    public void SetActive(bool value) {
      activeSelf = value;
    }

    public void SendMessage(string methodName, object value = null) {
      bool received = false;
      foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) {
        received |= Engine.Call(script, methodName, value);
      }
      if (!received) {
        Console.WriteLine("SendMessage " + methodName + " has no receiver!");
      }
    }

    public static GameObject Find(string path) {
      string[] parts = path.TrimStart('/').Split('/', 2);
      GameObject root = Engine.objects.FirstOrDefault(o => o.transform.parent == null && o.name == parts[0]);
      Transform found = root == null || parts.Length == 1 ? root?.transform : root.transform.Find(parts[1]);
      return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
    }

    public static GameObject[] FindGameObjectsWithTag(string tag) {
      return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }
  }

  public class Component {
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public string name => gameObject.name;

    public T GetComponent<T>() {
      return gameObject.GetComponent<T>();
    }
  }

  public class Behaviour : Component {
  }

  public class MonoBehaviour : Behaviour {
    public void StartCoroutine(IEnumerator routine) {
      Engine.Step(routine);
    }
  }

  public class Transform : Component {
    Transform parentTransform;
    readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion rotation;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Transform parent {
      get => parentTransform;
      set {
        parentTransform?.children.Remove(this);
        parentTransform = value;
        value?.children.Add(this);
      }
    }

    public Vector3 position {
      get => parent == null ? localPosition : parent.position + localPosition;
      set => localPosition = parent == null ? value : value - parent.position;
    }

    public Transform Find(string path) {
      Transform found = this;
      foreach (string part in path.Split('/')) {
        found = found?.children.Find(child => child.name == part);
      }
      return found;
    }
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class RequireComponent : Attribute {
    public RequireComponent(Type type) {
    }
  }
}
