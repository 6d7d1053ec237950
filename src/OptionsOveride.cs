using UnityEngine;

/// <summary>
/// First instance registers and hides itself so the options menu starts closed. It hides in Start,
/// after every Awake, so PlayerMovement's Awake still finds the menu by its tag.
/// </summary>
public class OptionsOveride : MonoBehaviour {

	public static OptionsOveride _ov;

	void Start()
	{
		if (_ov == null) {
			_ov = this;
			_ov.gameObject.SetActive(false);
		}
	}
}
