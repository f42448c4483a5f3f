// Stand-in for the phone's app storage: the folder where the device keeps settings, cache, pictures and saved images
using System;
using System.IO;

namespace Stubs
{
	public static class DeviceFolder
	{
		public static string Path
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("BELTABEX_DEVICE_DIR");
				if (string.IsNullOrEmpty(path))
					path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BeltabexDevice");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}
}
