/*
 * Drives a full-screen black overlay by lerping Fader from opaque black at lerper 0 to transparent
 * at lerper 1, stepping by direction on each FixedUpdate. FadeIn climbs from 0 to 1. FadeOut falls
 * from 1 to 0, then moves the player and cameras and loads a level. FadeOutAnimation also falls to
 * 0 but sets fadeoutLevel to -1, so lerp starts or ends an ActionDisplay cutscene instead and
 * fades back in. At 1 the overlay hides and input returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeCode : MonoBehaviour {

	public Image Fader;
	private Color blackout = new Color(0f, 0f, 0f, 0f);
	private float lerper;
	[SerializeField] 
	[Range (0.001f,0.2f)]
	private float amount; 
	//higher the value, faster the transition
	//[max 0.2f, min 0.001f]
	private float direction; 
	private bool fading;

	public static FadeCode _fc;
	private GameObject returnTo;

	private int fadeoutLevel;
	
	void FadeIn()
	{
		lerper = 0;
			
		Fader.enabled = true;
		// With amount 0.02, lerper climbs from 0 to 1 in 50 steps, which is 1 second at Unity's
		// default 0.02 s fixed step.
		direction = amount; //going towards 1
		fading = true;
	}


	void StopFadeIn()
	{
		fading = false;
		Fader.enabled = false;
        // Turns UI input back on through the persistent canvas's EventSystem.
        CanvasTracker._CT.GetComponent<CanvasTracker>().es.enabled = true;
	}

	void StopFadeOut()
	{
		fading = false;

		Vector3 playerCoords = ChangeMap.playerCoords;
		// Only the camera copy takes the camera's current z, while the player is placed at the raw
		// destination.
		playerCoords.z = CameraTracker._CT.gameObject.transform.position.z;

		PlayerTracker._pt.gameObject.transform.position = ChangeMap.playerCoords;
		CameraTracker._CT.GoTo (playerCoords);

		// The fade-in is started before the level load, so the scene is revealed from black.
		FadeIn ();
		Application.LoadLevel (fadeoutLevel);
	}

	void StopFadeOutAnimation()
    {
		fading = false;
		// A null returnTo means this fade came from StopAnimation, so the cutscene image is hidden
		// while the screen is fully black.
		if (returnTo == null && fadeoutLevel == -1) 
		{
			ActionDisplay._AD.finalizeStopAnimation();
			fadeoutLevel = 0;
		}
		FadeIn ();
	}

	public void FadeOut(int level)
	{
		lerper = 1;
		fadeoutLevel = level;
		Fader.enabled = true;
		direction = -amount; //going away from 1
		fading = true;
	}

	public void FadeOutAnimation(GameObject origin)
	{
		returnTo = origin;
		lerper = 1;
		fadeoutLevel = -1;
		Fader.enabled = true;
		direction = -amount; //going away from 1
		fading = true;
	}

	public void FadeOutAnimation()
	{
		returnTo = null;
		lerper = 1;
		fadeoutLevel = -1;
		Fader.enabled = true;
		direction = -amount; //going away from 1
		fading = true;
	}

	void lerp()
	{
		lerper += direction;

		//lerping alpha values
		Fader.color = Color.Lerp (Color.black, blackout, lerper);

		// lerper can overshoot, for example 0.99 + 0.02 = 1.01, but Color.Lerp clamps t and the >=
		// and <= checks still end the fade.
		if (lerper >= 1) {
			StopFadeIn();
			if(returnTo != null)
			{
				// After the opening fade of a cutscene, this opens the originating Interactable's
				// dialog.
				returnTo.GetComponent<Interactable>().callTextBox();
			}
		} 
		else 
		if (lerper <= 0 && fadeoutLevel != -1)
		{
			StopFadeOut ();
		}
		else
		if (lerper <= 0 && fadeoutLevel == -1)
		{
			StopFadeOutAnimation();

			if(returnTo != null)
			{
				// At the black point of the opening cutscene fade, the sprite is shown, so the
				// following fade-in reveals it.
				ActionDisplay._AD.startAnimation();
			}
		}
	}

	void Awake()
	{
		if(_fc == null){
			_fc = this;
		}else if (_fc != null){
			Destroy(this.gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		// Each scene start fades in from black.
		FadeIn ();
	}

	void FixedUpdate()
	{
		if (fading == true) {
			lerp();			
		}
	}

}
