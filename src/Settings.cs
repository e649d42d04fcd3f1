/*
 * Holds the user's preferences, which the main form serializes as XML; by default there is no data
 * use and no auto-refresh.
 */
namespace PocketWoot
{
	public class Settings
	{
		public bool allowData;
		public int autoRefreshInterval;
		public bool autoRefreshIsMinutes;
		public int wootoffRefreshInterval;
		public bool wootoffRefreshIsMinutes;
		
		public Settings()
		{
			allowData = false;
			autoRefreshInterval = 0;
			autoRefreshIsMinutes = false;
			wootoffRefreshInterval = 0;
			wootoffRefreshIsMinutes = false;
		}
	}
}
