/*
 * Maps the system.serviceModel section: client binding settings under bindings/wsHttpBinding and
 * the client endpoint. All attribute values stay as plain strings, with no parsing or checking.
 * SystemServiceModelModel is the entry point, BindingsModel and ClientModel hang below it, and
 * SecurityModel splits into TransportModel and MessageModel.
 */
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models.SystemServiceModel
{
    public class BindingsModel
    {
        [XmlElement("wsHttpBinding")]
        public WsHttpBindingModel WsHttpBinding { get; set; }
    }
    public class Binding
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("security")]
        public SecurityModel Security { get; set; }

    }
    /// <summary>
    /// A single property takes one endpoint element.
    /// </summary>
    public class ClientModel
    {
        [XmlElement("endpoint")]
        public EndpointModel Endpoint { get; set; }
    }
    public class EndpointModel
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("address")]
        public string Address { get; set; }

        /// <summary>
        /// Binding and BindingConfiguration stay plain text; nothing here links them to the Binding
        /// entries by name.
        /// </summary>
        [XmlAttribute("binding")]
        public string Binding { get; set; }

        [XmlAttribute("bindingConfiguration")]
        public string BindingConfiguration { get; set; }

        [XmlAttribute("contract")]
        public string Contract { get; set; }
    }
    public class MessageModel
    {
        [XmlAttribute("clientCredentialType")]
        public string ClientCredentialType { get; set; }

        [XmlAttribute("negotiateServiceCredential")]
        public string NegotiateServiceCredential { get; set; }
    }
    /// <summary>
    /// Mode is an attribute, while transport and message are child elements.
    /// </summary>
    public class SecurityModel
    {
        [XmlAttribute("mode")]
        public string Mode { get; set; }

        [XmlElement("transport")]
        public TransportModel Transport { get; set; }

        [XmlElement("message")]
        public MessageModel Message { get; set; }

    }
    public class SystemServiceModelModel
    {
        [XmlElement("bindings")]
        public BindingsModel Bindings { get; set; }

        [XmlElement("client")]
        public ClientModel Client { get; set; }
    }
    public class TransportModel
    {
        [XmlAttribute("clientCredentialType")]
        public string ClientCredentialType { get; set; }

        [XmlAttribute("proxyCredentialType")]
        public string ProxyCredentialType { get; set; }

        [XmlAttribute("realm")]
        public string Realm { get; set; }
    }
    public class WsHttpBindingModel
    {
        /// <summary>
        /// Without a wrapper, each binding element directly inside wsHttpBinding becomes one list
        /// entry.
        /// </summary>
        [XmlElement("binding")]
        public List<Binding> Binding { get; set; }
    }
}
