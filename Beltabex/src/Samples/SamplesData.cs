using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Beltabex.Models;

namespace Beltabex.Samples
{
	/// <summary>
	/// Groups, invitations and events read once from the data file shipped with the app.
	/// </summary>
	public class SamplesData
	{
		static SamplesData instance;

		public static SamplesData Instance
		{
			get {
				if (instance == null) {
					using (var reader = new StreamReader (typeof(SamplesData).GetTypeInfo ().Assembly.GetManifestResourceStream ("Beltabex.Samples.samples.json")))
						instance = JsonConvert.DeserializeObject<SamplesData> (reader.ReadToEnd ());
				}
				return instance;
			}
		}

		public List<Group> Groups { get; set; }
		public List<Invitation> Invitations { get; set; }
		public List<Event> Events { get; set; }
	}
}
