/*
 * Holds the key and value attributes of one add element under appSettings.
 */
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models.AppSetting;

public class AppSettingModel
{
    [XmlAttribute("key")]
    public string Key { get; set; }

    [XmlAttribute("value")]
    public string Value { get; set; }
}
