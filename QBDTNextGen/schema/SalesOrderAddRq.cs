/*
 * Builds a sales-order add request, setting its request type in the constructor and wrapping a
 * SalesOrderAdd body under a SalesOrderAdd element.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class SalesOrderAddRq : RequestId
    {
        public SalesOrderAddRq()
        {
            qbReqType = QBRequestType.QBDT_SALESORDERADDRS;            
        }

        [XmlElement("SalesOrderAdd")]
        public SalesOrderAdd salOrAdd { get; set; }

        public override string ToString()
        {
            return "SalesOrderAddRq";
        }
    }
}
