/*
 * Log levels from the Logging:LogLevel section. The dotted JSON key is mapped through its
 * attribute.
 */
using System.Text.Json.Serialization;

namespace LdtMerge.Settings.Models;

public class LogLevelSettingsModel
{
    [JsonPropertyName("Default")]
    public string Default { get; set; } = string.Empty;

    [JsonPropertyName("Microsoft.Hosting.Lifetime")]
    public string MicrosoftHostingLifetime { get; set; } = string.Empty;
}
