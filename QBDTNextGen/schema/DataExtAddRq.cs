/*
 * Carries a DataExtAdd payload; the constructor tags the request with the data-extension-add
 * request type.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class DataExtAddRq : RequestId
    {
        public DataExtAddRq()
        {
            qbReqType = QBRequestType.QBDT_DATAEXTADDRS;
        }
        [XmlElement("DataExtAdd")]
        public DataExtAdd dextAdd { get; set; }

        public override string ToString()
        {
            return "DataExtAddRq";
        }
    }
}
