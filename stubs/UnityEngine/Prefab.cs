// Stand-in for Unity's engine (prefabs and Instantiate): reads the plain-text prefab format, wires serialized fields as a designer would, clones object trees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Prefab
	{
		private static readonly Dictionary<string, GameObject> s_Templates = new Dictionary<string, GameObject>();
		private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		private static Dictionary<string, Type> s_ComponentTypes;
		private static readonly object Skip = new object();

		// What the spec says about one object or field: its components, a value (or array length), active, nested fields.
		private sealed class Node
		{
			public string[] Comps;
			public string Value;
			public bool? Active;
			public bool Asset; // "field.asset = true": the field holds a prefab asset, kept out of the tree (not live, not cloned)
			public Dictionary<string, Node> Children = new Dictionary<string, Node>();

			public Node Child(string name)
			{
				return Children.TryGetValue(name, out Node n) ? n : null;
			}

			public Node Get(IEnumerable<string> path)
			{
				Node n = this;
				foreach (string part in path)
				{
					if (!n.Children.TryGetValue(part, out Node next))
						n.Children[part] = next = new Node();
					n = next;
				}
				return n;
			}
		}

		internal static void ClearCache()
		{
			s_Templates.Clear();
		}

		internal static GameObject LoadTemplate(string name, string file)
		{
			if (s_Templates.TryGetValue(name, out GameObject cached) && cached != null)
				return cached;
			if (!File.Exists(file))
			{
				// Unity's Resources.Load returns null for a missing asset without logging, but
				// this logs an error first. The miss is not cached, so each call checks the file
				// again.
				Debug.LogError("Resources.Load: no prefab '" + name + "' (" + file + ")");
				return null;
			}
			return s_Templates[name] = BuildTemplate(name, File.ReadAllText(file));
		}

		// A template (not live) from prefab text: first line the root's components, then field lines.
		internal static GameObject BuildTemplate(string name, string spec)
		{
			Node root = new Node();
			var parents = new List<string[][]>();
			bool first = true;
			foreach (string raw in spec.Replace("\r", "").Split('\n'))
			{
				string line = raw.Trim();
				if (line.StartsWith("#"))
					continue;
				if (first)
				{
					root.Comps = Words(line);
					first = false;
					continue;
				}
				if (line.Length == 0)
					continue;
				int eq = line.IndexOf('='), colon = line.IndexOf(':');
				if (eq > 0 && (colon < 0 || eq < colon))
				{
					string[] path = line.Substring(0, eq).Trim().Split('.');
					string value = line.Substring(eq + 1).Trim();
					if (path[path.Length - 1] == "active")
						root.Get(path.Take(path.Length - 1)).Active = bool.Parse(value);
					else if (path[path.Length - 1] == "asset")
						root.Get(path.Take(path.Length - 1)).Asset = bool.Parse(value);
					else if (path[path.Length - 1] == "parent")
						parents.Add(new[] { path.Take(path.Length - 1).ToArray(), value.Split('.') });
					else
						root.Get(path).Value = value;
				}
				else if (colon > 0)
					root.Get(line.Substring(0, colon).Trim().Split('.')).Comps = Words(line.Substring(colon + 1));
				else
					Debug.LogError("Prefab '" + name + "': cannot read line '" + line + "'");
			}
			GameObject go = new GameObject(name, false);
			// Every template object here gets a RectTransform, the root here and generated
			// children in NewChild, where a Unity prefab has a plain Transform unless a UI
			// component requires otherwise.
			go.AddComponent(typeof(RectTransform));
			AddComponents(go, root.Comps, name);
			new Wiring(name).WireObject(go, root, new List<Component>());
			foreach (string[][] pair in parents)
			{
				GameObject child = Held(go, pair[0]), parent = Held(go, pair[1]);
				if (child == null || parent == null)
					Debug.LogError("Prefab '" + name + "': cannot put '" + string.Join(".", pair[0]) + "' under '" + string.Join(".", pair[1]) + "'");
				else
				{
					child.transform.SetParent(parent.transform);
					// A Text put under a Button is its label, ahead of the template's empty one.
					if (child.GetComponent<UI.Text>() != null && parent.GetComponent<UI.Button>() != null)
						child.transform.SetAsFirstSibling();
				}
			}
			return go;
		}

		// "field.parent = other.field": the object a dotted field path holds, read from the components' fields.
		private static GameObject Held(GameObject go, string[] path)
		{
			object held = go;
			foreach (string part in path)
			{
				if (held is System.Collections.IList list && int.TryParse(part, out int index))
				{
					held = index < list.Count ? list[index] : null;
					continue;
				}
				if (held != null && !(held is GameObject) && !(held is Component))
				{
					// a [Serializable] plain object: its own field
					held = SerializedFields(held.GetType()).FirstOrDefault(x => x.Name == part)?.GetValue(held);
					continue;
				}
				GameObject at = held as GameObject ?? (held as Component)?.gameObject;
				held = null;
				if (at == null)
					return null;
				foreach (Component c in at.GetComponents<Component>())
				{
					FieldInfo f = SerializedFields(c.GetType()).FirstOrDefault(x => x.Name == part);
					if (f != null)
					{
						held = f.GetValue(c);
						break;
					}
				}
			}
			return held as GameObject ?? (held as Component)?.gameObject;
		}

		private static string[] Words(string text)
		{
			return text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		}

		private static void AddComponents(GameObject go, string[] names, string prefab)
		{
			foreach (string n in names ?? new string[0])
			{
				Type t = ComponentType(n);
				if (t == null)
					Debug.LogError("Prefab '" + prefab + "': unknown component '" + n + "'");
				else
					go.AddComponent(t);
			}
		}

		// A component type by simple name from any loaded assembly; src (global namespace) first, then UnityEngine.
		private static Type ComponentType(string name)
		{
			if (s_ComponentTypes == null)
			{
				s_ComponentTypes = new Dictionary<string, Type>();
				var ranked = new Dictionary<string, int>();
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = asm.GetTypes(); }
					catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
					foreach (Type t in types)
					{
						if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericTypeDefinition)
							continue;
						int rank = (t.Namespace == null ? 0 : t.Namespace.StartsWith("UnityEngine") ? 1 : 2) + (t.IsNested ? 3 : 0);
						if (!ranked.TryGetValue(t.Name, out int best) || rank < best)
						{
							ranked[t.Name] = rank;
							s_ComponentTypes[t.Name] = t;
						}
					}
				}
			}
			return s_ComponentTypes.TryGetValue(name, out Type found) ? found : null;
		}

		// Public or [SerializeField] instance fields, base class first; not static, readonly or [NonSerialized].
		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (s_Fields.TryGetValue(type, out FieldInfo[] cached))
				return cached;
			var levels = new List<FieldInfo[]>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType)
				levels.Insert(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))).ToArray());
			return s_Fields[type] = levels.SelectMany(l => l).ToArray();
		}

		// A [Serializable] class or struct of this program (Unity serializes those inline).
		internal static bool IsPlainSerializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly == typeof(Object).Assembly
				&& (t.IsClass ? !t.IsAbstract : t.IsValueType && !t.IsPrimitive && !t.IsEnum)
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		}

		private static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		// GameObject or Component, or an array or list of them.
		private static bool IsSceneReference(Type t)
		{
			Type e = t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : t;
			return e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e);
		}

		// With the parameterless constructor if there is one, else uninitialized, as Unity's serializer does.
		private static object NewInstance(Type t)
		{
			try
			{
				if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					return Activator.CreateInstance(t, true);
				return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			}
			catch (Exception e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		private static bool IsEngineType(Type t)
		{
			return t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
		}

		// Fills the null serialized fields of a template tree and applies the spec's lines, before any Awake.
		private sealed class Wiring
		{
			private readonly string m_Prefab;
			private readonly HashSet<GameObject> m_Wired = new HashSet<GameObject>();

			public Wiring(string prefab)
			{
				m_Prefab = prefab;
			}

			// chain: the components of the ancestors being wired, nearest first.
			public void WireObject(GameObject go, Node spec, List<Component> chain)
			{
				m_Wired.Add(go);
				var here = new List<Component>(go.m_Components);
				here.AddRange(chain);
				var matched = new HashSet<string>();
				foreach (Component c in go.m_Components.ToArray())
					if (!(c is Transform))
						WireFields(c, go, spec, here, 0, matched, null);
				// As Unity's button template: a child Text.
				if (go.GetComponent<UI.Button>() != null && go.transform.Find("Text") == null)
				{
					GameObject text = NewChild(go, "Text");
					text.AddComponent(typeof(UI.Text));
					WireObject(text, null, here);
				}
				if (spec != null && spec.Active.HasValue)
					go.m_ActiveSelf = spec.Active.Value;
				Report(spec, matched, go.name);
			}

			// own: the object made for a plain object, which its first null GameObject field holds.
			private void WireFields(object target, GameObject host, Node spec, List<Component> chain, int depth, HashSet<string> matched, GameObject own)
			{
				foreach (FieldInfo f in SerializedFields(target.GetType()))
				{
					Node fs = spec?.Child(f.Name);
					if (fs != null)
						matched.Add(f.Name);
					// The engine's own components make their missing parts themselves; only spec lines reach their fields.
					if (fs == null && IsEngineType(f.DeclaringType))
						continue;
					object value = f.GetValue(target);
					if (own != null && f.FieldType == typeof(GameObject) && (GameObject)value == null)
					{
						AddComponents(own, fs?.Comps, m_Prefab);
						if (fs?.Active != null)
							own.m_ActiveSelf = fs.Active.Value;
						f.SetValue(target, own);
						own = null;
						continue;
					}
					try
					{
						object wired = WireValue(f.FieldType, value, fs, f.Name, host, chain, depth, false);
						if (!ReferenceEquals(value, wired) || f.FieldType.IsValueType)
							f.SetValue(target, wired);
					}
					catch (Exception e)
					{
						Debug.LogError("Prefab '" + m_Prefab + "': cannot wire " + f.Name + ": " + e.Message);
					}
				}
			}

			private object WireValue(Type type, object value, Node spec, string name, GameObject host, List<Component> chain, int depth, bool element)
			{
				if (typeof(Object).IsAssignableFrom(type))
					return WireReference(type, value as Object, spec, name, host, chain, element);
				if (type.IsSZArray || IsList(type))
				{
					Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
					var old = value as IList;
					int length = old != null ? old.Count : 0;
					if (spec?.Value != null && !int.TryParse(spec.Value, out length))
						Debug.LogError("Prefab '" + m_Prefab + "': the length of " + name + " is not a number: '" + spec.Value + "'");
					// Unity keeps a prefab's arrays and lists exactly as saved. Here the spec's
					// number sets the length, and every element, null scene references included,
					// goes through WireValue, so elements can get made children.
					IList list = type.IsArray ? Array.CreateInstance(et, length) : (IList)Activator.CreateInstance(type);
					for (int i = 0; i < length; i++)
					{
						object item = old != null && i < old.Count ? old[i] : et.IsValueType ? NewInstance(et) : null;
						item = WireValue(et, item, ElementSpec(spec, i), name + i, host, chain, depth + 1, true);
						if (type.IsArray)
							list[i] = item;
						else
							list.Add(item);
					}
					return list;
				}
				if (IsPlainSerializable(type))
				{
					if (depth > 7)
						return value;
					object inst = value ?? NewInstance(type);
					if (inst == null)
						return null;
					// A plain object holding scene objects gets its own child, under which its parts are made (as a designer groups a panel).
					GameObject own = SerializedFields(type).Any(f => IsSceneReference(f.FieldType)) ? NewChild(host, name) : null;
					var matched = new HashSet<string>();
					WireFields(inst, own ?? host, spec, chain, depth + 1, matched, own);
					if (own != null && spec?.Active != null)
						own.m_ActiveSelf = spec.Active.Value;
					Report(spec, matched, host.name + "." + name);
					return inst;
				}
				return spec?.Value != null ? Parse(type, spec.Value, name) : value;
			}

			// GameObject: an empty child; Transform: the child's transform; a component: a child with it, or an ancestor that has one.
			private object WireReference(Type type, Object value, Node spec, string name, GameObject host, List<Component> chain, bool element)
			{
				bool isComponent = typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type);
				if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
					return spec?.Value != null ? Resources.Placeholder(type, spec.Value) : value; // art: a placeholder by path
				if (value != null)
				{
					GameObject existing = value as GameObject ?? ((Component)value).gameObject;
					if (spec != null && !m_Wired.Contains(existing))
						WireObject(existing, spec, chain);
					return value;
				}
				if (spec?.Comps == null && isComponent)
				{
					if (!element && chain.Find(type.IsInstanceOfType) is Component ancestor)
						return ancestor;
					if (type.IsAbstract)
						return null;
				}
				// Unity leaves an unassigned reference in a prefab as null. Here a null GameObject
				// or Component field, unless an ancestor's component of that type serves, is
				// filled with a new child named after the field (with the index appended for array
				// elements).
				GameObject child = NewChild(host, name);
				AddComponents(child, spec?.Comps, m_Prefab);
				if (isComponent && child.m_Components.Find(type.IsInstanceOfType) == null)
				{
					if (type.IsAbstract)
						Debug.LogError("Prefab '" + m_Prefab + "': none of the components of '" + name + "' is a " + type.Name);
					else
						child.AddComponent(type);
				}
				WireObject(child, spec, chain);
				if (spec != null && spec.Asset)
					child.transform.SetParent(null, false);
				if (type == typeof(GameObject))
					return child;
				return child.m_Components.Find(type.IsInstanceOfType);
			}

			// An element uses the spec's "field.N" lines, else the field's own component list and nested lines.
			private static Node ElementSpec(Node spec, int index)
			{
				if (spec == null)
					return null;
				Node own = spec.Child(index.ToString());
				Node e = new Node
				{
					Comps = own?.Comps ?? spec.Comps,
					Value = own?.Value,
					Active = own?.Active,
					Children = own != null && own.Children.Count > 0 ? own.Children : spec.Children,
				};
				return e.Comps == null && e.Value == null && e.Active == null && e.Children.Count == 0 ? null : e;
			}

			private object Parse(Type type, string text, string field)
			{
				try
				{
					if (type == typeof(string))
						return text;
					if (type.IsEnum)
						return Enum.Parse(type, text, true);
					return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
				}
				catch (Exception)
				{
					Debug.LogError("Prefab '" + m_Prefab + "': cannot set " + field + " (" + type.Name + ") to '" + text + "'");
					return type.IsValueType ? Activator.CreateInstance(type) : null;
				}
			}

			private void Report(Node spec, HashSet<string> matched, string where)
			{
				if (spec == null)
					return;
				foreach (string key in spec.Children.Keys)
					if (!matched.Contains(key) && !int.TryParse(key, out _))
						Debug.LogError("Prefab '" + m_Prefab + "': no serialized field '" + key + "' on '" + where + "'");
			}
		}

		private static GameObject NewChild(GameObject parent, string name)
		{
			var child = new GameObject(name, false);
			child.AddComponent(typeof(RectTransform));
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		// ---- Instantiate: clone the tree, copy serialized fields, point references into the tree at the clones ----

		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Unity throws an ArgumentException for a null original and clones other assets such
			// as a ScriptableObject under a "(Clone)" name. Here a null original throws on
			// GetType, and anything neither a GameObject nor a Component goes to
			// Resources.Placeholder with the original's name.
			if (src == null)
				return Resources.Placeholder(original.GetType(), original.name);
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(src, map);
			clone.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform))
					CopyComponent(from, (Component)pair.Value, map);
			EngineHost.MakeLive(clone);
			return map[original];
		}

		private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			go.m_ActiveSelf = src.m_ActiveSelf;
			if (src.transform is RectTransform)
				go.AddComponent(typeof(RectTransform));
			go.transform.CopyFrom(src.transform);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_Components)
				if (!(c is Transform) && !c.m_Destroyed)
				{
					var copy = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(copy);
					map[c] = copy;
				}
			foreach (Transform child in src.transform.m_Children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(cc.transform);
			}
			return go;
		}

		private static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b)
				((Behaviour)to).m_Enabled = b.m_Enabled;
			if (from is MonoBehaviour)
			{
				CopyFields(from, to, map, 0);
				return;
			}
			// Native components (Canvas, AudioSource ...) keep all their plain values and references.
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType))
						f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				object value = CopyValue(f.GetValue(from), map, depth);
				if (value != Skip)
					f.SetValue(to, value);
			}
		}

		// Serialized values are copied; references into the cloned tree go to the clones; what Unity would not serialize is skipped.
		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null plain [Serializable] field stays null in the clone here, while Unity's
			// serializer writes such a field as a new default instance, so a Unity clone has an
			// object there.
			if (value == null || value is string || (value.GetType().IsValueType && !IsPlainSerializable(value.GetType())))
				return value;
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type type = value.GetType();
			if (value is Array array && type.IsSZArray)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item = CopyValue(array.GetValue(i), map, depth + 1);
					copy.SetValue(item == Skip ? array.GetValue(i) : item, i);
				}
				return copy;
			}
			if (IsList(type))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object c = CopyValue(item, map, depth + 1);
					copy.Add(c == Skip ? item : c);
				}
				return copy;
			}
			if (IsPlainSerializable(type) && depth < 8)
			{
				object inst = NewInstance(type);
				if (inst != null)
					CopyFields(value, inst, map, depth + 1);
				return inst;
			}
			return Skip;
		}
	}
}
