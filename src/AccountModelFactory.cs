/*
 * Builds one AccountModel on the given socket model and exposes it as Model. The second
 * constructor also hands the model a OneSignal model.
 */
using UnityEngine;

public class AccountModelFactory : IAccountModelFactory
{
    public AccountModelFactory(IHTSocketModel _socketModel)
    {
        Model = new AccountModel(_socketModel);
	}

    public AccountModelFactory(IHTSocketModel _socketModel, IOneSignalModel oneSignalModel) {
        Model = new AccountModel(_socketModel, oneSignalModel);
    }

    public IAccountModel Model{
		get;
		private set;
	}
}
