/*
 * Builds one FacebookModel and exposes it through the read-only Model property.
 */
using UnityEngine;

public class FacebookModelFactory : IFacebookModelFactory
{
	public FacebookModelFactory ()
	{
		Model = new FacebookModel ();
	}

	public IFacebookModel Model {
		get;
		private set;
	}
}
