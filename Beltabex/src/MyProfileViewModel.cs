/*
 * Backs the profile page: it exposes first and last name, the profile image path and commands to
 * pick, take, remove or download that image. The image path is kept under the settings key
 * MyPhoto. removePhoto writes happy.png there directly, while the gallery and camera paths pass
 * the same key to ImageResizerService and assign whatever it returns to Image. The constructor
 * seeds MyPhoto with happy.png when it is empty and, while that placeholder is set, starts a
 * download from the customer portal. setPage must be called before Image changes can force a
 * relayout of the main layout.
 */
using Plugin.Settings;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Plugin.Media;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using PCLStorage;
using Acr.UserDialogs;

namespace Beltabex
{
    public class MyProfileViewModel : BaseViewModel
    {
        private bool _isRunning;

        #region ViewModels

        private PrivacyViewModel _privacyModel;
        #region Command

        /// <summary>
        /// Holds the path or resource name shown as the profile picture; it starts empty and the
        /// constructor sets it from the MyPhoto setting.
        /// </summary>
        private string _image = "";

        public string FirstName
        {
            get { return _firstname; }
            set { _firstname = value; OnPropertyChanged("FirstName"); }
        }

        public String LastName
        {
            get { return _lastname; }
            set { _lastname = value; OnPropertyChanged("LastName"); }
        }

        private Command _selectPhotoCommand;
        private Command _openGalleryCommand;
        private Command _downloadImageCommand;
        private Command _takePhotoCommand;
        private Command _removePhotoCommand;

        private string _firstname = "";
        private string _lastname = "";

        #endregion

        #endregion

        /// <summary>
        /// Both stay null until setPage is called, so the Image setter checks Page before touching
        /// MainLayout.
        /// </summary>
        private MyProfilePage Page;
        private RelativeLayout MainLayout;
        public void setPage(MyProfilePage page, RelativeLayout mainLayout)
        {
            this.Page = page;
            this.MainLayout = mainLayout;
        }



        public string Image
        {
            get { return _image; }
            set
            {
                _image = value;
                OnPropertyChanged("Image");
                // Only Page is tested, so setPage is expected to receive both arguments together.
                if (Page != null)
                {
                    MainLayout.ForceLayout();
                }
            }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
            set { _isRunning = value; OnPropertyChanged("IsRunning"); }
        }

        public Command SelectPhotoCommand
        {
            // Each command is created on first read and cached, so bindings that read the property
            // repeatedly get the same instance.
            get { return _selectPhotoCommand ?? (_selectPhotoCommand = new Command(async () => await selectPhoto())); }
        }

        public Command RemovePhotoCommand
        {
            get { return _removePhotoCommand ?? (_removePhotoCommand = new Command(async () => await removePhoto())); }
        }

        private async Task removePhoto()
        {
            try
            {
                DialogService.ShowLoading("Carico immagine");
                // Resetting to happy.png restores the placeholder, and reading it back keeps Image
                // equal to the stored value.
                CrossSettings.Current.AddOrUpdateValue<string>("MyPhoto", "happy.png");
                Image = CrossSettings.Current.GetValueOrDefault<string>("MyPhoto", null);
                // Pops the page pushed by selectPhoto before the loading dialog is hidden.
                await App.NavigationService.PopAsync();
                DialogService.HideLoading();
            }
            catch (System.Exception e)
            {
                this.IsRunning = false;
            }

        }

        public Command OpenGalleryCommand
        {
            get { return _openGalleryCommand ?? (_openGalleryCommand = new Command(async () => await openGallery())); }
        }

        private async Task openGallery()
        {
            // The loading dialog is shown only on Android, but HideLoading runs on every platform
            // afterwards.
            if (Device.OS == TargetPlatform.Android)
            {
                DialogService.ShowLoading("Carico immagine");
            }
            try
            {
                if (CrossMedia.Current.IsPickPhotoSupported)
                {
                    // When no file comes back, the dereference on the next line throws; the catch
                    // then hides the dialog and the page is not popped.
                    var file = await CrossMedia.Current.PickPhotoAsync();

                    // The photo is resized to 400 by 400 and rounded under the MyPhoto key, and
                    // the value returned becomes the new Image.
                    Image = await ImageResizerService.Instance.saveImage(file.GetStream(), file.Path, "MyPhoto", width: 400, height: 400, rounded: true);
                    await App.NavigationService.PopAsync();
                }
                DialogService.HideLoading();
            }
            catch (System.Exception e)
            {
                DialogService.HideLoading();
            }
        }

