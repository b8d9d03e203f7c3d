/// <summary>
/// Builds the tutorial controller.
/// </summary>
public interface ITutorialControllerFactory
{
	ITutorialController Controller { get; }
}
