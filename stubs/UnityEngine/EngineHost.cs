// Stand-in for Unity's engine (the player loop): scene registry, frames, messages, destroys, input injection. Used by stubs/Player and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Game time added per frame; 0 = real elapsed time (tests set a step so WaitForSeconds costs no wall time).
		public static float FixedStep;
		public static bool QuitRequested { get; private set; }

		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<GameObject> s_Roots = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly List<Object> s_PendingDestroy = new List<Object>();
		private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		private static string s_PendingScene;
		private static AsyncOperation s_PendingLoad;
		internal static string s_ActiveScene = "";

		public static void RegisterScene(string name, Action build)
		{
			s_Scenes[name] = build;
		}

		// Builds a live, active object from prefab-format text, wires it, then runs Awake/OnEnable.
		public static GameObject Build(string name, string spec)
		{
			GameObject go = Prefab.BuildTemplate(name, spec);
			MakeLive(go);
			return go;
		}

		public static IEnumerable<GameObject> Roots
		{
			get { return s_Roots.Where(g => !g.m_Destroyed).ToArray(); }
		}

		// One frame: Start, Update, coroutines, LateUpdate, end-of-frame destroys, then a pending scene load.
		public static void Frame()
		{
			Time.BeginFrame(FixedStep);
			Input.BeginFrame();
			for (int pass = 0; pass < 8; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (!mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed)
					{
						mb.m_Started = true;
						any = true;
						Send(mb, "Start");
					}
				if (!any)
					break;
			}
			SendToRunning("Update");
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.activeInHierarchy)
					c.Stop();
				else if (c.Ready)
					c.Step();
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
			SendToRunning("LateUpdate");
			while (s_PendingDestroy.Count > 0)
			{
				Object[] batch = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
			if (s_PendingScene != null && s_PendingLoad.m_Progress < 0f)
				s_PendingLoad.m_Progress = 0.9f;
			else if (s_PendingScene != null)
				DoLoadScene();
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in Running())
				Send(mb, "OnApplicationQuit");
			QuitRequested = true;
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Running())
				Send(mb, "OnApplicationPause", paused);
			foreach (MonoBehaviour mb in Running())
				Send(mb, "OnApplicationFocus", !paused);
		}

		// Between tests: everything is destroyed at once and every registry, clock and input state cleared.
		public static void Reset()
		{
			foreach (GameObject go in s_Roots.ToArray())
				DestroyNow(go);
			s_Roots.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_PendingDestroy.Clear();
			s_Scenes.Clear();
			s_PendingScene = null;
			s_PendingLoad = null;
			s_ActiveScene = "";
			QuitRequested = false;
			Application.s_DataPath = null;
			Prefab.ClearCache();
			Time.Reset();
			Input.Reset();
		}

		public static void PressKeys(params KeyCode[] keys)
		{
			Input.Press(keys);
		}

		public static void Tap()
		{
			Input.PressMouse(0);
		}

		// The first active object named like the last part; earlier parts must appear, in order, up its ancestor chain.
		public static GameObject FindActive(string nameOrPath)
		{
			string[] parts = nameOrPath.Split('/');
			foreach (GameObject go in AllObjects())
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
					continue;
				int i = parts.Length - 2;
				for (Transform t = go.transform.m_Parent; t != null && i >= 0; t = t.m_Parent)
					if (t.name == parts[i])
						i--;
				if (i < 0)
					return go;
			}
			return null;
		}

		public static string Path(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.m_Parent; t != null; t = t.m_Parent)
				path = t.name + "/" + path;
			return path;
		}

		// Sends a message with one argument (e.g. OnTriggerEnter2D(Collider2D)) to the running behaviours of an object.
		public static void SendMessage(GameObject go, string message, object arg)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				if (mb.m_OnEnableCalled)
					Send(mb, message, arg);
		}

		// ---- engine internals ----

		internal static IEnumerable<GameObject> AllObjects()
		{
			var stack = new Stack<Transform>();
			for (int i = s_Roots.Count - 1; i >= 0; i--)
				stack.Push(s_Roots[i].transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (t.m_Destroyed || t.gameObject.m_Destroyed)
					continue;
				yield return t.gameObject;
				for (int i = t.m_Children.Count - 1; i >= 0; i--)
					stack.Push(t.m_Children[i]);
			}
		}

		internal static void AddRoot(GameObject go)
		{
			if (!s_Roots.Contains(go))
				s_Roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go)
		{
			s_Roots.Remove(go);
		}

		internal static int RootIndex(GameObject go)
		{
			return s_Roots.IndexOf(go);
		}

		// A component added to a live object: a MonoBehaviour wakes at once when the object is active.
		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				s_Behaviours.Add(mb);
				RefreshBehaviour(mb);
			}
		}

		// A built or cloned template tree joins the scene: registered, then Awake/OnEnable.
		internal static void MakeLive(GameObject root)
		{
			MarkLive(root);
			if (root.transform.m_Parent == null)
				AddRoot(root);
			Refresh(root);
		}

		private static void MarkLive(GameObject go)
		{
			go.m_Live = true;
			foreach (Component c in go.m_Components)
				if (c is MonoBehaviour mb)
					s_Behaviours.Add(mb);
			foreach (Transform child in go.transform.m_Children)
				MarkLive(child.gameObject);
		}

		// Brings the messages of a subtree in line with its active state (Awake, OnEnable, OnDisable).
		internal static void Refresh(GameObject go)
		{
			if (!go.m_Live || go.m_Destroyed)
				return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb)
					RefreshBehaviour(mb);
			foreach (Transform child in go.transform.m_Children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || !mb.gameObject.m_Live)
				return;
			if (!mb.m_Awoken && mb.gameObject.activeInHierarchy)
			{
				mb.m_Awoken = true;
				Send(mb, "Awake");
			}
			bool active = mb.gameObject.activeInHierarchy;
			bool want = active && mb.m_Enabled && mb.m_Awoken && !mb.m_Destroyed;
			if (want && !mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = true;
				Send(mb, "OnEnable");
			}
			else if (!want && mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				Send(mb, "OnDisable");
			}
			if (!active)
				StopCoroutines(mb);
		}

		private static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.m_Owner == (object)mb)
					c.Stop();
		}

		internal static void ScheduleDestroy(Object o)
		{
			if (!s_PendingDestroy.Contains(o))
				s_PendingDestroy.Add(o);
		}

		private static void DestroyNow(Object o)
		{
			if (o.m_Destroyed)
				return;
			if (o is GameObject go)
			{
				// The whole subtree: OnDisable on every behaviour first, then OnDestroy, as in Unity.
				var objects = new List<GameObject>();
				Collect(go, objects);
				MonoBehaviour[] behaviours = objects.SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToArray();
				foreach (MonoBehaviour mb in behaviours)
					Disable(mb);
				foreach (MonoBehaviour mb in behaviours)
					Kill(mb);
				if (go.transform.m_Parent != null)
					go.transform.m_Parent.m_Children.Remove(go.transform);
				RemoveRoot(go);
				foreach (GameObject g in objects)
				{
					foreach (Component c in g.m_Components)
						c.m_Destroyed = true;
					g.m_Destroyed = true;
				}
			}
			else if (o is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component comp)
			{
				if (comp is MonoBehaviour mb)
					Kill(mb);
				comp.gameObject.m_Components.Remove(comp);
				comp.m_Destroyed = true;
			}
			else
				o.m_Destroyed = true;
		}

		private static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.m_Children.ToArray())
				Collect(child.gameObject, into);
		}

		private static void Disable(MonoBehaviour mb)
		{
			if (mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				Send(mb, "OnDisable");
			}
			StopCoroutines(mb);
		}

		private static void Kill(MonoBehaviour mb)
		{
			if (mb.m_Destroyed)
				return;
			Disable(mb);
			if (mb.m_Awoken)
				Send(mb, "OnDestroy");
			mb.m_Destroyed = true;
			s_Behaviours.Remove(mb);
		}

		internal static AsyncOperation LoadScene(string name)
		{
			if (name == null || !s_Scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			s_PendingScene = name;
			s_PendingLoad = new AsyncOperation();
			return s_PendingLoad;
		}

		// Destroys the scene's objects (not DontDestroyOnLoad ones) and runs the scene's builder.
		private static void DoLoadScene()
		{
			string name = s_PendingScene;
			AsyncOperation op = s_PendingLoad;
			s_PendingScene = null;
			s_PendingLoad = null;
			foreach (GameObject go in s_Roots.ToArray())
				if (!go.m_DontDestroy)
					DestroyNow(go);
			s_ActiveScene = name;
			try
			{
				s_Scenes[name]();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			op.Complete();
		}

		private static IEnumerable<MonoBehaviour> Running()
		{
			return s_Behaviours.Where(mb => mb.m_OnEnableCalled && !mb.m_Destroyed).ToArray();
		}

		private static void SendToRunning(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed)
					Send(mb, message);
		}

		// ---- messages: the most derived declaration of that name and signature, any access ----

		private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		private static readonly Dictionary<string, Type[]> s_Signatures = new Dictionary<string, Type[]>
		{
			{ "OnApplicationPause", new[] { typeof(bool) } },
			{ "OnApplicationFocus", new[] { typeof(bool) } },
			{ "OnTriggerEnter2D", new[] { typeof(Collider2D) } },
		};

		private static MethodInfo FindMessage(Type type, string message)
		{
			if (s_Methods.TryGetValue((type, message), out MethodInfo found))
				return found;
			Type[] args = s_Signatures.TryGetValue(message, out Type[] sig) ? sig : Type.EmptyTypes;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethod(message, flags, null, args, null);
				if (found != null)
					break;
			}
			s_Methods[(type, message)] = found;
			return found;
		}

		// An exception in a message is logged, as Unity does, and does not stop the frame; an IEnumerator message runs as a coroutine.
		internal static void Send(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo m = FindMessage(mb.GetType(), message);
			if (m == null)
				return;
			try
			{
				object result = m.Invoke(mb, args.Length == 0 ? null : args);
				if (result is IEnumerator routine)
					mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}
	}
}
