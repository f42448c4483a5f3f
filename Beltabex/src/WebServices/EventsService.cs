using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Beltabex.WebServices
{
    /// <summary>
    /// Events Service
    /// </summary>
    public class EventsService : IWebService
    {
        /// <summary>
        /// GetUpdates (as specified in the IWebService Interface)
        /// </summary>
        /// <returns>N/A</returns>
        public async Task GetUpdates()
        {

        }
    }
}
