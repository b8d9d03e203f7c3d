/// <summary>
/// The scene's main behaviour, handed to the controllers.
/// </summary>
public interface IFootballKing
{
}
