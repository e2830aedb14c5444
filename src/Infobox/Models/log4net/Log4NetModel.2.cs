/*
 * Maps the log4net section: one root logger and any number of named logger elements, each with an
 * optional level and one appender-ref. Levels and appender references stay text, and
 * AppenderRef.Ref names an appender that nothing in these models resolves.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LdtMerge.Infobox.Models.log4net;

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

    [XmlElement("logger")]
    public List<LoggerModel> Loggers { get; set; }
}

public class LoggerModel 
{
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlElement("level")]
    public LevelModel Level { get; set; }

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
