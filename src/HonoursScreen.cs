/*
 * Builds one TrophyPanel copy per trophy from a template, moves their parent to y 0 and hides the
 * template; OnDisable destroys the copies so the next showing starts from an empty list.
 */
using UnityEngine;
using PELLAVEL.Extension;

public class HonoursScreen : MonoBehaviour {
	[SerializeField]
	private TrophyPanel m_TrophyPanel;

	private TrophyPanel[] trophies;

	void Start () {
	
	
	}

	void OnDisable() {
		if (trophies!=null && trophies.Length > 0) {
			for (var i =0; i < trophies.Length;i++)
			{
				Destroy(trophies[i].gameObject);
			}
			trophies = null;
		}
	}

	public void UpdateHonours(HTTrophy[] htt)
	{
		trophies = new TrophyPanel[htt.Length];
		for (var i =0; i < htt.Length;i++)
		{
			trophies[i] = m_TrophyPanel.transform.Duplicate().GetComponent<TrophyPanel>();
			trophies[i].UpdateTrophyDetails(htt[i]);
		}
		m_TrophyPanel.transform.parent.SetPositionY(0);
		m_TrophyPanel.gameObject.SetActive(false);
	}
}
