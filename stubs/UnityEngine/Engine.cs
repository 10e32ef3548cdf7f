// Stand-in for the Unity engine's player loop and services: scene loading, the script lifecycle,
// coroutines, Time, Input, Screen, Application, Resources, PlayerPrefs and Debug. Engine holds the few
// members the host uses to drive it: register and load scenes, run a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		/// <summary>
		/// One frame is 1/60 s.
		/// </summary>
		public const float step = 1 / 60f;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<Routine> routines = new List<Routine>();
		static bool building;
		static string pending;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double at;
		}

		/// <summary>
		/// The objects of the current scene, in the order they were made.
		/// </summary>
		public static List<GameObject> objects { get; private set; } = new List<GameObject>();
		public static string scene { get; private set; }
		public static int frameCount { get; private set; }
		public static event Action<string> sceneLoaded;

		/// <summary>
		/// The host's builder makes the scene's objects, as the editor saved them.
		/// </summary>
		public static void AddScene(string name, Action build) => scenes[name] = build;

		/// <summary>
		/// Drops every object of the old scene, with its coroutines, builds the new one, then wakes it.
		/// </summary>
		public static void Load(string name) {
			if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("no scene named " + name);
			foreach (GameObject o in objects) o.inScene = false;
			objects = new List<GameObject>();
			routines.Clear();
			pending = null;
			scene = name;
			building = true;
			try {
				build();
			} finally {
				building = false;
			}
			sceneLoaded?.Invoke(name);
			foreach (GameObject o in objects.ToArray()) {
				if (o.transform.parent == null) Wake(o);
			}
		}

		internal static void LoadAtEndOfFrame(string name) => pending = name;

		/// <summary>
		/// Start before a script's first Update, then Update, coroutines and LateUpdate on the enabled
		/// scripts of active objects; a requested scene loads at the end.
		/// </summary>
		public static void Frame() {
			frameCount++;
			Time.Advance();
			List<MonoBehaviour> scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour m in scripts) {
				if (!m.started && Live(m)) {
					m.started = true;
					Call(m, "Start", null);
				}
			}
			foreach (MonoBehaviour m in scripts) {
				if (m.started && Live(m)) Call(m, "Update", null);
			}
			foreach (Routine r in routines.ToArray()) {
				if (r.frame < frameCount && Time.now >= r.at && r.owner.gameObject.live) Resume(r);
			}
			foreach (MonoBehaviour m in scripts) {
				if (m.started && Live(m)) Call(m, "LateUpdate", null);
			}
			Input.EndFrame();
			if (pending != null) Load(pending);
		}

		static bool Live(MonoBehaviour m) => m.enabled && m.gameObject.live;

		/// <summary>
		/// Awake, once, on the scripts of an active object in the scene and of its active children.
		/// </summary>
		internal static void Wake(GameObject o) {
			if (building || !o.live) return;
			foreach (Component c in o.components.ToArray()) {
				if (c is MonoBehaviour m && !m.awoken) {
					m.awoken = true;
					Call(m, "Awake", null);
				}
			}
			foreach (Transform child in o.transform.children.ToArray()) Wake(child.gameObject);
		}

		internal static MethodInfo Method(Type type, string name) {
			if (!methods.TryGetValue((type, name), out MethodInfo method)) {
				method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(type, name)] = method;
			}
			return method;
		}

		/// <summary>
		/// Calls the script's method of that name, if it has one; its exception propagates as it is.
		/// </summary>
		internal static object Call(MonoBehaviour m, string name, object value) {
			MethodInfo method = Method(m.GetType(), name);
			if (method == null) return null;
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			return method.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>
		/// Runs to the first yield at once; null waits a frame, WaitForSeconds waits scaled time.
		/// </summary>
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
		}

		static void Resume(Routine r) {
			if (!r.body.MoveNext()) {
				routines.Remove(r);
				return;
			}
			r.frame = frameCount;
			r.at = r.body.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		internal static double now;

		internal static void Advance() {
			unscaledDeltaTime = Engine.step;
			deltaTime = Engine.step * timeScale;
			now += deltaTime;
		}
	}

	public enum KeyCode { Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>
	/// The host sets the touches, keys and mouse for the coming frame.
	/// </summary>
	public static class Input {
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3], buttonsBefore = new bool[3];

		public static Touch[] touches { get; set; } = new Touch[0];
		public static Vector3 mousePosition { get; set; }

		public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !keysBefore.Contains(key);
		public static bool GetMouseButtonDown(int button) => buttons[button] && !buttonsBefore[button];
		public static bool GetMouseButtonUp(int button) => !buttons[button] && buttonsBefore[button];

		public static void SetKey(KeyCode key, bool down) {
			if (down) keys.Add(key);
			else keys.Remove(key);
		}

		public static void SetMouseButton(int button, bool down) => buttons[button] = down;

		internal static void EndFrame() {
			buttons.CopyTo(buttonsBefore, 0);
			keysBefore.Clear();
			keysBefore.UnionWith(keys);
		}
	}

	public static class Screen {
		public static int width => 1280;
		public static int height => 720;
	}

	public enum RuntimePlatform { OSXEditor = 0, LinuxPlayer = 13 }

	public static class Application {
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		/// <summary>
		/// The host ends when the game quits.
		/// </summary>
		public static event Action quitting;

		public static void Quit() => quitting?.Invoke();

		public static void LoadLevel(string name) => Engine.LoadAtEndOfFrame(name);
	}

	/// <summary>
	/// Assets the host registers: they stay out of the scene until instantiated.
	/// </summary>
	public static class Resources {
		static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

		public static Object Load(string path) => assets.TryGetValue(path, out GameObject asset) ? asset : null;

		public static void Add(string path, GameObject asset) {
			TakeOut(asset);
			assets[path] = asset;
		}

		static void TakeOut(GameObject o) {
			Engine.objects.Remove(o);
			o.inScene = false;
			foreach (Transform child in o.transform.children) TakeOut(child.gameObject);
		}
	}

	/// <summary>
	/// Kept in a plain key=value text file, written at every change.
	/// </summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		/// <summary>
		/// The host keeps the preferences in this file and reads what it already holds.
		/// </summary>
		public static void UseFile(string path) {
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				int i = line.IndexOf('=');
				if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
			}
		}

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static string GetString(string key) => values.TryGetValue(key, out string value) ? value : "";
		public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
		public static void SetInt(string key, int value) => SetString(key, value.ToString());

		public static void SetString(string key, string value) {
			values[key] = value;
			if (file != null) File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(string sceneName) => Engine.LoadAtEndOfFrame(sceneName);
	}
}
