/*
 * Holds the LogLevel subsection of the Logging settings.
 */
using System.Text.Json.Serialization;

namespace LdtMerge.Settings.Models;

public class LoggingSettingsModel
{
    [JsonPropertyName("LogLevel")]
    public LogLevelSettingsModel? LogLevel { get; set; }
}
