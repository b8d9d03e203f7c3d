using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The second Quick Match screen only exposes Skip; the move to the next step is raised by
/// TGScript2.
/// </summary>
public class TGScript2a : MonoBehaviour {

    [SerializeField] private Button m_Skip;

    public event UnityAction<TutorialScreen.TutorialScreens, bool> onQuickMatch2EventHandler = delegate {
    };

    // Use this for initialization
    void Start () {
        m_Skip.onClick.AddListener(() =>
        {
            onQuickMatch2EventHandler(TutorialScreen.TutorialScreens.SkipTutorial, true);
            // Skip comes before clearing AllState, as on TGScript2; AllState only hides the step
            // screens, so the order does not change what is shown.
            onQuickMatch2EventHandler(TutorialScreen.TutorialScreens.AllState, false);
        });
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
