/*
 * Holds one post read from JSON, with each property bound to its JSON field name; picture and
 * full_picture fill Image and ImageBig.
 */
using System;

using Newtonsoft.Json;

namespace Beltabex
{
	public class FacebookMessage
	{
		public FacebookMessage()
		{
		}

		[JsonProperty("message")]
		public string Message { get; set; }

		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("picture")]
		public string Image { get; set; }

		[JsonProperty("full_picture")]
		public string ImageBig { get; set; }

		[JsonProperty("link")]
		public string Link { get; set; }

		/// <summary>
		/// A missing created_time leaves the default DateTime.
		/// </summary>
		[JsonProperty("created_time")]
		public DateTime Created_Time { get; set; }
	}
}
