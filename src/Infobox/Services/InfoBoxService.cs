/*
 * Deserializes the client's XML .config into InfoBoxWebClientConfigurationModel and copies two
 * MIPS parameters into the shared SettingsStore: SavePfad becomes LdtSettings.LdtPath, and
 * ArchivTimestamp sets LdtSettings.Version. InfoBoxSettings must already hold the client path and
 * app name before LoadInfoboxSettings runs.
 */
using LdtMerge.Exceptions;
using LdtMerge.Infobox.Models;
using LdtMerge.Infobox.Models.MIPSConfiguration;
using LdtMerge.Settings.Stores;
using System.IO;
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Services
{
    public class InfoBoxService
    {
        private readonly SettingsStore settingsStore;

        public InfoBoxService(SettingsStore settingsStore)
        {
            this.settingsStore = settingsStore;
        }
        public void LoadInfoboxSettings()
        {
            // Folder plus app name plus ".config", e.g. "Dir" and "App" give "Dir\App.config";
            // StreamReader throws if that file is missing.
            var clientConfigfilePath = Path.Join(settingsStore.InfoBoxSettings.InfoboxClientPath, settingsStore.InfoBoxSettings.InfoboxClientAppName + ".config");
            var serializer = new XmlSerializer(typeof(InfoBoxWebClientConfigurationModel));

            using var reader = new StreamReader(clientConfigfilePath);

            var configuration = serializer.Deserialize(reader) as InfoBoxWebClientConfigurationModel;
            if (configuration is null)
            {
                throw new InfoBoxSettingsException("Infobox Konfiguration nicht gefunden!");
            }

            // Names are matched exactly and case-sensitively, and the first of any duplicates
            // wins.
            var saveParameter = configuration.MIPSConfiguration.MIPSParameterList
                .FirstOrDefault(x => string.Equals(x.Name, "SavePfad"))
                ?? throw new InfoBoxSettingsException("Kein SavePfad Setting in InfoboxClient Konfiguration gefunden!");
            settingsStore.LdtSettings.LdtPath = saveParameter.Wert;

            var archiveParameter = configuration.MIPSConfiguration.MIPSParameterList
                .FirstOrDefault(x => string.Equals(x.Name, "ArchivTimestamp"))
                ?? throw new InfoBoxSettingsException("Kein ArchivTimestamp Setting in InfoboxClient Konfiguration gefunden!");
            // bool.Parse accepts "true" or "false" in any case and throws FormatException
            // otherwise; "True" gives version 2, "false" gives 3.
            settingsStore.LdtSettings.Version = bool.Parse(archiveParameter.Wert) ? 2 : 3;
        }
    }
}
