using UnityEngine;

public class CameraMovement : MonoBehaviour {

	private Transform target;

	// Use this for initialization
	void Start () {

		// Requires an object named exactly "Player" in the scene.
		target = GameObject.Find ("Player").transform;
	}//end start
	
	// Update is called once per frame
	void Update () {

		// Fixed offset of -50 on z keeps the camera behind the 2D scene. There is no smoothing.
		transform.position = target.position+new Vector3 (0, 0, -50);

	}//end update
}//end class
