using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Top-layer maintenance notice. ShowScreen sets IsUnderMaintenance and slides it in. Continue
/// either quits the app or slides it out and raises a confirm_maintenance event.
/// </summary>
public class MaintenanceScreen : MainParent, IMaintenanceScreen {
	[SerializeField]
	private Text m_TMessage;
	[SerializeField]
	private Button m_BContinue;
	[SerializeField]
	private GEAnim m_Animation;
	[SerializeField]
	private bool exitAppOnMaintenance = true;

	public event System.EventHandler<MaintenanceScreenEventArgs> MaintenanceScreenEventHandler;

	public bool IsUnderMaintenance { private get; set; }

	public override void Awake()
	{
		base.Awake();
		GameCanvas.sortingOrder = 20;
		m_BContinue.onClick.AddListener(onContinueHandler);
		this.gameObject.SetActive(false);
	}

	public override void Start()
	{
		// After each slide-out the screen slides back in while IsUnderMaintenance is true. Because
		// ShowScreen sets the flag, something must clear it before RemoveScreen or Continue can
		// close the screen.
		m_Animation.OnAnimMoveOutComplete += ()=>{
			
			m_Animation.transform.localPosition = m_Animation.m_MoveOriginal;
			m_Animation.Reset();
			if(IsUnderMaintenance)
			{
				m_Animation.MoveIn();
			}else
			{
				this.gameObject.SetActive(false);
			}
		};
		base.Start();
	}

	public void ShowScreen(string message)
	{
		IsUnderMaintenance = true;
		this.gameObject.SetActive(true);
		m_Animation.MoveIn();
		m_TMessage.text = message;
	}
	
	public void RemoveScreen()
	{
		m_Animation.MoveOut();
	}
	
	private void onContinueHandler()
	{
		MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
		if(exitAppOnMaintenance)
		{
			// Quits the app when exitAppOnMaintenance is set, which is the default.
			Application.Quit();
		}else
		{
			m_Animation.MoveOut();
			MaintenanceScreenEventHandler(this,new MaintenanceScreenEventArgs(NodeServer.AccountRequest.confirm_maintenance));
		}
	}

}

public class MaintenanceScreenEventArgs : System.EventArgs
{
	public MaintenanceScreenEventArgs(NodeServer.AccountRequest accountRequest)
	{
		AccountRequestType = accountRequest;
	}
	
	public NodeServer.AccountRequest AccountRequestType { get; private set;}
}
