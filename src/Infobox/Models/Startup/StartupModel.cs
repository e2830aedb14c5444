/*
 * Maps the startup element, keeping the version text of each supportedRuntime child.
 */
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models.Startup
{
    public class StartupModel
    {
        /// <summary>
        /// Repeated supportedRuntime elements fill this list directly, without a wrapper element.
        /// </summary>
        [XmlElement("supportedRuntime")]
        public List<SupportedRuntimeModel> SupportedRuntimes { get; set; }
    }
    public class SupportedRuntimeModel
    {
        [XmlAttribute("version")]
        public string Version { get; set; }
    }
}
