/*
 * Builds the socket, account and match models and their controllers on start, linking them to the
 * scene's SocketIO component and connection screen. The match model gets the account model and its
 * User before the controllers are made, and the PreviewLabs preferences are flushed on quit.
 */
using UnityEngine;

public class TestConnectionMain : MonoBehaviour 
{
	[SerializeField]
	SocketIO.SocketIOComponent		socketIOComponent;

	[SerializeField] 
	SocketConnectionScreen			socketConnectionScreen;

	// Use this for initialization
	void Start () 
	{
		HTSocketModelFactory socketModelFactory = new HTSocketModelFactory(socketIOComponent);

		AccountModelFactory accountModelFactory = new AccountModelFactory(socketModelFactory.Model);
		MatchModelFactory matchModelFactory= new MatchModelFactory(socketModelFactory.Model);
		// The match replies read the account model and its user.
		matchModelFactory.Model.AccountModelInstance = accountModelFactory.Model;
		matchModelFactory.Model.User = accountModelFactory.Model.User;

		// Created for the work its constructor does; the factory itself is not kept.
		new HTSocketControllerFactory(socketModelFactory.Model, socketConnectionScreen);

		AccountControllerFactory accountControllerFactory = new AccountControllerFactory();

		accountControllerFactory.Controller.AccountModel = accountModelFactory.Model;
		accountControllerFactory.Controller.MatchModel = matchModelFactory.Model;
		accountControllerFactory.Controller.SocketConnectionView = socketConnectionScreen;
	}

	void OnApplicationQuit()
	{
		PreviewLabs.PlayerPrefs.Flush();
	}
}
