/*
 * Fetches bookable appointments for a club, activity and time range from the web API and keeps
 * them in memory and in local storage. The four-argument update stores the query in fields and
 * then calls the plain update. That asks HTTPService to download through this object, which
 * supplies the address from getURI and parses the reply with deserialize. load and save copy the
 * list to and from the PersistanceManager entry under dbKey, and cancel deletes that entry.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net;

namespace Beltabex
{
	public class BookableList : ApiCall<SocialAppointment>
	{
		/// <summary>
		/// These query fields are set only by the four-argument update and are read by getURI.
		/// </summary>
		DateTime start;
		DateTime end;
		string clubid;
		string activityid;

		List<SocialAppointment> _list = new List<SocialAppointment>();

		public BookableList (string dbKey)
		{
			this.dbKey = dbKey;
		}

		public async override Task update ()
		{
			// A null result keeps the current list as it was.
			var tmp = await HTTPService.Instance.download<SocialAppointment> (this);
			if (tmp != null) {
				this._list = tmp;
			}
		}

		/// <summary>
		/// The query values must be stored before update runs, because getURI reads these fields. A
		/// plain update() reuses whatever was stored last; a new query starts from no appointments.
		/// </summary>
		public async Task update (DateTime start, DateTime end, string clubid, string activityid)
		{
			// The list is emptied first, so a null download leaves no appointments from an earlier
			// query.
			this._list = new List<SocialAppointment> ();
			this.start = start;
			this.end = end;
			this.clubid = clubid;
			this.activityid = activityid;
			await update ();
		}

		public override List<SocialAppointment> getList ()
		{
			return _list;
		}

		public override void setList (List<SocialAppointment> list)
		{
			_list = list;
		}

		public async override Task cancel ()
		{
			Beltabex.Services.PersistanceManager.Instance.RemoveObject (this.dbKey);
		}

		public async override Task load ()
		{
			// A missing stored entry turns into an empty list, so callers get an empty list rather
			// than null after load.
			this._list = await Beltabex.Services.PersistanceManager.Instance.GetObject<List<SocialAppointment>> (this.dbKey);
			if (_list == null)
				_list = new List<SocialAppointment> ();
		}

		public async override Task save ()
		{
			Beltabex.Services.PersistanceManager.Instance.InsertObject (this.dbKey, this._list);
		}

		public override List<SocialAppointment> deserialize (string jsonText)
		{
			return Newtonsoft.Json.JsonConvert.DeserializeObject<List<SocialAppointment>> (jsonText);
		}

		public override string getURI ()
		{
			// Dates are sent to the second with no time zone, and UrlEncode percent-encodes their
			// colons.
			return string.Format (Keys.ApiEndpoint + 
				"classes/ecomm_available_appointments?token={0}&branchid={1}&activityid={2}&customerid={3}&startdate={4}&enddate={5} ", 
				WebUtility.UrlEncode (BeltabexService.Instance.AuthenticationToken),
				WebUtility.UrlEncode (clubid),
				WebUtility.UrlEncode (activityid),
				WebUtility.UrlEncode (BeltabexService.Instance.User.Id),
				WebUtility.UrlEncode (start.ToString ("yyyy-MM-ddTHH:mm:ss")),
				WebUtility.UrlEncode (end.ToString ("yyyy-MM-ddTHH:mm:ss")));
		}
	}
}
