using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Plays the game through the host program from scene 0, with its commands, as a player would.</summary>
public abstract class Play
{
	protected string screen;

	protected Play() { Host.Start(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString())); }

	protected Vector3 Player { get { return PlayerTracker._pt.transform.position; } }

	protected string Do(params string[] commands)
	{
		foreach (string command in commands) screen = Host.Do(command);
		return screen;
	}

	protected void NewGame(int slot = 1) { Do("click NewGame", "click Slot" + slot, "wait 25"); }

	protected void Walk(string axis, float to)
	{
		Func<float> at = () => axis == "Horizontal" ? Player.x : Player.y;
		for (int i = 0; i < 400 && Math.Abs(at() - to) > 0.2f; i++) Do("hold " + axis + " " + Math.Sign(to - at()) + " 1");
		Do("wait 10");
	}

	/// <summary>Walks up or down until the scene shows, then waits out the fade.</summary>
	protected void Leave(int up, string scene)
	{
		for (int i = 0; i < 400 && !screen.Contains(scene); i++) Do("hold Vertical " + up + " 1");
		Assert.Contains(scene, screen);
		Do("wait 25");
	}

	/// <summary>Presses Fire1 (unless a talk is already under way), then at each arrow presses it again; returns the boxes shown.</summary>
	protected List<string> Converse(bool press = true)
	{
		List<string> boxes = new List<string>();
		if (press) Do("hold Fire1 1 1");
		for (int i = 0; i < 3000; i++)
		{
			string box = Do("wait 1").Split('\n').FirstOrDefault(l => l.StartsWith("box ["));
			if (box != null && box.EndsWith(" >"))
			{
				boxes.Add(box.Substring(4, box.Length - 6));
				Do("wait 36", "hold Fire1 1 1");
			}
			else if (box == null && !screen.Contains("fade") && !screen.Contains("cutscene")) break;
		}
		return boxes;
	}
}
