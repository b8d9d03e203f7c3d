// Stand-in for Unity's engine (attributes, Camera, UnityException, and the namespaces the code imports without using).
using System;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public sealed class Camera : Behaviour
	{
		// The first live, enabled, active camera tagged MainCamera, else the first such camera.
		public static Camera main
		{
			get
			{
				Camera[] cameras = EngineHost.AllObjects().Where(g => g.activeInHierarchy)
					.SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray();
				return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
			}
		}
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}

namespace UnityEngine.Scripting
{
	public class PreserveAttribute : Attribute { }
}

namespace UnityEngine.Profiling
{
	public sealed class Profiler { }
}

namespace UnityEngine.Assertions
{
	public static class Assert { }
}
