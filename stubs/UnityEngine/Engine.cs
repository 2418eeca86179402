// Stands in for the Unity player loop. The host drives it: LoadScene, then Touch/Key and Step
// (one frame), Hit (a contact the physics engine would report), Objects (every live GameObject).
#pragma warning disable SYSLIB0050 // Unity decides what Instantiate copies by [Serializable]/[NonSerialized].
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static Touch? finger, nextTouch;
		static readonly Dictionary<KeyCode, bool> nextKeys = new Dictionary<KeyCode, bool>();
		static AsyncOperation loading;
		static string loadingName;

		/// <summary>Where Resources.Load reads from (default: Resources under the program's folder).</summary>
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>Where Debug.Log and script exceptions go.</summary>
		public static TextWriter Log = Console.Error;
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		/// <summary>Every GameObject in the scene (active or not; prefab templates are not in it).</summary>
		public static GameObject[] Objects => objects.Where(g => !g.dead).ToArray();

		/// <summary>Switches scene now: every root object not kept by DontDestroyOnLoad is destroyed.</summary>
		public static void LoadScene(string name)
		{
			foreach (var g in objects.ToArray())
				if (!g.dead && g.transform.p == null && !g.keep) Kill(g);
			objects.RemoveAll(g => g.dead);
			Application.loadedLevelName = name;
		}

		/// <summary>The finger for the next frame. It stays down (Stationary) in later frames until a frame where it Ended.</summary>
		public static void Touch(TouchPhase phase, Vector2 position) => nextTouch = new Touch { phase = phase, position = position };

		/// <summary>A key goes down or up at the next frame.</summary>
		public static void Key(KeyCode key, bool down) => nextKeys[key] = down;

		/// <summary>Runs one frame of dt seconds: time, input, scene load, Start, physics, Update,
		/// coroutines, then pending destroys.</summary>
		public static void Step(float dt)
		{
			Time.frameCount++;
			Time.realDelta = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			NextInput();
			Flush();
			if (loading != null)
			{
				if (loading.progress < 0.9f) loading.progress = Math.Min(0.9f, loading.progress + 0.45f * dt);
				else { var op = loading; loading = null; LoadScene(loadingName); op.progress = 1; op.isDone = true; }
			}
			var all = new List<MonoBehaviour>();
			foreach (var g in objects.ToArray())
				foreach (var c in g.comps) if (c is MonoBehaviour m) all.Add(m);
			foreach (var m in all)
				if (m.on && !m.started) { m.started = true; Call(m, "Start"); }
			foreach (var g in objects.ToArray())
				if (g.live && g.activeInHierarchy)
					foreach (var c in g.comps.ToArray()) if (c is Rigidbody rb) rb.Step(dt);
			foreach (var m in all) if (m.on && m.started) Call(m, "Update");
			foreach (var c in routines.ToArray())
				if (!c.done && c.frame != Time.frameCount && Ready(c)) Advance(c);
			foreach (var c in routines) if (c.done) c.owner.routines?.Remove(c);
			routines.RemoveAll(c => c.done);
			Flush();
		}

		/// <summary>The physics engine reports that a touched b: OnTriggerEnter(other collider) when either
		/// collider is a trigger, else OnCollisionEnter(Collision) with one contact point (the point of b's box
		/// nearest a, or of a's box nearest b, or halfway), on both sides' scripts (the collider's object and its
		/// rigidbody's object). False when either is inactive or its collider disabled.</summary>
		public static bool Hit(GameObject a, GameObject b)
		{
			if (a == null || b == null || !a.activeInHierarchy || !b.activeInHierarchy) return false;
			Collider ca = a.GetComponent<Collider>() ?? a.GetComponentInChildren<Collider>();
			Collider cb = b.GetComponent<Collider>() ?? b.GetComponentInChildren<Collider>();
			if (ca != null && !ca.enabled || cb != null && !cb.enabled) return false;
			Vector3 p = cb is BoxCollider bb ? bb.Closest(a.transform.position)
				: ca is BoxCollider ab ? ab.Closest(b.transform.position) : (a.transform.position + b.transform.position) / 2;
			bool trigger = ca != null && ca.isTrigger || cb != null && cb.isTrigger;
			Contact(a, ca, b, cb, p, trigger);
			Contact(b, cb, a, ca, p, trigger);
			return true;
		}

		static void Contact(GameObject self, Collider mine, GameObject other, Collider theirs, Vector3 p, bool trigger)
		{
			var at = mine != null ? mine.gameObject : self;
			var targets = new List<GameObject> { at };
			var body = at.GetComponentInParent<Rigidbody>();
			if (body != null && body.gameObject != at) targets.Add(body.gameObject);
			object arg = theirs;
			if (!trigger)
			{
				var otherAt = theirs != null ? theirs.gameObject : other;
				var otherBody = otherAt.GetComponentInParent<Rigidbody>();
				arg = new Collision { gameObject = otherBody != null ? otherBody.gameObject : otherAt, contacts = new[] { new ContactPoint { point = p } } };
			}
			// No collision response is computed: a moving body that meets a solid collider comes to rest there.
			if (!trigger && body != null && !body.isKinematic) { body.velocity = body.angularVelocity = Vector3.zero; body.Sleep(); }
			foreach (var g in targets)
				foreach (var c in g.comps.ToArray())
					if (c is MonoBehaviour m) Call(m, trigger ? "OnTriggerEnter" : "OnCollisionEnter", arg, true);
		}

		internal static void Register(GameObject g) { g.live = true; objects.Add(g); }

		static void NextInput()
		{
			Input.up.Clear();
			foreach (var kv in nextKeys)
				if (kv.Value) Input.held.Add(kv.Key);
				else if (Input.held.Remove(kv.Key)) Input.up.Add(kv.Key);
			nextKeys.Clear();
			if (nextTouch == null && finger is Touch was && was.phase != TouchPhase.Ended) { was.phase = TouchPhase.Stationary; nextTouch = was; }
			finger = nextTouch;
			nextTouch = null;
			Input.current = finger is Touch t ? new[] { t } : new Touch[0];
		}

		// ---- lifecycle ----

		/// <summary>Brings the scripts of g and its descendants in line with their active/enabled state.</summary>
		internal static void Sync(GameObject g) { foreach (var x in g.Tree()) SyncOne(x); }

		/// <summary>Awake once the object is active in the scene; OnEnable/OnDisable when active and enabled
		/// together change; coroutines stop when the object goes inactive.</summary>
		internal static void SyncOne(GameObject g)
		{
			foreach (var c in g.comps.ToArray())
			{
				if (!(c is Behaviour b) || c.dead) continue;
				var m = b as MonoBehaviour;
				bool act = g.live && g.activeInHierarchy;
				if (act && m != null && !m.awoken) { m.awoken = true; Call(m, "Awake"); act = g.live && g.activeInHierarchy; }
				bool want = act && b.enabled;
				if (want != b.on) { b.on = want; if (m != null) Call(m, want ? "OnEnable" : "OnDisable"); }
				if (!act && m?.routines != null) m.StopRoutines();
			}
		}

		internal static void Destroy(Object obj) { if (obj != null) doomed.Add(obj); }

		static void Flush()
		{
			while (doomed.Count > 0)
			{
				var due = doomed.ToArray();
				doomed.Clear();
				foreach (var d in due) Kill(d);
			}
			objects.RemoveAll(g => g.dead);
		}

		/// <summary>Destroys now: OnDisable, then OnDestroy of scripts that were awake, then detaches.</summary>
		internal static void Kill(Object obj)
		{
			if (obj is null || obj.dead) return;
			if (obj is GameObject g)
			{
				var tree = g.Tree();
				foreach (var x in tree) x.live = false;
				Sync(g);
				foreach (var x in tree)
					foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
				g.transform.p?.kids.Remove(g.transform);
				g.transform.p = null;
				foreach (var x in tree) { x.dead = true; foreach (var c in x.comps) c.dead = true; }
			}
			else if (obj is Component c && !(c is Transform))
			{
				var m = c as MonoBehaviour;
				if (c is Behaviour b && b.on) { b.on = false; if (m != null) Call(m, "OnDisable"); }
				if (m != null) { if (m.routines != null) m.StopRoutines(); if (m.awoken) Call(m, "OnDestroy"); }
				c.go.comps.Remove(c);
				c.dead = true;
			}
			else obj.dead = true;
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string, bool), (MethodInfo, int)> methods = new Dictionary<(Type, string, bool), (MethodInfo, int)>();

		/// <summary>Calls the script's method of that name, private or inherited (with arg: 0 or 1 parameter;
		/// without: none). An IEnumerator result runs as a coroutine. Exceptions are logged, as Unity does.
		/// False when there is no such method.</summary>
		internal static bool Call(MonoBehaviour m, string name, object arg = null, bool withArg = false)
		{
			var key = (m.GetType(), name, withArg);
			if (!methods.TryGetValue(key, out var found))
			{
				for (var t = m.GetType(); found.Item1 == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						int n = mi.GetParameters().Length;
						if (mi.Name == name && !mi.IsGenericMethodDefinition && (n == 0 || withArg && n == 1)) { found = (mi, n); break; }
					}
				methods[key] = found;
			}
			if (found.Item1 == null) return false;
			try
			{
				if (found.Item1.Invoke(m, found.Item2 == 0 ? null : new[] { arg }) is IEnumerator e) StartRoutine(m, e);
			}
			catch (TargetInvocationException ex) { Error(ex.InnerException); }
			catch (ArgumentException ex) { Error(ex); }
			return true;
		}

		internal static void Error(Exception e) => Log.WriteLine("[exception] " + e);

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator e)
		{
			if (!m.go.live || !m.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { e = e, owner = m };
			(m.routines ??= new List<Coroutine>()).Add(c);
			routines.Add(c);
			Advance(c);
			return c;
		}

		static bool Ready(Coroutine c) => !(c.wait is WaitForSeconds) || Time.time >= c.until;

		static void Advance(Coroutine c)
		{
			c.frame = Time.frameCount;
			try
			{
				if (!c.e.MoveNext()) { c.done = true; return; }
			}
			catch (Exception ex) { c.done = true; Error(ex); return; }
			c.wait = c.e.Current;
			if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
		}

		internal static AsyncOperation BeginLoad(string name)
		{
			loadingName = name;
			return loading = new AsyncOperation();
		}

		// ---- Instantiate ----

		/// <summary>Deep copy: the hierarchy and each component's serialized fields (below); references to
		/// objects inside the original point to their copies. The copy joins the scene and wakes if active.</summary>
		internal static Object Clone(Object o)
		{
			if (o == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = (GameObject)o;
			var map = new Dictionary<Object, Object>();
			var root = CopyTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.lp = src.transform.position;
			root.transform.lr = src.transform.rotation;
			foreach (var kv in map)
				if (kv.Key is Component c && !(c is Transform))
					foreach (var f in Serialized(c.GetType())) f.SetValue(kv.Value, Copy(f.GetValue(c), map, 0));
			foreach (var g in root.Tree()) Register(g);
			Sync(root);
			return root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name, false) { activeSelf = src.activeSelf };
			Transform s = src.transform, t = g.transform;
			map[src] = g; map[s] = t;
			t.lp = s.lp; t.lr = s.lr; t.ls = s.ls;
			if (parent != null) { t.p = parent; parent.kids.Add(t); }
			foreach (var c in src.comps)
				if (!(c is Transform)) { var n = (Component)Activator.CreateInstance(c.GetType(), true); g.Attach(n); map[c] = n; }
			foreach (var k in s.kids) CopyTree(k.gameObject, t, map);
			return g;
		}

		static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>As Unity: public or [SerializeField] fields, not readonly or [NonSerialized], whose declared
		/// type is a number, bool, enum, string, engine struct, UnityEngine.Object, [Serializable] game class,
		/// or an array or List of one of these.</summary>
		static List<FieldInfo> Serialized(Type type)
		{
			if (serialized.TryGetValue(type, out var l)) return l;
			l = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					var ft = f.FieldType;
					if (ft.IsArray) ft = ft.GetArrayRank() == 1 ? ft.GetElementType() : typeof(object);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) ft = ft.GetGenericArguments()[0];
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
						&& (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || ft.IsValueType && ft.Assembly == typeof(Object).Assembly
							|| (ft.Attributes & TypeAttributes.Serializable) != 0 && !ft.IsAbstract && ft.Namespace?.StartsWith("System") != true && !typeof(Delegate).IsAssignableFrom(ft)))
						l.Add(f);
				}
			return serialized[type] = l;
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v is null || v is string || v.GetType().IsValueType) return v;
			if (v is Object u) return map.TryGetValue(u, out var m) ? m : u;
			if (v is Array a)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
				return n;
			}
			if (v is IList list)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in list) n.Add(Copy(x, map, depth));
				return n;
			}
			if (depth >= 7) return null;
			var t = v.GetType();
			var r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is ConstructorInfo ci
				? ci.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
			foreach (var f in Serialized(t)) f.SetValue(r, Copy(f.GetValue(v), map, depth + 1));
			return r;
		}
	}
}
