/*
 * Runs a step-by-step tutorial made of eight prefab screens. Start clones each prefab, passes User
 * to the four steps that take it, shows only the first dashboard step and subscribes ScreenToggler
 * to every step's event. Each step then calls ScreenToggler with a TutorialScreens value and a
 * flag to show or hide one screen or all of them, or to finish or skip. Finishing and skipping are
 * reported to the owner through TutorialScreenEventHandler with a TutorialScreenEventArgs.
 */
using UnityEngine;
using System;

/// <summary>
/// Carries the outcome the tutorial reports; ScreenToggler only ever sends TUTORIAL_COMPLETE or
/// TUTORIAL_SKIP, never NONE.
/// </summary>
public class TutorialScreenEventArgs : EventArgs
{
    public TutorialScreenEventArgs(Type type) { RequestType = type; }
    public Type RequestType { get; private set; }
    public enum Type { NONE, TUTORIAL_COMPLETE, TUTORIAL_SKIP };
}

public class TutorialScreen : MonoBehaviour, ITutorialScreen
{
    [SerializeField] private GameObject Dashboard1;
    [SerializeField] private GameObject Dashboard2;
    [SerializeField] private GameObject WheelSpin;
    [SerializeField] private GameObject CategorySelection;
    [SerializeField] private GameObject QuickMatch1;
    [SerializeField] private GameObject QuickMatch2;
    [SerializeField] private GameObject Question1;
    [SerializeField] private GameObject Question2;

    public event EventHandler<TutorialScreenEventArgs> TutorialScreenEventHandler;

    /// <summary>
    /// Must be assigned before Start, which hands it to the two dashboard steps, the wheel step and
    /// the category step.
    /// </summary>
    public HTUser User { private get; set; }

    /// <summary>
    /// The first eight members map one-to-one to the screen fields; AllState, EndTutorial and
    /// SkipTutorial are commands handled by ScreenToggler.
    /// </summary>
    public enum TutorialScreens
    {
        Dashboard1,
        Dashboard2,
        WheelSpin,
        CategorySelection,
        QuickMatch1,
        QuickMatch2,
        Question1,
        Question2,
        AllState,
        EndTutorial,
        SkipTutorial
    };

    void Start()
    {
        // Each field is replaced by its clone, so every later reference, ScreenToggler included,
        // acts on the scene instances and not on the prefabs.
        Dashboard1 = Instantiate(Dashboard1);
        Dashboard2 = Instantiate(Dashboard2);
        WheelSpin = Instantiate(WheelSpin);
        CategorySelection = Instantiate(CategorySelection);
        QuickMatch1 = Instantiate(QuickMatch1);
        QuickMatch2 = Instantiate(QuickMatch2);
        Question1 = Instantiate(Question1);
        Question2 = Instantiate(Question2);

        Dashboard1.GetComponent<TGScript1>().InitDashboard(User);
        Dashboard2.GetComponent<TGScript6>().InitDashboard(User);
        WheelSpin.GetComponent<TGScript3>().InitDashboard(User);
        CategorySelection.GetComponent<TGScript4>().InitDashboard(User);

        // Only the first dashboard step starts visible; from here, the steps' own events move the
        // tutorial forward.
        Dashboard1.SetActive(true);
        Dashboard2.SetActive(false);
        WheelSpin.SetActive(false);
        CategorySelection.SetActive(false);
        QuickMatch1.SetActive(false);
        QuickMatch2.SetActive(false);
        Question1.SetActive(false);
        Question2.SetActive(false);

        // All eight steps feed the same method; each step's script chooses which screen to show or
        // hide next.
        Dashboard1.GetComponent<TGScript1>().onDashboard1EventHandler += delegate(TutorialScreens name, bool state) {
            ScreenToggler(name, state);
        };

        Dashboard2.GetComponent<TGScript6>().onDashboard2EventHandler += delegate(TutorialScreens name, bool state) {
            ScreenToggler(name, state);
        };

        QuickMatch1.GetComponent<TGScript2>().onQuickMatch1EventHandler += delegate(TutorialScreens name, bool state) {
            ScreenToggler(name, state);
        };

        QuickMatch2.GetComponent<TGScript2a>().onQuickMatch2EventHandler += delegate(TutorialScreens name, bool state) {
            ScreenToggler(name, state);
        };

        WheelSpin.GetComponent<TGScript3>().onWheelSpinHandler += delegate(TutorialScreens name, bool state) {
            ScreenToggler(name, state);
        };

        CategorySelection.GetComponent<TGScript4>().onCategorySelectionHandler += delegate(TutorialScreens name, bool state) {
            ScreenToggler(name, state);
        };

        Question1.GetComponent<TGScript5>().onQuestion1EventHandler += delegate(TutorialScreens name, bool state) {
            ScreenToggler(name, state);
        };

        Question2.GetComponent<TGScript7>().onQuestion2EventHandler += delegate(TutorialScreens name, bool state) {
            ScreenToggler(name, state);
        };
    }

    void Update()
    {

    }

    public void ScreenToggler(TutorialScreens name, bool state)
    {
        switch (name)
        {
            case TutorialScreens.Dashboard1: Dashboard1.SetActive(state); break;
            case TutorialScreens.Dashboard2: Dashboard2.SetActive(state); break;
            case TutorialScreens.WheelSpin: WheelSpin.SetActive(state); break;
            case TutorialScreens.CategorySelection: CategorySelection.SetActive(state); break;
            case TutorialScreens.QuickMatch1: QuickMatch1.SetActive(state); break;
            case TutorialScreens.QuickMatch2: QuickMatch2.SetActive(state); break;
            case TutorialScreens.Question1: Question1.SetActive(state); break;
            case TutorialScreens.Question2: Question2.SetActive(state); break;
            // Sets all eight screens to the same state in one call.
            case TutorialScreens.AllState:
                {
                    Dashboard1.SetActive(state);
                    Dashboard2.SetActive(state);
                    WheelSpin.SetActive(state);
                    CategorySelection.SetActive(state);
                    QuickMatch1.SetActive(state);
                    QuickMatch2.SetActive(state);
                    Question1.SetActive(state);
                    Question2.SetActive(state);
                }
                break;
            case TutorialScreens.EndTutorial:
                {
                    // Completion is reported only when the flag is true; EndTutorial with false
                    // does nothing.
                    if (state)
                    {
                        TutorialScreenEventHandler(this, new TutorialScreenEventArgs(TutorialScreenEventArgs.Type.TUTORIAL_COMPLETE));
                    }
                }
                break;
            case TutorialScreens.SkipTutorial:
                // Unlike EndTutorial, a skip is reported whatever the flag.
                TutorialScreenEventHandler(this, new TutorialScreenEventArgs(TutorialScreenEventArgs.Type.TUTORIAL_SKIP));
                break;
        }
    }

    /// <summary>
    /// Hands the component's own GameObject to callers that hold an ITutorialScreen.
    /// </summary>
    GameObject ITutorialScreen.gameObject
    {
        get
        {
            return base.gameObject;
        }
    }
}
