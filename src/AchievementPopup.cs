/*
 * Slides the popup in, waits four seconds, slides it out, then destroys the popup object and calls
 * OnRemoveHandler so its owner learns it is gone.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AchievementPopup : HTScreen
{
	public GEAnim animatePanel;

	public System.Action OnRemoveHandler = delegate{};

	void Start()
	{
		animatePanel.OnAnimMoveInComplete += () => {
			StartCoroutine(AnimatePopup());
		};
		
		animatePanel.OnAnimMoveOutComplete += () => {
			if(gameObject != null)
			{
				Destroy(gameObject);
			}
			OnRemoveHandler();
		};

		animatePanel.MoveIn();
	}

	IEnumerator AnimatePopup()
	{
		yield return new WaitForSeconds(4);
		animatePanel.MoveOut();
	}
}
