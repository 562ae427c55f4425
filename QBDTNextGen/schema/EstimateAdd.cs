/*
 * Describes an estimate as XML: customer, date, reference, billing and shipping addresses, due
 * date, then the estimate lines. Elements follow declaration order, and null members are left out.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace QBDTNextGen.schema
{
    public class EstimateAdd
    {
        [XmlElement("CustomerRef", IsNullable = false)]
        public TypeRef custRef { get; set; }

        [XmlElement("TxnDate", IsNullable = false)]
        public string txnDate { get; set; }

        [XmlElement("RefNumber", IsNullable = false)]
        public string refNum { get; set; }

        [XmlElement("BillAddress", IsNullable = false)]
        public Address billAdd { get; set; }

        [XmlElement("ShipAddress", IsNullable = false)]
        public Address shipAdd { get; set; }

        [XmlElement("DueDate", IsNullable = false)]
        public string dueDate { get; set; }

        /// <summary>
        /// Shares QbSalesLine with invoices and credit memos; each entry becomes a separate
        /// EstimateLineAdd element.
        /// </summary>
        [XmlElement("EstimateLineAdd", IsNullable = false)]
        public List<QbSalesLine> estimateLineAdd { get; set; }
    }
}
