/// <summary>
/// Builds the dashboard screen.
/// </summary>
public interface IDashboardViewFactory
{
	IDashboardScreen View { get; }
}
