/*
 * Shows a scrollable list of achievements built from a hidden template row. Start hides the list
 * until ShowContent turns it back on and rebuilds the rows, and the back button plays a click
 * sound before raising OnBackHandler.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using PELLAVEL.Extension;

public class AchievementPanel : MonoBehaviour {
	
	[SerializeField]
	private Button m_BBack;

	public Button BackButton {get{return m_BBack;}}

	[SerializeField]
	ScrollRect m_SRAchievement;

	[SerializeField]
	AchievementDetail m_AchievementDetail;

	public event Action OnBackHandler;

	void Awake()
	{

		// The template row stays hidden; ShowContent treats its copies, which Unity names with a
		// "(Clone)" suffix, as the visible rows.
		m_AchievementDetail.gameObject.SetActive(false);
		
		m_BBack.onClick.AddListener(delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			OnBackHandler();});
	}
	public void Start()
	{
		
		m_SRAchievement.gameObject.SetActive(false);
	}

	public void ShowContent(HTAchievement[] achievements)
	{
		m_SRAchievement.gameObject.SetActive(true);
		// Rows from an earlier showing go first, so each showing lists every achievement once.
		foreach (Transform row in m_AchievementDetail.transform.parent)
			if (row.name == m_AchievementDetail.name + "(Clone)") Destroy(row.gameObject);
		// The callback receives each row's RectTransform and its index i, so row i always shows
		// achievements[i].
		m_SRAchievement.UpdateScrollVecticalContent(m_AchievementDetail.rectTransform(),achievements.Length,(rt,i)=>{
			var ad= rt.GetComponent<AchievementDetail>();
			ad.UpdateContent(achievements[i]);
		}, 20, false);
		
	}
}
