/*
 * Wraps the system.net element, holding only its defaultProxy child.
 */
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models.SystemNet;

public class SystemNetModel
{
    [XmlElement("defaultProxy")]
    public DefaultProxyModel DefaultProxy { get; set; }
}
