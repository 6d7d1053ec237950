/*
 * Tracks whether a door is open, shows the matching sprite, and stores that state in SaveAndLoad
 * as 1 or 0 under saveCodeName plus the door suffix. Start reads the saved value when save data
 * exists, and Save writes only after setDoorOpen or setDoorClosed has run. animateDoorOpen plays
 * the frames once, and FixedUpdate releases the animation when it pauses.
 */
using UnityEngine;

public class DoorControl : MonoBehaviour {

	private const string doorCode = "DR";

	public string saveCodeName;
	public bool doorStartsOpen;
	public bool hasDoorAnimation;

	public Sprite doorClosed;
	public Sprite doorOpen;

	public Sprite[] frames;
	public int fps;

	private bool doorIsOpen;
	private bool doorOpening;
	private SpriteAnimation sa;
	private SpriteRenderer sr;

	public int index;
	public string remoteExecutionCode;
	public int sceneChanger;

	private int doorState;
	private bool somethingChanged;

	void sendRemoteOrder()
	{
		string key = remoteExecutionCode;

		switch (index) {
			case 1:
				key = remoteExecutionCode + "SE";
				SaveAndLoad.saveKey(key, 1);
				break;
			case 2:
				key = remoteExecutionCode + doorCode;
				SaveAndLoad.saveKey(key, 1);
				break;
			case 3:
				key = remoteExecutionCode;
				SaveAndLoad.saveKey(key, sceneChanger);
				break;
		}
	}

	// Use this for initialization
	void Start () {
		sr = GetComponent<SpriteRenderer>();
		doorIsOpen = doorStartsOpen;

		// Without save data the door keeps doorStartsOpen.
		if( SaveAndLoad.isDictionaryNull() != true )
		{
			Load ();
		}

		if (doorIsOpen == false) {
			sr.sprite = doorClosed;
		} else if (doorIsOpen == true) {
			sr.sprite = doorOpen;
		}
	}

	private void Load()
	{
		// Any value other than 1 or 0 leaves doorIsOpen at doorStartsOpen.
		doorState = SaveAndLoad.fetchKey (saveCodeName + doorCode);

		if (doorState == 1) {
			doorIsOpen = true;
		} else if (doorState == 0) {
			doorIsOpen = false;
		}
	}

	public void Save()
	{
		// Nothing is written while somethingChanged is false, so an untouched door keeps whatever
		// key is already stored.
		if (somethingChanged == true && SaveAndLoad.isDictionaryNull() != true) {
			if (doorIsOpen == true) {
				doorState = 1;
			} else if (doorIsOpen == false) {
				doorState = 0;
			}
			SaveAndLoad.saveKey (saveCodeName + doorCode, doorState);
		}
	}

	public bool getDoorStatus()
	{
		return doorIsOpen;
	}
	public void setDoorOpen()
	{
		doorIsOpen = true;
		somethingChanged = true;
	}

	public void setDoorClosed()
	{
		doorIsOpen = false;
		somethingChanged = true;
	}

	public void animateDoorOpen()
	{
		sa = new SpriteAnimation (sr, fps, frames);
		// The animation pauses on the last frame, which is index 5 when there are 6 frames.
		sa.StopOnFrame (frames.Length - 1);

		doorOpening = true;
	}

	private void stopAnimatingDoor()
	{
		doorOpening = false;
		sa = null;
	}

	void FixedUpdate()
	{
		if (doorOpening == true) {
			sa.Animate();
			// Once the animation reaches its stop frame, sa is released and FixedUpdate stops
			// calling it.
			if(sa.isAnimationPaused() == true)
			{
				stopAnimatingDoor();
			}
		}
	}
}
