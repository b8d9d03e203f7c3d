// Stand-in for Unity's UnityEngine.Canvas, RenderMode and CanvasRenderer: hold the settings the code makes; nothing is drawn.
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
		public bool pixelPerfect { get; set; }
	}

	public sealed class CanvasRenderer : Component { }
}
