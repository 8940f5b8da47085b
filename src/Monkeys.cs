/*
 * Plays short scripted reactions when its public ...Tap methods are called: each starts
 * sprite-animator clips, position or rotation tweens and one-shot sounds, and schedules later
 * steps through WaitThenCallback with fixed delays. Start must run first, because it looks up
 * every child by path and the tap methods use those references without checks. Repeat taps are
 * ignored while a reaction runs, using either a bool flag that the last scheduled callback clears
 * or a check of which clip is playing. The chameleon keeps state across taps to step through
 * colours between fly catches.
 */
using UnityEngine;

public class Monkeys : Train {
  public AudioClip soundBananas;
  public AudioClip soundBananaSwoosh;
  public AudioClip soundChameleon;
  public AudioClip soundChameleonColour;
  public AudioClip soundFly;
  public AudioClip soundLeopard;
  public AudioClip soundLeopardRoar;
  public AudioClip soundLeopardTree;
  public AudioClip soundMonkey;
  public AudioClip soundMonkeyBanana;

  /// <summary>
  /// Busy flags: each is set when its reaction starts and cleared by that reaction's last callback,
  /// so taps in between do nothing.
  /// </summary>
  bool isBananasAnimating;
  bool isBananaMonkeyAnimating;
  bool isChameleonAnimating;

  /// <summary>
  /// Index of the next "Color n" clip, cycling 0, 1, 2; it advances each time a colour is dismissed
  /// back to Idle.
  /// </summary>
  int nextChameleonColor;
  /// <summary>
  /// True while taps cycle colour, false when the next tap should run the fly catch instead.
  /// </summary>
  bool shouldChangeColor = true;

  GameObject bananaHolder;
  GameObject banana;
  GameObject bananaOnTree;
  GameObject banana1;
  GameObject banana2;
  GameObject banana3;
  GameObject banana4;
  GameObject banana5;
  GameObject fly;
  GameObject chameleonTongue;
  GameObject leopard;

  tk2dSpriteAnimator bananaMonkeyAnimation;
  tk2dSpriteAnimator chameleonAnimation;
  tk2dSpriteAnimator leopardAnimation;
  tk2dSpriteAnimator monkeyAnimation;

  void Start() {
    banana = transform.Find("Banana Holder/Banana").gameObject;
    bananaHolder = transform.Find("Banana Holder").gameObject;
    bananaMonkeyAnimation = transform.Find("Banana Monkey").GetComponent<tk2dSpriteAnimator>();
    bananaOnTree = transform.Find("Banana On Tree").gameObject;
    banana1 = transform.Find("Box/Banana 1").gameObject;
    banana2 = transform.Find("Box/Banana 2").gameObject;
    banana3 = transform.Find("Box/Banana 3").gameObject;
    banana4 = transform.Find("Box/Banana 4").gameObject;
    banana5 = transform.Find("Box/Banana 5").gameObject;
    fly = transform.Find("Fly").gameObject;
    chameleonAnimation = transform.Find("Chameleon").GetComponent<tk2dSpriteAnimator>();
    chameleonTongue = transform.Find("Chameleon Tongue").gameObject;
    leopard = transform.Find("Leopard").gameObject;
    leopardAnimation = transform.Find("Leopard").GetComponent<tk2dSpriteAnimator>();
    monkeyAnimation = transform.Find("Swing/Flying monkey/Monkey/Body").GetComponent<tk2dSpriteAnimator>();
  }

  /// <summary>
  /// All five bananas jump and fall back together, the middle one highest (2 units) and the outer
  /// ones lowest (1.5).
  /// </summary>
  public void BananasTap() {
    Debug.Log("Bananas");
    if (!isBananasAnimating) {
      isBananasAnimating = true;
      Vector3 bananaOffset1 = new Vector3(0, 1.5f);
      Vector3 bananaOffset2 = new Vector3(0, 1.8f);
      Vector3 bananaOffset3 = new Vector3(0, 2f);
      Vector3 bananaOffset4 = new Vector3(0, 1.8f);
      Vector3 bananaOffset5 = new Vector3(0, 1.5f);
      // Each banana gets a rise of 0.2 and then a bounce back down of 0.3 whose third argument,
      // 0.2, equals the rise's length, so the fall starts as the rise ends and the banana returns
      // to where it began.
      banana1.MoveBy(bananaOffset1, 0.2f, 0, iTween.EaseType.easeInOutCubic);
      banana1.MoveBy(-bananaOffset1, 0.3f, 0.2f, iTween.EaseType.easeOutBounce);
      banana2.MoveBy(bananaOffset2, 0.2f, 0, iTween.EaseType.easeInOutCubic);
      banana2.MoveBy(-bananaOffset2, 0.3f, 0.2f, iTween.EaseType.easeOutBounce);
      banana3.MoveBy(bananaOffset3, 0.2f, 0, iTween.EaseType.easeInOutCubic);
      banana3.MoveBy(-bananaOffset3, 0.3f, 0.2f, iTween.EaseType.easeOutBounce);
      banana4.MoveBy(bananaOffset4, 0.2f, 0, iTween.EaseType.easeInOutCubic);
      banana4.MoveBy(-bananaOffset4, 0.3f, 0.2f, iTween.EaseType.easeOutBounce);
      banana5.MoveBy(bananaOffset5, 0.2f, 0, iTween.EaseType.easeInOutCubic);
      banana5.MoveBy(-bananaOffset5, 0.3f, 0.2f, iTween.EaseType.easeOutBounce);
      // Both callbacks are scheduled at once, so the sound comes at 0.3 and the lock clears at
      // 0.5, when the 0.2 + 0.3 tweens have finished.
      StartCoroutine(WaitThenCallback(0.3f, () => {
        AudioSource.PlayClipAtPoint(soundBananas, transform.position);
      }));
      StartCoroutine(WaitThenCallback(0.5f, () => {
        isBananasAnimating = false;
      }));
    }
  }

