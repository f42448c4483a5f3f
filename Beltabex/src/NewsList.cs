/*
 * Holds the customer's what's-new feed, downloaded from the social API endpoint and cached locally
 * under dbKey, and keeps the news view model in step with it. update downloads the feed, merges it
 * into the current list, saves it and then runs the news model's update command. load and cancel
 * also finish by running that command, so the view reflects the restored or cleared list. The list
 * and its cached copy are the state these paths share.
 */
using Newtonsoft.Json;
using Beltabex.Services;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Beltabex
{
    public class NewsList : ApiCall<WhatsNewResponse>
    {
        /// <summary>
        /// Null until load, setList or cancel assigns it, so getList can return null before any of
        /// those has run.
        /// </summary>
        private List<WhatsNewResponse> _newsList;

        public NewsList(string dbKey)
        {
            this.dbKey = dbKey;
        }

        public override async Task update()
        {
            await GetNewsInformations();
            ViewModelFactory.Instance.NavigationModel.NewsModel.UpdateNewInfosCommand.Execute(null);
        }

        public override List<WhatsNewResponse> getList()
        {
            return _newsList;
        }

        public override void setList(List<WhatsNewResponse> list)
        {
            _newsList = list;
        }

        public override async Task cancel()
        {
            PersistanceManager.Instance.RemoveObject(dbKey);
            _newsList = new List<WhatsNewResponse>();
            ViewModelFactory.Instance.NavigationModel.NewsModel.UpdateNewInfosCommand.Execute(null);
        }

        public override async Task load()
        {
            _newsList = await PersistanceManager.Instance.GetObject<List<WhatsNewResponse>>(dbKey);


            if (_newsList == null)
            {
                _newsList = new List<WhatsNewResponse>();
            }

            // Raises change notifications for both bound properties once the restored list is in
            // place, before the update command runs.
            ViewModelFactory.Instance.NavigationModel.NewsModel.OnPropertyChanged("NewsInformations");
            ViewModelFactory.Instance.NavigationModel.NewsModel.OnPropertyChanged("NewsModel.WallInformations");

            ViewModelFactory.Instance.NavigationModel.NewsModel.UpdateNewInfosCommand.Execute(null);
        }

        public override async Task save()
        {
            PersistanceManager.Instance.InsertObject(dbKey, _newsList);
        }

        public override List<WhatsNewResponse> deserialize(string jsonText)
        {
            return JsonConvert.DeserializeObject<List<WhatsNewResponse>>(jsonText);
        }

        public override string getURI()
        {
            return string.Format(Keys.ApiEndpoint + "social/getWhatsNew?token={0}&customerid={1}",
                WebUtility.UrlEncode(BeltabexService.Instance.AuthenticationToken),
                WebUtility.UrlEncode(BeltabexService.Instance.User.Id));
        }

        private async Task GetNewsInformations()
        {
            var list = await HTTPService.Instance.download<WhatsNewResponse>(this);
            // On a null download nothing is merged or saved, but update still runs the news
            // command afterwards.
            if (list != null)
            {
                merge(list);
                save();
            }
        }
    }
}
