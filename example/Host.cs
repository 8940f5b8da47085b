using System;
using System.Globalization;
using System.Linq;
using System.Text;
using ParticlePlayground;
using UnityEngine;

public static class Host {
  public static void Execute(string line) {
    string[] words = line.Trim().Split(' ', 2);
    string rest = words.Length > 1 ? words[1].Trim() : "";

    try {
      switch (words[0]) {
        case "send":
          int space = rest.LastIndexOf(' ');
          if (space < 0) {
            throw new ArgumentException("Usage: send PATH MESSAGE");
          }
          Deliver(rest.Substring(0, space), rest.Substring(space + 1));
          break;
        case "touch":
          Deliver(rest, "OnMouseDown");
          break;
        case "swipe":
          SwipeAcross(rest);
          break;
        case "wait":
          Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
          break;
        case "show":
          Show(Find(rest));
          break;
        case "":
          break;
        default:
          Console.WriteLine("Unknown command: " + words[0] + " (send, touch, swipe, wait, show)");
          break;
      }
    } catch (Exception e) {
      Console.WriteLine(e.Message);
    }
  }

  public static GameObject Find(string path) {
    string[] names = path.TrimStart('/').Split('/', 2);
    Transform found = GameObject.Find(names[0])?.transform;

    if (found != null && names.Length > 1) {
      found = found.Find(names[1]);
    }

    return found?.gameObject ?? throw new ArgumentException("No object at " + path);
  }

  static void Deliver(string path, string message) {
    GameObject target = Find(path);

    if (OnScreen(target.transform)) {
      target.SendMessage(message);
    } else {
      Console.WriteLine(path + " is not on screen");
    }
  }

  static bool OnScreen(Transform part) {
    while (part != null && part.GetComponent<Train>() == null) {
      part = part.parent;
    }

    if (part == null) {
      return true;
    }

    Vector3 camera = Find("The Game/Camera").transform.position;
    float lockedScreen = Find("The Game/Camera/1. Locked screen").transform.position.y;
    return Mathf.Abs(part.position.x - camera.x) <= 20 && Mathf.Abs(lockedScreen - camera.y) > 19;
  }

  static void SwipeAcross(string direction) {
    float step = direction == "right" ? 50 : direction == "left" ? -50 : throw new ArgumentException("Usage: swipe right|left");
    Input.mousePosition = new Vector3(400, 300);
    Input.mouseButtonPressed = true;

    for (int frame = 0; frame < 4; frame++) {
      Engine.Frame();
      Input.mousePosition += new Vector3(step, 0);
    }

    Input.mouseButtonPressed = false;
    Engine.Frame();
    Engine.Frame();
  }

  static void Show(GameObject shown) {
    Transform t = shown.transform;
    StringBuilder state = new StringBuilder(string.Create(CultureInfo.InvariantCulture,
      $"{shown.name}: {(shown.activeInHierarchy ? "active" : "inactive")}, position {t.position}, rotation {Math.Round(t.rotation.eulerAngles.z, 2) % 360:0.00}, scale {t.localScale}"));

    foreach (Component component in shown.GetComponents<Component>()) {
      string shownPart = component switch {
        tk2dSpriteAnimator animator => "clip " + animator.CurrentClip + (animator.Playing ? " playing" : " stopped"),
        Animator animator => string.Join(", ", animator.bools.Select(b => b.Key + " " + b.Value)),
        tk2dSprite sprite => "sprite " + sprite.CurrentSprite,
        PlaygroundParticlesC particles => "emit " + particles.emit,
        TextMesh text => "text \"" + text.text + "\"",
        MeshRenderer renderer => "renderer " + (renderer.enabled ? "enabled" : "disabled"),
        AudioSource source => "volume " + source.volume.ToString(CultureInfo.InvariantCulture),
        _ => ""
      };

      if (shownPart != "") {
        state.Append(", " + shownPart);
      }
    }

    Console.WriteLine(state);
  }
}
