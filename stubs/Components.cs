// Stands in for the Unity engine's sound, animator, text and renderer components; nothing is played or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public class AudioClip {
    public string name;
  }

  public class AudioSource : Behaviour {
    public float volume = 1;

    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
      Console.WriteLine("Sound: " + clip?.name);
    }
  }

  public class Animator : Behaviour {
    public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

    public void SetBool(string name, bool value) {
      bools[name] = value;
    }
  }

  public class TextMesh : Component {
    public string text;
  }

  public class MeshRenderer : Component {
    public bool enabled = true;
  }
}
