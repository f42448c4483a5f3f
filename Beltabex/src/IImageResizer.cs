namespace Beltabex
{
	/// <summary>
	/// Resizes image bytes; each platform registers its own with DependencyService.
	/// </summary>
	public interface IImageResizer
	{
		byte[] ResizeImage (byte[] imageData, float width, float height);

		byte[] ResizePhoto (byte[] imageData, float width, float height, string path);
	}
}
