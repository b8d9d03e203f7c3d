/*
 * Swaps a button's icon for a loading icon. Start shows the normal icon, and ShowLoading switches
 * to the loading icon only when one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchButton : MonoBehaviour {

	[SerializeField]
	private Image icon;

	[SerializeField]
	private Image iconLoading;

	void Start(){
		icon.gameObject.SetActive (true);
		if (iconLoading != null) {
			iconLoading.gameObject.SetActive(false);
		}
	}

	public void ShowLoading(){
		if (iconLoading != null){
			icon.gameObject.SetActive(false);
			iconLoading.gameObject.SetActive(true);
		}
	}
}
