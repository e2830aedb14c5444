/*
 * Helpers for the exchange files, kept as static methods with no shared state. Reading a file
 * picks its encoding from the file name (GetLdtCodePage) and then reads all of its text. Hashing
 * writes lines into a temp file made by CreateTempFile and hashes the bytes read back. Cleanup
 * finds files by search pattern and write time, optionally adds one named file, and deletes them;
 * FileExtensionToSearchPattern builds such a pattern. The Base64 extension methods test and decode
 * text.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace LdtMerge.Ldt.Helpers
{
    public static class FileHelper
    {
        public static Encoding GetLdtCodePage(string filename)
        {
            // Needed before GetEncoding below can resolve these code pages, none of which are
            // built into .NET 8.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); //use codepages encoding lib
            // Any extension other than .LDT, in any case, returns Encoding.Default, which is UTF-8
            // on .NET 8.
            if (!string.IsNullOrEmpty(filename) && !Path.GetExtension(filename).ToUpper().Equals(".LDT"))
            {
                return Encoding.Default;
            }

            var itemFileName = Path.GetFileName(filename);
            // The first letter of the file name chooses the encoding, e.g. "z0001.ldt" gives "Z"
            // and so code page 28605; letters not listed fall back to Encoding.Default.
            var firstLetter = itemFileName[..1].ToUpper();
            return firstLetter switch
            {
                "X" => Encoding.GetEncoding("IBM437"),
                "S" => Encoding.GetEncoding("x-IA5-German"),
                "A" => Encoding.GetEncoding(1252),
                "Z" => Encoding.GetEncoding(28605),
                _ => Encoding.Default
            };
        }
        internal static string CreateTempFile()
        {
            // GetTempFileName already creates an empty file on disk, and setting Attributes writes
            // the Temporary flag to that file.
            var tempFileLdt = Path.GetTempFileName();
            var fileInfo = new FileInfo(tempFileLdt) { Attributes = FileAttributes.Temporary };
            return fileInfo.FullName;
        }
        /// <summary>
        /// Overwrites the file with the lines in the given encoding and reads it back, so the hash
        /// covers exactly the encoded bytes, line breaks included; a hash size of 160 bits
        /// selects SHA-1, giving 20 bytes.
        /// </summary>
        internal static async Task<byte[]> GetHashFromFileAsync(string tempFile, Encoding encoding, List<string> ldtContents)
        {
            await File.WriteAllLinesAsync(tempFile, ldtContents, encoding);
            var fileBytes = await File.ReadAllBytesAsync(tempFile);
            return GetShaHash(fileBytes, SHA1.HashSizeInBits);
        }
        private static byte[] GetShaHash(byte[] fileBytes, int hashSize)
        {
            // The using declaration disposes the algorithm once ComputeHash returns.
            using var algorithm = GetAlgorithm(hashSize);

            return algorithm.ComputeHash(fileBytes);
        }
        private static HashAlgorithm GetAlgorithm(int hashSize)
        {
            // Sizes not listed fall back to SHA-256.
            return hashSize switch
            {
                SHA1.HashSizeInBits => SHA1.Create(),
                SHA256.HashSizeInBits => SHA256.Create(),
                SHA384.HashSizeInBits => SHA384.Create(),
                SHA512.HashSizeInBits => SHA512.Create(),
                _ => SHA256.Create(),
            };
        }
        /// <summary>
        /// fileExtension is a search pattern such as "*.ldt"; First throws
        /// InvalidOperationException when nothing matches, and only the name of the newest file is
        /// returned, without its folder.
        /// </summary>
        internal static string GetNameOfLatestFile(string filePath, string fileExtension)
        {
            var latestFile = Directory.GetFiles(filePath, fileExtension)
                .OrderByDescending(x => new FileInfo(x).LastWriteTime)
                .First();
            return Path.GetFileName(latestFile);
        }
        internal static void DeleteFiles(string filePath, string fileExtension)
        {
            // With the current time as cutoff, every match last written before this call is
            // deleted.
            DeleteFiles(filePath, fileExtension, DateTime.Now);
        }
        internal static void DeleteFiles(string filePath, string fileExtension, DateTime givenDateTime, string? fileName = null)
        {
            var filesToDelete = GetFiles(filePath, fileExtension, givenDateTime, fileName);
            DeleteFiles(filesToDelete);
        }
        internal static void DeleteFiles(IEnumerable<FileInfo> files)
        {
            foreach (var fileInfo in files)
            {
                fileInfo.Delete();
            }
        }
        /// <summary>
        /// Only the top folder is searched, and the cutoff is strict, so a file written exactly at
        /// givenDateTime is kept; the named file is joined to filePath and added whatever its write
        /// time.
        /// </summary>
        internal static IEnumerable<FileInfo> GetFiles(string filePath, string fileExtension, DateTime givenDateTime, string? fileName = null)
        {
            var list = Directory.GetFiles(filePath, fileExtension, SearchOption.TopDirectoryOnly)
                .Select(x => new FileInfo(x))
                .Where(x => x.LastWriteTime < givenDateTime)
                .ToList();

            if (!string.IsNullOrEmpty(fileName))
            {
                var file = Path.Join(filePath, fileName);
                AddFixedFile(list, file);
            }

            return list;
        }
        private static void AddFixedFile(List<FileInfo> fileList, string file)
        {
            // A named file that does not exist is skipped without error.
            if (!File.Exists(file)) return;

            var fileInfo = new FileInfo(file);
            if (fileList.Contains(fileInfo)) return;

            fileList.Add(fileInfo);
        }
        internal async static Task<string> GetContentFromFileAsync(string filePath)
        {
            // Only the file name decides the encoding; the folder part is dropped first.
            var encoding = GetLdtCodePage(Path.GetFileName(filePath));
            return await File.ReadAllTextAsync(filePath, encoding);
        }
        public static bool IsBase64(this string inputString)
        {
            // A buffer as long as the input is enough, since Base64 always decodes to fewer bytes
            // than it has characters.
            var buffer = new Span<byte>(new byte[inputString.Length]);
            // An empty string decodes to zero bytes and would pass, so the length check makes it
            // false; "QQ==" gives true, while "abc" gives false because its length is not a
            // multiple of four.
            return Convert.TryFromBase64String(inputString, buffer, out _) && inputString.Length > 0;
        }
        public static string Base64ToString(this string sourceString)
        {
            return Base64ToString(sourceString, Encoding.UTF8);
        }
        public static string Base64ToString(this string sourceString, Encoding encoding)
        {
            // Throws FormatException when the text is not valid Base64.
            var toBytes = Convert.FromBase64String(sourceString);
            return encoding.GetString(toBytes);
        }
        public static string FileExtensionToSearchPattern(string input)
        {
            // Keeps the first run of letters, digits or underscores, so ".ldt" gives "*.ldt" and
            // "*.LDT" gives "*.LDT".
            var trimmedInput = Regex.Match(input, @"\w+").Value;
            return $"*.{trimmedInput}";
        }
        internal static void RenameFile(string currentFile, string newFileName)
        {
            // The file stays in its folder under the new name, and File.Move throws if a file of
            // that name already exists.
            var newFile = Path.Join(Path.GetDirectoryName(currentFile), newFileName);
            File.Move(currentFile, newFile);
        }
    }
}
