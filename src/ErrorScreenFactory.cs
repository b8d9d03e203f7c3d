/*
 * Loads the CVS_Error_Msg_Code prefab from Resources, instantiates it and exposes its ErrorScreen
 * component as View. If the root lacks that component, View is null.
 */
using UnityEngine;

public class ErrorScreenFactory : IErrorScreenFactory
{
    public ErrorScreenFactory()
    {
        GameObject screenPrefab = Resources.Load<GameObject>("CVS_Error_Msg_Code");
        GameObject screenInstance = MonoBehaviour.Instantiate(screenPrefab);

        View = screenInstance.GetComponent<ErrorScreen>();
    }

    public IErrorScreen View { get; private set; }
}
