using UnityEngine;

/// <summary>
/// Animates a water scene: Update turns the mill every frame at millSpeed, and the tap methods
/// start crocodile, flamingo, mill-and-fish and turtle reactions built from sprite clips, iTween
/// tweens, particle emission toggles and sounds scheduled with WaitThenCallback. MillTap changes
/// the mill's speed only through iTween.ValueTo, which passes each value back to UpdateMillSpeed.
/// The crocodile and turtle share one guard, so neither starts while the crocodile roars or the
/// turtle hides. Start must run before Update or any tap, since both use the references it caches.
/// </summary>
public class Water : Train {
  public AudioClip soundCrocodile;
  public AudioClip soundCrocodileSplash1;
  public AudioClip soundCrocodileSplash2;
  public AudioClip soundFish;
  public AudioClip soundFlamengo;
  public AudioClip soundFountain;
  public AudioClip soundTurtle;

  bool isMillAnimating;

  /// <summary>
  /// Index of the fish sprite to show next, cycling 0, 1, 2 so MillTap picks "fish_0", "fish_1",
  /// "fish_2" in turn.
  /// </summary>
  int nextFish;

  /// <summary>
  /// Degrees the mill turns per frame; it rests at 1 and is raised to 8 during MillTap.
  /// </summary>
  float millSpeed = 1f;

  Transform mill;

  GameObject crocodile;
  GameObject fish;
  GameObject turtle;
  GameObject turtleShadow;

  ParticlePlayground.PlaygroundParticlesC crocodileWater;
  ParticlePlayground.PlaygroundParticlesC fishWater;

  tk2dSprite fishSprite;

  tk2dSpriteAnimator crocodileBody;
  tk2dSpriteAnimator crocodileHead;
  tk2dSpriteAnimator flamingo1;
  tk2dSpriteAnimator flamingo2;
  tk2dSpriteAnimator flamingo3;
  tk2dSpriteAnimator fountainAnimation;
  tk2dSpriteAnimator turtleAnimation;

  void Start () {
    crocodile = transform.Find("Crocodile").gameObject;
    crocodileBody = transform.Find("Crocodile/Body").GetComponent<tk2dSpriteAnimator>();
    crocodileHead = transform.Find("Crocodile/Head").GetComponent<tk2dSpriteAnimator>();
    crocodileWater = transform.Find("Crocodile/Water").GetComponent<ParticlePlayground.PlaygroundParticlesC>();
    flamingo1 = transform.Find("Flamingo 1").GetComponent<tk2dSpriteAnimator>();
    flamingo2 = transform.Find("Flamingo 2").GetComponent<tk2dSpriteAnimator>();
    flamingo3 = transform.Find("Flamingo 3").GetComponent<tk2dSpriteAnimator>();
    fountainAnimation = transform.Find("Fountain").GetComponent<tk2dSpriteAnimator>();
    fish = transform.Find("Fish").gameObject;
    fishSprite = fish.GetComponent<tk2dSprite>();
    fishWater = transform.Find("Fish Water").GetComponent<ParticlePlayground.PlaygroundParticlesC>();
    mill = transform.Find("Mill");
    turtle = transform.Find("Turtle").gameObject;
    turtleAnimation = transform.Find("Turtle").GetComponent<tk2dSpriteAnimator>();
    turtleShadow = transform.Find("Turtle - shadow").gameObject;
  }

  /// <summary>
  /// The step is per frame, not scaled by frame time: at the resting 1 the mill turns 1 degree each
  /// frame, and at the peak of 8 it turns 8. Subtracting from z turns it clockwise.
  /// </summary>
  void Update () {
    Vector3 euler = mill.rotation.eulerAngles;
      euler.z -= millSpeed;
    mill.rotation = Quaternion.Euler(euler);
  }

