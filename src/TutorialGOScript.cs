using UnityEngine;

/// <summary>
/// Carries no behaviour, because its only method, Start, is empty.
/// </summary>
public class TutorialGOScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

}
