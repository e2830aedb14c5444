/*
 * Logging section of appsettings.json, deserialized but not copied into the store.
 */
using System.Text.Json.Serialization;

namespace LdtMerge.Settings.Models
{
    public class LoggingSettingsModel
    {
        [JsonPropertyName("LogLevel")]
        public LogLevelSettingsModel LogLevel { get; set; }
    }
}
