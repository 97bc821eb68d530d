// Stand-in for the rest of Unity's engine (UnityEngine) that the game's scripts name: time, input,
// the application, PlayerPrefs, logs, coroutine yields, renderer parts (state only), audio and 2D physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeScale = 1;

		/// <summary>
		/// A fixed frame of 1/60 second times timeScale, unlike Unity, where it is measured each
		/// frame; timeScale 0 gives 0.
		/// </summary>
		public static float deltaTime {
			get { return timeScale / 60f; }
		}

		public static float unscaledDeltaTime {
			get { return 1 / 60f; }
		}
	}

	public enum KeyCode
	{
		None,
		Escape,
		K,
	}

	public static class Input
	{
		internal static KeyCode down;

		public static bool GetKeyDown (KeyCode key)
		{
			return key != KeyCode.None && key == down;
		}
	}

	/// <summary>
	/// Always 720 by 1280 here, unlike Unity, which reports the real screen.
	/// </summary>
	public static class Screen
	{
		public static int width {
			get { return 720; }
		}

		public static int height {
			get { return 1280; }
		}
	}

	public static class Application
	{
		public static int targetFrameRate;

		// Raised by Quit: the host ends the game.
		public static event Action quitting;

		public static void Quit ()
		{
			Debug.Log ("Application.Quit");
			if (quitting != null)
				quitting ();
		}

		internal static void ResetQuitting ()
		{
			quitting = null;
		}

		// Nothing is opened: the address is printed.
		public static void OpenURL (string url)
		{
			Debug.Log ("OpenURL: " + url);
		}
	}

	// Kept in memory; Load and Save keep them in a file between runs.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object> ();
		static string file;

		public static int GetInt (string key, int defaultValue = 0)
		{
			return values.TryGetValue (key, out object v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue = 0)
		{
			return values.TryGetValue (key, out object v) && v is float f ? f : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			return values.TryGetValue (key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
		}

		public static void SetFloat (string key, float value)
		{
			values [key] = value;
		}

		public static void SetString (string key, string value)
		{
			values [key] = value;
		}

		public static void DeleteAll ()
		{
			values.Clear ();
		}

		// Each line: key, a type letter (i, f or s) and the value, separated by tabs.
		public static void Load (string path)
		{
			file = path;
			values.Clear ();
			if (!File.Exists (path))
				return;
			foreach (string line in File.ReadAllLines (path)) {
				string[] p = line.Split ('\t');
				if (p.Length != 3)
					continue;
				if (p [1] == "i")
					values [p [0]] = int.Parse (p [2], CultureInfo.InvariantCulture);
				else if (p [1] == "f")
					values [p [0]] = float.Parse (p [2], CultureInfo.InvariantCulture);
				else
					values [p [0]] = p [2];
			}
		}

		public static void Save ()
		{
			if (file == null)
				return;
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, object> kv in values) {
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				lines.Add (kv.Key + "\t" + type + "\t" + Convert.ToString (kv.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines (file, lines);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public class SerializeField : Attribute
	{
	}

	public class HideInInspector : Attribute
	{
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header)
		{
		}
	}

	public class YieldInstruction
	{
		internal float until;
	}

	// Waits in scaled time.
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal YieldInstruction wait;
		internal int frame;
	}

	public class Sprite : Object
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public int sortingOrder;
	}

	public class TrailRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		public float startWidth, endWidth;
		public Color startColor, endColor;
		Vector3[] positions = new Vector3[0];

		public int positionCount {
			get { return positions.Length; }
			set { Array.Resize (ref positions, value); }
		}

		public void SetPosition (int index, Vector3 position)
		{
			positions [index] = position;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	public enum TextureFormat
	{
		RGB24,
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp,
	}

	// Keeps its size and what was read into it; there is no screen to read pixels from.
	public class Texture2D : Object
	{
		public int width, height;
		public TextureWrapMode wrapMode;
		public Rect readRect;
		public bool applied;

		public Texture2D (int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels (Rect source, int destX, int destY)
		{
			readRect = source;
			applied = false;
		}

		public void Apply ()
		{
			applied = true;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// A clip plays for its length; nothing is heard.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float end = -1;

		public bool isPlaying {
			get { return Time.unscaledTime < end; }
		}

		public void PlayOneShot (AudioClip clip)
		{
			this.clip = clip;
			end = Time.unscaledTime + clip.length;
			Debug.Log (name + " plays " + clip.name);
		}

		public void Stop ()
		{
			end = -1;
		}
	}

	public class Collider2D : Behaviour
	{
		internal virtual float WorldRadius {
			get { return 0; }
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override float WorldRadius {
			get { return radius * Mathf.Abs (transform.lossyScale.x); }
		}
	}

	public class Collision2D
	{
		public GameObject gameObject { get; private set; }

		public Collision2D (GameObject other)
		{
			gameObject = other;
		}

		public Transform transform {
			get { return gameObject.transform; }
		}
	}

	public enum ForceMode2D
	{
		Force,
		Impulse,
	}

	// Under gravity the body falls and moves with its velocity; without, it only keeps the velocity.
	public class Rigidbody2D : Behaviour
	{
		public float gravityScale = 1;
		public Vector2 velocity;

		/// <summary>
		/// The mode is ignored and the force is added to the velocity whole, unlike Unity, where
		/// Force is spread over the step and divided by the mass.
		/// </summary>
		public void AddForce (Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			velocity = new Vector2 (velocity.x + force.x, velocity.y + force.y);
		}

		internal void Step (float dt)
		{
			if (gravityScale == 0)
				return;
			velocity.y -= 9.81f * gravityScale * dt;
			transform.position = transform.position + (Vector3)(velocity * dt);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call)
		{
			listeners.Add (call);
		}

		public void Invoke ()
		{
			foreach (UnityAction call in listeners.ToArray ())
				call ();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	// Game.cs only names this namespace.
	static class Unused
	{
	}
}
