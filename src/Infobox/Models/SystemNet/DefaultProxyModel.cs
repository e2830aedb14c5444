/*
 * Maps the defaultProxy element and its nested proxy element. Every flag and the address stay
 * strings exactly as written, so a value such as "true" is neither parsed nor checked here.
 */
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models.SystemNet;

public class DefaultProxyModel
{
    [XmlAttribute("enabled")]
    public string Enabled { get; set; }

    [XmlAttribute("useDefaultCredentials")]
    public string UseDefaultCredentials { get; set; }

    [XmlElement("proxy")]
    public ProxyModel Proxy { get; set; }
}

public class ProxyModel
{
    [XmlAttribute("autoDetect")]
    public string AutoDetect { get; set; }

    [XmlAttribute("bypassonlocal")]
    public string BypassOnLocal { get; set; }

    [XmlAttribute("usesystemdefault")]
    public string UseSystemDefault { get; set; }

    [XmlAttribute("proxyaddress")]
    public string ProxyAddress { get; set; }
}
