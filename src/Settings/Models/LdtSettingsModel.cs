/*
 * Options for finding, naming and merging lab files.
 */
using LdtMerge.Ldt.Helpers;

namespace LdtMerge.Settings.Models
{
    public class LdtSettingsModel
    {
        public bool AskBeforeRemoval { get; set; }
        public string Ldt3Header { get; set; } = string.Empty;
        /// <summary>
        /// Stores the configured value as given but returns it converted by
        /// FileHelper.FileExtensionToSearchPattern, the form that Directory.GetFiles receives.
        /// </summary>
        public string FileExtension
        {
            get => FileHelper.FileExtensionToSearchPattern(fileExtension);
            set => fileExtension = value;
        }
        public string FileName { get; set; } = string.Empty;
        public string LdtPath { get; set; } = string.Empty;
        public int Version { get; internal set; }

        private string fileExtension = string.Empty;
    }
}
