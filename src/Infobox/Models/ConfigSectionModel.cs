/*
 * Maps one section element of configSections, keeping its name and type attributes as text.
 */
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models
{
    public class ConfigSectionModel
    {

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }
    }
}
