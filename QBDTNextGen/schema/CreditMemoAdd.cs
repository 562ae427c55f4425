/*
 * Describes a credit memo as XML: customer and receivables account, date and reference, billing
 * and shipping addresses, dates, shipping method and memo, then the credit lines. Null members are
 * omitted, and elements follow declaration order.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace QBDTNextGen.schema
{
    public class CreditMemoAdd
    {
        [XmlElement("CustomerRef")]
        public TypeRef custRef { get; set; }

        [XmlElement("ARAccountRef")]
        public TypeRef araAccRef { get; set; }

        [XmlElement("TxnDate", IsNullable = false)]
        public string txnDate { get; set; }

        [XmlElement("RefNumber", IsNullable = false)]
        public string refNum { get; set; }

        [XmlElement("BillAddress", IsNullable = false)]
        public Address billAdd { get; set; }

        [XmlElement("ShipAddress", IsNullable = false)]
        public Address shipAdd { get; set; }

        /// <summary>
        /// Dates are plain strings written verbatim, with no formatting or validation here.
        /// </summary>
        [XmlElement("DueDate", IsNullable = false)]
        public string dueDate { get; set; }

        [XmlElement("ShipDate", IsNullable = false)]
        public string shipDate { get; set; }
              
        [XmlElement("ShipMethodRef", IsNullable = false)]
        public TypeRef shipMethodRef { get; set; }
              
        [XmlElement("Memo", IsNullable = false)]
        public string memo { get; set; }
              
        /// <summary>
        /// Reuses the sales line shape; each entry is written as its own CreditMemoLineAdd element.
        /// </summary>
        [XmlElement("CreditMemoLineAdd", IsNullable = false)]
        public List<QbSalesLine> creditMemoLineAdd { get; set; }
    }
}
