/*
 * Defines the root configuration element that InfoBoxService deserializes, mapping each top-level
 * child to a typed model. Properties marked XmlArray expect a wrapper element whose children carry
 * the XmlArrayItem name, so appSettings must contain add elements. A child missing from the file
 * leaves its property null, and XmlSerializer skips elements with no mapping.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LdtMerge.Infobox.Models.AppSetting;
using LdtMerge.Infobox.Models.log4net;
using LdtMerge.Infobox.Models.MIPSConfiguration;
using LdtMerge.Infobox.Models.Startup;
using LdtMerge.Infobox.Models.SystemNet;
using LdtMerge.Infobox.Models.SystemServiceModel;

namespace LdtMerge.Infobox.Models;

[XmlRoot("configuration")]
public class InfoBoxWebClientConfigurationModel
{
    [XmlArray("configSections")]
    [XmlArrayItem("section")]
    public List<ConfigSectionModel> ConfigSections { get; set; }

    [XmlElement("startup")]
    public StartupModel Startup { get; set; }

    [XmlArray("appSettings")]
    [XmlArrayItem("add")]
    public List<AppSettingModel> AppSettings { get; set; }

    [XmlElement("system.net")]
    public SystemNetModel SystemNet { get; set; }

    [XmlElement("system.serviceModel")]
    public SystemServiceModelModel SystemServiceModel { get; set; }

    [XmlElement("log4net")]
    public Log4NetModel Log4Net { get; set; }

    [XmlElement("MIPSConfiguration")]
    public MIPSConfigurationModel MIPSConfiguration { get; set; }
}
