/*
 * Works as a scene exit: when the Player collides with an active exit, it records the destination,
 * snapshots the screen, starts FadeCode's fade to sceneNumber and saves the scene. FadeCode moves
 * the player to playerCoords once the screen is black.
 */
using UnityEngine;

public class ChangeMap : MonoBehaviour {

	public int sceneNumber;
	public Vector3 destinationCoordinates;
	public bool exitActive;
	public string saveCodeName;
	private BoxCollider2D box;
	private bool fadeOut;

	public static Vector3 playerCoords;

	private void Load()
	{
		int state = -1;

		// A result of -1 keeps the inspector sceneNumber, and any other value replaces it, for
		// example an exitRelocation that Interactable writes under this key.
		state = SaveAndLoad.fetchKey (saveCodeName);
		if (state != -1) {
			sceneNumber = state;
		}
	}

	void Awake()
	{
		playerCoords = Vector3.zero;
		box = GetComponent<BoxCollider2D> ();

		Load ();
	}

	void OnCollisionEnter2D(Collision2D c)
	{
		if (exitActive == true) 
		{
			if (c.collider.tag == "Player") {
				transition ();
			}
		}
	}

	void transition()
	{
		// Turning the collider off stops further collisions from starting a second transition
		// during the fade.
		box.enabled = false;
		playerCoords = destinationCoordinates;
		PlayerTracker._pt.snapScreen();
		FadeCode._fc.FadeOut (sceneNumber);
		SLControl._SL.SaveScene ();
	}
}
