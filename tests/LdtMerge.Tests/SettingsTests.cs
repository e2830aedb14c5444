/*
 * Settings jobs: appsettings.json read into the shared store, and the client's .config read into
 * the Ldt settings of the same store, as App joins them.
 */
using LdtMerge.Exceptions;
using LdtMerge.Infobox.Services;
using LdtMerge.Settings.Services;
using LdtMerge.Settings.Stores;
using Xunit;

namespace LdtMerge.Tests
{
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temporary folder, deleted in Dispose.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;
        private readonly SettingsStore store = new();

        public void Dispose() => Directory.Delete(folder, true);

        private void LoadSettings(string appName, string clientPath)
        {
            var path = Path.Join(folder, "appsettings.json");
            // The $$ raw string keeps single braces as literal JSON, and only {{...}} inserts
            // values. Both LdtPath and the client path point at the temporary folder.
            File.WriteAllText(path, $$"""
                {
                  "Logging": { "LogLevel": { "Default": "Information" } },
                  "Ldt": { "AskBeforeRemoval": true, "FileExtension": "ldt", "FileName": "Ziel.ldt", "LdtPath": "{{folder}}" },
                  "Infobox": { "InfoboxClientAppName": "{{appName}}", "InfoboxClientPath": "{{clientPath}}" }
                }
                """);
            new SettingsService(store).LoadSettings(path);
        }

        /// <summary>
        /// The store is pointed at Client.exe in the folder, and Client.exe.config is written there
        /// with the given entries inside MIPSParameterList before the client settings are loaded.
        /// </summary>
        private void LoadClientConfig(string parameters)
        {
            store.InfoBoxSettings.InfoboxClientPath = folder;
            store.InfoBoxSettings.InfoboxClientAppName = "Client.exe";
            File.WriteAllText(Path.Join(folder, "Client.exe.config"),
                $"<configuration><MIPSConfiguration><MIPSParameterList>{parameters}</MIPSParameterList></MIPSConfiguration></configuration>");
            new InfoBoxService(store).LoadInfoboxSettings();
        }

        [Fact]
        public void LoadSettings_FillsSharedStore()
        {
            LoadSettings("Client.exe", folder);

            Assert.True(store.LdtSettings.AskBeforeRemoval);
            // The "ldt" given in the JSON comes back from the store as the pattern "*.ldt".
            Assert.Equal("*.ldt", store.LdtSettings.FileExtension);
            Assert.Equal("Ziel.ldt", store.LdtSettings.FileName);
            Assert.Equal(folder, store.LdtSettings.LdtPath);
            Assert.Equal("Client.exe", store.InfoBoxSettings.InfoboxClientAppName);
            Assert.Equal(folder, store.InfoBoxSettings.InfoboxClientPath);
        }

        [Theory]
        [InlineData("", "C:\\\\Client")]
        [InlineData("Fehlt.exe", "")]
        public void LoadSettings_WithoutClient_Throws(string appName, string clientPath)
        {
            Assert.Throws<SettingsException>(() => LoadSettings(appName, clientPath));
        }

        [Fact]
        public void LoadInfoboxSettings_ReadsExampleClientConfig()
        {
            // The client path is the test's base directory, so InfoboxWebClient.exe.config is read
            // from there.
            LoadSettings("InfoboxWebClient.exe", AppContext.BaseDirectory);

            new InfoBoxService(store).LoadInfoboxSettings();

            // The SavePfad value of that config becomes LdtPath, and the version read from it is
            // 2.
            Assert.Equal("C:\\LDT", store.LdtSettings.LdtPath);
            Assert.Equal(2, store.LdtSettings.Version);
        }

        [Fact]
        public void LoadInfoboxSettings_ArchivTimestampFalse_GivesVersion3()
        {
            // An ArchivTimestamp of "false" gives version 3, and SavePfad again becomes LdtPath.
            LoadClientConfig("<add name=\"SavePfad\" Wert=\"D:\\LDT\" /><add name=\"ArchivTimestamp\" Wert=\"false\" />");

            Assert.Equal("D:\\LDT", store.LdtSettings.LdtPath);
            Assert.Equal(3, store.LdtSettings.Version);
        }

        [Fact]
        public void LoadInfoboxSettings_WithoutSavePfad_Throws()
        {
            // A config with no SavePfad entry makes LoadInfoboxSettings throw
            // InfoBoxSettingsException.
            Assert.Throws<InfoBoxSettingsException>(() => LoadClientConfig("<add name=\"ArchivTimestamp\" Wert=\"true\" />"));
        }
    }
}
