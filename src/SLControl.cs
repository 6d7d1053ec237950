/*
 * The first instance survives scene loads, owns the SaveAndLoad object and loads game data in
 * Awake. SaveScene has every active Interactable and DoorControl write its changed state. It then
 * stores the player position, the current level, the last snapScreen image and the facing
 * direction.
 */
using UnityEngine;


public class SLControl : MonoBehaviour {

	public static SLControl _SL;

	public SaveAndLoad _SaveandLoad;

	void Awake()
	{
		if(_SL == null)
		{
			_SL = this;
			DontDestroyOnLoad(this.gameObject);
			SaveAndLoad.destroyAdd (gameObject);
			_SaveandLoad = new SaveAndLoad();
			_SaveandLoad.LoadGameData();
		}else if(_SL != null)
		{
			Destroy(this.gameObject);
		}
	}

	public void SaveScene()
	{
		Interactable[] interactables = GameObject.FindObjectsOfType<Interactable> ();
		DoorControl[] doors = GameObject.FindObjectsOfType<DoorControl> ();

		// Each object writes only if its own change flag is set, so unchanged objects keep their
		// earlier keys.
		foreach (Interactable i in interactables) {
			i.Save();
		}

		foreach (DoorControl d in doors) {
			d.Save();
		}

		SavePlayerStatus ();
	}

	private void SavePlayerStatus()
	{
		// This is whatever the last snapScreen captured, which ChangeMap takes just before saving,
		// and it is null if no snap has happened yet.
		Texture2D screenshot = PlayerTracker.screenshot;
		Vector3 coords = PlayerTracker._pt.gameObject.transform.position;
		string direction = PlayerAnimation._animator.getDirectionBool ();

		_SaveandLoad.SaveGame (coords, Application.loadedLevel, screenshot, direction);
	}

	private void SaveToDisk()
	{
	}
}
