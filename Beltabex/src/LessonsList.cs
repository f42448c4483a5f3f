/*
 * Keeps the signed-in customer's lesson bookings for a date range. The data is fetched from the
 * API and cached in local persistence under dbKey. A caller sets the range with update(start,
 * end). That call builds the request URI from the token, user id and range, downloads through
 * HTTPService, and on success replaces the in-memory list and writes it back. load restores the
 * cached list, and cancel deletes the cache and empties the list.
 */
using Newtonsoft.Json;
using Beltabex.Services;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Beltabex
{
    public class LessonsList : ApiCall<Lesson>
    {
        /// <summary>
        /// Range bounds read by getURI; they stay default(DateTime) if the parameterless update
        /// runs before any ranged update has set them.
        /// </summary>
        private DateTime start;
        private DateTime end;
        private string clubid;
        private string activityid;

        private List<Lesson> _list = new List<Lesson>();

        public LessonsList(string dbKey)
        {
            this.dbKey = dbKey;
        }

        public override async Task update()
        {
            var list = await HTTPService.Instance.download<Lesson>(this);
            // A null download result leaves both the previous list and the cached copy untouched.
            if (list != null)
            {
                _list = list;
                save();
            }
        }

        public async Task update(DateTime start, DateTime end)
        {
            this.start = start;
            this.end = end;
            this.clubid = "";
            this.activityid = "";
            await update();
        }

        public override List<Lesson> getList()
        {
            return _list;
        }

        public override void setList(List<Lesson> list)
        {
            this._list = list;
        }

        public override async Task cancel()
        {
            PersistanceManager.Instance.RemoveObject(dbKey);
            _list = new List<Lesson>();
        }

        public override async Task load()
        {
            _list = await PersistanceManager.Instance.GetObject<List<Lesson>>(dbKey);
            if (_list == null)
            {
                _list = new List<Lesson>();
            }
        }

        public override async Task save()
        {
            PersistanceManager.Instance.InsertObject(dbKey, _list);
        }

        public override List<Lesson> deserialize(string jsonText)
        {
            return JsonConvert.DeserializeObject<List<Lesson>>(jsonText);
        }

        public override string getURI()
        {
            // Dates are sent in the "yyyy-MM-ddTHH:mm:ss" form with no offset, and UrlEncode turns
            // each colon into %3A.
            return string.Format(Keys.ApiEndpoint + "classes/ecomm_get_bookings?token={0}&customerid={1}&startdate={2}&enddate={3}",
                WebUtility.UrlEncode(BeltabexService.Instance.AuthenticationToken),
                WebUtility.UrlEncode(BeltabexService.Instance.User.Id),
                WebUtility.UrlEncode(start.ToString("yyyy-MM-ddTHH:mm:ss")),
                WebUtility.UrlEncode(end.ToString("yyyy-MM-ddTHH:mm:ss")));
        }
    }
}
