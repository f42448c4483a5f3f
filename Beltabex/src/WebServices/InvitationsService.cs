using System.Net.Http;
using System.Threading.Tasks;

namespace Beltabex.WebServices
{
    /// <summary>
    /// Invitations Service
    /// </summary>
    public class InvitationsService : IWebService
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
