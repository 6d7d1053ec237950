/*
 * Creates the player, camera rig and canvas prefabs when their singletons are missing, then wires
 * the objects together. The options menu, ActionDisplay's image and text fields, and FadeCode's
 * overlay all come from TextBoxSwitch, and both cameras follow the player.
 */
using UnityEngine;
using UnityEngine.UI;


public class PrefabController : MonoBehaviour {

	[SerializeField]
	private GameObject player;
	[SerializeField]
	private GameObject canvas;
	[SerializeField]
	private GameObject cameras;

	public static PrefabController _pfc;

	void Awake()
	{
		if(_pfc == null)
		{
			_pfc = this;
		}
	}

	public void InstantiateComponents()
	{
		if(PlayerTracker._pt == null)
		{
			Instantiate(player);
		}
		if(CameraTracker._CT == null)
		{
			Instantiate(cameras);
		}
		if(CanvasTracker._CT == null)
		{
			Instantiate(canvas);
		}

		// Unity runs Awake during Instantiate for active objects, which is what lets the static
		// instances below be read in this same call.
		PlayerMovement._pm.optionsMenu = TextBoxSwitch._TBS.optionsMenu;

		SmoothCamera2D[] cams = CameraTracker._CT.GetComponentsInChildren<SmoothCamera2D> ();

		// The camera rig needs at least two SmoothCamera2D children, and both are set to follow
		// the player.
		cams [0].target = PlayerTracker._pt.gameObject.transform;
		cams [1].target = PlayerTracker._pt.gameObject.transform;

		ActionDisplay._AD.CanvasSpriteImage = TextBoxSwitch._TBS.canvasCutScene;
		ActionDisplay._AD.textField = TextBoxSwitch._TBS.BulkText.GetComponent<Text> ();
		ActionDisplay._AD.nameField = TextBoxSwitch._TBS.Title.GetComponent<Text> ();

		FadeCode._fc.Fader = TextBoxSwitch._TBS.fadeout;
	}


}
