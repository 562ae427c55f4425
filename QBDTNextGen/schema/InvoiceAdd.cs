/*
 * Describes an invoice as XML: customer and receivables account, date and reference, billing and
 * shipping addresses, terms and due date, sales rep, ship date and method, memo and customer
 * message, then the invoice lines. XmlSerializer writes the elements in the order the properties
 * are declared, so moving a property moves its element. Any null reference or string member is
 * omitted entirely.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace QBDTNextGen.schema
{
    public class InvoiceAdd
    {
        # region Properties
        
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
        /// Unlike its neighbours this property is capitalised, but the serialized element name
        /// comes from the attribute, not the property name.
        /// </summary>
        [XmlElement("TermsRef", IsNullable = false)]
        public TypeRef TermsRef { get; set; }

        /// <summary>
        /// Dates are plain strings passed through unchanged.
        /// </summary>
        [XmlElement("DueDate", IsNullable = false)]
        public string dueDate { get; set; }

        [XmlElement("SalesRepRef", IsNullable = false)]
        public TypeRef salRepRef { get; set; }

        [XmlElement("ShipDate", IsNullable = false)]
        public string shipDate { get; set; }

        [XmlElement("ShipMethodRef", IsNullable = false)]
        public TypeRef shipMethodRef { get; set; }

        [XmlElement("Memo", IsNullable = false)]
        public string memo { get; set; }
        
        [XmlElement("CustomerMsgRef", IsNullable = false)]
        public TypeRef customerMsgRef { get; set; }

        /// <summary>
        /// Each sales line becomes its own InvoiceLineAdd element after all the header elements.
        /// </summary>
        [XmlElement("InvoiceLineAdd", IsNullable = false)]
        public List<QbSalesLine> inLineAdd { get; set; }

        # endregion
    }
}
