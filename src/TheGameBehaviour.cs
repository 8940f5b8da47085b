/*
 * Drives the main train scene. FixedUpdate spins every wheel and gear, scrolls three parallax
 * layers that wrap around, and turns swipes into camera moves between wagons 0 and 6. Taps can
 * change the scene speed for a while, cycle the sky through three positions and back, or mute the
 * music. The sky position also picks the mute icon variant. Flags such as isTrainChanging,
 * isSkyChanging and isSceneSpeedChanged block new moves until the WaitThenCallback coroutine that
 * clears them runs. Speed changes are tweened with iTween, which calls the Update* setters by
 * name.
 */
using ParticlePlayground;
using UnityEngine;

public class TheGameBehaviour : GameBehaviour {
  public AudioClip soundBrakes;
  public PlaygroundParticlesC chimneyParticles;

  /// <summary>
  /// isPurchased is read once in Start, so a purchase made during the scene is not seen until the
  /// scene reloads.
  /// </summary>
  bool isMusicOn = true,
       isPurchased;
  bool isSceneSpeedChanged,
       isSkyChanging,
       isTrainChanging;
  /// <summary>
  /// trainPosition runs from 0 to maxTrainPosition. skyPosition cycles 0, 1, 2, 3 and is reset to 0
  /// after the third step.
  /// </summary>
  int maxTrainPosition = 6,
      skyPosition,
      trainPosition;
  float gearSpeed = 3.4f,
        gearBigSpeed = 1.8f;
  /// <summary>
  /// parallaxLimit is the wrap width. All three speeds are negative, so the layers scroll toward
  /// negative x.
  /// </summary>
  float parallaxCountrySpeed,
        parallaxForegroundSpeed,
        parallaxMountainsSpeed,
        parallaxLimit = -307.2f;
  float wagonWidth = 40;
  float wheelSpeed = 2.0f,
        wheelBigSpeed = 1.6f,
        fastSpeed = 3.0f;
  GameObject cameraObject,
             lockedScreen,
             sky;
  /// <summary>
  /// Start replaces all four arrays with tag search results, so these preset lengths are never
  /// used.
  /// </summary>
  GameObject[] wheels = new GameObject[26],
               wheelsBig = new GameObject[2],
               gears = new GameObject[4],
               gearsBig = new GameObject[3];
  Transform parallaxCountry,
            parallaxForeground,
            parallaxMountains;
  tk2dSprite muteButton;
  AudioSource music;

  private void Start() {
    isPurchased = IAPStorage.IsPurchased();
    cameraObject = transform.Find("Camera").gameObject;
    lockedScreen = transform.Find("Camera/1. Locked screen").gameObject;
    sky = transform.Find("Camera/0. Sky/Sky").gameObject;

    // Each layer covers one wrap width in a different number of units: 90, 60 or 240. For example,
    // with targetFrameRate 60 the country layer moves -307.2/90/60 ≈ -0.0569 per FixedUpdate.
    parallaxCountrySpeed = parallaxLimit / 90 / Application.targetFrameRate;
    parallaxForegroundSpeed = parallaxLimit / 60 / Application.targetFrameRate;
    parallaxMountainsSpeed = parallaxLimit / 240 / Application.targetFrameRate;

    gears = GameObject.FindGameObjectsWithTag("Gear Small");
    gearsBig = GameObject.FindGameObjectsWithTag("Gear Big");
    muteButton = transform.Find("Camera/Mute Button").GetComponent<tk2dSprite>();
    parallaxCountry = transform.Find("Parallax/Country");
    parallaxForeground = transform.Find("Parallax/Foreground");
    parallaxMountains = transform.Find("Parallax/Mountains");
    music = cameraObject.GetComponent<AudioSource>();
    wheels = GameObject.FindGameObjectsWithTag("Wheel");
    wheelsBig = GameObject.FindGameObjectsWithTag("Wheel Big");
  }

