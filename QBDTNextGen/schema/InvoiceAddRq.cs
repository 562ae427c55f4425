/*
 * Carries an InvoiceAdd payload; the constructor tags the request with the invoice-add request
 * type.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class InvoiceAddRq : RequestId
    {
        public InvoiceAddRq()
        {
            qbReqType = QBRequestType.QBDT_INVOICEADDRS;
        }
        [XmlElement("InvoiceAdd")]
        public InvoiceAdd invAdd { get; set; }
        public override string ToString()
        {
            return "InvoiceAddRq";
        }
    }
}
