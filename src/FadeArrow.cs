using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pulses the arrow between opaque and 70% transparent, moving fadeSpeed per physics step.
/// </summary>
public class FadeArrow : MonoBehaviour {

	[Range(0.01f, 0.2f)]
	[SerializeField]
	private float fadeSpeed;
	private float amount;

	private Image Arrow;
	private float lerper;
	private bool dir;
	//true equals going to transparent
	//false equals going to opaque

	private Color whiteOut = new Color (1f, 1f, 1f, 0f);

	void Awake()
	{
		Arrow = GetComponent<Image> ();
		amount = fadeSpeed;
		dir = true;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		lerp ();
	}

	void lerp()
	{
		lerper += amount;
		Arrow.color = Color.Lerp (Color.white, whiteOut, lerper);
		// 0.7 caps the fade; e.g. at fadeSpeed 0.1 it takes 7 steps down and 7 steps back.
		if (lerper >= 0.7f && dir == true) {
			dir = false;
			amount = -fadeSpeed;
		} else if (lerper <= 0 && dir == false) {
			dir = true;
			amount = fadeSpeed;
		}
	}
}
