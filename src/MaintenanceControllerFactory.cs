/*
 * Builds one MaintenanceController from the account model and the maintenance screen, and exposes
 * it as Controller.
 */
using UnityEngine;

public class MaintenanceControllerFactory : IMaintenanceControllerFactory {
    public MaintenanceControllerFactory(IAccountModel accountModel, IMaintenanceScreen maintenanceScreen) {
        Controller = new MaintenanceController(accountModel, maintenanceScreen);
    }

    public IMaintenanceController Controller { get; private set; }
}
