using System.Collections.Generic;
using Newtonsoft.Json;

namespace Beltabex
{
	public class SocialAppointment
	{
		[JsonProperty(PropertyName = "appointment")]
		public Lesson Appointment { get; set; }
		/// <summary>
		/// With Ignore, a null list is left out when serializing, and a JSON null is skipped when
		/// reading, so Friends stays null.
		/// </summary>
		[JsonProperty(PropertyName = "friends", NullValueHandling = NullValueHandling.Ignore)]
		public List<Customer> Friends { get; set; }
	}
}