  public void CrocodileTap() {
    Debug.Log("Crocodile");
    // The same condition guards TurtleTap, and the crocodile plays the turtle's Hide clip at 0.2,
    // so the turtle cannot be started on its own while the crocodile scene runs.
    if (!crocodileHead.IsPlaying("Roar") && !turtleAnimation.IsPlaying("Hide")) {
      Vector3 offset = new Vector3(0, 1f); // Moving up and down
      // The rise takes 0.3 from 0, and the matching descent starts at 1.8, so the crocodile stays
      // up from 0.3 to 1.8 and is back in place by 2.1.
      crocodile.MoveBy(offset, 0.3f, 0);
      crocodile.MoveBy(-offset, 0.3f, 1.8f);
      crocodileBody.Play("Splash");
      crocodileHead.Play("Roar");
      // Emission is switched off at 0, on at 0.5, off at 0.9, on at 1.0, off at 1.3 and on again
      // at 1.4, giving three bursts; the last burst is left on.
      crocodileWater.emit = false;
      StartCoroutine(WaitThenCallback(0.2f, () => {
        AudioSource.PlayClipAtPoint(soundCrocodile, transform.position);
        turtleAnimation.Play("Hide");
      }));

      StartCoroutine(WaitThenCallback(0.5f, () => {
        crocodileWater.emit = true;
      }));

      StartCoroutine(WaitThenCallback(0.5f, () => {
        AudioSource.PlayClipAtPoint(soundCrocodileSplash1, transform.position);
      }));
      StartCoroutine(WaitThenCallback(0.9f, () => {
        crocodileWater.emit = false;
      }));
      StartCoroutine(WaitThenCallback(1.0f, () => {
        crocodileWater.emit = true;
      }));
      StartCoroutine(WaitThenCallback(1.3f, () => {
        crocodileWater.emit = false;
      }));
      StartCoroutine(WaitThenCallback(1.4f, () => {
        crocodileWater.emit = true;
      }));

      // Returning the head to Idle at 1.9 ends the Roar check, so a new tap is possible from then
      // on if the turtle is not hiding.
      StartCoroutine(WaitThenCallback(1.9f, () => {
        AudioSource.PlayClipAtPoint(soundCrocodileSplash2, transform.position);
        crocodileHead.Play("Idle");
      }));
    }
  }

  public void FlamingoTap() {
    Debug.Log("Flamingo");
    // All three flamingos sing and return to Idle together, so a tap is ignored if any one of them
    // is still singing.
    if (!flamingo1.IsPlaying("Sing") && !flamingo2.IsPlaying("Sing") && !flamingo3.IsPlaying("Sing")) {
      flamingo1.Play("Sing");
      flamingo2.Play("Sing");
      flamingo3.Play("Sing");
      StartCoroutine(WaitThenCallback(0.3f, () => {
        AudioSource.PlayClipAtPoint(soundFlamengo, transform.position);
      }));
      StartCoroutine(WaitThenCallback(3f, () => {
        flamingo1.Play("Idle");
        flamingo2.Play("Idle");
        flamingo3.Play("Idle");
      }));
    }
  }

  public void MillTap() {
    Debug.Log("Mill");
    if (!isMillAnimating) {
      // The sprite is chosen before nextFish advances, so the first tap shows fish_0.
      fishSprite.SetSprite("fish_" + nextFish);
      nextFish = (nextFish + 1) % 3; // Cycle through the same 3 fish
      isMillAnimating = true;

      // ValueTo reads millSpeed when called, so at rest it ramps from 1 to 8 over 1; each step is
      // sent by name to UpdateMillSpeed, which must stay public with a single float parameter.
      iTween.ValueTo(gameObject, iTween.Hash("from", millSpeed, "to", 8f, "time", 1f, "onupdate", "UpdateMillSpeed"));
      fountainAnimation.Play("Splash");
      // The fish targets are absolute positions: it leaps to y -0.5 at 0.2, bobs between -1 and
      // -0.5 every 0.2 until 2.5, then drops to -5.8 by 3.0.
      fish.MoveTo(new Vector3(-152.5f, -0.5f), 0.3f, 0.2f, iTween.EaseType.easeOutCubic);
      fish.MoveTo(new Vector3(-152.5f, -1f), 0.2f, 0.5f, iTween.EaseType.easeInCubic);
      fish.MoveTo(new Vector3(-152.5f, -0.5f), 0.2f, 0.7f, iTween.EaseType.easeOutCubic);
      fish.MoveTo(new Vector3(-152.5f, -1f), 0.2f, 0.9f, iTween.EaseType.easeInCubic);
      fish.MoveTo(new Vector3(-152.5f, -0.5f), 0.2f, 1.1f, iTween.EaseType.easeOutCubic);
      fish.MoveTo(new Vector3(-152.5f, -1f), 0.2f, 1.3f, iTween.EaseType.easeInCubic);
      fish.MoveTo(new Vector3(-152.5f, -0.5f), 0.2f, 1.5f, iTween.EaseType.easeOutCubic);
      fish.MoveTo(new Vector3(-152.5f, -1f), 0.2f, 1.7f, iTween.EaseType.easeInCubic);
      fish.MoveTo(new Vector3(-152.5f, -0.5f), 0.2f, 1.9f, iTween.EaseType.easeOutCubic);
      fish.MoveTo(new Vector3(-152.5f, -1f), 0.2f, 2.1f, iTween.EaseType.easeInCubic);
      fish.MoveTo(new Vector3(-152.5f, -0.5f), 0.2f, 2.3f, iTween.EaseType.easeOutCubic);
      fish.MoveTo(new Vector3(-152.5f, -5.8f), 0.5f, 2.5f, iTween.EaseType.easeInCubic);
      AudioSource.PlayClipAtPoint(soundFountain, transform.position);
      // The fish is hidden outside the jump: its renderer is switched on at 0.3 and off again at
      // 3.1, after the drop ends.
      StartCoroutine(WaitThenCallback(0.3f, () => {
        fish.GetComponent<MeshRenderer>().enabled = true;
      }));
      StartCoroutine(WaitThenCallback(2.9f, () => {
        fishWater.emit = true;
      }));
      StartCoroutine(WaitThenCallback(3.1f, () => {
        fish.GetComponent<MeshRenderer>().enabled = false;
      }));
      // At 3.0 the mill ramps from its current speed back to 1 over 2, and at 5.0, as the ramp
      // ends, the splash stops and the lock clears. These callbacks all start at the tap, so their
      // order in the code does not set their order in time.
      StartCoroutine(WaitThenCallback(3.0f, () => {
        iTween.ValueTo(gameObject, iTween.Hash("from", millSpeed, "to", 1f, "time", 2f, "onupdate", "UpdateMillSpeed"));
        StartCoroutine(WaitThenCallback(2f, () => {
          fishWater.emit = false;
          isMillAnimating = false;
        }));
      }));
    }
  }

