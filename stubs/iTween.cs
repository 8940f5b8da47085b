// Stands in for the iTween plug-in: tweens of position, rotation, scale and values, run frame by frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
  public enum EaseType { linear, easeInCubic, easeOutCubic, easeInOutCubic, easeInBack, easeOutBack, easeOutBounce }

  public enum LoopType { none, loop }

  float time, delay;
  int frames;
  EaseType easeType;
  LoopType loopType;
  Func<Action<float>> begin;
  Action<float> apply;

  public static Hashtable Hash(params object[] args) {
    Hashtable hash = new Hashtable();
    for (int i = 0; i < args.Length; i += 2) {
      hash[args[i]] = args[i + 1];
    }
    return hash;
  }

  public static void ValueTo(GameObject target, Hashtable args) {
    float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
    string onUpdate = (string)args["onupdate"];
    Add(target, Convert.ToSingle(args["time"]), 0, EaseType.linear, LoopType.none, () => f => target.SendMessage(onUpdate, from + (to - from) * f));
  }

  public static void Stop(GameObject target) {
    foreach (iTween tween in target.GetComponents<iTween>()) {
      target.RemoveComponent(tween);
    }
  }

  internal static void Add(GameObject target, float time, float delay, EaseType easeType, LoopType loopType, Func<Action<float>> begin) {
    iTween tween = target.AddComponent<iTween>();
    tween.time = time;
    tween.delay = delay;
    tween.easeType = easeType;
    tween.loopType = loopType;
    tween.begin = begin;
  }

  internal static Func<Action<float>> By(Func<Vector3> get, Action<Vector3> set, Vector3 amount) {
    return () => {
      Vector3 applied = new Vector3();
      return f => {
        Vector3 next = amount * f;
        set(get() + next - applied);
        applied = next;
      };
    };
  }

  internal static Func<Action<float>> To(Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> target) {
    return () => {
      Vector3 start = get(), end = target(start);
      return f => set(start + (end - start) * f);
    };
  }

  void Update() {
    frames++;
    float elapsed = frames * Time.deltaTime - delay;
    if (elapsed < -0.0001f) {
      return;
    }
    apply ??= begin();
    float t = time <= 0 ? 1 : Math.Min(elapsed / time, 1);
    bool isDone = t > 0.9999f;
    apply(isDone ? 1 : Ease(t));
    if (!isDone) {
      return;
    }
    if (loopType == LoopType.loop) {
      apply(0);
      frames = (int)Math.Round(delay / Time.deltaTime);
    } else {
      gameObject.RemoveComponent(this);
    }
  }

  float Ease(float t) {
    const float s = 1.70158f;
    switch (easeType) {
      case EaseType.easeInCubic:
        return t * t * t;
      case EaseType.easeOutCubic:
        return (t - 1) * (t - 1) * (t - 1) + 1;
      case EaseType.easeInOutCubic:
        return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
      case EaseType.easeInBack:
        return t * t * ((s + 1) * t - s);
      case EaseType.easeOutBack:
        return (t - 1) * (t - 1) * ((s + 1) * (t - 1) + s) + 1;
      case EaseType.easeOutBounce:
        return Bounce(t);
      default:
        return t;
    }
  }

  static float Bounce(float t) {
    if (t < 1 / 2.75f) {
      return 7.5625f * t * t;
    }
    float[] steps = t < 2 / 2.75f ? new[] { 1.5f, 0.75f } : t < 2.5f / 2.75f ? new[] { 2.25f, 0.9375f } : new[] { 2.625f, 0.984375f };
    t -= steps[0] / 2.75f;
    return 7.5625f * t * t + steps[1];
  }
}

public static class iTweenExtensions {
  public static void MoveBy(this GameObject target, Vector3 amount, float time, float delay, iTween.EaseType easeType = iTween.EaseType.linear, iTween.LoopType loopType = iTween.LoopType.none) {
    Transform t = target.transform;
    iTween.Add(target, time, delay, easeType, loopType, iTween.By(() => t.position, v => t.position = v, amount));
  }

  public static void MoveTo(this GameObject target, Vector3 position, float time, float delay, iTween.EaseType easeType = iTween.EaseType.linear, iTween.LoopType loopType = iTween.LoopType.none) {
    Transform t = target.transform;
    iTween.Add(target, time, delay, easeType, loopType, iTween.To(() => t.position, v => t.position = v, start => position));
  }

  public static void RotateBy(this GameObject target, Vector3 turns, float time, float delay, iTween.EaseType easeType = iTween.EaseType.linear, iTween.LoopType loopType = iTween.LoopType.none) {
    Transform t = target.transform;
    iTween.Add(target, time, delay, easeType, loopType, iTween.By(() => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v), turns * 360));
  }

  public static void RotateTo(this GameObject target, Vector3 angles, float time, float delay, iTween.EaseType easeType = iTween.EaseType.linear, iTween.LoopType loopType = iTween.LoopType.none) {
    Transform t = target.transform;
    iTween.Add(target, time, delay, easeType, loopType, iTween.To(() => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v),
      start => new Vector3(0, 0, start.z + ((angles.z - start.z) % 360 + 540) % 360 - 180)));
  }

  public static void ScaleTo(this GameObject target, Vector3 scale, float time, float delay, iTween.EaseType easeType = iTween.EaseType.linear, iTween.LoopType loopType = iTween.LoopType.none) {
    Transform t = target.transform;
    iTween.Add(target, time, delay, easeType, loopType, iTween.To(() => t.localScale, v => t.localScale = v, start => scale));
  }
}
