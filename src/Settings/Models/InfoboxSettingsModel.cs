/*
 * Client executable name and folder, joined to build the start path.
 */
namespace LdtMerge.Settings.Models
{
    public class InfoboxSettingsModel
    {
        public string InfoboxClientAppName { get; set; } = string.Empty;
        public string InfoboxClientPath { get; set; } = string.Empty;
    }
}
