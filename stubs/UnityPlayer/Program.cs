// Stands in for the Unity player on the phone: it loads scene "Loading" with the game's start on one
// object, runs frames, and plays the part of the screen, the fingers, the back key, the physics engine's
// contacts and the Android side, from typed commands (one a line, from standard input or the file named):
//   wait S | click NAME | touch down|move|up X Y | key escape | hit A B | send OBJECT METHOD ARG | show
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	const float Frame = 1f / 30;

	static int Main (string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader (args [0]) : Console.In;
		Engine.Log = Console.Out;
		Engine.LoadScene ("Loading");
		new GameObject ("Loading").AddComponent<GameStart> ();
		Engine.Step (Frame);
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine ()) != null) {
			string[] w = line.Trim ().Split (' ', 4, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w [0].StartsWith ("#")) {
				continue;
			}
			Console.WriteLine ("> " + line.Trim ());
			try {
				Run (w);
			} catch (Exception e) {
				Console.WriteLine ("! " + e.Message);
			}
		}
		if (Engine.QuitRequested) {
			Console.WriteLine ("[player] quit");
		}
		// As the player does when the game ends.
		PlayerPrefs.Save ();
		return 0;
	}

	static void Run (string[] w)
	{
		switch (w [0]) {
		case "wait":
			for (float t = 0; t < Number (w [1]) && !Engine.QuitRequested; t += Frame) {
				Engine.Step (Frame);
			}
			break;
		case "click":
			UICamera.Notify (Active (w [1]), "OnClick", null);
			Engine.Step (Frame);
			break;
		case "touch":
			TouchPhase phase = w [1] == "down" ? TouchPhase.Began : w [1] == "move" ? TouchPhase.Moved : TouchPhase.Ended;
			Engine.Touch (phase, new Vector2 (Number (w [2]), Number (w [3])));
			Engine.Step (Frame);
			break;
		case "key":
			Engine.Key (KeyCode.Escape, true);
			Engine.Step (Frame);
			Engine.Key (KeyCode.Escape, false);
			Engine.Step (Frame);
			break;
		case "hit":
			if (!Engine.Hit (Active (w [1]), Active (w [2]))) {
				Console.WriteLine ("! no contact");
			}
			Engine.Step (Frame);
			break;
		case "send":
			Active (w [1]).SendMessage (w [2], w.Length > 3 ? w [3] : null);
			Engine.Step (Frame);
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("! unknown command");
			break;
		}
	}

	static float Number (string s)
	{
		return float.Parse (s, CultureInfo.InvariantCulture);
	}

	/// <summary>The active object of that name or path, the one on the current screen first, else the newest;
	/// "NAME#N" is the N-th (from 0) active one in the order they were made (e.g. pooled copies).</summary>
	static GameObject Active (string name)
	{
		string[] at = name.Split ('#');
		name = at [0];
		string[] seg = name.Split ('/');
		var found = Engine.Objects.Where (g => g.activeInHierarchy && Path (g).EndsWith (name) && g.name.Replace ("(Clone)", "") == seg [seg.Length - 1]).ToList ();
		var state = NGUIManager.Instance.CurrentState as jalriNor.Legion.UI.AbsNGUIState;
		GameObject go = at.Length > 1 ? found.ElementAtOrDefault (int.Parse (at [1])) : found.LastOrDefault (g => state != null && Path (g).StartsWith (Path (state.go) + "/")) ?? found.LastOrDefault ();
		if (go == null) {
			throw new Exception ("no active object " + name);
		}
		return go;
	}

	static string Path (GameObject go)
	{
		string path = go.name.Replace ("(Clone)", "");
		for (Transform t = go.transform.parent; t != null; t = t.parent) {
			path = t.name.Replace ("(Clone)", "") + "/" + path;
		}
		return path;
	}

	/// <summary>The current screen, then every active widget that shows: label texts, sprite names, anchors.</summary>
	static void Show ()
	{
		var state = NGUIManager.Instance.CurrentState;
		Console.WriteLine ("state: " + (state == null ? "none" : state.Key ()));
		foreach (var go in Engine.Objects.Where (g => g.activeInHierarchy)) {
			UIWidget w = go.GetComponent<UIWidget> ();
			if (w != null && w.enabled) {
				string text = w is UILabel ? "label \"" + ((UILabel)w).text + "\"" : w is UISprite ? "sprite " + ((UISprite)w).spriteName : w.GetType ().Name;
				UIAnchor anchor = go.GetComponent<UIAnchor> ();
				Console.WriteLine ("  " + Path (go) + ": " + text + (anchor == null ? "" : " at " + anchor.relativeOffset));
			}
		}
	}
}
