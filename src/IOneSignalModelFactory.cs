/// <summary>
/// Builds the push notification model.
/// </summary>
public interface IOneSignalModelFactory
{
	IOneSignalModel Model { get; }
}
