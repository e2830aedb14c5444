/*
 * Static helpers for the LDT services: picking a text encoding from an LDT file name, finding and
 * deleting files in the LDT folder, hashing lines exactly as they would be written, and converting
 * base64 strings and configured extensions into search patterns.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace LdtMerge.Ldt.Helpers;

public static class FileHelper
{
    /// <summary>
    /// Files whose extension is not ".ldt" (compared in upper case) get Encoding.Default. Otherwise
    /// the first letter of the name decides: "z01.ldt" becomes "Z", giving code page 28605. Unknown
    /// letters also fall back to Encoding.Default.
    /// </summary>
    public static Encoding GetLdtCodePage(string filename)
    {
        // Most common codepages are in a different assembly
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        if (!string.IsNullOrEmpty(filename) && Path.GetExtension(filename).ToUpper() != ".LDT")
        {
            return Encoding.Default;
        }

        return Path.GetFileName(filename)[..1].ToUpper() switch
        {
            "X" => Encoding.GetEncoding("IBM437"),
            "S" => Encoding.GetEncoding("x-IA5-German"),
            "A" => Encoding.GetEncoding(1252),
            "Z" => Encoding.GetEncoding(28605),
            _ => Encoding.Default,
        };
    }

    /// <summary>
    /// Creates an empty file in the temp folder and marks it Temporary. The caller owns the file
    /// and must delete it.
    /// </summary>
    internal static string CreateTempFile()
    {
        var tempFile = Path.GetTempFileName();
        FileInfo fileInfo = new(tempFile)
        {
            Attributes = FileAttributes.Temporary
        };

        return fileInfo.FullName;
    }

    /// <summary>
    /// The lines are written with the given encoding and with line breaks, then read back as bytes.
    /// The SHA-1 hash therefore covers the exact bytes a later File.WriteAllLinesAsync with the
    /// same lines and encoding produces.
    /// </summary>
    internal static async Task<byte[]> GetHashFromFileAsync(string tempFile, Encoding encoding, List<string> ldtContents)
    {
        await File.WriteAllLinesAsync(tempFile, ldtContents, encoding);
        var fileWithoutBOM = await File.ReadAllBytesAsync(tempFile);
        var hash = GetShaHash(fileWithoutBOM, 160);

        return hash;
    }

    private static byte[] GetShaHash(byte[] fileBytes, int hashSize)
    {
        using HashAlgorithm algorithm = GetAlgorithm(hashSize);
        byte[] hashedBytes = algorithm.ComputeHash(fileBytes);
        return hashedBytes;
    }

    /// <summary>
    /// Sizes other than 160, 256, 384 or 512 fall back to SHA-256.
    /// </summary>
    private static HashAlgorithm GetAlgorithm(int hashSize) => hashSize switch
    {
        160 => SHA1.Create(),
        256 => SHA256.Create(),
        384 => SHA384.Create(),
        512 => SHA512.Create(),
        _ => SHA256.Create()
    };

    /// <summary>
    /// Returns the name only, without the folder, of the matching file with the newest
    /// LastWriteTime. First throws when no file matches.
    /// </summary>
    internal static string GetNameOfLatestFile(string filePath, string fileExtension)
    {
        var fileInfos = Directory.GetFiles(filePath, fileExtension)
            .OrderByDescending(x => new FileInfo(x).LastWriteTime)
            .First();

        return Path.GetFileName(fileInfos);
    }

    internal static void DeleteFiles(string filePath, string fileExtension)
        => DeleteFiles(filePath, fileExtension, DateTime.Now);

    /// <summary>
    /// The named file is deleted first regardless of its age. After that, each top-level match
    /// whose LastWriteTime is before givenDateTime is deleted.
    /// </summary>
    internal static void DeleteFiles(string filePath, string fileExtension, DateTime givenDateTime, string? fileName = null)
    {
        if (!string.IsNullOrEmpty(fileName))
            File.Delete(Path.Join(filePath, fileName));

        Directory.GetFiles(filePath, fileExtension, SearchOption.TopDirectoryOnly)
            .Select(x => new FileInfo(x))
            .Where(x => x.LastWriteTime < givenDateTime)
            .ToList()
            .ForEach(x => x.Delete());
    }

    internal static async Task<string> GetContentFromFileAsync(string filePath)
    {
        var encoding = GetLdtCodePage(Path.GetFileName(filePath));
        var content = await File.ReadAllTextAsync(filePath, encoding);

        return content;
    }

    /// <summary>
    /// The buffer is as long as the input, which is always enough for the decoded bytes. The length
    /// check makes an empty string count as not base64.
    /// </summary>
    public static bool IsBase64(this string inputString)
    {
        Span<byte> buffer = new(new byte[inputString.Length]);

        return Convert.TryFromBase64String(inputString, buffer, out _) && inputString.Length > 0;
    }

    public static string Base64ToString(this string sourceString)
    {
        return Base64ToString(sourceString, Encoding.UTF8);
    }

    /// <summary>
    /// Decodes the base64 text to bytes, then turns those bytes into a string with the given
    /// encoding.
    /// </summary>
    public static string Base64ToString(this string sourceString, Encoding encoding)
    {
        var bytes = Convert.FromBase64String(sourceString);
        return encoding.GetString(bytes);
    }

    /// <summary>
    /// Keeps the first run of word characters and prefixes it with "*.": both ".ldt" and "*.LDT"
    /// give "*.ldt" or "*.LDT". An input without word characters gives "*.".
    /// </summary>
    public static string FileExtensionToSearchPattern(string input)
    {
        var regex = new Regex(@"\w+").Match(input);
        var output = string.Format("*.{0}", regex?.Value);

        return output;
    }
}
