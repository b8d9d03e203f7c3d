/// <summary>
/// Builds the store purchase model.
/// </summary>
public interface IPlaystoreModelFactory
{
	IPlaystoreModel Model { get; }
}
