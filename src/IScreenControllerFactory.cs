/// <summary>
/// Builds the screen controller.
/// </summary>
public interface IScreenControllerFactory
{
}
