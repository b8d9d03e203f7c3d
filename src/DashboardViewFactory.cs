/*
 * Loads the CVS_Dashboard_Code prefab from Resources, instantiates it and exposes its
 * DashboardScreen component as View. If the prefab's root has no such component, View is null.
 */
using UnityEngine;

public class DashboardViewFactory : IDashboardViewFactory
{
    public DashboardViewFactory()
	{
        GameObject screenPrefab = Resources.Load<GameObject>("CVS_Dashboard_Code");
        GameObject screenInstance = MonoBehaviour.Instantiate(screenPrefab);

        View = screenInstance.GetComponent<DashboardScreen>();
    }

	public IDashboardScreen View{get;private set;}
}
