/*
 * Drives the tap reactions of the desert car. Start caches child objects, animators, the tongue
 * position and every leaf position, so it must run before any tap method is called. Each tap
 * method checks its own busy flag and sets it, then starts sprite clips, Animator bools, tweens
 * and one-shot sounds, and queues later steps through WaitThenCallback. The last queued step
 * clears the flag, so taps during a run are ignored. The left Waze cycles through three different
 * routines on successive accepted taps.
 */
using UnityEngine;

public class Desert : Train
{

	public AudioClip soundBallon1;			// Ballon1 burst sound
	public AudioClip soundBallon2;			// Ballon2 burst sound
	public AudioClip soundBees;				// Bees sting sound
	public AudioClip soundCobra;			// Cobra sound
	public AudioClip soundGiraffe;			// Giraffe sound
	public AudioClip soundOstrich;			// Ostrich sound
	public AudioClip soundSand;				// Sand sound
	public AudioClip soundSandReverse;		// Reverse sand sound
	public AudioClip soundWaze;				// Left Waze sound
	public AudioClip soundWazeClose;		// Right Waze close sound
	public AudioClip soundWazeOpen;			// Right Waze open sound

	bool isCobraAnimating = false;			// Cobra animation flag
	bool isGiraffeAnimating = false;		// Giraffe animation flag
	bool isOstrichAnimating = false;		// Ostrich animation flag
	bool isWazeAnimating = false;			// Left Waze animating flag

	/// <summary>
	/// Selects the left Waze routine: 0 is bees, 1 is balloons and any other value is the pull
	/// toggle; WazeLeftTap advances it modulo 3.
	/// </summary>
	int wazeLeftObject = 0;					// Left Waze object number
	/// <summary>
	/// Shared by Start and the giraffe's restore callback to walk leavesPositions in the same order
	/// as leaves.
	/// </summary>
	int index;								// A counter

	GameObject balloon1;					// Balloon1
	GameObject balloon2;					// Balloon2
	GameObject balloon3;					// Balloon3
	GameObject bees;						// Bees
	GameObject[] leaves = new GameObject[10];	// Leaves array
	GameObject tongue;						// Giraffe's tongue
	GameObject wazeLeft;					// Left Waze

	Animator cobraPositionAnimation;		// Cobra's position animator
	Animator ostrichHeadPositionAnimation;	// Ostrich's head position animator
	Animator wazeRightAnimation;			// Right Waze animator

	tk2dSpriteAnimator balloon1Animation;		// Balloon1 animator
	tk2dSpriteAnimator balloon2Animation;		// Balloon2 animator
	tk2dSpriteAnimator balloon3Animation;		// Balloon3 animator
	tk2dSpriteAnimator cobraSpriteAnimation;	// Cobra's sprite animator
	tk2dSpriteAnimator giraffeAnimation;		// Giraffe animator
	tk2dSpriteAnimator ostrichBodyAnimation;	// Ostrich's body animator
	tk2dSpriteAnimator ostrichHeadSpriteAnimation;	// Ostrich's head animator

	Vector3 tongueDefaultPosition;					// Giraffe's default tongue position
	/// <summary>
	/// Holds ten slots, so at most ten objects may carry the Leaf tag or Start indexes past the
	/// end.
	/// </summary>
	Vector3[] leavesPositions = new Vector3[10];	// Leaves default position array

	void Start () {
		// Set up references

		balloon1 = transform.Find("Waze/Balloon 1").gameObject;
		balloon1Animation = transform.Find("Waze/Balloon 1").GetComponent<tk2dSpriteAnimator>();
		balloon2 = transform.Find("Waze/Balloon 2").gameObject;
		balloon2Animation = transform.Find("Waze/Balloon 2").GetComponent<tk2dSpriteAnimator>(); 
		balloon3 = transform.Find("Waze/Balloon 3").gameObject;
		balloon3Animation = transform.Find("Waze/Balloon 3").GetComponent<tk2dSpriteAnimator>();
		bees = transform.Find("Waze/Bees").gameObject;

		cobraSpriteAnimation = transform.Find("Cobra/Cobra").GetComponent<tk2dSpriteAnimator>();
		cobraPositionAnimation = transform.Find("Cobra/Cobra").GetComponent<Animator>();

		giraffeAnimation = transform.Find("Giraffe/Head").GetComponent<tk2dSpriteAnimator>();

		ostrichBodyAnimation = transform.Find("Ostrich/Body").GetComponent<tk2dSpriteAnimator>();
		ostrichHeadPositionAnimation = transform.Find("Ostrich/Head").GetComponent<Animator>();
		ostrichHeadSpriteAnimation = transform.Find("Ostrich/Head").GetComponent<tk2dSpriteAnimator>();

		tongue = transform.Find("Giraffe/Tongue").gameObject;
		tongueDefaultPosition = tongue.transform.position;

		wazeLeft = transform.Find("Waze/Waze - top").gameObject;
		wazeRightAnimation = transform.Find("Cobra/Waze - top").GetComponent<Animator>();

		// Leaves

		leaves = GameObject.FindGameObjectsWithTag("Leaf");
		index = 0;

		foreach (GameObject leaf in leaves) {
			// Stores positions in the same order as leaves so the giraffe callback can put each
			// leaf back where it began.
			leavesPositions[index++] = leaf.transform.position;
		}
	}

