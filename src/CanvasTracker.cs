/*
 * Keeps the first UI canvas alive across scene loads and exposes its EventSystem, which FadeCode
 * re-enables after a fade-in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CanvasTracker : MonoBehaviour {
	
	public static GameObject _CT;
	public EventSystem es;

	void Awake()
	{
		if(_CT == null){
			_CT = gameObject;
			DontDestroyOnLoad(gameObject);
			SaveAndLoad.destroyAdd(gameObject);

		}else if (_CT != null){
			Destroy(this.gameObject);
		}
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// The current scene is saved first, then save data is reloaded through SaveAndLoad, nukeDND
	/// runs, and scene 0 is loaded.
	/// </summary>
	public void SaveAndQuitToMenu()
	{
		SLControl._SL.SaveScene ();
		SLControl._SL._SaveandLoad.LoadGameData ();
		SaveAndLoad.nukeDND ();
		Application.LoadLevel (0);
	}
}
