/*
 * Adds tap reactions to one wagon's animals: Dumbo sneezes dust, the elephant sprays water while
 * three birds fly off and return, and the hippo roars. Start caches each child's animator,
 * particle system or object by its path under this transform. Each tap handler starts one
 * animation, plays its clip at the wagon's position, and uses WaitThenCallback coroutines at fixed
 * delays to start and stop particles and return the sprites to "Idle". A tap is ignored while that
 * animal's sequence is still running.
 */
using ParticlePlayground;
using UnityEngine;

public class Buckets : Train {
  public AudioClip soundBirds;
  public AudioClip soundDumbo;
  public AudioClip soundElephant;
  public AudioClip soundHippo;
  /// <summary>
  /// Guards ElephantTap, because that sequence spans four animators and no single IsPlaying check
  /// covers it.
  /// </summary>
  bool isElephantAnimating;
  GameObject bird1,
             bird2,
             bird3,
             hippo;
  PlaygroundParticlesC dumboDust;
  PlaygroundParticlesC elephantWater;
  tk2dSpriteAnimator bird1Animation,
                     bird2Animation,
                     bird3Animation,
                     dumboAnimation,
                     elephantAnimation,
                     hippoAnimation;

  /// <summary>
  /// Each path must exist under this transform, or Find returns null and the call on it throws.
  /// That would leave the later fields unset.
  /// </summary>
  private void Start() {
    bird1 = transform.Find("Bird 1").gameObject;
    bird1Animation = transform.Find("Bird 1").GetComponent<tk2dSpriteAnimator>();
    bird2 = transform.Find("Bird 2").gameObject;
    bird2Animation = transform.Find("Bird 2").GetComponent<tk2dSpriteAnimator>();
    bird3 = transform.Find("Bird 3").gameObject;
    bird3Animation = transform.Find("Bird 3").GetComponent<tk2dSpriteAnimator>();
    dumboAnimation = transform.Find("Dumbo").GetComponent<tk2dSpriteAnimator>();
    dumboDust = transform.Find("Dumbo/Dust").GetComponent<PlaygroundParticlesC>();
    elephantAnimation = transform.Find("Elephant").GetComponent<tk2dSpriteAnimator>();
    elephantWater = transform.Find("Elephant/Water").GetComponent<PlaygroundParticlesC>();
    hippo = transform.Find("Hippo/Head").gameObject;
    hippoAnimation = transform.Find("Hippo/Head").GetComponent<tk2dSpriteAnimator>();
  }

  /// <summary>
  /// The IsPlaying("Sneeze") check keeps a repeat tap from restarting the sequence. The delays
  /// passed to WaitThenCallback set the timeline: dust at 0.4, sound at 0.6, and at 1.7 the sprite
  /// goes back to "Idle" and the dust stops.
  /// </summary>
  public void DumboTap() {
    Debug.Log("Dumbo");

    if (!dumboAnimation.IsPlaying("Sneeze")) {
      dumboAnimation.Play("Sneeze");

      StartCoroutine(WaitThenCallback(0.4f, () => {
        dumboDust.emit = true;
      }));

      StartCoroutine(WaitThenCallback(0.6f, () => {
        AudioSource.PlayClipAtPoint(soundDumbo, transform.position);
      }));

      StartCoroutine(WaitThenCallback(1.7f, () => {
        dumboAnimation.Play("Idle");
        dumboDust.emit = false;
      }));
    }
  }

  public void ElephantTap() {
    Debug.Log("Elephant");

    // Set here and cleared only in the 4.4 callback, so taps during that window are dropped.
    if (!isElephantAnimating) {
      isElephantAnimating = true;
      elephantAnimation.Play("Water");
      AudioSource.PlayClipAtPoint(soundElephant, transform.position);

      // Each bird gets a pair of calls with opposite offsets, so it ends where it started. For
      // example, bird1 moves up 1.5 and then down 1.5. Bird2 uses 3.8 rather than 4 for its second
      // call because its first call uses 0.4 instead of 0.3.
      bird1.MoveBy(new Vector3(0, 1.5f), 0.3f, 0f, iTween.EaseType.linear);
      bird2.MoveBy(new Vector3(-1, 0), 0.4f, 0f, iTween.EaseType.linear);
      bird3.MoveBy(new Vector3(0, 2f), 0.3f, 0f, iTween.EaseType.linear);
      bird1.MoveBy(new Vector3(0, -1.5f), 0.3f, 4f, iTween.EaseType.linear);
      bird2.MoveBy(new Vector3(1, 0), 0.4f, 3.8f, iTween.EaseType.linear);
      bird3.MoveBy(new Vector3(0, -2f), 0.3f, 4f, iTween.EaseType.linear);

      StartCoroutine(WaitThenCallback(0.2f, () => {
        AudioSource.PlayClipAtPoint(soundBirds, transform.position);
        bird1Animation.Play("Fly");
        bird2Animation.Play("Fly");
        bird3Animation.Play("Fly");
      }));

      StartCoroutine(WaitThenCallback(0.5f, () => {
        elephantWater.emit = true;
      }));

      // The 4.4 callback restores every sprite and the water together, then reopens the guard
      // last.
      StartCoroutine(WaitThenCallback(4.4f, () => {
        bird1Animation.Play("Idle");
        bird2Animation.Play("Idle");
        bird3Animation.Play("Idle");
        elephantAnimation.Play("Idle");
        elephantWater.emit = false;
        isElephantAnimating = false;
      }));
    }
  }

  /// <summary>
  /// Reuses the animator's "Roar" state as its guard. The head rises 0.7 and a second call brings
  /// it back down by the same amount.
  /// </summary>
  public void HippoTap() {
    Debug.Log("Hippo");

    if (!hippoAnimation.IsPlaying("Roar")) {
      hippoAnimation.Play("Roar");
      hippo.MoveBy(new Vector3(0, 0.7f), 0.4f, 0f, iTween.EaseType.linear);
      hippo.MoveBy(new Vector3(0, -0.7f), 0.4f, 1.6f, iTween.EaseType.linear);
      AudioSource.PlayClipAtPoint(soundHippo, transform.position);
    }
  }
}
