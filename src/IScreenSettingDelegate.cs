/// <summary>
/// Receives the setting screen's requests.
/// </summary>
public interface IScreenSettingDelegate
{
	void UpdateSettingRequest(DeviceSettingData data);
	void ResetAccountRequest();
	void CloseSetting();
}
