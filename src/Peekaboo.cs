using UnityEngine;

/// <summary>
/// Runs three peek-a-boo reactions behind sheets: each ...Tap opens a sheet, plays an animal's clip
/// and sounds, then closes the sheet, with later steps scheduled through nested WaitThenCallback
/// calls whose delays count from when the enclosing callback runs. Each reaction has its own busy
/// flag, set on entry and cleared by its innermost callback, so the three sheets can run at the
/// same time but none restarts mid-scene. The left sheet alternates between a zebra and an antelope
/// on successive taps. Start must run before any tap, since it caches the children by name.
/// </summary>
public class Peekaboo : Train {
  public AudioClip soundAntelope;
  public AudioClip soundGorilla;
  public AudioClip soundGorillaBeating;
  public AudioClip soundRhino;
  public AudioClip soundRhinoBang;
  public AudioClip soundSheetGorillaClose;
  public AudioClip soundSheetGorillaOpen;
  public AudioClip soundSheetRhinoClose;
  public AudioClip soundSheetRhinoOpen;
  public AudioClip soundSheetZebraClose;
  public AudioClip soundSheetZebraOpen;
  public AudioClip soundZebra;

  /// <summary>
  /// Busy flags, one per sheet; each is cleared only by the last nested callback of its reaction.
  /// </summary>
  bool isZebraAntelopeAnimating;
  bool isGorillaAnimating;
  bool isRhinoAnimating;

  /// <summary>
  /// Chooses the animal behind the left sheet; it is flipped in the 0.4 callback, so the next tap
  /// shows the other one.
  /// </summary>
  bool shouldAnimateZebra = true;

  /// <summary>
  /// Sheet 2 is driven in two ways: an Animator with an "Open" bool for its movement and a sprite
  /// animator for its frames; Sheet 3 uses only the Animator and Sheet 1 only sprite clips.
  /// </summary>
  Animator sheetCenterPositionAnimation;
  Animator sheetLeftAnimation;

  GameObject antelope;
  GameObject zebra;

  tk2dSpriteAnimator antelopeAnimation;
  tk2dSpriteAnimator gorillaAnimation;
  tk2dSpriteAnimator rhinoAnimation;
  tk2dSpriteAnimator sheetCenterSpriteAnimation;
  tk2dSpriteAnimator sheetRightAnimation;
  tk2dSpriteAnimator zebraAnimation;

  void Start() {
    antelope = transform.Find("Antelope").gameObject;
    antelopeAnimation = transform.Find("Antelope").GetComponent<tk2dSpriteAnimator>();
    gorillaAnimation = transform.Find("Gorilla").GetComponent<tk2dSpriteAnimator>();
    rhinoAnimation = transform.Find("Rhino").GetComponent<tk2dSpriteAnimator>();
    sheetCenterPositionAnimation = transform.Find("Sheet 2").GetComponent<Animator>();
    sheetCenterSpriteAnimation = transform.Find("Sheet 2").GetComponent<tk2dSpriteAnimator>();
    sheetLeftAnimation = transform.Find("Sheet 3").GetComponent<Animator>();
    sheetRightAnimation = transform.Find("Sheet 1").GetComponent<tk2dSpriteAnimator>();
    zebra = transform.Find("Zebra").gameObject;
    zebraAnimation = transform.Find("Zebra").GetComponent<tk2dSpriteAnimator>();
  }

