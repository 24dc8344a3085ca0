// Stand-in for the Unity engine's object model, written for this project from the game's calls (not
// Unity's code): objects, game objects, components, behaviours, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed;

		public virtual string name { get; set; }

		// As in the engine, a destroyed object tests false and equals null.
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) { bool an = !a, bn = !b; return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		/// <summary>
		/// A destroyed object here does not Equals null, unlike Unity, whose Equals gives the same
		/// answer as the == operator.
		/// </summary>
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => id;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (obj) Engine.doomed.Add(obj); }

		/// <summary>Clones a game object with its children and components; references inside the clone point at the cloned parts.</summary>
		public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original, null, Quaternion.identity);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original, position, rotation);

		/// <summary>Active game objects of type T, or active objects' components of type T.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			// The Transform is not put in components, so GetComponent<Transform>() gives null
			// here. In Unity, every game object's Transform is one of its components.
			transform = new Transform { go = this };
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Activating sends OnEnable; deactivating stops the coroutines of the object and its children.</summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was == activeInHierarchy || Engine.loading) return;
			foreach (var g in Tree().ToList())
				foreach (var c in g.components.ToArray())
				{
					// Deactivating sends no OnDisable here, and neither does disabling a behaviour
					// through enabled. Unity sends OnDisable to each enabled behaviour that goes
					// inactive.
					if (!value && c is MonoBehaviour m) m.StopAllRoutines();
					else if (value && c is Behaviour b && b.enabled && g.activeInHierarchy) Engine.Call(b, "OnEnable");
				}
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (var child in transform.children.ToArray())
				foreach (var g in child.gameObject.Tree()) yield return g;
		}

		public bool CompareTag(string tag) => this.tag == tag;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { go = this };
			if (c is MonoBehaviour) Engine.StartEmpty(c);
			components.Add(c);
			if (c is Behaviour b && !Engine.loading && activeInHierarchy) Engine.Call(b, "OnEnable");
			return c;
		}

		public void SendMessage(string methodName)
		{
			if (!Engine.Send(this, methodName, null)) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Only an exact name matches here, while Unity's GameObject.Find also takes a path of
		/// names separated by slashes.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string tag) => go.tag == tag;
		public T GetComponent<T>() => go.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (value && go.activeInHierarchy && !Engine.loading) Engine.Call(this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Routine> routines = new List<Routine>();
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Run(new Routine { body = routine });
		public void StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		/// <summary>As in the engine, a name with no coroutine, or an argument the method can't take, is reported and nothing runs.</summary>
		public void StartCoroutine(string methodName, object value)
		{
			var method = Engine.Method(GetType(), methodName, value == null ? 0 : 1);
			IEnumerator body = null;
			try { if (method != null) body = method.Invoke(this, value == null ? null : new[] { value }) as IEnumerator; }
			catch (ArgumentException) { }
			if (body == null) Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
			else Run(new Routine { name = methodName, body = body });
		}

		/// <summary>Stops every coroutine started under that name.</summary>
		public void StopCoroutine(string methodName) => Stop(r => r.name == methodName);
		public void StopCoroutine(IEnumerator routine) => Stop(r => r.body == routine);
		internal void StopAllRoutines() => Stop(r => true);

		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Invocation { target = this, name = methodName, until = Engine.scaledTime + time });

		void Stop(Func<Routine, bool> which)
		{
			foreach (var r in routines.Where(which).ToList()) { r.done = true; routines.Remove(r); }
		}

		void Run(Routine routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return;
			}
			routines.Add(routine);
			Engine.Advance(this, routine);
		}
	}

	internal class Routine
	{
		public string name;
		public IEnumerator body;
		public double until;
		public bool real, done;
		public int frame;
	}

	internal class Invocation
	{
		public MonoBehaviour target;
		public string name;
		public double until;
	}

	/// <summary>Scaled time: never ends while Time.timeScale is 0.</summary>
	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime
	{
		internal readonly float seconds;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}
}
