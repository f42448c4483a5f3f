// Stand-in for Xam.Plugins.Settings: CrossSettings.Current keeps its values in one JSON file, settings.json in the device folder
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
	public interface ISettings
	{
		T GetValueOrDefault<T>(string key, T defaultValue = default);
		bool AddOrUpdateValue<T>(string key, T value);
		void Remove(string key);
	}
}

namespace Plugin.Settings
{
	public static class CrossSettings
	{
		public static ISettings Current { get; } = new SettingsImplementation();
	}

	public class SettingsImplementation : ISettings
	{
		static readonly object gate = new object();
		static string FilePath => Path.Combine(Stubs.DeviceFolder.Path, "settings.json");

		static JObject Load() => File.Exists(FilePath)
			? JsonConvert.DeserializeObject<JObject>(File.ReadAllText(FilePath), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None })
			: new JObject();

		public T GetValueOrDefault<T>(string key, T defaultValue = default)
		{
			lock (gate)
			{
				var value = Load()[key];
				return value == null ? defaultValue : value.ToObject<T>();
			}
		}

		public bool AddOrUpdateValue<T>(string key, T value)
		{
			if (value == null)
			{
				Remove(key);
				return true;
			}
			lock (gate)
			{
				var all = Load();
				all[key] = JToken.FromObject(value);
				File.WriteAllText(FilePath, all.ToString());
			}
			return true;
		}

		public void Remove(string key)
		{
			lock (gate)
			{
				var all = Load();
				if (all.Remove(key)) File.WriteAllText(FilePath, all.ToString());
			}
		}
	}
}
