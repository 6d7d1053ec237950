/*
 * Keeps one scene-wide instance that plays the cutscene sprite and the typed dialog text.
 * runAnimation starts a FadeCode fade and prepares a SpriteAnimation, which FadeCode later reveals
 * with startAnimation and ends with finalizeStopAnimation. TextAnimation builds a TextAnimator,
 * and FixedUpdate advances whichever of the two is flagged active on each physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionDisplay : MonoBehaviour {

	public Image CanvasSpriteImage;
	public Text textField;
	public Text nameField;

	[SerializeField]
	private string PlayerName;

	private SpriteAnimation sa;
	private TextAnimator ta;
	private bool animating;
	private bool texting;

	[Range(1, 100)]
	[SerializeField]
	private int charactersPerSecond = 1; 
	//avg typing speed is around 4

	public static ActionDisplay _AD;
	private int defaultCharactersPerSecond;
	
	public string getPlayerName()
	{
		return PlayerName;
	}

    public int getCPS()
    {
        return charactersPerSecond;
    }

	public void speedCPS()
	{
		charactersPerSecond = 36;
	}
	public void defaultCPS()
	{
		charactersPerSecond = defaultCharactersPerSecond;
	}

	void Awake()
	{
		if (_AD == null) {
			_AD = this;

			// Recorded once so that defaultCPS can restore the inspector speed after speedCPS has
			// set it to 36.
			defaultCharactersPerSecond = charactersPerSecond;
			SaveAndLoad.destroyAdd(gameObject);
		} else if (_AD != null) {
			Destroy(this.gameObject);
		}
	}

	public void runAnimation(Sprite[] frames, int fps, GameObject origin)
	{		
		// Passing origin lets FadeCode call that object's Interactable.callTextBox once the screen
		// has faded back in.
		FadeCode._fc.FadeOutAnimation(origin);
		sa = new SpriteAnimation(CanvasSpriteImage, fps, frames);
		// The first frame is set now, but the image stays hidden until FadeCode calls
		// startAnimation while the screen is black.
		CanvasSpriteImage.sprite = frames [0];
	}

	public void startAnimation()
	{
		CanvasSpriteImage.enabled = true;
		animating = true;
	}

	public void finalizeStopAnimation()
	{
		animating = false;
		CanvasSpriteImage.enabled = false;
		sa = null;
	}

	public void StopAnimation()
	{
		FadeCode._fc.FadeOutAnimation ();
	}

	public void TextAnimation(string text, Interactable a, string objName)
	{
		ta = new TextAnimator (text, charactersPerSecond, textField, a, objName, nameField);
		texting = true;
	}

	public void StopTexting ()
	{
		texting = false;
		ta = null;
	}

	public void nextPage()
	{
		// Needs ta to exist, so it is only valid between TextAnimation and StopTexting.
		ta.nextPage ();
	}

	void FixedUpdate()
	{
		if (animating) {
			sa.Animate ();
		}
		if (texting) {
			ta.Animate ();
		}
	}
}
