/*
 * Merges version 3 LDT files into one target file. The output holds a single header block, the
 * body block cut from each file, a closing record, then a hash line over everything before it and
 * a final record. The target name and encoding are chosen as for version 2, and after the write
 * the source files other than the target are deleted.
 */
using System.IO;
using System.Text.RegularExpressions;
using LdtMerge.Ldt.Helpers;
using LdtMerge.Models;
using LdtMerge.Settings.Stores;

namespace LdtMerge.Ldt.Services;

internal class Ldt3Service(SettingsStore settingsStore)
{
    private readonly SettingsStore settingsStore = settingsStore;

    public async Task MergeFilesAsync(IProgress<ProgressModel> progress)
    {
        progress.Report(new ProgressModel
        {
            Text = "Lese LDT Dateien...",
            Type = LdtMerge.Models.LogType.Info
        });
        var files = Directory.GetFiles(settingsStore.LdtSettings.LdtPath, settingsStore.LdtSettings.FileExtension, SearchOption.TopDirectoryOnly);

        // && binds before ||, so a single file is still processed when FileName is configured,
        // rewriting it into that target, while no files always stops here.
        if (files.Length == 0 || 1 >= files.Length && string.IsNullOrEmpty(settingsStore.LdtSettings.FileName))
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

        var latestFile = FileHelper.GetNameOfLatestFile(settingsStore.LdtSettings.LdtPath, settingsStore.LdtSettings.FileExtension);
        if (string.IsNullOrEmpty(settingsStore.LdtSettings.FileName))
        {
            settingsStore.LdtSettings.FileName = latestFile;
        }

        var encoding = FileHelper.GetLdtCodePage(latestFile);
        // The hash is taken over the lines exactly as they will be written, with the same encoding
        // and line breaks, before the hash and final lines are added. The temp file is deleted
        // straight after.
        string tempFile = FileHelper.CreateTempFile();

        var hash = await FileHelper.GetHashFromFileAsync(tempFile, encoding, ldtContents);
        File.Delete(tempFile);

        // Appended after hashing, so the hash line and the fixed record that follows are not part
        // of the hashed content.
        ldtContents.Add(GetHashString(hash));
        ldtContents.Add("01380018221");

        progress.Report(new ProgressModel
        {
            Text = "Zieldatei " + settingsStore.LdtSettings.FileName + " wird geschrieben...",
            Type = LdtMerge.Models.LogType.Info
        });
        await File.WriteAllLinesAsync(Path.Join(settingsStore.LdtSettings.LdtPath, settingsStore.LdtSettings.FileName), ldtContents, encoding);

        progress.Report(new ProgressModel
        {
            Text = "Lösche Einzeldateien...",
            Type = LdtMerge.Models.LogType.Info
        });
        // Follows the write, so a failed write leaves the single files in place.
        FileHelper.DeleteFiles(files.Where(x => !string.Equals(Path.GetFileName(x), settingsStore.LdtSettings.FileName, StringComparison.OrdinalIgnoreCase)).Select(x => new FileInfo(x)));
    }

    /// <summary>
    /// Builds the merged line list: one header before the first body, one body per file, then the
    /// closing record.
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

            if (output.Count == 0)
            {
                // A configured Ldt3Header is used when it is valid base64, decoded as UTF-8.
                // Otherwise the header is cut from the first file.
                string header = settingsStore.LdtSettings.Ldt3Header.IsBase64()
                    ? settingsStore.LdtSettings.Ldt3Header.Base64ToString()
                    : GetLdtHeader(input);
                output.Add(header);
            }

            output.Add(ParseLdtContent(input));
        }

        // The closing record goes after all bodies and before the hash line added by the caller.
        output.Add("01380008221");

        return output;
    }

    /// <summary>
    /// The greedy pattern runs from the first start marker to the last end marker and includes
    /// both. Without a match the result is an empty string.
    /// </summary>
    private static string GetLdtHeader(string input)
    {
        var regex = new Regex(@"01380008220([\S\s]*)01380018220");
        var tmpInput = regex.Match(input).Value;

        return tmpInput;
    }

    /// <summary>
    /// The body is cut the same way, so a file with several body blocks contributes everything from
    /// the first start to the last end marker. A file with no match adds an empty line.
    /// </summary>
    private static string ParseLdtContent(string input)
    {
        var regex = new Regex(@"01380008205([\S\s]*)01380018205");
        var tmpInput = regex.Match(input).Value;

        return tmpInput;
    }

    /// <summary>
    /// BitConverter gives "AB-01", which becomes "ab01", so bytes {0xAB, 0x01} give "0499300ab01".
    /// A SHA-1 hash adds 40 hex characters after the fixed prefix.
    /// </summary>
    private static string GetHashString(byte[] hash)
    {
        var hex = BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();

        return string.Format("{0}{1}", "0499300", hex);
    }
}
