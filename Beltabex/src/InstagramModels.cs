/*
 * Shapes for Newtonsoft.Json to read Instagram replies into: a login reply holding users with ids,
 * and a post list where each post has a caption and thumbnail and low-resolution image addresses.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Beltabex
{
	public class InstagramMessageLogin
	{
		[JsonProperty("data")]
		public List<InstagramUser> Data { get; set; }
	}

	public class InstagramUser
	{
		[JsonProperty("id")]
		public string Id { get; set; }
	}

	public class InstagramPosts
	{
		[JsonProperty("data")]
		public List<InstagramPost> Data { get; set; }
	}

	public class InstagramPost
	{
		[JsonProperty("caption")]
		public InstagramCaption Caption { get; set; }
		[JsonProperty("images")]
		public InstagramImages Images { get; set; }
	}

	public class InstagramCaption
	{
		[JsonProperty("id")]
		public string Id { get; set; }
		/// <summary>
		/// Without a JsonProperty attribute, text and created_time match the JSON names through
		/// their own property names.
		/// </summary>
		public string text { get; set; }
		public double created_time { get; set; }
	}

	public class InstagramImages
	{
		[JsonProperty("thumbnail")]
		public InstagramImage Thumbnail { get; set; }
		[JsonProperty("low_resolution")]
		public InstagramImage LowResolution { get; set; }
	}

	public class InstagramImage
	{
		[JsonProperty("url")]
		public string Url { get; set; }
	}
}
