/*
 * XmlSerializer model of the client's .config, rooted at the element "configuration". Each
 * property binds one child element by the exact name in its attribute. XmlArray with XmlArrayItem
 * means a wrapper element whose "section" or "add" children fill the list. InfoBoxService reads
 * MIPSConfiguration from it.
 */
using LdtMerge.Infobox.Models.AppSetting;
using LdtMerge.Infobox.Models.log4net;
using LdtMerge.Infobox.Models.MIPSConfiguration;
using LdtMerge.Infobox.Models.Startup;
using LdtMerge.Infobox.Models.SystemNet;
using LdtMerge.Infobox.Models.SystemServiceModel;
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models
{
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

        /// <summary>
        /// Element names contain dots, and they must match the XML exactly, case included.
        /// </summary>
        [XmlElement("system.net")]
        public SystemNetModel SystemNet { get; set; }

        [XmlElement("system.serviceModel")]
        public SystemServiceModelModel SystemServiceModel { get; set; }

        [XmlElement("log4net")]
        public Log4NetModel Log4Net { get; set; }

        [XmlElement("MIPSConfiguration")]
        public MIPSConfigurationModel MIPSConfiguration { get; set; }
    }
}