	// A Giraffe has been tapped

	public void GiraffeTap () {
		Debug.Log("Giraffe");
		if (!isGiraffeAnimating) {
			isGiraffeAnimating = true;

			giraffeAnimation.Play("Eat");
			// The two tongue offsets cancel, (2.3, -1.8) then (-2.3, 1.8), so the tongue ends
			// where it started; the 3s callback also resets it exactly.
			tongue.MoveBy(new Vector3(2.3f, -1.8f), 0.2f, 0.2f, EaseType.linear);
			tongue.MoveBy(new Vector3(-2.3f, 1.8f), 0.3f, 0.5f, EaseType.linear);

			foreach (GameObject leaf in leaves) {
				// Every leaf is sent to the tongue's starting position, which Start recorded.
				leaf.MoveTo(tongueDefaultPosition, 0.3f, 0.5f, EaseType.linear);
			}
			// Timeline from the tap: leaves vanish at 0.8s, return to their stored spots and scale
			// back up at 2.5s, and at 3s the head goes idle and the flag clears.
			StartCoroutine(WaitThenCallback(0.8f, () => {
				foreach (GameObject leaf in leaves) {		// Hide leaves when they reach there target
					leaf.transform.localScale = new Vector3(0, 0, 1);
				}
			}));
			StartCoroutine(WaitThenCallback(2.5f, () => {
				index = 0;
				foreach (GameObject leaf in leaves) {
					leaf.transform.position = leavesPositions[index++];
					leaf.ScaleTo(new Vector3(1, 1, 1), 0.5f, 0, EaseType.linear);
				}
			}));
			StartCoroutine(WaitThenCallback(3f, () => {
				giraffeAnimation.Play("Idle");
				tongue.transform.position = tongueDefaultPosition;
				isGiraffeAnimating = false;
			}));
		}
	}

	// An Ostrich has been tapped

	public void OstrichTap () {
		Debug.Log("Ostrich");
		if (!isOstrichAnimating) {
			isOstrichAnimating = true;

			ostrichHeadSpriteAnimation.Play("Clap");
			AudioSource.PlayClipAtPoint(soundOstrich, transform.position);

			// Later steps are nested inside this 1s callback, so their delays add to it: sand at
			// 1.3s, reverse sand at 4.2s, head back up at 4.3s and the flag cleared at 4.7s after
			// the tap.
			StartCoroutine(WaitThenCallback(1, () => {
				ostrichBodyAnimation.Play("Hide");
				ostrichHeadPositionAnimation.SetBool("Down", true);
				StartCoroutine(WaitThenCallback(0.3f, () => {
					AudioSource.PlayClipAtPoint(soundSand, transform.position);
				}));
				StartCoroutine(WaitThenCallback(3.2f, () => {
					AudioSource.PlayClipAtPoint(soundSandReverse, transform.position);
				}));
				StartCoroutine(WaitThenCallback(3.3f, () => {
					ostrichHeadPositionAnimation.SetBool("Down", false);
			}));
				StartCoroutine(WaitThenCallback(3.7f, () => {
					isOstrichAnimating = false;
				}));
			}));
		}
	}

	// Left Waze has been tapped

