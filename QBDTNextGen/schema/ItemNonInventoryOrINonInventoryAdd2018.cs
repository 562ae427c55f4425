/*
 * Builds a payment-method add request whose body is the shared NameAndIsActive shape, tagged with
 * the payment-method request type at construction.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    /// <summary>
    /// Add Payment Method
    /// </summary>
    public class PaymentMethodAddRq : RequestId
    {
        public PaymentMethodAddRq()
        {
            qbReqType = QBRequestType.QBDT_PAYMENTMETHODADDRS;
        }

        [XmlElement("PaymentMethodAdd", IsNullable = false)]
        public NameAndIsActive paymentMethodAdd { get; set; }
        public override string ToString()
        {
            return "PaymentMethodAddRq";
        }
    }
}