  private void FixedUpdate() {
    // Every wheel gets the first wheel's angle minus wheelSpeed, so all of them turn in step. Each
    // tag must match at least one object, or the [0] index throws.
    Vector3 rotation = wheels[0].transform.rotation.eulerAngles;

    rotation.z -= wheelSpeed;

    foreach (GameObject wheel in wheels) {
      wheel.transform.rotation = Quaternion.Euler(rotation);
    }

    rotation = wheelsBig[0].transform.rotation.eulerAngles;
    rotation.z -= wheelBigSpeed;

    foreach (GameObject wheelBig in wheelsBig) {
      wheelBig.transform.rotation = Quaternion.Euler(rotation);
    }

    rotation = gears[0].transform.rotation.eulerAngles;
    rotation.z -= gearSpeed;

    foreach (GameObject gear in gears) {
      gear.transform.rotation = Quaternion.Euler(rotation);
    }

    rotation = gearsBig[0].transform.rotation.eulerAngles;
    // The big gears use += so they turn the opposite way from the small gears.
    rotation.z += gearBigSpeed;

    foreach (GameObject gear in gearsBig) {
      gear.transform.rotation = Quaternion.Euler(rotation);
    }

    // C# % keeps the sign of the dividend, so x stays in (-307.2, 0]. For example, -307.25 %
    // -307.2 = -0.05, a seamless jump back near 0.
    parallaxCountry.position = new Vector3((parallaxCountry.position.x + parallaxCountrySpeed) % parallaxLimit, parallaxCountry.position.y);
    parallaxForeground.position = new Vector3((parallaxForeground.position.x + parallaxForegroundSpeed) % parallaxLimit, parallaxForeground.position.y);
    parallaxMountains.position = new Vector3((parallaxMountains.position.x + parallaxMountainsSpeed) % parallaxLimit, parallaxMountains.position.y);

    // A left swipe goes to the previous wagon and a right swipe to the next. Both are ignored
    // during any camera or sky transition.
    if (SwipeManager.swipeDirection == Swipe.Left) {
      MoveToPrevWagon();
    } else if (SwipeManager.swipeDirection == Swipe.Right) {
      MoveToNextWagon();
    }
  }

  /// <summary>
  /// The particles are switched on and then off after 10 s even if changeSceneSpeed ignores the
  /// call because a change is already running.
  /// </summary>
  public void ChimneyTap() {
    changeSceneSpeed(fastSpeed, 9, 1, 2);
    chimneyParticles.emit = true;
    StartCoroutine(WaitThenCallback(10, () => {
      chimneyParticles.emit = false;
    }));
  }

  /// <summary>
  /// A ratio of 0 brings every speed to zero, so the train stops for 5 s and the brake sound plays.
  /// </summary>
  public void WheelsTap() {
    changeSceneSpeed(0, 5, 1, 2);
  }

  public void SkyTap() {
    // Sky and wagon moves exclude each other because both set the sky's x from trainPosition.
    if (!isSkyChanging && !isTrainChanging) {
      isSkyChanging = true;
      skyPosition++;

      // x follows the camera's current wagon and y steps down 38.4 per position. For example, the
      // third tap with trainPosition 2 targets (-80, -115.2).
      sky.MoveTo(new Vector3(-trainPosition * wagonWidth, skyPosition * -38.4f), 2.5f, 0, iTween.EaseType.linear);

      // At sky positions 2 and 3 the mute icon switches between the white and normal variants,
      // keeping the current on/off state.
      if (skyPosition == 2) {
        if (isMusicOn) {
          muteButton.SetSprite("mute_off_white");
        } else {
          muteButton.SetSprite("mute_on_white");
        }
      }

      if (skyPosition == 3) {
        if (isMusicOn) {
          muteButton.SetSprite("mute_off");
        } else {
          muteButton.SetSprite("mute_on");
        }
      }

      // The 2.6 s delay is longer than the 2.5 passed to MoveTo. After the third step, the sky
      // snaps back to y 0 before the guard is released.
      StartCoroutine(WaitThenCallback(2.6f, () => {
        if (skyPosition == 3) {
          skyPosition = 0;
          sky.transform.position = new Vector3(-trainPosition * wagonWidth, 0, 0);
        }

        isSkyChanging = false;
      }));
    }
  }

