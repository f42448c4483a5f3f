/*
 * Holds privacy flags and visibility strings, each mapped to a JSON property of the same name.
 */
using Newtonsoft.Json;

namespace Beltabex
{
    public class PrivacySettings
    {
        [JsonProperty("SocialVisibility")]
        public bool SocialVisibility { get; set; }

        [JsonProperty("AccessesVisibility")]
        public string AccessesVisibility { get; set; }

        [JsonProperty("CalendarVisibility")]
        public string CalendarVisibility { get; set; }

        [JsonProperty("CenterNotifies")]
        public bool CenterNotifies { get; set; }
    }
}
