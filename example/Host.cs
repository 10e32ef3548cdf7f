// The example host: it plays the engine's part for the game's scripts. It builds the scenes with the
// objects, names, tags and fields the scripts look up (art as blank placeholders: a material is a name),
// runs the frames and turns typed commands into the player's touches and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The static fields outlive scene loads. The static constructor registers the scene builders and
/// the level and terrain assets once per process. Start resets quit and the finger, and Run and
/// Frames share the finger between commands.
/// </summary>
public static class Host {
	public static bool quit;
	/// <summary>
	/// The one simulated finger, or null when no finger is on the screen. Frames copies it into
	/// Input.touches for each frame and then ages its phase.
	/// </summary>
	static Touch? finger;
	/// <summary>
	/// Filled once by the static constructor and handed to every load of the test scene, so each
	/// load sees the same terrain objects.
	/// </summary>
	static readonly GameObject[] terrains = new GameObject[Common.totalLevels];

	static Host() {
		Engine.AddScene("splash", () => new GameObject("splash").AddComponent<splash>());
		Engine.AddScene("menu", Menu);
		Engine.AddScene("gameplay", Gameplay);
		Engine.AddScene("test", Test);
		for (int i = 0; i < Common.totalLevels; i++) {
			// Each level object and its "finish" child join the current scene until Resources.Add
			// takes them out. After the game instantiates a level, the copied child keeps the name
			// "finish", which is what the "finish" command looks up.
			GameObject level = new GameObject("level" + i);
			GameObject finish = Child("finish", level, 0, 0, 0);
			finish.AddComponent<levelclear>();
			finish.AddComponent<Collider>();
			Resources.Add("levels/level" + i, level);
			terrains[i] = new GameObject("terrain" + i);
			Resources.Add("terrain/terrain" + i, terrains[i]);
		}
		// Printed after the scene is built but before its objects are woken, so this line comes
		// ahead of any Awake output.
		Engine.sceneLoaded += name => Console.WriteLine("scene: " + name);
		Application.quitting += () => {
			quit = true;
			Console.WriteLine("quit");
		};
	}

	/// <summary>
	/// Keeps PlayerPrefs in the file and loads the first scene.
	/// </summary>
	public static void Start(string prefsFile, string scene = "splash") {
		PlayerPrefs.UseFile(prefsFile);
		// Resetting quit and the finger lets Start run more than once in one process. UseFile
		// rereads the preferences from the file.
		quit = false;
		finger = null;
		Engine.Load(scene);
	}

