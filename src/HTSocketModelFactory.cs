/*
 * Wraps the given SocketIOComponent in a new HTSocketModel and exposes that model as Model.
 */
using UnityEngine;
using SocketIO;

public class HTSocketModelFactory : IHTSocketModelFactory
{
    public HTSocketModelFactory(SocketIOComponent _socketIOComponent)
    {
        Model = new HTSocketModel(_socketIOComponent);
    }

    public IHTSocketModel Model {get;private set;}
}
