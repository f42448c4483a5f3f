/*
 * Reports whether Keys.ApiWebsite answers on port 80 within 5000 milliseconds, using the
 * Connectivity plugin.
 */
using System;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Plugin.Settings;

namespace Beltabex
{
    public class ConnectivityService
    {
        public async static Task<Boolean> IsConnected()
        {
            return await CrossConnectivity.Current.IsRemoteReachable(Keys.ApiWebsite, 80, 5000);
        }
    }
}
