/*
 * Shows or hides the single dialogue box: its background image, title and text, plus a separate
 * arrow. Only the first instance is kept; later objects are destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBoxSwitch : MonoBehaviour {

	public GameObject Title;
	public GameObject BulkText;
	public Image fadeout;
	public Image canvasCutScene;
	public GameObject optionsMenu;
	[SerializeField]
	private GameObject arrowImage;	

	public static TextBoxSwitch _TBS;

	private Image background;


	
	private void Awake()
	{
		if(_TBS == null)
		{
			_TBS = this;
			background = GetComponent<Image>();
		}
		else if(_TBS != null)
		{
			Destroy(this.gameObject);
		}
	}



	public void EnableBox()
	{
		background.enabled = true;
		Title.SetActive (true);
		BulkText.SetActive (true);
	}

	public void DisableBox()
	{
		background.enabled = false;
		Title.SetActive (false);
		BulkText.SetActive (false);
		// Hiding also removes the arrow, but EnableBox does not bring it back; showArrow does.
		arrowImage.SetActive (false);
	}

	public void showArrow()
	{
		arrowImage.SetActive (true);
	}

	public void hideArrow()
	{
		arrowImage.SetActive (false);
	}
	
}
