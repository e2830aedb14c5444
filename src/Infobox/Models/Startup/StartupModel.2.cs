/*
 * Maps the startup element; each supportedRuntime child sits directly under it, without a wrapper,
 * and becomes one list entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models.Startup;

public class StartupModel
{
    [XmlElement("supportedRuntime")]
    public List<SupportedRuntimeModel> SupportedRuntimes { get; set; }
}

public class SupportedRuntimeModel
{
    [XmlAttribute("version")]
    public string Version { get; set; }
}
