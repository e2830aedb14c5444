/*
 * Mutable holder of both settings groups, shared by reference between the App and all services.
 */
using LdtMerge.Settings.Models;

namespace LdtMerge.Settings.Stores
{
    public class SettingsStore
    {
        public InfoboxSettingsModel InfoBoxSettings { get; set; } = new();
        public LdtSettingsModel LdtSettings { get; set; } = new();
    }
}
