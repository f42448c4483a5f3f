using System;
using Akavache;
using Xamarin.Forms;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json.Converters;

namespace Beltabex
{
	/// <summary>
	/// A friendship request between two members, carrying the accept and refuse actions that the
	/// friends screen binds to.
	/// </summary>
	public class Friendship
	{
		/// <summary>
		/// Gets the nome_ cognome.
		/// </summary>
		/// <value>The nome_ cognome.</value>
		public string Nome_Cognome { get { return string.Format("{0} {1}", Sender.FirstName, Sender.LastName); }}
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[JsonProperty("id")]
		public string Id { get; set; }
		/// <summary>
		/// Gets or sets the status.
		/// </summary>
		/// <value>The status.</value>
		[JsonProperty("status")]
		public string Status { get; set; }
		/// <summary>
		/// Gets or sets the date.
		/// </summary>
		/// <value>The date.</value>
		[JsonProperty("date")]
		public DateTime Date { get; set; }
		/// <summary>
		/// Gets or sets the recipient.
		/// </summary>
		/// <value>The recipient.</value>
		[JsonProperty("recipient")]
		public Customer Recipient { get; set; }
		/// <summary>
		/// Gets or sets the sender.
		/// </summary>
		/// <value>The sender.</value>
		[JsonProperty("sender")]
		public Customer Sender { get; set; }

		/// <summary>
		/// Backing fields stay null until the matching command property is first read.
		/// </summary>
		ICommand acceptCommand;
		ICommand refuseCommand;

		/// <summary>
		/// Gets the accept command.
		/// </summary>
		/// <value>The accept command.</value>
		public ICommand AcceptCommand  {
			get
			{
				// Created on first read and cached, so every binding reuses one command instance
				// for this request.
				return acceptCommand ?? (acceptCommand = new Command (( async () => await ExecuteAcceptFriendship())));
			}
		}

		/// <summary>
		/// Gets the refuse command.
		/// </summary>
		/// <value>The refuse command.</value>
		public ICommand RefuseCommand  {
			get
			{
				return refuseCommand ?? (refuseCommand = new Command (( async () => await ExecuteRefuseFriendship())));
			}
		}

		/// <summary>
		/// Executes the accept friendship.
		/// </summary>
		/// <returns>The accept friendship.</returns>
		async Task ExecuteAcceptFriendship() {
			// Accept and refuse differ only in the flag: true reports acceptance of this request
			// to the friends model.
			ViewModelFactory.Instance.NavigationModel.FriendsModel.setFriendshipStatus (true, this);
		}

		/// <summary>
		/// Executes the refuse friendship.
		/// </summary>
		/// <returns>The refuse friendship.</returns>
		async Task ExecuteRefuseFriendship() {
			// False reports a refusal; the friends model decides what changes after either choice.
			ViewModelFactory.Instance.NavigationModel.FriendsModel.setFriendshipStatus (false, this);
		}

		public override bool Equals (object obj)
		{
			return obj is Friendship && Id == ((Friendship)obj).Id;
		}

		public override int GetHashCode ()
		{
			return (Id ?? "").GetHashCode ();
		}
	}
}
