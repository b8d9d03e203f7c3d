/*
 * Loads the CVS_Landing_Code prefab from Resources, instantiates it and exposes its LandingScreen
 * component as View. If the root lacks that component, View is null.
 */
using UnityEngine;

public class LandingViewFactory : ILandingViewFactory
{
	public LandingViewFactory ()
	{
		GameObject screenPrefab = Resources.Load<GameObject>("CVS_Landing_Code");
		GameObject screenInstance = MonoBehaviour.Instantiate(screenPrefab);

        View = screenInstance.GetComponent<LandingScreen>();
	}

    public ILandingScreen View{get;private set;}
}
