// Stand-in for Unity's engine (Resources, AsyncOperation, assets): prefabs are read from Resources/*.prefab; art is a blank placeholder named after its path.
using System;
using System.IO;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		private bool m_Done;
		internal Func<bool> m_Poll; // set for operations that finish elsewhere (a web request)

		public bool isDone { get { return m_Done || (m_Poll != null && (m_Done = m_Poll())); } }
		internal float m_Progress; // an async scene load stands at 0.9 for a frame before it activates, as Unity's does
		public float progress { get { return isDone ? 1f : m_Progress; } }

		internal void Complete() { m_Done = true; }
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public sealed class Resources
	{
		// A GameObject comes from Resources/<path>.prefab (a template, not live); other asset types are placeholders.
		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path)
		{
			return Load(path, File.Exists(PrefabFile(path)) ? typeof(GameObject) : typeof(Texture2D));
		}

		public static Object Load(string path, Type type)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = Prefab.LoadTemplate(path, PrefabFile(path));
				if (prefab == null || type == typeof(GameObject))
					return prefab;
				return prefab.m_Components.Find(type.IsInstanceOfType);
			}
			return Placeholder(type, path);
		}

		public static ResourceRequest LoadAsync(string path)
		{
			var request = new ResourceRequest { asset = Load(path) };
			request.Complete();
			return request;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			var request = new ResourceRequest { asset = Load<T>(path) };
			request.Complete();
			return request;
		}

		internal static string PrefabFile(string path)
		{
			return System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
		}

		// A blank asset of that type named after its path.
		internal static Object Placeholder(Type type, string path)
		{
			if (type == typeof(Object) || type == typeof(Texture))
				type = typeof(Texture2D);
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = path;
			return asset;
		}
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public sealed class Texture2D : Texture
	{
		private Texture2D() : this(1, 1) { }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		internal void SetSize(int w, int h)
		{
			width = w;
			height = h;
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		// Named after its texture, so a shown Image tells which picture it holds.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, name = texture != null ? texture.name : "" };
		}
	}

	public sealed class AudioClip : Object { }

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)Activator.CreateInstance(typeof(T), true);
		}
	}
}
