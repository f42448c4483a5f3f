/*
 * Shows a customer's photo and name from a new profile model, with an add button for people the
 * user could know and a delete button for friends, then starts loading the photo.
 */
using Xamarin.Forms;

namespace Beltabex
{
	public class FriendProfilePage : ContentPage
	{
		public FriendProfilePage (Customer customer, bool couldKnow)
		{
			var model = new FriendProfileViewModel (customer);
			BindingContext = model;
			Title = model.Name;
			var image = new Image { HeightRequest = 200, Aspect = Aspect.AspectFit };
			image.SetBinding (Image.SourceProperty, "Image");
			var name = Bound.Label ("Name");
			name.HorizontalTextAlignment = TextAlignment.Center;
			Content = new StackLayout {
				Padding = 20,
				Children = { image, name, couldKnow ? Bound.Button ("Aggiungi", "AddFriendCommand") : Bound.Button ("Elimina", "DeleteFriendCommand") }
			};
			model.LoadPhotoCommand.Execute (customer);
		}
	}
}
