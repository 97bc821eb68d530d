// Each test starts the game afresh, as the example does, and drives it with the example's commands.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	static readonly TextWriter console = Console.Out;
	protected StringWriter log = new StringWriter ();

	protected Game game {
		get { return Scene.game; }
	}

	protected GameTest ()
	{
		Engine.Reset ();
		UnityEngine.Random.InitState (7);
		Console.SetOut (log);
	}

	public void Dispose ()
	{
		Engine.Reset ();
		Console.SetOut (console);
	}

	// The daily bonus already taken today, so that the menu opens at once.
	protected static void TakenToday (int day = 0)
	{
		DailyBonus.CurrentDailyBonus = string.Format ("{0}:{1}:{2}:{3}", DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year, day);
	}

	protected void Start ()
	{
		Program.Start ();
	}

	// Each line as a player's: it presses only what is on the screen, and no script fails.
	protected void Do (params string[] lines)
	{
		StringBuilder said = log.GetStringBuilder ();
		foreach (string line in lines) {
			int from = said.Length;
			Program.Do (line);
			string output = said.ToString (from, said.Length - from);
			Assert.DoesNotContain ("on screen", output);
			Assert.DoesNotContain ("Exception", output);
		}
	}

	protected static T Get<T> (object target, string field)
	{
		return (T)Scene.Get (target, field);
	}

	protected static GameObject Find (string path)
	{
		Transform t = Scene.root.transform;
		foreach (string name in path.Split ('/')) {
			Transform next = null;
			foreach (Transform child in t)
				if (child.name == name && next == null)
					next = child;
			t = next;
		}
		return t.gameObject;
	}

	protected static string Text (string path)
	{
		return Find (path).GetComponent<UILabel> ().text;
	}
}
