/*
 * Button handlers that load scene 1 or scene 0, or quit the application.
 */
using UnityEngine;

public class ButtonControls : MonoBehaviour {

	public void newGame()
	{
		Application.LoadLevel (1);
	}

	public void QuitToMainMenu()
	{
		Application.LoadLevel (0);
	}

	public void QuitGame()
	{
		Application.Quit ();
	}
}
