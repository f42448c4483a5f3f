// Stand-in for Xam.Plugin.Connectivity: IsRemoteReachable makes a real TCP connection within the timeout
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Plugin.Connectivity
{
	public static class CrossConnectivity
	{
		public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
	}

	public class ConnectivityImplementation
	{
		public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
		{
			using (var client = new TcpClient())
			{
				try
				{
					var connect = client.ConnectAsync(host, port);
					if (await Task.WhenAny(connect, Task.Delay(msTimeout)) != connect) return false;
					await connect;
					return true;
				}
				catch (Exception) { return false; }
			}
		}
	}
}