	public static void Main() {
		// Makes the floats that Run and Show concatenate directly, such as the time scale and the
		// camera size, print with a dot in any locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start("playerprefs.txt");
		string line;
		// Stops at the end of input, or when quit is set by the "quit" command or by
		// Application.quitting. An exception from a command, including one a game script throws
		// during a frame, is printed and the loop goes on.
		while (!quit && (line = Console.ReadLine()) != null) {
			try {
				Run(line);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	public static void Run(string line) {
		// Repeated spaces are dropped. A missing argument makes a[1] throw, which Main reports.
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		switch (a[0]) {
		case "wait":
			// Seconds become frames, rounded to the nearest: "wait 0.5" gives 0.5 × 60 = 30
			// frames, while "wait 0.004" gives 0.24, which rounds to 0 and runs no frame.
			Frames((int)Math.Round(float.Parse(a[1], CultureInfo.InvariantCulture) / Engine.step));
			break;
		case "tap":
			// Presses finger 0 on the button and runs a frame so the game sees the press, then
			// releases and runs another. The press does nothing if the button's Collider is off.
			ObserverCollider button = Find(a[1]).GetComponent<ObserverCollider>() ?? throw new ArgumentException(a[1] + " is no button");
			ObserverMultiTouch.Press(0, button);
			Frames(1);
			ObserverMultiTouch.Release(0);
			Frames(1);
			break;
		case "key":
			KeyCode key = Enum.Parse<KeyCode>(a[1]);
			// The key is held for exactly one frame, so GetKeyDown is true in that frame only.
			// EndFrame records the key as held, and the next frame sees it released.
			Input.SetKey(key, true);
			Frames(1);
			Input.SetKey(key, false);
			break;
		case "touch":
		case "move":
			var position = new Vector2(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture));
			// "touch" starts a new touch with phase Began, replacing any finger already down.
			// "move" sets Moved at the new position even when no touch began. After its one frame,
			// Frames turns either phase into Stationary.
			finger = new Touch { fingerId = 0, position = position, phase = a[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved };
			Frames(1);
			break;
		case "lift":
			// Only a finger that is down can lift. Its frame shows Ended at the last position, and
			// then Frames drops the finger.
			if (finger is Touch lifted) finger = lifted with { phase = TouchPhase.Ended };
			Frames(1);
			break;
		case "finish":
			// Acts as if the selected truck drove into the finish. When "selectedcar" is unset,
			// GetInt gives 0, so the truck is Player0. Both objects must be active for Find to
			// succeed, and SendMessage throws if no script on the finish has OnTriggerEnter.
			GameObject truck = Find("Player" + PlayerPrefs.GetInt("selectedcar"));
			Find("finish").SendMessage("OnTriggerEnter", truck.GetComponent<Collider>());
			break;
		case "send":
			Find(a[1]).SendMessage(a[2]);
			break;
		case "load":
			Engine.Load(a[1]);
			break;
		case "show":
			if (a.Length > 1) {
				// Finds only an active object, then prints it and its direct children, including
				// hidden ones.
				Show(Find(a[1]), "", true);
			} else {
				Console.WriteLine("scene " + Engine.scene + ", time scale " + Time.timeScale + ", volume " + AudioListener.volume);
				// Engine.objects is in creation order, not tree order. The indent shows each
				// object's depth, but a child need not follow its parent directly.
				foreach (GameObject o in Engine.objects) {
					if (o.activeInHierarchy) Show(o, new string(' ', 2 * Depth(o.transform)), false);
				}
			}
			break;
		case "quit":
			quit = true;
			break;
		default:
			throw new ArgumentException("unknown command " + a[0]);
		}
	}

	/// <summary>
	/// Runs the frames with the finger on the screen; a finger that began or moved then stays still.
	/// </summary>
	static void Frames(int count) {
		for (int i = 0; i < count; i++) {
			Input.touches = finger is Touch t ? new[] { t } : new Touch[0];
			Engine.Frame();
			// Began or Moved becomes Stationary after one frame, and Ended removes the finger. For
			// example, "touch 10 20" followed by "wait 0.05" shows Began in one frame, then
			// Stationary in each of the 3 waited frames.
			if (finger is Touch held) finger = held.phase == TouchPhase.Ended ? null : held with { phase = TouchPhase.Stationary };
		}
		Input.touches = new Touch[0];
	}

	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

	/// <summary>
	/// The number of ancestors, 0 for a root object. Show indents two spaces per level.
	/// </summary>
	static int Depth(Transform t) => t.parent == null ? 0 : 1 + Depth(t.parent);

	static void Show(GameObject o, string indent, bool children) {
		Transform t = o.transform;
		// Position and rotation are world values, while the scale is local.
		string line = indent + o.name + (o.activeSelf ? "" : " (hidden)") + " at " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale;
		if (o.GetComponent<TextMesh>() != null) line += " text \"" + o.GetComponent<TextMesh>().text + "\"";
		if (o.GetComponent<Renderer>()?.material != null) line += " material " + o.GetComponent<Renderer>().material.name;
		if (o.GetComponent<Camera>() != null) line += " size " + o.GetComponent<Camera>().orthographicSize;
		// Reported only when a Collider exists and is disabled.
		if (o.GetComponent<Collider>()?.enabled == false) line += " collider off";
		Console.WriteLine(line);
		if (!children) return;
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i).gameObject, indent + "  ", false);
	}

	static GameObject Child(string name, GameObject parent, float x, float y, float z) {
		var o = new GameObject(name);
		// With a null parent the object is a root object, so its local position is also its world
		// position.
		o.transform.parent = parent?.transform;
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	static GameObject Hidden(GameObject o) {
		// Hiding the object before the scene's wake pass holds back its scripts' Awake until
		// SetActive(true) wakes it.
		o.SetActive(false);
		return o;
	}

	/// <summary>
	/// A touchable button at its resting scale.
	/// </summary>
	static GameObject Button(string name, GameObject parent, float width, float height, List<ObserverCollider> list) {
		GameObject o = Child(name, parent, 0, 0, 0);
		o.transform.localScale = new Vector3(width, height, 1);
		// The Collider is added before the ObserverCollider because touchable needs an enabled
		// Collider on the same object.
		o.AddComponent<Collider>();
		list.Add(o.AddComponent<ObserverCollider>());
		return o;
	}

	static Camera GuiCamera(string name, float size, float z) {
		// With the 1280×720 screen, a size of 20 gives half a view 20 units high and 20 × 1280 /
		// 720 ≈ 35.56 units wide.
		var cam = Child(name, null, 0, 0, z).AddComponent<Camera>();
		cam.orthographicSize = size;
		return cam;
	}

	static void Menu() {
		var all = new List<ObserverCollider>();
		var popup = new List<ObserverCollider>();
		GameObject camMain = Child("camMain", null, 0, 0, 0);
		// The tag lets Camera.main find this camera.
		camMain.tag = "MainCamera";
		camMain.AddComponent<Camera>();
		menu m = camMain.AddComponent<menu>();
		m.camGUI = GuiCamera("camGUI", 20, -10);
		m.mainCamPos = Child("mainCamPos", null, 0, 3, -12).transform;
		m.mainCamPos.rotation = Quaternion.Euler(0, 86.6f, 0);
		camMain.transform.position = m.mainCamPos.position;
		camMain.transform.rotation = m.mainCamPos.rotation;
		m.truckPos = new Transform[4];
		for (int i = 0; i < 4; i++) {
			// The truck spots are 10 apart along x: 0, 10, 20 and 30.
			m.truckPos[i] = Child("truckPos" + i, null, 10 * i, 2, -8).transform;
			m.truckPos[i].rotation = Quaternion.Euler(0, 306.6f, 0);
		}
		m.auClick = camMain.AddComponent<AudioSource>();
		m.auWhoosh = camMain.AddComponent<AudioSource>();
		m.soundOn = new Material("soundOn");
		m.soundOff = new Material("soundOff");

		m.btnMenu = Child("btnMenu", null, 0, 0, 0);
		Button("btnPlay", m.btnMenu, 0.8f, 0.6f, all);
		m.objSound = Button("btnSound", m.btnMenu, 3.5f, 3.5f, all);
		m.objSound.AddComponent<Renderer>();

		m.btnTruckSel = Child("btnTruckSel", null, 0, 0, 0);
		Button("btnNext", m.btnTruckSel, 5, 5, all);
		Button("btnPrev", m.btnTruckSel, 5, 5, all);
		Button("btnBack", m.btnTruckSel, 5, 3, all);
		Button("btnGo", m.btnTruckSel, 0.8f, 0.6f, all);
		// Built first and hidden last, so these children exist but their scripts are not woken
		// until shown.
		Hidden(m.btnTruckSel);

		m.btnLevels = Child("btnLevels", null, 0, 0, 0);
		// The arguments are width and height, then the viewport point. The back button sits near
		// the top left, at (0.1, 0.9).
		m.trbtnLevelsBack = Edge("btnLevelsBack", m, 3, 2, 0.1f, 0.9f, all);
		m.trbtnLevelsNext = Edge("btnLevelsNext", m, 3, 3, 0.95f, 0.5f, all);
		m.trbtnLevelsPrev = Edge("btnLevelsPrev", m, 3, 3, 0.05f, 0.5f, all);
		m.goLevelTitle = Child("goLevelTitle", m.btnLevels, 0, 9, 0);
		m.goLevelTitle.AddComponent<TextMesh>();
		Child("text", m.goLevelTitle, 0, 0, 0).AddComponent<TextMesh>();
		m.levelPages = new GameObject[Common.totalLevelPages];
		m.levels = new GameObject[Common.totalLevels];
		for (int i = 0; i < Common.totalLevels; i++) {
			// Starts a new page every ten levels, and each page sits 3 × i along x: page 2 begins
			// at level 20, at x = 60. Indexing levelPages by i / 10 needs Common.totalLevelPages
			// to be at least the number of pages.
			if (i % 10 == 0) m.levelPages[i / 10] = Child("levelPage" + i / 10, m.btnLevels, 3 * i, 0, 2);
			GameObject level = Button(i.ToString(), m.levelPages[i / 10], 6, 4, all);
			level.tag = "level";
			// Five columns and two rows per page. Level 23 lands at column 3, row 0, which is (6,
			// 3). Level 27 lands at column 2, row 1, which is (0, -3).
			level.transform.localPosition = new Vector3(-12 + 6 * (i % 5), 3 - 6 * (i % 10 / 5), 0);
			Child("unlocked", level, 0, 0, 0);
			Child("locked", level, 0, 0, 0);
			Child("cleared", level, 0, 0, 0);
			m.levels[i] = level;
		}
		Hidden(m.btnLevels);

		m.popupLoading = Hidden(Child("popupLoading", null, 0, 0, 0));
		m.popupExit = Child("popupExit", null, 0, 0, 0);
		Button("btnExitYes", m.popupExit, 1, 1, popup);
		Button("btnExitNo", m.popupExit, 1, 1, popup);
		Hidden(m.popupExit);
		// The exit popup's buttons go to a separate list, so allColliders holds only the menu
		// buttons.
		m.allColliders = all.ToArray();
		m.popupColliders = popup.ToArray();
	}

	static Transform Edge(string name, menu m, float width, float height, float x, float y, List<ObserverCollider> all) {
		var place = Button(name, m.btnLevels, width, height, all).AddComponent<AutomaticPositioning>();
		place.camGUI = m.camGUI;
		place.viewportPos = new Vector2(x, y);
		return place.transform;
	}

	static void Gameplay() {
		gameplay g = Child("scriptObject", null, 0, 0, 0).AddComponent<gameplay>();
		g.auClick = g.gameObject.AddComponent<AudioSource>();
		Camera camGUI = GuiCamera("camGUI", 10, -10);
		controls c = Child("controlsUI", null, 0, 0, 0).AddComponent<controls>();
		var wheelButton = new List<ObserverCollider>();
		// The wheel gets its own list, so controls' allColliders holds only the wheel.
		GameObject wheel = Button("steeringWheel", c.gameObject, 4, 4, wheelButton);
		wheel.transform.localPosition = new Vector3(-12, -5, 0);
		wheel.AddComponent<Renderer>();
		wheel.AddComponent<SteeringControl>().camGUI = camGUI;
		c.allColliders = wheelButton.ToArray();

		g.playerTrucks = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// All four trucks start hidden at the origin. Each has a Collider, which the "finish"
			// command passes to the finish.
			GameObject truck = Child("Player" + i, null, 0, 0, 0);
			truck.tag = "tagplayer";
			truck.AddComponent<Car>();
			truck.AddComponent<AudioSource>();
			truck.AddComponent<Collider>();
			g.playerTrucks[i] = Hidden(truck);
		}
		g.levelStartPos = new Transform[Common.totalLevels];
		// Start positions are 100 apart along x, so level 3 starts at (300, 2, 0).
		for (int i = 0; i < Common.totalLevels; i++) g.levelStartPos[i] = Child("levelStart" + i, null, 100 * i, 2, 0).transform;

		var buttons = new List<ObserverCollider>();
		g.popupGameOver = Child("popupGameOver", null, 0, 0, 0);
		foreach (string name in new[] { "btnGOHome", "btnGOLevels", "btnGORestart" }) Button(name, g.popupGameOver, 2.28f, 0.66f, buttons);
		Hidden(g.popupGameOver);
		g.popupLevelClear = Child("popupLevelClear", null, 0, 0, 0);
		foreach (string name in new[] { "btnLCHome", "btnLCLevels", "btnLCRestart", "btnNextLevel" }) Button(name, g.popupLevelClear, 2.28f, 0.66f, buttons);
		g.txtHillRatings = Child("txtHillRatings", g.popupLevelClear, 0, 1, 0).AddComponent<TextMesh>();
		g.txtTotalRatings = Child("txtTotalRatings", g.popupLevelClear, 0, 2, 0).AddComponent<TextMesh>();
		Hidden(g.popupLevelClear);
		g.popupLoading = Hidden(Child("popupLoading", null, 0, 0, 0));
		// One array holds the buttons of both popups: three from game over and four from level
		// clear.
		g.allColliders = buttons.ToArray();

		g.goSky = Child("sky", null, 0, 0, 50);
		g.goSky.AddComponent<Renderer>();
		g.matSky = new[] { new Material("sky0"), new Material("sky1"), new Material("sky2") };

		GameObject camMain = Child("camMain", null, 0, 0, 0);
		camMain.tag = "MainCamera";
		camMain.AddComponent<SmoothFollow>().camMain = camMain.AddComponent<Camera>();
	}

	static void Test() {
		test t = Child("test", null, 0, 0, 0).AddComponent<test>();
		t.levels = new GameObject[Common.totalLevels];
		// Each level object of the test scene is hidden, so its scripts stay asleep until the test
		// shows it.
		for (int i = 0; i < Common.totalLevels; i++) t.levels[i] = Hidden(Child("level" + i, null, 0, 0, 0));
		t.arrTerrainData = terrains;
	}
}