	public void WazeLeftTap () {
		Debug.Log("Waze Left");
		if (!isWazeAnimating) {
			isWazeAnimating = true;
			switch (wazeLeftObject) {
				case 0: 	// Bees
					wazeLeft.RotateTo(new Vector3(0, 0, 110), 0.5f, 0, EaseType.linear);
					// The bees' offsets of +9.4 and -9.4 cancel, returning them to their start for
					// the next bees run.
					bees.MoveBy(new Vector3(0, 9.4f), 2f, 0.3f, EaseType.linear);
					bees.MoveBy(new Vector3(0, -9.4f), 0, 2.4f);
					wazeLeft.RotateTo(new Vector3(0, 0, 0), 0.5f, 2.5f, EaseType.linear);
					StartCoroutine(WaitThenCallback(0.3f, () => {
						AudioSource.PlayClipAtPoint(soundBees, transform.position);
					}));
					StartCoroutine(WaitThenCallback(3f, () => {
						isWazeAnimating = false;
					}));
					break;
				case 1: 	// Balloons
					wazeLeft.RotateTo(new Vector3(0, 0, 110), 0.5f, 0, EaseType.linear);
					// Each balloon's pair of offsets cancels, as (2, 20) with (-2, -20), so they
					// are back in place for the next balloons run.
					balloon1.MoveBy(new Vector3(2f, 20f), 3.1f, 0.8f, EaseType.linear);
					balloon1.MoveBy(new Vector3(-2f, -20f), 0, 4);
					balloon2.MoveBy(new Vector3(-2f, 20f), 2.6f, 1.3f, EaseType.linear);
					balloon2.MoveBy(new Vector3(2f, -20f), 0, 4);
					balloon3.MoveBy(new Vector3(0f, 20f), 3.6f, 0.3f, EaseType.linear);
					balloon3.MoveBy(new Vector3(0f, -20f), 0, 4);
					wazeLeft.RotateTo(new Vector3(0, 0, 0), 0.5f, 2.5f, EaseType.linear);
					// Pops run balloon 3 at 2.7s, balloon 1 at 3s and balloon 2 at 3.3s; the flag
					// clears at 3s, before the 4.3s reset of all three to Idle.
					StartCoroutine(WaitThenCallback(3f, () => {
						isWazeAnimating = false;
						balloon1Animation.Play("Pop");
						AudioSource.PlayClipAtPoint(soundBallon2, transform.position);
					}));
					StartCoroutine(WaitThenCallback(2.7f, () => {
						balloon3Animation.Play("Pop");
						AudioSource.PlayClipAtPoint(soundBallon1, transform.position);
					}));
					StartCoroutine(WaitThenCallback(3.3f, () => {
						balloon2Animation.Play("Pop");
						AudioSource.PlayClipAtPoint(soundBallon1, transform.position);
					}));
					StartCoroutine(WaitThenCallback(4.3f, () => {
						balloon1Animation.Play("Idle");
						balloon2Animation.Play("Idle");
						balloon3Animation.Play("Idle");
					}));
					break;
				default:	// Pull toggle
					// Up 0.4 and down 0.4 cancel, and rotation goes to 179 then back to 0, leaving
					// the top as it started.
					wazeLeft.MoveBy(new Vector3(0, 0.4f), 0.2f, 0);
					wazeLeft.RotateTo(new Vector3(0, 0, 179), 0.3f, 0.2f, EaseType.linear);
					wazeLeft.RotateTo(new Vector3(0, 0, 0), 0.25f, 0.5f, EaseType.linear);
					wazeLeft.MoveBy(new Vector3(0, -0.4f), 0.2f, 0.75f);
					StartCoroutine(WaitThenCallback(0.2f, () => {
						AudioSource.PlayClipAtPoint(soundWaze, transform.position);
					}));
					StartCoroutine(WaitThenCallback(1, () => {
						isWazeAnimating = false;
					}));
					break;
			}
			// Advances only for an accepted tap: 0 to 1, 1 to 2, 2 back to 0.
			wazeLeftObject = (wazeLeftObject + 1) % 3;
		}
	}

	// Right Waze has been tapped

	public void WazeRightTap () {
		Debug.Log("Waze Right");
		if (!isCobraAnimating) {
			isCobraAnimating = true;

			cobraPositionAnimation.SetBool("Up", true);
			cobraSpriteAnimation.Play("Hiss");
			wazeRightAnimation.SetBool("Open", true);
			AudioSource.PlayClipAtPoint(soundWazeOpen, transform.position);
			AudioSource.PlayClipAtPoint(soundCobra, transform.position);

			// Nested delays add to 3s: the Waze closes at 3.7s, and the close sound plays and the
			// flag clears at 4s.
			StartCoroutine(WaitThenCallback(3f, () => {
				cobraPositionAnimation.SetBool("Up", false);
				StartCoroutine(WaitThenCallback(0.7f, () => {
					wazeRightAnimation.SetBool("Open", false);
				}));
				StartCoroutine(WaitThenCallback(1f, () => {
					AudioSource.PlayClipAtPoint(soundWazeClose, transform.position);
					isCobraAnimating = false;
				}));
			}));
		}
	}
}