        public Command TakePhotoCommand
        {
            get { return _takePhotoCommand ?? (_takePhotoCommand = new Command(async () => await takePhoto())); }
        }

        private async Task takePhoto()
        {
            if (Device.OS == TargetPlatform.Android)
            {
                DialogService.ShowLoading("Carico immagine");
            }
            // Without a usable camera, nothing happens but the Android loading dialog is hidden.
            if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
            {
                try
                {
                    // The captured photo is stored in a MyPhotos folder as profile.jpg before it
                    // is resized.
                    var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                    {
                        Directory = "MyPhotos",
                        Name = "profile.jpg"
                    });
                    Image = await ImageResizerService.Instance.saveImage(file.GetStream(), file.Path, "MyPhoto", width: 400, height: 400, rounded: true);
                }
                catch(Exception e)
                {
                    DialogService.HideLoading();
                }
                // This runs even after a failed capture, so the selection page closes whether or
                // not Image changed, and HideLoading may run twice.
                await App.NavigationService.PopAsync();
                DialogService.HideLoading();
            }
            else
            {
                DialogService.HideLoading();
            }
        }

        private async Task selectPhoto()
        {
            // The remove, gallery and camera actions each end with PopAsync, which returns from
            // this page when they are invoked from it.
            await App.NavigationService.PushAsync(new SelectImagePage());
        }
        public Command DownloadImageCommand
        {
            get { return _downloadImageCommand ?? (_downloadImageCommand = new Command(async () => await downloadPhoto())); }
        }

        private async Task downloadPhoto()
        {
            IsRunning = true;
            // When offline, no request is made, but IsRunning is still reset at the end.
            if (await ConnectivityService.IsConnected())
            {
                try
                {
                    using (HttpClient client = new HttpClient())
                    using (MultipartFormDataContent content = new MultipartFormDataContent())
                    {
                        // Posts a multipart form with the account key and customer id to the
                        // portal's getImage method.
                        content.Add(new StringContent(Keys.IdAccountvTiger), "idaccount");
                        content.Add(new StringContent(BeltabexService.Instance.Customer.Id), "profilecode");

                        using (HttpResponseMessage response = await client.PostAsync(Keys.CustomerPortal + "?method=getImage", content))
                            if (response.StatusCode == System.Net.HttpStatusCode.OK) { 
                                var data = JObject.Parse(await response.Content.ReadAsStringAsync());
                                string url = data["imagebig"].Value<string>();

                                // An empty imagebig string means the portal has no image, so the
                                // current Image is kept.
                                if (!url.Equals(""))
                                {
                                    // Image is assigned on the main thread because its setter
                                    // raises a property change and may force layout; the callback
                                    // is only queued, so IsRunning is reset without waiting for
                                    // it.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // The downloaded image is resized to 400 by 300, unlike
                                        // the 400 by 400 used for gallery and camera photos.
                                        Image = await ImageResizerService.Instance.downloadImage(url, "MyPhoto", width: 400, height: 300, rounded: true);
                                    });
                                }
                            }
                    }
                }
                catch (Exception e)
                {
                    IsRunning = false;
                }
            }

            IsRunning = false;
        }


        public MyProfileViewModel()
        {
            try
            {

                // A null or empty MyPhoto is normalised to happy.png and written back, so the
                // checks and reads below find a value.
                string valore = CrossSettings.Current.GetValueOrDefault<String>("MyPhoto", null);
                if(valore == null || valore.Equals(""))
                {
                    CrossSettings.Current.AddOrUpdateValue<string>("MyPhoto", valore = "happy.png");
                }

                // Only the placeholder triggers a server download, so a locally chosen photo is
                // kept. The download starts on a worker thread without being awaited, so
                // construction returns before it completes.
                if(valore.Equals("happy.png"))
                {
                    Task.Run(async () => {
                        downloadPhoto();
                    });
                }

                // Reads the setting again, which yields the value stored or confirmed just above.
                Image = CrossSettings.Current.GetValueOrDefault<String>("MyPhoto", null);
            }
            catch (System.Exception e)
            {

            }
        }


        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public PrivacyViewModel PrivacyModel { get { return _privacyModel ?? (_privacyModel = new PrivacyViewModel()); } }
        /// <summary>
        /// These two commands come from the shared Commands holder rather than being created here.
        /// </summary>
        public Command MyClubCommand { get { return Commands.MyClubCommand; } }
        public Command PrivacyCommand { get { return Commands.PrivacyCommand; } }
    }
}