  /// <summary>
  /// Taps alternate in a cycle: from Idle a tap shows "Color n", the next returns to Idle and
  /// advances n, the next runs the catch, and the catch's end re-enables colour. Trace from n = 0:
  /// Color 0, Idle (n = 1), catch, Color 1, Idle (n = 2), catch, Color 2, Idle (n = 0).
  /// </summary>
  public void ChameleonTap() {
    Debug.Log("Chameleon");
    if (!isChameleonAnimating) {
      // Colour taps do not set isChameleonAnimating, so only the catch blocks further taps.
      if (shouldChangeColor) {
        AudioSource.PlayClipAtPoint(soundChameleonColour, transform.position);
        if (chameleonAnimation.IsPlaying("Idle")) {
          chameleonAnimation.Play("Color " + nextChameleonColor);
        } else {
          chameleonAnimation.Play("Idle");
          nextChameleonColor = (nextChameleonColor + 1) % 3;
          shouldChangeColor = false;
        }
      } else {
        isChameleonAnimating = true;
        chameleonAnimation.Play("Catch");
        // Start positions are saved before any tween moves them, so the final callback can snap
        // both objects back exactly.
        Vector3 oldTonguePosition = chameleonTongue.transform.position;
        Vector3 oldFlyPosition = fly.transform.position;
        AudioSource.PlayClipAtPoint(soundFly, transform.position);
        // Timeline: the fly drifts down over 0 to 0.5, the tongue shoots out over 0.3 to 0.5, then
        // tongue and fly move back together from 0.6 to 0.8 with almost equal offsets, so the fly
        // appears carried by the tongue.
        fly.MoveBy(new Vector3(1.8f, -3.2f), 0.5f, 0, iTween.EaseType.linear);
        chameleonTongue.MoveBy(new Vector3(-1.5f, 1), 0.2f, 0.3f, iTween.EaseType.linear);
        chameleonTongue.MoveBy(new Vector3(1.5f, -1), 0.2f, 0.6f, iTween.EaseType.linear);
        fly.MoveBy(new Vector3(1.7f, -1.1f), 0.2f, 0.6f, iTween.EaseType.linear);
        StartCoroutine(WaitThenCallback(0.6f, () => {
          AudioSource.PlayClipAtPoint(soundChameleon, transform.position);
        }));
        // At 1.3 every tween above has ended, so the positions are restored and the colour cycle
        // is re-armed before the lock is released.
        StartCoroutine(WaitThenCallback(1.3f, () => {
          chameleonTongue.transform.position = oldTonguePosition;
          fly.transform.position = oldFlyPosition;
          chameleonAnimation.Play("Idle");
          shouldChangeColor = true;
          isChameleonAnimating = false;
        }));
      }
    }
  }

  public void LeopardTap() {
    Debug.Log("Leopard");
    // The guard is the Slide clip itself rather than a flag, so a new slide can begin once that
    // clip stops playing.
    if(!leopardAnimation.IsPlaying("Slide")) {
      leopardAnimation.Play("Slide");
      leopard.MoveBy(new Vector3(-6, -4), 1.2f, 0, iTween.EaseType.easeInCubic);
      // The return offset is the exact negative of the slide, and it starts at 3, after the 1.2
      // slide, so the leopard ends where it began at 3 + 1.3 = 4.3.
      leopard.MoveBy(new Vector3(6, 4), 1.3f, 3f, iTween.EaseType.linear);
      StartCoroutine(WaitThenCallback(0.3f, () => {
        AudioSource.PlayClipAtPoint(soundLeopard, transform.position);
      }));
      StartCoroutine(WaitThenCallback(3f, () => {
        AudioSource.PlayClipAtPoint(soundLeopardTree, transform.position);
      }));
    }
  }
  /// <summary>
  /// Ignored while Laugh is playing, so the laugh and its sound cannot overlap.
  /// </summary>
  public void MonkeyTap() {
    Debug.Log("Monkey");
    if(!monkeyAnimation.IsPlaying("Laugh")) {
      monkeyAnimation.Play("Laugh");
      AudioSource.PlayClipAtPoint(soundMonkey, transform.position);
    }
  }

  /// <summary>
  /// The monkey eats for 2.1, then the banana is shown and swung on its holder for 0.6; at 2.7 =
  /// 2.1 + 0.6 the rotation has finished, so the holder is reset to zero and the banana on the tree
  /// is shown instead.
  /// </summary>
  public void MonkeyBananaTap() {
    Debug.Log("MonkeyBanana");
    if(!isBananaMonkeyAnimating) {
      isBananaMonkeyAnimating = true;
      bananaMonkeyAnimation.Play("Eat");
      StartCoroutine(WaitThenCallback(2.1f, () => {
        banana.SetActive(true);
        bananaHolder.RotateBy(new Vector3(0, 0, 23/90.0f), 0.6f, 0, iTween.EaseType.linear);
      }));
      StartCoroutine(WaitThenCallback(2.7f, () => {
        banana.SetActive(false);
        bananaHolder.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        bananaOnTree.SetActive(true);
        bananaMonkeyAnimation.Play("Idle");
        // The lock clears at 2.7, while the banana on the tree stays visible until the callback at
        // 4.2.
        isBananaMonkeyAnimating = false;
      }));
      StartCoroutine(WaitThenCallback(4.2f, () => {
        bananaOnTree.SetActive(false);
      }));
    }
  }
}
