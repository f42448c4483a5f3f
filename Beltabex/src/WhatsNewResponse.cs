/*
 * Maps a news notification from JSON onto the actionable-content shape: Id reads ObjectID, Content
 * reads Description and Time reads DateTime, so lists and DetailPage show server fields. The icon
 * is chosen by object type, and equality goes by ObjectID alone.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using Beltabex.Models;

namespace Beltabex
{
	/// <summary>
	/// Notification item; items with the same ObjectID are the same notification, so a merge keeps one.
	/// </summary>
	public class WhatsNewResponse : IActionableContent, ResponseObject
	{
		[JsonProperty("objectID")]
		public string ObjectID { get; set; }

		[JsonProperty("objectType")]
		public string ObjectType { get; set; }

		[JsonProperty("title")]
		public override string Title { get; set; }

		[JsonProperty("description")]
		public override string Description { get; set; }

		[JsonProperty("branchID")]
		public string BranchID { get; set; }

		[JsonProperty("dateTime")]
		public DateTime? DateTime { get; set; }

		public override string Id
		{
			get { return ObjectID; }
			// Setting Id stores a value that the getter never returns.
			set { _id = value; }
		}

		public override string Content
		{
			get { return Description; }
			set { _content = value; }
		}

		/// <summary>
		/// Only the getter is overridden; setting Time changes the base value, but reading it still
		/// gives DateTime.
		/// </summary>
		public override DateTime? Time
		{
			get { return DateTime; }
		}

		public Color BackgroundColor
		{
			get { return Color.FromHex ("#c01e5c"); }
		}

		public Color Textcolor
		{
			get { return Color.Gray; }
		}

		public override string Icon
		{
			get {
				switch (ObjectType) {
				case "SocialEvent":
					return Strings.icon_object_News_SocialEvent;
				case "ExpiryDate":
					return Strings.icon_object_News_ExpiryDate;
				case "Birthday":
					return Strings.icon_object_News_Birthday;
				case "Friends":
					return Strings.icon_object_News_Friends;
				// Any other type, null included, gets the lesson icon.
				default:
					return Strings.icon_object_News_Lesson;
				}
			}
		}

		public override bool Equals (object obj)
		{
			return obj is WhatsNewResponse && ObjectID == ((WhatsNewResponse)obj).ObjectID;
		}

		public override int GetHashCode ()
		{
			// A null ObjectID hashes as an empty string, in step with Equals, where two null ids
			// count as equal.
			return (ObjectID ?? "").GetHashCode ();
		}
	}
}
