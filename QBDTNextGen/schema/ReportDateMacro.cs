/*
 * Holds a date macro string as the element's text content, omitted when null.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class ReportDateMacro
    {
        [XmlText]
        public string reportDateMacro { get; set; }
    }
}
