/// <summary>
/// Account controller of the socket test scene: takes the models and the connection view.
/// </summary>
public interface IAccountController
{
	IAccountModel AccountModel { set; }
	IMatchModel MatchModel { set; }
	ISocketConnectionScreen SocketConnectionView { set; }
}
