/*
 * Maps the MIPSConfiguration element, whose MIPSParameterList wrapper holds add entries, each
 * keeping all its attributes as raw strings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models.MIPSConfiguration;

public class MIPSConfigurationModel
{
    [XmlArray("MIPSParameterList")]
    [XmlArrayItem("add")]
    public List<MIPSParameterModel> MIPSParameterList { get; set; }
}

public class MIPSParameterModel
{
    [XmlAttribute("name")]
    public string Name { get; set; }

    /// <summary>
    /// InfoBoxService reads this as the value of an entry it finds by name, for example the text
    /// given to bool.Parse for ArchivTimestamp.
    /// </summary>
    [XmlAttribute("Wert")]
    public string Wert { get; set; }

    [XmlAttribute("Update")]
    public string Update { get; set; }

    [XmlAttribute("KundenNr")]
    public string KundenNr { get; set; }

    [XmlAttribute("KundenRTF")]
    public string KundenRTF { get; set; }

    [XmlAttribute("Signatur")]
    public string Signatur { get; set; }

    [XmlAttribute("P_K")]
    public string PK { get; set; }
}
