/*
 * LDT settings read from appsettings.json and shared through the settings store.
 */
using LdtMerge.Ldt.Helpers;

namespace LdtMerge.Settings.Models;

public class LdtSettingsModel
{
    private string fileExtension = string.Empty;
    public string Ldt3Header { get; set; } = string.Empty;
    public string FileName { get; set; } = string.Empty;
    public string LdtPath { get; set; } = string.Empty;
    /// <summary>
    /// The getter returns a search pattern, not the stored value: "ldt" is read back as "*.ldt".
    /// </summary>
    public string FileExtension
    {
        get => FileHelper.FileExtensionToSearchPattern(fileExtension);
        set => fileExtension = value;
    }

    public int Version { get; internal set; }
}
