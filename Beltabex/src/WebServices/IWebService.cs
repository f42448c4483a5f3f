/*
 * Declares one asynchronous update fetch whose returned Task carries no result value.
 */
using System.Threading.Tasks;

namespace Beltabex.WebServices
{
    public interface IWebService
    {
        Task GetUpdates();
    }
}
