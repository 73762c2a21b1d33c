using System.Xml.Serialization;

namespace DbConnDiagnosticsCli
{
    /// <summary>
    /// Root element of DatabaseConfiguration.xml: a list of DataSource elements.
    /// </summary>
    [XmlRoot("AdvanceSteel")]
    public class AdvanceSteel
    {
        [XmlElement("DataSource")]
        public AdvanceSteelDataSource[] Items { get; set; }
    }

    /// <summary>
    /// One DataSource element: the data source's Name and its connection string or path in Value.
    /// </summary>
    public class AdvanceSteelDataSource
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
