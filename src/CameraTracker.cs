/*
 * Keeps the first camera rig alive across scene loads and moves it together with both cameras,
 * while any later copy destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraTracker : MonoBehaviour {

	public static CameraTracker _CT;
	[SerializeField]
	private GameObject cam1;
	[SerializeField]
	private GameObject cam2;

	void Awake()
	{
		if(_CT == null){
			_CT = this;
			DontDestroyOnLoad(gameObject);
			SaveAndLoad.destroyAdd(gameObject);

		}else if (_CT != null){
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// All three objects take the full coords, z included, so callers must supply the camera depth
	/// in coords.z.
	/// </summary>
	public void GoTo(Vector3 coords)
	{
		this.transform.position = coords;
		cam1.transform.position = coords;
		cam2.transform.position = coords;
	}		
}
