/// <summary>
/// Builds the maintenance controller.
/// </summary>
public interface IMaintenanceControllerFactory
{
	IMaintenanceController Controller { get; }
}
