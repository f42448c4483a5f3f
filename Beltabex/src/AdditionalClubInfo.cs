/*
 * Keeps one club's list of ClubInfo entries in memory, refreshes it through HTTPService, and
 * loads, saves or removes it in persistent storage under a per-club key.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Beltabex.Services;

namespace Beltabex
{
	public class AdditionalClubInfo : ApiCall<ClubInfo>
    {
		string clubId;
		List<ClubInfo> _clubInfo = new List<ClubInfo>();

		public AdditionalClubInfo(string clubId)
		{
			// The storage key is the club id plus "-info", so club "42" is stored under "42-info".
			this.dbKey = clubId + "-info";
			this.clubId = clubId;
		}

		public override async Task update()
		{
			await GetClubInfos ();
		}

		public override List<ClubInfo> getList()
		{
			return _clubInfo;
		}

		public override void setList(List<ClubInfo> list)
		{
			_clubInfo = list;
		}

		public override  async Task cancel()
        {
            PersistanceManager.Instance.RemoveObject(dbKey);
        }

		public override async Task load()
		{
			_clubInfo = await PersistanceManager.Instance.GetObject<List<ClubInfo>>(dbKey);


			// A missing stored entry becomes an empty list, so getList never returns null after
			// load.
			if (_clubInfo == null)
			{
				_clubInfo = new List<ClubInfo>();
			}
		}
					
		public override async Task save()
		{
			PersistanceManager.Instance.InsertObject<List<ClubInfo>>(dbKey, _clubInfo);
		}


		public override List<ClubInfo> deserialize(string jsonText)
		{
			return JsonConvert.DeserializeObject<List<ClubInfo>>(jsonText);
		}

		public override string getURI()
		{
			// Both the method name and the club id are URL-encoded before they are added to the
			// query string.
			return string.Format(Keys.S1ApiServicePoint + "?method={0}&clubid={1}", WebUtility.UrlEncode (Strings.api_club_info), WebUtility.UrlEncode(clubId));
		}

		async Task GetClubInfos()
		{
			try
			{
				var clubInfos = await HTTPService.Instance.download<ClubInfo>(this);

				// A null download keeps the previous list.
				if (clubInfos != null)
				{
					this._clubInfo = clubInfos;
				}
			}
			catch (Exception ex)
			{
				// Errors are only logged, so update still completes and the old list stays.
				System.Diagnostics.Debug.WriteLine("EXCEPTION" + " " + ex.ToString());
			}
		}

	}

}
