using UnityEngine;

public class Locomotive : Train {

	public AudioClip soundHoodClose;	// Hood (closing) sound
	public AudioClip soundHoodOpen;		// Hood (opening) sound
	public AudioClip soundHorn;			// Horn sound
	public AudioClip soundLight;		// Light sound
	public AudioClip soundLion;			// Lion sound
	public AudioClip soundMotor;		// Motor sound
	public AudioClip soundSmoke;		// Smoke sound
	public AudioClip soundSnake;		// Snake sound

	bool isShining = false;				// Light object shining flag
	bool isHoodAnimating = false;		// Hood animating flag (opening or closing)
	bool isHoodOpened = false;			// Hood opened flag

	GameObject hood;					// Hood
	GameObject lightObject;				// Light object

	tk2dSpriteAnimator HornAnimator;	// Horn's animator
	tk2dSpriteAnimator HornSoundAnimator;	// Horn sound object's animator
	tk2dSpriteAnimator LionAnimator;	// Lion's animator
	tk2dSpriteAnimator SnakeAnimator;	// Snake's animator

	void Start () 
	{
		// Set up references

		hood = transform.Find("Motor/Hood").gameObject;
		HornAnimator = transform.Find("Horn").GetComponent<tk2dSpriteAnimator>();
		HornSoundAnimator = transform.Find("Horn Sound").GetComponent<tk2dSpriteAnimator>();
		lightObject = transform.Find("Light").gameObject;
		LionAnimator = transform.Find("Lion").GetComponent<tk2dSpriteAnimator>();
		SnakeAnimator = transform.Find("Snake").GetComponent<tk2dSpriteAnimator>();
	}

	// Chimney was tapped (currently not implemented)

	public void ChimneyTap () {
		Debug.Log("Chimney");
	}

	// Horn was tapped

	public void HornTap () {
		Debug.Log("Horn");
		// The animator's own playing state acts as the lock here, so a tap during the honk is
		// ignored; the sound is delayed 0.2s to match the clip.
		if (!HornAnimator.IsPlaying("Honk")) {
			HornAnimator.Play("Honk");
			HornSoundAnimator.Play("Honk");
			StartCoroutine(WaitThenCallback(0.2f, () => {
				AudioSource.PlayClipAtPoint(soundHorn, transform.position);
			}));
		}
	}

	// Light was tapped

	public void LightTap () {
		Debug.Log("Light");

		// Light visibility and the flag switch together; the sound plays on every tap, whether
		// turning on or off.
		isShining = !isShining;
		lightObject.SetActive(isShining);
		AudioSource.PlayClipAtPoint(soundLight, transform.position);
	}

	// Lion was tapped

	public void LionTap () {
		Debug.Log("Lion");
		if (!LionAnimator.IsPlaying("Roar")) {
			LionAnimator.Play("Roar");
			AudioSource.PlayClipAtPoint(soundLion, transform.position);
			StartCoroutine(WaitThenCallback(2.2f, () => {
				LionAnimator.Play("Idle");
			}));
		}
	}

	// Motor was tapped

	public void MotorTap () {
		Debug.Log("Motor");
		if (!isHoodAnimating) {
			isHoodAnimating = true;	
			// The opened flag flips before the move finishes, and the lock below holds for the
			// full 1s tween so a tap cannot reverse it halfway.
			if (isHoodOpened) {
				// Closing lifts the hood back up 4.25 units; opening drops it the same 4.25 with a
				// bounce, so repeated taps keep it between two positions.
				hood.MoveBy(new Vector3(0, 4.25f), 1.0f, 0, EaseType.linear);
			}
			else {
				hood.MoveBy(new Vector3(0, -4.25f), 1.0f, 0, EaseType.easeOutBounce);
			}
			isHoodOpened = !isHoodOpened;
			StartCoroutine(WaitThenCallback(1.0f, () => {
				isHoodAnimating = false; }));
		}
	}

	// Snake was tapped

	public void SnakeTap () {
		Debug.Log("Snake");
		if (!SnakeAnimator.IsPlaying("Hiss")) {
			SnakeAnimator.Play("Hiss");
			AudioSource.PlayClipAtPoint(soundSnake, transform.position);
		}
	}
}
