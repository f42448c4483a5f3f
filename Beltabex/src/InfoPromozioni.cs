/*
 * Holds one entry read from JSON with a title, content, optional start and end dates, creation
 * time and id.
 */
using System;

using Newtonsoft.Json;

namespace Beltabex
{
	public class InfoPromozioni
	{
		public InfoPromozioni()
		{
		}

		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("content")]
		public string Content { get; set; }

		/// <summary>
		/// Nullable dates stay null when they are absent, but CreatedTime falls back to the default
		/// DateTime.
		/// </summary>
		[JsonProperty("startdate")]
		public DateTime? Startdate { get; set; }	

		[JsonProperty("enddate")]
		public DateTime? Enddate { get; set; }

		[JsonProperty("CreatedTime")]
		public DateTime CreatedTime { get; set; }

		[JsonProperty("id")]
		public string Id { get; set; }
	}
}
