/*
 * Maps one add element of appSettings to its key and value attributes, both kept as strings.
 */
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models.AppSetting
{
    public class AppSettingModel
    {
        [XmlAttribute("key")]
        public string Key { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }
    }
}
