/*
 * Merges lab files of the newer format into one file that carries a hash line. Zero files end with
 * a message, and a single file is at most renamed. Two or more files become one header block, then
 * each file's data block cut out by regex, then a closing line. The hash of these lines is
 * appended with a prefix and a final fixed line. The list is then written to FileName, or under the
 * newest file's name, in that file's encoding, and only the merged single files are deleted.
 */
using LdtMerge.Ldt.Helpers;
using LdtMerge.Models;
using LdtMerge.Settings.Stores;
using System.IO;

namespace LdtMerge.Ldt.Services
{
    internal class Ldt3Service
    {
        private readonly SettingsStore settingsStore;
        public Ldt3Service(SettingsStore settingsStore)
        {
            this.settingsStore = settingsStore;
        }

        /// <summary>
        /// Führt die LDT Dateien zusammen und schreibt sie in eine Datei.
        /// </summary>
        public async Task MergeFilesAsync(IProgress<ProgressModel> progress)
        {
            progress.Report(new ProgressModel { Text = "Lese LDT Dateien...", Type = LogType.Info });

            var files = Directory.GetFiles(settingsStore.LdtSettings.LdtPath, settingsStore.LdtSettings.FileExtension, SearchOption.TopDirectoryOnly);

            // Melde, wenn weniger als 1 Datei vorhanden: OK GUI Meldung und Programmende
            if (files.Length < 1)
            {
                progress.Report(new ProgressModel { Text = "Keine LDTs zum Zusammenführen gefunden!", Type = LogType.Info});
                await Task.Delay(1500);
                return;
            }

            // Benenne Datei wenn einzelne Datei und Dateiname gesetzt
            if (files.Length == 1 && string.IsNullOrEmpty(settingsStore.LdtSettings.FileName) is false)
            {
                // No header, block extraction or hash line is added in this case; the file's
                // content stays as it is.
                progress.Report(new ProgressModel { Text = "Benenne LDT in " + settingsStore.LdtSettings.FileName, Type = LogType.Info});
                await Task.Delay(500);
                FileHelper.RenameFile(files[0], settingsStore.LdtSettings.FileName);            
                return;
            }

            if (files.Length == 1)
            {
                progress.Report(new ProgressModel { Text = "Keine Zusammenführung nötig", Type = LogType.Info});
                await Task.Delay(500);
                return;
            }

            var ldtContents = await LoadLdtContentsToStringListAsync(progress, files, settingsStore);
            var latestFile = FileHelper.GetNameOfLatestFile(settingsStore.LdtSettings.LdtPath, settingsStore.LdtSettings.FileExtension);

            if (string.IsNullOrEmpty(settingsStore.LdtSettings.FileName))
            {
                settingsStore.LdtSettings.FileName = latestFile;
            }

            var encoding = FileHelper.GetLdtCodePage(latestFile);
            // The hash covers only the lines collected so far (header, data blocks and closing
            // line), not the two lines added below. FileHelper derives it using a fresh temp file
            // and the chosen encoding, and the temp file is deleted right after.
            var tempFile = FileHelper.CreateTempFile();
            var hash = await FileHelper.GetHashFromFileAsync(tempFile, encoding, ldtContents);

            File.Delete(tempFile);

            // Hash in Datei ergänzen
            ldtContents.Add(GetHashString(hash));
            ldtContents.Add("01380018221");

            // Zieldatei schreiben
            progress.Report(new ProgressModel { Text = "Zieldatei " + settingsStore.LdtSettings.FileName + " wird geschrieben...", Type = LogType.Info });
            await File.WriteAllLinesAsync(Path.Join(settingsStore.LdtSettings.LdtPath, settingsStore.LdtSettings.FileName), ldtContents, encoding);

            // Einzeldateien löschen
            progress.Report(new ProgressModel { Text = "Lösche Einzeldateien...", Type = LogType.Info });
            FileHelper.DeleteFiles(files.Where(x => !string.Equals(Path.GetFileName(x), settingsStore.LdtSettings.FileName, StringComparison.OrdinalIgnoreCase)).Select(x => new FileInfo(x)));
        }

        /// <summary>
        /// Builds the list in order: the header once before the first file's block, then one block
        /// per file in Directory.GetFiles order, then a fixed closing line.
        /// </summary>
        private static async Task<List<string>> LoadLdtContentsToStringListAsync(IProgress<ProgressModel> progress, string[] files, SettingsStore settingsStore)
        {
            var output = new List<string>();
            for (int i = 0; i < files.Length; i++)
            {
                // Aktualisiere Statusmeldung
                progress.Report(new ProgressModel { Text = $"{i + 1}/{files.Length} Dateien zusammengeführt..." });

                var content = await FileHelper.GetContentFromFileAsync(files[i]);

                if (output.Count == 0)
                {
                    // A Base64 Ldt3Header from the settings is decoded and used as the header;
                    // otherwise the header block is cut from the first file's content.
                    var header = FileHelper.IsBase64(settingsStore.LdtSettings.Ldt3Header)
                                  ? FileHelper.Base64ToString(settingsStore.LdtSettings.Ldt3Header)
                                  : GetLdtHeader(content);

                    output.Add(header);
                }

                output.Add(ParseLdtContent(content));
            }

            // Ende Datenblock Untersuchung
            output.Add("01380008221");

            return output;
        }

        /// <summary>
        /// Anfang Datenblock Infoblock
        /// </summary>
        private static string GetLdtHeader(string input)
        {
            // [\S\s]* also matches line breaks and is greedy, so the result runs from the first
            // start literal to the last end literal, both included; no match gives an empty
            // string, which is added as an empty line.
            var pattern = "01380008220([\\S\\s]*)01380018220";
            return System.Text.RegularExpressions.Regex.Match(input, pattern, System.Text.RegularExpressions.RegexOptions.Compiled).Value;
        }

        /// <summary>
        /// Anfang Datenblock Untersuchung
        /// </summary>
        private static string ParseLdtContent(string input)
        {
            // Same matching as GetLdtHeader with the data-block literals, e.g. "x START a END b
            // END y" gives "START a END b END".
            var pattern = "01380008205([\\S\\s]*)01380018205";
            return System.Text.RegularExpressions.Regex.Match(input, pattern, System.Text.RegularExpressions.RegexOptions.Compiled).Value;
        }

        private static string GetHashString(byte[] hash)
        {
            // Bytes AB 01 become "AB-01", then "ab01", and the returned line is the fixed prefix
            // followed by "ab01".
            var hashString = BitConverter.ToString(hash)
                .Replace("-", string.Empty)
                .ToLower();

            return string.Format("{0}{1}", "0499300", hashString);
        }
    }
}
