/*
 * Top-layer modal that shows an error or stamina message, slides in, and raises
 * ErrorScreenEventHandler with the stored error type once Continue has slid it out.
 * ShowStaminaErrorMessage runs a countdown coroutine that OnDisable stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ErrorScreen : MainParent , IErrorScreen {
	[SerializeField]
	private Text m_TTitle;
	[SerializeField]
	private Text m_TMessage;
	[SerializeField]
	private Button m_BContinue;
	
	[SerializeField]
	private GEAnim m_Animation;

	private NodeServer.AppError errorType;
	public event System.EventHandler<ErrorScreenEventArgs> ErrorScreenEventHandler;

	private Coroutine routineTracker;
	public override void Awake()
	{
		base.Awake();
		// Order 20 draws this canvas above popup screens, which HTScreen places at order 10.
		GameCanvas.sortingOrder = 20;
		m_BContinue.onClick.AddListener(onContinueHandler);
		// Starts hidden, and only a ShowMessage or ShowScreen call makes it visible.
		this.gameObject.SetActive(false);
	}

	public override void Start()
	{
		// Restoring the original position and resetting the animation lets the next MoveIn start
		// from a clean state. The event is raised after the screen is hidden.
		m_Animation.OnAnimMoveOutComplete += ()=>{
			this.gameObject.SetActive(false);
			m_Animation.transform.localPosition = m_Animation.m_MoveOriginal;
			m_Animation.Reset();
			ErrorScreenEventHandler(this,new ErrorScreenEventArgs(errorType));
		};
		base.Start();
	}

	public void ShowScreen()
	{
		this.gameObject.SetActive(true);
	}

	public void RemoveScreen()
	{
		this.gameObject.SetActive(false);
	}

	public void ShowMessage(string _message)
	{
		this.gameObject.SetActive(true);
		// Moving to the last sibling draws it over every other child of the same parent.
		transform.SetAsLastSibling();
		m_Animation.MoveIn();
		m_TMessage.text = _message;
	}
	
	/// <summary>
	/// The single-message overloads leave errorType unchanged, so the event reports whichever type
	/// was stored last.
	/// </summary>
	public void ShowMessage(string _title ,string _message)
	{
		m_TTitle.text = _title;
		ShowMessage(_message);
	}
	
	public void ShowMessage(NodeServer.AppError _type, string _message = ""){
		this.gameObject.SetActive(true);
		errorType = _type;
		if (_type == NodeServer.AppError.CONNECTION_FAILURE) {					
			// A connection failure always shows the fixed text and ignores _message.
			ShowMessage("connection failure");
		} else {
			ShowMessage(_message);
		}
	}
	public void ShowStaminaErrorMessage(float staminaRefreshTime)
	{
		this.gameObject.SetActive(true);
		errorType = NodeServer.AppError.NONE;
		transform.SetAsLastSibling();
		m_Animation.MoveIn();
		routineTracker = StartCoroutine(StaminaCountdown(staminaRefreshTime));
	}
	
	/// <summary>
	/// Redraws the message once a second. For example, 3 shows 3, then 2, 1 and 0, and stops after
	/// drawing 0. Fractional input is cut off by the int cast.
	/// </summary>
	private IEnumerator StaminaCountdown(float _staminaRefreshTime)
	{
		string displayMsg = "Not enough stamina";
		while(true){
			displayMsg = "Not enough stamina";
			displayMsg += "\nRefresh in (" + ((int)_staminaRefreshTime).SecondsToMinutes() + ")";
			m_TMessage.text = displayMsg;
			if(_staminaRefreshTime <= 0){
				break;
			}
			yield return new WaitForSeconds(1);
			_staminaRefreshTime--;
		}
	}
	private void onContinueHandler()
	{
		MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
		m_Animation.MoveOut();
	}

	void OnDisable()
	{
		if(routineTracker != null){
			StopCoroutine(routineTracker);
		}
	}
}

public class ErrorScreenEventArgs : System.EventArgs
{
	public NodeServer.AppError EventType { get; private set;}
	public string Message { get; private set;}
	public ErrorScreenEventArgs(NodeServer.AppError _type)
	{
		EventType = _type;
	}

	public ErrorScreenEventArgs(NodeServer.AppError _type, string _message)
	{
		EventType = _type;
		Message = _message;
	}

}
