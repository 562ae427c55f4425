/*
 * Carries a ReceivePaymentMod payload; the constructor tags the request with the
 * receive-payment-modify request type, and ToString returns the fixed name.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class ReceivePaymentModRq : RequestId
    {
        public ReceivePaymentModRq()
        {
            qbReqType = QBRequestType.QBDT_RECEIVEPAYMENTMODRS;
        }
        [XmlElement("ReceivePaymentMod")]
        public ReceivePaymentMod rpmod { get; set; }
        public override string ToString()
        {
            return "ReceivePaymentModRq";
        }
    }
}
