/*
 * Drives the Quick Match tutorial step. Taps on the chatbox walk a two-line dialog, and the second
 * line reveals the Quick Match button. Clicking that button tells listeners to show QuickMatch2,
 * then runs a timed waiting message that clears all screens and shows WheelSpin after three
 * one-second ticks. Skip raises SkipTutorial and then clears AllState. Every notification is a
 * screen plus a show or hide flag, sent through one event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TGScript2 : MonoBehaviour {

    [SerializeField] private GameObject TutorialOverlay;
    [SerializeField] private Button m_QuickMatch;
    [SerializeField] private Text m_Chatbox;
    [SerializeField] private Button m_Skip;
    [SerializeField] private GameObject TouchPointer;

    /// <summary>
    /// Starting with an empty delegate lets the event be raised even when nobody has subscribed.
    /// </summary>
    public event UnityAction<TutorialScreen.TutorialScreens, bool> onQuickMatch1EventHandler = delegate {};

    private bool DialogToggle = true;
    private int DialogCounter = 0;
    private string[] DialogText = new string[] {
        "There are several ways to start a Friendly Match.",
        "For now, let us go with [Quick Match]"
    };

	// Use this for initialization
	void Start () {
        m_Chatbox.text = DialogText[DialogCounter];

        TutorialOverlay.SetActive(true);

        m_QuickMatch.onClick.AddListener(() =>
        {
            onQuickMatch1EventHandler(TutorialScreen.TutorialScreens.QuickMatch2, true);
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK, false);
            StartCoroutine(TimedPanel());
        });

        m_QuickMatch.gameObject.SetActive(false);

        m_Skip.onClick.AddListener(() =>
        {
            onQuickMatch1EventHandler(TutorialScreen.TutorialScreens.SkipTutorial, true);
            onQuickMatch1EventHandler(TutorialScreen.TutorialScreens.AllState, false);
        });

        m_Chatbox.GetComponent<Button>().onClick.AddListener(() =>
        {
            SetDialogText();
        });
    }

    private void SetDialogText()
    {
        // Counting stops once index 1 is reached, so later taps redisplay the last line and never
        // read past the two-entry array.
        if (DialogToggle)
        {
            DialogCounter++;
        }

        m_Chatbox.text = DialogText[DialogCounter];

        switch (DialogCounter)
        {
            case 1:
                TouchPointer.SetActive(false);
                DialogToggle = false;
                m_QuickMatch.gameObject.SetActive(true);
            break;
        }
    }

    private IEnumerator TimedPanel()
    {
        int counter = 0;

        string str = "Waiting for opponent to accept..";
        m_Chatbox.text = str;

        while(true)
        {
            yield return new WaitForSeconds(1.0f);

            counter++;
            str += "..";
            m_Chatbox.text = str;

            // Only the third tick raises the switch; later ticks just keep adding two dots to the
            // text.
            if(counter == 3)
            {
                onQuickMatch1EventHandler(TutorialScreen.TutorialScreens.AllState, false);
                onQuickMatch1EventHandler(TutorialScreen.TutorialScreens.WheelSpin, true);
            }
        }
            
    }
}
