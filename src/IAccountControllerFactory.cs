/// <summary>
/// Builds the account controller of the socket test scene.
/// </summary>
public interface IAccountControllerFactory
{
}
