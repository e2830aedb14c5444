/*
 * Helper jobs: finding and deleting leftover files, and the code page chosen by file name.
 */
using LdtMerge.Ldt.Helpers;
using Xunit;

namespace LdtMerge.Tests
{
    public class FileHelperTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own new temporary folder, and Dispose deletes it with
        /// everything inside, so file tests never see each other's leftovers.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// The file's content is its own name, and its last write time is set afterwards so a test
        /// can place files before or after a chosen cutoff.
        /// </summary>
        private string WriteFile(string name, DateTime lastWriteTime)
        {
            var path = Path.Join(folder, name);
            File.WriteAllText(path, name);
            File.SetLastWriteTime(path, lastWriteTime);
            return path;
        }

        [Fact]
        public void GetFiles_FindsOlderMatchesAndNamedFile_DeleteFilesRemovesThem()
        {
            // Both ".ldt" files and "alt.txt" sit one hour on either side of the cutoff, so the
            // test checks the pattern and the age together; "Ziel.dat" is newer and does not match
            // the pattern.
            var cutoff = DateTime.Now;
            WriteFile("alt.ldt", cutoff.AddHours(-1));
            WriteFile("neu.ldt", cutoff.AddHours(1));
            WriteFile("alt.txt", cutoff.AddHours(-1));
            WriteFile("Ziel.dat", cutoff.AddHours(1));

            // The expected result is the older matching file "alt.ldt" plus the named file
            // "Ziel.dat", which is returned although it is newer and has another extension.
            // "neu.ldt" is too new and "alt.txt" does not match, so both must remain after
            // DeleteFiles.
            var files = FileHelper.GetFiles(folder, "*.ldt", cutoff, "Ziel.dat").ToList();
            FileHelper.DeleteFiles(files);

            Assert.Equal(new[] { "alt.ldt", "Ziel.dat" }, files.Select(x => x.Name).Order());
            Assert.Equal(new[] { "alt.txt", "neu.ldt" }, Directory.GetFiles(folder).Select(Path.GetFileName).Order());
        }

        /// <summary>
        /// The code page depends on the first letter of the name. "s0001.LDT" shows that an
        /// upper-case extension still counts. "B" has no mapping of its own and falls back to
        /// 65001, as does any name without the ldt extension, even one starting with "X".
        /// </summary>
        [Theory]
        [InlineData("X0001.ldt", 437)]
        [InlineData("s0001.LDT", 20106)]
        [InlineData("A0001.ldt", 1252)]
        [InlineData("z0001.ldt", 28605)]
        [InlineData("B0001.ldt", 65001)]
        [InlineData("X0001.txt", 65001)]
        public void GetLdtCodePage_ByFirstLetter(string fileName, int codePage)
        {
            // GetLdtCodePage returns an Encoding, and only its CodePage is compared.
            Assert.Equal(codePage, FileHelper.GetLdtCodePage(fileName).CodePage);
        }
    }
}
