// Stand-in for the handheld's connection-state API (Microsoft.WindowsMobile.Status), which does
// not exist off the device. It answers only the three connection counts the program reads, from
// this machine's network interfaces; there is never a desktop link here.
using System.Net.NetworkInformation;

namespace Microsoft.WindowsMobile.Status
{
	public enum SystemProperty
	{
		ConnectionsCount,
		ConnectionsNetworkCount,
		ConnectionsDesktopCount
	}

	public class SystemState
	{
		private SystemProperty property;

		public SystemState(SystemProperty property)
		{
			this.property = property;
		}

		public object CurrentValue
		{
			get
			{
				switch(property)
				{
					case SystemProperty.ConnectionsDesktopCount:
						return 0;
					default:
						// Network interfaces that are up, loopback aside; with no desktop link,
						// the overall count is the same.
						int count = 0;
						foreach(NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
							if(adapter.OperationalStatus == OperationalStatus.Up && adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
								count++;
						return count;
				}
			}
		}
	}
}
