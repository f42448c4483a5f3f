/*
 * Tests the profile area: the photo, the privacy page and the club choice. Each is checked against
 * the local server, against the values CrossSettings stores, and against what survives
 * TestApp.Restart. Picture makes test images with SkiaSharp. Portal builds the portal's multipart
 * form for account acc-1 and profile c1, so a test can upload or read that member's image the way
 * the server holds it. The gallery draws from the Pictures folder under the device folder, where
 * the media stub picks the newest file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Plugin.Settings;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

namespace Beltabex.Tests
{
	public class ProfileTests
	{
		/// <summary>
		/// One HttpClient serves all the tests in this class.
		/// </summary>
		static readonly HttpClient http = new HttpClient ();

		/// <summary>
		/// Needs a signed-in app. It runs the global command, waits for the profile page and
		/// returns it.
		/// </summary>
		static async Task<MyProfilePage> OpenProfile ()
		{
			Commands.OpenMyProfile.Execute (null);
			await TestApp.Until (() => TestApp.Shown is MyProfilePage);
			return (MyProfilePage)TestApp.Shown;
		}

		/// <summary>
		/// The form always starts with idaccount acc-1 and profilecode c1, and each extra part is
		/// added under its own name. ("stream", bytes) makes a saveImage upload. With no parts, the
		/// form is the getImage query.
		/// </summary>
		static MultipartFormDataContent Portal (params (string name, HttpContent value) [] parts)
		{
			var form = new MultipartFormDataContent { { new StringContent ("acc-1"), "idaccount" }, { new StringContent ("c1"), "profilecode" } };
			foreach (var part in parts)
				form.Add (part.value, part.name);
			return form;
		}

		/// <summary>
		/// A square PNG of size by size pixels, filled with one colour at quality 100.
		/// Picture(600), for example, is 600 by 600.
		/// </summary>
		static byte[] Picture (int size)
		{
			using (var bitmap = new SKBitmap (size, size)) {
				bitmap.Erase (SKColors.OrangeRed);
				return bitmap.Encode (SKEncodedImageFormat.Png, 100).ToArray ();
			}
		}

		[Fact]
		public async Task Photo_ThePortalsIsShownAfterLogIn_OneFromTheGalleryIsResizedSavedUploadedShownAndKeptOnRestart_RemoveShowsTheDefault ()
		{
			await TestApp.Start ();
			// Before sign-in, a 600-pixel picture is stored on the portal as c1's photo.
			await http.PostAsync ("http://localhost/portal?method=saveImage", Portal (("stream", new ByteArrayContent (Picture (600)))));
			await TestApp.SignIn ("mario.rossi", "mario123");
			var model = ViewModelFactory.Instance.MyProfileModel;
			// After log-in, the app shows that picture from a local file whose path ends in
			// "MyPhoto", scaled to 300 by 300.
			await TestApp.Until (() => model.Image.EndsWith ("MyPhoto"));
			using (var shown = SKBitmap.Decode (model.Image))
				Assert.Equal ((300, 300), (shown.Width, shown.Height));

			var pictures = Directory.CreateDirectory (Path.Combine (Stubs.DeviceFolder.Path, "Pictures"));
			// A 1000-pixel picture in Pictures becomes the gallery's newest image.
			File.WriteAllBytes (Path.Combine (pictures.FullName, "beach.png"), Picture (1000));
			var image = TestApp.All<Image> (await OpenProfile ()).Single ();

			((TapGestureRecognizer)image.GestureRecognizers.Single ()).SendTapped (image);
			await TestApp.Until (() => TestApp.Shown is SelectImagePage);
			TestApp.Click ("Carica dalla galleria");
			await TestApp.Until (() => TestApp.Shown is MyProfilePage);

			// The gallery choice is saved at 400 by 400. The Image shows it, and the "MyPhoto"
			// setting holds its path.
			Assert.Equal (model.Image, ((FileImageSource)image.Source).File);
			Assert.Equal (model.Image, CrossSettings.Current.GetValueOrDefault<string> ("MyPhoto"));
			using (var saved = SKBitmap.Decode (model.Image))
				Assert.Equal ((400, 400), (saved.Width, saved.Height));
			// getImage returns an imagebig address. The bytes downloaded from there match the
			// saved file, so the upload was the resized picture.
			var portal = JObject.Parse (await (await http.PostAsync ("http://localhost/portal?method=getImage", Portal ())).Content.ReadAsStringAsync ());
			Assert.Equal (File.ReadAllBytes (model.Image), await http.GetByteArrayAsync ((string)portal ["imagebig"]));

			var chosen = model.Image;
			TestApp.Restart ();
			model = ViewModelFactory.Instance.MyProfileModel;
			// The restarted model has the saved path before App.Initialized, so the path comes
			// from the stored setting and not from a new download.
			Assert.Equal (chosen, model.Image);
			await TestApp.Until (() => App.Initialized);
			image = TestApp.All<Image> (await OpenProfile ()).Single ();
			Assert.Equal (chosen, ((FileImageSource)image.Source).File);
			using (var kept = SKBitmap.Decode (chosen))
				Assert.Equal ((400, 400), (kept.Width, kept.Height));

			((TapGestureRecognizer)image.GestureRecognizers.Single ()).SendTapped (image);
			await TestApp.Until (() => TestApp.Shown is SelectImagePage);
			// "Rimuovi foto" sets the model, the shown image and the stored setting all to
			// happy.png.
			TestApp.Click ("Rimuovi foto");
			await TestApp.Until (() => TestApp.Shown is MyProfilePage);
			Assert.Equal ("happy.png", model.Image);
			Assert.Equal ("happy.png", ((FileImageSource)image.Source).File);
			Assert.Equal ("happy.png", CrossSettings.Current.GetValueOrDefault<string> ("MyPhoto"));
		}

		[Fact]
		public async Task Privacy_ShowsTheServersSettings_SavesChangesAndReadsThemBack ()
		{
			await TestApp.LogIn ();
			TestApp.Click ("Privacy", await OpenProfile ());
			await TestApp.Until (() => TestApp.Shown is MyPrivacyPage);
			var page = TestApp.Shown;
			var switches = TestApp.All<Switch> (page).ToList ();
			var pickers = TestApp.All<BindablePicker> (page).ToList ();
			// The page first loads the server's values: every switch on and every picker at index
			// 1.
			await TestApp.Until (() => switches.All (s => s.IsToggled) && pickers.All (p => p.SelectedIndex == 1));

			switches [0].IsToggled = false;
			// Index 2 on the second picker comes back as entries_visibility "everyone".
			// calendar_visibility keeps the "only friends" of index 1.
			pickers [1].SelectedIndex = 2;
			TestApp.All<Editor> (page).Single ().Text = "Nuoto e corsa";
			TestApp.Click ("Salva", page);
			await TestApp.Until (() => TestApp.Shown is MyProfilePage);

			var url = "http://localhost/api/social/getProfile?token=" + BeltabexService.Instance.AuthenticationToken;
			var stored = JObject.Parse (await http.GetStringAsync (url));
			Assert.Equal ("Nuoto e corsa", (string)stored ["about"]);
			// Only the first switch was turned off, and it shows up as socialsearches_visibility.
			Assert.False ((bool)stored ["socialsearches_visibility"]);
			Assert.True ((bool)stored ["notification_approval"]);
			Assert.Equal ("only friends", (string)stored ["calendar_visibility"]);
			Assert.Equal ("everyone", (string)stored ["entries_visibility"]);
			// The privacy values are also kept locally, as text under the "privacy" setting.
			Assert.Contains ("everyone", CrossSettings.Current.GetValueOrDefault<string> ("privacy"));

			TestApp.Restart ();
			TestApp.Click ("Privacy", await OpenProfile ());
			await TestApp.Until (() => TestApp.Shown is MyPrivacyPage);
			var privacy = ViewModelFactory.Instance.MyProfileModel.PrivacyModel;
			// After restart, the privacy model reads back the saved about text, the switch and the
			// visibility.
			Assert.Equal (("Nuoto e corsa", false, "everyone"), (privacy.About, privacy.SocialsearchesVisibility, privacy.EntriesVisibility));

			// An expired session: the server's refusal is shown and the page stays open.
			BeltabexService.Instance.AuthenticationToken = "scaduta";
			// Saving with the bad token shows the server's refusal, leaves the page open, and
			// shows no success message.
			TestApp.Click ("Salva", TestApp.Shown);
			await TestApp.Until (() => TestApp.Dialogs.Contains ("Sessione non valida"));
			Assert.IsType<MyPrivacyPage> (TestApp.Shown);
			Assert.DoesNotContain ("Salvato correttamente", TestApp.Dialogs);
		}

		[Fact]
		public async Task MyClub_ChoosingAnotherClub_MakesItCurrent_ShowsItsInfo_AndARestartKeepsIt ()
		{
			await TestApp.LogIn ();
			Assert.Equal ("club-1", BeltabexService.Instance.CurrentClub.Id);
			TestApp.Click ("Il mio club", await OpenProfile ());
			await TestApp.Until (() => TestApp.Shown is MyClub);
			var page = TestApp.Shown;

			// Choosing index 1 makes club-2 current at once, with no save step. The page's labels
			// then show its address, hours, phone, site and social links.
			TestApp.All<BindablePicker> (page).Single ().SelectedIndex = 1;

			Assert.Equal ("club-2", BeltabexService.Instance.CurrentClub.Id);
			var texts = TestApp.All<Label> (page).Select (l => l.Text).ToList ();
			foreach (var part in new [] { "Corso Italia 45, Torino", "Lun-Sab 8:00-21:00", "011 7654321", "https://vittoria.example", "facebook.com/palestravittoria", "instagram.com/palestravittoria/" })
				Assert.Contains (texts, t => t != null && t.Contains (part));
			var cover = ((FileImageSource)TestApp.All<Image> (page).Single ().Source).File;
			// The cover is a local file named for club-2 that decodes as an image.
			Assert.Contains ("club-2", cover);
			Assert.NotNull (SKBitmap.Decode (cover));

			TestApp.Restart ();
			await TestApp.Until (() => App.Initialized);
			Assert.Equal ("club-2", BeltabexService.Instance.CurrentClub.Id);
			// After restart, both the service and the club model point at club-2.
			Assert.Equal ("club-2", ViewModelFactory.Instance.MyClubModel.SelectedClub.Id);
		}
	}
}