  /// <summary>
  /// The icon follows the same white-at-position-2 rule as SkyTap. The volume is 0.6 when on and 0
  /// when off.
  /// </summary>
  public void ToggleMusic() {
    if (isMusicOn) {
      if (skyPosition == 2) {
        muteButton.SetSprite("mute_on_white");
      } else {
        muteButton.SetSprite("mute_on");
      }

      music.volume = 0;
    } else {
      if (skyPosition == 2) {
        muteButton.SetSprite("mute_off_white");
      } else {
        muteButton.SetSprite("mute_off");
      }

      music.volume = 0.6f;
    }

    isMusicOn = !isMusicOn;
  }

  void MoveToNextWagon() {
    // A move is refused at the last wagon (6) or while any transition is running.
    if (trainPosition >= maxTrainPosition || isTrainChanging || isSkyChanging) {
      return;
    }

    trainPosition++;
    isTrainChanging = true;

    cameraObject.MoveTo(new Vector3(-trainPosition * wagonWidth, 0, -10), 1, 0, iTween.EaseType.easeInOutCubic);

    // The 1.2 s busy window is longer than the value 1 passed to the camera move.
    StartCoroutine(WaitThenCallback(1.2f, () => {
      isTrainChanging = false;
    }));

    // Arriving at wagon 2 without a purchase drops the locked screen by 38. MoveToPrevWagon raises
    // it by the same 38 when returning to wagon 1, so the pair stays balanced.
    if (trainPosition == 2 && !isPurchased) {
      lockedScreen.MoveBy(new Vector3(0, -38), 1, 1f, iTween.EaseType.easeOutBounce);
    }
  }

  void MoveToPrevWagon() {
    if (trainPosition <= 0 || isTrainChanging || isSkyChanging) {
      return;
    }

    trainPosition--;
    isTrainChanging = true;

    // When leaving a locked wagon 2, the camera move gets a 0.5 third argument while the lock
    // screen rises first. The busy time grows to 1.7 s to match.
    if (trainPosition == 1 && !isPurchased) {
      lockedScreen.MoveBy(new Vector3(0, 38), 0.5f, 0f, iTween.EaseType.linear);
      cameraObject.MoveTo(new Vector3(-trainPosition * wagonWidth, 0, -10), 1, 0.5f, iTween.EaseType.easeInOutCubic);
      StartCoroutine(WaitThenCallback(1.7f, () => {
        isTrainChanging = false;
      }));
    } else {
      cameraObject.MoveTo(new Vector3(-trainPosition * wagonWidth, 0, -10), 1, 0, iTween.EaseType.easeInOutCubic);
      StartCoroutine(WaitThenCallback(1.2f, () => {
        isTrainChanging = false;
      }));
    }
  }

