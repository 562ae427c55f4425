/*
 * Carries a DepositAdd payload; the constructor tags the request with the deposit-add request
 * type.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class DepositAddRq : RequestId
    {
        public DepositAddRq()
        {
            qbReqType = QBRequestType.QBDT_DEPOSITADDRS;
        }
        [XmlElement("DepositAdd")]
        public DepositAdd depAdd { get; set; }
        public override string ToString()
        {
            return "DepositAddRq";
        }
    }
}
