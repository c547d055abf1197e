// The start: sets the host up (paths, web stand-in, scenes), loads the scene named on the command
// line and runs frames from typed lines that stand in for the player's devices.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// Guards scene registration, so a second Setup only resets the host settings.
	/// </summary>
	static bool registered;

	// Host settings back to their defaults, the save folder set, the web stand-in up and the scenes registered.
	public static void Setup (string persistentDataPath)
	{
		// A relative --data path resolves against the current directory, and the folder is created
		// if it is absent.
		Application.persistentDataPath = Path.GetFullPath (persistentDataPath);
		Directory.CreateDirectory (Application.persistentDataPath);
		Application.dataPath = AppContext.BaseDirectory.TrimEnd ('/', '\\');
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.isEditor = false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		WebStandIn.Down = false;
		// Every setting a typed line can change is reset here, so each Setup starts from the same
		// state.
		MatchScene.Team = PunTeams.Team.red;
		Social.Active = null;
		GooglePlayGames.PlayGamesPlatform.SelectUIAnswer = GooglePlayGames.BasicApi.SavedGame.SelectUIStatus.SavedGameSelected;
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + WebStandIn.Start (Application.persistentDataPath));
		if (registered)
			return;
		registered = true;
		SceneManager.RegisterScene (0, "menu", MenuScene.Build);
		SceneManager.RegisterScene (1, "match", MatchScene.Build);
		SceneManager.RegisterScene (2, "training", TrainingScene.Build);
	}
}

public static class Program
{
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static int Main (string[] args)
	{
		// t > 0 skips index 0, which holds the scene name; a --team with no following word leaves
		// orange.
		int t = Array.IndexOf (args, "--team");
		string team = t > 0 && t + 1 < args.Length ? args [t + 1] : "orange";
		// && binds tighter than ||. Usage is printed when there are no arguments, when the first
		// is not a scene name, or when the team word is neither orange nor purple.
		if (args.Length == 0 || args [0] != "menu" && args [0] != "match" && args [0] != "training" || team != "orange" && team != "purple") {
			Console.Error.WriteLine ("usage: dotnet run --project example -- menu|match|training [--data DIR] [--platform NAME] [--team orange|purple]");
			return 1;
		}
		int d = Array.IndexOf (args, "--data");
		Game.Setup (d > 0 && d + 1 < args.Length ? args [d + 1] : "savedata");
		int p = Array.IndexOf (args, "--platform");
		if (p > 0 && p + 1 < args.Length) {
			// Platform names parse case-insensitively, and any name ending in Editor, such as
			// WindowsEditor, also sets isEditor.
			Application.platform = (RuntimePlatform)Enum.Parse (typeof (RuntimePlatform), args [p + 1], true);
			Application.isEditor = args [p + 1].EndsWith ("Editor", StringComparison.OrdinalIgnoreCase);
		}
		// Blue is the team shown as purple.
		MatchScene.Team = team == "purple" ? PunTeams.Team.blue : PunTeams.Team.red;
		// Setup has already reset Team to red, so the choice set just above is the one kept. The
		// scene loads by the name given first.
		SceneManager.LoadScene (args [0]);
		string line;
		while ((line = Console.In.ReadLine ()) != null) {
			// Words are split on spaces and tabs with empty entries dropped, so blank lines are
			// skipped.
			string[] w = line.Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			if (w [0] == "quit")
				break;
			try {
				Run (w);
			} catch (Exception e) {
				// Reflection wraps errors from Command and Call in TargetInvocationException;
				// unwrapping shows the real message. An index past the typed words reads as a
				// missing argument, and the loop carries on after any error.
				Exception x = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Console.Out.WriteLine ("Error: " + (x is IndexOutOfRangeException ? "missing argument" : x.Message));
			}
		}
		return 0;
	}

	static void Run (string[] w)
	{
		switch (w [0]) {
		case "step":
			// Advances the host by the given seconds, parsed with invariant rules.
			Host.Step (float.Parse (w [1], inv));
			break;
		case "call":
			// call OBJECT TYPE METHOD ARGS: everything after the method name is passed on as
			// arguments.
			Call (Find (w [1]), w [2], w [3], w.Skip (4).ToArray ());
			break;
		case "axis":
			Input.SetAxis (w [1], float.Parse (w [2], inv));
			break;
		case "key":
			KeyCode key;
			if (!Enum.TryParse (w [1], true, out key) || !Enum.IsDefined (typeof(KeyCode), key))
				throw new Exception ("no key " + w [1]);
			Input.PressKey (key);
			break;
		case "touch":
			// The phase defaults to enter.
			string phase = w.Length > 3 ? w [3] : "enter";
			if (phase != "enter" && phase != "stay" && phase != "exit")
				throw new Exception ("phase is enter, stay or exit");
			Host.Touch (Find (w [1]), Find (w [2]), phase);
			break;
		case "show":
			Show (Find (w [1]));
			break;
		default:
			if (!SceneCommand (w))
				throw new Exception ("unknown line: " + string.Join (" ", w));
			break;
		}
	}

