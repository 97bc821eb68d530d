// Starts the game: loads the scene, then takes one command a line from standard input (see README.md).
// After each line one frame runs and the screen is printed.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	static bool quit;

	public static void Main ()
	{
		PlayerPrefs.Load (System.IO.Path.Combine (AppContext.BaseDirectory, "playerprefs.txt"));
		Start ();
		Print ();
		string line;
		while (!quit && (line = Console.ReadLine ()) != null) {
			Do (line);
			Print ();
		}
		PlayerPrefs.Save ();
	}

	// Loads the scene and runs its first frame.
	public static void Start ()
	{
		quit = false;
		Application.quitting += () => quit = true;
		Scene.Load ();
		Engine.Frame ();
	}

	// A line it can't read gets a short message, and no frame runs.
	public static void Do (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string arg = words.Length > 1 ? words [1] : null;
		int n = 0;
		if (arg != null && words [0] != "wait" && words [0] != "key" && !int.TryParse (arg, out n)) {
			Console.WriteLine (arg + " is not a number");
			return;
		}
		switch (words [0]) {
		case "wait":
			if (!float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
				Console.WriteLine ("wait takes seconds");
				return;
			}
			Engine.Run (seconds);
			break;
		case "key":
			if (arg == null || !Enum.IsDefined (typeof (KeyCode), arg)) {
				Console.WriteLine ("no key " + arg);
				return;
			}
			Engine.Press (Enum.Parse<KeyCode> (arg));
			break;
		case "chapter":
		case "level":
		case "ball":
			GameObject item = arg == null ? null : Scene.Item (words [0], n);
			if (item == null) {
				Console.WriteLine ("no " + words [0] + " " + arg + " on screen");
				return;
			}
			item.SendMessage ("ClickItem");
			break;
		default:
			Press (words [0], arg == null ? null : (object)n);
			break;
		}
		Engine.Frame ();
	}

	// The button on the screen that calls this handler (with this argument, if given) is pressed.
	static void Press (string method, object value)
	{
		foreach (var b in Scene.buttons) {
			if (b.method == method && (value == null || value.Equals (b.arg)) && b.button.activeInHierarchy) {
				b.script.gameObject.SendMessage (method, b.arg);
				return;
			}
		}
		Console.WriteLine ("no button on screen calls " + method + (value == null ? "" : " " + value));
	}

	// Each active label as `path: text`, each active sprite as `path [sprite]` (clear ones are left
	// out), then each ball in play as `Ball [sprite] (x, y, z)`.
	public static void Print ()
	{
		Console.WriteLine ("--");
		foreach (Transform child in Scene.root.transform)
			Print (child, child.name);
		foreach (Ball ball in Scene.game.playingBallList)
			if (ball != null)
				Console.WriteLine ("Ball [" + ball.sprRend.sprite.name + "] " + ball.transform.position);
	}

	static void Print (Transform t, string path)
	{
		if (!t.gameObject.activeSelf)
			return;
		UILabel label = t.GetComponent<UILabel> ();
		if (label != null && label.enabled && label.alpha > 0 && label.text != "")
			Console.WriteLine (path + ": " + label.text);
		UISprite sprite = t.GetComponent<UISprite> ();
		if (sprite != null && sprite.enabled && sprite.alpha > 0)
			Console.WriteLine (path + " [" + sprite.spriteName + "]");
		foreach (Transform child in t)
			Print (child, path + "/" + child.name);
	}
}
