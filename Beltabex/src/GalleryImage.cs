/*
 * Holds one gallery entry read from JSON, with each string property bound to its field name,
 * including full image and thumbnail values.
 */
using Newtonsoft.Json;
namespace Beltabex
{
	public class GalleryImage
	{
		public GalleryImage()
		{
		}

		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("comment")]
		public string Comment { get; set; }

		[JsonProperty("image")]
		public string Image { get; set; }

		[JsonProperty("imageThumb")]
		public string ImageThumb { get; set; }

		[JsonProperty("gallery")]
		public string Gallery { get; set; }
	}
}
