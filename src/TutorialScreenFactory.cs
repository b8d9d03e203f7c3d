/*
 * Loads the CVS_Tutorial_Code prefab from Resources, instantiates it and exposes its
 * TutorialScreen component as View. If the root lacks that component, View is null.
 */
using UnityEngine;

public class TutorialScreenFactory : ITutorialScreenFactory {
    public TutorialScreenFactory() {
        GameObject screenPrefab = Resources.Load<GameObject>("CVS_Tutorial_Code");
        GameObject screenInstance = MonoBehaviour.Instantiate(screenPrefab);

        View = screenInstance.GetComponent<TutorialScreen>();
    }

    public ITutorialScreen View { get; private set; }
}
