/*
 * Drives the meerkat car's tap reactions. Start caches child objects and sprite animators, so it
 * must run before the tap methods. MeerkatsTap and SpiderTap each hold a busy flag that a timed
 * WaitThenCallback clears, while ParrotTap instead skips taps while its Screech clip is playing.
 * Tweens, sprite clips and one-shot sounds are started at once or after fixed delays.
 */
using UnityEngine;

public class Meerkats : Train
{
	public AudioClip soundMeerkats1;		// Meerkat1 sound
	public AudioClip soundMeerkats2;		// Meerkat2 sound
	public AudioClip soundParrot;			// Parrot sound
	public AudioClip soundSand1;			// Sand1 sound
	public AudioClip soundSand2;			// Sand2 sound
	public AudioClip soundSpider;			// Spider sound

	bool areMeerkatsAnimating = false;	// Meerkats' animating flag
	bool isSpiderAnimating = false;		// Spider animating flag

	GameObject meerkat1;				// Meerkat1
	GameObject meerkat2;				// Meerkat2
	GameObject meerkat4Arm;				// Meerkat4's hand
	GameObject rope;					// Tree branch's rope
	GameObject spider;					// Spider
	GameObject web;						// Web

	tk2dSpriteAnimator meerkat1Animation;		// Meerkat1 animator
	tk2dSpriteAnimator meerkat2Animation;		// Meerkat2 animator
	tk2dSpriteAnimator meerkat3Animation;		// Meerkat3 animator
	tk2dSpriteAnimator parrotAnimation;			// Parrot animator

	void Start ()
	{
		// Set up references

		meerkat1 = transform.Find("Meerkat 1").gameObject;
		meerkat2 = transform.Find("Meerkat 2").gameObject;
		meerkat4Arm = transform.Find("Meerkat 4 Arm").gameObject;

		meerkat1Animation = transform.Find("Meerkat 1").GetComponent<tk2dSpriteAnimator>();
		meerkat2Animation = transform.Find("Meerkat 2").GetComponent<tk2dSpriteAnimator>();
		meerkat3Animation = transform.Find("Meerkat 3").GetComponent<tk2dSpriteAnimator>();
		parrotAnimation = transform.Find("Parrot").GetComponent<tk2dSpriteAnimator>();

		rope = transform.Find("Web/Rope").gameObject;
		spider = transform.Find("Web/Spider").gameObject;
		web = transform.Find("Web").gameObject;
	}

	// Meerkats
	public void MeerkatsTap () {
		Debug.Log("Meerkats");
		if (!areMeerkatsAnimating) {
			areMeerkatsAnimating = true;
			// The arm's rotation is saved before the looping rotation starts, because the loop
			// never ends on its own; the 2.8s callback stops its tweens with iTween.Stop and
			// restores this value.
			Quaternion armRotation = meerkat4Arm.transform.rotation;
			// Each meerkat rises 0.8 and drops 0.8, so the offsets cancel and the next run starts
			// from the same height.
			meerkat1.MoveBy(new Vector3(0, 0.8f), 0.5f, 0);
			meerkat1.MoveBy(new Vector3(0, -0.8f), 0.5f, 1.9f);
			meerkat2.MoveBy(new Vector3(0, 0.8f), 0.5f, 0.2f);
			meerkat2.MoveBy(new Vector3(0, -0.8f), 0.4f, 2.2f);
			meerkat3Animation.Play("Talk");
			meerkat4Arm.RotateBy(new Vector3(0, 0, -1f/18f), 0.3f, 0, EaseType.linear, LoopType.loop);
			AudioSource.PlayClipAtPoint(soundSand1, transform.position);
			StartCoroutine(WaitThenCallback(0.4f, () => {
				meerkat1Animation.Play("Talk");
			}));
			StartCoroutine(WaitThenCallback(0.6f, () => {
				AudioSource.PlayClipAtPoint(soundMeerkats2, transform.position);
				meerkat2Animation.Play("Talk");
			}));
			StartCoroutine(WaitThenCallback(2.8f, () => {
				areMeerkatsAnimating = false;
				iTween.Stop(meerkat4Arm);
				meerkat4Arm.transform.rotation = armRotation;
			}));
		}
	}

	// Parrot has been tapped

	public void ParrotTap () {
		Debug.Log("Parrot");

		// Uses the clip's playing state as the guard, so no flag is needed; the sound follows the
		// clip start by 0.4s.
		if (!parrotAnimation.IsPlaying("Screech")) {
			parrotAnimation.Play("Screech");
			StartCoroutine(WaitThenCallback(0.4f, () => {
				AudioSource.PlayClipAtPoint(soundParrot, transform.position);
			}));
		}
	}

	// Spider has been tapped

	public void SpiderTap () {
		Debug.Log("Spider");
		if (!isSpiderAnimating) {
			isSpiderAnimating = true;
			spider.MoveBy(new Vector3(0, -5), 2, 0, EaseType.easeInOutCubic);
			rope.ScaleTo(new Vector3(1, 25, 1), 2, 0, EaseType.easeInOutCubic);
			// The web's sway calls start back to back: 1 + 0.4 = 1.4, 1.4 + 0.8 = 2.2, then 3 and
			// 3.8, ending at 4.5s at zero rotation.
			web.RotateTo(new Vector3(0, 0, 5), 0.4f, 1, EaseType.easeOutCubic);
			web.RotateTo(new Vector3(0, 0, -5), 0.8f, 1.4f, EaseType.easeInOutCubic);
			web.RotateTo(new Vector3(0, 0, 5), 0.8f, 2.2f, EaseType.easeInOutCubic);
			web.RotateTo(new Vector3(0, 0, -5), 0.8f, 3, EaseType.easeInOutCubic);
			web.RotateTo(new Vector3(0, 0, 0), 0.7f, 3.8f, EaseType.easeOutBack);
			StartCoroutine(WaitThenCallback(4, () => {
				// Reverses the drop: the spider rises the same 5 units and the rope's height scale
				// returns from 25 to 1.
				spider.MoveBy(new Vector3(0, 5), 1, 0, EaseType.easeInOutCubic);
				rope.ScaleTo(new Vector3(1, 1, 1), 1, 0, EaseType.easeInOutCubic);
			}));
			// The lock is released at 5s, once the spider is back up.
			StartCoroutine(WaitThenCallback(5, () => {
				isSpiderAnimating = false;
			}));
		}
	}
}
