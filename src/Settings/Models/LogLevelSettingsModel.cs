/*
 * Log levels from appsettings.json; the attribute maps the dotted JSON key, which cannot be a C#
 * property name.
 */
using System.Text.Json.Serialization;

namespace LdtMerge.Settings.Models
{
    public class LogLevelSettingsModel
    {
        [JsonPropertyName("Default")]
        public string Default { get; set; } = string.Empty;
        [JsonPropertyName("Microsoft.Hosting.Lifetime")]
        public string MicrosoftHostingLifetime { get; set; } = string.Empty;
    }
}
