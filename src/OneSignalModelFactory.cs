/*
 * Builds one OneSignalModel and exposes it through the read-only Model property.
 */
using UnityEngine;

public class OneSignalModelFactory : IOneSignalModelFactory
{
    public OneSignalModelFactory()
    {
        Model = new OneSignalModel();
    }

    public IOneSignalModel Model { get; private set; }
}
