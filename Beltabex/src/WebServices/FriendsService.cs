using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Beltabex.WebServices
{
    /// <summary>
    /// Friends Service ; update the list of friends
    /// </summary>
    public class FriendsService : IWebService
    {
        /// <summary>
        /// GetUpdates (as specified in the IWebService Interface)
        /// </summary>
        /// <returns>N/A</returns>
        public async Task GetUpdates()
        {
            // Signed-out users get no refresh at all, so the lists and the friends screen keep
            // whatever they last held.
            if(!BeltabexService.Instance.IsLoggedIn)
            {
                return;
            }
            // When offline the method returns quietly without touching the view.
            if(await ConnectivityService.IsConnected())
            {
                //update friends
                await BeltabexService.Instance.FriendsList.update();
                // update friendships
                await BeltabexService.Instance.FriendshipsList.update();
                // update couldknows
                await BeltabexService.Instance.CouldKnowsList.update();
                //update the view with the new data
                ViewModelFactory.Instance.NavigationModel.FriendsModel.Friends = BeltabexService.Instance.FriendsList.getList();
                // Only friends and couldknows reach the view; the friendships list is refreshed
                // but not assigned here.
                ViewModelFactory.Instance.NavigationModel.FriendsModel.Couldknows = BeltabexService.Instance.CouldKnowsList.getList();
            }
        }
    }
}
