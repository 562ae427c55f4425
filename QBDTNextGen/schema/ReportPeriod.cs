/*
 * Holds the report's start and end dates as strings, each written verbatim when non-null.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class ReportPeriod
    {
        [XmlElement("FromReportDate")]
        public string fromReportDate { get; set; }

        [XmlElement("ToReportDate")]
        public string toReportDate { get; set; }
    }
}
