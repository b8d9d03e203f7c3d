/*
 * Shows one match in a list: the opponent's thumbnail, name and online dot, the score, elapsed
 * time, expiry and notification text, plus one visible action button. UpdatePlayer and UpdateGame
 * store the user and match; every button listener passes these to its event at click time.
 * UpdateGame decides which buttons are visible from the match status and ActionNeed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PELLAVEL.Extension;
using System.Runtime.CompilerServices;

public class MatchPanel : MonoBehaviour {
	
	[SerializeField]
	private Image m_PlayerThumbnail;

	[SerializeField]
	private Image m_ICNNotificationIndicator;

	[SerializeField]
	private Text m_TPlayerName;

	[SerializeField]
	private Text m_TTitle;

	[SerializeField]
	private Text m_TGameStatus;

	[SerializeField]
	private Text m_TCurrentTime;

	[SerializeField]
	private Text m_TExpiringTime;

	[SerializeField]
	private Button m_BAttack;

	[SerializeField]
	private Button m_BDefend;

	[SerializeField]
	private Button m_BAccept;

	[SerializeField]
	private Button m_BResult;

	[SerializeField]
	private Button m_BNudge;
	
	[SerializeField]
	private Button m_BWaiting;

	[SerializeField]
	private Text m_TNotificationMessage;

	[SerializeField]
	private Image m_OnlineStatus;

	#region EventHandlers
	/// <summary>
	/// Starts with an empty delegate, so invoking it with no subscribers does nothing.
	/// </summary>
	public event Action<HTUser, HTMatch> OnWaitingHandler = delegate {};

	public event Action<HTUser, HTMatch> OnNudgeHandler;

	public event Action<HTUser, HTMatch> OnAttackHandler;

	public event Action<HTUser, HTMatch> OnDefendHandler;

	public event Action<HTUser, HTMatch> OnAcceptHandler;

	public event Action<HTUser, HTMatch> OnResultHandler;

	public event Action<HTUser, HTMatch> OnOpponentDetailHander;
	#endregion

	#region Private Variables
	/// <summary>
	/// Set by UpdatePlayer and UpdateGame and read by every click listener, so the values sent with
	/// an event are those from the latest update calls.
	/// </summary>
	private HTUser player;
	private HTMatch match;
	private	string expiringTime;
	#endregion

	#region Public properties

	/// <summary>
	/// Setting this also refreshes the label, which lets a countdown write a new value into the
	/// panel.
	/// </summary>
	public string ExpiringTime {
		get {
			return expiringTime;
		}
		set {
			expiringTime = value;
			m_TExpiringTime.text = "EXPIRING: " + expiringTime;
		}
	}
	#endregion

	/// <summary>
	/// The attack and defend buttons first switch their MatchButton, if they have one, to the
	/// loading icon before raising their event.
	/// </summary>
	void Start(){
		m_BAttack.onClick.AddListener (delegate {
			MatchButton script = m_BAttack.GetComponent<MatchButton>();
			if (script != null){
				script.ShowLoading();
			}
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			OnAttackHandler(player, match);
		} );

		m_BDefend.onClick.AddListener (delegate {
			MatchButton script = m_BDefend.GetComponent<MatchButton>();
			if (script != null){
				script.ShowLoading();
			}
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			OnDefendHandler(player, match);
		} );

		m_BAccept.onClick.AddListener (delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			OnAcceptHandler(player, match);
		} );

		m_BResult.onClick.AddListener (delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			OnResultHandler(player, match);
		} );

		m_BWaiting.onClick.AddListener (delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			OnWaitingHandler(player, match);
		} );

		m_BNudge.onClick.AddListener (delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			OnNudgeHandler(player, match);
			// After a nudge, the nudge button is swapped for the waiting button until UpdateGame
			// sets the buttons again.
			m_BNudge.gameObject.SetActive (false);
			m_BWaiting.gameObject.SetActive (true);
		} );
	}

	public void UpdatePlayer( HTUser _player ){
		player = _player;

		// A texture cached on the user is reused directly. Otherwise a URL without "http" is
		// loaded from Resources and one with it is downloaded; either callback caches the texture
		// on the user for later calls.
		if (_player.ThumbnailTexture == null) {
			if (_player.ThumbnailURL != null) {
				if( _player.ThumbnailURL.IndexOf( "http" ) == -1 ){
					m_PlayerThumbnail.LoadImageFromResources (this, _player.ThumbnailURL, (Texture2D texture) => {
						_player.ThumbnailTexture = texture;
					} );
				}else{
					m_PlayerThumbnail.LoadImageFromURL ( this, _player.ThumbnailURL, -1, -1, (Texture2D texture) => {
						_player.ThumbnailTexture = texture;
					} );
				}
			}
		} else {
			// The sprite covers the whole texture, with its pivot at the bottom-left corner
			// (Vector2.zero).
			m_PlayerThumbnail.sprite = Sprite.Create (_player.ThumbnailTexture, new Rect (0, 0, _player.ThumbnailTexture.width, _player.ThumbnailTexture.height), Vector2.zero);
		}

		// The thumbnail gets its Button and listener on the first call only; the listener reads
		// the fields, so later calls need no other.
		Button playerThumbnail = m_PlayerThumbnail.gameObject.GetComponent<Button>();
		if (playerThumbnail == null) {
			playerThumbnail = m_PlayerThumbnail.gameObject.AddComponent<Button>();
			playerThumbnail.onClick.AddListener( () => {
				OnOpponentDetailHander(player, match );
			});
		}

		m_TPlayerName.text = _player.TeamName;

		UpdatePlayerOnline (_player);
	}

	public void UpdatePlayerOnline( HTUser _player ){
		// The status dot is optional; it turns green when the user is online and red when offline.
		if (m_OnlineStatus != null) {
			m_OnlineStatus.gameObject.SetActive (true);
			if (_player.OnlineStatus) {
				m_OnlineStatus.color = Color.green;
			} else {
				m_OnlineStatus.color = Color.red;
			}
		}
	}

	public void UpdatePlayerOnline(){
		UpdatePlayerOnline (player);
	}

	public void UpdateGame( HTMatch _match ){
		match = _match;

		if (m_TTitle != null) {
			m_TTitle.text = _match.Title;
		}

		m_TGameStatus.text = "PLAY " + _match.HostScore + "-" + _match.GuestScore;
		// LapsedTime gets a fixed ":00" suffix, so 37 is shown as "37:00".
		m_TCurrentTime.text = _match.LapsedTime.ToString() + ":00";
		// The backing field is written directly and the label is set on the next line, doing the
		// same work as the ExpiringTime setter.
		expiringTime = _match.ExpiredTime;
		m_TExpiringTime.text = "EXPIRING: " + _match.ExpiredTime;
		// The expiry label is hidden once the match is ENDED or WALKED_OVER.
		m_TExpiringTime.gameObject.SetActive( (_match.Status != HTMatch.MatchStatus.ENDED && _match.Status != HTMatch.MatchStatus.WALKED_OVER) );

		if (_match.Status_Text != null) {
			m_TNotificationMessage.gameObject.SetActive(true);
			m_ICNNotificationIndicator.gameObject.SetActive(true);
			m_TNotificationMessage.text = _match.Status_Text;
		} else {
			m_TNotificationMessage.gameObject.SetActive(false);
			m_ICNNotificationIndicator.gameObject.SetActive(false);
		}

		if (_match.ActionNeed.HasValue) {
			// Because && binds tighter than ||, Waiting shows when no action is needed and the
			// match has not ended, or whenever the status is ATTACKING or DEFENDING. For example,
			// a WALKED_OVER match with ActionNeed false shows both Waiting and Result.
			m_BWaiting.gameObject.SetActive (!_match.ActionNeed.Value && _match.Status != HTMatch.MatchStatus.ENDED || (_match.Status == HTMatch.MatchStatus.ATTACKING || _match.Status == HTMatch.MatchStatus.DEFENDING) );
			// Each action button needs both ActionNeed true and its own status.
			m_BAttack.gameObject.SetActive (_match.ActionNeed.Value && _match.Status == HTMatch.MatchStatus.WAITING_FOR_ATTACK);
			m_BDefend.gameObject.SetActive (_match.ActionNeed.Value && _match.Status == HTMatch.MatchStatus.WAITING_FOR_DEFEND);
			m_BAccept.gameObject.SetActive (_match.ActionNeed.Value && _match.Status == HTMatch.MatchStatus.PENDING_ACCEPTANCE);
			m_BResult.gameObject.SetActive (_match.Status == HTMatch.MatchStatus.ENDED || _match.Status == HTMatch.MatchStatus.WALKED_OVER);
			m_BNudge.gameObject.SetActive (_match.ActionNeed.Value && _match.Status == HTMatch.MatchStatus.NUDGE);
		} else {
			// With ActionNeed unknown, only the result button is shown.
			m_BWaiting.gameObject.SetActive (false);
			m_BNudge.gameObject.SetActive (false);
			m_BAttack.gameObject.SetActive (false);
			m_BDefend.gameObject.SetActive (false);
			m_BAccept.gameObject.SetActive (false);
			m_BResult.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Marks the panel as finished locally: the expiry text is cleared and only the Waiting button
	/// stays visible.
	/// </summary>
	public void UpdateGameEnded(){
		m_TExpiringTime.text = string.Empty;
		m_BWaiting.gameObject.SetActive (true);
		m_BNudge.gameObject.SetActive (false);
		m_BAttack.gameObject.SetActive (false);
		m_BDefend.gameObject.SetActive (false);
		m_BAccept.gameObject.SetActive (false);
		m_BResult.gameObject.SetActive (false);
	}
}
