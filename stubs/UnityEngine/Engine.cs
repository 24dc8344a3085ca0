// Stand-in for the Unity engine's player loop and scene loading, written for this project (not
// Unity's code). The public members are the host's part, for example/ and tests/ only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>One frame: 0.02 s of real time, scaled by Time.timeScale for game time.</summary>
		public const float step = 0.02f;
		const double epsilon = 1e-6;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int activeScene = -1, pendingScene = -1, frame;
		internal static bool loading;
		internal static double realTime, scaledTime;
		static double fixedTime;
		internal static float horizontal, vertical;

		public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

		/// <summary>Removes the object and its children from the scene, to be instantiated later.</summary>
		public static GameObject Prefab(GameObject original)
		{
			foreach (var g in original.Tree()) objects.Remove(g);
			return original;
		}

		/// <summary>Drops the scene's objects and builds the scene registered at that index.</summary>
		public static void Load(int buildIndex)
		{
			// The old scene's objects are only marked destroyed here. Unity, by contrast, sends
			// OnDisable and OnDestroy to them when the scene unloads, but no message reaches them
			// in this stub.
			foreach (var g in objects) foreach (var o in g.components.Prepend<Object>(g)) o.destroyed = true;
			objects.Clear(); doomed.Clear(); invokes.Clear(); Physics.touching.Clear();
			activeScene = buildIndex;
			loading = true;
			try { scenes[buildIndex](); }
			finally { loading = false; }
			// Only OnEnable is sent once the scene is built. Unity calls Awake on each active
			// behaviour before its OnEnable, but this stub never sends Awake, whether on loading,
			// cloning or AddComponent.
			foreach (var g in objects.ToArray()) Enable(g);
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / step); n > 0; n--) Step();
		}

		public static void Step()
		{
			frame++;
			realTime = frame * (double)step;
			scaledTime += step * Time.timeScale;
			StartPending();
			for (fixedTime += step * Time.timeScale; fixedTime >= step - epsilon; fixedTime -= step)
			{
				Broadcast("FixedUpdate");
				Physics.Step();
			}
			StartPending();
			Broadcast("Update");
			RunRoutines();
			foreach (var i in invokes.Where(i => scaledTime >= i.until - epsilon).ToList())
			{
				invokes.Remove(i);
				if (i.target && !Call(i.target, i.name)) Debug.Log("Trying to Invoke method: " + i.target.GetType().Name + "." + i.name + " couldn't be called.");
			}
			Broadcast("LateUpdate");
			keys.Clear();
			foreach (var o in doomed.ToList()) Remove(o);
			doomed.Clear();
			if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; Load(s); }
		}

		/// <summary>The key counts as pressed during the next frame.</summary>
		public static void PressKey(KeyCode key) => keys.Add(key);
		public static void SetAxes(float horizontalAxis, float verticalAxis) { horizontal = horizontalAxis; vertical = verticalAxis; }
		public static void Click(GameObject target) => Send(target, "OnMouseDown", null);

		static void StartPending()
		{
			foreach (var g in objects.ToArray())
				foreach (var m in g.components.OfType<MonoBehaviour>().ToArray())
					if (!m.started && m.enabled && g.activeInHierarchy) { m.started = true; Call(m, "Start"); }
		}

		static void Broadcast(string message)
		{
			foreach (var g in objects.ToArray())
				foreach (var b in g.components.OfType<Behaviour>().ToArray())
					if (b.enabled && g.activeInHierarchy && (!(b is MonoBehaviour m) || m.started)) Call(b, message);
		}

		static void RunRoutines()
		{
			foreach (var g in objects.ToArray())
				foreach (var m in g.components.OfType<MonoBehaviour>().ToArray())
					foreach (var r in m.routines.ToArray())
						if (!r.done && r.frame < frame && (r.real ? realTime : scaledTime) >= r.until - epsilon) Advance(m, r);
		}

		internal static void Advance(MonoBehaviour owner, Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Debug.Log(e); more = false; }
			if (!more || r.done) { r.done = true; owner.routines.Remove(r); return; }
			r.frame = frame;
			r.real = r.body.Current is WaitForSecondsRealtime;
			r.until = r.body.Current is WaitForSeconds w ? scaledTime + w.seconds
				: r.body.Current is WaitForSecondsRealtime rt ? realTime + rt.seconds : 0;
		}

		/// <summary>Finds a method by name in the class or its base classes, private or public.</summary>
		internal static MethodInfo Method(Type type, string name, int parameters)
		{
			if (!methods.TryGetValue((type, name, parameters), out var method))
			{
				for (var t = type; method == null && t != null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
				methods[(type, name, parameters)] = method;
			}
			return method;
		}

		/// <summary>Calls the message on one behaviour; as in the engine, an exception is logged and the frame goes on.</summary>
		internal static bool Call(Behaviour target, string message, object argument = null)
		{
			var method = Method(target.GetType(), message, argument == null ? 0 : 1);
			if (method == null) return false;
			try { method.Invoke(target, argument == null ? null : new[] { argument }); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
			return true;
		}

		internal static bool Send(GameObject target, string message, object argument)
		{
			bool found = false;
			foreach (var b in target.components.OfType<Behaviour>().ToArray()) found |= Call(b, message, argument);
			return found;
		}

		/// <summary>As the engine's serializer does, a script's public arrays, lists and strings start empty, never null.</summary>
		internal static void StartEmpty(Component script)
		{
			foreach (var f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.GetValue(script) == null))
			{
				var t = f.FieldType;
				if (t.IsArray) f.SetValue(script, Array.CreateInstance(t.GetElementType(), 0));
				else if (t == typeof(string)) f.SetValue(script, string.Empty);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(script, Activator.CreateInstance(t));
			}
		}

		static void Enable(GameObject root)
		{
			foreach (var g in root.Tree().Where(g => g.activeInHierarchy).ToList())
				foreach (var b in g.components.OfType<Behaviour>().ToArray())
					if (b.enabled) Call(b, "OnEnable");
		}

		/// <summary>
		/// A destroyed game object or component gets no OnDisable or OnDestroy here, unlike Unity,
		/// which sends both when the object goes.
		/// </summary>
		static void Remove(Object o)
		{
			if (o is GameObject g)
			{
				g.transform.parent?.children.Remove(g.transform);
				foreach (var d in g.Tree().ToList())
				{
					objects.Remove(d);
					foreach (var x in d.components.Prepend<Object>(d)) x.destroyed = true;
				}
			}
			else if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}

		internal static GameObject Clone(GameObject original, Vector3? position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			var copy = Copy(original, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position ?? original.transform.position;
			copy.transform.rotation = position.HasValue ? rotation : original.transform.rotation;
			// Every field declared below MonoBehaviour is copied here, private ones included.
			// Unity's Instantiate copies only serialized fields and leaves private unserialized
			// fields at their initial values.
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform))
					for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
						if (t != typeof(MonoBehaviour))
							foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
								f.SetValue(pair.Value, Remap(f.GetValue(from), map));
			if (!loading) Enable(copy);
			return copy;
		}

		static GameObject Copy(GameObject from, Dictionary<Object, Object> map)
		{
			var to = new GameObject(from.name) { tag = from.tag, layer = from.layer, active = from.active };
			map[from] = to;
			map[from.transform] = to.transform;
			to.transform.localPosition = from.transform.localPosition;
			to.transform.localRotation = from.transform.localRotation;
			foreach (var c in from.components)
			{
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.go = to;
				to.components.Add(n);
				map[c] = n;
			}
			foreach (var child in from.transform.children) Copy(child.gameObject, map).transform.Attach(to.transform);
			return to;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (!(value is System.Collections.IList list)) return value;
			var copy = value is Array a ? (System.Collections.IList)a.Clone() : (System.Collections.IList)Activator.CreateInstance(value.GetType());
			for (int i = 0; i < list.Count; i++)
				if (value is Array) copy[i] = Remap(list[i], map);
				else copy.Add(Remap(list[i], map));
			return copy;
		}
	}
}
