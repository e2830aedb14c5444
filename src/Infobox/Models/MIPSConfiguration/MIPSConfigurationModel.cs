/*
 * Maps the MIPSConfiguration element, whose MIPSParameterList wrapper holds add elements, each of
 * which becomes one MIPSParameterModel. InfoBoxService finds entries by name and reads their Wert.
 */
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models.MIPSConfiguration
{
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
        /// Holds the value text that InfoBoxService copies into settings or parses as a boolean.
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

        /// <summary>
        /// The XML attribute is named P_K, while the property is named PK.
        /// </summary>
        [XmlAttribute("P_K")]
        public string PK { get; set; }
    }
}
