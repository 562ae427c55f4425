/*
 * Wraps one CheckAdd payload in a request whose constructor sets the inherited qbReqType to the
 * check-add value; ToString returns the fixed request name.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class CheckAddRq : RequestId
    {
        public CheckAddRq()
        {
            qbReqType = QBRequestType.QBDT_CHECKADDRS;
        }
        [XmlElement("CheckAdd")]
        public CheckAdd checkAdd { get; set; }
        public override string ToString()
        {
            return "CheckAddRq";
        }
    }
}
