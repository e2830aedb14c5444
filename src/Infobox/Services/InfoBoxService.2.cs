/*
 * Reads the infobox client configuration file into the XML model and copies two MIPS parameters
 * into the shared SettingsStore. The SavePfad entry's Wert becomes LdtPath, and the
 * ArchivTimestamp entry's Wert picks the LDT version.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LdtMerge.Infobox.Models;
using LdtMerge.Settings.Stores;

namespace LdtMerge.Infobox.Services;

public class InfoBoxService
{
    private readonly SettingsStore settingsStore;

    public InfoBoxService(SettingsStore settingsStore)
    {
        this.settingsStore = settingsStore;
    }

    public void LoadInfoboxSettings(string infoboxConfigFilePath)
    {
        var serializer = new XmlSerializer(typeof(InfoBoxWebClientConfigurationModel));

        using var reader = new StreamReader(infoboxConfigFilePath);
        var config = (InfoBoxWebClientConfigurationModel)serializer.Deserialize(reader);

        if (config == null)
        {
            throw new System.ArgumentNullException(nameof(config), "Infobox Konfiguration nicht gefunden!");
        }

        // string.Equals here is ordinal and case-sensitive, and if a name repeats, the first entry
        // wins.
        var savePfad = config.MIPSConfiguration.MIPSParameterList.FirstOrDefault(x => string.Equals(x.Name, "SavePfad")) ?? throw new System.ArgumentNullException("SavePfad", "Kein SavePfad Setting in InfoboxClient Konfiguration gefunden!");
        // LdtPath is set before ArchivTimestamp is looked up, so a missing or unparsable
        // ArchivTimestamp still leaves the new path in the store.
        settingsStore.LdtSettings.LdtPath = savePfad.Wert;

        var archivTimestamp = config.MIPSConfiguration.MIPSParameterList.FirstOrDefault(x => string.Equals(x.Name, "ArchivTimestamp")) ?? throw new System.ArgumentNullException("ArchivTimestamp", "Kein ArchivTimestamp Setting in InfoboxClient Konfiguration gefunden!");
        // bool.Parse ignores letter case: Wert "True" gives 2, "false" gives 3, and any other text
        // throws FormatException.
        settingsStore.LdtSettings.Version = bool.Parse(archivTimestamp.Wert) ? 2 : 3;
    }
}
