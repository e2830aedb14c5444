/*
 * Reads appsettings.json with case-insensitive property names and places its Infobox and Ldt
 * sections into the shared settings store. When no client path is set, it defaults the path to the
 * folder above the application folder. It then requires the client executable to exist there. A
 * failed read, an unreadable JSON document or a missing executable all end in an exception that
 * App shows as a startup error.
 */
using System.IO;
using System.Text.Json;
using LdtMerge.Settings.Models;
using LdtMerge.Settings.Stores;

namespace LdtMerge.Settings.Services;

internal class SettingsService(SettingsStore settingsStore)
{
    private readonly SettingsStore settingsStore = settingsStore;

    internal void LoadSettings(string appSettingsPath)
    {
        string json = File.ReadAllText(appSettingsPath);
        // Deserialize returns null for a JSON literal null, which is turned into an exception
        // here.
        AppSettingsModel appSettings = JsonSerializer.Deserialize<AppSettingsModel>(json, GetJsonSerializerOptions())
            ?? throw new ArgumentNullException("appSettings", "AppSettings.json nicht lesbar!");

        // Replaces the store's default instances, so every service holding the store sees the
        // loaded values.
        settingsStore.InfoBoxSettings = appSettings.InfoBoxSettings;
        settingsStore.LdtSettings = appSettings.LdtSettings;

        if (string.IsNullOrEmpty(settingsStore.InfoBoxSettings.InfoboxClientPath))
        {
            // BaseDirectory ends with a separator, so GetParent returns the application folder
            // itself and Parent goes one level up. For "C:\apps\LdtMerge\bin\" this gives
            // "C:\apps\LdtMerge".
            DirectoryInfo parentDirectoryInfo = (Directory.GetParent(AppContext.BaseDirectory) ?? throw new ArgumentNullException("parentDirectoryInfo", "Verzeichnis von LdtMerge nicht ermittelbar!")).Parent
                ?? throw new ArgumentNullException("parentDirectoryInfo", "Übergeordnetes Verzeichnis von LdtMerge nicht ermittelbar!");
            string parentDirectory = parentDirectoryInfo.FullName;

            settingsStore.InfoBoxSettings.InfoboxClientPath = parentDirectory;

            string infoboxClientPath = Path.Join(settingsStore.InfoBoxSettings.InfoboxClientPath, settingsStore.InfoBoxSettings.InfoboxClientAppName);

            // The existence check runs only when the path was defaulted; a configured path is not
            // checked here.
            if (!File.Exists(infoboxClientPath))
            {
                throw new ArgumentNullException("InfoboxClientPath", "InfoboxWebClient nicht unter " + infoboxClientPath + " gefunden!");
            }
        }
    }

    private static JsonSerializerOptions GetJsonSerializerOptions()
    {
        return new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            WriteIndented = true,
            Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() },
        };
    }
}
