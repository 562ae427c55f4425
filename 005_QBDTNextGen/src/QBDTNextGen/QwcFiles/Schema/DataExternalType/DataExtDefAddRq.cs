using System.Xml.Serialization;
using BaseObjects.Schema;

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
