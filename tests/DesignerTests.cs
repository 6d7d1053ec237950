/*
 * Checks CameraMovement and MouseMove2d on objects placed by hand. Open resets the engine,
 * registers the given build action as scene 0, loads it and runs one frame, so each assertion sees
 * the state after that frame or after a later Engine.Frame.
 */
using UnityEngine;
using Xunit;

/// <summary>The components the scenes do not use, each put on an object in a scene as a designer would.</summary>
public class DesignerTests
{
	static void Open(System.Action build)
	{
		Engine.Reset();
		Engine.AddScene(0, "Test", build);
		Application.LoadLevel(0);
		Engine.Frame();
	}

	[Fact]
	public void SnapCameraStaysOnThePlayer50Back()
	{
		GameObject player = null, cam = null;
		Open(() =>
		{
			player = new GameObject("Player");
			player.transform.position = new Vector3(3, 4, 0);
			cam = new GameObject("Camera");
			cam.AddComponent<CameraMovement>();
		});
		Assert.Equal(new Vector3(3, 4, -50), cam.transform.position);
		player.transform.position = new Vector3(-1, 2, 0);
		Engine.Frame();
		Assert.Equal(new Vector3(-1, 2, -50), cam.transform.position);
	}

	[Fact]
	public void MouseFollowerEasesATenthOfTheWayEachFrame()
	{
		GameObject follower = null;
		Open(() =>
		{
			GameObject cam = new GameObject("Camera") { tag = "MainCamera" };
			cam.transform.position = new Vector3(0, 0, -10);
			cam.AddComponent<Camera>();
			follower = new GameObject("Follower");
			follower.AddComponent<MouseMove2d>();
			Engine.mousePosition = new Vector3(Screen.width, Screen.height, 0);
		});
		// The expected values are a tenth of the world point under the top-right screen corner:
		// with orthographic size 5 and the camera centred at the origin, that point is (5 ×
		// width/height, 5) after the one frame Open runs.
		Assert.Equal(0.1f * 5 * Screen.width / Screen.height, follower.transform.position.x, 4);
		Assert.Equal(0.5f, follower.transform.position.y, 4);
	}
}
