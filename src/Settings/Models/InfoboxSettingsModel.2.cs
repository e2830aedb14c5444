/*
 * Folder and executable name of the Infobox client. An empty folder is filled in by
 * SettingsService.
 */
namespace LdtMerge.Settings.Models;

public class InfoboxSettingsModel
{
    public string InfoboxClientAppName { get; set; } = string.Empty;
    public string InfoboxClientPath { get; set; } = string.Empty;
}
