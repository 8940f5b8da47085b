// Stands in for the 2D Toolkit plug-in's sprite animator and sprite: clip and sprite names, with no art.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {
  const float placeholderClipLength = 1;
  float clipStart;

  public string CurrentClip { get; private set; } = "Idle";

  public bool Playing => IsPlaying(CurrentClip);

  public void Play(string clip) {
    CurrentClip = clip;
    clipStart = Time.time;
  }

  public bool IsPlaying(string clip) {
    return clip == CurrentClip && (clip == "Idle" || Time.time - clipStart < placeholderClipLength);
  }
}

public class tk2dSprite : MonoBehaviour {
  public string CurrentSprite { get; private set; }

  public void SetSprite(string name) {
    CurrentSprite = name;
  }
}
