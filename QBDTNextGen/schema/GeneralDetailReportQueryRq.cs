/*
 * Describes a general detail report query: the report type, an explicit period or a date macro, an
 * account filter, a detail-level filter and the columns to include. Null members are omitted, and
 * elements follow declaration order.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace QBDTNextGen.schema
{
    public class GeneralDetailReportQueryRq
    {
        /// <summary>
        /// Methods are not serialized, so placing ToString first does not affect the element order.
        /// </summary>
        public override string ToString()
        {
            return "GeneralDetailReportQueryRq";
        }

        [XmlElement("GeneralDetailReportType", IsNullable = false)]
        public string genDetReportType { get; set; }

        [XmlElement("ReportPeriod")]
        public ReportPeriod reportPeriod { get; set; }

        [XmlElement("ReportDateMacro")]
        public ReportDateMacro reportDateMacro { get; set; }

        [XmlElement("ReportAccountFilter")]
        public TypeRef reportAccountFilter { get; set; }

        [XmlElement("ReportDetailLevelFilter")]
        public string reportDetailLevelFilter { get; set; }

        /// <summary>
        /// Each string becomes its own IncludeColumn element, for example two entries produce two
        /// sibling IncludeColumn elements.
        /// </summary>
        [XmlElement("IncludeColumn")]
        public List<string> includeColumnlist { get; set; }
    }
}