  /// <summary>
  /// Target of the iTween "onupdate" messages from MillTap; it only stores the value, and Update
  /// applies it on the next frame.
  /// </summary>
  public void UpdateMillSpeed(float speed) {
    this.millSpeed = speed;
  }

  public void TurtleTap() {
    Debug.Log("Turtle");
    if (!crocodileHead.IsPlaying("Roar") && !turtleAnimation.IsPlaying("Hide")) {
      turtleAnimation.Play("Hide");
      // The rotation is saved before any tween, so the wobble below can be undone exactly.
      Quaternion originalRotation = turtle.transform.rotation;

      Vector3 turtleOffset = new Vector3(0, 1f);

      turtle.MoveBy(turtleOffset, 0.3f, 0f, iTween.EaseType.easeInBack); // Moving up and down
      turtle.MoveBy(-turtleOffset, 0.3f, 0.4f, iTween.EaseType.easeOutBounce);
      // The shadow shrinks to 0.4 as the turtle rises, grows to 0.7 as it lands, and is restored
      // to full size from 3.2 to 3.4, just before Idle at 3.5.
      turtleShadow.ScaleTo(new Vector3(0.4f, 0.4f, 1f), 0.3f, 0, iTween.EaseType.easeInBack);
      turtleShadow.ScaleTo(new Vector3(0.7f, 0.7f, 1f), 0.3f, 0.4f, iTween.EaseType.easeOutBounce);
      turtleShadow.ScaleTo(new Vector3(1f, 1f, 1f), 0.2f, 3.2f, iTween.EaseType.linear);
      StartCoroutine(WaitThenCallback(0.2f, () => {
        AudioSource.PlayClipAtPoint(soundTurtle, transform.position);
      }));

      // A looping rotation wobble runs from 0.7 to 1.1. The jump tweens have ended by 0.7, so
      // iTween.Stop, which stops every tween on the turtle, only halts the wobble, and the saved
      // rotation then undoes its tilt.
      StartCoroutine(WaitThenCallback(0.7f, () => {
        turtle.RotateBy(new Vector3(0, 0, 2.5f/90.0f), 0.1f, 0, iTween.EaseType.linear, iTween.LoopType.loop);
        StartCoroutine(WaitThenCallback(0.4f, () => {
          iTween.Stop(turtle);
          turtle.transform.rotation = originalRotation;
        }));
      }));

      StartCoroutine(WaitThenCallback(3.5f, () => {
        turtleAnimation.Play("Idle");
      }));
    }
  }
}
