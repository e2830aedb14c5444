/*
 * Merge jobs: LDT 2 files joined into one file, LDT 3 files into one file with one header, the
 * data blocks, the closing line and the SHA-1 hash line.
 */
using LdtMerge.Ldt.Services;
using LdtMerge.Models;
using LdtMerge.Settings.Stores;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace LdtMerge.Tests
{
    public class LdtMergeTests : IDisposable
    {
        /// <summary>
        /// This header opens every file built by Ldt3File. It is also the header expected in the
        /// merged LDT 3 output when the Ldt3Header setting is empty.
        /// </summary>
        private const string Header = "01380008220\r\nPraxis\r\n01380018220";
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;
        /// <summary>
        /// The services under test read this store. The constructor points it at the temporary
        /// folder and the extension "ldt" before each test.
        /// </summary>
        private readonly SettingsStore store = new();

        public LdtMergeTests()
        {
            store.LdtSettings.LdtPath = folder;
            store.LdtSettings.FileExtension = "ldt";
        }

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// The minutesAgo value sets the file's age. In these tests the file written with the
        /// smaller value is the newer one.
        /// </summary>
        private void WriteFile(string name, string content, int minutesAgo)
        {
            var path = Path.Join(folder, name);
            File.WriteAllText(path, content);
            File.SetLastWriteTime(path, DateTime.Now.AddMinutes(-minutesAgo));
        }

        private string[] FileNames() => Directory.GetFiles(folder).Select(Path.GetFileName).Order().ToArray()!;

        /// <summary>
        /// Each built file is the shared header followed by one data block, with the data framed by
        /// an opening line and a closing line.
        /// </summary>
        private static string Ldt3File(string data) => $"{Header}\r\n01380008205\r\n{data}\r\n01380018205\r\n";

        [Theory]
        [InlineData("", "b.ldt")]
        [InlineData("Ziel.ldt", "Ziel.ldt")]
        public async Task Ldt2_JoinsFilesIntoTarget(string fileName, string target)
        {
            store.LdtSettings.FileName = fileName;
            WriteFile("a.ldt", "A1\r\nA2\r\n", 10);
            WriteFile("b.ldt", "B1\r\n", 5);

            await new Ldt2Service(store).MergeFilesAsync(new Progress<ProgressModel>());

            Assert.Equal(new[] { target }, FileNames());
            var lines = File.ReadAllLines(Path.Join(folder, target));
            // The lines are sorted before the comparison, so the test does not fix the order in
            // which the sources are joined.
            Assert.Equal(new[] { "A1", "A2", "B1" }, lines.Order());
        }

        /// <summary>
        /// With only one file, LDT 2 neither merges nor renames anything, even though a target name
        /// is configured.
        /// </summary>
        [Fact]
        public async Task Ldt2_SingleFile_IsLeftAsItIs()
        {
            store.LdtSettings.FileName = "Ziel.ldt";
            WriteFile("a.ldt", "A1\r\n", 5);

            await new Ldt2Service(store).MergeFilesAsync(new Progress<ProgressModel>());

            Assert.Equal(new[] { "a.ldt" }, FileNames());
            Assert.Equal("A1\r\n", File.ReadAllText(Path.Join(folder, "a.ldt")));
        }

        [Theory]
        [InlineData("")]
        [InlineData("MDEzODAwMDgyMjANCktvcGYNCjAxMzgwMDE4MjIw")]
        public async Task Ldt3_MergesBlocksUnderOneHeaderWithHash(string ldt3Header)
        {
            store.LdtSettings.Ldt3Header = ldt3Header;
            // When Ldt3Header is set, the expected header is that Base64 value decoded as UTF-8
            // text; otherwise it is Header.
            var header = ldt3Header == "" ? Header : Encoding.UTF8.GetString(Convert.FromBase64String(ldt3Header));
            WriteFile("a.ldt", Ldt3File("A"), 10);
            WriteFile("b.ldt", Ldt3File("B"), 5);

            await new Ldt3Service(store).MergeFilesAsync(new Progress<ProgressModel>());

            // FileName keeps the store's default here, and the merged file lands in b.ldt, the
            // newer source, while a.ldt is removed.
            Assert.Equal(new[] { "b.ldt" }, FileNames());
            var text = File.ReadAllText(Path.Join(folder, "b.ldt"));
            var hashAt = text.IndexOf("0499300");
            // The hash covers the UTF-8 bytes of all text before the line that starts with
            // "0499300". It is written in lowercase hex right after that prefix.
            var hashed = SHA1.HashData(Encoding.UTF8.GetBytes(text[..hashAt]));
            var blockA = "01380008205\r\nA\r\n01380018205";
            var blockB = "01380008205\r\nB\r\n01380018205";
            var nl = Environment.NewLine;
            // Either order of the two data blocks is accepted. The expected lines are joined with
            // Environment.NewLine, not with the "\r\n" of the source files.
            var blocks = text.IndexOf(blockA) < text.IndexOf(blockB) ? $"{blockA}{nl}{blockB}" : $"{blockB}{nl}{blockA}";
            // The full text must contain the single header, both blocks, a closing block of three
            // lines carrying the hash, and a trailing newline.
            Assert.Equal($"{header}{nl}{blocks}{nl}01380008221{nl}0499300{Convert.ToHexStringLower(hashed)}{nl}01380018221{nl}", text);
        }

        [Theory]
        [InlineData("a.ldt", "Ziel.ldt", "Ziel.ldt")]
        [InlineData("a.ldt", "", "a.ldt")]
        [InlineData("a.txt", "Ziel.ldt", "a.txt")]
        public async Task Ldt3_OneOrNoFile_IsOnlyRenamed(string file, string fileName, string result)
        {
            store.LdtSettings.FileName = fileName;
            WriteFile(file, "X", 5);

            await new Ldt3Service(store).MergeFilesAsync(new Progress<ProgressModel>());

            Assert.Equal(new[] { result }, FileNames());
            Assert.Equal("X", File.ReadAllText(Path.Join(folder, result)));
        }

        /// <summary>
        /// Version 2 selects Ldt2Service; any other value selects Ldt3Service.
        /// </summary>
        private Task Merge(int version, IProgress<ProgressModel> progress) =>
            version == 2 ? new Ldt2Service(store).MergeFilesAsync(progress) : new Ldt3Service(store).MergeFilesAsync(progress);

        /// <summary>
        /// This progress sink writes a new file into the folder on the first report whose text
        /// starts with "1/". It does so synchronously, in the middle of the merge.
        /// </summary>
        private sealed class FileArrivesWhileReading(string path) : IProgress<ProgressModel>
        {
            public void Report(ProgressModel value)
            {
                if (value.Text.StartsWith("1/")) File.WriteAllText(path, "C");
            }
        }

        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public async Task Merge_KeepsFileArrivingDuringMerge(int version)
        {
            store.LdtSettings.FileName = "ziel.ldt";
            WriteFile("a.ldt", Ldt3File("A"), 10);
            WriteFile("b.ldt", Ldt3File("B"), 5);

            await Merge(version, new FileArrivesWhileReading(Path.Join(folder, "c.ldt")));

            // The file that arrives during the merge must survive the deletion of the merged
            // sources, and the only other file left is the target.
            Assert.Equal(new[] { "c.ldt", "ziel.ldt" }, FileNames());
            Assert.Equal("C", File.ReadAllText(Path.Join(folder, "c.ldt")));
        }

        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public async Task Merge_TargetNotWritable_KeepsSingleFiles(int version)
        {
            store.LdtSettings.FileName = "Ziel.ldt";
            // A folder with the target's name makes writing the target fail. The merge must throw
            // UnauthorizedAccessException and keep both source files.
            Directory.CreateDirectory(Path.Join(folder, "Ziel.ldt"));
            WriteFile("a.ldt", Ldt3File("A"), 10);
            WriteFile("b.ldt", Ldt3File("B"), 5);

            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => Merge(version, new Progress<ProgressModel>()));

            Assert.Equal(new[] { "a.ldt", "b.ldt" }, FileNames());
        }
    }
}
