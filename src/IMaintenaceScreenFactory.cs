/// <summary>
/// Builds the maintenance screen.
/// </summary>
public interface IMaintenaceScreenFactory
{
	IMaintenanceScreen View { get; }
}
