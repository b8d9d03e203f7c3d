/*
 * Loads the CVS_Match_Code prefab from Resources, instantiates it and exposes its MatchScreen
 * component as View. If the root lacks that component, View is null.
 */
using UnityEngine;

public class MatchScreenFactory : IMatchScreenFactory
{
    public MatchScreenFactory()
	{
        GameObject screenPrefab = Resources.Load<GameObject>("CVS_Match_Code");
        GameObject screenInstance = MonoBehaviour.Instantiate(screenPrefab);

        View = screenInstance.GetComponent<MatchScreen>();
    }

	public IMatchScreen View { get; private set;}
}
