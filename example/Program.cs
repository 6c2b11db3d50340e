/*
 * Drives the engine from text. Main builds the level through Start, then feeds each standard-input
 * line to Play until input ends or the game asks to quit. Play turns a line into held input, runs
 * frames of 0.02 s, and returns every value that differs from the previous snapshot, which it then
 * keeps. Start must therefore run before Play.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the host's part that Unity would do: builds the level, feeds the typed input and runs the frames.
/// Each line names the inputs held (key names, MouseX=v, MouseY=v, quit, restart) and ends with the
/// number of frames of 1/50 s to run; after it, every value that changed is printed.
/// </summary>
public static class Host {
	/// <summary>
	/// The last snapshot. A key missing from it reads as null, so every value of a newly built
	/// object counts as changed, while keys that vanish are never reported.
	/// </summary>
	static Dictionary<string, string> shown;

	public static void Main () {
		Start ();
		for (string line; !Application.quitRequested && (line = System.Console.ReadLine ()) != null;) {
			try {
				foreach (var change in Play (line))
					System.Console.WriteLine (change);
			} catch (System.Exception e) when (e is System.ArgumentException || e is System.FormatException) {
				// Only unknown key names and bad mouse numbers land here. A quit or restart word
				// earlier in the line has already been pressed, but no frames run.
				System.Console.WriteLine ("not understood: " + line);
			}
		}
	}

	public static void Start () {
		Engine.Reset ();
		Engine.LevelBuilder = level => Level.Build ();
		Level.Build ();
		shown = Values ();
	}

	public static List<string> Play (string line) {
		// For example, "W MouseX=2 10" holds W, moves the mouse 2 each frame and runs 10 frames,
		// which is 0.2 s. An empty line runs one frame with nothing held.
		var words = line.Split (' ', System.StringSplitOptions.RemoveEmptyEntries).ToList ();
		int frames = 1;
		if (words.Count > 0 && int.TryParse (words [^1], out frames))
			words.RemoveAt (words.Count - 1);
		var keys = new List<KeyCode> ();
		float moveX = 0, moveY = 0;
		foreach (var word in words) {
			if (word.StartsWith ("MouseX=")) moveX = float.Parse (word.Substring (7), CultureInfo.InvariantCulture);
			else if (word.StartsWith ("MouseY=")) moveY = float.Parse (word.Substring (7), CultureInfo.InvariantCulture);
			else if (word == "quit") Press<exit> ();
			else if (word == "restart") Press<LevelReloader> ();
			else keys.Add (System.Enum.Parse<KeyCode> (word));
		}
		// Hold moves the old keys into before, and Step copies held into before after each frame,
		// so a newly held key reads as down only in the line's first frame.
		Input.Hold (keys, moveX, moveY);
		for (int i = 0; i < frames && !Application.quitRequested; i++)
			Engine.Step (0.02f);
		var now = Values ();
		var changed = now.Where (v => shown.GetValueOrDefault (v.Key) != v.Value).Select (v => v.Key + " = " + v.Value).ToList ();
		shown = now;
		return changed;
	}

	public static GameObject Find (string name) => Engine.Objects.FirstOrDefault (o => o.name == name);

	// A menu button clears useGUILayout on its component; it can be pressed only while the menu shows.
	static void Press<T> () where T : MonoBehaviour {
		var menu = Find ("Gmen");
		if (menu.activeInHierarchy) menu.GetComponent<T> ().useGUILayout = false;
	}

	static Dictionary<string, string> Values () {
		var values = new Dictionary<string, string> {
			["Time.timeScale"] = Show (Time.timeScale),
			["Cursor.visible"] = Show (Cursor.visible),
			["Screen.lockCursor"] = Show (Screen.lockCursor),
		};
		foreach (var obj in Engine.Objects) {
			values [obj.name + ".active"] = Show (obj.activeSelf);
			values [obj.name + ".position"] = Show (obj.transform.position);
			values [obj.name + ".rotation"] = Show (obj.transform.eulerAngles);
			// Only public instance fields and unindexed properties declared by Component
			// subclasses are read, so Behaviour.enabled shows but name and gameObject do not; for
			// example, MainCamera.Camera.fieldOfView = 70. Objects that share a name overwrite
			// each other's entries.
			foreach (var part in obj.GetComponents<Component> ().Where (c => !(c is Transform)))
				foreach (var member in part.GetType ().GetMembers (BindingFlags.Public | BindingFlags.Instance).Where (m => m.DeclaringType.IsSubclassOf (typeof (Component)))) {
					string name = obj.name + "." + part.GetType ().Name + "." + member.Name;
					if (member is FieldInfo field) values [name] = Show (field.GetValue (part));
					else if (member is PropertyInfo property && property.GetIndexParameters ().Length == 0) values [name] = Show (property.GetValue (part));
				}
		}
		return values;
	}

	/// <summary>
	/// Order matters here. Dead engine objects print null before the name cases can apply, and
	/// string comes before IEnumerable so that text is not split into characters.
	/// </summary>
	static string Show (object value) => value switch {
		null => "null",
		UnityEngine.Object obj when !obj => "null",
		GameObject obj => obj.name,
		Component part => part.name,
		float number => number.ToString ("0.###", CultureInfo.InvariantCulture),
		string text => text,
		IEnumerable list => "[" + string.Join (", ", list.Cast<object> ().Select (Show)) + "]",
		_ => value.ToString (),
	};
}
