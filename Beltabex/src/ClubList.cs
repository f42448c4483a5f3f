/*
 * Downloads the account's clubs and gives each one extra info, a resized cover image and its class
 * list, keeping the list in memory and in persistent storage under dbKey. update passes this
 * object to HTTPService's download and then enriches the returned clubs. The enriched list
 * replaces the in-memory one and is saved before the classes are attached. load restores the
 * stored list, and cancel deletes it and clears memory. Any exception during the refresh is caught
 * and dropped, so callers never see an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Beltabex.Services;
using Xamarin.Forms;

namespace Beltabex
{
    public class ClubList : ApiCall<Club>
    {
        /// <summary>
        /// Reassigned once per club during the refresh, so it ends up holding the last club's info
        /// object; cancel resets it to null.
        /// </summary>
        private AdditionalClubInfo _clubInfos;
        private List<Club> _clubList = new List<Club>();
        public ClubList(string dbKey)
        {
            this.dbKey = dbKey;
        }

        public override async Task update()
        {
            await GetClubs();
        }

        public override List<Club> getList()
        {
            return _clubList;
        }

        public override void setList(List<Club> list)
        {
            _clubList = list;
        }

        public override async Task cancel()
        {
            PersistanceManager.Instance.RemoveObject(this.dbKey);
            _clubList = new List<Club>();
            _clubInfos = null;
        }

        public override async Task load()
        {
            // A missing stored entry becomes an empty list, so getList does not return null right
            // after load.
            _clubList = await PersistanceManager.Instance.GetObject<List<Club>>(dbKey);
            if (_clubList == null)
                _clubList = new List<Club>();
        }

        public override async Task save()
        {
            PersistanceManager.Instance.InsertObject<List<Club>>(this.dbKey, _clubList);
        }

        public override List<Club> deserialize(string jsonText)
        {
            return JsonConvert.DeserializeObject<List<Club>>(jsonText);
        }

        public override string getURI()
        {
            // Builds the request from the service point and the getClubsAccount method, with the
            // account id URL-encoded as the id parameter.
            return String.Format(Keys.S1ApiServicePoint + "?method=getClubsAccount&id={0}", WebUtility.UrlEncode(Keys.IdAccountvTiger));
        }

        private async Task GetClubs()
        {
            try
            {
                var result = await HTTPService.Instance.download<Club>(this);

                if (result != null)
                {
                    foreach (Club club in result)
                    {
                        // Creates a new info object keyed by this club's id, so each club gets its
                        // own request.
                        _clubInfos = new AdditionalClubInfo(club.Id);
                        await _clubInfos.update();
                        // Takes the first entry of the extra-info list; a club without one gets
                        // an empty info, so the other clubs are still loaded.
                        club.AdditionalInfo = _clubInfos.getList().FirstOrDefault() ?? new ClubInfo();
                        // The image value is swapped for the result of downloadImage, which uses
                        // the club id plus a fixed suffix as its name and 800 by 600 as the size.
                        club.AdditionalInfo.Image = await ImageResizerService.Instance.downloadImage(club.AdditionalInfo.Image, club.Id + "Copertina", 800, 600);

                        // When the current club has the same id, the view model's selection is
                        // pointed at the freshly loaded object on the main thread, because
                        // UI-bound state must be changed there.
                        if (BeltabexService.Instance.CurrentClub != null && BeltabexService.Instance.CurrentClub.Id != null
                            && BeltabexService.Instance.CurrentClub.Id.Equals(club.Id))
                        {
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                ViewModelFactory.Instance.MyClubModel.SelectedClub = club;
                            });
                        }
                    }

                    _clubList = result;
                    this.save();
                }
                // Classes are fetched in a second pass, club by club, after the list has been
                // stored and saved.
                if (result != null && result.Count > 0)
                {
                    //Lista delle classi.
                    foreach (Club club in result)
                    {
                        ClubClasses classes = new ClubClasses(club.Id);
                        await classes.update();
                        club.Classes = classes.getList();

                    }
                }
            }
            catch(Exception e)
            {
            }
        }
    }
}