  /// <summary>
  /// Tweens all seven speeds to speedRatio times their current values over durationIn. At
  /// `duration` after the call it tweens them back over durationOut, and the guard clears
  /// durationOut after that. For example, a chimney tap takes gearSpeed from 3.4 to 10.2 in 1 s,
  /// starts easing back at 9 s, and allows another change at 11 s.
  /// </summary>
  void changeSceneSpeed(float speedRatio, float duration, float durationIn, float durationOut) {
    if (!isSceneSpeedChanged) {
      isSceneSpeedChanged = true;

      if (speedRatio == 0) {
        AudioSource.PlayClipAtPoint(soundBrakes, transform.position);
      }

      // The targets for the restore step are captured before any tween starts. The restore tweens
      // then start from whatever the values are when they begin.
      float oldGearSpeed = gearSpeed,
            oldGearBigSpeed = gearBigSpeed,
            oldWheelSpeed = wheelSpeed,
            oldWheelBigSpeed = wheelBigSpeed,
            oldParallaxCountrySpeed = parallaxCountrySpeed,
            oldParallaxForegroundSpeed = parallaxForegroundSpeed,
            oldParallaxMountainsSpeed = parallaxMountainsSpeed;

      // iTween calls each "onupdate" method by name on this GameObject, so renaming an Update*
      // setter silently breaks its tween.
      iTween.ValueTo(gameObject, iTween.Hash("from", gearSpeed, "to", gearSpeed * speedRatio, "time", durationIn, "onupdate", "UpdateGearSpeed"));
      iTween.ValueTo(gameObject, iTween.Hash("from", gearBigSpeed, "to", gearBigSpeed * speedRatio, "time", durationIn, "onupdate", "UpdateGearBigSpeed"));
      iTween.ValueTo(gameObject, iTween.Hash("from", wheelSpeed, "to", wheelSpeed * speedRatio, "time", durationIn, "onupdate", "UpdateWheelSpeed"));
      iTween.ValueTo(gameObject, iTween.Hash("from", wheelBigSpeed, "to", wheelBigSpeed * speedRatio, "time", durationIn, "onupdate", "UpdateWheelBigSpeed"));
      iTween.ValueTo(gameObject, iTween.Hash("from", parallaxCountrySpeed, "to", parallaxCountrySpeed * speedRatio, "time", durationIn, "onupdate", "UpdateParallaxCountrySpeed"));
      iTween.ValueTo(gameObject, iTween.Hash("from", parallaxForegroundSpeed, "to", parallaxForegroundSpeed * speedRatio, "time", durationIn, "onupdate", "UpdateParallaxForegroundSpeed"));
      iTween.ValueTo(gameObject, iTween.Hash("from", parallaxMountainsSpeed, "to", parallaxMountainsSpeed * speedRatio, "time", durationIn, "onupdate", "UpdateParallaxMountainsSpeed"));

      StartCoroutine(WaitThenCallback(duration, () => {
        iTween.ValueTo(gameObject, iTween.Hash("from", gearSpeed, "to", oldGearSpeed, "time", durationOut, "onupdate", "UpdateGearSpeed"));
        iTween.ValueTo(gameObject, iTween.Hash("from", gearBigSpeed, "to", oldGearBigSpeed, "time", durationOut, "onupdate", "UpdateGearBigSpeed"));
        iTween.ValueTo(gameObject, iTween.Hash("from", wheelSpeed, "to", oldWheelSpeed, "time", durationOut, "onupdate", "UpdateWheelSpeed"));
        iTween.ValueTo(gameObject, iTween.Hash("from", wheelBigSpeed, "to", oldWheelBigSpeed, "time", durationOut, "onupdate", "UpdateWheelBigSpeed"));
        iTween.ValueTo(gameObject, iTween.Hash("from", parallaxCountrySpeed, "to", oldParallaxCountrySpeed, "time", durationOut, "onupdate", "UpdateParallaxCountrySpeed"));
        iTween.ValueTo(gameObject, iTween.Hash("from", parallaxForegroundSpeed, "to", oldParallaxForegroundSpeed, "time", durationOut, "onupdate", "UpdateParallaxForegroundSpeed"));
        iTween.ValueTo(gameObject, iTween.Hash("from", parallaxMountainsSpeed, "to", oldParallaxMountainsSpeed, "time", durationOut, "onupdate", "UpdateParallaxMountainsSpeed"));

        StartCoroutine(WaitThenCallback(durationOut, () => {
          isSceneSpeedChanged = false;
        }));
      }));
    }
  }

  /// <summary>
  /// Each setter only stores the tweened value; FixedUpdate reads it on its next step.
  /// </summary>
  void UpdateGearSpeed(float speed) {
    gearSpeed = speed;
  }

  void UpdateGearBigSpeed(float speed) {
    gearBigSpeed = speed;
  }

  void UpdateWheelSpeed(float speed) {
    wheelSpeed = speed;
  }

  void UpdateWheelBigSpeed(float speed) {
    wheelBigSpeed = speed;
  }

  void UpdateParallaxCountrySpeed(float speed) {
    parallaxCountrySpeed = speed;
  }

  void UpdateParallaxForegroundSpeed(float speed) {
    parallaxForegroundSpeed = speed;
  }

  void UpdateParallaxMountainsSpeed(float speed) {
    parallaxMountainsSpeed = speed;
  }
}
