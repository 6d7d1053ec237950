/*
 * Eases the object toward the mouse each frame, closing the moveSpeed fraction of the remaining
 * distance per frame.
 */
using UnityEngine;

public class MouseMove2d : MonoBehaviour {

	public float moveSpeed = 0.1f;
	private Vector3 mousePosition;

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		mousePosition = Input.mousePosition;
		mousePosition = Camera.main.ScreenToWorldPoint (mousePosition);

		transform.position = Vector2.Lerp (transform.position, mousePosition, moveSpeed);
	}
}
