/*
 * Wraps the given socket model in a new MatchModel and exposes that model as Model.
 */
using UnityEngine;

public class MatchModelFactory : IMatchModelFactory
{
    public MatchModelFactory(IHTSocketModel _socketModel)
    {
        Model = new MatchModel(_socketModel);
	}

	public IMatchModel Model{
		get;
		private set;
	}
}
