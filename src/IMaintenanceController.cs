/// <summary>
/// Controller of the maintenance screen.
/// </summary>
public interface IMaintenanceController
{
	IMaintenanceScreen MaintanceScreenInstance { get; }
}
