/*
 * Reads appsettings.json into the shared store and checks the client settings, filling in a
 * default client folder when none is configured.
 */
using LdtMerge.Exceptions;
using LdtMerge.Settings.Models;
using LdtMerge.Settings.Stores;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LdtMerge.Settings.Services
{
    internal class SettingsService
    {
        private readonly SettingsStore settingsStore;

        public SettingsService(SettingsStore settingsStore)
        {
            this.settingsStore = settingsStore;
        }

        internal void LoadSettings(string appSettingsPath)
        {
            var content = File.ReadAllText(appSettingsPath);

            // Property names match case-insensitively and enums may be given as names; a JSON null
            // document yields a SettingsException.
            var settings = JsonSerializer.Deserialize<AppSettingsModel>(content, GetJsonSerializerOptions()) ?? 
                throw new SettingsException("AppSettings.json nicht lesbar!");

            // Replaces the store's model objects, so every holder of the same store sees the new
            // values.
            settingsStore.InfoBoxSettings = settings.InfoBoxSettings;
            settingsStore.LdtSettings = settings.LdtSettings;
           
            if (string.IsNullOrEmpty(settingsStore.InfoBoxSettings.InfoboxClientAppName))
                throw new SettingsException("InfoboxClientAppName nicht gesetzt!");

            // Only the defaulted folder is checked for the client file; an explicitly configured
            // path is used as given. With the base directory C:\Tools\LdtMerge\, GetParent yields
            // C:\Tools\LdtMerge because of the trailing separator, and Parent then yields
            // C:\Tools.
            if (string.IsNullOrEmpty(settingsStore.InfoBoxSettings.InfoboxClientPath))
            {
                var parent = (Directory.GetParent(AppContext.BaseDirectory) ??
                              throw new SettingsException("Verzeichnis von LdtMerge nicht ermittelbar!")).Parent ??
                             throw new SettingsException("Übergeordnetes Verzeichnis von LdtMerge nicht ermittelbar!");
                   
                settingsStore.InfoBoxSettings.InfoboxClientPath = parent.FullName;
                var combinedPath = Path.Join(settingsStore.InfoBoxSettings.InfoboxClientPath, settingsStore.InfoBoxSettings.InfoboxClientAppName);
                if (!File.Exists(combinedPath))
                {
                    throw new SettingsException($"InfoboxWebClient nicht unter {combinedPath} gefunden!");
                }
            }
        }

        private static JsonSerializerOptions GetJsonSerializerOptions()
        {
            return new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
                WriteIndented = true,
                Converters = { new JsonStringEnumConverter() }
            };
        }
    }
}
