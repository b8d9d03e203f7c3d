/// <summary>
/// The setting screen as the dashboard controller sees it.
/// </summary>
public interface ISettingScreen
{
	DeviceSettingData DeviceSetting { set; }
}
