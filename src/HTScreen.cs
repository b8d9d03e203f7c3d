using UnityEngine;

/// <summary>
/// Base for animated popup screens. It places the canvas at popup order, and ShowScreen or
/// HideScreen start the slide-in or slide-out. An optional callback runs once when the animation
/// finishes, or runs at once when there is no animation.
/// </summary>
public class HTScreen : MainParent
{
	public GEAnim m_ScreenAnimation;

	private System.Action animationInCallback;
	private System.Action animationOutCallback;

	public override void Awake()
	{
		base.Awake();
		if (GameCanvas != null) {
			GameCanvas.sortingOrder = (int)CanvasOrder.Popup;
		}
		if (m_ScreenAnimation != null)
		{
			m_ScreenAnimation.OnAnimMoveInComplete += () => {
				if(animationInCallback != null)
				{
					animationInCallback.Invoke();
				}			
				// Each callback is cleared after it runs, so it fires once per show.
				animationInCallback = null;
			};

			m_ScreenAnimation.OnAnimMoveOutComplete += () => {
				if(animationOutCallback != null){
					animationOutCallback.Invoke();
				}else{
					// With no callback, finishing the slide-out simply hides the screen. A caller
					// that passes a callback must hide it itself.
					gameObject.SetActive(false);
				}
				animationOutCallback = null;
			};
		}
	}

	public virtual void ShowScreen(bool _animate)
	{
		ShowScreen(_animate, null);
	}
	public virtual void ShowScreen(bool _animate, System.Action _callback)
	{
		gameObject.SetActive(true);

		// Showing checks only the animation's enabled flag, while hiding also needs the
		// animation's object to be active.
		if (_animate && m_ScreenAnimation != null && m_ScreenAnimation.enabled) 
		{
			m_ScreenAnimation.Reset();
			m_ScreenAnimation.MoveIn();
			animationInCallback = _callback;
		} 
		else
		{
			if(_callback != null)
			{
				_callback.Invoke();
			}
		}
	}

	public void HideScreen(bool _animate)
	{
		HideScreen(_animate, null);
	}
	public void HideScreen(bool _animate, System.Action _callback)
	{
		
		if (_animate && m_ScreenAnimation != null && m_ScreenAnimation.isActiveAndEnabled)
		{
			m_ScreenAnimation.MoveOut();
			animationOutCallback = _callback;
		}
		else
		{
			gameObject.SetActive(false);
			if(_callback != null){
				_callback.Invoke();
			}
		}
	}
}
