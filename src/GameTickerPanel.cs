/*
 * Shows a match's game record as a scrolling ticker. UpdateContent clears earlier rows, then fills
 * in the end time, the score and the result labels. It then has the scroll helper build one row
 * per ticker entry. The row panels are kept in an array so destroyContent can remove them; this
 * runs before each refill, on close and when the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;
using System;

public class GameTickerPanel : MonoBehaviour {

	public event Action OnCloseHandler;

	[SerializeField]
	private Button m_BClose;

	[SerializeField]
	private Text m_TTime;

	[SerializeField]
	private Text m_GameResult;

	[SerializeField]
	private Text m_Result;

	[SerializeField]
	private ScrollRect m_SVTicker;

	[SerializeField]
	private GameTickerDetailPanel m_GameTickerDetailPanel;

	[SerializeField]
	private Text m_WinLabel;

	[SerializeField]
	private Text m_LoseLabel;

	[SerializeField]
	private Text m_DrawLabel;

	[SerializeField]
	private GameObject m_PNL_Textfill_Stats;

	[SerializeField]
	private GameObject m_PNL_Textfill_Stats_End;

	private	GameTickerDetailPanel[] gameTickerDetailPanels;

	void Awake(){
		// The template row is hidden here; rows for the ticker come from
		// UpdateScrollVecticalContent using this template's RectTransform.
		m_GameTickerDetailPanel.gameObject.SetActive (false);

		m_BClose.onClick.AddListener (delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			// The close listeners run first, then the rows are destroyed.
			OnCloseHandler();
			destroyContent();
		});
	}

	void OnDisable(){
		destroyContent ();
	}

	/// <summary>
	/// The array is nulled after its rows are destroyed, so a second call in a row does nothing.
	/// </summary>
	private void destroyContent(){
		if (gameTickerDetailPanels != null) {
			for (int i = 0; i < gameTickerDetailPanels.Length; i++) {
				Destroy (gameTickerDetailPanels [i].gameObject);
			}
			gameTickerDetailPanels = null;
		}
	}

	public void UpdateContent( HTMatch _match ){

		HTGameRecord record = _match.GameRecord;
		destroyContent ();

		// Tickers is a two-dimensional array: its first dimension is the row count, column 0 holds
		// the row's time and column 1 its detail text.
		gameTickerDetailPanels = new GameTickerDetailPanel[ record.Tickers.GetLength (0) ];

		// Time Section
		if (string.IsNullOrEmpty(record.Ended)) {
			m_TTime.text = "-";
		} else {
			// The part after the first space is split on colons, and only hours and minutes are
			// shown with two digits each; for example "9:7:30" after the space becomes "09:07".
			string[] timeString = record.Ended.Split (' ' ) [1].Split(':');
			m_TTime.text = string.Format ("{0:00}:{1:00}", int.Parse (timeString [0]), int.Parse (timeString [1]));
		}

		// Header Section
		if (_match.IsHost) {
			m_GameResult.text = m_Result.text = record.UserScore + "-" + record.OpponentScore;
		} else {
			m_GameResult.text = m_Result.text = record.OpponentScore + "-" + record.UserScore;
		}

		// An empty end time selects the live stats panel. Otherwise the end panel is shown, with
		// the win, lose or draw label turned on to match Status.
		if (string.IsNullOrEmpty (record.Ended)) {
			m_PNL_Textfill_Stats.SetActive (true);
			m_PNL_Textfill_Stats_End.SetActive (false);
		} else {
			m_PNL_Textfill_Stats.SetActive (false);
			m_PNL_Textfill_Stats_End.SetActive (true);
			m_WinLabel.gameObject.SetActive( record.Status == HTGameRecord.GameStatus.win );
			m_LoseLabel.gameObject.SetActive( record.Status == HTGameRecord.GameStatus.lose );
			m_DrawLabel.gameObject.SetActive( record.Status == HTGameRecord.GameStatus.draw );

		}

		// Content Section
		m_SVTicker.UpdateScrollVecticalContent ( m_GameTickerDetailPanel.rectTransform(), record.Tickers.GetLength(0), (RectTransform rt, int i )=>{
			// The callback gets each created row's RectTransform and index; storing the row's
			// panel lets destroyContent remove it later.
			gameTickerDetailPanels[i] = rt.GetComponent<GameTickerDetailPanel>();
			gameTickerDetailPanels[i].UpdateTicker( record.Tickers[i,0], record.Tickers[i,1] );

		});
	}
}
