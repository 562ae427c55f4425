/*
 * Builds a purchase-order add request. Its body names a vendor, optional addresses, a shipping
 * method and a memo, followed by PurchaseOrderLineAdd elements that reuse the QbSalesLine line
 * shape.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class PurchaseOrderAddRq : RequestId
    {
        public PurchaseOrderAddRq()
        {
            qbReqType = QBRequestType.QBDT_PURCHASEORDERADDRS;
        }
     
        [XmlElement("PurchaseOrderAdd")]
        public PurchaseOrderAdd purOrAdd { get; set; }

        public override string ToString()
        {
            return "PurchaseOrderAddRq";
        }
    }

    public class PurchaseOrderAdd
    {
        /// <summary>
        /// VendorRef sets no IsNullable value, but the default is false, so a null reference is
        /// omitted like the others.
        /// </summary>
        [XmlElement("VendorRef")]
        public TypeRef vendorRef { get; set; }
        [XmlElement("TxnDate",IsNullable=false)]
        public string txnDate { get; set; }
        [XmlElement("RefNumber",IsNullable=false)]
        public string refNum { get; set; }
        [XmlElement("VendorAddress",IsNullable=false)]
        public Address vendorAdd { get; set; }
        [XmlElement("ShipAddress",IsNullable=false)]
        public Address shipAdd { get; set; }
        [XmlElement("ShipMethodRef", IsNullable = false)]
        public TypeRef shipMethodRef { get; set; }
        [XmlElement("Memo", IsNullable = false)]
        public string memo { get; set; }
        /// <summary>
        /// Each line is written directly under PurchaseOrderAdd as its own element, after all the
        /// header fields.
        /// </summary>
        [XmlElement("PurchaseOrderLineAdd", IsNullable = false)]
        public List<QbSalesLine> purchaseOrLineAdd { get; set; }
    }
}
