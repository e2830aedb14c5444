/*
 * Maps the system.serviceModel section: bindings holds one wsHttpBinding with a list of binding
 * children, and client holds a single endpoint. Each binding carries a security element split into
 * transport and message settings, all kept as unvalidated text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models.SystemServiceModel;

public class BindingsModel
{
    [XmlElement("wsHttpBinding")]
    public WsHttpBindingModel WsHttpBinding { get; set; }
}

/// <summary>
/// One binding entry; its Name is the text that an endpoint's BindingConfiguration can refer to.
/// </summary>
public class Binding
{
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlElement("security")]
    public SecurityModel Security { get; set; }
}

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

    [XmlAttribute("binding")]
    public string Binding { get; set; }

    /// <summary>
    /// Refers to a Binding.Name by string only; nothing in these models checks that such a binding
    /// exists.
    /// </summary>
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

public class SecurityModel
{
    /// <summary>
    /// Mode, like the credential types in TransportModel and MessageModel, stays raw text and may
    /// be null when the attribute is absent.
    /// </summary>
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
    /// XmlElement on a list collects every binding child directly under wsHttpBinding, with no
    /// wrapper element, so two binding elements give a list of two.
    /// </summary>
    [XmlElement("binding")]
    public List<Binding> Binding { get; set; }
}
