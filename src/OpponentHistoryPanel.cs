/*
 * Summarises one past match. UpdatePanel splits the record's end time into a date and a time, and
 * shows the tournament name or "Friendly Match". It orders the score host first and turns on the
 * win, lose or draw label by comparing the two scores. The panel hides itself in Awake, and the
 * detail button raises OnDetailHandler, which starts as an empty delegate.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class OpponentHistoryPanel : MonoBehaviour {

	public event Action OnDetailHandler = delegate {};

	[SerializeField]
	private Text TDate;

	[SerializeField]
	private Text m_TTime;

	[SerializeField]
	private Text m_TResult;

	[SerializeField]
	private Button m_BDetail;

	[SerializeField]
	private Text m_TWin;

	[SerializeField]
	private Text m_TDraw;

	[SerializeField]
	private Text m_TLose;

	[SerializeField]
	private Text m_TName;

	void Awake(){
		// The panel starts hidden; UpdatePanel does not show it.
		this.gameObject.SetActive (false);
	}
	
	// Use this for initialization
	void Start () {
		m_BDetail.onClick.AddListener (delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			OnDetailHandler();		
		});
	}

	public void UpdatePanel( HTMatch _match ){

		// Time Section
		if (_match.GameRecord.Ended == string.Empty) {
			TDate.text = string.Empty;
			updateTime( string.Empty );
		} else {
			string[] timeString = _match.GameRecord.Ended.Split (' ');
			TDate.text = timeString [0];
			updateTime( timeString [1]);
		}
		// Name Section
		updateName( _match.TournamentName );

		// Score section
		if (_match.IsHost) {
			m_TResult.text = _match.GameRecord.UserScore + " - " + _match.GameRecord.OpponentScore;
		} else {
			m_TResult.text = _match.GameRecord.OpponentScore + " - " + _match.GameRecord.UserScore;
		}

		bool win = false;
		bool lose = false;
		bool draw = false;
		// The result comes from the scores, not from the record's status: 3-1 gives a win, 1-3 a
		// loss and 2-2 a draw, whoever is host.
		if (_match.GameRecord.UserScore > _match.GameRecord.OpponentScore) {
			win = true;
		} else if (_match.GameRecord.UserScore < _match.GameRecord.OpponentScore) {
			lose = true;
		} else {
			draw = true;
		}

		m_TWin.gameObject.SetActive (win);
		m_TLose.gameObject.SetActive (lose);
		m_TDraw.gameObject.SetActive (draw);

	}

	/// <summary>
	/// The time label is optional. Only the first two colon-separated parts are used, so "7:5:00"
	/// shows as "07:05".
	/// </summary>
	void updateTime( string time){
		if (m_TTime != null) {
			if (string.IsNullOrEmpty(time)) {
				m_TTime.text = string.Empty;
			} else {
				string[] timeString = time.Split(':');
				m_TTime.text = string.Format("{0:00}:{1:00}", int.Parse (timeString [0]), int.Parse (timeString [1]));
			}
		}
	}

	void updateName( string name){
		if (m_TName != null) {
			if (string.IsNullOrEmpty(name)) {
				// A match with no tournament name is labelled "Friendly Match".
				m_TName.text = "Friendly Match";
			} else {
				m_TName.text = name;
			}
		}
	}

}
