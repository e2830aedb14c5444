/*
 * Maps the log4net section: one root logger and any number of named logger elements. Each logger
 * has a level element and an appender-ref element, both held as text.
 */
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models.log4net
{
    public class AppenderRefModel
    {
        [XmlAttribute("ref")]
        public string Ref { get; set; }
    }

    public class LevelModel
    {
        [XmlAttribute("value")]
        public string Value { get; set; }
    }

    public class Log4NetModel
    {
        [XmlElement("root")]
        public RootLoggerModel Root { get; set; }

        /// <summary>
        /// Repeated logger elements sit directly under log4net and fill this list with no wrapper.
        /// </summary>
        [XmlElement("logger")]
        public List<LoggerModel> Loggers { get; set; }
    }

    public class LoggerModel
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("level")]
        public LevelModel Level { get; set; }

        /// <summary>
        /// The element name contains a hyphen, so it is named here explicitly.
        /// </summary>
        [XmlElement("appender-ref")]
        public AppenderRefModel AppenderRef { get; set; }
    }

    public class RootLoggerModel
    {
        [XmlElement("level")]
        public LevelModel Level { get; set; }

        [XmlElement("appender-ref")]
        public AppenderRefModel AppenderRef { get; set; }
    }
}
