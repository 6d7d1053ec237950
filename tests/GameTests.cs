/*
 * Plays the game through Play's text commands and checks the screen text it returns, along with
 * static trackers such as PlayerTracker._pt and CameraTracker._CT. Each test gets a fresh host in
 * its own temporary directory, so every save slot starts empty. Most tests first call NewGame,
 * which waits out the opening fade before walking or talking. Timing rests on frame counts given
 * to "wait" and "hold".
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test a job of the game, played from the menu, then the rules those jobs rest on.</summary>
public class GameTests : Play
{
	[Fact]
	public void NewGameSelectsAnEmptySlotAndFadesInTheFirstScene()
	{
		Do("click NewGame");
		// All three slots are empty because the Play constructor gives each test a new data
		// directory.
		Assert.Contains("Slot1: Empty (click)\nSlot2: Empty (click)\nSlot3: Empty (click)", screen);
		Do("click Slot2");
		Assert.Contains("scene 1 Town", screen);
		Assert.Contains("fade 0.95", screen);
		Do("wait 25");
		Assert.DoesNotContain("fade", screen);
		// The "(Clone)" suffix shows the player was instantiated for the new game; the menu-button
		// path in MenuButtonsLoadScenesAndQuit yields a plain "Player".
		Assert.Equal("Player(Clone)", PlayerTracker._pt.name);
	}

	[Fact]
	public void ArrowsWalkTheFacedWayAndTheCamerasFollow()
	{
		NewGame();
		// While Fire1 is held, ten frames of left input leave x at exactly 0.
		Engine.SetAxis("Fire1", 1);
		Do("hold Horizontal -1 10");
		Assert.Equal(0, Player.x);
		Engine.SetAxis("Fire1", 0);
		Do("hold Horizontal 1 10");
		Assert.True(Player.x > 1, screen);
		Assert.Contains("facing Eidle", screen);
		Assert.True(PlayerTracker._pt.GetComponent<Animator>().GetBool("Ego"));
		Assert.Equal(1.11f, PlayerMovement._pm.interactorDetection.transform.localPosition.x);
		// After 60 idle frames the walk flag is cleared, and every child camera has caught up to
		// within 0.05 of the player's x.
		Do("wait 60");
		Assert.False(PlayerTracker._pt.GetComponent<Animator>().GetBool("Ego"));
		foreach (Camera cam in CameraTracker._CT.GetComponentsInChildren<Camera>())
			Assert.InRange(cam.transform.position.x, Player.x - 0.05f, Player.x + 0.05f);
	}

	[Fact]
	public void ExaminingTypesTheLinesThenGivesTheEndLines()
	{
		NewGame();
		Walk("Horizontal", 1.5f);
		float x = Player.x;
		// Holding right while the sign's text is up must not move the player, checked to two
		// decimals.
		Do("hold Fire1 1 1", "hold Horizontal 1 5");
		Assert.Equal(x, Player.x, 2);
		Assert.Contains("box [Sign] The ", screen);
		// The line is still being typed: its start shows but its ending does not.
		Assert.DoesNotContain("friend.", screen);
		// Converse(false) skips the press because Fire1 was already pressed on the line above.
		Assert.Equal(new[] { "[Sign] The sign reads: welcome to town, friend.", "[Hero] A friendly town." }, Converse(false));
		// An immediate second examination shows nothing; only after the 36-frame wait does the
		// sign give its other line.
		Assert.Empty(Converse());
		Do("wait 36");
		Assert.Equal(new[] { "[Sign] The sign still says welcome." }, Converse());
	}

	[Fact]
	public void TalkingToTheElderPlaysTheCutsceneThenPagedLinesInTurn()
	{
		NewGame();
		Walk("Horizontal", -1.5f);
		Do("hold Fire1 1 1", "wait 10");
		// The cutscene fade is partway in after 10 frames, and the cutscene itself only appears 15
		// frames later.
		Assert.Contains("fade 0.45", screen);
		Assert.DoesNotContain("cutscene", screen);
		Do("wait 15");
		Assert.Contains("cutscene elder-", screen);
		Assert.Equal(new[] { "[Hero] Hello there!", "[Elder] Welcome, traveller. The old chest south of the square has ",
			"[Elder] been locked for many long years, but today it opens for you ", "[Elder] at last.", "[Hero] I will.",
			"[Elder] Go and look." }, Converse(false));
		Assert.DoesNotContain("cutscene", screen);
		// Talking again shows a box with no fade, so the cutscene plays only on the first talk.
		Do("wait 36", "hold Fire1 1 1", "wait 1");
		Assert.Contains("box [Elder]", screen);
		Assert.DoesNotContain("fade", screen);
		Assert.Equal(new[] { "[Elder] Have you opened the chest yet?" }, Converse(false));
	}

	[Fact]
	public void RemoteOrdersShowWhenTheirSceneIsNextLoaded()
	{
		NewGame();
		Walk("Horizontal", 1.5f);
		Converse();
		Do("wait 36");
		Walk("Horizontal", -1.5f);
		Converse();
		// The gate is still closed in the scene where the elder was spoken to.
		Assert.Contains("Gate: gate-closed", screen);
		// Returns to x 0 so that walking up reaches the exit.
		Walk("Horizontal", 0);
		Leave(1, "scene 2 Road");
		Leave(-1, "scene 1 Town");
		// The gate opens only after Town is loaded again.
		Assert.Contains("Gate: gate-open", screen);
		Walk("Vertical", -2);
		Assert.Equal(new[] { "[Chest] Inside lies a map to the caves." }, Converse());
		Leave(1, "scene 2 Road");
		Leave(-1, "scene 3 Caves");
	}

	[Fact]
	public void DoorsShowTheirStateAndOpenFromCodeOnce()
	{
		NewGame();
		Assert.Contains("Gate: gate-closed", screen);
		Assert.Contains("Shed: shed-open", screen);
		DoorControl gate = GameObject.Find("Gate").GetComponent<DoorControl>();
		gate.Save();
		Assert.Equal(-1, SaveAndLoad.fetchKey("gateDR"));
		Engine.Call(() => { gate.setDoorOpen(); gate.animateDoorOpen(); gate.Save(); });
		// The key goes from -1, closed, to 1 once the door is opened and saved.
		Assert.Equal(1, SaveAndLoad.fetchKey("gateDR"));
		Do("wait 20");
		// Once the opening has had 20 frames, the gate shows state 3 on each of the next 20
		// frames.
		for (int i = 0; i < 20; i++) Assert.Contains("Gate: gate-3", Do("wait 1"));
	}

	[Fact]
	public void LeavingAMapSavesTheSceneAndOpensTheNext()
	{
		NewGame(3);
		Leave(1, "scene 2 Road");
		Assert.InRange(Player.y, 0, 1);
		SaveAndLoad slots = new SaveAndLoad();
		slots.LoadGameData();
		// A fresh SaveAndLoad reads slot 3 from disk, so its "Town: " header proves that leaving
		// the map saved the game.
		Assert.StartsWith("Town: ", slots.getHeader(3));
	}

	[Fact]
	public void SaveAndQuitWritesTheSlotAndTheMenuShowsIt()
	{
		NewGame();
		Walk("Horizontal", 1.5f);
		Converse();
		Do("wait 36", "hold Cancel 1 1");
		Assert.Contains("options menu", screen);
		Do("click SaveAndQuit");
		Assert.Contains("scene 0 Menu", screen);
		Assert.True(PlayerTracker._pt == null);
		SaveFile save;
		using (FileStream file = File.OpenRead(Application.persistentDataPath + "/SaveSlot1.dat"))
			save = (SaveFile)new BinaryFormatter().Deserialize(file);
		// One tuple compares the scene number, the facing and two saved keys in a single assert.
		Assert.Equal((1, "Eidle", 0, 1), (save.sceneNo, save.direction, save.savedGameData["signFS"], save.savedGameData["gateDR"]));
		Assert.InRange(save.x, 1.2f, 1.8f);
		// The 2×2 size is only a starting size, because LoadImage resizes the texture to the
		// stored image.
		Texture2D preview = new Texture2D(2, 2);
		preview.LoadImage(save.img);
		Assert.Equal((410, 90), (preview.width, preview.height));
		Do("click NewGame");
		Assert.Matches(@"Slot1: Town: \d\d/\d\d/\d{4} \d\d:\d\d:\d\d\nSlot2: Empty \(click\)", screen);
	}

	[Fact]
	public void LoadingASlotRestoresKeysPositionAndFacing()
	{
		NewGame(2);
		Walk("Horizontal", 1.5f);
		Converse();
		Vector3 saved = Player;
		// Unlike the new-game list, the load list shows empty slots without "(click)".
		Do("wait 36", "hold Cancel 1 1", "click SaveAndQuit", "click LoadGame");
		Assert.Contains("Slot1: Empty\n", screen);
		Do("click Slot2");
		Assert.Contains("scene 1 Town", screen);
		Assert.Contains("facing Eidle", screen);
		Assert.Equal((saved.x, saved.y), (Player.x, Player.y));
		Assert.Equal((saved.x, saved.y), (CameraTracker._CT.transform.position.x, CameraTracker._CT.transform.position.y));
		// The sign gives its repeat line after loading, so its saved key was restored.
		Do("wait 25", "hold Horizontal 1 1", "wait 10");
		Assert.Equal(new[] { "[Sign] The sign still says welcome." }, Converse());
	}

	[Fact]
	public void MenuButtonsLoadScenesAndQuit()
	{
		// Calls the menu's newGame directly, which skips slot selection.
		Engine.Call(Object.FindObjectsOfType<ButtonControls>()[0].newGame);
		Do("wait 25");
		Assert.Contains("scene 1 Town", screen);
		Assert.Equal("Player", PlayerTracker._pt.name);
		Do("hold Cancel 1 1", "click MainMenu");
		Assert.Contains("scene 0 Menu", screen);
		Do("click Quit");
		Assert.EndsWith("quit\n", screen);
	}

	[Theory]
	[InlineData(true, false, "[Sign] The sign reads: welcome to town, friend.")]
	[InlineData(false, true, null)]
	public void RepeatableAndOneTimeObjectsOnTheSecondExamination(bool repeatable, bool oneTime, string second)
	{
		NewGame();
		Interactable sign = GameObject.Find("Sign").GetComponent<Interactable>();
		sign.isRepeatable = repeatable;
		sign.oneTimeUse = oneTime;
		Walk("Horizontal", 1.5f);
		Converse();
		Do("wait 36");
		// FirstOrDefault turns an empty conversation into null, which is what the one-time case
		// expects.
		Assert.Equal(second, Converse().FirstOrDefault());
	}

	[Fact]
	public void CutsceneFadeKeepsTheSceneWhileASceneFadeLoadsAnother()
	{
		NewGame();
		// FadeOutAnimation fades out and back while staying in Town.
		Engine.Call(() => FadeCode._fc.FadeOutAnimation());
		Do("wait 45");
		Assert.Contains("scene 1 Town", screen);
		Assert.DoesNotContain("fade", screen);
		// FadeOut(2) loads Road and places the player at ChangeMap.playerCoords.
		ChangeMap.playerCoords = new Vector3(0, 1, 0);
		Engine.Call(() => FadeCode._fc.FadeOut(2));
		Do("wait 21");
		Assert.Contains("scene 2 Road\nplayer 0.00 1.00", screen);
	}
}