  public void SheetLeftTap() {
    Debug.Log("Sheet Left");
    if (!isZebraAntelopeAnimating) {
      isZebraAntelopeAnimating = true;
      // The matching animal is made active before the sheet opens, so the other one is never
      // visible behind it.
      if (shouldAnimateZebra) {
        antelope.SetActive(false);
        zebra.SetActive(true);
      } else {
        antelope.SetActive(true);
        zebra.SetActive(false);
      }
      sheetLeftAnimation.SetBool("Open", true);
      AudioSource.PlayClipAtPoint(soundSheetZebraOpen, transform.position);
      // Zebra timeline from the tap: opens at 0, laughs at 0.4, sound at 0.7, closes at 2.2,
      // unlocks at 2.6. Antelope: snarls with sound at 0.4, closes at 1.8, unlocks at 2.2.
      StartCoroutine(WaitThenCallback(0.4f, () => {
        if (shouldAnimateZebra) {
          shouldAnimateZebra = false;
          zebraAnimation.Play("Laugh");
          StartCoroutine(WaitThenCallback(0.3f, () => {
            AudioSource.PlayClipAtPoint(soundZebra, transform.position);
          }));
          StartCoroutine(WaitThenCallback(1.8f, () => {
            sheetLeftAnimation.SetBool("Open", false);
            AudioSource.PlayClipAtPoint(soundSheetZebraClose, transform.position);
            // The extra 0.4 after setting Open to false gives the closing sheet time to finish
            // before another tap can open it.
            StartCoroutine(WaitThenCallback(0.4f, () => {
              isZebraAntelopeAnimating = false;
            }));
          }));
        } else {
          shouldAnimateZebra = true;
          antelopeAnimation.Play("Snarl");
          AudioSource.PlayClipAtPoint(soundAntelope, transform.position);
          StartCoroutine(WaitThenCallback(1.4f, () => {
            sheetLeftAnimation.SetBool("Open", false);
            AudioSource.PlayClipAtPoint(soundSheetZebraClose, transform.position);
            StartCoroutine(WaitThenCallback(0.4f, () => {
              isZebraAntelopeAnimating = false;
            }));
          }));
        }
      }));
    }
  }

  public void SheetCenterTap() {
    Debug.Log("Sheet Center");
    if (!isRhinoAnimating) {
      isRhinoAnimating = true;
      // Sprite clip and Animator bool are both switched so the frames and the movement of Sheet 2
      // open together, and they are closed together in the 2.3 callback below.
      sheetCenterSpriteAnimation.Play("Open");
      sheetCenterPositionAnimation.SetBool("Open", true);
      AudioSource.PlayClipAtPoint(soundSheetRhinoOpen, transform.position);
      // Rhino timeline from the tap: opens at 0, Bang at 0.4, rhino sound at 0.8, bang sound at
      // 1.1, closes at 2.7, close sound at 2.9 and again at 3.1, unlocks at 3.2.
      StartCoroutine(WaitThenCallback(0.4f, () => {
        rhinoAnimation.Play("Bang");
        StartCoroutine(WaitThenCallback(0.4f, () => {
          AudioSource.PlayClipAtPoint(soundRhino, transform.position);
        }));
        StartCoroutine(WaitThenCallback(0.7f, () => {
          AudioSource.PlayClipAtPoint(soundRhinoBang, transform.position);
        }));
        StartCoroutine(WaitThenCallback(2.3f, () => {
          sheetCenterSpriteAnimation.Play("Close");
          sheetCenterPositionAnimation.SetBool("Open", false);
          StartCoroutine(WaitThenCallback(0.2f, () => {
            AudioSource.PlayClipAtPoint(soundSheetRhinoClose, transform.position);
          }));
          StartCoroutine(WaitThenCallback(0.4f, () => {
            AudioSource.PlayClipAtPoint(soundSheetRhinoClose, transform.position);
          }));
          StartCoroutine(WaitThenCallback(0.5f, () => {
            isRhinoAnimating = false;
          }));
        }));
      }));
    }
  }

  public void SheetRightTap() {
    Debug.Log("Sheet Right");
    if(!isGorillaAnimating) {
      isGorillaAnimating = true;
      // Gorilla timeline from the tap: opens at 0, Beat at 0.8, voice at 1.1, beating at 1.3,
      // closes at 3.4, unlocks at 4.2.
      sheetRightAnimation.Play("Open");
      AudioSource.PlayClipAtPoint(soundSheetGorillaOpen, transform.position);
      StartCoroutine(WaitThenCallback(0.8f, () => {
        gorillaAnimation.Play("Beat");
        StartCoroutine(WaitThenCallback(0.3f, () => {
          AudioSource.PlayClipAtPoint(soundGorilla, transform.position);
        }));
        StartCoroutine(WaitThenCallback(0.5f, () => {
          AudioSource.PlayClipAtPoint(soundGorillaBeating, transform.position);
        }));
        StartCoroutine(WaitThenCallback(2.6f, () => {
          sheetRightAnimation.Play("Close");
          AudioSource.PlayClipAtPoint(soundSheetGorillaClose, transform.position);
          // The 0.8 wait after Close keeps the lock on until the sheet has had as long to close as
          // it had to open.
          StartCoroutine(WaitThenCallback(0.8f, () => {
            isGorillaAnimating = false;
          }));
        }));
      }));
    }
  }
}
