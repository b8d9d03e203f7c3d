/*
 * Builds one PlaystoreModel and exposes it through the read-only Model property.
 */
using UnityEngine;

public class PlaystoreModelFactory : IPlaystoreModelFactory
{
	public PlaystoreModelFactory ()
	{
		Model = new PlaystoreModel ();
	}

	public IPlaystoreModel Model {
		get;
		private set;
	}
}
