using UnityEngine;

/// <summary>
/// First instance registers and hides itself so the options menu starts closed.
/// </summary>
public class OptionsOveride : MonoBehaviour {

	public static OptionsOveride _ov;

	void Awake()
	{
		if (_ov == null) {
			_ov = this;
			_ov.gameObject.SetActive(false);
		}
	}
}
