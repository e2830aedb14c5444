/*
 * Root shape of appsettings.json. The attributes map the Logging, Ldt and Infobox sections to
 * these properties, and a missing section leaves its property null.
 */
using System.Text.Json.Serialization;

namespace LdtMerge.Settings.Models;

public class AppSettingsModel
{
    [JsonPropertyName("Logging")]
    public LoggingSettingsModel? LoggingSettings { get; set; }

    [JsonPropertyName("Ldt")]
    public LdtSettingsModel? LdtSettings { get; set; }

    [JsonPropertyName("Infobox")]
    public InfoboxSettingsModel? InfoBoxSettings { get; set; }
}
