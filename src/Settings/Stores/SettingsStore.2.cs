/*
 * Shared, mutable settings holder passed to the services. SettingsService replaces both objects
 * when it loads the settings file.
 */
using LdtMerge.Settings.Models;

namespace LdtMerge.Settings.Stores;

public class SettingsStore
{
    public InfoboxSettingsModel InfoBoxSettings { get; set; } = new InfoboxSettingsModel();
    public LdtSettingsModel LdtSettings { get; set; } = new LdtSettingsModel();
}
