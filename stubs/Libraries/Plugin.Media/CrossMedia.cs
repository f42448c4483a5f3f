// Stand-in for Xam.Plugin.Media: the device's gallery and camera give the newest picture in the device folder's Pictures/
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
	public class StoreCameraMediaOptions
	{
		public string Directory { get; set; }
		public string Name { get; set; }
	}

	public class MediaFile
	{
		public MediaFile(string path) { Path = path; }
		public string Path { get; }
		public Stream GetStream() => File.OpenRead(Path);
	}
}

namespace Plugin.Media
{
	public static class CrossMedia
	{
		public static MediaImplementation Current { get; } = new MediaImplementation();
	}

	public class MediaImplementation
	{
		/// <summary>
		/// The camera is always reported available in this stub, unlike the plugin, which reports
		/// whether the device actually has one.
		/// </summary>
		public bool IsCameraAvailable => true;
		public bool IsTakePhotoSupported => true;
		public bool IsPickPhotoSupported => true;

		static string NewestPicture()
		{
			var pictures = new DirectoryInfo(Path.Combine(Stubs.DeviceFolder.Path, "Pictures"));
			return pictures.Exists ? pictures.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault()?.FullName : null;
		}

		public async Task<MediaFile> PickPhotoAsync()
		{
			var picture = NewestPicture();
			return picture == null ? null : new MediaFile(picture);
		}

		public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
		{
			var picture = NewestPicture();
			if (picture == null) return null;
			var folder = Path.Combine(Stubs.DeviceFolder.Path, options.Directory ?? "");
			Directory.CreateDirectory(folder);
			var photo = Path.Combine(folder, options.Name ?? Path.GetFileName(picture));
			File.Copy(picture, photo, true);
			return new MediaFile(photo);
		}
	}
}
