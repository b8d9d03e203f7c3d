using UnityEngine;

/// <summary>
/// Base for full-canvas screens. Awake binds the object's Canvas to the main camera in
/// screen-space-camera mode, so every subclass overriding Awake must call base.Awake first.
/// </summary>
public abstract class MainParent : MonoBehaviour 
{
	protected Canvas GameCanvas;
	
	/// <summary>
	/// Sorting orders used to stack canvases, where a higher value draws on top.
	/// </summary>
	public enum CanvasOrder
	{
		Default = 0,
		Store = 5,
		Popup = 10,
		PopupError = 20,
	}

	public virtual void Awake()
	{
		GameCanvas = GetComponent<Canvas>();
		GameCanvas.renderMode = RenderMode.ScreenSpaceCamera;
		GameCanvas.worldCamera = Camera.main;
		GameCanvas.pixelPerfect = false;
	}
	
	public virtual void Start()
	{

	}

	/// <summary>
	/// Destroys every object tagged EditorOnly in the loaded scenes.
	/// </summary>
	protected void RemoveEditorOnlyObjects()
	{
		GameObject[] obj = GameObject.FindGameObjectsWithTag("EditorOnly");
		for(int i = 0; i < obj.Length; i++){
			Destroy(obj[i]);
		}
	}
}
