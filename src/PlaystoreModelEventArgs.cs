/*
 * Reports the store model's outcome to subscribers as one of four response types fixed at
 * construction.
 */
using System;
using OneSignalPush.MiniJSON;
using UnityEngine.Purchasing;

public class PlaystoreModelEventArgs : EventArgs
{
	public enum ResponseTypes
	{
		init_success,
		init_fail,
		purchase_success,
		purchase_fail
	}

	public PlaystoreModelEventArgs (ResponseTypes prt)
	{
		ResponseType = prt;
	}

	public ResponseTypes ResponseType{ get; private set; }
}
