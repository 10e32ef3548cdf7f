using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the example's scenes with its own PlayerPrefs file and the game's built-in lock
/// flags, as a new start of the game would have them, and reads what the game printed.
/// </summary>
public abstract class GameTest : IDisposable {
	static readonly FieldInfo table = typeof(Common).GetField("gameDictionary", BindingFlags.NonPublic | BindingFlags.Static);
	static readonly Dictionary<string, string> builtIn = new Dictionary<string, string>((Dictionary<string, string>)table.GetValue(null));
	protected readonly string prefs = Path.GetTempFileName();
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest() {
		table.SetValue(null, new Dictionary<string, string>(builtIn));
		gameplay.isShowLevels = false;
		menu.selectedLevel = 0;
		PlayerPrefs.UseFile(prefs);
		Console.SetOut(output);
	}

	public void Dispose() {
		Console.SetOut(console);
		File.Delete(prefs);
	}

	/// <summary>
	/// A new start of the game: the built-in table again, and what the PlayerPrefs file holds.
	/// </summary>
	protected void Start(string scene) {
		table.SetValue(null, new Dictionary<string, string>(builtIn));
		Host.Start(prefs, scene);
	}

	protected void Play(int level, int truck) {
		File.WriteAllText(prefs, "selectedcar=" + truck + "\n");
		menu.selectedLevel = level;
		Start("gameplay");
	}

	protected static void Do(params string[] commands) {
		foreach (string command in commands) Host.Run(command);
	}

	protected string[] Ads => output.ToString().Split('\n').Where(l => l.StartsWith("ad: ")).Select(l => l.Trim()).ToArray();

	protected static GameObject Find(string name) => GameObject.Find(name);

	protected static void Near(Vector3 expected, Vector3 actual) {
		Assert.Equal(expected.x, actual.x, 2);
		Assert.Equal(expected.y, actual.y, 2);
		Assert.Equal(expected.z, actual.z, 2);
	}
}
