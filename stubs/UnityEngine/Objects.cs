// Stands in for UnityEngine's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and coroutines. The lifecycle itself (messages, frames, destroy) lives in Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool dead;
		string _name = "";
		public virtual string name { get => _name; set => _name = value; }

		/// <summary>
		/// Only a GameObject can be copied here, because Engine.Clone casts its argument to
		/// GameObject, so passing a component throws InvalidCastException; Unity copies that
		/// component's GameObject and returns the matching component of the copy.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Clone(original);
		/// <summary>Destroys at the end of the frame.</summary>
		public static void Destroy(Object obj) => Engine.Destroy(obj);
		/// <summary>Marks the root of the object's hierarchy to survive scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// In this stub, an object that has a parent makes its root survive scene loads. Unity
			// keeps only root objects this way and just logs a warning for a child.
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (var g in Engine.objects)
				if (!g.dead && g.activeInHierarchy && g.GetComponent(type) is Component c) return c;
			return null;
		}

		/// <summary>As in Unity, a destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			if (a is null) return b is null || b.dead;
			if (b is null) return a.dead;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object u ? this == u : o is null && dead;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeSelf = true, live, keep;
		public Transform transform { get; }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool live)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			if (live) Engine.Register(this);
		}

		internal void Attach(Component c) { c.go = this; comps.Add(c); }

		public bool activeInHierarchy => activeSelf && (transform.p == null || transform.p.gameObject.activeInHierarchy);
		/// <summary>The old API: reads activeInHierarchy, writes SetActive.</summary>
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		/// <summary>
		/// SetActive is internal in this stub, so scripts outside this assembly must go through
		/// active. In Unity, SetActive is public.
		/// </summary>
		internal void SetActive(bool value) { if (activeSelf == value) return; activeSelf = value; Engine.Sync(this); }
		public void SetActiveRecursively(bool state) { foreach (var g in Tree()) g.activeSelf = state; Engine.Sync(this); }

		/// <summary>This object and every descendant, parents before children.</summary>
		internal List<GameObject> Tree(List<GameObject> into = null)
		{
			into ??= new List<GameObject>();
			into.Add(this);
			foreach (var k in transform.kids) k.gameObject.Tree(into);
			return into;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.SyncOne(this);
			return c;
		}

		internal Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
		public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInChildren<T>()
		{
			var l = new List<T>();
			if (activeInHierarchy) Collect(l);
			return l.ToArray();
		}
		void Collect<T>(List<T> l)
		{
			foreach (var c in comps) if (c is T t) l.Add(t);
			foreach (var k in transform.kids) if (k.gameObject.activeSelf) k.gameObject.Collect(l);
		}
		internal T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.p) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default;
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		/// <summary>Calls the method on every MonoBehaviour of this active object (private ones too).</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool got = false;
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour m && Engine.Call(m, methodName, value, true)) got = true;
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>The first active object with that name, or with that path ("a/b", "/root/b").</summary>
		public static GameObject Find(string name)
		{
			string[] seg = name.TrimStart('/').Split('/');
			foreach (var g in Engine.objects)
			{
				if (g.dead || !g.activeInHierarchy) continue;
				var t = g.transform;
				int i = seg.Length - 1;
				while (i >= 0 && t != null && t.name == seg[i]) { t = t.p; i--; }
				if (i < 0 && (!name.StartsWith("/") || t == null)) return g;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public Rigidbody rigidbody => go.rigidbody;
		public Collider collider => go.GetComponent<Collider>();
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		internal bool on;
		public bool enabled { get => m_Enabled; set { if (m_Enabled == value) return; m_Enabled = value; if (go != null) Engine.SyncOne(go); } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> routines;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
		public void StopAllCoroutines() { if (routines != null) StopRoutines(); }
		internal void StopRoutines() { foreach (var c in routines) c.done = true; routines = null; }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal IEnumerator e;
		internal MonoBehaviour owner;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public class Transform : Component
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 position { get => p == null ? lp : p.TransformPoint(lp); set => lp = p == null ? value : p.InverseTransformPoint(value); }
		public Quaternion rotation { get => p == null ? lr : p.rotation * lr; set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		internal Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
		public Vector3 up => rotation * Vector3.up;

		internal Vector3 TransformPoint(Vector3 v) { v = lp + lr * Vector3.Scale(ls, v); return p == null ? v : p.TransformPoint(v); }
		internal Vector3 InverseTransformPoint(Vector3 v)
		{
			if (p != null) v = p.InverseTransformPoint(v);
			v = Quaternion.Inverse(lr) * (v - lp);
			return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z);
		}

		/// <summary>Turns about its own axes.</summary>
		public void Rotate(Vector3 eulerAngles) => lr = lr * Quaternion.Euler(eulerAngles);

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get => p;
			set
			{
				Vector3 wp = position, ws = lossyScale;
				Quaternion wr = rotation;
				p?.kids.Remove(this);
				p = value;
				p?.kids.Add(this);
				position = wp; rotation = wr;
				if (p != null) { var s = p.lossyScale; ls = new Vector3(ws.x / s.x, ws.y / s.y, ws.z / s.z); } else ls = ws;
				Engine.Sync(gameObject);
			}
		}
		internal Transform root { get { var t = this; while (t.p != null) t = t.p; return t; } }
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, whereas
		/// Unity throws UnityException.
		/// </summary>
		public Transform GetChild(int index) => kids[index];
		/// <summary>The descendant at a path of child names ("a/b"), inactive ones too.</summary>
		public Transform Find(string name)
		{
			var t = this;
			foreach (var s in name.Split('/'))
			{
				t = t.kids.Find(k => k.name == s);
				if (t == null) return null;
			}
			return t;
		}
	}
}
