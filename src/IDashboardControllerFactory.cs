/// <summary>
/// Builds the dashboard controller.
/// </summary>
public interface IDashboardControllerFactory
{
	IDashboardController Controller { get; }
}
