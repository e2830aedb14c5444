/*
 * Maps the system.net defaultProxy section and its proxy child. Every attribute is kept as a
 * string, including the flag-like ones.
 */
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models.SystemNet
{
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

        /// <summary>
        /// The attribute names are all lower case, and XML matching is case-sensitive, so they must
        /// appear exactly so in the file.
        /// </summary>
        [XmlAttribute("bypassonlocal")]
        public string BypassOnLocal { get; set; }

        [XmlAttribute("usesystemdefault")]
        public string UseSystemDefault { get; set; }

        [XmlAttribute("proxyaddress")]
        public string ProxyAddress { get; set; }
    }
    public class SystemNetModel
    {
        [XmlElement("defaultProxy")]
        public DefaultProxyModel DefaultProxy { get; set; }
    }
}