	static bool SceneCommand (string[] w)
	{
		Type scene;
		// The active scene's name picks which Command to try.
		switch (SceneManager.GetActiveScene ().name) {
		case "menu": scene = typeof(MenuScene); break;
		case "match": scene = typeof(MatchScene); break;
		case "training": scene = typeof(TrainingScene); break;
		default: return false;
		}
		MethodInfo command = scene.GetMethod ("Command", new[] { typeof(string[]) });
		// GetMethod finds only public methods here, so a scene class without a public
		// Command(string[]) yields false, like an unrecognised line.
		return command != null && (bool)command.Invoke (null, new object[] { w });
	}

	static GameObject Find (string name)
	{
		GameObject go = Host.Find (name);
		if (go == null)
			throw new Exception ("no object " + name);
		return go;
	}

	static void Call (GameObject go, string typeName, string methodName, string[] args)
	{
		// Types from this assembly are searched before Unity's, and the first Component type with
		// that simple name is used.
		Type type = typeof(Game).Assembly.GetTypes ().Concat (typeof(MonoBehaviour).Assembly.GetTypes ())
			.FirstOrDefault (t => t.Name == typeName && typeof(Component).IsAssignableFrom (t));
		if (type == null)
			throw new Exception ("no component type " + typeName);
		// The first component that is an instance of the type is used, so a subclass component
		// also matches.
		Component c = go.GetComponents<Component> ().FirstOrDefault (type.IsInstanceOfType);
		if (c == null)
			throw new Exception (go.name + " has no " + typeName);
		// Walks from the type up through its bases with DeclaredOnly, so a derived method is found
		// before an inherited one. Among overloads the first with the right argument count is
		// taken, and a failed conversion throws instead of trying the next.
		for (Type t = type; t != null; t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)) {
				ParameterInfo[] ps = m.GetParameters ();
				if (m.Name != methodName || ps.Length != args.Length)
					continue;
				object[] values = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
					values [i] = Convert (args [i], ps [i].ParameterType);
				object result = m.Invoke (m.IsStatic ? null : c, values);
				// A returned IEnumerator is run as a coroutine on that component, not just
				// created.
				if (result is IEnumerator && c is MonoBehaviour)
					((MonoBehaviour)c).StartCoroutine ((IEnumerator)result);
				return;
			}
		}
		throw new Exception (typeName + " has no " + methodName + " taking " + args.Length + " arguments");
	}

	/// <summary>
	/// bool.Parse accepts true or false in any case, and enum names are case-insensitive. A
	/// GameObject argument is an object name; for a Component argument, the first matching
	/// component on that object is passed.
	/// </summary>
	static object Convert (string s, Type type)
	{
		if (type == typeof(string))
			return s;
		if (type == typeof(int))
			return int.Parse (s, inv);
		if (type == typeof(float))
			return float.Parse (s, inv);
		if (type == typeof(bool))
			return bool.Parse (s);
		if (type.IsEnum)
			return Enum.Parse (type, s, true);
		if (type == typeof(GameObject))
			return Find (s);
		if (typeof(Component).IsAssignableFrom (type)) {
			Component c = Find (s).GetComponents<Component> ().FirstOrDefault (type.IsInstanceOfType);
			if (c == null)
				throw new Exception (s + " has no " + type.Name);
			return c;
		}
		throw new Exception ("cannot pass a " + type.Name);
	}

	static void Show (GameObject go)
	{
		Vector3 p = go.transform.position;
		// Prints, for example, "BallSpawn active True/True at (0, 4.61, 0)", with at most two
		// decimals.
		Console.Out.WriteLine (string.Format (inv, "{0} active {1}/{2} at ({3:0.##}, {4:0.##}, {5:0.##})",
			go.name, go.activeSelf, go.activeInHierarchy, p.x, p.y, p.z));
		ShowParts (go.transform);
	}

	static void ShowParts (Transform t)
	{
		// Depth-first over the object and all its descendants, one line per Text, Image or Slider,
		// each prefixed by its path from the root. Newlines in text print as \n.
		string path = PathOf (t);
		foreach (Component c in t.GetComponents<Component> ()) {
			if (c is Text)
				Console.Out.WriteLine ("  " + path + " text: " + (((Text)c).text ?? "").Replace ("\n", "\\n"));
			else if (c is Image)
				Console.Out.WriteLine (string.Format (inv, "  {0} image: fill {1:0.##} sprite {2}", path, ((Image)c).fillAmount,
					((Image)c).sprite != null ? ((Image)c).sprite.name : "none"));
			else if (c is Slider)
				Console.Out.WriteLine (string.Format (inv, "  {0} slider: {1:0.##}", path, ((Slider)c).value));
		}
		for (int i = 0; i < t.childCount; i++)
			ShowParts (t.GetChild (i));
	}

	static string PathOf (Transform t)
	{
		// Builds the path root first, for example CarControlsCanvas/BoostBar.
		return t.parent == null ? t.name : PathOf (t.parent) + "/" + t.name;
	}
}
