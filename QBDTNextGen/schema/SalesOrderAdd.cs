/*
 * Holds two things. The first is the sales-order body: customer, date, reference number, ship
 * address, sales rep, ship date and method, memo, and repeated SalesOrderLineAdd lines in the
 * QbSalesLine shape. The second is the sales-receipt request class, which sets its type at
 * construction and wraps a SalesReceiptAdd body.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class SalesOrderAdd
    {
        [XmlElement("CustomerRef")]
        public TypeRef custRef { get; set; }
        [XmlElement("TxnDate", IsNullable = false)]
        public string txnDate { get; set; }
        [XmlElement("RefNumber", IsNullable = false)]
        public string refNum { get; set; }
        [XmlElement("ShipAddress", IsNullable = false)]
        public Address shipAdd { get; set; }
        [XmlElement("SalesRepRef", IsNullable = false)]
        public TypeRef salRepRef { get; set; }
        /// <summary>
        /// ShipDate, like TxnDate, is a plain string and is written exactly as given.
        /// </summary>
        [XmlElement("ShipDate", IsNullable = false)]
        public string shipDate { get; set; }

        [XmlElement("ShipMethodRef", IsNullable = false)]
        public TypeRef shipMethodRef { get; set; }

        [XmlElement("Memo", IsNullable = false)]
        public string memo { get; set; }

        /// <summary>
        /// Lines are written as sibling elements after Memo, in list order.
        /// </summary>
        [XmlElement("SalesOrderLineAdd", IsNullable = false)]
        public List<QbSalesLine> salOrLineAdd { get; set; }

    }
    public class SalesReceiptAddRq : RequestId
    {
        public SalesReceiptAddRq()
        {
            qbReqType = QBRequestType.QBDT_SALESRECEIPTADDRS;
        }


        [XmlElement("SalesReceiptAdd", IsNullable = false)]
        public SalesReceiptAdd salReceiptAdd { get; set; }

        public override string ToString()
        {
            return "SalesReceiptAddRq";
        }
    }
}
