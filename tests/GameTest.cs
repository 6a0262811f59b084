using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the app anew (engine, PlayerPrefs in a file of its own) and plays through the player's commands.
/// </summary>
public abstract class GameTest {
	static bool registered;

	protected GameTest() {
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "escape_test_prefs.txt");
		File.Delete(PlayerPrefs.FilePath);
		Engine.Out = null;
		Engine.Reset();
		if(!registered) {
			Player.Register();
			registered = true;
		}
	}

	// opens a scene as the player does and runs it until it waits for the person
	protected void Load(string scene) {
		SceneManager.LoadScene(scene);
		Engine.RunUntilIdle();
	}

	// the person's commands, each followed by the frames the player runs; the game must throw nothing
	protected void Do(params string[] lines) {
		foreach(string line in lines) {
			Player.Execute(line);
			Engine.RunUntilIdle();
			Assert.DoesNotContain(Engine.Lines, l => l.StartsWith("error:") || l.StartsWith("unknown:") || l.StartsWith("bad argument:"));
		}
	}

	// one command per key, e.g. Keys("laserlock.OnButtonTap", 4, 8)
	protected static string[] Keys(string method, params int[] keys) => keys.Select(k => method + " " + k).ToArray();

	protected static bool Printed(string text) => Engine.Lines.Any(l => l.Contains(text));

	protected static string Scene => SceneManager.GetActiveScene().name;

	protected static T Root<T>() where T : class => Player.Root as T;

	// a serialized field as the scene holds it (private, or on a base class)
	protected static T F<T>(object o, string name) {
		for(Type t = o.GetType(); ; t = t.BaseType) {
			if(t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly) is FieldInfo f) return (T)f.GetValue(o);
		}
	}
}
