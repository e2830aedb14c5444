/*
 * Holds the name and type attributes of one section element under configSections.
 */
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models;

public class ConfigSectionModel 
{
    [XmlAttribute("name")]
    public string Name { get; set; } = null!;

    [XmlAttribute("type")]
    public string Type { get; set; } = null!;
}
