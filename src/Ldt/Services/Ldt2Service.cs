/*
 * Merges lab files of the older format by concatenation. Each file in the configured folder that
 * matches the search pattern is read with trailing line breaks trimmed, and all are written as
 * lines of one target file. The target takes its name from FileName or, when that is empty, from
 * the newest file, whose encoding is also used for writing. Only after the target is written are
 * the merged single files deleted, except the one the target replaced.
 */
using LdtMerge.Ldt.Helpers;
using LdtMerge.Models;
using LdtMerge.Settings.Stores;
using System.IO;

namespace LdtMerge.Ldt.Services
{
    internal class Ldt2Service
    {
        private readonly SettingsStore settingsStore;

        public Ldt2Service(SettingsStore settingsStore)
        {
            this.settingsStore = settingsStore;
        }

        public async Task MergeFilesAsync(IProgress<ProgressModel> progress)
        {
            progress.Report(new ProgressModel { Text = "Lese LDT Dateien...", Type = LogType.Info });

            // Only the top folder is searched, and the files keep the order Directory.GetFiles
            // returns, which is not sorted here.
            var files = Directory.GetFiles(settingsStore.LdtSettings.LdtPath, settingsStore.LdtSettings.FileExtension, SearchOption.TopDirectoryOnly);

            // Gebe Meldung, wenn weniger als 2 Dateien vorhanden: OK GUI Meldung und Programmende
            if (files.Length <= 1)
            {
                // Reached with zero or one file, so a lone file is left as it is.
                progress.Report(new ProgressModel { Text = "Keine LDTs zum Zusammenführen gefunden!", Type = LogType.Info });
                await Task.Delay(1500);
                return;
            }

            var ldtContents = await LoadLdtContentsToStringListAsync(progress, files, settingsStore);
            var latestFile = FileHelper.GetNameOfLatestFile(settingsStore.LdtSettings.LdtPath, settingsStore.LdtSettings.FileExtension);

            if (string.IsNullOrEmpty(settingsStore.LdtSettings.FileName))
            {
                settingsStore.LdtSettings.FileName = latestFile;
            }

            var encoding = FileHelper.GetLdtCodePage(latestFile);

            // Zieldatei schreiben
            progress.Report(new ProgressModel { Text = "Zieldatei " + settingsStore.LdtSettings.FileName + " wird geschrieben...", Type = LogType.Info });
            await File.WriteAllLinesAsync(Path.Join(settingsStore.LdtSettings.LdtPath, settingsStore.LdtSettings.FileName), ldtContents, encoding);

            // Einzeldateien löschen
            progress.Report(new ProgressModel { Text = "Lösche Einzeldateien...", Type = LogType.Info });
            // Deletes only the merged files, not one arriving since; a merged file named like the
            // target now holds the target and stays.
            FileHelper.DeleteFiles(files.Where(x => !string.Equals(Path.GetFileName(x), settingsStore.LdtSettings.FileName, StringComparison.OrdinalIgnoreCase)).Select(x => new FileInfo(x)));
        }

        private static async Task<List<string>> LoadLdtContentsToStringListAsync(IProgress<ProgressModel> progress, string[] files, SettingsStore settingsStore)
        {
            var output = new List<string>();
            for (int i = 0; i < files.Length; i++)
            {
                // Aktualisiere Statusmeldung
                progress.Report(new ProgressModel { Text = $"{i + 1}/{files.Length} Dateien zusammengeführt..." });

                // E.g. "A\r\n" becomes "A"; WriteAllLinesAsync adds one line break after each
                // entry, so files A and B are written as A, break, B, break.
                output.Add((await FileHelper.GetContentFromFileAsync(files[i])).TrimEnd('\r', '\n'));
            }
            return output;
        }
    }
}
