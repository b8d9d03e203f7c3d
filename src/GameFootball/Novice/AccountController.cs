/*
 * Relays between a socket connection screen and two models: screen requests go to the account or
 * match model according to their request type. Each model response is written back to the screen
 * as trace text. The three properties are set-only, and each one subscribes a handler to the value
 * it receives.
 */
using UnityEngine;
namespace GameFootball.Novice
{
	public class AccountController : IAccountController
	{
		private IAccountModel accountModel;
		private IMatchModel matchModel;
		private ISocketConnectionScreen socketConnectionView;

		public AccountController ()
		{
		}

		public IAccountModel AccountModel {
			set {
				accountModel = value;
				accountModel.OnMessageResponse += this.onAccountModelResponse;
			}
		}
		public IMatchModel MatchModel {
			set {
				matchModel = value;
				matchModel.MatchModelSocketEventHandler += this.onMatchModelResponse;
			}
		}
		/// <summary>
		/// Reads Device, User, Quiz and FriendlyMatch from both models, so AccountModel and
		/// MatchModel must be assigned before this property or the setter dereferences a null
		/// field.
		/// </summary>
		public ISocketConnectionScreen SocketConnectionView {
			set {
				socketConnectionView = value;
				socketConnectionView.Device = accountModel.Device;
				socketConnectionView.User = accountModel.User;
				socketConnectionView.Quiz = matchModel.Quiz;
				socketConnectionView.FriendlyMatch = matchModel.FriendlyMatch;
				socketConnectionView.OnSocketConnectionScreenEvent += this.onSocketConnectionRequest;
			}
		}

		private void onSocketConnectionRequest (object _sender, SocketConnectionScreenEventArgs e)
		{
			// A request type other than the two compared here is ignored.
			if (e.RequestType == typeof(NodeServer.AccountRequest))
			{
				accountModel.Request (e.AccountType, e.Data);
			} else if (e.RequestType == typeof(NodeServer.MatchRequest))
			{
				matchModel.Request (e.MatchType, e.Data);
			}
		}

		private void onAccountModelResponse (object _sender, AccountModelMassageEventArgs e)
		{
			// A model can respond before the view is assigned, and such responses are dropped.
			if (socketConnectionView != null)
			{
				socketConnectionView.Trace (e.Data.ToString ());
			}
		}

		private void onMatchModelResponse (object _sender, MatchModelSocketEventArgs e)
		{
			if (socketConnectionView != null)
			{
				socketConnectionView.Trace (e.Data.ToString ());
			}
		}
	}
}
