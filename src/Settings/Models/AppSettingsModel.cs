/*
 * Shape of appsettings.json: the attributes map the Logging, Ldt and Infobox sections, and only
 * the last two are copied into the store.
 */
using System.Text.Json.Serialization;

namespace LdtMerge.Settings.Models
{
    public class AppSettingsModel
    {
        [JsonPropertyName("Logging")]
        public LoggingSettingsModel LoggingSettings { get; set; }
        [JsonPropertyName("Ldt")]
        public LdtSettingsModel LdtSettings { get; set; }
        [JsonPropertyName("Infobox")]
        public InfoboxSettingsModel InfoBoxSettings { get; set; }
    }
}
