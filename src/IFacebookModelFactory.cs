/// <summary>
/// Builds the Facebook model.
/// </summary>
public interface IFacebookModelFactory
{
	IFacebookModel Model { get; }
}
