/*
 * Connects the maintenance screen to the account model. The controller exposes the screen so
 * others can flag, show or remove it, and it forwards the screen's confirm_maintenance request to
 * the account model as an acknowledgement.
 */
using static NodeServer;
using UnityEngine;

public class MaintenanceController : IMaintenanceController
{
	private IAccountModel accountModelInstance;

	public MaintenanceController(IAccountModel accountModel , IMaintenanceScreen maintenanceScreen)
	{
		this.accountModelInstance = accountModel;
		this.MaintanceScreenInstance = maintenanceScreen;

		this.MaintanceScreenInstance.MaintenanceScreenEventHandler += onMaintenanceScreenEventHandler;
	}

	public IMaintenanceScreen MaintanceScreenInstance{get;private set;}

	void onMaintenanceScreenEventHandler (object sender, MaintenanceScreenEventArgs e)
	{
		switch (e.AccountRequestType) {

			case AccountRequest.confirm_maintenance :
				this.accountModelInstance.AcknowledgeMaintenance();
				break;
		}
	}
}
