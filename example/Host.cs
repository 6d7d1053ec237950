// The host program. Unity's editor would hold the prefabs and scenes and the engine would open scene 0;
// here this program makes them, with blank named sprites for the art, on the Unity stand-in, then plays
// the commands it reads, one a line, printing what the screen would show after each.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
	static readonly string[] Axes = { "Horizontal", "Vertical", "Fire1", "Cancel" };

	/// <summary>
	/// Takes the save folder from the first argument, else keeps Engine.dataPath, and prints the
	/// menu screen before reading any command.
	/// </summary>
	static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : Engine.dataPath);
		Console.Write(Screen());
		// Reads commands until input ends or the game calls Application.Quit, which sets
		// Engine.quitRequested; each answer is printed as soon as it is made.
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null) Console.Write(Do(line));
	}

	/// <summary>Makes the prefabs, registers the scenes and opens scene 0, the menu.</summary>
	public static void Start(string saveFolder)
	{
		Engine.Reset();
		// Application.persistentDataPath creates this folder and returns it, so saves are read and
		// written here.
		Engine.dataPath = saveFolder;
		// Declared outside the lambdas so the scene 0 builder below captures the prefabs that
		// Engine.Build makes.
		GameObject player = null, cameras = null, canvas = null;
		Engine.Build(() =>
		{
			player = Engine.Prefab(Player());
			cameras = Engine.Prefab(Cameras());
			canvas = Engine.Prefab(Canvas());
		});
		// Only the menu scene gets the prefabs, handed to its PrefabController; Town builds its
		// own player, cameras and canvas instead.
		Engine.AddScene(0, "Menu", () => Menu(player, cameras, canvas));
		Engine.AddScene(1, "Town", Town);
		// Road and Caves each hold a single exit back to Town at (0, -4) that puts the player at
		// (0, 4); they differ only in their save codes.
		Engine.AddScene(2, "Road", () => Exit("ExitSouth", 0, -4, 1, new Vector3(0, 4, 0), "exit2"));
		Engine.AddScene(3, "Caves", () => Exit("ExitBack", 0, -4, 1, new Vector3(0, 4, 0), "exit3"));
		// Between frames the load happens at once, and then one frame runs on the loaded menu
		// before the first screen is printed.
		Application.LoadLevel(0);
		Engine.Frame();
	}

	/// <summary>click NAME, hold AXIS VALUE FRAMES or wait FRAMES; answers with the screen.</summary>
	public static string Do(string line)
	{
		// Empty entries are dropped, so repeated spaces between words are accepted; w[0] is always
		// the command word.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		CultureInfo c = CultureInfo.InvariantCulture;
		if (w.Length == 2 && w[0] == "click")
		{
			// The first live button with that name that is also enabled and interactable is used;
			// a button that fails either check is reported as not found.
			Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == w[1] && b.enabled && b.interactable);
			if (button == null) return "no button " + w[1] + " to click\n";
			Engine.Call(button.onClick.Invoke);
			// One frame runs after the click so that whatever the click set going shows in the
			// answer.
			Frames(1);
		}
		else if (w.Length == 4 && w[0] == "hold" && Axes.Contains(w[1]) && float.TryParse(w[2], NumberStyles.Float, c, out float value) && int.TryParse(w[3], out int frames))
		{
			// The value is parsed in the invariant culture, so 0.5 works whatever the system
			// locale; for example, hold Horizontal 1 30 holds the axis at 1 for 30 frames and then
			// releases it.
			Engine.SetAxis(w[1], value);
			Frames(frames);
			// Set back to 0 so the axis does not stay held into later commands; with a frame count
			// of zero or less the axis is set and cleared without any frame running.
			Engine.SetAxis(w[1], 0);
		}
		else if (w.Length == 2 && w[0] == "wait" && int.TryParse(w[1], out int count)) Frames(count);
		else return "unknown command: " + line + " (click NAME, hold AXIS VALUE FRAMES, wait FRAMES)\n";
		// Every understood command answers with the full screen; only an unknown command gets the
		// usage line instead.
		return Screen();
	}

	static void Frames(int n)
	{
		// Stops as soon as the game asks to quit, so a wait issued after a quit runs no further
		// frames.
		for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.Frame();
	}

	/// <summary>
	/// Each line describes one thing on screen; a section is left out when its object is missing,
	/// destroyed (which compares equal to null) or hidden.
	/// </summary>
	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		s.AppendFormat(CultureInfo.InvariantCulture, "scene {0} {1}\n", Application.loadedLevel, Application.loadedLevelName);
		if (PlayerTracker._pt != null)
		{
			Vector3 p = PlayerTracker._pt.transform.position;
			string facing = PlayerAnimation._animator != null ? PlayerAnimation._animator.getDirectionBool() : "";
			s.AppendFormat(CultureInfo.InvariantCulture, "player {0:F2} {1:F2} facing {2}\n", p.x, p.y, facing);
		}
		// Lists every sprite renderer with its sprite's name, such as Gate: gate-1 for a door, and
		// nothing after the colon when the renderer has no sprite.
		foreach (SpriteRenderer r in Object.FindObjectsOfType<SpriteRenderer>()) s.Append(r.name + ": " + (r.sprite != null ? r.sprite.name : "") + "\n");
		if (TextBoxSwitch._TBS != null && TextBoxSwitch._TBS.Title.activeSelf)
		{
			// GetComponentsInChildren skips inactive objects, so > appears only while the Arrow
			// object is active.
			bool arrow = TextBoxSwitch._TBS.GetComponentsInChildren<FadeArrow>().Length > 0;
			s.Append("box [" + TextBoxSwitch._TBS.Title.GetComponent<Text>().text + "] " + TextBoxSwitch._TBS.BulkText.GetComponent<Text>().text + (arrow ? " >" : "") + "\n");
		}
		if (ActionDisplay._AD != null && ActionDisplay._AD.CanvasSpriteImage != null && ActionDisplay._AD.CanvasSpriteImage.enabled)
			s.Append("cutscene " + ActionDisplay._AD.CanvasSpriteImage.sprite.name + "\n");
		if (FadeCode._fc != null && FadeCode._fc.Fader != null && FadeCode._fc.Fader.enabled)
			s.AppendFormat(CultureInfo.InvariantCulture, "fade {0:F2}\n", FadeCode._fc.Fader.color.a);
		// The three button names are fixed text, matching the buttons that Canvas puts on the
		// options menu.
		if (OptionsOveride._ov != null && OptionsOveride._ov.gameObject.activeInHierarchy) s.Append("options menu: SaveAndQuit MainMenu Resume\n");
		// Slot buttons appear only while the slot screen is active, because
		// GetComponentsInChildren skips inactive objects; each button needs a Text child, as Menu
		// gives every slot, or [0] throws.
		foreach (SaveSlotScreen slots in Object.FindObjectsOfType<SaveSlotScreen>())
			foreach (Button b in slots.GetComponentsInChildren<Button>())
				s.Append(b.name + ": " + b.GetComponentsInChildren<Text>()[0].text + (b.interactable ? " (click)" : "") + "\n");
		if (Engine.quitRequested) s.Append("quit\n");
		return s.ToString();
	}

	static Sprite Art(string name)
	{
		// A 1 by 1 blank texture is enough, because Screen prints only the sprite's name.
		Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
		sprite.name = name;
		return sprite;
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject g = new GameObject(name);
		// The parent is set first so that x and y are taken relative to it; the parent setter
		// keeps the world position, which localPosition then replaces.
		g.transform.parent = parent != null ? parent.transform : null;
		g.transform.localPosition = new Vector3(x, y, 0);
		g.SetActive(active);
		return g;
	}

	static void Box(GameObject g, float width, float height, bool trigger = false)
	{
		BoxCollider2D box = g.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
	}

	static Button Btn(string name, GameObject parent, Object target, string method, params object[] args)
	{
		Button button = Obj(name, parent).AddComponent<Button>();
		// A persistent call is used rather than AddListener: when a prefab is cloned,
		// UnityEvent.Copy re-points persistent targets to their clones and copies no listeners, so
		// a cloned button calls the cloned objects.
		Engine.Listen(button.onClick, target, method, args);
		return button;
	}

	static GameObject Player()
	{
		GameObject player = Obj("Player");
		player.tag = "Player";
		// Each physics step scales velocity by 1/(1 + dt × 50), so the player slows sharply once
		// input stops.
		player.AddComponent<Rigidbody2D>().drag = 50;
		Box(player, 1, 2);
		player.AddComponent<Animator>();
		player.AddComponent<PlayerAnimation>();
		player.AddComponent<PlayerTracker>();
		PlayerMovement movement = player.AddComponent<PlayerMovement>();
		movement.speed = 500;
		// The detector is a child, so it moves with the player; its 1 by 1 box spans y from -2.71
		// to -1.71 relative to the player, just below the 1 by 2 body, so it touches what lies
		// beneath the player rather than the player itself.
		movement.interactorDetection = Obj("Interactor", player, 0, -2.21f);
		movement.interactorDetection.tag = "PlayerInteract";
		Box(movement.interactorDetection, 1, 1, true);
		return player;
	}

	static GameObject Cameras()
	{
		GameObject root = Obj("Cameras");
		// At z -10 the cameras sit in front of the scene at z 0 and look along +z; both child
		// cameras share this position.
		root.transform.position = new Vector3(0, 0, -10);
		CameraTracker tracker = root.AddComponent<CameraTracker>();
		foreach (string name in new[] { "cam1", "cam2" })
		{
			GameObject cam = Obj(name, root);
			cam.AddComponent<Camera>().backgroundColor = new Color(0.2f, 0.5f, 0.3f, 1);
			cam.AddComponent<SmoothCamera2D>();
			Engine.Set(tracker, name, cam);
			// Only cam1 gets the MainCamera tag and MainCamPref, so Camera.main returns cam1 while
			// it is enabled.
			if (name != "cam1") continue;
			cam.tag = "MainCamera";
			cam.AddComponent<MainCamPref>();
		}
		ActionDisplay display = root.AddComponent<ActionDisplay>();
		Engine.Set(display, "PlayerName", "Hero");
		Engine.Set(display, "charactersPerSecond", 20);
		Engine.Set(root.AddComponent<FadeCode>(), "amount", 0.05f);
		return root;
	}

	static GameObject Canvas()
	{
		GameObject canvas = Obj("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<CanvasTracker>().es = canvas.AddComponent<EventSystem>();
		GameObject box = Obj("TextBox", canvas);
		box.AddComponent<Image>().enabled = false;
		TextBoxSwitch text = box.AddComponent<TextBoxSwitch>();
		text.Title = Obj("Title", box, active: false);
		text.Title.AddComponent<Text>();
		text.BulkText = Obj("BulkText", box, active: false);
		// The box shows 60 characters: characterCountVisible is the smaller of the text length and
		// 60, so the elder's first line, which is well over 60, does not fit at once.
		text.BulkText.AddComponent<Text>().boxCharacters = 60;
		GameObject arrow = Obj("Arrow", box, active: false);
		arrow.AddComponent<Image>();
		Engine.Set(arrow.AddComponent<FadeArrow>(), "fadeSpeed", 0.1f);
		Engine.Set(text, "arrowImage", arrow);
		text.fadeout = Obj("Fader", canvas).AddComponent<Image>();
		text.fadeout.enabled = false;
		text.canvasCutScene = Obj("Cutscene", canvas).AddComponent<Image>();
		text.canvasCutScene.enabled = false;
		text.optionsMenu = Obj("OptionsMenu", canvas);
		text.optionsMenu.tag = "OptionsMenu";
		text.optionsMenu.AddComponent<OptionsOveride>();
		Btn("SaveAndQuit", text.optionsMenu, canvas.GetComponent<CanvasTracker>(), "SaveAndQuitToMenu");
		Btn("MainMenu", text.optionsMenu, text.optionsMenu.AddComponent<ButtonControls>(), "QuitToMainMenu");
		// Resume sends SetActive(false) to the options menu itself, which hides it and with it the
		// options line in Screen.
		Btn("Resume", text.optionsMenu, text.optionsMenu, "SetActive", false);
		return canvas;
	}

	static void Menu(GameObject player, GameObject cameras, GameObject canvas)
	{
		GameObject control = Obj("Control");
		control.AddComponent<SLControl>();
		PrefabController prefabs = control.AddComponent<PrefabController>();
		Engine.Set(prefabs, "player", player);
		Engine.Set(prefabs, "cameras", cameras);
		Engine.Set(prefabs, "canvas", canvas);
		// The slot screen starts hidden; NewGame and LoadGame show it.
		GameObject screen = Obj("SlotScreen", active: false);
		SaveSlotScreen slots = screen.AddComponent<SaveSlotScreen>();
		Sprite empty = Art("EmptySlot");
		Engine.Set(slots, "defaulti", empty);
		for (int i = 1; i <= 3; i++)
		{
			GameObject slot = Obj("Slot" + i, screen);
			Engine.Set(slots, "iSlot" + i, slot.AddComponent<Image>());
			slot.GetComponent<Image>().sprite = empty;
			Engine.Set(slots, "b" + i, slot.AddComponent<Button>());
			Text header = Obj("Slot" + i + "Text", slot).AddComponent<Text>();
			header.text = "Empty";
			Engine.Set(slots, "tSlot" + i, header);
		}
		// Engine.Listen adds a second call after SetActive(true), so the slot screen is already
		// active when caterForNew or caterForLoad runs.
		Engine.Listen(Btn("NewGame", null, screen, "SetActive", true).onClick, slots, "caterForNew");
		Engine.Listen(Btn("LoadGame", null, screen, "SetActive", true).onClick, slots, "caterForLoad");
		Btn("Quit", null, Obj("MenuControls").AddComponent<ButtonControls>(), "QuitGame");
	}

	static Interactable Thing(string name, float x, float y, string code)
	{
		GameObject g = Obj(name, null, x, y);
		Box(g, 2, 2);
		Interactable thing = g.AddComponent<Interactable>();
		thing.name = name;
		thing.saveCodeName = code;
		thing.isEnabled = true;
		return thing;
	}

	static void Door(string name, float x, float y, string code, bool open)
	{
		GameObject g = Obj(name, null, x, y);
		g.AddComponent<SpriteRenderer>();
		DoorControl door = g.AddComponent<DoorControl>();
		door.saveCodeName = code;
		door.doorStartsOpen = open;
		door.hasDoorAnimation = true;
		door.doorClosed = Art(code + "-closed");
		door.doorOpen = Art(code + "-open");
		// Every art name carries the door's save code, so the sprite names in Screen tell the
		// doors apart; the three frames play at 10 a second.
		door.frames = new[] { Art(code + "-1"), Art(code + "-2"), Art(code + "-3") };
		door.fps = 10;
	}

	static void Exit(string name, float x, float y, int scene, Vector3 destination, string code)
	{
		GameObject g = Obj(name, null, x, y);
		Box(g, 2, 1);
		ChangeMap exit = g.AddComponent<ChangeMap>();
		exit.sceneNumber = scene;
		exit.destinationCoordinates = destination;
		exit.exitActive = true;
		exit.saveCodeName = code;
	}

	/// <summary>Scene 1 holds its own player, cameras and canvas, wired as the editor would.</summary>
	static void Town()
	{
		// These are fresh objects, not prefab clones, so the links between them are set by hand
		// below.
		GameObject player = Player(), cameras = Cameras(), canvas = Canvas();
		// The TextBox object is active, so its TextBoxSwitch is found even though its Title and
		// BulkText children start inactive.
		TextBoxSwitch text = canvas.GetComponentsInChildren<TextBoxSwitch>()[0];
		// Both cameras follow the player's transform.
		foreach (SmoothCamera2D cam in cameras.GetComponentsInChildren<SmoothCamera2D>()) cam.target = player.transform;
		ActionDisplay display = cameras.GetComponent<ActionDisplay>();
		display.CanvasSpriteImage = text.canvasCutScene;
		display.textField = text.BulkText.GetComponent<Text>();
		display.nameField = text.Title.GetComponent<Text>();
		cameras.GetComponent<FadeCode>().Fader = text.fadeout;

		// The remoteCodeName values name other objects by save code: the sign names the gate door,
		// the elder names the chest, and the chest names exit2, the exit in Road.
		Interactable sign = Thing("Sign", 3, 0, "sign");
		sign.npcSpeech = new[] { "The sign reads: welcome to town, friend." };
		sign.playerSpeech = new[] { "A friendly town." };
		sign.npcENDSpeech = new[] { "The sign still says welcome." };
		sign.index = 2;
		sign.remoteCodeName = "gate";

		Interactable elder = Thing("Elder", -3, 0, "elder");
		elder.isNPC = true;
		elder.playerSpeaksFirst = true;
		elder.playerSpeech = new[] { "Hello there!", "I will." };
		elder.npcSpeech = new[] { "Welcome, traveller. The old chest south of the square has been locked for many long years, but today it opens for you at last.", "Go and look." };
		elder.npcENDSpeech = new[] { "Have you opened the chest yet?" };
		elder.talkingAnimation = new[] { Art("elder-1"), Art("elder-2"), Art("elder-3") };
		elder.FPS = 4;
		elder.index = 1;
		elder.remoteCodeName = "chest";

		Interactable chest = Thing("Chest", 0, -4, "chest");
		// The chest starts disabled, unlike everything else Thing makes.
		chest.isEnabled = false;
		chest.oneTimeUse = true;
		chest.npcSpeech = new[] { "Inside lies a map to the caves." };
		chest.index = 3;
		chest.remoteCodeName = "exit2";
		chest.exitRelocation = 3;

		Door("Gate", 6, 3, "gate", false);
		Door("Shed", -6, 3, "shed", true);
		// The north exit leads to Road and places the player at the origin.
		Exit("ExitNorth", 0, 6, 2, Vector3.zero, "exit1");
	}
}
