// Stand-in for PCLStorage: FileSystem.Current.LocalStorage is the device folder, with real folders and files
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
	/// <summary>
	/// Only two of PCLStorage's options exist here; the library also has GenerateUniqueName (0) and
	/// FailIfExists (2).
	/// </summary>
	public enum CreationCollisionOption { ReplaceExisting = 1, OpenIfExists = 3 }
	public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }
	public enum FileAccess { Read, ReadAndWrite }

	public interface IFolder
	{
		string Path { get; }
		Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);
		Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
		Task<ExistenceCheckResult> CheckExistsAsync(string name);
	}

	public interface IFile
	{
		string Path { get; }
		Task<Stream> OpenAsync(FileAccess fileAccess);
	}

	public class FileSystem
	{
		public static FileSystem Current { get; } = new FileSystem();
		public IFolder LocalStorage => new FileSystemFolder(Stubs.DeviceFolder.Path);
	}

	public class FileSystemFolder : IFolder
	{
		public FileSystemFolder(string path) { Path = path; }
		public string Path { get; }

		public async Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
		{
			var path = System.IO.Path.Combine(Path, desiredName);
			if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(path)) Directory.Delete(path, true);
			Directory.CreateDirectory(path);
			return new FileSystemFolder(path);
		}

		public async Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
		{
			var path = System.IO.Path.Combine(Path, desiredName);
			using (new FileStream(path, option == CreationCollisionOption.ReplaceExisting ? FileMode.Create : FileMode.OpenOrCreate)) { }
			return new FileSystemFile(path);
		}

		public async Task<ExistenceCheckResult> CheckExistsAsync(string name)
		{
			var path = System.IO.Path.Combine(Path, name);
			return File.Exists(path) ? ExistenceCheckResult.FileExists
				: Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound;
		}
	}

	public class FileSystemFile : IFile
	{
		public FileSystemFile(string path) { Path = path; }
		public string Path { get; }

		public async Task<Stream> OpenAsync(FileAccess fileAccess) => new FileStream(Path, FileMode.Open,
			fileAccess == FileAccess.Read ? System.IO.FileAccess.Read : System.IO.FileAccess.ReadWrite);
	}
}
