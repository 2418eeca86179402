// Stands in for UnityEngine.Resources: prefabs read from plain-text files (format below), tables as
// TextAssets.
//
// PREFAB FORMAT: Resources/<path>.prefab (under Engine.ResourcesPath), UTF-8, one prefab per file.
//   # text          a comment; blank lines are skipped too
//   Name            an object. Its depth is its count of leading spaces: the one object at depth 0 is the
//                   root, a child sits one space deeper than its parent. Names may hold spaces.
//   -Name           an inactive object (activeSelf false)
//   +Type k=v k=v   a component added to the object above (the indentation of this line is free). Type is
//                   the class's name, or its full name when two share a name (game classes: global names;
//                   framework: jalriNor.*; NGUI and the engine: as in Unity). "+Transform k=v" sets the
//                   object's own Transform. k is any field or settable property, e.g. enabled,
//                   localPosition, localEulerAngles, localScale.
// A value is read by the type of its member:
//   numbers 2 -0.5; bools 1 0 true false; enums by name (flags joined with |);
//   strings: a bare word, or "quoted" with \" \\ \n escapes;
//   Vector2, Vector3, Color (r,g,b[,a]), Quaternion (as euler angles): numbers joined by commas: 0.5,1,0
//   GameObject, Transform, component or interface: a path of names below the root ("a/b"; "." is the
//     root); a component takes the first one of the member's type on that object;
//   @path: an asset loaded by Resources.Load (another prefab, a table);
//   arrays and List<T>: [v1 v2 v3].
// Example (Resources/JumpGame/JumpBoard.prefab):
//   JumpBoard
//   +BoardScoreItem bc=Board
//    Board
//    +BoxCollider size=1,0.2,1
//    -Point_FX
// A loaded prefab is a template outside the scene: it never wakes or updates, and Find does not see it;
// Instantiate makes the live copy, whose scripts then Awake with every field already set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, Type> types;

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		/// <summary>A prefab (or a component of its root), or a TextAsset from .csv or .txt; null when missing.</summary>
		static Object Load(string path, Type type)
		{
			string file = Path.Combine(Engine.ResourcesPath, path);
			if (type == typeof(TextAsset) || type == typeof(Object) && !File.Exists(file + ".prefab"))
			{
				foreach (var ext in new[] { ".csv", ".txt" })
					if (File.Exists(file + ext)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
				return null;
			}
			if (!prefabs.TryGetValue(path, out var go)) prefabs[path] = go = File.Exists(file + ".prefab") ? Read(file + ".prefab") : null;
			if (go == null || type.IsInstanceOfType(go)) return go;
			return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}

		static GameObject Read(string file)
		{
			var lines = File.ReadAllLines(file);
			var stack = new List<GameObject>();
			var sets = new List<(Component c, string args, int line)>();
			for (int i = 0; i < lines.Length; i++)
			{
				string s = lines[i].TrimStart(' ', '\t');
				int depth = lines[i].Length - s.Length;
				s = s.TrimEnd();
				if (s.Length == 0 || s[0] == '#') continue;
				try
				{
					if (s[0] == '+')
					{
						int sp = s.IndexOf(' ');
						string name = sp < 0 ? s.Substring(1) : s.Substring(1, sp - 1);
						var t = FindType(name) ?? throw new Exception("no component type " + name);
						var go = stack[stack.Count - 1];
						Component c = go.transform;
						if (t != typeof(Transform)) go.Attach(c = (Component)Activator.CreateInstance(t, true));
						sets.Add((c, sp < 0 ? "" : s.Substring(sp + 1), i));
						continue;
					}
					var g = new GameObject(s[0] == '-' ? s.Substring(1) : s, false) { activeSelf = s[0] != '-' };
					if (depth > 0 ^ stack.Count > 0) throw new Exception("one root at depth 0");
					if (depth > 0) { var pt = stack[depth - 1].transform; g.transform.p = pt; pt.kids.Add(g.transform); }
					stack.RemoveRange(depth, stack.Count - depth);
					stack.Add(g);
				}
				catch (Exception e) { throw new FormatException(file + ":" + (i + 1) + ": " + e.Message, e); }
			}
			var root = stack[0];
			foreach (var (c, args, line) in sets)
				foreach (var tok in Split(args))
					try
					{
						int eq = tok.IndexOf('=');
						Set(c, tok.Substring(0, eq), tok.Substring(eq + 1), root);
					}
					catch (Exception e) { throw new FormatException(file + ":" + (line + 1) + ": " + tok + ": " + e.Message, e); }
			return root;
		}

		static void Set(object target, string key, string value, GameObject root)
		{
			const BindingFlags all = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(key, all);
				if (f != null) { f.SetValue(target, Parse(value, f.FieldType, root)); return; }
				var p = t.GetProperty(key, all);
				if (p != null && p.CanWrite) { p.SetValue(target, Parse(value, p.PropertyType, root)); return; }
			}
			throw new Exception("no member " + key);
		}

		static object Parse(string s, Type t, GameObject root)
		{
			bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
			if (t.IsArray || list)
			{
				var et = list ? t.GetGenericArguments()[0] : t.GetElementType();
				var items = Split(s.Substring(1, s.Length - 2)).Select(x => Parse(x, et, root)).ToArray();
				var a = Array.CreateInstance(et, items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
				return list ? Activator.CreateInstance(t, a) : a;
			}
			if (s.Length >= 2 && s[0] == '"') s = Unquote(s);
			if (s.StartsWith("@")) return Load(s.Substring(1), t);
			if (t == typeof(string)) return s;
			if (t == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
			if (t.IsEnum) return Enum.Parse(t, s.Replace('|', ','));
			if (t.IsPrimitive) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Quaternion))
			{
				var v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).Concat(new[] { 0f, 0f, 0f }).ToArray();
				if (t == typeof(Vector2)) return new Vector2(v[0], v[1]);
				if (t == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
				if (t == typeof(Quaternion)) return Quaternion.Euler(v[0], v[1], v[2]);
				return new Color(v[0], v[1], v[2], s.Count(ch => ch == ',') > 2 ? v[3] : 1);
			}
			if (typeof(Object).IsAssignableFrom(t) || t.IsInterface)
			{
				var tr = s == "." ? root.transform : root.transform.Find(s) ?? throw new Exception("no object " + s);
				if (t == typeof(GameObject)) return tr.gameObject;
				return tr.gameObject.GetComponent(t) ?? throw new Exception("no " + t.Name + " on " + s);
			}
			throw new Exception("cannot read a " + t.Name);
		}

		static List<string> Split(string s)
		{
			var l = new List<string>();
			var b = new StringBuilder();
			int depth = 0;
			bool quoted = false;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (quoted) { b.Append(c); if (c == '\\' && i + 1 < s.Length) b.Append(s[++i]); else if (c == '"') quoted = false; continue; }
				if (c == '"') quoted = true;
				else if (c == '[') depth++;
				else if (c == ']') depth--;
				else if (char.IsWhiteSpace(c) && depth == 0) { if (b.Length > 0) l.Add(b.ToString()); b.Clear(); continue; }
				b.Append(c);
			}
			if (b.Length > 0) l.Add(b.ToString());
			return l;
		}

		static string Unquote(string s)
		{
			var b = new StringBuilder();
			for (int i = 1; i < s.Length - 1; i++)
				if (s[i] == '\\') { char c = s[++i]; b.Append(c == 'n' ? '\n' : c); }
				else b.Append(s[i]);
			return b.ToString();
		}

		/// <summary>A component type by name or full name among the assemblies that use the engine.</summary>
		static Type FindType(string name)
		{
			if (types == null || !types.ContainsKey(name))
			{
				types = new Dictionary<string, Type>();
				var seen = new HashSet<string>();
				var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
				while (queue.Count > 0)
				{
					var a = queue.Dequeue();
					if (!seen.Add(a.FullName)) continue;
					var refs = a.GetReferencedAssemblies();
					foreach (var r in refs)
						if (!r.Name.StartsWith("System") && !r.Name.StartsWith("Microsoft") && r.Name != "netstandard" && r.Name != "mscorlib")
							try { queue.Enqueue(Assembly.Load(r)); } catch (IOException) { }
					if (a != typeof(Engine).Assembly && !refs.Any(r => r.Name == typeof(Engine).Assembly.GetName().Name)) continue;
					Type[] ts;
					try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
					foreach (var t in ts)
						if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) { types.TryAdd(t.FullName, t); types.TryAdd(t.Name, t); }
				}
			}
			return types.TryGetValue(name, out var found) ? found : null;
		}
	}
}
