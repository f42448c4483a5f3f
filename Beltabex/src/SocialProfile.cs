/*
 * JSON model of a user's social profile settings, mapping snake_case keys to properties.
 */
using Newtonsoft.Json;

namespace Beltabex
{
	public class SocialProfile
	{
		/// <summary>
		/// A null About is omitted from the serialized JSON.
		/// </summary>
		[JsonProperty(PropertyName = "about", NullValueHandling = NullValueHandling.Ignore)]
		public string About { get; set; }

		/// <summary>
		/// The two flags below are booleans, while the two visibility settings after them are free
		/// strings.
		/// </summary>
		[JsonProperty(PropertyName = "notification_approval")]
		public bool NotificationApproval { get; set; }

		[JsonProperty(PropertyName = "socialsearches_visibility")]
		public bool SocialsearchesVisibility { get; set; }

		[JsonProperty(PropertyName = "calendar_visibility")]
		public string CalendarVisibility { get; set; }

		[JsonProperty(PropertyName = "entries_visibility")]
		public string EntriesVisibility { get; set; }
	}
}
