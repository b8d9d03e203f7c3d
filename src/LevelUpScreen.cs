/*
 * Exposes the level-up text and the screen's Canvas. CurrentCanvas fetches the Canvas component on
 * first access and caches it in currentCanvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpScreen : MonoBehaviour {

    public Canvas CurrentCanvas {
        get {
            if( currentCanvas == null ){
                currentCanvas = GetComponent<Canvas>();
            }

            return currentCanvas;
        }
    }

    [SerializeField]
    private Text m_LevelUp;
    public Text LevelUp{get{ return m_LevelUp; }}

    Canvas currentCanvas;
}
