/*
 * Builds one AccountController when constructed and exposes it through the read-only Controller
 * property.
 */
using UnityEngine;
using GameFootball.Novice;

public class AccountControllerFactory : IAccountControllerFactory
{
    public AccountControllerFactory()
    {
        Controller = new AccountController();
	}

	public IAccountController Controller{
		get;
		private set;
	}
}
