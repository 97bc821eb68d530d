// Stand-in for Unity's engine (UnityEngine): objects, the hierarchy and components, only as far as the
// game's scripts use them. Nothing is drawn; the life cycle is run by Engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return o != null;
		}

		public override bool Equals (object o)
		{
			return ReferenceEquals (this, o);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		internal Object Copy ()
		{
			return (Object)MemberwiseClone ();
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Engine.Clone (original, null, position, rotation);
		}

		public static T Instantiate<T> (T original, Transform parent) where T : Object
		{
			return Engine.Clone (original, parent, null, null);
		}

		public static void Destroy (Object o)
		{
			Engine.doomed.Add (o);
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return Engine.Find<T> ();
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which keeps the object through scene loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object o)
		{
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool live;
		internal bool active = true;

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
		}

		public Transform transform { get; private set; }

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!live || was == activeInHierarchy)
				return;
			if (was)
				Engine.Disable (this);
			else
				Engine.Wake (this);
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T found)
					return found;
			return default (T);
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			if (live && activeInHierarchy)
				Engine.Wake (this);
			return c;
		}

		// Calls the method of that name, whatever its access, on each behaviour of this object.
		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component c in components.ToArray ())
				if (c is Behaviour b)
					Engine.Call (b, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		// Setting the parent keeps the world position.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				Attach (value);
				position = world;
			}
		}

		internal void Attach (Transform newParent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add (this);
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			// Parent rotation plays no part here, unlike Unity, where the world position also
			// turns with the parent's rotation.
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale (parentTransform.lossyScale, localPosition); }
			set {
				if (parentTransform == null) {
					localPosition = value;
				} else {
					Vector3 d = value - parentTransform.position, s = parentTransform.lossyScale;
					localPosition = new Vector3 (d.x / s.x, d.y / s.y, d.z / s.z);
				}
			}
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awake, started;

		public bool enabled {
			get { return isEnabled; }
			// Only OnDisable is called; turning a behaviour back on calls no OnEnable, unlike
			// Unity, which does.
			set {
				bool was = isActiveAndEnabled;
				isEnabled = value;
				if (awake && was && !value)
					Engine.Call (this, "OnDisable");
			}
		}

		public bool isActiveAndEnabled {
			get { return isEnabled && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.StartCoroutine (this, routine);
		}

		public void StopCoroutine (Coroutine routine)
		{
			Engine.routines.Remove (routine);
		}

		public void StopAllCoroutines ()
		{
			Engine.routines.RemoveAll (r => r.owner == this);
		}

		// Calls the method of that name after the delay, in scaled time.
		public void Invoke (string methodName, float time)
		{
			Engine.timers.Add (new Engine.Timer { owner = this, method = methodName, at = Time.time + time });
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}
}
