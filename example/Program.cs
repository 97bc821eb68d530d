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

	public static void Do (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string arg = words.Length > 1 ? words [1] : null;
		switch (words [0]) {
		case "wait":
			Engine.Run (float.Parse (arg, CultureInfo.InvariantCulture));
			break;
		case "key":
			Engine.Press (Enum.Parse<KeyCode> (arg));
			break;
		case "chapter":
		case "level":
		case "ball":
			Scene.Item (words [0], int.Parse (arg)).SendMessage ("ClickItem");
			break;
		default:
			Press (words [0], arg == null ? null : (object)int.Parse (arg));
			break;
		}
		Engine.Frame ();
	}

	// The button that calls this method: the first scene script that has it.
	static void Press (string method, object value)
	{
		foreach (MonoBehaviour script in Scene.scripts) {
			if (Engine.Method (script.GetType (), method) != null) {
				script.gameObject.SendMessage (method, value);
				return;
			}
		}
		Console.WriteLine ("no button calls " + method);
	}

	// Each active label as `path: text`, each active sprite as `path [sprite]`; clear ones are left out.
	public static void Print ()
	{
		Console.WriteLine ("--");
		foreach (Transform child in Scene.root.transform)
			Print (child, child.name);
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
