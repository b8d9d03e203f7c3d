/*
 * Shows a single reward: a trophy image loaded from a URL, the tournament name and the reward
 * price prefixed with "x".
 */
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;

public class TournamentRewardScreen : MonoBehaviour {
	[SerializeField] private GameObject m_Tournament_TrophyPanel;
	[SerializeField] private Image m_Tournament_Trophy;
	[SerializeField] private Text m_Subheader;
	[SerializeField] private Text m_Price;

	private Canvas currentCanvas;
    /// <summary>
    /// Looks up the Canvas on first access and caches it, and looks it up again only if the cached
    /// reference reads as null.
    /// </summary>
    public Canvas CurrentCanvas
    {
        get
        {
            if (currentCanvas == null)
            {
                currentCanvas = GetComponent<Canvas>();
            }
            return currentCanvas;
        }
    }
		
	void Awake () {
		m_Tournament_TrophyPanel.gameObject.SetActive(true);
		m_Tournament_Trophy.gameObject.SetActive (true);
	}

	public void SetType(HTReward htr){
		m_Tournament_TrophyPanel.gameObject.SetActive(true);
		m_Tournament_Trophy.gameObject.SetActive (true);

		if(!string.IsNullOrEmpty(htr.TournamentTrophyUrl))
		{ 
			// After the texture loads, the image is resized to its native size only for the
			// GOLDENBOOT and GOLDENGLOVE categories; other trophies keep the layout size.
			CanvasExtension.LoadImage(m_Tournament_Trophy, this, htr.TournamentTrophyUrl,(Texture2D texture2D)=>{
				if(texture2D != null && htr.TournamentTrophyUrl != string.Empty){
					if(htr.TournamentCategory == "GOLDENBOOT" || htr.TournamentCategory == "GOLDENGLOVE"){
						m_Tournament_Trophy.GetComponent<Image>().SetNativeSize();
					}
				}
			});
		}

		m_Subheader.text = htr.TournamentName;
		// A RewardPrice of 500 displays as "x500".
		m_Price.text = "x" + htr.RewardPrice.ToString();
	}
}
