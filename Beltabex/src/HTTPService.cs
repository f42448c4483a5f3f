using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
namespace Beltabex
{
    public class HTTPService
    {
        private static HTTPService _instance;
        public HTTPService() { }
        /// <summary>
        /// Lazily creates the shared instance on first read, then returns that same object on every
        /// later read.
        /// </summary>
        public static HTTPService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HTTPService();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Never throws: offline or any exception gives null, so callers keep what they had.
        /// </summary>
        public async Task<List<T>> download<T>(ApiCall<T> call)
        {
            // When offline, no request is made.
            if (await ConnectivityService.IsConnected())
            {
                try
                {
                    // A new client is made per call and disposed with the response once
                    // deserialization finishes, since the return sits inside both using blocks.
                    using (var client = new System.Net.Http.HttpClient())
                    using (HttpResponseMessage response = await client.GetAsync(call.getURI()))
                    {
                        // The whole response body is read, whatever its status code, and handed to
                        // call.deserialize, whose list is returned unchanged.
                        return call.deserialize(response.Content.ReadAsStringAsync().Result);
                    }
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
            return null;
        }
    }
}
