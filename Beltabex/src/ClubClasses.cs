/*
 * Keeps one club's class list, downloaded from the booking API and cached in persistent storage
 * under a key derived from the club id. update passes this object to the shared HTTP download
 * service and replaces the list only when a result comes back, then writes it to the cache. load
 * reads the cached list back, save writes it, and cancel deletes the cached entry.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Beltabex.Services;
using System.Collections.Generic;
using System.Net;

namespace Beltabex {
    public class ClubClasses : ApiCall<Class>
	{
		private string _clubId;
        private List<Class> _classes = new List<Class>();

        public ClubClasses (string clubId)
		{
			_clubId = clubId;
            // For club "42" this gives "42-classes", the key that load, save and cancel all share.
            dbKey = clubId + "-classes";
        }

        public override async Task update() {
            await GetClubClasses(_clubId);
        }

        public override List<Class> getList() {
            return _classes;
        }

        public override void setList(List<Class> list) {
            _classes = list;
        }

        public override List<Class> deserialize(string jsonText) {
            return JsonConvert.DeserializeObject<List<Class>>(jsonText);
        }

        public override async Task cancel() {
            PersistanceManager.Instance.RemoveObject(dbKey);
        }

        public override async Task load() {
            _classes = await PersistanceManager.Instance.GetObject<List<Class>>(dbKey);
            // A missing cache entry comes back as null; an empty list keeps getList from ever
            // returning null.
            if (_classes == null) {
                _classes = new List<Class>();
            }
        }

        public override async Task save() {
            PersistanceManager.Instance.InsertObject(dbKey, _classes);
        }

        public override string getURI () {
            // The token and club id are URL-encoded so characters like & or spaces cannot break
            // the query string.
            return string.Format (Keys.ApiEndpoint + "activity/ecomm_get_free_booking?token={0}&branchid={1}", WebUtility.UrlEncode (BeltabexService.Instance.AuthenticationToken), WebUtility.UrlEncode (_clubId));
		}

        public async Task GetClubClasses(string branchId) {
            // Any exception is swallowed here, so update finishes normally and the current list
            // stays unchanged.
            try {
                // A failed download (null) leaves the previous list in place and nothing is saved.
                var classes = await HTTPService.Instance.download<Class>(this);
                if (classes != null) {
                    _classes = classes;
                    save();
                }
                return;
            }
            catch (Exception) {

            }
        }

    }
}
