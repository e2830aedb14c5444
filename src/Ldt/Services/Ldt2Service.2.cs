/*
 * Merges version 2 LDT files by joining the text of every matching file in the configured folder
 * into one target file, reporting each step through IProgress. The target is the configured
 * FileName or, if that is empty, the newest file, and that choice is written back into the shared
 * settings store.
 */
using System.IO;
using LdtMerge.Ldt.Helpers;
using LdtMerge.Models;
using LdtMerge.Settings.Stores;

namespace LdtMerge.Ldt.Services;

internal class Ldt2Service(SettingsStore settingsStore)
{
    private readonly SettingsStore settingsStore = settingsStore;

    /// <summary>
    /// Reads all matching files, writes their concatenation under the configured or newest file
    /// name, then deletes the merged ones.
    /// </summary>
    public async Task MergeFilesAsync(IProgress<ProgressModel> progress)
    {
        progress.Report(new ProgressModel
        {
            Text = "Lese LDT Dateien...",
            Type = LdtMerge.Models.LogType.Info
        });
        // The pattern comes from the FileExtension getter, for example "*.ldt", and only the top
        // folder is searched.
        var files = Directory.GetFiles(settingsStore.LdtSettings.LdtPath, settingsStore.LdtSettings.FileExtension, SearchOption.TopDirectoryOnly);

        // At least two files are needed. With zero or one file, the method pauses 1500 ms so the
        // message stays visible, then returns.
        if (1 >= files.Length)
        {
            progress.Report(new ProgressModel
            {
                Text = "Keine LDTs zum Zusammenführen gefunden!",
                Type = LdtMerge.Models.LogType.Info
            });
            await Task.Delay(1500);
            return;
        }

        List<string> ldtContents = await LoadLdtContentsToStringListAsync(progress, files, settingsStore);

        // The newest file is both the default target and the source of the output encoding.
        var latestFile = FileHelper.GetNameOfLatestFile(settingsStore.LdtSettings.LdtPath, settingsStore.LdtSettings.FileExtension);
        if (string.IsNullOrEmpty(settingsStore.LdtSettings.FileName))
        {
            settingsStore.LdtSettings.FileName = latestFile;
        }

        var encoding = FileHelper.GetLdtCodePage(latestFile);

        progress.Report(new ProgressModel
        {
            Text = "Zieldatei " + settingsStore.LdtSettings.FileName + " wird geschrieben...",
            Type = LdtMerge.Models.LogType.Info
        });
        // Each file's text is written as one entry followed by a line break. Trailing breaks were
        // trimmed, so the files are separated by exactly one line break.
        await File.WriteAllLinesAsync(Path.Join(settingsStore.LdtSettings.LdtPath, settingsStore.LdtSettings.FileName), ldtContents, encoding);

        progress.Report(new ProgressModel
        {
            Text = "Lösche Einzeldateien...",
            Type = LdtMerge.Models.LogType.Info
        });
        // Deletes only the merged files, keeping the target and any file arriving since.
        FileHelper.DeleteFiles(files.Where(x => !string.Equals(Path.GetFileName(x), settingsStore.LdtSettings.FileName, StringComparison.OrdinalIgnoreCase)).Select(x => new FileInfo(x)));
    }

    /// <summary>
    /// Reads the files in the order Directory.GetFiles returned them, each with the encoding chosen
    /// from its own name.
    /// </summary>
    private static async Task<List<string>> LoadLdtContentsToStringListAsync(IProgress<ProgressModel> progress, string[] files, SettingsStore settingsStore)
    {
        List<string> output = new();
        for (int i = 0; i < files.Length; i++)
        {
            progress.Report(new ProgressModel
            {
                Text = $"{i + 1}/{files.Length} Dateien zusammengeführt...",
            });

            string input = await FileHelper.GetContentFromFileAsync(files[i]);
            // Trims only trailing CR and LF characters, so "A\r\n\r\n" becomes "A".
            output.Add(input.TrimEnd(['\r', '\n']));
        }

        return output;
    }
}
