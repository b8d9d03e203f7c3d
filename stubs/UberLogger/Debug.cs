// Stand-in for UberLogger's channel logging: writes each message, tagged with its channel, to UnityEngine.Debug.Log.
namespace UberLogger
{
	public static class Debug
	{
		public static void ULogChannel(string channel, string message, params object[] par)
		{
			UnityEngine.Debug.Log("[" + channel + "] " + (par != null && par.Length > 0 ? string.Format(message, par) : message));
		}
	}
}
