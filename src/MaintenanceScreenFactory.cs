/*
 * Loads the CVS_Maintenance_Code prefab from Resources, instantiates it and exposes its
 * MaintenanceScreen component as View. If the root lacks that component, View is null.
 */
using UnityEngine;

public class MaintenanceScreenFactory : IMaintenaceScreenFactory {
    public MaintenanceScreenFactory() {
        GameObject screenPrefab = Resources.Load<GameObject>("CVS_Maintenance_Code");
        GameObject screenInstance = MonoBehaviour.Instantiate(screenPrefab);

        View = screenInstance.GetComponent<MaintenanceScreen>();
    }

    public IMaintenanceScreen View { get; private set;}
}
