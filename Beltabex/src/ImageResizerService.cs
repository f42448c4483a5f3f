/*
 * Resizes images and stores them in a "Beltabex" folder in the app's local storage, returning the
 * saved file's path, or an empty string when anything fails. downloadImage fetches a URL and hands
 * the stream to saveImage with an empty path. saveImage buffers the stream, resizes it through the
 * platform IImageResizer from DependencyService, and writes the result to the named file. For
 * rounded images it also posts the file to the customer portal and records its path in settings
 * under the image name. IsImageOnDb and GetImagePath look up files by name in the same folder, and
 * every caller shares one instance through Instance.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.IO;
using Xamarin.Forms;
using PCLStorage;
using Plugin.Settings;
using FileAccess = PCLStorage.FileAccess;

namespace Beltabex
{
    public class ImageResizerService
    {
        private static ImageResizerService _instance;
        /// <summary>
        /// The instance is created on first read, and the private constructor leaves this property
        /// as the only way to obtain one.
        /// </summary>
        public static ImageResizerService Instance
        {    
            get
            {
                if (_instance == null)
                {
                    _instance = new ImageResizerService();
                }
                return _instance;
            }
        }
        private ImageResizerService(){}



        public async Task<string> downloadImage(string url, string name, int width, int height, bool rounded = false)
        {
            try
            {
                using (var client = new HttpClient())
                using (var stream = await client.GetStreamAsync(url))
                {
                    // An empty path makes saveImage call ResizeImage instead of ResizePhoto.
                    return await saveImage(stream, "", name, width, height, rounded);
                }
            }
            catch(Exception e)
            {
                return "";
            }
        }

        public async Task<string> saveImage(Stream imageStream, string path, string imageName, int width, int height, bool rounded = false)
        {
            try
            {
                IFolder beltabexDirectory = await FileSystem.Current.LocalStorage.CreateFolderAsync("Beltabex", CreationCollisionOption.OpenIfExists);
                // ReplaceExisting overwrites any earlier image stored under the same name.
                IFile imagenFile = await beltabexDirectory.CreateFileAsync(imageName, CreationCollisionOption.ReplaceExisting);
                byte[] imagenResize;
                using (var memoryStream = new MemoryStream())
                {
                    // The whole source is buffered into a byte array because the resizer methods
                    // take bytes, not a stream.
                    imageStream.CopyTo(memoryStream);
                    imagenResize = memoryStream.ToArray();
                }
                byte[] finalImage;

                // if the path is empty, resize always the image
                if (path.Equals(""))
                {
                    finalImage = DependencyService.Get<IImageResizer>().ResizeImage(imagenResize, width, height);
                }
                else
                {
                    // A non-empty path selects ResizePhoto and is passed to it with the bytes.
                    finalImage = DependencyService.Get<IImageResizer>().ResizePhoto(imagenResize, width, height, path);
                }


                var imgOptimized = new MemoryStream(finalImage);
                using (var stream = await imagenFile.OpenAsync(FileAccess.ReadAndWrite))
                {
                    imgOptimized.CopyTo(stream);
                }
                if (rounded)
                {
                    // A fresh stream is opened so the upload reads the file from its start rather
                    // than from where the write ended.
                    using (var s = await imagenFile.OpenAsync(FileAccess.ReadAndWrite))
                        await uploadProfile(s);
                    // Only rounded images get a settings entry, keyed by the image name.
                    CrossSettings.Current.AddOrUpdateValue(imageName, imagenFile.Path);
                }
                return imagenFile.Path;
            }
            catch (Exception e)
            {

                return "";
            }
        }

        public async Task<bool> IsImageOnDb(string imageName)
        {
            IFolder beltabexDirectory = await FileSystem.Current.LocalStorage.CreateFolderAsync("Beltabex", CreationCollisionOption.OpenIfExists);
            // Any outcome other than NotFound, including a folder with that name, counts as
            // present.
            if (beltabexDirectory.CheckExistsAsync(imageName).Result == ExistenceCheckResult.NotFound)
            {
                return false;
            }


            return true;
        }

        public async Task<string> GetImagePath(string imageName)
        {
            IFolder beltabexDirectory = await FileSystem.Current.LocalStorage.CreateFolderAsync("Beltabex", CreationCollisionOption.OpenIfExists);
            var result = beltabexDirectory.CheckExistsAsync(imageName).Result;

            if (result == ExistenceCheckResult.NotFound)
            {
                return "";
            }
            // OpenIfExists leaves the existing content untouched; the file is opened only to read
            // its Path.
            IFile imagenFile = await beltabexDirectory.CreateFileAsync(imageName, CreationCollisionOption.OpenIfExists);
            return imagenFile.Path;
        }

        /// <summary>
        /// Posts the stream as multipart form data with the account key, the current customer's Id
        /// as profile code, and that Id plus ".jpg" as file name. Any failure of the post is caught
        /// here, so saveImage still returns the path.
        /// </summary>
        private async Task uploadProfile(Stream stream)
        {
            var client = new HttpClient();

            var multiformDataContent = new MultipartFormDataContent();
            multiformDataContent.Add(new StringContent(Keys.IdAccountvTiger), "idaccount");
            multiformDataContent.Add(new StringContent(BeltabexService.Instance.Customer.Id), "profilecode");
            multiformDataContent.Add(new StringContent(BeltabexService.Instance.Customer.Id + ".jpg"), "filename");

            var streamContent = new StreamContent(stream);
            streamContent.Headers.Add("Content-Type", "application/octet-stream");
            multiformDataContent.Add(streamContent, "stream");

            try
            {
                var response = await client.PostAsync(Keys.CustomerPortal + "?method=saveImage", multiformDataContent);
                var result = response.Content.ReadAsStringAsync().Result;

            }
            catch (Exception e)
            {

            }
        }

    }
}
