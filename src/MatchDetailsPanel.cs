/*
 * Shows a match summary for two teams: the user's side and the match opponent. Each side gets a
 * thumbnail, name, country code and trophy icons, and the panel also shows the scores from the
 * user's point of view and a clock slider. Setting Match redraws the scores and clock at once.
 * InitMatchDetails needs both User and Match set; it slides the panel in, fills both team columns
 * and then redraws the scores again. getTrophyImages decides which trophies appear and in what
 * order, and RemoveUI slides the panel out and deactivates it once the animation coroutine reports
 * completion.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PELLAVEL.Extension;

public class MatchDetailsPanel : MonoBehaviour
{
	/// <summary>
	/// Full match length in the same units as LapsedTime; the clock slider shows LapsedTime divided
	/// by this, so 45 gives 0.5.
	/// </summary>
	public const double MAX_GAME_TIME = 90.0;

	// Declare
	[SerializeField] private GEAnim m_Animation;
	[SerializeField] private Image m_HostImage;
	[SerializeField] private Image m_GuestImage;

	[SerializeField] private Text m_TXT_Score;
	[SerializeField] private Text m_TXT_Score1;
	[SerializeField] private Text m_TXT_Loading;

    [SerializeField] private Text m_HostName;
    [SerializeField] private Text m_GuestName;

    [SerializeField] private Text m_HostCountry;
    [SerializeField] private Text m_GuestCountry;

	[SerializeField] private GameObject m_GuestStatus;

	[SerializeField] private Image[] m_HostTrophy;
	[SerializeField] private Image[] m_GuestTrophy;

	// Hidden
	private int playerScore;
	private int opponentScore;
	private float gameClock;

	#region public properties
	public HTUser User { get; set; }

	private HTMatch match;
	/// <summary>
	/// Assigning a match calls updateMatchDetail at once, so the value must be non-null and carry
	/// numeric score strings.
	/// </summary>
	public HTMatch Match
	{
		get { return match; }
		set
		{
			match = value;
			updateMatchDetail();
		}
	}
	#endregion

	/// <summary>
	/// Orders the two scores so the first label holds the side this user plays: for a guest,
	/// GuestScore becomes playerScore. int.Parse throws on a score string that is not a whole
	/// number.
	/// </summary>
	private void updateMatchDetail()
	{
		if (Match.IsHost)
		{
			playerScore = int.Parse(Match.HostScore);
			opponentScore = int.Parse(Match.GuestScore);
		}
		else
		{
			playerScore = int.Parse(Match.GuestScore);
			opponentScore = int.Parse(Match.HostScore);
		}
		gameClock = Match.LapsedTime;

		m_TXT_Score.text = playerScore.ToString();
		m_TXT_Score1.text = opponentScore.ToString ();
		// The clock is shown with a fixed ":00" suffix, so a clock of 45 is shown as 45:00.
		m_TXT_Loading.text = gameClock.ToString () + ":00";

		UnityEngine.UI.Slider Slider = gameObject.GetComponentInChildren<UnityEngine.UI.Slider> ();
		// The ratio is used only while the clock is between 0 and 100 inclusive; any other value,
		// such as a negative one, sets the slider to 0.001.
		if (gameClock * 0.01f >= 0f && gameClock * 0.01f <= 1f) {
			Slider.value = (float)(gameClock / MatchDetailsPanel.MAX_GAME_TIME);
		} 
		else {
			Slider.value = 0.001f;
		}

	}

	/// <summary>
	/// Host images and texts are filled only when the user has a thumbnail, and guest ones only
	/// when the opponent has one; the score redraw at the end runs either way.
	/// </summary>
	public void InitMatchDetails ()
	{
		m_Animation.MoveIn ();
		if (User.ThumbnailURL != null) {
			// A thumbnail without "http" anywhere in it is loaded as a Resources path; otherwise
			// it is downloaded, with -1, -1 passed through for the size arguments.
			if ( User.ThumbnailURL.IndexOf("http") == -1 ) {
				m_HostImage.LoadImageFromResources(this, User.ThumbnailURL);
			} else {
				m_HostImage.LoadImageFromURL (this, User.ThumbnailURL, -1, -1);
			}
			m_HostName.text = User.TeamName;
			m_HostCountry.text = User.CountryCode;

			if (User.Trophies != null && User.Trophies.Length > 0) {

				List<HTTrophy> trophyImages = getTrophyImages (User.Trophies);

				// Only as many trophies are shown as there are trophy images; the rest are left out.
				for (int i = 0; i < trophyImages.Count && i < m_HostTrophy.Length; i++) {
					if (trophyImages [i].ImageURL.Contains ("http") || trophyImages [i].ImageURL != string.Empty) {
						if (trophyImages [i].ImageURL != null) {
							if (trophyImages [i].Amount > 0) {
								m_HostTrophy [i].LoadImage (this, trophyImages [i].ImageURL);
								// Host trophy icons are turned 180 degrees about Y and enlarged by
								// 10%; the guest icons below get only the scale.
								m_HostTrophy [i].transform.localEulerAngles = new Vector3 (0, 180, 0);
								m_HostTrophy [i].transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
							}
						}
					}
				}
			}

		}

		if (Match.Opponent.ThumbnailURL != null) {
			// The first Image under the status object is tinted green when the opponent is online
			// and red otherwise.
			if (Match.Opponent.OnlineStatus) {
				m_GuestStatus.GetComponentInChildren<Image> ().color = Color.green;
			} else {
				m_GuestStatus.GetComponentInChildren<Image> ().color = Color.red;
			}

			if ( Match.Opponent.ThumbnailURL.IndexOf("http") == -1 ) {
				m_GuestImage.LoadImageFromResources(this, Match.Opponent.ThumbnailURL);
			} else {
				m_GuestImage.LoadImageFromURL (this, Match.Opponent.ThumbnailURL, -1, -1);
			}

			m_GuestName.text = Match.Opponent.TeamName;
			m_GuestCountry.text = Match.Opponent.CountryCode;

			if (Match.Opponent.Trophies != null && Match.Opponent.Trophies.Length > 0) {

				List<HTTrophy> trophyImages = getTrophyImages (Match.Opponent.Trophies);

				for (int i = 0; i < trophyImages.Count && i < m_GuestTrophy.Length; i++) {
					if (trophyImages [i].ImageURL.Contains ("http") || trophyImages [i].ImageURL != string.Empty) {
						if (trophyImages [i].ImageURL != null) {
							if (trophyImages [i].Amount > 0) {
								m_GuestTrophy [i].LoadImage (this, trophyImages[i].ImageURL);
								m_GuestTrophy [i].transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
							}
						}
					}
				}
			}

		}

		// Runs last so the scores and clock reflect the current Match even if it was assigned
		// before the panel was shown.
		updateMatchDetail ();
	
	}

	/// <summary>
	/// Builds the display order: first the trophy whose URL contains "glove", then the first with
	/// "shoe", then every one whose URL contains "trophy/trophy" or "tournament", in array order.
	/// For [tournament, shoe, glove] the result is [glove, shoe, tournament]. A trophy matching
	/// none of these is dropped, and one matching both glove and tournament appears twice.
	/// </summary>
	private List<HTTrophy> getTrophyImages (HTTrophy[] trophies) {

		List<HTTrophy> trophyImageList = new List<HTTrophy>();

		int gloveIndex = System.Array.FindIndex(trophies, delegate(HTTrophy t) {
			return t.ImageURL.IndexOf("glove") > -1;
		});

		if (gloveIndex > -1) {
			trophyImageList.Add(trophies[gloveIndex]);
		}

		int shoeIndex = System.Array.FindIndex(trophies, delegate(HTTrophy t) {
			return t.ImageURL.IndexOf("shoe") > -1;
		});

		if (shoeIndex > -1) {
			trophyImageList.Add(trophies[shoeIndex]);
		}

		for (int i = 0; i < trophies.Length; i++){
			if (trophies [i].ImageURL.IndexOf ("trophy/trophy") > -1 || trophies [i].ImageURL.IndexOf ("tournament") > -1){
				trophyImageList.Add (trophies [i]);
			}
		}

		return trophyImageList;

	}

	public void RemoveUI()
	{
		m_Animation.MoveOut();
		StartCoroutine( m_Animation.AnimationComplete(() => {
				gameObject.SetActive(false);
			}
		));
	}
}
