/*
 * Lets the player pick an avatar from a toggle group and reports the choice as a resource path.
 * Toggle i corresponds to thumbnails[i], so the toggle array may hold at most as many entries as
 * the path list. On start one toggle is switched on at random. Submitting reports the path of the
 * first toggled-on toggle through OnSubmitHandler.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectAvatarScreen : MainParent {

    [SerializeField]
    private Button m_BSubmit;
    [SerializeField]
    private ToggleGroup m_TogpAvatar;
    [SerializeField]
    private Toggle[] m_TogThumbnails;

    private string[] thumbnails = { "soccerpics/1", "soccerpics/2", "soccerpics/3", "soccerpics/4", "soccerpics/5", "soccerpics/6", "soccerpics/7", "soccerpics/8", "soccerpics/9", "soccerpics/10", "soccerpics/11" , "soccerpics/12" };

    public event UnityEngine.Events.UnityAction<string> OnSubmitHandler;

    public override void Awake()
    {
        base.Awake();
    }
    public override void Start()
    {
        base.Start();
        m_BSubmit.onClick.AddListener(()=> {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            // Only the first toggle that is on is reported. If none is on, no event is raised.
            for (int i = 0; i < m_TogThumbnails.Length; i++) {
                if (m_TogThumbnails[i].isOn) {
                    OnSubmitHandler(thumbnails[i]);
                    break;
                }
            }
        });
        // The integer Random.Range excludes its upper bound, so with 12 toggles the index runs
        // from 0 to 11.
        m_TogThumbnails[Random.Range(0, m_TogThumbnails.Length)].isOn = true;
    }
    private void OnDestroy()
    {
        // Clears the submit button's listeners when this screen is destroyed.
        m_BSubmit.onClick.RemoveAllListeners();
    }
	
}
