/*
 * Carries a DataExtDefAdd payload; the constructor tags the request with the
 * data-extension-definition-add request type.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class DataExtDefAddRq : RequestId
    {
        public DataExtDefAddRq()
        {
            qbReqType = QBRequestType.QBDT_DATAEXTDEFADDRS;
        }
        [XmlElement("DataExtDefAdd")]
        public DataExtDefAdd dextDefAdd { get; set; }

        public override string ToString()
        {
            return "DataExtDefAddRq";
        }
    }
}
