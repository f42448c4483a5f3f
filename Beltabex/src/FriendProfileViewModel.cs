/*
 * Backs a friend's profile screen: it is built from a Customer and exposes the name, photo and
 * busy flag as bindable properties, plus three lazily created commands. Delete and add ask the
 * user to confirm, POST to the social API with the session token and both customer ids, report the
 * JSON status, and pop the page. Delete also reloads the friends list. IsRunning is set when each
 * command starts and cleared when it ends.
 */
using System;
using Xamarin.Forms;
using Acr.UserDialogs;
using System.Threading.Tasks;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace Beltabex
{
public class FriendProfileViewModel : BaseViewModel
{
private string _image;
private string _name;
private bool _isRunning;
private Command<Customer> _loadPhotoCommand;
private Command _deleteFriendCommand;
private Command _addFriendCommand;

private string _customerId;
private Customer _customer;
/// <summary>
/// The id is kept separately because both requests send it as the other party. The name is first
/// and last name joined by one space, so "A" and "B" give "A B".
/// </summary>
public FriendProfileViewModel(Customer customer)
{
_customer = customer;
_customerId = customer.Id;
Name = string.Format("{0} {1}", customer.FirstName, customer.LastName);
}

public string Image
{
get { return _image; }
set
{
_image = value;
OnPropertyChanged("Image");
}
}

public string Name
{
get { return _name; }
set
{
_name = value;
OnPropertyChanged("Name");
}
}

public bool IsRunning
{
get { return _isRunning; }
set
{
_isRunning = value;
OnPropertyChanged("IsRunning");
}
}

public Command<Customer> LoadPhotoCommand
{
// The command is created on first read and cached, so every binding gets the same instance. The
// other two commands follow the same pattern.
get { return _loadPhotoCommand ?? (_loadPhotoCommand = new Command<Customer>(async (c) => await ExecuteLoadPhotoCommand(c))); }
}

public Command DeleteFriendCommand
{
get { return _deleteFriendCommand ?? (_deleteFriendCommand = new Command(async () => await ExecuteDeleteFriendCommand())); }
}

public Command AddFriendCommand
{
get { return _addFriendCommand ?? (_addFriendCommand = new Command(async () => await ExecuteAddFriendCommand())); }
}

async Task ExecuteDeleteFriendCommand()
{
IsRunning = true;

if (await ConnectivityService.IsConnected())
{
try
{
bool res = await UserDialogs.Instance.ConfirmAsync(Strings.DeleteFriend, "Elimina amico", "Elimina", "Annulla");


if (res)
{
HttpClient httpClient = new HttpClient();
string token = WebUtility.UrlEncode (BeltabexService.Instance.AuthenticationToken);
// The token and both ids are URL-encoded into the query string, and the POST carries no body.
string url = String.Format(Keys.ApiEndpoint + "social/deleteFriendship?token={0}&customerid_1={1}&customerid_2={2}", token, WebUtility.UrlEncode(BeltabexService.Instance.Customer.Id), WebUtility.UrlEncode(_customerId));
string responseString;
using (httpClient)
using (HttpResponseMessage response = await httpClient.PostAsync(url, null))
responseString = await response.Content.ReadAsStringAsync ();
JObject jsonResponse = JObject.Parse (responseString);

string status = jsonResponse ["status"].Value<string>();

// Any status other than exactly "success" shows the server's msg field. A reply that fails to
// parse throws and reaches the catch.
if (status.CompareTo("success") != 0)
{
DialogService.ShowError(jsonResponse ["msg"].Value<string>());
}else{
DialogService.ShowSuccess("Amico cancellato");


}
// This runs after either outcome: the page is popped, then the reloaded list is assigned to the
// friends view model so its bindings update.
await App.NavigationService.PopAsync();
await BeltabexService.Instance.FriendsList.update();
ViewModelFactory.Instance.NavigationModel.FriendsModel.Friends = BeltabexService.Instance.FriendsList.getList();
}
}
catch (Exception)
{
DialogService.ShowError("Errore nella cancellazione");
}
}
IsRunning = false;


}

async Task ExecuteAddFriendCommand()
{
IsRunning = true;

if (await ConnectivityService.IsConnected())
{
try
{
bool res = await UserDialogs.Instance.ConfirmAsync(Strings.AddFriend, "Aggiungi persona", "Aggiungi", "Annulla");


if (res)
{
HttpClient httpClient = new HttpClient();
string token = WebUtility.UrlEncode (BeltabexService.Instance.AuthenticationToken);
string url = String.Format(Keys.ApiEndpoint + "social/requestFriendship?token={0}&customerid={1}&recipientid={2}", token, WebUtility.UrlEncode(BeltabexService.Instance.Customer.Id), WebUtility.UrlEncode(_customerId));
// The request is sent only when both the HTTP status and the reply's status say so.
using (httpClient)
using (HttpResponseMessage response = await httpClient.PostAsync(url, null))
if (response.StatusCode == System.Net.HttpStatusCode.OK && JObject.Parse(await response.Content.ReadAsStringAsync())["status"].Value<string>() == "success")
{
DialogService.ShowSuccess("Richiesta inviata");
}else{

DialogService.ShowError("Errore nell'invio richiesta");
}
// The page is popped whether the request succeeded or not.
await App.NavigationService.PopAsync();
}
}
catch (Exception)
{
DialogService.ShowError("Errore nell'invio richiesta");
}
}
IsRunning = false;


}

async Task ExecuteLoadPhotoCommand(Customer c)
{
IsRunning = true;

try
{
// A null or empty large image falls back to the bundled happy.png. The image comes from the
// command parameter, not the constructor's customer.
if (c.ImageBig == null || c.ImageBig.Equals(""))
{
this.Image = "happy.png";
}
else
{
this.Image = c.ImageBig;
}
}
catch (Exception)
{
}
IsRunning = false;


}

}
}
